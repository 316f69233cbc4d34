/*
 * A region grown around a city or outpost centre. It holds its cells, its radius, its spawning
 * points and its zombie units, and reports whether it has been cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Region
{
    private List<Node> _nodes;
    private float _centerX, _centerY;
    private float _radius;
    /// <summary>
    /// Set by RegionManager once this region's circle touches another one, which stops its radius
    /// from growing.
    /// </summary>
    private bool _hasRawForm;
    private List<SpawningPoint> _spawningPoints;
    private List<UnitView> _zombies;
    private bool _isClear;
    
    public Region(float centerX, float centerY)
    {
        _centerX = centerX;
        _centerY = centerY;
        
        _nodes = new List<Node>();
        _spawningPoints = new List<SpawningPoint>();
        _zombies = new List<UnitView>();
    }

    public void addNode(Node node)
    {
        _nodes.Add(node);
    }
    
    public float radius { get => _radius; set => _radius = value; }
    public float centerX { get => _centerX; }
    public float centerY { get => _centerY; }
    public bool hasRawForm  { get => _hasRawForm; set => _hasRawForm = value; }
    public List<Node> nodes { get => _nodes; }
    public List<SpawningPoint> spawningPoints { get => _spawningPoints; set => _spawningPoints = value; }
    public List<UnitView> zombies { get => _zombies; set => _zombies = value; }

    /// <summary>
    /// Clear only when no spawning point is still alive and no zombies remain. A region with
    /// neither counts as clear.
    /// </summary>
    public bool checkIsRegionClear()
    {
        bool isAllSpawnerDead =
            false == spawningPoints.Any((SpawningPoint point)=>{ return !point.IsDead; });

        bool isAreaNoTargets = zombies.Count <= 0;
        
        return isAllSpawnerDead && isAreaNoTargets;
    }
    
    public Vector2 position
    {
        get => new Vector2(_centerX, _centerY);
    }

    public bool isClear => _isClear;
}
