/*
 * Base for managers that place objects on the generated world. init copies in the map data, mesh
 * settings, and the city, outpost and region managers. It also builds the seeded random source and
 * takes the world navigator, and it must run before any other method. The protected tests then
 * answer placement questions: inside a city or near an outpost, near a major city centre, the
 * height band relative to the mountain thresholds, and box overlap with world objects or spawning
 * points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
using worldGenerator;
using worldGenerator.city;
using worldGenerator.terrain;
using worldGenerator.terrain.mapGenerator;
using worldGenerator.terrain.mesh;
using worldGenerator.terrain.missingChunkList;


public class PlaceWorldObjectsManager
{

    private const float OUTPOST_INTERSECTION_DISTANCE = 5f;


    protected CityManager _cityManager;
    protected OutpostManager _outPostManager;
    protected RegionManager _regionManager;
    protected FlatMapContainer _flatmap;
    protected MapData _mapData;
    protected float[,] _heightMap;

    protected int _mapWidth;
    protected int _mapHeight;

    private const int SEPARATION_OBJECTS_DISTANCE = 4;

    /// <summary>
    /// Clearance around a spawning point placed on a flat point.
    /// </summary>
    protected const float MULTIPLICATIVE_OFFSET_FOR_FLAT_POINT = SEPARATION_OBJECTS_DISTANCE;
    
    protected map.WorldMap _worldMap;

    protected MeshSettings _meshSettings;

    protected int _seed;
    protected Random _randomSeed;
    protected WorldNavigator _worldNavigator;
    
    public void init(MapData mapData, MeshSettings meshSettings, int seed, FlatMapContainer flatMap,
        CityManager cityManager, OutpostManager outPostManager, RegionManager regionManager)
    {
        _seed = seed;
        // One seed yields one random sequence, so placement repeats only if callers draw in the
        // same order.
        _randomSeed = new Random(_seed);

        _flatmap = flatMap;
        _cityManager = cityManager;
        _outPostManager = outPostManager;

        _mapData = mapData;
        _heightMap = mapData.heightMap;
        this._mapWidth = mapData.width;
        this._mapHeight = mapData.height;
        this._meshSettings = meshSettings;
        this._regionManager = regionManager;
        this._worldNavigator = WorldNavigator.instance;
    }

    
    /// <summary>
    /// Cities use Euclidean distance against their own radius, and outposts use a fixed 5. Both
    /// tests are strict, so a point exactly 5 from an outpost is outside.
    /// </summary>
    protected bool isIntersectsWithCityOrOutPost(int x, int y) {
        var position = new Vector2(x, y);
        foreach (var city in this._cityManager.Cities){
            var distance = Vector2.Distance(position, city.position);
            if (distance < city.radius) {
                return true;
            }
        }

        foreach (var outpost in this._outPostManager.Outposts){
            var distance = Vector2.Distance(position, outpost.position);
            if (distance < OUTPOST_INTERSECTION_DISTANCE) {
                return true;
            }
        }

        return false;
    }
    

    /// <summary>
    /// Only major cities count, within half their radius; a radius of 40 blocks points closer than
    /// 20 to the centre.
    /// </summary>
    protected bool isIntersectsWithCenterOfMajorCity(int x, int y)
    {
        foreach (var city in this._cityManager.Cities)
        {
            var position = new Vector2(x, y);
            if (city.isMajor)
            {
                var distance = Vector2.Distance(position, city.position);
                if (distance < city.radius/2f) {
                    return true;
                }
            }   
        }
        
        return false;
    }
    
    
    
    /// <summary>
    /// Returns -1 at or above FlatteringBoundary minus 0.05, 1 below StonesBoundary minus 0.05, and
    /// otherwise the gap to FlatteringBoundary. With boundaries of 0.6 and 0.4, height 0.5 returns
    /// 0.1, 0.58 returns -1 and 0.3 returns 1.
    /// </summary>
    protected float distanceToMountains(int x, int y) {
        if (_heightMap[x, y] >= _meshSettings.FlatteringBoundary - 0.05f) {
            return -1; // hills
        }

        if (_heightMap[x, y] < _meshSettings.StonesBoundary - 0.05f) {
            return 1; //flat
        }

        return _meshSettings.FlatteringBoundary - _heightMap[x, y]; // close to stones
    }
    
    /// <summary>
    /// True for heights in the middle band, false for the two sentinel results.
    /// </summary>
    protected bool isCloseEnoughToMountains(int x, int y) {
        var distanceToMountains = this.distanceToMountains(x, y);
        if (distanceToMountains == 1 || distanceToMountains == -1)
        {
            return false;
        }

        return true;
    }

    
    public bool isIntersectsWithWorldObjects(int x, int y, float distance = SEPARATION_OBJECTS_DISTANCE) {
        return checkIntersection(this._worldNavigator.WorldObjects, x, y, distance);
    }
    
    /// <summary>
    /// Three tests per object: the same position, inside its global bounds, or both axis gaps under
    /// distance, which makes a square rather than a circle.
    /// </summary>
    protected bool checkIntersection(List<WorldObject> objects, int x, int y, float distance = SEPARATION_OBJECTS_DISTANCE) {
        foreach (var worldObject in objects) {
            if (worldObject.position.x == x && worldObject.position.y == y) {
                return true;
            }

            if (worldObject.globalBounds.Contains(new Vector2(x, y))) {
                return true;
            }

            // With distance 2, an object at (10,10) blocks (11,11) but not (12,10), since 2 is not
            // under 2.
            if (Math.Abs(worldObject.position.x - x) < distance && Math.Abs(worldObject.position.y - y) < distance) {
                return true;
            }
        }

        return false;
    }

    public map.WorldMap WorldMap
    {
        get => _worldMap;
        set => _worldMap = value;
    }

    protected bool checkIntersectionWithSpawningPoints(int x, int y, float distance = SEPARATION_OBJECTS_DISTANCE) {
        foreach (var sp in this._worldNavigator.UnitsController.SpawningPoints) {
            // Spawning points are 3D with map y stored on z, so z is compared against y.
            if (Math.Abs(sp.Position.x - x) < distance && Math.Abs(sp.Position.z - y) < distance) {
                return true;
            }
        }

        return false;
    }
    
    
     //draw method for gizmo method
    public void drawGizmo() {
        // Draws each world object's own gizmo in turn.
        foreach (WorldObject worldObject in this._worldNavigator.WorldObjects) {
            worldObject.drawGizmo();
        }
    }
}
