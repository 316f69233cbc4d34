/*
 * One grid cell for region partitioning, with fixed coordinates, the index of the region that owns
 * it (unset at first) and whether it lies inside the round map.
 */
using UnityEngine;

public class Node
{
    /// <summary>
    /// Marks a cell that no region has claimed yet. Real region indices start at 0.
    /// </summary>
    public const int UNDEFINE_REGION = -1;
    
    private int _x, _y;
    private int _region;
    private bool _inRoundMap;
    
    public Node(int x, int y)
    {
        _x = x;
        _y = y;
        _region = UNDEFINE_REGION;
    }

    public int region { get => _region; set => _region = value; }
    public int x { get => _x; }
    public int y { get => _y; }
    public bool inRoundMap { get => _inRoundMap; set => _inRoundMap = value; }
}
