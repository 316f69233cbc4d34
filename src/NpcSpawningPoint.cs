/*
 * Spawning point for city NPCs that stores a weapon type and the stat modifiers chosen per city,
 * and sets NeedMoveOnSpawn so the spawned object is sent to the given position through
 * ApplyPosition.
 */
using core.zombieView;
using UnityEngine;

public class NpcSpawningPoint : SpawningPoint
{
    private int _weaponType = WeaponType.UNDEFINED;

    public NpcSpawningPoint(WorldNavigator worldNavigator, int type, int viewType, Vector3 position, int weaponType, int modifier, int skillModifier) : base(worldNavigator, type, viewType, position)
    {
        _weaponType = weaponType;
        _modifier = modifier;
        _skillModifier = skillModifier;
        NeedMoveOnSpawn = true;
    }

    public override void MoveOnSpawn(Vector3 position, ViewInSpace obj)
    {
        obj.ApplyPosition(new CellPosition(position));
    }
}
