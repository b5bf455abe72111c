using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Modal wait form shown while a long process runs on a side thread. The side thread reports
    /// progress through its owner and calls CloseForm when done; the timer, on the UI thread,
    /// redraws the bar and closes the form. The button asks to quit the process.
    /// </summary>
    public partial class BodyPaintWaitForm : FrontOperationForm, IMessageFilter
    {
        public delegate void MouseAction(MouseEventArgs e);
        public event MouseAction MouseDownAction;
        public event MouseAction MouseMoveAction;
        public event MouseAction MouseUpAction;

        protected Thread thread;
        protected float progressPrev = 0;
        protected int barLength;
        private volatile bool closeRequested = false;
        private volatile string infoString = null;
        private bool mouseHookStarted = false;

        public BodyPaintWaitForm(string info, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.lblInfo.Text = info;
            this.barLength = this.lblProgressFrame.Width;
            this.lblProgressBar.Width = 0;
            this.Load += new EventHandler(BodyPaintWaitForm_Load);
            this.Closed += new EventHandler(BodyPaintWaitForm_Closed);
            this.FormClosed += new FormClosedEventHandler(OnFormClosed_Internal);
        }

        protected virtual void BodyPaintWaitForm_Load(object sender, EventArgs e)
        {
            this.progressPrev = 0;
            this.timer.Start();
        }

        protected virtual void BodyPaintWaitForm_Closed(object sender, EventArgs e)
        {
            this.timer.Stop();
            if (this.mouseHookStarted)
            {
                Application.RemoveMessageFilter(this);
                this.mouseHookStarted = false;
            }
        }

        private void OnFormClosed_Internal(object sender, FormClosedEventArgs e)
        {
            this.Form_Closed(sender, e);
        }

        protected virtual void Form_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The quit button. The base only closes; owners that run a side thread override it to
        /// ask that thread to stop.
        /// </summary>
        protected virtual void button1_Click(object sender, EventArgs e)
        {
            this.CloseForm();
        }

        /// <summary>
        /// Safe from any thread: the form closes on the next timer tick.
        /// </summary>
        public void CloseForm()
        {
            this.closeRequested = true;
        }

        /// <summary>
        /// Safe from any thread: the text is shown on the next timer tick.
        /// </summary>
        public void SetInfoString(string info)
        {
            this.infoString = info;
        }

        protected virtual void EndPrograme()
        {
            this.timer.Stop();
            this.Close();
        }

        protected virtual void timer_Tick(object sender, EventArgs e)
        {
            string info = this.infoString;
            if (info != null)
            {
                this.infoString = null;
                this.lblInfo.Text = info;
            }
            if (this.closeRequested)
            {
                this.closeRequested = false;
                this.EndPrograme();
            }
        }

        /// <summary>
        /// Passes the application's mouse messages to MouseDownAction, MouseMoveAction and
        /// MouseUpAction while the form is open, so the views can still be navigated.
        /// </summary>
        public void StartMouseHook()
        {
            if (!this.mouseHookStarted)
            {
                Application.AddMessageFilter(this);
                this.mouseHookStarted = true;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205, WM_MBUTTONDOWN = 0x207, WM_MBUTTONUP = 0x208;
            MouseButtons button = MouseButtons.None;
            MouseAction action = null;
            switch (m.Msg)
            {
                case WM_MOUSEMOVE: action = this.MouseMoveAction; button = Control.MouseButtons; break;
                case WM_LBUTTONDOWN: action = this.MouseDownAction; button = MouseButtons.Left; break;
                case WM_RBUTTONDOWN: action = this.MouseDownAction; button = MouseButtons.Right; break;
                case WM_MBUTTONDOWN: action = this.MouseDownAction; button = MouseButtons.Middle; break;
                case WM_LBUTTONUP: action = this.MouseUpAction; button = MouseButtons.Left; break;
                case WM_RBUTTONUP: action = this.MouseUpAction; button = MouseButtons.Right; break;
                case WM_MBUTTONUP: action = this.MouseUpAction; button = MouseButtons.Middle; break;
                default: return false;
            }
            Control target = Control.FromHandle(m.HWnd);
            if (action == null || target == null || target == this || this.Contains(target))
            {
                return false;
            }
            Point p = target.PointToClient(Control.MousePosition);
            action(new MouseEventArgs(button, 1, p.X, p.Y, 0));
            return false;
        }
    }
}
