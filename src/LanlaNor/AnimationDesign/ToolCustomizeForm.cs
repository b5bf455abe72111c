/*
 * Base dialog for editing tool hot keys. The constructor builds the designer controls and then
 * hooks the form's Load event and panel1's mouse wheel. OK and Cancel set DialogResult and close
 * the form. Every other handler is an empty virtual hook for a derived form to override. Scrolling
 * has two inputs, the scroll bar and the wheel, and both end in vScrollBar1's ValueChanged, which
 * shifts panel2 inside panel1.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The tool (hot key) customizing form: a scrolling panel with one row per tool, a search box
    /// and tool list, the description box and a context menu for tool rows. The derived form fills
    /// the rows and handles the commands; FileName, Exporting and Importing tell the owner what the
    /// form was closed for.
    /// </summary>
    public partial class ToolCustomizeForm : FrontOperationForm
    {
        /// <summary>
        /// Takes no arguments, so listeners learn only that something changed, not what changed.
        /// </summary>
        public delegate void OnHotkeyChanged();
        /// <summary>Raised whenever the hot key settings in the form change.</summary>
        public OnHotkeyChanged onHotkeyChanged;

        /// <summary>
        /// Stays null unless a derived form sets it. The owner reads it together with Exporting and
        /// Importing after the dialog closes.
        /// </summary>
        public string FileName = null;
        public bool Exporting = false;
        public bool Importing = false;

        public ToolCustomizeForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            // panel1 is used on the following lines, so the designer controls have to exist before
            // the handlers are attached.
            this.InitializeComponent();
            this.Load += new EventHandler(this.ToolCustomizeForm_Load);
            // The wheel handler is attached in code rather than through the designer.
            this.panel1.MouseWheel += new MouseEventHandler(this.panel1_MouseWheel);
        }

        protected virtual void ToolCustomizeForm_Load(object sender, EventArgs e)
        {
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close, so the code that showed the dialog gets OK back.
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

        protected virtual void btnExport_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnImport_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnExportToTextFile_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnMoveUp_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnMoveDown_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scrolls the rows: panel2 moves up inside panel1 by the scroll bar value.
        /// </summary>
        protected virtual void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
        }

        protected virtual void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // A negative Top shifts the row panel upward. For example, a value of 120 puts Top at
            // -120, so the rows from 120 pixels down are the ones in view.
            this.panel2.Top = -this.vScrollBar1.Value;
        }

        protected virtual void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel-up gives a positive Delta, which lowers the value by three small steps. For
            // example, SmallChange 10 with Delta 120 gives Value - 30.
            int value = this.vScrollBar1.Value - Math.Sign(e.Delta) * this.vScrollBar1.SmallChange * 3;
            // The user can only reach Maximum - LargeChange + 1. For example, Maximum 500 and
            // LargeChange 100 give 401. Math.Max keeps this at least Minimum when LargeChange is
            // larger than the range.
            int max = Math.Max(this.vScrollBar1.Minimum, this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1);
            // Clamping keeps Value in range, because an out-of-range value would throw
            // ArgumentOutOfRangeException. When the value actually changes, ValueChanged moves
            // panel2.
            this.vScrollBar1.Value = Math.Max(this.vScrollBar1.Minimum, Math.Min(max, value));
        }

        /// <summary>
        /// These context menu hooks do nothing here; a derived form supplies their behaviour.
        /// </summary>
        protected virtual void selectToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void toggleCollapseExpandToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void collapseAllToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void expandAllToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void newCombinedToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void editRadialMenuToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void deleteCombinedToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void editCompositeToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void cloneCompositeToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void exportCompositeToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void compositeToolAssignmentInfoToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void customizeStreamLineToolToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void viewToolIDToolStripMenuItem_Click(object sender, EventArgs e) { }
        protected virtual void executeToolStripMenuItem_Click(object sender, EventArgs e) { }
    }
}
