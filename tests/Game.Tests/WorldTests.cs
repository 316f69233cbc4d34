// Scene 5, World, as the host runs it: the world generation, its seed, and an unknown size; and a
// city's grid called directly, as the streets generator calls it.
using System;
using UnityEngine;
using worldGenerator.city;
using Xunit;

namespace Game.Tests
{
    public class WorldTests
    {
        const string Generated = "until World World.IsWorldGenerated\nframes 1\n";

        /// <summary>Runs the scene with the environment's WORLD_SEED and WORLD_SIZE set (null: unset).</summary>
        static string Run(string commands, string seed = null, string size = null)
        {
            Environment.SetEnvironmentVariable("WORLD_SEED", seed);
            Environment.SetEnvironmentVariable("WORLD_SIZE", size);
            try { return HostRun.Run("World", commands); }
            finally
            {
                Environment.SetEnvironmentVariable("WORLD_SEED", null);
                Environment.SetEnvironmentVariable("WORLD_SIZE", null);
            }
        }

        [Fact]
        public void StartingTheSceneGeneratesAWorld()
        {
            var o = Run(Generated + "tree\nget WorldNavigator WorldNavigator.UnitsController.SpawningPoints\n" +
                        "get A* AstarPath.lastScanTime\nget World FogOfWarManager._fogMapImage.texture.width");
            Assert.DoesNotContain("Exception", o);
            Assert.Contains("Terrain chunk (96, 0, 96) [MeshRenderer, MeshFilter, MeshCollider]", o);
            Assert.Matches(@"\nCity 0 \([^\n]*\n  House \d+ \([^\n]*\n    House \dx\d\(Clone\)", o);
            // The widest prefab is drawn too.
            Assert.Contains("House 5x4(Clone)", o);
            Assert.Matches(@"\nOutpost 0 \(", o);
            foreach (var kind in new[] { "Rock", "Stone", "Plant" }) Assert.Contains("World Object: " + kind, o);
            Assert.Matches(@"\n  CityMapIcon\(Clone\) \([\d.]+, 50, ", o);
            Assert.Contains("  OutpostMapIcon(Clone) (", o);
            foreach (var kind in new[] { "ZombieSpawningPoint", "NpcSpawningPoint", "LootContainerSpawningPoint", "SpawningPoint," })
                Assert.Contains(kind, o);
            Assert.DoesNotContain("AstarPath.lastScanTime = 0\n", o);
            Assert.Contains("_fogMapImage.texture.width = 5", o);
            // The first camera is off once the world is there.
            Assert.DoesNotContain("\nMain Camera (", o);
        }

        [Fact]
        public void TheSameSeedGivesTheSameWorldAndAnotherSeedAnother()
        {
            const string show = Generated + "tree\nget WorldNavigator WorldNavigator.UnitsController.SpawningPoints.Count";
            var first = Run(show, "7");
            Assert.Contains("City 0", first);
            Assert.Equal(first, Run(show, "7"));
            Assert.NotEqual(first, Run(show, "8"));
        }

        [Fact]
        public void AForbiddenAreaPastOneEdgeIsCutOnlyThere()
        {
            // Radius 10: a 19 x 19 grid, free around the centre cell 9, 9.
            var grid = new City(false, 10, new Vector2(50, 50), 0).grid;
            grid.addForbiddenArea(new Rect(15, 8, 10, 2));
            Assert.False(grid.isAreaFree(15, 9, 1, 1));
            Assert.True(grid.isAreaFree(15, 10, 3, 3));
            grid.addForbiddenArea(new Rect(8, 15, 2, 10));
            Assert.False(grid.isAreaFree(9, 15, 1, 1));
            Assert.True(grid.isAreaFree(10, 15, 3, 1));
        }

        [Fact]
        public void AnUnknownSizeLogsItsError()
        {
            var o = Run("frames 5\nget World World.IsWorldGenerated", size: "7");
            Assert.Contains("Unknown world size!", o);
            Assert.Contains("World.IsWorldGenerated = False", o);
        }
    }
}
