/*
 * A WinForms control that holds hinge parameters (angle, segment count, global and individual
 * twist and scale, radius and axis scale, and a grouping mode) and exposes them as typed read-only
 * properties. The constructor sends every numeric box, the segment slider pair and both radio
 * buttons to OnNudValueChanged. That handler only raises the public onExtrudStyleChanged delegate,
 * so the owner re-reads the properties when it fires. The control starts hidden, passes itself to
 * the main form's SetShiftFocusControl, and builds a TabControlCycler over the eight numeric
 * boxes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
	public class HingeOperationCtrl : UserControl
	{
        public delegate void OnExtrudStyleChanged();
        /// <summary>
        /// Null until an owner assigns it, so OnNudValueChanged checks it before calling and edits
        /// made before that are not reported.
        /// </summary>
        public OnExtrudStyleChanged onExtrudStyleChanged;
		private TabControlCycler tabControlCycler;
		NudCtrlPair nudCtrlPairSegs;
		AnimationDesignForm mainForm;
		PolygonModControl parent;
		public GroupBox gbxParam;
		private Label label2;
		private NumericUpDown nudSegments;
		private NumericUpDown nudAngle;
		private Label label3;
		private NumericUpDown nudRadiusScale;
		private NumericUpDown nudAxisScale;
		private GroupBox groupBox2;
		public RadioButton rdbIndividual;
		public RadioButton rdbGroup;
		private NumericUpDown nudSelectionScale;
		private NumericUpDown nudIndividualScale;
		protected NumericUpDown nudLocalTwist;
		protected NumericUpDown nudGlobalTwist;
		private Label label8;
		private Panel panelSegsParent;
		private Panel panelSegsChild;
		private Label lblIT;
		private Label label6;
		private Label label5;
		private Label lblAS;
		private Label lblAngle;
		private PictureBox ptxAngle;
		private PictureBox ptxGT;
		private PictureBox ptxIT;
		private PictureBox ptxGS;
		private PictureBox ptxIS;
		private PictureBox ptxRS;
		private PictureBox ptxAS;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        public bool TabControlFocused { get { return tabControlCycler.ControlFocused; } }
        /// <summary>
        /// The cast truncates the decimal, and the designer minimum of 1 keeps the count at one or
        /// more.
        /// </summary>
        public int Segments { get { return (int)nudSegments.Value; } }
        public float Angle { get { return (float)nudAngle.Value; } }
        public float RadiusScale { get { return (float)nudRadiusScale.Value; } }
        public float AxisScale { get { return (float)nudAxisScale.Value; } }
        public float SelectionScale { get { return (float)nudSelectionScale.Value; } }
        public float IndividuslScale { get { return (float)nudIndividualScale.Value; } }
        /// <summary>
        /// The box holds turns and this returns radians, so 0.5 becomes π and -1 becomes -2π.
        /// </summary>
        public float SelectionTwist { get { return (float)nudGlobalTwist.Value * 2.0f * (float)Math.PI; } }
        public float IndividuslTwist { get { return (float)nudLocalTwist.Value * 2.0f * (float)Math.PI; } }
		AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
		ArrayList nudPtxPairs=new ArrayList();
		ArrayList  nudValueChangeEventors=new ArrayList( );
		public HingeOperationCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
		{
			InitializeComponent();
			this.mainForm=mainForm;
			mainForm.SetShiftFocusControl(this);
			this.parent=parent;
			Visible=false;
			// The array order sets the order in which keyboard cycling visits the boxes.
			tabControlCycler=new TabControlCycler(mainForm, 
				new Control[]{nudAngle,nudSegments,nudGlobalTwist, nudLocalTwist, nudSelectionScale,nudIndividualScale, nudRadiusScale,nudAxisScale
							 } );
			nudCtrlPairSegs=new NudCtrlPair(nudSegments, panelSegsParent,panelSegsChild,1);
            // All three callbacks go to the same handler, so changes from the slider, from typed
            // input and from scrolling each notify the owner.
            nudCtrlPairSegs.onValueChanged = new NudCtrlPair.OnValueChanged(OnNudValueChanged);
            nudCtrlPairSegs.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnNudValueChanged);
            nudCtrlPairSegs.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnNudValueChanged);
			// The last argument equals each box's designer starting value: 90 for angle, 1 for the
			// four scales and 0 for both twists.
			nudPtxPairs.Add(new NudPtxPair(nudAngle, ptxAngle, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2f,90.0f));
			nudPtxPairs.Add(new NudPtxPair(nudRadiusScale,ptxRS, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,1.0f));
			nudPtxPairs.Add(new NudPtxPair(nudAxisScale,ptxAS, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,1.0f));
			nudPtxPairs.Add(new NudPtxPair(nudSelectionScale, ptxGS, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,1.0f));
			nudPtxPairs.Add(new NudPtxPair(nudIndividualScale, ptxIS, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,1.0f));
			nudPtxPairs.Add(new NudPtxPair(nudLocalTwist, ptxIT, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,0.0f));
			nudPtxPairs.Add(new NudPtxPair(nudGlobalTwist, ptxGT, new NudPtxPair.OnValueChanged(OnNudValueChanged), false, true,2,0.0f));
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
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			 System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (HingeOperationCtrl));
			this.gbxParam = new System.Windows.Forms.GroupBox();
			this.ptxAS = new System.Windows.Forms.PictureBox();
			this.ptxRS = new System.Windows.Forms.PictureBox();
			this.ptxIS = new System.Windows.Forms.PictureBox();
			this.ptxGS = new System.Windows.Forms.PictureBox();
			this.ptxIT = new System.Windows.Forms.PictureBox();
			this.ptxGT = new System.Windows.Forms.PictureBox();
			this.ptxAngle = new System.Windows.Forms.PictureBox();
			this.panelSegsParent = new System.Windows.Forms.Panel();
			this.panelSegsChild = new System.Windows.Forms.Panel();
			this.nudLocalTwist = new System.Windows.Forms.NumericUpDown();
			this.lblIT = new System.Windows.Forms.Label();
			this.nudGlobalTwist = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.nudIndividualScale = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.nudSelectionScale = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rdbIndividual = new System.Windows.Forms.RadioButton();
			this.rdbGroup = new System.Windows.Forms.RadioButton();
			this.nudAxisScale = new System.Windows.Forms.NumericUpDown();
			this.lblAS = new System.Windows.Forms.Label();
			this.nudRadiusScale = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.nudSegments = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudAngle = new System.Windows.Forms.NumericUpDown();
			this.lblAngle = new System.Windows.Forms.Label();
			this.gbxParam.SuspendLayout();
			this.panelSegsParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLocalTwist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGlobalTwist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudIndividualScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSelectionScale)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAxisScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRadiusScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSegments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxParam
			// 
			this.gbxParam.Controls.Add(this.ptxAS);
			this.gbxParam.Controls.Add(this.ptxRS);
			this.gbxParam.Controls.Add(this.ptxIS);
			this.gbxParam.Controls.Add(this.ptxGS);
			this.gbxParam.Controls.Add(this.ptxIT);
			this.gbxParam.Controls.Add(this.ptxGT);
			this.gbxParam.Controls.Add(this.ptxAngle);
			this.gbxParam.Controls.Add(this.panelSegsParent);
			this.gbxParam.Controls.Add(this.nudLocalTwist);
			this.gbxParam.Controls.Add(this.lblIT);
			this.gbxParam.Controls.Add(this.nudGlobalTwist);
			this.gbxParam.Controls.Add(this.label8);
			this.gbxParam.Controls.Add(this.nudIndividualScale);
			this.gbxParam.Controls.Add(this.label6);
			this.gbxParam.Controls.Add(this.nudSelectionScale);
			this.gbxParam.Controls.Add(this.label5);
			this.gbxParam.Controls.Add(this.groupBox2);
			this.gbxParam.Controls.Add(this.nudAxisScale);
			this.gbxParam.Controls.Add(this.lblAS);
			this.gbxParam.Controls.Add(this.nudRadiusScale);
			this.gbxParam.Controls.Add(this.label3);
			this.gbxParam.Controls.Add(this.nudSegments);
			this.gbxParam.Controls.Add(this.label2);
			this.gbxParam.Controls.Add(this.nudAngle);
			this.gbxParam.Controls.Add(this.lblAngle);
			this.gbxParam.Location = new System.Drawing.Point(0, 0);
			this.gbxParam.Name = "gbxParam";
			this.gbxParam.Size = new System.Drawing.Size(192, 257);
			this.gbxParam.TabIndex = 0;
			this.gbxParam.TabStop = false;
			// 
			// ptxAS
			// 
			this.ptxAS.Image = ((System.Drawing.Image)(resources.GetObject("ptxAS.Image")));
			this.ptxAS.Location = new System.Drawing.Point(166, 232);
			this.ptxAS.Name = "ptxAS";
			this.ptxAS.Size = new System.Drawing.Size(16, 20);
			this.ptxAS.TabIndex = 158;
			this.ptxAS.TabStop = false;
			// 
			// ptxRS
			// 
			this.ptxRS.Image = ((System.Drawing.Image)(resources.GetObject("ptxRS.Image")));
			this.ptxRS.Location = new System.Drawing.Point(166, 210);
			this.ptxRS.Name = "ptxRS";
			this.ptxRS.Size = new System.Drawing.Size(16, 20);
			this.ptxRS.TabIndex = 157;
			this.ptxRS.TabStop = false;
			// 
			// ptxIS
			// 
			this.ptxIS.Image = ((System.Drawing.Image)(resources.GetObject("ptxIS.Image")));
			this.ptxIS.Location = new System.Drawing.Point(166, 188);
			this.ptxIS.Name = "ptxIS";
			this.ptxIS.Size = new System.Drawing.Size(16, 20);
			this.ptxIS.TabIndex = 156;
			this.ptxIS.TabStop = false;
			// 
			// ptxGS
			// 
			this.ptxGS.Image = ((System.Drawing.Image)(resources.GetObject("ptxGS.Image")));
			this.ptxGS.Location = new System.Drawing.Point(166, 166);
			this.ptxGS.Name = "ptxGS";
			this.ptxGS.Size = new System.Drawing.Size(16, 20);
			this.ptxGS.TabIndex = 155;
			this.ptxGS.TabStop = false;
			// 
			// ptxIT
			// 
			this.ptxIT.Image = ((System.Drawing.Image)(resources.GetObject("ptxIT.Image")));
			this.ptxIT.Location = new System.Drawing.Point(166, 140);
			this.ptxIT.Name = "ptxIT";
			this.ptxIT.Size = new System.Drawing.Size(16, 20);
			this.ptxIT.TabIndex = 154;
			this.ptxIT.TabStop = false;
			// 
			// ptxGT
			// 
			this.ptxGT.Image = ((System.Drawing.Image)(resources.GetObject("ptxGT.Image")));
			this.ptxGT.Location = new System.Drawing.Point(166, 118);
			this.ptxGT.Name = "ptxGT";
			this.ptxGT.Size = new System.Drawing.Size(16, 20);
			this.ptxGT.TabIndex = 153;
			this.ptxGT.TabStop = false;
			// 
			// ptxAngle
			// 
			this.ptxAngle.Image = ((System.Drawing.Image)(resources.GetObject("ptxAngle.Image")));
			this.ptxAngle.Location = new System.Drawing.Point(144, 70);
			this.ptxAngle.Name = "ptxAngle";
			this.ptxAngle.Size = new System.Drawing.Size(16, 20);
			this.ptxAngle.TabIndex = 152;
			this.ptxAngle.TabStop = false;
			// 
			// panelSegsParent
			// 
			this.panelSegsParent.BackColor = System.Drawing.Color.Gray;
			this.panelSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSegsParent.Controls.Add(this.panelSegsChild);
			this.panelSegsParent.Location = new System.Drawing.Point(108, 92);
			this.panelSegsParent.Name = "panelSegsParent";
			this.panelSegsParent.Size = new System.Drawing.Size(78, 20);
			this.panelSegsParent.TabIndex = 149;
			// 
			// panelSegsChild
			// 
			this.panelSegsChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelSegsChild.Location = new System.Drawing.Point(0, 0);
			this.panelSegsChild.Name = "panelSegsChild";
			this.panelSegsChild.Size = new System.Drawing.Size(24, 20);
			this.panelSegsChild.TabIndex = 6;
			// 
			// nudLocalTwist
			// 
			this.nudLocalTwist.DecimalPlaces = 3;
			this.nudLocalTwist.Increment = new decimal(new int[]{5, 0, 0, 196608});
			this.nudLocalTwist.Location = new System.Drawing.Point(104, 140);
			this.nudLocalTwist.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
			this.nudLocalTwist.Name = "nudLocalTwist";
			this.nudLocalTwist.Size = new System.Drawing.Size(60, 20);
			this.nudLocalTwist.TabIndex = 26;
			// 
			// lblIT
			// 
			this.lblIT.Location = new System.Drawing.Point(8, 140);
			this.lblIT.Name = "lblIT";
			this.lblIT.Size = new System.Drawing.Size(96, 20);
			this.lblIT.TabIndex = 25;
			this.lblIT.Text = "Individual Twist";
			this.lblIT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudGlobalTwist
			// 
			this.nudGlobalTwist.DecimalPlaces = 3;
			this.nudGlobalTwist.Increment = new decimal(new int[]{5, 0, 0, 196608});
			this.nudGlobalTwist.Location = new System.Drawing.Point(104, 118);
			this.nudGlobalTwist.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
			this.nudGlobalTwist.Name = "nudGlobalTwist";
			this.nudGlobalTwist.Size = new System.Drawing.Size(60, 20);
			this.nudGlobalTwist.TabIndex = 24;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 118);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(96, 20);
			this.label8.TabIndex = 23;
			this.label8.Text = "Global Twist";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudIndividualScale
			// 
			this.nudIndividualScale.DecimalPlaces = 2;
			this.nudIndividualScale.Increment = new decimal(new int[]{1, 0, 0, 131072});
			this.nudIndividualScale.Location = new System.Drawing.Point(100, 188);
			this.nudIndividualScale.Name = "nudIndividualScale";
			this.nudIndividualScale.Size = new System.Drawing.Size(64, 20);
			this.nudIndividualScale.TabIndex = 22;
			this.nudIndividualScale.Value = new decimal(new int[]{1, 0, 0, 0});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 188);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(90, 20);
			this.label6.TabIndex = 21;
			this.label6.Text = "Individual Scale";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudSelectionScale
			// 
			this.nudSelectionScale.DecimalPlaces = 2;
			this.nudSelectionScale.Increment = new decimal(new int[]{1, 0, 0, 131072});
			this.nudSelectionScale.Location = new System.Drawing.Point(100, 166);
			this.nudSelectionScale.Name = "nudSelectionScale";
			this.nudSelectionScale.Size = new System.Drawing.Size(64, 20);
			this.nudSelectionScale.TabIndex = 20;
			this.nudSelectionScale.Value = new decimal(new int[]{1, 0, 0, 0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 166);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(90, 20);
			this.label5.TabIndex = 19;
			this.label5.Text = "Global Scale";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rdbIndividual);
			this.groupBox2.Controls.Add(this.rdbGroup);
			this.groupBox2.Location = new System.Drawing.Point(16, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(160, 56);
			this.groupBox2.TabIndex = 18;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Polygon Grouping Options";
			// 
			// rdbIndividual
			// 
			this.rdbIndividual.Location = new System.Drawing.Point(8, 36);
			this.rdbIndividual.Name = "rdbIndividual";
			this.rdbIndividual.Size = new System.Drawing.Size(139, 16);
			this.rdbIndividual.TabIndex = 6;
			this.rdbIndividual.Text = "By individual polygon";
			this.rdbIndividual.CheckedChanged += new System.EventHandler(this.rdbIndividual_CheckedChanged);
			// 
			// rdbGroup
			// 
			this.rdbGroup.Checked = true;
			this.rdbGroup.Location = new System.Drawing.Point(8, 14);
			this.rdbGroup.Name = "rdbGroup";
			this.rdbGroup.Size = new System.Drawing.Size(136, 24);
			this.rdbGroup.TabIndex = 7;
			this.rdbGroup.TabStop = true;
			this.rdbGroup.Text = "By polygon selection";
			this.rdbGroup.CheckedChanged += new System.EventHandler(this.rdbIndividual_CheckedChanged);
			// 
			// nudAxisScale
			// 
			this.nudAxisScale.DecimalPlaces = 2;
			this.nudAxisScale.Increment = new decimal(new int[]{1, 0, 0, 131072});
			this.nudAxisScale.Location = new System.Drawing.Point(100, 232);
			this.nudAxisScale.Name = "nudAxisScale";
			this.nudAxisScale.Size = new System.Drawing.Size(64, 20);
			this.nudAxisScale.TabIndex = 7;
			this.nudAxisScale.Value = new decimal(new int[]{1, 0, 0, 0});
			// 
			// lblAS
			// 
			this.lblAS.Location = new System.Drawing.Point(8, 232);
			this.lblAS.Name = "lblAS";
			this.lblAS.Size = new System.Drawing.Size(90, 20);
			this.lblAS.TabIndex = 6;
			this.lblAS.Text = "Axis Scale";
			this.lblAS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudRadiusScale
			// 
			this.nudRadiusScale.DecimalPlaces = 2;
			this.nudRadiusScale.Increment = new decimal(new int[]{1, 0, 0, 131072});
			this.nudRadiusScale.Location = new System.Drawing.Point(100, 210);
			this.nudRadiusScale.Name = "nudRadiusScale";
			this.nudRadiusScale.Size = new System.Drawing.Size(64, 20);
			this.nudRadiusScale.TabIndex = 5;
			this.nudRadiusScale.Value = new decimal(new int[]{1, 0, 0, 0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 210);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 20);
			this.label3.TabIndex = 4;
			this.label3.Text = "Radius Scale";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudSegments
			// 
			this.nudSegments.Location = new System.Drawing.Point(72, 92);
			this.nudSegments.Minimum = new decimal(new int[]{1, 0, 0, 0});
			this.nudSegments.Name = "nudSegments";
			this.nudSegments.Size = new System.Drawing.Size(36, 20);
			this.nudSegments.TabIndex = 3;
			this.nudSegments.Value = new decimal(new int[]{3, 0, 0, 0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 92);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Segments";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAngle
			// 
			this.nudAngle.DecimalPlaces = 4;
			this.nudAngle.Location = new System.Drawing.Point(72, 70);
			this.nudAngle.Maximum = new decimal(new int[]{2880, 0, 0, 0});
			this.nudAngle.Minimum = new decimal(new int[]{2880, 0, 0, -2147483648});
			this.nudAngle.Name = "nudAngle";
			this.nudAngle.Size = new System.Drawing.Size(72, 20);
			this.nudAngle.TabIndex = 1;
			this.nudAngle.Value = new decimal(new int[]{90, 0, 0, 0});
			// 
			// lblAngle
			// 
			this.lblAngle.Location = new System.Drawing.Point(8, 70);
			this.lblAngle.Name = "lblAngle";
			this.lblAngle.Size = new System.Drawing.Size(62, 20);
			this.lblAngle.TabIndex = 0;
			this.lblAngle.Text = "Angle";
			this.lblAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HingeOperationCtrl
			// 
			this.Controls.Add(this.gbxParam);
			this.Name = "HingeOperationCtrl";
			this.Size = new System.Drawing.Size(192, 257);
			this.gbxParam.ResumeLayout(false);
			this.panelSegsParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudLocalTwist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGlobalTwist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudIndividualScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSelectionScale)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudAxisScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRadiusScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSegments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Only direct children of gbxParam are searched, so a focused radio button inside
		/// groupBox2 is not found and the method returns null.
		/// </summary>
		public Control GetFocusedControl()
		{
			foreach(Control control in gbxParam.Controls)
				if(control.Focused) return control;
			return null;
		}
		public void SetControlFocus(Control control)
		{
			// A null argument is ignored, so a null result from GetFocusedControl can be passed
			// back without a check.
			if(control!=null) control.Focus();
		}
	
		/// <summary>
		/// Both radio buttons use this handler, and switching the grouping mode raises
		/// CheckedChanged on each, so the owner is notified twice per switch.
		/// </summary>
		private void rdbIndividual_CheckedChanged(object sender, EventArgs e)
		{
			OnNudValueChanged();
		}
		/// <summary>
		/// It takes no parameters, so the same method fits the NudCtrlPair and NudPtxPair callbacks
		/// and the radio-button path.
		/// </summary>
		private void OnNudValueChanged( )
		{
			if(onExtrudStyleChanged!=null) onExtrudStyleChanged();
		}
	}
}
