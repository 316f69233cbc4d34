using UnityEngine;

public class CommonMenuController : MonoBehaviour {
    private WorldNavigator _worldNavigator;
    public SoundSettingsController _soundSettingsMenu;
    public VideoQualityController _videoQualityMenu;

    private void Start() {
        _worldNavigator = WorldNavigator.instance;
    }

    /// <summary>
    /// On first enable, OnEnable runs before Start, so _worldNavigator is still null and interface
    /// mode is only set on later enables.
    /// </summary>
    private void OnEnable() {
        if (_worldNavigator != null) {
            _worldNavigator.IsInterfaceMode = true;
        }
    }

    public void OnResumeButtonClicked()
    {
        
    }

    public void OnQuitButtonClicked() {
        GAZApplication.Instance.Exit();
    }
}
