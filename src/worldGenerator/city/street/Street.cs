/*
 * Describes one street as a band of cells. (x, y) is the band's corner, the length runs along x
 * for direction 0 and along y for direction 1, and width is the full band including the road.
 * bounds covers the whole band and roadBounds the road strip centred inside it; both are computed
 * once in the constructor. visualize draws both as gizmos.
 */
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.city.building;

namespace worldGenerator.city.street
{
    public class Street
    {
        private bool _isMajor;
        private int _direction;
        private int _roadWidth;
        //x - column!;
        private int _x;
        //y - row!
        private int _y;
        private int _width;
        private int _length;
        private Rect _bounds;
        private Rect _roadBounds;
        private StreetView _view;
        private List<CityBuilding> _buildings = new List<CityBuilding>();
        public Street(int x, int y, int length, int width, int roadWidth, bool isMajor, int direction
        )
        {
            _x = x;
            _y = y;
            _width = width;
            _length = length;
            _roadWidth = roadWidth;
            _direction = direction;
            _isMajor = isMajor;
            initBounds();
        }

        /// <summary>
        /// For direction 0 the band is length by width; for direction 1 it is width by length.
        /// </summary>
        private void initBounds()
        {
            int bw = _direction == 0 ? _length : _width;
            int bl = _direction == 1 ? _length : _width;
            _bounds = new Rect(x, y, bw, bl);

            int rw = _direction == 0 ? _length : _roadWidth;
            int rl = _direction == 0 ? _roadWidth : _length;
            // Centres the road with integer math: a band at y 14 with height 10 has centre 19, so
            // a road 2 cells tall starts at 18.
            int rx = (int)_bounds.center.x - rw / 2;
            int ry = (int)_bounds.center.y - rl / 2;
            _roadBounds = new Rect(rx, ry, rw, rl);
        }

        /// <summary>
        /// Draws the band in magenta for a major street or blue otherwise, then the road in gray,
        /// offset by its distance in cells from the band corner.
        /// </summary>
        public void visualize(City city)
        {
            Gizmos.color = _isMajor ? Color.magenta : Color.blue;

            //To fix strange offset subtract 0.5f
            Vector2 coord = city.getCellWorldCoordAt(_x, _y);
            int w = (int)_bounds.width;
            int l = (int)_bounds.height;
            float x1 = coord.x - 0.5f + (w / 2f);
            float y1 = coord.y - 0.5f + (l / 2f);
            Gizmos.DrawWireCube(new Vector3(x1, 0, y1), new Vector3(w, 0.55f, l));
            Gizmos.color = Color.gray;
            // The road box is drawn at roadBounds' own centre, which is half a cell off the band's
            // when the road was rounded down.
            Gizmos.DrawWireCube(new Vector3(coord.x - 0.5f + _roadBounds.center.x - _x, 0, coord.y - 0.5f + _roadBounds.center.y - _y), new Vector3(_roadBounds.width, 0.55f, _roadBounds.height));
        }
        /// <summary>
        /// isMajor can be changed after construction, unlike position and size, whose bounds are
        /// fixed in the constructor.
        /// </summary>
        public bool isMajor { get { return _isMajor; } set { _isMajor = value; } }
        public int x { get { return _x; } }
        public int y { get { return _y; } }
        public int width { get { return _width; } }
        public int length { get { return _length; } }
        public StreetView view { get { return _view; } set { _view = value; } }
        public List<CityBuilding> buildings { get { return _buildings; } }
        public Rect bounds { get { return _bounds; } }
        public Rect roadBounds { get { return _roadBounds; } }
        public int roadWidth { get { return _roadWidth; } }
        public int direction { get { return _direction; } }

        public void addBuilding(CityBuilding building)
        {
            _buildings.Add(building);
        }
    }
}
