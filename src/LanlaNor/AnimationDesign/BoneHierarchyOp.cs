/*
 * Shows the current character's frame hierarchy as a WinForms tree, keeps the tree's selection in
 * step with the character's selected frame, and lets the user rename frames from the tree.
 * SetContents rebuilds the tree from the character's root frame, and lookups between frames and
 * tree nodes compare frame names with trimmed node text. The tree's selection drives
 * SelectBoneByList, and selection coming from the character drives SelectListByObject. The names
 * of the last picked frame and its parent are kept across rebuilds so a later rebuild can bring
 * the parent into view. Move and sibling-swap requests from the hierarchy control arrive through
 * delegates and go to BoneRelinkOp.
 */
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public class BoneHierarchyOp : BaseModelingOperation
    {
        /// <summary>
        /// Pairs one frame with the tree node built for it; the node's text is the frame name with
        /// surrounding whitespace trimmed.
        /// </summary>
        class FrameNode
        {
            public TreeNode node;

            public FrameNode(FrameDerived frame)
            {
                string name = frame.Name.Trim();

                node = new TreeNode(name);

                BoneHierarchyOp.SetNodeTextColor(node, frame);
            }
        }

        /// <summary>
        /// Character whose frames the tree currently shows; SetContents sets it to null and then
        /// assigns it again only when a tree is built.
        /// </summary>
        CharacterHolder character;
        /// <summary>
        /// Looked up through the main form each time it is read, so it always returns the control's
        /// current tree view.
        /// </summary>
        TreeView boneTreeView { get { return modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.boneTreeView; } }
        /// <summary>
        /// Holds every FrameNode built by GenerateTreeNode in creation order; GetNodeByFrame
        /// searches it linearly, so with duplicate names the first match wins.
        /// </summary>
        System.Collections.ArrayList frameNodes = new System.Collections.ArrayList();

        /// <summary>
        /// Name of the frame last picked in the tree, with its parent's name below;
        /// SelectListByObject uses them after a rebuild when no frame is selected.
        /// </summary>
        string selectedFrameName;
        string selectedFrameParentName;

        /// <summary>
        /// Besides setting up the base operation, it subscribes to the tree's events and gives the
        /// hierarchy control three delegates, so the control can ask this operation to move a
        /// branch, swap sibling order or recolor a node.
        /// </summary>
        public BoneHierarchyOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxHierarchy, modelDesigner.mainForm.boneModControl.boneHierarchyCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Bone Section\\Bone Hierarchy.htm";
            gbxSettings = this.modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated = true;

            boneTreeView.AfterSelect += new TreeViewEventHandler(boneTreeView_AfterSelect);
            boneTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(boneTreeView_AfterLabelEdit);
            boneTreeView.MouseEnter += new System.EventHandler(boneTreeView_MouseEnter);

            this.modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.btnRename.Click += new System.EventHandler(btnRename_Click);
            this.modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.moveHieraryBranch = MoveHieraryBranch;
            this.modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.swapBoneSiblingOrder = SwapBoneSiblingOrder;
            this.modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.setNodeTextColor = SetNodeTextColor;
        }

        /// <summary>
        /// Finds both frames by exact name among allFrames, keeping the last match if names repeat,
        /// and relinks the bone under the new parent. It returns true only when the character is
        /// editable, both names are found and the relink reports success.
        /// </summary>
        bool MoveHieraryBranch(string boneName, string parentBoneName)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                FrameDerived frameBone = null;
                FrameDerived frameParent = null;

                for (int i = 0; i < modelDesigner.characterCurrent.CharacterObject.allFrames.Length; i++)
                {
                    FrameDerived frameStart = (FrameDerived)modelDesigner.characterCurrent.CharacterObject.allFrames[i];

                    if (frameStart.Name == boneName)
                    {
                        frameBone = frameStart;
                    }

                    if (frameStart.Name == parentBoneName)
                    {
                        frameParent = frameStart;
                    }
                }

                if (frameBone != null && frameParent != null)
                {
                    if (BoneRelinkOp.RelinkFramesStatic(modelDesigner, frameBone, frameParent))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Passes the bone name straight to BoneRelinkOp and returns its result, or false if there
        /// is no editable character.
        /// </summary>
        bool SwapBoneSiblingOrder(string boneName)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                if (BoneRelinkOp.SwapFrameSiblingOrder(modelDesigner, modelDesigner.characterCurrent, boneName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the node's frame by its text before recoloring; the frame may be null if no
        /// name matches.
        /// </summary>
        void SetNodeTextColor(TreeNode node)
        {
            FrameDerived frame = GetFrameByNode(node);

            SetNodeTextColor(node, frame);
        }

        /// <summary>
        /// Sets the text to black for every node, whatever frame is passed.
        /// </summary>
        static void SetNodeTextColor(TreeNode node, FrameDerived frame)
        {
            node.ForeColor = System.Drawing.Color.Black;
        }

        private void boneTreeView_MouseEnter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Ignores selection changes made while the tree has no focus, such as those set in code by
        /// SelectListByObject, so they do not feed back into selecting the frame again.
        /// </summary>
        private void boneTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!boneTreeView.Focused && !boneTreeView.ContainsFocus)
            {
                return;
            }

            SelectBoneByList();
        }

        /// <summary>
        /// Editing is turned off again whatever the outcome, so labels can only be edited through
        /// the Rename button.
        /// </summary>
        private void boneTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            ((TreeView)sender).LabelEdit = false;

            // A null label means the edit ended without a new name, so nothing is checked or
            // renamed.
            if (e.Label != null)
            {
                // Labels over 100 characters are rejected; exactly 100 is still accepted.
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;
                    return;
                }
                else
                {
                    if (e.Label.Trim() == string.Empty)
                    {
                        e.CancelEdit = true;
                    }
                    else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
                    {
                        e.CancelEdit = true;
                    }
                    else
                    {
                        // A name counts as taken if it matches any node text, including the edited
                        // node's own text, so renaming a node to its current name is cancelled
                        // too.
                        bool nameExists = false;

                        for (int c = 0; c < this.frameNodes.Count; c++)
                        {
                            FrameNode frameNode = (FrameNode)frameNodes[c];

                            if (frameNode.node.Text.Trim() == e.Label.Trim())
                            {
                                nameExists = true;
                                break;
                            }
                        }

                        // Also checks the frames reported by the undo/redo manager, comparing
                        // trimmed names, so a name used there is rejected even when it has no node
                        // in the tree.
                        for (int i = 0; i < modelDesigner.undoRedoManager.GetAllFrames(modelDesigner.characterCurrent).Count; i++)
                        {
                            FrameDerived frameDidThisGetRenameedYet = (FrameDerived)modelDesigner.undoRedoManager.GetAllFrames(modelDesigner.characterCurrent)[i];

                            if (frameDidThisGetRenameedYet.Name.Trim() == e.Label.Trim())
                            {
                                nameExists = true;
                                break;
                            }
                        }

                        if (!nameExists && modelDesigner.characterCurrent != null)
                        {
                            // Renames by the node's trimmed old text; setting CancelEdit is left
                            // false, so the tree keeps the new label.
                            modelDesigner.characterCurrent.RenameFrame(e.Node.Text.Trim(), e.Label.Trim());
                        }
                        else
                        {
                            e.CancelEdit = true;
                        }
                    }
                }
            }

            boneTreeView.LabelEdit = false;
        }

        /// <summary>
        /// Editing is enabled only for this one edit; AfterLabelEdit turns it off again.
        /// </summary>
        void btnRename_Click(object sender, System.EventArgs e)
        {
            if (boneTreeView.SelectedNode != null)
            {
                boneTreeView.LabelEdit = true;
                boneTreeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// With clear set to true, or with no editable character, the tree is left empty. Otherwise
        /// it is rebuilt from the root frame and the character's selected frame is then
        /// highlighted. It does nothing when the operation is not active.
        /// </summary>
        void SetContents(bool clear)
        {
            if (!active)
                return;

            modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.dropNode = null;
            modelDesigner.mainForm.boneModControl.boneHierarchyCtrl.dropNodeSave = null;

            // Everything built earlier is dropped first, so a rebuild never leaves stale nodes in
            // frameNodes or the tree.
            character = null;
            frameNodes.Clear();
            boneTreeView.Nodes.Clear();

            if (!clear && modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                character = modelDesigner.characterCurrent;

                GenerateTreeNode(character.CharacterObject.frameRoot);

                SelectListByObject();                
            }
        }

        /// <summary>
        /// Builds the tree one level at a time: each pass creates nodes for the current group, then
        /// gathers every child of those frames (each first child followed by its Sibling chain) as
        /// the next group. It stops when a level has no children. For a root with children A and B,
        /// where A has child C, the passes are [root], [A, B], [C], then an empty group ends the
        /// loop.
        /// </summary>
        void GenerateTreeNode(FrameDerived frame)
        {
            System.Collections.ArrayList tempFrameGroup = new System.Collections.ArrayList();
            tempFrameGroup.Add(frame);

            do
            {
                for (int i = 0; i < tempFrameGroup.Count; i++)
                {
                    FrameDerived tempFrame = (FrameDerived)tempFrameGroup[i];

                    FrameNode frameNode = new FrameNode(tempFrame);

                    frameNodes.Add(frameNode);

                    // A parent always belongs to an earlier level, so its node is normally already
                    // in frameNodes; if no node name matches, this frame's node is left out of the
                    // tree but stays in frameNodes.
                    if (tempFrame.parentFrame != null)
                    {
                        TreeNode nodeParent = GetNodeByFrame(tempFrame.parentFrame);

                        if (nodeParent != null)
                        {
                            nodeParent.Nodes.Add(frameNode.node);
                        }
                    }
                    else
                    {
                        boneTreeView.Nodes.Add(frameNode.node);
                    }
                }

                // Only first children are taken here; the loop below walks each one's Sibling
                // links to reach the rest.
                System.Collections.ArrayList filteredGroup = new System.Collections.ArrayList();
                for (int f = 0; f < tempFrameGroup.Count; f++)
                {
                    FrameDerived tempFrame = (FrameDerived)tempFrameGroup[f];

                    if (tempFrame.FirstChild != null)
                    {
                        filteredGroup.Add(tempFrame.FirstChild);
                    }
                }

                System.Collections.ArrayList childGroup = new System.Collections.ArrayList();
                for (int i = 0; i < filteredGroup.Count; i++)
                {
                    FrameDerived tempFrame = (FrameDerived)filteredGroup[i];

                    childGroup.Add(tempFrame);

                    for (FrameDerived tempFrame2 = tempFrame; ;)
                    {
                        tempFrame2 = (FrameDerived)tempFrame2.Sibling;

                        if (tempFrame2 == null)
                        {
                            break;
                        }

                        childGroup.Add(tempFrame2);
                    }
                }

                // The child list becomes the next level; an empty list ends the loop.
                tempFrameGroup = childGroup;

            } while (tempFrameGroup.Count != 0);
        }

        /// <summary>
        /// Matches the node's trimmed text against frame names exactly and returns the first match,
        /// or null when there is no match or no character.
        /// </summary>
        FrameDerived GetFrameByNode(TreeNode node)
        {
            if (modelDesigner.characterCurrent != null)
            {
                for (int i = 0; i < modelDesigner.characterCurrent.CharacterObject.allFrames.Length; i++)
                {
                    FrameDerived frameTest = (FrameDerived)modelDesigner.characterCurrent.CharacterObject.allFrames[i];
                    if (frameTest.Name == node.Text.Trim())
                    {
                        return frameTest;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the frame's name as stored, not trimmed, with the trimmed node text.
        /// </summary>
        TreeNode GetNodeByFrame(FrameDerived frame)
        {
            for (int c = 0; c < this.frameNodes.Count; c++)
            {
                FrameNode frameNode = (FrameNode)frameNodes[c];

                if (frame.Name == frameNode.node.Text.Trim())
                {
                    return frameNode.node;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the tree's selected node back to its frame by checking every frame's node, records
        /// that frame's name and its parent's name, and selects the frame in the character; if no
        /// node is selected, null is passed. It then marks the selection as changed and redraws all
        /// views, even when no editable character exists.
        /// </summary>
        void SelectBoneByList()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                FrameDerived frame = null;

                for (int i = 0; i < modelDesigner.characterCurrent.CharacterObject.allFrames.Length; i++)
                {
                    FrameDerived frameTest = (FrameDerived)modelDesigner.characterCurrent.CharacterObject.allFrames[i];

                    TreeNode node = GetNodeByFrame(frameTest);
                    if (node != null)
                    {
                        if (node == boneTreeView.SelectedNode)
                        {
                            frame = frameTest;
                            break;
                        }
                    }
                }

                // The remembered names are reset on every call, so they are null whenever no frame
                // matched.
                selectedFrameName = null;
                selectedFrameParentName = null;
                if (frame != null)
                {
                    selectedFrameName = frame.Name;

                    if (frame.parentFrame != null)
                    {
                        selectedFrameParentName = frame.parentFrame.Name;
                    }
                }

                modelDesigner.characterCurrent.SelectFrame(frame);
            }

            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// If a frame is marked selected (the last one in allFrames wins), its node is selected and
        /// scrolled into view. If none is marked, the remembered frame no longer exists, and its
        /// remembered parent does, the parent is brought into view without being selected. In any
        /// other case the tree is left alone.
        /// </summary>
        void SelectListByObject()
        {
            FrameDerived frame = null;
            FrameDerived frameSearched = null;
            FrameDerived frameParentSearched = null;

            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.IsFrameEditable)
            {
                for (int i = 0; i < modelDesigner.characterCurrent.CharacterObject.allFrames.Length; i++)
                {
                    FrameDerived frameTest = (FrameDerived)modelDesigner.characterCurrent.CharacterObject.allFrames[i];

                    if (frameTest.designPurposeProperties.selected)
                    {
                        frame = frameTest;
                    }

                    if (frameTest.Name == this.selectedFrameName)
                    {
                        frameSearched = frameTest;
                    }

                    if (frameTest.Name == this.selectedFrameParentName)
                    {
                        frameParentSearched = frameTest;
                    }
                }
            }

            if (frame != null)
            {
                TreeNode node = GetNodeByFrame(frame);
                boneTreeView.SelectedNode = node;
                if (node != null)
                {
                    node.EnsureVisible();
                }
            }
            else if (frameSearched == null && frameParentSearched != null)
            {
                TreeNode node = GetNodeByFrame(frameParentSearched);
                if (node != null)
                {
                    node.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Builds the tree after base.Begin has run; SetContents does nothing unless active is
        /// true.
        /// </summary>
        public override void Begin()
        {
            base.Begin();

            SetContents(false);

            PutActivationThreadToSleep();
        }

        /// <summary>
        /// Empties the tree before base.Exit runs, since SetContents returns at once whenever
        /// active is false.
        /// </summary>
        public override void Exit()
        {
            SetContents(true);

            base.Exit();
        }

        /// <summary>
        /// The whole tree is rebuilt because the new character has a different set of frames.
        /// </summary>
        public override void OnCharacterChanged()
        {
            if (!active)
                return;

            SetContents(false);

            base.OnCharacterChanged();
        }

        /// <summary>
        /// Undo or redo may rename, relink or restore frames, so the tree is rebuilt instead of
        /// patched.
        /// </summary>
        public override void OnUndoRedo()
        {
            if (!active)
                return;

            SetContents(false);

            base.OnUndoRedo();
        }

        /// <summary>
        /// Only the highlighted node changes here; the tree is not rebuilt.
        /// </summary>
        public override void OnBoneSelected()
        {
            if (!active)
                return;

            SelectListByObject();

            base.OnBoneSelected();
        }

        /// <summary>
        /// Clears only the tree's highlight; no frame is deselected here.
        /// </summary>
        public override void OnSelectionCleared()
        {
            if (!active)
                return;

            boneTreeView.SelectedNode = null;

            base.OnSelectionCleared();
        }

        /// <summary>
        /// Rebuilds from the current character, but like every SetContents call it does nothing
        /// while the operation is inactive.
        /// </summary>
        public void UpdateContents()
        {
            SetContents(false);
        }
    }
}
