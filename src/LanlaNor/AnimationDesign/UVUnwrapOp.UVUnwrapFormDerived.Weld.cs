/*
 * Weld, split, sew and merge operations on the UV points of the unwrap form, which change UV
 * coordinates or the attaching groups (vag) that tie polygons to a mesh vertex. Most edits follow
 * the same order: flag the affected mesh vertices, open a temporary undo key, change coordinates
 * or groups, rebuild the mesh while keeping its normals, then confirm the key or recover from it
 * on failure. The generalFlag fields on vertices, UV points, edges and polygons are shared scratch
 * state, so each method clears or sets them before it reads them. SplitOrSewByEdges routes to
 * Split, SewSelectedEdges or the operation's seam code depending on which edges end up selected.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{

		#region UI Class 
		private partial class UVUnwrapFormDerived : UVUnwrapForm
		{
			/// <summary>
			/// The first unlocked selected point becomes the target and the rest are welded onto
			/// it, meeting at their average, with an undo key; with fewer than two unlocked points
			/// nothing happens.
			/// </summary>
			protected override void Weld()
			{
				ArrayList verts = new ArrayList();
				UVVertex targetVert = null;
				foreach (UVVertex v in selectedUVVerticesInternal)
				{
					// Locked points are skipped here, so they can neither move nor become the
					// target.
					if (v.locked == true) continue;

					if (targetVert == null)
					{
						targetVert = v;
						continue;
					}

					verts.Add(v);
				}
				// Runs only when at least one point besides the target exists; the bool result is
				// ignored.
				if (verts.Count > 0) Weld(verts, targetVert, true, true);
			}
			/// <summary>
			/// Shorthand for the full weld with island alignment turned off.
			/// </summary>
			private bool Weld(
				ArrayList verts,
				UVVertex targetVert,
				bool shiftToAvePos, bool createKey)
			{
				return Weld(verts, targetVert, shiftToAvePos, createKey, false);
			}
			/// <summary>
			/// Returns true when any UV coordinate or mesh attaching group changed. targetVert must
			/// be non-null, and in island mode verts must have at least one entry. The caller's
			/// verts list is changed: the target is appended to it.
			/// </summary>
			private bool Weld(
                ArrayList verts,
                UVVertex targetVert,
                bool shiftToAvePos, bool createKey,
				bool alignWholeIsland)
			{
				// Returns before touching the cursor or the undo manager.
				if (operation.modelDesigner.UIProcessBlocked) return false;
				bool result = false;
				Cursor oldCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				
				// average the u and v
				Vector2 ave = new Vector2(targetVert.vagu, targetVert.vagv);
				foreach (UVVertex v in verts)
				{
					ave += new Vector2(v.vagu, v.vagv);
				}
				// The target counts in the average, so the divisor is one more than verts.Count:
				// target (0,0) with (1,0) and (0,1) sums to (1,1), times 1/3 gives (0.333, 0.333).
				// Locked entries in verts still count here even though they are not moved below.
				ave *= 1.0f / (1 + verts.Count);

				// Create Key
				
				if (createKey)
				{
					// The undo key must cover every mesh vertex behind the welded points, target
					// included.
					ArrayList vertices = new ArrayList();
					ArrayList uvVertices = new ArrayList();
					foreach(UVVertex uvV in verts) uvVertices.Add(uvV);
					uvVertices.Add(targetVert);

					// Flags are cleared on the whole current component, set on the welded points'
					// vertices, then read back, so each mesh vertex is listed once and only
					// vertices of ComponentCurrent are kept.
					foreach (Vertex v in this.ComponentCurrent.ar_Vertexs)
					{
						v.generalFlag = false;
					}
					foreach (UVVertex uvV in uvVertices)
					{
						uvV.vertex.generalFlag = true;
					}
					foreach (Vertex v in this.ComponentCurrent.ar_Vertexs)
					{
						if (v.generalFlag == true)
							vertices.Add(v);
					}
					// Two points on one mesh vertex mean their attaching groups will be merged,
					// which needs the fuller UV key; otherwise only coordinates move and a move
					// key is enough.
					bool sameVertexExist = false;
					if (!alignWholeIsland)
					{
						for (int i = 0; i < uvVertices.Count; i++)
						{
							UVVertex uvV1 = (UVVertex)uvVertices[i];
							for (int j = (i + 1); j < uvVertices.Count; j++)
							{
								UVVertex uvV2 = (UVVertex)uvVertices[j];
								if (uvV1.vertex == uvV2.vertex)
								{
									sameVertexExist = true;
									break;
								}
							}
							if (sameVertexExist) break;
						}
					}
					if (sameVertexExist)
					{
						this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVKey("Weld UV vertex",
							this.ComponentCurrent, vertices);
					}
					else
					{
						this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey("Move UV vertex",
							this.ComponentCurrent, vertices);
						if (alignWholeIsland)
						{
							// Island mode never reaches the confirm near the end of the try block,
							// so its key is confirmed here, before the move.
							this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						}
					}
				}
				// Weld UV Vertices
				try
				{
					bool posChanged = false;
					bool uvChanged = false;
					if (alignWholeIsland)
					{
						// Only the first entry of verts is used; uvDiff brings it onto the target,
						// e.g. target (0.5,0.5) and moving point (0.2,0.4) give (0.3,0.1).
						UVVertex movingVertex = (UVVertex)verts[0];
						Vector2 uvDiff = new Vector2(targetVert.vagu - movingVertex.vagu,
							targetVert.vagv - movingVertex.vagv);

						ArrayList uvIslandsToMove = new ArrayList();
						uvIslandsToMove.Add(movingVertex.uvIsland);
						// Any other island with a point whose pos equals the moving point's pos is
						// shifted by the same offset, so islands joined at that point stay
						// together.
						foreach (UVIsland uvIsland in uvIslands)
						{
							bool bMoveWhole = false;
							if (uvIsland == movingVertex.uvIsland) continue;
							foreach (UVVertex uvV in uvIsland.uvVertices)
							{
								if (uvV.pos == movingVertex.pos)
								{
									bMoveWhole = true;
									break;
								}
							}
							if (bMoveWhole) uvIslandsToMove.Add(uvIsland);
						}
						foreach (UVIsland uvIsland in uvIslandsToMove)
						{
							foreach (UVVertex v in uvIsland.uvVertices)
							{
								v.vagu += uvDiff.X;
								v.vagv += uvDiff.Y;
							}

						}
					}
					else
					{
						// Each unlocked point takes the average, or else the target's pos and UV
						// coordinates.
						foreach (UVVertex v in verts)
						{
							if (v.locked == true) continue;
							if (shiftToAvePos)
							{
								v.vagu = ave.X;
								v.vagv = ave.Y;
							}
							else
							{
								v.pos = targetVert.pos;
								v.vagu = targetVert.vagu;
								v.vagv = targetVert.vagv;
							}
							uvChanged = true;
						}
						// The target moves to the average only when some point actually moved.
						if (uvChanged)
						{
							if (shiftToAvePos)
							{
								targetVert.vagu = ave.X;
								targetVert.vagv = ave.Y;
							}
						}
					}

					if (!alignWholeIsland) 
					{ 
						// Adding the target lets it join the groups below; flags are cleared
						// because they now mark points already grouped.
						verts.Add(targetVert); 
						foreach (UVVertex v in verts) { v.generalFlag = false; }
						ArrayList split_polygroups = new ArrayList();

						// Partitions the points by mesh vertex; v1 itself is never flagged but is
						// not revisited because j starts after i.
						for (int i = 0; i < verts.Count; i++)
						{
							UVVertex v1 = (UVVertex)verts[i];
							if (v1.generalFlag == true) continue;
							ArrayList polys = new ArrayList();
							split_polygroups.Add(polys);
							polys.Add(v1);
							for (int j = i + 1; j < verts.Count; j++)
							{
								UVVertex v2 = (UVVertex)verts[j];
								if (v2.generalFlag == true)
									continue;
								if (v2.vertex == v1.vertex)
								{
									polys.Add(v2);
									v2.generalFlag = true;
								}
							}
						}
						foreach (ArrayList polys in split_polygroups)
						{
							// A group with a single point has no attaching groups to merge.
							if (polys.Count <= 1)
								continue;
							posChanged = true;
							// The first point of each group keeps its attaching group; the
							// polygons of the others' groups are added to it (group 0 is
							// attachingGroup0, group n is attachingGroupsExtended[n-1]).
							UVVertex v1 = (UVVertex)polys[0];
							Vertex v = v1.vertex;

							ArrayList indexs_remove = new ArrayList();
							if (v1.vag == 0)
							{
								for (int i = 1; i < polys.Count; i++)
								{
									UVVertex v2 = (UVVertex)polys[i];
									VertexAttachingGroup vag;
									if (v2.vag == 0)
										vag = v2.vertex.component.ar_VertexAttachingGroupInfos[v2.vertex.vertexIndexInArray].attachingGroup0;
									else
										vag = v2.vertex.component.ar_VertexAttachingGroupInfos[v2.vertex.vertexIndexInArray].attachingGroupsExtended[v2.vag - 1];

									// For group 0 the polygon array is built with the vertex's
									// smoothGroup0 as well.
									VertexAttachingGroup.AddPolys(ref v.component.
										ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0,
										VertexAttachingGroup.GetPolyArray(v.component,
									ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, ref vag));
									// Indices are only collected here and removed after the loop,
									// so the indices read above stay valid while merging.
									indexs_remove.Add(v2.vag);
								}
							}
							else
							{
								for (int i = 1; i < polys.Count; i++)
								{
									UVVertex v2 = (UVVertex)polys[i];
									VertexAttachingGroup vag;
									if (v2.vag == 0)
										vag = v2.vertex.component.ar_VertexAttachingGroupInfos[v2.vertex.vertexIndexInArray].attachingGroup0;
									else
										vag = v2.vertex.component.ar_VertexAttachingGroupInfos[v2.vertex.vertexIndexInArray].attachingGroupsExtended[v2.vag - 1];

									VertexAttachingGroup.AddPolys(ref v.component.
										ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[v1.vag - 1]
										, VertexAttachingGroup.GetPolyArray(v.component, ref vag));
									indexs_remove.Add(v2.vag);
								}
							}
							Vertex.RemoveAttachingGroups_IndexBased(v, indexs_remove);
							// Smooth groups are reassigned after the group count changed.
							Vertex.AssignAttachingSmoothGroup(v);
						}

						if (posChanged)
						{
							// Normals are read before UpdateMesh and reapplied after, so the
							// rebuild keeps the current shading.
							ArrayList oldNormals = (targetVert.vertex.component.RetrieveNormals());
							((Component)targetVert.vertex.component).UpdateMesh();
							targetVert.vertex.component.ApplyNormals(oldNormals);
						}

						result = posChanged || uvChanged;

						if (createKey)
						{
							// A confirmed key needs a UV change; when nothing moved the temporary
							// key is dropped through UnconfirmTemperaryKey.
							if (uvChanged)
							{
								// With no group merge, the components only need their UV mappings
								// refreshed, and the selection is cleared.
								if (!posChanged)
								{
									foreach (Component c in components)
										c.UpdateMeshUVMappings();
									ClearSelectedItems();
								}
								itemPosChanged = true;
								this.FullRender();
								this.graphicWindow.UpdateAllViews();
								this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
							}
							else
							{
								this.operation.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
							}
						}
						// Runs in every non-island weld, with or without a key.
						this.UnifyEdgeUVSeamPeltFlags();
					}
				}
				catch (Exception ex)
				{
					// The cursor is restored first because the no-key path throws and skips the
					// restore at the end.
					this.Cursor = oldCursor;
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(ex.ToString());
					}
					// With a key the state is rolled back; without one a new, plain Exception is
					// thrown, so the lines after the catch do not run and the original exception
					// is not passed on.
					if (createKey)
					{
						this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					else
					{
						throw new Exception();
					}
				}

				// Runs after success and after a recovered failure alike.
				this.FlipStateUpdateNeeded = true;
				this.FullRender();
				UpdateMeshUVMappings();
				this.Cursor = oldCursor;
				return result;
			}
			/// <summary>
			/// Welds the unlocked selected points of the current mesh that lie within the UV
			/// selection radius of each other (in the window, as a pick reaches them): each such
			/// group goes to its average, and the points of one mesh vertex in it become one UV
			/// point, as Weld does, all as one undo step.
			/// </summary>
			protected override void WeldSelecteVertsWithThreshold()
			{
				// Nothing is done without a current component.
				if (operation.modelDesigner.UIProcessBlocked || this.ComponentCurrent == null) return;
				ArrayList candidates = new ArrayList();
				foreach (UVVertex v in selectedUVVerticesInternal)
				{
					// Only unlocked points of the current component take part; their polygon lists
					// are filled from the smooth group before vagPolys is read below, and the flag
					// marks them as not yet grouped.
					if (!v.locked && v.vertex.component == this.ComponentCurrent)
					{
						Vertex.FillAttachingGroupPolyArrayListFromSmoothGroup(v.vertex);
						v.generalFlag = true;
						candidates.Add(v);
					}
				}
				// Groups by nearness, each point joining the group of any point it is near.
				ArrayList groups = new ArrayList();
				foreach (UVVertex v in candidates)
				{
					if (!v.generalFlag) continue;
					v.generalFlag = false;
					ArrayList group = new ArrayList();
					group.Add(v);
					// The group grows while it is walked, so nearness chains: with an allowance of
					// 4, A–B at 3 and B–C at 3 put A, B and C together even though A–C is 6.
					for (int i = 0; i < group.Count; i++)
					{
						Vector2 p = GetUVWindowPoint(((UVVertex)group[i]).vagu, ((UVVertex)group[i]).vagv);
						foreach (UVVertex w in candidates)
						{
							// Distance is measured on window points from GetUVWindowPoint, not in
							// raw UV units, so the reach follows the view's zoom.
							if (w.generalFlag && (GetUVWindowPoint(w.vagu, w.vagv) - p).Length() <= UVUnwrapForm.SelectionAllowance)
							{
								w.generalFlag = false;
								group.Add(w);
							}
						}
					}
					// Points near no other point are left alone.
					if (group.Count > 1) groups.Add(group);
				}
				if (groups.Count == 0) return;

				// The polygons of each point are read before any group changes, so the points are
				// found by their polygons rather than by their (shifting) group indices.
				ArrayList vertices = new ArrayList();
				ArrayList welds = new ArrayList();
				foreach (ArrayList group in groups)
				{
					// Unlike Weld, there is no target; every point in the group has equal weight,
					// e.g. (0,0) and (0.2,0) meet at (0.1,0).
					Vector2 ave = Vector2.Zero;
					foreach (UVVertex v in group) ave += new Vector2(v.vagu, v.vagv);
					ave *= 1.0f / group.Count;
					// Keyed by mesh vertex, so points of one vertex in a group pool their polygons
					// and become one attaching group.
					Hashtable vertex_polys = new Hashtable();
					foreach (UVVertex v in group)
					{
						ArrayList polys = (ArrayList)vertex_polys[v.vertex];
						if (polys == null)
						{
							polys = new ArrayList();
							vertex_polys[v.vertex] = polys;
							vertices.Add(v.vertex);
						}
						polys.AddRange(v.vagPolys);
					}
					welds.Add(new object[] { vertex_polys, ave });
				}
				// The key is opened after all reading and before the first change.
				this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVKey("Weld UV vertex", this.ComponentCurrent, vertices);
				try
				{
					foreach (object[] weld in welds)
					{
						Vector2 ave = (Vector2)weld[1];
						foreach (DictionaryEntry entry in (Hashtable)weld[0])
						{
							// Each mesh vertex gets one attaching group built from the pooled
							// polygons at the group's average UV.
							Vertex.BuildPolyAttachingGroup((Vertex)entry.Key, (ArrayList)entry.Value, ave.X, ave.Y, false);
						}
					}
					ArrayList oldNormals = this.ComponentCurrent.RetrieveNormals();
					this.ComponentCurrent.UpdateMesh();
					this.ComponentCurrent.ApplyNormals(oldNormals);
					this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
				}
				catch (Exception ex)
				{
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(ex.ToString());
					}
					// Any failure during the build undoes the whole weld.
					this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
				}
				// Items are rebuilt because the set of UV points has changed.
				this.BuildItems();
				this.UpdateItems();
				this.UpdateMeshUVMappings();
				this.graphicWindow.UpdateAllViews();
			}
			/// <summary>
			/// Each selected point whose attaching group holds more than one polygon is split
			/// between its selected and unselected polygons, all as one undo step.
			/// </summary>
			protected override void Split()
			{
				if (operation.modelDesigner.UIProcessBlocked) return;
				ArrayList verts = new ArrayList();
				
				foreach (UVVertex v in selectedUVVerticesInternal)
				{
					// Polygon lists are filled from the smooth group so vagPolys is ready when
					// read below.
					Vertex.FillAttachingGroupPolyArrayListFromSmoothGroup(v.vertex);
					verts.Add(v);
				}
				if (verts.Count > 0)
				{
					ArrayList vertices = new ArrayList();

					// vertices ends up holding one list per component, in the order of components,
					// with the flagged vertices of that component, as the multi-component key
					// takes them.
					foreach (Component c in this.components)
					{
						foreach (Vertex v in c.ar_Vertexs)
						{
							v.generalFlag = false;
						}
					}
					// select specific vertices
					foreach (UVVertex uvV in verts)
					{
						uvV.vertex.generalFlag = true;
					}
					foreach (Component c in this.components)
					{
						ArrayList componentVertices = new ArrayList();
						vertices.Add(componentVertices);
						foreach (Vertex v in c.ar_Vertexs)
						{
							if (v.generalFlag == true)
								componentVertices.Add(v);
						}
					}
					this.operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVKey("Split UV vertex",
						this.components, vertices);

					// Both tables are keyed by mesh vertex; group removals and additions are only
					// queued during the splits and applied afterwards, so the group indices read
					// from the points stay valid.
					Hashtable vertex_vagsRemove = new Hashtable();
					Hashtable vertex_vagsAdd = new Hashtable();
					try
					{
						int num_splits = 0;
						foreach (UVVertex v in verts)
						{
							if (v.vagNumPolys > 1)
							{
								ArrayList selectedPolys = new ArrayList();
								ArrayList unselectedPolys = new ArrayList();
								foreach (Polygon p in v.vagPolys)
								{
									if (p.selected == true)
									{
										selectedPolys.Add(p);
									}
									else
									{
										unselectedPolys.Add(p);
									}
								}
								this.SplitUVVertex(v, selectedPolys, unselectedPolys,
									vertex_vagsRemove, vertex_vagsAdd, ref num_splits);
							}
						}
						// When no point was split the temporary key is discarded through
						// RecoverFromTemperaryKey.
						if (num_splits > 0)
						{
							// Old groups are removed before the new ones are added, and smooth
							// groups are reassigned after both.
							foreach (Vertex v in vertex_vagsRemove.Keys)
							{
								Vertex.RemoveAttachingGroups_IndexBased(v, (ArrayList)vertex_vagsRemove[v]);
							}
							
							foreach (Vertex v in vertex_vagsAdd.Keys)
							{
								Vertex.AddAttachingGroups(v, (ArrayList)vertex_vagsAdd[v]);
								Vertex.AssignAttachingSmoothGroup(v);
							}
							foreach (UVVertex v in verts)
							{
								Vertex.AssignAttachingSmoothGroup(v.vertex);
							}

							ArrayList targetComponents = new ArrayList();
							foreach (Component c in components) targetComponents.Add(c);

							// Every component is rebuilt with its normals kept, not only those
							// that were split.
							foreach (Component c in targetComponents)
							{
								ArrayList oldNormals = (c.RetrieveNormals());
								c.UpdateMesh();
								c.ApplyNormals(oldNormals);
							}
							BuildItems();
							FullRender();
							this.graphicWindow.UpdateAllViews();
							this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
						}
						else
						{
							this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}

					}
					catch (Exception ex)
					{
						// A failure rolls back every queued split together.
						this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
					}

					FullRender();
					UpdateMeshUVMappings();
				}
			}
			/// <summary>
			/// Chooses between splitting by points, splitting along a seam, and sewing open edges,
			/// based on which polygons, edges or points are selected.
			/// </summary>
			public override void SplitOrSewByEdges()
			{
				if (operation.modelDesigner.UIProcessBlocked) return;
				if (this.ComponentCurrent == null) return;
				bool un_selectUVEdges = false;
				foreach (UVPoly p in uvPolys)
				{
					if (p.selected == true)
					{
						un_selectUVEdges = true;
						break;
					}
				}
				// When no UV polygon is selected and edge or polygon mode is on, any selected
				// polygon edge means the user's own edge selection is used as it stands.
				bool polygonUvEdgeUsed = false;
				if (!un_selectUVEdges)
				{
					if (this.cbxEdge.Checked || this.cbxPolygon.Checked)
					{
						foreach (UVEdge e in uvPolyEdges)
						{
							if (e.selected == true)
							{
								polygonUvEdgeUsed = true;
							}
						}
					}
				}

				ArrayList edges = new ArrayList();
				ArrayList orig = new ArrayList();
				// Otherwise every island edge's selection is saved in the parallel lists edges and
				// orig and cleared, so a temporary selection can be built and the user's selection
				// restored at the end.
				if (polygonUvEdgeUsed == false)
				{
					foreach (UVIsland uvI in this.uvIslands)
					{
						foreach (UVEdge edge in uvI.uvEdges)
						{
							edges.Add(edge);
							orig.Add(edge.selected);
						}
					}
					foreach (UVEdge edge in edges)
					{
						edge.selected = false;
					}

					if (un_selectUVEdges)
					{
						foreach (UVEdge edge in uvPolyEdges)
						{
							// An edge with two faces is taken when exactly one face is selected;
							// an edge with one face is taken when that face is selected, so the
							// border of the selected polygons is used.
							if (edge.faceA != null && edge.faceB != null)
							{
								if (edge.faceA.uvPoly.selected != edge.faceB.uvPoly.selected)
								{
									edge.selected = true;
								}
							}
							else
							{
								if ((edge.faceA != null && edge.faceA.uvPoly.selected) ||
									(edge.faceB != null && edge.faceB.uvPoly.selected))
								{
									edge.selected = true;
								}
							}
						}
					}
					else
					{
						// Without selected polygons, polygon edges whose two ends are both
						// selected points are taken.
						foreach (UVVertex v in this.uvVerticesInternal)
						{
							v.generalFlag = false;
						}
						foreach (UVVertex v in selectedUVVerticesInternal)
						{
							v.generalFlag = true;
						}
						foreach (UVEdge edge in uvPolyEdges)
						{
							if (edge.isPolygonEdge && edge.vertA.generalFlag && edge.vertB.generalFlag)
							{
								edge.selected = true;
							}
						}
					}
				}

				// Selected edges with a missing face count toward sewing; edges with both faces
				// count toward splitting along a seam.
				bool existBothPolygonAndPeltEdge = false;
				bool locatingTarget = false;
				foreach (UVIsland uvI in this.uvIslands)
				{
					foreach (UVEdge uvE in uvI.uvEdges)
					{
						if (uvE.selected)
						{
							if (uvE.faceA == null || uvE.faceB == null)
							{
								existBothPolygonAndPeltEdge = true;
							}
							else
							{
								locatingTarget = true;
							}
						}
					}
				}
				// With no usable edges, selected points fall back to Split; the saved edge
				// selection is restored before returning.
				if (existBothPolygonAndPeltEdge == false && locatingTarget == false)
				{
					if (selectedUVVerticesInternal != null && selectedUVVerticesInternal.Count > 0)
					{
						Split();
					}
					else
					{
						((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("No suitable selection found for this operation.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					if (polygonUvEdgeUsed == false)
					{
						for (int i = 0; i < edges.Count; i++)
						{
							((UVEdge)edges[i]).selected = ((bool)orig[i]);
						}
					}
					return;
				}
				// A two-face edge takes precedence: the selected edges become pelt edges and the
				// seams are applied, even when open edges are selected too.
				if (locatingTarget)
				{
					foreach (UVIsland uvI in this.uvIslands)
					{
						uvI.MarkSelectedUVEdgesAsPeltEdges();
					}
					this.operation.ApplySeams(true);
				}
				else
				{
					Cursor oldCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					// Sewing pairs within the polygon edges and refreshes the view and mappings
					// afterwards.
					this.SewSelectedEdges(this.uvPolyEdges);
					FullRender();
					UpdateMeshUVMappings();
					this.Cursor = oldCursor;
				}


				// Restores the user's edge selection whichever branch ran.
				if (polygonUvEdgeUsed == false)
				{
					for (int i = 0; i < edges.Count; i++)
					{
						((UVEdge)edges[i]).selected = ((bool)orig[i]);
					}
				}

			}
			/// <summary>
			/// Pairs the selected UV edges that lie on the same mesh edge, matching their ends by
			/// mesh vertex in either direction; each pair adds two matched UV points to vertsA and
			/// vertsB, which are then converted into joined seams.
			/// </summary>
			private void SewSelectedEdges(ArrayList uvEdgesUsed)
			{

				ArrayList edges = new ArrayList();
				foreach (UVEdge e in uvEdgesUsed)
				{
					if (e.selected == false) continue;
					edges.Add(e);
				}
				ArrayList edgesA = new ArrayList();
				ArrayList edgesB = new ArrayList();
				ArrayList vertsA = new ArrayList();
				ArrayList vertsB = new ArrayList();

				// A set flag means the edge is still unpaired; the break below pairs each edge at
				// most once.
				foreach (UVEdge e in edges) e.generalFlag = true;
				for (int i = 0; i < edges.Count; i++)
				{
					UVEdge edgeA = (UVEdge)edges[i];
					if (edgeA.generalFlag == false) continue;
					for (int j = i + 1; j < edges.Count; j++)
					{
						UVEdge edgeB = (UVEdge)edges[j];
						if (edgeB.generalFlag == false || edgeA == edgeB) continue;
						if (edgeA.polyEdge != edgeB.polyEdge) continue;
						bool succeed = false;
						// Same direction: A ends match, B ends match. The else branch handles the
						// reversed edge, so ends are still matched by mesh vertex, e.g. A–B
						// against B–A pairs A with A.
						if (edgeB.vertA.vertex == edgeA.vertA.vertex &&
							edgeB.vertB.vertex == edgeA.vertB.vertex)
						{
							succeed = true;

							vertsA.Add(edgeB.vertA);
							vertsB.Add(edgeA.vertA);

							vertsA.Add(edgeB.vertB);
							vertsB.Add(edgeA.vertB);
						}
						else if (
							edgeB.vertA.vertex == edgeA.vertB.vertex &&
							edgeB.vertB.vertex == edgeA.vertA.vertex)
						{
							succeed = true;
							vertsA.Add(edgeB.vertA);
							vertsB.Add(edgeA.vertB);

							vertsA.Add(edgeB.vertB);
							vertsB.Add(edgeA.vertA);
						}
						if (succeed == true)
						{
							edgesA.Add(edgeA);
							edgesB.Add(edgeB);
							edgeA.generalFlag = edgeB.generalFlag = false;
							break;
						}
					}
				}
				ArrayList unsewed = new ArrayList();
				foreach (UVEdge edge in edges)
				{
					if (edge.generalFlag == true)
						unsewed.Add(edge);
				}
				// Edges still unpaired are matched against any edge in uvEdgesUsed on the same
				// mesh edge, selected or not.
				if (unsewed.Count > 0)
				{
					foreach (UVEdge edge in unsewed)
					{
						foreach (UVEdge e in uvEdgesUsed)
						{
							if (edge == e) continue;
							if (edge.polyEdge != e.polyEdge) continue;
							bool succeed = false;
							if (e.vertA.vertex == edge.vertA.vertex &&
								e.vertB.vertex == edge.vertB.vertex)
							{
								succeed = true;

								vertsA.Add(e.vertA);
								vertsB.Add(edge.vertA);

								vertsA.Add(e.vertB);
								vertsB.Add(edge.vertB);
							}
							else if (
								e.vertA.vertex == edge.vertB.vertex &&
								e.vertB.vertex == edge.vertA.vertex)
							{
								succeed = true;
								vertsA.Add(e.vertA);
								vertsB.Add(edge.vertB);

								vertsA.Add(e.vertB);
								vertsB.Add(edge.vertA);
							}
							if (succeed == true)
							{
								edgesA.Add(edge);
								edgesB.Add(e);
								edge.generalFlag = e.generalFlag = false;
								break;
							}
						}
					}
				}
				if (edgesA.Count > 0)
				{
					// The pelt flag is cleared on the mesh edge of each pair before the seams are
					// rebuilt; vertsB is passed before vertsA.
					foreach (UVEdge e in edgesA)
					{
						((Component)e.polyEdge.component).ar_EdgeModelingAidInfos[e.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
					}
					operation.ConvertPeltEdgeSelectionToUVSeams(
						vertsB, vertsA, null, null, null, "Sew UV");
				}
			}
			/// <summary>
			/// Finds pairs of UV edges on one mesh edge whose ends coincide in UV, clears their
			/// pelt flag, and rebuilds the attaching groups of vertices where the pelt flag now
			/// differs from the edge's seam state.
			/// </summary>
			public void MergeOverlappedEdges(Component c, ArrayList uvEdgesUsed)
			{
				foreach (UVEdge e in uvEdgesUsed) e.generalFlag = false;
				// Each coordinate difference must be below 1e-8, so only practically exact
				// overlaps merge.
				float tolorance = 0.00000001f;
				ArrayList edgesRemove = new ArrayList();
				for (int i = 0; i < uvEdgesUsed.Count; i++)
				{
					UVEdge edgeA = (UVEdge)uvEdgesUsed[i];
					if (edgeA.generalFlag == true) continue;
					for (int j = i + 1; j < uvEdgesUsed.Count; j++)
					{
						UVEdge edgeB = (UVEdge)uvEdgesUsed[j];
						if (edgeB.generalFlag == true) continue;
						if (edgeB.polyEdge != edgeA.polyEdge) continue;

						UVVertex a1 = edgeA.vertA;
						UVVertex a2 = edgeA.vertB;

						UVVertex b1;
						UVVertex b2;

						// b1 is the end of edgeB on the same mesh vertex as a1, so ends are
						// compared pair by pair even when the edges run opposite ways.
						if (edgeB.vertA.vertex == a1.vertex)
						{
							b1 = edgeB.vertA;
							b2 = edgeB.vertB;
						}
						else
						{
							b1 = edgeB.vertB;
							b2 = edgeB.vertA;
						}
						Vector2 pos_a1 = new Vector2(a1.vagu, a1.vagv);
						Vector2 pos_a2 = new Vector2(a2.vagu, a2.vagv);

						Vector2 pos_b1 = new Vector2(b1.vagu, b1.vagv);
						Vector2 pos_b2 = new Vector2(b2.vagu, b2.vagv);
						if (
							Math.Abs(pos_a1.X - pos_b1.X) < tolorance &&
							Math.Abs(pos_a1.Y - pos_b1.Y) < tolorance &&
							Math.Abs(pos_a2.X - pos_b2.X) < tolorance == true &&
							Math.Abs(pos_a2.Y - pos_b2.Y) < tolorance == true
							)
						{
							edgesRemove.Add(edgeA);
							edgesRemove.Add(edgeB);
							edgeA.generalFlag = true;
							edgeB.generalFlag = true;
							// A merged edge is flagged and skipped afterwards, so each edge merges
							// once.
							break;
						}
					}
				}
				if (edgesRemove.Count > 0)
				{
					foreach (UVEdge uvE in edgesRemove)
					{
						if (uvE.polyEdge != null)
						{
							((Component)uvE.polyEdge.component).ar_EdgeModelingAidInfos[uvE.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
						}
					}
					ArrayList vertsChangeGroup = new ArrayList();
					// A vertex is queued once, as soon as any of its edges has a pelt flag
					// differing from IsUVSeamEdge.
					foreach (Vertex v in c.ar_Vertexs)
					{
						foreach (Edge e in Vertex.GetEdgeArray(v))
						{
							if (c.ar_EdgeModelingAidInfos
								[e.edgeIndexInArray].isUVPeltEdge != Edge.IsUVSeamEdge(e))
							{
								vertsChangeGroup.Add(v);
								break;
							}
						}
					}

					if (vertsChangeGroup.Count > 0)
					{
						
						// The smooth-group info is recorded before the rebuild and applied again
						// after it.
						Component.RecordVertexSmoothGroupInfoRecord(c);
						foreach (Vertex v in vertsChangeGroup)
						{
							BuildPolyAttachingGroupMarkedUVSeam(v);
						}
						c.UpdateMeshWithCustomNormalsMaintained();

						BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, false);
					}
				}
			}
			/// <summary>
			/// Calls SplitPivotVertex for every UV point in the form.
			/// </summary>
			public void SplitPivotUVVertex()
			{
				foreach (UVVertex v in this.uvVerticesInternal)
				{
					UVVertex.SplitPivotVertex(v);
				}
			}
			/// <summary>
			/// Walks the ordered edges and faces around v and sorts its polygons into two sides,
			/// switching side at each selected edge crossed; when both sides are non-empty, v is
			/// split between them and true is returned.
			/// </summary>
			private bool SplitByEdges(UVVertex v, ArrayList verts,
				Hashtable vertex_vagsRemove, Hashtable vertex_vagsAdd, ref int numSplits)
			{
				ArrayList edges2DEachPolys;
				ArrayList edges3DEachPolys;
				ArrayList polys;

				UVVertex.GetOrderedEdgesAndFaces(v, out edges2DEachPolys,
					out edges3DEachPolys, out polys);
				ArrayList selectedPolysNeedToSplit = new ArrayList();
				ArrayList unselectedPolysNeedToSplit = new ArrayList();
				for (int i = 0; i < edges2DEachPolys.Count; i++)
				{
					ArrayList edgeGroup = (ArrayList)edges2DEachPolys[i];
					ArrayList polyGroup = (ArrayList)edges3DEachPolys[i];
					int selectedPolyNumInBeginning = -1;
					// When edge and face counts differ the fan is taken as open and starts at
					// index 0; a closed fan starts at its first selected edge, and one with no
					// selected edge is skipped.
					if (edgeGroup.Count != polyGroup.Count)
					{
						selectedPolyNumInBeginning = 0;
					}
					else
					{
						for (int j = 0; j < edgeGroup.Count; j++)
						{
							if (((UVEdge)edgeGroup[j]).selected == true)
							{
								selectedPolyNumInBeginning = j;
								break;
							}
						}
					}
					if (selectedPolyNumInBeginning > -1)
					{
						ArrayList set1 = new ArrayList();
						ArrayList set2 = new ArrayList();
						ArrayList set = set1;
						for (int j = 0; j < edgeGroup.Count; j++)
						{
							// For an open fan the walk stops before the last edge index.
							if (j == (edgeGroup.Count - 1) && edgeGroup.Count != polyGroup.Count) break;
							UVEdge e = (UVEdge)edgeGroup[(j + selectedPolyNumInBeginning) % edgeGroup.Count];
							UVFace f = (UVFace)polyGroup[(j + selectedPolyNumInBeginning) % polyGroup.Count];
							// The starting edge does not switch sides, so faces before the next
							// selected edge stay in set1.
							if (j > 0 && e.selected == true)
							{
								if (set == set1)
								{
									set = set2;
								}
								else
								{
									set = set1;
								}
							}
							set.Add(f);
						}
						// Flags are set for all faces, then cleared as each polygon is added, so a
						// polygon reached through several faces is added once per side.
						foreach (UVFace f in set1)
						{
							f.uvPoly.poly.generalFlag = true;
						}
						foreach (UVFace f in set1)
						{
							if (f.uvPoly.poly.generalFlag == true)
							{
								f.uvPoly.poly.generalFlag = false;
								selectedPolysNeedToSplit.Add(f.uvPoly.poly);
							}
						}

						foreach (UVFace f in set2)
						{
							f.uvPoly.poly.generalFlag = true;
						}
						foreach (UVFace f in set2)
						{
							if (f.uvPoly.poly.generalFlag == true)
							{
								f.uvPoly.poly.generalFlag = false;
								unselectedPolysNeedToSplit.Add(f.uvPoly.poly);
							}
						}
					}
				}
				// A split needs polygons on both sides, across all fans together.
				if (selectedPolysNeedToSplit.Count > 0 &&
					unselectedPolysNeedToSplit.Count > 0)
				{
					this.SplitUVVertex(v, selectedPolysNeedToSplit,
						unselectedPolysNeedToSplit, vertex_vagsRemove,
						vertex_vagsAdd, ref numSplits);
					return true;
				}
				return false;
			}
			/// <summary>
			/// Queues the replacement of v's attaching group in vertex_vagsAdd and
			/// vertex_vagsRemove; nothing is changed on the mesh here, and numSplits counts each
			/// queued split.
			/// </summary>
			private void SplitUVVertex(UVVertex v, ArrayList selectedPolys, ArrayList unselectedPolys,
				Hashtable vertex_vagsRemove, Hashtable vertex_vagsAdd, ref int numSplits)
			{
				if (v.vagNumPolys > 1)
				{
					// Both lists non-empty: two new groups at v's UV position, one for each list,
					// replace the old one.
					if (selectedPolys.Count > 0 && unselectedPolys.Count > 0)
					{
						for (int i = 0; i < 2; i++)
						{
							VertexAttachingGroup vag = new VertexAttachingGroup();
							vag.u = v.vagu;
							vag.v = v.vagv;
							if (i == 0)
							{
								VertexAttachingGroup.AssignPolys(ref vag, selectedPolys);
							}
							else
							{
								VertexAttachingGroup.AssignPolys(ref vag, unselectedPolys);
								selectedPolys = unselectedPolys;
							}
							if (vertex_vagsAdd[v.vertex] == null)
							{
								vertex_vagsAdd[v.vertex] = new ArrayList();
							}
							((ArrayList)vertex_vagsAdd[v.vertex]).Add(vag);
						}
						if (vertex_vagsRemove[v.vertex] == null)
						{
							vertex_vagsRemove[v.vertex] = new ArrayList();
						}
						((ArrayList)vertex_vagsRemove[v.vertex]).Add(v.vag);
						numSplits++;
					}
					else
					{
						// With no selected polygons, each unselected polygon gets its own group,
						// e.g. three polygons give three groups and one removal; with no
						// unselected polygons nothing is queued.
						if (unselectedPolys.Count > 0)
						{
							foreach (Polygon p in unselectedPolys)
							{
								VertexAttachingGroup vag = new VertexAttachingGroup();
								vag.u = v.vagu;
								vag.v = v.vagv;

								ArrayList list = new ArrayList();
								list.Add(p);
								VertexAttachingGroup.AssignPolys(ref vag, list);
								if (vertex_vagsAdd[v.vertex] == null)
								{
									vertex_vagsAdd[v.vertex] = new ArrayList();
								}
								((ArrayList)vertex_vagsAdd[v.vertex]).Add(vag);
							}
							if (vertex_vagsRemove[v.vertex] == null)
							{
								vertex_vagsRemove[v.vertex] = new ArrayList();
							}
							((ArrayList)vertex_vagsRemove[v.vertex]).Add(v.vag);
							numSplits++;
						}
					}

				}
			}
			/// <summary>
			/// The checker is built for this form.
			/// </summary>
			protected override void CreateSymmetryChecker()
			{
				symmetryChecker = new SymmetryChecker(this);
			}
			/// <summary>
			/// Clears the field so the form no longer holds a checker.
			/// </summary>
			protected override void RemoveSymmetryChecker()
			{
				symmetryChecker = null;
			}
		}
		#endregion 
	}
}
