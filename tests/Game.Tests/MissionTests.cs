/*
 * Plays battle missions 2 to 4 through the host with scripted commands and checks the whole output
 * by substring, so a match may come from anywhere in the run. Where order matters, Split cuts the
 * output at an echoed command and the state before and after is checked apart. Most tests start
 * their own host process through HostRun; the building test creates a GameHost in the test process
 * so it can change scene objects between two command batches. The win and loss tests pass a new
 * data folder and read playerprefs.json afterwards.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The battle missions' jobs, played through the host on mission 2: the squad (Ranger at
    /// 1,1 with a rifle and a pistol, Medic at 2,0 with bandages), zombies at 4,1 (seen), 4,5 (behind
    /// walls) and 7,7, two supplies on cell 0,3.</summary>
    public class MissionTests
    {
        [Fact]
        public void AMissionStartsOnThePlayersTurnWithItsUnits()
        {
            // This run loads the mission with a scene command rather than the start argument;
            // player 0 is the squad's side, shown as Your turn.
            var output = HostRun.Run("", "scene Mission2\nwait 1\nget Grid CellGrid.CurrentPlayerNumber\nget Grid CellGrid.Units\nscreen");
            Assert.Contains("CellGrid.CurrentPlayerNumber = 0", output);
            Assert.Contains("CellGrid.Units = [Ranger (CharacterUnit), Medic (CharacterUnit), Zombie1 (EnemyUnit), Zombie2 (EnemyUnit), Zombie3 (EnemyUnit)]", output);
            Assert.Contains("HUD/Turn \"Your turn\"", output);
            Assert.Contains("HUD/BottomPanel/Avatars/Ranger/HitPoints \"10/10\"", output);
        }

        [Fact]
        public void TheSelectedUnitMovesWithinReachAndAClickOutOfReachDeselectsIt()
        {
            // Cells 1,3, 1,5 and 3,3 are inspected while the Ranger at 1,1 is selected; the
            // out-of-reach click on Cell_9_9 deselects him and the board waits for input again
            // before he is reselected and walks.
            var output = HostRun.Run("Mission2", @"wait 1
click Units/Ranger
tree Grid/Cell_1_3
tree Grid/Cell_1_5
tree Grid/Cell_3_3
get Units/Zombie3 EnemyUnit.IsReachableEnemy
click Grid/Cell_9_9
get Grid CellGrid.CellGridState
tree Grid/Cell_1_3
wait 1
tree Units/Ranger
click Units/Ranger
click Grid/Cell_1_3
wait 3
tree Units/Ranger
get Units/Ranger CharacterUnit.ActionPoints");
            Assert.Contains("Reachable (1, 0.01, 3)", output);                 // one action point away
            Assert.Contains("ReachableWithAllPoints (1, 0.01, 5)", output);    // both points
            Assert.DoesNotContain("Reachable (3, 0.01, 3)", output);           // a wall
            Assert.Contains("EnemyUnit.IsReachableEnemy = True", output);
            Assert.Contains("CellGrid.CellGridState = TbsFramework.Grid.GridStates.CellGridStateWaitingForInput", output);
            Assert.Contains("Ranger (1, 0, 1)", output);                       // the far click moved nothing
            // The prefix accepts any z beginning 2.9.
            Assert.Contains("Ranger (1, 0, 2.9", output);                      // walked to 1,3
            // Walking one point's distance leaves 1 of the Ranger's 2 points.
            Assert.Contains("CharacterUnit.ActionPoints = 1", output);
        }

        [Fact]
        public void AnAttackUsesAmmoAndKillsTheZombieWhichDropsItsLoot()
        {
            // The screen 1.3 s after the click holds the hit number; the later reads come once the
            // attack has ended.
            var output = HostRun.Run("Mission2", @"wait 1
click Units/Ranger
click Units/Zombie3
wait 1.3
screen
wait 5
get Units/Ranger CharacterUnit.ActionPoints
get Units/Ranger CharacterUnit.Weapon.AmmoInMagazine
get Grid CellGrid.Units
tree Grid/Cell_4_1");
            Assert.Contains("HUD/HitInfo/HitInfo(Clone)/Text \"6\"", output);  // 4 from the side, x1.4
            Assert.Contains("Weapon.AmmoInMagazine = 5", output);
            Assert.Contains("CharacterUnit.ActionPoints = 1", output);
            // The killed zombie leaves the unit list and a Bag appears on its cell, 4,1.
            Assert.DoesNotContain("Zombie3 (EnemyUnit)", output);
            Assert.Contains("Bag (4, 0, 1)", output);
        }

        [Fact]
        public void TheBottomPanelChangesWeaponsReloadsDefendsHealsAndEndsTheTurn()
        {
            // The Ranger stands next to Zombie3 at 3,1 through an AI turn and is bitten; then he
            // hovers Reload while loaded, takes the pistol, fires once and reloads, and the Medic
            // heals him with H and defends with G before the button ends the turn.
            var output = HostRun.Run("Mission2", @"wait 1
click Units/Ranger
click Grid/Cell_3_1
wait 3
key N
wait 12
click Units/Ranger
hover HUD/BottomPanel/Reload
screen
leave HUD/BottomPanel/Reload
key C
click HUD/ChooseWeapon/Panel/Weapon_Pistol
wait 0.5
click Units/Zombie3
wait 6
key R
wait 3
get Units/Ranger CharacterUnit.ActionPoints
screen
click Units/Medic
key H
frames 2
tree Grid/Cell_3_1
click Units/Ranger
frames 5
key G
frames 2
get Units/Medic CharacterUnit.DefenceFactor
screen
click HUD/BottomPanel/EndTurn
get Grid CellGrid.CurrentPlayerNumber");
            Assert.Contains("HUD/BottomPanel/Info/Text \"The weapon is already loaded\"", output);
            Assert.Contains("HUD/BottomPanel/Weapon/Name \"Pistol\"", output);
            Assert.Contains("HUD/BottomPanel/Weapon/Ammo \"8/8\"", output);          // shot one, reloaded
            Assert.Contains("HUD/BottomPanel/Weapon/AmmoInInventory \"11\"", output);
            // The pistol shot and the reload each used one point.
            Assert.Contains("CharacterUnit.ActionPoints = 0", output);
            Assert.Contains("Interactable (3, 0.01, 1)", output);                    // the heal ring
            // The marker is the echoed Medic click, so bitten holds the AI turn's damage and
            // healed everything after the heal.
            var (bitten, healed) = Split(output, "> click Units/Medic");
            Assert.Contains("HUD/BottomPanel/Avatars/Ranger/HitPoints \"7/10\"", bitten);
            Assert.Contains("HUD/BottomPanel/Avatars/Ranger/HitPoints \"10/10\"", healed);   // healed by the Medic
            // One bandage is left after the heal, and heal plus defence used both of the Medic's
            // points.
            Assert.Contains("HUD/BottomPanel/Avatars/Medic/Bandages \"1\"", output);
            Assert.Contains("CharacterUnit.DefenceFactor = 2", output);              // doubled
            Assert.Contains("HUD/BottomPanel/Avatars/Medic/ActionPoints \"0/2\"", output);
            Assert.Contains("CellGrid.CurrentPlayerNumber = 1", output);
        }

        [Fact]
        public void OnTheAiTurnAZombieThatSeesTheSquadComesAndBitesThenTheTurnComesBack()
        {
            // Ending the turn at once lets Zombie3, which sees the squad, act: the reads 2 s in
            // catch it mid-turn with the camera on it, those 10 s later come after control
            // returned.
            var output = HostRun.Run("Mission2", @"wait 1
key N
wait 2
get Grid CellGrid.CurrentPlayerNumber
tree CameraRig
wait 10
tree Units/Zombie3
tree CameraRig
screen");
            Assert.Contains("CellGrid.CurrentPlayerNumber = 1", output);
            Assert.Contains("CameraRig (2.08, 0, 1)", output);                     // following the zombie
            Assert.Contains("Zombie3 (2.08, 0, 1)", output);                       // two cells closer
            Assert.Contains("HUD/BottomPanel/Avatars/Medic/HitPoints \"5/8\"", output);   // 4 less her defence 1
            Assert.Contains("CameraRig (4.5, 0, 4.5)", output);                    // back where it was
            Assert.Contains("HUD/Turn \"Your turn\"", output);
        }

        [Fact]
        public void TheAttackCloseUpGoesToTheSideOfTheAttackerThatIsFree()
        {
            // The Ranger faces east to shoot: the Medic stands where the camera would be, were the unit not turned.
            var output = HostRun.Run("Mission2", "wait 1\nclick Units/Ranger\nclick Units/Zombie3\nwait 0.5\ntree CameraRig");
            // Only the rig's Main Camera child is checked, at its close-up spot for this shot.
            Assert.Contains("Main Camera (-0.49, 1.8, 0.2)", output);
            // Zombie3 bites the Medic at 3,1 facing west: the Ranger at 5,0 stands at that unturned spot.
            output = HostRun.Run("Mission2", @"wait 1
click Units/Ranger
click Grid/Cell_5_0
wait 4
click Units/Medic
click Grid/Cell_3_1
wait 3
key N
wait 1.5
tree CameraRig");
            // Walking the Ranger to 5,0 and the Medic to 3,1 sets up the bite; the tree is read
            // 1.5 s into the AI turn.
            Assert.Contains("Main Camera (5.46, 1.81, 1.85)", output);
        }

        [Fact]
        public void CharactersRevealTheCellsTheySeeAndZombiesShowWithTheirCells()
        {
            // Zombie1 at 4,5 is behind walls from 1,1; walking the Ranger to 2,5 puts that cell in
            // his sight.
            var output = HostRun.Run("Mission2", @"wait 1
tree Grid/Cell_4_5
tree Units/Zombie1
click Units/Ranger
click Grid/Cell_2_5
wait 4
tree Grid/Cell_4_5
tree Units/Zombie1");
            var (before, after) = Split(output, "> click Grid/Cell_2_5");
            // The fog piece over cell 4,5 sits at height 0.5; Zombie1's Circle shows in its tree
            // only once that fog is gone.
            Assert.Contains("Fog (4, 0.5, 5)", before);
            Assert.DoesNotContain("Circle (4, 0, 5)", before);
            Assert.DoesNotContain("Fog (4, 0.5, 5)", after);
            Assert.Contains("Circle (4, 0, 5)", after);
        }

        [Fact]
        public void ACharacterCollectsTheLootItCanCarryAndLeavesTheRest()
        {
            var output = HostRun.Run("Mission2", @"wait 1
click Units/Medic
click Grid/Cell_0_3
wait 4
tree Grid/Cell_0_3
screen");
            // The Medic, walking onto 0,3 with its two supplies, is full at 1/1 and the Bag stays
            // there with the rest.
            Assert.Contains("HUD/BottomPanel/Avatars/Medic/Loot \"1/1\"", output);
            Assert.Contains("HUD/Loot \"1\"", output);
            Assert.Contains("Bag (0, 0, 3)", output);
        }

        // ---- goals, structures, game end, pause ----

        [Fact]
        public void TheGoalsPanelShowsTheMissionsGoalsCountsThemAtEachTurnChangeAndOpensOnItsButton()
        {
            // Mission 3: the first screen comes before any turn, then the Goals button is hovered
            // and left, and counts are read after the squad's and an AI turn.
            var output = HostRun.Run("Mission3", @"wait 1
screen
hover HUD/Goals/Button
get HUD/Goals Animator.m_Params
leave HUD/Goals/Button
get HUD/Goals Animator.m_Params
click Units/Ranger
click Grid/Cell_2_4
wait 4
key N
wait 15
screen");
            var (start, later) = Split(output, "> hover");
            Assert.Contains("HUD/Goals/List/DestroyAllSpawners/Label \"Destroy all nests\"", start);
            Assert.Contains("HUD/Goals/List/ReachEndPoint/Label", start);
            Assert.Contains("HUD/Goals/List/PlusOneStar/CollectMoreLoot/Label", start);
            Assert.Contains("HUD/Goals/List/PlusTwoStars/SurviveMoreUnits/Label", start);
            Assert.DoesNotContain("KillAllEnemies", start);
            // Hovering sets the Goals animator's Open parameter and leaving clears it.
            Assert.Contains("Animator.m_Params = [[Open, True]]", later);
            Assert.Contains("Animator.m_Params = [[Open, False]]", later);
            Assert.Contains("HUD/Goals/List/CollectLoot/Value \"1\"", later);       // 3 to collect, 2 taken
            Assert.Contains("HUD/Goals/List/PlusOneStar/CollectMoreLoot/Value \"2\"", later);
            Assert.Contains("HUD/Goals/List/DestroyAllSpawners/Value \"1\"", later);
        }

        [Fact]
        public void ANestLetsAZombieOutOnItsTurnAndAnAttackOnItDestroysIt()
        {
            // Two AI turns pass with the Ranger at 2,2: the nest holds 2 zombies after the first
            // and lets one out on the second, listed last as Zombie2; then the Ranger attacks the
            // Nest and a third AI turn updates the goal.
            var output = HostRun.Run("Mission3", @"wait 1
click Units/Ranger
click Grid/Cell_2_2
wait 3
key N
wait 12
get Grid/Nest Spawner.UnitInsideCount
key N
wait 15
get Grid/Nest Spawner.UnitInsideCount
get Grid CellGrid.Units
click Units/Ranger
click Grid/Nest
wait 6
get Grid/Nest Spawner.IsDestroyed
tree Grid/Nest
key N
wait 15
screen");
            Assert.Contains("Spawner.UnitInsideCount = 2", output);
            Assert.Contains("Spawner.UnitInsideCount = 1", output);                // one out on the 2nd AI turn
            Assert.Contains("Zombie2 (EnemyUnit)]", output);
            Assert.Contains("Spawner.IsDestroyed = True", output);
            // Only the tree printed after the attack is searched; the indented Model line at 4,4
            // is gone once the nest is destroyed.
            Assert.DoesNotContain("  Model (4, 0, 4)", output.Substring(output.IndexOf("> tree Grid/Nest")));
            Assert.Contains("HUD/Goals/List/DestroyAllSpawners/Value \"0\"", output);
        }

        [Fact]
        public void ZombiesAttackTheBuildingsWavesComeAndAWinAfterTheShedFellMissesItsStar()
        {
            // Mission 4: an AI turn damages a House part to 2 points; over later turns the waves
            // arrive and the shed breaks, then the squad kills the wave zombies, clicked by their
            // (Clone) names, before a last AI turn.
            var output = HostRun.Run("Mission4", @"wait 1
key N
wait 12
get Grid/House/Part_5_4 BuildingPart.HitPoints
click Units/Ranger
click Units/Zombie1
wait 6
key N
wait 15
get Grid CellGrid.Units
screen
key N
wait 15
key N
wait 15
get Grid/Shed/Part_8_8 BuildingPart.HitPoints
click Units/Ranger
click Grid/Cell_1_3
wait 3
click Units/Ranger
click Units/Wave1Zombie2(Clone)
wait 6
key N
wait 15
click Units/Ranger
click Units/Wave2Zombie2(Clone)
wait 6
click Units/Ranger
click Units/Wave2Zombie2(Clone)
wait 6
click Units/Medic
click Grid/Cell_8_3
wait 3
click Units/Medic
click Units/Wave2Zombie1(Clone)
wait 6
key N
wait 15
click Units/Medic
click Units/Wave1Zombie1(Clone)
wait 6
click Units/Medic
click Units/Wave1Zombie1(Clone)
wait 6
key N
wait 15
screen
get HUD/Goals/List/PlusOneStar/DefendAllBuildings/Mark Image.color");
            // wave holds the reads before the shed is checked, end everything from that read on.
            var (wave, end) = Split(output, "> get Grid/Shed");
            Assert.Contains("BuildingPart.HitPoints = 2", wave);
            Assert.Contains("Wave1Zombie1(Clone) (EnemyUnit), Wave1Zombie2(Clone) (EnemyUnit)]", wave);
            Assert.Contains("HUD/Goals/List/SurviveWaves/Value \"1\"", wave);
            Assert.Contains("HUD/Goals/List/DefendBuildings/Value \"2\"", wave);
            Assert.Contains("BuildingPart.HitPoints = 0", end);                          // the shed fell
            Assert.Contains("HUD/Goals/List/DefendBuildings/Value \"1\"", end);
            Assert.Contains("HUD/GameEnd/Won \"Mission accomplished\"", end);
            Assert.Contains("HUD/GameEnd/Stars/Star2 <StarMissing>", end);               // both alive, yet no +1
            // The DefendAllBuildings mark read last is red, matching the missing second star.
            Assert.Contains("Mark Image.color = RGBA(1.000, 0.000, 0.000, 1.000)", end);
        }

        [Fact]
        public void WithNoBuildingLeftTheDefenceGoalIsUnmetAndTheMissionLost()
        {
            // Both buildings broken in this process: no zombie breaks them before the squad falls.
            var output = new StringWriter();
            // Runs in this process so FindObjectsOfType can reach the BuildingPart objects between
            // the two command batches; both Run calls write to the same StringWriter.
            var host = new Host.GameHost(output);
            host.Start("Mission4");
            host.Run(new StringReader("wait 1"));
            // Each part gets its own HitPoints as the second argument, which breaks it.
            foreach (var part in UnityEngine.Object.FindObjectsOfType<BuildingPart>()) part.DefendHandler(null, part.HitPoints);
            // The AI turn that follows checks the goals: with no building standing the mission is
            // lost.
            host.Run(new StringReader("key N\nwait 15\nscreen\nget HUD/Goals/List/DefendBuildings/Mark Image.color"));
            Assert.Contains("HUD/GameEnd/Lost \"Mission failed\"", output.ToString());
            Assert.Contains("HUD/Goals/List/DefendBuildings/Value \"0\"", output.ToString());
            Assert.Contains("Mark Image.color = RGBA(1.000, 0.000, 0.000, 1.000)", output.ToString());
        }

        [Fact]
        public void WinningMission2ShowsTheStarsSavesThemAndOpensMission3InTheMenu()
        {
            // A fresh folder, so the prefs file afterwards holds only what this win stored.
            var data = HostRun.NewDataDir();
            // Out-of-reach clicks on Cell_9_9 and Cell_9_0 deselect the Ranger between his attacks
            // and moves; three turns kill all three zombies, then the GameEnd Menu button leads to
            // the launch screen, which needs Space again.
            var output = HostRun.Run("Mission2", @"wait 1
click Units/Ranger
click Units/Zombie3
wait 6
click Grid/Cell_9_9
click Units/Ranger
click Grid/Cell_4_1
wait 3
click Units/Medic
click Grid/Cell_0_3
wait 4
key N
wait 15
click Units/Ranger
click Units/Zombie1
wait 6
click Grid/Cell_9_0
click Units/Ranger
click Grid/Cell_5_3
wait 3
key N
wait 15
click Units/Ranger
click Grid/Cell_5_6
wait 3
click Units/Zombie2
wait 6
key N
wait 15
screen
click HUD/GameEnd/Menu
wait 1
key Space
wait 1
click Canvas/MainMenu/Buttons/Missions
click Canvas/Missions/Chapters/Chapter1
wait 0.5
get Canvas/Missions/Chapter1/Mission2/Stars/Star3 Image.color
click Canvas/Missions/Chapters/Chapter2
wait 0.5
screen", data);
            Assert.Contains("HUD/GameEnd/Won \"Mission accomplished\"", output);
            Assert.Contains("HUD/GameEnd/Stars/Star3 <StarEarned>", output);        // both alive, two supplies
            // Winning stores 3 stars for mission 2 and a 0 entry for mission 3, and mission 3 is a
            // button in the menu afterwards.
            Assert.Equal("{\"Mission_2_passed\":3,\"Mission_3_passed\":0}", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
            Assert.Contains("Star3 Image.color = RGBA(1.000, 0.922, 0.016, 1.000)", output);
            Assert.Contains("Canvas/Missions/Chapter2/Mission3 [button]", output);
        }

        [Fact]
        public void LosingTheSquadShowsNoStarsAndSavesNothing()
        {
            var data = HostRun.NewDataDir();
            // Eight turns passed without acting let the zombies kill the squad; the prefs file
            // must not exist at all.
            var output = HostRun.Run("Mission2", "wait 1\n" + string.Concat(System.Linq.Enumerable.Repeat("key N\nwait 15\n", 8)) +
                                        "get Grid CellGrid.Units\nget Players/AI NaiveAiPlayer._enemyUnits\nscreen", data);
            Assert.Contains("CellGrid.Units = [Zombie1 (EnemyUnit), Zombie2 (EnemyUnit), Zombie3 (EnemyUnit)]", output);
            Assert.Contains("NaiveAiPlayer._enemyUnits = [Ranger (CharacterUnit)]", output);  // the Medic, fallen a turn before, is no target
            Assert.Contains("HUD/GameEnd/Lost \"Mission failed\"", output);
            Assert.Contains("HUD/GameEnd/Stars/Star1 <StarMissing>", output);
            Assert.False(File.Exists(Path.Combine(data, "playerprefs.json")));
        }

        [Fact]
        public void EscapePausesAndResumesAndThePauseMenuLeadsBackToTheMainMenu()
        {
            var output = HostRun.Run("Mission2", @"wait 1
key Escape
wait 0.5
get Time.timeScale
screen
key Escape
wait 0.5
get Time.timeScale
key Escape
wait 0.5
click Pause/Main/Settings
wait 0.6
screen
click Pause/Settings/Back
wait 0.6
click Pause/Main/Exit
wait 0.6
click Pause/ExitDialog/Yes
wait 1
get Time.timeScale
tree Canvas/MainMenu");
            // parts[1] runs from the first timeScale read to the second, parts[2] from the second
            // to the third, which follows the pause settings and the exit to the main menu;
            // parts[3] is the rest.
            var parts = output.Split("> get Time.timeScale");
            Assert.Contains("Time.timeScale = 0", parts[1]);
            Assert.Contains("Pause/Main/Resume [button]", parts[1]);
            Assert.Contains("Time.timeScale = 1", parts[2]);
            Assert.Contains("Pause/Settings/Back [button]", parts[2]);
            Assert.Contains("Pause/Settings/Quality [dropdown 'Ultra' of 6]", parts[2]);   // filled as it opens
            Assert.DoesNotContain("DeleteSaves", parts[2]);                                 // only in scene 0
            // Leaving through the pause menu restores the time scale to 1 in the main menu.
            Assert.Contains("Time.timeScale = 1", parts[3]);
            Assert.Contains("MainMenu (0, 0) [CanvasGroup, CanvasGroupFader]", parts[3]);
        }

        /// <summary>
        /// Cuts at the first occurrence of at, the second half beginning with it; if at is absent
        /// IndexOf gives -1 and Substring throws.
        /// </summary>
        static (string, string) Split(string s, string at)
        {
            var i = s.IndexOf(at);
            return (s.Substring(0, i), s.Substring(i));
        }
    }
}
