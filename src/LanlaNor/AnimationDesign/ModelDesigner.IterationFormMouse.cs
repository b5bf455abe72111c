using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Mouse events of a modal iteration window that fall on the scene: they are mapped to the
    /// selected view so the user can still navigate it while the iteration runs.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Maps the cursor into the selected view's client space.</summary>
        private MouseEventArgs ToSelectedViewArgs(MouseEventArgs e, out AbstractGraphicWindow.PresentTarget presentTarget)
        {
            presentTarget = graphicWindow.selectedPresentTarget;
            Point p = presentTarget.renderTarget.PointToClient(Cursor.Position);
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        public void OnIterationFormMouseDown(MouseEventArgs e)
        {
            AbstractGraphicWindow.PresentTarget presentTarget;
            MouseEventArgs args = ToSelectedViewArgs(e, out presentTarget);
            presentTarget.cursorClerk.OnMouseDownCall(presentTarget.renderTarget, args);
        }

        public void OnIterationFormMouseMove(MouseEventArgs e)
        {
            AbstractGraphicWindow.PresentTarget presentTarget;
            MouseEventArgs args = ToSelectedViewArgs(e, out presentTarget);
            presentTarget.cursorClerk.OnMouseMoveCall(presentTarget.renderTarget, args);
        }

        public void OnIterationFormMouseUp(MouseEventArgs e)
        {
            AbstractGraphicWindow.PresentTarget presentTarget;
            MouseEventArgs args = ToSelectedViewArgs(e, out presentTarget);
            presentTarget.cursorClerk.OnMouseUpCall(presentTarget.renderTarget, args);
        }
    }
}
