/*
 * Removes selected edges from a polygon mesh component by merging the polygons across them, and
 * moves whole meshes between components. RemoveEdges collects the selected visible edges and welds
 * away vertices whose edges are all selected. It then loops: each pass resets the selection to the
 * collected edges, sorts them into open ones (handled by RemoveOpenEdge) and closed ones (handled
 * by RemoveClosedEdge), and repeats while any removal succeeds. Afterwards it can drop leftover
 * vertices that lie on a nearly straight run, and it restores polygon selection. RemoveClosedEdges
 * merges the two polygons beside each given edge into one new polygon. MovePolygonsBtwComponents
 * transfers vertices, edges and polygons into another component, transforms positions and normals
 * into the target frame, and rewrites the stored cross-indices through old-to-new maps.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using System;
namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        // ***************************************************************************
        // -- Delete all selected edges from the active component
        // ***************************************************************************
        public static bool RemoveEdges(Component component, bool optimizePoly, bool deleteIsolatedVertices,
                   bool removeClosedSingleLineVertices, bool removeOpenSingleLineVertices,
                   bool keepPolySelectionStatus,
                   bool inheritePolygonSelection)
        {
            // Iterate over all edges in the component
            var rem = new ArrayList();
            // Collects edges that are non-null, selected and not hidden. The component arrays can
            // hold null slots, so the loops below test for null before using an entry.
            foreach (Edge edge in component.ar_Edges)
            {
                if (edge != null && edge.selected && !BaseEdge.IsHidden(edge))
                {
                    rem.Add(edge);
                }
            }
            // Pre-allocate memory so that no further allocation is necessary during processing
            component.AllocateNewGeometryInMemory(0, rem.Count, 2 * rem.Count);

            // Returns false only when no edge qualifies. Every later path returns true, even if
            // the removal calls end up changing nothing.
            if (rem.Count == 0)
            {
                return false;  // No single edge to remove --> nothing to remove
            }

            // Stays null unless one of the single-line options is set; step 3 checks both the
            // flags and this null.
            ArrayList singleLineVertices = null;
            if (removeClosedSingleLineVertices || removeOpenSingleLineVertices)
            {
                singleLineVertices = new ArrayList();
                foreach (Vertex vertex in component.ar_Vertexs)
                {
                    if (vertex != null)
                    {
                        int selectedEdges = 0, nonSelectedEdges = 0;
                        foreach (Edge e in BaseVertex.GetEdgeArray(vertex))
                        {
                            if (e.selected)
                            {
                                selectedEdges++;
                            }
                            else
                            {
                                nonSelectedEdges++;
                            }
                        }
                        // A candidate touches at least one selected edge and exactly two
                        // unselected ones, so it should sit between two remaining edges once the
                        // selected ones are gone. Example: edges S,S,U,U qualify; S,U,U,U does
                        // not. The list is built before any geometry changes, and step 3 rechecks
                        // that the vertex really has two edges left.
                        if (selectedEdges > 0 && nonSelectedEdges == 2)
                        {
                            singleLineVertices.Add(vertex);
                        }
                    }
                }
            }
            // When the selection covers the whole edge count, the component is emptied in one call
            // instead of running the merge loop, and the single-line list gathered above is not
            // needed.
            if (rem.Count == component.totalNumEdges)
            {
                // All edges are selected 
                component.Clear(false);  // This works in the real world editor as well
                return true;
            }

            // Maps each originally selected polygon to true. Polygons absent from the table read
            // back as null, which is how later code tests membership. Step 2 adds merged polygons
            // to it, and it drives the selection restore at the end.
            var polygonsSelectionStatus = new Hashtable();
            if (inheritePolygonSelection)
            {
                foreach (Polygon p in component.ar_Polys)
                {
                    if (p != null && p.selected)
                    {
                        polygonsSelectionStatus[p] = true;
                    }
                }
            }
            #region Clear selection status of all polygons
            // Deselects every polygon so that only polygons recorded in the table end up selected.
            // Without inheritePolygonSelection, no polygon is selected afterwards.
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null)
                {
                    p.selected = false;
                }
            }
            #endregion
            #region FindVerticesOnWayOut
            // Walks by index and skips entries whose edgeIndexInArray differs from their slot. The
            // length is re-read on each step because the welds below can alter the edge array
            // while it is walked.
            for (int edgeCount = 0; edgeCount < component.ar_Edges.Length; edgeCount++)
            {
                var edge = (Edge)component.ar_Edges[edgeCount];
                if (edge != null && edge.edgeIndexInArray == edgeCount && edge.selected)
                {
                    var vA = BaseEdge.GetVertA(edge);
                    var vB = BaseEdge.GetVertB(edge);
                    var edgesA = BaseVertex.GetEdgeArray(vA);
                    var edgesB = BaseVertex.GetEdgeArray(vB);
                    bool s1 = true;  // Indicator if all edges are selected
                    bool s2 = true;  // Indicator if all edges are selected
                    // s1 and s2 stay true only if every edge at that endpoint is selected; a
                    // single unselected edge clears the flag. An endpoint whose edges all go would
                    // be left dangling, so it is welded away.
                    foreach (Edge e in edgesA)
                    {
                        if (!e.selected)
                        {
                            s1 = false;
                            break;
                        }
                    }
                    foreach (Edge e in edgesB)
                    {
                        if (!e.selected)
                        {
                            s2 = false;
                            break;
                        }
                    }

                    if (s1)  // All edges are selected and will be removed --> weld this vertex to the one of the next edge
                    {
                        ModelUtil.Weld2Vertices(vA, vB, false, true, false, true, false, null);
                    }
                    else if (s2)
                    {
                        // Reached only when vA keeps an unselected edge, so the weld runs the
                        // other way round. When both endpoints qualify, only the vA weld runs.
                        ModelUtil.Weld2Vertices(vB, vA, false, true, false, true, false, null);
                    }
                }
            }
            #endregion

            // -- Repeatedly remove open polygons, merge other edges until no further possible step for remaining edges
            ArrayList rem2;
            ArrayList closedEdges;  // Container for storing edges of closed polygons (faces must be deleted then)
            bool continueExecutin;
            // Each pass re-derives open and closed edges from the current topology, because every
            // successful removal changes which polygons border the remaining edges. The loop ends
            // on the first pass in which neither step reports a change.
            do
            {
                rem2 = new ArrayList();  // For storing remaining edges for future removal
                closedEdges = new ArrayList();  // Important to redefine this again and don't collect too much stuff ...
                // Resets the selection to exactly the edges collected at the start, so the
                // classification below works on that set and nothing else.
                foreach (Edge edge in component.ar_Edges)
                {
                    if (edge != null)
                    {
                        edge.selected = false;
                    }
                }
                foreach (Edge edge in rem)
                {
                    if (edge != null)
                    {
                        edge.selected = true;
                    }
                }
                foreach (Edge edge in component.ar_Edges)
                {
                    if (edge != null && edge.selected)
                    {
                        // An edge lacking a polygon on either side borders an open boundary and
                        // goes straight to the open list.
                        if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                        {
                            rem2.Add(edge);
                        }
                        else
                        {
                            ArrayList polyEdgesA = null;
                            ArrayList polyEdgesB = null;
                            bool found1, found2;
                            found1 = found2 = false;
                            // Searches for an edge that both neighbouring polygons share, other
                            // than this one and touching neither of its endpoints. Such a second
                            // shared edge means the two polygons also meet elsewhere. Because ea
                            // equals eb, the tests on eb repeat those on ea.
                            foreach (Edge ea in BasePolygon.GetEdgeArray(BaseEdge.GetPolyA(edge)))
                            {
                                foreach (Edge eb in BasePolygon.GetEdgeArray(BaseEdge.GetPolyB(edge)))
                                {
                                    if (ea == eb && ea != edge &&
                                        BaseEdge.GetVertA(ea) != BaseEdge.GetVertA(edge) && BaseEdge.GetVertB(ea) != BaseEdge.GetVertA(edge) &&
                                        BaseEdge.GetVertA(ea) != BaseEdge.GetVertB(edge) && BaseEdge.GetVertB(ea) != BaseEdge.GetVertB(edge) &&
                                        BaseEdge.GetVertA(eb) != BaseEdge.GetVertA(edge) && BaseEdge.GetVertB(eb) != BaseEdge.GetVertA(edge) &&
                                        BaseEdge.GetVertA(eb) != BaseEdge.GetVertB(edge) && BaseEdge.GetVertB(eb) != BaseEdge.GetVertB(edge))
                                    {
                                        // The chain walk runs once per edge, on the first shared
                                        // edge found, and its result is reused for any later
                                        // candidates.
                                        if (!found1)
                                        {
                                            found1 = true;
                                            var v2a = (Vertex)BaseEdge.GetVertA(edge);
                                            var e2 = edge;
                                            Vertex v2b = null;
                                            Edge e2b = null;
                                            // Walks from the edge's vertB along vertices that have
                                            // exactly two edges. It stops at a vertex with another
                                            // edge count, kept in v2b along with the edge that led
                                            // there, or when it comes back to the starting edge.
                                            // Example: if vertB has three edges, it stops at once
                                            // with v2b = vertB and e2b = edge; on a closed ring of
                                            // two-edge vertices, v2b stays null.
                                            while (true)
                                            {
                                                // -- Determine next edge in border
                                                Vertex nextVertex = (BaseEdge.GetVertA(e2) != v2a) ? (Vertex)BaseEdge.GetVertA(e2) : (Vertex)BaseEdge.GetVertB(e2);
                                                var edges = BaseVertex.GetEdgeArray(nextVertex);
                                                if (edges.Length != 2)
                                                {
                                                    v2b = nextVertex; e2b = e2;
                                                    break;
                                                }
                                                // At a two-edge vertex, the next edge is whichever
                                                // of the two is not the current one.
                                                e2 = (edges[0] != e2) ? (Edge)edges[0] : (Edge)edges[1];

                                                if (e2 == edge)
                                                    break;
                                                v2a = nextVertex;
                                            }

                                            // FindSingleEdgeLine runs only when the walk ended at
                                            // a branching vertex. Its first output, the line's
                                            // edges, lands in polyEdgesA; for a closed ring that
                                            // list stays null.
                                            if (v2b != null && e2b != null)
                                                FindSingleEdgeLine(v2b, e2b, out polyEdgesA, out polyEdgesB);
                                        }
                                        // A shared edge outside the found line, or any shared edge
                                        // when no line was found, marks this edge as open. The
                                        // break leaves only the inner loop; found1 prevents a
                                        // second walk.
                                        if (polyEdgesA == null || !polyEdgesA.Contains(eb))
                                        {
                                            found2 = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Edges whose polygons share nothing but the line go to closedEdges
                            // for merging by RemoveClosedEdge; all others are removed as open
                            // edges in step 1.
                            if (found2)
                            {
                                rem2.Add(edge);
                            }
                            else
                            {
                                closedEdges.Add(edge);
                            }
                        }
                    }
                }
                // Reset before the steps; either step sets it when a removal call reports success.
                continueExecutin = false;
                // -- 1. Step: Remove polygons with own edges and vertices
                if (rem2.Count > 0)
                {
                    // Holds edges already deleted by earlier RemoveOpenEdge calls in this pass, so
                    // a later rem2 entry that went with an earlier one is skipped.
                    var removedEdges = new ArrayList();
                    foreach (Edge edge in rem2)
                    {
                        if (!removedEdges.Contains(edge))
                        {
                            // Remove the open polygon which is attached in edge
                            ArrayList vertsToDelete;
                            ArrayList edgesToDelete;
                            // The out lists are read whatever the return value, and each is
                            // checked for null before use.
                            if (RemoveOpenEdge(component, edge, out vertsToDelete, out edgesToDelete))
                            {
                                //If we managed to remove at least one polygon then check again to merge more vertices
                                //and also to look if we should remove vertices
                                continueExecutin = true;
                            }
                            //After we delete the undesired polygons
                            //--> remove vertices that are attached only to those edges
                            if (!deleteIsolatedVertices && vertsToDelete != null)
                            {
                                // With deleteIsolatedVertices false, leftover vertices become
                                // isolated vertices instead of being dropped. The isolated array
                                // is grown once for the batch, each vertex is copied from the
                                // vertex array and flagged, then the array is tidied.
                                component.ExpandISOVertexArray(vertsToDelete.Count);
                                foreach (Vertex v in vertsToDelete)
                                {
                                    component.AddISOVertexIntoArrayFromVertexArray(v);
                                    Vertex.MakeAsIsolated(v);
                                }
                                component.TidyUpISOVertexArray();
                            }
                            if (edgesToDelete != null)
                            {
                                foreach (Edge et in edgesToDelete)
                                {
                                    removedEdges.Add(et);
                                }
                            }
                        }
                    }

                }

                // -- 2. Step: Close polygons not closed yet and merge other edges together
                if (!(continueExecutin) && closedEdges.Count > 0)
                {
                    // Closed edges are merged only in a pass where step 1 removed nothing, so open
                    // removals settle first and the classification is redone before any merge.
                    foreach (Edge edge in closedEdges)
                    {
                        // switchStatus tells whether the merged polygon should count as selected,
                        // which needs both neighbours in the table. Any exception during the
                        // lookup leaves it false and is shown in a message box only when
                        // AbstractGraphicWindow.DebugingStatic is set.
                        bool switchStatus = false;
                        if (inheritePolygonSelection)
                        {
                            try
                            {
                                var polygonA = (Polygon)BaseEdge.GetPolyA(edge);
                                var polygonB = (Polygon)BaseEdge.GetPolyB(edge);
                                if (polygonA != null && polygonB != null)
                                    switchStatus = polygonsSelectionStatus[polygonA] != null && (bool)polygonsSelectionStatus[polygonB];
                            }
                            catch (Exception e1)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                    MessageBox.Show(e1.ToString());
                            }
                        }

                        ArrayList vertsToDelete;
                        ArrayList edgesToDelete;
                        bool needsToOpenOppositePolygonToo;

                        Polygon newPoly;
                        // On success, RemoveClosedEdge reports the new polygon, the vertices and
                        // edges it dropped, and whether the opposite polygon must be opened as
                        // well.
                        if (RemoveClosedEdge(component, edge, optimizePoly,
                                                            out vertsToDelete, out edgesToDelete,
                                                            out needsToOpenOppositePolygonToo, out newPoly))
                        {
                            // The new polygon replaces two polygons. It is recorded in the table
                            // only when switchStatus held, so the restore step at the end selects
                            // it.
                            if (inheritePolygonSelection && newPoly != null && switchStatus)
                                polygonsSelectionStatus[newPoly] = true;
                            if (!deleteIsolatedVertices)
                            {
                                // Same conversion to isolated vertices as in step 1, applied to
                                // the vertices this merge dropped.
                                component.ExpandISOVertexArray(vertsToDelete.Count);
                                foreach (Vertex v in vertsToDelete)
                                {
                                    component.AddISOVertexIntoArrayFromVertexArray(v);
                                    Vertex.MakeAsIsolated(v);
                                }
                                component.TidyUpISOVertexArray();
                            }
                            continueExecutin = true;
                            // When the opposite polygon must also be opened, the remaining closed
                            // edges were classified against the old topology. The loop stops here
                            // and the next pass reclassifies everything.
                            if (needsToOpenOppositePolygonToo)
                                break;
                        }
                    }
                }
            }
            while (continueExecutin);  // Do ... While loop

            // -- 3. Step: Remove single line vertices
            if ((removeClosedSingleLineVertices || removeOpenSingleLineVertices) && singleLineVertices != null)
            {
                var removedVertices2 = new ArrayList();
                foreach (Vertex v in singleLineVertices)
                {
                    // A recorded vertex is considered only if it now has exactly two edges;
                    // vertices joined to more edges are left alone.
                    var edges = BaseVertex.GetEdgeArray(v);
                    if (edges.Length == 2)
                    {
                        Edge e1 = (Edge)edges[0];
                        Edge e2 = (Edge)edges[1];
                        var hasPolygons = e1 != null && e2 != null;
                        if (hasPolygons)
                        {
                            // Openness is judged from the first edge alone: a missing polygon on
                            // either side makes the pair count as open boundary.
                            bool edgeIsOpen = BaseEdge.GetPolyA(e1) == null || BaseEdge.GetPolyB(e1) == null;
                            if (removeClosedSingleLineVertices && !edgeIsOpen)
                            {
                                removedVertices2.Add(v);
                            }
                            else if (removeOpenSingleLineVertices && edgeIsOpen)
                            {
                                //If both edges are on a single line, we remove it
                                //it means the new line should not display an angle change
                                //in conjunction with the removed edge/vertex
                                var vertexA1 = BaseEdge.GetVertA(e1);
                                var vertexB1 = BaseEdge.GetVertB(e1);
                                var vertexA2 = BaseEdge.GetVertA(e2);
                                var vertexB2 = BaseEdge.GetVertB(e2);
                                // Both directions are turned to point away from v: the edge vector
                                // runs from vertA to vertB and is negated when v is not vertA.
                                // Example: with v at the origin and neighbours at (1,0,0) and
                                // (-1,0,0), the directions are (1,0,0) and (-1,0,0), with dot
                                // product -1.
                                Vector3 direction1 = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[vertexB1.vertexIndexInArray].vPos_XXX
                                        - component.ar_VertexGeometryInfos[vertexA1.vertexIndexInArray].vPos_XXX);
                                if (vertexA1 != v)
                                    direction1 = -direction1;
                                Vector3 direction2 = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[vertexB2.vertexIndexInArray].vPos_XXX
                                - component.ar_VertexGeometryInfos[vertexA2.vertexIndexInArray].vPos_XXX);
                                if (vertexA2 != v)
                                    direction2 = -direction2;
                                // cos(pi/4) is about 0.7071. A dot product below -0.7071 means the
                                // two edges meet at more than 135 degrees, so the run bends by
                                // less than 45 degrees at v. A straight run (dot -1) is removed; a
                                // right-angle corner (dot 0) is kept.
                                float angle = (float)Math.Cos(Math.PI / 4);
                                //If both lines are the same, there is no angle change 
                                if (Vector3.Dot(direction1, direction2) < -angle)
                                {
                                    removedVertices2.Add(v);
                                }
                            }
                        }
                    }
                }
                if (removedVertices2.Count > 0)
                {
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            Vertex.SetVertexWeight(v, 0);  // Lock all other vertices
                        }
                    }
                    foreach (var vertex in removedVertices2)
                    {
                        Vertex.SetVertexWeight((Vertex)vertex, 1f);  // Unlock only those vertices for removal
                    }

                    // Runs once for the whole batch, after the weights mark exactly the chosen
                    // vertices.
                    Util.RemoveVertices(component, removedVertices2, true);
                    if (!deleteIsolatedVertices)
                    {
                        // Vertices that RemoveVertices took out of the vertex array become
                        // isolated vertices through the same expand, add, flag and tidy sequence;
                        // vertices still in the array are skipped.
                        ArrayList isoVertex = new ArrayList();
                        foreach (BaseVertex bv in removedVertices2)
                        {
                            if (!BaseVertex.Contains(bv, component.ar_Vertexs))
                            {
                                isoVertex.Add(bv);
                            }
                        }
                        component.ExpandISOVertexArray(isoVertex.Count);
                        foreach (Vertex v in isoVertex)
                        {
                            component.AddISOVertexIntoArrayFromVertexArray(v);
                            Vertex.MakeAsIsolated(v);
                        }
                        component.TidyUpISOVertexArray();
                    }
                }
            }

            if (inheritePolygonSelection)
            {
                // Selects each remaining polygon that has an entry in the table: surviving
                // polygons that were selected at the start, plus merged polygons recorded in step
                // 2.
                foreach (Polygon pp in component.ar_Polys)
                {
                    if (pp != null && polygonsSelectionStatus[pp] != null)
                        pp.selected = true;
                }
            }
            return true;
        }


        // ***********************************************************************
        // -- Remove closed edges from a component
        // ***********************************************************************
        public static void RemoveClosedEdges(Component component, ArrayList selectedEdges, bool optimizePoly)
        {
            // Delegates with no reference start vertex.
            RemoveClosedEdges(component, selectedEdges, optimizePoly, null);
        }

        /// <summary>
        /// Merges the two polygons beside each given edge into one new polygon and deletes the line
        /// of edges and vertices between them. For each edge it finds the line with
        /// FindSingleEdgeLine, gets the merged outline from FindEnclosedPolyEdges, builds the
        /// polygon, and moves edge, vertex and smoothing-group references onto it. Only then are
        /// the old polygons and the line removed. If the outline is invalid or vertices cannot be
        /// derived, the edge is removed as an open edge instead.
        /// </summary>
        public static void RemoveClosedEdges(Component component, ArrayList selectedEdges, bool optimizePoly,
                   Vertex refStartVertex)
        {

            // An empty list returns before any allocation.
            if (selectedEdges.Count == 0)
                return;

            // Uses the vertex, edge, polygon argument order seen in MovePolygonsBtwComponents: no
            // vertices, one edge and two polygons per input edge.
            component.AllocateNewGeometryInMemory(0, selectedEdges.Count, 2 * selectedEdges.Count);

            var edgesToRemove = selectedEdges;
            if (edgesToRemove.Count > 0)
            {
                // -- Iterate over edges to remove and remove thier polygons
                foreach (Edge edge in edgesToRemove)
                {
                    // -- Find and remove single edge line
                    // -->> Prepare
                    var v12 = (Vertex)BaseEdge.GetVertA(edge);
                    var e12 = edge;
                    // Since e12 is the edge itself and v12 its vertA, this picks vertB, so the
                    // line search starts from the edge's second endpoint.
                    var v21 = (BaseEdge.GetVertA(e12) != v12) ? (Vertex)BaseEdge.GetVertA(e12) : (Vertex)BaseEdge.GetVertB(e12);

                    // -->> Find
                    var edge2 = edge;
                    ArrayList singleEdgeLineVertices;
                    ArrayList singleEdgeLineEdges;
                    // The first out list receives the line's edges and the second its vertices;
                    // both are deleted at the end of a successful merge.
                    FindSingleEdgeLine(v21, edge2, out singleEdgeLineEdges, out singleEdgeLineVertices);

                    // -- Find enclosed vertices to decide which edges have to be inherited
                    var polys = new ArrayList();
                    BasePolygon polyA = BaseEdge.GetPolyA(edge);
                    BasePolygon polyB = BaseEdge.GetPolyB(edge);
                    polys.Add(polyA); polys.Add(polyB);

                    ArrayList newEdgesForPoly;
                    bool needsToOpenOppositePolygonToo;
                    // newEdgesForPoly receives the edge loop for the merged polygon. Nothing
                    // happens for this edge when the search fails.
                    if (FindEnclosedPolyEdges(polys, singleEdgeLineEdges, refStartVertex,
                                                       out newEdgesForPoly, out needsToOpenOppositePolygonToo))
                    {
                        // An invalid loop falls back to open-edge removal, which overwrites both
                        // line lists, and moves on to the next edge.
                        if (!BasePolygon.IsValidPolyEdges(newEdgesForPoly))
                        {
                            RemoveOpenEdge(component, edge, out singleEdgeLineVertices, out singleEdgeLineEdges);
                            continue;
                        }
                        // -- Create and fill new polygon for new edges
                        Polygon poly = (Polygon)polys[0];
                        Polygon newPoly = new Polygon(component);
                        component.AddPolyIntoArray(newPoly);

                        if (polyA.isNonsymmetryPolygon || polyB.isNonsymmetryPolygon)
                            newPoly.isNonsymmetryPolygon = true;
                        BasePolygon.SetPolygonGroupHolder(newPoly, poly.polygonGroupHolder);

                        BasePolygon.AssignEdges(newPoly, newEdgesForPoly);
                        // If the polygon's vertices cannot be derived from its edges, the edge
                        // falls back to open-edge removal as above.
                        if (!BasePolygon.SetVerticesBaseOnEdges(newPoly))
                        {
                            RemoveOpenEdge(component, edge, out singleEdgeLineVertices, out singleEdgeLineEdges);
                            continue;
                        }

                        // -- Inherit polygon properties
                        newPoly.skinMaterial = poly.skinMaterial;
                        // The smoothing flags are the union of both old polygons' flags.
                        newPoly.smoothFlags = newPoly.smoothFlags | poly.smoothFlags | ((Polygon)polyB).smoothFlags;
                        newPoly.selected = poly.selected;

                        // -- Remove now deprecated vertex-edge connections
                        // -- Replace deprecated indices of polys in vertices
                        foreach (Vertex vertex in BasePolygon.GetVertexArray(newPoly))
                        {
                            // Each vertex of the new polygon drops the first edge in its list that
                            // belongs to the line, then stops looking.
                            foreach (Edge ed in BaseVertex.GetEdgeArray(vertex))
                            {
                                if (singleEdgeLineEdges.Contains(ed))
                                {
                                    BaseVertex.RemoveEdge(vertex, ed);
                                    break;
                                }
                            }
                        }

                        // -- Remove enclosed edges and replace deprecated indices of polys
                        foreach (Edge ed in BasePolygon.GetEdgeArray(newPoly))
                        {
                            // Every boundary edge pointed at one of the old polygons. Side A is
                            // checked first, and only one side per edge is switched to newPoly.
                            if (polys.Contains(BaseEdge.GetPolyA(ed)))
                                BaseEdge.SetPolyA(ed, newPoly);
                            else if (polys.Contains(BaseEdge.GetPolyB(ed)))
                                BaseEdge.SetPolyB(ed, newPoly);
                        }
                        foreach (Vertex vertex in BasePolygon.GetVertexArray(newPoly))
                        {
                            // Smoothing-group membership is rewritten: the old polygons listed for
                            // the vertex are collected and handed to ReplacePolys together with
                            // newPoly.
                            var smthGrPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);

                            var newSmthGrPolys = new ArrayList();

                            foreach (Polygon sp in smthGrPolys)
                                if (polys.Contains(sp))
                                    newSmthGrPolys.Add(sp);
                            Vertex.ReplacePolys(vertex, newSmthGrPolys, newPoly);
                        }

                        // -- Optimize polygon scturcture
                        if (optimizePoly)
                        {
                            OptimizePolyTriangleFace(newPoly);
                        }

                        // -- Remove edge and any vertices from component
                        component.RemovePolysFromArray(polys);
                        foreach (Edge edBB in singleEdgeLineEdges)
                        {
                            component.RemoveEdgeFromArray(edBB);
                        }
                        foreach (Vertex verBB in singleEdgeLineVertices)
                        {
                            component.RemoveVertexFromArray(verBB);
                        }
                    }
                }
            }
        }

        // ************************************************************************
        // -- Merge polygons from one component to another
        // ************************************************************************
        public static void MovePolygonsBtwComponents(Component componentA, Component componentB, bool removeMovedItemFromPolyB)
        {
            // Delegates with tidying of the target enabled.
            MovePolygonsBtwComponents(componentA, componentB, removeMovedItemFromPolyB, true);
        }

        /// <summary>
        /// Works in three phases. First it moves each item into A and records old-to-new indices in
        /// three hashtables. Next it has the smoothing and attaching helpers remap polygon indices
        /// per vertex. Finally it rewrites the raw indices in A's edge, vertex and polygon info
        /// arrays through those maps. The moved objects themselves go to A, so the old*References
        /// lists hold the same objects, which now carry A indices.
        /// </summary>
        public static void MovePolygonsBtwComponents(Component componentA, Component componentB, bool removeMovedItemFromPolyB,
            bool tidyUpSubobjectArrays)
        {
            // Function moves all items (vertices, edges and polygons) from B to A and delete them in B (if removeMovedItemFromPolyB = TRUE)
            // Note: Transform also frames of the vertices in the process

            // -- Tidy up the items in B first, and then start to move them to A
            componentB.TidyUpSubobjectArrays();

            // -- Fill subtransform matrix
            Matrix subTransformMatrix = componentB.frame.CombinedTransformationMatrix * Matrix.Invert(componentA.frame.CombinedTransformationMatrix);

            //Pre-allocate    memory for componentA
            componentA.AllocateNewGeometryInMemory(componentB.totalNumVertexs, componentB.totalNumEdges, componentB.totalNumPolys);

            // -- Move vertices
            Hashtable vertArrModifications = new Hashtable();
            ArrayList oldVertexReferences = new ArrayList();
            foreach (Vertex vertex in componentB.ar_Vertexs)
            {
                oldVertexReferences.Add(vertex);
                // The old index is read before the move because the move assigns a new index in A.
                // The old-to-new pair feeds the index rewrite below.
                int oldIndex = vertex.vertexIndexInArray;
                vertex.component = componentA;
                componentA.MoveVertexFromOtherComponent(componentB, vertex);
                vertArrModifications[oldIndex] = vertex.vertexIndexInArray;
                //transform vertex coordinates
                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                                        Vector3.TransformCoordinate(
                                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, subTransformMatrix);
                //transform vertex normals for smooth groups
                for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                {
                    // Smoothing group 0 lives in a fixed field, and group i above 0 in
                    // smoothGroupsExtended[i - 1]. Normals use TransformNormal, which drops
                    // translation, while the position above uses TransformCoordinate, which
                    // applies it.
                    if (i == 0)
                        vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal =
                            Vector3.TransformNormal(
                                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal, subTransformMatrix);
                    else
                        vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal =
                            Vector3.TransformNormal(
                                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, subTransformMatrix);
                }
            }

            // -- Move edges
            Hashtable edArrModifications = new Hashtable();
            // Edges and polygons are moved the same way, each filling its own old-to-new map.
            ArrayList oldEdgeReferences = new ArrayList();
            foreach (Edge edge in componentB.ar_Edges)
            {
                oldEdgeReferences.Add(edge);
                int oldIndex = edge.edgeIndexInArray;
                componentA.MoveEdgeFromOtherComponent(componentB, edge);
                edArrModifications[oldIndex] = edge.edgeIndexInArray;
            }

            // -- Move polygons
            Hashtable polyArrModifications = new Hashtable();
            ArrayList oldPolyReferences = new ArrayList();
            foreach (Polygon poly in componentB.ar_Polys)
            {
                oldPolyReferences.Add(poly);
                int oldIndex = poly.polyIndexInArray;
                componentA.MovePolyFromOtherComponent(componentB, poly);
                polyArrModifications[oldIndex] = poly.polyIndexInArray;
            }

            #region Smoothgroup

            // The smoothing-group and attaching-group data of each vertex listed in B's vertex
            // array are remapped with the polygon index map.
            foreach (Vertex v in componentB.ar_Vertexs)
            {
                MovePolygonsBtwComponentsSmoothGroup(componentA, v, polyArrModifications);
                MovePolygonsBtwComponentsAttachingGroup(componentA, v, polyArrModifications);
            }
            #endregion Smoothgroup

            // -- Update references in oldEdgeReferences
            foreach (Edge edge in oldEdgeReferences)
            {
                // Edge info stores endpoint and side-polygon indices as ints, with -1 for none,
                // and only non-negative values are looked up. Example: a vertA of 3 in B that
                // became 17 in A is rewritten to 17.
                if (componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA > -1)
                    componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = (int)vertArrModifications[componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA];

                if (componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB > -1)
                    componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = (int)vertArrModifications[componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB];

                if (componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1)
                    componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = (int)polyArrModifications[componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA];

                if (componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1)
                    componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = (int)polyArrModifications[componentA.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB];
            }

            foreach (Vertex vertex in oldVertexReferences)
            {
                // A vertex keeps its first eight edge indices in edge0 to edge7 and the rest in
                // edgesExtended, where slot i from 8 up is edgesExtended[i - 8]. Example: with 10
                // edges, slots 8 and 9 are edgesExtended[0] and edgesExtended[1].
                for (int i = 0; i < componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3];
                            break;
                        case 4:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4];
                            break;
                        case 5:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5];
                            break;
                        case 6:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6];
                            break;
                        case 7:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7 = (int)edArrModifications[componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7];
                            break;
                        default:
                            componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray]
                                .edgesExtended[i - 8] =
                                (int)
                                edArrModifications[
                                    componentA.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                    }
                }
            }

            foreach (Polygon poly in oldPolyReferences)
            {
                // A polygon keeps four edge indices and four vertex indices in fixed fields, with
                // the rest in the extended arrays at i - 4. Edges are remapped through the edge
                // map and vertices through the vertex map.
                for (int i = 0; i < componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0 = (int)edArrModifications[componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1 = (int)edArrModifications[componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2 = (int)edArrModifications[componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3 = (int)edArrModifications[componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3];
                            break;
                        default:
                            componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[i - 4] = (int)edArrModifications[componentA.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[i - 4]];
                            break;
                    }
                }

                for (int i = 0; i < componentA.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0 = (int)vertArrModifications[componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0];
                            break;
                        case 1:
                            componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1 = (int)vertArrModifications[componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1];
                            break;
                        case 2:
                            componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2 = (int)vertArrModifications[componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2];
                            break;
                        case 3:
                            componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3 = (int)vertArrModifications[componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3];
                            break;
                        default:
                            componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i - 4] = (int)vertArrModifications[componentA.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i - 4]];
                            break;
                    }
                }
            }

            // -- Remove all items in PolyB
            if (removeMovedItemFromPolyB)
            {
                // Runs only after all remapping above is finished.
                componentB.ClearSubobjectArrays();
            }


            // -- Tidy up the items (vertices, edges and polygons) in A
            if (tidyUpSubobjectArrays)
            {
                // Skipped when the caller passes false, which leaves A's arrays as the moves
                // filled them.
                componentA.TidyUpSubobjectArrays();
            }
        }

        /// <summary>
        /// Overload for a chosen list of B's polygons; it discards the vertex output of the full
        /// version.
        /// </summary>
        public static void MovePolygonsBtwComponents(Component componentA, Component componentB, ArrayList polysB, bool removeMovedItemFromPolyB)
        {
            Hashtable vert;
            MovePolygonsBtwComponents(componentA, componentB, polysB, removeMovedItemFromPolyB, out vert);
        }
    }
}
