using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the mesh mirror tool: the axis, and the buttons that mirror the positive
    /// side onto the negative one or back (ComponentSymmetryOp handles them).
    /// </summary>
    public partial class ComponentSymmetryCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private ComponentModControl parent;
        public ComponentSymmetryCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        /// <summary>The chosen mirror axis: 0 X, 1 Y, 2 Z.</summary>
        public int Axis
        {
            get { return this.rdbX.Checked ? 0 : (this.rdbY.Checked ? 1 : 2); }
        }

    }
}
