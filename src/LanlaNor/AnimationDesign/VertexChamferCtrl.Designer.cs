namespace LanlaNor.AnimationDesign
{
	partial class VertexChamferCtrl
	{
		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.PictureBox ptxExtrude;
		private System.Windows.Forms.TextBox txtExtrude;
		public System.Windows.Forms.Button btnPreview;
		public System.Windows.Forms.Button btnExtrude;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.RadioButton rdbRefine;
		public System.Windows.Forms.RadioButton rdbChop;
		public System.Windows.Forms.NumericUpDown nudExtrudeScale;
		private System.Windows.Forms.Label lblExtrudeScale;
		private System.Windows.Forms.Panel panelExtrudeScaleParent;
		private System.Windows.Forms.Panel panelExtrudeScaleChild;
		private System.Windows.Forms.CheckBox cbxReversed;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown nudSeg;

		private System.ComponentModel.Container components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VertexChamferCtrl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.nudSeg = new System.Windows.Forms.NumericUpDown();
			this.cbxReversed = new System.Windows.Forms.CheckBox();
			this.panelExtrudeScaleParent = new System.Windows.Forms.Panel();
			this.panelExtrudeScaleChild = new System.Windows.Forms.Panel();
			this.lblExtrudeScale = new System.Windows.Forms.Label();
			this.nudExtrudeScale = new System.Windows.Forms.NumericUpDown();
			this.rdbRefine = new System.Windows.Forms.RadioButton();
			this.rdbChop = new System.Windows.Forms.RadioButton();
			this.ptxExtrude = new System.Windows.Forms.PictureBox();
			this.txtExtrude = new System.Windows.Forms.TextBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnExtrude = new System.Windows.Forms.Button();
			this.gbxMain.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSeg)).BeginInit();
			this.panelExtrudeScaleParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudExtrudeScale)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.groupBox1);
			this.gbxMain.Controls.Add(this.ptxExtrude);
			this.gbxMain.Controls.Add(this.txtExtrude);
			this.gbxMain.Controls.Add(this.btnPreview);
			this.gbxMain.Controls.Add(this.btnExtrude);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 396);
			this.gbxMain.TabIndex = 158;
			this.gbxMain.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.nudSeg);
			this.groupBox1.Controls.Add(this.cbxReversed);
			this.groupBox1.Controls.Add(this.panelExtrudeScaleParent);
			this.groupBox1.Controls.Add(this.lblExtrudeScale);
			this.groupBox1.Controls.Add(this.nudExtrudeScale);
			this.groupBox1.Controls.Add(this.rdbRefine);
			this.groupBox1.Controls.Add(this.rdbChop);
			this.groupBox1.Location = new System.Drawing.Point(6, 72);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(180, 158);
			this.groupBox1.TabIndex = 209;
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 13);
			this.label1.TabIndex = 211;
			this.label1.Text = "Segments";
			// 
			// nudSeg
			// 
			this.nudSeg.Location = new System.Drawing.Point(98, 126);
			this.nudSeg.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudSeg.Name = "nudSeg";
			this.nudSeg.Size = new System.Drawing.Size(76, 20);
			this.nudSeg.TabIndex = 210;
			this.nudSeg.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// cbxReversed
			// 
			this.cbxReversed.Location = new System.Drawing.Point(130, 74);
			this.cbxReversed.Name = "cbxReversed";
			this.cbxReversed.Size = new System.Drawing.Size(72, 17);
			this.cbxReversed.TabIndex = 159;
			this.cbxReversed.Text = "Reversed";
			this.cbxReversed.UseVisualStyleBackColor = true;
			this.cbxReversed.Visible = false;
			// 
			// panelExtrudeScaleParent
			// 
			this.panelExtrudeScaleParent.BackColor = System.Drawing.Color.Gray;
			this.panelExtrudeScaleParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelExtrudeScaleParent.Controls.Add(this.panelExtrudeScaleChild);
			this.panelExtrudeScaleParent.Enabled = false;
			this.panelExtrudeScaleParent.Location = new System.Drawing.Point(90, 92);
			this.panelExtrudeScaleParent.Name = "panelExtrudeScaleParent";
			this.panelExtrudeScaleParent.Size = new System.Drawing.Size(84, 20);
			this.panelExtrudeScaleParent.TabIndex = 149;
			// 
			// panelExtrudeScaleChild
			// 
			this.panelExtrudeScaleChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelExtrudeScaleChild.Location = new System.Drawing.Point(0, 0);
			this.panelExtrudeScaleChild.Name = "panelExtrudeScaleChild";
			this.panelExtrudeScaleChild.Size = new System.Drawing.Size(24, 20);
			this.panelExtrudeScaleChild.TabIndex = 6;
			// 
			// lblExtrudeScale
			// 
			this.lblExtrudeScale.Enabled = false;
			this.lblExtrudeScale.Location = new System.Drawing.Point(24, 75);
			this.lblExtrudeScale.Name = "lblExtrudeScale";
			this.lblExtrudeScale.Size = new System.Drawing.Size(71, 13);
			this.lblExtrudeScale.TabIndex = 10;
			this.lblExtrudeScale.Text = "Extrude scale";
			// 
			// nudExtrudeScale
			// 
			this.nudExtrudeScale.DecimalPlaces = 4;
			this.nudExtrudeScale.Enabled = false;
			this.nudExtrudeScale.Location = new System.Drawing.Point(27, 92);
			this.nudExtrudeScale.Name = "nudExtrudeScale";
			this.nudExtrudeScale.Size = new System.Drawing.Size(62, 20);
			this.nudExtrudeScale.TabIndex = 9;
			// 
			// rdbRefine
			// 
			this.rdbRefine.Location = new System.Drawing.Point(8, 50);
			this.rdbRefine.Name = "rdbRefine";
			this.rdbRefine.Size = new System.Drawing.Size(104, 16);
			this.rdbRefine.TabIndex = 6;
			this.rdbRefine.Text = "Refine";
			this.rdbRefine.CheckedChanged += new System.EventHandler(this.rdbChop_CheckedChanged);
			// 
			// rdbChop
			// 
			this.rdbChop.Checked = true;
			this.rdbChop.Location = new System.Drawing.Point(8, 16);
			this.rdbChop.Name = "rdbChop";
			this.rdbChop.Size = new System.Drawing.Size(112, 16);
			this.rdbChop.TabIndex = 7;
			this.rdbChop.TabStop = true;
			this.rdbChop.Text = "Chop corner off";
			this.rdbChop.CheckedChanged += new System.EventHandler(this.rdbChop_CheckedChanged);
			// 
			// ptxExtrude
			// 
			this.ptxExtrude.Image = ((System.Drawing.Image)(resources.GetObject("ptxExtrude.Image")));
			this.ptxExtrude.Location = new System.Drawing.Point(135, 19);
			this.ptxExtrude.Name = "ptxExtrude";
			this.ptxExtrude.Size = new System.Drawing.Size(16, 20);
			this.ptxExtrude.TabIndex = 208;
			this.ptxExtrude.TabStop = false;
			this.ptxExtrude.Visible = false;
			// 
			// txtExtrude
			// 
			this.txtExtrude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtExtrude.Location = new System.Drawing.Point(46, 19);
			this.txtExtrude.Name = "txtExtrude";
			this.txtExtrude.Size = new System.Drawing.Size(88, 20);
			this.txtExtrude.TabIndex = 207;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(102, 43);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(70, 23);
			this.btnPreview.TabIndex = 206;
			this.btnPreview.Text = "Preview";
			// 
			// btnExtrude
			// 
			this.btnExtrude.Location = new System.Drawing.Point(16, 43);
			this.btnExtrude.Name = "btnExtrude";
			this.btnExtrude.Size = new System.Drawing.Size(70, 23);
			this.btnExtrude.TabIndex = 205;
			this.btnExtrude.Text = "Apply";
			// 
			// VertexChamferCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "VertexChamferCtrl";
			this.Size = new System.Drawing.Size(192, 396);
			this.gbxMain.ResumeLayout(false);
			this.gbxMain.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSeg)).EndInit();
			this.panelExtrudeScaleParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudExtrudeScale)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxExtrude)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
