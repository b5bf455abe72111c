namespace LanlaNor.AnimationDesign
{
    partial class ChamferEdgeCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.TextBox txtExtrude;
        public System.Windows.Forms.PictureBox ptxExtrude;
        private System.Windows.Forms.Label lblSeg;
        public System.Windows.Forms.NumericUpDown nudSeg;
        private System.Windows.Forms.Label lblOffsetSeg;
        public System.Windows.Forms.NumericUpDown nudOffsetSeg;
        private System.Windows.Forms.Label lblScale;
        public System.Windows.Forms.NumericUpDown nudExtrudeScale;
        private System.Windows.Forms.Panel pnlProfile;
        public System.Windows.Forms.RadioButton rdbRounded;
        public System.Windows.Forms.RadioButton rdbFlat;
        private System.Windows.Forms.Panel pnlCorner;
        public System.Windows.Forms.RadioButton rdbRefine;
        public System.Windows.Forms.RadioButton rdbChop;
        private System.Windows.Forms.Panel pnlEdges;
        public System.Windows.Forms.RadioButton rdbHardEdges;
        private System.Windows.Forms.RadioButton rdbSoftEdges;
        private System.Windows.Forms.CheckBox cbxUseSpline;
        private System.Windows.Forms.CheckBox cbxReverseSpline;
        private System.Windows.Forms.CheckBox cbxInverseOffset;
        public System.Windows.Forms.GroupBox gbxWeight;
        public System.Windows.Forms.CheckBox cbxVertex;
        public System.Windows.Forms.CheckBox cbxEdge;
        public System.Windows.Forms.NumericUpDown nudCreaseWeight;
        public System.Windows.Forms.Panel panelParent;
        public System.Windows.Forms.Panel panelChild;
        private System.Windows.Forms.Button btnResetWeight;
        private System.Windows.Forms.Button btnClearSelection;
        private System.Windows.Forms.Button btnInverseSelection;
        public System.Windows.Forms.Button btnExtrude;
        public System.Windows.Forms.Button btnPreview;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.txtExtrude = new System.Windows.Forms.TextBox();
            this.ptxExtrude = new System.Windows.Forms.PictureBox();
            this.lblSeg = new System.Windows.Forms.Label();
            this.nudSeg = new System.Windows.Forms.NumericUpDown();
            this.lblOffsetSeg = new System.Windows.Forms.Label();
            this.nudOffsetSeg = new System.Windows.Forms.NumericUpDown();
            this.lblScale = new System.Windows.Forms.Label();
            this.nudExtrudeScale = new System.Windows.Forms.NumericUpDown();
            this.pnlProfile = new System.Windows.Forms.Panel();
            this.rdbRounded = new System.Windows.Forms.RadioButton();
            this.rdbFlat = new System.Windows.Forms.RadioButton();
            this.pnlCorner = new System.Windows.Forms.Panel();
            this.rdbRefine = new System.Windows.Forms.RadioButton();
            this.rdbChop = new System.Windows.Forms.RadioButton();
            this.pnlEdges = new System.Windows.Forms.Panel();
            this.rdbHardEdges = new System.Windows.Forms.RadioButton();
            this.rdbSoftEdges = new System.Windows.Forms.RadioButton();
            this.cbxUseSpline = new System.Windows.Forms.CheckBox();
            this.cbxReverseSpline = new System.Windows.Forms.CheckBox();
            this.cbxInverseOffset = new System.Windows.Forms.CheckBox();
            this.gbxWeight = new System.Windows.Forms.GroupBox();
            this.cbxVertex = new System.Windows.Forms.CheckBox();
            this.cbxEdge = new System.Windows.Forms.CheckBox();
            this.nudCreaseWeight = new System.Windows.Forms.NumericUpDown();
            this.panelParent = new System.Windows.Forms.Panel();
            this.panelChild = new System.Windows.Forms.Panel();
            this.btnResetWeight = new System.Windows.Forms.Button();
            this.btnClearSelection = new System.Windows.Forms.Button();
            this.btnInverseSelection = new System.Windows.Forms.Button();
            this.btnExtrude = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new System.Drawing.Point(8, 18);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(60, 18);
            this.lblWidth.Text = "Width";
            this.gbxMain.Controls.Add(this.lblWidth);
            // 
            // txtExtrude
            // 
            this.txtExtrude.Location = new System.Drawing.Point(70, 16);
            this.txtExtrude.Name = "txtExtrude";
            this.txtExtrude.Size = new System.Drawing.Size(90, 20);
            this.gbxMain.Controls.Add(this.txtExtrude);
            // 
            // ptxExtrude
            // 
            this.ptxExtrude.Location = new System.Drawing.Point(162, 16);
            this.ptxExtrude.Name = "ptxExtrude";
            this.ptxExtrude.Size = new System.Drawing.Size(20, 20);
            this.gbxMain.Controls.Add(this.ptxExtrude);
            // 
            // lblSeg
            // 
            this.lblSeg.Location = new System.Drawing.Point(8, 44);
            this.lblSeg.Name = "lblSeg";
            this.lblSeg.Size = new System.Drawing.Size(60, 18);
            this.lblSeg.Text = "Segments";
            this.gbxMain.Controls.Add(this.lblSeg);
            // 
            // nudSeg
            // 
            this.nudSeg.Location = new System.Drawing.Point(70, 42);
            this.nudSeg.Name = "nudSeg";
            this.nudSeg.Size = new System.Drawing.Size(60, 20);
            this.nudSeg.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSeg.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSeg.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxMain.Controls.Add(this.nudSeg);
            // 
            // lblOffsetSeg
            // 
            this.lblOffsetSeg.Location = new System.Drawing.Point(8, 70);
            this.lblOffsetSeg.Name = "lblOffsetSeg";
            this.lblOffsetSeg.Size = new System.Drawing.Size(60, 18);
            this.lblOffsetSeg.Text = "Offset";
            this.gbxMain.Controls.Add(this.lblOffsetSeg);
            // 
            // nudOffsetSeg
            // 
            this.nudOffsetSeg.Location = new System.Drawing.Point(70, 68);
            this.nudOffsetSeg.Name = "nudOffsetSeg";
            this.nudOffsetSeg.Size = new System.Drawing.Size(60, 20);
            this.nudOffsetSeg.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.gbxMain.Controls.Add(this.nudOffsetSeg);
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(8, 96);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(60, 18);
            this.lblScale.Text = "Scale";
            this.gbxMain.Controls.Add(this.lblScale);
            // 
            // nudExtrudeScale
            // 
            this.nudExtrudeScale.Location = new System.Drawing.Point(70, 94);
            this.nudExtrudeScale.Name = "nudExtrudeScale";
            this.nudExtrudeScale.Size = new System.Drawing.Size(60, 20);
            this.nudExtrudeScale.DecimalPlaces = 2;
            this.nudExtrudeScale.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudExtrudeScale.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudExtrudeScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxMain.Controls.Add(this.nudExtrudeScale);
            // 
            // pnlProfile
            // 
            this.pnlProfile.Location = new System.Drawing.Point(6, 122);
            this.pnlProfile.Name = "pnlProfile";
            this.pnlProfile.Size = new System.Drawing.Size(180, 22);
            this.gbxMain.Controls.Add(this.pnlProfile);
            // 
            // rdbRounded
            // 
            this.rdbRounded.Location = new System.Drawing.Point(2, 1);
            this.rdbRounded.Name = "rdbRounded";
            this.rdbRounded.Size = new System.Drawing.Size(88, 20);
            this.rdbRounded.Checked = true;
            this.rdbRounded.Text = "Rounded";
            this.pnlProfile.Controls.Add(this.rdbRounded);
            // 
            // rdbFlat
            // 
            this.rdbFlat.Location = new System.Drawing.Point(92, 1);
            this.rdbFlat.Name = "rdbFlat";
            this.rdbFlat.Size = new System.Drawing.Size(88, 20);
            this.rdbFlat.Text = "Flat";
            this.pnlProfile.Controls.Add(this.rdbFlat);
            this.rdbRounded.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            this.rdbFlat.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // pnlCorner
            // 
            this.pnlCorner.Location = new System.Drawing.Point(6, 146);
            this.pnlCorner.Name = "pnlCorner";
            this.pnlCorner.Size = new System.Drawing.Size(180, 22);
            this.gbxMain.Controls.Add(this.pnlCorner);
            // 
            // rdbRefine
            // 
            this.rdbRefine.Location = new System.Drawing.Point(2, 1);
            this.rdbRefine.Name = "rdbRefine";
            this.rdbRefine.Size = new System.Drawing.Size(88, 20);
            this.rdbRefine.Checked = true;
            this.rdbRefine.Text = "Refine corners";
            this.pnlCorner.Controls.Add(this.rdbRefine);
            // 
            // rdbChop
            // 
            this.rdbChop.Location = new System.Drawing.Point(92, 1);
            this.rdbChop.Name = "rdbChop";
            this.rdbChop.Size = new System.Drawing.Size(88, 20);
            this.rdbChop.Text = "Chop corners";
            this.pnlCorner.Controls.Add(this.rdbChop);
            this.rdbRefine.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            this.rdbChop.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // pnlEdges
            // 
            this.pnlEdges.Location = new System.Drawing.Point(6, 170);
            this.pnlEdges.Name = "pnlEdges";
            this.pnlEdges.Size = new System.Drawing.Size(180, 22);
            this.gbxMain.Controls.Add(this.pnlEdges);
            // 
            // rdbHardEdges
            // 
            this.rdbHardEdges.Location = new System.Drawing.Point(2, 1);
            this.rdbHardEdges.Name = "rdbHardEdges";
            this.rdbHardEdges.Size = new System.Drawing.Size(88, 20);
            this.rdbHardEdges.Checked = true;
            this.rdbHardEdges.Text = "Hard edges";
            this.pnlEdges.Controls.Add(this.rdbHardEdges);
            // 
            // rdbSoftEdges
            // 
            this.rdbSoftEdges.Location = new System.Drawing.Point(92, 1);
            this.rdbSoftEdges.Name = "rdbSoftEdges";
            this.rdbSoftEdges.Size = new System.Drawing.Size(88, 20);
            this.rdbSoftEdges.Text = "Soft edges";
            this.pnlEdges.Controls.Add(this.rdbSoftEdges);
            this.rdbHardEdges.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            this.rdbSoftEdges.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // cbxUseSpline
            // 
            this.cbxUseSpline.Location = new System.Drawing.Point(8, 196);
            this.cbxUseSpline.Name = "cbxUseSpline";
            this.cbxUseSpline.Size = new System.Drawing.Size(176, 20);
            this.cbxUseSpline.Text = "Use spline profile";
            this.gbxMain.Controls.Add(this.cbxUseSpline);
            this.cbxUseSpline.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // cbxReverseSpline
            // 
            this.cbxReverseSpline.Location = new System.Drawing.Point(8, 218);
            this.cbxReverseSpline.Name = "cbxReverseSpline";
            this.cbxReverseSpline.Size = new System.Drawing.Size(176, 20);
            this.cbxReverseSpline.Text = "Reverse spline";
            this.gbxMain.Controls.Add(this.cbxReverseSpline);
            this.cbxReverseSpline.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // cbxInverseOffset
            // 
            this.cbxInverseOffset.Location = new System.Drawing.Point(8, 240);
            this.cbxInverseOffset.Name = "cbxInverseOffset";
            this.cbxInverseOffset.Size = new System.Drawing.Size(176, 20);
            this.cbxInverseOffset.Text = "Inverse offset";
            this.gbxMain.Controls.Add(this.cbxInverseOffset);
            this.cbxInverseOffset.CheckedChanged += new System.EventHandler(this.OnStyleChanged);
            // 
            // gbxWeight
            // 
            this.gbxWeight.Location = new System.Drawing.Point(4, 264);
            this.gbxWeight.Name = "gbxWeight";
            this.gbxWeight.Size = new System.Drawing.Size(184, 118);
            this.gbxWeight.Text = "Weights";
            this.gbxMain.Controls.Add(this.gbxWeight);
            // 
            // cbxVertex
            // 
            this.cbxVertex.Location = new System.Drawing.Point(6, 16);
            this.cbxVertex.Name = "cbxVertex";
            this.cbxVertex.Size = new System.Drawing.Size(84, 20);
            this.cbxVertex.Text = "Vertex";
            this.gbxWeight.Controls.Add(this.cbxVertex);
            // 
            // cbxEdge
            // 
            this.cbxEdge.Location = new System.Drawing.Point(94, 16);
            this.cbxEdge.Name = "cbxEdge";
            this.cbxEdge.Size = new System.Drawing.Size(84, 20);
            this.cbxEdge.Text = "Edge";
            this.gbxWeight.Controls.Add(this.cbxEdge);
            this.cbxVertex.CheckedChanged += new System.EventHandler(this.cbxWeightMode_CheckedChanged);
            this.cbxEdge.CheckedChanged += new System.EventHandler(this.cbxWeightMode_CheckedChanged);
            // 
            // nudCreaseWeight
            // 
            this.nudCreaseWeight.Location = new System.Drawing.Point(6, 40);
            this.nudCreaseWeight.Name = "nudCreaseWeight";
            this.nudCreaseWeight.Size = new System.Drawing.Size(60, 20);
            this.nudCreaseWeight.DecimalPlaces = 2;
            this.nudCreaseWeight.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudCreaseWeight.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudCreaseWeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.gbxWeight.Controls.Add(this.nudCreaseWeight);
            // 
            // panelParent
            // 
            this.panelParent.Location = new System.Drawing.Point(70, 40);
            this.panelParent.Name = "panelParent";
            this.panelParent.Size = new System.Drawing.Size(108, 20);
            this.panelParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxWeight.Controls.Add(this.panelParent);
            // 
            // panelChild
            // 
            this.panelChild.Location = new System.Drawing.Point(0, 0);
            this.panelChild.Name = "panelChild";
            this.panelChild.Size = new System.Drawing.Size(20, 18);
            this.panelChild.BackColor = System.Drawing.Color.SteelBlue;
            this.panelParent.Controls.Add(this.panelChild);
            // 
            // btnResetWeight
            // 
            this.btnResetWeight.Location = new System.Drawing.Point(6, 66);
            this.btnResetWeight.Name = "btnResetWeight";
            this.btnResetWeight.Size = new System.Drawing.Size(54, 22);
            this.btnResetWeight.Text = "Reset";
            this.gbxWeight.Controls.Add(this.btnResetWeight);
            this.btnResetWeight.Click += new System.EventHandler(this.btnResetWeight_Click);
            // 
            // btnClearSelection
            // 
            this.btnClearSelection.Location = new System.Drawing.Point(64, 66);
            this.btnClearSelection.Name = "btnClearSelection";
            this.btnClearSelection.Size = new System.Drawing.Size(54, 22);
            this.btnClearSelection.Text = "Clear";
            this.gbxWeight.Controls.Add(this.btnClearSelection);
            this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
            // 
            // btnInverseSelection
            // 
            this.btnInverseSelection.Location = new System.Drawing.Point(122, 66);
            this.btnInverseSelection.Name = "btnInverseSelection";
            this.btnInverseSelection.Size = new System.Drawing.Size(54, 22);
            this.btnInverseSelection.Text = "Inverse";
            this.gbxWeight.Controls.Add(this.btnInverseSelection);
            this.btnInverseSelection.Click += new System.EventHandler(this.btnInverseSelection_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(8, 390);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(84, 24);
            this.btnPreview.Text = "Preview";
            this.gbxMain.Controls.Add(this.btnPreview);
            // 
            // btnExtrude
            // 
            this.btnExtrude.Location = new System.Drawing.Point(100, 390);
            this.btnExtrude.Name = "btnExtrude";
            this.btnExtrude.Size = new System.Drawing.Size(84, 24);
            this.btnExtrude.Text = "Apply";
            this.gbxMain.Controls.Add(this.btnExtrude);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 422);
            this.gbxMain.TabStop = false;
            // 
            // ChamferEdgeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ChamferEdgeCtrl";
            this.Size = new System.Drawing.Size(192, 422);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
