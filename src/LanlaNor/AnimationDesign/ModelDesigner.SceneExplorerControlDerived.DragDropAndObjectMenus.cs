using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            #region group page

            /// <summary>Clear Group (the groups page's Clear): the Object Groups tree loses all its groups; the objects stay.</summary>
            protected override void ClearObjectGroupNodes()
            {
                this.treeViewGroups.Nodes.Clear();
            }

            /// <summary>Refresh: the trees and the object list show the scene anew (names, counts, objects gone).</summary>
            protected override void RefershGroupNodes()
            {
                this.btnRefresh_Click(this, EventArgs.Empty);
            }

            /// <summary>Sort By: on each level the group nodes come first (by name), then the object nodes in the object list's order of the column.</summary>
            protected override void SortTreeNodes(TreeView treeView, int index)
            {
                treeView.BeginUpdate();
                SortNodes(treeView.Nodes, new ObjectSortClass(index, true));
                treeView.EndUpdate();
            }

            private static void SortNodes(TreeNodeCollection nodes, ObjectSortClass objectSort)
            {
                List<TreeNode> sorted = new List<TreeNode>();
                foreach (TreeNode node in nodes)
                {
                    sorted.Add(node);
                    SortNodes(node.Nodes, objectSort);
                }
                sorted.Sort(delegate (TreeNode a, TreeNode b)
                {
                    if (a.Tag is CharacterHolder && b.Tag is CharacterHolder)
                    {
                        return objectSort.Compare(a.Tag, b.Tag);
                    }
                    if (a.Tag is CharacterHolder || b.Tag is CharacterHolder)
                    {
                        return a.Tag is CharacterHolder ? 1 : -1;
                    }
                    return string.Compare(a.Text, b.Text);
                });
                nodes.Clear();
                nodes.AddRange(sorted.ToArray());
            }

            #endregion

            #region drag and drop

            private TreeNode dragNode;

            /// <summary>
            /// Pressing the left button on a node and moving off it drags the node; the node is
            /// the one under the pointer before the press.
            /// </summary>
            protected override void treeView_MouseMove(TreeView treeView, MouseEventArgs e)
            {
                TreeNode node = treeView.GetNodeAt(e.X, e.Y);
                if (e.Button == MouseButtons.None)
                {
                    this.dragNode = node;
                }
                else if (e.Button == MouseButtons.Left && this.dragNode != null && node != this.dragNode && !((LanlaNor.MyTreeView)treeView).isEditing)
                {
                    TreeNode dragged = this.dragNode;
                    this.dragNode = null;
                    treeView.DoDragDrop(dragged, DragDropEffects.Move);
                }
            }

            /// <summary>Only a node of the same tree can be dropped.</summary>
            protected override void treeView_DragEnter(TreeView treeView, DragEventArgs e)
            {
                TreeNode node = e.Data.GetData(typeof(ObjectGroupTreeNode)) as TreeNode;
                e.Effect = node != null && node.TreeView == treeView ? DragDropEffects.Move : DragDropEffects.None;
            }

            protected override void treeView_DragOver(TreeView treeView, DragEventArgs e)
            {
                this.treeView_DragEnter(treeView, e);
            }

            /// <summary>
            /// The dropped node goes under the node it is dropped on: in the hierarchy under that
            /// node (on empty space to the top level), in the object groups tree into the group
            /// (an object's node into the group holding the object it is dropped on, unless the
            /// group has that object already).
            /// </summary>
            protected override void treeView_DragDrop(TreeView treeView, DragEventArgs e)
            {
                TreeNode dragged = e.Data.GetData(typeof(ObjectGroupTreeNode)) as TreeNode;
                if (dragged == null || dragged.TreeView != treeView)
                {
                    return;
                }
                TreeNode target = treeView.GetNodeAt(treeView.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                if (treeView == this.treeViewHierarchy)
                {
                    this.MoveNodesUnder(new ArrayList { dragged }, target);
                    return;
                }
                TreeNode group = target != null && target.Tag is CharacterHolder ? target.Parent : target;
                if (group == dragged || group == dragged.Parent || IsUnder(group, dragged) || (group == null && dragged.Tag is CharacterHolder)
                    || (dragged.Tag is CharacterHolder && NodeObjects(group).Contains(dragged.Tag)))
                {
                    return;
                }
                dragged.Remove();
                (group != null ? group.Nodes : treeView.Nodes).Add(dragged);
                if (group != null)
                {
                    group.Expand();
                }
            }

            #endregion

            #region render options of a node

            /// <summary>The objects of the node the menu was opened on (none on empty space).</summary>
            private ArrayList MenuNodeObjects()
            {
                return this.menuNode != null ? NodeObjects(this.menuNode) : new ArrayList();
            }

            /// <summary>Enable/Disable MatCap: as Options' Enable MatCap, on the node's objects (an object without one gets the selected MatCap).</summary>
            protected override void EnableMatCap()
            {
                this.modelDesigner.ToggleEnvMapEnabledOnCharacters(this.MenuNodeObjects());
            }

            protected override void EnableVertexColor()
            {
                foreach (CharacterHolder ch in this.MenuNodeObjects())
                {
                    ch.VertexColorRenderEnabled = !ch.VertexColorRenderEnabled;
                }
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            protected override void ToggleTextureVisible()
            {
                this.modelDesigner.ToggleShowHideTexture(this.MenuNodeObjects());
            }

            /// <summary>The shadow holder flag of the node's mesh objects, as Options' Set/Clear ShadowHolder Flag sets it on the selection.</summary>
            private void SetNodeShadowHolderFlag(bool value)
            {
                foreach (CharacterHolder ch in this.MenuNodeObjects())
                {
                    if (ch.isMeshObject)
                    {
                        ch.isShadowHolder = value;
                        ch.modified = true;
                    }
                }
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            protected override void SetShadowHolderFlag()
            {
                this.SetNodeShadowHolderFlag(true);
            }

            protected override void ClearShadowHolderFlag()
            {
                this.SetNodeShadowHolderFlag(false);
            }

            #endregion

            #region set as

            /// <summary>Set As > Set As Morph Target: the object of the node.</summary>
            protected override void SetAsMorphTarget()
            {
                if (this.menuNode != null && this.menuNode.Tag is CharacterHolder)
                {
                    this.SetAsMorphTarget((CharacterHolder)this.menuNode.Tag);
                }
            }

            /// <summary>Set As > Set As Reference Spline: the node's spline object becomes the profile the chamfer tools read.</summary>
            protected override void SetReferenceSpline()
            {
                CharacterHolder ch = this.menuNode != null ? this.menuNode.Tag as CharacterHolder : null;
                if (ch != null && !ch.isMeshObject)
                {
                    this.referenceSpline = ch;
                }
            }

            #endregion

            #region object list menu

            /// <summary>Duplicate: the objects picked in the list are copied as Edit > Duplicate does.</summary>
            protected override void duplicateToolStripMenuItem1_Click(object sender, EventArgs e)
            {
                ArrayList objects = this.ListSelection();
                if (objects.Count > 0)
                {
                    this.modelDesigner.MergeCharacterSelection(objects, SelectionOperator.replace);
                    this.modelDesigner.Duplicate();
                }
            }

            /// <summary>The draw mode of the picked objects (of the sources of instances).</summary>
            private void SetListDrawMode(bool transparent, bool gray, bool wireFrame)
            {
                this.SetDrawModeOf(this.ListSelection(), transparent, gray, wireFrame);
            }

            /// <summary>The draw mode of the objects, of the sources for instances, as the main menu's render items set it.</summary>
            private void SetDrawModeOf(ArrayList objects, bool transparent, bool gray, bool wireFrame)
            {
                ArrayList targets = new ArrayList();
                foreach (CharacterHolder ch in objects)
                {
                    CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
                    if (ct != null)
                    {
                        targets.Add(ct);
                    }
                }
                this.modelDesigner.SetRenderFlags(targets, transparent, gray, wireFrame);
            }

            protected override void solidToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.SetListDrawMode(false, false, false);
            }

            protected override void solidGrayToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.SetListDrawMode(false, true, false);
            }

            protected override void transparentToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.SetListDrawMode(true, false, false);
            }

            protected override void wireMeshToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.SetListDrawMode(false, false, true);
            }

            protected override void normalEdgesToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.SetEdgeStyle(this.ListSelection(), EdgeStyle.normal);
            }

            protected override void sharpEdgesToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.SetEdgeStyle(this.ListSelection(), EdgeStyle.sharp);
            }

            protected override void smoothEdgesToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.modelDesigner.SetEdgeStyle(this.ListSelection(), EdgeStyle.smooth);
            }

            /// <summary>Set As Morph Target: the one object picked in the list.</summary>
            protected override void setAsMorphTargetToolStripMenuItem1_Click(object sender, EventArgs e)
            {
                if (this.characterListView.SelectedItems.Count == 1)
                {
                    this.SetAsMorphTarget((CharacterHolder)this.characterListView.SelectedItems[0].Tag);
                }
            }

            #endregion

            /// <summary>The Retopo page's Using Vertex Normal For Snap On Transform: the designer's option of that name, which the retopo snapping of a transform reads.</summary>
            protected override void cbxUsingVertexNormalForRetopoSnapOnTransform_CheckedChanged(object sender, EventArgs e)
            {
                this.modelDesigner.UseVertexNormalForRetopSnappingOnTransform = ((CheckBox)sender).Checked;
            }
        }
    }
}
