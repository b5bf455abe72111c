/*
 * Collects mesh-merge and deform options for pasting objects, then on OK either runs a
 * caller-supplied ThreadStart through the side-process thread or closes with DialogResult.OK when
 * no work was given. The public read-only properties return the live control states rather than
 * stored copies, and OK also copies every choice into a static CustomSettings snapshot. Change
 * handlers enable dependent options only while their parent option allows them, and Return and
 * Escape are routed to the OK and Cancel buttons. While work runs, OnSideProcessStage resizes an
 * inner panel as a progress bar, and Cancel stops the running side process instead of closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class PasteObjectsOptionForm : FrontOperationForm
    {
        /// <summary>
        /// Callback invoked after StartSideProcessThread returns from OK; when it is set, OK
        /// returns without setting DialogResult.
        /// </summary>
        public delegate void OnActionFinished();
        public OnActionFinished onActionFinished;

        /// <summary>
        /// Snapshot of every option taken on OK, including the XZ choice, which has no public
        /// property.
        /// </summary>
        private class CustomSettings
        {
            public bool mergeMeshes;
            public bool removeSelections;
            public bool fillBorders;
            public bool wrapAndProject;
            public bool xzDirs;
            public bool xDirOnly;
            public bool zDirOnly;
            public bool noSurfaceProject;
            public bool projectOnly;
            public bool noDeform;
            public float projectOffset;
            public int deformResolution;
        }

        #region Property

        public bool mergeMeshes
        {
            get
            {
                return cbxMergeMeshes.Checked;
            }
        }

        public bool removeSelections
        {
            get
            {
                return cbxRemoveSelections.Checked;
            }
        }

        public bool fillBorders
        {
            get
            {
                return cbxFillBorders.Checked;
            }
        }

        public bool wrapAndProject
        {
            get
            {
                return rdbWrapAndProject.Checked;
            }
        }

        public bool xDirOnly
        {
            get
            {
                return rdbXDirOnly.Checked;
            }
        }

        public bool zDirOnly
        {
            get
            {
                return rdbZDirOnly.Checked;
            }
        }

        public bool noSurfaceProject
        {
            get
            {
                return cbxNoProject.Checked;
            }
        }

        public bool projectOnly
        {
            get
            {
                return rdbProjectOnly.Checked;
            }
        }

        public bool noDeform
        {
            get
            {
                return cbxNoDeform.Checked;
            }
        }

        public float projectOffset
        {
            get
            {
                // Read through the NTxtUnitPair wrapper around txtWidth, not from the text box
                // directly.
                return nTxtPairProjOffset.Value;
            }
        }

        public int deformResolution
        {
            get
            {
                // The NumericUpDown has a designer minimum of 6 and a starting value of 12, and
                // its decimal value is cast to int.
                return (int)nudDeformResolution.Value;
            }
        }

        /// <summary>
        /// Static, so the snapshot from the last OK is shared by every instance of this form.
        /// </summary>
        private static CustomSettings customSettings = null;

        #endregion

        #region Field

        /// <summary>
        /// Work to run on the side-process thread; null means OK only closes the dialog with
        /// DialogResult.OK.
        /// </summary>
        System.Threading.ThreadStart target;

        NTxtUnitPair nTxtPairProjOffset;

        #endregion

        public PasteObjectsOptionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, System.Threading.ThreadStart target, OnActionFinished onActionFinished)
            : base(graphicWindow, parentForm)
        {
            // Must run first, because the unit pair below is built on txtWidth and ctrlScaleWidth,
            // which only exist afterwards.
            InitializeComponent();

            this.target = target;
            this.onActionFinished = onActionFinished;            

            nTxtPairProjOffset = new NTxtUnitPair(
                (AnimationDesignForm)graphicWindow.mainForm,
                txtWidth,
                ctrlScaleWidth,
                8,       // length base value
                LanlaNor.AnimationDesign.TruncateByteUnitType.SIGBYTE1,
                true,
                null,
                null,  // onValueChanged2,
                null
                );
           
            // Starts the project offset at zero whatever text the designer gave the box.
            nTxtPairProjOffset.Value = 0;

            this.FormClosed += PasteObjectsOptionForm_FormClosed;
            this.Load += PasteObjectsOptionForm_Load;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
            ScaleUI_Core();
		}

        /// <summary>
        /// Left empty, so calls to ScaleUI change nothing on this form.
        /// </summary>
        protected override void ScaleUI()
        {

        }

        void PasteObjectsOptionForm_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnOK.Enabled = true;
            btnOK.Focus();
        }

        /// <summary>
        /// Puts OK back in an enabled, focused state, since OK disables itself while work is
        /// started.
        /// </summary>
        void PasteObjectsOptionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            btnOK.Enabled = true;
            btnOK.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasteObjectsOptionForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.ctrlScaleWidth = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbxFillBorders = new System.Windows.Forms.CheckBox();
			this.cbxRemoveSelections = new System.Windows.Forms.CheckBox();
			this.cbxMergeMeshes = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbxNoDeform = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rdbWrapAndProject = new System.Windows.Forms.RadioButton();
			this.rdbProjectOnly = new System.Windows.Forms.RadioButton();
			this.panelCurvatureConform = new System.Windows.Forms.Panel();
			this.rdbXZDirections = new System.Windows.Forms.RadioButton();
			this.rdbZDirOnly = new System.Windows.Forms.RadioButton();
			this.rdbXDirOnly = new System.Windows.Forms.RadioButton();
			this.cbxNoProject = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.nudDeformResolution = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.panelIn_Mesh = new System.Windows.Forms.Panel();
			this.panelOut_Mesh = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelCurvatureConform.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDeformResolution)).BeginInit();
			this.panelOut_Mesh.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(158, 490);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 27);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(10, 490);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(90, 27);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// txtWidth
			// 
			this.txtWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtWidth.Location = new System.Drawing.Point(109, 185);
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Size = new System.Drawing.Size(118, 20);
			this.txtWidth.TabIndex = 163;
			this.txtWidth.Text = "0";
			// 
			// ctrlScaleWidth
			// 
			this.ctrlScaleWidth.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleWidth.Image")));
			this.ctrlScaleWidth.Location = new System.Drawing.Point(226, 185);
			this.ctrlScaleWidth.Name = "ctrlScaleWidth";
			this.ctrlScaleWidth.Size = new System.Drawing.Size(19, 23);
			this.ctrlScaleWidth.TabIndex = 164;
			this.ctrlScaleWidth.TabStop = false;
			this.ctrlScaleWidth.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbxFillBorders);
			this.groupBox1.Controls.Add(this.cbxRemoveSelections);
			this.groupBox1.Controls.Add(this.cbxMergeMeshes);
			this.groupBox1.Location = new System.Drawing.Point(11, 14);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 115);
			this.groupBox1.TabIndex = 165;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Mesh Merge Options";
			// 
			// cbxFillBorders
			// 
			this.cbxFillBorders.Checked = true;
			this.cbxFillBorders.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxFillBorders.Location = new System.Drawing.Point(71, 82);
			this.cbxFillBorders.Name = "cbxFillBorders";
			this.cbxFillBorders.Size = new System.Drawing.Size(76, 17);
			this.cbxFillBorders.TabIndex = 10;
			this.cbxFillBorders.Text = "Fill borders";
			this.cbxFillBorders.UseVisualStyleBackColor = true;
			this.cbxFillBorders.CheckedChanged += new System.EventHandler(this.cbxMergeMeshes_CheckedChanged);
			// 
			// cbxRemoveSelections
			// 
			this.cbxRemoveSelections.Checked = true;
			this.cbxRemoveSelections.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxRemoveSelections.Location = new System.Drawing.Point(48, 55);
			this.cbxRemoveSelections.Name = "cbxRemoveSelections";
			this.cbxRemoveSelections.Size = new System.Drawing.Size(107, 17);
			this.cbxRemoveSelections.TabIndex = 9;
			this.cbxRemoveSelections.Text = "Delete selections";
			this.cbxRemoveSelections.UseVisualStyleBackColor = true;
			this.cbxRemoveSelections.CheckedChanged += new System.EventHandler(this.cbxMergeMeshes_CheckedChanged);
			// 
			// cbxMergeMeshes
			// 
			this.cbxMergeMeshes.Checked = true;
			this.cbxMergeMeshes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxMergeMeshes.Location = new System.Drawing.Point(26, 29);
			this.cbxMergeMeshes.Name = "cbxMergeMeshes";
			this.cbxMergeMeshes.Size = new System.Drawing.Size(95, 17);
			this.cbxMergeMeshes.TabIndex = 8;
			this.cbxMergeMeshes.Text = "Merge meshes";
			this.cbxMergeMeshes.UseVisualStyleBackColor = true;
			this.cbxMergeMeshes.CheckedChanged += new System.EventHandler(this.cbxMergeMeshes_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbxNoDeform);
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Controls.Add(this.cbxNoProject);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.nudDeformResolution);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.txtWidth);
			this.groupBox2.Controls.Add(this.ctrlScaleWidth);
			this.groupBox2.Location = new System.Drawing.Point(11, 142);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(240, 318);
			this.groupBox2.TabIndex = 166;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Deform Options";
			// 
			// cbxNoDeform
			// 
			this.cbxNoDeform.Location = new System.Drawing.Point(19, 150);
			this.cbxNoDeform.Name = "cbxNoDeform";
			this.cbxNoDeform.Size = new System.Drawing.Size(75, 17);
			this.cbxNoDeform.TabIndex = 175;
			this.cbxNoDeform.Text = "No deform";
			this.cbxNoDeform.UseVisualStyleBackColor = true;
			this.cbxNoDeform.CheckedChanged += new System.EventHandler(this.cbxNoDeform_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.rdbWrapAndProject);
			this.panel1.Controls.Add(this.rdbProjectOnly);
			this.panel1.Controls.Add(this.panelCurvatureConform);
			this.panel1.Location = new System.Drawing.Point(13, 22);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(214, 90);
			this.panel1.TabIndex = 174;
			// 
			// rdbWrapAndProject
			// 
			this.rdbWrapAndProject.Checked = true;
			this.rdbWrapAndProject.Location = new System.Drawing.Point(4, 3);
			this.rdbWrapAndProject.Name = "rdbWrapAndProject";
			this.rdbWrapAndProject.Size = new System.Drawing.Size(151, 17);
			this.rdbWrapAndProject.TabIndex = 166;
			this.rdbWrapAndProject.TabStop = true;
			this.rdbWrapAndProject.Text = "Surface curvature conform";
			this.rdbWrapAndProject.UseVisualStyleBackColor = true;
			this.rdbWrapAndProject.CheckedChanged += new System.EventHandler(this.rdbProjectOnly_CheckedChanged);
			// 
			// rdbProjectOnly
			// 
			this.rdbProjectOnly.Location = new System.Drawing.Point(4, 60);
			this.rdbProjectOnly.Name = "rdbProjectOnly";
			this.rdbProjectOnly.Size = new System.Drawing.Size(132, 17);
			this.rdbProjectOnly.TabIndex = 167;
			this.rdbProjectOnly.TabStop = true;
			this.rdbProjectOnly.Text = "Y direction project only";
			this.rdbProjectOnly.UseVisualStyleBackColor = true;
			this.rdbProjectOnly.CheckedChanged += new System.EventHandler(this.rdbProjectOnly_CheckedChanged);
			// 
			// panelCurvatureConform
			// 
			this.panelCurvatureConform.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCurvatureConform.Controls.Add(this.rdbXZDirections);
			this.panelCurvatureConform.Controls.Add(this.rdbZDirOnly);
			this.panelCurvatureConform.Controls.Add(this.rdbXDirOnly);
			this.panelCurvatureConform.Location = new System.Drawing.Point(18, 25);
			this.panelCurvatureConform.Name = "panelCurvatureConform";
			this.panelCurvatureConform.Size = new System.Drawing.Size(180, 28);
			this.panelCurvatureConform.TabIndex = 173;
			// 
			// rdbXZDirections
			// 
			this.rdbXZDirections.Checked = true;
			this.rdbXZDirections.Location = new System.Drawing.Point(6, 2);
			this.rdbXZDirections.Name = "rdbXZDirections";
			this.rdbXZDirections.Size = new System.Drawing.Size(39, 17);
			this.rdbXZDirections.TabIndex = 171;
			this.rdbXZDirections.TabStop = true;
			this.rdbXZDirections.Text = "XZ";
			this.rdbXZDirections.UseVisualStyleBackColor = true;
			// 
			// rdbZDirOnly
			// 
			this.rdbZDirOnly.Location = new System.Drawing.Point(130, 2);
			this.rdbZDirOnly.Name = "rdbZDirOnly";
			this.rdbZDirOnly.Size = new System.Drawing.Size(32, 17);
			this.rdbZDirOnly.TabIndex = 170;
			this.rdbZDirOnly.Text = "Z";
			this.rdbZDirOnly.UseVisualStyleBackColor = true;
			// 
			// rdbXDirOnly
			// 
			this.rdbXDirOnly.Location = new System.Drawing.Point(73, 2);
			this.rdbXDirOnly.Name = "rdbXDirOnly";
			this.rdbXDirOnly.Size = new System.Drawing.Size(32, 17);
			this.rdbXDirOnly.TabIndex = 169;
			this.rdbXDirOnly.Text = "X";
			this.rdbXDirOnly.UseVisualStyleBackColor = true;
			// 
			// cbxNoProject
			// 
			this.cbxNoProject.Location = new System.Drawing.Point(19, 123);
			this.cbxNoProject.Name = "cbxNoProject";
			this.cbxNoProject.Size = new System.Drawing.Size(127, 17);
			this.cbxNoProject.TabIndex = 173;
			this.cbxNoProject.Text = "No surface projection";
			this.cbxNoProject.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 253);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(211, 46);
			this.label3.TabIndex = 170;
			this.label3.Text = "Too high deform resolution will cause longer process time.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 220);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(89, 13);
			this.label2.TabIndex = 169;
			this.label2.Text = "Deform resolution";
			// 
			// nudDeformResolution
			// 
			this.nudDeformResolution.Location = new System.Drawing.Point(145, 218);
			this.nudDeformResolution.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.nudDeformResolution.Name = "nudDeformResolution";
			this.nudDeformResolution.Size = new System.Drawing.Size(82, 20);
			this.nudDeformResolution.TabIndex = 167;
			this.nudDeformResolution.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 187);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(69, 13);
			this.label1.TabIndex = 165;
			this.label1.Text = "Project offset";
			// 
			// panelIn_Mesh
			// 
			this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
			this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
			this.panelIn_Mesh.Name = "panelIn_Mesh";
			this.panelIn_Mesh.Size = new System.Drawing.Size(98, 18);
			this.panelIn_Mesh.TabIndex = 174;
			// 
			// panelOut_Mesh
			// 
			this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
			this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
			this.panelOut_Mesh.Location = new System.Drawing.Point(11, 467);
			this.panelOut_Mesh.Name = "panelOut_Mesh";
			this.panelOut_Mesh.Size = new System.Drawing.Size(240, 19);
			this.panelOut_Mesh.TabIndex = 175;
			this.panelOut_Mesh.Visible = false;
			// 
			// PasteObjectsOptionForm
			// 
			this.ClientSize = new System.Drawing.Size(263, 525);
			this.ControlBox = false;
			this.Controls.Add(this.panelOut_Mesh);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.ForeColor = System.Drawing.Color.Black;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasteObjectsOptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Paste Object Options";
			this.Load += new System.EventHandler(this.PasteObjectsOptionForm_Load_1);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PasteObjectsOptionForm_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panelCurvatureConform.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDeformResolution)).EndInit();
			this.panelOut_Mesh.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.PictureBox ctrlScaleWidth;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbxFillBorders;
        private System.Windows.Forms.CheckBox cbxRemoveSelections;
        private System.Windows.Forms.CheckBox cbxMergeMeshes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdbProjectOnly;
        private System.Windows.Forms.RadioButton rdbWrapAndProject;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudDeformResolution;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelCurvatureConform;
        private System.Windows.Forms.RadioButton rdbXZDirections;
        private System.Windows.Forms.RadioButton rdbZDirOnly;
        private System.Windows.Forms.RadioButton rdbXDirOnly;
        private System.Windows.Forms.CheckBox cbxNoProject;
        public System.Windows.Forms.Panel panelIn_Mesh;
        public System.Windows.Forms.Panel panelOut_Mesh;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbxNoDeform;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Fills the inner panel across the outer one in proportion to finished work; for example 3
        /// of 4 steps with a 240-pixel outer panel gives a width of 180.
        /// </summary>
        public void OnSideProcessStage()
        {
            GraphicForm.OnSideProcessStage(panelIn_Mesh, panelOut_Mesh);

            float ratio = AbstractGraphicWindow.RefProcessCount.f / (float)AbstractGraphicWindow.ProcessTotalCount;
            // A total of zero yields NaN or infinity, which would break the width cast, so the bar
            // is emptied instead.
            if (Single.IsNaN(ratio) || Single.IsInfinity(ratio))
                ratio = 0;
            // Clamped so the inner bar never grows wider than its container.
            ratio = Math.Min(1.0f, ratio);
            panelIn_Mesh.Width = (int)(ratio * panelOut_Mesh.Width);
           
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Resets the progress bar before any new run, and shows it only when deforming is
            // turned on.
            panelIn_Mesh.Width = 0;

            if (noDeform == false)
                panelOut_Mesh.Visible = true;

            panelCurvatureConform.Focus();

			{
                // The snapshot is rebuilt on every OK, so it holds the last confirmed choices even
                // if work is cancelled later.
                customSettings = new CustomSettings();
                customSettings.mergeMeshes = cbxMergeMeshes.Checked;
                customSettings.removeSelections = cbxRemoveSelections.Checked;
                customSettings.fillBorders = cbxFillBorders.Checked;
                customSettings.wrapAndProject = rdbWrapAndProject.Checked;
                customSettings.xzDirs = rdbXZDirections.Checked;
                customSettings.xDirOnly = rdbXDirOnly.Checked;
                customSettings.zDirOnly = rdbZDirOnly.Checked;
                customSettings.noSurfaceProject = cbxNoProject.Checked;
                customSettings.projectOnly = rdbProjectOnly.Checked;
                customSettings.noDeform = cbxNoDeform.Checked;
                customSettings.projectOffset = nTxtPairProjOffset.Value;
                customSettings.deformResolution = (int)nudDeformResolution.Value;
            }

			// Starts work only when no side process is running; if one is, the click just leaves
			// OK disabled. The base form stays disabled until StartSideProcessThread returns.
			if (target != null)
			{
                btnOK.Enabled = false;
                if (!AbstractGraphicWindow.IsSideProcessThreadOn)
                {
                    graphicWindow.baseForm.Enabled = false;
                    AbstractGraphicWindow.StartSideProcessThread(this, graphicWindow, target);
                    graphicWindow.baseForm.Enabled = true;
                    if (onActionFinished != null)
                    {
                        onActionFinished();
                        return;
                    }
                }
			}
			else
				DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Escape and the Cancel button end up here: a running side process is cancelled and the
        /// form stays open, otherwise the dialog closes.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            if (AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                AbstractGraphicWindow.CancelSideProcessThread(graphicWindow);
            }
            else
                DialogResult = DialogResult.Cancel;
		}


        /// <summary>
        /// Wired to all three merge checkboxes: Delete selections is usable only when merging, and
        /// Fill borders only when both merging and deleting are checked.
        /// </summary>
        private void cbxMergeMeshes_CheckedChanged(object sender, EventArgs e)
        {
            cbxRemoveSelections.Enabled = cbxMergeMeshes.Checked;
            cbxFillBorders.Enabled = (cbxMergeMeshes.Checked) ? cbxRemoveSelections.Checked : false;
        }

        /// <summary>
        /// Wired to both mode radio buttons, so the XZ, X and Z choices are usable only while
        /// Surface curvature conform is selected.
        /// </summary>
        private void rdbProjectOnly_CheckedChanged(object sender, EventArgs e)
        {
            panelCurvatureConform.Enabled = rdbWrapAndProject.Checked;
        }

        private void PasteObjectsOptionForm_KeyDown(object sender, KeyEventArgs e)
        {

        }


        /// <summary>
        /// Runs before child controls handle keys, so Return clicks OK and Escape clicks Cancel
        /// from anywhere in the form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return || keyData == Keys.Return)
            {
                btnOK.PerformClick();
                return true;
            }
            else if (keyData == Keys.Escape)
            {
                btnCancel.PerformClick();               
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Checking No deform disables the project offset, deform resolution, No surface projection
        /// and both deform modes together.
        /// </summary>
        private void cbxNoDeform_CheckedChanged(object sender, EventArgs e)
        {
            bool deformMeshOptionsOn = (cbxNoDeform.Checked == false);
            txtWidth.Enabled = nudDeformResolution.Enabled = deformMeshOptionsOn;
            cbxNoProject.Enabled = panel1.Enabled = deformMeshOptionsOn;
        }

        /// <summary>
        /// Added by the designer alongside the constructor's Load handler, and replaces the
        /// designed client size with a fixed outer size.
        /// </summary>
        private void PasteObjectsOptionForm_Load_1(object sender, EventArgs e)
        {
            this.Size = new System.Drawing.Size(279, 564);
        }
    }
}
