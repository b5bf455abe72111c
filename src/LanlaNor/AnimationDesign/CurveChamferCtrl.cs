using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the spline chamfer tool: the chamfer amount and the apply button.
    /// </summary>
    public partial class CurveChamferCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public NTxtPtxUnitPair nudPtxPairExtrude;

        public CurveChamferCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            this.nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, this.txtExtrude, this.ptxExtrude, null, 0.01f, 0);
        }

    }
}
