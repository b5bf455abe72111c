/*
 * Joins the walls of each finished extrusion back onto the surrounding mesh and returns whether
 * the mesh changed. Weld units run first; then, with symmetry on, the mirrored side is rebuilt and
 * each group's polygon and border-vertex lists are re-pointed at elements that still exist in the
 * component. Each constructed group's affected region is reduced to its boundary edges, which are
 * sorted into chains. Every chain that reports an open-loop junction gets CarveProjectionLine and
 * then Connect, with the two shared flag arrays threaded through every call. If a group cannot
 * connect, an error message is set and an exception aborts the rest.
 */
using System;
using System.Collections;
namespace LanlaNor.AnimationDesign 
{
	public partial class BaseExtrudeOp : BaseModelingOperation
    {
        protected partial class ExtrudeUnit
        {
			/// <summary>
			/// Returns true when any weld, polygon optimization or carve pass reported a change.
			/// Any group whose border cannot be matched or chained throws, which skips
			/// MoveEdgeInsertVertices.
			/// </summary>
			private bool PerformAutoConnect()
			{
                // Only ever switched from false to true below, so one success from any stage is
                // enough for the method to return true.
                bool success = false;
 
				// Welding runs before any symmetry rebuild, so the weld tables read below already
				// hold the vertices each border vertex was welded onto.
				foreach (ExtrudeGroup eg in extrudeGroups)
				{
				
					if (eg.constructed)
					{
						foreach (WeldUnit wu in eg.weldUnits)
						{
							if(wu.WeldToTarget())
							{
								success = true;
							}
						}
					}
				}
                // Stays null when symmetry is off, and every lookup into it below checks for null
                // first.
                Hashtable ht_polyMap = null;

                // A negative symmetryAxis means the component has no mirror axis, so the symmetry
                // pass runs only when the designer flag is on and an axis is set.
                if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
				{
                    Hashtable ht_extVertMap;
                    // The mirrored side is regenerated, so group lists that pointed at old
                    // mirrored elements must be remapped. ht_polyMap maps old polygons to their
                    // rebuilt ones.
                    Util.RebuildSymmetrySide(component, hasSelectedPositivePoly, out ht_polyMap, out ht_extVertMap);
					foreach (ExtrudeGroup eg in extrudeGroups)
					{
						if (eg.constructed && eg.crossingSymmetryBorder)
						{
                            // A polygon still in the component is kept together with its mirror,
                            // without duplicates. A polygon no longer in the component is swapped
                            // for its rebuilt counterpart from ht_polyMap, or dropped if the map
                            // has none.
                            ArrayList updatedIncludedPolys = new ArrayList();
                            foreach (Polygon poly in eg.includedPolys)
                            {
                                if (poly.ContainedInComponent())
                                {
                                    if (!updatedIncludedPolys.Contains(poly))
                                    {
                                        updatedIncludedPolys.Add(poly);
                                    }
                                    Polygon symPoly = (Polygon)poly.GetSymmetricalPolygon();
                                    if (symPoly != null && !updatedIncludedPolys.Contains(symPoly))
                                    {
                                        updatedIncludedPolys.Add(symPoly);
                                    }
                                }
                                else if (ht_polyMap != null)
                                {
                                    if (ht_polyMap[poly] != null)
                                    {
                                        updatedIncludedPolys.Add(ht_polyMap[poly]);
                                    }
                                }
                            }
                            eg.includedPolys = updatedIncludedPolys;

                            // Each border vertex is first replaced by its weld target, if it has
                            // one. It is kept only if the result is still in the component, and
                            // its mirror vertex is added too.
                            ArrayList updatedBorderVerts = new ArrayList();
                            foreach (Vertex borderVert in eg.borderVerts)
                            {
                                Vertex vert = borderVert;
                                if (eg.tb_vertWelding_vertWeldTo[borderVert] != null)
                                {
                                    vert = (Vertex)eg.tb_vertWelding_vertWeldTo[borderVert];
                                }
                                if(vert.ContainedInComponent())
                                {
                                    if (!updatedBorderVerts.Contains(vert))
                                    {
                                        updatedBorderVerts.Add(vert);
                                    }
                                    Vertex symVert = (Vertex)vert.GetSymmetricalVertex();
                                    // The symVert != vert test skips vertices whose mirror is
                                    // themselves, as happens for a vertex on the symmetry plane,
                                    // so they are not entered twice.
                                    if (symVert != null && symVert != vert && !updatedBorderVerts.Contains(symVert))
                                    {
                                        if (!updatedBorderVerts.Contains(symVert))
                                        {
                                            updatedBorderVerts.Add(symVert);
                                        }
                                    }
                                }
                            }
                            eg.borderVerts = updatedBorderVerts;

                            // The initial border list is remapped by the same rule as borderVerts,
                            // so the two lists stay consistent after the rebuild.
                            ArrayList updatedIniBorderVerts = new ArrayList();
                            foreach (Vertex borderVert in eg.iniBorderVerts)
                            {
                                Vertex vert = borderVert;
                                if (eg.tb_vertWelding_vertWeldTo[borderVert] != null)
                                {
                                    vert = (Vertex)eg.tb_vertWelding_vertWeldTo[borderVert];
                                }
                                if (vert.ContainedInComponent())
                                {
                                    if (!updatedIniBorderVerts.Contains(vert))
                                    {
                                        updatedIniBorderVerts.Add(vert);
                                    }
                                    Vertex symVert = (Vertex)vert.GetSymmetricalVertex();
                                    if (symVert != null && symVert != vert && !updatedIniBorderVerts.Contains(symVert))
                                    {
                                        if (!updatedIniBorderVerts.Contains(symVert))
                                        {
                                            updatedIniBorderVerts.Add(symVert);
                                        }
                                    }
                                }
                            }
                            eg.iniBorderVerts = updatedIniBorderVerts;

                            // Gathers the mirror of every vertex that appears as a value in either
                            // weld table, provided it is still in the component. This gives the
                            // opposite side an entry in the welding table too.
                            ArrayList weldVertsOpposite = new ArrayList();
                            foreach (Vertex vert in eg.tb_vertWelding_vertWeldTo.Values)
                            {
                                if (vert.ContainedInComponent())
                                {
                                    Vertex symV = (Vertex)vert.GetSymmetricalVertex();
                                    if (symV != null && !weldVertsOpposite.Contains(symV))
                                    {
                                        weldVertsOpposite.Add(symV);
                                    }
                                }
                            }
                            foreach (Vertex vert in eg.tb_vertWeldTo_vertWelding.Values)
                            {
                                if (vert.ContainedInComponent())
                                {
                                    Vertex symV = (Vertex)vert.GetSymmetricalVertex();
                                    if (symV != null && !weldVertsOpposite.Contains(symV))
                                    {
                                        weldVertsOpposite.Add(symV);
                                    }
                                }
                            }
                            // Each mirrored weld vertex is mapped to itself, so a later lookup for
                            // it returns the vertex rather than null.
                            foreach (Vertex vert in weldVertsOpposite)
                            {
                                eg.tb_vertWelding_vertWeldTo[vert] = vert;
                            }
						}
                    }
                }
                // Subobject arrays are tidied after the welds and the rebuild, before
                // OptimizePolygons runs on the component.
                component.TidyUpSubobjectArrays();
                if (Component.OptimizePolygons(component, true))
                {
                    success = true;
                }
                // Border vertices are copied into borderAppearVerts before any carving. The
                // cut-out test further down reads this list for every group to tell which shell
                // vertices lie on an extrusion border.
                foreach (ExtrudeGroup eg in extrudeGroups)
				{
					if (eg.constructed)
					{
						foreach (Vertex vert in eg.borderVerts)
						{
							eg.borderAppearVerts.Add(vert);
						}
						eg.RecordBorderVertexConnectInfo();
					}
				}

                // Both arrays are sized at twice the current vertex count, so 100 vertices give
                // 200 slots, which leaves room for vertices added by carving. They are passed by
                // ref so callees can replace them.
                bool[] flagArray = new bool[2 * this.component.ar_Vertexs.Length];
                bool[] flagArray2 = new bool[2 * component.ar_Vertexs.Length];


                // Each constructed group is connected in turn. flagArray and flagArray2 are shared
                // across all groups and chains.
                for (int egi = 0; egi < extrudeGroups.Count; egi++)
                {
                    ExtrudeGroup eg = (ExtrudeGroup)extrudeGroups[egi];
                    if (eg.constructed)
                    {
                        if (eg.constructed)
                        {
                            ArrayList startingPolys = new ArrayList();

                            // startingPolys receives the polygons this group's extrusion affects,
                            // and these define the region whose outline is connected.
                            eg.RetrieveAffectedPolys(startingPolys);
                            // This uses the same symmetry condition as the rebuild above, and only
                            // groups that cross the symmetry border are mirrored.
                            if (eg.crossingSymmetryBorder && baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                ArrayList symStartingPolys = new ArrayList();
                                foreach (Polygon containedPoly in startingPolys)
                                {
                                    if (containedPoly.ContainedInComponent())
                                    {
                                        if (!symStartingPolys.Contains(containedPoly))
                                        {
                                            symStartingPolys.Add(containedPoly);
                                        }
                                        Polygon symPoly = (Polygon)containedPoly.GetSymmetricalPolygon();
                                        if (symPoly != null && !symStartingPolys.Contains(symPoly))
                                        {
                                            symStartingPolys.Add(symPoly);
                                        }
                                    } else if (ht_polyMap != null && (Polygon)ht_polyMap[containedPoly] != null)
                                    {
                                        Polygon symPoly = (Polygon)ht_polyMap[containedPoly];
                                        if (!symStartingPolys.Contains(symPoly))
                                        {
                                            symStartingPolys.Add(symPoly);
                                        }
                                    }
                                }
                                // The mirrored list is used only when it has the same size as the
                                // original. Two polygons that mirror each other stay at two and
                                // are taken, while two polygons on one side would grow to four and
                                // are ignored.
                                if (startingPolys.Count == symStartingPolys.Count)
                                {
                                    startingPolys = symStartingPolys;
                                }
                            }


                            // If any starting polygon was removed from the component, the whole
                            // connect step for this group is skipped, including the failure check,
                            // so no exception is thrown for it.
                            bool containedInComp = true;
                            foreach (Polygon poly in startingPolys)
                            {
                                if (!poly.ContainedInComponent())
                                {
                                    containedInComp = false;
                                    break;
                                }
                            }

                            if (containedInComp)
                            {
                                // Despite its name, this list holds vertices: those of the
                                // starting polygons that lie on the outline of the region.
                                ArrayList intermediatePolys = new ArrayList();

                                foreach (Polygon poly in startingPolys)
                                {
                                    var polyVerts = poly.GetVertexArray();
                                    foreach (Vertex v in polyVerts)
                                    {
                                        if (!intermediatePolys.Contains(v))
                                        {
                                            bool include = false;
                                            // When there is only one starting polygon, all of its
                                            // vertices count as outline vertices.
                                            if (startingPolys.Count == 1)
                                            {
                                                include = true;
                                            }
                                            else
                                            {
                                                // With several starting polygons, a vertex is kept
                                                // only if some polygon in its smooth groups is
                                                // unselected. An inner vertex whose surrounding
                                                // polygons are all selected is left out.
                                                var smoothPolys = v.GetAllPolysFromSmoothGroups();

                                                foreach (Polygon p in smoothPolys)
                                                {
                                                    if (!p.selected)
                                                    {
                                                        include = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (include)
                                            {
                                                intermediatePolys.Add(v);
                                            }
                                        }
                                    }
                                }

                                // The border-vertex count is the expected outline size. If the
                                // geometric test finds a different number, the list is rebuilt
                                // from borderVerts instead.
                                ArrayList actualStartingVerts = intermediatePolys;
                                if (actualStartingVerts.Count != eg.borderVerts.Count)
                                {
                                    actualStartingVerts = new ArrayList();
                                    foreach (Vertex vert in eg.borderVerts)
                                    {
                                        Vertex actualVert = vert;
                                        if (!actualVert.ContainedInComponent() )
                                        {
                                            // A border vertex that has left the component is
                                            // replaced by its weld target. The lookup yields null
                                            // when there is none, and the null check below drops
                                            // it.
                                            actualVert = (Vertex)eg.tb_vertWelding_vertWeldTo[vert];
                                        }
                                        if (actualVert != null && actualVert.ContainedInComponent())
                                        {
                                            if (!actualStartingVerts.Contains(actualVert))
                                            {
                                                actualStartingVerts.Add(actualVert);
                                            }
                                            // Under symmetry, a mirror vertex is added only if it
                                            // was also found on the outline, so vertices outside
                                            // the region are never pulled in.
                                            if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                                            {
                                                Vertex symVert = (Vertex)actualVert.GetSymmetricalVertex();
                                                if (symVert != null && intermediatePolys.Contains(symVert) && !actualStartingVerts.Contains(symVert))
                                                {
                                                    actualStartingVerts.Add(symVert);
                                                }
                                            }
                                        }
                                    }
                                }

                                // A mismatch that remains after the fallback marks the group as
                                // failed, and the exception further down reports it.
                                bool connectSuccess = true;

                                if (actualStartingVerts.Count != eg.borderVerts.Count)
                                {
                                    connectSuccess = false;
                                }

                                if (actualStartingVerts.Count == eg.borderVerts.Count)
                                {
                                    // Collects the region's boundary edges. Both ends must be
                                    // outline vertices, and exactly one of the two adjacent
                                    // polygons must be a starting polygon.
                                    ArrayList actualStartingEdges = new ArrayList();

                                    foreach (Vertex v in actualStartingVerts)
                                    {
                                        var edges = v.GetEdgeArray();
                                        foreach (Edge e in edges)
                                        {
                                            BaseVertex oneVert = e.GetVertA();
                                            BaseVertex otherVert = e.GetVertB();

                                            // Picks the edge's far end relative to v, whichever of
                                            // A or B that is.
                                            BaseVertex compareVertex = oneVert != v ? oneVert : otherVert;

                                            if (actualStartingVerts.Contains(compareVertex))
                                            {
                                                BasePolygon polyA = e.GetPolyA();
                                                BasePolygon polyB = e.GetPolyB();

                                                // An edge between a starting polygon and an outside
                                                // polygon passes. An edge with both sides inside, or
                                                // both outside, fails the inequality. Contains also
                                                // returns false for a missing side.
                                                if (startingPolys.Contains(polyA) != startingPolys.Contains(polyB) && !actualStartingEdges.Contains(e))
                                                {
                                                    actualStartingEdges.Add(e);
                                                }
                                            }


                                        }
                                    }



                                    ArrayList sortedEdgeArrays, sortVertArray;
                                    ArrayList SortedStartVertJunctionReports;

                                    // Splits the boundary edges into connected chains. Each chain
                                    // comes with its ordered vertices and a boolean junction
                                    // report at the same index.
                                    Edge.SortEdgeArrays(actualStartingEdges, out sortedEdgeArrays, out sortVertArray, out SortedStartVertJunctionReports);


                                    // The single-chain case carves and connects at once. The true
                                    // argument and chain index 0 tell the callees that there is
                                    // only one chain.
                                    if (sortedEdgeArrays.Count == 1)
                                    {
                                        actualStartingEdges = (ArrayList)sortedEdgeArrays[0];
                                        actualStartingVerts = (ArrayList)sortVertArray[0];
                                        bool SV_junction_openLoop = (bool)SortedStartVertJunctionReports[0];
                                        if (!SV_junction_openLoop)
                                        {
                                            connectSuccess = false;
                                        }
                                        if (SV_junction_openLoop)
                                        {
                                            ArrayList intermediateEdges, intermediateVerts, intermediateLinks, updatedStartingEdges, updatedStartingVerts, orderedLinks;
                                            // Carving may add geometry and sets success through
                                            // ref. Its out lists describe the projection line and
                                            // are handed straight to Connect.
                                            CarveProjectionLine(eg, intermediatePolys, true, actualStartingEdges, actualStartingVerts, ref success, ref flagArray, ref flagArray2, out intermediateEdges, out intermediateVerts, out intermediateLinks, out updatedStartingEdges, out updatedStartingVerts, out orderedLinks, ref connectSuccess);
                                            // Arrays are tidied between carving and connecting, so
                                            // Connect sees the subobject lists after the carve's
                                            // edits.
                                            component.TidyUpSubobjectArrays();
                                            ArrayList createdPolys, selectedVertArray;
                                            Connect(eg, true, 0, actualStartingEdges, actualStartingVerts, orderedLinks, intermediateEdges, intermediateVerts, intermediateLinks, updatedStartingEdges, updatedStartingVerts, ref flagArray, ref flagArray2, out createdPolys, out selectedVertArray, ref connectSuccess);

                                        }
                                    }
                                    else if (sortedEdgeArrays.Count > 1)
                                    {

                                        // These parallel arrays are indexed by chain number, so
                                        // the carve results for chain i wait at index i until the
                                        // second pass. A chain that is not carved leaves null at
                                        // its index.
                                        ArrayList[] intermediateEdgeArrays = new ArrayList[sortedEdgeArrays.Count];
                                        ArrayList[] intermediateVertArrays = new ArrayList[sortedEdgeArrays.Count];
                                        ArrayList[] intermediateLinkArrays = new ArrayList[sortedEdgeArrays.Count];


                                        ArrayList[] updatedStartingEdgeArrays = new ArrayList[sortedEdgeArrays.Count];
                                        ArrayList[] updatedStartingVertArrays = new ArrayList[sortedEdgeArrays.Count];
                                        ArrayList[] orderedLinksArrayOfArrays = new ArrayList[sortedEdgeArrays.Count];





                                        // First pass: every open-loop chain is carved before any
                                        // chain is connected. A closed chain is skipped here and
                                        // is counted as a failure in the second pass.
                                        for (int i = 0; i < sortedEdgeArrays.Count; i++)
                                        {
                                            actualStartingEdges = (ArrayList)sortedEdgeArrays[i];
                                            actualStartingVerts = (ArrayList)sortVertArray[i];
                                            bool SV_junction_openLoop = (bool)SortedStartVertJunctionReports[i];

                                            if (SV_junction_openLoop)
                                            {
                                                ArrayList intermediateEdges, intermediateVerts, intermediateLinks, updatedStartingEdges, updatedStartingVerts, orderedLinks;
                                                CarveProjectionLine(eg, intermediatePolys, false, actualStartingEdges, actualStartingVerts, ref success, ref flagArray, ref flagArray2, out intermediateEdges, out intermediateVerts, out intermediateLinks, out updatedStartingEdges, out updatedStartingVerts, out orderedLinks, ref connectSuccess);
                                                intermediateEdgeArrays[i] = intermediateEdges;
                                                intermediateVertArrays[i] = intermediateVerts;
                                                intermediateLinkArrays[i] = intermediateLinks;
                                                updatedStartingEdgeArrays[i] = updatedStartingEdges;
                                                updatedStartingVertArrays[i] = updatedStartingVerts;
                                                orderedLinksArrayOfArrays[i] = orderedLinks;
                                                // The polygons are optimized after each chain's
                                                // carve, so the next chain is carved on the
                                                // optimized mesh.
                                                if (Component.OptimizePolygons(component, true))
                                                {
                                                    success = true;
                                                }
                                            }
                                        }

                                        ArrayList allndiatedEdgeArray = new ArrayList(), allIndiatedVertArray = new ArrayList();

                                        // Second pass: each carved chain is connected using the
                                        // results stored at its index. Any chain that is not
                                        // open-loop marks the whole group as failed.
                                        for (int k = 0; k < sortedEdgeArrays.Count; k++)
                                        {
                                            actualStartingEdges = (ArrayList)sortedEdgeArrays[k];
                                            actualStartingVerts = (ArrayList)sortVertArray[k];
                                            bool SV_junction_openLoop = (bool)SortedStartVertJunctionReports[k];
                                            if (!SV_junction_openLoop)
                                            {
                                                connectSuccess = false;
                                            }

                                            if (SV_junction_openLoop)
                                            {
                                                ArrayList intermediateEdges = intermediateEdgeArrays[k];
                                                ArrayList intermediateVerts = intermediateVertArrays[k];
                                                ArrayList intermediateLinks = intermediateLinkArrays[k];
                                                ArrayList updatedStartingEdges = updatedStartingEdgeArrays[k];
                                                ArrayList updatedStartingVerts = updatedStartingVertArrays[k];
                                                ArrayList orderedLinks = orderedLinksArrayOfArrays[k];

                                                component.TidyUpSubobjectArrays();
                                                ArrayList createdPolys, selectedVertArray;
                                                Connect(eg, false, k, actualStartingEdges, actualStartingVerts, orderedLinks, intermediateEdges, intermediateVerts, intermediateLinks, updatedStartingEdges, updatedStartingVerts, ref flagArray, ref flagArray2, out createdPolys, out selectedVertArray, ref connectSuccess);
                                                // Only chains whose Connect produced a createdPolys
                                                // list contribute to the cut-out test below. The
                                                // matching selectedVertArray is stored at the same
                                                // position.
                                                if (createdPolys != null)
                                                {
                                                    allndiatedEdgeArray.Add(createdPolys);
                                                    allIndiatedVertArray.Add(selectedVertArray);
                                                }
                                            }
                                        }

                                        // Unless cut-out geometry is to be kept, shells enclosed
                                        // by the new connections are found and removed.
                                        if (!KeepCutOutGeosOnAutoConnect)
                                        {
                                            ArrayList emptyPolyList = new ArrayList();

                                            for (int i = 0; i < allndiatedEdgeArray.Count; i++)
                                            {
                                                // Every item of every stored createdPolys list is
                                                // read as a vertex, and those still in the component
                                                // are gathered. The body runs once for each stored
                                                // entry.
                                                ArrayList allPossibleVerts = new ArrayList();

                                                foreach (ArrayList possibleSmoothGroupArray in allndiatedEdgeArray)
                                                {
                                                    foreach (Vertex v in possibleSmoothGroupArray)
                                                    {
                                                        if (v.ContainedInComponent())
                                                        {
                                                            allPossibleVerts.Add(v);
                                                        }
                                                    }
                                                }

                                                // The gathered vertices are grouped into shells,
                                                // which RetrieveShellInfos then expands into start
                                                // polygons, shell polygons and linked lists.
                                                Vertex[][] shellVertices = component.BuildShellVertices_Static(allPossibleVerts);

                                                bool doTestOnVertShell = true;

                                                if (doTestOnVertShell)
                                                {
                                                    ArrayList vertStartPolyArray, vertShellPolyArray, linkVertArray;

                                                    component.RetrieveShellInfos(shellVertices, out vertStartPolyArray, out vertShellPolyArray, out linkVertArray);


                                                    // If the component has grown past the array's
                                                    // length, the array is replaced with one twice the
                                                    // vertex count. Otherwise it is reused as is.
                                                    if (flagArray.Length < component.ar_Vertexs.Length)
                                                    {
                                                        flagArray = new bool[2 * component.ar_Vertexs.Length];
                                                    }

                                                    // Every slot is cleared, because carving and Connect
                                                    // may have left flags set in the shared array.
                                                    for (int vi = 0; vi < flagArray.Length; vi++)
                                                    {
                                                        flagArray[vi] = false;
                                                    }


                                                    // Every border vertex of every group that is still
                                                    // in the component is flagged by its index in the
                                                    // vertex array.
                                                    foreach (ExtrudeGroup loopEg in extrudeGroups)
                                                    {
                                                        foreach (Vertex appearVert in loopEg.borderAppearVerts)
                                                        {
                                                            if (appearVert.ContainedInComponent())
                                                            {
                                                                 flagArray[appearVert.vertexIndexInArray] = true;
                                                            }
                                                        }
                                                    }

                                                    bool shellPointsTooFar = false;

                                                    foreach (ArrayList oneArray in vertStartPolyArray)
                                                    {
                                                        foreach(Vertex v in oneArray)
                                                        {
                                                            // A shell that touches any extrusion border vertex
                                                            // is not treated as an enclosed cut-out, so it is
                                                            // kept.
                                                            if (flagArray[v.vertexIndexInArray])
                                                            {
                                                                shellPointsTooFar = true;
                                                            }
                                                        }
                                                    }

                                                    // Only shells that touch no border vertex queue
                                                    // their linkVertArray, which is read below as lists
                                                    // of polygons to delete.
                                                    if (!shellPointsTooFar)
                                                    {
                                                        emptyPolyList.Add(linkVertArray);
                                                    }
                                                }
                                            }

                                            // All queued polygons are flagged first. The next loop
                                            // takes each one on first sight and clears its flag,
                                            // so a polygon listed by several shells is collected
                                            // once and no flag is left set.
                                            foreach (ArrayList polyThread in emptyPolyList)
                                            {
                                                foreach (ArrayList polyArray in polyThread)
                                                {
                                                    foreach (Polygon p in polyArray)
                                                    {
                                                        p.generalFlag = true;
                                                    }
                                                }
                                            }

                                            ArrayList finalPolys = new ArrayList();

                                            foreach (ArrayList possibleSmoothGroupThread in emptyPolyList)
                                            {
                                                foreach (ArrayList possibleSmoothGroupArray in possibleSmoothGroupThread)
                                                {
                                                    foreach (Polygon possiblePolygon in possibleSmoothGroupArray)
                                                    {
                                                        if (possiblePolygon.generalFlag)
                                                        {
                                                            possiblePolygon.generalFlag = false;
                                                            finalPolys.Add(possiblePolygon);
                                                        }
                                                    }
                                                }
                                            }

                                            // The collected polygons are removed from the
                                            // component in one call.
                                            RemovePolys(component, finalPolys);
                                        }



                                    }


                                }
                                // A mismatch, a closed junction or a failure reported by
                                // CarveProjectionLine or Connect ends here. The error text goes to
                                // the graphic window and the exception abandons the remaining
                                // groups.
                                if (!connectSuccess)
                                {
                                    baseExtrudeOp.modelDesigner.graphicWindow.strOperationError = "Operation failed";
                                    throw new Exception();
                                }
                            }
                        }
                    }
                }
                // Reached only if no group failed, and runs after every group has been connected.
                MoveEdgeInsertVertices();
                return success;
			}
		}
	}
}
