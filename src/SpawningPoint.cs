using UnityEngine;

/// <summary>
/// Where a unit of a given type and look appears.
/// </summary>
public class SpawningPoint
{
    public bool IsActive;
    public bool IsDead;
    public bool NeedMoveOnSpawn;
    protected int _type;
    protected int _viewType;
    public Vector3 Position { get; private set; }
    public int Type => _type;
    public int ViewType => _viewType;
    protected WorldNavigator _worldNavigator;
    // The modifier is used to place unit of the same type with different params: 
    // for example player's cities spawns normal cowboys and frontiers spawns cowboys with bad stats on start
    protected int _modifier;
    /// <summary>
    /// Skill bonus for the spawned unit; NpcSpawningManager uses +5 for major cities and -3 for
    /// starting ones.
    /// </summary>
    protected int _skillModifier;

    public SpawningPoint(WorldNavigator worldNavigator, int type, int viewType, Vector3 position)
    {
        _type = type;
        _viewType = viewType;
        Position = position;
        _worldNavigator = worldNavigator;
    }

    /// <summary>
    /// Does nothing here; subclasses that set NeedMoveOnSpawn override it.
    /// </summary>
    public virtual void MoveOnSpawn(Vector3 position, ViewInSpace obj)
    {
         
    }

}
