/*
 * Plays the Mission1 tutorial through HostRun.Run, which takes one newline-separated command
 * script and returns the host's text output: echoed commands, "screen" dumps of widget paths and
 * texts, and "get" values. Script turns a compact ';' list into that form. Each test then searches
 * the output for pop-up titles, goal labels, widget states or values. Because Assert.Contains only
 * checks that a text occurs, order is proved only where one pattern spans several lines.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial (scene 1) played through the host: the Ranger from 1,1 to the cells 3,1, 5,1,
    /// 7,0 and 7,4, the Scout from 1,3 to 4,5, 4,7, 6,6 and 7,5, zombies 1 to 4, the civilian at 13,6
    /// and the two final zombies behind the barricade.</summary>
    public class TutorialTests
    {
        /// <summary>Commands separated by ';'. "S" shows the pop-up, closes it and shows the goal it leaves.</summary>
        static string Script(string commands) => string.Join("\n", commands.Split(';')
            .Select(c => c == "S" ? "screen\nclick HUD/PopUp/Window/Close\nscreen" : c));

        /// <summary>
        /// Each click targets the unit, cell or button the current lesson marks. The last test
        /// shows that other clicks are ignored, so a step moved out of order would leave the
        /// tutorial waiting and the later pop-ups would never appear. The waits after moves and
        /// attacks give game time before the next command.
        /// </summary>
        [Fact]
        public void ThePlayerFollowsEveryLessonToTheWonMissionAndMission2Unlocks()
        {
            // For example "wait 1.5;S" expands to "wait 1.5\nscreen\nclick
            // HUD/PopUp/Window/Close\nscreen". Each pop-up's title is then dumped before it
            // closes, and the goal it leaves is dumped after.
            var output = HostRun.Run("Mission1", Script(
                "wait 1.5;S;key UpArrow;key E;wait 1;S;click HUD/LastPopUp;S;hover Units/Ranger;wait 0.1;S;leave Units/Ranger;" +
                "click Units/Ranger;wait 0.1;S;click Grid/Cell_3_1;wait 2;click Grid/Cell_5_1;wait 5;S;wait 0.5;S;wait 1.5;" +
                "click Units/Scout;wait 0.1;S;wait 1;click Grid/Cell_4_5;wait 3;S;click HUD/BottomPanel/EndTurn;wait 8;" +
                "click Units/Ranger;wait 0.2;S;click Grid/Cell_7_0;wait 2;S;hover Units/Zombie1;wait 0.2;S;leave Units/Zombie1;" +
                "click Units/Zombie1;wait 6;click Units/Scout;wait 0.2;click Grid/Cell_4_7;wait 2;click Units/Zombie3;wait 6;screen;" +
                "click HUD/BottomPanel/EndTurn;wait 10;click Units/Scout;wait 0.2;S;click HUD/BottomPanel/Buttons/ChangeWeapon;" +
                "click HUD/ChooseWeapon/Panel/Weapon_Knife;wait 0.2;click Units/Zombie4;wait 6;click Grid/Cell_6_6;wait 2;" +
                "click Units/Ranger;wait 0.2;click Units/Zombie2;wait 6;S;click HUD/BottomPanel/Buttons/Defence;wait 0.5;screen;" +
                "click HUD/BottomPanel/EndTurn;wait 10;click Units/Scout;wait 0.2;click Grid/Cell_7_5;wait 2;click Units/Zombie2;wait 6;" +
                "click Units/Ranger;wait 0.2;S;click Grid/Cell_7_4;wait 3;S;click HUD/BottomPanel/Buttons/Heal;wait 0.2;click Units/Scout;wait 1;S;" +
                "click HUD/BottomPanel/EndTurn;wait 10;click Units/Ranger;click Grid/Cell_12_6;wait 3;S;wait 18;" +
                "click Units/Ranger;click Units/FinalZombie1;wait 6;click Units/FinalZombie2;wait 6;click HUD/BottomPanel/EndTurn;wait 2;screen;" +
                "click HUD/GameEnd/Menu;wait 3;key Space;wait 1;click Canvas/MainMenu/Buttons/Missions;wait 1;click Canvas/Missions/Chapters/Chapter1;wait 1;screen"));
            // Only presence is checked, anywhere in the output. A title shown twice or out of
            // order still passes.
            foreach (var title in new[] { "Camera", "Selecting a unit", "Unit stats", "Unit panel", "Zombies ahead!", "Team panel", "Sprint", "End turn",
                "Flanking", "Weapon", "Aiming", "Changing weapon", "That didn't go as planned", "Help me, I'm hurt!", "Healing", "That's all, folks!", "Civilian saved" })
                Assert.Contains($"HUD/PopUp/Window/Content/Title(Clone) \"{title}\"", output);
            // Goals are matched the same way, by their label widget under the goals list. Their
            // order is not checked.
            foreach (var goal in new[] { "Move and rotate the camera", "Select the highlighted unit", "Move to the highlighted cell", "Attack the highlighted zombie",
                "End the turn", "Change the weapon to the knife", "Take a defensive stance", "Heal the highlighted unit", "Save the civilian" })
                Assert.Contains($"HUD/Goals/List/Goal(Clone)/Label \"{goal}\"", output);
            // The last pop-up opens again from the HUD.
            Assert.Matches("> click HUD/LastPopUp\n> screen\n(.*\n)*?HUD/PopUp/Window/Content/Title\\(Clone\\) \"Selecting a unit\"", output);
            Assert.Contains("HUD/HitInfo/HitInfo(Clone)/Text \"Missed\"", output);                 // the rigged miss
            Assert.Contains("HUD/BottomPanel/Avatars/Civilian/HitPoints \"6/6\"", output);        // saved: one of the squad
            // Dumped by the screen that follows the final End turn and "wait 2".
            Assert.Contains("HUD/GameEnd/Won \"Mission accomplished\"", output);
            // The last screen comes after the menu, "key Space", Missions and Chapter1 clicks. A
            // "[button]" entry for Mission2 in Chapter1's list is how the unlock is seen.
            Assert.Contains("Canvas/Missions/Chapter1/Mission2 [button]", output);
        }

        /// <summary>
        /// Checks that resuming from pause does not restore the time scale while a tutorial pop-up
        /// is still open.
        /// </summary>
        [Fact]
        public void PausingOverAPopUpAndResumingKeepsTimeFrozenUntilThePopUpCloses()
        {
            // The first pop-up is open after "wait 1.5", as in the first test. Escape pauses and
            // Escape again resumes, with "frames 2" after each so the key takes effect before the
            // read.
            var output = HostRun.Run("Mission1", "wait 1.5\nkey Escape\nframes 2\nkey Escape\nframes 2\nget Time.timeScale\n" +
                                                 "click HUD/PopUp/Window/Close\nget Time.timeScale");
            // One Contains over consecutive lines pins the order. The scale reads 0 after the
            // resume, and 1 only after the pop-up's Close click.
            Assert.Contains("> get Time.timeScale\nTime.timeScale = 0\n> click HUD/PopUp/Window/Close\n> get Time.timeScale\nTime.timeScale = 1", output);
        }

        [Fact]
        public void WhileTheTutorialRunsAClickOnAnythingButTheMarkedUnitOrCellChangesNothing()
        {
            // Without S, pop-ups are closed by direct clicks. The Scout and Cell_2_1 clicks come
            // before the Ranger is selected. After it is, Cell_2_1, the Scout and Cell_9_9 are
            // clicked, and only the marked Cell_3_1 should move it.
            var output = HostRun.Run("Mission1", Script(
                "wait 1.5;click HUD/PopUp/Window/Close;key UpArrow;key E;wait 1;click HUD/PopUp/Window/Close;hover Units/Ranger;wait 0.1;" +
                "click HUD/PopUp/Window/Close;leave Units/Ranger;click Units/Scout;click Grid/Cell_2_1;get Grid CellGrid.CellGridState;" +
                "click Units/Ranger;wait 0.1;click HUD/PopUp/Window/Close;click Grid/Cell_2_1;click Units/Scout;click Grid/Cell_9_9;wait 1;" +
                "get Grid CellGrid.CellGridState.Unit;tree Units/Ranger;tree Grid/Cell_2_1;click Grid/Cell_3_1;wait 2;tree Units/Ranger"));
            // This is read after the early Scout and Cell_2_1 clicks, before any unit is selected.
            Assert.Contains("CellGrid.CellGridState = TbsFramework.Grid.GridStates.CellGridStateWaitingForInputTutorial", output); // the Scout is not selected
            Assert.Contains("CellGrid.CellGridState.Unit = Ranger", output);  // still selected after the clicks elsewhere
            // In the tree dump, x and z of (1, 0, 1) match the starting cell 1,1.
            Assert.Contains("Ranger (1, 0, 1)", output);                      // and has not moved
            // Cell_2_1 is dumped as Reachable, so the ignored click was on a cell the Ranger could
            // otherwise enter.
            Assert.Contains("Reachable (2, 0.01, 1)", output);                // to a cell it could reach
            // A prefix match: any x from 2.9 up to just under 3, such as 2.95, passes while the
            // Ranger nears cell 3,1 after "wait 2".
            Assert.Contains("Ranger (2.9", output);                           // the marked cell 3,1 moves it
        }
    }
}
