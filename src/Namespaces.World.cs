// Namespaces that the world's root files name in usings while nothing in them is used.
namespace WorldSceneObjects { }
// Named in usings by the world's dialogs and settings, nothing in them used.
namespace rpg.model { }
namespace core.rpg.item { }
namespace Assets.Scripts.UI_controllers.view { }
// WorldNavigator.cs names it; the TBS framework's cameras are not in this game.
namespace TbsFramework.Cameras { }
// Loader.cs imports Unity's navigation module; nothing of it is used, so no stand-in holds it.
namespace UnityEngine.AI { }
