using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One of the four viewport panels of the designer, the render target of a view. The graphic
    /// window draws the whole client area, so the panel paints no background of its own (which
    /// would flicker between frames) and takes focus when clicked so view keys reach the form.
    /// </summary>
    public class ViewPortPanel : Panel
    {
        private AnimationDesignForm mainForm;

        public ViewPortPanel(AnimationDesignForm mainForm)
        {
            this.mainForm = mainForm;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.TabStop = false;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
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
