using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Small modeless form shown while a side process runs. When shown it runs the caller's
    /// starter, which starts the side thread through AbstractGraphicWindow.StartSideProcessThread;
    /// the timer shows RefProcessCount against ProcessTotalCount. Cancel asks the side thread to
    /// stop.
    /// </summary>
    public partial class ProcessStateForm : FrontOperationForm
    {
        private MethodInvoker onShownStarter;

        public ProcessStateForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, bool cancelEnabled, MethodInvoker onShownStarter)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.btnCancel.Visible = cancelEnabled;
            this.onShownStarter = onShownStarter;
            this.Shown += new EventHandler(ProcessStateForm_Shown);
            this.FormClosed += new FormClosedEventHandler(ProcessStateForm_FormClosed);
            AbstractGraphicWindow.ProcessStateForm = this;
        }

        private void ProcessStateForm_Shown(object sender, EventArgs e)
        {
            this.timer.Start();
            if (this.onShownStarter != null)
            {
                // Runs after the form has painted, so the form is visible while the starter
                // pumps messages until the side thread ends.
                this.BeginInvoke(this.onShownStarter);
            }
        }

        private void ProcessStateForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.timer.Stop();
            if (AbstractGraphicWindow.ProcessStateForm == this)
            {
                AbstractGraphicWindow.ProcessStateForm = null;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            float total = Math.Max(1f, AbstractGraphicWindow.ProcessTotalCount);
            float ratio = Math.Max(0f, Math.Min(1f, AbstractGraphicWindow.RefProcessCount.f / total));
            this.lblProgressBar.Width = (int)(this.lblProgressFrame.ClientSize.Width * ratio + 0.5f);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.lblInfo.Text = "Cancelling...";
            AbstractGraphicWindow.CancelSideProcessThread((AbstractGraphicWindow)this.graphicWindow);
        }
    }
}
