/*
 * Builds a small fixed dialog with two read-only text boxes and a Close button, then fills the
 * boxes with the name and ID passed to the constructor.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows a tool's display name and its internal ID (group and ID name) in boxes the user can
    /// copy from, for scripts and settings files that refer to tools by ID.
    /// </summary>
    public class ViewTooIDForm : FrontOperationForm
    {
        private Label lblName;
        private TextBox txtName;
        private Label lblID;
        private TextBox txtID;
        private Button btnClose;

        public ViewTooIDForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, string toolName, string toolID)
            : base(graphicWindow, parentForm)
        {
            // Must run before the two assignments below, because txtName and txtID stay null until
            // InitializeComponent creates them.
            this.InitializeComponent();
            this.txtName.Text = toolName;
            this.txtID.Text = toolID;
        }

        /// <summary>
        /// btnClose is both AcceptButton and CancelButton, so Enter and Escape both press Close,
        /// which sets DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblID = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblName.Location = new System.Drawing.Point(12, 12);
            this.lblName.Size = new System.Drawing.Size(50, 20);
            this.lblName.Text = "Tool";
            this.txtName.Location = new System.Drawing.Point(66, 10);
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(320, 20);
            this.lblID.Location = new System.Drawing.Point(12, 40);
            this.lblID.Size = new System.Drawing.Size(50, 20);
            this.lblID.Text = "ID";
            this.txtID.Location = new System.Drawing.Point(66, 38);
            this.txtID.ReadOnly = true;
            this.txtID.Size = new System.Drawing.Size(320, 20);
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(306, 68);
            this.btnClose.Size = new System.Drawing.Size(80, 26);
            this.btnClose.Text = "Close";
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(398, 104);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ViewTooIDForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tool ID";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
