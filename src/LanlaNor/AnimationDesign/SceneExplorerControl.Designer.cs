namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SceneExplorerControl));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageHierarchy = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSortByHierarchy = new System.Windows.Forms.Button();
            this.cbxGroupPivotGoesWithObjects = new System.Windows.Forms.CheckBox();
            this.cbxHierarchicTransformEnabled = new System.Windows.Forms.CheckBox();
            this.lblMorphTargetHierarchy = new System.Windows.Forms.Label();
            this.cbxOneLevelHierarchy = new System.Windows.Forms.CheckBox();
            this.treeViewHierarchy = new LanlaNor.MyTreeView();
            this.imageListGroup = new System.Windows.Forms.ImageList(this.components);
            this.tabPageGroups = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnSortBy = new System.Windows.Forms.Button();
            this.lblMorphTarget = new System.Windows.Forms.Label();
            this.cbxOneLevel = new System.Windows.Forms.CheckBox();
            this.cbxRefreshGroup = new System.Windows.Forms.CheckBox();
            this.cbxRenameGroup = new System.Windows.Forms.CheckBox();
            this.cbxClearGroups = new System.Windows.Forms.CheckBox();
            this.cbxNewGroup = new System.Windows.Forms.CheckBox();
            this.treeViewGroups = new LanlaNor.MyTreeView();
            this.tabPageList = new System.Windows.Forms.TabPage();
            this.panel01 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cbxAddToGroup = new System.Windows.Forms.CheckBox();
            this.cbxCuplicate = new System.Windows.Forms.CheckBox();
            this.cbxRename = new System.Windows.Forms.CheckBox();
            this.groupListView = new System.Windows.Forms.ListView();
            this.GroupName = new System.Windows.Forms.ColumnHeader();
            this.cbxDeleteGroup = new System.Windows.Forms.CheckBox();
            this.cbxRemovGroup = new System.Windows.Forms.CheckBox();
            this.cbxSelectByGroup = new System.Windows.Forms.CheckBox();
            this.cbxMakeGroup = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.characterListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.mnuStripObjectList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideUnhideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freezeUnfreezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.rederOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transparentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wireMeshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.normalEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharpEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.addToRetopReferenceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromRetopoReferenceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.setAsMorphTargetToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUnhide = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.tabPageRetopo = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ctrlScalePatchSubSize = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPatchSubSize = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDetectRetopoDebugOffset = new System.Windows.Forms.Button();
            this.lblRetopoDebugOffset = new System.Windows.Forms.Label();
            this.cbxRetopoDebugOffsetEnabled = new System.Windows.Forms.CheckBox();
            this.txtRetopoDebugOffset = new System.Windows.Forms.TextBox();
            this.ctrlScaleRetopoDebugOffset = new System.Windows.Forms.PictureBox();
            this.cbxUsingVertexNormalForRetopoSnapOnTransform = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxUseCameraDirectionForOffset = new System.Windows.Forms.CheckBox();
            this.lblRetopoOffset = new System.Windows.Forms.Label();
            this.cbxRetopoOffsetEnabled = new System.Windows.Forms.CheckBox();
            this.txtRetopoOffset = new System.Windows.Forms.TextBox();
            this.ctrlScaleRetopoOffset = new System.Windows.Forms.PictureBox();
            this.panelParentRetopoZOffset = new System.Windows.Forms.Panel();
            this.panelChildRetopoZOffset = new System.Windows.Forms.Panel();
            this.nudRetopoZOffset = new System.Windows.Forms.NumericUpDown();
            this.label60 = new System.Windows.Forms.Label();
            this.cbxRetopoModeEnabled = new System.Windows.Forms.CheckBox();
            this.btnClearRetopo = new System.Windows.Forms.Button();
            this.btnRefreshRetopo = new System.Windows.Forms.Button();
            this.btnRemoveBySceneSelectionRetopo = new System.Windows.Forms.Button();
            this.btnRemoveRetopo = new System.Windows.Forms.Button();
            this.btnAddFromSceneSelectionRetopo = new System.Windows.Forms.Button();
            this.listViewRetopoRef = new System.Windows.Forms.ListView();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.mnuStripGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuNewGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.batchRenameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeperator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuSelectReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectInclude = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectExclude = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectionToggle = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHideUnhide = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFreezeUnfreeze = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDuplicateNormally = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDuplicateOutInstancesOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeperator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDuplicateWithoutCreateNewObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenderOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSolid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSolidGray = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransparent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWireMesh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRenderInNormalEdges = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenderInSharpEdges = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenderInSmoothlEdges = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.showSubdivisionCageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideSubdivisionCageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.enableMatCapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableDisableVertexColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTextureVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.setShadowHolderFlagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearShadowHolderFlagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.toggleOrganicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeperator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddToRetopoReferenceList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveFromRetopoReferenceList = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsMorphTargetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsMorphTargetToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsReferenceSplineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeperator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddToGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveFromGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.clearGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearCopyCacheHierarchyNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyHierarchyNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClearGroupContents = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteHierarchyNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeHierarchyGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeEmptyGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteOnGroupNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteGroupOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteObjectOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteGroupAndObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPivot = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetAsManipulatorPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetAsManipulatorOrientation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetAsBothPositionAndOrientation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAlignGroupPivotToBoundingBoxCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteOnObjectNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveObjFromGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSelectionToGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeSelectionFromGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSubobjectGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUnusedSubobjectGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveCheckedUnderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveSelectionUnderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unparentCheckedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unparentSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeperator3 = new System.Windows.Forms.ToolStripSeparator();
            this.revealCheckedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCollapseAllNodes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExpandAllNodes = new System.Windows.Forms.ToolStripMenuItem();
            this.revealSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGuidLines = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHideGuidLines = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnhideGuidLines = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeleteGuidLines = new System.Windows.Forms.ToolStripMenuItem();
            this.seperatorRefresh = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListGroup48 = new System.Windows.Forms.ImageList(this.components);
            this.imageListGroup24 = new System.Windows.Forms.ImageList(this.components);
            this.imageListGroup32 = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageHierarchy.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tabPageGroups.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabPageList.SuspendLayout();
            this.panel01.SuspendLayout();
            this.panel5.SuspendLayout();
            this.mnuStripObjectList.SuspendLayout();
            this.tabPageRetopo.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScalePatchSubSize)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRetopoDebugOffset)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRetopoOffset)).BeginInit();
            this.panelParentRetopoZOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetopoZOffset)).BeginInit();
            this.mnuStripGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxMain.Controls.Add(this.tabControl1);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(267, 552);
            this.gbxMain.TabIndex = 135;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageHierarchy);
            this.tabControl1.Controls.Add(this.tabPageGroups);
            this.tabControl1.Controls.Add(this.tabPageList);
            this.tabControl1.Controls.Add(this.tabPageRetopo);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(267, 552);
            this.tabControl1.TabIndex = 139;
            // 
            // tabPageHierarchy
            // 
            this.tabPageHierarchy.Controls.Add(this.panel4);
            this.tabPageHierarchy.Controls.Add(this.cbxGroupPivotGoesWithObjects);
            this.tabPageHierarchy.Controls.Add(this.cbxHierarchicTransformEnabled);
            this.tabPageHierarchy.Controls.Add(this.lblMorphTargetHierarchy);
            this.tabPageHierarchy.Controls.Add(this.cbxOneLevelHierarchy);
            this.tabPageHierarchy.Controls.Add(this.treeViewHierarchy);
            this.tabPageHierarchy.Location = new System.Drawing.Point(4, 22);
            this.tabPageHierarchy.Name = "tabPageHierarchy";
            this.tabPageHierarchy.Size = new System.Drawing.Size(259, 526);
            this.tabPageHierarchy.TabIndex = 3;
            this.tabPageHierarchy.Text = "Hierarchy";
            this.tabPageHierarchy.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnSortByHierarchy);
            this.panel4.Location = new System.Drawing.Point(190, 37);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(70, 27);
            this.panel4.TabIndex = 188;
            // 
            // btnSortByHierarchy
            // 
            this.btnSortByHierarchy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSortByHierarchy.Location = new System.Drawing.Point(1, 3);
            this.btnSortByHierarchy.Name = "btnSortByHierarchy";
            this.btnSortByHierarchy.Size = new System.Drawing.Size(66, 20);
            this.btnSortByHierarchy.TabIndex = 186;
            this.btnSortByHierarchy.Text = "Sort By";
            this.btnSortByHierarchy.UseVisualStyleBackColor = true;
            // 
            // cbxGroupPivotGoesWithObjects
            // 
            this.cbxGroupPivotGoesWithObjects.Checked = true;
            this.cbxGroupPivotGoesWithObjects.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxGroupPivotGoesWithObjects.Enabled = false;
            this.cbxGroupPivotGoesWithObjects.Location = new System.Drawing.Point(16, 45);
            this.cbxGroupPivotGoesWithObjects.Name = "cbxGroupPivotGoesWithObjects";
            this.cbxGroupPivotGoesWithObjects.Size = new System.Drawing.Size(173, 19);
            this.cbxGroupPivotGoesWithObjects.TabIndex = 187;
            this.cbxGroupPivotGoesWithObjects.Text = "Group pivot goes with objects";
            this.cbxGroupPivotGoesWithObjects.UseVisualStyleBackColor = true;
            // 
            // cbxHierarchicTransformEnabled
            // 
            this.cbxHierarchicTransformEnabled.Location = new System.Drawing.Point(6, 23);
            this.cbxHierarchicTransformEnabled.Name = "cbxHierarchicTransformEnabled";
            this.cbxHierarchicTransformEnabled.Size = new System.Drawing.Size(178, 19);
            this.cbxHierarchicTransformEnabled.TabIndex = 180;
            this.cbxHierarchicTransformEnabled.Text = "Hierarchic transform enabled";
            this.cbxHierarchicTransformEnabled.UseVisualStyleBackColor = true;
            this.cbxHierarchicTransformEnabled.CheckedChanged += new System.EventHandler(this.cbxHierarchicTransformEnabled_CheckedChanged);
            // 
            // lblMorphTargetHierarchy
            // 
            this.lblMorphTargetHierarchy.Location = new System.Drawing.Point(3, 67);
            this.lblMorphTargetHierarchy.Name = "lblMorphTargetHierarchy";
            this.lblMorphTargetHierarchy.Size = new System.Drawing.Size(390, 13);
            this.lblMorphTargetHierarchy.TabIndex = 184;
            this.lblMorphTargetHierarchy.Text = "Morph Target:";
            this.lblMorphTargetHierarchy.Visible = false;
            // 
            // cbxOneLevelHierarchy
            // 
            this.cbxOneLevelHierarchy.Location = new System.Drawing.Point(6, 1);
            this.cbxOneLevelHierarchy.Name = "cbxOneLevelHierarchy";
            this.cbxOneLevelHierarchy.Size = new System.Drawing.Size(247, 23);
            this.cbxOneLevelHierarchy.TabIndex = 183;
            this.cbxOneLevelHierarchy.Text = "Constrain operation within one level only";
            this.cbxOneLevelHierarchy.UseVisualStyleBackColor = true;
            // 
            // treeViewHierarchy
            // 
            this.treeViewHierarchy.AllowDrop = true;
            this.treeViewHierarchy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewHierarchy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewHierarchy.HideSelection = false;
            this.treeViewHierarchy.ImageIndex = 0;
            this.treeViewHierarchy.ImageList = this.imageListGroup;
            this.treeViewHierarchy.LabelEdit = true;
            this.treeViewHierarchy.Location = new System.Drawing.Point(0, 66);
            this.treeViewHierarchy.Name = "treeViewHierarchy";
            this.treeViewHierarchy.SelectedImageIndex = 0;
            this.treeViewHierarchy.Size = new System.Drawing.Size(259, 458);
            this.treeViewHierarchy.TabIndex = 182;
            this.treeViewHierarchy.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewHierarchy_AfterLabelEdit);
            this.treeViewHierarchy.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewHierarchy_BeforeCheck);
            this.treeViewHierarchy.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewHierarchy_BeforeCollapse_1);
            this.treeViewHierarchy.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewHierarchy_BeforeExpand_1);
            this.treeViewHierarchy.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewHierarchy_AfterSelect);
            this.treeViewHierarchy.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewHierarchy_DragDrop);
            this.treeViewHierarchy.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewHierarchy_DragEnter);
            this.treeViewHierarchy.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewHierarchy_DragOver);
            this.treeViewHierarchy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewHierarchy_MouseDown);
            this.treeViewHierarchy.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewHierarchy_MouseMove);
            this.treeViewHierarchy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewHierarchy_MouseUp);
            // 
            // imageListGroup
            // 
            this.imageListGroup.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup.ImageStream")));
            this.imageListGroup.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup.Images.SetKeyName(0, "Group.gif");
            this.imageListGroup.Images.SetKeyName(1, "Object_HardE.gif");
            this.imageListGroup.Images.SetKeyName(2, "Object_Include_HardE.gif");
            this.imageListGroup.Images.SetKeyName(3, "Object_Freeze.gif");
            this.imageListGroup.Images.SetKeyName(4, "ObjHidden.gif");
            this.imageListGroup.Images.SetKeyName(5, "ObjSelectedFreezed.gif");
            this.imageListGroup.Images.SetKeyName(6, "Camera.gif");
            this.imageListGroup.Images.SetKeyName(7, "Camera_Include.gif");
            this.imageListGroup.Images.SetKeyName(8, "cameraHidden.gif");
            this.imageListGroup.Images.SetKeyName(9, "Camera_Freeze.gif");
            this.imageListGroup.Images.SetKeyName(10, "group_Polygon.gif");
            this.imageListGroup.Images.SetKeyName(11, "group_Edge.gif");
            this.imageListGroup.Images.SetKeyName(12, "group_Vertex.gif");
            this.imageListGroup.Images.SetKeyName(13, "PolyGroup.gif");
            this.imageListGroup.Images.SetKeyName(14, "EdgeGroup.gif");
            this.imageListGroup.Images.SetKeyName(15, "VertexGroup.gif");
            this.imageListGroup.Images.SetKeyName(16, "SceneGroup.gif");
            this.imageListGroup.Images.SetKeyName(17, "Instance.gif");
            this.imageListGroup.Images.SetKeyName(18, "Spline.gif");
            this.imageListGroup.Images.SetKeyName(19, "Spline_Include.gif");
            this.imageListGroup.Images.SetKeyName(20, "Spline_Freeze.gif");
            this.imageListGroup.Images.SetKeyName(21, "Guide.gif");
            this.imageListGroup.Images.SetKeyName(22, "Guide_Include.gif");
            this.imageListGroup.Images.SetKeyName(23, "Guide_Freeze.gif");
            this.imageListGroup.Images.SetKeyName(24, "Object.gif");
            this.imageListGroup.Images.SetKeyName(25, "Object_Include.gif");
            this.imageListGroup.Images.SetKeyName(26, "Object_Freeze2.gif");
            this.imageListGroup.Images.SetKeyName(27, "Spline2.gif");
            this.imageListGroup.Images.SetKeyName(28, "Spline3.gif");
            this.imageListGroup.Images.SetKeyName(29, "Spline4.gif");
            this.imageListGroup.Images.SetKeyName(30, "SplineAB1.gif");
            this.imageListGroup.Images.SetKeyName(31, "SplineAB2.gif");
            this.imageListGroup.Images.SetKeyName(32, "SplineAB3.gif");
            this.imageListGroup.Images.SetKeyName(33, "Camera_Hidden.gif");
            this.imageListGroup.Images.SetKeyName(34, "Guide_Hidden.gif");
            this.imageListGroup.Images.SetKeyName(35, "Object_Hidden.gif");
            this.imageListGroup.Images.SetKeyName(36, "Object_Hidden2.gif");
            this.imageListGroup.Images.SetKeyName(37, "Spline_Hidden.gif");
            this.imageListGroup.Images.SetKeyName(38, "SplineHidden2.gif");
            this.imageListGroup.Images.SetKeyName(39, "SplineABHidden.gif");
            this.imageListGroup.Images.SetKeyName(40, "Lattice_Normal.gif");
            this.imageListGroup.Images.SetKeyName(41, "Lattice_Freeze.gif");
            this.imageListGroup.Images.SetKeyName(42, "Lattice_Hidden.gif");
            this.imageListGroup.Images.SetKeyName(43, "Lattice_Selected.gif");
            // 
            // tabPageGroups
            // 
            this.tabPageGroups.Controls.Add(this.panel6);
            this.tabPageGroups.Controls.Add(this.lblMorphTarget);
            this.tabPageGroups.Controls.Add(this.cbxOneLevel);
            this.tabPageGroups.Controls.Add(this.cbxRefreshGroup);
            this.tabPageGroups.Controls.Add(this.cbxRenameGroup);
            this.tabPageGroups.Controls.Add(this.cbxClearGroups);
            this.tabPageGroups.Controls.Add(this.cbxNewGroup);
            this.tabPageGroups.Controls.Add(this.treeViewGroups);
            this.tabPageGroups.Location = new System.Drawing.Point(4, 22);
            this.tabPageGroups.Name = "tabPageGroups";
            this.tabPageGroups.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGroups.Size = new System.Drawing.Size(259, 526);
            this.tabPageGroups.TabIndex = 0;
            this.tabPageGroups.Text = "Object Groups";
            this.tabPageGroups.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnSortBy);
            this.panel6.Location = new System.Drawing.Point(194, 23);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(70, 27);
            this.panel6.TabIndex = 189;
            // 
            // btnSortBy
            // 
            this.btnSortBy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSortBy.Location = new System.Drawing.Point(2, 4);
            this.btnSortBy.Name = "btnSortBy";
            this.btnSortBy.Size = new System.Drawing.Size(66, 20);
            this.btnSortBy.TabIndex = 181;
            this.btnSortBy.Text = "Sort By";
            this.btnSortBy.UseVisualStyleBackColor = true;
            // 
            // lblMorphTarget
            // 
            this.lblMorphTarget.Location = new System.Drawing.Point(3, 34);
            this.lblMorphTarget.Name = "lblMorphTarget";
            this.lblMorphTarget.Size = new System.Drawing.Size(181, 13);
            this.lblMorphTarget.TabIndex = 179;
            this.lblMorphTarget.Text = "Morph Target:";
            this.lblMorphTarget.Visible = false;
            this.lblMorphTarget.DoubleClick += new System.EventHandler(this.lblMorphTarget_DoubleClick);
            // 
            // cbxOneLevel
            // 
            this.cbxOneLevel.Location = new System.Drawing.Point(6, 3);
            this.cbxOneLevel.Name = "cbxOneLevel";
            this.cbxOneLevel.Size = new System.Drawing.Size(247, 23);
            this.cbxOneLevel.TabIndex = 178;
            this.cbxOneLevel.Text = "Constrain operation within one level only";
            this.cbxOneLevel.UseVisualStyleBackColor = true;
            // 
            // cbxRefreshGroup
            // 
            this.cbxRefreshGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRefreshGroup.AutoCheck = false;
            this.cbxRefreshGroup.Location = new System.Drawing.Point(237, 6);
            this.cbxRefreshGroup.Name = "cbxRefreshGroup";
            this.cbxRefreshGroup.Size = new System.Drawing.Size(12, 23);
            this.cbxRefreshGroup.TabIndex = 177;
            this.cbxRefreshGroup.Text = "Refresh";
            this.cbxRefreshGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRefreshGroup.Visible = false;
            this.cbxRefreshGroup.Click += new System.EventHandler(this.cbxRefreshGroup_Click);
            // 
            // cbxRenameGroup
            // 
            this.cbxRenameGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRenameGroup.AutoCheck = false;
            this.cbxRenameGroup.Location = new System.Drawing.Point(217, 6);
            this.cbxRenameGroup.Name = "cbxRenameGroup";
            this.cbxRenameGroup.Size = new System.Drawing.Size(14, 23);
            this.cbxRenameGroup.TabIndex = 176;
            this.cbxRenameGroup.Text = "Rename";
            this.cbxRenameGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRenameGroup.Visible = false;
            this.cbxRenameGroup.Click += new System.EventHandler(this.cbxRenameGroup_Click);
            // 
            // cbxClearGroups
            // 
            this.cbxClearGroups.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxClearGroups.AutoCheck = false;
            this.cbxClearGroups.Location = new System.Drawing.Point(229, 6);
            this.cbxClearGroups.Name = "cbxClearGroups";
            this.cbxClearGroups.Size = new System.Drawing.Size(10, 23);
            this.cbxClearGroups.TabIndex = 174;
            this.cbxClearGroups.Text = "Clear";
            this.cbxClearGroups.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxClearGroups.Visible = false;
            this.cbxClearGroups.Click += new System.EventHandler(this.cbxClearGroups_Click);
            // 
            // cbxNewGroup
            // 
            this.cbxNewGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxNewGroup.AutoCheck = false;
            this.cbxNewGroup.Location = new System.Drawing.Point(211, 6);
            this.cbxNewGroup.Name = "cbxNewGroup";
            this.cbxNewGroup.Size = new System.Drawing.Size(12, 23);
            this.cbxNewGroup.TabIndex = 175;
            this.cbxNewGroup.Text = "New Group";
            this.cbxNewGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxNewGroup.Visible = false;
            this.cbxNewGroup.Click += new System.EventHandler(this.cbxNewGroup_Click);
            // 
            // treeViewGroups
            // 
            this.treeViewGroups.AllowDrop = true;
            this.treeViewGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewGroups.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewGroups.HideSelection = false;
            this.treeViewGroups.ImageIndex = 0;
            this.treeViewGroups.ImageList = this.imageListGroup;
            this.treeViewGroups.LabelEdit = true;
            this.treeViewGroups.Location = new System.Drawing.Point(0, 51);
            this.treeViewGroups.Name = "treeViewGroups";
            this.treeViewGroups.SelectedImageIndex = 0;
            this.treeViewGroups.Size = new System.Drawing.Size(259, 475);
            this.treeViewGroups.TabIndex = 0;
            this.treeViewGroups.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewGroups_AfterLabelEdit);
            this.treeViewGroups.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewGroups_BeforeCheck);
            this.treeViewGroups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewGroups_AfterSelect);
            this.treeViewGroups.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewGroups_DragDrop);
            this.treeViewGroups.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewGroups_DragEnter);
            this.treeViewGroups.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewGroups_DragOver);
            this.treeViewGroups.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewGroups_MouseDown);
            this.treeViewGroups.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewGroups_MouseMove);
            this.treeViewGroups.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewGroups_MouseUp);
            // 
            // tabPageList
            // 
            this.tabPageList.Controls.Add(this.panel01);
            this.tabPageList.Location = new System.Drawing.Point(4, 22);
            this.tabPageList.Name = "tabPageList";
            this.tabPageList.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageList.Size = new System.Drawing.Size(259, 526);
            this.tabPageList.TabIndex = 1;
            this.tabPageList.Text = "Object List";
            this.tabPageList.UseVisualStyleBackColor = true;
            // 
            // panel01
            // 
            this.panel01.Controls.Add(this.panel5);
            this.panel01.Controls.Add(this.btnRefresh);
            this.panel01.Controls.Add(this.characterListView);
            this.panel01.Controls.Add(this.btnUnhide);
            this.panel01.Controls.Add(this.btnRename);
            this.panel01.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel01.Location = new System.Drawing.Point(3, 3);
            this.panel01.Name = "panel01";
            this.panel01.Size = new System.Drawing.Size(253, 520);
            this.panel01.TabIndex = 136;
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.cbxAddToGroup);
            this.panel5.Controls.Add(this.cbxCuplicate);
            this.panel5.Controls.Add(this.cbxRename);
            this.panel5.Controls.Add(this.groupListView);
            this.panel5.Controls.Add(this.cbxDeleteGroup);
            this.panel5.Controls.Add(this.cbxRemovGroup);
            this.panel5.Controls.Add(this.cbxSelectByGroup);
            this.panel5.Controls.Add(this.cbxMakeGroup);
            this.panel5.Location = new System.Drawing.Point(3, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(19, 19);
            this.panel5.TabIndex = 138;
            this.panel5.Visible = false;
            // 
            // cbxAddToGroup
            // 
            this.cbxAddToGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAddToGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAddToGroup.AutoCheck = false;
            this.cbxAddToGroup.Location = new System.Drawing.Point(-95, 100);
            this.cbxAddToGroup.Name = "cbxAddToGroup";
            this.cbxAddToGroup.Size = new System.Drawing.Size(106, 23);
            this.cbxAddToGroup.TabIndex = 173;
            this.cbxAddToGroup.Text = "Add to Group";
            this.cbxAddToGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxAddToGroup.Click += new System.EventHandler(this.cbxAddToGroup_Click);
            // 
            // cbxCuplicate
            // 
            this.cbxCuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxCuplicate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCuplicate.AutoCheck = false;
            this.cbxCuplicate.Location = new System.Drawing.Point(-95, 76);
            this.cbxCuplicate.Name = "cbxCuplicate";
            this.cbxCuplicate.Size = new System.Drawing.Size(106, 23);
            this.cbxCuplicate.TabIndex = 172;
            this.cbxCuplicate.Text = "Duplicate";
            this.cbxCuplicate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCuplicate.Click += new System.EventHandler(this.cbxCuplicate_Click);
            // 
            // cbxRename
            // 
            this.cbxRename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxRename.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRename.AutoCheck = false;
            this.cbxRename.Location = new System.Drawing.Point(-95, 28);
            this.cbxRename.Name = "cbxRename";
            this.cbxRename.Size = new System.Drawing.Size(106, 23);
            this.cbxRename.TabIndex = 171;
            this.cbxRename.Text = "Rename";
            this.cbxRename.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRename.Click += new System.EventHandler(this.cbxRename_Click);
            // 
            // groupListView
            // 
            this.groupListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupListView.BackColor = System.Drawing.Color.Silver;
            this.groupListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.GroupName});
            this.groupListView.FullRowSelect = true;
            this.groupListView.GridLines = true;
            this.groupListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.groupListView.HideSelection = false;
            this.groupListView.Location = new System.Drawing.Point(0, 0);
            this.groupListView.Name = "groupListView";
            this.groupListView.Size = new System.Drawing.Size(0, 187);
            this.groupListView.TabIndex = 170;
            this.groupListView.UseCompatibleStateImageBehavior = false;
            this.groupListView.View = System.Windows.Forms.View.Details;
            this.groupListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.groupListView_AfterLabelEdit);
            this.groupListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.groupListView_MouseDown);
            // 
            // GroupName
            // 
            this.GroupName.Text = "Group Name";
            this.GroupName.Width = 300;
            // 
            // cbxDeleteGroup
            // 
            this.cbxDeleteGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDeleteGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDeleteGroup.AutoCheck = false;
            this.cbxDeleteGroup.Location = new System.Drawing.Point(-95, 161);
            this.cbxDeleteGroup.Name = "cbxDeleteGroup";
            this.cbxDeleteGroup.Size = new System.Drawing.Size(106, 23);
            this.cbxDeleteGroup.TabIndex = 169;
            this.cbxDeleteGroup.Text = "Delete Group";
            this.cbxDeleteGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxDeleteGroup.Click += new System.EventHandler(this.cbxDeleteGroup_Click);
            // 
            // cbxRemovGroup
            // 
            this.cbxRemovGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxRemovGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemovGroup.AutoCheck = false;
            this.cbxRemovGroup.Location = new System.Drawing.Point(-95, 124);
            this.cbxRemovGroup.Name = "cbxRemovGroup";
            this.cbxRemovGroup.Size = new System.Drawing.Size(106, 34);
            this.cbxRemovGroup.TabIndex = 168;
            this.cbxRemovGroup.Text = "Remove from Group";
            this.cbxRemovGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRemovGroup.Click += new System.EventHandler(this.cbxRemovGroup_Click);
            // 
            // cbxSelectByGroup
            // 
            this.cbxSelectByGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxSelectByGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectByGroup.AutoCheck = false;
            this.cbxSelectByGroup.Location = new System.Drawing.Point(-95, 52);
            this.cbxSelectByGroup.Name = "cbxSelectByGroup";
            this.cbxSelectByGroup.Size = new System.Drawing.Size(106, 23);
            this.cbxSelectByGroup.TabIndex = 166;
            this.cbxSelectByGroup.Text = "Select by Group";
            this.cbxSelectByGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSelectByGroup.Click += new System.EventHandler(this.cbxSelectByGroup_Click);
            // 
            // cbxMakeGroup
            // 
            this.cbxMakeGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMakeGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMakeGroup.AutoCheck = false;
            this.cbxMakeGroup.Location = new System.Drawing.Point(-95, 12);
            this.cbxMakeGroup.Name = "cbxMakeGroup";
            this.cbxMakeGroup.Size = new System.Drawing.Size(106, 23);
            this.cbxMakeGroup.TabIndex = 167;
            this.cbxMakeGroup.Text = "Create New";
            this.cbxMakeGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMakeGroup.Visible = false;
            this.cbxMakeGroup.Click += new System.EventHandler(this.cbxMakeGroup_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(170, 5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 8;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Visible = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // characterListView
            // 
            this.characterListView.BackColor = System.Drawing.Color.Silver;
            this.characterListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader8,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader7,
            this.columnHeader6});
            this.characterListView.ContextMenuStrip = this.mnuStripObjectList;
            this.characterListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.characterListView.FullRowSelect = true;
            this.characterListView.HideSelection = false;
            this.characterListView.LabelEdit = true;
            this.characterListView.Location = new System.Drawing.Point(0, 0);
            this.characterListView.Name = "characterListView";
            this.characterListView.Size = new System.Drawing.Size(253, 520);
            this.characterListView.TabIndex = 5;
            this.characterListView.UseCompatibleStateImageBehavior = false;
            this.characterListView.View = System.Windows.Forms.View.Details;
            this.characterListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.characterListView_ColumnClick);
            this.characterListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.characterListView_MouseDown);
            this.characterListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.characterListView_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Object";
            this.columnHeader1.Width = 77;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Status";
            this.columnHeader8.Width = 37;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Num Faces";
            this.columnHeader2.Width = 70;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Num Verts";
            this.columnHeader3.Width = 61;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Size";
            this.columnHeader4.Width = 165;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Num Meshes";
            this.columnHeader5.Width = 99;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Spline Length";
            this.columnHeader7.Width = 80;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Type";
            this.columnHeader6.Width = 55;
            // 
            // mnuStripObjectList
            // 
            this.mnuStripObjectList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.hideUnhideToolStripMenuItem,
            this.freezeUnfreezeToolStripMenuItem,
            this.duplicateToolStripMenuItem1,
            this.rederOptionsToolStripMenuItem,
            this.toolStripMenuItem8,
            this.addToRetopReferenceListToolStripMenuItem,
            this.removeFromRetopoReferenceListToolStripMenuItem,
            this.toolStripMenuItem9,
            this.setAsMorphTargetToolStripMenuItem1});
            this.mnuStripObjectList.Name = "mnuStripObjectList";
            this.mnuStripObjectList.Size = new System.Drawing.Size(266, 214);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // hideUnhideToolStripMenuItem
            // 
            this.hideUnhideToolStripMenuItem.Name = "hideUnhideToolStripMenuItem";
            this.hideUnhideToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.hideUnhideToolStripMenuItem.Text = "Hide/Unhide (MMB)";
            // 
            // freezeUnfreezeToolStripMenuItem
            // 
            this.freezeUnfreezeToolStripMenuItem.Name = "freezeUnfreezeToolStripMenuItem";
            this.freezeUnfreezeToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.freezeUnfreezeToolStripMenuItem.Text = "Freeze/Unfreeze";
            // 
            // duplicateToolStripMenuItem1
            // 
            this.duplicateToolStripMenuItem1.Name = "duplicateToolStripMenuItem1";
            this.duplicateToolStripMenuItem1.Size = new System.Drawing.Size(265, 22);
            this.duplicateToolStripMenuItem1.Text = "Duplicate";
            // 
            // rederOptionsToolStripMenuItem
            // 
            this.rederOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.solidToolStripMenuItem,
            this.solidGrayToolStripMenuItem,
            this.transparentToolStripMenuItem,
            this.wireMeshToolStripMenuItem,
            this.toolStripMenuItem7,
            this.normalEdgesToolStripMenuItem,
            this.sharpEdgesToolStripMenuItem,
            this.smoothEdgesToolStripMenuItem});
            this.rederOptionsToolStripMenuItem.Name = "rederOptionsToolStripMenuItem";
            this.rederOptionsToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.rederOptionsToolStripMenuItem.Text = "Render Options";
            // 
            // solidToolStripMenuItem
            // 
            this.solidToolStripMenuItem.Name = "solidToolStripMenuItem";
            this.solidToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.solidToolStripMenuItem.Text = "Solid";
            // 
            // solidGrayToolStripMenuItem
            // 
            this.solidGrayToolStripMenuItem.Name = "solidGrayToolStripMenuItem";
            this.solidGrayToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.solidGrayToolStripMenuItem.Text = "Solid Gray";
            // 
            // transparentToolStripMenuItem
            // 
            this.transparentToolStripMenuItem.Name = "transparentToolStripMenuItem";
            this.transparentToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.transparentToolStripMenuItem.Text = "Transparent";
            // 
            // wireMeshToolStripMenuItem
            // 
            this.wireMeshToolStripMenuItem.Name = "wireMeshToolStripMenuItem";
            this.wireMeshToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.wireMeshToolStripMenuItem.Text = "Wire Mesh";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(147, 6);
            // 
            // normalEdgesToolStripMenuItem
            // 
            this.normalEdgesToolStripMenuItem.Name = "normalEdgesToolStripMenuItem";
            this.normalEdgesToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.normalEdgesToolStripMenuItem.Text = "Normal Edges";
            // 
            // sharpEdgesToolStripMenuItem
            // 
            this.sharpEdgesToolStripMenuItem.Name = "sharpEdgesToolStripMenuItem";
            this.sharpEdgesToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.sharpEdgesToolStripMenuItem.Text = "Sharp Edges";
            // 
            // smoothEdgesToolStripMenuItem
            // 
            this.smoothEdgesToolStripMenuItem.Name = "smoothEdgesToolStripMenuItem";
            this.smoothEdgesToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.smoothEdgesToolStripMenuItem.Text = "Smooth Edges";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(262, 6);
            // 
            // addToRetopReferenceListToolStripMenuItem
            // 
            this.addToRetopReferenceListToolStripMenuItem.Name = "addToRetopReferenceListToolStripMenuItem";
            this.addToRetopReferenceListToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.addToRetopReferenceListToolStripMenuItem.Text = "Add To Retopo Reference List";
            // 
            // removeFromRetopoReferenceListToolStripMenuItem
            // 
            this.removeFromRetopoReferenceListToolStripMenuItem.Name = "removeFromRetopoReferenceListToolStripMenuItem";
            this.removeFromRetopoReferenceListToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
            this.removeFromRetopoReferenceListToolStripMenuItem.Text = "Remove From Retopo Reference List";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(262, 6);
            // 
            // setAsMorphTargetToolStripMenuItem1
            // 
            this.setAsMorphTargetToolStripMenuItem1.Name = "setAsMorphTargetToolStripMenuItem1";
            this.setAsMorphTargetToolStripMenuItem1.Size = new System.Drawing.Size(265, 22);
            this.setAsMorphTargetToolStripMenuItem1.Text = "Set As Morph Target";
            this.setAsMorphTargetToolStripMenuItem1.Click += new System.EventHandler(this.setAsMorphTargetToolStripMenuItem1_Click);
            // 
            // btnUnhide
            // 
            this.btnUnhide.Location = new System.Drawing.Point(84, 5);
            this.btnUnhide.Name = "btnUnhide";
            this.btnUnhide.Size = new System.Drawing.Size(85, 23);
            this.btnUnhide.TabIndex = 7;
            this.btnUnhide.Text = "Hide/Unhide";
            this.btnUnhide.Visible = false;
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(7, 5);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(75, 23);
            this.btnRename.TabIndex = 6;
            this.btnRename.Text = "Rename";
            this.btnRename.Visible = false;
            // 
            // tabPageRetopo
            // 
            this.tabPageRetopo.Controls.Add(this.label2);
            this.tabPageRetopo.Controls.Add(this.panel3);
            this.tabPageRetopo.Controls.Add(this.panel2);
            this.tabPageRetopo.Controls.Add(this.cbxUsingVertexNormalForRetopoSnapOnTransform);
            this.tabPageRetopo.Controls.Add(this.panel1);
            this.tabPageRetopo.Controls.Add(this.panelParentRetopoZOffset);
            this.tabPageRetopo.Controls.Add(this.nudRetopoZOffset);
            this.tabPageRetopo.Controls.Add(this.label60);
            this.tabPageRetopo.Controls.Add(this.cbxRetopoModeEnabled);
            this.tabPageRetopo.Controls.Add(this.btnClearRetopo);
            this.tabPageRetopo.Controls.Add(this.btnRefreshRetopo);
            this.tabPageRetopo.Controls.Add(this.btnRemoveBySceneSelectionRetopo);
            this.tabPageRetopo.Controls.Add(this.btnRemoveRetopo);
            this.tabPageRetopo.Controls.Add(this.btnAddFromSceneSelectionRetopo);
            this.tabPageRetopo.Controls.Add(this.listViewRetopoRef);
            this.tabPageRetopo.Location = new System.Drawing.Point(4, 22);
            this.tabPageRetopo.Name = "tabPageRetopo";
            this.tabPageRetopo.Size = new System.Drawing.Size(259, 526);
            this.tabPageRetopo.TabIndex = 2;
            this.tabPageRetopo.Text = "Retopo Reference List";
            this.tabPageRetopo.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 384);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 168;
            this.label2.Text = "Reference Objects";
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.ctrlScalePatchSubSize);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.txtPatchSubSize);
            this.panel3.Enabled = false;
            this.panel3.Location = new System.Drawing.Point(12, 122);
            this.panel3.MinimumSize = new System.Drawing.Size(238, 35);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(238, 35);
            this.panel3.TabIndex = 167;
            // 
            // ctrlScalePatchSubSize
            // 
            this.ctrlScalePatchSubSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlScalePatchSubSize.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScalePatchSubSize.Image")));
            this.ctrlScalePatchSubSize.Location = new System.Drawing.Point(217, 6);
            this.ctrlScalePatchSubSize.Name = "ctrlScalePatchSubSize";
            this.ctrlScalePatchSubSize.Size = new System.Drawing.Size(16, 20);
            this.ctrlScalePatchSubSize.TabIndex = 164;
            this.ctrlScalePatchSubSize.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 13);
            this.label1.TabIndex = 162;
            this.label1.Text = "Patch subdivision size";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPatchSubSize
            // 
            this.txtPatchSubSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPatchSubSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPatchSubSize.Location = new System.Drawing.Point(157, 6);
            this.txtPatchSubSize.Name = "txtPatchSubSize";
            this.txtPatchSubSize.Size = new System.Drawing.Size(59, 20);
            this.txtPatchSubSize.TabIndex = 163;
            this.txtPatchSubSize.Text = "0";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnDetectRetopoDebugOffset);
            this.panel2.Controls.Add(this.lblRetopoDebugOffset);
            this.panel2.Controls.Add(this.cbxRetopoDebugOffsetEnabled);
            this.panel2.Controls.Add(this.txtRetopoDebugOffset);
            this.panel2.Controls.Add(this.ctrlScaleRetopoDebugOffset);
            this.panel2.Location = new System.Drawing.Point(12, 227);
            this.panel2.MinimumSize = new System.Drawing.Size(238, 63);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(238, 63);
            this.panel2.TabIndex = 166;
            // 
            // btnDetectRetopoDebugOffset
            // 
            this.btnDetectRetopoDebugOffset.Enabled = false;
            this.btnDetectRetopoDebugOffset.Location = new System.Drawing.Point(6, 32);
            this.btnDetectRetopoDebugOffset.Name = "btnDetectRetopoDebugOffset";
            this.btnDetectRetopoDebugOffset.Size = new System.Drawing.Size(223, 23);
            this.btnDetectRetopoDebugOffset.TabIndex = 164;
            this.btnDetectRetopoDebugOffset.Text = "Detect Max Offset In Scene";
            this.btnDetectRetopoDebugOffset.UseVisualStyleBackColor = true;
            this.btnDetectRetopoDebugOffset.Click += new System.EventHandler(this.btnDetectRetopoDebugOffset_Click);
            // 
            // lblRetopoDebugOffset
            // 
            this.lblRetopoDebugOffset.Enabled = false;
            this.lblRetopoDebugOffset.Location = new System.Drawing.Point(75, 9);
            this.lblRetopoDebugOffset.Name = "lblRetopoDebugOffset";
            this.lblRetopoDebugOffset.Size = new System.Drawing.Size(70, 13);
            this.lblRetopoDebugOffset.TabIndex = 160;
            this.lblRetopoDebugOffset.Text = "Debug Offset";
            this.lblRetopoDebugOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxRetopoDebugOffsetEnabled
            // 
            this.cbxRetopoDebugOffsetEnabled.Location = new System.Drawing.Point(6, 8);
            this.cbxRetopoDebugOffsetEnabled.Name = "cbxRetopoDebugOffsetEnabled";
            this.cbxRetopoDebugOffsetEnabled.Size = new System.Drawing.Size(65, 17);
            this.cbxRetopoDebugOffsetEnabled.TabIndex = 163;
            this.cbxRetopoDebugOffsetEnabled.Text = "Enabled";
            this.cbxRetopoDebugOffsetEnabled.UseVisualStyleBackColor = true;
            this.cbxRetopoDebugOffsetEnabled.CheckedChanged += new System.EventHandler(this.cbxRetopoDebugOffsetEnabled_CheckedChanged);
            // 
            // txtRetopoDebugOffset
            // 
            this.txtRetopoDebugOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRetopoDebugOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRetopoDebugOffset.Enabled = false;
            this.txtRetopoDebugOffset.Location = new System.Drawing.Point(157, 7);
            this.txtRetopoDebugOffset.Name = "txtRetopoDebugOffset";
            this.txtRetopoDebugOffset.Size = new System.Drawing.Size(59, 20);
            this.txtRetopoDebugOffset.TabIndex = 161;
            this.txtRetopoDebugOffset.Text = "0";
            // 
            // ctrlScaleRetopoDebugOffset
            // 
            this.ctrlScaleRetopoDebugOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlScaleRetopoDebugOffset.Enabled = false;
            this.ctrlScaleRetopoDebugOffset.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRetopoDebugOffset.Image")));
            this.ctrlScaleRetopoDebugOffset.Location = new System.Drawing.Point(217, 7);
            this.ctrlScaleRetopoDebugOffset.Name = "ctrlScaleRetopoDebugOffset";
            this.ctrlScaleRetopoDebugOffset.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRetopoDebugOffset.TabIndex = 162;
            this.ctrlScaleRetopoDebugOffset.TabStop = false;
            // 
            // cbxUsingVertexNormalForRetopoSnapOnTransform
            // 
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.Location = new System.Drawing.Point(12, 91);
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.Name = "cbxUsingVertexNormalForRetopoSnapOnTransform";
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.Size = new System.Drawing.Size(301, 17);
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.TabIndex = 165;
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.Text = "Using Vertex Normal For Snap On Transform";
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.UseVisualStyleBackColor = true;
            this.cbxUsingVertexNormalForRetopoSnapOnTransform.CheckedChanged += new System.EventHandler(this.cbxUsingVertexNormalForRetopoSnapOnTransform_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbxUseCameraDirectionForOffset);
            this.panel1.Controls.Add(this.lblRetopoOffset);
            this.panel1.Controls.Add(this.cbxRetopoOffsetEnabled);
            this.panel1.Controls.Add(this.txtRetopoOffset);
            this.panel1.Controls.Add(this.ctrlScaleRetopoOffset);
            this.panel1.Location = new System.Drawing.Point(12, 164);
            this.panel1.MinimumSize = new System.Drawing.Size(238, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(238, 56);
            this.panel1.TabIndex = 164;
            // 
            // cbxUseCameraDirectionForOffset
            // 
            this.cbxUseCameraDirectionForOffset.Enabled = false;
            this.cbxUseCameraDirectionForOffset.Location = new System.Drawing.Point(6, 35);
            this.cbxUseCameraDirectionForOffset.Name = "cbxUseCameraDirectionForOffset";
            this.cbxUseCameraDirectionForOffset.Size = new System.Drawing.Size(223, 17);
            this.cbxUseCameraDirectionForOffset.TabIndex = 164;
            this.cbxUseCameraDirectionForOffset.Text = "Enforce camera direction for offset";
            this.cbxUseCameraDirectionForOffset.UseVisualStyleBackColor = true;
            this.cbxUseCameraDirectionForOffset.CheckedChanged += new System.EventHandler(this.cbxUseCameraDirectionForOffset_CheckedChanged);
            // 
            // lblRetopoOffset
            // 
            this.lblRetopoOffset.Enabled = false;
            this.lblRetopoOffset.Location = new System.Drawing.Point(75, 9);
            this.lblRetopoOffset.Name = "lblRetopoOffset";
            this.lblRetopoOffset.Size = new System.Drawing.Size(73, 13);
            this.lblRetopoOffset.TabIndex = 160;
            this.lblRetopoOffset.Text = "Retopo Offset";
            this.lblRetopoOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxRetopoOffsetEnabled
            // 
            this.cbxRetopoOffsetEnabled.Location = new System.Drawing.Point(6, 8);
            this.cbxRetopoOffsetEnabled.Name = "cbxRetopoOffsetEnabled";
            this.cbxRetopoOffsetEnabled.Size = new System.Drawing.Size(65, 17);
            this.cbxRetopoOffsetEnabled.TabIndex = 163;
            this.cbxRetopoOffsetEnabled.Text = "Enabled";
            this.cbxRetopoOffsetEnabled.UseVisualStyleBackColor = true;
            this.cbxRetopoOffsetEnabled.CheckedChanged += new System.EventHandler(this.cbxRetopoOffsetEnabled_CheckedChanged);
            // 
            // txtRetopoOffset
            // 
            this.txtRetopoOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRetopoOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRetopoOffset.Enabled = false;
            this.txtRetopoOffset.Location = new System.Drawing.Point(157, 7);
            this.txtRetopoOffset.Name = "txtRetopoOffset";
            this.txtRetopoOffset.Size = new System.Drawing.Size(76, 20);
            this.txtRetopoOffset.TabIndex = 161;
            this.txtRetopoOffset.Text = "0";
            // 
            // ctrlScaleRetopoOffset
            // 
            this.ctrlScaleRetopoOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlScaleRetopoOffset.Enabled = false;
            this.ctrlScaleRetopoOffset.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRetopoOffset.Image")));
            this.ctrlScaleRetopoOffset.Location = new System.Drawing.Point(217, 7);
            this.ctrlScaleRetopoOffset.Name = "ctrlScaleRetopoOffset";
            this.ctrlScaleRetopoOffset.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRetopoOffset.TabIndex = 162;
            this.ctrlScaleRetopoOffset.TabStop = false;
            this.ctrlScaleRetopoOffset.Visible = false;
            // 
            // panelParentRetopoZOffset
            // 
            this.panelParentRetopoZOffset.BackColor = System.Drawing.Color.Gray;
            this.panelParentRetopoZOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentRetopoZOffset.Controls.Add(this.panelChildRetopoZOffset);
            this.panelParentRetopoZOffset.Location = new System.Drawing.Point(59, 55);
            this.panelParentRetopoZOffset.Name = "panelParentRetopoZOffset";
            this.panelParentRetopoZOffset.Size = new System.Drawing.Size(191, 20);
            this.panelParentRetopoZOffset.TabIndex = 159;
            // 
            // panelChildRetopoZOffset
            // 
            this.panelChildRetopoZOffset.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildRetopoZOffset.Location = new System.Drawing.Point(0, 0);
            this.panelChildRetopoZOffset.Name = "panelChildRetopoZOffset";
            this.panelChildRetopoZOffset.Size = new System.Drawing.Size(24, 20);
            this.panelChildRetopoZOffset.TabIndex = 6;
            // 
            // nudRetopoZOffset
            // 
            this.nudRetopoZOffset.AllowDrop = true;
            this.nudRetopoZOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudRetopoZOffset.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudRetopoZOffset.Location = new System.Drawing.Point(12, 56);
            this.nudRetopoZOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRetopoZOffset.Name = "nudRetopoZOffset";
            this.nudRetopoZOffset.Size = new System.Drawing.Size(47, 20);
            this.nudRetopoZOffset.TabIndex = 158;
            this.nudRetopoZOffset.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(9, 36);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(241, 13);
            this.label60.TabIndex = 157;
            this.label60.Text = "Retopo Z  render offset(Default: 80)";
            // 
            // cbxRetopoModeEnabled
            // 
            this.cbxRetopoModeEnabled.Location = new System.Drawing.Point(12, 9);
            this.cbxRetopoModeEnabled.Name = "cbxRetopoModeEnabled";
            this.cbxRetopoModeEnabled.Size = new System.Drawing.Size(149, 17);
            this.cbxRetopoModeEnabled.TabIndex = 15;
            this.cbxRetopoModeEnabled.Text = "Retopo mode enabled";
            this.cbxRetopoModeEnabled.UseVisualStyleBackColor = true;
            this.cbxRetopoModeEnabled.CheckedChanged += new System.EventHandler(this.cbxRetopoModeEnabled_CheckedChanged);
            // 
            // btnClearRetopo
            // 
            this.btnClearRetopo.Location = new System.Drawing.Point(134, 357);
            this.btnClearRetopo.Name = "btnClearRetopo";
            this.btnClearRetopo.Size = new System.Drawing.Size(62, 23);
            this.btnClearRetopo.TabIndex = 14;
            this.btnClearRetopo.Text = "Clear";
            this.btnClearRetopo.UseVisualStyleBackColor = true;
            this.btnClearRetopo.Click += new System.EventHandler(this.btnClearRetopo_Click);
            // 
            // btnRefreshRetopo
            // 
            this.btnRefreshRetopo.Location = new System.Drawing.Point(73, 357);
            this.btnRefreshRetopo.Name = "btnRefreshRetopo";
            this.btnRefreshRetopo.Size = new System.Drawing.Size(62, 23);
            this.btnRefreshRetopo.TabIndex = 13;
            this.btnRefreshRetopo.Text = "Refresh";
            this.btnRefreshRetopo.UseVisualStyleBackColor = true;
            this.btnRefreshRetopo.Click += new System.EventHandler(this.btnRefreshRetopo_Click);
            // 
            // btnRemoveBySceneSelectionRetopo
            // 
            this.btnRemoveBySceneSelectionRetopo.Location = new System.Drawing.Point(12, 334);
            this.btnRemoveBySceneSelectionRetopo.Name = "btnRemoveBySceneSelectionRetopo";
            this.btnRemoveBySceneSelectionRetopo.Size = new System.Drawing.Size(184, 23);
            this.btnRemoveBySceneSelectionRetopo.TabIndex = 12;
            this.btnRemoveBySceneSelectionRetopo.Text = "Remove by Scene Selection";
            this.btnRemoveBySceneSelectionRetopo.UseVisualStyleBackColor = true;
            this.btnRemoveBySceneSelectionRetopo.Click += new System.EventHandler(this.btnRemoveBySceneSelectionRetopo_Click);
            // 
            // btnRemoveRetopo
            // 
            this.btnRemoveRetopo.Location = new System.Drawing.Point(12, 357);
            this.btnRemoveRetopo.Name = "btnRemoveRetopo";
            this.btnRemoveRetopo.Size = new System.Drawing.Size(62, 23);
            this.btnRemoveRetopo.TabIndex = 11;
            this.btnRemoveRetopo.Text = "Remove";
            this.btnRemoveRetopo.UseVisualStyleBackColor = true;
            this.btnRemoveRetopo.Click += new System.EventHandler(this.btnRemoveRetopo_Click);
            // 
            // btnAddFromSceneSelectionRetopo
            // 
            this.btnAddFromSceneSelectionRetopo.Location = new System.Drawing.Point(12, 311);
            this.btnAddFromSceneSelectionRetopo.Name = "btnAddFromSceneSelectionRetopo";
            this.btnAddFromSceneSelectionRetopo.Size = new System.Drawing.Size(184, 23);
            this.btnAddFromSceneSelectionRetopo.TabIndex = 10;
            this.btnAddFromSceneSelectionRetopo.Text = "Add from Scene Selection";
            this.btnAddFromSceneSelectionRetopo.UseVisualStyleBackColor = true;
            this.btnAddFromSceneSelectionRetopo.Click += new System.EventHandler(this.btnAddFromSceneSelectionRetopo_Click);
            // 
            // listViewRetopoRef
            // 
            this.listViewRetopoRef.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewRetopoRef.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9});
            this.listViewRetopoRef.FullRowSelect = true;
            this.listViewRetopoRef.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewRetopoRef.HideSelection = false;
            this.listViewRetopoRef.Location = new System.Drawing.Point(0, 402);
            this.listViewRetopoRef.Name = "listViewRetopoRef";
            this.listViewRetopoRef.Size = new System.Drawing.Size(259, 121);
            this.listViewRetopoRef.TabIndex = 9;
            this.listViewRetopoRef.UseCompatibleStateImageBehavior = false;
            this.listViewRetopoRef.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Reference Object";
            this.columnHeader9.Width = 231;
            // 
            // mnuStripGroup
            // 
            this.mnuStripGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewGroup,
            this.mnuRename,
            this.batchRenameToolStripMenuItem,
            this.mnuSeperator1,
            this.mnuSelect,
            this.mnuHideUnhide,
            this.mnuFreezeUnfreeze,
            this.duplicateToolStripMenuItem,
            this.mnuRenderOptions,
            this.toggleOrganicToolStripMenuItem,
            this.mnuSeperator5,
            this.mnuAddToRetopoReferenceList,
            this.mnuRemoveFromRetopoReferenceList,
            this.setAsMorphTargetToolStripMenuItem,
            this.mnuSeperator2,
            this.mnuAddToGroup,
            this.mnuRemoveFromGroup,
            this.clearGroupToolStripMenuItem,
            this.clearCopyCacheHierarchyNodeToolStripMenuItem,
            this.copyHierarchyNodeToolStripMenuItem,
            this.mnuClearGroupContents,
            this.deleteHierarchyNodeToolStripMenuItem,
            this.removeHierarchyGroupToolStripMenuItem,
            this.removeEmptyGroupsToolStripMenuItem,
            this.mnuDeleteOnGroupNode,
            this.mnuPivot,
            this.mnuDeleteOnObjectNode,
            this.addSelectionToGroupToolStripMenuItem,
            this.removeSelectionFromGroupToolStripMenuItem,
            this.deleteSubobjectGroupToolStripMenuItem,
            this.deleteUnusedSubobjectGroupToolStripMenuItem,
            this.moveCheckedUnderToolStripMenuItem,
            this.moveSelectionUnderToolStripMenuItem,
            this.unparentCheckedToolStripMenuItem,
            this.unparentSelectionToolStripMenuItem,
            this.mnuSeperator3,
            this.revealCheckedToolStripMenuItem,
            this.mnuCollapseAllNodes,
            this.mnuExpandAllNodes,
            this.revealSelectedToolStripMenuItem,
            this.mnuGuidLines,
            this.seperatorRefresh,
            this.refreshToolStripMenuItem});
            this.mnuStripGroup.Name = "mnuDuplicate";
            this.mnuStripGroup.ShowImageMargin = false;
            this.mnuStripGroup.Size = new System.Drawing.Size(337, 892);
            // 
            // mnuNewGroup
            // 
            this.mnuNewGroup.Name = "mnuNewGroup";
            this.mnuNewGroup.Size = new System.Drawing.Size(336, 22);
            this.mnuNewGroup.Text = "New Group";
            this.mnuNewGroup.Click += new System.EventHandler(this.mnuNewGroup_Click);
            // 
            // mnuRename
            // 
            this.mnuRename.Name = "mnuRename";
            this.mnuRename.Size = new System.Drawing.Size(336, 22);
            this.mnuRename.Text = "Rename";
            this.mnuRename.Click += new System.EventHandler(this.mnuRename_Click);
            // 
            // batchRenameToolStripMenuItem
            // 
            this.batchRenameToolStripMenuItem.Name = "batchRenameToolStripMenuItem";
            this.batchRenameToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.batchRenameToolStripMenuItem.Text = "Batch Rename";
            this.batchRenameToolStripMenuItem.Click += new System.EventHandler(this.batchRenameToolStripMenuItem_Click);
            // 
            // mnuSeperator1
            // 
            this.mnuSeperator1.Name = "mnuSeperator1";
            this.mnuSeperator1.Size = new System.Drawing.Size(333, 6);
            // 
            // mnuSelect
            // 
            this.mnuSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MnuSelectReplace,
            this.mnuSelectInclude,
            this.mnuSelectExclude,
            this.mnuSelectionToggle});
            this.mnuSelect.Name = "mnuSelect";
            this.mnuSelect.Size = new System.Drawing.Size(336, 22);
            this.mnuSelect.Text = "Select";
            // 
            // MnuSelectReplace
            // 
            this.MnuSelectReplace.Name = "MnuSelectReplace";
            this.MnuSelectReplace.Size = new System.Drawing.Size(199, 22);
            this.MnuSelectReplace.Text = "Replace    (double LMB)";
            this.MnuSelectReplace.Click += new System.EventHandler(this.MnuSelectReplace_Click);
            // 
            // mnuSelectInclude
            // 
            this.mnuSelectInclude.Name = "mnuSelectInclude";
            this.mnuSelectInclude.Size = new System.Drawing.Size(199, 22);
            this.mnuSelectInclude.Text = "Include";
            this.mnuSelectInclude.Click += new System.EventHandler(this.mnuSelectInclude_Click);
            // 
            // mnuSelectExclude
            // 
            this.mnuSelectExclude.Name = "mnuSelectExclude";
            this.mnuSelectExclude.Size = new System.Drawing.Size(199, 22);
            this.mnuSelectExclude.Text = "Exclude";
            this.mnuSelectExclude.Click += new System.EventHandler(this.mnuSelectExclude_Click);
            // 
            // mnuSelectionToggle
            // 
            this.mnuSelectionToggle.Name = "mnuSelectionToggle";
            this.mnuSelectionToggle.Size = new System.Drawing.Size(199, 22);
            this.mnuSelectionToggle.Text = "Toggle";
            this.mnuSelectionToggle.Click += new System.EventHandler(this.mnuSelectionToggle_Click);
            // 
            // mnuHideUnhide
            // 
            this.mnuHideUnhide.Name = "mnuHideUnhide";
            this.mnuHideUnhide.Size = new System.Drawing.Size(336, 22);
            this.mnuHideUnhide.Text = "Hide/Unhide    (MMB)  :  [Hide Selected  (Shift+MMB)]";
            this.mnuHideUnhide.Click += new System.EventHandler(this.mnuHideUnhide_Click);
            // 
            // mnuFreezeUnfreeze
            // 
            this.mnuFreezeUnfreeze.Name = "mnuFreezeUnfreeze";
            this.mnuFreezeUnfreeze.Size = new System.Drawing.Size(336, 22);
            this.mnuFreezeUnfreeze.Text = "Freeze/Unfreeze";
            this.mnuFreezeUnfreeze.Click += new System.EventHandler(this.mnuFreezeUnfreeze_Click);
            // 
            // duplicateToolStripMenuItem
            // 
            this.duplicateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDuplicateNormally,
            this.mnuDuplicateOutInstancesOnly,
            this.mnuSeperator4,
            this.mnuDuplicateWithoutCreateNewObject});
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.duplicateToolStripMenuItem.Text = "Duplicate";
            // 
            // mnuDuplicateNormally
            // 
            this.mnuDuplicateNormally.Name = "mnuDuplicateNormally";
            this.mnuDuplicateNormally.Size = new System.Drawing.Size(217, 22);
            this.mnuDuplicateNormally.Text = "Duplicate Normally";
            this.mnuDuplicateNormally.Click += new System.EventHandler(this.mnuDuplicateNormally_Click);
            // 
            // mnuDuplicateOutInstancesOnly
            // 
            this.mnuDuplicateOutInstancesOnly.Name = "mnuDuplicateOutInstancesOnly";
            this.mnuDuplicateOutInstancesOnly.Size = new System.Drawing.Size(217, 22);
            this.mnuDuplicateOutInstancesOnly.Text = "Create Instances Only";
            this.mnuDuplicateOutInstancesOnly.Click += new System.EventHandler(this.mnuDuplicateOutInstancesOnly_Click);
            // 
            // mnuSeperator4
            // 
            this.mnuSeperator4.Name = "mnuSeperator4";
            this.mnuSeperator4.Size = new System.Drawing.Size(214, 6);
            // 
            // mnuDuplicateWithoutCreateNewObject
            // 
            this.mnuDuplicateWithoutCreateNewObject.Name = "mnuDuplicateWithoutCreateNewObject";
            this.mnuDuplicateWithoutCreateNewObject.Size = new System.Drawing.Size(217, 22);
            this.mnuDuplicateWithoutCreateNewObject.Text = "Do not Create New Objects";
            this.mnuDuplicateWithoutCreateNewObject.Click += new System.EventHandler(this.mnuDuplicateWithoutCreateNewObject_Click);
            // 
            // mnuRenderOptions
            // 
            this.mnuRenderOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSolid,
            this.mnuSolidGray,
            this.mnuTransparent,
            this.mnuWireMesh,
            this.toolStripMenuItem1,
            this.mnuRenderInNormalEdges,
            this.mnuRenderInSharpEdges,
            this.mnuRenderInSmoothlEdges,
            this.toolStripMenuItem10,
            this.showSubdivisionCageToolStripMenuItem,
            this.hideSubdivisionCageToolStripMenuItem,
            this.toolStripMenuItem11,
            this.enableMatCapToolStripMenuItem,
            this.enableDisableVertexColorToolStripMenuItem,
            this.mnuTextureVisible,
            this.toolStripMenuItem12,
            this.setShadowHolderFlagToolStripMenuItem,
            this.clearShadowHolderFlagToolStripMenuItem,
            this.toolStripMenuItem13});
            this.mnuRenderOptions.Name = "mnuRenderOptions";
            this.mnuRenderOptions.Size = new System.Drawing.Size(336, 22);
            this.mnuRenderOptions.Text = "Render Options";
            // 
            // mnuSolid
            // 
            this.mnuSolid.Name = "mnuSolid";
            this.mnuSolid.Size = new System.Drawing.Size(215, 22);
            this.mnuSolid.Text = "Solid";
            this.mnuSolid.Click += new System.EventHandler(this.mnuSolid_Click);
            // 
            // mnuSolidGray
            // 
            this.mnuSolidGray.Name = "mnuSolidGray";
            this.mnuSolidGray.Size = new System.Drawing.Size(215, 22);
            this.mnuSolidGray.Text = "Solid Gray";
            this.mnuSolidGray.Click += new System.EventHandler(this.mnuSolidGray_Click);
            // 
            // mnuTransparent
            // 
            this.mnuTransparent.Name = "mnuTransparent";
            this.mnuTransparent.Size = new System.Drawing.Size(215, 22);
            this.mnuTransparent.Text = "Transparent";
            this.mnuTransparent.Click += new System.EventHandler(this.mnuTransparent_Click);
            // 
            // mnuWireMesh
            // 
            this.mnuWireMesh.Name = "mnuWireMesh";
            this.mnuWireMesh.Size = new System.Drawing.Size(215, 22);
            this.mnuWireMesh.Text = "Wire Mesh";
            this.mnuWireMesh.Click += new System.EventHandler(this.mnuWireMesh_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(212, 6);
            // 
            // mnuRenderInNormalEdges
            // 
            this.mnuRenderInNormalEdges.Name = "mnuRenderInNormalEdges";
            this.mnuRenderInNormalEdges.Size = new System.Drawing.Size(215, 22);
            this.mnuRenderInNormalEdges.Text = "Normal Edges";
            this.mnuRenderInNormalEdges.Click += new System.EventHandler(this.mnuRenderInNormalEdges_Click);
            // 
            // mnuRenderInSharpEdges
            // 
            this.mnuRenderInSharpEdges.Name = "mnuRenderInSharpEdges";
            this.mnuRenderInSharpEdges.Size = new System.Drawing.Size(215, 22);
            this.mnuRenderInSharpEdges.Text = "Sharp Edges";
            this.mnuRenderInSharpEdges.Click += new System.EventHandler(this.mnuRenderInSharpEdges_Click);
            // 
            // mnuRenderInSmoothlEdges
            // 
            this.mnuRenderInSmoothlEdges.Name = "mnuRenderInSmoothlEdges";
            this.mnuRenderInSmoothlEdges.Size = new System.Drawing.Size(215, 22);
            this.mnuRenderInSmoothlEdges.Text = "Smooth Edges";
            this.mnuRenderInSmoothlEdges.Click += new System.EventHandler(this.mnuRenderInSoftlEdges_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(212, 6);
            // 
            // showSubdivisionCageToolStripMenuItem
            // 
            this.showSubdivisionCageToolStripMenuItem.Name = "showSubdivisionCageToolStripMenuItem";
            this.showSubdivisionCageToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.showSubdivisionCageToolStripMenuItem.Text = "Show Subdivision Cage";
            this.showSubdivisionCageToolStripMenuItem.Click += new System.EventHandler(this.showSubdivisionCageToolStripMenuItem_Click);
            // 
            // hideSubdivisionCageToolStripMenuItem
            // 
            this.hideSubdivisionCageToolStripMenuItem.Name = "hideSubdivisionCageToolStripMenuItem";
            this.hideSubdivisionCageToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.hideSubdivisionCageToolStripMenuItem.Text = "Hide Subdivision Cage";
            this.hideSubdivisionCageToolStripMenuItem.Click += new System.EventHandler(this.hideSubdivisionCageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(212, 6);
            // 
            // enableMatCapToolStripMenuItem
            // 
            this.enableMatCapToolStripMenuItem.Name = "enableMatCapToolStripMenuItem";
            this.enableMatCapToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.enableMatCapToolStripMenuItem.Text = "Enable/Disable MatCap";
            this.enableMatCapToolStripMenuItem.Click += new System.EventHandler(this.enableMatCapToolStripMenuItem_Click);
            // 
            // enableDisableVertexColorToolStripMenuItem
            // 
            this.enableDisableVertexColorToolStripMenuItem.Name = "enableDisableVertexColorToolStripMenuItem";
            this.enableDisableVertexColorToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.enableDisableVertexColorToolStripMenuItem.Text = "Enable/Disable VertexColor";
            this.enableDisableVertexColorToolStripMenuItem.Click += new System.EventHandler(this.enableDisableVertexColorToolStripMenuItem_Click);
            // 
            // mnuTextureVisible
            // 
            this.mnuTextureVisible.Name = "mnuTextureVisible";
            this.mnuTextureVisible.Size = new System.Drawing.Size(215, 22);
            this.mnuTextureVisible.Text = "Texture Visible";
            this.mnuTextureVisible.Click += new System.EventHandler(this.mnuTextureVisible_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(212, 6);
            // 
            // setShadowHolderFlagToolStripMenuItem
            // 
            this.setShadowHolderFlagToolStripMenuItem.Name = "setShadowHolderFlagToolStripMenuItem";
            this.setShadowHolderFlagToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.setShadowHolderFlagToolStripMenuItem.Text = "Set ShadowHolder Flag";
            this.setShadowHolderFlagToolStripMenuItem.Click += new System.EventHandler(this.setShadowHolderFlagToolStripMenuItem_Click);
            // 
            // clearShadowHolderFlagToolStripMenuItem
            // 
            this.clearShadowHolderFlagToolStripMenuItem.Name = "clearShadowHolderFlagToolStripMenuItem";
            this.clearShadowHolderFlagToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.clearShadowHolderFlagToolStripMenuItem.Text = "Clear ShadowHolder Flag";
            this.clearShadowHolderFlagToolStripMenuItem.Click += new System.EventHandler(this.clearShadowHolderFlagToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(212, 6);
            // 
            // toggleOrganicToolStripMenuItem
            // 
            this.toggleOrganicToolStripMenuItem.Name = "toggleOrganicToolStripMenuItem";
            this.toggleOrganicToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.toggleOrganicToolStripMenuItem.Text = "Toggle Organic";
            this.toggleOrganicToolStripMenuItem.Click += new System.EventHandler(this.toggleOrganicToolStripMenuItem_Click);
            // 
            // mnuSeperator5
            // 
            this.mnuSeperator5.Name = "mnuSeperator5";
            this.mnuSeperator5.Size = new System.Drawing.Size(333, 6);
            // 
            // mnuAddToRetopoReferenceList
            // 
            this.mnuAddToRetopoReferenceList.Name = "mnuAddToRetopoReferenceList";
            this.mnuAddToRetopoReferenceList.Size = new System.Drawing.Size(336, 22);
            this.mnuAddToRetopoReferenceList.Text = "Add To Retopo Reference List";
            this.mnuAddToRetopoReferenceList.Click += new System.EventHandler(this.mnuAddToRetopoReferenceList_Click);
            // 
            // mnuRemoveFromRetopoReferenceList
            // 
            this.mnuRemoveFromRetopoReferenceList.Name = "mnuRemoveFromRetopoReferenceList";
            this.mnuRemoveFromRetopoReferenceList.Size = new System.Drawing.Size(336, 22);
            this.mnuRemoveFromRetopoReferenceList.Text = "Remove From Retopo Reference List";
            this.mnuRemoveFromRetopoReferenceList.Click += new System.EventHandler(this.mnuRemoveFromRetopoReferenceList_Click);
            // 
            // setAsMorphTargetToolStripMenuItem
            // 
            this.setAsMorphTargetToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsMorphTargetToolStripMenuItem2,
            this.setAsReferenceSplineToolStripMenuItem});
            this.setAsMorphTargetToolStripMenuItem.Name = "setAsMorphTargetToolStripMenuItem";
            this.setAsMorphTargetToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.setAsMorphTargetToolStripMenuItem.Text = "Set As";
            // 
            // setAsMorphTargetToolStripMenuItem2
            // 
            this.setAsMorphTargetToolStripMenuItem2.Name = "setAsMorphTargetToolStripMenuItem2";
            this.setAsMorphTargetToolStripMenuItem2.Size = new System.Drawing.Size(196, 22);
            this.setAsMorphTargetToolStripMenuItem2.Text = "Set As Morph Target";
            this.setAsMorphTargetToolStripMenuItem2.Click += new System.EventHandler(this.setAsMorphTargetToolStripMenuItem_Click);
            // 
            // setAsReferenceSplineToolStripMenuItem
            // 
            this.setAsReferenceSplineToolStripMenuItem.Name = "setAsReferenceSplineToolStripMenuItem";
            this.setAsReferenceSplineToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.setAsReferenceSplineToolStripMenuItem.Text = "Set As Reference Spline";
            this.setAsReferenceSplineToolStripMenuItem.Click += new System.EventHandler(this.setAsReferenceSplineToolStripMenuItem_Click);
            // 
            // mnuSeperator2
            // 
            this.mnuSeperator2.Name = "mnuSeperator2";
            this.mnuSeperator2.Size = new System.Drawing.Size(333, 6);
            // 
            // mnuAddToGroup
            // 
            this.mnuAddToGroup.Name = "mnuAddToGroup";
            this.mnuAddToGroup.Size = new System.Drawing.Size(336, 22);
            this.mnuAddToGroup.Text = "Add Selection To Group";
            this.mnuAddToGroup.Click += new System.EventHandler(this.mnuAddToGroup_Click);
            // 
            // mnuRemoveFromGroup
            // 
            this.mnuRemoveFromGroup.Name = "mnuRemoveFromGroup";
            this.mnuRemoveFromGroup.Size = new System.Drawing.Size(336, 22);
            this.mnuRemoveFromGroup.Text = "Remove Selection From Group";
            this.mnuRemoveFromGroup.Click += new System.EventHandler(this.mnuRemoveFromGroup_Click);
            // 
            // clearGroupToolStripMenuItem
            // 
            this.clearGroupToolStripMenuItem.Name = "clearGroupToolStripMenuItem";
            this.clearGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.clearGroupToolStripMenuItem.Text = "Clear Group";
            this.clearGroupToolStripMenuItem.Click += new System.EventHandler(this.clearGroupToolStripMenuItem_Click);
            // 
            // clearCopyCacheHierarchyNodeToolStripMenuItem
            // 
            this.clearCopyCacheHierarchyNodeToolStripMenuItem.Name = "clearCopyCacheHierarchyNodeToolStripMenuItem";
            this.clearCopyCacheHierarchyNodeToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.clearCopyCacheHierarchyNodeToolStripMenuItem.Text = "Clear Copy Cache";
            this.clearCopyCacheHierarchyNodeToolStripMenuItem.Click += new System.EventHandler(this.clearCopyCacheHierarchyNodeToolStripMenuItem_Click);
            // 
            // copyHierarchyNodeToolStripMenuItem
            // 
            this.copyHierarchyNodeToolStripMenuItem.Name = "copyHierarchyNodeToolStripMenuItem";
            this.copyHierarchyNodeToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.copyHierarchyNodeToolStripMenuItem.Text = "Copy";
            this.copyHierarchyNodeToolStripMenuItem.Click += new System.EventHandler(this.copyHierarchyNodeToolStripMenuItem_Click);
            // 
            // mnuClearGroupContents
            // 
            this.mnuClearGroupContents.Name = "mnuClearGroupContents";
            this.mnuClearGroupContents.Size = new System.Drawing.Size(336, 22);
            this.mnuClearGroupContents.Text = "Empty Group Contents";
            this.mnuClearGroupContents.Click += new System.EventHandler(this.mnuClearGroupContents_Click);
            // 
            // deleteHierarchyNodeToolStripMenuItem
            // 
            this.deleteHierarchyNodeToolStripMenuItem.Name = "deleteHierarchyNodeToolStripMenuItem";
            this.deleteHierarchyNodeToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.deleteHierarchyNodeToolStripMenuItem.Text = "Delete";
            this.deleteHierarchyNodeToolStripMenuItem.Click += new System.EventHandler(this.deleteHierarchyNodeToolStripMenuItem_Click);
            // 
            // removeHierarchyGroupToolStripMenuItem
            // 
            this.removeHierarchyGroupToolStripMenuItem.Name = "removeHierarchyGroupToolStripMenuItem";
            this.removeHierarchyGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.removeHierarchyGroupToolStripMenuItem.Text = "Remove Group";
            this.removeHierarchyGroupToolStripMenuItem.Click += new System.EventHandler(this.removeHierarchyGroupToolStripMenuItem_Click);
            // 
            // removeEmptyGroupsToolStripMenuItem
            // 
            this.removeEmptyGroupsToolStripMenuItem.Name = "removeEmptyGroupsToolStripMenuItem";
            this.removeEmptyGroupsToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.removeEmptyGroupsToolStripMenuItem.Text = "Remove All Empty Groups";
            this.removeEmptyGroupsToolStripMenuItem.Click += new System.EventHandler(this.removeEmptyGroupsToolStripMenuItem_Click);
            // 
            // mnuDeleteOnGroupNode
            // 
            this.mnuDeleteOnGroupNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeleteGroupOnly,
            this.mnuDeleteObjectOnly,
            this.mnuDeleteGroupAndObject});
            this.mnuDeleteOnGroupNode.Name = "mnuDeleteOnGroupNode";
            this.mnuDeleteOnGroupNode.Size = new System.Drawing.Size(336, 22);
            this.mnuDeleteOnGroupNode.Text = "Delete";
            // 
            // mnuDeleteGroupOnly
            // 
            this.mnuDeleteGroupOnly.Name = "mnuDeleteGroupOnly";
            this.mnuDeleteGroupOnly.Size = new System.Drawing.Size(168, 22);
            this.mnuDeleteGroupOnly.Text = "Group Only";
            this.mnuDeleteGroupOnly.Click += new System.EventHandler(this.mnuDeleteGroupOnly_Click);
            // 
            // mnuDeleteObjectOnly
            // 
            this.mnuDeleteObjectOnly.Name = "mnuDeleteObjectOnly";
            this.mnuDeleteObjectOnly.Size = new System.Drawing.Size(168, 22);
            this.mnuDeleteObjectOnly.Text = "Object Only";
            this.mnuDeleteObjectOnly.Click += new System.EventHandler(this.mnuDeleteObjectOnly_Click);
            // 
            // mnuDeleteGroupAndObject
            // 
            this.mnuDeleteGroupAndObject.Name = "mnuDeleteGroupAndObject";
            this.mnuDeleteGroupAndObject.Size = new System.Drawing.Size(168, 22);
            this.mnuDeleteGroupAndObject.Text = "Group and Object";
            this.mnuDeleteGroupAndObject.Click += new System.EventHandler(this.mnuDeleteGroupAndObject_Click);
            // 
            // mnuPivot
            // 
            this.mnuPivot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSetAsManipulatorPosition,
            this.mnuSetAsManipulatorOrientation,
            this.mnuSetAsBothPositionAndOrientation,
            this.toolStripMenuItem5,
            this.mnuAlignGroupPivotToBoundingBoxCenter});
            this.mnuPivot.Name = "mnuPivot";
            this.mnuPivot.Size = new System.Drawing.Size(336, 22);
            this.mnuPivot.Text = "Group/Object Pivot";
            // 
            // mnuSetAsManipulatorPosition
            // 
            this.mnuSetAsManipulatorPosition.Name = "mnuSetAsManipulatorPosition";
            this.mnuSetAsManipulatorPosition.Size = new System.Drawing.Size(267, 22);
            this.mnuSetAsManipulatorPosition.Text = "Set as Manipulator Position";
            this.mnuSetAsManipulatorPosition.Click += new System.EventHandler(this.mnuSetAsManipulatorPosition_Click);
            // 
            // mnuSetAsManipulatorOrientation
            // 
            this.mnuSetAsManipulatorOrientation.Name = "mnuSetAsManipulatorOrientation";
            this.mnuSetAsManipulatorOrientation.Size = new System.Drawing.Size(267, 22);
            this.mnuSetAsManipulatorOrientation.Text = "Set as Manipulator Orientation";
            this.mnuSetAsManipulatorOrientation.Click += new System.EventHandler(this.mnuSetAsManipulatorOrientation_Click);
            // 
            // mnuSetAsBothPositionAndOrientation
            // 
            this.mnuSetAsBothPositionAndOrientation.Name = "mnuSetAsBothPositionAndOrientation";
            this.mnuSetAsBothPositionAndOrientation.Size = new System.Drawing.Size(267, 22);
            this.mnuSetAsBothPositionAndOrientation.Text = "Set as Both Position and Orientation";
            this.mnuSetAsBothPositionAndOrientation.Click += new System.EventHandler(this.mnuSetAsBothPositionAndOrientation_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(264, 6);
            // 
            // mnuAlignGroupPivotToBoundingBoxCenter
            // 
            this.mnuAlignGroupPivotToBoundingBoxCenter.Name = "mnuAlignGroupPivotToBoundingBoxCenter";
            this.mnuAlignGroupPivotToBoundingBoxCenter.Size = new System.Drawing.Size(267, 22);
            this.mnuAlignGroupPivotToBoundingBoxCenter.Text = "Align to Group Bounding Box Center";
            this.mnuAlignGroupPivotToBoundingBoxCenter.Click += new System.EventHandler(this.mnuAlignGroupPivotToBoundingBoxCenter_Click);
            // 
            // mnuDeleteOnObjectNode
            // 
            this.mnuDeleteOnObjectNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemoveObjFromGroup,
            this.deleteObjectToolStripMenuItem});
            this.mnuDeleteOnObjectNode.Name = "mnuDeleteOnObjectNode";
            this.mnuDeleteOnObjectNode.Size = new System.Drawing.Size(336, 22);
            this.mnuDeleteOnObjectNode.Text = "Delete";
            // 
            // mnuRemoveObjFromGroup
            // 
            this.mnuRemoveObjFromGroup.Name = "mnuRemoveObjFromGroup";
            this.mnuRemoveObjFromGroup.Size = new System.Drawing.Size(184, 22);
            this.mnuRemoveObjFromGroup.Text = "Remove From Group";
            this.mnuRemoveObjFromGroup.Click += new System.EventHandler(this.mnuRemoveObjFromGroup_Click);
            // 
            // deleteObjectToolStripMenuItem
            // 
            this.deleteObjectToolStripMenuItem.Name = "deleteObjectToolStripMenuItem";
            this.deleteObjectToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.deleteObjectToolStripMenuItem.Text = "Delete Object";
            this.deleteObjectToolStripMenuItem.Click += new System.EventHandler(this.deleteObjectToolStripMenuItem_Click);
            // 
            // addSelectionToGroupToolStripMenuItem
            // 
            this.addSelectionToGroupToolStripMenuItem.Name = "addSelectionToGroupToolStripMenuItem";
            this.addSelectionToGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.addSelectionToGroupToolStripMenuItem.Text = "Add Selection to Group";
            this.addSelectionToGroupToolStripMenuItem.Click += new System.EventHandler(this.addSelectionToGroupToolStripMenuItem_Click);
            // 
            // removeSelectionFromGroupToolStripMenuItem
            // 
            this.removeSelectionFromGroupToolStripMenuItem.Name = "removeSelectionFromGroupToolStripMenuItem";
            this.removeSelectionFromGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.removeSelectionFromGroupToolStripMenuItem.Text = "Remove Selection from Group";
            this.removeSelectionFromGroupToolStripMenuItem.Click += new System.EventHandler(this.removeSelectionFromGroupToolStripMenuItem_Click);
            // 
            // deleteSubobjectGroupToolStripMenuItem
            // 
            this.deleteSubobjectGroupToolStripMenuItem.Name = "deleteSubobjectGroupToolStripMenuItem";
            this.deleteSubobjectGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.deleteSubobjectGroupToolStripMenuItem.Text = "Delete";
            this.deleteSubobjectGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteSubobjectGroupToolStripMenuItem_Click);
            // 
            // deleteUnusedSubobjectGroupToolStripMenuItem
            // 
            this.deleteUnusedSubobjectGroupToolStripMenuItem.Name = "deleteUnusedSubobjectGroupToolStripMenuItem";
            this.deleteUnusedSubobjectGroupToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.deleteUnusedSubobjectGroupToolStripMenuItem.Text = "Delete Unused";
            this.deleteUnusedSubobjectGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteUnusedSubobjectGroupToolStripMenuItem_Click);
            // 
            // moveCheckedUnderToolStripMenuItem
            // 
            this.moveCheckedUnderToolStripMenuItem.Name = "moveCheckedUnderToolStripMenuItem";
            this.moveCheckedUnderToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.moveCheckedUnderToolStripMenuItem.Text = "Move Checked Nodes To Under Cursor Node";
            this.moveCheckedUnderToolStripMenuItem.Click += new System.EventHandler(this.moveCheckedUnderToolStripMenuItem_Click);
            // 
            // moveSelectionUnderToolStripMenuItem
            // 
            this.moveSelectionUnderToolStripMenuItem.Name = "moveSelectionUnderToolStripMenuItem";
            this.moveSelectionUnderToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.moveSelectionUnderToolStripMenuItem.Text = "Move Scene Selection To Under Cursor Node";
            this.moveSelectionUnderToolStripMenuItem.Click += new System.EventHandler(this.moveSelectionUnderToolStripMenuItem_Click);
            // 
            // unparentCheckedToolStripMenuItem
            // 
            this.unparentCheckedToolStripMenuItem.Name = "unparentCheckedToolStripMenuItem";
            this.unparentCheckedToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.unparentCheckedToolStripMenuItem.Text = "Unparent Checked Nodes";
            this.unparentCheckedToolStripMenuItem.Click += new System.EventHandler(this.unparentCheckedToolStripMenuItem_Click);
            // 
            // unparentSelectionToolStripMenuItem
            // 
            this.unparentSelectionToolStripMenuItem.Name = "unparentSelectionToolStripMenuItem";
            this.unparentSelectionToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.unparentSelectionToolStripMenuItem.Text = "Unparent Scene Selection";
            this.unparentSelectionToolStripMenuItem.Click += new System.EventHandler(this.unparentSelectionToolStripMenuItem_Click);
            // 
            // mnuSeperator3
            // 
            this.mnuSeperator3.Name = "mnuSeperator3";
            this.mnuSeperator3.Size = new System.Drawing.Size(333, 6);
            // 
            // revealCheckedToolStripMenuItem
            // 
            this.revealCheckedToolStripMenuItem.Name = "revealCheckedToolStripMenuItem";
            this.revealCheckedToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.revealCheckedToolStripMenuItem.Text = "Reveal Checked";
            this.revealCheckedToolStripMenuItem.Visible = false;
            this.revealCheckedToolStripMenuItem.Click += new System.EventHandler(this.revealCheckedToolStripMenuItem_Click);
            // 
            // mnuCollapseAllNodes
            // 
            this.mnuCollapseAllNodes.Name = "mnuCollapseAllNodes";
            this.mnuCollapseAllNodes.Size = new System.Drawing.Size(336, 22);
            this.mnuCollapseAllNodes.Text = "Collapse All Nodes  (Shift+RMB)";
            this.mnuCollapseAllNodes.Click += new System.EventHandler(this.collapseAllNodesToolStripMenuItem_Click);
            // 
            // mnuExpandAllNodes
            // 
            this.mnuExpandAllNodes.Name = "mnuExpandAllNodes";
            this.mnuExpandAllNodes.Size = new System.Drawing.Size(336, 22);
            this.mnuExpandAllNodes.Text = "Expand All Nodes  (Shift+RMB)";
            this.mnuExpandAllNodes.Click += new System.EventHandler(this.mnuExpandAllNodes_Click);
            // 
            // revealSelectedToolStripMenuItem
            // 
            this.revealSelectedToolStripMenuItem.Name = "revealSelectedToolStripMenuItem";
            this.revealSelectedToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.revealSelectedToolStripMenuItem.Text = "Expand Nodes Containing Selected Objects";
            this.revealSelectedToolStripMenuItem.Click += new System.EventHandler(this.revealSelectedToolStripMenuItem_Click);
            // 
            // mnuGuidLines
            // 
            this.mnuGuidLines.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHideGuidLines,
            this.mnuUnhideGuidLines,
            this.toolStripMenuItem4,
            this.mnuDeleteGuidLines});
            this.mnuGuidLines.Name = "mnuGuidLines";
            this.mnuGuidLines.Size = new System.Drawing.Size(336, 22);
            this.mnuGuidLines.Text = "Object Guide Lines";
            // 
            // mnuHideGuidLines
            // 
            this.mnuHideGuidLines.Name = "mnuHideGuidLines";
            this.mnuHideGuidLines.Size = new System.Drawing.Size(112, 22);
            this.mnuHideGuidLines.Text = "Hide";
            this.mnuHideGuidLines.Click += new System.EventHandler(this.mnuHideGuidLines_Click);
            // 
            // mnuUnhideGuidLines
            // 
            this.mnuUnhideGuidLines.Name = "mnuUnhideGuidLines";
            this.mnuUnhideGuidLines.Size = new System.Drawing.Size(112, 22);
            this.mnuUnhideGuidLines.Text = "Unhide";
            this.mnuUnhideGuidLines.Click += new System.EventHandler(this.mnuUnhideGuidLines_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(109, 6);
            // 
            // mnuDeleteGuidLines
            // 
            this.mnuDeleteGuidLines.Name = "mnuDeleteGuidLines";
            this.mnuDeleteGuidLines.Size = new System.Drawing.Size(112, 22);
            this.mnuDeleteGuidLines.Text = "Delete";
            this.mnuDeleteGuidLines.Click += new System.EventHandler(this.mnuDeleteGuidLines_Click);
            // 
            // seperatorRefresh
            // 
            this.seperatorRefresh.Name = "seperatorRefresh";
            this.seperatorRefresh.Size = new System.Drawing.Size(333, 6);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // imageListGroup48
            // 
            this.imageListGroup48.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup48.ImageStream")));
            this.imageListGroup48.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup48.Images.SetKeyName(0, "Group.gif");
            this.imageListGroup48.Images.SetKeyName(1, "Object_HardE.gif");
            this.imageListGroup48.Images.SetKeyName(2, "Object_Include_HardE.gif");
            this.imageListGroup48.Images.SetKeyName(3, "Object_Freeze.gif");
            this.imageListGroup48.Images.SetKeyName(4, "ObjHidden.gif");
            this.imageListGroup48.Images.SetKeyName(5, "ObjSelectedFreezed.gif");
            this.imageListGroup48.Images.SetKeyName(6, "Camera.gif");
            this.imageListGroup48.Images.SetKeyName(7, "Camera_Include.gif");
            this.imageListGroup48.Images.SetKeyName(8, "Camera_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(9, "Camera_Freeze.gif");
            this.imageListGroup48.Images.SetKeyName(10, "group_Polygon.gif");
            this.imageListGroup48.Images.SetKeyName(11, "group_Edge.gif");
            this.imageListGroup48.Images.SetKeyName(12, "group_Vertex.gif");
            this.imageListGroup48.Images.SetKeyName(13, "PolyGroup.gif");
            this.imageListGroup48.Images.SetKeyName(14, "EdgeGroup.gif");
            this.imageListGroup48.Images.SetKeyName(15, "VertexGroup.gif");
            this.imageListGroup48.Images.SetKeyName(16, "SceneGroup.gif");
            this.imageListGroup48.Images.SetKeyName(17, "Instance.gif");
            this.imageListGroup48.Images.SetKeyName(18, "Spline.gif");
            this.imageListGroup48.Images.SetKeyName(19, "Spline_Include.gif");
            this.imageListGroup48.Images.SetKeyName(20, "Spline_Freeze.gif");
            this.imageListGroup48.Images.SetKeyName(21, "Guide.gif");
            this.imageListGroup48.Images.SetKeyName(22, "Guide_Include.gif");
            this.imageListGroup48.Images.SetKeyName(23, "Guide_Freeze.gif");
            this.imageListGroup48.Images.SetKeyName(24, "Object.gif");
            this.imageListGroup48.Images.SetKeyName(25, "Object_Include.gif");
            this.imageListGroup48.Images.SetKeyName(26, "Object_Freeze2.gif");
            this.imageListGroup48.Images.SetKeyName(27, "Spline2.gif");
            this.imageListGroup48.Images.SetKeyName(28, "Spline3.gif");
            this.imageListGroup48.Images.SetKeyName(29, "Spline4.gif");
            this.imageListGroup48.Images.SetKeyName(30, "SplineAB1.gif");
            this.imageListGroup48.Images.SetKeyName(31, "SplineAB2.gif");
            this.imageListGroup48.Images.SetKeyName(32, "SplineAB3.gif");
            this.imageListGroup48.Images.SetKeyName(33, "Camera_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(34, "Guide_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(35, "Object_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(36, "Object_Hidden2.gif");
            this.imageListGroup48.Images.SetKeyName(37, "Spline_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(38, "SplineHidden2.gif");
            this.imageListGroup48.Images.SetKeyName(39, "SplineABHidden.gif");
            this.imageListGroup48.Images.SetKeyName(40, "Lattice_Normal.gif");
            this.imageListGroup48.Images.SetKeyName(41, "Lattice_Freeze.gif");
            this.imageListGroup48.Images.SetKeyName(42, "Lattice_Hidden.gif");
            this.imageListGroup48.Images.SetKeyName(43, "Lattice_Selected.gif");
            // 
            // imageListGroup24
            // 
            this.imageListGroup24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup24.ImageStream")));
            this.imageListGroup24.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup24.Images.SetKeyName(0, "Group.gif");
            this.imageListGroup24.Images.SetKeyName(1, "Object_HardE.gif");
            this.imageListGroup24.Images.SetKeyName(2, "Object_Include_HardE.gif");
            this.imageListGroup24.Images.SetKeyName(3, "Object_Freeze.gif");
            this.imageListGroup24.Images.SetKeyName(4, "ObjHidden.gif");
            this.imageListGroup24.Images.SetKeyName(5, "ObjSelectedFreezed.gif");
            this.imageListGroup24.Images.SetKeyName(6, "Camera.gif");
            this.imageListGroup24.Images.SetKeyName(7, "Camera_Include.gif");
            this.imageListGroup24.Images.SetKeyName(8, "Camera_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(9, "Camera_Freeze.gif");
            this.imageListGroup24.Images.SetKeyName(10, "group_Polygon.gif");
            this.imageListGroup24.Images.SetKeyName(11, "group_Edge.gif");
            this.imageListGroup24.Images.SetKeyName(12, "group_Vertex.gif");
            this.imageListGroup24.Images.SetKeyName(13, "PolyGroup.gif");
            this.imageListGroup24.Images.SetKeyName(14, "EdgeGroup.gif");
            this.imageListGroup24.Images.SetKeyName(15, "VertexGroup.gif");
            this.imageListGroup24.Images.SetKeyName(16, "SceneGroup.gif");
            this.imageListGroup24.Images.SetKeyName(17, "Instance.gif");
            this.imageListGroup24.Images.SetKeyName(18, "Spline.gif");
            this.imageListGroup24.Images.SetKeyName(19, "Spline_Include.gif");
            this.imageListGroup24.Images.SetKeyName(20, "Spline_Freeze.gif");
            this.imageListGroup24.Images.SetKeyName(21, "Guide.gif");
            this.imageListGroup24.Images.SetKeyName(22, "Guide_Include.gif");
            this.imageListGroup24.Images.SetKeyName(23, "Guide_Freeze.gif");
            this.imageListGroup24.Images.SetKeyName(24, "Object.gif");
            this.imageListGroup24.Images.SetKeyName(25, "Object_Include.gif");
            this.imageListGroup24.Images.SetKeyName(26, "Object_Freeze2.gif");
            this.imageListGroup24.Images.SetKeyName(27, "Spline2.gif");
            this.imageListGroup24.Images.SetKeyName(28, "Spline3.gif");
            this.imageListGroup24.Images.SetKeyName(29, "Spline4.gif");
            this.imageListGroup24.Images.SetKeyName(30, "SplineAB1.gif");
            this.imageListGroup24.Images.SetKeyName(31, "SplineAB2.gif");
            this.imageListGroup24.Images.SetKeyName(32, "SplineAB3.gif");
            this.imageListGroup24.Images.SetKeyName(33, "Camera_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(34, "Guide_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(35, "Object_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(36, "Object_Hidden2.gif");
            this.imageListGroup24.Images.SetKeyName(37, "Spline_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(38, "SplineHidden2.gif");
            this.imageListGroup24.Images.SetKeyName(39, "SplineABHidden.gif");
            this.imageListGroup24.Images.SetKeyName(40, "Lattice_Normal.gif");
            this.imageListGroup24.Images.SetKeyName(41, "Lattice_Freeze.gif");
            this.imageListGroup24.Images.SetKeyName(42, "Lattice_Hidden.gif");
            this.imageListGroup24.Images.SetKeyName(43, "Lattice_Selected.gif");
            // 
            // imageListGroup32
            // 
            this.imageListGroup32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup32.ImageStream")));
            this.imageListGroup32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGroup32.Images.SetKeyName(0, "Group.gif");
            this.imageListGroup32.Images.SetKeyName(1, "Object_HardE.gif");
            this.imageListGroup32.Images.SetKeyName(2, "Object_Include_HardE.gif");
            this.imageListGroup32.Images.SetKeyName(3, "Object_Freeze.gif");
            this.imageListGroup32.Images.SetKeyName(4, "ObjHidden.gif");
            this.imageListGroup32.Images.SetKeyName(5, "ObjSelectedFreezed.gif");
            this.imageListGroup32.Images.SetKeyName(6, "Camera.gif");
            this.imageListGroup32.Images.SetKeyName(7, "Camera_Include.gif");
            this.imageListGroup32.Images.SetKeyName(8, "Camera_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(9, "Camera_Freeze.gif");
            this.imageListGroup32.Images.SetKeyName(10, "group_Polygon.gif");
            this.imageListGroup32.Images.SetKeyName(11, "group_Edge.gif");
            this.imageListGroup32.Images.SetKeyName(12, "group_Vertex.gif");
            this.imageListGroup32.Images.SetKeyName(13, "PolyGroup.gif");
            this.imageListGroup32.Images.SetKeyName(14, "EdgeGroup.gif");
            this.imageListGroup32.Images.SetKeyName(15, "VertexGroup.gif");
            this.imageListGroup32.Images.SetKeyName(16, "SceneGroup.gif");
            this.imageListGroup32.Images.SetKeyName(17, "Instance.gif");
            this.imageListGroup32.Images.SetKeyName(18, "Spline.gif");
            this.imageListGroup32.Images.SetKeyName(19, "Spline_Include.gif");
            this.imageListGroup32.Images.SetKeyName(20, "Spline_Freeze.gif");
            this.imageListGroup32.Images.SetKeyName(21, "Guide.gif");
            this.imageListGroup32.Images.SetKeyName(22, "Guide_Include.gif");
            this.imageListGroup32.Images.SetKeyName(23, "Guide_Freeze.gif");
            this.imageListGroup32.Images.SetKeyName(24, "Object.gif");
            this.imageListGroup32.Images.SetKeyName(25, "Object_Include.gif");
            this.imageListGroup32.Images.SetKeyName(26, "Object_Freeze2.gif");
            this.imageListGroup32.Images.SetKeyName(27, "Spline2.gif");
            this.imageListGroup32.Images.SetKeyName(28, "Spline3.gif");
            this.imageListGroup32.Images.SetKeyName(29, "Spline4.gif");
            this.imageListGroup32.Images.SetKeyName(30, "SplineAB1.gif");
            this.imageListGroup32.Images.SetKeyName(31, "SplineAB2.gif");
            this.imageListGroup32.Images.SetKeyName(32, "SplineAB3.gif");
            this.imageListGroup32.Images.SetKeyName(33, "Camera_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(34, "Guide_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(35, "Object_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(36, "Object_Hidden2.gif");
            this.imageListGroup32.Images.SetKeyName(37, "Spline_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(38, "SplineHidden2.gif");
            this.imageListGroup32.Images.SetKeyName(39, "SplineABHidden.gif");
            this.imageListGroup32.Images.SetKeyName(40, "Lattice_Normal.gif");
            this.imageListGroup32.Images.SetKeyName(41, "Lattice_Freeze.gif");
            this.imageListGroup32.Images.SetKeyName(42, "Lattice_Hidden.gif");
            this.imageListGroup32.Images.SetKeyName(43, "Lattice_Selected.gif");
            // 
            // SceneExplorerControl
            // 
            this.Controls.Add(this.gbxMain);
            this.MinimumSize = new System.Drawing.Size(267, 503);
            this.Name = "SceneExplorerControl";
            this.Size = new System.Drawing.Size(267, 552);
            this.Load += new System.EventHandler(this.SceneExplorerControl_Load);
            this.gbxMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageHierarchy.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tabPageGroups.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.tabPageList.ResumeLayout(false);
            this.panel01.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.mnuStripObjectList.ResumeLayout(false);
            this.tabPageRetopo.ResumeLayout(false);
            this.tabPageRetopo.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScalePatchSubSize)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRetopoDebugOffset)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRetopoOffset)).EndInit();
            this.panelParentRetopoZOffset.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRetopoZOffset)).EndInit();
            this.mnuStripGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }       
    }
}
