/*
 * Picks a single vertex under the cursor. A left press selects at once, while a middle press
 * selects only when the parent's middleMouseDownSingleSelection allows it. A successful press
 * stops view adjustment and redraws. Releasing left or middle tries the selection again at the
 * release point and resets the cursor. Moving with no button or with the middle button updates the
 * single-selection cursor. Every handler then passes the event to the base class.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class SingleVertexSelection:VertexSelectionOperation    
    {
        /// <param name="parent">The Controller of the VertexSelection</param>
        public SingleVertexSelection(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(parent, graphicWindow)
        {

        }

        public override string strDisplay { get { return "Single-Selection"; } }

        #region UserOperation

        /// <summary>
        /// Guards against re-entry while the cursor is being updated for the item under it.
        /// </summary>
        bool searchingUnderCursorItem;

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Selection is attempted at the release point as well, and the view is redrawn only if
            // that succeeds.
            if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Left)
                    if (parent.SelectVertexAtPoint(new System.Drawing.Point(e.X, e.Y), e))
                        ((AbstractGraphicWindow)oz).UpdateView();

            parent.ResetCursor();

            base.OnMouseUp(sender, e);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (parent.SelectVertexAtPoint(new System.Drawing.Point(e.X, e.Y), e))
                {
                    ((AbstractGraphicWindow)oz).cursorClerk.canAdjustView = false;
                    ((AbstractGraphicWindow)oz).UpdateView();
                }
            }
            else if (e.Button == MouseButtons.Middle)
            {
                if (parent.middleMouseDownSingleSelection())
                    if (parent.SelectVertexAtPoint(new System.Drawing.Point(e.X, e.Y), e))
                    {
                        ((AbstractGraphicWindow)oz).cursorClerk.canAdjustView = false;
                        ((AbstractGraphicWindow)oz).UpdateView();
                    }
            }

            base.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Hover updates run while no button is held or while the middle button is held, but
            // never during a left drag.
            if (e.Button == MouseButtons.None || e.Button == MouseButtons.Middle)
            {
                if (!searchingUnderCursorItem)
                {
                    searchingUnderCursorItem = true;
                    parent.SetSingleSelectionCursor(e.X, e.Y);
                    searchingUnderCursorItem = false;
                }
            }

            base.OnMouseMove(sender, e);
        }

        #endregion


    }
}
