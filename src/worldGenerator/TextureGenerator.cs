using UnityEngine;
using worldGenerator.terrain.mapGenerator;

namespace worldGenerator
{
    /// <summary>
    /// Readable point-filtered textures from colour and height maps; colour maps are row-major
    /// (y * width + x).
    /// </summary>
    public static class TextureGenerator
    {
        public static Texture2D TextureFromColorMap(Color[] colorMap, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            texture.SetPixels(colorMap);
            texture.Apply();
            return texture;
        }

        /// <summary>
        /// Greyscale, black at height 0 and white at 1, over all width + 1 by height + 1 points.
        /// </summary>
        public static Texture2D TextureFromHeightMap(MapData mapData)
        {
            float[,] heightMap = mapData.heightMap;
            int width = heightMap.GetLength(0);
            int height = heightMap.GetLength(1);

            Color[] colorMap = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    colorMap[y * width + x] = Color.Lerp(Color.black, Color.white, heightMap[x, y]);
                }
            }

            return TextureFromColorMap(colorMap, width, height);
        }
    }
}
