using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the surface cut tool: whether cuts snap to edge middle points.
    /// </summary>
    public partial class SurfaceCutOperationCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private PolygonModControl parent;
        public SurfaceCutOperationCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
