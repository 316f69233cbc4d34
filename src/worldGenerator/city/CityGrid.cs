/*
 * Tracks which cells of a city's square grid are free for building. The grid is (2 * radius - 1)
 * cells on each side, and a cell starts free only when its half-cell circle fits inside the city
 * circle. addForbiddenArea then marks cells as taken, and isAreaFree tests whole rectangles. The
 * length queries measure the span from the first to the last free cell along a row or column, or
 * the shortest such span across a band of rows or columns.
 */
using UnityEngine;

namespace worldGenerator.city
{
    public class CityGrid
    {
        public const int CELL_SIZE = 1;
        private const float CELL_HALF_SIZE = CELL_SIZE * 0.5f;

        private bool[,] _cells;
        private int _width, _height;

        protected City _city;

        public CityGrid(City city)
        {
            _city = city;
            _cells = createCellsMap(city);
        }

        private bool[,] createCellsMap(City city)
        {
            int radius = city.radius;
            // Radius 5 gives a 9 by 9 grid. Index 4 is the center cell, which matches the radius -
            // 1 offset used for world coordinates.
            int wr = radius * 2 - 1;
            
            bool[,] map = new bool[wr, wr];
            
            for (int x = 0; x < wr; x++){
                for (int y = 0; y < wr; y++){
                    Vector2 center = city.getCellWorldCoordAt(x, y);
                    map[x, y] = isCircleInCircle(city.position.x, city.position.y, radius, center.x, center.y, CELL_HALF_SIZE);
                }
            }

            _width = _height = wr;
            return map;
        }

        /// <summary>
        /// Returns true only if every cell of the rectangle at (x, y), width by height, is free.
        /// Negative or overflowing sizes and rectangles that leave the grid are logged and count as
        /// not free. A zero width or height with an in-bounds corner checks no cell and returns
        /// true.
        /// </summary>
        public virtual bool isAreaFree(int x, int y, int width, int height)
        {
            int lengthX = width + x;
            int lengthY = height + y;

            if (lengthX < x || lengthY < y)
            {
                Debug.LogError("isAreaFree WTF!!!");
                return false;
            }
            
            if (x >= _cells.GetLength(0) || y >= _cells.GetLength(1) || x < 0 || y < 0)
            {
                Debug.LogError("wrong isAreaFree coords!!! Out of bounds");
                return false;
            }

            if (lengthX > _cells.GetLength(0) || lengthY > _cells.GetLength(1))
            {
                Debug.LogError("wrong isAreaFree size!!! Out of bounds");
                return false;
            }
            
            for (int i = x; i < lengthX; i++)
            {
                for (int j = y; j < lengthY; j++)
                {
                    if (!_cells[i, j]) return false;
                }
            }

            return true;
        }

        public Vector2 getCellWorldCoordAt(int cellX, int cellY)
        {
            int wr = _city.radius - 1;

            int x = cellX - wr;
            int y = cellY - wr;

            return new Vector2(_city.position.x + x, _city.position.y + y);
        }

       public void addForbiddenArea(UnityEngine.Rect area)
        {
            // The float rectangle is cast to int, which truncates toward zero: x 2.7 and width 3.9
            // become 2 and 3.
            addForbiddenArea((int)area.x, (int)area.y, (int)area.width, (int)area.height);
        }

        /// <summary>
        /// Marks cells as not free. Bad coordinates are only logged. An area that runs past the
        /// grid is cut at each far edge of the grid that it runs past.
        /// </summary>
        public void addForbiddenArea(int x, int y, int width, int height)
        {
            int lengthX = width + x;
            int lengthY = height + y;

            if (lengthX < x || lengthY < y)
            {
                Debug.LogError("WTF!!!");
            }

            if (x >= _cells.GetLength(0) || y >= _cells.GetLength(1) || x < 0 || y < 0)
            {
                Debug.LogError("wrong area coords!!! Out of bounds");
            }

            if (lengthX > _cells.GetLength(0) || lengthY > _cells.GetLength(1))
            {
                lengthX = Mathf.Min(lengthX, _cells.GetLength(0));
                lengthY = Mathf.Min(lengthY, _cells.GetLength(1));
                Debug.LogError("wrong area size!!! Out of bounds");
            }

            for (int i = x; i < lengthX; i++)
            {
                for (int j = y; j < lengthY; j++)
                {
                    _cells[i, j] = false;
                }
            }
        }
        
