namespace LanlaNor.AnimationDesign
{
    partial class BorderBridgeCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.Label lblSegs;
        private System.Windows.Forms.NumericUpDown nudSegs;
        private System.Windows.Forms.Panel panelSegsParent;
        private System.Windows.Forms.RadioButton rdbStraight;
        private System.Windows.Forms.RadioButton rdbCurved;
        private System.Windows.Forms.Label lblTwistA;
        private System.Windows.Forms.NumericUpDown nudTwistA;
        private System.Windows.Forms.Label lblTwistB;
        private System.Windows.Forms.NumericUpDown nudTwistB;
        private System.Windows.Forms.CheckBox cbxReverseOrder;
        private System.Windows.Forms.CheckBox cbxUseVertexHint;
        private System.Windows.Forms.CheckBox cbxSplineTangentSpace;
        private System.Windows.Forms.CheckBox cbxScaleAtCorners;
        private System.Windows.Forms.CheckBox cbxConnectOrderUp;
        private System.Windows.Forms.CheckBox cbxConnectOrderDown;
        public System.Windows.Forms.CheckBox cbxEditPath;
        public System.Windows.Forms.ComboBox cmbxPathCurve;
        public System.Windows.Forms.Button btnResetPathCurve;
        public System.Windows.Forms.CheckBox cbxEditScale;
        public System.Windows.Forms.ComboBox cmbxScaleCurve;
        public System.Windows.Forms.Button btnResetScaleLookupCurve;
        public System.Windows.Forms.CheckBox cbxE;
        public System.Windows.Forms.CheckBox cbxCancel;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblSegs = new System.Windows.Forms.Label();
            this.nudSegs = new System.Windows.Forms.NumericUpDown();
            this.panelSegsParent = new System.Windows.Forms.Panel();
            this.rdbStraight = new System.Windows.Forms.RadioButton();
            this.rdbCurved = new System.Windows.Forms.RadioButton();
            this.lblTwistA = new System.Windows.Forms.Label();
            this.nudTwistA = new System.Windows.Forms.NumericUpDown();
            this.lblTwistB = new System.Windows.Forms.Label();
            this.nudTwistB = new System.Windows.Forms.NumericUpDown();
            this.cbxReverseOrder = new System.Windows.Forms.CheckBox();
            this.cbxUseVertexHint = new System.Windows.Forms.CheckBox();
            this.cbxSplineTangentSpace = new System.Windows.Forms.CheckBox();
            this.cbxScaleAtCorners = new System.Windows.Forms.CheckBox();
            this.cbxConnectOrderUp = new System.Windows.Forms.CheckBox();
            this.cbxConnectOrderDown = new System.Windows.Forms.CheckBox();
            this.cbxEditPath = new System.Windows.Forms.CheckBox();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.btnResetPathCurve = new System.Windows.Forms.Button();
            this.cbxEditScale = new System.Windows.Forms.CheckBox();
            this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
            this.cbxE = new System.Windows.Forms.CheckBox();
            this.cbxCancel = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSegs
            // 
            this.lblSegs.Location = new System.Drawing.Point(8, 16);
            this.lblSegs.Name = "lblSegs";
            this.lblSegs.Size = new System.Drawing.Size(56, 18);
            this.lblSegs.Text = "Segments";
            // 
            // nudSegs
            // 
            this.nudSegs.Location = new System.Drawing.Point(68, 16);
            this.nudSegs.Name = "nudSegs";
            this.nudSegs.Size = new System.Drawing.Size(56, 20);
            this.nudSegs.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSegs.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudSegs.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // panelSegsParent
            // 
            this.panelSegsParent.Location = new System.Drawing.Point(128, 16);
            this.panelSegsParent.Name = "panelSegsParent";
            this.panelSegsParent.Size = new System.Drawing.Size(56, 20);
            this.panelSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // rdbStraight
            // 
            this.rdbStraight.Location = new System.Drawing.Point(8, 40);
            this.rdbStraight.Name = "rdbStraight";
            this.rdbStraight.Size = new System.Drawing.Size(86, 20);
            this.rdbStraight.Text = "Straight";
            this.rdbStraight.Checked = true;
            // 
            // rdbCurved
            // 
            this.rdbCurved.Location = new System.Drawing.Point(98, 40);
            this.rdbCurved.Name = "rdbCurved";
            this.rdbCurved.Size = new System.Drawing.Size(86, 20);
            this.rdbCurved.Text = "Curved";
            // 
            // lblTwistA
            // 
            this.lblTwistA.Location = new System.Drawing.Point(8, 64);
            this.lblTwistA.Name = "lblTwistA";
            this.lblTwistA.Size = new System.Drawing.Size(86, 18);
            this.lblTwistA.Text = "Twist A";
            // 
            // nudTwistA
            // 
            this.nudTwistA.Location = new System.Drawing.Point(98, 64);
            this.nudTwistA.Name = "nudTwistA";
            this.nudTwistA.Size = new System.Drawing.Size(86, 20);
            this.nudTwistA.Minimum = new decimal(new int[] { 3600, 0, 0, -2147483648 });
            this.nudTwistA.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudTwistA.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudTwistA.DecimalPlaces = 1;
            // 
            // lblTwistB
            // 
            this.lblTwistB.Location = new System.Drawing.Point(8, 88);
            this.lblTwistB.Name = "lblTwistB";
            this.lblTwistB.Size = new System.Drawing.Size(86, 18);
            this.lblTwistB.Text = "Twist B";
            // 
            // nudTwistB
            // 
            this.nudTwistB.Location = new System.Drawing.Point(98, 88);
            this.nudTwistB.Name = "nudTwistB";
            this.nudTwistB.Size = new System.Drawing.Size(86, 20);
            this.nudTwistB.Minimum = new decimal(new int[] { 3600, 0, 0, -2147483648 });
            this.nudTwistB.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudTwistB.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudTwistB.DecimalPlaces = 1;
            // 
            // cbxReverseOrder
            // 
            this.cbxReverseOrder.Location = new System.Drawing.Point(8, 112);
            this.cbxReverseOrder.Name = "cbxReverseOrder";
            this.cbxReverseOrder.Size = new System.Drawing.Size(176, 20);
            this.cbxReverseOrder.Text = "Reverse order";
            // 
            // cbxUseVertexHint
            // 
            this.cbxUseVertexHint.Location = new System.Drawing.Point(8, 136);
            this.cbxUseVertexHint.Name = "cbxUseVertexHint";
            this.cbxUseVertexHint.Size = new System.Drawing.Size(176, 20);
            this.cbxUseVertexHint.Text = "Use vertex hint";
            this.cbxUseVertexHint.Checked = true;
            // 
            // cbxSplineTangentSpace
            // 
            this.cbxSplineTangentSpace.Location = new System.Drawing.Point(8, 160);
            this.cbxSplineTangentSpace.Name = "cbxSplineTangentSpace";
            this.cbxSplineTangentSpace.Size = new System.Drawing.Size(176, 20);
            this.cbxSplineTangentSpace.Text = "Spline tangent space";
            // 
            // cbxScaleAtCorners
            // 
            this.cbxScaleAtCorners.Location = new System.Drawing.Point(8, 184);
            this.cbxScaleAtCorners.Name = "cbxScaleAtCorners";
            this.cbxScaleAtCorners.Size = new System.Drawing.Size(176, 20);
            this.cbxScaleAtCorners.Text = "Scale at corners";
            // 
            // cbxConnectOrderUp
            // 
            this.cbxConnectOrderUp.Location = new System.Drawing.Point(8, 208);
            this.cbxConnectOrderUp.Name = "cbxConnectOrderUp";
            this.cbxConnectOrderUp.Size = new System.Drawing.Size(86, 24);
            this.cbxConnectOrderUp.Text = "Order Up";
            this.cbxConnectOrderUp.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxConnectOrderUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxConnectOrderDown
            // 
            this.cbxConnectOrderDown.Location = new System.Drawing.Point(98, 208);
            this.cbxConnectOrderDown.Name = "cbxConnectOrderDown";
            this.cbxConnectOrderDown.Size = new System.Drawing.Size(86, 24);
            this.cbxConnectOrderDown.Text = "Order Down";
            this.cbxConnectOrderDown.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxConnectOrderDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxEditPath
            // 
            this.cbxEditPath.Location = new System.Drawing.Point(8, 236);
            this.cbxEditPath.Name = "cbxEditPath";
            this.cbxEditPath.Size = new System.Drawing.Size(86, 24);
            this.cbxEditPath.Text = "Edit Path";
            this.cbxEditPath.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.Location = new System.Drawing.Point(98, 236);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(86, 21);
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Items.AddRange(new object[] { "Linear", "Ease in", "Ease out", "Ease in-out" });
            // 
            // btnResetPathCurve
            // 
            this.btnResetPathCurve.Location = new System.Drawing.Point(8, 264);
            this.btnResetPathCurve.Name = "btnResetPathCurve";
            this.btnResetPathCurve.Size = new System.Drawing.Size(176, 24);
            this.btnResetPathCurve.Text = "Reset Path";
            // 
            // cbxEditScale
            // 
            this.cbxEditScale.Location = new System.Drawing.Point(8, 292);
            this.cbxEditScale.Name = "cbxEditScale";
            this.cbxEditScale.Size = new System.Drawing.Size(86, 24);
            this.cbxEditScale.Text = "Edit Scale";
            this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbxScaleCurve
            // 
            this.cmbxScaleCurve.Location = new System.Drawing.Point(98, 292);
            this.cmbxScaleCurve.Name = "cmbxScaleCurve";
            this.cmbxScaleCurve.Size = new System.Drawing.Size(86, 21);
            this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurve.Items.AddRange(new object[] { "Constant", "Ease in", "Ease out", "Ease in-out" });
            // 
            // btnResetScaleLookupCurve
            // 
            this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(8, 320);
            this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
            this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(176, 24);
            this.btnResetScaleLookupCurve.Text = "Reset Scale";
            // 
            // cbxE
            // 
            this.cbxE.Location = new System.Drawing.Point(8, 348);
            this.cbxE.Name = "cbxE";
            this.cbxE.Size = new System.Drawing.Size(86, 26);
            this.cbxE.Text = "Apply";
            this.cbxE.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxCancel
            // 
            this.cbxCancel.Location = new System.Drawing.Point(98, 348);
            this.cbxCancel.Name = "cbxCancel";
            this.cbxCancel.Size = new System.Drawing.Size(86, 26);
            this.cbxCancel.Text = "Cancel";
            this.cbxCancel.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblSegs);
            this.gbxMain.Controls.Add(this.nudSegs);
            this.gbxMain.Controls.Add(this.panelSegsParent);
            this.gbxMain.Controls.Add(this.rdbStraight);
            this.gbxMain.Controls.Add(this.rdbCurved);
            this.gbxMain.Controls.Add(this.lblTwistA);
            this.gbxMain.Controls.Add(this.nudTwistA);
            this.gbxMain.Controls.Add(this.lblTwistB);
            this.gbxMain.Controls.Add(this.nudTwistB);
            this.gbxMain.Controls.Add(this.cbxReverseOrder);
            this.gbxMain.Controls.Add(this.cbxUseVertexHint);
            this.gbxMain.Controls.Add(this.cbxSplineTangentSpace);
            this.gbxMain.Controls.Add(this.cbxScaleAtCorners);
            this.gbxMain.Controls.Add(this.cbxConnectOrderUp);
            this.gbxMain.Controls.Add(this.cbxConnectOrderDown);
            this.gbxMain.Controls.Add(this.cbxEditPath);
            this.gbxMain.Controls.Add(this.cmbxPathCurve);
            this.gbxMain.Controls.Add(this.btnResetPathCurve);
            this.gbxMain.Controls.Add(this.cbxEditScale);
            this.gbxMain.Controls.Add(this.cmbxScaleCurve);
            this.gbxMain.Controls.Add(this.btnResetScaleLookupCurve);
            this.gbxMain.Controls.Add(this.cbxE);
            this.gbxMain.Controls.Add(this.cbxCancel);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 384);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BorderBridgeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BorderBridgeCtrl";
            this.Size = new System.Drawing.Size(192, 384);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
