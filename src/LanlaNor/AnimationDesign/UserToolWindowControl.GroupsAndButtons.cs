using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : System.Windows.Forms.UserControl
    {
        public AnimationDesignGraphicWindow graphicWindow;

        public UserToolWindowControl()
        {
        }

        /// <summary>
        /// A user tool window of the designer's form: a right click on its empty space opens the
        /// customization menu, as one on its dock panel does.
        /// </summary>
        public UserToolWindowControl(AnimationDesignForm mainForm)
        {
            this.mainForm = mainForm;
            mainForm_Static = mainForm;
            this.graphicWindow = (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            this.MouseDown += new MouseEventHandler(dockPane_MouseDown);
        }

        /// <summary>Text that, typed as a button's text, makes it a plain button with no text and no image.</summary>
        public static string SpecailText = "<blank>";
        /// <summary>The context menu items that open a submenu.</summary>
        private ArrayList dropDownParenMenuItems = new ArrayList();
        /// <summary>Submenu-opening item of the context menu to its nesting level (0 top).</summary>
        private Hashtable mnu_level_table = new Hashtable();

        /// <summary>Maps every item of menu that opens a submenu to its nesting level, 0 for the top level.</summary>
        public static Hashtable BuildMnuLevelTable(ContextMenuStrip menu)
        {
            Hashtable table = new Hashtable();
            AddMnuLevels(table, menu.Items, 0);
            return table;
        }

        private static void AddMnuLevels(Hashtable table, ToolStripItemCollection items, int level)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                if (mi == null || mi.DropDownItems.Count == 0) continue;
                table[mi] = level;
                AddMnuLevels(table, mi.DropDownItems, level + 1);
            }
        }

        /// <summary>
        /// Before a context menu opens at the cursor: submenus that would run past the right edge
        /// of the screen at their level open to the left, the others to the right.
        /// </summary>
        public static void SetMenuDropDownDirection(Hashtable mnuLevelTable)
        {
            if (mnuLevelTable == null) return;
            Point cursor = Cursor.Position;
            Rectangle screen = Screen.FromPoint(cursor).WorkingArea;
            foreach (DictionaryEntry de in mnuLevelTable)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)de.Key;
                int level = (int)de.Value;
                int width = Math.Max(mi.Width, mi.DropDown.Width);
                bool left = cursor.X + (level + 2) * width > screen.Right;
                mi.DropDownDirection = left ? ToolStripDropDownDirection.Left : ToolStripDropDownDirection.Right;
            }
        }
        /// <summary>The groups of this window in display order; ToolGroup entries.</summary>
        public ArrayList toolGroups = new ArrayList();
        /// <summary>Buttons of all windows that show the name of the active tool.</summary>
        private static ArrayList activeToolDisplayButtons = new ArrayList();

        public static Color BtnHighlightColor = Color.Orange;
        public static Color BtnCheckedColor = Color.DodgerBlue;
        public static Color MouseActionIndicationColor = Color.Gray;
        public static bool ShowMouseActionIndication = true;
        public static float ContentScaleSet = 1.0f;
        public static bool UseContentScaleAsTooltipScale = true;
        private static bool UserToolWindowCustomizeEnabledInternal = true;

        private float fontSize = System.Windows.Forms.Control.DefaultFont.Size;
        private float fontSizeTitle = 8.25f;
        private bool horizontalStyle = false;
        private bool controlBoxVisible = true;
        public ElementType elementType = ElementType.AllModes;

        /// <summary>True while the user tool windows are being customized.</summary>
        public bool InEditMode
        {
            get { return inEditMode; }
        }

        /// <summary>
        /// Creates a group and inserts it after insertAfter, or appends it when insertAfter is null
        /// or not one of this window's groups. The window colours and fonts are inherited.
        /// </summary>
        public ToolGroup AddNewGroup(ToolGroup insertAfter)
        {
            ToolGroup group = new ToolGroup(this);
            int index = (insertAfter != null) ? toolGroups.IndexOf(insertAfter) : -1;
            if (index >= 0) toolGroups.Insert(index + 1, group);
            else toolGroups.Add(group);
            this.Controls.Add(group.ctrl);
            ButtonSettingChanged = true;
            return group;
        }

        /// <summary>
        /// Creates a button in group. With waitToAdd the button is parked in the group's waiting
        /// list (taken in by AddWaitingToAddBtns); otherwise it joins toolBtns at once.
        /// </summary>
        public ToolButton AddNewToolButton(ToolGroup group, bool waitToAdd)
        {
            ToolButton tb = new ToolButton(this, group);
            if (waitToAdd) group.waitingToAddBtns.Add(tb);
            else group.toolBtns.Add(tb);
            ButtonSettingChanged = true;
            return tb;
        }

        /// <summary>
        /// Lays the groups out one after another, vertically or (horizontalStyle) side by side,
        /// each group flowing its buttons within the client width.
        /// </summary>
        public void RelocateControls()
        {
            int pos = 0;
            int width = Math.Max(1, this.ClientSize.Width);
            foreach (ToolGroup group in toolGroups)
            {
                group.AddWaitingToAddBtns();
                if (!group.Visible) { group.ctrl.Visible = false; continue; }
                group.ctrl.Visible = true;
                Size size = group.Arrange(horizontalStyle ? 0 : width);
                if (horizontalStyle)
                {
                    group.ctrl.Bounds = new Rectangle(pos, 0, size.Width, Math.Max(size.Height, this.ClientSize.Height));
                    pos += size.Width + 2;
                }
                else
                {
                    group.ctrl.Bounds = new Rectangle(0, pos, width, size.Height);
                    pos += size.Height + 2;
                }
            }
        }
    }
}
