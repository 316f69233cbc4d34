/*
 * Immutable record pairing a prefab index with its whole-cell footprint. size.x is the width along
 * the street and size.y the depth, as RoadBuildArea uses them.
 */
using UnityEngine;

namespace worldGenerator.city.building
{
    public class BuildingInfo
    {
        private int _id;
        private Vector2Int _size;

        public BuildingInfo(int id, Vector2Int size)
        {
            _id = id;
            _size = size;
        }

        public int id
        {
            get
            {
                return _id;
            }
        }
        public Vector2Int size
        {
            get
            {
                return _size;
            }
        }
        
    }
}
