/*
 * A settings panel for lofting between two curves: segment counts, twist count, tube radius, an
 * axis constraint, lookup-curve pickers and option checkboxes. Owners read the settings through
 * public fields and read-only properties. The panel computes no geometry itself. Most edits are
 * forwarded through public delegate fields that the owner assigns, and an unassigned delegate
 * turns that event into a no-op. The constructor builds the designer controls first, then wraps
 * the numeric inputs in helper pairs that all report to OnNudValueChanged, so the owner hears
 * about twist and segment changes through the single onInputValueChanged callback.
 */
namespace LanlaNor.AnimationDesign {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class CurveLoftCtrl : System.Windows.Forms.UserControl {
        /// <summary>
        /// The axis radio button under the pointer at mouse down, or null when no press is in
        /// progress.
        /// </summary>
        private System.Windows.Forms.RadioButton mouseDownToolRDBButton;
        /// <summary>
        /// Whether that button was already checked before the press, so a click on the checked axis
        /// can toggle it off on mouse up.
        /// </summary>
        private bool mouseDownToolRDBButtonChecked = false;

        private NudPtxPair nudPtxPairTwists;
        public NudCtrlPair nudCtrlPairSegsA;
        public NudCtrlPair nudCtrlPairSegsB;
        /// <summary>
        /// Cycles focus among the radius text box, the twist box and both segment boxes when TAB is
        /// pressed; TabControlFocused reads its flag.
        /// </summary>
        private TabControlCycler tabControlCycler;

        public NTxtUnitPair nTxtPairRadius;
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public System.Windows.Forms.GroupBox gbxMain;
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
        private System.Windows.Forms.ToolTip toolTip1;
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
        private System.Windows.Forms.PictureBox ctrlScaleRadius;
        private System.Windows.Forms.TextBox txtRadius;
        private System.Windows.Forms.Label lblRadius;
        public System.Windows.Forms.CheckBox btnE;
        public System.Windows.Forms.CheckBox cbxUsePathCurveTangentSpaces;
        public System.Windows.Forms.CheckBox cbxAutoOrient;
        public System.Windows.Forms.CheckBox cbxEditScaleZ;
        public System.Windows.Forms.Button btnResetScaleLookupCurveZ;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbxScaleCurveZ;
        public System.Windows.Forms.CheckBox cbxLockZ;
        public System.Windows.Forms.CheckBox cbxLockY;
        public System.Windows.Forms.CheckBox cbxExitProfileInterpulate;
        public System.Windows.Forms.CheckBox cbxExitProfileSecond;
        public System.Windows.Forms.Button btnResetSecondProfileCurve;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.ComboBox cmbxProfileSecondCurve;
        public System.Windows.Forms.Button btnResetProfileInterpulateCurve;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.ComboBox cmbxProfileInterpulateCurve;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.CheckBox cbxEvenPathSegments;
        public System.Windows.Forms.CheckBox cbxReverseCurveOrder;
        private System.ComponentModel.IContainer components;



        /// <summary>
        /// GRAPHIC WINDOW OBJECT
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow {
            get {
                // The cast throws InvalidCastException if the form's graphic window is any other
                // type, and mainForm is null until the constructor has run.
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        public bool UsingSplineTangentSpaceMatrix {
            get {
                return cbxUsePathCurveTangentSpaces.Checked;
            }
        }
        public bool AutoOrient {
            get {
                return cbxAutoOrient.Checked;
            }
        }
        public bool GenerageSpline {
            get {
                return cbxGenerateSpline.Checked;
            }
        }
        public bool ScaleAtLineListCorners {
            get {
                return cbxScaleAtLineListPathCorners.Checked;
            }
        }
        public bool RoundTubeStyle {
            get {
                return cbxTube.Checked;
            }
        }
        public bool ScaleLockedY {
            get {
                return cbxLockY.Checked;
            }
        }
        public bool ScaleLockedZ {
            get {
                return cbxLockZ.Checked;
            }
        }

        /// <summary>
        /// Get the focused tab control flag for keyboard commands
        /// </summary>
        public bool TabControlFocused {
            get {
                return tabControlCycler.ControlFocused;
            }
        }

        /// <summary>
        /// GET TUBE RADUIS
        /// </summary>
        public float TubeRadius {
            get {
                return nTxtPairRadius.Value;
            }
        }

        /// <summary>
        /// Holds the edit-curve toggle checkboxes that OnActivate resets; each entry must be a
        /// CheckBox because OnActivate casts them in its loop.
        /// </summary>
        ArrayList arEditBtns = new ArrayList();

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public CurveLoftCtrl(AnimationDesignForm mainForm, VertexModControl parent) {
            // Must run first, because everything below wraps or registers controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            this.mainForm = mainForm;

           this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // The panel starts hidden.
            Visible = false;

            AbstractGraphicWindow.AddToolTipControl(toolTip1);

/* set focused to the next window if TAB key is pressed */
            this.tabControlCycler = new TabControlCycler(mainForm, new Control[] {
                this.txtRadius,
                this.nudNumTwist,
                this.nudCurveASegs,
                this.nudCurveBSegs});

/* numeric shaping value nud objects */

            this.nudPtxPairTwists = new NudPtxPair(
                this.nudNumTwist,
                this.ptxTwist,
                new NudPtxPair.OnValueChanged(this.OnNudValueChanged),
                false, true, 1f, 0f);

            // All three callbacks go to OnNudValueChanged, so a typed value, a stepped value and a
            // scrolled value alike reach onInputValueChanged.
            this.nudCtrlPairSegsA = new NudCtrlPair(this.nudCurveASegs, this.panelSegsAParent, this.panelSegsAChild, 1);
            nudCtrlPairSegsA.onValueChanged = new NudCtrlPair.OnValueChanged(OnNudValueChanged);
            nudCtrlPairSegsA.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnNudValueChanged);
            nudCtrlPairSegsA.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnNudValueChanged);
            nudCtrlPairSegsA.refMaxCtrlDisplayValue = new ReferenceFloat(200);

            // Wired the same way as the SegsA pair.
            this.nudCtrlPairSegsB = new NudCtrlPair(this.nudCurveBSegs, this.panelSegsBParent, this.panelSegsBChild, 1);
            nudCtrlPairSegsB.onValueChanged = new NudCtrlPair.OnValueChanged(OnNudValueChanged);
            nudCtrlPairSegsB.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnNudValueChanged);
            nudCtrlPairSegsB.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnNudValueChanged);
            nudCtrlPairSegsB.refMaxCtrlDisplayValue = new ReferenceFloat(200);

/* Radius relational controls */
            nTxtPairRadius = new NTxtUnitPair(
                mainForm,
                txtRadius,
                ctrlScaleRadius,
                8,
                4,
                false,
                new NTxtUnitPair.OnValueChanged(OnRadiusValueChanged),
                new NTxtUnitPair.InitializeValue(InitializeTubeRadiusValue));

