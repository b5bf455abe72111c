using System;
using System.Collections;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The drawing and picking hooks of the UV window. UVUnwrapOp.UVUnwrapFormDerived overrides
    /// each of them with the operation's own data; the form by itself has no islands to draw or
    /// pick, so its versions draw nothing and find nothing.
    /// </summary>
    public partial class UVUnwrapForm
    {
        public virtual Color bgColor
        {
            get { return BackColor; }
        }

        public virtual Color selectionColor
        {
            get { return Color.Red; }
        }

        protected virtual Color softSelectionColor
        {
            get { return Color.Lime; }
        }

        protected virtual Color unselectedColor
        {
            get { return Color.Blue; }
        }

        protected virtual bool HasPeltUnfoldGroups
        {
            get { return false; }
        }

        /// <summary>
        /// Redraws the UV window. The form's own version refreshes the vertex window positions and
        /// asks Windows for a repaint of the form and its controls.
        /// </summary>
        public virtual void Draw(bool drawBase, bool noWait)
        {
            UpdateVertexWindowPosition();
            Invalidate(true);
        }

        public void Draw(bool drawBase)
        {
            Draw(drawBase, false);
        }

        /// <summary>
        /// Called by UpdateRenderTarget after building the Direct2D objects failed.
        /// </summary>
        protected virtual void OnRenderFailed()
        {
        }

        public virtual void UpdateVertexWindowPosition()
        {
        }

        protected virtual void DrawGrid(Point txPt)
        {
        }

        protected virtual void RenderGrid(Point txPt)
        {
        }

        protected virtual void DrawItems(Graphics graphics, Size txSize, Point txPt)
        {
        }

        protected virtual void RenderItems(Size txSize, Point txPt)
        {
        }

        protected virtual void RenderItems_3D(Size txSize, Point txPt)
        {
        }

        protected virtual void RenderTexelDesityInfo()
        {
        }

        protected virtual void DrawEdgeDistortionInfo(Graphics graphics)
        {
        }

        /// <summary>
        /// The UV vertices that stand on the same mesh vertex as vert on other islands.
        /// </summary>
        protected virtual ArrayList GetSideVertexs(object vert)
        {
            return vert == null ? null : new ArrayList();
        }

        /// <summary>
        /// The UV edge on another island that joins the same two mesh vertices as edge.
        /// </summary>
        protected virtual object GetSideEdge(object edge)
        {
            return null;
        }

        protected virtual object GetUnderCursorUVEdge()
        {
            return null;
        }
    }
}
