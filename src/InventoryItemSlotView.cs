/*
 * Drives one inventory item widget. It holds the item and its sprite, follows the mouse while
 * dragged, sets its image alpha by whether a bag slot is among its parents, and turns clicks into
 * actions. A left click raises OnItemClickEvent. A right click either uses the item on the active
 * unit or hands it to that unit's inventory. init(item, sprite) has to run before Start, which
 * reads _item, and init(controller, canUseItem) supplies what the right-click paths need. The
 * manager moves the widget through SetGridPosition, and dragging runs through onStartDrag,
 * dropItem and onDrop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItemSlotView : MonoBehaviour, IInventoryItemSlot,
    IPointerClickHandler,
    IPointerEnterHandler,
    IPointerExitHandler
    {
    public CanvasGroup _canvasGroup;
    public RectTransform _rectTransform;
    public Text _amount;
    public Image _image;

    private GazItem _item;

    private Hero _hero;

    private int _type;

    private Canvas _canvas;
    private CanvasUIController _canvasUIController;

    /// <summary>
    /// Position last set through SetGridPosition, or taken at Start; the manager falls back to it
    /// when a drop lands outside the grid.
    /// </summary>
    private Vector2 lastGridPosition;

    private bool _isDragged;
    /// <summary>
    /// Subtracted from the cursor position while dragging; set through SetInventoryWidgetOffset.
    /// </summary>
    private Vector2 inventoryWidgetOffset;


    private InventoryUIController _inventoryUIController;

    private bool _canUseItem;
    public event ItemClickEvent OnItemClickEvent;

    void Awake()
    {
    }

    void Start()
    {

        _canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        _canvasUIController =  _canvas.GetComponent<CanvasUIController>();
        lastGridPosition = _rectTransform.anchoredPosition;

        updateInEquipSlot();
        updateInBagSlot();

        if (!_item.stackable)
        {
            _amount.gameObject.SetActive(false);
        }
    }

    public void init(GazItem item, Sprite sprite)
    {
        _item = item;
        _image.sprite = sprite;
        _rectTransform.sizeDelta = item.SizeDelta;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Input.GetMouseButtonUp(0))
        {
            onClick();
        }
        UnitView currenttUnit = _canvasUIController.WorldNavigator.UnitsController.ActiveUnit;
        InventoryPanel inventoryContainer = this.GetComponentInParent<InventoryPanel>();
        // The left-click event is raised before this check, so it fires even when no unit is
        // active; the right-click actions need one.
        if (currenttUnit == null)
        {
            return;
        }
        if (Input.GetMouseButtonUp(1) && _canUseItem)
        {

            // A result other than -1 means the item was used, so it is removed from the
            // controller's hero and its widget is destroyed.
            if (_item.useItem(currenttUnit.Hero, _canvasUIController.WorldNavigator) != -1)
            {
                _inventoryUIController.Hero.inventory.itemManager.remove(_item);
                Destroy(gameObject);
                return;
            }
        } else if (Input.GetMouseButtonUp(1) && !_canUseItem && inventoryContainer != null)
        {
            if (takeItem())
            {
                return;
            }
            _canvasUIController.showInfoText("There is no place in inventory.", 3f);
        }
    }

    public void onStartDrag()
    {
        if (!_isDragged)
        {
            // Only the first call of a drag hides the image (alpha 0). dropItem clears the flag
            // but leaves alpha alone, and AddChild later resets it through updateInBagSlot or
            // updateInEquipSlot.
            _isDragged = true;
            Image inventoryItemImage = GetComponent<Image>();
            Color ItemColor = inventoryItemImage.color;
            ItemColor.a = 0f;
            inventoryItemImage.color = ItemColor;

        }
    }

    public void dropItem()
    {
        if (_isDragged)
        {
            _isDragged = false;
        }
    }

    public void onDrop()
    {
        _canvasGroup.blocksRaycasts = true;
    }

    private void Update()
    {
        if (_item.stackable)
        {
            _amount.text = (_item.amount).ToString();
        }

        if (_isDragged)
        {
            // Dividing screen pixels by the canvas scale gives canvas units. For example, mouse
            // (600,400) at scale 2 with offset (100,50) and size (120,60) ends at
            // (300,200)-(100,50)-(60,30) = (140,120).
            _rectTransform.anchoredPosition = Input.mousePosition / _canvas.scaleFactor;
            _rectTransform.anchoredPosition = _rectTransform.anchoredPosition
                - inventoryWidgetOffset - _rectTransform.sizeDelta * 0.5f;
        }
    }

    public RectTransform RectTransform
    {
        get
        {
            return _rectTransform;
        }
        set
        {
            _rectTransform = value;
        }
    }

    public void updateInEquipSlot()
    {
        Image inventoryItemImage = GetComponent<Image>();

        Color ItemColor = inventoryItemImage.color;

        // Outside any bag, for example under a weapon slot, the image becomes fully transparent;
        // inside a bag the colour is left as is.
        if (GetComponentInParent<InventoryBagSlotView>() == null)
        {
            ItemColor.a= 0f;
        }

        inventoryItemImage.color = ItemColor;
    }

    public bool CanUseItem
    {
        get
        {
            return _canUseItem;
        }
        set
        {
            _canUseItem = value;
        }
    }

    public void updateInBagSlot()
    {
        Image inventoryItemImage = GetComponent<Image>();

        Color ItemColor = inventoryItemImage.color;

        // Start calls this after updateInEquipSlot, so a widget under a bag ends at alpha 0.35 and
        // any other widget at 0.
        if (GetComponentInParent<InventoryBagSlotView>() != null)
        {
            ItemColor.a = 0.35f;
        }

        inventoryItemImage.color = ItemColor;
    }

    public float GetWidth()
    {
        return _rectTransform.rect.width;
    }

    public float GetHeight()
    {
        return _rectTransform.rect.height;
    }

    public Vector2 GetSizeDelta()
    {
        return _rectTransform.sizeDelta;
    }

    public void SetSizeDelta(Vector2 val)
    {
        _rectTransform.sizeDelta = val;
    }

    public Vector2 GetLastGridPosition()
    {
        return lastGridPosition;
    }

    public Vector2 GetCurrentPosition()
    {
        return _rectTransform.anchoredPosition;
    }

    public void SetGridPosition(Vector2 val)
    {
        _rectTransform.anchoredPosition = val;
        // Also records the fallback grid position, unlike the drag in Update, which moves the
        // widget without touching it.
        lastGridPosition = val;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public Vector2 GetInventoryWidgetOffset()
    {
        return inventoryWidgetOffset;
    }

    public void SetInventoryWidgetOffset(Vector2 value)
    {
        inventoryWidgetOffset = value;
    }

    public GazItem GetItem()
    {
        return _item;
    }

    public bool isDragged()
    {
        return _isDragged;
    }

    public void setBlockingRaycasts(bool val)
    {
        _canvasGroup.blocksRaycasts = val;
    }

    public void onClick()
    {
        OnItemClickEvent?.Invoke(this);
    }

    public void init(InventoryUIController inventoryUIController, bool canUseItem)
    {
        _inventoryUIController = inventoryUIController;
        _canUseItem = canUseItem;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public bool takeItem()
    {
        UnitView unit = _canvasUIController.WorldNavigator.UnitsController.ActiveUnit;
        // Success depends on the active unit's inventory accepting the item. The weapon references
        // cleared below belong to the controller's hero, which is looked up separately from the
        // active unit.
        if (unit != null && unit.Hero.InventoryController.tryToAddItem(_item))
        {
            if (_inventoryUIController.Hero.InventoryController.MainWeapon == _item)
            {
                _inventoryUIController.Hero.InventoryController.MainWeapon = null;
            }

            if (_inventoryUIController.Hero.InventoryController.SecondaryWeapon == _item)
            {
                    _inventoryUIController.Hero.InventoryController.SecondaryWeapon = null;
                    }

                _inventoryUIController.Hero.inventory.itemManager.remove(_item);
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
