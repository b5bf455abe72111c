using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One row of the tool customizing form: the tool's name and element type, its four hot key
    /// labels, the mouse button and the enabled and smart-tips check boxes. A row can also serve
    /// as a group title.
    /// </summary>
    public partial class ToolCustomizeControl : UserControl
    {
        private ToolCustomizeForm form;

        public ToolCustomizeControl(ToolCustomizeForm form)
        {
            this.InitializeComponent();
            this.form = form;
        }

        /// <summary>
        /// Turns the row into a group title: the group name over the whole row in the group colour.
        /// </summary>
        public void SetAsTitleStyle(string title, Color backColor)
        {
            this.RemoveControls();
            this.lblElementType.Visible = false;
            this.BackColor = backColor;
            this.lblOperationName.Text = title;
            this.lblOperationName.Font = new Font(this.lblOperationName.Font, FontStyle.Bold);
            this.lblOperationName.Width = this.Width - this.lblOperationName.Left;
        }

        /// <summary>
        /// Removes the key, mouse button and check box controls, leaving the name labels, for rows
        /// that only show or pick a tool.
        /// </summary>
        public void RemoveControls()
        {
            Control[] editors = new Control[] { this.lblKey1, this.lblKey2, this.lblKey3, this.lblKey4, this.cmbxMouseBtn, this.cbxEnabled, this.cbxShowInSmartTips };
            foreach (Control c in editors)
            {
                this.Controls.Remove(c);
            }
        }
    }
}
