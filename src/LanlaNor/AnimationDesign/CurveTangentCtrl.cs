/*
 * A Windows Forms panel of curve tangent options: in or out tangent, symmetric, asymmetric or
 * cusp, twist flow, and the custom tangent buttons. Other code reads its public controls and
 * checkbox-backed properties; the only behavior here is the Twist Flow box turning the custom
 * tangent group on and off. The constructor builds the controls, stores the main form and parent,
 * passes four buttons to CheckBoxTwin.Create, and leaves the panel hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for CurveTangentCtrl.
	/// </summary>
	public class CurveTangentCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set once in the constructor; the graphicWindow property below and SetShiftFocusControl
		/// both go through it.
		/// </summary>
		private AnimationDesignForm mainForm;
		/// <summary>
		/// Cast on every read; throws InvalidCastException if the main form's graphic window is of
		/// another type.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow {
			get {return (AnimationDesignGraphicWindow) mainForm.graphicWindow;}
		}
		private VertexModControl parent;

		public System.Windows.Forms.GroupBox gbxMain;
		private System.Windows.Forms.GroupBox groupBox16;
		public System.Windows.Forms.RadioButton rdbCurveTangentCusp;
		public System.Windows.Forms.RadioButton rdbCurveTangentAsymmetry;
		public System.Windows.Forms.RadioButton rdbCurveTangentSymmetry;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.RadioButton rdbOutTangent;
		public System.Windows.Forms.RadioButton rdbInTangent;
		public System.Windows.Forms.CheckBox cbxCustomTagentMode;
		public System.Windows.Forms.Button btnResetAllCustomTangents;
		public System.Windows.Forms.Button btnResetCustomTangent;
		private GroupBox gbxCustomTangentMode;
		public CheckBox cbxTwist;
		public CheckBox cbxAutoAdjustTangentFlow;
		public CheckBox cbxTwistAffectAllSelectedPoints;
		public Button btnSetAsTwisted;
		public Button btnToggleFlowStyle;

		/// <summary>
		/// Reads the box directly, so it reflects the user's choice at the moment of reading;
		/// ticking it is also what unlocks the custom tangent controls.
		/// </summary>
		public bool Twist {
			get {return cbxTwist.Checked;}
		}

        /// <summary>
        /// Starts checked and still reads true while the box is disabled, so true alone does not
        /// mean twist is on.
        /// </summary>
        public bool TwistAffectAllSelectedPoints {
            get { return cbxTwistAffectAllSelectedPoints.Checked; }
        }

        /// <summary>
        /// No handler is attached to this box, so setting it from code triggers nothing in this
        /// control.
        /// </summary>
        public bool AutoAdjustTangentFlow {
            get => cbxAutoAdjustTangentFlow.Checked; 
			set => cbxAutoAdjustTangentFlow.Checked = value;
        }

        /// <summary>
        /// The designer code shown never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public CurveTangentCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			// Must run first: the buttons passed to CheckBoxTwin.Create below are created here.
			InitializeComponent();
			this.mainForm = mainForm;
			// Uses the mainForm field, so it must come after the assignment above.
			this.mainForm.SetShiftFocusControl(this);

			this.parent = parent;

			CheckBoxTwin.Create(
				btnResetAllCustomTangents, btnResetCustomTangent, 
				btnSetAsTwisted, btnToggleFlowStyle);

			// The panel starts hidden; other code has to show it.
			this.Visible = false;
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
        private void InitializeComponent() {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxAutoAdjustTangentFlow = new System.Windows.Forms.CheckBox();
            this.cbxCustomTagentMode = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxTwist = new System.Windows.Forms.CheckBox();
            this.gbxCustomTangentMode = new System.Windows.Forms.GroupBox();
            this.btnToggleFlowStyle = new System.Windows.Forms.Button();
            this.btnSetAsTwisted = new System.Windows.Forms.Button();
            this.cbxTwistAffectAllSelectedPoints = new System.Windows.Forms.CheckBox();
            this.btnResetCustomTangent = new System.Windows.Forms.Button();
            this.btnResetAllCustomTangents = new System.Windows.Forms.Button();
            this.rdbOutTangent = new System.Windows.Forms.RadioButton();
            this.rdbInTangent = new System.Windows.Forms.RadioButton();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.rdbCurveTangentCusp = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentAsymmetry = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentSymmetry = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxCustomTangentMode.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxAutoAdjustTangentFlow);
            this.gbxMain.Controls.Add(this.cbxCustomTagentMode);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.groupBox16);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cbxAutoAdjustTangentFlow
            // 
            this.cbxAutoAdjustTangentFlow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAutoAdjustTangentFlow.Location = new System.Drawing.Point(23, 19);
            this.cbxAutoAdjustTangentFlow.Name = "cbxAutoAdjustTangentFlow";
            this.cbxAutoAdjustTangentFlow.Size = new System.Drawing.Size(123, 17);
            this.cbxAutoAdjustTangentFlow.TabIndex = 62;
            this.cbxAutoAdjustTangentFlow.Text = "Auto adjust bitangent";
            this.cbxAutoAdjustTangentFlow.UseVisualStyleBackColor = true;
            // 
            // cbxCustomTagentMode
            // 
            this.cbxCustomTagentMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCustomTagentMode.Location = new System.Drawing.Point(123, 321);
            this.cbxCustomTagentMode.Name = "cbxCustomTagentMode";
            this.cbxCustomTagentMode.Size = new System.Drawing.Size(126, 17);
            this.cbxCustomTagentMode.TabIndex = 62;
            this.cbxCustomTagentMode.Text = "Custom tangent mode";
            this.cbxCustomTagentMode.UseVisualStyleBackColor = true;
            this.cbxCustomTagentMode.Visible = false;
            this.cbxCustomTagentMode.CheckedChanged += new System.EventHandler(this.cbxCustomTagentMode_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxTwist);
            this.groupBox1.Controls.Add(this.gbxCustomTangentMode);
            this.groupBox1.Controls.Add(this.rdbOutTangent);
            this.groupBox1.Controls.Add(this.rdbInTangent);
            this.groupBox1.Location = new System.Drawing.Point(15, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(163, 247);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Manipulation";
            // 
            // cbxTwist
            // 
            this.cbxTwist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTwist.Location = new System.Drawing.Point(16, 64);
            this.cbxTwist.Name = "cbxTwist";
            this.cbxTwist.Size = new System.Drawing.Size(73, 17);
            this.cbxTwist.TabIndex = 2;
            this.cbxTwist.Text = "Twist Flow";
            this.cbxTwist.UseVisualStyleBackColor = true;
            this.cbxTwist.CheckedChanged += new System.EventHandler(this.cbxTwist_CheckedChanged);
            // 
            // gbxCustomTangentMode
            // 
            this.gbxCustomTangentMode.Controls.Add(this.btnToggleFlowStyle);
            this.gbxCustomTangentMode.Controls.Add(this.btnSetAsTwisted);
            this.gbxCustomTangentMode.Controls.Add(this.cbxTwistAffectAllSelectedPoints);
            this.gbxCustomTangentMode.Controls.Add(this.btnResetCustomTangent);
            this.gbxCustomTangentMode.Controls.Add(this.btnResetAllCustomTangents);
            this.gbxCustomTangentMode.Location = new System.Drawing.Point(19, 85);
            this.gbxCustomTangentMode.Name = "gbxCustomTangentMode";
            this.gbxCustomTangentMode.Size = new System.Drawing.Size(137, 156);
            this.gbxCustomTangentMode.TabIndex = 2;
            this.gbxCustomTangentMode.TabStop = false;
            // 
            // btnToggleFlowStyle
            // 
            this.btnToggleFlowStyle.Enabled = false;
            this.btnToggleFlowStyle.Location = new System.Drawing.Point(5, 76);
            this.btnToggleFlowStyle.Name = "btnToggleFlowStyle";
            this.btnToggleFlowStyle.Size = new System.Drawing.Size(127, 42);
            this.btnToggleFlowStyle.TabIndex = 64;
            this.btnToggleFlowStyle.Text = "Toggle Line List Flow Style";
            this.btnToggleFlowStyle.UseVisualStyleBackColor = true;
            // 
            // btnSetAsTwisted
            // 
            this.btnSetAsTwisted.Enabled = false;
            this.btnSetAsTwisted.Location = new System.Drawing.Point(5, 51);
            this.btnSetAsTwisted.Name = "btnSetAsTwisted";
            this.btnSetAsTwisted.Size = new System.Drawing.Size(127, 23);
            this.btnSetAsTwisted.TabIndex = 63;
            this.btnSetAsTwisted.Text = "Lock Flow";
            this.btnSetAsTwisted.UseVisualStyleBackColor = true;
            this.btnSetAsTwisted.Click += new System.EventHandler(this.btnSetAsTwisted_Click);
            // 
            // cbxTwistAffectAllSelectedPoints
            // 
            this.cbxTwistAffectAllSelectedPoints.Checked = true;
            this.cbxTwistAffectAllSelectedPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxTwistAffectAllSelectedPoints.Enabled = false;
            this.cbxTwistAffectAllSelectedPoints.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTwistAffectAllSelectedPoints.Location = new System.Drawing.Point(8, 10);
            this.cbxTwistAffectAllSelectedPoints.Name = "cbxTwistAffectAllSelectedPoints";
            this.cbxTwistAffectAllSelectedPoints.Size = new System.Drawing.Size(118, 35);
            this.cbxTwistAffectAllSelectedPoints.TabIndex = 62;
            this.cbxTwistAffectAllSelectedPoints.Text = "Affect all selected points";
            this.cbxTwistAffectAllSelectedPoints.UseVisualStyleBackColor = true;
            // 
            // btnResetCustomTangent
            // 
            this.btnResetCustomTangent.Enabled = false;
            this.btnResetCustomTangent.Location = new System.Drawing.Point(5, 127);
            this.btnResetCustomTangent.Name = "btnResetCustomTangent";
            this.btnResetCustomTangent.Size = new System.Drawing.Size(54, 23);
            this.btnResetCustomTangent.TabIndex = 2;
            this.btnResetCustomTangent.Text = "Reset";
            this.btnResetCustomTangent.UseVisualStyleBackColor = true;
            // 
            // btnResetAllCustomTangents
            // 
            this.btnResetAllCustomTangents.Enabled = false;
            this.btnResetAllCustomTangents.Location = new System.Drawing.Point(61, 127);
            this.btnResetAllCustomTangents.Name = "btnResetAllCustomTangents";
            this.btnResetAllCustomTangents.Size = new System.Drawing.Size(71, 23);
            this.btnResetAllCustomTangents.TabIndex = 61;
            this.btnResetAllCustomTangents.Text = "Reset All";
            this.btnResetAllCustomTangents.UseVisualStyleBackColor = true;
            // 
            // rdbOutTangent
            // 
            this.rdbOutTangent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbOutTangent.Location = new System.Drawing.Point(16, 40);
            this.rdbOutTangent.Name = "rdbOutTangent";
            this.rdbOutTangent.Size = new System.Drawing.Size(107, 18);
            this.rdbOutTangent.TabIndex = 1;
            this.rdbOutTangent.Text = "Out Tangent";
            // 
            // rdbInTangent
            // 
            this.rdbInTangent.Checked = true;
            this.rdbInTangent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbInTangent.Location = new System.Drawing.Point(16, 20);
            this.rdbInTangent.Name = "rdbInTangent";
            this.rdbInTangent.Size = new System.Drawing.Size(107, 18);
            this.rdbInTangent.TabIndex = 0;
            this.rdbInTangent.TabStop = true;
            this.rdbInTangent.Text = "In Tangent";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.rdbCurveTangentCusp);
            this.groupBox16.Controls.Add(this.rdbCurveTangentAsymmetry);
            this.groupBox16.Controls.Add(this.rdbCurveTangentSymmetry);
            this.groupBox16.Location = new System.Drawing.Point(15, 304);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(163, 80);
            this.groupBox16.TabIndex = 59;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Symmetry Options";
            // 
            // rdbCurveTangentCusp
            // 
            this.rdbCurveTangentCusp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentCusp.Location = new System.Drawing.Point(16, 56);
            this.rdbCurveTangentCusp.Name = "rdbCurveTangentCusp";
            this.rdbCurveTangentCusp.Size = new System.Drawing.Size(64, 18);
            this.rdbCurveTangentCusp.TabIndex = 2;
            this.rdbCurveTangentCusp.Text = "cusp";
            // 
            // rdbCurveTangentAsymmetry
            // 
            this.rdbCurveTangentAsymmetry.Checked = true;
            this.rdbCurveTangentAsymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentAsymmetry.Location = new System.Drawing.Point(16, 38);
            this.rdbCurveTangentAsymmetry.Name = "rdbCurveTangentAsymmetry";
            this.rdbCurveTangentAsymmetry.Size = new System.Drawing.Size(80, 18);
            this.rdbCurveTangentAsymmetry.TabIndex = 1;
            this.rdbCurveTangentAsymmetry.TabStop = true;
            this.rdbCurveTangentAsymmetry.Text = "asymmetric";
            // 
            // rdbCurveTangentSymmetry
            // 
            this.rdbCurveTangentSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentSymmetry.Location = new System.Drawing.Point(16, 20);
            this.rdbCurveTangentSymmetry.Name = "rdbCurveTangentSymmetry";
            this.rdbCurveTangentSymmetry.Size = new System.Drawing.Size(80, 18);
            this.rdbCurveTangentSymmetry.TabIndex = 0;
            this.rdbCurveTangentSymmetry.Text = "symmetric";
            // 
            // CurveTangentCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveTangentCtrl";
            this.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbxCustomTangentMode.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void cbxCustomTagentMode_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Twist Flow alone unlocks the custom tangent buttons, their group box and the affect-all
		/// box. They are created disabled and Twist starts unchecked, so they stay locked until it
		/// is ticked.
		/// </summary>
		private void cbxTwist_CheckedChanged(object sender, EventArgs e)
		{
			// The chained assignment copies cbxTwist.Checked from right to left into all six
			// Enabled properties. Unticking sets all six to false but leaves the affect-all box's
			// Checked value untouched.
			btnToggleFlowStyle.Enabled = btnSetAsTwisted.Enabled =
				btnResetCustomTangent.Enabled = btnResetAllCustomTangents.Enabled =
				gbxCustomTangentMode.Enabled =
				cbxTwistAffectAllSelectedPoints.Enabled = cbxTwist.Checked;
		}

		private void btnSetAsTwisted_Click(object sender, EventArgs e)
		{
		}
	}
}
