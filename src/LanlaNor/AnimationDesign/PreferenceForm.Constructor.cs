/*
 * Builds the dialog, wraps its controls in helpers and starts a repeating timer. It subscribes to
 * activation events of both this form and the main window, then stops the timer and detaches the
 * main window's handlers when the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm
    {
        public PreferenceForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            this.CreateControlHelpers();
            // Keeps the dialog above the main window while either of them has the focus.
            this.Activated += new EventHandler(Form_Activated);
            this.Deactivate += new EventHandler(Form_Deactivate);
            graphicWindow.mainForm.Activated += new EventHandler(mainForm_Activated);
            graphicWindow.mainForm.Deactivate += new EventHandler(mainForm_Deactivate);
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Start();
            this.FormClosed += delegate
            {
                this.timer.Stop();
                // A new delegate over the same method and target compares equal, so this removes
                // the handler added above.
                graphicWindow.mainForm.Activated -= new EventHandler(mainForm_Activated);
                graphicWindow.mainForm.Deactivate -= new EventHandler(mainForm_Deactivate);
            };
        }
    }
}
