// The World scene's part for the squad, NPCs, horses, hunger and level-up (issue 9): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void WorldSquad(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
        }
    }
}
