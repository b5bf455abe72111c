/*
 * Nested helper types for the UV unwrap form: a picture box whose painting is gated by the form's
 * flags, hit testing for a free-form transform widget, a monitor DPI query, and option and enum
 * types. The widget keeps a 3 by 3 grid of handle points, manipulatorPts, where the first index is
 * the row and the second the column. DetectFunctionFromCursorPoint clears every function flag,
 * then tries the handles and edges in a fixed order and keeps the first match. A match sets a
 * pivot in functionPoint and an axis mask in functionScale. Hit tests use each handle's
 * positionDraw screen coordinates, while pivots use position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using SlimDX.Direct2D;
using SlimDX;
using Rectangle = System.Drawing.Rectangle;
using Device = SlimDX.Direct3D9.Device;
using Direct2DFactory = SlimDX.Direct2D.Factory;
using System.Linq;

namespace LanlaNor.AnimationDesign {
    public partial class UVUnwrapForm : LanlaNor.FrontOperationForm {
        /// <summary>
        /// Picture box that paints through the owning form's flags so that painting and image
        /// updates elsewhere don't overlap.
        /// </summary>
        protected class PictureBoxDerived : PictureBox {
            UVUnwrapForm uvUnwrapForm;

            /// <summary>
            /// Only ever cleared at the end of OnPaint.
            /// </summary>
            bool settingFirstImage = false;
            /// <summary>
            /// Re-entrancy guard: a paint that starts while one is running draws nothing.
            /// </summary>
            bool painting = false;
            public PictureBoxDerived(UVUnwrapForm uvUnwrapForm) {
                this.uvUnwrapForm = uvUnwrapForm;
            }

            public void SetImage(System.Drawing.Bitmap bitmap) {
            }

            protected override void OnPaint(PaintEventArgs e) {
                // When SlimDX or the non-bitmap path is active, the box paints normally with no
                // locking.
                if (uvUnwrapForm.useSlimdx) {
                    base.OnPaint(e);
                    return;
                }
                if (!uvUnwrapForm.usepresentBitmap) {
                    base.OnPaint(e);
                    return;
                }
                try {
                    if (!painting) {
                        painting = true;
                        // drawDisabled stays true for the whole base paint, which tells other code
                        // that the image is being drawn.
                        uvUnwrapForm.drawDisabled = true;
                        while (uvUnwrapForm.imageBindingUpdateDisabled) ; // Spin on whatever component is referencing the image (eg. main or render forms)
                        // Waits until imageBindingUpdateDisabled is false before drawing the
                        // image.
                        base.OnPaint(e);
                        uvUnwrapForm.drawDisabled = false;
                        painting = false;
                    }
                } catch (Exception ex) {
                    if (LanlaNor.AbstractGraphicWindow.DebugingStatic) {
                        MessageBox.Show(ex.ToString());
                    }
                    // Both flags are reset on failure as well, so a thrown paint can't leave later
                    // paints or form drawing blocked.
                    uvUnwrapForm.drawDisabled = false;
                    painting = false;
                }
                settingFirstImage = false;
            }

        }


        /// <summary>
        /// Holds a form's screen location and size together.
        /// </summary>
        class FormPositionRecord {
            public Point location;
            public System.Drawing.Size size;
            public FormPositionRecord() { }
        }



        #region free form manipulator.
        // Helper class for managing free form transformation widget
        partial class FreeFormManipulator {

            #region Map cursor selection to function

            /// <summary>
            /// One round handle of the free-form widget, stored in both transform space (position)
            /// and screen space (positionDraw).
            /// </summary>
            class ManipulatorPoint {
                UVUnwrapForm.FreeFormManipulator freeFormManipulator;

                /// <summary>
                /// Handle size in pixels, grown with GUIScale but never below the base 16; at scale
                /// 1 it is (int)(16 + 0.5) = 16, so the half-width used by drawing and hit tests is
                /// 8.
                /// </summary>
                private int width { get { return (int)((Math.Max(1, GUIScale) * 16) + 0.5f); } }
                /// <summary>
                /// One static buffer is shared by every handle; it is refilled on each Render_3D
                /// call, so it holds only the last square drawn.
                /// </summary>
                private static SlimDX.Vector2[] selectionDrawPoints = new SlimDX.Vector2[5];

                public System.Drawing.Point ptPos {
                    get {
                        // Adding half the sign before truncating rounds half away from zero: 2.5
                        // gives 3 and -2.6 gives (int)-3.1 = -3.
                        int x = (int)(this.position.X + 0.5f * Math.Sign(this.position.X));
                        int y = (int)(this.position.Y + 0.5f * Math.Sign(this.position.Y));
                        return new System.Drawing.Point(x, y);
                    }
                }
                public System.Drawing.Point ptPosDraw {
                    get {
                        int x = (int)(this.positionDraw.X + 0.5f * Math.Sign(this.positionDraw.X));
                        int y = (int)(this.positionDraw.Y + 0.5f * Math.Sign(this.positionDraw.Y));
                        return new System.Drawing.Point(x, y);
                    }
                }

                public SlimDX.Vector2 position;
                public SlimDX.Vector2 positionDraw;
                public ManipulatorPoint(UVUnwrapForm.FreeFormManipulator freeFormManipulator) {
                    this.freeFormManipulator = freeFormManipulator;
                }
                /// <summary>
                /// Draws the handle as a full 360 degree circle of diameter 2w, centred on the
                /// rounded draw position.
                /// </summary>
                public void Draw(Graphics graphics, Pen pen) {
                    int w = (int)(this.width / 2);
                    graphics.DrawArc(
                        pen,
                        ptPosDraw.X - w,
                        ptPosDraw.Y - w,
                        2 * w,
                        2 * w,
                        0,
                        360);
                }
                /// <summary>
                /// Direct2D version of Draw: a rounded rectangle whose corner radius equals its
                /// half-width is a circle of diameter 2w. It needs the form's bitmapTarget,
                /// manipulatorBrush1 and strokeStyle_Solid to be created already.
                /// </summary>
                public void Render() {
                    int w = (int)(this.width / 2);
                    SlimDX.Direct2D.RoundedRectangle rr = new SlimDX.Direct2D.RoundedRectangle();
                    rr.Left = (float)ptPosDraw.X - w;
                    rr.Right = ptPosDraw.X + 1.00f * w;
                    rr.Top = (float)ptPosDraw.Y - w;
                    rr.Bottom = ptPosDraw.Y + 1.00f * w;
                    rr.RadiusX = (float)w;
                    rr.RadiusY = (float)w;
                    freeFormManipulator.uvUnwrapForm.bitmapTarget.DrawRoundedRectangle(
                        freeFormManipulator.uvUnwrapForm.manipulatorBrush1,
                        rr,
                        GetLineWidthF(1),
                        freeFormManipulator.uvUnwrapForm.strokeStyle_Solid);
                }
                public void Render_3D() {
                    int w = this.width / 2;
                    // Line width is GetLineWidthF(2) rounded to the nearest whole pixel.
                    int pointSz = (int)(GetLineWidthF(2) + 0.5f);
                    SlimDX.Direct3D9.Line line = freeFormManipulator.uvUnwrapForm.line_Grid;
                    Color color = Color.Gold;

                    line.Pattern = LanlaNor.AbstractGraphicWindow.SolidPattern;
                    line.PatternScale = LanlaNor.My3DUtil.GUIScale;
                    line.Width = pointSz;
                    // Draw has to sit between Begin and End on the shared grid line object.
                    line.Begin();

                    selectionDrawPoints[0] = new SlimDX.Vector2((float)ptPosDraw.X - w, (float)ptPosDraw.Y - w);
                    selectionDrawPoints[1] = new SlimDX.Vector2((float)ptPosDraw.X + w, (float)ptPosDraw.Y - w);
                    selectionDrawPoints[2] = new SlimDX.Vector2((float)ptPosDraw.X + w, (float)ptPosDraw.Y + w);
                    selectionDrawPoints[3] = new SlimDX.Vector2((float)ptPosDraw.X - w, (float)ptPosDraw.Y + w);
                    // The fifth point repeats the first, so the strip closes the square outline.
                    selectionDrawPoints[4] = new SlimDX.Vector2((float)ptPosDraw.X - w, (float)ptPosDraw.Y - w);
                    line.Draw(selectionDrawPoints, (SlimDX.Color4)color);

                    line.End();

                }
                /// <summary>
                /// Square hit test around the draw position, inclusive in x and exclusive in y:
                /// with w = 8 at (100,100), x 92..108 and y 93..107 hit.
                /// </summary>
                public bool IsUnderPoint(int x, int y) {
                    int r = this.width / 2;
                    if (System.Math.Abs(x - ptPosDraw.X) <= r) {
                        return System.Math.Abs(y - ptPosDraw.Y) < r ? true : false;
                    }
                    return false;
                }
            }



            /// <summary>
            /// Hit test for a segment using its bounding box padded by 4 pixels on each side. For a
            /// slanted segment the whole padded box counts, not just the pixels near the line.
            /// </summary>
            public bool IsLineUnderPoint(int x, int y, SlimDX.Vector2 ptA, SlimDX.Vector2 ptB) {
                int diff = 4;// radius
                float minX = Math.Min(ptA.X, ptB.X);
                float maxX = Math.Max(ptA.X, ptB.X);

                float minY = Math.Min(ptA.Y, ptB.Y);
                float maxY = Math.Max(ptA.Y, ptB.Y);
                // The +1 on each size is needed because RectangleF.Contains leaves out the right
                // and bottom edges. For A(10,20) to B(10,80) the box spans x 6 to 15, so integer x
                // 6..14 hits, which includes maxX + 4.
                RectangleF r = new RectangleF(
                    minX - diff,
                    minY - diff,
                    maxX - minX + diff * 2 + 1,
                    maxY - minY + diff * 2 + 1);
                if (r.Contains(x, y)) {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Pivot for rotation: the middle cell of the grid.
            /// </summary>
            public SlimDX.Vector2 centerPoint { get { return manipulatorPts[1, 1].position; } }

            /// <summary>
            /// Sets the single active widget function for a cursor position, or none. The test
            /// order is centre move, rotation arms, corner scale, move lines, then edge scale
            /// lines. Because point handles come first, a handle's function wins wherever its
            /// square overlaps an edge line's box.
            /// </summary>
            public void DetectFunctionFromCursorPoint(int x, int y) {
                this.cursorOverFreeFormControl = false;
                this.function_Move = false;

                this.function_MoveU = false;
                this.function_MoveV = false;

                this.function_Rotate = false;

                this.function_Scale = false;
                this.function_ScaleU = false;
                this.function_ScaleV = false;

                // With no vertices every flag stays false, so no function is active.
                if (!this.hasVerts) {
                    return;
                }


                if (IsOverMovePoint(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Move = true;
                    // Mask (1,1) lets the move act on both axes.
                    this.functionScale = new SlimDX.Vector2(1, 1);
                    return;
                }
                if (IsOverRotationPoint(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Rotate = true;

                    // Rotation turns about the centre handle; functionScale keeps its previous
                    // value here.
                    this.functionPoint = this.centerPoint;

                    return;
                }
                if (isOverScalePoint00(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Scale = true;

                    // Corner scaling pivots on the diagonally opposite corner: the handle at [0,0]
                    // pivots on [2,2], and likewise for the other corners.
                    this.functionPoint = this.manipulatorPts[2, 2].position;
                    this.functionScale = new SlimDX.Vector2(1, 1);

                    return;
                }
                if (isOverScalePoint01(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Scale = true;

                    this.functionPoint = this.manipulatorPts[2, 0].position;
                    this.functionScale = new SlimDX.Vector2(1, 1);

                    return;
                }
                if (isOverScalePoint10(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Scale = true;

                    this.functionPoint = this.manipulatorPts[0, 2].position;
                    this.functionScale = new SlimDX.Vector2(1, 1);


                    return;
                }
                if (isOverScalePoint11(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_Scale = true;


                    this.functionPoint = this.manipulatorPts[0, 0].position;
                    this.functionScale = new SlimDX.Vector2(1, 1);

                    return;
                }
                if (isOverMoveLineU(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_MoveU = true;

                    // Masks (1,0) and (0,1) limit the move to U or to V.
                    this.functionScale = new SlimDX.Vector2(1, 0);
                    return;
                }
                if (isOverMoveLineV(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_MoveV = true;

                    this.functionScale = new SlimDX.Vector2(0, 1);
                    return;
                }


                if (isOverScaleLineTop(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_ScaleV = true;

                    // Scaling from an edge pivots on the middle of the opposite edge. Top and
                    // bottom rows scale only V (mask 0,1), and left and right columns only U (mask
                    // 1,0).
                    this.functionPoint = this.manipulatorPts[2, 1].position;
                    this.functionScale = new SlimDX.Vector2(0, 1);
                    return;
                }
                if (isOverScaleLineBottom(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_ScaleV = true;

                    this.functionPoint = this.manipulatorPts[0, 1].position;
                    this.functionScale = new SlimDX.Vector2(0, 1);
                    return;
                }
                if (isOverScaleLineLeft(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_ScaleU = true;

                    this.functionPoint = this.manipulatorPts[1, 2].position;
                    this.functionScale = new SlimDX.Vector2(1, 0);
                    return;
                }
                if (isOverScaleLineRight(x, y)) {
                    this.cursorOverFreeFormControl = true;
                    this.function_ScaleU = true;

                    this.functionPoint = this.manipulatorPts[1, 0].position;
                    this.functionScale = new SlimDX.Vector2(1, 0);
                }
            }





            public bool IsOverMovePoint(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return this.manipulatorPts[1, 1].IsUnderPoint(x, y);
            }
            /// <summary>
            /// Any of the four edge-midpoint handles, [0,1], [1,0], [1,2] and [2,1], starts a
            /// rotation.
            /// </summary>
            public bool IsOverRotationPoint(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                // arms
                if (this.manipulatorPts[0, 1].IsUnderPoint(x, y)) {
                    return true;
                }
                if (this.manipulatorPts[1, 0].IsUnderPoint(x, y)) {
                    return true;
                }
                if (this.manipulatorPts[1, 2].IsUnderPoint(x, y)) {
                    return true;
                }
                if (this.manipulatorPts[2, 1].IsUnderPoint(x, y)) {
                    return true;
                }
                return false;
            }
            public bool isOverScalePoint00(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return this.manipulatorPts[0, 0].IsUnderPoint(x, y);
            }
            /// <summary>
            /// Despite the name, this checks handle [0,2]; DetectFunctionFromCursorPoint pairs it
            /// with pivot [2,0].
            /// </summary>
            public bool isOverScalePoint01(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return this.manipulatorPts[0, 2].IsUnderPoint(x, y);
            }
            /// <summary>
            /// Checks handle [2,0], which pairs with pivot [0,2].
            /// </summary>
            public bool isOverScalePoint10(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return this.manipulatorPts[2, 0].IsUnderPoint(x, y);
            }
            public bool isOverScalePoint11(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return this.manipulatorPts[2, 2].IsUnderPoint(x, y);
            }
            public bool isOverMoveLineU(int x, int y) {
                return false;
            }
            public bool isOverMoveLineV(int x, int y) {
                return false;
            }
            /// <summary>
            /// Top edge is row 0 from column 0 to column 2, in draw coordinates.
            /// </summary>
            public bool isOverScaleLineTop(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return IsLineUnderPoint(x, y, manipulatorPts[0, 0].positionDraw, manipulatorPts[0, 2].positionDraw);
            }
            public bool isOverScaleLineBottom(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return IsLineUnderPoint(x, y, manipulatorPts[2, 0].positionDraw, manipulatorPts[2, 2].positionDraw);

            }
            /// <summary>
            /// Left edge is column 0 from row 0 to row 2.
            /// </summary>
            public bool isOverScaleLineLeft(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return IsLineUnderPoint(x, y, manipulatorPts[0, 0].positionDraw, manipulatorPts[2, 0].positionDraw);
            }
            public bool isOverScaleLineRight(int x, int y) {
                if (!this.hasVerts) {
                    return false;
                }
                return IsLineUnderPoint(x, y, manipulatorPts[0, 2].positionDraw, manipulatorPts[2, 2].positionDraw);
            }
            #endregion Map cursor selection to function


        }
        #endregion free form manipulator.


        /// <summary>
        /// Reads the effective DPI of the monitor a window is on and converts it to a scale
        /// percentage.
        /// </summary>
        public static class DisplayHelper {
            /// <summary>
            /// Makes MonitorFromWindow fall back to the primary monitor when the window is on none.
            /// </summary>
            private const int MONITOR_DEFAULTTOPRIMARY = 1;

            [DllImport("user32.dll", EntryPoint = "MonitorFromWindow", SetLastError = true)]
            private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

            [DllImport("shcore.dll", EntryPoint = "GetDpiForMonitor", SetLastError = true)]
            private static extern int GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, out uint dpiX, out uint dpiY);

            private enum MonitorDpiType {
                Effective = 0,
                Angular = 1,
                Raw = 2,
            }

            /// <summary>
            /// Percentage is DPI / 96 * 100, rounded: 96 gives 100 and 144 gives 150. Both outputs
            /// start at 100 and go back to 100 if the native calls throw, for example when
            /// shcore.dll or its export can't be loaded.
            /// </summary>
            public static void GetWindowScalePercentage(IntPtr windowHandle, out int dpiXOut, out int dpiYOut) {
                dpiXOut = dpiYOut = 100;
                try {
                    uint dpiX, dpiY;
                    IntPtr monitor = MonitorFromWindow(windowHandle, MONITOR_DEFAULTTOPRIMARY);
                    GetDpiForMonitor(monitor, MonitorDpiType.Effective, out dpiX, out dpiY);
                    dpiXOut = (int)Math.Round(dpiX / 96.0 * 100.0);
                    dpiYOut = (int)Math.Round(dpiY / 96.0 * 100.0);
                } catch {
                    dpiXOut = dpiYOut = 100;
                }
            }
        }


        public enum BrushWeightStyle {
            Smooth,
            Sharp,
            Linear,
            Flat,
        }


        public enum ObjectMode {
            vertex,
            edge,
            polygon,
            island,
        }


        /// <summary>
        /// Per-form view, brush, relax, simulation display and packing settings, with their
        /// defaults.
        /// </summary>
        public class ViewOption {
            public bool showTexture = true;
            public bool tileTexture = true;
            public bool showGrid = true;
            public bool showUVBoundary = true;

            public bool showPeltControl = true;
            public bool showPeltTension = true;

            public bool filterSelection;

            public bool showIslandFlippedStates = false;

            public bool showTileGrid = false;


            public BrushWeightStyle brushWeightStyle;

            public int brushIndex = 2;

            public decimal generalWeight = (decimal)0.1;

            public int relaxType;

            public int loop = 100;
            public decimal falloff = (decimal)0.1;

            public bool mnuSimulationDisplay_1_Checked;
            public bool mnuSimulationDisplay_10_Checked;
            /// <summary>
            /// Of the four simulation display flags, only the 100 one starts checked.
            /// </summary>
            public bool mnuSimulationDisplay_100_Checked = true;
            public bool mnuSimulationDisplay_1000_Checked;

            //
            // Pack
            //

            public int scaleAnchorStyle;

            /// <summary>
            /// Packing defaults: a 1024 pixel texture with a 16 pixel margin.
            /// </summary>
            public int textureResolution = 1024;
            public int textureMargin = 16;
            public float targetTexelDensity = 12;
            public bool packAutoFit = true;

            public bool OrientIslands_Pack = true;
            public bool RotateIslands_Pack = true;

            public bool MatainTD_Pack = true;

            public bool showTexelDensityControl = true;

            public bool radialMenuEnabled = true;

            public bool confineToSimilarIslandsOnly = true;
        }

    }
}
