/*
 * Overrides the UV unwrap form's hooks to connect it to the model designer: texel density
 * reporting and equalizing, filtering which components' UV objects are kept, undo/redo and
 * selection keys through the designer's undoRedoManager, picking a component by click, and cursor
 * hit tests for faces, edges and vertices. Many passes reuse generalFlag on vertices and edges as
 * a scratch marker, so each pass clears the flags it relies on before setting them. Vertex
 * selection is held in selectedUVVerticesInternal and mirrored into each component's
 * ar_VertexRenderingInfos through uvmapingSelected. Edits that change UVs create and confirm an
 * undo key before moving anything, then call FullRender. The prevSelected* properties timestamp
 * clicks so SelectVertexByPolyEdges can detect an edge double-click and select an edge loop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices; 

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// UVUnwrapOp has the UVUnwrapForm as the main UI.
	/// </summary>
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// Shows a message, marks the form as exited, then detaches the operation from the
            /// designer by setting CurrentOperation to null.
            /// </summary>
            protected override void OnRenderFailed()     
            { 
                operation.modelDesigner.graphicWindow.myMessageBox.Show("UV render failed. The uv tool now exits.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                exited = true;
                operation.modelDesigner.CurrentOperation = null; 
            }

            /// <summary>
            /// Equalizes texel density across selected islands by scaling them to the mean of their
            /// current densities; for example densities 10, 20 and 30 give a mean of 20, which is
            /// passed to ApplyTargetTD. With zero or one selected island nothing changes.
            /// </summary>
            public override void AverageTD()
            {
                // Flags from earlier passes are cleared on every vertex first, so only the current
                // selection marks an island as selected.
                foreach (UVVertex vert in uvVerticesInternal) vert.generalFlag = false;
                foreach (UVVertex vert in selectedUVVerticesInternal) vert.generalFlag = true;
                ArrayList selectedIslands = new ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    // The density is refreshed for every island, not only selected ones, so the
                    // stored texelDensity stays current for later readers.
                    island.texelDensity = island.ComputeTexelDensity();
                    bool selected = false;
                    // An island counts as selected as soon as any one of its vertices is selected;
                    // the scan stops at the first hit.
                    foreach (UVVertex vert in island.uvVertices) if (vert.generalFlag) { selected = true; break; }
                    if (selected) selectedIslands.Add(island);
                }
                // More than one island is required, because a single island's mean would equal its
                // own density and the scale would be a no-op.
                if (selectedIslands.Count > 1)
                {
                    float sum = 0;
                    foreach(UVIsland island in selectedIslands) sum += island.texelDensity;
                    sum /= selectedIslands.Count;
                    ApplyTargetTD(sum);
                }
            }

            /// <summary>
            /// Scales the selected islands to the density entered by the user in
            /// targetTexelDensity.
            /// </summary>
            public override void ApplyTargetTD()
            {
                ApplyTargetTD(targetTexelDensity);
            }

            /// <summary>
            /// Uses the same selected-island scan as AverageTD, then records an undo key, finds a
            /// shared center and scales each selected island to the given density before
            /// re-rendering and writing the UVs back to the mesh.
            /// </summary>
            protected void ApplyTargetTD(float density)
            {
                foreach (UVVertex vert in uvVerticesInternal) vert.generalFlag = false;
                foreach (UVVertex vert in selectedUVVerticesInternal) vert.generalFlag = true;
                ArrayList selectedIslands = new ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    island.texelDensity = island.ComputeTexelDensity();
                    bool selected = false;
                    foreach (UVVertex vert in island.uvVertices) if (vert.generalFlag) { selected = true; break; }
                    if (selected) selectedIslands.Add(island);
                }

                // With no selected island no undo key is created and nothing is rendered or
                // written back.
                if (selectedIslands.Count > 0)
                {
                    // The key covers all UV vertices rather than the selection, since a selected
                    // island is scaled whole and may contain vertices that are not selected.
                    CreateTemperaryUVMoveKey("Scale to target TD", true);
                    // Created and confirmed before any island is scaled, so the key is taken while
                    // the UVs are still at their earlier positions.
                    ConfirmUVMoveKey();

                    // The anchor combo picks the mode: index 1 sets using_host, index 2 sets
                    // using_self, and any other index leaves both false.
                    bool using_host = cmbxAnchor.SelectedIndex == 1;
                    bool using_self = cmbxAnchor.SelectedIndex == 2;

                    // The center is the mean of the selected islands' rect centers; for rects
                    // (0,0,10,10) and (20,0,10,10) the centers are (5,5) and (25,5), giving
                    // (15,5).
                    SlimDX.Vector2 uvCenter = Vector2.Zero;
                    foreach (UVIsland island in selectedIslands)
                    {
                        // uvRect is recomputed first so the center uses the islands' present
                        // extent.
                        island.ComputeUVRect();
                        uvCenter += new SlimDX.Vector2(island.uvRect.X + 0.5f * island.uvRect.Width, island.uvRect.Y + 0.5f * island.uvRect.Height);
                    }
                    uvCenter /= selectedIslands.Count;
                    // Every island gets the same center; how the anchor flags use it is decided
                    // inside ScaleToTargetTD.
                    foreach (UVIsland island in selectedIslands) island.ScaleToTargetTD(uvCenter, using_host, using_self, density);

                    // The UV view is redrawn before the changed UVs are pushed to the mesh
                    // mappings.
                    FullRender();
                    UpdateMeshUVMappings();
                }
            }

            /// <summary>
            /// Hides the texel panel when showTexelDensityControl is off; otherwise fills two
            /// labels with the island count and density range, one for all islands and one for
            /// selected islands. Visible is only assigned when it differs from the wanted state.
            /// </summary>
            protected override void RenderTexelDesityInfo()
            {
                if (!showTexelDensityControl)
                {
                    if (panelTexelControl.Visible) panelTexelControl.Visible = false;
                }
                else
                {
                    if (!panelTexelControl.Visible) panelTexelControl.Visible = true;

                    // Marks selected vertices in generalFlag so each island can be tested for
                    // selection in the same loop that measures it.
                    foreach (UVVertex vert in uvVerticesInternal) vert.generalFlag = false;
                    foreach (UVVertex vert in selectedUVVerticesInternal) vert.generalFlag = true;
                    // Minima start at float.MaxValue and maxima at 0, so the first island measured
                    // replaces both.
                    float minTD = float.MaxValue, maxTD = 0, minTD_sel = float.MaxValue, maxTD_sel = 0;
                    int count = 0, count_sel = 0;
                    foreach (UVIsland island in uvIslands)
                    {
                        island.texelDensity = island.ComputeTexelDensity();
                        bool selected = false;
                        foreach (UVVertex vert in island.uvVertices) if (vert.generalFlag) { selected = true; break; }
                        if (minTD > island.texelDensity) minTD = island.texelDensity;
                        if (maxTD < island.texelDensity) maxTD = island.texelDensity;
                        count++;
                        if (selected)
                        {
                            if (minTD_sel > island.texelDensity) minTD_sel = island.texelDensity;
                            if (maxTD_sel < island.texelDensity) maxTD_sel = island.texelDensity;
                            count_sel++;
                        }
                    }
                    // With no islands the minimum would still be float.MaxValue, so both ends are
                    // reset to 0 and the label reads a 0.00 to 0.00 range.
                    if (count == 0) minTD = maxTD = 0;
                    if (count_sel == 0) minTD_sel = maxTD_sel = 0;

                    string unit;
                    // The first unit flag that is true wins, in the order inch, meter, cm, mm;
                    // with none set the text is "/unit".
                    if (AbstractGraphicWindow.useInchUnit) unit = "/inch";
                    else if (AbstractGraphicWindow.useMeterUnit) unit = "/meter";
                    else if (AbstractGraphicWindow.useCentimeterUnit) unit = "/cm";
                    else if (AbstractGraphicWindow.useMillimeterUnit) unit = "/mm";
                    else unit = "/unit";

                    // For 3 islands from 1.5 to 4.25 in centimeters this gives "3 Islands    1.50
                    // to   4.25    /cm"; counts of 0 or 1 use the singular "Island", and values
                    // are shown with two decimals.
                    string allIslandsText = count.ToString() + " Island" + (count > 1 ? "s" : string.Empty) + "    " + minTD.ToString("f2") + "   to   " + maxTD.ToString("f2") + "    " + unit;
                    string selectedIslandsText = count_sel.ToString() + " Island" + (count_sel > 1 ? "s" : string.Empty) + "    " + minTD_sel.ToString("f2") + "   to   " + maxTD_sel.ToString("f2") + "    " + unit;

                    lblTDRange.Text = allIslandsText;
                    lblTDRange_Selected.Text = selectedIslandsText;

                }
            }

            /// <summary>
            /// Reacts to a change of UV display options: clears the selection when filtering by
            /// selection is switched on, disposes and drops the UV objects of components that
            /// should no longer be shown, rebuilds island edge rendering for the filter change and
            /// redraws.
            /// </summary>
            protected override void OnRenderOptionChanged(object sender)
            {
                if (sender == mnuFilterSelected && mnuFilterSelected.Checked) // This needs to come before filtering.
                {
                    ClearSelectionInternal();
                }

                // Both options decide visibility: a hidden item stays only when showUVOfAll is
                // set, and a non-hidden item stays when either option is set.
                bool showUVOfAll = showUVOfAllObjects;
                bool showUVOfAllVisible = showUVOfAllVisibleObjects;
                ArrayList componentsHidden = new ArrayList();
                // Only mesh characters that are not selected are examined; UV objects of selected
                // characters are never removed here.
                foreach (CharacterHolder character in operation.modelDesigner.meshSplineCharacters)
                    if (character.isMeshObject && !character.Selected)
                    {
                        // The character-wide pass skips the character that owns the current
                        // component when there are contents, so its components are not all hidden
                        // by that pass.
                        if (!HasContents || character != ComponentCurrent.characterHolder)
                        {
                            Boolean visible = true; // Some comps in some characters are always visible.
                            // For a hidden character with showUVOfAll off, every component's
                            // baseMeshComponent is queued for removal.
                            if (character.hidden_XXX) { if (!showUVOfAll) visible = false; }
                            else if(!showUVOfAll && !showUVOfAllVisible) visible = false;
                            if(!visible)
                                foreach (Component component in character.components) componentsHidden.Add(component.baseMeshComponent);
                        }
                        // The per-component pass runs for every unselected mesh character,
                        // including the current one; a subdivided component is judged through its
                        // baseMeshComponent.
                        foreach (Component component in character.components)
                        {
                            Component compToShow = component;
                            if (compToShow.Subdivided) compToShow = compToShow.baseMeshComponent;
                            // The current component is skipped both as itself and when it is the
                            // base of a subdivided component, so its UV object is kept.
                            if (compToShow != ComponentCurrent && component != ComponentCurrent)
                            {
                                bool visible = true; // Some components can be always visible, as base components of subd comps.
                                if (compToShow.hidden || component.hidden) { if (!showUVOfAll) visible = false; }
                                else if(!showUVOfAll && !showUVOfAllVisible) visible = false;
                                if(!visible) componentsHidden.Add(compToShow);
                            }
                        }
                    }

                // A component can be queued more than once; after its first removal the lookup
                // yields null, so Dispose is skipped and only Remove runs again.
                foreach (Component component in componentsHidden)
                {
                    if (component_uvObject_table[component] != null)
                    {
                        UVObject uvObj = (UVObject)component_uvObject_table[component];
                        uvObj.Dispose();
                    }
                    component_uvObject_table.Remove(component);
                }

                // uvIslands can be null here, and edge render info is only rebuilt when the change
                // came from the filter-selected menu item.
                if (sender == mnuFilterSelected && uvIslands != null)
                {
                    foreach (UVIsland island in uvIslands)
                        island.BuildEdgeRenderInfo();
                }

                FullRender();
            }

            /// <summary>
            /// Returns the cached UV object while component.uvSeamInfoSet is true; otherwise
            /// disposes any stale object, builds a new one with its seam edge info and caches it,
            /// so clearing that flag elsewhere forces a rebuild on the next call.
            /// </summary>
            UVObject GetUVObject(Component component)
            {
				if (component_uvObject_table[component] != null)
				{
					if (component.uvSeamInfoSet) return (UVObject)component_uvObject_table[component];
					((UVObject)component_uvObject_table[component]).Dispose();
				}
                                
                // The flag is set before the new object is built, so the next call returns this
                // cached object.
                component.uvSeamInfoSet = true;
                UVObject uvo = new UVObject(operation, component);
                component_uvObject_table[component] = uvo;
                uvo.BuildSeamEdgesInfo(false);
                return uvo;
            }

            /// <summary>
            /// After an undo or redo, focuses the form while restoring its window state, then sets
            /// FlipStateUpdateNeeded and FullRenderInWait instead of calling FullRender directly.
            /// </summary>
            public void OnUndoRedo()
            {
                // The state is saved and restored around Focus, so focusing does not leave the
                // window in another state.
                System.Windows.Forms.FormWindowState state = WindowState;
                this.Focus();
                WindowState = state;
                FlipStateUpdateNeeded = true;
                FullRenderInWait = true;
            }

            protected override void Undo()
            {
                // Ignored while either mouse button is down, so history cannot change in the
                // middle of a drag; Redo follows the same rule.
                if (!leftMoustBtnDown && !rightMouseBtnDown)
                {
                    operation.modelDesigner.Undo();
                    this.Focus();
                    FlipStateUpdateNeeded = true;
                }
            }

            protected override void Redo()
            {
                if (!leftMoustBtnDown && !rightMouseBtnDown)
                {
                    operation.modelDesigner.Redo();
                    this.Focus();
                    FlipStateUpdateNeeded = true;
                }
            }

            /// <summary>
            /// The UV edit's undo key, over the UVs of every point of the shown meshes or of the
            /// selected and soft selected ones.
            /// </summary>
            public override void CreateTemperaryUVMoveKey(string strKey, bool allVertices)
            {
                // The key is built over mesh vertices taken from each UV vertex: all UV vertices,
                // or the selected ones plus the soft selected ones, for ComponentCurrent.
                ArrayList vertices = new ArrayList();
                foreach (UVVertex vert in allVertices ? uvVerticesInternal : selectedUVVerticesInternal) vertices.Add(vert.vertex);
                if (!allVertices) foreach (UVVertex vert in softSelectedUVVertices) vertices.Add(vert.vertex);
                operation.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey(strKey, ComponentCurrent, vertices);
            }

            /// <summary>
            /// This and the next three overrides only forward to the designer's undoRedoManager;
            /// ConfirmUVSelectMoveKey passes a label, ConfirmUVMoveKey passes none.
            /// </summary>
            public override void ConfirmUVMoveKey()
            {
                operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }

            protected override void ConfirmUVSelectMoveKey(string strKey)
            {
                operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey(strKey);
            }

            protected override void UnconfirmUVMoveKey()
            {
                operation.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
            }

            protected override void CreateTemporaryVertexSelectionKey()
            {
                operation.modelDesigner.undoRedoManager.CreateTemperaryVertexSelectionKey();
            }

            /// <summary>
            /// Delegates the radial menu to the owning operation.
            /// </summary>
            protected override void FireUpRadialMenu()
            {
                operation.FireUpRadialMenu();
            }

            /// <summary>
            /// Returns true only when something was selected; the undo key is created before the
            /// clear so it records the old selection. A null or empty selection returns false and
            /// records nothing.
            /// </summary>
            protected override bool ClearSelection()
            {
                if (selectedUVVerticesInternal != null && selectedUVVerticesInternal.Count > 0)
                {
                    operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Clear uv vertex selection");
                    ClearSelectionInternal();
                    base.ClearSelection();
                    return true;                    
                }
                return false;
            }

            /// <summary>
            /// Each selected vertex's uvmapingSelected is cleared before ClearSelectedItems empties
            /// the list; the other order would leave nothing to iterate and the render flags would
            /// stay set.
            /// </summary>
            private void ClearSelectionInternal()
            {
                foreach (UVVertex vert in selectedUVVerticesInternal) vert.vertex.component.ar_VertexRenderingInfos[vert.vertex.vertexIndexInArray].uvmapingSelected = false;
                ClearSelectedItems();
            }
            
            /// <summary>
            /// Unlike ClearSelection, this clears without creating an undo key, then redraws.
            /// </summary>
            protected override void ClearTemporarySelection()
            {
                ClearSelectionInternal();
                FullRender();
            }			

            /// <summary>
            /// Makes the given vertex the only selection unless it is already selected; the render
            /// flags are reset on every vertex and then set for the new selection, and both the UV
            /// view and all model views are redrawn.
            /// </summary>
            protected override void SelectWeldingSourceVertex(object sourceVertex)
            {
                UVVertex vert = (UVVertex)sourceVertex;
                if (!selectedUVVerticesInternal.Contains(vert))
                {
                    operation.modelDesigner.undoRedoManager.CreateUVUnwrapSelectionKey("Edit uv vertex selection");
                    ClearSelectedItems();
                    AddSelectedItem(vert);
                    foreach(UVVertex vert1 in uvVerticesInternal) vert1.vertex.component.ar_VertexRenderingInfos[vert1.vertex.vertexIndexInArray].uvmapingSelected = false;
                    foreach (UVVertex vert1 in selectedUVVerticesInternal) vert1.vertex.component.ar_VertexRenderingInfos[vert1.vertex.vertexIndexInArray].uvmapingSelected = true;
                    FullRender();
                    ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                }
            }

            /// <summary>
            /// Refuses unless exactly one object is selected; otherwise picks the component of the
            /// island under (x, y) among visible, workable components and makes it current.
            /// </summary>
            protected override void SelectComponent(int x, int y)
            {
				if (!IsOnlyOneComponent)
				{
                    operation.modelDesigner.graphicWindow.myMessageBox.Show("This operation can only work one one selected object.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
			    }
							
                // minArea holds the smallest of the hit island rect's width and height so far; for
                // a 100x20 island and a 50x50 island both under the point, the 100x20 one wins
                // with 20.
                float minArea = float.MaxValue;
                Component componentUnderMouse = null;
                foreach (Component component in component_uvObject_table.Keys)
                {
                    // Workable means the component has to have non-zero polygon count and will not work on a sub component.
                    // Meaning sub comps can be seen and selected but not be used for this entire uvunwrap operation, with exception when the uv space shows a subd comp.
                    if (component.subdivisionComponent == null && component.ar_Polys.Length < UVObject.MaxWorkablePolyCount)
                    {
                        UVObject uvObject = (UVObject)component_uvObject_table[component];
                        if (uvObject.visible)
                        {
                            foreach (UVIsland island in uvObject.uvIslands)
                            {
                                RectangleF islandRect;
                                if (island.Contains(x, y, out islandRect))
                                {
                                    if (minArea > Math.Min(islandRect.Width, islandRect.Height))
                                    {
                                        minArea = Math.Min(islandRect.Width, islandRect.Height);
                                        componentUnderMouse = component;
                                    }
                                }
                            }
                        }
                    }
                }

                // Nothing happens when no island is hit or the hit component is already current.
                if (componentUnderMouse != null && componentUnderMouse != ComponentCurrent)
                {
					// A component of the current character is switched to directly, without
					// changing the current character.
					if (HasContents && componentUnderMouse.characterHolder == ComponentCurrent.characterHolder)
					{
                    	SetComponent(componentUnderMouse);
						return;
					}				
					
                    // The comparison after this is repeated because ComponentCurrent is read again
                    // after the character switch, which may have changed it.
                    operation.modelDesigner.CharacterCurrent = (CharacterHolder)componentUnderMouse.characterHolder;


                    if (componentUnderMouse != ComponentCurrent) SetComponent(componentUnderMouse);
                }
            }

            /// <summary>
            /// Collects every UV vertex for which UVVertex.HasOverlappingEdges reports true with
            /// its second argument false.
            /// </summary>
            private ArrayList DetectOverlappingVertices()
            {
                ArrayList overlappingVertices = new ArrayList();
                foreach (UVVertex vertex in this.uvVerticesInternal)
                {
                    if(UVVertex.HasOverlappingEdges(vertex, false)) overlappingVertices.Add(vertex);
                }

                return overlappingVertices;
            }
            
			// This method is called when we 'doubleclick', or 'stitch'.
			protected override System.Collections.ArrayList GetSideVertexs(object vert)
			{
				// Returns every other UV vertex, across all islands, that refers to the same mesh
				// vertex, i.e. its copies on the other sides of a seam; a vertex not on a seam
				// yields an empty list.
				if(vert == null) return null;
                UVVertex v = (UVVertex)vert;
				
				//----------GENERATE THE SOURCE LIST OF OVERLAPPED SEAM VERTICES----------//
				System.Collections.ArrayList alist = new System.Collections.ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    foreach (UVVertex vert1 in island.uvVertices) if (vert1 != v && vert1.vertex == v.vertex) alist.Add(vert1);
                }
				return alist;
			}

			// This method is called when we 'doubleclick', or 'stitch'.
			protected override System.Object GetSideEdge(object edge)
			{
				// Returns the first other UV edge whose two mesh vertices match this edge's, in
				// either order, searching islands and then edges in order; null when the edge is
				// not on a seam.
				if(edge == null) return null;
                UVEdge e = (UVEdge)edge;
				
				//----------GENERATE THE SOURCE LIST OF OVERLAPPED SEAM EDGES----------//
                foreach (UVIsland island in uvIslands)
                {
                    foreach (UVEdge edge1 in island.uvEdges) if (edge1 != e)
                    {
                        if ((edge1.vertA.vertex == e.vertA.vertex && edge1.vertB.vertex == e.vertB.vertex) || (edge1.vertA.vertex == e.vertB.vertex && edge1.vertB.vertex == e.vertA.vertex)) return edge1;
                    }
                }
				return null;
			}

            /// <summary>
            /// Keeps a two-deep history for click detection: a new non-null value that differs from
            /// the current one pushes the current one and its time into the second slot, and each
            /// non-null assignment stamps the current time. Assigning null clears both slots but
            /// leaves the times.
            /// </summary>
            UVPoly prevSelectedPolygon
            {
                get
                {
                    return prevSelectedPolygonInternal;
                }
                set
                {
                    if (value != null)
                    {
                        if (prevSelectedPolygonInternal != null && value != prevSelectedPolygonInternal)
                        {
                            prevSelectedPolygon2 = prevSelectedPolygonInternal;
                            PrevSelectedPolygonTime2 = PrevSelectedPolygonTime;
                        }
                        PrevSelectedPolygonTime = DXUtil.Timer(DirectXTimer.GetElapsedTime);
                    }
                    prevSelectedPolygonInternal = value;
                    if (value == null) prevSelectedPolygon2 = null;
                }
            }

            /// <summary>
            /// Same two-slot scheme for edges; SelectVertexByPolyEdges compares against this slot
            /// to detect a double-click and passes the second slot to the edge loop search.
            /// </summary>
            UVEdge prevSelectedEdge
            {
                get
                {
                    return prevSelectedEdgeInternal;
                }
                set
                {
                    if (value != null)
                    {
                        if (prevSelectedEdgeInternal != null && value != prevSelectedEdgeInternal)
                        {
                            prevSelectedEdge2 = prevSelectedEdgeInternal;
                            PrevSelectedEdgeTime2 = PrevSelectedEdgeTime;
                        }
                        PrevSelectedEdgeTime = DXUtil.Timer(DirectXTimer.GetElapsedTime);
                    }
                    prevSelectedEdgeInternal = value;
                    if (value == null) prevSelectedEdge2 = null;
                }
            }

            /// <summary>
            /// Same two-slot scheme for vertices.
            /// </summary>
            UVVertex prevSelectedVertex
            {
                get
                {
                    return prevSelectedVertexInternal;
                }
                set
                {
                    if (value != null)
                    {
                        if (prevSelectedVertexInternal != null && value != prevSelectedVertexInternal)
                        {
                            prevSelectedVertex2 = prevSelectedVertexInternal;
                            PrevSelectedVertexTime2 = PrevSelectedVertexTime;
                        }
                        PrevSelectedVertexTime = DXUtil.Timer(DirectXTimer.GetElapsedTime);
                    }
                    prevSelectedVertexInternal = value;
                    if (value == null) prevSelectedVertex2 = null;
                }
            }

            private bool IsAnyPolygonUnderCursor()
            {
                // The cursor is read in screen coordinates and converted to the UV window's client
                // space, which is what the vertex pos values use.
                Point pt1 = ctrlUVWindow.PointToClient(System.Windows.Forms.Cursor.Position);

                foreach (UVIsland island in uvIslands)
                {
                    foreach (UVFace face in island.uvFaces)
                    {
                        // A face counts only when its vertices 0 to 2 are all selectable, and the
                        // triangle test allows My3DUtil.generalSnapRange of tolerance.
                        if (face.vertices[0].selectable && face.vertices[1].selectable && face.vertices[2].selectable && My3DUtil.IsTriangleContainsPoint(new Vector2(pt1.X, pt1.Y), new Vector2(face.vertices[0].pos.X, face.vertices[0].pos.Y), new Vector2(face.vertices[1].pos.X, face.vertices[1].pos.Y), new Vector2(face.vertices[2].pos.X, face.vertices[2].pos.Y), My3DUtil.generalSnapRange)) return true;
                    }
                }

                return false;
            }

            private bool IsAnyEdgeUnderCursor()
            {
                // Shares the nearest-edge search with GetUnderCursorUVEdge.
                return GetUnderCursorUVEdge() != null;
            }

            /// <summary>
            /// Returns the polygon edge nearest to the cursor among islands whose rect contains it,
            /// or null; both endpoints must be selectable.
            /// </summary>
            protected override object GetUnderCursorUVEdge()
            {
                Point pt1 = ctrlUVWindow.PointToClient(System.Windows.Forms.Cursor.Position);

                float minDistance = float.MaxValue;
                UVEdge edgeUnderMouse = null;

                for (int i = 0; i < uvIslands.Count; i++)
                {
                    UVIsland island = (UVIsland)uvIslands[i];
                    if (island.rect.Contains(pt1.X, pt1.Y))
                    {
                        foreach (UVEdge edge in island.uvEdges)
                        {
                            if (edge.isPolygonEdge && edge.vertA.selectable && edge.vertB.selectable)
                            {
                                // A cheap reject first: the edge's bounding box grown by
                                // SelectionAllowance; for edge (10,10)-(30,10) and allowance 3 the
                                // box spans x 7 to 33 and y 7 to 13.
                                int distanceMax = UVUnwrapForm.SelectionAllowance;
                                int left = Math.Min(edge.vertA.pos.X, edge.vertB.pos.X) - distanceMax;
                                int right = Math.Max(edge.vertA.pos.X, edge.vertB.pos.X) + distanceMax;
                                int top = Math.Min(edge.vertA.pos.Y, edge.vertB.pos.Y) - distanceMax;
                                int bottom = Math.Max(edge.vertA.pos.Y, edge.vertB.pos.Y) + distanceMax;
                                Rectangle marginRect = new Rectangle(left, top, right - left, bottom - top);
                                if (marginRect.Contains(pt1))
                                {
                                    float lambda = 0;
                                    Vector2 closestPos = Vector2.Zero;
                                    // lambda between 0 and 1 keeps only hits whose closest point
                                    // lies on the segment itself; with cursor (20,12) on that edge
                                    // the closest point is (20,10) at distance 2.
                                    if (My3DUtil.FindMouseOverLinePosition(pt1, edge.vertA.pos, edge.vertB.pos, distanceMax, false, ref lambda, ref closestPos) && lambda >= 0 && lambda <= 1)
                                    {
                                        float dist = (new Vector2(pt1.X, pt1.Y) - closestPos).Length();
                                        if (minDistance > dist)
                                        {
                                            minDistance = dist;
                                            edgeUnderMouse = edge;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return edgeUnderMouse;
            }

            // Note that this method returns true even for a potential 'sweep-select' case, because
            // there seems to be no difference between this case and the 'vertex-select' case. In fact
            // in the 'sweep-select' case we need to know the platform doing 'vertex-select', in order
            // to highlight every component under cursor, not just one component.
            private bool IsAnyVertexUnderCursor()
            {
                // Tests each selectable vertex's bigRect, but only in islands whose rect contains
                // the cursor.
                Point pt1 = ctrlUVWindow.PointToClient(System.Windows.Forms.Cursor.Position);

                for (int i = 0; i < uvIslands.Count; i++)
                {
                    UVIsland island = (UVIsland)uvIslands[i];
                    if (island.rect.Contains(pt1.X, pt1.Y))
                    {
                        foreach (UVVertex vert in island.uvVertices)
                        {
                            if (vert.selectable)
                            {
                                if (vert.bigRect.Contains(pt1.X, pt1.Y)) return true;                                
                            }
                        }
                    }
                }
                return false;                
            }

            // Each vertex stores all the UVEdge objects the vertex is part of. So we know which edges need to be
            // computed if parts of the whole bunch have been selected.
            private ArrayList SelectVertexByPolyEdges(Rectangle rect, out ArrayList edges)
            {
                // A zero-size rect is a click at rect.Location and picks the single nearest edge;
                // any other size is a sweep that selects edges inside or, when dragging left,
                // crossing the rect. Returns the endpoint vertices, never null, and fills edges
                // with the edges involved.
                edges = new ArrayList();

                bool nonSweepSelect = rect.Width == 0 && rect.Height == 0;
                ArrayList islands = new ArrayList();
                ArrayList islandsContained = new ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    Rectangle rect1 = island.rect;
                    if (rect1.IntersectsWith(rect))
                    {
                        islands.Add(island);
                        // islandsContained runs parallel to islands, recording whether the sweep
                        // rect fully holds each island.
                        islandsContained.Add(rect.Contains(rect1));
                        // Edge flags are cleared only on intersecting islands, since only those
                        // are scanned below.
                        foreach (UVEdge edge1 in island.uvEdges) edge1.generalFlag = false;
                    }
                }

                // Corners are [0,0] top-left, [0,1] top-right, [1,0] bottom-left and [1,1]
                // bottom-right of the sweep rect.
                SlimDX.Vector2[,] rectCorners = new SlimDX.Vector2[2, 2];
                rectCorners[0, 0] = new SlimDX.Vector2(rect.Location.X, rect.Location.Y);
                rectCorners[0, 1] = new SlimDX.Vector2(rect.Location.X + rect.Width, rect.Location.Y);
                rectCorners[1, 0] = new SlimDX.Vector2(rect.Location.X, rect.Location.Y + rect.Height);
                rectCorners[1, 1] = new SlimDX.Vector2(rect.Location.X + rect.Width, rect.Location.Y + rect.Height);

                ArrayList edgeHitIslands = new ArrayList(); // For statistics in an mouse-non-move select case.
                UVEdge edgeAtMousePos = null;
                float dist = float.MaxValue;
                // In a click the rect's location is the click point, so distances are measured
                // from it.
                SlimDX.Vector2 mousePos = new SlimDX.Vector2(rect.X, rect.Y);
                for (int i = 0; i < islands.Count; i++) // Do this in reverse is important because the UI behavior for non-move select decides how we handle that edge selection, and the result for search order. It is the visible stuff read by the user, so that is.
                {
                    UVIsland island = (UVIsland)islands[islands.Count - 1 - i];
                    bool ColumnContainsRow = (bool)islandsContained[islands.Count - 1 - i];
                    bool edgeHit = false;

                    foreach (UVEdge edge in island.uvEdges)
                    {
                        // Only polygon edges with both endpoints selectable can be picked.
                        if (!edge.isPolygonEdge || !edge.vertA.selectable || !edge.vertB.selectable) continue;

                        if (nonSweepSelect)
                        {
                            int distanceMax = UVUnwrapForm.SelectionAllowance;
                            int left = Math.Min(edge.vertA.pos.X, edge.vertB.pos.X) - distanceMax;
                            int right = Math.Max(edge.vertA.pos.X, edge.vertB.pos.X) + distanceMax;
                            int top = Math.Min(edge.vertA.pos.Y, edge.vertB.pos.Y) - distanceMax;
                            int bottom = Math.Max(edge.vertA.pos.Y, edge.vertB.pos.Y) + distanceMax;
                            Rectangle marginRect = new Rectangle(left, top, right - left, bottom - top);
                            if (marginRect.Contains(rect.Location))
                            {
                                float lambda = 0;
                                Vector2 closestPos = Vector2.Zero;
                                // As in GetUnderCursorUVEdge, the hit must fall within the
                                // allowance and on the segment; the nearest such edge over all
                                // scanned islands is kept.
                                if (My3DUtil.FindMouseOverLinePosition(rect.Location, edge.vertA.pos, edge.vertB.pos, distanceMax, false, ref lambda, ref closestPos) && lambda >= 0 && lambda <= 1)
                                {
                                    Vector2 v = closestPos - mousePos;
                                    float d = v.Length();
                                    if (d < dist)
                                    {
                                        edgeAtMousePos = edge;
                                        dist = d;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int left = Math.Min(edge.vertA.pos.X, edge.vertB.pos.X);
                            int right = Math.Max(edge.vertA.pos.X, edge.vertB.pos.X);
                            int top = Math.Min(edge.vertA.pos.Y, edge.vertB.pos.Y);
                            int bottom = Math.Max(edge.vertA.pos.Y, edge.vertB.pos.Y);
                            // Width and height are at least 1 so axis-aligned edges still have an
                            // area to intersect; edge (10,20)-(40,20) gives rect (10,20,30,1).
                            Rectangle rect1 = new Rectangle(left, top, Math.Max(1, right - left), Math.Max(1, bottom - top));
                            if (rect1.IntersectsWith(rect))
                            {
                                // This criteria here are (1) intersect has to exclude a contained select invocation. (2) scrolling to the left regards an intersected line as contained.
                                bool containedAct = false;
                                // An edge is taken when its island or its own box lies fully
                                // inside the sweep; otherwise a partly covered edge counts only
                                // when dragging left and the segment crosses one of the rect's
                                // four sides.
                                if (ColumnContainsRow || rect.Contains(rect1)) containedAct = true; // (1)
                                else if (mouseX < mouseDownX)
                                {
                                    Vector2 a = new Vector2(edge.vertA.pos.X, edge.vertA.pos.Y), b = new Vector2(edge.vertB.pos.X, edge.vertB.pos.Y); // (2)
                                    Vector2[,] pts = rectCorners;
                                    if (TwoLinesIntersect(a, b, pts[0, 0], pts[0, 1])) containedAct = true;
                                    else if (TwoLinesIntersect(a, b, pts[0, 0], pts[1, 0])) containedAct = true;
                                    else if (TwoLinesIntersect(a, b, pts[0, 1], pts[1, 1])) containedAct = true;
                                    else if (TwoLinesIntersect(a, b, pts[1, 0], pts[1, 1])) containedAct = true;
                                }
                                if (containedAct)
                                {
                                    edge.generalFlag = true;
                                    edgeHit = true;
                                }
                            }
                        }
                    }

                    // Records the islands with at least one flagged edge, which the sweep result
                    // is collected from.
                    if(edgeHit) edgeHitIslands.Add(island);
                    if (nonSweepSelect)
                    {
                        if (edgeHit) break;
                    }
                }

                if (nonSweepSelect)
                {
                    // A click on empty space forgets the previous edges, so the next click cannot
                    // count as a double-click.
                    if (edgeAtMousePos == null)
                    {
                        prevSelectedEdge2 = null;
                        prevSelectedEdgeInternal = null;
                    }

                    if (edgeAtMousePos != null)
                    {
                        if (objectMode == ObjectMode.edge)
                        {
                            // Stores the current cursor position in edgeDetectFreezePt.
                            edgeDetectFreezePt = new ReferencePoint(System.Windows.Forms.Cursor.Position);
                            if (edgeAtMousePos == prevSelectedEdge)
                            {
                                // refMouseEventTime, when set, replaces the stored edge time as
                                // the reference for the double-click interval.
                                float time = refMouseEventTime == null ? PrevSelectedEdgeTime : refMouseEventTime.f;
                                if (DXUtil.Timer(DirectXTimer.GetElapsedTime) - time < doubleClickTime)
                                {
                                    lmbDoubleClicked = true;
                                    // The loop is traced from the clicked edge and the edge
                                    // clicked before it, and its edges are added first.
                                    ArrayList edgesInLoop = UVUnwrapOp.UVEdge.RetriveLoopEdges(edgeAtMousePos, prevSelectedEdge2);
                                    if (edgesInLoop != null)
                                        foreach (UVUnwrapOp.UVEdge uvEdge in edgesInLoop) edges.Add(uvEdge);
                                }
                            }

                            // The clicked edge may already be in the loop list, so it is only
                            // added when missing.
                            if (!edges.Contains(edgeAtMousePos)) edges.Add(edgeAtMousePos);
                            // Assigned through the property so the time is stamped and the
                            // previous edge shifts into the second slot for the next double-click.
                            prevSelectedEdge = edgeAtMousePos;
                            ArrayList verts = new ArrayList();
                            // Endpoints are added per edge, so a vertex shared by consecutive loop
                            // edges appears more than once.
                            foreach (UVEdge edge in edges)
                            {
                                verts.Add(edge.vertA);
                                verts.Add(edge.vertB);
                            }
                            return verts;
                        }
                        else
                        {
                            // Outside edge mode a click yields only the clicked edge's two
                            // endpoints, with no double-click handling and edges left empty.
                            ArrayList verts = new ArrayList();
                            verts.Add(edgeAtMousePos.vertA);
                            verts.Add(edgeAtMousePos.vertB);
                            return verts;
                        }
                    }
                }
                else
                {
                    // A sweep always forgets the previous edges, so it never feeds double-click
                    // detection.
                    prevSelectedEdge2 = null;
                    prevSelectedEdgeInternal = null;
                    if (edgeHitIslands.Count > 0)
                    {
                        // We are selecting vertex. First we find all vertices within the sweep area.
                        ArrayList verts = new ArrayList();
                        foreach (UVIsland island1 in edgeHitIslands)
                        {
                            // Vertex flags are cleared, endpoints of flagged edges are marked,
                            // then each marked vertex is collected once and unmarked, so the list
                            // has no duplicates and the flags end up false.
                            foreach (UVVertex vert1 in island1.uvVertices) vert1.generalFlag = false;
                            foreach (UVEdge edge in island1.uvEdges)
                                if (edge.generalFlag)
                                {
                                    edge.vertA.generalFlag = true;
                                    edge.vertB.generalFlag = true;
                                    edges.Add(edge);
                                }
                            foreach (UVVertex vert in island1.uvVertices)
                                if (vert.generalFlag)
                                {
                                    vert.generalFlag = false;
                                    verts.Add(vert);
                                }
                        }
                        return verts;
                    }
                }
                // Reached on a click with no edge or a sweep that hit nothing, returning an empty
                // list.
                return new ArrayList();
            }
        }
	}
}
