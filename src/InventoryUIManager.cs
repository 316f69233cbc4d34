/*
 * Coordinates dropping dragged item widgets into the bag grid or the main, secondary and pistol
 * weapon slots. TryToPutItemInSlot evaluates a drop point: it detaches the item from its equipped
 * and bag records, tries the main and then the secondary weapon slot, and otherwise snaps the
 * point to the bag grid and checks for overlaps. It leaves the chosen target in
 * CurrentGridSlotState, ResultPosition and PositionedItemWidget. OperateDrop then commits that
 * target through PutInInventorySlot, which reparents and positions the widget, updates the
 * inventory controller and returns the state to Idle. If the target holds exactly one other item,
 * that item becomes the next dragged widget.
 */
using UnityEngine;

public class InventoryUIManager
{
    /// <summary>
    /// The widget currently being placed; after each commit, SwapIfNeeded replaces it with the
    /// displaced item or null.
    /// </summary>
    protected IInventoryItemSlot _draggedItemWidget;

    protected InventoryPanel InventoryWidget;

    /// <summary>
    /// The single item under the drop target, found by IsGridSlotEmpty or TryPutItemInWeaponSlot;
    /// it is cleared at the start of each evaluation.
    /// </summary>
    protected IInventoryItemSlot ItemToSwap;
    protected IInventoryItemSlot WeaponToReload;
    protected IInventoryItemSlot AmmoToReload;

    protected IInventoryItemSlot PositionedItemWidget;

    protected IInventoryBagSlot BagSlot;
    protected IInventoryWeaponSlot MainWeaponSlot;
    protected IInventoryWeaponSlot SecondaryWeaponSlot;
    protected IInventoryWeaponSlot PistolWeaponSlot;

    private Vector2 ResultPosition;

    private GridSlotState CurrentGridSlotState;
    /// <summary>
    /// Holds an earlier target state so putInLastPositionedSlot can commit back to it;
    /// PutInInventorySlot resets it to Idle.
    /// </summary>
    private GridSlotState PreviousGridSlotState;

    private InventoryUIController _inventoryUIController;

    public InventoryUIManager()
    {
        ItemToSwap = null;
        WeaponToReload = null;
        AmmoToReload = null;

        CurrentGridSlotState = GridSlotState.Idle;
        PreviousGridSlotState = GridSlotState.Idle;
    }

    public void init(InventoryPanel Inventory, InventoryUIController inventoryUIController)
    {
        InventoryWidget = Inventory;
        _inventoryUIController = inventoryUIController;
        BagSlot = Inventory.BagSlotPanel.GetComponent<IInventoryBagSlot>();
        MainWeaponSlot = Inventory.MainWeaponSlot.GetComponent<IInventoryWeaponSlot>();
        SecondaryWeaponSlot = Inventory.SecondaryWeaponSlot.GetComponent<IInventoryWeaponSlot>();
        PistolWeaponSlot = Inventory.PistolWeaponSlot.GetComponent<IInventoryWeaponSlot>();
    }

    public bool OperateDrop()
    {
        return PutInInventorySlot(PositionedItemWidget);
    }

    public void putInLastPositionedSlot()
    {
        // Rebuilds the earlier target at the dragged widget's last grid position. If
        // PreviousGridSlotState is Idle, the commit falls to the default case and nothing moves.
        ResultPosition.x = _draggedItemWidget.GetLastGridPosition().x;
        ResultPosition.y = _draggedItemWidget.GetLastGridPosition().y;

        ItemToSwap = null;
        CurrentGridSlotState = PreviousGridSlotState;
        PositionedItemWidget = _draggedItemWidget;

        PutInInventorySlot(PositionedItemWidget);
    }

    private void PutInSlot(IInventoryItemSlot ItemWidget, Vector2 Position)
    {
        // The position is in the new parent's space, so the widget must already be reparented.
        PositionedItemWidget.SetGridPosition(Position);

        ItemWidget.dropItem();

        InventoryWidget.onEndDragAndDrop();

        InventoryWidget.IsSlotValid = false;
        InventoryWidget.DraggingItem = null;

        InventoryWidget.resetPosition();

        ItemWidget.onDrop();

        // Must run last, because it overwrites _draggedItemWidget with the displaced item or null.
        SwapIfNeeded();

    }

