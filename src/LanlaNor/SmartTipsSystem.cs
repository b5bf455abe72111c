using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;

namespace LanlaNor
{
    /// <summary>
    /// The SmartTips panel: a list of short tips (a tool's hotkey and name per line) shown in a
    /// panel over the viewport, at the form's SmartTipsSystemLocation within it, or in the Smart Tips window.
    /// The colours and scales are user preferences shared by every instance.
    /// </summary>
    public class SmartTipsSystem
    {
        #region settings

        public static readonly Color SmartTipsBackColor1Original = Color.FromArgb(64, 64, 64);
        public static readonly Color SmartTipsBackColor2Original = Color.FromArgb(48, 48, 48);
        public static readonly Color SmartTipsTextColorOriginal = Color.FromArgb(220, 220, 220);
        public static readonly Color SmartTipsBackColorHighlightOriginal = Color.FromArgb(255, 200, 60);
        public static readonly Color SmartTipsTextColorHighlightOriginal = Color.Black;

        /// <summary>Back colour of odd lines.</summary>
        public static Color SmartTipsBackColor1 = SmartTipsBackColor1Original;
        /// <summary>Back colour of even lines.</summary>
        public static Color SmartTipsBackColor2 = SmartTipsBackColor2Original;
        public static Color SmartTipsTextColor = SmartTipsTextColorOriginal;
        public static Color SmartTipsBackColorHighlight = SmartTipsBackColorHighlightOriginal;
        public static Color SmartTipsTextColorHighlight = SmartTipsTextColorHighlightOriginal;
        /// <summary>Size scale of the tips (preference "SmartTipsScale").</summary>
        public static float SmartTipsScaleSet2 = 1f;
        /// <summary>Font scale of the tips (preference "SmartTipsSystemFontScale").</summary>
        public static float ScaleFontSet2 = 1f;

        #endregion settings

        private readonly AbstractGraphicWindow graphicWindow;
        private readonly Panel panel;
        private readonly ArrayList contents = new ArrayList();
        private readonly ArrayList labels = new ArrayList();
        private float scale = 1f;
        private float fontScale = 1f;
        private int highlightedIndex = -1;

        /// <summary>True while the tips are on screen.</summary>
        public bool menuShown = false;

        public SmartTipsSystem(AbstractGraphicWindow graphicWindow, Panel panel)
        {
            this.graphicWindow = graphicWindow;
            this.panel = panel;
            if (panel != null)
                panel.Visible = false;
        }

        /// <summary>The designer form, which keeps where the tips stand over the viewport (SmartTipsSystemLocation).</summary>
        private AnimationDesignForm Form
        {
            get { return (AnimationDesignForm)((BaseGraphicWindow)graphicWindow).mainForm; }
        }

        public int LocationX
        {
            get { return Form.SmartTipsSystemLocation.X; }
        }

        public int LocationY
        {
            get { return Form.SmartTipsSystemLocation.Y; }
        }

        /// <summary>The tips listed: each entry is a line of text, or a tool whose hotkey and name are shown.</summary>
        public ArrayList Contents
        {
            get { return contents; }
        }

        /// <summary>
        /// Replaces the listed tips; the highlighted line is the one at highlightIndex (or none).
        /// Shown tips are laid out again only when they changed.
        /// </summary>
        public void SetContents(ICollection items, int highlightIndex)
        {
            ArrayList before = new ArrayList(contents);
            contents.Clear();
            if (items != null)
                contents.AddRange(items);
            bool changed = highlightIndex != highlightedIndex || before.Count != contents.Count;
            for (int i = 0; !changed && i < contents.Count; i++)
                changed = !Equals(before[i], contents[i]);
            highlightedIndex = highlightIndex;
            if (menuShown && changed)
                ShowMenu(true);
        }

        public void ClearContents()
        {
            contents.Clear();
            highlightedIndex = -1;
            HideMenu();
        }

        public void SetFontScale(float fontScale)
        {
            this.fontScale = Math.Max(0.1f, fontScale);
            if (menuShown)
                BuildLabels();
        }

        public void SetScale(float scale, bool refresh)
        {
            this.scale = Math.Max(0.1f, scale);
            if (refresh && menuShown)
                BuildLabels();
        }

        /// <summary>Docked tips use the first back colour for the panel; floating tips the second.</summary>
        public void UpdateBackPanelBackColor(bool docked)
        {
            if (panel != null)
                panel.BackColor = docked ? SmartTipsBackColor1 : SmartTipsBackColor2;
        }

        /// <summary>Shows the tips; with refresh the lines are rebuilt even when already shown.</summary>
        public void ShowMenu(bool refresh)
        {
            if (panel == null || contents.Count == 0)
            {
                HideMenu();
                return;
            }
            if (!menuShown || refresh || labels.Count != contents.Count)
                BuildLabels();
            // Out of the Smart Tips window the tips stand on the form over the selected viewport, at the
            // kept location within it, held inside the viewport so that they cover no other panel.
            if (!Form.SmartTipsInView)
            {
                // They do not show while the pointer rests on a panel standing in the view (a tool's panel),
                // and go when it moves from the view onto one.
                if (PointerOnPanelInView())
                {
                    HideMenu();
                    return;
                }
                graphicWindow.SelectedPresentTarget.renderTarget.MouseLeave -= OnViewMouseLeave;
                graphicWindow.SelectedPresentTarget.renderTarget.MouseLeave += OnViewMouseLeave;
                if (panel.Parent != Form)
                    Form.Controls.Add(panel);
                Rectangle view = graphicWindow.SelectedPresentTarget.renderTarget.Bounds;
                panel.Location = new Point(Math.Max(view.X, Math.Min(view.X + LocationX, view.Right - panel.Width)),
                    Math.Max(view.Y, Math.Min(view.Y + LocationY, view.Bottom - panel.Height)));
            }
            panel.Visible = true;
            panel.BringToFront();
            menuShown = true;
        }

