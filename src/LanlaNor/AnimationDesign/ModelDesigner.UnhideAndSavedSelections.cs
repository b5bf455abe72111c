using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Unhide, freeze and saved selection commands, and the selection mode switches.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region hide and freeze objects

        /// <summary>Shows the given objects again, as one undo step.</summary>
        public void UnhideCharacters(ArrayList characters)
        {
            ArrayList toShow = new ArrayList();
            foreach (CharacterHolder ch in characters)
            {
                if (ch.hidden_XXX) toShow.Add(ch);
            }
            this.SetCharactersHidden(toShow, false, "Unhide objects");
        }

        /// <summary>Hides the visible objects of the list and shows the hidden ones, as one undo step.</summary>
        public void ToggleHideCharacters(ArrayList characters)
        {
            if (UIProcessBlocked || characters.Count == 0) return;
            undoRedoManager.CreateTemperaryCharacterManipulationKey("Hide/Unhide objects", characters);
            foreach (CharacterHolder ch in characters)
            {
                ch.hidden_XXX = !ch.hidden_XXX;
                ch.changeFlags.visibilityChanged = true;
                if (ch.hidden_XXX) ch.Selected = false;
            }
            undoRedoManager.ConfirmTemperaryKey();
            this.OnCharactersVisibilityChanged();
        }

        /// <summary>Freezes the unfrozen objects of the list and unfreezes the frozen ones, as one undo step.</summary>
        public void ToggleFreezeCharacters(ArrayList characters)
        {
            if (UIProcessBlocked || characters.Count == 0) return;
            undoRedoManager.CreateTemperaryCharacterManipulationKey("Freeze/Unfreeze objects", characters);
            foreach (CharacterHolder ch in characters)
            {
                ch.freezed = !ch.freezed;
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        private void SetCharactersHidden(ArrayList characters, bool hidden, string description)
        {
            if (UIProcessBlocked || characters.Count == 0) return;
            undoRedoManager.CreateTemperaryCharacterManipulationKey(description, characters);
            foreach (CharacterHolder ch in characters)
            {
                ch.hidden_XXX = hidden;
                ch.changeFlags.visibilityChanged = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            this.OnCharactersVisibilityChanged();
        }

        private void OnCharactersVisibilityChanged()
        {
            streamLineEngine.OnCharacterVisibleChanged();
            sceneExplorerControl.OnCharacterVisibleChanged();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Unhide: in object mode every hidden object (guide lines aside) shows again, and joins
        /// the selection with Auto select unhidden objects; in the element modes the hidden
        /// polygons of the selected editable meshes.
        /// </summary>
        private void Unhide()
        {
            if (UIProcessBlocked) return;
            if (currentObjectMode == ObjectMode.body || currentObjectMode == ObjectMode.component)
            {
                ArrayList hidden = new ArrayList();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (ch.hidden_XXX && !ch.isGuidLineObject) hidden.Add(ch);
                }
                this.SetCharactersHidden(hidden, false, "Unhide objects");
                if (AutoSelectUnhiddenObjects && hidden.Count > 0)
                {
                    this.MergeCharacterSelection(hidden, SelectionOperator.include);
                }
                return;
            }
            bool changed = false;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                bool meshChanged = false;
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p == null || !p.hidden) continue;
                    if (!changed)
                    {
                        undoRedoManager.CreatePolygonSelectionKey();
                        changed = true;
                    }
                    p.hidden = false;
                    meshChanged = true;
                }
                if (meshChanged) mesh.UpdateMesh();
            }
            if (changed)
            {
                changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        private void UnhideGuidLines()
        {
            ArrayList hidden = new ArrayList();
            foreach (CharacterHolder ch in guidlineCharacters)
            {
                if (ch.hidden_XXX) hidden.Add(ch);
            }
            this.SetCharactersHidden(hidden, false, "Unhide guide lines");
        }

        /// <summary>Shows every hidden mesh of the mesh objects again, as one undo step.</summary>
        private void UnhideComponentsAll()
        {
            if (UIProcessBlocked) return;
            ArrayList holders = new ArrayList();
            foreach (CharacterHolder ch in AllModelCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c.hidden) { holders.Add(ch); break; }
                }
            }
            if (holders.Count == 0) return;
            undoRedoManager.CreateTemperaryCharacterManipulationKey("Unhide all meshes", holders);
            foreach (CharacterHolder ch in holders)
            {
                foreach (Component c in ch.components)
                {
                    c.hidden = false;
                }
                ch.changeFlags.visibilityChanged = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            this.OnCharactersVisibilityChanged();
        }

        /// <summary>Unfreezes every mesh of the selected objects.</summary>
        private void UnfreezeComponents()
        {
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                foreach (Component c in ch.components)
                {
                    c.Freezed = false;
                }
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region selection mode

        public void TurnOnSelectionMode() { SetSelectionMode(true); }
        public void TurnOffSelectionMode() { SetSelectionMode(false); }

        private void SetSelectionMode(bool on)
        {
            mainForm.modellingControlBottomBar.cbxSelectionMode.Checked = on;
            mainForm.mnuSelectionMode.Checked = on;
        }

        /// <summary>
        /// Follows Sele's check (Select Tool in the menu). On, the transform tool open exits
        /// (turningOn tells it why) and the manipulators go off, so clicks and drags select; a
        /// manipulator checked again puts the mode off.
        /// </summary>
        private void SwitchSelectionModeManager(bool on)
        {
            TransformManager.SelectionModeManager manager = transformManager.selectionModeManager;
            if (!on)
            {
                manager.TurnOff();
                return;
            }
            manager.turningOn = true;
            if (currentOperation == transformRotateOp || currentOperation == transformMoveOp)
            {
                CloseCurrentOperation();
            }
            ModellingControlBottomBar bar = mainForm.modellingControlBottomBar;
            bar.cbxMove.Checked = bar.cbxRotate.Checked = bar.cbxScale.Checked = bar.cbxUM.Checked = false;
            mainForm.mnuMoveManipulator.Checked = mainForm.mnuRotateManipulator.Checked = mainForm.mnuScaleManipulator.Checked = mainForm.mnuUniversalManipulator.Checked = false;
            manager.TurnOn();
        }

        #endregion

        #region saved selections

        /// <summary>The object selection Save Current Object Selection kept.</summary>
        private ArrayList savedCharacterSelection = new ArrayList();

        /// <summary>Each mesh to the elements saved for it, and the mode they were saved in.</summary>
        private Hashtable savedSubobjectSelection = new Hashtable();
        private ObjectMode savedSubobjectSelectionMode = ObjectMode.none;

        private void SaveCharacterSelection()
        {
            savedCharacterSelection = AllSelectedCharacters;
        }

        /// <summary>Adds the saved objects still in the scene to the selection.</summary>
        private void PasteCharacterSelection()
        {
            ArrayList all = AllCharacters;
            ArrayList sel = AllSelectedCharacters;
            foreach (CharacterHolder ch in savedCharacterSelection)
            {
                if (all.Contains(ch) && !sel.Contains(ch)) sel.Add(ch);
            }
            SelectCharacters(sel);
        }

        /// <summary>
        /// Save Current Subobject Selection. With a selection of this element mode saved before, the
        /// dialog asks whether the current one replaces it, is merged with it or is excluded from it:
        /// Merge and Exclude show the result in the scene, Confirm keeps it and Cancel puts the current
        /// selection back. With none saved, the current selection is saved at once.
        /// </summary>
        public void SaveSubobjectSelection()
        {
            if (savedSubobjectSelection.Count > 0 && savedSubobjectSelectionMode == currentObjectMode)
            {
                ArrayList meshes = SelectedEditableMeshes();
                foreach (Component mesh in savedSubobjectSelection.Keys) if (!meshes.Contains(mesh)) meshes.Add(mesh);
                Hashtable current = CaptureSubobjectSelection(meshes);
                Hashtable saved = savedSubobjectSelection;
                SaveSubobjectSelectionForm dlg = new SaveSubobjectSelectionForm(graphicWindow, null);
                dlg.SaveSubobjectSelection_Merge = delegate { MergeSubobjectSelection(saved, currentObjectMode, SelectionOperator.include); };
                dlg.SaveSubobjectSelection_Exclude = delegate
                {
                    MergeSubobjectSelection(saved, currentObjectMode, SelectionOperator.replace);
                    MergeSubobjectSelection(current, currentObjectMode, SelectionOperator.exclude);
                };
                System.Windows.Forms.DialogResult result = graphicWindow.ShowDialog(dlg);
                dlg.Dispose();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    MergeSubobjectSelection(current, currentObjectMode, SelectionOperator.replace);
                    return;
                }
            }
            savedSubobjectSelection = CaptureSubobjectSelection(SelectedEditableMeshes());
            savedSubobjectSelectionMode = currentObjectMode;
        }

        /// <summary>Each mesh to its selected vertices, edges or polygons (by the current mode).</summary>
        private Hashtable CaptureSubobjectSelection(ArrayList meshes)
        {
            Hashtable selection = new Hashtable();
            foreach (Component mesh in meshes)
            {
                ArrayList items = new ArrayList();
                switch (currentObjectMode)
                {
                    case ObjectMode.vertex:
                        foreach (Vertex v in mesh.ar_Vertexs) if (v != null && IsHardSelected(v)) items.Add(v);
                        break;
                    case ObjectMode.edge:
                        foreach (Edge e in mesh.ar_Edges) if (e != null && e.selected) items.Add(e);
                        break;
                    case ObjectMode.polygon:
                        foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected) items.Add(p);
                        break;
                }
                selection[mesh] = items;
            }
            return selection;
        }

        /// <summary>Merges the elements kept for each mesh into its selection by the operator.</summary>
        private void MergeSubobjectSelection(Hashtable selection, ObjectMode mode, SelectionOperator op)
        {
            foreach (DictionaryEntry entry in selection)
            {
                Component mesh = (Component)entry.Key;
                ArrayList items = (ArrayList)entry.Value;
                switch (mode)
                {
                    case ObjectMode.vertex: mesh.MergeVertexSelection(items, op); break;
                    case ObjectMode.edge: mesh.MergeEdgeSelection(items, op); break;
                    case ObjectMode.polygon: mesh.MergePolygonSelection(items, op); break;
                }
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Puts the saved element selection back, replacing (op replace) or adding to (op include) the current one.</summary>
        private void ApplySavedSubobjectSelection(SelectionOperator op)
        {
            if (UIProcessBlocked || savedSubobjectSelection.Count == 0) return;
            undoRedoManager.CreateTemperary("Saved selection", null, new ArrayList(savedSubobjectSelection.Keys));
            MergeSubobjectSelection(savedSubobjectSelection, savedSubobjectSelectionMode, op);
            undoRedoManager.ConfirmTemperaryKey();
            EnterModeForSelection(savedSubobjectSelectionMode);
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        public void RestoreSubobjectSelection() { ApplySavedSubobjectSelection(SelectionOperator.replace); }
        public void PasteSavedSubobjectSelection() { ApplySavedSubobjectSelection(SelectionOperator.include); }

        #endregion

        #region symmetry center elements

        public void SelecteSymmetryCenterVertices() { SelectVerticesWhere(v => BaseVertex.IsSymmetricalCenter(v), "Select Symmetry Center Vertices"); }

        public void SelectSymmetryCenterEdges()
        {
            SelectEdgesWhere(e => BaseVertex.IsSymmetricalCenter(BaseEdge.GetVertA(e)) && BaseVertex.IsSymmetricalCenter(BaseEdge.GetVertB(e)), "Select Symmetry Center Edges");
        }

        #endregion
    }
}
