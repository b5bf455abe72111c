/*
 * Converts a Direct3D mesh into the editor's vertex, edge and polygon structures. The vertex and
 * index buffers are copied out as raw data, and each face gets a skin material from the attribute
 * table. Positions are welded, and the kept triangles go into parallel lists indexed by triangle
 * number. Polygons are created before the edge pass because edge records store their
 * polyIndexInArray. Edges are created before polygons receive their edges, vertices and materials,
 * and the per-vertex smooth and attaching groups are built last from those polygons.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using SlimDX;
    using SlimDX.Direct3D9;

    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Builds an editable component from the Direct3D mesh of an imported mesh container:
        /// mesh vertices at the same position are welded into one vertex, every triangle becomes a
        /// polygon with the skin material matching its attribute's material, each vertex gets one
        /// smooth group over all its polygons and one attaching group per distinct UV. Returns null
        /// when the container has no mesh. The frame and holder are set by the caller.
        /// </summary>
        public static Component CreateComponentFromMeshContainer(MeshContainerDerived meshContainer, ArrayList skinMaterials, FrameDerived frameRoot, FrameDerived frame)
        {
            if (meshContainer == null || meshContainer.MeshData == null || meshContainer.MeshData.Mesh == null)
            {
                return null;
            }
            Mesh mesh = meshContainer.MeshData.Mesh;
            int numMeshVerts = mesh.VertexCount, numFaces = mesh.FaceCount;
            // A mesh with no vertices or no faces also returns null, so every later loop has at
            // least one element.
            if (numMeshVerts == 0 || numFaces == 0)
            {
                return null;
            }

            // vertex layout: position, then optional normal, point size, colours, texture coords
            VertexFormat fvf = mesh.VertexFormat;
            int stride = mesh.BytesPerVertex;
            // posSize is the byte size of the position block chosen by the format's position bits.
            // Only its first 12 bytes (x, y, z) are read as the position, so w or blend weights
            // are skipped.
            int posSize;
            switch (fvf & VertexFormat.PositionMask)
            {
                case VertexFormat.PositionRhw:
                case VertexFormat.PositionW: posSize = 16; break;
                case VertexFormat.PositionBlend1: posSize = 16; break;
                case VertexFormat.PositionBlend2: posSize = 20; break;
                case VertexFormat.PositionBlend3: posSize = 24; break;
                case VertexFormat.PositionBlend4: posSize = 28; break;
                case VertexFormat.PositionBlend5: posSize = 32; break;
                default: posSize = 12; break;
            }
            // The first texture coordinate follows position, normal, point size, diffuse and
            // specular. For Position | Normal | Texture1 the stride is 32 and uvOffset is 12 + 12
            // = 24, so u and v sit at bytes 24 and 28.
            int uvOffset = posSize + ((fvf & VertexFormat.Normal) != 0 ? 12 : 0) + ((fvf & VertexFormat.PointSize) != 0 ? 4 : 0)
                + ((fvf & VertexFormat.Diffuse) != 0 ? 4 : 0) + ((fvf & VertexFormat.Specular) != 0 ? 4 : 0);
            // UVs are read only when a texture set is declared and both floats fit inside the
            // stride. Otherwise us and vsUV stay zero, so every corner of a vertex falls into one
            // attaching group.
            bool hasUV = (fvf & VertexFormat.TextureCountMask) != 0 && uvOffset + 8 <= stride;

            DataStream vs = mesh.LockVertexBuffer(LockFlags.ReadOnly);
            vs.Position = 0;
            // The whole buffer is copied into a byte array so it can be unlocked before any
            // parsing.
            byte[] vertexBytes = vs.ReadRange<byte>(numMeshVerts * stride);
            mesh.UnlockVertexBuffer();
            Vector3[] positions = new Vector3[numMeshVerts];
            float[] us = new float[numMeshVerts], vsUV = new float[numMeshVerts];
            for (int i = 0; i < numMeshVerts; i++)
            {
                int o = i * stride;
                positions[i] = new Vector3(BitConverter.ToSingle(vertexBytes, o), BitConverter.ToSingle(vertexBytes, o + 4), BitConverter.ToSingle(vertexBytes, o + 8));
                if (hasUV)
                {
                    us[i] = BitConverter.ToSingle(vertexBytes, o + uvOffset);
                    vsUV[i] = BitConverter.ToSingle(vertexBytes, o + uvOffset + 4);
                }
            }

            DataStream ids = mesh.LockIndexBuffer(LockFlags.ReadOnly);
            ids.Position = 0;
            int[] indices = new int[numFaces * 3];
            // Meshes created without Use32Bit store 16-bit indices. These are widened into the
            // same int array so later code handles one index type.
            if ((mesh.CreationOptions & MeshFlags.Use32Bit) != 0)
            {
                indices = ids.ReadRange<int>(numFaces * 3);
            }
            else
            {
                ushort[] shortIndices = ids.ReadRange<ushort>(numFaces * 3);
                for (int i = 0; i < indices.Length; i++) indices[i] = shortIndices[i];
            }
            mesh.UnlockIndexBuffer();

            // material of each face from the attribute ranges
            ExtendedMaterial[] materials = meshContainer.GetMaterials();
            SkinMaterial[] faceMaterials = new SkinMaterial[numFaces];
            // Each attribute range assigns one material to a run of faces. Faces outside every
            // range keep null here and fall back to defaultMaterial later.
            foreach (AttributeRange range in mesh.GetAttributeTable())
            {
                SkinMaterial sm = null;
                // The first skin material that IsMaterialTheSame matches is used. A missing
                // material list, an out-of-range AttribId or no match leaves sm null.
                if (materials != null && range.AttribId > -1 && range.AttribId < materials.Length && skinMaterials != null)
                {
                    foreach (SkinMaterial candidate in skinMaterials)
                    {
                        if (CharacterHolder.IsMaterialTheSame(materials[range.AttribId], candidate))
                        {
                            sm = candidate;
                            break;
                        }
                    }
                }
                // The loop stops at numFaces, so a range reaching past the face count is cut off.
                for (int f = range.FaceStart; f < range.FaceStart + range.FaceCount && f < numFaces; f++)
                {
                    faceMaterials[f] = sm;
                }
            }
            // Null is the fallback when skinMaterials is null or empty.
            SkinMaterial defaultMaterial = skinMaterials != null && skinMaterials.Count > 0 ? (SkinMaterial)skinMaterials[0] : null;

            // weld mesh vertices by position
            Hashtable positionTable = new Hashtable();
            int[] weldedIndex = new int[numMeshVerts];
            ArrayList weldedPositions = new ArrayList();
            for (int i = 0; i < numMeshVerts; i++)
            {
                Vector3 p = positions[i];
                // The "R" format gives round-trip text, so two floats produce the same key only
                // when their values are equal. Close but unequal positions stay separate vertices.
                string key = p.X.ToString("R") + "|" + p.Y.ToString("R") + "|" + p.Z.ToString("R");
                object found = positionTable[key];
                if (found == null)
                {
                    // Welded numbers follow first appearance. If mesh vertices 0 and 3 are both at
                    // (1,0,0), weldedIndex[0] and weldedIndex[3] are both 0.
                    positionTable[key] = weldedPositions.Count;
                    weldedIndex[i] = weldedPositions.Count;
                    weldedPositions.Add(p);
                }
                else
                {
                    weldedIndex[i] = (int)found;
                }
            }

            Component component = new Component();
            if (meshContainer.Name != null)
            {
                component.Name = meshContainer.Name;
            }
            // ar_Vertexs is later indexed by welded number, so the n-th vertex added here is
            // looked up as number n.
            component.ExpandVertexArray(weldedPositions.Count);
            for (int n = 0; n < weldedPositions.Count; n++)
            {
                Vertex v = new Vertex(component);
                component.AddVertexIntoArray(v);
                component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)weldedPositions[n];
            }

            // triangles; degenerate ones (two corners welded together) are left out
            ArrayList triCorners = new ArrayList();
            ArrayList triMeshCorners = new ArrayList();
            ArrayList triMaterials = new ArrayList();
            for (int f = 0; f < numFaces; f++)
            {
                int m0 = indices[f * 3], m1 = indices[f * 3 + 1], m2 = indices[f * 3 + 2];
                // Faces with an index past the vertex count are dropped, as are faces with two
                // corners welded together. triCorners, triMeshCorners and triMaterials therefore
                // stay parallel over the kept triangles only.
                if (m0 >= numMeshVerts || m1 >= numMeshVerts || m2 >= numMeshVerts)
                    continue;
                int a = weldedIndex[m0], b = weldedIndex[m1], c = weldedIndex[m2];
                if (a == b || b == c || a == c)
                    continue;
                triCorners.Add(new int[] { a, b, c });
                // The unwelded corner indices are kept so each corner can still read its own UV.
                triMeshCorners.Add(new int[] { m0, m1, m2 });
                triMaterials.Add(faceMaterials[f] ?? defaultMaterial);
            }

            // polygons, then edges; an edge already shared by two polygons is not shared by a
            // third one. The polygon walking an edge from vertA to vertB is its PolyA.
            component.ExpandPolyArray(triCorners.Count);
            for (int n = 0; n < triCorners.Count; n++)
            {
                // The n-th polygon in ar_Polys belongs to triangle n in every later loop.
                component.AddPolyIntoArray(new Polygon(component));
            }
            Hashtable edgeTable = new Hashtable();
            ArrayList edgeRecords = new ArrayList();
            int[][] triEdges = new int[triCorners.Count][];
            for (int n = 0; n < triCorners.Count; n++)
            {
                int[] corners = (int[])triCorners[n];
                int polyIndex = component.ar_Polys[n].polyIndexInArray;
                triEdges[n] = new int[3];
                for (int k = 0; k < 3; k++)
                {
                    int a = corners[k], b = corners[(k + 1) % 3];
                    // The key is the sorted pair, so both walking directions find one entry. For
                    // corners 5 and 2 it is (2 << 32) | 5.
                    long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
                    object found = edgeTable[key];
                    int recIndex = found == null ? -1 : (int)found;
                    int[] rec = recIndex < 0 ? null : (int[])edgeRecords[recIndex];
                    // Once an edge has both polygons, a further triangle on the same pair gets a
                    // new record, and the table points at it. The full record stays in
                    // edgeRecords.
                    if (rec == null || (rec[2] > -1 && rec[3] > -1))
                    {
                        rec = new int[] { a, b, -1, -1 };
                        recIndex = edgeRecords.Count;
                        edgeTable[key] = recIndex;
                        edgeRecords.Add(rec);
                    }
                    bool forward = rec[0] == a;
                    // Triangle 0 walks 2->5, creates {2,5,-1,-1} and becomes polyA. Triangle 1
                    // walking 5->2 is not forward and becomes polyB. A second triangle also
                    // walking 2->5 finds polyA taken and becomes polyB too.
                    if ((forward && rec[2] < 0) || rec[3] > -1)
                    {
                        rec[2] = polyIndex;
                    }
                    else
                    {
                        rec[3] = polyIndex;
                    }
                    // triEdges[n][k] is the record for the side from corner k to corner k+1.
                    triEdges[n][k] = recIndex;
                }
            }
            component.ExpandEdgeArray(edgeRecords.Count);
            Edge[] newEdges = new Edge[edgeRecords.Count];
            for (int n = 0; n < edgeRecords.Count; n++)
            {
                int[] rec = (int[])edgeRecords[n];
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = rec[0];
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = rec[1];
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].polyA = rec[2];
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].polyB = rec[3];
                // Each edge is registered with both of its end vertices.
                BaseVertex.AddEdge(component.ar_Vertexs[rec[0]], e);
                BaseVertex.AddEdge(component.ar_Vertexs[rec[1]], e);
                newEdges[n] = e;
            }
            for (int n = 0; n < triCorners.Count; n++)
            {
                Polygon p = (Polygon)component.ar_Polys[n];
                int[] corners = (int[])triCorners[n];
                BaseEdge[] edges = new BaseEdge[3];
                BaseVertex[] verts = new BaseVertex[3];
                for (int k = 0; k < 3; k++)
                {
                    // Edges and vertices are passed in the same corner order, so edge k starts at
                    // vertex k.
                    edges[k] = newEdges[triEdges[n][k]];
                    verts[k] = component.ar_Vertexs[corners[k]];
                }
                BasePolygon.AssignEdges(p, edges);
                Polygon.SetPolygonVertices(p, verts);
                p.skinMaterial = (SkinMaterial)triMaterials[n];
                // skinMaterialsUsed receives each non-null material once, in the order of first
                // use.
                if (p.skinMaterial != null && !component.skinMaterialsUsed.Contains(p.skinMaterial))
                {
                    component.skinMaterialsUsed.Add(p.skinMaterial);
                }
            }

            // per vertex: one smooth group over all polygons, one attaching group per UV
            ArrayList[] polysAtVertex = new ArrayList[weldedPositions.Count];
            ArrayList[] uvGroupsAtVertex = new ArrayList[weldedPositions.Count];
            for (int n = 0; n < triCorners.Count; n++)
            {
                int[] corners = (int[])triCorners[n];
                int[] meshCorners = (int[])triMeshCorners[n];
                BasePolygon p = component.ar_Polys[n];
                for (int k = 0; k < 3; k++)
                {
                    int vi = corners[k];
                    if (polysAtVertex[vi] == null)
                    {
                        polysAtVertex[vi] = new ArrayList();
                        uvGroupsAtVertex[vi] = new ArrayList();
                    }
                    polysAtVertex[vi].Add(p);
                    float u = us[meshCorners[k]], v = vsUV[meshCorners[k]];
                    object[] group = null;
                    foreach (object[] g in uvGroupsAtVertex[vi])
                    {
                        // Corners whose u and v each differ by less than 1e-6 share a group. At a
                        // seam where one welded vertex has UVs (0,0.5) and (1,0.5), two attaching
                        // groups result.
                        if (Math.Abs((float)g[0] - u) < 1e-6f && Math.Abs((float)g[1] - v) < 1e-6f)
                        {
                            group = g;
                            break;
                        }
                    }
                    if (group == null)
                    {
                        group = new object[] { u, v, new ArrayList() };
                        uvGroupsAtVertex[vi].Add(group);
                    }
                    ((ArrayList)group[2]).Add(p);
                }
            }
            for (int vi = 0; vi < weldedPositions.Count; vi++)
            {
                // A vertex used only by dropped triangles stays in the component but gets no
                // groups.
                if (polysAtVertex[vi] == null)
                    continue;
                Vertex vert = (Vertex)component.ar_Vertexs[vi];
                VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
                VertexSmoothGroup.AddPolys(ref smoothGroup, polysAtVertex[vi]);
                vert.AddSmoothGroup(ref smoothGroup);
                ArrayList attachingGroups = new ArrayList();
                foreach (object[] g in uvGroupsAtVertex[vi])
                {
                    VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                    VertexAttachingGroup.AssignPolys(ref attachingGroup, (ArrayList)g[2]);
                    attachingGroup.u = (float)g[0];
                    attachingGroup.v = (float)g[1];
                    attachingGroups.Add(attachingGroup);
                }
                // Existing attaching groups are cleared first. AssignAttachingSmoothGroup runs
                // only after the smooth group and the attaching groups are both in place.
                vert.ClearAttachingGroups();
                vert.AssignAttachingGroups(attachingGroups);
                vert.AssignAttachingSmoothGroup();
            }
            return component;
        }
    }
}
