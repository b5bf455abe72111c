/*
 * Wraps a panel of lathe settings and turns each edit into a call on delegates that the owning
 * code assigns. The constructor binds the numeric and text inputs to helper pairs. Each pair
 * reports changes through OnNudValueChanged, which calls onInputValueChanged. The Apply and E
 * buttons forward their clicks to cbxApplyClick and btnEClick. The owner reads the current
 * settings through the read-only properties. All delegates start null, and every forwarder checks
 * for null, so unassigned hooks simply drop the event.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class CurveLatheSimpleCtrl : UserControl
    { 
        public delegate void OnInputValueChanged();
        /// <summary>
        /// Public fields rather than events, so assigning with = replaces any handler set earlier.
        /// </summary>
        public OnInputValueChanged onInputValueChanged;

        public delegate void OnInitializeMovePerTurnValue(int drag);
        public OnInitializeMovePerTurnValue onInitializeMovePerTurnValue;

        public delegate void BtnClick(object sender, EventArgs e);

        public BtnClick cbxApplyClick;
        public BtnClick btnEClick;

        NudPtxPair nudPtxPairTwists;
        NudPtxPair nudPtxPairTurns;
        public NTxtPtxUnitPair nudPtxPairMovePerTurn;
        public NudCtrlPair nudCtrlPairSegsSpin;
        public NudCtrlPair nudCtrlPairSegsCurve;

        TabControlCycler tabControlCycler;

        AnimationDesignForm mainForm;
        VertexModControl parent;

        /// <summary>
        /// Starts hidden. The owner shows it when needed.
        /// </summary>
        public CurveLatheSimpleCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent; 

            Visible = false;

            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // Array order sets the cycling order of focus: spin segments, curve segments, turns,
            // move per turn, then twists.
            tabControlCycler = new TabControlCycler(mainForm, new Control[] { nudSpinSegs, nudCurveSegs, nudNumTurn, txtAxisMove, nudNumTwist });

            nudPtxPairTwists = new NudPtxPair(nudNumTwist, ptxTwists, OnNudValueChanged, false, true, 1, 0);
            nudPtxPairTurns = new NudPtxPair(nudNumTurn, ptxTurns, OnNudValueChanged, false, true, 1, 1);

            // Only this pair takes an initialize callback. It reaches onInitializeMovePerTurnValue
            // through InitializeMovePerTurnValue.
            nudPtxPairMovePerTurn = new NTxtPtxUnitPair(mainForm, txtAxisMove, ptxMovePerTurn, OnNudValueChanged, null, .01f, 0, InitializeMovePerTurnValue);


            // All three change callbacks go to the same forwarder, so typed, stepped and scrolled
            // edits notify the owner in the same way.
            nudCtrlPairSegsSpin = new NudCtrlPair(nudSpinSegs, panelSegsSpinParent, panelSegsSpinChild, 1);
            nudCtrlPairSegsSpin.onValueChanged = OnNudValueChanged;
            nudCtrlPairSegsSpin.onInputValueChanged = OnNudValueChanged;
            nudCtrlPairSegsSpin.onValueChangeOnScrolling = OnNudValueChanged;
            nudCtrlPairSegsSpin.refMaxCtrlDisplayValue = new ReferenceFloat(200);

            nudCtrlPairSegsCurve = new NudCtrlPair(nudCurveSegs, panelSegsCurveParent, panelSegsCurveChild, 1);
            nudCtrlPairSegsCurve.onValueChanged = OnNudValueChanged;
            nudCtrlPairSegsCurve.onInputValueChanged = OnNudValueChanged;
            nudCtrlPairSegsCurve.onValueChangeOnScrolling = OnNudValueChanged;
            nudCtrlPairSegsCurve.refMaxCtrlDisplayValue = new ReferenceFloat(200);

            // The CheckBoxTwin instances are not kept in fields; only their construction with the
            // click handlers matters here.
            new CheckBoxTwin(cbxApply, cbxApply_Click);
            new CheckBoxTwin(btnE, btnE_Click);
        }


        public void OnNudValueChanged()
        {
            if (onInputValueChanged != null)
            {
                onInputValueChanged();
            }
        }

        /// <summary>
        /// Drops sender and passes only the drag value on.
        /// </summary>
        private void InitializeMovePerTurnValue(NTxtPtxUnitPair sender, int drag)
        {
            if (onInitializeMovePerTurnValue != null)
            {
                onInitializeMovePerTurnValue(drag);
            }
        }

        /// <summary>
        /// Reads the checkbox state on each call and caches nothing.
        /// </summary>
        public bool GenerageSpline
        {
            get { return cbxGenerateSpline.Checked; }
        }

        private void cbxAutoOrient_CheckedChanged(object sender, EventArgs e)
        {
            if (onInputValueChanged!=null)
            {
                onInputValueChanged();
            }
        }

        public bool AutoOrient
        {
            get { return cbxAutoOrient.Checked; }
        }

        public bool ScaleLockedY
        {
            get { return cbxLockY.Checked; }
        }

        /// <summary>
        /// Designer wiring shares this handler between cbxLockY and cbxLockZ. It notifies only when
        /// either scale-curve combo box has a selection, because SelectedIndex is -1 when none is
        /// chosen.
        /// </summary>
        private void cbxLockY_CheckedChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex > -1 || cmbxScaleCurveZ.SelectedIndex > -1)
            {
                OnNudValueChanged();
            }
            
        }

        public bool ScaleLockedZ
        {
            get { return cbxLockZ.Checked; }
        }

        private void cbxApply_Click(object sender, EventArgs e)
        {
            if (cbxApplyClick != null)
            {
                cbxApplyClick(sender, e);
            } 
        }

        private void btnE_Click(object sender, EventArgs e)
        {
            if (btnEClick != null)
            {
                btnEClick(sender, e);
            }
        }

        public bool TabControlFocused
        {
            get { return tabControlCycler.ControlFocused; }
        }

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if mainForm.graphicWindow holds a
        /// different non-null type.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }



    }
}
