namespace LanlaNor.AnimationDesign
{
    partial class ManipulationInputControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblYAbsMove = new System.Windows.Forms.Label();
            this.lblXAbsMove = new System.Windows.Forms.Label();
            this.lblZAbsMove = new System.Windows.Forms.Label();
            this.lblZOffsetMove = new System.Windows.Forms.Label();
            this.lblYOffsetMove = new System.Windows.Forms.Label();
            this.lblXOffsetMove = new System.Windows.Forms.Label();
            this.gbxMain = new System.Windows.Forms.Panel();
            this.btnToggle = new System.Windows.Forms.Button();
            this.lblZTemp = new System.Windows.Forms.Label();
            this.lblYTemp = new System.Windows.Forms.Label();
            this.lblXTemp = new System.Windows.Forms.Label();
            this.lblZObj = new System.Windows.Forms.Label();
            this.lblYObj = new System.Windows.Forms.Label();
            this.lblXObj = new System.Windows.Forms.Label();
            this.lblZOffset = new System.Windows.Forms.Label();
            this.lblYOffset = new System.Windows.Forms.Label();
            this.lblXOffset = new System.Windows.Forms.Label();
            this.lblZAbs = new System.Windows.Forms.Label();
            this.lblYAbs = new System.Windows.Forms.Label();
            this.lblXAbs = new System.Windows.Forms.Label();
            this.lblScaleOffset = new System.Windows.Forms.Label();
            this.lblRotationOffset = new System.Windows.Forms.Label();
            this.lblLocationOffset = new System.Windows.Forms.Label();
            this.lblOffset = new System.Windows.Forms.Label();
            this.txtZOffsetScale = new System.Windows.Forms.TextBox();
            this.txtYOffsetScale = new System.Windows.Forms.TextBox();
            this.lblZOffsetScale = new System.Windows.Forms.Label();
            this.txtZAbsScale = new System.Windows.Forms.TextBox();
            this.lblSizeAbs = new System.Windows.Forms.Label();
            this.lblRotationAbs = new System.Windows.Forms.Label();
            this.lblAbsolute = new System.Windows.Forms.Label();
            this.lblLocationAbs = new System.Windows.Forms.Label();
            this.lblYOffsetScale = new System.Windows.Forms.Label();
            this.txtYAbsScale = new System.Windows.Forms.TextBox();
            this.lblZAbsScale = new System.Windows.Forms.Label();
            this.lblYAbsScale = new System.Windows.Forms.Label();
            this.txtXOffsetScale = new System.Windows.Forms.TextBox();
            this.lblXOffsetScale = new System.Windows.Forms.Label();
            this.txtXAbsScale = new System.Windows.Forms.TextBox();
            this.txtZOffsetMove = new System.Windows.Forms.TextBox();
            this.lblXAbsScale = new System.Windows.Forms.Label();
            this.txtZAbsMove = new System.Windows.Forms.TextBox();
            this.txtYOffsetMove = new System.Windows.Forms.TextBox();
            this.txtYAbsMove = new System.Windows.Forms.TextBox();
            this.txtXOffsetMove = new System.Windows.Forms.TextBox();
            this.txtXAbsMove = new System.Windows.Forms.TextBox();
            this.txtZOffsetRotate = new System.Windows.Forms.TextBox();
            this.txtZAbsRotate = new System.Windows.Forms.TextBox();
            this.lblZOffsetRotate = new System.Windows.Forms.Label();
            this.txtYOffsetRotate = new System.Windows.Forms.TextBox();
            this.lblZAbsRotate = new System.Windows.Forms.Label();
            this.txtYAbsRotate = new System.Windows.Forms.TextBox();
            this.lblYOffsetRotate = new System.Windows.Forms.Label();
            this.lblYAbsRotate = new System.Windows.Forms.Label();
            this.txtXOffsetRotate = new System.Windows.Forms.TextBox();
            this.lblXOffsetRotate = new System.Windows.Forms.Label();
            this.txtXAbsRotate = new System.Windows.Forms.TextBox();
            this.lblIndividualObjects = new System.Windows.Forms.Label();
            this.lblXAbsRotate = new System.Windows.Forms.Label();
            this.lblWholeSelection = new System.Windows.Forms.Label();
            this.cbxLocalMove = new System.Windows.Forms.CheckBox();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.lblOri = new System.Windows.Forms.Label();
            this.txtSizeZ = new System.Windows.Forms.TextBox();
            this.lblSizeZ = new System.Windows.Forms.Label();
            this.txtSizeY = new System.Windows.Forms.TextBox();
            this.lblSizeY = new System.Windows.Forms.Label();
            this.txtSizeX = new System.Windows.Forms.TextBox();
            this.lblSizeX = new System.Windows.Forms.Label();
            this.txtOriZ = new System.Windows.Forms.TextBox();
            this.lblOriZ = new System.Windows.Forms.Label();
            this.txtOriY = new System.Windows.Forms.TextBox();
            this.lblOriY = new System.Windows.Forms.Label();
            this.txtOriX = new System.Windows.Forms.TextBox();
            this.lblOriX = new System.Windows.Forms.Label();
            this.lblScale = new System.Windows.Forms.Label();
            this.lblPos = new System.Windows.Forms.Label();
            this.txtScaleZ = new System.Windows.Forms.TextBox();
            this.lblScaleZ = new System.Windows.Forms.Label();
            this.txtScaleY = new System.Windows.Forms.TextBox();
            this.lblScaleY = new System.Windows.Forms.Label();
            this.txtScaleX = new System.Windows.Forms.TextBox();
            this.lblScaleX = new System.Windows.Forms.Label();
            this.txtPosZ = new System.Windows.Forms.TextBox();
            this.lblPosZ = new System.Windows.Forms.Label();
            this.txtPosY = new System.Windows.Forms.TextBox();
            this.lblPosY = new System.Windows.Forms.Label();
            this.txtPosX = new System.Windows.Forms.TextBox();
            this.lblPosX = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblZObj2 = new System.Windows.Forms.Label();
            this.lblYObj2 = new System.Windows.Forms.Label();
            this.lblXObj2 = new System.Windows.Forms.Label();
            this.lblZOffset2 = new System.Windows.Forms.Label();
            this.lblYOffset2 = new System.Windows.Forms.Label();
            this.lblXOffset2 = new System.Windows.Forms.Label();
            this.lblZAbs2 = new System.Windows.Forms.Label();
            this.lblYAbs2 = new System.Windows.Forms.Label();
            this.lblXAbs2 = new System.Windows.Forms.Label();
            this.lblZAbsScale2 = new System.Windows.Forms.Label();
            this.lblYAbsScale2 = new System.Windows.Forms.Label();
            this.lblXAbsScale2 = new System.Windows.Forms.Label();
            this.lblZAbsMove2 = new System.Windows.Forms.Label();
            this.lblYAbsMove2 = new System.Windows.Forms.Label();
            this.lblXAbsMove2 = new System.Windows.Forms.Label();
            this.lblZAbsRotate2 = new System.Windows.Forms.Label();
            this.lblYAbsRotate2 = new System.Windows.Forms.Label();
            this.lblXAbsRotate2 = new System.Windows.Forms.Label();
            this.lblScaleZ2 = new System.Windows.Forms.Label();
            this.lblScaleY2 = new System.Windows.Forms.Label();
            this.lblScaleX2 = new System.Windows.Forms.Label();
            this.lblZTemp2 = new System.Windows.Forms.Label();
            this.lblYTemp2 = new System.Windows.Forms.Label();
            this.lblXTemp2 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtZAbsScale2 = new System.Windows.Forms.TextBox();
            this.lblSizeAbs2 = new System.Windows.Forms.Label();
            this.lblRotationAbs2 = new System.Windows.Forms.Label();
            this.lblLocationAbs2 = new System.Windows.Forms.Label();
            this.txtYAbsScale2 = new System.Windows.Forms.TextBox();
            this.txtXAbsScale2 = new System.Windows.Forms.TextBox();
            this.txtZAbsMove2 = new System.Windows.Forms.TextBox();
            this.txtYAbsMove2 = new System.Windows.Forms.TextBox();
            this.txtXAbsMove2 = new System.Windows.Forms.TextBox();
            this.txtZAbsRotate2 = new System.Windows.Forms.TextBox();
            this.txtYAbsRotate2 = new System.Windows.Forms.TextBox();
            this.txtXAbsRotate2 = new System.Windows.Forms.TextBox();
            this.lblObjectName2 = new System.Windows.Forms.Label();
            this.lblScale2 = new System.Windows.Forms.Label();
            this.txtScaleZ2 = new System.Windows.Forms.TextBox();
            this.txtScaleY2 = new System.Windows.Forms.TextBox();
            this.txtScaleX2 = new System.Windows.Forms.TextBox();
            this.groupBoxObjectOffsetPoseScale = new System.Windows.Forms.GroupBox();
            this.panelOffsetScale = new System.Windows.Forms.Panel();
            this.lblScale_X2 = new System.Windows.Forms.Label();
            this.lblScale_Y2 = new System.Windows.Forms.Label();
            this.lblScale_Z2 = new System.Windows.Forms.Label();
            this.txtObjectPoseOffsetScaleX = new System.Windows.Forms.TextBox();
            this.txtObjectPoseOffsetScaleY = new System.Windows.Forms.TextBox();
            this.txtObjectPoseOffsetScaleZ = new System.Windows.Forms.TextBox();
            this.panelScale = new System.Windows.Forms.Panel();
            this.lblScale_X = new System.Windows.Forms.Label();
            this.nudObjectPoseOffsetObjectScaleX = new System.Windows.Forms.NumericUpDown();
            this.nudObjectPoseOffsetObjectScaleY = new System.Windows.Forms.NumericUpDown();
            this.nudObjectPoseOffsetObjectScaleZ = new System.Windows.Forms.NumericUpDown();
            this.lblScale_Y = new System.Windows.Forms.Label();
            this.lblScale_Z = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtZPoseOffsetRotate = new System.Windows.Forms.TextBox();
            this.txtYPoseOffsetRotate = new System.Windows.Forms.TextBox();
            this.txtXPoseOffsetRotate = new System.Windows.Forms.TextBox();
            this.cbxUseXValueForAllObjectScale = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.txtObjectPoseOffsetZ = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtObjectPoseOffsetY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtObjectPoseOffsetX = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxUseXValueForAllObjectPoseOfssetScale = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnToggle3 = new System.Windows.Forms.Button();
            this.lblZTemp3 = new System.Windows.Forms.Label();
            this.lblYTemp3 = new System.Windows.Forms.Label();
            this.lblXTemp3 = new System.Windows.Forms.Label();
            this.lblZObj3 = new System.Windows.Forms.Label();
            this.lblYObj3 = new System.Windows.Forms.Label();
            this.lblXObj3 = new System.Windows.Forms.Label();
            this.lblZOffset3 = new System.Windows.Forms.Label();
            this.lblYOffset3 = new System.Windows.Forms.Label();
            this.lblXOffset3 = new System.Windows.Forms.Label();
            this.lblZAbs3 = new System.Windows.Forms.Label();
            this.lblYAbs3 = new System.Windows.Forms.Label();
            this.lblXAbs3 = new System.Windows.Forms.Label();
            this.lblScaleOffset3 = new System.Windows.Forms.Label();
            this.lblRotationOffset3 = new System.Windows.Forms.Label();
            this.lblLocationOffset3 = new System.Windows.Forms.Label();
            this.lblOffset3 = new System.Windows.Forms.Label();
            this.txtZOffsetScale3 = new System.Windows.Forms.TextBox();
            this.txtYOffsetScale3 = new System.Windows.Forms.TextBox();
            this.lblZOffsetScale3 = new System.Windows.Forms.Label();
            this.txtZAbsScale3 = new System.Windows.Forms.TextBox();
            this.lblSizeAbs3 = new System.Windows.Forms.Label();
            this.lblRotationAbs3 = new System.Windows.Forms.Label();
            this.lblAbsolute3 = new System.Windows.Forms.Label();
            this.lblLocationAbs3 = new System.Windows.Forms.Label();
            this.lblYOffsetScale3 = new System.Windows.Forms.Label();
            this.txtYAbsScale3 = new System.Windows.Forms.TextBox();
            this.lblZAbsScale3 = new System.Windows.Forms.Label();
            this.lblYAbsScale3 = new System.Windows.Forms.Label();
            this.txtXOffsetScale3 = new System.Windows.Forms.TextBox();
            this.lblXOffsetScale3 = new System.Windows.Forms.Label();
            this.txtXAbsScale3 = new System.Windows.Forms.TextBox();
            this.txtZOffsetMove3 = new System.Windows.Forms.TextBox();
            this.lblXAbsScale3 = new System.Windows.Forms.Label();
            this.txtZAbsMove3 = new System.Windows.Forms.TextBox();
            this.lblZOffsetMove3 = new System.Windows.Forms.Label();
            this.txtYOffsetMove3 = new System.Windows.Forms.TextBox();
            this.lblZAbsMove3 = new System.Windows.Forms.Label();
            this.txtYAbsMove3 = new System.Windows.Forms.TextBox();
            this.lblYOffsetMove3 = new System.Windows.Forms.Label();
            this.lblYAbsMove3 = new System.Windows.Forms.Label();
            this.txtXOffsetMove3 = new System.Windows.Forms.TextBox();
            this.lblXOffsetMove3 = new System.Windows.Forms.Label();
            this.txtXAbsMove3 = new System.Windows.Forms.TextBox();
            this.txtZOffsetRotate3 = new System.Windows.Forms.TextBox();
            this.lblXAbsMove3 = new System.Windows.Forms.Label();
            this.txtZAbsRotate3 = new System.Windows.Forms.TextBox();
            this.lblZOffsetRotate3 = new System.Windows.Forms.Label();
            this.txtYOffsetRotate3 = new System.Windows.Forms.TextBox();
            this.lblZAbsRotate3 = new System.Windows.Forms.Label();
            this.txtYAbsRotate3 = new System.Windows.Forms.TextBox();
            this.lblYOffsetRotate3 = new System.Windows.Forms.Label();
            this.lblYAbsRotate3 = new System.Windows.Forms.Label();
            this.txtXOffsetRotate3 = new System.Windows.Forms.TextBox();
            this.lblXOffsetRotate3 = new System.Windows.Forms.Label();
            this.txtXAbsRotate3 = new System.Windows.Forms.TextBox();
            this.lblIndividualObjects3 = new System.Windows.Forms.Label();
            this.lblXAbsRotate3 = new System.Windows.Forms.Label();
            this.lblWholeSelection3 = new System.Windows.Forms.Label();
            this.cbxLocalMove3 = new System.Windows.Forms.CheckBox();
            this.lblObjectName3 = new System.Windows.Forms.Label();
            this.lblSize3 = new System.Windows.Forms.Label();
            this.lblOri3 = new System.Windows.Forms.Label();
            this.txtSizeZ3 = new System.Windows.Forms.TextBox();
            this.lblSizeZ3 = new System.Windows.Forms.Label();
            this.txtSizeY3 = new System.Windows.Forms.TextBox();
            this.lblSizeY3 = new System.Windows.Forms.Label();
            this.txtSizeX3 = new System.Windows.Forms.TextBox();
            this.lblSizeX3 = new System.Windows.Forms.Label();
            this.txtOriZ3 = new System.Windows.Forms.TextBox();
            this.lblOriZ3 = new System.Windows.Forms.Label();
            this.txtOriY3 = new System.Windows.Forms.TextBox();
            this.lblOriY3 = new System.Windows.Forms.Label();
            this.txtOriX3 = new System.Windows.Forms.TextBox();
            this.lblOriX3 = new System.Windows.Forms.Label();
            this.lblScale3 = new System.Windows.Forms.Label();
            this.lblPos3 = new System.Windows.Forms.Label();
            this.txtScaleZ3 = new System.Windows.Forms.TextBox();
            this.lblScaleZ3 = new System.Windows.Forms.Label();
            this.txtScaleY3 = new System.Windows.Forms.TextBox();
            this.lblScaleY3 = new System.Windows.Forms.Label();
            this.txtScaleX3 = new System.Windows.Forms.TextBox();
            this.lblScaleX3 = new System.Windows.Forms.Label();
            this.txtPosZ3 = new System.Windows.Forms.TextBox();
            this.lblPosZ3 = new System.Windows.Forms.Label();
            this.txtPosY3 = new System.Windows.Forms.TextBox();
            this.lblPosY3 = new System.Windows.Forms.Label();
            this.txtPosX3 = new System.Windows.Forms.TextBox();
            this.lblPosX3 = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBoxObjectOffsetPoseScale.SuspendLayout();
            this.panelOffsetScale.SuspendLayout();
            this.panelScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleZ)).BeginInit();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblYAbsMove
            // 
            this.lblYAbsMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsMove.Location = new System.Drawing.Point(125, 45);
            this.lblYAbsMove.Name = "lblYAbsMove";
            this.lblYAbsMove.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsMove.TabIndex = 75;
            this.lblYAbsMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXAbsMove
            // 
            this.lblXAbsMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsMove.Location = new System.Drawing.Point(66, 45);
            this.lblXAbsMove.Name = "lblXAbsMove";
            this.lblXAbsMove.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsMove.TabIndex = 73;
            this.lblXAbsMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZAbsMove
            // 
            this.lblZAbsMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsMove.Location = new System.Drawing.Point(184, 45);
            this.lblZAbsMove.Name = "lblZAbsMove";
            this.lblZAbsMove.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsMove.TabIndex = 77;
            this.lblZAbsMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZOffsetMove
            // 
            this.lblZOffsetMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetMove.Location = new System.Drawing.Point(184, 127);
            this.lblZOffsetMove.Name = "lblZOffsetMove";
            this.lblZOffsetMove.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetMove.TabIndex = 77;
            this.lblZOffsetMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZOffsetMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYOffsetMove
            // 
            this.lblYOffsetMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetMove.Location = new System.Drawing.Point(125, 127);
            this.lblYOffsetMove.Name = "lblYOffsetMove";
            this.lblYOffsetMove.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetMove.TabIndex = 75;
            this.lblYOffsetMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYOffsetMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXOffsetMove
            // 
            this.lblXOffsetMove.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetMove.Location = new System.Drawing.Point(66, 127);
            this.lblXOffsetMove.Name = "lblXOffsetMove";
            this.lblXOffsetMove.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetMove.TabIndex = 73;
            this.lblXOffsetMove.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXOffsetMove, "RMB/MMB to zero, LMB drag to move.");
            // 
            // gbxMain
            // 
            this.gbxMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxMain.Controls.Add(this.btnToggle);
            this.gbxMain.Controls.Add(this.lblZTemp);
            this.gbxMain.Controls.Add(this.lblYTemp);
            this.gbxMain.Controls.Add(this.lblXTemp);
            this.gbxMain.Controls.Add(this.lblZObj);
            this.gbxMain.Controls.Add(this.lblYObj);
            this.gbxMain.Controls.Add(this.lblXObj);
            this.gbxMain.Controls.Add(this.lblZOffset);
            this.gbxMain.Controls.Add(this.lblYOffset);
            this.gbxMain.Controls.Add(this.lblXOffset);
            this.gbxMain.Controls.Add(this.lblZAbs);
            this.gbxMain.Controls.Add(this.lblYAbs);
            this.gbxMain.Controls.Add(this.lblXAbs);
            this.gbxMain.Controls.Add(this.lblScaleOffset);
            this.gbxMain.Controls.Add(this.lblRotationOffset);
            this.gbxMain.Controls.Add(this.lblLocationOffset);
            this.gbxMain.Controls.Add(this.lblOffset);
            this.gbxMain.Controls.Add(this.txtZOffsetScale);
            this.gbxMain.Controls.Add(this.txtYOffsetScale);
            this.gbxMain.Controls.Add(this.lblZOffsetScale);
            this.gbxMain.Controls.Add(this.txtZAbsScale);
            this.gbxMain.Controls.Add(this.lblSizeAbs);
            this.gbxMain.Controls.Add(this.lblRotationAbs);
            this.gbxMain.Controls.Add(this.lblAbsolute);
            this.gbxMain.Controls.Add(this.lblLocationAbs);
            this.gbxMain.Controls.Add(this.lblYOffsetScale);
            this.gbxMain.Controls.Add(this.txtYAbsScale);
            this.gbxMain.Controls.Add(this.lblZAbsScale);
            this.gbxMain.Controls.Add(this.lblYAbsScale);
            this.gbxMain.Controls.Add(this.txtXOffsetScale);
            this.gbxMain.Controls.Add(this.lblXOffsetScale);
            this.gbxMain.Controls.Add(this.txtXAbsScale);
            this.gbxMain.Controls.Add(this.txtZOffsetMove);
            this.gbxMain.Controls.Add(this.lblXAbsScale);
            this.gbxMain.Controls.Add(this.txtZAbsMove);
            this.gbxMain.Controls.Add(this.lblZOffsetMove);
            this.gbxMain.Controls.Add(this.txtYOffsetMove);
            this.gbxMain.Controls.Add(this.lblZAbsMove);
            this.gbxMain.Controls.Add(this.txtYAbsMove);
            this.gbxMain.Controls.Add(this.lblYOffsetMove);
            this.gbxMain.Controls.Add(this.lblYAbsMove);
            this.gbxMain.Controls.Add(this.txtXOffsetMove);
            this.gbxMain.Controls.Add(this.lblXOffsetMove);
            this.gbxMain.Controls.Add(this.txtXAbsMove);
            this.gbxMain.Controls.Add(this.txtZOffsetRotate);
            this.gbxMain.Controls.Add(this.lblXAbsMove);
            this.gbxMain.Controls.Add(this.txtZAbsRotate);
            this.gbxMain.Controls.Add(this.lblZOffsetRotate);
            this.gbxMain.Controls.Add(this.txtYOffsetRotate);
            this.gbxMain.Controls.Add(this.lblZAbsRotate);
            this.gbxMain.Controls.Add(this.txtYAbsRotate);
            this.gbxMain.Controls.Add(this.lblYOffsetRotate);
            this.gbxMain.Controls.Add(this.lblYAbsRotate);
            this.gbxMain.Controls.Add(this.txtXOffsetRotate);
            this.gbxMain.Controls.Add(this.lblXOffsetRotate);
            this.gbxMain.Controls.Add(this.txtXAbsRotate);
            this.gbxMain.Controls.Add(this.lblIndividualObjects);
            this.gbxMain.Controls.Add(this.lblXAbsRotate);
            this.gbxMain.Controls.Add(this.lblWholeSelection);
            this.gbxMain.Controls.Add(this.cbxLocalMove);
            this.gbxMain.Controls.Add(this.lblObjectName);
            this.gbxMain.Controls.Add(this.lblSize);
            this.gbxMain.Controls.Add(this.lblOri);
            this.gbxMain.Controls.Add(this.txtSizeZ);
            this.gbxMain.Controls.Add(this.lblSizeZ);
            this.gbxMain.Controls.Add(this.txtSizeY);
            this.gbxMain.Controls.Add(this.lblSizeY);
            this.gbxMain.Controls.Add(this.txtSizeX);
            this.gbxMain.Controls.Add(this.lblSizeX);
            this.gbxMain.Controls.Add(this.txtOriZ);
            this.gbxMain.Controls.Add(this.lblOriZ);
            this.gbxMain.Controls.Add(this.txtOriY);
            this.gbxMain.Controls.Add(this.lblOriY);
            this.gbxMain.Controls.Add(this.txtOriX);
            this.gbxMain.Controls.Add(this.lblOriX);
            this.gbxMain.Controls.Add(this.lblScale);
            this.gbxMain.Controls.Add(this.lblPos);
            this.gbxMain.Controls.Add(this.txtScaleZ);
            this.gbxMain.Controls.Add(this.lblScaleZ);
            this.gbxMain.Controls.Add(this.txtScaleY);
            this.gbxMain.Controls.Add(this.lblScaleY);
            this.gbxMain.Controls.Add(this.txtScaleX);
            this.gbxMain.Controls.Add(this.lblScaleX);
            this.gbxMain.Controls.Add(this.txtPosZ);
            this.gbxMain.Controls.Add(this.lblPosZ);
            this.gbxMain.Controls.Add(this.txtPosY);
            this.gbxMain.Controls.Add(this.lblPosY);
            this.gbxMain.Controls.Add(this.txtPosX);
            this.gbxMain.Controls.Add(this.lblPosX);
            this.gbxMain.Location = new System.Drawing.Point(-1, -1);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(252, 331);
            this.gbxMain.TabIndex = 0;
            // 
            // btnToggle
            // 
            this.btnToggle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnToggle.Location = new System.Drawing.Point(7, 2);
            this.btnToggle.Name = "btnToggle";
            this.btnToggle.Size = new System.Drawing.Size(18, 18);
            this.btnToggle.TabIndex = 171;
            this.btnToggle.Text = "-";
            this.toolTip1.SetToolTip(this.btnToggle, "Toggle full/simple layout");
            this.btnToggle.UseVisualStyleBackColor = true;
            this.btnToggle.Click += new System.EventHandler(this.btnToggle_Click);
            // 
            // lblZTemp
            // 
            this.lblZTemp.Location = new System.Drawing.Point(4, 216);
            this.lblZTemp.Name = "lblZTemp";
            this.lblZTemp.Size = new System.Drawing.Size(21, 13);
            this.lblZTemp.TabIndex = 170;
            this.lblZTemp.Text = "Z";
            this.lblZTemp.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZTemp, "RMB/MMB to zero, LMB drag to move.");
            this.lblZTemp.Visible = false;
            // 
            // lblYTemp
            // 
            this.lblYTemp.Location = new System.Drawing.Point(4, 197);
            this.lblYTemp.Name = "lblYTemp";
            this.lblYTemp.Size = new System.Drawing.Size(21, 13);
            this.lblYTemp.TabIndex = 169;
            this.lblYTemp.Text = "Y";
            this.lblYTemp.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYTemp, "RMB/MMB to zero, LMB drag to move.");
            this.lblYTemp.Visible = false;
            // 
            // lblXTemp
            // 
            this.lblXTemp.Location = new System.Drawing.Point(4, 178);
            this.lblXTemp.Name = "lblXTemp";
            this.lblXTemp.Size = new System.Drawing.Size(21, 13);
            this.lblXTemp.TabIndex = 168;
            this.lblXTemp.Text = "X";
            this.lblXTemp.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXTemp, "RMB/MMB to zero, LMB drag to move.");
            this.lblXTemp.Visible = false;
            // 
            // lblZObj
            // 
            this.lblZObj.Location = new System.Drawing.Point(193, 210);
            this.lblZObj.Name = "lblZObj";
            this.lblZObj.Size = new System.Drawing.Size(21, 13);
            this.lblZObj.TabIndex = 158;
            this.lblZObj.Text = "Z";
            this.lblZObj.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZObj, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYObj
            // 
            this.lblYObj.Location = new System.Drawing.Point(134, 210);
            this.lblYObj.Name = "lblYObj";
            this.lblYObj.Size = new System.Drawing.Size(21, 13);
            this.lblYObj.TabIndex = 157;
            this.lblYObj.Text = "Y";
            this.lblYObj.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYObj, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXObj
            // 
            this.lblXObj.Location = new System.Drawing.Point(75, 210);
            this.lblXObj.Name = "lblXObj";
            this.lblXObj.Size = new System.Drawing.Size(21, 13);
            this.lblXObj.TabIndex = 156;
            this.lblXObj.Text = "X";
            this.lblXObj.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXObj, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZOffset
            // 
            this.lblZOffset.Location = new System.Drawing.Point(193, 104);
            this.lblZOffset.Name = "lblZOffset";
            this.lblZOffset.Size = new System.Drawing.Size(21, 13);
            this.lblZOffset.TabIndex = 151;
            this.lblZOffset.Text = "Z";
            this.lblZOffset.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZOffset, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYOffset
            // 
            this.lblYOffset.Location = new System.Drawing.Point(134, 104);
            this.lblYOffset.Name = "lblYOffset";
            this.lblYOffset.Size = new System.Drawing.Size(21, 13);
            this.lblYOffset.TabIndex = 150;
            this.lblYOffset.Text = "Y";
            this.lblYOffset.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYOffset, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXOffset
            // 
            this.lblXOffset.Location = new System.Drawing.Point(75, 104);
            this.lblXOffset.Name = "lblXOffset";
            this.lblXOffset.Size = new System.Drawing.Size(21, 13);
            this.lblXOffset.TabIndex = 149;
            this.lblXOffset.Text = "X";
            this.lblXOffset.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXOffset, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZAbs
            // 
            this.lblZAbs.Location = new System.Drawing.Point(193, 22);
            this.lblZAbs.Name = "lblZAbs";
            this.lblZAbs.Size = new System.Drawing.Size(21, 13);
            this.lblZAbs.TabIndex = 148;
            this.lblZAbs.Text = "Z";
            this.lblZAbs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZAbs, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYAbs
            // 
            this.lblYAbs.Location = new System.Drawing.Point(134, 22);
            this.lblYAbs.Name = "lblYAbs";
            this.lblYAbs.Size = new System.Drawing.Size(21, 13);
            this.lblYAbs.TabIndex = 147;
            this.lblYAbs.Text = "Y";
            this.lblYAbs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYAbs, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXAbs
            // 
            this.lblXAbs.Location = new System.Drawing.Point(75, 22);
            this.lblXAbs.Name = "lblXAbs";
            this.lblXAbs.Size = new System.Drawing.Size(21, 13);
            this.lblXAbs.TabIndex = 146;
            this.lblXAbs.Text = "X";
            this.lblXAbs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXAbs, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblScaleOffset
            // 
            this.lblScaleOffset.Location = new System.Drawing.Point(3, 160);
            this.lblScaleOffset.Name = "lblScaleOffset";
            this.lblScaleOffset.Size = new System.Drawing.Size(41, 13);
            this.lblScaleOffset.TabIndex = 145;
            this.lblScaleOffset.Text = "Scale";
            this.lblScaleOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRotationOffset
            // 
            this.lblRotationOffset.Location = new System.Drawing.Point(3, 141);
            this.lblRotationOffset.Name = "lblRotationOffset";
            this.lblRotationOffset.Size = new System.Drawing.Size(54, 13);
            this.lblRotationOffset.TabIndex = 144;
            this.lblRotationOffset.Text = "Rotation";
            this.lblRotationOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocationOffset
            // 
            this.lblLocationOffset.Location = new System.Drawing.Point(3, 122);
            this.lblLocationOffset.Name = "lblLocationOffset";
            this.lblLocationOffset.Size = new System.Drawing.Size(55, 13);
            this.lblLocationOffset.TabIndex = 143;
            this.lblLocationOffset.Text = "Location";
            this.lblLocationOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOffset
            // 
            this.lblOffset.Location = new System.Drawing.Point(11, 105);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(42, 13);
            this.lblOffset.TabIndex = 141;
            this.lblOffset.Text = "Offset";
            // 
            // txtZOffsetScale
            // 
            this.txtZOffsetScale.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetScale.Location = new System.Drawing.Point(193, 160);
            this.txtZOffsetScale.Name = "txtZOffsetScale";
            this.txtZOffsetScale.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetScale.TabIndex = 83;
            // 
            // txtYOffsetScale
            // 
            this.txtYOffsetScale.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetScale.Location = new System.Drawing.Point(134, 160);
            this.txtYOffsetScale.Name = "txtYOffsetScale";
            this.txtYOffsetScale.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetScale.TabIndex = 82;
            // 
            // lblZOffsetScale
            // 
            this.lblZOffsetScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetScale.Location = new System.Drawing.Point(184, 165);
            this.lblZOffsetScale.Name = "lblZOffsetScale";
            this.lblZOffsetScale.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetScale.TabIndex = 77;
            this.lblZOffsetScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZOffsetScale, "RMB/MMB to zero, LMB drag to scale.");
            // 
            // txtZAbsScale
            // 
            this.txtZAbsScale.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsScale.Location = new System.Drawing.Point(193, 78);
            this.txtZAbsScale.Name = "txtZAbsScale";
            this.txtZAbsScale.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsScale.TabIndex = 80;
            // 
            // lblSizeAbs
            // 
            this.lblSizeAbs.Location = new System.Drawing.Point(3, 78);
            this.lblSizeAbs.Name = "lblSizeAbs";
            this.lblSizeAbs.Size = new System.Drawing.Size(34, 13);
            this.lblSizeAbs.TabIndex = 86;
            this.lblSizeAbs.Text = "Size";
            this.lblSizeAbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRotationAbs
            // 
            this.lblRotationAbs.Location = new System.Drawing.Point(3, 59);
            this.lblRotationAbs.Name = "lblRotationAbs";
            this.lblRotationAbs.Size = new System.Drawing.Size(54, 13);
            this.lblRotationAbs.TabIndex = 86;
            this.lblRotationAbs.Text = "Rotation";
            this.lblRotationAbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAbsolute
            // 
            this.lblAbsolute.Location = new System.Drawing.Point(11, 23);
            this.lblAbsolute.Name = "lblAbsolute";
            this.lblAbsolute.Size = new System.Drawing.Size(55, 13);
            this.lblAbsolute.TabIndex = 84;
            this.lblAbsolute.Text = "Absolute";
            // 
            // lblLocationAbs
            // 
            this.lblLocationAbs.Location = new System.Drawing.Point(3, 40);
            this.lblLocationAbs.Name = "lblLocationAbs";
            this.lblLocationAbs.Size = new System.Drawing.Size(55, 13);
            this.lblLocationAbs.TabIndex = 86;
            this.lblLocationAbs.Text = "Location";
            this.lblLocationAbs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblYOffsetScale
            // 
            this.lblYOffsetScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetScale.Location = new System.Drawing.Point(125, 165);
            this.lblYOffsetScale.Name = "lblYOffsetScale";
            this.lblYOffsetScale.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetScale.TabIndex = 75;
            this.lblYOffsetScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYOffsetScale, "RMB/MMB to zero, LMB drag to scale.");
            // 
            // txtYAbsScale
            // 
            this.txtYAbsScale.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsScale.Location = new System.Drawing.Point(134, 78);
            this.txtYAbsScale.Name = "txtYAbsScale";
            this.txtYAbsScale.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsScale.TabIndex = 79;
            // 
            // lblZAbsScale
            // 
            this.lblZAbsScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsScale.Location = new System.Drawing.Point(184, 83);
            this.lblZAbsScale.Name = "lblZAbsScale";
            this.lblZAbsScale.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsScale.TabIndex = 77;
            this.lblZAbsScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsScale, "LMB drag to scale uniformly.");
            // 
            // lblYAbsScale
            // 
            this.lblYAbsScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsScale.Location = new System.Drawing.Point(125, 83);
            this.lblYAbsScale.Name = "lblYAbsScale";
            this.lblYAbsScale.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsScale.TabIndex = 75;
            this.lblYAbsScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsScale, "LMB drag to scale uniformly.");
            // 
            // txtXOffsetScale
            // 
            this.txtXOffsetScale.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetScale.Location = new System.Drawing.Point(75, 160);
            this.txtXOffsetScale.Name = "txtXOffsetScale";
            this.txtXOffsetScale.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetScale.TabIndex = 81;
            // 
            // lblXOffsetScale
            // 
            this.lblXOffsetScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetScale.Location = new System.Drawing.Point(66, 165);
            this.lblXOffsetScale.Name = "lblXOffsetScale";
            this.lblXOffsetScale.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetScale.TabIndex = 73;
            this.lblXOffsetScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXOffsetScale, "RMB/MMB to zero, LMB drag to scale.");
            // 
            // txtXAbsScale
            // 
            this.txtXAbsScale.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsScale.Location = new System.Drawing.Point(75, 78);
            this.txtXAbsScale.Name = "txtXAbsScale";
            this.txtXAbsScale.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsScale.TabIndex = 78;
            // 
            // txtZOffsetMove
            // 
            this.txtZOffsetMove.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetMove.Location = new System.Drawing.Point(193, 122);
            this.txtZOffsetMove.Name = "txtZOffsetMove";
            this.txtZOffsetMove.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetMove.TabIndex = 83;
            // 
            // lblXAbsScale
            // 
            this.lblXAbsScale.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsScale.Location = new System.Drawing.Point(66, 83);
            this.lblXAbsScale.Name = "lblXAbsScale";
            this.lblXAbsScale.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsScale.TabIndex = 73;
            this.lblXAbsScale.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsScale, "LMB drag to scale uniformly.");
            // 
            // txtZAbsMove
            // 
            this.txtZAbsMove.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsMove.Location = new System.Drawing.Point(193, 40);
            this.txtZAbsMove.Name = "txtZAbsMove";
            this.txtZAbsMove.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsMove.TabIndex = 80;
            // 
            // txtYOffsetMove
            // 
            this.txtYOffsetMove.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetMove.Location = new System.Drawing.Point(134, 122);
            this.txtYOffsetMove.Name = "txtYOffsetMove";
            this.txtYOffsetMove.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetMove.TabIndex = 82;
            // 
            // txtYAbsMove
            // 
            this.txtYAbsMove.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsMove.Location = new System.Drawing.Point(134, 40);
            this.txtYAbsMove.Name = "txtYAbsMove";
            this.txtYAbsMove.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsMove.TabIndex = 79;
            // 
            // txtXOffsetMove
            // 
            this.txtXOffsetMove.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetMove.Location = new System.Drawing.Point(75, 122);
            this.txtXOffsetMove.Name = "txtXOffsetMove";
            this.txtXOffsetMove.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetMove.TabIndex = 81;
            // 
            // txtXAbsMove
            // 
            this.txtXAbsMove.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsMove.Location = new System.Drawing.Point(75, 40);
            this.txtXAbsMove.Name = "txtXAbsMove";
            this.txtXAbsMove.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsMove.TabIndex = 78;
            // 
            // txtZOffsetRotate
            // 
            this.txtZOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetRotate.Location = new System.Drawing.Point(193, 141);
            this.txtZOffsetRotate.Name = "txtZOffsetRotate";
            this.txtZOffsetRotate.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetRotate.TabIndex = 83;
            // 
            // txtZAbsRotate
            // 
            this.txtZAbsRotate.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsRotate.Location = new System.Drawing.Point(193, 59);
            this.txtZAbsRotate.Name = "txtZAbsRotate";
            this.txtZAbsRotate.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsRotate.TabIndex = 80;
            // 
            // lblZOffsetRotate
            // 
            this.lblZOffsetRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetRotate.Location = new System.Drawing.Point(184, 146);
            this.lblZOffsetRotate.Name = "lblZOffsetRotate";
            this.lblZOffsetRotate.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetRotate.TabIndex = 77;
            this.lblZOffsetRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZOffsetRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // txtYOffsetRotate
            // 
            this.txtYOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetRotate.Location = new System.Drawing.Point(134, 141);
            this.txtYOffsetRotate.Name = "txtYOffsetRotate";
            this.txtYOffsetRotate.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetRotate.TabIndex = 82;
            // 
            // lblZAbsRotate
            // 
            this.lblZAbsRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsRotate.Location = new System.Drawing.Point(184, 64);
            this.lblZAbsRotate.Name = "lblZAbsRotate";
            this.lblZAbsRotate.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsRotate.TabIndex = 77;
            this.lblZAbsRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // txtYAbsRotate
            // 
            this.txtYAbsRotate.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsRotate.Location = new System.Drawing.Point(134, 59);
            this.txtYAbsRotate.Name = "txtYAbsRotate";
            this.txtYAbsRotate.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsRotate.TabIndex = 79;
            // 
            // lblYOffsetRotate
            // 
            this.lblYOffsetRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetRotate.Location = new System.Drawing.Point(125, 146);
            this.lblYOffsetRotate.Name = "lblYOffsetRotate";
            this.lblYOffsetRotate.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetRotate.TabIndex = 75;
            this.lblYOffsetRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYOffsetRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // lblYAbsRotate
            // 
            this.lblYAbsRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsRotate.Location = new System.Drawing.Point(125, 64);
            this.lblYAbsRotate.Name = "lblYAbsRotate";
            this.lblYAbsRotate.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsRotate.TabIndex = 75;
            this.lblYAbsRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // txtXOffsetRotate
            // 
            this.txtXOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetRotate.Location = new System.Drawing.Point(75, 141);
            this.txtXOffsetRotate.Name = "txtXOffsetRotate";
            this.txtXOffsetRotate.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetRotate.TabIndex = 81;
            // 
            // lblXOffsetRotate
            // 
            this.lblXOffsetRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetRotate.Location = new System.Drawing.Point(66, 146);
            this.lblXOffsetRotate.Name = "lblXOffsetRotate";
            this.lblXOffsetRotate.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetRotate.TabIndex = 73;
            this.lblXOffsetRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXOffsetRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // txtXAbsRotate
            // 
            this.txtXAbsRotate.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsRotate.Location = new System.Drawing.Point(75, 59);
            this.txtXAbsRotate.Name = "txtXAbsRotate";
            this.txtXAbsRotate.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsRotate.TabIndex = 78;
            // 
            // lblIndividualObjects
            // 
            this.lblIndividualObjects.Location = new System.Drawing.Point(59, 193);
            this.lblIndividualObjects.Name = "lblIndividualObjects";
            this.lblIndividualObjects.Size = new System.Drawing.Size(98, 13);
            this.lblIndividualObjects.TabIndex = 140;
            this.lblIndividualObjects.Text = "Individual Objects";
            // 
            // lblXAbsRotate
            // 
            this.lblXAbsRotate.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsRotate.Location = new System.Drawing.Point(66, 64);
            this.lblXAbsRotate.Name = "lblXAbsRotate";
            this.lblXAbsRotate.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsRotate.TabIndex = 73;
            this.lblXAbsRotate.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsRotate, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // lblWholeSelection
            // 
            this.lblWholeSelection.Location = new System.Drawing.Point(59, 4);
            this.lblWholeSelection.Name = "lblWholeSelection";
            this.lblWholeSelection.Size = new System.Drawing.Size(98, 13);
            this.lblWholeSelection.TabIndex = 139;
            this.lblWholeSelection.Text = "Whole Selection";
            // 
            // cbxLocalMove
            // 
            this.cbxLocalMove.Location = new System.Drawing.Point(7, 311);
            this.cbxLocalMove.Name = "cbxLocalMove";
            this.cbxLocalMove.Size = new System.Drawing.Size(81, 17);
            this.cbxLocalMove.TabIndex = 138;
            this.cbxLocalMove.Text = "Local move";
            this.cbxLocalMove.UseVisualStyleBackColor = true;
            // 
            // lblObjectName
            // 
            this.lblObjectName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblObjectName.Location = new System.Drawing.Point(124, 312);
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Size = new System.Drawing.Size(120, 13);
            this.lblObjectName.TabIndex = 137;
            this.lblObjectName.Text = "objName";
            // 
            // lblSize
            // 
            this.lblSize.Enabled = false;
            this.lblSize.Location = new System.Drawing.Point(3, 285);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(51, 13);
            this.lblSize.TabIndex = 136;
            this.lblSize.Text = "BB Size";
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOri
            // 
            this.lblOri.Enabled = false;
            this.lblOri.Location = new System.Drawing.Point(3, 247);
            this.lblOri.Name = "lblOri";
            this.lblOri.Size = new System.Drawing.Size(54, 13);
            this.lblOri.TabIndex = 135;
            this.lblOri.Text = "Rotation";
            this.lblOri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSizeZ
            // 
            this.txtSizeZ.BackColor = System.Drawing.Color.Silver;
            this.txtSizeZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeZ.Enabled = false;
            this.txtSizeZ.Location = new System.Drawing.Point(193, 285);
            this.txtSizeZ.Name = "txtSizeZ";
            this.txtSizeZ.Size = new System.Drawing.Size(51, 20);
            this.txtSizeZ.TabIndex = 134;
            // 
            // lblSizeZ
            // 
            this.lblSizeZ.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeZ.Enabled = false;
            this.lblSizeZ.Location = new System.Drawing.Point(184, 290);
            this.lblSizeZ.Name = "lblSizeZ";
            this.lblSizeZ.Size = new System.Drawing.Size(10, 10);
            this.lblSizeZ.TabIndex = 133;
            this.lblSizeZ.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblSizeZ, "RMB/MMB to reset, LMB drag to scale uniformly.");
            this.lblSizeZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtSizeY
            // 
            this.txtSizeY.BackColor = System.Drawing.Color.Silver;
            this.txtSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeY.Enabled = false;
            this.txtSizeY.Location = new System.Drawing.Point(134, 285);
            this.txtSizeY.Name = "txtSizeY";
            this.txtSizeY.Size = new System.Drawing.Size(51, 20);
            this.txtSizeY.TabIndex = 132;
            // 
            // lblSizeY
            // 
            this.lblSizeY.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeY.Enabled = false;
            this.lblSizeY.Location = new System.Drawing.Point(125, 290);
            this.lblSizeY.Name = "lblSizeY";
            this.lblSizeY.Size = new System.Drawing.Size(10, 10);
            this.lblSizeY.TabIndex = 131;
            this.lblSizeY.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblSizeY, "RMB/MMB to reset, LMB drag to scale uniformly.");
            this.lblSizeY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtSizeX
            // 
            this.txtSizeX.BackColor = System.Drawing.Color.Silver;
            this.txtSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeX.Enabled = false;
            this.txtSizeX.Location = new System.Drawing.Point(75, 285);
            this.txtSizeX.Name = "txtSizeX";
            this.txtSizeX.Size = new System.Drawing.Size(51, 20);
            this.txtSizeX.TabIndex = 130;
            // 
            // lblSizeX
            // 
            this.lblSizeX.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeX.Enabled = false;
            this.lblSizeX.Location = new System.Drawing.Point(66, 290);
            this.lblSizeX.Name = "lblSizeX";
            this.lblSizeX.Size = new System.Drawing.Size(10, 10);
            this.lblSizeX.TabIndex = 129;
            this.lblSizeX.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblSizeX, "RMB/MMB to reset, LMB drag to scale uniformly.");
            this.lblSizeX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtOriZ
            // 
            this.txtOriZ.BackColor = System.Drawing.Color.Silver;
            this.txtOriZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriZ.Enabled = false;
            this.txtOriZ.Location = new System.Drawing.Point(193, 247);
            this.txtOriZ.Name = "txtOriZ";
            this.txtOriZ.Size = new System.Drawing.Size(51, 20);
            this.txtOriZ.TabIndex = 128;
            // 
            // lblOriZ
            // 
            this.lblOriZ.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriZ.Enabled = false;
            this.lblOriZ.Location = new System.Drawing.Point(184, 252);
            this.lblOriZ.Name = "lblOriZ";
            this.lblOriZ.Size = new System.Drawing.Size(10, 10);
            this.lblOriZ.TabIndex = 127;
            this.lblOriZ.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblOriZ, "RMB/MMB to zero, LMB drag to rotate.");
            this.lblOriZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtOriY
            // 
            this.txtOriY.BackColor = System.Drawing.Color.Silver;
            this.txtOriY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriY.Enabled = false;
            this.txtOriY.Location = new System.Drawing.Point(134, 247);
            this.txtOriY.Name = "txtOriY";
            this.txtOriY.Size = new System.Drawing.Size(51, 20);
            this.txtOriY.TabIndex = 126;
            // 
            // lblOriY
            // 
            this.lblOriY.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriY.Enabled = false;
            this.lblOriY.Location = new System.Drawing.Point(125, 252);
            this.lblOriY.Name = "lblOriY";
            this.lblOriY.Size = new System.Drawing.Size(10, 10);
            this.lblOriY.TabIndex = 125;
            this.lblOriY.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblOriY, "RMB/MMB to zero, LMB drag to rotate.");
            this.lblOriY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtOriX
            // 
            this.txtOriX.BackColor = System.Drawing.Color.Silver;
            this.txtOriX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriX.Enabled = false;
            this.txtOriX.Location = new System.Drawing.Point(75, 247);
            this.txtOriX.Name = "txtOriX";
            this.txtOriX.Size = new System.Drawing.Size(51, 20);
            this.txtOriX.TabIndex = 124;
            // 
            // lblOriX
            // 
            this.lblOriX.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriX.Enabled = false;
            this.lblOriX.Location = new System.Drawing.Point(66, 252);
            this.lblOriX.Name = "lblOriX";
            this.lblOriX.Size = new System.Drawing.Size(10, 10);
            this.lblOriX.TabIndex = 123;
            this.lblOriX.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblOriX, "RMB/MMB to zero, LMB drag to rotate.");
            this.lblOriX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // lblScale
            // 
            this.lblScale.Enabled = false;
            this.lblScale.Location = new System.Drawing.Point(3, 266);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(41, 13);
            this.lblScale.TabIndex = 122;
            this.lblScale.Text = "Scale";
            this.lblScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPos
            // 
            this.lblPos.Enabled = false;
            this.lblPos.Location = new System.Drawing.Point(3, 228);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(55, 13);
            this.lblPos.TabIndex = 121;
            this.lblPos.Text = "Location";
            this.lblPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtScaleZ
            // 
            this.txtScaleZ.BackColor = System.Drawing.Color.Silver;
            this.txtScaleZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleZ.Enabled = false;
            this.txtScaleZ.Location = new System.Drawing.Point(193, 266);
            this.txtScaleZ.Name = "txtScaleZ";
            this.txtScaleZ.Size = new System.Drawing.Size(51, 20);
            this.txtScaleZ.TabIndex = 120;
            // 
            // lblScaleZ
            // 
            this.lblScaleZ.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleZ.Enabled = false;
            this.lblScaleZ.Location = new System.Drawing.Point(184, 271);
            this.lblScaleZ.Name = "lblScaleZ";
            this.lblScaleZ.Size = new System.Drawing.Size(10, 10);
            this.lblScaleZ.TabIndex = 119;
            this.lblScaleZ.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleZ, "RMB/MMB to reset, LMB drag to scale.");
            this.lblScaleZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtScaleY
            // 
            this.txtScaleY.BackColor = System.Drawing.Color.Silver;
            this.txtScaleY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleY.Enabled = false;
            this.txtScaleY.Location = new System.Drawing.Point(134, 266);
            this.txtScaleY.Name = "txtScaleY";
            this.txtScaleY.Size = new System.Drawing.Size(51, 20);
            this.txtScaleY.TabIndex = 118;
            // 
            // lblScaleY
            // 
            this.lblScaleY.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleY.Enabled = false;
            this.lblScaleY.Location = new System.Drawing.Point(125, 271);
            this.lblScaleY.Name = "lblScaleY";
            this.lblScaleY.Size = new System.Drawing.Size(10, 10);
            this.lblScaleY.TabIndex = 117;
            this.lblScaleY.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleY, "RMB/MMB to reset, LMB drag to scale.");
            this.lblScaleY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtScaleX
            // 
            this.txtScaleX.BackColor = System.Drawing.Color.Silver;
            this.txtScaleX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleX.Enabled = false;
            this.txtScaleX.Location = new System.Drawing.Point(75, 266);
            this.txtScaleX.Name = "txtScaleX";
            this.txtScaleX.Size = new System.Drawing.Size(51, 20);
            this.txtScaleX.TabIndex = 116;
            // 
            // lblScaleX
            // 
            this.lblScaleX.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleX.Enabled = false;
            this.lblScaleX.Location = new System.Drawing.Point(66, 271);
            this.lblScaleX.Name = "lblScaleX";
            this.lblScaleX.Size = new System.Drawing.Size(10, 10);
            this.lblScaleX.TabIndex = 115;
            this.lblScaleX.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleX, "RMB/MMB to reset, LMB drag to scale.");
            this.lblScaleX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtPosZ
            // 
            this.txtPosZ.BackColor = System.Drawing.Color.Silver;
            this.txtPosZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosZ.Enabled = false;
            this.txtPosZ.Location = new System.Drawing.Point(193, 228);
            this.txtPosZ.Name = "txtPosZ";
            this.txtPosZ.Size = new System.Drawing.Size(51, 20);
            this.txtPosZ.TabIndex = 114;
            // 
            // lblPosZ
            // 
            this.lblPosZ.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosZ.Enabled = false;
            this.lblPosZ.Location = new System.Drawing.Point(184, 233);
            this.lblPosZ.Name = "lblPosZ";
            this.lblPosZ.Size = new System.Drawing.Size(10, 10);
            this.lblPosZ.TabIndex = 113;
            this.lblPosZ.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblPosZ, "RMB/MMB to zero, LMB drag to move.");
            this.lblPosZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtPosY
            // 
            this.txtPosY.BackColor = System.Drawing.Color.Silver;
            this.txtPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosY.Enabled = false;
            this.txtPosY.Location = new System.Drawing.Point(134, 228);
            this.txtPosY.Name = "txtPosY";
            this.txtPosY.Size = new System.Drawing.Size(51, 20);
            this.txtPosY.TabIndex = 112;
            // 
            // lblPosY
            // 
            this.lblPosY.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosY.Enabled = false;
            this.lblPosY.Location = new System.Drawing.Point(125, 233);
            this.lblPosY.Name = "lblPosY";
            this.lblPosY.Size = new System.Drawing.Size(10, 10);
            this.lblPosY.TabIndex = 111;
            this.lblPosY.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblPosY, "RMB/MMB to zero, LMB drag to move.");
            this.lblPosY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // txtPosX
            // 
            this.txtPosX.BackColor = System.Drawing.Color.Silver;
            this.txtPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosX.Enabled = false;
            this.txtPosX.Location = new System.Drawing.Point(75, 228);
            this.txtPosX.Name = "txtPosX";
            this.txtPosX.Size = new System.Drawing.Size(51, 20);
            this.txtPosX.TabIndex = 110;
            // 
            // lblPosX
            // 
            this.lblPosX.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosX.Enabled = false;
            this.lblPosX.Location = new System.Drawing.Point(66, 233);
            this.lblPosX.Name = "lblPosX";
            this.lblPosX.Size = new System.Drawing.Size(10, 10);
            this.lblPosX.TabIndex = 109;
            this.lblPosX.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblPosX, "RMB/MMB to zero, LMB drag to move.");
            this.lblPosX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblPosX_MouseDown);
            // 
            // lblZObj2
            // 
            this.lblZObj2.Location = new System.Drawing.Point(62, 189);
            this.lblZObj2.Name = "lblZObj2";
            this.lblZObj2.Size = new System.Drawing.Size(24, 13);
            this.lblZObj2.TabIndex = 158;
            this.lblZObj2.Text = "Z";
            this.lblZObj2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZObj2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYObj2
            // 
            this.lblYObj2.Location = new System.Drawing.Point(62, 170);
            this.lblYObj2.Name = "lblYObj2";
            this.lblYObj2.Size = new System.Drawing.Size(24, 13);
            this.lblYObj2.TabIndex = 157;
            this.lblYObj2.Text = "Y";
            this.lblYObj2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYObj2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXObj2
            // 
            this.lblXObj2.Location = new System.Drawing.Point(62, 151);
            this.lblXObj2.Name = "lblXObj2";
            this.lblXObj2.Size = new System.Drawing.Size(24, 13);
            this.lblXObj2.TabIndex = 156;
            this.lblXObj2.Text = "X";
            this.lblXObj2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXObj2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZOffset2
            // 
            this.lblZOffset2.Location = new System.Drawing.Point(62, 125);
            this.lblZOffset2.Name = "lblZOffset2";
            this.lblZOffset2.Size = new System.Drawing.Size(24, 13);
            this.lblZOffset2.TabIndex = 151;
            this.lblZOffset2.Text = "Z";
            this.lblZOffset2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZOffset2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYOffset2
            // 
            this.lblYOffset2.Location = new System.Drawing.Point(62, 106);
            this.lblYOffset2.Name = "lblYOffset2";
            this.lblYOffset2.Size = new System.Drawing.Size(24, 13);
            this.lblYOffset2.TabIndex = 150;
            this.lblYOffset2.Text = "Y";
            this.lblYOffset2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYOffset2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXOffset2
            // 
            this.lblXOffset2.Location = new System.Drawing.Point(62, 87);
            this.lblXOffset2.Name = "lblXOffset2";
            this.lblXOffset2.Size = new System.Drawing.Size(24, 13);
            this.lblXOffset2.TabIndex = 149;
            this.lblXOffset2.Text = "X";
            this.lblXOffset2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXOffset2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZAbs2
            // 
            this.lblZAbs2.Location = new System.Drawing.Point(62, 61);
            this.lblZAbs2.Name = "lblZAbs2";
            this.lblZAbs2.Size = new System.Drawing.Size(24, 13);
            this.lblZAbs2.TabIndex = 148;
            this.lblZAbs2.Text = "Z";
            this.lblZAbs2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZAbs2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYAbs2
            // 
            this.lblYAbs2.Location = new System.Drawing.Point(62, 42);
            this.lblYAbs2.Name = "lblYAbs2";
            this.lblYAbs2.Size = new System.Drawing.Size(24, 13);
            this.lblYAbs2.TabIndex = 147;
            this.lblYAbs2.Text = "Y";
            this.lblYAbs2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYAbs2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXAbs2
            // 
            this.lblXAbs2.Location = new System.Drawing.Point(62, 23);
            this.lblXAbs2.Name = "lblXAbs2";
            this.lblXAbs2.Size = new System.Drawing.Size(24, 13);
            this.lblXAbs2.TabIndex = 146;
            this.lblXAbs2.Text = "X";
            this.lblXAbs2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXAbs2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZAbsScale2
            // 
            this.lblZAbsScale2.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsScale2.Location = new System.Drawing.Point(92, 256);
            this.lblZAbsScale2.Name = "lblZAbsScale2";
            this.lblZAbsScale2.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsScale2.TabIndex = 77;
            this.lblZAbsScale2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsScale2, "LMB drag to scale uniformly.");
            // 
            // lblYAbsScale2
            // 
            this.lblYAbsScale2.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsScale2.Location = new System.Drawing.Point(92, 237);
            this.lblYAbsScale2.Name = "lblYAbsScale2";
            this.lblYAbsScale2.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsScale2.TabIndex = 75;
            this.lblYAbsScale2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsScale2, "LMB drag to scale uniformly.");
            // 
            // lblXAbsScale2
            // 
            this.lblXAbsScale2.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsScale2.Location = new System.Drawing.Point(92, 218);
            this.lblXAbsScale2.Name = "lblXAbsScale2";
            this.lblXAbsScale2.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsScale2.TabIndex = 73;
            this.lblXAbsScale2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsScale2, "LMB drag to scale uniformly.");
            // 
            // lblZAbsMove2
            // 
            this.lblZAbsMove2.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsMove2.Location = new System.Drawing.Point(92, 64);
            this.lblZAbsMove2.Name = "lblZAbsMove2";
            this.lblZAbsMove2.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsMove2.TabIndex = 77;
            this.lblZAbsMove2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsMove2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYAbsMove2
            // 
            this.lblYAbsMove2.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsMove2.Location = new System.Drawing.Point(92, 45);
            this.lblYAbsMove2.Name = "lblYAbsMove2";
            this.lblYAbsMove2.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsMove2.TabIndex = 75;
            this.lblYAbsMove2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsMove2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXAbsMove2
            // 
            this.lblXAbsMove2.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsMove2.Location = new System.Drawing.Point(92, 26);
            this.lblXAbsMove2.Name = "lblXAbsMove2";
            this.lblXAbsMove2.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsMove2.TabIndex = 73;
            this.lblXAbsMove2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsMove2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblZAbsRotate2
            // 
            this.lblZAbsRotate2.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsRotate2.Location = new System.Drawing.Point(92, 128);
            this.lblZAbsRotate2.Name = "lblZAbsRotate2";
            this.lblZAbsRotate2.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsRotate2.TabIndex = 77;
            this.lblZAbsRotate2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblZAbsRotate2, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // lblYAbsRotate2
            // 
            this.lblYAbsRotate2.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsRotate2.Location = new System.Drawing.Point(92, 109);
            this.lblYAbsRotate2.Name = "lblYAbsRotate2";
            this.lblYAbsRotate2.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsRotate2.TabIndex = 75;
            this.lblYAbsRotate2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblYAbsRotate2, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // lblXAbsRotate2
            // 
            this.lblXAbsRotate2.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsRotate2.Location = new System.Drawing.Point(92, 90);
            this.lblXAbsRotate2.Name = "lblXAbsRotate2";
            this.lblXAbsRotate2.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsRotate2.TabIndex = 73;
            this.lblXAbsRotate2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblXAbsRotate2, "RMB/MMB to zero, LMB drag to rotate.");
            // 
            // lblScaleZ2
            // 
            this.lblScaleZ2.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleZ2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleZ2.Enabled = false;
            this.lblScaleZ2.Location = new System.Drawing.Point(92, 192);
            this.lblScaleZ2.Name = "lblScaleZ2";
            this.lblScaleZ2.Size = new System.Drawing.Size(10, 10);
            this.lblScaleZ2.TabIndex = 119;
            this.lblScaleZ2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleZ2, "RMB/MMB to reset, LMB drag to scale.");
            // 
            // lblScaleY2
            // 
            this.lblScaleY2.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleY2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleY2.Enabled = false;
            this.lblScaleY2.Location = new System.Drawing.Point(92, 173);
            this.lblScaleY2.Name = "lblScaleY2";
            this.lblScaleY2.Size = new System.Drawing.Size(10, 10);
            this.lblScaleY2.TabIndex = 117;
            this.lblScaleY2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleY2, "RMB/MMB to reset, LMB drag to scale.");
            // 
            // lblScaleX2
            // 
            this.lblScaleX2.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleX2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleX2.Enabled = false;
            this.lblScaleX2.Location = new System.Drawing.Point(92, 154);
            this.lblScaleX2.Name = "lblScaleX2";
            this.lblScaleX2.Size = new System.Drawing.Size(10, 10);
            this.lblScaleX2.TabIndex = 115;
            this.lblScaleX2.Tag = "BlkRect";
            this.toolTip1.SetToolTip(this.lblScaleX2, "RMB/MMB to reset, LMB drag to scale.");
            // 
            // lblZTemp2
            // 
            this.lblZTemp2.Location = new System.Drawing.Point(62, 252);
            this.lblZTemp2.Name = "lblZTemp2";
            this.lblZTemp2.Size = new System.Drawing.Size(24, 13);
            this.lblZTemp2.TabIndex = 167;
            this.lblZTemp2.Text = "Z";
            this.lblZTemp2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblZTemp2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblYTemp2
            // 
            this.lblYTemp2.Location = new System.Drawing.Point(62, 233);
            this.lblYTemp2.Name = "lblYTemp2";
            this.lblYTemp2.Size = new System.Drawing.Size(24, 13);
            this.lblYTemp2.TabIndex = 166;
            this.lblYTemp2.Text = "Y";
            this.lblYTemp2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblYTemp2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // lblXTemp2
            // 
            this.lblXTemp2.Location = new System.Drawing.Point(62, 214);
            this.lblXTemp2.Name = "lblXTemp2";
            this.lblXTemp2.Size = new System.Drawing.Size(24, 13);
            this.lblXTemp2.TabIndex = 165;
            this.lblXTemp2.Text = "X";
            this.lblXTemp2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblXTemp2, "RMB/MMB to zero, LMB drag to move.");
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(66, 328);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(22, 13);
            this.label14.TabIndex = 175;
            this.label14.Text = "Y";
            this.label14.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.label14, "RMB/MMB to zero, LMB drag to move.");
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(66, 309);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(22, 13);
            this.label15.TabIndex = 174;
            this.label15.Text = "X";
            this.label15.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.label15, "RMB/MMB to zero, LMB drag to move.");
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(66, 347);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(22, 13);
            this.label13.TabIndex = 176;
            this.label13.Text = "Z";
            this.label13.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.label13, "RMB/MMB to zero, LMB drag to move.");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblZTemp2);
            this.panel2.Controls.Add(this.lblYTemp2);
            this.panel2.Controls.Add(this.lblXTemp2);
            this.panel2.Controls.Add(this.lblZObj2);
            this.panel2.Controls.Add(this.lblYObj2);
            this.panel2.Controls.Add(this.lblXObj2);
            this.panel2.Controls.Add(this.lblZOffset2);
            this.panel2.Controls.Add(this.lblYOffset2);
            this.panel2.Controls.Add(this.lblXOffset2);
            this.panel2.Controls.Add(this.lblZAbs2);
            this.panel2.Controls.Add(this.lblYAbs2);
            this.panel2.Controls.Add(this.lblXAbs2);
            this.panel2.Controls.Add(this.txtZAbsScale2);
            this.panel2.Controls.Add(this.lblSizeAbs2);
            this.panel2.Controls.Add(this.lblRotationAbs2);
            this.panel2.Controls.Add(this.lblLocationAbs2);
            this.panel2.Controls.Add(this.txtYAbsScale2);
            this.panel2.Controls.Add(this.lblZAbsScale2);
            this.panel2.Controls.Add(this.lblYAbsScale2);
            this.panel2.Controls.Add(this.txtXAbsScale2);
            this.panel2.Controls.Add(this.lblXAbsScale2);
            this.panel2.Controls.Add(this.txtZAbsMove2);
            this.panel2.Controls.Add(this.lblZAbsMove2);
            this.panel2.Controls.Add(this.txtYAbsMove2);
            this.panel2.Controls.Add(this.lblYAbsMove2);
            this.panel2.Controls.Add(this.txtXAbsMove2);
            this.panel2.Controls.Add(this.lblXAbsMove2);
            this.panel2.Controls.Add(this.txtZAbsRotate2);
            this.panel2.Controls.Add(this.lblZAbsRotate2);
            this.panel2.Controls.Add(this.txtYAbsRotate2);
            this.panel2.Controls.Add(this.lblYAbsRotate2);
            this.panel2.Controls.Add(this.txtXAbsRotate2);
            this.panel2.Controls.Add(this.lblXAbsRotate2);
            this.panel2.Controls.Add(this.lblObjectName2);
            this.panel2.Controls.Add(this.lblScale2);
            this.panel2.Controls.Add(this.txtScaleZ2);
            this.panel2.Controls.Add(this.lblScaleZ2);
            this.panel2.Controls.Add(this.txtScaleY2);
            this.panel2.Controls.Add(this.lblScaleY2);
            this.panel2.Controls.Add(this.txtScaleX2);
            this.panel2.Controls.Add(this.lblScaleX2);
            this.panel2.Location = new System.Drawing.Point(500, 22);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(254, 327);
            this.panel2.TabIndex = 138;
            this.panel2.Visible = false;
            // 
            // txtZAbsScale2
            // 
            this.txtZAbsScale2.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsScale2.Location = new System.Drawing.Point(101, 251);
            this.txtZAbsScale2.Name = "txtZAbsScale2";
            this.txtZAbsScale2.Size = new System.Drawing.Size(143, 20);
            this.txtZAbsScale2.TabIndex = 80;
            // 
            // lblSizeAbs2
            // 
            this.lblSizeAbs2.Location = new System.Drawing.Point(3, 213);
            this.lblSizeAbs2.Name = "lblSizeAbs2";
            this.lblSizeAbs2.Size = new System.Drawing.Size(37, 13);
            this.lblSizeAbs2.TabIndex = 86;
            this.lblSizeAbs2.Text = "Size";
            this.lblSizeAbs2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRotationAbs2
            // 
            this.lblRotationAbs2.Location = new System.Drawing.Point(3, 85);
            this.lblRotationAbs2.Name = "lblRotationAbs2";
            this.lblRotationAbs2.Size = new System.Drawing.Size(57, 13);
            this.lblRotationAbs2.TabIndex = 86;
            this.lblRotationAbs2.Text = "Rotation";
            this.lblRotationAbs2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocationAbs2
            // 
            this.lblLocationAbs2.Location = new System.Drawing.Point(3, 21);
            this.lblLocationAbs2.Name = "lblLocationAbs2";
            this.lblLocationAbs2.Size = new System.Drawing.Size(58, 13);
            this.lblLocationAbs2.TabIndex = 86;
            this.lblLocationAbs2.Text = "Location";
            this.lblLocationAbs2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtYAbsScale2
            // 
            this.txtYAbsScale2.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsScale2.Location = new System.Drawing.Point(101, 232);
            this.txtYAbsScale2.Name = "txtYAbsScale2";
            this.txtYAbsScale2.Size = new System.Drawing.Size(143, 20);
            this.txtYAbsScale2.TabIndex = 79;
            // 
            // txtXAbsScale2
            // 
            this.txtXAbsScale2.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsScale2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsScale2.Location = new System.Drawing.Point(101, 213);
            this.txtXAbsScale2.Name = "txtXAbsScale2";
            this.txtXAbsScale2.Size = new System.Drawing.Size(143, 20);
            this.txtXAbsScale2.TabIndex = 78;
            // 
            // txtZAbsMove2
            // 
            this.txtZAbsMove2.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsMove2.Location = new System.Drawing.Point(101, 59);
            this.txtZAbsMove2.Name = "txtZAbsMove2";
            this.txtZAbsMove2.Size = new System.Drawing.Size(143, 20);
            this.txtZAbsMove2.TabIndex = 80;
            // 
            // txtYAbsMove2
            // 
            this.txtYAbsMove2.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsMove2.Location = new System.Drawing.Point(101, 40);
            this.txtYAbsMove2.Name = "txtYAbsMove2";
            this.txtYAbsMove2.Size = new System.Drawing.Size(143, 20);
            this.txtYAbsMove2.TabIndex = 79;
            // 
            // txtXAbsMove2
            // 
            this.txtXAbsMove2.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsMove2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsMove2.Location = new System.Drawing.Point(101, 21);
            this.txtXAbsMove2.Name = "txtXAbsMove2";
            this.txtXAbsMove2.Size = new System.Drawing.Size(143, 20);
            this.txtXAbsMove2.TabIndex = 78;
            // 
            // txtZAbsRotate2
            // 
            this.txtZAbsRotate2.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsRotate2.Location = new System.Drawing.Point(101, 123);
            this.txtZAbsRotate2.Name = "txtZAbsRotate2";
            this.txtZAbsRotate2.Size = new System.Drawing.Size(143, 20);
            this.txtZAbsRotate2.TabIndex = 80;
            // 
            // txtYAbsRotate2
            // 
            this.txtYAbsRotate2.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsRotate2.Location = new System.Drawing.Point(101, 104);
            this.txtYAbsRotate2.Name = "txtYAbsRotate2";
            this.txtYAbsRotate2.Size = new System.Drawing.Size(143, 20);
            this.txtYAbsRotate2.TabIndex = 79;
            // 
            // txtXAbsRotate2
            // 
            this.txtXAbsRotate2.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsRotate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsRotate2.Location = new System.Drawing.Point(101, 85);
            this.txtXAbsRotate2.Name = "txtXAbsRotate2";
            this.txtXAbsRotate2.Size = new System.Drawing.Size(143, 20);
            this.txtXAbsRotate2.TabIndex = 78;
            // 
            // lblObjectName2
            // 
            this.lblObjectName2.Location = new System.Drawing.Point(45, 5);
            this.lblObjectName2.Name = "lblObjectName2";
            this.lblObjectName2.Size = new System.Drawing.Size(59, 13);
            this.lblObjectName2.TabIndex = 137;
            this.lblObjectName2.Text = "objName";
            this.lblObjectName2.Visible = false;
            // 
            // lblScale2
            // 
            this.lblScale2.Enabled = false;
            this.lblScale2.Location = new System.Drawing.Point(3, 149);
            this.lblScale2.Name = "lblScale2";
            this.lblScale2.Size = new System.Drawing.Size(44, 13);
            this.lblScale2.TabIndex = 122;
            this.lblScale2.Text = "Scale";
            this.lblScale2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtScaleZ2
            // 
            this.txtScaleZ2.BackColor = System.Drawing.Color.Silver;
            this.txtScaleZ2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleZ2.Enabled = false;
            this.txtScaleZ2.Location = new System.Drawing.Point(101, 187);
            this.txtScaleZ2.Name = "txtScaleZ2";
            this.txtScaleZ2.Size = new System.Drawing.Size(143, 20);
            this.txtScaleZ2.TabIndex = 120;
            // 
            // txtScaleY2
            // 
            this.txtScaleY2.BackColor = System.Drawing.Color.Silver;
            this.txtScaleY2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleY2.Enabled = false;
            this.txtScaleY2.Location = new System.Drawing.Point(101, 168);
            this.txtScaleY2.Name = "txtScaleY2";
            this.txtScaleY2.Size = new System.Drawing.Size(143, 20);
            this.txtScaleY2.TabIndex = 118;
            // 
            // txtScaleX2
            // 
            this.txtScaleX2.BackColor = System.Drawing.Color.Silver;
            this.txtScaleX2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleX2.Enabled = false;
            this.txtScaleX2.Location = new System.Drawing.Point(101, 149);
            this.txtScaleX2.Name = "txtScaleX2";
            this.txtScaleX2.Size = new System.Drawing.Size(143, 20);
            this.txtScaleX2.TabIndex = 116;
            // 
            // groupBoxObjectOffsetPoseScale
            // 
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.panelOffsetScale);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.panelScale);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label17);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label13);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label14);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label15);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label16);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtZPoseOffsetRotate);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtYPoseOffsetRotate);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtXPoseOffsetRotate);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.cbxUseXValueForAllObjectScale);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label5);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.panel3);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label10);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.panel1);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label9);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtObjectPoseOffsetZ);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label8);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtObjectPoseOffsetY);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label6);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.txtObjectPoseOffsetX);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.label4);
            this.groupBoxObjectOffsetPoseScale.Controls.Add(this.cbxUseXValueForAllObjectPoseOfssetScale);
            this.groupBoxObjectOffsetPoseScale.Location = new System.Drawing.Point(6, 362);
            this.groupBoxObjectOffsetPoseScale.Name = "groupBoxObjectOffsetPoseScale";
            this.groupBoxObjectOffsetPoseScale.Size = new System.Drawing.Size(245, 384);
            this.groupBoxObjectOffsetPoseScale.TabIndex = 139;
            this.groupBoxObjectOffsetPoseScale.TabStop = false;
            this.groupBoxObjectOffsetPoseScale.Text = "Object Pose Offset Modifier";
            // 
            // panelOffsetScale
            // 
            this.panelOffsetScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelOffsetScale.Controls.Add(this.lblScale_X2);
            this.panelOffsetScale.Controls.Add(this.lblScale_Y2);
            this.panelOffsetScale.Controls.Add(this.lblScale_Z2);
            this.panelOffsetScale.Controls.Add(this.txtObjectPoseOffsetScaleX);
            this.panelOffsetScale.Controls.Add(this.txtObjectPoseOffsetScaleY);
            this.panelOffsetScale.Controls.Add(this.txtObjectPoseOffsetScaleZ);
            this.panelOffsetScale.Location = new System.Drawing.Point(6, 153);
            this.panelOffsetScale.Name = "panelOffsetScale";
            this.panelOffsetScale.Size = new System.Drawing.Size(231, 24);
            this.panelOffsetScale.TabIndex = 179;
            // 
            // lblScale_X2
            // 
            this.lblScale_X2.Location = new System.Drawing.Point(0, 4);
            this.lblScale_X2.Name = "lblScale_X2";
            this.lblScale_X2.Size = new System.Drawing.Size(18, 13);
            this.lblScale_X2.TabIndex = 137;
            this.lblScale_X2.Text = "X";
            this.lblScale_X2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblScale_Y2
            // 
            this.lblScale_Y2.Location = new System.Drawing.Point(79, 4);
            this.lblScale_Y2.Name = "lblScale_Y2";
            this.lblScale_Y2.Size = new System.Drawing.Size(18, 13);
            this.lblScale_Y2.TabIndex = 139;
            this.lblScale_Y2.Text = "Y";
            this.lblScale_Y2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblScale_Z2
            // 
            this.lblScale_Z2.Location = new System.Drawing.Point(158, 4);
            this.lblScale_Z2.Name = "lblScale_Z2";
            this.lblScale_Z2.Size = new System.Drawing.Size(18, 13);
            this.lblScale_Z2.TabIndex = 141;
            this.lblScale_Z2.Text = "Z";
            this.lblScale_Z2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectPoseOffsetScaleX
            // 
            this.txtObjectPoseOffsetScaleX.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetScaleX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetScaleX.Location = new System.Drawing.Point(21, 2);
            this.txtObjectPoseOffsetScaleX.Name = "txtObjectPoseOffsetScaleX";
            this.txtObjectPoseOffsetScaleX.Size = new System.Drawing.Size(51, 20);
            this.txtObjectPoseOffsetScaleX.TabIndex = 142;
            this.txtObjectPoseOffsetScaleX.Text = "1.0";
            // 
            // txtObjectPoseOffsetScaleY
            // 
            this.txtObjectPoseOffsetScaleY.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetScaleY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetScaleY.Enabled = false;
            this.txtObjectPoseOffsetScaleY.Location = new System.Drawing.Point(100, 2);
            this.txtObjectPoseOffsetScaleY.Name = "txtObjectPoseOffsetScaleY";
            this.txtObjectPoseOffsetScaleY.Size = new System.Drawing.Size(51, 20);
            this.txtObjectPoseOffsetScaleY.TabIndex = 143;
            this.txtObjectPoseOffsetScaleY.Text = "1.0";
            // 
            // txtObjectPoseOffsetScaleZ
            // 
            this.txtObjectPoseOffsetScaleZ.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetScaleZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetScaleZ.Enabled = false;
            this.txtObjectPoseOffsetScaleZ.Location = new System.Drawing.Point(179, 2);
            this.txtObjectPoseOffsetScaleZ.Name = "txtObjectPoseOffsetScaleZ";
            this.txtObjectPoseOffsetScaleZ.Size = new System.Drawing.Size(51, 20);
            this.txtObjectPoseOffsetScaleZ.TabIndex = 144;
            this.txtObjectPoseOffsetScaleZ.Text = "1.0";
            // 
            // panelScale
            // 
            this.panelScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelScale.Controls.Add(this.lblScale_X);
            this.panelScale.Controls.Add(this.nudObjectPoseOffsetObjectScaleX);
            this.panelScale.Controls.Add(this.nudObjectPoseOffsetObjectScaleY);
            this.panelScale.Controls.Add(this.nudObjectPoseOffsetObjectScaleZ);
            this.panelScale.Controls.Add(this.lblScale_Y);
            this.panelScale.Controls.Add(this.lblScale_Z);
            this.panelScale.Location = new System.Drawing.Point(6, 65);
            this.panelScale.Name = "panelScale";
            this.panelScale.Size = new System.Drawing.Size(231, 24);
            this.panelScale.TabIndex = 178;
            // 
            // lblScale_X
            // 
            this.lblScale_X.AutoSize = true;
            this.lblScale_X.Location = new System.Drawing.Point(1, 4);
            this.lblScale_X.Name = "lblScale_X";
            this.lblScale_X.Size = new System.Drawing.Size(14, 13);
            this.lblScale_X.TabIndex = 163;
            this.lblScale_X.Text = "X";
            this.lblScale_X.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudObjectPoseOffsetObjectScaleX
            // 
            this.nudObjectPoseOffsetObjectScaleX.DecimalPlaces = 2;
            this.nudObjectPoseOffsetObjectScaleX.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudObjectPoseOffsetObjectScaleX.Location = new System.Drawing.Point(23, 2);
            this.nudObjectPoseOffsetObjectScaleX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudObjectPoseOffsetObjectScaleX.Name = "nudObjectPoseOffsetObjectScaleX";
            this.nudObjectPoseOffsetObjectScaleX.Size = new System.Drawing.Size(49, 20);
            this.nudObjectPoseOffsetObjectScaleX.TabIndex = 160;
            this.nudObjectPoseOffsetObjectScaleX.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudObjectPoseOffsetObjectScaleY
            // 
            this.nudObjectPoseOffsetObjectScaleY.DecimalPlaces = 2;
            this.nudObjectPoseOffsetObjectScaleY.Enabled = false;
            this.nudObjectPoseOffsetObjectScaleY.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudObjectPoseOffsetObjectScaleY.Location = new System.Drawing.Point(101, 2);
            this.nudObjectPoseOffsetObjectScaleY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudObjectPoseOffsetObjectScaleY.Name = "nudObjectPoseOffsetObjectScaleY";
            this.nudObjectPoseOffsetObjectScaleY.Size = new System.Drawing.Size(49, 20);
            this.nudObjectPoseOffsetObjectScaleY.TabIndex = 161;
            this.nudObjectPoseOffsetObjectScaleY.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudObjectPoseOffsetObjectScaleZ
            // 
            this.nudObjectPoseOffsetObjectScaleZ.DecimalPlaces = 2;
            this.nudObjectPoseOffsetObjectScaleZ.Enabled = false;
            this.nudObjectPoseOffsetObjectScaleZ.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudObjectPoseOffsetObjectScaleZ.Location = new System.Drawing.Point(181, 2);
            this.nudObjectPoseOffsetObjectScaleZ.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudObjectPoseOffsetObjectScaleZ.Name = "nudObjectPoseOffsetObjectScaleZ";
            this.nudObjectPoseOffsetObjectScaleZ.Size = new System.Drawing.Size(49, 20);
            this.nudObjectPoseOffsetObjectScaleZ.TabIndex = 162;
            this.nudObjectPoseOffsetObjectScaleZ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblScale_Y
            // 
            this.lblScale_Y.Location = new System.Drawing.Point(79, 4);
            this.lblScale_Y.Name = "lblScale_Y";
            this.lblScale_Y.Size = new System.Drawing.Size(18, 13);
            this.lblScale_Y.TabIndex = 164;
            this.lblScale_Y.Text = "Y";
            this.lblScale_Y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblScale_Z
            // 
            this.lblScale_Z.Location = new System.Drawing.Point(159, 4);
            this.lblScale_Z.Name = "lblScale_Z";
            this.lblScale_Z.Size = new System.Drawing.Size(18, 13);
            this.lblScale_Z.TabIndex = 165;
            this.lblScale_Z.Text = "Z";
            this.lblScale_Z.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(7, 231);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 13);
            this.label17.TabIndex = 177;
            this.label17.Text = "Location";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(7, 306);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(55, 13);
            this.label16.TabIndex = 173;
            this.label16.Text = "Rotation";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtZPoseOffsetRotate
            // 
            this.txtZPoseOffsetRotate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtZPoseOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtZPoseOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZPoseOffsetRotate.Location = new System.Drawing.Point(92, 344);
            this.txtZPoseOffsetRotate.Name = "txtZPoseOffsetRotate";
            this.txtZPoseOffsetRotate.Size = new System.Drawing.Size(145, 20);
            this.txtZPoseOffsetRotate.TabIndex = 172;
            // 
            // txtYPoseOffsetRotate
            // 
            this.txtYPoseOffsetRotate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtYPoseOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtYPoseOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYPoseOffsetRotate.Location = new System.Drawing.Point(92, 325);
            this.txtYPoseOffsetRotate.Name = "txtYPoseOffsetRotate";
            this.txtYPoseOffsetRotate.Size = new System.Drawing.Size(145, 20);
            this.txtYPoseOffsetRotate.TabIndex = 171;
            // 
            // txtXPoseOffsetRotate
            // 
            this.txtXPoseOffsetRotate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtXPoseOffsetRotate.BackColor = System.Drawing.Color.Silver;
            this.txtXPoseOffsetRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXPoseOffsetRotate.Location = new System.Drawing.Point(92, 306);
            this.txtXPoseOffsetRotate.Name = "txtXPoseOffsetRotate";
            this.txtXPoseOffsetRotate.Size = new System.Drawing.Size(145, 20);
            this.txtXPoseOffsetRotate.TabIndex = 170;
            // 
            // cbxUseXValueForAllObjectScale
            // 
            this.cbxUseXValueForAllObjectScale.Checked = true;
            this.cbxUseXValueForAllObjectScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUseXValueForAllObjectScale.Location = new System.Drawing.Point(26, 45);
            this.cbxUseXValueForAllObjectScale.Name = "cbxUseXValueForAllObjectScale";
            this.cbxUseXValueForAllObjectScale.Size = new System.Drawing.Size(146, 17);
            this.cbxUseXValueForAllObjectScale.TabIndex = 166;
            this.cbxUseXValueForAllObjectScale.Text = "Use X value for all values";
            this.cbxUseXValueForAllObjectScale.UseVisualStyleBackColor = true;
            this.cbxUseXValueForAllObjectScale.CheckedChanged += new System.EventHandler(this.cbxUseXValueForAllObjectScale_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(25, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(122, 13);
            this.label5.TabIndex = 159;
            this.label5.Text = "Object Scale Factor";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(6, 93);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(234, 2);
            this.panel3.TabIndex = 158;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(66, 205);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 13);
            this.label10.TabIndex = 157;
            this.label10.Text = "Pose Offset";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 181);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 2);
            this.panel1.TabIndex = 156;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(20, 103);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(146, 13);
            this.label9.TabIndex = 155;
            this.label9.Text = "Pose Offset Scale Factor";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectPoseOffsetZ
            // 
            this.txtObjectPoseOffsetZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtObjectPoseOffsetZ.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetZ.Enabled = false;
            this.txtObjectPoseOffsetZ.Location = new System.Drawing.Point(92, 269);
            this.txtObjectPoseOffsetZ.Name = "txtObjectPoseOffsetZ";
            this.txtObjectPoseOffsetZ.Size = new System.Drawing.Size(145, 20);
            this.txtObjectPoseOffsetZ.TabIndex = 153;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(66, 272);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(22, 13);
            this.label8.TabIndex = 152;
            this.label8.Text = "Z";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectPoseOffsetY
            // 
            this.txtObjectPoseOffsetY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtObjectPoseOffsetY.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetY.Enabled = false;
            this.txtObjectPoseOffsetY.Location = new System.Drawing.Point(92, 250);
            this.txtObjectPoseOffsetY.Name = "txtObjectPoseOffsetY";
            this.txtObjectPoseOffsetY.Size = new System.Drawing.Size(145, 20);
            this.txtObjectPoseOffsetY.TabIndex = 150;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(66, 253);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(22, 13);
            this.label6.TabIndex = 149;
            this.label6.Text = "Y";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectPoseOffsetX
            // 
            this.txtObjectPoseOffsetX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtObjectPoseOffsetX.BackColor = System.Drawing.Color.Silver;
            this.txtObjectPoseOffsetX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectPoseOffsetX.Enabled = false;
            this.txtObjectPoseOffsetX.Location = new System.Drawing.Point(92, 231);
            this.txtObjectPoseOffsetX.Name = "txtObjectPoseOffsetX";
            this.txtObjectPoseOffsetX.Size = new System.Drawing.Size(145, 20);
            this.txtObjectPoseOffsetX.TabIndex = 147;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(66, 234);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(22, 13);
            this.label4.TabIndex = 146;
            this.label4.Text = "X";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxUseXValueForAllObjectPoseOfssetScale
            // 
            this.cbxUseXValueForAllObjectPoseOfssetScale.Checked = true;
            this.cbxUseXValueForAllObjectPoseOfssetScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUseXValueForAllObjectPoseOfssetScale.Location = new System.Drawing.Point(26, 127);
            this.cbxUseXValueForAllObjectPoseOfssetScale.Name = "cbxUseXValueForAllObjectPoseOfssetScale";
            this.cbxUseXValueForAllObjectPoseOfssetScale.Size = new System.Drawing.Size(146, 17);
            this.cbxUseXValueForAllObjectPoseOfssetScale.TabIndex = 145;
            this.cbxUseXValueForAllObjectPoseOfssetScale.Text = "Use X value for all values";
            this.cbxUseXValueForAllObjectPoseOfssetScale.UseVisualStyleBackColor = true;
            this.cbxUseXValueForAllObjectPoseOfssetScale.CheckedChanged += new System.EventHandler(this.cbxUseXValueForAllObjectPoseOfssetScale_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnToggle3);
            this.panel4.Controls.Add(this.lblZTemp3);
            this.panel4.Controls.Add(this.lblYTemp3);
            this.panel4.Controls.Add(this.lblXTemp3);
            this.panel4.Controls.Add(this.lblZObj3);
            this.panel4.Controls.Add(this.lblYObj3);
            this.panel4.Controls.Add(this.lblXObj3);
            this.panel4.Controls.Add(this.lblZOffset3);
            this.panel4.Controls.Add(this.lblYOffset3);
            this.panel4.Controls.Add(this.lblXOffset3);
            this.panel4.Controls.Add(this.lblZAbs3);
            this.panel4.Controls.Add(this.lblYAbs3);
            this.panel4.Controls.Add(this.lblXAbs3);
            this.panel4.Controls.Add(this.lblScaleOffset3);
            this.panel4.Controls.Add(this.lblRotationOffset3);
            this.panel4.Controls.Add(this.lblLocationOffset3);
            this.panel4.Controls.Add(this.lblOffset3);
            this.panel4.Controls.Add(this.txtZOffsetScale3);
            this.panel4.Controls.Add(this.txtYOffsetScale3);
            this.panel4.Controls.Add(this.lblZOffsetScale3);
            this.panel4.Controls.Add(this.txtZAbsScale3);
            this.panel4.Controls.Add(this.lblSizeAbs3);
            this.panel4.Controls.Add(this.lblRotationAbs3);
            this.panel4.Controls.Add(this.lblAbsolute3);
            this.panel4.Controls.Add(this.lblLocationAbs3);
            this.panel4.Controls.Add(this.lblYOffsetScale3);
            this.panel4.Controls.Add(this.txtYAbsScale3);
            this.panel4.Controls.Add(this.lblZAbsScale3);
            this.panel4.Controls.Add(this.lblYAbsScale3);
            this.panel4.Controls.Add(this.txtXOffsetScale3);
            this.panel4.Controls.Add(this.lblXOffsetScale3);
            this.panel4.Controls.Add(this.txtXAbsScale3);
            this.panel4.Controls.Add(this.txtZOffsetMove3);
            this.panel4.Controls.Add(this.lblXAbsScale3);
            this.panel4.Controls.Add(this.txtZAbsMove3);
            this.panel4.Controls.Add(this.lblZOffsetMove3);
            this.panel4.Controls.Add(this.txtYOffsetMove3);
            this.panel4.Controls.Add(this.lblZAbsMove3);
            this.panel4.Controls.Add(this.txtYAbsMove3);
            this.panel4.Controls.Add(this.lblYOffsetMove3);
            this.panel4.Controls.Add(this.lblYAbsMove3);
            this.panel4.Controls.Add(this.txtXOffsetMove3);
            this.panel4.Controls.Add(this.lblXOffsetMove3);
            this.panel4.Controls.Add(this.txtXAbsMove3);
            this.panel4.Controls.Add(this.txtZOffsetRotate3);
            this.panel4.Controls.Add(this.lblXAbsMove3);
            this.panel4.Controls.Add(this.txtZAbsRotate3);
            this.panel4.Controls.Add(this.lblZOffsetRotate3);
            this.panel4.Controls.Add(this.txtYOffsetRotate3);
            this.panel4.Controls.Add(this.lblZAbsRotate3);
            this.panel4.Controls.Add(this.txtYAbsRotate3);
            this.panel4.Controls.Add(this.lblYOffsetRotate3);
            this.panel4.Controls.Add(this.lblYAbsRotate3);
            this.panel4.Controls.Add(this.txtXOffsetRotate3);
            this.panel4.Controls.Add(this.lblXOffsetRotate3);
            this.panel4.Controls.Add(this.txtXAbsRotate3);
            this.panel4.Controls.Add(this.lblIndividualObjects3);
            this.panel4.Controls.Add(this.lblXAbsRotate3);
            this.panel4.Controls.Add(this.lblWholeSelection3);
            this.panel4.Controls.Add(this.cbxLocalMove3);
            this.panel4.Controls.Add(this.lblObjectName3);
            this.panel4.Controls.Add(this.lblSize3);
            this.panel4.Controls.Add(this.lblOri3);
            this.panel4.Controls.Add(this.txtSizeZ3);
            this.panel4.Controls.Add(this.lblSizeZ3);
            this.panel4.Controls.Add(this.txtSizeY3);
            this.panel4.Controls.Add(this.lblSizeY3);
            this.panel4.Controls.Add(this.txtSizeX3);
            this.panel4.Controls.Add(this.lblSizeX3);
            this.panel4.Controls.Add(this.txtOriZ3);
            this.panel4.Controls.Add(this.lblOriZ3);
            this.panel4.Controls.Add(this.txtOriY3);
            this.panel4.Controls.Add(this.lblOriY3);
            this.panel4.Controls.Add(this.txtOriX3);
            this.panel4.Controls.Add(this.lblOriX3);
            this.panel4.Controls.Add(this.lblScale3);
            this.panel4.Controls.Add(this.lblPos3);
            this.panel4.Controls.Add(this.txtScaleZ3);
            this.panel4.Controls.Add(this.lblScaleZ3);
            this.panel4.Controls.Add(this.txtScaleY3);
            this.panel4.Controls.Add(this.lblScaleY3);
            this.panel4.Controls.Add(this.txtScaleX3);
            this.panel4.Controls.Add(this.lblScaleX3);
            this.panel4.Controls.Add(this.txtPosZ3);
            this.panel4.Controls.Add(this.lblPosZ3);
            this.panel4.Controls.Add(this.txtPosY3);
            this.panel4.Controls.Add(this.lblPosY3);
            this.panel4.Controls.Add(this.txtPosX3);
            this.panel4.Controls.Add(this.lblPosX3);
            this.panel4.Location = new System.Drawing.Point(371, 371);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(252, 331);
            this.panel4.TabIndex = 140;
            this.panel4.Visible = false;
            // 
            // btnToggle3
            // 
            this.btnToggle3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnToggle3.Location = new System.Drawing.Point(7, 2);
            this.btnToggle3.Name = "btnToggle3";
            this.btnToggle3.Size = new System.Drawing.Size(18, 18);
            this.btnToggle3.TabIndex = 171;
            this.btnToggle3.Text = "-";
            this.btnToggle3.UseVisualStyleBackColor = true;
            // 
            // lblZTemp3
            // 
            this.lblZTemp3.Location = new System.Drawing.Point(4, 216);
            this.lblZTemp3.Name = "lblZTemp3";
            this.lblZTemp3.Size = new System.Drawing.Size(24, 13);
            this.lblZTemp3.TabIndex = 170;
            this.lblZTemp3.Text = "Z";
            this.lblZTemp3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblZTemp3.Visible = false;
            // 
            // lblYTemp3
            // 
            this.lblYTemp3.Location = new System.Drawing.Point(4, 197);
            this.lblYTemp3.Name = "lblYTemp3";
            this.lblYTemp3.Size = new System.Drawing.Size(24, 13);
            this.lblYTemp3.TabIndex = 169;
            this.lblYTemp3.Text = "Y";
            this.lblYTemp3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblYTemp3.Visible = false;
            // 
            // lblXTemp3
            // 
            this.lblXTemp3.Location = new System.Drawing.Point(4, 178);
            this.lblXTemp3.Name = "lblXTemp3";
            this.lblXTemp3.Size = new System.Drawing.Size(24, 13);
            this.lblXTemp3.TabIndex = 168;
            this.lblXTemp3.Text = "X";
            this.lblXTemp3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblXTemp3.Visible = false;
            // 
            // lblZObj3
            // 
            this.lblZObj3.Location = new System.Drawing.Point(193, 210);
            this.lblZObj3.Name = "lblZObj3";
            this.lblZObj3.Size = new System.Drawing.Size(24, 13);
            this.lblZObj3.TabIndex = 158;
            this.lblZObj3.Text = "Z";
            this.lblZObj3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblYObj3
            // 
            this.lblYObj3.Location = new System.Drawing.Point(134, 210);
            this.lblYObj3.Name = "lblYObj3";
            this.lblYObj3.Size = new System.Drawing.Size(24, 13);
            this.lblYObj3.TabIndex = 157;
            this.lblYObj3.Text = "Y";
            this.lblYObj3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblXObj3
            // 
            this.lblXObj3.Location = new System.Drawing.Point(75, 210);
            this.lblXObj3.Name = "lblXObj3";
            this.lblXObj3.Size = new System.Drawing.Size(24, 13);
            this.lblXObj3.TabIndex = 156;
            this.lblXObj3.Text = "X";
            this.lblXObj3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblZOffset3
            // 
            this.lblZOffset3.Location = new System.Drawing.Point(193, 104);
            this.lblZOffset3.Name = "lblZOffset3";
            this.lblZOffset3.Size = new System.Drawing.Size(24, 13);
            this.lblZOffset3.TabIndex = 151;
            this.lblZOffset3.Text = "Z";
            this.lblZOffset3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblYOffset3
            // 
            this.lblYOffset3.Location = new System.Drawing.Point(134, 104);
            this.lblYOffset3.Name = "lblYOffset3";
            this.lblYOffset3.Size = new System.Drawing.Size(24, 13);
            this.lblYOffset3.TabIndex = 150;
            this.lblYOffset3.Text = "Y";
            this.lblYOffset3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblXOffset3
            // 
            this.lblXOffset3.Location = new System.Drawing.Point(75, 104);
            this.lblXOffset3.Name = "lblXOffset3";
            this.lblXOffset3.Size = new System.Drawing.Size(24, 13);
            this.lblXOffset3.TabIndex = 149;
            this.lblXOffset3.Text = "X";
            this.lblXOffset3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblZAbs3
            // 
            this.lblZAbs3.Location = new System.Drawing.Point(193, 22);
            this.lblZAbs3.Name = "lblZAbs3";
            this.lblZAbs3.Size = new System.Drawing.Size(24, 13);
            this.lblZAbs3.TabIndex = 148;
            this.lblZAbs3.Text = "Z";
            this.lblZAbs3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblYAbs3
            // 
            this.lblYAbs3.Location = new System.Drawing.Point(134, 22);
            this.lblYAbs3.Name = "lblYAbs3";
            this.lblYAbs3.Size = new System.Drawing.Size(24, 13);
            this.lblYAbs3.TabIndex = 147;
            this.lblYAbs3.Text = "Y";
            this.lblYAbs3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblXAbs3
            // 
            this.lblXAbs3.Location = new System.Drawing.Point(75, 22);
            this.lblXAbs3.Name = "lblXAbs3";
            this.lblXAbs3.Size = new System.Drawing.Size(24, 13);
            this.lblXAbs3.TabIndex = 146;
            this.lblXAbs3.Text = "X";
            this.lblXAbs3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblScaleOffset3
            // 
            this.lblScaleOffset3.Location = new System.Drawing.Point(3, 160);
            this.lblScaleOffset3.Name = "lblScaleOffset3";
            this.lblScaleOffset3.Size = new System.Drawing.Size(44, 13);
            this.lblScaleOffset3.TabIndex = 145;
            this.lblScaleOffset3.Text = "Scale";
            this.lblScaleOffset3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRotationOffset3
            // 
            this.lblRotationOffset3.Location = new System.Drawing.Point(3, 141);
            this.lblRotationOffset3.Name = "lblRotationOffset3";
            this.lblRotationOffset3.Size = new System.Drawing.Size(57, 13);
            this.lblRotationOffset3.TabIndex = 144;
            this.lblRotationOffset3.Text = "Rotation";
            this.lblRotationOffset3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocationOffset3
            // 
            this.lblLocationOffset3.Location = new System.Drawing.Point(3, 122);
            this.lblLocationOffset3.Name = "lblLocationOffset3";
            this.lblLocationOffset3.Size = new System.Drawing.Size(58, 13);
            this.lblLocationOffset3.TabIndex = 143;
            this.lblLocationOffset3.Text = "Location";
            this.lblLocationOffset3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOffset3
            // 
            this.lblOffset3.Location = new System.Drawing.Point(11, 105);
            this.lblOffset3.Name = "lblOffset3";
            this.lblOffset3.Size = new System.Drawing.Size(45, 13);
            this.lblOffset3.TabIndex = 141;
            this.lblOffset3.Text = "Offset";
            // 
            // txtZOffsetScale3
            // 
            this.txtZOffsetScale3.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetScale3.Location = new System.Drawing.Point(193, 160);
            this.txtZOffsetScale3.Name = "txtZOffsetScale3";
            this.txtZOffsetScale3.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetScale3.TabIndex = 83;
            // 
            // txtYOffsetScale3
            // 
            this.txtYOffsetScale3.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetScale3.Location = new System.Drawing.Point(134, 160);
            this.txtYOffsetScale3.Name = "txtYOffsetScale3";
            this.txtYOffsetScale3.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetScale3.TabIndex = 82;
            // 
            // lblZOffsetScale3
            // 
            this.lblZOffsetScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetScale3.Location = new System.Drawing.Point(184, 165);
            this.lblZOffsetScale3.Name = "lblZOffsetScale3";
            this.lblZOffsetScale3.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetScale3.TabIndex = 77;
            this.lblZOffsetScale3.Tag = "BlkRect";
            // 
            // txtZAbsScale3
            // 
            this.txtZAbsScale3.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsScale3.Location = new System.Drawing.Point(193, 78);
            this.txtZAbsScale3.Name = "txtZAbsScale3";
            this.txtZAbsScale3.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsScale3.TabIndex = 80;
            // 
            // lblSizeAbs3
            // 
            this.lblSizeAbs3.Location = new System.Drawing.Point(3, 78);
            this.lblSizeAbs3.Name = "lblSizeAbs3";
            this.lblSizeAbs3.Size = new System.Drawing.Size(37, 13);
            this.lblSizeAbs3.TabIndex = 86;
            this.lblSizeAbs3.Text = "Size";
            this.lblSizeAbs3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRotationAbs3
            // 
            this.lblRotationAbs3.Location = new System.Drawing.Point(3, 59);
            this.lblRotationAbs3.Name = "lblRotationAbs3";
            this.lblRotationAbs3.Size = new System.Drawing.Size(57, 13);
            this.lblRotationAbs3.TabIndex = 86;
            this.lblRotationAbs3.Text = "Rotation";
            this.lblRotationAbs3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAbsolute3
            // 
            this.lblAbsolute3.Location = new System.Drawing.Point(11, 23);
            this.lblAbsolute3.Name = "lblAbsolute3";
            this.lblAbsolute3.Size = new System.Drawing.Size(58, 13);
            this.lblAbsolute3.TabIndex = 84;
            this.lblAbsolute3.Text = "Absolute";
            // 
            // lblLocationAbs3
            // 
            this.lblLocationAbs3.Location = new System.Drawing.Point(3, 40);
            this.lblLocationAbs3.Name = "lblLocationAbs3";
            this.lblLocationAbs3.Size = new System.Drawing.Size(58, 13);
            this.lblLocationAbs3.TabIndex = 86;
            this.lblLocationAbs3.Text = "Location";
            this.lblLocationAbs3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblYOffsetScale3
            // 
            this.lblYOffsetScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetScale3.Location = new System.Drawing.Point(125, 165);
            this.lblYOffsetScale3.Name = "lblYOffsetScale3";
            this.lblYOffsetScale3.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetScale3.TabIndex = 75;
            this.lblYOffsetScale3.Tag = "BlkRect";
            // 
            // txtYAbsScale3
            // 
            this.txtYAbsScale3.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsScale3.Location = new System.Drawing.Point(134, 78);
            this.txtYAbsScale3.Name = "txtYAbsScale3";
            this.txtYAbsScale3.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsScale3.TabIndex = 79;
            // 
            // lblZAbsScale3
            // 
            this.lblZAbsScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsScale3.Location = new System.Drawing.Point(184, 83);
            this.lblZAbsScale3.Name = "lblZAbsScale3";
            this.lblZAbsScale3.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsScale3.TabIndex = 77;
            this.lblZAbsScale3.Tag = "BlkRect";
            // 
            // lblYAbsScale3
            // 
            this.lblYAbsScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsScale3.Location = new System.Drawing.Point(125, 83);
            this.lblYAbsScale3.Name = "lblYAbsScale3";
            this.lblYAbsScale3.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsScale3.TabIndex = 75;
            this.lblYAbsScale3.Tag = "BlkRect";
            // 
            // txtXOffsetScale3
            // 
            this.txtXOffsetScale3.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetScale3.Location = new System.Drawing.Point(75, 160);
            this.txtXOffsetScale3.Name = "txtXOffsetScale3";
            this.txtXOffsetScale3.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetScale3.TabIndex = 81;
            // 
            // lblXOffsetScale3
            // 
            this.lblXOffsetScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetScale3.Location = new System.Drawing.Point(66, 165);
            this.lblXOffsetScale3.Name = "lblXOffsetScale3";
            this.lblXOffsetScale3.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetScale3.TabIndex = 73;
            this.lblXOffsetScale3.Tag = "BlkRect";
            // 
            // txtXAbsScale3
            // 
            this.txtXAbsScale3.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsScale3.Location = new System.Drawing.Point(75, 78);
            this.txtXAbsScale3.Name = "txtXAbsScale3";
            this.txtXAbsScale3.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsScale3.TabIndex = 78;
            // 
            // txtZOffsetMove3
            // 
            this.txtZOffsetMove3.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetMove3.Location = new System.Drawing.Point(193, 122);
            this.txtZOffsetMove3.Name = "txtZOffsetMove3";
            this.txtZOffsetMove3.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetMove3.TabIndex = 83;
            // 
            // lblXAbsScale3
            // 
            this.lblXAbsScale3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsScale3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsScale3.Location = new System.Drawing.Point(66, 83);
            this.lblXAbsScale3.Name = "lblXAbsScale3";
            this.lblXAbsScale3.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsScale3.TabIndex = 73;
            this.lblXAbsScale3.Tag = "BlkRect";
            // 
            // txtZAbsMove3
            // 
            this.txtZAbsMove3.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsMove3.Location = new System.Drawing.Point(193, 40);
            this.txtZAbsMove3.Name = "txtZAbsMove3";
            this.txtZAbsMove3.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsMove3.TabIndex = 80;
            // 
            // lblZOffsetMove3
            // 
            this.lblZOffsetMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetMove3.Location = new System.Drawing.Point(184, 127);
            this.lblZOffsetMove3.Name = "lblZOffsetMove3";
            this.lblZOffsetMove3.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetMove3.TabIndex = 77;
            this.lblZOffsetMove3.Tag = "BlkRect";
            // 
            // txtYOffsetMove3
            // 
            this.txtYOffsetMove3.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetMove3.Location = new System.Drawing.Point(134, 122);
            this.txtYOffsetMove3.Name = "txtYOffsetMove3";
            this.txtYOffsetMove3.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetMove3.TabIndex = 82;
            // 
            // lblZAbsMove3
            // 
            this.lblZAbsMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsMove3.Location = new System.Drawing.Point(184, 45);
            this.lblZAbsMove3.Name = "lblZAbsMove3";
            this.lblZAbsMove3.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsMove3.TabIndex = 77;
            this.lblZAbsMove3.Tag = "BlkRect";
            // 
            // txtYAbsMove3
            // 
            this.txtYAbsMove3.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsMove3.Location = new System.Drawing.Point(134, 40);
            this.txtYAbsMove3.Name = "txtYAbsMove3";
            this.txtYAbsMove3.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsMove3.TabIndex = 79;
            // 
            // lblYOffsetMove3
            // 
            this.lblYOffsetMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetMove3.Location = new System.Drawing.Point(125, 127);
            this.lblYOffsetMove3.Name = "lblYOffsetMove3";
            this.lblYOffsetMove3.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetMove3.TabIndex = 75;
            this.lblYOffsetMove3.Tag = "BlkRect";
            // 
            // lblYAbsMove3
            // 
            this.lblYAbsMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsMove3.Location = new System.Drawing.Point(125, 45);
            this.lblYAbsMove3.Name = "lblYAbsMove3";
            this.lblYAbsMove3.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsMove3.TabIndex = 75;
            this.lblYAbsMove3.Tag = "BlkRect";
            // 
            // txtXOffsetMove3
            // 
            this.txtXOffsetMove3.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetMove3.Location = new System.Drawing.Point(75, 122);
            this.txtXOffsetMove3.Name = "txtXOffsetMove3";
            this.txtXOffsetMove3.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetMove3.TabIndex = 81;
            // 
            // lblXOffsetMove3
            // 
            this.lblXOffsetMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetMove3.Location = new System.Drawing.Point(66, 127);
            this.lblXOffsetMove3.Name = "lblXOffsetMove3";
            this.lblXOffsetMove3.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetMove3.TabIndex = 73;
            this.lblXOffsetMove3.Tag = "BlkRect";
            // 
            // txtXAbsMove3
            // 
            this.txtXAbsMove3.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsMove3.Location = new System.Drawing.Point(75, 40);
            this.txtXAbsMove3.Name = "txtXAbsMove3";
            this.txtXAbsMove3.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsMove3.TabIndex = 78;
            // 
            // txtZOffsetRotate3
            // 
            this.txtZOffsetRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtZOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZOffsetRotate3.Location = new System.Drawing.Point(193, 141);
            this.txtZOffsetRotate3.Name = "txtZOffsetRotate3";
            this.txtZOffsetRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtZOffsetRotate3.TabIndex = 83;
            // 
            // lblXAbsMove3
            // 
            this.lblXAbsMove3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsMove3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsMove3.Location = new System.Drawing.Point(66, 45);
            this.lblXAbsMove3.Name = "lblXAbsMove3";
            this.lblXAbsMove3.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsMove3.TabIndex = 73;
            this.lblXAbsMove3.Tag = "BlkRect";
            // 
            // txtZAbsRotate3
            // 
            this.txtZAbsRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtZAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtZAbsRotate3.Location = new System.Drawing.Point(193, 59);
            this.txtZAbsRotate3.Name = "txtZAbsRotate3";
            this.txtZAbsRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtZAbsRotate3.TabIndex = 80;
            // 
            // lblZOffsetRotate3
            // 
            this.lblZOffsetRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZOffsetRotate3.Location = new System.Drawing.Point(184, 146);
            this.lblZOffsetRotate3.Name = "lblZOffsetRotate3";
            this.lblZOffsetRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblZOffsetRotate3.TabIndex = 77;
            this.lblZOffsetRotate3.Tag = "BlkRect";
            // 
            // txtYOffsetRotate3
            // 
            this.txtYOffsetRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtYOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYOffsetRotate3.Location = new System.Drawing.Point(134, 141);
            this.txtYOffsetRotate3.Name = "txtYOffsetRotate3";
            this.txtYOffsetRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtYOffsetRotate3.TabIndex = 82;
            // 
            // lblZAbsRotate3
            // 
            this.lblZAbsRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblZAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZAbsRotate3.Location = new System.Drawing.Point(184, 64);
            this.lblZAbsRotate3.Name = "lblZAbsRotate3";
            this.lblZAbsRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblZAbsRotate3.TabIndex = 77;
            this.lblZAbsRotate3.Tag = "BlkRect";
            // 
            // txtYAbsRotate3
            // 
            this.txtYAbsRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtYAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtYAbsRotate3.Location = new System.Drawing.Point(134, 59);
            this.txtYAbsRotate3.Name = "txtYAbsRotate3";
            this.txtYAbsRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtYAbsRotate3.TabIndex = 79;
            // 
            // lblYOffsetRotate3
            // 
            this.lblYOffsetRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYOffsetRotate3.Location = new System.Drawing.Point(125, 146);
            this.lblYOffsetRotate3.Name = "lblYOffsetRotate3";
            this.lblYOffsetRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblYOffsetRotate3.TabIndex = 75;
            this.lblYOffsetRotate3.Tag = "BlkRect";
            // 
            // lblYAbsRotate3
            // 
            this.lblYAbsRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblYAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblYAbsRotate3.Location = new System.Drawing.Point(125, 64);
            this.lblYAbsRotate3.Name = "lblYAbsRotate3";
            this.lblYAbsRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblYAbsRotate3.TabIndex = 75;
            this.lblYAbsRotate3.Tag = "BlkRect";
            // 
            // txtXOffsetRotate3
            // 
            this.txtXOffsetRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtXOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXOffsetRotate3.Location = new System.Drawing.Point(75, 141);
            this.txtXOffsetRotate3.Name = "txtXOffsetRotate3";
            this.txtXOffsetRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtXOffsetRotate3.TabIndex = 81;
            // 
            // lblXOffsetRotate3
            // 
            this.lblXOffsetRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXOffsetRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXOffsetRotate3.Location = new System.Drawing.Point(66, 146);
            this.lblXOffsetRotate3.Name = "lblXOffsetRotate3";
            this.lblXOffsetRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblXOffsetRotate3.TabIndex = 73;
            this.lblXOffsetRotate3.Tag = "BlkRect";
            // 
            // txtXAbsRotate3
            // 
            this.txtXAbsRotate3.BackColor = System.Drawing.Color.Silver;
            this.txtXAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtXAbsRotate3.Location = new System.Drawing.Point(75, 59);
            this.txtXAbsRotate3.Name = "txtXAbsRotate3";
            this.txtXAbsRotate3.Size = new System.Drawing.Size(51, 20);
            this.txtXAbsRotate3.TabIndex = 78;
            // 
            // lblIndividualObjects3
            // 
            this.lblIndividualObjects3.Location = new System.Drawing.Point(59, 193);
            this.lblIndividualObjects3.Name = "lblIndividualObjects3";
            this.lblIndividualObjects3.Size = new System.Drawing.Size(101, 13);
            this.lblIndividualObjects3.TabIndex = 140;
            this.lblIndividualObjects3.Text = "Individual Objects";
            // 
            // lblXAbsRotate3
            // 
            this.lblXAbsRotate3.BackColor = System.Drawing.Color.DarkGray;
            this.lblXAbsRotate3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXAbsRotate3.Location = new System.Drawing.Point(66, 64);
            this.lblXAbsRotate3.Name = "lblXAbsRotate3";
            this.lblXAbsRotate3.Size = new System.Drawing.Size(10, 10);
            this.lblXAbsRotate3.TabIndex = 73;
            this.lblXAbsRotate3.Tag = "BlkRect";
            // 
            // lblWholeSelection3
            // 
            this.lblWholeSelection3.Location = new System.Drawing.Point(59, 4);
            this.lblWholeSelection3.Name = "lblWholeSelection3";
            this.lblWholeSelection3.Size = new System.Drawing.Size(95, 13);
            this.lblWholeSelection3.TabIndex = 139;
            this.lblWholeSelection3.Text = "Whole Selection";
            // 
            // cbxLocalMove3
            // 
            this.cbxLocalMove3.Location = new System.Drawing.Point(7, 311);
            this.cbxLocalMove3.Name = "cbxLocalMove3";
            this.cbxLocalMove3.Size = new System.Drawing.Size(81, 17);
            this.cbxLocalMove3.TabIndex = 138;
            this.cbxLocalMove3.Text = "Local move";
            this.cbxLocalMove3.UseVisualStyleBackColor = true;
            // 
            // lblObjectName3
            // 
            this.lblObjectName3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblObjectName3.Location = new System.Drawing.Point(124, 312);
            this.lblObjectName3.Name = "lblObjectName3";
            this.lblObjectName3.Size = new System.Drawing.Size(120, 13);
            this.lblObjectName3.TabIndex = 137;
            this.lblObjectName3.Text = "objName";
            // 
            // lblSize3
            // 
            this.lblSize3.Enabled = false;
            this.lblSize3.Location = new System.Drawing.Point(3, 285);
            this.lblSize3.Name = "lblSize3";
            this.lblSize3.Size = new System.Drawing.Size(54, 13);
            this.lblSize3.TabIndex = 136;
            this.lblSize3.Text = "BB Size";
            this.lblSize3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOri3
            // 
            this.lblOri3.Enabled = false;
            this.lblOri3.Location = new System.Drawing.Point(3, 247);
            this.lblOri3.Name = "lblOri3";
            this.lblOri3.Size = new System.Drawing.Size(57, 13);
            this.lblOri3.TabIndex = 135;
            this.lblOri3.Text = "Rotation";
            this.lblOri3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSizeZ3
            // 
            this.txtSizeZ3.BackColor = System.Drawing.Color.Silver;
            this.txtSizeZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeZ3.Enabled = false;
            this.txtSizeZ3.Location = new System.Drawing.Point(193, 285);
            this.txtSizeZ3.Name = "txtSizeZ3";
            this.txtSizeZ3.Size = new System.Drawing.Size(51, 20);
            this.txtSizeZ3.TabIndex = 134;
            // 
            // lblSizeZ3
            // 
            this.lblSizeZ3.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeZ3.Enabled = false;
            this.lblSizeZ3.Location = new System.Drawing.Point(184, 290);
            this.lblSizeZ3.Name = "lblSizeZ3";
            this.lblSizeZ3.Size = new System.Drawing.Size(10, 10);
            this.lblSizeZ3.TabIndex = 133;
            this.lblSizeZ3.Tag = "BlkRect";
            // 
            // txtSizeY3
            // 
            this.txtSizeY3.BackColor = System.Drawing.Color.Silver;
            this.txtSizeY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeY3.Enabled = false;
            this.txtSizeY3.Location = new System.Drawing.Point(134, 285);
            this.txtSizeY3.Name = "txtSizeY3";
            this.txtSizeY3.Size = new System.Drawing.Size(51, 20);
            this.txtSizeY3.TabIndex = 132;
            // 
            // lblSizeY3
            // 
            this.lblSizeY3.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeY3.Enabled = false;
            this.lblSizeY3.Location = new System.Drawing.Point(125, 290);
            this.lblSizeY3.Name = "lblSizeY3";
            this.lblSizeY3.Size = new System.Drawing.Size(10, 10);
            this.lblSizeY3.TabIndex = 131;
            this.lblSizeY3.Tag = "BlkRect";
            // 
            // txtSizeX3
            // 
            this.txtSizeX3.BackColor = System.Drawing.Color.Silver;
            this.txtSizeX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeX3.Enabled = false;
            this.txtSizeX3.Location = new System.Drawing.Point(75, 285);
            this.txtSizeX3.Name = "txtSizeX3";
            this.txtSizeX3.Size = new System.Drawing.Size(51, 20);
            this.txtSizeX3.TabIndex = 130;
            // 
            // lblSizeX3
            // 
            this.lblSizeX3.BackColor = System.Drawing.Color.DarkGray;
            this.lblSizeX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSizeX3.Enabled = false;
            this.lblSizeX3.Location = new System.Drawing.Point(66, 290);
            this.lblSizeX3.Name = "lblSizeX3";
            this.lblSizeX3.Size = new System.Drawing.Size(10, 10);
            this.lblSizeX3.TabIndex = 129;
            this.lblSizeX3.Tag = "BlkRect";
            // 
            // txtOriZ3
            // 
            this.txtOriZ3.BackColor = System.Drawing.Color.Silver;
            this.txtOriZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriZ3.Enabled = false;
            this.txtOriZ3.Location = new System.Drawing.Point(193, 247);
            this.txtOriZ3.Name = "txtOriZ3";
            this.txtOriZ3.Size = new System.Drawing.Size(51, 20);
            this.txtOriZ3.TabIndex = 128;
            // 
            // lblOriZ3
            // 
            this.lblOriZ3.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriZ3.Enabled = false;
            this.lblOriZ3.Location = new System.Drawing.Point(184, 252);
            this.lblOriZ3.Name = "lblOriZ3";
            this.lblOriZ3.Size = new System.Drawing.Size(10, 10);
            this.lblOriZ3.TabIndex = 127;
            this.lblOriZ3.Tag = "BlkRect";
            // 
            // txtOriY3
            // 
            this.txtOriY3.BackColor = System.Drawing.Color.Silver;
            this.txtOriY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriY3.Enabled = false;
            this.txtOriY3.Location = new System.Drawing.Point(134, 247);
            this.txtOriY3.Name = "txtOriY3";
            this.txtOriY3.Size = new System.Drawing.Size(51, 20);
            this.txtOriY3.TabIndex = 126;
            // 
            // lblOriY3
            // 
            this.lblOriY3.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriY3.Enabled = false;
            this.lblOriY3.Location = new System.Drawing.Point(125, 252);
            this.lblOriY3.Name = "lblOriY3";
            this.lblOriY3.Size = new System.Drawing.Size(10, 10);
            this.lblOriY3.TabIndex = 125;
            this.lblOriY3.Tag = "BlkRect";
            // 
            // txtOriX3
            // 
            this.txtOriX3.BackColor = System.Drawing.Color.Silver;
            this.txtOriX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOriX3.Enabled = false;
            this.txtOriX3.Location = new System.Drawing.Point(75, 247);
            this.txtOriX3.Name = "txtOriX3";
            this.txtOriX3.Size = new System.Drawing.Size(51, 20);
            this.txtOriX3.TabIndex = 124;
            // 
            // lblOriX3
            // 
            this.lblOriX3.BackColor = System.Drawing.Color.DarkGray;
            this.lblOriX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOriX3.Enabled = false;
            this.lblOriX3.Location = new System.Drawing.Point(66, 252);
            this.lblOriX3.Name = "lblOriX3";
            this.lblOriX3.Size = new System.Drawing.Size(10, 10);
            this.lblOriX3.TabIndex = 123;
            this.lblOriX3.Tag = "BlkRect";
            // 
            // lblScale3
            // 
            this.lblScale3.Enabled = false;
            this.lblScale3.Location = new System.Drawing.Point(3, 266);
            this.lblScale3.Name = "lblScale3";
            this.lblScale3.Size = new System.Drawing.Size(44, 13);
            this.lblScale3.TabIndex = 122;
            this.lblScale3.Text = "Scale";
            this.lblScale3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPos3
            // 
            this.lblPos3.Enabled = false;
            this.lblPos3.Location = new System.Drawing.Point(3, 228);
            this.lblPos3.Name = "lblPos3";
            this.lblPos3.Size = new System.Drawing.Size(58, 13);
            this.lblPos3.TabIndex = 121;
            this.lblPos3.Text = "Location";
            this.lblPos3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtScaleZ3
            // 
            this.txtScaleZ3.BackColor = System.Drawing.Color.Silver;
            this.txtScaleZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleZ3.Enabled = false;
            this.txtScaleZ3.Location = new System.Drawing.Point(193, 266);
            this.txtScaleZ3.Name = "txtScaleZ3";
            this.txtScaleZ3.Size = new System.Drawing.Size(51, 20);
            this.txtScaleZ3.TabIndex = 120;
            // 
            // lblScaleZ3
            // 
            this.lblScaleZ3.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleZ3.Enabled = false;
            this.lblScaleZ3.Location = new System.Drawing.Point(184, 271);
            this.lblScaleZ3.Name = "lblScaleZ3";
            this.lblScaleZ3.Size = new System.Drawing.Size(10, 10);
            this.lblScaleZ3.TabIndex = 119;
            this.lblScaleZ3.Tag = "BlkRect";
            // 
            // txtScaleY3
            // 
            this.txtScaleY3.BackColor = System.Drawing.Color.Silver;
            this.txtScaleY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleY3.Enabled = false;
            this.txtScaleY3.Location = new System.Drawing.Point(134, 266);
            this.txtScaleY3.Name = "txtScaleY3";
            this.txtScaleY3.Size = new System.Drawing.Size(51, 20);
            this.txtScaleY3.TabIndex = 118;
            // 
            // lblScaleY3
            // 
            this.lblScaleY3.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleY3.Enabled = false;
            this.lblScaleY3.Location = new System.Drawing.Point(125, 271);
            this.lblScaleY3.Name = "lblScaleY3";
            this.lblScaleY3.Size = new System.Drawing.Size(10, 10);
            this.lblScaleY3.TabIndex = 117;
            this.lblScaleY3.Tag = "BlkRect";
            // 
            // txtScaleX3
            // 
            this.txtScaleX3.BackColor = System.Drawing.Color.Silver;
            this.txtScaleX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtScaleX3.Enabled = false;
            this.txtScaleX3.Location = new System.Drawing.Point(75, 266);
            this.txtScaleX3.Name = "txtScaleX3";
            this.txtScaleX3.Size = new System.Drawing.Size(51, 20);
            this.txtScaleX3.TabIndex = 116;
            // 
            // lblScaleX3
            // 
            this.lblScaleX3.BackColor = System.Drawing.Color.DarkGray;
            this.lblScaleX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblScaleX3.Enabled = false;
            this.lblScaleX3.Location = new System.Drawing.Point(66, 271);
            this.lblScaleX3.Name = "lblScaleX3";
            this.lblScaleX3.Size = new System.Drawing.Size(10, 10);
            this.lblScaleX3.TabIndex = 115;
            this.lblScaleX3.Tag = "BlkRect";
            // 
            // txtPosZ3
            // 
            this.txtPosZ3.BackColor = System.Drawing.Color.Silver;
            this.txtPosZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosZ3.Enabled = false;
            this.txtPosZ3.Location = new System.Drawing.Point(193, 228);
            this.txtPosZ3.Name = "txtPosZ3";
            this.txtPosZ3.Size = new System.Drawing.Size(51, 20);
            this.txtPosZ3.TabIndex = 114;
            // 
            // lblPosZ3
            // 
            this.lblPosZ3.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosZ3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosZ3.Enabled = false;
            this.lblPosZ3.Location = new System.Drawing.Point(184, 233);
            this.lblPosZ3.Name = "lblPosZ3";
            this.lblPosZ3.Size = new System.Drawing.Size(10, 10);
            this.lblPosZ3.TabIndex = 113;
            this.lblPosZ3.Tag = "BlkRect";
            // 
            // txtPosY3
            // 
            this.txtPosY3.BackColor = System.Drawing.Color.Silver;
            this.txtPosY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosY3.Enabled = false;
            this.txtPosY3.Location = new System.Drawing.Point(134, 228);
            this.txtPosY3.Name = "txtPosY3";
            this.txtPosY3.Size = new System.Drawing.Size(51, 20);
            this.txtPosY3.TabIndex = 112;
            // 
            // lblPosY3
            // 
            this.lblPosY3.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosY3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosY3.Enabled = false;
            this.lblPosY3.Location = new System.Drawing.Point(125, 233);
            this.lblPosY3.Name = "lblPosY3";
            this.lblPosY3.Size = new System.Drawing.Size(10, 10);
            this.lblPosY3.TabIndex = 111;
            this.lblPosY3.Tag = "BlkRect";
            // 
            // txtPosX3
            // 
            this.txtPosX3.BackColor = System.Drawing.Color.Silver;
            this.txtPosX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPosX3.Enabled = false;
            this.txtPosX3.Location = new System.Drawing.Point(75, 228);
            this.txtPosX3.Name = "txtPosX3";
            this.txtPosX3.Size = new System.Drawing.Size(51, 20);
            this.txtPosX3.TabIndex = 110;
            // 
            // lblPosX3
            // 
            this.lblPosX3.BackColor = System.Drawing.Color.DarkGray;
            this.lblPosX3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPosX3.Enabled = false;
            this.lblPosX3.Location = new System.Drawing.Point(66, 233);
            this.lblPosX3.Name = "lblPosX3";
            this.lblPosX3.Size = new System.Drawing.Size(10, 10);
            this.lblPosX3.TabIndex = 109;
            this.lblPosX3.Tag = "BlkRect";
            // 
            // ManipulationInputControl
            // 
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.groupBoxObjectOffsetPoseScale);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.gbxMain);
            this.Name = "ManipulationInputControl";
            this.Size = new System.Drawing.Size(757, 773);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBoxObjectOffsetPoseScale.ResumeLayout(false);
            this.groupBoxObjectOffsetPoseScale.PerformLayout();
            this.panelOffsetScale.ResumeLayout(false);
            this.panelOffsetScale.PerformLayout();
            this.panelScale.ResumeLayout(false);
            this.panelScale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudObjectPoseOffsetObjectScaleZ)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
