/*
 * A strip of free cells along one side of a road, where houses are placed one after another from
 * the strip's start. The rectangle runs along x for road direction 0 and along y for direction 1.
 * spliceAndGetBuildPos returns the next house's corner and then trims that house plus a fixed gap
 * off the start. _initArea keeps the original rectangle for drawing while _area shrinks.
 */
using UnityEngine;

namespace worldGenerator.city.building
{
    public class RoadBuildArea
    {
        /// <summary>
        /// Cells left empty before each house; counted both in the returned position and in the
        /// amount trimmed.
        /// </summary>
        private const int DISTANCE_BETWEEN_HOUSES = 2;
        private int _dir;
        private int _houseDir;
        private RectInt _initArea;
        private RectInt _area;
        
        public RoadBuildArea(int x, int y, int length, int width, int roadDir, int houseDir)
        {
            if (roadDir == 0)
            {
                _area = new RectInt(x, y, length, width);
                _initArea = new RectInt(x, y, length, width);
            }
            else if (roadDir == 1)
            {
                _area = new RectInt(x, y, width, length);
                _initArea = new RectInt(x, y, width, length);
            }
            else
            {
                // For any other direction both rectangles stay zero-sized.
                Debug.LogError("wrong dir RoadBuildArea");
            }
            _dir = roadDir;
            _houseDir = houseDir;
        }

        /// <summary>
        /// Usable length along the street after reserving the gap; a run of 10 gives 8, and runs
        /// shorter than 2 give a negative value.
        /// </summary>
        public int getFreeWidth()
        {
            return (_dir == 0 ? _area.width : _area.height) - DISTANCE_BETWEEN_HOUSES;
        }

        /// <summary>
        /// Setting xMin or yMin keeps the far end fixed, so the width or height shrinks by the same
        /// amount.
        /// </summary>
        public void removeAtBegin(int remWidth)
        {
            remWidth += DISTANCE_BETWEEN_HOUSES;
            if (_dir == 0)
            {
                _area.xMin += remWidth;
            } else
            {
                _area.yMin += remWidth;
            }
        }

        public bool isFits(BuildingInfo info)
        {
            return getFreeWidth() >= info.size.x ;
        }

        /// <summary>
        /// Places the house after the gap and aligns its depth to one edge of the strip. Fronts 5
        /// and 3 push it to the far edge (area end minus size.y), and other fronts to the near
        /// edge. E.g. a strip at y 0 with height 4, house depth 3 and front 5 gives y = 1. The area
        /// then loses size.x plus the gap.
        /// </summary>
        public Vector2Int spliceAndGetBuildPos(BuildingInfo info)
        {
            int x = 0;
            int y = 0;
            if (_dir == 0)
            {
                x = _area.x + DISTANCE_BETWEEN_HOUSES;
                if (_houseDir == 5)
                {
                    y = _area.y + _area.height - info.size.y;
                }
                else
                {
                    y = _area.y;
                }
            } else
            {
                y = _area.y + DISTANCE_BETWEEN_HOUSES;
                if (_houseDir == 3)
                {
                    x = _area.x + _area.width - info.size.y;
                } else
                {
                    x = _area.x;
                }
            }
            removeAtBegin(info.size.x);

            return new Vector2Int(x, y);
        }

        public int getHouseFrontDirection()
        {
            return _houseDir;
        }

        /// <summary>
        /// Draws the original strip, not the trimmed one, as a yellow wire box slightly smaller
        /// than the strip.
        /// </summary>
        public void visualize(City city)
        {
            //To fix strange offset subtract 0.5f
            Vector2 coord = city.getCellWorldCoordAt(_initArea.x, _initArea.y);
            Gizmos.color = Color.yellow;
            float x1 = coord.x - 0.5f + (_initArea.width / 2f);
            float y1 = coord.y - 0.5f + (_initArea.height / 2f);
            Gizmos.DrawWireCube(new Vector3(x1, 0, y1), new Vector3(_initArea.width - 0.03f, 0.55f, _initArea.height - 0.03f));
        }
    }

}
