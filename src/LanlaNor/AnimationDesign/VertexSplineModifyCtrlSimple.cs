using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Settings panel of the simple spline modify operation: the spline modify panel with a Reverse box that runs
    /// the path curve from its other end.
    /// </summary>
    public class VertexSplineModifyCtrlSimple : VertexSplineModifyCtrl
    {
        public CheckBox cbxReverse;

        public VertexSplineModifyCtrlSimple(AnimationDesignForm mainForm, VertexModControl parent)
            : base(mainForm, parent)
        {
            this.cbxReverse = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            // 
            // cbxReverse
            // 
            this.cbxReverse.Location = new System.Drawing.Point(7, 488);
            this.cbxReverse.Name = "cbxReverse";
            this.cbxReverse.Size = new System.Drawing.Size(62, 17);
            this.cbxReverse.TabIndex = 214;
            this.cbxReverse.Text = "Reverse";
            this.gbxMain.Controls.Add(this.cbxReverse);
            this.gbxMain.ResumeLayout(false);
        }
    }
}
