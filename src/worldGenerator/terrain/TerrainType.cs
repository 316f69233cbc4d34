/*
 * Asset naming one terrain band with its height value and display colour.
 */
using UnityEngine;

namespace worldGenerator.terrain
{
    [CreateAssetMenu(fileName = "TerrainType", menuName = "ScriptableObjects/TerrainType")]
    public class TerrainType : ScriptableObject
    {
        public string terrainName;
        public float height;
        public Color color;
    }
}
