using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the subdivide tool: smooth or linear subdivision, selection only, and the
    /// button that subdivides.
    /// </summary>
    public partial class SubdivideCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private PolygonModControl parent;
        public SubdivideCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