            // TubeRadius therefore reports 0 until the pair's value changes.
            nTxtPairRadius.Value = 0;

            CheckBoxTwin.Create(new Control[] {
                btnResetRadiusLookupCurve,
                btnResetScaleLookupCurve,
                btnResetScaleLookupCurveZ,
                btnResetMoveScaleLookupCurve,
                btnResetTwistScaleLookupCurve,
            });

            // Five toggles are listed; cbxEditPath is not among them, so OnActivate leaves it as
            // it is.
            arEditBtns.AddRange(new object[] {
                cbxEditRadius,
                cbxEditScale,
                cbxEditScaleZ,
                cbxEditMove,
                cbxEditTwist
            });

            CheckBoxTwin.Create(arEditBtns);

            // cbxApply and btnE have AutoCheck off, so clicking them does not change their checked
            // state; their clicks are passed to the owner.
            new CheckBoxTwin(cbxApply, new EventHandler(this.cbxApply_Click));
            new CheckBoxTwin(btnE, new EventHandler(this.btnE_Click));
        }

        /// <summary>
        /// INITIALIZE THE BUTTON SETTINGS
        /// </summary>
        public void OnActivate() {
            // Unchecking a box that was checked raises its CheckedChanged event.
            foreach (CheckBox cbx in arEditBtns) {
                cbx.Checked = false;
            }
        }

        /// <summary>
        /// DISPOSE RESOURCES
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. groupBox2 is created hidden, and it holds the tube, axis, path, twist
        /// and lock controls. Several events share handlers: all three axis radios use
        /// rdbY_CheckedChanged and the mouse handlers, cbxLockZ uses the cbxLockY handler, and the
        /// even-segments and reverse-order boxes use the tangent-spaces handler. Twists range from
        /// -1000 to 1000 with four decimals. SegsA ranges from 1 to 10000 and SegsB from 1 to
        /// 1000000, both defaulting to 12.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveLoftCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxReverseCurveOrder = new System.Windows.Forms.CheckBox();
            this.cbxEvenPathSegments = new System.Windows.Forms.CheckBox();
            this.panelSegsBParent = new System.Windows.Forms.Panel();
            this.panelSegsBChild = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
            this.cbxLockY = new System.Windows.Forms.CheckBox();
            this.cbxTube = new System.Windows.Forms.CheckBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.txtRadius = new System.Windows.Forms.TextBox();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.cbxExitProfileInterpulate = new System.Windows.Forms.CheckBox();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.lblRadius = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxEditPath = new System.Windows.Forms.CheckBox();
            this.cbxScaleAtLineListPathCorners = new System.Windows.Forms.CheckBox();
            this.cbxExitProfileSecond = new System.Windows.Forms.CheckBox();
            this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.btnResetSecondProfileCurve = new System.Windows.Forms.Button();
            this.ptxTwist = new System.Windows.Forms.PictureBox();
            this.cbxGenerateSpline = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbxProfileSecondCurve = new System.Windows.Forms.ComboBox();
            this.cbxAutoOrientA = new System.Windows.Forms.CheckBox();
            this.btnResetProfileInterpulateCurve = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbxTwistScaleCurve = new System.Windows.Forms.ComboBox();
            this.cmbxProfileInterpulateCurve = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxLockZ = new System.Windows.Forms.CheckBox();
            this.btnResetTwistScaleLookupCurve = new System.Windows.Forms.Button();
            this.cmbxMoveScaleCurve = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
            this.cbxEditScaleZ = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnResetScaleLookupCurveZ = new System.Windows.Forms.Button();
            this.btnResetMoveScaleLookupCurve = new System.Windows.Forms.Button();
            this.cbxEditMove = new System.Windows.Forms.CheckBox();
            this.cmbxScaleCurveZ = new System.Windows.Forms.ComboBox();
            this.cbxEditTwist = new System.Windows.Forms.CheckBox();
            this.panelSegsAParent = new System.Windows.Forms.Panel();
            this.panelSegsAChild = new System.Windows.Forms.Panel();
            this.cbxUsePathCurveTangentSpaces = new System.Windows.Forms.CheckBox();
            this.cbxEditRadius = new System.Windows.Forms.CheckBox();
            this.btnE = new System.Windows.Forms.CheckBox();
            this.cbxEditScale = new System.Windows.Forms.CheckBox();
            this.cbxApply = new System.Windows.Forms.CheckBox();
            this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnResetRadiusLookupCurve = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.nudCurveBSegs = new System.Windows.Forms.NumericUpDown();
            this.cmbxRadiusCurve = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nudCurveASegs = new System.Windows.Forms.NumericUpDown();
            this.cbxFlipPoly = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.panelSegsBParent.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
            this.panelSegsAParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxReverseCurveOrder);
            this.gbxMain.Controls.Add(this.cbxEvenPathSegments);
            this.gbxMain.Controls.Add(this.panelSegsBParent);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.panelSegsAParent);
            this.gbxMain.Controls.Add(this.cbxUsePathCurveTangentSpaces);
            this.gbxMain.Controls.Add(this.cbxEditRadius);
            this.gbxMain.Controls.Add(this.btnE);
            this.gbxMain.Controls.Add(this.cbxEditScale);
            this.gbxMain.Controls.Add(this.cbxApply);
            this.gbxMain.Controls.Add(this.btnResetScaleLookupCurve);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cmbxScaleCurve);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.btnResetRadiusLookupCurve);
            this.gbxMain.Controls.Add(this.label7);
            this.gbxMain.Controls.Add(this.label6);
            this.gbxMain.Controls.Add(this.nudCurveBSegs);
            this.gbxMain.Controls.Add(this.cmbxRadiusCurve);
            this.gbxMain.Controls.Add(this.label2);
            this.gbxMain.Controls.Add(this.nudCurveASegs);
            this.gbxMain.Controls.Add(this.cbxFlipPoly);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(232, 494);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cbxReverseCurveOrder
            // 
            this.cbxReverseCurveOrder.Location = new System.Drawing.Point(6, 230);
            this.cbxReverseCurveOrder.Name = "cbxReverseCurveOrder";
            this.cbxReverseCurveOrder.Size = new System.Drawing.Size(123, 17);
            this.cbxReverseCurveOrder.TabIndex = 214;
            this.cbxReverseCurveOrder.Text = "Reverse curve order";
            this.cbxReverseCurveOrder.CheckedChanged += new System.EventHandler(this.cbxUsePathCurveTangentSpaces_CheckedChanged);
            // 
            // cbxEvenPathSegments
            // 
            this.cbxEvenPathSegments.Location = new System.Drawing.Point(7, 190);
            this.cbxEvenPathSegments.Name = "cbxEvenPathSegments";
            this.cbxEvenPathSegments.Size = new System.Drawing.Size(123, 17);
            this.cbxEvenPathSegments.TabIndex = 213;
            this.cbxEvenPathSegments.Text = "Even path segments";
            this.cbxEvenPathSegments.CheckedChanged += new System.EventHandler(this.cbxUsePathCurveTangentSpaces_CheckedChanged);
            // 
            // panelSegsBParent
            // 
            this.panelSegsBParent.BackColor = System.Drawing.Color.Gray;
            this.panelSegsBParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSegsBParent.Controls.Add(this.panelSegsBChild);
            this.panelSegsBParent.Location = new System.Drawing.Point(129, 37);
            this.panelSegsBParent.Name = "panelSegsBParent";
            this.panelSegsBParent.Size = new System.Drawing.Size(97, 18);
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
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ctrlScaleRadius);
            this.groupBox2.Controls.Add(this.cbxLockY);
            this.groupBox2.Controls.Add(this.cbxTube);
            this.groupBox2.Controls.Add(this.rdbZ);
            this.groupBox2.Controls.Add(this.txtRadius);
            this.groupBox2.Controls.Add(this.rdbY);
            this.groupBox2.Controls.Add(this.cbxExitProfileInterpulate);
            this.groupBox2.Controls.Add(this.rdbX);
            this.groupBox2.Controls.Add(this.lblRadius);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.cbxEditPath);
            this.groupBox2.Controls.Add(this.cbxScaleAtLineListPathCorners);
            this.groupBox2.Controls.Add(this.cbxExitProfileSecond);
            this.groupBox2.Controls.Add(this.cbxAutoOrient);
            this.groupBox2.Controls.Add(this.lblPath);
            this.groupBox2.Controls.Add(this.cmbxPathCurve);
            this.groupBox2.Controls.Add(this.btnResetSecondProfileCurve);
            this.groupBox2.Controls.Add(this.ptxTwist);
            this.groupBox2.Controls.Add(this.cbxGenerateSpline);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.cmbxProfileSecondCurve);
            this.groupBox2.Controls.Add(this.cbxAutoOrientA);
            this.groupBox2.Controls.Add(this.btnResetProfileInterpulateCurve);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.cmbxTwistScaleCurve);
            this.groupBox2.Controls.Add(this.cmbxProfileInterpulateCurve);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cbxLockZ);
            this.groupBox2.Controls.Add(this.btnResetTwistScaleLookupCurve);
            this.groupBox2.Controls.Add(this.cmbxMoveScaleCurve);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.nudNumTwist);
            this.groupBox2.Controls.Add(this.cbxEditScaleZ);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.btnResetScaleLookupCurveZ);
            this.groupBox2.Controls.Add(this.btnResetMoveScaleLookupCurve);
            this.groupBox2.Controls.Add(this.cbxEditMove);
            this.groupBox2.Controls.Add(this.cmbxScaleCurveZ);
            this.groupBox2.Controls.Add(this.cbxEditTwist);
            this.groupBox2.Location = new System.Drawing.Point(14, 430);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(175, 416);
            this.groupBox2.TabIndex = 212;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            this.groupBox2.Visible = false;
            // 
            // ctrlScaleRadius
            // 
            this.ctrlScaleRadius.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius.Image")));
            this.ctrlScaleRadius.Location = new System.Drawing.Point(140, 74);
            this.ctrlScaleRadius.Name = "ctrlScaleRadius";
            this.ctrlScaleRadius.Size = new System.Drawing.Size(16, 20);
            this.ctrlScaleRadius.TabIndex = 207;
            this.ctrlScaleRadius.TabStop = false;
            this.ctrlScaleRadius.Visible = false;
            // 
            // cbxLockY
            // 
            this.cbxLockY.Location = new System.Drawing.Point(129, 148);
            this.cbxLockY.Name = "cbxLockY";
            this.cbxLockY.Size = new System.Drawing.Size(55, 16);
            this.cbxLockY.TabIndex = 212;
            this.cbxLockY.Text = "Lock";
            this.cbxLockY.Visible = false;
            this.cbxLockY.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // cbxTube
            // 
            this.cbxTube.Location = new System.Drawing.Point(132, 57);
            this.cbxTube.Name = "cbxTube";
            this.cbxTube.Size = new System.Drawing.Size(51, 16);
            this.cbxTube.TabIndex = 204;
            this.cbxTube.Text = "Tube";
            this.cbxTube.CheckedChanged += new System.EventHandler(this.cbxTube_CheckedChanged);
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(157, 17);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(28, 14);
            this.rdbZ.TabIndex = 178;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // txtRadius
            // 
            this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRadius.Location = new System.Drawing.Point(61, 34);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new System.Drawing.Size(72, 20);
            this.txtRadius.TabIndex = 206;
            this.txtRadius.Text = "50";
            this.txtRadius.Visible = false;
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(123, 17);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(28, 14);
            this.rdbY.TabIndex = 177;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // cbxExitProfileInterpulate
            // 
            this.cbxExitProfileInterpulate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExitProfileInterpulate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExitProfileInterpulate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExitProfileInterpulate.Location = new System.Drawing.Point(167, 186);
            this.cbxExitProfileInterpulate.Name = "cbxExitProfileInterpulate";
            this.cbxExitProfileInterpulate.Size = new System.Drawing.Size(18, 20);
            this.cbxExitProfileInterpulate.TabIndex = 221;
            this.cbxExitProfileInterpulate.Text = "E";
            this.cbxExitProfileInterpulate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxExitProfileInterpulate, "Edit curve");
            this.cbxExitProfileInterpulate.Visible = false;
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(89, 17);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(28, 14);
            this.rdbX.TabIndex = 176;
            this.rdbX.Text = "X";
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            this.rdbX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            // 
            // lblRadius
            // 
            this.lblRadius.Location = new System.Drawing.Point(17, 32);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Size = new System.Drawing.Size(48, 20);
            this.lblRadius.TabIndex = 205;
            this.lblRadius.Text = "Radius";
            this.lblRadius.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRadius.Visible = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(7, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 14);
            this.label9.TabIndex = 175;
            this.label9.Text = "Axis Constraint";
            // 
            // cbxEditPath
            // 
            this.cbxEditPath.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditPath.Location = new System.Drawing.Point(166, 74);
            this.cbxEditPath.Name = "cbxEditPath";
            this.cbxEditPath.Size = new System.Drawing.Size(18, 20);
            this.cbxEditPath.TabIndex = 200;
            this.cbxEditPath.Text = "E";
            this.cbxEditPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditPath, "Edit curve");
            // 
            // cbxScaleAtLineListPathCorners
            // 
            this.cbxScaleAtLineListPathCorners.Checked = true;
            this.cbxScaleAtLineListPathCorners.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxScaleAtLineListPathCorners.Location = new System.Drawing.Point(107, 382);
            this.cbxScaleAtLineListPathCorners.Name = "cbxScaleAtLineListPathCorners";
            this.cbxScaleAtLineListPathCorners.Size = new System.Drawing.Size(178, 16);
            this.cbxScaleAtLineListPathCorners.TabIndex = 179;
            this.cbxScaleAtLineListPathCorners.Text = "Scale at path sharp corners";
            this.cbxScaleAtLineListPathCorners.Visible = false;
            this.cbxScaleAtLineListPathCorners.CheckedChanged += new System.EventHandler(this.cbxScaleAtLineListPathCorners_CheckedChanged);
            // 
            // cbxExitProfileSecond
            // 
            this.cbxExitProfileSecond.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExitProfileSecond.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExitProfileSecond.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExitProfileSecond.Location = new System.Drawing.Point(167, 148);
            this.cbxExitProfileSecond.Name = "cbxExitProfileSecond";
            this.cbxExitProfileSecond.Size = new System.Drawing.Size(18, 20);
            this.cbxExitProfileSecond.TabIndex = 220;
            this.cbxExitProfileSecond.Text = "E";
            this.cbxExitProfileSecond.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxExitProfileSecond, "Edit curve");
            this.cbxExitProfileSecond.Visible = false;
            // 
            // cbxAutoOrient
            // 
            this.cbxAutoOrient.Location = new System.Drawing.Point(5, 352);
            this.cbxAutoOrient.Name = "cbxAutoOrient";
            this.cbxAutoOrient.Size = new System.Drawing.Size(180, 16);
            this.cbxAutoOrient.TabIndex = 211;
            this.cbxAutoOrient.Text = "Auto orient";
            this.cbxAutoOrient.Visible = false;
            this.cbxAutoOrient.CheckedChanged += new System.EventHandler(this.cbxAutoOrient_CheckedChanged);
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(6, 57);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(109, 16);
            this.lblPath.TabIndex = 183;
            this.lblPath.Text = "Path curve (CurveB)";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Location = new System.Drawing.Point(7, 73);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(157, 21);
            this.cmbxPathCurve.TabIndex = 182;
            // 
            // btnResetSecondProfileCurve
            // 
            this.btnResetSecondProfileCurve.Location = new System.Drawing.Point(6, 298);
            this.btnResetSecondProfileCurve.Name = "btnResetSecondProfileCurve";
            this.btnResetSecondProfileCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetSecondProfileCurve.TabIndex = 219;
            this.btnResetSecondProfileCurve.Text = "reset";
            this.btnResetSecondProfileCurve.Visible = false;
            // 
            // ptxTwist
            // 
            this.ptxTwist.Image = ((System.Drawing.Image)(resources.GetObject("ptxTwist.Image")));
            this.ptxTwist.Location = new System.Drawing.Point(151, 119);
            this.ptxTwist.Name = "ptxTwist";
            this.ptxTwist.Size = new System.Drawing.Size(16, 20);
            this.ptxTwist.TabIndex = 201;
            this.ptxTwist.TabStop = false;
            // 
            // cbxGenerateSpline
            // 
            this.cbxGenerateSpline.Location = new System.Drawing.Point(5, 382);
            this.cbxGenerateSpline.Name = "cbxGenerateSpline";
            this.cbxGenerateSpline.Size = new System.Drawing.Size(104, 16);
            this.cbxGenerateSpline.TabIndex = 171;
            this.cbxGenerateSpline.Text = "Generate spline";
            this.cbxGenerateSpline.Visible = false;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(6, 282);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(127, 16);
            this.label10.TabIndex = 218;
            this.label10.Text = "Second profile curve";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.Visible = false;
            // 
            // cmbxProfileSecondCurve
            // 
            this.cmbxProfileSecondCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxProfileSecondCurve.Location = new System.Drawing.Point(46, 298);
            this.cmbxProfileSecondCurve.Name = "cmbxProfileSecondCurve";
            this.cmbxProfileSecondCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxProfileSecondCurve.TabIndex = 217;
            this.cmbxProfileSecondCurve.Visible = false;
            // 
            // cbxAutoOrientA
            // 
            this.cbxAutoOrientA.Location = new System.Drawing.Point(105, 363);
            this.cbxAutoOrientA.Name = "cbxAutoOrientA";
            this.cbxAutoOrientA.Size = new System.Drawing.Size(120, 24);
            this.cbxAutoOrientA.TabIndex = 163;
            this.cbxAutoOrientA.Text = "Auto orient CurveA";
            this.cbxAutoOrientA.Visible = false;
            // 
            // btnResetProfileInterpulateCurve
            // 
            this.btnResetProfileInterpulateCurve.Location = new System.Drawing.Point(6, 336);
            this.btnResetProfileInterpulateCurve.Name = "btnResetProfileInterpulateCurve";
            this.btnResetProfileInterpulateCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetProfileInterpulateCurve.TabIndex = 216;
            this.btnResetProfileInterpulateCurve.Text = "reset";
            this.btnResetProfileInterpulateCurve.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 16);
            this.label4.TabIndex = 209;
            this.label4.Text = "Scale modify curve Z";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label4.Visible = false;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(6, 320);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(127, 16);
            this.label11.TabIndex = 215;
            this.label11.Text = "Profile interpolate curve";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label11.Visible = false;
            // 
            // cmbxTwistScaleCurve
            // 
            this.cmbxTwistScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTwistScaleCurve.Location = new System.Drawing.Point(46, 258);
            this.cmbxTwistScaleCurve.Name = "cmbxTwistScaleCurve";
            this.cmbxTwistScaleCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxTwistScaleCurve.TabIndex = 184;
            this.cmbxTwistScaleCurve.Visible = false;
            // 
            // cmbxProfileInterpulateCurve
            // 
            this.cmbxProfileInterpulateCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxProfileInterpulateCurve.Location = new System.Drawing.Point(46, 336);
            this.cmbxProfileInterpulateCurve.Name = "cmbxProfileInterpulateCurve";
            this.cmbxProfileInterpulateCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxProfileInterpulateCurve.TabIndex = 214;
            this.cmbxProfileInterpulateCurve.Visible = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 242);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 16);
            this.label5.TabIndex = 185;
            this.label5.Text = "Twist modify curve";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label5.Visible = false;
            // 
            // cbxLockZ
            // 
            this.cbxLockZ.Location = new System.Drawing.Point(128, 166);
            this.cbxLockZ.Name = "cbxLockZ";
            this.cbxLockZ.Size = new System.Drawing.Size(55, 16);
            this.cbxLockZ.TabIndex = 213;
            this.cbxLockZ.Text = "Lock";
            this.cbxLockZ.Visible = false;
            this.cbxLockZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
            // 
            // btnResetTwistScaleLookupCurve
            // 
            this.btnResetTwistScaleLookupCurve.Location = new System.Drawing.Point(6, 258);
            this.btnResetTwistScaleLookupCurve.Name = "btnResetTwistScaleLookupCurve";
            this.btnResetTwistScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetTwistScaleLookupCurve.TabIndex = 186;
            this.btnResetTwistScaleLookupCurve.Text = "reset";
            this.btnResetTwistScaleLookupCurve.Visible = false;
            // 
            // cmbxMoveScaleCurve
            // 
            this.cmbxMoveScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMoveScaleCurve.Location = new System.Drawing.Point(46, 220);
            this.cmbxMoveScaleCurve.Name = "cmbxMoveScaleCurve";
            this.cmbxMoveScaleCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxMoveScaleCurve.TabIndex = 187;
            this.cmbxMoveScaleCurve.Visible = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 18);
            this.label3.TabIndex = 165;
            this.label3.Text = "Twists";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumTwist
            // 
            this.nudNumTwist.DecimalPlaces = 4;
            this.nudNumTwist.Location = new System.Drawing.Point(79, 120);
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
            this.nudNumTwist.Size = new System.Drawing.Size(72, 20);
            this.nudNumTwist.TabIndex = 164;
            // 
            // cbxEditScaleZ
            // 
            this.cbxEditScaleZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScaleZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScaleZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScaleZ.Location = new System.Drawing.Point(167, 221);
            this.cbxEditScaleZ.Name = "cbxEditScaleZ";
            this.cbxEditScaleZ.Size = new System.Drawing.Size(18, 20);
            this.cbxEditScaleZ.TabIndex = 211;
            this.cbxEditScaleZ.Text = "E";
            this.cbxEditScaleZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditScaleZ, "Edit curve");
            this.cbxEditScaleZ.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 204);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(127, 16);
            this.label8.TabIndex = 188;
            this.label8.Text = "Move modify curve";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Visible = false;
            // 
            // btnResetScaleLookupCurveZ
            // 
            this.btnResetScaleLookupCurveZ.Location = new System.Drawing.Point(6, 182);
            this.btnResetScaleLookupCurveZ.Name = "btnResetScaleLookupCurveZ";
            this.btnResetScaleLookupCurveZ.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurveZ.TabIndex = 210;
            this.btnResetScaleLookupCurveZ.Text = "reset";
            this.btnResetScaleLookupCurveZ.Visible = false;
            // 
            // btnResetMoveScaleLookupCurve
            // 
            this.btnResetMoveScaleLookupCurve.Location = new System.Drawing.Point(6, 220);
            this.btnResetMoveScaleLookupCurve.Name = "btnResetMoveScaleLookupCurve";
            this.btnResetMoveScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetMoveScaleLookupCurve.TabIndex = 189;
            this.btnResetMoveScaleLookupCurve.Text = "reset";
            this.btnResetMoveScaleLookupCurve.Visible = false;
            // 
            // cbxEditMove
            // 
            this.cbxEditMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditMove.Location = new System.Drawing.Point(167, 259);
            this.cbxEditMove.Name = "cbxEditMove";
            this.cbxEditMove.Size = new System.Drawing.Size(18, 20);
            this.cbxEditMove.TabIndex = 198;
            this.cbxEditMove.Text = "E";
            this.cbxEditMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditMove, "Edit curve");
            this.cbxEditMove.Visible = false;
            // 
            // cmbxScaleCurveZ
            // 
            this.cmbxScaleCurveZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurveZ.Location = new System.Drawing.Point(46, 182);
            this.cmbxScaleCurveZ.Name = "cmbxScaleCurveZ";
            this.cmbxScaleCurveZ.Size = new System.Drawing.Size(118, 21);
            this.cmbxScaleCurveZ.TabIndex = 208;
            this.cmbxScaleCurveZ.Visible = false;
            // 
            // cbxEditTwist
            // 
            this.cbxEditTwist.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditTwist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditTwist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditTwist.Location = new System.Drawing.Point(167, 297);
            this.cbxEditTwist.Name = "cbxEditTwist";
            this.cbxEditTwist.Size = new System.Drawing.Size(18, 20);
            this.cbxEditTwist.TabIndex = 199;
            this.cbxEditTwist.Text = "E";
            this.cbxEditTwist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditTwist, "Edit curve");
            this.cbxEditTwist.Visible = false;
            // 
            // panelSegsAParent
            // 
            this.panelSegsAParent.BackColor = System.Drawing.Color.Gray;
            this.panelSegsAParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSegsAParent.Controls.Add(this.panelSegsAChild);
            this.panelSegsAParent.Location = new System.Drawing.Point(129, 16);
            this.panelSegsAParent.Name = "panelSegsAParent";
            this.panelSegsAParent.Size = new System.Drawing.Size(97, 18);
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
            // cbxUsePathCurveTangentSpaces
            // 
            this.cbxUsePathCurveTangentSpaces.Checked = true;
            this.cbxUsePathCurveTangentSpaces.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUsePathCurveTangentSpaces.Location = new System.Drawing.Point(6, 170);
            this.cbxUsePathCurveTangentSpaces.Name = "cbxUsePathCurveTangentSpaces";
            this.cbxUsePathCurveTangentSpaces.Size = new System.Drawing.Size(168, 17);
            this.cbxUsePathCurveTangentSpaces.TabIndex = 210;
            this.cbxUsePathCurveTangentSpaces.Text = "Use loft curve tangent spaces";
            this.cbxUsePathCurveTangentSpaces.CheckedChanged += new System.EventHandler(this.cbxUsePathCurveTangentSpaces_CheckedChanged);
            // 
            // cbxEditRadius
            // 
            this.cbxEditRadius.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditRadius.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditRadius.Location = new System.Drawing.Point(208, 81);
            this.cbxEditRadius.Name = "cbxEditRadius";
            this.cbxEditRadius.Size = new System.Drawing.Size(18, 21);
            this.cbxEditRadius.TabIndex = 197;
            this.cbxEditRadius.Text = "E";
            this.cbxEditRadius.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditRadius, "Edit curve");
            // 
            // btnE
            // 
            this.btnE.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnE.AutoCheck = false;
            this.btnE.Location = new System.Drawing.Point(108, 254);
            this.btnE.Name = "btnE";
            this.btnE.Size = new System.Drawing.Size(19, 24);
            this.btnE.TabIndex = 179;
            this.btnE.Text = "E";
            this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.btnE, "Exit for spline editing  E");
            this.btnE.Click += new System.EventHandler(this.btnE_Click);
            // 
            // cbxEditScale
            // 
            this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEditScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScale.Location = new System.Drawing.Point(208, 128);
            this.cbxEditScale.Name = "cbxEditScale";
            this.cbxEditScale.Size = new System.Drawing.Size(18, 21);
            this.cbxEditScale.TabIndex = 196;
            this.cbxEditScale.Text = "E";
            this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxEditScale, "Edit curve");
            // 
            // cbxApply
            // 
            this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply.AutoCheck = false;
            this.cbxApply.Location = new System.Drawing.Point(61, 254);
            this.cbxApply.Name = "cbxApply";
            this.cbxApply.Size = new System.Drawing.Size(45, 24);
            this.cbxApply.TabIndex = 173;
            this.cbxApply.Text = "Apply";
            this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxApply, "Enter");
            this.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
            // 
            // btnResetScaleLookupCurve
            // 
            this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(6, 130);
            this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
            this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurve.TabIndex = 181;
            this.btnResetScaleLookupCurve.Text = "reset";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(7, 364);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(68, 60);
            this.groupBox1.TabIndex = 172;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // cmbxScaleCurve
            // 
            this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurve.Location = new System.Drawing.Point(46, 130);
            this.cmbxScaleCurve.Name = "cmbxScaleCurve";
            this.cmbxScaleCurve.Size = new System.Drawing.Size(160, 21);
            this.cmbxScaleCurve.TabIndex = 179;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 18);
            this.label1.TabIndex = 160;
            this.label1.Text = "SegsA";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnResetRadiusLookupCurve
            // 
            this.btnResetRadiusLookupCurve.Location = new System.Drawing.Point(6, 83);
            this.btnResetRadiusLookupCurve.Name = "btnResetRadiusLookupCurve";
            this.btnResetRadiusLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetRadiusLookupCurve.TabIndex = 178;
            this.btnResetRadiusLookupCurve.Text = "reset";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 110);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(199, 16);
            this.label7.TabIndex = 180;
            this.label7.Text = "Finish end modify curve";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(167, 16);
            this.label6.TabIndex = 177;
            this.label6.Text = "Start end modify curve";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCurveBSegs
            // 
            this.nudCurveBSegs.Location = new System.Drawing.Point(82, 37);
            this.nudCurveBSegs.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudCurveBSegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurveBSegs.Name = "nudCurveBSegs";
            this.nudCurveBSegs.Size = new System.Drawing.Size(47, 20);
            this.nudCurveBSegs.TabIndex = 161;
            this.nudCurveBSegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // cmbxRadiusCurve
            // 
            this.cmbxRadiusCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRadiusCurve.Location = new System.Drawing.Point(46, 83);
            this.cmbxRadiusCurve.Name = "cmbxRadiusCurve";
            this.cmbxRadiusCurve.Size = new System.Drawing.Size(160, 21);
            this.cmbxRadiusCurve.TabIndex = 176;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 18);
            this.label2.TabIndex = 162;
            this.label2.Text = "SegsB";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudCurveASegs
            // 
            this.nudCurveASegs.Location = new System.Drawing.Point(82, 16);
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
            this.nudCurveASegs.Size = new System.Drawing.Size(47, 20);
            this.nudCurveASegs.TabIndex = 159;
            this.nudCurveASegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // cbxFlipPoly
            // 
            this.cbxFlipPoly.Location = new System.Drawing.Point(7, 210);
            this.cbxFlipPoly.Name = "cbxFlipPoly";
            this.cbxFlipPoly.Size = new System.Drawing.Size(87, 17);
            this.cbxFlipPoly.TabIndex = 174;
            this.cbxFlipPoly.Text = "Flip polygons";
            // 
            // CurveLoftCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveLoftCtrl";
            this.Size = new System.Drawing.Size(232, 590);
            this.gbxMain.ResumeLayout(false);
            this.panelSegsBParent.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
            this.panelSegsAParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// MARK THAT THE MOUSE DOWN BUTTON IS BEING HELD DOWN.
        /// USE FOR ALL RADIO BUTTON CONSTRAINT AXES
        /// </summary>
        private void rdbAxis_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Radio buttons normally stay checked when clicked again. For example, with rdbX
            // checked, a click records true at mouse down, and this line clears rdbX, leaving no
            // axis selected. If rdbY was unchecked, the recorded false leaves the newly checked
            // rdbY alone.
            if (mouseDownToolRDBButton != null && mouseDownToolRDBButtonChecked)
                mouseDownToolRDBButton.Checked = false;

            // Cleared so that a mouse up without a matching mouse down changes nothing.
            mouseDownToolRDBButton = null;
        }
        private void rdbAxis_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            // The cast assumes this handler is attached only to radio buttons.
            mouseDownToolRDBButton = (RadioButton)sender;
            mouseDownToolRDBButtonChecked = mouseDownToolRDBButton.Checked;
        }

        public delegate void OnConstraintAxisChanged();
        public OnConstraintAxisChanged onConstraintAxisChanged;
        /// <summary>
        /// Switching from one axis to another raises CheckedChanged on both buttons, so
        /// onConstraintAxisChanged runs twice for one click.
        /// </summary>
        private void rdbY_CheckedChanged(object sender, System.EventArgs e) {
            if (onConstraintAxisChanged != null) {
                onConstraintAxisChanged();
            }
        }

        public delegate void OnInputValueChanged();
        public OnInputValueChanged onInputValueChanged;
        /// <summary>
        /// The shared sink for the twist and segment pairs and for the lock checkboxes.
        /// </summary>
        private void OnNudValueChanged() {
            if (onInputValueChanged != null) {
                onInputValueChanged();
            }
        }

        public delegate void OnLineListCornerScaleOptionChanged();
        public OnLineListCornerScaleOptionChanged onLineListCornerScaleOptionChanged;
        private void cbxScaleAtLineListPathCorners_CheckedChanged(object sender, System.EventArgs e) {
            if (onLineListCornerScaleOptionChanged != null) {
                onLineListCornerScaleOptionChanged();
            }
        }

        /// <summary>
        /// The owner is notified before the visibility swap. Tube mode shows the radius controls
        /// and hides the path-curve picker and its edit button; turning tube mode off reverses
        /// this.
        /// </summary>
        private void cbxTube_CheckedChanged(object sender, System.EventArgs e) {
            if (onInputValueChanged != null) {
                onInputValueChanged();
            }
            lblRadius.Visible = cbxTube.Checked;
            txtRadius.Visible = cbxTube.Checked;
            ctrlScaleRadius.Visible = cbxTube.Checked;

            lblPath.Visible = !cbxTube.Checked;
            cmbxPathCurve.Visible = !cbxTube.Checked;
            cbxEditPath.Visible = !cbxTube.Checked;
        }

        /// <summary>
        /// TRIGGERED WHEN RADIUS VALUE CHANGES
        /// </summary>
        public void OnRadiusValueChanged() {
            if (onInputValueChanged != null) {
                onInputValueChanged();
            }
        }

        public delegate void OnInitializeTubeRadiusValue();
        public OnInitializeTubeRadiusValue onInitializeTubeRadiusValue;
        /// <summary>
        /// The sender and drag arguments are dropped; the owner only learns that the value needs
        /// initializing.
        /// </summary>
        private void InitializeTubeRadiusValue(NTxtUnitPair sender, int drag) {
            if (onInitializeTubeRadiusValue != null) {
                onInitializeTubeRadiusValue();
            }
        }

        /// <summary>
        /// Shared by the tangent-spaces, even-path-segments and reverse-curve-order checkboxes, so
        /// each of them raises onConstraintAxisChanged.
        /// </summary>
        private void cbxUsePathCurveTangentSpaces_CheckedChanged(object sender, System.EventArgs e) {
            if (onConstraintAxisChanged != null) {
                onConstraintAxisChanged();
            }
        }

        private void cbxAutoOrient_CheckedChanged(object sender, System.EventArgs e) {
            if (onConstraintAxisChanged != null) {
                onConstraintAxisChanged();
            }
        }

        private void cbxLockY_CheckedChanged(object sender, EventArgs e) {
            // When neither scale combo box has a selection (both at index -1), a lock change
            // raises nothing.
            if (cmbxScaleCurve.SelectedIndex > -1 || cmbxScaleCurveZ.SelectedIndex > -1) {
                OnNudValueChanged();
            }
        }
        /// <summary>
        /// The signature matches EventHandler, so sender and event arguments pass through unchanged
        /// to the owner.
        /// </summary>
        public delegate void BtnClick(object sender, EventArgs e);

        public BtnClick cbxApplyClick;
        /// <summary>
        /// The owner's cbxApplyClick receives the click.
        /// </summary>
        private void cbxApply_Click(object sender, EventArgs e) {
            if (cbxApplyClick != null) {
                cbxApplyClick(sender, e);
            }
        }

        public BtnClick btnEClick;
        /// <summary>
        /// The owner's btnEClick receives the click.
        /// </summary>
        private void btnE_Click(object sender, EventArgs e) {
            if (btnEClick != null) {
                btnEClick(sender, e);
            }
        }
    }
}
