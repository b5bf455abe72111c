/*
 * Implements screen-space vertex selection tools for the animation design window: a freehand lasso
 * drawn by dragging, and a fence built from clicked corners. Their shared base holds the parent
 * selector, the owning mouse button, line colours and the activation state. Each tool gathers
 * mouse positions into an ArrayList and copies them into a Vector2 array for drawing. To finish,
 * it closes the polygon by repeating the first point and converts it to integer Points. The lasso
 * can select in real time while dragging and hands the final polygon to the parent's
 * SetSelectionRegionPoints on release. The fence selects through My3DUtil rectangles and a Region
 * when the user clicks back near its first corner. Begin and Exit notify the parent and clear tool
 * state.
 */
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Drawing;
using System.Windows.Forms;
using SD = System.Drawing;

namespace LanlaNor.AnimationDesign
{  
    public class LassoVertexSelection : VertexSelectionOperation
    {    
        /// <summary>
        /// Every accepted mouse position since the press, in order; entry 0 is the press point, so
        /// it equals firstPt.
        /// </summary>
        System.Collections.ArrayList arPts = new System.Collections.ArrayList();
        bool mouseDowned;
        /// <summary>
        /// firstPt is where the button went down, used for the start threshold and to close the
        /// polygon; lastPt is the latest sample, used to draw the closing edge back to firstPt.
        /// </summary>
        Vector2 firstPt, lastPt;
        /// <summary>
        /// Snapshot of arPts for drawing and selecting; stays null until the first move past the
        /// threshold, and Finish and Clear set it back to null.
        /// </summary>
        Vector2[] linePts;

        public LassoVertexSelection(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(parent, graphicWindow)
        {
        }

        public override string strDisplay => "Lasso-Selection";

        /// <summary>
        /// Builds a closed polygon from linePts plus firstPt, e.g. samples A, B, C give A, B, C, A.
        /// It converts that to rectangles and a Region and asks the parent to select with them.
        /// Raycasting depends on the button that started the drag. Called only after OnMouseMove
        /// has filled linePts.
        /// </summary>
        private void MakeSelecton()
        {
            
            Point[] pts = new Point[linePts.Length + 1];
            for (int i = 0; i < linePts.Length; i++)
            {
                pts[i] = new Point((int)linePts[i].X, (int)linePts[i].Y);
            }
            pts[pts.Length - 1] = new Point((int)firstPt.X, (int)firstPt.Y);

            SD.RectangleF regionRectangle;
            RectangleF[] regionRectangles;
            Region newSelectionRegion;
            My3DUtil.GetRectanglesFromPts(pts, out regionRectangle, out regionRectangles, out newSelectionRegion);
            parent.SelectVertexFromRetangles(regionRectangle, regionRectangles, newSelectionRegion, parent.IsRaycastSelection(mouseBtn));
            parent.OnSelectionPerformed();
            oz.UpdateView();
        }

        /// <summary>
        /// Ends the lasso only when this tool began a drag and the released button is the one that
        /// began it; other releases are ignored.
        /// </summary>
        public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned)
            {
                if (e.Button == this.mouseBtn)
                {
                    Finish();
                }
            }
        }

     

