// The World scene's part for the world's menu and its sound and video settings dialogs (issue 11): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void WorldMenu(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
        }
    }
}
