// The World scene's part for the world's menu and its sound and video settings dialogs (issue 11): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
using System.Collections.Generic;
using System.Reflection;
using GarlaNo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the World scene's menu UI, which has three parts: a sound dialog kept under
        /// prefabs for the dialogs factory to make, a video dialog and a menu hidden under the
        /// canvas, and a MENU button on the canvas that shows the menu.
        /// </summary>
        static void WorldMenu(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
            // Adds a "Text" child carrying the label and returns the same object, so the helpers
            // below can add their component in one chain.
            static GameObject Labelled(GameObject go, string label)
            {
                Battle.Text("Text", go.transform, label);
                return go;
            }
            // Listeners are added in the order given, so a click runs them in that order; the
            // Image is added beside the Button on the same node.
            static Button ButtonWith(string name, Transform parent, string label, params UnityAction[] onClick)
            {
                var button = Labelled(Battle.UiNode(name, parent), label).AddComponent<Button>();
                button.gameObject.AddComponent<Image>();
                foreach (var call in onClick) button.onClick.AddListener(call);
                return button;
            }
            // These three helpers label each control with its own name, so "SfxVolume" is both the
            // node's name and the text it shows.
            static Slider SliderIn(string name, Transform parent) => Labelled(Battle.UiNode(name, parent), name).AddComponent<Slider>();
            static Toggle ToggleIn(string name, Transform parent) => Labelled(Battle.UiNode(name, parent), name).AddComponent<Toggle>();
            static TMP_Dropdown DropdownIn(string name, Transform parent) => Labelled(Battle.UiNode(name, parent), name).AddComponent<TMP_Dropdown>();

            // ---- the application root and the music ----
            new GameObject("GAZApplication").AddComponent<GAZApplication>();
            Music("WorldMusic");

            var canvas = accessor._canvas.transform;

            // ---- the sound settings dialog: a prefab the dialogs factory makes (DialogType.SoundSettingsDialog) ----
            var sound = Battle.UiNode("SoundSettings", prefabs).AddComponent<SoundSettingsController>();
            sound._sfxVolumeSlider = SliderIn("SfxVolume", sound.transform);
            sound._musicVolumeSlider = SliderIn("MusicVolume", sound.transform);
            Battle.Set(sound, "_close", ButtonWith("Close", sound.transform, "CLOSE"));
            // Reads DialogsFactory's non-public instance field "prefabs" by reflection from the
            // accessor's factory, so that the sound dialog is registered under
            // DialogType.SoundSettingsDialog.
            var dialogs = (IntGameobjectDictionary)typeof(DialogsFactory).GetField("prefabs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(accessor._dialogsFactory);
            dialogs.Add(DialogType.SoundSettingsDialog, sound.gameObject);

            // ---- the video settings dialog: a scene object under the canvas, hidden ----
            var video = Battle.UiNode("VideoSettings", canvas);
            // Starts hidden; only the menu's Video button below makes it active.
            video.SetActive(false);
            var videoController = video.AddComponent<VideoQualityController>();
            videoController._dropdownQuality = DropdownIn("Quality", video.transform);
            // The quality dropdown gets one option per name in QualitySettings.names, in that
            // order; the resolution dropdown gets no options here.
            videoController._dropdownQuality.AddOptions(new List<string>(QualitySettings.names));
            videoController._dropdownResolution = DropdownIn("Resolution", video.transform);
            videoController._vsyncOnOff = ToggleIn("VSync", video.transform);
            videoController._fullScreenOn = ToggleIn("FullScreen", video.transform);
            videoController._zoomCameraOnOff = ToggleIn("ZoomCameraOnHit", video.transform);
            Battle.Set(videoController, "_close", ButtonWith("Close", video.transform, "CLOSE"));

            // ---- the world's menu, hidden, and the canvas button that shows it ----
            var menu = Battle.UiNode("CommonMenu", canvas);
            menu.SetActive(false);
            var menuController = menu.AddComponent<CommonMenuController>();
            // The menu controller holds the video controller as well as having a Video button
            // wired below.
            menuController._videoQualityMenu = videoController;
            ButtonWith("Resume", menu.transform, "RESUME", menuController.OnResumeButtonClicked);
            // The menu is hidden first, then the controller's sound handler runs.
            ButtonWith("Sound", menu.transform, "SOUND", () => menu.SetActive(false), menuController.OnSoundButtonClicked);
            ButtonWith("Video", menu.transform, "VIDEO", () => menu.SetActive(false), () => video.SetActive(true));
            ButtonWith("Quit", menu.transform, "QUIT", menuController.OnQuitButtonClicked);
            // Sits on the canvas itself rather than in the menu, so it stays shown while the menu
            // is hidden.
            ButtonWith("MenuButton", canvas, "MENU", () => menu.SetActive(true));
        }
    }
}
