/*
 * Turns a rectangle of a shared height map into mesh data for one terrain chunk, in one of two
 * layouts. Smoothed mode builds a shared vertex grid with indexed triangles. Discrete mode gives
 * each quad six unshared points, so recalculated normals come out flat per face, and it can jitter
 * interior points. Static state links calls: the random source and the bounds height store are
 * created on the first call from that call's seed, map and chunk size, and then kept. Heights at
 * points the store marks as bounds are saved once and reused by later chunks. clean drops the
 * caches and the store but keeps the random source.
 */
using System;
using UnityEngine;
using worldGenerator.terrain.mapGenerator;
using worldGenerator.terrain.mesh.data;

namespace worldGenerator.terrain.mesh
{
    public static class MeshGenerator
    {
        private static Vector3[] VERTEX_CACHE;
        private static Vector2[] UVS_CACHE;

        private static ChunkBoundsHeightData BOUNDS_HEIGHT_DATA = null;
        private static System.Random RANDOM = null;

        public static MeshData GenerateMeshChunk(MapData mapData, int xOffset, int yOffset, int chunkWidth, int chunkHeight, MeshSettings meshSettings, int seed)
        {
            if (BOUNDS_HEIGHT_DATA == null) BOUNDS_HEIGHT_DATA = new ChunkBoundsHeightData(mapData, chunkWidth, chunkHeight);

            if (RANDOM == null) RANDOM = new System.Random(seed);

            int mapSizeX = mapData.width + 1;
            int mapSizeY = mapData.height + 1;
            float[,] heightMap = mapData.heightMap;

            // Sampling step: 0 takes every point, otherwise twice the setting, so LOD 3 steps 6
            // points. vx counts vertices per row: a chunk width of 240 at step 4 gives 61.
            int levelOfDetail = meshSettings.LevelOfDetail == 0 ? 1 : meshSettings.LevelOfDetail * 2;

            MeshData meshData; 

            int vx = chunkWidth / levelOfDetail + 1;
            int index = 0;

            if (meshSettings.Smoothing)
            {
                SmoothedMeshData smoothedMeshData = new SmoothedMeshData((chunkWidth / levelOfDetail), (chunkHeight / levelOfDetail));

                // Vertices are stored row by row, so index + vx is the same column in the next
                // row.
                for (int y = 0; y <= chunkHeight; y += levelOfDetail)
                {
                    int yGlobal = yOffset + y;

                    for (int x = 0; x <= chunkWidth; x += levelOfDetail){
                        int xGlobal = xOffset + x;

                        float localHeight = heightMap[xGlobal, yGlobal];

                        // When FlatteringBoundary is above 0, the curve value is replaced by the
                        // raw height raised to at least the boundary. Subtracting the boundary
                        // below then puts flattened ground at 0. With boundary 0.3, raw 0.2 maps
                        // to 0 and raw 0.8 to 0.5 times HeightMultiplier.
                        if (meshSettings.MeshHeightCurve != null) localHeight = meshSettings.MeshHeightCurve.Evaluate(heightMap[xGlobal, yGlobal]);
                        if (meshSettings.FlatteringBoundary > 0f) localHeight = Mathf.Max(heightMap[xGlobal, yGlobal], meshSettings.FlatteringBoundary);

                        smoothedMeshData.vertices[index] = new Vector3(x, (localHeight - meshSettings.FlatteringBoundary) * meshSettings.HeightMultiplier, y);

                        // UVs are the global point position as a fraction of the map's point
                        // count: point 50 of 101 gives about 0.495.
                        float xGl = getGLPos(xGlobal, mapSizeX);
                        float yGl = getGLPos(yGlobal, mapSizeY);

                        smoothedMeshData.uvs[index] = new Vector2(xGl, yGl);

                        // The last row and column only close quads that start before them, so they
                        // add no triangles of their own.
                        if ((x < chunkWidth && y < chunkHeight))
                        {
                            smoothedMeshData.addTriangle(index + vx, index + vx + 1, index);
                            smoothedMeshData.addTriangle(index + 1, index, index + vx + 1);
                        }

                        ++index;
                    }
                }

                meshData = smoothedMeshData;
            }
            else
            {
                // The cache holds enough slots for step 1 and only ever grows, so it is reused
                // across chunks.
                initCache((chunkWidth + 1) * (chunkHeight + 1));

                DiscretteMeshData discretteMeshData = new DiscretteMeshData((chunkWidth / levelOfDetail), (chunkHeight / levelOfDetail));

                for (int y = 0; y <= chunkHeight; y += levelOfDetail){
                    for (int x = 0; x <= chunkWidth; x += levelOfDetail){
                        float _x = x;
                        float _y = y;

                        // Only interior points move, so chunk edges stay on whole grid positions.
                        // Each axis moves by up to XYRandomizationMax either way, plus up to (step
                        // - 1) * SimplificationRandomization. Step 4 with 0.5 adds up to 1.5 more,
                        // and at step 1 that extra is 0.
                        if (meshSettings.XYRandomization && x > 0 && x < chunkWidth && y > 0 && y < chunkHeight)
                        {
                            _x += (float)RANDOM.NextDouble() * meshSettings.XYRandomizationMax * 2f - meshSettings.XYRandomizationMax;
                            _y += (float)RANDOM.NextDouble() * meshSettings.XYRandomizationMax * 2f - meshSettings.XYRandomizationMax;

                            if (levelOfDetail > 0)
                            {
                                float _c = (levelOfDetail - 1) * meshSettings.SimplificationRandomization;
                                _x += (float)RANDOM.NextDouble() * _c * 2f - _c;
                                _y += (float)RANDOM.NextDouble() * _c * 2f - _c;
                            }
                        }

                        // With CanUseNeighbourVert, the height is read at the jittered position
                        // rounded to a whole point; otherwise it is read at the point's own grid
                        // position.
                        int xGlobal = meshSettings.CanUseNeighbourVert ? Mathf.RoundToInt(xOffset + _x) : xOffset + x;
                        int yGlobal = meshSettings.CanUseNeighbourVert ? Mathf.RoundToInt(yOffset + _y) : yOffset + y;

                        bool onBounds = BOUNDS_HEIGHT_DATA.isOnBoundsCoord(xGlobal, yGlobal);

                        float localHeight;

                        // A bounds point already stored by an earlier chunk or point reuses that
                        // height, random offsets included.
                        if (onBounds && BOUNDS_HEIGHT_DATA.haveCalculatedHeightAt(xGlobal, yGlobal))
                        {
                            localHeight = BOUNDS_HEIGHT_DATA.getHeightAt(xGlobal, yGlobal);
                        }
                        else
                        {
                            localHeight = heightMap[xGlobal, yGlobal];

                            if (meshSettings.MeshHeightCurve != null) localHeight = meshSettings.MeshHeightCurve.Evaluate(heightMap[xGlobal, yGlobal]);
                            if (meshSettings.FlatteringBoundary > 0f)
                            {
                                localHeight = Mathf.Max(heightMap[xGlobal, yGlobal], meshSettings.FlatteringBoundary);
                            }

                            float _zFlatRand = 0f;

                            // Points held at exactly the flattening boundary get a random lift of
                            // up to ZFlatRandomization.
                            if(localHeight == meshSettings.FlatteringBoundary)
                            {
                                _zFlatRand = (float)RANDOM.NextDouble() * meshSettings.ZFlatRandomization;
                            }

                            localHeight = (localHeight - meshSettings.FlatteringBoundary) * meshSettings.HeightMultiplier + _zFlatRand;

                            if (onBounds)
                            {
                                BOUNDS_HEIGHT_DATA.addHeightAt(xGlobal, yGlobal, localHeight);
                            }
                        }

                        VERTEX_CACHE[index] = new Vector3(_x, localHeight, _y);

                        float xGl = getGLPos(xGlobal, mapSizeX);
                        float yGl = getGLPos(yGlobal, mapSizeY);

                        UVS_CACHE[index] = new Vector2(xGl, yGl);

                        ++index;
                    }
                }

                // Second pass: index restarts and advances once per grid point in the loop header,
                // matching the order of the first pass.
                index = 0;

                for (int y = 0; y <= chunkHeight; y += levelOfDetail)
                {
                    for (int x = 0; x <= chunkWidth; x += levelOfDetail, ++index){
                        if ((x < chunkWidth && y < chunkHeight))
                        {
                            int id00 = index + vx;
                            int id01 = index + vx + 1;
                            int id10 = index;
                            int id11 = index + 1;

                            // The two branches split the quad along different diagonals. With
                            // TrianglesSameAlign every quad uses the first; otherwise the choice
                            // alternates with index parity, and AlignShift adds x to that parity.
                            if (meshSettings.TrianglesSameAlign || ((index + ((meshSettings.AlignShift) ? x : 0)) % 2) == 0)
                            {
                                discretteMeshData.addPoint(VERTEX_CACHE[id00], UVS_CACHE[id00]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id01], UVS_CACHE[id01]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id10], UVS_CACHE[id10]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id11], UVS_CACHE[id11]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id10], UVS_CACHE[id10]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id01], UVS_CACHE[id01]);
                            }
                            else // rotate triangle
                            {
                                discretteMeshData.addPoint(VERTEX_CACHE[id00], UVS_CACHE[id00]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id01], UVS_CACHE[id01]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id11], UVS_CACHE[id11]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id00], UVS_CACHE[id00]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id11], UVS_CACHE[id11]);
                                discretteMeshData.addPoint(VERTEX_CACHE[id10], UVS_CACHE[id10]);
                            }
                        }
                    }
                }

                meshData = discretteMeshData;
            }

            return meshData;
        }

        private static float getGLPos(int offset, int size) => (float)offset / (float)size;

        private static void initCache(int verticesCount)
        {
            if (VERTEX_CACHE == null || VERTEX_CACHE.Length < verticesCount)
            {
                VERTEX_CACHE = new Vector3[verticesCount];
                UVS_CACHE = new Vector2[verticesCount];
            }
        }

        public static void clean()
        {
            VERTEX_CACHE = null;
            UVS_CACHE = null;
            BOUNDS_HEIGHT_DATA = null;
        }
    }
}
