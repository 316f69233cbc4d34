/// <summary>
/// The values of WorldNavigator.GameMode: exploring the world, or a battle.
/// </summary>
public class GameMode
{
    public const int EXPLORE = 0;
    public const int BATTLE = 1;
}
