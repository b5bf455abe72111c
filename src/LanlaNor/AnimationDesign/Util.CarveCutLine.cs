/*
 * Carves a cut route into a component's mesh. It walks consecutive pairs of cut points, where each
 * point sits on a vertex, on an edge or inside a polygon, and sends each qualifying pair to a
 * geometry helper that splits edges or faces and adds the connecting edge. Before the walk, it
 * optionally flags nearby vertex normals, counts the geometry the route will create and allocates
 * that space on the component. After each carved step, both points are rewritten to hold only
 * their resulting vertex, so the shared point is seen as a vertex by the next pair. New vertices
 * are returned in newVerts, edges are logged on the route, the ends of each unbroken carved run go
 * into endVertices, and the route is finally stored on the modeling-aid record of every logged
 * edge.
 */
using System;
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;

using System.Windows.Forms;

using LanlaNor;

using System.Management;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region Carve Cut Line
        /// <summary>
        /// Process-wide switch, false by default and shared by every call. When it is true and the
        /// component reports normals modified before the operation, the vertices around each cut
        /// point get their normal-modify flags set before any geometry changes.
        /// </summary>
        public static bool CutChangesCustomNormals = false;

        /// <summary>
        /// The extra cut vertices supply the side vertices that polygon cuts connect to.
        /// cutPointSplitInfos may be null, in which case no split records are built. hasActionDone
        /// turns true once any helper creates geometry. unselectedPolyEncountered reports that a
        /// pair was dropped by the hidden or selection filter.
        /// </summary>
        public static void CarveCutLine(bool dismissSecondExtraVertex, bool cutOnUnhiddenPolyOnly, bool cutSelectedPolysOnly, Component component, ModelDesigner.CutRoute cutRoute, bool isInitialPolyPtAtCutRouteStartPt, bool useExtraInfo, Vertex extraCutVertexA, Vertex extraCutVertexB, Vertex extraCutVertexC, Vertex extraCutVertexD, ArrayList cutPointSplitInfos, out bool hasActionDone, out bool unselectedPolyEncountered, out ArrayList newVerts)
        {
            // Assigned before anything else, so callers always get a list, which is empty when no
            // pair is carved.
            newVerts = new ArrayList();

            // Runs before the loop while each cut point still holds its original edge or polygon
            // reference; the loop later clears those references. Each point is checked in the
            // order vertex, edge, polygon, and only the first non-null one is used.
            if (component.normalsModifiedBeforeOperation == true && CutChangesCustomNormals == true)
            {
                foreach (ModelDesigner.CutPoint cutPoint in cutRoute.cutPoints)
                {
                    if (cutPoint.vertex != null)
                    {
                        BaseVertex.SetSurroundingVerticesNormalModifyFlags(cutPoint.vertex);
                    }
                    else if (cutPoint.edge != null)
                    {
                        BaseEdge.SetSurroundingVerticesNormalModifyFlags(cutPoint.edge);
                    }
                    else if (cutPoint.poly != null)
                    {
                        BasePolygon.SetSurroundingVerticesNormalModifyFlags(cutPoint.poly);
                    }
                }
            }

            int newPolygonArraySize = 0;
            int newEdgeArraySize = 0;
            int newVertexArraySize = 0;
            // The counts are taken from the route before any cut point is rewritten, and they size
            // the allocation on the next line.
            GetNewGeometryCountAlongCutLine(cutRoute, out newPolygonArraySize, out newEdgeArraySize, out newVertexArraySize);

            // Space is reserved on the component before any helper below creates polygons, edges
            // or vertices in it.
            component.AllocateNewGeometryInMemory(newPolygonArraySize, newEdgeArraySize, newVertexArraySize);

            // The route is marked carved up front, even if no pair ends up being cut.
            cutRoute.carved = true;
            hasActionDone = false;
            unselectedPolyEncountered = false;

            Vertex lastVertex = null;
            Vertex lastVertex2 = null;

            // Steps over Count-1 adjacent pairs, so a route with zero or one point does nothing.
            // Point B of step i is the same object as point A of step i+1, so any vertex written
            // into B here is what the next step starts from.
            for (int i = 0; i < cutRoute.cutPoints.Count - 1; i++)
            {
                ModelDesigner.CutPoint cutPointA = (ModelDesigner.CutPoint)cutRoute.cutPoints[i];
                ModelDesigner.CutPoint cutPointB = (ModelDesigner.CutPoint)cutRoute.cutPoints[i + 1];
                bool doTheCutOperation = false;
                bool cutPointContained_a = false;
                bool cutPointContained_b = false;

                // A point with none of vertex, edge or poly set leaves its flag false, which
                // blocks the cut for both pairs it belongs to.
                if (cutPointA.vertex != null)
                {
                    cutPointContained_a = LanlaNor.BaseVertex.ContainedInComponent(cutPointA.vertex);
                }
                else if (cutPointA.edge != null)
                {
                    cutPointContained_a = LanlaNor.BaseEdge.ContainedInComponent(cutPointA.edge);
                }
                else if (cutPointA.poly != null)
                {
                    cutPointContained_a = LanlaNor.BasePolygon.ContainedInComponent(cutPointA.poly);
                }

                if (cutPointB.vertex != null)
                {
                    cutPointContained_b = LanlaNor.BaseVertex.ContainedInComponent(cutPointB.vertex);
                }
                else if (cutPointB.edge != null)
                {
                    cutPointContained_b = LanlaNor.BaseEdge.ContainedInComponent(cutPointB.edge);
                }
                else if (cutPointB.poly != null)
                {
                    cutPointContained_b = LanlaNor.BasePolygon.ContainedInComponent(cutPointB.poly);
                }

                // Both ends must still belong to a component; otherwise this pair is skipped and
                // the current carved run ends below.
                doTheCutOperation = cutPointContained_a && cutPointContained_b;

                #region check unhidden poly and the select-a-polygon-only-to-cut-filter option
                // This filter only runs when one of the two options is set. It needs at least one
                // polygon shared by both points to pass the option's test.
                if (doTheCutOperation == true && (cutOnUnhiddenPolyOnly || cutSelectedPolysOnly))
                {
                    ArrayList commonPolys = ModelDesigner.CutPoint.GetCommonPolygonsBtw2CutPoints(cutPointA, cutPointB);
                    // With no common polygon, the filter does not veto the pair; each branch below
                    // then makes its own shared-face check and does nothing if that check fails.
                    if (commonPolys.Count > 0)
                    {
                        bool atLeastOneUnhiddenPoly = false;
                        foreach (Polygon commonPoly in commonPolys)
                        {
                            // In selected-only mode, a polygon qualifies only if it is both
                            // unhidden and selected. Otherwise, any unhidden polygon is enough.
                            // The first polygon that qualifies ends the search.
                            if (cutSelectedPolysOnly)
                            {
                                if (commonPoly.hidden == false)
                                {
                                    if (commonPoly.selected == true)
                                    {
                                        atLeastOneUnhiddenPoly = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (commonPoly.hidden == false)
                                {
                                    atLeastOneUnhiddenPoly = true;
                                    break;
                                }
                            }
                        }

                        // The flag is raised in either mode, including unhidden-only mode,
                        // whenever every shared polygon fails the test.
                        if (!atLeastOneUnhiddenPoly)
                        {
                            unselectedPolyEncountered = true;
                            doTheCutOperation = false;
                        }
                    }
                }
                #endregion

                if (doTheCutOperation == true)
                {
                    #region cut operation
                    // The branches dispatch on the kind of point A and then the kind of point B,
                    // using the same vertex, edge, polygon priority as the containment check. Each
                    // branch ends by making both points pure vertices.
                    if (cutPointA.vertex != null)
                    {
                        if (cutPointB.vertex != null)
                        {
                            bool validPoint = true;
                            // A zero-length step from a vertex to itself creates nothing. Because
                            // both points still hold a vertex, the step still counts as carved in
                            // the run tracking below.
                            if (cutPointA.vertex == cutPointB.vertex)
                            {
                                validPoint = false;
                            }

                            #region check If Vertex A and B are the endpoints of an Edge
                            // Check If they are the endpoints of an Edge
                            if (validPoint == true)
                            {
                                // If the two vertices already share an edge, no new edge is built.
                                // That edge is logged as a pass-through edge and in totalEdges, so
                                // it still receives the route at the end, while hasActionDone is
                                // left unchanged.
                                Edge[] edgesOnA = System.Array.ConvertAll(LanlaNor.BaseVertex.GetEdgeArray(cutPointA.vertex), x => (Edge)x);
                                foreach (Edge edge in edgesOnA)
                                {
                                    if ((LanlaNor.BaseEdge.GetVertA(edge) == cutPointA.vertex && LanlaNor.BaseEdge.GetVertB(edge) == cutPointB.vertex) || (LanlaNor.BaseEdge.GetVertA(edge) == cutPointB.vertex && LanlaNor.BaseEdge.GetVertB(edge) == cutPointA.vertex))
                                    {
                                        validPoint = false;
                                        cutRoute.passThrouEdges.Add(edge);
                                        cutRoute.totalEdges.Add(edge);
                                        break;
                                    }
                                }
                            }
                            #endregion

                            #region check if Vert A and B are not on the same poly
                            if (validPoint == true)
                            {
                                // Vertices that share no polygon cannot be joined by a single cut
                                // edge, so the step is skipped and B gets no new vertex.
                                LanlaNor.BasePolygon poly = LanlaNor.BaseVertex.GetCommonPolygon(cutPointA.vertex, cutPointB.vertex);
                                if (poly == null)
                                {
                                    validPoint = false;
                                }
                            }
                            #endregion

                            if (validPoint == true)
                            {
                                LanlaNor.Edge newEdge = null;
                                // Only used once both checks pass: the vertices differ, are not
                                // already joined, and share a polygon.
                                CreateAnEdgeBtwTwoVertices(component, cutPointA.vertex, cutPointB.vertex, out newEdge);

                                cutRoute.newEdges.Add(newEdge);
                                cutRoute.totalEdges.Add(newEdge);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                // Clearing edge and poly leaves each point holding only its
                                // vertex, so when point B becomes point A in the next step it
                                // takes the vertex branch instead of cutting its edge or polygon
                                // again.
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;
                            }
                        }
                        else if (cutPointB.edge != null)
                        {
                            // When A's vertex is an endpoint of B's edge, no connecting edge is
                            // drawn. B's edge is split at edgePosition, and both halves are
                            // logged, because the split itself puts the new vertex on an edge that
                            // reaches A.
                            if (cutPointA.vertex == LanlaNor.BaseEdge.GetVertA(cutPointB.edge) || cutPointA.vertex == LanlaNor.BaseEdge.GetVertB(cutPointB.edge))
                            {
                                LanlaNor.Vertex newVertB = null;
                                LanlaNor.Edge newEdge1B = null;
                                LanlaNor.Edge newEdge2B = null;
                                InsertOneVertexOnAnEdge(component, cutPointB.edge, cutPointB.edgePosition, false, out newVertB, out newEdge1B, out newEdge2B);

                                cutPointB.vertex = newVertB;

                                cutRoute.newEdges.Add(newEdge1B);
                                cutRoute.newEdges.Add(newEdge2B);

                                cutRoute.totalEdges.Add(newEdge1B);
                                cutRoute.totalEdges.Add(newEdge2B);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVertB);
                            }
                            else
                            {
                                bool validPoint = true;

                                if (validPoint == true)
                                {
                                    // Vertex A must lie on a polygon that also borders B's edge;
                                    // otherwise nothing is cut and B keeps no vertex.
                                    LanlaNor.BasePolygon poly = LanlaNor.BaseVertex.GetCommonPolygon(cutPointA.vertex, cutPointB.edge);
                                    if (poly == null)
                                    {
                                        validPoint = false;
                                    }
                                }

                                if (validPoint == true)
                                {
                                    LanlaNor.Vertex newVertB = null;
                                    LanlaNor.Edge newEdge1B = null;
                                    LanlaNor.Edge newEdge2B = null;
                                    LanlaNor.Edge newEdge3B = null;
                                    // The helper returns the new vertex on B's edge and three
                                    // edges. Only the first edge is logged on the route; the
                                    // second and third go into the split-info record with the new
                                    // vertex.
                                    CreateAnEdgeBtwOneVertexAndOneEdge(component, cutPointB.edge, cutPointB.edgePosition, cutPointA.vertex, out newVertB, out newEdge1B, out newEdge2B, out newEdge3B);

                                    cutPointB.vertex = newVertB;

                                    cutRoute.newEdges.Add(newEdge1B);

                                    cutRoute.totalEdges.Add(newEdge1B);

                                    hasActionDone = true;

                                    // make poly and edge null for cut point A and B after operation
                                    cutPointA.edge = null;
                                    cutPointA.poly = null;

                                    cutPointB.edge = null;
                                    cutPointB.poly = null;

                                    newVerts.Add(newVertB);

                                    // Split records are built only when the caller passed a list.
                                    if (cutPointSplitInfos != null)
                                    {
                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfo = new ModelDesigner.CutPointSplitInfo(newVertB, newEdge2B, newEdge3B);
                                        cutPointSplitInfos.Add(cutPointSplitInfo);
                                    }
                                }
                            }
                        }
                        else if (cutPointB.poly != null)
                        {
                            // Polygon B must share a polygon with vertex A before its interior is
                            // cut.
                            if (LanlaNor.BaseVertex.HaveCommonPolygon(cutPointA.vertex, cutPointB.poly))
                            {
                                Vertex extraA;
                                Vertex extraB;
                                if (isInitialPolyPtAtCutRouteStartPt)
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }
                                else
                                {
                                    extraA = extraCutVertexC;
                                    extraB = extraCutVertexD;
                                }

                                // get one vertex as extra vertex
                                Vertex extraVertexOne = null;
                                // The fallback side vertex is the first polygon vertex that is not
                                // A's vertex. It is used only if the extra-vertex search below
                                // returns null for extraA.
                                Vertex[] verticesOnB = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(cutPointB.poly), x => (Vertex)x);
                                foreach (Vertex vert in verticesOnB)
                                {
                                    if (vert != cutPointA.vertex)
                                    {
                                        extraVertexOne = vert;
                                        break;
                                    }
                                }

                                // Fills extraA and extraB from polygon B, vertex A and B's face
                                // point, replacing whatever the lines above stored in them.
                                FindExtraCutVertex(cutPointB.poly, cutPointA.vertex, cutPointB.facePoint, out extraA, out extraB);

                                // The caller's A/B pair wins over the computed pair only when
                                // useExtraInfo is set and extraCutVertexA is non-null.
                                if (extraCutVertexA != null && useExtraInfo == true)
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }

                                // Drops the second side vertex so the helper receives at most one.
                                if (dismissSecondExtraVertex == true)
                                {
                                    extraB = null;
                                }

                                Vertex newVert = null;
                                Edge newEdge = null;

                                // A new vertex is placed at B's face point with its texture
                                // coordinates, and an edge is joined from vertex A to it. The side
                                // vertex is extraA, or the fallback when extraA is null.
                                CutPolygonAtOnePointFromVertex(component, cutPointB.poly, cutPointB.facePoint, cutPointB.facePointTxU, cutPointB.facePointTxV, cutPointA.vertex, ((extraA != null) ? extraA : extraVertexOne), extraB, out newVert, out newEdge);

                                cutPointB.vertex = newVert;

                                cutRoute.newEdges.Add(newEdge);

                                cutRoute.totalEdges.Add(newEdge);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVert);
                            }
                        }
                    }
                    else if (cutPointA.edge != null)
                    {
                        if (cutPointB.vertex != null)
                        {
                            // This mirrors the vertex-on-edge case: B's vertex is an endpoint of
                            // A's edge, so A's edge is only split and both halves are logged.
                            if (cutPointB.vertex == LanlaNor.BaseEdge.GetVertA(cutPointA.edge) || cutPointB.vertex == LanlaNor.BaseEdge.GetVertB(cutPointA.edge))
                            {
                                LanlaNor.Vertex newVertA = null;
                                LanlaNor.Edge newEdge1A = null;
                                LanlaNor.Edge newEdge2A = null;
                                InsertOneVertexOnAnEdge(component, cutPointA.edge, cutPointA.edgePosition, false, out newVertA, out newEdge1A, out newEdge2A);

                                cutPointA.vertex = newVertA;

                                cutRoute.newEdges.Add(newEdge1A);
                                cutRoute.newEdges.Add(newEdge2A);

                                cutRoute.totalEdges.Add(newEdge1A);
                                cutRoute.totalEdges.Add(newEdge2A);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVertA);
                            }
                            else
                            {
                                bool validPoint = true;

                                // check if Vert A and B are not on the same poly
                                if (validPoint == true)
                                {
                                    // B's vertex must share a polygon with A's edge, or the pair
                                    // is skipped.
                                    LanlaNor.BasePolygon poly = LanlaNor.BaseVertex.GetCommonPolygon(cutPointB.vertex, cutPointA.edge);
                                    if (poly == null)
                                    {
                                        validPoint = false;
                                    }
                                }

                                if (validPoint == true)
                                {
                                    LanlaNor.Vertex newVertA = null;
                                    LanlaNor.Edge newEdge1A = null;
                                    LanlaNor.Edge newEdge2A = null;
                                    LanlaNor.Edge newEdge3A = null;

                                    // Same helper as the vertex-then-edge case with the roles
                                    // swapped. The new vertex on A's edge becomes A's vertex, and
                                    // edges two and three feed the split record.
                                    CreateAnEdgeBtwOneVertexAndOneEdge(component, cutPointA.edge, cutPointA.edgePosition, cutPointB.vertex, out newVertA, out newEdge1A, out newEdge2A, out newEdge3A);

                                    cutPointA.vertex = newVertA;

                                    cutRoute.newEdges.Add(newEdge1A);

                                    cutRoute.totalEdges.Add(newEdge1A);

                                    hasActionDone = true;

                                    // make poly and edge null for cut point A and B after operation
                                    cutPointA.edge = null;
                                    cutPointA.poly = null;

                                    cutPointB.edge = null;
                                    cutPointB.poly = null;

                                    newVerts.Add(newVertA);

                                    if (cutPointSplitInfos != null)
                                    {
                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfo = new ModelDesigner.CutPointSplitInfo(newVertA, newEdge2A, newEdge3A);
                                        cutPointSplitInfos.Add(cutPointSplitInfo);
                                    }
                                }
                            }
                        }
                        else if (cutPointB.edge != null)
                        {
                            // Two edges can be cut across only if a polygon lies on a side of
                            // both. Null sides, as on boundary edges, are never matched. Example:
                            // edge A with sides P and null, and edge B with sides Q and P, match
                            // on P.
                            bool haveCommonPoly = false;
                            LanlaNor.BasePolygon polyA_A = LanlaNor.BaseEdge.GetPolyA(cutPointA.edge);
                            LanlaNor.BasePolygon polyB_A = LanlaNor.BaseEdge.GetPolyB(cutPointA.edge);
                            LanlaNor.BasePolygon polyA_B = LanlaNor.BaseEdge.GetPolyA(cutPointB.edge);
                            LanlaNor.BasePolygon polyB_B = LanlaNor.BaseEdge.GetPolyB(cutPointB.edge);

                            if (polyA_A != null)
                            {
                                if (polyA_A == polyA_B || polyA_A == polyB_B)
                                {
                                    haveCommonPoly = true;
                                }
                            }

                            if (polyB_A != null)
                            {
                                if (polyB_A == polyA_B || polyB_A == polyB_B)
                                {
                                    haveCommonPoly = true;
                                }
                            }

                            if (haveCommonPoly)
                            {
                                #region split two edges at each split point and build a new edge between the two new vertices
                                LanlaNor.Vertex newVertA = null;
                                LanlaNor.Vertex newVertB = null;
                                LanlaNor.Edge newEdgeA = null;
                                LanlaNor.Edge newEdgeB = null;
                                LanlaNor.Edge newEdgeC1 = null;
                                LanlaNor.Edge newEdgeC2 = null;
                                LanlaNor.Edge newEdgeC3 = null;

                                // Both edges are split at their own positions and the two new
                                // vertices are joined by newEdgeA, which is the only edge logged
                                // on the route.
                                CreateAnEdgeBtwTwoEdges(component, cutPointA.edge, cutPointA.edgePosition, cutPointB.edge, cutPointB.edgePosition, out newVertA, out newVertB, out newEdgeA, out newEdgeB, out newEdgeC1, out newEdgeC2, out newEdgeC3);

                                cutPointA.vertex = newVertA;
                                // This is the only branch that marks the vertices as coming from
                                // edge splits.
                                cutPointA.vertexResultedFromEdgeSplit = true;
                                cutPointB.vertex = newVertB;
                                cutPointB.vertexResultedFromEdgeSplit = true;

                                cutRoute.newEdges.Add(newEdgeA);

                                cutRoute.totalEdges.Add(newEdgeA);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVertA);
                                newVerts.Add(newVertB);

                                if (cutPointSplitInfos != null)
                                {
                                    // The records are paired by whether newEdgeB touches newVertA.
                                    // If it does, newVertA goes with newEdgeB and C1, and newVertB
                                    // with C2 and C3. Otherwise the two vertices swap places in
                                    // those records.
                                    if (LanlaNor.BaseEdge.GetVertA(newEdgeB) == newVertA || LanlaNor.BaseEdge.GetVertB(newEdgeB) == newVertA)
                                    {
                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfoA = new ModelDesigner.CutPointSplitInfo(newVertA, newEdgeB, newEdgeC1);
                                        cutPointSplitInfos.Add(cutPointSplitInfoA);

                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfoB = new ModelDesigner.CutPointSplitInfo(newVertB, newEdgeC2, newEdgeC3);
                                        cutPointSplitInfos.Add(cutPointSplitInfoB);
                                    }
                                    else
                                    {
                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfoA = new ModelDesigner.CutPointSplitInfo(newVertB, newEdgeB, newEdgeC1);
                                        cutPointSplitInfos.Add(cutPointSplitInfoA);

                                        ModelDesigner.CutPointSplitInfo cutPointSplitInfoB = new ModelDesigner.CutPointSplitInfo(newVertA, newEdgeC2, newEdgeC3);
                                        cutPointSplitInfos.Add(cutPointSplitInfoB);
                                    }
                                }
                                #endregion
                            }
                        }
                        else if (cutPointB.poly != null)
                        {
                            // Polygon B has to be one of the two polygons on the sides of A's
                            // edge.
                            if (cutPointB.poly == LanlaNor.BaseEdge.GetPolyA(cutPointA.edge) || cutPointB.poly == LanlaNor.BaseEdge.GetPolyB(cutPointA.edge))
                            {
                                Vertex extraA;
                                Vertex extraB;
                                if (isInitialPolyPtAtCutRouteStartPt)
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }
                                else
                                {
                                    extraA = extraCutVertexC;
                                    extraB = extraCutVertexD;
                                }

                                // get one vertex as extra vertex

                                Vertex extraVertexOne = null;
                                // The fallback side vertex must be neither endpoint of A's edge,
                                // so the cut does not connect back onto that edge.
                                Vertex[] verticesOnB = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(cutPointB.poly), x => (Vertex)x);
                                foreach (Vertex vert in verticesOnB)
                                {
                                    if (vert != LanlaNor.BaseEdge.GetVertA(cutPointA.edge) && vert != LanlaNor.BaseEdge.GetVertB(cutPointA.edge))
                                    {
                                        extraVertexOne = vert;
                                        break;
                                    }
                                }

                                // This overload also takes A's edge and its split position. It
                                // fills extraA and extraB before the same caller override and
                                // dismiss rules as the vertex case.
                                FindExtraCutVertex(cutPointB.poly, cutPointA.edge, cutPointA.edgePosition, cutPointB.facePoint, out extraA, out extraB);

                                if (extraCutVertexA != null && useExtraInfo == true)
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }

                                if (dismissSecondExtraVertex == true)
                                {
                                    extraB = null;
                                }

                                Vertex newVertA = null;
                                Vertex newVertB = null;
                                LanlaNor.Edge newEdge = null;

                                // Splits A's edge at edgePosition and places a vertex at B's face
                                // point. newVertA is on the edge and becomes A's vertex; newVertB
                                // is on the face and becomes B's vertex.
                                CutPolygonAtOnePointFromEdge(component, cutPointB.poly, cutPointB.facePoint, cutPointB.facePointTxU, cutPointB.facePointTxV, cutPointA.edge, cutPointA.edgePosition, ((extraA != null) ? extraA : extraVertexOne), extraB, out newVertA, out newVertB, out newEdge);

                                cutPointA.vertex = newVertA;
                                cutPointB.vertex = newVertB;

                                cutRoute.newEdges.Add(newEdge);

                                cutRoute.totalEdges.Add(newEdge);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVertA);
                                newVerts.Add(newVertB);
                            }
                        }
                    }
                    else if (cutPointA.poly != null)
                    {
                        // Polygon-to-vertex: point A lies inside a polygon and point B is a vertex
                        // sharing that polygon. Unlike the vertex-then-polygon branch, there is no
                        // useExtraInfo override of the searched side vertices here.
                        if (cutPointB.vertex != null)
                        {
                            if (LanlaNor.BaseVertex.HaveCommonPolygon(cutPointB.vertex, cutPointA.poly))
                            {
                                Vertex extraA;
                                Vertex extraB;
                                if (isInitialPolyPtAtCutRouteStartPt)
                                {
                                    extraA = extraCutVertexC;
                                    extraB = extraCutVertexD;
                                }
                                else
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }

                                // get one vertex as extra vertex

                                Vertex extraVertexOne = null;
                                Vertex[] verticesOnA = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(cutPointA.poly), x => (Vertex)x);
                                foreach (Vertex vert in verticesOnA)
                                {
                                    if (vert != cutPointB.vertex)
                                    {
                                        extraVertexOne = vert;
                                        break;
                                    }
                                }

                                // Searches polygon A for side vertices relative to vertex B and
                                // A's face point; the result replaces the values set just above.
                                FindExtraCutVertex(cutPointA.poly, cutPointB.vertex, cutPointA.facePoint, out extraA, out extraB);

                                if (dismissSecondExtraVertex == true)
                                {
                                    extraB = null;
                                }

                                Vertex newVert = null;
                                Edge newEdge = null;

                                // The new vertex is created at A's face point and becomes A's
                                // vertex, joined by the new edge to vertex B.
                                CutPolygonAtOnePointFromVertex(component, cutPointA.poly, cutPointA.facePoint, cutPointA.facePointTxU, cutPointA.facePointTxV, cutPointB.vertex, ((extraA != null) ? extraA : extraVertexOne), extraB, out newVert, out newEdge);

                                cutPointA.vertex = newVert;

                                cutRoute.newEdges.Add(newEdge);

                                cutRoute.totalEdges.Add(newEdge);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVert);
                            }
                        }
                        else if (cutPointB.edge != null)
                        {
                            // Polygon A must be one of the two side polygons of B's edge.
                            if (cutPointA.poly == LanlaNor.BaseEdge.GetPolyA(cutPointB.edge) || cutPointA.poly == LanlaNor.BaseEdge.GetPolyB(cutPointB.edge))
                            {
                                Vertex extraA;
                                Vertex extraB;
                                if (isInitialPolyPtAtCutRouteStartPt)
                                {
                                    extraA = extraCutVertexC;
                                    extraB = extraCutVertexD;
                                }
                                else
                                {
                                    extraA = extraCutVertexA;
                                    extraB = extraCutVertexB;
                                }

                                // get one vertex as extra vertex

                                Vertex extraVertexOne = null;
                                // As in the edge-then-polygon branch, the fallback avoids both
                                // endpoints of the edge being split.
                                Vertex[] verticesOnE = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(cutPointA.poly), x => (Vertex)x);
                                foreach (Vertex vert in verticesOnE)
                                {
                                    if (vert != LanlaNor.BaseEdge.GetVertA(cutPointB.edge) && vert != LanlaNor.BaseEdge.GetVertB(cutPointB.edge))
                                    {
                                        extraVertexOne = vert;
                                        break;
                                    }
                                }

                                // Again there is no useExtraInfo override in this direction; only
                                // dismissSecondExtraVertex changes the result.
                                FindExtraCutVertex(cutPointA.poly, cutPointB.edge, cutPointB.edgePosition, cutPointA.facePoint, out extraA, out extraB);

                                if (dismissSecondExtraVertex == true)
                                {
                                    extraB = null;
                                }

                                Vertex newVertA = null;
                                Vertex newVertB = null;
                                Edge newEdge = null;
                                Edge newEdge2 = null;
                                Edge newEdge3 = null;

                                // This overload also returns two further edges. The edge lies on
                                // point B here, so the vertex outputs are read the other way round
                                // from the edge-then-polygon call.
                                CutPolygonAtOnePointFromEdge(component, cutPointA.poly, cutPointA.facePoint, cutPointA.facePointTxU, cutPointA.facePointTxV, cutPointB.edge, cutPointB.edgePosition, ((extraA != null) ? extraA : extraVertexOne), extraB, out newVertA, out newVertB, out newEdge, out newEdge2, out newEdge3);

                                // newVertA sits on B's split edge and newVertB at A's face point,
                                // which is the mirror of the assignment in the edge-then-polygon
                                // branch.
                                cutPointA.vertex = newVertB;
                                cutPointB.vertex = newVertA;

                                cutRoute.newEdges.Add(newEdge);

                                cutRoute.totalEdges.Add(newEdge);

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                newVerts.Add(newVertA);
                                newVerts.Add(newVertB);

                                // The split record pairs the vertex on B's edge with the two extra
                                // edges from the helper.
                                if (cutPointSplitInfos != null)
                                {
                                    ModelDesigner.CutPointSplitInfo cutPointSplitInfo = new ModelDesigner.CutPointSplitInfo(newVertA, newEdge2, newEdge3);
                                    cutPointSplitInfos.Add(cutPointSplitInfo);
                                }
                            }
                        }
                        else if (cutPointB.poly != null)
                        {
                            // Both points must lie in the same polygon; if they lie in different
                            // polygons nothing is cut, B gets no vertex, and the run is closed
                            // below.
                            if (cutPointA.poly == cutPointB.poly)
                            {
                                #region cut a poly at poly
                                // get vertex A
                                Vertex vA = (Vertex)LanlaNor.BasePolygon.GetVertexArray(cutPointA.poly)[0];

                                // get one vertex as extra vertex
                                Vertex extraVertex = null;
                                // Since both points are in one polygon, this picks that polygon's
                                // first vertex that differs from its first vertex vA, to act as a
                                // second fallback.
                                Vertex[] verticesOnA = System.Array.ConvertAll(LanlaNor.BasePolygon.GetVertexArray(cutPointB.poly), x => (Vertex)x);
                                foreach (Vertex vert in verticesOnA)
                                {
                                    if (vert != vA)
                                    {
                                        extraVertex = vert;
                                        break;
                                    }
                                }

                                // Side vertices are searched at each end along the cut direction:
                                // B minus A at B's point fills A/B, and A minus B at A's point
                                // fills C/D. These overwrite the method's own extraCutVertex
                                // parameters, so later steps of this call see the new values.
                                FindExtraCutVertex(cutPointA.poly, (cutPointB.facePoint - cutPointA.facePoint), cutPointB.facePoint, null, out extraCutVertexA, out extraCutVertexB);
                                FindExtraCutVertex(cutPointA.poly, (cutPointA.facePoint - cutPointB.facePoint), cutPointA.facePoint, null, out extraCutVertexC, out extraCutVertexD);

                                Vertex extraA;
                                Vertex extraB;
                                Vertex extraC;
                                Vertex extraD;

                                // The pairs are swapped when the polygon point is not at the start
                                // of the route. Each first pick falls back to vA or the second
                                // fallback vertex when the search returned null.
                                if (isInitialPolyPtAtCutRouteStartPt)
                                {
                                    extraA = ((extraCutVertexA != null) ? extraCutVertexA : vA);
                                    extraB = extraCutVertexB;
                                    extraC = ((extraCutVertexC != null) ? extraCutVertexC : extraVertex);
                                    extraD = extraCutVertexD;
                                }
                                else
                                {
                                    extraA = ((extraCutVertexC != null) ? extraCutVertexC : vA);
                                    extraB = extraCutVertexD;
                                    extraC = ((extraCutVertexA != null) ? extraCutVertexA : extraVertex);
                                    extraD = extraCutVertexB;
                                }

                                // The face points and their UVs are listed in route order, A then
                                // B, so the first and last new vertices map back to A and B.
                                ArrayList newLineFacePoints = new ArrayList();
                                newLineFacePoints.Add(cutPointA.facePoint);
                                newLineFacePoints.Add(cutPointB.facePoint);

                                ArrayList newLineFacePointTxUV_List = new ArrayList();
                                newLineFacePointTxUV_List.Add(new SlimDX.Vector2(cutPointA.facePointTxU, cutPointA.facePointTxV));
                                newLineFacePointTxUV_List.Add(new SlimDX.Vector2(cutPointB.facePointTxU, cutPointB.facePointTxV));

                                // Both second side vertices are dropped together, one for each
                                // end.
                                if (dismissSecondExtraVertex == true)
                                {
                                    extraB = null;
                                    extraD = null;
                                }

                                ArrayList newVerts1;
                                ArrayList newEdges1;
                                // The side vertices are passed in the order C, A, D, B; the helper
                                // fills newVerts1 with the created vertices and newEdges1 with the
                                // created edges.
                                CutPolygonAtPolyPoints(component, cutPointA.poly, newLineFacePoints, newLineFacePointTxUV_List, extraC, extraA, extraD, extraB, out newVerts1, out newEdges1);

                                // The first created vertex becomes A's vertex and the last becomes
                                // B's, following the order of the face-point list.
                                cutPointA.vertex = ((Vertex)newVerts1[0]);
                                cutPointB.vertex = ((Vertex)newVerts1[newVerts1.Count - 1]);

                                // Every edge made inside the polygon is logged, not just one, so
                                // all of them receive the route at the end.
                                foreach (BaseEdge newEdge in newEdges1)
                                {
                                    cutRoute.newEdges.Add(newEdge);

                                    cutRoute.totalEdges.Add(newEdge);
                                }

                                hasActionDone = true;

                                // make poly and edge null for cut point A and B after operation
                                cutPointA.edge = null;
                                cutPointA.poly = null;

                                cutPointB.edge = null;
                                cutPointB.poly = null;

                                // All vertices created inside the polygon are returned to the
                                // caller.
                                foreach (Vertex newVert in newVerts1)
                                {
                                    newVerts.Add(newVert);
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                }

                // A step counts as carved only when both of its points now have a vertex.
                if (doTheCutOperation == true && cutPointA.vertex != null && cutPointB.vertex != null)
                {
                    // A null lastVertex means no run is open, so A's vertex starts a new run and
                    // is recorded as an end.
                    if (lastVertex == null)
                    {
                        cutRoute.endVertices.Add(cutPointA.vertex);
                    }
                    // This needs cut point A's vertex set by the branch above. The check before
                    // this block keeps a null end vertex out of the list.
                    lastVertex = cutPointA.vertex;
                    lastVertex2 = cutPointB.vertex;

                    // On the final pair, B closes the open run. The Contains check keeps a route
                    // that ends on its start vertex from listing that vertex twice.
                    if (i == cutRoute.cutPoints.Count - 2)
                    {
                        if (cutRoute.endVertices.Contains(cutPointB.vertex) == false)
                        {
                            cutRoute.endVertices.Add(cutPointB.vertex);
                        }
                    }
                }
                else
                {
                    // A step that was filtered out or left B without a vertex ends the current run
                    // at the last carved B vertex. Example with points 0 to 3, where steps 0-1 and
                    // 2-3 carve and 1-2 does not: ends are v0, v1, v2, v3.
                    if (lastVertex2 != null)
                    {
                        cutRoute.endVertices.Add(lastVertex2);
                    }
                    lastVertex = null;
                    lastVertex2 = null;
                }
            }

            // save cut route for every edge created
            foreach (Edge edge in cutRoute.totalEdges)
            {
                // Each logged edge, including existing pass-through edges, is looked up by its
                // array index in the component's modeling-aid table and linked to this route.
                component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].cutRoute = cutRoute;
            }
        }
        #endregion
    }
}
