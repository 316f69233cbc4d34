using UnityEngine.EventSystems;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// MonoBehaviour behind the inventory dialog. It fills the hero stat and weapon texts and runs drag
/// and drop of item slots. Clicking a slot starts a drag, gives the item the panel's bottom-left
/// corner as an offset, and stops raycasts on all slot children. While dragging, mouse-over checks
/// go to OnMouseOverEvent listeners only when the item has moved, and their verdict decides whether
/// a click fires OnInventoryClickEvent. init must run before any weapon slot update, because those
/// updates read the hero it stores; destroying the panel raises OnDestroyEvent.
/// </summary>
public class InventoryPanel : MonoBehaviour, IPointerClickHandler
{
    public GameObject _bagSlotPanel;

    public GameObject _pistolWeaponSlot;
    
    public GameObject _mainWeaponSlot;
    public GameObject _secondaryWeaponSlot;

    public RectTransform _rectTransform;

    public GameObject _close;

    public GameObject _grid;
    public GameObject CellImage
    {
        get
        {
            return _cellImage;
        }
        set
        {
            _cellImage = value;
        }
    }
    public GameObject _cellImage;

    #region Char Hero Info

    public TextMeshProUGUI _levelTitle;
    public TextMeshProUGUI _xPTitle;
    public TextMeshProUGUI _xPNeeded;
    public TextMeshProUGUI _evasion;
    public TextMeshProUGUI _health;
    public TextMeshProUGUI _actionPoints;
    public TextMeshProUGUI _weightTitle;
    public TextMeshProUGUI _weightValue;
    public Image _avatar;
    public TextMeshProUGUI _classTitle;

    #endregion

    #region Weapons Info

    public TextMeshProUGUI _mainAmmoTitle;
    public TextMeshProUGUI _mainAmmoInClip;
    public TextMeshProUGUI _mainDamage;
    public TextMeshProUGUI _secondaryAmmoTitle;
    public TextMeshProUGUI _secondaryAmmoInClip;
    public TextMeshProUGUI _secondaryDamage;

    #endregion

    public TextMeshProUGUI _tipText;

    public Button _takeAll;

    private Hero _hero;

    /// <summary>
    /// Item position last checked by OnMouseOver; a new check runs only when the dragged item's
    /// position differs from this one.
    /// </summary>
    private Vector2 _currentItemDraggingPosition = new Vector2();

    /// <summary>
    /// Slot being dragged, set by the item click handler; only the DraggingItem setter clears it.
    /// </summary>
    private IInventoryItemSlot _draggingItem = null;

    /// <summary>
    /// Bottom-left corner of the panel in canvas units, computed when a drag starts.
    /// </summary>
    private Vector2 InventoryWidgetOffset;

    /// <summary>
    /// Verdict of the latest mouse-over check; clicks drop the item only while this is true.
    /// </summary>
    private bool _isSlotValid = false;

    private Canvas canvas;
    private CanvasGroup canvasGroup;
    public IInventoryItemSlot DraggingItem
    {
        get
        {
            return _draggingItem;
        }
        set
        {
            _draggingItem = value;
        }
    }

    public Vector2 GetInventoryWidgetOffset
    {
        get
        {
            return InventoryWidgetOffset;
        }
        set
        {
            InventoryWidgetOffset = value;
        }
    }

    public GameObject BagSlotPanel
    {
        get
        {
            return _bagSlotPanel;
        }
        set
        {
            _bagSlotPanel = value;
        }
    }

    public GameObject MainWeaponSlot
    {
        get
        {
            return _mainWeaponSlot;
        }
        set
        {
            _mainWeaponSlot = value;
        }
    }

    public GameObject SecondaryWeaponSlot
    {
        get
        {
            return _secondaryWeaponSlot;
        }
        set
        {
            _secondaryWeaponSlot = value;
        }
    }

    public GameObject PistolWeaponSlot
    {
        get
        {
            return _pistolWeaponSlot;
        }
        set
        {
            _pistolWeaponSlot = value;
        }
    }

    public bool IsSlotValid
    {
        get
        {
            return _isSlotValid;
        }
        set
        {
            _isSlotValid = value;
        }
    }

    public CanvasGroup CanvasGroup
    {
        get
        {
            return canvasGroup;
        }
        set
        {
            canvasGroup = value;
        }
    }

    public GameObject Grid
    {
        get
        {
            return _grid;
        }
        set
        {
            _grid = value;
        }
    }

