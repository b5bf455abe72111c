/*
 * A WinForms options panel for an edge extrusion tool that collects the style (flat or shoulder),
 * the direction mode, amount, scale, segment counts, slope angle and rounding, and reports edits
 * to its owner through public delegate fields rather than events. Control handlers call
 * onExtrudStyleChanged, onExtrudValueChanged or onScaleValueChanged, and the Apply and Preview
 * clicks are passed on to btnExtrudeClick and btnPreviewClick. The owner reads the current choices
 * through getter properties. SaveCustomSettings writes the state to a DataSet as a single row.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using SlimDX;
using System.Data;

namespace LanlaNor.AnimationDesign
{
	public class ExtrudeEdgeCtrl : ToolOptionControl
	{
		/// <summary>
		/// Parameterless notifications; every raise in this class checks the field for null first,
		/// so an unassigned field is simply skipped.
		/// </summary>
		public delegate void OnExtrudStyleChanged();
		public delegate void OnExtrudValueChanged();
		public delegate void OnScaleValueChanged();
		public delegate void BtnClick(System.Object sender, EventArgs e);
		public OnExtrudStyleChanged onExtrudStyleChanged;
		public OnExtrudValueChanged onExtrudValueChanged;
		public OnScaleValueChanged onScaleValueChanged;
		public BtnClick btnExtrudeClick;
		public BtnClick btnPreviewClick;

		/// <summary>
		/// Not read by any control here; SaveCustomSettings copies it into the saved row as is.
		/// </summary>
		public int channelStyle = 0;
		private int segment = 1;


		AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
		public NTxtPtxUnitPair nudPtxPairExtrude;
		public NTxtPtxUnitPair nudPtxPairScale;
		private NudCtrlPair nudCtrlPairWidthSegs;
		public NudValueChangeEventor nudValueChangeEventorSeg;
		public NudValueChangeEventor nudValueChangeEventorOffset;
		public NudValueChangeEventor nudValueChangeEventorSlopeAngle;
		private System.Collections.ArrayList nudValueChangeEventors = new System.Collections.ArrayList();

		AnimationDesignForm mainForm;
		EdgeModControl parent;

		public ExtrudeEdgeCtrl( AnimationDesignForm mainForm, EdgeModControl parent )
		{
			// Must run first, because every helper pair built below wraps the controls this call
			// creates.
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl( this );
			this.parent = parent;
			this.Visible = false;


			// The scale box and the amount box are never both visible (see
			// rdbCursorControlDir_CheckedChanged), so they are stacked on the same spot.
			txtScale.Location = txtExtrude.Location;
			ptxScale.Location = ptxExtrude.Location;

			// Amount and scale report to separate callbacks; scale refuses negatives and starts at
			// 1.
			nudPtxPairExtrude = new NTxtPtxUnitPair( mainForm, txtExtrude, ptxExtrude, new NTxtPtxUnitPair.OnValueChanged( OnNudValueChanged ), 0.01f, 0 );
			nudPtxPairExtrude.ptxMouseDisabled = true;

			nudPtxPairScale = new NTxtPtxUnitPair( mainForm, txtScale, ptxScale, new NTxtPtxUnitPair.OnValueChanged( OnNudScaleValueChanged ), 0.01f, 1 );
			nudPtxPairScale.ptxMouseDisabled = true;
			nudPtxPairScale.allowNegative = false;
			nudPtxPairScale.Value = 1;

			// All three change paths of the extrude-scale pair (stepping, typed input, scrolling)
			// go to OnNudValueChanged, so any edit raises onExtrudValueChanged.
			nudCtrlPairWidthSegs = new NudCtrlPair( nudExtrudeScale, panelExtrudeScaleParent, panelExtrudeScaleChild, 1 );
			nudCtrlPairWidthSegs.onValueChanged = new NudCtrlPair.OnValueChanged( OnNudValueChanged );
			nudCtrlPairWidthSegs.onInputValueChanged = new NudCtrlPair.OnInputValueChanged( OnNudValueChanged );
			nudCtrlPairWidthSegs.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling( OnNudValueChanged );
			nudCtrlPairWidthSegs.refMaxCtrlDisplayValue = new ReferenceFloat( 10 );

			// Shoulder segment and offset edits go to OnSegmentValueChanged, which raises the
			// style callback rather than the value one.
			nudValueChangeEventorSeg = new NudValueChangeEventor( nudSeg_ShoulderStyle, OnSegmentValueChanged );

			nudValueChangeEventorOffset = new NudValueChangeEventor( nudOffsetSeg, OnSegmentValueChanged );

			nudValueChangeEventorSlopeAngle = new NudValueChangeEventor( nudSlopeAngle, OnSlopeAngleValueChanged );

			CheckBoxTwin.Create( new Control[] { btnExtrude, btnPreview } );
			NudResetter.CreateWithNudTwin( new NumericUpDown[] { nudSeg } );
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ExtrudeEdgeCtrl ) );
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.panelControl = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.nudSeg = new System.Windows.Forms.NumericUpDown();
			this.rdbFlatStyle = new System.Windows.Forms.RadioButton();
			this.rdbShoulderStyle = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rdbAxisDir = new System.Windows.Forms.RadioButton();
			this.rdbCenterlDiretion = new System.Windows.Forms.RadioButton();
			this.rdbAveNormalDiretion = new System.Windows.Forms.RadioButton();
			this.nudSlopeAngle = new System.Windows.Forms.NumericUpDown();
			this.rdbSlopeAngle = new System.Windows.Forms.RadioButton();
			this.rdbInset = new System.Windows.Forms.RadioButton();
			this.cbxExtrudeH = new System.Windows.Forms.RadioButton();
			this.rdbCursorControlDir = new System.Windows.Forms.RadioButton();
			this.cbxExtrudeV = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.Panel();
			this.rdbInOneDirection = new System.Windows.Forms.RadioButton();
			this.rdbIndividualDir = new System.Windows.Forms.RadioButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblOffset = new System.Windows.Forms.Label();
			this.cbxRounded = new System.Windows.Forms.CheckBox();
			this.nudOffsetSeg = new System.Windows.Forms.NumericUpDown();
			this.lblExtrudeScale = new System.Windows.Forms.Label();
			this.nudSeg_ShoulderStyle = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.panelExtrudeScaleParent = new System.Windows.Forms.Panel();
			this.panelExtrudeScaleChild = new System.Windows.Forms.Panel();
			this.nudExtrudeScale = new System.Windows.Forms.NumericUpDown();
			this.ptxScale = new System.Windows.Forms.PictureBox();
			this.txtScale = new System.Windows.Forms.TextBox();
			this.ptxExtrude = new System.Windows.Forms.PictureBox();
			this.txtExtrude = new System.Windows.Forms.TextBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnExtrude = new System.Windows.Forms.Button();
			this.gbxMain.SuspendLayout();
			this.panelControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSeg)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSlopeAngle)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudOffsetSeg)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSeg_ShoulderStyle)).BeginInit();
			this.panelExtrudeScaleParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudExtrudeScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.panelControl);
			this.gbxMain.Controls.Add(this.ptxScale);
			this.gbxMain.Controls.Add(this.txtScale);
			this.gbxMain.Controls.Add(this.ptxExtrude);
			this.gbxMain.Controls.Add(this.txtExtrude);
			this.gbxMain.Controls.Add(this.btnPreview);
			this.gbxMain.Controls.Add(this.btnExtrude);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 487);
			this.gbxMain.TabIndex = 0;
			this.gbxMain.TabStop = false;
			// 
			// panelControl
			// 
			this.panelControl.Controls.Add(this.label2);
			this.panelControl.Controls.Add(this.nudSeg);
			this.panelControl.Controls.Add(this.rdbFlatStyle);
			this.panelControl.Controls.Add(this.rdbShoulderStyle);
			this.panelControl.Controls.Add(this.panel1);
			this.panelControl.Controls.Add(this.groupBox1);
			this.panelControl.Controls.Add(this.panel2);
			this.panelControl.Location = new System.Drawing.Point(3, 57);
			this.panelControl.Name = "panelControl";
			this.panelControl.Size = new System.Drawing.Size(186, 414);
			this.panelControl.TabIndex = 214;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(25, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 13);
			this.label2.TabIndex = 215;
			this.label2.Text = "Segments";
			// 
			// nudSeg
			// 
			this.nudSeg.Location = new System.Drawing.Point(99, 26);
			this.nudSeg.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.nudSeg.Name = "nudSeg";
			this.nudSeg.Size = new System.Drawing.Size(76, 20);
			this.nudSeg.TabIndex = 214;
			this.nudSeg.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			// 
			// rdbFlatStyle
			// 
			this.rdbFlatStyle.Checked = true;
			this.rdbFlatStyle.Location = new System.Drawing.Point(3, 5);
			this.rdbFlatStyle.Name = "rdbFlatStyle";
			this.rdbFlatStyle.Size = new System.Drawing.Size(73, 17);
			this.rdbFlatStyle.TabIndex = 212;
			this.rdbFlatStyle.TabStop = true;
			this.rdbFlatStyle.Text = "Flat Style";
			this.rdbFlatStyle.UseVisualStyleBackColor = true;
			this.rdbFlatStyle.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
			// 
			// rdbShoulderStyle
			// 
			this.rdbShoulderStyle.Location = new System.Drawing.Point(3, 295);
			this.rdbShoulderStyle.Name = "rdbShoulderStyle";
			this.rdbShoulderStyle.Size = new System.Drawing.Size(98, 17);
			this.rdbShoulderStyle.TabIndex = 213;
			this.rdbShoulderStyle.TabStop = true;
			this.rdbShoulderStyle.Text = "Shoulder Style";
			this.rdbShoulderStyle.UseVisualStyleBackColor = true;
			this.rdbShoulderStyle.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.rdbAxisDir);
			this.panel1.Controls.Add(this.rdbCenterlDiretion);
			this.panel1.Controls.Add(this.rdbAveNormalDiretion);
			this.panel1.Controls.Add(this.nudSlopeAngle);
			this.panel1.Controls.Add(this.rdbSlopeAngle);
			this.panel1.Controls.Add(this.rdbInset);
			this.panel1.Controls.Add(this.cbxExtrudeH);
			this.panel1.Controls.Add(this.rdbCursorControlDir);
			this.panel1.Controls.Add(this.cbxExtrudeV);
			this.panel1.Location = new System.Drawing.Point(21, 93);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 196);
			this.panel1.TabIndex = 205;
			// 
			// rdbAxisDir
			// 
			this.rdbAxisDir.Location = new System.Drawing.Point(8, 114);
			this.rdbAxisDir.Name = "rdbAxisDir";
			this.rdbAxisDir.Size = new System.Drawing.Size(92, 17);
			this.rdbAxisDir.TabIndex = 218;
			this.rdbAxisDir.Text = "Axis direction";
			// 
			// rdbCenterlDiretion
			// 
			this.rdbCenterlDiretion.Location = new System.Drawing.Point(8, 59);
			this.rdbCenterlDiretion.Name = "rdbCenterlDiretion";
			this.rdbCenterlDiretion.Size = new System.Drawing.Size(143, 17);
			this.rdbCenterlDiretion.TabIndex = 217;
			this.rdbCenterlDiretion.Text = "In vertex angle direction";
			// 
			// rdbAveNormalDiretion
			// 
			this.rdbAveNormalDiretion.Location = new System.Drawing.Point(8, 41);
			this.rdbAveNormalDiretion.Name = "rdbAveNormalDiretion";
			this.rdbAveNormalDiretion.Size = new System.Drawing.Size(139, 17);
			this.rdbAveNormalDiretion.TabIndex = 216;
			this.rdbAveNormalDiretion.Text = "In loop normal direction";
			// 
			// nudSlopeAngle
			// 
			this.nudSlopeAngle.DecimalPlaces = 4;
			this.nudSlopeAngle.Enabled = false;
			this.nudSlopeAngle.Location = new System.Drawing.Point(26, 154);
			this.nudSlopeAngle.Maximum = new decimal( new int[] {
            180,
            0,
            0,
            0} );
			this.nudSlopeAngle.Minimum = new decimal( new int[] {
            180,
            0,
            0,
            -2147483648} );
			this.nudSlopeAngle.Name = "nudSlopeAngle";
			this.nudSlopeAngle.Size = new System.Drawing.Size(111, 20);
			this.nudSlopeAngle.TabIndex = 215;
			this.nudSlopeAngle.Value = new decimal( new int[] {
            45,
            0,
            0,
            0} );
			// 
			// rdbSlopeAngle
			// 
			this.rdbSlopeAngle.Location = new System.Drawing.Point(8, 132);
			this.rdbSlopeAngle.Name = "rdbSlopeAngle";
			this.rdbSlopeAngle.Size = new System.Drawing.Size(86, 17);
			this.rdbSlopeAngle.TabIndex = 12;
			this.rdbSlopeAngle.Text = "Slope angle";
			this.rdbSlopeAngle.CheckedChanged += new System.EventHandler(this.rdgSlopeAngle_CheckedChanged);
			// 
			// rdbInset
			// 
			this.rdbInset.Location = new System.Drawing.Point(8, 78);
			this.rdbInset.Name = "rdbInset";
			this.rdbInset.Size = new System.Drawing.Size(53, 17);
			this.rdbInset.TabIndex = 11;
			this.rdbInset.Text = "Inset";
			this.rdbInset.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
			// 
			// cbxExtrudeH
			// 
			this.cbxExtrudeH.Checked = true;
			this.cbxExtrudeH.Location = new System.Drawing.Point(8, 5);
			this.cbxExtrudeH.Name = "cbxExtrudeH";
			this.cbxExtrudeH.Size = new System.Drawing.Size(106, 17);
			this.cbxExtrudeH.TabIndex = 6;
			this.cbxExtrudeH.TabStop = true;
			this.cbxExtrudeH.Text = "In face direction";
			this.cbxExtrudeH.CheckedChanged += new System.EventHandler(this.cbxextrudeV_CheckedChanged);
			// 
			// rdbCursorControlDir
			// 
			this.rdbCursorControlDir.Location = new System.Drawing.Point(8, 96);
			this.rdbCursorControlDir.Name = "rdbCursorControlDir";
			this.rdbCursorControlDir.Size = new System.Drawing.Size(95, 17);
			this.rdbCursorControlDir.TabIndex = 10;
			this.rdbCursorControlDir.Text = "Cursor control";
			this.rdbCursorControlDir.CheckedChanged += new System.EventHandler(this.rdbCursorControlDir_CheckedChanged);
			// 
			// cbxExtrudeV
			// 
			this.cbxExtrudeV.Location = new System.Drawing.Point(8, 23);
			this.cbxExtrudeV.Name = "cbxExtrudeV";
			this.cbxExtrudeV.Size = new System.Drawing.Size(140, 17);
			this.cbxExtrudeV.TabIndex = 7;
			this.cbxExtrudeV.Text = "In face normal direction";
			this.cbxExtrudeV.CheckedChanged += new System.EventHandler(this.cbxextrudeV_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.groupBox1.Controls.Add(this.rdbInOneDirection);
			this.groupBox1.Controls.Add(this.rdbIndividualDir);
			this.groupBox1.Location = new System.Drawing.Point(21, 51);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(160, 43);
			this.groupBox1.TabIndex = 206;
			// 
			// rdbInOneDirection
			// 
			this.rdbInOneDirection.Location = new System.Drawing.Point(8, 3);
			this.rdbInOneDirection.Name = "rdbInOneDirection";
			this.rdbInOneDirection.Size = new System.Drawing.Size(144, 18);
			this.rdbInOneDirection.TabIndex = 6;
			this.rdbInOneDirection.Text = "In one direction";
			this.rdbInOneDirection.CheckedChanged += new System.EventHandler(this.cbxextrudeV_CheckedChanged);
			// 
			// rdbIndividualDir
			// 
			this.rdbIndividualDir.Checked = true;
			this.rdbIndividualDir.Location = new System.Drawing.Point(8, 21);
			this.rdbIndividualDir.Name = "rdbIndividualDir";
			this.rdbIndividualDir.Size = new System.Drawing.Size(144, 18);
			this.rdbIndividualDir.TabIndex = 7;
			this.rdbIndividualDir.TabStop = true;
			this.rdbIndividualDir.Text = "In individual directions";
			this.rdbIndividualDir.CheckedChanged += new System.EventHandler(this.cbxextrudeV_CheckedChanged);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.lblOffset);
			this.panel2.Controls.Add(this.cbxRounded);
			this.panel2.Controls.Add(this.nudOffsetSeg);
			this.panel2.Controls.Add(this.lblExtrudeScale);
			this.panel2.Controls.Add(this.nudSeg_ShoulderStyle);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.panelExtrudeScaleParent);
			this.panel2.Controls.Add(this.nudExtrudeScale);
			this.panel2.Location = new System.Drawing.Point(21, 313);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(160, 94);
			this.panel2.TabIndex = 211;
			// 
			// lblOffset
			// 
			this.lblOffset.Location = new System.Drawing.Point(9, 71);
			this.lblOffset.Name = "lblOffset";
			this.lblOffset.Size = new System.Drawing.Size(40, 13);
			this.lblOffset.TabIndex = 217;
			this.lblOffset.Text = "Offset";
			// 
			// cbxRounded
			// 
			this.cbxRounded.Checked = true;
			this.cbxRounded.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxRounded.Location = new System.Drawing.Point(83, 3);
			this.cbxRounded.Name = "cbxRounded";
			this.cbxRounded.Size = new System.Drawing.Size(70, 17);
			this.cbxRounded.TabIndex = 211;
			this.cbxRounded.Text = "Rounded";
			this.cbxRounded.UseVisualStyleBackColor = true;
			this.cbxRounded.CheckedChanged += new System.EventHandler(this.cbxRounded_CheckedChanged);
			// 
			// nudOffsetSeg
			// 
			this.nudOffsetSeg.Location = new System.Drawing.Point(85, 69);
			this.nudOffsetSeg.Name = "nudOffsetSeg";
			this.nudOffsetSeg.Size = new System.Drawing.Size(68, 20);
			this.nudOffsetSeg.TabIndex = 216;
			// 
			// lblExtrudeScale
			// 
			this.lblExtrudeScale.Location = new System.Drawing.Point(3, 4);
			this.lblExtrudeScale.Name = "lblExtrudeScale";
			this.lblExtrudeScale.Size = new System.Drawing.Size(71, 13);
			this.lblExtrudeScale.TabIndex = 209;
			this.lblExtrudeScale.Text = "Extrude scale";
			// 
			// nudSeg_ShoulderStyle
			// 
			this.nudSeg_ShoulderStyle.Location = new System.Drawing.Point(85, 46);
			this.nudSeg_ShoulderStyle.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.nudSeg_ShoulderStyle.Name = "nudSeg_ShoulderStyle";
			this.nudSeg_ShoulderStyle.Size = new System.Drawing.Size(68, 20);
			this.nudSeg_ShoulderStyle.TabIndex = 214;
			this.nudSeg_ShoulderStyle.Value = new decimal( new int[] {
            2,
            0,
            0,
            0} );
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 215;
			this.label1.Text = "Segments";
			// 
			// panelExtrudeScaleParent
			// 
			this.panelExtrudeScaleParent.BackColor = System.Drawing.Color.Gray;
			this.panelExtrudeScaleParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelExtrudeScaleParent.Controls.Add(this.panelExtrudeScaleChild);
			this.panelExtrudeScaleParent.Location = new System.Drawing.Point(69, 23);
			this.panelExtrudeScaleParent.Name = "panelExtrudeScaleParent";
			this.panelExtrudeScaleParent.Size = new System.Drawing.Size(84, 20);
			this.panelExtrudeScaleParent.TabIndex = 210;
			// 
			// panelExtrudeScaleChild
			// 
			this.panelExtrudeScaleChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelExtrudeScaleChild.Location = new System.Drawing.Point(0, 0);
			this.panelExtrudeScaleChild.Name = "panelExtrudeScaleChild";
			this.panelExtrudeScaleChild.Size = new System.Drawing.Size(24, 20);
			this.panelExtrudeScaleChild.TabIndex = 6;
			// 
			// nudExtrudeScale
			// 
			this.nudExtrudeScale.DecimalPlaces = 4;
			this.nudExtrudeScale.Location = new System.Drawing.Point(6, 23);
			this.nudExtrudeScale.Name = "nudExtrudeScale";
			this.nudExtrudeScale.Size = new System.Drawing.Size(62, 20);
			this.nudExtrudeScale.TabIndex = 208;
			this.nudExtrudeScale.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			// 
			// ptxScale
			// 
			this.ptxScale.Image = ((System.Drawing.Image)(resources.GetObject( "ptxScale.Image" )));
			this.ptxScale.Location = new System.Drawing.Point(16, 9);
			this.ptxScale.Name = "ptxScale";
			this.ptxScale.Size = new System.Drawing.Size(16, 20);
			this.ptxScale.TabIndex = 207;
			this.ptxScale.TabStop = false;
			this.ptxScale.Visible = false;
			// 
			// txtScale
			// 
			this.txtScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtScale.Location = new System.Drawing.Point(-73, 9);
			this.txtScale.Name = "txtScale";
			this.txtScale.Size = new System.Drawing.Size(88, 20);
			this.txtScale.TabIndex = 206;
			this.txtScale.Visible = false;
			// 
			// ptxExtrude
			// 
			this.ptxExtrude.Image = ((System.Drawing.Image)(resources.GetObject( "ptxExtrude.Image" )));
			this.ptxExtrude.Location = new System.Drawing.Point(139, 12);
			this.ptxExtrude.Name = "ptxExtrude";
			this.ptxExtrude.Size = new System.Drawing.Size(16, 20);
			this.ptxExtrude.TabIndex = 204;
			this.ptxExtrude.TabStop = false;
			this.ptxExtrude.Visible = false;
			// 
			// txtExtrude
			// 
			this.txtExtrude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtExtrude.Location = new System.Drawing.Point(50, 12);
			this.txtExtrude.Name = "txtExtrude";
			this.txtExtrude.Size = new System.Drawing.Size(88, 20);
			this.txtExtrude.TabIndex = 22;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(106, 34);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(70, 23);
			this.btnPreview.TabIndex = 21;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnExtrude
			// 
			this.btnExtrude.Location = new System.Drawing.Point(18, 34);
			this.btnExtrude.Name = "btnExtrude";
			this.btnExtrude.Size = new System.Drawing.Size(70, 23);
			this.btnExtrude.TabIndex = 4;
			this.btnExtrude.Text = "Apply";
			this.btnExtrude.Click += new System.EventHandler(this.btnExtrude_Click);
			// 
			// ExtrudeEdgeCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "ExtrudeEdgeCtrl";
			this.Size = new System.Drawing.Size(192, 516);
			this.Load += new System.EventHandler(this.ExtrudeEdgeCtrl_Load);
			this.gbxMain.ResumeLayout(false);
			this.gbxMain.PerformLayout();
			this.panelControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSeg)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSlopeAngle)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudOffsetSeg)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSeg_ShoulderStyle)).EndInit();
			this.panelExtrudeScaleParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudExtrudeScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired to Flat, Shoulder, Inset and Cursor control. Example: Inset with Flat shows only
		/// the scale box; Inset with Shoulder shows only the amount box; with Inset unchecked, only
		/// the amount box shows.
		/// </summary>
		private void rdbCursorControlDir_CheckedChanged( object sender, EventArgs e )
		{
			groupBox1.Enabled = cbxExtrudeV.Checked || cbxExtrudeH.Checked;
			// The direction-mode group is enabled only while face or face-normal direction is
			// chosen.
			txtExtrude.Visible = !rdbInset.Checked || rdbShoulderStyle.Checked;
			txtScale.Visible = rdbInset.Checked && rdbFlatStyle.Checked;
		}

		/// <summary>
		/// Wired to both face directions and both direction-mode buttons. Choosing "In one
		/// direction" disables the six per-vertex direction options but leaves their checked state
		/// as it was.
		/// </summary>
		private void cbxextrudeV_CheckedChanged( object sender, EventArgs e )
		{

			groupBox1.Enabled = cbxExtrudeV.Checked || cbxExtrudeH.Checked;
			rdbAveNormalDiretion.Enabled = rdbIndividualDir.Checked;
			rdbCenterlDiretion.Enabled = rdbIndividualDir.Checked;
			rdbCursorControlDir.Enabled = rdbIndividualDir.Checked;
			rdbInset.Enabled = rdbIndividualDir.Checked;
			rdbSlopeAngle.Enabled = rdbIndividualDir.Checked;
			rdbAxisDir.Enabled = rdbIndividualDir.Checked;

			if ( onExtrudStyleChanged != null )
			{
				onExtrudStyleChanged();
			}
		}

		/// <summary>
		/// Shared target for the extrude amount box and the extrude-scale pair.
		/// </summary>
		void OnNudValueChanged()
		{

			if ( onExtrudValueChanged != null )
			{
				onExtrudValueChanged();
			}
		}

		void OnNudScaleValueChanged()
		{

			if ( onScaleValueChanged != null )
			{
				onScaleValueChanged();
			}
		}

		/// <summary>
		/// True while the slope angle option is chosen; SlopeAngle then gives the box value,
		/// limited by the designer to -180..180 with four decimals.
		/// </summary>
		public bool SlopeDirection
		{
			get
			{
				return rdbSlopeAngle.Checked;
			}
		}
		public float SlopeAngle
		{
			get
			{
				return (float)nudSlopeAngle.Value;
			}
		}

		public bool AveNormalDiretion
		{
			get
			{
				return rdbAveNormalDiretion.Checked;
			}
		}

		public bool CenterlDiretion
		{
			get
			{
				return rdbCenterlDiretion.Checked;
			}
		}

		public bool AxisDiretion
		{
			get
			{
				return rdbAxisDir.Checked;
			}
		}

		/// <summary>
		/// Both face directions and the other direction options are radio buttons inside one panel,
		/// so at most one of these direction getters is true at a time; face direction starts
		/// checked.
		/// </summary>
		public bool FaceDirection
		{
			get { return cbxExtrudeH.Checked; }
		}

		public bool NormalDirection
		{
			get { return cbxExtrudeV.Checked; }
		}

		public bool CursorDirection
		{
			get
			{
				return rdbCursorControlDir.Checked;
			}
		}

		public bool IsInsetStyle
		{
			get
			{
				return rdbInset.Checked;
			}
		}

		public bool Rounded
		{
			get { return cbxRounded.Checked; }
			set { cbxRounded.Checked = value; }
		}

		/// <summary>
		/// Converts the decimal box value to float.
		/// </summary>
		public float ExtrudeScale
		{
			get
			{
				return (float)nudExtrudeScale.Value;
			}
		}

		/// <summary>
		/// The setter goes straight to NumericUpDown.Value, which throws
		/// ArgumentOutOfRangeException for values outside the box range (minimum 1).
		/// </summary>
		public int Segment
		{
			set
			{
				nudSeg.Value = value;
			}

			get
			{
				return (int)nudSeg.Value;
			}
		}


		private void ExtrudeEdgeCtrl_Load( object sender, EventArgs e )
		{
			// Repeats the constructor's stacking once the control has loaded.
			txtScale.Location = txtExtrude.Location;
			ptxScale.Location = ptxExtrude.Location;
		}

		/// <summary>
		/// Preview is hidden while the panel is moved into the tool dialog and shown again
		/// afterwards.
		/// </summary>
		public override void BeforeTranferToToolDialog()
		{
			btnPreview.Visible = false;
			base.BeforeTranferToToolDialog();
		}

		public override void AfterTranferToToolDialog()
		{
			btnPreview.Visible = true;

			base.AfterTranferToToolDialog();
		}

		/// <summary>
		/// Adds a table named after this control; DataTableCollection.Add throws
		/// DuplicateNameException if the DataSet already has one, so call this once per DataSet.
		/// </summary>
		public override void SaveCustomSettings( DataSet ds )
		{
			DataTable table = new DataTable( "ExtrudeEdgeCtrl" );

			ds.Tables.Add( table );

			table.Columns.Add( new DataColumn( "nudPtxPairExtrude", typeof( float ) ) );
			table.Columns.Add( new DataColumn( "nudPtxPairScale", typeof( float ) ) );
			table.Columns.Add( new DataColumn( "nudCtrlPairWidthSegs", typeof( float ) ) );

			table.Columns.Add( new DataColumn( "rdbFlatStyle", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "radioButton1", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "rdbIndividualDir", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "cbxExtrudeH", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "cbxExtrudeV", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "rdbCursorControlDir", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "rdbInset", typeof( bool ) ) );

			table.Columns.Add( new DataColumn( "rdbSlopeAngle", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "slopeAngle", typeof( decimal ) ) );

			table.Columns.Add( new DataColumn( "rdbShoulderStyle", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "cbxRounded", typeof( bool ) ) );
			
			table.Columns.Add( new DataColumn( "rdbAveNormalDiretion", typeof( bool ) ) );
			table.Columns.Add( new DataColumn( "rdbCenterlDiretion", typeof( bool ) ) );
			
			table.Columns.Add( new DataColumn( "nudSeg", typeof( int ) ) );
			table.Columns.Add( new DataColumn( "nudOffsetSeg", typeof( int ) ) );
			table.Columns.Add( new DataColumn( "channelStyle", typeof( int ) ) );
			table.Columns.Add( new DataColumn( "segment", typeof( int ) ) );

			DataRow row = table.NewRow();
			table.Rows.Add( row );

			row[ "nudPtxPairExtrude" ] = nudPtxPairExtrude.Value;
			row[ "nudPtxPairScale" ] = nudPtxPairScale.Value;
			row[ "nudCtrlPairWidthSegs" ] = nudCtrlPairWidthSegs.GetValue();

			row[ "rdbFlatStyle" ] = rdbFlatStyle.Checked;
			// The "In one direction" state is stored under the key radioButton1.
			row[ "radioButton1" ] = rdbInOneDirection.Checked;
			row[ "rdbIndividualDir" ] = rdbIndividualDir.Checked;
			// This key also records true whenever slope angle is chosen, not only for face
			// direction.
			row[ "cbxExtrudeH" ] = cbxExtrudeH.Checked || rdbSlopeAngle.Checked;
			row[ "cbxExtrudeV" ] = cbxExtrudeV.Checked;
			row[ "rdbCursorControlDir" ] = rdbCursorControlDir.Checked;
			row[ "rdbInset" ] = rdbInset.Checked;
			row[ "rdbSlopeAngle" ] = rdbSlopeAngle.Checked;
			row[ "slopeAngle" ] = nudSlopeAngle.Value;

			row[ "rdbShoulderStyle" ] = rdbShoulderStyle.Checked;
			row[ "cbxRounded" ] = cbxRounded.Checked;
			row[ "rdbAveNormalDiretion" ] = rdbAveNormalDiretion.Checked;
			row[ "rdbCenterlDiretion" ] = rdbCenterlDiretion.Checked;

			// The "nudSeg" key holds the shoulder segment count, while "segment" holds the main
			// Segments box; the int casts lose nothing because these boxes have no decimal places.
			row[ "nudSeg" ] = (int)nudSeg_ShoulderStyle.Value;
			row[ "nudOffsetSeg" ] = (int)nudOffsetSeg.Value;
			row[ "channelStyle" ] = channelStyle;
			row[ "segment" ] = (int)nudSeg.Value;

			base.SaveCustomSettings( ds );
		}

		public override void LoadCustomSettings( DataSet ds )
		{
		}

		/// <summary>
		/// Toggling rounding counts as a value change, not a style change.
		/// </summary>
		private void cbxRounded_CheckedChanged( object sender, EventArgs e )
		{
			if ( onExtrudValueChanged != null )
			{
				onExtrudValueChanged();
			}
		}

		void OnSlopeAngleValueChanged()
		{

			if ( onExtrudValueChanged != null )
			{
				onExtrudValueChanged();
			}
		}

		void OnSegmentValueChanged()
		{

			if ( onExtrudStyleChanged != null )
			{
				onExtrudStyleChanged();
			}
		}



		/// <summary>
		/// The angle box is enabled only while its option is chosen; the designer starts it
		/// disabled.
		/// </summary>
		private void rdgSlopeAngle_CheckedChanged( object sender, EventArgs e )
		{
			nudSlopeAngle.Enabled = rdbSlopeAngle.Checked;
		}

		/// <summary>
		/// Passes the Apply button itself as sender to the owner's handler.
		/// </summary>
		private void btnExtrude_Click( object sender, EventArgs e )
		{
			if ( btnExtrudeClick != null )
			{
				btnExtrudeClick( sender, e );
			}
		}

		private void btnPreview_Click( object sender, EventArgs e )
		{
			if ( btnPreviewClick != null )
			{
				btnPreviewClick( sender, e );
			}
		}


		/// <summary>
		/// Most controls are public so that the owner can read or set them directly, bypassing the
		/// properties above.
		/// </summary>
		public Panel panelControl;

		Label lblExtrudeScale;
		public NumericUpDown nudExtrudeScale;
		Panel panelExtrudeScaleParent;
		Panel panelExtrudeScaleChild;

		public RadioButton rdbFlatStyle;
		public PictureBox ptxScale;
		public RadioButton rdbShoulderStyle;

		private TextBox txtScale;
		public CheckBox cbxRounded;
		public RadioButton rdbInset;

		Label lblOffset;
		public NumericUpDown nudOffsetSeg;
		Label label1;
		public NumericUpDown nudSeg_ShoulderStyle;
		private Label label2;
		public NumericUpDown nudSeg;
		public NumericUpDown nudSlopeAngle;
		public RadioButton rdbSlopeAngle;
		public RadioButton rdbCenterlDiretion;
		public RadioButton rdbAveNormalDiretion;
		public RadioButton rdbAxisDir;

		public Button btnExtrude;
		public RadioButton rdbInOneDirection;
		public RadioButton rdbIndividualDir;
		public RadioButton cbxExtrudeH;
		public RadioButton cbxExtrudeV;

		public RadioButton rdbCursorControlDir;
		public Button btnPreview;
		public GroupBox gbxMain;
		private TextBox txtExtrude;
		public PictureBox ptxExtrude;
		Panel panel1;
		Panel groupBox1;
		Panel panel2;

		private System.ComponentModel.Container components = null;
	}
}
