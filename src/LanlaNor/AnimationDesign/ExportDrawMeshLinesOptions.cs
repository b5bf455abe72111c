/*
 * Offers a modal choice of which mesh line sets to export. Each export button raises one public
 * flag and sets DialogResult to OK, which ends a modal ShowDialog call so the caller can read
 * exportBoth, exportGuideLines or exportNormalLines afterwards. Cancel sets only DialogResult,
 * leaving every flag at its default false.
 */
using LanlaNor;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ExportDrawMeshLinesOptions : FrontOperationForm
    {
        /// <summary>
        /// Only its own button sets this flag, and that button does not also raise the guide or
        /// normal flags, so callers must test it separately.
        /// </summary>
        public bool exportBoth;

        public bool exportGuideLines;

        public bool exportNormalLines;

        private Button btnBothLines;

        private Button btnGuideLines;

        private Button btnNormalLines;

        private Button btnCancel;

        private System.ComponentModel.Container components = null;

        public ExportDrawMeshLinesOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
            // Runs before the call below because the button fields stay null until
            // InitializeComponent creates them.
            this.InitializeComponent();
            CheckBoxTwin.Create(new Control[]
            {
            this.btnBothLines,
            this.btnCancel,
            this.btnGuideLines,
            this.btnNormalLines
            });
            base.ScaleUI_Core();
        }

        protected override void ScaleUI()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.btnBothLines = new Button();
            this.btnGuideLines = new Button();
            this.btnNormalLines = new Button();
            this.btnCancel = new Button();
            //
            // btnBothLines
            // 
            this.btnBothLines.Location = new Point(7, 12);
            this.btnBothLines.Name = "btnBothLines";
            this.btnBothLines.Size = new Size(269, 26);
            this.btnBothLines.TabIndex = 2;
            this.btnBothLines.Text = "Export Both Lines";
            this.btnBothLines.UseVisualStyleBackColor = true;
            this.btnBothLines.Click += new EventHandler(this.btnBothLines_Click);
            //
            // btnGuideLines
            // 
            this.btnGuideLines.Location = new Point(7, 46);
            this.btnGuideLines.Name = "btnGuideLines";
            this.btnGuideLines.Size = new Size(269, 26);
            this.btnGuideLines.TabIndex = 3;
            this.btnGuideLines.Text = "Export Guide Lines";
            this.btnGuideLines.UseVisualStyleBackColor = true;
            this.btnGuideLines.Click += new EventHandler(this.btnGuideLines_Click);
            //
            // btnNormalLines
            // 
            this.btnNormalLines.Location = new Point(7, 80);
            this.btnNormalLines.Name = "btnNormalLines";
            this.btnNormalLines.Size = new Size(269, 26);
            this.btnNormalLines.TabIndex = 4;
            this.btnNormalLines.Text = "Export  NormalLines";
            this.btnNormalLines.UseVisualStyleBackColor = true;
            this.btnNormalLines.Click += new EventHandler(this.btnNormalLines_Click);
            //
            // btnCancel
            // 
            this.btnCancel.Location = new Point(7, 126);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(119, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // ExportDrawMeshLinesOptions
            // 
            base.AutoScaleDimensions = new SizeF(8f, 16f);
            base.ClientSize = new Size(281, 164);
            base.ControlBox = false;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnNormalLines);
            base.Controls.Add(this.btnGuideLines);
            base.Controls.Add(this.btnBothLines);
            this.ForeColor = Color.Black;
            base.Name = "ExportDrawMeshLinesOptions";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export Lines Into Scene";
            base.ResumeLayout(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnBothLines_Click(object sender, EventArgs e)
        {
            this.exportBoth = true;
            // Flags are only ever set true here, never cleared, so reusing one instance can leave
            // more than one flag true.
            base.DialogResult = DialogResult.OK;
        }

        private void btnGuideLines_Click(object sender, EventArgs e)
        {
            this.exportGuideLines = true;
            base.DialogResult = DialogResult.OK;
        }

        private void btnNormalLines_Click(object sender, EventArgs e)
        {
            this.exportNormalLines = true;
            base.DialogResult = DialogResult.OK;
        }
    }
}
