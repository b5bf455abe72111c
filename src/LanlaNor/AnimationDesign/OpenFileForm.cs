/*
 * Hosts an open-file dialog inside an invisible, borderless, topmost form. The constructor stores
 * the start directory and the extension. The Load handler shows the dialog at once, records the
 * chosen path in FileName and sets DialogResult. Callers should read FileName only after an OK
 * result, since it is null after Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class OpenFileForm : FrontOperationForm
    {
        public string FileName;
        private string initialDirectory;
        private string fileExtension;
        private System.ComponentModel.Container components = null;

        public OpenFileForm()
        {
            InitializeComponent();
        }

        public OpenFileForm(string initialDirectory, string fileExtension, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();

            this.initialDirectory = initialDirectory;
            this.fileExtension = fileExtension;
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OpenFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            this.ClientSize = new System.Drawing.Size(325, 23);
            this.ForeColor = System.Drawing.Color.FromArgb(27, 27, 27);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenFileForm";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.SelectGlowColorForm_Load);
            this.KeyDown += new KeyEventHandler(SelectGlowColorForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        private void SelectGlowColorForm_Load(object sender, System.EventArgs e)
        {
            // Raised while the dialog is open and lowered again on both outcomes below.
            this.CanRenderAllTime = true;
            string filter = null;
            // A null or empty extension leaves the filter null; ".abc" yields ".abc files
            // (*.abc)|*.abc".
            if (fileExtension != null && fileExtension != string.Empty)
            {
                filter = fileExtension + " files (*" + fileExtension + ")|*" + fileExtension;
            }
            MyOpenFileDialog myOpenFileDialog = new MyOpenFileDialog(graphicWindow, this, true, this.initialDirectory, filter, 0, false, false);
            DialogResult result = myOpenFileDialog.ShowMyDialog();

            if (DialogResult.OK == result)
            {
                this.CanRenderAllTime = false;
                this.FileName = myOpenFileDialog.FileName;
                // Assigning DialogResult closes the form when it was shown modally, returning
                // control to the caller.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.CanRenderAllTime = false;
                this.FileName = null;
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Empty handler, so key presses on this form have no effect.
        /// </summary>
        private void SelectGlowColorForm_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
