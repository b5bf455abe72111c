using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of skin weight painting: the weight added per stroke and whether painting
    /// goes through to back faces.
    /// </summary>
    public partial class SkinPaintCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private SkinModControl parent;
        public SkinPaintCtrl(AnimationDesignForm mainForm, SkinModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
