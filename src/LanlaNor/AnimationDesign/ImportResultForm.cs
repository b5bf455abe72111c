/*
 * Shows a read-only summary of an import: the constructor puts the three counts on one label line,
 * then AppendNames builds titled name sections for the scrolling box. OK is both accept and cancel
 * button, so Enter and Escape both close with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Reports what an import added to the library: the numbers of objects, animations and play
    /// sets, and the studios, projects and groups they went into.
    /// </summary>
    public class ImportResultForm : FrontOperationForm
    {
        private System.Windows.Forms.Label lblCounts;
        private System.Windows.Forms.TextBox txtNames;
        private System.Windows.Forms.Button btnOK;

        public ImportResultForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, int numCharactersImported, int numAnimationsImported, int numPlaySetsImported,
            System.Collections.ArrayList studioNames, System.Collections.ArrayList projectNames, System.Collections.ArrayList groupNames)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.lblCounts.Text = "Objects: " + numCharactersImported + "    Animations: " + numAnimationsImported + "    Play sets: " + numPlaySetsImported;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Sections keep this fixed order, and each title is written even when its list is null
            // or empty.
            AppendNames(sb, "Studios", studioNames);
            AppendNames(sb, "Projects", projectNames);
            AppendNames(sb, "Groups", groupNames);
            this.txtNames.Text = sb.ToString();
        }

        private static void AppendNames(System.Text.StringBuilder sb, string title, System.Collections.ArrayList names)
        {
            // CR LF ends each line so the multiline TextBox breaks there; a studio list holding
            // "A" gives "Studios:\r\n    A\r\n".
            sb.Append(title).Append(":\r\n");
            if (names != null)
            {
                foreach (object name in names)
                {
                    sb.Append("    ").Append(name).Append("\r\n");
                }
            }
        }


        private void InitializeComponent()
        {
            this.lblCounts = new System.Windows.Forms.Label();
            this.txtNames = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblCounts.Location = new System.Drawing.Point(12, 12);
            this.lblCounts.Name = "lblCounts";
            this.lblCounts.Size = new System.Drawing.Size(336, 18);
            this.txtNames.Location = new System.Drawing.Point(12, 36);
            this.txtNames.Name = "txtNames";
            this.txtNames.Size = new System.Drawing.Size(336, 160);
            this.txtNames.Multiline = true;
            this.txtNames.ReadOnly = true;
            this.txtNames.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(268, 206);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(360, 244);
            this.Controls.Add(this.lblCounts);
            this.Controls.Add(this.txtNames);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportResultForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Result";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