        public void HideMenu()
        {
            if (panel != null)
                panel.Visible = false;
            menuShown = false;
        }

        /// <summary>Lays the lines out again after their height changed (font or scale).</summary>
        public void RefreshSmartTipsOnLabelHeightChanged()
        {
            if (menuShown)
                BuildLabels();
        }

        /// <summary>The topmost control at a screen point but the tips: the view, or a panel standing in it.</summary>
        private Control ControlUnder(Point screen)
        {
            Control under = null;
            for (Control c = Form; c != null; )
            {
                under = c;
                Point at = c.PointToClient(screen);
                c = null;
                foreach (Control child in under.Controls)
                {
                    if (child != panel && child.Visible && child.Bounds.Contains(at))
                    {
                        c = child;
                        break;
                    }
                }
            }
            return under;
        }

        /// <summary>True while the pointer is within the selected view but on a control standing over it.</summary>
        private bool PointerOnPanelInView()
        {
            Control view = graphicWindow.SelectedPresentTarget.renderTarget;
            return view.RectangleToScreen(view.ClientRectangle).Contains(Cursor.Position) && ControlUnder(Cursor.Position) != view;
        }

        private void OnViewMouseLeave(object sender, EventArgs e)
        {
            if (menuShown && !Form.SmartTipsInView && PointerOnPanelInView())
                HideMenu();
        }

        /// <summary>
        /// The floating lines stand over the view: a press on one hides the tips, as a press anywhere
        /// but on their panel does, and goes on to the control under it (the view, or a field of a panel in it).
        /// </summary>
        private void OnLineMouseDown(object sender, MouseEventArgs e)
        {
            if (Form.SmartTipsInView)
                return;
            Form.HideTemperaryPopupControls();
            Point screen = ((Control)sender).PointToScreen(e.Location);
            Control under = ControlUnder(screen);
            AbstractGraphicWindow.PresentTarget target = graphicWindow.SelectedPresentTarget;
            if (under != target.renderTarget)
            {
                // The control takes the press as its own button-down message (focus, capture for the release, MouseDown).
                Point p = under.PointToClient(screen);
                int button = e.Button == MouseButtons.Right ? 1 : e.Button == MouseButtons.Middle ? 2 : 0;
                Message m = Message.Create(under.Handle, new[] { 0x201, 0x204, 0x207 }[button], (IntPtr)new[] { 1, 2, 0x10 }[button], (IntPtr)((p.Y << 16) | (p.X & 0xFFFF)));
                under.WindowTarget.OnMessage(ref m);
                return;
            }
            // The view holds the mouse from the press on, as after a press of its own, so that it takes the release.
            Point at = target.renderTarget.PointToClient(screen);
            target.renderTarget.Capture = true;
            target.cursorClerk.OnMouseDownCall(target.renderTarget, new MouseEventArgs(e.Button, e.Clicks, at.X, at.Y, e.Delta));
        }

        private static string TextOf(object item)
        {
            ITool tool = item as ITool;
            if (tool == null)
                return item == null ? string.Empty : item.ToString();
            string keys = tool.GetHotKeyString();
            return string.IsNullOrEmpty(keys) ? tool.GetToolName() : keys + "   " + tool.GetToolName();
        }

        private void BuildLabels()
        {
            if (panel == null)
                return;
            panel.SuspendLayout();
            foreach (Label label in labels)
            {
                panel.Controls.Remove(label);
                label.Dispose();
            }
            labels.Clear();
            float size = My3DUtil.defaultFontSize * My3DUtil.GUIScale * scale * fontScale;
            Font font = new Font(My3DUtil.defaultFontFamilyName, Math.Max(4f, size));
            int y = 0, width = 0;
            for (int i = 0; i < contents.Count; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Font = font;
                label.Text = TextOf(contents[i]);
                bool highlighted = i == highlightedIndex;
                label.BackColor = highlighted ? SmartTipsBackColorHighlight : (i % 2 == 0 ? SmartTipsBackColor1 : SmartTipsBackColor2);
                label.ForeColor = highlighted ? SmartTipsTextColorHighlight : SmartTipsTextColor;
                label.Padding = new Padding((int)(4 * scale + 0.5f), (int)(2 * scale + 0.5f), (int)(4 * scale + 0.5f), (int)(2 * scale + 0.5f));
                label.Location = new Point(0, y);
                label.MouseDown += OnLineMouseDown;
                panel.Controls.Add(label);
                labels.Add(label);
                y += label.PreferredHeight;
                width = Math.Max(width, label.PreferredWidth);
            }
            foreach (Label label in labels)
            {
                label.AutoSize = false;
                label.Size = new Size(width, label.PreferredHeight);
            }
            panel.Size = new Size(Math.Max(1, width), Math.Max(1, y));
            panel.ResumeLayout();
        }
    }
}
