using UnityEngine;
using System.Collections.Generic;
using core.rpg.unit.equipment;
using core.common.item;

/// <summary>
/// Controls the UI of a hero's inventory.
/// Creates the inventory dialog when it is displayed and cleans up when the dialog is destroyed.
/// </summary>
public class InventoryUIController : MonoBehaviour
{
    private Hero _hero;

    private WorldNavigator _worldNavigator;
    private WorldSceneObjectsAccessor _worldSceneObjectAccesor;

    [SerializeField]
    private InventoryPanel _inventoryPanel;

    #region Inventory
    
    //calculates position
    private InventoryItemPacker InventoryItemPacker;
    //holds connection between UI and stats
    private InventoryController _inventoryController;
    //handles the slots of the inventory dialog
    private InventoryUIManager _inventoryUIManager;

    private UnitInventory _unitInventory;

	private List<PreviewItem> _inventoryPreviewItems;

    #endregion

    #region State Vars
    private GameObject _inventoryObject;

	private bool _bIsInventoryDisplayed;
    #endregion


    public InventoryUIController()
    {
        // Reads WorldNavigator.instance, so the navigator must exist before any
        // InventoryController is built.
        _worldNavigator = WorldNavigator.instance;
        _worldSceneObjectAccesor = _worldNavigator.WorldSceneObjectsAccessor;

        _inventoryPreviewItems = new List<PreviewItem>();
    }

    #region Getters

    public InventoryPanel InventoryPanel
    {
        get
        {
            return _inventoryPanel;
        }
        set
        {
            _inventoryPanel = value;
        }
    }
    #endregion

    /// <summary>
    /// Must run before DisplayInventory or tryFindSpaceAndPut, because it creates the packer.
    /// </summary>
    public void init(Hero hero, UnitInventory unitInventory, InventoryController inventoryController)
    {
        _hero = hero;
        _unitInventory = unitInventory;
        _inventoryController = inventoryController;

        this.InventoryItemPacker = new InventoryItemPacker();
    }

    private void instantiateInventoryPanelView()
    {
        // create inventory window dialog
        var inventoryDialogPrefab = _worldNavigator.WorldSceneObjectsAccessor.DialogsFactory.GetDialog(DialogsFactory.INVENTORY_DIALOG_PATTERN);

        // Interface mode is cleared only by the panel's destroy handler.
        _worldNavigator.IsInterfaceMode = true;

        // Instantiate inventory dialog inside canvas
        _inventoryObject = Object.Instantiate(inventoryDialogPrefab, _worldSceneObjectAccesor.Canvas.transform);
        _inventoryPanel = _inventoryObject.GetComponent<InventoryPanel>();
        // The panel stays inactive until DisplayInventory has filled it, so it is never shown half
        // built.
        _inventoryPanel.gameObject.SetActive(false);
        _inventoryUIManager = new InventoryUIManager();

        // provide inventory dialog panel with all info it needs...
        _inventoryPanel.init(_hero, _worldNavigator.WorldSceneObjectsAccessor);
        // These handlers are the only way drops, hover checks and closing reach this controller.
        _inventoryPanel.OnDestroyEvent += _inventoryPanel_OnDestroyEvent;
        _inventoryPanel.OnMouseOverEvent += _inventoryPanel_OnMouseOverEvent;
        _inventoryPanel.OnInventoryClickEvent += _inventoryPanel_OnInventoryClickEvent;
        _inventoryUIManager.init(_inventoryPanel, this);
    }

    private void _inventoryPanel_OnInventoryClickEvent()
    {
        _inventoryUIManager.OperateDrop();
    }

    private void _inventoryPanel_OnMouseOverEvent(IInventoryItemSlot draggedItem, out bool isSlotValid)
    {
        // Hover validity is whatever the manager's placement attempt returns at the item's current
        // position.
        isSlotValid = _inventoryUIManager.TryToPutItemInSlot(draggedItem, draggedItem.GetCurrentPosition());
    }

    private void _inventoryPanel_OnDestroyEvent()
    {
        OnDestroyInventoryPanel();
        _worldNavigator.IsInterfaceMode = false;
    }

    private void OnDestroyInventoryPanel()
    {
        _bIsInventoryDisplayed = false;

        unSubscribeOnUnitUiButtons();
    }

	private IInventoryItemSlot getInventoryItemView(GazItem item)
	{
        var itemViewFactory = _worldSceneObjectAccesor.GetItemViewFactory(item.itemClass);
        var canvas = _inventoryPanel.transform;

        return itemViewFactory.GetInventoryItemView(item, canvas);
    }

    // this method ensures that if we move weapon from one unit to another,
    // the window of inventory will be reopened under the new unit
    private void subscribeOnUnitUiButtons()
    {
        // Runs on every DisplayInventory. The _bIsInventoryDisplayed guard keeps the handlers from
        // being added twice for one open dialog.
        foreach (var unitUiButton in _worldNavigator.WorldSceneObjectsAccessor.Canvas.UnitUIButtons)
        {
            unitUiButton.OnTryingToAddItem += unitUiButton_onAddItemEvent;
            unitUiButton.OnTryOpenInventory += unitUiButton_onOpenInventoryEvent;
        }
    }

    private void unSubscribeOnUnitUiButtons()
    {
        foreach (var unitUiButton in _worldNavigator.WorldSceneObjectsAccessor.Canvas.UnitUIButtons)
        {
            unitUiButton.OnTryingToAddItem -= unitUiButton_onAddItemEvent;
            unitUiButton.OnTryOpenInventory -= unitUiButton_onOpenInventoryEvent;
            // Restores hero switching on every button when the dialog closes, undoing the block
            // set during a hand-over.
            unitUiButton.IsAlowToSwitchHero = true;
        }
    }
    
