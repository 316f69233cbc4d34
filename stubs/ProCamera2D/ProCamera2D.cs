// Stand-in for the ProCamera2D package's namespace (Com.LuisPedroFonseca.ProCamera2D). The game
// imports the namespace and uses nothing from it; the namespace needs a type to exist.
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public partial class ProCamera2D : UnityEngine.MonoBehaviour { }
}
