// Scene 0, MainMenu.
namespace Host
{
    public static partial class Scenes
    {
        static void MainMenu() => NotBuilt("MainMenu");
    }
}
