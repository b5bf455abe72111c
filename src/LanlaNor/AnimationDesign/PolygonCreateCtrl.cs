using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the polygon creation tool. The tool takes no options from this panel (no caller reads one);
    /// it shows the tool's name and holds its place among the option panels.
    /// </summary>
    public partial class PolygonCreateCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private PolygonModControl parent;
        public PolygonCreateCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
