/*
 * Keeps a fog texture with one pixel per 40-unit map square and clears pixels as tracked units
 * step onto them. init builds the cell grid and gives one texture to both the fog material and the
 * map image, so pixel edits show in both. Update stays idle until init supplies the unit list.
 * After that it opens the cells under the units and, only when a cell opened for the first time,
 * softens the edges and uploads the texture once.
 */
using UnityEngine;
using UnityEngine.UI;
using worldGenerator;

namespace world.map
{
    public class FogOfWarManager : MonoBehaviour
    {
        private readonly float _cellSize = 40f;

        public Material _mapFogMaterial;
        public RawImage _fogMapImage;

        private CellData[,] _cells;
        private System.Collections.Generic.List<UnitView> _cowboys;

        private Texture2D _texture;

        private int _numCellsX;
        private int _numCellsY;

        public void init(WorldSettings worldSettings, System.Collections.Generic.List<UnitView> cowboys)
        {
            // The +1 covers the remainder of the division, e.g. a 960-wide map gives 960 / 40 + 1
            // = 25 columns.
            _numCellsX = (int) (worldSettings.MapWidth / _cellSize) + 1;
            _numCellsY = (int) (worldSettings.MapHeight / _cellSize) + 1;
            _cells = new CellData[_numCellsX, _numCellsY];
            _cowboys = cowboys;

            var colorMap = new Color[_numCellsX * _numCellsY];
            for (var x = 0; x < _numCellsX; x++)
            {
                for (var y = 0; y < _numCellsY; y++)
                {
                    colorMap[y * _numCellsX + x] = new Color(0, 0, 0, 1);
                }
            }

            _texture = TextureGenerator.TextureFromColorMap(colorMap, _numCellsX, _numCellsY);
            _mapFogMaterial.SetTexture("_MainTex", _texture);
            _fogMapImage.texture = _texture;
        }

        private void Update()
        {
            if (_cowboys is null)
            {
                return;
            }

            var needApply = false;
            foreach (var unit in _cowboys)
            {
                Transform transform = unit.transform;
                // Truncating world x and z by the cell size gives the cell, e.g. x = 130 falls in
                // column 3.
                var i = (int) (transform.position.x / _cellSize);
                var j = (int) (transform.position.z / _cellSize);
                // Called on the array element itself, so the flag change sticks; on a local copy
                // of the struct it would be lost.
                if (_cells[i, j].isOpening())
                {
                    _texture.SetPixel(i, j, new Color(0, 0, 0, 0));
                    needApply = true;
                }
            }

            if (needApply)
            {
                smoothTexture();
                _texture.Apply();
            }
        }

        /// <summary>
        /// Rescans the cells and gives each closed neighbour of an open cell half alpha, a soft
        /// rim; the loops skip the border so the ±1 neighbour lookups stay inside the array.
        /// </summary>
        private void smoothTexture()
        {
            for (var i = 1; i < _numCellsX - 1; i++)
            {
                for (var j = 1; j < _numCellsY - 1; j++)
                {
                    if (!_cells[i, j].isOpen)
                    {
                        continue;
                    }

                    _texture.SetPixel(i, j, new Color(0, 0, 0, 0));
                    trySetA(i + 1, j);
                    trySetA(i - 1, j);
                    trySetA(i, j + 1);
                    trySetA(i, j - 1);
                }
            }
        }

        private void trySetA(int i, int j)
        {
            if (_cells[i, j].isOpen)
            {
                return;
            }

            _texture.SetPixel(i, j, new Color(0, 0, 0, 0.5f));
        }

        private struct CellData
        {
            public bool isOpen;

            /// <summary>
            /// Returns true only on the first call for a cell, so each cell is cleared once.
            /// </summary>
            public bool isOpening()
            {
                if (isOpen)
                {
                    return false;
                }

                isOpen = true;
                return true;
            }
        }
    }
}
