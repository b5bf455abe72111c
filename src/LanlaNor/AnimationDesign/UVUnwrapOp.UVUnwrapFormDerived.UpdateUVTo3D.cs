/*
 * Keeps the UV editor's vertex selection and the 3D model's selection in step, and provides
 * selection commands over UV vertices, islands, seams and soft selection. Syncing is routed by the
 * designer's current object mode: UpdateUVTo3D pushes the UV selection out to 3D, while
 * SynChronizeUVSelectionBy3DSelection and SelectByPolygons pull the 3D selection in. The methods
 * share the generalFlag scratch bit on vertices, edges and polygons, so each one resets it before
 * marking. Most commands then create an undo key, clear the selection, add a collected list,
 * rebuild every vertex's uvmapingSelected rendering flag from the new selection and redraw.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;


namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
		private partial class UVUnwrapFormDerived : UVUnwrapForm
		{
			/// <summary>
			/// Pushes the UV selection to the 3D model according to the designer's object mode,
			/// with an undo key. In any other mode no selection changes, but Draw(true) still runs.
			/// </summary>
			public void UpdateUVTo3D()
			{
				if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
				{
					SelectPolyByUVVertex(true);
				}else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge){
					SelectEdgeByUVVertex(true);
				}
				else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex) {
					SelectVertexByUVVertex(true);
				}
				Draw(true);
			}


			/// <summary>
			/// Selects each 3D polygon whose vertices are all covered by the UV selection, and
			/// returns true when some component's polygon selection was replaced. Candidates come
			/// from the attaching groups of the selected UV vertices, and the all-vertices test
			/// then filters them. For example, a quad with three of its four corners selected in UV
			/// is flagged as a candidate but fails the test, so it ends up deselected. With
			/// createKey true, one undo key is created before the first change.
			/// </summary>
			bool SelectPolyByUVVertex(bool createKey) {
				bool one, two;
				bool wasChange;
				System.Collections.ArrayList uvList;

				// Nothing is touched while the UI is blocked, and callers see no change.
				if (operation.modelDesigner.UIProcessBlocked) {
					return false;
				}

				if (this.HasContents) {
					// generalFlag is shared scratch, so every polygon and vertex of each component
					// is cleared before this pass marks them.
					foreach (Component grpComponent in this.components)
					{
						foreach (Polygon poly in grpComponent.ar_Polys)
						{
							poly.generalFlag = false;
						}
						foreach (LanlaNor.Vertex vert in grpComponent.ar_Vertexs)
						{
							vert.generalFlag = false;
						}
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						// The 3D vertex is marked here, and the polygon test below reads these
						// vertex marks.
						uvVertex.vertex.generalFlag = true;
						BasePolygon[] polyArray;

						// vag picks which attaching group of the vertex this UV vertex stands for.
						// A value of 0 reads the base smooth and attaching groups, and n reads
						// attachingGroupsExtended[n - 1], so vag 1 is the first extended group.
						if (uvVertex.vag == 0){
							polyArray = LanlaNor.VertexAttachingGroup.GetPolyArray(
								uvVertex.vertex.component, 
								ref uvVertex.vertex.component.ar_VertexSmoothGroupInfos[uvVertex.vertex.vertexIndexInArray].smoothGroup0,
								ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroup0);
						}else{
							polyArray = LanlaNor.VertexAttachingGroup.GetPolyArray(
								uvVertex.vertex.component, 
								ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroupsExtended[(uvVertex.vag - 1)]);
						}
						foreach (Polygon poly in polyArray)
						{
							poly.generalFlag = true;
						}
					}
					// In UV edge mode the endpoints of selected polygon edges are marked too, even
					// when those UV vertices are not in the vertex selection.
					if (this.objectMode == UVUnwrapForm.ObjectMode.edge)
					{
						foreach (object island in this.uvIslands)
						{
							foreach (UVUnwrapOp.UVEdge uvEdge in ((UVUnwrapOp.UVIsland)island).uvEdges)
							{
								if (uvEdge.isPolygonEdge && uvEdge.selected)
								{
									for (int vindex = 0; vindex < 2; vindex++){
										UVUnwrapOp.UVVertex uvVertex;
										if (vindex == 0) {uvVertex = uvEdge.vertA;}else{uvVertex = uvEdge.vertB;}

										uvVertex.vertex.generalFlag = true;
										BasePolygon[] polyArray;

										if (uvVertex.vag == 0){
											polyArray = LanlaNor.VertexAttachingGroup.GetPolyArray(
												uvVertex.vertex.component, 
												ref uvVertex.vertex.component.ar_VertexSmoothGroupInfos[uvVertex.vertex.vertexIndexInArray].smoothGroup0,
												ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroup0);
										}else{
											polyArray = LanlaNor.VertexAttachingGroup.GetPolyArray(
												uvVertex.vertex.component, 
												ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroupsExtended[(uvVertex.vag - 1)]);
										}
										foreach (Polygon poly in polyArray)
										{
											poly.generalFlag = true;
										}
									}
								}
							}
						}
					}

					// two records whether the undo key was already made, so a call creates at most
					// one key however many components change. wasChange becomes the return value.
					wasChange = false;
					two = false;
					foreach (Component grpComponent in this.components)
					{
						uvList = new System.Collections.ArrayList();
						// one becomes true when this component's polygon selection differs from
						// the new result: a covered polygon that is not yet selected, or a
						// selected polygon that is not covered.
						one = false;
						foreach (Polygon poly in grpComponent.ar_Polys)
						{
							if (poly.generalFlag)
							{
								bool two0 = true;
								foreach (LanlaNor.Vertex vertex in BasePolygon.GetVertexArray((LanlaNor.BasePolygon)poly)){
									if (!(vertex.generalFlag)){
										two0 = false;
										break;
									}
								}
								if (two0){
									uvList.Add(poly);
									if (!poly.selected){
										one = true;
									}
								}else{
									if (poly.selected){
										one = true;
									}
								}
								// Polygon marks are cleared after testing, while vertex marks stay
								// as set.
								poly.generalFlag = false;
							}else if (poly.selected){
								one = true;
							}
						}
						// Without createKey every component is replaced and reported as changed,
						// even when its selection already matches.
						if (one || (!createKey)){
							if (createKey && (!two)){
								two = true;
								operation.modelDesigner.undoRedoManager.CreatePolygonSelectionKey();
							}
							// uvList may be empty, which deselects all polygons of the component.
							grpComponent.MergePolygonSelection(uvList, ModelDesigner.SelectionOperator.replace);
							operation.modelDesigner.changeFlags.selectionChanged = true;
							wasChange = true;
						}
					}
					return wasChange;
				}
				return false;
			}


			System.Collections.ArrayList CollectOverlappingVertices()
			{
				return DetectOverlappingVertices();
			}


			/// <summary>
			/// Selects the vertices returned by CollectOverlappingVertices, but only when that
			/// would change the selection.
			/// </summary>
			protected override void ShowOverlapVertices()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				if (this.HasContents)
				{
					bool isOverlapping = false;
					// The wait cursor covers the overlap search, and the previous cursor is put
					// back whether or not the selection changes.
					Cursor curCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					
					System.Collections.ArrayList overlappingVertices = CollectOverlappingVertices();

					if (this.selectedUVVerticesInternal.Count == 0)
					{
						if (overlappingVertices.Count > 0)
						{
							isOverlapping = true;
						}
					}else{
						// With equal nonzero counts, the selection is kept unless some listed
						// vertex lies outside it: listed vertices are marked, selected ones are
						// unmarked, and any mark left shows one. For example, selected {A, B} with
						// overlaps {A, C} leaves C marked, so the selection is replaced. Unequal
						// counts, including an empty list, always replace, which clears the
						// selection when nothing overlaps.
						if ((overlappingVertices.Count > 0) && (overlappingVertices.Count == this.selectedUVVerticesInternal.Count))
						{
							foreach (object vertex in overlappingVertices)
							{
								((UVUnwrapOp.UVVertex)vertex).generalFlag = true;
							}
							foreach (object vertex in this.selectedUVVerticesInternal)
							{
								((UVUnwrapOp.UVVertex)vertex).generalFlag = false;
							}
							foreach (object vertex in overlappingVertices)
							{
								if (((UVUnwrapOp.UVVertex)vertex).generalFlag)
								{
									isOverlapping = true;
									break;
								}
							}
						}else{
							isOverlapping = true;
						}
					}

					if (isOverlapping)
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Select overlap uv vertices");

						this.ClearSelectionInternal();
						this.AddSelectedItem(overlappingVertices);
						// Every vertex's rendering flag is cleared and then set again from the new
						// selection, so the flags mirror it. The same pair of loops follows most
						// selection changes in this class.
						foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
						}
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
						}

						this.graphicWindow.UpdateAllViews();
						this.FullRender();
					}
					this.Cursor = curCursor;
				}
			}


			/// <summary>
			/// Selects every selectable UV vertex that is not selected now. For example, of five
			/// vertices with two selected and one not selectable, the remaining two become the
			/// selection. When nothing is selected and nothing is selectable, no undo key is made.
			/// </summary>
			protected override void InverseSelection()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}

				if (this.HasContents)
				{
					System.Collections.ArrayList unselectedList = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.generalFlag = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.generalFlag && uvVertex.selectable)
						{
							unselectedList.Add(uvVertex);
						}
					}
					if ((this.selectedUVVerticesInternal.Count > 0) || (unselectedList.Count > 0))
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Inverse uv vertex selection");

						this.ClearSelectionInternal();
						this.AddSelectedItem(unselectedList);
						foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
						}
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
						}

						this.graphicWindow.UpdateAllViews();
						this.FullRender();
					}
				}
			}

			/// <summary>
			/// Adds to the current UV selection every UV vertex whose 3D vertex weight is exactly
			/// 1.0. Only selectable vertices are kept, so a selected vertex that is not selectable
			/// drops out. Vertices with a partial weight such as 0.5 are not added.
			/// </summary>
			protected override void MergeFromSceneSelection()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}

				if (this.HasContents)
				{
					System.Collections.ArrayList unselectedList = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}

					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.vertex.weight == 1.0F) {
							uvVertex.generalFlag = true;
						}
					}

					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.generalFlag && uvVertex.selectable)
						{
							unselectedList.Add(uvVertex);
						}
					}
					if ((this.selectedUVVerticesInternal.Count > 0) || (unselectedList.Count > 0))
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Inverse uv vertex selection");

						this.ClearSelectionInternal();
						this.AddSelectedItem(unselectedList);
						foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
						}
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
						}

						this.graphicWindow.UpdateAllViews();
						this.FullRender();
					}
				}
			}

			/// <summary>
			/// Grows the UV selection. With fullGrow, every island holding a selected vertex
			/// becomes wholly selected; otherwise the selection gains one ring of neighbours across
			/// polygon edges. No undo key is made when there is nothing to add.
			/// </summary>
			protected override void GrowSelection(bool fullGrow)
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}

				if (this.HasContents)
				{
					if (fullGrow)
					{
						System.Collections.ArrayList growVertexList;
						foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
						{
							uvVertex.generalFlag = false;
						}
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							uvVertex.generalFlag = true;
						}
						growVertexList = new System.Collections.ArrayList();
						// Each island is added once, because the loop stops at its first marked
						// vertex.
						foreach (object island in this.uvIslands)
						{
							foreach (UVUnwrapOp.UVVertex uvVertex in ((UVUnwrapOp.UVIsland)island).uvVertices)
							{
								if (uvVertex.generalFlag)
								{
									growVertexList.Add(island);
									break;
								}
							}
						}
						if (growVertexList.Count > 0)
						{
							operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Grow uv vertex selection");

							this.ClearSelectionInternal();
							// The selection list is rebuilt straight from the islands' vertex
							// lists rather than through AddSelectedItem.
							this.selectedUVVerticesInternal = new System.Collections.ArrayList ();
							foreach (object island in growVertexList)
							{
								foreach (UVUnwrapOp.UVVertex uvVertex in ((UVUnwrapOp.UVIsland)island).uvVertices)
								{
									this.selectedUVVerticesInternal.Add(uvVertex);
								}
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
							{
								uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
							}

							this.UpdateVertexSelectionNumberMessage();
							this.graphicWindow.UpdateAllViews();
							this.FullRender();
						}
					}else{
						System.Collections.ArrayList growVertexList = new System.Collections.ArrayList();
						foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
						{
							uvVertex.generalFlag = true;
						}
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							uvVertex.generalFlag = false;
						}
						// For example, with B selected on a path A-B-C, this loop collects A and
						// C; B is appended below, giving A, B and C.
						foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
						{
							foreach (UVUnwrapOp.UVEdge uvEdge in uvVertex.uvEdges)
							{
								if (uvEdge.isPolygonEdge)
								{
									UVUnwrapOp.UVVertex growUVVertex;
									// Takes the endpoint opposite the selected vertex.
									if (uvEdge.vertA != uvVertex) {growUVVertex = uvEdge.vertA;}else{growUVVertex = uvEdge.vertB;}

									// Marks were set on unselected vertices only, so vertices
									// already selected are not collected here.
									if (growUVVertex.selectable && growUVVertex.generalFlag)
									{
										growVertexList.Add(growUVVertex);
									}
								}
							}
						}
						// Nothing new was reached, so the selection and the undo history stay as
						// they are.
						if (growVertexList.Count > 0)
						{
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								growVertexList.Add(uvVertex);
							}

							operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Grow uv vertex selection");

							this.ClearSelectionInternal();
							this.AddSelectedItem(growVertexList);
							foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
							{
								uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
							}

							this.graphicWindow.UpdateAllViews();
							this.FullRender();
						}
					}
				}
			}

			/// <summary>
			/// Pulls the 3D selection into the UV editor without an undo key, and only while this
			/// window lacks focus. When SynChronizing3DSelectionByUVSelection is set, the call
			/// clears that flag and does nothing else. After a sync that returned true,
			/// SynChronizingUVSelectionBy3DSelection is set.
			/// </summary>
			public void SynChronizeUVSelectionBy3DSelection()
			{
				if (!this.SynChronizing3DSelectionByUVSelection)
				{
					if (!this.ContainsFocus)
					{
						if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
						{
							if (this.SelectBy3DPolygonSelections(false))
							{
								this.SynChronizingUVSelectionBy3DSelection = true;
							}
						}
						else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
						{
							if (this.SelectBy3DEdgeSelections(false))
							{
								this.SynChronizingUVSelectionBy3DSelection = true;
							}
						}
						else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
						{
							if (this.SelectBy3DVertexSelections(false))
							{
								this.SynChronizingUVSelectionBy3DSelection = true;
							}
						}
					}
				}
				else
				{
					this.SynChronizing3DSelectionByUVSelection = false;
				}
			}

			/// <summary>
			/// Replaces the UV selection with the UV vertices whose 3D vertex weight is exactly
			/// 1.0, clears every UV edge selection and redraws. It returns true whenever there is
			/// content, whether or not the selection changed.
			/// </summary>
			bool SelectBy3DVertexSelections(bool createKey)
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}

				if (this.HasContents)
				{
					System.Collections.ArrayList vertexSelectionList;
					foreach (object island in this.uvIslands)
					{
						foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							((UVUnwrapOp.UVEdge)uvEdgeObj).generalFlag = false;
						}
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}

					vertexSelectionList = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.vertex.weight == 1.0F)
						{
							vertexSelectionList.Add(uvVertex);
						}
					}
					if (this.selectedUVVerticesInternal.Count != 0)
					{
						if ((vertexSelectionList.Count > 0) && (vertexSelectionList.Count == this.selectedUVVerticesInternal.Count))
						{
							foreach (UVUnwrapOp.UVVertex uvVertex in vertexSelectionList)
							{
								uvVertex.generalFlag = true;
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								uvVertex.generalFlag = false;
							}
						}
					}
					if (createKey)
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Select uv vertices by 3d vertices");
					}
					this.ClearSelectionInternal();
					this.AddSelectedItem(vertexSelectionList);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}
					foreach (object island in this.uvIslands)
					{
						foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							((UVUnwrapOp.UVEdge)uvEdgeObj).selected = false;
						}
					}
					this.ClearEdgePolygonSelectionFlags();
					this.graphicWindow.UpdateAllViews();
					this.FullRender();
					return true;
				}
				return false;
			}


			/// <summary>
			/// Selects the endpoints of UV edges whose 3D polygon edge is selected, then sets the
			/// UV edge selection from the 3D edges. It returns true whenever there is content.
			/// </summary>
			bool SelectBy3DEdgeSelections(bool createKey)
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}

				if (this.HasContents)
				{
					System.Collections.ArrayList edgeSelectionVertexList;	
					foreach (object island in this.uvIslands)
					{
						foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							((UVUnwrapOp.UVEdge)uvEdgeObj).generalFlag = false;
						}
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}
					edgeSelectionVertexList = new System.Collections.ArrayList();
					foreach (object island in this.uvIslands)
					{
						foreach (UVUnwrapOp.UVEdge uvEdge in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							if (uvEdge.polyEdge != null)
							{
								// Edges without a polyEdge keep the false mark set above.
								uvEdge.generalFlag = uvEdge.polyEdge.selected;
								if (uvEdge.generalFlag)
								{
									for (int i = 0; i < 2; i++){
										UVUnwrapOp.UVVertex	vertexWrap;
										if (i == 0){
											vertexWrap = uvEdge.vertA;
										}else{
											vertexWrap = uvEdge.vertB;
										}
										// Every vertex starts marked and is unmarked on its first
										// use, so an endpoint shared by two selected edges is
										// added only once.
										if (vertexWrap.generalFlag)
										{
											edgeSelectionVertexList.Add(vertexWrap);
											vertexWrap.generalFlag = false;
										}
									}
								}
							}
						}
					}
					if (this.selectedUVVerticesInternal.Count != 0)
					{
						if ((edgeSelectionVertexList.Count > 0) && (edgeSelectionVertexList.Count == this.selectedUVVerticesInternal.Count))
						{
							foreach (UVUnwrapOp.UVVertex uvVertex in edgeSelectionVertexList)
							{
								uvVertex.generalFlag = true;
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								uvVertex.generalFlag = false;
							}
						}
					}
					if (createKey)
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Select uv vertices by 3d edges");
					}
					this.ClearSelectionInternal();
					this.AddSelectedItem(edgeSelectionVertexList);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}
					// In UV edge mode an edge is selected when its 3D edge is selected and both
					// its ends are selectable; in other modes all edges are cleared first.
					if (this.objectMode == UVUnwrapForm.ObjectMode.edge)
					{
						foreach (object island in this.uvIslands)
						{
							foreach (UVUnwrapOp.UVEdge uvEdge in ((UVUnwrapOp.UVIsland)island).uvEdges)
							{
								uvEdge.selected = uvEdge.generalFlag && uvEdge.vertA.selectable && uvEdge.vertB.selectable;
							}
						}
					}
					else
					{
						foreach (object island in this.uvIslands)
						{
							foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
							{
								((UVUnwrapOp.UVEdge)uvEdgeObj).selected = false;
							}
						}
					}
					// Whatever the mode, polygon edges then take their selection from their 3D
					// edge with selectable endpoints, so this loop decides them last.
					foreach (object island in this.uvIslands)
					{
						foreach (UVUnwrapOp.UVEdge uvEdge in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							if (uvEdge.isPolygonEdge)
							{
								uvEdge.selected = uvEdge.polyEdge.selected && uvEdge.vertA.selectable && uvEdge.vertB.selectable;
							}
						}
					}
					this.UpdateVertexSelectionByEdges();
					this.graphicWindow.UpdateAllViews();
					this.FullRender();
					return true;
				}
				return false;
			}

			/// <summary>
			/// Uses the same routing as the sync, but each selection creates an undo key and runs
			/// regardless of focus or the sync flags.
			/// </summary>
			protected override void SelectByPolygons()
			{
				if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
				{
					this.SelectBy3DPolygonSelections(true);
				}else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
				{
					this.SelectBy3DEdgeSelections(true);
				}
				else if (operation.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex){
					this.SelectBy3DVertexSelections(true);
				}
			}

			/// <summary>
			/// Selects the selectable UV vertices of UV polygons whose 3D polygon is selected, and
			/// marks those polygons' outer edges. It needs uvPolys to be built and returns false
			/// otherwise; it returns true whenever it ran.
			/// </summary>
			bool SelectBy3DPolygonSelections(bool createKey)
			{
				System.Collections.ArrayList vertexSelectionList;

				if (operation.modelDesigner.UIProcessBlocked)
				{
					return false;
				}

				if (this.HasContents && (uvPolys != null))
				{
					foreach (object island in this.uvIslands)
					{
						foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
						{
							((UVUnwrapOp.UVEdge)uvEdgeObj).generalFlag = false;
						}
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = false;
					}
					foreach (UVUnwrapOp.UVPoly islandPoly in this.uvPolys)
					{
						if (islandPoly.poly.selected)
						{
							foreach (UVUnwrapOp.UVEdge uvEdge in islandPoly.outerEdges)
							{
								uvEdge.generalFlag = true;
							}
							foreach (object uvVertexObj in islandPoly.uvVertices)
							{
								((UVUnwrapOp.UVVertex)uvVertexObj).generalFlag = true;
							}
						}
					}
					vertexSelectionList = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.generalFlag && uvVertex.selectable)
						{
							vertexSelectionList.Add(uvVertex);
						}
					}
					if (this.selectedUVVerticesInternal.Count != 0)
					{
						if ((vertexSelectionList.Count > 0) && (vertexSelectionList.Count == this.selectedUVVerticesInternal.Count))
						{
							foreach (UVUnwrapOp.UVVertex uvVertex in vertexSelectionList)
							{
								uvVertex.generalFlag = true;
							}
							foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
							{
								uvVertex.generalFlag = false;
							}
						}
					}
					if (createKey)
					{
						operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Select uv vertices by 3d polygons");
					}
					this.ClearSelectionInternal();
					this.AddSelectedItem(vertexSelectionList);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}
					// In UV edge mode the outer edges of selected polygons become the edge
					// selection.
					if (this.objectMode == UVUnwrapForm.ObjectMode.edge)
					{
						foreach (object island in this.uvIslands)
						{
							foreach (UVUnwrapOp.UVEdge uvEdge in ((UVUnwrapOp.UVIsland)island).uvEdges)
							{
								uvEdge.selected = uvEdge.generalFlag;
							}
						}
					}
					else
					{
						foreach (object island in this.uvIslands)
						{
							foreach (object uvEdgeObj in ((UVUnwrapOp.UVIsland)island).uvEdges)
							{
								((UVUnwrapOp.UVEdge)uvEdgeObj).selected = false;
							}
						}
					}
					// A UV polygon is selected only when its 3D polygon is selected and all its
					// vertices are selectable. For example, a triangle with one non-selectable
					// vertex stays unselected, even though its other two vertices are selected.
					foreach (object island in this.uvIslands)
					{
						foreach (UVUnwrapOp.UVPoly islandPoly in ((UVUnwrapOp.UVIsland)island).uvPolys)
						{
							bool selectablePoly = true;
							foreach (object uvVertexObj in islandPoly.uvVertices)
							{
								if (!((UVUnwrapOp.UVVertex)uvVertexObj).selectable)
								{
									selectablePoly = false;
									break;
								}
							}
							islandPoly.selected = selectablePoly && islandPoly.poly.selected;
						}
					}
					this.UpdateVertexSelectionByPolygons();
					
					this.graphicWindow.UpdateAllViews();
					this.FullRender();
					return true;
				}

				return false;
			}

			/// <summary>
			/// Stores the selection as positions in uvVerticesInternal, plus the soft selection's
			/// positions with their weights. With no hard selection nothing is stored and any
			/// earlier saved selection is kept, so a soft selection on its own is never saved.
			/// </summary>
			protected override void SaveSelection()
			{
				if (this.selectedUVVerticesInternal.Count > 0)
				{
					System.Collections.ArrayList indices;
					System.Collections.ArrayList softIndices;
					System.Collections.ArrayList refinedWeights;
					// Each vertex is renumbered first, so its index equals its current position in
					// the list.
					for (int i = 0; i < this.uvVerticesInternal.Count; i++)
					{
						((UVUnwrapOp.UVVertex)this.uvVerticesInternal[i]).index = i;
					}
					indices = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						indices.Add(uvVertex.index);
					}
					softIndices = new System.Collections.ArrayList();
					refinedWeights = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.softSelectedUVVertices)
					{
						softIndices.Add(uvVertex.index);
						refinedWeights.Add(uvVertex.selectionWeight);
					}
					this.selectionHolder = new SelectionHolder();
					this.selectionHolder.selectionIndices = indices;
					this.selectionHolder.softSelectionIndices = softIndices;
					this.selectionHolder.softSelectionWeights = refinedWeights;
				}
			}

			/// <summary>
			/// Maps saved positions back to vertices of the current list, dropping positions out of
			/// range and vertices that are no longer selectable, and restores the soft weights;
			/// softSelectionWeights[i] belongs to softSelectionIndices[i]. An undo key is made on
			/// every restore, even when the result matches the current selection.
			/// </summary>
			protected override void RestoreSelection()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}

				if (this.selectionHolder != null)
				{
					System.Collections.ArrayList selectionList = new System.Collections.ArrayList();
					System.Collections.ArrayList refinedSelectedUVVertices;
					foreach (int uvVertexIndex in this.selectionHolder.selectionIndices)
					{
						if ((uvVertexIndex > -1) && (uvVertexIndex < this.uvVerticesInternal.Count))
						{
							UVUnwrapOp.UVVertex uvVertex = (UVUnwrapOp.UVVertex)this.uvVerticesInternal[uvVertexIndex];
							if (uvVertex.selectable)
							{
								selectionList.Add(uvVertex);
							}
						}
					}

					refinedSelectedUVVertices = new System.Collections.ArrayList();
					for (int i=0; i < this.selectionHolder.softSelectionIndices.Count; i++)
					{
						int uvVertexIndex = (int)this.selectionHolder.softSelectionIndices[i];
						float refinedWeight = (float)this.selectionHolder.softSelectionWeights[i];
						if ((uvVertexIndex > -1) && (uvVertexIndex < this.uvVerticesInternal.Count))
						{
							UVUnwrapOp.UVVertex uvVertex = (UVUnwrapOp.UVVertex)this.uvVerticesInternal[uvVertexIndex];
							if (uvVertex.selectable)
							{
								refinedSelectedUVVertices.Add(uvVertex);
								uvVertex.selectionWeight = refinedWeight;
							}
						}
					}

					operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Restore uv selection");
					this.ClearSelectionInternal();
					this.AddSelectedItem(selectionList);
					this.ClearSoftSelection();
					this.SetSoftSelection(refinedSelectedUVVertices);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}
					this.graphicWindow.UpdateAllViews();
					this.FullRender();
				}
			}

			/// <summary>
			/// Selects the selectable locked vertices, but only when that differs from the current
			/// selection. For example, three locked and three selected vertices differ when one
			/// locked vertex is unselected: it stays marked below, so the selection is replaced.
			/// </summary>
			protected override void SelectLockedVertices()
			{
				bool refreshFlag;
				System.Collections.ArrayList lockedVertexList;
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}

				lockedVertexList = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
				{
					if (uvVertex.selectable && uvVertex.locked)
					{
						lockedVertexList.Add(uvVertex);
					}
				}
				// Unequal counts already mean a change. With equal counts, a locked vertex outside
				// the selection means one.
				refreshFlag = (lockedVertexList.Count != this.selectedUVVerticesInternal.Count);
				if (!refreshFlag)
				{
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.generalFlag = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in lockedVertexList)
					{
						if (uvVertex.generalFlag)
						{
							refreshFlag = true;
							break;
						}
					}
				}
				if (refreshFlag)
				{
					operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Select locked uv vertices");

					this.ClearSelectionInternal();
					this.AddSelectedItem(lockedVertexList);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}

					this.graphicWindow.UpdateAllViews();
					this.FullRender();
				}
			}

			/// <summary>
			/// Selects the selectable vertices of every island that winds the other way in UV (its
			/// texture shows mirrored).
			/// </summary>
			protected override void FlippedIslandVertices()
			{
				System.Collections.ArrayList islands = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
				{
					// The flip state is refreshed right before it is read, so it reflects the
					// current UVs.
					island.UpdateFlipState();
					if (island.flipped)
					{
						islands.Add(island);
					}
				}
				this.SelectIslandVertices(islands, "Select flipped island vertices");
			}

			/// <summary>
			/// Selects the vertices of the islands that lie exactly on another island (the same
			/// UV bounds and counts, as Pack finds them).
			/// </summary>
			protected override void SelectStackedIslandVertices()
			{
				System.Collections.ArrayList islands = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
				{
					// Every island's rect is computed in its own pass before any pair is compared,
					// so no comparison reads a rect that has not been refreshed yet.
					island.ComputeUVRect();
				}
				foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
				{
					foreach (UVUnwrapOp.UVIsland other in this.uvIslands)
					{
						// Both islands of a stacked pair are added, since each finds the other,
						// and break keeps each island in the list only once.
						if (other != island && island.IsSameUV(other))
						{
							islands.Add(island);
							break;
						}
					}
				}
				this.SelectIslandVertices(islands, "Select stacked island vertices");
			}

			/// <summary>
			/// Selects the vertices of the islands whose faces cover some of another island's area
			/// in UV; islands that only touch are left out.
			/// </summary>
			protected override void SelectOverlappingIslands()
			{
				System.Collections.ArrayList islands = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
				{
					island.ComputeUVRect();
				}
				foreach (UVUnwrapOp.UVIsland island in this.uvIslands)
				{
					foreach (UVUnwrapOp.UVIsland other in this.uvIslands)
					{
						// The rect test is a cheap reject before the face-by-face test.
						if (other != island && island.uvRect.IntersectsWith(other.uvRect) && IslandsOverlap(island, other))
						{
							islands.Add(island);
							break;
						}
					}
				}
				this.SelectIslandVertices(islands, "Select overlap island vertices");
			}

			/// <summary>
			/// Two islands overlap when any face of one overlaps any face of the other. The search
			/// returns at the first such pair and costs up to the product of the two face counts.
			/// </summary>
			static bool IslandsOverlap(UVUnwrapOp.UVIsland islandA, UVUnwrapOp.UVIsland islandB)
			{
				foreach (UVUnwrapOp.UVFace faceA in islandA.uvFaces)
				{
					foreach (UVUnwrapOp.UVFace faceB in islandB.uvFaces)
					{
						// FacesOverlap tests only its first face's edges, so both orders are
						// needed to try all six edges as separators.
						if (FacesOverlap(faceA, faceB) && FacesOverlap(faceB, faceA))
						{
							return true;
						}
					}
				}
				return false;
			}

			/// <summary>
			/// False when one of faceA's edges separates the two triangles (faceB lies wholly on its
			/// outer side, or on the edge itself).
			/// </summary>
			static bool FacesOverlap(UVUnwrapOp.UVFace faceA, UVUnwrapOp.UVFace faceB)
			{
				for (int i = 0; i < 3; i++)
				{
					UVUnwrapOp.UVVertex a = faceA.vertices[i];
					UVUnwrapOp.UVVertex b = faceA.vertices[(i + 1) % 3];
					UVUnwrapOp.UVVertex c = faceA.vertices[(i + 2) % 3];
					// normal is perpendicular to edge a-b, and side is its sign at the third
					// vertex c, telling which side of the edge is inside. For example, a=(0,0),
					// b=(1,0), c=(0,1) gives normal (0,1) and side 1.
					Vector2 normal = new Vector2(a.vagv - b.vagv, b.vagu - a.vagu);
					float side = normal.X * (c.vagu - a.vagu) + normal.Y * (c.vagv - a.vagv);
					// d grows with the edge's length, so scaling the tolerance by that length
					// gives a fixed margin of 1e-5 in UV units. A faceB vertex at d of exactly
					// 1e-5 on a unit edge still counts as outside, so faces that only touch are
					// separated.
					float tolerance = 1e-5f * normal.Length();
					bool separated = true;
					foreach (UVUnwrapOp.UVVertex v in faceB.vertices)
					{
						float d = normal.X * (v.vagu - a.vagu) + normal.Y * (v.vagv - a.vagv);
						// When c lies exactly on the line of a-b, side is 0, neither test holds
						// and the edge separates, so such a zero-area triangle never overlaps.
						if ((side > 0 && d > tolerance) || (side < 0 && d < -tolerance))
						{
							separated = false;
							break;
						}
					}
					if (separated)
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Selects every selectable vertex on a seam or border of its island (an edge of it has
			/// a face on one side only).
			/// </summary>
			protected override void SelectSeamVertices()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				System.Collections.ArrayList seamVertexList = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
				{
					if (uvVertex.selectable && UVUnwrapOp.UVVertex.onUVSeam(uvVertex))
					{
						seamVertexList.Add(uvVertex);
					}
				}
				this.ReplaceSelection(seamVertexList, "Select seam uv vertices");
			}

			/// <summary>
			/// Collects the selectable vertices of the given islands and makes them the selection
			/// under one undo key named by description.
			/// </summary>
			void SelectIslandVertices(System.Collections.ArrayList islands, string description)
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				System.Collections.ArrayList islandVertexList = new System.Collections.ArrayList();
				foreach (UVUnwrapOp.UVIsland island in islands)
				{
					foreach (UVUnwrapOp.UVVertex uvVertex in island.uvVertices)
					{
						if (uvVertex.selectable)
						{
							islandVertexList.Add(uvVertex);
						}
					}
				}
				this.ReplaceSelection(islandVertexList, description);
			}

			/// <summary>
			/// Makes the vertices the selection under one undo key, as the other selection commands
			/// do, and shows it in the 3D view.
			/// </summary>
			void ReplaceSelection(System.Collections.ArrayList vertices, string description)
			{
				// With nothing selected and nothing to select, no undo key is made.
				// UIProcessBlocked is checked by the callers, not here.
				if (this.HasContents && ((this.selectedUVVerticesInternal.Count > 0) || (vertices.Count > 0)))
				{
					operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey(description);

					this.ClearSelectionInternal();
					this.AddSelectedItem(vertices);
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.vertex.component.ar_VertexRenderingInfos[uvVertex.vertex.vertexIndexInArray].uvmapingSelected = true;
					}

					this.graphicWindow.UpdateAllViews();
					this.FullRender();
				}
			}

			/// <summary>
			/// Weights the unselected points within the soft selection falloff (a UV distance) of
			/// the nearest selected point, by the default soft selection curve; moves, rotations
			/// and scales then carry them along by their weights.
			/// </summary>
			protected override void GenerateSoftSelection()
			{
				if (operation.modelDesigner.UIProcessBlocked)
				{
					return;
				}
				if (this.HasContents)
				{
					float falloff = (float)this.nudSoftSelectionFalloff.Value;
					System.Collections.ArrayList softList = new System.Collections.ArrayList();
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						uvVertex.generalFlag = true;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.selectedUVVerticesInternal)
					{
						uvVertex.generalFlag = false;
					}
					foreach (UVUnwrapOp.UVVertex uvVertex in this.uvVerticesInternal)
					{
						if (uvVertex.generalFlag && uvVertex.selectable)
						{
							// Each unselected selectable vertex takes its distance to the nearest
							// selected vertex. The search starts from falloff, so only closer
							// vertices count.
							float minDistance = falloff;
							foreach (UVUnwrapOp.UVVertex selected in this.selectedUVVerticesInternal)
							{
								minDistance = Math.Min(minDistance, new Vector2(uvVertex.vagu - selected.vagu, uvVertex.vagv - selected.vagv).Length());
							}
							// For example, with falloff 0.1 and the nearest selected vertex 0.025
							// away, the curve gets 0.25. With no selected vertices, or with
							// falloff 0, no distance is below falloff, so the soft selection ends
							// up empty and the division never runs with a zero divisor.
							if (minDistance < falloff)
							{
								uvVertex.selectionWeight = VertexSoftSelectionClerk.GetDefaultValue(minDistance / falloff);
								softList.Add(uvVertex);
							}
						}
					}
					// An undo key is made on every run, even when the soft selection stays empty.
					// Weights of vertices that are not in softList are left as they were.
					operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Generate soft selection");
					this.ClearSoftSelection();
					this.SetSoftSelection(softList);
					this.FullRender();
				}
			}
		}
	}
}
