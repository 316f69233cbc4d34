/*
 * A city grid that also tracks placed buildings. It treats any cell rectangle that overlaps one of
 * them as occupied before deferring to the base grid's free-area check, and its visualize draws
 * each building's gizmo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;

namespace worldGenerator.city
{
    public class CityUnitsGrid : CityGrid
    {
        List<BuildingView> _buildings = new List<BuildingView>();

        public CityUnitsGrid(City city) : base(city)
        {
        }


        public List<BuildingView> Buildings
        {
            get
            {
                return _buildings;
            }
            set
            {
                _buildings = value;
            }
        }

        /// <summary>
        /// Logs an error and returns instead of adding a building that is already in the list.
        /// </summary>
        public void addBuildingOnMap(BuildingView building)
        {
            if (_buildings.IndexOf(building) >= 0)
            {
                Debug.LogError("Buildin already added!");
                return;
            }
            _buildings.Add(building);
        }

        /// <summary>
        /// Checks buildings first, so the base check runs only when no building overlaps.
        /// </summary>
        override public bool isAreaFree(int x, int y, int width, int height)
        {
            if (isOverLapsBuilding(x, y, width, height))
            {
                return false;
            }
            return base.isAreaFree(x, y, width, height);
        }

        /// <summary>
        /// Linear scan over all buildings; Rect.Overlaps is strict, so a building at x 0 and width
        /// 3 does not overlap an area starting at x 3.
        /// </summary>
        public bool isOverLapsBuilding(int x, int y, int width, int height)
        {
            Rect cellArea = new Rect(x, y, width, height);
            
            foreach (BuildingView building in _buildings)
            {
                if (building.bounds.Overlaps(cellArea))
                {
                    return true;
                }
            }
            return false;
        }

        public override void visualize()
        {
            foreach (BuildingView building in _buildings)
            {
                building.visualize(_city);
            }
        }

    }
}
