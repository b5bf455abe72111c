using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the subdivision edge selection: the subdivision level whose edges are
    /// selected.
    /// </summary>
    public partial class SubEdgeSelectCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public SubEdgeSelectCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        public int Level { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudLevel); } }
    }
}
