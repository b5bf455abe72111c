/*
 * Selects vertices inside a screen circle dragged out from a mouse-down point. A press with a
 * valid marquee button records the center. Movement past the threshold activates the tool, and
 * each later move rebuilds a polyline around the circle and, when the parent allows, selects in
 * real time. Releasing the same button runs Finish, which makes the final selection between two
 * CanDoRealTimeSelection calls and resets the state. Render draws the polyline with the parent's
 * back line and then with TopLine. Clear resets the state without selecting.
 */
using System;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class CircleVertexSelection : VertexSelectionOperation
    {
        /// <summary>
        /// The circle's center, taken from the mouse-down point in client pixels.
        /// </summary>
        SlimDX.Vector2 centerPt;

        float radius;
        SlimDX.Vector2[] linePts;

        /// <summary>
        /// True from an accepted press until Finish or Clear.
        /// </summary>
        bool mouseDowned;
        public override string strDisplay { get { return "Circle-Selection"; } }

        /// <param name="parent">The Controller of the VertexSelection</param>
        public CircleVertexSelection(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(parent, graphicWindow)
        {

        }


        /// <summary>
        /// The parent decides from the captured button whether the selection uses raycasting. It is
        /// then notified and the view is redrawn.
        /// </summary>
        void MakeSelecton()
        {
            parent.SelectVertexFromCircle(centerPt, radius
                , parent.IsRaycastSelection(mouseBtn));
            parent.OnSelectionPerformed();
            ((AbstractGraphicWindow)oz).UpdateView();
        }
        #region UserOperation

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned && e.Button == mouseBtn)
            {
                Finish();
            }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {

            // A new press is accepted only while no button is captured, so other presses during a
            // drag are ignored. The press also stops view adjustment.
            if (mouseBtn == MouseButtons.None && oz.modelDesigner.IsValidMarqueeSelectionMouseButton(e.Button))
            {
                mouseBtn = e.Button;
                ((AbstractGraphicWindow)oz).cursorClerk.canAdjustView = false;
                centerPt = new SlimDX.Vector2(e.X, e.Y);
                mouseDowned = true;
                regionDraggedOut = false;
                Activated = false;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned && e.Button == mouseBtn)
            {
                if (!Activated)
                {
                    // The drag must move more than the threshold on either axis before the circle
                    // appears.
                    if (Math.Abs(e.X - centerPt.X) > threshold || Math.Abs(e.Y - centerPt.Y) > threshold)
                    {
                        Activated = true;
                    }
                }
                if (Activated)
                {
                    SlimDX.Vector2 spt = new SlimDX.Vector2(e.X, e.Y);

                    radius = (spt - centerPt).Length();
                    // A radius below 1 keeps the previous polyline and skips the division by
                    // radius below.
                    if (radius >= 1)
                    {
                        // Each step covers about 4 pixels of arc. At a radius of 40, the step is
                        // 0.1 rad and there are (int)62.83 + 1 = 63 points. The last point lands
                        // at 6.2 rad, so the gap left to close the loop is under one step.
                        float step = 4f / radius;
                        int linePtsNum = (int)(2 * (float)Math.PI / step) + 1;
                        linePts = new SlimDX.Vector2[linePtsNum];
                        float t = 0;
                        for (int i = 0; i < linePtsNum; i++)
                        {
                            linePts[i] = centerPt + radius * new SlimDX.Vector2((float)Math.Cos(t),
                                (float)Math.Sin(t));
                            t = t + step;
                        }


                        if (parent.CanDoRealTimeSelection(false, false))
                        {
                            MakeSelecton();
                        }
                        regionDraggedOut = true;
                    }
                }

            }
        }

        /// <summary>
        /// The final selection runs only if a circle was actually dragged out. The state is reset
        /// in every case.
        /// </summary>
        protected override void Finish()
        {
            if (linePts != null)
            {
                if (mouseDowned && regionDraggedOut)
                {
                    parent.CanDoRealTimeSelection(true, false);

                    MakeSelecton();
                    parent.CanDoRealTimeSelection(false, true);
                    ((AbstractGraphicWindow)oz).UpdateAllViews();
                    regionDraggedOut = false;
                }
            }

            linePts = null;
            mouseDowned = false;
            mouseBtn = MouseButtons.None;
            Activated = false;
        }

        #endregion

        public override void Render()
        {

            // Nothing is drawn unless this window's present target is selected.
            if(!((AbstractGraphicWindow)oz).IsCurrentPresentTargetSelected )
                { return; }
                         
            if (linePts != null && Activated )
            {
                parent.GetVertexSelectionLine_Back().Begin();

                parent.GetVertexSelectionLine_Back().Draw(linePts, lineColor_Bottom);

                parent.GetVertexSelectionLine_Back().End();

                TopLine.Begin();
                TopLine.Draw(linePts, lineColor);
                TopLine.End();

            }

        }

        public override void Clear()
        {
            mouseDowned = false;
            linePts = null ;
            mouseBtn = MouseButtons.None;
            Activated = false;
        }
    }
}
