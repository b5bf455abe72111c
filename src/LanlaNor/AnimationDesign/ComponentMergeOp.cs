/*
 * Runs an interactive merge of two components of the current character. The user picks component A
 * by name from a combo box that lists the character's enabled, non-subdivided components; then,
 * with the pick-B checkbox on, a second component handed to ComponentB is merged into A by a mesh
 * boolean. The ComponentA setter keeps the combo box, the pick checkbox and A's visibility in
 * step. The ComponentB setter wraps the merge in a temporary undo key, which is confirmed on
 * success or recovered on failure, and then exits the operation. The lifecycle hooks drop the held
 * components and rebuild the name list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// This class controls the component merge operation.
    /// </summary>
    /// 
    public class ComponentMergeOp : BaseModelingOperation
    {
        /// <summary>
        /// The names in this combo box decide which components may become A; the ComponentA setter
        /// rejects any component whose name is not listed here.
        /// </summary>
        private ComboBox cmbxComponentA
        {
            get
            {
                return modelDesigner.mainForm.componentModControl.componentMergeCtrl.cmbxComponentA;
            }
        }

        private CheckBox cbxPickB
        {
            get
            {
                return modelDesigner.mainForm.componentModControl.componentMergeCtrl.cbxPickB;
            }
        }
        /// <summary>
        /// When checked, B is hidden after a merge, but only if it is a different component from A
        /// and still has polygons.
        /// </summary>
        private Boolean hideB
        {
            get
            {
                 return modelDesigner.mainForm.componentModControl.componentMergeCtrl.cbxHideB.Checked;
            }
        }

        /// <summary>
        /// Passed as the last argument to Util.DoMeshBoolean in DoAction.
        /// </summary>
        private Boolean adpaptComponentAMaterial
        {
            get
            {
                return modelDesigner.mainForm.componentModControl.componentMergeCtrl.cbxAdaptAMaterial.Checked;
            }
        }
        
        private Component componentA;
        public Component ComponentA
        {
            get
            {
                return componentA;
            }
            set
            {
                componentA = value;
                // A non-null value is kept only if its name is in the combo box. Otherwise the
                // list is emptied and A falls back to null, so a stale component never stays held.
                if (componentA != null)
                {
                    int k = -1;
                    for (int i = 0; i < cmbxComponentA.Items.Count; i++)
                    {
                        if ((String)cmbxComponentA.Items[i] == componentA.Name)
                        {
                            k = i;
                            break;
                        }
                    }
                    if (k != -1)
                    {
                        // Assigning only when the index differs avoids raising
                        // SelectedIndexChanged for nothing, since that handler deselects every
                        // component and calls back into this setter.
                        if (k != cmbxComponentA.SelectedIndex)
                        {
                            cmbxComponentA.SelectedIndex = k;
                        }
                    }
                    else
                    {
                        cmbxComponentA.Items.Clear();
                        componentA = null;
                    }
                }
                // While A is held, picking B is allowed and A is shown and unfrozen. With no A,
                // picking is switched off and the combo selection is cleared; the -1 index is
                // ignored by the change handler.
                if (componentA != null)
                {
                    cbxPickB.Enabled = true;
                    componentA.hidden = false;
                    componentA.Freezed = false;
                }
                else
                {
                    cbxPickB.Checked = false;
                    cbxPickB.Enabled = false;
                    cmbxComponentA.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// True only while the merge in the ComponentB setter runs;
        /// CanPerformMouseUpSelectionClearAction returns false during that time.
        /// </summary>
        private  Boolean operationActing;
        private Component componentB;
        public Component ComponentB
        {
            set
            {
                // The setter has no getter, and it ignores a value unless picking B is checked and
                // A is held. For that reason Clear's assignment of null here has no effect.
                if (this.PickingB && (componentA != null) && (value != null))
                {
                    componentB = value;

                    if (value != null)
                    {
                        Cursor currentCursor = modelDesigner.mainForm.Cursor;
                        modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                        // The temporary key captures A before DoAction changes it, so a throw can
                        // be rolled back with RecoverFromTemperaryKey.
                        modelDesigner.undoRedoManager.CreateTemperaryComponentMergeKey(componentA, null, true);
                        // Any exception from the merge or the cleanup restores the cursor and
                        // recovers the undo key. Both paths then reset operationActing.
                        try
                        {
                            operationActing = true;
                            DoAction();
                            componentA.selected = false;
                            foreach (Polygon selectionPolygon in componentA.ar_Polys)
                            {
                                Polygon.SetPolygonHiddenStatus(selectionPolygon, false);
                            }
                            componentA.ClearItemSelection();
                            componentB.selected = false;
                            foreach (Polygon selectionPolygon in componentB.ar_Polys)
                            {
                                Polygon.SetPolygonHiddenStatus(selectionPolygon, false);
                            }
                            componentB.ClearItemSelection();

                            // B is hidden only when it was really merged into a distinct A;
                            // DoAction skips the merge when B has no polygons.
                            if (hideB && (componentB != componentA) && (componentB.totalNumPolys > 0))
                            {
                                componentB.hidden = true;
                            }
                            modelDesigner.changeFlags.selectionChanged = true;

                            

                            modelDesigner.mainForm.Cursor = currentCursor;
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        }
                        catch
                        {
                            modelDesigner.mainForm.Cursor = currentCursor;
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }
                        operationActing = false;
                    }
                    // Every accepted pick ends the operation, whether or not the merge succeeded.
                    // Exit then empties the list and drops A and B.
                    Exit();
                }
            }
        }
        public bool PickingB
        {
            get
            {
                return this.cbxPickB.Checked;
            }
            set
            {
                this.cbxPickB.Checked = value;
            }
        }

        /// <summary>
        /// Mouse up for deselection may change activity status.
        /// </summary>
        public override bool CanPerformMouseUpSelectionClearAction
        {
            get
            {
                return !operationActing;
            }
        }

        /// <summary>
        /// The base class receives the merge checkbox and merge control. The combo handler is
        /// subscribed once, here, and stays attached for the object's lifetime.
        /// </summary>
        public ComponentMergeOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxMerge, modelDesigner.mainForm.componentModControl.componentMergeCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Component Section\\Merge Component.htm";
            gbxSettings = modelDesigner.mainForm.componentModControl.componentMergeCtrl.gbxMain;
            allowSelectAtPointOnly = true; 
            itemTransformOpLocked = true;
            constraintObjectSelectionToOneOnAtivated = true;

            cmbxComponentA.SelectedIndexChanged += new EventHandler(cmbxComponentA_SelectedIndexChanged);
        }

        /// <summary>
        /// The state is reset and the list filled before base.Begin, so the combo box is ready when
        /// the operation becomes active.
        /// </summary>
        public override void Begin()
        {
            operationActing = false;
            Clear();
            BuildList(false);
            base.Begin();
        }
        /// <summary>
        /// BuildList(true) only empties the list; Clear then releases A and B before the base exit.
        /// </summary>
        public override void Exit()
        {
            BuildList(true);
            Clear();
            base.Exit();
        }

        /// <summary>
        /// A character switch makes the held components and listed names invalid, so both are
        /// dropped and rebuilt.
        /// </summary>
        public override void OnCharacterChanged()
        {
            Clear();
            BuildList(false);
            base.OnCharacterChanged();
        }
        /// <summary>
        /// Undo and redo can replace or remove components, so the same reset and rebuild is done as
        /// on a character change.
        /// </summary>
        public override void OnUndoRedo()
        {
            Clear();
            BuildList(false);
            base.OnUndoRedo();
        }

        /// <summary>
        /// The list should be modified synced with the possible visible components.
        /// </summary>
        public override void OnComponentVisibleChanged()
        {
            // The list is rebuilt unless the eligible names match it exactly, which keeps A held
            // when nothing relevant changed. For example, list {arm, leg} and components {arm,
            // head} have equal counts, but head is not found, so a rebuild drops A. With zero
            // eligible components, a rebuild always happens.
            Boolean rebuildList = true;
            ArrayList characterComponents = new ArrayList();
            if (modelDesigner.characterCurrent != null){
                foreach (Component c in modelDesigner.characterCurrent.components)
                {
                    if (!c.Disabled && !c.Subdivided){
                        characterComponents.Add(c.Name);
                    }
                }
            }
            if ((characterComponents.Count!=0)&&(cmbxComponentA.Items.Count == characterComponents.Count))
            {
                rebuildList = false;
                foreach (String name in characterComponents)
                {
                    Boolean found = false;
                    foreach (String trimmedName in cmbxComponentA.Items)
                    {
                        if (name.Trim() == trimmedName.Trim())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        rebuildList = true;
                        break;
                    }
                }
            }

            if (rebuildList)
            {
                Clear();
                BuildList(false);
            }
            
            base.OnComponentVisibleChanged();
        }

        /// <summary>
        /// Maps the chosen name back to a component of the current character, makes it the only
        /// selected component and makes it A.
        /// </summary>
        private void cmbxComponentA_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbxComponentA.SelectedIndex > -1)
            {
                String name = (String)cmbxComponentA.Items[cmbxComponentA.SelectedIndex];
                if (modelDesigner.characterCurrent != null)
                {
                    // An undo key for the selection is recorded only when the combo box has focus,
                    // that is, for a change made by the user rather than by code.
                    if (cmbxComponentA.ContainsFocus)
                    {
                        modelDesigner.undoRedoManager.CreateComponentSelectionKey();
                    }

                    Component comp = null;
                    foreach (Component c in modelDesigner.characterCurrent.components)
                    {
                        if (c.Name == name)
                        {
                            comp = c;
                            break;
                        }
                    }
                    if (comp == null)
                    {
                        // A name with no matching component empties the list; ComponentA then
                        // becomes null below.
                        BuildList(true);
                    }
                    if (comp != null)
                    {
                        foreach (Component c in modelDesigner.characterCurrent.components)
                        {
                            c.Selected = false;
                        }
                        comp.Selected = true;
                    }
                    if (comp != componentA)
                    {
                        ComponentA = comp;
                    }
                }
            }
        }

        /// <summary>
        /// With clearList true, the method only empties the combo box. Otherwise it fills the box
        /// with the names of enabled, non-subdivided components, sorted by ArrayList's default
        /// comparer.
        /// </summary>
        private void BuildList(Boolean clearList)
        {
            cmbxComponentA.Items.Clear();
            cmbxComponentA.Text = String.Empty;

            if (!clearList && modelDesigner.characterCurrent != null)
            {
                ArrayList characterComponents = new ArrayList();
                foreach (Component c in modelDesigner.characterCurrent.components)
                {
                    if (!c.Disabled && !c.Subdivided)
                    {
                        characterComponents.Add(c.Name);
                    }
                }
                if (characterComponents.Count > 1)
                {
                    characterComponents.Sort();          
                }
                foreach (String name in characterComponents)
                {
                    cmbxComponentA.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// Returns true only if a held A was released; releasing it goes through the setter, so the
        /// UI is reset too.
        /// </summary>
        public override Boolean ClearHoldingData()
        {
            if (componentA != null)
            {
                ComponentA = null;
                return true;
            }
            return false;
        }
        /// <summary>
        /// ComponentA = null resets the checkbox and combo selection; the direct field assignments
        /// after it make sure both fields end null.
        /// </summary>
        private void Clear()
        {
            cmbxComponentA.Items.Clear();
            cmbxComponentA.Text = String.Empty; ;
            ComponentA = null;
            ComponentB = null;
            componentA = null;
            componentB = null;
        }

        public override void OnSelectionCleared()
        {
            ComponentA = null;
            base.OnSelectionCleared();
        }

        /// <summary>
        /// The merge runs only for a current character, two distinct non-null components, and a B
        /// with at least one polygon; in any other case it does nothing.
        /// </summary>
        private void DoAction()
        {
            if ((modelDesigner.characterCurrent != null) && (componentA != componentB)
            && (componentA != null) && (componentB != null) && (componentB.totalNumPolys>0))
            {
                Cursor currentCursor = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                Component firstComponent = componentA;
                Component secondComponent = componentB;

                ArrayList firstComponentNormals =firstComponent.RetrieveNormals();
                ArrayList secondComponentNormals =secondComponent.RetrieveNormals();

                // If only one component returns normals, the other is made to produce them by
                // briefly setting normalsModified. The combined list then has an entry for both
                // meshes.
                if (firstComponentNormals != null && secondComponentNormals == null)
                {
                    secondComponent.normalsModified = true;
                    secondComponentNormals = secondComponent.RetrieveNormals();
                    secondComponent.normalsModified = false;
                }
                if (secondComponentNormals != null && firstComponentNormals == null)
                {
                    firstComponent.normalsModified = true;
                    firstComponentNormals = firstComponent.RetrieveNormals();
                    firstComponent.normalsModified = false;
                }

                // An empty A takes B's vertex colour mode, so the merged result keeps B's
                // colouring.
                if (firstComponent.totalNumPolys == 0){
                    firstComponent.inVertexColorMode = secondComponent.inVertexColorMode;
                }

                Util.DoMeshBoolean(firstComponent, secondComponent, modelDesigner.BooleanFullConnectionLines, true, true, true, false, false, false, false, false, false, false, false, false, adpaptComponentAMaterial);
                
                firstComponent.UpdateMesh();
                firstComponent.characterHolder.ComputeProfileData();
                // Face info data is removed from both components after the mesh has been rebuilt
                // and the profile recomputed.
                Util.RemoveFaceInfoData(firstComponent);
                Util.RemoveFaceInfoData(secondComponent);

                if (firstComponentNormals != null && secondComponentNormals != null)
                {
                    if (secondComponentNormals != null){

                        // In SlimDX's row-vector convention, v × B.world × inverse(A.world) maps a
                        // vector from B's local space into A's local space.
                        Matrix lastToFirst = componentB.frame.CombinedTransformationMatrix * Matrix.Invert(componentA.frame.CombinedTransformationMatrix);

                        for (int i = 0; i < secondComponentNormals.Count; i++){
                            // TransformNormal ignores translation. Renormalizing undoes any length
                            // change from scaling in the combined matrix.
                            Vector3 invertN = Vector3.TransformNormal((Vector3)secondComponentNormals[i], lastToFirst);
                            invertN.Normalize();
                            secondComponentNormals[i] = invertN;                            
                        }
                    }

                    // A's normals come first and B's transformed normals after them. The joined
                    // list is applied to A, which now holds the merged mesh.
                    ArrayList normals = new ArrayList();
                    foreach (Object normalAsObject in firstComponentNormals)
                    {
                        normals.Add(normalAsObject);
                    }
                    foreach (Object normalAsObject in secondComponentNormals)
                    {
                        normals.Add(normalAsObject);
                    }

                    componentA.ApplyNormals(normals);
                }

                firstComponent.SynclonizeSelectionByComponent();

                modelDesigner.mainForm.Cursor = currentCursor;
            }
        }
    }
}
