namespace LanlaNor.AnimationDesign
{
	partial class CurveLatheSimpleCtrl
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveLatheSimpleCtrl));
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.cbxOrganic = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbxLockZ = new System.Windows.Forms.CheckBox();
			this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
			this.cbxLockY = new System.Windows.Forms.CheckBox();
			this.cbxEditScaleZ = new System.Windows.Forms.CheckBox();
			this.nudRadiusMove = new System.Windows.Forms.NumericUpDown();
			this.cbxGenerateSpline = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btnResetScaleLookupCurveZ = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this.cmbxScaleCurveZ = new System.Windows.Forms.ComboBox();
			this.txtAxisMove = new System.Windows.Forms.TextBox();
			this.ptxTwists = new System.Windows.Forms.PictureBox();
			this.ptxMovePerTurn = new System.Windows.Forms.PictureBox();
			this.ptxTurns = new System.Windows.Forms.PictureBox();
			this.cbxEditTwist = new System.Windows.Forms.CheckBox();
			this.cbxEditMove = new System.Windows.Forms.CheckBox();
			this.cbxEditRadius = new System.Windows.Forms.CheckBox();
			this.cbxEditScale = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
			this.btnResetTwistScaleLookupCurve = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.cmbxTwistScaleCurve = new System.Windows.Forms.ComboBox();
			this.btnResetMoveScaleLookupCurve = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.cmbxMoveScaleCurve = new System.Windows.Forms.ComboBox();
			this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
			this.btnResetRadiusLookupCurve = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbxRadiusCurve = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudNumTurn = new System.Windows.Forms.NumericUpDown();
			this.btnE = new System.Windows.Forms.CheckBox();
			this.cbxFlipPoly = new System.Windows.Forms.CheckBox();
			this.cbxApply = new System.Windows.Forms.CheckBox();
			this.panelSegsSpinParent = new System.Windows.Forms.Panel();
			this.panelSegsSpinChild = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.rdbY = new System.Windows.Forms.RadioButton();
			this.nudSpinSegs = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudCurveSegs = new System.Windows.Forms.NumericUpDown();
			this.rdbZ = new System.Windows.Forms.RadioButton();
			this.panelSegsCurveParent = new System.Windows.Forms.Panel();
			this.panelSegsCurveChild = new System.Windows.Forms.Panel();
			this.rdbX = new System.Windows.Forms.RadioButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbxMain.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRadiusMove)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxTwists)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxMovePerTurn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxTurns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumTurn)).BeginInit();
			this.panelSegsSpinParent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSpinSegs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCurveSegs)).BeginInit();
			this.panelSegsCurveParent.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.cbxOrganic);
			this.gbxMain.Controls.Add(this.groupBox1);
			this.gbxMain.Controls.Add(this.btnE);
			this.gbxMain.Controls.Add(this.cbxFlipPoly);
			this.gbxMain.Controls.Add(this.cbxApply);
			this.gbxMain.Controls.Add(this.panelSegsSpinParent);
			this.gbxMain.Controls.Add(this.label1);
			this.gbxMain.Controls.Add(this.rdbY);
			this.gbxMain.Controls.Add(this.nudSpinSegs);
			this.gbxMain.Controls.Add(this.label2);
			this.gbxMain.Controls.Add(this.nudCurveSegs);
			this.gbxMain.Controls.Add(this.rdbZ);
			this.gbxMain.Controls.Add(this.panelSegsCurveParent);
			this.gbxMain.Controls.Add(this.rdbX);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 147);
			this.gbxMain.TabIndex = 158;
			this.gbxMain.TabStop = false;
			// 
			// cbxOrganic
			// 
			this.cbxOrganic.Location = new System.Drawing.Point(8, 87);
			this.cbxOrganic.Name = "cbxOrganic";
			this.cbxOrganic.Size = new System.Drawing.Size(63, 17);
			this.cbxOrganic.TabIndex = 213;
			this.cbxOrganic.Text = "Hard E";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbxLockZ);
			this.groupBox1.Controls.Add(this.cbxAutoOrient);
			this.groupBox1.Controls.Add(this.cbxLockY);
			this.groupBox1.Controls.Add(this.cbxEditScaleZ);
			this.groupBox1.Controls.Add(this.nudRadiusMove);
			this.groupBox1.Controls.Add(this.cbxGenerateSpline);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.btnResetScaleLookupCurveZ);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.cmbxScaleCurveZ);
			this.groupBox1.Controls.Add(this.txtAxisMove);
			this.groupBox1.Controls.Add(this.ptxTwists);
			this.groupBox1.Controls.Add(this.ptxMovePerTurn);
			this.groupBox1.Controls.Add(this.ptxTurns);
			this.groupBox1.Controls.Add(this.cbxEditTwist);
			this.groupBox1.Controls.Add(this.cbxEditMove);
			this.groupBox1.Controls.Add(this.cbxEditRadius);
			this.groupBox1.Controls.Add(this.cbxEditScale);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.nudNumTwist);
			this.groupBox1.Controls.Add(this.btnResetTwistScaleLookupCurve);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.cmbxTwistScaleCurve);
			this.groupBox1.Controls.Add(this.btnResetMoveScaleLookupCurve);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.cmbxMoveScaleCurve);
			this.groupBox1.Controls.Add(this.btnResetScaleLookupCurve);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.cmbxScaleCurve);
			this.groupBox1.Controls.Add(this.btnResetRadiusLookupCurve);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.cmbxRadiusCurve);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.nudNumTurn);
			this.groupBox1.Location = new System.Drawing.Point(3, 148);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(186, 94);
			this.groupBox1.TabIndex = 158;
			this.groupBox1.TabStop = false;
			this.groupBox1.Visible = false;
			// 
			// cbxLockZ
			// 
			this.cbxLockZ.Location = new System.Drawing.Point(127, 194);
			this.cbxLockZ.Name = "cbxLockZ";
			this.cbxLockZ.Size = new System.Drawing.Size(55, 16);
			this.cbxLockZ.TabIndex = 215;
			this.cbxLockZ.Text = "Lock";
			this.cbxLockZ.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
			// 
			// cbxAutoOrient
			// 
			this.cbxAutoOrient.Location = new System.Drawing.Point(7, 313);
			this.cbxAutoOrient.Name = "cbxAutoOrient";
			this.cbxAutoOrient.Size = new System.Drawing.Size(77, 17);
			this.cbxAutoOrient.TabIndex = 212;
			this.cbxAutoOrient.Text = "Auto orient";
			this.cbxAutoOrient.CheckedChanged += new System.EventHandler(this.cbxAutoOrient_CheckedChanged);
			// 
			// cbxLockY
			// 
			this.cbxLockY.Location = new System.Drawing.Point(127, 156);
			this.cbxLockY.Name = "cbxLockY";
			this.cbxLockY.Size = new System.Drawing.Size(55, 16);
			this.cbxLockY.TabIndex = 214;
			this.cbxLockY.Text = "Lock";
			this.cbxLockY.CheckedChanged += new System.EventHandler(this.cbxLockY_CheckedChanged);
			// 
			// cbxEditScaleZ
			// 
			this.cbxEditScaleZ.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditScaleZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxEditScaleZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxEditScaleZ.Location = new System.Drawing.Point(163, 210);
			this.cbxEditScaleZ.Name = "cbxEditScaleZ";
			this.cbxEditScaleZ.Size = new System.Drawing.Size(18, 21);
			this.cbxEditScaleZ.TabIndex = 205;
			this.cbxEditScaleZ.Text = "E";
			this.cbxEditScaleZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxEditScaleZ, "Edit curve");
			// 
			// nudRadiusMove
			// 
			this.nudRadiusMove.DecimalPlaces = 4;
			this.nudRadiusMove.Location = new System.Drawing.Point(78, 355);
			this.nudRadiusMove.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.nudRadiusMove.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
			this.nudRadiusMove.Name = "nudRadiusMove";
			this.nudRadiusMove.Size = new System.Drawing.Size(80, 20);
			this.nudRadiusMove.TabIndex = 168;
			this.nudRadiusMove.Visible = false;
			// 
			// cbxGenerateSpline
			// 
			this.cbxGenerateSpline.Location = new System.Drawing.Point(7, 336);
			this.cbxGenerateSpline.Name = "cbxGenerateSpline";
			this.cbxGenerateSpline.Size = new System.Drawing.Size(104, 16);
			this.cbxGenerateSpline.TabIndex = 170;
			this.cbxGenerateSpline.Text = "Generate spline";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(6, 355);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 18);
			this.label5.TabIndex = 169;
			this.label5.Text = "Radius Move";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label5.Visible = false;
			// 
			// btnResetScaleLookupCurveZ
			// 
			this.btnResetScaleLookupCurveZ.Location = new System.Drawing.Point(4, 210);
			this.btnResetScaleLookupCurveZ.Name = "btnResetScaleLookupCurveZ";
			this.btnResetScaleLookupCurveZ.Size = new System.Drawing.Size(40, 20);
			this.btnResetScaleLookupCurveZ.TabIndex = 204;
			this.btnResetScaleLookupCurveZ.Text = "reset";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(4, 194);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(120, 16);
			this.label11.TabIndex = 203;
			this.label11.Text = "Scale modify curve Z";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxScaleCurveZ
			// 
			this.cmbxScaleCurveZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxScaleCurveZ.Location = new System.Drawing.Point(44, 210);
			this.cmbxScaleCurveZ.Name = "cmbxScaleCurveZ";
			this.cmbxScaleCurveZ.Size = new System.Drawing.Size(118, 21);
			this.cmbxScaleCurveZ.TabIndex = 202;
			// 
			// txtAxisMove
			// 
			this.txtAxisMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtAxisMove.Location = new System.Drawing.Point(86, 73);
			this.txtAxisMove.Name = "txtAxisMove";
			this.txtAxisMove.Size = new System.Drawing.Size(79, 20);
			this.txtAxisMove.TabIndex = 201;
			// 
			// ptxTwists
			// 
			this.ptxTwists.Image = ((System.Drawing.Image)(resources.GetObject("ptxTwists.Image")));
			this.ptxTwists.Location = new System.Drawing.Point(165, 94);
			this.ptxTwists.Name = "ptxTwists";
			this.ptxTwists.Size = new System.Drawing.Size(16, 20);
			this.ptxTwists.TabIndex = 200;
			this.ptxTwists.TabStop = false;
			// 
			// ptxMovePerTurn
			// 
			this.ptxMovePerTurn.Image = ((System.Drawing.Image)(resources.GetObject("ptxMovePerTurn.Image")));
			this.ptxMovePerTurn.Location = new System.Drawing.Point(165, 73);
			this.ptxMovePerTurn.Name = "ptxMovePerTurn";
			this.ptxMovePerTurn.Size = new System.Drawing.Size(16, 20);
			this.ptxMovePerTurn.TabIndex = 199;
			this.ptxMovePerTurn.TabStop = false;
			// 
			// ptxTurns
			// 
			this.ptxTurns.Image = ((System.Drawing.Image)(resources.GetObject("ptxTurns.Image")));
			this.ptxTurns.Location = new System.Drawing.Point(165, 52);
			this.ptxTurns.Name = "ptxTurns";
			this.ptxTurns.Size = new System.Drawing.Size(16, 20);
			this.ptxTurns.TabIndex = 198;
			this.ptxTurns.TabStop = false;
			// 
			// cbxEditTwist
			// 
			this.cbxEditTwist.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditTwist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxEditTwist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxEditTwist.Location = new System.Drawing.Point(163, 286);
			this.cbxEditTwist.Name = "cbxEditTwist";
			this.cbxEditTwist.Size = new System.Drawing.Size(18, 21);
			this.cbxEditTwist.TabIndex = 195;
			this.cbxEditTwist.Text = "E";
			this.cbxEditTwist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxEditTwist, "Edit curve");
			// 
			// cbxEditMove
			// 
			this.cbxEditMove.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxEditMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxEditMove.Location = new System.Drawing.Point(163, 248);
			this.cbxEditMove.Name = "cbxEditMove";
			this.cbxEditMove.Size = new System.Drawing.Size(18, 21);
			this.cbxEditMove.TabIndex = 194;
			this.cbxEditMove.Text = "E";
			this.cbxEditMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxEditMove, "Edit curve");
			// 
			// cbxEditRadius
			// 
			this.cbxEditRadius.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditRadius.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxEditRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxEditRadius.Location = new System.Drawing.Point(163, 134);
			this.cbxEditRadius.Name = "cbxEditRadius";
			this.cbxEditRadius.Size = new System.Drawing.Size(18, 21);
			this.cbxEditRadius.TabIndex = 193;
			this.cbxEditRadius.Text = "E";
			this.cbxEditRadius.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxEditRadius, "Edit curve");
			// 
			// cbxEditScale
			// 
			this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxEditScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxEditScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxEditScale.Location = new System.Drawing.Point(163, 172);
			this.cbxEditScale.Name = "cbxEditScale";
			this.cbxEditScale.Size = new System.Drawing.Size(18, 21);
			this.cbxEditScale.TabIndex = 192;
			this.cbxEditScale.Text = "E";
			this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxEditScale, "Edit curve");
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(2, 94);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(84, 18);
			this.label10.TabIndex = 191;
			this.label10.Text = "Number Twists";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudNumTwist
			// 
			this.nudNumTwist.DecimalPlaces = 4;
			this.nudNumTwist.Location = new System.Drawing.Point(86, 94);
			this.nudNumTwist.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudNumTwist.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
			this.nudNumTwist.Name = "nudNumTwist";
			this.nudNumTwist.Size = new System.Drawing.Size(79, 20);
			this.nudNumTwist.TabIndex = 190;
			// 
			// btnResetTwistScaleLookupCurve
			// 
			this.btnResetTwistScaleLookupCurve.Location = new System.Drawing.Point(4, 286);
			this.btnResetTwistScaleLookupCurve.Name = "btnResetTwistScaleLookupCurve";
			this.btnResetTwistScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
			this.btnResetTwistScaleLookupCurve.TabIndex = 189;
			this.btnResetTwistScaleLookupCurve.Text = "reset";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(4, 270);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(129, 16);
			this.label9.TabIndex = 188;
			this.label9.Text = "Twist modify curve";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxTwistScaleCurve
			// 
			this.cmbxTwistScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxTwistScaleCurve.Location = new System.Drawing.Point(44, 286);
			this.cmbxTwistScaleCurve.Name = "cmbxTwistScaleCurve";
			this.cmbxTwistScaleCurve.Size = new System.Drawing.Size(118, 21);
			this.cmbxTwistScaleCurve.TabIndex = 187;
			// 
			// btnResetMoveScaleLookupCurve
			// 
			this.btnResetMoveScaleLookupCurve.Location = new System.Drawing.Point(4, 248);
			this.btnResetMoveScaleLookupCurve.Name = "btnResetMoveScaleLookupCurve";
			this.btnResetMoveScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
			this.btnResetMoveScaleLookupCurve.TabIndex = 178;
			this.btnResetMoveScaleLookupCurve.Text = "reset";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(4, 232);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(127, 16);
			this.label8.TabIndex = 177;
			this.label8.Text = "Move modify curve";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxMoveScaleCurve
			// 
			this.cmbxMoveScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMoveScaleCurve.Location = new System.Drawing.Point(44, 248);
			this.cmbxMoveScaleCurve.Name = "cmbxMoveScaleCurve";
			this.cmbxMoveScaleCurve.Size = new System.Drawing.Size(118, 21);
			this.cmbxMoveScaleCurve.TabIndex = 176;
			// 
			// btnResetScaleLookupCurve
			// 
			this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(4, 172);
			this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
			this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
			this.btnResetScaleLookupCurve.TabIndex = 175;
			this.btnResetScaleLookupCurve.Text = "reset";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(4, 156);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 16);
			this.label7.TabIndex = 174;
			this.label7.Text = "Scale modify curve Y";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxScaleCurve
			// 
			this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxScaleCurve.Location = new System.Drawing.Point(44, 172);
			this.cmbxScaleCurve.Name = "cmbxScaleCurve";
			this.cmbxScaleCurve.Size = new System.Drawing.Size(118, 21);
			this.cmbxScaleCurve.TabIndex = 173;
			// 
			// btnResetRadiusLookupCurve
			// 
			this.btnResetRadiusLookupCurve.Location = new System.Drawing.Point(4, 134);
			this.btnResetRadiusLookupCurve.Name = "btnResetRadiusLookupCurve";
			this.btnResetRadiusLookupCurve.Size = new System.Drawing.Size(40, 20);
			this.btnResetRadiusLookupCurve.TabIndex = 172;
			this.btnResetRadiusLookupCurve.Text = "reset";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(4, 118);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(130, 16);
			this.label6.TabIndex = 171;
			this.label6.Text = "Radius modify curve";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxRadiusCurve
			// 
			this.cmbxRadiusCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxRadiusCurve.Location = new System.Drawing.Point(44, 134);
			this.cmbxRadiusCurve.Name = "cmbxRadiusCurve";
			this.cmbxRadiusCurve.Size = new System.Drawing.Size(118, 21);
			this.cmbxRadiusCurve.TabIndex = 170;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(2, 73);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(82, 18);
			this.label4.TabIndex = 167;
			this.label4.Text = "Move per Turn";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(2, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 18);
			this.label3.TabIndex = 165;
			this.label3.Text = "Number Turns";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudNumTurn
			// 
			this.nudNumTurn.DecimalPlaces = 4;
			this.nudNumTurn.Location = new System.Drawing.Point(94, 52);
			this.nudNumTurn.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudNumTurn.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
			this.nudNumTurn.Name = "nudNumTurn";
			this.nudNumTurn.Size = new System.Drawing.Size(71, 20);
			this.nudNumTurn.TabIndex = 164;
			this.nudNumTurn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// btnE
			// 
			this.btnE.Appearance = System.Windows.Forms.Appearance.Button;
			this.btnE.AutoCheck = false;
			this.btnE.Location = new System.Drawing.Point(102, 114);
			this.btnE.Name = "btnE";
			this.btnE.Size = new System.Drawing.Size(19, 24);
			this.btnE.TabIndex = 180;
			this.btnE.Text = "E";
			this.btnE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.btnE, "Exit for spline editing  E");
			this.btnE.Click += new System.EventHandler(this.btnE_Click);
			// 
			// cbxFlipPoly
			// 
			this.cbxFlipPoly.Location = new System.Drawing.Point(82, 88);
			this.cbxFlipPoly.Name = "cbxFlipPoly";
			this.cbxFlipPoly.Size = new System.Drawing.Size(104, 16);
			this.cbxFlipPoly.TabIndex = 175;
			this.cbxFlipPoly.Text = "Flip polygons";
			// 
			// cbxApply
			// 
			this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxApply.AutoCheck = false;
			this.cbxApply.Location = new System.Drawing.Point(57, 114);
			this.cbxApply.Name = "cbxApply";
			this.cbxApply.Size = new System.Drawing.Size(45, 24);
			this.cbxApply.TabIndex = 156;
			this.cbxApply.Text = "Apply";
			this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbxApply, "Enter");
			this.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
			// 
			// panelSegsSpinParent
			// 
			this.panelSegsSpinParent.BackColor = System.Drawing.Color.Gray;
			this.panelSegsSpinParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSegsSpinParent.Controls.Add(this.panelSegsSpinChild);
			this.panelSegsSpinParent.Location = new System.Drawing.Point(146, 37);
			this.panelSegsSpinParent.Name = "panelSegsSpinParent";
			this.panelSegsSpinParent.Size = new System.Drawing.Size(39, 20);
			this.panelSegsSpinParent.TabIndex = 196;
			// 
			// panelSegsSpinChild
			// 
			this.panelSegsSpinChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelSegsSpinChild.Location = new System.Drawing.Point(0, 0);
			this.panelSegsSpinChild.Name = "panelSegsSpinChild";
			this.panelSegsSpinChild.Size = new System.Drawing.Size(24, 20);
			this.panelSegsSpinChild.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 37);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(82, 18);
			this.label1.TabIndex = 160;
			this.label1.Text = "Spin Segments";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rdbY
			// 
			this.rdbY.Checked = true;
			this.rdbY.Location = new System.Drawing.Point(77, 13);
			this.rdbY.Name = "rdbY";
			this.rdbY.Size = new System.Drawing.Size(32, 16);
			this.rdbY.TabIndex = 150;
			this.rdbY.TabStop = true;
			this.rdbY.Text = "Y";
			// 
			// nudSpinSegs
			// 
			this.nudSpinSegs.Location = new System.Drawing.Point(97, 37);
			this.nudSpinSegs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudSpinSegs.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudSpinSegs.Name = "nudSpinSegs";
			this.nudSpinSegs.Size = new System.Drawing.Size(49, 20);
			this.nudSpinSegs.TabIndex = 159;
			this.nudSpinSegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 18);
			this.label2.TabIndex = 162;
			this.label2.Text = "Curve Segments";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudCurveSegs
			// 
			this.nudCurveSegs.Location = new System.Drawing.Point(97, 59);
			this.nudCurveSegs.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudCurveSegs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudCurveSegs.Name = "nudCurveSegs";
			this.nudCurveSegs.Size = new System.Drawing.Size(49, 20);
			this.nudCurveSegs.TabIndex = 161;
			this.nudCurveSegs.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
			// 
			// rdbZ
			// 
			this.rdbZ.Location = new System.Drawing.Point(125, 13);
			this.rdbZ.Name = "rdbZ";
			this.rdbZ.Size = new System.Drawing.Size(32, 16);
			this.rdbZ.TabIndex = 149;
			this.rdbZ.Text = "Z";
			// 
			// panelSegsCurveParent
			// 
			this.panelSegsCurveParent.BackColor = System.Drawing.Color.Gray;
			this.panelSegsCurveParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSegsCurveParent.Controls.Add(this.panelSegsCurveChild);
			this.panelSegsCurveParent.Location = new System.Drawing.Point(146, 59);
			this.panelSegsCurveParent.Name = "panelSegsCurveParent";
			this.panelSegsCurveParent.Size = new System.Drawing.Size(39, 20);
			this.panelSegsCurveParent.TabIndex = 197;
			// 
			// panelSegsCurveChild
			// 
			this.panelSegsCurveChild.BackColor = System.Drawing.Color.PowderBlue;
			this.panelSegsCurveChild.Location = new System.Drawing.Point(0, 0);
			this.panelSegsCurveChild.Name = "panelSegsCurveChild";
			this.panelSegsCurveChild.Size = new System.Drawing.Size(24, 20);
			this.panelSegsCurveChild.TabIndex = 6;
			// 
			// rdbX
			// 
			this.rdbX.Location = new System.Drawing.Point(29, 13);
			this.rdbX.Name = "rdbX";
			this.rdbX.Size = new System.Drawing.Size(32, 16);
			this.rdbX.TabIndex = 151;
			this.rdbX.Text = "X";
			// 
			// CurveLatheSimpleCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "CurveLatheSimpleCtrl";
			this.Size = new System.Drawing.Size(192, 147);
			this.gbxMain.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRadiusMove)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxTwists)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxMovePerTurn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ptxTurns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumTurn)).EndInit();
			this.panelSegsSpinParent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudSpinSegs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCurveSegs)).EndInit();
			this.panelSegsCurveParent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.CheckBox cbxApply;
		public System.Windows.Forms.RadioButton rdbX;
		public System.Windows.Forms.RadioButton rdbZ;
		public System.Windows.Forms.RadioButton rdbY;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.NumericUpDown nudCurveSegs;
		public System.Windows.Forms.NumericUpDown nudSpinSegs;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.NumericUpDown nudNumTurn;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.NumericUpDown nudRadiusMove;
		private System.Windows.Forms.CheckBox cbxGenerateSpline;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.ComboBox cmbxRadiusCurve;
		public System.Windows.Forms.Button btnResetRadiusLookupCurve;
		public System.Windows.Forms.Button btnResetScaleLookupCurve;
		private System.Windows.Forms.Label label7;
		public System.Windows.Forms.ComboBox cmbxScaleCurve;
		public System.Windows.Forms.CheckBox cbxFlipPoly;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.ComboBox cmbxMoveScaleCurve;
		public System.Windows.Forms.Button btnResetMoveScaleLookupCurve;
		public System.Windows.Forms.Button btnResetTwistScaleLookupCurve;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.ComboBox cmbxTwistScaleCurve;
		private System.Windows.Forms.Label label10;
		public System.Windows.Forms.NumericUpDown nudNumTwist;
		public System.Windows.Forms.CheckBox cbxEditScale;
		private System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.CheckBox cbxEditRadius;
		public System.Windows.Forms.CheckBox cbxEditMove;
		public System.Windows.Forms.CheckBox cbxEditTwist;
		private System.Windows.Forms.PictureBox ptxTwists;
		private System.Windows.Forms.PictureBox ptxMovePerTurn;
		private System.Windows.Forms.PictureBox ptxTurns;
		private System.Windows.Forms.Panel panelSegsCurveParent;
		private System.Windows.Forms.Panel panelSegsCurveChild;
		private System.Windows.Forms.Panel panelSegsSpinParent;
		private System.Windows.Forms.Panel panelSegsSpinChild;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtAxisMove;
		public System.Windows.Forms.CheckBox btnE;
		public System.Windows.Forms.CheckBox cbxAutoOrient;
		public System.Windows.Forms.CheckBox cbxEditScaleZ;
		public System.Windows.Forms.Button btnResetScaleLookupCurveZ;
		private System.Windows.Forms.Label label11;
		public System.Windows.Forms.ComboBox cmbxScaleCurveZ;
		public System.Windows.Forms.CheckBox cbxLockY;
		public System.Windows.Forms.CheckBox cbxLockZ;
		public System.Windows.Forms.CheckBox cbxOrganic;
	}
}