    public delegate void DestroyEvent();

    public event DestroyEvent OnDestroyEvent;

    /// <summary>
    /// Listeners report through the out parameter; with several subscribers, the value from the
    /// last one invoked is kept.
    /// </summary>
    public delegate void MouseOverEvent(IInventoryItemSlot draggedItem, out bool isSlotValid);

    public event MouseOverEvent OnMouseOverEvent;

    public delegate void InventoryClickEvent();

    public event InventoryClickEvent OnInventoryClickEvent;

    private void Awake()
    {
        // Expects an active object named Canvas that has a Canvas component; its scale factor
        // converts screen pixels to canvas units.
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        CanvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        _currentItemDraggingPosition = new Vector3(0, 0, 0);

        // Only components on grandchildren of the panel that exist when Start runs get the click
        // handler.
        subscribeOnChildsClickEvents();

        _takeAll.onClick.AddListener(takeAllItems);
    }

    public void init(Hero hero, WorldSceneObjectsAccessor worldSceneObjectsAccessor)
    {
        _hero = hero;
        _levelTitle.text = "Lvl. " + _hero.level;
        _xPTitle.text = "XP " + ExpManager.getCurrentLevelXp(hero.level) + " /";
        _xPNeeded.text = ExpManager.getNextLevelXp(hero.level).ToString();
        _weightTitle.text = "Weight ";
        _weightValue.text = "21/30 lbs";
        _evasion.text = _hero.getAttributeBaseValue(AttributeTypes.EVASION).ToString() + " %";
        // Current HP over the modified HMAX value, which the int cast truncates.
        _health.text = _hero.getAttributeInt(AttributeTypes.HP).ToString() + "/" + (int)hero.getModifiedAttribute(AttributeTypes.HMAX);
        _actionPoints.text = _hero.getAttributeInt(AttributeTypes.AP).ToString();
        _classTitle.text = hero.heroTypeName.ToUpper();
        _avatar.sprite = worldSceneObjectsAccessor.getAvatar(_hero.ViewType);
        updateMainWeaponSlot();
        updateSecondaryWeaponSlot();

        // The take-all button and the tip are shown only for a dead hero.
        _takeAll.gameObject.SetActive(hero.dead);
        _tipText.gameObject.SetActive(hero.dead);
    }

    void OnDestroy()
    {
        OnDestroyEvent?.Invoke();
    }

    public void updateMainWeaponSlot()
    {
        // With no weapon equipped, the texts are left as they were.
        if (_hero.InventoryController.MainWeapon != null)
        {
            _mainAmmoTitle.text = "AMMO: " + _hero.InventoryController.MainWeapon.NumberOfLoadedBullets + " /";
            // A LOAD value of -1 leaves the clip text empty; any other value is shown after the
            // slash.
            _mainAmmoInClip.text = _hero.InventoryController.MainWeapon.getModifiedAttribute(AttributeTypes.LOAD) != -1 ? _hero.InventoryController.MainWeapon.getModifiedAttribute(AttributeTypes.LOAD).ToString() : "";
            _mainDamage.text = "DAMAGE: " + _hero.InventoryController.MainWeapon.getModifiedAttribute(AttributeTypes.DAMAGE);
        }

    }

    public void updateSecondaryWeaponSlot()
    {
        if (_hero.InventoryController.SecondaryWeapon != null)
        {
            _secondaryAmmoTitle.text = "AMMO: " + _hero.InventoryController.SecondaryWeapon.NumberOfLoadedBullets + " /";
            _secondaryAmmoInClip.text = _hero.InventoryController.SecondaryWeapon.getModifiedAttribute(AttributeTypes.LOAD) != -1 ? _hero.InventoryController.SecondaryWeapon.getModifiedAttribute(AttributeTypes.LOAD).ToString() : "";
            _secondaryDamage.text = "DAMAGE: " + _hero.InventoryController.SecondaryWeapon.getModifiedAttribute(AttributeTypes.DAMAGE);
        }
    }

    public void OnMouseOver()
    {
        if (_draggingItem != null && _draggingItem.GetCurrentPosition() != _currentItemDraggingPosition)
        {
            _currentItemDraggingPosition = _draggingItem.GetCurrentPosition();

            // Stays false when nobody subscribes, so no slot counts as valid.
            bool isSlotValid = false;

            OnMouseOverEvent?.Invoke(_draggingItem, out isSlotValid);

            _isSlotValid = isSlotValid;
        }
    }

