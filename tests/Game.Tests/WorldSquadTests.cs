// Scene 5, World: the squad, moving, zombies, map mode, NPCs, horses, hunger and level-up, as a player does them.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Most tests run World as a separate host through Run. InProcess runs the scene inside the
    /// test process, so WorldNavigator.instance can be set up and read directly.
    /// </summary>
    public class WorldSquadTests
    {
        /// <summary>
        /// Two frames after generation pass before the test's own commands.
        /// </summary>
        const string Generated = "until World World.IsWorldGenerated\nframes 2\n";
        /// <summary>
        /// A prefix for reading UnitsController members, e.g. Units + "ActiveUnit" reads
        /// "WorldNavigator.UnitsController.ActiveUnit".
        /// </summary>
        const string Units = "get WorldNavigator WorldNavigator.UnitsController.";
        static string Run(string commands) => HostRun.Run("World", Generated + commands);

        /// <summary>The scene in this process, for the clock, the experience and a body's items, which no command sets.</summary>
        internal static (Host.GameHost host, StringWriter output) InProcess()
        {
            // A static on the type lives for the whole test process, so it is set again before
            // each in-process start.
            WorldNavigator.NOW = System.DateTime.Now; // as in a new process
            var output = new StringWriter();
            // Every command's output goes to this writer; callers read output.ToString() after
            // their own Run calls.
            var host = new Host.GameHost(output);
            host.Start("World");
            // This blocks until generation ends, so the caller can reach the units as soon as this
            // returns.
            host.Run(new StringReader(Generated));
            return (host, output);
        }

        [Fact]
        public void TheSquadStandsInTheStartingCityAndTheSpawningPointsBecomeUnits()
        {
            var o = Run("tree World\nscreen\n" + Units + "ActiveUnit");
            Assert.DoesNotContain("Exception", o);
            // The two-space prefix after a newline means a direct child of World in the tree dump.
            foreach (var unit in new[] { "Cowboy 2 (", "Npc 7 (", "Zombie 20 (", "Horse 5 (", "Animal(Clone)" }) Assert.Contains("\n  " + unit, o);
            // ActiveUnitMark, indented four spaces right after Cowboy 0, is its child, marking the
            // active unit.
            Assert.Contains("Cowboy 0 (48.5, 0.17, 117.5) [CowboyUnitView, Seeker, AIPath, Animator, BoxCollider, Rider3rdPerson, Rigidbody]\n    ActiveUnitMark", o);
            // The map icon sits 50 above the cowboy: y 0.17 becomes 50.17, at the same x and z.
            Assert.Contains("  UnitMapIcon(Clone) (48.5, 50.17, 117.5)", o);
            Assert.Contains("Canvas/Squad/Cowboy 2 [button] <Avatar 20>", o);
            Assert.Contains("ActiveUnit = Cowboy 0 (CowboyUnitView)", o);
        }

        [Fact]
        public void ARightClickSendsTheSelectedUnitsAndASecondOneRunsAClickSelectsAButtonActivates()
        {
            // One right-click walks Cowboy 0 at maxSpeed 3.5. After Cowboy 1 is selected, two
            // right-clicks on one point give 6 and the Run state.
            var o = Run("rground 46 110\nframes 25\nget World/Cowboy 0 AIPath.maxSpeed\nwait 3\ntree World/Cowboy 0\n" +
                        "click World/Cowboy 1\n" + Units + "SelectedUnits\nrground 40 118\nrground 40 118\nframes 10\n" +
                        "get World/Cowboy 1 AIPath.maxSpeed\nget World/Cowboy 1 Animator.currentState\n" +
                        "click Canvas/Squad/Cowboy 2\n" + Units + "ActiveUnit");
            Assert.Contains("Cowboy 0 AIPath.maxSpeed = 3.5", o);
            // The cowboy ends near, not exactly at, the clicked 46,110.
            Assert.Contains("Cowboy 0 (46.09, 0.02, 110.28)", o);
            Assert.Contains("SelectedUnits = [Cowboy 1 (CowboyUnitView)]", o);
            Assert.Contains("Cowboy 1 AIPath.maxSpeed = 6", o);
            Assert.Contains("Animator.currentState = Run", o);
            Assert.Contains("ActiveUnit = Cowboy 2 (CowboyUnitView)", o);
        }

        [Fact]
        public void AZombieSeenWhileMovingEndsMapModeClearsTheSelectionAndBringsTheCamera()
        {
            // The right-click sends the squad toward 64,148 in map mode. The checks come after
            // "wait 12" and expect map mode off, no selection and the camera near that point.
            var o = Run("click Canvas/MapButton\nrground 64 148\nwait 12\nget WorldNavigator WorldNavigator.IsMapMode\n" +
                        Units + "SelectedUnits\ntree CameraContainer");
            Assert.Contains("IsMapMode = False", o);
            Assert.Contains("SelectedUnits = []", o);
            Assert.Contains("CameraContainer (63.7, 0.7, 147.4)", o);
        }

        /// <summary>A zombie in range is seen across open ground, and not through a building (a collider on the
        /// city layer) between them.</summary>
        [Fact]
        public void ABuildingBetweenHidesAZombieInRange()
        {
            // Only the scene is needed here; the returned host and output are not used.
            InProcess();
            var units = WorldNavigator.instance.UnitsController;
            var cowboy = units.Cowboys[0];
            // checkForZombie is non-public, so it is reached by reflection and invoked on the
            // cowboy.
            var sees = typeof(CowboyUnitView).GetMethod("checkForZombie", BindingFlags.NonPublic | BindingFlags.Instance);
            // Every zombie is moved to the origin, far from Cowboy 0 at about 48,117, so only the
            // one placed next leaves the result open.
            foreach (var zombie in units.Zombies) zombie.transform.position = new Vector3(0, 0.17f, 0);
            // Zombies[0] is put 8 units along negative x from the cowboy, in open ground.
            units.Zombies[0].transform.position = cowboy.transform.position + new Vector3(-8, 0, 0);
            Assert.True((bool)sees.Invoke(cowboy, new object[] { 18, true }));
            var building = new GameObject("Building") { layer = LayerType.CITY_LAYER };
            // Thin in x and long in z, placed at -4, halfway, it lies across the line between the
            // cowboy and the zombie.
            building.AddComponent<BoxCollider>().size = new Vector3(1, 5, 10);
            building.transform.position = cowboy.transform.position + new Vector3(-4, 0, 0);
            // The same call with the same arguments now returns false; only the building has
            // changed.
            Assert.False((bool)sees.Invoke(cowboy, new object[] { 18, true }));
        }

        [Fact]
        public void TheTransparentEffectsLayerIsFoundByItsName()
        {
            // Layer number to name and back must give the same number.
            Assert.Equal(LayerType.TRANSPARENT_FX, LayerMask.NameToLayer(LayerType.getLayerNameByType(LayerType.TRANSPARENT_FX)));
        }

        [Fact]
        public void MapModeShowsTheMapTurnsTheLightOffAndBack()
        {
            // Reads the light's active flag and the post-process weight after each click.
            const string light = "get Directional Light Light.gameObject.activeSelf\nget Post-process Volume PostProcessVolume.weight\n";
            var o = Run("click Canvas/MapButton\nscreen\n" + light + "click Canvas/Map/Close\n" + light);
            Assert.Contains("Canvas/Map/World <", o);
            // "." does not match a newline, so exactly one line, the echoed next command, lies
            // between the two values.
            Assert.Matches(@"activeSelf = False\n.*\n.*weight = 0.4\n", o);
            Assert.Matches(@"activeSelf = True\n.*\n.*weight = 0.6\n", o);
        }

        [Fact]
        public void AnNpcFromAfarMakesTheActiveUnitWalkNearItTellsItsStoryJoinsAndLeaves()
        {
            // The first click from far away only prints a notice. After "wait 3" the second click
            // opens the story; Next pages it, and Yes makes Npc 1 join. A later click on World/Npc
            // 1 offers leaving.
            var o = Run("click World/Npc 1\nscreen\nwait 3\nclick World/Npc 1\nscreen\nclick Canvas/StoryDialog(Clone)/Next\nscreen\n" +
                        "click Canvas/StoryDialog(Clone)/Yes\nframes 2\nscreen\n" + Units + "Cowboys\nclick Canvas/InfoDialog(Clone)/Close\n" +
                        "frames 2\nget WorldNavigator WorldNavigator.IsInterfaceMode\nclick Canvas/Squad/Npc 1\n" + Units + "ActiveUnit\n" +
                        "click World/Npc 1\nscreen\nclick Canvas/JoinLeaveSquadDialog(Clone)/Yes\nframes 2\nscreen\n" + Units + "Npcs");
            Assert.Contains("Canvas/InfoText \"Character is too far from you. Come closer.\"", o);
            Assert.Contains("Canvas/StoryDialog(Clone)/Text \"I BUILT THE RAILWAY PUMPS.", o);
            Assert.Contains("Canvas/StoryDialog(Clone)/Text \"WOULD YOU MIND A ENGINEER (LEVEL 1) WILL JOIN YOUR TEAM?\"", o);
            Assert.Contains("Canvas/InfoDialog(Clone)/Text \"YOU ADDED ENGINEER TO YOUR TEAM!\"", o);
            Assert.Contains("Cowboys = [Cowboy 0 (CowboyUnitView), Cowboy 1 (CowboyUnitView), Cowboy 2 (CowboyUnitView), Npc 1 (CowboyUnitView)]", o);
            Assert.Contains("IsInterfaceMode = False", o);
            Assert.Contains("ActiveUnit = Npc 1 (CowboyUnitView)", o);
            Assert.Contains("Canvas/JoinLeaveSquadDialog(Clone)/Text \"DO YOU WANT ENGINEER TO LEAVE YOUR TEAM?\"", o);
            Assert.Contains("Canvas/InfoDialog(Clone)/Text \"YOU REMOVED ENGINEER FROM YOUR TEAM!\"", o);
            // Only the last "Npcs = " line is checked; Npc 1 must be its final entry after leaving
            // the squad.
            Assert.EndsWith(", Npc 1 (CowboyUnitView)]", o.Split("Npcs = ").Last().Split('\n')[0]);
        }

        [Fact]
        public void ASquadMemberMountsATamedHorseInReachRidesItAndDismounts()
        {
            // The first HorseButton click has no horse near and only prints a notice. Cowboy 1 is
            // then moved to 50,123 before mounting Horse 3, and the horse and rider are dumped at
            // the same point after riding to 60,124.
            var o = Run("click Canvas/HorseButton\nscreen\nclick Canvas/Squad/Cowboy 1\nrground 50 123\nwait 2\nclick Canvas/HorseButton\nwait 1\n" +
                        "get World/Horse 3 HorseView.Mount\nrground 60 124\nwait 3\ntree World/Horse 3\ntree World/Cowboy 1\n" +
                        "click Canvas/HorseButton\nwait 1\nget World/Horse 3 HorseView.Mount\nget World/Cowboy 1 Rigidbody.mass");
            Assert.Contains("Canvas/InfoText \"You have to be close to the mounted horse to ride it\"", o);
            Assert.Contains("Mount = True", o);
            Assert.Contains("Horse 3 (59.8, 0.02, 124.02)", o);
            Assert.Contains("Cowboy 1 (59.8, 0.02, 124.02)", o);
            Assert.Contains("Mount = False", o);
            // The rider's Rigidbody mass is read after the dismount.
            Assert.Contains("Rigidbody.mass = 70", o);
        }

        [Fact]
        public void EachGameHourASquadMemberGetsHungrierAndStarvingDismounts()
        {
            var (host, output) = InProcess();
            var cowboy = (CowboyUnitView)WorldNavigator.instance.UnitsController.Cowboys[1];
            // With TimeCompression at 600, game hours pass within the seconds-long waits.
            WorldNavigator.instance.TimeCompression = 600;
            host.Run(new StringReader("click Canvas/Squad/Cowboy 1\nrground 50 123\nwait 2\nclick Canvas/HorseButton\nwait 1"));
            Assert.NotNull(cowboy.getMountedHorseView());
            host.Run(new StringReader("wait 6"));
            // After "wait 6" satiety reads 17. NPC 1, outside the squad, still reads 20 at the
            // end.
            Assert.Equal(17, cowboy.Hero.getAttributeInt(core.rpg.attribute.RPGAttribute.CURRENT_SATIETY));
            // Hit points are lowered to 2 before the long wait, after which starving to death and
            // the dismount are asserted.
            cowboy.Hero.setAttributeInt(core.rpg.attribute.RPGAttribute.CURRENT_HP, 2);
            host.Run(new StringReader("wait 60"));
            Assert.True(cowboy.Hero.SatiencyController.StarvedToDeath);
            Assert.Null(cowboy.getMountedHorseView());
            Assert.Equal(20, WorldNavigator.instance.UnitsController.Npcs[1].Hero.getAttributeInt(core.rpg.attribute.RPGAttribute.CURRENT_SATIETY));
        }

        [Fact]
        public void ExperienceRaisesTheLevelAndTheLevelUpDialogSpendsStatAndSkillPoints()
        {
            var (host, output) = InProcess();
            var squad = WorldNavigator.instance.UnitsController.Cowboys;
            // The two grants add 99 and then 1, 100 in all, and the level then reads 2.
            ExpManager.addExpLimitedByLevelToSquad(squad, 99, 30);
            ExpManager.addExpLimitedByLevelToSquad(squad, 1, 30);
            // The first screen is taken before any click and the second after two AddStrength
            // clicks and one AddGunSkill click. Stat points 1 and then 0, strength 6 and guns 31
            // are all matched anywhere in the output.
            host.Run(new StringReader("frames 2\nscreen\nclick Canvas/LevelUpDialog(Clone)/AddStrength\nclick Canvas/LevelUpDialog(Clone)/AddStrength\n" +
                                      "click Canvas/LevelUpDialog(Clone)/AddGunSkill\nframes 1\nscreen\nclick Canvas/LevelUpDialog(Clone)/Ok\nframes 1\nscreen"));
            var o = output.ToString();
            Assert.Equal(2, squad[0].Hero.level);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/Title \"GUNSLINGER lvl. 2\"", o);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/TotalStat \"Total stat points: 1\"", o);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/Strength \"Strength: 6\"", o);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/TotalStat \"Total stat points: 0\"", o);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/TotalSkill \"Total skill points: 4\"", o);
            Assert.Contains("Canvas/LevelUpDialog(Clone)/Guns \"Guns: 31\"", o);
            // Split on the title gives pieces, and the count minus one is the number of titles.
            // Three pieces mean two level-up dialogs are still shown after Ok.
            Assert.Equal(2, o.Split("> screen").Last().Split("LevelUpDialog(Clone)/Title").Length - 1);
        }
    }
}
