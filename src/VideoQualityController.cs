/*
 * Settings dialog for graphics quality, resolution, vsync, full screen and camera movement on hit.
 * Start first builds the resolution list, then attaches listeners, then sets the controls from the
 * current engine state. Because listeners come first, setting the controls can fire the handlers,
 * which re-apply the current settings. Each control applies its change at once. Closing saves
 * every current value to VGStorage, and the static LoadVideoSettings restores them, guarded by a
 * marker key.
 */
using UnityEngine;
using rpg;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.app;

public class VideoQualityController : DialogController
{
    /// <summary>
    /// Marker key: LoadVideoSettings checks only that it exists, not its value.
    /// </summary>
    private const string STORAGE_VIDEO_SETTINGS = "VIDEO_SETTINGS";

    private const string STORAGE_VIDEO_QUALITY = "VIDEO_QUALITY";
    private const string STORAGE_SCREEN_RESOLUTION_WIDTH = "SCREEN_RESOLUTION_WIDTH";
    private const string STORAGE_SCREEN_RESOLUTION_HEIGHT = "SCREEN_RESOLUTION_HEIGHT";

    private const string STORAGE_VSYNC_ON = "VSYNC_ON";
    private const string STORAGE_ZOOM_CAMERA_ON = "ZOOM_CAMERA_ON";
    private const string STORAGE_FULL_SCREEN_ON = "FULL_SCREEN_ON";

    public TMP_Dropdown _dropdownQuality;
    public TMP_Dropdown _dropdownResolution;
    public Toggle _vsyncOnOff;
    public Toggle _fullScreenOn;
    public Toggle _zoomCameraOnOff;

    //to save list of resolutions which are supported by actual monitor
    private List<Resolution> _actualResolutions = new List<Resolution>();

    //to save list of needed resolutions
    private List<Resolution> _neededResolutions = new List<Resolution>();


    private void Start()
    {
        base.Start();

        GenerateActualResolution();

        SetupButtons();
        SetupMenu();
    }


    private void SetupMenu()
    {
        // The quality dropdown's index is used directly as the quality level here and in
        // VideoQualityChanged, so its options must follow the QualitySettings order.
        _dropdownQuality.value = QualitySettings.GetQualityLevel();
        _vsyncOnOff.isOn = QualitySettings.vSyncCount == 1 ? true : false;
        _zoomCameraOnOff.isOn = GameConfig.CAMERA_MOVE_ON_HIT_IS_ON;
        _fullScreenOn.isOn = Screen.fullScreen;

        //set resolution for start
        int i = 0;
        // Compares the screen size against option text in the same format GenerateActualResolution
        // builds, such as "1920X1080"; if nothing matches, the dropdown keeps its value.
        foreach (TMP_Dropdown.OptionData op in _dropdownResolution.options)
        {
            if (op.text == "" + Screen.width + "X" + Screen.height)
            {
                _dropdownResolution.value = i;
                break;
            }
            i++;
        }
    }

    private void SetupButtons()
    {

        _dropdownQuality.onValueChanged.AddListener((int a) => VideoQualityChanged());
        _dropdownResolution.onValueChanged.AddListener((int a) => ScreenResolutionChanged());

        _vsyncOnOff.onValueChanged.AddListener((bool a) => VsyncToggleChanged());
        _zoomCameraOnOff.onValueChanged.AddListener((bool a) => ZoomCameraToggleChanged());
        _fullScreenOn.onValueChanged.AddListener((bool a) => fullScreenToggleChanged());
    }




    private void fullScreenToggleChanged()
    {
        Screen.fullScreen = _fullScreenOn.isOn;
    }

    private void ZoomCameraToggleChanged()
    {
        GameConfig.CAMERA_MOVE_ON_HIT_IS_ON = _zoomCameraOnOff.isOn;
    }

    private void VsyncToggleChanged()
    {
        // Only 0 or 1 is written, and SetupMenu shows the toggle as on only when the count is
        // exactly 1.
        QualitySettings.vSyncCount = _vsyncOnOff.isOn ? 1 : 0;
    }

