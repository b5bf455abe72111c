/*
 * A list tile whose single label fills it; SetAsTitleStyle turns it into a bold group heading on a
 * coloured background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One tile of the stream line tool list: the tool name, or a group title in the group colour.
    /// </summary>
    public class BasicStreamLineToolControl : UserControl
    {
        public Label lblOperationName;

        public BasicStreamLineToolControl()
        {
            this.InitializeComponent();
        }

        public void SetAsTitleStyle(string title, Color backColor)
        {
            this.BackColor = backColor;
            this.lblOperationName.Text = title;
            // Builds a bold copy of the label's current font, so calling it again keeps it bold.
            this.lblOperationName.Font = new Font(this.lblOperationName.Font, FontStyle.Bold);
        }

        private void InitializeComponent()
        {
            this.lblOperationName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblOperationName
            // 
            this.lblOperationName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOperationName.Name = "lblOperationName";
            this.lblOperationName.TabIndex = 0;
            this.lblOperationName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BasicStreamLineToolControl
            // 
            this.Controls.Add(this.lblOperationName);
            this.Name = "BasicStreamLineToolControl";
            this.Size = new System.Drawing.Size(300, 22);
            this.ResumeLayout(false);
        }
    }
}
