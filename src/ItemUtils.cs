/*
 * Maps integer item types to a class by numeric range, and to display names.
 */
using UnityEngine;
using TMPro;


public class ItemUtils
{
    public static int getItemClassByType(int itemType)
    {
        // 0–199 is weapon, 201–299 is ammo and 301–499 is consumable; 200, 300, negatives and 500
        // upward give NONE.
        if (0 <= itemType && itemType < 200)
        {
            return ItemClass.WEAPON;
        }
        if (200 < itemType && itemType < 300)
        {
            return ItemClass.AMMO;
        }
        if (300 < itemType && itemType < 500)
        {
            return ItemClass.CONSUMABLE;
        }
        return ItemClass.NONE;
    }

    public static string getItemNameByType(int type)
    {
        // Only the ammo types and the lockpick are named; any other type gets an empty string.
        switch (type)
        {
            case ItemType.SL44:
                return "Pistol bullets";
            case ItemType.GA_12:
                return "Shotgun bullets";
            case ItemType.WCF_30_30:
                return "Rifle bullets";
            case ItemType.LOCKPICK:
                return "Lockpick";
            default:
                return "";
        }
    }
}
