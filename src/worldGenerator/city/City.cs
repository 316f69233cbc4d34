/*
 * Holds one generated city: its radius, center, cell grid, streets, build areas, view and NPC
 * spawn points. The manager creates it, and streets, build areas and buildings are added to it
 * afterwards. visualize draws the streets, the build areas and a marker at the center. Cell
 * indices start at 0 at one corner, and the cell at index radius - 1 on both axes sits on the
 * center.
 */
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;
using worldGenerator.city.street;

namespace worldGenerator.city
{
    public class City : MapObject
    {
        private int _radius;
        private bool _isMajor;
        private bool _isStarting = false;
        private CityUnitsGrid _grid;
        private List<Street> _streets = new List<Street>();
        private List<RoadBuildArea> _buildAreas = new List<RoadBuildArea>();
        private CityView _view;
        private int _id;

        List<NpcSpawningPoint> npcSpawningPoints = new List<NpcSpawningPoint>();

        public City(bool major, int radius, Vector2 position, int id)
        {
            _id = id;
            _isMajor = major;
            _radius = radius;
            // Moves the center half a cell on both axes. Cell world coordinates are this center
            // plus whole numbers, so every cell coordinate also ends in .5.
            _position = new Vector2(position.x + 0.5f, position.y + 0.5f);
            // Grid and view are built last, after _radius and _position are set, because both
            // constructors receive this city.
            _grid = new CityUnitsGrid(this);
            _view = new CityView(this);
            _isCamp = false;
        }

        public void visualize()
        {
            foreach (Street street in _streets)
            {
                street.visualize(this);
            }

            foreach (RoadBuildArea area in _buildAreas)
            {
                area.visualize(this);
            }
            
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(new Vector3(_position.x, 0f, _position.y), new Vector3(1.0f, 1.0f, 1.0f));
        }

        /// <summary>
        /// Tests a cell coordinate against each street's bounds rectangle. It returns true on the
        /// first match and false when there are no streets.
        /// </summary>
        private bool isOnStreet(int x, int y)
        {
            foreach (Street street in _streets)
            {
                if (street.bounds.Contains(new Vector2(x, y))) return true;
            }

            return false;
        }
        
        public Vector2 getCellWorldCoordAt(int cellX, int cellY)
        {
            Vector2Int cellCoordRelativeToCityCenter = getCellCoordRelativeToCityCenter(cellX, cellY);
            
            return new Vector2(_position.x + cellCoordRelativeToCityCenter.x, _position.y + cellCoordRelativeToCityCenter.y);
        }

        /// <summary>
        /// Maps a cell index to an offset from the center cell. With radius 5, cell (4, 4) gives
        /// (0, 0) and cell (0, 8) gives (-4, 4).
        /// </summary>
        public Vector2Int getCellCoordRelativeToCityCenter(int cellX, int cellY)
        {
            int wr = _radius - 1;
            int x = cellX - wr;
            int y = cellY - wr;
            
            return new Vector2Int(x, y);
        }

        /// <summary>
        /// Keeps the view and the grid in step by adding the building to both, view first.
        /// </summary>
        public void addBuilding(BuildingView building)
        {
            _view.addBuilding(building);
            _grid.addBuildingOnMap(building);
        }

        public int radius => _radius;

        public bool isMajor => _isMajor;

        public List<Street> streets
        {
            get => _streets; 
            set => _streets = value;
        }

        public CityUnitsGrid grid => _grid;

        public List<RoadBuildArea> buildAreas => _buildAreas;

        public int id => _id;
        public CityView view => _view;
        public bool IsStarting
        {
            get => _isStarting;
            set => _isStarting = value;
        }

        public List<NpcSpawningPoint> NpcSpawningPoints => npcSpawningPoints;

    }
}
