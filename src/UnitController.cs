using System.Collections.Generic;

/// <summary>
/// Owns the world's units: the spawning points that world generation registers and the player's
/// squad (the cowboys).
/// </summary>
public class UnitController
{
    private WorldNavigator _worldNavigator;

    public UnitController(WorldNavigator worldNavigator)
    {
        _worldNavigator = worldNavigator;
    }

    public List<SpawningPoint> SpawningPoints { get; } = new List<SpawningPoint>();

    public List<UnitView> Cowboys { get; } = new List<UnitView>();
}
