/*
 * Builds Weapon items from ItemType numbers and maps those numbers to WeaponClass groups.
 * getWeaponByType fills a fresh Weapon with a fixed stat block per type and sizes its inventory
 * footprint in grid slots. It then rolls a rarity from the caller's seeded random and passes that
 * rarity to attack damage as a modifier. getWeaponClassByType is a plain lookup that
 * GazAttackSkill uses to set its weapon class. Both switch on the same type constants, so a new
 * weapon type needs a case in each, or it falls back to the Hand stat block and to class -1.
 */
using core.common.atrribute;
using UnityEngine;
using core.rpg.attribute;

public class WeaponFactory {
    /// <summary>
    /// Returns a new Weapon on every call. seedrandom is read twice for every type except HAND, so
    /// the number of draws depends on the type and shifts any later values taken from the same
    /// generator.
    /// </summary>
    public static Weapon getWeaponByType(int type,
        System.Random seedrandom) {
        Weapon weapon = new Weapon();
        // WorldSceneObjectsAccessor.GetItemViewFactory uses this item class to route the item to
        // WeaponViewFactory.
        weapon.itemClass = ItemClass.WEAPON;
        weapon.type = type;
        // One grid slot per axis. Each case multiplies it by the item's width and height in slots.
        Vector2 gridSlotSize = new Vector2(InventoryUIUtil.GRID_SLOT_SIZE, InventoryUIUtil.GRID_SLOT_SIZE);

        switch (type) {
            // HAND is the bare-hands weapon: damage 1, range 0, no ammo type. It is the only type
            // that skips the rarity roll below.
            case ItemType.HAND:
                //item info
                weapon.Name = "Hand";

                //weapon attributes
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 1);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                // ItemType.NONE marks a weapon with no ammo item to load.
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.NONE);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                // Weapon.reload checks for a clip of -1 and returns 0 without touching the
                // inventory. useItem uses the same value to leave the clip out of its text.
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 2);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 1);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 1);
                weapon.setAttributeInt(Attributes.PRICE, 2);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 0);
                // Vector2 multiplication is per component, so (2, 1) times (slot, slot) gives a
                // footprint 2 slots wide and 1 tall, matching WIDTH and HEIGHT.
                weapon.SizeDelta = new Vector2(2f, 1f) * gridSlotSize;
                break;
            // Knife uses the Hand stat block except for damage 2 and price 15, and unlike Hand it
            // can roll a rarity.
            case ItemType.KNIFE:
                weapon.Name = "Knife";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 2);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.NONE);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 2);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 1);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 1);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 0);

                weapon.SizeDelta = new Vector2(2f, 1f) * gridSlotSize;
                break;
            // The throwing knife reaches range 2 with 80 accuracy and AMMO_USING 1. With ammo type
            // NONE and clip -1, reload never loads it.
            case ItemType.THROWING_KNIFE:
                weapon.Name = "Throwing knife";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 3);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.NONE);
                weapon.setAttributeInt(Attributes.ACCURATION, 80);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 1);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 1);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 1);
                weapon.setAttributeInt(Attributes.PRICE, 20);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 1);

                weapon.SizeDelta = new Vector2(1f, 1f) * gridSlotSize;
                break;
            // All four pistols load SL44 rounds. The Derringer holds 2; the other three hold 6.
            case ItemType.TRIPLE_DERRINGER:
                weapon.Name = "Triple Derringer";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 4);
                weapon.setAttributeInt(RPGAttribute.RANGE, 1);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.SL44);
                weapon.setAttributeInt(Attributes.ACCURATION, 84);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 2);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 2);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 2);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 1);
                weapon.SizeDelta = new Vector2(2f, 2f) * gridSlotSize;
                break;
            // Reunion, Bolt and Sweet&Lesson differ only in damage, accuracy, weight, price,
            // attack points and AMMO_USING. All three share range 2, clip 6 and a 3 by 2
            // footprint.
            case ItemType.REUNION_NEW_MODEL_ARMY_1858:
                weapon.Name = "1858 Reunion New Model Army";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 5);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.SL44);
                weapon.setAttributeInt(Attributes.ACCURATION, 77);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 6);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 3);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 3);
                weapon.setAttributeInt(Attributes.PRICE, 20);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 3);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 2);
                weapon.SizeDelta = new Vector2(3f, 2f) * gridSlotSize;
                break;
            // Bolt is the strongest pistol, with damage 8 and 4 attack points.
            case ItemType.BOLT_SINGLE_ACTION_ARMY_1873:
                weapon.Name = "1873 Bolt Single Action Army";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 8);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.SL44);
                weapon.setAttributeInt(Attributes.ACCURATION, 84);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 6);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 3);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 2);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 4);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 3);
                weapon.SizeDelta = new Vector2(3f, 2f) * gridSlotSize;
                break;
            // Sweet&Lesson is the cheapest pistol, at price 10.
            case ItemType.SWEET_AND_LESSON_MODEL_3_1870:
                weapon.Name = "1870 Sweet&Lesson Model 3";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 6);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.SL44);
                weapon.setAttributeInt(Attributes.ACCURATION, 80);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 6);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 3);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 3);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 3);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 2);
                weapon.SizeDelta = new Vector2(3f, 2f) * gridSlotSize;
                break;
            // The three shotguns load GA_12. The sawed-off and the Hereford take 2 rounds; the
            // Winbuster 1887 takes 5.
            case ItemType.SAWED_OFF_DOUBLE_BARREL_SHOTGUN:
                weapon.Name = "Double barrel shotgun";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 8);
                weapon.setAttributeInt(RPGAttribute.RANGE, 1);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.GA_12);
                weapon.setAttributeInt(Attributes.ACCURATION, 73);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 2);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 4);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 4);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 4);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 3);
                weapon.SizeDelta = new Vector2(4f, 2f) * gridSlotSize;
                break;
            case ItemType.HEREFORD_COACH_GUN_1878:
                weapon.Name = "1878 Hereford Coach Gun";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 10);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.GA_12);
                weapon.setAttributeInt(Attributes.ACCURATION, 77);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 2);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 4);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 8);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 5);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 4);
                weapon.SizeDelta = new Vector2(4f, 2f) * gridSlotSize;
                break;
            // The 1887 lever-action has the highest shotgun damage (12). Its 5 by 2 footprint is
            // the same size all three rifles use.
            case ItemType.WINBUSTER_1887_LEVER_ACTION:
                weapon.Name = "Winbuster 1887 lever-action";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 12);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.GA_12);
                weapon.setAttributeInt(Attributes.ACCURATION, 77);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 5);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 5);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 8);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 5);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 4);
                weapon.SizeDelta = new Vector2(5f, 2f) * gridSlotSize;
                break;
            // The three rifles load WCF_30_30 and have the largest clips: 19, 15 and 7.
            case ItemType.MARYLIN_MODEL_38B_1891:
                weapon.Name = "1891 Marylin Model 38B";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 13);
                weapon.setAttributeInt(RPGAttribute.RANGE, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.WCF_30_30);
                weapon.setAttributeInt(Attributes.ACCURATION, 85);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 19);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 5);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 7);
                weapon.setAttributeInt(Attributes.PRICE, 25);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 4);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 3);
                weapon.SizeDelta = new Vector2(5f, 2f) * gridSlotSize;
                break;
            // The 1866 has the best firearm accuracy here, 88, below the 90 of Hand and the
            // close-combat types. It and the 1894 reach range 3, the farthest of any type in this
            // factory.
            case ItemType.WINBUSTER_1866:
                weapon.Name = "1866 Winbuster";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 10);
                weapon.setAttributeInt(RPGAttribute.RANGE, 3);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.WCF_30_30);
                weapon.setAttributeInt(Attributes.ACCURATION, 88);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 15);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 5);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 10);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 5);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 4);
                weapon.SizeDelta = new Vector2(5f, 2f) * gridSlotSize;
                break;
            // WUNBUSTER_1894 is named 1894 Winbuster. It has the highest base damage (15), attack
            // points (6) and AMMO_USING (5) in this factory.
            case ItemType.WUNBUSTER_1894:
                weapon.Name = "1894 Winbuster";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 15);
                weapon.setAttributeInt(RPGAttribute.RANGE, 3);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.WCF_30_30);
                weapon.setAttributeInt(Attributes.ACCURATION, 85);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, 7);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 5);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 7);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 6);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 5);
                weapon.SizeDelta = new Vector2(5f, 2f) * gridSlotSize;
                break;
            // Stick, Board with nails and Brass knuckles set neither AMMO_TYPE nor AMMO_USING.
            // Reads of those two attributes for these weapons therefore depend on the attribute
            // store's default.
            case ItemType.STICK:
                weapon.Name = "Stick";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 1);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 3);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 1);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 1);
                weapon.SizeDelta = new Vector2(3f, 2f) * gridSlotSize;
                break;
            // Board with nails has three times the stick's damage (3 vs 1) at the same 3 by 2 size
            // and price 10.
            case ItemType.BOARD_WITH_NAILS:
                weapon.Name = "Board with nails";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 3);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 3);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 2);
                weapon.setAttributeInt(Attributes.PRICE, 10);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.SizeDelta = new Vector2(3f, 2f) * gridSlotSize;
                break;
            // Brass knuckles share WeaponClass.HANDS with HAND in getWeaponClassByType, but unlike
            // HAND they roll a rarity.
            case ItemType.BRASS_KNUCKELS:
                weapon.Name = "Brass knuckles";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 3);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 2);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 2);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 2);
                weapon.setAttributeInt(Attributes.PRICE, 15);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 1);
                weapon.SizeDelta = new Vector2(1f, 1f) * gridSlotSize;
                break;
            // Any unlisted number, including DYNAMITE, GODLESS_GUN and the ammo or consumable
            // ranges, gets the Hand name and stat block but keeps its own type. It still rolls a
            // rarity, because only HAND is excluded below.
            default:
                weapon.Name = "Hand";
                weapon.setAttributeInt(Attributes.ATTACK_DAMAGE, 1);
                weapon.setAttributeInt(RPGAttribute.RANGE, 0);
                weapon.setAttributeInt(AmmoAttributes.AMMO_TYPE, ItemType.NONE);
                weapon.setAttributeInt(Attributes.ACCURATION, 90);
                weapon.setAttributeInt(Attributes.MAX_WEAPON_CLIP, -1);
                weapon.setAttributeInt(RPGAttribute.WIDTH, 2);
                weapon.setAttributeInt(RPGAttribute.HEIGHT, 1);
                weapon.setAttributeInt(RPGAttribute.WEIGHT, 1);
                weapon.setAttributeInt(Attributes.PRICE, 2);
                weapon.setAttributeInt(Attributes.ATTACK_POINT, 2);
                weapon.setAttributeInt(AmmoAttributes.AMMO_USING, 0);
                weapon.SizeDelta = new Vector2(2f, 1f) * gridSlotSize;
                break;
        }

        // HAND skips the rolls entirely, so it never reads from seedrandom and never gets a damage
        // modifier.
        if (type != ItemType.HAND) {
            // Next(0, 6) returns 0 to 5, and only 5 passes > 4, so one roll in six is rare.
            int rarity = seedrandom.Next(0, 6) > 4 ? Weapon.RARE_WEAPON : Weapon.COMMON_WEAPON;
            // Next(0, 51) returns 0 to 50, and only 50 passes > 49, so one roll in 51 is legendary
            // and overrides a rare result. This second draw happens even when the first one gave
            // rare.
            rarity = seedrandom.Next(0, 51) > 49 ? Weapon.LEGENDARY_WEAPON : rarity;        
            // These ifs store the rarity as the byte values 1 and 2. A common weapon leaves Rarity
            // at its default 0.
            if (rarity == Weapon.RARE_WEAPON) {
                weapon.Rarity = 1;
            }

            if (rarity == Weapon.LEGENDARY_WEAPON) {
                weapon.Rarity = 2;
            }

            // The modifier passed is the rarity number itself: 1 for rare, 2 for legendary. Common
            // weapons are not modified.
            if (rarity > Weapon.COMMON_WEAPON) {
                weapon.modifyAttributeInt(Attributes.ATTACK_DAMAGE, rarity);
            }
        }
        return weapon;
    }

    /// <summary>
    /// Maps a weapon type to its WeaponClass group, separately from the stat blocks above. The
    /// grouping matches WeaponViewFactory's prefab choice only for pistols, shotguns and rifles.
    /// </summary>
    public static int getWeaponClassByType(int type) {
        switch (type) {
            case ItemType.KNIFE:
            case ItemType.STICK:
            case ItemType.BOARD_WITH_NAILS:
                return WeaponClass.MELEE;
            case ItemType.THROWING_KNIFE:
                return WeaponClass.THROWING;
            case ItemType.TRIPLE_DERRINGER:
            case ItemType.REUNION_NEW_MODEL_ARMY_1858:
            case ItemType.BOLT_SINGLE_ACTION_ARMY_1873:
            case ItemType.SWEET_AND_LESSON_MODEL_3_1870:
                return WeaponClass.PISTOLS;
            case ItemType.SAWED_OFF_DOUBLE_BARREL_SHOTGUN:
            case ItemType.HEREFORD_COACH_GUN_1878:
            case ItemType.WINBUSTER_1887_LEVER_ACTION:
                return WeaponClass.SHOTGUNS;
            case ItemType.MARYLIN_MODEL_38B_1891:
            case ItemType.WINBUSTER_1866:
            case ItemType.WUNBUSTER_1894:
                return WeaponClass.RIFLES;
            case ItemType.DYNAMITE:
                return WeaponClass.EXPLOSIVES;
            case ItemType.GODLESS_GUN:
                return WeaponClass.SPECIAL;
            // Brass knuckles go to HANDS with bare hands, not to MELEE with the knife, stick and
            // board.
            case ItemType.BRASS_KNUCKELS:
            case ItemType.HAND:
                return WeaponClass.HANDS;
        }

        // Any type without a case, such as ammo, consumables or unknown numbers, gets -1, which is
        // not a WeaponClass constant. GazAttackSkill stores it unchanged.
        return -1;
    }
}
