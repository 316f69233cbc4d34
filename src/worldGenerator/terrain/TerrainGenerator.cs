/*
 * Builds or rebuilds the WorldTerrain from map data. It reuses the GameObject named Terrain,
 * clearing its chunks, or creates one. It then walks the map in CHUNK_SIZE squares and skips
 * squares wholly outside a round world. For each kept square it generates a mesh, places a
 * TerrainChunk under Terrain and registers it. MeshGenerator.clean runs once after all chunks and
 * the total mesh size is logged. The normal helpers average normals across a seam between
 * neighbouring chunks.
 */
using UnityEngine;
using worldGenerator.terrain.mesh;
using worldGenerator.terrain.mesh.data;
using worldGenerator.terrain.mapGenerator;

namespace worldGenerator.terrain
{
    public class TerrainGenerator
    {
        private const string TERRAIN_GO_NAME = "Terrain";

        public WorldTerrain generateTerrain(MapData mapData, MeshSettings meshSettings, WorldSettings worldSettings)
        {
            // Integer division: a width not divisible by CHUNK_SIZE leaves its remainder without
            // chunks, which WorldSettings.OnValidate avoids.
            var numChunksX = mapData.width / WorldGenerator.CHUNK_SIZE;
            var numChunksY = mapData.height / WorldGenerator.CHUNK_SIZE;
            
            var terrainGo = GameObject.Find(TERRAIN_GO_NAME);
            WorldTerrain terrain;
            
            if (terrainGo == null)
            {
                terrainGo = new GameObject(TERRAIN_GO_NAME);
                terrain = terrainGo.AddComponent<WorldTerrain>();
            }
            else
            {
                terrain = terrainGo.GetComponent<WorldTerrain>();
                terrain.clear();
            }

            long summarySize = 0;
            // The circle centre; the radius is half the map width.
            var centerX = mapData.width / 2;
            var centerY = mapData.height / 2;
            var r = centerX;
            for (var chunkNumX = 0; chunkNumX < numChunksX; chunkNumX++)
            {
                var chunkX = WorldGenerator.CHUNK_SIZE * chunkNumX;
                for (var chunkNumY = 0; chunkNumY < numChunksY; chunkNumY++)
                {
                    var chunkY = WorldGenerator.CHUNK_SIZE * chunkNumY;
                    // A chunk is dropped only when all four corners are outside the circle: for a
                    // 960 map (centre 480, r 480), chunk (0,0) has its nearest corner (96,96) at
                    // 384² + 384² = 294912 > 230400.
                    if (worldSettings.IsRoundWorld &&
                        !isPointInCircle(centerX, centerY, r, chunkX, chunkY) &&
                        !isPointInCircle(centerX, centerY, r, chunkX + WorldGenerator.CHUNK_SIZE, chunkY) &&
                        !isPointInCircle(centerX, centerY, r, chunkX, chunkY + WorldGenerator.CHUNK_SIZE) &&
                        !isPointInCircle(centerX, centerY, r, chunkX + WorldGenerator.CHUNK_SIZE,
                            chunkY + WorldGenerator.CHUNK_SIZE))
                    {
                        continue;
                    }

                    var chunk = new TerrainChunk(new Vector2Int(chunkNumX, chunkNumY), WorldGenerator.CHUNK_SIZE,
                        meshSettings.Material);
                    var chunkMeshData = MeshGenerator.GenerateMeshChunk(mapData, chunkX, chunkY,
                        WorldGenerator.CHUNK_SIZE, WorldGenerator.CHUNK_SIZE, meshSettings, worldSettings.Seed);
                    // Sums mesh sizes only for the log below.
                    summarySize += chunkMeshData.getSizeInBytes();

                    chunk.initAndPlace(terrainGo.transform, chunkMeshData);
                    terrain.addChunk(chunk);
                }
            }

            // Called once, after every chunk's mesh is generated.
            MeshGenerator.clean();

            Debug.Log("allMeshes size = " + summarySize);
            return terrain;
        }

        /// <summary>
        /// Stitches a chunk only to its neighbours at y - 1 and x - 1; either may be missing, as
        /// getChunkByGridPos then returns null.
        /// </summary>
        private void fixBoundsNormals(WorldTerrain terrain, TerrainChunk chunk)
        {
            var chunkGridPos = chunk.positionInGrid;
            var normals = chunk.meshData.getMesh().normals;
            var belowChunk = terrain.getChunkByGridPos(chunkGridPos.x, chunkGridPos.y - 1);
            if (belowChunk != null)
            {
                var belowNormals = belowChunk.meshData.getMesh().normals;
                fixYStride(belowNormals, normals, chunk.meshData.width, chunk.meshData.height);
                // Mesh.normals returns a copy, so the edited arrays must be assigned back to both
                // meshes.
                chunk.meshData.getMesh().normals = normals;
                belowChunk.meshData.getMesh().normals = belowNormals;
            }

            var leftChunk = terrain.getChunkByGridPos(chunkGridPos.x - 1, chunkGridPos.y);
            if (leftChunk != null)
            {
                var leftNormals = leftChunk.meshData.getMesh().normals;
                fixXStride(leftNormals, normals, chunk.meshData.width, chunk.meshData.height);
                chunk.meshData.getMesh().normals = normals;
                leftChunk.meshData.getMesh().normals = leftNormals;
            }
        }

        /// <summary>
        /// Averages the left chunk's column width - 1 with the right chunk's column 1 and writes
        /// the normalized sum into the seam columns (width on the left, 0 on the right), so both
        /// sides shade the seam alike; the row stride is height + 1.
        /// </summary>
        private void fixXStride(Vector3[] leftNormals, Vector3[] rightNormals, int width, int height)
        {
            var widthStep = height + 1;
            var leftX = width - 1;
            var rightX = width;
            var leftGhostX = 1;
            var rightGhostX = 0;
            for (var y = 0; y <= height; y++)
            {
                var normal = (leftNormals[leftX + widthStep * y] + rightNormals[leftGhostX + widthStep * y]).normalized;
                var leftGhostXCoord = rightX + widthStep * y;
                var rightGhostXCoord = rightGhostX + widthStep * y;
                leftNormals[leftGhostXCoord] = normal;
                rightNormals[rightGhostXCoord] = normal;
            }
        }

        /// <summary>
        /// Works like fixXStride across a horizontal seam: row height - 1 of the chunk at y - 1 and
        /// row 1 of the current chunk are averaged into row height of the first and row 0 of the
        /// second.
        /// </summary>
        private void fixYStride(Vector3[] prevNormals, Vector3[] normals, int width, int height)
        {
            var widthStep = width + 1;
            var topY = height - 1;
            var bottomY = height;
            var topGhostY = 1;
            var bottomGhostY = 0;
            for (var x = 0; x <= width; x++)
            {
                var bottomGhost = x + widthStep * bottomY;
                var topGhost = x + widthStep * bottomGhostY;
                var normal = (prevNormals[x + widthStep * topY] + normals[x + widthStep * topGhostY]).normalized;
                prevNormals[bottomGhost] = normal;
                normals[topGhost] = normal;
            }
        }

        private static bool isPointInCircle(int x0, int y0, int r, int pX, int pY)
        {
            float dX = (x0 - pX);
            float dY = (y0 - pY);
            return ((dX * dX + dY * dY) <= (r * r));
        }
    }
}
