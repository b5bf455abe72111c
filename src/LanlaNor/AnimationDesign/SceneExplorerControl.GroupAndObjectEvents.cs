using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        /// <summary>The object group node selected in the groups tree (null when none); it carries the group pivot.</summary>
        public ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode SelectedGroupNode
        {
            get { return this.treeViewGroups.SelectedNode as ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode; }
        }

        #region sub-object groups
        // The group pages list the vertex, edge and polygon groups of the objects, so every change
        // of a group or its members rebuilds the group nodes.

        public void OnVertexGroupDeleted(ArrayList groups) { this.RefershGroupNodes(); }
        public void OnVerticesRemovedFromGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnVerticesAddedToGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnNewVertexGroupCreated(GeneralGroup group, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnEdgeGroupDeleted(ArrayList groups) { this.RefershGroupNodes(); }
        public void OnEdgesRemovedFromGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnEdgesAddedToGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnNewEdgeGroupCreated(GeneralGroup group, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnPolygonGroupDeleted(ArrayList groups) { this.RefershGroupNodes(); }
        public void OnPolygonsRemovedFromGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnPolygonsAddedToGroup(ArrayList groups, ArrayList characters) { this.RefershGroupNodes(); }
        public void OnNewPlygonGroupCreated(GeneralGroup group, ArrayList characters) { this.RefershGroupNodes(); }

        /// <summary>The groups of the object changed as a whole (e.g. after a paste).</summary>
        public void AddSubobjectGroups(CharacterHolder ch) { this.RefershGroupNodes(); }

        public void UpdateVertexGroupNameDisplay(GeneralGroup group) { this.UpdateGroupNameDisplay(group); }
        public void UpdateEdgeGroupNameDisplay(GeneralGroup group) { this.UpdateGroupNameDisplay(group); }
        public void UpdatePolygonGroupNameDisplay(GeneralGroup group) { this.UpdateGroupNameDisplay(group); }

        // Shows the group's current name on its nodes (the nodes carry the group as Tag).
        private void UpdateGroupNameDisplay(GeneralGroup group)
        {
            foreach (TreeNode node in AllNodes(this.treeViewGroups.Nodes))
            {
                if (node.Tag == group)
                {
                    node.Text = group.name;
                }
            }
        }
        #endregion

        #region objects
        public void OnCharacterVisibleChanged()
        {
            this.btnRefresh_Click(this, EventArgs.Empty);
        }

        /// <summary>Marks the object's node in the hierarchy as the selected one.</summary>
        public void OnCharacterSelected(CharacterHolder ch)
        {
            if (ch != null && ch.hierarchyNode != null && ch.hierarchyNode.TreeView == this.treeViewHierarchy
                && this.graphicWindow.modelDesigner.SynchronizeObjectHierarchyNodeSelection)
            {
                ch.hierarchyNode.EnsureVisible();
            }
        }

        /// <summary>Renames the nodes and list items that show the object's old name.</summary>
        public void OnObjectRenamed(string oldName, string newName)
        {
            foreach (TreeNode node in AllNodes(this.treeViewHierarchy.Nodes))
            {
                if (node.Text == oldName)
                    node.Text = newName;
            }
            foreach (TreeNode node in AllNodes(this.treeViewGroups.Nodes))
            {
                if (node.Text == oldName)
                    node.Text = newName;
            }
            foreach (ListViewItem item in this.characterListView.Items)
            {
                if (item.Text == oldName)
                    item.Text = newName;
            }
        }

        /// <summary>When the synchronization is turned on, the hierarchy checks mirror the object selection.</summary>
        public void OnSynchronizeObjectHierarchyNodeSelectionChanged()
        {
            if (!this.graphicWindow.modelDesigner.SynchronizeObjectHierarchyNodeSelection)
                return;
            foreach (CharacterHolder ch in this.graphicWindow.modelDesigner.AllCharacters)
            {
                if (ch.hierarchyNode != null && ch.hierarchyNode.Checked != ch.Selected)
                    ch.hierarchyNode.Checked = ch.Selected;
            }
        }

        /// <summary>Unchecks and deselects the group nodes (nodes of no object) of the hierarchy.</summary>
        public void UnselectAllHierarchyGroups()
        {
            ArrayList objectNodes = new ArrayList();
            foreach (CharacterHolder ch in this.graphicWindow.modelDesigner.AllCharacters)
            {
                if (ch.hierarchyNode != null)
                    objectNodes.Add(ch.hierarchyNode);
            }
            foreach (TreeNode node in AllNodes(this.treeViewHierarchy.Nodes))
            {
                if (objectNodes.Contains(node))
                    continue;
                if (node.Checked)
                    node.Checked = false;
                if (this.treeViewHierarchy.SelectedNode == node)
                    this.treeViewHierarchy.SelectedNode = null;
            }
        }

        /// <summary>
        /// Applies the selection operator to the object and every object below it in the hierarchy.
        /// </summary>
        public void SelectWithinHierarchy(CharacterHolder ch, ModelDesigner.SelectionOperator selOp)
        {
            ArrayList all = this.graphicWindow.modelDesigner.AllCharacters;
            ArrayList withinHierarchy = CharactersWithinHierarchy(ch);
            foreach (CharacterHolder other in all)
            {
                bool within = withinHierarchy.Contains(other);
                switch (selOp)
                {
                    case ModelDesigner.SelectionOperator.replace:
                        other.Selected = within;
                        break;
                    case ModelDesigner.SelectionOperator.include:
                        if (within) other.Selected = true;
                        break;
                    case ModelDesigner.SelectionOperator.exclude:
                        if (within) other.Selected = false;
                        break;
                    case ModelDesigner.SelectionOperator.toggle:
                        if (within) other.Selected = !other.Selected;
                        break;
                }
            }
        }

        /// <summary>The object and every object below it in the hierarchy.</summary>
        public ArrayList CharactersWithinHierarchy(CharacterHolder ch)
        {
            ArrayList within = new ArrayList();
            foreach (CharacterHolder other in this.graphicWindow.modelDesigner.AllCharacters)
            {
                if (other == ch || (ch.hierarchyNode != null && IsUnder(other.hierarchyNode, ch.hierarchyNode)))
                    within.Add(other);
            }
            return within;
        }

        /// <summary>Keeps the object as the one to paste (replacing a library character copied before).</summary>
        public void Copy(CharacterHolder ch)
        {
            ModelExplorerForm.copiedObjectHashcode = new ReferenceInt(ch.GetHashCode());
            ModelExplorerForm.copiedCharacterID = null;
        }

        /// <summary>The object the morph tools take their target shape from (null: none).</summary>
        public CharacterHolder morphTarget;

        public void AddToRetopoReferenceList(CharacterHolder ch)
        {
            this.AddRetopoRefernceObjects(new ArrayList { ch });
        }

        public void RemoveFromRetopoReferenceList(CharacterHolder ch)
        {
            this.RemoveRetopoRefernceObjects(new ArrayList { ch });
        }

        /// <summary>Makes the object the morph target and names it on the groups page.</summary>
        public void SetAsMorphTarget(CharacterHolder ch)
        {
            this.morphTarget = ch;
            this.lblMorphTarget.Text = "Morph Target: " + (ch != null ? ch.name : string.Empty);
            this.lblMorphTarget.Visible = ch != null;
        }

        // The menu commands of the designer do what the hierarchy's context menu does.
        public void BatchRename() { this.batchRenameToolStripMenuItem_Click(this, EventArgs.Empty); }
        public void SetHierarchyFromSceneSelection() { this.moveSelectionUnderToolStripMenuItem_Click(this, EventArgs.Empty); }
        public void UnparentFromSceneSelection() { this.unparentSelectionToolStripMenuItem_Click(this, EventArgs.Empty); }
        public void RevealSelectionInHierarchy() { this.RevealObjectSelection(); }
        #endregion

        protected static bool IsUnder(TreeNode node, TreeNode ancestor)
        {
            for (TreeNode n = node != null ? node.Parent : null; n != null; n = n.Parent)
            {
                if (n == ancestor)
                    return true;
            }
            return false;
        }

        protected static ArrayList AllNodes(TreeNodeCollection nodes)
        {
            ArrayList result = new ArrayList();
            foreach (TreeNode node in nodes)
            {
                result.Add(node);
                result.AddRange(AllNodes(node.Nodes));
            }
            return result;
        }
    }
}
