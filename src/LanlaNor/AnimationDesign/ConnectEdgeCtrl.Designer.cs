namespace LanlaNor.AnimationDesign
{
    partial class ConnectEdgeCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblNum;
        public System.Windows.Forms.NumericUpDown nudNumConnection;
        public System.Windows.Forms.RadioButton rdbSelectionOnly;
        public System.Windows.Forms.RadioButton rdbAutoSelect;
        private System.Windows.Forms.CheckBox cbxByVertex;
        private System.Windows.Forms.Panel pnlPosition;
        private System.Windows.Forms.Label lblSnapPos;
        public System.Windows.Forms.NumericUpDown nudSnapPos;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.TextBox txtSnapPosLength;
        private System.Windows.Forms.PictureBox ptxSnapPosLength;
        public System.Windows.Forms.CheckBox cbxUseSnapping;
        public System.Windows.Forms.CheckBox cbxUseSnappingLength;
        private System.Windows.Forms.Button btnApply;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblNum = new System.Windows.Forms.Label();
            this.nudNumConnection = new System.Windows.Forms.NumericUpDown();
            this.rdbSelectionOnly = new System.Windows.Forms.RadioButton();
            this.rdbAutoSelect = new System.Windows.Forms.RadioButton();
            this.cbxByVertex = new System.Windows.Forms.CheckBox();
            this.pnlPosition = new System.Windows.Forms.Panel();
            this.lblSnapPos = new System.Windows.Forms.Label();
            this.nudSnapPos = new System.Windows.Forms.NumericUpDown();
            this.lblLength = new System.Windows.Forms.Label();
            this.txtSnapPosLength = new System.Windows.Forms.TextBox();
            this.ptxSnapPosLength = new System.Windows.Forms.PictureBox();
            this.cbxUseSnapping = new System.Windows.Forms.CheckBox();
            this.cbxUseSnappingLength = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblNum
            // 
            this.lblNum.Location = new System.Drawing.Point(8, 16);
            this.lblNum.Name = "lblNum";
            this.lblNum.Size = new System.Drawing.Size(86, 18);
            this.lblNum.Text = "Connections";
            // 
            // nudNumConnection
            // 
            this.nudNumConnection.Location = new System.Drawing.Point(98, 16);
            this.nudNumConnection.Name = "nudNumConnection";
            this.nudNumConnection.Size = new System.Drawing.Size(86, 20);
            this.nudNumConnection.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumConnection.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudNumConnection.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbSelectionOnly
            // 
            this.rdbSelectionOnly.Location = new System.Drawing.Point(8, 40);
            this.rdbSelectionOnly.Name = "rdbSelectionOnly";
            this.rdbSelectionOnly.Size = new System.Drawing.Size(86, 20);
            this.rdbSelectionOnly.Text = "Selection only";
            this.rdbSelectionOnly.Checked = true;
            // 
            // rdbAutoSelect
            // 
            this.rdbAutoSelect.Location = new System.Drawing.Point(98, 40);
            this.rdbAutoSelect.Name = "rdbAutoSelect";
            this.rdbAutoSelect.Size = new System.Drawing.Size(86, 20);
            this.rdbAutoSelect.Text = "Auto grow";
            // 
            // cbxByVertex
            // 
            this.cbxByVertex.Location = new System.Drawing.Point(8, 64);
            this.cbxByVertex.Name = "cbxByVertex";
            this.cbxByVertex.Size = new System.Drawing.Size(176, 20);
            this.cbxByVertex.Text = "Connect by vertices";
            // 
            // pnlPosition
            // 
            this.pnlPosition.Location = new System.Drawing.Point(8, 88);
            this.pnlPosition.Name = "pnlPosition";
            this.pnlPosition.Size = new System.Drawing.Size(176, 66);
            // 
            // lblSnapPos
            // 
            this.lblSnapPos.Location = new System.Drawing.Point(8, 158);
            this.lblSnapPos.Name = "lblSnapPos";
            this.lblSnapPos.Size = new System.Drawing.Size(86, 18);
            this.lblSnapPos.Text = "Position";
            // 
            // nudSnapPos
            // 
            this.nudSnapPos.Location = new System.Drawing.Point(98, 158);
            this.nudSnapPos.Name = "nudSnapPos";
            this.nudSnapPos.Size = new System.Drawing.Size(86, 20);
            this.nudSnapPos.DecimalPlaces = 2;
            this.nudSnapPos.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.nudSnapPos.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudSnapPos.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSnapPos.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            // 
            // lblLength
            // 
            this.lblLength.Location = new System.Drawing.Point(8, 182);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(56, 18);
            this.lblLength.Text = "Length";
            // 
            // txtSnapPosLength
            // 
            this.txtSnapPosLength.Location = new System.Drawing.Point(68, 182);
            this.txtSnapPosLength.Name = "txtSnapPosLength";
            this.txtSnapPosLength.Size = new System.Drawing.Size(56, 20);
            // 
            // ptxSnapPosLength
            // 
            this.ptxSnapPosLength.Location = new System.Drawing.Point(128, 182);
            this.ptxSnapPosLength.Name = "ptxSnapPosLength";
            this.ptxSnapPosLength.Size = new System.Drawing.Size(56, 20);
            // 
            // cbxUseSnapping
            // 
            this.cbxUseSnapping.Location = new System.Drawing.Point(8, 206);
            this.cbxUseSnapping.Name = "cbxUseSnapping";
            this.cbxUseSnapping.Size = new System.Drawing.Size(176, 20);
            this.cbxUseSnapping.Text = "Use snapping";
            // 
            // cbxUseSnappingLength
            // 
            this.cbxUseSnappingLength.Location = new System.Drawing.Point(8, 230);
            this.cbxUseSnappingLength.Name = "cbxUseSnappingLength";
            this.cbxUseSnappingLength.Size = new System.Drawing.Size(176, 20);
            this.cbxUseSnappingLength.Text = "Snap length";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 254);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(176, 24);
            this.btnApply.Text = "Apply";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblNum);
            this.gbxMain.Controls.Add(this.nudNumConnection);
            this.gbxMain.Controls.Add(this.rdbSelectionOnly);
            this.gbxMain.Controls.Add(this.rdbAutoSelect);
            this.gbxMain.Controls.Add(this.cbxByVertex);
            this.gbxMain.Controls.Add(this.pnlPosition);
            this.gbxMain.Controls.Add(this.lblSnapPos);
            this.gbxMain.Controls.Add(this.nudSnapPos);
            this.gbxMain.Controls.Add(this.lblLength);
            this.gbxMain.Controls.Add(this.txtSnapPosLength);
            this.gbxMain.Controls.Add(this.ptxSnapPosLength);
            this.gbxMain.Controls.Add(this.cbxUseSnapping);
            this.gbxMain.Controls.Add(this.cbxUseSnappingLength);
            this.gbxMain.Controls.Add(this.btnApply);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 288);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // ConnectEdgeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ConnectEdgeCtrl";
            this.Size = new System.Drawing.Size(192, 288);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
