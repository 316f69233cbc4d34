/*
 * Mesh data for a shared vertex grid of (width + 1) by (height + 1) vertices with six indices per
 * quad; a 2 by 2 mesh has 9 vertices and 24 indices. Callers fill vertices and UVs directly.
 */
using UnityEngine;

namespace worldGenerator.terrain.mesh.data
{
    public class SmoothedMeshData : MeshData
    {
        private int _triangleIndex;

        public SmoothedMeshData(int meshWidth, int meshHeight) : base(meshWidth, meshHeight)
        {
            int nx = meshWidth + 1;
            int ny = meshHeight + 1;
            int nv = nx * ny;

            vertices = new Vector3[nv];
            triangles = new int[meshWidth * meshHeight * 6];
            uvs = new Vector2[nv];
        }

        /// <summary>
        /// Appends one triangle's three vertex indices at the running position.
        /// </summary>
        public void addTriangle(int a, int b, int c)
        {
            triangles[_triangleIndex] = a;
            triangles[_triangleIndex + 1] = b;
            triangles[_triangleIndex + 2] = c;
            _triangleIndex += 3;
        }
    }
}
