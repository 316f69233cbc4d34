/*
 * Applies city spacing rules to the shared free-place search. The try limit comes from the
 * settings, and a candidate is rejected when it is too close to any city already in the list it
 * shares with the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace worldGenerator.city {
    public class CityPlaceFinder : FreePlaceFinder {

        private CitiesSettings _config;
        private List<City> _cities;

        public CityPlaceFinder(List<City> cities, CitiesSettings cityConfig) {
            _cities = cities;
            _config = cityConfig;
            maxTriesToPlace = _config.MaxTriesToPlaceCity;
        }

        /// <summary>
        /// Compares distanceWR2 for each existing city against MinDistanceBetweenCities squared; a
        /// value at or below it counts as overlap.
        /// </summary>
        protected override bool isOverlapWithExisting(Vector2Int c, int r) {
            int minDistance2 = _config.MinDistanceBetweenCities * _config.MinDistanceBetweenCities;
            foreach (City city in _cities) {
                float d = distanceWR2(city.position.x, city.position.y, city.radius, c.x, c.y, r);

                if (d <= minDistance2) {
                    return true;
                }
            }
            return false;
        }
    }
}
