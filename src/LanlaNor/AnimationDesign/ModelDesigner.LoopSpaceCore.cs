/*
 * Spaces or curves runs of vertices along edge routes in the meshes of the character holders
 * passed in, and runs only when the current character is a mesh object. A collection pass finds
 * the routes for each enabled component, using the base mesh when the component is subdivided, and
 * lists its vertices. Characters with at least one route go into parallel lists indexed by
 * character and then by component. An apply pass then works out frozen polygons and end vertices
 * from the selection, splits each route into segments at break edges and hands each segment to
 * CurveLoop. Touched components get mesh, smooth-group, subdivision and symmetry updates, and an
 * optional temporary undo key is confirmed, discarded or recovered from.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// evenSpacing picks the undo label, the route source in edge mode and the rule for where
        /// segments break. useVertexConnectionMethod takes routes from the selected vertex
        /// connection route and skips all freeze analysis. objMode steers both the route search and
        /// the break rules. recordKey wraps the whole edit in a temporary undo key.
        /// </summary>
        public void LoopSpace_Core(bool evenSpacing, bool useVertexConnectionMethod, ArrayList chsIn, ObjectMode objMode, bool recordKey)
        {
            // The gate tests characterCurrent, but the work below runs over every holder in chsIn,
            // so chsIn is not limited to the current character by this check.
            if (characterCurrent != null && characterCurrent.isMeshObject)
            {
                // The caller's cursor is saved so it can be restored at the end, and also on the
                // rethrow path in the catch block.
                Cursor setCursor = mainForm.Cursor;
                mainForm.Cursor = Cursors.WaitCursor;

                // These five lists run in parallel: index j in each belongs to changedChs[j]. The
                // inner lists are indexed by component, in the same order as that character's
                // changedComponents. The apply pass depends on that alignment.
                ArrayList changedChs = new ArrayList();
                ArrayList changedComponentsForAll = new ArrayList();
                ArrayList tempPosArraysForAll = new ArrayList();
                ArrayList normalDirectionsForAll = new ArrayList();
                ArrayList loopsForAll = new ArrayList();

                foreach (CharacterHolder chC in chsIn)
                {

                    // These are per-character lists for components that have routes. An entry is
                    // added to all four together, so a component's index matches across
                    // changedComponents, normalDirections, tempPosArrays and loops.
                    ArrayList changedComponents = new ArrayList();
                    ArrayList tempPosArrays = new ArrayList();
                    ArrayList normalDirections = new ArrayList();
                    ArrayList loops = new ArrayList();

                    foreach (Component componentC in chC.components)
                    {
                        if (!componentC.Disabled)
                        {
                            Component mComponentC = componentC;
                            // A subdivided component is swapped for its baseMeshComponent, so
                            // routes are found and vertices moved on the base cage. The
                            // subdivision mesh is rebuilt from it later, once the curving has
                            // succeeded.
                            if (mComponentC.Subdivided)
                            {
                                mComponentC = mComponentC.baseMeshComponent;
                            }

                            ArrayList loopEdges;
                            if (useVertexConnectionMethod)
                            {
                                // With the vertex connection method, the route comes from the
                                // selected vertices, and edge or polygon mode is passed as two
                                // flags.
                                loopEdges = Util.BuildSelectedVertexConnectionRoute(mComponentC, objMode == ObjectMode.edge, objMode == ObjectMode.polygon);
                            }
                            else
                            {
                                // Even spacing in edge mode builds one route per run of selected
                                // edges through ExtrudeEdgeOp.
                                if (evenSpacing && objMode == ObjectMode.edge)
                                {

                                    loopEdges = new ArrayList();
                                    ArrayList tRoutes, tUseVertAs;
                                    ExtrudeEdgeOp.FindSingleRoutSelectedEdges(mComponentC, false, out tRoutes, out tUseVertAs);

                                    for (int i_Route = 0; i_Route < tRoutes.Count; i_Route++)
                                    {
                                        ArrayList tRoute = (ArrayList)tRoutes[i_Route];
                                        bool tUseVertA = (bool)tUseVertAs[i_Route];

                                        // Routes of a single edge are dropped here, because the
                                        // apply pass only curves segments of two or more edges.
                                        if (tRoute.Count > 1)
                                        {
                                            loopEdges.Add(tRoute);
                                        }
                                    }
                                }
                                else
                                {
                                    // All other cases use every loop that CollectAllLoopEdges
                                    // finds for the component.
                                    loopEdges = CollectAllLoopEdges(mComponentC, false);
                                }

                            }

                            // A component with no routes gets no entry in any list, which keeps
                            // the parallel lists the same length.
                            if (loopEdges.Count > 0)
                            {
                                changedComponents.Add(mComponentC);
                                // A null entry is added for each component so that
                                // normalDirections keeps the same length and order as
                                // changedComponents when passed to the undo record.
                                normalDirections.Add(null);

                                // The component's vertices are listed in ar_Vertexs order, and
                                // this list goes to the undo record with the other per-component
                                // data.
                                ArrayList tempPosArray = new ArrayList();
                                foreach (Vertex v in mComponentC.ar_Vertexs)
                                {
                                    tempPosArray.Add(v);
                                }

                                tempPosArrays.Add(tempPosArray);

                                loops.Add(loopEdges);
                            }
                        }
                    }


                    // A character is kept only when at least one of its components produced
                    // routes. Otherwise it never reaches the undo record or the apply pass.
                    if (changedComponents.Count > 0)
                    {
                        changedChs.Add(chC);
                        changedComponentsForAll.Add(changedComponents);
                        normalDirectionsForAll.Add(normalDirections);
                        tempPosArraysForAll.Add(tempPosArrays);
                        loopsForAll.Add(loops);
                    }

                }

                // When no character qualified, there is no undo record, no smooth-group record and
                // no view refresh; only the cursor is restored.
                if (changedChs.Count > 0)
                {
                    if (recordKey)
                    {
                        // The temporary record is opened before any vertex moves. It is later
                        // confirmed, unconfirmed or recovered from, depending on the outcome. The
                        // label is "Space Loop" for even spacing and "Curve Loop" otherwise.
                        undoRedoManager.CreateTemperaryVertexPositionRecord(evenSpacing ? "Space Loop" : "Curve Loop",
                            changedChs, changedComponentsForAll, normalDirectionsForAll,
                            tempPosArraysForAll, false);
                    }
                    // Smooth-group info is recorded for every changed component before editing.
                    // ApplyVertexSmoothGroupInfoRecord uses it after each successful component,
                    // and it is cleared after the try block or on the rethrow path.
                    foreach (ArrayList aChangedComponents in changedComponentsForAll)
                    {
                        BaseComponent.RecordVertexSmoothGroupInfoRecord(aChangedComponents);
                    }

                    try
                    {
                        // success becomes true once any segment of any character curves. After the
                        // loop it decides between confirming and unconfirming the undo key.
                        bool success = false;

                        for (int j_Ch = 0; j_Ch < changedChs.Count; j_Ch++)
                        {
                            CharacterHolder chC = (CharacterHolder)changedChs[j_Ch];

                            ArrayList changedComponents = (ArrayList)changedComponentsForAll[j_Ch];
                            ArrayList loops = (ArrayList)loopsForAll[j_Ch];

                            for (int j_Com = 0; j_Com < changedComponents.Count; j_Com++)
                            {
                                Component component = (Component)changedComponents[j_Com];

                                ArrayList ar_Loops = (ArrayList)loops[j_Com];

                                // A fresh freezeEdges list exists only for the vertex connection
                                // method. The loop method passes null by ref into CurveLoop.
                                ArrayList freezeEdges = null;
                                if (useVertexConnectionMethod)
                                {
                                    freezeEdges = new ArrayList();
                                }


                                // A weight of exactly 1 serves as the selected mark for a vertex.
                                // This count is compared with a route's vertices in vertex mode
                                // and is passed to CurveLoop. For example, five vertices at weight
                                // 1 and others at 0.5 give 5.
                                int selectedVertexCount01 = 0;
                                foreach (Vertex sVertex in component.ar_Vertexs)
                                {
                                    if (sVertex.weight == 1)
                                    {
                                        selectedVertexCount01++;
                                    }
                                }


                                // This is only read when building even-spaced segments in vertex
                                // mode, where selected edges can make unselected edges into
                                // breaks.
                                bool hasSelectedEdge = false;
                                foreach (Edge sEdge in component.ar_Edges)
                                {
                                    if (sEdge.selected)
                                    {
                                        hasSelectedEdge = true;
                                        break;
                                    }
                                }

                                // success02 tracks this component alone, so that mesh and
                                // subdivision updates run only for components that actually
                                // curved.
                                bool success02 = false;

                                // freezePolys collects polygons that make an edge count as a break
                                // in the non-even rule. addedFreezEdges collects Vertex objects,
                                // not edges, and is handed to CurveLoop.
                                ArrayList freezePolys = new ArrayList();
                                ArrayList addedFreezEdges = new ArrayList();

                                if (!useVertexConnectionMethod)
                                {
                                    ArrayList hideSelectedEdges = null;
                                    // Freeze analysis runs only for the loop method without even
                                    // spacing, and only in edge or vertex mode.
                                    if (!evenSpacing)
                                    {
                                        if (objMode == ObjectMode.edge || objMode == ObjectMode.vertex)
                                        {
                                            // In vertex mode the edge selection is replaced for a
                                            // while. The edges that were selected are saved, and
                                            // every visible edge whose two ends both have weight 1
                                            // is selected, so the checks below see the vertex
                                            // selection as edges.
                                            if (objMode == ObjectMode.vertex)
                                            {
                                                hideSelectedEdges = new ArrayList();
                                                foreach (Edge cEdge in component.ar_Edges)
                                                {
                                                    if (cEdge.selected)
                                                    {
                                                        hideSelectedEdges.Add(cEdge);
                                                    }
                                                    cEdge.selected = false;

                                                    if (!cEdge.IsHidden())
                                                    {
                                                        if (cEdge.GetVertA().weight == 1 && cEdge.GetVertB().weight == 1)
                                                        {
                                                            cEdge.selected = true;
                                                        }
                                                    }
                                                }
                                            }


                                            foreach (ArrayList aRoute in ar_Loops)
                                            {
                                                // originals gets each distinct vertex of the route
                                                // once. The first pass flags every endpoint, and the
                                                // second pass adds a vertex the first time it is met
                                                // and clears its flag. For edges (a,b) and (b,c) the
                                                // result is a, b, c, and every flag ends false.
                                                ArrayList originals = new ArrayList();
                                                // The route is marked when it has at least one
                                                // selected edge. Only such routes look for selected
                                                // branch edges.
                                                bool hasFreezEdgeInRoute = false;

                                                foreach (Edge cRouteEdge in aRoute)
                                                {
                                                    if (cRouteEdge.selected)
                                                    {
                                                        hasFreezEdgeInRoute = true;
                                                    }

                                                    cRouteEdge.GetVertA().generalFlag = true;
                                                    cRouteEdge.GetVertB().generalFlag = true;
                                                }


                                                foreach (Edge cRouteEdge in aRoute)
                                                {
                                                    if (cRouteEdge.GetVertA().generalFlag)
                                                    {
                                                        originals.Add(cRouteEdge.GetVertA());
                                                        cRouteEdge.GetVertA().generalFlag = false;
                                                    }
                                                    if (cRouteEdge.GetVertB().generalFlag)
                                                    {
                                                        originals.Add(cRouteEdge.GetVertB());
                                                        cRouteEdge.GetVertB().generalFlag = false;
                                                    }
                                                }

                                                if (hasFreezEdgeInRoute)
                                                {
                                                    foreach (Vertex cOri in originals)
                                                    {
                                                        foreach (Edge cVe in cOri.GetEdgeArray())
                                                        {
                                                            // cVe is a selected edge touching a route vertex
                                                            // that is not itself in the route, so it is a branch
                                                            // leaving the route at cOri.
                                                            if (cVe.selected && !aRoute.Contains(cVe))
                                                            {

                                                                ArrayList gropEdges;

                                                                // An edge missing a polygon on one side is a
                                                                // boundary, so its edge group is collected with
                                                                // CollectOpenLoopEdges. An interior edge uses
                                                                // CollectLoopEdges. Both fill gropEdges.
                                                                if (cVe.GetPolyA() == null || cVe.GetPolyB() == null)
                                                                {
                                                                    CollectOpenLoopEdges(cVe, cVe, true, false, true, false, out gropEdges);
                                                                }
                                                                else
                                                                {
                                                                    CollectLoopEdges(cVe, cVe, true, false, true, true, false, false, out gropEdges);
                                                                }

                                                                bool scs = false;
                                                                // For a group of more than one edge, cVe stays a
                                                                // candidate only if its neighbours in the group are
                                                                // unselected. A missing group, or a group of one
                                                                // edge, keeps it a candidate through the else
                                                                // branch.
                                                                if (gropEdges != null && gropEdges.Count > 1)
                                                                {
                                                                    bool isLoop = false;

                                                                    // The group counts as closed when its first and last
                                                                    // edges share a vertex. This is tested only for more
                                                                    // than two edges, so a two-edge group is always
                                                                    // treated as open.
                                                                    if (gropEdges.Count > 2)
                                                                    {
                                                                        Edge edgeA = (Edge)gropEdges[0];
                                                                        Edge edgeB = (Edge)gropEdges[gropEdges.Count - 1];

                                                                        isLoop = edgeA.GetVertA() == edgeB.GetVertA() || edgeA.GetVertA() == edgeB.GetVertB() || edgeA.GetVertB() == edgeB.GetVertA() || edgeA.GetVertB() == edgeB.GetVertB();
                                                                    }

                                                                    scs = true;

                                                                    for (int ie = 0; ie < gropEdges.Count; ie++)
                                                                    {
                                                                        if ((Edge)gropEdges[ie] == cVe)
                                                                        {

                                                                            // At either end of an open group the neighbour
                                                                            // outside the group is null and is ignored. In a
                                                                            // closed group the index wraps: for cVe at index 0
                                                                            // in four edges, the left neighbour is index 3.
                                                                            Edge leftEdge = null;
                                                                            Edge rightEdge = null;
                                                                            if (ie == 0)
                                                                            {
                                                                                if (isLoop)
                                                                                {
                                                                                    leftEdge = (Edge)gropEdges[gropEdges.Count - 1];
                                                                                }

                                                                                rightEdge = (Edge)gropEdges[ie + 1];

                                                                            }
                                                                            else if (ie == (gropEdges.Count - 1))
                                                                            {
                                                                                leftEdge = (Edge)gropEdges[ie - 1];
                                                                                if (isLoop)
                                                                                {
                                                                                    rightEdge = (Edge)gropEdges[0];
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                leftEdge = (Edge)gropEdges[ie - 1];
                                                                                rightEdge = (Edge)gropEdges[ie + 1];

                                                                            }

                                                                            if (ie > 0)
                                                                            {
                                                                                leftEdge = (Edge)gropEdges[ie - 1];
                                                                            }

                                                                            if (ie < gropEdges.Count - 1)
                                                                            {
                                                                                rightEdge = (Edge)gropEdges[ie + 1];
                                                                            }

                                                                            // A selected neighbour on either side clears scs.
                                                                            // For example, in group [e0, cVe, e2] with e2
                                                                            // selected, cVe is rejected. The loop stops as soon
                                                                            // as cVe is found.
                                                                            if (leftEdge != null && leftEdge.selected)
                                                                            {
                                                                                scs = false;
                                                                            }
                                                                            if (rightEdge == null || !rightEdge.selected)
                                                                            {
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                scs = false;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }


                                                                }
                                                                else
                                                                {
                                                                    scs = true;
                                                                }

                                                                if (scs)
                                                                {
                                                                    ArrayList loopEdges;
                                                                    // A second check collects the loop through cVe with
                                                                    // other flags. If any other edge in it has both ends
                                                                    // at weight 1, cVe is rejected, so only a branch
                                                                    // whose loop has no other fully weighted edge
                                                                    // continues.
                                                                    CollectLoopEdges(cVe, cVe, true, false, true, false, true, false, out loopEdges);
                                                                    if (loopEdges != null)
                                                                    {
                                                                        foreach (Edge ccc in loopEdges)
                                                                        {
                                                                            if (ccc != cVe && ccc.GetVertA().weight == 1 && ccc.GetVertB().weight == 1)
                                                                            {
                                                                                scs = false;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }

                                                                }


                                                                if (scs)
                                                                {
                                                                    // freezPolys holds the polygons on both sides of
                                                                    // every route edge. Boundary edges can add a null
                                                                    // entry. The flood fills below may only move through
                                                                    // these polygons.
                                                                    ArrayList freezPolys = new ArrayList();
                                                                    foreach (Edge ed in aRoute)
                                                                    {
                                                                        if (!freezPolys.Contains(ed.GetPolyA()))
                                                                        {
                                                                            freezPolys.Add(ed.GetPolyA());
                                                                        }
                                                                        if (!freezPolys.Contains(ed.GetPolyB()))
                                                                        {
                                                                            freezPolys.Add(ed.GetPolyB());
                                                                        }
                                                                    }
                                                                    ArrayList onePolysA = null;
                                                                    ArrayList onePolysB = null;
                                                                    {

                                                                        // There are two flood fills that never cross route
                                                                        // edges. Pass 0 starts from the polygons beside cVe.
                                                                        // Pass 1 starts from cOri's smooth-group polygons
                                                                        // that pass 0 did not reach. Polygons reached only
                                                                        // from cVe's side end up in freezePolys.
                                                                        for (int pass = 0; pass < 2; pass++)
                                                                        {
                                                                            ArrayList testOnePolys = new ArrayList();

                                                                            ArrayList polysNeedTest = new ArrayList();

                                                                            if (pass == 0)
                                                                            {
                                                                                if (cVe.GetPolyA() != null)
                                                                                {
                                                                                    testOnePolys.Add(cVe.GetPolyA());
                                                                                    polysNeedTest.Add(cVe.GetPolyA());
                                                                                }
                                                                                if (cVe.GetPolyB() != null)
                                                                                {
                                                                                    testOnePolys.Add(cVe.GetPolyB());
                                                                                    polysNeedTest.Add(cVe.GetPolyB());
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // onePolysA is pass 0's result here, since pass 1
                                                                                // always runs after pass 0 has assigned it.
                                                                                foreach (Polygon aPoz in cOri.GetAllPolysFromSmoothGroups())
                                                                                {
                                                                                    if (!onePolysA.Contains(aPoz))
                                                                                    {
                                                                                        testOnePolys.Add(aPoz);
                                                                                        polysNeedTest.Add(aPoz);
                                                                                    }
                                                                                }
                                                                            }


                                                                            // This is breadth-first. Each round visits the
                                                                            // polygons found in the previous round, and crosses
                                                                            // non-route edges into unseen polygons that are also
                                                                            // in freezPolys. It stops when a round adds nothing.
                                                                            while (polysNeedTest.Count > 0)
                                                                            {
                                                                                ArrayList addedPolysNeedTest = new ArrayList();

                                                                                foreach (Polygon pol in polysNeedTest)
                                                                                {
                                                                                    ArrayList edgesTestRound = new ArrayList(pol.GetEdgeArray());
                                                                                    foreach (Edge ee in edgesTestRound)
                                                                                    {
                                                                                        if (!aRoute.Contains(ee))
                                                                                        {
                                                                                            // For each edge, polygon B is only considered when
                                                                                            // polygon A fails the test, so at most one new
                                                                                            // polygon is taken per edge.
                                                                                            if (ee.GetPolyA() != null && ee.GetPolyA() != pol && freezPolys.Contains(ee.GetPolyA())
                                                                                                && !testOnePolys.Contains(ee.GetPolyA()) && !polysNeedTest.Contains(ee.GetPolyA())
                                                                                                && !addedPolysNeedTest.Contains(ee.GetPolyA()))
                                                                                            {
                                                                                                testOnePolys.Add(ee.GetPolyA());
                                                                                                addedPolysNeedTest.Add(ee.GetPolyA());
                                                                                            }
                                                                                            else if (ee.GetPolyB() != null && ee.GetPolyB() != pol && freezPolys.Contains(ee.GetPolyB())
                                                                                                 && !testOnePolys.Contains(ee.GetPolyB()) && !polysNeedTest.Contains(ee.GetPolyB())
                                                                                                && !addedPolysNeedTest.Contains(ee.GetPolyB()))
                                                                                            {
                                                                                                testOnePolys.Add(ee.GetPolyB());
                                                                                                addedPolysNeedTest.Add(ee.GetPolyB());
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }

                                                                                polysNeedTest = addedPolysNeedTest;
                                                                            }

                                                                            if (pass == 0)
                                                                            {
                                                                                onePolysA = testOnePolys;
                                                                            }
                                                                            else
                                                                            {
                                                                                onePolysB = testOnePolys;
                                                                            }

                                                                        }

                                                                        // Polygons reachable from pass 1's seeds are removed
                                                                        // from pass 0's set. Only polygons on cVe's side
                                                                        // alone are frozen, and duplicates are skipped.
                                                                        foreach (Polygon poy in onePolysB)
                                                                        {
                                                                            onePolysA.Remove(poy);
                                                                        }

                                                                        foreach (Polygon taPo in onePolysA)
                                                                        {
                                                                            if (!freezePolys.Contains(taPo))
                                                                            {
                                                                                freezePolys.Add(taPo);
                                                                            }
                                                                        }

                                                                        // Each end of cVe that has exactly one selected edge
                                                                        // among its edges is added to addedFreezEdges for
                                                                        // CurveLoop. Since cVe is selected, a count of one
                                                                        // means no other selected edge meets that vertex.
                                                                        for (int endIndex = 0; endIndex < 2; endIndex++)
                                                                        {
                                                                            Vertex rVert = (endIndex == 0 ? cVe.GetVertA() : cVe.GetVertB());

                                                                            int cCount = 0;
                                                                            foreach (Edge sEdge in rVert.GetEdgeArray())
                                                                            {
                                                                                if (sEdge.selected)
                                                                                {
                                                                                    cCount++;
                                                                                }
                                                                            }

                                                                            if (cCount == 1)
                                                                            {
                                                                                addedFreezEdges.Add(rVert);
                                                                            }
                                                                        }

                                                                    }
                                                                }

                                                            }
                                                        }

                                                    }

                                                }
                                            }

                                        }
                                    }

                                    // In vertex mode the edge selection is put back exactly as it
                                    // was before the temporary replacement: first every edge is
                                    // cleared, then the saved ones are reselected.
                                    if (hideSelectedEdges != null)
                                    {
                                        foreach (Edge aHideSele in component.ar_Edges)
                                        {
                                            aHideSele.selected = false;
                                        }
                                        foreach (Edge aHideSele in hideSelectedEdges)
                                        {
                                            aHideSele.selected = true;
                                        }
                                    }

                                }

                                // The second stage runs for every route whatever the method, and
                                // turns each route into segments for CurveLoop.
                                foreach (ArrayList aRouteEdges in ar_Loops)
                                {
                                    if (!useVertexConnectionMethod)
                                    {
                                        // freezeVertices lists the distinct route vertices with
                                        // weight 1.
                                        ArrayList freezeVertices = new ArrayList();
                                        foreach (Edge freezeEdge in aRouteEdges)
                                        {

                                            if (freezeEdge.GetVertA().weight == 1)
                                            {
                                                if (!freezeVertices.Contains(freezeEdge.GetVertA()))
                                                {
                                                    freezeVertices.Add(freezeEdge.GetVertA());
                                                }
                                            }
                                            if (freezeEdge.GetVertB().weight == 1)
                                            {
                                                if (!freezeVertices.Contains(freezeEdge.GetVertB()))
                                                {
                                                    freezeVertices.Add(freezeEdge.GetVertB());
                                                }
                                            }

                                        }

                                        // A route with fewer than three such vertices is skipped
                                        // completely, including its segments. For example, a route
                                        // with only two weighted vertices is not curved.
                                        if (freezeVertices.Count < 3)
                                        {
                                            continue;
                                        }

                                        // This extra end handling runs only in vertex mode, and
                                        // only when this route holds every weight-1 vertex of the
                                        // component and two last-selected vertices are known.
                                        if (objMode == ObjectMode.vertex && freezeVertices.Count == selectedVertexCount01
                                            && lastSelectedVertex != null && lastSelectedVertex2 != null)
                                        {
                                            ArrayList orderedVerts;
                                            bool isClosedLoop;
                                            // This gets the route's vertices in walking order and
                                            // whether the route closes on itself. The end handling
                                            // below acts only on closed routes.
                                            RetrievOrderdVerticesFromEdgeLoop(aRouteEdges, out orderedVerts, out isClosedLoop);

                                            if (isClosedLoop)
                                            {
                                                // Each last-selected vertex must be on the route,
                                                // either itself or, when its subdivision info is
                                                // assigned, through its top subdivision parent
                                                // vertex.
                                                if (freezeVertices.Contains(lastSelectedVertex)
                                                    || (lastSelectedVertex.component.vertexSubdivisionInfos != null
                                                        && lastSelectedVertex.component.vertexSubdivisionInfos[lastSelectedVertex.vertexIndexInArray].assigned
                                                        && freezeVertices.Contains(Vertex.GetTopSubParentVertex(lastSelectedVertex))))
                                                {
                                                    if (freezeVertices.Contains(lastSelectedVertex2)
                                                        || (lastSelectedVertex2.component.vertexSubdivisionInfos != null
                                                            && lastSelectedVertex2.component.vertexSubdivisionInfos[lastSelectedVertex2.vertexIndexInArray].assigned
                                                            && freezeVertices.Contains(Vertex.GetTopSubParentVertex(lastSelectedVertex2))))
                                                    {
                                                        for (int i_End = 0; i_End < 2; i_End++)
                                                        {
                                                            // When the end vertex is not on the route directly,
                                                            // its top subdivision parent stands in for it, as
                                                            // the checks above allow.
                                                            Vertex endVert = i_End == 0 ? lastSelectedVertex : lastSelectedVertex2;
                                                            if (!freezeVertices.Contains(endVert))
                                                            {
                                                                endVert = Vertex.GetTopSubParentVertex(endVert);
                                                            }

                                                            for (int i_Ordered = 0; i_Ordered < orderedVerts.Count; i_Ordered++)
                                                            {
                                                                Vertex cVert = (Vertex)orderedVerts[i_Ordered];
                                                                if (cVert == endVert)
                                                                {
                                                                    // Neighbour indices wrap around the closed ring.
                                                                    // With six ordered vertices and the end at index 0,
                                                                    // the previous vertex is index (6+0-1)%6 = 5 and the
                                                                    // next is index 1.
                                                                    Vertex prevVert = (Vertex)orderedVerts[(orderedVerts.Count + i_Ordered - 1) % orderedVerts.Count];
                                                                    Vertex nextVert = (Vertex)orderedVerts[(i_Ordered + 1) % orderedVerts.Count];

                                                                    Vertex outerVert;
                                                                    // The end needs exactly one weighted neighbour. If
                                                                    // both neighbours or neither have weight 1, the side
                                                                    // is unclear and this end is left alone.
                                                                    if (prevVert.weight == 1 && nextVert.weight != 1)
                                                                    {
                                                                        outerVert = prevVert;
                                                                    }
                                                                    else if (prevVert.weight != 1 && nextVert.weight == 1)
                                                                    {
                                                                        outerVert = nextVert;
                                                                    }
                                                                    else
                                                                    {
                                                                        break;
                                                                    }

                                                                    foreach (Edge vEdge in cVert.GetEdgeArray())
                                                                    {
                                                                        // The edge from the end vertex to its weighted
                                                                        // neighbour has its polygons added to freezePolys,
                                                                        // which can make that edge a break under the
                                                                        // non-even rule. The end vertex goes into
                                                                        // addedFreezEdges.
                                                                        if (vEdge.GetVertA() == outerVert || vEdge.GetVertB() == outerVert)
                                                                        {
                                                                            if (vEdge.GetPolyA() != null)
                                                                            {
                                                                                freezePolys.Add(vEdge.GetPolyA());
                                                                            }
                                                                            if (vEdge.GetPolyB() != null)
                                                                            {
                                                                                freezePolys.Add(vEdge.GetPolyB());
                                                                            }
                                                                            addedFreezEdges.Add(cVert);
                                                                            break;
                                                                        }
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // A route of one edge yields no segment. With the vertex
                                    // connection method the whole route is one segment and no
                                    // breaks are checked.
                                    if (aRouteEdges.Count > 1)
                                    {
                                        ArrayList segments = new ArrayList();
                                        if (useVertexConnectionMethod)
                                        {
                                            segments.Add(aRouteEdges);
                                        }
                                        else
                                        {
                                            ArrayList currentSegment = new ArrayList();
                                            int startIndex = 0;

                                            // A route of more than two edges whose first and last
                                            // edges share a vertex is closed. Its walk then starts
                                            // at the first edge that counts as a break, so a run
                                            // crossing the end of the list is not cut in two.
                                            if (aRouteEdges.Count > 2)
                                            {
                                                Edge firstEdge = (Edge)aRouteEdges[0];
                                                Edge lastEdge = (Edge)aRouteEdges[aRouteEdges.Count - 1];

                                                if (firstEdge.GetVertA() == lastEdge.GetVertA() || firstEdge.GetVertA() == lastEdge.GetVertB()
                                                    || firstEdge.GetVertB() == lastEdge.GetVertA() || firstEdge.GetVertB() == lastEdge.GetVertB())
                                                {
                                                    for (int i_Start = 0; i_Start < aRouteEdges.Count; i_Start++)
                                                    {
                                                        Edge startEdge = (Edge)aRouteEdges[i_Start];
                                                        bool isFrozen = false;

                                                        // The start test mirrors the non-even break rule. An
                                                        // interior edge counts when both its polygons are
                                                        // hidden or frozen. A boundary edge counts when its
                                                        // one polygon is.
                                                        if (startEdge.GetPolyA() != null && startEdge.GetPolyB() != null)
                                                        {
                                                            isFrozen = (startEdge.GetPolyA().hidden || freezePolys.Contains(startEdge.GetPolyA()))
                                                                && (startEdge.GetPolyB().hidden || freezePolys.Contains(startEdge.GetPolyB()));
                                                        }
                                                        else if (startEdge.GetPolyA() != null)
                                                        {
                                                            isFrozen = startEdge.GetPolyA().hidden || freezePolys.Contains(startEdge.GetPolyA());
                                                        }
                                                        else if (startEdge.GetPolyB() != null)
                                                        {
                                                            isFrozen = startEdge.GetPolyB().hidden || freezePolys.Contains(startEdge.GetPolyB());
                                                        }

                                                        // With even spacing, an unselected edge also counts
                                                        // as a start. For example, in closed route e0 to e5
                                                        // with only e2 unselected, the walk is e2, e3, e4,
                                                        // e5, e0, e1, so e3 through e1 form one segment.
                                                        if (!isFrozen && evenSpacing && !startEdge.selected)
                                                        {
                                                            isFrozen = true;
                                                        }

                                                        if (isFrozen)
                                                        {
                                                            startIndex = i_Start;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            for (int i_Seg = 0; i_Seg < aRouteEdges.Count; i_Seg++)
                                            {
                                                // The modulo wraps the rotated walk. Break edges are
                                                // never added to a segment; they only close the
                                                // current run.
                                                Edge segEdge = (Edge)aRouteEdges[(i_Seg + startIndex) % aRouteEdges.Count];
                                                bool isBreak = false;

                                                // With even spacing, hidden edges always break.
                                                // Unselected edges also break in edge or polygon
                                                // mode, and in vertex mode when some edge is
                                                // selected and the stream line engine is element
                                                // sensitive.
                                                if (evenSpacing)
                                                {
                                                    isBreak = segEdge.IsHidden();
                                                    if (!isBreak
                                                        && (objMode == ObjectMode.edge || objMode == ObjectMode.polygon
                                                            || (hasSelectedEdge && streamLineEngine.isElementSensitive && objMode == ObjectMode.vertex)))
                                                    {
                                                        isBreak = !segEdge.selected;
                                                    }
                                                }
                                                else if (segEdge.GetPolyA() != null && segEdge.GetPolyB() != null)
                                                {
                                                    isBreak = (segEdge.GetPolyA().hidden || freezePolys.Contains(segEdge.GetPolyA()))
                                                        && (segEdge.GetPolyB().hidden || freezePolys.Contains(segEdge.GetPolyB()));
                                                }
                                                else if (segEdge.GetPolyA() != null)
                                                {
                                                    isBreak = segEdge.GetPolyA().hidden || freezePolys.Contains(segEdge.GetPolyA());
                                                }
                                                else if (segEdge.GetPolyB() != null)
                                                {
                                                    isBreak = segEdge.GetPolyB().hidden || freezePolys.Contains(segEdge.GetPolyB());
                                                }

                                                if (isBreak)
                                                {
                                                    // Consecutive break edges add no empty segments,
                                                    // because a run is stored only when it holds edges.
                                                    if (currentSegment.Count > 0)
                                                    {
                                                        segments.Add(currentSegment);
                                                        currentSegment = new ArrayList();
                                                    }
                                                }
                                                else
                                                {
                                                    currentSegment.Add(segEdge);
                                                }
                                            }

                                            // The run still open after the last edge is stored
                                            // too. For an open route this is the tail after the
                                            // final break.
                                            if (currentSegment.Count > 0)
                                            {
                                                segments.Add(currentSegment);
                                            }
                                        }

                                        foreach (ArrayList aSegment in segments)
                                        {
                                            // Segments of one edge are skipped. CurveLoop receives
                                            // the anchor vertices, the spacing mode, the weight-1
                                            // count, whether the loop method is used, and
                                            // freezeEdges by ref.
                                            if (aSegment.Count > 1)
                                            {
                                                bool curved = false;
                                                curved = CurveLoop(
                                                        aSegment, null, addedFreezEdges, evenSpacing, selectedVertexCount01, !useVertexConnectionMethod, ref freezeEdges);

                                                // One curved segment marks both the whole operation
                                                // and this component as successful.
                                                if (curved)
                                                {
                                                    success = true;
                                                    success02 = true;

                                                    // When the component's normals were modified before
                                                    // the operation, normal-modify flags are set around
                                                    // both ends of every segment edge. With symmetry on
                                                    // and a symmetry axis set, they are also set around
                                                    // each end's mirror vertex when one is found.
                                                    if (component.normalsModifiedBeforeOperation)
                                                    {
                                                        foreach (Edge iEdge in aSegment)
                                                        {
                                                            for (int ii = 0; ii < 2; ii++)
                                                            {
                                                                BaseVertex bV = ii == 0 ? iEdge.GetVertA() : iEdge.GetVertB();
                                                                BaseVertex.SetSurroundingVerticesNormalModifyFlags(bV);

                                                                if (IsSymmetryFlagOn)
                                                                {
                                                                    if (component.symmetryAxis > -1)
                                                                    {
                                                                        BaseVertex foundSym = BaseVertex.GetSymmetricalVertex(bV);
                                                                        if (foundSym != null)
                                                                        {
                                                                            BaseVertex.SetSurroundingVerticesNormalModifyFlags(foundSym);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // compute symmetrical position

                                                    if (IsSymmetryFlagOn && ((Edge)aSegment[0]).component.symmetryAxis > -1)
                                                    {
                                                        // The distinct vertices of the segment are
                                                        // collected, so each vertex is mirrored once per
                                                        // pass.
                                                        ArrayList tempVertices = new ArrayList();

                                                        foreach (Edge ee in aSegment)
                                                        {
                                                            if (!tempVertices.Contains(ee.GetVertA()))
                                                            {
                                                                tempVertices.Add(ee.GetVertA());
                                                            }

                                                            if (!tempVertices.Contains(ee.GetVertB()))
                                                            {
                                                                tempVertices.Add(ee.GetVertB());
                                                            }
                                                        }

                                                        {
                                                            // Vertices marked none or center are left out. The
                                                            // rest are split by the side flag, where not
                                                            // positive means negative.
                                                            ArrayList positiveVerts = new ArrayList();
                                                            ArrayList negativeVerts = new ArrayList();

                                                            foreach (Vertex v in tempVertices)
                                                            {
                                                                if (!component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                                                                {
                                                                    if (component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                                                    {
                                                                        positiveVerts.Add(v);
                                                                    }
                                                                    else
                                                                    {
                                                                        negativeVerts.Add(v);
                                                                    }
                                                                }
                                                            }

                                                            {
                                                                // The side with more vertices is mirrored first, and
                                                                // a tie goes to the positive side. For example, 3
                                                                // positive and 4 negative vertices give the negative
                                                                // list. Then every segment vertex is passed to
                                                                // UpdateSymmetricalVertexPosition again.
                                                                ArrayList compareArray = positiveVerts;
                                                                if (negativeVerts.Count > positiveVerts.Count)
                                                                {
                                                                    compareArray = negativeVerts;
                                                                }

                                                                foreach (Vertex v in compareArray)
                                                                {
                                                                    Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                }

                                                                foreach (Vertex v in tempVertices)
                                                                {
                                                                    Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                }
                                                            }

                                                        }


                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // A component that curved gets its mesh rebuilt and its recorded
                                // smooth-group info applied. If it has a subdivision component,
                                // that is smoothed from the base and its most subdivided mesh is
                                // rebuilt.
                                if (success02)
                                {
                                    component.UpdateMesh();
                                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);

                                    if (component.subdivisionComponent != null)
                                    {
                                        Util.SmoothSubdivisionComponent(component, true);
                                        component.mostSubDivisionMeshComponent.UpdateMesh();
                                    }
                                }
                            }

                            // Profile data is recomputed for every character that had routes, even
                            // when none of its segments curved.
                            chC.ComputeProfileData();
                        }




                        // With a recorded key, a successful run confirms the temporary key.
                        // Otherwise it is unconfirmed, so a run that moved nothing leaves no undo
                        // step.
                        if (recordKey)
                        {
                            if (success)
                            {
                                undoRedoManager.ConfirmTemperaryKey();
                            }
                            else
                            {
                                undoRedoManager.UnconfirmTemperaryKey();
                            }
                        }
                    }
                    catch (Exception wdffd)
                    {
                        // The exception text is shown only when the static debugging flag is on.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(wdffd.ToString());
                        }
                        // With a recorded key, the temporary key is recovered and the exception is
                        // not rethrown. Execution then goes on to clear records, refresh views and
                        // restore the cursor. Without a key, cleanup and cursor restoring happen
                        // here before the exception is rethrown.
                        if (recordKey)
                        {
                            undoRedoManager.RecoverFromTemperaryKey();
                        }
                        else
                        {
                            foreach (ArrayList aChagedComponents in changedComponentsForAll)
                            {
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(aChagedComponents);
                            }
                            mainForm.Cursor = setCursor;
                            throw wdffd;
                        }
                    }
                    // Smooth-group records for every changed component are cleared once the edit
                    // is done, whether or not anything curved.
                    foreach (ArrayList aChagedComponents in changedComponentsForAll)
                    {
                        BaseComponent.ClearVertexSmoothGroupInfoRecord(aChagedComponents);
                    }

                    // The selection-changed flag is set and all views redrawn. This runs whenever
                    // some character had routes, also after a recovered exception.
                    changeFlags.selectionChanged = true;
                    graphicWindow.UpdateAllViews();
                }

                // The saved cursor is restored on every path that does not rethrow, including when
                // no character qualified.
                mainForm.Cursor = setCursor;
            }

        }

    }

}
