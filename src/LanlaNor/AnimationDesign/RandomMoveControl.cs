/*
 * Hosts the random-move parameter panel that the designer builds, starting hidden and registered
 * with the main form for shift focus. The amount text box and its scale picture are wrapped in an
 * NTxtUnitPair that starts at zero, and its callback is passed on to whoever assigned
 * onInitializeTubeRadiusValue.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class RandomMoveControl : UserControl
    {
        public delegate void OnInitializeTubeRadiusValue();
        public OnInitializeTubeRadiusValue onInitializeTubeRadiusValue;
        /// <summary>
        /// Reports the hidden toggle's check state, which starts checked, rather than the control's
        /// own enabled state.
        /// </summary>
        public bool Enabled { get { return cbxEnabled.Checked; } }
        private ArrayList gbxParams_Controls = new ArrayList();
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private BodyModControl parent;
        public NTxtUnitPair nTxtPairRadius;

        public RandomMoveControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

            // Runs after InitializeComponent, so the list snapshots every child the designer added
            // to the group box.
            foreach (System.Windows.Forms.Control control in gbxParams.Controls)
            {
                gbxParams_Controls.Add(control);
            }

            nTxtPairRadius = new NTxtUnitPair(mainForm, txtRadius, ctrlScaleRadius, 8, 4, false, null, InitializeTubeRadiusValue);
            nTxtPairRadius.Value = 0;
        }

        /// <summary>
        /// Ignores sender and drag, and does nothing when no handler is assigned.
        /// </summary>
        void InitializeTubeRadiusValue(NTxtUnitPair sender, int drag)
        {
            if (onInitializeTubeRadiusValue != null)
                onInitializeTubeRadiusValue();
        }

        private void cbxEnabled_CheckedChanged(object sender, System.EventArgs e)
        {

        }
    }
}
