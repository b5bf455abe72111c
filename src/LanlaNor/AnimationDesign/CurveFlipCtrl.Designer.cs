namespace LanlaNor.AnimationDesign
{
	partial class CurveFlipCtrl
	{
		public System.Windows.Forms.GroupBox gbxMain;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnApply;
		public System.Windows.Forms.RadioButton rdbWorldSpace;
		public System.Windows.Forms.RadioButton rdbLocalSpace;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox cbxX;
		private System.Windows.Forms.CheckBox cbxY;
		private System.Windows.Forms.CheckBox cbxZ;
		public System.Windows.Forms.RadioButton rdbSavedTransformSpace;

		private System.ComponentModel.Container components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbxZ = new System.Windows.Forms.CheckBox();
			this.cbxY = new System.Windows.Forms.CheckBox();
			this.cbxX = new System.Windows.Forms.CheckBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdbSavedTransformSpace = new System.Windows.Forms.RadioButton();
			this.rdbWorldSpace = new System.Windows.Forms.RadioButton();
			this.rdbLocalSpace = new System.Windows.Forms.RadioButton();
			this.gbxMain.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.groupBox2);
			this.gbxMain.Controls.Add(this.btnApply);
			this.gbxMain.Controls.Add(this.groupBox1);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 494);
			this.gbxMain.TabIndex = 158;
			this.gbxMain.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbxZ);
			this.groupBox2.Controls.Add(this.cbxY);
			this.groupBox2.Controls.Add(this.cbxX);
			this.groupBox2.Location = new System.Drawing.Point(8, 128);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(176, 56);
			this.groupBox2.TabIndex = 62;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Axis Options";
			// 
			// cbxZ
			// 
			this.cbxZ.Location = new System.Drawing.Point(120, 24);
			this.cbxZ.Name = "cbxZ";
			this.cbxZ.Size = new System.Drawing.Size(40, 16);
			this.cbxZ.TabIndex = 2;
			this.cbxZ.Text = "Z";
			// 
			// cbxY
			// 
			this.cbxY.Location = new System.Drawing.Point(68, 24);
			this.cbxY.Name = "cbxY";
			this.cbxY.Size = new System.Drawing.Size(40, 16);
			this.cbxY.TabIndex = 1;
			this.cbxY.Text = "Y";
			// 
			// cbxX
			// 
			this.cbxX.Location = new System.Drawing.Point(16, 24);
			this.cbxX.Name = "cbxX";
			this.cbxX.Size = new System.Drawing.Size(40, 16);
			this.cbxX.TabIndex = 0;
			this.cbxX.Text = "X";
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(56, 224);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 61;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdbSavedTransformSpace);
			this.groupBox1.Controls.Add(this.rdbWorldSpace);
			this.groupBox1.Controls.Add(this.rdbLocalSpace);
			this.groupBox1.Location = new System.Drawing.Point(8, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(176, 96);
			this.groupBox1.TabIndex = 60;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Space Options";
			// 
			// rdbSavedTransformSpace
			// 
			this.rdbSavedTransformSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdbSavedTransformSpace.Location = new System.Drawing.Point(16, 72);
			this.rdbSavedTransformSpace.Name = "rdbSavedTransformSpace";
			this.rdbSavedTransformSpace.Size = new System.Drawing.Size(152, 16);
			this.rdbSavedTransformSpace.TabIndex = 2;
			this.rdbSavedTransformSpace.Text = "Saved Transform Space";
			// 
			// rdbWorldSpace
			// 
			this.rdbWorldSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdbWorldSpace.Location = new System.Drawing.Point(16, 48);
			this.rdbWorldSpace.Name = "rdbWorldSpace";
			this.rdbWorldSpace.Size = new System.Drawing.Size(152, 16);
			this.rdbWorldSpace.TabIndex = 1;
			this.rdbWorldSpace.Text = "World Space";
			// 
			// rdbLocalSpace
			// 
			this.rdbLocalSpace.Checked = true;
			this.rdbLocalSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdbLocalSpace.Location = new System.Drawing.Point(16, 24);
			this.rdbLocalSpace.Name = "rdbLocalSpace";
			this.rdbLocalSpace.Size = new System.Drawing.Size(152, 16);
			this.rdbLocalSpace.TabIndex = 0;
			this.rdbLocalSpace.TabStop = true;
			this.rdbLocalSpace.Text = "Local Space";
			// 
			// CurveFlipCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "CurveFlipCtrl";
			this.Size = new System.Drawing.Size(192, 494);
			this.gbxMain.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
