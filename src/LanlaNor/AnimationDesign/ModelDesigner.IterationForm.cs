/*
 * Runs one iterative job on a background thread behind a wait form and shows its progress. The job
 * receives the form and uses it both ways: it polls exiting to stop early and writes
 * dataInitializingProgress and iteratingPos. A UI timer reads those fields and redraws the bar and
 * the iteration label only when the values change. Polulate can load a new job into an open form,
 * resetting the counters. Closing the form raises exiting and then calls the caller's close
 * callback.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// Wait form that runs an iterative process (relax, unfold, pull) on a side thread. The
        /// process reads exiting to stop early and writes dataInitializingProgress and
        /// iteratingPos, which the timer shows.
        /// </summary>
        public partial class IterationForm : BodyPaintWaitForm
        {
            /// <summary>
            /// The job receives the form itself, so it can read exiting and report progress while
            /// it runs.
            /// </summary>
            public delegate void IterationFunction(IterationForm iterationForm, object[] paramObjects);
            public delegate void OnFormColosed();

            private IterationFunction iterationFunction;
            private OnFormColosed onFormClosed;
            private object[] paramObjects;
            private float processPos;
            /// <summary>Set by the Stop button; the process stops at its next check.</summary>
            public volatile bool exiting = false;
            /// <summary>
            /// These fields are written by the job thread and read by the timer on the UI thread;
            /// volatile makes each read see the latest write.
            /// </summary>
            public volatile float dataInitializingProgress = 0;
            public volatile int iteratingPos = 0;
            /// <summary>
            /// A form the caller closes itself after several processes, so processes do not close it.
            /// </summary>
            public bool isStandAloneForm = false;
            /// <summary>
            /// Starting at -1, which differs from the initial iteratingPos of 0, makes the first
            /// tick draw "Iteration 0".
            /// </summary>
            private int iteratingPosPrev = -1;
            private volatile string progressPosString = null;

            /// <summary>
            /// With this overload, processPos is -1 and the stop-automatically checkbox is hidden.
            /// </summary>
            public IterationForm(IterationFunction iterationFunction, OnFormColosed onFormClosed, object[] paramObjects, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : this(iterationFunction, onFormClosed, paramObjects, -1, false, graphicWindow, parentForm)
            {
            }

            public IterationForm(IterationFunction iterationFunction, OnFormColosed onFormClosed, object[] paramObjects, float processPos, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : this(iterationFunction, onFormClosed, paramObjects, processPos, false, graphicWindow, parentForm)
            {
            }

            public IterationForm(IterationFunction iterationFunction, OnFormColosed onFormClosed, object[] paramObjects, float processPos, bool finiteLoopVisible, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base("Processing...", graphicWindow, parentForm)
            {
                this.InitializeComponent();
                this.Polulate(iterationFunction, onFormClosed, paramObjects, processPos);
                // This line has to come after InitializeComponent, because the checkbox does not
                // exist before it runs.
                this.cbxFiniteLoop.Visible = finiteLoopVisible;
            }

            /// <summary>
            /// True when the user ticked "Stop automatically", so an open-ended loop ends on
            /// convergence.
            /// </summary>
            public bool autoStopEnabled
            {
                // The designer checks this box by default, so the property returns true even while
                // the box is hidden.
                get { return this.cbxFiniteLoop.Checked; }
            }

            /// <summary>
            /// Loads the next process into the form, so one open form can run several in turn.
            /// </summary>
            public void Polulate(IterationFunction iterationFunction, OnFormColosed onFormClosed, object[] paramObjects, float processPos)
            {
                this.iterationFunction = iterationFunction;
                this.onFormClosed = onFormClosed;
                this.paramObjects = paramObjects;
                this.processPos = processPos;
                this.dataInitializingProgress = 0;
                this.iteratingPos = 0;
                // Resetting the previous position makes the next tick redraw the label for the new
                // job.
                this.iteratingPosPrev = -1;
            }

            /// <summary>
            /// Runs the loaded process on the calling thread.
            /// </summary>
            public void PerformAction()
            {
                // Without a function, the thread ends at once and the form stays open until it is
                // closed.
                if (this.iterationFunction != null)
                {
                    this.iterationFunction(this, this.paramObjects);
                }
            }

            public void SetCbxFiniteLoopVisible(bool visible)
            {
                // The job thread may call this method, and controls may only be changed on the UI
                // thread, so the change is posted there.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(delegate { this.cbxFiniteLoop.Visible = visible; }));
                }
                else
                {
                    this.cbxFiniteLoop.Visible = visible;
                }
            }

            public void SetProgressPosString(string str)
            {
                // The text is shown only on the next tick where iteratingPos has changed, because
                // the label is redrawn only then.
                this.progressPosString = str;
            }

            protected override void BodyPaintWaitForm_Load(object sender, EventArgs e)
            {
                base.BodyPaintWaitForm_Load(sender, e);
                // The stop flag is cleared before the thread starts, so the job does not see a
                // stop request on its first check.
                this.exiting = false;
                this.thread = new Thread(new ThreadStart(this.PerformAction));
                // As a background thread, it does not keep the application alive when the
                // application exits.
                this.thread.IsBackground = true;
                this.thread.Start();
            }

            protected override void button1_Click(object sender, EventArgs e)
            {
                this.exiting = true;
            }

            protected override void Form_Closed(object sender, EventArgs e)
            {
                // The job stops at its next check of exiting; the close callback runs straight
                // away, not after the job ends.
                this.exiting = true;
                if (this.onFormClosed != null)
                {
                    this.onFormClosed();
                }
                base.Form_Closed(sender, e);
            }

            protected override void timer_Tick(object sender, EventArgs e)
            {
                // Progress is clamped to 0..1; with a bar length of 200, a progress of 0.4 gives a
                // width of (int)(80 + 0.5) = 80.
                float progress = Math.Max(0f, Math.Min(1f, this.dataInitializingProgress));
                if (Math.Abs(progress - this.progressPrev) > 0.001f)
                {
                    this.progressPrev = progress;
                    this.lblProgressBar.Width = (int)(this.barLength * progress + 0.5f);
                }
                int pos = this.iteratingPos;
                if (pos != this.iteratingPosPrev)
                {
                    this.iteratingPosPrev = pos;
                    this.lblIteration.Text = (this.progressPosString != null ? this.progressPosString + "  " : string.Empty) + "Iteration " + pos.ToString();
                }
                base.timer_Tick(sender, e);
            }
        }
    }
}
