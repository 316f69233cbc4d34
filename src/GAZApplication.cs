using Assets.Scripts.app;
using UnityEngine;

/// <summary>
/// The application root; com.quarevex.PlatformDependentApp derives from it. Awake publishes the
/// instance, and with it the stored sound options (the music plays at the stored volume), and
/// applies the stored video settings.
/// </summary>
public class GAZApplication : MonoBehaviour
{
    public static GAZApplication Instance { get; private set; }

    public SoundOptions SoundOptions { get; private set; }

    protected virtual void Awake()
    {
        Instance = this;
        SoundOptions = new SoundOptions();
        SoundOptions.loadSoundOptions();
        MusicPlayer.UpdateMusicVolume(SoundOptions.MusicVolume);
        VideoQualityController.LoadVideoSettings();
    }

    public void Exit()
    {
        Application.Quit();
    }
}
