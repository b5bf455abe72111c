/*
 * Keeps a bone tree in step with the bone hierarchy through drag and drop. DragOver colours the
 * node under the cursor. DragDrop checks the drop, asks the host through a delegate and edits the
 * tree only when the delegate returns true. The fields dropNode and dropNodeSave are shared by
 * DragOver, DragDrop and DragLeave, and RestoreDropNodeColor undoes the highlight whenever it
 * moves or the drag ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the bone hierarchy tool: the bone tree, in which a bone is dragged onto
    /// its new parent (or, with Shift, onto a sibling to swap their order). The tree only changes
    /// when the operation's moveHieraryBranch / swapBoneSiblingOrder accept the change.
    /// </summary>
    public class BoneHierarchyCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Both delegates return whether the change was made, and the tree is edited only on true.
        /// Bones are passed by node Text, so the tree's labels serve as the bone names.
        /// </summary>
        public delegate bool MoveHieraryBranch(string boneName, string parentBoneName);
        public delegate bool SwapBoneSiblingOrder(string boneName);
        /// <summary>
        /// When set, this restores a node's colour after its drag highlight; when null, the tree's
        /// own ForeColor is used instead.
        /// </summary>
        public delegate void SetNodeTextColor(TreeNode node);
        public MoveHieraryBranch moveHieraryBranch;
        public SwapBoneSiblingOrder swapBoneSiblingOrder;
        public SetNodeTextColor setNodeTextColor;

        /// <summary>The node under the cursor during a drag, drawn highlighted.</summary>
        public TreeNode dropNode;
        /// <summary>The node that was highlighted before, whose colour is restored.</summary>
        public TreeNode dropNodeSave;

        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.TreeView boneTreeView;
        public System.Windows.Forms.Button btnRename;
        private AnimationDesignForm mainForm;
        private BoneModControl parent;
        private System.ComponentModel.IContainer components = null;

        public BoneHierarchyCtrl(AnimationDesignForm mainForm, BoneModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        private void boneTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.boneTreeView.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void boneTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Only a dragged TreeNode gets the Move effect; any other data shows the no-drop
            // cursor.
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
            // Drag coordinates are in screen space, so PointToClient converts them before the hit
            // test; GetNodeAt returns null over empty space, which clears the highlight.
            TreeNode node = this.boneTreeView.GetNodeAt(this.boneTreeView.PointToClient(new Point(e.X, e.Y)));
            if (node != this.dropNode)
            {
                this.RestoreDropNodeColor();
                this.dropNode = node;
                if (node != null)
                {
                    this.dropNodeSave = node;
                    node.ForeColor = Color.Blue;
                }
            }
        }

        private void boneTreeView_DragDrop(object sender, DragEventArgs e)
        {
            this.RestoreDropNodeColor();
            TreeNode dragged = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode target = this.boneTreeView.GetNodeAt(this.boneTreeView.PointToClient(new Point(e.X, e.Y)));
            this.dropNode = null;
            // Rejects a drop onto the dragged node itself or onto its own subtree. With A > B > C,
            // dragging A onto C finds A on C's parent chain and returns.
            if (dragged == null || target == null || dragged == target || IsAncestor(dragged, target))
            {
                return;
            }
            // Shift swaps only nodes with the same parent (both are roots when Parent is null); a
            // Shift-drop anywhere else falls through to reparenting.
            if ((Control.ModifierKeys & Keys.Shift) != 0 && target.Parent == dragged.Parent)
            {
                // Swapping moves the dragged bone one place on among its siblings.
                if (this.swapBoneSiblingOrder != null && this.swapBoneSiblingOrder(dragged.Text))
                {
                    TreeNodeCollection siblings = dragged.Parent != null ? dragged.Parent.Nodes : this.boneTreeView.Nodes;
                    // The index is read before the removal, so a node that came before the target
                    // lands just past it. For [A,B,C], dropping A onto B gives [B,A,C], and
                    // dropping C onto A gives [C,A,B].
                    int index = siblings.IndexOf(target);
                    siblings.Remove(dragged);
                    siblings.Insert(index, dragged);
                    this.boneTreeView.SelectedNode = dragged;
                }
            }
            else if (this.moveHieraryBranch != null && this.moveHieraryBranch(dragged.Text, target.Text))
            {
                // Remove detaches the node together with its children, so the whole branch moves
                // under the target.
                dragged.Remove();
                target.Nodes.Add(dragged);
                target.Expand();
                this.boneTreeView.SelectedNode = dragged;
            }
        }

        private void boneTreeView_DragLeave(object sender, EventArgs e)
        {
            this.RestoreDropNodeColor();
            this.dropNode = null;
        }

        private void RestoreDropNodeColor()
        {
            if (this.dropNodeSave != null)
            {
                if (this.setNodeTextColor != null)
                {
                    this.setNodeTextColor(this.dropNodeSave);
                }
                else
                {
                    this.dropNodeSave.ForeColor = this.boneTreeView.ForeColor;
                }
                this.dropNodeSave = null;
            }
        }

        /// <summary>
        /// The walk starts at the node's parent, so a node is never its own ancestor; DragDrop
        /// tests dragged == target separately.
        /// </summary>
        private static bool IsAncestor(TreeNode ancestor, TreeNode node)
        {
            for (TreeNode n = node.Parent; n != null; n = n.Parent)
            {
                if (n == ancestor) return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.boneTreeView = new System.Windows.Forms.TreeView();
            this.btnRename = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // boneTreeView
            // 
            this.boneTreeView.AllowDrop = true;
            this.boneTreeView.HideSelection = false;
            this.boneTreeView.LabelEdit = true;
            this.boneTreeView.Location = new System.Drawing.Point(6, 14);
            this.boneTreeView.Name = "boneTreeView";
            this.boneTreeView.Size = new System.Drawing.Size(180, 380);
            this.boneTreeView.TabIndex = 0;
            this.boneTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.boneTreeView_ItemDrag);
            this.boneTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.boneTreeView_DragOver);
            this.boneTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.boneTreeView_DragDrop);
            this.boneTreeView.DragLeave += new System.EventHandler(this.boneTreeView_DragLeave);
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(106, 400);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(80, 22);
            this.btnRename.TabIndex = 1;
            this.btnRename.Text = "Rename";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.boneTreeView);
            this.gbxMain.Controls.Add(this.btnRename);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 430);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BoneHierarchyCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BoneHierarchyCtrl";
            this.Size = new System.Drawing.Size(192, 430);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
