using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            #region object groups

            /// <summary>The group node the menu was opened on in the object groups tree (null: none).</summary>
            private TreeNode MenuGroupNode
            {
                get { return this.menuNode != null && !(this.menuNode.Tag is CharacterHolder) && this.menuNode.TreeView == this.treeViewGroups ? this.menuNode : null; }
            }

            protected override void SelectByGroupReplace()
            {
                if (this.menuNode != null)
                {
                    this.SelectNodeObjects(this.menuNode, SelectionOperator.replace);
                }
            }

            protected override void SelectByGroupInclude()
            {
                if (this.menuNode != null)
                {
                    this.SelectNodeObjects(this.menuNode, SelectionOperator.include);
                }
            }

            protected override void SelectByGroupExclude()
            {
                if (this.menuNode != null)
                {
                    this.SelectNodeObjects(this.menuNode, SelectionOperator.exclude);
                }
            }

            protected override void SelectByGroupToggle()
            {
                if (this.menuNode != null)
                {
                    this.SelectNodeObjects(this.menuNode, SelectionOperator.toggle);
                }
            }

            protected override void CollapseAllGroupNodes()
            {
                if (this.menuTree != null)
                {
                    this.menuTree.CollapseAll();
                }
            }

            protected override void ExpandAllGroupNodes()
            {
                if (this.menuTree != null)
                {
                    this.menuTree.ExpandAll();
                }
            }

            /// <summary>The selected objects not yet in the group get a node in it.</summary>
            protected override void AddSelectionToGroup()
            {
                TreeNode group = this.MenuGroupNode;
                if (group == null)
                {
                    return;
                }
                ArrayList objects = NodeObjects(group);
                foreach (CharacterHolder ch in this.modelDesigner.AllSelectedCharacters)
                {
                    if (!objects.Contains(ch))
                    {
                        ObjectGroupTreeNode node = new ObjectGroupTreeNode(ch.name);
                        node.Tag = ch;
                        group.Nodes.Add(node);
                    }
                }
                group.Expand();
            }

            /// <summary>The nodes of the selected objects leave the group (and the groups within it, unless constrained to one level).</summary>
            protected override void RemoveSelectionFromGroup()
            {
                TreeNode group = this.MenuGroupNode;
                if (group == null)
                {
                    return;
                }
                foreach (TreeNode node in this.cbxOneLevel.Checked ? new ArrayList(group.Nodes) : AllNodes(group.Nodes))
                {
                    if (node.Tag is CharacterHolder && ((CharacterHolder)node.Tag).Selected)
                    {
                        node.Remove();
                    }
                }
            }

            /// <summary>Empty Group Contents: the group stays, with nothing in it.</summary>
            protected override void ClearGroupContents()
            {
                if (this.MenuGroupNode != null)
                {
                    this.MenuGroupNode.Nodes.Clear();
                }
            }

            /// <summary>Delete > Group Only: the group goes, its objects stay in the scene.</summary>
            protected override void DeleteFromGroup_GroupOnly()
            {
                if (this.MenuGroupNode != null)
                {
                    this.MenuGroupNode.Remove();
                }
            }

            /// <summary>Delete > Object Only: the group's objects leave the scene (as Delete does), the group stays.</summary>
            protected override void DeleteFromGroup_ObjectOnly()
            {
                if (this.MenuGroupNode != null)
                {
                    this.modelDesigner.DeleteCharacters(NodeObjects(this.MenuGroupNode));
                }
            }

            protected override void DeleteFromGroup_GroupAndObject()
            {
                TreeNode group = this.MenuGroupNode;
                if (group != null)
                {
                    this.modelDesigner.DeleteCharacters(NodeObjects(group));
                    group.Remove();
                }
            }

            /// <summary>
            /// Group/Object Pivot > Set as Manipulator Position/Orientation: the manipulator takes
            /// the position, the orientation or both of the pivot of the node's group or object.
            /// </summary>
            protected override void SetManipulatorConstraint(bool poistion, bool orientation)
            {
                if (this.menuNode == null)
                {
                    return;
                }
                CharacterHolder ch = this.menuNode.Tag as CharacterHolder;
                Matrix pivot = ch != null ? ch.CharacterObject.ObjectMatrix : ((ObjectGroupTreeNode)this.menuNode).matrix;
                this.modelDesigner.transformManager.AlignToTransform(pivot, poistion, orientation);
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>The group's pivot moves to the center of the world bounding box of its objects; it keeps its orientation.</summary>
            protected override void SetGroupPivotToGroupBoundingBoxCenter()
            {
                ObjectGroupTreeNode group = this.menuNode as ObjectGroupTreeNode;
                if (group == null || group.Tag is CharacterHolder)
                {
                    return;
                }
                ArrayList points = new ArrayList();
                foreach (CharacterHolder ch in NodeObjects(group))
                {
                    points.AddRange(TransformManager.ObjectWorldPoints(ch));
                }
                Vector3 min, max;
                if (TransformManager.GetBounds(points, Matrix.Identity, out min, out max))
                {
                    Vector3 center = (min + max) * 0.5f;
                    Matrix matrix = group.matrix;
                    matrix.M41 = center.X;
                    matrix.M42 = center.Y;
                    matrix.M43 = center.Z;
                    group.matrix = matrix;
                }
            }

            #endregion

            #region saved groups

            /// <summary>
            /// Gives each object the groups of the Object Groups tree it stands in (its groupHolder,
            /// which the scene file keeps): one GeneralGroup per group node, named as the node; and
            /// the texts of the nodes above its hierarchy node (its hierarchyPath, kept likewise).
            /// </summary>
            public void StoreObjectGroups()
            {
                foreach (CharacterHolder ch in this.modelDesigner.AllCharacters)
                {
                    ch.groupHolder = null;
                    ch.hierarchyPath = new ArrayList();
                    for (TreeNode node = ch.hierarchyNode != null ? ch.hierarchyNode.Parent : null; node != null; node = node.Parent)
                    {
                        ch.hierarchyPath.Insert(0, node.Text);
                    }
                }
                foreach (TreeNode group in AllNodes(this.treeViewGroups.Nodes))
                {
                    if (group.Tag is CharacterHolder)
                    {
                        continue;
                    }
                    GeneralGroup generalGroup = new GeneralGroup(group.Text);
                    foreach (TreeNode node in group.Nodes)
                    {
                        CharacterHolder ch = node.Tag as CharacterHolder;
                        if (ch != null)
                        {
                            if (ch.groupHolder == null)
                            {
                                ch.groupHolder = new GeneralGroupHolder();
                            }
                            ch.groupHolder.groups.Add(generalGroup);
                        }
                    }
                }
            }

            /// <summary>
            /// The objects read from a scene file join their groups (by name): a group the tree has
            /// at its top level takes them, else a new one is made. Their hierarchy nodes go under
            /// the nodes their paths name (a group node is made where none has the text; of a merged
            /// file's objects, whose names the scene may hold too, the read object's own node), those with
            /// the shorter paths first, so that an object's node is in its place before its children go under it.
            /// </summary>
            public void ListObjectGroups(ArrayList characters)
            {
                foreach (CharacterHolder ch in characters)
                {
                    if (ch.groupHolder == null)
                    {
                        continue;
                    }
                    foreach (GeneralGroup generalGroup in ch.groupHolder.groups)
                    {
                        TreeNode group = null;
                        foreach (TreeNode node in this.treeViewGroups.Nodes)
                        {
                            if (!(node.Tag is CharacterHolder) && node.Text == generalGroup.name)
                            {
                                group = node;
                                break;
                            }
                        }
                        if (group == null)
                        {
                            group = new ObjectGroupTreeNode(generalGroup.name);
                            this.treeViewGroups.Nodes.Add(group);
                        }
                        ObjectGroupTreeNode objectNode = new ObjectGroupTreeNode(ch.name);
                        objectNode.Tag = ch;
                        group.Nodes.Add(objectNode);
                    }
                }
                foreach (CharacterHolder ch in characters.Cast<CharacterHolder>().Where(c => c.hierarchyPath != null).OrderBy(c => c.hierarchyPath.Count))
                {
                    TreeNode parent = null;
                    foreach (string text in ch.hierarchyPath)
                    {
                        TreeNodeCollection nodes = parent != null ? parent.Nodes : this.treeViewHierarchy.Nodes;
                        parent = nodes.Cast<TreeNode>().Where(node => node.Text == text).OrderBy(node => !characters.Contains(node.Tag)).FirstOrDefault();
                        if (parent == null)
                        {
                            parent = new ObjectGroupTreeNode(text);
                            nodes.Add(parent);
                        }
                    }
                    this.MoveNodesUnder(new ArrayList { ch.hierarchyNode }, parent);
                }
            }

            /// <summary>A new scene has no object groups, and no hierarchy group nodes.</summary>
            public void ClearObjectGroups()
            {
                this.treeViewGroups.Nodes.Clear();
                this.treeViewHierarchy.Nodes.Clear();
            }

            #endregion
        }
    }
}
