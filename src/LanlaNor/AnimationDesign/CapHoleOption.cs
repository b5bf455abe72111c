/*
 * Modal dialog that asks for a cap segment count (0–100) and a keep-triangles flag, which the
 * caller reads through Segs and KeepTriangles. The constructor restores the last count accepted
 * with OK from a static field shared by every instance. Cancel leaves that stored count untouched.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the cap-hole tool: the number of segments the cap is filled with (0 caps the
    /// hole with one polygon) and whether triangles are kept in the cap. The segment count is
    /// remembered for the next time the dialog opens.
    /// </summary>
    public class CapHoleOption : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private Label label1;
        private NumericUpDown nudSegs;
        private CheckBox cbxKeepTriangles;

        /// <summary>
        /// Static, so the count outlives each dialog; it starts at 0.
        /// </summary>
        private static decimal segsSaved = 0;

        public int Segs { get { return (int)nudSegs.Value; } }
        public bool KeepTriangles { get { return cbxKeepTriangles.Checked; } }

        public CapHoleOption(bool keepTriangles, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // Clamped to the spinner's range, because NumericUpDown throws on an out-of-range
            // Value.
            nudSegs.Value = Math.Max(nudSegs.Minimum, Math.Min(nudSegs.Maximum, segsSaved));
            cbxKeepTriangles.Checked = keepTriangles;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudSegs = new System.Windows.Forms.NumericUpDown();
            this.cbxKeepTriangles = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSegs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxKeepTriangles);
            this.groupBox1.Controls.Add(this.nudSegs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 82);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Segments";
            // 
            // nudSegs
            // 
            this.nudSegs.Location = new System.Drawing.Point(124, 18);
            this.nudSegs.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudSegs.Name = "nudSegs";
            this.nudSegs.Size = new System.Drawing.Size(79, 20);
            this.nudSegs.TabIndex = 1;
            // 
            // cbxKeepTriangles
            // 
            this.cbxKeepTriangles.Location = new System.Drawing.Point(12, 52);
            this.cbxKeepTriangles.Name = "cbxKeepTriangles";
            this.cbxKeepTriangles.Size = new System.Drawing.Size(190, 17);
            this.cbxKeepTriangles.TabIndex = 2;
            this.cbxKeepTriangles.Text = "Keep triangles";
            this.cbxKeepTriangles.UseVisualStyleBackColor = true;
            // 
            // CapHoleOption
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 135);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CapHoleOption";
            this.Text = "  Cap Hole Options";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSegs)).EndInit();
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saved only here, so a cancelled edit is forgotten; setting DialogResult closes the
            // modal dialog.
            segsSaved = nudSegs.Value;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
