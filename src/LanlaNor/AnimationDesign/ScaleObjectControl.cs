/*
 * A group box, hidden at first, holding one numeric field for a body scale step, exposed through
 * scaleNud. The constructor registers it with the owning form through SetShiftFocusControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace LanlaNor.AnimationDesign
{
    public class ScaleObjectControl : UserControl
    {
        private AnimationDesignForm mainForm = null;
        private System.Windows.Forms.ImageList imageListTwoshotsG5;
        private System.ComponentModel.IContainer components;

        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public System.Windows.Forms.GroupBox gbxMain;

        public NumericUpDown scaleNud { get { return this.nudBodyScaleStepLevel; } }
        /// <summary>
        /// The designer starts this field disabled, with three decimals, a range of 0.001 to 10000,
        /// a step of 0.05 and a value of 1.00. Each of these is a decimal built from an int array
        /// whose fourth element holds the scale, so 5 at scale 2 gives 0.05.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudBodyScaleStepLevel;

        public ScaleObjectControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

        }


        
        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);

        }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScaleObjectControl));
            this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.nudBodyScaleStepLevel = new System.Windows.Forms.NumericUpDown();
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBodyScaleStepLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.nudBodyScaleStepLevel);
            this.gbxMain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(191, 59);
            this.gbxMain.TabIndex = 34;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Key level body scale";
            // 
            // nudBodyScaleStepLevel
            // 
            this.nudBodyScaleStepLevel.DecimalPlaces = 3;
            this.nudBodyScaleStepLevel.Enabled = false;
            this.nudBodyScaleStepLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudBodyScaleStepLevel.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.nudBodyScaleStepLevel.Location = new System.Drawing.Point(45, 25);
            this.nudBodyScaleStepLevel.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudBodyScaleStepLevel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudBodyScaleStepLevel.Name = "nudBodyScaleStepLevel";
            this.nudBodyScaleStepLevel.Size = new System.Drawing.Size(96, 20);
            this.nudBodyScaleStepLevel.TabIndex = 2;
            this.nudBodyScaleStepLevel.TabStop = false;
            this.nudBodyScaleStepLevel.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            // 
            // ScaleObjectControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ScaleObjectControl";
            this.Size = new System.Drawing.Size(191, 58);
            this.gbxMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBodyScaleStepLevel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
