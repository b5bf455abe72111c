/*
 * Collects the border bridge options and turns any edit into one parameterless notification
 * through onInputValueChanged. The constructor adds a slider strip to the segment panel and pairs
 * it with the segment box. It hooks the style, twist and option controls to a shared handler,
 * which lets only the radio button that becomes checked notify. The connect-order check boxes are
 * unchecked on each click and passed on as separate up and down events. The read-only properties
 * query the controls each time, so the operation always sees the current values.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the border bridge tool: segments, straight or curved bridge, twist at both
    /// ends, connection order and vertex hints, path and scale curves along the bridge. The
    /// operation reads the values and handles the buttons.
    /// </summary>
    public partial class BorderBridgeCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public delegate void CbxClick(object sender, EventArgs e);
        public delegate void OnInputValueChanged();
        public event CbxClick cbxConnectOrderUpClick;
        public event CbxClick cbxConnectOrderDownClick;
        /// <summary>
        /// A plain delegate field, not an event, so assigning it replaces any earlier listener;
        /// null means edits go unreported.
        /// </summary>
        public OnInputValueChanged onInputValueChanged;
        public NudCtrlPair nudCtrlPairSegs;
        private Panel panelSegsChild;

        public BorderBridgeCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            this.panelSegsChild = new Panel();
            this.panelSegsChild.BackColor = System.Drawing.Color.SteelBlue;
            this.panelSegsChild.Size = new System.Drawing.Size(6, 18);
            this.panelSegsParent.Controls.Add(this.panelSegsChild);
            this.nudCtrlPairSegs = new NudCtrlPair(this.nudSegs, this.panelSegsParent, this.panelSegsChild, 1);
            // Both committed value changes and typed input on the segment pair go to the
            // parameterless OnValueChanged, so the operation cannot tell them apart.
            this.nudCtrlPairSegs.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnValueChanged);
            this.nudCtrlPairSegs.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnValueChanged);
            // The segment pair's display maximum is set to 100.
            this.nudCtrlPairSegs.refMaxCtrlDisplayValue = new ReferenceFloat(100);
            // The cast chain allows only radio buttons, check boxes and NumericUpDowns in this
            // array; any other control type would fail the NumericUpDown cast.
            foreach (Control c in new Control[] { this.rdbStraight, this.rdbCurved, this.nudTwistA, this.nudTwistB, this.cbxReverseOrder, this.cbxUseVertexHint, this.cbxSplineTangentSpace, this.cbxScaleAtCorners })
            {
                if (c is RadioButton) ((RadioButton)c).CheckedChanged += new EventHandler(this.OnValueChanged);
                else if (c is CheckBox) ((CheckBox)c).CheckedChanged += new EventHandler(this.OnValueChanged);
                else ((NumericUpDown)c).ValueChanged += new EventHandler(this.OnValueChanged);
            }
            this.cbxConnectOrderUp.Click += new EventHandler(this.cbxConnectOrder_Click);
            this.cbxConnectOrderDown.Click += new EventHandler(this.cbxConnectOrder_Click);
        }

        /// <summary>
        /// Each property reads its control at call time; nothing is cached, so there is no stale
        /// state to keep in sync.
        /// </summary>
        public int Segments { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudSegs); } }
        public bool CurvedStyle { get { return this.rdbCurved.Checked; } }
        public float TwistA { get { return (float)this.nudTwistA.Value; } }
        public float TwistB { get { return (float)this.nudTwistB.Value; } }
        public bool ReverseOrder { get { return this.cbxReverseOrder.Checked; } }
        public bool UseVertexHint { get { return this.cbxUseVertexHint.Checked; } }
        public bool UsingSplineTangentSpaceMatrix { get { return this.cbxSplineTangentSpace.Checked; } }
        public bool ScaleAtLineListCorners { get { return this.cbxScaleAtCorners.Checked; } }

        private void OnValueChanged()
        {
            if (this.onInputValueChanged != null)
            {
                this.onInputValueChanged();
            }
        }

        /// <summary>
        /// A radio switch raises CheckedChanged on both the button that clears and the one that
        /// sets. Skipping the cleared one gives one notification per style change.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb == null || rdb.Checked)
            {
                this.OnValueChanged();
            }
        }

        /// <summary>
        /// The order buttons act as push buttons: each click is passed on and the button pops up.
        /// </summary>
        private void cbxConnectOrder_Click(object sender, EventArgs e)
        {
            ((CheckBox)sender).Checked = false;
            // Any sender that is not the up button is routed to the down event.
            CbxClick handler = sender == this.cbxConnectOrderUp ? this.cbxConnectOrderUpClick : this.cbxConnectOrderDownClick;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
