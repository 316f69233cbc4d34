namespace core.zombieView
{
    /// <summary>
    /// The class of an NPC, the hero class it becomes: a class UnitType also names has UnitType's id,
    /// the others come after UnitType's ids.
    /// </summary>
    public static class NPCType
    {
        public const int COURTESAN = UnitType.COURTESAN;
        public const int DOCTOR = UnitType.DOCTOR;
        public const int SNIPER = UnitType.SNIPER;
        public const int SOLDIER = 6;
        public const int GRASSHOPPER = 7;
        public const int ENGINEER = 8;
    }

    /// <summary>
    /// The looks of an NPC: each is the UnitViewType id of its number.
    /// </summary>
    public static class SoldierViewType
    {
        public const int SOLDIER_VIEW_TYPE_11 = UnitViewType.GOON1_COWBOY;
        public const int SOLDIER_VIEW_TYPE_12 = UnitViewType.GUNSLINGER3_COWBOY;
        public const int SOLDIER_VIEW_TYPE_13 = UnitViewType.RANGER2_COWGIRL_COWBOY;
        public const int SOLDIER_VIEW_TYPE_15 = UnitViewType.COURTISANE_COWBOY;
        public const int SOLDIER_VIEW_TYPE_16 = UnitViewType.GUNSLINGER2_COWBOY;
        public const int SOLDIER_VIEW_TYPE_18 = UnitViewType.GOON2_COWBOY;
        public const int SOLDIER_VIEW_TYPE_21 = UnitViewType.SNIPER2_COWBOY;
        public const int SOLDIER_VIEW_TYPE_22 = UnitViewType.DOCTOR2_COWBOY;
    }

    /// <summary>
    /// An NPC's weapon type, as an item type; UNDEFINED is none given.
    /// Not global, where it would hide GarlaNo.WeaponType from the files that import GarlaNo.
    /// </summary>
    public static class WeaponType
    {
        public const int UNDEFINED = -1;
    }
}
