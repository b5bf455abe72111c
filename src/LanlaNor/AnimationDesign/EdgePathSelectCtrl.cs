using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the edge path selection: along a path, select runs of Length edges with Gap
    /// edges between them, starting Offset edges in.
    /// </summary>
    public partial class EdgePathSelectCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public EdgePathSelectCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        public int Length { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudLength); } }
        public int Gap { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudGap); } }
        public int Offset { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudOffset); } }
    }
}
