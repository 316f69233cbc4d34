/// <summary>
/// Class specifying unit types for an art purposes
/// </summary>
public static class UnitViewType
{
    /// <summary>
    /// The first group runs from 0 to 10 without gaps.
    /// </summary>
    public const int BAD_GUY_01 = 0;
    public const int ZOMBIE_01 = 1;
    public const int CAPTAIN_MALE_01 = 2;
    public const int GOLDMINER_MALE_01 = 3;
    public const int HUNTER_MALE_01 = 4;
    public const int COWBOY_01 = 5;
    public const int MEXICAN_MALE = 6;
    public const int COWGIRL_01 = 7;
    public const int GUNMAN_01 = 8;
    public const int ZOMBIE_WAR_01 = 9;
    public const int ZOMBIE_GIRL_01 = 10;

    /// <summary>
    /// The second group continues from 11 to 22, so the next free id after it is 23.
    /// </summary>
    public const int GOON1_COWBOY = 11;
    public const int GUNSLINGER3_COWBOY = 12;
    public const int RANGER2_COWGIRL_COWBOY = 13;
    public const int GUNSLINGER1_COWBOY = 14;
    public const int COURTISANE_COWBOY = 15;
    public const int GUNSLINGER2_COWBOY = 16;
    public const int DOCTOR1_COWBOY = 17;
    public const int GOON2_COWBOY = 18;
    public const int SNIPER1_COWBOY = 19;
    public const int RANGER1_COWBOY = 20;
    public const int SNIPER2_COWBOY = 21;
    public const int DOCTOR2_COWBOY = 22;

    /// <summary>
    /// Zombie variants start at 50, which leaves 23 to 49 unused. Many names here pair with ones
    /// above, but there is no fixed offset: GUNSLINGER1_COWBOY 14 maps to GUNSLINGER1_ZOMBIE 55,
    /// while GUNSLINGER2_COWBOY 16 maps to GUNSLINGER2_ZOMBIE 53. Since these are consts compiled
    /// into callers, changing a value changes it everywhere it is used.
    /// </summary>
    public const int GUNMAN_ZOMBIE_VARIANT = 50;
    public const int BAD_GUY_ZOMBIE_VARIANT = 51;
    public const int RANGER2_ZOMBIE = 52;
    public const int GUNSLINGER2_ZOMBIE = 53;
    public const int COURTESAN_ZOMBIE = 54;
    public const int GUNSLINGER1_ZOMBIE = 55;
    public const int DOCTOR1_ZOMBIE = 56;
    public const int GOON2_ZOMBIE = 57;
    public const int SNIPER1_ZOMBIE = 58;
    public const int RANGER1_ZOMBIE = 59;
    public const int SNIPER2_ZOMBIE = 60;
    public const int DOCTOR2_ZOMBIE = 61;
}
