/*
 * Places loot-chest spawning points during world generation: a few per city, one or two beside
 * each outpost, then up to twelve on open flat ground. All positions come from the seeded random
 * source, so one seed repeats one layout. Each accepted point goes into the units controller's
 * spawning list, and later candidates are checked against that list, so earlier placements crowd
 * out later ones.
 */
using System;
using UnityEngine;
using Random = System.Random;
using worldGenerator;
using worldGenerator.city;
using worldGenerator.terrain;
using worldGenerator.terrain.mapGenerator;
using worldGenerator.terrain.mesh;
using worldGenerator.terrain.missingChunkList;


public class LootSpawningManager : PlaceWorldObjectsManager
{

    public void placeLootSpawningPointsOnStart()
    {
        // Order matters here: cities claim space first, and each step's points block later
        // candidates within 4 units.
        placeChestsInCities();
        placeChestNearOutposts();
        placeRandomLootSpawningPoints();
    }

    
    private void placeChestsInCities() {
        foreach (var city in this._cityManager.Cities)
        {
            // A radius of 35 gives 3 chests; a radius under 10 gives none, and the loop is
            // skipped.
            var count = (int) (city.radius / 10);
            // Redraws cells until count chests are placed. Cells on buildings or too close to
            // objects are drawn again; the city is left with an error log after 10000 draws.
            var iterCount = 0;
            while (count != 0) {
                iterCount++;
                if (iterCount > 10000) {
                    Debug.LogError("Too long loop in placeChestsInCities");
                    break;
                }
                var xCoord = _randomSeed.Next(0, city.grid.width);
                var yCoord = _randomSeed.Next(0, city.grid.height);

                if (city.grid.isOverLapsBuilding(xCoord, yCoord, 1, 1)) {
                    continue;
                }

                // Grid cells are turned into world coordinates before the overlap checks.
                var coord = city.getCellWorldCoordAt(xCoord, yCoord);
                var isPlaced = tryPlaceLootSpawningPoint((int)coord.x , (int)coord.y, city.isMajor, city.IsStarting, false);
                if (isPlaced) {
                    count--;
                }
            }   
        }
    }

    private void placeChestNearOutposts() {
        foreach (Outpost outpost in this._outPostManager.Outposts) {
            // One or two chests per outpost.
            int count = this._randomSeed.Next(1,3);
            int iterCount = 0;
            while (count != 0)  {
                // One sign is shared by both axes, so the offsets of 3 to 7 are either both
                // positive or both negative.
                var direction = this._randomSeed.Next(0, 2) == 0 ? -1 : 1;
                var distanceX = this._randomSeed.Next(3, 8) * direction;
                var distanceY = this._randomSeed.Next(3, 8) * direction;
                        
                var isPlaced = tryPlaceLootSpawningPoint((int)outpost.position.x + distanceX, (int)outpost.position.y + distanceY, false, false, true);

                if (isPlaced) {
                    count--;
                }
                iterCount++;

                // After 81 tries the outpost is left short, with no log.
                if (iterCount > 80) {
                    break;
                }
            }
        }
    }

    private void placeRandomLootSpawningPoints() {
        var flatPoints = _flatmap.flatPoints;
        var points = 0;
        var iterCount = 0;
        while (points < 12) {
            var randomIndex = _randomSeed.Next(flatPoints.Count);
            var spawnPoint = flatPoints[randomIndex];
            var posX = spawnPoint.x;
            var posY = spawnPoint.y;

            // Flat points inside a city radius or within 5 of an outpost are skipped, and a point
            // drawn twice fails the spacing check.
            var isPlaced = !isIntersectsWithCityOrOutPost(posX, posY) &&
                           tryPlaceLootSpawningPoint(posX, posY, false, false, false);

            if (isPlaced) {
                points++;
            }

            iterCount++;
            // Gives up after 1201 draws, keeping the points already placed.
            if (iterCount > 1200) {
                Debug.LogError("Too long loop in placeRandomZombiesSpawningPoints");
                return;
            }
        }
    }

    private bool tryPlaceLootSpawningPoint(int x, int y, bool isMajor, bool isStartCity, bool isOutPost)
    {
        // A point needs 2 units of clearance from world objects and 4 from other spawning points.
        if (!isIntersectsWithWorldObjects(x, y, 2f) && 
            !checkIntersectionWithSpawningPoints(x, y, 4f))
        {
            var type = LootableContainerType.CHEST;
            var viewType = 0; 
            
            // Map y becomes the world z axis at a fixed height of 0.17. Every point is a CHEST
            // with view type 0.
            SpawningPoint sp = new LootContainerSpawningPoint(this._worldNavigator, type, viewType, 
                new Vector3(x, 0.17f, y), isMajor, isStartCity, isOutPost);
            
            this._worldNavigator.UnitsController.SpawningPoints.Add(sp);
            
            return true;
        }

        return false;
    }
}
