/*
 * A panel of curve pickers, "E" toggle buttons, a twist count, an Apply button and X/Y/Z
 * axis-constraint radio buttons. It is built for a main form and a parent VertexModControl, and it
 * starts hidden. The axis radio buttons can be switched off by clicking the checked one again:
 * mouse down records the button and its checked state, and mouse up clears it. Any change in their
 * checked state calls onConstraintAxisChanged.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class VertexInsertCtrl : System.Windows.Forms.UserControl
	{
		public delegate void OnConstraintAxisChanged();
		/// <summary>
		/// Public field that subscribers assign directly. It is called on every CheckedChanged of
		/// rdbX, rdbY or rdbZ, and is skipped while it is null.
		/// </summary>
		public OnConstraintAxisChanged onConstraintAxisChanged;
		
		private AnimationDesignForm mainForm;
		private System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.CheckBox cbxSnapToEdgeMidPoint;
		private System.Windows.Forms.GroupBox groupBox1;
		
		
        /// <summary>
        /// Casts on every access, so it throws InvalidCastException if the main form's
        /// graphicWindow is some other type.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }
        VertexModControl parent;
		public System.Windows.Forms.Button btnResetMoveScaleLookupCurve;
		private System.Windows.Forms.Label label8;
        public System.Windows.Forms.ComboBox cmbxMoveScaleCurve;
		public System.Windows.Forms.Button btnResetTwistScaleLookupCurve;
		private System.Windows.Forms.Label label5;
        public System.Windows.Forms.ComboBox cmbxTwistScaleCurve;
		private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbxPathCurve;
		public System.Windows.Forms.Button btnResetScaleLookupCurve;
		private System.Windows.Forms.Label label7;
        public System.Windows.Forms.ComboBox cmbxScaleCurve;
		public System.Windows.Forms.Button btnResetRadiusLookupCurve;
		private System.Windows.Forms.Label label6;
        public System.Windows.Forms.ComboBox cmbxRadiusCurve;
		private System.Windows.Forms.Label label3;
        public System.Windows.Forms.NumericUpDown nudNumTwist;
        public System.Windows.Forms.CheckBox cbxApply;
		private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cmbxAxisCurve;
		public System.Windows.Forms.CheckBox cbxEditTwist;
		public System.Windows.Forms.CheckBox cbxEditMove;
		public System.Windows.Forms.CheckBox cbxEditRadius;
		public System.Windows.Forms.CheckBox cbxEditScale;
		public System.Windows.Forms.CheckBox cbxEditPath;
		public System.Windows.Forms.CheckBox cbxEditAxis;
        public System.Windows.Forms.RadioButton rdbZ;
        public System.Windows.Forms.RadioButton rdbY;
        public System.Windows.Forms.RadioButton rdbX;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Button under the last mouse press and whether it was checked before that press. MouseUp
        /// reads these fields and then clears the button.
        /// </summary>
        private RadioButton mouseDownToolRDBButton;
        private bool mouseDownToolRDBButtonChecked;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public VertexInsertCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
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
		private void InitializeComponent()
		{
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxEditPath = new System.Windows.Forms.CheckBox();
            this.cbxEditAxis = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbxAxisCurve = new System.Windows.Forms.ComboBox();
            this.cbxApply = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxEditTwist = new System.Windows.Forms.CheckBox();
            this.cbxEditMove = new System.Windows.Forms.CheckBox();
            this.cbxEditRadius = new System.Windows.Forms.CheckBox();
            this.cbxEditScale = new System.Windows.Forms.CheckBox();
            this.btnResetMoveScaleLookupCurve = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbxMoveScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetTwistScaleLookupCurve = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbxTwistScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetScaleLookupCurve = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbxScaleCurve = new System.Windows.Forms.ComboBox();
            this.btnResetRadiusLookupCurve = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbxRadiusCurve = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
            this.cbxSnapToEdgeMidPoint = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbxPathCurve = new System.Windows.Forms.ComboBox();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbZ);
            this.gbxMain.Controls.Add(this.rdbY);
            this.gbxMain.Controls.Add(this.rdbX);
            this.gbxMain.Controls.Add(this.label9);
            this.gbxMain.Controls.Add(this.cbxEditPath);
            this.gbxMain.Controls.Add(this.cbxEditAxis);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.cmbxAxisCurve);
            this.gbxMain.Controls.Add(this.cbxApply);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxSnapToEdgeMidPoint);
            this.gbxMain.Controls.Add(this.label4);
            this.gbxMain.Controls.Add(this.cmbxPathCurve);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 284);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cbxEditPath
            // 
            this.cbxEditPath.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditPath.Location = new System.Drawing.Point(169, 34);
            this.cbxEditPath.Name = "cbxEditPath";
            this.cbxEditPath.Size = new System.Drawing.Size(18, 20);
            this.cbxEditPath.TabIndex = 203;
            this.cbxEditPath.Text = "E";
            this.cbxEditPath.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxEditAxis
            // 
            this.cbxEditAxis.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditAxis.Location = new System.Drawing.Point(169, 12);
            this.cbxEditAxis.Name = "cbxEditAxis";
            this.cbxEditAxis.Size = new System.Drawing.Size(18, 20);
            this.cbxEditAxis.TabIndex = 202;
            this.cbxEditAxis.Text = "E";
            this.cbxEditAxis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 185;
            this.label1.Text = "Axis line";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxAxisCurve
            // 
            this.cmbxAxisCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxAxisCurve.Location = new System.Drawing.Point(72, 12);
            this.cmbxAxisCurve.Name = "cmbxAxisCurve";
            this.cmbxAxisCurve.Size = new System.Drawing.Size(96, 21);
            this.cmbxAxisCurve.TabIndex = 184;
            // 
            // cbxApply
            // 
            this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply.AutoCheck = false;
            this.cbxApply.Location = new System.Drawing.Point(116, 253);
            this.cbxApply.Name = "cbxApply";
            this.cbxApply.Size = new System.Drawing.Size(64, 24);
            this.cbxApply.TabIndex = 174;
            this.cbxApply.Text = "Apply";
            this.cbxApply.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxEditTwist);
            this.groupBox1.Controls.Add(this.cbxEditMove);
            this.groupBox1.Controls.Add(this.cbxEditRadius);
            this.groupBox1.Controls.Add(this.cbxEditScale);
            this.groupBox1.Controls.Add(this.btnResetMoveScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.cmbxMoveScaleCurve);
            this.groupBox1.Controls.Add(this.btnResetTwistScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cmbxTwistScaleCurve);
            this.groupBox1.Controls.Add(this.btnResetScaleLookupCurve);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.cmbxScaleCurve);
            this.groupBox1.Controls.Add(this.btnResetRadiusLookupCurve);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cmbxRadiusCurve);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.nudNumTwist);
            this.groupBox1.Location = new System.Drawing.Point(3, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(186, 192);
            this.groupBox1.TabIndex = 173;
            this.groupBox1.TabStop = false;
            // 
            // cbxEditTwist
            // 
            this.cbxEditTwist.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditTwist.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditTwist.Location = new System.Drawing.Point(164, 168);
            this.cbxEditTwist.Name = "cbxEditTwist";
            this.cbxEditTwist.Size = new System.Drawing.Size(18, 20);
            this.cbxEditTwist.TabIndex = 203;
            this.cbxEditTwist.Text = "E";
            this.cbxEditTwist.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxEditMove
            // 
            this.cbxEditMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditMove.Location = new System.Drawing.Point(164, 128);
            this.cbxEditMove.Name = "cbxEditMove";
            this.cbxEditMove.Size = new System.Drawing.Size(18, 20);
            this.cbxEditMove.TabIndex = 202;
            this.cbxEditMove.Text = "E";
            this.cbxEditMove.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxEditRadius
            // 
            this.cbxEditRadius.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditRadius.Location = new System.Drawing.Point(164, 48);
            this.cbxEditRadius.Name = "cbxEditRadius";
            this.cbxEditRadius.Size = new System.Drawing.Size(18, 20);
            this.cbxEditRadius.TabIndex = 201;
            this.cbxEditRadius.Text = "E";
            this.cbxEditRadius.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxEditScale
            // 
            this.cbxEditScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEditScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEditScale.Location = new System.Drawing.Point(164, 88);
            this.cbxEditScale.Name = "cbxEditScale";
            this.cbxEditScale.Size = new System.Drawing.Size(18, 20);
            this.cbxEditScale.TabIndex = 200;
            this.cbxEditScale.Text = "E";
            this.cbxEditScale.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnResetMoveScaleLookupCurve
            // 
            this.btnResetMoveScaleLookupCurve.Location = new System.Drawing.Point(4, 128);
            this.btnResetMoveScaleLookupCurve.Name = "btnResetMoveScaleLookupCurve";
            this.btnResetMoveScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetMoveScaleLookupCurve.TabIndex = 189;
            this.btnResetMoveScaleLookupCurve.Text = "reset";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 112);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(144, 16);
            this.label8.TabIndex = 188;
            this.label8.Text = "Move modify curve";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxMoveScaleCurve
            // 
            this.cmbxMoveScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMoveScaleCurve.Location = new System.Drawing.Point(44, 128);
            this.cmbxMoveScaleCurve.Name = "cmbxMoveScaleCurve";
            this.cmbxMoveScaleCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxMoveScaleCurve.TabIndex = 187;
            // 
            // btnResetTwistScaleLookupCurve
            // 
            this.btnResetTwistScaleLookupCurve.Location = new System.Drawing.Point(4, 168);
            this.btnResetTwistScaleLookupCurve.Name = "btnResetTwistScaleLookupCurve";
            this.btnResetTwistScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetTwistScaleLookupCurve.TabIndex = 186;
            this.btnResetTwistScaleLookupCurve.Text = "reset";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 16);
            this.label5.TabIndex = 185;
            this.label5.Text = "Twist modify curve";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxTwistScaleCurve
            // 
            this.cmbxTwistScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTwistScaleCurve.Location = new System.Drawing.Point(44, 168);
            this.cmbxTwistScaleCurve.Name = "cmbxTwistScaleCurve";
            this.cmbxTwistScaleCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxTwistScaleCurve.TabIndex = 184;
            // 
            // btnResetScaleLookupCurve
            // 
            this.btnResetScaleLookupCurve.Location = new System.Drawing.Point(4, 88);
            this.btnResetScaleLookupCurve.Name = "btnResetScaleLookupCurve";
            this.btnResetScaleLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetScaleLookupCurve.TabIndex = 181;
            this.btnResetScaleLookupCurve.Text = "reset";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(143, 16);
            this.label7.TabIndex = 180;
            this.label7.Text = "Scale modify curve";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxScaleCurve
            // 
            this.cmbxScaleCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxScaleCurve.Location = new System.Drawing.Point(44, 88);
            this.cmbxScaleCurve.Name = "cmbxScaleCurve";
            this.cmbxScaleCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxScaleCurve.TabIndex = 179;
            // 
            // btnResetRadiusLookupCurve
            // 
            this.btnResetRadiusLookupCurve.Location = new System.Drawing.Point(4, 48);
            this.btnResetRadiusLookupCurve.Name = "btnResetRadiusLookupCurve";
            this.btnResetRadiusLookupCurve.Size = new System.Drawing.Size(40, 20);
            this.btnResetRadiusLookupCurve.TabIndex = 178;
            this.btnResetRadiusLookupCurve.Text = "reset";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(143, 16);
            this.label6.TabIndex = 177;
            this.label6.Text = "Radius modify curve";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxRadiusCurve
            // 
            this.cmbxRadiusCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxRadiusCurve.Location = new System.Drawing.Point(44, 48);
            this.cmbxRadiusCurve.Name = "cmbxRadiusCurve";
            this.cmbxRadiusCurve.Size = new System.Drawing.Size(118, 21);
            this.cmbxRadiusCurve.TabIndex = 176;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(1, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 18);
            this.label3.TabIndex = 165;
            this.label3.Text = "Number Twists";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // nudNumTwist
            // 
            this.nudNumTwist.DecimalPlaces = 4;
            this.nudNumTwist.Location = new System.Drawing.Point(96, 10);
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
            this.nudNumTwist.Size = new System.Drawing.Size(80, 20);
            this.nudNumTwist.TabIndex = 164;
            // 
            // cbxSnapToEdgeMidPoint
            // 
            this.cbxSnapToEdgeMidPoint.Location = new System.Drawing.Point(173, 242);
            this.cbxSnapToEdgeMidPoint.Name = "cbxSnapToEdgeMidPoint";
            this.cbxSnapToEdgeMidPoint.Size = new System.Drawing.Size(144, 24);
            this.cbxSnapToEdgeMidPoint.TabIndex = 15;
            this.cbxSnapToEdgeMidPoint.Text = "Snap to edge mid point";
            this.cbxSnapToEdgeMidPoint.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 38);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 16);
            this.label4.TabIndex = 183;
            this.label4.Text = "Path curve";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxPathCurve
            // 
            this.cmbxPathCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPathCurve.Location = new System.Drawing.Point(72, 34);
            this.cmbxPathCurve.Name = "cmbxPathCurve";
            this.cmbxPathCurve.Size = new System.Drawing.Size(96, 21);
            this.cmbxPathCurve.TabIndex = 182;
            // 
            // rdbZ
            // 
            this.rdbZ.Location = new System.Drawing.Point(75, 266);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(28, 14);
            this.rdbZ.TabIndex = 207;
            this.rdbZ.Text = "Z";
            this.rdbZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            this.rdbZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbZ.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.Location = new System.Drawing.Point(41, 266);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(28, 14);
            this.rdbY.TabIndex = 206;
            this.rdbY.Text = "Y";
            this.rdbY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            this.rdbY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbY.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            // 
            // rdbX
            // 
            this.rdbX.Location = new System.Drawing.Point(7, 266);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(28, 14);
            this.rdbX.TabIndex = 205;
            this.rdbX.Text = "X";
            this.rdbX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseUp);
            this.rdbX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdbAxis_MouseDown);
            this.rdbX.CheckedChanged += new System.EventHandler(this.rdbY_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(12, 251);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 14);
            this.label9.TabIndex = 204;
            this.label9.Text = "Axis Constraint";
            // 
            // VertexInsertCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexInsertCtrl";
            this.Size = new System.Drawing.Size(192, 284);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private void rdbAxis_MouseUp(object sender, MouseEventArgs e)
        {
            // Example: X is checked and is clicked again. MouseDown stores (X, true), so MouseUp
            // sets X unchecked and no axis is left selected. That uncheck raises CheckedChanged
            // and so the delegate.
            if (mouseDownToolRDBButton != null && mouseDownToolRDBButtonChecked)
            {
                mouseDownToolRDBButton.Checked = false;
            }

            // Clearing it means a later MouseUp with no matching MouseDown does nothing.
            mouseDownToolRDBButton = null;
        }

        private void rdbAxis_MouseDown(object sender, MouseEventArgs e)
        {
            // Only rdbX, rdbY and rdbZ are wired here, so sender is always a RadioButton.
            mouseDownToolRDBButton = (System.Windows.Forms.RadioButton)sender;
            mouseDownToolRDBButtonChecked = mouseDownToolRDBButton.Checked;
        }

        /// <summary>
        /// Shared by all three axis buttons. Moving the choice from X to Y unchecks X and checks Y,
        /// so subscribers are called twice.
        /// </summary>
        private void rdbY_CheckedChanged(object sender, EventArgs e)
        {
            if (onConstraintAxisChanged != null)
            {
                onConstraintAxisChanged();
            }
        }
	}
}
