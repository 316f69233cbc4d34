/// <summary>
/// Container type codes; CHEST is the one loot placement uses.
/// </summary>
public class LootableContainerType
{
    public const int CHEST = 0;
}
