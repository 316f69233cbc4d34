/*
 * Base holder for a mesh's vertex, triangle and UV arrays, which are turned into a Unity Mesh on
 * demand. getMesh builds the mesh on the first call, then drops the arrays so only the Mesh stays
 * in memory, and returns that same Mesh afterwards. getSizeInBytes reads the arrays, so it only
 * works before that first getMesh.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace worldGenerator.terrain.mesh.data
{
    public class MeshData
    {
        protected const int NUM_VERTICES_PER_QUAD = 6;

        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uvs;

        protected Mesh _mesh;
        protected int _width;
        protected int _height;

        public MeshData(int meshWidth, int meshHeight)
        {
            _width = meshWidth;
            _height = meshHeight;
        }

        protected virtual void generateMesh()
        {
            _mesh = new Mesh();
            _mesh.vertices = vertices;
            _mesh.triangles = triangles;
            _mesh.uv = uvs;
            _mesh.RecalculateNormals();
        }

        public Mesh getMesh()
        {
            if (_mesh != null)
            {
                return _mesh;
            }

            generateMesh();
            vertices = null;
            triangles = null;
            uvs = null;
            return _mesh;
        }

        /// <summary>
        /// Vector3 is 12 bytes, int 4 and Vector2 8, so 100 vertices, 600 indices and 100 UVs give
        /// 1200 + 2400 + 800 = 4400.
        /// </summary>
        public int getSizeInBytes()
        {
            return (Marshal.SizeOf(Vector3.one) * vertices.Length + triangles.Length * sizeof(int) + uvs.Length * Marshal.SizeOf(Vector2.one));
        }

        public int width { get { return _width; } }
        public int height { get { return _height; } }

        public void clearMesh()
        {
            // Unity's object test is false for a missing or destroyed mesh. Destroy releases it at
            // the end of the frame, and _mesh is cleared so getMesh no longer returns it.
            if (_mesh)
            {
                _mesh.Clear();
                Object.Destroy(_mesh);
                _mesh = null;
            }
        }
    }
}
