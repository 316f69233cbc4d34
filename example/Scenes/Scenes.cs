// The scenes of the build, by name and build index; each is built by its own builder (one file each).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            ProjectSettings();
            SceneManager.Register("MainMenu", 0, MainMenu);
            SceneManager.Register("Mission1", 1, Mission1);
            SceneManager.Register("Mission2", 2, Mission2);
            SceneManager.Register("Mission3", 3, Mission3);
            SceneManager.Register("Mission4", 4, Mission4);
            SceneManager.Register("World", 5, World);
        }
    }
}
