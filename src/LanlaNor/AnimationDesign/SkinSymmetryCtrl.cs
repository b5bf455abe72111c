using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the skin symmetry tool: the mirror axis, offset and matching threshold,
    /// and the buttons copying weights left to right or right to left.
    /// </summary>
    public partial class SkinSymmetryCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private SkinModControl parent;
        public SkinSymmetryCtrl(AnimationDesignForm mainForm, SkinModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
