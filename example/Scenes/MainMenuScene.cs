// Scene 0, MainMenu: the launch screen, the main menu and its panels (missions, settings, credits, exit
// dialog), built from the game's own classes with the fields and button wiring the scene file holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using GarlaNo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // ---- the parts a scene file holds ----
        static void Set(object target, string field, object value) => Battle.Set(target, field, value);
        /// <summary>
        /// Creates a named UI node under the given parent; every widget builder below starts from
        /// it.
        /// </summary>
        static GameObject UI(string name, Transform parent) => Battle.UiNode(name, parent);
        /// <summary>The scene's music: a looping source at 0.8 that MusicVolume sets, playing.</summary>
        static void Music(string clip)
        {
            // Each call creates its own "Music" object, so calling this twice plays two sources at
            // once.
            var musicSource = new GameObject("Music").AddComponent<AudioSource>();
            // The clip carries only the given name and a length of 180; no audio data is loaded
            // here.
            musicSource.clip = new AudioClip { name = clip, length = 180 };
            musicSource.volume = 0.8f;
            musicSource.loop = true;
            musicSource.gameObject.AddComponent<MusicVolume>();
            musicSource.Play();
        }
        static TextMeshProUGUI Label(string name, Transform parent, string key)
        {
            // The text sits on a fresh child node named by the caller, not on the parent itself.
            var text = UI(name, parent).AddComponent<TextMeshProUGUI>();
            // A LocalizedText is added only when a key is given; with a null key the label stays
            // plain text that nothing here fills.
            if (key != null) Set(text.gameObject.AddComponent<LocalizedText>(), "_localizationKey", key);
            return text;
        }
        static Button ButtonWith(string name, Transform parent, string key, params UnityAction[] onClick)
        {
            var go = UI(name, parent);
            // The Image is added before the Button, so the button has a graphic on its own node to
            // target and to catch clicks.
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            // Listeners run in the order passed: the Settings button below calls GoToSettings
            // first, then RefreshUI(false).
            foreach (var call in onClick) button.onClick.AddListener(call);
            // The caption child "Text" exists only for a non-null key; keyless buttons get their
            // children from the caller.
            if (key != null) Label("Text", go.transform, key);
            return button;
        }
        static CanvasGroupFader Panel(string name, Transform parent, bool shown, float fadeDuration = 0.25f)
        {
            var group = UI(name, parent).AddComponent<CanvasGroup>();
            // Alpha and the two flags are set together, so a hidden panel neither draws nor takes
            // clicks, and a shown one does both.
            group.alpha = shown ? 1 : 0;
            group.interactable = group.blocksRaycasts = shown;
            var fader = group.gameObject.AddComponent<CanvasGroupFader>();
            // The 0.25 default applies to every panel except the scene fader, which passes 1.
            Set(fader, "fadeDuration", fadeDuration);
            return fader;
        }
        static TMP_Dropdown Dropdown(string name, Transform parent, UnityAction onChanged)
        {
            var dropdown = UI(name, parent).AddComponent<TMP_Dropdown>();
            // The selected index is dropped, so the handler runs with no argument.
            dropdown.onValueChanged.AddListener(_ => onChanged());
            return dropdown;
        }
        static Slider SliderWith(string name, Transform parent, UnityAction onChanged)
        {
            var slider = UI(name, parent).AddComponent<Slider>();
            // As with Dropdown, the slider's new value is dropped and the handler takes no
            // argument.
            slider.onValueChanged.AddListener(_ => onChanged());
            return slider;
        }

        /// <summary>The settings panel's widgets, each wired to its handler, and delete saves (the main menu's
        /// settings and the missions' pause settings hold the same panel).</summary>
        internal static void SettingsWidgets(Transform panel, QualitySettingsController settings, UnityAction back)
        {
            Label("Title", panel, "Settings_Title");
            // Each widget is stored in a field of the controller by name, and its change event
            // calls that controller's matching method.
            Set(settings, "qualityDropdown", Dropdown("Quality", panel, settings.SetQualityLevelFromDropdown));
            Set(settings, "resolutionDropdown", Dropdown("Resolution", panel, settings.SetResolutionFromDropdown));
            Set(settings, "textureQualityDropdown", Dropdown("TextureSize", panel, settings.SetTextureQualityFromDropdown));
            Set(settings, "hdrDropdown", Dropdown("HDR", panel, settings.SetHdrFromDropdown));
            Set(settings, "msaaDropdown", Dropdown("MSAA", panel, settings.SetMsaaFromDropdown));
            Set(settings, "volumeSlider", SliderWith("MasterVolume", panel, settings.SetVolumeFromSilder));
            Set(settings, "musicVolumeSlider", SliderWith("MusicVolume", panel, settings.SetMusicVolumeFromSlider));
            Set(settings, "languageDropdown", Dropdown("Language", panel, settings.SetLanguageFromDropDown));
            // The key is null, so ButtonWith adds no caption and the next line adds an unlocalized
            // "Text" child instead.
            var deleteSaves = ButtonWith("DeleteSaves", panel, null, () => settings.DeleteSaveGamesAsk(true));
            Label("Text", deleteSaves.transform, null);
            Set(settings, "deleteSavegamesButton", deleteSaves);
            // The Yes/No confirmation sits in its own node so it can be switched on and off as a
            // unit.
            var confirm = UI("DeleteSavesConfirm", panel);
            ButtonWith("Yes", confirm.transform, "Yes", settings.DeleteSaveGames);
            ButtonWith("No", confirm.transform, "No", () => settings.DeleteSaveGamesAsk(false));
            // The confirmation starts hidden; DeleteSaveGamesAsk(true) and
            // DeleteSaveGamesAsk(false) are the calls wired to open and close it.
            confirm.SetActive(false);
            // The controller gets the confirmation's Transform, not its GameObject.
            Set(settings, "deleteSaveGamesConfirm", confirm.transform);
            ButtonWith("Back", panel, "Back", back);
        }

        /// <summary>
        /// Builds the whole menu scene in one pass: objects are created first and handed to
        /// MainMenuUI at the end, so no widget is wired to the menu before it exists.
        /// </summary>
        static void MainMenu()
        {
            // ---- camera, event system, post processing, music ----
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioListener>();
            camera.AddComponent<PostProcessLayer>();
            // The Animator is kept so it can be passed to the menu as cameraAnimator.
            var cameraAnimator = camera.AddComponent<Animator>();
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
            var postProcess = new GameObject("PostProcess");
            // A global volume applies everywhere; the menu receives it as postProcessVolume.
            var volume = postProcess.AddComponent<PostProcessVolume>();
            volume.isGlobal = true;
            postProcess.AddComponent<PostProcessManipulate>();
            Music("MenuMusic");

            // ---- the canvas and the menu ----
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.AddComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvas.AddComponent<GraphicRaycaster>();
            // The root CanvasGroup becomes the menu's mainCanvas.
            var mainCanvas = canvas.AddComponent<CanvasGroup>();
            var menu = canvas.AddComponent<MainMenuUI>();
            var root = canvas.transform;

            // The panels, in drawing order: the launch screen and the scene fader are on top.
            var mainMenuCGF = Panel("MainMenu", root, false);
            var missionsCGF = Panel("Missions", root, false);
            var settingsCGF = Panel("Settings", root, false);
            var creditsCGF = Panel("Credits", root, false);
            var exitDialogCGF = Panel("ExitDialog", root, false);
            // Only the launch screen and the scene fader start shown; the main menu and its panels
            // begin hidden.
            var launchScreenCGF = Panel("LaunchScreen", root, true);
            var fader = Panel("SceneFader", root, true, 1f);
            // One controller on the settings panel is shared by the widgets, the Settings button
            // and the menu.
            var settings = settingsCGF.gameObject.AddComponent<QualitySettingsController>();

            // Main menu: the four main buttons in a grid whose spacing punches when the menu shows.
            // The Settings button also refreshes the settings panel as it opens.
            var buttons = UI("Buttons", mainMenuCGF.transform).AddComponent<GridLayoutGroup>();
            // One fixed column of 320×60 cells, 20 apart, stacks the four buttons vertically.
            buttons.cellSize = new Vector2(320, 60);
            buttons.spacing = new Vector2(0, 20);
            buttons.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            buttons.constraintCount = 1;
            ButtonWith("Missions", buttons.transform, "MainMenu_Missions", menu.GoToMissions);
            ButtonWith("Settings", buttons.transform, "MainMenu_Settings", menu.GoToSettings, () => settings.RefreshUI(false));
            ButtonWith("Credits", buttons.transform, "MainMenu_Credits", menu.GoToCredits);
            ButtonWith("Exit", buttons.transform, "MainMenu_Exit", menu.GoToExitDialog);

            // Missions: chapter buttons (chapter 3 is still to come: it has no panel), one panel of
            // mission buttons a chapter, and the description shown on hover.
            var missions = missionsCGF.transform;
            Label("Title", missions, "Missions_Title");
            var chapterButtons = UI("Chapters", missions).transform;
            for (int c = 1; c <= 3; c++)
            {
                // The copy gives each lambda its own chapter; capturing c directly would make
                // every button see the value c holds after the loop ends, which is 4.
                int chapter = c;
                ButtonWith("Chapter" + c, chapterButtons, "Missions_Chapter" + c, () => menu.ShowMissionsInChapter(chapter));
            }
            var description = Panel("Description", missions, false);
            var descriptionText = Label("Text", description.transform, null);
            // Only two chapter panels exist, so index 0 is chapter 1 and index 1 is chapter 2.
            var chapterPanels = new List<CanvasGroupFader> { Panel("Chapter1", missions, false), Panel("Chapter2", missions, false) };
            var missionButtons = new UiMissionButton[4];
            for (int m = 1; m <= 4; m++)
            {
                // (m - 1) / 2 places two missions in each panel: missions 1 and 2 give 0
                // (Chapter1), and missions 3 and 4 give 1 (Chapter2).
                var button = ButtonWith("Mission" + m, chapterPanels[(m - 1) / 2].transform, null);
                Label("Name", button.transform, "Mission" + m + "_Name");
                var frame = UI("Frame", button.transform);
                var image = UI("Image", frame.transform).AddComponent<Image>();
                image.sprite = Sprite.Blank("Mission" + m);
                var stars = new List<Image>();
                var starRow = UI("Stars", button.transform).transform;
                // Three star images per mission, kept in order in the list handed over as _stars.
                for (int s = 1; s <= 3; s++)
                {
                    var star = UI("Star" + s, starRow).AddComponent<Image>();
                    star.sprite = Sprite.Blank("Star");
                    stars.Add(star);
                }
                // The EventTrigger is added with no entries here.
                button.gameObject.AddComponent<EventTrigger>();
                var missionButton = button.gameObject.AddComponent<UiMissionButton>();
                // Clicking the button calls LoadMission on its own UiMissionButton.
                button.onClick.AddListener(missionButton.LoadMission);
                // The scene index equals the mission number, so Mission3 gets index 3.
                Set(missionButton, "_sceneIndex", m);
                Set(missionButton, "_missionImage", image);
                Set(missionButton, "_button", button);
                Set(missionButton, "_stars", stars);
                // All four buttons share one description label and one description panel.
                Set(missionButton, "_missionDescriptionTMP", descriptionText);
                Set(missionButton, "_missionDescriptionCGF", description);
                Set(missionButton, "_starEnabledColor", Color.yellow);
                Set(missionButton, "_starDisabledColor", Color.gray);
                // Only the key is stored, for example "Mission3_Description" for m = 3.
                Set(missionButton, "_missionDescriptionText", "Mission" + m + "_Description");
                missionButtons[m - 1] = missionButton;
            }
            ButtonWith("Back", missions, "Back", menu.GoToMainView);

            SettingsWidgets(settingsCGF.transform, settings, menu.GoToMainView);

            // Credits: a roll of text that scrolls while the panel shows.
            Label("Title", creditsCGF.transform, "Credits_Title");
            var viewport = UI("Viewport", creditsCGF.transform);
            var content = UI("Content", viewport.transform).GetComponent<RectTransform>();
            // The content is sized to 600×800 inside the viewport.
            content.sizeDelta = new Vector2(600, 800);
            Label("Text", content, "Credits_Text");
            // The Credits component lives on the credits panel and is given the content rect to
            // move.
            var credits = creditsCGF.gameObject.AddComponent<Credits>();
            Set(credits, "_content", content);
            ButtonWith("Back", creditsCGF.transform, "Back", menu.GoToMainView);

            // Exit dialog.
            Label("Question", exitDialogCGF.transform, "ExitDialog_Question");
            // Yes quits through the menu; No returns to the main view like every Back button.
            ButtonWith("Yes", exitDialogCGF.transform, "Yes", menu.ExitGame);
            ButtonWith("No", exitDialogCGF.transform, "No", menu.GoToMainView);

            // Launch screen with its pulsing "press any key", and the scene fader on top of all.
            UI("Logo", launchScreenCGF.transform).AddComponent<Image>().sprite = Sprite.Blank("Logo");
            // This panel is nested in the launch screen, so its alpha multiplies with the launch
            // screen's group when that one fades.
            var pressAnyKeyCGF = Panel("PressAnyKey", launchScreenCGF.transform, true);
            // Unlike Label, the text goes on the panel's own node, so the panel's fader controls
            // it directly.
            pressAnyKeyCGF.gameObject.AddComponent<TextMeshProUGUI>();
            Set(pressAnyKeyCGF.gameObject.AddComponent<LocalizedText>(), "_localizationKey", "PressAnyKey");
            // The fader panel starts shown with a full-screen Image, so the scene opens covered
            // and then fades over 1 second.
            fader.gameObject.AddComponent<Image>().sprite = Sprite.Blank("Black");
            var sceneFader = fader.gameObject.AddComponent<SceneFader>();
            Set(sceneFader, "_fader", fader);

            // These names must match the menu's fields exactly, because each value is stored under
            // the given field name.
            Set(menu, "mainCanvas", mainCanvas);
            Set(menu, "settingsCGF", settingsCGF);
            Set(menu, "exitDialogCGF", exitDialogCGF);
            Set(menu, "missionsCGF", missionsCGF);
            Set(menu, "creditsCGF", creditsCGF);
            Set(menu, "_credits", credits);
            Set(menu, "_sceneFader", sceneFader);
            Set(menu, "_settingsController", settings);
            Set(menu, "cameraAnimator", cameraAnimator);
            Set(menu, "postProcessVolume", volume);
            // Fills _uiMissionButton1 to _uiMissionButton4 from the array in order.
            for (int m = 1; m <= 4; m++) Set(menu, "_uiMissionButton" + m, missionButtons[m - 1]);
            Set(menu, "_chapterPanels", chapterPanels);
            Set(menu, "mainMenuCGF", mainMenuCGF);
            Set(menu, "launchScreenCGF", launchScreenCGF);
            Set(menu, "pressAnyKeyCGF", pressAnyKeyCGF);
            Set(menu, "mainButtonsGridLayoutGroup", buttons);
            // The start spacing of (0, 60) is wider than the grid's 20, and the first punch
            // offsets it by (0, -15).
            Set(menu, "mainButtonsGridLayoutGroupStartSpacing", new Vector2(0, 60));
            Set(menu, "mainButtonsGridLayoutGroupFirstPunchOffset", new Vector2(0, -15));
        }
    }
}
