/*
 * Base state for a place on the map, such as an outpost: its position, a camp flag with its flag
 * marker, a map icon, guard units and zombie spawning points.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapObject
{
    protected Vector2 _position;
    protected bool _isCamp;
    protected GameObject _campFlagMark;
    protected GameObject _mapIcon;
    protected List<UnitView> _guards = new List<UnitView>();
    protected List<ZombieSpawningPoint> _zombieSpawningPoints = new List<ZombieSpawningPoint>();
    
    /// <summary>
    /// Puts every spawning point back to alive but inactive.
    /// </summary>
    public void resurrectAllZombieSpawningPoints()
    {
        foreach (ZombieSpawningPoint point in _zombieSpawningPoints)
        {
            point.IsDead = false;
            point.IsActive = false;
        }
    }

    /// <summary>
    /// Read-only here. Subclasses set _position in their constructors.
    /// </summary>
    public Vector2 position { get => _position; }
    public bool isCamp { get => _isCamp; set => _isCamp = value; }
    public GameObject campFlagMark { get => _campFlagMark; set => _campFlagMark = value; }
    public List<UnitView> Guards { get => _guards; set => _guards = value; }
    public GameObject MapIcon { get => _mapIcon; set => _mapIcon = value; }
    public List<ZombieSpawningPoint> ZombieSpawningPoints { get => _zombieSpawningPoints; set => _zombieSpawningPoints = value; }
}
