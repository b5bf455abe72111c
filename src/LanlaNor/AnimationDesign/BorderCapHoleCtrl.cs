using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the cap hole tool: the number of segments of the cap.
    /// </summary>
    public partial class BorderCapHoleCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public BorderCapHoleCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
