/*
 * Plain data holder for a building on a street: a cell footprint defaulting to 2 by 2, a cell
 * position and its BuildingView, all freely settable.
 */
using UnityEngine;

namespace worldGenerator.city.building
{
    public class CityBuilding
    {
        private Vector2Int _size = new Vector2Int(2,2);
        private Vector2Int _position;
        private BuildingView _view;

        public Vector2Int size { get { return _size; } set { _size = value; } }
        public Vector2Int position { get { return _position; } set { _position = value; } }
        public BuildingView view { get { return _view; } set { _view = value; } }
    }
}
