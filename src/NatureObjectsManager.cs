/*
 * Scatters rocks, stones and plants over flat map points chosen with the inherited seeded random.
 * Each method clears its own list, then samples random flat points and rejects any that fail its
 * tests. Rocks and stones must be close enough to mountains, and every kind must avoid cities,
 * outposts and nearby world objects. Each accepted object is registered with the chunk map, its
 * list and the navigator's object list. Views come from the static factory field, which must be
 * set before any of these run.
 */
using System.Collections.Generic;
using UnityEngine;
using core.common.map.chunk;
using System;
using worldGenerator;

public class NatureObjectsManager : PlaceWorldObjectsManager
{
    /// <summary>
    /// Assigned by NatureObjectsFactory.Start and null until then.
    /// </summary>
    public static NatureObjectsFactory natureObjectsFactory;

    private List<WorldObject> _rocks = new List<WorldObject>();
    private List<WorldObject> _stones = new List<WorldObject>();
    private List<WorldObject> _plants = new List<WorldObject>();


    public void placeRocks(WorldObjectsSettings worldObjectsSettings)
    {
        _rocks.Clear();
        List<Vector2Int> flatPoints = _flatmap.flatPoints;
        
        // Caps all attempts, accepted or rejected, at 20 per requested rock, so 5 rocks allow 100
        // tries. Fewer rocks than requested are placed when suitable points run out.
        int randomIterationToAvoidCyclingForever = 0; 
        for (int i = 0; i < worldObjectsSettings.NumOfRocks; i++)
        {
            if (randomIterationToAvoidCyclingForever >= worldObjectsSettings.NumOfRocks * 20) { break; }
            randomIterationToAvoidCyclingForever++;

            // With no flat points, Next returns 0 and indexing the empty list throws.
            var randomIndex = _randomSeed.Next(flatPoints.Count);
            var position = flatPoints[randomIndex];

            int posx = position.x;
            int posy = position.y;

            if (!isCloseEnoughToMountains(posx, posy))
            {
                // Undoing the increment means a rejected point does not count toward the requested
                // number.
                i--;
                continue;
            }

            if(isIntersectsWithCityOrOutPost(posx, posy))
            {
                i--;
                continue;
            }

            // Rocks need a spacing of 10 from other world objects, while stones and plants need
            // only 2.
            if(isIntersectsWithWorldObjects(posx, posy, 10f))
            {
                i--;
                continue;
            }

            // When no type is given, the factory draws the type from the same random, which shifts
            // every later position sample.
            WorldObject rock = new WorldObject(natureObjectsFactory.createRockView(_randomSeed));
            rock.position = new Vector2(posx, posy);
            _worldMap.addUnitToChunkManager(rock);
            _rocks.Add(rock);
            _worldNavigator.WorldObjects.Add(rock);
        }
    }

    public void placeStones(WorldObjectsSettings worldObjectsSettings)
    {
        _stones.Clear();
        List<Vector2Int> flatPoints = _flatmap.flatPoints;

        int randomIterationToAvoidCyclingForever = 0; 
        for (int i = 0; i < worldObjectsSettings.NumOfStones; i++)
        {
            if (randomIterationToAvoidCyclingForever >= worldObjectsSettings.NumOfStones * 20) { break; }
            randomIterationToAvoidCyclingForever++;

            var randomIndex = _randomSeed.Next(flatPoints.Count);
            var position = flatPoints[randomIndex];

            int posx = position.x;
            int posy = position.y;
            
            if (!isCloseEnoughToMountains(posx, posy))
            {
                i--;
                continue;
            }

            if (isIntersectsWithCityOrOutPost(posx, posy))
            {
                i--;
                continue;
            }

            // Stones use the same tests as rocks but with a spacing of 2.
            if (isIntersectsWithWorldObjects(posx, posy, 2f))
            {
                i--;
                continue;
            }

            WorldObject rock = new WorldObject(natureObjectsFactory.createStoneView(_randomSeed));
            rock.position = new Vector2(posx, posy);
            _worldMap.addUnitToChunkManager(rock);
            _stones.Add(rock);
            _worldNavigator.WorldObjects.Add(rock);
        }
    }

    public void placePlants(WorldObjectsSettings worldObjectsSettings)
    {
        _plants.Clear();
        List<Vector2Int> flatPoints = _flatmap.flatPoints;

        int randomIterationToAvoidCyclingForever = 0; 
        for (int i = 0; i < worldObjectsSettings.NumOfPlants; i++)
        {
            // Plants get 30 tries per requested plant and skip the mountain test, so any flat
            // point away from cities and objects qualifies.
            if (randomIterationToAvoidCyclingForever >= worldObjectsSettings.NumOfPlants * 30) { break; }
            randomIterationToAvoidCyclingForever++;

            var randomIndex = _randomSeed.Next(flatPoints.Count);
            var position = flatPoints[randomIndex];

            int posx = position.x;
            int posy = position.y;
            
            if (isIntersectsWithCityOrOutPost(posx, posy))
            {
                i--;
                continue;
            }

            if (isIntersectsWithWorldObjects(posx, posy, 2f))
            {
                i--;
                continue;
            }

            WorldObject plant = new WorldObject(natureObjectsFactory.createPlantView(_randomSeed));
            plant.position = new Vector2(posx, posy);
            _worldMap.addUnitToChunkManager(plant);
            _plants.Add(plant);
            _worldNavigator.WorldObjects.Add(plant);
        }
    }
}
