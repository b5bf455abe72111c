/*
 * Collects the settings for a create operation from a WinForms panel: thickness, segment count,
 * direction constraint, weight options and overlap fixing. The owner reads them through the typed
 * properties. The Create button only calls the createShell delegate, so the owner must assign it
 * before clicking does anything. UpdateUI turns the soft-selection options on or off from the
 * random weight and the model designer's current object mode. The overlap-fixing checkbox gates
 * the merge-angle input.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	public class ComponentShellCtrl : UserControl
	{
		public delegate void CreateShell();

		/// <summary>
		/// Callback run by the Create button. When it is null, a click does nothing, and no
		/// exception is raised.
		/// </summary>
		public CreateShell createShell;

		NumericalTextBox nTxtThickness;

		private NudResetter NudResetter_Weight;
		private NudResetter NudResetter_Segment;
		private NudResetter NudResetter_MergeAngle;

		/// <summary>
		/// Gives 0, 1 or 2 for X, Y or Z. It gives -1 when "Vertex normal" or "Default" is checked,
		/// which is the designer's starting state, so callers must check UseVertexNormalDir to tell
		/// those two apart.
		/// </summary>
		public int ConstraintAxis
		{
			get
			{
				if (rdbX.Checked) return 0;
				if (rdbY.Checked) return 1;
				if (rdbZ.Checked) return 2;
				return -1;
			}
		}

		public bool UseVertexNormalDir
		{
			get
			{
				return rdbVertexNormal.Checked;
			}
		}

		public bool AutoFixEnabled
		{
			get
			{
				return cbxOverlapFixingEnabled.Checked;
			}
		}

		public float MergeAngle
		{
			get
			{
				return (float)nudMergeAngle.Value;
			}
		}

		public bool UseSoftSelectionA
		{
			get
			{
				return cbxUseSoftSelectionA.Checked;
			}
		}

		public bool UseSoftSelectionB
		{
			get
			{
				return cbxUseSoftSelectionB.Checked;
			}
		}

		public bool UseMaterialA
		{
			get
			{
				return cbxUseMaterialA.Checked;
			}
		}

		public bool UseMaterialB
		{
			get
			{
				return cbxUseMaterialB.Checked;
			}
		}

		public bool AllowClosedMesh
		{
			get
			{
				return cbxAllowClosedMesh.Checked;
			}
			set
			{
				cbxAllowClosedMesh.Checked = value;
			}
		}

		public bool InBothDirections
		{
			get
			{
				return cbxInBothDirections.Checked;
			}
			set
			{
				cbxInBothDirections.Checked = value;
			}
		}

		/// <summary>
		/// Reads and writes through the nTxtThickness wrapper rather than txtThickness.Text, so the
		/// wrapper alone handles parsing and display.
		/// </summary>
		public float Thickness
		{
			get
			{
				return (float)nTxtThickness.Value;
			}

			set
			{
				nTxtThickness.Value = value;
			}
		}

		/// <summary>
		/// The getter clamps to at least 0. The setter goes straight to the NumericUpDown, which
		/// throws ArgumentOutOfRangeException for values outside its range of 0 to 1000
		/// (MaxSegments).
		/// </summary>
		public int Segments
		{
			get
			{
				return Math.Max(0, (int)nudSegments.Value);
			}

			set
			{
				nudSegments.Value = value;
			}
		}

		public int MaxSegments
		{
			get
			{
				return (int)nudSegments.Maximum;
			}
		}

		/// <summary>
		/// Casts the main form's window on every access. If that window is not an
		/// AnimationDesignGraphicWindow, the cast throws.
		/// </summary>
		AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}

		AnimationDesignForm mainForm;
		ComponentModControl parent;

		/// <summary>
		/// InitializeComponent must run first, because the lines below wrap controls it creates.
		/// The control starts hidden, and the owner is expected to show it.
		/// </summary>
		public ComponentShellCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
		{
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);

			this.parent = parent;

			Visible = false;

			this.NudResetter_Weight = new NudResetter(nudRandomWeight);
			this.NudResetter_Segment = new NudResetter(nudSegments);
			this.NudResetter_MergeAngle = new NudResetter(nudMergeAngle);

			CheckBoxTwin.Create(
				btnCreate
			);

			this.nTxtThickness = new NumericalTextBox(txtThickness, mainForm);

		}

	#region Windows Form Designer generated code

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.nudMergeAngle = new System.Windows.Forms.NumericUpDown();
			this.cbxOverlapFixingEnabled = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.nudRandomWeight = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panelSoftSelection = new System.Windows.Forms.Panel();
			this.cbxUseSoftSelectionB = new System.Windows.Forms.CheckBox();
			this.cbxUseSoftSelectionA = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbxUseMaterialB = new System.Windows.Forms.CheckBox();
			this.cbxUseMaterialA = new System.Windows.Forms.CheckBox();
			this.cbxAllowClosedMesh = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdbVertexNormal = new System.Windows.Forms.RadioButton();
			this.rdbNone = new System.Windows.Forms.RadioButton();
			this.rdbY = new System.Windows.Forms.RadioButton();
			this.rdbZ = new System.Windows.Forms.RadioButton();
			this.rdbX = new System.Windows.Forms.RadioButton();
			this.cbxInBothDirections = new System.Windows.Forms.CheckBox();
			this.txtThickness = new System.Windows.Forms.TextBox();
			this.nudSegments = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCreate = new System.Windows.Forms.Button();
			this.gbxMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMergeAngle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.panelSoftSelection.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSegments)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.label4);
			this.gbxMain.Controls.Add(this.nudMergeAngle);
			this.gbxMain.Controls.Add(this.cbxOverlapFixingEnabled);
			this.gbxMain.Controls.Add(this.label3);
			this.gbxMain.Controls.Add(this.nudRandomWeight);
			this.gbxMain.Controls.Add(this.groupBox2);
			this.gbxMain.Controls.Add(this.cbxAllowClosedMesh);
			this.gbxMain.Controls.Add(this.groupBox1);
			this.gbxMain.Controls.Add(this.cbxInBothDirections);
			this.gbxMain.Controls.Add(this.txtThickness);
			this.gbxMain.Controls.Add(this.nudSegments);
			this.gbxMain.Controls.Add(this.label2);
			this.gbxMain.Controls.Add(this.label1);
			this.gbxMain.Controls.Add(this.btnCreate);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 491);
			this.gbxMain.TabIndex = 158;
			this.gbxMain.TabStop = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Enabled = false;
			this.label4.Location = new System.Drawing.Point(36, 178);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 13);
			this.label4.TabIndex = 221;
			this.label4.Text = "Max merge angle";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudMergeAngle
			// 
			this.nudMergeAngle.Enabled = false;
			this.nudMergeAngle.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudMergeAngle.Location = new System.Drawing.Point(133, 176);
			this.nudMergeAngle.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.nudMergeAngle.Name = "nudMergeAngle";
			this.nudMergeAngle.Size = new System.Drawing.Size(43, 20);
			this.nudMergeAngle.TabIndex = 220;
			this.nudMergeAngle.ThousandsSeparator = true;
			this.nudMergeAngle.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// cbxOverlapFixingEnabled
			// 
			this.cbxOverlapFixingEnabled.AutoSize = true;
			this.cbxOverlapFixingEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOverlapFixingEnabled.Location = new System.Drawing.Point(21, 153);
			this.cbxOverlapFixingEnabled.Name = "cbxOverlapFixingEnabled";
			this.cbxOverlapFixingEnabled.Size = new System.Drawing.Size(148, 17);
			this.cbxOverlapFixingEnabled.TabIndex = 219;
			this.cbxOverlapFixingEnabled.Text = "Overlapping fixing enabled";
			this.cbxOverlapFixingEnabled.CheckedChanged += new System.EventHandler(this.cbxOverlapFixingEnabled_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(15, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(84, 13);
			this.label3.TabIndex = 218;
			this.label3.Text = "Random Weight";
			// 
			// nudRandomWeight
			// 
			this.nudRandomWeight.DecimalPlaces = 1;
			this.nudRandomWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudRandomWeight.Location = new System.Drawing.Point(124, 47);
			this.nudRandomWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudRandomWeight.Name = "nudRandomWeight";
			this.nudRandomWeight.Size = new System.Drawing.Size(52, 20);
			this.nudRandomWeight.TabIndex = 217;
			this.nudRandomWeight.ValueChanged += new System.EventHandler(this.nudRandomWeight_ValueChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.panelSoftSelection);
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Location = new System.Drawing.Point(12, 211);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(169, 160);
			this.groupBox2.TabIndex = 29;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Weight Control";
			// 
			// panelSoftSelection
			// 
			this.panelSoftSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSoftSelection.Controls.Add(this.cbxUseSoftSelectionB);
			this.panelSoftSelection.Controls.Add(this.cbxUseSoftSelectionA);
			this.panelSoftSelection.Location = new System.Drawing.Point(6, 19);
			this.panelSoftSelection.Name = "panelSoftSelection";
			this.panelSoftSelection.Size = new System.Drawing.Size(158, 64);
			this.panelSoftSelection.TabIndex = 185;
			// 
			// cbxUseSoftSelectionB
			// 
			this.cbxUseSoftSelectionB.Checked = true;
			this.cbxUseSoftSelectionB.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxUseSoftSelectionB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxUseSoftSelectionB.Location = new System.Drawing.Point(9, 34);
			this.cbxUseSoftSelectionB.Name = "cbxUseSoftSelectionB";
			this.cbxUseSoftSelectionB.Size = new System.Drawing.Size(117, 17);
			this.cbxUseSoftSelectionB.TabIndex = 28;
			this.cbxUseSoftSelectionB.Text = "Use soft selection B";
			// 
			// cbxUseSoftSelectionA
			// 
			this.cbxUseSoftSelectionA.Checked = true;
			this.cbxUseSoftSelectionA.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxUseSoftSelectionA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxUseSoftSelectionA.Location = new System.Drawing.Point(9, 10);
			this.cbxUseSoftSelectionA.Name = "cbxUseSoftSelectionA";
			this.cbxUseSoftSelectionA.Size = new System.Drawing.Size(117, 17);
			this.cbxUseSoftSelectionA.TabIndex = 27;
			this.cbxUseSoftSelectionA.Text = "Use soft selection A";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.cbxUseMaterialB);
			this.panel1.Controls.Add(this.cbxUseMaterialA);
			this.panel1.Location = new System.Drawing.Point(6, 91);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(158, 64);
			this.panel1.TabIndex = 187;
			// 
			// cbxUseMaterialB
			// 
			this.cbxUseMaterialB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxUseMaterialB.Location = new System.Drawing.Point(9, 34);
			this.cbxUseMaterialB.Name = "cbxUseMaterialB";
			this.cbxUseMaterialB.Size = new System.Drawing.Size(121, 17);
			this.cbxUseMaterialB.TabIndex = 28;
			this.cbxUseMaterialB.Text = "Use material Alpha B";
			// 
			// cbxUseMaterialA
			// 
			this.cbxUseMaterialA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxUseMaterialA.Location = new System.Drawing.Point(9, 10);
			this.cbxUseMaterialA.Name = "cbxUseMaterialA";
			this.cbxUseMaterialA.Size = new System.Drawing.Size(121, 17);
			this.cbxUseMaterialA.TabIndex = 27;
			this.cbxUseMaterialA.Text = "Use material Alpha A";
			// 
			// cbxAllowClosedMesh
			// 
			this.cbxAllowClosedMesh.AutoSize = true;
			this.cbxAllowClosedMesh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAllowClosedMesh.Location = new System.Drawing.Point(21, 129);
			this.cbxAllowClosedMesh.Name = "cbxAllowClosedMesh";
			this.cbxAllowClosedMesh.Size = new System.Drawing.Size(110, 17);
			this.cbxAllowClosedMesh.TabIndex = 186;
			this.cbxAllowClosedMesh.Text = "Allow closed mesh";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdbVertexNormal);
			this.groupBox1.Controls.Add(this.rdbNone);
			this.groupBox1.Controls.Add(this.rdbY);
			this.groupBox1.Controls.Add(this.rdbZ);
			this.groupBox1.Controls.Add(this.rdbX);
			this.groupBox1.Location = new System.Drawing.Point(12, 379);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(169, 67);
			this.groupBox1.TabIndex = 183;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Direction Constraint";
			// 
			// rdbVertexNormal
			// 
			this.rdbVertexNormal.Location = new System.Drawing.Point(6, 42);
			this.rdbVertexNormal.Name = "rdbVertexNormal";
			this.rdbVertexNormal.Size = new System.Drawing.Size(89, 17);
			this.rdbVertexNormal.TabIndex = 184;
			this.rdbVertexNormal.Text = "Vertex normal";
			// 
			// rdbNone
			// 
			this.rdbNone.Checked = true;
			this.rdbNone.Location = new System.Drawing.Point(106, 42);
			this.rdbNone.Name = "rdbNone";
			this.rdbNone.Size = new System.Drawing.Size(59, 17);
			this.rdbNone.TabIndex = 183;
			this.rdbNone.TabStop = true;
			this.rdbNone.Text = "Default";
			// 
			// rdbY
			// 
			this.rdbY.Location = new System.Drawing.Point(56, 19);
			this.rdbY.Name = "rdbY";
			this.rdbY.Size = new System.Drawing.Size(32, 17);
			this.rdbY.TabIndex = 181;
			this.rdbY.Text = "Y";
			// 
			// rdbZ
			// 
			this.rdbZ.Location = new System.Drawing.Point(106, 19);
			this.rdbZ.Name = "rdbZ";
			this.rdbZ.Size = new System.Drawing.Size(32, 17);
			this.rdbZ.TabIndex = 182;
			this.rdbZ.Text = "Z";
			// 
			// rdbX
			// 
			this.rdbX.Location = new System.Drawing.Point(6, 19);
			this.rdbX.Name = "rdbX";
			this.rdbX.Size = new System.Drawing.Size(32, 17);
			this.rdbX.TabIndex = 180;
			this.rdbX.Text = "X";
			// 
			// cbxInBothDirections
			// 
			this.cbxInBothDirections.AutoSize = true;
			this.cbxInBothDirections.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxInBothDirections.Location = new System.Drawing.Point(21, 105);
			this.cbxInBothDirections.Name = "cbxInBothDirections";
			this.cbxInBothDirections.Size = new System.Drawing.Size(104, 17);
			this.cbxInBothDirections.TabIndex = 26;
			this.cbxInBothDirections.Text = "In both directions";
			// 
			// txtThickness
			// 
			this.txtThickness.Location = new System.Drawing.Point(80, 20);
			this.txtThickness.Name = "txtThickness";
			this.txtThickness.Size = new System.Drawing.Size(96, 20);
			this.txtThickness.TabIndex = 6;
			// 
			// nudSegments
			// 
			this.nudSegments.Location = new System.Drawing.Point(80, 73);
			this.nudSegments.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudSegments.Name = "nudSegments";
			this.nudSegments.Size = new System.Drawing.Size(97, 20);
			this.nudSegments.TabIndex = 5;
			this.nudSegments.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 71);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Segments";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Thickness";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCreate
			// 
			this.btnCreate.Location = new System.Drawing.Point(58, 457);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(75, 23);
			this.btnCreate.TabIndex = 0;
			this.btnCreate.Text = "Create";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// ComponentShellCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "ComponentShellCtrl";
			this.Size = new System.Drawing.Size(192, 507);
			this.gbxMain.ResumeLayout(false);
			this.gbxMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMergeAngle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRandomWeight)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.panelSoftSelection.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSegments)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public System.Windows.Forms.GroupBox gbxMain;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudSegments;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtThickness;
		public System.Windows.Forms.CheckBox cbxInBothDirections;
		private System.Windows.Forms.RadioButton rdbZ;
		private System.Windows.Forms.RadioButton rdbY;
		private System.Windows.Forms.RadioButton rdbX;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rdbNone;
		public System.Windows.Forms.CheckBox cbxUseSoftSelectionB;
		public System.Windows.Forms.CheckBox cbxUseSoftSelectionA;
		private System.Windows.Forms.Panel panelSoftSelection;
		public System.Windows.Forms.CheckBox cbxAllowClosedMesh;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.CheckBox cbxUseMaterialB;
		public System.Windows.Forms.CheckBox cbxUseMaterialA;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rdbVertexNormal;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.NumericUpDown nudRandomWeight;
		public System.Windows.Forms.CheckBox cbxOverlapFixingEnabled;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.NumericUpDown nudMergeAngle;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void OnPreferenceCustomized()
		{
			nTxtThickness.RefreshDisplay();
		}

		/// <summary>
		/// Soft selection is offered only when random weight is exactly 0 and the designer is in
		/// vertex, edge or polygon mode. For example, a weight of 0.0 in polygon mode enables the
		/// panel, while a weight of 0.1 disables it in any mode.
		/// </summary>
		public void UpdateUI()
		{
			ModelDesigner md = graphicWindow.modelDesigner;

			panelSoftSelection.Enabled =
				nudRandomWeight.Value == 0.0m
				&& (md.currentObjectMode == ModelDesigner.ObjectMode.vertex
				|| md.currentObjectMode == ModelDesigner.ObjectMode.edge
				|| md.currentObjectMode == ModelDesigner.ObjectMode.polygon);
		}

		void cbxPickBone_CheckedChanged(object sender, EventArgs e)
		{
			AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			if (createShell != null)
			{
				createShell();
			}
		}

		/// <summary>
		/// Re-runs UpdateUI on each weight change, so the soft-selection panel follows the weight
		/// as the user edits it.
		/// </summary>
		private void nudRandomWeight_ValueChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Keeps the merge-angle input and its label in step with the checkbox. All three start
		/// disabled or unchecked in the designer, so they begin consistent. It then redraws every
		/// view.
		/// </summary>
		private void cbxOverlapFixingEnabled_CheckedChanged(object sender, EventArgs e)
		{
			nudMergeAngle.Enabled = label4.Enabled = cbxOverlapFixingEnabled.Checked;
			graphicWindow.UpdateAllViews();
		}
	}
}
