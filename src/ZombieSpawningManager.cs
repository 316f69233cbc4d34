/*
 * Places zombie spawning points during world setup, in three passes run in order: inside
 * non-starting cities, around each outpost, and at random flat map points. Every candidate goes
 * through tryPlaceZombieSpawningPoint. It rejects spots within 4 units of world objects or
 * existing spawning points; otherwise it registers the point with its map object, its region and
 * the units controller. All passes draw from the same seeded random, so reordering them changes
 * where points land.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using worldGenerator;
using worldGenerator.city;

public class ZombieSpawningManager : PlaceWorldObjectsManager {
    public void placeZombiesSpawningPointsOnStart(WorldObjectsSettings worldObjectsSettings) {
        // Must be set first, because the outpost pass and every placement read it.
        _worldNavigator = WorldNavigator.instance;
        placeZombiesInCities();
        placeZombiesNearOutposts(worldObjectsSettings);
        placeRandomZombiesSpawningPoints();
    }

    /**
     * Add zombies in cities with appropriate level.
     */
    private void placeZombiesInCities() {
        foreach (var city in _cityManager.Cities) {
            //skip starting city.
            if (city.IsStarting) {
                continue;
            }

            int numberOfZombyInCity;
            int skillModifier = 0;
            if (city.IsStarting) {
                numberOfZombyInCity = -1;
                skillModifier = -5;
            } else if (city.isMajor) {
                // Major cities pass 1 as the spawning point's modifier; other cities pass 0.
                // skillModifier stays 0 for both.
                numberOfZombyInCity = 1;
                skillModifier = 0;
            } else {
                numberOfZombyInCity = 0;
            }

            // Counts successful placements, not attempts. A radius of 9 gives 4 points; a radius
            // under 2 gives 0, so the city gets none.
            int tried = (int) (city.radius / 2f);//how many placement tries for zombies should be made for one city.

            int whileProtector = 0;
            while (tried != 0) {
                int x = _randomSeed.Next(0, city.grid.width);
                int z = _randomSeed.Next(0, city.grid.height);
                if (!city.grid.isOverLapsBuilding(x, z, 1, 1)) {
                    //try place to random cell in city
                    Vector2 worldCoords = city.getCellWorldCoordAt(x, z);

                    if (city.IsStarting
                        && Math.Abs(worldCoords.x - city.position.x) < 45f
                        && Math.Abs(worldCoords.y - city.position.y) < 45f) {
                        continue;
                    }

                    if (tryPlaceZombieSpawningPoint((int) worldCoords.x, (int) worldCoords.y, true, city.IsStarting, numberOfZombyInCity, skillModifier, city)) {
                        tried--;
                    }
                }
                whileProtector++;
                // Ends the loop after 10001 iterations for a city whose cells keep failing; that
                // city then keeps fewer points.
                if (whileProtector > 10000) {
                    Debug.LogError("Too long loop in placeZombiesInCities");
                    break;
                }
            }
        }
    }

    private void placeZombiesNearOutposts(WorldObjectsSettings worldObjectsSettings) {
        foreach (var post in _outPostManager.Outposts) {
            // Next's upper bound is exclusive, so the +1 makes the maximum reachable. For example,
            // settings of 1 and 3 give 1, 2 or 3 points.
            int tried = _randomSeed.Next(worldObjectsSettings.MIN_NUMBER_OF_ZOMBIE_NEAR_OUTPOST, worldObjectsSettings.MAX_NUMBER_OF_ZOMBIE_NEAR_OUTPOST + 1);
            while (tried != 0) {
                // Both axes share one sign, so each offset of 2 to 14 is either positive on both
                // axes or negative on both, never mixed.
                int sign = _randomSeed.Next(0, 2) == 0 ? -1 : +1;
                int x = _randomSeed.Next(2, 15) * sign;
                int y = _randomSeed.Next(2, 15) * sign;

                WorldSettings worldSettings = _worldNavigator.WorldSceneObjectsAccessor.WorldGenerator.WorldSettings;
                int finalX = (int)post.position.x + x;
                int finalY = (int)post.position.y + y;
                if (finalX > 0
                    && finalX < worldSettings.MapWidth
                    && finalY > 0
                    && finalY < worldSettings.MapHeight
                    && tryPlaceZombieSpawningPoint(finalX, finalY, false, false, 0, 0, post)) {
                    tried--;
                }
            }
        }
    }

    private void placeRandomZombiesSpawningPoints() {
        // The list is not reordered here. Points are picked by random index, so the same point can
        // come up again.
        List<Vector2Int> shuffled = _flatmap.flatPoints;
        //place random zombies spawning points
        int numberOfPlacedZombiePacks = 0;
        int whileProtector = 0;
        // Stops after 12 packs or after 1201 iterations, whichever comes first.
        while (numberOfPlacedZombiePacks < 12) {
            int random = _randomSeed.Next(shuffled.Count);
            Vector2Int vector2Int = shuffled[random];

            if (!isIntersectsWithCityOrOutPost(vector2Int.x, vector2Int.y)
                && tryPlaceZombieSpawningPoint(vector2Int.x, vector2Int.y, true)) {
                numberOfPlacedZombiePacks++;
            }
            whileProtector++;
            if (whileProtector > 1200) {
                Debug.LogError("Too long loop in placeRandomZombiesSpawningPoints");
                return;
            }
        }
    }

    private bool tryPlaceZombieSpawningPoint(int x, int y, bool moveOnSpawn, bool inStartingCity = false, int modifier = 0, int skillModifier = 0, MapObject mapObject = null) {
        if (isIntersectsWithWorldObjects(x, y, 4f)
            || checkIntersectionWithSpawningPoints(x, y, 4f)) {
            return false;
        }

        int type = UnitType.ZOMBIE_TYPE_1;
        // Next(50, 61) gives a view type from 50 to 60 inclusive.
        int viewType = _randomSeed.Next(50, 60 + 1); //zombie view type
        ZombieSpawningPoint zombieSpawningPoint = new ZombieSpawningPoint(
            _worldNavigator,
            type,
            viewType,
            new Vector3(x, 0.17f, y),
            modifier,
            skillModifier
        );
        zombieSpawningPoint.NeedMoveOnSpawn = moveOnSpawn;
        // mapObject and region may be null; the point is still added to the units controller.
        mapObject?.ZombieSpawningPoints.Add(zombieSpawningPoint);
        Region region = _regionManager.getRegionByCords(x, y);
        region?.spawningPoints.Add(zombieSpawningPoint);
        _worldNavigator.UnitsController.SpawningPoints.Add(zombieSpawningPoint);
        return true;
    }
}
