using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One of the four viewport panels of the designer, the render target of a view. The panel
    /// paints its plain background whenever it is uncovered (the Direct3D stand-in draws no frame
    /// over it), so no picture of a closed window stays on it, and it takes focus when clicked so
    /// view keys reach the form.
    /// </summary>
    public class ViewPortPanel : Panel
    {
        private AnimationDesignForm mainForm;

        public ViewPortPanel(AnimationDesignForm mainForm)
        {
            this.mainForm = mainForm;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.TabStop = false;
        }

        /// <summary>Left edge in the form's client space, as the layout manager measures it.</summary>
        public int X
        {
            get { return this.Left; }
        }

        /// <summary>Top edge in the form's client space.</summary>
        public int Y
        {
            get { return this.Top; }
        }

        /// <summary>
        /// The graphic window's present target that renders into this panel, or null while none
        /// does (for example when the layout hides the panel).
        /// </summary>
        public AbstractGraphicWindow.PresentTarget presentTarget
        {
            get
            {
                if (this.mainForm.graphicWindow == null)
                {
                    return null;
                }
                foreach (AbstractGraphicWindow.PresentTarget target in this.mainForm.graphicWindow.presentTargets)
                {
                    if (target.renderTarget == this)
                    {
                        return target;
                    }
                }
                return null;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!this.Focused)
            {
                this.Focus();
            }
            base.OnMouseDown(e);
        }
    }
}
