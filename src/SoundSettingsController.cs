/*
 * Binds two 0–100 sliders to the application's SoundOptions. On Start it reloads the stored
 * options and positions the sliders. Each slider move then writes its volume back through the
 * SoundOptions setters, and closing saves to storage before the base close runs. If
 * GAZApplication.Instance is null, the sliders start at 80 and changes are kept nowhere.
 */
using UnityEngine;
using rpg;
using UnityEngine.UI;
using Assets.Scripts.app;


public class SoundSettingsController : DialogController
{
	public Slider _sfxVolumeSlider;
    public Slider _musicVolumeSlider;


    private void Start()
	{
		base.Start();
        SetupSliders();
	}

    public void SetupSliders()
    {
        // These 80 defaults are used only when there is no application instance.
        int musicVolume = 80;
        int sfxVolume = 80;

        //если есть настройки в GameApplication
        if (GAZApplication.Instance != null)
        {
            GAZApplication.Instance.SoundOptions.loadSoundOptions();

            musicVolume = GAZApplication.Instance.SoundOptions.MusicVolume;
            sfxVolume = GAZApplication.Instance.SoundOptions.SfxVolume;
        }


        _sfxVolumeSlider.minValue = 0;
        _sfxVolumeSlider.maxValue = 100;
        // The value is set before the listener is attached, so the initial positioning does not
        // write back to SoundOptions.
        _sfxVolumeSlider.value = sfxVolume;
        _sfxVolumeSlider.onValueChanged.AddListener((float a) => SfxVolumeScrollBarChanged());

        _musicVolumeSlider.minValue = 0;
        _musicVolumeSlider.maxValue = 100;
        _musicVolumeSlider.value = musicVolume;
        _musicVolumeSlider.onValueChanged.AddListener((float a) => MusicVolumeScrollBarChanged());
    }

    public void SfxVolumeScrollBarChanged()
    {
        if (GAZApplication.Instance != null)
        {
            // The slider's float is truncated to int; moving it to 0 also switches sounds off
            // through the setter.
            GAZApplication.Instance.SoundOptions.SfxVolume = (int)_sfxVolumeSlider.value;
        }
    }

    public void MusicVolumeScrollBarChanged()
    {
        if (GAZApplication.Instance != null)
        {
            GAZApplication.Instance.SoundOptions.MusicVolume = (int)_musicVolumeSlider.value;
        }
    }

    public override void OnCloseButtonClicked()
    {
        if (GAZApplication.Instance != null)
        {
            // Saving happens only on close, so slider changes are not stored if the dialog is left
            // another way.
            GAZApplication.Instance.SoundOptions.saveSoundOptions();
        }
        base.OnCloseButtonClicked();
    }
}
