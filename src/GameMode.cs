/// <summary>
/// The value of WorldNavigator.GameMode while exploring the world.
/// </summary>
public class GameMode
{
    public const int EXPLORE = 0;
}
