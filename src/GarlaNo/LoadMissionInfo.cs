using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// Starts a mission chosen in the missions list: the scene's SceneFader fades out and loads it.
    /// </summary>
    public static class LoadMissionInfo
    {
        public static void StartLoadingMission(int sceneBuildIndex)
        {
            Object.FindObjectOfType<SceneFader>().FadeOutTo(sceneBuildIndex);
        }
    }
}
