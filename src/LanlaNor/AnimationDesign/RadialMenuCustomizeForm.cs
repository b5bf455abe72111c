using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The radial menu editor: the menus on the left, the tools that can be put on them, and the
    /// eight radial and twenty-four linear item slots of the selected menu. The derived form fills
    /// the lists and handles the edits; FileName, Exporting and Importing tell the owner what the
    /// form was closed for.
    /// </summary>
    public partial class RadialMenuCustomizeForm : FrontOperationForm
    {
        public string FileName = null;
        public bool Exporting = false;
        public bool Importing = false;

        public RadialMenuCustomizeForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ToolCustomizeForm_Closing);
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected virtual void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected virtual void btnReset_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnResetSelected_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnExport_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnImport_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnSetAsViewportMenu_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnClearViewportMenu_Click(object sender, EventArgs e)
        {
        }

        protected virtual void ToolCustomizeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        protected virtual void listViewMenuItems_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Accepts a drag onto the item list as a move.
        /// </summary>
        private void listViewMenuItems_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        protected virtual void btnNewGroup_Click(object sender, EventArgs e)
        {
        }

        protected virtual void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void newToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
    }
}
