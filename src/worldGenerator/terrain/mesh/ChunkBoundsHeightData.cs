/*
 * Stores heights only for vertices on the internal lines where chunks meet, in one flat array
 * whose entries start at float.MinValue to mean not yet calculated. haveCalculatedHeightAt checks
 * that a point lies on such a line before indexing. addHeightAt and getHeightAt do no such check,
 * so they need boundary coordinates.
 */
using worldGenerator.terrain.mapGenerator;

namespace worldGenerator.terrain.mesh
{
    public class ChunkBoundsHeightData
    {
        private int dataWidth;
        private int dataHeight;
        private int chunkWidth;
        private int chunkHeight;
        private int verticalDataOffset;

        private float[] _heightMap;

        public ChunkBoundsHeightData(MapData data, int chunkWidth, int chunkHeight)
        {
            dataWidth = data.width;
            dataHeight = data.height;
            this.chunkWidth = chunkWidth;
            this.chunkHeight = chunkHeight;

            // Internal lines only: a 288-wide map with 96-wide chunks has lines at x 96 and 192,
            // so 2.
            var numBoundLinesX = (dataWidth / chunkWidth) - 1;
            var numBoundLinesY = (dataHeight / chunkHeight) - 1;

            // Horizontal lines come first (numBoundLinesY * dataWidth entries); vertical lines start
            // at verticalDataOffset.
            var arraySize = numBoundLinesX * dataHeight + numBoundLinesY * dataWidth;
            verticalDataOffset = numBoundLinesY * dataWidth;


            _heightMap = new float[arraySize];
            for (var i = 0; i < arraySize; i++)
            {
                _heightMap[i] = float.MinValue;
            }
        }

        public void addHeightAt(int x, int y, float height)
        {
            _heightMap[getArrayIndexAt(x, y)] = height;
        }

        public float getHeightAt(int x, int y)
        {
            return _heightMap[getArrayIndexAt(x, y)];
        }

        public bool haveCalculatedHeightAt(int x, int y)
        {
            if (!isOnBoundsCoord(x, y))
            {
                return false;
            }

            // A stored height equal to float.MinValue would read as not calculated.
            bool invalidPoint = _heightMap[getArrayIndexAt(x, y)] == float.MinValue;
            return !invalidPoint;
        }

        private int getArrayIndexAt(int x, int y)
        {
            // A point on both kinds of line, such as (96,96), is filed under the vertical line. In
            // the 288 example, (192,50) maps to 50 + 288 · 1 + 576 = 914 and (50,96) maps to 50.
            var xOnBounds = x % chunkWidth == 0;

            var coordOffset = xOnBounds ? y : x;
            var outerCoord = (xOnBounds ? x / chunkWidth : y / chunkHeight) - 1;
            var width = xOnBounds ? dataHeight : dataWidth;
            var offsetIfBack = xOnBounds ? verticalDataOffset : 0;
            return coordOffset + width * outerCoord + offsetIfBack;
        }

        public bool isOnBoundsCoord(int x, int y)
        {
            // The outer map edges are not chunk seams.
            if (x == 0 || y == 0 || x == dataWidth || y == dataHeight)
            {
                return false;
            }

            var haveYBound = x % chunkWidth == 0;
            var haveXBound = y % chunkHeight == 0;
            return haveXBound || haveYBound ? true : false;
        }
    }
}
