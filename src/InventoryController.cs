/*
 * Tracks a hero's two weapon slots and bag contents and decides where a newly received item goes.
 * An item whose class is WEAPON first tries a free weapon slot. Otherwise it goes to the bag,
 * which succeeds only when the UI controller can repack the bag grid with the new item included.
 * Bag items are then pushed into the unit inventory's item manager, while weapons put in a slot
 * are held only in this object's fields.
 */
using UnityEngine;
using core.rpg.unit.equipment;

public class InventoryController
{   
    
    private Hero _hero;

    private WorldNavigator _worldNavigator;

    private WorldSceneObjectsAccessor _worldSceneObjectAccesor;
    
    private UnitInventory _unitInventory;

    #region UI Components

    // holds reference to inventoryUI controller
    private InventoryUIController _inventoryUIController;

    #endregion

    #region Weapons

    private Weapon _mainWeapon;

    private Weapon _secondaryWeapon;

    #endregion

    private Vector2 _cellSize;


    #region Inventory

    public InventoryController(UnitInventory unitInventory, Hero hero)
    {
        _worldNavigator = WorldNavigator.instance;
        _worldSceneObjectAccesor = _worldNavigator.WorldSceneObjectsAccessor;
        _hero = hero;
        _unitInventory = unitInventory;

        _inventoryUIController = new InventoryUIController();
        // The UI controller receives this controller and the inventory, so _unitInventory must
        // already be assigned before this call.
        _inventoryUIController.init(hero, _unitInventory, this);

        // calc cell size
        _cellSize = new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);
    }

    public bool tryToAddItem(GazItem item)
    {
        // true if consumed
        // false if no place for items
        return tryToAddItemToWeaponSlot(item) || tryToAddItemToBag(item);
    }

    public bool tryToAddItemToWeaponSlot(GazItem item)
    {
        PreviewItem previewItem = new PreviewItem(item);

        if (isPutInWeaponSlot(item))
        {
            return true;
        }

        return false;
    }

    public bool tryToAddItemToBag(GazItem item)
    {
        PreviewItem previewItem = new PreviewItem(item);

        if (_inventoryUIController.tryFindSpaceAndPut(previewItem))
        {
            // The item reaches the item manager only after the packing check has passed.
            AddItem(item);
            return true;
        }

        return false;
    }
    
    public bool tryToAddWeaponToMainSlot(GazItem item)
    {
        if (isPutInMainWeaponSlot(item))
        {
            return true;
        }
        
        return false;
    }
    
    public void AddItem(GazItem item)
    {
        _unitInventory.itemManager.push(item);
    }
    
    /// <summary>
    /// Removes the item from the item manager only; the weapon slot fields are not touched.
    /// </summary>
    public void RemoveItem(GazItem item)
    {
        _unitInventory.itemManager.remove(item);
    }

    private bool isPutInMainWeaponSlot(GazItem item)
    {
        bool isOk = false;

        if (item.itemClass == WorldSceneUiUtils.WEAPON)
        {
            if (tryPutInMainWeaponSlot(item))
            {
                isOk = true;
            }
        }

        return isOk;
    }
    
    private bool isPutInWeaponSlot(GazItem item)
    {
        bool isOk = false;

        if (item.itemClass == WorldSceneUiUtils.WEAPON)
        {
            // The main slot is preferred; the secondary slot is filled only when the main slot is
            // already taken.
            if (tryPutInMainWeaponSlot(item) || tryPutInSecondaryWeaponSlot(item))
            {
                isOk = true;
            }

        }

        return isOk;
    }

    private bool tryPutInMainWeaponSlot(GazItem item)
    {
        if (_mainWeapon == null)
        {
            // The cast throws InvalidCastException if an item of the WEAPON class is not a Weapon.
            _mainWeapon = (Weapon)item;
            
            return true;
        }
        return false;
    }

    public bool tryPutInSecondaryWeaponSlot(GazItem item)
    {
        if (_secondaryWeapon == null)
        {
            _secondaryWeapon = (Weapon)item;
            
            return true;
        }
        return false;
    }
    #endregion

    #region Getters/Setters

    public Weapon MainWeapon
    {
        get
        {
            return _mainWeapon;
        }
        set
        {
            _mainWeapon = value;
        }
    }

    public Weapon SecondaryWeapon
    {
        get
        {
            return _secondaryWeapon;
        }
        set
        {
            _secondaryWeapon = value;
        }
    }

    public InventoryUIController InventoryUIController
    {
        get
        {
            return _inventoryUIController;
        }
        set
        {
            _inventoryUIController = value;
        }
    }
    #endregion


	public void addAmmoByType(int type, int amount)
	{
        BulletItem bullets = new BulletItem();
        bullets.type = type;
        bullets.itemClass = WorldSceneUiUtils.AMMO;
        bullets.stackable = true;
        // amount is added to the starting value of a new BulletItem, not assigned.
        bullets.amount += amount;
        // Vector2 multiplication works per component, so the stack covers exactly one cell.
        bullets.SizeDelta = new Vector2(1, 1) * _cellSize;

        tryToAddItem(bullets);
	}
}
