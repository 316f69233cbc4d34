// Scene 5, World, as the host runs it: the world generation, its seed, and an unknown size; the
// placement of zombies and chests, the regions and a city's grid, called as the generation calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using worldGenerator;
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
            // the last prefab of each kind is drawn too
            foreach (var last in new[] { "Rock C", "Stone C", "Plant Tree" }) Assert.Contains("World Object: " + last, o);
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

        /// <summary>Besides the cities' and the outposts' zombies, 12 spawning points are placed in the open.</summary>
        [Fact]
        public void TwelveZombieSpawningPointsArePlacedInTheOpen()
        {
            WorldSquadTests.InProcess();
            var generator = WorldNavigator.instance.WorldSceneObjectsAccessor.WorldGenerator;
            var owned = generator.CityManager.Cities.SelectMany(c => c.ZombieSpawningPoints)
                .Concat(generator.OutpostManager.Outposts.SelectMany(p => p.ZombieSpawningPoints));
            Assert.Equal(12, WorldNavigator.instance.UnitsController.SpawningPoints.OfType<ZombieSpawningPoint>().Except(owned).Count());
        }

        /// <summary>A city whose every cell is too close to a spawning point gets no chest: its draws end with
        /// an error, and the placement goes on.</summary>
        [Fact]
        public void ACityWithNoRoomForAChestEndsItsDraws()
        {
            var (host, output) = WorldSquadTests.InProcess();
            var generator = WorldNavigator.instance.WorldSceneObjectsAccessor.WorldGenerator;
            foreach (var city in generator.CityManager.Cities)
                for (int x = 0; x < city.grid.width; x++)
                    for (int y = 0; y < city.grid.height; y++)
                    {
                        var cell = city.getCellWorldCoordAt(x, y);
                        WorldNavigator.instance.UnitsController.SpawningPoints.Add(
                            new LootContainerSpawningPoint(WorldNavigator.instance, 0, 0, new Vector3(cell.x, 0.17f, cell.y), false, false, false));
                    }
            var loot = (LootSpawningManager)typeof(WorldGenerator).GetField("_lootSpawningManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
            Assert.True(Task.Run(loot.placeLootSpawningPointsOnStart).Wait(60_000));
            Assert.Contains("Too long loop in placeChestsInCities", output.ToString());
        }

        /// <summary>One city and no outpost make one region, which takes the whole round map.</summary>
        [Fact]
        public void OneCityAndNoOutpostMakeOneRegion()
        {
            var regions = new RegionManager();
            regions.init(64, 64, true, new List<City> { new City(true, 10, new Vector2(31, 31), 0) }, new List<Outpost>());
            Assert.True(Task.Run(regions.separate).Wait(30_000));
            Assert.Single(regions.regions);
            Assert.Same(regions.regions[0], regions.getRegionByCords(31, 31));
            Assert.Same(regions.regions[0], regions.getRegionByCords(3, 31));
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
