using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool panel of the border level. The border tools (bridge, cap hole) live on the edge
    /// panel, so this panel only takes the place of the other mod panels while borders are
    /// edited, like EmptyControl.
    /// </summary>
    public class BorderModControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        private System.ComponentModel.IContainer components = null;

        public BorderModControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.Name = "BorderModControl";
            this.Size = new System.Drawing.Size(211, 602);
        }
        #endregion
    }
}
