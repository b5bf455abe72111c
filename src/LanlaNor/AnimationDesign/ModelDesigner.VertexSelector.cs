using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// IVertexSelector glue: the click, marquee, lasso, fence and circle selection operations
    /// call these to pick, to draw their outline and to run live (real-time) selection.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The button whose press already ran a point selection, so its release does not pick again.</summary>
        private MouseButtons pointSelectPressedButton = MouseButtons.None;

        /// <summary>Window style (elements inside the region) unless crossing selection is on.</summary>
        public bool IsWindowSelectionStyle()
        {
            return !crossingSelection;
        }

        /// <summary>The stippled line drawn on top of the selection outline.</summary>
        public SlimDX.Direct3D9.Line GetVertexSelectionLine()
        {
            return graphicWindow.line_Stipple_WD1;
        }

        /// <summary>The solid line drawn under the stippled one.</summary>
        public SlimDX.Direct3D9.Line GetVertexSelectionLine_Back()
        {
            return graphicWindow.line_WD1;
        }

        public void OnVertexSelectionOpBegin(VertexSelectionOperation op)
        {
            ResetRealTimeSelectionState();
        }

        /// <summary>Drops any live selection state and shows the normal cursor again (the fence may have set its closing cursor).</summary>
        public void OnVertexSelectionExit(VertexSelectionOperation op)
        {
            ResetRealTimeSelectionState();
            graphicWindow.ResetCursor();
        }

        /// <summary>Shows the element cursor while something selectable lies under the cursor.</summary>
        public void SetSingleSelectionCursor(int x, int y)
        {
            Cursor cursor = null;
            switch (currentObjectMode)
            {
                case ObjectMode.vertex:
                case ObjectMode.edge:
                case ObjectMode.polygon:
                    if (streamLineEngine.HighlightedVertex != null) cursor = hasVertexCursor;
                    else if (streamLineEngine.HighlightedEdge != null) cursor = hasEdgeCursor;
                    else if (streamLineEngine.HighlightedPoly != null) cursor = hasComponentCursor;
                    break;
                case ObjectMode.component:
                    ArrayList comps = new ArrayList();
                    foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                    {
                        ch.SelectItemAtPoint(new Point(x, y), comps);
                    }
                    if (comps.Count > 0) cursor = hasComponentCursor;
                    break;
                case ObjectMode.body:
                    ArrayList chars = new ArrayList();
                    CollectCharactersUnderPoint(x, y, chars, true, false);
                    if (chars.Count > 0) cursor = hasComponentCursor;
                    break;
            }
            if (cursor != null)
            {
                graphicWindow.SetRenderTargetCursor(cursor);
            }
            else
            {
                graphicWindow.ResetCursor();
            }
        }

        /// <summary>Cursor shown while a click would close the fence on its first point.</summary>
        public void SetClosingCursor()
        {
            graphicWindow.SetRenderTargetCursor(hasVertexCursor);
        }

        /// <summary>
        /// A drag step (both false) may select live when the Realtime Selection menu option is on;
        /// finish lets the final selection run at once, exit ends the live selection.
        /// </summary>
        public bool CanDoRealTimeSelection(bool finish, bool exit)
        {
            if (exit)
            {
                ResetRealTimeSelectionState();
                return false;
            }
            if (finish)
            {
                realTimeSelectionFinished = true;
                return usingRealTimeSelection;
            }
            if (MarqueeSelectionBlocked || !mainForm.mnuRealtimeSelectionEnabled.Checked)
            {
                return false;
            }
            usingRealTimeSelection = true;
            realTimeSelectionFinished = false;
            return true;
        }

        /// <summary>Hidden elements are picked too while the ray-cast key is held, or the select-through key with the middle button.</summary>
        public bool IsRaycastSelection(MouseButtons mouseBtn)
        {
            return mouseBtn == MouseButtons.Middle && shortCutToolManager.shortCutSelectThroughOp_KeyMatched() || shortCutToolManager.rayCastSelectionEnabled();
        }

        public bool middleMouseDownSingleSelection()
        {
            return streamLineEngine.MMBSelectionEnabled;
        }

        /// <summary>
        /// Point selection for a press or a release (the button is no longer down). The release of
        /// a press that already picked only picks again as a left+right object-mode click; a
        /// release after dragging picks nothing.
        /// </summary>
        public bool SelectVertexAtPoint(Point pt, MouseEventArgs e)
        {
            // The viewport's cursor clerk marks a button down (its second flag) before it passes
            // the press on and clears the mark before it passes the release on; the button state
            // of the system may already show a release that is still queued.
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget != null ? graphicWindow.selectedPresentTarget.cursorClerk : null;
            bool isFromMouseUp = clerk == null ? (Control.MouseButtons & e.Button) == 0
                : !(e.Button == MouseButtons.Left && clerk.mouseLeftBtnDown2 || e.Button == MouseButtons.Middle && clerk.mouseMiddleBtnDown2 || e.Button == MouseButtons.Right && clerk.mouseRightBtnDown2);
            if (!isFromMouseUp)
            {
                pointSelectPressedButton = e.Button;
                return SelectVertexAtPointCore(pt, e, false, false, false, -1, false);
            }
            // A release that ends a drag (view navigation or marquee) is no click.
            if (clerk != null)
            {
                if (e.Button == MouseButtons.Left && clerk.mouseLeftBtnDragged || e.Button == MouseButtons.Middle && clerk.mouseMiddleBtnDragged)
                {
                    pointSelectPressedButton = MouseButtons.None;
                    return false;
                }
            }
            if (pointSelectPressedButton == e.Button)
            {
                pointSelectPressedButton = MouseButtons.None;
                if (!TreatAsInObjectMode(e))
                {
                    return false;
                }
            }
            return SelectVertexAtPointCore(pt, e, true, false, false, -1, false);
        }

        public void SelectVertexFromRectangle(Rectangle rect, Region region, bool raycast)
        {
            SelectVertexFromRetangles(rect, new RectangleF[] { rect }, region, raycast);
        }

        /// <summary>The circle is turned into a closed outline (points about 4 pixels apart) and selected as a region.</summary>
        public void SelectVertexFromCircle(SlimDX.Vector2 centerPt, float radius, bool raycast)
        {
            int num = Math.Max(8, (int)(2 * Math.PI * radius / 4f) + 1);
            Point[] pts = new Point[num + 1];
            for (int i = 0; i < num; i++)
            {
                double t = 2 * Math.PI * i / num;
                pts[i] = new Point((int)Math.Round(centerPt.X + radius * Math.Cos(t)), (int)Math.Round(centerPt.Y + radius * Math.Sin(t)));
            }
            pts[num] = pts[0];

            RectangleF regionRectangle;
            RectangleF[] regionRectangles;
            Region region;
            My3DUtil.GetRectanglesFromPts(pts, out regionRectangle, out regionRectangles, out region);
            SelectVertexFromRetangles(regionRectangle, regionRectangles, region, raycast);
        }

        /// <summary>
        /// After each selection step: a live request kept by SelectVertexFromRetangles is carried
        /// out now, replacing the previous live step, and the soft selection follows the new
        /// element selection.
        /// </summary>
        public void OnSelectionPerformed()
        {
            if (rectsSelectionInfo != null && usingRealTimeSelection && !realTimeSelectionFinished)
            {
                RectsSelectionInfo info = rectsSelectionInfo;
                if (realTimeSelectionRecordSet)
                {
                    undoRedoManager.UndoNoWait();
                }
                SelectVertexFromRetanglesInternal(info.boundingRectF, info.rectsF, info.region, info.raycast);
                // The request is cleared only when the step was recorded.
                realTimeSelectionRecordSet = rectsSelectionInfo == null;
            }
            if (currentObjectMode == ObjectMode.vertex || currentObjectMode == ObjectMode.edge || currentObjectMode == ObjectMode.polygon)
            {
                BuildSoftSelection();
            }
            changeFlags.selectionChanged = true;
        }

        /// <summary>The final outline of a marquee or lasso drag: selects the region it encloses.</summary>
        public void SetSelectionRegionPoints(Point[] pts, MouseButtons mouseBtn)
        {
            CanDoRealTimeSelection(true, false);
            RectangleF regionRectangle;
            RectangleF[] regionRectangles;
            Region region;
            My3DUtil.GetRectanglesFromPts(pts, out regionRectangle, out regionRectangles, out region);
            SelectVertexFromRetangles(regionRectangle, regionRectangles, region, IsRaycastSelection(mouseBtn));
            OnSelectionPerformed();
            CanDoRealTimeSelection(false, true);
        }

        private void ResetRealTimeSelectionState()
        {
            usingRealTimeSelection = false;
            realTimeSelectionFinished = true;
            realTimeSelectionRecordSet = false;
            rectsSelectionInfo = null;
        }
    }
}
