using UnityEngine;

public class CommonMenuController : MonoBehaviour {
    private WorldNavigator _worldNavigator;
    public SoundSettingsController _soundSettingsMenu;
    public VideoQualityController _videoQualityMenu;

    private void Awake() {
        _worldNavigator = WorldNavigator.instance;
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so every opening of the menu enters interface mode.
    /// </summary>
    private void OnEnable() {
        if (_worldNavigator != null) {
            _worldNavigator.IsInterfaceMode = true;
        }
    }

    public void OnResumeButtonClicked()
    {
        _worldNavigator.IsInterfaceMode = false;
        gameObject.SetActive(false);
    }

    public void OnSoundButtonClicked() {
        _worldNavigator.DialogsNavigator.showSoundSettingsDialog();
    }

    public void OnQuitButtonClicked() {
        GAZApplication.Instance.Exit();
    }
}
