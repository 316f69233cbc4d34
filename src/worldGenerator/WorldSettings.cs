/*
 * Asset holding the generation parameters for one world size, plus an outposts asset passed to
 * OutpostManager. OnValidate runs in the editor when values change. It clamps octaves and
 * lacunarity and rounds map sizes up to whole chunks.
 */
using UnityEngine;
using worldGenerator.city;
using worldGenerator.terrain;

namespace worldGenerator
{
    [CreateAssetMenu(fileName = "WorldSettings", menuName = "ScriptableObjects/WorldSettings")]
    public class WorldSettings : ScriptableObject
    {
        public bool IsRoundWorld;

        public bool MultiThreadedMapGeneration;

        public int MapWidth;
        public int MapHeight;

        public WorldSize WorldSize;

        public float NoiseScale;

        public int Octaves;

        [Range(0, 1)]
        public float Persistance;
        public float Lacunarity;

        public int Seed;
        public Vector2 Offset;

        public OutpostsSettings OutpostsSettings;
        public CitiesSettings CitiesSettings;

        [Header("Terrain settings:")]
        public TerrainType[] Regions;

        [Header("Amount of objects:")]
        public WorldObjectsSettings WorldObjectsSettings;

        private void OnValidate()
        {
            // Negative octave counts are raised to 0 and lacunarity below 1 to 1.
            if (Octaves < 0)
            {
                Octaves = 0;
            }

            if (Lacunarity < 1)
            {
                Lacunarity = 1;
            }

            // Rounds up to a multiple of CHUNK_SIZE, since the terrain counts chunks by integer
            // division and would drop a remainder: 1000 % 96 = 40, so 56 is added, giving 1056,
            // which is 11 chunks.
            if (MapWidth % WorldGenerator.CHUNK_SIZE != 0)
            {
                MapWidth += WorldGenerator.CHUNK_SIZE -
                            MapWidth % WorldGenerator.CHUNK_SIZE;
            }

            if (MapHeight % WorldGenerator.CHUNK_SIZE != 0)
            {
                MapHeight += WorldGenerator.CHUNK_SIZE -
                             MapHeight % WorldGenerator.CHUNK_SIZE;
            }
        }
    }

    [CreateAssetMenu(fileName = "OutpostsSettings", menuName = "ScriptableObjects/OutpostsSettings")]
    public class OutpostsSettings : ScriptableObject
    {
        public int MinDistanceBetweenOutpost;
        public int MaxTriesToPlace;
        public GameObject Prefab;
        public int AmountOfOutpost;
    }
}
