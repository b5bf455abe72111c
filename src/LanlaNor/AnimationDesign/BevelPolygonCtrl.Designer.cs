namespace LanlaNor.AnimationDesign
{
    partial class BevelPolygonCtrl
    {
        public System.Windows.Forms.GroupBox gbxParam;
        private System.Windows.Forms.Label lblExtrude;
        private System.Windows.Forms.TextBox txtExtrude;
        public System.Windows.Forms.PictureBox ptxExtrude;
        private System.Windows.Forms.Label lblBevel;
        private System.Windows.Forms.TextBox txtBevel;
        public System.Windows.Forms.PictureBox ptxBevel;
        private System.Windows.Forms.Label lblSegment;
        private System.Windows.Forms.NumericUpDown nudSegment;
        public System.Windows.Forms.RadioButton rdbInVertexNormal;
        public System.Windows.Forms.RadioButton rdbInOneDirection;
        public System.Windows.Forms.RadioButton rdbIndividualDir;
        public System.Windows.Forms.RadioButton rdbCursorControlDir;
        public System.Windows.Forms.RadioButton rdbSnapToSpline;
        private System.Windows.Forms.Panel pnlGrouping;
        public System.Windows.Forms.CheckBox cbxCreatNewPoly;
        public System.Windows.Forms.Button btnPreview;
        public System.Windows.Forms.Button btnExtrude;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxParam = new System.Windows.Forms.GroupBox();
            this.lblExtrude = new System.Windows.Forms.Label();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.lblBevel = new System.Windows.Forms.Label();
            this.txtBevel = new System.Windows.Forms.TextBox();
            this.ptxBevel = new System.Windows.Forms.PictureBox();
            this.lblSegment = new System.Windows.Forms.Label();
            this.nudSegment = new System.Windows.Forms.NumericUpDown();
            this.rdbInVertexNormal = new System.Windows.Forms.RadioButton();
            this.rdbInOneDirection = new System.Windows.Forms.RadioButton();
            this.rdbIndividualDir = new System.Windows.Forms.RadioButton();
            this.rdbCursorControlDir = new System.Windows.Forms.RadioButton();
            this.rdbSnapToSpline = new System.Windows.Forms.RadioButton();
            this.pnlGrouping = new System.Windows.Forms.Panel();
            this.cbxCreatNewPoly = new System.Windows.Forms.CheckBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnExtrude = new System.Windows.Forms.Button();
            this.gbxParam.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblExtrude
            // 
            this.lblExtrude.Location = new System.Drawing.Point(8, 16);
            this.lblExtrude.Name = "lblExtrude";
            this.lblExtrude.Size = new System.Drawing.Size(56, 18);
            this.lblExtrude.Text = "Extrude";
            // 
            // txtExtrude
            // 
            this.txtExtrude.Location = new System.Drawing.Point(68, 16);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(56, 20);
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Location = new System.Drawing.Point(128, 16);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(56, 20);
            // 
            // lblBevel
            // 
            this.lblBevel.Location = new System.Drawing.Point(8, 40);
            this.lblBevel.Name = "lblBevel";
            this.lblBevel.Size = new System.Drawing.Size(56, 18);
            this.lblBevel.Text = "Bevel";
            // 
            // txtBevel
            // 
            this.txtBevel.Location = new System.Drawing.Point(68, 40);
            this.txtBevel.Name = "txtBevel";
            this.txtBevel.Size = new System.Drawing.Size(56, 20);
            // 
            // ptxBevel
            // 
            this.ptxBevel.Location = new System.Drawing.Point(128, 40);
            this.ptxBevel.Name = "ptxBevel";
            this.ptxBevel.Size = new System.Drawing.Size(56, 20);
            // 
            // lblSegment
            // 
            this.lblSegment.Location = new System.Drawing.Point(8, 64);
            this.lblSegment.Name = "lblSegment";
            this.lblSegment.Size = new System.Drawing.Size(86, 18);
            this.lblSegment.Text = "Segments";
            // 
            // nudSegment
            // 
            this.nudSegment.Location = new System.Drawing.Point(98, 64);
            this.nudSegment.Name = "nudSegment";
            this.nudSegment.Size = new System.Drawing.Size(86, 20);
            this.nudSegment.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSegment.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSegment.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbInVertexNormal
            // 
            this.rdbInVertexNormal.Location = new System.Drawing.Point(8, 88);
            this.rdbInVertexNormal.Name = "rdbInVertexNormal";
            this.rdbInVertexNormal.Size = new System.Drawing.Size(176, 20);
            this.rdbInVertexNormal.Text = "Vertex normals";
            this.rdbInVertexNormal.Checked = true;
            // 
            // rdbInOneDirection
            // 
            this.rdbInOneDirection.Location = new System.Drawing.Point(8, 112);
            this.rdbInOneDirection.Name = "rdbInOneDirection";
            this.rdbInOneDirection.Size = new System.Drawing.Size(176, 20);
            this.rdbInOneDirection.Text = "One direction";
            // 
            // rdbIndividualDir
            // 
            this.rdbIndividualDir.Location = new System.Drawing.Point(8, 136);
            this.rdbIndividualDir.Name = "rdbIndividualDir";
            this.rdbIndividualDir.Size = new System.Drawing.Size(176, 20);
            this.rdbIndividualDir.Text = "Polygon normals";
            // 
            // rdbCursorControlDir
            // 
            this.rdbCursorControlDir.Location = new System.Drawing.Point(8, 160);
            this.rdbCursorControlDir.Name = "rdbCursorControlDir";
            this.rdbCursorControlDir.Size = new System.Drawing.Size(176, 20);
            this.rdbCursorControlDir.Text = "Cursor direction";
            // 
            // rdbSnapToSpline
            // 
            this.rdbSnapToSpline.Location = new System.Drawing.Point(8, 184);
            this.rdbSnapToSpline.Name = "rdbSnapToSpline";
            this.rdbSnapToSpline.Size = new System.Drawing.Size(176, 20);
            this.rdbSnapToSpline.Text = "Snap to spline";
            // 
            // pnlGrouping
            // 
            this.pnlGrouping.Location = new System.Drawing.Point(8, 208);
            this.pnlGrouping.Name = "pnlGrouping";
            this.pnlGrouping.Size = new System.Drawing.Size(176, 22);
            // 
            // cbxCreatNewPoly
            // 
            this.cbxCreatNewPoly.Location = new System.Drawing.Point(8, 234);
            this.cbxCreatNewPoly.Name = "cbxCreatNewPoly";
            this.cbxCreatNewPoly.Size = new System.Drawing.Size(176, 20);
            this.cbxCreatNewPoly.Text = "Create new polygons";
            this.cbxCreatNewPoly.Checked = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(8, 258);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(86, 24);
            this.btnPreview.Text = "Preview";
            // 
            // btnExtrude
            // 
            this.btnExtrude.Location = new System.Drawing.Point(98, 258);
            this.btnExtrude.Name = "btnExtrude";
            this.btnExtrude.Size = new System.Drawing.Size(86, 24);
            this.btnExtrude.Text = "Apply";
            // 
            // gbxParam
            // 
            this.gbxParam.Controls.Add(this.lblExtrude);
            this.gbxParam.Controls.Add(this.txtExtrude);
            this.gbxParam.Controls.Add(this.ptxExtrude);
            this.gbxParam.Controls.Add(this.lblBevel);
            this.gbxParam.Controls.Add(this.txtBevel);
            this.gbxParam.Controls.Add(this.ptxBevel);
            this.gbxParam.Controls.Add(this.lblSegment);
            this.gbxParam.Controls.Add(this.nudSegment);
            this.gbxParam.Controls.Add(this.rdbInVertexNormal);
            this.gbxParam.Controls.Add(this.rdbInOneDirection);
            this.gbxParam.Controls.Add(this.rdbIndividualDir);
            this.gbxParam.Controls.Add(this.rdbCursorControlDir);
            this.gbxParam.Controls.Add(this.rdbSnapToSpline);
            this.gbxParam.Controls.Add(this.pnlGrouping);
            this.gbxParam.Controls.Add(this.cbxCreatNewPoly);
            this.gbxParam.Controls.Add(this.btnPreview);
            this.gbxParam.Controls.Add(this.btnExtrude);
            this.gbxParam.Location = new System.Drawing.Point(0, 0);
            this.gbxParam.Name = "gbxParam";
            this.gbxParam.Size = new System.Drawing.Size(192, 292);
            this.gbxParam.TabIndex = 0;
            this.gbxParam.TabStop = false;
            // 
            // BevelPolygonCtrl
            // 
            this.Controls.Add(this.gbxParam);
            this.Name = "BevelPolygonCtrl";
            this.Size = new System.Drawing.Size(192, 292);
            this.gbxParam.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
