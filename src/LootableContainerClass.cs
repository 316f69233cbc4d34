/// <summary>
/// Container class codes with a single value, CHEST equal to 0.
/// </summary>
public class LootableContainerClass
{
    public const int CHEST = 0;
}
