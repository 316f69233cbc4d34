using UnityEngine;

namespace worldGenerator.terrain.mapGenerator
{
    /// <summary>
    /// Octaves of Perlin noise over the map's (MapWidth + 1) x (MapHeight + 1) points. init fixes
    /// the octave offsets from the seed, so every slice read by the worker threads samples the same
    /// noise and the same seed gives the same map.
    /// </summary>
    public static class Noise
    {
        private static Vector2[] _octaveOffsets;

        public static void init(WorldSettings settings)
        {
            System.Random prng = new System.Random(settings.Seed);
            Vector2[] octaveOffsets = new Vector2[settings.Octaves];
            for (int i = 0; i < settings.Octaves; i++)
            {
                float offsetX = prng.Next(-10000, 10000) + settings.Offset.x;
                float offsetY = prng.Next(-10000, 10000) + settings.Offset.y;
                octaveOffsets[i] = new Vector2(offsetX, offsetY);
            }

            _octaveOffsets = octaveOffsets;
        }

        /// <summary>
        /// Raw (not normalized) heights of sizeX x sizeY points starting at the global point
        /// (xOffset, yOffset). The scale zooms about the map centre.
        /// </summary>
        public static float[,] generateNoiseSlice(int xOffset, int yOffset, int sizeX, int sizeY, WorldSettings settings)
        {
            float[,] slice = new float[sizeX, sizeY];
            float scale = settings.NoiseScale <= 0 ? 0.0001f : settings.NoiseScale;
            float halfWidth = (settings.MapWidth + 1) / 2f;
            float halfHeight = (settings.MapHeight + 1) / 2f;

            for (int y = 0; y < sizeY; y++)
            {
                for (int x = 0; x < sizeX; x++)
                {
                    float amplitude = 1;
                    float frequency = 1;
                    float noiseHeight = 0;

                    for (int i = 0; i < _octaveOffsets.Length; i++)
                    {
                        float sampleX = (xOffset + x - halfWidth) / scale * frequency + _octaveOffsets[i].x;
                        float sampleY = (yOffset + y - halfHeight) / scale * frequency + _octaveOffsets[i].y;

                        float perlinValue = Mathf.PerlinNoise(sampleX, sampleY) * 2 - 1;
                        noiseHeight += perlinValue * amplitude;

                        amplitude *= settings.Persistance;
                        frequency *= settings.Lacunarity;
                    }

                    slice[x, y] = noiseHeight;
                }
            }

            return slice;
        }

        /// <summary>
        /// Rescales the whole map to 0..1 in place and returns it.
        /// </summary>
        public static float[,] normalize(float[,] map)
        {
            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (float height in map)
            {
                if (height < min) min = height;
                if (height > max) max = height;
            }

            for (int x = 0; x < map.GetLength(0); x++)
            {
                for (int y = 0; y < map.GetLength(1); y++)
                {
                    map[x, y] = Mathf.InverseLerp(min, max, map[x, y]);
                }
            }

            return map;
        }

        public static float[,] generateNoiseMap(WorldSettings settings)
        {
            init(settings);
            return normalize(generateNoiseSlice(0, 0, settings.MapWidth + 1, settings.MapHeight + 1, settings));
        }
    }
}
