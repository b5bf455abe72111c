/*
 * Turns a mouse drag into a rectangular vertex selection. OnMouseDown records the button and start
 * point. OnMouseMove activates once the drag passes the threshold and, when the parent allows it,
 * reselects on every move. OnMouseUp calls Finish, which hands the closed outline to the parent.
 * Every selection call and the back outline drawing run inside InDragDirectionStyle, which may
 * change the designer's shared crossing flag for the duration of the call. mouseBtn acts as the
 * lock: a new drag starts only while it is None, and Finish and Clear set it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SD = System.Drawing;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Rectangle (marquee) selection: press, drag out a rectangle, release. Like the lasso, it
    /// selects live during the drag when the parent allows it and hands the outline over at the end.
    /// </summary>
    public class SquareVertexSelection : VertexSelectionOperation
    {
        /// <summary>
        /// Marquee preferences: dragging left to right or right to left selects in window style,
        /// or the default behaviour applies.
        /// </summary>
        public static bool LeftToRightWindow;
        public static bool RightToLeftWindow;
        public static bool DefaultBehaviour = true;
        /// <summary>
        /// Mirrors Activated of the running instance.
        /// </summary>
        public static bool ToolActivated;

        /// <summary>
        /// mouseDowned marks a drag in progress. firstPt is the press point and lastPt is the
        /// latest activated mouse position, both in the mouse events' pixel coordinates.
        /// </summary>
        bool mouseDowned;
        Vector2 firstPt, lastPt;

        public SquareVertexSelection(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(parent, graphicWindow)
        {
        }

        public override string strDisplay => "Square-Selection";

        /// <summary>
        /// Returns five points, the last repeating the first to close the outline, and works in any
        /// drag direction. For example, a drag from (10,20) to (50,5) gives (10,20), (50,20),
        /// (50,5), (10,5), (10,20). Coordinates are truncated to int.
        /// </summary>
        Point[] GetRectanglePoints()
        {
            return new Point[]
            {
                new Point((int)firstPt.X, (int)firstPt.Y),
                new Point((int)lastPt.X, (int)firstPt.Y),
                new Point((int)lastPt.X, (int)lastPt.Y),
                new Point((int)firstPt.X, (int)lastPt.Y),
                new Point((int)firstPt.X, (int)firstPt.Y)
            };
        }

        private void MakeSelecton()
        {
            SD.RectangleF regionRectangle;
            RectangleF[] regionRectangles;
            Region newSelectionRegion;
            // Builds, from the outline, the rectangle, the rectangle list and the region that the
            // parent's selection call takes.
            My3DUtil.GetRectanglesFromPts(GetRectanglePoints(), out regionRectangle, out regionRectangles, out newSelectionRegion);
            InDragDirectionStyle(delegate
            {
                // The parent decides raycast mode from the held button.
                parent.SelectVertexFromRetangles(regionRectangle, regionRectangles, newSelectionRegion, parent.IsRaycastSelection(mouseBtn));
                parent.OnSelectionPerformed();
            });
            oz.UpdateView();
        }

        /// <summary>
        /// Runs the action with the window or crossing style the drag direction gives when a
        /// direction option is chosen: the chosen direction selects in window style (elements
        /// inside), the other one crossing; the Selection menu's style is kept otherwise.
        /// </summary>
        void InDragDirectionStyle(Action action)
        {
            // Saved so the designer's shared setting can be put back after the action runs.
            bool crossing = oz.modelDesigner.crossingSelection;
            if (!DefaultBehaviour)
            {
                // A left-to-right drag, including zero width, tests true. With LeftToRightWindow
                // true, that gives crossing false (window style), and a right-to-left drag gives
                // crossing. With LeftToRightWindow false, both results are reversed.
                oz.modelDesigner.crossingSelection = (lastPt.X >= firstPt.X) != LeftToRightWindow;
            }
            action();
            oz.modelDesigner.crossingSelection = crossing;
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // A press is ignored while another drag holds mouseBtn or when the button is not
            // allowed for marquee selection. View adjustment is turned off for the drag.
            if (mouseBtn == MouseButtons.None && oz.modelDesigner.IsValidMarqueeSelectionMouseButton(e.Button))
            {
                mouseBtn = e.Button;
                oz.cursorClerk.canAdjustView = false;
                firstPt = lastPt = new Vector2(e.X, e.Y);
                mouseDowned = true;
                this.regionDraggedOut = false;
                // The drag is not active until the mouse moves past the threshold, so a plain
                // click draws and selects nothing.
                this.Activated = false;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned && e.Button == this.mouseBtn)
            {
                // Activation needs a move of more than threshold pixels on either axis from the
                // press point. Once set, it stays set until Finish.
                if (!Activated && (Math.Abs(e.X - firstPt.X) > threshold || Math.Abs(e.Y - firstPt.Y) > threshold))
                {
                    Activated = true;
                }
                if (Activated)
                {
                    lastPt = new Vector2(e.X, e.Y);
                    if (parent.CanDoRealTimeSelection(false, false))
                    {
                        MakeSelecton();
                    }
                    // Marks that a rectangle exists, so Finish hands it over.
                    this.regionDraggedOut = true;
                }
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned && e.Button == this.mouseBtn)
            {
                Finish();
            }
        }

        protected override void Finish()
        {
            // A press that never dragged past the threshold hands no outline to the parent but
            // still resets the drag state.
            if (mouseDowned && regionDraggedOut)
            {
                InDragDirectionStyle(delegate { parent.SetSelectionRegionPoints(GetRectanglePoints(), mouseBtn); });
                oz.UpdateAllViews();
                this.regionDraggedOut = false;
            }
            mouseDowned = false;
            mouseBtn = MouseButtons.None;
            this.Activated = false;
        }

        public override void Render()
        {
            // Draws only in the selected present target, and only while an activated drag is in
            // progress.
            if (!oz.IsCurrentPresentTargetSelected) return;
            if (mouseDowned && Activated)
            {
                Point[] pts = GetRectanglePoints();
                Vector2[] linePts = new Vector2[pts.Length];
                for (int i = 0; i < pts.Length; i++)
                {
                    linePts[i] = new Vector2(pts[i].X, pts[i].Y);
                }
                this.parent.GetVertexSelectionLine_Back().Begin();
                // The back line is drawn inside the drag-direction style; the top line is drawn
                // after it with the plain lineColor.
                InDragDirectionStyle(delegate { parent.GetVertexSelectionLine_Back().Draw(linePts, lineColor_Bottom); });
                parent.GetVertexSelectionLine_Back().End();
                TopLine.Begin();
                TopLine.Draw(linePts, lineColor);
                TopLine.End();
            }
        }

        public override void Clear()
        {
            // Ends the drag without handing an outline to the parent, unlike Finish.
            mouseDowned = false;
            mouseBtn = MouseButtons.None;
        }
    }
}
