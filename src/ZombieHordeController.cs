/// <summary>
/// The world's zombie hordes. The navigator creates it with itself; nothing in the game asks
/// anything of it yet.
/// </summary>
public class ZombieHordeController
{
    private WorldNavigator _worldNavigator;

    public ZombieHordeController(WorldNavigator worldNavigator)
    {
        _worldNavigator = worldNavigator;
    }
}
