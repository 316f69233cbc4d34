/// <summary>
/// Ids returned by WeaponFactory.getWeaponClassByType, which uses -1 for unlisted types.
/// </summary>
public class WeaponClass {
    public const int MELEE = 0;
    public const int PISTOLS = 1;
    public const int SHOTGUNS = 2;
    public const int RIFLES = 3;
    public const int THROWING = 4;
    public const int EXPLOSIVES = 5;
    public const int SPECIAL = 6;
    public const int HANDS = 7;
    // Named by the hit chance of GazDamageMechanics; no weapon here has them.
    public const int PLASMAGUN = 8;
    public const int FLAMETHROWER = 9;
}
