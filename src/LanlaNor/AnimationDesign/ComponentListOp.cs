/*
 * Keeps the modeling mode's mesh list view in step with the current character's components.
 * SetContents fills the list with the sorted component names, plus face, vertex and vertex-color
 * columns. After them come empty-named rows for frames that hold no component. It also records
 * which character the list was built for, and RefreshContents later updates the counts only while
 * that character is still current. SelectComponentByList copies the user's list selection onto the
 * components, and SelectListByObject copies component selection back into the list when the
 * designer reports changes. The button handlers rename, enable, create and remove meshes through
 * the designer and character holder, then rebuild the list and redraw the views.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Mesh section operation belongs to modeling commmand mode
    /// </summary>
    public class ComponentListOp : BaseModelingOperation
    {

        //- Data

        private CharacterHolder character = null;
        /// <summary>
        /// Timer reading, in seconds, of the last mouse-up that landed on a list item.
        /// cmpListView_MouseUp uses it to detect a quick second click.
        /// </summary>
        private float lastClickTime = 0f;

        //- Properties

        private ListView cmpListView
        {
            // Reaches through the designer's main form on every access, so it always returns the
            // list control currently hosted by the component panel.
            get
            {
                return modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView;
            }
        }

        /// <summary>
        /// visibleColor, freezeColor and hiddenColor all return the main form's ForeColor. Rows for
        /// hidden, frozen and visible meshes are therefore drawn in that same color.
        /// </summary>
        private Color visibleColor
        {
            get
            {
                return modelDesigner.mainForm.ForeColor;
            }
        }

        private Color freezeColor
        {
            get
            {
                return modelDesigner.mainForm.ForeColor;
            }
        }

        private Color hiddenColor
        {
            get
            {
                return modelDesigner.mainForm.ForeColor;
            }
        }

        //- Constructor

        public ComponentListOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxList, modelDesigner.mainForm.componentModControl.componentListCtrl)
        {
            // These base-class settings are only assigned here. The handlers wired below stay
            // attached for the object's lifetime, whether or not the operation is active.
            helpKeyString = "Topics\\Modeling\\Component Section\\Mesh List.htm";
            gbxSettings = this.modelDesigner.mainForm.componentModControl.componentListCtrl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated = true;
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.SelectedIndexChanged += new EventHandler(cmpListView_SelectedIndexChanged);
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.AfterLabelEdit += cmpListView_AfterLabelEdit;
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.btnRename.Click += new EventHandler(btnRename_Click);
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.btnEnable.Click += new EventHandler(btnEnable_Click);
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.btnCreate.Click += new EventHandler(btnCreate_Click);
            // The Remove button sits on the component panel itself rather than on the list
            // control. It forwards to the designer instead of calling RemoveComponents directly.
            this.modelDesigner.mainForm.componentModControl.cbxRemove.Click += new EventHandler(btnRemove_Click);
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.btnVertexColorMaterial.Click += new EventHandler(cbxVertexColorMaterial_Click);
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.MouseEnter += cmpListView_MouseEnter;
            this.modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.MouseUp += cmpListView_MouseUp;
        }

        private void cmpListView_MouseEnter(object sender, EventArgs e)
        {

        }

        private void cmpListView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clicks on blank list space return null, so they neither trigger a rename nor reset
            // the double-click timer.
            ListViewItem itemUnderMouse = cmpListView.GetItemAt(e.X, e.Y);
            if (itemUnderMouse != null)
            {
                float time = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                // A second click on an item that is already selected starts a rename. For example,
                // a first click at 5.00 s sets lastClickTime, and a click at 5.20 s gives 0.20 <
                // 0.3, so btnRename_Click runs. A click at 5.40 s would not trigger it.
                if (time - lastClickTime < 0.3f && itemUnderMouse.Selected)
                {
                    btnRename_Click(null, null);
                }
                lastClickTime = time;
            }
        }

        private void cmpListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A null label means the user cancelled the edit. Nothing is renamed, but LabelEdit is
            // still switched off at the end.
            if (e.Label != null)
            {
                // Names longer than 100 characters, blank names and names that fail the
                // invalid-character check are rejected. Setting CancelEdit makes the list keep the
                // old text.
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;
                }
                else if (e.Label.Trim() == string.Empty)
                {
                    e.CancelEdit = true;
                }
                else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
                {
                    e.CancelEdit = true;
                }
                else
                {
                    //Check whether has same name 
                    bool nameTaken = false;
                    // Components are copied into a separate list before the duplicate-name scan.
                    // Names are compared after trimming on both sides, so " Arm" clashes with
                    // "Arm".
                    ArrayList tempList = new ArrayList();
                    foreach (Component tempCom in modelDesigner.characterCurrent.components)
                    {
                        tempList.Add(tempCom);
                    }
                    foreach (Component tempComponent in tempList)
                    {
                        if (tempComponent != null && tempComponent.Name != null && tempComponent.Name.Trim() == e.Label.Trim())
                        {
                            nameTaken = true;
                            break;
                        }
                    }

                    if (!nameTaken && modelDesigner.characterCurrent != null)
                    {
                        // The old name comes from the item's current text, because the list has
                        // not yet applied the new label. The trimmed new label is passed to
                        // RenameComponent.
                        modelDesigner.characterCurrent.RenameComponent(cmpListView.Items[e.Item].Text.Trim(), e.Label.Trim(), true);

                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
            }
            // LabelEdit is turned off after every edit attempt, so in-place editing only ever
            // starts through btnRename_Click, which turns it back on.
            cmpListView.LabelEdit = false;
        }
        //- Methods

        private void cmpListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes the list did not get from user focus. This keeps
            // programmatic changes from SetContents, SelectListByObject and OnSelectionCleared
            // from being pushed back into the components.
            if (!modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.Focused && !modelDesigner.mainForm.componentModControl.componentListCtrl.cmpListView.ContainsFocus)
            {
                return;
            }

            // Checks whether the list selection already matches the selected flags of the enabled
            // components with the same trimmed name. Only a mismatch triggers
            // SelectComponentByList, which avoids a redundant selectionChanged flag and redraw.
            bool isSameAsObject = true;
            foreach (ListViewItem item in cmpListView.Items)
            {
                foreach (Component com in modelDesigner.characterCurrent.components)
                {
                    if (!com.Disabled && com.Name.Trim() == item.Text.Trim())
                    {
                        if (item.Selected)
                        {
                            if (!com.selected)
                            {
                                isSameAsObject = false;
                            }
                        }
                        else
                        {
                            if (com.selected)
                            {
                            isSameAsObject = false;
                            }
                        }
                    }
                }
            }
            if (!isSameAsObject)
            {
                SelectComponentByList();
            }
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            // Only the first selected item with a non-blank name is edited. Empty-named frame rows
            // are skipped, so selecting only frame rows does nothing.
            if (cmpListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem i in cmpListView.SelectedItems)
                {
                    if (i.Text.Trim() != string.Empty)
                    {
                        cmpListView.LabelEdit = true;
                        i.BeginEdit();

                        break;
                    }
                }

            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshContents();
        }

        private void btnEnable_Click(object sender, EventArgs e)
        {
            // comList and itemList are filled in parallel. Each disabled component whose trimmed
            // name matches a selected row adds the component and that row.
            ArrayList comList = new ArrayList();
            ArrayList itemList = new ArrayList();
            foreach (ListViewItem i in cmpListView.Items)
            {
                if (i.Selected)
                {
                    foreach (Component com in (modelDesigner.characterCurrent.components))
                    {
                        if (com.Disabled && com.Name.Trim() == i.Text.Trim())
                        {
                            comList.Add(com);
                            itemList.Add(i);
                        }
                    }
                }
            }

            if (comList.Count > 0)
            {
                // The components are enabled as one batch, and only afterwards are their rows
                // recolored. If nothing selected was disabled, neither step runs.
                modelDesigner.EnableComponents(comList);
                foreach (object item in itemList)
                {
                    ((ListViewItem)item).ForeColor = visibleColor;
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            modelDesigner.OnInfoRemoveItem();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            CreateComponentMethod_New();
        }

        #region part of the original CreateComponentMethod

        private void CreateComponentMethod_New()
        {
            // Does nothing while the designer blocks UI processing, and also when no character is
            // current.
            if (modelDesigner.UIProcessBlocked)
            {
                return;
            }

            if (modelDesigner.characterCurrent != null)
            {
                FrameDerived myFrame = null;
                // Reuses the first direct child bone frame of the root that has no mesh container
                // yet. If every such child already carries a mesh, a new frame is created instead.
                foreach (FrameDerived childFrame in FrameDerived.FindDirectChildBoneFrames(modelDesigner.characterCurrent.CharacterObject.frameRoot, false))
                {
                    if (childFrame.MeshContainer == null)
                    {
                        myFrame = childFrame;
                        break;
                    }
                }
                string uniqueName = "";

                if (myFrame == null)
                {
                    // CreateNewFrame returns both the new frame and the unique name that is then
                    // given to the new component.
                    CharacterHolder.CreateNewFrame(modelDesigner.characterCurrent, string.Empty, Vector3.Zero, false, out myFrame, out uniqueName);
                }
                else
                {
                    ArrayList names = new ArrayList();
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        names.Add(component.Name);
                    }
                    // When an existing frame is reused, the name is derived from the current
                    // component names with "Mesh_01" as the starting point, so it does not clash
                    // with an existing mesh name.
                    uniqueName = My3DUtil.GetUniqueName(names, "Mesh_01");
                }
                CharacterHolder.CreateEmptyComponent(modelDesigner.characterCurrent, myFrame, uniqueName);
                // The list is rebuilt completely rather than refreshed, so the new mesh appears as
                // a new row in sorted order.
                SetContents(false);
                graphicWindow.UpdateAllViews();
            }
        }

        #endregion

        #region Original CreateComponentMethod

        private void CreateComponentMethod_Original()
        {
            if (modelDesigner.UIProcessBlocked)
            {
                return;
            }

            //- create mesh

            if (modelDesigner.characterCurrent != null)
            {
                bool success = false;
                if (cmpListView.SelectedItems.Count > 0)
                {
                    ArrayList frames = new ArrayList();
                    foreach (ListViewItem item in cmpListView.SelectedItems)
                    {
                        if (item.Text == null || item.Text == string.Empty)
                        {
                            string frameName = ((ListViewItem.ListViewSubItem)item.SubItems[1]).Text;
                            FrameDerived realFrame = null;
                            foreach (FrameDerived frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                            {
                                if (frame.Name == frameName)
                                {
                                    realFrame = frame;
                                    break;
                                }
                            }
                            if (realFrame != null)
                            {
                                frames.Add(realFrame);
                            }
                        }
                    }

                    if (frames.Count > 0)
                    {
                        modelDesigner.undoRedoManager.CreateComponentSetKey("Create empty mesh", modelDesigner.characterCurrent);
                        success = true;
                        foreach (FrameDerived frame in frames)
                        {
                            Component newComponent = CharacterHolder.CreateEmptyComponent(modelDesigner.characterCurrent, frame, "Mesh_01");
                            if (newComponent != null)
                            {
                                success = true;
                            }
                        }
                    }

                }

                // if succeeded update
                if (success)
                {
                    SetContents(false);
                }

                // update all views
                graphicWindow.UpdateAllViews();


            }
        }

        #endregion

        /// <summary>
        /// The designer does the vertex-color material change first. RefreshContents then updates
        /// the vertex-color column of the existing rows.
        /// </summary>
        private void cbxVertexColorMaterial_Click(object sender, EventArgs e)
        {
            modelDesigner.cbxVertexColorMaterial_Click(sender, e);
            RefreshContents();
        }

        /// <summary>
        /// Removes the enabled, selected components of every selected editable character and
        /// deletes the frames that become orphaned. The lists characters, removeComponentList and
        /// removeBoneList stay index-aligned, one entry per character that has something to remove.
        /// </summary>
        public void RemoveComponents()
        {
            if (modelDesigner.characterCurrent != null)
            {
                ArrayList characters = new ArrayList();
                ArrayList removeComponentList = new ArrayList();
                ArrayList removeBoneList = new ArrayList();

                ArrayList totalComponents = new ArrayList();

                foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList components = new ArrayList();
                    ArrayList bones = new ArrayList();
                    foreach (Component com in character.components)
                    {
                        if (!com.Disabled && com.selected)
                        {
                            totalComponents.Add(com);
                            components.Add(com);
                        }
                    }
                    foreach (Component com in components)
                    {
                        // The component's frame is looked up by name in its own character, so
                        // later checks work on that character's frame object.
                        FrameDerived fDef = com.characterHolder.CharacterObject.GetFrame(com.frame.Name);
                        FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(fDef, false);

                        // A frame is queued for deletion only if it has a parent (the root is
                        // never queued) and no direct child bone frames.
                        if (fDef.parentFrame != null)
                        {
                            if (childFrames == null || childFrames.Length == 0)
                            {
                                bool success = false;
                                // Stops at the first component that is not being removed and whose
                                // mesh container lists this frame. A frame still used that way is
                                // kept; otherwise it goes into the bone deletion list.
                                foreach (Component cTempCom in character.components)
                                {
                                    if (!components.Contains(cTempCom))
                                    {
                                        FrameDerived[] mainFrames = (cTempCom.frame.MeshContainer as MeshContainerDerived).GetFrames();
                                        if (mainFrames != null)
                                        {
                                            foreach (FrameDerived f in mainFrames)
                                            {
                                                if (f == com.frame)
                                                {
                                                    success = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (success)
                                    {
                                        break;
                                    }
                                }

                                if (!success)
                                {
                                    bones.Add(fDef);
                                }
                            }
                        }
                    }
                    // Characters with no removable component get no entry, so the three parallel
                    // lists keep the same length.
                    if (components.Count > 0)
                    {
                        characters.Add(character);
                        removeComponentList.Add(components);
                        removeBoneList.Add(bones);
                    }
                }

                if (characters.Count > 0)
                {
                    // One empty frame list per character is handed to the undo key, followed by an
                    // immediate confirm. The key is recorded before any removal happens.
                    ArrayList fakeFrames = new ArrayList();
                    foreach (object ch in characters)
                    {
                        fakeFrames.Add(new ArrayList());
                    }
                    modelDesigner.undoRedoManager.CreateTemperaryComponentsFramesKey("Remove meshes", characters, fakeFrames, null);
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    for (int i = 0; i < characters.Count; i++)
                    {
                        CharacterHolder cTemp = characters[i] as CharacterHolder;
                        ArrayList boneTemp = removeBoneList[i] as ArrayList;
                        // RemoveSelectedComponents works from the components' own selected state.
                        // Bones are deleted only after the components are gone, and only when the
                        // list for that character is non-empty.
                        cTemp.RemoveSelectedComponents();
                        if (active)
                        {
                            SetContents(false);
                        }
                        if (boneTemp.Count > 0)
                        {
                            Util.DeleteBones(cTemp, boneTemp, false);
                        }
                    }
                }
            }
        }

        public void RefreshContents()
        {
            // If the list was built for a different character (or cleared, leaving character null
            // while a character is current), nothing is refreshed. A full SetContents is needed
            // instead.
            if (character != modelDesigner.characterCurrent)
            {
                return;
            }

            if (active && modelDesigner.characterCurrent != null)
            {
                foreach (ListViewItem item in cmpListView.Items)
                {
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        // Only the first component with a matching trimmed name updates a row.
                        // Rows whose text matches no component, such as empty-named frame rows,
                        // keep their cells.
                        if (component.Name.Trim() == item.Text.Trim())
                        {
                            // Columns 1 to 3 hold face count, vertex count and vertex-color mode.
                            // SetContents adds these cells in the same order.
                            item.SubItems[1].Text = component.NumFaces.ToString();
                            item.SubItems[2].Text = component.NumVertices.ToString();
                            item.SubItems[3].Text = component.inVertexColorMode.ToString();

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the operation is active. With clear set to true it only empties the
        /// list and forgets the character, which is what Exit relies on.
        /// </summary>
        public void SetContents(bool clear)
        {

            if (!active)
            {
                return;
            }

            character = null;
            cmpListView.Items.Clear();

            if (!clear)
            {
                if (modelDesigner.characterCurrent != null)
                {
                    character = modelDesigner.characterCurrent;
                    ArrayList components = new ArrayList();
                    foreach (Component com in modelDesigner.characterCurrent.components)
                    {
                        components.Add(com.Name.Trim());
                    }
                    // Component names are sorted after trimming. For example, "Body" and "Arm"
                    // give rows Arm then Body. If two components share a trimmed name, both rows
                    // match the first of them in every later lookup.
                    if (components.Count > 1)
                    {
                        components.Sort();
                    }

                    // frames is index-aligned with the sorted names. Each entry is the frame of
                    // the first component with that name, so frames can be recognized as mesh
                    // holders below.
                    ArrayList frames = new ArrayList();
                    foreach (string c in components)
                    {
                        Frame meshFrame = null;
                        foreach (Component com in modelDesigner.characterCurrent.components)
                        {
                            if (com.Name.Trim() == c)
                            {
                                meshFrame = com.frame;
                                break;
                            }
                        }

                        frames.Add(meshFrame);
                    }

                    ArrayList frameNonMeshes = new ArrayList();
                    // Frames not held by any component are collected by reference and sorted by
                    // trimmed name. For frames "Root" and "Hips" with no mesh, rows Hips then Root
                    // follow all mesh rows.
                    foreach (Frame frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                    {
                        if (!frames.Contains(frame))
                        {
                            frameNonMeshes.Add(frame.Name.Trim());
                        }
                    }

                    if (frameNonMeshes.Count > 1)
                    {
                        frameNonMeshes.Sort();
                    }

                    ArrayList allFramesNames = new ArrayList();
                    for (int i = 0; i < frames.Count; i++)
                    {
                        Frame frame = (Frame)frames[i];
                        allFramesNames.Add(frame != null ? frame.Name : string.Empty);
                    }
                    foreach (string frame in frameNonMeshes)
                    {
                        allFramesNames.Add(frame);
                        // Every frame without a mesh adds an empty name to components. These
                        // become rows with empty text and no extra cells, which btnRename_Click
                        // skips.
                        components.Add(string.Empty);
                    }

                    for (int i = 0; i < components.Count; i++)
                    {
                        string meshName = (string)components[i];

                        ListViewItem item = new ListViewItem(meshName.Trim());
                        if (meshName != null && meshName != string.Empty)
                        {
                            foreach (Component component in modelDesigner.characterCurrent.components)
                            {
                                if (component.Name.Trim() == meshName.Trim())
                                {
                                    item.SubItems.Add(component.NumFaces.ToString());
                                    item.SubItems.Add(component.NumVertices.ToString());
                                    item.SubItems.Add(component.inVertexColorMode.ToString());

                                    break;
                                }
                            }
                        }

                        foreach (Component component in modelDesigner.characterCurrent.components)
                        {
                            if (component.Name.Trim() == meshName.Trim())
                            {
                                if (component.selected)
                                {
                                    // The row's selection starts from the component's selected
                                    // flag. SelectListByObject below then sets the final selection
                                    // for every row.
                                    item.Selected = true;
                                }

                                // Hidden takes precedence over frozen, and frozen over visible. A
                                // component that is both hidden and frozen gets hiddenColor.
                                if (component.meshHidden)
                                {
                                    item.ForeColor = hiddenColor;
                                    break;
                                }
                                if (component.Freezed)
                                {
                                    item.ForeColor = freezeColor;
                                    break;
                                }
                                item.ForeColor = visibleColor;
                                break;
                            }
                        }

                        cmpListView.Items.Add(item);
                    }

                    SelectListByObject();
                    // Scrolls so that the first selected row is on screen.
                    if (cmpListView.SelectedIndices.Count > 0)
                    {
                        cmpListView.EnsureVisible(cmpListView.SelectedIndices[0]);
                    }
                }
            }
        }

        private void SelectComponentByList()
        {
            if (modelDesigner.characterCurrent != null)
            {
                foreach (ListViewItem item in cmpListView.Items)
                {
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        // Disabled components are never selected or deselected from the list. The
                        // first enabled component with a matching trimmed name takes the row's
                        // selection state.
                        if (!component.Disabled && component.Name.Trim() == item.Text.Trim())
                        {
                            if (item.Selected)
                            {
                                if (!component.selected)
                                {
                                    component.Selected = true;
                                }
                            }
                            else
                            {
                                if (component.selected)
                                {
                                    component.Selected = false;
                                }
                            }

                            break;
                        }
                    }
                }
            }
            // The selection flag is raised and the views redrawn even when no character is
            // current.
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        private void SelectListByObject()
        {
            if (modelDesigner.characterCurrent != null)
            {
                // Row names are snapshotted first. For each selected component, the index of the
                // first row whose trimmed text matches is recorded.
                ArrayList itemNames = new ArrayList();
                foreach (ListViewItem item in cmpListView.Items)
                {
                    itemNames.Add(item.Text.Trim());
                }

                ArrayList toBeSelected = new ArrayList();
                foreach (Component component in modelDesigner.characterCurrent.components)
                {
                    if (component.selected)
                    {
                        for (int i = 0; i < itemNames.Count; i++)
                        {
                            if (((string)itemNames[i]).Trim() == component.Name.Trim())
                            {
                                toBeSelected.Add(i);
                                break;
                            }
                        }
                    }
                }

                // Each row is written only when its state differs from the wanted state, so rows
                // already correct raise no extra selection events.
                for (int i = 0; i < cmpListView.Items.Count; i++)
                {
                    ListViewItem item = cmpListView.Items[i];
                    if (toBeSelected.Contains(i))
                    {
                        if (!item.Selected)
                        {
                            item.Selected = true;
                        }
                    }
                    else
                    {
                        if (item.Selected)
                        {
                            item.Selected = false;
                        }
                    }
                }

                if (cmpListView.SelectedIndices.Count > 0)
                {
                    cmpListView.EnsureVisible(cmpListView.SelectedIndices[0]);
                }
            }
        }

        public override void Begin()
        {
            // The base operation starts first, then the list is built before the activation thread
            // is put to sleep.
            base.Begin();
            SetContents(false);
            PutActivationThreadToSleep();
        }

        public override void Exit()
        {
            // Before leaving, components with zero polygons (such as newly created empty meshes)
            // are deselected in the character the list was built for. The selection flag is raised
            // so the change is picked up.
            if (character != null)
            {
                foreach (Component com in character.components)
                {
                    if (com.totalNumPolys == 0)
                    {
                        com.Selected = false;
                    }
                }
                modelDesigner.changeFlags.selectionChanged = true;
            }

            // SetContents(true) must run before base.Exit, because SetContents returns immediately
            // once the operation is no longer active.
            SetContents(true);
            base.Exit();
        }

        public override void OnComponentVisibleChanged()
        {
            if (active)
            {
                if (modelDesigner.characterCurrent != null)
                {
                    foreach (ListViewItem item in cmpListView.Items)
                    {
                        foreach (Component component in modelDesigner.characterCurrent.components)
                        {
                            // Unlike the other lookups, this one compares the component name
                            // untrimmed against the trimmed row text. Color precedence is the same
                            // as in SetContents.
                            if (component.Name == item.Text.Trim())
                            {
                                if (component.meshHidden)
                                {
                                    item.ForeColor = hiddenColor;
                                    break;
                                }
                                if (component.Freezed)
                                {
                                    item.ForeColor = freezeColor;
                                    break;
                                }
                                item.ForeColor = visibleColor;

                                break;
                            }
                        }
                    }


                    SelectListByObject();
                }
            }
            base.OnComponentVisibleChanged();
        }

        public override void OnCharacterChanged()
        {
            if (active)
            {
                // The character field still points at the previous character here. Its empty
                // meshes are deselected before SetContents rebinds the list to the new current
                // character.
                if (character != null)
                {
                    foreach (Component com in character.components)
                    {
                        if (com.totalNumPolys == 0)
                        {
                            com.Selected = false;
                        }
                    }
                }
                SetContents(false);
            }
            base.OnCharacterChanged();
        }

        public override void OnUndoRedo()
        {
            if (active)
            {
                // Empty meshes are deselected only when undo or redo moved away from the character
                // the list was built for. The list is rebuilt in either case.
                if (modelDesigner.characterCurrent != character && character != null)
                {
                    foreach (Component com in character.components)
                    {
                        if (com.totalNumPolys == 0)
                        {
                            com.Selected = false;
                        }
                    }
                }
                SetContents(false);
            }
            base.OnUndoRedo();
        }

        public override void OnMeshModified()
        {
            // Mesh edits change only counts and vertex-color mode, so the existing rows are
            // updated in place rather than rebuilt.
            RefreshContents();
            base.OnMeshModified();
        }

        public override void OnComponentSelected(ArrayList components)
        {
            if (active)
            {
                // The components' own selected flags are read again, so the components argument is
                // passed only to the base class.
                SelectListByObject();
            }
            base.OnComponentSelected(components);
        }

        public override void OnSelectionCleared()
        {
            if (active)
            {
                // Clears every row. While the list lacks focus, cmpListView_SelectedIndexChanged
                // returns early, so these changes are not pushed back into the components.
                foreach (ListViewItem item in cmpListView.Items)
                {
                    item.Selected = false;
                }
            }
            base.OnSelectionCleared();
        }
    }
}
