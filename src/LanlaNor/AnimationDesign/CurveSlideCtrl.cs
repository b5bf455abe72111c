/*
 * A WinForms panel that collects settings for sweeping a profile along a path curve: segment
 * counts, twist, rotation, tube radius, an axis constraint, lookup curves picked in combo boxes,
 * and option checkboxes. It holds no geometry; the read-only properties read control state at call
 * time. Changes leave only through the public delegate fields (onInputValueChanged,
 * onConstraintAxisChanged, onLineListCornerScaleOptionChanged, onInitializeTubeRadiusValue,
 * cbxApplyClick, btnEClick), which the owner assigns after construction. Every handler null-checks
 * its delegate, so an unassigned hook silently drops the event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using LanlaNor.AnimationDesign;


namespace LanlaNor.AnimationDesign
{
	public class CurveSlideCtrl :UserControl
	{
        /// <summary>
        /// Both NudPtxPair instances report through OnNudValueChanged, so twist and rotation edits
        /// end up at onInputValueChanged.
        /// </summary>
        private NudPtxPair nudPtxPairTwists;
        private NudPtxPair nudPtxPairRotation;

        /// <summary>
        /// Segment helpers are public so the owner can reach them; all three of their callbacks are
        /// wired to OnNudValueChanged in the constructor.
        /// </summary>
        public NudCtrlPair nudCtrlPairSegsA;
        public NudCtrlPair nudCtrlPairSegsB;

        private TabControlCycler tabControlCycler;

        public NTxtUnitPair nTxtPairRadius;
        /// <summary>
        /// Each bool property below reads its checkbox directly, so a value can change between two
        /// reads if the user clicks in between.
        /// </summary>
        public bool UsingSplineTangentSpaceMatrix
        {
            get
            {
                return cbxUsePathCurveTangentSpaces.Checked;
            }
        }
        public bool AutoOrient
        {
            get
            {
                return cbxAutoOrient.Checked;
            }
        }
        public bool GenerageSpline
        {
            get
            {
                return cbxGenerateSpline.Checked;
            }
        }

        public bool ScaleAtLineListCorners
        {
            get
            {
                return cbxScaleAtLineListPathCorners.Checked;
            }
        }

        public bool RoundTubeStyle
        {
            get
            {
                return cbxTube.Checked;
            }
        }

        public bool ScaleLockedY
        {
            get
            {
                return cbxLockY.Checked;
            }
        }
        public bool ScaleLockedZ
        {
            get
            {
                return cbxLockZ.Checked;
            }
        }
        public bool TabControlFocused
        {
            get
            {
                return tabControlCycler.ControlFocused;
            }
        }
        /// <summary>
        /// Starts at 0 because the constructor assigns nTxtPairRadius.Value = 0 after creating the
        /// pair.
        /// </summary>
        public float TubeRadius
		{
			get
			{
                return nTxtPairRadius.Value;
            }
		}
		private AnimationDesignForm mainForm;
		private VertexModControl parent;
        /// <summary>
        /// The 'as' cast yields null when mainForm.graphicWindow is of another type, so callers
        /// must not assume a value.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return mainForm.graphicWindow as AnimationDesignGraphicWindow;
            }
        }
        /// <summary>
        /// Holds the eight "E" edit toggles; OnActivate walks this list, so a new edit toggle must
        /// be added here to be cleared too.
        /// </summary>
        ArrayList arEditBtns = new ArrayList();
        /// <summary>
        /// InitializeComponent must run first because every helper below wraps controls it creates.
        /// The control starts hidden, and focus cycling covers radius, rotation, twist, SegsA and
        /// SegsB in that order.
        /// </summary>
        public CurveSlideCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			InitializeComponent();
			this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            Visible = false;
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
            this.tabControlCycler = new TabControlCycler(mainForm, new Control[] { 
            this.txtRadius ,
             this.nudNumRotation,
            this.nudNumTwist,
            this.nudCurveASegs,
            this.nudCurveBSegs,
            });
            nudPtxPairTwists = new NudPtxPair(nudNumTwist, ptxTwist, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true, 1, 0);
            nudPtxPairRotation = new NudPtxPair(nudNumRotation, ptxRotation, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true, 1, 0);

            // The same OnNudValueChanged handler is used for committed, typed and scrolled
            // changes, so the owner cannot tell them apart. The display cap reference is 200 for
            // both segment pairs.
            nudCtrlPairSegsA = new NudCtrlPair(nudCurveASegs, panelSegsAParent, panelSegsAChild, 1);

            nudCtrlPairSegsA.onValueChanged = OnNudValueChanged;
            nudCtrlPairSegsA.onInputValueChanged = OnNudValueChanged;
            nudCtrlPairSegsA.onValueChangeOnScrolling = OnNudValueChanged;
            nudCtrlPairSegsA.refMaxCtrlDisplayValue = new ReferenceFloat(200);
            nudCtrlPairSegsB = new NudCtrlPair(nudCurveBSegs, panelSegsBParent, panelSegsBChild, 1);
            nudCtrlPairSegsB.onValueChanged = OnNudValueChanged;
            nudCtrlPairSegsB.onInputValueChanged = OnNudValueChanged;
            nudCtrlPairSegsB.onValueChangeOnScrolling = OnNudValueChanged;
            nudCtrlPairSegsB.refMaxCtrlDisplayValue = new ReferenceFloat(200);

            // The radius pair routes value changes to OnRadiusValueChanged and initialisation
            // requests to InitializeTubeRadiusValue, both of which forward to owner hooks.
            nTxtPairRadius = new NTxtUnitPair(mainForm, txtRadius, ctrlScaleRadius, 8, 4, false
                , new NTxtUnitPair.OnValueChanged(OnRadiusValueChanged)
                , new NTxtUnitPair.InitializeValue(InitializeTubeRadiusValue)
               );
            nTxtPairRadius.Value = 0;

            CheckBoxTwin.Create(new Control[]
            { 
                btnResetRadiusLookupCurve, 
                btnResetScaleLookupCurve, 
                btnResetScaleLookupCurveZ,
                btnResetMoveScaleLookupCurve,
                btnResetTwistScaleLookupCurve,
                btnResetSecondProfileCurve,
                btnResetProfileInterpulateCurve,
            });

            arEditBtns.AddRange(new object[]  
            {
                cbxEditRadius, cbxEditScale, cbxEditScaleZ,
                cbxEditMove, cbxEditTwist, cbxExitProfileSecond,
                cbxExitProfileInterpulate, cbxEditPath
            });
            CheckBoxTwin.Create(arEditBtns);

            new CheckBoxTwin(cbxApply, new System.EventHandler(this.cbxApply_Click));
            new CheckBoxTwin(btnE, new System.EventHandler(this.btnE_Click));
        }
        /// <summary>
        /// Clears every edit toggle so no curve stays in edit mode when the panel is activated
        /// again.
        /// </summary>
        public void OnActivate()
        {
            foreach (CheckBox c in arEditBtns)
            {
                c.Checked = false;
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Decoded from the standard decimal constructor: SegsA ranges 1 to 10000
		/// and SegsB 1 to 100000, both starting at 12. Twist allows ±100000 with four decimals.
		/// Rotation allows −0.5 to 0.5 in steps of 0.01. Scale-at-corners starts checked.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveSlideCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
            this.cbxUsePathCurveTangentSpaces = new System.Windows.Forms.CheckBox();
            this.btnE = new System.Windows.Forms.CheckBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.cbxScaleAtLineListPathCorners = new System.Windows.Forms.CheckBox();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxFlipPoly = new System.Windows.Forms.CheckBox();
            this.cbxApply = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ptxRotation = new System.Windows.Forms.PictureBox();
            this.cbxExitProfileInterpulate = new System.Windows.Forms.CheckBox();
            this.cbxExitProfileSecond = new System.Windows.Forms.CheckBox();
            this.lblRotation = new System.Windows.Forms.Label();
            this.nudNumRotation = new System.Windows.Forms.NumericUpDown();
            this.btnResetSecondProfileCurve = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbxProfileSecondCurve = new System.Windows.Forms.ComboBox();
            this.btnResetProfileInterpulateCurve = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbxProfileInterpulateCurve = new System.Windows.Forms.ComboBox();
            this.cbxLockZ = new System.Windows.Forms.CheckBox();
            this.cbxLockY = new System.Windows.Forms.CheckBox();
            this.lblRadius = new System.Windows.Forms.Label();
            this.txtRadius = new System.Windows.Forms.TextBox();
            this.cbxEditScaleZ = new System.Windows.Forms.CheckBox();
            this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
            this.btnResetScaleLookupCurveZ = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbxScaleCurveZ = new System.Windows.Forms.ComboBox();
            this.cbxTube = new System.Windows.Forms.CheckBox();
            this.panelSegsBParent = new System.Windows.Forms.Panel();
            this.panelSegsBChild = new System.Windows.Forms.Panel();
            this.panelSegsAParent = new System.Windows.Forms.Panel();
            this.panelSegsAChild = new System.Windows.Forms.Panel();
            this.ptxTwist = new System.Windows.Forms.PictureBox();
            this.cbxEditPath = new System.Windows.Forms.CheckBox();
            this.cbxEditTwist = new System.Windows.Forms.CheckBox();
            this.cbxEditMove = new System.Windows.Forms.CheckBox();
            this.cbxEditRadius = new System.Windows.Forms.CheckBox();
            this.cbxEditScale = new System.Windows.Forms.CheckBox();
            this.btnResetMoveScaleLookupCurve = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbxMoveScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetTwistScaleLookupCurve = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbxTwistScaleCurve = new System.Windows.Forms.ComboBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetRadiusLookupCurve = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbxRadiusCurve = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudCurveASegs = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudCurveBSegs = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
            this.cbxGenerateSpline = new System.Windows.Forms.CheckBox();
            this.cbxAutoOrientA = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).BeginInit();
            this.panelSegsBParent.SuspendLayout();
            this.panelSegsAParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxAutoOrient);
            this.gbxMain.Controls.Add(this.cbxUsePathCurveTangentSpaces);
            this.gbxMain.Controls.Add(this.btnE);
            this.gbxMain.Controls.Add(this.rdbZ);
            this.gbxMain.Controls.Add(this.cbxScaleAtLineListPathCorners);
            this.gbxMain.Controls.Add(this.rdbY);
            this.gbxMain.Controls.Add(this.rdbX);
            this.gbxMain.Controls.Add(this.label9);
            this.gbxMain.Controls.Add(this.cbxFlipPoly);
            this.gbxMain.Controls.Add(this.cbxApply);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxGenerateSpline);
            this.gbxMain.Controls.Add(this.cbxAutoOrientA);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(232, 596);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cbxAutoOrient
            // 
            this.cbxAutoOrient.Location = new System.Drawing.Point(8, 487);
            this.cbxAutoOrient.Name = "cbxAutoOrient";
            this.cbxAutoOrient.Size = new System.Drawing.Size(180, 16);
            this.cbxAutoOrient.TabIndex = 211;
            this.cbxAutoOrient.Text = "Auto orient";
            this.cbxAutoOrient.CheckedChanged += new System.EventHandler(this.cbxAutoOrient_CheckedChanged);
            // 
            // cbxUsePathCurveTangentSpaces
            // 
            this.cbxUsePathCurveTangentSpaces.Location = new System.Drawing.Point(8, 470);
            this.cbxUsePathCurveTangentSpaces.Name = "cbxUsePathCurveTangentSpaces";
            this.cbxUsePathCurveTangentSpaces.Size = new System.Drawing.Size(180, 16);
            this.cbxUsePathCurveTangentSpaces.TabIndex = 210;
            this.cbxUsePathCurveTangentSpaces.Text = "Use path curve tangent spaces";
            this.cbxUsePathCurveTangentSpaces.CheckedChanged += new System.EventHandler(this.cbxUsePathCurveTangentSpaces_CheckedChanged);
            // 
            // btnE
            // 
            this.btnE.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnE.AutoCheck = false;
            this.btnE.Location = new System.Drawing.Point(118, 546);
            this.btnE.Name = "btnE";
            this.btnE.Size = new System.Drawing.Size(19, 24);
            this.btnE.TabIndex = 179;
            this.btnE.Text = "E";
            this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.btnE, "Exit for spline editing  E");
            this.btnE.Click += new System.EventHandler(this.btnE_Click);
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(178, 12);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(32, 17);
            this.rdbZ.TabIndex = 178;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // cbxScaleAtLineListPathCorners
            // 
            this.cbxScaleAtLineListPathCorners.Checked = true;
            this.cbxScaleAtLineListPathCorners.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxScaleAtLineListPathCorners.Location = new System.Drawing.Point(8, 453);
            this.cbxScaleAtLineListPathCorners.Name = "cbxScaleAtLineListPathCorners";
            this.cbxScaleAtLineListPathCorners.Size = new System.Drawing.Size(178, 16);
            this.cbxScaleAtLineListPathCorners.TabIndex = 179;
            this.cbxScaleAtLineListPathCorners.Text = "Scale at path sharp corners";
            this.cbxScaleAtLineListPathCorners.CheckedChanged += new System.EventHandler(this.cbxScaleAtLineListPathCorners_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(136, 12);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(32, 17);
            this.rdbY.TabIndex = 177;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(94, 12);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(32, 17);
            this.rdbX.TabIndex = 176;
            this.rdbX.Text = "X";
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(76, 13);
            this.label9.TabIndex = 175;
            this.label9.Text = "Axis Constraint";
            // 
            // cbxFlipPoly
            // 
            this.cbxFlipPoly.Location = new System.Drawing.Point(8, 504);
            this.cbxFlipPoly.Name = "cbxFlipPoly";
            this.cbxFlipPoly.Size = new System.Drawing.Size(104, 16);
            this.cbxFlipPoly.TabIndex = 174;
            this.cbxFlipPoly.Text = "Flip polygons";
            // 
            // cbxApply
            // 
            this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply.AutoCheck = false;
            this.cbxApply.Location = new System.Drawing.Point(71, 546);
            this.cbxApply.Name = "cbxApply";
            this.cbxApply.Size = new System.Drawing.Size(45, 24);
            this.cbxApply.TabIndex = 173;
            this.cbxApply.Text = "Apply";
            this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxApply, "Enter");
            this.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ptxRotation);
            this.groupBox1.Controls.Add(this.cbxExitProfileInterpulate);
            this.groupBox1.Controls.Add(this.cbxExitProfileSecond);
            this.groupBox1.Controls.Add(this.lblRotation);
            this.groupBox1.Controls.Add(this.nudNumRotation);
            this.groupBox1.Controls.Add(this.btnResetSecondProfileCurve);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cmbxProfileSecondCurve);
            this.groupBox1.Controls.Add(this.btnResetProfileInterpulateCurve);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.cmbxProfileInterpulateCurve);
            this.groupBox1.Controls.Add(this.cbxLockZ);
            this.groupBox1.Controls.Add(this.cbxLockY);
            this.groupBox1.Controls.Add(this.lblRadius);
            this.groupBox1.Controls.Add(this.txtRadius);
            this.groupBox1.Controls.Add(this.cbxEditScaleZ);
            this.groupBox1.Controls.Add(this.ctrlScaleRadius);
            this.groupBox1.Controls.Add(this.btnResetScaleLookupCurveZ);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cmbxScaleCurveZ);
            this.groupBox1.Controls.Add(this.cbxTube);
            this.groupBox1.Controls.Add(this.panelSegsBParent);
            this.groupBox1.Controls.Add(this.panelSegsAParent);
            this.groupBox1.Controls.Add(this.ptxTwist);
            this.groupBox1.Controls.Add(this.cbxEditPath);
            this.groupBox1.Controls.Add(this.cbxEditTwist);
            this.groupBox1.Controls.Add(this.cbxEditMove);
            this.groupBox1.Controls.Add(this.cbxEditRadius);
            this.groupBox1.Controls.Add(this.cbxEditScale);
            this.groupBox1.Controls.Add(this.btnResetMoveScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.cmbxMoveScaleCurve);
            this.groupBox1.Controls.Add(this.btnResetTwistScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cmbxTwistScaleCurve);
            this.groupBox1.Controls.Add(this.lblPath);
            this.groupBox1.Controls.Add(this.cmbxPathCurve);
            this.groupBox1.Controls.Add(this.btnResetScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.cmbxScaleCurve);
            this.groupBox1.Controls.Add(this.btnResetRadiusLookupCurve);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cmbxRadiusCurve);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nudCurveASegs);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nudCurveBSegs);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.nudNumTwist);
            this.groupBox1.Location = new System.Drawing.Point(3, 27);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(226, 420);
            this.groupBox1.TabIndex = 172;
            this.groupBox1.TabStop = false;
            // 
            // ptxRotation
            // 
            this.ptxRotation.Image = ((System.Drawing.Image)(resources.GetObject("ptxRotation.Image")));
            this.ptxRotation.Location = new System.Drawing.Point(152, 33);
            this.ptxRotation.Name = "ptxRotation";
            this.ptxRotation.Size = new System.Drawing.Size(16, 20);
            this.ptxRotation.TabIndex = 224;
            this.ptxRotation.TabStop = false;
            this.ptxRotation.Visible = false;
            // 
            // cbxExitProfileInterpulate
            // 
            this.cbxExitProfileInterpulate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExitProfileInterpulate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExitProfileInterpulate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExitProfileInterpulate.Location = new System.Drawing.Point(203, 392);
            this.cbxExitProfileInterpulate.Name = "cbxExitProfileInterpulate";
            this.cbxExitProfileInterpulate.Size = new System.Drawing.Size(18, 21);
            this.cbxExitProfileInterpulate.TabIndex = 221;
            this.cbxExitProfileInterpulate.Text = "E";
            this.cbxExitProfileInterpulate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxExitProfileInterpulate, "Edit curve");
            // 
            // cbxExitProfileSecond
            // 
            this.cbxExitProfileSecond.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExitProfileSecond.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExitProfileSecond.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExitProfileSecond.Location = new System.Drawing.Point(203, 350);
            this.cbxExitProfileSecond.Name = "cbxExitProfileSecond";
            this.cbxExitProfileSecond.Size = new System.Drawing.Size(18, 21);
            this.cbxExitProfileSecond.TabIndex = 220;
            this.cbxExitProfileSecond.Text = "E";
            this.cbxExitProfileSecond.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxExitProfileSecond, "Edit curve");
            // 
            // lblRotation
            // 
            this.lblRotation.Location = new System.Drawing.Point(8, 34);
            this.lblRotation.Name = "lblRotation";
            this.lblRotation.Size = new System.Drawing.Size(47, 13);
            this.lblRotation.TabIndex = 223;
            this.lblRotation.Text = "Rotation";
            this.lblRotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRotation.Visible = false;
            // 
            // nudNumRotation
            // 
            this.nudNumRotation.DecimalPlaces = 4;
            this.nudNumRotation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudNumRotation.Location = new System.Drawing.Point(63, 34);
            this.nudNumRotation.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudNumRotation.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147418112});
            this.nudNumRotation.Name = "nudNumRotation";
            this.nudNumRotation.Size = new System.Drawing.Size(89, 20);
            this.nudNumRotation.TabIndex = 222;
            this.nudNumRotation.Visible = false;
            // 
            // btnResetSecondProfileCurve
            // 
            this.btnResetSecondProfileCurve.Location = new System.Drawing.Point(4, 350);
            this.btnResetSecondProfileCurve.Name = "btnResetSecondProfileCurve";
            this.btnResetSecondProfileCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetSecondProfileCurve.TabIndex = 219;
            this.btnResetSecondProfileCurve.Text = "reset";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(4, 332);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(127, 16);
            this.label10.TabIndex = 218;
            this.label10.Text = "Second profile curve";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxProfileSecondCurve
            // 
            this.cmbxProfileSecondCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxProfileSecondCurve.Location = new System.Drawing.Point(44, 350);
            this.cmbxProfileSecondCurve.Name = "cmbxProfileSecondCurve";
            this.cmbxProfileSecondCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxProfileSecondCurve.TabIndex = 217;
            // 
            // btnResetProfileInterpulateCurve
            // 
            this.btnResetProfileInterpulateCurve.Location = new System.Drawing.Point(4, 392);
            this.btnResetProfileInterpulateCurve.Name = "btnResetProfileInterpulateCurve";
            this.btnResetProfileInterpulateCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetProfileInterpulateCurve.TabIndex = 216;
            this.btnResetProfileInterpulateCurve.Text = "reset";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(4, 374);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(127, 16);
            this.label11.TabIndex = 215;
            this.label11.Text = "Profile interpolate curve";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxProfileInterpulateCurve
            // 
            this.cmbxProfileInterpulateCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxProfileInterpulateCurve.Location = new System.Drawing.Point(44, 392);
            this.cmbxProfileInterpulateCurve.Name = "cmbxProfileInterpulateCurve";
            this.cmbxProfileInterpulateCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxProfileInterpulateCurve.TabIndex = 214;
            // 
            // cbxLockZ
            // 
            this.cbxLockZ.Location = new System.Drawing.Point(126, 204);
            this.cbxLockZ.Name = "cbxLockZ";
            this.cbxLockZ.Size = new System.Drawing.Size(55, 16);
            this.cbxLockZ.TabIndex = 213;
            this.cbxLockZ.Text = "Lock";
            this.cbxLockZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // cbxLockY
            // 
            this.cbxLockY.Location = new System.Drawing.Point(126, 162);
            this.cbxLockY.Name = "cbxLockY";
            this.cbxLockY.Size = new System.Drawing.Size(55, 16);
            this.cbxLockY.TabIndex = 212;
            this.cbxLockY.Text = "Lock";
            this.cbxLockY.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // lblRadius
            // 
            this.lblRadius.Location = new System.Drawing.Point(3, 9);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Size = new System.Drawing.Size(40, 13);
            this.lblRadius.TabIndex = 205;
            this.lblRadius.Text = "Radius";
            this.lblRadius.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRadius.Visible = false;
            // 
            // txtRadius
            // 
            this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius.Location = new System.Drawing.Point(51, 9);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(78, 20);
            this.txtRadius.TabIndex = 206;
            this.txtRadius.Text = "50";
            this.txtRadius.Visible = false;
            // 
            // cbxEditScaleZ
            // 
            this.cbxEditScaleZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScaleZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScaleZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScaleZ.Location = new System.Drawing.Point(203, 222);
            this.cbxEditScaleZ.Name = "cbxEditScaleZ";
            this.cbxEditScaleZ.Size = new System.Drawing.Size(18, 21);
            this.cbxEditScaleZ.TabIndex = 211;
            this.cbxEditScaleZ.Text = "E";
            this.cbxEditScaleZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditScaleZ, "Edit curve");
            // 
            // ctrlScaleRadius
            // 
            this.ctrlScaleRadius.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius.Image")));
            this.ctrlScaleRadius.Location = new System.Drawing.Point(130, 9);
            this.ctrlScaleRadius.Name = "ctrlScaleRadius";
            this.ctrlScaleRadius.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRadius.TabIndex = 207;
            this.ctrlScaleRadius.TabStop = false;
            this.ctrlScaleRadius.Visible = false;
            // 
            // btnResetScaleLookupCurveZ
            // 
            this.btnResetScaleLookupCurveZ.Location = new System.Drawing.Point(4, 222);
            this.btnResetScaleLookupCurveZ.Name = "btnResetScaleLookupCurveZ";
            this.btnResetScaleLookupCurveZ.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurveZ.TabIndex = 210;
            this.btnResetScaleLookupCurveZ.Text = "reset";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 204);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 16);
            this.label4.TabIndex = 209;
            this.label4.Text = "Scale modify curve Z";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxScaleCurveZ
            // 
            this.cmbxScaleCurveZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurveZ.Location = new System.Drawing.Point(44, 222);
            this.cmbxScaleCurveZ.Name = "cmbxScaleCurveZ";
            this.cmbxScaleCurveZ.Size = new System.Drawing.Size(158, 21);
            this.cmbxScaleCurveZ.TabIndex = 208;
            // 
            // cbxTube
            // 
            this.cbxTube.Location = new System.Drawing.Point(151, 8);
            this.cbxTube.Name = "cbxTube";
            this.cbxTube.Size = new System.Drawing.Size(51, 17);
            this.cbxTube.TabIndex = 204;
            this.cbxTube.Text = "Tube";
            this.cbxTube.CheckedChanged += new System.EventHandler(this.cbxTube_CheckedChanged);
            // 
            // panelSegsBParent
            // 
            this.panelSegsBParent.BackColor = System.Drawing.Color.Gray;
            this.panelSegsBParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSegsBParent.Controls.Add(this.panelSegsBChild);
            this.panelSegsBParent.Location = new System.Drawing.Point(127, 98);
            this.panelSegsBParent.Name = "panelSegsBParent";
            this.panelSegsBParent.Size = new System.Drawing.Size(94, 18);
            this.panelSegsBParent.TabIndex = 203;
            // 
            // panelSegsBChild
            // 
            this.panelSegsBChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelSegsBChild.Location = new System.Drawing.Point(0, 0);
            this.panelSegsBChild.Name = "panelSegsBChild";
            this.panelSegsBChild.Size = new System.Drawing.Size(24, 20);
            this.panelSegsBChild.TabIndex = 6;
            // 
            // panelSegsAParent
            // 
            this.panelSegsAParent.BackColor = System.Drawing.Color.Gray;
            this.panelSegsAParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSegsAParent.Controls.Add(this.panelSegsAChild);
            this.panelSegsAParent.Location = new System.Drawing.Point(127, 77);
            this.panelSegsAParent.Name = "panelSegsAParent";
            this.panelSegsAParent.Size = new System.Drawing.Size(94, 18);
            this.panelSegsAParent.TabIndex = 202;
            // 
            // panelSegsAChild
            // 
            this.panelSegsAChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelSegsAChild.Location = new System.Drawing.Point(0, 0);
            this.panelSegsAChild.Name = "panelSegsAChild";
            this.panelSegsAChild.Size = new System.Drawing.Size(24, 20);
            this.panelSegsAChild.TabIndex = 6;
            // 
            // ptxTwist
            // 
            this.ptxTwist.Image = ((System.Drawing.Image)(resources.GetObject("ptxTwist.Image")));
            this.ptxTwist.Location = new System.Drawing.Point(152, 54);
            this.ptxTwist.Name = "ptxTwist";
            this.ptxTwist.Size = new System.Drawing.Size(16, 20);
            this.ptxTwist.TabIndex = 201;
            this.ptxTwist.TabStop = false;
            // 
            // cbxEditPath
            // 
            this.cbxEditPath.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditPath.Location = new System.Drawing.Point(203, 27);
            this.cbxEditPath.Name = "cbxEditPath";
            this.cbxEditPath.Size = new System.Drawing.Size(18, 21);
            this.cbxEditPath.TabIndex = 200;
            this.cbxEditPath.Text = "E";
            this.cbxEditPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditPath, "Edit curve");
            // 
            // cbxEditTwist
            // 
            this.cbxEditTwist.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditTwist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditTwist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditTwist.Location = new System.Drawing.Point(203, 306);
            this.cbxEditTwist.Name = "cbxEditTwist";
            this.cbxEditTwist.Size = new System.Drawing.Size(18, 21);
            this.cbxEditTwist.TabIndex = 199;
            this.cbxEditTwist.Text = "E";
            this.cbxEditTwist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditTwist, "Edit curve");
            // 
            // cbxEditMove
            // 
            this.cbxEditMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditMove.Location = new System.Drawing.Point(203, 264);
            this.cbxEditMove.Name = "cbxEditMove";
            this.cbxEditMove.Size = new System.Drawing.Size(18, 21);
            this.cbxEditMove.TabIndex = 198;
            this.cbxEditMove.Text = "E";
            this.cbxEditMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditMove, "Edit curve");
            // 
            // cbxEditRadius
            // 
            this.cbxEditRadius.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditRadius.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditRadius.Location = new System.Drawing.Point(203, 138);
            this.cbxEditRadius.Name = "cbxEditRadius";
            this.cbxEditRadius.Size = new System.Drawing.Size(18, 21);
            this.cbxEditRadius.TabIndex = 197;
            this.cbxEditRadius.Text = "E";
            this.cbxEditRadius.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditRadius, "Edit curve");
            // 
            // cbxEditScale
            // 
            this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScale.Location = new System.Drawing.Point(203, 180);
            this.cbxEditScale.Name = "cbxEditScale";
            this.cbxEditScale.Size = new System.Drawing.Size(18, 21);
            this.cbxEditScale.TabIndex = 196;
            this.cbxEditScale.Text = "E";
            this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditScale, "Edit curve");
            // 
            // btnResetMoveScaleLookupCurve
            // 
            this.btnResetMoveScaleLookupCurve.Location = new System.Drawing.Point(4, 264);
            this.btnResetMoveScaleLookupCurve.Name = "btnResetMoveScaleLookupCurve";
            this.btnResetMoveScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetMoveScaleLookupCurve.TabIndex = 189;
            this.btnResetMoveScaleLookupCurve.Text = "reset";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 246);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(127, 16);
            this.label8.TabIndex = 188;
            this.label8.Text = "Move modify curve";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxMoveScaleCurve
            // 
            this.cmbxMoveScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMoveScaleCurve.Location = new System.Drawing.Point(44, 264);
            this.cmbxMoveScaleCurve.Name = "cmbxMoveScaleCurve";
            this.cmbxMoveScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxMoveScaleCurve.TabIndex = 187;
            // 
            // btnResetTwistScaleLookupCurve
            // 
            this.btnResetTwistScaleLookupCurve.Location = new System.Drawing.Point(4, 306);
            this.btnResetTwistScaleLookupCurve.Name = "btnResetTwistScaleLookupCurve";
            this.btnResetTwistScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetTwistScaleLookupCurve.TabIndex = 186;
            this.btnResetTwistScaleLookupCurve.Text = "reset";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 288);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 16);
            this.label5.TabIndex = 185;
            this.label5.Text = "Twist modify curve";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxTwistScaleCurve
            // 
            this.cmbxTwistScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTwistScaleCurve.Location = new System.Drawing.Point(44, 306);
            this.cmbxTwistScaleCurve.Name = "cmbxTwistScaleCurve";
            this.cmbxTwistScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxTwistScaleCurve.TabIndex = 184;
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(4, 9);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(109, 16);
            this.lblPath.TabIndex = 183;
            this.lblPath.Text = "Path curve (CurveB)";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Location = new System.Drawing.Point(5, 26);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(197, 21);
            this.cmbxPathCurve.TabIndex = 182;
            // 
            // btnResetScaleLookupCurve
            // 
            this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(4, 180);
            this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
            this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurve.TabIndex = 181;
            this.btnResetScaleLookupCurve.Text = "reset";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 162);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 16);
            this.label7.TabIndex = 180;
            this.label7.Text = "Scale modify curve Y";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxScaleCurve
            // 
            this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurve.Location = new System.Drawing.Point(44, 180);
            this.cmbxScaleCurve.Name = "cmbxScaleCurve";
            this.cmbxScaleCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxScaleCurve.TabIndex = 179;
            // 
            // btnResetRadiusLookupCurve
            // 
            this.btnResetRadiusLookupCurve.Location = new System.Drawing.Point(4, 138);
            this.btnResetRadiusLookupCurve.Name = "btnResetRadiusLookupCurve";
            this.btnResetRadiusLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetRadiusLookupCurve.TabIndex = 178;
            this.btnResetRadiusLookupCurve.Text = "reset";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 120);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(126, 16);
            this.label6.TabIndex = 177;
            this.label6.Text = "Radius modify curve";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxRadiusCurve
            // 
            this.cmbxRadiusCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRadiusCurve.Location = new System.Drawing.Point(44, 138);
            this.cmbxRadiusCurve.Name = "cmbxRadiusCurve";
            this.cmbxRadiusCurve.Size = new System.Drawing.Size(158, 21);
            this.cmbxRadiusCurve.TabIndex = 176;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 160;
            this.label1.Text = "SegsA";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCurveASegs
            // 
            this.nudCurveASegs.Location = new System.Drawing.Point(63, 77);
            this.nudCurveASegs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudCurveASegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurveASegs.Name = "nudCurveASegs";
            this.nudCurveASegs.Size = new System.Drawing.Size(64, 20);
            this.nudCurveASegs.TabIndex = 159;
            this.nudCurveASegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 162;
            this.label2.Text = "SegsB";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCurveBSegs
            // 
            this.nudCurveBSegs.Location = new System.Drawing.Point(63, 98);
            this.nudCurveBSegs.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudCurveBSegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurveBSegs.Name = "nudCurveBSegs";
            this.nudCurveBSegs.Size = new System.Drawing.Size(64, 20);
            this.nudCurveBSegs.TabIndex = 161;
            this.nudCurveBSegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 165;
            this.label3.Text = "Twists";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumTwist
            // 
            this.nudNumTwist.DecimalPlaces = 4;
            this.nudNumTwist.Location = new System.Drawing.Point(63, 55);
            this.nudNumTwist.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudNumTwist.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nudNumTwist.Name = "nudNumTwist";
            this.nudNumTwist.Size = new System.Drawing.Size(89, 20);
            this.nudNumTwist.TabIndex = 164;
            // 
            // cbxGenerateSpline
            // 
            this.cbxGenerateSpline.Location = new System.Drawing.Point(8, 521);
            this.cbxGenerateSpline.Name = "cbxGenerateSpline";
            this.cbxGenerateSpline.Size = new System.Drawing.Size(104, 16);
            this.cbxGenerateSpline.TabIndex = 171;
            this.cbxGenerateSpline.Text = "Generate spline";
            // 
            // cbxAutoOrientA
            // 
            this.cbxAutoOrientA.Location = new System.Drawing.Point(144, 515);
            this.cbxAutoOrientA.Name = "cbxAutoOrientA";
            this.cbxAutoOrientA.Size = new System.Drawing.Size(120, 24);
            this.cbxAutoOrientA.TabIndex = 163;
            this.cbxAutoOrientA.Text = "Auto orient CurveA";
            this.cbxAutoOrientA.Visible = false;
            // 
            // CurveSlideCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveSlideCtrl";
            this.Size = new System.Drawing.Size(232, 628);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).EndInit();
            this.panelSegsBParent.ResumeLayout(false);
            this.panelSegsAParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
            this.ResumeLayout(false);

		}
        /// <summary>
        /// The three parameterless hooks carry no data; the owner reads the new state back through
        /// this control's properties and public fields.
        /// </summary>
        public delegate void OnConstraintAxisChanged();
        public delegate void OnInputValueChanged();
        public delegate void OnLineListCornerScaleOptionChanged();
        public OnConstraintAxisChanged onConstraintAxisChanged;
        public OnInputValueChanged onInputValueChanged;

        public OnLineListCornerScaleOptionChanged onLineListCornerScaleOptionChanged;
        public GroupBox gbxMain;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.NumericUpDown nudCurveASegs;
		public System.Windows.Forms.NumericUpDown nudCurveBSegs;
		public System.Windows.Forms.CheckBox cbxAutoOrientA;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.NumericUpDown nudNumTwist;
		private System.Windows.Forms.CheckBox cbxGenerateSpline;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.CheckBox cbxApply;
		public System.Windows.Forms.Button btnResetScaleLookupCurve;
		private System.Windows.Forms.Label label7;
		public System.Windows.Forms.ComboBox cmbxScaleCurve;
		public System.Windows.Forms.Button btnResetRadiusLookupCurve;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.ComboBox cmbxRadiusCurve;
		private System.Windows.Forms.Label lblPath;
		public System.Windows.Forms.ComboBox cmbxPathCurve;
		public System.Windows.Forms.CheckBox cbxFlipPoly;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.Button btnResetTwistScaleLookupCurve;
		public System.Windows.Forms.ComboBox cmbxTwistScaleCurve;
		public System.Windows.Forms.Button btnResetMoveScaleLookupCurve;
		public System.Windows.Forms.ComboBox cmbxMoveScaleCurve;
		public System.Windows.Forms.CheckBox cbxEditTwist;
		public System.Windows.Forms.CheckBox cbxEditMove;
		public System.Windows.Forms.CheckBox cbxEditRadius;
		public System.Windows.Forms.CheckBox cbxEditScale;
		public System.Windows.Forms.CheckBox cbxEditPath;
		private ToolTip toolTip1;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.RadioButton rdbX;
		public System.Windows.Forms.RadioButton rdbY;
		public System.Windows.Forms.RadioButton rdbZ;
		private System.Windows.Forms.Panel panelSegsBParent;
		private System.Windows.Forms.Panel panelSegsBChild;
		private System.Windows.Forms.Panel panelSegsAParent;
		private System.Windows.Forms.Panel panelSegsAChild;
		private System.Windows.Forms.PictureBox ptxTwist;
		public System.Windows.Forms.CheckBox cbxScaleAtLineListPathCorners;
		public System.Windows.Forms.CheckBox cbxTube;
        private PictureBox ctrlScaleRadius;
        private TextBox txtRadius;
        private Label lblRadius;
        public System.Windows.Forms.CheckBox btnE;
        public System.Windows.Forms.CheckBox cbxUsePathCurveTangentSpaces;
        public System.Windows.Forms.CheckBox cbxAutoOrient;
        public CheckBox cbxEditScaleZ;
        public System.Windows.Forms.Button btnResetScaleLookupCurveZ;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbxScaleCurveZ;
        public CheckBox cbxLockZ;
        public CheckBox cbxLockY;
        public CheckBox cbxExitProfileInterpulate;
        public CheckBox cbxExitProfileSecond;
        public System.Windows.Forms.Button btnResetSecondProfileCurve;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.ComboBox cmbxProfileSecondCurve;
        public System.Windows.Forms.Button btnResetProfileInterpulateCurve;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.ComboBox cmbxProfileInterpulateCurve;
        private PictureBox ptxRotation;
        private Label lblRotation;
        public NumericUpDown nudNumRotation;
        private IContainer components;
        /// <summary>
        /// Remembers which axis radio button was pressed and whether it was already checked at
        /// MouseDown, so MouseUp can toggle it off.
        /// </summary>
        private RadioButton mouseDownToolRDBButton;
        private bool mouseDownToolRDBButtonChecked;
        public delegate void OnInitializeTubeRadiusValue();
        public OnInitializeTubeRadiusValue onInitializeTubeRadiusValue;
        public delegate void BtnClick(object sender, EventArgs e);
        public BtnClick cbxApplyClick;
        public BtnClick btnEClick;
        /// <summary>
        /// Lets an axis radio act as a toggle. If X was already checked on MouseDown, the click
        /// keeps it checked and this unchecks it, leaving no axis chosen. If X was unchecked, the
        /// click checks it and nothing is undone here. Clearing the field afterwards keeps a later
        /// MouseUp from acting on a stale button.
        /// </summary>
        private void rdbAxis_MouseUp(object sender, MouseEventArgs e)
        {
            if (mouseDownToolRDBButton != null && mouseDownToolRDBButtonChecked)
            {
                mouseDownToolRDBButton.Checked = false;
            }
            mouseDownToolRDBButton = null;
        }
        /// <summary>
        /// Only the X, Y and Z radio buttons subscribe to this, so the cast always gets a
        /// RadioButton.
        /// </summary>
        private void rdbAxis_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownToolRDBButton = sender as RadioButton;
            mouseDownToolRDBButtonChecked = mouseDownToolRDBButton.Checked;
        }
        /// <summary>
        /// Shared by X, Y and Z. Switching from X to Y raises CheckedChanged on both buttons, so
        /// the hook runs twice; toggling one off through MouseUp runs it once.
        /// </summary>
        private void rdbY_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
            {
                onConstraintAxisChanged();
            }
        }
        /// <summary>
        /// The single funnel that carries twist, rotation, segment and lock-scale changes to the
        /// owner.
        /// </summary>
        private void OnNudValueChanged()
        {
            if (onInputValueChanged != null)
            {
                onInputValueChanged();
            }
        }

        /// <summary>
        /// Only this checkbox uses a separate hook, so the owner can handle the corner-scale option
        /// apart from ordinary input changes.
        /// </summary>
        private void cbxScaleAtLineListPathCorners_CheckedChanged(object sender, EventArgs e)
        {
            if (onLineListCornerScaleOptionChanged != null)
            {
                onLineListCornerScaleOptionChanged();
            }
        }

        /// <summary>
        /// The owner is notified before the visibility switch. Tube mode shows the radius and
        /// rotation inputs and hides the path curve selector and its edit toggle; clearing it does
        /// the reverse.
        /// </summary>
        private void cbxTube_CheckedChanged(object sender, EventArgs e)
        {
            if (onInputValueChanged != null)
            {
                onInputValueChanged();
            }
            lblRadius.Visible = cbxTube.Checked;
            txtRadius.Visible = cbxTube.Checked;
            ctrlScaleRadius.Visible = cbxTube.Checked;

            lblRotation.Visible = cbxTube.Checked;
            nudNumRotation.Visible = cbxTube.Checked;
            ptxRotation.Visible = cbxTube.Checked;

            lblPath.Visible = !cbxTube.Checked;
            cmbxPathCurve.Visible = !cbxTube.Checked;
            cbxEditPath.Visible = !cbxTube.Checked;
        }

        /// <summary>
        /// Public, so the owner can also call it to force the same notification that a radius edit
        /// gives.
        /// </summary>
        public void OnRadiusValueChanged()
        {
            if (onInputValueChanged != null)
            {
                onInputValueChanged();
            }
        }
        /// <summary>
        /// The sender and drag arguments are ignored; only the owner hook runs.
        /// </summary>
        private void InitializeTubeRadiusValue(NTxtUnitPair sender, int drag)
        {
            if (onInitializeTubeRadiusValue != null)
            {
                onInitializeTubeRadiusValue();
            }
        }

        /// <summary>
        /// The tangent-space and auto-orient options reuse the axis-constraint hook, so the owner
        /// handles all three through one callback.
        /// </summary>
        private void cbxUsePathCurveTangentSpaces_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
            {
                onConstraintAxisChanged();
            }
        }

        private void cbxAutoOrient_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
            {
                onConstraintAxisChanged();
            }
        }

        /// <summary>
        /// Shared by both Lock boxes. It notifies only when the Y or Z scale curve combo has a
        /// selection (SelectedIndex above −1); with neither selected, a lock change causes no
        /// update.
        /// </summary>
        private void cbxLockY_CheckedChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex > -1 || cmbxScaleCurveZ.SelectedIndex > -1)
            {
                OnNudValueChanged();
            }
        }
        /// <summary>
        /// Forwards the Apply click with the original sender and arguments so the owner can tell
        /// which control raised it.
        /// </summary>
        private void cbxApply_Click(object sender, EventArgs e)
        {
            if (cbxApplyClick != null)
            {
                cbxApplyClick(sender, e);
            }
        }
        /// <summary>
        /// The "E" button forwards the same way; with btnEClick unassigned the click does nothing.
        /// </summary>
        private void btnE_Click(object sender, EventArgs e)
        {
            if (btnEClick != null)
            {
                btnEClick(sender, e);
            }
        }
    }
}
