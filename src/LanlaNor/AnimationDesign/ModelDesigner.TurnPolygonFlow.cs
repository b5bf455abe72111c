/*
 * Turns the edge flow across runs of three selected polygons in every selected editable mesh
 * character, optionally relaxing the vertices it touches. A scan pass keeps only selection groups
 * of exactly three polygons and records, per group, an ordered triple, the two interior edges
 * joining the middle polygon to its neighbours, their shared corner vertex and up to two outer
 * vertices. These results sit in parallel ArrayLists indexed by character, then component, then
 * triple, so all of them are appended in step. An undo key and a smooth-group record are taken
 * before an edit pass rebuilds topology per triple; the key is confirmed, or recovered if an
 * exception is thrown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		/// <summary>
		/// When relax is true, the vertices around each rebuilt triple are passed to
		/// Util.RelaxVertices after the topology change.
		/// </summary>
		private void TurnPolygonFlow(bool relax)
		{
			// Each guard returns before the cursor is saved, so an early exit leaves the cursor
			// untouched.
			if (this.UIProcessBlocked)
				return;
			if (this.currentObjectMode != ModelDesigner.ObjectMode.vertex && this.currentObjectMode != ModelDesigner.ObjectMode.edge && this.currentObjectMode != ModelDesigner.ObjectMode.polygon)
			{
				return;
			}
			// Vertex and edge modes only proceed when the streamLineEngine is element sensitive;
			// polygon mode always proceeds past this point. The scan below reads polygon.selected
			// in every mode.
			if (this.currentObjectMode != ModelDesigner.ObjectMode.polygon && !this.streamLineEngine.isElementSensitive)
			{
				return;
			}
			// The cursor saved here is restored at the end of the method, after all the work
			// inside the character check.
			Cursor cursor = this.mainForm.Cursor;
			this.mainForm.Cursor = Cursors.WaitCursor;
			// This check on the current character only gates the operation; the work itself runs
			// over AllSelectedEditableMeshCharacters.
			if (this.characterCurrent != null && !this.characterCurrent.hidden_XXX && this.characterCurrent.isMeshObject)
			{
				// These nine lists are parallel: index m in each one belongs to characters[m], and
				// each entry is itself a per-component list.
				ArrayList characters = new ArrayList();
				ArrayList componentsPerCharacter = new ArrayList();
				ArrayList affectedPolysPerCharacter = new ArrayList();
				ArrayList positiveSidesPerCharacter = new ArrayList();
				ArrayList polyTriplesPerCharacter = new ArrayList();
				ArrayList edgePairsPerCharacter = new ArrayList();
				ArrayList cornerVertsPerCharacter = new ArrayList();
				ArrayList firstOuterVertsPerCharacter = new ArrayList();
				ArrayList secondOuterVertsPerCharacter = new ArrayList();
				foreach (CharacterHolder csHoldPar in this.AllSelectedEditableMeshCharacters)
				{
					ArrayList componentList = new ArrayList();
					ArrayList affectedPolysList = new ArrayList();
					ArrayList positiveSideList = new ArrayList();
					ArrayList polyTriplesList = new ArrayList();
					ArrayList edgePairsList = new ArrayList();
					ArrayList cornerVertsList = new ArrayList();
					ArrayList firstOuterVertsList = new ArrayList();
					ArrayList secondOuterVertsList = new ArrayList();
					foreach (Component component in csHoldPar.components)
					{
						if (!component.Disabled)
						{
							Component meshComponent = component;
							// A subdivided component is edited through its base mesh; the
							// subdivision is rebuilt from it at the end of the edit pass.
							if (meshComponent.Subdivided)
							{
								meshComponent = meshComponent.baseMeshComponent;
							}
							ArrayList affectedPolys = new ArrayList();
							// Stays true unless the symmetry split below finds more negative-side
							// triples than positive ones.
							bool keepPositiveSide = true;
							ArrayList polyTriples = new ArrayList();
							ArrayList edgePairs = new ArrayList();
							ArrayList cornerVerts = new ArrayList();
							ArrayList firstOuterVerts = new ArrayList();
							ArrayList secondOuterVerts = new ArrayList();
							ArrayList selectedPolys = new ArrayList();
							foreach (Polygon polygon in meshComponent.ar_Polys)
							{
								if (polygon.selected)
								{
									selectedPolys.Add(polygon);
								}
							}
							// Only groups of exactly three polygons are considered; any other size
							// is skipped without a message.
							foreach (Util.PolygonSelectionGroup polygonSelectionGroup in Util.BuildPolygonSelectionGroups(selectedPolys, false))
							{
								if (polygonSelectionGroup.polys.Count == 3)
								{
									// Each of the three polygons is tried in turn as the middle
									// one, with its cyclic neighbours as previous and next. For k
									// = 0 and a count of 3, previous is index (3 + 0 - 1) % 3 = 2
									// and next is (3 + 0 + 1) % 3 = 1.
									for (int k = 0; k < polygonSelectionGroup.polys.Count; k++)
									{
										Polygon middlePoly = (Polygon)polygonSelectionGroup.polys[k];
										Polygon previousPoly = (Polygon)polygonSelectionGroup.polys[(polygonSelectionGroup.polys.Count + k - 1) % polygonSelectionGroup.polys.Count];
										Polygon nextPoly = (Polygon)polygonSelectionGroup.polys[(polygonSelectionGroup.polys.Count + k + 1) % polygonSelectionGroup.polys.Count];
										Edge previousEdge = null;
										Edge nextEdge = null;
										// Finds the single interior edge the middle polygon shares
										// with each neighbour. Border edges, which lack a polygon
										// on one side, are ignored.
										foreach (Edge candidateEdge in BasePolygon.GetEdgeArray(middlePoly))
										{
											if (BaseEdge.GetPolyA(candidateEdge) != null && BaseEdge.GetPolyB(candidateEdge) != null)
											{
												if (BaseEdge.GetPolyA(candidateEdge) == previousPoly || BaseEdge.GetPolyB(candidateEdge) == previousPoly)
												{
													// A second edge shared with the same neighbour makes
													// the pairing ambiguous, so the edge is cleared and
													// the whole edge search for this middle polygon
													// stops.
													if (previousEdge == null)
													{
														previousEdge = candidateEdge;
													}
													else
													{
														previousEdge = null;
														break;
													}
												}
												if (BaseEdge.GetPolyA(candidateEdge) == nextPoly || BaseEdge.GetPolyB(candidateEdge) == nextPoly)
												{
													if (nextEdge == null)
													{
														nextEdge = candidateEdge;
													}
													else
													{
														nextEdge = null;
														break;
													}
												}
											}
										}
										BaseEdge[] previousPolyEdges = BasePolygon.GetEdgeArray(previousPoly);
										BaseEdge[] nextPolyEdges = BasePolygon.GetEdgeArray(nextPoly);
										// Both shared edges must exist and differ, and the
										// previous and next polygons must share no edge; otherwise
										// this rotation is rejected and the next k is tried.
										if (previousEdge != null && nextEdge != null && previousEdge != nextEdge)
										{
											bool noSharedEdge = true;
											foreach (BaseEdge baseEdge in previousPolyEdges)
											{
												if (BaseEdge.Contains(baseEdge, nextPolyEdges))
												{
													noSharedEdge = false;
													break;
												}
											}
											if (noSharedEdge)
											{
												Vertex cornerVertex = null;
												// The corner is the vertex common to both shared
												// edges; if they share no vertex the corner stays
												// null and this rotation is rejected.
												if (BaseEdge.GetVertA(previousEdge) == BaseEdge.GetVertA(nextEdge) || BaseEdge.GetVertA(previousEdge) == BaseEdge.GetVertB(nextEdge))
												{
													cornerVertex = (Vertex)BaseEdge.GetVertA(previousEdge);
												}
												else if (BaseEdge.GetVertB(previousEdge) == BaseEdge.GetVertA(nextEdge) || BaseEdge.GetVertB(previousEdge) == BaseEdge.GetVertB(nextEdge))
												{
													cornerVertex = (Vertex)BaseEdge.GetVertB(previousEdge);
												}
												if (cornerVertex != null)
												{
													Vertex firstOuterVertex = null;
													Vertex secondOuterVertex = null;
													// In the previous polygon, looks for a vertex off
													// the shared edge that is joined to the corner by an
													// edge. From that neighbour it then looks for a
													// further polygon vertex joined to it that lies on
													// neither shared edge; that one becomes the first
													// outer vertex.
													BaseVertex[] previousPolyVerts = BasePolygon.GetVertexArray(previousPoly);
													foreach (Vertex neighbour in previousPolyVerts)
													{
														if (neighbour != BaseEdge.GetVertA(previousEdge) && neighbour != BaseEdge.GetVertB(previousEdge))
														{
															bool linkedToCorner = false;
															foreach (Edge cornerEdge in BaseVertex.GetEdgeArray(cornerVertex))
															{
																if (BaseEdge.GetVertA(cornerEdge) == neighbour || BaseEdge.GetVertB(cornerEdge) == neighbour)
																{
																	linkedToCorner = true;
																	break;
																}
															}
															if (linkedToCorner)
															{
																foreach (Vertex farVertex in previousPolyVerts)
																{
																	if (farVertex != BaseEdge.GetVertA(previousEdge) && farVertex != BaseEdge.GetVertB(previousEdge) && farVertex != neighbour)
																	{
																		bool linkedToNeighbour = false;
																		foreach (Edge neighbourEdge in BaseVertex.GetEdgeArray(neighbour))
																		{
																			if (BaseEdge.GetVertA(neighbourEdge) == farVertex || BaseEdge.GetVertB(neighbourEdge) == farVertex)
																			{
																				linkedToNeighbour = true;
																				break;
																			}
																		}
																		if (linkedToNeighbour && farVertex != BaseEdge.GetVertA(previousEdge) && farVertex != BaseEdge.GetVertB(previousEdge) && farVertex != BaseEdge.GetVertA(nextEdge) && farVertex != BaseEdge.GetVertB(nextEdge))
																		{
																			firstOuterVertex = farVertex;
																			break;
																		}
																	}
																}
																// Only the first neighbour linked to the corner is
																// tried, whether or not a far vertex was found from
																// it.
																break;
															}
														}
													}
													// The same search on the next polygon yields the
													// second outer vertex.
													BaseVertex[] nextPolyVerts = BasePolygon.GetVertexArray(nextPoly);
													foreach (Vertex neighbour in nextPolyVerts)
													{
														if (neighbour != BaseEdge.GetVertA(nextEdge) && neighbour != BaseEdge.GetVertB(nextEdge))
														{
															bool linkedToCorner = false;
															foreach (Edge cornerEdge in BaseVertex.GetEdgeArray(cornerVertex))
															{
																if (BaseEdge.GetVertA(cornerEdge) == neighbour || BaseEdge.GetVertB(cornerEdge) == neighbour)
																{
																	linkedToCorner = true;
																	break;
																}
															}
															if (linkedToCorner)
															{
																foreach (Vertex farVertex in nextPolyVerts)
																{
																	if (farVertex != BaseEdge.GetVertA(nextEdge) && farVertex != BaseEdge.GetVertB(nextEdge) && farVertex != neighbour)
																	{
																		bool linkedToNeighbour = false;
																		foreach (Edge neighbourEdge in BaseVertex.GetEdgeArray(neighbour))
																		{
																			if (BaseEdge.GetVertA(neighbourEdge) == farVertex || BaseEdge.GetVertB(neighbourEdge) == farVertex)
																			{
																				linkedToNeighbour = true;
																				break;
																			}
																		}
																		// The far vertex is tested against both shared
																		// edges, not only the one belonging to the next
																		// polygon.
																		if (linkedToNeighbour && farVertex != BaseEdge.GetVertA(previousEdge) && farVertex != BaseEdge.GetVertB(previousEdge) && farVertex != BaseEdge.GetVertA(nextEdge) && farVertex != BaseEdge.GetVertB(nextEdge))
																		{
																			secondOuterVertex = farVertex;
																			break;
																		}
																	}
																}
																break;
															}
														}
													}
													// A triple is kept when at least one outer vertex
													// was found; the break stops trying other rotations,
													// so each group contributes at most one triple.
													if (firstOuterVertex != null || secondOuterVertex != null)
													{
														polyTriples.Add(new Polygon[]
														{
															previousPoly,
															middlePoly,
															nextPoly
														});
														edgePairs.Add(new Edge[]
														{
															previousEdge,
															nextEdge
														});
														cornerVerts.Add(cornerVertex);
														firstOuterVerts.Add(firstOuterVertex);
														secondOuterVerts.Add(secondOuterVertex);
														break;
													}
												}
											}
										}
									}
								}
							}
							// With symmetry on, each triple is classed by which side of the axis
							// its polygons report. A triple with polygons on both sides, or on
							// neither, counts as center.
							if (this.IsSymmetryFlagOn && meshComponent.symmetryAxis > -1)
							{
								ArrayList positiveTriples = new ArrayList();
								ArrayList negativeTriples = new ArrayList();
								ArrayList centerTriples = new ArrayList();
								ArrayList discardedTriples = new ArrayList();
								foreach (Polygon[] triple in polyTriples)
								{
									bool previousPositive = BasePolygon.IsSymmetricalPositive(triple[0]);
									bool middlePositive = BasePolygon.IsSymmetricalPositive(triple[1]);
									bool nextPositive = BasePolygon.IsSymmetricalPositive(triple[2]);
									bool previousNegative = BasePolygon.IsSymmetricalNegative(triple[0]);
									bool middleNegative = BasePolygon.IsSymmetricalNegative(triple[1]);
									bool nextNegative = BasePolygon.IsSymmetricalNegative(triple[2]);
									if ((previousPositive || middlePositive || nextPositive) && !(previousNegative || middleNegative || nextNegative))
									{
										positiveTriples.Add(triple);
									}
									else if ((previousNegative || middleNegative || nextNegative) && !(previousPositive || middlePositive || nextPositive))
									{
										negativeTriples.Add(triple);
									}
									else
									{
										centerTriples.Add(triple);
									}
								}
								// This check runs after the loop, so it compares the final
								// counts. ArrayList.Remove only removes the first match and a
								// missing item is ignored.
								if (negativeTriples.Count > positiveTriples.Count)
								{
									keepPositiveSide = false;
									{
										foreach (object positiveTriple in positiveTriples)
										{
											discardedTriples.Add(positiveTriple);
										}
									}
								}
								else
								{
									foreach (object negativeTriple in negativeTriples)
									{
										discardedTriples.Add(negativeTriple);
									}
								}
								foreach (object discardedTriple in discardedTriples)
								{
									polyTriples.Remove(discardedTriple);
								}
							}
							// With symmetry on, every polygon of the component is listed as
							// affected, matching the later rebuild of the mirrored side from the
							// kept side.
							if (this.IsSymmetryFlagOn && meshComponent.symmetryAxis > -1)
							{
								foreach (Polygon poly in meshComponent.ar_Polys)
								{
									affectedPolys.Add(poly);
								}
							}
							else
							{
								// generalFlag is cleared on every polygon first so only flags set
								// below decide which polygons are collected.
								foreach (BasePolygon basePolygon in meshComponent.ar_Polys)
								{
									((Polygon)basePolygon).generalFlag = false;
								}
								// Marks the triple polygons and every polygon reached through the
								// smooth groups of their vertices; these form the affected set
								// passed to the undo key.
								foreach (object tripleObject in polyTriples)
								{
									foreach (Polygon triplePoly in (Polygon[])tripleObject)
									{
										triplePoly.generalFlag = true;
										foreach (BaseVertex polyVertex in BasePolygon.GetVertexArray(triplePoly))
										{
											foreach (object smoothPolyObject in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)polyVertex))
											{
												Polygon smoothPoly = (Polygon)smoothPolyObject;
												smoothPoly.generalFlag = true;
											}
										}
									}
								}
								foreach (Polygon poly in meshComponent.ar_Polys)
								{
									if (poly.generalFlag)
									{
										affectedPolys.Add(poly);
									}
								}
							}
							// Components with no surviving triple are left out entirely, so the
							// edit pass only sees components with work to do.
							if (polyTriples.Count > 0)
							{
								componentList.Add(meshComponent);
								affectedPolysList.Add(affectedPolys);
								positiveSideList.Add(keepPositiveSide);
								polyTriplesList.Add(polyTriples);
								edgePairsList.Add(edgePairs);
								cornerVertsList.Add(cornerVerts);
								firstOuterVertsList.Add(firstOuterVerts);
								secondOuterVertsList.Add(secondOuterVerts);
							}
						}
					}
					// A character is recorded only if at least one of its components produced
					// triples, keeping the per-character lists aligned.
					if (componentList.Count > 0)
					{
						characters.Add(csHoldPar);
						componentsPerCharacter.Add(componentList);
						affectedPolysPerCharacter.Add(affectedPolysList);
						positiveSidesPerCharacter.Add(positiveSideList);
						polyTriplesPerCharacter.Add(polyTriplesList);
						edgePairsPerCharacter.Add(edgePairsList);
						cornerVertsPerCharacter.Add(cornerVertsList);
						firstOuterVertsPerCharacter.Add(firstOuterVertsList);
						secondOuterVertsPerCharacter.Add(secondOuterVertsList);
					}
				}
				if (characters.Count > 0)
				{
					// Rendering is blocked while the mesh is rebuilt and unblocked after the try
					// block, whether it succeeded or not.
					this.graphicWindow.renderBlocked = true;
					ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
					if (this.IsSymmetryFlagOn)
					{
						undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
					}
					// The temporary key records the affected polygons before any edit, so a
					// failure in the edit pass can restore them.
					this.undoRedoManager.CreateTemperaryTopologyKey("Turn quad flow", characters, componentsPerCharacter, affectedPolysPerCharacter, undoRedoFlags);
					foreach (object componentsObject in componentsPerCharacter)
					{
						// Smooth-group info is recorded before editing, applied again per
						// component after its rebuild, and cleared once the try block has
						// finished.
						BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)componentsObject);
					}
					try
					{
						// The outer loop walks the parallel per-character lists by the same index
						// m, and the inner loop walks the per-component lists by the same index i.
						for (int m = 0; m < characters.Count; m++)
						{
							CharacterHolder characterHolder = (CharacterHolder)characters[m];
							ArrayList characterComponents = (ArrayList)componentsPerCharacter[m];
							ArrayList characterPositiveSides = (ArrayList)positiveSidesPerCharacter[m];
							ArrayList characterPolyTriples = (ArrayList)polyTriplesPerCharacter[m];
							ArrayList characterEdgePairs = (ArrayList)edgePairsPerCharacter[m];
							ArrayList characterCornerVerts = (ArrayList)cornerVertsPerCharacter[m];
							ArrayList characterFirstOuterVerts = (ArrayList)firstOuterVertsPerCharacter[m];
							ArrayList characterSecondOuterVerts = (ArrayList)secondOuterVertsPerCharacter[m];
							for (int i = 0; i < characterComponents.Count; i++)
							{
								Component editComponent = (Component)characterComponents[i];
								bool positiveSide = (bool)characterPositiveSides[i];
								ArrayList triples = (ArrayList)characterPolyTriples[i];
								ArrayList pairs = (ArrayList)characterEdgePairs[i];
								ArrayList corners = (ArrayList)characterCornerVerts[i];
								ArrayList firstOuters = (ArrayList)characterFirstOuterVerts[i];
								ArrayList secondOuters = (ArrayList)characterSecondOuterVerts[i];
								// When the component's normals were modified before the operation,
								// the vertices around each triple polygon are flagged before the
								// topology changes.
								if (editComponent.normalsModifiedBeforeOperation)
								{
									for (int n = 0; n < triples.Count; n++)
									{
										Polygon[] triple = (Polygon[])triples[n];
										foreach (Polygon poly in triple)
										{
											BasePolygon.SetSurroundingVerticesNormalModifyFlags(poly);
										}
									}
								}
								int numPolys = 0;
								int numEdges = 0;
								int numVertsPerFace = 0;
								// Reserves one polygon, five edges and six face-vertex slots per
								// triple; for 3 triples that is 3, 15 and 18.
								for (int n = 0; n < triples.Count; n++)
								{
									numPolys++;
									numEdges += 5;
									numVertsPerFace += 6;
								}
								editComponent.AllocateNewGeometryInMemory(numPolys, numEdges, numVertsPerFace);
								ArrayList movedVertices = new ArrayList();
								for (int n = 0; n < triples.Count; n++)
								{
									Polygon[] triple = (Polygon[])triples[n];
									Edge[] pair = (Edge[])pairs[n];
									Vertex corner = (Vertex)corners[n];
									Vertex firstOuter = (Vertex)firstOuters[n];
									Vertex secondOuter = (Vertex)secondOuters[n];
									// One outer vertex is missing: the shared edge on that side is
									// removed, merging its two polygons. A missing first outer
									// removes the previous edge and keeps the next one.
									if (firstOuter == null || secondOuter == null)
									{
										// Vertices of all three polygons are gathered before the
										// edit, without duplicates, so they can be relaxed
										// afterwards.
										ArrayList touchedVertices = new ArrayList();
										foreach (Vertex v in BasePolygon.GetVertexArray(triple[0]))
										{
											touchedVertices.Add(v);
										}
										foreach (Vertex v in BasePolygon.GetVertexArray(triple[1]))
										{
											if (!touchedVertices.Contains(v))
											{
												touchedVertices.Add(v);
											}
										}
										foreach (Vertex v in BasePolygon.GetVertexArray(triple[2]))
										{
											if (!touchedVertices.Contains(v))
											{
												touchedVertices.Add(v);
											}
										}
										Edge removedEdge = null;
										Edge keptEdge = null;
										if (firstOuter == null)
										{
											removedEdge = pair[0];
											keptEdge = pair[1];
										}
										else if (secondOuter == null)
										{
											removedEdge = pair[1];
											keptEdge = pair[0];
										}
										if (removedEdge != null && keptEdge != null)
										{
											ArrayList resultListA;
											ArrayList resultListB;
											bool resultFlag;
											Polygon mergedPoly;
											Util.RemoveClosedEdge(editComponent, removedEdge, false, out resultListA, out resultListB, out resultFlag, out mergedPoly);
											// The middle polygon's edge count is read after the
											// merge; only when it has more than three edges are
											// the far ends of the removed and kept edges, the ends
											// away from the corner, joined by a new edge.
											if (editComponent.ar_PolyEdgeInfos[triple[1].polyIndexInArray].numEdges_XXX > 3)
											{
												Vertex firstEnd = (BaseEdge.GetVertA(removedEdge) != corner) ? ((Vertex)BaseEdge.GetVertA(removedEdge)) : ((Vertex)BaseEdge.GetVertB(removedEdge));
												Vertex secondEnd = (BaseEdge.GetVertA(keptEdge) != corner) ? ((Vertex)BaseEdge.GetVertA(keptEdge)) : ((Vertex)BaseEdge.GetVertB(keptEdge));
												Edge newEdge;
												Util.CreateAnEdgeBtwTwoVertices(editComponent, mergedPoly, firstEnd, secondEnd, out newEdge);
											}
											if (relax)
											{
												Util.RelaxVertices(editComponent, touchedVertices, false);
											}
											foreach (Vertex v in touchedVertices)
											{
												movedVertices.Add(v);
											}
										}
									}
									else
									{
										// Both outer vertices exist: a vertex of the middle
										// polygon lying on neither shared edge is chosen as the
										// far end of a new cut from the corner.
										Vertex midVertex = null;
										BaseVertex[] middleVerts = BasePolygon.GetVertexArray(triple[1]);
										for (int start = 0; start < middleVerts.Length; start++)
										{
											if (middleVerts[start] == corner)
											{
												ArrayList freeVerts = new ArrayList();
												// Walks the middle polygon's vertices starting at
												// the corner and picks the middle entry of the free
												// ones; 2 free vertices give index (int)(2 / 2f) =
												// 1, and 3 give index 1.
												for (int offset = 0; offset < middleVerts.Length; offset++)
												{
													Vertex candidate = (Vertex)middleVerts[(start + offset) % middleVerts.Length];
													if (candidate != BaseEdge.GetVertA(pair[0]) && candidate != BaseEdge.GetVertB(pair[0]) && candidate != BaseEdge.GetVertA(pair[1]) && candidate != BaseEdge.GetVertB(pair[1]))
													{
														freeVerts.Add(candidate);
													}
												}
												if (freeVerts.Count <= 0)
												{
													break;
												}
												midVertex = (Vertex)freeVerts[(int)((float)freeVerts.Count / 2f)];
												break;
											}
										}
										// If the middle polygon has no free vertex, a new vertex
										// is inserted at the midpoint of its first edge that is
										// not one of the shared edges.
										if (midVertex == null)
										{
											foreach (Edge sideEdge in BasePolygon.GetEdgeArray(triple[1]))
											{
												if (sideEdge != pair[0] && sideEdge != pair[1])
												{
													Util.InsertOneVertexOnAnEdge(editComponent, sideEdge, 0.5f, false, out midVertex);
													break;
												}
											}
										}
										if (midVertex != null)
										{
											Vertex firstEnd = (BaseEdge.GetVertA(pair[0]) != corner) ? ((Vertex)BaseEdge.GetVertA(pair[0])) : ((Vertex)BaseEdge.GetVertB(pair[0]));
											Vertex secondEnd = (BaseEdge.GetVertA(pair[1]) != corner) ? ((Vertex)BaseEdge.GetVertA(pair[1])) : ((Vertex)BaseEdge.GetVertB(pair[1]));
											ArrayList touchedVertices = new ArrayList();
											ArrayList resultListA;
											ArrayList resultListB;
											bool resultFlag;
											foreach (Vertex v in BasePolygon.GetVertexArray(triple[0]))
											{
												touchedVertices.Add(v);
											}
											// The middle polygon's vertices are read again because
											// inserting a vertex above can change them.
											middleVerts = BasePolygon.GetVertexArray(triple[1]);
											foreach (Vertex v in middleVerts)
											{
												if (!touchedVertices.Contains(v))
												{
													touchedVertices.Add(v);
												}
											}
											foreach (Vertex v in BasePolygon.GetVertexArray(triple[2]))
											{
												if (!touchedVertices.Contains(v))
												{
													touchedVertices.Add(v);
												}
											}
											// Removing both shared edges merges the three
											// polygons. The cut from the corner to the chosen
											// vertex is made in mergedPolyB, the polygon returned
											// by the second removal.
											Util.RemoveClosedEdge(editComponent, pair[0], false, out resultListA, out resultListB, out resultFlag, out Polygon mergedPolyA);
											Util.RemoveClosedEdge(editComponent, pair[1], false, out resultListA, out resultListB, out resultFlag, out Polygon mergedPolyB);
											Util.CreateAnEdgeBtwTwoVertices(editComponent, mergedPolyB, corner, midVertex, false, out Edge splitEdge, out Edge otherEdge, out Vertex splitVertex, out Polygon newPoly, out Polygon sidePolyA, out Polygon sidePolyB);
											Polygon firstSide;
											Polygon secondSide;
											// The side polygon that contains the first outer
											// vertex is treated as the first side, so each outer
											// vertex is joined to the side it belongs to.
											if (BaseVertex.Contains(firstOuter, BasePolygon.GetVertexArray(sidePolyA)))
											{
												firstSide = sidePolyA;
												secondSide = sidePolyB;
											}
											else
											{
												firstSide = sidePolyB;
												secondSide = sidePolyA;
											}
											float amount;
											// Both branches split the cut edge at its midpoint.
											if (BaseEdge.GetVertA(splitEdge) == corner)
											{
												amount = 0.5f;
											}
											else
											{
												amount = 0.5f;
											}
											Vertex centerVertex;
											// The new center vertex on the cut is joined to each
											// outer vertex inside its own side polygon, which
											// produces the turned flow.
											Util.InsertOneVertexOnAnEdge(editComponent, splitEdge, amount, false, out centerVertex);
											Edge firstNewEdge;
											Util.CreateAnEdgeBtwTwoVertices(editComponent, firstSide, centerVertex, firstOuter, out firstNewEdge);
											Edge secondNewEdge;
											Util.CreateAnEdgeBtwTwoVertices(editComponent, secondSide, centerVertex, secondOuter, out secondNewEdge);
											touchedVertices.Add(centerVertex);
											BaseEdge[] firstEndEdges = BaseVertex.GetEdgeArray(firstEnd);
											// When a far end is left with exactly two edges and
											// the first of them is interior, that edge is removed.
											// The far end is then dropped from the touched list so
											// it is not relaxed or snapped.
											if (firstEndEdges.Length == 2 && BaseEdge.GetPolyA(firstEndEdges[0]) != null && BaseEdge.GetPolyB(firstEndEdges[0]) != null)
											{
												Util.RemoveClosedEdge(editComponent, (Edge)firstEndEdges[0], false, out resultListA, out resultListB, out resultFlag);
												touchedVertices.Remove(firstEnd);
											}
											BaseEdge[] secondEndEdges = BaseVertex.GetEdgeArray(secondEnd);
											if (secondEndEdges.Length == 2 && BaseEdge.GetPolyA(secondEndEdges[0]) != null && BaseEdge.GetPolyB(secondEndEdges[0]) != null)
											{
												Util.RemoveClosedEdge(editComponent, (Edge)secondEndEdges[0], false, out resultListA, out resultListB, out resultFlag);
												touchedVertices.Remove(secondEnd);
											}
											if (relax)
											{
												Util.RelaxVertices(editComponent, touchedVertices, false);
											}
											foreach (Vertex v in touchedVertices)
											{
												movedVertices.Add(v);
											}
										}
									}
								}
								// With a retopology reference present, normals of the moved
								// vertices are updated first because the snap ray follows each
								// vertex's averaged normal.
								if (this.sceneExplorerControl.HasRetopoReferenceObject && movedVertices.Count > 0)
								{
									editComponent.UpdateNormals(movedVertices, false);
									foreach (Vertex v in movedVertices)
									{
										SlimDX.Vector3 averageNormal = Vertex.GetAverageNormal(v, false);
										// The ray start and direction are moved into world space
										// with the component's combined transform; a hit point is
										// brought back into local space with the inverse
										// transform.
										SlimDX.Vector3 rayStartPoint = SlimDX.Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, editComponent.frame.CombinedTransformationMatrix);
										SlimDX.Vector3 rayDirection = SlimDX.Vector3.TransformNormal(averageNormal, editComponent.frame.CombinedTransformationMatrix);
										Polygon hitPolygon;
										SlimDX.Vector3 hitPoint;
										this.sceneExplorerControl.GetNonScreenIntersectPoint(rayStartPoint, rayDirection, out hitPolygon, out hitPoint);
										// A vertex whose ray misses keeps its relaxed position.
										if (hitPolygon != null)
										{
											v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = SlimDX.Vector3.TransformCoordinate(hitPoint, SlimDX.Matrix.Invert(editComponent.frame.CombinedTransformationMatrix));
										}
									}
								}
								// The mirrored side is rebuilt from the side chosen during the
								// scan, so discarded triples on the other side are overwritten by
								// the mirror.
								if (this.IsSymmetryFlagOn && editComponent.symmetryAxis > -1)
								{
									Util.RebuildSymmetrySide(editComponent, positiveSide);
								}
								editComponent.UpdateMesh();
								editComponent.selected = false;
								// Smooth-group info recorded before the edit is reapplied to the
								// rebuilt mesh, passing the current symmetry setting.
								BaseComponent.ApplyVertexSmoothGroupInfoRecord(editComponent, this.IsSymmetryFlagOn);
								// A component with a subdivision is subdivided again at its own
								// level so the subdivided mesh follows the edited base mesh.
								if (editComponent.subdivisionComponent != null)
								{
									Component.SubDivideComponent(editComponent, editComponent.subdivisionLevel);
								}
							}
							// Profile data is recomputed once per character, after all of its
							// components are rebuilt.
							characterHolder.ComputeProfileData();
						}
						// Reached only when every character was rebuilt without an exception; the
						// temporary key becomes a real undo step.
						this.undoRedoManager.ConfirmTemperaryKey();
						this.undoRedoManager.RemoveRedundantData();
					}
					catch (Exception ex)
					{
						// The exception text is shown only when static debugging is on; in every
						// case the mesh is restored from the temporary key.
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
						this.undoRedoManager.RecoverFromTemperaryKey();
					}
					// The smooth-group records are cleared on both the success and the failure
					// path.
					foreach (object componentsObject in componentsPerCharacter)
					{
						BaseComponent.ClearVertexSmoothGroupInfoRecord((ArrayList)componentsObject);
					}
					this.graphicWindow.renderBlocked = false;
					// Selection is marked as changed and all views redraw, since components were
					// deselected during the edit.
					this.changeFlags.selectionChanged = true;
					this.graphicWindow.UpdateAllViews();
				}
			}
			// Restores the cursor saved before the scan.
			this.mainForm.Cursor = cursor;
		}
	}
}
