/*
 * Mesh data in which every triangle corner is its own vertex. No vertex is shared, so recalculated
 * normals are flat per face.
 */
using UnityEngine;

namespace worldGenerator.terrain.mesh.data
{
    public class DiscretteMeshData : MeshData
    {
        private int _index;

        public DiscretteMeshData(int meshWidth, int meshHeight) : base(meshWidth, meshHeight)
        {
            // Makes room for six points per quad. The triangles array ends up as 0, 1, 2 and so
            // on, because each point indexes itself.
            int triangleCount = meshWidth * meshHeight * NUM_VERTICES_PER_QUAD;
            vertices = new Vector3[triangleCount];
            triangles = new int[triangleCount];
            uvs = new Vector2[triangleCount];
        }

        /// <summary>
        /// Writes the next slot; more calls than the constructor made room for run past the arrays
        /// and throw.
        /// </summary>
        public void addPoint(Vector3 p, Vector2 uv)
        {
            vertices[_index] = p;
            triangles[_index] = _index;
            uvs[_index] = uv;
            ++_index;
        }

        protected override void generateMesh()
        {
            _mesh = new Mesh();
            // Past 65535 vertices, e.g. over 10922 quads, 16-bit indices no longer reach them all.
            if (vertices.Length > 65535) _mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            _mesh.vertices = vertices;
            _mesh.triangles = triangles;
            _mesh.uv = uvs;
            _mesh.RecalculateNormals();
        }
    }
}
