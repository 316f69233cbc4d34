/*
 * Runs city generation, and init must come first because it sets the config, the place finder and
 * the house placer's seed. placeCities then resets state and places major and then minor cities.
 * It marks a starting city and generates streets and then houses for each city. The city list is
 * shared by reference with the place finder, so each placement is checked against cities already
 * added, including majors when minors are placed. Reseeding the random source in reset makes the
 * same seed and inputs yield the same radii.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;
using worldGenerator.terrain;

namespace worldGenerator.city
{
    
    public class CityManager
    {
        /// <summary>
        /// Gates visualize; while it is false, nothing is drawn.
        /// </summary>
        private static bool BEBUG_DRAW = false;

        private List<City> _cities = new List<City>();
        private CityPlaceFinder _cityPlaceFinder;
        private CityStreetsGenerator _streetsGenerator;
        private HousePlacer _housePlacer;
        private CitiesSettings _config;
        private System.Random _random;
        private int _seed;

        public List<City> Cities
        {
            get { return _cities; }
        }

        public CityManager(BuildingsFactory buildingsFactory)
        {
            _streetsGenerator = new CityStreetsGenerator();
            _housePlacer = new HousePlacer(buildingsFactory);
        }

        public void init(FlatMapContainer flatMap, CitiesSettings cityConfig, bool isRound, int seed)
        {
            _seed = seed;
            _config = cityConfig;

            _cityPlaceFinder = new CityPlaceFinder(_cities, _config);
            _cityPlaceFinder.init(flatMap, isRound, seed);
            _housePlacer.init(seed);
            
            reset();
        }

        public void visualize()
        {
            if (!BEBUG_DRAW) return;

            if (_cities == null) return;
            
            foreach (City city in _cities)
            {
                city.visualize();
            }
        }

        /// <summary>
        /// A new System.Random built from the stored seed is handed to the streets generator, so
        /// street generation also replays from the same seed.
        /// </summary>
        private void reset()
        {
            _cities.Clear();
            _random = new System.Random(_seed);
            _streetsGenerator.init(_config, _random);
            _cityPlaceFinder.reset();
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so radii 3 to 6 yield 3, 4 or 5, and a minimum
        /// above the maximum throws. A zero position from the finder means failure and that city is
        /// skipped, so fewer than DesiredCitiesAmount cities may result. Each city's id is its
        /// index in the list.
        /// </summary>
        public void placeCitiesByConfig(CitySettings config, bool isMajor)
        {
            for (int i = 0; i < config.DesiredCitiesAmount; i++)
            {
                int rCity = _random.Next(config.CityMinRadius, config.CityMaxRadius);
                Vector2Int freePos = _cityPlaceFinder.findFreePos(rCity);

                if (freePos != Vector2Int.zero) {
                    City city = new City(isMajor, rCity, new Vector2(freePos.x, freePos.y), _cities.Count);
                    _cities.Add(city);
                }
            }
        }

        public void placeCities()
        {
            reset();

            int majorCities = 0;
            int minorCities = 0;

            placeCitiesByConfig(_config.MajorCities, true);
            placeCitiesByConfig(_config.MinorCities, false);

            // The first minor city in list order becomes the starting city; majors are never
            // chosen here.
            bool isFirst = false;
            foreach (City city in _cities)
            {
                if (city.isMajor) {
                    majorCities++;
                } else {
                    minorCities++;
                    if (!isFirst) {
                        city.IsStarting = true;
                        isFirst = true;
                    }
                }
            }

            generateStreets();
            placeHouses();
        }

        private void generateStreets()
        {
            foreach (City city in _cities)
            {
                _streetsGenerator.generateForCity(city);
            }
        }

        private void placeHouses()
        {
            foreach (City city in _cities)
            {
                _housePlacer.placeHouses(city);
            }
        }

        /// <summary>
        /// Falls back to the first city when none is marked. With no cities, the list indexer
        /// throws.
        /// </summary>
        public City getStartingCity()
        {
            foreach (var city in _cities)
            {
                if (city.IsStarting)
                    return city;
            }
            return _cities[0];
        }
    }
}
