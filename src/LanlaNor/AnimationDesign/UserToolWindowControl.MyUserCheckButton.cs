/*
 * Paints a DevExpress check button for the tool window and draws extra indicators over it.
 * Painting first goes through either the standard scheme painter or the base painter. Unless the
 * shared UseBackCtrl flag is set, it then adds a colored frame when the button is hovered, pressed
 * or checked, and small filled triangles marking which UserTools slots hold an entry. Colors,
 * scheme flags and a cached indicator brush are static members of UserToolWindowControl, so every
 * button instance reads and updates the same values.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Media;


using SlimDX;
namespace LanlaNor.AnimationDesign {
    public partial class UserToolWindowControl:UserControl {
        /// <summary>
        /// Each member has an explicit value, so reordering the members leaves their numbers
        /// unchanged.
        /// </summary>
        public enum ElementType : int { Vertex = 0, Edge = 1, Polygon = 2, Mesh = 3, Object = 4, Subobjects = 5, AllModes = 6,  SplineVertex=7  }
        #region "Custom Button and Control Classes"
        partial class MyUserCheckButton : DevExpress.XtraEditors.CheckButton {
            protected override void OnPaint(PaintEventArgs e) {
                // When either main-form scheme flag is set, PaintAsStarndard replaces the base
                // paint entirely. The overlays below are then still drawn on top.
                if (UserToolWindowControl.UseMainFormScheme || UserToolWindowControl.UseMainFormScheme_ButtonOnly) { PaintAsStarndard(e); } else {
                    base.OnPaint(e);
                }
                // All extra drawing happens only when UseBackCtrl is false.
                if (!UserToolWindowControl.ToolButton.UseBackCtrl) {
                    Graphics g = e.Graphics;
                    bool showHighlight = false;
                    int penWidth = 2;
                    if (Math.Abs(ContentScale - 1.0F) > 0.01F) {
                        // The pen width is scaled and kept even, so penWidth / 2 insets the frame
                        // exactly. For example, ContentScale 1.5 gives 2 * (int)(1.5 + 0.5) = 4,
                        // and ContentScale 1.2 gives 2 * (int)(1.7) = 2.
                        penWidth = Math.Max(1, 2 * (int)((float)penWidth * ContentScale / 2.0F + 0.5F));
                    }
                    // The frame is drawn only with the button's own color scheme, and hovering is
                    // checked before any other state.
                    if (!UserToolWindowControl.UseMainFormScheme && !UserToolWindowControl.UseMainFormScheme_ButtonOnly) {
                        Color ctrlColor = Color.Black;
                        if (this.toolBtn.IsUnderCursor) {
                            // A hover frame is drawn only when no hover image will be shown.
                            if ((this.toolBtn.imageHover == null) || (!this.toolBtn.showImage)) {
                                showHighlight = true;
                                ctrlColor = UserToolWindowControl.BtnHighlightColor;
                            }
                        } else {
                            // A pressed mouse button with a non-null rmc highlights the button
                            // only if showBackCtrlOnRMCNotNull is set, and it ignores images.
                            if ((this.toolBtn.mouseDownBtn != MouseButtons.None) && (this.toolBtn.rmc != null) && this.toolBtn.showBackCtrlOnRMCNotNull) {
                                showHighlight = true;
                                ctrlColor = UserToolWindowControl.BtnCheckedColor;
                            } else if (this.toolBtn.Checked || ((this.toolBtn.mouseDownBtn != MouseButtons.None) && (this.toolBtn.rmc == null))) {
                                if ((this.toolBtn.imageChecked == null) || (!this.toolBtn.showImage)) {
                                    showHighlight = true;
                                    ctrlColor = UserToolWindowControl.BtnCheckedColor;
                                }
                            }
                            // Auto-check overrides the earlier choices and ignores images, but is
                            // suppressed in edit mode.
                            if (UserToolWindowControl.AutoCheckEnabled && this.toolBtn.autoChecked && !this.toolBtn.userToolWindowControl.InEditMode) {
                                showHighlight = true;
                                ctrlColor = UserToolWindowControl.BtnCheckedColor;
                            }
                        }
                        if (showHighlight) {
                            SolidBrush ctrlBrush = new SolidBrush(ctrlColor);
                            Pen myPen = new Pen(ctrlBrush, penWidth);
                            // The rectangle is inset by half the pen width because the stroke is
                            // centered on its path. With penWidth 2 and Width 40 the rectangle
                            // spans 1 to 39, so the stroke fills 0 to 40 exactly.
                            g.DrawRectangle(myPen, new Rectangle(penWidth / 2, penWidth / 2, this.Width - penWidth, this.Height - penWidth));
                            ctrlBrush.Dispose();
                            myPen.Dispose();
                        }
                    }
                    if (UserToolWindowControl.ShowMouseActionIndication) {
                        Point[] points = new Point[4];
                        // The brush is shared and cached. It is rebuilt, and the old one disposed,
                        // only when the configured color differs from the color it was made with,
                        // or when no brush exists yet.
                        if ((UserToolWindowControl.MouseActionIndicationColorCurrent != UserToolWindowControl.MouseActionIndicationColor) || (UserToolWindowControl.brush_MouseButton == null)) {
                            if (UserToolWindowControl.brush_MouseButton != null) {
                                UserToolWindowControl.brush_MouseButton.Dispose();
                            }
                            UserToolWindowControl.brush_MouseButton = new SolidBrush(UserToolWindowControl.MouseActionIndicationColor);
                            // Recording the current color lets later paints of any button reuse
                            // the brush.
                            MouseActionIndicationColorCurrent = UserToolWindowControl.MouseActionIndicationColor;
                        }
                        // This is the horizontal midpoint rounded to nearest: Width 25 gives
                        // (int)(12.5 + 0.5) = 13.
                        int pgcMid = (int)(((float)this.Width / 2.0F) + 0.5F);
                        // When a frame was drawn, the triangles shift inward by the pen width so
                        // they sit inside the frame.
                        int diff = (showHighlight ? 1 : 0) * penWidth;
                        int taL = 5;
                        int taH = 3;
                        int taPosH = 4;
                        if (Math.Abs(ContentScale - 1.0F) > 0.01F) {
                            // Indicator sizes scale with minimums. At ContentScale 2.0 they become
                            // taL 10, taH 6 and taPosH 8.
                            taL = Math.Max(4, (int)((float)taL * ContentScale + 0.5F));
                            taH = Math.Max(2, (int)((float)taH * ContentScale + 0.5F));
                            taPosH = Math.Max(2, (int)((float)taPosH * ContentScale + 0.5F));
                        }
                        // Index 3 gets a right triangle in the top-left corner with legs of taL.
                        // Repeating the first point closes the polygon.
                        if (this.toolBtn.UserTools[3] != null) {
                            points[0] = new Point(0, 0);
                            points[1] = new Point(0, taL);
                            points[2] = new Point(taL, 0);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += diff;
                                points[i].Y += diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                        if (this.toolBtn.UserTools[15] != null) {
                            // Index 15 gets a downward-pointing triangle centered at the top edge,
                            // 2 * taH wide and taPosH deep. It is shifted only vertically.
                            points[0] = new Point(pgcMid - taH, 0);
                            points[1] = new Point(pgcMid, taPosH);
                            points[2] = new Point(pgcMid + taH, 0);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += 0;
                                points[i].Y += diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                        if (this.toolBtn.UserTools[4] != null) {
                            // Index 4 gets the mirrored corner triangle at the top right, which is
                            // shifted left and down.
                            points[0] = new Point(this.Width - taL, 0);
                            points[1] = new Point(this.Width, 0);
                            points[2] = new Point(this.Width, taL);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += -diff;
                                points[i].Y += diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                        if (this.toolBtn.UserTools[6] != null) {
                            // Index 6 gets the bottom-right corner triangle, which is shifted left
                            // and up.
                            points[0] = new Point(this.Width - taL, this.Height);
                            points[1] = new Point(this.Width, this.Height);
                            points[2] = new Point(this.Width, this.Height - taL);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += -diff;
                                points[i].Y += -diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                        if (this.toolBtn.UserTools[16] != null) {
                            // Index 16 gets an upward-pointing triangle centered on the bottom
                            // edge.
                            points[0] = new Point(pgcMid - taH, this.Height);
                            points[1] = new Point(pgcMid, this.Height - taPosH);
                            points[2] = new Point(pgcMid + taH, this.Height);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += 0;
                                points[i].Y += -diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                        if (this.toolBtn.UserTools[5] != null) {
                            // Index 5 gets the bottom-left corner triangle, which is shifted right
                            // and up.
                            points[0] = new Point(0, this.Height);
                            points[1] = new Point(0, this.Height - taL);
                            points[2] = new Point(taL, this.Height);
                            points[3] = points[0];
                            for (int i = 0; i < points.Length; i++) {
                                points[i].X += diff;
                                points[i].Y += -diff;
                            }
                            g.FillPolygon(brush_MouseButton, points);
                        }
                    }
                }
            }
            protected override void UpdateViewInfoState(bool useValidMouse) {
                // The base view-info state update runs only when the button has no Image. With an
                // image, the state is left as it was.
                if (this.Image == null) { base.UpdateViewInfoState(useValidMouse); }
            }
        }
        #endregion
    }
}