    public void resetPosition()
    {
        _currentItemDraggingPosition = new Vector3(0, 0, 0);
    }

    public  void OnPointerClick(PointerEventData eventData)
    {
        // A click fires the drop only when a drag is active and the last mouse-over check found a
        // valid slot.
        if (_draggingItem != null && IsSlotValid)
        {
            OnInventoryClickEvent?.Invoke();
        }
    }

    public void onStartDragAndDrop()
    {
        // Slot children stop blocking raycasts so the pointer reaches the panel itself, whose
        // click handler performs the drop. The close button stays hidden until the drag ends.
        setBlockRaycasts(false);
        _close.gameObject.SetActive(false);
        // The dragged item leaves its slot container and becomes a direct child of the panel.
        _draggingItem.GetTransform().SetParent(transform);
    }
    public void onEndDragAndDrop()
    {
        // Restores raycasts and the close button; the dragging item reference is not cleared here.
        _close.gameObject.SetActive(true);
        setBlockRaycasts(true);
    }

    private void subscribeOnChildsClickEvents()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            var child = this.transform.GetChild(i);

            for (int j = 0; j < child.childCount; j++)
            {
                var itemSlot = child.transform.GetChild(j)?.GetComponent<IInventoryItemSlot>();

                if (itemSlot != null)
                {
                    itemSlot.OnItemClickEvent += ItemSlotComponent_onItemClickEvent;
                }
            }
        }
    }

    public void ItemSlotComponent_onItemClickEvent(IInventoryItemSlot itemSlot)
    {
        // A click on a slot that is already being dragged does nothing.
        if (!itemSlot.isDragged())
        {
            itemSlot.onStartDrag();

            _draggingItem = itemSlot;

            // Example: a sizeDelta of 800x600 and a scale factor of 2 give a half size of 800x600
            // screen pixels. With the panel's position at screen point (1000,700), the corner is
            // (200,100), and dividing by 2 gives an offset of (100,50) in canvas units. This
            // requires a main camera.
            var inventoryWidgetHalfSize = _rectTransform.sizeDelta * canvas.scaleFactor * 0.5f;
            var worldPosition = Camera.main.WorldToScreenPoint(this.transform.position);

            var newPositionV2 = new Vector2(worldPosition.x - inventoryWidgetHalfSize.x, worldPosition.y - inventoryWidgetHalfSize.y);
            
            InventoryWidgetOffset = (newPositionV2 / canvas.scaleFactor);

            _draggingItem.SetInventoryWidgetOffset(InventoryWidgetOffset);

            // Order matters here. This call reparents the item to the panel, so SetAsLastSibling
            // below places it after the slot containers and draws it on top of them.
            onStartDragAndDrop();

            itemSlot.GetTransform().SetAsLastSibling();
            itemSlot.setBlockingRaycasts(false);
        }
    }

    private void setBlockRaycasts(bool value)
    {
        // Covers the four slot containers; the grid and the panel's other children are left as
        // they are.
        setBlockRaycasts(_bagSlotPanel.transform, value);
        setBlockRaycasts(_pistolWeaponSlot.transform, value);
        setBlockRaycasts(_mainWeaponSlot.transform, value);
        setBlockRaycasts(_secondaryWeaponSlot.transform, value);
    }

    /// <summary>
    /// Only direct children change; children without a CanvasGroup are skipped.
    /// </summary>
    private void setBlockRaycasts(Transform transform, bool value)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var childCanvasGroup = child.GetComponent<CanvasGroup>();

            if (childCanvasGroup != null)
            {
                childCanvasGroup.blocksRaycasts = value;
            }
        }
    }

    private void takeAllItems()
    {
        bool allItemsTaken = true;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            var child = this.transform.GetChild(i);

            for (int j = 0; j < child.childCount; j++)
            {
                var itemSlot = child.transform.GetChild(j)?.GetComponent<IInventoryItemSlot>();
                if (itemSlot != null)
                {
                    // Every slot is tried even after one fails, and a single message reports any
                    // failure.
                    var success = itemSlot.takeItem();

                    if (!success)
                    {
                        allItemsTaken = false;
                    }
                }
            }
        }

        if (!allItemsTaken)
        {
            canvas.GetComponent<CanvasUIController>().showInfoText("There is no place in inventory.", 3f);
        }
    }
}
