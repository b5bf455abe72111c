/*
 * Helpers for editing meshes whose vertices, edges and polygons live in parallel index arrays on a
 * component. The main path moves a set of polygons from one component to another: it detaches the
 * set from the polygons that stay by splitting shared edges and vertices, moves vertices, edges
 * and polygons in that order while recording old-to-new index maps, and only then rewrites every
 * stored index through those maps with RemapIndex. Each new index is known before any reference to
 * it is rewritten. The rest of the code gathers polygons into groups that each get a local frame,
 * starts the cut-range marking of a boolean block pair, and drops deleted items from a block's
 * lists.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Per-vertex interpolated value of a morph target (by vertex index).</summary>
        public delegate float if_interpolatedf(int vertexIndex);
        /// <summary>Per-vertex source value of a morph target (by vertex index).</summary>
        public delegate float if_sourcef(int vertexIndex);

        private partial class BooleanBlockUnit
        {
            /// <summary>
            /// First pass of the cut range: every face of bluA that meets no face of bluB within
            /// the smaller snap range of the two is marked outside the cut range.
            /// </summary>
            public static void SetFaceCutRangeStateFirstPass(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                // The test distance is the smaller snap range of the two components. Only faces of
                // bluA and their FaceEdges get marked here, and faces of bluB that are already
                // marked are not tested against.
                MarkFacesOutsideCutRange(bluA.component, bluA, bluB, booleanSnapRange_Min(bluA.component, bluB.component));
            }
        }

        /// <summary>
        /// Drops vertices and edges deleted from the component from the block's own lists.
        /// </summary>
        private static void RemoveItems(BooleanBlockUnit blu, ArrayList removedVertices, ArrayList removedEdges)
        {
            // ArrayList.Remove removes the first equal item and does nothing when the item is
            // absent, so entries that were never in the block are ignored.
            foreach (object v in removedVertices)
            {
                blu.vertices.Remove(v);
            }
            foreach (object e in removedEdges)
            {
                blu.edges.Remove(e);
            }
        }

        public partial class SubobjectSelectionUnit
        {
            /// <summary>
            /// One unit per component of characterHolder with polygons to work on - its selected
            /// polygons with fromSelectedPolygons, else all - each split into connected groups.
            /// A group lists its polygons and their vertices, its border, its material and a local
            /// space: origin at the vertices' centre, Y along the group normal. Hidden polygons
            /// count only with includeHidden.
            /// </summary>
            public static ArrayList CreateLocalSelectionInfo(ModelDesigner modelDesigner, CharacterHolder characterHolder, bool fromSelectedPolygons, bool includeHidden)
            {
                ArrayList units = new ArrayList();
                // The result holds at most one unit per component, and it may be empty.
                foreach (Component c0 in characterHolder.components)
                {
                    if (c0.Disabled)
                    {
                        continue;
                    }
                    // A subdivided component is read through its base mesh, so the unit's
                    // component and every vertex index below belong to baseMeshComponent.
                    Component c = c0.Subdivided ? c0.baseMeshComponent : c0;
                    ArrayList polys = new ArrayList();
                    foreach (BasePolygon p in c.ar_Polys)
                    {
                        // Null slots in ar_Polys are skipped. A polygon must be selected only when
                        // fromSelectedPolygons is set, and must be visible unless includeHidden is
                        // set.
                        if (p != null && (!fromSelectedPolygons || p.selected) && (includeHidden || !p.hidden))
                        {
                            polys.Add(p);
                        }
                    }
                    // A component with no qualifying polygons produces no unit.
                    if (polys.Count == 0)
                    {
                        continue;
                    }
                    SubobjectSelectionUnit unit = new SubobjectSelectionUnit();
                    unit.component = c;
                    // Each group returned by BuildPolygonSelectionGroups becomes one
                    // SubobjectSelectionGroup with its own frame.
                    foreach (PolygonSelectionGroup psg in BuildPolygonSelectionGroups(polys, false))
                    {
                        SubobjectSelectionGroup g = new SubobjectSelectionGroup();
                        Vector3 center = Vector3.Zero;
                        foreach (BasePolygon p in psg.polys)
                        {
                            g.polys_Ini.Add(p);
                            foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                            {
                                // A shared vertex is counted once, so the centre is the mean of
                                // distinct vertices. Two quads sharing an edge have 6 distinct
                                // vertices, so their positions are summed once each and divided by
                                // 6, not 8.
                                if (!g.vertices.Contains(v))
                                {
                                    g.vertices.Add(v);
                                    center += c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                }
                            }
                        }
                        center /= g.vertices.Count;
                        // The group's material is taken from its first polygon, which must be a
                        // Polygon for the cast to succeed.
                        g.mtrl = ((Polygon)psg.polys[0]).skinMaterial;
                        g.ComputePolyBorder();
                        // A zero-length group normal falls back to world up (0,1,0) for the Y
                        // axis.
                        Vector3 yAxis = psg.normal.Length() > 0f ? psg.normal : new Vector3(0f, 1f, 0f);
                        // X is Y crossed with world Z. When Y is parallel to Z this cross is near
                        // zero, so world X is used instead. For Y = (0,0,1), Y × (1,0,0) =
                        // (0,1,0).
                        Vector3 xAxis = Vector3.Cross(yAxis, new Vector3(0f, 0f, 1f));
                        if (xAxis.Length() < 1e-4f)
                        {
                            xAxis = Vector3.Cross(yAxis, new Vector3(1f, 0f, 0f));
                        }
                        xAxis = Vector3.Normalize(xAxis);
                        // Z = X × Y, which is perpendicular to both. For Y = (0,1,0), X = (1,0,0)
                        // and Z = (0,0,1), so the rotation part is the identity.
                        Vector3 zAxis = Vector3.Cross(xAxis, yAxis);
                        Matrix m = Matrix.Identity;
                        // Rows 1 to 3 hold the X, Y and Z axes and row 4 holds the centre. Under
                        // SlimDX's row-vector convention, this matrix carries a point from the
                        // group's local space into the component's space.
                        m.M11 = xAxis.X; m.M12 = xAxis.Y; m.M13 = xAxis.Z;
                        m.M21 = yAxis.X; m.M22 = yAxis.Y; m.M23 = yAxis.Z;
                        m.M31 = zAxis.X; m.M32 = zAxis.Y; m.M33 = zAxis.Z;
                        m.M41 = center.X; m.M42 = center.Y; m.M43 = center.Z;
                        g.matrix_XXX = m;
                        unit.selectionGroups.Add(g);
                    }
                    units.Add(unit);
                }
                return units;
            }
        }

        /// <summary>
        /// Moves the polygons polysB of componentB, with their vertices and edges, into
        /// componentA, keeping the objects. First the set is cut loose from the rest of B: an edge
        /// shared with a polygon that stays is split in two and a corner shared with staying
        /// polygons leaves them a copy of itself. Then the items move over with their attributes,
        /// their index references are renumbered and positions carried into A's space; with
        /// removeMovedItemFromPolyB they leave B's arrays. vert maps each moved vertex's old
        /// index to its new one.
        /// </summary>
        public static void MovePolygonsBtwComponents(Component componentA, Component componentB, ArrayList polysB, bool removeMovedItemFromPolyB, out Hashtable vert)
        {
            vert = new Hashtable();
            // Used as a set, so the membership tests below do not search polysB.
            Hashtable moving = new Hashtable();
            foreach (BasePolygon p in polysB)
            {
                moving[p] = true;
            }
            // Cut the set loose from the staying polygons.
            foreach (BasePolygon p in polysB)
            {
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    BasePolygon pA = BaseEdge.GetPolyA(e), pB = BaseEdge.GetPolyB(e);
                    // A border edge (one polygon null) and an edge with both polygons inside the
                    // set are left alone. Only an edge between a moving and a staying polygon is
                    // split, so each side ends up with an edge of its own.
                    if (pA != null && pB != null && moving.ContainsKey(pA) != moving.ContainsKey(pB))
                    {
                        CreateSplitEdge((Edge)e, true, false);
                    }
                }
            }
            ArrayList vertices = new ArrayList(), edges = new ArrayList();
            foreach (BasePolygon p in polysB)
            {
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!vertices.Contains(v))
                    {
                        vertices.Add(v);
                    }
                }
            }
            // For each vertex of the set, this collects the polygons outside the set that still
            // use it through its smooth groups.
            foreach (Vertex v in vertices)
            {
                ArrayList staying = new ArrayList();
                foreach (BasePolygon p in BaseVertex.GetAllPolysFromSmoothGroups(v))
                {
                    if (!moving.ContainsKey(p))
                    {
                        staying.Add(p);
                    }
                }
                if (staying.Count > 0)
                {
                    // A vertex is split only when a staying polygon still uses it, so that polygon
                    // no longer shares the vertex with the set. A vertex used only by moving
                    // polygons moves as it is.
                    SplitVertexPolys(v, staying, false);
                }
            }
            // Edges are collected after the splits, so they are the set's own edges and not the
            // shared ones that were replaced.
            foreach (BasePolygon p in polysB)
            {
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (!edges.Contains(e))
                    {
                        edges.Add(e);
                    }
                }
            }

            // B's local space goes to world through B's combined matrix, and then into A's local
            // space through the inverse of A's matrix. Points in B are therefore expressed in A's
            // space.
            Matrix bToA = componentB.frame.CombinedTransformationMatrix * Matrix.Invert(componentA.frame.CombinedTransformationMatrix);
            // Room is reserved in A for every moved vertex, edge and polygon before any of them
            // move.
            componentA.AllocateNewGeometryInMemory(vertices.Count, edges.Count, polysB.Count);
            Hashtable edgeMap = new Hashtable(), polyMap = new Hashtable();
            ArrayList oldVertexIndices = new ArrayList(), oldEdgeIndices = new ArrayList(), oldPolyIndices = new ArrayList();
            foreach (BaseVertex v in vertices)
            {
                // The old index must be read before the move, because the move gives v its index
                // in A.
                int oldIndex = v.vertexIndexInArray;
                oldVertexIndices.Add(oldIndex);
                componentA.MoveVertexFromOtherComponent(componentB, v);
                vert[oldIndex] = v.vertexIndexInArray;
                int i = v.vertexIndexInArray;
                // Positions use TransformCoordinate, which includes translation. Normals below use
                // TransformNormal, which leaves translation out.
                componentA.ar_VertexGeometryInfos[i].vPos_XXX = Vector3.TransformCoordinate(componentA.ar_VertexGeometryInfos[i].vPos_XXX, bToA);
                for (int g = 0; g < componentA.ar_VertexSmoothGroupInfos[i].numSmoothGroups; g++)
                {
                    // Smooth group 0 is stored inline, and group g (g ≥ 1) is stored at
                    // smoothGroupsExtended[g - 1].
                    if (g == 0)
                        componentA.ar_VertexSmoothGroupInfos[i].smoothGroup0.normal = Vector3.TransformNormal(componentA.ar_VertexSmoothGroupInfos[i].smoothGroup0.normal, bToA);
                    else
                        componentA.ar_VertexSmoothGroupInfos[i].smoothGroupsExtended[g - 1].normal = Vector3.TransformNormal(componentA.ar_VertexSmoothGroupInfos[i].smoothGroupsExtended[g - 1].normal, bToA);
                }
            }
            foreach (BaseEdge e in edges)
            {
                int oldIndex = e.edgeIndexInArray;
                oldEdgeIndices.Add(oldIndex);
                componentA.MoveEdgeFromOtherComponent(componentB, e);
                edgeMap[oldIndex] = e.edgeIndexInArray;
            }
            foreach (BasePolygon p in polysB)
            {
                int oldIndex = p.polyIndexInArray;
                oldPolyIndices.Add(oldIndex);
                componentA.MovePolyFromOtherComponent(componentB, p);
                polyMap[oldIndex] = p.polyIndexInArray;
            }

            // Index references now point into A.
            foreach (BaseEdge e in edges)
            {
                int i = e.edgeIndexInArray;
                componentA.ar_EdgeGeometryInfos[i].vertA = RemapIndex(componentA.ar_EdgeGeometryInfos[i].vertA, vert);
                componentA.ar_EdgeGeometryInfos[i].vertB = RemapIndex(componentA.ar_EdgeGeometryInfos[i].vertB, vert);
                componentA.ar_EdgeGeometryInfos[i].polyA = RemapIndex(componentA.ar_EdgeGeometryInfos[i].polyA, polyMap);
                componentA.ar_EdgeGeometryInfos[i].polyB = RemapIndex(componentA.ar_EdgeGeometryInfos[i].polyB, polyMap);
            }
            foreach (BaseVertex v in vertices)
            {
                int i = v.vertexIndexInArray;
                // The first eight edge slots are named fields, and later ones come from
                // edgesExtended. For example, k = 10 reads edgesExtended[2].
                for (int k = 0; k < componentA.ar_VertexEdgeInfos[i].numEdges; k++)
                {
                    switch (k)
                    {
                        case 0: componentA.ar_VertexEdgeInfos[i].edge0 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge0, edgeMap); break;
                        case 1: componentA.ar_VertexEdgeInfos[i].edge1 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge1, edgeMap); break;
                        case 2: componentA.ar_VertexEdgeInfos[i].edge2 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge2, edgeMap); break;
                        case 3: componentA.ar_VertexEdgeInfos[i].edge3 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge3, edgeMap); break;
                        case 4: componentA.ar_VertexEdgeInfos[i].edge4 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge4, edgeMap); break;
                        case 5: componentA.ar_VertexEdgeInfos[i].edge5 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge5, edgeMap); break;
                        case 6: componentA.ar_VertexEdgeInfos[i].edge6 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge6, edgeMap); break;
                        case 7: componentA.ar_VertexEdgeInfos[i].edge7 = RemapIndex(componentA.ar_VertexEdgeInfos[i].edge7, edgeMap); break;
                        default: componentA.ar_VertexEdgeInfos[i].edgesExtended[k - 8] = RemapIndex(componentA.ar_VertexEdgeInfos[i].edgesExtended[k - 8], edgeMap); break;
                    }
                }
                // This runs after the polygon map is complete, so the vertex's smooth-group and
                // attaching-group helpers can use every polygon's new index.
                MovePolygonsBtwComponentsSmoothGroup(componentA, v, polyMap);
                MovePolygonsBtwComponentsAttachingGroup(componentA, v, polyMap);
            }
            foreach (BasePolygon p in polysB)
            {
                int i = p.polyIndexInArray;
                // Polygons keep only four named edge and vertex slots. For example, k = 5 reads
                // edgesExtended[1] (or vertexsExtended[1] in the loop below).
                for (int k = 0; k < componentA.ar_PolyEdgeInfos[i].numEdges_XXX; k++)
                {
                    switch (k)
                    {
                        case 0: componentA.ar_PolyEdgeInfos[i].edge0 = RemapIndex(componentA.ar_PolyEdgeInfos[i].edge0, edgeMap); break;
                        case 1: componentA.ar_PolyEdgeInfos[i].edge1 = RemapIndex(componentA.ar_PolyEdgeInfos[i].edge1, edgeMap); break;
                        case 2: componentA.ar_PolyEdgeInfos[i].edge2 = RemapIndex(componentA.ar_PolyEdgeInfos[i].edge2, edgeMap); break;
                        case 3: componentA.ar_PolyEdgeInfos[i].edge3 = RemapIndex(componentA.ar_PolyEdgeInfos[i].edge3, edgeMap); break;
                        default: componentA.ar_PolyEdgeInfos[i].edgesExtended[k - 4] = RemapIndex(componentA.ar_PolyEdgeInfos[i].edgesExtended[k - 4], edgeMap); break;
                    }
                }
                for (int k = 0; k < componentA.ar_PolyVertexInfos[i].numVertexs_XXX; k++)
                {
                    switch (k)
                    {
                        case 0: componentA.ar_PolyVertexInfos[i].vertex0 = RemapIndex(componentA.ar_PolyVertexInfos[i].vertex0, vert); break;
                        case 1: componentA.ar_PolyVertexInfos[i].vertex1 = RemapIndex(componentA.ar_PolyVertexInfos[i].vertex1, vert); break;
                        case 2: componentA.ar_PolyVertexInfos[i].vertex2 = RemapIndex(componentA.ar_PolyVertexInfos[i].vertex2, vert); break;
                        case 3: componentA.ar_PolyVertexInfos[i].vertex3 = RemapIndex(componentA.ar_PolyVertexInfos[i].vertex3, vert); break;
                        default: componentA.ar_PolyVertexInfos[i].vertexsExtended[k - 4] = RemapIndex(componentA.ar_PolyVertexInfos[i].vertexsExtended[k - 4], vert); break;
                    }
                }
            }

            // Removal uses the indices recorded before the move, because the moved objects now
            // carry A's indices. TidyUpSubobjectArrays runs only after all three kinds of item
            // have been removed.
            if (removeMovedItemFromPolyB)
            {
                foreach (int i in oldVertexIndices)
                {
                    componentB.RemoveVertexFromArray(i);
                }
                foreach (int i in oldEdgeIndices)
                {
                    componentB.RemoveEdgeFromArray(i);
                }
                foreach (int i in oldPolyIndices)
                {
                    componentB.RemovePolyFromArray(i);
                }
                componentB.TidyUpSubobjectArrays();
            }
        }

        /// <summary>index through map (old to new); -1 and unmapped indices stay as they are.</summary>
        static int RemapIndex(int index, Hashtable map)
        {
            // A Hashtable returns null for a missing key, and boxed int keys match by value. With
            // map {5→12}, index 5 gives 12, 7 gives 7, and -1 gives -1.
            if (index < 0 || map[index] == null)
            {
                return index;
            }
            return (int)map[index];
        }
    }
}
