/*
 * Bundles a height map, a color array and the map's width and height into one value. The readonly
 * fields fix which arrays are held, but the array contents can still change.
 */
using UnityEngine;

namespace worldGenerator.terrain.mapGenerator
{
    public struct MapData
    {
        public readonly float[,] heightMap;
        public readonly Color[] colorMap;
        public readonly int width;
        public readonly int height;
        
        public MapData (float[,] heightMap, Color[] colorMap, int width, int height) {
            this.heightMap = heightMap;
            this.colorMap = colorMap;
            this.width = width;
            this.height = height;
        }
    }
}
