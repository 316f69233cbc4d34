/*
 * Holds the chunks of the current terrain, indexed by grid cell and by world corner position;
 * addChunk fills both, and Dictionary.Add throws on a repeated key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace worldGenerator.terrain
{
    public class WorldTerrain : MonoBehaviour
    {
        private int _numChunksX;
        private int _numChunksY;
        private Dictionary<Vector2, TerrainChunk> _chunksByWorldPos = new Dictionary<Vector2, TerrainChunk>();
        private Dictionary<Vector2Int, TerrainChunk> _chunksByGridPos = new Dictionary<Vector2Int, TerrainChunk>();

        public Dictionary<Vector2Int, TerrainChunk> chunksByGridPos => _chunksByGridPos;

        public void addChunk(TerrainChunk terrainChunk)
        {
            _chunksByGridPos.Add(terrainChunk.positionInGrid, terrainChunk);
            _chunksByWorldPos.Add(terrainChunk.position, terrainChunk);
        }

        public void clear()
        {
            foreach (TerrainChunk chunk in _chunksByGridPos.Values)
            {
                chunk.destroy();
            }

            // Children are destroyed immediately and in reverse, so the indices still ahead stay
            // valid as each child is removed.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            // Fresh dictionaries replace the old ones, so later adds don't collide with destroyed
            // chunks.
            _chunksByGridPos = new Dictionary<Vector2Int, TerrainChunk>();
            _chunksByWorldPos = new Dictionary<Vector2, TerrainChunk>();
        }

        public TerrainChunk getChunkByGridPos(int x, int y)
        {
            Vector2Int gridPoint = new Vector2Int(x, y);
            if (_chunksByGridPos.ContainsKey(gridPoint))
            {
                return _chunksByGridPos[gridPoint];
            }

            // Missing neighbours, such as cells skipped outside a round world, come back as null.
            return null;
        }
    }
}
