/*
 * Runs the main menu scene. On the first load it shows a launch screen with a pulsing prompt and a
 * blurred camera that slowly comes back into focus; the first key press fades in the menu and
 * bounces the button grid spacing. Mission buttons are set from PlayerPrefs. Every panel button
 * routes through HideEveryPanel, which hides all panels and runs a callback once the exit dialog's
 * hide completes. Each GoTo method passes a "show my panel" callback only when that panel is not
 * already interactable, so pressing the button of an open panel closes it and brings the focus
 * back.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

namespace GarlaNo
{
    public class MainMenuUI : MonoBehaviour
    {
        #region Private fields

        [SerializeField] private CanvasGroup mainCanvas;
        [SerializeField] private CanvasGroupFader settingsCGF;
        [SerializeField] private CanvasGroupFader exitDialogCGF;
        [SerializeField] private CanvasGroupFader missionsCGF;
        [SerializeField] private CanvasGroupFader creditsCGF;
        [SerializeField] private Credits _credits;
        [SerializeField] private SceneFader _sceneFader;
        [SerializeField] private QualitySettingsController _settingsController;
        [SerializeField] private Animator cameraAnimator;
        [SerializeField] private PostProcessVolume postProcessVolume;

        [Header("Mission buttons ")]
        [SerializeField] private UiMissionButton _uiMissionButton1;
        [SerializeField] private UiMissionButton _uiMissionButton2;
        [SerializeField] private UiMissionButton _uiMissionButton3;
        [SerializeField] private UiMissionButton _uiMissionButton4;

        [Header("Chapter panels")]
        [SerializeField] private List<CanvasGroupFader> _chapterPanels;

        [Header("Screens")]
        [SerializeField] private CanvasGroupFader mainMenuCGF;
        [SerializeField] private CanvasGroupFader launchScreenCGF;
        [SerializeField] private CanvasGroupFader pressAnyKeyCGF;

        [Header("Main buttons animate")]
        [SerializeField] private GridLayoutGroup mainButtonsGridLayoutGroup;
        [SerializeField] private Vector2 mainButtonsGridLayoutGroupStartSpacing = Vector2.zero;
        [SerializeField] private Vector2 mainButtonsGridLayoutGroupFirstPunchOffset = Vector2.zero;

        /// <summary>
        /// Static, so it keeps its value across reloads of the menu scene: only the first visit
        /// shows the launch screen, and later returns go straight to the menu.
        /// </summary>
        private static bool showLaunchScreen = true;

        #endregion

        #region Monobehaviour API

        private void Start()
        {
            
            LanguageController.Initialize();
            _settingsController.SetupQualitySettings();
            SetupMissionsButtons();
            // The launch screen and the main menu are given opposite states, so exactly one of
            // them is visible and takes input on the first frame.
            mainMenuCGF.Alpha = showLaunchScreen ? 0 : 1;
            mainMenuCGF.Interactable = !showLaunchScreen;
            mainMenuCGF.BlocksRaycasts = !showLaunchScreen;
            launchScreenCGF.Alpha = showLaunchScreen ? 1 : 0;
            launchScreenCGF.Interactable = showLaunchScreen;
            launchScreenCGF.BlocksRaycasts = showLaunchScreen;
            cameraAnimator.SetBool("showCameraStart", showLaunchScreen);
            if (showLaunchScreen)
            {
                pressAnyKeyCGF.PingPongAlpha(1000f, 1f);
                // The background blurs instantly (duration 0), then refocuses over 20 seconds in
                // the completion callback.
                PostProcessManipulate.Instance.SetBlurry(BlurAmount.Blurry, 0f, () =>
                {
                    PostProcessManipulate.Instance.SetBlurry(BlurAmount.Normal, 20f);
                });
            }
            else
            {
                HideLaunchScreenAndShowMainMenu();
            }
        }

        private void Update()
        {
            // HideLaunchScreenAndShowMainMenu clears showLaunchScreen, so only the first key press
            // triggers it.
            if (Input.anyKeyDown && showLaunchScreen)
            {
                HideLaunchScreenAndShowMainMenu();
            }
        }
        #endregion

        #region Start screen methods
        private void HideLaunchScreenAndShowMainMenu()
        {
            // When the launch screen was already skipped in Start, HideGroup gets false as its
            // first argument; the menu is shown and animated in the completion callback either
            // way.
            launchScreenCGF.HideGroup(showLaunchScreen, () =>
            {
                mainMenuCGF.ShowGroup();
                MainButtonsAnimate();
            });
            showLaunchScreen = false;
        }
        #endregion

        #region Missions screen methods
        public void SetupMissionsButtons()
        {
            // With no saved key, mission 1 reads 0 and missions 2 to 4 read -1; SetMissionButton
            // decides what each value shows.
            _uiMissionButton1.SetMissionButton(PlayerPrefs.GetInt("Mission_1_passed", 0));
            _uiMissionButton2.SetMissionButton(PlayerPrefs.GetInt("Mission_2_passed", -1));
            _uiMissionButton3.SetMissionButton(PlayerPrefs.GetInt("Mission_3_passed", -1));
            _uiMissionButton4.SetMissionButton(PlayerPrefs.GetInt("Mission_4_passed", -1));
        }

        public void ShowMissionsInChapter(int chapter)
        {
            // Chapters are numbered from 1, so chapter 3 reads index 2. A list of 2 panels rejects
            // chapter 3 because 2 < 3.
            if (_chapterPanels.Count < chapter || _chapterPanels[chapter - 1] == null)
            {
                Debug.LogError("Chapter " + chapter + " doesnt exist");
                return;
            }

            // Every panel, the requested one included, is hidden before the requested one is
            // shown, so only one chapter panel stays visible.
            foreach (CanvasGroupFader chapterPanel in _chapterPanels)
            {
                chapterPanel.HideGroup();
            }

            _chapterPanels[chapter - 1].ShowGroup();
        }
        #endregion

        #region Main screen methods

        /// <summary>
        /// Takes the spacing set on the layout as the target, snaps to the start spacing, tweens
        /// 0.5 s past the target by the punch offset, then 0.5 s back. With a target of (10,10), a
        /// start of (0,0) and an offset of (5,5), the spacing goes 0 → 15 → 10.
        /// </summary>
        private void MainButtonsAnimate()
        {
            var desiredSpacing = mainButtonsGridLayoutGroup.spacing;
            mainButtonsGridLayoutGroup.spacing = mainButtonsGridLayoutGroupStartSpacing;

            DOTween.To(() => mainButtonsGridLayoutGroup.spacing, x => mainButtonsGridLayoutGroup.spacing = x,
                    desiredSpacing + mainButtonsGridLayoutGroupFirstPunchOffset, 0.5f)
                .OnComplete(() =>
                {
                    DOTween.To(() => mainButtonsGridLayoutGroup.spacing, x => mainButtonsGridLayoutGroup.spacing = x,
                        desiredSpacing, 0.5f);
                });
        }

        public void GoToMainView()
        {
            HideEveryPanel(() => { mainCanvas.interactable = true; });
            // No panel opens here, so the focus comes back, as when a panel is toggled closed.
            PostProcessManipulate.Instance.SetBlurry(BlurAmount.Normal);
        }

        public void GoToSettings()
        {
            // act stays null when settings are already open, so HideEveryPanel gets no callback
            // and only closes panels. Adding a lambda to a null delegate yields just that lambda.
            System.Action act = null;
            if (!settingsCGF.Interactable)
                act += () =>
                {
                    settingsCGF.ShowGroup();
                };
            HideEveryPanel(act);
        }
        public void GoToExitDialog()
        {
            System.Action act = null;
            if (!exitDialogCGF.Interactable)
                act += () =>
                {
                    exitDialogCGF.ShowGroup();
                };
            HideEveryPanel(act);
        }

        public void GoToMissions()
        {
            System.Action act = null;
            if (!missionsCGF.Interactable)
                act += () =>
                {
                    missionsCGF.ShowGroup();
                };
            HideEveryPanel(act);
        }

        public void GoToCredits()
        {
            System.Action act = null;
            if (!creditsCGF.Interactable)
                act += () =>
                {
                    // Scrolling starts only after the credits panel has finished showing;
                    // HideEveryPanel stops it.
                    creditsCGF.ShowGroup(true, () => { _credits.StartScrolling(); });
                };
            HideEveryPanel(act);
        }

        private void HideEveryPanel(System.Action onComplete = null)
        {
            // A null callback (a panel toggled closed) restores focus. Any callback blurs the
            // background; GoToMainView restores the focus after this.
            PostProcessManipulate.Instance.SetBlurry(onComplete != null ? BlurAmount.Blurry : BlurAmount.Normal);
            missionsCGF.HideGroup();
            settingsCGF.HideGroup();
            creditsCGF.HideGroup();
            _credits.EndScrolling();
            // Only the exit dialog's hide carries the callback, so the next panel opens when that
            // hide completes while the other hides run alongside it.
            exitDialogCGF.HideGroup(true, onComplete);

            foreach (CanvasGroupFader chapterPanel in _chapterPanels)
            {
                chapterPanel.HideGroup();
            }
        }
        #endregion

        #region Scene switching methods
        public void ExitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// Time scale is reset in case the menu was reached with time frozen, so the fade and the
        /// loaded scene run normally.
        /// </summary>
        public void PlayScene(string sceneName)
        {
            Time.timeScale = 1f;
            _sceneFader.FadeOutTo(sceneName);
        }
        #endregion
    }
    
}