        /// <summary>
        /// Starts a lasso only if no button already owns the gesture and the model designer accepts
        /// this button as a marquee button; the press point seeds arPts and firstPt.
        /// </summary>
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mouseBtn == MouseButtons.None && oz.modelDesigner.IsValidMarqueeSelectionMouseButton(e.Button))
            {
                mouseBtn = e.Button;
                oz.cursorClerk.canAdjustView = false;
                arPts.Clear();
                arPts.Add(new Vector2(e.X, e.Y));
                firstPt = new Vector2(e.X, e.Y);
                mouseDowned = true;
                this.regionDraggedOut = false;
                // Cleared so that a press and release without movement never draws or selects
                // anything.
                this.Activated = false;
            }
        }

        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mouseBtn != MouseButtons.None && mouseDowned)
            {
                if (e.Button == this.mouseBtn && arPts.Count > 0)
                {
                    if (!Activated)
                    {
                        // The lasso activates once the cursor is more than threshold pixels from
                        // the press point on either axis; with a threshold of 3, a press at
                        // (100,100) and a move to (102,104) activates, because 4 > 3. Moves before
                        // activation are not recorded.
                        if (Math.Abs(e.X - firstPt.X) > threshold || Math.Abs(e.Y - firstPt.Y) > threshold)
                        {
                            Activated = true;
                        }
                    }
                    if (Activated)
                    {
                        arPts.Add(new Vector2(e.X, e.Y));
                        lastPt = new Vector2(e.X, e.Y);
                        // The array is rebuilt on every move, so its cost grows with the number of
                        // samples.
                        linePts = (Vector2[])arPts.ToArray(typeof(Vector2));

                        // When the parent does not allow real-time selection, nothing is selected
                        // until release, when Finish passes the polygon to
                        // SetSelectionRegionPoints.
                        if (parent.CanDoRealTimeSelection(false, false))
                        {
                            MakeSelecton();
                        }

                        this.regionDraggedOut = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commits the polygon only if a drag actually passed the threshold; either way all gesture
        /// state is reset, so the next press starts fresh. This does not call Exit, so the lasso
        /// stays the current tool.
        /// </summary>
        protected override void Finish()
        {
            if (linePts != null)
            {
                if (mouseDowned)
                {
                    if (regionDraggedOut)
                    {
                        Point[] pts = new Point[linePts.Length + 1];
                        for (int i = 0; i < linePts.Length; i++)
                        {
                            pts[i] = new Point((int)linePts[i].X, (int)linePts[i].Y);
                        }
                        pts[pts.Length - 1] = new Point((int)firstPt.X, (int)firstPt.Y);

                        // Same closed polygon as MakeSelecton builds, handed over together with
                        // the button that drew it.
                        parent.SetSelectionRegionPoints(pts, mouseBtn);

                        oz.UpdateAllViews();

                        this.regionDraggedOut = false;
                    }
                }
            }
            linePts = null;
            mouseDowned = false;

            arPts.Clear();

            mouseBtn = MouseButtons.None;
            this.Activated = false;
        }

        /// <summary>
        /// Draws only on the selected present target and only after activation: first the back
        /// line, then TopLine over it, each with the straight edge from firstPt to lastPt plus the
        /// sampled path.
        /// </summary>
        public override void Render()
        {
            if (!oz.IsCurrentPresentTargetSelected) return;
            if (linePts != null && Activated)
            {
                this.parent.GetVertexSelectionLine_Back().Begin();
                Vector2[] bb = new Vector2[2];
                bb[0] = firstPt;
                bb[1] = lastPt;
                parent.GetVertexSelectionLine_Back().Draw(bb, lineColor_Bottom);
                parent.GetVertexSelectionLine_Back().Draw(linePts, lineColor_Bottom);
                parent.GetVertexSelectionLine_Back().End();

                TopLine.Begin();
                Vector2[] bbB = new Vector2[2];
                bbB[0] = firstPt;
                bbB[1] = lastPt;
                TopLine.Draw(bbB, lineColor);
                TopLine.Draw(linePts, lineColor);
                TopLine.End();
            }
        }

        public override void Clear()
        {
            mouseDowned = false;
            linePts = null;
            arPts.Clear();
            mouseBtn = MouseButtons.None;
        }
    }

    public class FenceVertexSelection : VertexSelectionOperation
    {   
        public override string strDisplay => "Fence-Selection";

        System.Collections.ArrayList arPts = new System.Collections.ArrayList();
        /// <summary>
        /// Four pixels: a click or hover counts as closing when it is less than 4 pixels from the
        /// first corner on both axes, e.g. first (50,50) and click (53,47) closes, but (54,50) does
        /// not.
        /// </summary>
        int closingPtDistance = 2 * 2;

        float mouseRightButtonDownTimeSave;
        /// <summary>
        /// futurePt is the current cursor position, drawn as a rubber-band segment from the last
        /// corner; hasFuturePt is set only while arPts is non-empty and is reset by Clear.
        /// </summary>
        bool hasFuturePt;
        Vector2 futurePt;
        Vector2[] linePts;
        /// <summary>
        /// True while the cursor hovers close enough to the first corner to close the fence.
        /// </summary>
        public bool cursorOverFirstPoint = false;

        public FenceVertexSelection(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(parent, graphicWindow)
        {
        }

        

        /// <summary>
        /// If the model designer reports a cancelled action, the fence exits and restores the
        /// cursor instead of adding a corner.
        /// </summary>
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (oz.modelDesigner.changeFlags.actionCanceled)
            {
                Exit();
                parent.ResetCursor();
                return;
            }

            if (oz.modelDesigner.IsValidMarqueeSelectionMouseButton(e.Button))
            {
                this.oz.cursorClerk.canAdjustView = false;
                if (arPts.Count > 1)
                {
                    Vector2 first = (Vector2)arPts[0];
                    // Closing needs at least two corners already placed; a click near the first
                    // corner then selects and ends the fence instead of adding a point.
                    if (Math.Abs(first.X - e.X) < closingPtDistance && Math.Abs(first.Y - e.Y) < closingPtDistance)
                    {
                        SelectVerteces(parent.IsRaycastSelection(e.Button));
                        return;
                    }
                    else
                    {
                        Vector2 lastAdded = (Vector2)arPts[arPts.Count - 1];
                        // A repeated click at the same spot as the last corner adds no duplicate
                        // point.
                        if (lastAdded.X != e.X || lastAdded.Y != e.Y)
                        {
                            arPts.Add(new Vector2(e.X, e.Y));
                        }
                    }
                }
                else
                {
                    arPts.Add(new Vector2(e.X, e.Y));
                }
                // linePts exists only from two corners on, since one point forms no line.
                if (arPts.Count > 1)
                {
                    linePts = (Vector2[])arPts.ToArray(typeof(Vector2));
                }
                if (!Activated)
                {
                    Activated = true;
                }
            }
        }

        /// <summary>
        /// Runs whatever button is held; it updates the rubber band and switches to the closing
        /// cursor over the first corner, using the same two-corner and 4-pixel rule as OnMouseDown.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            cursorOverFirstPoint = false;
            if (arPts.Count > 0)
            {
                futurePt = new Vector2(e.X, e.Y);
                hasFuturePt = true;

                Vector2 first = (Vector2)arPts[0];
                if (arPts.Count > 1 && Math.Abs(first.X - e.X) < closingPtDistance && Math.Abs(first.Y - e.Y) < closingPtDistance)
                {
                    cursorOverFirstPoint = true;
                    parent.SetClosingCursor();
                    return;
                }
                else
                {
                    parent.ResetCursor();
                }
            }
        }

        public override void OnMouseLeave(object sender, EventArgs e)
        {
            cursorOverFirstPoint = false;
            parent.ResetCursor();
            base.OnMouseLeave(sender, e);
        }



        /// <summary>
        /// Draws the rubber band from the last corner to the cursor and the placed polyline, back
        /// line first and then TopLine over it; reading arPts' last entry relies on hasFuturePt
        /// being set only when arPts has points.
        /// </summary>
        public override void Render()
        {
            if (!oz.IsCurrentPresentTargetSelected) return;
            if (linePts != null || hasFuturePt)
            {
                this.parent.GetVertexSelectionLine_Back().Begin();

                if (hasFuturePt)
                {
                    Vector2[] bb = new Vector2[2];
                    bb[0] = (Vector2)this.arPts[arPts.Count - 1];
                    bb[1] = futurePt;
                    parent.GetVertexSelectionLine_Back().Draw(bb, lineColor_Bottom);
                }

                if (linePts != null)
                {
                    parent.GetVertexSelectionLine_Back().Draw(linePts, lineColor_Bottom);
                }

                parent.GetVertexSelectionLine_Back().End();

                TopLine.Begin();

                if (hasFuturePt)
                {
                    Vector2[] bbB = new Vector2[2];
                    bbB[0] = (Vector2)this.arPts[arPts.Count - 1];
                    bbB[1] = futurePt;
                    TopLine.Draw(bbB, lineColor);
                }

                if (linePts != null)
                {
                    TopLine.Draw(linePts, lineColor);
                }

                TopLine.End();
            }
        }

        public override void Clear()
        {
            this.cursorOverFirstPoint = false;
            this.hasFuturePt = false;
            linePts = null;
            arPts.Clear();
            base.Clear();
        }

        /// <summary>
        /// Closes the polygon by repeating linePts[0], selects with it, then always exits, which
        /// through Exit clears every corner.
        /// </summary>
        private void SelectVerteces(bool raycast)
        {
            Point[] pts;
            if (linePts != null)
            {                
                pts = new Point[linePts.Length + 1];
                for (int i = 0; i < linePts.Length; i++)
                {
                    pts[i] = new Point((int)linePts[i].X, (int)linePts[i].Y);
                }
                pts[pts.Length - 1] = new Point((int)linePts[0].X, (int)linePts[0].Y);
                
                SD.RectangleF regionRectangle;
                RectangleF[] regionRectangles;
                Region newSelectionRegion;
                My3DUtil.GetRectanglesFromPts(pts, out regionRectangle, out regionRectangles, out newSelectionRegion);
                parent.SelectVertexFromRetangles(regionRectangle, regionRectangles, newSelectionRegion, raycast);
                parent.ResetCursor();
                parent.OnSelectionPerformed();
                oz.UpdateView();
            }
            Exit();
        }
    }

    public class VertexSelectionOperation : Operation
    {        
        protected IVertexSelector parent;
        /// <summary>
        /// Written through Activated so that SquareVertexSelection.ToolActivated mirrors it; Clear
        /// writes the field directly, which leaves that mirror unchanged.
        /// </summary>
        Boolean activated;
        /// <summary>
        /// None means no button owns the current gesture; the lasso uses this to refuse a second
        /// press while dragging.
        /// </summary>
        protected MouseButtons mouseBtn = MouseButtons.None;
        protected bool regionDraggedOut;
        protected Color lineColor_Red = Color.OrangeRed;
        protected Color lineColor_Black = Color.Black;
        public bool RegionDraggedOut { get { return this.regionDraggedOut; } }

        protected Color lineColor => AnimationDesignGraphicWindow.MarqueeSelectionColor;
        /// <summary>
        /// Colour of the back line: black when the parent uses window selection style, otherwise
        /// orange-red.
        /// </summary>
        protected Color lineColor_Bottom
        {
            get
            {
                if (parent.IsWindowSelectionStyle())
                    return lineColor_Black;
                return lineColor_Red;
            }
        }
        protected Line BackLine
        {
            get { return this.oz.line_WD1; }
        }
        protected Line TopLine
        {
            get { return this.oz.line_Stipple_WD1; }
        }
        protected int threshold { get { return AnimationDesignGraphicWindow.marqueeStartThreshold; } }

        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                activated = value;
                if (this is LanlaNor.AnimationDesign.SquareVertexSelection)
                {
                    SquareVertexSelection.ToolActivated = value;
                }
            }
        }
        /// <summary>
        /// Label of the tool; null here, and each tool overrides it.
        /// </summary>
        public virtual string strDisplay
        {
            get
            {
                return null;
            }
        }

        public VertexSelectionOperation(IVertexSelector parent, AnimationDesignGraphicWindow graphicWindow)
            : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).keyboardControler)
        {
            this.parent = parent;
        }

        public void ClearMode()
        {
            this.mouseBtn = MouseButtons.None;
        }

        public virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public virtual void OnMouseLeave(object sender, System.EventArgs e)
        {
        }

        public virtual void Render()
        {
        }

        protected virtual void Finish()
        {
        }

        /// <summary>
        /// Finish runs before Exit, so a lasso still in progress commits its region before Exit
        /// clears the state.
        /// </summary>
        public virtual void ForceExit()
        {
            Finish();
            Exit();
        }

        public virtual void Clear()
        {
            this.activated = false;
        }

        /// <summary>
        /// The parent is told which operation is starting before the tool's state is cleared.
        /// </summary>
        public override void Begin()
        {
            parent.OnVertexSelectionOpBegin(this);
            this.Clear();
        }

        /// <summary>
        /// Views are refreshed and the parent notified before clearing, then the owning button is
        /// released and the Operation base exits.
        /// </summary>
        public override void Exit()
        {
            this.oz.UpdateAllViews();
            parent.OnVertexSelectionExit(this);
            this.Clear();
            this.mouseBtn = MouseButtons.None;
            base.Exit();
        }
    }
}
