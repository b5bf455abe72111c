/*
 * Holds the number of segments new retopology strips get, in a numeric box limited to 1..1000 and
 * starting at 1. The Segments property reads and writes it through My3DUtil's helpers.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the retopology tool: the number of segments new strips get.
    /// </summary>
    public partial class RetopoCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public RetopoCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // The panel starts hidden.
            this.Visible = false;
        }

        public int Segments
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(this.nudSegments); }
            set { My3DUtil.SetNudControlValue((decimal)value, this.nudSegments); }
        }
    }
}
