/*
 * Creates a named root GameObject at a city's position, mapping the city's 2D y to world z.
 * Building containers are parented under it and then positioned relative to the city.
 */
using UnityEngine;
using worldGenerator.city;
using worldGenerator.city.building;

namespace worldGenerator.city
{
    public class CityView
    {
        private City _city;
        private GameObject _view;

        public CityView(City city)
        {
            _city = city;
            _view = new GameObject("City " + city.id);
            _view.transform.position = new Vector3(city.position.x, 0, city.position.y);
        }

        /// <summary>
        /// The building's container must already exist, since setParent dereferences it. Parenting
        /// comes before updateWorldPosition, which sets the container's localPosition relative to
        /// this root.
        /// </summary>
        public void addBuilding(BuildingView building)
        {
            building.setParent(_view.transform);
            building.updateWorldPosition(_city);
        }

        public GameObject view
        {
            get
            {
                return _view;
            }
        }
    }
}
