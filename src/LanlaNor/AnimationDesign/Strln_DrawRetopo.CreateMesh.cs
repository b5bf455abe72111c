/*
 * Builds polygons from stroke-drawn point loops, inside a temporary undo record. The polygons go
 * onto one of three targets: a mesh that one of the points snaps to, the only enabled
 * non-subdivided component among the selected editable meshes, or a newly created empty mesh
 * character. CreateMesh picks that component, sets it up for symmetry if it is new, and creates
 * one polygon per PolyHolder, writing each resulting vertex back into FinalPoint.vertexGenerated.
 * It then welds, unifies facing, can optimize, projects vertices onto the retopology reference,
 * relaxes patches, rebuilds the mirrored side and smooths new edges.
 * AbstractGraphicWindow.IsSideProcessThreadCancelled is polled throughout. On cancel or exception
 * the temporary key is recovered at once on the main thread; on any other thread it is parked in
 * multiplePatchesProcessRecoverKey.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		#region STROKE LINE DRAWING RETOPOLOGY
		/// <summary>
		/// INFO: class handling mesh Retopolgy drawing
		/// </summary>
		public partial class Strln_DrawRetopo  : StrLn_BuiltInTool
		{
			/// <summary>
			/// Returns the component that received the polygons. resultPolys receives the created
			/// polygons (possibly optimized), or an empty list after a cancel or exception.
			/// polyHolders is reordered in place, and FinalPoint objects in finalPts, polyHolders
			/// and autoWeldFinalPts have vertexGenerated rewritten, so callers see which vertex
			/// each point became.
			/// </summary>
			private Component CreateMesh(ArrayList polyHolders, ArrayList finalPts, bool isNormalCreation, bool use3DLineIntersectChecking, bool forceSymmetryIfNewObjCreated, ArrayList linesToRemove, bool useCameraPtOnRetopo, bool useCameraProjOnRetopo, ArrayList autoWeldFinalPts, ReferenceFloat refWeldThreshold, ReferenceVector3 refProjDir, bool canConfirmKey, bool canDoUnifyPolygonFacing, bool polyOptimizationBlocked, ArrayList vertsLoopToRelax, ArrayList ar_PatchInnerVerts, out ArrayList resultPolys)
			{
				// Random material assignment near the end needs both RandomAssign on the draw-mesh
				// control and the draw-mesh tool being active.
				bool useVCol = modelDesigner.streamLineEngine.drawMeshControl.RandomAssign && modelDesigner.streamLineEngine.IsDrawMeshToolActivated;

				// Assigned before any other work, so the out parameter holds an empty list on
				// every path that does not reach the polygon stage.
				resultPolys = new ArrayList();

				// createdMeshPolys holds only the polygons made by this call; each polygon still
				// contained in the component after creation is appended to it.
				this.createdMeshPolys.Clear();

				// The caller's cursor is kept here and put back just before the return, after the
				// wait cursor has been shown for the whole operation.
				System.Windows.Forms.Cursor gdaCursor = modelDesigner.mainForm.Cursor;

				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				Component component_createdOrAdded = null;

				bool existingMeshIsChosenAsPartOfNewMesh = false;

				// Inside a multi-patch bundle, once an earlier call has created a character, every
				// later call adds to that character's first component instead of searching.
				if (this.patchBundle != null && patchBundle.createdCharacter != null)
				{
					component_createdOrAdded = (Component)patchBundle.createdCharacter.components[0];
				}
				else
				{
					//note: searching starts

					foreach (FinalPoint finalPt in finalPts)
					{
						// Only the first final point snapped to a live vertex qualifies. Its
						// component must belong to a character that is not disposed, is listed in
						// meshSplineCharacters and is selected for animation design. A match sets
						// existingMeshIsChosenAsPartOfNewMesh, which later skips the
						// winding-reversal check.
						if (finalPt.vertexSnap != null && BaseVertex.ContainedInComponent(finalPt.vertexSnap) &&
							finalPt.vertexSnap.component != null && finalPt.vertexSnap.component.characterHolder != null &&
							!finalPt.vertexSnap.component.characterHolder.disposed && 
							this.modelDesigner.meshSplineCharacters.Contains(finalPt.vertexSnap.component.characterHolder) &&
							finalPt.vertexSnap.component.characterHolder.character != null
							&& finalPt.vertexSnap.component.characterHolder.character.isSelectedForAnimationDesign
							)
						{
							component_createdOrAdded = (Component)finalPt.vertexSnap.component;
							existingMeshIsChosenAsPartOfNewMesh = true;
							break;
						}
					}
					//note: searching ends

					if (component_createdOrAdded == null)
					{
						// Fallback: every enabled, non-subdivided component of every selected
						// editable mesh character is gathered.
						ArrayList list_materializedMeshChars = new ArrayList();

						foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
						{
							foreach (Component comp in charHolder.components)
							{
								if (!comp.Disabled && !comp.Subdivided)
								{
									list_materializedMeshChars.Add(comp);
								}
							}
						}

						// Exactly one candidate is needed; with zero or with two or more the
						// target stays null, and a new character is created below.
						if (list_materializedMeshChars.Count == 1)
						{
							component_createdOrAdded = list_materializedMeshChars[0] as Component;
						}
					}
				}

				object undoRedoRecord = null;

				// A mesh-creation record is opened whenever the bundle has not already produced a
				// character. For an existing mesh this record is replaced below by a
				// polygon-create key.
				if (patchBundle == null || patchBundle.createdCharacter == null)
				{
					undoRedoRecord = undoRedoManager.CreateTemporaryMeshCreationRecord("Create mesh", linesToRemove != null && linesToRemove.Count == 0);
				}

				{
					bool isSymmetricalMeshCreated = false;

					// No target was found, so a new empty mesh character becomes current and its
					// first component is the target. isSymmetricalMeshCreated marks a new (or
					// bundle-created) component; that flag gates symmetry setup and selects which
					// undo key is opened.
					if (component_createdOrAdded == null)
					{
						CharacterHolder newCharacter = CharacterHolder.CreateEmptyMeshCharacter(modelDesigner, true);

						if (patchBundle != null)
						{
							// Storing the character in the bundle makes the next call of the same
							// bundle take the reuse branch at the top.
							patchBundle.createdCharacter = newCharacter;
						}

						modelDesigner.CharacterCurrent = newCharacter;

						component_createdOrAdded = (Component)newCharacter.components[0];

						isSymmetricalMeshCreated = true;

						// Hierarchy-group selections are cleared only when a new character is
						// created.
						modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
					}
					else if (patchBundle != null && patchBundle.createdCharacter != null)
					{
						isSymmetricalMeshCreated = true;
					}

					// Symmetry is configured only for new or bundle-created components; an
					// existing mesh keeps its own symmetryAxis and symmetryWeld.
					if (modelDesigner.IsSymmetryFlagOn && isSymmetricalMeshCreated)
					{
						int background_axis = modelDesigner.mainForm.GetShortcutSymmetryAxis(); // 0:x-axis, 1:y-axis, 2:z-axis

						bool isSymmetryProcessValid = false;

						// With forceSymmetryIfNewObjCreated the axis and weld are set
						// unconditionally. Otherwise the drawing must show evidence of the centre
						// plane, and if none is found the component's symmetry settings are left
						// as they were.
						if (forceSymmetryIfNewObjCreated)
						{
							component_createdOrAdded.symmetryAxis = background_axis;
							component_createdOrAdded.symmetryWeld = true;

							isSymmetryProcessValid = true;
						}
						else
						{
							// First evidence: any final point flagged isSymmetryCenter.
							foreach (FinalPoint finalPt in finalPts)
							{
								if (finalPt.isSymmetryCenter)
								{
									component_createdOrAdded.symmetryAxis = background_axis;
									component_createdOrAdded.symmetryWeld = true;

									isSymmetryProcessValid = true;

									break;
								}
							}

							if (!isSymmetryProcessValid)
							{
								// Second evidence: a polygon point that is a symmetry centre, or
								// that connects to a line whose curve symmetry axis equals the
								// shortcut axis. The first hit sets the axis and ends both loops.
								foreach (PolyHolder polyHolder in polyHolders)
								{
									foreach (FinalPoint finalPt in polyHolder.polyPts)
									{
										bool isValidFinalPoint = false;

										if (finalPt.isSymmetryCenter)
										{
											isValidFinalPoint = true;
										}
										else if (finalPt.connectPts != null)
										{
											foreach (ConnectPoint connectPt in finalPt.connectPts)
											{
												if (connectPt.line != null && connectPt.line.chCurve.symmetryAxis_SSS == background_axis)
												{
													isValidFinalPoint = true;

													break;
												}
											}
										}

										if (isValidFinalPoint)
										{
											isSymmetryProcessValid = true;

											component_createdOrAdded.symmetryAxis = background_axis;
											component_createdOrAdded.symmetryWeld = true;

											isSymmetryProcessValid = true;

											break;
										}
									}

									if (isSymmetryProcessValid)
									{
										break;
									}
								}
							}
						}
					}

					// Existing mesh: a polygon-create key is opened that records this component
					// and its character, with one empty joint-record list.
					if (!isSymmetricalMeshCreated)
					{
						ArrayList list_componentCompatibles = new ArrayList();
						ArrayList list_listComponentComptible = new ArrayList();

						list_componentCompatibles.Add(component_createdOrAdded.characterHolder);
						list_listComponentComptible.Add(new ArrayList() { component_createdOrAdded });

						ArrayList jointRecordsForMeshCreation = new ArrayList();

						jointRecordsForMeshCreation.Add(new ArrayList() { new ArrayList() });

						ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();

						// When symmetry is active on the component, the flag that suppresses
						// clearing of vertex symmetry info is set for this key.
						if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1)
						{
							undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
						}

						undoRedoRecord = modelDesigner.undoRedoManager.CreateTemperaryPolygonCreateKey_FromDrawMesh("Create polygon", list_componentCompatibles, list_listComponentComptible, jointRecordsForMeshCreation, undoRedoFlags);

					}

					// A handle to the manager's current temporary record is kept on the tool; the
					// catch block resets it to null.
					this.multiplePatchesProcessRecoverKey2 = modelDesigner.undoRedoManager.temperaryRecordInternal;

					try
					{

						// Smoothing-group info is recorded before any vertex changes. It is
						// applied after UpdateMesh and cleared after the try/catch.
						BaseComponent.RecordVertexSmoothGroupInfoRecord(component_createdOrAdded);

						// With normals already modified, each snapped vertex's record is flagged
						// smoothGroupModified before polygon creation can alter that vertex.
						if (component_createdOrAdded.normalsModifiedBeforeOperation)
						{
							//mark the vertex info record for mesh operation before vertex is modified
							foreach (FinalPoint finalPt in finalPts)
							{
								if (finalPt.vertexSnap != null && BaseVertex.ContainedInComponent(finalPt.vertexSnap) &&
									finalPt.vertexSnap.vertexSmoothGroupInfoRecord != null)
								{
									finalPt.vertexSnap.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
								}
							}
						}

						ReferenceBoolean refBool_positiveSide = null;

						int symmetryAxis = -1;
						// Chooses the side used for symmetric generation from the drawn points in
						// component space. Points with a negative coordinate on the axis add to
						// sum_pos; zero or positive ones add to sum_neg. Example on X with points
						// -2, -1 and 0.5: sum_pos = -3 and sum_neg = 0.5, and |0.5| < |-3| makes
						// positiveSide false. A tie or no points leaves it true.
						if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1)
						{
							symmetryAxis = component_createdOrAdded.symmetryAxis;

							//normal direction(positive or negative) for symmetrical polygon generation
							refBool_positiveSide = new ReferenceBoolean(true);

							float sum_pos = 0;
							float sum_neg = 0;

							foreach (PolyHolder polyHolder in polyHolders)
							{
								foreach (FinalPoint finalPt in polyHolder.polyPts)
								{
									// refVPos, when present, overrides the point's own vPos; the
									// same choice is made when raw positions become polygon
									// constituents.
									Vector3 vPos = (finalPt.refVPos != null) ? finalPt.refVPos.v : finalPt.vPos;

									//transform in component space
									vPos = Vector3.TransformCoordinate(vPos, Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix));

									if (component_createdOrAdded.symmetryAxis == 0)
									{
										if (vPos.X < 0)
										{
											sum_pos += vPos.X;
										}
										else
										{
											sum_neg += vPos.X;
										}
									}
									else if (component_createdOrAdded.symmetryAxis == 1)
									{
										if (vPos.Y < 0)
										{
											sum_pos += vPos.Y;
										}
										else
										{
											sum_neg += vPos.Y;
										}
									}
									else
									{
										if (vPos.Z < 0)
										{
											sum_pos += vPos.Z;
										}
										else
										{
											sum_neg += vPos.Z;
										}
									}
								}
							}

							if (Math.Abs(sum_neg) < Math.Abs(sum_pos))
							{
								refBool_positiveSide.b = false;
							}
						}

						// The chosen side is stored on the component only when symmetry applies;
						// otherwise normalsModifiedOnPositiveSide is left untouched.
						if (refBool_positiveSide != null)
						{
							component_createdOrAdded.normalsModifiedOnPositiveSide = refBool_positiveSide.b;
						}

						//resize arrays
						int tmp_numVerts = 0;

						// Arrays are grown by the total point count across holders, used for both
						// vertices and edges (an n-point loop has n edges), and by one polygon per
						// holder. Snapped or shared points make this an upper bound.
						foreach (PolyHolder polyHolder in polyHolders)
						{
							tmp_numVerts += polyHolder.polyPts.Count;
						}

						component_createdOrAdded.ExpandVertexArray(tmp_numVerts);
						component_createdOrAdded.ExpandEdgeArray(tmp_numVerts);
						component_createdOrAdded.ExpandPolyArray(polyHolders.Count);

						{
							// Holders are regrouped into attaching, then conforming, then plain
							// creation, keeping their relative order within each group.
							// polyHolders is refilled in that order, so the caller's list changes
							// too. The order matters because vertices created by earlier holders
							// are reused by later ones through shared FinalPoints, and only the
							// last holder gets the final-polygon flag.
							ArrayList list_polyHoldersForMeshCreation = new ArrayList();
							ArrayList list_polyHoldersForAttaching = new ArrayList();
							ArrayList list_polyHoldersForConforming = new ArrayList();

							foreach (PolyHolder polyHolder in polyHolders)
							{
								if (polyHolder.attachingToExistingMesh)
								{
									list_polyHoldersForAttaching.Add(polyHolder);
								}
								else if (polyHolder.conformedToReferenceMesh)
								{
									list_polyHoldersForConforming.Add(polyHolder);
								}
								else
								{
									list_polyHoldersForMeshCreation.Add(polyHolder);
								}
							}

							polyHolders.Clear();

							foreach (PolyHolder polyHolder in list_polyHoldersForAttaching)
							{
								polyHolders.Add(polyHolder);
							}

							foreach (PolyHolder polyHolder in list_polyHoldersForConforming)
							{
								polyHolders.Add(polyHolder);
							}

							foreach (PolyHolder polyHolder in list_polyHoldersForMeshCreation)
							{
								polyHolders.Add(polyHolder);
							}
						}

						// aredToBeWelded collects the auto-weld vertices reported for each
						// polygon; later only these are projected onto the reference object.
						ArrayList list_newPolys = new ArrayList();
						ArrayList aredToBeWelded = new ArrayList();

						for (int polyHolderIndex = 0; polyHolderIndex < polyHolders.Count; polyHolderIndex++)
						{
							// A cancel stops creation midway; polygons already made stay in the
							// component until the temporary key is recovered.
							if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
							{
								break;
							}

							PolyHolder polyHolder = (PolyHolder)polyHolders[polyHolderIndex];

							//skip repeated snaps to the same vertex
							ArrayList list_uniquePolyPts = new ArrayList();
							ArrayList list_snappedVerts = new ArrayList();

							foreach (FinalPoint finalPt in polyHolder.polyPts)
							{
								if (finalPt.vertexSnap == null || !BaseVertex.ContainedInComponent(finalPt.vertexSnap) || !list_snappedVerts.Contains(finalPt.vertexSnap))
								{
									list_uniquePolyPts.Add(finalPt);
								}

								if (finalPt.vertexSnap != null && BaseVertex.ContainedInComponent(finalPt.vertexSnap))
								{
									list_snappedVerts.Add(finalPt.vertexSnap);
								}
							}

							ArrayList list_polyConstituents = new ArrayList();
							ArrayList list_openEdges = new ArrayList();

							// Each point becomes a constituent in priority order: the vertex an
							// earlier polygon generated for it, then its snapped vertex if that is
							// an open vertex of the target component, then a raw Vector3 position.
							// The list therefore mixes Vertex and Vector3 entries.
							foreach (FinalPoint finalPt in list_uniquePolyPts)
							{
								if (finalPt.vertexGenerated != null)
								{
									list_polyConstituents.Add(finalPt.vertexGenerated);
								}
								else if (finalPt.vertexSnap != null && BaseVertex.ContainedInComponent(finalPt.vertexSnap) &&
									(object)finalPt.vertexSnap.component == (object)component_createdOrAdded && Vertex.IsOpenVertex(finalPt.vertexSnap))
								{
									list_polyConstituents.Add(finalPt.vertexSnap);
								}
								else
								{
									list_polyConstituents.Add((finalPt.refVPos != null) ? finalPt.refVPos.v : finalPt.vPos);
								}
							}

							// list_openEdges runs parallel to the constituents: entry i is an edge
							// joining constituent i to i+1 (the last wraps to the first) that
							// lacks a polygon on one side. It is null when no such edge exists or
							// either end is a raw position.
							for (int i = 0; i < list_polyConstituents.Count; i++)
							{
								Vertex vertA = list_polyConstituents[i] as Vertex;
								Vertex vertB = list_polyConstituents[(i + 1) % list_polyConstituents.Count] as Vertex;

								Edge openEdge = null;

								if (vertA != null && vertB != null)
								{
									foreach (Edge edge in BaseVertex.GetEdgeArray(vertA))
									{
										if (((object)BaseEdge.GetVertA(edge) == (object)vertB || (object)BaseEdge.GetVertB(edge) == (object)vertB) &&
											(BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null))
										{
											openEdge = edge;
											break;
										}
									}
								}

								list_openEdges.Add(openEdge);
							}

							// The final-polygon flag is true only for the last holder.
							// reverseNormal reports whether the polygon's vertex order runs
							// against the points, and list_autoWeldVerts returns vertices to be
							// welded.
							Polygon newPoly = modelDesigner.polygonCreateOp.CreatePolygonFromSelectedVertices(component_createdOrAdded, list_polyConstituents, list_openEdges, false, false, polyHolderIndex == polyHolders.Count - 1, false, false, false, out bool reverseNormal, out var list_autoWeldVerts);

							if (newPoly != null && BasePolygon.ContainedInComponent(newPoly))
							{
								createdMeshPolys.Add(newPoly);

								foreach (Vertex v in list_autoWeldVerts)
								{
									aredToBeWelded.Add(v);
								}

								BaseVertex[] ar_vertsInPoly = BasePolygon.GetVertexArray(newPoly);

								// Reversal keeps the first vertex and reverses the rest, so [v0,
								// v1, v2, v3] becomes [v0, v3, v2, v1], matching point i to vertex
								// i again.
								if (reverseNormal)
								{
									BaseVertex[] ar_tmp = new BaseVertex[ar_vertsInPoly.Length];

									ar_tmp[0] = ar_vertsInPoly[0];

									int counter = 0;

									for (int i = ar_tmp.Length - 1; i > 0; i--)
									{
										counter++;
										ar_tmp[counter] = ar_vertsInPoly[i];
									}

									ar_vertsInPoly = ar_tmp;
								}

								// Write-back happens only when the polygon has one vertex per
								// unique point. If the counts differ, the points keep their
								// previous vertexGenerated.
								if (ar_vertsInPoly.Length == list_uniquePolyPts.Count)
								{
									for (int i = 0; i < list_uniquePolyPts.Count; i++)
									{
										FinalPoint fp = (FinalPoint)list_uniquePolyPts[i];

										fp.vertexGenerated = (Vertex)ar_vertsInPoly[i];
									}
								}

								list_newPolys.Add(newPoly);
							}
						}

						// vertsForWholeSmoothing gathers generated vertices on the symmetry
						// centre. Membership comes from the point's own symmetryAxis matching the
						// component's, or from a connected line whose curve axis matches. These
						// vertices get their axis coordinate zeroed and their projection direction
						// kept in the plane.
						ArrayList vertsForWholeSmoothing = new ArrayList();

						if (symmetryAxis > -1 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							foreach (PolyHolder polyHolder in polyHolders)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}

								foreach (FinalPoint finalPt in polyHolder.polyPts)
								{
									if (finalPt.vertexGenerated != null)
									{
										bool isOnSymmetryCenter = false;

										if (finalPt.symmetryAxis > -1 && finalPt.symmetryAxis == component_createdOrAdded.symmetryAxis)
										{
											isOnSymmetryCenter = true;
										}
										else if (finalPt.connectPts != null)
										{
											foreach (ConnectPoint connectPt in finalPt.connectPts)
											{
												if (connectPt.line != null && connectPt.line.chCurve.symmetryAxis_SSS == symmetryAxis)
												{
													isOnSymmetryCenter = true;

													break;
												}
											}
										}

										if (isOnSymmetryCenter && !vertsForWholeSmoothing.Contains(finalPt.vertexGenerated))
										{
											vertsForWholeSmoothing.Add(finalPt.vertexGenerated);
										}
									}
								}
							}

							// Centre vertices are snapped onto the plane in component space and
							// marked as symmetry centre, not none.
							if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null)
							{
								foreach (Vertex vert in vertsForWholeSmoothing)
								{
									if (BaseVertex.ContainedInComponent(vert))
									{
										switch (symmetryAxis)
										{
											case 0:
												component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X = 0;
												break;
											case 1:
												component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y = 0;
												break;
											case 2:
												component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z = 0;
												break;
										}

										component_createdOrAdded.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone = false;
										component_createdOrAdded.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter = true;
									}
								}
							}
						}

						// Everything below runs only if at least one polygon was made and no
						// cancel occurred.
						if (list_newPolys.Count > 0 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							foreach (FinalPoint finalPt in finalPts)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}

								// Merges a generated vertex into the distinct vertex its point was
								// snapped to, when both are live in the target component. This
								// covers snaps that were not used directly, such as vertices that
								// were not open.
								if (finalPt.vertexGenerated != null && finalPt.vertexSnap != null && BaseVertex.ContainedInComponent(finalPt.vertexSnap) &&
									(object)finalPt.vertexGenerated != (object)finalPt.vertexSnap &&
									(object)finalPt.vertexGenerated.component == (object)finalPt.vertexSnap.component &&
									(object)finalPt.vertexSnap.component == (object)component_createdOrAdded &&
									BaseVertex.ContainedInComponent(finalPt.vertexGenerated) && BaseVertex.ContainedInComponent(finalPt.vertexSnap))
								{
									ModelUtil.Weld2Vertices(finalPt.vertexGenerated, finalPt.vertexSnap, false, false, false, true, false, (ReferenceVector3)null);
								}
							}

							// Subobject arrays are tidied after welding, and polygons removed by
							// the welds are filtered out before facing is unified.
							component_createdOrAdded.TidyUpSubobjectArrays();

							ArrayList list_validPolys = new ArrayList();

							foreach (Polygon poly in list_newPolys)
							{
								if (BasePolygon.ContainedInComponent(poly))
								{
									list_validPolys.Add(poly);
								}
							}

							list_newPolys = list_validPolys;

							// Facing is unified across the new polygons. All of them are flipped
							// when the winding check reports reversal, but only when the target
							// was not chosen by snapping onto an existing mesh.
							if (canDoUnifyPolygonFacing)
							{
								Util.UnifyPolygonFacing(component_createdOrAdded, list_newPolys);

								if (!existingMeshIsChosenAsPartOfNewMesh && CheckIfPolygonWindingReversed(component_createdOrAdded, list_newPolys))
								{
									Util.FlipPolygons(component_createdOrAdded, list_newPolys);
								}
							}

							// Optimization can replace polygons, so resultPolys comes from
							// OptimizePolygons unless polyOptimizationBlocked is set.
							if (polyOptimizationBlocked)
							{
								resultPolys = list_newPolys;
							}
							else
							{
								resultPolys = Util.OptimizePolygons(component_createdOrAdded, list_newPolys, out bool optimized);
							}

							component_createdOrAdded.TidyUpSubobjectArrays();

							ArrayList list_newEdges = new ArrayList();
							ArrayList list_newVerts = new ArrayList();

							// Two-pass deduplication using generalFlag: the first pass flags every
							// edge and vertex of the result polygons, and the second collects each
							// one once while clearing its flag. An edge shared by two polygons is
							// listed once, and no flag stays set.
							foreach (Polygon poly in resultPolys)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}

								if (BasePolygon.ContainedInComponent(poly))
								{
									foreach (BaseEdge edgeBase in BasePolygon.GetEdgeArray(poly))
									{
										((Edge)edgeBase).generalFlag = true;
									}

									foreach (BaseVertex vertBase in BasePolygon.GetVertexArray(poly))
									{
										((Vertex)vertBase).generalFlag = true;
									}
								}
							}

							foreach (Polygon poly in resultPolys)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}

								if (BasePolygon.ContainedInComponent(poly))
								{
									foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
									{
										if (edge.generalFlag)
										{
											edge.generalFlag = false;
											list_newEdges.Add(edge);
										}
									}

									foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
									{
										if (vert.generalFlag)
										{
											vert.generalFlag = false;
											list_newVerts.Add(vert);
										}
									}
								}
							}

							// The static draw-mesh weld threshold is the default; a
							// caller-supplied refWeldThreshold overrides it.
							float weldThreshold = AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold;

							if (refWeldThreshold != null)
							{
								weldThreshold = refWeldThreshold.f;
							}

							// Since && binds before ||, this reads: explicit weld points were
							// given, or the threshold is non-zero together with normal creation or
							// a caller threshold.
							if (autoWeldFinalPts != null || weldThreshold != 0f && (isNormalCreation || refWeldThreshold != null))
							{
								if (autoWeldFinalPts != null)
								{
									ArrayList list_weldVerts = new ArrayList();
									ArrayList list_weldPts = new ArrayList();

									// For each weld point its generated vertex is taken, or its
									// snapped vertex when the generated one is already listed or
									// gone. list_weldPts stays parallel to list_weldVerts, and
									// duplicates are skipped.
									foreach (FinalPoint finalPt in autoWeldFinalPts)
									{
										if (!list_weldVerts.Contains(finalPt.vertexGenerated) && BaseVertex.ContainedInComponent(finalPt.vertexGenerated))
										{
											list_weldVerts.Add(finalPt.vertexGenerated);
											list_weldPts.Add(finalPt);
										}
										else if (!list_weldVerts.Contains(finalPt.vertexSnap) && BaseVertex.ContainedInComponent(finalPt.vertexSnap))
										{
											list_weldVerts.Add(finalPt.vertexSnap);
											list_weldPts.Add(finalPt);
										}
									}

									if (list_weldVerts.Count > 1)
									{
										ModelUtil.WeldVertices(list_weldVerts, 0f, true, false, true, (ReferenceVector3)null);
									}

									//the single vertex left after welding, if any
									Vertex remainingVert = null;

									// If exactly one listed vertex survives the weld, every listed
									// point is redirected to it. With none or several survivors,
									// vertexGenerated is left unchanged.
									foreach (Vertex vert in list_weldVerts)
									{
										if (BaseVertex.ContainedInComponent(vert))
										{
											if (remainingVert == null)
											{
												remainingVert = vert;
											}
											else
											{
												remainingVert = null;
												break;
											}
										}
									}

									if (remainingVert != null)
									{
										foreach (FinalPoint finalPt in list_weldPts)
										{
											finalPt.vertexGenerated = remainingVert;
										}
									}
								}
								else
								{
									// Weights of all vertices are zeroed and only the new vertices
									// get weight 1 for the character-wide weld call. Afterwards
									// all weights are zeroed again.
									foreach (BaseVertex vertBase in component_createdOrAdded.ar_Vertexs)
									{
										((Vertex)vertBase).weight = 0f;
									}

									foreach (Vertex vert in list_newVerts)
									{
										vert.weight = 1f;
									}

									// The previously point-selected vertex is cleared before the
									// weld operation runs.
									modelDesigner.prevPointSelectedVertex = null;

									ArrayList list_weldCharacters = new ArrayList();

									list_weldCharacters.Add(component_createdOrAdded.characterHolder);

									modelDesigner.vertexWeldOp.WeldVertices(false, true, false, weldThreshold == 0f, weldThreshold, true, false, list_weldCharacters, false, false);

									component_createdOrAdded.TidyUpSubobjectArrays();

									foreach (BaseVertex vertBase in component_createdOrAdded.ar_Vertexs)
									{
										((Vertex)vertBase).weight = 0f;
									}
								}

								// Vertices and edges removed by welding are pruned from the
								// new-vertex and new-edge lists.
								ArrayList list_remainingVerts = new ArrayList();

								foreach (Vertex vert in list_newVerts)
								{
									if (BaseVertex.ContainedInComponent(vert))
									{
										list_remainingVerts.Add(vert);
									}
								}

								list_newVerts = list_remainingVerts;

								ArrayList list_remainingEdges = new ArrayList();

								foreach (Edge edge in list_newEdges)
								{
									if (BaseEdge.ContainedInComponent(edge))
									{
										list_remainingEdges.Add(edge);
									}
								}

								list_newEdges = list_remainingEdges;
							}

							// Projection onto the retopology reference runs only when retopo is
							// enabled with a workable reference object. Normals of the new
							// vertices are refreshed and their averages cached first, so every
							// projection uses the normals from before any vertex moves.
							if (modelDesigner.sceneExplorerControl.RetopEnabledAndHasWorkableReferenceObject)
							{
								AbstractGraphicWindow graphicWindow = (AbstractGraphicWindow)modelDesigner.graphicWindow;

								Vector3 vEyePt = graphicWindow.selectedPresentTarget.vEyePt;
								Vector3 cameraDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
								Vector3 cameraDirNormalized = My3DUtil.NormalizeVector3(cameraDir);

								ArrayList list_vertsForNormalCheck = new ArrayList();

								foreach (Vertex vert in list_newVerts)
								{
									list_vertsForNormalCheck.Add(vert);
								}

								component_createdOrAdded.UpdateNormals(list_vertsForNormalCheck);

								Vector3[] ar_averageNormals = new Vector3[list_newVerts.Count];

								for (int i = 0; i < list_newVerts.Count; i++)
								{
									Vertex vert = (Vertex)list_newVerts[i];

									ar_averageNormals[i] = BaseVertex.GetAverageNormal(vert, false);
								}

								Matrix matrix_inv = Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix);

								//only the auto-welded vertices get projected
								foreach (Vertex vert in list_newVerts)
								{
									vert.generalFlag = false;
								}

								foreach (Vertex vert in aredToBeWelded)
								{
									vert.generalFlag = true;
								}

								for (int i = 0; i < list_newVerts.Count; i++)
								{
									if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
									{
										break;
									}

									Vertex vert = (Vertex)list_newVerts[i];
									Vector3 normal_ = ar_averageNormals[i];

									if (vert.generalFlag)
									{
										Vector3 op_vert_pt = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, component_createdOrAdded.frame.CombinedTransformationMatrix);

										Vector3 normal = normal_;

										// Direction choice: by default the averaged normal. Camera
										// projection uses the view direction in orthographic
										// views, or the ray from the eye to the vertex in
										// perspective, converted into component space. refProjDir,
										// when given, overrides both.
										if (useCameraProjOnRetopo)
										{
											if (graphicWindow.selectedPresentTarget.orthographicView)
											{
												normal = cameraDir;
											}
											else
											{
												normal = op_vert_pt - graphicWindow.selectedPresentTarget.vEyePt;
											}

											normal = Vector3.TransformNormal(normal, Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix));

											normal = My3DUtil.NormalizeVector3(normal);
										}

										if (refProjDir != null)
										{
											normal = refProjDir.v;

											normal = Vector3.TransformNormal(normal, Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix));
											normal = My3DUtil.NormalizeVector3(normal);
										}

										// For centre vertices the component along the symmetry
										// axis is removed. Example with axis 0: normal (0.6, 0.8,
										// 0) becomes (0, 0.8, 0), and after the world transform
										// and normalizing (identity frame) it is (0, 1, 0), so the
										// ray stays in the plane.
										if (vertsForWholeSmoothing.Contains(vert))
										{
											Vector3 xxxx = Vector3.Zero;

											switch (symmetryAxis)
											{
												case 0:
													xxxx = new Vector3(1, 0, 0);
													break;
												case 1:
													xxxx = new Vector3(0, 1, 0);
													break;
												case 2:
													xxxx = new Vector3(0, 0, 1);
													break;
											}

											normal -= Vector3.Dot(normal, xxxx) * xxxx;
										}

										normal = Vector3.TransformNormal(normal, component_createdOrAdded.frame.CombinedTransformationMatrix);

										normal = My3DUtil.NormalizeVector3(normal);

										// Camera-point mode moves the ray origin. Off-centre
										// vertices start at the eye (perspective), or in
										// orthographic views one camera vector behind the vertex
										// minus its offset along the normal. Centre vertices start
										// behind the vertex along the in-plane normal (turned away
										// from the camera) by the vertex's depth along the view.
										// Example: a vertex at depth 10 gets an origin 10 units
										// back, and the direction is recomputed toward the vertex.
										if (useCameraPtOnRetopo && useCameraProjOnRetopo)
										{
											if (!vertsForWholeSmoothing.Contains(vert))
											{
												if (graphicWindow.selectedPresentTarget.orthographicView)
												{
													Vector3 vOffset = op_vert_pt - graphicWindow.selectedPresentTarget.vEyeLookAtPt;

													vOffset = Vector3.Dot(vOffset, normal) * normal;

													op_vert_pt = op_vert_pt - cameraDir - vOffset;
												}
												else
												{
													op_vert_pt = vEyePt;
												}
											}
											else
											{
												Vector3 vertPos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, component_createdOrAdded.frame.CombinedTransformationMatrix);

												Vector3 vDepth = Vector3.Dot(vertPos - vEyePt, cameraDirNormalized) * cameraDirNormalized;

												Vector3 vBack = normal;

												if (Vector3.Dot(vBack, cameraDir) > 0)
												{
													vBack = -vBack;
												}

												op_vert_pt += vDepth.Length() * vBack;

												normal = My3DUtil.NormalizeVector3(vertPos - op_vert_pt);
											}
										}

										Polygon intersectedPolyXX;
										Vector3 intersectedPtXX;

										// When the ray misses the reference object,
										// intersectedPolyXX is null and the vertex keeps its
										// position.
										if (useCameraPtOnRetopo && useCameraProjOnRetopo)
										{
											ArrayList ar_polys = null;
											ArrayList ar_vpolys = null;

											modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, true, true, null, op_vert_pt, normal, out intersectedPolyXX, out intersectedPtXX, ar_polys, ar_vpolys);
										}
										else
										{
											modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(op_vert_pt, normal, out intersectedPolyXX, out intersectedPtXX);
										}

										if (intersectedPolyXX != null)
										{
											// The hit point returns to component space. Centre
											// vertices get their axis coordinate forced to 0 so
											// they stay on the plane.
											Vector3 vec_out = Vector3.TransformCoordinate(intersectedPtXX, matrix_inv);

											if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null && vertsForWholeSmoothing.Contains(vert))
											{
												switch (symmetryAxis)
												{
													case 0:
														vec_out.X = 0;
														break;
													case 1:
														vec_out.Y = 0;
														break;
													case 2:
														vec_out.Z = 0;
														break;
												}
											}

											vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vec_out;
										}
									}
								}
							}

							// Relaxation: vertsLoopToRelax and ar_PatchInnerVerts are parallel per
							// patch. Each patch's inner points are split into an open vertex, the
							// border head (the last one found wins), and non-open interior
							// vertices. The head is dropped when the patch's loop entry is null.
							if (vertsLoopToRelax != null && vertsLoopToRelax.Count > 0)
							{
								ArrayList vertHeads = new ArrayList();
								ArrayList ar_ArrayLists = new ArrayList();

								for (int j = 0; j < vertsLoopToRelax.Count; j++)
								{
									Vertex vertHead = null;
									ArrayList patchVerts_ = (ArrayList)ar_PatchInnerVerts[j];

									ArrayList ar_tmp = new ArrayList();

									ar_ArrayLists.Add(ar_tmp);

									if (patchVerts_ != null)
									{
										foreach (FinalPoint finalPt in patchVerts_)
										{
											if (finalPt.vertexGenerated != null && (object)finalPt.vertexGenerated.component == (object)component_createdOrAdded && BaseVertex.ContainedInComponent(finalPt.vertexGenerated))
											{
												if (Vertex.IsOpenVertex(finalPt.vertexGenerated))
												{
													vertHead = finalPt.vertexGenerated;
												}
												else
												{
													ar_tmp.Add(finalPt.vertexGenerated);
												}
											}
										}
									}

									if ((FinalPoint)vertsLoopToRelax[j] == null)
									{
										vertHead = null;
									}

									vertHeads.Add(vertHead);
								}


								if (vertHeads.Count > 0)
								{
									// Borders are built so a head vertex can be matched to its
									// border loop; the border info is cleared after relaxation.
									component_createdOrAdded.BuildBorders();

									ArrayList list_op_flatten = new ArrayList();

									Component comp = component_createdOrAdded;

									float _relaxCoeff = 0.1f;

									for (int i = 0; i < vertHeads.Count; i++)
									{
										Vertex vertHead = (Vertex)vertHeads[i];

										if (vertHead != null)
										{
											ArrayList vert_head = null;

											foreach (Border border in comp.borders)
											{
												if (border.vertices.Contains(vertHead))
												{
													vert_head = border.vertices;

													break;
												}
											}

											if (vert_head != null)
											{
												foreach (Vertex vert in vert_head)
												{
													list_op_flatten.Add(vert);
												}

												//relax the border loop

												Vector3[] ar_smoothed = new Vector3[vert_head.Count];

												// Twenty passes over the border treated as a closed
												// loop. Neighbour midpoints are computed for all
												// vertices first, then each vertex moves 10% toward
												// its midpoint. Example: a vertex at 0 with
												// neighbours at -1 and 3 has midpoint 1 and moves to
												// 0.1.
												for (int k = 0; k < 20; k++)
												{
													for (int o = 0; o < vert_head.Count; o++)
													{
														Vertex vertA = (Vertex)vert_head[(vert_head.Count + o - 1) % vert_head.Count];
														Vertex vertB = (Vertex)vert_head[(o + 1) % vert_head.Count];

														ar_smoothed[o] = (comp.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX) * 0.5f;
													}

													for (int o = 0; o < vert_head.Count; o++)
													{
														Vertex vert = (Vertex)vert_head[o];
														Vector3 xxxx = comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
														Vector3 vec = ar_smoothed[o];

														xxxx = (1f - _relaxCoeff) * xxxx + _relaxCoeff * vec;

														comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = xxxx;
													}
												}
											}
										}

										//relax the inner vertices of the patch

										ArrayList ar_ = (ArrayList)ar_ArrayLists[i];

										// Interior neighbour lists are built once from each
										// vertex's edges before iterating. Vertices with fewer
										// than two neighbours are never moved.
										ArrayList[] ar_2 = new ArrayList[ar_.Count];

										for (int ii = 0; ii < ar_.Count; ii++)
										{
											Vertex vert_ = (Vertex)ar_[ii];

											list_op_flatten.Add(vert_);

											BaseEdge[] ar_edges = BaseVertex.GetEdgeArray(vert_);

											ArrayList ar = new ArrayList();

											ar_2[ii] = ar;

											foreach (BaseEdge be in ar_edges)
											{
												Edge eg = (Edge)be;

												BaseVertex v0 = BaseEdge.GetVertA(eg);
												BaseVertex v1 = BaseEdge.GetVertB(eg);

												ar.Add(((object)v0 != (object)vert_) ? v0 : v1);
											}
										}

										// Twenty in-place passes: each interior vertex moves 10%
										// toward its neighbours' average, and vertices processed
										// later in a pass already see earlier updates.
										for (int k = 0; k < 20; k++)
										{
											for (int o = 0; o < ar_.Count; o++)
											{
												Vertex vert = (Vertex)ar_[o];

												ArrayList ar__ = ar_2[o];

												if (ar__.Count > 1)
												{
													Vector3 orig = comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;

													Vector3 o_ = Vector3.Zero;

													foreach (Vertex v in ar__)
													{
														o_ += comp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
													}

													o_ /= (float)ar__.Count;
													orig = (1f - _relaxCoeff) * orig + _relaxCoeff * o_;

													comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = orig;
												}
											}
										}
									}

									component_createdOrAdded.ClearBorderInfo();

									// Relaxed vertices are reprojected onto the reference when
									// retopo mode is on and a reference exists. Normals are
									// refreshed first, and camera options are not applied here.
									if (list_op_flatten.Count > 0 && modelDesigner_sceneExplorerControl_RetopoModeEnabled && modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
									{
										ArrayList list_vertsForNormalCheck = new ArrayList();

										foreach (Vertex vert in list_op_flatten)
										{
											list_vertsForNormalCheck.Add(vert);
										}

										component_createdOrAdded.UpdateNormals(list_vertsForNormalCheck);

										Vector3[] ar_averageNormals = new Vector3[list_op_flatten.Count];

										for (int i = 0; i < list_op_flatten.Count; i++)
										{
											Vertex vert = (Vertex)list_op_flatten[i];

											ar_averageNormals[i] = BaseVertex.GetAverageNormal(vert, false);
										}

										Matrix matrix_inv = Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix);

										for (int i = 0; i < list_op_flatten.Count; i++)
										{
											if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
											{
												break;
											}

											Vertex vert = (Vertex)list_op_flatten[i];
											Vector3 normal_ = ar_averageNormals[i];

											Vector3 op_vert_pt = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, component_createdOrAdded.frame.CombinedTransformationMatrix);

											Vector3 normal = normal_;

											if (vertsForWholeSmoothing.Contains(vert))
											{
												Vector3 xxxx = Vector3.Zero;

												switch (symmetryAxis)
												{
													case 0:
														xxxx = new Vector3(1, 0, 0);
														break;
													case 1:
														xxxx = new Vector3(0, 1, 0);
														break;
													case 2:
														xxxx = new Vector3(0, 0, 1);
														break;
												}

												normal -= Vector3.Dot(normal, xxxx) * xxxx;
											}

											normal = Vector3.TransformNormal(normal, component_createdOrAdded.frame.CombinedTransformationMatrix);

											normal = My3DUtil.NormalizeVector3(normal);

											modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(op_vert_pt, normal, out Polygon intersectedPolyXX, out Vector3 intersectedPtXX);

											if (intersectedPolyXX != null)
											{
												Vector3 vec_out = Vector3.TransformCoordinate(intersectedPtXX, matrix_inv);

												if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null && vertsForWholeSmoothing.Contains(vert))
												{
													switch (symmetryAxis)
													{
														case 0:
															vec_out.X = 0;
															break;
														case 1:
															vec_out.Y = 0;
															break;
														case 2:
															vec_out.Z = 0;
															break;
													}
												}

												vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vec_out;
											}
										}
									}
								}
							}

							// Final stage, skipped on cancel: list_newPolys is rebuilt from result
							// polygons still in the component.
							if (!AbstractGraphicWindow.IsSideProcessThreadCancelled)
							{
								ArrayList list_livePolys = new ArrayList();

								foreach (Polygon poly in resultPolys)
								{
									if (BasePolygon.ContainedInComponent(poly))
									{
										list_livePolys.Add(poly);
									}
								}

								list_newPolys = list_livePolys;

								if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null)
								{
									// Centre vertices are zeroed on the axis again, since welding,
									// projection or relaxation may have moved them off the plane.
									foreach (Vertex vert in vertsForWholeSmoothing)
									{
										if (BaseVertex.ContainedInComponent(vert))
										{
											switch (symmetryAxis)
											{
												case 0:
													component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X = 0;
													break;
												case 1:
													component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y = 0;
													break;
												case 2:
													component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z = 0;
													break;
											}
										}
									}

									// A polyA or polyB index of -1 means no polygon on that side.
									// If any edge of the new polygons borders a polygon marked
									// isNonsymmetryPolygon, all new polygons get the mark;
									// otherwise all of them are cleared.
									bool touchesNonsymmetryPolygon = false;

									foreach (Polygon poly in list_newPolys)
									{
										foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
										{
											if (component_createdOrAdded.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1 && component_createdOrAdded.ar_Polys[component_createdOrAdded.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA].isNonsymmetryPolygon)
											{
												touchesNonsymmetryPolygon = true;
											}

											if (component_createdOrAdded.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1 && component_createdOrAdded.ar_Polys[component_createdOrAdded.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB].isNonsymmetryPolygon)
											{
												touchesNonsymmetryPolygon = true;
											}
										}

										if (touchesNonsymmetryPolygon)
										{
											break;
										}
									}

									foreach (Polygon poly in list_newPolys)
									{
										poly.isNonsymmetryPolygon = touchesNonsymmetryPolygon;
									}

									// The mirrored half is rebuilt from the side chosen earlier.
									Util.RebuildSymmetrySide(component_createdOrAdded, refBool_positiveSide.b);

									// After rebuilding in retopo mode, points whose vertex is
									// flagged as symmetry centre are zeroed on the axis and
									// reprojected. Their normals have the axis component removed
									// so the ray stays in the plane.
									if (modelDesigner_sceneExplorerControl_RetopoModeEnabled && modelDesigner.sceneExplorerControl.HasRetopoReferenceObject && component_createdOrAdded.symmetryAxis > -1)
									{
										ArrayList list_centerVerts = new ArrayList();

										foreach (FinalPoint finalPt in finalPts)
										{
											Vertex vert = finalPt.vertexGenerated;

											if (vert != null && BaseVertex.ContainedInComponent(vert) &&
												!component_createdOrAdded.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone &&
												component_createdOrAdded.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter)
											{
												list_centerVerts.Add(vert);

												switch (component_createdOrAdded.symmetryAxis)
												{
													case 0:
														component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X = 0;
														break;
													case 1:
														component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y = 0;
														break;
													case 2:
														component_createdOrAdded.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z = 0;
														break;
												}
											}
										}

										Vector3[] ar_averageNormals = new Vector3[list_centerVerts.Count];

										for (int i = 0; i < list_centerVerts.Count; i++)
										{
											Vertex vert = (Vertex)list_centerVerts[i];

											ar_averageNormals[i] = BaseVertex.GetAverageNormal(vert, false);
										}

										Matrix matrix_inv = Matrix.Invert(component_createdOrAdded.frame.CombinedTransformationMatrix);

										for (int i = 0; i < list_centerVerts.Count; i++)
										{
											if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
											{
												break;
											}

											Vertex vert = (Vertex)list_centerVerts[i];
											Vector3 normal_ = ar_averageNormals[i];

											Vector3 op_vert_pt = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, component_createdOrAdded.frame.CombinedTransformationMatrix);

											Vector3 normal = normal_;

											Vector3 xxxx = Vector3.Zero;

											switch (symmetryAxis)
											{
												case 0:
													xxxx = new Vector3(1, 0, 0);
													break;
												case 1:
													xxxx = new Vector3(0, 1, 0);
													break;
												case 2:
													xxxx = new Vector3(0, 0, 1);
													break;
											}

											normal -= Vector3.Dot(normal, xxxx) * xxxx;

											normal = Vector3.TransformNormal(normal, component_createdOrAdded.frame.CombinedTransformationMatrix);

											normal = My3DUtil.NormalizeVector3(normal);

											modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(op_vert_pt, normal, out Polygon intersectedPolyXX, out Vector3 intersectedPtXX);

											if (intersectedPolyXX != null)
											{
												Vector3 vec_out = Vector3.TransformCoordinate(intersectedPtXX, matrix_inv);

												if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null && vertsForWholeSmoothing.Contains(vert))
												{
													switch (symmetryAxis)
													{
														case 0:
															vec_out.X = 0;
															break;
														case 1:
															vec_out.Y = 0;
															break;
														case 2:
															vec_out.Z = 0;
															break;
													}
												}

												vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vec_out;
											}
										}
									}
								}

								// Each new edge and its mirror counterpart, if any, go to
								// AutoSmooth once each, deduplicated with the same generalFlag
								// two-pass method.
								if (modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1)
								{
									ArrayList list_edgesToSmooth = new ArrayList();

									foreach (Edge edge in list_newEdges)
									{
										list_edgesToSmooth.Add(edge);

										Edge symmetricalEdge = (Edge)BaseEdge.GetSymmetricalEdge(edge);

										if (symmetricalEdge != null)
										{
											list_edgesToSmooth.Add(symmetricalEdge);
										}
									}

									ArrayList list_uniqueEdgesToSmooth = new ArrayList();

									foreach (Edge edge in list_edgesToSmooth)
									{
										edge.generalFlag = true;
									}

									foreach (Edge edge in list_edgesToSmooth)
									{
										if (edge.generalFlag)
										{
											edge.generalFlag = false;
											list_uniqueEdgesToSmooth.Add(edge);
										}
									}

									Util.AutoSmooth(component_createdOrAdded, list_uniqueEdgesToSmooth);
								}

								// Materials are assigned only when an undo record exists and
								// random colouring is active. The record belongs to the designer's
								// manager or to this tool's manager, depending on which one opened
								// it.
								if (undoRedoRecord != null && useVCol)
								{
									ArrayList list_materialsRecord = AssignMaterials(component_createdOrAdded, list_newPolys);

									if (undoRedoRecord is ModelDesigner.UndoRedoManager.Record)
									{
										((ModelDesigner.UndoRedoManager.Record)undoRedoRecord).AppendMaterialsRecord(list_materialsRecord);
									}
									else
									{
										((Strln_DrawRetopo.UndoRedoManager.Record)undoRedoRecord).AppendMaterialsRecord(list_materialsRecord);
									}
								}

								// The mesh is rebuilt before the smoothing-group record is
								// applied, then the subdivision copy is regenerated and profile
								// data recomputed.
								component_createdOrAdded.UpdateMesh();

								BaseComponent.ApplyVertexSmoothGroupInfoRecord(component_createdOrAdded, modelDesigner.IsSymmetryFlagOn && component_createdOrAdded.symmetryAxis > -1 && refBool_positiveSide != null);

								if (component_createdOrAdded.subdivisionComponent != null)
								{
									Component.SubDivideComponent(component_createdOrAdded, component_createdOrAdded.subdivisionLevel);
								}

								((CharacterHolder)component_createdOrAdded.characterHolder).ComputeProfileData();
							}
						}

						// On cancel the result is emptied. On the main thread the temporary key is
						// recovered at once; on any other thread it is stored for later recovery.
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							resultPolys = new ArrayList();

							if (Thread.CurrentThread == AbstractGraphicWindow.MainThread)
							{
								modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
							}
							else
							{
								this.multiplePatchesProcessRecoverKey = modelDesigner.undoRedoManager.temperaryRecordInternal;
							}
						}
						else if (canConfirmKey)
						{
							// Both the tool's temporary record and the designer's temporary key
							// are confirmed.
							undoRedoManager.ConfirmTemporaryRecordOnly();

							modelDesigner.undoRedoManager.ConfirmTemperaryKey(true);
						}
					}
					catch (Exception ex)
					{
						// The exception is shown only in debug mode and is not rethrown. Results
						// are emptied and the key is recovered or parked exactly as on cancel.
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}

						this.multiplePatchesProcessRecoverKey2 = null;

						resultPolys = new ArrayList();

						if (Thread.CurrentThread == AbstractGraphicWindow.MainThread)
						{
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
						else
						{
							this.multiplePatchesProcessRecoverKey = modelDesigner.undoRedoManager.temperaryRecordInternal;
						}

						this.multiplePatchesProcessRecoverKey2 = null;
					}

					// Runs after success, cancel or a caught exception, so the recorded
					// smoothing-group info never outlives this call.
					BaseComponent.ClearVertexSmoothGroupInfoRecord(component_createdOrAdded);

					// When canConfirmKey is false, neither ConfirmTemporaryRecord nor
					// ClearAfterMeshAction runs here.
					if (canConfirmKey)
					{
						undoRedoManager.ConfirmTemporaryRecord();

						ClearAfterMeshAction(linesToRemove);
					}

					modelDesigner.mainForm.Cursor = gdaCursor;

					// The component is returned even after a cancel or failure; resultPolys shows
					// whether anything was kept.
					return component_createdOrAdded;
				}
			}					
			
		}
		#endregion
	}
}
