// Namespaces that the world's root files name in usings while nothing in them is used.
namespace WorldSceneObjects { }
// WorldSceneObjectsAccessor names it; the horse rider package's namespace is MalbersAnimations.
namespace Malbers.Animations { }
