using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the import shape tool: the objects whose shape can be taken over by the
    /// selected object, and the apply button.
    /// </summary>
    public partial class ImportShapeCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public ImportShapeCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

    }
}
