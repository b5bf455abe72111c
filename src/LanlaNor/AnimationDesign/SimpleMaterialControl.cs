/*
 * Shows a scrollable panel of material buttons, one for each SkinMaterial it is given, and passes
 * mouse, drag-and-drop and context-menu actions on them to the model designer's material library
 * control. The library fills the panel through Refresh, AddMaterial, RemoveMaterial, ClearMaterial
 * and UpdateImage, which keep the first ToolGroup's button list and material_Btn_Table in step.
 * RelocateControls then wraps the buttons into rows or columns, sizes the control to fit, and
 * shifts it inside its parent by the scroll fraction scrollPos. Each ToolButton tracks its own
 * pressed, checked and drag state and stores itself in the static activeToolButton, which the menu
 * handlers then act on. The control keeps at most one SkinMaterialEditForm open, and that form's
 * selected material picks the outline colour MyCheckButton paints.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using LanlaNor;
using System.Collections.Generic;
using SlimDX;
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign {

	public class SimpleMaterialControl : UserControl {

        /// <summary>
        /// ButtonSizeIni is the unscaled button size and ButtonSize the size new buttons get. Both
        /// are static, so a scaled ButtonSize applies to every instance of this control.
        /// SetButtonSize always rescales from ButtonSizeIni, so calling it more than once does not
        /// compound the scale.
        /// </summary>
        private static Size ButtonSizeIni = new Size(69, 76);
        private static Size ButtonSize = new Size(69, 76);

        /// <summary>
        /// Wraps one Panel that holds ToolButton controls. It passes the panel's drag, double-click
        /// and mouse-up events to the owning control, runs right-drag scrolling over empty group
        /// space, and lays out its buttons in RelocateControlButtons.
        /// </summary>
        private class ToolGroup {

            public SimpleMaterialControl userToolWindowControl;
            public Control ctrl;
            /// <summary>
            /// A null value is stored as an empty string, and the text is copied to the wrapped
            /// panel as well.
            /// </summary>
            public string Text {
                get {
                    return text;
                }
                set {
                    if (value == null) {
                        text = string.Empty;
                        ctrl.Text = string.Empty;
                    } else {
                        text = value;
                        ctrl.Text = value;
                    }
                }
            }
            /// <summary>
            /// Visible and Enabled always return true, so every group passes the visibility and
            /// enable filters in RelocateControls.
            /// </summary>
            public bool Visible {
                get {
                    return true;
                }
            }
            public bool Enabled {
                get {
                    return true;
                }
            }
            public float fontSize = 8.25f;
            public ReferenceColor backColor;
            public ReferenceColor foreColor;
            public string fontFamilyName;
            public FontStyle fontStyle;


            #region Title Attributes
            public ReferenceColor foreColorTitle;
            public string fontFamilyNameTitle;
            public FontStyle fontStyleTitle;
            public float fontSizeTitle = 8.25f;
            #endregion

            #region Reference Colors
            public ReferenceColor groupBackColor;
            public ReferenceColor groupBackColor2;
            public ReferenceColor groupBackColorCaption;
            public ReferenceColor groupBackColorCaption2;
            #endregion


            private string text = string.Empty;
            /// <summary>
            /// List order is display order: RelocateControlButtons places buttons in this sequence,
            /// and Refresh replaces the whole list when the material order changes.
            /// </summary>
            public ArrayList toolBtns = new ArrayList();
            private ArrayList btnRowInfos = new ArrayList();

            public string Id;

            /// <summary>
            /// RelocateControls computes this for every group first and copies it to ctrl.Location
            /// in a separate pass once all group sizes are known.
            /// </summary>
            public Point newLocation;
            /// <summary>
            /// Holds the point of the last left or right press on the group panel, in panel
            /// coordinates. Right-drag scrolling measures its offset from it.
            /// </summary>
            private Point MLBPt;


            /// <summary>
            /// Each group gets a new GUID as Id. TabStop is off so the panel never takes focus by
            /// tab, and AllowDrop lets a button dropped on empty group space reach
            /// SimpleMaterialControl_DragDrop, which duplicates that material.
            /// </summary>
            public ToolGroup(SimpleMaterialControl userToolWindowControl, Control ctrl) {
                this.userToolWindowControl = userToolWindowControl;
                this.ctrl = ctrl;
                Id = System.Guid.NewGuid().ToString();
                this.ctrl.TabStop = false;
                this.ctrl.AllowDrop = true;
                this.ctrl.DragEnter += ctrl_DragEnter;
                this.ctrl.DragDrop += ctrl_DragDrop;
                this.ctrl.MouseDown += ctrl_MouseDown;
                this.ctrl.MouseMove += ctrl_MouseMove;
                this.ctrl.MouseUp += ctrl_MouseUp;
                this.ctrl.MouseEnter += ctrl_MouseEnter;
                this.ctrl.DoubleClick += ctrl_DoubleClick;
            }

            /// <summary>
            /// A double-click on empty group space goes to the owner, which creates a new material
            /// and opens it for editing.
            /// </summary>
            private   void ctrl_DoubleClick(object sender, EventArgs e) {
                userToolWindowControl.SimpleMaterialControl_DoubleClick(sender, e);
            }

            private   void ctrl_DragDrop(object sender, DragEventArgs e) {
                userToolWindowControl.SimpleMaterialControl_DragDrop(sender, e);
            }

            private   void ctrl_DragEnter(object sender, DragEventArgs e) {
                userToolWindowControl.SimpleMaterialControl_DragEnter(sender, e);
            }

            /// <summary>
            /// Focusing the panel on a press moves focus off any button, which raises that button's
            /// LostFocus handler and clears its under-cursor state.
            /// </summary>
            private   void ctrl_MouseDown(object sender, MouseEventArgs e) {
                ctrl.Focus();
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
                    MLBPt = new Point(e.X, e.Y);
                }
            }

            /// <summary>
            /// With no button held the move goes to the owner, which calls CleanUpMess on every
            /// button. During a right drag the offset is anchor minus current point, so moving the
            /// mouse up by 30 pixels passes +30 and scrolls the content upward, like dragging the
            /// sheet.
            /// </summary>
            private   void ctrl_MouseMove(object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.None) {
                    userToolWindowControl.UserToolWindowControl_MouseMove(sender, e);
                } else if (e.Button == MouseButtons.Right) {
                    // right drag, scroll
                    userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
                }
            }

            private   void ctrl_MouseUp(object sender, MouseEventArgs e) {
                userToolWindowControl.SimpleMaterialControl_MouseUp(sender, e);
            }

            /// <summary>
            /// Entering bare group space repaints the button that was last under the cursor and
            /// forgets it, so no hover look stays on a button the pointer has left.
            /// </summary>
            private   void ctrl_MouseEnter(object sender, EventArgs e) {
                if (UnderCursorButton != null) {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
            }

            /// <summary>
            /// Wraps the buttons into lines that fit the panel's client size, then resizes the
            /// panel in the stacking direction to fit every line. In horizontal style each line is
            /// a row filled left to right and the panel's height changes; in vertical style each
            /// line is a column filled top to bottom and its width changes. The allBtnTheSameLength
            /// argument is not read here. With no buttons the panel keeps a thickness of 24.
            /// </summary>
            public void RelocateControlButtons(bool allBtnTheSameLength) {
                // MoveDownAlabit is false here, so the first line always starts at btnGapOuter and
                // the 22-pixel offset is never added.
                bool MoveDownAlabit = false;
                System.Collections.ArrayList visibleToolBtns = new System.Collections.ArrayList();
                // Every button counts as visible and its control is shown again, whatever its
                // visible flag says.
                foreach (ToolButton toolBtn in toolBtns) {
                    visibleToolBtns.Add(toolBtn);
                    toolBtn.ctrl.Visible = true;
                }

                // Row records are rebuilt from scratch on every layout, so they never mix rows
                // from an earlier client size.
                btnRowInfos.Clear();

                // Vertical style. Here the variable y holds the left edge of the current column
                // and x the vertical position inside it, so new Point(y, x) sets X to the column
                // and Y to the slot.
                if (!userToolWindowControl.horizontalStyle) {

                    if (visibleToolBtns.Count > 0) {
                        int rowIndex = 0;
                        int btnAt = 0;
                        // The column thickness tracked below as rowHeight is the widest button in
                        // the column, and each new column starts after it plus btnGapOuter.
                        int y = (MoveDownAlabit) ? userToolWindowControl.btnGapOuter + 22 : userToolWindowControl.btnGapOuter;
                        while (true) {
                            ArrayList curRowBtns = new ArrayList();
                            int rowHeight = 0;
                            int x = userToolWindowControl.btnGapOuter;
                            for (int i = btnAt; i < visibleToolBtns.Count; i++) {
                                ToolButton btn = (ToolButton) visibleToolBtns[i];
                                ToolButton nextBtn = null;
                                if (i < visibleToolBtns.Count - 1) {
                                    nextBtn = (ToolButton) visibleToolBtns[i + 1];
                                }
                                curRowBtns.Add(btn);
                                if (rowHeight < btn.Width) rowHeight = btn.Width;
                                // The location is only assigned when it changes, because the
                                // ToolButton.Location setter moves the button control and its
                                // backing panel each time.
                                if (btn.Location != new Point(y, x)) {
                                    btn.Location = new Point(y, x);
                                }
                                // The last button always ends its column. Otherwise the column
                                // also ends when this button, or this button plus the next one
                                // with gaps, would reach past the client height. Both span tests
                                // give the same result for any span value.
                                if (nextBtn == null) {
                                    break;
                                } else {
                                    int minSpanY = x + btn.Height + userToolWindowControl.btnGapOuter;
                                    int minSpanY2 = x + btn.Height + userToolWindowControl.btnGapInner + nextBtn.Height + userToolWindowControl.btnGapOuter;
                                    if (userToolWindowControl.span < 1 && minSpanY > ctrl.ClientSize.Height) {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && minSpanY > ctrl.ClientSize.Height) {
                                        break;
                                    }
                                    if (userToolWindowControl.span < 1 && minSpanY2 > ctrl.ClientSize.Height) {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && minSpanY2 > ctrl.ClientSize.Height) {
                                        break;
                                    }
                                    // The next slot starts below this button plus btnGapInner.
                                    // With 76-pixel buttons and zero gaps the slots fall at 0, 76,
                                    // 152 and so on.
                                    x += btn.Height + userToolWindowControl.btnGapInner;
                                }
                            }
                            // btnAt advances by the number of buttons placed, so the outer loop
                            // starts the next column at the first button that did not fit.
                            btnRowInfos.Add(new ButtonRowInfo(rowIndex, curRowBtns, rowHeight));
                            rowIndex++;
                            btnAt += curRowBtns.Count;
                            // Both branches add the same advance; on the last column it leaves y
                            // as the total width needed, which is applied to the panel below.
                            if (btnAt >= visibleToolBtns.Count) {
                                y += rowHeight + userToolWindowControl.btnGapOuter;
                                break;
                            } else {
                                y += rowHeight + userToolWindowControl.btnGapOuter;
                            }
                        }
                        // The panel's width becomes the sum of column widths and gaps; its height
                        // stays as RelocateControls set it.
                        ctrl.Size = new Size(y, ctrl.Size.Height);
                    } else {
                        ctrl.Size = new Size(24, ctrl.Size.Height);
                    }
                } else {

                    // Horizontal style mirrors the vertical case: x is the top of the current row
                    // and y the horizontal position, so new Point(y, x) again means X equals y and
                    // Y equals x.
                    if (visibleToolBtns.Count > 0) {
                        int rowIndex = 0;
                        int btnAt = 0;
                        int x = (MoveDownAlabit) ? userToolWindowControl.btnGapOuter + 22 : userToolWindowControl.btnGapOuter;
                        while (true) {
                            ArrayList curRowBtns = new ArrayList();
                            int rowHeight = 0;
                            int y = userToolWindowControl.btnGapOuter;
                            for (int i = btnAt; i < visibleToolBtns.Count; i++) {
                                ToolButton btn = (ToolButton) visibleToolBtns[i];
                                ToolButton nextBtn = null;
                                if (i < visibleToolBtns.Count - 1) {
                                    nextBtn = (ToolButton) visibleToolBtns[i + 1];
                                }
                                curRowBtns.Add(btn);
                                // The row height is the tallest button in the row, which the
                                // bottom-alignment pass below relies on.
                                if (rowHeight < btn.Height) rowHeight = btn.Height;
                                if (btn.Location != new Point(y, x)) {
                                    btn.Location = new Point(y, x);
                                }
                                if (nextBtn == null) {
                                    break;
                                } else {
                                    // A row ends when this button, or this button and the next
                                    // with gaps, would pass the client width. Example with
                                    // 69-pixel buttons, zero gaps and a 300-pixel width: buttons
                                    // go at 0, 69, 138 and 207, and at 207 the check 207+69+69 =
                                    // 345 > 300 ends the row with four buttons.
                                    int minSpanX = y + btn.Width + userToolWindowControl.btnGapOuter;
                                    int minSpanX2 = y + btn.Width + userToolWindowControl.btnGapInner + nextBtn.Width + userToolWindowControl.btnGapOuter;
                                    if (userToolWindowControl.span < 1 && minSpanX > ctrl.ClientSize.Width) {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && minSpanX > ctrl.ClientSize.Width) {
                                        break;
                                    }
                                    if (userToolWindowControl.span < 1 && minSpanX2 > ctrl.ClientSize.Width) {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && minSpanX2 > ctrl.ClientSize.Width) {
                                        break;
                                    }
                                    y += btn.Width + userToolWindowControl.btnGapInner;
                                }
                            }
                            btnRowInfos.Add(new ButtonRowInfo(rowIndex, curRowBtns, rowHeight));
                            // Buttons shorter than the row are moved down by the difference, so
                            // all buttons in a row share the same bottom edge.
                            foreach (ToolButton btn in curRowBtns) {
                                if (btn.Height < rowHeight) {
                                    btn.Location = new Point(btn.Location.X, btn.Location.Y + rowHeight - btn.Height);
                                }
                            }
                            rowIndex++;
                            btnAt += curRowBtns.Count;
                            if (btnAt >= visibleToolBtns.Count) {
                                x += rowHeight + userToolWindowControl.btnGapOuter;
                                break;
                            } else {
                                x += rowHeight + userToolWindowControl.btnGapOuter;
                            }
                        }
                        // The panel's height becomes the total of row heights and gaps. Six
                        // 76-pixel buttons at four per row give two rows and a height of 152.
                        ctrl.Size = new Size(ctrl.Size.Width, x);
                    } else {
                        ctrl.Size = new Size(ctrl.Size.Width, 24);
                    }
                }
            }

            /// <summary>
            /// Records one laid-out line: its index, the buttons in it, and its thickness in the
            /// stacking direction.
            /// </summary>
            private class ButtonRowInfo {
                public int rowIndex;
                public ArrayList btns;
                public int rowHeight;
                public ButtonRowInfo(int rowIndex, ArrayList btns, int rowHeight) {
                    this.rowIndex = rowIndex;
                    this.btns = btns;
                    this.rowHeight = rowHeight;
                }
            }
        }

        /// <summary>
        /// One material button. It owns the MyCheckButton control, a PictureBox showing the
        /// material image, a name label, and, when UseBackCtrl is set, a Panel behind the button
        /// that shows a coloured frame. Every mouse event from the picture and label ends up in the
        /// ctrl_ handlers, translated into the button control's own coordinates.
        /// </summary>
        private class ToolButton {

            /// <summary>
            /// UseBackCtrl is shared by all buttons. When set, the checked or pressed state is
            /// shown by shrinking the button over a coloured backing panel; when clear,
            /// MyCheckButton paints an outline instead.
            /// </summary>
            public static bool UseBackCtrl;
            /// <summary>
            /// The material preview background bitmap and its failure flag are shared by all
            /// buttons and passed by ref to CreateMaterialImageBackGroundImage, so every button
            /// uses the same cached state.
            /// </summary>
            private static System.Drawing.Bitmap bitmap_BG;
            private static bool bitmap_BG_Failed;

            public SimpleMaterialControl userToolWindowControl;
            /// <summary>
            /// The image lives on the picture box, not on the button control, so reading and
            /// writing it goes straight to ptx.Image.
            /// </summary>
            public Image image {
                get {
                    return ptx.Image;
                }
                set {
                    ptx.Image = value;
                }
            }
            public Control ctrl;
            public Control backCtrl;
            public string ToolTip {
                get {
                    return toolTip;
                }
                set {
                }
            }
            /// <summary>
            /// Returns the public visible2 field, which RelocateControls and the wheel handler use
            /// to skip buttons.
            /// </summary>
            public bool visible {
                get {
                    return visible2;
                }
            }

            /// <summary>
            /// Stores the nominal size and derives the inner control's size from the current state,
            /// while the backing panel, when there is one, always takes the full size. Example at
            /// 69x76 with UseBackCtrl, checked and visible2 true: the control becomes 67x74 and the
            /// Location setter places it one pixel in, leaving a one-pixel frame of panel colour
            /// all round. Idle with visible2 false it becomes 65x72, placed two pixels in.
            /// </summary>
            public Size Size {
                get {
                    return size;
                }
                set {
                    size = value;
                    if (isUnderCursor) {
                        if (UseBackCtrl) {
                            if (visible2) {
                                ctrl.Size = new Size(value.Width - 2,
                                    value.Height - 2);
                            } else {
                                ctrl.Size = new Size(value.Width - 8,
                                    value.Height - 8);
                            }
                        } else {
                            ctrl.Size = value;
                        }
                    }
                    else if (Checked || mouseDownBtn != MouseButtons.None) {
                        if (UseBackCtrl) {
                            if (visible2) {
                                ctrl.Size = new Size(value.Width - 2,
                                    value.Height - 2);
                            } else {
                                ctrl.Size = new Size(value.Width - 8,
                                    value.Height - 8);
                            }
                        } else {
                            ctrl.Size = value;
                        }
                    } else {
                        if (visible2) {
                            ctrl.Size = value;
                        } else {
                            ctrl.Size = new Size(value.Width - 4, value.Height - 4);
                        }
                    }
                    if (backCtrl != null) {
                        backCtrl.Size = value;
                    }
                }
            }
            public int Width {
                get {
                    return Size.Width;
                }
            }
            public int Height {
                get {
                    return Size.Height;
                }
            }
            /// <summary>
            /// Uses the same state rules as Size, so the two setters must agree: each inset here
            /// (1, 4 or 2 pixels) is half of the size reduction there (2, 8 or 4), which keeps the
            /// control centred on the backing panel.
            /// </summary>
            public Point Location {
                get {
                    return location;
                }
                set {
                    location = value;
                    if (isUnderCursor) {
                        if (UseBackCtrl) {
                            if (visible2) {
                                ctrl.Location = new Point(location.X + 1, location.Y + 1);
                            } else {
                                ctrl.Location = new Point(location.X + 4, location.Y + 4);
                            }
                        } else {
                            ctrl.Location = value;
                        }
                    }
                    else if (Checked || mouseDownBtn != MouseButtons.None) {
                        if (UseBackCtrl) {
                            if (visible2) {
                                ctrl.Location = new Point(location.X + 1, location.Y + 1);
                            } else {
                                ctrl.Location = new Point(location.X + 4, location.Y + 4);
                            }
                        } else {
                            ctrl.Location = value;
                        }
                    } else {
                        if (visible2) {
                            ctrl.Location = value;
                        } else {
                            ctrl.Location = new Point(location.X + 2, location.Y + 2);
                        }
                    }
                    if (backCtrl != null) {
                        backCtrl.Location = value;
                    }
                }
            }
            /// <summary>
            /// Only a real change triggers a repaint of the state, so setting the same value over
            /// and over from Refresh costs nothing.
            /// </summary>
            public bool Checked {
                get {
                    return checkedInternal;
                }
                set {
                    if (value != checkedInternal) {
                        checkedInternal = value;
                        SetCheckStatePresenting();
                    }
                }
            }
            /// <summary>
            /// A second check flag that MyCheckButton uses to decide whether to draw the outline at
            /// all, while Checked chooses solid or dashed.
            /// </summary>
            public bool Checked2 {
                get {
                    return checkedInternal2;
                }
                set {
                    if (value != checkedInternal2) {
                        checkedInternal2 = value;
                        SetCheckStatePresenting();
                    }
                }
            }

            /// <summary>
            /// The setter records only false; a true value leaves isUnderCursor unchanged. A change
            /// to false redraws the state.
            /// </summary>
            public bool IsUnderCursor {
                get {
                    return isUnderCursor;
                }
                set {
                    if (!value) {
                        bool isUnderCursorInternal = value;
                        bool changed = (isUnderCursorInternal != isUnderCursor);
                        isUnderCursor = isUnderCursorInternal;
                        if (changed) {
                            SetCheckStatePresenting();
                        }
                    }
                }
            }

            /// <summary>
            /// Brings the backing panel and the control's size and position in line with the
            /// current flags. The under-cursor case uses the highlight colour; a checked or pressed
            /// button uses the checked colour; otherwise the panel is hidden.
            /// </summary>
            public void SetCheckStatePresenting() {
                if (IsUnderCursor) {
                    if (UseBackCtrl) {
                        // The panel is created lazily, parked far off-screen at 1x1 and hidden,
                        // then added to the group panel. It only reaches its real place when the
                        // Size and Location re-apply at the end of this method runs.
                        if (backCtrl == null) {
                            backCtrl = new System.Windows.Forms.Panel();
                            backCtrl.Location = new System.Drawing.Point(-10000, -10000);
                            backCtrl.Size = new System.Drawing.Size(1, 1);
                            (backCtrl as Panel).BorderStyle = BorderStyle.None;
                            backCtrl.Visible = false;
                            toolGroup.ctrl.Controls.Add(backCtrl);
                        }
                        backCtrl.BackColor = BtnHighlightColor;
                        // Sending the panel to the back keeps it under the button control, so only
                        // the frame around the shrunken button shows.
                        backCtrl.SendToBack();
                        backCtrl.Visible = true;
                    }
                } else {
                    if (checkedInternal || mouseDownBtn != MouseButtons.None) {
                        if (UseBackCtrl) {
                            if (backCtrl == null) {
                                backCtrl = new System.Windows.Forms.Panel();
                                backCtrl.Location = new System.Drawing.Point(-10000, -10000);
                                backCtrl.Size = new System.Drawing.Size(1, 1);
                                (backCtrl as Panel).BorderStyle = BorderStyle.None;
                                backCtrl.Visible = false;
                                toolGroup.ctrl.Controls.Add(backCtrl);
                            }
                            backCtrl.SendToBack();
                            backCtrl.Visible = true;
                        }
                    } else {
                        if (backCtrl != null) {
                            backCtrl.Visible = false;
                        }
                    }
                    // The checked colour is set whenever a panel exists, even when it was just
                    // hidden, so it is ready the next time the button is checked.
                    if (backCtrl != null) {
                        backCtrl.BackColor = BtnCheckedColor;
                    }
                }
                // Assigning the properties to themselves re-runs their setters, which read the
                // flags just changed and resize and move the control and panel. It must come after
                // the flag changes above.
                Size = Size;
                Location = Location;
                // Without a backing panel the state is shown only by MyCheckButton.OnPaint, so the
                // control has to be repainted.
                if (!UseBackCtrl) {
                    ctrl.Invalidate();
                }
            }


            public ToolGroup toolGroup;
            public PictureBox ptx;
            public Label lblName;
            public SkinMaterial mtrl;
            public int ImageLocation = 1;

            public string toolTip = string.Empty;
            private bool backCtrlDisposable;
            /// <summary>
            /// Public flag read by the visible property. When false, the Size and Location setters
            /// shrink and inset the control further.
            /// </summary>
            public bool visible2 = true;

            private Size size;
            private bool checkedInternal;
            private bool checkedInternal2;
            private bool isUnderCursor;
            /// <summary>
            /// The mouse button of the press that is still in progress, or None. While it is set
            /// the button shows as pressed, the wheel handler does not scroll, and later presses do
            /// not overwrite it.
            /// </summary>
            public MouseButtons mouseDownBtn;

            /// <summary>
            /// Starts far off-screen so a button not yet laid out never appears in view.
            /// </summary>
            private Point location = new Point(-100000, -100000);
            private Point MLBPt;

            /// <summary>
            /// scrollEnabled is set once a right drag passes its threshold and turns later
            /// right-button moves into scrolling. dragDropStarted is set when a left drag starts a
            /// drag-and-drop.
            /// </summary>
            private bool scrollEnabled;
            private bool dragDropStarted;

            /// <summary>
            /// Hooks the button control's events, builds the optional backing panel, the picture
            /// box and the name label, and sends the children's events to the ctrl_ handlers. The
            /// group panel must already exist, because the backing panel is added to it.
            /// </summary>
            public ToolButton(SimpleMaterialControl userToolWindowControl, ToolGroup toolGroup, Control ctrl, SkinMaterial mtrl) {
                this.userToolWindowControl = userToolWindowControl;
                this.toolGroup = toolGroup;
                this.ctrl = ctrl;
                // Size is set before any state exists, so the setter takes the idle branch and
                // copies the control's own size unchanged.
                Size = this.ctrl.Size;
                this.mtrl = mtrl;
                this.ctrl.MouseDown += ctrl_MouseDown;
                this.ctrl.MouseMove += ctrl_MouseMove;
                this.ctrl.MouseUp += ctrl_MouseUp;
                this.ctrl.MouseWheel += ctrl_MouseWheel;
                this.ctrl.DoubleClick += ctrl_DoubleClick;
                this.ctrl.MouseEnter += ctrl_MouseEnter;
                this.ctrl.MouseLeave += ctrl_MouseLeave;
                this.ctrl.LostFocus += ctrl_LostFocus;

                // backCtrlDisposable is still false at this point, so with UseBackCtrl set a
                // backing panel is always created here, already hooked to clear the hover state on
                // MouseEnter.
                if (UseBackCtrl) {
                    if (!backCtrlDisposable) {
                        backCtrl = new System.Windows.Forms.Panel();
                        backCtrl.Location = new System.Drawing.Point(-10000, -10000);
                        backCtrl.Size = new System.Drawing.Size(1, 1);
                        (backCtrl as Panel).BorderStyle = BorderStyle.None;
                        backCtrl.Visible = false;
                        toolGroup.ctrl.Controls.Add(backCtrl);
                        backCtrl.SendToBack();
                        backCtrl.MouseEnter += backCtrl_MouseEnter;
                    }
                }

                // The picture is a square as wide as the button less 12. With the 69-pixel default
                // it is 57x57 at (5, 2), and the image is stretched to fill it.
                ptx = new System.Windows.Forms.PictureBox();
                ptx.Size = new System.Drawing.Size(ButtonSize.Width - 12, ButtonSize.Width - 12);
                ptx.Location = new System.Drawing.Point(5, 2);
                ptx.SizeMode = PictureBoxSizeMode.StretchImage;
                this.ctrl.Controls.Add(ptx);

                MaterialLibraryControl.CreateMaterialImageBackGroundImage(ref bitmap_BG_Failed, ref bitmap_BG, ptx);

                // The label sits just under the picture. At the default size that is (2, 59) with
                // a requested 65x15 box, though AutoSize lets it resize to its text.
                lblName = new System.Windows.Forms.Label();
                lblName.AutoSize = true;
                lblName.Size = new System.Drawing.Size(ButtonSize.Width - 4, ButtonSize.Height - ptx.Location.Y - ptx.Size.Height - 2);
                lblName.Location = new System.Drawing.Point(2, ptx.Location.Y + ptx.Height);
                this.ctrl.Controls.Add(lblName);
                if (My3DUtil.GUIScaledFont != null) {
                    lblName.Font = My3DUtil.GUIScaledFont;
                }

                ptx.MouseDoubleClick += ptx_MouseDoubleClick;
                ptx.MouseDown += ptx_MouseDown;
                ptx.MouseMove += ptx_MouseMove;
                ptx.MouseUp += ptx_MouseUp;
                ptx.MouseWheel += ptx_MouseWheel;
                ptx.MouseLeave += ptx_MouseLeave;
                ptx.MouseEnter += ptx_MouseEnter;
                ptx.LostFocus += ptx_LostFocus;

                lblName.MouseDoubleClick += lblName_MouseDoubleClick;
                lblName.MouseDown += lblName_MouseDown;
                lblName.MouseMove += lblName_MouseMove;
                lblName.MouseUp += lblName_MouseUp;
                lblName.MouseWheel += lblName_MouseWheel;
                lblName.MouseLeave += lblName_MouseLeave;
                lblName.MouseEnter += lblName_MouseEnter;
                lblName.LostFocus += lblName_LostFocus;

                // Only the picture box accepts drops, so a material dragged onto another button
                // must land on that button's image.
                ptx.AllowDrop = true;
                ptx.DragEnter += ptx_DragEnter;
                ptx.DragOver += ptx_DragOver;
                ptx.DragDrop += ptx_DragDrop;
            }

            /// <summary>
            /// Another button's picture may be dropped here as a move. Dropping a picture on itself
            /// is refused, and data that is not a PictureBox leaves the effect as it was.
            /// </summary>
            private   void ptx_DragEnter(object sender, DragEventArgs e) {
                if (e.Data.GetDataPresent(typeof(System.Windows.Forms.PictureBox))) {
                    if ((System.Windows.Forms.PictureBox) e.Data.GetData(typeof(System.Windows.Forms.PictureBox)) != ptx) {
                        e.Effect = DragDropEffects.Move;
                    } else {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }

            private   void ptx_DragOver(object sender, DragEventArgs e) {
            }

            /// <summary>
            /// Handles a button picture dropped on this one. With Shift held and the dragged
            /// material belonging to the active button, the library replaces the dragged material
            /// with this one. Otherwise this button's material takes the colour values of the
            /// dragged one.
            /// </summary>
            private   void ptx_DragDrop(object sender, DragEventArgs e) {
                if (e.Data.GetDataPresent(typeof(System.Windows.Forms.PictureBox))) {
                    System.Windows.Forms.PictureBox sourcePtx = (System.Windows.Forms.PictureBox) e.Data.GetData(typeof(System.Windows.Forms.PictureBox));
                    if (sourcePtx != ptx) {
                        // Drag & Drop to exchange material
                        SkinMaterial sourceMtrl = userToolWindowControl.GetMaterial(sourcePtx);

                        // KeyState bit 4 is the Shift key. activeToolButton is the button where
                        // the drag started, since ctrl_MouseDown set it.
                        if ((e.KeyState & 4) == 4 && (SimpleMaterialControl.activeToolButton != null && SimpleMaterialControl.activeToolButton.mtrl == sourceMtrl)) {
							userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.ReplaceMaterial(sourceMtrl, mtrl);
						} else {
                            // The dragged picture may come from the second library control rather
                            // than this panel, so the lookup falls back to it.
                            if (sourceMtrl == null) {
                                sourceMtrl = userToolWindowControl.graphicWindow.modelDesigner.mainForm.materialLibraryControl2.GetMaterial(sourcePtx);
                            }
                            if (sourceMtrl != null) {
                                // Copy source material's values
								userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.CreateMaterialModifyRecord("Copy to modify material", mtrl);
								mtrl.material.Diffuse = sourceMtrl.material.Diffuse;
								mtrl.material.Ambient = sourceMtrl.material.Ambient;
								mtrl.material.Emissive = sourceMtrl.material.Emissive;
								mtrl.material.Specular = sourceMtrl.material.Specular;
								mtrl.material.Power = sourceMtrl.material.Power;

								// Only non-instance mesh characters that are not cameras are
								// visited, and only components whose skinMaterialsUsed contains
								// the changed material rebuild their mesh material.
								foreach (CharacterHolder ch in userToolWindowControl.graphicWindow.modelDesigner.AllCharacters) {
									if (!ch.isInstance) {
										if (ch.isMeshObject) {
											if (!ch.IsCameraObject) {
												foreach (Component com in ch.components) {
													if (com.skinMaterialsUsed.Contains(mtrl)) {
														com.UpdateMeshMaterial();
													}
												}
											}
										}
									}
								}

								// After the copy the preview image is regenerated and pushed to
								// this panel, the edit form, all views and the library list, in
								// that order.
								Image img = userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.SetImage(mtrl);
								userToolWindowControl.UpdateImage(mtrl, img);
								userToolWindowControl.UpdateEditContents();
								userToolWindowControl.graphicWindow.UpdateAllViews();
								userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.UpdateContents();
							}
						}
                    }
                }
            }

            private   void lblName_LostFocus(object sender, EventArgs e) {
                ctrl_LostFocus(sender, e);
            }

            private   void lblName_MouseEnter(object sender, EventArgs e) {
               
                ctrl_MouseEnter(sender, e);
            }

            private   void lblName_MouseLeave(object sender, EventArgs e) {

                ctrl_MouseLeave(sender, e);
            }

            private   void lblName_MouseWheel(object sender, MouseEventArgs e) {
                ctrl_MouseWheel(sender, e);
            }

            /// <summary>
            /// Label coordinates are shifted by the label's location so the button handlers see
            /// points in button-control space. A release at (10, 3) on a label at (2, 59) arrives
            /// as (12, 62), which the button-sized hit test in ctrl_MouseUp accepts.
            /// </summary>
            private   void lblName_MouseUp(object sender, MouseEventArgs e) {
                ctrl_MouseUp(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta));
            }

            private   void lblName_MouseMove(object sender, MouseEventArgs e) {
                ctrl_MouseMove(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta));
            }

            private   void lblName_MouseDown(object sender, MouseEventArgs e) {
                ctrl_MouseDown(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta));
            }

            /// <summary>
            /// Double-clicks need no coordinate change and go straight to the button's double-click
            /// handler, which opens the editor.
            /// </summary>
            private   void lblName_MouseDoubleClick(object sender, MouseEventArgs e) {
                ctrl_DoubleClick(sender, e);
            }

            private   void ptx_LostFocus(object sender, EventArgs e) {
                ctrl_LostFocus(sender, e);
            }

            private   void ptx_MouseEnter(object sender, EventArgs e) {
                ctrl_MouseEnter(sender, e);
            }

            private   void ptx_MouseLeave(object sender, EventArgs e) {
                ctrl_MouseLeave(sender, e);
            }

            private   void ptx_MouseWheel(object sender, MouseEventArgs e) {
                ctrl_MouseWheel(sender, e);
            }

            /// <summary>
            /// Same shift as for the label, using the picture's location. A press at (0, 0) on a
            /// picture at (5, 2) becomes (5, 2) on the button, so drag thresholds and hit tests use
            /// one coordinate space.
            /// </summary>
            private   void ptx_MouseUp(object sender, MouseEventArgs e) {
                ctrl_MouseUp(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta));
            }

            private   void ptx_MouseMove(object sender, MouseEventArgs e) {
                ctrl_MouseMove(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta));
            }

            private   void ptx_MouseDown(object sender, MouseEventArgs e) {
                ctrl_MouseDown(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta));
            }

            private   void ptx_MouseDoubleClick(object sender, MouseEventArgs e) {
                ctrl_DoubleClick(sender, e);
            }

            /// <summary>
            /// Runs the release action for the button. Left with Ctrl calls ChangeColor; left with
            /// Alt deletes this material; middle assigns it through the library's DropMaterial;
            /// right shows the material context menu. Each action needs the release point to be
            /// inside the button.
            /// </summary>
            private   void ctrl_MouseUp(object sender, MouseEventArgs e) {
                // Any release clears the hover state first, so the button's look drops back to
                // checked, pressed or idle.
                IsUnderCursor = false;
                if (e.Button == MouseButtons.Left) {
                    // The left action needs the same button that started the press and no
                    // right-drag scroll in progress.
                    if ((e.Button == this.mouseDownBtn) && !scrollEnabled) {
                        Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
                        if (rect.Contains(e.X, e.Y)) {
                            // ModifierKeys must equal exactly Control or Alt, so a combination
                            // such as Ctrl+Alt triggers neither action.
                            if (Control.ModifierKeys == Keys.Control) {
                                userToolWindowControl.ChangeColor();
                            } else if (Control.ModifierKeys == Keys.Alt) {
                                userToolWindowControl.deleteToolStripMenuItem_Click(null, null);
                            }
                        }
                    }
                } else if (e.Button == MouseButtons.Middle) {
                    // The middle-click hit test does not compare with mouseDownBtn, so any middle
                    // release inside the button assigns the material.
                    Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
                    if (rect.Contains(e.X, e.Y)) {
                        userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.DropMaterial(ptx, 0);
                    }
                }
                // The pressed button and drag flag are cleared here for every release. The button
                // pressed before is kept for the check below, and the context menu test below
                // always sees dragDropStarted as false.
                MouseButtons downBtn = mouseDownBtn;
                mouseDownBtn = MouseButtons.None;
                dragDropStarted = false;

                // The same check runs after mouseDownBtn was cleared above, so it compares with
                // the saved downBtn. A release of the pressing button redraws the idle look and
                // hands focus to the group panel.
                if (e.Button == downBtn) {
                    mouseDownBtn = MouseButtons.None;
                    SetCheckStatePresenting();
                    if (ctrl.Parent != null) {
                        ctrl.Parent.Focus();
                    }
                }
                // A right release after a scroll drag does not open the menu, because
                // scrollEnabled stays set until the next first press.
                if (!scrollEnabled && !dragDropStarted) {
                    Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
                    if (rect.Contains(e.X, e.Y)) {
                        // On a material button every material command is shown. The window submenu
                        // and its separator appear only in UserToolWindowControl.inEditMode, and
                        // the layout items are checked from horizontalStyle.
                        if (e.Button == MouseButtons.Right) {
                            userToolWindowControl.editToolStripMenuItem.Visible = true;
                            userToolWindowControl.newToolStripMenuItem.Visible = true;
                            userToolWindowControl.duplicateToolStripMenuItem.Visible = true;
                            userToolWindowControl.deleteToolStripMenuItem.Visible = true;
                            userToolWindowControl.deleteUnusedMaterialToolStripMenuItem.Visible = true;
                            userToolWindowControl.setAsFixedDefaultMaterialToolStripMenuItem.Visible = true;
                            userToolWindowControl.selectFixedDefaultMaterialToolStripMenuItem.Visible = true;
                            userToolWindowControl.copyToolStripMenuItem.Visible = true;
                            userToolWindowControl.pasteToolStripMenuItem.Visible = true;
                            userToolWindowControl.assignToObjectToolStripMenuItem.Visible = true;
                            userToolWindowControl.selectPolygonsByMaterialToolStripMenuItem.Visible = true;
                            userToolWindowControl.selectObjectsByMaterialToolStripMenuItem.Visible = true;
                            userToolWindowControl.verticalToolStripMenuItem.Checked = !userToolWindowControl.horizontalStyle;
                            userToolWindowControl.horizontalToolStripMenuItem.Checked = userToolWindowControl.horizontalStyle;
                            userToolWindowControl.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
                            userToolWindowControl.windowSeparator.Visible = UserToolWindowControl.inEditMode;
                            userToolWindowControl.deleteSeparator.Visible = true;
                            userToolWindowControl.defaultMaterialSeparator.Visible = true;
                            userToolWindowControl.copyPasteSeparator.Visible = true;
                            userToolWindowControl.selectByMaterialSeparator.Visible = true;

                            // The drop-down direction is set from the menu level table before
                            // showing, and the menu opens at the release point relative to the
                            // button control.
                            UserToolWindowControl.SetMenuDropDownDirection(userToolWindowControl.mnu_level_table);
                            userToolWindowControl.contextMenuStrip1.Show(sender as Control, new Point(e.X, e.Y));
                        }
                    }
                }
            }

            /// <summary>
            /// A right drag that moves more than 12 pixels on either axis from the press switches
            /// to scroll mode and re-anchors there; later right moves scroll by their offset from
            /// that anchor. A left drag of more than 8 pixels starts a drag-and-drop of the picture
            /// box.
            /// </summary>
            private   void ctrl_MouseMove(object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.Right) {
                    if (!scrollEnabled) {
                        int mRange = 12;
                        if (Math.Abs(e.X - MLBPt.X) > mRange || Math.Abs(e.Y - MLBPt.Y) > mRange) {
                            MLBPt = new Point(e.X, e.Y);

                            // Entering scroll mode also clears the hover look and redraws, so the
                            // button stops looking hovered while the panel scrolls.
                            scrollEnabled = true;
                            IsUnderCursor = false;
                            SetCheckStatePresenting();
                        }
                    } else {
                        // right drag, scroll
                        userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
                    }
                } else if (e.Button == MouseButtons.Left) {
                    int mRange = 8;
                    if (Math.Abs(e.X - MLBPt.X) > mRange || Math.Abs(e.Y - MLBPt.Y) > mRange) {
                        dragDropStarted = true;
                        // DoDragDrop does not return until the drop ends. The picture box itself
                        // is the data, which is how drop targets find the material through
                        // GetMaterial.
                        ptx.DoDragDrop(ptx, DragDropEffects.Move);
                    }
                }
            }

            /// <summary>
            /// Every press makes this the active button, which the menu handlers and Merge use.
            /// Only the first button of a press sequence is recorded; pressing a second button
            /// meanwhile leaves mouseDownBtn alone.
            /// </summary>
            private   void ctrl_MouseDown(object sender, MouseEventArgs e) {
                activeToolButton = this;
                if (mouseDownBtn == MouseButtons.None) {
                    ctrl.Focus();
                    mouseDownBtn = e.Button;
                    scrollEnabled = false;
                    dragDropStarted = false;

                    // Redraws the pressed look right away; mouseDownBtn is already set, so the
                    // checked-or-pressed branch applies.
                    SetCheckStatePresenting();
                }
                // Left and right presses both set the anchor that the drag and scroll thresholds
                // in ctrl_MouseMove measure from.
                if (e.Button == MouseButtons.Left) {
                    MLBPt = new Point(e.X, e.Y);
                } else if (e.Button == MouseButtons.Right) {
                    MLBPt = new Point(e.X, e.Y);
                }
            }

            /// <summary>
            /// Wheel events on a button are handled by the owner, which scrolls the whole panel.
            /// </summary>
            public   void ctrl_MouseWheel(object sender, MouseEventArgs e) {
                userToolWindowControl.UserToolWindowControl_MouseWheel(sender, e);
            }

            /// <summary>
            /// Makes this the active button before calling the edit handler, which opens the editor
            /// on activeToolButton.
            /// </summary>
            private   void ctrl_DoubleClick(object sender, EventArgs e) {
				activeToolButton = this;
				userToolWindowControl.editToolStripMenuItem_Click(null, null);
            }

            /// <summary>
            /// Entering the backing panel around a button clears the stored hover button the same
            /// way entering bare group space does.
            /// </summary>
            private   void backCtrl_MouseEnter(object sender, EventArgs e) {
                if (UnderCursorButton != null) {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
            }

            /// <summary>
            /// The previously hovered control is repainted and replaced by this one, so at most one
            /// control is held in UnderCursorButton.
            /// </summary>
            private   void ctrl_MouseEnter(object sender, EventArgs e) {
                IsUnderCursor = true;
                if (UnderCursorButton != null) {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
                UnderCursorButton = ctrl;
            }

            private   void ctrl_MouseLeave(object sender, EventArgs e) {
                IsUnderCursor = false;
            }

            private   void ctrl_LostFocus(object sender, EventArgs e) {
                IsUnderCursor = false;
            }

            /// <summary>
            /// Clears a press that is still recorded, together with its pressed look. The owner
            /// calls it for every button when the mouse moves over the panel with no button held.
            /// </summary>
            public void CleanUpMess() {
                if (mouseDownBtn != MouseButtons.None) {
                    mouseDownBtn = MouseButtons.None;
                    SetCheckStatePresenting();
                }
            }
        }

        /// <summary>
        /// The button control itself: a PictureBox that never takes tab focus and, when no backing
        /// panel is used, paints its check outline over its normal content.
        /// </summary>
        private class MyCheckButton : System.Windows.Forms.PictureBox {
            private static Pen penHighlight;
            private static Pen penSelected;

            private Brush BrushHighlight;
            private Brush BrushChecked;
            private Brush BrushMouseButton;

            public ToolButton toolBtn;

            public MyCheckButton() {
                this.TabStop = false;
            }

            /// <summary>
            /// Draws nothing extra unless UseBackCtrl is off and Checked2 is set. The outline uses
            /// the highlight colour when the open edit form shows this material, otherwise the
            /// checked colour.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e) {

                base.OnPaint(e);

                if (!ToolButton.UseBackCtrl) {
                    System.Drawing.Graphics g = e.Graphics;
                    bool draw = false;
                    System.Drawing.Color color = System.Drawing.Color.Black;
                    if (toolBtn.Checked2) {
                        draw = true;
                        SkinMaterialEditForm form = toolBtn.userToolWindowControl.skinMaterialEditForm;
                        if (form != null && toolBtn.mtrl == form.SelectedMaterial) {
                            color = BtnHighlightColor;
                        } else {
                            color = BtnCheckedColor;
                        }
                    }
                    if (draw) {
                        Brush bursh = new SolidBrush(color);
                        // The pen width scales with the GUI scale and is rounded: 2 pixels at
                        // scale 1.0 and 3 at scale 1.5.
                        Pen pen = new Pen(bursh, (int)(My3DUtil.GUIScale * 2f + 0.5));
                        // Checked2 without Checked draws a dashed outline of 2-on, 2-off segments;
                        // with both set the outline is solid.
                        if (!toolBtn.Checked) {
                            pen.DashCap = DashCap.Flat;
                            pen.DashPattern = new float[] { 2, 2 };
                            pen.DashStyle = DashStyle.Custom;
                        }
                        // The rectangle is inset by one pixel so the pen's stroke stays inside the
                        // control's client area.
                        g.DrawRectangle(pen, new System.Drawing.Rectangle(1, 1, this.Width - 2, this.Height - 2));
                        bursh.Dispose();
                        pen.Dispose();
                    }
                }
            }
        }

		/// <summary>
		/// Both colours come from UserToolWindowControl, so this panel's highlight and checked
		/// colours follow that control's settings.
		/// </summary>
		public static Color BtnHighlightColor {
			get {
				return UserToolWindowControl.BtnHighlightColor;
			}
		}
		public static Color BtnCheckedColor {
			get {
				return UserToolWindowControl.BtnCheckedColor;
			}
		}
		public static Color BtnSelectedColor = Color.Orange;

		/// <summary>
		/// activeToolButton is shared by all instances of this control. Its setter moves the old
		/// value into activeToolButtonPrev only when the value really changes, which is what lets
		/// Merge compare the two most recent distinct buttons.
		/// </summary>
		private static ToolButton activeToolButtonPrev = null;
		private static ToolButton activeToolButtonInternal = null;
		private static ToolButton activeToolButton {
			get {
				return activeToolButtonInternal;
			}
			set {
				if (value != activeToolButtonInternal) {
					activeToolButtonPrev = activeToolButtonInternal;
					activeToolButtonInternal = value;
				}
			}
		}
		/// <summary>
		/// The button control the pointer last entered. Whichever control is entered next repaints
		/// and clears it.
		/// </summary>
		private static Control UnderCursorButton = null;

		private System.Windows.Forms.ToolStripMenuItem layoutStyleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem verticalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem duplicateToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator deleteSeparator;
		private System.Windows.Forms.ToolStripMenuItem setAsFixedDefaultMaterialToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectFixedDefaultMaterialToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem renameWindowToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem controlBoxVisibleToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem selectObjectsAndSaveAsByMaterialToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectObjectsAndCopyToClipboardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem daeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fbxToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem objToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveBySceneMaterialsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem horizontalToolStripMenuItem;
		/// <summary>
		/// Spacing between the control's edge and each group, and between groups, used by
		/// RelocateControls.
		/// </summary>
		int groupGagX = 0;
        int groupGagY = 0;
        
        /// <summary>
        /// btnGapOuter is the margin around a group's buttons and btnGapInner the gap between
        /// neighbours in a line. span, when above zero, fixes a group's cross size at max(24, span)
        /// instead of following the parent. All three start at 0.
        /// </summary>
        private int btnGapOuter = 0;
        private int btnGapInner = 0;
        private int span = 0;
        /// <summary>
        /// The scroll position as a fraction from 0 to 1 of the range by which the control is
        /// larger than its parent. RelocateControls turns it into a negative location.
        /// </summary>
        private float scrollPosInternal;
        private DockPanel dockPanelInternal;
        private AnimationDesignForm mainForm;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assignToObjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectPolygonsByMaterialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectObjectsByMaterialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectObjectsByMaterialCascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator windowSeparator;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUnusedMaterialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator selectByMaterialSeparator;
        private System.Windows.Forms.ToolStripSeparator defaultMaterialSeparator;
        private System.Windows.Forms.ToolStripSeparator copyPasteSeparator;
        private ArrayList toolGroups = new ArrayList();
        /// <summary>
        /// Built from the context menu in the constructor and passed to SetMenuDropDownDirection
        /// before each menu is shown.
        /// </summary>
        private Hashtable mnu_level_table = new Hashtable();
        private ArrayList checkableMnus = new ArrayList();
        /// <summary>
        /// Maps each SkinMaterial to its ToolButton. Every method that looks a button up by
        /// material goes through it, so it must change together with the group's toolBtns.
        /// </summary>
        private Hashtable material_Btn_Table = new Hashtable();
        
        private System.ComponentModel.IContainer components;

        private SkinMaterialEditForm skinMaterialEditForm;
        /// <summary>
        /// True lays buttons out in rows and scrolls vertically; false lays them out in columns and
        /// scrolls horizontally.
        /// </summary>
        public bool horizontalStyle = true;

        private float scrollPos {
            get {
                return scrollPosInternal;
            }
            set {
                scrollPosInternal = value;
            }
        }
        
        /// <summary>
        /// Builds the menu, scales the button size, hooks the control's own mouse and drag events,
        /// and creates the single group G1 that every other method reaches as toolGroups[0].
        /// </summary>
        public SimpleMaterialControl(AnimationDesignForm mainForm) {
            InitializeComponent();

            SetButtonSize();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.MouseDown += new MouseEventHandler(UserToolWindowControl_MouseDown);
			this.MouseMove += new MouseEventHandler(UserToolWindowControl_MouseMove);
			this.MouseUp += new MouseEventHandler(SimpleMaterialControl_MouseUp);
			this.MouseEnter += new EventHandler(UserToolWindowControl_MouseEnter);
			this.MouseWheel += new MouseEventHandler(UserToolWindowControl_MouseWheel);

			this.AllowDrop = true;
			this.DragDrop += new DragEventHandler(SimpleMaterialControl_DragDrop);
			this.DragEnter += new DragEventHandler(SimpleMaterialControl_DragEnter);
			this.DoubleClick += new EventHandler(SimpleMaterialControl_DoubleClick);

			AddNewGroup("G1");

            ToolGroup activeGroup = (ToolGroup)toolGroups[0];

            // Separators are replaced and the custom renderer set before the level table is built,
            // so the table sees the final menu items.
            MenusUtil.ReplaceMenuToolStripSeparators(this.contextMenuStrip1);
            contextMenuStrip1.Renderer = new MenusUtil.NewColourRenderer();

            this.mnu_level_table = UserToolWindowControl.BuildMnuLevelTable(this.contextMenuStrip1);
        }

        /// <summary>
        /// Scales the shared ButtonSize only for a GUI scale above 1, with rounding. At 1.5 the
        /// 69x76 default becomes 104x114.
        /// </summary>
        internal void SetButtonSize() {
            if (My3DUtil.GUIScale > 1) {
                ButtonSize.Width = (int)(My3DUtil.GUIScale * ButtonSizeIni.Width + 0.5);
                ButtonSize.Height = (int)(My3DUtil.GUIScale * ButtonSizeIni.Height + 0.5);
            }
        }

        /// <summary>
        /// Applies the back colours first, then hands the menu to
        /// AnimationDesignForm.BuildMenuItemDraw.
        /// </summary>
        public void BuildMenuItemDraw() {
            SetMenuItemBackColor();
            AnimationDesignForm.BuildMenuItemDraw(contextMenuStrip1);
        }

        private void SetMenuItemBackColor() {
            ArrayList dropDownItems = new ArrayList();
            foreach (ToolStripItem mnuAllLevel in this.contextMenuStrip1.Items) {
                dropDownItems.Add(mnuAllLevel);
            }
            SetMenuItemBackColor(dropDownItems);
        }
        /// <summary>
        /// Walks the menu tree depth first. Items in checkableMnus get the checkable back colour,
        /// others the normal one, and every menu item gets the text colour. Separators are skipped,
        /// and an empty list ends the recursion.
        /// </summary>
        private void SetMenuItemBackColor(ArrayList items) {
            if (items.Count == 0) {
                return;
            }
            foreach (ToolStripItem toolStripItem in items) {
                if (toolStripItem is ToolStripMenuItem) {
                    ToolStripMenuItem mnu = (ToolStripMenuItem) toolStripItem;
                    if (checkableMnus.Contains(mnu)) {
                        mnu.BackColor = GraphicForm.MenuItemCheckableBackColor;
                    } else {
                        mnu.BackColor = GraphicForm.MenuItemNormalBackColor;
                    }
                    mnu.ForeColor = GraphicForm.MenuItemTextForeColor;
                    ArrayList dropDownItems = new ArrayList();
                    foreach (ToolStripItem item in mnu.DropDownItems) {
                        dropDownItems.Add(item);
                    }
                    SetMenuItemBackColor(dropDownItems);
                }
            }
        }

        /// <summary>
        /// Setting the dock panel also routes its mouse releases to SimpleMaterialControl_MouseUp,
        /// so clicks on the dock panel's own area open the empty-space menu. SetScroll and
        /// RelocateControls read this property, so it must be set before they run.
        /// </summary>
        public DockPanel dockPanel {
            get {
                return dockPanelInternal;
            }
            set {
				dockPanelInternal = value;
				value.MouseUp += new MouseEventHandler(value_MouseUp);
			}
        }

		void value_MouseUp(object sender, MouseEventArgs e) {
			SimpleMaterialControl_MouseUp(sender, e);
		}

		/// <summary>
		/// Creates a new library material. If the library has added it to this panel by then, its
		/// button is made active and opened in the editor.
		/// </summary>
		private void SimpleMaterialControl_DoubleClick(object sender, EventArgs e) {
			SkinMaterial mtrl = CreateNew();
			if (mtrl != null) {
				ToolButton tb = (ToolButton)material_Btn_Table[mtrl];
				if (tb != null) {
					activeToolButton = tb;
					editToolStripMenuItem_Click(null, null);
				}
			}
		}
        /// <summary>
        /// Any dragged PictureBox is accepted as a move over empty space.
        /// </summary>
        private void SimpleMaterialControl_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(typeof(System.Windows.Forms.PictureBox))) {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// A picture dropped on empty space is duplicated. Its material is looked up among this
        /// panel's buttons first, then in the second library control, and the drop is ignored when
        /// neither knows it.
        /// </summary>
        private void SimpleMaterialControl_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(typeof(System.Windows.Forms.PictureBox))) {
                System.Windows.Forms.PictureBox sourcePtx = (System.Windows.Forms.PictureBox) e.Data.GetData(typeof(System.Windows.Forms.PictureBox));
                SkinMaterial sourceMtrl = null;
                foreach (ToolButton toolBtn in ((ToolGroup)toolGroups[0]).toolBtns) {
                    if (toolBtn.ptx == sourcePtx) {
                        sourceMtrl = toolBtn.mtrl;
                        break;
                    }
                }
                if (sourceMtrl == null) {
                    sourceMtrl = graphicWindow.modelDesigner.mainForm.materialLibraryControl2.GetMaterial(sourcePtx);
                }

                if (sourceMtrl != null) {
                    Duplicate(sourceMtrl);
                }
            }
        }

        /// <summary>
        /// The panel shows the library's materials, so the scene's enter the library as it comes into view. Buttons
        /// made while it was hidden still stand at (-100,-100), so all are laid out as it comes into view.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible && graphicWindow != null && graphicWindow.modelDesigner != null) graphicWindow.modelDesigner.materialLibraryControl.AddSceneMaterials();
            if (Visible && this.Parent != null) RelocateControls();
        }

        /// <summary>
        /// The cast throws if the main form's graphic window is of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow {
            get {
                return (AnimationDesignGraphicWindow) this.mainForm.graphicWindow;
            }
        }
        
        /// <summary>
        /// Syncs the panel with the library's material list; mtrls and imgs are parallel lists read
        /// by index. When the materials differ from the buttons in count or order, the buttons are
        /// rebuilt in the new order, reusing the existing button for each material still present,
        /// and laid out again. Check flags and images are updated in every case. Finally the edit
        /// form is closed if its material is gone, or given the new image.
        /// </summary>
        public void Refresh(ArrayList mtrls, ArrayList imgs) {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                // The same materials in the same order mean only flags and images need updating,
                // and no relayout happens.
                bool isSameOrder = (mtrls.Count == activeGroup.toolBtns.Count);
                if (isSameOrder) {
                    for (int i = 0; i < activeGroup.toolBtns.Count; i++) {
                        if (((ToolButton)activeGroup.toolBtns[i]).mtrl != (SkinMaterial) mtrls[i]) {
                            isSameOrder = false;
                            break;
                        }
                    }
                }
                if (!isSameOrder) {
                    Hashtable mtrlBtn_table = new Hashtable();
                    foreach (ToolButton toolBtn in activeGroup.toolBtns) {
                        if (mtrls.Contains(toolBtn.mtrl)) {
                            mtrlBtn_table[toolBtn.mtrl] = toolBtn;
                        }
                    }
                    ArrayList newToolBtns = new ArrayList();
                    for (int i = 0; i < mtrls.Count; i++) {
                        SkinMaterial mtrl = (SkinMaterial) mtrls[i];
                        Image img = (Image) imgs[i];
                        if (mtrlBtn_table[mtrl] != null) {
                            newToolBtns.Add(mtrlBtn_table[mtrl]);
                        } else {
                            newToolBtns.Add(CreateNewToolButton(activeGroup, mtrl, img));
                        }
                    }
                    // Clearing the group's controls and the lookup table before re-adding keeps
                    // the three collections in one order and stops removed materials' buttons from
                    // staying on the panel.
                    activeGroup.toolBtns.Clear();
                    activeGroup.ctrl.Controls.Clear();

                    material_Btn_Table.Clear();

                    activeGroup.toolBtns = newToolBtns;

                    for (int i = 0; i < mtrls.Count; i++) {
                        SkinMaterial mtrl = (SkinMaterial)mtrls[i];
                        Image img = (Image)imgs[i];
                        ToolButton btn = (ToolButton)newToolBtns[i];
                        activeGroup.ctrl.Controls.Add(btn.ctrl);
                        material_Btn_Table[mtrl] = btn;
                        btn.image = img;
                    }
                }
                // Check state comes from the material's generalFlag and generalFlag2. The material
                // open in the edit form is always forced to both checked, which MyCheckButton
                // draws as a solid highlight outline.
                for (int i = 0; i < mtrls.Count; i++) {
                    SkinMaterial mtrl = (SkinMaterial)mtrls[i];
                    Image img = (Image)imgs[i];
                    ToolButton btn = (ToolButton)activeGroup.toolBtns[i];
                    btn.Checked = mtrl.generalFlag;
                    btn.Checked2 = mtrl.generalFlag2;
                    if (skinMaterialEditForm != null && btn.mtrl == skinMaterialEditForm.SelectedMaterial || btn == this.colorPalleteButton) {
                        if (!btn.Checked2) {
                            btn.Checked = btn.Checked2 = true;
                        }
                    }
                    if (btn.image != img) {
                        btn.image = img;
                    }
                }
                if (!isSameOrder) {
                    RelocateControls();
                }
            }

            // The edit form closes if its selected material has no button any more; otherwise it
            // receives the refreshed image of that material.
            if (skinMaterialEditForm != null) {
                if (!material_Btn_Table.Contains(skinMaterialEditForm.SelectedMaterial)) {
                    skinMaterialEditForm.Close();
                } else {
                    for (int i = 0; i < mtrls.Count; i++) {
                        SkinMaterial mtrl = (SkinMaterial)mtrls[i];
                        Image img = (Image)imgs[i];
                        if (mtrl == skinMaterialEditForm.SelectedMaterial) {
                            skinMaterialEditForm.UpdateImage(img);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a button at the end of the first group and lays everything out again.
        /// </summary>
        public void AddMaterial(SkinMaterial mtrl, Image img) {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                AddNewToolButton(activeGroup, mtrl, img);
                RelocateControls();
            }
        }
        /// <summary>
        /// Does nothing when the material has no button. Otherwise the button leaves the list, its
        /// control leaves the group panel, its entry leaves the table, and the layout runs.
        /// </summary>
        public void RemoveMaterial(SkinMaterial mtrl) {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                ToolButton btn = (ToolButton) this.material_Btn_Table[mtrl];
                if (btn != null) {
                    activeGroup.toolBtns.Remove(btn);
                    foreach (Control ctrl in activeGroup.ctrl.Controls) {
                        if (ctrl == btn.ctrl) {
                            activeGroup.ctrl.Controls.Remove(ctrl);
                            break;
                        }
                    }
                    material_Btn_Table.Remove(mtrl);
                    RelocateControls();
                }
            }
        }
        /// <summary>
        /// Empties the group, its child controls and the lookup table in one step, then lays out
        /// the now empty panel.
        /// </summary>
        public void ClearMaterial() {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                activeGroup.toolBtns.Clear();
                activeGroup.ctrl.Controls.Clear();

                material_Btn_Table.Clear();
                RelocateControls();
            }
        }
        /// <summary>
        /// Only a different image is assigned, which avoids needless repaints of the picture box.
        /// </summary>
        public void UpdateImage(SkinMaterial mtrl, Image img) {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                ToolButton btn = (ToolButton) this.material_Btn_Table[mtrl];
                if (btn != null) {
                    if (btn.image != img) {
                        btn.image = img;
                    }
                }
            }
        }
        public void UpdateMaterialName(SkinMaterial mtrl) {
            ToolGroup activeGroup = (ToolGroup) toolGroups[0];
            if (activeGroup != null) {
                ToolButton btn = (ToolButton) this.material_Btn_Table[mtrl];
                if (btn != null) {
                    btn.lblName.Text = mtrl.name;
                }
            }
        }
        /// <summary>
        /// Finds the material behind a picture box: first among this panel's buttons, then the edit
        /// form's preview, else null. Drop handlers use it to learn what was dragged.
        /// </summary>
        public SkinMaterial GetMaterial(System.Windows.Forms.PictureBox ptx) {
            foreach (ToolButton toolBtn in ((ToolGroup)toolGroups[0]).toolBtns) {
                if (toolBtn.ptx == ptx) {
                    return toolBtn.mtrl;
                }
            }
            if (skinMaterialEditForm != null && skinMaterialEditForm.Ptx == ptx) {
                return skinMaterialEditForm.SelectedMaterial;
            }
            return null;
        }
        /// <summary>
        /// Applies a dropped object to the material whose picture received it, through the
        /// library's DropMaterial. It returns true when the picture belongs to a button here or to
        /// the edit form, and false otherwise.
        /// </summary>
        public bool DropMaterial(object obj, System.Windows.Forms.PictureBox ptx, int keyState) {
            ToolGroup activeGroup = (ToolGroup)toolGroups[0];
            if (activeGroup != null) {
                foreach (ToolButton toolBtn in activeGroup.toolBtns) {
                    if (toolBtn.ptx == ptx) {
                        graphicWindow.modelDesigner.materialLibraryControl.DropMaterial(obj, toolBtn.mtrl);
                        return true;
                    }
                }
                SkinMaterial mtrl = GetMaterial(ptx);
                if (mtrl != null) {
                    graphicWindow.modelDesigner.materialLibraryControl.DropMaterial(obj, mtrl);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces the previously active button's material with the current one through the
        /// library, when both exist and differ. The active button is then cleared, which moves it
        /// into activeToolButtonPrev.
        /// </summary>
        public void Merge() {

			if (activeToolButtonInternal != null && activeToolButtonPrev != null) {
				if (activeToolButtonInternal != activeToolButtonPrev) {
					graphicWindow.modelDesigner.materialLibraryControl.ReplaceMaterial(activeToolButtonPrev.mtrl, activeToolButton.mtrl);
				}
			}
			activeToolButton = null;
        }

        /// <summary>
        /// The library creates the material. The panel then scrolls to its button, if one exists
        /// yet, and lays out again. Returns null when the library created nothing.
        /// </summary>
        private SkinMaterial CreateNew() {
            SkinMaterial mtrl = graphicWindow.modelDesigner.materialLibraryControl.AddNewItem(null);
            if (mtrl != null) {
                EnsureVisible(mtrl);
                RelocateControls();
            }
            return mtrl;
        }
        /// <summary>
        /// Each group's panel is added to this control's Controls, so group locations are relative
        /// to this control.
        /// </summary>
        private ToolGroup AddNewGroup(string groupName) {
            System.Windows.Forms.Panel ctrl = new System.Windows.Forms.Panel();
            this.Controls.Add(ctrl);
            ToolGroup toolGroup = new ToolGroup(this, ctrl);
            toolGroups.Add(toolGroup);
            return toolGroup;
        }
        /// <summary>
        /// Creates the button and registers it in all three places that must stay in step: the
        /// group's list, the group panel's controls and the material table.
        /// </summary>
        private ToolButton AddNewToolButton(ToolGroup tg, SkinMaterial mtrl, Image img) {
            ToolButton toolBtn = CreateNewToolButton(tg, mtrl, img);
            tg.toolBtns.Add(toolBtn);
            tg.ctrl.Controls.Add(toolBtn.ctrl);
            material_Btn_Table[mtrl] = toolBtn;
            return toolBtn;
        }

        /// <summary>
        /// New buttons take the first existing button's size, or ButtonSize for the first one, so
        /// all buttons in a group match. They start at (-100, -100) until the next layout places
        /// them.
        /// </summary>
        private ToolButton CreateNewToolButton(ToolGroup tg, SkinMaterial mtrl, Image img) {
            MyCheckButton ctrl = new MyCheckButton();
            ctrl.Location = new Point(-100, -100);
            Size size = ButtonSize;
            if (tg.toolBtns.Count > 0) {
                size = ((ToolButton) tg.toolBtns[0]).Size;
            }
            ctrl.Size = size;
            ctrl.Text = "";
            ToolButton btn = new ToolButton(this, tg, ctrl, mtrl);
            ctrl.toolBtn = btn;
            ctrl.BackgroundImageLayout = ImageLayout.Stretch;
            btn.image = img;
            btn.ptx.BackgroundImageLayout = ImageLayout.Stretch;
            btn.lblName.Text = mtrl.name;
            return btn;
        }

        /// <summary>
        /// Scrolls half the largest button dimension in the scroll direction, with a minimum of 10,
        /// and a positive delta scrolls backward. With 76-pixel buttons in horizontal style a wheel
        /// step moves 38 pixels. Nothing scrolls while any button is pressed.
        /// </summary>
        private void UserToolWindowControl_MouseWheel(object sender, MouseEventArgs e) {
            bool mouseDown = false;
            int maxBtnWidth = 10;
            int maxBtnHeight = 10;
            foreach (ToolGroup toolGroup in toolGroups) {
                if (toolGroup.Visible) {
                    foreach (ToolButton toolBtn in toolGroup.toolBtns) {
                        if (toolBtn.visible) {
                            if (maxBtnWidth < toolBtn.Size.Width) maxBtnWidth = toolBtn.Size.Width;
                            if (maxBtnHeight < toolBtn.Size.Height) maxBtnHeight = toolBtn.Size.Height;
                            if (toolBtn.mouseDownBtn != MouseButtons.None) mouseDown = true;
                            if (mouseDown) break;
                        }
                    }
                    if (mouseDown) break;
                }
            }
            if (!mouseDown) {
                int scroll;
                if (!horizontalStyle) {
                    scroll = Math.Max(10, maxBtnWidth/2);
                } else {
                    scroll = Math.Max(10, maxBtnHeight/2);
                }
                if (e.Delta > 0) {
                    scroll = -scroll;
                }
                Point ctrlScroll = new Point(scroll, scroll);

                SetScroll(ctrlScroll);
            }
        }

        /// <summary>
        /// Turns a pixel offset into a change of the scroll fraction, clamped to 0..1, and lays out
        /// again only when the fraction changes. Example: a control 1000 high in a 400-high parent
        /// has range 600, so an offset of 38 adds about 0.063. Nothing happens when the dock
        /// container scrolls itself or the control fits its parent.
        /// </summary>
        private void SetScroll(Point scrollValue) {
            if (!dockPanel.ControlContainer.AutoScroll) {
                int scrollRange;
                int scrollAmount;
                if (!horizontalStyle) {
                    scrollRange = this.Size.Width - this.Parent.ClientSize.Width;
                    scrollAmount = scrollValue.X;
                } else {
                    scrollRange = this.Size.Height - this.Parent.ClientSize.Height;
                    scrollAmount = scrollValue.Y;
                }

                if (0 < scrollRange) {
                    float scrollAmountPercent = (float) scrollAmount/(float) scrollRange;
                    float scrollPosLocal = scrollPos;
                    scrollPosLocal = Math.Max(0, Math.Min(1, scrollPosLocal + scrollAmountPercent));
                    if (scrollPosLocal != scrollPos) {
                        this.scrollPos = scrollPosLocal;
                        RelocateControls();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls just enough to bring the material's button fully into the parent's view. The
        /// button's position in the parent is its own location plus its group's plus this control's
        /// negative scroll location. Example: parent height 400, range 600, button bottom 576 at
        /// scroll 0 gives an overflow of 176, adding 176/600 to scrollPos.
        /// </summary>
        public void EnsureVisible(SkinMaterial mtrl) {
            ToolButton toolBtn = (ToolButton)material_Btn_Table[mtrl];
            if (toolBtn != null) {
                Control toolBtnGroupCtrl = toolBtn.toolGroup.ctrl;

                int scroll = 0;
                int scrollRange = 0;

                if (!horizontalStyle) {
                    scrollRange = this.Size.Width - this.Parent.ClientSize.Width;
                    if (scrollRange > 0) {
                        int btnMinPosX = toolBtn.Location.X + toolBtnGroupCtrl.Location.X + this.Location.X;
                        int btnMaxPosX = toolBtn.Location.X + toolBtnGroupCtrl.Location.X + this.Location.X + toolBtn.Size.Width - this.Parent.ClientSize.Width;
                        if (btnMinPosX < 0) {
                            scroll = btnMinPosX;
                        } else if (btnMaxPosX > 0) {
                            scroll = btnMaxPosX;
                        }
                    }
                } else {
                    scrollRange = this.Size.Height - this.Parent.ClientSize.Height;
                    if (scrollRange > 0) {
                        int btnMinPosY = toolBtn.Location.Y + toolBtnGroupCtrl.Location.Y + this.Location.Y;
                        int btnMaxPosY = toolBtn.Location.Y + toolBtnGroupCtrl.Location.Y + this.Location.Y + toolBtn.Size.Height - this.Parent.ClientSize.Height;
                        if (btnMinPosY < 0) {
                            scroll = btnMinPosY;
                        } else if (btnMaxPosY > 0) {
                            scroll = btnMaxPosY;
                        }
                    }
                }

                if (scrollRange > 0 && scroll != 0) {
                    float scrollAmountPercent = (float) scroll/(float) scrollRange;
                    float scrollPosLocal = scrollPos;
                    scrollPosLocal = Math.Max(0, Math.Min(1, scrollPosLocal + scrollAmountPercent));
                    if (scrollPosLocal != scrollPos) {
                        this.scrollPos = scrollPosLocal;
                        RelocateControls();
                    }
                }
            }
        }

        /// <summary>
        /// With no mouse button held, every button drops any press it still records, which restores
        /// buttons whose release went elsewhere to the idle look.
        /// </summary>
        private void UserToolWindowControl_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.None) {
                foreach (ToolGroup toolGroup in toolGroups) {
                    foreach (ToolButton toolBtn in toolGroup.toolBtns) {
                        toolBtn.CleanUpMess();
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the panel background takes focus, so keyboard and wheel input go to this
        /// control.
        /// </summary>
        private void UserToolWindowControl_MouseDown(object sender, MouseEventArgs e) {

            this.Focus();
        }

        /// <summary>
        /// Handles releases on empty space: the group panel, this control or the dock panel. Alt
        /// with a left release inside the sender deletes every unused material. A right release
        /// shows the menu with only New and the window commands.
        /// </summary>
        private void SimpleMaterialControl_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (Control.ModifierKeys == Keys.Alt) {
					if (sender != null && sender is Control) {
						Rectangle rect = new Rectangle(new Point(0, 0), (sender as Control).Size);
						if (rect.Contains(e.X, e.Y)) {
							this.deleteUnusedMaterialToolStripMenuItem_Click(null, null);
						}
					}
				}
			} else if (e.Button == MouseButtons.Right) {
				this.editToolStripMenuItem.Visible = false;
				this.newToolStripMenuItem.Visible = true;
				this.duplicateToolStripMenuItem.Visible = false;
				this.deleteToolStripMenuItem.Visible = false;
				this.deleteUnusedMaterialToolStripMenuItem.Visible = false;
				this.setAsFixedDefaultMaterialToolStripMenuItem.Visible = false;
				this.selectFixedDefaultMaterialToolStripMenuItem.Visible = false;
				this.copyToolStripMenuItem.Visible = false;
				this.pasteToolStripMenuItem.Visible = false;
				this.assignToObjectToolStripMenuItem.Visible = false;
				this.selectPolygonsByMaterialToolStripMenuItem.Visible = false;
				this.selectObjectsByMaterialToolStripMenuItem.Visible = false;
				this.verticalToolStripMenuItem.Checked = !horizontalStyle;
				this.horizontalToolStripMenuItem.Checked = horizontalStyle;
				// The control-box item shows as checked from the dock panel's auto-hide button,
				// which its click handler toggles together with close and maximize.
				this.controlBoxVisibleToolStripMenuItem.Checked = dockPanel.Options.ShowAutoHideButton;
				this.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
				this.windowSeparator.Visible = UserToolWindowControl.inEditMode;
				this.deleteSeparator.Visible = false;
				this.defaultMaterialSeparator.Visible = false;
				this.copyPasteSeparator.Visible = false;
				this.selectByMaterialSeparator.Visible = false;

				UserToolWindowControl.SetMenuDropDownDirection(mnu_level_table);
				contextMenuStrip1.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

        /// <summary>
        /// Entering the control's background clears the stored hover button the same way the group
        /// panel does.
        /// </summary>
        private void UserToolWindowControl_MouseEnter(object sender, EventArgs e) {
            if (UnderCursorButton != null) {
                UnderCursorButton.Refresh();
                UnderCursorButton = null;
            }
        }

		/// <summary>
		/// Disposes the designer container, which owns the context menu, before the base control
		/// disposes its children.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu in display order: the Window submenu (layout style, rename,
		/// control box), then create, assign, duplicate and edit, delete items, local default
		/// items, copy and paste, selection by material, and the save and clipboard export items.
		/// Separator and item visibility is changed each time the menu opens.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlBoxVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.assignToObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUnusedMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultMaterialSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.setAsFixedDefaultMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectFixedDefaultMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyPasteSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectByMaterialSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.selectPolygonsByMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectObjectsByMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectObjectsByMaterialCascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.saveBySceneMaterialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectObjectsAndCopyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.daeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fbxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.objToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowToolStripMenuItem,
            this.windowSeparator,
            this.newToolStripMenuItem,
            this.assignToObjectToolStripMenuItem,
            this.duplicateToolStripMenuItem,
            this.editToolStripMenuItem,
            this.deleteSeparator,
            this.deleteToolStripMenuItem,
            this.deleteUnusedMaterialToolStripMenuItem,
            this.defaultMaterialSeparator,
            this.setAsFixedDefaultMaterialToolStripMenuItem,
            this.selectFixedDefaultMaterialToolStripMenuItem,
            this.copyPasteSeparator,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.selectByMaterialSeparator,
            this.selectPolygonsByMaterialToolStripMenuItem,
            this.selectObjectsByMaterialToolStripMenuItem,
            this.selectObjectsByMaterialCascadeToolStripMenuItem,
            this.toolStripMenuItem6,
            this.selectObjectsAndCopyToClipboardToolStripMenuItem,
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem,
            this.saveBySceneMaterialsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(394, 414);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutStyleToolStripMenuItem,
            this.renameWindowToolStripMenuItem,
            this.controlBoxVisibleToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // layoutStyleToolStripMenuItem
            // 
            this.layoutStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verticalToolStripMenuItem,
            this.horizontalToolStripMenuItem});
            this.layoutStyleToolStripMenuItem.Name = "layoutStyleToolStripMenuItem";
            this.layoutStyleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.layoutStyleToolStripMenuItem.Text = "Layout Style";
            // 
            // verticalToolStripMenuItem
            // 
            this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
            this.verticalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.verticalToolStripMenuItem.Text = "Vertical";
            this.verticalToolStripMenuItem.Click += new System.EventHandler(this.verticalToolStripMenuItem_Click);
            // 
            // horizontalToolStripMenuItem
            // 
            this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
            this.horizontalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.horizontalToolStripMenuItem.Text = "Horizontal";
            this.horizontalToolStripMenuItem.Click += new System.EventHandler(this.horizontalToolStripMenuItem_Click);
            // 
            // renameWindowToolStripMenuItem
            // 
            this.renameWindowToolStripMenuItem.Name = "renameWindowToolStripMenuItem";
            this.renameWindowToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.renameWindowToolStripMenuItem.Text = "Rename Window";
            this.renameWindowToolStripMenuItem.Click += new System.EventHandler(this.renameWindowToolStripMenuItem_Click);
            // 
            // controlBoxVisibleToolStripMenuItem
            // 
            this.controlBoxVisibleToolStripMenuItem.Name = "controlBoxVisibleToolStripMenuItem";
            this.controlBoxVisibleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.controlBoxVisibleToolStripMenuItem.Text = "Control Box Visible";
            this.controlBoxVisibleToolStripMenuItem.Click += new System.EventHandler(this.controlBoxVisibleToolStripMenuItem_Click);
            // 
            // windowSeparator
            // 
            this.windowSeparator.Name = "windowSeparator";
            this.windowSeparator.Size = new System.Drawing.Size(390, 6);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.newToolStripMenuItem.Text = "New      (Double Click In Empty Space)";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // assignToObjectToolStripMenuItem
            // 
            this.assignToObjectToolStripMenuItem.Name = "assignToObjectToolStripMenuItem";
            this.assignToObjectToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.assignToObjectToolStripMenuItem.Text = "Assign      (LMB + Drag or MMB Click)";
            this.assignToObjectToolStripMenuItem.Click += new System.EventHandler(this.assignToObjectToolStripMenuItem_Click);
            // 
            // duplicateToolStripMenuItem
            // 
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.duplicateToolStripMenuItem.Text = "Duplicate";
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.editToolStripMenuItem.Text = "Edit      (Double Click)";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // deleteSeparator
            // 
            this.deleteSeparator.Name = "deleteSeparator";
            this.deleteSeparator.Size = new System.Drawing.Size(390, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.deleteToolStripMenuItem.Text = "Delete      (Alt + LMB Click)";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // deleteUnusedMaterialToolStripMenuItem
            // 
            this.deleteUnusedMaterialToolStripMenuItem.Name = "deleteUnusedMaterialToolStripMenuItem";
            this.deleteUnusedMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.deleteUnusedMaterialToolStripMenuItem.Text = "Delete Unused Materials      (Alt + LMB Click In Empty Space)";
            this.deleteUnusedMaterialToolStripMenuItem.Click += new System.EventHandler(this.deleteUnusedMaterialToolStripMenuItem_Click);
            // 
            // defaultMaterialSeparator
            // 
            this.defaultMaterialSeparator.Name = "defaultMaterialSeparator";
            this.defaultMaterialSeparator.Size = new System.Drawing.Size(390, 6);
            // 
            // setAsFixedDefaultMaterialToolStripMenuItem
            // 
            this.setAsFixedDefaultMaterialToolStripMenuItem.Name = "setAsFixedDefaultMaterialToolStripMenuItem";
            this.setAsFixedDefaultMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.setAsFixedDefaultMaterialToolStripMenuItem.Text = "Set As Local Default Material";
            this.setAsFixedDefaultMaterialToolStripMenuItem.Click += new System.EventHandler(this.setAsFixedDefaultMaterialToolStripMenuItem_Click);
            // 
            // selectFixedDefaultMaterialToolStripMenuItem
            // 
            this.selectFixedDefaultMaterialToolStripMenuItem.Name = "selectFixedDefaultMaterialToolStripMenuItem";
            this.selectFixedDefaultMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectFixedDefaultMaterialToolStripMenuItem.Text = "Edit Local Default Material";
            this.selectFixedDefaultMaterialToolStripMenuItem.Click += new System.EventHandler(this.selectFixedDefaultMaterialToolStripMenuItem_Click);
            // 
            // copyPasteSeparator
            // 
            this.copyPasteSeparator.Name = "copyPasteSeparator";
            this.copyPasteSeparator.Size = new System.Drawing.Size(390, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // selectByMaterialSeparator
            // 
            this.selectByMaterialSeparator.Name = "selectByMaterialSeparator";
            this.selectByMaterialSeparator.Size = new System.Drawing.Size(390, 6);
            // 
            // selectPolygonsByMaterialToolStripMenuItem
            // 
            this.selectPolygonsByMaterialToolStripMenuItem.Name = "selectPolygonsByMaterialToolStripMenuItem";
            this.selectPolygonsByMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectPolygonsByMaterialToolStripMenuItem.Text = "Select Polygons By Material";
            this.selectPolygonsByMaterialToolStripMenuItem.Click += new System.EventHandler(this.selectPolygonsByMaterialToolStripMenuItem_Click);
            // 
            // selectObjectsByMaterialToolStripMenuItem
            // 
            this.selectObjectsByMaterialToolStripMenuItem.Name = "selectObjectsByMaterialToolStripMenuItem";
            this.selectObjectsByMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectObjectsByMaterialToolStripMenuItem.Text = "Select Objects By Material";
            this.selectObjectsByMaterialToolStripMenuItem.Click += new System.EventHandler(this.selectObjectsByMaterialToolStripMenuItem_Click);
            // 
            // selectObjectsByMaterialCascadeToolStripMenuItem
            // 
            this.selectObjectsByMaterialCascadeToolStripMenuItem.Name = "selectObjectsByMaterialCascadeToolStripMenuItem";
            this.selectObjectsByMaterialCascadeToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectObjectsByMaterialCascadeToolStripMenuItem.Text = "Select Objects By Material(Cascade)";
            this.selectObjectsByMaterialCascadeToolStripMenuItem.Visible = false;
            this.selectObjectsByMaterialCascadeToolStripMenuItem.Click += new System.EventHandler(this.selectObjectsByMaterialCascadeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(390, 6);
            // 
            // saveBySceneMaterialsToolStripMenuItem
            // 
            this.saveBySceneMaterialsToolStripMenuItem.Name = "saveBySceneMaterialsToolStripMenuItem";
            this.saveBySceneMaterialsToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.saveBySceneMaterialsToolStripMenuItem.Text = "Save Objects To Files By Scene Materials";
            this.saveBySceneMaterialsToolStripMenuItem.Click += new System.EventHandler(this.saveBySceneMaterialsToolStripMenuItem_Click);
            // 
            // selectObjectsAndSaveAsByMaterialToolStripMenuItem
            // 
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem.Name = "selectObjectsAndSaveAsByMaterialToolStripMenuItem";
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem.Text = "Save Objects To File By Material";
            this.selectObjectsAndSaveAsByMaterialToolStripMenuItem.Click += new System.EventHandler(this.selectObjectsAndSaveAsByMaterialToolStripMenuItem_Click);
            // 
            // selectObjectsAndCopyToClipboardToolStripMenuItem
            // 
            this.selectObjectsAndCopyToClipboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.daeToolStripMenuItem,
            this.fbxToolStripMenuItem,
            this.objToolStripMenuItem});
            this.selectObjectsAndCopyToClipboardToolStripMenuItem.Name = "selectObjectsAndCopyToClipboardToolStripMenuItem";
            this.selectObjectsAndCopyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(393, 22);
            this.selectObjectsAndCopyToClipboardToolStripMenuItem.Text = "Copy Objects To Clipboard By Material";
            // 
            // daeToolStripMenuItem
            // 
            this.daeToolStripMenuItem.Name = "daeToolStripMenuItem";
            this.daeToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.daeToolStripMenuItem.Text = "dae";
            this.daeToolStripMenuItem.Click += new System.EventHandler(this.daeToolStripMenuItem_Click);
            // 
            // fbxToolStripMenuItem
            // 
            this.fbxToolStripMenuItem.Name = "fbxToolStripMenuItem";
            this.fbxToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.fbxToolStripMenuItem.Text = "fbx";
            this.fbxToolStripMenuItem.Click += new System.EventHandler(this.fbxToolStripMenuItem_Click);
            // 
            // objToolStripMenuItem
            // 
            this.objToolStripMenuItem.Name = "objToolStripMenuItem";
            this.objToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.objToolStripMenuItem.Text = "obj";
            this.objToolStripMenuItem.Click += new System.EventHandler(this.objToolStripMenuItem_Click);
            // 
            // SimpleMaterialControl
            // 
            this.Name = "SimpleMaterialControl";
            this.Size = new System.Drawing.Size(378, 360);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        private ToolButton colorPalleteButton = null;
        /// <summary>
        /// Subscribes to the parent's resize and runs the handler once at once, so the layout fits
        /// the current size. Parent must already be set.
        /// </summary>
        public void SetSizeEventControl() {
            this.Parent.SizeChanged += Parent_SizeChanged;
            this.Parent_SizeChanged(null, null);
        }

        /// <summary>
        /// Each parent resize lays the buttons out again for the new client size, reapplies the
        /// back colour and lets the parent update its own layout.
        /// </summary>
        private void Parent_SizeChanged(object sender, EventArgs e) {
            if (this.Parent != null) {
                RelocateControls();
                ApplyAppearance();
                this.Parent.PerformLayout();
            }
        }
        /// <summary>
        /// Lays out all groups and the control in its parent, then applies the scroll offset. In
        /// horizontal style each group is as wide as the parent minus the side gaps, groups stack
        /// downward, and the control is as wide as the parent and at least as tall as it. Vertical
        /// style swaps the axes. Example: a 400-high parent with content 1000 high and scrollPos
        /// 0.25 puts the control at Y = -150.
        /// </summary>
        public void RelocateControls() {
            // The parent's client size is read before the dock-panel check, so Parent must be set
            // even when the dock panel is hidden.
            System.Drawing.Size parentClientSize = this.Parent.ClientSize;
            if (this.dockPanel == null || dockPanel.Visibility == DockVisibility.Hidden) {
                return;
            }
            ArrayList visibleToolGroups = new ArrayList();
            bool allBtnTheSameLength = true;
            foreach (ToolGroup toolGroup in toolGroups) {
                if (toolGroup.Visible) {
                    visibleToolGroups.Add(toolGroup);
                }
            }
            ToolButton firstToolBtn = null;
			// Finds whether all shown buttons have the same width as the first, stopping at the
			// first mismatch. The result goes to RelocateControlButtons.
			foreach (ToolGroup toolGroup in visibleToolGroups) {
                foreach (ToolButton toolBtn in toolGroup.toolBtns) {
                    if (toolBtn.visible) {
                        if (firstToolBtn == null) {
                            firstToolBtn = toolBtn;
                        } else {
                            if (toolBtn.ctrl.Size.Width != firstToolBtn.ctrl.Size.Width) {
                                allBtnTheSameLength = false;
                                break;
                            }
                        }
                    }
                }
                if (!allBtnTheSameLength) {
                    break;
                }
            }
            // Each button's enabled state, and its backing panel's, follows its group. The button
            // is only written when the value differs.
            foreach (ToolGroup toolGroup in visibleToolGroups) {
                if (toolGroup.Visible) {
                    bool enabled = toolGroup.Enabled;
                    foreach (ToolButton toolBtn in toolGroup.toolBtns) {
                        if (toolBtn.ctrl.Enabled != enabled) {
                            toolBtn.ctrl.Enabled = enabled;
                        }
                        if (toolBtn.backCtrl != null) {
                            toolBtn.backCtrl.Enabled = enabled;
                        }
                    }
                }
            }
            if (!horizontalStyle) {
                int curX = groupGagX;
                foreach (ToolGroup toolGroup in visibleToolGroups) {
                    if (toolGroup.Visible) {
                        if (span < 1) {
                            // With span below 1 a column fills the parent's height minus the top
                            // and bottom gaps; otherwise it is span high, at least 24.
                            toolGroup.ctrl.Height = parentClientSize.Height - 2*groupGagY;
                        } else {
                            toolGroup.ctrl.Height = Math.Max(24, span);
                        }
                        toolGroup.newLocation = new Point(curX, groupGagY);
                        toolGroup.RelocateControlButtons(allBtnTheSameLength);
                        curX = curX + toolGroup.ctrl.Width + groupGagX;
                    }
                }
                // The control is at least as large as the parent in both directions, so the
                // background always covers the visible area.
                if (span < 1) {
                    this.Size = new Size(Math.Max(curX, parentClientSize.Width), parentClientSize.Height);
                }
                else {
                    this.Size = new Size(Math.Max(curX, parentClientSize.Width), Math.Max(parentClientSize.Height, span + 2 * groupGagY));
                }
            } else {
                int curY = groupGagY;
                foreach (ToolGroup toolGroup in visibleToolGroups) {
                    if (toolGroup.Visible) {
                        if (span < 1) {
                            toolGroup.ctrl.Width = parentClientSize.Width - 2*groupGagX;
                        } else {
                            toolGroup.ctrl.Width = Math.Max(24, span);
                        }
                        toolGroup.newLocation = new Point(groupGagX, curY);
                        toolGroup.RelocateControlButtons(allBtnTheSameLength);
                        curY = curY + toolGroup.ctrl.Height + groupGagY;
                    }
                }
                if (span < 1) {
                    Size = new Size(parentClientSize.Width, Math.Max(curY, parentClientSize.Height));
                } else {
                    Size = new Size(Math.Max(parentClientSize.Width, span + 2*groupGagX), Math.Max(curY, parentClientSize.Height));
                }
            }

            // Groups get their computed places only after all sizes are known. The hide loop then
            // hides any group that does not report itself visible.
            foreach (ToolGroup toolGroup in toolGroups) {
                if (toolGroup.Visible) {
                    toolGroup.ctrl.Location = toolGroup.newLocation;
                    toolGroup.ctrl.Visible = true;
                }
            }
            foreach (ToolGroup toolGroup in toolGroups) {
                if (!toolGroup.Visible) {
                    toolGroup.ctrl.Visible = false;
                }
            }
            // When the dock container scrolls by itself this offset is skipped. Otherwise a scroll
            // range of zero or less resets scrollPos to 0 and the control sits at offset 0 in the
            // scroll direction, and the other axis keeps its location.
            if (!dockPanel.ControlContainer.AutoScroll) {
                if (scrollPos > 0) {
                    int scrollX = 0;
                    int scrollY = 0;
                    int scrollRange;
                    if (!horizontalStyle) {
                        scrollRange = this.Size.Width - parentClientSize.Width;
                    } else {
                        scrollRange = this.Size.Height - parentClientSize.Height;
                    }
                    if (scrollRange > 0) {
                        int scroll = (int) (scrollPos*scrollRange);
                        if (!horizontalStyle) {
                            scrollX = -scroll;
                        } else {
                            scrollY = -scroll;
                        }
                    } else {
                        scrollPos = 0;
                    }
                    if (!horizontalStyle) {
                        this.Location = new Point(scrollX, this.Location.Y);
                    } else {
                        this.Location = new Point(this.Location.X, scrollY);
                    }
                } else {
                    this.Location = new Point(0, 0);
                }
            }
        }

        /// <summary>
        /// Takes the back colour from the shared colour scheme; Parent_SizeChanged calls it after
        /// each layout.
        /// </summary>
        public void ApplyAppearance() {
            this.BackColor = GraphicForm.formColorScheme.controlBackColor;
        }

        /// <summary>
        /// Passes a content refresh on to the edit form when one is open.
        /// </summary>
        public void UpdateEditContents() {
            if (skinMaterialEditForm != null) {
                skinMaterialEditForm.UpdateContents();
            }
        }

        private void ChangeColor() {
        }

        /// <summary>
        /// Switching layout style resets the location and scroll fraction, since the old fraction
        /// belongs to the other axis, then lays out again.
        /// </summary>
        private void verticalToolStripMenuItem_Click(object sender, EventArgs e) {
            this.horizontalStyle = false;
            this.Location = new Point(0, 0);
            this.scrollPos = 0f;
            this.RelocateControls();
        }

        private void horizontalToolStripMenuItem_Click(object sender, EventArgs e) {
            this.horizontalStyle = true;
            this.Location = new Point(0, 0);
            this.scrollPos = 0f;
            this.RelocateControls();
        }

		/// <summary>
		/// Closing the form raises FormClosed, whose handler clears the field and repaints the
		/// buttons.
		/// </summary>
		public void CloseMaterialEditForm() {
			if (skinMaterialEditForm != null) {
				skinMaterialEditForm.Close();
			}
		}

		/// <summary>
		/// Closes the second library control's edit form first, selects the active material in the
		/// library, and creates this control's edit form only if none is open. The form is then
		/// pointed at the active material, and every button is repainted so the highlight outline
		/// follows the new selection.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null) {
                graphicWindow.modelDesigner.mainForm.materialLibraryControl2.CloseMaterialEditForm();
                graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl);
                if (skinMaterialEditForm == null) {
                    skinMaterialEditForm = new SkinMaterialEditForm(false, this.graphicWindow, null);
                    skinMaterialEditForm.FormClosed += skinMaterialEditForm_FormClosed;
                    skinMaterialEditForm.UpdateImage(activeToolButton.ptx.Image);
                    skinMaterialEditForm.Show();
                }
                skinMaterialEditForm.Update(activeToolButton.mtrl, activeToolButton.ptx.Image);
                RefreshButtonDraw();
            }
        }

        /// <summary>
        /// Repainting every button lets MyCheckButton.OnPaint pick the highlight or checked colour
        /// against the edit form's current material.
        /// </summary>
        private void RefreshButtonDraw() {
            ToolGroup activeGroup = (ToolGroup)this.toolGroups[0];
            if (activeGroup != null) {
                foreach (ToolButton toolBtn in activeGroup.toolBtns) {
                    toolBtn.ctrl.Refresh();
                }
            }
        }

        /// <summary>
        /// Clearing the field lets the next edit create a fresh form. The buttons are repainted so
        /// no highlight stays on the material that was being edited.
        /// </summary>
        private void skinMaterialEditForm_FormClosed(object sender, FormClosedEventArgs e) {
            this.skinMaterialEditForm = null;
            RefreshButtonDraw();
        }

        /// <summary>
        /// These menu handlers share one pattern: the library must first select the active button's
        /// material, and the command runs only if that selection returns true.
        /// </summary>
        private void assignToObjectToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.Assign();
            }
        }

        private void selectPolygonsByMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectPolygonByMaterial(false);
            }
        }

        private void selectObjectsByMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsByMaterial(false);
            }
        }

        private void selectObjectsByMaterialCascadeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsByMaterialCascade();
            }
        }

        /// <summary>
        /// Runs the same creation path as a double-click on empty space, but without opening the
        /// editor afterwards.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e) {
            CreateNew();
        }

        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null) {
                Duplicate(activeToolButton.mtrl);
            }
        }

		/// <summary>
		/// Adds a deep copy of the material through the library, built by CloneSkinMaterial with
		/// the library's texture file names, then scrolls to the new button and lays out again.
		/// Nothing changes if the library adds nothing.
		/// </summary>
		private void Duplicate(SkinMaterial mtrl) {
			SkinMaterial newMtrl = graphicWindow.modelDesigner.materialLibraryControl.AddNewItem(AnimationStorer.CloneSkinMaterial(mtrl, this.graphicWindow, null, null, graphicWindow.modelDesigner.materialLibraryControl.GetTexutureFileNames(), true, true), true);
			if (newMtrl != null) {
				EnsureVisible(newMtrl);
				RelocateControls();
			}
		}
		/// <summary>
		/// Deletion goes through the library's selection, so the button disappears only when the
		/// library later removes the material from this panel.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null) {
				if (graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
					graphicWindow.modelDesigner.materialLibraryControl.DeleteSelectedMaterials();
				}
			}
        }

        /// <summary>
        /// The library decides which materials are unused; this panel changes only when the library
        /// updates its list.
        /// </summary>
        private void deleteUnusedMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            graphicWindow.modelDesigner.materialLibraryControl.DeleteUnusedMaterials();
        }
        
        /// <summary>
        /// Copy is done by the library from the active button's material directly, without
        /// selecting it first.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e) {
            graphicWindow.modelDesigner.materialLibraryControl.Copy(activeToolButton.mtrl);
        }

        /// <summary>
        /// Paste selects the active material in the library and then runs the library's paste-to
        /// action on it.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.cbxPasteTo_Click(null, null);
            }
        }
        private void replacePasteToolStripMenuItem_Click(object sender, EventArgs e) {
        }

        private void setAsDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.cbxSetAsDefault_Click(null, null);
            }
        }

        /// <summary>
        /// The library stores the selected material as the local default;
        /// selectFixedDefaultMaterialToolStripMenuItem_Click later finds it through
        /// AnimationDesignGraphicWindow.fixedDefaultMaterial.
        /// </summary>
        private void setAsFixedDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.setAsFixedDefaultMaterialToolStripMenuItem_Click(null, null);
            }
        }

        private void clearFixedDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            graphicWindow.modelDesigner.materialLibraryControl.clearFixedDefaultMaterialToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Opens the editor on the fixed default material only when this panel has a button for it.
        /// The button becomes active and is scrolled into view first.
        /// </summary>
        private void selectFixedDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (AnimationDesignGraphicWindow.fixedDefaultMaterial != null) {
                foreach (SkinMaterial mtrl in material_Btn_Table.Keys) {
                    if (mtrl == AnimationDesignGraphicWindow.fixedDefaultMaterial) {
                        activeToolButton = (ToolButton)material_Btn_Table[mtrl];
                        EnsureVisible(mtrl);
                        editToolStripMenuItem_Click(null, null);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Public path for other code to edit a material here: the same activate, scroll and edit
        /// steps as for the default material. A null material, or one without a button, does
        /// nothing.
        /// </summary>
        public void Edit(SkinMaterial mtrlIn) {
            if (mtrlIn != null) {
                foreach (SkinMaterial mtrl in material_Btn_Table.Keys) {
                    if (mtrl == mtrlIn) {
                        activeToolButton = (ToolButton)material_Btn_Table[mtrl];
                        EnsureVisible(mtrl);
                        editToolStripMenuItem_Click(null, null);
                        break;
                    }
                }
            }
        }
        private void mergeToolStripMenuItem_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// The window name is edited in a dialog seeded with the dock panel's current caption; the
        /// caption changes only when the dialog returns OK.
        /// </summary>
        private void renameWindowToolStripMenuItem_Click(object sender, EventArgs e) {
            GenericNameInputForm inputName = new GenericNameInputForm("Window Name", this.dockPanel.Text, false, null, graphicWindow, null);
            if (DialogResult.OK == graphicWindow.ShowDialog(inputName)) {
                this.dockPanel.Text = inputName.ChosenName;
            }
        }

        /// <summary>
        /// The three caption buttons are toggled together from the auto-hide button's current
        /// state, so they always end up all shown or all hidden.
        /// </summary>
        private void controlBoxVisibleToolStripMenuItem_Click(object sender, EventArgs e) {
            bool visible = !dockPanel.Options.ShowAutoHideButton;
            dockPanel.Options.ShowAutoHideButton = visible;
            dockPanel.Options.ShowCloseButton = visible;
            dockPanel.Options.ShowMaximizeButton = visible;
        }

        private void changeColorToolStripMenuItem_Click(object sender, EventArgs e) {
            ChangeColor();
        }

        /// <summary>
        /// These export handlers select the active material in the library and then let the library
        /// save or copy the objects that use it; the clipboard items differ only in file format.
        /// </summary>
        private void selectObjectsAndSaveAsByMaterialToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsAndSaveAsByMaterial(false);
            }
        }

        private void daeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsAndClipBoardCopyByMaterial_Dae(false);
            }
        }

        private void fbxToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsAndClipBoardCopyByMaterial_Fbx(false);
            }
        }

        private void objToolStripMenuItem_Click(object sender, EventArgs e) {
            if (activeToolButton != null && graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl)) {
                graphicWindow.modelDesigner.materialLibraryControl.SelectObjectsAndClipBoardCopyByMaterial_Obj(false);
            }
        }
        /// <summary>
        /// Saving by scene materials is done entirely by the library and does not need an active
        /// button.
        /// </summary>
        private void saveBySceneMaterialsToolStripMenuItem_Click(object sender, EventArgs e) {
            graphicWindow.modelDesigner.materialLibraryControl.SaveBySceneMaterials();
        }
	}
}