    private bool PutInInventorySlot(IInventoryItemSlot ItemWidget)
    {
        // Reset on every commit attempt, including one that returns false.
        PreviousGridSlotState = GridSlotState.Idle;
        switch (CurrentGridSlotState)
        {
            case GridSlotState.InventoryBag:
                BagSlot.AddChild(ItemWidget.GetTransform());

                PutInSlot(ItemWidget, ResultPosition);

                // The bag commit records the item in the controller; TryToPutItemInSlot calls
                // RemoveItem for it during evaluation.
                _inventoryUIController.InventoryController.AddItem(ItemWidget.GetItem());

                CurrentGridSlotState = GridSlotState.Idle;

                return true;

            case GridSlotState.MainWeaponSlot:
                MainWeaponSlot.AddChild(ItemWidget.GetTransform());

                // Centres the widget in the slot with half the slot size minus half the item size;
                // for example, slot (240,120) and item (180,60) give (30,30).
                Vector2 MainWeaponSlotSpawnPosition = MainWeaponSlot.GetSizeDelta() * 0.5f
                    - ItemWidget.GetSizeDelta() * 0.5f;

                // TryPutInWeaponSlot routes only WEAPON-class items into this state.
                _inventoryUIController.InventoryController.MainWeapon = (Weapon)ItemWidget.GetItem();

                PutInSlot(ItemWidget, MainWeaponSlotSpawnPosition);


                CurrentGridSlotState = GridSlotState.Idle;
                InventoryWidget.updateMainWeaponSlot();

                return true;

            case GridSlotState.SecondaryWeaponSlot:

                SecondaryWeaponSlot.AddChild(ItemWidget.GetTransform());

                Vector2 SecondaryWeaponSlotSpawnPosition = SecondaryWeaponSlot.GetSizeDelta() * 0.5f
                    - ItemWidget.GetSizeDelta() * 0.5f;

                _inventoryUIController.InventoryController.SecondaryWeapon = (Weapon)ItemWidget.GetItem();

                PutInSlot(ItemWidget, SecondaryWeaponSlotSpawnPosition);

                CurrentGridSlotState = GridSlotState.Idle;
                InventoryWidget.updateSecondaryWeaponSlot();

                return true;

            case GridSlotState.PistolSlot:

                // The pistol slot sets no weapon on the controller, unlike the main and secondary
                // slots.
                PistolWeaponSlot.AddChild(ItemWidget.GetTransform());

                Vector2 PistolSlotSpawnPosition = PistolWeaponSlot.GetSizeDelta() * 0.5f
                                                    - ItemWidget.GetSizeDelta() * 0.5f;

                PutInSlot(ItemWidget, PistolSlotSpawnPosition);

                CurrentGridSlotState = GridSlotState.Idle;

                return true;

            // Giving an item to a teammate destroys the dragged widget instead of reparenting it,
            // and no controller call is made here.
            case GridSlotState.Teammate:
                InventoryWidget.onEndDragAndDrop();

                InventoryWidget.IsSlotValid = false;
                InventoryWidget.DraggingItem = null;

                GameObject.Destroy(_draggedItemWidget.GetTransform().gameObject);
                _draggedItemWidget = null;
                CurrentGridSlotState = GridSlotState.Idle;
                return true;

            // Idle or any other state means no target was chosen, so nothing is committed.
            default:
                return false;
        }
    }

    private void SwapIfNeeded()
    {
        if (ItemToSwap != null)
        {
            _draggedItemWidget = ItemToSwap;
            // The displaced item becomes the dragged widget and raises its click event so its
            // listeners can pick it up.
            _draggedItemWidget.onClick();

        }
        else
        {
            _draggedItemWidget = null;
        }
    }

    private bool IsSameItemWidget(IInventoryItemSlot CurrentItem, IInventoryItemSlot WeaponSlotItem)
    {
        return CurrentItem == WeaponSlotItem;
    }

    public bool TryToPutItemInSlot(IInventoryItemSlot ItemWidget, Vector2 Position)
    {
        // Stored before the null check, so a null widget also clears the dragged widget.
        _draggedItemWidget = ItemWidget;

        if (ItemWidget == null)
        {
            return false;
        }

        // The item is unequipped and removed from the controller before any target is known; a
        // later commit records it again.
        if(_inventoryUIController.InventoryController.MainWeapon == ItemWidget.GetItem())
        {
            _inventoryUIController.InventoryController.MainWeapon = null;
        }

        if (_inventoryUIController.InventoryController.SecondaryWeapon == ItemWidget.GetItem())
        {
            _inventoryUIController.InventoryController.SecondaryWeapon = null;
        }

        if (ItemWidget.GetTransform().GetComponentsInParent< IInventoryBagSlot>()!=null)
        {
            _inventoryUIController.InventoryController.RemoveItem(ItemWidget.GetItem());
        }

        // Captured only while it is Idle. After one successful evaluation sets InventoryBag, the
        // next evaluation records InventoryBag here.
        if (PreviousGridSlotState == GridSlotState.Idle)
        {
            PreviousGridSlotState = CurrentGridSlotState;
        }

        ItemToSwap = null;
        WeaponToReload = null;
        AmmoToReload = null;

        Vector2 EntryItemPosition = Position;

        // Weapon slots take precedence over the bag, and the main slot is tested before the
        // secondary.
        if (TryPutInWeaponSlot(ItemWidget, EntryItemPosition, MainWeaponSlot))
            return true;

        if (TryPutInWeaponSlot(ItemWidget, EntryItemPosition, SecondaryWeaponSlot))
            return true;

        Vector2 InventoryBagSlotPosition = BagSlot.GetPosition();

        EntryItemPosition -= InventoryBagSlotPosition;

        // Snaps to the nearest cell. With the bag corner at (100,100), a drop at (400,260) becomes
        // (300,160), which is cells (5, 2.67); that rounds to (5,3) and gives (300,180). Exact
        // halves round to even.
        Vector2 DivResultPosition = EntryItemPosition / new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);

