/*
 * Turns weapon type numbers into Unity objects: world prefabs, inventory slot views and UI icons.
 * Five prefab fields cover rifles, shotguns, pistols, knives and stick-like weapons; types without
 * a prefab get no world view. Icons come from weaponUiIcons, keyed by type.
 * WorldSceneObjectsAccessor.GetItemViewFactory returns this factory for items of class WEAPON.
 */
using UnityEngine;

public class WeaponViewFactory : ItemViewFactory {
    /// <summary>
    /// Prefab templates that GetItemViewByType clones. The templates themselves are never returned.
    /// </summary>
    public WeaponView rifle;
    public WeaponView shotgun;
    public WeaponView pistol;
    public WeaponView knife;
    public WeaponView stick;

    //UI
    public IntSpriteDictionary weaponUiIcons;
    public Sprite defaultIcon;

    public override ItemView GetItemViewByType(int type,
        Transform parent,
        Vector3 rootLocalScale) {
        WeaponView weaponView;
        // Several types share one prefab: both knives use knife, and board and stick both use
        // stick. DYNAMITE, GODLESS_GUN, BRASS_KNUCKELS, HAND and every other number get null.
        switch (type) {
            case ItemType.BOARD_WITH_NAILS:
            case ItemType.STICK:
                weaponView = stick;
                break;
            case ItemType.KNIFE:
            case ItemType.THROWING_KNIFE:
                weaponView = knife;
                break;
            case ItemType.TRIPLE_DERRINGER:
            case ItemType.REUNION_NEW_MODEL_ARMY_1858:
            case ItemType.BOLT_SINGLE_ACTION_ARMY_1873:
            case ItemType.SWEET_AND_LESSON_MODEL_3_1870:
                weaponView = pistol;
                break;
            case ItemType.SAWED_OFF_DOUBLE_BARREL_SHOTGUN:
            case ItemType.HEREFORD_COACH_GUN_1878:
            case ItemType.WINBUSTER_1887_LEVER_ACTION:
                weaponView = shotgun;
                break;
            case ItemType.MARYLIN_MODEL_38B_1891:
            case ItemType.WINBUSTER_1866:
            case ItemType.WUNBUSTER_1894:
                weaponView = rifle;
                break;
            case ItemType.DYNAMITE:
                weaponView = null;
                break;
            case ItemType.GODLESS_GUN:
                weaponView = null;
                break;
            case ItemType.BRASS_KNUCKELS:
            case ItemType.HAND:
                weaponView = null;
                break;
            default:
                weaponView = null;
                break;
        }

        // Null means no world object at all: the caller gets null rather than an empty instance.
        if (weaponView == null) {
            return null;
        }

        // Each call creates a new object parented to parent.
        ItemView result = Instantiate(weaponView, parent);
        // When the root's x scale is 0.1 or less, the clone's local scale is multiplied by 100.
        // For example, a prefab at scale 1 ends at 100 locally. Only x is checked.
        if (rootLocalScale.x <= 0.1) {
            result.transform.localScale = result.transform.localScale * 100;
        }
        return result;
    }

    public override InventoryItemSlotView GetInventoryItemView(GazItem item,
        Transform parent) {
        // The slot view is created before the type is checked, so an unlisted type creates one and
        // then destroys it. Unity's Destroy removes it at the end of the frame.
        InventoryItemSlotView InventoryEquipItemSlotView = Instantiate(InvetoryItemViewPrefab, parent);
        Sprite icon;
        // Unlike getItemUIIcon, there is no DYNAMITE fallback here, so init receives whatever
        // TryGetValue yields for a missing type.
        weaponUiIcons.TryGetValue(item.type, out icon);
        // Every listed weapon type gets the same init. Other types destroy the view and return null.
        switch (item.type) {
            case ItemType.KNIFE:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.THROWING_KNIFE:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.TRIPLE_DERRINGER:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.REUNION_NEW_MODEL_ARMY_1858:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.BOLT_SINGLE_ACTION_ARMY_1873:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.SWEET_AND_LESSON_MODEL_3_1870:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.SAWED_OFF_DOUBLE_BARREL_SHOTGUN:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.HEREFORD_COACH_GUN_1878:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.WINBUSTER_1887_LEVER_ACTION:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.MARYLIN_MODEL_38B_1891:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.WINBUSTER_1866:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.WUNBUSTER_1894:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.STICK:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.BOARD_WITH_NAILS:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.DYNAMITE:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.GODLESS_GUN:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.BRASS_KNUCKELS:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            case ItemType.HAND:
                InventoryEquipItemSlotView.init(item, icon);
                return InventoryEquipItemSlotView;
            default:
                Destroy(InventoryEquipItemSlotView.gameObject);
                return null;
        }
    }

    /// <summary>
    /// Returns the type's icon, or else the icon stored under DYNAMITE. If neither exists, the
    /// result is null.
    /// </summary>
    public override Sprite getItemUIIcon(int type) {
        Sprite icon;
        weaponUiIcons.TryGetValue(type, out icon);
        if (icon == null) {
            weaponUiIcons.TryGetValue(ItemType.DYNAMITE, out icon);
        }
        return icon;
    }
}
