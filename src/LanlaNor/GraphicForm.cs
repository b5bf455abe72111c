/*
 * Supplies a WinForms base form plus static helpers that recolor, resize and restyle whole control
 * trees for a light or dark scheme chosen by the single static IsDarkScheme flag.
 * FormColorScheme.Apply walks a control and all its descendants. It derives shades from one
 * background color, assigns them by control type and by string Tag markers, then hooks or unhooks
 * owner-draw handlers for tab controls, group boxes and panels. Those static handlers read the
 * shared formColorScheme and the TabControlBackColor/TabControlForeColor pair that Apply last
 * wrote, so Apply has to run before they paint. Each GraphicForm scales itself from its
 * constructor and tints GroupBox and Panel children holding more than one control after Apply;
 * activation, caption and move or resize events become virtual hooks or calls on its
 * AbstractGraphicWindow.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;

namespace LanlaNor
{
    public partial class GraphicForm : Form
    {
        /// <summary>
        /// Signature of onFormLoaded, which CloseLoadingForm raises with no arguments.
        /// </summary>
        public delegate void FormLoadedCallBack();

        /// <summary>
        /// Single scheme instance created by the static constructor; panel_Paint and gbx_Paint read
        /// its controlBackColor for their border pens, so replacing it changes what later paints
        /// use.
        /// </summary>
        public static FormColorScheme formColorScheme;
        /// <summary>
        /// Holds the base background and text colors and turns them into a family of shades that
        /// Apply spreads over a control tree. The instance colors only take effect when Apply runs,
        /// while the static colors are shared by every instance.
        /// </summary>
        public class FormColorScheme
        {

            /// <summary>
            /// Default light background; its brightness is (170 + 159) / 2 / 255 ≈ 0.645, the
            /// starting point of the worked examples in Apply.
            /// </summary>
            public Color controlBackColorInternal = Color.FromArgb(159, 164, 170);
            public Color controlForeColor = Color.FromArgb(27, 27, 27);

            public ReferenceColor refControlBackColor;

            /// <summary>
            /// Static, so SetAsDarkScheme on any instance changes it for all of them, and nothing
            /// in this class sets it back to DarkGreen.
            /// </summary>
            public static Color TreeNodeCheckColor = Color.DarkGreen;


            public static Color TreeNodeCheckColor_Dark = Color.FromArgb(87, 128, 189);
            public static Color controlBackColor_Dark = Color.FromArgb(91, 91, 91);
            public static Color controlForeColor_Dark = Color.FromArgb(230, 230, 230);

            /// <summary>
            /// Picked on each read from the global scheme flag, so it follows IsDarkScheme without
            /// needing Apply.
            /// </summary>
            public static Color CheckBoxHighlightColor
            {
                get
                {

                    if (IsDarkSchemeScheme)
                        return Color.SeaGreen;
                    return Color.MediumSeaGreen;
                }
            }

            /// <summary>
            /// Routes to GraphicForm.IsDarkScheme, the one flag all scheme checks in this class
            /// read.
            /// </summary>
            static bool IsDarkSchemeScheme
            {
                get { return GraphicForm.IsDarkScheme_FormColorScheme; }
            }

            /// <summary>
            /// Only swaps in the dark colors. It does not set GraphicForm.IsDarkScheme, which Apply
            /// and the paint handlers consult to pick shades and hook owner drawing, so a caller
            /// wanting the dark branches also sets that flag and then calls Apply.
            /// </summary>
            public void SetAsDarkScheme()
            {
                controlBackColor = controlBackColor_Dark;
                controlForeColor = controlForeColor_Dark;
                TreeNodeCheckColor = TreeNodeCheckColor_Dark;
            }
            /// <summary>
            /// This does not immediately alter the effective
            /// schema. For schema color be effective, use Apply method.
            /// </summary>
            public Color controlBackColor
            {
                get { return controlBackColorInternal; }
                set { controlBackColorInternal = value; }
            }
            /// <summary>
            /// Applies the given pair to a control tree and then restores the instance's own
            /// colors, so later Apply calls use the old pair again. Only the two instance colors
            /// are restored: the static TabControlBackColor and TabControlForeColor keep the values
            /// this trial derived, and the controls keep the trial colors until Apply runs on them
            /// again.
            /// </summary>
            public void TrialApply(Control control, Color controlBackColorIn, Color controlForeColorIn)
            {

                var oldControlBackColor = this.controlBackColor;
                var oldControlForeColor = this.controlForeColor;

                this.controlBackColor = controlBackColorIn;
                this.controlForeColor = controlForeColorIn;

                this.Apply(control);

                this.controlBackColor = oldControlBackColor;
                this.controlForeColor = oldControlForeColor;
            }

            /// <summary>
            /// Derives shades from controlBackColor's HSL brightness by stepping it up or down and
            /// asking My3DUtil.GetLinearColorByBrightness for a color at that target; a step that
            /// would leave 0..1 is taken the other way instead. The control is colored by its type
            /// and Tag, owner-draw handlers are attached or detached, then every child is processed
            /// recursively, and a GraphicForm finally tints its own containers through
            /// AlterBackColor.
            /// </summary>
            public void Apply(Control control)
            {

                float brightness = controlBackColor.GetBrightness();
                // dv is the small step and dv2 the large one; for the default 0.645 the dv targets
                // are 0.605 and 0.685, the dv2 targets 0.545 and 0.745.
                float dv = 0.04f;
                float dv2 = 0.1f;

                float Brightness = brightness - dv;
                if (Brightness < 0)
                    Brightness = brightness + dv;
                Color brighterColor0 = ColorOperator.Lerp(Color.Black, Color.White, Brightness);

                // brighterColor targets brightness minus 0.1, flipping to plus 0.1 below 0: the
                // light default 0.645 gives 0.545, and the dark default (91,91,91) at 91/255 ≈
                // 0.357 gives 0.257.
                Brightness = brightness - dv2;
                if (Brightness < 0)
                    Brightness = brightness + dv2;
                var brighterColor = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);


                // brighterColor2 targets plus 0.1, flipping to minus 0.1 above 1: 0.645 gives
                // 0.745, while a near-white 0.95 gives 0.85.
                Brightness = brightness + dv2;
                if (Brightness > 1)
                    Brightness = brightness - dv2;
                var brighterColor2 = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);

                // darkerColor sits 0.04 below the background and darkerColor2 0.04 above; near 0
                // the first flips upward, so 0.02 gives 0.06 instead of −0.02.
                Brightness = brightness - dv;
                if (Brightness < 0)
                    Brightness = brightness + dv;
                var darkerColor = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);

                Brightness = brightness + dv;
                if (Brightness > 1)
                    Brightness = brightness - dv;
                var darkerColor2 = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);

                // Stored in statics read by tabControl1_DrawItem, so the most recent Apply decides
                // the colors of every owner-drawn tab strip, whichever scheme instance ran it.
                GraphicForm.TabControlBackColor = darkerColor;
                GraphicForm.TabControlForeColor = controlForeColor;

                Color tbColor;

                // Input boxes use the shade 0.04 below the background in the dark scheme and 0.04
                // above it in the light one: 0.357 targets 0.317, 0.645 targets 0.685.
                if (IsDarkSchemeScheme)
                {
                    tbColor = darkerColor;
                }
                else
                {
                    tbColor = darkerColor2;
                }
                 
                // highlight color of text box whose own brightness is close to 0.5
                var brightness2 = tbColor.GetBrightness();
                // The box color's actual brightness is measured again; within 0.1 of 0.5 it is
                // pushed out to 0.45 or 0.55 on its own side, so 0.47 becomes 0.45 and 0.52
                // becomes 0.55.
                if (Math.Abs(brightness2 - 0.5f) < 0.1f)
                {
                    if (brightness2 < 0.5f)
                        tbColor = My3DUtil.GetLinearColorByBrightness(controlBackColor, 0.45f);
                    else
                        tbColor = My3DUtil.GetLinearColorByBrightness(controlBackColor, 0.55f);
                }



                Brightness = brightness -dv;
                if (Brightness < 0)
                    Brightness = brightness + 0.25f;
                var darkerColor3 = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);
                Brightness = brightness + dv;
                if (Brightness > 1)
                    Brightness = brightness - 0.25f;
                var darkerColor4 = My3DUtil.GetLinearColorByBrightness(controlBackColor, Brightness);

                // Only the first matching branch runs, so a control is colored as the earliest
                // listed type it is an instance of. Boxes, lists and trees get tbColor; forms, tab
                // pages and group boxes get the plain background.
                if (control is TextBox)
                {
                    control.BackColor = tbColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is NumericUpDown)
                {
                    {
                        // Border forced to FixedSingle along with the box colors.
                        control.BackColor = tbColor;
                        control.ForeColor = controlForeColor;
                        (control as System.Windows.Forms.NumericUpDown).BorderStyle = BorderStyle.FixedSingle;
                    }
                }
                else if (control is MyNumericUpDown)
                {
                    // Only the background is set here; the text color is left as it was.
                    control.BackColor = tbColor;
                }
                else if (control is ComboBox)
                {
                    // Switched to FlatStyle.Flat alongside the box colors.
                    control.BackColor = tbColor;
                    control.ForeColor = controlForeColor;
                    (control as System.Windows.Forms.ComboBox).FlatStyle = FlatStyle.Flat;
                }
                else if (control is GroupBox)
                {
                    control.BackColor = controlBackColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is ListView)
                {
                    control.BackColor = tbColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is TreeView)
                {
                    control.BackColor =
                    tbColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is Form || control is TabPage)
                {
                    control.BackColor = controlBackColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is RichTextBox)
                {
                    control.BackColor =
                        tbColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is ListBox)
                {
                    control.BackColor =
                        tbColor;
                    control.ForeColor = controlForeColor;
                }
                else if (control is Label)
                {
                    // Labels change only when tagged: "BlkRect" takes darkerColor, while
                    // lblKeyNameTag and lblToolNameTag labels take the two 0.04 shades in opposite
                    // orders per scheme; other labels keep their colors.
                    if (control.Tag != null && control.Tag is string)
                    {
                        if ((string)control.Tag == "BlkRect")
                            control.BackColor = darkerColor;
                        else if ((string)control.Tag == GraphicForm.lblKeyNameTag)
                        {
                            control.ForeColor = controlForeColor;
                            if (IsDarkSchemeScheme)
                                control.BackColor = darkerColor;
                            else
                                control.BackColor = darkerColor2;
                        }
                        else if ((string)control.Tag == GraphicForm.lblToolNameTag)
                        {
                            control.ForeColor = controlForeColor;
                            if (IsDarkSchemeScheme)
                                control.BackColor = darkerColor2;
                            else
                                control.BackColor = darkerColor;

                            // The tool-name label's parent gets the same color, so such a label
                            // needs a parent when Apply reaches it.
                            control.Parent.BackColor = control.BackColor;
                        }
                    }
                }
                else if (control is UserControl)
                {
                    // Only user controls tagged ToolWindowControlTag change: the 0.1-darker shade
                    // in the dark scheme, the 0.1-brighter one in the light scheme.
                    if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ToolWindowControlTag)
                    {
                        if (IsDarkSchemeScheme)
                            control.BackColor = brighterColor;
                        else
                            control.BackColor = brighterColor2;
                    }

                }
                else if (control is Panel)
                {
                    // Panels are matched in this order: tool-window tag, the three value-bar tags
                    // (the top one left unchanged), a parent tagged as a tool window, no children,
                    // then everything else, which falls back to the plain background.
                    if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ToolWindowControlTag)
                    {
                        if (IsDarkSchemeScheme)
                            control.BackColor = brighterColor;
                        else
                            control.BackColor = brighterColor2;
                    }
                    else if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ValueBarTagTop)
                    {
                    }
                    else if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ValueBarTagBottom)
                    {
                        control.BackColor = darkerColor;
                    }
                    else if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ValueBarTagMiddle)
                    {
                        if (IsDarkSchemeScheme)
                            control.BackColor = darkerColor;
                        else
                            control.BackColor = darkerColor2;
                    }
                    else if (control.Parent != null && control.Parent.Tag != null && control.Parent.Tag is string && (string)control.Parent.Tag == GraphicForm.ToolWindowControlTag)
                    {
                        // A panel directly inside a tool window gets darkerColor whatever the
                        // scheme.
                        control.BackColor = darkerColor;

                    }
                    else if (control.Controls.Count == 0)
                    {
                        // A childless untagged panel gets the shade 0.04 above the background.
                        control.BackColor = darkerColor2;

                    }
                    else if (control is Panel)
                    {

                        control.BackColor = controlBackColor;

                    }
                }
                else if (control is Button)
                {
                    // Only buttons tagged "Key" are recolored here; other buttons keep their
                    // colors in this method.
                    if (control.Tag != null && control.Tag is string && (string)control.Tag == "Key")
                    {
                        if (IsDarkSchemeScheme)
                        {

                            control.BackColor = darkerColor2;
                        }
                        else
                        {
                            control.BackColor = darkerColor;
                        }
                        control.ForeColor = controlForeColor;
                    }
                }
                // Handlers are removed before being added, so repeated Apply calls on the same
                // control leave exactly one subscription, and removal does nothing when none is
                // attached. In the light scheme the else branch detaches them and returns tab
                // controls to normal drawing.
                if (GraphicForm.IsDarkScheme_TabControl)
                {
                    if (control is TabControl)
                    {
                        TabControl tbc = (TabControl)control;
                        // OwnerDrawFixed makes the control raise DrawItem for each tab, which lets
                        // tabControl1_DrawItem paint headers in TabControlBackColor.
                        tbc.DrawMode = TabDrawMode.OwnerDrawFixed;

                        tbc.DrawItem -= new DrawItemEventHandler(GraphicForm.tabControl1_DrawItem);
                        tbc.DrawItem += new DrawItemEventHandler(GraphicForm.tabControl1_DrawItem);
                        // tbc_MouseEnter is an instance method, so this pair only matches a
                        // subscription made by the same FormColorScheme instance.
                        tbc.MouseEnter -= new EventHandler(tbc_MouseEnter);
                        tbc.MouseEnter += new EventHandler(tbc_MouseEnter);
                    }
                    else if (control is GroupBox)
                    {
                        GroupBox gbx = control as GroupBox;
                        gbx.Paint -= new PaintEventHandler(GraphicForm.gbx_Paint);
                        gbx.Paint += new PaintEventHandler(GraphicForm.gbx_Paint);
                    }
                    else if (control is Panel)
                    {
                        Panel pnl = control as Panel;
                        pnl.Paint -= new PaintEventHandler(GraphicForm.panel_Paint);
                        pnl.Paint += new PaintEventHandler(GraphicForm.panel_Paint);
                    }
                }
                else
                {
                    if (control is TabControl)
                    {
                        TabControl tbc = (TabControl)control;
                        tbc.DrawItem -= new DrawItemEventHandler(GraphicForm.tabControl1_DrawItem);
                        tbc.MouseEnter -= new EventHandler(tbc_MouseEnter);
                        tbc.DrawMode = TabDrawMode.Normal;
                    }
                    else if (control is GroupBox)
                    {
                        (control as GroupBox).Paint -= new PaintEventHandler(GraphicForm.gbx_Paint);
                    }
                    else if (control is Panel)
                    {
                        (control as Panel).Paint -= new PaintEventHandler(GraphicForm.panel_Paint);
                    }
                }
                // Recursion reaches every descendant, so one call on a form recolors the whole
                // window.
                foreach (Control ctrl in control.Controls)
                {
                    Apply(ctrl);
                }
                // Runs after the children, so the tint AlterBackColor gives to GroupBox and Panel
                // children with more than one control overrides the colors the recursive calls
                // just assigned them.
                if (control is GraphicForm)
                {
                    ((GraphicForm)control).AlterBackColor();
                }

            }

            /// <summary>
            /// Repaints the whole tab control when the mouse enters it so the owner-drawn headers
            /// are redrawn. A control whose Tag equals tbcNoEnterPaint is skipped; object.Equals
            /// compares strings by content, so any equal string in the Tag counts.
            /// </summary>
            private void tbc_MouseEnter(object sender, EventArgs e)
            {
                if (sender is TabControl)
                {
                    var tbc = (sender as TabControl);
                    if (!object.Equals(tbc.Tag, GraphicForm.tbcNoEnterPaint))
                        tbc.Invalidate();
                }
                else if (sender is TabPage)
                {
                    var tbc = (TabControl)((sender as TabPage).Parent);
                    if (!object.Equals(tbc.Tag, GraphicForm.tbcNoEnterPaint))
                        tbc.Invalidate();
                }
            }

        }

        /// <summary>
        /// Cached header rectangle and caption of one unselected tab, recorded by
        /// tabControl1_DrawItem so the selected-tab pass can redraw it.
        /// </summary>
        private class TitleDrawInfo
        {
            public int index;
            public Rectangle Bounds;
            public string Text;
        }

        /// <summary>
        /// Control that CmbxTwin puts behind a ComboBox; after normal painting it outlines the
        /// combo's bounds in red, so cmbt has to be set before the first paint.
        /// </summary>
        public class MyUserControl : UserControl
        {
            public CmbxTwin cmbt;

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                using (SolidBrush brush = new SolidBrush(Color.Red))
                using (Pen pen = new Pen(brush, 1.0f))
                {
                    e.Graphics.DrawRectangle(pen, cmbt.cmbx.Bounds);
                }
            }
        }

        /// <summary>
        /// Moves a ComboBox into a new MyUserControl that takes over the combo's place in its
        /// parent. It then keeps the combo pinned at (0,0) inside it while mirroring size and
        /// location changes onto the wrapper. The combo needs a parent when this is constructed.
        /// </summary>
        public class CmbxTwin
        {
            public ComboBox cmbx;
            public MyUserControl backCtrl;

            public CmbxTwin(ComboBox cmbx)
            {
                this.cmbx = cmbx;
                backCtrl = new MyUserControl();
                backCtrl.cmbt = this;
                backCtrl.BorderStyle = BorderStyle.None;
                backCtrl.Location = cmbx.Location;
                SetBackSzie();
                backCtrl.Anchor = cmbx.Anchor;
                cmbx.Parent.Controls.Add(backCtrl);
                cmbx.Parent.Controls.Remove(cmbx);
                backCtrl.Controls.Add(cmbx);
                // The subscriptions come after this reset, so moving the combo to (0,0) here does
                // not reach cmbx_LocationChanged and drag the wrapper to the origin.
                SetCmbxLocation();
                cmbx.SizeChanged += cmbx_SizeChanged;
                cmbx.LocationChanged += cmbx_LocationChanged;
            }

            /// <summary>
            /// Wrapper size equals combo size, so the combo fills it exactly.
            /// </summary>
            private void SetBackSzie()
            {
                backCtrl.Size = new Size(cmbx.Size.Width, cmbx.Size.Height);
            }

            private void cmbx_SizeChanged(object sender, EventArgs e)
            {
                SetBackSzie();
            }

            private void SetCmbxLocation()
            {
                cmbx.Location = new Point(0, 0);
            }

            /// <summary>
            /// The new location is read before the reset. Setting (0,0) raises LocationChanged
            /// again, and that nested run moves the wrapper to (0,0); the outer assignment
            /// afterwards places it at the requested spot. Example: layout moves the combo to (40,
            /// 8), the combo returns to (0,0) and the wrapper ends at (40, 8).
            /// </summary>
            private void cmbx_LocationChanged(object sender, EventArgs e)
            {
                Point location = cmbx.Location;
                SetCmbxLocation();
                backCtrl.Location = location;
            }

            private void cmbx_VisibleChanged(object sender, EventArgs e)
            {
            }
        }

        /// <summary>
        /// Both flags together gate SetButtonToUseVisualStyleBackColor: push-style buttons use the
        /// visual-style background only when both are true.
        /// </summary>
        public static bool UseVisualStyle = true;
        public static bool UseVisualStyleBackColor = true;

        public static System.Drawing.Color MenuItemTextForeColor_Light = Color.FromArgb(10, 10, 10);
        public static System.Drawing.Color MenuItemCheckableBackColor_Light = Color.FromArgb(220, 220, 220);
        public static System.Drawing.Color MenuItemNormalBackColor_Light = Color.FromArgb(240, 240, 240);
        public static System.Drawing.Color MnuStripBackColor_Light = Color.FromArgb(240, 240, 240);

        public static System.Drawing.Color MenuItemTextForeColor_Dark = Color.FromArgb(240, 240, 240);
        public static System.Drawing.Color MenuItemCheckableBackColor_Dark = Color.FromArgb(100, 100, 100);
        public static System.Drawing.Color MenuItemNormalBackColor_Dark = Color.FromArgb(80, 80, 80);
        public static System.Drawing.Color MnuStripBackColor_Dark = Color.FromArgb(80, 80, 80);

        /// <summary>
        /// The single scheme switch; every IsDarkScheme_* property below only returns it. Changing
        /// it flips menus, tabs and FormColorScheme at once, though controls already colored keep
        /// their look until Apply runs again, and the caption is set only when a handle is created.
        /// </summary>
        public static bool IsDarkScheme = false;

        public static bool IsDarkSchemeFormCaption { get { return IsDarkScheme; } }
        public static bool IsDarkScheme_MyNumericUpDown_Paint { get { return IsDarkScheme; } }
        public static bool IsDarkScheme_FormColorScheme { get { return IsDarkScheme; } }
        public static bool IsDarkScheme_Menu { get { return IsDarkScheme; } }
        public static bool IsDarkScheme_Message { get { return IsDarkScheme; } }
        public static bool IsDarkScheme_MenuArrow { get { return IsDarkScheme; } }


        /// <summary>
        /// Each menu color property picks its dark or light static on every read, so assigning the
        /// _Dark or _Light fields changes what later reads return.
        /// </summary>
        public static System.Drawing.Color MenuItemTextForeColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return MenuItemTextForeColor_Dark;
                return MenuItemTextForeColor_Light;
            }
        }
        public static System.Drawing.Color MenuItemCheckableBackColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return MenuItemCheckableBackColor_Dark;
                return MenuItemCheckableBackColor_Light;
            }
        }
        public static System.Drawing.Color MenuItemNormalBackColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return MenuItemNormalBackColor_Dark;
                return MenuItemNormalBackColor_Light;
            }
        }

        public static System.Drawing.Color MnuStripBackColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return MnuStripBackColor_Dark;
                return MnuStripBackColor_Light;
            }
        }

        public static System.Drawing.Color MnuStripItemHighlightColor_Light = Color.LightSkyBlue;
        public static System.Drawing.Color MnuStripMainItemHighlightColor_Light = Color.Cyan;

        /// <summary>
        /// In the dark scheme the highlight is the light color blended halfway toward black by
        /// ColorOperator.Lerp rather than a separate static.
        /// </summary>
        public static System.Drawing.Color MnuStripItemHighlightColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return ColorOperator.Lerp(MnuStripItemHighlightColor_Light, Color.Black, 0.5f);
                return MnuStripItemHighlightColor_Light;
            }
        }
        public static System.Drawing.Color MnuStripMainItemHighlightColor
        {
            get
            {
                if (IsDarkScheme_Menu)
                    return ColorOperator.Lerp(MnuStripMainItemHighlightColor_Light, Color.Black, 0.5f);
                return MnuStripMainItemHighlightColor_Light;
            }
        }

        public static bool ReplaceMainMenuWithMenuStrip = true;

        public static System.Drawing.Color ProgressColor = Color.Cyan;

        /// <summary>
        /// Read by OnSideProcessStage for the back control.
        /// </summary>
        public static System.Drawing.Color ProgressBackColor
        {
            get
            {
                if (IsDarkScheme)
                    return Color.Gray;
                return Color.DimGray;
            }
        }

        /// <summary>
        /// Colors a front and back control pair: ctrlFront with ProgressColor and ctrlBack with the
        /// scheme-dependent ProgressBackColor.
        /// </summary>
        public static void OnSideProcessStage(Control ctrlFront, Control ctrlBack)
        {
            ctrlFront.BackColor = ProgressColor;
            ctrlBack.BackColor = ProgressBackColor;
        }
        



        public static System.Drawing.Point MiscFormStartLocation = new System.Drawing.Point(20, 120);

        /// <summary>
        /// Tag markers compared as strings by Apply, ApplyAutoSize and tbc_MouseEnter; a control
        /// opts into a rule by having its Tag set to exactly one of these values.
        /// </summary>
        public static string FixedLableLengthTag = "NAS";
        public static string ExcFixedLableLengthTag = "ExNAS";
        public static string ToolWindowControlTag = "ToolWin";
        public static string ValueBarTagTop = "ValBrT";
        public static string ValueBarTagBottom = "ValBrB";
        public static string ValueBarTagMiddle = "ValBrM";
        public static string lblToolNameTag = "lblt";
        public static string lblKeyNameTag = "lblk";
        public static string tbcNoEnterPaint = "NoEnterPaint";

        /// <summary>
        /// Written by every FormColorScheme.Apply and read by tabControl1_DrawItem; these defaults
        /// hold until Apply first runs.
        /// </summary>
        private static System.Drawing.Color TabControlBackColor = Color.Black;
        private static System.Drawing.Color TabControlForeColor = Color.White;

        /// <summary>
        /// Filled by InitializeComponent from resources and exposed to derived forms as
        /// imageListCharacterList.
        /// </summary>
        private ImageList characterTreeViewImgList;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Maps each owner-drawn TabControl to a Hashtable from tab index to TitleDrawInfo; entries
        /// are added on first draw, and the outer entry is removed when the control is disposed.
        /// </summary>
        static Hashtable tb_tbc_TitleDrawInfoTabl = new Hashtable();
        /// <summary>
        /// Unselected tabs are not painted here, only cached. When the selected tab is drawn, the
        /// whole client area is filled with TabControlBackColor, which covers the other headers
        /// too, so its caption and every cached caption are drawn again on top. A tab's caption
        /// appears only after an earlier unselected draw cached it, and a tab counts as selected
        /// only when State equals exactly Selected.
        /// </summary>
        public static void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage page = (sender as TabControl).TabPages[e.Index];
            Rectangle bounds;
            if (e.State != DrawItemState.Selected)
            {
                // First sight of a tab control registers cleanup: the inner table is dropped on
                // dispose and emptied when a page is removed, since tab indices then shift.
                if (tb_tbc_TitleDrawInfoTabl[sender] == null)
                {
                    tb_tbc_TitleDrawInfoTabl[sender] = new Hashtable();
                    TabControl owner = (TabControl)sender;
                    owner.Disposed += tabControl_Disposed;
                    owner.ControlRemoved += tabControl_ControlRemoved;
                }
                Hashtable infoTable = (Hashtable)tb_tbc_TitleDrawInfoTabl[sender];
                if (infoTable[e.Index] == null)
                    infoTable[e.Index] = new TitleDrawInfo();
                TitleDrawInfo info = (TitleDrawInfo)infoTable[e.Index];
                info.index = e.Index;
                info.Bounds = e.Bounds;
                info.Text = page.Text;

                return;
            }
            bounds = e.Bounds;

            Rectangle betterBounds = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y - e.Bounds.Height / 2, e.Bounds.Width, 2 * e.Bounds.Height);
            TabControl tabControl = (TabControl)sender;
            TabPage page0 = tabControl.TabPages[0];
            var clientRect = tabControl.ClientRectangle;

            using (SolidBrush brush = new SolidBrush(TabControlBackColor))
            {
                e.Graphics.FillRectangle(brush, clientRect);
            }
            using (SolidBrush brush = new SolidBrush(TabControlForeColor))
            {
                var textSize = e.Graphics.MeasureString(page.Text, e.Font);


                // Captions are centered in their bounds: for an 80-pixel-wide tab and a
                // 50-pixel-wide caption, X is bounds.X + 15, and the same rule holds vertically.
                e.Graphics.DrawString(page.Text,
                    e.Font, brush, new PointF((float)(bounds.X + 0.5f * (bounds.Width - textSize.Width)),
                        (float)(bounds.Y + 0.5f * (bounds.Height - textSize.Height))));

                Hashtable infoTable = tb_tbc_TitleDrawInfoTabl[sender] as Hashtable;
                if (infoTable != null)
                {
                    // Skips the selected index so its caption is drawn once; an entry cached while
                    // this tab was unselected would otherwise repaint its old text at its old
                    // spot.
                    foreach (int key in infoTable.Keys)
                    {
                        if (key != e.Index)
                        {
                            TitleDrawInfo info = (TitleDrawInfo)infoTable[key];
                            textSize = e.Graphics.MeasureString(info.Text, e.Font);
                            bounds = info.Bounds;
                            e.Graphics.DrawString(info.Text,
                              e.Font, brush, new PointF((float)(bounds.X + 0.5f * (bounds.Width - textSize.Width)),
                                  (float)(bounds.Y + 0.5f * (bounds.Height - textSize.Height))));
                        }
                    }
                }
            }

        }

        private static void tabControl_Disposed(object sender, EventArgs e)
        {
            tb_tbc_TitleDrawInfoTabl.Remove(sender);
        }

        /// <summary>
        /// Clearing keeps the outer entry, so the next unselected draws refill it without
        /// subscribing the Disposed and ControlRemoved handlers a second time.
        /// </summary>
        private static void tabControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            Hashtable infoTable = tb_tbc_TitleDrawInfoTabl[sender] as Hashtable;
            if (infoTable != null)
                infoTable.Clear();
        }

        /// <summary>
        /// Only panels with a FixedSingle border are outlined, with a 1-pixel rectangle from the
        /// origin sized Width−3 by Height−3. The pen targets the shared scheme background's
        /// brightness plus 0.1, or the background's own brightness when that sum exceeds 1: 0.645
        /// gives 0.745.
        /// </summary>
        private static void panel_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = (Panel)sender;
            if (panel.BorderStyle == BorderStyle.FixedSingle)
            {
                var fsize = panel.Font.Size;

                int tw = 0;
                SizeF textSize;
                if (!string.IsNullOrWhiteSpace(panel.Text))
                {
                    textSize = e.Graphics.MeasureString(panel.Text, panel.Font);
                    tw = (int)(panel.Font.Size / 8.0f + textSize.Width + 0.5f);
                    tw = Math.Min(panel.Width, tw);
                }
                else
                    textSize = e.Graphics.MeasureString("A", panel.Font);
                float midH = textSize.Height / 2.0f;
                var backC = formColorScheme.controlBackColor;
                float v = backC.GetBrightness();
                v += 0.1f;
                if (v > 1)
                    v -= 0.1f;
                using (Pen tp = new Pen(My3DUtil.GetLinearColorByBrightness(backC, v), 1.0f))
                {

                    Rectangle r = new Rectangle(0, 0, panel.Width - 3, panel.Height - 3); //type is rectangle made of ints.

                    e.Graphics.DrawRectangle(tp, r);
                }

            }

        }
        /// <summary>
        /// Draws a three-sided outline, left edge down, bottom, right edge up, with the sides
        /// starting at midH, about half the caption height, so the top edge where the caption sits
        /// stays open. The pen follows the same brightness rule as panel_Paint.
        /// </summary>
        private static void gbx_Paint(object sender, PaintEventArgs e)
        {
            GroupBox groupBox = (GroupBox)sender;
            var fsize = groupBox.Font.Size;

            int tw = 0;
            SizeF textSize;
            if (!string.IsNullOrWhiteSpace(groupBox.Text))
            {
                textSize = e.Graphics.MeasureString(groupBox.Text, groupBox.Font);
                tw = (int)(groupBox.Font.Size / 8.0f + textSize.Width + 0.5f);
                tw = Math.Min(groupBox.Width, tw);
            }
            else
                textSize = e.Graphics.MeasureString("A", groupBox.Font);
            // Half the caption height rounded, minus one: a 15-pixel-tall caption gives (int)(7.5
            // + 0.5) − 1 = 7. A blank caption still measures "A", so the sides start at the same
            // height.
            int midH = (int)(textSize.Height / 2.0f + 0.5f) - 1;
            var backC = formColorScheme.controlBackColor;
            float v = backC.GetBrightness();
            v += 0.1f;
            if (v > 1)
                v -= 0.1f;
            using (Pen tp = new Pen(My3DUtil.GetLinearColorByBrightness(backC, v), 1.0f))
            {


                Rectangle r = new Rectangle(0, 0, groupBox.Width - 1, groupBox.Height - 2); //type is rectangle made of ints.

                Point[] ps = new Point[4];
                ps[0] = new Point(0, midH);
                ps[1] = new Point(0, groupBox.Height - 2);
                ps[2] = new Point(groupBox.Width - 1, groupBox.Height - 2);
                ps[3] = new Point(groupBox.Width - 1, midH);
                e.Graphics.DrawLines(tp, ps);
            }
        }


        /// <summary>
        /// Turns AutoSize on for labels with text and for non-button check and radio boxes, and off
        /// for blank labels, button-style boxes and controls tagged FixedLableLengthTag, then
        /// recurses. A control tagged ExcFixedLableLengthTag returns early, so its whole subtree is
        /// left as is.
        /// </summary>
        public static void ApplyAutoSize(Control control)
        {
            if (control.Tag != null && control.Tag is string && (string)control.Tag == GraphicForm.ExcFixedLableLengthTag)
            {
                return;
            }
            if (control is Label)
            {
                if (!string.IsNullOrWhiteSpace(control.Text) && (control.Tag == null || !(control.Tag is string) || (string)control.Tag != FixedLableLengthTag))

                    (control as Label).AutoSize = true;
                else
                    (control as Label).AutoSize = false;
            }
            else if (control is CheckBox)
            {
                if ((control as CheckBox).Appearance != Appearance.Button && (control.Tag == null || !(control.Tag is string) || (string)control.Tag != FixedLableLengthTag))
                    (control as CheckBox).AutoSize = true;
                else
                    (control as CheckBox).AutoSize = false;
            }
            else if (control is RadioButton)
            {
                if ((control as RadioButton).Appearance != Appearance.Button && (control.Tag == null || !(control.Tag is string) || (string)control.Tag != FixedLableLengthTag))
                    (control as RadioButton).AutoSize = true;
                else
                    (control as RadioButton).AutoSize = false;
            }
            foreach (Control ctrl in control.Controls)
            {
                ApplyAutoSize(ctrl);
            }
        }

        /// <summary>
        /// Push-style buttons and button-appearance check and radio boxes use the visual-style
        /// background only when both flags are on and FlatStyle is neither Flat nor Popup; their
        /// text is then forced black, and otherwise the background is turned off. Ordinary check
        /// and radio boxes get FlatStyle Standard or Flat from UseVisualStyle alone, and all
        /// children are processed recursively.
        /// </summary>
        public static void SetButtonToUseVisualStyleBackColor(Control control)
        {
            if (control is Button)
            {
                if (UseVisualStyle && UseVisualStyleBackColor &&
                  (control as Button).FlatStyle != FlatStyle.Flat && (control as Button).FlatStyle != FlatStyle.Popup)
                {
                    (control as Button).UseVisualStyleBackColor = true;
                    control.ForeColor = System.Drawing.Color.Black;
                }
                else
                    (control as Button).UseVisualStyleBackColor = false;
            }
            else if (control is CheckBox)
            {
                if ((control as CheckBox).Appearance == Appearance.Button)
                {
                    if (UseVisualStyle && UseVisualStyleBackColor &&
                        (control as CheckBox).FlatStyle != FlatStyle.Flat && (control as CheckBox).FlatStyle != FlatStyle.Popup)
                    {
                        (control as CheckBox).UseVisualStyleBackColor = true;
                        control.ForeColor = System.Drawing.Color.Black;
                    }
                    else
                        (control as CheckBox).UseVisualStyleBackColor = false;
                }
                else
                {
                    if (UseVisualStyle)
                        (control as CheckBox).FlatStyle = FlatStyle.Standard;
                    else
                        (control as CheckBox).FlatStyle = FlatStyle.Flat;
                }
            }
            else if (control is RadioButton)
            {
                if ((control as RadioButton).Appearance == Appearance.Button)
                {
                    if (UseVisualStyle && UseVisualStyleBackColor &&
                      (control as RadioButton).FlatStyle != FlatStyle.Flat && (control as RadioButton).FlatStyle != FlatStyle.Popup)
                    {
                        (control as RadioButton).UseVisualStyleBackColor = true;
                        control.ForeColor = System.Drawing.Color.Black;
                    }
                    else
                        (control as RadioButton).UseVisualStyleBackColor = false;
                }
                else
                {
                    if (UseVisualStyle)
                        (control as RadioButton).FlatStyle = FlatStyle.Standard;
                    else
                        (control as RadioButton).FlatStyle = FlatStyle.Flat;
                }
            }
            foreach (Control ctrl in control.Controls)
            {
                SetButtonToUseVisualStyleBackColor(ctrl);
            }
        }

        /// <summary>
        /// Has an event-handler signature so it can be hooked directly; brings buttons and check
        /// boxes with a nonzero flat border to the front of their parent's z-order. It recurses
        /// into every child except check boxes, buttons included.
        /// </summary>
        public static void RefereshControls(object sender, EventArgs e)
        {
            foreach (Control ctrl in ((Control)sender).Controls)
            {
                if (ctrl is Button && (ctrl as Button).FlatAppearance.BorderSize != 0)
                    ctrl.BringToFront();
                if (ctrl is CheckBox)
                {
                    if ((ctrl as CheckBox).FlatAppearance.BorderSize != 0)
                        ctrl.BringToFront();
                }
                else
                    RefereshControls(ctrl, e);
            }
        }

        /// <summary>
        /// Makes buttons and check boxes flat with no border, except that a "MenuButton" tag keeps
        /// a 1-pixel border; recursion skips check boxes but enters everything else.
        /// RefereshControls uses these border sizes to decide what to bring forward.
        /// </summary>
        public static void SmoothControls(Control ctrlIn)
        {
            foreach (Control ctrl in ctrlIn.Controls)
            {
                if (ctrl is Button)
                {
                    Button btn = (Button)ctrl;
                    btn.FlatAppearance.BorderSize = 0;
                    btn.FlatStyle = FlatStyle.Flat;
                    if (btn.Tag != null && btn.Tag is string && (string)btn.Tag == "MenuButton")
                        btn.FlatAppearance.BorderSize = 1;
                }
                if (ctrl is CheckBox)
                {
                    CheckBox cbx = (CheckBox)ctrl;
                    cbx.FlatAppearance.BorderSize = 0;
                    cbx.FlatStyle = FlatStyle.Flat;
                    if (cbx.Tag != null && cbx.Tag is string && (string)cbx.Tag == "MenuButton")
                        cbx.FlatAppearance.BorderSize = 1;
                }
                else
                    SmoothControls(ctrl);
            }
        }

        private static void cbx_BackColorChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows a 1-pixel flat border only while the box is checked.
        /// </summary>
        private static void cbx_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            cbx.FlatAppearance.BorderSize = cbx.Checked ? 1 : 0;
        }

        public string TittleDebugInfoString { set { this.Text = value; } }
        /// <summary>
        /// Exact float comparison: any scale other than exactly 1.0 counts as scaled.
        /// </summary>
        public static bool IsGUIScaleOne { get { return My3DUtil.GUIScale == 1.0f; } }
        protected System.Windows.Forms.ImageList imageListCharacterList { get { return this.characterTreeViewImgList; } }
        public event FormLoadedCallBack onFormLoaded;

        /// <summary>
        /// Re-spaces the controls after the first at fixed steps, only when the GUI is scaled; the
        /// first control keeps its place. With stride 24 and the first at Y = 10, the third control
        /// moves to 10 + 2·24 = 58. X positions are untouched and an empty array does nothing.
        /// </summary>
        public static void SpacingCtrolsVertically(int stride, params Control[] ctrls)
        {
            if (IsGUIScaleOne)
                return;
            int y = 0;

            for (int i = 0; i < ctrls.Length; i++)
            {
                if (i == 0)
                {
                    y = ctrls[0].Location.Y;
                    continue;
                }
                ctrls[i].Location = new System.Drawing.Point(ctrls[i].Location.X, y + i * stride);
            }
        }
        /// <summary>
        /// Horizontal counterpart: control i moves to the first control's X plus i times stride and
        /// keeps its Y.
        /// </summary>
        public static void SpacingCtrolsHorizontally(int stride, params Control[] ctrls)
        {
            if (IsGUIScaleOne)
                return;
            int x = 0;

            for (int i = 0; i < ctrls.Length; i++)
            {
                if (i == 0)
                {
                    x = ctrls[0].Location.X;
                    continue;
                }
                ctrls[i].Location = new System.Drawing.Point(x + i * stride, ctrls[i].Location.Y);
            }
        }

        /// <summary>
        /// Lets derived forms opt out of the container tint AlterBackColor applies after
        /// FormColorScheme.Apply.
        /// </summary>
        protected bool canAlterBackColor = true;

        /// <summary>
        /// Tints the visible direct GroupBox and Panel children of ctrlIn that hold more than one
        /// control. The parent's brightness is moved 0.03 darker in the dark scheme or brighter in
        /// the light one, reversed if that would leave 0..1, so a light parent at 0.645 gives its
        /// containers 0.675. Deeper and hidden containers are left alone.
        /// </summary>
        public static void SetOffsetColor(Control ctrlIn)
        {
            System.Collections.ArrayList lstCtrl = new System.Collections.ArrayList();
            foreach (Control ctrl in ctrlIn.Controls)
            {
                if (!ctrl.Visible)
                    continue;
                if (ctrl is GroupBox || ctrl is Panel)
                {
                    if (ctrl.Controls.Count > 1)
                        lstCtrl.Add(ctrl);
                }
            }
            if (lstCtrl.Count > 0)
            {
                var color = ctrlIn.BackColor;
                float brightness = color.GetBrightness();

                float dv = 0.03f;
                float Brightness;

                if (IsDarkScheme)
                {
                    Brightness = brightness - dv;
                    if (Brightness < 0)
                        Brightness = brightness + dv;
                }
                else
                {
                    Brightness = brightness + dv;
                    if (Brightness > 1)
                        Brightness = brightness - dv;
                }
                color = My3DUtil.GetLinearColorByBrightness(color, Brightness);
                foreach (Control ctrl in lstCtrl)
                {
                    ctrl.BackColor = color;
                }
            }
        }

        /// <summary>
        /// Same tint as SetOffsetColor applied to this form's own children, skipped when
        /// canAlterBackColor is false; FormColorScheme.Apply calls it after coloring the subtree.
        /// </summary>
        protected virtual void AlterBackColor()
        {
            if (canAlterBackColor)
            {
                System.Collections.ArrayList lstCtrl = new System.Collections.ArrayList();

                foreach (Control ctrl in this.Controls)
                {
                    if (!ctrl.Visible)
                        continue;
                    if (ctrl is GroupBox || ctrl is Panel)
                    {
                        if (ctrl.Controls.Count > 1)
                            lstCtrl.Add(ctrl);
                    }
                }
                if (lstCtrl.Count > 0)
                {
                    var color = this.BackColor;
                    float brightness = color.GetBrightness();

                    float dv = 0.03f;
                    float Brightness;

                    if (IsDarkScheme)
                    {
                        Brightness = brightness - dv;
                        if (Brightness < 0)
                            Brightness = brightness + dv;
                    }
                    else
                    {
                        Brightness = brightness + dv;
                        if (Brightness > 1)
                            Brightness = brightness - dv;
                    }
                    color = My3DUtil.GetLinearColorByBrightness(color, Brightness);
                    foreach (Control ctrl in lstCtrl)
                    {
                        ctrl.BackColor = color;
                    }
                }
            }
        }

        /// <summary>
        /// Native entry points: the GDI brush creator and DWM's window-attribute setter, the latter
        /// used by OnHandleCreated.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern IntPtr CreateSolidBrush(int crColor);
        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);
        const int WM_CTLCOLORSCROLLBAR = 311;
        IntPtr _hBrush;
        /// <summary>
        /// Message 0xA2 with WParam 2 calls OnCaptionMouseUP and then still falls through to the
        /// normal handling below.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0xA2 || m.Msg == 161)
            {
                if (m.WParam.ToInt32() == 2)
                {
                    this.OnCaptionMouseUP();
                }
            }
            // For WM_CTLCOLORSCROLLBAR, once _hBrush is set, the base handler is skipped and
            // _hBrush is returned as the result.
            if (m.Msg == WM_CTLCOLORSCROLLBAR && _hBrush != IntPtr.Zero)
            {

                   m.Result = _hBrush;
                   return;
            }

            base.WndProc(ref m);
        }
        /// <summary>
        /// Empty hook for derived forms, called from WndProc.
        /// </summary>
        protected virtual void OnCaptionMouseUP()
        {

        }

        /// <summary>
        /// Window this form reports to; moving or resizing the form cancels its side-process thread
        /// through AbstractGraphicWindow.CancelSideProcessThread.
        /// </summary>
        AbstractGraphicWindow abstractGraphicWindow;
        public bool isForeWindow = false;
        /// <summary>
        /// InitializeComponent runs before scaling so ScaleUI sees the designed client size.
        /// ScaleUI is virtual and called here, so a derived override runs before the derived
        /// constructor's body and cannot rely on fields that body sets.
        /// </summary>
        public GraphicForm(AbstractGraphicWindow abstractGraphicWindow)
        {
            this.InitializeComponent();
            this.abstractGraphicWindow = abstractGraphicWindow;
            this.AutoScale = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);


            this.Deactivate += new EventHandler(GraphicForm_Deactivate);
            this.Activated += new EventHandler(GraphicForm_Activated);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(GraphicForm_Layout);
            this.Load += new System.EventHandler(GraphicForm_Load);
            this.ScaleUI();
        }
        /// <summary>
        /// Runs once before the first use of GraphicForm: hooks assembly resolution on the current
        /// AppDomain and creates the shared formColorScheme that the paint handlers read.
        /// </summary>
        static GraphicForm()
        {
            AppDomain.CurrentDomain.AssemblyResolve += AbstractGraphicWindow.CurrentDomain_AssemblyResolve;
            formColorScheme = new FormColorScheme();

        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }
        /// <summary>
        /// Cancels the window's side-process thread before the base raises LocationChanged;
        /// OnSizeChanged does the same for resizing.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            AbstractGraphicWindow.CancelSideProcessThread(abstractGraphicWindow);
            base.OnLocationChanged(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            AbstractGraphicWindow.CancelSideProcessThread(abstractGraphicWindow);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Every form that runs ScaleUI_Core is added here, whether or not scaling happened.
        /// </summary>
        public static ArrayList UIScaleForms = new ArrayList();
        bool UIScalePerformed = false;
        bool canPerformLayout = false;
        bool initLayoutPerformBlocked = false;

        /// <summary>
        /// Sets UIScalePerformed on the first layout pass; later passes do nothing.
        /// </summary>
        private void GraphicForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (!UIScalePerformed)
            {
                UIScalePerformed = true;
            }
        }

        private void GraphicForm_Load(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Gates whether Apply hooks owner drawing for tab controls, group boxes and panels.
        /// </summary>
        public static bool IsDarkScheme_TabControl { get { return GraphicForm.IsDarkScheme; } }

        /// <summary>
        /// Before the base handler raises HandleCreated, and only when IsDarkScheme is on, sets DWM
        /// window attribute 20 to 1 and retries with attribute 19 if that call returns a nonzero
        /// HRESULT. A later change of the flag does not reach an existing caption.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {

            if (IsDarkSchemeFormCaption)
            {
                int useImmersiveDarkMode = 1;
                if (DwmSetWindowAttribute(this.Handle, 20, ref useImmersiveDarkMode, sizeof(int)) != 0)
                    DwmSetWindowAttribute(this.Handle, 19, ref useImmersiveDarkMode, sizeof(int));
            }
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Routes through InitLayout_Core so derived overrides can still reach Form.InitLayout
        /// directly.
        /// </summary>
        protected override void InitLayout()
        {
            this.InitLayout_Core();
        }
        protected void InitLayout_Core()
        {
            base.InitLayout();
        }

        protected virtual void ScaleUI()
        {
            this.ScaleUI_Core();
        }
        protected void ScaleUI_Core()
        {
            ScaleUI_Core(false);
        }
        /// <summary>
        /// Scales only when GUIScale or TextFontScale differs from 1 by more than 0.001. The client
        /// height-to-width ratio is kept across My3DUtil.ScaleUI by rebuilding the height from the
        /// new width: the designed 284×261 client scaled to width 568 gets height (int)(261/284 ×
        /// 568 + 0.5) = 522.
        /// </summary>
        protected void ScaleUI_Core(bool isMainForm)
        {
            UIScaleForms.Add(this);

            if (System.Math.Abs(1 - My3DUtil.GUIScale) > 0.001f || System.Math.Abs(1 - My3DUtil.TextFontScale) > 0.001f)
            {
                this.ResumeLayout();

                var size1 = this.ClientSize;
                float r = ((float)size1.Height) / size1.Width;
                // Switches to font-based autoscaling with a 6×13 base before My3DUtil.ScaleUI
                // works on the form.
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                My3DUtil.ScaleUI(this);
                this.ClientSize = new Size(this.ClientSize.Width, (int)(r * this.ClientSize.Width + 0.5f));
            }
        }

        /// <summary>
        /// Releases the components container only on explicit disposal, then lets Form release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Loads the character image list from the form's resources, gives its 29 entries empty key
        /// names, and sets the 284×261 client size that ScaleUI_Core reads for its aspect ratio.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicForm));
            this.characterTreeViewImgList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // characterTreeViewImgList
            // 
            this.characterTreeViewImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("characterTreeViewImgList.ImageStream")));
            this.characterTreeViewImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.characterTreeViewImgList.Images.SetKeyName(0, "");
            this.characterTreeViewImgList.Images.SetKeyName(1, "");
            this.characterTreeViewImgList.Images.SetKeyName(2, "");
            this.characterTreeViewImgList.Images.SetKeyName(3, "");
            this.characterTreeViewImgList.Images.SetKeyName(4, "");
            this.characterTreeViewImgList.Images.SetKeyName(5, "");
            this.characterTreeViewImgList.Images.SetKeyName(6, "");
            this.characterTreeViewImgList.Images.SetKeyName(7, "");
            this.characterTreeViewImgList.Images.SetKeyName(8, "");
            this.characterTreeViewImgList.Images.SetKeyName(9, "");
            this.characterTreeViewImgList.Images.SetKeyName(10, "");
            this.characterTreeViewImgList.Images.SetKeyName(11, "");
            this.characterTreeViewImgList.Images.SetKeyName(12, "");
            this.characterTreeViewImgList.Images.SetKeyName(13, "");
            this.characterTreeViewImgList.Images.SetKeyName(14, "");
            this.characterTreeViewImgList.Images.SetKeyName(15, "");
            this.characterTreeViewImgList.Images.SetKeyName(16, "");
            this.characterTreeViewImgList.Images.SetKeyName(17, "");
            this.characterTreeViewImgList.Images.SetKeyName(18, "");
            this.characterTreeViewImgList.Images.SetKeyName(19, "");
            this.characterTreeViewImgList.Images.SetKeyName(20, "");
            this.characterTreeViewImgList.Images.SetKeyName(21, "");
            this.characterTreeViewImgList.Images.SetKeyName(22, "");
            this.characterTreeViewImgList.Images.SetKeyName(23, "");
            this.characterTreeViewImgList.Images.SetKeyName(24, "");
            this.characterTreeViewImgList.Images.SetKeyName(25, "");
            this.characterTreeViewImgList.Images.SetKeyName(26, "");
            this.characterTreeViewImgList.Images.SetKeyName(27, "");
            this.characterTreeViewImgList.Images.SetKeyName(28, "");
            // 
            // GraphicForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "GraphicForm";
            this.Text = "GraphicForm";
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Set together by GraphicForm_Activated and cleared together by GraphicForm_Deactivate;
        /// clearKeyboardKeysStatesBlocked suppresses the ClearKeysStatus call on deactivation.
        /// </summary>
        public bool FormActivated = false;
        public bool FormActivated2 = false; public bool clearKeyboardKeysStatesBlocked = false;

        private void GraphicForm_Activated(object sender, EventArgs e)
        {
            FormActivated = true;
            FormActivated2 = true;
        }

        /// <summary>
        /// Losing focus also calls ClearKeysStatus unless clearKeyboardKeysStatesBlocked is set, so
        /// a derived override can drop held-key state while the form is inactive.
        /// </summary>
        private void GraphicForm_Deactivate(object sender, EventArgs e)
        {
            FormActivated = false;
            FormActivated2 = false;
            if (!clearKeyboardKeysStatesBlocked)

                ClearKeysStatus();
        }

        public virtual void ClearControls()
        {

        }
        public virtual void RestoreControls()
        {

        }
        /// <summary>
        /// Called from GraphicForm_Deactivate; the base version does nothing.
        /// </summary>
        public virtual void ClearKeysStatus()
        {

        }

        protected virtual void DoActionsAfterFormLoaded()
        {

        }
        /// <summary>
        /// Raises onFormLoaded when anything is subscribed; the null check avoids a
        /// NullReferenceException when nothing is.
        /// </summary>
        protected void CloseLoadingForm()
        {
            if (onFormLoaded != null)
                onFormLoaded();
        }
    }
}