    /// <summary>
    /// If the teammate accepts the dragged item, it is handed over. Any dragged widget still
    /// present afterwards goes back to the slot it last sat in.
    /// </summary>
    public void unitUiButton_onAddItemEvent(Hero hero, UnitUiButton unitUiButton)
    {
        if (_inventoryUIManager.DraggedItemWidget != null && hero.InventoryController.tryToAddItem(_inventoryUIManager.DraggedItemWidget.GetItem()))
        {
            _inventoryUIManager.giveItemToTeammate();
            unitUiButton.IsAlowToSwitchHero = false;
        }

        if (_inventoryUIManager.DraggedItemWidget != null)
        {
            unitUiButton.IsAlowToSwitchHero = false;
            _inventoryUIManager.putInLastPositionedSlot();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, after the new hero's dialog has opened, so the
    /// old panel's cleanup runs here and its destroy handler no longer ends interface mode.
    /// </summary>
    public void unitUiButton_onOpenInventoryEvent(Hero hero)
    {
        // remove current inventory
        _inventoryPanel.OnDestroyEvent -= _inventoryPanel_OnDestroyEvent;
        OnDestroyInventoryPanel();
        GameObject.Destroy(_inventoryPanel.transform.gameObject);

        // open inventory for new unit
        hero.InventoryController.InventoryUIController.DisplayInventory(true);

        _worldNavigator.IsInterfaceMode = true;
    }

    public void DisplayInventory(bool canUseItem)
    {
        // Returns early while a dialog for this hero is open. canUseItem reaches the bag item
        // views only; weapon slot views always get true.
        if (_bIsInventoryDisplayed)
        {
            return;
        }

        subscribeOnUnitUiButtons();
        instantiateInventoryPanelView();

        // Runs after instantiateInventoryPanelView, which creates the manager. The grid is packed
        // before views are made so each view gets its packed position.
        onClearSlots();
        regeneratePreviews();
        fillInventoryGrid();

        foreach (var previewItem in _inventoryPreviewItems)
        {
            var itemView = getInventoryItemView(previewItem.Item);
            itemView.init(this, canUseItem);
            _inventoryPanel.BagSlotPanel.GetComponent<IInventoryBagSlot>().AddChild(itemView.GetTransform());
            itemView.SetGridPosition(previewItem.Position);
        }

        onDisplayInvetory();

        InventoryPanel.gameObject.SetActive(true);

        _bIsInventoryDisplayed = true;
    }

    private void onClearSlots()
    {
        _inventoryUIManager.onClearUnitSlots();
    }
    
    private void onDisplayInvetory() 
    {
        if (_inventoryController.MainWeapon != null)
        {
            putInMainWeaponSlot(_inventoryController.MainWeapon);
        }

        if (_inventoryController.SecondaryWeapon != null)
        {
            putInSecondaryWeaponSlot(_inventoryController.SecondaryWeapon);
        }
    }

    public bool putInMainWeaponSlot(GazItem item)
    {
        var itemWidget = getInventoryItemView(item);
        itemWidget.init(this, true);
        return _inventoryUIManager.putInMainWeaponSlot(itemWidget);
    }

    public bool putInSecondaryWeaponSlot(GazItem item)
    {
        var itemWidget = getInventoryItemView(item);
        itemWidget.init(this, true);
        return _inventoryUIManager.putInSecondaryWeaponSlot(itemWidget);
    }

    /// <summary>
    /// The candidate item is packed together with the stored items so the whole bag is repacked.
    /// The packer sorts the list, so where the candidate is added does not decide its placement.
    /// </summary>
    private void regeneratePreviews(PreviewItem previewItem = null)
    {
        _inventoryPreviewItems.Clear();
        if (previewItem != null)
            _inventoryPreviewItems.Add(previewItem);

        foreach (Item item in _unitInventory.itemManager.items)
        {
            PreviewItem itemPreview = new PreviewItem((GazItem)item);
            _inventoryPreviewItems.Add(itemPreview);
        }

        this.InventoryItemPacker.Pack(_inventoryPreviewItems);
    }

    /// <summary>
    /// tryFindSpaceAndPut:
    /// Checks if there is a space inside inventory bag 
    /// Returns true if we can put and put into the grid
    /// Returns false if we can't put and do nothing
    /// </summary>
    public bool tryFindSpaceAndPut(PreviewItem previewItem)
    {
        if (tryPackItem(previewItem))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// tryPackItem:
    /// Checks if there is a space inside inventory bag 
    /// Returns true if we can put and put into the grid
    /// Returns false if we can't put and do nothing
    /// </summary>
    public bool tryPackItem(PreviewItem previewItem)
    {
        // Packing with the candidate moves every entry. On failure the list is repacked without it
        // so the positions match the stored items again. On success the list already includes the
        // item before AddItem stores it.
        regeneratePreviews(previewItem);

        if (this.InventoryItemPacker.GetExcessItemWidget() != null)
        {
            // do not pack item
            regeneratePreviews();

            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds MAX_ROWS * MAX_COLUMNS background cells, for example 6 rows of 10 give 60 clones. Each
    /// call adds more, so it runs once per new panel.
    /// </summary>
    public void fillInventoryGrid()
    {
        for (int y = 0; y < InventoryUIUtil.MAX_ROWS; y++)
        {
            for (int x = 0; x < InventoryUIUtil.MAX_COLUMNS; x++)
            {
                Object.Instantiate(_inventoryPanel.CellImage, _inventoryPanel.Grid.transform);
            }
        }
    }


    public InventoryController InventoryController
    {
        get
        {
            return _inventoryController;
        }
        set
        {
            _inventoryController = value;
        }
    }

	public Hero Hero
	{
		get
		{
			return _hero;
		}
	}
}
