/*
 * Runs the bake behind a progress form. Loading the form starts the operation's DoAction on a new
 * thread, and a timer polls the operation's dataInitializingProgress fraction to resize a bar
 * label. The quit button sets the character holder's cancel flag after a yes/no prompt. The worker
 * thread writes the shared progress value and the form only reads it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp
    {
        /// <summary>
        /// Wait form of the normal map bake: starts DoAction on a side thread when shown and shows
        /// the operation's dataInitializingProgress. The quit button asks the bake to stop.
        /// </summary>
        private class BodyPaintWaitFormDerived : BodyPaintWaitForm
        {
            ComponentNormalMapOp operation;

            public BodyPaintWaitFormDerived(ComponentNormalMapOp operation, BaseGraphicWindow graphicWindow)
                : base("Please wait while initializing data...", graphicWindow, null)
            {
                this.operation = operation;
                // Progress is kept on the operation, so it is reset here before the form's timer
                // first reads it.
                this.operation.dataInitializingProgress = 0;
            }

            protected override void BodyPaintWaitForm_Load(object sender, EventArgs e)
            {
                base.BodyPaintWaitForm_Load(sender, e);
                thread = new Thread(new ThreadStart(operation.DoAction));
                thread.Start();
            }

            protected override void BodyPaintWaitForm_Closed(object sender, EventArgs e)
            {
                operation.processForm = null;
                base.BodyPaintWaitForm_Closed(sender, e);
            }

            protected override void button1_Click(object sender, EventArgs e)
            {
                if (operation.componentA != null && operation.componentA.characterHolder != null)
                {
                    if (DialogResult.Yes == operation.modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to quite the current operation?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // This only requests a stop; the worker abandons the bake at its next
                        // check of the flag.
                        operation.componentA.characterHolder.quitingBodyPaintDataSetup = true;
                    }
                }
            }

            protected override void timer_Tick(object sender, EventArgs e)
            {
                // The fraction is clamped to 0..1, e.g. 0.25 with a barLength of 200 gives a width
                // of (int)50.5 = 50.
                float progress = Math.Max(0f, Math.Min(1f, operation.dataInitializingProgress));
                // The bar is resized only when progress moves by more than 0.001.
                if (Math.Abs(progress - progressPrev) > 0.001f)
                {
                    progressPrev = progress;
                    lblProgressBar.Width = (int)(barLength * progressPrev + 0.5f);
                }
                base.timer_Tick(sender, e);
            }
        }
    }
}
