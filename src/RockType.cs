/// <summary>
/// Integer keys for the rock and stone prefab types.
/// </summary>
public class RockType
{
    public const int STONE_SMALL_ONE = 0;
    public const int ROCK_BIG_ONE = 1;
    public const int STONE_SMALL_TWO = 2;
}
