using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            // The objects the Hierarchy and Object List show; while they follow the scene, their
            // own selection events are not sent back to it.
            private Hashtable listedObjects = new Hashtable();
            private bool followingScene;
            // The tree the group menu was opened on and the node under the pointer then (null:
            // empty space); the menu's commands work there.
            private TreeView menuTree;
            private TreeNode menuNode;

            public SceneExplorerControlDerived(AnimationDesignForm mainForm) : base(mainForm)
            {
                // The checks are the hierarchy's own node selection (the "checked" commands); they
                // mirror the object selection when the preference asks for it.
                this.treeViewHierarchy.CheckBoxes = true;
                // A label is edited only through Rename, so a click on the highlighted node
                // selects its object instead of starting an edit.
                this.treeViewHierarchy.LabelEdit = this.treeViewGroups.LabelEdit = false;
                // A click in the object list picks its objects once, when the button is let go.
                this.characterListView.MouseUp += this.characterListView_SelectedIndexChanged;
            }

            /// <summary>
            /// Called when the views are updated after a change of the scene or its selection:
            /// objects that came or went list the scene anew, else only the selection marks follow.
            /// </summary>
            public void OnSceneChanged()
            {
                ArrayList all = this.modelDesigner.AllCharacters;
                bool same = all.Count == this.listedObjects.Count;
                foreach (CharacterHolder ch in all)
                {
                    same = same && this.listedObjects.ContainsKey(ch);
                }
                if (same)
                {
                    this.FollowSelection();
                }
                else
                {
                    this.btnRefresh_Click(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// An undo or redo puts objects in the place of others (replaced: each object that goes
            /// to the one that comes): the one that comes takes over the nodes of the one it
            /// replaces, in the hierarchy and in the object groups. The objects restored in no other's place
            /// (an undone delete) go back under their hierarchy parents and into their groups.
            /// </summary>
            public void ReplaceNodeObjects(Hashtable replaced, ArrayList restored)
            {
                ArrayList nodes = AllNodes(this.treeViewHierarchy.Nodes);
                nodes.AddRange(AllNodes(this.treeViewGroups.Nodes));
                foreach (TreeNode node in nodes)
                {
                    CharacterHolder ch = node.Tag != null ? replaced[node.Tag] as CharacterHolder : null;
                    if (ch != null)
                    {
                        node.Tag = ch;
                        if (node.TreeView == this.treeViewHierarchy)
                        {
                            ch.hierarchyNode = (ObjectGroupTreeNode)node;
                        }
                    }
                }
                if (restored.Count > 0)
                {
                    this.btnRefresh_Click(this, EventArgs.Empty);
                    this.ListObjectGroups(restored);
                }
            }

            /// <summary>
            /// Lists the scene's objects: each keeps its hierarchy node (a new object's node goes to
            /// the top level or under the node its import names, the nodes of objects no longer in
            /// the scene go), and the object list is filled anew in its sort order.
            /// </summary>
            protected override void btnRefresh_Click(object sender, EventArgs e)
            {
                ArrayList all = this.modelDesigner.AllCharacters;
                this.listedObjects.Clear();
                foreach (CharacterHolder ch in all)
                {
                    this.listedObjects[ch] = ch;
                }
                this.followingScene = true;
                this.treeViewHierarchy.BeginUpdate();
                ArrayList nodes = AllNodes(this.treeViewHierarchy.Nodes);
                nodes.AddRange(AllNodes(this.treeViewGroups.Nodes));
                foreach (TreeNode node in nodes)
                {
                    if (node.Tag is CharacterHolder && !this.listedObjects.ContainsKey(node.Tag))
                    {
                        node.Remove();
                    }
                }
                foreach (CharacterHolder ch in all)
                {
                    // A holder copied for the undo history may still point at its original's node.
                    if (ch.hierarchyNode == null || ch.hierarchyNode.Tag != ch || ch.hierarchyNode.TreeView != this.treeViewHierarchy)
                    {
                        ch.hierarchyNode = new ObjectGroupTreeNode(ch.name);
                        ch.hierarchyNode.Tag = ch;
                        TreeNode parent = null;
                        foreach (TreeNode node in AllNodes(this.treeViewHierarchy.Nodes))
                        {
                            if (parent == null && !string.IsNullOrEmpty(ch.importToNodeName) && node.Text == ch.importToNodeName)
                            {
                                parent = node;
                            }
                        }
                        (parent != null ? parent.Nodes : this.treeViewHierarchy.Nodes).Add(ch.hierarchyNode);
                    }
                    ch.hierarchyNode.Text = ch.name;
                }
                this.treeViewHierarchy.EndUpdate();

                ArrayList sorted = new ArrayList(all);
                sorted.Sort(new ObjectSortClass(this.ObjectListSortType, this.ObjectListSortAccent));
                this.characterListView.BeginUpdate();
                this.characterListView.Items.Clear();
                foreach (CharacterHolder ch in sorted)
                {
                    ListViewItem item = new ListViewItem(ObjectListTexts(ch));
                    item.Tag = ch;
                    this.characterListView.Items.Add(item);
                }
                this.characterListView.EndUpdate();
                this.followingScene = false;
                this.FollowSelection();
            }

            /// <summary>The object list's columns: name, status, faces, vertices, size, meshes, spline length, type.</summary>
            private static string[] ObjectListTexts(CharacterHolder ch)
            {
                float splineLength = 0f;
                if (!ch.isMeshObject && ch.CharacterObject is CurveCharacter)
                {
                    foreach (Curve curve in ((CurveCharacter)ch.CharacterObject).curves)
                    {
                        splineLength += curve.TotalLength;
                    }
                }
                return new string[] {
                    ch.name,
                    ch.hidden_XXX ? "Hidden" : (ch.freezed ? "Frozen" : string.Empty),
                    ch.NumFaces.ToString(),
                    ch.NumVertices.ToString(),
                    ch.boundingBoxWidthExternal.ToString("0.##") + " x " + ch.boundingBoxHeightExternal.ToString("0.##") + " x " + ch.boundingBoxLengthExternal.ToString("0.##"),
                    ch.components.Count.ToString(),
                    splineLength > 0f ? splineLength.ToString("0.##") : string.Empty,
                    ch.ObjectTypeString };
            }

            /// <summary>The list items, and the hierarchy checks when the preference asks, show which objects are selected.</summary>
            private void FollowSelection()
            {
                this.followingScene = true;
                foreach (ListViewItem item in this.characterListView.Items)
                {
                    bool selected = ((CharacterHolder)item.Tag).Selected;
                    if (item.Selected != selected)
                    {
                        item.Selected = selected;
                    }
                }
                this.OnSynchronizeObjectHierarchyNodeSelectionChanged();
                this.followingScene = false;
            }

            /// <summary>
            /// Picking objects in the list selects them in the scene. The list also tells of the
            /// selection it follows when it is first shown, and of each state on the way while the
            /// mouse picks (nothing, then the clicked item): only what differs from the scene's
            /// selection once the button is up selects.
            /// </summary>
            protected override void characterListView_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (this.followingScene || Control.MouseButtons != MouseButtons.None)
                {
                    return;
                }
                ArrayList picked = new ArrayList();
                bool same = true;
                foreach (ListViewItem item in this.characterListView.Items)
                {
                    same = same && item.Selected == ((CharacterHolder)item.Tag).Selected;
                    if (item.Selected)
                    {
                        picked.Add(item.Tag);
                    }
                }
                if (same)
                {
                    return;
                }
                this.modelDesigner.MergeCharacterSelection(picked, SelectionOperator.replace);
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Going to a node with the keys selects its objects; a click selects them on MouseUp.</summary>
            protected override void treeView_AfterSelect(TreeView treeView, TreeViewEventArgs e)
            {
                if (e.Node != null && e.Action == TreeViewAction.ByKeyboard)
                {
                    this.SelectNodeObjects(e.Node, SelectionOperator.replace);
                }
            }

            /// <summary>
            /// A left click on a node's label selects its objects, also when the node is highlighted
            /// already; with Ctrl they are added to the selection.
            /// </summary>
            protected override void treeView_MouseUp(TreeView treeView, MouseEventArgs e)
            {
                TreeNode node = treeView.GetNodeAt(e.X, e.Y);
                if (e.Button == MouseButtons.Left && node != null && node.Bounds.Contains(e.Location) && !((LanlaNor.MyTreeView)treeView).isEditing)
                {
                    if (treeView.SelectedNode != node)
                    {
                        treeView.SelectedNode = node;
                    }
                    this.SelectNodeObjects(node, (Control.ModifierKeys & Keys.Control) != 0 ? SelectionOperator.include : SelectionOperator.replace);
                }
            }

            /// <summary>
            /// The right button picks the node the group menu works on and shows the items of its
            /// kind; the middle button hides or shows the node's objects (with Shift it hides the
            /// selected objects).
            /// </summary>
            protected override void treeView_MouseDown(TreeView treeView, MouseEventArgs e)
            {
                TreeNode node = treeView.GetNodeAt(e.X, e.Y);
                if (e.Button == MouseButtons.Right)
                {
                    this.menuTree = treeView;
                    this.menuNode = node;
                    if (node == null)
                    {
                        this.ShowEmptyNodeMenus();
                        return;
                    }
                    treeView.SelectedNode = node;
                    if (treeView == this.treeViewHierarchy)
                    {
                        if (node.Tag is CharacterHolder) this.ShowHierarchyCharacterNodeMenus(); else this.ShowHierarchyGroupNodeMenus();
                    }
                    else
                    {
                        if (node.Tag is CharacterHolder) this.ShowObjectNodeMenus(); else this.ShowGroupNodeMenus();
                    }
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        this.modelDesigner.HideCharacters(true);
                    }
                    else if (node != null)
                    {
                        this.modelDesigner.ToggleHideCharacters(NodeObjects(node));
                    }
                }
            }

            /// <summary>
            /// The object of an object's node; for a group node, every object within it, or with the
            /// tree's "Constrain operation within one level only" ticked the objects directly in it.
            /// </summary>
            private ArrayList NodeObjects(TreeNode node)
            {
                return NodeObjects(node, (node.TreeView == this.treeViewHierarchy ? this.cbxOneLevelHierarchy : this.cbxOneLevel).Checked);
            }

            private static ArrayList NodeObjects(TreeNode node, bool oneLevel)
            {
                ArrayList objects = new ArrayList();
                if (node.Tag is CharacterHolder)
                {
                    objects.Add(node.Tag);
                    return objects;
                }
                foreach (TreeNode each in oneLevel ? (IEnumerable)node.Nodes : AllNodes(node.Nodes))
                {
                    if (each.Tag is CharacterHolder && !objects.Contains(each.Tag))
                    {
                        objects.Add(each.Tag);
                    }
                }
                return objects;
            }

            private void SelectNodeObjects(TreeNode node, SelectionOperator op)
            {
                ArrayList objects = NodeObjects(node);
                if (objects.Count > 0)
                {
                    this.modelDesigner.MergeCharacterSelection(objects, op);
                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
            }

            #region group menu

            protected override void mnuRename_Click(object sender, EventArgs e)
            {
                if (this.menuNode != null && this.menuNode.TreeView == this.menuTree)
                {
                    this.menuTree.LabelEdit = true;
                    this.menuNode.BeginEdit();
                }
            }

            /// <summary>
            /// An object's node renames the object (made unique among the scene's objects; its
            /// nodes then show the name it got, so the typed label itself is not taken); a group
            /// node keeps the label.
            /// </summary>
            protected override bool AfterLabelEdit(TreeView treeView, TreeNode node, string newText, ArrayList affectedNodes)
            {
                CharacterHolder ch = node.Tag as CharacterHolder;
                if (ch == null)
                {
                    return true;
                }
                this.ChangeObjectName(ch, newText);
                return false;
            }

            protected override void HideUnhideByGroup()
            {
                if (this.menuNode != null)
                {
                    this.modelDesigner.ToggleHideCharacters(NodeObjects(this.menuNode));
                }
            }

            protected override void FreezeUnfreezeByGroup()
            {
                if (this.menuNode != null)
                {
                    this.modelDesigner.ToggleFreezeCharacters(NodeObjects(this.menuNode));
                    this.btnRefresh_Click(this, EventArgs.Empty);
                }
            }

            protected override void deleteHierarchyNodeToolStripMenuItem_Click(object sender, EventArgs e)
            {
                if (this.menuNode != null)
                {
                    this.modelDesigner.DeleteCharacters(NodeObjects(this.menuNode));
                }
            }

            /// <summary>New Group goes into the group node the menu was opened on, or beside the object node, or at the top.</summary>
            protected override void CreateNewGroupNode()
            {
                if (this.menuTree != null)
                {
                    this.NewGroup(this.menuTree, this.menuNode != null && this.menuNode.Tag is CharacterHolder ? this.menuNode.Parent : this.menuNode);
                }
            }

            protected override void CreateNewGroup()
            {
                this.NewGroup(this.treeViewGroups, null);
            }

            protected override void CreateNewTopGroupFromSelectedObjects()
            {
                this.NewGroup(this.treeViewGroups, null);
            }

            /// <summary>Import into own file group node: a new object group named after the file, of the selected (just imported) objects.</summary>
            public void NewFileGroup(string fileName)
            {
                this.NewGroup(this.treeViewGroups, null, System.IO.Path.GetFileNameWithoutExtension(fileName));
            }

            /// <summary>
            /// A group node (name, "New Group" by default, made unique among the tree's group nodes)
            /// holding the selected objects: in the hierarchy their nodes move into it, in the object
            /// groups tree it gets a node for each.
            /// </summary>
            private void NewGroup(TreeView treeView, TreeNode parent, string name = "New Group")
            {
                ArrayList names = new ArrayList();
                foreach (TreeNode node in AllNodes(treeView.Nodes))
                {
                    if (!(node.Tag is CharacterHolder))
                    {
                        names.Add(node.Text);
                    }
                }
                ObjectGroupTreeNode group = new ObjectGroupTreeNode(My3DUtil.GetUniqueName(names, name));
                (parent != null ? parent.Nodes : treeView.Nodes).Add(group);
                if (treeView == this.treeViewHierarchy)
                {
                    this.MoveNodesUnder(this.SelectedObjectNodes(), group);
                    return;
                }
                foreach (CharacterHolder ch in this.modelDesigner.AllSelectedCharacters)
                {
                    ObjectGroupTreeNode node = new ObjectGroupTreeNode(ch.name);
                    node.Tag = ch;
                    group.Nodes.Add(node);
                }
                group.Expand();
            }

            /// <summary>Remove Group: the group's nodes take its place, and it goes.</summary>
            protected override void removeHierarchyGroupToolStripMenuItem_Click(object sender, EventArgs e)
            {
                TreeNode group = this.menuNode;
                if (group != null && !(group.Tag is CharacterHolder) && group.TreeView == this.treeViewHierarchy)
                {
                    this.MoveNodesUnder(new ArrayList(group.Nodes), group.Parent);
                    group.Remove();
                }
            }

            /// <summary>Remove All Empty Groups of the tree the menu was opened on.</summary>
            protected override void RemoveEmptyNodes()
            {
                if (this.menuTree == null)
                {
                    return;
                }
                foreach (TreeNode node in AllNodes(this.menuTree.Nodes))
                {
                    if (!(node.Tag is CharacterHolder) && NodeObjects(node, false).Count == 0)
                    {
                        node.Remove();
                    }
                }
            }

            #endregion

            #region hierarchy

            /// <summary>
            /// The node the hierarchy commands put nodes under: the one the menu was opened on, or
            /// for the View menu's commands (sent by this control) the current object's node.
            /// </summary>
            private TreeNode CursorNode(object sender)
            {
                if (sender != this)
                {
                    return this.menuTree == this.treeViewHierarchy ? this.menuNode : null;
                }
                CharacterHolder current = this.modelDesigner.characterCurrent;
                return current != null && current.Selected && current.hierarchyNode != null && current.hierarchyNode.TreeView == this.treeViewHierarchy ? current.hierarchyNode : null;
            }

            /// <summary>The hierarchy nodes of the selected objects.</summary>
            private ArrayList SelectedObjectNodes()
            {
                ArrayList nodes = new ArrayList();
                foreach (CharacterHolder ch in this.modelDesigner.AllSelectedCharacters)
                {
                    if (ch.hierarchyNode != null && ch.hierarchyNode.TreeView == this.treeViewHierarchy)
                    {
                        nodes.Add(ch.hierarchyNode);
                    }
                }
                return nodes;
            }

            private ArrayList CheckedNodes()
            {
                ArrayList nodes = new ArrayList();
                foreach (TreeNode node in AllNodes(this.treeViewHierarchy.Nodes))
                {
                    if (node.Checked)
                    {
                        nodes.Add(node);
                    }
                }
                return nodes;
            }

            /// <summary>Moves the nodes under the parent (null: to the top level); none goes under itself or its own descendants.</summary>
            private void MoveNodesUnder(ArrayList nodes, TreeNode parent)
            {
                this.treeViewHierarchy.BeginUpdate();
                foreach (TreeNode node in nodes)
                {
                    if (node == parent || node.Parent == parent || IsUnder(parent, node))
                    {
                        continue;
                    }
                    node.Remove();
                    (parent != null ? parent.Nodes : this.treeViewHierarchy.Nodes).Add(node);
                }
                if (parent != null)
                {
                    parent.Expand();
                }
                this.treeViewHierarchy.EndUpdate();
            }

            protected override void moveSelectionUnderToolStripMenuItem_Click(object sender, EventArgs e)
            {
                TreeNode parent = this.CursorNode(sender);
                if (parent != null)
                {
                    this.MoveNodesUnder(this.SelectedObjectNodes(), parent);
                }
            }

            protected override void unparentSelectionToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.MoveNodesUnder(this.SelectedObjectNodes(), null);
            }

            protected override void moveCheckedUnderToolStripMenuItem_Click(object sender, EventArgs e)
            {
                TreeNode parent = this.CursorNode(sender);
                if (parent != null)
                {
                    this.MoveNodesUnder(this.CheckedNodes(), parent);
                }
            }

            protected override void unparentCheckedToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.MoveNodesUnder(this.CheckedNodes(), null);
            }

            /// <summary>
            /// Expands the hierarchy down to the selected objects' nodes; opened in the object
            /// groups tree, the menu expands the groups holding them there too.
            /// </summary>
            protected override void RevealObjectSelection()
            {
                ArrayList nodes = this.SelectedObjectNodes();
                if (this.menuTree == this.treeViewGroups)
                {
                    foreach (TreeNode node in AllNodes(this.treeViewGroups.Nodes))
                    {
                        if (node.Tag is CharacterHolder && ((CharacterHolder)node.Tag).Selected)
                        {
                            nodes.Add(node);
                        }
                    }
                }
                foreach (TreeNode node in nodes)
                {
                    node.EnsureVisible();
                }
            }

            /// <summary>
            /// Batch Rename: the selected objects take the name asked for, each made unique among
            /// the scene's objects (a second "Wheel" becomes "Wheel2").
            /// </summary>
            protected override void batchRenameToolStripMenuItem_Click(object sender, EventArgs e)
            {
                ArrayList selected = this.modelDesigner.AllSelectedCharacters;
                if (selected.Count == 0)
                {
                    return;
                }
                GenericNameInputForm form = new GenericNameInputForm("Batch Rename", ((CharacterHolder)selected[0]).name, false, null, this.modelDesigner.graphicWindow, null);
                if (this.modelDesigner.graphicWindow.ShowDialog(form) == DialogResult.OK)
                {
                    foreach (CharacterHolder ch in selected)
                    {
                        this.ChangeObjectName(ch, form.ChosenName);
                    }
                }
                form.Dispose();
            }

            #endregion

            #region object list menu

            /// <summary>The objects picked in the object list.</summary>
            private ArrayList ListSelection()
            {
                ArrayList objects = new ArrayList();
                foreach (ListViewItem item in this.characterListView.SelectedItems)
                {
                    objects.Add(item.Tag);
                }
                return objects;
            }

            protected override void renameToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.btnRename_Click(sender, e);
            }

            protected override void btnRename_Click(object sender, EventArgs e)
            {
                if (this.characterListView.SelectedItems.Count == 1)
                {
                    this.characterListView.LabelEdit = true;
                    this.characterListView.SelectedItems[0].BeginEdit();
                }
            }

            /// <summary>The object takes the typed name as in the trees; its item then shows the name it got.</summary>
            protected override void characterListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
            {
                if (e.Label != null)
                {
                    this.ChangeObjectName((CharacterHolder)this.characterListView.Items[e.Item].Tag, e.Label);
                    e.CancelEdit = true;
                }
            }

            protected override void deleteToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.DeleteCharacters(this.ListSelection());
            }

            protected override void hideUnhideToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.ToggleHideCharacters(this.ListSelection());
            }

            protected override void freezeUnfreezeToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.ToggleFreezeCharacters(this.ListSelection());
                this.btnRefresh_Click(this, EventArgs.Empty);
            }

            #endregion

            #region retopo reference list

            /// <summary>
            /// Lists the retopo reference objects on the Retopo page (objects no longer in the scene
            /// leave the references first) and redraws; the retopo hit test reads the same list.
            /// </summary>
            protected override void RefreshRetopo()
            {
                ArrayList gone = new ArrayList();
                ArrayList all = this.modelDesigner.AllCharacters;
                foreach (CharacterHolder ch in this.retopoReferenceObjects)
                {
                    if (!all.Contains(ch))
                    {
                        gone.Add(ch);
                    }
                }
                if (gone.Count > 0)
                {
                    this.RemoveRetopoRefernceObjects(gone);
                    return;
                }
                this.listViewRetopoRef.BeginUpdate();
                this.listViewRetopoRef.Items.Clear();
                foreach (CharacterHolder ch in this.retopoReferenceObjects)
                {
                    ListViewItem item = new ListViewItem(ch.name);
                    item.Tag = ch;
                    this.listViewRetopoRef.Items.Add(item);
                }
                this.listViewRetopoRef.EndUpdate();
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            protected override void AddFromSceneSelectionRetopo()
            {
                this.AddRetopoRefernceObjects(this.modelDesigner.AllSelectedCharacters);
            }

            protected override void RemoveBySceneSelectionRetopo()
            {
                this.RemoveRetopoRefernceObjects(this.modelDesigner.AllSelectedCharacters);
            }

            /// <summary>Remove: the objects picked in the reference list.</summary>
            protected override void RemoveRetopo()
            {
                ArrayList picked = new ArrayList();
                foreach (ListViewItem item in this.listViewRetopoRef.SelectedItems)
                {
                    picked.Add(item.Tag);
                }
                this.RemoveRetopoRefernceObjects(picked);
            }

            protected override void ClearRetopo()
            {
                this.RemoveRetopoRefernceObjects(new ArrayList(this.retopoReferenceObjects));
            }

            /// <summary>The tree menu's items work on the objects of the node it was opened on.</summary>
            protected override void AddToRetopoReferenceList()
            {
                if (this.menuNode != null)
                {
                    this.AddRetopoRefernceObjects(NodeObjects(this.menuNode));
                }
            }

            protected override void RemoveFromRetopoReferenceList()
            {
                if (this.menuNode != null)
                {
                    this.RemoveRetopoRefernceObjects(NodeObjects(this.menuNode));
                }
            }

            protected override void addToRetopReferenceListToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.AddRetopoRefernceObjects(this.ListSelection());
            }

            protected override void removeFromRetopoReferenceListToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.RemoveRetopoRefernceObjects(this.ListSelection());
            }

            /// <summary>The Retopo page's check box holds the mode; the Options menu item and the toolbar button show it.</summary>
            protected override void SetRetopMode(bool enabled)
            {
                this.modelDesigner.mainForm.mnuRetopoModeEnabled.Checked = enabled;
                this.modelDesigner.mainForm.barCbxRetopoEnabled.Checked = enabled;
            }

            #endregion
        }
    }
}
