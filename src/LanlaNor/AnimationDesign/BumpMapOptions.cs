/*
 * Asks whether a baked displacement map should be saved as an 8-bit BMP or a floating-point DDS
 * file. The radio buttons start from a static choice shared by every instance. Only OK writes the
 * current choice back; Cancel closes with DialogResult.Cancel and leaves it unchanged.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The file format of a baked displacement map: BMP, or DDS when Bmp is false. The choice
    /// is remembered for the next time the dialog opens.
    /// </summary>
    public class BumpMapOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbBmp;
        private RadioButton rdbDds;

        /// <summary>
        /// Starts true, so BMP is selected the first time the dialog opens.
        /// </summary>
        private static bool bmpSaved = true;

        public bool Bmp { get { return rdbBmp.Checked; } }

        public BumpMapOptions(BaseGraphicWindow graphicWindow)
            : base(graphicWindow, null)
        {
            InitializeComponent();
            rdbBmp.Checked = bmpSaved;
            rdbDds.Checked = !bmpSaved;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbBmp = new System.Windows.Forms.RadioButton();
            this.rdbDds = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbBmp);
            this.groupBox1.Controls.Add(this.rdbDds);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbBmp
            // 
            this.rdbBmp.Location = new System.Drawing.Point(12, 22);
            this.rdbBmp.Name = "rdbBmp";
            this.rdbBmp.Size = new System.Drawing.Size(196, 17);
            this.rdbBmp.TabIndex = 0;
            this.rdbBmp.Text = "BMP file (8 bit)";
            this.rdbBmp.UseVisualStyleBackColor = true;
            // 
            // rdbDds
            // 
            this.rdbDds.Location = new System.Drawing.Point(12, 46);
            this.rdbDds.Name = "rdbDds";
            this.rdbDds.Size = new System.Drawing.Size(196, 17);
            this.rdbDds.TabIndex = 1;
            this.rdbDds.Text = "DDS file (floating point)";
            this.rdbDds.UseVisualStyleBackColor = true;
            // 
            // BumpMapOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 131);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "BumpMapOptions";
            this.Text = "  Displacement Map Format";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bmpSaved = rdbBmp.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
