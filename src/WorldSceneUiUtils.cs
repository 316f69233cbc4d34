/// <summary>
/// The item classes the world's inventory sorts by, as ItemClass holds them.
/// </summary>
public static class WorldSceneUiUtils
{
    public const int WEAPON = ItemClass.WEAPON;
    public const int AMMO = ItemClass.AMMO;
}
