using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Viewport mouse events (from the cursor clerk) go to the modeler in model design and to the
    /// live operation manager otherwise, as keys do (KeyReceivingOperation).
    /// </summary>
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>A changed view is drawn in the next frame of the main form's loop.</summary>
        public override void UpdateView()
        {
            ((AnimationDesignForm)this.mainForm).RenderOnce();
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (this.designMode == DesignMode.modelDesign) this.modelDesigner.OnMouseDown(sender, e);
            else if (this.operationManager != null) this.operationManager.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.designMode == DesignMode.modelDesign) this.modelDesigner.OnMouseMove(sender, e);
            else if (this.operationManager != null) this.operationManager.OnMouseMove(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.designMode == DesignMode.modelDesign) this.modelDesigner.OnMouseUp(sender, e);
            else if (this.operationManager != null) this.operationManager.OnMouseUp(sender, e);
        }

        public override void OnMouseLeave(object sender, EventArgs e)
        {
            if (this.designMode == DesignMode.modelDesign) this.modelDesigner.OnMouseLeave(sender, e);
            else if (this.operationManager != null) this.operationManager.OnMouseLeave(sender, e);
        }
    }
}
