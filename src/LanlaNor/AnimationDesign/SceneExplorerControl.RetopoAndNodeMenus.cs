/*
 * Connects the scene explorer's controls to editing actions. Retopology inputs are copied into
 * static Character settings, and the views are redrawn where needed. Each context-menu mode shows
 * one list of node menu items and hides the other five. Events from the group tree, hierarchy
 * tree, character list and group list are sent to shared handlers and then to protected virtual
 * hooks that are empty here, so a subclass supplies the actual work. State shared across calls
 * includes double-click flags, last-click times, cursor-in-tree flags, list sort settings and
 * renamedGroupNodes. A tree rename starts in RenameGroupNode or RenameHierarchyNode and ends in
 * treeView_AfterLabelEdit.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;
using Font = System.Drawing.Font;

namespace LanlaNor.AnimationDesign
{
	public partial class SceneExplorerControl : System.Windows.Forms.UserControl
	{
		#region Vars

		#region 2017-7-2

		/// <summary>
		/// Hover highlight shared by label controls: lime text on black while the pointer is over
		/// the control.
		/// </summary>
		private void lblCtrl_MouseEnter(object sender, EventArgs e)
		{
			((Control)sender).ForeColor = Color.Lime;
			((Control)sender).BackColor = Color.Black;
		}

		/// <summary>
		/// Restores the colours by copying the parent's ForeColor and BackColor rather than earlier
		/// saved values, so after a hover the control shows its parent's colours.
		/// </summary>
		private void lblCtrl_MouseLeave(object sender, EventArgs e)
		{
			((Control)sender).ForeColor = ((Control)sender).Parent.ForeColor;
			((Control)sender).BackColor = ((Control)sender).Parent.BackColor;
		}

		#endregion

		private void OnRetopoZOffsetChanged()
		{
			// The Z offset is stored in a static on Character, so it applies to every character,
			// not only the selected one.
			Character.RetopoZOffset = this.nudCtrlPairRetopoZOffset.GetValue();

			// The views are redrawn only when a graphic window is attached; the offset is still
			// stored when there is none.
			if (this.graphicWindow != null)
			{
				this.graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Copies the control's value into the static setting without redrawing; the new value
		/// shows on the next redraw.
		/// </summary>
		private void OnParamValueChanged2(object sender)
		{
			Character.RetopoOffset = this.nTxtPairRetopoOffset.Value;
		}

		/// <summary>
		/// Like OnParamValueChanged2, this stores the patch subdivision size with no redraw.
		/// </summary>
		private void OnParamValueChanged3(object sender)
		{
			Character.RetopoPatchSubSize = this.nTxtPairPatchSubSize.Value;
		}

		/// <summary>
		/// Sets the control and the static setting together. A C# chained assignment yields the
		/// assigned value, so Character.RetopoPatchSubSize receives val itself, not a value read
		/// back from the control. For example, if the control clamped 0.5 to 1, the static would
		/// still hold 0.5.
		/// </summary>
		public void SetPatchSubSize(float val)
		{
			Character.RetopoPatchSubSize = this.nTxtPairPatchSubSize.Value = val;
		}

		/// <summary>
		/// Disabling the panel also disables every control inside it, as WinForms propagates
		/// Enabled to child controls.
		/// </summary>
		public void SetPatchUIEnabled(bool enable)
		{
			this.panel3.Enabled = enable;
		}

		private void OnRetopoOffsetValuechanged(object sender)
		{
			// The debug offset is stored first so that the redraw below uses the new value.
			Character.RetopoDebugOffset = this.nTxtPairRetopoDebugOffset.Value;
			// This redraw has no null check, unlike OnRetopoZOffsetChanged, so it relies on
			// graphicWindow being set.
			this.graphicWindow.UpdateAllViews();
		}

		#region 2017-12-8

		/// <summary>
		/// Hide all menus except EmptyNode menus.
		/// </summary>
		protected void ShowEmptyNodeMenus()
		{
			// Empty, group, character and hierarchy menus label Replace as a double left click;
			// only ShowSubobjectNodeMenus sets the single-click label.
			MnuSelectReplace.Text = "Replace    (double LMB)";

			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = false;
			}

			// The list to show is processed last in each Show method. An item that is in both a
			// hidden list and the shown list therefore ends up visible.
			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = true;
			}
		}

		/// <summary>
		/// Hide all menu except HierarchyGroupNode menus.
		/// </summary>
		protected void ShowHierarchyGroupNodeMenus()
		{
			MnuSelectReplace.Text = "Replace    (double LMB)";

			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = false;
			}

			// Shown last so that any item shared with one of the hidden lists stays visible.
			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = true;
			}
		}

		/// <summary>
		/// Hide all menu except HierarchyCharacterNode menus.
		/// </summary>
		protected void ShowHierarchyCharacterNodeMenus()
		{
			MnuSelectReplace.Text = "Replace    (double LMB)";

			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = false;
			}

			// Shown last, so items shared with the hierarchy-group list or the others remain
			// visible in this mode.
			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = true;
			}
		}

		/// <summary>
		/// Hide all menu except GroupNode menus.
		/// </summary>
		protected void ShowGroupNodeMenus()
		{
			MnuSelectReplace.Text = "Replace    (double LMB)";

			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = false;
			}

			// Group node items are made visible after the five other lists are hidden.
			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = true;
			}
		}

		/// <summary>
		/// Hide all menu except CharacterNode menus.
		/// </summary>
		protected void ShowObjectNodeMenus()
		{
			MnuSelectReplace.Text = "Replace    (double LMB)";

			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = false;
			}

			// The list shown is characterNodeMnus, although the method name refers to object
			// nodes.
			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = true;
			}
		}

		/// <summary>
		/// Hide all menu except SubobjectNode menus.
		/// </summary>
		protected void ShowSubobjectNodeMenus()
		{
			// In subobject mode Replace is labelled as a single left click, unlike the other five
			// modes.
			MnuSelectReplace.Text = "Replace    (LMB)";

			foreach (ToolStripItem itm in this.hierarchyGroupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.hierarchyCharacterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.emptyNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.groupNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.characterNodeMnus)
			{
				itm.Visible = false;
			}

			foreach (ToolStripItem itm in this.subobjectNodeMnus)
			{
				// Subobject items are made visible last, after the other five lists are hidden.
				itm.Visible = true;
			}
		}

		#endregion

		#endregion

		#region GUI

		/// <summary>
		/// These list and button handlers are empty virtual methods; they do nothing unless a
		/// subclass overrides them.
		/// </summary>
		protected virtual void characterListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		protected virtual void characterListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
		}

		protected virtual void btnRename_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void btnUnhide_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void btnRefresh_Click(object sender, System.EventArgs e)
		{
		}

		#region Group

		/// <summary>
		/// Each private handler in this region passes the click to a protected virtual method of
		/// the same purpose. The event arguments are dropped, so the hooks can also be called
		/// directly.
		/// </summary>
		private void cbxMakeGroup_Click(object sender, System.EventArgs e)
		{
			this.CreateNewGroup();
		}

		protected virtual void CreateNewGroup()
		{
		}

		private void cbxRename_Click(object sender, System.EventArgs e)
		{
			this.RenameGroup();
		}

		protected virtual void RenameGroup()
		{
		}

		private void groupListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			this.AfterGroupListItemLabelEdit(e);
		}

		protected virtual void AfterGroupListItemLabelEdit(System.Windows.Forms.LabelEditEventArgs e)
		{
		}

		private void cbxSelectByGroup_Click(object sender, System.EventArgs e)
		{
			this.SelectByGroup();
		}

		protected virtual void SelectByGroup()
		{
		}

		private void cbxCuplicate_Click(object sender, System.EventArgs e)
		{
			this.DuplicateByGroup();
		}

		protected virtual void DuplicateByGroup()
		{
		}

		private void cbxAddToGroup_Click(object sender, System.EventArgs e)
		{
			this.AddToGroup();
		}

		protected virtual void AddToGroup()
		{
		}

		private void cbxRemovGroup_Click(object sender, System.EventArgs e)
		{
			this.RemoveFromGroup();
		}

		protected virtual void RemoveFromGroup()
		{
		}

		private void cbxDeleteGroup_Click(object sender, System.EventArgs e)
		{
			this.DeleteGroup();
		}

		protected virtual void DeleteGroup()
		{
		}

		private void groupListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// GetItemAt returns null when the press is on empty space; such presses are ignored
			// and do not update the click time.
			System.Windows.Forms.ListViewItem i = groupListView.GetItemAt(e.X, e.Y);

			if (i != null)
			{
				// Time for double-click detection comes from the DirectX timer, not from the
				// WinForms double-click event.
				float time = global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

				// A second press within 0.3 timer units on an item that is already selected counts
				// as a double click. For example, presses at 5.00 and 5.20 differ by 0.20, so
				// SelectByGroup runs; presses at 5.00 and 5.40 do not.
				if (time - lastClickTimeGroup < 0.3f && i.Selected)
				{
					SelectByGroup();
				}

				// Updated on every press on an item, so a third fast press is measured against the
				// second press.
				lastClickTimeGroup = time;
			}
		}
		#endregion

		#region Character

		private void characterListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Same timing rule as the group list, with its own lastClickTime, so clicks on the two
			// lists do not combine into one double click.
			System.Windows.Forms.ListViewItem i = characterListView.GetItemAt(e.X, e.Y);

			if (i != null)
			{
				float time = global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

				if (time - lastClickTime < 0.3f && i.Selected)
				{
					// A double click on a selected character starts a rename by calling the button
					// handler with null arguments.
					btnRename_Click(null, null);
				}

				lastClickTime = time;
			}
		}

		protected virtual void characterListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A middle-button press toggles hidden state through the hide/unhide menu handler.
			if (e.Button == System.Windows.Forms.MouseButtons.Middle)
			{
				hideUnhideToolStripMenuItem_Click(null, null);
			}
		}

		protected virtual void SortGroupNodes(System.Windows.Forms.TreeNode node)
		{
		}

		#endregion

		#region TreeViewGroups

		private void cbxRenameGroup_Click(object sender, System.EventArgs e)
		{
		}

		protected void RenameGroupNode()
		{
			// Root nodes have no Parent and cannot be renamed; the same rule applies to the
			// hierarchy tree below.
			if (this.treeViewGroups.SelectedNode != null
				&& treeViewGroups.SelectedNode.Parent != null)
			{
				// LabelEdit is enabled only for this edit. treeView_AfterLabelEdit turns it off
				// again, so other clicks cannot start an edit.
				this.treeViewGroups.LabelEdit = true;
				this.treeViewGroups.SelectedNode.BeginEdit();
			}
		}

		/// <summary>
		/// Rename hierarchy node
		/// </summary>
		protected void RenameHierarchyNode()
		{
			if (this.treeViewHierarchy.SelectedNode != null 
				&& treeViewHierarchy.SelectedNode.Parent != null)
			{
				this.treeViewHierarchy.LabelEdit = true;
				this.treeViewHierarchy.SelectedNode.BeginEdit();
			}

		}

		private void cbxNewGroup_Click(object sender, System.EventArgs e)
		{
			this.CreateNewTopGroupFromSelectedObjects();
		}

		protected virtual void CreateNewTopGroupFromSelectedObjects()
		{
		}

		private void cbxClearGroups_Click(object sender, System.EventArgs e)
		{
			this.ClearObjectGroupNodes();
		}

		protected virtual void ClearObjectGroupNodes()
		{
		}

		private void cbxRefreshGroup_Click(object sender, System.EventArgs e)
		{
			this.RefershGroupNodes();
		}

		protected virtual void RefershGroupNodes()
		{
		}

		/// <summary>
		/// Both tree views share a single rename handler, which receives the tree that raised the
		/// event.
		/// </summary>
		private void treeViewGroups_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			this.treeView_AfterLabelEdit(this.treeViewGroups, e);
		}

		private void treeViewHierarchy_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Hierarchy renames go through the same validation as group renames.
			this.treeView_AfterLabelEdit(this.treeViewHierarchy, e);
		}

		void treeView_AfterLabelEdit(System.Windows.Forms.TreeView treeView, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Label editing is switched on only for the edit Rename starts.
			treeView.LabelEdit = false;
			// WinForms passes a null Label when an edit is cancelled or left unchanged. In that
			// case nothing is validated and renamedGroupNodes is not touched.
			if (e.Label != null && e.Node != null)
			{
				#region affected nodes

				// Filled by the AfterLabelEdit override with any further nodes the rename affects.
				System.Collections.ArrayList affectedNodes = new System.Collections.ArrayList();
				#endregion

				// Blank names are rejected, and the node keeps its old text.
				if (string.IsNullOrWhiteSpace(e.Label))
				{
					e.CancelEdit = true;
				}
				else if (e.Node.Text != null && e.Node.Text.Trim() == e.Label.Trim())
				{
					e.CancelEdit = true;
				}
				else if (!this.AfterLabelEdit(treeView, e.Node, e.Label.Trim(), affectedNodes))
				{
					e.CancelEdit = true;
				}
				// The edited node is added and renamedGroupNodes is replaced even when the edit
				// was cancelled above.
				affectedNodes.Add(e.Node);
				this.renamedGroupNodes = affectedNodes;
			}

		}

		/// <summary>
		/// Override this to apply a rename. Return true to keep the new label, and add any other
		/// affected nodes to affectedNodes.
		/// </summary>
		protected virtual bool AfterLabelEdit(System.Windows.Forms.TreeView treeView, System.Windows.Forms.TreeNode node, string newText, System.Collections.ArrayList affectedNodes)
		{
			return false;
		}

		private void treeViewGroups_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Set on every press, before the shared handler runs, so the handler can assume the
			// cursor is in this tree.
			this.cursorInTreeView = true;

			#region double click

			// The double-click flag is set from e.Clicks before delegating, so treeView_MouseDown
			// can read it for this same press.
			if (e.Clicks > 1)
			{
				this.blnDoubleClick = true;
			}
			else
			{
				this.blnDoubleClick = false;
			}
			#endregion


			// The group tree passes itself to the shared virtual handler, and the hierarchy tree
			// does the same.
			this.treeView_MouseDown(this.treeViewGroups, e);
		}

		protected virtual void treeView_MouseDown(System.Windows.Forms.TreeView treeView, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void treeViewGroups_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region focus

			// focus the tree view whether or not there's focus on
			if (!this.treeViewGroups.Focused && graphicWindow.baseForm.FormActivated && !this.treeViewGroups.isEditing)
			{
				this.treeViewGroups.Focus();//把焦点放在这个控件上
			}
			// The flag is set only when the tree actually has focus; a failed Focus call leaves it
			// as it was.
			if (this.treeViewGroups.Focused)
			{
				this.cursorInTreeView = true;
			}
			#endregion

			this.treeView_MouseMove(this.treeViewGroups, e);
		}

		protected virtual void treeView_MouseMove(System.Windows.Forms.TreeView treeView, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void treeViewGroups_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.treeView_MouseUp(this.treeViewGroups, e);
		}

		protected virtual void treeView_MouseUp(System.Windows.Forms.TreeView treeView, System.Windows.Forms.MouseEventArgs e)
		{
		}

		#endregion

		#region TreeViewHierarchy

		/// <summary>
		/// Uses flags separate from the group tree, so the two trees track the cursor and double
		/// clicks independently.
		/// </summary>
		private void treeViewHierarchy_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.cursorInTreeViewHierarchy = true;

			#region doubleclick

			if (e.Clicks > 1)
			{
				this.blnDoubleClickHierarchy = true;
			}
			else
			{
				this.blnDoubleClickHierarchy = false;
			}
			#endregion

			this.treeView_MouseDown(this.treeViewHierarchy, e);
		}

		private void treeViewHierarchy_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			#region focus

			// focus the tree view whether or not there's focus on
			if (!this.treeViewHierarchy.Focused && graphicWindow.baseForm.FormActivated && !this.treeViewHierarchy.isEditing)
			{
				this.treeViewHierarchy.Focus();
			}

			if (this.treeViewHierarchy.Focused)
			{
				this.cursorInTreeViewHierarchy = true;
			}
			#endregion

			this.treeView_MouseMove(this.treeViewHierarchy, e);
		}

		private void treeViewHierarchy_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.treeView_MouseUp(this.treeViewHierarchy, e);
		}

		#endregion

		#region TreeView

		/// <summary>
		/// Drag events from both trees reach the same three virtual hooks, with the source tree
		/// passed as the first argument.
		/// </summary>
		private void treeViewGroups_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragEnter(this.treeViewGroups, e);
		}

		protected virtual void treeView_DragEnter(System.Windows.Forms.TreeView treeView, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void treeViewGroups_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragOver(this.treeViewGroups, e);
		}

		protected virtual void treeView_DragOver(System.Windows.Forms.TreeView treeView, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void treeViewGroups_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragDrop(this.treeViewGroups, e);
		}

		protected virtual void treeView_DragDrop(System.Windows.Forms.TreeView treeView, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void treeViewHierarchy_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragEnter(this.treeViewHierarchy, e);
		}

		private void treeViewHierarchy_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragOver(this.treeViewHierarchy, e);
		}

		private void treeViewHierarchy_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.treeView_DragDrop(this.treeViewHierarchy, e);
		}
		#endregion

		#region Configure SmartMenu

		#region GroupNode

		/// <summary>
		/// Group node context-menu items in this region each forward to a virtual hook that is
		/// empty here.
		/// </summary>
		private void mnuNewGroup_Click(object sender, System.EventArgs e)
		{
			CreateNewGroupNode();
		}

		protected virtual void CreateNewGroupNode()
		{
		}

		protected virtual void mnuRename_Click(object sender, System.EventArgs e)
		{
		}

		private void MnuSelectReplace_Click(object sender, System.EventArgs e)
		{
			SelectByGroupReplace();
		}

		protected virtual void SelectByGroupReplace()
		{
		}

		private void mnuSelectInclude_Click(object sender, System.EventArgs e)
		{
			SelectByGroupInclude();
		}

		protected virtual void SelectByGroupInclude()
		{
		}

		private void mnuSelectExclude_Click(object sender, System.EventArgs e)
		{
			SelectByGroupExclude();
		}

		protected virtual void SelectByGroupExclude()
		{
		}

		private void mnuSelectionToggle_Click(object sender, System.EventArgs e)
		{
			SelectByGroupToggle();
		}

		protected virtual void SelectByGroupToggle()
		{
		}

		private void mnuHideUnhide_Click(object sender, System.EventArgs e)
		{
			HideUnhideByGroup();
		}

		protected virtual void HideUnhideByGroup()
		{
		}

		private void mnuFreezeUnfreeze_Click(object sender, System.EventArgs e)
		{
			FreezeUnfreezeByGroup();
		}

		protected virtual void FreezeUnfreezeByGroup()
		{
		}

		private void collapseAllNodesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			CollapseAllGroupNodes();
		}

		protected virtual void CollapseAllGroupNodes()
		{
		}

		private void mnuExpandAllNodes_Click(object sender, System.EventArgs e)
		{
			ExpandAllGroupNodes();
		}

		protected virtual void ExpandAllGroupNodes()
		{
		}

		private void mnuDuplicateNormally_Click(object sender, System.EventArgs e)
		{
			DuplicateNormally();
		}

		protected virtual void DuplicateNormally()
		{
		}

		private void mnuDuplicateOutInstancesOnly_Click(object sender, System.EventArgs e)
		{
			DuplicateOutInstancesOnly();
		}

		protected virtual void DuplicateOutInstancesOnly()
		{

		}

		private void mnuDuplicateWithoutCreateNewObject_Click(object sender, System.EventArgs e)
		{
			DuplicateWithoutCreateNewObjects();
		}

		protected virtual void DuplicateWithoutCreateNewObjects()
		{
		}

		protected virtual void SetCageRenderOption(bool showSubdCage)
		{
		}

		/// <summary>
		/// Both cage items use one hook, with the flag choosing show (true) or hide (false).
		/// </summary>
		private void showSubdivisionCageToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SetCageRenderOption(true);
		}

		private void hideSubdivisionCageToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SetCageRenderOption(false);
		}

		/// <summary>
		/// Each render-style item has its own hook rather than sharing one with a mode argument.
		/// </summary>
		private void mnuSolid_Click(object sender, System.EventArgs e)
		{
			RenderInSolid();

		}

		protected virtual void RenderInSolid()
		{
		}

		private void mnuSolidGray_Click(object sender, System.EventArgs e)
		{
			RenderInSolidGray();

		}

		protected virtual void RenderInSolidGray()
		{
		}

		private void mnuTransparent_Click(object sender, System.EventArgs e)
		{
			RenderInTransparent();
		}

		protected virtual void RenderInTransparent()
		{
		}

		private void mnuWireMesh_Click(object sender, System.EventArgs e)
		{
			RenderInWireMesh();
		}

		protected virtual void RenderInWireMesh()
		{
		}

		private void mnuRenderInSharpEdges_Click(object sender, System.EventArgs e)
		{
			RenderInSharpEdges();
		}

		protected virtual void RenderInSharpEdges()
		{
		}

		private void mnuRenderInNormalEdges_Click(object sender, System.EventArgs e)
		{
			RenderInNormalEdges();
		}

		protected virtual void RenderInNormalEdges()
		{
		}

		private void mnuRenderInSoftlEdges_Click(object sender, System.EventArgs e)
		{
			RenderInSoftEdges();
		}

		protected virtual void RenderInSoftEdges()
		{
		}


		private void mnuAddToRetopoReferenceList_Click(object sender, System.EventArgs e)
		{
			AddToRetopoReferenceList();
		}

		protected virtual void AddToRetopoReferenceList()
		{
		}

		private void mnuRemoveFromRetopoReferenceList_Click(object sender, System.EventArgs e)
		{
			RemoveFromRetopoReferenceList();
		}

		protected virtual void RemoveFromRetopoReferenceList()
		{
		}

		private void mnuAddToGroup_Click(object sender, System.EventArgs e)
		{
			AddSelectionToGroup();
		}

		protected virtual void AddSelectionToGroup()
		{
		}

		private void mnuRemoveFromGroup_Click(object sender, System.EventArgs e)
		{
			RemoveSelectionFromGroup();
		}

		protected virtual void RemoveSelectionFromGroup()
		{
		}

		private void mnuClearGroupContents_Click(object sender, System.EventArgs e)
		{
			ClearGroupContents();
		}

		protected virtual void ClearGroupContents()
		{
		}

		private void mnuDeleteGroupOnly_Click(object sender, System.EventArgs e)
		{
			DeleteFromGroup_GroupOnly();
		}

		protected virtual void DeleteFromGroup_GroupOnly()
		{
		}

		private void mnuDeleteObjectOnly_Click(object sender, System.EventArgs e)
		{
			DeleteFromGroup_ObjectOnly();
		}

		protected virtual void DeleteFromGroup_ObjectOnly()
		{
		}

		private void mnuDeleteGroupAndObject_Click(object sender, System.EventArgs e)
		{
			DeleteFromGroup_GroupAndObject();
		}

		protected virtual void DeleteFromGroup_GroupAndObject()
		{
		}

		/// <summary>
		/// The three manipulator items map to one hook: position only (true, false), orientation
		/// only (false, true) or both (true, true).
		/// </summary>
		private void mnuSetAsManipulatorPosition_Click(object sender, System.EventArgs e)
		{
			SetManipulatorConstraint(true, false);
		}

		private void mnuSetAsManipulatorOrientation_Click(object sender, System.EventArgs e)
		{
			SetManipulatorConstraint(false, true);
		}

		private void mnuSetAsBothPositionAndOrientation_Click(object sender, System.EventArgs e)
		{
			SetManipulatorConstraint(true, true);
		}

		protected virtual void SetManipulatorConstraint(bool poistion, bool orientation)
		{
		}

		private void mnuAlignGroupPivotToBoundingBoxCenter_Click(object sender, System.EventArgs e)
		{
			SetGroupPivotToGroupBoundingBoxCenter();
		}

		protected virtual void SetGroupPivotToGroupBoundingBoxCenter()
		{
		}

		#endregion

		#region HierarchyGroupReference

		/// <summary>
		/// Hierarchy group-reference item: removes the object from its group through the
		/// character-node hook.
		/// </summary>
		private void mnuRemoveObjFromGroup_Click(object sender, System.EventArgs e)
		{
			DeleteFromCharacterNode_RemoveFromGroupOnly();
		}

		protected virtual void DeleteFromCharacterNode_RemoveFromGroupOnly()
		{
		}

		#endregion

		#region HierarchyCharacterReference

		private void deleteObjectToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DeleteFromCharacterNode_DeleteCharacter();
		}

		protected virtual void DeleteFromCharacterNode_DeleteCharacter()
		{
		}

		/// <summary>
		/// Guide-line items each call their own hook: hide, unhide or delete.
		/// </summary>
		private void mnuHideGuidLines_Click(object sender, System.EventArgs e)
		{
			HideGuidLines();
		}

		protected virtual void HideGuidLines()
		{
		}

		private void mnuUnhideGuidLines_Click(object sender, System.EventArgs e)
		{
			UnhideGuidLines();
		}

		protected virtual void UnhideGuidLines()
		{
		}

		private void mnuDeleteGuidLines_Click(object sender, System.EventArgs e)
		{
			DeleteGuidLines();
		}

		protected virtual void DeleteGuidLines()
		{
		}

		#endregion

		#endregion

		#region Patch

		/// <summary>
		/// Retopology patch buttons forward to virtual hooks that are empty here.
		/// </summary>
		private void btnAddFromSceneSelectionRetopo_Click(object sender, EventArgs e)
		{
			AddFromSceneSelectionRetopo();
		}

		protected virtual void AddFromSceneSelectionRetopo()
		{
		}

		private void btnRemoveBySceneSelectionRetopo_Click(object sender, EventArgs e)
		{
			RemoveBySceneSelectionRetopo();
		}

		protected virtual void RemoveBySceneSelectionRetopo()
		{
		}

		private void btnRemoveRetopo_Click(object sender, EventArgs e)
		{
			RemoveRetopo();
		}

		protected virtual void RemoveRetopo()
		{
		}

		private void btnClearRetopo_Click(object sender, EventArgs e)
		{
			ClearRetopo();
		}

		protected virtual void ClearRetopo()
		{
		}

		private void btnRefreshRetopo_Click(object sender, EventArgs e)
		{
			RefreshRetopo();
		}

		protected virtual void RefreshRetopo()
		{
		}
		#endregion

		private void cbxRetopoModeEnabled_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox state is passed on every change, so both enabling and disabling reach
			// SetRetopMode.
			SetRetopMode(cbxRetopoModeEnabled.Checked);
		}

		protected virtual void SetRetopMode(bool enabled)
		{
		}

		private void characterListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Visible columns are mapped to sort modes: 0→0, 2→1, 3→2, 4→3, 7→4. Any other column
			// keeps -1 and is ignored.
			int sortMode = -1;
			if (e.Column == 0)
			{
				sortMode = 0;
			}
			else if (e.Column == 2)
			{
				sortMode = 1;
			}
			else if (e.Column == 3)
			{
				sortMode = 2;
			}
			else if (e.Column == 4)
			{
				sortMode = 3;
			}
			else if (e.Column == 7)
			{
				sortMode = 4;
			}

			if (sortMode != -1)
			{
				// Clicking the current sort column again flips the order. Clicking a new column
				// switches to it and resets the order flag to true. For example, clicking column 3
				// twice gives type 2 with true, then type 2 with false.
				if (sortMode == this.ObjectListSortType)
				{
					this.ObjectListSortAccent = !this.ObjectListSortAccent;
				}
				else
				{
					this.ObjectListSortType = sortMode;
					this.ObjectListSortAccent = true;
				}

				// The sort settings are only stored here; the list is reordered through the
				// refresh hook, called with null arguments.
				this.btnRefresh_Click(null, null);
			}
		}

		#region Unused menus

		/// <summary>
		/// These menu handlers are empty virtual methods that a subclass can override.
		/// </summary>
		protected virtual void renameToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void hideUnhideToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void freezeUnfreezeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void toggleOrganicToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void duplicateToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void solidToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void solidGrayToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void transparentToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void wireMeshToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void sharpEdgesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void normalEdgesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void smoothEdgesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void addToRetopReferenceListToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		protected virtual void removeFromRetopoReferenceListToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region 2013-9-28

		/// <summary>
		/// Selection changes in both trees go to one virtual hook, with the source tree passed in.
		/// </summary>
		private void treeViewGroups_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.treeView_AfterSelect(this.treeViewGroups, e);
		}

		private void treeViewHierarchy_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.treeView_AfterSelect(this.treeViewHierarchy, e);
		}

		protected virtual void treeView_AfterSelect(System.Windows.Forms.TreeView treeView, System.Windows.Forms.TreeViewEventArgs e)
		{

		}
		#endregion

		#region 2013-9-30

		private void treeViewGroups_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Stops the selected node from being unchecked. Checking it, or changing any other
			// node, is not affected.
			if (e.Node != null && e.Node == this.treeViewGroups.SelectedNode && e.Node.Checked)
			{
				e.Cancel = true;
			}
		}

		private void treeViewHierarchy_BeforeCheck(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Same rule for the hierarchy tree: the selected node, once checked, stays checked.
			if (e.Node != null && e.Node == this.treeViewHierarchy.SelectedNode && e.Node.Checked)
			{
				e.Cancel = true;
			}
		}

		protected virtual void RemoveEmptyNodes()
		{
		}
		private void removeEmptyGroupsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.RemoveEmptyNodes();
		}

		#endregion

		#region 2014-2-11

		private void clearGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Reuses the toolbar button's handler; it ignores its arguments, so nulls are
			// acceptable.
			this.cbxClearGroups_Click(null, null);
		}
		#endregion

		#region 2014-3-3
		private void refreshToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Menu refresh runs the same path as the refresh button.
			this.cbxRefreshGroup_Click(null, null);
		}
		#endregion


		/// <summary>
		/// Subobject-group menu items forward to their own virtual hooks, which are empty here.
		/// </summary>
		private void deleteSubobjectGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.DeleteSubobjectGroup();
		}

		protected virtual void DeleteSubobjectGroup()
		{
		}

		private void deleteUnusedSubobjectGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.DeleteUnusedSubobjectGroup();
		}

		protected virtual void DeleteUnusedSubobjectGroup()
		{
		}

		private void addSelectionToGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.AddSelectionToSubobjectGroup();
		}

		protected virtual void AddSelectionToSubobjectGroup()
		{
		}

		private void removeSelectionFromGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.RemoveSelectionFromSubobjectGroup();
		}

		protected virtual void RemoveSelectionFromSubobjectGroup()
		{
		}

		private void setAsMorphTargetToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SetAsMorphTarget();
		}

		protected virtual void SetAsMorphTarget()
		{
		}

		protected virtual void SetReferenceSpline()
		{
		}

		protected virtual void setAsMorphTargetToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
		}

		#region 2013-10-7

		protected virtual void lblMorphTarget_DoubleClick(object sender, EventArgs e)
		{
		}

		private void SceneExplorerControl_Load(object sender, EventArgs e)
		{
			// The controls are placed according to the stored out flags before the menus are
			// replaced, so later setup works on the final layout.
			TransferHierarchyControls(isHierarchyOut);
			TransferObjectListControls(isObjectListOut);
			TransferRetopoControls(isRetopoOut);
			ReplaceMenus();
			// With HeaderStyle set to None the reference list shows no column header row.
			this.listViewRetopoRef.HeaderStyle = ColumnHeaderStyle.None;
		}

		#endregion
		#endregion

		#region 2013-9-14

		private void listViewRetopoRef_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// The brush's using statement has no braces; its body is only the FillRectangle call,
			// after which the brush is disposed.
			using (Brush brush = new SolidBrush(Color.LightBlue))

			e.Graphics.FillRectangle(brush, e.Bounds);

			// The header text is drawn in a bold 9-point font, black and centred in the header
			// bounds, on top of the light blue fill.
			using (Font font = new Font("Microsoft Sans Serif", 9, FontStyle.Bold))
			{
				using (Brush brush = new SolidBrush(Color.Black))
				{
					// Create StringFormat object with word wrapping enabled.
					StringFormat stringFormat = new StringFormat();

					// Only horizontal alignment is set; vertical placement keeps the StringFormat
					// default.
					stringFormat.Alignment = StringAlignment.Center;

					// Draw the header text with the StringFormat object.
					e.Graphics.DrawString(e.Header.Text,
						font, brush, e.Bounds, stringFormat);
				}
			}
		}
		#endregion
	}
}
