namespace LanlaNor.AnimationDesign
{
    partial class XFileBoneControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XFileBoneControl));
            this.panelMain = new System.Windows.Forms.Panel();
            this.cbxRedoListBone = new System.Windows.Forms.CheckBox();
            this.cbxUndoListBone = new System.Windows.Forms.CheckBox();
            this.btnUnhideSkin = new System.Windows.Forms.Button();
            this.btnHideSkin = new System.Windows.Forms.Button();
            this.cbxRemoveCharacterMeshModifyBonePage = new System.Windows.Forms.CheckBox();
            this.cbxSaveMeshBonePage = new System.Windows.Forms.CheckBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnRefineBone = new System.Windows.Forms.Button();
            this.btnBoneBranchCopy = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnAddFrameChild = new System.Windows.Forms.Button();
            this.btnAddParentFrame = new System.Windows.Forms.Button();
            this.txtNewBoneName = new System.Windows.Forms.TextBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.cbxShowOnparentPivotBones = new System.Windows.Forms.CheckBox();
            this.btnDeleteBoneFromList = new System.Windows.Forms.Button();
            this.btnDeleteFrame = new System.Windows.Forms.Button();
            this.cbxShowDeleableBone = new System.Windows.Forms.CheckBox();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.btnBoneRepositionReset = new System.Windows.Forms.Button();
            this.btnBoneRepositionResetSelectedBone = new System.Windows.Forms.Button();
            this.gbxBone = new System.Windows.Forms.GroupBox();
            this.cbxScaleBoneAffectChildBones = new System.Windows.Forms.CheckBox();
            this.lblBoneLength = new System.Windows.Forms.Label();
            this.nudBoneScaleLength = new System.Windows.Forms.NumericUpDown();
            this.lblBoneSize = new System.Windows.Forms.Label();
            this.nudBoneScale = new System.Windows.Forms.NumericUpDown();
            this.cbxUndoBonePositioning = new System.Windows.Forms.CheckBox();
            this.cbxRedoBonePositioning = new System.Windows.Forms.CheckBox();
            this.rdbBoneRepositionInitialMode = new System.Windows.Forms.RadioButton();
            this.rdbBoneRepositionModifiedMode = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.rdbWorldSpaceGismoModifyBone = new System.Windows.Forms.RadioButton();
            this.rdbFrameSpaceGismoModifyBone = new System.Windows.Forms.RadioButton();
            this.cbxVirtualBoneLocked = new System.Windows.Forms.CheckBox();
            this.cbxAffectStaticMeshes = new System.Windows.Forms.CheckBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.cbxBonePositioningRotateAffectchild = new System.Windows.Forms.CheckBox();
            this.cbxPositionBoneRotate = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.cbxSetBoneTrainConnection = new System.Windows.Forms.CheckBox();
            this.cbxBoneRelink = new System.Windows.Forms.CheckBox();
            this.cbxReroot = new System.Windows.Forms.CheckBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.cbxBonePositioningMoveAffectchild = new System.Windows.Forms.CheckBox();
            this.cbxMaitainBoneTrainConnection = new System.Windows.Forms.CheckBox();
            this.cbxPositionBoneMove = new System.Windows.Forms.CheckBox();
            this.imageListTwoshotsG2 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.gbxBone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScaleLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScale)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.cbxRedoListBone);
            this.panelMain.Controls.Add(this.cbxUndoListBone);
            this.panelMain.Controls.Add(this.btnUnhideSkin);
            this.panelMain.Controls.Add(this.btnHideSkin);
            this.panelMain.Controls.Add(this.cbxRemoveCharacterMeshModifyBonePage);
            this.panelMain.Controls.Add(this.cbxSaveMeshBonePage);
            this.panelMain.Controls.Add(this.groupBox10);
            this.panelMain.Controls.Add(this.cbxUndoBonePositioning);
            this.panelMain.Controls.Add(this.cbxRedoBonePositioning);
            this.panelMain.Controls.Add(this.rdbBoneRepositionInitialMode);
            this.panelMain.Controls.Add(this.rdbBoneRepositionModifiedMode);
            this.panelMain.Controls.Add(this.groupBox6);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(210, 672);
            this.panelMain.TabIndex = 78;
            // 
            // cbxRedoListBone
            // 
            this.cbxRedoListBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoListBone.AutoCheck = false;
            this.cbxRedoListBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoListBone.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoListBone.Image")));
            this.cbxRedoListBone.Location = new System.Drawing.Point(64, 8);
            this.cbxRedoListBone.Name = "cbxRedoListBone";
            this.cbxRedoListBone.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoListBone.TabIndex = 118;
            this.cbxRedoListBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoListBone, "Redo");
            this.cbxRedoListBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndoListBone
            // 
            this.cbxUndoListBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoListBone.AutoCheck = false;
            this.cbxUndoListBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoListBone.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoListBone.Image")));
            this.cbxUndoListBone.Location = new System.Drawing.Point(30, 8);
            this.cbxUndoListBone.Name = "cbxUndoListBone";
            this.cbxUndoListBone.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoListBone.TabIndex = 117;
            this.cbxUndoListBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoListBone, "Undo");
            this.cbxUndoListBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // btnUnhideSkin
            // 
            this.btnUnhideSkin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUnhideSkin.Location = new System.Drawing.Point(113, 9);
            this.btnUnhideSkin.Name = "btnUnhideSkin";
            this.btnUnhideSkin.Size = new System.Drawing.Size(28, 23);
            this.btnUnhideSkin.TabIndex = 116;
            this.btnUnhideSkin.Text = "Unhide Skin";
            this.toolTip1.SetToolTip(this.btnUnhideSkin, "Unhide skin");
            this.btnUnhideSkin.Visible = false;
            // 
            // btnHideSkin
            // 
            this.btnHideSkin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHideSkin.Location = new System.Drawing.Point(83, 9);
            this.btnHideSkin.Name = "btnHideSkin";
            this.btnHideSkin.Size = new System.Drawing.Size(28, 23);
            this.btnHideSkin.TabIndex = 115;
            this.btnHideSkin.Text = "Hide Skin";
            this.toolTip1.SetToolTip(this.btnHideSkin, "Hide skin");
            this.btnHideSkin.Visible = false;
            // 
            // cbxRemoveCharacterMeshModifyBonePage
            // 
            this.cbxRemoveCharacterMeshModifyBonePage.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemoveCharacterMeshModifyBonePage.AutoCheck = false;
            this.cbxRemoveCharacterMeshModifyBonePage.Image = ((System.Drawing.Image)(resources.GetObject("cbxRemoveCharacterMeshModifyBonePage.Image")));
            this.cbxRemoveCharacterMeshModifyBonePage.Location = new System.Drawing.Point(152, 8);
            this.cbxRemoveCharacterMeshModifyBonePage.Name = "cbxRemoveCharacterMeshModifyBonePage";
            this.cbxRemoveCharacterMeshModifyBonePage.Size = new System.Drawing.Size(24, 24);
            this.cbxRemoveCharacterMeshModifyBonePage.TabIndex = 112;
            this.cbxRemoveCharacterMeshModifyBonePage.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRemoveCharacterMeshModifyBonePage, "Remove object from scene");
            // 
            // cbxSaveMeshBonePage
            // 
            this.cbxSaveMeshBonePage.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSaveMeshBonePage.AutoCheck = false;
            this.cbxSaveMeshBonePage.Image = ((System.Drawing.Image)(resources.GetObject("cbxSaveMeshBonePage.Image")));
            this.cbxSaveMeshBonePage.Location = new System.Drawing.Point(180, 8);
            this.cbxSaveMeshBonePage.Name = "cbxSaveMeshBonePage";
            this.cbxSaveMeshBonePage.Size = new System.Drawing.Size(24, 24);
            this.cbxSaveMeshBonePage.TabIndex = 111;
            this.cbxSaveMeshBonePage.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSaveMeshBonePage, "Save selected object");
            this.cbxSaveMeshBonePage.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.groupBox2);
            this.groupBox10.Controls.Add(this.groupBox13);
            this.groupBox10.Controls.Add(this.groupBox21);
            this.groupBox10.Controls.Add(this.gbxBone);
            this.groupBox10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox10.Location = new System.Drawing.Point(1, 301);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(208, 331);
            this.groupBox10.TabIndex = 109;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Miscellaneous  Operations";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnRefineBone);
            this.groupBox2.Controls.Add(this.btnBoneBranchCopy);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.btnAddFrameChild);
            this.groupBox2.Controls.Add(this.btnAddParentFrame);
            this.groupBox2.Controls.Add(this.txtNewBoneName);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(4, 199);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 83);
            this.groupBox2.TabIndex = 94;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Add";
            // 
            // btnRefineBone
            // 
            this.btnRefineBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefineBone.Location = new System.Drawing.Point(5, 35);
            this.btnRefineBone.Name = "btnRefineBone";
            this.btnRefineBone.Size = new System.Drawing.Size(91, 20);
            this.btnRefineBone.TabIndex = 104;
            this.btnRefineBone.Text = "Break";
            // 
            // btnBoneBranchCopy
            // 
            this.btnBoneBranchCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBoneBranchCopy.Location = new System.Drawing.Point(5, 15);
            this.btnBoneBranchCopy.Name = "btnBoneBranchCopy";
            this.btnBoneBranchCopy.Size = new System.Drawing.Size(91, 20);
            this.btnBoneBranchCopy.TabIndex = 103;
            this.btnBoneBranchCopy.Text = "Copy Branch";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(4, 60);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(87, 16);
            this.label7.TabIndex = 101;
            this.label7.Text = "New bone name";
            // 
            // btnAddFrameChild
            // 
            this.btnAddFrameChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddFrameChild.Location = new System.Drawing.Point(98, 35);
            this.btnAddFrameChild.Name = "btnAddFrameChild";
            this.btnAddFrameChild.Size = new System.Drawing.Size(98, 20);
            this.btnAddFrameChild.TabIndex = 102;
            this.btnAddFrameChild.Text = "Add Child Bone";
            // 
            // btnAddParentFrame
            // 
            this.btnAddParentFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddParentFrame.Location = new System.Drawing.Point(98, 15);
            this.btnAddParentFrame.Name = "btnAddParentFrame";
            this.btnAddParentFrame.Size = new System.Drawing.Size(98, 20);
            this.btnAddParentFrame.TabIndex = 99;
            this.btnAddParentFrame.Text = "Add Parent Bone";
            // 
            // txtNewBoneName
            // 
            this.txtNewBoneName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNewBoneName.Location = new System.Drawing.Point(91, 57);
            this.txtNewBoneName.Name = "txtNewBoneName";
            this.txtNewBoneName.Size = new System.Drawing.Size(105, 20);
            this.txtNewBoneName.TabIndex = 100;
            this.txtNewBoneName.Text = "";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.cbxShowOnparentPivotBones);
            this.groupBox13.Controls.Add(this.btnDeleteBoneFromList);
            this.groupBox13.Controls.Add(this.btnDeleteFrame);
            this.groupBox13.Controls.Add(this.cbxShowDeleableBone);
            this.groupBox13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox13.Location = new System.Drawing.Point(4, 92);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(200, 105);
            this.groupBox13.TabIndex = 95;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Delete";
            // 
            // cbxShowOnparentPivotBones
            // 
            this.cbxShowOnparentPivotBones.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShowOnparentPivotBones.AutoCheck = false;
            this.cbxShowOnparentPivotBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShowOnparentPivotBones.Location = new System.Drawing.Point(28, 16);
            this.cbxShowOnparentPivotBones.Name = "cbxShowOnparentPivotBones";
            this.cbxShowOnparentPivotBones.Size = new System.Drawing.Size(158, 20);
            this.cbxShowOnparentPivotBones.TabIndex = 106;
            this.cbxShowOnparentPivotBones.Text = "Show On Parent Pivot Bones";
            this.cbxShowOnparentPivotBones.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDeleteBoneFromList
            // 
            this.btnDeleteBoneFromList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteBoneFromList.Location = new System.Drawing.Point(27, 79);
            this.btnDeleteBoneFromList.Name = "btnDeleteBoneFromList";
            this.btnDeleteBoneFromList.Size = new System.Drawing.Size(158, 20);
            this.btnDeleteBoneFromList.TabIndex = 105;
            this.btnDeleteBoneFromList.Text = "Delete Bones";
            // 
            // btnDeleteFrame
            // 
            this.btnDeleteFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteFrame.Location = new System.Drawing.Point(27, 60);
            this.btnDeleteFrame.Name = "btnDeleteFrame";
            this.btnDeleteFrame.Size = new System.Drawing.Size(158, 20);
            this.btnDeleteFrame.TabIndex = 98;
            this.btnDeleteFrame.Text = "Delete Selected Bone";
            // 
            // cbxShowDeleableBone
            // 
            this.cbxShowDeleableBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShowDeleableBone.AutoCheck = false;
            this.cbxShowDeleableBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShowDeleableBone.Location = new System.Drawing.Point(27, 41);
            this.cbxShowDeleableBone.Name = "cbxShowDeleableBone";
            this.cbxShowDeleableBone.Size = new System.Drawing.Size(158, 20);
            this.cbxShowDeleableBone.TabIndex = 104;
            this.cbxShowDeleableBone.Text = "Highlight Deleteable Bones";
            this.cbxShowDeleableBone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.btnBoneRepositionReset);
            this.groupBox21.Controls.Add(this.btnBoneRepositionResetSelectedBone);
            this.groupBox21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox21.Location = new System.Drawing.Point(4, 285);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(200, 41);
            this.groupBox21.TabIndex = 96;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Reset";
            // 
            // btnBoneRepositionReset
            // 
            this.btnBoneRepositionReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBoneRepositionReset.Location = new System.Drawing.Point(14, 16);
            this.btnBoneRepositionReset.Name = "btnBoneRepositionReset";
            this.btnBoneRepositionReset.Size = new System.Drawing.Size(66, 20);
            this.btnBoneRepositionReset.TabIndex = 92;
            this.btnBoneRepositionReset.Text = "Reset All";
            // 
            // btnBoneRepositionResetSelectedBone
            // 
            this.btnBoneRepositionResetSelectedBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBoneRepositionResetSelectedBone.Location = new System.Drawing.Point(91, 16);
            this.btnBoneRepositionResetSelectedBone.Name = "btnBoneRepositionResetSelectedBone";
            this.btnBoneRepositionResetSelectedBone.Size = new System.Drawing.Size(96, 20);
            this.btnBoneRepositionResetSelectedBone.TabIndex = 103;
            this.btnBoneRepositionResetSelectedBone.Text = "Reset Selected";
            // 
            // gbxBone
            // 
            this.gbxBone.Controls.Add(this.cbxScaleBoneAffectChildBones);
            this.gbxBone.Controls.Add(this.lblBoneLength);
            this.gbxBone.Controls.Add(this.nudBoneScaleLength);
            this.gbxBone.Controls.Add(this.lblBoneSize);
            this.gbxBone.Controls.Add(this.nudBoneScale);
            this.gbxBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxBone.Location = new System.Drawing.Point(4, 15);
            this.gbxBone.Name = "gbxBone";
            this.gbxBone.Size = new System.Drawing.Size(200, 73);
            this.gbxBone.TabIndex = 97;
            this.gbxBone.TabStop = false;
            this.gbxBone.Text = "Scale selected bone";
            // 
            // cbxScaleBoneAffectChildBones
            // 
            this.cbxScaleBoneAffectChildBones.Checked = true;
            this.cbxScaleBoneAffectChildBones.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxScaleBoneAffectChildBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxScaleBoneAffectChildBones.Location = new System.Drawing.Point(44, 46);
            this.cbxScaleBoneAffectChildBones.Name = "cbxScaleBoneAffectChildBones";
            this.cbxScaleBoneAffectChildBones.Size = new System.Drawing.Size(112, 24);
            this.cbxScaleBoneAffectChildBones.TabIndex = 95;
            this.cbxScaleBoneAffectChildBones.Text = "affect child bones";
            // 
            // lblBoneLength
            // 
            this.lblBoneLength.Image = ((System.Drawing.Image)(resources.GetObject("lblBoneLength.Image")));
            this.lblBoneLength.Location = new System.Drawing.Point(102, 21);
            this.lblBoneLength.Name = "lblBoneLength";
            this.lblBoneLength.Size = new System.Drawing.Size(24, 24);
            this.lblBoneLength.TabIndex = 52;
            // 
            // nudBoneScaleLength
            // 
            this.nudBoneScaleLength.DecimalPlaces = 3;
            this.nudBoneScaleLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudBoneScaleLength.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudBoneScaleLength.Location = new System.Drawing.Point(127, 21);
            this.nudBoneScaleLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudBoneScaleLength.Name = "nudBoneScaleLength";
            this.nudBoneScaleLength.Size = new System.Drawing.Size(56, 20);
            this.nudBoneScaleLength.TabIndex = 51;
            this.nudBoneScaleLength.TabStop = false;
            this.nudBoneScaleLength.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            // 
            // lblBoneSize
            // 
            this.lblBoneSize.Image = ((System.Drawing.Image)(resources.GetObject("lblBoneSize.Image")));
            this.lblBoneSize.Location = new System.Drawing.Point(12, 21);
            this.lblBoneSize.Name = "lblBoneSize";
            this.lblBoneSize.Size = new System.Drawing.Size(24, 24);
            this.lblBoneSize.TabIndex = 50;
            // 
            // nudBoneScale
            // 
            this.nudBoneScale.DecimalPlaces = 3;
            this.nudBoneScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudBoneScale.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudBoneScale.Location = new System.Drawing.Point(36, 21);
            this.nudBoneScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudBoneScale.Name = "nudBoneScale";
            this.nudBoneScale.Size = new System.Drawing.Size(56, 20);
            this.nudBoneScale.TabIndex = 48;
            this.nudBoneScale.TabStop = false;
            this.nudBoneScale.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            // 
            // cbxUndoBonePositioning
            // 
            this.cbxUndoBonePositioning.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoBonePositioning.AutoCheck = false;
            this.cbxUndoBonePositioning.Enabled = false;
            this.cbxUndoBonePositioning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoBonePositioning.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoBonePositioning.Image")));
            this.cbxUndoBonePositioning.Location = new System.Drawing.Point(7, 8);
            this.cbxUndoBonePositioning.Name = "cbxUndoBonePositioning";
            this.cbxUndoBonePositioning.Size = new System.Drawing.Size(24, 24);
            this.cbxUndoBonePositioning.TabIndex = 107;
            this.cbxUndoBonePositioning.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoBonePositioning, "Undo");
            // 
            // cbxRedoBonePositioning
            // 
            this.cbxRedoBonePositioning.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoBonePositioning.AutoCheck = false;
            this.cbxRedoBonePositioning.Enabled = false;
            this.cbxRedoBonePositioning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoBonePositioning.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoBonePositioning.Image")));
            this.cbxRedoBonePositioning.Location = new System.Drawing.Point(41, 8);
            this.cbxRedoBonePositioning.Name = "cbxRedoBonePositioning";
            this.cbxRedoBonePositioning.Size = new System.Drawing.Size(24, 24);
            this.cbxRedoBonePositioning.TabIndex = 108;
            this.cbxRedoBonePositioning.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoBonePositioning, "Redo");
            // 
            // rdbBoneRepositionInitialMode
            // 
            this.rdbBoneRepositionInitialMode.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBoneRepositionInitialMode.ForeColor = System.Drawing.Color.DimGray;
            this.rdbBoneRepositionInitialMode.Location = new System.Drawing.Point(121, 640);
            this.rdbBoneRepositionInitialMode.Name = "rdbBoneRepositionInitialMode";
            this.rdbBoneRepositionInitialMode.Size = new System.Drawing.Size(88, 24);
            this.rdbBoneRepositionInitialMode.TabIndex = 114;
            this.rdbBoneRepositionInitialMode.Text = "Initial Mode";
            this.rdbBoneRepositionInitialMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbBoneRepositionInitialMode.Visible = false;
            // 
            // rdbBoneRepositionModifiedMode
            // 
            this.rdbBoneRepositionModifiedMode.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBoneRepositionModifiedMode.Checked = true;
            this.rdbBoneRepositionModifiedMode.Location = new System.Drawing.Point(17, 640);
            this.rdbBoneRepositionModifiedMode.Name = "rdbBoneRepositionModifiedMode";
            this.rdbBoneRepositionModifiedMode.Size = new System.Drawing.Size(96, 24);
            this.rdbBoneRepositionModifiedMode.TabIndex = 113;
            this.rdbBoneRepositionModifiedMode.TabStop = true;
            this.rdbBoneRepositionModifiedMode.Text = "Modified Mode";
            this.rdbBoneRepositionModifiedMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbBoneRepositionModifiedMode.Visible = false;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.groupBox23);
            this.groupBox6.Controls.Add(this.cbxVirtualBoneLocked);
            this.groupBox6.Controls.Add(this.cbxAffectStaticMeshes);
            this.groupBox6.Controls.Add(this.groupBox8);
            this.groupBox6.Controls.Add(this.groupBox9);
            this.groupBox6.Controls.Add(this.groupBox11);
            this.groupBox6.Location = new System.Drawing.Point(1, 45);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(208, 244);
            this.groupBox6.TabIndex = 110;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Common operations";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.rdbWorldSpaceGismoModifyBone);
            this.groupBox23.Controls.Add(this.rdbFrameSpaceGismoModifyBone);
            this.groupBox23.Location = new System.Drawing.Point(4, 205);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(200, 33);
            this.groupBox23.TabIndex = 99;
            this.groupBox23.TabStop = false;
            // 
            // rdbWorldSpaceGismoModifyBone
            // 
            this.rdbWorldSpaceGismoModifyBone.Image = ((System.Drawing.Image)(resources.GetObject("rdbWorldSpaceGismoModifyBone.Image")));
            this.rdbWorldSpaceGismoModifyBone.Location = new System.Drawing.Point(120, 7);
            this.rdbWorldSpaceGismoModifyBone.Name = "rdbWorldSpaceGismoModifyBone";
            this.rdbWorldSpaceGismoModifyBone.Size = new System.Drawing.Size(34, 24);
            this.rdbWorldSpaceGismoModifyBone.TabIndex = 91;
            this.toolTip1.SetToolTip(this.rdbWorldSpaceGismoModifyBone, "manipulator in world space");
            // 
            // rdbFrameSpaceGismoModifyBone
            // 
            this.rdbFrameSpaceGismoModifyBone.Checked = true;
            this.rdbFrameSpaceGismoModifyBone.Image = ((System.Drawing.Image)(resources.GetObject("rdbFrameSpaceGismoModifyBone.Image")));
            this.rdbFrameSpaceGismoModifyBone.Location = new System.Drawing.Point(40, 7);
            this.rdbFrameSpaceGismoModifyBone.Name = "rdbFrameSpaceGismoModifyBone";
            this.rdbFrameSpaceGismoModifyBone.Size = new System.Drawing.Size(34, 24);
            this.rdbFrameSpaceGismoModifyBone.TabIndex = 90;
            this.rdbFrameSpaceGismoModifyBone.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbFrameSpaceGismoModifyBone, "manipulator in bone space");
            // 
            // cbxVirtualBoneLocked
            // 
            this.cbxVirtualBoneLocked.Checked = true;
            this.cbxVirtualBoneLocked.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxVirtualBoneLocked.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxVirtualBoneLocked.Location = new System.Drawing.Point(111, 19);
            this.cbxVirtualBoneLocked.Name = "cbxVirtualBoneLocked";
            this.cbxVirtualBoneLocked.Size = new System.Drawing.Size(85, 30);
            this.cbxVirtualBoneLocked.TabIndex = 98;
            this.cbxVirtualBoneLocked.Text = "virtual bone locked";
            // 
            // cbxAffectStaticMeshes
            // 
            this.cbxAffectStaticMeshes.Checked = true;
            this.cbxAffectStaticMeshes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAffectStaticMeshes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAffectStaticMeshes.Location = new System.Drawing.Point(18, 19);
            this.cbxAffectStaticMeshes.Name = "cbxAffectStaticMeshes";
            this.cbxAffectStaticMeshes.Size = new System.Drawing.Size(82, 24);
            this.cbxAffectStaticMeshes.TabIndex = 97;
            this.cbxAffectStaticMeshes.Text = "affect meshes";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.cbxBonePositioningRotateAffectchild);
            this.groupBox8.Controls.Add(this.cbxPositionBoneRotate);
            this.groupBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox8.Location = new System.Drawing.Point(4, 47);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(200, 48);
            this.groupBox8.TabIndex = 93;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Rotate  bone";
            // 
            // cbxBonePositioningRotateAffectchild
            // 
            this.cbxBonePositioningRotateAffectchild.Checked = true;
            this.cbxBonePositioningRotateAffectchild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxBonePositioningRotateAffectchild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBonePositioningRotateAffectchild.Location = new System.Drawing.Point(40, 16);
            this.cbxBonePositioningRotateAffectchild.Name = "cbxBonePositioningRotateAffectchild";
            this.cbxBonePositioningRotateAffectchild.Size = new System.Drawing.Size(112, 24);
            this.cbxBonePositioningRotateAffectchild.TabIndex = 93;
            this.cbxBonePositioningRotateAffectchild.Text = "affect child bones";
            // 
            // cbxPositionBoneRotate
            // 
            this.cbxPositionBoneRotate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPositionBoneRotate.AutoCheck = false;
            this.cbxPositionBoneRotate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPositionBoneRotate.ImageIndex = 1;
            this.cbxPositionBoneRotate.ImageList = this.imageListTwoshotsG2;
            this.cbxPositionBoneRotate.Location = new System.Drawing.Point(8, 16);
            this.cbxPositionBoneRotate.Name = "cbxPositionBoneRotate";
            this.cbxPositionBoneRotate.Size = new System.Drawing.Size(24, 24);
            this.cbxPositionBoneRotate.TabIndex = 90;
            this.cbxPositionBoneRotate.TabStop = false;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.cbxSetBoneTrainConnection);
            this.groupBox9.Controls.Add(this.cbxBoneRelink);
            this.groupBox9.Controls.Add(this.cbxReroot);
            this.groupBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox9.Location = new System.Drawing.Point(4, 158);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(200, 48);
            this.groupBox9.TabIndex = 94;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Other operations";
            // 
            // cbxSetBoneTrainConnection
            // 
            this.cbxSetBoneTrainConnection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSetBoneTrainConnection.AutoCheck = false;
            this.cbxSetBoneTrainConnection.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxSetBoneTrainConnection.ImageIndex = 14;
            this.cbxSetBoneTrainConnection.ImageList = this.imageListTwoshotsG2;
            this.cbxSetBoneTrainConnection.Location = new System.Drawing.Point(32, 16);
            this.cbxSetBoneTrainConnection.Name = "cbxSetBoneTrainConnection";
            this.cbxSetBoneTrainConnection.Size = new System.Drawing.Size(24, 24);
            this.cbxSetBoneTrainConnection.TabIndex = 92;
            this.cbxSetBoneTrainConnection.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSetBoneTrainConnection, "Set  bone  head and tail  connection");
            // 
            // cbxBoneRelink
            // 
            this.cbxBoneRelink.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBoneRelink.AutoCheck = false;
            this.cbxBoneRelink.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBoneRelink.ImageIndex = 20;
            this.cbxBoneRelink.ImageList = this.imageListTwoshotsG2;
            this.cbxBoneRelink.Location = new System.Drawing.Point(88, 16);
            this.cbxBoneRelink.Name = "cbxBoneRelink";
            this.cbxBoneRelink.Size = new System.Drawing.Size(24, 24);
            this.cbxBoneRelink.TabIndex = 99;
            this.cbxBoneRelink.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBoneRelink, "Change bone\'s parent");
            // 
            // cbxReroot
            // 
            this.cbxReroot.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxReroot.AutoCheck = false;
            this.cbxReroot.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxReroot.ImageIndex = 10;
            this.cbxReroot.ImageList = this.imageListTwoshotsG2;
            this.cbxReroot.Location = new System.Drawing.Point(144, 16);
            this.cbxReroot.Name = "cbxReroot";
            this.cbxReroot.Size = new System.Drawing.Size(24, 24);
            this.cbxReroot.TabIndex = 100;
            this.cbxReroot.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxReroot, "Set new root bone");
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.cbxBonePositioningMoveAffectchild);
            this.groupBox11.Controls.Add(this.cbxMaitainBoneTrainConnection);
            this.groupBox11.Controls.Add(this.cbxPositionBoneMove);
            this.groupBox11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox11.Location = new System.Drawing.Point(4, 95);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(200, 61);
            this.groupBox11.TabIndex = 96;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Move  bone";
            // 
            // cbxBonePositioningMoveAffectchild
            // 
            this.cbxBonePositioningMoveAffectchild.Checked = true;
            this.cbxBonePositioningMoveAffectchild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxBonePositioningMoveAffectchild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBonePositioningMoveAffectchild.Location = new System.Drawing.Point(40, 16);
            this.cbxBonePositioningMoveAffectchild.Name = "cbxBonePositioningMoveAffectchild";
            this.cbxBonePositioningMoveAffectchild.Size = new System.Drawing.Size(112, 24);
            this.cbxBonePositioningMoveAffectchild.TabIndex = 94;
            this.cbxBonePositioningMoveAffectchild.Text = "affect child bones";
            // 
            // cbxMaitainBoneTrainConnection
            // 
            this.cbxMaitainBoneTrainConnection.Checked = true;
            this.cbxMaitainBoneTrainConnection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxMaitainBoneTrainConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMaitainBoneTrainConnection.Location = new System.Drawing.Point(40, 34);
            this.cbxMaitainBoneTrainConnection.Name = "cbxMaitainBoneTrainConnection";
            this.cbxMaitainBoneTrainConnection.Size = new System.Drawing.Size(157, 24);
            this.cbxMaitainBoneTrainConnection.TabIndex = 92;
            this.cbxMaitainBoneTrainConnection.Text = "maintain tailing connection";
            // 
            // cbxPositionBoneMove
            // 
            this.cbxPositionBoneMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPositionBoneMove.AutoCheck = false;
            this.cbxPositionBoneMove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPositionBoneMove.ImageIndex = 2;
            this.cbxPositionBoneMove.ImageList = this.imageListTwoshotsG2;
            this.cbxPositionBoneMove.Location = new System.Drawing.Point(8, 24);
            this.cbxPositionBoneMove.Name = "cbxPositionBoneMove";
            this.cbxPositionBoneMove.Size = new System.Drawing.Size(24, 24);
            this.cbxPositionBoneMove.TabIndex = 91;
            this.cbxPositionBoneMove.TabStop = false;
            // 
            // imageListTwoshotsG2
            // 
            this.imageListTwoshotsG2.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG2.ImageStream")));
            this.imageListTwoshotsG2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // XFileBoneControl
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "XFileBoneContro";
            this.Size = new System.Drawing.Size(210, 672);
            this.panelMain.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.gbxBone.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScaleLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBoneScale)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox23.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        public System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageListTwoshotsG2;
        public System.Windows.Forms.CheckBox cbxRedoListBone;
        public System.Windows.Forms.CheckBox cbxUndoListBone;
        public System.Windows.Forms.Button btnUnhideSkin;
        public System.Windows.Forms.Button btnHideSkin;
        public System.Windows.Forms.CheckBox cbxRemoveCharacterMeshModifyBonePage;
        private System.Windows.Forms.CheckBox cbxSaveMeshBonePage;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.Button btnRefineBone;
        public System.Windows.Forms.Button btnBoneBranchCopy;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.Button btnAddFrameChild;
        public System.Windows.Forms.Button btnAddParentFrame;
        public System.Windows.Forms.TextBox txtNewBoneName;
        private System.Windows.Forms.GroupBox groupBox13;
        public System.Windows.Forms.CheckBox cbxShowOnparentPivotBones;
        public System.Windows.Forms.Button btnDeleteBoneFromList;
        public System.Windows.Forms.Button btnDeleteFrame;
        public System.Windows.Forms.CheckBox cbxShowDeleableBone;
        private System.Windows.Forms.GroupBox groupBox21;
        public System.Windows.Forms.Button btnBoneRepositionReset;
        public System.Windows.Forms.Button btnBoneRepositionResetSelectedBone;
        protected System.Windows.Forms.GroupBox gbxBone;
        public System.Windows.Forms.CheckBox cbxScaleBoneAffectChildBones;
        private System.Windows.Forms.Label lblBoneLength;
        public System.Windows.Forms.NumericUpDown nudBoneScaleLength;
        private System.Windows.Forms.Label lblBoneSize;
        public System.Windows.Forms.NumericUpDown nudBoneScale;
        public System.Windows.Forms.CheckBox cbxUndoBonePositioning;
        public System.Windows.Forms.CheckBox cbxRedoBonePositioning;
        public System.Windows.Forms.RadioButton rdbBoneRepositionInitialMode;
        public System.Windows.Forms.RadioButton rdbBoneRepositionModifiedMode;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox23;
        public System.Windows.Forms.RadioButton rdbWorldSpaceGismoModifyBone;
        public System.Windows.Forms.RadioButton rdbFrameSpaceGismoModifyBone;
        public System.Windows.Forms.CheckBox cbxVirtualBoneLocked;
        public System.Windows.Forms.CheckBox cbxAffectStaticMeshes;
        private System.Windows.Forms.GroupBox groupBox8;
        public System.Windows.Forms.CheckBox cbxBonePositioningRotateAffectchild;
        public System.Windows.Forms.CheckBox cbxPositionBoneRotate;
        private System.Windows.Forms.GroupBox groupBox9;
        public System.Windows.Forms.CheckBox cbxSetBoneTrainConnection;
        public System.Windows.Forms.CheckBox cbxBoneRelink;
        public System.Windows.Forms.CheckBox cbxReroot;
        private System.Windows.Forms.GroupBox groupBox11;
        public System.Windows.Forms.CheckBox cbxBonePositioningMoveAffectchild;
        public System.Windows.Forms.CheckBox cbxMaitainBoneTrainConnection;
        public System.Windows.Forms.CheckBox cbxPositionBoneMove;
    }
}
