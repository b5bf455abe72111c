/*
 * Options window for pasting copies of polygons along a spline. Read-only properties expose the
 * current state of its check boxes, radio buttons, up-downs and track bar. The public delegate
 * fields let the owning form react when an option changes, when OK or Cancel is pressed, or when
 * the transition order should be reversed. The three taper-scale up-downs go through local
 * handlers that can keep them linked, while the other wrapped up-downs are bound to the owner's
 * delegates when the form loads. During a background mesh operation the owner calls
 * OnSideTrheadStart, then OnSideProcessStage as work advances, then OnSideTrheadFinished, which
 * drives a progress bar made of two nested panels.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for PolygonCopyOptions.
	/// </summary>
	public class PolygonCopySplineOptions : FrontOperationForm
	{
		#region Member variables

		/// <summary>
		/// Form size recorded right after InitializeComponent and before ScaleUI_Core adjusts the
		/// layout.
		/// </summary>
		private Size frmSize;

		/// <summary>
		/// Callbacks supplied by the owning form. onOptionValueChanged fires for most option edits;
		/// onDensityChanged, onLengthPercentChanged and onNumObjectChanged fire for their own
		/// inputs, and onCreationOptionChanged fires only for the selection-order check box.
		/// </summary>
		public PolygonCopySplineOptions.OnCancel onCancel;
		public PolygonCopySplineOptions.OnOK onOK;
		public PolygonCopySplineOptions.OnOptionValueChanged onOptionValueChanged;
		public PolygonCopySplineOptions.ReverseTransitionOrder reverseTransitionOrder;
		public PolygonCopySplineOptions.OnDensityChanged onDensityChanged;
		public PolygonCopySplineOptions.OnLengthPercentChanged onLengthPercentChanged;
		public PolygonCopySplineOptions.OnCreationOptionChanged onCreationOptionChanged;
		public PolygonCopySplineOptions.OnNumObjectChanged onNumObjectChanged;

		/// <summary>
		/// Wrappers that raise onValueChanged for an up-down. The last constructor argument is 1
		/// for the scale, density and length-percent boxes and 0 for the rotation boxes.
		/// </summary>
		private NudValueChangeEventor NudValueChangeEventor_ScaleYZ;
		private NudValueChangeEventor NudValueChangeEventor_TaperScaleX;
		private NudValueChangeEventor NudValueChangeEventor_TaperScaleY;
		private NudValueChangeEventor NudValueChangeEventor_TaperScaleZ;
		private NudValueChangeEventor NudValueChangeEventor_RotationX;
		private NudValueChangeEventor NudValueChangeEventor_RotationY;
		private NudValueChangeEventor NudValueChangeEventor_RotationZ;
		private NudValueChangeEventor NudValueChangeEventor_RotationXOffset;
		private NudValueChangeEventor NudValueChangeEventor_RotationYOffset;
		private NudValueChangeEventor NudValueChangeEventor_RotationZOffset;
		private NudValueChangeEventor NudValueChangeEventor_Density;
		private NudValueChangeEventor NudValueChangeEventor_LengthPercent;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Properties
		public bool UprightPose
		{
			get { return cbxUprightPose.Checked; }
		}
		public bool MaintainObjectSize
		{
			get { return cbxMaintainObjectSize.Checked; }
		}
		public bool CreateInSelectionOrder
		{
			get { return cbxCreateInSelectionOrder.Checked; }
		}
		/// <summary>
		/// The designer allows values from 0.01 upward, in steps of 0.01 with six decimals;
		/// converting from decimal to float can drop trailing digits.
		/// </summary>
		public float LengthPercent
		{
			get { return (float)nudLengthPercent.Value; }
		}
		/// <summary>
		/// Limited by the designer to 0.01 through 10000.
		/// </summary>
		public float Density
		{
			get { return (float)nudDensity.Value; }
		}

        /// <summary>
        /// Raw track bar position from 1 to 99, not the 0.01–0.99 fraction shown in the label.
        /// </summary>
        public int transitionBias
        {
            get { return this.trbTransitionBias.Value; }
        }

		#region Former Mesh weld options properties

		/// <summary>
		/// Limited to 2 through 460 in steps of 10, starting at 120.
		/// </summary>
		public int DeformResolution
		{
			get { return (int)this.nudResolution.Value; }
		}

		public bool UseReferenceSplineForScaling { get { return cbxUseRefSplineForScale.Checked; } }
		public bool ReverseScalingCurve{get{ return cbxReverseScalingCurve.Checked;}}

		public bool IncrementalRotation {get{ return cbxIncremental.Checked; }}
		public bool EvenSpacing { get{ return cbxEvenSpacing.Checked;}}
		public bool Deform
		{
			get { return this.cbxDeform.Checked; }
		}
		/// <summary>
		/// rdbWeld, rdbAlign and rdbNone share panelWeld, so at most one of Weld and Align is true;
		/// both false means None is selected.
		/// </summary>
		public bool Weld
		{
			get { return this.rdbWeld.Checked; }
		}

		public bool Align
		{
			get { return this.rdbAlign.Checked; }
		}

		public bool FillHoles
		{
			get { return this.cbxFillHoles.Checked; }
		}

		/// <summary>
		/// Selecting the YZ radio button makes both ScaleY_Spline and ScaleZ_Spline true. These
		/// properties report the radio choice even while the reference-spline box is unchecked, so
		/// callers must also check UseReferenceSplineForScaling.
		/// </summary>
		public bool ScaleY_Spline
		{
			get { return this.rdbY_SplineScale.Checked || this.rdbYZ_SplineScale.Checked; }
		}

		public bool ScaleZ_Spline
		{ get { return this.rdbZ_SplineScale.Checked || this.rdbYZ_SplineScale.Checked; }}

		public float ScaleYZ
		{
			get { return (float)this.nudScaleYZ.Value; }
		}
		/// <summary>
		/// Taper scales are limited to 0.0001 through 1.9999.
		/// </summary>
		public float TaperScaleX
		{
			get
			{
				return (float)this.nudTaperScaleX.Value;
			}
		}
		public float TaperScaleY
		{
			get
			{
				return (float)this.nudTaperScaleY.Value;
			}
		}
		public float TaperScaleZ
		{
			get
			{
				return (float)this.nudTaperScaleZ.Value;
			}
		}
		/// <summary>
		/// Rotations are limited to ±1,000,000, while the offsets below are limited to ±360.
		/// </summary>
		public float RotationX
		{
			get
			{
				return (float)this.nudRotationX.Value;
			}
		}
		public float RotationY
		{
			get
			{
				return (float)this.nudRotationY.Value;
			}
		}
		public float RotationZ
		{
			get
			{
				return (float)this.nudRotationZ.Value;
			}
		}

		public float RotationX_Offset
		{
			get
			{
				return (float)this.nudRotationXOffset.Value;
			}
		}
		public float RotationY_Offset
		{
			get
			{
				return (float)this.nudRotationYOffset.Value;
			}
		}
		public float RotationZ_Offset
		{
			get
			{
				return (float)this.nudRotationZOffset.Value;
			}
		}

		#endregion
		#endregion


		#region Privates

		private NumericalTextBox NumericalTextBox_NumObj;

		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Panel panelOut_Mesh;
		public System.Windows.Forms.Panel panelIn_Mesh;
		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.Label lblTransitionBias;
		private System.Windows.Forms.TrackBar trbTransitionBias;
		public System.Windows.Forms.Button btnReverseTransition;

		// weld options
		private System.Windows.Forms.Panel panelWeld;

		private System.Windows.Forms.NumericUpDown nudResolution;
		private System.Windows.Forms.CheckBox cbxFillHoles;
		private System.Windows.Forms.Label lblResolution;
		private System.Windows.Forms.RadioButton rdbNone;
		private System.Windows.Forms.RadioButton rdbAlign;
		private System.Windows.Forms.RadioButton rdbWeld;
		private System.Windows.Forms.CheckBox cbxDeform;
		
		private System.Windows.Forms.Button btnOK;

		private System.Windows.Forms.NumericUpDown nudRotationZ;
		private System.Windows.Forms.NumericUpDown nudRotationY;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown nudRotationX;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown nudTaperScaleZ;
		private System.Windows.Forms.NumericUpDown nudTaperScaleY;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudTaperScaleX;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudScaleYZ;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbxEvenSpacing;
		private System.Windows.Forms.NumericUpDown nudDensity;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lblNumObjs;
		private System.Windows.Forms.CheckBox cbxTaperScaleLink;
		private System.Windows.Forms.CheckBox cbxIncremental;
		private System.Windows.Forms.NumericUpDown nudLengthPercent;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown nudRotationZOffset;
		private System.Windows.Forms.NumericUpDown nudRotationYOffset;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown nudRotationXOffset;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckBox cbxReverseScalingCurve;
		
		private System.Windows.Forms.CheckBox cbxUseRefSplineForScale;
		private System.Windows.Forms.CheckBox cbxCreateInSelectionOrder;
		private System.Windows.Forms.CheckBox cbxMaintainObjectSize;
		private System.Windows.Forms.CheckBox cbxUprightPose;
		private System.Windows.Forms.RadioButton rdbZ_SplineScale;
		private System.Windows.Forms.RadioButton rdbY_SplineScale;
		private System.Windows.Forms.RadioButton rdbYZ_SplineScale;
		private System.Windows.Forms.TextBox txtNumObj;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		#endregion

		#region Constructor / Load/ Dispose

		public PolygonCopySplineOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm):base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			#region NudValueChangeEventors
			// Wrap the up-downs after InitializeComponent has created them.
			this.NudValueChangeEventor_TaperScaleX = new NudValueChangeEventor(this.nudTaperScaleX, null, null, true, 1f);
			this.NudValueChangeEventor_TaperScaleY = new NudValueChangeEventor(this.nudTaperScaleY, null, null, true, 1f);
			this.NudValueChangeEventor_TaperScaleZ = new NudValueChangeEventor(this.nudTaperScaleZ, null, null, true, 1f);
			this.NudValueChangeEventor_ScaleYZ = new NudValueChangeEventor(this.nudScaleYZ, null, null, true, 1f);

			this.NudValueChangeEventor_RotationX = new NudValueChangeEventor(this.nudRotationX, null, null, true, 0f);
			this.NudValueChangeEventor_RotationY = new NudValueChangeEventor(this.nudRotationY, null, null, true, 0f);
			this.NudValueChangeEventor_RotationZ = new NudValueChangeEventor(this.nudRotationZ, null, null, true, 0f);
			this.NudValueChangeEventor_RotationXOffset = new NudValueChangeEventor(this.nudRotationXOffset, null, null, true, 0f);
			this.NudValueChangeEventor_RotationYOffset = new NudValueChangeEventor(this.nudRotationYOffset, null, null, true, 0f);
			this.NudValueChangeEventor_RotationZOffset = new NudValueChangeEventor(this.nudRotationZOffset, null, null, true, 0f);

			this.NudValueChangeEventor_Density = new NudValueChangeEventor(this.nudDensity, null, null, true, 1f);
			this.NudValueChangeEventor_LengthPercent = new NudValueChangeEventor(this.nudLengthPercent, null, null, true, 1f);


			// Only the taper eventors get handlers here, so they can be linked. The other eventors
			// are bound in PolygonCopyOptions_Load.
			this.NudValueChangeEventor_TaperScaleX.onValueChanged += new NudValueChangeEventor.OnValueChanged(OnScaleXChanged);
			this.NudValueChangeEventor_TaperScaleY.onValueChanged += new NudValueChangeEventor.OnValueChanged(OnScaleYChanged);
			this.NudValueChangeEventor_TaperScaleZ.onValueChanged += new NudValueChangeEventor.OnValueChanged(OnScaleZChanged);

			// numerical textboxes

			this.NumericalTextBox_NumObj = new NumericalTextBox(this.txtNumObj, (AnimationDesignForm)this.graphicWindow.mainForm, 0);
			// Object-count box accepts digits only and no negative sign. A changed value is
			// reported when the user leaves the box.
			this.NumericalTextBox_NumObj.digiNumOnly = true;
			this.NumericalTextBox_NumObj.pureNumericalOnly = true;
			this.NumericalTextBox_NumObj.integerPlaces = 0;
			this.NumericalTextBox_NumObj.allowNegative = false;

			this.NumericalTextBox_NumObj.onExitWithValueChanged += new NumericalTextBox.OnExitWithValueChanged(OnNumObjChanged);
			#endregion

			// The designer does not wire LostFocus, so it is attached here.
			nudResolution.LostFocus += new EventHandler(nudResolution_LostFocus);

			this.VisibleChanged += new EventHandler(PolygonCopyOptions_VisibleChanged);
			this.frmSize = Size;

			CheckBoxTwin.Create(new Control[] { btnCancel, btnOK, this.btnReverseTransition });

			// border width, axis buttons, fonts
			base.ScaleUI_Core();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelOut_Mesh = new System.Windows.Forms.Panel();
            this.panelIn_Mesh = new System.Windows.Forms.Panel();
            this.cbxCreateInSelectionOrder = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnReverseTransition = new System.Windows.Forms.Button();
            this.lblTransitionBias = new System.Windows.Forms.Label();
            this.trbTransitionBias = new System.Windows.Forms.TrackBar();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblNumObjs = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudScaleYZ = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNumObj = new System.Windows.Forms.TextBox();
            this.nudDensity = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudLengthPercent = new System.Windows.Forms.NumericUpDown();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.nudRotationXOffset = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.nudRotationYOffset = new System.Windows.Forms.NumericUpDown();
            this.nudRotationZOffset = new System.Windows.Forms.NumericUpDown();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.nudRotationX = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudRotationY = new System.Windows.Forms.NumericUpDown();
            this.nudRotationZ = new System.Windows.Forms.NumericUpDown();
            this.cbxIncremental = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.nudTaperScaleX = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.nudTaperScaleY = new System.Windows.Forms.NumericUpDown();
            this.nudTaperScaleZ = new System.Windows.Forms.NumericUpDown();
            this.cbxTaperScaleLink = new System.Windows.Forms.CheckBox();
            this.rdbZ_SplineScale = new System.Windows.Forms.RadioButton();
            this.rdbY_SplineScale = new System.Windows.Forms.RadioButton();
            this.rdbYZ_SplineScale = new System.Windows.Forms.RadioButton();
            this.cbxUprightPose = new System.Windows.Forms.CheckBox();
            this.cbxMaintainObjectSize = new System.Windows.Forms.CheckBox();
            this.cbxReverseScalingCurve = new System.Windows.Forms.CheckBox();
            this.cbxUseRefSplineForScale = new System.Windows.Forms.CheckBox();
            this.cbxEvenSpacing = new System.Windows.Forms.CheckBox();
            this.panelWeld = new System.Windows.Forms.Panel();
            this.nudResolution = new System.Windows.Forms.NumericUpDown();
            this.cbxFillHoles = new System.Windows.Forms.CheckBox();
            this.lblResolution = new System.Windows.Forms.Label();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.rdbAlign = new System.Windows.Forms.RadioButton();
            this.rdbWeld = new System.Windows.Forms.RadioButton();
            this.cbxDeform = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelOut_Mesh.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTransitionBias)).BeginInit();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleYZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLengthPercent)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationXOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationYOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZOffset)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleZ)).BeginInit();
            this.panelWeld.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudResolution)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(41, 843);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelOut_Mesh
            // 
            this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
            this.panelOut_Mesh.Location = new System.Drawing.Point(4, 3);
            this.panelOut_Mesh.Name = "panelOut_Mesh";
            this.panelOut_Mesh.Size = new System.Drawing.Size(239, 12);
            this.panelOut_Mesh.TabIndex = 176;
            this.panelOut_Mesh.Visible = false;
            // 
            // panelIn_Mesh
            // 
            this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Mesh.Name = "panelIn_Mesh";
            this.panelIn_Mesh.Size = new System.Drawing.Size(98, 16);
            this.panelIn_Mesh.TabIndex = 174;
            // 
            // cbxCreateInSelectionOrder
            // 
            this.cbxCreateInSelectionOrder.Location = new System.Drawing.Point(18, 349);
            this.cbxCreateInSelectionOrder.Name = "cbxCreateInSelectionOrder";
            this.cbxCreateInSelectionOrder.Size = new System.Drawing.Size(172, 17);
            this.cbxCreateInSelectionOrder.TabIndex = 249;
            this.cbxCreateInSelectionOrder.Text = "Create in object selection order";
            this.cbxCreateInSelectionOrder.UseVisualStyleBackColor = true;
            this.cbxCreateInSelectionOrder.CheckedChanged += new System.EventHandler(this.cbxCreateInSelectionOrder_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.rdbZ_SplineScale);
            this.panel1.Controls.Add(this.rdbY_SplineScale);
            this.panel1.Controls.Add(this.rdbYZ_SplineScale);
            this.panel1.Controls.Add(this.cbxUprightPose);
            this.panel1.Controls.Add(this.cbxMaintainObjectSize);
            this.panel1.Controls.Add(this.panelOut_Mesh);
            this.panel1.Controls.Add(this.cbxCreateInSelectionOrder);
            this.panel1.Controls.Add(this.cbxReverseScalingCurve);
            this.panel1.Controls.Add(this.cbxUseRefSplineForScale);
            this.panel1.Controls.Add(this.cbxEvenSpacing);
            this.panel1.Controls.Add(this.panelWeld);
            this.panel1.Controls.Add(this.cbxDeform);
            this.panel1.Location = new System.Drawing.Point(7, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 822);
            this.panel1.TabIndex = 12;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.btnReverseTransition);
            this.panel6.Controls.Add(this.lblTransitionBias);
            this.panel6.Controls.Add(this.trbTransitionBias);
            this.panel6.Location = new System.Drawing.Point(4, 16);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(239, 81);
            this.panel6.TabIndex = 258;
            // 
            // btnReverseTransition
            // 
            this.btnReverseTransition.Enabled = false;
            this.btnReverseTransition.Location = new System.Drawing.Point(3, 3);
            this.btnReverseTransition.Name = "btnReverseTransition";
            this.btnReverseTransition.Size = new System.Drawing.Size(227, 26);
            this.btnReverseTransition.TabIndex = 17;
            this.btnReverseTransition.Text = "Reverse Transition Order";
            this.btnReverseTransition.UseVisualStyleBackColor = true;
            this.btnReverseTransition.Click += new System.EventHandler(this.btnReverseTransition_Click);
            // 
            // lblTransitionBias
            // 
            this.lblTransitionBias.Enabled = false;
            this.lblTransitionBias.Location = new System.Drawing.Point(61, 60);
            this.lblTransitionBias.Name = "lblTransitionBias";
            this.lblTransitionBias.Size = new System.Drawing.Size(112, 13);
            this.lblTransitionBias.TabIndex = 221;
            this.lblTransitionBias.Text = "Transition Bias  0.50";
            // 
            // trbTransitionBias
            // 
            this.trbTransitionBias.Enabled = false;
            this.trbTransitionBias.Location = new System.Drawing.Point(3, 35);
            this.trbTransitionBias.Maximum = 99;
            this.trbTransitionBias.Minimum = 1;
            this.trbTransitionBias.Name = "trbTransitionBias";
            this.trbTransitionBias.Size = new System.Drawing.Size(227, 45);
            this.trbTransitionBias.TabIndex = 220;
            this.trbTransitionBias.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbTransitionBias.Value = 50;
            this.trbTransitionBias.ValueChanged += new System.EventHandler(this.trbTransitionBias_ValueChanged);
            this.trbTransitionBias.EnabledChanged += new System.EventHandler(this.trbTransitionBias_EnabledChanged);
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.lblNumObjs);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.nudScaleYZ);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Controls.Add(this.txtNumObj);
            this.panel5.Controls.Add(this.nudDensity);
            this.panel5.Controls.Add(this.label9);
            this.panel5.Controls.Add(this.nudLengthPercent);
            this.panel5.Location = new System.Drawing.Point(4, 103);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(239, 104);
            this.panel5.TabIndex = 239;
            // 
            // lblNumObjs
            // 
            this.lblNumObjs.Location = new System.Drawing.Point(7, 9);
            this.lblNumObjs.Name = "lblNumObjs";
            this.lblNumObjs.Size = new System.Drawing.Size(100, 13);
            this.lblNumObjs.TabIndex = 237;
            this.lblNumObjs.Text = "Generated objects: ";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 223;
            this.label1.Text = "Scale YZ";
            // 
            // nudScaleYZ
            // 
            this.nudScaleYZ.DecimalPlaces = 4;
            this.nudScaleYZ.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudScaleYZ.Location = new System.Drawing.Point(117, 53);
            this.nudScaleYZ.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudScaleYZ.Name = "nudScaleYZ";
            this.nudScaleYZ.Size = new System.Drawing.Size(118, 20);
            this.nudScaleYZ.TabIndex = 222;
            this.nudScaleYZ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(7, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 236;
            this.label8.Text = "Density";
            // 
            // txtNumObj
            // 
            this.txtNumObj.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNumObj.Location = new System.Drawing.Point(117, 6);
            this.txtNumObj.Name = "txtNumObj";
            this.txtNumObj.Size = new System.Drawing.Size(118, 20);
            this.txtNumObj.TabIndex = 255;
            this.txtNumObj.Text = "1";
            this.txtNumObj.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumObj_KeyPress);
            // 
            // nudDensity
            // 
            this.nudDensity.DecimalPlaces = 4;
            this.nudDensity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudDensity.Location = new System.Drawing.Point(117, 29);
            this.nudDensity.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudDensity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudDensity.Name = "nudDensity";
            this.nudDensity.Size = new System.Drawing.Size(118, 20);
            this.nudDensity.TabIndex = 235;
            this.nudDensity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(7, 79);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 13);
            this.label9.TabIndex = 240;
            this.label9.Text = "Length Percent";
            // 
            // nudLengthPercent
            // 
            this.nudLengthPercent.DecimalPlaces = 6;
            this.nudLengthPercent.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLengthPercent.Location = new System.Drawing.Point(117, 77);
            this.nudLengthPercent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLengthPercent.Name = "nudLengthPercent";
            this.nudLengthPercent.Size = new System.Drawing.Size(118, 20);
            this.nudLengthPercent.TabIndex = 239;
            this.nudLengthPercent.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.label12);
            this.panel4.Controls.Add(this.nudRotationXOffset);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Controls.Add(this.nudRotationYOffset);
            this.panel4.Controls.Add(this.nudRotationZOffset);
            this.panel4.Location = new System.Drawing.Point(4, 588);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(239, 84);
            this.panel4.TabIndex = 257;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(7, 10);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(91, 13);
            this.label12.TabIndex = 244;
            this.label12.Text = "Rotation X(Offset)";
            // 
            // nudRotationXOffset
            // 
            this.nudRotationXOffset.DecimalPlaces = 4;
            this.nudRotationXOffset.Location = new System.Drawing.Point(117, 8);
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
            this.nudRotationXOffset.Size = new System.Drawing.Size(116, 20);
            this.nudRotationXOffset.TabIndex = 242;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(7, 34);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(91, 13);
            this.label11.TabIndex = 246;
            this.label11.Text = "Rotation Y(Offset)";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(7, 58);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(91, 13);
            this.label10.TabIndex = 243;
            this.label10.Text = "Rotation Z(Offset)";
            // 
            // nudRotationYOffset
            // 
            this.nudRotationYOffset.DecimalPlaces = 4;
            this.nudRotationYOffset.Location = new System.Drawing.Point(117, 32);
            this.nudRotationYOffset.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudRotationYOffset.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.nudRotationYOffset.Name = "nudRotationYOffset";
            this.nudRotationYOffset.Size = new System.Drawing.Size(116, 20);
            this.nudRotationYOffset.TabIndex = 245;
            // 
            // nudRotationZOffset
            // 
            this.nudRotationZOffset.DecimalPlaces = 4;
            this.nudRotationZOffset.Location = new System.Drawing.Point(117, 56);
            this.nudRotationZOffset.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudRotationZOffset.Minimum = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.nudRotationZOffset.Name = "nudRotationZOffset";
            this.nudRotationZOffset.Size = new System.Drawing.Size(116, 20);
            this.nudRotationZOffset.TabIndex = 241;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.nudRotationX);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.nudRotationY);
            this.panel3.Controls.Add(this.nudRotationZ);
            this.panel3.Controls.Add(this.cbxIncremental);
            this.panel3.Location = new System.Drawing.Point(4, 482);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(239, 100);
            this.panel3.TabIndex = 256;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 231;
            this.label7.Text = "Rotation X";
            // 
            // nudRotationX
            // 
            this.nudRotationX.DecimalPlaces = 4;
            this.nudRotationX.Location = new System.Drawing.Point(117, 5);
            this.nudRotationX.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudRotationX.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.nudRotationX.Name = "nudRotationX";
            this.nudRotationX.Size = new System.Drawing.Size(116, 20);
            this.nudRotationX.TabIndex = 229;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 31);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 13);
            this.label6.TabIndex = 233;
            this.label6.Text = "Rotation Y";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 13);
            this.label5.TabIndex = 230;
            this.label5.Text = "Rotation Z";
            // 
            // nudRotationY
            // 
            this.nudRotationY.DecimalPlaces = 4;
            this.nudRotationY.Location = new System.Drawing.Point(117, 29);
            this.nudRotationY.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudRotationY.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.nudRotationY.Name = "nudRotationY";
            this.nudRotationY.Size = new System.Drawing.Size(116, 20);
            this.nudRotationY.TabIndex = 232;
            // 
            // nudRotationZ
            // 
            this.nudRotationZ.DecimalPlaces = 4;
            this.nudRotationZ.Location = new System.Drawing.Point(117, 53);
            this.nudRotationZ.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudRotationZ.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.nudRotationZ.Name = "nudRotationZ";
            this.nudRotationZ.Size = new System.Drawing.Size(116, 20);
            this.nudRotationZ.TabIndex = 228;
            // 
            // cbxIncremental
            // 
            this.cbxIncremental.Location = new System.Drawing.Point(117, 79);
            this.cbxIncremental.Name = "cbxIncremental";
            this.cbxIncremental.Size = new System.Drawing.Size(81, 17);
            this.cbxIncremental.TabIndex = 238;
            this.cbxIncremental.Text = "Incremental";
            this.cbxIncremental.UseVisualStyleBackColor = true;
            this.cbxIncremental.CheckedChanged += new System.EventHandler(this.cbxIncremental_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.nudTaperScaleX);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.nudTaperScaleY);
            this.panel2.Controls.Add(this.nudTaperScaleZ);
            this.panel2.Controls.Add(this.cbxTaperScaleLink);
            this.panel2.Location = new System.Drawing.Point(4, 376);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(239, 100);
            this.panel2.TabIndex = 179;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 225;
            this.label2.Text = "Taper Scale X";
            // 
            // nudTaperScaleX
            // 
            this.nudTaperScaleX.DecimalPlaces = 4;
            this.nudTaperScaleX.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudTaperScaleX.Location = new System.Drawing.Point(117, 6);
            this.nudTaperScaleX.Maximum = new decimal(new int[] {
            19999,
            0,
            0,
            262144});
            this.nudTaperScaleX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudTaperScaleX.Name = "nudTaperScaleX";
            this.nudTaperScaleX.Size = new System.Drawing.Size(116, 20);
            this.nudTaperScaleX.TabIndex = 224;
            this.nudTaperScaleX.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 13);
            this.label3.TabIndex = 227;
            this.label3.Text = "Taper Scale Y";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 56);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 225;
            this.label4.Text = "Taper Scale Z";
            // 
            // nudTaperScaleY
            // 
            this.nudTaperScaleY.DecimalPlaces = 4;
            this.nudTaperScaleY.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudTaperScaleY.Location = new System.Drawing.Point(117, 30);
            this.nudTaperScaleY.Maximum = new decimal(new int[] {
            19999,
            0,
            0,
            262144});
            this.nudTaperScaleY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudTaperScaleY.Name = "nudTaperScaleY";
            this.nudTaperScaleY.Size = new System.Drawing.Size(116, 20);
            this.nudTaperScaleY.TabIndex = 226;
            this.nudTaperScaleY.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudTaperScaleZ
            // 
            this.nudTaperScaleZ.DecimalPlaces = 4;
            this.nudTaperScaleZ.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudTaperScaleZ.Location = new System.Drawing.Point(117, 54);
            this.nudTaperScaleZ.Maximum = new decimal(new int[] {
            19999,
            0,
            0,
            262144});
            this.nudTaperScaleZ.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudTaperScaleZ.Name = "nudTaperScaleZ";
            this.nudTaperScaleZ.Size = new System.Drawing.Size(116, 20);
            this.nudTaperScaleZ.TabIndex = 224;
            this.nudTaperScaleZ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbxTaperScaleLink
            // 
            this.cbxTaperScaleLink.Checked = true;
            this.cbxTaperScaleLink.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxTaperScaleLink.Location = new System.Drawing.Point(117, 80);
            this.cbxTaperScaleLink.Name = "cbxTaperScaleLink";
            this.cbxTaperScaleLink.Size = new System.Drawing.Size(106, 17);
            this.cbxTaperScaleLink.TabIndex = 237;
            this.cbxTaperScaleLink.Text = "Link taper scales";
            this.cbxTaperScaleLink.UseVisualStyleBackColor = true;
            // 
            // rdbZ_SplineScale
            // 
            this.rdbZ_SplineScale.Enabled = false;
            this.rdbZ_SplineScale.Location = new System.Drawing.Point(147, 326);
            this.rdbZ_SplineScale.Name = "rdbZ_SplineScale";
            this.rdbZ_SplineScale.Size = new System.Drawing.Size(32, 17);
            this.rdbZ_SplineScale.TabIndex = 254;
            this.rdbZ_SplineScale.Text = "Z";
            this.rdbZ_SplineScale.UseVisualStyleBackColor = true;
            this.rdbZ_SplineScale.CheckedChanged += new System.EventHandler(this.cbxReverseScalingCurve_CheckedChanged);
            // 
            // rdbY_SplineScale
            // 
            this.rdbY_SplineScale.Enabled = false;
            this.rdbY_SplineScale.Location = new System.Drawing.Point(90, 326);
            this.rdbY_SplineScale.Name = "rdbY_SplineScale";
            this.rdbY_SplineScale.Size = new System.Drawing.Size(32, 17);
            this.rdbY_SplineScale.TabIndex = 253;
            this.rdbY_SplineScale.Text = "Y";
            this.rdbY_SplineScale.UseVisualStyleBackColor = true;
            this.rdbY_SplineScale.CheckedChanged += new System.EventHandler(this.cbxReverseScalingCurve_CheckedChanged);
            // 
            // rdbYZ_SplineScale
            // 
            this.rdbYZ_SplineScale.Checked = true;
            this.rdbYZ_SplineScale.Enabled = false;
            this.rdbYZ_SplineScale.Location = new System.Drawing.Point(35, 326);
            this.rdbYZ_SplineScale.Name = "rdbYZ_SplineScale";
            this.rdbYZ_SplineScale.Size = new System.Drawing.Size(39, 17);
            this.rdbYZ_SplineScale.TabIndex = 252;
            this.rdbYZ_SplineScale.TabStop = true;
            this.rdbYZ_SplineScale.Text = "YZ";
            this.rdbYZ_SplineScale.UseVisualStyleBackColor = true;
            this.rdbYZ_SplineScale.CheckedChanged += new System.EventHandler(this.cbxReverseScalingCurve_CheckedChanged);
            // 
            // cbxUprightPose
            // 
            this.cbxUprightPose.Location = new System.Drawing.Point(18, 239);
            this.cbxUprightPose.Name = "cbxUprightPose";
            this.cbxUprightPose.Size = new System.Drawing.Size(86, 17);
            this.cbxUprightPose.TabIndex = 251;
            this.cbxUprightPose.Text = "Upright pose";
            this.cbxUprightPose.UseVisualStyleBackColor = true;
            this.cbxUprightPose.CheckedChanged += new System.EventHandler(this.cbxUprightPose_CheckedChanged);
            // 
            // cbxMaintainObjectSize
            // 
            this.cbxMaintainObjectSize.Location = new System.Drawing.Point(18, 216);
            this.cbxMaintainObjectSize.Name = "cbxMaintainObjectSize";
            this.cbxMaintainObjectSize.Size = new System.Drawing.Size(123, 17);
            this.cbxMaintainObjectSize.TabIndex = 250;
            this.cbxMaintainObjectSize.Text = "Maintain Object Size";
            this.cbxMaintainObjectSize.UseVisualStyleBackColor = true;
            this.cbxMaintainObjectSize.CheckedChanged += new System.EventHandler(this.cbxMaintainObjectSize_CheckedChanged);
            // 
            // cbxReverseScalingCurve
            // 
            this.cbxReverseScalingCurve.Enabled = false;
            this.cbxReverseScalingCurve.Location = new System.Drawing.Point(35, 308);
            this.cbxReverseScalingCurve.Name = "cbxReverseScalingCurve";
            this.cbxReverseScalingCurve.Size = new System.Drawing.Size(175, 17);
            this.cbxReverseScalingCurve.TabIndex = 248;
            this.cbxReverseScalingCurve.Text = "Reverse scaling curve direction";
            this.cbxReverseScalingCurve.UseVisualStyleBackColor = true;
            this.cbxReverseScalingCurve.CheckedChanged += new System.EventHandler(this.cbxReverseScalingCurve_CheckedChanged);
            // 
            // cbxUseRefSplineForScale
            // 
            this.cbxUseRefSplineForScale.Location = new System.Drawing.Point(18, 285);
            this.cbxUseRefSplineForScale.Name = "cbxUseRefSplineForScale";
            this.cbxUseRefSplineForScale.Size = new System.Drawing.Size(203, 17);
            this.cbxUseRefSplineForScale.TabIndex = 247;
            this.cbxUseRefSplineForScale.Text = "Use reference spline as scaling curve";
            this.cbxUseRefSplineForScale.UseVisualStyleBackColor = true;
            this.cbxUseRefSplineForScale.CheckedChanged += new System.EventHandler(this.cbxUseRefSplineForScale_CheckedChanged);
            // 
            // cbxEvenSpacing
            // 
            this.cbxEvenSpacing.Location = new System.Drawing.Point(18, 262);
            this.cbxEvenSpacing.Name = "cbxEvenSpacing";
            this.cbxEvenSpacing.Size = new System.Drawing.Size(194, 17);
            this.cbxEvenSpacing.TabIndex = 234;
            this.cbxEvenSpacing.Text = "Maintain even spacing on X scaling";
            this.cbxEvenSpacing.UseVisualStyleBackColor = true;
            this.cbxEvenSpacing.CheckedChanged += new System.EventHandler(this.cbxEvenSpacing_CheckedChanged);
            // 
            // panelWeld
            // 
            this.panelWeld.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWeld.Controls.Add(this.nudResolution);
            this.panelWeld.Controls.Add(this.cbxFillHoles);
            this.panelWeld.Controls.Add(this.lblResolution);
            this.panelWeld.Controls.Add(this.rdbNone);
            this.panelWeld.Controls.Add(this.rdbAlign);
            this.panelWeld.Controls.Add(this.rdbWeld);
            this.panelWeld.Enabled = false;
            this.panelWeld.Location = new System.Drawing.Point(31, 708);
            this.panelWeld.Name = "panelWeld";
            this.panelWeld.Size = new System.Drawing.Size(212, 91);
            this.panelWeld.TabIndex = 12;
            // 
            // nudResolution
            // 
            this.nudResolution.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudResolution.Location = new System.Drawing.Point(94, 58);
            this.nudResolution.Maximum = new decimal(new int[] {
            460,
            0,
            0,
            0});
            this.nudResolution.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudResolution.Name = "nudResolution";
            this.nudResolution.Size = new System.Drawing.Size(112, 20);
            this.nudResolution.TabIndex = 4;
            this.nudResolution.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.nudResolution.ValueChanged += new System.EventHandler(this.nudResolution_ValueChanged);
            // 
            // cbxFillHoles
            // 
            this.cbxFillHoles.Location = new System.Drawing.Point(4, 28);
            this.cbxFillHoles.Name = "cbxFillHoles";
            this.cbxFillHoles.Size = new System.Drawing.Size(66, 17);
            this.cbxFillHoles.TabIndex = 15;
            this.cbxFillHoles.Text = "Fill holes";
            this.cbxFillHoles.UseVisualStyleBackColor = true;
            this.cbxFillHoles.CheckedChanged += new System.EventHandler(this.cbxFillHoles_CheckedChanged);
            // 
            // lblResolution
            // 
            this.lblResolution.Location = new System.Drawing.Point(3, 60);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(57, 13);
            this.lblResolution.TabIndex = 14;
            this.lblResolution.Text = "Resolution";
            // 
            // rdbNone
            // 
            this.rdbNone.Checked = true;
            this.rdbNone.Location = new System.Drawing.Point(138, 5);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(51, 17);
            this.rdbNone.TabIndex = 11;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "None";
            this.rdbNone.UseVisualStyleBackColor = true;
            this.rdbNone.CheckedChanged += new System.EventHandler(this.rdbNone_CheckedChanged);
            // 
            // rdbAlign
            // 
            this.rdbAlign.Location = new System.Drawing.Point(69, 5);
            this.rdbAlign.Name = "rdbAlign";
            this.rdbAlign.Size = new System.Drawing.Size(48, 17);
            this.rdbAlign.TabIndex = 10;
            this.rdbAlign.Text = "Align";
            this.rdbAlign.UseVisualStyleBackColor = true;
            this.rdbAlign.CheckedChanged += new System.EventHandler(this.rdbAlign_CheckedChanged);
            // 
            // rdbWeld
            // 
            this.rdbWeld.Location = new System.Drawing.Point(4, 5);
            this.rdbWeld.Name = "rdbWeld";
            this.rdbWeld.Size = new System.Drawing.Size(50, 17);
            this.rdbWeld.TabIndex = 9;
            this.rdbWeld.Text = "Weld";
            this.rdbWeld.UseVisualStyleBackColor = true;
            this.rdbWeld.CheckedChanged += new System.EventHandler(this.rdbWeld_CheckedChanged);
            // 
            // cbxDeform
            // 
            this.cbxDeform.Location = new System.Drawing.Point(18, 685);
            this.cbxDeform.Name = "cbxDeform";
            this.cbxDeform.Size = new System.Drawing.Size(134, 17);
            this.cbxDeform.TabIndex = 0;
            this.cbxDeform.Text = "Deform to spline shape";
            this.cbxDeform.UseVisualStyleBackColor = true;
            this.cbxDeform.CheckedChanged += new System.EventHandler(this.cbxDeform_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(151, 843);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 26);
            this.btnOK.TabIndex = 178;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // PolygonCopySplineOptions
            // 
            this.ClientSize = new System.Drawing.Size(265, 876);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PolygonCopySplineOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Polygon Paste Options(Spline)";
            this.Load += new System.EventHandler(this.PolygonCopyOptions_Load);
            this.panelOut_Mesh.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTransitionBias)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleYZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLengthPercent)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationXOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationYOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZOffset)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTaperScaleZ)).EndInit();
            this.panelWeld.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudResolution)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#region Member Functions

		/// <summary>
		/// Call this routine in the parent form whenever the mesh in operation has changed
		/// </summary>
		public void OnSideProcessStage()
		{
			// now we're technically changing the mesh right now. not within a OnSideTrheadStart OnSideTrheadFinished pair
			LanlaNor.GraphicForm.OnSideProcessStage(this.panelIn_Mesh, this.panelOut_Mesh);

			// also show progress
			float prg = AbstractGraphicWindow.RefProcessCount.f / (float)AbstractGraphicWindow.ProcessTotalCount;
			// A zero total gives NaN (0/0) or infinity (n/0), which is treated as no progress. For
			// example, 30 of 120 gives 0.25 and, with the outer bar's 239-pixel designer width, an
			// inner width of 59.
			if ((float.IsNaN(prg) || float.IsInfinity(prg)))
			{
				prg = 0.0f;
			}

			// Clamp the fraction so the inner bar never grows past the outer one.
			prg = Math.Min(1.0f, prg);
			this.panelIn_Mesh.Width = (int)(prg * this.panelOut_Mesh.Width);
		}

		/// <summary>
		/// Public member function
		/// 
		/// Call this routine in the parent form just before a MeshInOperation trheads start
		/// </summary>
		public void OnSideTrheadStart()
		{
			// Reset the bar before showing it, so a previous run's width does not flash.
			this.panelIn_Mesh.Width = 0;
			this.panelOut_Mesh.Visible = true;
		}


		/// <summary>
		/// Public member function
		/// 
		/// Call this routine in the parent form just after the MeshInOperation trheads finised
		/// </summary>
		public void OnSideTrheadFinished()
		{
			this.panelIn_Mesh.Width = 0;
			this.panelOut_Mesh.Visible = false;
		}
		#endregion

		#region Privates

		/// <summary>
		/// Event handlers
		/// </summary>
		#region Load/Cancel/OK

		private void PolygonCopyOptions_Load(object sender, System.EventArgs e)
		{
			// These use = and so replace any earlier handler. Each wrapper captures the delegate
			// held in the public field at load time, so assigning those fields again later does
			// not reach these up-downs.
			this.NudValueChangeEventor_ScaleYZ.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationX.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationY.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationZ.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationXOffset.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationYOffset.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_RotationZOffset.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onOptionValueChanged);
			this.NudValueChangeEventor_Density.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onDensityChanged);
			this.NudValueChangeEventor_LengthPercent.onValueChanged = new NudValueChangeEventor.OnValueChanged(this.onLengthPercentChanged);
		}

		private void OnNumObjChanged(NumericalTextBox ntxt, float val)
		{
			if (this.onNumObjectChanged != null)
			{
				// The float value is truncated toward zero, so 7.9 becomes 7.
				this.onNumObjectChanged((int)val);
			}
		}

		private void OnScaleXChanged()
		{
			// When linked, X is copied to Y and Z before the owner is notified once.
			if (this.cbxTaperScaleLink.Checked)
			{
				this.NudValueChangeEventor_TaperScaleY.Value = this.NudValueChangeEventor_TaperScaleX.Value;
				this.NudValueChangeEventor_TaperScaleZ.Value = this.NudValueChangeEventor_TaperScaleX.Value;
			}

			onOptionValueChanged();
		}

		private void OnScaleYChanged()
		{
			if (this.cbxTaperScaleLink.Checked)
			{
				this.NudValueChangeEventor_TaperScaleX.Value = this.NudValueChangeEventor_TaperScaleY.Value;
				this.NudValueChangeEventor_TaperScaleZ.Value = this.NudValueChangeEventor_TaperScaleY.Value;
			}

			onOptionValueChanged();
		}

		private void OnScaleZChanged()
		{
			if (this.cbxTaperScaleLink.Checked)
			{
				this.NudValueChangeEventor_TaperScaleY.Value = this.NudValueChangeEventor_TaperScaleZ.Value;
				this.NudValueChangeEventor_TaperScaleX.Value = this.NudValueChangeEventor_TaperScaleZ.Value;
			}

			onOptionValueChanged();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel the side thread, then poll every 10 ms until it reports off, so onCancel and
			// Hide run only after the background work has stopped. The UI thread processes no
			// messages while it waits.
			if (AbstractGraphicWindow.IsSideProcessThreadOn)
			{
				AbstractGraphicWindow.CancelSideProcessThread((AbstractGraphicWindow)this.graphicWindow);

				while (AbstractGraphicWindow.IsSideProcessThreadOn)
				{
					System.Threading.Thread.Sleep(10);
				}
			}

			if (this.onCancel != null)
				onCancel();
			Hide();
		}

		/// <summary>
		/// OK only notifies and hides. The owner reads the chosen values through the properties.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(onOK != null)
				this.onOK();
			Hide();
		}
		#endregion

		#region NudDensity/NudLengthPercent/NumObjs

		#endregion

		#region nudDistortion
		private void nudResolution_LostFocus(object sender, System.EventArgs e)
		{
			// Reading Value commits any text typed into the box, so the stored number matches what
			// is displayed once focus leaves.
			this.nudResolution.Value = this.nudResolution.Value;
		}

		private void trbTransitionBias_ValueChanged(object sender, System.EventArgs e)
		{
			// The track position is divided by 100 and shown with two decimals, so 50 becomes
			// "Transition Bias 0.50". The views are then redrawn.
			this.lblTransitionBias.Text = "Transition Bias " + ((float)(this.trbTransitionBias.Value / 100.0f)).ToString("f2");
			((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
		}
		#endregion



		/// <summary>
		/// Raises a separate delegate rather than sharing another handler, so the owner can pass
		/// the request further up.
		/// </summary>
		private void btnReverseTransition_Click(object sender, System.EventArgs e)
		{
			// doing this instead of co-using the callback of my brother event handler in order to 
			// notify it to the parent of the parent
			if(this.reverseTransitionOrder != null)
			{
				this.reverseTransitionOrder();
			}
		}

		private void nudResolution_ValueChanged(object sender, System.EventArgs e)
		{}

		private void cbxFillHoles_CheckedChanged(object sender, System.EventArgs e)
		{}

		private void rdbNone_CheckedChanged(object sender, System.EventArgs e)
		{}

		private void rdbAlign_CheckedChanged(object sender, System.EventArgs e)
		{}

		private void rdbWeld_CheckedChanged(object sender, System.EventArgs e)
		{}

		private void cbxDeform_CheckedChanged(object sender, System.EventArgs e)
		{
			// The weld panel can be used only while deform is checked; the designer starts it
			// disabled.
			this.panelWeld.Enabled = this.cbxDeform.Checked;
		}

		private void PolygonCopyOptions_VisibleChanged(object sender, System.EventArgs e)
		{}

		#endregion Cancel / Reverse Order / Deform / Weld

		/// <summary>
		/// Each entry of nums is cast to int by the foreach. The sum goes into the object-count
		/// box, and typing is blocked once there are two or more counts. For example, [3, 4] shows
		/// 7 and disables the box, while an empty list shows 0 and leaves it enabled.
		/// </summary>
		public void SetInfoString(ArrayList nums)
		{
			int sum = 0;
			foreach(int n in nums)
				sum += n;

			// The label keeps a fixed prefix, and the count itself appears in txtNumObj.
			this.lblNumObjs.Text = "Generated objects: ";
			NumericalTextBox_NumObj.Value = sum;
			txtNumObj.Enabled = nums.Count < 2;
		}
		#region Triple thang

		internal void SetUI(bool transitional)
		{
			// The chained assignment enables both controls together;
			// trbTransitionBias_EnabledChanged then mirrors the state onto the label.
			this.trbTransitionBias.Enabled = this.btnReverseTransition.Enabled = transitional;
		}
		#endregion

        private void cbxEvenSpacing_CheckedChanged(object sender, System.EventArgs e)
        {
			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		private void cbxIncremental_CheckedChanged(object sender, EventArgs e)
		{
			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		/// <summary>
		/// Writes a saved density back into nudDensity through My3DUtil.SetNudControlValue.
		/// </summary>
		internal void RestoreDensityValue(float p)
		{
			My3DUtil.SetNudControlValue(p, this.nudDensity);
		}


		/// <summary>
		/// Sets the count through the wrapper so txtNumObj shows it.
		/// </summary>
		internal void RestoreNumObjValue(int p)
		{
			NumericalTextBox_NumObj.Value = p;
		}

		internal void Restor3LenghtPercentValue(float p)
		{
			My3DUtil.SetNudControlValue(p, this.nudLengthPercent);
		}

		private void cbxUseRefSplineForScale_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rdbtnY = rdbY_SplineScale, rdbtnZ = rdbZ_SplineScale;

			// The reverse box and the three axis radio buttons all follow the reference-spline
			// check box. The radio selection is kept while they are disabled.
			rdbtnZ.Enabled = rdbtnY.Enabled = this.cbxReverseScalingCurve.Enabled = this.rdbYZ_SplineScale.Enabled = this.cbxUseRefSplineForScale.Checked;

			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		private void cbxReverseScalingCurve_CheckedChanged(object sender, EventArgs e)
		{
			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		/// <summary>
		/// Selection order has its own callback, distinct from onOptionValueChanged.
		/// </summary>
		private void cbxCreateInSelectionOrder_CheckedChanged(object sender, EventArgs e)
		{
			if (onCreationOptionChanged != null)
				onCreationOptionChanged();
		}

		private void cbxMaintainObjectSize_CheckedChanged(object sender, EventArgs e)
		{
			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		private void cbxUprightPose_CheckedChanged(object sender, EventArgs e)
		{
			if (onOptionValueChanged != null)
				onOptionValueChanged();
		}

		private void txtNumObj_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Keeps the bias label greyed out whenever the track bar is disabled.
		/// </summary>
		private void trbTransitionBias_EnabledChanged(object sender, EventArgs e)
		{
			this.lblTransitionBias.Enabled = this.trbTransitionBias.Enabled;
		}

		/// <summary>
		/// Delegate types for the public callback fields; only OnNumObjectChanged takes an
		/// argument, the new object count.
		/// </summary>
		public delegate void OnCancel();
		public delegate void OnCreationOptionChanged();
		public delegate void OnDensityChanged();
		public delegate void OnLengthPercentChanged();
		public delegate void OnNumObjectChanged(int numObj);
		public delegate void OnOK();
		public delegate void OnOptionValueChanged();
		public delegate void ReverseTransitionOrder();
	}
}