        Vector2 roundedPosition = new Vector2
        (
            Mathf.Round(DivResultPosition.x),
            Mathf.Round(DivResultPosition.y)
        );

        ResultPosition = roundedPosition
            * new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);

        // An overhang of up to a third of the item past an edge is pulled back inside; for
        // example, width 120 at x -30 becomes 0, and at x 630 becomes 600.
        if (InventoryUIUtil.IsXBorderOverlappedLeft(ItemWidget.GetWidth(), ResultPosition.x))
        {
            ResultPosition.x = 0;
        }
        else if (InventoryUIUtil.IsXBorderOverlappedRight(ItemWidget.GetWidth(), ResultPosition.x))
        {
            ResultPosition.x = InventoryUIUtil.INVENTORY_GRID_WIDTH - ItemWidget.GetWidth();
        }

        if (InventoryUIUtil.IsYBorderOverlappedTop(ItemWidget.GetHeight(), ResultPosition.y))
        {
            ResultPosition.y = 0;
        }
        else if (InventoryUIUtil.IsYBorderOverlappedDown(ItemWidget.GetHeight(), ResultPosition.y))
        {
            ResultPosition.y = InventoryUIUtil.INVENTORY_GRID_HEIGHT - ItemWidget.GetHeight();
        }

        // Past that overhang, the drop falls back to the widget's last grid position.
        if (InventoryUIUtil.IsXOutOfGrid(ItemWidget.GetWidth(), ResultPosition.x)
           || InventoryUIUtil.IsYOutOfGrid(ItemWidget.GetHeight(), ResultPosition.y))
        {
            ResultPosition.x = ItemWidget.GetLastGridPosition().x;
            ResultPosition.y = ItemWidget.GetLastGridPosition().y;
        }

        // Fails when two or more items lie under the target; with exactly one, that item stays in
        // ItemToSwap.
        if (!IsGridSlotEmpty(ItemWidget, ResultPosition))
        {
            return false;
        }

        PositionedItemWidget = _draggedItemWidget;
        CurrentGridSlotState = GridSlotState.InventoryBag;

        return true;
    }

    public void giveItemToTeammate()
    {
        CurrentGridSlotState = GridSlotState.Teammate;
        OperateDrop();
    }

    private bool IsGridSlotEmpty(IInventoryItemSlot ItemWidget, Vector2 PositionOfDraggedItem)
    {
        int OverlappedSlotsCount = 0;
        ItemToSwap = null;

        // Scans every bag child, skipping the entering widget and the dragged one.
        for (int i = 0; i < BagSlot.GetChildrenCount(); i++)
        {
            IInventoryItemSlot BagSlotItem = BagSlot.GetChildAt(i).transform.GetComponent<IInventoryItemSlot>();

            if (BagSlotItem != ItemWidget && BagSlotItem != _draggedItemWidget)
            {
                // Both directions are tested because the range checks only ask whether the second
                // item's edges fall inside the first. A larger item fully covering a smaller one
                // is caught only when the larger one is passed first.
                if (IsNotEmptyUnderItem(BagSlotItem, BagSlotItem.GetLastGridPosition(), ItemWidget, PositionOfDraggedItem)
                    || IsNotEmptyUnderItem(ItemWidget, PositionOfDraggedItem, BagSlotItem, BagSlotItem.GetLastGridPosition()))
                {
                    ItemToSwap = BagSlotItem;
                    OverlappedSlotsCount++;
                }
            }

            // Stops at the second overlap and drops the swap candidate.
            if (OverlappedSlotsCount > 1)
            {
                ItemToSwap = null;
                return false;
            }
        }
        return true;
    }

    private bool IsNotEmptyUnderItem(IInventoryItemSlot OverlappedItem, Vector2 OverlappedItemPosition,
        IInventoryItemSlot EntryItem, Vector2 EntryItemPosition)
    {
        // True for strict overlap on both axes, a shared left or right edge with vertical overlap,
        // a shared top or bottom edge with horizontal overlap, or shared edges on both axes.
        return InventoryUIUtil.IsInItemRange(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition)
            || InventoryUIUtil.IsEqualXPos(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition)
            || InventoryUIUtil.IsEqualYPos(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition)
            || InventoryUIUtil.IsAllEquals(OverlappedItem, OverlappedItemPosition, EntryItem, EntryItemPosition);
    }

    private bool IsInWeaponSlotRange(IInventoryItemSlot ItemWidget, Vector2 Position, IInventoryWeaponSlot WeaponSlot)
    {
        // Counts as over the slot when enough of the item lies inside on both axes, or when one
        // edge lines up with the slot's and the other axis is in range.
        return InventoryUIUtil.IsXYInSlotRange(ItemWidget, Position, WeaponSlot)
            || InventoryUIUtil.IsXEqualsAndInRange(ItemWidget, Position, WeaponSlot)
            || InventoryUIUtil.IsYEqualsAndInRange(ItemWidget, Position, WeaponSlot);
    }

    public void onClearUnitSlots()
    {
        // Only the main and secondary slot children are destroyed; the pistol slot is left as is.
        if (MainWeaponSlot.IsOccupied())
        {
            foreach (Transform MainChild in MainWeaponSlot.GetTransform())
                GameObject.Destroy(MainChild.gameObject);
        }

        if (SecondaryWeaponSlot.IsOccupied())
        {
            foreach (Transform SecondaryChild in SecondaryWeaponSlot.GetTransform())
                GameObject.Destroy(SecondaryChild.gameObject);
        }
    }

    private void TryPutItemInWeaponSlot(IInventoryItemSlot WeaponItem, IInventoryWeaponSlot WeaponSlot)
    {
        // If the slot holds another widget, that widget is marked for swapping and ResultPosition
        // is set to the dragged widget's last grid position.
        if (WeaponSlot.IsOccupied() && !IsSameItemWidget(WeaponItem, WeaponSlot.GetChild()))
        {
            ItemToSwap = WeaponSlot.GetChild();
            ResultPosition.x = _draggedItemWidget.GetLastGridPosition().x;
            ResultPosition.y = _draggedItemWidget.GetLastGridPosition().y;
        }
        PositionedItemWidget = _draggedItemWidget;
        // The state comes from the slot itself, so the commit uses whatever GridSlotState that
        // slot is configured with.
        CurrentGridSlotState = WeaponSlot.GetWeaponSlotState();
    }

    private bool TryPutInWeaponSlot(IInventoryItemSlot ItemWidget, Vector2 Position, IInventoryWeaponSlot WeaponSlot)
    {
        if (ItemWidget.GetItem().itemClass == ItemClass.WEAPON
            && IsInWeaponSlotRange(ItemWidget, Position, WeaponSlot))
        {
            TryPutItemInWeaponSlot(ItemWidget, WeaponSlot);
            return true;
        }

        return false;
    }

    public bool putInMainWeaponSlot(IInventoryItemSlot ItemWidget)
    {
        // The caller sets the target state, so the commit below skips drop evaluation.
        CurrentGridSlotState = GridSlotState.MainWeaponSlot;
        return putInWeaponSlot(ItemWidget, MainWeaponSlot);
    }

    public bool putInSecondaryWeaponSlot(IInventoryItemSlot ItemWidget)
    {
        CurrentGridSlotState = GridSlotState.SecondaryWeaponSlot;
        return putInWeaponSlot(ItemWidget, SecondaryWeaponSlot);
    }

    private bool putInWeaponSlot(IInventoryItemSlot ItemWidget, IInventoryWeaponSlot weaponSlot)
    {
        // Slot corner plus half its size gives the slot centre, minus the panel offset; corner
        // (500,100), size (240,120) and offset (100,50) give (520,110). PutInInventorySlot then
        // recentres the widget in slot space.
        Vector2 entryItemPos = new Vector2(weaponSlot.GetPosition().x + weaponSlot.GetSizeDelta().x / 2,
                     weaponSlot.GetPosition().y + weaponSlot.GetSizeDelta().y / 2) - InventoryWidget.GetInventoryWidgetOffset;
        ItemWidget.SetGridPosition(entryItemPos);
        PositionedItemWidget = ItemWidget;
        return PutInInventorySlot(PositionedItemWidget);
    }

    public IInventoryItemSlot DraggedItemWidget
    {
        get
        {
            return _draggedItemWidget;
        }
        set
        {
            _draggedItemWidget = value;
        }
    }
}