    private void GenerateActualResolution()
    {
        _actualResolutions.Clear();

        // Candidate sizes; the refreshRate given here is never compared, only width and height.
        _neededResolutions.Add(new Resolution { width = 1366, height = 768, refreshRate = 60 });
        _neededResolutions.Add(new Resolution { width = 1600, height = 900, refreshRate = 60 });
        _neededResolutions.Add(new Resolution { width = 1680, height = 1050, refreshRate = 60 });
        _neededResolutions.Add(new Resolution { width = 1920, height = 1080, refreshRate = 60 });
        _neededResolutions.Add(new Resolution { width = 1920, height = 1200, refreshRate = 60 });


        //get all monitor resolutions
        Resolution[] allMonitorResolutions = Screen.resolutions;

        // Select a resolution from the retrieved resolution list
        foreach (Resolution res in _neededResolutions)
        {
            // Every monitor mode of a matching size is added, so a size offered at 60 and 144 Hz
            // gives two "1920X1080" entries. Order follows the candidate list, not the monitor's
            // list.
            foreach (Resolution actualRes in allMonitorResolutions)
            {
                if (res.width == actualRes.width && res.height == actualRes.height)
                {
                    _actualResolutions.Add(actualRes);
                }
            }
        }

        List<string> strings = new List<string>();
        foreach (Resolution res in _actualResolutions)
        {
            strings.Add("" + res.width + "X" + res.height);
        }

        // AddOptions appends after any existing options, and ScreenResolutionChanged uses the
        // dropdown index into _actualResolutions, so the dropdown must start empty for the indices
        // to line up.
        _dropdownResolution.AddOptions(strings);
    }

    private void VideoQualityChanged()
    {
        QualitySettings.SetQualityLevel(_dropdownQuality.value, true);
    }

    private void ScreenResolutionChanged()
    {
        Resolution res = _actualResolutions[_dropdownResolution.value];
        // Keeps the current full-screen mode and changes only the size.
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }



    public override void OnCloseButtonClicked()
    {
        SaveVideoSettings();
        // Hides the dialog rather than destroying it, and does not call the base close handler.
        _worldNavigator.IsInterfaceMode = false;
        gameObject.SetActive(false);

    }

    private void SaveVideoSettings()
    {
        com.tallaro.data.VGStorage.saveString(STORAGE_VIDEO_SETTINGS, "VideoSettings");

        com.tallaro.data.VGStorage.saveInt(STORAGE_VIDEO_QUALITY, QualitySettings.GetQualityLevel());
        com.tallaro.data.VGStorage.saveInt(STORAGE_SCREEN_RESOLUTION_WIDTH, Screen.width);
        com.tallaro.data.VGStorage.saveInt(STORAGE_SCREEN_RESOLUTION_HEIGHT, Screen.height);
        // vSyncCount is stored raw, so values other than 0 and 1 are restored as they were.
        com.tallaro.data.VGStorage.saveInt(STORAGE_VSYNC_ON, QualitySettings.vSyncCount);
        com.tallaro.data.VGStorage.saveInt(STORAGE_ZOOM_CAMERA_ON, GameConfig.CAMERA_MOVE_ON_HIT_IS_ON ? 1 : 0);
        com.tallaro.data.VGStorage.saveInt(STORAGE_FULL_SCREEN_ON, Screen.fullScreen ? 1 : 0);

        com.tallaro.data.VGStorage.flush();
    }

    /// <summary>
    /// Static, so it can run without a dialog instance. It does nothing unless the marker key
    /// exists, and each setting is restored only if its own key is present.
    /// </summary>
    public static void LoadVideoSettings()
    {
        if (com.tallaro.data.VGStorage.hasKey(STORAGE_VIDEO_SETTINGS))
        {
            if (com.tallaro.data.VGStorage.hasKey(STORAGE_VIDEO_QUALITY))
            {
                QualitySettings.SetQualityLevel(com.tallaro.data.VGStorage.loadInt(STORAGE_VIDEO_QUALITY), true);
            }

            if (com.tallaro.data.VGStorage.hasKey(STORAGE_SCREEN_RESOLUTION_WIDTH) &&
                                            com.tallaro.data.VGStorage.hasKey(STORAGE_SCREEN_RESOLUTION_HEIGHT))
            {
                // Always requests full screen here; the full-screen key below runs afterwards and
                // can switch it off.
                Screen.SetResolution(com.tallaro.data.VGStorage.loadInt(STORAGE_SCREEN_RESOLUTION_WIDTH),
                                     com.tallaro.data.VGStorage.loadInt(STORAGE_SCREEN_RESOLUTION_HEIGHT), true);
            }

            if (com.tallaro.data.VGStorage.hasKey(STORAGE_VSYNC_ON))
            {
                QualitySettings.vSyncCount = com.tallaro.data.VGStorage.loadInt(STORAGE_VSYNC_ON);
            }

            if (com.tallaro.data.VGStorage.hasKey(STORAGE_ZOOM_CAMERA_ON))
            {
                GameConfig.CAMERA_MOVE_ON_HIT_IS_ON = com.tallaro.data.VGStorage.loadInt(STORAGE_ZOOM_CAMERA_ON) == 1 ? true : false;
            }

            if (com.tallaro.data.VGStorage.hasKey(STORAGE_FULL_SCREEN_ON))
            {
                // Applied after the resolution, so it overrides the full-screen flag passed to
                // SetResolution.
                Screen.fullScreen = com.tallaro.data.VGStorage.loadInt(STORAGE_FULL_SCREEN_ON) == 1 ? true : false;
            }
        }
    }
}