        public int getMaxHorizontalLengthWithWidthAt(int y, int width) => getMaxLengthWithWidthAt(y, width, 0);

        public int getMaxVerticalLengthWithWidthAt(int x, int width) => getMaxLengthWithWidthAt(x, width, 1);
        
        /// <summary>
        /// Takes the shortest span over width consecutive rows (direction 0) or columns (direction
        /// 1) starting at xOrY, so the result fits a band that many cells thick. A width of 0 or
        /// less checks nothing and returns 0.
        /// </summary>
        public int getMaxLengthWithWidthAt(int xOrY, int width, int direction)
        {
            int yStart = xOrY;
            int yEnd = yStart + width - 1;

            int maxLength = int.MaxValue;

            for (int y = yStart; y <= yEnd; y++)
            {
                maxLength = Mathf.Min(maxLength, getMaxLengthAt(y, direction));
            }
            
            if (maxLength == int.MaxValue) return 0;
            
            return maxLength;
        }

        public int getMaxHorizontalLengthAt(int y) => getMaxLengthAt(y, 0);

        public int getMaxVerticalLengthAt(int x) => getMaxLengthAt(x, 1);

        /// <summary>
        /// Returns the distance from the first to the last free cell along row xOrY (direction 0)
        /// or column xOrY (direction 1), counting any blocked cells between them. Free cells at 2
        /// to 6 give 5. Both directions are bounded by width, which equals height because the grid
        /// is square.
        /// </summary>
        public int getMaxLengthAt(int xOrY, int direction)
        {
            int xFrom = int.MaxValue;
            int xTo = int.MinValue;

            for (int x = width - 1; x >= 0; x--)
            {
                if (direction == 0 ? _cells[x, xOrY] : _cells[xOrY, x]){
                    xTo = x;
                    break;
                }
            }
            
            for (int x = 0; x < width; x++)
            {
                if (direction == 0 ? _cells[x, xOrY] : _cells[xOrY, x])
                {
                    xFrom = x;
                    break;
                }
            }

            return xTo - xFrom + 1;
        }

        public int width => _width;

        public int height => _height;

        public bool[,] cells => _cells;

        public bool getCellAt(int x, int y) => _cells[x, y];

        public virtual void visualize()
        {
            // Free cells draw green and blocked cells red, each slightly smaller than a cell so
            // gaps show between them.
            for (int x = 0; x < width; x++){
                for (int y = 0; y < height; y++){
                    
                    Gizmos.color = getCellAt(x, y) ? Color.green : Color.red;
                    Vector2 coord = _city.getCellWorldCoordAt(x, y);

                    Gizmos.DrawCube(new Vector3(coord.x, 0.0f, coord.y), new Vector3(0.95f, 0.5f, 0.95f));
                }
            }
        }

        /// <summary>
        /// The sum equals (d + pR)^2 with d the center distance, so this is true when the small
        /// circle lies strictly inside the big one. With r 5 and pR 0.5, a cell at distance 4 gives
        /// 20.25 &lt; 25 and is free, while one at 4.6 gives 26.01 and is not.
        /// </summary>
        private static bool isCircleInCircle(float x0, float y0, float r, float pX, float pY, float pR)
        {
            float distance = (x0 - pX) * (x0 - pX) + (y0 - pY) * (y0 - pY);
            return distance + 2 * Mathf.Sqrt(distance) * pR + pR * pR < r * r;
        }
    }
}
