namespace GarlaNo
{
    /// <summary>
    /// The kind of a weapon: it picks the attack animation and the number of bullets.
    /// </summary>
    public enum WeaponType
    {
        Rifle,
        Shotgun,
        Throwable,
        OneHand,
        Stab,
        Melee,
        Bite
    }
}
