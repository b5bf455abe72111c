/*
 * Flip options dialog: three radio buttons pick where the mirror line sits, the constructor checks
 * the one last confirmed, and OK stores the pick in a static field shared by every instance before
 * setting DialogResult to OK. Cancel leaves the stored choice as it was.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the UV flip: the mirror line goes through the centre of the selected UV
    /// vertices, or through their minimum or their maximum along the flip direction. The choice
    /// is remembered for the next time the dialog opens.
    /// </summary>
    public class UVFlipOption : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbMassCenter;
        private RadioButton rdbMinValue;
        private RadioButton rdbMaxValue;

        /// <summary>
        /// The last confirmed choice: 0 centre, 1 minimum, 2 maximum.
        /// </summary>
        private static int pivotSaved = 0;

        /// <summary>
        /// Read after the dialog closes. The three buttons share groupBox1, so only one of these is
        /// true.
        /// </summary>
        public bool UseMassCenter { get { return rdbMassCenter.Checked; } }
        public bool UseMinValue { get { return rdbMinValue.Checked; } }
        public bool UseMaxValue { get { return rdbMaxValue.Checked; } }

        public UVFlipOption(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // pivotSaved only ever holds 0, 1 or 2, so exactly one button starts checked.
            rdbMassCenter.Checked = pivotSaved == 0;
            rdbMinValue.Checked = pivotSaved == 1;
            rdbMaxValue.Checked = pivotSaved == 2;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbMassCenter = new System.Windows.Forms.RadioButton();
            this.rdbMinValue = new System.Windows.Forms.RadioButton();
            this.rdbMaxValue = new System.Windows.Forms.RadioButton();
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
            this.groupBox1.Controls.Add(this.rdbMassCenter);
            this.groupBox1.Controls.Add(this.rdbMinValue);
            this.groupBox1.Controls.Add(this.rdbMaxValue);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 102);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbMassCenter
            // 
            this.rdbMassCenter.Location = new System.Drawing.Point(12, 22);
            this.rdbMassCenter.Name = "rdbMassCenter";
            this.rdbMassCenter.Size = new System.Drawing.Size(196, 17);
            this.rdbMassCenter.TabIndex = 0;
            this.rdbMassCenter.Text = "Flip around the selection center";
            this.rdbMassCenter.UseVisualStyleBackColor = true;
            // 
            // rdbMinValue
            // 
            this.rdbMinValue.Location = new System.Drawing.Point(12, 46);
            this.rdbMinValue.Name = "rdbMinValue";
            this.rdbMinValue.Size = new System.Drawing.Size(196, 17);
            this.rdbMinValue.TabIndex = 1;
            this.rdbMinValue.Text = "Flip around the minimum value";
            this.rdbMinValue.UseVisualStyleBackColor = true;
            // 
            // rdbMaxValue
            // 
            this.rdbMaxValue.Location = new System.Drawing.Point(12, 70);
            this.rdbMaxValue.Name = "rdbMaxValue";
            this.rdbMaxValue.Size = new System.Drawing.Size(196, 17);
            this.rdbMaxValue.TabIndex = 2;
            this.rdbMaxValue.Text = "Flip around the maximum value";
            this.rdbMaxValue.UseVisualStyleBackColor = true;
            // 
            // UVFlipOption
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 155);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UVFlipOption";
            this.Text = "  UV Flip Options";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Anything but minimum or maximum stores 0 (centre). For example, maximum checked
            // stores 2.
            pivotSaved = rdbMinValue.Checked ? 1 : (rdbMaxValue.Checked ? 2 : 0);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
