/*
 * Keeps a Windows Forms list of the current character's bones (frames) in step with the model
 * designer's frame selection, in both directions. SetContents rebuilds the rows from the
 * character's frames, sorted by name. Each row also shows the matching component name, the
 * determinant of the frame's transformPrev and the lengths of its three axis rows.
 * SelectListByObject then copies the designer selection into the list. When the user picks a row,
 * the selection event runs SelectBoneByList, which passes a frame to the character, while designer
 * callbacks (bone selected, selection cleared, undo/redo, character changed) update the list
 * instead. Renaming uses in-place label editing, started by the Rename button or a slow second
 * click, and is checked before RenameFrame is called.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The base class gets the bone control's list combo and list control. Most overrides here
    /// return at once unless active is set.
    /// </summary>
    public class BoneListOp : BaseModelingOperation
    {
        /// <summary>
        /// Set to null at the start of every rebuild and assigned again only when the current
        /// character has editable frames.
        /// </summary>
        CharacterHolder character;
        /// <summary>
        /// The list view is looked up through mainForm on every access rather than stored.
        /// </summary>
        ListView boneListView { get { return modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView; } }
        /// <summary>
        /// While true, selection changes in the list are not passed on to the character; OnUndoRedo
        /// sets it around its rebuild.
        /// </summary>
        bool selectByListOnIndexChangedDisabled;
        /// <summary>
        /// Seconds from DXUtil.Timer at the last mouse-up on an item; it starts at 0.
        /// </summary>
        float lastClickTime = 0;


        /// <summary>
        /// The handlers are attached once here, and nothing in this class detaches them.
        /// </summary>
        public BoneListOp(ModelDesigner modelDesigner): base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxList, modelDesigner.mainForm.boneModControl.boneListCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Bone Section\\Bone List.htm";
            this.gbxSettings = this.modelDesigner.mainForm.boneModControl.boneListCtrl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated=true;
            modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.SelectedIndexChanged += new EventHandler(boneListView_SelectedIndexChanged);
            modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.AfterLabelEdit += new LabelEditEventHandler(boneListView_AfterLabelEdit);
            modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.MouseEnter += new EventHandler(boneListView_MouseEnter);
            modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.MouseUp += new MouseEventHandler(boneListView_MouseUp);
            modelDesigner.mainForm.boneModControl.boneListCtrl.btnRename.Click += new EventHandler(btnRename_Click);
        }


        void boneListView_MouseEnter(object sender, EventArgs e)
        {

        }



        void boneListView_MouseUp(object sender, MouseEventArgs e)
        {
            // A mouse-up on empty space returns without touching lastClickTime.
            ListViewItem listViewItem = boneListView.GetItemAt(e.X, e.Y);
            if (listViewItem != null)
            {
                // Seconds from the application clock; a second click on the same already
                // selected item within 0.3 s starts a rename, the slow double click.
                float clickTime = DXUtil.Timer(DirectXTimer.AppAbsolute);
                // Example: a click at 10.00 s and a second click at 10.20 s on the same selected
                // item gives 0.20 < 0.3, so renaming starts. Every click on an item records its
                // time, whether or not it starts a rename.
                if (clickTime - lastClickTime < 0.3f && listViewItem.Selected)
                {
                    btnRename_Click(null, null);
                }
                lastClickTime = clickTime;
            }
        }


        /// <summary>
        /// WinForms passes a null Label when the edit is cancelled. In that case only LabelEdit is
        /// switched off at the end.
        /// </summary>
        void boneListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                // A label over 100 characters is rejected. This branch turns LabelEdit off itself
                // because it returns before the shared reset.
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;
                    boneListView.LabelEdit = false;
                    return;
                }

                if (e.Label.Trim() == String.Empty)
                {
                    e.CancelEdit = true;
                }
                else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
                {
                    e.CancelEdit = true;
                }
                else
                {
                    bool isPnada = false;

                    // During AfterLabelEdit the item still holds its old text, so it is compared
                    // too. Renaming "Hip" to " Hip " trims to the existing "Hip" and is cancelled.
                    foreach (ListViewItem item in boneListView.Items)
                    {
                        if (item.Text.Trim() == e.Label.Trim())
                        {
                            isPnada = true;
                            break;
                        }
                    }

                    // The name must also be unused among the frames that
                    // undoRedoManager.GetAllFrames returns for the current character.
                    foreach (FrameDerived frame in modelDesigner.undoRedoManager.GetAllFrames(modelDesigner.characterCurrent))
                    {
                        if (frame.Name.Trim() == e.Label.Trim())
                        {
                            isPnada = true;
                            break;
                        }
                    }

                    if (!isPnada && modelDesigner.characterCurrent != null)
                    {
                        // Both names are passed trimmed. Because the edit is not cancelled, the
                        // list then shows the label exactly as typed, spaces included.
                        modelDesigner.characterCurrent.RenameFrame(boneListView.Items[e.Item].Text.Trim(), e.Label.Trim());
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }

                }

            }

            // LabelEdit stays off between edits, so in-place editing is possible only after
            // btnRename_Click switches it on.
            boneListView.LabelEdit = false;

        }


        void boneListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selectByListOnIndexChangedDisabled)
            {
                return;
            }

            // Selection changes made by code, such as SelectListByObject while focus is elsewhere,
            // stop here and do not reach SelectBoneByList.
            if (!modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.Focused && !modelDesigner.mainForm.boneModControl.boneListCtrl.boneListView.ContainsFocus)
            {
                return;// no thanks, this happens whenever a bone is selected elsewhere
            }

            SelectBoneByList();

        }

        void btnRename_Click(object sender, EventArgs e)
        {
            if (boneListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in boneListView.SelectedItems)// do only first item
                {
                    // Label editing is enabled just before BeginEdit because it is kept off at all
                    // other times.
                    boneListView.LabelEdit = true;
                    item.BeginEdit();
                    return;// done
                }

            }
        }

        /// <summary>
        /// When clear is true, or there is no editable current character, the list is just emptied.
        /// </summary>
        void SetContents(bool clear)
        {

            if (!active)
            {
                return;// don't do this if not part of model designer
            }

            character = null;
            boneListView.Items.Clear();
            if (!clear && modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                character = modelDesigner.characterCurrent;

                     // make the list alphabetical
                ArrayList boneNames = new ArrayList(); //now in alphabetical order, could contain doubles!
                // Frames with the same name give duplicate entries, and each one becomes its own
                // row.
                foreach (FrameDerived frame in character.CharacterObject.allFrames)
                {
                  boneNames.Add(frame.Name);
                }

                // The ArrayList is sorted with the default comparer, so names come out in string
                // order.
                if (boneNames.Count > 1)
                     boneNames.Sort();

                ArrayList boneNameStrings = new ArrayList();
                foreach (String name in boneNames)
                {

                    // find the matching component name
                    String componentNameString = String.Empty;
                    // If several components point at frames with this name, the last one wins. If
                    // none match, the column stays empty.
                    foreach (Component component in character.components)
                    {
                        if (((Frame)component.frame).Name == name)
                        {
                            componentNameString = component.Name;
                        }

                    }


                    boneNameStrings.Add(componentNameString);
                }


                // get all pretty strings in one pass (names might stay the same)
           
                for (int i = 0; i < boneNames.Count; i++)
                {
                    // boneNames and boneNameStrings are parallel lists, so index i gives a row's
                    // frame name and its component name.
                    string componentName = (string)boneNameStrings[i];


                    String frameName = (String)boneNames[i];
                    ListViewItem listViewItem = new ListViewItem(frameName.Trim());
                    listViewItem.SubItems.Add(componentName.Trim());
               
                    // The first frame whose trimmed name matches fills the row. With duplicate
                    // names, every such row shows that first frame's values.
                    foreach (FrameDerived frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                    {

                        if (frame.Name.Trim() == frameName.Trim())
                        {
                            if (frame.designPurposeProperties.selected)
                            {
                                listViewItem.Selected = true;
                            }

                            // The axis lengths are the lengths of the first three rows of
                            // transformPrev. Example: a uniform scale of 2 shows a determinant of
                            // 8 and axes "2 x 2 x 2". A negative determinant means the transform
                            // mirrors.
                            listViewItem.SubItems.Add(My3DUtil.GetFloatString(frame.transformPrev.Determinant()));
                            Vector3 scaledXAxis = new Vector3(frame.transformPrev.M11, frame.transformPrev.M12, frame.transformPrev.M13);
                            Vector3 scaledYAxis = new Vector3(frame.transformPrev.M21, frame.transformPrev.M22, frame.transformPrev.M23);
                            Vector3 scaledZAxis = new Vector3(frame.transformPrev.M31, frame.transformPrev.M32, frame.transformPrev.M33);
                            listViewItem.SubItems.Add(My3DUtil.GetFloatString(scaledXAxis.Length()) + " x " + My3DUtil.GetFloatString(scaledYAxis.Length()) + " x " + My3DUtil.GetFloatString(scaledZAxis.Length()));
                            break;
                        }
                    }

                    boneListView.Items.Add(listViewItem);
                }
                // Rows marked selected in the loop above are reduced to the one row of the first
                // selected frame.
                SelectListByObject();

                if (boneListView.SelectedIndices.Count > 0)
                {
                    boneListView.EnsureVisible(boneListView.SelectedIndices[0]);
                }
            }
        }



        /// <summary>
        /// The first pass checks whether the selected rows and the frames' selected flags already
        /// agree; any mismatch leads to one call to SelectFrame.
        /// </summary>
        void SelectBoneByList()
        {
            // if current one shows, don't bother
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                bool selectionShown = true;
                foreach(ListViewItem item in boneListView.Items)
                {
                    foreach (FrameDerived frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                    {

                        if (frame.Name.Trim() == item.Text.Trim())
                        {
                                // we need the shown ones to be these ones
                                if (item.Selected)
                                {
                                    if (!frame.designPurposeProperties.selected)
                                    {
                                        selectionShown = false;
                                    }
                                }
                                else if(frame.designPurposeProperties.selected)
                                {
                                        selectionShown = false;
                                }

                            
                        }
                    }
                }



                if (!selectionShown)
                {
                    // Only the first selected row is used. If its frame is already selected, or no
                    // row is selected, frameToSelect stays null and SelectFrame is given null.
                    FrameDerived frameToSelect = null;
                    foreach (ListViewItem listViewItem in boneListView.Items)
                    {
                        if (listViewItem.Selected)
                        {
                            foreach (FrameDerived frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                            {

                                if (frame.Name.Trim() == listViewItem.Text.Trim())
                                {
                                    if (frame.designPurposeProperties.selected)
                                    {// no thanks, already it
                                        break;
                                    }

                                    frameToSelect = frame;
                                    break; // no need to continue loop
                                }
                            }


                            break;// no need to continue loop
                        }

                    }

                    // do the selecting
                    modelDesigner.characterCurrent.SelectFrame(frameToSelect);
                }

            }
          
            // The change flag and the view redraw happen even when there is no editable character.
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
        }


        /// <summary>
        /// Only the first selected frame, in allFrames order, is looked for. If no row has its
        /// name, every row ends up deselected.
        /// </summary>
        void SelectListByObject()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                ListViewItem listViewItemToSelect = null;
                foreach (FrameDerived frame in modelDesigner.characterCurrent.CharacterObject.allFrames)
                {
                    if (frame.designPurposeProperties.selected)
                    {
                        for (int i = 0; i < boneListView.Items.Count; i++)
                        {
                            ListViewItem listViewItem = boneListView.Items[i];
                            if (listViewItem.Text.Trim() == frame.Name.Trim())
                            {
                                listViewItem.Selected = true;
                                listViewItemToSelect = listViewItem;
                                break;
                            }
                        }

                        break; // we found an object, whether in the lst or not
                    }


                }


                // This loop makes the list a single selection even when several frames carry the
                // selected flag.
                foreach (ListViewItem listViewItem in boneListView.Items)
                {
                    if (listViewItem != listViewItemToSelect)
                    {
                        listViewItem.Selected = false;
                    }
                }

                if (boneListView.SelectedIndices.Count > 0)
                {
                    boneListView.EnsureVisible(boneListView.SelectedIndices[0]);
                }
            }
        }




        #region implementation of abstract methods

        public override void Begin()
        {          
                base.Begin();                       
                // SetContents runs after base.Begin and returns at once unless active is set by
                // then.
                SetContents(false);
                PutActivationThreadToSleep();
        }


        public override void Exit()
        {
            // The rows are removed before base.Exit runs, and SetContents does this only while
            // active is still true.
            SetContents(true);
            base.Exit();
        }

        public override void OnCharacterChanged()
        {
            if (!active)
            {
                return;// don't do this if not part of model designer
            }

            SetContents(false);
            base.OnCharacterChanged();
        }


        public override void OnUndoRedo()
        {

            if (!active)
            {
                return;// don't do this if not part of model designer
            }

            // SetContents selects rows by code, and this flag keeps those changes from being
            // passed back to the character.
            selectByListOnIndexChangedDisabled = true; // or extra history is generated
            SetContents(false);
            selectByListOnIndexChangedDisabled = false;
            base.OnUndoRedo();
        }


        /// <summary>
        /// Only the row selection is refreshed here; the rows themselves are not rebuilt.
        /// </summary>
        public override void OnBoneSelected()
        {      
            if (!active)
            {
                return;// don't do this if not part of model designer
            }
            SelectListByObject();
            base.OnBoneSelected();
        }


        public override void OnSelectionCleared()
        {
            if (!active)
            {
                return;// don't do this if not part of model designer
            }

            // clear everything in the list
            foreach (ListViewItem item in boneListView.Items)
            {
                item.Selected = false;
            }

            base.OnSelectionCleared();
        }
        #endregion


        /// <summary>
        /// A public entry point for a full rebuild; it does nothing while the operation is
        /// inactive.
        /// </summary>
        public void UpdateContents()
        {
            SetContents(false);
        }
    }
}
