/*
 * A hidden options panel for symmetric bone operations, offering four method radio buttons plus
 * show-plane and swap-scale checkboxes. The owner reads the choices through the boolean
 * properties. A change among the radio buttons raises onSymmetryMethodChanged, the reset button
 * raises resetPlane, and toggling plane visibility redraws the graphic window.
 */
using System;
using System.Windows.Forms;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public class SymmetryBoneSwapControl : UserControl
    {
        public delegate void OnSymmetryMethodChanged();
        public OnSymmetryMethodChanged onSymmetryMethodChanged = null;

        public delegate void ResetPlane();
        public ResetPlane resetPlane = null;

        public bool PlaneVisible
        {
            get { return cbxShowMirrorPlane.Checked; }
        }
        public bool SwapScale
        {
            get { return cbxSwapScaleOnSymmetricOp.Checked; }
        }
        /// <summary>
        /// The four method radio buttons share one group box, so at most one of these properties is
        /// true; rdbWhole starts checked.
        /// </summary>
        public bool SwapWhole
        {
            get { return rdbWhole.Checked; }
        }
        public bool SwapPartial
        {
            get { return rdbPartial.Checked; }
        }
        public bool Mirror
        {
            get { return rdbMirror.Checked; }
        }
        public bool SelfReflect
        {
            get { return rdbCenterSymmetric.Checked; }
        }

        private AnimationDesignForm mainForm = null;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return ((AnimationDesignGraphicWindow)mainForm.graphicWindow); }
        }

        public SymmetryBoneSwapControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            // rdbCenterSymmetric has no handler here, yet selecting it unchecks a wired button,
            // whose CheckedChanged still raises the callback. Switching from Whole to Partial
            // raises it twice, once for the uncheck and once for the check.
            rdbWhole.CheckedChanged += new EventHandler(SymmetricMethodChanged);
            rdbPartial.CheckedChanged += new EventHandler(SymmetricMethodChanged);
            rdbMirror.CheckedChanged += new EventHandler(SymmetricMethodChanged);

            cbxShowMirrorPlane.CheckedChanged += new EventHandler(cbxShowMirrorPlane_CheckedChanged);

            btnResetSymmetricPlane.Click += new EventHandler(btnResetSymmetricPlane_Click);

            this.Visible = false;
        }

        private void SymmetricMethodChanged(object sender, EventArgs e)
        {
            if (onSymmetryMethodChanged != null)
            {
                onSymmetryMethodChanged();
            }
        }
        private void btnResetSymmetricPlane_Click(object sender, EventArgs e)
        {
            if (resetPlane != null)
            {
                resetPlane();
            }
        }

        /// <summary>
        /// The cast through mainForm.graphicWindow assumes the owner's graphic window is an
        /// AnimationDesignGraphicWindow.
        /// </summary>
        private void cbxShowMirrorPlane_CheckedChanged(object sender, EventArgs e)
        {
            graphicWindow.UpdateView();
        }


        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The radio buttons show images loaded through a ResourceManager keyed to this type, so
        /// those resources must exist under the names used.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SymmetryBoneSwapControl));
            this.gbxFrameSymmetricOperationOption = new System.Windows.Forms.GroupBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.rdbCenterSymmetric = new System.Windows.Forms.RadioButton();
            this.rdbMirror = new System.Windows.Forms.RadioButton();
            this.rdbPartial = new System.Windows.Forms.RadioButton();
            this.rdbWhole = new System.Windows.Forms.RadioButton();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.btnResetSymmetricPlane = new System.Windows.Forms.Button();
            this.cbxSwapScaleOnSymmetricOp = new System.Windows.Forms.CheckBox();
            this.cbxShowMirrorPlane = new System.Windows.Forms.CheckBox();
            this.gbxFrameSymmetricOperationOption.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox22.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxFrameSymmetricOperationOption
            // 
            this.gbxFrameSymmetricOperationOption.Controls.Add(this.groupBox18);
            this.gbxFrameSymmetricOperationOption.Controls.Add(this.groupBox22);
            this.gbxFrameSymmetricOperationOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxFrameSymmetricOperationOption.Location = new System.Drawing.Point(0, 0);
            this.gbxFrameSymmetricOperationOption.Name = "gbxFrameSymmetricOperationOption";
            this.gbxFrameSymmetricOperationOption.Size = new System.Drawing.Size(193, 142);
            this.gbxFrameSymmetricOperationOption.TabIndex = 88;
            this.gbxFrameSymmetricOperationOption.TabStop = false;
            this.gbxFrameSymmetricOperationOption.Text = "Symmetric operation";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.rdbCenterSymmetric);
            this.groupBox18.Controls.Add(this.rdbMirror);
            this.groupBox18.Controls.Add(this.rdbPartial);
            this.groupBox18.Controls.Add(this.rdbWhole);
            this.groupBox18.Location = new System.Drawing.Point(6, 78);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(181, 61);
            this.groupBox18.TabIndex = 23;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "methods";
            // 
            // rdbCenterSymmetric
            // 
            this.rdbCenterSymmetric.Image = ((System.Drawing.Image)(resources.GetObject("rdbCenterSymmetric.Image")));
            this.rdbCenterSymmetric.Location = new System.Drawing.Point(93, 11);
            this.rdbCenterSymmetric.Name = "rdbCenterSymmetric";
            this.rdbCenterSymmetric.Size = new System.Drawing.Size(51, 24);
            this.rdbCenterSymmetric.TabIndex = 21;
            // 
            // rdbMirror
            // 
            this.rdbMirror.Image = ((System.Drawing.Image)(resources.GetObject("rdbMirror.Image")));
            this.rdbMirror.Location = new System.Drawing.Point(93, 34);
            this.rdbMirror.Name = "rdbMirror";
            this.rdbMirror.Size = new System.Drawing.Size(51, 24);
            this.rdbMirror.TabIndex = 18;
            // 
            // rdbPartial
            // 
            this.rdbPartial.Image = ((System.Drawing.Image)(resources.GetObject("rdbPartial.Image")));
            this.rdbPartial.Location = new System.Drawing.Point(23, 34);
            this.rdbPartial.Name = "rdbPartial";
            this.rdbPartial.Size = new System.Drawing.Size(51, 24);
            this.rdbPartial.TabIndex = 11;
            // 
            // rdbWhole
            // 
            this.rdbWhole.Checked = true;
            this.rdbWhole.Image = ((System.Drawing.Image)(resources.GetObject("rdbWhole.Image")));
            this.rdbWhole.Location = new System.Drawing.Point(23, 11);
            this.rdbWhole.Name = "rdbWhole";
            this.rdbWhole.Size = new System.Drawing.Size(51, 24);
            this.rdbWhole.TabIndex = 10;
            this.rdbWhole.TabStop = true;
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.btnResetSymmetricPlane);
            this.groupBox22.Controls.Add(this.cbxSwapScaleOnSymmetricOp);
            this.groupBox22.Controls.Add(this.cbxShowMirrorPlane);
            this.groupBox22.Location = new System.Drawing.Point(6, 12);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(181, 67);
            this.groupBox22.TabIndex = 95;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "options";
            // 
            // btnResetSymmetricPlane
            // 
            this.btnResetSymmetricPlane.Location = new System.Drawing.Point(123, 19);
            this.btnResetSymmetricPlane.Name = "btnResetSymmetricPlane";
            this.btnResetSymmetricPlane.Size = new System.Drawing.Size(46, 35);
            this.btnResetSymmetricPlane.TabIndex = 25;
            this.btnResetSymmetricPlane.Text = "Reset plane";
            // 
            // cbxSwapScaleOnSymmetricOp
            // 
            this.cbxSwapScaleOnSymmetricOp.Location = new System.Drawing.Point(6, 47);
            this.cbxSwapScaleOnSymmetricOp.Name = "cbxSwapScaleOnSymmetricOp";
            this.cbxSwapScaleOnSymmetricOp.Size = new System.Drawing.Size(82, 16);
            this.cbxSwapScaleOnSymmetricOp.TabIndex = 24;
            this.cbxSwapScaleOnSymmetricOp.Text = "swap scale";
            // 
            // cbxShowMirrorPlane
            // 
            this.cbxShowMirrorPlane.Checked = true;
            this.cbxShowMirrorPlane.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowMirrorPlane.Location = new System.Drawing.Point(6, 14);
            this.cbxShowMirrorPlane.Name = "cbxShowMirrorPlane";
            this.cbxShowMirrorPlane.Size = new System.Drawing.Size(103, 31);
            this.cbxShowMirrorPlane.TabIndex = 22;
            this.cbxShowMirrorPlane.Text = "show symmetry plane";
            // 
            // SymmetryBoneSwapControl
            // 
            this.Controls.Add(this.gbxFrameSymmetricOperationOption);
            this.Name = "SymmetryBoneSwapControl";
            this.Size = new System.Drawing.Size(193, 144);
            this.gbxFrameSymmetricOperationOption.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox22.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.GroupBox gbxFrameSymmetricOperationOption;
        private System.Windows.Forms.GroupBox groupBox18;
        public System.Windows.Forms.RadioButton rdbCenterSymmetric;
        public System.Windows.Forms.RadioButton rdbMirror;
        public System.Windows.Forms.RadioButton rdbPartial;
        public System.Windows.Forms.RadioButton rdbWhole;
        private System.Windows.Forms.GroupBox groupBox22;
        public System.Windows.Forms.Button btnResetSymmetricPlane;
        public System.Windows.Forms.CheckBox cbxSwapScaleOnSymmetricOp;
        public System.Windows.Forms.CheckBox cbxShowMirrorPlane;
    }
}
