/// <summary>
/// Item type numbers, grouped into ranges by kind: weapons below 200, ammo from 200 to 299, and
/// consumables from 300 to 499. The limit constants mark where each range ends. WeaponFactory,
/// Weapon and the view factories all switch on these numbers, so each value must stay distinct and
/// inside its range.
/// </summary>
public class ItemType {
    //weapon

    /*
     * [0 - 200) weapon range
     */
    public const int KNIFE = 0;
    public const int THROWING_KNIFE = 1;

    public const int TRIPLE_DERRINGER = 2;
    public const int REUNION_NEW_MODEL_ARMY_1858 = 3;
    public const int BOLT_SINGLE_ACTION_ARMY_1873 = 4;
    public const int SWEET_AND_LESSON_MODEL_3_1870 = 5;

    public const int SAWED_OFF_DOUBLE_BARREL_SHOTGUN = 6;
    public const int HEREFORD_COACH_GUN_1878 = 7;
    public const int WINBUSTER_1887_LEVER_ACTION = 8;

    public const int MARYLIN_MODEL_38B_1891 = 9;
    public const int WINBUSTER_1866 = 10;
    public const int WUNBUSTER_1894 = 11;

    /// <summary>
    /// DYNAMITE is also the fallback key for missing icons and avatars in WeaponViewFactory and
    /// WorldSceneObjectsAccessor.
    /// </summary>
    public const int DYNAMITE = 12;
    
    public const int GODLESS_GUN = 13;

    public const int STICK = 14;
    public const int BOARD_WITH_NAILS = 15;
    public const int BRASS_KNUCKELS = 16;
    public const int HAND = 17;

    //future compatibility
    public const int CURRENT_WEAPON_LIMIT = 200;

    //ammo

    /*
     * [200, 300) ammo range
     */
    public const int NONE = 200; //none
    /// <summary>
    /// Ammo numbers are not consecutive. Each one is the AMMO_TYPE a weapon stores and the type
    /// that Weapon.reload looks up in the inventory.
    /// </summary>
    public const int SL44 = 201;
    public const int GA_12 = 203;
    public const int WCF_30_30 = 207;


    //future compatibility
    public const int CURRENT_AMMO_LIMIT = 300;

    //food

    /*
     * [300, 500) consumable range
     */
    public const int PUMPKIN = 301;
    public const int CARROT = 302;
    public const int MEAT = 303;
    public const int MEAT_2 = 304;
    public const int CABBAGE = 305;
    public const int BREAD = 306;

    //heals

    public const int MEDKIT = 310;
    public const int BANDAGE = 311;
    public const int LOCKPICK = 312;

    /// <summary>
    /// Bag numbers sit in the 400s, still inside the consumable range that ends at
    /// CURRENT_CONSUMABLE_LIMIT.
    /// </summary>
    public const int BAG_SMALL = 401;

    public const int BAG_MEDIUM = 402;
    public const int BAG_BIG = 403;

    //future compatibility
    public const int CURRENT_CONSUMABLE_LIMIT = 500;
}
