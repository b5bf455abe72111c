/*
 * Makes a control work as a press-and-drag popup menu. The constructor builds one label per menu
 * name, stacked in a column. On the first left press the labels move into a bordered panel on the
 * control's grandparent. While the button stays down, mouse moves highlight the label under the
 * pointer and record it as captured. On release the panel hides and doAction gets that label's
 * index. The same three mouse handlers go on the control's twin from CheckBoxTwin when one exists,
 * and menuVisibles decides which items show each time the menu opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public class MenuButton
    {
        /// <summary>
        /// Fill for the item under the pointer. Items not under the pointer copy their parent's
        /// back colour, which is activeBackColor while the panel is open.
        /// </summary>
        private static Color highlightColor = Color.LightSalmon ;
        private static Color activeBackColor = Color.FromArgb(200, 200, 200);

        /// <summary>
        /// doAction gets the zero-based position of the released item in the constructor's
        /// menuNames. While it is null, releasing over an item does nothing.
        /// </summary>
        public delegate void DoAction(int index);
        public DoAction doAction;

        /// <summary>
        /// Looked up from CheckBoxTwin in the constructor. It may be null, and then only ctrl
        /// drives the menu.
        /// </summary>
        private Control ctrlTwin = null;

        private Control ctrl;
        private Label[] menus;
        /// <summary>
        /// Runs parallel to menus and starts all true. It is applied to the labels only in
        /// ctrl_MouseDown.
        /// </summary>
        private bool[] menuVisibles;
        private Control capturedControl = null;
        private Panel panel;
        private Point originalLocation;
        private Size originalSize;
        private string originalText;
        private Color ctrlOriginalBackColor;
        private Color ctrlOriginalForeColor;
        private Size labelSize = new Size(160, 18);
        private int gap = 4;

        /// <summary>
        /// The change shows the next time the menu opens, not while it is open. An index outside
        /// the menu names throws IndexOutOfRangeException.
        /// </summary>
        public void SetMenuVisible(int index, bool visible)
        {
            this.menuVisibles[index] = visible;
        }

        /// <summary>
        /// With gap 4 and 160x18 labels, three names give labels at (4,4), (4,22) and (4,40). Each
        /// label sits directly under the previous one with no spacing.
        /// </summary>
        public MenuButton(Control ctrl, params string[] menuNames)
        {
            this.ctrl = ctrl;
            this.ctrl.Tag = "MenuButton";
            // The control itself is the lookup key, so a twin is found only if one was registered
            // for this exact instance.
            this.ctrlTwin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[this.ctrl];
            this.ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
            this.ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
            this.ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
            if (this.ctrlTwin != null)
            {
                this.ctrlTwin.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                this.ctrlTwin.MouseUp += new MouseEventHandler(ctrl_MouseUp);
                this.ctrlTwin.MouseMove += new MouseEventHandler(ctrl_MouseMove);
            }

            // An empty menuNames yields no labels. The panel then holds no items and only the
            // padding.
            this.menus = new Label[menuNames.Length];
            this.menuVisibles = new bool[menuNames.Length];

            for (int i = 0; i < this.menus.Length; i++)
            {
                this.menuVisibles[i] = true;
                this.menus[i] = new Label();
                this.menus[i].Size = this.labelSize;
                this.menus[i].Text = menuNames[i];
                this.menus[i].TextAlign = ContentAlignment.MiddleLeft;
                // Labels stay hidden on ctrl until the first press moves them into the panel and
                // applies menuVisibles.
                this.menus[i].Visible = false;
                this.menus[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                // Releasing on a label runs the same handler as releasing on the control.
                this.menus[i].MouseUp += new MouseEventHandler(ctrl_MouseUp);
                if (i == 0)
                {
                    this.menus[i].Location = new Point(this.gap, this.gap);
                }
                else
                {
                     this.menus[i].Location = new Point(this.gap, this.menus[i - 1].Location.Y + this.menus[i - 1].Height);                   
                }
                this.ctrl.Controls.Add(this.menus[i]);
            }
        }

        /// <summary>
        /// Builds the panel once, on the first press. It needs ctrl.Parent.Parent to exist at that
        /// moment. The labels then leave ctrl for the panel and stay there for later opens.
        /// </summary>
        private void CreatePanelIfNull()
        {
            if (this.panel == null)
            {
                this.panel = new Panel();
                this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.ctrl.Parent.Parent.Controls.Add(this.panel);
                this.panel.Visible = false;

                foreach (Label lb in this.menus)
                {
                    this.ctrl.Controls.Remove(lb);
                    this.panel.Controls.Add(lb);
                }
            }
        }

        void ctrl_MouseDown(object sender, MouseEventArgs e)
        {
            this.CreatePanelIfNull();
            if (this.panel == null)
            {
                return;
            }

            // Only the left button opens the menu. A right press still creates the panel but shows
            // nothing.
            if (e.Button == MouseButtons.Left)
            {
                this.originalLocation = this.ctrl.Location;
                this.originalSize = this.ctrl.Size;
                this.originalText = this.ctrl.Text;
                this.ctrlOriginalBackColor = this.ctrl.BackColor;
                this.ctrlOriginalForeColor = this.ctrl.ForeColor;

                this.panel.BackColor = MenuButton.activeBackColor;
                this.panel.BringToFront();

                this.panel.Text = string.Empty;
                this.panel.ForeColor = Color.Black;

                // Hidden items still count toward this bounding box, because every label keeps its
                // fixed slot. A hidden item leaves an empty row rather than closing the gap.
                int mostRight = 0;
                int mostBottom = 0;

                for (int i = 0; i < this.menus.Length; i++)
                {
                    this.menus[i].Visible = this.menuVisibles[i];
                    if (mostRight < menus[i].Location.X + menus[i].Width)
                    {
                        mostRight = menus[i].Location.X + menus[i].Width;
                    }
                    if (mostBottom < this.menus[i].Location.Y + this.menus[i].Height)
                    {
                        mostBottom = this.menus[i].Location.Y + this.menus[i].Height;
                    }
                }

                int panelWidth = mostRight;
                int panelHeight = mostBottom;

                // The padding scales with the GUI scale and rounds to nearest. With GUIScale 1 and
                // gap 4 it is 4, so three 160x18 items give a 172x66 panel (164+8 by 58+8).
                int panelGap = (int)(My3DUtil.GUIScale * this.gap + 0.5f);

                this.panel.Size = new Size(panelWidth + 2 * panelGap, panelHeight + 2 * panelGap);

                Point panelLoc = this.ctrl.Location;
                // The test compares against a third of the parent's width. In a 600-wide parent
                // the threshold is 200. A control at X 300, 80 wide, with a 172-wide panel gets
                // panel X 208, which lines up the right edges.
                if (this.ctrl.Location.X > (int)(this.ctrl.Parent.Width / 2f - this.ctrl.Parent.Width / 6f))
                {
                    panelLoc.X -= (this.panel.Size.Width - this.ctrl.Width);
                }

                // Panel의 부모는 사실 proPage이기 때문에 Menucontrol의 parent 기준으로 표시하면 제대로 되지 않는다.
                this.panel.Location = new Point(panelLoc.X + ctrl.Parent.Location.X, panelLoc.Y + ctrl.Parent.Location.Y);

                this.panel.Visible = true;

                // Clears the item left over from the previous open, so a release with no hit
                // selects nothing.
                this.capturedControl = null;

                // The labels are widened only after the panel is sized. Each fills the panel minus
                // its left inset on both sides, so 172 - 2*4 gives 164.
                foreach (Label lb in this.menus)
                {
                    lb.AutoSize = false;
                    lb.Width = this.panel.Width - 2 * lb.Location.X;
                }
                // Runs the hit test at once, so the item under the press point is highlighted
                // without waiting for a move.
                this.ctrl_MouseMove(sender, e);
            }
        }

        /// <summary>
        /// Hides the panel and, if the pointer was last over an item, passes that item's index to
        /// doAction.
        /// </summary>
        void ctrl_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.panel == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // All labels are hidden here so that the next press re-applies menuVisibles
                    // from scratch.
                    foreach (Label lb in this.menus)
                    {
                        lb.Visible = false;
                    }
                }
                this.ctrl.Parent.Focus();
                if (this.panel != null)
                {
                    this.panel.Visible = false;
                }
                if (this.capturedControl != null)
                {
                    // Looks up the captured label's index by reference. Only the single matching
                    // entry fires doAction.
                    for (int i = 0; i < this.menus.Length; i++)
                    {
                        if (this.menus[i] == this.capturedControl &&
                            this.doAction != null)
                        {
                            this.doAction(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without the left button down, so plain hovering never changes the
        /// highlight.
        /// </summary>
        void ctrl_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.panel == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // The control's position in grandparent coordinates, the same space the panel
                // lives in. Subtracting the panel's location turns pointer coordinates into panel
                // coordinates.
                Point panelPoint = new Point(this.ctrl.Location.X + this.ctrl.Parent.Location.X, this.ctrl.Location.Y + this.ctrl.Parent.Location.Y);

                // Example: a control at X 300 and a panel at X 208 in the same space give gapX 92.
                // A pointer at e.X 10 then tests panel X 102.
                int gapX = panelPoint.X - this.panel.Location.X;
                int gapY = panelPoint.Y - this.panel.Location.Y;

                this.capturedControl = null;

                foreach (Control ctlr in this.menus)
                {
                    // Only visible labels are tested, so a hidden item's blank row is never
                    // captured.
                    if (ctlr.Visible && new Rectangle(ctlr.Location, ctlr.Size).Contains(e.X + gapX, e.Y + gapY))
                    {
                        ctlr.BackColor = MenuButton.highlightColor;
                        capturedControl = ctlr;
                    }
                    else
                    {
                        // Resets the previous highlight. When several labels contain the point,
                        // the last match in the list wins the capture.
                        ctlr.BackColor = ctlr.Parent.BackColor;
                    }
                }
            }
        }
    }
}
