/*
 * A spawning point that stores the given modifier and skill modifier, and when moving on spawn
 * places the object at the cell for that position.
 */
using UnityEngine;

public class ZombieSpawningPoint : SpawningPoint
{
    
    public ZombieSpawningPoint(WorldNavigator worldNavigator, int type, int viewType, Vector3 position, int modifier, int skillModifier) : base(worldNavigator, type,  viewType, position) {
        _modifier = modifier;
        _skillModifier = skillModifier;
    }

    public override void MoveOnSpawn(Vector3 position, ViewInSpace obj) {
        obj.ApplyPosition(new CellPosition(position));
    }
}
