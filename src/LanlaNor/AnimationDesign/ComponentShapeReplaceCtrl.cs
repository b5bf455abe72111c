/*
 * A WinForms panel that collects value ranges for a random transform. For each of X, Y and Z
 * rotation and for scaling, a checkbox enables a group holding a lower and an upper numeric bound,
 * and read-only properties expose the flags and bounds as floats. The Random Transform button only
 * calls whatever method the owner stored in randomPose; the panel computes no pose itself. The
 * pick toggle forwards its changes to a static handler on AnimationDesignForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ComponentShapeReplaceCtrl : UserControl
    {
        #region "Properties"
        /// <summary>
        /// The flag only reflects the checkbox, and the bound properties stay readable while it is
        /// unchecked, so callers must test the flag before using X1 and X2.
        /// </summary>
        public bool RotationXEnabled
        {
            get
            {
                return (cbxRotationXEnabled.Checked);
            }
        }
        /// <summary>
        /// Designer limits are -720 to 0 for the lower bound and 0 to 720 for the upper one, so X1
        /// can never exceed X2. Defaults are 0 and 360.
        /// </summary>
        public float RotationX1
        {
            get
            {
                return ((float)nudRotationX1.Value);
            }
        }
        public float RotationX2
        {
            get
            {
                return ((float)nudRotationX2.Value);
            }
        }
        public bool RotationYEnabled
        {
            get
            {
                return (cbxRotationYEnabled.Checked);
            }
        }
        /// <summary>
        /// Same limits as X: -720 to 0 and 0 to 720, defaults 0 and 360.
        /// </summary>
        public float RotationY1
        {
            get
            {
                return ((float)nudRotationY1.Value);
            }
        }
        public float RotationY2
        {
            get
            {
                return ((float)nudRotationY2.Value);
            }
        }
        public bool RotationZEnabled
        {
            get
            {
                return (cbxRotationZEnabled.Checked);
            }
        }
        /// <summary>
        /// Same limits as X and Y, so Z1 is never above Z2.
        /// </summary>
        public float RotationZ1
        {
            get
            {
                return ((float)nudRotationZ1.Value);
            }
        }
        public float RotationZ2
        {
            get
            {
                return ((float)nudRotationZ2.Value);
            }
        }
        public bool ScallingEnabled
        {
            get
            {
                return (cbxScaleEnabled.Checked);
            }
        }
        /// <summary>
        /// Lower scale is limited to 0.01 through 1 (default 0.75) and upper scale to at least 1
        /// (default 1.25), so Scalling1 is never above Scalling2.
        /// </summary>
        public float Scalling1
        {
            get
            {
                return ((float)nudScale1.Value);
            }
        }
        public float Scalling2
        {
            get
            {
                return ((float)nudScale2.Value);
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if mainForm.graphicWindow holds another window
        /// type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return ((AnimationDesignGraphicWindow)mainForm.graphicWindow);
            }
        }
        #endregion
        #region "Public Values (transient)"
        /// <summary>
        /// The owner assigns this; while it is null the Random Transform button does nothing.
        /// </summary>
        public RandomPose randomPose;
        public delegate void RandomPose();
        #endregion
        #region "Private Values"
        private AnimationDesignForm mainForm;
        private ComponentModControl parent;

        #endregion
        #region "Control Definition"
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxPickB;
        private CheckBox cbxRotationXEnabled;
        private GroupBox gbxRotationX;
        private NumericUpDown nudRotationX1;
        private NumericUpDown nudRotationX2;
        private GroupBox groupBox1;
        private Label label1;
        private NumericUpDown nudRotationY2;
        private NumericUpDown nudRotationY1;
        private Label label2;
        private CheckBox cbxRotationYEnabled;
        private Label label3;
        private CheckBox cbxRotationZEnabled;
        private Label label4;
        private CheckBox cbxScaleEnabled;
        private NumericUpDown nudRotationZ2;
        private NumericUpDown nudRotationZ1;
        private NumericUpDown nudScale2;
        private NumericUpDown nudScale1;
        private GroupBox gbxRotationY;
        private GroupBox gbxRotationZ;
        private GroupBox gbxScale;
        private Button btnRandomPose;
        private GroupBox groupBox2;
        private System.ComponentModel.IContainer components = null;
        #endregion

        public ComponentShapeReplaceCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Add any initialization after the InitComponent call

            // References
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;

            // Event registration
            CheckBoxTwin.Create(new Control[] { btnRandomPose, cbxPickB});
            // Starts hidden, so the owner has to set Visible itself to show it.
            this.Visible = false;
        }
        /// <summary>
        /// Clean up any resources used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Each value group starts disabled, which matches its enabling checkbox being unchecked by
        /// default. If either default changes, the two drift out of step until the checkbox is
        /// toggled.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnRandomPose = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbxScale = new System.Windows.Forms.GroupBox();
            this.nudScale2 = new System.Windows.Forms.NumericUpDown();
            this.nudScale1 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxScaleEnabled = new System.Windows.Forms.CheckBox();
            this.gbxRotationZ = new System.Windows.Forms.GroupBox();
            this.nudRotationZ2 = new System.Windows.Forms.NumericUpDown();
            this.nudRotationZ1 = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxRotationZEnabled = new System.Windows.Forms.CheckBox();
            this.gbxRotationY = new System.Windows.Forms.GroupBox();
            this.nudRotationY2 = new System.Windows.Forms.NumericUpDown();
            this.nudRotationY1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxRotationYEnabled = new System.Windows.Forms.CheckBox();
            this.gbxRotationX = new System.Windows.Forms.GroupBox();
            this.nudRotationX2 = new System.Windows.Forms.NumericUpDown();
            this.nudRotationX1 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxRotationXEnabled = new System.Windows.Forms.CheckBox();
            this.cbxPickB = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale1)).BeginInit();
            this.gbxRotationZ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ1)).BeginInit();
            this.gbxRotationY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY1)).BeginInit();
            this.gbxRotationX.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.btnRandomPose);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxPickB);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 316);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(8, 40);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 3);
            this.groupBox2.TabIndex = 166;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            // 
            // btnRandomPose
            // 
            this.btnRandomPose.Location = new System.Drawing.Point(40, 52);
            this.btnRandomPose.Name = "btnRandomPose";
            this.btnRandomPose.Size = new System.Drawing.Size(112, 20);
            this.btnRandomPose.TabIndex = 165;
            this.btnRandomPose.Text = "Random Transform";
            this.btnRandomPose.Click += new System.EventHandler(this.btnRandomPose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gbxScale);
            this.groupBox1.Controls.Add(this.cbxScaleEnabled);
            this.groupBox1.Controls.Add(this.gbxRotationZ);
            this.groupBox1.Controls.Add(this.cbxRotationZEnabled);
            this.groupBox1.Controls.Add(this.gbxRotationY);
            this.groupBox1.Controls.Add(this.cbxRotationYEnabled);
            this.groupBox1.Controls.Add(this.gbxRotationX);
            this.groupBox1.Controls.Add(this.cbxRotationXEnabled);
            this.groupBox1.Location = new System.Drawing.Point(8, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 232);
            this.groupBox1.TabIndex = 164;
            this.groupBox1.TabStop = false;
            // 
            // gbxScale
            // 
            this.gbxScale.Controls.Add(this.nudScale2);
            this.gbxScale.Controls.Add(this.nudScale1);
            this.gbxScale.Controls.Add(this.label4);
            this.gbxScale.Enabled = false;
            this.gbxScale.Location = new System.Drawing.Point(8, 196);
            this.gbxScale.Name = "gbxScale";
            this.gbxScale.Size = new System.Drawing.Size(160, 32);
            this.gbxScale.TabIndex = 169;
            this.gbxScale.TabStop = false;
            // 
            // nudScale2
            // 
            this.nudScale2.DecimalPlaces = 2;
            this.nudScale2.Location = new System.Drawing.Point(96, 8);
            this.nudScale2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScale2.Name = "nudScale2";
            this.nudScale2.Size = new System.Drawing.Size(56, 20);
            this.nudScale2.TabIndex = 1;
            this.nudScale2.Value = new decimal(new int[] {
            125,
            0,
            0,
            131072});
            // 
            // nudScale1
            // 
            this.nudScale1.DecimalPlaces = 2;
            this.nudScale1.Location = new System.Drawing.Point(8, 8);
            this.nudScale1.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScale1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudScale1.Name = "nudScale1";
            this.nudScale1.Size = new System.Drawing.Size(56, 20);
            this.nudScale1.TabIndex = 0;
            this.nudScale1.Value = new decimal(new int[] {
            75,
            0,
            0,
            131072});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(70, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(24, 16);
            this.label4.TabIndex = 164;
            this.label4.Text = "to";
            // 
            // cbxScaleEnabled
            // 
            this.cbxScaleEnabled.Location = new System.Drawing.Point(16, 180);
            this.cbxScaleEnabled.Name = "cbxScaleEnabled";
            this.cbxScaleEnabled.Size = new System.Drawing.Size(144, 16);
            this.cbxScaleEnabled.TabIndex = 168;
            this.cbxScaleEnabled.Text = "Scalling enabled";
            this.cbxScaleEnabled.CheckedChanged += new System.EventHandler(this.cbxScaleEnabled_CheckedChanged);
            // 
            // gbxRotationZ
            // 
            this.gbxRotationZ.Controls.Add(this.nudRotationZ2);
            this.gbxRotationZ.Controls.Add(this.nudRotationZ1);
            this.gbxRotationZ.Controls.Add(this.label3);
            this.gbxRotationZ.Enabled = false;
            this.gbxRotationZ.Location = new System.Drawing.Point(8, 136);
            this.gbxRotationZ.Name = "gbxRotationZ";
            this.gbxRotationZ.Size = new System.Drawing.Size(160, 32);
            this.gbxRotationZ.TabIndex = 167;
            this.gbxRotationZ.TabStop = false;
            // 
            // nudRotationZ2
            // 
            this.nudRotationZ2.Location = new System.Drawing.Point(96, 8);
            this.nudRotationZ2.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.nudRotationZ2.Name = "nudRotationZ2";
            this.nudRotationZ2.Size = new System.Drawing.Size(56, 20);
            this.nudRotationZ2.TabIndex = 1;
            this.nudRotationZ2.Value = new decimal(new int[] {
            360,
            0,
            0,
            0});
            // 
            // nudRotationZ1
            // 
            this.nudRotationZ1.Location = new System.Drawing.Point(8, 8);
            this.nudRotationZ1.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudRotationZ1.Minimum = new decimal(new int[] {
            720,
            0,
            0,
            -2147483648});
            this.nudRotationZ1.Name = "nudRotationZ1";
            this.nudRotationZ1.Size = new System.Drawing.Size(56, 20);
            this.nudRotationZ1.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(70, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 16);
            this.label3.TabIndex = 164;
            this.label3.Text = "to";
            // 
            // cbxRotationZEnabled
            // 
            this.cbxRotationZEnabled.Location = new System.Drawing.Point(16, 120);
            this.cbxRotationZEnabled.Name = "cbxRotationZEnabled";
            this.cbxRotationZEnabled.Size = new System.Drawing.Size(144, 16);
            this.cbxRotationZEnabled.TabIndex = 166;
            this.cbxRotationZEnabled.Text = "Rotation Z enabled";
            this.cbxRotationZEnabled.CheckedChanged += new System.EventHandler(this.cbxRotationZEnabled_CheckedChanged);
            // 
            // gbxRotationY
            // 
            this.gbxRotationY.Controls.Add(this.nudRotationY2);
            this.gbxRotationY.Controls.Add(this.nudRotationY1);
            this.gbxRotationY.Controls.Add(this.label2);
            this.gbxRotationY.Enabled = false;
            this.gbxRotationY.Location = new System.Drawing.Point(8, 84);
            this.gbxRotationY.Name = "gbxRotationY";
            this.gbxRotationY.Size = new System.Drawing.Size(160, 32);
            this.gbxRotationY.TabIndex = 165;
            this.gbxRotationY.TabStop = false;
            // 
            // nudRotationY2
            // 
            this.nudRotationY2.Location = new System.Drawing.Point(96, 8);
            this.nudRotationY2.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.nudRotationY2.Name = "nudRotationY2";
            this.nudRotationY2.Size = new System.Drawing.Size(56, 20);
            this.nudRotationY2.TabIndex = 1;
            this.nudRotationY2.Value = new decimal(new int[] {
            360,
            0,
            0,
            0});
            // 
            // nudRotationY1
            // 
            this.nudRotationY1.Location = new System.Drawing.Point(8, 8);
            this.nudRotationY1.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudRotationY1.Minimum = new decimal(new int[] {
            720,
            0,
            0,
            -2147483648});
            this.nudRotationY1.Name = "nudRotationY1";
            this.nudRotationY1.Size = new System.Drawing.Size(56, 20);
            this.nudRotationY1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(70, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 16);
            this.label2.TabIndex = 164;
            this.label2.Text = "to";
            // 
            // cbxRotationYEnabled
            // 
            this.cbxRotationYEnabled.Location = new System.Drawing.Point(16, 68);
            this.cbxRotationYEnabled.Name = "cbxRotationYEnabled";
            this.cbxRotationYEnabled.Size = new System.Drawing.Size(144, 16);
            this.cbxRotationYEnabled.TabIndex = 164;
            this.cbxRotationYEnabled.Text = "Rotation Y enabled";
            this.cbxRotationYEnabled.CheckedChanged += new System.EventHandler(this.cbxRotationYEnabled_CheckedChanged);
            // 
            // gbxRotationX
            // 
            this.gbxRotationX.Controls.Add(this.nudRotationX2);
            this.gbxRotationX.Controls.Add(this.nudRotationX1);
            this.gbxRotationX.Controls.Add(this.label1);
            this.gbxRotationX.Enabled = false;
            this.gbxRotationX.Location = new System.Drawing.Point(8, 32);
            this.gbxRotationX.Name = "gbxRotationX";
            this.gbxRotationX.Size = new System.Drawing.Size(160, 32);
            this.gbxRotationX.TabIndex = 163;
            this.gbxRotationX.TabStop = false;
            // 
            // nudRotationX2
            // 
            this.nudRotationX2.Location = new System.Drawing.Point(96, 8);
            this.nudRotationX2.Maximum = new decimal(new int[] {
            720,
            0,
            0,
            0});
            this.nudRotationX2.Name = "nudRotationX2";
            this.nudRotationX2.Size = new System.Drawing.Size(56, 20);
            this.nudRotationX2.TabIndex = 1;
            this.nudRotationX2.Value = new decimal(new int[] {
            360,
            0,
            0,
            0});
            // 
            // nudRotationX1
            // 
            this.nudRotationX1.Location = new System.Drawing.Point(8, 8);
            this.nudRotationX1.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudRotationX1.Minimum = new decimal(new int[] {
            720,
            0,
            0,
            -2147483648});
            this.nudRotationX1.Name = "nudRotationX1";
            this.nudRotationX1.Size = new System.Drawing.Size(56, 20);
            this.nudRotationX1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(70, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 16);
            this.label1.TabIndex = 164;
            this.label1.Text = "to";
            // 
            // cbxRotationXEnabled
            // 
            this.cbxRotationXEnabled.Location = new System.Drawing.Point(16, 16);
            this.cbxRotationXEnabled.Name = "cbxRotationXEnabled";
            this.cbxRotationXEnabled.Size = new System.Drawing.Size(144, 16);
            this.cbxRotationXEnabled.TabIndex = 162;
            this.cbxRotationXEnabled.Text = "Rotation X enabled";
            this.cbxRotationXEnabled.CheckedChanged += new System.EventHandler(this.cbxRotationXEnabled_CheckedChanged);
            // 
            // cbxPickB
            // 
            this.cbxPickB.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPickB.Location = new System.Drawing.Point(16, 16);
            this.cbxPickB.Name = "cbxPickB";
            this.cbxPickB.Size = new System.Drawing.Size(160, 20);
            this.cbxPickB.TabIndex = 161;
            this.cbxPickB.Text = "Pick Source Mesh";
            this.cbxPickB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxPickB.CheckedChanged += new System.EventHandler(this.cbxPickB_CheckedChanged);
            // 
            // ComponentShapeReplaceCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ComponentShapeReplaceCtrl";
            this.Size = new System.Drawing.Size(192, 316);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbxScale.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudScale2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScale1)).EndInit();
            this.gbxRotationZ.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationZ1)).EndInit();
            this.gbxRotationY.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationY1)).EndInit();
            this.gbxRotationX.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotationX1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Event Handling
        /// <summary>
        /// Passes the original sender on, so the shared handler sees this checkbox as the source.
        /// </summary>
        private void cbxPickB_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
        }
        /// <summary>
        /// Disabling the group box also disables its two numeric boxes, which locks the X range
        /// while rotation is off.
        /// </summary>
        private void cbxRotationXEnabled_CheckedChanged(object sender, EventArgs e)
        {
            gbxRotationX.Enabled = cbxRotationXEnabled.Checked;
        }
        private void cbxRotationYEnabled_CheckedChanged(object sender, EventArgs e)
        {
            gbxRotationY.Enabled = cbxRotationYEnabled.Checked;
        }
        private void cbxRotationZEnabled_CheckedChanged(object sender, EventArgs e)
        {
            gbxRotationZ.Enabled = cbxRotationZEnabled.Checked;
        }
        private void cbxScaleEnabled_CheckedChanged(object sender, EventArgs e)
        {
            gbxScale.Enabled = cbxScaleEnabled.Checked;
        }

        /// <summary>
        /// The null test keeps a click from throwing when no handler has been assigned.
        /// </summary>
        private void btnRandomPose_Click(object sender, EventArgs e)
        {
            if (randomPose != null)
                randomPose();
        }
        #endregion Event Handling
    }
}
