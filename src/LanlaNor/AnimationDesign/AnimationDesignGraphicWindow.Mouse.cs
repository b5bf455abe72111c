using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Viewport mouse events (from the cursor clerk) go to an open radial menu alone (as the UV
    /// window hands them on), else to the light tool while it is on (a drag of a light arrow to it
    /// alone), then to the modeler in model design and to the live operation manager otherwise, as
    /// keys do (KeyReceivingOperation).
    /// </summary>
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>A changed view is drawn in the next frame of the main form's loop.</summary>
        public override void UpdateView()
        {
            ((AnimationDesignForm)this.mainForm).RenderOnce();
        }

        /// <summary>A light arrow of the light tool was pressed: the drag turns that light and goes nowhere else.</summary>
        private bool lightArrowDragged;

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (this.RadialMenuActivated) { this.modelDesigner.radialMenuManager.OnMouseDown(sender, e); return; }
            if (!this.lightManager.Cleared)
            {
                this.lightManager.OnMouseDown(sender, e);
                this.lightArrowDragged = e.Button == MouseButtons.Left && this.lightManager.UnderCursorLightIndex >= 0;
                if (this.lightArrowDragged) return;
            }
            if (this.designMode == DesignMode.modelDesign)
            {
                this.modelDesigner.OnMouseDown(sender, e);
                this.modelDesigner.streamLineEngine.OnViewportMouseDown(e);   // the running StreamLine tool's event actions
            }
            else if (this.operationManager != null) this.operationManager.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.RadialMenuActivated) { this.modelDesigner.radialMenuManager.OnMouseMove(e); return; }
            if (!this.lightManager.Cleared)
            {
                this.lightManager.OnMouseMove(sender, e);
                if (this.lightArrowDragged) return;
            }
            if (this.designMode == DesignMode.modelDesign)
            {
                this.modelDesigner.OnMouseMove(sender, e);
                this.modelDesigner.streamLineEngine.OnViewportMouseMove(e);
            }
            else if (this.operationManager != null) this.operationManager.OnMouseMove(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.RadialMenuActivated) { this.modelDesigner.radialMenuManager.OnMouseUp(sender, e); return; }
            if (!this.lightManager.Cleared) this.lightManager.OnMouseUp(sender, e);
            if (this.lightArrowDragged)
            {
                this.lightArrowDragged = false;
                return;
            }
            if (this.designMode == DesignMode.modelDesign)
            {
                this.modelDesigner.OnMouseUp(sender, e);
                this.modelDesigner.streamLineEngine.OnViewportMouseUp(e);
            }
            else if (this.operationManager != null) this.operationManager.OnMouseUp(sender, e);
        }

        /// <summary>The wheel zooms the view in the cursor clerk; in model design it is the running StreamLine tool's wheel event too.</summary>
        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (!this.RadialMenuActivated && this.designMode == DesignMode.modelDesign) this.modelDesigner.streamLineEngine.OnViewportMouseWheel(e);
        }

        public override void OnMouseLeave(object sender, EventArgs e)
        {
            if (this.designMode == DesignMode.modelDesign) this.modelDesigner.OnMouseLeave(sender, e);
            else if (this.operationManager != null) this.operationManager.OnMouseLeave(sender, e);
        }
    }
}
