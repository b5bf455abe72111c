namespace LanlaNor.AnimationDesign
{
    partial class BackgroundImageControl
    {
        public System.Windows.Forms.GroupBox gbxParams;
        private System.Windows.Forms.ListBox lbxImageSets;
        private System.Windows.Forms.Label lblImageCount;
        public System.Windows.Forms.Button btnCreate;
        public System.Windows.Forms.Button btnDelete;
        public System.Windows.Forms.Button btnCycle;
        public System.Windows.Forms.Button btnCycleDown;
        public System.Windows.Forms.Button btnFlipH;
        public System.Windows.Forms.Button btnFlipV;
        public System.Windows.Forms.Button btnToggleVisible;
        public System.Windows.Forms.Button btnToggleFrontBackRender;
        public System.Windows.Forms.Button btnDeleteAll;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.NumericUpDown nudPosU;
        private System.Windows.Forms.NumericUpDown nudPosV;
        private System.Windows.Forms.NumericUpDown nudScaleU;
        private System.Windows.Forms.NumericUpDown nudScaleV;
        public System.Windows.Forms.NumericUpDown nudOpacity;
        private System.Windows.Forms.Label lblPos;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.Label lblOpacity;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.lbxImageSets = new System.Windows.Forms.ListBox();
            this.lblImageCount = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCycle = new System.Windows.Forms.Button();
            this.btnCycleDown = new System.Windows.Forms.Button();
            this.btnFlipH = new System.Windows.Forms.Button();
            this.btnFlipV = new System.Windows.Forms.Button();
            this.btnToggleVisible = new System.Windows.Forms.Button();
            this.btnToggleFrontBackRender = new System.Windows.Forms.Button();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.nudPosU = new System.Windows.Forms.NumericUpDown();
            this.nudPosV = new System.Windows.Forms.NumericUpDown();
            this.nudScaleU = new System.Windows.Forms.NumericUpDown();
            this.nudScaleV = new System.Windows.Forms.NumericUpDown();
            this.nudOpacity = new System.Windows.Forms.NumericUpDown();
            this.lblPos = new System.Windows.Forms.Label();
            this.lblScale = new System.Windows.Forms.Label();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbxImageSets
            // 
            this.lbxImageSets.Location = new System.Drawing.Point(8, 16);
            this.lbxImageSets.Name = "lbxImageSets";
            this.lbxImageSets.Size = new System.Drawing.Size(176, 80);
            this.gbxParams.Controls.Add(this.lbxImageSets);
            this.lbxImageSets.SelectedIndexChanged += new System.EventHandler(this.lbxImageSets_SelectedIndexChanged);
            // 
            // lblImageCount
            // 
            this.lblImageCount.Location = new System.Drawing.Point(8, 98);
            this.lblImageCount.Name = "lblImageCount";
            this.lblImageCount.Size = new System.Drawing.Size(176, 18);
            this.gbxParams.Controls.Add(this.lblImageCount);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(8, 120);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(86, 24);
            this.btnCreate.Text = "Create";
            this.gbxParams.Controls.Add(this.btnCreate);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(98, 120);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(86, 24);
            this.btnDelete.Text = "Delete";
            this.gbxParams.Controls.Add(this.btnDelete);
            // 
            // btnCycle
            // 
            this.btnCycle.Location = new System.Drawing.Point(8, 146);
            this.btnCycle.Name = "btnCycle";
            this.btnCycle.Size = new System.Drawing.Size(86, 24);
            this.btnCycle.Text = "Cycle Up";
            this.gbxParams.Controls.Add(this.btnCycle);
            // 
            // btnCycleDown
            // 
            this.btnCycleDown.Location = new System.Drawing.Point(98, 146);
            this.btnCycleDown.Name = "btnCycleDown";
            this.btnCycleDown.Size = new System.Drawing.Size(86, 24);
            this.btnCycleDown.Text = "Cycle Down";
            this.gbxParams.Controls.Add(this.btnCycleDown);
            // 
            // btnFlipH
            // 
            this.btnFlipH.Location = new System.Drawing.Point(8, 172);
            this.btnFlipH.Name = "btnFlipH";
            this.btnFlipH.Size = new System.Drawing.Size(86, 24);
            this.btnFlipH.Text = "Flip H";
            this.gbxParams.Controls.Add(this.btnFlipH);
            // 
            // btnFlipV
            // 
            this.btnFlipV.Location = new System.Drawing.Point(98, 172);
            this.btnFlipV.Name = "btnFlipV";
            this.btnFlipV.Size = new System.Drawing.Size(86, 24);
            this.btnFlipV.Text = "Flip V";
            this.gbxParams.Controls.Add(this.btnFlipV);
            // 
            // btnToggleVisible
            // 
            this.btnToggleVisible.Location = new System.Drawing.Point(8, 198);
            this.btnToggleVisible.Name = "btnToggleVisible";
            this.btnToggleVisible.Size = new System.Drawing.Size(86, 24);
            this.btnToggleVisible.Text = "Show/Hide";
            this.gbxParams.Controls.Add(this.btnToggleVisible);
            // 
            // btnToggleFrontBackRender
            // 
            this.btnToggleFrontBackRender.Location = new System.Drawing.Point(98, 198);
            this.btnToggleFrontBackRender.Name = "btnToggleFrontBackRender";
            this.btnToggleFrontBackRender.Size = new System.Drawing.Size(86, 24);
            this.btnToggleFrontBackRender.Text = "Front/Back";
            this.gbxParams.Controls.Add(this.btnToggleFrontBackRender);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Location = new System.Drawing.Point(8, 224);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(86, 24);
            this.btnDeleteAll.Text = "Delete All";
            this.gbxParams.Controls.Add(this.btnDeleteAll);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(98, 224);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(86, 24);
            this.btnReset.Text = "Reset";
            this.gbxParams.Controls.Add(this.btnReset);
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // lblPos
            // 
            this.lblPos.Location = new System.Drawing.Point(8, 258);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(60, 18);
            this.lblPos.Text = "Position";
            this.gbxParams.Controls.Add(this.lblPos);
            // 
            // nudPosU
            // 
            this.nudPosU.Location = new System.Drawing.Point(70, 256);
            this.nudPosU.Name = "nudPosU";
            this.nudPosU.Size = new System.Drawing.Size(56, 20);
            this.nudPosU.DecimalPlaces = 3;
            this.nudPosU.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudPosU.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nudPosU.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.gbxParams.Controls.Add(this.nudPosU);
            // 
            // nudPosV
            // 
            this.nudPosV.Location = new System.Drawing.Point(128, 256);
            this.nudPosV.Name = "nudPosV";
            this.nudPosV.Size = new System.Drawing.Size(56, 20);
            this.nudPosV.DecimalPlaces = 3;
            this.nudPosV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudPosV.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
            this.nudPosV.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.gbxParams.Controls.Add(this.nudPosV);
            this.nudPosU.ValueChanged += new System.EventHandler(this.nudPosition_ValueChanged);
            this.nudPosV.ValueChanged += new System.EventHandler(this.nudPosition_ValueChanged);
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(8, 284);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(60, 18);
            this.lblScale.Text = "Scale";
            this.gbxParams.Controls.Add(this.lblScale);
            // 
            // nudScaleU
            // 
            this.nudScaleU.Location = new System.Drawing.Point(70, 282);
            this.nudScaleU.Name = "nudScaleU";
            this.nudScaleU.Size = new System.Drawing.Size(56, 20);
            this.nudScaleU.DecimalPlaces = 3;
            this.nudScaleU.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudScaleU.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudScaleU.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudScaleU.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxParams.Controls.Add(this.nudScaleU);
            // 
            // nudScaleV
            // 
            this.nudScaleV.Location = new System.Drawing.Point(128, 282);
            this.nudScaleV.Name = "nudScaleV";
            this.nudScaleV.Size = new System.Drawing.Size(56, 20);
            this.nudScaleV.DecimalPlaces = 3;
            this.nudScaleV.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudScaleV.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudScaleV.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudScaleV.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxParams.Controls.Add(this.nudScaleV);
            this.nudScaleU.ValueChanged += new System.EventHandler(this.nudScale_ValueChanged);
            this.nudScaleV.ValueChanged += new System.EventHandler(this.nudScale_ValueChanged);
            // 
            // lblOpacity
            // 
            this.lblOpacity.Location = new System.Drawing.Point(8, 310);
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Size = new System.Drawing.Size(60, 18);
            this.lblOpacity.Text = "Opacity";
            this.gbxParams.Controls.Add(this.lblOpacity);
            // 
            // nudOpacity
            // 
            this.nudOpacity.Location = new System.Drawing.Point(70, 308);
            this.nudOpacity.Name = "nudOpacity";
            this.nudOpacity.Size = new System.Drawing.Size(56, 20);
            this.nudOpacity.DecimalPlaces = 2;
            this.nudOpacity.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.nudOpacity.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudOpacity.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxParams.Controls.Add(this.nudOpacity);
            this.nudOpacity.ValueChanged += new System.EventHandler(this.nudOpacity_ValueChanged);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 338);
            this.gbxParams.TabStop = false;
            // 
            // BackgroundImageControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "BackgroundImageControl";
            this.Size = new System.Drawing.Size(192, 338);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
