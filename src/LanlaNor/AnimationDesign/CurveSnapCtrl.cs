/*
 * Builds a panel for snapping onto a curve. It offers two orientation modes: align to the spline
 * tangent with X, Y and Z twist amounts, or no change. It offers two snap-point sources: selected
 * spline points, or input points with a count, even or random spacing, and an offset. Callers read
 * the choices through read-only properties that convert the NumericUpDown decimals to int or
 * float. The constructor builds the layout first, then registers with the main form, hides the
 * panel and groups the number boxes into two cyclers. Radio handlers enable only the inputs that
 * the chosen mode uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class CurveSnapCtrl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Cycles among the X, Y and Z twist boxes.
        /// </summary>
        TabControlCycler tabControlCycler1;
        /// <summary>
        /// Cycles between the point count and the offset boxes.
        /// </summary>
        TabControlCycler tabControlCycler2;

        #region properties
        AnimationDesignForm mainForm;
        VertexModControl parent;
        #endregion

        #region public member data
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxPickB;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbAlign;
        private System.Windows.Forms.RadioButton rdbAlignNoChange;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbUseSplinePoints;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbxNumPoints;
        private System.Windows.Forms.NumericUpDown nudNumPoints;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.NumericUpDown nudNumTwist;
        private System.Windows.Forms.GroupBox gbxTwist;
        private System.Windows.Forms.RadioButton rdbUseInput;
        private System.Windows.Forms.RadioButton rdbEvenSpacing;
        private System.Windows.Forms.RadioButton rdbRandomSpacing;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.NumericUpDown nudNumTwistY;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.NumericUpDown nudNumTwistZ;

        private System.Windows.Forms.Label lblTwist;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudOffset;
        #endregion

        #region public properties
        public bool UseInputPoints
        {
            get
            {
                return rdbUseInput.Checked; 
            }
        }

        public bool EvenSpacing
        {
            get
            {
                return rdbEvenSpacing.Checked;
            }
        }

        /// <summary>
        /// The box allows 2 to 1000, starts at 12 and has no decimal places, so the cast to int
        /// loses nothing.
        /// </summary>
        public int NumPoints
        {
            get
            {
                return (int)nudNumPoints.Value;
            }
        }

        /// <summary>
        /// The box allows 0 to 1 in steps of 0.01 and shows three decimals, for example 0.250.
        /// </summary>
        public float Offset
        {
            get
            {
                return (float)nudOffset.Value;
            }
        }

        public bool AlignOrientationToSpline
        {
            get
            {
                return rdbAlign.Checked; 
            }
        }

        /// <summary>
        /// Reads the X twist box. All three twist boxes allow -1000 to 10000 with four decimals;
        /// the sign bit in the Minimum constructor makes it negative.
        /// </summary>
        public float NumTwists
        {
            get
            {
                return (float)nudNumTwist.Value; 
            }
        }

        public float NumTwistsY
        {
            get
            {
                return (float)nudNumTwistY.Value;
            }
        }

        public float NumTwistsZ
        {
            get
            {
                return (float)nudNumTwistZ.Value;
            }
        }
        #endregion

		private System.ComponentModel.Container components;
        /// <summary>
        /// Casts on every read, so it throws InvalidCastException if the form's window is of
        /// another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
        }

        public CurveSnapCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			InitializeComponent();

            this.mainForm = mainForm;
            mainForm.SetShiftFocusControl(this);
            this.parent = parent;

            Visible = false;

            // Must follow InitializeComponent, because the arrays hold the controls it creates and
            // would hold nulls before it.
            this.tabControlCycler1 = new TabControlCycler(mainForm, new System.Windows.Forms.Control[] { nudNumTwist, nudNumTwistY, nudNumTwistZ });
            this.tabControlCycler2 = new TabControlCycler(mainForm, new System.Windows.Forms.Control[] { nudNumPoints, nudOffset });
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the container; the base class is disposed in both
			// cases.
			if( disposing )
			{
                if (components != null)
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbxNumPoints = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.rdbRandomSpacing = new System.Windows.Forms.RadioButton();
            this.rdbEvenSpacing = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.nudNumPoints = new System.Windows.Forms.NumericUpDown();
            this.rdbUseInput = new System.Windows.Forms.RadioButton();
            this.rdbUseSplinePoints = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblTwist = new System.Windows.Forms.Label();
            this.gbxTwist = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudNumTwistZ = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudNumTwistY = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudNumTwist = new System.Windows.Forms.NumericUpDown();
            this.rdbAlignNoChange = new System.Windows.Forms.RadioButton();
            this.rdbAlign = new System.Windows.Forms.RadioButton();
            this.cbxPickB = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxNumPoints.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumPoints)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbxTwist.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwistZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwistY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxPickB);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.gbxNumPoints);
            this.groupBox2.Controls.Add(this.rdbUseInput);
            this.groupBox2.Controls.Add(this.rdbUseSplinePoints);
            this.groupBox2.Location = new System.Drawing.Point(8, 190);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 144);
            this.groupBox2.TabIndex = 164;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Snap Point";
            // 
            // gbxNumPoints
            // 
            this.gbxNumPoints.Controls.Add(this.label4);
            this.gbxNumPoints.Controls.Add(this.nudOffset);
            this.gbxNumPoints.Controls.Add(this.rdbRandomSpacing);
            this.gbxNumPoints.Controls.Add(this.rdbEvenSpacing);
            this.gbxNumPoints.Controls.Add(this.label1);
            this.gbxNumPoints.Controls.Add(this.nudNumPoints);
            this.gbxNumPoints.Location = new System.Drawing.Point(24, 60);
            this.gbxNumPoints.Name = "gbxNumPoints";
            this.gbxNumPoints.Size = new System.Drawing.Size(146, 78);
            this.gbxNumPoints.TabIndex = 4;
            this.gbxNumPoints.TabStop = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 57);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "Offset";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudOffset
            // 
            this.nudOffset.DecimalPlaces = 3;
            this.nudOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudOffset.Location = new System.Drawing.Point(86, 55);
            this.nudOffset.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(54, 20);
            this.nudOffset.TabIndex = 6;
            // 
            // rdbRandomSpacing
            // 
            this.rdbRandomSpacing.Location = new System.Drawing.Point(70, 13);
            this.rdbRandomSpacing.Name = "rdbRandomSpacing";
            this.rdbRandomSpacing.Size = new System.Drawing.Size(72, 16);
            this.rdbRandomSpacing.TabIndex = 5;
            this.rdbRandomSpacing.Text = "Random";
            // 
            // rdbEvenSpacing
            // 
            this.rdbEvenSpacing.Checked = true;
            this.rdbEvenSpacing.Location = new System.Drawing.Point(11, 13);
            this.rdbEvenSpacing.Name = "rdbEvenSpacing";
            this.rdbEvenSpacing.Size = new System.Drawing.Size(52, 16);
            this.rdbEvenSpacing.TabIndex = 4;
            this.rdbEvenSpacing.TabStop = true;
            this.rdbEvenSpacing.Text = "Even";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Number Points";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudNumPoints
            // 
            this.nudNumPoints.Location = new System.Drawing.Point(86, 35);
            this.nudNumPoints.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNumPoints.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudNumPoints.Name = "nudNumPoints";
            this.nudNumPoints.Size = new System.Drawing.Size(54, 20);
            this.nudNumPoints.TabIndex = 2;
            this.nudNumPoints.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // rdbUseInput
            // 
            this.rdbUseInput.Checked = true;
            this.rdbUseInput.Location = new System.Drawing.Point(8, 44);
            this.rdbUseInput.Name = "rdbUseInput";
            this.rdbUseInput.Size = new System.Drawing.Size(144, 18);
            this.rdbUseInput.TabIndex = 1;
            this.rdbUseInput.TabStop = true;
            this.rdbUseInput.Text = "Use Input";
            this.rdbUseInput.CheckedChanged += new System.EventHandler(this.rdbUseInput_CheckedChanged);
            // 
            // rdbUseSplinePoints
            // 
            this.rdbUseSplinePoints.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rdbUseSplinePoints.Location = new System.Drawing.Point(8, 24);
            this.rdbUseSplinePoints.Name = "rdbUseSplinePoints";
            this.rdbUseSplinePoints.Size = new System.Drawing.Size(163, 18);
            this.rdbUseSplinePoints.TabIndex = 0;
            this.rdbUseSplinePoints.Text = "Use selected spline points";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblTwist);
            this.groupBox1.Controls.Add(this.gbxTwist);
            this.groupBox1.Controls.Add(this.rdbAlignNoChange);
            this.groupBox1.Controls.Add(this.rdbAlign);
            this.groupBox1.Location = new System.Drawing.Point(8, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 136);
            this.groupBox1.TabIndex = 163;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Orientation";
            // 
            // lblTwist
            // 
            this.lblTwist.Location = new System.Drawing.Point(24, 56);
            this.lblTwist.Name = "lblTwist";
            this.lblTwist.Size = new System.Drawing.Size(40, 18);
            this.lblTwist.TabIndex = 194;
            this.lblTwist.Text = "Twist";
            this.lblTwist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxTwist
            // 
            this.gbxTwist.Controls.Add(this.label3);
            this.gbxTwist.Controls.Add(this.nudNumTwistZ);
            this.gbxTwist.Controls.Add(this.label2);
            this.gbxTwist.Controls.Add(this.nudNumTwistY);
            this.gbxTwist.Controls.Add(this.label10);
            this.gbxTwist.Controls.Add(this.nudNumTwist);
            this.gbxTwist.Location = new System.Drawing.Point(66, 34);
            this.gbxTwist.Name = "gbxTwist";
            this.gbxTwist.Size = new System.Drawing.Size(104, 74);
            this.gbxTwist.TabIndex = 2;
            this.gbxTwist.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 18);
            this.label3.TabIndex = 197;
            this.label3.Text = "Z";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumTwistZ
            // 
            this.nudNumTwistZ.DecimalPlaces = 4;
            this.nudNumTwistZ.Location = new System.Drawing.Point(28, 50);
            this.nudNumTwistZ.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudNumTwistZ.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudNumTwistZ.Name = "nudNumTwistZ";
            this.nudNumTwistZ.Size = new System.Drawing.Size(70, 20);
            this.nudNumTwistZ.TabIndex = 196;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 18);
            this.label2.TabIndex = 195;
            this.label2.Text = "Y";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumTwistY
            // 
            this.nudNumTwistY.DecimalPlaces = 4;
            this.nudNumTwistY.Location = new System.Drawing.Point(28, 30);
            this.nudNumTwistY.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudNumTwistY.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudNumTwistY.Name = "nudNumTwistY";
            this.nudNumTwistY.Size = new System.Drawing.Size(70, 20);
            this.nudNumTwistY.TabIndex = 194;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(10, 10);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(16, 18);
            this.label10.TabIndex = 193;
            this.label10.Text = "X";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumTwist
            // 
            this.nudNumTwist.DecimalPlaces = 4;
            this.nudNumTwist.Location = new System.Drawing.Point(28, 10);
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
            this.nudNumTwist.Size = new System.Drawing.Size(70, 20);
            this.nudNumTwist.TabIndex = 192;
            // 
            // rdbAlignNoChange
            // 
            this.rdbAlignNoChange.Location = new System.Drawing.Point(8, 112);
            this.rdbAlignNoChange.Name = "rdbAlignNoChange";
            this.rdbAlignNoChange.Size = new System.Drawing.Size(144, 18);
            this.rdbAlignNoChange.TabIndex = 1;
            this.rdbAlignNoChange.Text = "No change";
            // 
            // rdbAlign
            // 
            this.rdbAlign.Checked = true;
            this.rdbAlign.Location = new System.Drawing.Point(8, 16);
            this.rdbAlign.Name = "rdbAlign";
            this.rdbAlign.Size = new System.Drawing.Size(144, 18);
            this.rdbAlign.TabIndex = 0;
            this.rdbAlign.TabStop = true;
            this.rdbAlign.Text = "Align to spline tangent";
            this.rdbAlign.CheckedChanged += new System.EventHandler(this.rdbAlign_CheckedChanged);
            // 
            // cbxPickB
            // 
            this.cbxPickB.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPickB.Location = new System.Drawing.Point(48, 16);
            this.cbxPickB.Name = "cbxPickB";
            this.cbxPickB.Size = new System.Drawing.Size(88, 24);
            this.cbxPickB.TabIndex = 162;
            this.cbxPickB.Text = "Pick Object";
            this.cbxPickB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxPickB.CheckedChanged += new System.EventHandler(this.cbxPickB_CheckedChanged);
            // 
            // CurveSnapCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CurveSnapCtrl";
            this.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.gbxNumPoints.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumPoints)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gbxTwist.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwistZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwistY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumTwist)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void cbxPickB_CheckedChanged(object sender, System.EventArgs e)
        {
            // Hands the original sender and args to the form's shared static handler.
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
        }

        private void rdbAlign_CheckedChanged(object sender, System.EventArgs e)
        {
            // The radio buttons share a group, so this also fires when "No change" is picked and
            // rdbAlign turns unchecked. The twist inputs then grey out, and they start enabled
            // because rdbAlign starts checked.
            gbxTwist.Enabled = rdbAlign.Checked;
            lblTwist.Enabled = rdbAlign.Checked;
        }

        private void rdbUseInput_CheckedChanged(object sender, System.EventArgs e)
        {
            // The count, spacing and offset inputs apply only to input points, so choosing
            // selected spline points disables them.
            gbxNumPoints.Enabled = rdbUseInput.Checked;
        }
    }
}
