using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the UV deform tool. The tool takes no options from this panel (no caller reads one);
    /// it shows the tool's name and holds its place among the option panels.
    /// </summary>
    public partial class UVDeformCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private ComponentModControl parent;
        public UVDeformCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
