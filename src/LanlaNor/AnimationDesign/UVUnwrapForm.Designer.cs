namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UVUnwrapForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbxResetView = new System.Windows.Forms.CheckBox();
            this.imageListTwoshotsView = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxFlip = new System.Windows.Forms.CheckBox();
            this.rdbRotate = new System.Windows.Forms.RadioButton();
            this.imageListTwoShotsTool = new System.Windows.Forms.ImageList(this.components);
            this.rdbMove = new System.Windows.Forms.RadioButton();
            this.rdbScale = new System.Windows.Forms.RadioButton();
            this.rdbTargetMove = new System.Windows.Forms.RadioButton();
            this.cbxLockSelected = new System.Windows.Forms.CheckBox();
            this.cbxUnlockAll = new System.Windows.Forms.CheckBox();
            this.cbxFindMaterial = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cbxULock = new System.Windows.Forms.CheckBox();
            this.cbxVLock = new System.Windows.Forms.CheckBox();
            this.cbxSplit = new System.Windows.Forms.CheckBox();
            this.cbxWeld = new System.Windows.Forms.CheckBox();
            this.cbxPan = new System.Windows.Forms.CheckBox();
            this.cbxZoom = new System.Windows.Forms.CheckBox();
            this.rdbFreeForm = new System.Windows.Forms.RadioButton();
            this.rdbSymmetry = new System.Windows.Forms.RadioButton();
            this.rdbCenterRelax = new System.Windows.Forms.RadioButton();
            this.rdbAngleRelax = new System.Windows.Forms.RadioButton();
            this.cbxVertex = new System.Windows.Forms.CheckBox();
            this.cbxPolygon = new System.Windows.Forms.CheckBox();
            this.cbxIsland = new System.Windows.Forms.CheckBox();
            this.rdbBrushSelection = new System.Windows.Forms.RadioButton();
            this.rdbRelax = new System.Windows.Forms.RadioButton();
            this.cbxEdge = new System.Windows.Forms.CheckBox();
            this.cbxFocus = new System.Windows.Forms.CheckBox();
            this.cbxWeightStyle_Smooth = new System.Windows.Forms.CheckBox();
            this.cbxWeightStyle_Sharp = new System.Windows.Forms.CheckBox();
            this.cbxWeightStyle_Linear = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxWeightStyle_Flat = new System.Windows.Forms.CheckBox();
            this.rdbBrush0 = new System.Windows.Forms.RadioButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rdbBrush4 = new System.Windows.Forms.RadioButton();
            this.rdbBrush5 = new System.Windows.Forms.RadioButton();
            this.rdbBrush1 = new System.Windows.Forms.RadioButton();
            this.rdbBrush3 = new System.Windows.Forms.RadioButton();
            this.rdbBrush2 = new System.Windows.Forms.RadioButton();
            this.cmbxTextures = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuUndo = new System.Windows.Forms.MenuItem();
            this.menuRedo = new System.Windows.Forms.MenuItem();
            this.mnuOptions = new System.Windows.Forms.MenuItem();
            this.menuColorOption = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.mnuSimulationDisplay_1 = new System.Windows.Forms.MenuItem();
            this.mnuSimulationDisplay_10 = new System.Windows.Forms.MenuItem();
            this.mnuSimulationDisplay_100 = new System.Windows.Forms.MenuItem();
            this.mnuSimulationDisplay_1000 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.mnuUpdateOnMouseUpOnly = new System.Windows.Forms.MenuItem();
            this.mnuAutoSoftSelection = new System.Windows.Forms.MenuItem();
            this.mnuSynchronizeUVSelectionAndPolygonSelection = new System.Windows.Forms.MenuItem();
            this.mnuRadialMenuEnabled = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.mnuShowIslandFlippedStates = new System.Windows.Forms.MenuItem();
            this.mnuShowPolygonColor = new System.Windows.Forms.MenuItem();
            this.mnuFilterSelected = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.mnuShowUVOfAllObjects = new System.Windows.Forms.MenuItem();
            this.mnuShowUVOfAllVisibleObjects = new System.Windows.Forms.MenuItem();
            this.mnuShowInactiveUVSeamEdgesOnly = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.mnuShowGrid = new System.Windows.Forms.MenuItem();
            this.mnuShowTileGrid = new System.Windows.Forms.MenuItem();
            this.mnuUVBoundary = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuShowTexture = new System.Windows.Forms.MenuItem();
            this.mnuShowTiledTexture = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuShowPeltLines = new System.Windows.Forms.MenuItem();
            this.mnuShowTensionLines = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.mnuShowTexelDesityControl = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.mnuGenerateSoftSelection = new System.Windows.Forms.MenuItem();
            this.mnuGrowSelection = new System.Windows.Forms.MenuItem();
            this.mnuGrowSelectionFull = new System.Windows.Forms.MenuItem();
            this.mnuInverseSelection = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuSelectFlippedIslandVertices = new System.Windows.Forms.MenuItem();
            this.mnuSelectLockedVertices = new System.Windows.Forms.MenuItem();
            this.mnuSelectOverlapIslands = new System.Windows.Forms.MenuItem();
            this.mnuSelectOverlapVertices = new System.Windows.Forms.MenuItem();
            this.mnuSelectSeamVertices = new System.Windows.Forms.MenuItem();
            this.mnuSelectStackedIsland = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.meuSelectPolys = new System.Windows.Forms.MenuItem();
            this.mnuSelectByPolygons = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.mnuSaveSelection = new System.Windows.Forms.MenuItem();
            this.mnuRestoreSelection = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuRotatePlus90 = new System.Windows.Forms.MenuItem();
            this.mnuRotateMinus90 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuUPlusOne = new System.Windows.Forms.MenuItem();
            this.mnuUMinusOne = new System.Windows.Forms.MenuItem();
            this.mnuVPlusOne = new System.Windows.Forms.MenuItem();
            this.mnuVMinusOne = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.mnuAllignU = new System.Windows.Forms.MenuItem();
            this.mnuAllignV = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.mnuAverageTD = new System.Windows.Forms.MenuItem();
            this.mnuCutOrSewByEdges = new System.Windows.Forms.MenuItem();
            this.mnuEvenSpace = new System.Windows.Forms.MenuItem();
            this.mnuGridify = new System.Windows.Forms.MenuItem();
            this.mnuGridifyProportional = new System.Windows.Forms.MenuItem();
            this.mnuStraighten = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.mnuProjectUnwrap = new System.Windows.Forms.MenuItem();
            this.mnuRelaxFromExistingUVs = new System.Windows.Forms.MenuItem();
            this.mnuUnfoldWhole = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.mnuUnfold = new System.Windows.Forms.MenuItem();
            this.mnuLSCM = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuConfineSimilarToWhowIslandOnly = new System.Windows.Forms.MenuItem();
            this.mnuSelectSimilar = new System.Windows.Forms.MenuItem();
            this.mnuTopoCopy = new System.Windows.Forms.MenuItem();
            this.mnuTopoCopyNoStack = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.mnuUOriginAlign = new System.Windows.Forms.MenuItem();
            this.mnuOrientIsland = new System.Windows.Forms.MenuItem();
            this.mnuIslandAlignU = new System.Windows.Forms.MenuItem();
            this.mnuIslandAlignV = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.mnuFlipU = new System.Windows.Forms.MenuItem();
            this.mnuFlipV = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.mnuRenderToFile = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.mnuPasteUVs = new System.Windows.Forms.MenuItem();
            this.mnuSaveUVs = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.mnuWeldSelectedWithThrshold = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.mnuCopyIsland = new System.Windows.Forms.MenuItem();
            this.mnuPasteIsland = new System.Windows.Forms.MenuItem();
            this.mnuPasteIslandByPolygonSelection = new System.Windows.Forms.MenuItem();
            this.mnuPasteIslandSymmetry = new System.Windows.Forms.MenuItem();
            this.mnuPasteIslandByPolygonSelectionSymmetry = new System.Windows.Forms.MenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbxComponents = new System.Windows.Forms.ComboBox();
            this.gbxControl = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxSymmetricalSimilar = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.panelParentSimilar = new System.Windows.Forms.Panel();
            this.panelChildSimilar = new System.Windows.Forms.Panel();
            this.nudSimilar = new System.Windows.Forms.NumericUpDown();
            this.gbxBrushes = new System.Windows.Forms.GroupBox();
            this.lblSelectedPoints = new System.Windows.Forms.Label();
            this.lblTotalPoints = new System.Windows.Forms.Label();
            this.gbxRelax = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLoop = new System.Windows.Forms.NumericUpDown();
            this.cmbxRelaxType = new System.Windows.Forms.ComboBox();
            this.btnRelax = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panelWeightParent = new System.Windows.Forms.Panel();
            this.panelWeightChild = new System.Windows.Forms.Panel();
            this.nudWeight = new System.Windows.Forms.NumericUpDown();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelBrightnessParent = new System.Windows.Forms.Panel();
            this.panelBrightnessChild = new System.Windows.Forms.Panel();
            this.cbxBrightnessReset = new System.Windows.Forms.CheckBox();
            this.nudBrightness = new System.Windows.Forms.NumericUpDown();
            this.gbxView = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudSoftSelectionFalloff = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelH = new System.Windows.Forms.Panel();
            this.panelV = new System.Windows.Forms.Panel();
            this.label33 = new System.Windows.Forms.Label();
            this.txtRes = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTargetTD = new System.Windows.Forms.TextBox();
            this.panelTexelControl = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxMaintainTD = new System.Windows.Forms.CheckBox();
            this.cbxRotateIslands = new System.Windows.Forms.CheckBox();
            this.cbxOrientIslands = new System.Windows.Forms.CheckBox();
            this.txtMargin = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnPack = new System.Windows.Forms.Button();
            this.cmbxAnchor = new System.Windows.Forms.ComboBox();
            this.btnApplyTargetTD = new System.Windows.Forms.Button();
            this.lblTDRange = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblTDRange_Selected = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblDebugInfo = new System.Windows.Forms.Label();
            this.cbxPackAutoFit = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbxControl.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panelParentSimilar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSimilar)).BeginInit();
            this.gbxBrushes.SuspendLayout();
            this.gbxRelax.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLoop)).BeginInit();
            this.panelWeightParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.panelBrightnessParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).BeginInit();
            this.gbxView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSoftSelectionFalloff)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelTexelControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(4, 72);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(800, 800);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1104, 800);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // cbxResetView
            // 
            this.cbxResetView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxResetView.AutoCheck = false;
            this.cbxResetView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxResetView.Image = ((System.Drawing.Image)(resources.GetObject("cbxResetView.Image")));
            this.cbxResetView.Location = new System.Drawing.Point(315, 32);
            this.cbxResetView.Name = "cbxResetView";
            this.cbxResetView.Size = new System.Drawing.Size(28, 28);
            this.cbxResetView.TabIndex = 2;
            this.toolTip1.SetToolTip(this.cbxResetView, "Reset View");
            this.cbxResetView.Click += new System.EventHandler(this.cbxResetView_Click);
            // 
            // imageListTwoshotsView
            // 
            this.imageListTwoshotsView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsView.ImageStream")));
            this.imageListTwoshotsView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsView.Images.SetKeyName(0, "");
            this.imageListTwoshotsView.Images.SetKeyName(1, "");
            this.imageListTwoshotsView.Images.SetKeyName(2, "");
            this.imageListTwoshotsView.Images.SetKeyName(3, "");
            this.imageListTwoshotsView.Images.SetKeyName(4, "");
            this.imageListTwoshotsView.Images.SetKeyName(5, "");
            this.imageListTwoshotsView.Images.SetKeyName(6, "");
            this.imageListTwoshotsView.Images.SetKeyName(7, "");
            this.imageListTwoshotsView.Images.SetKeyName(8, "");
            this.imageListTwoshotsView.Images.SetKeyName(9, "");
            this.imageListTwoshotsView.Images.SetKeyName(10, "");
            this.imageListTwoshotsView.Images.SetKeyName(11, "");
            // 
            // cbxFlip
            // 
            this.cbxFlip.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlip.AutoCheck = false;
            this.cbxFlip.Image = ((System.Drawing.Image)(resources.GetObject("cbxFlip.Image")));
            this.cbxFlip.Location = new System.Drawing.Point(5, 489);
            this.cbxFlip.Name = "cbxFlip";
            this.cbxFlip.Size = new System.Drawing.Size(29, 28);
            this.cbxFlip.TabIndex = 2;
            this.toolTip1.SetToolTip(this.cbxFlip, "Flip Vertical/Horizontal");
            this.cbxFlip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxFlip_MouseUp);
            // 
            // rdbRotate
            // 
            this.rdbRotate.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbRotate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbRotate.ImageIndex = 2;
            this.rdbRotate.ImageList = this.imageListTwoShotsTool;
            this.rdbRotate.Location = new System.Drawing.Point(2, 89);
            this.rdbRotate.Name = "rdbRotate";
            this.rdbRotate.Size = new System.Drawing.Size(29, 28);
            this.rdbRotate.TabIndex = 1;
            this.toolTip1.SetToolTip(this.rdbRotate, "Rotate    E");
            this.rdbRotate.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbRotate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbRotate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // imageListTwoShotsTool
            // 
            this.imageListTwoShotsTool.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoShotsTool.ImageStream")));
            this.imageListTwoShotsTool.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoShotsTool.Images.SetKeyName(0, "");
            this.imageListTwoShotsTool.Images.SetKeyName(1, "");
            this.imageListTwoShotsTool.Images.SetKeyName(2, "");
            this.imageListTwoShotsTool.Images.SetKeyName(3, "");
            this.imageListTwoShotsTool.Images.SetKeyName(4, "");
            this.imageListTwoShotsTool.Images.SetKeyName(5, "");
            this.imageListTwoShotsTool.Images.SetKeyName(6, "");
            this.imageListTwoShotsTool.Images.SetKeyName(7, "");
            this.imageListTwoShotsTool.Images.SetKeyName(8, "");
            this.imageListTwoShotsTool.Images.SetKeyName(9, "");
            this.imageListTwoShotsTool.Images.SetKeyName(10, "");
            this.imageListTwoShotsTool.Images.SetKeyName(11, "");
            this.imageListTwoShotsTool.Images.SetKeyName(12, "");
            this.imageListTwoShotsTool.Images.SetKeyName(13, "");
            this.imageListTwoShotsTool.Images.SetKeyName(14, "");
            this.imageListTwoShotsTool.Images.SetKeyName(15, "");
            this.imageListTwoShotsTool.Images.SetKeyName(16, "");
            this.imageListTwoShotsTool.Images.SetKeyName(17, "");
            this.imageListTwoShotsTool.Images.SetKeyName(18, "");
            this.imageListTwoShotsTool.Images.SetKeyName(19, "");
            this.imageListTwoShotsTool.Images.SetKeyName(20, "");
            this.imageListTwoShotsTool.Images.SetKeyName(21, "");
            this.imageListTwoShotsTool.Images.SetKeyName(22, "");
            this.imageListTwoShotsTool.Images.SetKeyName(23, "");
            // 
            // rdbMove
            // 
            this.rdbMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbMove.ImageIndex = 0;
            this.rdbMove.ImageList = this.imageListTwoShotsTool;
            this.rdbMove.Location = new System.Drawing.Point(2, 62);
            this.rdbMove.Name = "rdbMove";
            this.rdbMove.Size = new System.Drawing.Size(29, 28);
            this.rdbMove.TabIndex = 0;
            this.toolTip1.SetToolTip(this.rdbMove, "Move    W");
            this.rdbMove.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // rdbScale
            // 
            this.rdbScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbScale.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbScale.ImageIndex = 4;
            this.rdbScale.ImageList = this.imageListTwoShotsTool;
            this.rdbScale.Location = new System.Drawing.Point(2, 115);
            this.rdbScale.Name = "rdbScale";
            this.rdbScale.Size = new System.Drawing.Size(29, 28);
            this.rdbScale.TabIndex = 3;
            this.toolTip1.SetToolTip(this.rdbScale, "Scale    R");
            this.rdbScale.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbScale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // rdbTargetMove
            // 
            this.rdbTargetMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbTargetMove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbTargetMove.ImageIndex = 6;
            this.rdbTargetMove.ImageList = this.imageListTwoShotsTool;
            this.rdbTargetMove.Location = new System.Drawing.Point(2, 275);
            this.rdbTargetMove.Name = "rdbTargetMove";
            this.rdbTargetMove.Size = new System.Drawing.Size(29, 27);
            this.rdbTargetMove.TabIndex = 4;
            this.toolTip1.SetToolTip(this.rdbTargetMove, "Target weld/align");
            this.rdbTargetMove.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbTargetMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbTargetMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // cbxLockSelected
            // 
            this.cbxLockSelected.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLockSelected.AutoCheck = false;
            this.cbxLockSelected.Image = ((System.Drawing.Image)(resources.GetObject("cbxLockSelected.Image")));
            this.cbxLockSelected.Location = new System.Drawing.Point(5, 548);
            this.cbxLockSelected.Name = "cbxLockSelected";
            this.cbxLockSelected.Size = new System.Drawing.Size(29, 28);
            this.cbxLockSelected.TabIndex = 12;
            this.cbxLockSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxLockSelected, "Lock selected");
            this.cbxLockSelected.Click += new System.EventHandler(this.cbxLockSelected_Click);
            // 
            // cbxUnlockAll
            // 
            this.cbxUnlockAll.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUnlockAll.AutoCheck = false;
            this.cbxUnlockAll.Image = ((System.Drawing.Image)(resources.GetObject("cbxUnlockAll.Image")));
            this.cbxUnlockAll.Location = new System.Drawing.Point(5, 520);
            this.cbxUnlockAll.Name = "cbxUnlockAll";
            this.cbxUnlockAll.Size = new System.Drawing.Size(29, 28);
            this.cbxUnlockAll.TabIndex = 13;
            this.cbxUnlockAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxUnlockAll, "Unlock selected");
            this.cbxUnlockAll.Click += new System.EventHandler(this.cbxUnlockAll_Click);
            // 
            // cbxFindMaterial
            // 
            this.cbxFindMaterial.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFindMaterial.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxFindMaterial.ImageIndex = 0;
            this.cbxFindMaterial.ImageList = this.imageList1;
            this.cbxFindMaterial.Location = new System.Drawing.Point(247, 34);
            this.cbxFindMaterial.Name = "cbxFindMaterial";
            this.cbxFindMaterial.Size = new System.Drawing.Size(29, 25);
            this.cbxFindMaterial.TabIndex = 151;
            this.cbxFindMaterial.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxFindMaterial, "Select material from scene");
            this.cbxFindMaterial.CheckedChanged += new System.EventHandler(this.cbxFindMaterial_CheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // cbxULock
            // 
            this.cbxULock.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxULock.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxULock.ImageIndex = 8;
            this.cbxULock.ImageList = this.imageListTwoShotsTool;
            this.cbxULock.Location = new System.Drawing.Point(2, 148);
            this.cbxULock.Name = "cbxULock";
            this.cbxULock.Size = new System.Drawing.Size(29, 27);
            this.cbxULock.TabIndex = 10;
            this.toolTip1.SetToolTip(this.cbxULock, "U locked");
            this.cbxULock.CheckedChanged += new System.EventHandler(this.cbxULock_CheckedChanged);
            // 
            // cbxVLock
            // 
            this.cbxVLock.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxVLock.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxVLock.ImageIndex = 10;
            this.cbxVLock.ImageList = this.imageListTwoShotsTool;
            this.cbxVLock.Location = new System.Drawing.Point(2, 174);
            this.cbxVLock.Name = "cbxVLock";
            this.cbxVLock.Size = new System.Drawing.Size(29, 28);
            this.cbxVLock.TabIndex = 11;
            this.toolTip1.SetToolTip(this.cbxVLock, "V locked");
            this.cbxVLock.CheckedChanged += new System.EventHandler(this.cbxULock_CheckedChanged);
            // 
            // cbxSplit
            // 
            this.cbxSplit.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSplit.AutoCheck = false;
            this.cbxSplit.Image = ((System.Drawing.Image)(resources.GetObject("cbxSplit.Image")));
            this.cbxSplit.Location = new System.Drawing.Point(5, 457);
            this.cbxSplit.Name = "cbxSplit";
            this.cbxSplit.Size = new System.Drawing.Size(29, 27);
            this.cbxSplit.TabIndex = 9;
            this.cbxSplit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxSplit, "Split");
            this.cbxSplit.Click += new System.EventHandler(this.cbxSplit_Click);
            // 
            // cbxWeld
            // 
            this.cbxWeld.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWeld.AutoCheck = false;
            this.cbxWeld.Image = ((System.Drawing.Image)(resources.GetObject("cbxWeld.Image")));
            this.cbxWeld.Location = new System.Drawing.Point(5, 429);
            this.cbxWeld.Name = "cbxWeld";
            this.cbxWeld.Size = new System.Drawing.Size(29, 28);
            this.cbxWeld.TabIndex = 8;
            this.cbxWeld.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxWeld, "Weld    Ctrl+W");
            this.cbxWeld.Click += new System.EventHandler(this.cbxWeld_Click);
            // 
            // cbxPan
            // 
            this.cbxPan.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPan.ImageIndex = 0;
            this.cbxPan.ImageList = this.imageListTwoshotsView;
            this.cbxPan.Location = new System.Drawing.Point(6, 12);
            this.cbxPan.Name = "cbxPan";
            this.cbxPan.Size = new System.Drawing.Size(29, 27);
            this.cbxPan.TabIndex = 152;
            this.toolTip1.SetToolTip(this.cbxPan, "Pan View");
            this.cbxPan.CheckedChanged += new System.EventHandler(this.cbxPan_CheckedChanged);
            // 
            // cbxZoom
            // 
            this.cbxZoom.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxZoom.Checked = true;
            this.cbxZoom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxZoom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxZoom.ImageIndex = 3;
            this.cbxZoom.ImageList = this.imageListTwoshotsView;
            this.cbxZoom.Location = new System.Drawing.Point(34, 12);
            this.cbxZoom.Name = "cbxZoom";
            this.cbxZoom.Size = new System.Drawing.Size(28, 27);
            this.cbxZoom.TabIndex = 153;
            this.toolTip1.SetToolTip(this.cbxZoom, "Zoom View");
            this.cbxZoom.CheckedChanged += new System.EventHandler(this.cbxPan_CheckedChanged);
            // 
            // rdbFreeForm
            // 
            this.rdbFreeForm.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbFreeForm.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbFreeForm.ImageIndex = 12;
            this.rdbFreeForm.ImageList = this.imageListTwoShotsTool;
            this.rdbFreeForm.Location = new System.Drawing.Point(2, 36);
            this.rdbFreeForm.Name = "rdbFreeForm";
            this.rdbFreeForm.Size = new System.Drawing.Size(29, 27);
            this.rdbFreeForm.TabIndex = 14;
            this.toolTip1.SetToolTip(this.rdbFreeForm, "Free form    T");
            this.rdbFreeForm.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbFreeForm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbFreeForm.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // rdbSymmetry
            // 
            this.rdbSymmetry.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSymmetry.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbSymmetry.ImageIndex = 14;
            this.rdbSymmetry.ImageList = this.imageListTwoShotsTool;
            this.rdbSymmetry.Location = new System.Drawing.Point(2, 208);
            this.rdbSymmetry.Name = "rdbSymmetry";
            this.rdbSymmetry.Size = new System.Drawing.Size(29, 27);
            this.rdbSymmetry.TabIndex = 15;
            this.toolTip1.SetToolTip(this.rdbSymmetry, "Symmetry");
            this.rdbSymmetry.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbSymmetry.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbSymmetry.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // rdbCenterRelax
            // 
            this.rdbCenterRelax.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbCenterRelax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCenterRelax.ImageIndex = 16;
            this.rdbCenterRelax.ImageList = this.imageListTwoShotsTool;
            this.rdbCenterRelax.Location = new System.Drawing.Point(127, 12);
            this.rdbCenterRelax.Name = "rdbCenterRelax";
            this.rdbCenterRelax.Size = new System.Drawing.Size(29, 27);
            this.rdbCenterRelax.TabIndex = 16;
            this.toolTip1.SetToolTip(this.rdbCenterRelax, "Center relax");
            this.rdbCenterRelax.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            // 
            // rdbAngleRelax
            // 
            this.rdbAngleRelax.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbAngleRelax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbAngleRelax.ImageIndex = 18;
            this.rdbAngleRelax.ImageList = this.imageListTwoShotsTool;
            this.rdbAngleRelax.Location = new System.Drawing.Point(164, 13);
            this.rdbAngleRelax.Name = "rdbAngleRelax";
            this.rdbAngleRelax.Size = new System.Drawing.Size(29, 27);
            this.rdbAngleRelax.TabIndex = 17;
            this.toolTip1.SetToolTip(this.rdbAngleRelax, "Angle relax");
            this.rdbAngleRelax.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            // 
            // cbxVertex
            // 
            this.cbxVertex.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxVertex.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxVertex.ImageIndex = 4;
            this.cbxVertex.ImageList = this.imageListTwoshotsView;
            this.cbxVertex.Location = new System.Drawing.Point(5, 10);
            this.cbxVertex.Name = "cbxVertex";
            this.cbxVertex.Size = new System.Drawing.Size(29, 28);
            this.cbxVertex.TabIndex = 153;
            this.toolTip1.SetToolTip(this.cbxVertex, "Vertex    1");
            this.cbxVertex.CheckedChanged += new System.EventHandler(this.cbxVertex_CheckedChanged);
            // 
            // cbxPolygon
            // 
            this.cbxPolygon.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPolygon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPolygon.ImageIndex = 6;
            this.cbxPolygon.ImageList = this.imageListTwoshotsView;
            this.cbxPolygon.Location = new System.Drawing.Point(5, 63);
            this.cbxPolygon.Name = "cbxPolygon";
            this.cbxPolygon.Size = new System.Drawing.Size(29, 28);
            this.cbxPolygon.TabIndex = 154;
            this.toolTip1.SetToolTip(this.cbxPolygon, "Polygon    3");
            this.cbxPolygon.CheckedChanged += new System.EventHandler(this.cbxVertex_CheckedChanged);
            // 
            // cbxIsland
            // 
            this.cbxIsland.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxIsland.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxIsland.ImageIndex = 8;
            this.cbxIsland.ImageList = this.imageListTwoshotsView;
            this.cbxIsland.Location = new System.Drawing.Point(5, 90);
            this.cbxIsland.Name = "cbxIsland";
            this.cbxIsland.Size = new System.Drawing.Size(29, 28);
            this.cbxIsland.TabIndex = 155;
            this.toolTip1.SetToolTip(this.cbxIsland, "Island    4");
            this.cbxIsland.CheckedChanged += new System.EventHandler(this.cbxVertex_CheckedChanged);
            // 
            // rdbBrushSelection
            // 
            this.rdbBrushSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrushSelection.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrushSelection.ImageIndex = 20;
            this.rdbBrushSelection.ImageList = this.imageListTwoShotsTool;
            this.rdbBrushSelection.Location = new System.Drawing.Point(2, 2);
            this.rdbBrushSelection.Name = "rdbBrushSelection";
            this.rdbBrushSelection.Size = new System.Drawing.Size(29, 28);
            this.rdbBrushSelection.TabIndex = 156;
            this.toolTip1.SetToolTip(this.rdbBrushSelection, "Brush selection");
            this.rdbBrushSelection.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbBrushSelection.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbBrushSelection.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // rdbRelax
            // 
            this.rdbRelax.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbRelax.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbRelax.ImageIndex = 22;
            this.rdbRelax.ImageList = this.imageListTwoShotsTool;
            this.rdbRelax.Location = new System.Drawing.Point(2, 241);
            this.rdbRelax.Name = "rdbRelax";
            this.rdbRelax.Size = new System.Drawing.Size(29, 28);
            this.rdbRelax.TabIndex = 157;
            this.toolTip1.SetToolTip(this.rdbRelax, "Relax");
            this.rdbRelax.CheckedChanged += new System.EventHandler(this.rdbMove_CheckedChanged);
            this.rdbRelax.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseDown);
            this.rdbRelax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbFreeForm_MouseUp);
            // 
            // cbxEdge
            // 
            this.cbxEdge.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdge.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxEdge.ImageIndex = 10;
            this.cbxEdge.ImageList = this.imageListTwoshotsView;
            this.cbxEdge.Location = new System.Drawing.Point(5, 37);
            this.cbxEdge.Name = "cbxEdge";
            this.cbxEdge.Size = new System.Drawing.Size(29, 28);
            this.cbxEdge.TabIndex = 158;
            this.toolTip1.SetToolTip(this.cbxEdge, "Edge    2");
            this.cbxEdge.CheckedChanged += new System.EventHandler(this.cbxVertex_CheckedChanged);
            // 
            // cbxFocus
            // 
            this.cbxFocus.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFocus.AutoCheck = false;
            this.cbxFocus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxFocus.Image = ((System.Drawing.Image)(resources.GetObject("cbxFocus.Image")));
            this.cbxFocus.Location = new System.Drawing.Point(688, 4);
            this.cbxFocus.Name = "cbxFocus";
            this.cbxFocus.Size = new System.Drawing.Size(28, 28);
            this.cbxFocus.TabIndex = 156;
            this.toolTip1.SetToolTip(this.cbxFocus, "Reset View");
            // 
            // cbxWeightStyle_Smooth
            // 
            this.cbxWeightStyle_Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWeightStyle_Smooth.Checked = true;
            this.cbxWeightStyle_Smooth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxWeightStyle_Smooth.Image = ((System.Drawing.Image)(resources.GetObject("cbxWeightStyle_Smooth.Image")));
            this.cbxWeightStyle_Smooth.Location = new System.Drawing.Point(8, 12);
            this.cbxWeightStyle_Smooth.Name = "cbxWeightStyle_Smooth";
            this.cbxWeightStyle_Smooth.Size = new System.Drawing.Size(29, 27);
            this.cbxWeightStyle_Smooth.TabIndex = 83;
            this.cbxWeightStyle_Smooth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxWeightStyle_Smooth.CheckedChanged += new System.EventHandler(this.cbxWeightStyle_Smooth_CheckedChanged);
            // 
            // cbxWeightStyle_Sharp
            // 
            this.cbxWeightStyle_Sharp.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWeightStyle_Sharp.Image = ((System.Drawing.Image)(resources.GetObject("cbxWeightStyle_Sharp.Image")));
            this.cbxWeightStyle_Sharp.Location = new System.Drawing.Point(37, 12);
            this.cbxWeightStyle_Sharp.Name = "cbxWeightStyle_Sharp";
            this.cbxWeightStyle_Sharp.Size = new System.Drawing.Size(29, 27);
            this.cbxWeightStyle_Sharp.TabIndex = 84;
            this.cbxWeightStyle_Sharp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxWeightStyle_Sharp.CheckedChanged += new System.EventHandler(this.cbxWeightStyle_Smooth_CheckedChanged);
            // 
            // cbxWeightStyle_Linear
            // 
            this.cbxWeightStyle_Linear.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWeightStyle_Linear.Image = ((System.Drawing.Image)(resources.GetObject("cbxWeightStyle_Linear.Image")));
            this.cbxWeightStyle_Linear.Location = new System.Drawing.Point(66, 12);
            this.cbxWeightStyle_Linear.Name = "cbxWeightStyle_Linear";
            this.cbxWeightStyle_Linear.Size = new System.Drawing.Size(29, 27);
            this.cbxWeightStyle_Linear.TabIndex = 85;
            this.cbxWeightStyle_Linear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxWeightStyle_Linear.CheckedChanged += new System.EventHandler(this.cbxWeightStyle_Smooth_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxWeightStyle_Flat);
            this.groupBox1.Controls.Add(this.cbxWeightStyle_Linear);
            this.groupBox1.Controls.Add(this.cbxWeightStyle_Sharp);
            this.groupBox1.Controls.Add(this.cbxWeightStyle_Smooth);
            this.groupBox1.Controls.Add(this.rdbCenterRelax);
            this.groupBox1.Controls.Add(this.rdbAngleRelax);
            this.groupBox1.Location = new System.Drawing.Point(722, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(38, 24);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // cbxWeightStyle_Flat
            // 
            this.cbxWeightStyle_Flat.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWeightStyle_Flat.Image = ((System.Drawing.Image)(resources.GetObject("cbxWeightStyle_Flat.Image")));
            this.cbxWeightStyle_Flat.Location = new System.Drawing.Point(95, 12);
            this.cbxWeightStyle_Flat.Name = "cbxWeightStyle_Flat";
            this.cbxWeightStyle_Flat.Size = new System.Drawing.Size(29, 27);
            this.cbxWeightStyle_Flat.TabIndex = 86;
            this.cbxWeightStyle_Flat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxWeightStyle_Flat.CheckedChanged += new System.EventHandler(this.cbxWeightStyle_Smooth_CheckedChanged);
            // 
            // rdbBrush0
            // 
            this.rdbBrush0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush0.ImageIndex = 0;
            this.rdbBrush0.ImageList = this.imageList;
            this.rdbBrush0.Location = new System.Drawing.Point(6, 16);
            this.rdbBrush0.Name = "rdbBrush0";
            this.rdbBrush0.Size = new System.Drawing.Size(29, 28);
            this.rdbBrush0.TabIndex = 82;
            this.rdbBrush0.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            // 
            // rdbBrush4
            // 
            this.rdbBrush4.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush4.ImageIndex = 4;
            this.rdbBrush4.ImageList = this.imageList;
            this.rdbBrush4.Location = new System.Drawing.Point(121, 16);
            this.rdbBrush4.Name = "rdbBrush4";
            this.rdbBrush4.Size = new System.Drawing.Size(29, 28);
            this.rdbBrush4.TabIndex = 79;
            this.rdbBrush4.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // rdbBrush5
            // 
            this.rdbBrush5.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush5.ImageIndex = 5;
            this.rdbBrush5.ImageList = this.imageList;
            this.rdbBrush5.Location = new System.Drawing.Point(150, 16);
            this.rdbBrush5.Name = "rdbBrush5";
            this.rdbBrush5.Size = new System.Drawing.Size(29, 28);
            this.rdbBrush5.TabIndex = 78;
            this.rdbBrush5.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // rdbBrush1
            // 
            this.rdbBrush1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush1.ImageIndex = 1;
            this.rdbBrush1.ImageList = this.imageList;
            this.rdbBrush1.Location = new System.Drawing.Point(35, 16);
            this.rdbBrush1.Name = "rdbBrush1";
            this.rdbBrush1.Size = new System.Drawing.Size(29, 28);
            this.rdbBrush1.TabIndex = 81;
            this.rdbBrush1.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // rdbBrush3
            // 
            this.rdbBrush3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush3.Checked = true;
            this.rdbBrush3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush3.ImageIndex = 3;
            this.rdbBrush3.ImageList = this.imageList;
            this.rdbBrush3.Location = new System.Drawing.Point(92, 16);
            this.rdbBrush3.Name = "rdbBrush3";
            this.rdbBrush3.Size = new System.Drawing.Size(29, 28);
            this.rdbBrush3.TabIndex = 80;
            this.rdbBrush3.TabStop = true;
            this.rdbBrush3.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // rdbBrush2
            // 
            this.rdbBrush2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBrush2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.rdbBrush2.ImageIndex = 2;
            this.rdbBrush2.ImageList = this.imageList;
            this.rdbBrush2.Location = new System.Drawing.Point(64, 16);
            this.rdbBrush2.Name = "rdbBrush2";
            this.rdbBrush2.Size = new System.Drawing.Size(28, 28);
            this.rdbBrush2.TabIndex = 77;
            this.rdbBrush2.CheckedChanged += new System.EventHandler(this.rdbBrush_CheckedChanged);
            // 
            // cmbxTextures
            // 
            this.cmbxTextures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTextures.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbxTextures.Location = new System.Drawing.Point(61, 35);
            this.cmbxTextures.Name = "cmbxTextures";
            this.cmbxTextures.Size = new System.Drawing.Size(183, 21);
            this.cmbxTextures.TabIndex = 6;
            this.cmbxTextures.SelectedIndexChanged += new System.EventHandler(this.cmbxTextures_SelectedIndexChanged);
            this.cmbxTextures.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbxTextures_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Texture";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.menuItem1,
            this.mnuOptions,
            this.menuView,
            this.menuItem21,
            this.menuItem2});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.Text = "File";
            this.mnuFile.Visible = false;
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuUndo,
            this.menuRedo});
            this.menuItem1.Text = "Edit";
            // 
            // mnuUndo
            // 
            this.mnuUndo.Index = 0;
            this.mnuUndo.Text = "Undo  Ctr+Z";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            // 
            // menuRedo
            // 
            this.menuRedo.Index = 1;
            this.menuRedo.Text = "Redo  Ctr+Y";
            this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
            // 
            // mnuOptions
            // 
            this.mnuOptions.Index = 2;
            this.mnuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuColorOption,
            this.menuItem11,
            this.menuItem12,
            this.mnuUpdateOnMouseUpOnly,
            this.mnuAutoSoftSelection,
            this.mnuSynchronizeUVSelectionAndPolygonSelection,
            this.mnuRadialMenuEnabled});
            this.mnuOptions.Text = "Options";
            // 
            // menuColorOption
            // 
            this.menuColorOption.Index = 0;
            this.menuColorOption.Text = "Preference";
            this.menuColorOption.Click += new System.EventHandler(this.menuColorOption_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 1;
            this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSimulationDisplay_1,
            this.mnuSimulationDisplay_10,
            this.mnuSimulationDisplay_100,
            this.mnuSimulationDisplay_1000});
            this.menuItem11.Text = "Simulation display frames";
            // 
            // mnuSimulationDisplay_1
            // 
            this.mnuSimulationDisplay_1.Index = 0;
            this.mnuSimulationDisplay_1.Text = "None";
            this.mnuSimulationDisplay_1.Click += new System.EventHandler(this.mnuSimulationDisplay_100_Click);
            // 
            // mnuSimulationDisplay_10
            // 
            this.mnuSimulationDisplay_10.Checked = true;
            this.mnuSimulationDisplay_10.Index = 1;
            this.mnuSimulationDisplay_10.Text = "10";
            this.mnuSimulationDisplay_10.Click += new System.EventHandler(this.mnuSimulationDisplay_100_Click);
            // 
            // mnuSimulationDisplay_100
            // 
            this.mnuSimulationDisplay_100.Index = 2;
            this.mnuSimulationDisplay_100.Text = "100";
            this.mnuSimulationDisplay_100.Click += new System.EventHandler(this.mnuSimulationDisplay_100_Click);
            // 
            // mnuSimulationDisplay_1000
            // 
            this.mnuSimulationDisplay_1000.Index = 3;
            this.mnuSimulationDisplay_1000.Text = "1000";
            this.mnuSimulationDisplay_1000.Click += new System.EventHandler(this.mnuSimulationDisplay_100_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 2;
            this.menuItem12.Text = "-";
            // 
            // mnuUpdateOnMouseUpOnly
            // 
            this.mnuUpdateOnMouseUpOnly.Checked = true;
            this.mnuUpdateOnMouseUpOnly.Index = 3;
            this.mnuUpdateOnMouseUpOnly.Text = "Update scene on mouse up only";
            this.mnuUpdateOnMouseUpOnly.Visible = false;
            this.mnuUpdateOnMouseUpOnly.Click += new System.EventHandler(this.mnuUpdateOnMouseUpOnly_Click);
            // 
            // mnuAutoSoftSelection
            // 
            this.mnuAutoSoftSelection.Index = 4;
            this.mnuAutoSoftSelection.Text = "Auto soft selection";
            this.mnuAutoSoftSelection.Click += new System.EventHandler(this.mnuAutoSoftSelection_Click);
            // 
            // mnuSynchronizeUVSelectionAndPolygonSelection
            // 
            this.mnuSynchronizeUVSelectionAndPolygonSelection.Index = 5;
            this.mnuSynchronizeUVSelectionAndPolygonSelection.Text = "Synchronize UV-3D Selection";
            // 
            // mnuRadialMenuEnabled
            // 
            this.mnuRadialMenuEnabled.Index = 6;
            this.mnuRadialMenuEnabled.Text = "Radial Menu Enabled    Shift+RMB";
            this.mnuRadialMenuEnabled.Click += new System.EventHandler(this.mnuRadialMenuEnabled_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 3;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuShowIslandFlippedStates,
            this.mnuShowPolygonColor,
            this.mnuFilterSelected,
            this.menuItem18,
            this.mnuShowUVOfAllObjects,
            this.mnuShowUVOfAllVisibleObjects,
            this.mnuShowInactiveUVSeamEdgesOnly,
            this.menuItem19,
            this.mnuShowGrid,
            this.mnuShowTileGrid,
            this.mnuUVBoundary,
            this.menuItem3,
            this.mnuShowTexture,
            this.mnuShowTiledTexture,
            this.menuItem6,
            this.mnuShowPeltLines,
            this.mnuShowTensionLines,
            this.menuItem23,
            this.mnuShowTexelDesityControl});
            this.menuView.Text = "View";
            // 
            // mnuShowIslandFlippedStates
            // 
            this.mnuShowIslandFlippedStates.Index = 0;
            this.mnuShowIslandFlippedStates.Text = "Show Island Fllipped States";
            this.mnuShowIslandFlippedStates.Click += new System.EventHandler(this.mnuShowIslandFlippedStates_Click);
            // 
            // mnuShowPolygonColor
            // 
            this.mnuShowPolygonColor.Index = 1;
            this.mnuShowPolygonColor.Text = "Show polygon selection color";
            this.mnuShowPolygonColor.Visible = false;
            this.mnuShowPolygonColor.Click += new System.EventHandler(this.mnuFilterSelected_Click);
            // 
            // mnuFilterSelected
            // 
            this.mnuFilterSelected.Index = 2;
            this.mnuFilterSelected.Text = "Show selected polygons only";
            this.mnuFilterSelected.Visible = false;
            this.mnuFilterSelected.Click += new System.EventHandler(this.mnuFilterSelected_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 3;
            this.menuItem18.Text = "-";
            this.menuItem18.Visible = false;
            // 
            // mnuShowUVOfAllObjects
            // 
            this.mnuShowUVOfAllObjects.Index = 4;
            this.mnuShowUVOfAllObjects.Text = "Show uv of all objects";
            this.mnuShowUVOfAllObjects.Visible = false;
            this.mnuShowUVOfAllObjects.Click += new System.EventHandler(this.mnuFilterSelected_Click);
            // 
            // mnuShowUVOfAllVisibleObjects
            // 
            this.mnuShowUVOfAllVisibleObjects.Index = 5;
            this.mnuShowUVOfAllVisibleObjects.Text = "Show uv of all visible objects";
            this.mnuShowUVOfAllVisibleObjects.Visible = false;
            this.mnuShowUVOfAllVisibleObjects.Click += new System.EventHandler(this.mnuFilterSelected_Click);
            // 
            // mnuShowInactiveUVSeamEdgesOnly
            // 
            this.mnuShowInactiveUVSeamEdgesOnly.Checked = true;
            this.mnuShowInactiveUVSeamEdgesOnly.Index = 6;
            this.mnuShowInactiveUVSeamEdgesOnly.Text = "Show inactive uv seam edges only";
            this.mnuShowInactiveUVSeamEdgesOnly.Visible = false;
            this.mnuShowInactiveUVSeamEdgesOnly.Click += new System.EventHandler(this.mnuFilterSelected_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 7;
            this.menuItem19.Text = "-";
            // 
            // mnuShowGrid
            // 
            this.mnuShowGrid.Checked = true;
            this.mnuShowGrid.Index = 8;
            this.mnuShowGrid.Text = "Show grid";
            this.mnuShowGrid.Click += new System.EventHandler(this.mnuShowGrid_Click);
            // 
            // mnuShowTileGrid
            // 
            this.mnuShowTileGrid.Index = 9;
            this.mnuShowTileGrid.Text = "Show Tile Grid";
            this.mnuShowTileGrid.Click += new System.EventHandler(this.mnuShowTileGrid_Click);
            // 
            // mnuUVBoundary
            // 
            this.mnuUVBoundary.Checked = true;
            this.mnuUVBoundary.Index = 10;
            this.mnuUVBoundary.Text = "Show UV Boundary";
            this.mnuUVBoundary.Click += new System.EventHandler(this.mnuUVBoundary_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 11;
            this.menuItem3.Text = "-";
            // 
            // mnuShowTexture
            // 
            this.mnuShowTexture.Checked = true;
            this.mnuShowTexture.Index = 12;
            this.mnuShowTexture.Text = "Show texture";
            this.mnuShowTexture.Click += new System.EventHandler(this.menShowTexture_Click);
            // 
            // mnuShowTiledTexture
            // 
            this.mnuShowTiledTexture.Checked = true;
            this.mnuShowTiledTexture.Index = 13;
            this.mnuShowTiledTexture.Text = "Show tiled texture";
            this.mnuShowTiledTexture.Click += new System.EventHandler(this.mnuShowTiledTexture_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 14;
            this.menuItem6.Text = "-";
            // 
            // mnuShowPeltLines
            // 
            this.mnuShowPeltLines.Checked = true;
            this.mnuShowPeltLines.Index = 15;
            this.mnuShowPeltLines.Text = "Show pelt control lines";
            this.mnuShowPeltLines.Click += new System.EventHandler(this.mnuShowPeltLines_Click);
            // 
            // mnuShowTensionLines
            // 
            this.mnuShowTensionLines.Checked = true;
            this.mnuShowTensionLines.Index = 16;
            this.mnuShowTensionLines.Text = "Show pelt tension lines";
            this.mnuShowTensionLines.Click += new System.EventHandler(this.mnuShowTensionLines_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 17;
            this.menuItem23.Text = "-";
            // 
            // mnuShowTexelDesityControl
            // 
            this.mnuShowTexelDesityControl.Checked = true;
            this.mnuShowTexelDesityControl.Index = 18;
            this.mnuShowTexelDesityControl.Text = "Show Texel-Density/Packing Control";
            this.mnuShowTexelDesityControl.Click += new System.EventHandler(this.mnuShowTexelDesityControl_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 4;
            this.menuItem21.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuGenerateSoftSelection,
            this.mnuGrowSelection,
            this.mnuGrowSelectionFull,
            this.mnuInverseSelection,
            this.menuItem20,
            this.menuItem5,
            this.mnuSelectFlippedIslandVertices,
            this.mnuSelectLockedVertices,
            this.mnuSelectOverlapIslands,
            this.mnuSelectOverlapVertices,
            this.mnuSelectSeamVertices,
            this.mnuSelectStackedIsland,
            this.menuItem13,
            this.meuSelectPolys,
            this.mnuSelectByPolygons,
            this.menuItem9,
            this.mnuSaveSelection,
            this.mnuRestoreSelection});
            this.menuItem21.Text = "Selection";
            // 
            // mnuGenerateSoftSelection
            // 
            this.mnuGenerateSoftSelection.Index = 0;
            this.mnuGenerateSoftSelection.Text = "Generate soft selection";
            this.mnuGenerateSoftSelection.Click += new System.EventHandler(this.mnuGenerateSoftSelection_Click);
            // 
            // mnuGrowSelection
            // 
            this.mnuGrowSelection.Index = 1;
            this.mnuGrowSelection.Text = "Grow uv vertex selection";
            this.mnuGrowSelection.Click += new System.EventHandler(this.mnuGrowSelection_Click);
            // 
            // mnuGrowSelectionFull
            // 
            this.mnuGrowSelectionFull.Index = 2;
            this.mnuGrowSelectionFull.Text = "Grow uv vertex selection(Full)";
            this.mnuGrowSelectionFull.Click += new System.EventHandler(this.mnuGrowSelectionFull_Click);
            // 
            // mnuInverseSelection
            // 
            this.mnuInverseSelection.Index = 3;
            this.mnuInverseSelection.Text = "Inverse uv vertex selection";
            this.mnuInverseSelection.Click += new System.EventHandler(this.mnuInverseSelection_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 4;
            this.menuItem20.Text = "Merge From Scene Selection";
            this.menuItem20.Visible = false;
            this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 5;
            this.menuItem5.Text = "-";
            // 
            // mnuSelectFlippedIslandVertices
            // 
            this.mnuSelectFlippedIslandVertices.Index = 6;
            this.mnuSelectFlippedIslandVertices.Text = "Select Flipped Island Vertices";
            this.mnuSelectFlippedIslandVertices.Click += new System.EventHandler(this.mnuSelectFlippedIslandVertices_Click);
            // 
            // mnuSelectLockedVertices
            // 
            this.mnuSelectLockedVertices.Index = 7;
            this.mnuSelectLockedVertices.Text = "Select locked uv vertices";
            this.mnuSelectLockedVertices.Click += new System.EventHandler(this.mnuSelectLockedVertices_Click);
            // 
            // mnuSelectOverlapIslands
            // 
            this.mnuSelectOverlapIslands.Index = 8;
            this.mnuSelectOverlapIslands.Text = "Select Overlap Island Vertices";
            this.mnuSelectOverlapIslands.Click += new System.EventHandler(this.mnuSelectOverlapIslands_Click);
            // 
            // mnuSelectOverlapVertices
            // 
            this.mnuSelectOverlapVertices.Index = 9;
            this.mnuSelectOverlapVertices.Text = "Select overlap vertices    Ctrl+O";
            this.mnuSelectOverlapVertices.Click += new System.EventHandler(this.mnuSelectOverlapVertices_Click);
            // 
            // mnuSelectSeamVertices
            // 
            this.mnuSelectSeamVertices.Index = 10;
            this.mnuSelectSeamVertices.Text = "Select seam vertices";
            this.mnuSelectSeamVertices.Click += new System.EventHandler(this.mnuSelectSeamVertices_Click);
            // 
            // mnuSelectStackedIsland
            // 
            this.mnuSelectStackedIsland.Index = 11;
            this.mnuSelectStackedIsland.Text = "Select Stacked Island Vertices";
            this.mnuSelectStackedIsland.Click += new System.EventHandler(this.mnuSelectStackedIsland_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 12;
            this.menuItem13.Text = "-";
            // 
            // meuSelectPolys
            // 
            this.meuSelectPolys.Index = 13;
            this.meuSelectPolys.Text = "Create 3d Selection by selected uv vertices";
            this.meuSelectPolys.Click += new System.EventHandler(this.meuSelectPolys_Click);
            // 
            // mnuSelectByPolygons
            // 
            this.mnuSelectByPolygons.Index = 14;
            this.mnuSelectByPolygons.Text = "Select uv vertices by 3d Selections";
            this.mnuSelectByPolygons.Click += new System.EventHandler(this.mnuSelectByPolygons_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 15;
            this.menuItem9.Text = "-";
            // 
            // mnuSaveSelection
            // 
            this.mnuSaveSelection.Index = 16;
            this.mnuSaveSelection.Text = "Save uv vertex selection    Ctrl+F1";
            this.mnuSaveSelection.Click += new System.EventHandler(this.mnuSaveSelection_Click);
            // 
            // mnuRestoreSelection
            // 
            this.mnuRestoreSelection.Index = 17;
            this.mnuRestoreSelection.Text = "Restore uv vertex selection    F2";
            this.mnuRestoreSelection.Click += new System.EventHandler(this.mnuRestoreSelection_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 5;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRotatePlus90,
            this.mnuRotateMinus90,
            this.menuItem4,
            this.mnuUPlusOne,
            this.mnuUMinusOne,
            this.mnuVPlusOne,
            this.mnuVMinusOne,
            this.menuItem16,
            this.mnuAllignU,
            this.mnuAllignV,
            this.menuItem22,
            this.mnuAverageTD,
            this.mnuCutOrSewByEdges,
            this.mnuEvenSpace,
            this.mnuGridify,
            this.mnuGridifyProportional,
            this.mnuStraighten,
            this.menuItem24,
            this.mnuProjectUnwrap,
            this.mnuRelaxFromExistingUVs,
            this.mnuUnfoldWhole,
            this.menuItem27,
            this.mnuUnfold,
            this.mnuLSCM,
            this.menuItem7,
            this.mnuConfineSimilarToWhowIslandOnly,
            this.mnuSelectSimilar,
            this.mnuTopoCopy,
            this.mnuTopoCopyNoStack,
            this.menuItem26,
            this.mnuUOriginAlign,
            this.mnuOrientIsland,
            this.mnuIslandAlignU,
            this.mnuIslandAlignV,
            this.menuItem14,
            this.mnuFlipU,
            this.mnuFlipV,
            this.menuItem8,
            this.mnuRenderToFile,
            this.menuItem10,
            this.mnuPasteUVs,
            this.mnuSaveUVs,
            this.menuItem15,
            this.mnuWeldSelectedWithThrshold,
            this.menuItem17,
            this.mnuCopyIsland,
            this.mnuPasteIsland,
            this.mnuPasteIslandByPolygonSelection,
            this.mnuPasteIslandSymmetry,
            this.mnuPasteIslandByPolygonSelectionSymmetry});
            this.menuItem2.Text = "Extra Tools";
            // 
            // mnuRotatePlus90
            // 
            this.mnuRotatePlus90.Index = 0;
            this.mnuRotatePlus90.Text = "Rotate +90";
            this.mnuRotatePlus90.Click += new System.EventHandler(this.mnuRotatePlus90_Click);
            // 
            // mnuRotateMinus90
            // 
            this.mnuRotateMinus90.Index = 1;
            this.mnuRotateMinus90.Text = "Rotate -90";
            this.mnuRotateMinus90.Click += new System.EventHandler(this.mnuRotateMinus90_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "-";
            // 
            // mnuUPlusOne
            // 
            this.mnuUPlusOne.Index = 3;
            this.mnuUPlusOne.Text = "U +1";
            this.mnuUPlusOne.Click += new System.EventHandler(this.mnuUPlusOne_Click);
            // 
            // mnuUMinusOne
            // 
            this.mnuUMinusOne.Index = 4;
            this.mnuUMinusOne.Text = "U -1";
            this.mnuUMinusOne.Click += new System.EventHandler(this.mnuUMinusOne_Click);
            // 
            // mnuVPlusOne
            // 
            this.mnuVPlusOne.Index = 5;
            this.mnuVPlusOne.Text = "V +1";
            this.mnuVPlusOne.Click += new System.EventHandler(this.mnuVPlusOne_Click);
            // 
            // mnuVMinusOne
            // 
            this.mnuVMinusOne.Index = 6;
            this.mnuVMinusOne.Text = "V -1";
            this.mnuVMinusOne.Click += new System.EventHandler(this.mnuVMinusOne_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 7;
            this.menuItem16.Text = "-";
            // 
            // mnuAllignU
            // 
            this.mnuAllignU.Index = 8;
            this.mnuAllignU.Text = "Align U";
            this.mnuAllignU.Click += new System.EventHandler(this.mnuAllignU_Click);
            // 
            // mnuAllignV
            // 
            this.mnuAllignV.Index = 9;
            this.mnuAllignV.Text = "Align V";
            this.mnuAllignV.Click += new System.EventHandler(this.mnuAllignV_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 10;
            this.menuItem22.Text = "-";
            // 
            // mnuAverageTD
            // 
            this.mnuAverageTD.Index = 11;
            this.mnuAverageTD.Text = "Average Texel Density";
            this.mnuAverageTD.Click += new System.EventHandler(this.mnuAverageTD_Click);
            // 
            // mnuCutOrSewByEdges
            // 
            this.mnuCutOrSewByEdges.Index = 12;
            this.mnuCutOrSewByEdges.Text = "Cut Or Sew Selections      C";
            this.mnuCutOrSewByEdges.Click += new System.EventHandler(this.mnuCutOrSewByEdges_Click);
            // 
            // mnuEvenSpace
            // 
            this.mnuEvenSpace.Index = 13;
            this.mnuEvenSpace.Text = "Even Space";
            this.mnuEvenSpace.Click += new System.EventHandler(this.mnuEvenSpace_Click);
            // 
            // mnuGridify
            // 
            this.mnuGridify.Index = 14;
            this.mnuGridify.Text = "Gridify(Even Space)";
            this.mnuGridify.Click += new System.EventHandler(this.mnuGridify_Click);
            // 
            // mnuGridifyProportional
            // 
            this.mnuGridifyProportional.Index = 15;
            this.mnuGridifyProportional.Text = "Gridify(Proportional)";
            this.mnuGridifyProportional.Click += new System.EventHandler(this.mnuGridifyProportional_Click);
            // 
            // mnuStraighten
            // 
            this.mnuStraighten.Index = 16;
            this.mnuStraighten.Text = "Straighten      I";
            this.mnuStraighten.Click += new System.EventHandler(this.mnuStraighten_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Index = 17;
            this.menuItem24.Text = "-";
            // 
            // mnuProjectUnwrap
            // 
            this.mnuProjectUnwrap.Index = 18;
            this.mnuProjectUnwrap.Text = "Project Unwrap    I";
            this.mnuProjectUnwrap.Visible = false;
            this.mnuProjectUnwrap.Click += new System.EventHandler(this.mnuProjectUnwrap_Click);
            // 
            // mnuRelaxFromExistingUVs
            // 
            this.mnuRelaxFromExistingUVs.Index = 19;
            this.mnuRelaxFromExistingUVs.Text = "Relax From Existing UVs    U";
            this.mnuRelaxFromExistingUVs.Visible = false;
            this.mnuRelaxFromExistingUVs.Click += new System.EventHandler(this.mnuRelaxFromExistingUVs_Click);
            // 
            // mnuUnfoldWhole
            // 
            this.mnuUnfoldWhole.Index = 20;
            this.mnuUnfoldWhole.Text = "Unfold With Auto-Seams";
            this.mnuUnfoldWhole.Visible = false;
            this.mnuUnfoldWhole.Click += new System.EventHandler(this.mnuUnfoldWhole_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Index = 21;
            this.menuItem27.Text = "-";
            // 
            // mnuUnfold
            // 
            this.mnuUnfold.Index = 22;
            this.mnuUnfold.Text = "Unfold      J";
            this.mnuUnfold.Click += new System.EventHandler(this.mnuUnfold_Click);
            // 
            // mnuLSCM
            // 
            this.mnuLSCM.Index = 23;
            this.mnuLSCM.Text = "Unfold(LSCM)    U";
            this.mnuLSCM.Click += new System.EventHandler(this.mnuLSCM_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 24;
            this.menuItem7.Text = "-";
            // 
            // mnuConfineSimilarToWhowIslandOnly
            // 
            this.mnuConfineSimilarToWhowIslandOnly.Checked = true;
            this.mnuConfineSimilarToWhowIslandOnly.Index = 25;
            this.mnuConfineSimilarToWhowIslandOnly.Text = "Confine Similar To Whole Island Only";
            this.mnuConfineSimilarToWhowIslandOnly.Click += new System.EventHandler(this.mnuConfineSimilarToWhowIslandOnly_Click);
            // 
            // mnuSelectSimilar
            // 
            this.mnuSelectSimilar.Index = 26;
            this.mnuSelectSimilar.Text = "Select Similar";
            this.mnuSelectSimilar.Click += new System.EventHandler(this.mnuSelectSimilar_Click);
            // 
            // mnuTopoCopy
            // 
            this.mnuTopoCopy.Index = 27;
            this.mnuTopoCopy.Text = "Topo Copy";
            this.mnuTopoCopy.Click += new System.EventHandler(this.mnuTopoCopy_Click);
            // 
            // mnuTopoCopyNoStack
            // 
            this.mnuTopoCopyNoStack.Index = 28;
            this.mnuTopoCopyNoStack.Text = "Topo Copy(No-Stack)";
            this.mnuTopoCopyNoStack.Visible = false;
            this.mnuTopoCopyNoStack.Click += new System.EventHandler(this.mnuTopoCopyNoStack_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.Index = 29;
            this.menuItem26.Text = "-";
            // 
            // mnuUOriginAlign
            // 
            this.mnuUOriginAlign.Index = 30;
            this.mnuUOriginAlign.Text = "Island U origin align";
            this.mnuUOriginAlign.Click += new System.EventHandler(this.mnuUOriginAlign_Click);
            // 
            // mnuOrientIsland
            // 
            this.mnuOrientIsland.Index = 31;
            this.mnuOrientIsland.Text = "Orient Island      O";
            this.mnuOrientIsland.Click += new System.EventHandler(this.mnuOrientIsland_Click);
            // 
            // mnuIslandAlignU
            // 
            this.mnuIslandAlignU.Index = 32;
            this.mnuIslandAlignU.Text = "Rotate island align U";
            this.mnuIslandAlignU.Click += new System.EventHandler(this.mnuIslandAlignU_Click);
            // 
            // mnuIslandAlignV
            // 
            this.mnuIslandAlignV.Index = 33;
            this.mnuIslandAlignV.Text = "Rotate island align V";
            this.mnuIslandAlignV.Click += new System.EventHandler(this.mnuIslandAlignV_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 34;
            this.menuItem14.Text = "-";
            // 
            // mnuFlipU
            // 
            this.mnuFlipU.Index = 35;
            this.mnuFlipU.Text = "Flip U";
            this.mnuFlipU.Click += new System.EventHandler(this.mnuFlipU_Click);
            // 
            // mnuFlipV
            // 
            this.mnuFlipV.Index = 36;
            this.mnuFlipV.Text = "Flip V";
            this.mnuFlipV.Click += new System.EventHandler(this.mnuFlipV_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 37;
            this.menuItem8.Text = "-";
            // 
            // mnuRenderToFile
            // 
            this.mnuRenderToFile.Index = 38;
            this.mnuRenderToFile.Text = "Save uv layout to file";
            this.mnuRenderToFile.Click += new System.EventHandler(this.mnuRenderToFile_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 39;
            this.menuItem10.Text = "-";
            // 
            // mnuPasteUVs
            // 
            this.mnuPasteUVs.Index = 40;
            this.mnuPasteUVs.Text = "Paste UVs";
            this.mnuPasteUVs.Click += new System.EventHandler(this.mnuPasteUVs_Click);
            // 
            // mnuSaveUVs
            // 
            this.mnuSaveUVs.Index = 41;
            this.mnuSaveUVs.Text = "Save UVs";
            this.mnuSaveUVs.Click += new System.EventHandler(this.mnuSaveUVs_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 42;
            this.menuItem15.Text = "-";
            // 
            // mnuWeldSelectedWithThrshold
            // 
            this.mnuWeldSelectedWithThrshold.Index = 43;
            this.mnuWeldSelectedWithThrshold.Text = "Weld selected uv vertices by threshold";
            this.mnuWeldSelectedWithThrshold.Click += new System.EventHandler(this.mnuWeldSelectedWithThrshold_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 44;
            this.menuItem17.Text = "-";
            // 
            // mnuCopyIsland
            // 
            this.mnuCopyIsland.Index = 45;
            this.mnuCopyIsland.Text = "Copy Island";
            this.mnuCopyIsland.Click += new System.EventHandler(this.mnuCopyIsland_Click);
            // 
            // mnuPasteIsland
            // 
            this.mnuPasteIsland.Index = 46;
            this.mnuPasteIsland.Text = "Paste Island";
            this.mnuPasteIsland.Click += new System.EventHandler(this.mnuPasteIsland_Click);
            // 
            // mnuPasteIslandByPolygonSelection
            // 
            this.mnuPasteIslandByPolygonSelection.Index = 47;
            this.mnuPasteIslandByPolygonSelection.Text = "Paste Island By Polygon Selection";
            this.mnuPasteIslandByPolygonSelection.Click += new System.EventHandler(this.mnuPasteIslandByPolygonSelection_Click);
            // 
            // mnuPasteIslandSymmetry
            // 
            this.mnuPasteIslandSymmetry.Index = 48;
            this.mnuPasteIslandSymmetry.Text = "Paste Island(Symmetry)";
            this.mnuPasteIslandSymmetry.Click += new System.EventHandler(this.mnuPasteIslandSymmetry_Click);
            // 
            // mnuPasteIslandByPolygonSelectionSymmetry
            // 
            this.mnuPasteIslandByPolygonSelectionSymmetry.Index = 49;
            this.mnuPasteIslandByPolygonSelectionSymmetry.Text = "Paste Island By Polygon Selection(Symmetry)";
            this.mnuPasteIslandByPolygonSelectionSymmetry.Click += new System.EventHandler(this.mnuPasteIslandByPolygonSelectionSymmetry_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(397, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Mesh";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Visible = false;
            // 
            // cmbxComponents
            // 
            this.cmbxComponents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxComponents.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbxComponents.Location = new System.Drawing.Point(443, 7);
            this.cmbxComponents.Name = "cmbxComponents";
            this.cmbxComponents.Size = new System.Drawing.Size(55, 21);
            this.cmbxComponents.TabIndex = 8;
            this.cmbxComponents.Visible = false;
            this.cmbxComponents.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbxComponents_KeyPress);
            // 
            // gbxControl
            // 
            this.gbxControl.Controls.Add(this.groupBox3);
            this.gbxControl.Controls.Add(this.gbxBrushes);
            this.gbxControl.Controls.Add(this.lblSelectedPoints);
            this.gbxControl.Controls.Add(this.lblTotalPoints);
            this.gbxControl.Controls.Add(this.gbxRelax);
            this.gbxControl.Location = new System.Drawing.Point(42, 66);
            this.gbxControl.Name = "gbxControl";
            this.gbxControl.Size = new System.Drawing.Size(530, 111);
            this.gbxControl.TabIndex = 14;
            this.gbxControl.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbxSymmetricalSimilar);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.panelParentSimilar);
            this.groupBox3.Controls.Add(this.nudSimilar);
            this.groupBox3.Location = new System.Drawing.Point(126, 10);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(400, 42);
            this.groupBox3.TabIndex = 153;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Similar Select/Copy Options";
            // 
            // cbxSymmetricalSimilar
            // 
            this.cbxSymmetricalSimilar.AutoSize = true;
            this.cbxSymmetricalSimilar.Location = new System.Drawing.Point(17, 19);
            this.cbxSymmetricalSimilar.Name = "cbxSymmetricalSimilar";
            this.cbxSymmetricalSimilar.Size = new System.Drawing.Size(82, 17);
            this.cbxSymmetricalSimilar.TabIndex = 172;
            this.cbxSymmetricalSimilar.Text = "Symmetrical";
            this.cbxSymmetricalSimilar.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(124, 18);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 13);
            this.label12.TabIndex = 148;
            this.label12.Text = "Geometry Weight";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelParentSimilar
            // 
            this.panelParentSimilar.BackColor = System.Drawing.Color.Gray;
            this.panelParentSimilar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentSimilar.Controls.Add(this.panelChildSimilar);
            this.panelParentSimilar.Location = new System.Drawing.Point(217, 15);
            this.panelParentSimilar.Name = "panelParentSimilar";
            this.panelParentSimilar.Size = new System.Drawing.Size(122, 23);
            this.panelParentSimilar.TabIndex = 147;
            // 
            // panelChildSimilar
            // 
            this.panelChildSimilar.BackColor = System.Drawing.Color.LightSeaGreen;
            this.panelChildSimilar.Location = new System.Drawing.Point(0, 0);
            this.panelChildSimilar.Name = "panelChildSimilar";
            this.panelChildSimilar.Size = new System.Drawing.Size(48, 23);
            this.panelChildSimilar.TabIndex = 6;
            // 
            // nudSimilar
            // 
            this.nudSimilar.DecimalPlaces = 2;
            this.nudSimilar.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSimilar.Location = new System.Drawing.Point(343, 16);
            this.nudSimilar.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSimilar.Name = "nudSimilar";
            this.nudSimilar.Size = new System.Drawing.Size(50, 20);
            this.nudSimilar.TabIndex = 146;
            this.nudSimilar.Value = new decimal(new int[] {
            9,
            0,
            0,
            65536});
            // 
            // gbxBrushes
            // 
            this.gbxBrushes.Controls.Add(this.rdbBrush0);
            this.gbxBrushes.Controls.Add(this.rdbBrush4);
            this.gbxBrushes.Controls.Add(this.rdbBrush5);
            this.gbxBrushes.Controls.Add(this.rdbBrush1);
            this.gbxBrushes.Controls.Add(this.rdbBrush3);
            this.gbxBrushes.Controls.Add(this.rdbBrush2);
            this.gbxBrushes.Location = new System.Drawing.Point(5, 54);
            this.gbxBrushes.Name = "gbxBrushes";
            this.gbxBrushes.Size = new System.Drawing.Size(185, 50);
            this.gbxBrushes.TabIndex = 17;
            this.gbxBrushes.TabStop = false;
            this.gbxBrushes.Text = "Brushes";
            this.gbxBrushes.Visible = false;
            // 
            // lblSelectedPoints
            // 
            this.lblSelectedPoints.Location = new System.Drawing.Point(8, 33);
            this.lblSelectedPoints.Name = "lblSelectedPoints";
            this.lblSelectedPoints.Size = new System.Drawing.Size(184, 19);
            this.lblSelectedPoints.TabIndex = 15;
            this.lblSelectedPoints.Text = "Selected Points";
            // 
            // lblTotalPoints
            // 
            this.lblTotalPoints.Location = new System.Drawing.Point(8, 15);
            this.lblTotalPoints.Name = "lblTotalPoints";
            this.lblTotalPoints.Size = new System.Drawing.Size(184, 18);
            this.lblTotalPoints.TabIndex = 14;
            this.lblTotalPoints.Text = "Total Points";
            // 
            // gbxRelax
            // 
            this.gbxRelax.Controls.Add(this.label5);
            this.gbxRelax.Controls.Add(this.nudLoop);
            this.gbxRelax.Controls.Add(this.cmbxRelaxType);
            this.gbxRelax.Controls.Add(this.btnRelax);
            this.gbxRelax.Controls.Add(this.label4);
            this.gbxRelax.Controls.Add(this.panelWeightParent);
            this.gbxRelax.Controls.Add(this.nudWeight);
            this.gbxRelax.Location = new System.Drawing.Point(207, 54);
            this.gbxRelax.Name = "gbxRelax";
            this.gbxRelax.Size = new System.Drawing.Size(500, 50);
            this.gbxRelax.TabIndex = 152;
            this.gbxRelax.TabStop = false;
            this.gbxRelax.Text = "Relax";
            this.gbxRelax.Visible = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(230, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 18);
            this.label5.TabIndex = 152;
            this.label5.Text = "Loop";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLoop
            // 
            this.nudLoop.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudLoop.Location = new System.Drawing.Point(271, 20);
            this.nudLoop.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
            this.nudLoop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLoop.Name = "nudLoop";
            this.nudLoop.Size = new System.Drawing.Size(66, 20);
            this.nudLoop.TabIndex = 151;
            this.nudLoop.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // cmbxRelaxType
            // 
            this.cmbxRelaxType.Items.AddRange(new object[] {
            "Vertex+Face",
            "Vertex",
            "Face",
            "Center"});
            this.cmbxRelaxType.Location = new System.Drawing.Point(340, 18);
            this.cmbxRelaxType.Name = "cmbxRelaxType";
            this.cmbxRelaxType.Size = new System.Drawing.Size(99, 21);
            this.cmbxRelaxType.TabIndex = 150;
            // 
            // btnRelax
            // 
            this.btnRelax.Location = new System.Drawing.Point(443, 17);
            this.btnRelax.Name = "btnRelax";
            this.btnRelax.Size = new System.Drawing.Size(54, 27);
            this.btnRelax.TabIndex = 149;
            this.btnRelax.Text = "Relax";
            this.btnRelax.Click += new System.EventHandler(this.btnRelax_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 19);
            this.label4.TabIndex = 148;
            this.label4.Text = "Strength";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelWeightParent
            // 
            this.panelWeightParent.BackColor = System.Drawing.Color.Gray;
            this.panelWeightParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWeightParent.Controls.Add(this.panelWeightChild);
            this.panelWeightParent.Location = new System.Drawing.Point(66, 19);
            this.panelWeightParent.Name = "panelWeightParent";
            this.panelWeightParent.Size = new System.Drawing.Size(103, 23);
            this.panelWeightParent.TabIndex = 147;
            // 
            // panelWeightChild
            // 
            this.panelWeightChild.BackColor = System.Drawing.Color.LightSeaGreen;
            this.panelWeightChild.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild.Name = "panelWeightChild";
            this.panelWeightChild.Size = new System.Drawing.Size(48, 23);
            this.panelWeightChild.TabIndex = 6;
            // 
            // nudWeight
            // 
            this.nudWeight.DecimalPlaces = 3;
            this.nudWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudWeight.Location = new System.Drawing.Point(170, 20);
            this.nudWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeight.Name = "nudWeight";
            this.nudWeight.Size = new System.Drawing.Size(60, 20);
            this.nudWeight.TabIndex = 146;
            this.nudWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.panelBrightnessParent);
            this.groupBox4.Controls.Add(this.cbxBrightnessReset);
            this.groupBox4.Controls.Add(this.nudBrightness);
            this.groupBox4.Location = new System.Drawing.Point(326, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(17, 22);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.groupBox4.Visible = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 19);
            this.label3.TabIndex = 148;
            this.label3.Text = "Brightness";
            // 
            // panelBrightnessParent
            // 
            this.panelBrightnessParent.BackColor = System.Drawing.Color.Gray;
            this.panelBrightnessParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBrightnessParent.Controls.Add(this.panelBrightnessChild);
            this.panelBrightnessParent.Location = new System.Drawing.Point(77, 21);
            this.panelBrightnessParent.Name = "panelBrightnessParent";
            this.panelBrightnessParent.Size = new System.Drawing.Size(102, 12);
            this.panelBrightnessParent.TabIndex = 147;
            // 
            // panelBrightnessChild
            // 
            this.panelBrightnessChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelBrightnessChild.Location = new System.Drawing.Point(0, 0);
            this.panelBrightnessChild.Name = "panelBrightnessChild";
            this.panelBrightnessChild.Size = new System.Drawing.Size(48, 10);
            this.panelBrightnessChild.TabIndex = 6;
            // 
            // cbxBrightnessReset
            // 
            this.cbxBrightnessReset.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBrightnessReset.AutoCheck = false;
            this.cbxBrightnessReset.Location = new System.Drawing.Point(185, 14);
            this.cbxBrightnessReset.Name = "cbxBrightnessReset";
            this.cbxBrightnessReset.Size = new System.Drawing.Size(53, 23);
            this.cbxBrightnessReset.TabIndex = 150;
            this.cbxBrightnessReset.Text = "Reset";
            this.cbxBrightnessReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBrightnessReset.Click += new System.EventHandler(this.cbxBrightnessReset_Click);
            // 
            // nudBrightness
            // 
            this.nudBrightness.DecimalPlaces = 3;
            this.nudBrightness.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBrightness.Location = new System.Drawing.Point(215, 18);
            this.nudBrightness.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBrightness.Name = "nudBrightness";
            this.nudBrightness.Size = new System.Drawing.Size(67, 20);
            this.nudBrightness.TabIndex = 146;
            this.nudBrightness.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBrightness.Visible = false;
            // 
            // gbxView
            // 
            this.gbxView.Controls.Add(this.cbxPan);
            this.gbxView.Controls.Add(this.cbxZoom);
            this.gbxView.Location = new System.Drawing.Point(351, 7);
            this.gbxView.Name = "gbxView";
            this.gbxView.Size = new System.Drawing.Size(25, 27);
            this.gbxView.TabIndex = 16;
            this.gbxView.TabStop = false;
            this.gbxView.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(378, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(99, 13);
            this.label6.TabIndex = 153;
            this.label6.Text = "Soft selection falloff";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudSoftSelectionFalloff
            // 
            this.nudSoftSelectionFalloff.DecimalPlaces = 3;
            this.nudSoftSelectionFalloff.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSoftSelectionFalloff.Location = new System.Drawing.Point(492, 36);
            this.nudSoftSelectionFalloff.Name = "nudSoftSelectionFalloff";
            this.nudSoftSelectionFalloff.Size = new System.Drawing.Size(61, 20);
            this.nudSoftSelectionFalloff.TabIndex = 152;
            this.nudSoftSelectionFalloff.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Controls.Add(this.cbxEdge);
            this.groupBox2.Controls.Add(this.cbxIsland);
            this.groupBox2.Controls.Add(this.cbxPolygon);
            this.groupBox2.Controls.Add(this.cbxVertex);
            this.groupBox2.Controls.Add(this.cbxFlip);
            this.groupBox2.Controls.Add(this.cbxUnlockAll);
            this.groupBox2.Controls.Add(this.cbxLockSelected);
            this.groupBox2.Controls.Add(this.cbxWeld);
            this.groupBox2.Controls.Add(this.cbxSplit);
            this.groupBox2.Location = new System.Drawing.Point(4, 66);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(38, 581);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.rdbBrushSelection);
            this.panel2.Controls.Add(this.cbxVLock);
            this.panel2.Controls.Add(this.rdbRelax);
            this.panel2.Controls.Add(this.cbxULock);
            this.panel2.Controls.Add(this.rdbTargetMove);
            this.panel2.Controls.Add(this.rdbScale);
            this.panel2.Controls.Add(this.rdbRotate);
            this.panel2.Controls.Add(this.rdbMove);
            this.panel2.Controls.Add(this.rdbSymmetry);
            this.panel2.Controls.Add(this.rdbFreeForm);
            this.panel2.Location = new System.Drawing.Point(2, 121);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(34, 306);
            this.panel2.TabIndex = 173;
            // 
            // panelH
            // 
            this.panelH.Location = new System.Drawing.Point(589, 7);
            this.panelH.Name = "panelH";
            this.panelH.Size = new System.Drawing.Size(33, 21);
            this.panelH.TabIndex = 154;
            this.panelH.Visible = false;
            // 
            // panelV
            // 
            this.panelV.Location = new System.Drawing.Point(640, 7);
            this.panelV.Name = "panelV";
            this.panelV.Size = new System.Drawing.Size(33, 21);
            this.panelV.TabIndex = 155;
            this.panelV.Visible = false;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(11, 10);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(57, 13);
            this.label33.TabIndex = 158;
            this.label33.Text = "Resolution";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRes
            // 
            this.txtRes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRes.Location = new System.Drawing.Point(82, 9);
            this.txtRes.Name = "txtRes";
            this.txtRes.Size = new System.Drawing.Size(63, 20);
            this.txtRes.TabIndex = 157;
            this.txtRes.Text = "1024";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(158, 11);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 13);
            this.label7.TabIndex = 160;
            this.label7.Text = "Target Texel Density";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTargetTD
            // 
            this.txtTargetTD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTargetTD.Location = new System.Drawing.Point(277, 10);
            this.txtTargetTD.Name = "txtTargetTD";
            this.txtTargetTD.Size = new System.Drawing.Size(63, 20);
            this.txtTargetTD.TabIndex = 159;
            this.txtTargetTD.Text = "12";
            // 
            // panelTexelControl
            // 
            this.panelTexelControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTexelControl.Controls.Add(this.panel1);
            this.panelTexelControl.Controls.Add(this.cmbxAnchor);
            this.panelTexelControl.Controls.Add(this.btnApplyTargetTD);
            this.panelTexelControl.Controls.Add(this.lblTDRange);
            this.panelTexelControl.Controls.Add(this.label10);
            this.panelTexelControl.Controls.Add(this.lblTDRange_Selected);
            this.panelTexelControl.Controls.Add(this.label9);
            this.panelTexelControl.Controls.Add(this.label33);
            this.panelTexelControl.Controls.Add(this.label7);
            this.panelTexelControl.Controls.Add(this.txtRes);
            this.panelTexelControl.Controls.Add(this.txtTargetTD);
            this.panelTexelControl.Location = new System.Drawing.Point(573, 34);
            this.panelTexelControl.Name = "panelTexelControl";
            this.panelTexelControl.Size = new System.Drawing.Size(530, 143);
            this.panelTexelControl.TabIndex = 161;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbxMaintainTD);
            this.panel1.Controls.Add(this.cbxRotateIslands);
            this.panel1.Controls.Add(this.cbxOrientIslands);
            this.panel1.Controls.Add(this.txtMargin);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.btnPack);
            this.panel1.Location = new System.Drawing.Point(3, 107);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(522, 31);
            this.panel1.TabIndex = 173;
            // 
            // cbxMaintainTD
            // 
            this.cbxMaintainTD.AutoSize = true;
            this.cbxMaintainTD.Location = new System.Drawing.Point(173, 7);
            this.cbxMaintainTD.Name = "cbxMaintainTD";
            this.cbxMaintainTD.Size = new System.Drawing.Size(127, 17);
            this.cbxMaintainTD.TabIndex = 174;
            this.cbxMaintainTD.Text = "Maintain texel density";
            this.cbxMaintainTD.UseVisualStyleBackColor = true;
            // 
            // cbxRotateIslands
            // 
            this.cbxRotateIslands.AutoSize = true;
            this.cbxRotateIslands.Location = new System.Drawing.Point(11, 6);
            this.cbxRotateIslands.Name = "cbxRotateIslands";
            this.cbxRotateIslands.Size = new System.Drawing.Size(93, 17);
            this.cbxRotateIslands.TabIndex = 173;
            this.cbxRotateIslands.Text = "Rotate islands";
            this.cbxRotateIslands.UseVisualStyleBackColor = true;
            this.cbxRotateIslands.Visible = false;
            // 
            // cbxOrientIslands
            // 
            this.cbxOrientIslands.AutoSize = true;
            this.cbxOrientIslands.Location = new System.Drawing.Point(121, 6);
            this.cbxOrientIslands.Name = "cbxOrientIslands";
            this.cbxOrientIslands.Size = new System.Drawing.Size(89, 17);
            this.cbxOrientIslands.TabIndex = 172;
            this.cbxOrientIslands.Text = "Orient islands";
            this.cbxOrientIslands.UseVisualStyleBackColor = true;
            this.cbxOrientIslands.Visible = false;
            // 
            // txtMargin
            // 
            this.txtMargin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMargin.Location = new System.Drawing.Point(381, 5);
            this.txtMargin.Name = "txtMargin";
            this.txtMargin.Size = new System.Drawing.Size(53, 20);
            this.txtMargin.TabIndex = 168;
            this.txtMargin.Text = "16";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(327, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 13);
            this.label8.TabIndex = 169;
            this.label8.Text = "Padding";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnPack
            // 
            this.btnPack.Location = new System.Drawing.Point(440, 3);
            this.btnPack.Name = "btnPack";
            this.btnPack.Size = new System.Drawing.Size(75, 23);
            this.btnPack.TabIndex = 170;
            this.btnPack.Text = "Pack";
            this.btnPack.UseVisualStyleBackColor = true;
            this.btnPack.Click += new System.EventHandler(this.btnPack_Click);
            // 
            // cmbxAnchor
            // 
            this.cmbxAnchor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxAnchor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbxAnchor.FormattingEnabled = true;
            this.cmbxAnchor.Items.AddRange(new object[] {
            "Local",
            "Selection",
            "Origin"});
            this.cmbxAnchor.Location = new System.Drawing.Point(348, 10);
            this.cmbxAnchor.Name = "cmbxAnchor";
            this.cmbxAnchor.Size = new System.Drawing.Size(87, 21);
            this.cmbxAnchor.TabIndex = 167;
            // 
            // btnApplyTargetTD
            // 
            this.btnApplyTargetTD.Location = new System.Drawing.Point(443, 9);
            this.btnApplyTargetTD.Name = "btnApplyTargetTD";
            this.btnApplyTargetTD.Size = new System.Drawing.Size(75, 23);
            this.btnApplyTargetTD.TabIndex = 166;
            this.btnApplyTargetTD.Text = "Apply";
            this.btnApplyTargetTD.UseVisualStyleBackColor = true;
            this.btnApplyTargetTD.Click += new System.EventHandler(this.btnApplyTargetTD_Click);
            // 
            // lblTDRange
            // 
            this.lblTDRange.AutoSize = true;
            this.lblTDRange.Location = new System.Drawing.Point(179, 48);
            this.lblTDRange.Name = "lblTDRange";
            this.lblTDRange.Size = new System.Drawing.Size(57, 13);
            this.lblTDRange.TabIndex = 165;
            this.lblTDRange.Text = "TD Range";
            this.lblTDRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(11, 48);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(106, 13);
            this.label10.TabIndex = 164;
            this.label10.Text = "Texel Density Range";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTDRange_Selected
            // 
            this.lblTDRange_Selected.AutoSize = true;
            this.lblTDRange_Selected.Location = new System.Drawing.Point(179, 77);
            this.lblTDRange_Selected.Name = "lblTDRange_Selected";
            this.lblTDRange_Selected.Size = new System.Drawing.Size(105, 13);
            this.lblTDRange_Selected.TabIndex = 163;
            this.lblTDRange_Selected.Text = "TD Range(Selected)";
            this.lblTDRange_Selected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 77);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(154, 13);
            this.label9.TabIndex = 162;
            this.label9.Text = "Texel Density Range(Selected)";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDebugInfo
            // 
            this.lblDebugInfo.Location = new System.Drawing.Point(766, 10);
            this.lblDebugInfo.Name = "lblDebugInfo";
            this.lblDebugInfo.Size = new System.Drawing.Size(357, 13);
            this.lblDebugInfo.TabIndex = 172;
            this.lblDebugInfo.Text = "Debug Info";
            this.lblDebugInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDebugInfo.Visible = false;
            // 
            // cbxPackAutoFit
            // 
            this.cbxPackAutoFit.AutoSize = true;
            this.cbxPackAutoFit.Checked = true;
            this.cbxPackAutoFit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxPackAutoFit.Location = new System.Drawing.Point(509, 10);
            this.cbxPackAutoFit.Name = "cbxPackAutoFit";
            this.cbxPackAutoFit.Size = new System.Drawing.Size(59, 17);
            this.cbxPackAutoFit.TabIndex = 171;
            this.cbxPackAutoFit.Text = "Auto fit";
            this.cbxPackAutoFit.UseVisualStyleBackColor = true;
            this.cbxPackAutoFit.Visible = false;
            // 
            // UVUnwrapForm
            // 
            this.ClientSize = new System.Drawing.Size(1111, 708);
            this.Controls.Add(this.panelTexelControl);
            this.Controls.Add(this.lblDebugInfo);
            this.Controls.Add(this.cbxResetView);
            this.Controls.Add(this.cbxFocus);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.cbxPackAutoFit);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panelV);
            this.Controls.Add(this.nudSoftSelectionFalloff);
            this.Controls.Add(this.gbxView);
            this.Controls.Add(this.panelH);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbxControl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbxComponents);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbxTextures);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbxFindMaterial);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Menu = this.mainMenu1;
            this.Name = "UVUnwrapForm";
            this.Tag = "";
            this.Text = "Texture UV Mapping";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UVUnwrapForm_Closing);
            this.Closed += new System.EventHandler(UVUnwrapForm_Closed);
            this.Load += new System.EventHandler(this.UVUnwrapForm_Load);
            this.SizeChanged += new System.EventHandler(this.UVUnwrapForm_SizeChanged_1);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gbxControl.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panelParentSimilar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSimilar)).EndInit();
            this.gbxBrushes.ResumeLayout(false);
            this.gbxRelax.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLoop)).EndInit();
            this.panelWeightParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.panelBrightnessParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).EndInit();
            this.gbxView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSoftSelectionFalloff)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelTexelControl.ResumeLayout(false);
            this.panelTexelControl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
