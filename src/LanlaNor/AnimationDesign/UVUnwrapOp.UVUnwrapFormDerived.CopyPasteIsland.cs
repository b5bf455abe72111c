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
			/// Copies the UV layout of every island matched by 'Select Similar' onto the mesh
			/// regions found by topology, rebuilding the per-vertex UV attaching groups of each
			/// target vertex. Each source island is confirmed or unconfirmed in the undo system on
			/// its own.
			/// </summary>
			public void TopoCopy_Old()
			{
				// Source islands are the current islands that match a stored 'Select Similar'
				// source; each island is added at most once because of the break.
				ArrayList arrayList = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					foreach (UVUnwrapFormDerived.SimilarSelectSrcIsland similarSelectSrcIsland in this.selectSimilarSrcIslands)
					{
						if (similarSelectSrcIsland.IsTheSame(uvisland))
						{
							arrayList.Add(uvisland);
							break;
						}
					}
				}
				if (arrayList.Count == 0)
				{
					this.operation.graphicWindow.myMessageBox.Show("No source islands collected. Please perform 'Select Similar' first.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
				else
				{
					if (this.operation.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
					{
						this.operation.graphicWindow.myMessageBox.Show("This operation only works in 3D polygon mode.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return;
					}
					if (arrayList.Count > 0)
					{
						System.Windows.Forms.Cursor cursor = this.Cursor;
						this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
						// The undo record starts empty; any failure below is rolled back to it in
						// the catch block.
						ModelDesigner.UndoRedoManager.Record record = this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVKey("Topo copy", this.ComponentCurrent, new ArrayList());
						if (record == null)
						{
							this.Cursor = cursor;
						}
						if (record != null)
						{
							bool @checked = this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked;
							// UV/polygon selection sync is turned off while the mesh is rewritten,
							// so selection changes made during the copy are not mirrored. The
							// previous state is restored after the try block, on success or
							// failure.
							this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked = false;
							this.operation.SynchronizeUVSelectionAndPolygonSelection = false;
							try
							{
								// Reset the mark on every polygon, then mark only the polygons of
								// the source islands; matched targets are marked the same way
								// further down.
								foreach (object componentObj in this.components)
								{
									Component component = (Component)componentObj;
									foreach (BasePolygon basePolygon in component.ar_Polys)
									{
										((Polygon)basePolygon).isOldPoly = false;
									}
								}
								foreach (object uvisland2Obj in arrayList)
								{
									UVUnwrapOp.UVIsland uvisland2 = (UVUnwrapOp.UVIsland)uvisland2Obj;
									foreach (object polygonObj in uvisland2.polys)
									{
										Polygon polygon = (Polygon)polygonObj;
										polygon.isOldPoly = true;
									}
								}
								for (int i = 0; i < arrayList.Count; i++)
								{
									UVUnwrapOp.UVIsland uvisland3 = (UVUnwrapOp.UVIsland)arrayList[i];
									// Maps each source vertex to its UV groups: each group holds
									// one UV and the polygons sharing that UV at the vertex. A
									// vertex on a UV seam has several entries.
									Hashtable hashtable = new Hashtable();
									foreach (UVUnwrapOp.UVVertex uvvertex in uvisland3.uvVertices)
									{
										ArrayList arrayList2 = new ArrayList();
										foreach (BasePolygon polygon2 in uvvertex.vagPolys)
										{
											arrayList2.Add(polygon2);
										}
										UVUnwrapOp.UVPolyGroup uvpolyGroup = new UVUnwrapOp.UVPolyGroup(new Vector2(uvvertex.vagu, uvvertex.vagv), arrayList2);
										if (hashtable[uvvertex.vertex] == null)
										{
											hashtable[uvvertex.vertex] = new ArrayList();
										}
										((ArrayList)hashtable[uvvertex.vertex]).Add(uvpolyGroup);
									}
									ArrayList arrayList3 = new ArrayList();
									// Open border edges of the source island: polygon edges with a
									// face on one side only.
									foreach (UVUnwrapOp.UVEdge uvedge in uvisland3.uvEdges)
									{
										if (uvedge.isPolygonEdge && (uvedge.faceA == null || uvedge.faceB == null))
										{
											arrayList3.Add(uvedge);
										}
									}
									// generalFlag marks exactly the polygons of the current source
									// island.
									foreach (object component2Obj in this.components)
									{
										Component component2 = (Component)component2Obj;
										foreach (BasePolygon basePolygon2 in component2.ar_Polys)
										{
											((Polygon)basePolygon2).generalFlag = false;
										}
									}
									foreach (object obj5 in uvisland3.polys)
									{
										((Polygon)obj5).generalFlag = true;
									}
									ArrayList arrayList4 = new ArrayList();
									foreach (Component component3 in this.components)
									{
										// Shape cache for the polygons of this component. Source
										// island polygons are added too, because the island may
										// belong to another component.
										Hashtable hashtable2 = new Hashtable();
										foreach (Polygon polygon3 in component3.ar_Polys)
										{
											hashtable2[polygon3] = new UVUnwrapOp.PolygonShape(polygon3);
										}
										foreach (Polygon polygon4 in uvisland3.polys)
										{
											hashtable2[polygon4] = new UVUnwrapOp.PolygonShape(polygon4);
										}
										ArrayList arrayList5 = new ArrayList();
										ArrayList arrayList6 = new ArrayList();
										ArrayList arrayList7 = new ArrayList();
										ArrayList arrayList8 = new ArrayList();
										ArrayList arrayList9 = new ArrayList();
										ArrayList arrayList10 = new ArrayList();
										foreach (BasePolygon basePolygon5 in component3.ar_Polys)
										{
											Polygon polygon5 = (Polygon)basePolygon5;
											polygon5.generalFlag1 = !polygon5.selected;
										}
										ArrayList arrayList11 = new ArrayList();
										ArrayList arrayList12 = new ArrayList();
										// Candidate start edges: first the open border edges of
										// this component's islands, each with the polygon that
										// owns it, then every edge of the component with no owning
										// polygon (null).
										foreach (UVUnwrapOp.UVIsland uvisland4 in this.uvIslands)
										{
											if (uvisland4.component == component3)
											{
												foreach (UVUnwrapOp.UVEdge uvedge2 in uvisland4.uvEdges)
												{
													if (uvedge2.isPolygonEdge && (uvedge2.faceA == null || uvedge2.faceB == null))
													{
														Polygon item = (uvedge2.faceA != null) ? uvedge2.faceA.uvPoly.poly : uvedge2.faceB.uvPoly.poly;
														arrayList11.Add(uvedge2.polyEdge);
														arrayList12.Add(item);
													}
												}
											}
										}
										foreach (Edge edge in component3.ar_Edges)
										{
											arrayList11.Add(edge);
											arrayList12.Add(null);
										}
										for (int j = 0; j < arrayList11.Count; j++)
										{
											Edge srcEdge = (Edge)arrayList11[j];
											Polygon srcSharingPoly = (Polygon)arrayList12[j];
											Hashtable[] array = new Hashtable[2];
											Hashtable[] array2 = new Hashtable[2];
											Hashtable[] array3 = new Hashtable[2];
											Hashtable[] twinVertex2PolyMap = new Hashtable[2];
											Hashtable[] twinPoly2VertexMap = new Hashtable[2];
											Hashtable[] trueArray = new Hashtable[2];
											UVUnwrapOp.UVIsland.SelectSimilar(this, this.SimilarWeight, this.IsSimilarSymmetrical, this.ConfineToSimilarIslandsOnly, srcEdge, srcSharingPoly, uvisland3, arrayList3, hashtable2, array, array2, array3, twinVertex2PolyMap, twinPoly2VertexMap, trueArray);
											// SelectSimilar fills up to two result slots per start
											// edge; a null slot means no match for it, and only
											// filled slots are kept. The six lists stay
											// index-aligned.
											for (int k = 0; k < 2; k++)
											{
												if (array[k] != null)
												{
													arrayList5.Add(array[k]);
													arrayList6.Add(array2[k]);
													arrayList7.Add(array3[k]);
													arrayList8.Add(twinVertex2PolyMap[k]);
													arrayList9.Add(twinPoly2VertexMap[k]);
													arrayList10.Add(trueArray[k]);
												}
											}
										}
										if (arrayList5.Count > 0)
										{
											// Polygons that received a match are marked like the
											// source polygons, presumably so later start edges and
											// islands treat them the same way.
											foreach (object hashtable3Obj in arrayList5)
											{
												Hashtable hashtable3 = (Hashtable)hashtable3Obj;
												foreach (object polygon6Obj in hashtable3.Keys)
												{
													Polygon polygon6 = (Polygon)polygon6Obj;
													polygon6.isOldPoly = true;
												}
											}
											arrayList4.Add(component3);
											for (int l = 0; l < arrayList5.Count; l++)
											{
												Hashtable hashtable4 = (Hashtable)arrayList5[l];
												Hashtable hashtable5 = (Hashtable)arrayList6[l];
												// Keys of this map have the flag cleared and their
												// mapped polygons have it set.
												foreach (Polygon polygon7 in hashtable4.Keys)
												{
													polygon7.isUVTopoCopySrc = false;
													((Polygon)hashtable4[polygon7]).isUVTopoCopySrc = true;
												}
												// Keys are vertices of the target region; values are
												// the source vertices used to look up the UV groups
												// collected above.
												Hashtable hashtable6 = (Hashtable)arrayList9[l];
												foreach (object vertexObj in hashtable6.Keys)
												{
													Vertex vertex = (Vertex)vertexObj;
													Vertex vertex2 = (Vertex)hashtable6[vertex];
													ArrayList arrayList13 = new ArrayList();
													ArrayList arrayList14 = new ArrayList();
													// Gather the current UV groups of the target vertex:
													// a single group takes all polygons from its smooth
													// groups, otherwise group 0 is stored inline and
													// groups 1..n-1 in the extended array.
													if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups == 1)
													{
														ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
														Vector2 item2 = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v);
														arrayList13.Add(allPolysFromSmoothGroups);
														arrayList14.Add(item2);
													}
													else
													{
														for (int m = 0; m < (int)vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; m++)
														{
															Vector2 item3;
															BasePolygon[] polyArray;
															if (m == 0)
															{
																item3 = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v);
																polyArray = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0);
															}
															else
															{
																item3 = new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1].u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1].v);
																polyArray = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[m - 1]);
															}
															ArrayList arrayList19 = new ArrayList();
															foreach (Polygon item4 in polyArray)
															{
																arrayList19.Add(item4);
															}
															arrayList13.Add(arrayList19);
															arrayList14.Add(item3);
														}
													}
													// Translate each source UV group into target
													// polygons through the polygon map, keeping its UV.
													ArrayList arrayList20 = new ArrayList();
													ArrayList arrayList21 = new ArrayList();
													foreach (UVUnwrapOp.UVPolyGroup uvpolyGroup2 in (ArrayList)hashtable[vertex2])
													{
														arrayList21.Add(uvpolyGroup2.uv);
														ArrayList arrayList22 = new ArrayList();
														foreach (Polygon key in uvpolyGroup2.polys)
														{
															arrayList22.Add(hashtable5[key]);
														}
														arrayList20.Add(arrayList22);
													}
													// Set generalFlag3 on every polygon of the existing
													// groups, then clear it on polygons covered by a
													// copied group, so only polygons the copy does not
													// touch keep it.
													foreach (object obj9 in arrayList13)
													{
														foreach (object polygon11Obj in ((ArrayList)obj9))
														{
															Polygon polygon11 = (Polygon)polygon11Obj;
															polygon11.generalFlag3 = true;
														}
													}
													foreach (object obj11 in arrayList20)
													{
														foreach (object polygon12Obj in ((ArrayList)obj11))
														{
															Polygon polygon12 = (Polygon)polygon12Obj;
															polygon12.generalFlag3 = false;
														}
													}
													// Strip covered polygons from the existing groups
													// and drop groups left empty. Example: existing
													// groups {A,B} and {C}, copied group {C}: {A,B} is
													// kept, {C} is replaced by the copied group, giving
													// 2 groups.
													ArrayList arrayList23 = new ArrayList();
													foreach (ArrayList arrayList24 in arrayList13)
													{
														ArrayList arrayList25 = new ArrayList();
														arrayList23.Add(arrayList25);
														foreach (object polygon13Obj in arrayList24)
														{
															Polygon polygon13 = (Polygon)polygon13Obj;
															if (polygon13.generalFlag3)
															{
																arrayList25.Add(polygon13);
															}
														}
													}
													arrayList13 = arrayList23;
													ArrayList arrayList26 = new ArrayList();
													ArrayList arrayList27 = new ArrayList();
													for (int n = 0; n < arrayList13.Count; n++)
													{
														ArrayList arrayList28 = (ArrayList)arrayList13[n];
														Vector2 value = (Vector2)arrayList14[n];
														if (arrayList28.Count > 0)
														{
															arrayList26.Add(arrayList28);
															arrayList27.Add(value);
														}
													}
													for (int num = 0; num < arrayList20.Count; num++)
													{
														ArrayList value2 = (ArrayList)arrayList20[num];
														Vector2 value3 = (Vector2)arrayList21[num];
														arrayList26.Add(value2);
														arrayList27.Add(value3);
													}
													// The group count is stored as a short. Group 0 goes
													// inline and the rest in an extended array of
													// Count-1 entries, which stays null when there is
													// one group.
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups = (short)arrayList27.Count;
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0 = default(LanlaNor.VertexAttachingGroup);
													vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = null;
													if (arrayList27.Count > 1)
													{
														vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = new LanlaNor.VertexAttachingGroup[arrayList27.Count - 1];
													}
													for (int num2 = 0; num2 < arrayList27.Count; num2++)
													{
														Vector2 vector = (Vector2)arrayList27[num2];
														ArrayList arrayList29 = (ArrayList)arrayList26[num2];
														int[] array4 = new int[arrayList29.Count];
														for (int num3 = 0; num3 < arrayList29.Count; num3++)
														{
															array4[num3] = ((Polygon)arrayList29[num3]).polyIndexInArray;
														}
														if (num2 == 0)
														{
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = vector.X;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = vector.Y;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended = array4;
														}
														else
														{
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[num2 - 1].u = vector.X;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[num2 - 1].v = vector.Y;
															vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[num2 - 1].polysExtended = array4;
														}
													}
													// Re-derive the smooth-group assignment from the
													// rewritten attaching groups.
													BaseVertex.AssignAttachingSmoothGroup(vertex);
												}
											}
										}
									}
									// Confirm only when some component changed; otherwise the
									// temporary key is dropped.
									if (arrayList4.Count > 0)
									{
										this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
										foreach (Component component4 in arrayList4)
										{
											// Normals are saved before UpdateMesh and reapplied
											// after it, so rebuilding the mesh for the new UVs
											// does not replace the shading normals.
											ArrayList normals = component4.RetrieveNormals();
											component4.UpdateMesh();
											component4.ApplyNormals(normals);
										}
										continue;
									}
									this.operation.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
								}
							}
							catch (System.Exception exception)
							{
								if (AbstractGraphicWindow.DebugingStatic)
								{
									System.Windows.Forms.MessageBox.Show(exception.ToString());
								}
								this.operation.modelDesigner.undoRedoManager.RecoverFromKey(record);
							}
							this.mnuSynchronizeUVSelectionAndPolygonSelection.Checked = @checked;
							this.operation.SynchronizeUVSelectionAndPolygonSelection = @checked;
							this.Cursor = cursor;
							this.FlipStateUpdateNeeded = true;
							this.UpdateMeshUVMappings();
							this.FullRender();
						}
					}
				}
			}

			/// <summary>
			/// Remembers the first island, in island-list order, that contains any selected UV
			/// vertex as the paste source. Nothing changes if none is selected.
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
				ArrayList arrayList = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					foreach (object uvvertexObj in uvisland.uvVertices)
					{
						UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)uvvertexObj;
						uvvertex.generalFlag = false;
					}
					// Selected UV vertices are flagged again for each island because the flags of
					// this island's vertices were just cleared.
					foreach (object uvvertex2Obj in this.selectedUVVerticesInternal)
					{
						UVUnwrapOp.UVVertex uvvertex2 = (UVUnwrapOp.UVVertex)uvvertex2Obj;
						uvvertex2.generalFlag = true;
					}
					foreach (object obj3 in uvisland.uvVertices)
					{
						if (((UVUnwrapOp.UVVertex)obj3).generalFlag)
						{
							arrayList.Add(uvisland);
							break;
						}
					}
				}
				if (arrayList.Count > 0)
				{
					this.copySourceIsland = (UVUnwrapOp.UVIsland)arrayList[0];
				}
			}

			/// <summary>
			/// Pastes the stored source island onto every other island that holds a selected UV
			/// vertex. The undo key is confirmed only if at least one paste reports a change.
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
				ArrayList arrayList = new ArrayList();
				foreach (UVUnwrapOp.UVIsland uvisland in this.uvIslands)
				{
					// The source island is never its own paste target here.
					if (uvisland != this.copySourceIsland)
					{
						foreach (object obj in uvisland.uvVertices)
						{
							UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)obj;
							uvvertex.generalFlag = false;
						}
						foreach (object obj2 in this.selectedUVVerticesInternal)
						{
							UVUnwrapOp.UVVertex uvvertex2 = (UVUnwrapOp.UVVertex)obj2;
							uvvertex2.generalFlag = true;
						}
						foreach (object obj4 in uvisland.uvVertices)
						{
							if (((UVUnwrapOp.UVVertex)obj4).generalFlag)
							{
								arrayList.Add(uvisland);
								break;
							}
						}
					}
				}
				if (arrayList.Count > 0)
				{
					System.Windows.Forms.Cursor cursor = this.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					this.operation.BuildingSeams = false;
					this.CreateTemperaryUVMoveKey("Paste uv island", true);
					try
					{
						bool flag = false;
						foreach (object obj3 in arrayList)
						{
							UVUnwrapOp.UVIsland uvisland2 = (UVUnwrapOp.UVIsland)obj3;
							if (UVUnwrapOp.UVIsland.Paste(this.ComponentCurrent, this.copySourceIsland, uvisland2, isForSymmetry, null))
							{
								flag = true;
							}
						}
						if (flag)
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
				if (this.uvVerticesInternal == null || this.uvVerticesInternal.Count == 0)
				{
					return;
				}
				this.savedUVs = new ArrayList();
				foreach (UVUnwrapOp.UVVertex uvvertex in this.uvVerticesInternal)
				{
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
				if (this.savedUVs == null || this.uvVerticesInternal == null || this.savedUVs.Count != this.uvVerticesInternal.Count)
				{
					return;
				}
				this.CreateTemperaryUVMoveKey("Paste uvs", true);
				this.ConfirmUVMoveKey();
				for (int i = 0; i < this.uvVerticesInternal.Count; i++)
				{
					UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)this.uvVerticesInternal[i];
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

			private ArrayList savedUVs;

			/// <summary>
			/// Pastes the stored source island onto groups of selected polygons. When mirroring and
			/// the whole selection lies inside the source island, the paste is done within that
			/// island; otherwise each selection group is first given its own UV map and then pasted
			/// onto.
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
				// Subdivided components are skipped without a message.
				if (component.Subdivided)
				{
					return;
				}
				ArrayList arrayList = new ArrayList();
				foreach (BasePolygon basePolygon in component.ar_Polys)
				{
					if (basePolygon.selected)
					{
						arrayList.Add(basePolygon);
					}
				}
				bool flag = false;
				// A selection larger than the source island cannot lie inside it, so the
				// containment test is skipped.
				if (isForSymmetry && arrayList.Count <= this.copySourceIsland.polys.Count)
				{
					flag = true;
					foreach (object itemObj in arrayList)
					{
						Polygon item = (Polygon)itemObj;
						if (!this.copySourceIsland.polys.Contains(item))
						{
							flag = false;
							break;
						}
					}
				}
				ArrayList arrayList2 = new ArrayList();
				if (!flag)
				{
					// The second argument is true only when the source island is a single polygon.
					arrayList2 = Util.BuildPolygonSelectionGroups(arrayList, this.copySourceIsland.polys.Count == 1);
					ArrayList arrayList3 = new ArrayList();
					foreach (object polygonSelectionGroupObj in arrayList2)
					{
						Util.PolygonSelectionGroup polygonSelectionGroup = (Util.PolygonSelectionGroup)polygonSelectionGroupObj;
						// Without mirroring, a group must match the source in polygon and vertex
						// counts. Any group that overlaps the source island is dropped as well,
						// because the source cannot be pasted onto itself.
						if (!isForSymmetry && !UVUnwrapOp.UVIsland.TwoPolyArraysHaveTheSameNumberPolygonsAndVertices(polygonSelectionGroup.polys, this.copySourceIsland.polys))
						{
							arrayList3.Add(polygonSelectionGroup);
						}
						else
						{
							foreach (object obj2 in polygonSelectionGroup.polys)
							{
								Polygon polygon = (Polygon)obj2;
								polygon.generalFlag = false;
							}
							// Flags are cleared on the group and then set on the source polygons,
							// so a flag left set in the group means the two overlap.
							foreach (object polygon2Obj in this.copySourceIsland.polys)
							{
								Polygon polygon2 = (Polygon)polygon2Obj;
								polygon2.generalFlag = true;
							}
							bool flag2 = false;
							foreach (object polygon3Obj in polygonSelectionGroup.polys)
							{
								Polygon polygon3 = (Polygon)polygon3Obj;
								if (polygon3.generalFlag)
								{
									flag2 = true;
									break;
								}
							}
							if (flag2)
							{
								arrayList3.Add(polygonSelectionGroup);
							}
						}
					}
					foreach (Util.PolygonSelectionGroup item2 in arrayList3)
					{
						arrayList2.Remove(item2);
					}
				}
				if (flag || arrayList2.Count > 0)
				{
					System.Windows.Forms.Cursor cursor = this.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					UVUnwrapOp.UVIsland uvisland = this.copySourceIsland;
					this.operation.BuildingSeams = false;
					if (flag)
					{
						this.CreateTemperaryUVMoveKey("Paste uv island", true);
					}
					else
					{
						ArrayList arrayList4 = new ArrayList();
						foreach (object polygonSelectionGroup2Obj in arrayList2)
						{
							Util.PolygonSelectionGroup polygonSelectionGroup2 = (Util.PolygonSelectionGroup)polygonSelectionGroup2Obj;
							foreach (Polygon item3 in polygonSelectionGroup2.polys)
							{
								arrayList4.Add(item3);
							}
						}
						// The texture-group undo key covers every polygon that will be remapped.
						this.operation.modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey("Paste uv island", component, arrayList4);
					}
					try
					{
						if (flag)
						{
							UVUnwrapOp.UVIsland.Paste(component, this.copySourceIsland, this.copySourceIsland, isForSymmetry, arrayList);
							this.FullRender();
							this.UpdateMeshUVMappings();
						}
						else
						{
							foreach (object polygonSelectionGroup3Obj in arrayList2)
							{
								Util.PolygonSelectionGroup polygonSelectionGroup3 = (Util.PolygonSelectionGroup)polygonSelectionGroup3Obj;
								ArrayList arrayList5 = new ArrayList();
								foreach (Polygon item4 in polygonSelectionGroup3.polys)
								{
									arrayList5.Add(item4);
								}
								// Each group gets a fresh UV map so it becomes an island of its
								// own before the paste.
								this.operation.CreateUVMapFromUVObject(component, arrayList5, false);
							}
							ArrayList normals = component.RetrieveNormals();
							component.UpdateMesh();
							component.ApplyNormals(normals);
							this.operation.modelDesigner.graphicWindow.UpdateAllViews();
							// Rebuilding items replaces the island objects, so the source and the
							// targets are found again below by comparing their polygon sets.
							this.BuildItems();
							this.operation.UpdateItems();
							this.operation.CollectTextureGroupingInfo();
							this.operation.UpdateTextureGroupList(string.Empty);
							// Falls back to the old island object if no rebuilt island has the
							// same polygons.
							UVUnwrapOp.UVIsland uvisland2 = uvisland;
							foreach (UVUnwrapOp.UVIsland uvisland3 in this.uvIslands)
							{
								if (UVUnwrapOp.UVIsland.AreTwoPolyArraysTheSame(uvisland3.polys, uvisland.polys))
								{
									uvisland2 = uvisland3;
									break;
								}
							}
							if (uvisland2 != null)
							{
								this.copySourceIsland = uvisland2;
								ArrayList arrayList6 = new ArrayList();
								foreach (Util.PolygonSelectionGroup targetPolyGroup in arrayList2)
								{
									foreach (UVUnwrapOp.UVIsland uvisland4 in this.uvIslands)
									{
										if (UVUnwrapOp.UVIsland.AreTwoPolyArraysTheSame(uvisland4.polys, targetPolyGroup.polys))
										{
											arrayList6.Add(uvisland4);
											break;
										}
									}
								}
								if (arrayList6.Count > 0)
								{
									foreach (object uvisland5Obj in arrayList6)
									{
										UVUnwrapOp.UVIsland uvisland5 = (UVUnwrapOp.UVIsland)uvisland5Obj;
										UVUnwrapOp.UVIsland.Paste(component, uvisland2, uvisland5, isForSymmetry, null);
									}
									this.FullRender();
									this.UpdateMeshUVMappings();
								}
							}
						}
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
			/// Mirrors the UV selection into the 3D selection for the current object mode, only
			/// while the editor has focus. If the opposite sync is in progress, its flag is cleared
			/// and nothing is selected, which stops the two directions from triggering each other.
			/// </summary>
			public void SynChronize3DSelectionByUVSelection()
			{
				if (!this.SynChronizingUVSelectionBy3DSelection)
				{
					if (base.ContainsFocus)
					{
						if (this.operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
						{
							if (this.SelectPolyByUVVertex(false))
							{
								// The flag records that the 3D selection was just changed from the
								// UV side, so the reverse path can tell where the change came
								// from.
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
			/// Replaces the vertex selection of each component with the vertices under the selected
			/// UV vertices. Returns true if any component's selection was replaced.
			/// </summary>
			private bool SelectVertexByUVVertex(bool createKey)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}
				if (this.HasContents)
				{
					foreach (object obj in this.components)
					{
						Component component = (Component)obj;
						foreach (BaseVertex baseVertex in component.ar_Vertexs)
						{
							((Vertex)baseVertex).generalFlag = false;
						}
					}
					foreach (object obj2 in this.selectedUVVerticesInternal)
					{
						UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)obj2;
						uvvertex.vertex.generalFlag = true;
					}
					bool result = false;
					bool flag = false;
					foreach (Component component2 in this.components)
					{
						ArrayList arrayList = new ArrayList();
						bool flag2 = false;
						foreach (Vertex vertex in component2.ar_Vertexs)
						{
							if (vertex.generalFlag)
							{
								arrayList.Add(vertex);
								// Vertex selection is read as weight == 1; flag2 records that the
								// current selection differs from the target set.
								if (vertex.weight != 1f)
								{
									flag2 = true;
								}
							}
							else if (vertex.weight == 1f)
							{
								flag2 = true;
							}
						}
						// With createKey the selection is replaced only where it changes, and at
						// most one undo key is created for all components. Without it, every
						// component is replaced.
						if (flag2 || !createKey)
						{
							if (createKey && !flag)
							{
								flag = true;
								this.operation.modelDesigner.undoRedoManager.CreateVertexSelectionKey();
							}
							component2.MergeVertexSelection(arrayList, ModelDesigner.SelectionOperator.replace);
							this.operation.modelDesigner.changeFlags.selectionChanged = true;
							result = true;
						}
					}
					return result;
				}
				return false;
			}

			/// <summary>
			/// Replaces the edge selection from the UV side. In UV edge mode the selected UV
			/// polygon edges are used; otherwise an edge is taken when both its end vertices are
			/// under selected UV vertices.
			/// </summary>
			private bool SelectEdgeByUVVertex(bool createKey)
			{
				if (this.operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}
				if (this.HasContents)
				{
					foreach (object obj in this.components)
					{
						Component component = (Component)obj;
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
						foreach (object obj3 in this.selectedUVVerticesInternal)
						{
							UVUnwrapOp.UVVertex uvvertex = (UVUnwrapOp.UVVertex)obj3;
							uvvertex.vertex.generalFlag = true;
						}
						foreach (object obj4 in this.components)
						{
							Component component2 = (Component)obj4;
							foreach (Edge edge2 in component2.ar_Edges)
							{
								if (component2.ar_Vertexs[(int)component2.ar_EdgeGeometryInfos[edge2.edgeIndexInArray].vertA].generalFlag && component2.ar_Vertexs[(int)component2.ar_EdgeGeometryInfos[edge2.edgeIndexInArray].vertB].generalFlag)
								{
									edge2.generalFlag = true;
								}
							}
						}
					}
					bool result = false;
					bool flag = false;
					foreach (object component3Obj in this.components)
					{
						Component component3 = (Component)component3Obj;
						bool flag2 = false;
						ArrayList arrayList = new ArrayList();
						foreach (Edge edge3 in component3.ar_Edges)
						{
							if (edge3.generalFlag)
							{
								arrayList.Add(edge3);
								// flag2 marks a component whose edge selection would change.
								if (!edge3.selected)
								{
									flag2 = true;
								}
							}
							else if (edge3.selected)
							{
								flag2 = true;
							}
						}
						if (flag2 || !createKey)
						{
							if (createKey && !flag)
							{
								flag = true;
								this.operation.modelDesigner.undoRedoManager.CreateEdgeSelectionKey();
							}
							component3.MergeEdgeSelection(arrayList, ModelDesigner.SelectionOperator.replace);
							this.operation.modelDesigner.changeFlags.selectionChanged = true;
							result = true;
						}
					}
					return result;
				}
				return false;
			}

			/// <summary>
			/// Only raises the UV-to-3D update request and redraws; the selection itself is applied
			/// where that flag is read.
			/// </summary>
			protected override void SelectPolyByUVVertex()
			{
				this.operation.updateUVTo3D = true;
				this.graphicWindow.UpdateAllViews();
			}
		}
	}
}
