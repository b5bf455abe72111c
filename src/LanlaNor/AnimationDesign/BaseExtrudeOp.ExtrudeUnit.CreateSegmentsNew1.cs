/*
 * Builds the extra geometry for an extrusion's bridge edges, then optionally auto-welds the
 * extruded groups. All of the work happens only while `subdivided` is false. An alignment pass
 * first re-anchors each weld unit's initial vertices to bridge-edge endpoints and records unit
 * directions along those edges. With one division it only records the polygons beside each bridge
 * edge. With more divisions it preallocates geometry, inserts evenly spaced vertices on every
 * bridge edge, and joins matching vertices into rings of new edges, rebuilding the symmetry side
 * when symmetry is on. Results accumulate in `generatedPolys`, `arBridgePolys`, `edgeInsertVerts`,
 * the weld smooth-group lists and `updateMeshNeeded`.
 */
using LanlaNor;
using SlimDX;
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		protected partial class ExtrudeUnit
		{
			#region Subdivision
			void CreateSegmentsNew1(int extrusionDivision, out bool weldPerformed)
			{
				// The out flag is set before the early return so that every path leaves it
				// assigned; it becomes true only after a successful weld.
				weldPerformed = false;

				// In push-pull mode, once the transform lock has been released, nothing is built
				// or welded.
				if (baseExtrudeOp.IsInPushPullMode && baseExtrudeOp.pushPullTransformLockReleased)
					return;

				if (!subdivided)
				{
					#region Alignment
					if (baseExtrudeOp.AutoWeldEnabled && arBridgeEdges != null && arBridgeEdges.Count > 0)
					{
						// These are parallel lists: index i holds the A and B endpoints of the
						// same bridge edge, taken only from edges still in the component.
						ArrayList arVerts17 = new ArrayList();
						ArrayList arVerts27 = new ArrayList();
						foreach (ArrayList arTemp17 in arBridgeEdges)
							foreach (Edge tEdge17 in arTemp17)
								if (tEdge17.ContainedInComponent())
								{
									arVerts17.Add(tEdge17.GetVertA());
									arVerts27.Add(tEdge17.GetVertB());
								}

						// Mirror endpoints are added in pairs, and only when both exist, so the
						// two lists stay index-aligned.
						if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						{
							ArrayList arVerts171 = new ArrayList();
							ArrayList arVerts271 = new ArrayList();
							for (int i = 0; i < arVerts17.Count; i++)
							{
								Vertex tVert1 = (Vertex)arVerts17[i];
								Vertex tVert2 = (Vertex)arVerts27[i];
								
								BaseVertex symV1 = tVert1.GetSymmetricalVertex();
								BaseVertex symV2 = tVert2.GetSymmetricalVertex();

								if (symV1 != null && symV2 != null)
								{
									arVerts171.Add(symV1);
									arVerts271.Add(symV2);
								}
							} // for i

							// They are appended after the first loop so that it does not walk the
							// pairs it is adding.
							for (int i = 0; i < arVerts171.Count; i++)
							{
								arVerts17.Add(arVerts171[i]);
								arVerts27.Add(arVerts271[i]);
							}
							
						}
						
						foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
						{
							if (extrudeGroup.constructed)
							{
								foreach (WeldUnit weldUnit in extrudeGroup.weldUnits)
								{
									// If the weld unit's edge survives but one of its initial
									// vertices is gone, the missing one is replaced by the edge
									// endpoint that is not the other initial vertex. Example: edge
									// (P,Q) with iniVertB = Q and iniVertA removed; GetVertA() is
									// P, which is not Q, so iniVertA becomes P.
									if (weldUnit.iniEdge.ContainedInComponent())
									{
										if (!weldUnit.iniVertA.ContainedInComponent())
										{
											if (weldUnit.iniEdge.GetVertA() != weldUnit.iniVertB)
												weldUnit.iniVertA = (Vertex)weldUnit.iniEdge.GetVertA();
											else
												weldUnit.iniVertA = (Vertex)weldUnit.iniEdge.GetVertB();
										}

										if (!weldUnit.iniVertB.ContainedInComponent())
										{
											if (weldUnit.iniEdge.GetVertA() != weldUnit.iniVertA)
												weldUnit.iniVertB = (Vertex)weldUnit.iniEdge.GetVertA();
											else
												weldUnit.iniVertB = (Vertex)weldUnit.iniEdge.GetVertB();
										}
									}


									// Scans the bridge pairs. When an initial vertex matches
									// either endpoint, the pair's A endpoint becomes the initial
									// vertex and its B endpoint the check vertex. The scan stops
									// as soon as both check vertices are set.
									for (int i = 0; i < arVerts17.Count; i++)
									{
										if (arVerts17[i] == weldUnit.iniVertA
											|| arVerts27[i] == weldUnit.iniVertA)
										{
											weldUnit.checkVertA = (Vertex)arVerts27[i];
											weldUnit.iniVertA = (Vertex)arVerts17[i];
										}

										if (arVerts17[i] == weldUnit.iniVertB
											|| arVerts27[i] == weldUnit.iniVertB)
										{
											weldUnit.checkVertB = (Vertex)arVerts27[i];
											weldUnit.iniVertB = (Vertex)arVerts17[i];
										}

										if (weldUnit.checkVertA != null
											&& weldUnit.checkVertB != null)
											break;
									} // for i
								} // foreach

								foreach (WeldUnit weldUnit in extrudeGroup.weldUnits)
								{
									if (weldUnit.checkVertA != null
										&& weldUnit.checkVertB != null)
									{
										// Each direction is a unit vector from the initial vertex
										// to its check vertex along the bridge edge. Positions are
										// read from the owning component's geometry array, indexed
										// by the vertex's array index.
										weldUnit.dirA2 = My3DUtil.NormalizeVector3(weldUnit.checkVertA.component.ar_VertexGeometryInfos[weldUnit.checkVertA.vertexIndexInArray].vPos_XXX
											- weldUnit.iniVertA.component.ar_VertexGeometryInfos[weldUnit.iniVertA.vertexIndexInArray].vPos_XXX);
										weldUnit.dirB2 = My3DUtil.NormalizeVector3(weldUnit.checkVertB.component.ar_VertexGeometryInfos[weldUnit.checkVertB.vertexIndexInArray].vPos_XXX
											- weldUnit.iniVertB.component.ar_VertexGeometryInfos[weldUnit.iniVertB.vertexIndexInArray].vPos_XXX);
									}
								} // foreach
							}
						} // foreach
					}
					#endregion Alignment

					// A single division inserts nothing; it only records the polygons on either
					// side of each live bridge edge, with no duplicates.
					if (extrusionDivision == 1) //subdivision 1
					{
						foreach (ArrayList arTemp in arBridgeEdges)
						{
							foreach (Edge edge1 in arTemp)
							{
								if (edge1.ContainedInComponent())
								{
									Polygon tPoly1 = (Polygon)edge1.GetPolyA();
									Polygon tPoly2 = (Polygon)edge1.GetPolyB();

									if (tPoly1 != null
										&& !generatedPolys.Contains(tPoly1))
										generatedPolys.Add(tPoly1);

									if (tPoly2 != null
										&& !generatedPolys.Contains(tPoly2))
										generatedPolys.Add(tPoly2);
								}
							}
						}
					}
					else if (extrusionDivision > 1) //subdivision 2
					{
						// Only this list is cleared here, so it holds just this pass's bridge
						// polygons, while `generatedPolys` keeps accumulating.
						arBridgePolys.Clear();

						if (arBridgeEdges != null
							&& arBridgeEdges.Count > 0)
						{
							// Counts for every edge group are summed so that the component
							// allocates once, before any vertex, edge or polygon is created below.
							int iTotalVertsToCreate = 0;
							int iTotalPolysToCreate = 0;
							int iTotalEdgesToCreate = 0;
							foreach (ArrayList arTemp in arBridgeEdges)
							{
								int iVertsToCreate;
								int iPolysToCreate;
								int iEdgesToCreate;

								Util.ComputeNewGeometryForEdgeBridging(extrusionDivision, arTemp.Count
									, out iVertsToCreate, out iPolysToCreate, out iEdgesToCreate);
								iTotalVertsToCreate += iVertsToCreate;
								iTotalPolysToCreate += iPolysToCreate;
								iTotalEdgesToCreate += iEdgesToCreate;
							}

							component.AllocateNewGeometryInMemory(iTotalVertsToCreate, iTotalPolysToCreate, iTotalEdgesToCreate);

							foreach (ArrayList arTemp in arBridgeEdges)
							{
								if (component.symmetryAxis > -1)
								{
									#region Symmetry
									// The symmetry path works only on edges still in the
									// component, and later indexes `arInsertVerts` by position in
									// this filtered list.
									ArrayList edgesContainedInComponent = new ArrayList();

									foreach (Edge tEdge1 in arTemp)
									{
										if (tEdge1.ContainedInComponent())
										{
											edgesContainedInComponent.Add(tEdge1);
										}
									}

									{
										// ArrayList of ArrayList of Vertex, the outer ArrayList corresponds to the edges in arBridgeEdges and the inner ArrayList stores the inserted vertices on the corresponding edge
										ArrayList arInsertVerts = new ArrayList();

										foreach (Edge tEdge1 in edgesContainedInComponent)
										{
											ArrayList arPercentage = new ArrayList();
											// There are extrusionDivision - 1 fractions, evenly
											// spaced; for 3 divisions they are 1/3 and 2/3.
											for (int i = 0; i < extrusionDivision - 1; i++)
											{
												arPercentage.Add((float)(i + 1) / (float)(extrusionDivision));
											} // for i

											ArrayList arTVertsToInsert;
											ArrayList arTVertsToWeld;

											Util.InsertVerticesOnAnEdge(component, tEdge1, arPercentage
												, false, out arTVertsToInsert, out arTVertsToWeld);

											arInsertVerts.Add(arTVertsToInsert);

											for (int i = 0; i < arTVertsToInsert.Count; i++)
											{
												// Each inserted vertex is recorded with its fraction
												// along the edge and the edge's two endpoints. With
												// 2 inserts the fractions are 1/3 and 2/3, matching
												// the requested percentages when one vertex is
												// returned per fraction.
												edgeInsertVerts.Add(
													new ExtrudeUnit.EdgeInsertVertex(
													(Vertex)arTVertsToInsert[i]
													, (float)(i + 1) / (float)(arTVertsToInsert.Count + 1)
													, tEdge1.GetVertA(), tEdge1.GetVertB()));
											} // for i

										} // foreach

										// Every pair of live edges that share a polygon is linked
										// level by level. The k-th inserted vertex on one edge is
										// joined to the k-th on the other, so each pair yields
										// extrusionDivision - 1 new edges.
										for (int i = 0; i < (edgesContainedInComponent.Count); i++)
										{
											Edge edge1 = (Edge)(edgesContainedInComponent[i]);

											for (int j = i + 1; j < (edgesContainedInComponent.Count); j++)
											{
												Edge edge2 = (Edge)(edgesContainedInComponent[j]);

												// Because && binds tighter than ||, this reads:
												// polyA is non-null and shared with edge2, or polyB
												// is non-null and shared with edge2.
												if (edge1.GetPolyA() != null
													&& (edge1.GetPolyA() == edge2.GetPolyA()
													|| edge1.GetPolyA() == edge2.GetPolyB())
													|| edge1.GetPolyB() != null
													&& (edge1.GetPolyB() == edge2.GetPolyA()
													|| edge1.GetPolyB() == edge2.GetPolyB()))
												{
													// Indexing by k up to extrusionDivision - 2 relies
													// on each inner list holding one vertex per
													// requested fraction.
													ArrayList tArInsertVerts1 = (ArrayList)(arInsertVerts[i]);
													ArrayList tArInsertVerts2 = (ArrayList)(arInsertVerts[j]);

													for (int k = 0; k < (extrusionDivision - 1); k++)
													{
														Vertex tVert1 = (Vertex)tArInsertVerts1[k];
														Vertex tVert2 = (Vertex)tArInsertVerts2[k];

														Edge tEdge1;
														Edge tEdge2;
														Vertex newVert1;
														Polygon tPoly; Polygon tPoly1, tPoly2;

														// Joining the two vertices yields two polygons,
														// tPoly1 and tPoly2. Both are kept as bridge
														// polygons and as generated polygons.
														Util.CreateAnEdgeBtwTwoVertices(component, null, tVert1, tVert2, false
															, out tEdge1, out tEdge2, out newVert1, out tPoly, out tPoly1, out tPoly2);

														arBridgePolys.Add(tPoly1);
														arBridgePolys.Add(tPoly2);

														generatedPolys.Add(tPoly1);
														generatedPolys.Add(tPoly2);
													} // For k
												} // if (edge1.GetPolyA() != null
											} // for ( j )
										} // for ( i )
									} // block
									#endregion Symmetry
								}
								else
								{

									#region NonSymmetry
									// ArrayList of ArrayList of Vertex, the outer ArrayList corresponds to the edges in arBridgeEdges and the inner ArrayList stores the inserted vertices on the corresponding edge
									ArrayList arInsertVerts = new ArrayList();

									// Without symmetry every edge in the group gets vertices
									// inserted, with no check that it is still in the component.
									foreach (Edge tEdge1 in arTemp)
									{
										ArrayList arPercentage = new ArrayList();
										for (int i = 0; i < extrusionDivision - 1; i++)
										{
											arPercentage.Add((float)(i + 1) / (float)(extrusionDivision));
										} // for i

										ArrayList arTVertsToInsert;
										ArrayList arTVertsToWeld;

										Util.InsertVerticesOnAnEdge(component, tEdge1, arPercentage
											, false, out arTVertsToInsert, out arTVertsToWeld);

										arInsertVerts.Add(arTVertsToInsert);

										for (int i = 0; i < arTVertsToInsert.Count; i++)
										{
											edgeInsertVerts.Add(
												new ExtrudeUnit.EdgeInsertVertex(
												(Vertex)arTVertsToInsert[i]
												, (float)(i + 1) / (float)(arTVertsToInsert.Count + 1)
												, tEdge1.GetVertA(), tEdge1.GetVertB()));

										} // for i

									} // foreach

									// The group's edges are treated as a closed loop: edge j links
									// to edge (j+1) mod count. With 4 edges the pairs are 0-1,
									// 1-2, 2-3 and 3-0, forming one ring per division level.
									for (int i = 0; i < (extrusionDivision - 1); i++)
									{
										for (int j = 0; j < (arTemp.Count); j++)
										{
											ArrayList tArInsertVerts1 = (ArrayList)(arInsertVerts[j]);
											ArrayList tArInsertVerts2 = (ArrayList)(arInsertVerts[(j + 1) % (arTemp.Count)]);

											Vertex tVert1 = (Vertex)tArInsertVerts1[i];
											Vertex tVert2 = (Vertex)tArInsertVerts2[i];

											Edge tEdge1;
											Edge tEdge2;
											Vertex newVert1;
											Polygon tPoly; Polygon tPoly1, tPoly2;

											Util.CreateAnEdgeBtwTwoVertices(component, null, tVert1, tVert2, false
												, out tEdge1, out tEdge2, out newVert1, out tPoly, out tPoly1, out tPoly2);

											arBridgePolys.Add(tPoly1);
											arBridgePolys.Add(tPoly2);

											generatedPolys.Add(tPoly1);
											generatedPolys.Add(tPoly2);

										} // for j
									} // for i
									#endregion NonSymmetry
								} // if ( Component based Symmetry )


							} // foreach ( Arraylist in arBridgeEdges )

							// Correspond the polygons that cross the symmetry border
							if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn
								&& component.symmetryAxis > -1) //rebuild the symmetry
							{
								// `RebuildSymmetrySide` reports the vertices it deleted. They are
								// passed on to `OnRebuildSymmetry` and then removed from the
								// update-vertex set, in that order.
								rebuildSymmetrySidePerformed = true;
								Hashtable htDeletedVerts;
								Hashtable htCounterParts;


								Util.RebuildSymmetrySide(component, hasSelectedPositivePoly
									, out htDeletedVerts, out htCounterParts);
								OnRebuildSymmetry(htDeletedVerts);

								RemoveDeletedVerticesInUpdateVertices();

								// Avoid checked in extruded symmetrical polygons
								foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
								{
									// Each group keeps only the included polygons that pass the
									// Contains check against the component's polygon list.
									ArrayList polys = extrudeGroup.includedPolys;
									ArrayList retainedPolys = new ArrayList();
									foreach (Polygon tPoly in polys)
									{
										if (tPoly.Contains(component.ar_Polys))
										{
											retainedPolys.Add(tPoly);
										}
									}

									extrudeGroup.includedPolys = retainedPolys;
								}

								// This loop must run before the next one: any polygon that is both
								// included and in the component list ends up flagged true.
								foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
								{
									foreach (Polygon tPoly in extrudeGroup.includedPolys)
									{
										tPoly.generalFlag = false;
									}
								} // foreach 

								foreach (Polygon poly1 in component.ar_Polys)
								{
									poly1.generalFlag = true;
								} // foreach

								// Check symmetrical polygons that cross the symmetry border
								foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
								{
									// For groups that cross the symmetry border, each flagged
									// included polygon selects its mirror polygon if it has one
									// and it is not already selected.
									if (extrudeGroup.crossingSymmetryBorder)
									{
										foreach (Polygon poly1 in extrudeGroup.includedPolys)
										{
											if (poly1.generalFlag)
											{
												Polygon symPoly1 = (Polygon)poly1.GetSymmetricalPolygon();
												if (symPoly1 != null
													&& !symPoly1.selected)
												{
													symPoly1.selected = true;
												}
											}
										} // foreach ( tPoly in )
									} // if
								} // foreach loop

							} // if ( Rebuilding Symmetry Side )

							// Set whenever bridge edges existed under multiple divisions, whether
							// or not symmetry was rebuilt.
							updateMeshNeeded = true;
						} // if ( Has bridge edges )


					} // subdivision 2


				// Every weld unit of each constructed group grows before any weld is attempted.
				if (baseExtrudeOp.AutoWeldEnabled)
				{
					#region Weld
					foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
					{
						if (extrudeGroup.constructed)
						{
							for (int i = 0; i < extrudeGroup.weldUnits.Count; i++)
							{
								((WeldUnit)(extrudeGroup.weldUnits[i])).Grow(false, null);
							} // for i
						}
					} //foreach

					// In push-pull mode, each vertex on either side list that appears as a key in
					// another group's extruded-vertex table is replaced by that table's value.
					// Only the first matching group is used.
					if (baseExtrudeOp.IsInPushPullMode) // Check if vertsASide1 and vertsBSide1 have vertices that have been substitute in previous weldunit's
					{
						foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
						{
							if (extrudeGroup.constructed)
							{
								foreach (WeldUnit weldUnit in extrudeGroup.weldUnits)
								{
									for (int k = 0; k < 2; k++)
									{
										ArrayList arSide = (k == 0) ? weldUnit.vertsASide1 : weldUnit.vertsBSide1;

										for (int i = 0; i < arSide.Count; i++)
										{
											Vertex originalV = (Vertex)arSide[i];
											bool found = false;
											foreach (ExtrudeGroup extrudeGroup1 in extrudeGroups)
											{
												if (extrudeGroup1 != extrudeGroup)
												{
													foreach (Vertex originalV1 in extrudeGroup1.extrudedVertex_originalVertex_table.Keys)
													{
														if (originalV1 == originalV)
														{
															arSide[i] = (Vertex)extrudeGroup1.extrudedVertex_originalVertex_table[originalV];
															found = true;
															break;
														}
													}

													if (found)
														break;
												}
											}
										}

									}
								}
							}
						}
					}

					bool weldSuccess = false;
					Hashtable htTransfer;
					ArrayList arWeldVertOutput;
					ArrayList arWeldEdgeOutput;

					// One transfer table is shared by every Weld call across all groups, so later
					// welds can see what earlier welds recorded.
					htTransfer = new Hashtable();
					arWeldVertOutput = new ArrayList();
					arWeldEdgeOutput = new ArrayList();

					for (int i = 0; i < extrudeGroups.Count; i++)
					{
						ExtrudeGroup extrudeGroup = (ExtrudeGroup)(extrudeGroups[i]);

						// The welded flag is reset for every group, including unconstructed ones,
						// before those are skipped.
						extrudeGroup.welded = false;
						if (!extrudeGroup.constructed)
							continue;

						for (int j = 0; j < extrudeGroup.weldUnits.Count; j++)
						{
							// `Test` is invoked only on the weld unit at index 2, and only when
							// the group has at least three units.
							if (j == 2)
								((WeldUnit)(extrudeGroup.weldUnits[j])).Test();
						}

						for (int j = 0; j < extrudeGroup.weldUnits.Count; j++)
						{
							ArrayList arWeldVertices;
							ArrayList arWeldEdges;

							// Units are visited starting at index 2 and wrapping around; with 4
							// units the order is 2, 3, 0, 1. Each success may snap the group, sets
							// the group and operation weld flags, and collects the returned
							// vertices and edges.
							if (((WeldUnit)(extrudeGroup.weldUnits[(j + 2) % (extrudeGroup.weldUnits.Count)])).Weld(baseExtrudeOp.AutoWeldThreshAngle, htTransfer
								, out arWeldVertices, out arWeldEdges))
							{
								if (baseExtrudeOp.AutoWeldSnapEnabled)
									extrudeGroup.PerformAutoWeldSnap();

								weldSuccess = true;
								extrudeGroup.welded = true;
								baseExtrudeOp.autoWeldPerformed = true;
								updateMeshNeeded = true;

								foreach (Vertex tVert in arWeldVertices)
									arWeldVertOutput.Add(tVert);

								foreach (Edge tEdge in arWeldEdges)
									arWeldEdgeOutput.Add(tEdge);
							}
						} // for j

					} // for i

					// Everything below runs only if at least one weld in any group succeeded.
					if (weldSuccess)
					{
						weldPerformed = true;

						// vertices to set smooth group
						foreach (Vertex tVert in arWeldVertOutput)
						{
							// Only vertices still in the component are added, with no duplicates,
							// to the persistent smooth-group list.
							if (Vertex.ContainedInComponent(tVert)
								&& !vertsToSetSmoothGroup_Weld.Contains(tVert))

								vertsToSetSmoothGroup_Weld.Add(tVert);
						} // foreach

						// edges to set smooth group
						foreach (Edge tEdge in arWeldEdgeOutput)
						{
							if (Edge.ContainedInComponent(tEdge)
								&& !edgesToSetSmoothGroup_Weld.Contains(tEdge))
								edgesToSetSmoothGroup_Weld.Add(tEdge);
						} // foreach

						// A deduplicated copy of the live edges in the persistent list, which can
						// include edges from earlier calls. It is built before `WeldOverlapEdge`
						// runs.
						ArrayList arTEdgeB = new ArrayList(); //temp var
						foreach (Edge tEdge in edgesToSetSmoothGroup_Weld)
						{
							if (tEdge.ContainedInComponent()
								&& !arTEdgeB.Contains(tEdge))
							{
								arTEdgeB.Add(tEdge);
							}
						} // foreach

						ArrayList arTEdgeB2 = new ArrayList(); //temp var
						foreach (Edge tEdge in arTEdgeB)
						{
							// Liveness is checked again for each edge, because `WeldOverlapEdge`
							// calls on earlier edges run between building the copy and this check.
							if (tEdge.ContainedInComponent())
							{
								bool swap = Util.WeldOverlapEdge(component, tEdge);
								if (swap)
								{
									arTEdgeB2.Add(tEdge);
								}
							}
						}


						// Runs after overlap welding, so vertices deleted by the welds are also
						// dropped from the update set.
						RemoveDeletedVerticesInUpdateVertices();
					} // if 
					#endregion Weld
				} // if ( Define Auto Weld )
				} // if ( !subdivided )

			} //void CreateSegmentsNew1()  

			#endregion
	    } // ExtrudeUnit
	}
}
