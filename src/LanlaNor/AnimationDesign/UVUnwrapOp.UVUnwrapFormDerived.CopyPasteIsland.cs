/*
 * Implements UV editor commands that carry UV layouts from one place on the mesh to another: a
 * topology-matched UV copy from the islands gathered by Select Similar, island copy and paste (by
 * UV selection or by polygon selection), saving and restoring every point's UV, and driving the 3D
 * selection from the UV selection. CopyIsland stores the chosen island in copySourceIsland, and
 * the paste methods read it from there. SaveUVs fills savedUVs, and PasteUVs reads it back. The
 * generalFlag fields on vertices, edges, UV vertices and polygons serve as scratch marks, so each
 * step clears them before setting them. Each editing command creates a temporary undo key, then
 * confirms or unconfirms it on the normal path and recovers from it when an exception is caught.
 */
using SlimDX;
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
		private partial class UVUnwrapFormDerived : UVUnwrapForm
		{
			/// <summary>
			/// Copies UVs from each island collected by Select Similar onto every polygon region
			/// that matches its topology. For each source island it rebuilds the attaching UV
			/// groups of every matched vertex and then rebuilds the mesh of each changed component.
			/// All islands share one undo record, and any exception rolls back to that record.
			/// </summary>
			public void TopoCopy_Old()
			{
				// An island goes in once, when it matches any stored Select Similar source; the
				// break stops a second match from adding it again.
				ArrayList sourceIslands = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					foreach (UVUnwrapFormDerived.SimilarSelectSrcIsland similarSelectSrcIsland in this.selectSimilarSrcIslands)
					{
						if (similarSelectSrcIsland.IsTheSame(uvisland))
						{
							sourceIslands.Add(uvisland);
							break;
						}
					}
				}
				if (sourceIslands.Count == 0)
				{
					this.operation.graphicWindow.myMessageBox.Show("No source islands collected. Please perform 'Select Similar' first.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
				else
				{
					// This check runs only after source islands exist, so the "Select Similar"
					// message comes before the mode message.
					if (this.operation.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
					{
						this.operation.graphicWindow.myMessageBox.Show("This operation only works in 3D polygon mode.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return;
					}
					if (sourceIslands.Count > 0)
					{
						System.Windows.Forms.Cursor cursor = this.Cursor;
						this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
						// The key starts with an empty vertex list. When no record comes back,
						// only the cursor is restored and nothing is edited.
						ModelDesigner.UndoRedoManager.Record record = this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVKey("Topo copy", this.ComponentCurrent, new ArrayList());
						if (record == null)
						{
							this.Cursor = cursor;
						}
						if (record != null)
						{
							// UV/polygon selection syncing is switched off for the whole copy,
							// because the loops below change selection-related flags. The earlier
							// state is restored after the try/catch, whether or not it threw.
							bool syncWasChecked = this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked;
							this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked = false;
							this.operation.SynchronizeUVSelectionAndPolygonSelection = false;
							try
							{
								// isOldPoly is reset on every polygon and then set on the source
								// polygons. Matched polygons get it later, so at the end it marks
								// sources plus everything that was copied onto.
								foreach (object componentObj in this.components)
								{
									Component component = (Component)componentObj;
									foreach (BasePolygon basePolygon in component.ar_Polys)
									{
										((Polygon)basePolygon).isOldPoly = false;
									}
								}
								foreach (object markedSourceIslandObj in sourceIslands)
								{
									UVUnwrapOp.UVIsland markedSourceIsland = (UVUnwrapOp.UVIsland)markedSourceIslandObj;
									foreach (object polygonObj in markedSourceIsland.polys)
									{
										Polygon polygon = (Polygon)polygonObj;
										polygon.isOldPoly = true;
									}
								}
								for (int i = 0; i < sourceIslands.Count; i++)
								{
									UVUnwrapOp.UVIsland sourceIsland = (UVUnwrapOp.UVIsland)sourceIslands[i];
									// A mesh vertex can own several UV vertices where the island
									// has seams. The table therefore maps each mesh vertex to a
									// list of UV groups, each holding one UV and the polygons that
									// use it.
									Hashtable sourceUVGroupsByVertex = new Hashtable();
									foreach (UVUnwrapOp.UVVertex uvvertex in sourceIsland.uvVertices)
									{
										ArrayList uvVertexPolys = new ArrayList();
										foreach (BasePolygon uvVertexPoly in uvvertex.vagPolys)
										{
											uvVertexPolys.Add(uvVertexPoly);
										}
										UVUnwrapOp.UVPolyGroup sourceUVGroup = new UVUnwrapOp.UVPolyGroup(new Vector2(uvvertex.vagu, uvvertex.vagv), uvVertexPolys);
										if (sourceUVGroupsByVertex[uvvertex.vertex] == null)
										{
											sourceUVGroupsByVertex[uvvertex.vertex] = new ArrayList();
										}
										((ArrayList)sourceUVGroupsByVertex[uvvertex.vertex]).Add(sourceUVGroup);
									}
									// Border edges are polygon edges with a face on only one side
									// inside the island. They go to SelectSimilar together with
									// the island.
									ArrayList sourceBorderEdges = new ArrayList();
									foreach (UVUnwrapOp.UVEdge uvedge in sourceIsland.uvEdges)
									{
										if (uvedge.isPolygonEdge && (uvedge.faceA == null || uvedge.faceB == null))
										{
											sourceBorderEdges.Add(uvedge);
										}
									}
									// After this pass, only the polygons of the current source
									// island carry generalFlag while that island is matched.
									foreach (object islandFlagComponentObj in this.components)
									{
										Component islandFlagComponent = (Component)islandFlagComponentObj;
										foreach (BasePolygon islandFlagBasePolygon in islandFlagComponent.ar_Polys)
										{
											((Polygon)islandFlagBasePolygon).generalFlag = false;
										}
									}
									foreach (object sourceIslandPolyObj in sourceIsland.polys)
									{
										((Polygon)sourceIslandPolyObj).generalFlag = true;
									}
									ArrayList changedComponents = new ArrayList();
									foreach (Component matchComponent in this.components)
									{
										// Shapes are cached for the component's polygons and also
										// for the source polygons, since the source island can lie
										// in a different component.
										Hashtable polygonShapes = new Hashtable();
										foreach (Polygon shapedPolygon in matchComponent.ar_Polys)
										{
											polygonShapes[shapedPolygon] = new UVUnwrapOp.PolygonShape(shapedPolygon);
										}
										foreach (Polygon shapedSourcePolygon in sourceIsland.polys)
										{
											polygonShapes[shapedSourcePolygon] = new UVUnwrapOp.PolygonShape(shapedSourcePolygon);
										}
										ArrayList foundPolyMapsAB = new ArrayList();
										ArrayList foundPolyMapsBA = new ArrayList();
										ArrayList foundEdgeMapsAB = new ArrayList();
										ArrayList foundEdgeMapsBA = new ArrayList();
										ArrayList foundVertexMapsAB = new ArrayList();
										ArrayList foundVertexMapsBA = new ArrayList();
										// generalFlag1 is set on every unselected polygon and
										// cleared on every selected one before matching starts.
										foreach (BasePolygon selectionBasePolygon in matchComponent.ar_Polys)
										{
											Polygon selectionPolygon = (Polygon)selectionBasePolygon;
											selectionPolygon.generalFlag1 = !selectionPolygon.selected;
										}
										// Start edges are the border edges of this component's
										// islands, each paired with the polygon that owns it,
										// followed by every edge of the component paired with
										// null. A border edge can therefore be tried twice, once
										// with an owner and once without.
										ArrayList startEdges = new ArrayList();
										ArrayList startEdgeOwnerPolys = new ArrayList();
										foreach (UVUnwrapOp.UVIsland componentIsland in this.uvIslands)
										{
											if (componentIsland.component == matchComponent)
											{
												foreach (UVUnwrapOp.UVEdge componentIslandEdge in componentIsland.uvEdges)
												{
													if (componentIslandEdge.isPolygonEdge && (componentIslandEdge.faceA == null || componentIslandEdge.faceB == null))
													{
														Polygon ownerPoly = (componentIslandEdge.faceA != null) ? componentIslandEdge.faceA.uvPoly.poly : componentIslandEdge.faceB.uvPoly.poly;
														startEdges.Add(componentIslandEdge.polyEdge);
														startEdgeOwnerPolys.Add(ownerPoly);
													}
												}
											}
										}
										foreach (Edge edge in matchComponent.ar_Edges)
										{
											startEdges.Add(edge);
											startEdgeOwnerPolys.Add(null);
										}
										for (int j = 0; j < startEdges.Count; j++)
										{
											Edge srcEdge = (Edge)startEdges[j];
											Polygon srcSharingPoly = (Polygon)startEdgeOwnerPolys[j];
											// Each output array has two slots, and SelectSimilar
											// fills a slot with maps for each match it finds. A
											// slot left null means no match.
											Hashtable[] polyMapsAB = new Hashtable[2];
											Hashtable[] polyMapsBA = new Hashtable[2];
											Hashtable[] edgeMapsAB = new Hashtable[2];
											Hashtable[] twinVertex2PolyMap = new Hashtable[2];
											Hashtable[] twinPoly2VertexMap = new Hashtable[2];
											Hashtable[] trueArray = new Hashtable[2];
											UVUnwrapOp.UVIsland.SelectSimilar(this, this.SimilarWeight, this.IsSimilarSymmetrical, this.ConfineToSimilarIslandsOnly, srcEdge, srcSharingPoly, sourceIsland, sourceBorderEdges, polygonShapes, polyMapsAB, polyMapsBA, edgeMapsAB, twinVertex2PolyMap, twinPoly2VertexMap, trueArray);
											// The six found lists stay index-aligned: entry l of
											// each list came from the same slot of the same call,
											// and the loop at 189 relies on that.
											for (int k = 0; k < 2; k++)
											{
												if (polyMapsAB[k] != null)
												{
													foundPolyMapsAB.Add(polyMapsAB[k]);
													foundPolyMapsBA.Add(polyMapsBA[k]);
													foundEdgeMapsAB.Add(edgeMapsAB[k]);
													foundEdgeMapsBA.Add(twinVertex2PolyMap[k]);
													foundVertexMapsAB.Add(twinPoly2VertexMap[k]);
													foundVertexMapsBA.Add(trueArray[k]);
												}
											}
										}
										if (foundPolyMapsAB.Count > 0)
										{
											foreach (object foundPolyMapABObj in foundPolyMapsAB)
											{
												Hashtable foundPolyMapAB = (Hashtable)foundPolyMapABObj;
												// Keys of a poly map AB are the matched polygons,
												// and the values are their source counterparts; map
												// BA goes the other way.
												foreach (object matchedPolygonObj in foundPolyMapAB.Keys)
												{
													Polygon matchedPolygon = (Polygon)matchedPolygonObj;
													matchedPolygon.isOldPoly = true;
												}
											}
											changedComponents.Add(matchComponent);
											for (int l = 0; l < foundPolyMapsAB.Count; l++)
											{
												Hashtable polyMapAB = (Hashtable)foundPolyMapsAB[l];
												Hashtable polyMapBA = (Hashtable)foundPolyMapsBA[l];
												// isUVTopoCopySrc ends up true on the source side of
												// each pair and false on the matched side.
												foreach (Polygon polyMapKey in polyMapAB.Keys)
												{
													polyMapKey.isUVTopoCopySrc = false;
													((Polygon)polyMapAB[polyMapKey]).isUVTopoCopySrc = true;
												}
												// This list's maps go from a matched vertex to its
												// source vertex, and that source vertex is the key
												// into sourceUVGroupsByVertex.
												Hashtable vertexMapAB = (Hashtable)foundVertexMapsAB[l];
												foreach (object vertexObj in vertexMapAB.Keys)
												{
													Vertex vertex = (Vertex)vertexObj;
													Vertex mappedSourceVertex = (Vertex)vertexMapAB[vertex];
													ArrayList existingGroupPolys = new ArrayList();
													ArrayList existingGroupUVs = new ArrayList();
													// The vertex's current UV groups are read as
													// parallel lists of polygons and UVs. A single group
													// takes its polygons from the vertex's smooth
													// groups, while several groups take them from group
													// 0 and from the extended array at m-1.
													if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups == 1)
													{
														ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
														Vector2 singleGroupUV = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v);
														existingGroupPolys.Add(allPolysFromSmoothGroups);
														existingGroupUVs.Add(singleGroupUV);
													}
													else
													{
														for (int m = 0; m < (int)vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; m++)
														{
															Vector2 groupUV;
															BasePolygon[] polyArray;
															if (m == 0)
															{
																groupUV = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v);
																polyArray = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0);
															}
															else
															{
																groupUV = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1].u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1].v);
																polyArray = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1]);
															}
															ArrayList groupPolys = new ArrayList();
															foreach (Polygon groupPoly in polyArray)
															{
																groupPolys.Add(groupPoly);
															}
															existingGroupPolys.Add(groupPolys);
															existingGroupUVs.Add(groupUV);
														}
													}
													// Each UV group of the source vertex is carried over
													// with its UV, and its polygons are translated
													// through polyMapBA into the matched polygons at
													// this vertex.
													ArrayList copiedGroupPolys = new ArrayList();
													ArrayList copiedGroupUVs = new ArrayList();
													foreach (UVUnwrapOp.UVPolyGroup sourceVertexUVGroup in (ArrayList)sourceUVGroupsByVertex[mappedSourceVertex])
													{
														copiedGroupUVs.Add(sourceVertexUVGroup.uv);
														ArrayList copiedPolys = new ArrayList();
														foreach (Polygon sourceGroupPoly in sourceVertexUVGroup.polys)
														{
															copiedPolys.Add(polyMapBA[sourceGroupPoly]);
														}
														copiedGroupPolys.Add(copiedPolys);
													}
													// generalFlag3 is set on every existing group
													// polygon and then cleared on every copied polygon.
													// The strip below keeps only polygons that the copy
													// does not cover.
													foreach (object existingGroupObj in existingGroupPolys)
													{
														foreach (object existingPolyObj in ((ArrayList)existingGroupObj))
														{
															Polygon existingPoly = (Polygon)existingPolyObj;
															existingPoly.generalFlag3 = true;
														}
													}
													foreach (object copiedGroupObj in copiedGroupPolys)
													{
														foreach (object copiedPolyObj in ((ArrayList)copiedGroupObj))
														{
															Polygon copiedPoly = (Polygon)copiedPolyObj;
															copiedPoly.generalFlag3 = false;
														}
													}
													// Example: existing groups {P1,P2}@uvA and {P3}@uvB,
													// with copied group {P2,P3}@uvC. Stripping leaves
													// {P1}@uvA and an empty group, the empty one is
													// dropped, and the final list is {P1}@uvA,
													// {P2,P3}@uvC, which is two groups.
													ArrayList strippedGroupPolys = new ArrayList();
													foreach (ArrayList existingGroup in existingGroupPolys)
													{
														ArrayList strippedGroup = new ArrayList();
														strippedGroupPolys.Add(strippedGroup);
														foreach (object keptPolyObj in existingGroup)
														{
															Polygon keptPoly = (Polygon)keptPolyObj;
															if (keptPoly.generalFlag3)
															{
																strippedGroup.Add(keptPoly);
															}
														}
													}
													existingGroupPolys = strippedGroupPolys;
													ArrayList finalGroupPolys = new ArrayList();
													ArrayList finalGroupUVs = new ArrayList();
													// Remaining existing groups come first, followed by
													// the copied groups. The first entry of the final
													// list becomes attachingGroup0.
													for (int n = 0; n < existingGroupPolys.Count; n++)
													{
														ArrayList remainingGroup = (ArrayList)existingGroupPolys[n];
														Vector2 remainingGroupUV = (Vector2)existingGroupUVs[n];
														if (remainingGroup.Count > 0)
														{
															finalGroupPolys.Add(remainingGroup);
															finalGroupUVs.Add(remainingGroupUV);
														}
													}
													for (int copiedGroupIndex = 0; copiedGroupIndex < copiedGroupPolys.Count; copiedGroupIndex++)
													{
														ArrayList copiedGroup = (ArrayList)copiedGroupPolys[copiedGroupIndex];
														Vector2 copiedGroupUV = (Vector2)copiedGroupUVs[copiedGroupIndex];
														finalGroupPolys.Add(copiedGroup);
														finalGroupUVs.Add(copiedGroupUV);
													}
													// The vertex's group storage is rebuilt from
													// scratch: group 0 is reset, and the extended array
													// holds Count-1 entries only when there is more than
													// one group.
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups = (short)finalGroupUVs.Count;
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0 = default(LanlaNor.VertexAttachingGroup);
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = null;
													if (finalGroupUVs.Count > 1)
													{
														vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = new LanlaNor.VertexAttachingGroup[finalGroupUVs.Count - 1];
													}
													for (int finalGroupIndex = 0; finalGroupIndex < finalGroupUVs.Count; finalGroupIndex++)
													{
														Vector2 finalGroupUV = (Vector2)finalGroupUVs[finalGroupIndex];
														ArrayList finalGroup = (ArrayList)finalGroupPolys[finalGroupIndex];
														int[] finalGroupPolyIndices = new int[finalGroup.Count];
														for (int finalGroupPolyIndex = 0; finalGroupPolyIndex < finalGroup.Count; finalGroupPolyIndex++)
														{
															// Groups store polygon indices into the component's
															// polygon array, not polygon references.
															finalGroupPolyIndices[finalGroupPolyIndex] = ((Polygon)finalGroup[finalGroupPolyIndex]).polyIndexInArray;
														}
														if (finalGroupIndex == 0)
														{
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = finalGroupUV.X;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = finalGroupUV.Y;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended = finalGroupPolyIndices;
														}
														else
														{
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[finalGroupIndex - 1].u = finalGroupUV.X;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[finalGroupIndex - 1].v = finalGroupUV.Y;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[finalGroupIndex - 1].polysExtended = finalGroupPolyIndices;
														}
													}
													// Called once per vertex, after all of its groups
													// have been written.
													BaseVertex.AssignAttachingSmoothGroup(vertex);
												}
											}
										}
									}
									// This runs once for each source island. A component that
									// changed is rebuilt with its normals saved before UpdateMesh
									// and put back after it, so the rebuild keeps them.
									if (changedComponents.Count > 0)
									{
										this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
										foreach (Component changedComponent in changedComponents)
										{
											ArrayList normals = changedComponent.RetrieveNormals();
											changedComponent.UpdateMesh();
											changedComponent.ApplyNormals(normals);
										}
										// continue skips the unconfirm that follows, which runs
										// only when this source island matched nothing.
										continue;
									}
									this.operation.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
								}
							}
							catch (System.Exception exception)
							{
								// Exception text is shown only in debug mode; otherwise the
								// failure is silent apart from the rollback to the record.
								if (AbstractGraphicWindow.DebugingStatic)
								{
									System.Windows.Forms.MessageBox.Show(exception.ToString());
								}
								this.operation.modelDesigner.undoRedoManager.RecoverFromKey(record);
							}
							this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked = syncWasChecked;
							this.operation.SynchronizeUVSelectionAndPolygonSelection = syncWasChecked;
							this.Cursor = cursor;
							// These refresh steps run on success and after a rollback alike.
							this.FlipStateUpdateNeeded = true;
							this.UpdateMeshUVMappings();
							this.FullRender();
						}
					}
				}
			}

			/// <summary>
			/// Stores in copySourceIsland the first island, in uvIslands order, that contains any
			/// selected UV vertex. When no island has a selected vertex, the earlier source stays.
			/// </summary>
			protected override void CopyIsland()
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				if (!this.IsOnlyOneComponent)
				{
					this.operation.modelDesigner.graphicWindow.myMessageBox.Show("This operation can only work one one selected object.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					return;
				}
				if (this.ComponentCurrent == null)
				{
					return;
				}
				ArrayList islandsWithSelection = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					// Only this island's UV vertices are cleared, and all selected UV vertices are
					// then flagged. The test below reads this island's vertices only, so flags
					// left set on other islands' vertices have no effect.
					foreach (object uvvertexObj in uvisland.uvVertices)
					{
						UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)uvvertexObj;
						uvvertex.generalFlag = false;
					}
					foreach (object selectedUVVertexObj in this.selectedUVVerticesInternal)
					{
						UVUnwrapOp.UVVertex selectedUVVertex = (UVUnwrapOp.UVVertex)selectedUVVertexObj;
						selectedUVVertex.generalFlag = true;
					}
					foreach (object islandVertexObj in uvisland.uvVertices)
					{
						if (((UVUnwrapOp.UVVertex)islandVertexObj).generalFlag)
						{
							islandsWithSelection.Add(uvisland);
							break;
						}
					}
				}
				if (islandsWithSelection.Count > 0)
				{
					this.copySourceIsland = (UVUnwrapOp.UVIsland)islandsWithSelection[0];
				}
			}

			/// <summary>
			/// Pastes copySourceIsland onto every other island that has a selected UV vertex, as
			/// one undo step.
			/// </summary>
			protected override void PasteIsland(bool isForSymmetry)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				if (!this.IsOnlyOneComponent)
				{
					this.operation.modelDesigner.graphicWindow.myMessageBox.Show("This operation can only work one one selected object.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					return;
				}
				if (this.ComponentCurrent == null)
				{
					return;
				}
				if (this.copySourceIsland == null)
				{
					return;
				}
				ArrayList targetIslands = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					// The source island is never a target, even when it holds selected vertices.
					if (uvisland != this.copySourceIsland)
					{
						foreach (object islandUVVertexObj in uvisland.uvVertices)
						{
							UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)islandUVVertexObj;
							uvvertex.generalFlag = false;
						}
						foreach (object selectionVertexObj in this.selectedUVVerticesInternal)
						{
							UVUnwrapOp.UVVertex selectionVertex = (UVUnwrapOp.UVVertex)selectionVertexObj;
							selectionVertex.generalFlag = true;
						}
						foreach (object flaggedVertexObj in uvisland.uvVertices)
						{
							if (((UVUnwrapOp.UVVertex)flaggedVertexObj).generalFlag)
							{
								targetIslands.Add(uvisland);
								break;
							}
						}
					}
				}
				if (targetIslands.Count > 0)
				{
					System.Windows.Forms.Cursor cursor = this.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					this.operation.BuildingSeams = false;
					// One UV move key covers every target.
					this.CreateTemperaryUVMoveKey("Paste uv island", true);
					try
					{
						bool anyIslandPasted = false;
						foreach (object targetIslandObj in targetIslands)
						{
							UVUnwrapOp.UVIsland targetIsland = (UVUnwrapOp.UVIsland)targetIslandObj;
							if (UVUnwrapOp.UVIsland.Paste(this.ComponentCurrent, this.copySourceIsland, targetIsland, isForSymmetry, null))
							{
								anyIslandPasted = true;
							}
						}
						// The key is confirmed when at least one Paste call returns true; when
						// every target fails it is unconfirmed.
						if (anyIslandPasted)
						{
							this.ConfirmUVMoveKey();
						}
						else
						{
							this.UnconfirmUVMoveKey();
						}
						this.FullRender();
						this.UpdateMeshUVMappings();
					}
					catch (System.Exception exception)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							System.Windows.Forms.MessageBox.Show(exception.ToString());
						}
						// On an exception the temporary key is rolled back, and the cursor is
						// restored after that.
						this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					this.Cursor = cursor;
				}
			}

			/// <summary>
			/// Keeps the UV of every point, in point order, for Paste UVs.
			/// </summary>
			protected override void SaveUVs()
			{
				// With no points, the method returns and any UVs saved earlier stay in place.
				if (this.uvVerticesInternal == null || this.uvVerticesInternal.Count == 0)
				{
					return;
				}
				this.savedUVs = new ArrayList();
				foreach (UVUnwrapOp.UVVertex uvvertex in this.uvVerticesInternal)
				{
					// Saved by position, so entry i belongs to the point at index i in
					// uvVerticesInternal.
					this.savedUVs.Add(new Vector2(uvvertex.vagu, uvvertex.vagv));
				}
			}

			/// <summary>
			/// Puts the UVs kept by Save UVs back on the unlocked points, as one undo step; it needs
			/// the same number of points, as on the mesh they were saved from.
			/// </summary>
			protected override void PasteUVs()
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				// A count mismatch, or nothing saved yet, makes this a silent no-op.
				if (this.savedUVs == null || this.uvVerticesInternal == null || this.savedUVs.Count != this.uvVerticesInternal.Count)
				{
					return;
				}
				// The key is created and confirmed before any UV is written, so the undo step is
				// recorded even when every point is locked.
				this.CreateTemperaryUVMoveKey("Paste uvs", true);
				this.ConfirmUVMoveKey();
				for (int i = 0; i < this.uvVerticesInternal.Count; i++)
				{
					UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)this.uvVerticesInternal[i];
					// Locked points keep their UV, and index i still lines up with savedUVs[i] for
					// the points after them.
					if (!uvvertex.locked)
					{
						uvvertex.vagu = ((Vector2)this.savedUVs[i]).X;
						uvvertex.vagv = ((Vector2)this.savedUVs[i]).Y;
					}
				}
				this.FlipStateUpdateNeeded = true;
				this.FullRender();
				this.UpdateMeshUVMappings();
			}

			/// <summary>
			/// Null until SaveUVs runs with at least one point; each later SaveUVs replaces the
			/// list.
			/// </summary>
			private ArrayList savedUVs;

			/// <summary>
			/// Pastes copySourceIsland either onto selected polygons inside the source itself
			/// (symmetry), or onto groups of selected polygons. Each group first gets a fresh UV
			/// map; the islands are rebuilt and then matched back by polygon set before pasting.
			/// </summary>
			protected override void PasteIslandByPolygonSelection(bool isForSymmetry)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				if (!this.IsOnlyOneComponent)
				{
					this.operation.modelDesigner.graphicWindow.myMessageBox.Show("This operation can only work one one selected object.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					return;
				}
				if (this.ComponentCurrent == null)
				{
					return;
				}
				if (this.copySourceIsland == null)
				{
					return;
				}
				Component component = this.ComponentCurrent;
				// A subdivided component returns at once, without a message.
				if (component.Subdivided)
				{
					return;
				}
				ArrayList selectedPolys = new ArrayList();
				foreach (BasePolygon basePolygon in component.ar_Polys)
				{
					if (basePolygon.selected)
					{
						selectedPolys.Add(basePolygon);
					}
				}
				bool pasteWithinSource = false;
				// A symmetry paste stays inside the source when every selected polygon belongs to
				// the source island. The count check rejects larger selections early; for example,
				// 4 selected polygons all in a 10-polygon source give a within-source paste.
				if (isForSymmetry && selectedPolys.Count <= this.copySourceIsland.polys.Count)
				{
					pasteWithinSource = true;
					foreach (object selectedPolyObj in selectedPolys)
					{
						Polygon selectedPoly = (Polygon)selectedPolyObj;
						if (!this.copySourceIsland.polys.Contains(selectedPoly))
						{
							pasteWithinSource = false;
							break;
						}
					}
				}
				ArrayList selectionGroups = new ArrayList();
				if (!pasteWithinSource)
				{
					// The second argument is true only when the source island is a single polygon.
					selectionGroups = Util.BuildPolygonSelectionGroups(selectedPolys, this.copySourceIsland.polys.Count == 1);
					ArrayList rejectedGroups = new ArrayList();
					foreach (object polygonSelectionGroupObj in selectionGroups)
					{
						Util.PolygonSelectionGroup polygonSelectionGroup = (Util.PolygonSelectionGroup)polygonSelectionGroupObj;
						// Outside symmetry mode, a group must match the source in polygon and
						// vertex counts.
						if (!isForSymmetry && !UVUnwrapOp.UVIsland.TwoPolyArraysHaveTheSameNumberPolygonsAndVertices(polygonSelectionGroup.polys, this.copySourceIsland.polys))
						{
							rejectedGroups.Add(polygonSelectionGroup);
						}
						else
						{
							// Group polygons are cleared first and source polygons set second, so
							// a group polygon still flagged afterwards belongs to the source, and
							// that group is rejected.
							foreach (object groupPolyObj in polygonSelectionGroup.polys)
							{
								Polygon polygon = (Polygon)groupPolyObj;
								polygon.generalFlag = false;
							}
							foreach (object sourcePolyObj in this.copySourceIsland.polys)
							{
								Polygon sourcePoly = (Polygon)sourcePolyObj;
								sourcePoly.generalFlag = true;
							}
							bool overlapsSource = false;
							foreach (object overlapPolyObj in polygonSelectionGroup.polys)
							{
								Polygon overlapPoly = (Polygon)overlapPolyObj;
								if (overlapPoly.generalFlag)
								{
									overlapsSource = true;
									break;
								}
							}
							if (overlapsSource)
							{
								rejectedGroups.Add(polygonSelectionGroup);
							}
						}
					}
					// Rejected groups are removed after the scan, because the list cannot change
					// while it is being enumerated.
					foreach (Util.PolygonSelectionGroup rejectedGroup in rejectedGroups)
					{
						selectionGroups.Remove(rejectedGroup);
					}
				}
				// When every group was rejected and the paste is not within the source, nothing
				// happens and no message is shown.
				if (pasteWithinSource || selectionGroups.Count > 0)
				{
					System.Windows.Forms.Cursor cursor = this.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					UVUnwrapOp.UVIsland oldSourceIsland = this.copySourceIsland;
					this.operation.BuildingSeams = false;
					if (pasteWithinSource)
					{
						this.CreateTemperaryUVMoveKey("Paste uv island", true);
					}
					else
					{
						ArrayList remappedPolys = new ArrayList();
						foreach (object remapGroupObj in selectionGroups)
						{
							Util.PolygonSelectionGroup remapGroup = (Util.PolygonSelectionGroup)remapGroupObj;
							foreach (Polygon remapPoly in remapGroup.polys)
							{
								remappedPolys.Add(remapPoly);
							}
						}
						// Mapping groups changes texture grouping as well as UVs, so this path
						// uses a texture group key over every polygon in the groups.
						this.operation.modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey("Paste uv island", component, remappedPolys);
					}
					try
					{
						if (pasteWithinSource)
						{
							// When the paste stays within the source, the island is both source
							// and target, and the selected polygons limit the paste.
							UVUnwrapOp.UVIsland.Paste(component, this.copySourceIsland, this.copySourceIsland, isForSymmetry, selectedPolys);
							this.FullRender();
							this.UpdateMeshUVMappings();
						}
						else
						{
							foreach (object newMapGroupObj in selectionGroups)
							{
								Util.PolygonSelectionGroup newMapGroup = (Util.PolygonSelectionGroup)newMapGroupObj;
								ArrayList newMapPolys = new ArrayList();
								foreach (Polygon newMapPoly in newMapGroup.polys)
								{
									newMapPolys.Add(newMapPoly);
								}
								// Each group gets its own UV map, so every group becomes an island
								// that can be found again after the rebuild.
								this.operation.CreateUVMapFromUVObject(component, newMapPolys, false);
							}
							ArrayList normals = component.RetrieveNormals();
							component.UpdateMesh();
							component.ApplyNormals(normals);
							this.operation.modelDesigner.graphicWindow.UpdateAllViews();
							// These calls rebuild uvIslands, which leaves the island objects held
							// so far stale. The source and targets are located again below by
							// comparing polygon sets.
							this.BuildItems();
							this.operation.UpdateItems();
							this.operation.CollectTextureGroupingInfo();
							this.operation.UpdateTextureGroupList(string.Empty);
							// If no rebuilt island has the same polygons, the old source object is
							// kept.
							UVUnwrapOp.UVIsland rebuiltSourceIsland = oldSourceIsland;
							foreach (UVUnwrapOp.UVIsland rebuiltIsland in this.uvIslands)
							{
								if (UVUnwrapOp.UVIsland.AreTwoPolyArraysTheSame(rebuiltIsland.polys, oldSourceIsland.polys))
								{
									rebuiltSourceIsland = rebuiltIsland;
									break;
								}
							}
							if (rebuiltSourceIsland != null)
							{
								this.copySourceIsland = rebuiltSourceIsland;
								ArrayList rebuiltTargetIslands = new ArrayList();
								foreach (Util.PolygonSelectionGroup targetPolyGroup in selectionGroups)
								{
									foreach (UVUnwrapOp.UVIsland rebuiltTargetCandidate in this.uvIslands)
									{
										// A group counts as a target only when a rebuilt island
										// has exactly its polygon set; the first such island is
										// used.
										if (UVUnwrapOp.UVIsland.AreTwoPolyArraysTheSame(rebuiltTargetCandidate.polys, targetPolyGroup.polys))
										{
											rebuiltTargetIslands.Add(rebuiltTargetCandidate);
											break;
										}
									}
								}
								if (rebuiltTargetIslands.Count > 0)
								{
									foreach (object rebuiltTargetIslandObj in rebuiltTargetIslands)
									{
										UVUnwrapOp.UVIsland rebuiltTargetIsland = (UVUnwrapOp.UVIsland)rebuiltTargetIslandObj;
										UVUnwrapOp.UVIsland.Paste(component, rebuiltSourceIsland, rebuiltTargetIsland, isForSymmetry, null);
									}
									this.FullRender();
									this.UpdateMeshUVMappings();
								}
							}
						}
						// The key is confirmed on both paths, even when no rebuilt target was
						// found.
						this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
					}
					catch (System.Exception exception)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							System.Windows.Forms.MessageBox.Show(exception.ToString());
						}
						this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					this.Cursor = cursor;
				}
			}

			/// <summary>
			/// Applies the UV selection to the 3D selection for the current object mode, but only
			/// while this form has focus. When the UV-from-3D flag is set, the call only clears
			/// that flag. After a selection is applied, SynChronizing3DSelectionByUVSelection is
			/// set.
			/// </summary>
			public void SynChronize3DSelectionByUVSelection()
			{
				if (!this.SynChronizingUVSelectionBy3DSelection)
				{
					if (base.ContainsFocus)
					{
						if (this.operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
						{
							// The selection calls pass false, so these syncs never create an undo
							// key.
							if (this.SelectPolyByUVVertex(false))
							{
								this.SynChronizing3DSelectionByUVSelection = true;
								return;
							}
						}
						else if (this.operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
						{
							if (this.SelectEdgeByUVVertex(false))
							{
								this.SynChronizing3DSelectionByUVSelection = true;
								return;
							}
						}
						else if (this.operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex && this.SelectVertexByUVVertex(false))
						{
							this.SynChronizing3DSelectionByUVSelection = true;
							return;
						}
					}
				}
				else
				{
					this.SynChronizingUVSelectionBy3DSelection = false;
				}
			}

			/// <summary>
			/// Sets each component's vertex selection to the mesh vertices behind the selected UV
			/// vertices. It returns true when any component's selection was replaced, and false
			/// when the UI is blocked or there is no content.
			/// </summary>
			private bool SelectVertexByUVVertex(bool createKey)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}
				if (this.HasContents)
				{
					// Flags are cleared on every component before marking, because a UV vertex can
					// point into any component.
					foreach (object componentToClearObj in this.components)
					{
						Component component = (Component)componentToClearObj;
						foreach (BaseVertex baseVertex in component.ar_Vertexs)
						{
							((Vertex)baseVertex).generalFlag = false;
						}
					}
					foreach (object uvSelectedVertexObj in this.selectedUVVerticesInternal)
					{
						UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)uvSelectedVertexObj;
						uvvertex.vertex.generalFlag = true;
					}
					bool result = false;
					bool keyCreated = false;
					foreach (Component selectionComponent in this.components)
					{
						ArrayList targetVertices = new ArrayList();
						bool selectionDiffers = false;
						foreach (Vertex vertex in selectionComponent.ar_Vertexs)
						{
							if (vertex.generalFlag)
							{
								targetVertices.Add(vertex);
								// Vertex selection is read as weight == 1; selectionDiffers records that the
								// current selection differs from the target set.
								if (vertex.weight != 1f)
								{
									selectionDiffers = true;
								}
							}
							else if (vertex.weight == 1f)
							{
								selectionDiffers = true;
							}
						}
						// With createKey false, every component is replaced, even when unchanged.
						// With createKey true, only components that differ are replaced, and a
						// single selection key covers all of them.
						if (selectionDiffers || !createKey)
						{
							if (createKey && !keyCreated)
							{
								keyCreated = true;
								this.operation.modelDesigner.undoRedoManager.CreateVertexSelectionKey();
							}
							selectionComponent.MergeVertexSelection(targetVertices, ModelDesigner.SelectionOperator.replace);
							this.operation.modelDesigner.changeFlags.selectionChanged = true;
							result = true;
						}
					}
					return result;
				}
				return false;
			}

			/// <summary>
			/// Sets each component's edge selection from the UV selection and returns true when any
			/// component's selection was replaced.
			/// </summary>
			private bool SelectEdgeByUVVertex(bool createKey)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}
				if (this.HasContents)
				{
					foreach (object edgeClearComponentObj in this.components)
					{
						Component component = (Component)edgeClearComponentObj;
						foreach (BaseVertex baseVertex in component.ar_Vertexs)
						{
							Vertex vertex = (Vertex)baseVertex;
							vertex.generalFlag = false;
						}
						foreach (BaseEdge baseEdge in component.ar_Edges)
						{
							Edge edge = (Edge)baseEdge;
							edge.generalFlag = false;
						}
					}
					// In UV edge mode the selected UV edges decide directly, and only those that
					// are polygon edges pass their mesh edge on.
					if (this.objectMode == UVUnwrapForm.ObjectMode.edge)
					{
						foreach (object uvislandObj in this.uvIslands)
						{
							UVUnwrapOp.UVIsland uvisland = (UVUnwrapOp.UVIsland)uvislandObj;
							foreach (UVUnwrapOp.UVEdge uvedge in uvisland.uvEdges)
							{
								if (uvedge.isPolygonEdge && uvedge.selected)
								{
									uvedge.polyEdge.generalFlag = true;
								}
							}
						}
					}
					else
					{
						foreach (object uvVertexSelectionObj in this.selectedUVVerticesInternal)
						{
							UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)uvVertexSelectionObj;
							uvvertex.vertex.generalFlag = true;
						}
						// Otherwise an edge is marked when both of its end vertices belong to
						// selected UV vertices. For example, with A and B selected but not C, edge
						// AB is marked and BC is not.
						foreach (object edgeFlagComponentObj in this.components)
						{
							Component edgeFlagComponent = (Component)edgeFlagComponentObj;
							foreach (Edge componentEdge in edgeFlagComponent.ar_Edges)
							{
								if (edgeFlagComponent.ar_Vertexs[(int)edgeFlagComponent.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].vertA].generalFlag && edgeFlagComponent.ar_Vertexs[(int)edgeFlagComponent.ar_EdgeGeometryInfos[componentEdge.edgeIndexInArray].vertB].generalFlag)
								{
									componentEdge.generalFlag = true;
								}
							}
						}
					}
					bool result = false;
					bool edgeKeyCreated = false;
					foreach (object edgeSelectionComponentObj in this.components)
					{
						Component edgeSelectionComponent = (Component)edgeSelectionComponentObj;
						bool edgeSelectionDiffers = false;
						ArrayList targetEdges = new ArrayList();
						foreach (Edge candidateEdge in edgeSelectionComponent.ar_Edges)
						{
							if (candidateEdge.generalFlag)
							{
								targetEdges.Add(candidateEdge);
								// edgeSelectionDiffers marks a component whose edge selection would change.
								if (!candidateEdge.selected)
								{
									edgeSelectionDiffers = true;
								}
							}
							else if (candidateEdge.selected)
							{
								edgeSelectionDiffers = true;
							}
						}
						// Same rule as for vertices: replace everywhere when createKey is false,
						// or only where the selection differs, under a single edge selection key.
						if (edgeSelectionDiffers || !createKey)
						{
							if (createKey && !edgeKeyCreated)
							{
								edgeKeyCreated = true;
								this.operation.modelDesigner.undoRedoManager.CreateEdgeSelectionKey();
							}
							edgeSelectionComponent.MergeEdgeSelection(targetEdges, ModelDesigner.SelectionOperator.replace);
							this.operation.modelDesigner.changeFlags.selectionChanged = true;
							result = true;
						}
					}
					return result;
				}
				return false;
			}

			/// <summary>
			/// Changes no selection itself; it sets updateUVTo3D and redraws every view.
			/// </summary>
			protected override void SelectPolyByUVVertex()
			{
				this.operation.updateUVTo3D = true;
				this.graphicWindow.UpdateAllViews();
			}
		}
	}
}
