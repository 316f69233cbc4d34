/*
 * Turns the raw height map into a flattened copy and a list of points whose flattened height is
 * exactly zero, which placement code draws from. Each point of the (width+1) by (height+1) grid is
 * zeroed if it lies outside a round world's circle. Otherwise it is reshaped by the optional
 * height curve and lowered by the flattening boundary.
 */
using System.Collections.Generic;
using UnityEngine;
using worldGenerator.terrain;
using worldGenerator.terrain.mapGenerator;
using worldGenerator.terrain.mesh;

namespace worldGenerator
{
    public class FlatMapContainer
    {
        private float[,] _flatteredMap;
        private List<Vector2Int> _flatPoints;
        private bool _roundWorld;
        
        private int _width;
        private int _height;

        public FlatMapContainer(MapData mapData, MeshSettings meshSettings, bool isRound)
        {
            _roundWorld = isRound;
            var rawMap = mapData.heightMap;
            _width = mapData.width;
            _height = mapData.height;
            _flatteredMap = new float[_width + 1, _height + 1];
            _flatPoints = new List<Vector2Int>(mapData.heightMap.Length / 2);
            var centerX = _width / 2;
            var centerY = _height / 2;
            // The circle radius is half the width, so the circle reaches the left and right edges.
            var circleR = centerX;
            for (var x = 0; x <= _width; x++)
            for (var y = 0; y <= _height; y++)
            {
                if (_roundWorld && !isPointInCircle(centerX, centerY, circleR, x, y))
                {
                    _flatteredMap[x, y] = 0;
                    // Points outside the circle are stored as 0 but are not added to the flat
                    // list.
                    continue;
                }

                var h = rawMap[x, y];
                if (meshSettings.MeshHeightCurve != null)
                {
                    h = meshSettings.MeshHeightCurve.Evaluate(rawMap[x, y]);
                }

                if (meshSettings.FlatteringBoundary > 0)
                {
                    // Reads the raw height, so anything at or below the boundary becomes 0: with
                    // boundary 0.3, raw 0.2 gives 0 and raw 0.5 gives 0.2.
                    h = Mathf.Max(rawMap[x, y], meshSettings.FlatteringBoundary);
                    h = h - meshSettings.FlatteringBoundary;
                }

                if (h == 0)
                {
                    _flatPoints.Add(new Vector2Int(x, y));
                }

                _flatteredMap[x, y] = h;
            }
        }

        public int width => _width;
        public int height => _height;
        public float[,] flatteredMap => _flatteredMap;
        public List<Vector2Int> flatPoints => _flatPoints;

        public int flatPointsCount()
        {
            return _flatPoints.Count;
        }

        private static bool isPointInCircle(int x0, int y0, int r, int pX, int pY)
        {
            float dX = (x0 - pX);
            float dY = (y0 - pY);
            return (dX * dX + dY * dY) <= (r * r);
        }
    }
}
