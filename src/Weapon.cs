/*
 * Adds a loaded-round count and a rarity to a GazItem's attribute store, refills the clip from an
 * ItemManager, and shows the weapon's stats as on-screen text when used. Clip capacity comes from
 * the modified MAX_WEAPON_CLIP attribute, where -1 marks a weapon that takes no ammo.
 * WeaponFactory sets these attributes and the rarity.
 */
using core.battle.skill;
using core.common.atrribute;
using core.common.item;
using UnityEngine;

public class Weapon : GazItem {
    public const int COMMON_WEAPON = 0;
    public const int RARE_WEAPON = 1;
    public const int LEGENDARY_WEAPON = 2;

    private int _numberOfLoadedBullets;

    /**
     * Value from 0 to 2.
     * Use constant fields.
     */
    private byte _rarity;

    public Weapon() { }

    /**
     * Loads bullets of the weapon ammo type from the item manager into the clip.
     * 
     * returns number of loaded bullets, 0 if reloading not need or not possible
     */

    public int reload(ItemManager itemManager) {
        if (getModifiedAttribute(Attributes.MAX_WEAPON_CLIP) == -1d) {
            Debug.Log("Weapon no need bullets and reloading");
            return 0;
        }

        int ammoType = getAttributeInt(AmmoAttributes.AMMO_TYPE);
        // Only the gap is requested. With a clip of 6 and 2 loaded, bulletsCount is 4. If the
        // stack holds 10 rounds, all 4 load and 4 is returned; if it holds 3, only 3 load and 3 is
        // returned.
        int bulletsCount = (int) getModifiedAttribute(Attributes.MAX_WEAPON_CLIP) - _numberOfLoadedBullets;
        Item ammoCartrige = itemManager.getFirstItemOfType(ammoType);
        // Only the amount of the first item of the ammo type is counted.
        int bulletsCountInInventiry = ammoCartrige == null ? 0 : ammoCartrige.amount;

        if (bulletsCountInInventiry < 1) {
            Debug.Log("No bullet of this type in inventory");
            return 0;
        } else if (bulletsCountInInventiry >= bulletsCount) {
            _numberOfLoadedBullets += bulletsCount;
            itemManager.removeByType(ammoType, bulletsCount);
            return bulletsCount;
        } else {
            //bulletscount < clipboard
            _numberOfLoadedBullets += bulletsCountInInventiry;
            itemManager.removeByType(ammoType, bulletsCountInInventiry);
            return bulletsCountInInventiry;
        }
    }

    public int NumberOfLoadedBullets {
        get => _numberOfLoadedBullets;
        set => _numberOfLoadedBullets = value;
    }

    public byte Rarity {
        get => _rarity;
        set => _rarity = value;
    }

    public bool hasBulletsInClip() => _numberOfLoadedBullets > 0;

    /// <summary>
    /// Compares the int count with the double attribute. For a no-ammo weapon (-1) this stays false
    /// as long as the count is not negative.
    /// </summary>
    public bool isClipFull() => _numberOfLoadedBullets == getModifiedAttribute(Attributes.MAX_WEAPON_CLIP);

    public override int useItem(Hero hero,
        WorldNavigator worldNavigator) {
        CanvasUIController canvasUIController = worldNavigator.WorldSceneObjectsAccessor.Canvas;
        // A clip of -1 becomes 0, and the next line then leaves the clip out of the text. For
        // example, a knife shows no Clip entry, while a 6-shot revolver shows ", Clip: 6".
        int weaponClip = (int) (getModifiedAttribute(Attributes.MAX_WEAPON_CLIP)
                                == -1 ? 0
            : getModifiedAttribute(Attributes.MAX_WEAPON_CLIP));
        string weaponClipInfo = weaponClip == 0 ? "" : ", Clip: " + weaponClip;

        string weaponRarity = "";
        if (_rarity == Weapon.RARE_WEAPON) {
            weaponRarity = "Rare ";
        } else if (_rarity == Weapon.LEGENDARY_WEAPON) {
            weaponRarity = "Legendary ";
        }

        string text = weaponRarity + _name + ": Damage: " + getModifiedAttribute(Attributes.ATTACK_DAMAGE)
                                          + ", Accuracy: " + getAttributeInt(Attributes.ACCURATION)
                                          + weaponClipInfo
                                          + ", AP: " + getModifiedAttribute(Attributes.ATTACK_POINT);
        canvasUIController.showInfoText(text, 5f);
        return -1;
    }
}
