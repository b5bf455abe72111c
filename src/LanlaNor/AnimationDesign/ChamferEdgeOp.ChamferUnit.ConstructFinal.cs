/*
 * Turns a prepared chamfer of a mesh component into final geometry, then records which new and
 * surviving vertices need later updates. Construct_Final only runs when the largest planned move
 * exceeds ten snap ranges; it divides polygons, strips the old ones, tidies edges, flags and
 * selection, and splits oversized faces. It rebuilds the mirrored half when symmetry is on, then
 * sorts chamfer points and inserted vertices into surviving or deleted. Construct_NotUsed does the
 * same, after a boolean-style pre-pass that may add or remove edges or weld vertices and return
 * early. Many steps share the vertex generalFlag field as scratch, so each pass resets it first.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
        private partial class ChamferUnit
        {
            public void Construct_Final(bool refine)
            {
                // Start time for the millisecond total added to the shared
                // ChamferEdgeOp.structTime counter at the end, whether or not any geometry was
                // built.
                DateTime dtNow = DateTime.Now;
                ShowInfo("Enter Construct");
                // Nothing is built unless the largest planned move beats ten snap ranges; for
                // example, with a snap range of 0.01 a maxMoveLength of 0.05 skips everything,
                // while 0.2 proceeds.
                if (this.maxMoveLength > 10.0f * My3DUtil.GetSnapRange(this.component.boundingRadius))
                {
                    this.constructed = true;
                    this.component.meshNotUpdated = true;

                    // Snapshot of the vertices that exist before polygons are divided, used below
                    // to tell newly created vertices apart from old ones.
                    ArrayList oldVertsList = new ArrayList();
                    foreach (Vertex v in this.component.ar_Vertexs)
                        oldVertsList.Add(v);

                    // Division must come before grouping and the UV move info update, which read
                    // the tables these steps fill.
                    DividePolygons(refine);
                    SortVertexPolyGroupings(refine);

                    // Each chamfer point's UV move info is refreshed and kept in
                    // vertexUVMoveInfos, which outlives vertexChamferPointTable, cleared a few
                    // steps later.
                    foreach (ChamferPoint cp in this.vertexChamferPointTable.Values)
                    {
                        cp.UpdateVertexUVMoveInfo();
                        this.vertexUVMoveInfos.Add(cp.vertexUVMoveInfo);
                    }

                    // The source polygons in this.polys leave the component here; their vertex
                    // arrays are still read below to flag vertices.
                    this.component.RemovePolysFromArray(polys);

                    // generalFlag1 ends up true only for vertices created since the snapshot:
                    // every current vertex is set true here, then every snapshot vertex is reset.
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            v.generalFlag = false;
                            v.generalFlag1 = true;
                        }
                    }

                    foreach (Vertex v in oldVertsList)
                    {
                        if (v != null)
                            v.generalFlag1 = false;
                    }

                    // generalFlag now marks the corners of the removed polygons, plus every newly
                    // created vertex in the loop that follows.
                    foreach (Polygon p in this.polys)
                    {
                        BaseVertex[] newv = BasePolygon.GetVertexArray(p);
                        foreach (Vertex v in newv)
                            v.generalFlag = true;
                    }

                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null && v.generalFlag1 == false)
                            v.generalFlag = true;
                    }

                    // The per-edge, per-polygon and per-vertex lookup tables are emptied once the
                    // geometry is built; later steps work only from the chamfer point list and the
                    // lists collected here.
                    this.edgeChamferInfoTable.Clear();
                    this.polyReplacementPolysTable.Clear();
                    this.polySourcePolyTable.Clear();
                    this.vertexChamferPointTable.Clear();

                    // UV polygon links are dropped from every chamfer point, and each result
                    // vertex joins chamferOutVertices, the candidate list for updateVertices
                    // below.
                    foreach (ChamferPoint cp in this.chamferPoints)
                    {
                        cp.uvPolyAA = null;
                        cp.uvPolyAB = null;
                        cp.uvPolyBA = null;
                        cp.uvPolyBB = null;
                        this.chamferOutVertices.Add(cp.resultVertex);
                    }

                    // In the normal style, redundant items are removed, then every edge touching a
                    // vertex of this.vertices that still sits in the component is collected into
                    // internalLoopEdges.
                    if (this.chamferEdgeOp.extrudeStyle == false)
                    {
                        RemoveRedundantItems(refine);

                        // generalFlag is cleared on all component vertices so that only members of
                        // this.vertices are flagged for the edge sweep that follows.
                        foreach (Vertex v in this.component.ar_Vertexs)
                        {
                            if (v != null)
                                v.generalFlag = false;
                        }
                        foreach (Vertex v in this.vertices)
                            v.generalFlag = true;

                        foreach (Vertex vert in this.component.ar_Vertexs)
                        {
                            if (vert != null && vert.generalFlag)
                            {
                                foreach (Edge e in BaseVertex.GetEdgeArray(vert))
                                {
                                    this.internalLoopEdges.Add(e);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In extrude style, the stored edges are hardened, and the edge selection
                        // is reset so that exactly the edges in this.edges are selected.
                        if (this.chamferEdgeOp.extrudeStyle)
                            BaseComponent.HardenEdges(component, this.edgesToHardenInExtrudeStyle);
                        foreach (Edge e in this.component.ar_Edges)
                        {
                            if (e != null)
                                e.selected = false;
                        }
                        foreach (Edge e in this.edges)
                            e.selected = true;
                    }

                    // Polygons around each non-deleted chamfer point's result vertex, across all
                    // its smoothing groups, are flagged after every polygon flag is cleared.
                    foreach (Polygon p in this.component.ar_Polys)
                    {
                        if (p != null)
                            p.generalFlag = false;
                    }
                    foreach (ChamferPoint cp in this.chamferPoints)
                    {
                        if (!cp.deleted)
                        {
                            foreach (Polygon p in BaseVertex.GetAllPolysFromSmoothGroups(cp.resultVertex))
                                p.generalFlag = true;
                        }
                    }
                    // Any polygon with more than four edges, such as a pentagon left by the
                    // chamfer, is queued for triangle-face optimization.
                    foreach (Polygon p in this.component.ar_Polys)
                    {
                        if (p != null && component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX > 4)
                            this.polysToOptimize.Add(p);
                    }

                    if (this.polysToOptimize.Count > 0)
                    {
                        foreach (Polygon p in this.polysToOptimize)
                        {
                            // A queued polygon may have left the component during an earlier
                            // optimization, so membership is checked before each call.
                            if (BasePolygon.ContainedInComponent(p))
                                Util.OptimizePolyTriangleFace(p);
                        }
                    }

                    // The mirrored half is rebuilt only for segment chamfers with symmetry on and
                    // a valid axis (symmetryAxis above -1).
                    if (this.chamferEdgeOp.SegmentEdgeChamferUsed == 1)
                    {
                        if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                        {
                            Hashtable new_old_vertexTable, old_new_centerEdgeTable;
                            // The rebuild returns a map from old center edges to new ones;
                            // OnRebuildSymmetry uses it to carry the starting edge across.
                            Util.RebuildSymmetrySide(component, this.hasSelectedPositiveEdge, out new_old_vertexTable, out old_new_centerEdgeTable);
                            this.OnRebuildSymmetry(old_new_centerEdgeTable);
                            foreach (VertexUVMoveInfo cuvm in this.vertexUVMoveInfos)
                            {
                                // Only UV move infos whose vertex survived the rebuild are
                                // processed, since their attaching-group counts are read.
                                if (cuvm != null && BaseVertex.ContainedInComponent(cuvm.vertex))
                                {
                                    ArrayList removedInfos = new  ArrayList();
                                    foreach (VertexUVMoveInfo.VertexUVSubMoveInfo cuvsm in cuvm.vertexUVSubMoveInfos)
                                    {
                                        // A sub-move entry is kept only if its group index is a
                                        // valid attaching-group index; with three groups, vag 0, 1
                                        // and 2 stay while -1 and 3 are dropped.
                                        if ((cuvsm.vag < 0) || (cuvsm.vag > cuvm.vertex.component.ar_VertexAttachingGroupInfos[cuvm.vertex.vertexIndexInArray].numAttachingGroups - 1))
                                            removedInfos.Add(cuvsm);
                                    }
                                    // Entries are collected first and removed afterwards so the
                                    // sub-move list is not changed while it is being enumerated.
                                    foreach (VertexUVMoveInfo.VertexUVSubMoveInfo cuvsm in removedInfos)
                                        cuvm.vertexUVSubMoveInfos.Remove(cuvsm);

                                    // The sign passed tells the info which side holds the
                                    // selection: 1 for the positive side, -1 otherwise.
                                    cuvm.AddSymmetryInfo(this.hasSelectedPositiveEdge ? 1 : -1);
                                }
                            }
                        }
                    }

                    // Membership test used repeatedly below: clear the flag on a set, then set it
                    // on every vertex still in the component, so a set member keeps false only if
                    // it has left the component.
                    foreach (Vertex v in this.chamferOutVertices)
                    {
                        v.generalFlag = false;
                    }

                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                            v.generalFlag = true;
                    }



                    // Surviving output vertices go into updateVertices, along with each one's
                    // mirror when symmetry is active. Only the mirror is checked for duplicates
                    // before it is added.
                    foreach (Vertex v in this.chamferOutVertices)
                    {
                        if (v.generalFlag)
                        {
                            this.updateVertices.Add(v);
                            if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                BaseVertex symv =
                                    BaseVertex.GetSymmetricalVertex(v);
                                if (symv != null && !this.updateVertices.Contains(symv))
                                    this.updateVertices.Add(symv);
                            }
                        }
                    }

                    // Same membership test for the vertices recorded in vertexChamferInfoTable,
                    // which is not cleared above and so still holds its entries.
                    foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                    {
                        vci.vertex.generalFlag = false;
                    }
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                            v.generalFlag = true;
                    }



                    // Surviving chamfer-info vertices and their mirrors are added to
                    // updateVertices in the same way as the output vertices.
                    foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                    {
                        Vertex v = vci.vertex;
                        if (v.generalFlag)
                        {
                            this.updateVertices.Add(v);
                            if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                BaseVertex symv =
                                    BaseVertex.GetSymmetricalVertex(v);
                                if (symv != null && !this.updateVertices.Contains(symv))
                                    this.updateVertices.Add(symv);
                            }
                        }
                    }


                    // Weld-source vertices from the weld table are added when they are still in
                    // the component, tested directly instead of by flags.
                    foreach (Vertex v in this.tb_VertWeld_VerteWeldTarget.Keys)
                    {
                        if (BaseVertex.ContainedInComponent(v))
                        {
                            this.updateVertices.Add(v);
                            if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                BaseVertex symv =
                                    BaseVertex.GetSymmetricalVertex(v);
                                if (symv != null && !this.updateVertices.Contains(symv))
                                    this.updateVertices.Add(symv);
                            }
                        }
                    }

                    // Flags are set for the chamfer point survival test before the Convert call;
                    // the test below reads them afterwards.
                    foreach (ChamferPoint cp in this.chamferPoints)
                    {
                        cp.resultVertex.generalFlag = false;
                    }
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                            v.generalFlag = true;
                    }

                    BaseVertex.Convert(component.ar_Vertexs);

                    // A chamfer point whose result vertex left the component is marked deleted; a
                    // survivor gets its mirror vertex stored when symmetry is active.
                    foreach (ChamferPoint cp in this.chamferPoints)
                    {
                        if (cp.resultVertex.generalFlag)
                        {
                            if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                cp.symmetryVertex = (Vertex)BaseVertex.GetSymmetricalVertex(cp.resultVertex);
                            }
                        }
                        else
                            cp.deleted = true;
                    }




                    // Same survival test for inserted vertices: survivors may get a mirror vertex,
                    // the rest are marked deleted.
                    foreach (InsertedVertexInfo ivi in this.insertedVerticesInfo)
                    {
                        ivi.vertex.generalFlag = false;
                    }
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                            v.generalFlag = true;
                    }


                    for (int i = 0; i < this.insertedVerticesInfo.Count; i++)
                    {
                        InsertedVertexInfo ivi = (InsertedVertexInfo)this.insertedVerticesInfo[i];
                        Vertex v = ivi.vertex;
                        if (v.generalFlag)
                        {
                            if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                ivi.symmetryVertex = (Vertex)BaseVertex.GetSymmetricalVertex(v);
                            }
                        }
                        else
                            ivi.deleted = true;
                    }


                    // Final cleanup order: drop deleted entries from updateVertices, compact the
                    // component arrays, clear the component selection, resync it from polygons for
                    // polygon chamfers, and drop symmetry data when the symmetry flag is off.
                    this.RemoveDeletedVerticesInUpdateVertices();
                    component.TidyUpSubobjectArrays();
                    component.selected = false;
                    if (this.chamferEdgeOp.chamferPolygon)
                        this.component.SynclonizeSelectionByPolygons();

                    if (this.component.modelDesigner.IsSymmetryFlagOn == false)
                        BaseComponent.ClearSymmetryInfo(this.component);
                }
                TimeSpan ts = DateTime.Now - dtNow;


                // The whole call's time, including skipped runs, is added in whole milliseconds to
                // the ChamferEdgeOp.structTime counter.
                ChamferEdgeOp.structTime += (int)ts.TotalMilliseconds;
            }

            /// <summary>
            /// Builds chamfer points, then in boolean style may change the mesh and return early
            /// with modifiedOnConstruct set. Otherwise it runs the same construction as
            /// Construct_Final, except that it does not time itself or add weld-table vertices to
            /// updateVertices.
            /// </summary>
            public void Construct_NotUsed(bool refine)
			{
				this.CreateChamferPoints();
				if (isBooleanStyle)
				{
                    // If removing blocking edges changes the mesh, arrays are compacted and
                    // construction stops, leaving modifiedOnConstruct set so the caller can tell
                    // the mesh changed.
                    if (this.RemoveBlockingEdges())
					{
						this.component.TidyUpSubobjectArrays();
                        this.modifiedOnConstruct = true;
						return;
					}
					// Connection lines get the same early exit when they change the mesh.
					if (this.CreateConnectionLines())
					{
						this.component.TidyUpSubobjectArrays();
                        this.modifiedOnConstruct = true;
						return;
					}
                    // Twice the chamfer amount is used to test whether a point's move would pass
                    // its limit vertex.
                    float chamferAmount = 2.0f * this.ChamferAmount(false);
                    // Maps each limit vertex to the original vertices whose doubled move would
                    // overshoot it.
                    Hashtable moveLimitVertexTable = new Hashtable();
					foreach (ChamferPoint cp in this.chamferPoints)
					{
						// Only limit vertices outside the selected vertex set are candidates for
						// welding.
						if (cp.moveLimitVertex != null && !this.vertices.Contains(cp.moveLimitVertex))
						{
							bool canMove = true;
							// A limit vertex is rejected if any of its neighbors, other than the
							// original vertex, is selected but not joined to the original vertex
							// by an edge.
							foreach (Edge limitEdge in BaseVertex.GetEdgeArray(cp.moveLimitVertex))
							{
								BaseVertex vertA = BaseEdge.GetVertA(limitEdge);
								BaseVertex vertB = BaseEdge.GetVertB(limitEdge);
								BaseVertex otherVert = (vertA != cp.moveLimitVertex) ? vertA : vertB;
								if (otherVert != cp.originalVertex && this.vertices.Contains(otherVert))
								{
									bool connected = false;
                                    foreach (Edge originalEdge in BaseVertex.GetEdgeArray(cp.originalVertex))
									{
										BaseVertex edgeVertA = BaseEdge.GetVertA(originalEdge);
										BaseVertex edgeVertB = BaseEdge.GetVertB(originalEdge);
										if (edgeVertA == otherVert || edgeVertB == otherVert)
										{
											connected = true;
											break;
										}
									}
									if (!connected)
									{
										canMove = false;
										break;
									}
								}
							}
							if (canMove)
							{
                                // A point with a second original edge uses the combined MoveDir;
                                // otherwise it uses MoveDirA. Either way the limit compared is
                                // moveAMax.
                                Vector3 moveDir = chamferAmount * cp.MoveDirA(vertex_weight_table, edge_weight_table);
								float moveMax = cp.moveAMax;
                                if (cp.originalEdgeB != null)
                                    moveDir = chamferAmount * cp.MoveDir(vertex_weight_table, edge_weight_table);
                                // For example, if the scaled direction has length 0.5 and moveAMax
                                // is 0.3, the original vertex is recorded against its limit
                                // vertex.
                                if (moveDir.Length() > moveMax)
								{
                                    if (moveLimitVertexTable[cp.moveLimitVertex] == null)
                                        moveLimitVertexTable[cp.moveLimitVertex] = new ArrayList();
                                    ((ArrayList)moveLimitVertexTable[cp.moveLimitVertex]).Add(cp.originalVertex);
								}
							}
						}
					}
					bool welded = false;
                    if (moveLimitVertexTable.Count > 0)
					{
						ArrayList al_MoveLimitVertices = new ArrayList();
						ArrayList al_MoveLimitNewVertices = new ArrayList();
                        foreach (Vertex mlv in moveLimitVertexTable.Keys)
						{//vertex that may be moved out of boundary
							// For each limit vertex, the recorded original vertex nearest to it by
							// vPos_XXX distance is chosen as its weld partner.
							Vector3 pos_xxx = this.component.ar_VertexGeometryInfos[mlv.vertexIndexInArray].vPos_XXX;
                            ArrayList remainingVertices = (ArrayList)moveLimitVertexTable[mlv];
							float max = float.MaxValue;
							Vertex plv = null;
							foreach (Vertex v in remainingVertices)
							{
								float dist = (this.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - pos_xxx).Length();
								if (dist < max)
								{
									max = dist;
									plv = v;
								}
							}
							// Pairs are stored in two parallel lists, so index i in one matches
							// index i in the other.
							if (plv != null)
							{
                                al_MoveLimitVertices.Add(mlv);
								al_MoveLimitNewVertices.Add(plv);
							}
						}
                        if (al_MoveLimitVertices.Count > 0)
						{
                            for (int i = 0; i < al_MoveLimitVertices.Count; i++)
							{
                                Vertex old_v = (Vertex)al_MoveLimitVertices[i];
                                Vertex new_v = (Vertex)al_MoveLimitNewVertices[i];
                                // Either vertex may already have been removed by an earlier weld
                                // in this loop, so both are checked for membership first; a weld
                                // counts only when Weld2Vertices returns true.
                                if (BaseVertex.ContainedInComponent(old_v) && BaseVertex.ContainedInComponent(new_v) && ModelUtil.Weld2Vertices(old_v, new_v, false, false, false, true, false, null))
								{
									welded = true;
								}
							}
						}
					}
					// After any successful weld, arrays are compacted and construction stops for
					// this call, with modifiedOnConstruct set.
					if (welded)
					{
						this.component.TidyUpSubobjectArrays();
                        this.modifiedOnConstruct = true;
						return;
					}
				}
                // From here the steps match Construct_Final: the ten-snap-range gate, polygon
                // division, flag bookkeeping, style branch, face optimization, symmetry rebuild,
                // and survival tests.
                if (this.maxMoveLength > 10.0f * My3DUtil.GetSnapRange(this.component.boundingRadius))
				{
					this.constructed = true;
					this.component.meshNotUpdated = true;
				
				
				
					ArrayList al_Vertices = new ArrayList();
					foreach (Vertex v in component.ar_Vertexs)
						al_Vertices.Add(v);
				
				
				
					this.DividePolygons(refine);
					this.SortVertexPolyGroupings(refine);                    
					foreach (ChamferPoint cp in this.vertexChamferPointTable.Values)
					{
                        cp.UpdateVertexUVMoveInfo();
						this.vertexUVMoveInfos.Add(cp.vertexUVMoveInfo);
					}

                    this.component.RemovePolysFromArray(this.polys);
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            v.generalFlag = false;
                            v.generalFlag1 = true;
                        }
                    }

                    foreach (Vertex v in al_Vertices)
                    {
                        if (v != null)
                            v.generalFlag1 = false;
                    }

                    foreach (Polygon p in this.polys)
                    {
                        BaseVertex[] newv = BasePolygon.GetVertexArray(p);
                        foreach (Vertex v in newv)
                            v.generalFlag = true;
                    }

                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null && v.generalFlag1 == false)
                            v.generalFlag = true;
                    }





					this.edgeChamferInfoTable.Clear();
					this.polyReplacementPolysTable.Clear();
					this.polySourcePolyTable.Clear();
					this.vertexChamferPointTable.Clear();

                    foreach (ChamferPoint cp in this.chamferPoints)
					{
						cp.uvPolyAA = null;
						cp.uvPolyAB = null;
						cp.uvPolyBA = null;
						cp.uvPolyBB = null;
						this.chamferOutVertices.Add(cp.resultVertex);
					}

					if (this.chamferEdgeOp.extrudeStyle == false)
					{
						this.RemoveRedundantItems(refine);
                        foreach (Vertex v in this.component.ar_Vertexs)
						{
                            if (v != null)
							    v.generalFlag = false;
						}
						foreach (Vertex v in this.vertices)
							v.generalFlag = true;

                        foreach (Vertex vert in component.ar_Vertexs)
                        {
                            if (vert != null && vert.generalFlag)
                            {
                                foreach (Edge e in BaseVertex.GetEdgeArray(vert))
                                {
                                    this.internalLoopEdges.Add(e);
                                }
                            }
                        }
					}
					else
					{
                        if (this.chamferEdgeOp.extrudeStyle)
							BaseComponent.HardenEdges(component, this.edgesToHardenInExtrudeStyle);
                        foreach (Edge e in this.component.ar_Edges)
						{
                            if (e != null)
							    e.selected = false;
						}
						foreach (Edge e in this.edges)
							e.selected = true;
					}
                    
                    foreach (Polygon p in this.component.ar_Polys)
                    {
                        if (p != null)
						    p.generalFlag = false;
                    }
					foreach (ChamferPoint cp in this.chamferPoints)
					{
						if (!cp.deleted)
						{
                            foreach (Polygon p in BaseVertex.GetAllPolysFromSmoothGroups(cp.resultVertex))
								p.generalFlag = true;
						}
					}
                    foreach (Polygon p in this.component.ar_Polys)
                    {
                        if (p != null && component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX > 4)
						    this.polysToOptimize.Add(p);
                    }

					if (this.polysToOptimize.Count > 0)
					{
                        foreach (Polygon p in this.polysToOptimize)
                        {
                            if (BasePolygon.ContainedInComponent(p))
                                Util.OptimizePolyTriangleFace(p);
                        }
					}

                    if (this.chamferEdgeOp.SegmentEdgeChamferUsed == 1)
					{
                        if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						{
                            Hashtable new_old_vertexTable, old_new_centerEdgeTable;
                            Util.RebuildSymmetrySide(component, this.hasSelectedPositiveEdge, out new_old_vertexTable, out old_new_centerEdgeTable);
							this.OnRebuildSymmetry(old_new_centerEdgeTable);
							foreach (VertexUVMoveInfo cuvm in this.vertexUVMoveInfos)
							{
                                // Unlike Construct_Final, this loop does not check cuvm for null
                                // before using it.
                                if (BaseVertex.ContainedInComponent(cuvm.vertex))
								{
                                    ArrayList removedInfos = new  ArrayList();
									foreach (VertexUVMoveInfo.VertexUVSubMoveInfo cuvsm in cuvm.vertexUVSubMoveInfos)
									{
                                        if ((cuvsm.vag < 0) || (cuvsm.vag > cuvm.vertex.component.ar_VertexAttachingGroupInfos[cuvm.vertex.vertexIndexInArray].numAttachingGroups - 1))
											removedInfos.Add(cuvsm);
									}
                                    foreach (VertexUVMoveInfo.VertexUVSubMoveInfo cuvsm in removedInfos)
                                        cuvm.vertexUVSubMoveInfos.Remove(cuvsm);

                                    cuvm.AddSymmetryInfo(this.hasSelectedPositiveEdge ? 1 : -1);
								}
							}
						}
					}

					foreach (Vertex v in this.chamferOutVertices)
					{
						v.generalFlag = false;
					}

                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
                            v.generalFlag = true;
                    }



					foreach (Vertex v in this.chamferOutVertices)
					{
						if (v.generalFlag)
						{
							this.updateVertices.Add(v);
							if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
                                BaseVertex symv =
                                    BaseVertex.GetSymmetricalVertex(v);
                                if (symv != null && !this.updateVertices.Contains(symv))
									this.updateVertices.Add(symv);
							}
						}
					}
				
					foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
				    {
                        vci.vertex.generalFlag = false;
				    }
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
						    v.generalFlag = true;
                    }



					foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
					{
						Vertex v = vci.vertex;
						if (v.generalFlag)
						{
							this.updateVertices.Add(v);
							if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
                                BaseVertex symv =
                                    BaseVertex.GetSymmetricalVertex(v);
                                if (symv != null && !this.updateVertices.Contains(symv))
									this.updateVertices.Add(symv);
							}
						}
					}

                    foreach (ChamferPoint cp in this.chamferPoints)
					{
                        cp.resultVertex.generalFlag = false;
					}
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (v != null)
						    v.generalFlag = true;
                    }

                    BaseVertex.Convert(component.ar_Vertexs);

					foreach (ChamferPoint cp in this.chamferPoints)
					{
						if (cp.resultVertex.generalFlag)
						{
							if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
                                cp.symmetryVertex = (Vertex)BaseVertex.GetSymmetricalVertex(cp.resultVertex);
							}
						}
						else
							cp.deleted = true;
					}



				
					foreach (InsertedVertexInfo ivi in this.insertedVerticesInfo)
					{
						ivi.vertex.generalFlag = false;
					}
					foreach (Vertex v in this.component.ar_Vertexs)
					{
                        if (v != null)
                            v.generalFlag = true;
					}


					for (int i = 0; i < this.insertedVerticesInfo.Count; i++)
					{
						InsertedVertexInfo ivi = (InsertedVertexInfo)this.insertedVerticesInfo[i];
						Vertex v = ivi.vertex;
						if (v.generalFlag)
						{
							if (this.chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
								ivi.symmetryVertex = (Vertex)BaseVertex.GetSymmetricalVertex(v);
							}
						}
						else
							ivi.deleted = true;
					}
				
				
                    this.RemoveDeletedVerticesInUpdateVertices();
					component.TidyUpSubobjectArrays();
					this.component.selected = false;
                    if (this.chamferEdgeOp.chamferPolygon)
                        this.component.SynclonizeSelectionByPolygons();

                    if (this.component.modelDesigner.IsSymmetryFlagOn == false)
                        BaseComponent.ClearSymmetryInfo(this.component);
				}
			}
			/// <summary>
			/// Looks up the operation's initialEdge in the old-to-new center-edge map and, if it
			/// has a mapped edge, stores that edge in initialEdge2. initialEdge itself is
			/// unchanged, and initialEdge2 keeps its previous value when there is no match.
			/// </summary>
			private void OnRebuildSymmetry(Hashtable old_new_centerEdgeTable)
			{
                Edge center_edge = this.chamferEdgeOp.initialEdge;//this may not be most convenience for users
                if (center_edge != null && old_new_centerEdgeTable[center_edge] != null)
                {
                    Edge new_edge = (Edge)old_new_centerEdgeTable[center_edge];
                    this.chamferEdgeOp.initialEdge2 = new_edge;
                }
            }
			/// <summary>
			/// Always returns false without inspecting any state.
			/// </summary>
			private bool IsLineBroken()
			{
				return false;
			}
		}
	}
}
