/*
 * Builds the tool window's captioned groups and the tool buttons inside them. ToolGroup owns a
 * panel with a caption label and lays its buttons out in wrapped rows. ToolButton wraps a
 * check-button control and maps mouse clicks, chorded clicks and wheel turns onto an array of tool
 * slots, which it runs through the graphic window. Visibility and enabled state depend on the
 * owning window's edit mode and the graphic window's modeling mode. A button's check state is
 * never stored: it is read from a tool's radial menu check control each time it is needed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : System.Windows.Forms.UserControl
    {
        partial class MyUserCheckButton
        {
            /// <summary>
            /// Back-reference to the ToolButton whose constructor created this control.
            /// </summary>
            public ToolButton toolBtn;

            public MyUserCheckButton(ToolButton toolBtn)
            {
                this.toolBtn = toolBtn;
            }

            /// <summary>Paints the button as a plain standard button in the main form scheme.</summary>
            private void PaintAsStarndard(PaintEventArgs e)
            {
                // Calls the base class paint directly, so only the inherited default drawing is
                // done.
                base.OnPaint(e);
            }
        }

        #region [ToolGroup]
        /// <summary>
        /// A captioned panel holding a row-flowed set of tool buttons. Colours and fonts start as
        /// the window's and can be overridden per group.
        /// </summary>
        public class ToolGroup
        {
            public UserToolWindowControl userToolWindowControl;
            public System.Windows.Forms.Panel ctrl;
            public System.Windows.Forms.Label lblCaption;
            /// <summary>
            /// The buttons that Arrange lays out, in order; parked buttons are not placed until
            /// AddWaitingToAddBtns merges them in.
            /// </summary>
            public ArrayList toolBtns = new ArrayList();
            /// <summary>
            /// Parked buttons; duplicates are dropped when they are merged into toolBtns.
            /// </summary>
            public ArrayList waitingToAddBtns = new ArrayList();
            /// <summary>
            /// A fresh GUID string for each group instance.
            /// </summary>
            public string Id = Guid.NewGuid().ToString();
            /// <summary>
            /// Read by Visible; elementEnableType below is read by Enabled.
            /// </summary>
            public ElementType elementType = ElementType.AllModes;
            public ElementType elementEnableType = ElementType.AllModes;
            /// <summary>
            /// Hides the group outside edit mode, whatever the modeling mode.
            /// </summary>
            public bool hiddenAllTime = false;

            /// <summary>
            /// Style values are copied from the window in the constructor; Arrange and
            /// UpdateTextSetting fall back to defaults for some of them when they are null.
            /// </summary>
            public ReferenceColor backColor;
            public ReferenceColor foreColor;
            public string fontFamilyName;
            public FontStyle fontStyle;
            public float fontSize;
            public ReferenceColor foreColorTitle;
            public string fontFamilyNameTitle;
            public FontStyle fontStyleTitle;
            public float fontSizeTitle;
            public ReferenceColor groupBackColor;
            public ReferenceColor groupBackColor2;
            public ReferenceColor groupBackColorCaption;
            public ReferenceColor groupBackColorCaption2;

            private string text = string.Empty;
            /// <summary>A null caption is stored as empty.</summary>
            public string Text
            {
                get { return text; }
                set
                {
                    text = (value == null) ? string.Empty : value;
                    // Writes through to the caption label, which the constructor creates, so this
                    // setter works from construction on.
                    lblCaption.Text = text;
                }
            }

            private bool captionHidden = false;
            public bool CaptionHidden
            {
                get { return captionHidden; }
                // Arrange skips sizing a hidden caption, and its width is then left out of the
                // group width.
                set { captionHidden = value; lblCaption.Visible = !value; }
            }

            private bool collapsed = false;
            /// <summary>A collapsed group shows its caption only.</summary>
            public bool Collapsed
            {
                get { return collapsed; }
                set
                {
                    // Only a real change sets ButtonSettingChanged; assigning the current value
                    // leaves it untouched.
                    if (collapsed != value) ButtonSettingChanged = true;
                    collapsed = value;
                }
            }

            /// <summary>
            /// Shown unless hidden all the time; outside edit mode it also needs the group's element
            /// type to match the current modeling mode.
            /// </summary>
            public bool Visible
            {
                get
                {
                    // Edit mode comes first, so even hiddenAllTime groups show while customizing.
                    if (userToolWindowControl.InEditMode) return true;
                    if (hiddenAllTime) return false;
                    return ModeMatches(elementType);
                }
            }

            /// <summary>The buttons are enabled when the enable type matches the modeling mode.</summary>
            public bool Enabled
            {
                get { return ModeMatches(elementEnableType); }
            }

            private bool ModeMatches(ElementType type)
            {
                // Without a graphic window every type matches.
                if (type == ElementType.AllModes || userToolWindowControl.graphicWindow == null) return true;
                int mode = userToolWindowControl.graphicWindow.ModelingMode;
                // Example: mode 2 matches Edge and Subobjects (0..3), but not Mesh (4) or Object
                // (5); unlisted types fall through to false.
                switch (type)
                {
                    case ElementType.Subobjects: return mode >= 0 && mode <= 3;
                    case ElementType.SplineVertex: return mode == 0;
                    case ElementType.Vertex: return mode == 1;
                    case ElementType.Edge: return mode == 2;
                    case ElementType.Polygon: return mode == 3;
                    case ElementType.Mesh: return mode == 4;
                    case ElementType.Object: return mode == 5;
                }
                return false;
            }

            public ToolGroup(UserToolWindowControl userToolWindowControl)
            {
                this.userToolWindowControl = userToolWindowControl;
                backColor = userToolWindowControl.backColor;
                foreColor = userToolWindowControl.foreColor;
                fontFamilyName = userToolWindowControl.fontFamilyName;
                fontStyle = userToolWindowControl.fontStyle;
                fontSize = userToolWindowControl.fontSize;
                foreColorTitle = userToolWindowControl.foreColorTitle;
                fontFamilyNameTitle = userToolWindowControl.fontFamilyNameTitle;
                fontStyleTitle = userToolWindowControl.fontStyleTitle;
                fontSizeTitle = userToolWindowControl.fontSizeTitle;
                groupBackColor = userToolWindowControl.groupBackColor;
                groupBackColor2 = userToolWindowControl.groupBackColor2;
                groupBackColorCaption = userToolWindowControl.groupBackColorCaption;
                groupBackColorCaption2 = userToolWindowControl.groupBackColorCaption2;

                // The style fields above must be set before the panel is built; each ToolButton
                // adds its own control to this panel.
                ctrl = new System.Windows.Forms.Panel();
                ctrl.BorderStyle = BorderStyle.None;
                lblCaption = new System.Windows.Forms.Label();
                lblCaption.AutoSize = false;
                lblCaption.TextAlign = ContentAlignment.MiddleLeft;
                lblCaption.Click += new EventHandler(lblCaption_Click);
                ctrl.Controls.Add(lblCaption);
            }

            /// <summary>Clicking the caption toggles the collapsed state.</summary>
            void lblCaption_Click(object sender, EventArgs e)
            {
                Collapsed = !Collapsed;
                // Relayout is needed because collapsing changes the height that Arrange returns.
                userToolWindowControl.RelocateControls();
            }

            /// <summary>Moves the buttons parked by AddNewToolButton(group, true) into toolBtns.</summary>
            public void AddWaitingToAddBtns()
            {
                foreach (ToolButton tb in waitingToAddBtns)
                {
                    // ArrayList.Contains keeps each button listed once, even if it was parked
                    // twice.
                    if (!toolBtns.Contains(tb)) toolBtns.Add(tb);
                }
                // Emptied after the loop, because changing the list inside the foreach would
                // throw.
                waitingToAddBtns.Clear();
            }

            /// <summary>
            /// Places the caption and the visible buttons in rows no wider than width (one row when
            /// width is 0) and returns the size the group needs.
            /// </summary>
            public Size Arrange(int width)
            {
                // Null colours fall back to the system control colour, the panel colour for the
                // caption, and dim grey for the title text.
                ctrl.BackColor = (groupBackColor != null) ? groupBackColor.color : SystemColors.Control;
                lblCaption.BackColor = (groupBackColorCaption != null) ? groupBackColorCaption.color : ctrl.BackColor;
                lblCaption.ForeColor = (foreColorTitle != null) ? foreColorTitle.color : Color.DimGray;
                // A new font scaled by ContentScale is built on every Arrange; a null family falls
                // back to Arial.
                lblCaption.Font = new Font(fontFamilyNameTitle ?? "Arial", fontSizeTitle * ContentScale, fontStyleTitle);
                int gap = 2;
                int y = 0;
                if (!captionHidden)
                {
                    // The caption is at least 60 px wide, even when width is 0. Example:
                    // Font.Height 15 gives a 19 px caption and buttons starting at y 21.
                    lblCaption.Bounds = new Rectangle(0, 0, Math.Max(width, 60), lblCaption.Font.Height + 4);
                    y = lblCaption.Height + gap;
                }
                // maxRight starts at the caption width so that a group with few buttons is still
                // as wide as its caption.
                int x = gap, rowHeight = 0, maxRight = lblCaption.Visible ? lblCaption.Width : 0;
                bool enabled = Enabled;
                foreach (ToolButton tb in toolBtns)
                {
                    // A collapsed group hides every button; hidden buttons take up no space.
                    bool show = !collapsed && tb.visible;
                    tb.ctrl.Visible = show;
                    if (!show) continue;
                    // Edit mode keeps buttons clickable even in a disabled group.
                    tb.ctrl.Enabled = enabled || userToolWindowControl.InEditMode;
                    Size s = tb.ctrl.Size;
                    // The x > gap check never wraps the first button of a row, so an over-wide
                    // button gets a row to itself. Example: width 60, 24 px buttons: x runs 2, 28,
                    // then 54+24 > 60 wraps to x 2 on the next row.
                    if (width > 0 && x > gap && x + s.Width > width)
                    {
                        x = gap;
                        y += rowHeight + gap;
                        rowHeight = 0;
                    }
                    tb.ctrl.Location = new Point(x, y);
                    x += s.Width + gap;
                    rowHeight = Math.Max(rowHeight, s.Height);
                    // x already includes the trailing gap, so the width does as well.
                    maxRight = Math.Max(maxRight, x);
                }
                // The width is at least 1, and the height adds the last row plus a gap; with no
                // shown buttons, only the caption area and gaps remain.
                return new Size(Math.Max(maxRight, 1), y + rowHeight + gap);
            }

            /// <summary>Disposes the buttons and the panel.</summary>
            public void Clear()
            {
                // Parked buttons are merged first so they are disposed too.
                AddWaitingToAddBtns();
                foreach (ToolButton tb in toolBtns)
                {
                    tb.ClearImage();
                    // Disposing a WinForms control also removes it from its parent panel.
                    tb.ctrl.Dispose();
                }
                // The group is left empty and can be filled again.
                toolBtns.Clear();
            }
        }
        #endregion

        #region [ToolButton]
        /// <summary>
        /// One button of a user tool window. Its 18 UserTools slots hold the tools run on each mouse
        /// event (0 check source, 1 on activated, 2..6 LMB/MMB/RMB/X1/X2 click, 7..14 chorded clicks,
        /// 15/16 wheel up/down, 17 tapped); the check state is read from the source tool's radial
        /// menu check control.
        /// </summary>
        public class ToolButton
        {
            public static bool UseBackCtrl = false;
            /// <summary>
            /// Sizes UserTools: SlotOf yields up to 14, and the wheel uses 15 and 16.
            /// </summary>
            public const int NumUserTools = 18;

            public UserToolWindowControl userToolWindowControl;
            public ToolGroup toolGroup;
            public System.Windows.Forms.Control ctrl;

            public string strID = Guid.NewGuid().ToString();
            public string Url = string.Empty;
            /// <summary>
            /// Any one of these flags lets a Ctrl+release open Url.
            /// </summary>
            public bool isUrlButton, isUrlButton2, isUrlButton3;
            public bool isDisplayBtn, isViewNavigationBtn, isStreamLineToolStickyBtn;
            public bool[] streamLineStickyBtns = new bool[5];
            public bool showText = true;
            public bool showImage = true;
            /// <summary>
            /// The user's show flag, combined with the visible statement in visible.
            /// </summary>
            public bool visible2 = true;
            public bool tooltipAsText = false;
            public bool checkStateInversed = false;
            /// <summary>
            /// -1 selects the automatic search in rmc.
            /// </summary>
            public int checkedStateSourceIndex = -1;
            /// <summary>
            /// Cast to DevExpress.XtraEditors.ImageLocation in UpdateTextSetting, so it must hold a
            /// value of that enum.
            /// </summary>
            public int ImageLocation = 1;
            /// <summary>
            /// A null slot has no tool, and ExecuteSlot ignores it.
            /// </summary>
            public ShortCutOperation[] UserTools = new ShortCutOperation[NumUserTools];
            public ShortCutOperation conditionOp1, conditionOp2;
            public bool ifNot1, ifNot2, and;
            public bool convertRadialMenuToContextMenu_LMB, convertRadialMenuToContextMenu_MMB, convertRadialMenuToContextMenu_RMB,
                convertRadialMenuToContextMenu_X1, convertRadialMenuToContextMenu_X2;

            public System.Drawing.Image image, imageChecked, imageHover;
            public bool imageSet, imageCheckedSet, imageHoverSet;
            /// <summary>
            /// The button pressed on this control; mouse-up compares against it and then resets it.
            /// </summary>
            public MouseButtons mouseDownBtn = MouseButtons.None;
            /// <summary>
            /// Flipped after each tool run in ExecuteSlot.
            /// </summary>
            public bool autoChecked = false;
            public bool showBackCtrlOnRMCNotNull = true;

            private string text = string.Empty;
            private string toolTip = string.Empty;
            private bool toolTipEnabled = true;
            private bool isUnderCursor = false;
            /// <summary>
            /// Logical, unscaled size; ctrl.Size holds the scaled one.
            /// </summary>
            private Size size;

            public ToolButton(UserToolWindowControl userToolWindowControl, ToolGroup toolGroup)
            {
                this.userToolWindowControl = userToolWindowControl;
                this.toolGroup = toolGroup;
                MyUserCheckButton btn = new MyUserCheckButton(this);
                // Clicks must not toggle the control by themselves; SetCheckStatePresenting sets
                // its check from Checked.
                btn.AutoCheck = false;
                this.ctrl = btn;
                // Set after ctrl is assigned, because the setter writes ctrl.Size.
                Size = new Size(24, 24);
                // The button joins the group panel here, but it is laid out only once it is in
                // toolGroup.toolBtns.
                toolGroup.ctrl.Controls.Add(ctrl);
                ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
                ctrl.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);
                ctrl.MouseEnter += new EventHandler(ctrl_MouseEnter);
                ctrl.MouseLeave += new EventHandler(ctrl_MouseLeave);
            }

            public string Text
            {
                get { return text; }
                // Every change reapplies text, tooltip and font, and these use toolGroup's style
                // fields.
                set { text = (value == null) ? string.Empty : value; UpdateTextSetting(); }
            }

            /// <summary>The user tooltip, or the display text of the LMB tool when none is set.</summary>
            public string ToolTip
            {
                get { return toolTip; }
                set { toolTip = (value == null) ? string.Empty : value; UpdateTextSetting(); }
            }

            public bool ToolTipEnabled
            {
                get { return toolTipEnabled; }
                set { toolTipEnabled = value; UpdateTextSetting(); }
            }

            /// <summary>The logical size; the control is drawn at the window content scale.</summary>
            public Size Size
            {
                get { return size; }
                set
                {
                    size = value;
                    // Adding 0.5 before truncating rounds to the nearest pixel: at scale 1.3, 24
                    // becomes 31.2 + 0.5, which is 31.
                    ctrl.Size = new Size((int)(value.Width * ContentScale + 0.5f), (int)(value.Height * ContentScale + 0.5f));
                }
            }
            /// <summary>
            /// Logical width; Arrange uses the scaled ctrl.Size instead.
            /// </summary>
            public int Width { get { return size.Width; } }
            public int Height { get { return size.Height; } }

            /// <summary>
            /// Shown when visible2 is set and the button visible statement holds; every button
            /// shows while the window is customized.
            /// </summary>
            public bool visible
            {
                // Evaluated on every Arrange, so the condition tools' check states are rechecked
                // at each layout.
                get { return userToolWindowControl.InEditMode || (visible2 && ConditionMet()); }
            }

            public bool IsUnderCursor
            {
                get { return isUnderCursor; }
                set
                {
                    bool changed = (value != isUnderCursor);
                    isUnderCursor = value;
                    // The image and check state are redrawn only when hover actually changes.
                    if (changed) SetCheckStatePresenting();
                }
            }

            /// <summary>
            /// The check control of the check source: slot 0, else the slot chosen by
            /// checkedStateSourceIndex, else (auto) the first click slot whose tool has one.
            /// </summary>
            public RadialMenuUnit.RadialMenuCheckControl rmc
            {
                get
                {
                    // Slot 0 wins only if its tool has a check control; otherwise the search goes
                    // on.
                    if (UserTools[0] != null && UserTools[0].rmc != null) return UserTools[0].rmc;
                    // An explicit index gives no fallback: an empty or control-less slot yields
                    // null, and Checked is then false.
                    if (checkedStateSourceIndex >= 0 && checkedStateSourceIndex < UserTools.Length)
                        return (UserTools[checkedStateSourceIndex] != null) ? UserTools[checkedStateSourceIndex].rmc : null;
                    // Slots 2..6 are the plain clicks (LMB, MMB, RMB, X1, X2), searched in that
                    // order.
                    for (int i = 2; i <= 6; i++)
                    {
                        if (UserTools[i] != null && UserTools[i].rmc != null) return UserTools[i].rmc;
                    }
                    return null;
                }
            }

            /// <summary>The source's check state, inverted by checkStateInversed; false without a source.</summary>
            public bool Checked
            {
                get
                {
                    RadialMenuUnit.RadialMenuCheckControl check = rmc;
                    if (check == null) return false;
                    // != acts as XOR: checked with inversion gives false, and unchecked with
                    // inversion gives true.
                    return check.IsChecked() != checkStateInversed;
                }
            }

            /// <summary>Text (or the tooltip as text), image placement and tooltip onto the control.</summary>
            public void UpdateTextSetting()
            {
                // With ShowBuiltInToolTipsOnly, the user tooltip is ignored and the LMB tool's
                // display text is used.
                string tip = ShowBuiltInToolTipsOnly ? string.Empty : toolTip;
                if (tip == string.Empty && UserTools[2] != null) tip = UserTools[2].GetToolDisplayText();
                // With tooltipAsText, the resolved tip, not text, is shown on the button face.
                ctrl.Text = showText ? (tooltipAsText ? tip : text) : string.Empty;
                MyUserCheckButton btn = ctrl as MyUserCheckButton;
                if (btn != null)
                {
                    btn.ImageLocation = (DevExpress.XtraEditors.ImageLocation)ImageLocation;
                    // A disabled tooltip is blanked, but the face text above still uses the tip.
                    btn.ToolTip = toolTipEnabled ? tip : string.Empty;
                }
                // Builds a new scaled font on every call; a null family falls back to the control
                // default.
                ctrl.Font = new Font(toolGroup.fontFamilyName ?? Control.DefaultFont.FontFamily.Name, toolGroup.fontSize * ContentScale, toolGroup.fontStyle);
                // A null foreColor leaves the control's current colour.
                if (toolGroup.foreColor != null) ctrl.ForeColor = toolGroup.foreColor.color;
            }

            /// <summary>
            /// Shows the hover, checked or normal image for the current state and mirrors the check
            /// state onto the control (not while customizing unless that is allowed).
            /// </summary>
            public void SetCheckStatePresenting()
            {
                bool isChecked = Checked;
                MyUserCheckButton btn = ctrl as MyUserCheckButton;
                if (btn != null)
                {
                    Image img = image;
                    // Hover beats checked, and checked beats normal; a missing hover or checked
                    // image falls back to the next one.
                    if (isUnderCursor && imageHover != null) img = imageHover;
                    else if (isChecked && imageChecked != null) img = imageChecked;
                    btn.Image = showImage ? img : null;
                    // In edit mode the check is shown only when showCheckStateInEditMode allows
                    // it.
                    btn.Checked = isChecked && (!userToolWindowControl.InEditMode || showCheckStateInEditMode);
                }
                ctrl.Invalidate();
            }

            /// <summary>Disposes the loaded images; the Set flags stay so they can be loaded again.</summary>
            public void ClearImage()
            {
                // Detaches the image from the control before disposal, so the control does not
                // keep a disposed image.
                if (ctrl is MyUserCheckButton) ((MyUserCheckButton)ctrl).Image = null;
                if (image != null) image.Dispose();
                if (imageChecked != null) imageChecked.Dispose();
                if (imageHover != null) imageHover.Dispose();
                // Nulling the fields keeps a second ClearImage from disposing the images twice.
                image = imageChecked = imageHover = null;
            }

            /// <summary>Opens Url in the shell; false when there is none or it cannot be opened.</summary>
            public bool OpenURL()
            {
                // A whitespace-only Url counts as none.
                if (Url == null || Url.Trim() == string.Empty) return false;
                try
                {
                    System.Diagnostics.Process.Start(Url.Trim());
                    return true;
                }
                catch (Exception ex)
                {
                    // The exception is shown only when the static debug flag is set; otherwise the
                    // failure is silent and returns false.
                    if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
                    return false;
                }
            }

            /// <summary>The button visible statement: condition tools' check states, negated (IF NOT) and combined by AND/OR.</summary>
            private bool ConditionMet()
            {
                if (conditionOp1 == null && conditionOp2 == null) return true;
                // A missing tool or check control counts as unchecked before IF NOT: with no rmc
                // and ifNot1 set, c1 is true.
                bool c1 = (conditionOp1 != null && conditionOp1.rmc != null && conditionOp1.rmc.IsChecked()) != ifNot1;
                bool c2 = (conditionOp2 != null && conditionOp2.rmc != null && conditionOp2.rmc.IsChecked()) != ifNot2;
                // A single condition decides alone, and the and flag is ignored.
                if (conditionOp1 == null) return c2;
                if (conditionOp2 == null) return c1;
                return and ? (c1 && c2) : (c1 || c2);
            }

            /// <summary>The slot of a click of button while the other buttons in held are down.</summary>
            private static int SlotOf(MouseButtons button, MouseButtons held)
            {
                // X1 is tested before X2, and X2 before Middle.
                bool x1 = (held & MouseButtons.XButton1) != 0, x2 = (held & MouseButtons.XButton2) != 0, m = (held & MouseButtons.Middle) != 0;
                switch (button)
                {
                    // Example: Left with X1 held gives 7, and Left with only Middle held gives 13.
                    // Middle clicks cannot chord with Middle, and X clicks never chord.
                    case MouseButtons.Left: return x1 ? 7 : x2 ? 10 : m ? 13 : 2;
                    case MouseButtons.Middle: return x1 ? 8 : x2 ? 11 : 3;
                    case MouseButtons.Right: return x1 ? 9 : x2 ? 12 : m ? 14 : 4;
                    case MouseButtons.XButton1: return 5;
                    case MouseButtons.XButton2: return 6;
                }
                // Other buttons give -1, which ExecuteSlot rejects.
                return -1;
            }

            /// <summary>Runs the tool of slot through the graphic window; false when the slot is empty.</summary>
            private bool ExecuteSlot(int slot, MouseButtons button)
            {
                if (slot < 0 || slot >= UserTools.Length || UserTools[slot] == null) return false;
                if (userToolWindowControl.graphicWindow == null) return false;
                // The flag is reset in finally, even when a tool throws.
                ExecutingCommand = true;
                try
                {
                    // The slot 1 (on activated) tool runs first, unless it is the same object as
                    // the clicked tool, so that tool does not run twice.
                    if (UserTools[1] != null && UserTools[1] != UserTools[slot]) userToolWindowControl.graphicWindow.ExecuteTool(UserTools[1], false, button);
                    userToolWindowControl.graphicWindow.ExecuteTool(UserTools[slot], false, button);
                    autoChecked = !autoChecked;
                }
                finally
                {
                    ExecutingCommand = false;
                }
                // Redraws because the tool may have changed the check source's state.
                SetCheckStatePresenting();
                return true;
            }

            void ctrl_MouseDown(object sender, MouseEventArgs e)
            {
                mouseDownBtn = e.Button;
                SetCheckStatePresenting();
            }

            /// <summary>
            /// A release over the button runs the tool of the clicked slot; with Ctrl held a URL
            /// button opens its URL instead. In edit mode the button is only selected.
            /// </summary>
            void ctrl_MouseUp(object sender, MouseEventArgs e)
            {
                // Reset before acting, so a release with no matching press does nothing.
                MouseButtons down = mouseDownBtn;
                mouseDownBtn = MouseButtons.None;
                // The release must be of the pressed button and inside the control; dragging off
                // the button cancels the click.
                if (down == e.Button && new Rectangle(Point.Empty, ctrl.Size).Contains(e.Location))
                {
                    if (userToolWindowControl.InEditMode)
                    {
                        // In edit mode a click only selects the button for the window; no tool
                        // runs.
                        userToolWindowControl.tbSelected = this;
                    }
                    else if (Control.ModifierKeys == Keys.Control && (isUrlButton || isUrlButton2 || isUrlButton3))
                    {
                        // Keys.Control must be the only modifier, because == compares all modifier
                        // keys at once.
                        OpenURL();
                    }
                    else
                    {
                        // The held set is every button still down except the released one.
                        // Example: hold X1 and click Left, and slot 7 runs.
                        ExecuteSlot(SlotOf(e.Button, Control.MouseButtons & ~e.Button), e.Button);
                    }
                }
                // Always redraws, which clears the pressed look even for a cancelled click.
                SetCheckStatePresenting();
            }

            /// <summary>The wheel runs slot 15 (up) or 16 (down).</summary>
            void ctrl_MouseWheel(object sender, MouseEventArgs e)
            {
                // Wheel turns are ignored while customizing and when the delta is 0.
                if (userToolWindowControl.InEditMode || e.Delta == 0) return;
                ExecuteSlot(e.Delta > 0 ? 15 : 16, MouseButtons.None);
            }

            void ctrl_MouseEnter(object sender, EventArgs e)
            {
                // Records this button in the window-wide under-cursor trackers before raising the
                // hover redraw.
                UnderCursorButton = ctrl;
                UnderCursorToolButton = this;
                IsUnderCursor = true;
            }

            void ctrl_MouseLeave(object sender, EventArgs e)
            {
                // Clears the trackers only if they still point at this button, so another button's
                // earlier MouseEnter is not undone.
                if (UnderCursorToolButton == this)
                {
                    UnderCursorButton = null;
                    UnderCursorToolButton = null;
                }
                IsUnderCursor = false;
            }
        }
        #endregion
    }
}
