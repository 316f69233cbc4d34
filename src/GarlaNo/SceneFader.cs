using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen while the scene changes. Each scene has one: it fades in when the scene
/// starts and then raises LevelFadedIn; FadeOutTo fades out and loads the next scene, whose own
/// fader fades in. The fades run in unscaled time, so they also work while the game is paused.
/// </summary>
public class SceneFader : MonoBehaviour
{
    /// <summary>Raised when a scene has finished fading in.</summary>
    public static event EventHandler LevelFadedIn;

    [SerializeField] private CanvasGroupFader _fader;

    private void Start()
    {
        _fader.HideGroup(true, () => LevelFadedIn?.Invoke(this, EventArgs.Empty));
    }

    public void FadeOutTo(string sceneName)
    {
        _fader.ShowGroup(true, () => SceneManager.LoadScene(sceneName));
    }

    public void FadeOutTo(int sceneBuildIndex)
    {
        _fader.ShowGroup(true, () => SceneManager.LoadScene(sceneBuildIndex));
    }
}
