/*
 * Moves the contents of three tab pages (the hierarchy tree, the object list and the retopo
 * options) between tabControl1 and host controls supplied from outside, and puts each page back at
 * a position that keeps their relative order. Each pane follows the same protocol: an
 * Initialize...ControlTransfer call records the host and snapshots the page's child controls once,
 * after which the public Transfer...(bool) method dispatches to a private overload that reparents
 * the snapshot and adds or removes the tab page. The file also swaps in converted context menus
 * and owner-draws the tab headers. Menu and checkbox events are routed either to Character
 * settings or to virtual hooks that are empty here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class SceneExplorerControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Builds the context menus the views actually show by passing each designer menu through
        /// MenuStripConvertUnit; a failed conversion is only reported when debugging is on and
        /// never stops the menus from being attached.
        /// </summary>
        private void ReplaceMenus()
		{
            // The fallback is assigned before the conversion, so the trees still get a menu when
            // MenuStripConvertUnit throws.
            this.mnuStripGroup_Used = this.mnuStripGroup;
			try
			{
				ArrayList list = new ArrayList();
                ArrayList originalItemList = new ArrayList();

                // Fresh ArrayLists are created for each conversion, so the group and object-list
                // conversions share no list.
                MenuStripConvertUnit menuStripConvertUnit = new MenuStripConvertUnit(this.mainForm, this.mnuStripGroup, list, originalItemList);
				this.mnuStripGroup_Used = menuStripConvertUnit.contextMenuStrip;
			}
			catch(Exception ex)
			{
				if(LanlaNor.AbstractGraphicWindow.DebugingStatic)
					MessageBox.Show(ex.ToString());
			}

            // Both tree views share the same menu instance.
            this.treeViewHierarchy.ContextMenuStrip = this.treeViewGroups.ContextMenuStrip = this.mnuStripGroup_Used;



            // The same fallback-first order as for the group menu, so characterListView still gets
            // the designer menu if the conversion throws.
            this.mnuStripObjectList_Used = this.mnuStripObjectList;
            try
            {
                ArrayList list = new ArrayList();
                ArrayList originalItemList = new ArrayList();

                MenuStripConvertUnit menuStripConvertUnit = new MenuStripConvertUnit(this.mainForm, this.mnuStripObjectList, list, originalItemList);
                this.mnuStripObjectList_Used = menuStripConvertUnit.contextMenuStrip;
            }
            catch (Exception ex)
            {
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
            }

            this.characterListView.ContextMenuStrip = this.mnuStripObjectList_Used;
        }

        /// <summary>
        /// Owner-draw handler for the tab headers, painting each one with the GraphicForm menu
        /// colours instead of the default look.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Get the item from the collection.
            Rectangle _tabBounds = e.Bounds;
            // e.Index refers to the current TabPages collection, which shrinks while panes are
            // moved out, so only pages still in the control are drawn.
            TabPage tabPage = tabControl1.TabPages[e.Index];

            using (SolidBrush backBrush = new SolidBrush(GraphicForm.MenuItemNormalBackColor))
            {
                e.Graphics.FillRectangle(backBrush, _tabBounds);
            }

            using (SolidBrush foreBrush = new SolidBrush(GraphicForm.MenuItemTextForeColor))
            {
                // Draw string. Center the text.
                SizeF stringSize = new SizeF();
                stringSize = e.Graphics.MeasureString(tabPage.Text, e.Font);

                // Centres the text in the tab: with bounds X=10, Width=80 and a text width of 40,
                // x = 10 + 0.5*(80-40) = 30; the same is done vertically.
                e.Graphics.DrawString(tabPage.Text, e.Font, foreBrush, new PointF(_tabBounds.X +
                    (0.5f * (_tabBounds.Width - stringSize.Width)), _tabBounds.Y +
                    (0.5f * (_tabBounds.Height - stringSize.Height))));
            }
        }

        /// <summary>
        /// True sends the hierarchy controls to hierarchyParentControl and false brings them back.
        /// Tab membership is the guard, so a repeated call with the same value does nothing.
        /// InitializeHierarchyControlTransfer must run first, because the private overload iterates
        /// the snapshot it creates.
        /// </summary>
        public virtual void TransferHierarchyControls(bool moveOut)
        {
            if (moveOut)
            {
                if (this.tabControl1.TabPages.Contains(this.tabPageHierarchy))
                {
                    this.TransferHierarchyControls(this.hierarchyParentControl);
                }
            }
            else
            {
                if (!this.tabControl1.TabPages.Contains(this.tabPageHierarchy))
                {
                    this.TransferHierarchyControls(this.tabPageHierarchy);

                    // The page is back in the control at this point, so the tree is stretched to
                    // fill it below its own top edge: a 200×400 page with the tree at Y=30 gives a
                    // 200×370 tree.
                    treeViewHierarchy.Size = new Size(tabPageHierarchy.Size.Width, tabPageHierarchy.Size.Height - treeViewHierarchy.Location.Y);
                }
            }
        }



        /// <summary>
        /// Only the first call takes effect, because a non-null hierarchyParentControl skips the
        /// whole block. Later calls with a different host are ignored.
        /// </summary>
        public void InitializeHierarchyControlTransfer(Control parentControl)
        {
            if (this.hierarchyParentControl == null)
            {
                this.hierarchyParentControl = parentControl;
                this.hierarchyControls = new ArrayList();


                // The children are copied into a separate list because once they are reparented
                // the page's own Controls collection no longer holds them, and they could not be
                // found again to bring them back.
                foreach (Control control in this.tabPageHierarchy.Controls)
                {
                    this.hierarchyControls.Add(control);
                }
            }
        }

        #region control parent transfer

        /// <summary>
        /// Adding a control to another parent's Controls takes it out of its old parent in
        /// WinForms, so this loop moves the whole snapshot. The Contains check skips controls
        /// already in place. The flag and the tab page are then updated to match the destination.
        /// </summary>
        private void TransferHierarchyControls(Control parentControl)
        {
            foreach (Control control in this.hierarchyControls)
            {
                if (!parentControl.Contains(control))
                    parentControl.Controls.Add(control);
            }

            if (parentControl == this.tabPageHierarchy)
            {
                this.isHierarchyOut = false;

                // Index 0 keeps the hierarchy as the first tab whenever it is present.
                this.tabControl1.TabPages.Insert(0, this.tabPageHierarchy);
            }
            else
            {
                this.isHierarchyOut = true;

                this.tabControl1.TabPages.Remove(this.tabPageHierarchy);
            }
        }


        /// <summary>
        /// Same guard-and-dispatch pattern as the hierarchy pane. The object-list snapshot and host
        /// come from InitializeObjectListControlTransfer.
        /// </summary>
        public virtual void TransferObjectListControls(bool moveOut)
        {
            if (moveOut)
            {
                if (this.tabControl1.TabPages.Contains(this.tabPageList))
                {
                    this.TransferObjectListControls(this.objectListParentControl);
                }
            }
            else
            {
                if (!this.tabControl1.TabPages.Contains(this.tabPageList))
                {
                    this.TransferObjectListControls(this.tabPageList);
                }
            }
        }

        /// <summary>
        /// First call wins: once objectListParentControl is set, the host and the snapshot stay
        /// fixed.
        /// </summary>
        public void InitializeObjectListControlTransfer(Control parentControl)
        {
            if (this.objectListParentControl == null)
            {
                this.objectListParentControl = parentControl;
                this.objectListControls = new ArrayList();


                foreach (Control control in this.tabPageList.Controls)
                {
                    this.objectListControls.Add(control);
                }
            }
        }

        #region control parent transfer

        private void TransferObjectListControls(Control parentControl)
        {
            foreach (Control control in this.objectListControls)
            {
                if (!parentControl.Contains(control))
                    parentControl.Controls.Add(control);
            }

            // The insert index leaves one page ahead of the list besides the hierarchy: with the
            // hierarchy present the list lands at 2, without it at 1.
            if (parentControl == this.tabPageList)
            {
                this.isObjectListOut = false;



                if (this.tabControl1.TabPages.Contains(this.tabPageHierarchy))
                { 
                    this.tabControl1.TabPages.Insert(2, this.tabPageList); 
                }
                else
                {
                    this.tabControl1.TabPages.Insert(1, this.tabPageList); 
                }
            }
            else
            {
                this.isObjectListOut = true;

                this.tabControl1.TabPages.Remove(this.tabPageList);
            }


            
        }

        /// <summary>
        /// Same pattern for the retopo pane, using retopoParentControl and the retopoControls
        /// snapshot.
        /// </summary>
        public virtual void TransferRetopoControls(bool moveOut)
        {
            if (moveOut)
            {
                if (this.tabControl1.TabPages.Contains(this.tabPageRetopo))
                {
                    this.TransferRetopoControls(this.retopoParentControl);
                }
            }
            else
            {
                if (!this.tabControl1.TabPages.Contains(this.tabPageRetopo))
                {
                    this.TransferRetopoControls(this.tabPageRetopo);
                }
            }
        }

        /// <summary>
        /// First call wins, as with the other two panes.
        /// </summary>
        public void InitializeRetopoControlTransfer(Control parentControl)
        {
            if (this.retopoParentControl == null)
            {
                this.retopoParentControl = parentControl;
                this.retopoControls = new ArrayList();


                foreach (Control control in this.tabPageRetopo.Controls)
                {
                    this.retopoControls.Add(control);
                }
            }
        }

        private void TransferRetopoControls(Control parentControl)
        {
            foreach (Control control in this.retopoControls)
            {
                if (!parentControl.Contains(control))
                    parentControl.Controls.Add(control);
            }

            if (parentControl == this.tabPageRetopo)
            {
                this.isRetopoOut = false;
                // The retopo tab goes at 1 plus the number of hierarchy and list pages present:
                // both give 3, one of them gives 2 (for example, hierarchy out and list in),
                // neither gives 1.
                if (this.tabControl1.TabPages.Contains(this.tabPageHierarchy) && this.tabControl1.TabPages.Contains(this.tabPageList))
                {
                    this.tabControl1.TabPages.Insert(3, this.tabPageRetopo);
                }
                else if (this.tabControl1.TabPages.Contains(this.tabPageHierarchy) || this.tabControl1.TabPages.Contains(this.tabPageList))
                {
                    this.tabControl1.TabPages.Insert(2, this.tabPageRetopo);
                }
                else
                {
                    this.tabControl1.TabPages.Insert(1, this.tabPageRetopo);
                }
            }
      
            else
            {
                this.isRetopoOut = true;

                this.tabControl1.TabPages.Remove(this.tabPageRetopo);
            }
        }




        #endregion
        #endregion

        #region OtherEvents

        /// <summary>
        /// These protected virtual click hooks are left empty here and act only where a subclass
        /// overrides them.
        /// </summary>
        protected virtual void removeHierarchyGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        protected virtual void moveCheckedUnderToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void moveSelectionUnderToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void unparentCheckedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void unparentSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void deleteHierarchyNodeToolStripMenuItem_Click(object sender, EventArgs e)
        { 
        }

        /// <summary>
        /// The private designer-wired handlers forward to virtual methods, so the event wiring
        /// stays fixed while the behaviour can be overridden.
        /// </summary>
        private void revealSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RevealObjectSelection();
        }

        protected virtual void RevealObjectSelection()
        {

        }
        
        private void revealCheckedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RevealCheckNodes();
        }

        protected virtual void RevealCheckNodes()
        {
            
        }

        /// <summary>
        /// Both expand and collapse raise ExpandCollapseFlag before the node changes. Neither
        /// handler cancels the event or clears the flag.
        /// </summary>
        private void treeViewHierarchy_BeforeCollapse_1(object sender, TreeViewCancelEventArgs e)
        {
            this.ExpandCollapseFlag = true;
        }

        private void treeViewHierarchy_BeforeExpand_1(object sender, TreeViewCancelEventArgs e)
        {
            this.ExpandCollapseFlag = true;
        }

        /// <summary>
        /// Stores the checkbox into Character.RetopoOffsetEnabled, then enables the four offset
        /// inputs from that stored value, so the inputs follow the setting.
        /// </summary>
        private void cbxRetopoOffsetEnabled_CheckedChanged(object sender, EventArgs e)
        {
            Character.RetopoOffsetEnabled = this.cbxRetopoOffsetEnabled.Checked;
            this.txtRetopoOffset.Enabled = this.ctrlScaleRetopoOffset.Enabled = this.lblRetopoOffset.Enabled = this.cbxUseCameraDirectionForOffset.Enabled = Character.RetopoOffsetEnabled;
        }




        /// <summary>
        /// Only stores the choice. Its checkbox is enabled or disabled by the retopo offset
        /// checkbox above.
        /// </summary>
        private void cbxUseCameraDirectionForOffset_CheckedChanged(object sender, EventArgs e)
        {
            Character.UseCameraDirectionForRetopoOffset = cbxUseCameraDirectionForOffset.Checked;
        }


        protected virtual void cbxUsingVertexNormalForRetopoSnapOnTransform_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void enableMatCapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.EnableMatCap();
        }

        protected virtual void EnableMatCap()
        {
            
        }

        private void mnuTextureVisible_Click(object sender, EventArgs e)
        {
            this.ToggleTextureVisible();
        }

        protected virtual void ToggleTextureVisible()
        {
 
        }

        private void setShadowHolderFlagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetShadowHolderFlag();
        }

        private void clearShadowHolderFlagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ClearShadowHolderFlag();
        }

        protected virtual void SetShadowHolderFlag()
        {
        }

        protected virtual void ClearShadowHolderFlag()
        {
        }

        protected virtual void copyHierarchyNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears both copy-cache values on ModelExplorerForm together, so neither the object hash
        /// code nor the character ID from an earlier copy remains.
        /// </summary>
        private void clearCopyCacheHierarchyNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ModelExplorerForm.copiedObjectHashcode = null;
            ModelExplorerForm.copiedCharacterID = null;
        }

        /// <summary>
        /// The group-pivot option can only be edited while hierarchic transform is checked. Its own
        /// checked state is left as it is.
        /// </summary>
        private void cbxHierarchicTransformEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.cbxGroupPivotGoesWithObjects.Enabled = this.cbxHierarchicTransformEnabled.Checked;
        }

        private void enableDisableVertexColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.EnableVertexColor();
        }

        protected virtual void EnableVertexColor()
        {

        }

        #endregion



        #region EventHandlers
        /// <summary>
        /// Stores the debug-offset flag, enables the related inputs including the detect button,
        /// and redraws every view so the change shows at once.
        /// </summary>
        private void cbxRetopoDebugOffsetEnabled_CheckedChanged(object sender, EventArgs e)
        {
            Character.RetopoDebugOffsetEnabled = this.cbxRetopoDebugOffsetEnabled.Checked;
            this.txtRetopoDebugOffset.Enabled = this.ctrlScaleRetopoDebugOffset.Enabled = this.btnDetectRetopoDebugOffset.Enabled = this.lblRetopoDebugOffset.Enabled = this.cbxRetopoDebugOffsetEnabled.Checked;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Sets the debug offset to the largest value the scene reports, in both the numeric field
        /// and Character.RetopoDebugOffset. For example, if an override returns 1.5, both become
        /// 1.5 and the views are redrawn. A NaN or an infinity of either sign leaves everything
        /// unchanged.
        /// </summary>
        private void btnDetectRetopoDebugOffset_Click(object sender, EventArgs e)
        {
            float maxValue = GetMaxRetopoDebugOffsetInScene();

            if (!float.IsNaN(maxValue))
            {
                if (!float.IsInfinity(maxValue))
                {
                    this.nTxtPairRetopoDebugOffset.Value = maxValue;
                    Character.RetopoDebugOffset = maxValue;
                    this.graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// The base result is a finite 0, so without an override the detect button sets the offset
        /// to 0.
        /// </summary>
        protected virtual float GetMaxRetopoDebugOffsetInScene()
        {
            return 0.0f;
        }
        #endregion

        private void setAsReferenceSplineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetReferenceSpline();
        }

        protected virtual void batchRenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
    }
}
