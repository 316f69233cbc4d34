/*
 * One square terrain piece at a grid position, exposed to the scene and chunk systems through
 * ISceneObject and IChunkMember. The constructor creates an empty GameObject with a renderer, a
 * filter and ChunkData. initAndPlace must follow before the chunk is shown, supplying the mesh, a
 * matching collider, the world position and the parent.
 */
using UnityEngine;
using core.common.map.chunk;
using com.galmetia.app.common;
using worldGenerator.terrain.mesh.data;

namespace worldGenerator.terrain
{
    public class TerrainChunk : ISceneObject, IChunkMember
    {
        public Vector2 position;
        private MeshData _meshData;
        public Vector2Int positionInGrid;

        private GameObject _meshObject;
        private int _size;
        private Bounds _bounds;
        private MeshRenderer _meshRenderer;
        private MeshFilter _meshFilter;
        private ChunkData _chunkData;
        private Rect _localBounds;
        private bool _visible = true;

        public TerrainChunk(Vector2Int positionInGrid, int size, Material material)
        {
            // Grid position times size gives the chunk's corner, e.g. (2,3) with size 96 is
            // (192,288); initAndPlace maps its y to world z.
            position = positionInGrid * size;
            // _localBounds is a rect at the origin of the chunk's size, passed to the chunk data;
            // _bounds sits at the world offset.
            _localBounds = new Rect(Vector2.zero, Vector2.one * size);
            _bounds = new Bounds(position, Vector2.one * size);
            _size = size;
            this.positionInGrid = positionInGrid;
            _meshObject = new GameObject("Terrain chunk");
            _meshRenderer = _meshObject.AddComponent<MeshRenderer>();
            _meshRenderer.material = material;
            _meshFilter = _meshObject.AddComponent<MeshFilter>();
            _chunkData = new ChunkData(this);
            // Must follow the ChunkData creation, since it writes into _chunkData.
            updateBounds();
        }

        public void initAndPlace(Transform parent, MeshData meshData)
        {
            _meshData = meshData;
            Vector3 position = new Vector3(this.position.x, 0, this.position.y);
            _meshObject.transform.position = position;
            _meshObject.transform.parent = parent;
            _meshFilter.mesh = meshData.getMesh();

            var meshCollider = _meshObject.AddComponent<MeshCollider>();
            // The collider uses the same mesh that is rendered.
            meshCollider.sharedMesh = _meshFilter.mesh;
        }

        public MeshData meshData => _meshData;

        /// <summary>
        /// The scene interface reads the 2D corner and the size as doubles.
        /// </summary>
        double ISceneObject.x => position.x;
        double ISceneObject.y => position.y;
        double ISceneObject.width => _size;
        double ISceneObject.height => _size;

        bool ISceneObject.visible
        {
            get => _visible;
            set
            {
                // The flag is stored even when the GameObject is gone; otherwise activation
                // follows it.
                _visible = value;

                if (_meshObject != null)
                {
                    _meshObject.SetActive(value);
                }
            }
        }

        public void destroy()
        {
            if (_meshObject != null)
            {
                // Frees the mesh data as well as the GameObject.
                _meshData.clearMesh();
                GameObject.Destroy(_meshObject);
            }
        }

        public ChunkData getChunkData()
        {
            return _chunkData;
        }

        public void updateBounds()
        {
            _chunkData.updateBounds(_localBounds);
        }
    }
}
