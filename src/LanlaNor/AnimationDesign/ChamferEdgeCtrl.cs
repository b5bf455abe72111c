using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the edge chamfer tool: chamfer width, segments and offset segments, the
    /// profile (rounded or flat, optionally along a spline), corner handling (refine or chop),
    /// hard or soft edges, and the per-vertex or per-edge weight editing. ChamferEdgeOp reads the
    /// values and supplies the weight commands through the delegates.
    /// </summary>
    public partial class ChamferEdgeCtrl : ToolOptionControl
    {
        public delegate void OnExtrudStyleChanged();
        public delegate void OnExtrudValueChanged();
        public delegate void OnWeightModeChanged();
        public delegate void ResetWeight();
        public delegate void ClearSelection();
        public delegate void InverseSelection();
        public OnExtrudStyleChanged onExtrudStyleChanged;
        public OnExtrudValueChanged onExtrudValueChanged;
        public OnWeightModeChanged onWeightModeChanged;
        public ResetWeight resetWeight;
        public ClearSelection clearSelection;
        public InverseSelection inverseSelection;

        public NTxtPtxUnitPair nudPtxPairExtrude;
        private NudValueChangeEventor nudValueChangeEventorSeg;
        private NudValueChangeEventor nudValueChangeEventorOffset;
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;

        public ChamferEdgeCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

            this.nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, this.txtExtrude, this.ptxExtrude, new NTxtPtxUnitPair.OnValueChanged(this.OnValueChanged), 0.01f, 0);
            this.nudPtxPairExtrude.ptxMouseDisabled = true;
            this.nudValueChangeEventorSeg = new NudValueChangeEventor(this.nudSeg, this.OnValueChanged);
            this.nudValueChangeEventorOffset = new NudValueChangeEventor(this.nudOffsetSeg, this.OnValueChanged);
            CheckBoxTwin.Create(new Control[] { this.btnExtrude, this.btnPreview });
            this.UpdateOptionCheded();
        }

        public bool Rounded { get { return this.rdbRounded.Checked; } }
        public bool Flat { get { return this.rdbFlat.Checked; } }
        public bool Refine { get { return this.rdbRefine.Checked; } }
        public bool ReverseSpline { get { return this.cbxReverseSpline.Checked; } }
        public bool InverseOffset { get { return this.cbxInverseOffset.Checked; } }

        /// <summary>A flat chamfer can follow the profile of a spline.</summary>
        public bool UseSpline
        {
            get { return this.cbxUseSpline.Checked; }
            set { this.cbxUseSpline.Checked = value; }
        }

        /// <summary>
        /// Enables the options that apply to the checked profile: spline options only for flat
        /// chamfers, offset segments only for rounded ones.
        /// </summary>
        public void UpdateOptionCheded()
        {
            this.cbxUseSpline.Enabled = this.rdbFlat.Checked;
            this.cbxReverseSpline.Enabled = this.rdbFlat.Checked && this.cbxUseSpline.Checked;
            this.nudOffsetSeg.Enabled = this.rdbRounded.Checked;
        }

        private void OnValueChanged()
        {
            if (this.onExtrudValueChanged != null)
            {
                this.onExtrudValueChanged();
            }
        }

        private void OnStyleChanged(object sender, EventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb != null && !rdb.Checked)
            {
                return;
            }
            this.UpdateOptionCheded();
            if (this.onExtrudStyleChanged != null)
            {
                this.onExtrudStyleChanged();
            }
        }

        /// <summary>
        /// Vertex and edge weight modes exclude each other.
        /// </summary>
        private void cbxWeightMode_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                (cbx == this.cbxVertex ? this.cbxEdge : this.cbxVertex).Checked = false;
            }
            if (this.onWeightModeChanged != null)
            {
                this.onWeightModeChanged();
            }
        }

        private void btnResetWeight_Click(object sender, EventArgs e)
        {
            if (this.resetWeight != null) this.resetWeight();
        }

        private void btnClearSelection_Click(object sender, EventArgs e)
        {
            if (this.clearSelection != null) this.clearSelection();
        }

        private void btnInverseSelection_Click(object sender, EventArgs e)
        {
            if (this.inverseSelection != null) this.inverseSelection();
        }
    }
}
