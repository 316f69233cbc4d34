// Scene 0, MainMenu, as a player runs it through the host: the start, the panels, the missions list,
// the credits, the settings and the deletion of saves.
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each Run starts a new host process; only the settings test shares one data folder between
    /// two runs, to check what survives a restart.
    /// </summary>
    public class MainMenuTests
    {
        /// <summary>
        /// Two commands, so the first command after Open has its output at index 3.
        /// </summary>
        const string Open = "key Space\nwait 1\n";

        /// <summary>The output of each command, in order (index 0 is what comes before the first).</summary>
        static string[] Run(string commands, string dataDir = null) => ("\n" + HostRun.Run("", commands, dataDir)).Split("\n> ");

        /// <summary>
        /// Takes the text after the first '=', strips spaces, brackets and newlines, then picks one
        /// comma-separated field in invariant culture: for "spacing = (0.00, 20.00)" and index 1 it
        /// gives 20.
        /// </summary>
        static float Number(string part, int index = 0) =>
            float.Parse(part.Split('=')[1].Trim(' ', '(', ')', '\n').Split(", ")[index], System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Seeds a fresh data folder with stored prefs, so a run starts with progress or settings
        /// already saved.
        /// </summary>
        static string DataDirWith(string prefsJson)
        {
            var dir = HostRun.NewDataDir();
            File.WriteAllText(Path.Combine(dir, "playerprefs.json"), prefsJson);
            return dir;
        }

        [Fact]
        public void TheLaunchScreenPulsesUntilAKeyOpensTheMenuOnceAndExitQuits()
        {
            // Indices follow command numbers: 2 and 3 sample the launch screen at half a second, 6
            // the button spacing mid-opening, 9 its final value, 12 and 17 the menu after a second
            // key and after No.
            var o = Run("wait 0.5\nscreen\nget PostProcess PostProcessManipulate.depthOfField.focusDistance.value\n" +
                        "key Space\nwait 0.8\nget Canvas/MainMenu/Buttons GridLayoutGroup.spacing\nwait 0.5\nscreen\n" +
                        "get Canvas/MainMenu/Buttons GridLayoutGroup.spacing\nkey A\nwait 1\nscreen\n" +
                        "click Canvas/MainMenu/Buttons/Exit\nwait 0.5\nclick Canvas/ExitDialog/No\nwait 0.5\nscreen\n" +
                        "click Canvas/MainMenu/Buttons/Exit\nwait 0.5\nclick Canvas/ExitDialog/Yes\nscreen");
            Assert.Contains("Canvas/LaunchScreen/PressAnyKey \"Press any key\" (alpha 0.50)", o[2]);
            Assert.DoesNotContain("Canvas/MainMenu", o[2]);
            Assert.InRange(Number(o[3]), 0.5f, 2f);
            // Read 0.8 s after the key, the spacing's y must still be short of the final 20
            // checked at index 9.
            Assert.InRange(Number(o[6], 1), 4.9f, 19f);
            Assert.Contains("Canvas/MainMenu/Buttons/Missions/Text \"Missions\"", o[8]);
            Assert.DoesNotContain("LaunchScreen", o[8]);
            Assert.Contains("spacing = (0.00, 20.00)", o[9]);
            // Identical screens: the second key did not reopen the menu.
            Assert.Equal(o[8], o[12]);
            Assert.Equal(o[8], o[17]);
            Assert.Contains("Application.Quit\n[the game quit]", o[20]);
            // 21 parts mean 20 echoed commands: after Yes quits, neither the last screen nor the
            // appended quit gets a prompt.
            Assert.Equal(21, o.Length);
        }

        [Fact]
        public void ThePanelsToggleAndChaptersShowTheirMissions()
        {
            // Credits is still shown when Missions is clicked, and index 13 proves that closes it.
            var o = Run(Open + "click Canvas/MainMenu/Buttons/Settings\nwait 0.5\nscreen\nclick Canvas/MainMenu/Buttons/Settings\nwait 0.5\nscreen\n" +
                        "click Canvas/MainMenu/Buttons/Credits\nwait 0.5\nclick Canvas/MainMenu/Buttons/Missions\nwait 0.5\nscreen\n" +
                        "click Canvas/Missions/Chapters/Chapter2\nwait 0.5\nscreen\nclick Canvas/Missions/Chapters/Chapter3\nwait 0.5\nscreen\n" +
                        "click Canvas/Missions/Back\nwait 0.5\nscreen\nget PostProcess PostProcessManipulate.depthOfField.focusDistance.value");
            Assert.Contains("Canvas/Settings/Quality", o[5]);
            Assert.DoesNotContain("Canvas/Settings", o[8]);
            Assert.DoesNotContain("Canvas/Credits", o[13]);
            Assert.Contains("Canvas/Missions/Chapters/Chapter1", o[13]);
            Assert.DoesNotContain("Mission1", o[13]);
            // With no stored progress chapter 2 shows Mission3 but not as interactable.
            Assert.Contains("Canvas/Missions/Chapter2/Mission3 [button, not interactable]", o[16]);
            // Chapter 3 has no missions: its click reports an error and, per index 19, leaves
            // chapter 2's list shown.
            Assert.Contains("Error: Chapter 3 doesnt exist", o[17]);
            Assert.Equal(o[16], o[19]);
            Assert.DoesNotContain("Canvas/Missions", o[22]);
            Assert.Contains("Canvas/MainMenu/Buttons/Exit", o[22]);
            Assert.Contains("value = 20", o[23]);
        }

        [Fact]
        public void MissionButtonsShowSavedProgressAndStartOpenMissions()
        {
            var fresh = Run(Open + "click Canvas/MainMenu/Buttons/Missions\nclick Canvas/Missions/Chapters/Chapter1\nwait 0.5\nscreen");
            Assert.Contains("Chapter1/Mission1 [button]", fresh[6]);
            Assert.Contains("Chapter1/Mission2 [button, not interactable]", fresh[6]);

            // The seeded prefs store stars for missions 1 to 3 (mission 2's at 0) and nothing for
            // mission 4.
            var o = Run(Open + "click Canvas/MainMenu/Buttons/Missions\nclick Canvas/Missions/Chapters/Chapter1\nwait 0.5\n" +
                        "get Canvas/Missions/Chapter1/Mission1/Stars/Star2 Image.color\nget Canvas/Missions/Chapter1/Mission1/Stars/Star3 Image.color\n" +
                        "hover Canvas/Missions/Chapter1/Mission2\nwait 0.5\nscreen\nget Canvas/Missions/Chapter1/Mission2 RectTransform.localScale\n" +
                        "click Canvas/Missions/Chapters/Chapter2\nwait 0.5\nclick Canvas/Missions/Chapter2/Mission4\nwait 2\n" +
                        "click Canvas/Missions/Chapter2/Mission3\nwait 2\ntree",
                        DataDirWith("{\"Mission_1_passed\":2,\"Mission_2_passed\":0,\"Mission_3_passed\":3}"));
            // Mission 1 stored 2 stars: Star2 is yellow, Star3 grey.
            Assert.Contains("RGBA(1.000, 0.922, 0.016, 1.000)", o[6]);
            Assert.Contains("RGBA(0.500, 0.500, 0.500, 1.000)", o[7]);
            Assert.Contains("Canvas/Missions/Description/Text \"Zombies hold the streets. Clear them out.\"", o[10]);
            Assert.Contains("Chapter1/Mission2 [button]", o[10]);
            Assert.Contains("(1.15, 1.15, 1.15)", o[11]);
            // Mission4's click, with no stored key, reports nothing loaded; Mission3's brings its
            // board up at index 18.
            Assert.DoesNotContain("loaded", o[15]);
            Assert.Contains("Nest (4, 0, 4) [BoxCollider, Spawner]", o[18]);   // mission 3's board
        }

        [Fact]
        public void CreditsScrollWhileShownAndStopWhenClosed()
        {
            const string position = "get Canvas/Credits/Viewport/Content RectTransform.anchoredPosition\n";
            var o = Run(Open + "click Canvas/MainMenu/Buttons/Credits\nwait 0.5\n" + position + "wait 1\n" + position +
                        "click Canvas/MainMenu/Buttons/Credits\n" + position + "wait 1\n" + position);
            // Index 1 is y: it grows by over 30 in a second while shown, then holds across the
            // close and one more second.
            Assert.True(Number(o[7], 1) - Number(o[5], 1) > 30);
            Assert.Equal(Number(o[7], 1), Number(o[9], 1));
            Assert.Equal(Number(o[9], 1), Number(o[11], 1));
        }

        [Fact]
        public void SettingsApplySaveAndComeBackAtTheNextStart()
        {
            // One folder for both runs, so the second process reads what the first stored.
            var dir = HostRun.NewDataDir();
            const string show = "click Canvas/MainMenu/Buttons/Settings\nwait 0.5\n";
            var o = Run(Open + show + "set Canvas/Settings/Quality Low\nset Canvas/Settings/Resolution 1280 x 720\nset Canvas/Settings/TextureSize 50 %\n" +
                        "set Canvas/Settings/HDR No\nset Canvas/Settings/MSAA MSAA8x\nset Canvas/Settings/MasterVolume 0.3\nset Canvas/Settings/MusicVolume 0.5\n" +
                        "set Canvas/Settings/Language Polish\nscreen\nget Music AudioSource.volume\nget Screen.currentResolution", dir);
            Assert.Contains("Canvas/Settings/Language [dropdown 'Polski' of 2]", o[13]);
            Assert.Contains("Canvas/MainMenu/Buttons/Missions/Text \"Misje\"", o[13]);
            // In the run that sets it the Quality label carries a (Zmieniony) suffix, gone at the
            // next start.
            Assert.Contains("Canvas/Settings/Quality [dropdown 'Niska(Zmieniony)' of 6]", o[13]);
            Assert.Equal(0.4f, Number(o[14]), 3);
            Assert.Contains("1280 x 720 @ 75Hz", o[15]);                     // the size's highest refresh rate

            // Both volumes are read before any key, so they are restored as the scene starts; the
            // settings screen is index 7.
            var next = Run("get AudioListener.volume\nget Music AudioSource.volume\n" + Open + show + "screen", dir);
            Assert.Equal(0.3f, Number(next[1]), 3);
            Assert.Equal(0.4f, Number(next[2]), 3);
            foreach (var shown in new[] { "Quality [dropdown 'Niska' of 6]", "Resolution [dropdown '1280 x 720' of 3]", "TextureSize [dropdown '50 %' of 4]",
                                          "HDR [dropdown 'Nie' of 2]", "MSAA [dropdown 'MSAA8x' of 4]", "MasterVolume [slider 0.3 of 0..1]",
                                          "MusicVolume [slider 0.5 of 0..1]", "Language [dropdown 'Polski' of 2]" })
                Assert.Contains("Canvas/Settings/" + shown, next[7]);
        }

        [Fact]
        public void DeleteSavesAsksThenDeletesTheProgress()
        {
            // The seeded progress opens Mission2, which the last screen must show locked again.
            var dir = DataDirWith("{\"Mission_1_passed\":3,\"Mission_2_passed\":1,\"Language\":\"pl\"}");
            var o = Run(Open + "click Canvas/MainMenu/Buttons/Settings\nwait 0.5\nclick Canvas/Settings/DeleteSaves\nscreen\n" +
                        "click Canvas/Settings/DeleteSavesConfirm/Yes\nscreen\nclick Canvas/MainMenu/Buttons/Missions\n" +
                        "click Canvas/Missions/Chapters/Chapter1\nwait 0.5\nscreen", dir);
            // The first click only asks: the button text becomes a prompt with a Yes beside it.
            Assert.Contains("Canvas/Settings/DeleteSaves/Text \"Na pewno?\"", o[6]);
            Assert.Contains("Canvas/Settings/DeleteSavesConfirm/Yes", o[6]);
            // After Yes the text stays Polish, though the language key leaves the file with the
            // progress.
            Assert.Contains("Canvas/Settings/DeleteSaves/Text \"Usuń zapisy gry\"", o[8]);
            Assert.DoesNotContain("DeleteSavesConfirm", o[8]);
            Assert.Contains("Chapter1/Mission2 [button, not interactable]", o[12]);
            // The whole prefs file is emptied, settings included.
            Assert.Equal("{}", File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
        }
    }
}
