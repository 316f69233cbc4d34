/*
 * Integer tag codes in separate numeric ranges, with no state or behavior. Declaration order does
 * not follow value order: the 200 and 300 codes are listed after MELEE and RANGED at 400 and 401.
 */
using com.quarevex;

namespace core.rpg.attribute {
public class PerkTag : VGObject {
    public const int PHYSICAL = 1;
    public const int MAGICAL = 2;
    public const int FIRE = 3;
    public const int ICE = 4;
    public const int WATER = 5;
    public const int LIGHTNING = 6;
    public const int EARTH = 7;
    public const int WIND = 8;
    public const int DARK = 9;
    public const int LIGHT = 10;

    /// <summary>
    /// Codes 11 to 44 are unassigned between the element codes and POISON.
    /// </summary>
    public const int POISON = 45;
    public const int BLEEDING = 46;
    public const int PIERCING = 50;

    public const int MELEE = 400;
    public const int RANGED = 401;

    public const int TARGET_TO_POINT = 200;
    public const int DEAD = 201;
    public const int WOUNDED = 202;
    public const int EXCLUDE_SELF = 203;
    public const int SELF = 204;
    public const int ENVIRONMENT_EFFECT = 300;
    public const int AREA = 301;

    public const int GENDER_MALE = 402;
    public const int GENDER_FEMALE = 403;

    public const int REFLECTING = 500;

    public PerkTag() {}
}
}
