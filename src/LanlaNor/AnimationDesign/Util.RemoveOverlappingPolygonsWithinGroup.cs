/*
 * Finds polygons that lie on top of each other in a given set, removes both polygons of each
 * overlapping pair, welds their matching vertices and then welds leftover border edges that now
 * join the same two vertices; it also repacks polygon selection groups into parallel lists for
 * extrusion. The overlap search computes every polygon's centroid first and reuses those centroids
 * in a pairwise comparison. That comparison records removed polygons and matched vertex pairs,
 * with the two matched-vertex lists kept in step by index. Removal, vertex welding and edge
 * welding then run in that order, and each later step checks ContainedInComponent again because
 * earlier steps can take vertices and edges out of the component.
 */
using System;
using System.Collections;
using LanlaNor;
using Vector3 = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns true and fills resultedEdges with the surviving edges of the removed polygons
        /// when at least one overlapping pair was found; otherwise it returns false and leaves
        /// resultedEdges empty but non-null.
        /// </summary>
        public static bool RemoveOverlappingPolygons_WithinSamGroup(Component c, ArrayList polysIn, out ArrayList resultedEdges)
        {
            // The out list is created first so callers get an empty list even on the false path.
            resultedEdges = new ArrayList();
            ArrayList polyNeighbors = new ArrayList();
            foreach (Polygon p in polysIn)
            {
                // Keeps only distinct, non-null polygons still in the component, so a duplicate in
                // polysIn is never compared with itself.
                if (p != null && p.ContainedInComponent() && !polyNeighbors.Contains(p))
                {
                    polyNeighbors.Add(p);
                }
            }
            // The match tolerance is 1% of the shortest non-zero edge, so it follows the mesh's
            // scale; for example, a shortest edge of 2.0 gives scale 0.02.
            float scale = 0.01f * (float)Util.GetShortestNoneZeroEdgeSize(polyNeighbors);
            ArrayList outPolysA = new ArrayList();
            ArrayList matchedVerticesA = new ArrayList();
            ArrayList matchedVerticesB = new ArrayList();
            Vector3[] pp = new Vector3[polyNeighbors.Count];
            BaseVertex[][] verticesArray = new BaseVertex[polyNeighbors.Count][];
            // Indexed by polyIndexInArray, not by the position in polyNeighbors, so it is sized to
            // the component's whole polygon array.
            bool[] ignorePolys = new bool[c.ar_Polys.Length];
            for (int i = 0; i < polyNeighbors.Count; i++)
            {
                Polygon p = (Polygon)polyNeighbors[i];
                BaseVertex[] currentPolyVertices = null;
                Vector3 vP = Vector3.Zero;
                currentPolyVertices = p.GetVertexArray();
                foreach (BaseVertex bv in currentPolyVertices)
                {
                    // Sums the vertex positions and then divides by the count on the next line to
                    // get the centroid, which serves as a cheap pre-filter for the pairwise test.
                    vP += c.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX;
                }
                vP *= 1.0f / currentPolyVertices.Length;
                verticesArray[i] = currentPolyVertices;
                pp[i] = vP;
            }
            // The centroid filter is ten times looser than the per-vertex tolerance; with scale
            // 0.02 the centroids must differ by less than 0.2 on every axis.
            float delta = 10f * scale;
            for (int i = 0; i < polyNeighbors.Count; i++)
            {
                Polygon pA = (Polygon)polyNeighbors[i];
                // Once a polygon has been matched as pB, it is skipped both as pA and as pB, so
                // each polygon joins at most one recorded pair as pB.
                if (ignorePolys[pA.polyIndexInArray]) continue;
                for (int j = i + 1; j < polyNeighbors.Count; j++)
                {
                    Polygon pB = (Polygon)polyNeighbors[j];
                    if (pB == pA) continue;
                    if (ignorePolys[pB.polyIndexInArray]) continue;
                    // The local named A holds the j-th polygon's data and the one named B holds
                    // the i-th polygon's data; the comparison below is symmetric except for the
                    // edge-direction test.
                    BaseVertex[] verticesArrayA = verticesArray[j];
                    Vector3 vPA = pp[j];
                    BaseVertex[] verticesArrayB = verticesArray[i];
                    // Only polygons with equal vertex counts can match vertex for vertex.
                    if (verticesArrayA.Length != verticesArrayB.Length) continue;
                    Vector3 vPB = pp[i];
                    if (System.Math.Abs(vPA.X - vPB.X) < delta && System.Math.Abs(vPA.Y - vPB.Y) < delta && System.Math.Abs(vPA.Z - vPB.Z) < delta)
                    {
                        ArrayList matchesA = new ArrayList();
                        ArrayList matchesB = new ArrayList();
                        bool poly_overlaps_found = false;
                        // The first pass tries B's winding as stored and the second tries it
                        // reversed, so polygons facing opposite ways can still match.
                        for (int modifier = 0; modifier < 2; modifier++)
                        {
                            BaseVertex[] verticesArrayBChecked;
                            if (modifier == 0) //keep the current order
                                verticesArrayBChecked = verticesArrayB;
                            else //invert the order
                            {
                                verticesArrayBChecked = new BaseVertex[verticesArrayB.Length];
                                for (int i3 = 0; i3 < verticesArrayB.Length; i3++)
                                {
                                    // Reverses the order, so for vertices b0..b3 the checked array
                                    // becomes b3, b2, b1, b0.
                                    verticesArrayBChecked[i3] = verticesArrayB[verticesArrayB.Length - 1 - i3];
                                }
                            }
                            // n is a cyclic offset into B; with four vertices and n = 1, A[0]
                            // pairs with B[1] and A[3] pairs with B[0].
                            for (int n = 0; n < verticesArrayA.Length; n++)
                            {
                                bool endLoop = true;
                                for (int df = 0; df < verticesArrayA.Length; df++)
                                {
                                    BaseVertex currentBaseVertex_current = verticesArrayA[df];
                                    Vector3 current_PosA = c.ar_VertexGeometryInfos[currentBaseVertex_current.vertexIndexInArray].vPos_XXX;
                                    BaseVertex currentBaseVertex_next = verticesArrayBChecked[(df + n) % verticesArrayA.Length];
                                    Vector3 current_PosB = c.ar_VertexGeometryInfos[currentBaseVertex_next.vertexIndexInArray].vPos_XXX;
                                    // Any vertex pair farther apart than scale rules out this
                                    // offset; all pairs must lie within scale.
                                    if ((current_PosA - current_PosB).Length() > scale)
                                    {
                                        endLoop = false;
                                        break;
                                    }
                                }
                                // The positions line up, so the edges are checked next to reject
                                // alignments whose corresponding edges run in opposite directions.
                                if (endLoop)
                                {
                                    bool endLoop2 = true;
                                    for (int df = 0; df < verticesArrayA.Length; df++)
                                    {
                                        BaseVertex currentBaseVertex_current = verticesArrayA[df];
                                        Vector3 current_PosA = c.ar_VertexGeometryInfos[currentBaseVertex_current.vertexIndexInArray].vPos_XXX;
                                        BaseVertex currentBaseVertex_next = verticesArrayA[(df + 1) % verticesArrayA.Length];
                                        Vector3 next_PosA = c.ar_VertexGeometryInfos[currentBaseVertex_next.vertexIndexInArray].vPos_XXX;

                                        BaseVertex currentBaseVertex_current_b = verticesArrayBChecked[(df + n) % verticesArrayA.Length];
                                        Vector3 current_PosB = c.ar_VertexGeometryInfos[currentBaseVertex_current_b.vertexIndexInArray].vPos_XXX;
                                        BaseVertex currentBaseVertex_next_b = verticesArrayBChecked[(df + n + 1) % verticesArrayA.Length];
                                        Vector3 next_PosB = c.ar_VertexGeometryInfos[currentBaseVertex_next_b.vertexIndexInArray].vPos_XXX;

                                        // All three dot products must be non-negative: the two
                                        // polygons' edges, and each edge compared with the vector
                                        // from B's matching vertex to A's other end, must point
                                        // the same general way.
                                        if (Vector3.Dot(next_PosA - current_PosA, next_PosB - current_PosB) < 0 || Vector3.Dot(next_PosA - current_PosA, next_PosA - current_PosB) < 0 || Vector3.Dot(current_PosA - next_PosA, current_PosA - next_PosB) < 0)
                                        {
                                            endLoop2 = false;
                                            break;
                                        }
                                    }
                                    if (endLoop2)
                                    {
                                        // Records matched vertex pairs in the same order in
                                        // matchesA and matchesB, which the welding loop later
                                        // reads by shared index.
                                        for (int df = 0; df < verticesArrayA.Length; df++)
                                        {
                                            BaseVertex currentBaseVertex_current_b = verticesArrayA[df];

                                            BaseVertex currentBaseVertex_current = verticesArrayBChecked[(df + n) % verticesArrayA.Length];

                                            matchesA.Add(currentBaseVertex_current_b);
                                            matchesB.Add(currentBaseVertex_current);
                                        }
                                        // Only pB is marked as ignored, yet both polygons are
                                        // queued for removal.
                                        ignorePolys[pB.polyIndexInArray] = true;
                                        outPolysA.Add(pB);
                                        outPolysA.Add(pA);
                                        matchedVerticesA.Add(matchesA);
                                        matchedVerticesB.Add(matchesB);
                                        poly_overlaps_found = true;
                                        break;
                                    }
                                }
                            }
                            // Stops trying the reversed winding once the stored order has matched.
                            if (poly_overlaps_found) break;
                        }
                    }
                }
            }
            if (outPolysA.Count > 0)
            {
                // Collects the edges before removal, because the polygons' edge arrays cannot be
                // read once the polygons are deleted.
                ArrayList allEdgesA = new ArrayList();
                foreach (Polygon p in outPolysA)
                {
                    foreach (BaseEdge bEdge in p.GetEdgeArray())
                    {
                        if (!allEdgesA.Contains(bEdge)) allEdgesA.Add(bEdge);
                    }
                }
                // Tidies the subobject arrays before reading ar_Polys for the selection snapshot.
                c.TidyUpSubobjectArrays();

                // RemovePolygons is driven by the selected flag here, so the current selection is
                // saved, replaced by the overlap polygons, and restored afterwards.
                ArrayList prevSelection = new ArrayList();
                foreach (Polygon p in c.ar_Polys)
                {
                    if (p != null && p.selected)
                    {
                        prevSelection.Add(p);
                    }
                }
                foreach (Polygon p in c.ar_Polys)
                {
                    if (p != null)
                    {
                        p.selected = false;
                    }
                }
                foreach (Polygon p in outPolysA)
                {
                    if (p != null)
                    {
                        p.selected = true;
                    }
                }
                // Deletes every polygon in outPolysA, which means both polygons of each matched
                // pair.
                Util.RemovePolygons(c, outPolysA);

                // Compacts the arrays again after removal, before the saved selection is
                // reapplied.
                c.TidyUpSubobjectArrays();
                foreach (object bo in prevSelection)
                {
                    ((Polygon)bo).selected = true;
                }

                for (int i = 0; i < matchedVerticesA.Count; i++)
                {
                    ArrayList manyVertices0 = (ArrayList)matchedVerticesA[i];
                    ArrayList manyVertices1 = (ArrayList)matchedVerticesB[i];
                    for (int j = 0; j < manyVertices0.Count; j++)
                    {
                        Vertex v0 = (Vertex)manyVertices0[j];
                        Vertex v1 = (Vertex)manyVertices1[j];
                        // Skips pairs that already share a vertex or whose vertices were dropped
                        // by the removal or by an earlier weld in this loop.
                        if (v0 != v1 && v0.ContainedInComponent() && v1.ContainedInComponent())
                        {
                            ModelUtil.Weld2Vertices(v0, v1, false, false, false, true, false, null);
                        }
                    }
                }
                // After welding, two edges may join the same vertex pair; this pass finds them and
                // merges them.
                foreach (Edge bEdge in allEdgesA)
                {
                    if (bEdge.ContainedInComponent())
                    {
                        Vertex vA = (Vertex)bEdge.GetVertA();
                        Vertex vB = (Vertex)bEdge.GetVertB();
                        // An edge that appears in both vertices' edge arrays joins vA and vB.
                        BaseEdge[] edgesA = vA.GetEdgeArray();
                        BaseEdge[] edgesB = vB.GetEdgeArray();
                        Edge borderSideEdgeA = null;
                        Edge borderSideEdgeB = null;

                        foreach (Edge bEdgeSideA in edgesA)
                        {
                            foreach (Edge bEdgeSideB in edgesB)
                            {
                                // Only border edges, which have a missing polygon on one side, are
                                // candidates for merging.
                                if (bEdgeSideA == bEdgeSideB && (bEdgeSideA.GetPolyA() == null || bEdgeSideA.GetPolyB() == null) && (bEdgeSideB.GetPolyA() == null || bEdgeSideB.GetPolyB() == null))
                                {
                                    // The edge under examination becomes side A and any other
                                    // coinciding border edge becomes side B; if several others
                                    // exist, the last one found wins.
                                    if (bEdgeSideA == bEdge)
                                    {
                                        borderSideEdgeA = bEdgeSideA;
                                    }
                                    else
                                    {
                                        borderSideEdgeB = bEdgeSideA;
                                    }
                                }
                            }
                        }
                        // Welds only when two distinct border edges were found between the same
                        // vertices.
                        if (borderSideEdgeA != null && borderSideEdgeB != null && borderSideEdgeA != borderSideEdgeB)
                        {
                            WeldOverlapEdges(c, borderSideEdgeA, borderSideEdgeB);
                        }
                    }
                }
                // Reports the collected edges that are still in the component after all removals
                // and welds.
                foreach (Edge bEdge in allEdgesA)
                {
                    if (bEdge.ContainedInComponent())
                    {
                        resultedEdges.Add(bEdge);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds three parallel lists, one entry per selection group: a copy of the group's
        /// polygons, its normal, and its boundary edges flattened into a single list.
        /// </summary>
        public static void CreatePolygonExtrudeGroups(Component component, ArrayList polySelecctionGroups, out ArrayList extrudePolyGroups, out ArrayList extrudePolyGroupNormals, out Vector3 vAverageNormal, out ArrayList borderEdgeGroups)
        {
            extrudePolyGroups = new ArrayList();
            extrudePolyGroupNormals = new ArrayList();
            borderEdgeGroups = new ArrayList();
            vAverageNormal = Vector3.Zero;
            foreach (PolygonSelectionGroup polyGroup in polySelecctionGroups)
            {
                // vAverageNormal is the plain sum of the group normals, with no division or
                // normalization; with no groups it stays Vector3.Zero.
                vAverageNormal = vAverageNormal + polyGroup.normal;
            }
            foreach (PolygonSelectionGroup polyGroup in polySelecctionGroups)
            {
                ArrayList extrudePolyGroup = new ArrayList();
                // Copies the polygons into a new list, so the extrude group does not share the
                // selection group's list.
                foreach (Polygon p in polyGroup.polys)
                {
                    extrudePolyGroup.Add(p);
                }
                extrudePolyGroups.Add(extrudePolyGroup);
                extrudePolyGroupNormals.Add(polyGroup.normal);

                ArrayList allBorderEdges = new ArrayList();
                // A group can have several boundary loops; their edges are concatenated into one
                // list without removing duplicates.
                foreach (ArrayList arBorder in polyGroup.edgeBoundarys)
                {
                    foreach (Edge bEdge in arBorder)
                    {
                        allBorderEdges.Add(bEdge);
                    }
                }
                borderEdgeGroups.Add(allBorderEdges);
            }
        }
    }
}
