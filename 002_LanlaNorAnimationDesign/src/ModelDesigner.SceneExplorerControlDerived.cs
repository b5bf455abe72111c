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

            public SceneExplorerControlDerived(AnimationDesignForm mainForm) : base(mainForm)
            {
                // The checks are the hierarchy's own node selection (the "checked" commands); they
                // mirror the object selection when the preference asks for it.
                this.treeViewHierarchy.CheckBoxes = true;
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
            /// Lists the scene's objects: each keeps its hierarchy node (a new object's node goes to
            /// the top level, the nodes of objects no longer in the scene go), and the object list
            /// is filled anew in its sort order.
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
                foreach (TreeNode node in AllNodes(this.treeViewHierarchy.Nodes))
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
                        this.treeViewHierarchy.Nodes.Add(ch.hierarchyNode);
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

            /// <summary>Picking objects in the list selects them in the scene.</summary>
            protected override void characterListView_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (this.followingScene)
                {
                    return;
                }
                ArrayList picked = new ArrayList();
                foreach (ListViewItem item in this.characterListView.Items)
                {
                    if (item.Selected)
                    {
                        picked.Add(item.Tag);
                    }
                }
                this.modelDesigner.MergeCharacterSelection(picked, SelectionOperator.replace);
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Clicking an object's node in the hierarchy selects the object.</summary>
            protected override void treeView_AfterSelect(TreeView treeView, TreeViewEventArgs e)
            {
                CharacterHolder ch = e.Node != null ? e.Node.Tag as CharacterHolder : null;
                if (treeView == this.treeViewHierarchy && ch != null && e.Action != TreeViewAction.Unknown)
                {
                    this.modelDesigner.MergeCharacterSelection(new ArrayList { ch }, SelectionOperator.replace);
                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
            }
        }
    }
}
