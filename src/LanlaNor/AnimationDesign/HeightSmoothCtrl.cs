using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the height smooth tool: its button smooths the heights of the selected
    /// vertices (HeightSmoothOp handles it).
    /// </summary>
    public partial class HeightSmoothCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public HeightSmoothCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
