/*
 * Owner-draws the tab headers, tints each tab page once, and turns certain labels into
 * drag-and-drop color swatches for a preference form. HandleColorLabels walks the whole control
 * tree and wires drag handlers onto blank labels whose BackColor equals Color.Green. Dropping one
 * swatch on another copies its color, then reapplies settings. CtrlFocus recursively attaches a
 * hover handler that pulls focus back to the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Security.AccessControl;
using LanlaNor;
using System.Drawing.Text;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : LanlaNor.FrontOperationForm
    {
        protected override void OnCaptionMouseUP()
        {
            // Repaints the owner-drawn tab headers after a caption mouse-up.
            tabControl1.Invalidate();
        }

        private void tp_Paint(object sender, PaintEventArgs e)
        {
            // paintedTps makes SetOffsetColor run once per tab page; every later paint of the same
            // page returns here.
            if (paintedTps.Contains(sender))
            {
                return;
            }
            paintedTps.Add(sender);

            Control ctrl = (Control)sender;
            GraphicForm.SetOffsetColor(ctrl);
        }

        protected override void ScaleUI()
        {

        }

        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            Rectangle rect = e.Bounds;
            TabPage page = tabControl1.TabPages[e.Index];
            using (SolidBrush backBrush = new SolidBrush(GraphicForm.MenuItemNormalBackColor))
            {
                e.Graphics.FillRectangle(backBrush, rect);
            }
            using (SolidBrush foreBrush = new SolidBrush(GraphicForm.MenuItemTextForeColor))
            {
                SizeF sz = e.Graphics.MeasureString(page.Text, e.Font);
                // Centers the text in the header, e.g. a 40-wide string in an 80-wide rect lands
                // at rect.X + 20.
                e.Graphics.DrawString(page.Text, e.Font, foreBrush, new PointF(rect.X + 0.5F * (rect.Width - sz.Width), rect.Y + 0.5F * (rect.Height - sz.Height)));
            }

        }
        private void HandleColorLabels()
        {
            ArrayList clrLabels = new ArrayList();

            ArrayList ctrlGroup0 = new ArrayList();
            ArrayList ctrlGroup1 = new ArrayList();
            foreach (Control item in this.Controls)
            {
                ctrlGroup1.Add(item);
            }
            // Breadth-first over depth levels: ctrlGroup1 holds the current level and ctrlGroup0
            // gathers its children. The loop ends when a level has no children.
            while (ctrlGroup1.Count > 0)
            {
                ctrlGroup0 = new ArrayList();
                foreach (Control ctrl in ctrlGroup1)
                {
                    if (ctrl is Label && ctrl.BackColor == Color.Green)
                    {
                        // A swatch must have blank or whitespace-only text, so green labels
                        // showing text are left alone.
                        if (string.IsNullOrWhiteSpace(((Label)ctrl).Text))
                        {
                            clrLabels.Add(ctrl);
                        }
                    }
                    foreach (Control item in ctrl.Controls)
                    {
                        ctrlGroup0.Add(item);
                    }
                }
                ctrlGroup1 = ctrlGroup0;
            }

            // Each call attaches the handlers again, so a second call makes every event fire
            // twice.
            foreach (Label lbl in clrLabels)
            {
                lbl.AllowDrop = true;
                lbl.MouseMove += new MouseEventHandler(lbl_MouseMove);
                lbl.DragEnter += new DragEventHandler(lbl_DragEnter);
                lbl.DragDrop += new DragEventHandler(lbl_DragDrop);
            }
        }

        private void lbl_DragEnter(object sender, DragEventArgs e)
        {
            // Only a Label payload, as sent by lbl_MouseMove, is accepted as a move.
            if (e.Data.GetDataPresent(typeof(Label)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lbl_DragDrop(object sender, DragEventArgs e)
        {
            Label fromLbl = (Label)e.Data.GetData(typeof(Label));
            Label toLbl = (Label)sender;
            // Dropping a swatch onto itself does nothing.
            if (toLbl != fromLbl)
            {
                Color srcClr = fromLbl.BackColor;
                // Only RGB is compared, so colors that differ only in alpha count as equal and
                // skip the update.
                if (toLbl.BackColor.R != srcClr.R || toLbl.BackColor.G != srcClr.G || toLbl.BackColor.B != srcClr.B)
                {
                    toLbl.BackColor = srcClr;
                    this.ApplySettings(true);

                    // The form back and fore swatches also trial-apply the color scheme with both
                    // current swatch colors.
                    if (sender == lblFormBackColor || sender == lblFormForeColor)
                    {
                        GraphicForm.formColorScheme.TrialApply(this, lblFormBackColor.BackColor, lblFormForeColor.BackColor);
                    }
                }
            }
        }



        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Rectangle rect = new Rectangle(new Point(0, 0), ((Control)sender).Size);
                // The drag starts only once the pointer leaves the label's own bounds with the
                // left button held. For a 20x20 label, e.X = 25 starts it.
                if (!rect.Contains(e.X, e.Y))
                {
                    ((Control)sender).DoDragDrop(((Control)sender), DragDropEffects.Move);
                }
            }
        }



        private void CtrlFocus(Control ctrl)
        {
            ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
            foreach (Control cc in ctrl.Controls)
            {
                // Recurses so every nested child also gets the hover handler.
                CtrlFocus(cc);
            }
        }

        private void ctrl_MouseMove(object sender, MouseEventArgs e)
        {
            // Focus is taken only on plain hover with no button pressed, so drags and clicks are
            // not disturbed.
            if (e.Button == System.Windows.Forms.MouseButtons.None && !this.ContainsFocus)
            {
                this.Focus();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
