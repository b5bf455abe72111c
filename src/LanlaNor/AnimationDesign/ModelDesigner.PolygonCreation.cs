/*
 * Bridges pairs of holes in the selected polygons of each selected editable mesh character,
 * working on the base mesh of any subdivided component. For each enabled component it keeps the
 * non-branching borders of the selection, requires an even count of at least two, and grows each
 * border's region of selected polygons through shared vertices. The results go into parallel
 * per-character and per-component lists, and a temporary undo key is recorded before any mesh
 * change. Each component then has its open edges capped with temporary polygons, its borders
 * paired greedily by distance and facing, and its border regions deleted and bridged, after which
 * the caps are removed. In symmetry mode, mirror polygons may be selected for a while so that one
 * border becomes two, and the mirrored side is rebuilt afterwards; any exception rolls the undo
 * key back.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		/// <summary>
		/// Returns true only when at least one component was bridged; returns false when there is
		/// no current mesh character, when nothing was bridged, or when an exception was caught.
		/// The seg value is handed unchanged to borderBridgeOp.Bridge.
		/// </summary>
		bool BridgePolygonsInner(bool confirmKey, int seg)
        {
			bool outcome = false;

			if (characterCurrent != null && characterCurrent.isMeshObject)
			{
				// Holds mirror polygons that were selected only for the symmetry case. They are
				// deselected while the undo key is recorded, and those of components kept for
				// bridging are reselected afterwards, so the recorded state keeps the user's own selection.
				ArrayList bandAidList1 = new ArrayList();
				// Subset of bandAidList1 for components that pass every check. These polygons are
				// reselected after the undo key is recorded, so the selection during bridging
				// matches the one the borders were computed with.
				ArrayList bandAidKept = new ArrayList();

				// Parallel lists indexed by character position. Each entry of the component-level
				// lists is itself a list indexed by component position, so a character index plus
				// a component index address the same component in all of them.
				ArrayList charactersInvolved = new ArrayList();
				ArrayList charAllComponents = new ArrayList();
				ArrayList charShouldBridgeInnerSymmetry = new ArrayList();
				ArrayList charAllBorderPolys = new ArrayList();
				ArrayList charAllBorders = new ArrayList();
				// For each component, receives a list of every polygon in that component, and is
				// passed to the undo key.
				ArrayList charAllBorderVertexNormals = new ArrayList();

				foreach (CharacterHolder charHolder in AllSelectedEditableMeshCharacters)
				{
					ArrayList allComponents = new ArrayList();
					ArrayList allBorderPolys = new ArrayList();
					ArrayList shouldBridgeInnerSymmetry = new ArrayList();
					ArrayList allBorders = new ArrayList();
					ArrayList allBorderVertexNormals = new ArrayList();

					foreach (Component component in charHolder.components)
					{
						if (!component.Disabled)
						{
							Component operableComponent = component;
							//always operate on base mesh if the component is subdivided
							if (operableComponent.Subdivided)
								operableComponent = operableComponent.baseMeshComponent;

							// Holds only the user's visible selection. Mirror polygons added later
							// never enter it, so the coverage check after the flood fill tests
							// just these polygons.
							ArrayList selectedPolys = new ArrayList();
							ArrayList componentSymmPolys = new ArrayList();

							foreach (Polygon poly in operableComponent.ar_Polys)
							{
								if (poly.selected && !poly.hidden)
								{
									selectedPolys.Add(poly);
								}
							}

							if (selectedPolys.Count > 0)
							{
								Util.BuildBorders(operableComponent,
									false, true);

								if (operableComponent.borders != null &&
									operableComponent.borders.Count > 0)
								{
									//determine whether it's a Candidate Mixed-Bridge, where
									//one border is the positive side, and the other is the negative side
									ArrayList borders = new ArrayList();

									foreach (Border border in operableComponent.borders)
									{
										// A border qualifies only if every one of its edges has a
										// selected, visible polygon on at least one side. The
										// first edge that fails ends the scan with false.
										// Branching borders are skipped entirely.
										if (!border.hasBranches)
										{
											bool borderQualified = false;

											foreach (Edge edge in border.edges)
											{
												if (edge.GetPolyA() != null &&
													edge.GetPolyA().selected &&
													!edge.GetPolyA().hidden)
												{
													borderQualified = true;
												}
												else if (edge.GetPolyB() != null &&
													edge.GetPolyB().selected &&
													!edge.GetPolyB().hidden)
												{
													borderQualified = true;
												}
												else
												{
													borderQualified = false;

													break;
												}
											}

											if (borderQualified)
											{
												borders.Add(border);
											}
										}
									}

									// The qualifying Border objects are already held in the local
									// list, so the component's border info can be cleared here.
									operableComponent.ClearBorderInfo();

									// With exactly one qualifying border, the mirror of each
									// selected polygon is tried, so that the selection and its
									// mirror together may produce two borders.
									if (borders.Count == 1 &&
										IsSymmetryFlagOn &&
										operableComponent.symmetryAxis > -1)
									{
										ArrayList symmPolys = new ArrayList();

										foreach (Polygon poly in selectedPolys)
										{
											Polygon symmPoly = poly.GetSymmetricalPolygon();

											symmPolys.Add(symmPoly);
										}

										bool allSymmPolyQualified = true;

										foreach (Polygon symmPoly in symmPolys)
										{
											// If any mirror is missing or already selected, the
											// symmetry attempt is dropped. borders then keeps its
											// single entry, which later fails the even-count test.
											if (symmPoly == null ||
												symmPoly.selected)
											{
												allSymmPolyQualified = false;

												break;
											}
										}

										if (allSymmPolyQualified)
										{
											foreach (Polygon symmPoly in symmPolys)
											{
												symmPoly.selected = true;

												bandAidList1.Add(symmPoly);
												componentSymmPolys.Add(symmPoly);
											}
											// The single border is discarded and the borders are
											// rebuilt with the mirror polygons selected.
											borders = new ArrayList();

											Util.BuildBorders(operableComponent,
												false, true);

											if (operableComponent.borders != null &&
												operableComponent.borders.Count > 0)
											{
												foreach (Border border in operableComponent.borders)
												{
													if (!border.hasBranches)
													{
														bool borderQualified = false;

														foreach (Edge edge in border.edges)
														{
															// This pass is stricter than the first one: both
															// sides of the edge must have a polygon, so an edge
															// on an open mesh boundary disqualifies the border.
															if (edge.GetPolyA() != null &&
																edge.GetPolyB() != null)
															{
																if (edge.GetPolyA().selected &&
																	!edge.GetPolyA().hidden)
																{
																	borderQualified = true;
																}
																else if (edge.GetPolyB().selected &&
																	!edge.GetPolyB().hidden)
																{
																	borderQualified = true;
																}
																else
																{
																	borderQualified = false;

																	break;
																}
															}
															else
															{
																borderQualified = false;

																break;
															}
														}

														if (borderQualified)
														{
															borders.Add(border);
														}
													}
												}

												operableComponent.ClearBorderInfo();
											}
										}
									}

									// Borders are paired later, so at least two and an even count
									// are required. For example, three borders reject the
									// component and four are accepted.
									if (borders.Count > 1 &&
										(borders.Count % 2) == 0)
									{
										// generalFlag serves as the visited mark for the flood
										// fill. It is not cleared between borders, so a polygon
										// already claimed by an earlier border's region is never
										// added to a later one.
										foreach (Polygon poly in operableComponent.ar_Polys)
										{
											poly.generalFlag = false;
										}

										ArrayList allBorderPolysPerBorder = new ArrayList();

										foreach (Border border in borders)
										{
											ArrayList allWindingPolyListPerBorder = new ArrayList();

											allBorderPolysPerBorder.Add(allWindingPolyListPerBorder);

											// Seeds come from the selected, visible polygons on
											// each border edge. The flood fill runs once per edge,
											// and polygons reached from earlier edges are already
											// flagged, so they are not seeded twice.
											ArrayList polysToConsider = new ArrayList();

											foreach (Edge edge in border.edges)
											{
												Polygon polyA = edge.GetPolyA();
												Polygon polyB = edge.GetPolyB();

												if (polyA != null &&
													!polyA.generalFlag &&
													polyA.selected &&
													!polyA.hidden)
												{
													polysToConsider.Add(polyA);
												}

												if (polyB != null &&
													!polyB.generalFlag &&
													polyB.selected &&
													!polyB.hidden)
												{
													polysToConsider.Add(polyB);
												}

												//flag all polys that are finished according to their unmodified vertex array sequence,
												//using a growing algorith
												//to decide whether a poly belongs to the current winding, a poly only belongs to the current winding
												//if any vertex in his vertex ring array either contains a vertex that belongs to the current vertex set, or an adjacent
												//vertex from a polygon in another polygon set

												//find all polys that fall into the current winding
												while (polysToConsider.Count > 0)
												{
													//flag them
													foreach (Polygon poly in polysToConsider)
													{
														poly.generalFlag = true;

														allWindingPolyListPerBorder.Add(poly);
													}

													// Each round collects the unflagged, selected,
													// visible polygons that share a vertex (through its
													// smooth groups) with the current front. They are
													// flagged as soon as they are found, so a polygon
													// reached through two vertices is queued once. For
													// example, A sits on the border and B shares a
													// vertex with A: B is flagged in this round and
													// becomes the front of the next.
													ArrayList polysToConsiderNext = new ArrayList();

													//find all polys close to them
													foreach (Polygon poly in polysToConsider)
													{
														foreach (Vertex v in poly.GetVertexArray())
														{
															foreach (Polygon polyClose in v.GetAllPolysFromSmoothGroups())
															{
																if (!polyClose.generalFlag && polyClose.selected && !polyClose.hidden)
																{
																	polyClose.generalFlag = true;

																	polysToConsiderNext.Add(polyClose);
																}
															}
														}
													}

													polysToConsider = polysToConsiderNext;
												}
											}
										}

										// Every selected polygon must lie in some border's region.
										// A selected island that touches none of the qualifying
										// borders rejects the whole component.
										bool allPolysQualifiedForBridging = true;
										foreach (Polygon poly in selectedPolys)
										{
											if (!poly.generalFlag)
											{
												allPolysQualifiedForBridging = false;

												break;
											}
										}

										if (allPolysQualifiedForBridging)
										{
											bool shouldInnerBridge = true;

											if (IsSymmetryFlagOn &&
												operableComponent.symmetryAxis > -1)
											{
												// Any polygon for which IsSymmetricalPositive is
												// false counts as negative, and a tie keeps
												// shouldInnerBridge true. For example, 3 positive
												// and 3 negative give true, while 2 positive and 4
												// negative give false. The value is later passed to
												// RebuildSymmetrySide.
												int numOfPositive = 0;
												int numOfNegative = 0;
												foreach (Polygon selectedPoly in selectedPolys)
												{
													if (selectedPoly.IsSymmetricalPositive())
													{
														numOfPositive++;
													}
													else
													{
														numOfNegative++;
													}
												}

												if (numOfNegative > numOfPositive)
												{
													shouldInnerBridge = false;
												}
											}

											// These five adds keep the per-component lists aligned
											// by index.
											allComponents.Add(operableComponent);
											bandAidKept.AddRange(componentSymmPolys);
											shouldBridgeInnerSymmetry.Add(shouldInnerBridge);
											allBorders.Add(borders);
											allBorderPolys.Add(allBorderPolysPerBorder);

											//reset the flags, and keep a copy of all polygons
											foreach (Polygon poly in operableComponent.ar_Polys)
											{
												// The flags are cleared again so that generalFlag
												// starts clear for the code that runs after this
												// pass.
												poly.generalFlag = false;
											}
											ArrayList borderPolyCopy = new ArrayList();
											allBorderVertexNormals.Add(borderPolyCopy);

											foreach (Polygon poly in operableComponent.ar_Polys)
											{
												borderPolyCopy.Add(poly);
											}
										}
									}
								}
							}
						}
					}

					// A character is recorded only if at least one of its components qualified, so
					// the undo key covers just the characters involved.
					if (allComponents.Count > 0)
					{
						charactersInvolved.Add(charHolder);
						charAllComponents.Add(allComponents);
						charAllBorderVertexNormals.Add(allBorderVertexNormals);
						charShouldBridgeInnerSymmetry.Add(shouldBridgeInnerSymmetry);
						charAllBorders.Add(allBorders);
						charAllBorderPolys.Add(allBorderPolys);
					}
				}

				//restore selections
				foreach (Polygon poly in bandAidList1)
				{
					// Removes the temporary mirror selection before the key is created.
					poly.selected = false;
				}

				UndoRedoManager.UndoRedoFlags uRFlag = new UndoRedoManager.UndoRedoFlags();

				//this way, the undo of a suspended symmetry bridging can be bound together, and so will its inverse
				if (IsSymmetryFlagOn)
				{
					uRFlag.vertexSymmetryInfoClearingSuppressed = true;
				}
				//set up undo tracking
				undoRedoManager.CreateTemperaryTopologyKey("Bridge Between polygons",
					charactersInvolved, charAllComponents, charAllBorderVertexNormals, uRFlag);
				// Set to true up front, then set back to false if nothing is bridged or an
				// exception occurs.
				outcome = true;

				//record the vertex smooth group info of the involved components
				foreach (ArrayList allComponents in charAllComponents)
				{
					// Recorded before any mesh change. It is applied to each bridged component and
					// cleared for all components at the end.
					Component.RecordVertexSmoothGroupInfoRecord(allComponents);
				}

				//restore selections
				foreach (Polygon poly in bandAidKept)
				{
					poly.selected = true;
				}

				// All mesh work sits inside this try, so any exception, including the bare ones
				// thrown below, rolls the temporary undo key back.
				try
				{
					bool bridgedSomething = false;

					//candidate for bridging found, procceed
					for (int charIndex = 0; charIndex < charactersInvolved.Count; charIndex++)
					{
						CharacterHolder charHolder = (CharacterHolder)charactersInvolved[charIndex];
						ArrayList compList = (ArrayList)charAllComponents[charIndex];
						ArrayList shouldBridgeInnerSymmetryList = (ArrayList)charShouldBridgeInnerSymmetry[charIndex];
						ArrayList borderList = (ArrayList)charAllBorders[charIndex];
						ArrayList allBorderPolys = (ArrayList)charAllBorderPolys[charIndex];

						for (int compIndex = 0; compIndex < compList.Count; compIndex++)
						{
							Component component = (Component)compList[compIndex];
							bool shouldBridgeInnerSymmetry = (bool)shouldBridgeInnerSymmetryList[compIndex];
							ArrayList borders = (ArrayList)borderList[compIndex];
							ArrayList allBorderPolysPerBorder = (ArrayList)allBorderPolys[compIndex];

							// A negative polyA or polyB index in the edge geometry info means that
							// side of the edge has no polygon. The break leaves only the edge
							// loop, so the remaining borders are still scanned.
							bool meshAlterationNeeded = false;
							foreach (Border border in borders)
							{
								foreach (Edge edge in border.edges)
								{
									if (component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA < 0 ||
										component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB < 0)
									{
										meshAlterationNeeded = true;

										break;
									}
								}
							}

							ArrayList polygonCleanUp = new ArrayList();
							if (meshAlterationNeeded)
							{
								//create polygons for edges with only one polygon
								//in case after the selected polygon is deleted, we'll need to re-calculate border
								bool borderAffected;
								// Each pass rebuilds the borders because capping changes the mesh.
								// For every open edge, it finds the fresh border that contains the
								// edge and caps it with a polygon over that border's vertices and
								// edges. Passes repeat until one finds no open edge. A null border
								// set, an edge with no matching border, or a failed creation
								// throws, which rolls back the whole operation.
								do
								{
									Util.BuildBorders(component,
										false, false);
									if (component.borders == null)
									{
										throw new Exception();
									}

									borderAffected = false;

									foreach (Border border in borders)
									{
										foreach (Edge edge in border.edges)
										{
											if (component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA < 0 ||
												component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB < 0)
											{
												Border borderToAlter = null;
												foreach (Border borderAlt in component.borders)
												{
													if (borderAlt.edges.Contains(edge))
													{
														borderToAlter = borderAlt;

														break;
													}
												}

												if (borderToAlter == null)
												{
													throw new Exception();
												}

												bool cancelled;

												ArrayList newVerts;
												Polygon polyCreated = polygonCreateOp.CreatePolygonFromSelectedVertices(component,
													borderToAlter.vertices, borderToAlter.edges, false, false, 
													false, false, false, false, out cancelled, out newVerts);

												if (polyCreated == null)
												{
													throw new Exception();
												}
												Edge.HardenEdgesBaseOnAngleThreshold(borderToAlter.edges);


												// Caps are kept so they can be removed after
												// bridging.
												polygonCleanUp.Add(polyCreated);

												borderAffected = true;
											}
										}
									}
								} while (borderAffected);
							}

							// Fills in the winding angles that the pairing filter below compares.
							Util.ComputeBorderWindingAngle(component, borders);

							ArrayList avgNmlPerBorder = new ArrayList();
							// Averages and normalizes the normals of each border's region
							// polygons. The resulting list is indexed like borders.
							foreach (ArrayList polyBorderList in allBorderPolysPerBorder)
							{
								Vector3 averageNormal = Vector3.Zero;
								foreach (Polygon poly in polyBorderList)
								{
									averageNormal += poly.GetAverageNormal();
								}
								averageNormal = My3DUtil.NormalizeVector3(averageNormal);

								avgNmlPerBorder.Add(averageNormal);
							}


							ArrayList avgLocPerBorder = new ArrayList();
							// Mean of the border's vertex positions. For example, three vertices
							// at x = 0, 2 and 4 give x = 2.
							foreach (Border border in borders)
							{
								Vector3 averageLoc = Vector3.Zero;
								foreach (Vertex vertex in border.vertices)
								{
									averageLoc += vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
								}

								averageLoc *= 1f / border.vertices.Count;

								avgLocPerBorder.Add(averageLoc);
							}

							//now build the bridge info arrays
							ArrayList bridgeFromIndexList = new ArrayList();
							ArrayList bridgeToIndexList = new ArrayList();

							//just one in and one out, connect to itself
							if (borders.Count == 2)
							{
								bridgeFromIndexList.Add(0);
								bridgeToIndexList.Add(1);
							}
							else
							{
								foreach (Border border in borders)
								{
									border.generalFlag = false;
								}

								// Greedy pairing: each round scans every ordered pair of unpaired
								// borders, takes the lowest score and marks both borders as
								// paired. The loop ends when no eligible pair is left, so any
								// remaining borders go unbridged.
								while (true)
								{
									Border fromBorder = null;
									int fromBorderIndex = -1;
									Border toBorder = null;
									int toBorderIndex = -1;
									float minDistValue = float.MaxValue;

									for (int borderIndex = 0; borderIndex < borders.Count; borderIndex++)
									{
										Border oneBorder = (Border)borders[borderIndex];

										if (!oneBorder.generalFlag)
										{
											Vector3 oneAvgNormal = (Vector3)avgNmlPerBorder[borderIndex];
											Vector3 oneAvgLoc = (Vector3)avgLocPerBorder[borderIndex];

											for (int borderIndex2 = 0; borderIndex2 < borders.Count; borderIndex2++)
											{
												Border anotherBorder = (Border)borders[borderIndex2];

												if (anotherBorder != oneBorder &&
													!anotherBorder.generalFlag)
												{
													//if winding angles are greater than 360 degrees, it means in and out
													//on the borders is opposite from each other ( this border is in the center
													//of the triangle, so they don't overlap
													//skip the bridge in that case
													if (Math.Abs(oneBorder.windingAngle -
														anotherBorder.windingAngle) > Geometry.DegreeToRadian(360f))
													{
														continue;
													}

													Vector3 anotherAvgNormal = (Vector3)avgNmlPerBorder[borderIndex2];
													Vector3 anotherAvgLoc = (Vector3)avgLocPerBorder[borderIndex2];
													Vector3 loc1ToLoc2 = anotherAvgLoc - oneAvgLoc;

													Vector3 loc1ToLoc2Normal = My3DUtil.NormalizeVector3(loc1ToLoc2);

													// The score is smallest when the line between the
													// centroids runs along both average normals. With
													// both dot products at ±1 the factor is 0; with dot
													// products of 0.5 and 0.5 it is 1, so a distance of
													// 4 scores 4; with perpendicular normals it reaches
													// 2.
													float normDot = (float)((1 - Math.Abs(Vector3.Dot(loc1ToLoc2Normal, oneAvgNormal)) +
														(1 - Math.Abs(Vector3.Dot(loc1ToLoc2Normal, anotherAvgNormal)))));

													float distValue = loc1ToLoc2.Length() * normDot;

													// Because the comparison is strict, the first pair
													// found at a tied score is kept.
													if (distValue < minDistValue)
													{
														minDistValue = distValue;
														fromBorder = oneBorder;
														fromBorderIndex = borderIndex;
														toBorder = anotherBorder;
														toBorderIndex = borderIndex2;
													}
												}
											}
										}
									}

									if (fromBorder == null || toBorder == null)
									{
										break;
									}

									fromBorder.generalFlag = true;
									toBorder.generalFlag = true;

									bridgeFromIndexList.Add(fromBorderIndex);
									bridgeToIndexList.Add(toBorderIndex);
								}
							}

							//process

							if (bridgeFromIndexList.Count > 0)
							{
								bool completedSomething = false;

								//first pass, assemble all the affected polys, so that after
								//mesh deletion, we can revert to using some of the polygon pointer list
								//to construct the bridge mesh
								ArrayList polysInvolved = new ArrayList();

								// Gathers the region polygons of every pair up front. The same
								// edge-count filter appears in the second pass, so the set of
								// deleted regions matches the set of pairs that get bridged.
								for (int bridgeIndex = 0; bridgeIndex < bridgeFromIndexList.Count; bridgeIndex++)
								{
									int fromIndex = (int)bridgeFromIndexList[bridgeIndex];
									int toIndex = (int)bridgeToIndexList[bridgeIndex];

									Border fromBorder = (Border)borders[fromIndex];
									Border toBorder = (Border)borders[toIndex];

									if (!AllowBridgeHolesWithDifferentEdgeNumber &&
										fromBorder.edges.Count != toBorder.edges.Count)
									{
										continue;
									}

									ArrayList fromPolyList = (ArrayList)allBorderPolysPerBorder[fromIndex];
									ArrayList toPolyList = (ArrayList)allBorderPolysPerBorder[toIndex];

									foreach (Polygon poly in fromPolyList)
									{
										polysInvolved.Add(poly);
									}
									foreach (Polygon poly in toPolyList)
									{
										polysInvolved.Add(poly);
									}
								}

								//nuke the relative polygons
								if (polysInvolved.Count > 0)
								{
									// Marks the vertices around each doomed polygon before
									// deletion, and only when the component's normals were
									// modified before the operation.
									if (component.normalsModifiedBeforeOperation)
									{
										foreach (Polygon poly in polysInvolved)
										{
											poly.SetSurroundingVerticesNormalModifyFlags();
										}
									}

									ArrayList deletedPolyNmlList;
                                    ArrayList deletedVertexUvsList;
                                    // The regions of all pairs are removed at once, before any
                                    // bridge is built.
                                    Util.RemovePolygons(component, polysInvolved,
										out deletedPolyNmlList, out deletedVertexUvsList);

									//update the drawing buffer after polygon removal
									component.UpdateMesh();

									completedSomething = true;
									bridgedSomething = true;
								}

								for (int bridgeIndex = 0; bridgeIndex < bridgeFromIndexList.Count; bridgeIndex++)
								{
									int fromIndex = (int)bridgeFromIndexList[bridgeIndex];
									int toIndex = (int)bridgeToIndexList[bridgeIndex];

									Border fromBorder = (Border)borders[fromIndex];
									Border toBorder = (Border)borders[toIndex];

									if (!AllowBridgeHolesWithDifferentEdgeNumber &&
										fromBorder.edges.Count != toBorder.edges.Count)
									{
										continue;
									}

									_ = (ArrayList)allBorderPolysPerBorder[fromIndex];
									_ = (ArrayList)allBorderPolysPerBorder[toIndex];

									// The bridge starts from the first edge of each border.
									Edge fromEdge = (Edge)fromBorder.edges[0];
									Edge toEdge = (Edge)toBorder.edges[0];

									borderBridgeOp.Bridge(fromEdge, toEdge, false,
										false, true, seg);

									completedSomething = true;
									bridgedSomething = true;
								}

								//remove the temporary polygons that closed open borders
								if (polygonCleanUp.Count > 0)
								{
									// Only caps still contained in the component are removed. The
									// selection is then replaced by exactly those caps before
									// removal.
									ArrayList filtered1 = new ArrayList();
									foreach (Polygon poly in polygonCleanUp)
									{
										if (poly.ContainedInComponent())
										{
											filtered1.Add(poly);
										}
									}

									//select only the temporary polygons
									foreach (Polygon poly in component.ar_Polys)
									{
										if (poly != null)
										{
											poly.selected = false;
										}
									}

									foreach (Polygon poly in filtered1)
									{
										poly.selected = true;
									}

									Util.RemovePolygons(component, filtered1);
								}

								if (completedSomething)
								{
									if (IsSymmetryFlagOn &&
										component.symmetryAxis > -1)
									{
										// Rebuilds the mirrored side, choosing the direction with
										// the positive/negative count made during collection.
										Util.RebuildSymmetrySide(component,
											shouldBridgeInnerSymmetry);
									}

									component.UpdateMesh();
									component.SynclonizeSelectionByPolygons();

									// Restores the smooth group info recorded before the mesh was
									// altered.
									Component.ApplyVertexSmoothGroupInfoRecord(component,
											IsSymmetryFlagOn);
									if (!IsSymmetryFlagOn)
									{
										//else, we purposefully leave the symmetry info intact
										component.ClearSymmetryInfo();
									}


									//update subd mesh if available
									if (component.subdivisionComponent != null &&
										component.totalNumVertexs > 0)
									{
										// Regenerates the subdivision from the edited base mesh,
										// but only when one exists and the base mesh still has
										// vertices.
										Component.SubDivideComponent(component, component.subdivisionLevel);
									}
								}
							}
						}

						// Runs once per character, after all of its components have been
						// processed.
						charHolder.ComputeProfileData();
					}

					if (bridgedSomething)
					{
						// When confirmKey is false, the temporary key is neither confirmed nor
						// recovered here.
						if (confirmKey)
						{
							undoRedoManager.ConfirmTemperaryKey();
						}
					}
					else
					{
						// Nothing was bridged, so the temporary key is recovered, restoring the
						// state recorded before the changes.
						outcome = false;

						undoRedoManager.RecoverFromTemperaryKey();
					}
				}
				catch (Exception exc)
				{
					outcome = false;

					// The message box appears only in debug mode; otherwise the exception is
					// swallowed and only the false result signals it.
					if (AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(exc.ToString());
					}

					undoRedoManager.RecoverFromTemperaryKey();
				}

				//remove stored data
				foreach (ArrayList allComponents in charAllComponents)
				{
					// The recorded smooth group info is cleared after both success and caught
					// failure.
					Component.ClearVertexSmoothGroupInfoRecord(allComponents);
				}
			}

			return outcome;
		}
    }
}
