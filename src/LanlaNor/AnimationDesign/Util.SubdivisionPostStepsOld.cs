/*
 * Post-processing steps for a subdivided or plane-cut mesh, each working in place on a Component's
 * per-element info arrays (vertex, edge and polygon structs indexed by element number) and spread
 * over threads with Parallel.ForEach on Partitioner ranges. After a parent component has been
 * subdivided into a child, one step points the child's corner vertices at the new polygons and
 * builds the smooth and attaching groups of each face vertex, and another copies transform flags
 * down from parent vertices and widens them by one edge ring. For a plane cut,
 * UpdatePolyCutFlag_POST_Old_474 or UpdatePolyCutFlagWPoints_POST_Old_474 raises the polygon cut
 * flags, the former also creating vertex and edge cut points. UpdatePolyCutPtsW3Pts_POST_Old_474
 * then links the cut points found on each chosen polygon. The caller owns every flag and cut point
 * array, and each must be at least as long as the element count it is indexed by.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// For parent polygon a, the child polygons made from it start at index
        /// polyDividingPolyIndices[a], one per parent corner. The face vertex made from it sits
        /// after all copied parent vertices and edge vertices. Each iteration touches only data for
        /// polygon a and its corners, though a corner vertex shared by several polygons is updated
        /// from each of them.
        /// </summary>
        private static void FormSmoothGroupForNewVertex_POST_Old_474(int polyOffset, int[] polyDividingPolyIndices, Component component, Component parentComponent)
        {
            // The range covers polyDividingPolyIndices, so every index a must also be a valid
            // position in the parent's ar_Polys.
            Parallel.ForEach(Partitioner.Create(0, polyDividingPolyIndices.Length), range =>
            {
                for (int a = range.Item1; a < range.Item2; a++)
                {
                    // Parent polygon a is read by position in ar_Polys, so the parent's polygon
                    // array must line up with polyDividingPolyIndices and hold no null entries in
                    // that range.
                    Polygon polyProto = (Polygon)parentComponent.ar_Polys[a];
                    // Corner count of the parent polygon; it drives the corner walk below and
                    // picks the smooth group layout the face vertex gets.
                    int ver = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].numVertexs_XXX;

                    for (int b = 0; b < ver; b++)
                    {
                        int vIndex;
                        // Takes corner (b + 1) % ver, so child polygon b goes to the next corner
                        // round. Corners 0 to 3 live in fixed fields and later ones in
                        // vertexsExtended from offset 4. For a pentagon, b = 3 reads
                        // vertexsExtended[0] and b = 4 wraps to vertex0.
                        switch ((b + 1) % ver)
                        {
                            case 0:
                                vIndex = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].vertex0;
                                break;
                            case 1:
                                vIndex = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].vertex1;
                                break;
                            case 2:
                                vIndex = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].vertex2;
                                break;
                            case 3:
                                vIndex = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].vertex3;
                                break;
                            default:
                                vIndex = parentComponent.ar_PolyVertexInfos[polyProto.polyIndexInArray].vertexsExtended[(b + 1) % ver - 4];
                                break;
                        }

                        // The child vertex at the parent's vertex index stands for the same
                        // corner, because copied vertices keep their parent numbering. ReplacePoly
                        // gets polygon a and child polygon polyOffset + polyDividingPolyIndices[a]
                        // + b. For a quad with polyDividingPolyIndices[a] = 20 and polyOffset 0:
                        // vertex1 gets 20, vertex2 gets 21, vertex3 gets 22 and vertex0 gets 23.
                        Vertex.ReplacePoly(component.ar_Vertexs[vIndex], a, polyOffset + polyDividingPolyIndices[a] + b);
                    }

                    // Face vertices come after the parent's vertex copies and its edge vertices.
                    // For a parent with 8 vertices and 12 edges, the face vertex of polygon 2 is
                    // child vertex 22.
                    var newVertex = (Vertex)component.ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + a];

                    // Every face vertex gets exactly one smooth group, holding all child polygons
                    // around it.
                    newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].numSmoothGroups = 1;
                    // Triangles and quads fill the fixed poly0 to poly3 slots directly with
                    // polyDividingPolyIndices[a] through polyDividingPolyIndices[a] + ver - 1.
                    // Larger polygons need more slots, so AssignPolys fills the group from an
                    // array of the child polygon objects.
                    if (ver == 4)
                    {
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.numPolys = 4;
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[a];
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[a] + 1;
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[a] + 2;
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly3 = polyDividingPolyIndices[a] + 3;
                    }
                    else if (ver == 3)
                    {
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.numPolys = 3;
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[a];
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[a] + 1;
                        newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[a] + 2;
                    }
                    else
                    {
                        // Collects the ver child polygons in order from component.ar_Polys, so
                        // those child polygons must already exist in the child component.
                        var relatedPolys = new BasePolygon[ver];
                        for (int b = 0; b < ver; b++)
                        {
                            relatedPolys[b] = (Polygon)component.ar_Polys[polyDividingPolyIndices[a] + b];
                        }
                        VertexSmoothGroup.AssignPolys(ref newVertex.component.ar_VertexSmoothGroupInfos[newVertex.vertexIndexInArray].smoothGroup0, relatedPolys);
                    }

                    // The face vertex gets one attaching group holding one smooth group that
                    // refers to vertex smooth group 0, with both extended lists cleared.
                    int vertIndex = newVertex.vertexIndexInArray;
                    component.ar_VertexAttachingGroupInfos[vertIndex].numAttachingGroups = 1;
                    component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroup0.polysExtended = null;
                    component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroup0.numSmoothGroups = 1;
                    component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                    component.ar_VertexAttachingGroupInfos[vertIndex].attachingGroup0.smoothGroup0.polysExtended = null;
                }
            });
        }

        /// <summary>
        /// Runs two passes separated by a snapshot: the first copies flags down from parent
        /// vertices, and the second marks both ends of every edge touching a flagged vertex. The
        /// second pass reads copiedFlags rather than the live array, so flags it sets do not spread
        /// further, and the flagged region grows by exactly one edge ring.
        /// </summary>
        private static void TransferTransformFlags_POST_Old_474(Component component, Component parentComponent)
        {
            // Snapshot of the flags after copying, with one entry per child vertex.
            bool[] copiedFlags = new bool[component.ar_Vertexs.Length];
            Parallel.ForEach(Partitioner.Create(0, component.ar_Vertexs.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    // -1 means the child vertex has no parent vertex. Such vertices keep whatever
                    // flag they already hold, and that value still goes into the snapshot.
                    if (component.vertexSubdivisionInfosParentVertexIndex[i] != -1)
                    {
                        component.vertexSubdivisionInfosTransformFlag[i] = parentComponent.vertexSubdivisionInfosTransformFlag[component.vertexSubdivisionInfosParentVertexIndex[i]];
                    }
                    copiedFlags[i] = component.vertexSubdivisionInfosTransformFlag[i];
                }
            });

            // This pass starts only after the first Parallel.ForEach returns, so the snapshot is
            // complete before any entry is read.
            Parallel.ForEach(Partitioner.Create(0, component.ar_Vertexs.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    if (copiedFlags[i])
                    {
                        Vertex vertex = (Vertex)component.ar_Vertexs[i];

                        // Walks the vertex's incident edges: edge0 to edge7 are fixed fields and
                        // the rest sit in edgesExtended from offset 8. For a vertex with 10 edges,
                        // j = 8 and 9 read edgesExtended[0] and [1].
                        for (int j = 0; j < component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; j++)
                        {
                            int edgeIndex;
                            switch (j)
                            {
                                case 0:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0;
                                    break;
                                case 1:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1;
                                    break;
                                case 2:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2;
                                    break;
                                case 3:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3;
                                    break;
                                case 4:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4;
                                    break;
                                case 5:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5;
                                    break;
                                case 6:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6;
                                    break;
                                case 7:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7;
                                    break;
                                default:
                                    edgeIndex = component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[j - 8];
                                    break;
                            }

                            // Only true is ever written, so a neighbour reached from several
                            // flagged vertices ends up flagged whatever the thread order.
                            component.vertexSubdivisionInfosTransformFlag[component.ar_EdgeGeometryInfos[edgeIndex].vertA] = true;
                            component.vertexSubdivisionInfosTransformFlag[component.ar_EdgeGeometryInfos[edgeIndex].vertB] = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Plain holder pairing two edges with two vertices, with no behaviour of its own.
        /// </summary>
        public struct TwoVerts
        {
            public Edge edgeA;
            public Edge edgeB;
            public Vertex vertA;
            public Vertex vertB;
        }

        /// <summary>
        /// Works in four passes over polygons, vertices, edges and polygons again, each starting
        /// after the previous one completes. Candidate vertices within snapRange of the plane
        /// through planePt, measured along vX, become vertex cut points. Candidate edges whose ends
        /// lie strictly on opposite sides become edge cut points. Polygon flags are only ever
        /// raised, so a polygon flagged on entry stays flagged.
        /// </summary>
        private static void UpdatePolyCutFlag_POST_Old_474(bool[] ar_PolyCutFlages, Component component, bool[] ar_VertexCutFlages, bool[] ar_EdgeCutFlages, float[] ar_VertPositions, Vector3 planePt, Vector3 vX, float snapRange, ModelDesigner.CutPoint_New[] ar_Vert_CutPts, ModelDesigner.CutPoint_New[] ar_Edge_CutPts, float snapRange2, bool limitToScrLine, Vector2 scrPtA, Vector2 scrPtB, float[] ar_VertexScrPresentInfosScrZ, float[] ar_VertexScrPresentInfosScrX, float[] ar_VertexScrPresentInfosScrY)
        {
            Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    // Pass 1: each flagged polygon marks all its vertices and edges as candidates,
                    // so only elements of flagged polygons are measured later.
                    if (component.ar_Polys[i] != null)
                    {
                        if (ar_PolyCutFlages[i])
                        {
                            for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)
                            {

                                // Corners 0 to 3 are handled in the switch, which continues to the
                                // next corner; only corners from 4 on fall through to
                                // vertexsExtended[a - 4].
                                switch (a)
                                {
                                    case 0: ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex0] = true; continue;
                                    case 1: ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex1] = true; continue;
                                    case 2: ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex2] = true; continue;
                                    case 3: ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex3] = true; continue;
                                }

                                ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertexsExtended[a - 4]] = true;

                            }//end for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)

                            for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)
                            {

                                switch (a)
                                {
                                    case 0: ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge0] = true; continue;
                                    case 1: ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge1] = true; continue;
                                    case 2: ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge2] = true; continue;
                                    case 3: ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge3] = true; continue;
                                }

                                ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edgesExtended[a - 4]] = true;

                            }//end for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)

                        }//end if (ar_PolyCutFlages[i])

                    }//end if (component.ar_Polys[i] != null)

                }//end for (int i = range.Item1; i < range.Item2; ++i)

            });

            // Pass 2 measures only vertices that pass 1 marked.
            Parallel.ForEach(Partitioner.Create(0, component.ar_Vertexs.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    if (component.ar_Vertexs[i] != null && ar_VertexCutFlages[i])
                    {
                        // Signed distance from the plane along vX. It is written only for
                        // candidate vertices; entries for other vertices are left as they were.
                        ar_VertPositions[i] = Vector3.Dot(component.ar_VertexGeometryInfos[i].vPos_XXX - planePt, vX);

                        // Within snapRange the vertex itself becomes the cut point: with snapRange
                        // 0.01, a distance of -0.004 snaps. Otherwise the vertex drops out of the
                        // candidate set, and later passes rely on that.
                        if (Math.Abs(ar_VertPositions[i]) < snapRange)
                        {
                            ar_VertexCutFlages[i] = true;
                            ModelDesigner.CutPoint_New cp = new ModelDesigner.CutPoint_New();
                            cp.vertex = ((Vertex)component.ar_Vertexs[i]);
                            ar_Vert_CutPts[i] = cp;
                        }
                        else
                        {
                            ar_VertexCutFlages[i] = false;
                        }

                    }//end if (component.ar_Vertexs[i] != null && ar_VertexCutFlages[i])

                }//end for (int i = range.Item1; i < range.Item2; ++i)

            });

            Parallel.ForEach(Partitioner.Create(0, component.ar_Edges.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    // Pass 3 judges each candidate edge from the endpoint distances computed in
                    // pass 2.
                    if (component.ar_Edges[i] != null && ar_EdgeCutFlages[i])
                    {
                        float tempA = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertA];
                        float tempB = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertB];

                        // An edge gets its own cut point only when neither endpoint snapped. If
                        // one did, that vertex represents the crossing, and the edge keeps its
                        // candidate flag without a cut point.
                        if (ar_Vert_CutPts[component.ar_EdgeGeometryInfos[i].vertA] == null && ar_Vert_CutPts[component.ar_EdgeGeometryInfos[i].vertB] == null)
                        {
                            // A strictly negative product means the ends lie on opposite sides. A
                            // zero product or both ends on one side clears the edge flag.
                            if (tempA * tempB < 0)
                            {
                                ar_EdgeCutFlages[i] = true;
                                // Fraction of the way from vertA to the crossing, interpolated
                                // linearly from the distances: tempA = 0.3 and tempB = -0.9 give
                                // 0.3 / 1.2 = 0.25. The denominator cannot be zero because the
                                // product was negative.
                                float edgePosition = Math.Abs(tempA) / (Math.Abs(tempA) + Math.Abs(tempB));
                                ModelDesigner.CutPoint_New cp = new ModelDesigner.CutPoint_New();
                                cp.edge = ((Edge)component.ar_Edges[i]);
                                cp.edgePosition = edgePosition;
                                ar_Edge_CutPts[i] = cp;
                            }
                            else
                            {
                                ar_EdgeCutFlages[i] = false;
                            }
                        }

                        // An edge also counts as cut when either endpoint snapped, so both
                        // polygons beside an edge that only touches a cut vertex get flagged. The
                        // -1 checks skip missing endpoints.
                        bool cutEdge = ar_EdgeCutFlages[i];
                        if (!cutEdge)
                        {
                            if (component.ar_EdgeGeometryInfos[i].vertA > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[i].vertA])
                            {
                                cutEdge = true;
                            }
                            else if (component.ar_EdgeGeometryInfos[i].vertB > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[i].vertB])
                            {
                                cutEdge = true;
                            }
                        }

                        if (cutEdge)
                        {
                            // polyA and polyB are the polygons on either side of the edge, and -1
                            // marks a side with none.
                            if (component.ar_EdgeGeometryInfos[i].polyA > -1)
                            {
                                ar_PolyCutFlages[component.ar_EdgeGeometryInfos[i].polyA] = true;
                            }
                            if (component.ar_EdgeGeometryInfos[i].polyB > -1)
                            {
                                ar_PolyCutFlages[component.ar_EdgeGeometryInfos[i].polyB] = true;
                            }
                        }

                    }//end if (component.ar_Edges[i] != null && ar_EdgeCutFlages[i])

                }//end for (int i = range.Item1; i < range.Item2; ++i)

            });

            // Pass 4 runs over every polygon, not just flagged ones. It raises the flag of any
            // polygon with a surviving cut vertex or cut edge, which takes in polygons reached
            // only through shared elements.
            Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)
                        {

                            switch (a)
                            {
                                // Each case moves to the next corner when the vertex is not
                                // flagged, and otherwise raises the polygon flag; the flag is
                                // never cleared here.
                                case 0: if (!ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex0]) continue; ar_PolyCutFlages[i] = true; continue;
                                case 1: if (!ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex1]) continue; ar_PolyCutFlages[i] = true; continue;
                                case 2: if (!ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex2]) continue; ar_PolyCutFlages[i] = true; continue;
                                case 3: if (!ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertex3]) continue; ar_PolyCutFlages[i] = true; continue;
                            }

                            if (ar_VertexCutFlages[component.ar_PolyVertexInfos[i].vertexsExtended[a - 4]]) ar_PolyCutFlages[i] = true;

                        }//end for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)


                        for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)
                        {

                            switch (a)
                            {
                                case 0: if (!ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge0]) continue; ar_PolyCutFlages[i] = true; continue; ;
                                case 1: if (!ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge1]) continue; ar_PolyCutFlages[i] = true; continue; ;
                                case 2: if (!ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge2]) continue; ar_PolyCutFlages[i] = true; continue; ;
                                case 3: if (!ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edge3]) continue; ar_PolyCutFlages[i] = true; continue; ;
                            }

                            if (ar_EdgeCutFlages[component.ar_PolyEdgeInfos[i].edgesExtended[a - 4]]) ar_PolyCutFlages[i] = true;

                        }//end for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)

                    }//end if (component.ar_Polys[i] != null)

                }//end for (int i = range.Item1; i < range.Item2; ++i)

            });
        }

        /// <summary>
        /// Raises the cut flag of every polygon listed in any cell of the
        /// polygonCubicCellContainer2 grid, whatever its position. Cells are visited one after
        /// another, and only one cell's polygons are flagged in parallel. A polygon listed in
        /// several cells is flagged again, with the same result, since only true is written.
        /// </summary>
        private static void UpdatePolyCutFlagWPoints_POST_Old_474(bool[] ar_PolyCutFlages, Component component, Vector3 planePt, Vector3 cutPlaneNormal)
        {
            for (int i = 0; i < component.polygonCubicCellContainer2.polyCells.GetLength(0); i++)
            {
                for (int j = 0; j < component.polygonCubicCellContainer2.polyCells.GetLength(1); j++)
                {
                    for (int k = 0; k < component.polygonCubicCellContainer2.polyCells.GetLength(2); k++)
                    {
                        if (component.polygonCubicCellContainer2.polyCells[i, j, k].polys.Length > 0)
                        {
                            // Partitions this cell's polys list, whose entries are polygon indices
                            // into ar_PolyCutFlages.
                            Parallel.ForEach(Partitioner.Create(0, component.polygonCubicCellContainer2.polyCells[i, j, k].polys.Length), range =>
                            {
                                for (int a = range.Item1; a < range.Item2; ++a)
                                {
                                    ar_PolyCutFlages[component.polygonCubicCellContainer2.polyCells[i, j, k].polys[a]] = true;
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the vertex and edge cut points that UpdatePolyCutFlag_POST_Old_474 stores in
        /// ar_Vert_CutPts and ar_Edge_CutPts, so those arrays must be filled first. Each visible,
        /// flagged polygon that passes the optional screen-line test is marked as cut. Every cut
        /// point on it is linked to every other, and the points are recorded only when there are
        /// three or more.
        /// </summary>
        private static void UpdatePolyCutPtsW3Pts_POST_Old_474(System.Collections.ArrayList[] arPolyCutPts, bool[] ar_PolyCutFlages, Component component, bool[] ar_VertexCutFlages, bool[] ar_EdgeCutFlages, float[] ar_VertPositions, Vector3 planePt, Vector3 vX, float snapRange, ModelDesigner.CutPoint_New[] ar_Vert_CutPts, ModelDesigner.CutPoint_New[] ar_Edge_CutPts, float snapRange2, bool limitToScrLine, Vector2 scrPtA, Vector2 scrPtB, float[] ar_VertexScrPresentInfosScrZ, float[] ar_VertexScrPresentInfosScrX, float[] ar_VertexScrPresentInfosScrY)
        {
            Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; ++i)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        Polygon polyProto = (Polygon)component.ar_Polys[i];

                        // Hidden polygons are never cut, even when flagged.
                        if (!polyProto.hidden)
                        {
                            if (ar_PolyCutFlages[i])
                            {
                                bool pass = false;
                                // With limitToScrLine, only polygons touching the screen segment
                                // from scrPtA to scrPtB pass; without it, every flagged polygon
                                // passes.
                                if (limitToScrLine)
                                {

                                    #region 这段是筛选出合适的poly
                                    Edge[] eds = System.Array.ConvertAll(LanlaNor.BasePolygon.GetEdgeArray(polyProto), x => (Edge)x);
                                    float ptAX, ptAY, ptBX, ptBY;
                                    for (int a = 0; a < eds.Length; a++)
                                    {
                                        // Edges whose screen points cannot be obtained are
                                        // skipped. The first edge whose screen segment crosses the
                                        // cutting segment accepts the polygon.
                                        if (component.GetEdgeScreenPoints(eds[a], out ptAX, out ptAY, out ptBX, out ptBY))
                                        {
                                            if (My3DUtil.TwoLinesIntersect(new Vector2(ptAX, ptAY), new Vector2(ptBX, ptBY), scrPtA, scrPtB))
                                            {
                                                pass = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!pass)
                                    {
                                        // Fallback when no edge crosses: a vertex within tolerance
                                        // 2.0 of the segment, as judged by
                                        // FindMouseOverLinePosition, accepts the polygon. This
                                        // catches a polygon that meets the segment only at a
                                        // corner.
                                        Vertex[] verts = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(polyProto), x => (Vertex)x);
                                        float tolerance = 2.0f;

                                        for (int a = 0; a < verts.Length; a++)
                                        {
                                            // Only vertices with screen depth strictly between 0
                                            // and 1 are tested, so vertices outside that range
                                            // cannot accept the polygon.
                                            if (ar_VertexScrPresentInfosScrZ[verts[a].vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[verts[a].vertexIndexInArray] < 1)
                                            {
                                                float p;
                                                if (My3DUtil.FindMouseOverLinePosition(new System.Drawing.PointF(ar_VertexScrPresentInfosScrX[verts[a].vertexIndexInArray], ar_VertexScrPresentInfosScrY[verts[a].vertexIndexInArray]), new System.Drawing.PointF(scrPtA.X, scrPtA.Y), new System.Drawing.PointF(scrPtB.X, scrPtB.Y), tolerance, out p))
                                                {
                                                    pass = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                }
                                else
                                {
                                    pass = true;
                                }

                                if (pass)
                                {
                                    // The modeling aid flag is set as soon as the polygon passes,
                                    // whether or not any cut points are found on it.
                                    component.ar_PolygonModelingAidInfos[i].cut = true;

                                    // p1 and p2 hold the first two cut points found and tempPts
                                    // the third onward. Vertex cut points are gathered before edge
                                    // cut points, each in the polygon's stored order.
                                    int numCutPts = 0;
                                    ModelDesigner.CutPoint_New p1 = null;
                                    ModelDesigner.CutPoint_New p2 = null;
                                    ArrayList tempPts = null;

                                    for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)
                                    {
                                        ModelDesigner.CutPoint_New vertCutPt = null;
                                        switch (a)
                                        {
                                            case 0: vertCutPt = ar_Vert_CutPts[component.ar_PolyVertexInfos[i].vertex0]; break;
                                            case 1: vertCutPt = ar_Vert_CutPts[component.ar_PolyVertexInfos[i].vertex1]; break;
                                            case 2: vertCutPt = ar_Vert_CutPts[component.ar_PolyVertexInfos[i].vertex2]; break;
                                            case 3: vertCutPt = ar_Vert_CutPts[component.ar_PolyVertexInfos[i].vertex3]; break;
                                            default: vertCutPt = ar_Vert_CutPts[component.ar_PolyVertexInfos[i].vertexsExtended[a - 4]]; break;
                                        }
                                        if (vertCutPt != null)
                                        {
                                            numCutPts++;

                                            // Linking keeps all collected points mutually
                                            // adjacent: the second point links to the first, and
                                            // each later point links both ways to p1, p2 and every
                                            // earlier point in tempPts. With points P, Q, R, S the
                                            // links are P–Q, R–P, R–Q, S–P, S–Q and S–R.
                                            if (p1 == null)
                                            {
                                                p1 = vertCutPt;
                                            }
                                            else if (p2 == null)
                                            {
                                                p2 = vertCutPt;
                                                vertCutPt.SetAdjCutPoint(p1);
                                                p1.SetAdjCutPoint(vertCutPt);
                                            }
                                            else
                                            {
                                                vertCutPt.SetAdjCutPoint(p1);
                                                p1.SetAdjCutPoint(vertCutPt);
                                                vertCutPt.SetAdjCutPoint(p2);
                                                p2.SetAdjCutPoint(vertCutPt);
                                                if (tempPts != null)
                                                {
                                                    for (int b = 0; b < tempPts.Count; b++)
                                                    {
                                                        vertCutPt.SetAdjCutPoint((ModelDesigner.CutPoint_New)tempPts[b]);
                                                        ((ModelDesigner.CutPoint_New)tempPts[b]).SetAdjCutPoint(vertCutPt);
                                                    }
                                                }
                                                if (tempPts == null)
                                                {
                                                    tempPts = new ArrayList();
                                                }
                                                tempPts.Add(vertCutPt);
                                            }

                                        }//end if (vertCutPt != null)

                                    }//end for (int a = 0; a < component.ar_PolyVertexInfos[i].numVertexs_XXX; a++)

                                    // Edge cut points join the same p1, p2, tempPts chain, so a
                                    // vertex point found above and an edge point found here also
                                    // become adjacent.
                                    for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)
                                    {
                                        ModelDesigner.CutPoint_New edgeCutPt = null;
                                        switch (a)
                                        {
                                            case 0: edgeCutPt = ar_Edge_CutPts[component.ar_PolyEdgeInfos[i].edge0]; break;
                                            case 1: edgeCutPt = ar_Edge_CutPts[component.ar_PolyEdgeInfos[i].edge1]; break;
                                            case 2: edgeCutPt = ar_Edge_CutPts[component.ar_PolyEdgeInfos[i].edge2]; break;
                                            case 3: edgeCutPt = ar_Edge_CutPts[component.ar_PolyEdgeInfos[i].edge3]; break;
                                            default: edgeCutPt = ar_Edge_CutPts[component.ar_PolyEdgeInfos[i].edgesExtended[a - 4]]; break;
                                        }
                                        if (edgeCutPt != null)
                                        {
                                            numCutPts++;

                                            if (p1 == null)
                                            {
                                                p1 = edgeCutPt;
                                            }
                                            else if (p2 == null)
                                            {
                                                p2 = edgeCutPt;
                                                edgeCutPt.SetAdjCutPoint(p1);
                                                p1.SetAdjCutPoint(edgeCutPt);
                                            }
                                            else
                                            {
                                                edgeCutPt.SetAdjCutPoint(p1);
                                                p1.SetAdjCutPoint(edgeCutPt);
                                                edgeCutPt.SetAdjCutPoint(p2);
                                                p2.SetAdjCutPoint(edgeCutPt);
                                                if (tempPts != null)
                                                {
                                                    for (int b = 0; b < tempPts.Count; b++)
                                                    {
                                                        edgeCutPt.SetAdjCutPoint((ModelDesigner.CutPoint_New)tempPts[b]);
                                                        ((ModelDesigner.CutPoint_New)tempPts[b]).SetAdjCutPoint(edgeCutPt);
                                                    }
                                                }
                                                if (tempPts == null)
                                                {
                                                    tempPts = new ArrayList();
                                                }
                                                tempPts.Add(edgeCutPt);
                                            }

                                        }//end if (edgeCutPt != null)

                                    }//end for (int a = 0; a < component.ar_PolyEdgeInfos[i].numEdges_XXX; a++)

                                    // Only polygons with three or more cut points get a list in
                                    // arPolyCutPts, ordered p1, p2, then tempPts. With exactly two
                                    // points tempPts is null: the pair is linked, but
                                    // arPolyCutPts[i] is left as it was.
                                    if (numCutPts > 2)
                                    {
                                        arPolyCutPts[i] = new ArrayList();
                                        arPolyCutPts[i].Add(p1);
                                        arPolyCutPts[i].Add(p2);
                                        foreach (ModelDesigner.CutPoint_New p3 in tempPts)
                                        {
                                            arPolyCutPts[i].Add(p3);
                                        }
                                    }

                                }//end if(pass)

                            }//end if (ar_PolyCutFlages[i])

                        }//end if (!polyProto.hidden)

                    }//end if (component.ar_Polys[i] != null)

                }//end for (int i = range.Item1; i < range.Item2; ++i)

            });

        }
    }
}
