/*
 * A scene explorer panel that wires numeric retopology inputs, builds one context-menu item list
 * per kind of tree node, and hooks the group and hierarchy tree views. Each tree has a cursor flag
 * that is set on Enter and cleared on LostFocus. treeView_BeforeSelect reads that flag and cancels
 * node selection while it is false. A separate focus flag is set on GotFocus and cleared on
 * LostFocus, and for the hierarchy tree it combines with the cursor flag into TreeViewFocused. The
 * constructor must call InitializeComponent before anything else, because every later step reads
 * designer-created controls.
 */
using LanlaNor;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl : UserControl
    {
        /// <summary>
        /// Builds the panel around the owning form, which it keeps in mainForm. It also passes that
        /// form's mouse-down and mouse-up handlers to every CheckBoxTwin it creates.
        /// </summary>
        public SceneExplorerControl(AnimationDesignForm mainForm)
        {
            // Creates the designer controls. Every statement below dereferences them, so moving
            // this call later would throw on the first control access.
            InitializeComponent();
            this.mainForm = mainForm;
            mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // The value-changed, typed-input and scrolling callbacks all go to
            // OnRetopoZOffsetChanged, so the Z offset gets the same handling however the user
            // edits it.
            this.nudCtrlPairRetopoZOffset = new NudCtrlPair(this.nudRetopoZOffset, this.panelParentRetopoZOffset, this.panelChildRetopoZOffset, 1);
            this.nudCtrlPairRetopoZOffset.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnRetopoZOffsetChanged);
            this.nudCtrlPairRetopoZOffset.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnRetopoZOffsetChanged);
            this.nudCtrlPairRetopoZOffset.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnRetopoZOffsetChanged);

            // The three NTxtUnitPair instances share the same two numeric arguments. They differ
            // only in the boolean flag and in which change handler they call, and each is set to 0
            // straight after construction.
            nTxtPairPatchSubSize = new NTxtUnitPair(mainForm, txtPatchSubSize,
            ctrlScalePatchSubSize, 8, 4, false, null, OnParamValueChanged3, null);
            nTxtPairPatchSubSize.Value = 0;

            nTxtPairRetopoOffset = new NTxtUnitPair(mainForm, txtRetopoOffset,
            ctrlScaleRetopoOffset, 8, 4, true, null, OnParamValueChanged2, null);
            nTxtPairRetopoOffset.Value = 0;

            nTxtPairRetopoDebugOffset = new NTxtUnitPair(mainForm, txtRetopoDebugOffset,
            ctrlScaleRetopoDebugOffset, 8, 4, false, null, OnRetopoOffsetValuechanged, null);
            nTxtPairRetopoDebugOffset.Value = 0;

            // The same ToolStripItem instances are added to several of these lists, so the lists
            // share references rather than copies. A ToolStripItem can belong to only one
            // ToolStrip at a time, so if one list is loaded into a strip, an item it shares with
            // another list can appear in only one strip at once.
            emptyNodeMnus.Add(mnuCollapseAllNodes);
            emptyNodeMnus.Add(mnuExpandAllNodes);
            emptyNodeMnus.Add(mnuGuidLines);
            emptyNodeMnus.Add(seperatorRefresh);
            emptyNodeMnus.Add(refreshToolStripMenuItem);
            // The menu for clicks on empty space has the view commands (collapse, expand, guide
            // lines, refresh and reveal) and New Group, the way to a tree's first group.
            emptyNodeMnus.Add(revealSelectedToolStripMenuItem);            
            emptyNodeMnus.Add(mnuNewGroup);

            // The hierarchy lists for character nodes and group nodes match up to
            // deleteHierarchyNodeToolStripMenuItem. Only the character list ends with
            // setAsMorphTargetToolStripMenuItem.
            hierarchyCharacterNodeMnus.Add(mnuNewGroup);
            hierarchyCharacterNodeMnus.Add(mnuRename);
            hierarchyCharacterNodeMnus.Add(mnuSeperator1);
            hierarchyCharacterNodeMnus.Add(mnuSelect);
            hierarchyCharacterNodeMnus.Add(mnuHideUnhide);
            hierarchyCharacterNodeMnus.Add(mnuFreezeUnfreeze);
            hierarchyCharacterNodeMnus.Add(duplicateToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(mnuRenderOptions);
            hierarchyCharacterNodeMnus.Add(mnuSeperator5);
            hierarchyCharacterNodeMnus.Add(mnuAddToRetopoReferenceList);
            hierarchyCharacterNodeMnus.Add(mnuRemoveFromRetopoReferenceList);
            hierarchyCharacterNodeMnus.Add(mnuSeperator2);
            hierarchyCharacterNodeMnus.Add(moveSelectionUnderToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(unparentCheckedToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(unparentSelectionToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(moveCheckedUnderToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(deleteHierarchyNodeToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(mnuPivot);
            hierarchyCharacterNodeMnus.Add(mnuSeperator3);
            hierarchyCharacterNodeMnus.Add(revealSelectedToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(mnuCollapseAllNodes);
            hierarchyCharacterNodeMnus.Add(mnuExpandAllNodes);
            hierarchyCharacterNodeMnus.Add(mnuSeperator4);           
            hierarchyCharacterNodeMnus.Add(mnuGuidLines);
            hierarchyCharacterNodeMnus.Add(seperatorRefresh);
            hierarchyCharacterNodeMnus.Add(refreshToolStripMenuItem);
            hierarchyCharacterNodeMnus.Add(setAsMorphTargetToolStripMenuItem);

            hierarchyGroupNodeMnus.Add(mnuNewGroup);
            hierarchyGroupNodeMnus.Add(mnuRename);
            hierarchyGroupNodeMnus.Add(mnuSeperator1);
            hierarchyGroupNodeMnus.Add(mnuSelect);
            hierarchyGroupNodeMnus.Add(mnuHideUnhide);
            hierarchyGroupNodeMnus.Add(mnuFreezeUnfreeze);
            hierarchyGroupNodeMnus.Add(duplicateToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(mnuRenderOptions);
            hierarchyGroupNodeMnus.Add(mnuSeperator5);
            hierarchyGroupNodeMnus.Add(mnuAddToRetopoReferenceList);
            hierarchyGroupNodeMnus.Add(mnuRemoveFromRetopoReferenceList);
            hierarchyGroupNodeMnus.Add(mnuSeperator2);
            hierarchyGroupNodeMnus.Add(moveSelectionUnderToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(unparentCheckedToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(unparentSelectionToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(moveCheckedUnderToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(deleteHierarchyNodeToolStripMenuItem);
            // Items that exist only on hierarchy group nodes are the two group-removal commands
            // here and the pivot alignment command at the end of the list.
            hierarchyGroupNodeMnus.Add(removeHierarchyGroupToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(removeEmptyGroupsToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(mnuPivot);
            hierarchyGroupNodeMnus.Add(mnuSeperator3);
            hierarchyGroupNodeMnus.Add(revealSelectedToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(mnuCollapseAllNodes);
            hierarchyGroupNodeMnus.Add(mnuExpandAllNodes);
            hierarchyGroupNodeMnus.Add(mnuSeperator4);
            hierarchyGroupNodeMnus.Add(mnuGuidLines);
            hierarchyGroupNodeMnus.Add(seperatorRefresh);
            hierarchyGroupNodeMnus.Add(refreshToolStripMenuItem);
            hierarchyGroupNodeMnus.Add(mnuAlignGroupPivotToBoundingBoxCenter);

            // For nodes in the group tree, group membership commands (add, remove, clear, clear
            // contents, remove empty, delete) replace the hierarchy's parenting commands.
            // mnuDuplicateWithoutCreateNewObject appears only in this list.
            groupNodeMnus.Add(mnuNewGroup);
            groupNodeMnus.Add(mnuRename);
            groupNodeMnus.Add(mnuSeperator1);
            groupNodeMnus.Add(mnuSelect);
            groupNodeMnus.Add(mnuHideUnhide);
            groupNodeMnus.Add(mnuFreezeUnfreeze);
            groupNodeMnus.Add(duplicateToolStripMenuItem);
            groupNodeMnus.Add(mnuRenderOptions);
            groupNodeMnus.Add(mnuSeperator5);
            groupNodeMnus.Add(mnuAddToRetopoReferenceList);
            groupNodeMnus.Add(mnuRemoveFromRetopoReferenceList);
            groupNodeMnus.Add(mnuSeperator2);
            groupNodeMnus.Add(mnuAddToGroup);
            groupNodeMnus.Add(mnuRemoveFromGroup);
            groupNodeMnus.Add(clearGroupToolStripMenuItem);
            groupNodeMnus.Add(mnuClearGroupContents);
            groupNodeMnus.Add(removeEmptyGroupsToolStripMenuItem);
            groupNodeMnus.Add(mnuDeleteOnGroupNode);
            groupNodeMnus.Add(mnuPivot);
            groupNodeMnus.Add(mnuSeperator3);
            groupNodeMnus.Add(revealSelectedToolStripMenuItem);
            groupNodeMnus.Add(mnuCollapseAllNodes);
            groupNodeMnus.Add(mnuExpandAllNodes);
            groupNodeMnus.Add(mnuSeperator4);
            groupNodeMnus.Add(mnuDuplicateWithoutCreateNewObject);
            groupNodeMnus.Add(mnuGuidLines);
            groupNodeMnus.Add(seperatorRefresh);
            groupNodeMnus.Add(refreshToolStripMenuItem);
            groupNodeMnus.Add(mnuAlignGroupPivotToBoundingBoxCenter);

            // Character nodes get no New Group and no collapse or expand commands, and they are
            // deleted through mnuDeleteOnObjectNode. The pivot and reveal entries come before the
            // retopology entries here, unlike in the other lists.
            characterNodeMnus.Add(mnuRename);
            characterNodeMnus.Add(mnuSeperator1);
            characterNodeMnus.Add(mnuSelect);
            characterNodeMnus.Add(mnuHideUnhide);
            characterNodeMnus.Add(mnuFreezeUnfreeze);
            characterNodeMnus.Add(duplicateToolStripMenuItem);
            characterNodeMnus.Add(mnuRenderOptions);
            characterNodeMnus.Add(mnuPivot);
            characterNodeMnus.Add(mnuSeperator3);
            characterNodeMnus.Add(revealSelectedToolStripMenuItem);
            characterNodeMnus.Add(mnuSeperator5);
            characterNodeMnus.Add(mnuAddToRetopoReferenceList);
            characterNodeMnus.Add(mnuRemoveFromRetopoReferenceList);
            characterNodeMnus.Add(mnuSeperator2);
            characterNodeMnus.Add(mnuDeleteOnObjectNode);
            characterNodeMnus.Add(mnuGuidLines);
            characterNodeMnus.Add(seperatorRefresh);
            characterNodeMnus.Add(refreshToolStripMenuItem);
            characterNodeMnus.Add(setAsMorphTargetToolStripMenuItem);

            // Subobject nodes get a reduced set: rename, selection and subobject-group editing,
            // with no hide, freeze, render or retopology items. Unlike the other lists, New Group
            // comes after Rename here.
            subobjectNodeMnus.Add(mnuRename);
            subobjectNodeMnus.Add(mnuNewGroup);
            subobjectNodeMnus.Add(mnuSelect);
            subobjectNodeMnus.Add(deleteSubobjectGroupToolStripMenuItem);
            subobjectNodeMnus.Add(deleteUnusedSubobjectGroupToolStripMenuItem);
            subobjectNodeMnus.Add(addSelectionToGroupToolStripMenuItem);
            subobjectNodeMnus.Add(removeSelectionFromGroupToolStripMenuItem);
            subobjectNodeMnus.Add(mnuSeperator3);
            subobjectNodeMnus.Add(mnuCollapseAllNodes);
            subobjectNodeMnus.Add(mnuExpandAllNodes);
            subobjectNodeMnus.Add(seperatorRefresh);
            subobjectNodeMnus.Add(refreshToolStripMenuItem);

            // Each += adds another subscription. If the same handler is also attached elsewhere
            // for the same event, it runs once per subscription on every click.
            this.characterListView.SelectedIndexChanged += new System.EventHandler(characterListView_SelectedIndexChanged);
            this.characterListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(characterListView_AfterLabelEdit);          
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            this.btnUnhide.Click += new System.EventHandler(this.btnUnhide_Click);
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            this.hideUnhideToolStripMenuItem.Click += new System.EventHandler(this.hideUnhideToolStripMenuItem_Click);
            this.freezeUnfreezeToolStripMenuItem.Click += new System.EventHandler(this.freezeUnfreezeToolStripMenuItem_Click);
            this.duplicateToolStripMenuItem1.Click += new System.EventHandler(this.duplicateToolStripMenuItem1_Click);
            this.solidToolStripMenuItem.Click += new System.EventHandler(this.solidToolStripMenuItem_Click);
            this.solidGrayToolStripMenuItem.Click += new System.EventHandler(this.solidGrayToolStripMenuItem_Click);
            this.transparentToolStripMenuItem.Click += new System.EventHandler(this.transparentToolStripMenuItem_Click);
            this.wireMeshToolStripMenuItem.Click += new System.EventHandler(this.wireMeshToolStripMenuItem_Click);
            this.sharpEdgesToolStripMenuItem.Click += new System.EventHandler(this.sharpEdgesToolStripMenuItem_Click);
            this.smoothEdgesToolStripMenuItem.Click += new System.EventHandler(this.smoothEdgesToolStripMenuItem_Click);
            this.normalEdgesToolStripMenuItem.Click += new System.EventHandler(this.normalEdgesToolStripMenuItem_Click);
            addToRetopReferenceListToolStripMenuItem.Click += new System.EventHandler(this.addToRetopReferenceListToolStripMenuItem_Click);
            removeFromRetopoReferenceListToolStripMenuItem.Click += new System.EventHandler(this.removeFromRetopoReferenceListToolStripMenuItem_Click);

            AnimationStorer.LimitNameFieldLength(this);

            // On the group tree, Enter and LostFocus maintain cursorInTreeView, and GotFocus and
            // LostFocus maintain treeViewGroupFocused. BeforeSelect consults the cursor flag, and
            // BeforeExpand and BeforeCollapse consult blnDoubleClick.
            treeViewGroups.BeforeCollapse += treeViewGroups_BeforeCollapse;
            treeViewGroups.BeforeExpand += treeViewGroups_BeforeExpand;
            treeViewGroups.Enter += treeViewGroups_Enter;
            treeViewGroups.Leave += treeViewGroups_Leave;
            treeViewGroups.LostFocus += treeViewGroups_LostFocus;
            treeViewGroups.GotFocus += treeViewGroups_GotFocus;
            treeViewGroups.BeforeSelect += treeViewGroups_BeforeSelect;

            // The same hookup for the hierarchy tree, with that tree's own pair of flags.
            treeViewHierarchy.BeforeCollapse += treeViewHierarchy_BeforeCollapse;
            treeViewHierarchy.BeforeExpand += treeViewHierarchy_BeforeExpand;
            treeViewHierarchy.Enter += treeViewHierarchy_Enter;
            treeViewHierarchy.Leave += treeViewHierarchy_Leave;
            treeViewHierarchy.LostFocus += treeViewHierarchy_LostFocus;
            treeViewHierarchy.GotFocus += treeViewHierarchy_GotFocus;
            treeViewHierarchy.BeforeSelect += treeViewHierarchy_BeforeSelect;

            ArrayList ctbs = new ArrayList();
            // The two sort buttons use the CheckBoxTwin overload that takes true and null instead
            // of a click handler. Their action comes from the MenuButton set up below. The other
            // six buttons get a click handler directly.
            ctbs.Add(new CheckBoxTwin(btnSortBy, true, null, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnSortByHierarchy, true, null, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnDetectRetopoDebugOffset, btnDetectRetopoDebugOffset_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnAddFromSceneSelectionRetopo, btnAddFromSceneSelectionRetopo_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnRemoveBySceneSelectionRetopo, btnRemoveBySceneSelectionRetopo_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnRemoveRetopo, btnRemoveRetopo_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnRefreshRetopo, btnRefreshRetopo_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            ctbs.Add(new CheckBoxTwin(btnClearRetopo, btnClearRetopo_Click, mainForm.OnToolControlMouseDown, mainForm.OnToolControlMouseUp));
            // Both sort buttons offer the same five labels and reach the virtual
            // SortTreeNodes(TreeView, int) with an int index. They differ only in which tree the
            // wrapper passes, so an override that maps indexes to sort keys must stay in step with
            // this label order.
            new MenuButton(btnSortBy, new string[] { "Name", "Num Faces", "Num Verts", "Size", "Type" }).doAction = SortTreeNodes;
            new MenuButton(btnSortByHierarchy, new string[] { "Name", "Num Faces", "Num Verts", "Size", "Type" }).doAction = SortTreeNodesHierarchy;

            // Hooks the group context menu. It runs last so that every designer-built submenu
            // already exists when the item tree is walked.
            SetToolStripItemStayOpenClickEvent();
        }

        void characterListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
        }

        void characterListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
        }

        /// <summary>
        /// In Details view only the row background is painted, and nothing else is drawn here. In
        /// other views, a selected item is filled RoyalBlue with white text and an unselected one
        /// is white with black text.
        /// </summary>
        void characterListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (e.Item.ListView.View == View.Details)
            {
                e.DrawBackground();
                return;
            }            

            Color backFillColor, forwardFillColor;
            if ((e.State & ListViewItemStates.Selected) != 0)
            {
                backFillColor = Color.RoyalBlue;
                forwardFillColor = Color.White;
            }
            else
            {
                backFillColor = Color.White;
                forwardFillColor = Color.Black;
            }
            // The using block disposes the brush even if FillRectangle throws, so each repaint
            // leaks no GDI handle.
            using (SolidBrush brush = new SolidBrush(backFillColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            // The text is drawn inside the item bounds with the list view's own font. The focus
            // rectangle is drawn last so the fill does not cover it.
            TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.ListView.Font, e.Bounds, forwardFillColor);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Reports the tab control's size, not this control's, so callers get the size of the
        /// visible tabbed area.
        /// </summary>
        internal Size GetVisualSize()
        {
            return this.tabControl1.Size;
        }

        /// <summary>
        /// Fills the node bounds with the shared menu background colour and disposes the brush at
        /// the end of the using block.
        /// </summary>
        private void treeViewHierarchy_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Rectangle bounds = e.Bounds;            

            using (SolidBrush brush = new SolidBrush(GraphicForm.MenuItemNormalBackColor))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
        }        

        /// <summary>
        /// Attaches the Opened handler to the strip, then walks each top-level item. This is a
        /// single pass, so items added to the strip later do not get the DropDownOpened handler.
        /// </summary>
        void SetToolStripItemStayOpenClickEvent()
        {
            this.mnuStripGroup.Opened += ContextMenuStrip_Opened;
            foreach (ToolStripItem item in this.mnuStripGroup.Items)
            {
                this.SetToolStripItemStayOpenClickEvent(item);
            }
        }

        /// <summary>
        /// Recurses only through ToolStripMenuItem, because only that type has DropDownItems.
        /// Separators and other item types are skipped. Every nested submenu at any depth gets
        /// mi_DropDownOpened.
        /// </summary>
        void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
        {
            if (ti is ToolStripMenuItem)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)ti;
                mi.DropDownOpened += this.mi_DropDownOpened;
                foreach (ToolStripItem eachItem in mi.DropDownItems)
                {
                    this.SetToolStripItemStayOpenClickEvent(eachItem);
                }
            }
        }

        /// <summary>
        /// When the group context menu opens, focuses the form reached through graphicWindow and
        /// brings it to the front.
        /// </summary>
        void ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            ((Control)graphicWindow.mainForm).Focus();
            ((Control)graphicWindow.mainForm).BringToFront();
        }

        /// <summary>
        /// Runs each time any submenu in the walked tree opens. It focuses the stored main form and
        /// brings it to the front.
        /// </summary>
        void mi_DropDownOpened(object sender, EventArgs e)
        {
            ( (Control)this.mainForm).Focus();
            ((Control)this.mainForm).BringToFront();
        }

        /// <summary>
        /// Switching SelectedTab makes the retopology page the visible tab.
        /// </summary>
        public void OpenReferenceListTab()
        {
            this.tabControl1.SelectedTab = tabPageRetopo;
        }

        /// <summary>
        /// Redisplays the retopology offset and debug offset text pairs after preferences change.
        /// The patch sub-size pair is not refreshed here.
        /// </summary>
        public virtual void OnPreferenceCustomized()
        {
            nTxtPairRetopoOffset.RefreshDisplay();
            nTxtPairRetopoDebugOffset.RefreshDisplay();
        }

        private void SortTreeNodes(int index)
        {
            SortTreeNodes(treeViewGroups, index);
        }

        private void SortTreeNodesHierarchy(int index)
        {
            SortTreeNodes(treeViewHierarchy, index);
        }

        /// <summary>
        /// Does nothing in this class. Both sort buttons end here, so sorting only happens in an
        /// override, which receives the tree and the chosen menu index.
        /// </summary>
        protected virtual void SortTreeNodes(TreeView treeView, int index)
        {
        }

        private void treeViewGroups_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            treeView_BeforeSelect(treeViewGroups, e);            
        }

        /// <summary>
        /// Cancels selection of a real node while the cursor flag for that tree is false. A null
        /// node is never cancelled. Any tree other than treeViewGroups is checked against the
        /// hierarchy flag. For example, before the hierarchy tree has raised Enter, or after it has
        /// raised LostFocus, an attempt to select one of its nodes is rejected.
        /// </summary>
        protected virtual void treeView_BeforeSelect(TreeView treeView, TreeViewCancelEventArgs e)
        {
            if (treeView == treeViewGroups)
            {
                if (!cursorInTreeView)
                {
                    if (e.Node != null)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else
            {
                if (!cursorInTreeViewHierarchy)
                {
                    if (e.Node != null)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }            
        }

        /// <summary>
        /// LostFocus clears both flags, and the Leave handler does nothing, so LostFocus is the
        /// only place the group tree's cursor flag is reset.
        /// </summary>
        private void treeViewGroups_LostFocus(object sender, EventArgs e)
        {
            cursorInTreeView = false;

            treeViewGroupFocused = false;
        }

        private void treeViewGroups_GotFocus(object sender, EventArgs e)
        {
            treeViewGroupFocused = true;
        }

        private void treeViewGroups_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter sets only the cursor flag. The focus flag waits for GotFocus, so the two can
        /// briefly disagree.
        /// </summary>
        private void treeViewGroups_Enter(object sender, EventArgs e)
        {
            cursorInTreeView = true;
        }

        /// <summary>
        /// While blnDoubleClick is set, expansion with the Expand action is cancelled. An event
        /// raised with any other action value, such as Unknown, still goes through.
        /// </summary>
        private void treeViewGroups_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (blnDoubleClick && e.Action == TreeViewAction.Expand)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The collapse counterpart of the guard above. It blocks only the Collapse action while
        /// blnDoubleClick is set.
        /// </summary>
        private void treeViewGroups_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (blnDoubleClick && e.Action == TreeViewAction.Collapse)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The hierarchy tree's selection check is virtual at this entry point, so a subclass can
        /// replace it before the shared treeView_BeforeSelect runs.
        /// </summary>
        protected virtual void treeViewHierarchy_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            treeView_BeforeSelect(treeViewHierarchy, e);
        }

        /// <summary>
        /// As with the group tree, LostFocus is the only place the hierarchy tree's cursor flag is
        /// cleared.
        /// </summary>
        private void treeViewHierarchy_LostFocus(object sender, EventArgs e)
        {
            cursorInTreeViewHierarchy = false;
            
            treeViewHierarchyFocused = false;
        }

        private void treeViewHierarchy_GotFocus(object sender, EventArgs e)
        {
            treeViewHierarchyFocused = true;
        }

        private void treeViewHierarchy_Leave(object sender, EventArgs e)
        {
        }

        private void treeViewHierarchy_Enter(object sender, EventArgs e)
        {
            cursorInTreeViewHierarchy = true;
        }

        /// <summary>
        /// True only when the hierarchy tree has both raised Enter and holds focus, with neither
        /// reset by LostFocus. The group tree's flags play no part. For example, after Enter but
        /// before GotFocus it still returns false.
        /// </summary>
        public bool TreeViewFocused
        {
            get { return treeViewHierarchyFocused && cursorInTreeViewHierarchy; }
        }

        private void treeViewHierarchy_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void treeViewHierarchy_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// These lists are created when the object is initialised, before the constructor body
        /// runs, so the Add calls there always have a list to fill.
        /// </summary>
        ArrayList emptyNodeMnus = new ArrayList();
        ArrayList hierarchyGroupNodeMnus = new ArrayList();
        ArrayList hierarchyCharacterNodeMnus = new ArrayList();      
        ArrayList groupNodeMnus = new ArrayList();
        ArrayList characterNodeMnus = new ArrayList();
        ArrayList subobjectNodeMnus = new ArrayList();          

        /// <summary>
        /// The standard designer dispose. The components container is disposed only on an explicit
        /// Dispose call, and not when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
