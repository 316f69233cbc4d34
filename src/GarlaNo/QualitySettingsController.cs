/*
 * Runs the settings menu. It applies settings saved in PlayerPrefs, fills the menu's dropdowns and
 * sliders from the live engine state, and writes each change back to both the engine and
 * PlayerPrefs. SetupQualitySettings restores saved values, and RefreshUI rebuilds every control.
 * Each OnChanged handler applies one setting and saves it under the key SetupQualitySettings
 * reads; most handlers then call RefreshUI. The resolution list built in Start is shared by
 * RefreshUI and SetResolutionFromDropdown, so dropdown index i means resolutionPresets[i]. The
 * customSetting flag ties the detailed settings to the preset dropdown's "Modified" label.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GarlaNo
{
    public class QualitySettingsController : MonoBehaviour
    {
        #region Quality
        [SerializeField] private TMP_Dropdown qualityDropdown = null;
        [SerializeField] private TMP_Dropdown resolutionDropdown = null;
        [SerializeField] private Slider volumeSlider = null;
        [SerializeField] private Slider musicVolumeSlider = null;
        [SerializeField] private TMP_Dropdown languageDropdown = null;

        [Header("Detailed settings")]
        [SerializeField] private TMP_Dropdown textureQualityDropdown = null;
        [SerializeField] private TMP_Dropdown hdrDropdown = null;
        [SerializeField] private TMP_Dropdown msaaDropdown = null;

        [Header("Delete save games")]
        [SerializeField] private Button deleteSavegamesButton = null;
        [SerializeField] private Transform deleteSaveGamesConfirm = null;

        /// <summary>
        /// Filled in Start and read by index in RefreshUI and SetResolutionFromDropdown, so Start
        /// must run before either of them.
        /// </summary>
        private System.Collections.Generic.List<Resolution> resolutionPresets = null;
        /// <summary>
        /// Set true by the texture, HDR and MSAA handlers and false by picking a preset; RefreshUI
        /// then adds the "Modified" suffix to the active preset's name. It is not stored in
        /// PlayerPrefs, so it starts false each time the component is created.
        /// </summary>
        private bool customSetting = false;
        #endregion
        private void Start()
        {
            // Screen.resolutions can list one size several times, once per refresh rate, in
            // ascending order. Neighbouring entries of the same width and height are collapsed so
            // each size shows once, keeping the last (highest) refresh rate. This relies on equal
            // sizes being listed next to each other.
            resolutionPresets = Screen.resolutions.ToList<Resolution>();
            // Example: sizes 1920x1080@60, 1920x1080@144, 2560x1440@60 become 1920x1080@144,
            // 2560x1440@60. After RemoveAt(i-1) the entry from i moves down to i-1, and i-- makes
            // the loop compare it against the next entry.
            for (int i = 1; i < resolutionPresets.Count; i++)
            {
                if (resolutionPresets[i-1].width == resolutionPresets[i].width)
                {
                    if (resolutionPresets[i-1].height == resolutionPresets[i].height)
                    {
                        resolutionPresets.RemoveAt(i-1);
                        i--;
                    }
                }
            }

            // The delete-save-games button is shown only in the scene with build index 0.
            deleteSavegamesButton.gameObject.SetActive(SceneManager.GetActiveScene().buildIndex == 0);
        }

        #region Delete save games
        /// <summary>
        /// Wipes every PlayerPrefs key, including the settings keys written by this class. It then
        /// rebuilds the mission buttons if a MainMenuUI is in the scene, so progress-based state
        /// refreshes at once, and closes the confirmation prompt.
        /// </summary>
        public void DeleteSaveGames()
        {
            PlayerPrefs.DeleteAll();
            MainMenuUI mainMenuUI = FindObjectOfType<MainMenuUI>();
            if (mainMenuUI != null)
            {
                mainMenuUI.SetupMissionsButtons();
            }

            DeleteSaveGamesAsk(false);
        }

        /// <summary>
        /// true shows the confirmation panel and relabels the button with the "AreYouSure" text;
        /// false hides the panel and restores the normal label. The true argument to
        /// GetComponentInChildren also finds the label when it is on an inactive child.
        /// </summary>
        public void DeleteSaveGamesAsk(bool isAsking)
        {
            deleteSaveGamesConfirm.gameObject.SetActive(isAsking);
            string key = isAsking ? "AreYouSure" : "Settings_DeleteSavegames";
            deleteSavegamesButton.GetComponentInChildren<TextMeshProUGUI>(true).text = LocalizationManager.GetTextForKey(key);
        }
        #endregion

        /// <summary>
        /// Restores saved settings onto the engine. Each setting is applied only if its key exists,
        /// so a setting the player never changed keeps its current engine value. The stored values
        /// use the same encodings as the dropdown indices written by the OnChanged handlers.
        /// </summary>
        public void SetupQualitySettings()
        {
            if (PlayerPrefs.HasKey("Quality_level"))
            {
                QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality_level"));
            }
            if (PlayerPrefs.HasKey("Resolution_width"))
            {
                // Only the width key is checked; the height is read alongside it because
                // SetResolutionFromDropdown always saves both together.
                Screen.SetResolution(PlayerPrefs.GetInt("Resolution_width"), PlayerPrefs.GetInt("Resolution_height"), Screen.fullScreen);
            }
            if (PlayerPrefs.HasKey("Texture_size_limit"))
            {
                QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("Texture_size_limit");
            }

            UniversalRenderPipelineAsset urpAsset = GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
            if (PlayerPrefs.HasKey("HDR"))
            {
                urpAsset.supportsHDR = PlayerPrefs.GetInt("HDR") == 1;
            }
            if (PlayerPrefs.HasKey("MSAA"))
            {
                // MSAA is stored as the dropdown index and turned into a sample count as 2^index,
                // e.g. 0 → 1, 2 → 4, 3 → 8.
                urpAsset.msaaSampleCount = (int)Mathf.Pow(2f, PlayerPrefs.GetInt("MSAA"));
            }

            if (PlayerPrefs.HasKey("Volume_master"))
            {
                AudioListener.volume = PlayerPrefs.GetFloat("Volume_master");
            }
            if (PlayerPrefs.HasKey("Volume_music"))
            {
                MusicVolume.MusicVolumeMultiplier = PlayerPrefs.GetFloat("Volume_music");
                MusicVolume.ChangeAndSetValue(MusicVolume.MusicVolumeMultiplier);
            }
        }

        /// <summary>
        /// Waiting one frame lets Screen.width and Screen.height report a resolution set this frame
        /// before RefreshUI looks up the matching preset.
        /// </summary>
        System.Collections.IEnumerator RefreshUINextFrame()
        {
            yield return null;
            RefreshUI();
        }
        /// <summary>
        /// Rebuilds every control from the current engine state. ClearOptions runs before
        /// AddOptions so options don't pile up on repeated calls. SetValueWithoutNotify sets the
        /// selection without firing the dropdowns' change events, which would otherwise call the
        /// OnChanged handlers, and most of those call RefreshUI again.
        /// </summary>
        public void RefreshUI(bool inNextFrame = false)
        {
            if (inNextFrame)
            {
                StartCoroutine(RefreshUINextFrame());
                return;
            }

            // Ask
            DeleteSaveGamesAsk(false);

            // Quality
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            // The six names are added in quality-level order, so the dropdown index equals the
            // quality level passed to SetQualityLevel.
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_VeryLow"));
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_Low"));
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_Medium"));
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_High"));
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_VeryHigh"));
            names.Add(LocalizationManager.GetTextForKey("Settings_QualityPreset_Ultra"));
            if (customSetting)
            {
                names[QualitySettings.GetQualityLevel()] += $"({LocalizationManager.GetTextForKey("Modified")})";
            }

            qualityDropdown.ClearOptions();
            qualityDropdown.AddOptions(names);
            qualityDropdown.SetValueWithoutNotify(QualitySettings.GetQualityLevel());

            // Resoltuion
            resolutionDropdown.ClearOptions();
            System.Collections.Generic.List<string> resolutionNamePresets = new System.Collections.Generic.List<string>();
            resolutionPresets.ForEach(res =>
            {
                resolutionNamePresets.Add(res.width + " x " + res.height);
            });
            resolutionDropdown.AddOptions(resolutionNamePresets);
            // FindIndex gives -1 when the current screen size matches no preset.
            int currentResolutionIndex = resolutionPresets.FindIndex(res => res.width == Screen.width
                                                                         && res.height == Screen.height);
            resolutionDropdown.SetValueWithoutNotify(currentResolutionIndex);

            // Detailed settings
            // Texture
            textureQualityDropdown.ClearOptions();
            // Index equals masterTextureLimit, where each step halves texture resolution: 0 → 100
            // %, 2 → 25 %.
            textureQualityDropdown.AddOptions(new System.Collections.Generic.List<string> { "100 %", "50 %", "25 %", "12,5 %" });
            textureQualityDropdown.SetValueWithoutNotify(QualitySettings.masterTextureLimit);

            // HDR and MSAA
            UniversalRenderPipelineAsset urpAsset = GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
            hdrDropdown.ClearOptions();
            hdrDropdown.AddOptions(new System.Collections.Generic.List<string> { LocalizationManager.GetTextForKey("No"),
                                                                                LocalizationManager.GetTextForKey("Yes") });
            // HDR uses index 0 for "No" and 1 for "Yes", matching the 0/1 value saved under the
            // "HDR" key.
            hdrDropdown.SetValueWithoutNotify(urpAsset.supportsHDR ? 1 : 0);

            msaaDropdown.ClearOptions();
            msaaDropdown.AddOptions(System.Enum.GetNames(typeof(MSAASamples)).ToList<string>());
            // Enum.GetNames lists the MSAASamples names by ascending value, so option i stands for
            // 2^i samples. The log2 here inverts the 2^index mapping used when setting it, e.g. 8
            // samples → log2(8) = 3.
            msaaDropdown.SetValueWithoutNotify(Mathf.RoundToInt(Mathf.Log(urpAsset.msaaSampleCount, 2f)));

            // Sound
            volumeSlider.value = AudioListener.volume;
            musicVolumeSlider.value = MusicVolume.MusicVolumeMultiplier;

            // Language
            System.Collections.Generic.List<string> languageOptions = new System.Collections.Generic.List<string>
                                                                      {  LocalizationManager.GetTextForKey("English"),
                                                                         LocalizationManager.GetTextForKey("Polish"),
                                                                         LocalizationManager.GetTextForKey("Italian"),
                                                                         LocalizationManager.GetTextForKey("French"),
                                                                         LocalizationManager.GetTextForKey("German"),
                                                                         LocalizationManager.GetTextForKey("Russian"),
                                                                         LocalizationManager.GetTextForKey("Portuguese"),
                                                                         LocalizationManager.GetTextForKey("Spanish"),
                                                                         LocalizationManager.GetTextForKey("Chinese"),
                                                                         LocalizationManager.GetTextForKey("Japanese"),
                                                                         LocalizationManager.GetTextForKey("Turkish"),
                                                                         "swedish",
                                                                         "czech",
                                                                         "arabic",
                                                                         "korean",
                                                                         "dutch",
                                                                         "danish",
                                                                         "croatian",
                                                                         "hungarian",
                                                                         "romanian",
                                                                         "slovak",
                                                                         "greek",
                                                                         "ukrainian",
                                                                         "belarusian",
                                                                         "lithuanian",
                                                                         "norwegian"
                                                                      };
            // The list is filtered before it is added, so dropdown indices refer to the filtered
            // list and not to the full list above.
            languageDropdown.ClearOptions();
            // Remove languages with no JSON
            languageOptions = languageOptions.Where<string>(lang => LocalizationManager.DoesJsonExist(LanguageController.GetLanguageShortcut(lang))).ToList();
            languageDropdown.AddOptions(languageOptions);
            // The loaded language is matched by its full name against the filtered labels;
            // FindIndex gives -1 when no label matches.
            int currentLanguageIndex = languageOptions.FindIndex(s => s == LanguageController.GetLanguageFullName(LocalizationManager.LoadedLanguage));
            languageDropdown.SetValueWithoutNotify(currentLanguageIndex);
        }
        #region OnChanged
        /// <summary>
        /// The language is picked by the selected option's displayed label. RefreshUI then relabels
        /// every control in the newly chosen language.
        /// </summary>
        public void SetLanguageFromDropDown()
        {
            LanguageController.ChangeLanguageUsingFullName(languageDropdown.options[languageDropdown.value].text);
            RefreshUI();
        }
        /// <summary>
        /// Applied at once and saved under "Volume_master", which SetupQualitySettings reads back;
        /// no UI refresh is needed.
        /// </summary>
        public void SetVolumeFromSilder()
        {
            AudioListener.volume = volumeSlider.value;
            PlayerPrefs.SetFloat("Volume_master", AudioListener.volume);
        }
        public void SetMusicVolumeFromSlider()
        {
            MusicVolume.ChangeAndSetValue(musicVolumeSlider.value);
            PlayerPrefs.SetFloat("Volume_music", musicVolumeSlider.value);
        }

        /// <summary>
        /// Choosing a preset clears customSetting, so the "Modified" suffix disappears until a
        /// detailed setting changes again.
        /// </summary>
        public void SetQualityLevelFromDropdown()
        {
            QualitySettings.SetQualityLevel(qualityDropdown.value);
            PlayerPrefs.SetInt("Quality_level", qualityDropdown.value);
            customSetting = false;
            RefreshUI();
        }

        public void SetResolutionFromDropdown()
        {
            // The kept entry's refresh rate is passed along, which is the highest one for that
            // size after the de-duplication in Start. Only width and height are saved, and
            // SetupQualitySettings restores just those.
            Resolution resolution = resolutionPresets[resolutionDropdown.value];
            int width = resolution.width;
            int height = resolution.height;
            int refreshRate = resolution.refreshRate;

            Screen.SetResolution(width, height, Screen.fullScreen, refreshRate);
            PlayerPrefs.SetInt("Resolution_width", width);
            PlayerPrefs.SetInt("Resolution_height", height);
            // Refreshes in the next frame so the resolution dropdown finds the new Screen size.
            RefreshUI(true);
        }

        public void SetTextureQualityFromDropdown()
        {
            // The dropdown index is used as masterTextureLimit as it is; see the option list in
            // RefreshUI.
            QualitySettings.masterTextureLimit = textureQualityDropdown.value;
            PlayerPrefs.SetInt("Texture_size_limit", textureQualityDropdown.value);
            customSetting = true;
            RefreshUI();
        }
        public void SetHdrFromDropdown()
        {
            UniversalRenderPipelineAsset urpAsset = GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
            // Index 1 ("Yes") enables HDR on the active URP asset.
            urpAsset.supportsHDR = hdrDropdown.value == 1;
            PlayerPrefs.SetInt("HDR", hdrDropdown.value);
            customSetting = true;
            RefreshUI();
        }
        public void SetMsaaFromDropdown()
        {
            UniversalRenderPipelineAsset urpAsset = GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
            // Index i gives 2^i MSAA samples; the index itself is saved, and SetupQualitySettings
            // decodes it the same way.
            urpAsset.msaaSampleCount = (int)Mathf.Pow(2f, msaaDropdown.value);
            PlayerPrefs.SetInt("MSAA", msaaDropdown.value);
            customSetting = true;
            RefreshUI();
        }
        #endregion
    }
}
