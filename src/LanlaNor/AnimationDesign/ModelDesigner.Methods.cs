using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Commands of the designer core that the menus, the radial menu and the tools call:
    /// render modes, edge and vertex selection shortcuts and soft selection.
    /// </summary>
    public partial class ModelDesigner
    {
        #region render modes

        /// <summary>Sets the three draw flags of each holder's character.</summary>
        private void SetRenderFlags(IEnumerable holders, bool transparent, bool gray, bool wireFrame)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            foreach (CharacterHolder ch in holders)
            {
                if (ch.character == null) continue;
                ch.character.drawInTransparent = transparent;
                ch.character.drawInGray = gray;
                ch.character.drawInWireFrame = wireFrame;
            }
            OnRenderOptionChanged();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Holders of the scene that are not selected.</summary>
        private ArrayList AllUnselectedCharacters
        {
            get
            {
                ArrayList a = new ArrayList();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (!ch.Selected) a.Add(ch);
                }
                return a;
            }
        }

        public void OnRenderOptionChanged()
        {
            this.changeFlags.selectionChanged = true;
        }

        public void SetSolidRendering() { SetRenderFlags(AllSelectedCharacters, false, false, false); }
        public void SetSolidRenderingAll() { SetRenderFlags(AllCharacters, false, false, false); }
        public void SetSolidRenderingUnselected() { SetRenderFlags(AllUnselectedCharacters, false, false, false); }
        public void SetSolidGrayRendering() { SetRenderFlags(AllSelectedCharacters, false, true, false); }
        public void SetSolidGrayRenderingAll() { SetRenderFlags(AllCharacters, false, true, false); }
        public void SetSolidGrayRenderingUnselected() { SetRenderFlags(AllUnselectedCharacters, false, true, false); }
        public void SetTransparentRendering() { SetRenderFlags(AllSelectedCharacters, true, false, false); }
        public void SetTransparentRenderingAll() { SetRenderFlags(AllCharacters, true, false, false); }
        public void SetTransparentRenderingUnselected() { SetRenderFlags(AllUnselectedCharacters, true, false, false); }
        public void SetWireMeshRendering() { SetRenderFlags(AllSelectedCharacters, false, false, true); }
        public void SetWireMeshRenderingAll() { SetRenderFlags(AllCharacters, false, false, true); }
        public void SetWireMeshRenderingUnselected() { SetRenderFlags(AllUnselectedCharacters, false, false, true); }

        /// <summary>
        /// Switches the selected characters between transparent and solid, as the graphic window
        /// does outside model design; gray and wireframe are cleared.
        /// </summary>
        public void ToggleTransparentSolidRendering()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch.character == null) continue;
                ch.character.drawInTransparent = !ch.character.drawInTransparent;
                ch.character.drawInGray = false;
                ch.character.drawInWireFrame = false;
            }
            OnRenderOptionChanged();
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region edge and vertex selection shortcuts

        /// <summary>The editable mesh of each enabled component of the selected editable meshes.</summary>
        private ArrayList SelectedEditableMeshes()
        {
            ArrayList meshes = new ArrayList();
            foreach (CharacterHolder chi in AllSelectedEditableMeshCharacters)
            {
                foreach (Component component in chi.components)
                {
                    if (component.Disabled) continue;
                    Component editableMesh = component;
                    if (editableMesh.Subdivided)
                    {
                        editableMesh = editableMesh.baseMeshComponent;
                    }
                    meshes.Add(editableMesh);
                }
            }
            return meshes;
        }

        /// <summary>
        /// Replaces the edge selection of every selected editable mesh with its visible edges that
        /// match, the way SelectHardEdges does. A mesh whose selection already equals the result is left as it is.
        /// </summary>
        private void SelectEdgesWhere(Predicate<Edge> match, string shortcutName)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject)
            {
                Cursor oldCursor = mainForm.Cursor;
                mainForm.Cursor = Cursors.WaitCursor;
                bool selectionChanged = false;
                undoRedoManager.CreateTemperaryEdgeSelectionKey();
                foreach (Component editableMesh in SelectedEditableMeshes())
                {
                    ArrayList aEdges = new ArrayList();
                    bool differs = false;
                    foreach (Edge edge in editableMesh.ar_Edges)
                    {
                        bool take = !edge.IsHidden() && match(edge);
                        if (take) aEdges.Add(edge);
                        if (take != edge.selected) differs = true;
                    }
                    if (differs)
                    {
                        selectionChanged = true;
                        editableMesh.MergeEdgeSelection(aEdges, SelectionOperator.replace);
                        editableMesh.selected = false;
                    }
                }
                if (selectionChanged)
                {
                    undoRedoManager.ConfirmTemperaryKey();
                    OnEdgeOperationPerformed();
                }
                else
                {
                    undoRedoManager.UnconfirmTemperaryKey();
                }
                mainForm.Cursor = oldCursor;
                graphicWindow.UpdateAllViews();
            }
            graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", shortcutName);
        }

        public void SelectOpenEdges()
        {
            SelectEdgesWhere(delegate (Edge edge) { return edge.IsOpenEdge(); }, "Select Open Edges");
        }

        public void UVSeamEdgesSelect()
        {
            SelectEdgesWhere(delegate (Edge edge) { return edge.IsUVSeamEdge(); }, "Select UV Seam Edges");
        }

        /// <summary>A vertex counts as selected at weight 1, as Component's selection does.</summary>
        private static bool IsHardSelected(Vertex vertex)
        {
            return vertex != null && vertex.weight == 1f;
        }

        /// <summary>"In Selected Vertices": the edges whose two ends are both selected.</summary>
        public void SelectInVertexEdges()
        {
            SelectEdgesWhere(delegate (Edge edge) { return IsHardSelected(edge.GetVertA()) && IsHardSelected(edge.GetVertB()); }, "Select Edges In Selected Vertices");
        }

        /// <summary>"By Selected Vertices": the edges that touch a selected vertex.</summary>
        public void SelectByVertexEdges()
        {
            SelectEdgesWhere(delegate (Edge edge) { return IsHardSelected(edge.GetVertA()) || IsHardSelected(edge.GetVertB()); }, "Select Edges By Selected Vertices");
        }

        /// <summary>Selects the visible edges that were not selected and deselects the selected ones.</summary>
        public void InverseEdgeSelection()
        {
            SelectEdgesWhere(delegate (Edge edge) { return !edge.selected; }, "Inverse Selection");
        }

        /// <summary>Toggles the selection of every visible vertex of the selected editable meshes.</summary>
        public void InverseVertexSelection()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject)
            {
                undoRedoManager.CreateTemperaryVertexSelectionKey();
                bool selectionChanged = false;
                foreach (Component editableMesh in SelectedEditableMeshes())
                {
                    ArrayList aVertices = new ArrayList();
                    foreach (Vertex vertex in editableMesh.ar_Vertexs)
                    {
                        if (vertex != null && !vertex.IsHidden()) aVertices.Add(vertex);
                    }
                    if (aVertices.Count > 0)
                    {
                        selectionChanged = true;
                        editableMesh.MergeVertexSelection(aVertices, SelectionOperator.toggle);
                        editableMesh.selected = false;
                    }
                }
                if (selectionChanged)
                {
                    undoRedoManager.ConfirmTemperaryKey();
                    OnVertexOperationPerformed();
                }
                else
                {
                    undoRedoManager.UnconfirmTemperaryKey();
                }
                graphicWindow.UpdateAllViews();
            }
            graphicWindow.SetLastShortcutOperation("Vertex Shortcut Tools", "Inverse Selection");
        }

        /// <summary>The vertex counterpart of OnEdgeOperationPerformed: brings the designer into vertex mode.</summary>
        private void OnVertexOperationPerformed()
        {
            if (this.streamLineEngine.IsDrawMeshToolActivated)
                return;
            if (this.currentOperation == this.tweakOp)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.vertex)
            {
                this.ConvertSelectionOnObjectModeChangedDisabled = true;
                this.CurrentObjectMode = ObjectMode.vertex;
                this.ConvertSelectionOnObjectModeChangedDisabled = false;
            }
        }

        #endregion

        #region soft selection

        /// <summary>Switches soft selection on or off and keeps the menu item in step.</summary>
        public void ToggleSoftSelection()
        {
            bool enabled = !this.softSelectionClerk.SoftSelectionEnabled;
            this.softSelectionClerk.SoftSelectionEnabled = enabled;
            this.SoftSelectionEnabled = enabled;
            if (mainForm != null)
            {
                mainForm.mnuSoftSelectionEnabled.Checked = enabled;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
        #region notifications

        /// <summary>One spline was modified; see the overload for a list.</summary>
        public void OnCurveModified(CharacterHolder curveCharacter)
        {
            ArrayList curveCharacters = new ArrayList();
            if (curveCharacter != null)
            {
                curveCharacters.Add(curveCharacter);
            }
            OnCurveModified(curveCharacters);
        }

        /// <summary>
        /// Splines were modified by a tool: they are marked modified (which marks the scene too) and the current
        /// operation, which may be built on them, is told.
        /// </summary>
        public void OnCurveModified(ArrayList curveCharacters)
        {
            foreach (CharacterHolder ch in curveCharacters)
            {
                ch.modified = true;
            }
            if (this.currentOperation != null)
            {
                this.currentOperation.OnCurveModified(curveCharacters);
            }
        }

        #endregion
        #region workplane

        /// <summary>
        /// Shows and locks the workplane on a world plane through the origin. The plane's normal is
        /// the matrix's second row, built the way WorkPlane.Update builds it for a world axis:
        /// 0 gives the YZ plane, 1 the ZX plane, 2 the XY plane.
        /// </summary>
        private void AlignWorkPlaneToWorld(int axisIndex, string description)
        {
            AlignWorkPlaneToFrame(Matrix.Identity, axisIndex, description);
        }

        public void AlignWorkPlaneToWorldYZ() { AlignWorkPlaneToWorld(0, "Align workplane to world YZ"); }
        public void AlignWorkPlaneToWorldZX() { AlignWorkPlaneToWorld(1, "Align workplane to world ZX"); }
        public void AlignWorkPlaneToWorldXY() { AlignWorkPlaneToWorld(2, "Align workplane to world XY"); }

        #endregion

        #region keyboard state

        /// <summary>
        /// True while the stepping toggle key, Ctrl (the bottom bar's "stepping enabled on Ctrl
        /// down" option names it), is held.
        /// </summary>
        public bool IsSteppingEnabledToggleKeyActivated
        {
            get { return (Control.ModifierKeys & Keys.Control) == Keys.Control; }
        }

        #endregion
        #region background images

        /// <summary>The viewport background images set behind the objects, with the shared transparency.</summary>
        public void RenderBGImgBack()
        {
            this.backGroundImageManager.DrawBackgroundImages(false, true);
        }

        /// <summary>The viewport background images set in front of the objects, with the shared transparency.</summary>
        public void RenderBGImgFront()
        {
            this.backGroundImageManager.DrawBackgroundImages(true, true);
        }

        #endregion
        #region snap point markers

        /// <summary>Draws the marker of a snapped point, as the stream line tools draw their points.</summary>
        public void RenderSnapPoint(Vector3 pt)
        {
            RenderSnapPointCore(pt, 6f, true);
        }

        public void RenderSnapPoint(ReferenceVector3 refPt)
        {
            if (refPt != null)
            {
                RenderSnapPoint(refPt.v);
            }
        }

        /// <summary>A larger marker; with depthTest false it shows through the objects.</summary>
        public void RenderSnapPointBold(ReferenceVector3 refPt, bool depthTest)
        {
            if (refPt != null)
            {
                RenderSnapPointCore(refPt.v, 10f, depthTest);
            }
        }

        public void RenderSnapPointBold(ReferenceVector3 refPt)
        {
            RenderSnapPointBold(refPt, true);
        }

        private void RenderSnapPointCore(Vector3 pt, float size, bool depthTest)
        {
            if (graphicWindow == null || graphicWindow.selectedPresentTarget == null)
            {
                return;
            }
            Matrix viewProj = graphicWindow.matView * graphicWindow.matProj;
            this.streamLineEngine.RenderPoint(pt, viewProj, size, Curve.DotVertexSnapColor, 255, depthTest);
        }

        #endregion
        #region isolation

        /// <summary>The holders IsolateSelection hid, shown again when isolation is turned off.</summary>
        private ArrayList isolationHiddenCharacters = new ArrayList();

        /// <summary>
        /// Toggles isolation: on, every visible holder that is not selected is hidden; off, the
        /// holders hidden that way are shown again.
        /// </summary>
        private void IsolateSelection()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (this.sceneMiscInfo.isIsolationSelectionOn.value)
            {
                foreach (CharacterHolder ch in this.isolationHiddenCharacters)
                {
                    ch.hidden_XXX = false;
                }
                this.isolationHiddenCharacters.Clear();
                this.sceneMiscInfo.isIsolationSelectionOn.value = false;
            }
            else
            {
                if (AllSelectedCharacters.Count == 0)
                {
                    return;
                }
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (!ch.Selected && !ch.hidden_XXX)
                    {
                        ch.hidden_XXX = true;
                        this.isolationHiddenCharacters.Add(ch);
                    }
                }
                this.sceneMiscInfo.isIsolationSelectionOn.value = true;
            }
            mainForm.mnuIsolateSelection.Checked = this.sceneMiscInfo.isIsolationSelectionOn.value;
            graphicWindow.UpdateAllViews();
        }

        #endregion
        #region workplane visibility, lock and offset

        public void ToggleWorkPlaneVisibility()
        {
            graphicWindow.workPlane.visible = !graphicWindow.workPlane.visible;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Unlocks the workplane, or locks it again when it is unlocked (WorkPlane.locked toggles on false).</summary>
        public void UnlockWorkPlane()
        {
            graphicWindow.workPlane.locked = false;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Drops the workplane's free space, so it follows the world axes again.</summary>
        public void ResetWorkplaneOffsetMatrix()
        {
            undoRedoManager.CreateTemproraryWorkplaneKey("Reset workplane free space");
            graphicWindow.workPlane.ResetOffsetMatrix();
            undoRedoManager.ConfirmTemperaryKey();
        }

        #endregion

        #region undo and redo

        public void Undo()
        {
            this.undoRedoManager.Undo();
        }

        public void Redo()
        {
            this.undoRedoManager.Redo();
        }

        #endregion
        #region cameras

        /// <summary>
        /// The name of the camera object whose camera character has the hash code a viewport keeps
        /// (the graphic window's camera table holds the characters), or null.
        /// </summary>
        public string GetCameraName(int cameraHashCode)
        {
            foreach (CharacterHolder ch in cameraCharacters)
            {
                if (ch.character != null && ch.character.GetHashCode() == cameraHashCode)
                {
                    return ch.name;
                }
            }
            return null;
        }

        /// <summary>The hash code of the named camera object's character, or -1.</summary>
        public int GetCameraHashCode(string cameraName)
        {
            foreach (CharacterHolder ch in cameraCharacters)
            {
                if (ch.character != null && ch.name == cameraName)
                {
                    return ch.character.GetHashCode();
                }
            }
            return -1;
        }

        #endregion
        #region soft selection weights

        /// <summary>
        /// Rebuilds the soft weights from the hard vertex selection (weight 1). With soft selection
        /// on, every other visible vertex of a selected editable mesh within SoftSelectionFallout of
        /// a selected vertex gets the clerk's falloff value for its distance, straight (Spherical) or
        /// along the mesh edges (Over surface); otherwise, and beyond the falloff, partial weights
        /// are cleared.
        /// </summary>
        public void BuildSoftSelection()
        {
            bool enabled = this.softSelectionClerk != null && this.softSelectionClerk.SoftSelectionEnabled;
            bool overSurface = mainForm.modellingSoftSelectionControl.SurfaceSoftSelectionStyle;
            float fallOut = this.SoftSelectionFallout;
            foreach (Component component in SelectedEditableMeshes())
            {
                ArrayList sources = new ArrayList();
                System.Collections.Generic.Dictionary<BaseVertex, float> seeds = new System.Collections.Generic.Dictionary<BaseVertex, float>();
                foreach (Vertex v in component.ar_Vertexs)
                {
                    if (v != null && v.weight == 1f)
                    {
                        sources.Add(BaseVertex.ComputeWorldPosition(v));
                        seeds[v] = 0f;
                    }
                }
                System.Collections.Generic.Dictionary<BaseVertex, float> surfaceDistances = enabled && overSurface ? Component.GetSurfaceDistances(seeds, fallOut) : null;
                foreach (Vertex v in component.ar_Vertexs)
                {
                    if (v == null || v.weight == 1f) continue;
                    v.weight = 0f;
                    if (!enabled || sources.Count == 0 || fallOut <= 0f || v.IsHidden()) continue;
                    Vector3 p = BaseVertex.ComputeWorldPosition(v);
                    float nearest = fallOut;
                    if (surfaceDistances != null)
                    {
                        if (!surfaceDistances.TryGetValue(v, out nearest)) nearest = fallOut;
                    }
                    else
                    {
                        foreach (Vector3 src in sources)
                        {
                            float d = Vector3.Distance(p, src);
                            if (d < nearest) nearest = d;
                        }
                    }
                    if (nearest < fallOut)
                    {
                        v.weight = this.softSelectionClerk.GetValue(nearest / fallOut);
                    }
                }
                component.changeFlags.subObjectSelectionChanged = true;
            }
            this.changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Soft weights by distance from one or two centers (the tweak tool's pick), built by every
        /// editable mesh; each component applies the crossing limits against pickedComponent.
        /// </summary>
        public void BuildSoftSelection(float fallOut, ReferenceVector3 softSelectCenter, ReferenceVector3 softSelectCenter2, Component pickedComponent, int pickedShellIndex)
        {
            foreach (CharacterHolder ch in AllEditableMeshCharacters)
            {
                foreach (Component component in ch.components)
                {
                    if (!component.Disabled)
                    {
                        component.BuildSoftSelection(fallOut, softSelectCenter, softSelectCenter2, pickedComponent, pickedShellIndex);
                    }
                }
            }
            this.changeFlags.selectionChanged = true;
        }

        #endregion
    }
}
