// Scene 1, Mission1: the tutorial.
namespace Host
{
    public static partial class Scenes
    {
        static void Mission1() => NotBuilt("Mission1");
    }
}
