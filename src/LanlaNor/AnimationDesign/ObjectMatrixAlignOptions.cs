/*
 * Dialog that picks which of X, Y and Z the pasted base matrix is applied to. Callers read the
 * three properties after it closes. The static fields hold the last choice confirmed with OK and
 * are loaded into the boxes each time the dialog is constructed, while Cancel leaves them
 * unchanged.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Which axes of the pasted base matrix are applied to the selected key: X, Y and Z each on
    /// or off. The choice is remembered for the next time the dialog opens.
    /// </summary>
    public class ObjectMatrixAlignOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private CheckBox cbxApplyToX;
        private CheckBox cbxApplyToY;
        private CheckBox cbxApplyToZ;

        /// <summary>
        /// All three are shared by every instance and start true, so the first dialog has every
        /// axis checked.
        /// </summary>
        private static bool applyToXSaved = true;
        private static bool applyToYSaved = true;
        private static bool applyToZSaved = true;

        public bool ApplyToX { get { return cbxApplyToX.Checked; } }
        public bool ApplyToY { get { return cbxApplyToY.Checked; } }
        public bool ApplyToZ { get { return cbxApplyToZ.Checked; } }

        public ObjectMatrixAlignOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // This runs after InitializeComponent, which creates the check boxes.
            cbxApplyToX.Checked = applyToXSaved;
            cbxApplyToY.Checked = applyToYSaved;
            cbxApplyToZ.Checked = applyToZSaved;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxApplyToX = new System.Windows.Forms.CheckBox();
            this.cbxApplyToY = new System.Windows.Forms.CheckBox();
            this.cbxApplyToZ = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 116);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxApplyToX);
            this.groupBox1.Controls.Add(this.cbxApplyToY);
            this.groupBox1.Controls.Add(this.cbxApplyToZ);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 102);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // cbxApplyToX
            // 
            this.cbxApplyToX.Location = new System.Drawing.Point(12, 22);
            this.cbxApplyToX.Name = "cbxApplyToX";
            this.cbxApplyToX.Size = new System.Drawing.Size(196, 17);
            this.cbxApplyToX.TabIndex = 0;
            this.cbxApplyToX.Text = "Apply to X axis";
            this.cbxApplyToX.UseVisualStyleBackColor = true;
            // 
            // cbxApplyToY
            // 
            this.cbxApplyToY.Location = new System.Drawing.Point(12, 46);
            this.cbxApplyToY.Name = "cbxApplyToY";
            this.cbxApplyToY.Size = new System.Drawing.Size(196, 17);
            this.cbxApplyToY.TabIndex = 1;
            this.cbxApplyToY.Text = "Apply to Y axis";
            this.cbxApplyToY.UseVisualStyleBackColor = true;
            // 
            // cbxApplyToZ
            // 
            this.cbxApplyToZ.Location = new System.Drawing.Point(12, 70);
            this.cbxApplyToZ.Name = "cbxApplyToZ";
            this.cbxApplyToZ.Size = new System.Drawing.Size(196, 17);
            this.cbxApplyToZ.TabIndex = 2;
            this.cbxApplyToZ.Text = "Apply to Z axis";
            this.cbxApplyToZ.UseVisualStyleBackColor = true;
            // 
            // ObjectMatrixAlignOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 155);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ObjectMatrixAlignOptions";
            this.Text = "  Paste Base Matrix Options";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so all three choices are saved before the result
        /// is set here, which closes the modal dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            applyToXSaved = cbxApplyToX.Checked;
            applyToYSaved = cbxApplyToY.Checked;
            applyToZSaved = cbxApplyToZ.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
