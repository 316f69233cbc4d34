/// <summary>
/// Integer item-class codes; NONE (-1) marks types outside every known range.
/// </summary>
public class ItemClass
{
    public const int NONE = -1;
    public const int WEAPON = 0;
    public const int AMMO = 1;
    public const int CONSUMABLE = 2;
}
