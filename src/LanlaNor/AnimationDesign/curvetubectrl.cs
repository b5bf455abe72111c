/*
 * Collects tube settings (radius, twists, rotation, two segment counts and option check boxes) in
 * a hidden WinForms panel and passes user changes to the owner through public delegate fields
 * instead of acting on them itself. The constructor must run InitializeComponent before anything
 * else, because the helper pairs it then builds wrap the designer controls and route their
 * callbacks into the private handlers below. Each handler checks its delegate for null and invokes
 * it, so an unassigned delegate silently drops the notification. The owner reads current values
 * back through the read-only properties.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
  public class CurveTubeCtrl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Each notification is a single delegate field, so assigning it replaces any earlier
    /// subscriber; null means nobody is told.
    /// </summary>
    public delegate void OnLineListCornerScaleOptionChanged();
    /// <summary>
    /// Invoked only from cbxScaleAtLineListPathCorners_CheckedChanged.
    /// </summary>
    public OnLineListCornerScaleOptionChanged onLineListCornerScaleOptionChanged = null;
    public delegate void OnConstraintAxisChanged();
    /// <summary>
    /// Shared by the Y radio handler and the tangent-space and auto-orient check boxes, so the
    /// subscriber cannot tell which of them changed.
    /// </summary>
    public OnConstraintAxisChanged onConstraintAxisChanged = null;
    public delegate void OnInputValueChanged();
    /// <summary>
    /// Raised by OnNudValueChanged and OnRadiusValueChanged, so any twist, rotation, segment or
    /// radius edit reaches the same callback.
    /// </summary>
    public OnInputValueChanged onInputValueChanged = null;
    public delegate void BtnClick(object sender, EventArgs e);
    /// <summary>
    /// Receives the original sender and event args forwarded unchanged from the Apply and E button
    /// clicks.
    /// </summary>
    public BtnClick cbxApplyClick = null;
    public BtnClick btnEClick = null;
    public delegate void OnInitializeTubeRadiusValue();
    /// <summary>
    /// Raised when the radius pair calls its initialize callback; the pair's sender and drag
    /// arguments are not passed on.
    /// </summary>
    public OnInitializeTubeRadiusValue onInitializeTubeRadiusValue = null;
    /// <summary>
    /// Built in the constructor over radius, twist, rotation, SegsA and SegsB in that order;
    /// TabControlFocused reads its focus state.
    /// </summary>
    TabControlCycler tabControlCycler = null;
    /// <summary>
    /// Set by rdbAxis_MouseDown and cleared by rdbAxis_MouseUp, together with the checked state the
    /// button had before the click.
    /// </summary>
    private System.Windows.Forms.RadioButton mouseDownToolRDBButton = null;
    private bool mouseDownToolRDBButtonChecked = false;
    public bool UsingSplineTangentSpaceMatrix
    {
      get
      {
        return this.cbxUsePathCurveTangentSpaces.Checked;
      }
    }
    public bool AutoOrient
    {
      get
      {
        return this.cbxAutoOrient.Checked;
      }
    }
    public bool GenerageSpline
    {
      get
      {
        return this.cbxGenerateSpline.Checked;
      }
    }
    public bool ScaleAtLineListCorners
    {
      get
      {
        return this.cbxScaleAtLineListPathCorners.Checked;
      }
    }
    /// <summary>
    /// Always true; no control backs this option.
    /// </summary>
    public bool RoundTubeStyle
    {
      get
      {
        return true;
      }
    }
    public bool TabControlFocused
    {
      get
      {
        return this.tabControlCycler.ControlFocused;
      }
    }
    /// <summary>
    /// Reads and writes go through nTxtPairRadius, so the value is whatever that pair holds, not
    /// the raw text box contents.
    /// </summary>
    public float TubeRadius
    {
      get
      {
        return this.nTxtPairRadius.Value;
      }
      set
      {
        this.nTxtPairRadius.Value = value;
      }
    }
    /// <summary>
    /// The cast throws InvalidCastException if the main form's window is not an
    /// AnimationDesignGraphicWindow.
    /// </summary>
    private AnimationDesignGraphicWindow graphicWindow
    {
      get
      {
        return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
      }
    }
    AnimationDesignForm mainForm = null;
    VertexModControl parent = null;
    NudPtxPair nudPtxPairTwists = null;
    NudPtxPair nudPtxPairRotation = null;
    public NudCtrlPair nudCtrlPairSegsA = null;
    public NudCtrlPair nudCtrlPairSegsB = null;
    public NTxtUnitPair nTxtPairRadius = null;
    public CurveTubeCtrl(AnimationDesignForm mainForm, VertexModControl parent)
    {
      // Must come first: the wrappers created below take these designer controls as arguments and
      // would get null otherwise.
      this.InitializeComponent();
      this.mainForm = mainForm;
      this.mainForm.SetShiftFocusControl(this);
      this.parent = parent;
      // Starts hidden; the owner decides when to show it.
      this.Visible = false;
      LanlaNor.AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
      this.tabControlCycler = new TabControlCycler(this.mainForm,
        new System.Windows.Forms.Control[] 
          {this.txtRadius, this.nudNumTwist, this.nudNumRotation, this.nudCurveASegs, this.nudCurveBSegs });
      // Twist and rotation pairs both call OnNudValueChanged, so a change to either raises
      // onInputValueChanged.
      this.nudPtxPairTwists = new NudPtxPair(this.nudNumTwist, this.ptxTwist,
        new NudPtxPair.OnValueChanged(this.OnNudValueChanged), false, true, 1, 0);
      this.nudPtxPairRotation = new NudPtxPair(this.nudNumRotation, this.ptxRotation,
        new NudPtxPair.OnValueChanged(this.OnNudValueChanged), false, true, 1, 0);
      // All three callbacks of each segment pair go to OnNudValueChanged, so typed, stepped and
      // scroll-dragged changes notify identically. The reference value of 200 is set separately
      // from the spin boxes' Maximum of 10000 for A and 100000 for B.
      this.nudCtrlPairSegsA = new NudCtrlPair(this.nudCurveASegs, this.panelSegsAParent, this.panelSegsAChild, 1);
      this.nudCtrlPairSegsA.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnNudValueChanged);
      this.nudCtrlPairSegsA.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnNudValueChanged);
      this.nudCtrlPairSegsA.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(this.OnNudValueChanged);
      this.nudCtrlPairSegsA.refMaxCtrlDisplayValue = new ReferenceFloat(200.0f);
      this.nudCtrlPairSegsB = new NudCtrlPair(this.nudCurveBSegs, this.panelSegsBParent, this.panelSegsBChild, 1);
      this.nudCtrlPairSegsB.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnNudValueChanged);
      this.nudCtrlPairSegsB.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnNudValueChanged);
      this.nudCtrlPairSegsB.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(this.OnNudValueChanged);
      this.nudCtrlPairSegsB.refMaxCtrlDisplayValue = new ReferenceFloat(200.0f);
      // Radius edits go to OnRadiusValueChanged and initialization requests to
      // InitializeTubeRadiusValue.
      this.nTxtPairRadius = new NTxtUnitPair(this.mainForm, this.txtRadius, this.ctrlScaleRadius, 8, 4, false,
        new NTxtUnitPair.OnValueChanged(this.OnRadiusValueChanged),
        new NTxtUnitPair.InitializeValue(this.InitializeTubeRadiusValue));
      // Sets the starting radius to 0 through the pair instead of relying on the text the designer
      // put into txtRadius.
      this.nTxtPairRadius.Value = 0.0f;
      // The wrappers are given the same click handlers the designer already attached; no field
      // keeps a reference to either wrapper.
      CheckBoxTwin ctrlCbxApply = new CheckBoxTwin(this.cbxApply, new System.EventHandler(this.cbxApply_Click));
      CheckBoxTwin ctrlBtnE = new CheckBoxTwin(this.btnE, new System.EventHandler(this.btnE_Click));
    }
    /// <summary>
    /// When disposing, this releases the components container, which holds toolTip1, before the
    /// base control is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #region UI implementation
    #region Designer generated code
    public System.Windows.Forms.GroupBox gbxMain;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    public System.Windows.Forms.NumericUpDown nudCurveASegs;
    public System.Windows.Forms.NumericUpDown nudCurveBSegs;
    private System.Windows.Forms.Label label3;
    public System.Windows.Forms.NumericUpDown nudNumTwist;
    private System.Windows.Forms.CheckBox cbxGenerateSpline;
    public System.Windows.Forms.CheckBox cbxApply;
    public System.Windows.Forms.CheckBox cbxFlipPoly;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelSegsBParent;
    private System.Windows.Forms.Panel panelSegsBChild;
    private System.Windows.Forms.Panel panelSegsAParent;
    private System.Windows.Forms.Panel panelSegsAChild;
    private System.Windows.Forms.PictureBox ptxTwist;
    public System.Windows.Forms.CheckBox cbxScaleAtLineListPathCorners;
    private System.Windows.Forms.PictureBox ctrlScaleRadius;
    private System.Windows.Forms.TextBox txtRadius;
    private System.Windows.Forms.Label lblRadius;
    public System.Windows.Forms.CheckBox btnE;
    public System.Windows.Forms.CheckBox cbxUsePathCurveTangentSpaces;
    public System.Windows.Forms.CheckBox cbxAutoOrient;
    private System.Windows.Forms.PictureBox ptxRotation;
    private System.Windows.Forms.Label label4;
    public System.Windows.Forms.NumericUpDown nudNumRotation;
    public System.Windows.Forms.CheckBox cbxOrganic;
    private System.Windows.Forms.Panel panel1;
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveTubeCtrl));
      this.gbxMain = new System.Windows.Forms.GroupBox();
      this.cbxOrganic = new System.Windows.Forms.CheckBox();
      this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
      this.cbxUsePathCurveTangentSpaces = new System.Windows.Forms.CheckBox();
      this.btnE = new System.Windows.Forms.CheckBox();
      this.cbxScaleAtLineListPathCorners = new System.Windows.Forms.CheckBox();
      this.cbxFlipPoly = new System.Windows.Forms.CheckBox();
      this.cbxApply = new System.Windows.Forms.CheckBox();
      this.ptxRotation = new System.Windows.Forms.PictureBox();
      this.label4 = new System.Windows.Forms.Label();
      this.nudNumRotation = new System.Windows.Forms.NumericUpDown();
      this.ctrlScaleRadius = new System.Windows.Forms.PictureBox();
      this.txtRadius = new System.Windows.Forms.TextBox();
      this.lblRadius = new System.Windows.Forms.Label();
      this.panelSegsBParent = new System.Windows.Forms.Panel();
      this.panelSegsBChild = new System.Windows.Forms.Panel();
      this.panelSegsAParent = new System.Windows.Forms.Panel();
      this.panelSegsAChild = new System.Windows.Forms.Panel();
      this.ptxTwist = new System.Windows.Forms.PictureBox();
      this.label1 = new System.Windows.Forms.Label();
      this.nudCurveASegs = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.nudCurveBSegs = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
      this.cbxGenerateSpline = new System.Windows.Forms.CheckBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.panel1 = new System.Windows.Forms.Panel();
      this.gbxMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ptxRotation)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumRotation)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).BeginInit();
      this.panelSegsBParent.SuspendLayout();
      this.panelSegsAParent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbxMain
      // 
      this.gbxMain.Controls.Add(this.panel1);
      this.gbxMain.Controls.Add(this.cbxOrganic);
      this.gbxMain.Controls.Add(this.cbxAutoOrient);
      this.gbxMain.Controls.Add(this.cbxUsePathCurveTangentSpaces);
      this.gbxMain.Controls.Add(this.btnE);
      this.gbxMain.Controls.Add(this.cbxScaleAtLineListPathCorners);
      this.gbxMain.Controls.Add(this.cbxFlipPoly);
      this.gbxMain.Controls.Add(this.cbxApply);
      this.gbxMain.Controls.Add(this.cbxGenerateSpline);
      this.gbxMain.Location = new System.Drawing.Point(0, 0);
      this.gbxMain.Name = "gbxMain";
      this.gbxMain.Size = new System.Drawing.Size(192, 494);
      this.gbxMain.TabIndex = 158;
      this.gbxMain.TabStop = false;
      // 
      // cbxOrganic
      // 
      this.cbxOrganic.Location = new System.Drawing.Point(7, 150);
      this.cbxOrganic.Name = "cbxOrganic";
      this.cbxOrganic.Size = new System.Drawing.Size(59, 17);
      this.cbxOrganic.TabIndex = 212;
      this.cbxOrganic.Text = "Hard E";
      // 
      // cbxAutoOrient
      // 
      this.cbxAutoOrient.Location = new System.Drawing.Point(7, 313);
      this.cbxAutoOrient.Name = "cbxAutoOrient";
      this.cbxAutoOrient.Size = new System.Drawing.Size(180, 16);
      this.cbxAutoOrient.TabIndex = 211;
      this.cbxAutoOrient.Text = "Auto orient";
      this.cbxAutoOrient.Visible = false;
      this.cbxAutoOrient.CheckedChanged += new System.EventHandler(this.cbxAutoOrient_CheckedChanged);
      // 
      // cbxUsePathCurveTangentSpaces
      // 
      this.cbxUsePathCurveTangentSpaces.Checked = true;
      this.cbxUsePathCurveTangentSpaces.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbxUsePathCurveTangentSpaces.Location = new System.Drawing.Point(7, 167);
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
      this.btnE.Location = new System.Drawing.Point(118, 189);
      this.btnE.Name = "btnE";
      this.btnE.Size = new System.Drawing.Size(19, 24);
      this.btnE.TabIndex = 179;
      this.btnE.Text = "E";
      this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.toolTip1.SetToolTip(this.btnE, "Exit for spline editing  E");
      this.btnE.Click += new System.EventHandler(this.btnE_Click);
      // 
      // cbxScaleAtLineListPathCorners
      // 
      this.cbxScaleAtLineListPathCorners.Checked = true;
      this.cbxScaleAtLineListPathCorners.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbxScaleAtLineListPathCorners.Location = new System.Drawing.Point(7, 283);
      this.cbxScaleAtLineListPathCorners.Name = "cbxScaleAtLineListPathCorners";
      this.cbxScaleAtLineListPathCorners.Size = new System.Drawing.Size(178, 16);
      this.cbxScaleAtLineListPathCorners.TabIndex = 179;
      this.cbxScaleAtLineListPathCorners.Text = "Scale at path sharp corners";
      this.cbxScaleAtLineListPathCorners.Visible = false;
      this.cbxScaleAtLineListPathCorners.CheckedChanged += new System.EventHandler(this.cbxScaleAtLineListPathCorners_CheckedChanged);
      // 
      // cbxFlipPoly
      // 
      this.cbxFlipPoly.Location = new System.Drawing.Point(7, 328);
      this.cbxFlipPoly.Name = "cbxFlipPoly";
      this.cbxFlipPoly.Size = new System.Drawing.Size(104, 16);
      this.cbxFlipPoly.TabIndex = 174;
      this.cbxFlipPoly.Text = "Flip polygons";
      this.cbxFlipPoly.Visible = false;
      // 
      // cbxApply
      // 
      this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
      this.cbxApply.AutoCheck = false;
      this.cbxApply.Location = new System.Drawing.Point(45, 189);
      this.cbxApply.Name = "cbxApply";
      this.cbxApply.Size = new System.Drawing.Size(67, 24);
      this.cbxApply.TabIndex = 173;
      this.cbxApply.Text = "Apply";
      this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.toolTip1.SetToolTip(this.cbxApply, "Enter");
      this.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
      // 
      // ptxRotation
      // 
      this.ptxRotation.Image = ((System.Drawing.Image)(resources.GetObject("ptxRotation.Image")));
      this.ptxRotation.Location = new System.Drawing.Point(147, 30);
      this.ptxRotation.Name = "ptxRotation";
      this.ptxRotation.Size = new System.Drawing.Size(16, 20);
      this.ptxRotation.TabIndex = 210;
      this.ptxRotation.TabStop = false;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(3, 31);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(47, 13);
      this.label4.TabIndex = 209;
      this.label4.Text = "Rotation";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // nudNumRotation
      // 
      this.nudNumRotation.DecimalPlaces = 4;
      this.nudNumRotation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.nudNumRotation.Location = new System.Drawing.Point(56, 31);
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
      this.nudNumRotation.Size = new System.Drawing.Size(91, 20);
      this.nudNumRotation.TabIndex = 208;
      // 
      // ctrlScaleRadius
      // 
      this.ctrlScaleRadius.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleRadius.Image")));
      this.ctrlScaleRadius.Location = new System.Drawing.Point(147, 6);
      this.ctrlScaleRadius.Name = "ctrlScaleRadius";
      this.ctrlScaleRadius.Size = new System.Drawing.Size(16, 20);
      this.ctrlScaleRadius.TabIndex = 207;
      this.ctrlScaleRadius.TabStop = false;
      // 
      // txtRadius
      // 
      this.txtRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtRadius.Location = new System.Drawing.Point(56, 6);
      this.txtRadius.Name = "txtRadius";
      this.txtRadius.Size = new System.Drawing.Size(91, 20);
      this.txtRadius.TabIndex = 206;
      this.txtRadius.Text = "50";
      // 
      // lblRadius
      // 
      this.lblRadius.Location = new System.Drawing.Point(3, 6);
      this.lblRadius.Name = "lblRadius";
      this.lblRadius.Size = new System.Drawing.Size(40, 13);
      this.lblRadius.TabIndex = 205;
      this.lblRadius.Text = "Radius";
      this.lblRadius.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelSegsBParent
      // 
      this.panelSegsBParent.BackColor = System.Drawing.Color.Gray;
      this.panelSegsBParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelSegsBParent.Controls.Add(this.panelSegsBChild);
      this.panelSegsBParent.Location = new System.Drawing.Point(122, 97);
      this.panelSegsBParent.Name = "panelSegsBParent";
      this.panelSegsBParent.Size = new System.Drawing.Size(55, 18);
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
      this.panelSegsAParent.Location = new System.Drawing.Point(122, 78);
      this.panelSegsAParent.Name = "panelSegsAParent";
      this.panelSegsAParent.Size = new System.Drawing.Size(55, 18);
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
      this.ptxTwist.Location = new System.Drawing.Point(147, 50);
      this.ptxTwist.Name = "ptxTwist";
      this.ptxTwist.Size = new System.Drawing.Size(16, 20);
      this.ptxTwist.TabIndex = 201;
      this.ptxTwist.TabStop = false;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(3, 78);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(38, 13);
      this.label1.TabIndex = 160;
      this.label1.Text = "SegsA";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // nudCurveASegs
      // 
      this.nudCurveASegs.Location = new System.Drawing.Point(56, 78);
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
      this.nudCurveASegs.Size = new System.Drawing.Size(66, 20);
      this.nudCurveASegs.TabIndex = 159;
      this.nudCurveASegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(3, 97);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(38, 13);
      this.label2.TabIndex = 162;
      this.label2.Text = "SegsB";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // nudCurveBSegs
      // 
      this.nudCurveBSegs.Location = new System.Drawing.Point(56, 97);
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
      this.nudCurveBSegs.Size = new System.Drawing.Size(66, 20);
      this.nudCurveBSegs.TabIndex = 161;
      this.nudCurveBSegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(3, 51);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(37, 13);
      this.label3.TabIndex = 165;
      this.label3.Text = "Twists";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // nudNumTwist
      // 
      this.nudNumTwist.DecimalPlaces = 4;
      this.nudNumTwist.Location = new System.Drawing.Point(56, 51);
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
      this.nudNumTwist.Size = new System.Drawing.Size(91, 20);
      this.nudNumTwist.TabIndex = 164;
      // 
      // cbxGenerateSpline
      // 
      this.cbxGenerateSpline.Location = new System.Drawing.Point(7, 343);
      this.cbxGenerateSpline.Name = "cbxGenerateSpline";
      this.cbxGenerateSpline.Size = new System.Drawing.Size(104, 16);
      this.cbxGenerateSpline.TabIndex = 171;
      this.cbxGenerateSpline.Text = "Generate spline";
      this.cbxGenerateSpline.Visible = false;
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.Add(this.ptxRotation);
      this.panel1.Controls.Add(this.lblRadius);
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.nudNumTwist);
      this.panel1.Controls.Add(this.nudNumRotation);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.ctrlScaleRadius);
      this.panel1.Controls.Add(this.nudCurveBSegs);
      this.panel1.Controls.Add(this.txtRadius);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Controls.Add(this.nudCurveASegs);
      this.panel1.Controls.Add(this.panelSegsBParent);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.panelSegsAParent);
      this.panel1.Controls.Add(this.ptxTwist);
      this.panel1.Location = new System.Drawing.Point(2, 12);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(186, 126);
      this.panel1.TabIndex = 211;
      // 
      // CurveTubeCtrl
      // 
      this.Controls.Add(this.gbxMain);
      this.Name = "CurveTubeCtrl";
      this.Size = new System.Drawing.Size(192, 494);
      this.gbxMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ptxRotation)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumRotation)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleRadius)).EndInit();
      this.panelSegsBParent.ResumeLayout(false);
      this.panelSegsAParent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ptxTwist)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCurveASegs)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCurveBSegs)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
    #endregion
    #region event handlers for UI delegated responses sent to outside caller
    /// <summary>
    /// this method implements a method to set a radiobutton as checked or unchecked idependenly
    /// since the ctrls in the dialog are in a single group that are rendered as radiobuttons
    /// </summary>
    private void rdbAxis_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // If the button was already checked when pressed, unchecking it here lets a second click
      // clear a radio button, which normal radio behaviour does not allow.
      if (
        this.mouseDownToolRDBButton != null && this.mouseDownToolRDBButtonChecked == true)
      {
        this.mouseDownToolRDBButton.Checked = false;
      }
      // Cleared so that a later mouse-up without a matching mouse-down does nothing.
      this.mouseDownToolRDBButton = null;
    }
    /// <summary>
    /// this method implements a method to set a radiobutton as checked or unchecked idependenly
    /// since the ctrls in the dialog are in a single group that are rendered as radiobuttons
    /// </summary>
    private void rdbAxis_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Captures the state before the click toggles it; the cast throws if the sender is not a
      // RadioButton.
      this.mouseDownToolRDBButton = (System.Windows.Forms.RadioButton)sender;
      this.mouseDownToolRDBButtonChecked = this.mouseDownToolRDBButton.Checked;
    }
    private void rdbY_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.onConstraintAxisChanged != null)
      {
        this.onConstraintAxisChanged();
      }
    }
    /// <summary>
    /// Common target for both nud pairs and all segment-pair callbacks.
    /// </summary>
    private void OnNudValueChanged()
    {
      if (this.onInputValueChanged != null)
      {
        this.onInputValueChanged();
      }
    }
    private void cbxScaleAtLineListPathCorners_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.onLineListCornerScaleOptionChanged != null)
      {
        this.onLineListCornerScaleOptionChanged();
      }
    }
    /// <summary>
    /// Public, so outside code can trigger the same input-changed notification that a radius edit
    /// produces.
    /// </summary>
    public void OnRadiusValueChanged()
    {
      if (this.onInputValueChanged != null)
      {
        this.onInputValueChanged();
      }
    }
    /// <summary>
    /// Both sender and drag are ignored; only the parameterless delegate is called.
    /// </summary>
    private void InitializeTubeRadiusValue(NTxtUnitPair sender, int drag)
    {
      if (this.onInitializeTubeRadiusValue != null)
      {
        this.onInitializeTubeRadiusValue();
      }
    }
    private void cbxUsePathCurveTangentSpaces_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.onConstraintAxisChanged != null)
      {
        this.onConstraintAxisChanged();
      }
    }
    private void cbxAutoOrient_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.onConstraintAxisChanged != null)
      {
        this.onConstraintAxisChanged();
      }
    }
    /// <summary>
    /// Forwards the Apply click, so the owner performs the actual apply.
    /// </summary>
    private void cbxApply_Click(object sender, System.EventArgs e)
    {
      if (this.cbxApplyClick != null)
      {
        this.cbxApplyClick(sender, e);
      }
    }
    /// <summary>
    /// Forwards the E button click to the owner in the same way.
    /// </summary>
    private void btnE_Click(object sender, System.EventArgs e)
    {
      if (this.btnEClick != null)
      {
        this.btnEClick(sender, e);
      }
    }
    #endregion
  }
}
