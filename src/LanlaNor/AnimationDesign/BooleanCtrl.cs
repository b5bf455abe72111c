using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the boolean tool: component A (picked in the list) and B (picked in the
    /// scene), the operation (union, subtract either way, intersect, split, cut, chop, add,
    /// refine, remove inside or outside) and what happens to B and the materials.
    /// </summary>
    public partial class BooleanCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private ComponentModControl parent;
        public BooleanCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
