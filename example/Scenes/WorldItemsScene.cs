// The World scene's part for chests, lockpicks, loot and the inventory (issue 10): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void WorldItems(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
        }
    }
}
