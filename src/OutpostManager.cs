/*
 * Places outposts on the flat map. init stores the settings and seed and builds a place finder
 * that checks candidates against existing outposts and cities. placeOutpost then asks the finder
 * for up to AmountOfOutpost free positions, records each one as an Outpost and instantiates the
 * configured prefab there. init must be called before placeOutpost.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using worldGenerator;
using worldGenerator.city;
using worldGenerator.city.building;

public class OutpostManager
{
    /// <summary>
    /// Used both as the search radius for new outposts and as every existing outpost's radius in
    /// the spacing checks.
    /// </summary>
    public const int OUTPOST_RADIUS = 10;
    private OutpostPlaceFinder _outpostPlaceFinder;
    private OutpostsSettings _config;
    private List<Outpost> _outposts;
    private List<City> _cities;
    private System.Random _random;

    private GameObject _prebab;
    private int _seed;

    public OutpostManager(List<City> cities)
    {
        _outposts = new List<Outpost>();
        _cities = cities;
    }
    
    public List<Outpost> Outposts { get => _outposts; }
    
    public void init(OutpostsSettings config, FlatMapContainer flatMap, bool isRound, int seed)
    {
        _config = config;
        _prebab = config.Prefab;
        _seed = seed;
        // The finder shares this list, so each outpost added later is seen by the following
        // overlap checks.
        _outpostPlaceFinder = new OutpostPlaceFinder(_outposts, _cities, config);
        _outpostPlaceFinder.init(flatMap, isRound, seed);
        reset();
    }

    public void placeOutpost()
    {
        for(int i = 0; i < _config.AmountOfOutpost; i++)
        {
            Vector2Int pos = _outpostPlaceFinder.findFreePos(OUTPOST_RADIUS);
            
            // Vector2Int.zero is treated as "no position found". That slot is skipped, so fewer
            // outposts than requested may be placed.
            if(pos != Vector2Int.zero)
            {
                Outpost outpost = new Outpost(new Vector2(pos.x, pos.y));
                _outposts.Add(outpost);
                placeBuilding(outpost, "Outpost "+i);
            }
        }
    }

    private void placeBuilding(Outpost outpost, string name)
    {
        GameObject building = UnityEngine.Object.Instantiate(_prebab);
        building.name = name;
        
        BuildingView view = building.GetComponent<BuildingView>();
        
        // Map x and y become world x and z, at height 0.
        building.transform.position = new Vector3(outpost.position.x, 0, outpost.position.y);
        Debug.Log(building.transform.position.x+" "+building.transform.position.y);
    }

    private void reset()
    {
        _random = new System.Random(_seed);
    }
}
