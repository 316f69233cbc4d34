using core.common.map.chunk;
using UnityEngine;
using worldGenerator;

namespace map
{
    /// <summary>
    /// The world's visual chunk manager: terrain chunks and nature objects pushed here are shown
    /// while they lie in the ground area the camera sees and hidden otherwise. Nothing is tested
    /// until the camera is set.
    /// </summary>
    public class WorldMap : IContainChunkManager
    {
        /// <summary>
        /// Two terrain chunks wide, since the chunk manager rejects members as large as its chunks.
        /// </summary>
        private const int VISUAL_CHUNK_SIZE = WorldGenerator.CHUNK_SIZE * 2;

        private ChunkManager _chunkManager = new ChunkManager(ChunkManagerID.VISUAL);
        private Camera _camera;
        private Rect _visibleRect;

        public void Init(WorldSettings settings)
        {
            _chunkManager.init(settings.MapWidth, settings.MapHeight, VISUAL_CHUNK_SIZE, VISUAL_CHUNK_SIZE);
        }

        public void addUnitToChunkManager(IChunkMember member)
        {
            _chunkManager.push(member);
        }

        public void Update()
        {
            if (_camera == null)
            {
                return;
            }

            _visibleRect = getVisibleGroundRect();
            // The chunk manager takes the parent offset, the negated top-left of the view.
            _chunkManager.performCheck(-(int) _visibleRect.x, -(int) _visibleRect.y,
                (int) Mathf.Ceil(_visibleRect.width), (int) Mathf.Ceil(_visibleRect.height));
        }

        /// <summary>
        /// The map rectangle (x, z) around the points where the rays through the screen corners
        /// meet the ground; a ray that misses it ends at the far clip plane.
        /// </summary>
        private Rect getVisibleGroundRect()
        {
            Plane ground = new Plane(Vector3.up, Vector3.zero);
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            Vector3[] corners =
            {
                new Vector3(0, 0), new Vector3(_camera.pixelWidth, 0),
                new Vector3(0, _camera.pixelHeight), new Vector3(_camera.pixelWidth, _camera.pixelHeight)
            };
            foreach (Vector3 corner in corners)
            {
                Ray ray = _camera.ScreenPointToRay(corner);
                float enter;
                if (!ground.Raycast(ray, out enter) || enter > _camera.farClipPlane)
                {
                    enter = _camera.farClipPlane;
                }

                Vector3 point = ray.GetPoint(enter);
                minX = Mathf.Min(minX, point.x);
                maxX = Mathf.Max(maxX, point.x);
                minY = Mathf.Min(minY, point.z);
                maxY = Mathf.Max(maxY, point.z);
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public void drawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(new Vector3(_visibleRect.center.x, 0, _visibleRect.center.y),
                new Vector3(_visibleRect.width, 0, _visibleRect.height));
        }

        public Camera Camera
        {
            set => _camera = value;
        }
    }
}
