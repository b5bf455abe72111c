/*
 * Builds a shadow volume from a triangle mesh and a light direction, and keeps it as a flat list
 * of triangle vertices. A build first finds the silhouette: it collects the edges of faces turned
 * toward the light, and any edge shared by two such faces cancels out. Each edge that is left is
 * then pushed along the light onto a far plane, making a quad of two triangles. Vertices pile up
 * in one buffer across builds until Reset clears the count. The two BuildFromMesh variants differ
 * only in their vertex type.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public class CharacterShadowVolume
    {
        private AbstractGraphicWindow graphicWindow;
        private bool candDrawEndPlane;
        /// <summary>
        /// Holds the triangle list for all builds since the last Reset. Only the first numVertices
        /// entries are valid, and the array can be longer than that.
        /// </summary>
        private Vector3[] vertices;
        
        /// <summary>
        /// Count of valid entries in vertices. Each silhouette edge adds 6, so it is always a
        /// multiple of 3.
        /// </summary>
        public int numVertices;
        public MeshContainerDerived mesh;

        /// <summary>
        /// Four corners drawn as a two-triangle strip by RenderEndplane.
        /// </summary>
        private Vector3[] verticesPlane = new Vector3[4];

        public CharacterShadowVolume(AbstractGraphicWindow graphicWindow, bool candDrawEndPlane)
        {
            this.graphicWindow = graphicWindow;
            this.candDrawEndPlane = candDrawEndPlane;
        }

        /// <summary>
        /// Keeps the array but drops the count, so the next build overwrites it from index 0.
        /// </summary>
        public void Reset()
        {
            numVertices = 0;
        }

        private void RenderShadow(Device device)
        {
            device.VertexFormat = VertexFormat.Position;
            // Draws numVertices / 3 triangles. For example, 24 vertices give 8 triangles.
            device.DrawUserPrimitives(PrimitiveType.TriangleList, numVertices / 3, vertices);
        }
        
        private void RenderEndplane(Device device)
        {
            device.VertexFormat = VertexFormat.Position;
            device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, verticesPlane);
        }

        public void Render(Device device, Matrix objectMatrix)
        {
            if (numVertices == 0)
            {
                return;
            }
        }

        // Build Endplane Shadow 関数
        public void BuildEndPlaneShodow(Vector3 light, float maxShowDistance, Vector3 objectTransFormCenter, float objectRadius)
        {
        }

        /// <summary>
        /// Appends the extruded silhouette of this mesh to vertices. It returns without adding
        /// anything if meshVertices is null or empty. The indices array must hold at least numFaces
        /// * 3 entries, and each entry must be a valid position in meshVertices.
        /// </summary>
        public void BuildFromMesh_00(CharacterVertex_00[] meshVertices, short[] indices, int numFaces, int numVerts, Vector3 light, float maxShowDistance, Vector3 objectTransFormCenter, float objectRadius)
        {
            if (meshVertices == null)
            {
                return;
            }
            if (meshVertices.Length == 0)
            {
                return;
            }
            short[] edges = null;
            int numEdges = 0;
            // Each face adds at most 3 edges of 2 indices each, so numFaces * 6 shorts always
            // suffice.
            edges = new short[numFaces * 6];
            // numFaces * 2 * 3;
            // Find silhouette
            for (int i = 0; i < numFaces; i++)
            {
                short f0 = indices[i * 3];
                short f1 = indices[i * 3 + 1];
                short f2 = indices[i * 3 + 2];
                Vector3 v0 = meshVertices[f0].p;
                Vector3 v1 = meshVertices[f1].p;
                Vector3 v2 = meshVertices[f2].p;
                // If two corners of a face coincide, the face is skipped and the scan goes on.
                if (v0 == v1 || v0 == v2 || v1 == v2)
                {
                    continue;
                }
                Vector3 d1 = v2 - v1;
                Vector3 d0 = v1 - v0;
                // Only the sign of the dot product is used, so the light does not need to be
                // normalized yet. Faces at exactly zero, seen edge-on, also count as lit.
                Vector3 n = Vector3.Cross(d1, d0);
                if (Vector3.Dot(n, light) >= 0)
                {
                    AddEdge(edges, ref numEdges, f0, f1);
                    AddEdge(edges, ref numEdges, f1, f2);
                    AddEdge(edges, ref numEdges, f2, f0);
                }
            }
            // Array.Resize keeps the vertices from earlier builds. It creates the array if it is
            // null, and sizes it to exactly the count needed.
            if (vertices == null || vertices.Length < numVertices + numEdges * 6)
            {
                Array.Resize(ref vertices, numVertices + numEdges * 6);
            }
            // Add sides of silhouette
            for (int delEdge = 0; delEdge < numEdges; delEdge++)
            {
                Vector3 v1 = meshVertices[edges[2 * delEdge]].p;
                Vector3 v2 = meshVertices[edges[2 * delEdge + 1]].p;
                // Light is a copy of the argument, so normalizing it changes nothing outside this
                // method. Normalizing it again on later loop steps leaves it the same.
                light.Normalize();
                // Moves v1 along the light until its distance from the center along the light
                // equals maxShowDistance. For example, with light (0,-1,0), center at the origin,
                // distance 10 and v1 (0,2,0), the factor is 10+2=12 and v3 is (0,-10,0).
                Vector3 v3 = v1 + light * (maxShowDistance - Vector3.Dot(light, v1 - objectTransFormCenter));
                Vector3 v4 = v2 + light * (maxShowDistance - Vector3.Dot(light, v2 - objectTransFormCenter));
                // Splits the quad v1 v2 v4 v3 into triangles v1,v2,v3 and v2,v4,v3.
                vertices[numVertices++] = v1;
                vertices[numVertices++] = v2;
                vertices[numVertices++] = v3;

                vertices[numVertices++] = v2;
                vertices[numVertices++] = v4;
                vertices[numVertices++] = v3;
            }
            BuildEndPlaneShodow(light, maxShowDistance, objectTransFormCenter, objectRadius);
        }

        /// <summary>
        /// Does the same work as BuildFromMesh_00, but takes positions from CharacterVertex_01.
        /// </summary>
        public void BuildFromMesh_01(CharacterVertex_01[] meshVertices, short[] indices, int numFaces, int numVerts, Vector3 light, float maxShowDistance, Vector3 objectTransFormCenter, float objectRadius)
        {
            if (meshVertices == null)
            {
                return;
            }
            if (meshVertices.Length == 0)
            {
                return;
            }
            short[] edges = null;
            int numEdges = 0;
            edges = new short[numFaces * 6];
            // numFaces * 2 * 3;
            // Find silhouette
            for (int i = 0; i < numFaces; i++)
            {
                short f0 = indices[i * 3];
                short f1 = indices[i * 3 + 1];
                short f2 = indices[i * 3 + 2];
                Vector3 v0 = meshVertices[f0].p;
                Vector3 v1 = meshVertices[f1].p;
                Vector3 v2 = meshVertices[f2].p;
                if (v0 == v1 || v0 == v2 || v1 == v2)
                {
                    continue;
                }
                Vector3 d1 = v2 - v1;
                Vector3 d0 = v1 - v0;
                Vector3 n = Vector3.Cross(d1, d0);
                if (Vector3.Dot(n, light) >= 0)
                {
                    AddEdge(edges, ref numEdges, f0, f1);
                    AddEdge(edges, ref numEdges, f1, f2);
                    AddEdge(edges, ref numEdges, f2, f0);
                }
            }
            if (vertices == null || vertices.Length < numVertices + numEdges * 6)
            {
                Array.Resize(ref vertices, numVertices + numEdges * 6);
            }
            // Add sides of silhouette
            for (int delEdge = 0; delEdge < numEdges; delEdge++)
            {
                Vector3 v1 = meshVertices[edges[2 * delEdge]].p;
                Vector3 v2 = meshVertices[edges[2 * delEdge + 1]].p;
                light.Normalize();
                Vector3 v3 = v1 + light * (maxShowDistance - Vector3.Dot(light, v1 - objectTransFormCenter));
                Vector3 v4 = v2 + light * (maxShowDistance - Vector3.Dot(light, v2 - objectTransFormCenter));
                vertices[numVertices++] = v1;
                vertices[numVertices++] = v2;
                vertices[numVertices++] = v3;

                vertices[numVertices++] = v2;
                vertices[numVertices++] = v4;
                vertices[numVertices++] = v3;
            }
            BuildEndPlaneShodow(light, maxShowDistance, objectTransFormCenter, objectRadius);
        }

        /// <summary>
        /// Toggles an edge in the set. If the edge is already there in either direction it is
        /// removed, otherwise it is appended. For example, two lit triangles sharing edge a-b add 6
        /// edges, and the shared pair cancels to leave 4.
        /// </summary>
        void AddEdge(short[] edges, ref int numEdges, short v0, short v1)
        {
            // すでに同じものが無いか？　調べる
            for (int i = 0; i < numEdges; i++)
            {
                if (edges[2*i] == v0 && edges[2*i + 1] == v1 ||
                    edges[2*i] == v1 && edges[2*i + 1] == v0)
                {
                    if (numEdges > 1)
                    {
                        // Removal copies the last edge into the freed slot, so the order of edges
                        // is not kept.
                        edges[2 * i] = edges[2 * (numEdges - 1)];
                        edges[2 * i + 1] = edges[2 * (numEdges - 1) + 1];
                    }
                    numEdges--;
                    return;
                }
            }
            edges[2 * numEdges] = v0;
            edges[2 * numEdges + 1] = v1;
            numEdges++;
        }
    }
}
