using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool panel of the bone level: posing, bone list and hierarchy, bone scale, relinking and
    /// tailing. Each tool has a toggle button; tools with options show them in gbxParams.
    /// </summary>
    public partial class BoneModControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        public MoveBoneControl moveBoneControl;
        public BoneListCtrl boneListCtrl;
        public BoneHierarchyCtrl boneHierarchyCtrl;
        public BoneScaleCtrl boneScaleCtrl;

        public BoneModControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            // The panel registers with the main form before its option panels are built; each
            // option panel registers itself in its own constructor.
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            // The option panels all sit at the origin of gbxParams and overlap; the tool whose
            // button is checked shows its own panel.
            this.moveBoneControl = new MoveBoneControl(this.mainForm, this);
            this.moveBoneControl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.moveBoneControl);
            this.boneListCtrl = new BoneListCtrl(this.mainForm, this);
            this.boneListCtrl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.boneListCtrl);
            this.boneHierarchyCtrl = new BoneHierarchyCtrl(this.mainForm, this);
            this.boneHierarchyCtrl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.boneHierarchyCtrl);
            this.boneScaleCtrl = new BoneScaleCtrl(this.mainForm, this);
            this.boneScaleCtrl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.boneScaleCtrl);
        }
    }
}
