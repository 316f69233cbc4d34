/*
 * Places city NPCs at world start. A fixed pool of eight NPC descriptions is dealt out at random,
 * one per city per pass, and each NPC tries up to 1000 random free grid cells until one lies on a
 * flat point clear of world objects and other spawning points. Each accepted spawning point goes
 * into the unit controller's list and its city's list, and the city decides its stat modifiers and
 * whether it starts dead.
 */
using System.Collections.Generic;
using core.zombieView;
using UnityEngine;
using worldGenerator.city;

/**
*  Waypoint manager specially for NPC
*  
*/
public class NpcSpawningManager : PlaceWorldObjectsManager
{
    /// <summary>
    /// Pool of NPCs still to place; entries leave it as they are dealt out.
    /// </summary>
    private List<NpcParams> _npcs = new List<NpcParams>();

    public struct NpcParams
    {
        public int _type;
        public int _viewType;
        public int _weaponType;

        public NpcParams(int type, int viewType, int weaponType = WeaponType.UNDEFINED)
        {
            _type = type;
            _viewType = viewType;
            _weaponType = weaponType;
        }
    }

    /// <summary>
    /// Each pass gives one NPC to each city until the pool is empty.
    /// </summary>
    public void placeNpcSpawningPointsOnStart()
    {
        _worldNavigator = WorldNavigator.instance;
        _npcs.Add(new NpcParams(NPCType.SOLDIER, SoldierViewType.SOLDIER_VIEW_TYPE_16, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.SOLDIER, SoldierViewType.SOLDIER_VIEW_TYPE_12, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.SNIPER, SoldierViewType.SOLDIER_VIEW_TYPE_15, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.GRASSHOPPER, SoldierViewType.SOLDIER_VIEW_TYPE_22, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.COURTESAN, SoldierViewType.SOLDIER_VIEW_TYPE_11, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.COURTESAN, SoldierViewType.SOLDIER_VIEW_TYPE_18, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.ENGINEER, SoldierViewType.SOLDIER_VIEW_TYPE_21, WeaponType.UNDEFINED));
        _npcs.Add(new NpcParams(NPCType.DOCTOR, SoldierViewType.SOLDIER_VIEW_TYPE_13, WeaponType.UNDEFINED));

        // With no cities nothing is placed and the pool stays full.
        if (_cityManager.Cities.Count > 0)
        {
            int numTry = 0;
            // Each pass removes one entry per city, so eight entries over three cities take passes
            // of 3, 3 and 2. The 10000-pass cap ends the loop regardless.
            while (_npcs.Count > 0)
            {
                addNpcsToCities();
                numTry++;
                if (numTry > 10000)
                {
                    Debug.Log("Too many attempts to spawn a NPC. Force Break!");
                    break;
                }
            }
        }
    }

    private void addNpcsToCities()
    {
        int citiesCount = _cityManager.Cities.Count;
        City currentCity = null;
        for (int cityIndex = 0; cityIndex < citiesCount; cityIndex++)
        {
            currentCity = _cityManager.Cities[cityIndex];
            // Every city gets its NPCs, the starting one too: only there they are alive (IsDead).
            {
                // Next's upper bound is exclusive, so any pool index can be drawn. The entry is
                // removed whether or not placement succeeded, which keeps each pass shrinking the
                // pool.
                int randomNpcParam = _randomSeed.Next(0, _npcs.Count);
                placeNpcInCity(currentCity, _npcs[randomNpcParam]);
                _npcs.RemoveAt(randomNpcParam);
                if (_npcs.Count == 0)
                {
                    break;
                }
            }
        }
    }

    private void placeNpcInCity(City city, NpcParams npc)
    {
        // Ordinary cities get 0 and 0, major cities +1 and +5, the starting city 0 and -3.
        int modifier = 0;
        int skillModifier = 0;
        
        if (city.IsStarting)
        {
            modifier = 0;
            skillModifier = -3;
        }
        else if (city.isMajor)
        {
            modifier = 1;
            skillModifier = 5;
        }

        // If none of the 1000 cells fits, this NPC is not placed.
        for (int attemptSpawnIndex = 0; attemptSpawnIndex < 1000; attemptSpawnIndex++)
        {
            int randomCellX = _randomSeed.Next(0, city.grid.width);
            int randomCellY = _randomSeed.Next(0, city.grid.height);
            // The NPC needs a single free cell, a 1 by 1 footprint.
            if (!city.grid.isOverLapsBuilding(randomCellX, randomCellY, 1, 1))
            {
                Vector2 npcWorldCoord = city.getCellWorldCoordAt(randomCellX, randomCellY);
                if (tryPlaceNpcSpawningPoint((int) npcWorldCoord.x, (int) npcWorldCoord.y, npc._type, npc._viewType, modifier, skillModifier, city))
                {
                    break;
                }
            }
        }
    }

    private bool tryPlaceNpcSpawningPoint(int x, int y, int type, int viewType, int modifier, int skillModifier, City city = null)
    {
        // The point must be on the flat map and clear, within the flat-point offset, of world
        // objects and existing spawning points.
        if (_flatmap.flatPoints.Contains(new Vector2Int(x, y)) && 
            !isIntersectsWithWorldObjects(x, y, MULTIPLICATIVE_OFFSET_FOR_FLAT_POINT) && 
            !checkIntersectionWithSpawningPoints(x, y, MULTIPLICATIVE_OFFSET_FOR_FLAT_POINT))
        {
            // The 2D coordinate's y becomes the world z, and the point sits at height 0.17.
            NpcSpawningPoint spawningPoint = new NpcSpawningPoint(_worldNavigator, type, viewType, new Vector3(x, 0.17f, y), WeaponType.UNDEFINED, modifier, skillModifier);
            _worldNavigator.UnitsController.SpawningPoints.Add(spawningPoint);
            if (city != null)
            {
                spawningPoint.IsDead = !city.IsStarting; // npcs in city may be dead
                city.NpcSpawningPoints.Add(spawningPoint);
            }
            return true;
        }
        return false;
    }
}
