/*
 * A hidden-by-default WinForms panel that gathers settings for reshaping vertices along spline
 * curves: curve selections, twist count, percentage, rotation offset, an axis constraint and
 * several option checkboxes. Option states are read through read-only properties, while changes
 * are pushed out through public delegate fields: numeric edits and scale lock toggles go to
 * onInputValueChanged, and axis, tangent-space, orient and start-alignment toggles go to
 * onConstraintAxisChanged. The Apply and E buttons forward their clicks to cbxApplyClick and
 * btnEClick. Each delegate is checked for null before it is called, so unassigned callbacks are
 * skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class VertexSplineModifyCtrl : UserControl
    {
        /// <summary>
        /// Invoked by the three axis radio buttons and by the tangent-space, auto-orient and
        /// auto-align checkboxes.
        /// </summary>
        public delegate void OnConstraintAxisChanged();
        public OnConstraintAxisChanged onConstraintAxisChanged;

        /// <summary>
        /// Invoked when any of the three numeric inputs changes, and by the lock and YZ checkboxes,
        /// but only while a scale curve is selected.
        /// </summary>
        public delegate void OnInputValueChanged();
        public OnInputValueChanged onInputValueChanged;

        /// <summary>
        /// Same shape as EventHandler, so the click's sender and args are passed on unchanged.
        /// </summary>
        public delegate void BtnClick(object sender, EventArgs e);
        public BtnClick cbxApplyClick;
        public BtnClick btnEClick;

        NudPtxPair nudPtxPairTwists;

        public bool UsingSplineTangentSpaceMatrix
        {
            get { return cbxUsePathCurveTangentSpaces.Checked; }
        }

        public bool AutoOrient
        {
            get { return cbxAutoOrient.Checked; }
        }

        public bool AutoAlignStartPos
        {
            get { return cbxAutoAlignStartPos.Checked; }
        }

        public bool ScaleLockedY
        {
            get { return cbxLockY.Checked; }
        }

        public bool ScaleLockedZ
        {
            get { return cbxLockZ.Checked; }
        }

        public bool ScaleY_YZPlane
        {
            get { return cbxScaleY_YZ.Checked; }
        }

        public bool ScaleZ_YZPlane
        {
            get { return cbxScaleZ_YZ.Checked; }
        }

        /// <summary>
        /// The decimal is narrowed to float; the designer limits it to -360..360 with four decimal
        /// places.
        /// </summary>
        public float RotationX_Offset
        {
            get { return (float)nudRotationXOffset.Value; }
        }

        NudPtxPair nudPtxPairPercentage;

        NudValueChangeEventor NudValueChangeEventor_RotationXOffset;

        TabControlCycler tabControlCycler;

        AnimationDesignForm mainForm;

        /// <summary>
        /// The cast runs on every access and throws if the form's graphicWindow is of another type.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        VertexModControl parent;

        /// <summary>
        /// Holds the seven edit toggles, so they can be grouped as one CheckBoxTwin set and cleared
        /// together by OnActivate.
        /// </summary>
        ArrayList arEditBtns = new ArrayList();

        public bool TabControlFocused
        {
            get { return tabControlCycler.ControlFocused; }
        }

        public VertexSplineModifyCtrl(AnimationDesignForm mainForm,
            VertexModControl parent)
        {
            // Must run first, because every line below uses controls that the designer code
            // creates.
            InitializeComponent();

            this.mainForm = mainForm;
            mainForm.SetShiftFocusControl(this);

            this.parent = parent;

            this.Visible = false;

            LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // Only the percentage and twist inputs take part in the tab cycle; the rotation offset
            // input is left out.
            this.tabControlCycler = new TabControlCycler(
                mainForm,
                new Control[]{
                    nudPercentage,
                    nudNumTwist
                });

            // Both this pair and the percentage pair report through OnNudValueChanged, so any edit
            // ends in onInputValueChanged.
            nudPtxPairTwists = new NudPtxPair(
                nudNumTwist, ptxTwist,
                new NudPtxPair.OnValueChanged(OnNudValueChanged),
                false, true, 0.015625f, 0);

            nudPtxPairPercentage = new NudPtxPair(
                nudPercentage, ptxPercentage,
                new NudPtxPair.OnValueChanged(OnNudValueChanged),
                false, true, 1f, 1f);

            // The rotation offset input reports through the same OnNudValueChanged funnel as the
            // two pairs above.
            NudValueChangeEventor_RotationXOffset = new NudValueChangeEventor(
                nudRotationXOffset, new NudValueChangeEventor.OnValueChanged(OnNudValueChanged),
                null, true, 0);

            CheckBoxTwin.Create(btnResetRadiusLookupCurve, btnResetScaleLookupCurve, 
                btnResetScaleLookupCurveZ, btnResetMoveScaleLookupCurve, btnResetTwistScaleLookupCurve);

            arEditBtns.AddRange(new object[]{cbxEditAxis, cbxEditPath, cbxEditRadius, cbxEditScale, cbxEditScaleZ,
                                           cbxEditMove, cbxEditTwist});
            CheckBoxTwin.Create(arEditBtns);

            new CheckBoxTwin(cbxApply, new EventHandler(cbxApply_Click));
            new CheckBoxTwin(btnE, new EventHandler(btnE_Click));
        }

        /// <summary>
        /// Unchecks every edit toggle; the foreach cast holds because arEditBtns only ever receives
        /// CheckBox instances.
        /// </summary>
        public void OnActivate()
        {
            foreach (CheckBox c in arEditBtns)
            {
                c.Checked = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        public GroupBox gbxMain;
        public CheckBox cbxSnapToEdgeMidPoint;
        public Button btnResetMoveScaleLookupCurve;
        private Label label8;
        public ComboBox cmbxMoveScaleCurve;
        public Button btnResetTwistScaleLookupCurve;
        private Label label5;
        public ComboBox cmbxTwistScaleCurve;
        private Label label4;
        public ComboBox cmbxPathCurve;
        public Button btnResetScaleLookupCurve;
        private Label label7;
        public ComboBox cmbxScaleCurve;
        public Button btnResetRadiusLookupCurve;
        private Label label6;
        public ComboBox cmbxRadiusCurve;
        private Label label3;
        public NumericUpDown nudNumTwist;
        public CheckBox cbxApply;
        private Label label1;
        public ComboBox cmbxAxisCurve;
        public CheckBox cbxEditTwist;
        public CheckBox cbxEditMove;
        public CheckBox cbxEditRadius;
        public CheckBox cbxEditScale;
        public CheckBox cbxEditPath;
        public CheckBox cbxEditAxis;
        public RadioButton rdbZ;
        public RadioButton rdbY;
        public RadioButton rdbX;
        private Label label9;
        private PictureBox ptxTwist;
        private PictureBox ptxPercentage;
        private Label label2;
        public NumericUpDown nudPercentage;
        private ToolTip toolTip1;
        public CheckBox btnE;
        public CheckBox cbxUsePathCurveTangentSpaces;
        public CheckBox cbxAutoOrient;
        public CheckBox cbxEditScaleZ;
        public Button btnResetScaleLookupCurveZ;
        private Label label12;
        public ComboBox cmbxScaleCurveZ;
        public CheckBox cbxLockZ;
        public CheckBox cbxLockY;
        public CheckBox cbxScaleY_YZ;
        public CheckBox cbxScaleZ_YZ;
        public CheckBox cbxAutoAlignStartPos;
        private NumericUpDown nudRotationXOffset;
        private Label label10;
        private Panel panel1;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VertexSplineModifyCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nudRotationXOffset = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxLockY = new System.Windows.Forms.CheckBox();
            this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxLockZ = new System.Windows.Forms.CheckBox();
            this.cmbxRadiusCurve = new System.Windows.Forms.ComboBox();
            this.cbxEditScaleZ = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnResetScaleLookupCurveZ = new System.Windows.Forms.Button();
            this.btnResetRadiusLookupCurve = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
            this.cmbxScaleCurveZ = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ptxPercentage = new System.Windows.Forms.PictureBox();
            this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbxTwistScaleCurve = new System.Windows.Forms.ComboBox();
            this.nudPercentage = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.ptxTwist = new System.Windows.Forms.PictureBox();
            this.btnResetTwistScaleLookupCurve = new System.Windows.Forms.Button();
            this.cbxEditTwist = new System.Windows.Forms.CheckBox();
            this.cmbxMoveScaleCurve = new System.Windows.Forms.ComboBox();
            this.cbxEditMove = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbxEditRadius = new System.Windows.Forms.CheckBox();
            this.btnResetMoveScaleLookupCurve = new System.Windows.Forms.Button();
            this.cbxEditScale = new System.Windows.Forms.CheckBox();
            this.cbxAutoAlignStartPos = new System.Windows.Forms.CheckBox();
            this.cbxScaleY_YZ = new System.Windows.Forms.CheckBox();
            this.cbxScaleZ_YZ = new System.Windows.Forms.CheckBox();
            this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
            this.cbxUsePathCurveTangentSpaces = new System.Windows.Forms.CheckBox();
            this.btnE = new System.Windows.Forms.CheckBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxEditPath = new System.Windows.Forms.CheckBox();
            this.cbxEditAxis = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbxAxisCurve = new System.Windows.Forms.ComboBox();
            this.cbxApply = new System.Windows.Forms.CheckBox();
            this.cbxSnapToEdgeMidPoint = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationXOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Controls.Add(this.cbxAutoAlignStartPos);
            this.gbxMain.Controls.Add(this.cbxScaleY_YZ);
            this.gbxMain.Controls.Add(this.cbxScaleZ_YZ);
            this.gbxMain.Controls.Add(this.cbxAutoOrient);
            this.gbxMain.Controls.Add(this.cbxUsePathCurveTangentSpaces);
            this.gbxMain.Controls.Add(this.btnE);
            this.gbxMain.Controls.Add(this.rdbZ);
            this.gbxMain.Controls.Add(this.rdbY);
            this.gbxMain.Controls.Add(this.rdbX);
            this.gbxMain.Controls.Add(this.label9);
            this.gbxMain.Controls.Add(this.cbxEditPath);
            this.gbxMain.Controls.Add(this.cbxEditAxis);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.cmbxAxisCurve);
            this.gbxMain.Controls.Add(this.cbxApply);
            this.gbxMain.Controls.Add(this.cbxSnapToEdgeMidPoint);
            this.gbxMain.Controls.Add(this.label4);
            this.gbxMain.Controls.Add(this.cmbxPathCurve);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(232, 602);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.nudRotationXOffset);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.cbxLockY);
            this.panel1.Controls.Add(this.nudNumTwist);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.cbxLockZ);
            this.panel1.Controls.Add(this.cmbxRadiusCurve);
            this.panel1.Controls.Add(this.cbxEditScaleZ);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.btnResetScaleLookupCurveZ);
            this.panel1.Controls.Add(this.btnResetRadiusLookupCurve);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.cmbxScaleCurve);
            this.panel1.Controls.Add(this.cmbxScaleCurveZ);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.ptxPercentage);
            this.panel1.Controls.Add(this.btnResetScaleLookupCurve);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cmbxTwistScaleCurve);
            this.panel1.Controls.Add(this.nudPercentage);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.ptxTwist);
            this.panel1.Controls.Add(this.btnResetTwistScaleLookupCurve);
            this.panel1.Controls.Add(this.cbxEditTwist);
            this.panel1.Controls.Add(this.cmbxMoveScaleCurve);
            this.panel1.Controls.Add(this.cbxEditMove);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.cbxEditRadius);
            this.panel1.Controls.Add(this.btnResetMoveScaleLookupCurve);
            this.panel1.Controls.Add(this.cbxEditScale);
            this.panel1.Location = new System.Drawing.Point(3, 110);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(226, 299);
            this.panel1.TabIndex = 221;
            // 
            // nudRotationXOffset
            // 
            this.nudRotationXOffset.DecimalPlaces = 4;
            this.nudRotationXOffset.Location = new System.Drawing.Point(112, 6);
            this.nudRotationXOffset.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudRotationXOffset.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.nudRotationXOffset.Name = "nudRotationXOffset";
            this.nudRotationXOffset.Size = new System.Drawing.Size(72, 20);
            this.nudRotationXOffset.TabIndex = 247;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(2, 8);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(78, 13);
            this.label10.TabIndex = 248;
            this.label10.Text = "Rotation Offset";
            // 
            // cbxLockY
            // 
            this.cbxLockY.Location = new System.Drawing.Point(126, 118);
            this.cbxLockY.Name = "cbxLockY";
            this.cbxLockY.Size = new System.Drawing.Size(52, 16);
            this.cbxLockY.TabIndex = 217;
            this.cbxLockY.Text = "Lock";
            this.cbxLockY.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // nudNumTwist
            // 
            this.nudNumTwist.DecimalPlaces = 4;
            this.nudNumTwist.Location = new System.Drawing.Point(113, 51);
            this.nudNumTwist.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNumTwist.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudNumTwist.Name = "nudNumTwist";
            this.nudNumTwist.Size = new System.Drawing.Size(71, 20);
            this.nudNumTwist.TabIndex = 164;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 165;
            this.label3.Text = "Twists";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxLockZ
            // 
            this.cbxLockZ.Location = new System.Drawing.Point(126, 162);
            this.cbxLockZ.Name = "cbxLockZ";
            this.cbxLockZ.Size = new System.Drawing.Size(52, 16);
            this.cbxLockZ.TabIndex = 216;
            this.cbxLockZ.Text = "Lock";
            this.cbxLockZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // cmbxRadiusCurve
            // 
            this.cmbxRadiusCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRadiusCurve.Location = new System.Drawing.Point(43, 92);
            this.cmbxRadiusCurve.Name = "cmbxRadiusCurve";
            this.cmbxRadiusCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxRadiusCurve.TabIndex = 176;
            // 
            // cbxEditScaleZ
            // 
            this.cbxEditScaleZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScaleZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScaleZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScaleZ.Location = new System.Drawing.Point(202, 180);
            this.cbxEditScaleZ.Name = "cbxEditScaleZ";
            this.cbxEditScaleZ.Size = new System.Drawing.Size(18, 21);
            this.cbxEditScaleZ.TabIndex = 215;
            this.cbxEditScaleZ.Text = "E";
            this.cbxEditScaleZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(143, 16);
            this.label6.TabIndex = 177;
            this.label6.Text = "Radius modify curve";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnResetScaleLookupCurveZ
            // 
            this.btnResetScaleLookupCurveZ.Location = new System.Drawing.Point(3, 180);
            this.btnResetScaleLookupCurveZ.Name = "btnResetScaleLookupCurveZ";
            this.btnResetScaleLookupCurveZ.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurveZ.TabIndex = 214;
            this.btnResetScaleLookupCurveZ.Text = "reset";
            // 
            // btnResetRadiusLookupCurve
            // 
            this.btnResetRadiusLookupCurve.Location = new System.Drawing.Point(3, 92);
            this.btnResetRadiusLookupCurve.Name = "btnResetRadiusLookupCurve";
            this.btnResetRadiusLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetRadiusLookupCurve.TabIndex = 178;
            this.btnResetRadiusLookupCurve.Text = "reset";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(3, 162);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(120, 16);
            this.label12.TabIndex = 213;
            this.label12.Text = "Scale modify curve Z";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxScaleCurve
            // 
            this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurve.Location = new System.Drawing.Point(43, 136);
            this.cmbxScaleCurve.Name = "cmbxScaleCurve";
            this.cmbxScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxScaleCurve.TabIndex = 179;
            // 
            // cmbxScaleCurveZ
            // 
            this.cmbxScaleCurveZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurveZ.Location = new System.Drawing.Point(43, 180);
            this.cmbxScaleCurveZ.Name = "cmbxScaleCurveZ";
            this.cmbxScaleCurveZ.Size = new System.Drawing.Size(158, 21);
            this.cmbxScaleCurveZ.TabIndex = 212;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 16);
            this.label7.TabIndex = 180;
            this.label7.Text = "Scale modify curve  Y";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ptxPercentage
            // 
            this.ptxPercentage.Image = ((System.Drawing.Image)(resources.GetObject("ptxPercentage.Image")));
            this.ptxPercentage.Location = new System.Drawing.Point(184, 29);
            this.ptxPercentage.Name = "ptxPercentage";
            this.ptxPercentage.Size = new System.Drawing.Size(16, 20);
            this.ptxPercentage.TabIndex = 207;
            this.ptxPercentage.TabStop = false;
            // 
            // btnResetScaleLookupCurve
            // 
            this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(3, 136);
            this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
            this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurve.TabIndex = 181;
            this.btnResetScaleLookupCurve.Text = "reset";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 206;
            this.label2.Text = "Percentage";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxTwistScaleCurve
            // 
            this.cmbxTwistScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTwistScaleCurve.Location = new System.Drawing.Point(43, 268);
            this.cmbxTwistScaleCurve.Name = "cmbxTwistScaleCurve";
            this.cmbxTwistScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxTwistScaleCurve.TabIndex = 184;
            // 
            // nudPercentage
            // 
            this.nudPercentage.DecimalPlaces = 6;
            this.nudPercentage.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudPercentage.Location = new System.Drawing.Point(113, 29);
            this.nudPercentage.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudPercentage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudPercentage.Name = "nudPercentage";
            this.nudPercentage.Size = new System.Drawing.Size(71, 20);
            this.nudPercentage.TabIndex = 205;
            this.nudPercentage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 250);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 16);
            this.label5.TabIndex = 185;
            this.label5.Text = "Twist modify curve";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ptxTwist
            // 
            this.ptxTwist.Image = ((System.Drawing.Image)(resources.GetObject("ptxTwist.Image")));
            this.ptxTwist.Location = new System.Drawing.Point(184, 51);
            this.ptxTwist.Name = "ptxTwist";
            this.ptxTwist.Size = new System.Drawing.Size(16, 20);
            this.ptxTwist.TabIndex = 204;
            this.ptxTwist.TabStop = false;
            // 
            // btnResetTwistScaleLookupCurve
            // 
            this.btnResetTwistScaleLookupCurve.Location = new System.Drawing.Point(3, 268);
            this.btnResetTwistScaleLookupCurve.Name = "btnResetTwistScaleLookupCurve";
            this.btnResetTwistScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetTwistScaleLookupCurve.TabIndex = 186;
            this.btnResetTwistScaleLookupCurve.Text = "reset";
            // 
            // cbxEditTwist
            // 
            this.cbxEditTwist.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditTwist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditTwist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditTwist.Location = new System.Drawing.Point(202, 268);
            this.cbxEditTwist.Name = "cbxEditTwist";
            this.cbxEditTwist.Size = new System.Drawing.Size(18, 21);
            this.cbxEditTwist.TabIndex = 203;
            this.cbxEditTwist.Text = "E";
            this.cbxEditTwist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbxMoveScaleCurve
            // 
            this.cmbxMoveScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMoveScaleCurve.Location = new System.Drawing.Point(43, 224);
            this.cmbxMoveScaleCurve.Name = "cmbxMoveScaleCurve";
            this.cmbxMoveScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxMoveScaleCurve.TabIndex = 187;
            // 
            // cbxEditMove
            // 
            this.cbxEditMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditMove.Location = new System.Drawing.Point(202, 224);
            this.cbxEditMove.Name = "cbxEditMove";
            this.cbxEditMove.Size = new System.Drawing.Size(18, 21);
            this.cbxEditMove.TabIndex = 202;
            this.cbxEditMove.Text = "E";
            this.cbxEditMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(3, 206);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(144, 16);
            this.label8.TabIndex = 188;
            this.label8.Text = "Move modify curve";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxEditRadius
            // 
            this.cbxEditRadius.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditRadius.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditRadius.Location = new System.Drawing.Point(202, 92);
            this.cbxEditRadius.Name = "cbxEditRadius";
            this.cbxEditRadius.Size = new System.Drawing.Size(18, 21);
            this.cbxEditRadius.TabIndex = 201;
            this.cbxEditRadius.Text = "E";
            this.cbxEditRadius.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnResetMoveScaleLookupCurve
            // 
            this.btnResetMoveScaleLookupCurve.Location = new System.Drawing.Point(3, 224);
            this.btnResetMoveScaleLookupCurve.Name = "btnResetMoveScaleLookupCurve";
            this.btnResetMoveScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetMoveScaleLookupCurve.TabIndex = 189;
            this.btnResetMoveScaleLookupCurve.Text = "reset";
            // 
            // cbxEditScale
            // 
            this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScale.Location = new System.Drawing.Point(202, 136);
            this.cbxEditScale.Name = "cbxEditScale";
            this.cbxEditScale.Size = new System.Drawing.Size(18, 21);
            this.cbxEditScale.TabIndex = 200;
            this.cbxEditScale.Text = "E";
            this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxAutoAlignStartPos
            // 
            this.cbxAutoAlignStartPos.Checked = true;
            this.cbxAutoAlignStartPos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAutoAlignStartPos.Location = new System.Drawing.Point(7, 456);
            this.cbxAutoAlignStartPos.Name = "cbxAutoAlignStartPos";
            this.cbxAutoAlignStartPos.Size = new System.Drawing.Size(135, 17);
            this.cbxAutoAlignStartPos.TabIndex = 220;
            this.cbxAutoAlignStartPos.Text = "Auto align start position";
            this.cbxAutoAlignStartPos.CheckedChanged += new System.EventHandler(this.cbxAutoAlignStartPos_CheckedChanged);
            // 
            // cbxScaleY_YZ
            // 
            this.cbxScaleY_YZ.Location = new System.Drawing.Point(21, 583);
            this.cbxScaleY_YZ.Name = "cbxScaleY_YZ";
            this.cbxScaleY_YZ.Size = new System.Drawing.Size(33, 16);
            this.cbxScaleY_YZ.TabIndex = 218;
            this.cbxScaleY_YZ.Text = "YZ";
            this.cbxScaleY_YZ.Visible = false;
            this.cbxScaleY_YZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // cbxScaleZ_YZ
            // 
            this.cbxScaleZ_YZ.Location = new System.Drawing.Point(98, 583);
            this.cbxScaleZ_YZ.Name = "cbxScaleZ_YZ";
            this.cbxScaleZ_YZ.Size = new System.Drawing.Size(45, 16);
            this.cbxScaleZ_YZ.TabIndex = 219;
            this.cbxScaleZ_YZ.Text = "YZ";
            this.cbxScaleZ_YZ.Visible = false;
            this.cbxScaleZ_YZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // cbxAutoOrient
            // 
            this.cbxAutoOrient.Location = new System.Drawing.Point(7, 472);
            this.cbxAutoOrient.Name = "cbxAutoOrient";
            this.cbxAutoOrient.Size = new System.Drawing.Size(77, 17);
            this.cbxAutoOrient.TabIndex = 213;
            this.cbxAutoOrient.Text = "Auto orient";
            this.cbxAutoOrient.CheckedChanged += new System.EventHandler(this.cbxAutoOrient_CheckedChanged);
            // 
            // cbxUsePathCurveTangentSpaces
            // 
            this.cbxUsePathCurveTangentSpaces.Location = new System.Drawing.Point(7, 439);
            this.cbxUsePathCurveTangentSpaces.Name = "cbxUsePathCurveTangentSpaces";
            this.cbxUsePathCurveTangentSpaces.Size = new System.Drawing.Size(180, 18);
            this.cbxUsePathCurveTangentSpaces.TabIndex = 209;
            this.cbxUsePathCurveTangentSpaces.Text = "Use path curve tangent spaces";
            this.cbxUsePathCurveTangentSpaces.CheckedChanged += new System.EventHandler(this.cbxUsePathCurveTangentSpaces_CheckedChanged);
            // 
            // btnE
            // 
            this.btnE.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnE.AutoCheck = false;
            this.btnE.Location = new System.Drawing.Point(134, 503);
            this.btnE.Name = "btnE";
            this.btnE.Size = new System.Drawing.Size(19, 24);
            this.btnE.TabIndex = 208;
            this.btnE.Text = "E";
            this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.btnE, "Exit for spline editing  E");
            this.btnE.Click += new System.EventHandler(this.btnE_Click);
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(157, 421);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(28, 16);
            this.rdbZ.TabIndex = 207;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(123, 421);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(28, 16);
            this.rdbY.TabIndex = 206;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(89, 421);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(28, 16);
            this.rdbX.TabIndex = 205;
            this.rdbX.Text = "X";
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 422);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 14);
            this.label9.TabIndex = 204;
            this.label9.Text = "Axis Constraint";
            // 
            // cbxEditPath
            // 
            this.cbxEditPath.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditPath.Location = new System.Drawing.Point(206, 82);
            this.cbxEditPath.Name = "cbxEditPath";
            this.cbxEditPath.Size = new System.Drawing.Size(18, 21);
            this.cbxEditPath.TabIndex = 203;
            this.cbxEditPath.Text = "E";
            this.cbxEditPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxEditAxis
            // 
            this.cbxEditAxis.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditAxis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditAxis.Location = new System.Drawing.Point(206, 35);
            this.cbxEditAxis.Name = "cbxEditAxis";
            this.cbxEditAxis.Size = new System.Drawing.Size(18, 21);
            this.cbxEditAxis.TabIndex = 202;
            this.cbxEditAxis.Text = "E";
            this.cbxEditAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 185;
            this.label1.Text = "Axis line";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxAxisCurve
            // 
            this.cmbxAxisCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxAxisCurve.Location = new System.Drawing.Point(9, 35);
            this.cmbxAxisCurve.Name = "cmbxAxisCurve";
            this.cmbxAxisCurve.Size = new System.Drawing.Size(196, 21);
            this.cmbxAxisCurve.TabIndex = 184;
            // 
            // cbxApply
            // 
            this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply.AutoCheck = false;
            this.cbxApply.Location = new System.Drawing.Point(70, 503);
            this.cbxApply.Name = "cbxApply";
            this.cbxApply.Size = new System.Drawing.Size(64, 24);
            this.cbxApply.TabIndex = 174;
            this.cbxApply.Text = "Apply";
            this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxApply, "Enter");
            this.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
            // 
            // cbxSnapToEdgeMidPoint
            // 
            this.cbxSnapToEdgeMidPoint.Location = new System.Drawing.Point(21, 554);
            this.cbxSnapToEdgeMidPoint.Name = "cbxSnapToEdgeMidPoint";
            this.cbxSnapToEdgeMidPoint.Size = new System.Drawing.Size(144, 24);
            this.cbxSnapToEdgeMidPoint.TabIndex = 15;
            this.cbxSnapToEdgeMidPoint.Text = "Snap to edge mid point";
            this.cbxSnapToEdgeMidPoint.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 63);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(157, 16);
            this.label4.TabIndex = 183;
            this.label4.Text = "Path curve";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Location = new System.Drawing.Point(9, 82);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(196, 21);
            this.cmbxPathCurve.TabIndex = 182;
            // 
            // VertexSplineModifyCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexSplineModifyCtrl";
            this.Size = new System.Drawing.Size(232, 625);
            this.gbxMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationXOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set by MouseDown and read by MouseUp to record which axis radio was pressed and whether
        /// it was already checked before the click changed it.
        /// </summary>
        RadioButton mouseDownToolRDBButton;
        bool mouseDownToolRDBButtonChecked;

        /// <summary>
        /// Makes a selected axis toggle off. Example: rdbY is checked and the user clicks it;
        /// MouseDown records true, the click keeps it checked, and MouseUp sets it false, leaving
        /// no axis. If rdbX was unchecked, MouseDown records false and it stays checked.
        /// </summary>
        private void rdbAxis_MouseUp(object sender, MouseEventArgs e)
        {
            if (mouseDownToolRDBButton != null &&
                mouseDownToolRDBButtonChecked)
            {
                mouseDownToolRDBButton.Checked = false;
            }

            // Cleared so that a later MouseUp without a matching MouseDown does nothing.
            mouseDownToolRDBButton = null;
        }

        /// <summary>
        /// The cast holds because this handler is only wired to rdbX, rdbY and rdbZ.
        /// </summary>
        private void rdbAxis_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownToolRDBButton = (RadioButton)sender;

            mouseDownToolRDBButtonChecked = mouseDownToolRDBButton.Checked;
        }

        /// <summary>
        /// Shared by all three axis radios. Switching from one to another raises CheckedChanged on
        /// both, so the delegate can run twice per switch.
        /// </summary>
        private void rdbY_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
                onConstraintAxisChanged();
        }

        /// <summary>
        /// The single funnel for numeric changes and scale-lock toggles.
        /// </summary>
        private void OnNudValueChanged()
        {
            if (onInputValueChanged != null)
                onInputValueChanged();
        }

        private void cbxUsePathCurveTangentSpaces_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
                onConstraintAxisChanged();
        }

        private void cbxAutoOrient_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
                onConstraintAxisChanged();
        }

        /// <summary>
        /// Shared by cbxLockY, cbxLockZ and both YZ checkboxes. A SelectedIndex of -1 means no
        /// curve is chosen, so the toggle is reported only when at least one scale curve combo has
        /// a selection.
        /// </summary>
        private void cbxLockY_CheckedChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex > -1 || cmbxScaleCurveZ.SelectedIndex > -1)
                OnNudValueChanged();
        }

        private void cbxAutoAlignStartPos_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
                onConstraintAxisChanged();
        }

        /// <summary>
        /// Also passed to a CheckBoxTwin in the constructor; with AutoCheck off, the checkbox works
        /// as a push button whose clicks are only forwarded.
        /// </summary>
        private void cbxApply_Click(object sender, EventArgs e)
        {
            if (cbxApplyClick != null)
                cbxApplyClick(sender, e);
        }

        /// <summary>
        /// Forwards the E button's click as given; like Apply, it is a non-auto-checking checkbox.
        /// </summary>
        private void btnE_Click(object sender, EventArgs e)
        {
            if (btnEClick != null)
                btnEClick(sender, e);
        }

    }
}
