/*
 * A free-place finder for outposts that rejects a candidate when it comes within the minimum
 * distance of any outpost or city, and takes its retry limit from the settings.
 */
using System.Collections.Generic;
using UnityEngine;
using worldGenerator;
using worldGenerator.city;

class OutpostPlaceFinder : FreePlaceFinder
{
    private OutpostsSettings _config;
    private List<Outpost> _outposts;
    private List<City> _cities;
    
    public OutpostPlaceFinder(List<Outpost> outposts, List<City> cities, OutpostsSettings config)
    {
        _outposts = outposts;
        _cities = cities;
        _config = config;
        maxTriesToPlace = _config.MaxTriesToPlace;
    }

    /// <summary>
    /// Re-seeding means the same seed replays the same sequence of candidates.
    /// </summary>
    public override void reset()
    {
        _random = new System.Random(_seed);
    }

    protected override bool isOverlapWithExisting(Vector2Int c, int r)
    {
        // The minimum distance is squared before comparing, so 15 becomes 225.
        int dist2 = _config.MinDistanceBetweenOutpost * _config.MinDistanceBetweenOutpost;
        foreach (Outpost outpost in _outposts)
        {
            // Existing outposts count with OUTPOST_RADIUS, and cities with their own radius.
            if(distanceWR2(outpost.position.x, outpost.position.y,OutpostManager.OUTPOST_RADIUS, c.x, c.y, r) <= dist2)
            {
                return true;
            }
        }
        
        foreach (City city in _cities)
        {
            if(distanceWR2(city.position.x, city.position.y, city.radius, c.x, c.y, r) <= dist2)
            {
                return true;
            }
        }

        return false;
    }
}
