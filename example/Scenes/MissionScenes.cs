// Scenes 2 to 4, the battle missions.
namespace Host
{
    public static partial class Scenes
    {
        static void Mission2() => NotBuilt("Mission2");
        static void Mission3() => NotBuilt("Mission3");
        static void Mission4() => NotBuilt("Mission4");
    }
}
