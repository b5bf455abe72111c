/*
 * Matches typed text against the names of every tool from the graphic window's tool groups,
 * case-insensitively. Matches are listed as "group > name" plus the hot key. matchedTools is
 * filled in step with the list box, so a selected row index picks the tool directly. Every key
 * except Return re-runs the search. Running a tool updates a static recent-string list that all
 * instances share. That list holds at most 20 entries, newest first, and is loaded into the combo
 * box.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool search window: typing part of a tool's name lists the matching tools with their hot
    /// keys; double-click or Return runs the tool. Recent search strings are kept (shared, saved
    /// with the user settings) and offered in the search box.
    /// </summary>
    public partial class ToolSearchControl : UserControl
    {
        /// <summary>
        /// The cap applies both when the list is loaded from settings and after each tool run.
        /// </summary>
        private const int MaxRecentStrings = 20;
        /// <summary>
        /// Static, so every instance of the control reads and writes the same list.
        /// </summary>
        private static ArrayList recentToolSearchStrings = new ArrayList();

        private AnimationDesignForm mainForm;
        /// <summary>
        /// Item i here is the tool behind row i of listBxNames.
        /// </summary>
        private ArrayList matchedTools = new ArrayList();

        public ToolSearchControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.FillRecentStrings();
        }

        /// <summary>
        /// Returns the live list itself, so changes made by a caller go straight into the shared
        /// list.
        /// </summary>
        public static ArrayList RecentToolSearchStrings
        {
            get { return recentToolSearchStrings; }
        }

        /// <summary>
        /// Non-string, null and empty entries are skipped. The first 20 valid entries are kept in
        /// their given order. Open controls do not refresh their combo items from this.
        /// </summary>
        public static void SetRecentToolSearchStrings(ArrayList strings)
        {
            recentToolSearchStrings = new ArrayList();
            foreach (object o in strings)
            {
                string s = o as string;
                if (!string.IsNullOrEmpty(s) && recentToolSearchStrings.Count < MaxRecentStrings)
                {
                    recentToolSearchStrings.Add(s);
                }
            }
        }

        /// <summary>
        /// The height of the search window, saved with the user settings.
        /// </summary>
        public int ToolSearchWindowHeight2
        {
            get { return this.Height; }
            // Heights below 60 are raised to 60. For example, a saved 20 becomes 60.
            set { this.Height = Math.Max(60, value); }
        }

        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
        }

        /// <summary>Every tool of the window's tool groups (RetrieveAllTools gives one list per group).</summary>
        private ArrayList AllTools()
        {
            ArrayList groups = new ArrayList();
            this.graphicWindow.RetrieveAllTools(groups);
            ArrayList tools = new ArrayList();
            // Each group entry is cast to ArrayList, and the tools are joined in group order.
            foreach (ArrayList group in groups)
            {
                tools.AddRange(group);
            }
            return tools;
        }

        /// <summary>
        /// The hot keys of the tool a menu item runs, or an empty string when none is set.
        /// </summary>
        public string RetrieveToolHotkeyString(MenuItem menuItem)
        {
            if (menuItem == null)
            {
                return string.Empty;
            }
            // The first tool whose relatedMenus contains the item wins.
            foreach (object o in this.AllTools())
            {
                ShortCutOperation tool = o as ShortCutOperation;
                if (tool != null && tool.relatedMenus != null && tool.relatedMenus.Contains(menuItem))
                {
                    return tool.GetHotKeyString(false);
                }
            }
            return string.Empty;
        }

        private void FillRecentStrings()
        {
            this.cmbxSearchInput.Items.Clear();
            foreach (string s in recentToolSearchStrings)
            {
                this.cmbxSearchInput.Items.Add(s);
            }
        }

        private void Search()
        {
            // Text that is only whitespace trims to empty, which leaves both lists cleared.
            string text = this.cmbxSearchInput.Text.Trim();
            this.matchedTools.Clear();
            this.listBxNames.Items.Clear();
            if (text.Length == 0)
            {
                return;
            }
            this.listBxNames.BeginUpdate();
            foreach (object o in this.AllTools())
            {
                ShortCutOperation tool = o as ShortCutOperation;
                // Tools that are not executable or have no name are skipped. For example, "ext"
                // matches "Extrude".
                if (tool != null && tool.executable && tool.toolName != null && tool.toolName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    this.matchedTools.Add(tool);
                    string hotkey = tool.GetHotKeyString(true);
                    this.listBxNames.Items.Add(tool.groupName + " > " + tool.toolName + (string.IsNullOrEmpty(hotkey) ? string.Empty : "  " + hotkey));
                }
            }
            this.listBxNames.EndUpdate();
        }

        private void cmbxSearchInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return always runs the top match, whatever row was selected before.
                if (this.listBxNames.Items.Count > 0)
                {
                    this.listBxNames.SelectedIndex = 0;
                    this.ExecuteSelected();
                }
            }
            else
            {
                // Arrow keys also end up here, and the rebuilt list drops the current selection.
                this.Search();
            }
        }

        private void cmbxSearchInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Search();
        }

        private void listBxNames_DoubleClick(object sender, EventArgs e)
        {
            this.ExecuteSelected();
        }

        /// <summary>
        /// Runs the chosen tool and moves the search string to the front of the recent list.
        /// </summary>
        private void ExecuteSelected()
        {
            int index = this.listBxNames.SelectedIndex;
            // A double-click with nothing selected gives -1 and does nothing.
            if (index < 0 || index >= this.matchedTools.Count)
            {
                return;
            }
            string text = this.cmbxSearchInput.Text.Trim();
            // Remove followed by Insert moves an existing string to the front without making a
            // duplicate. For example, running "b" on ["a","b","c"] gives ["b","a","c"]. Any
            // overflow is trimmed from the oldest end.
            recentToolSearchStrings.Remove(text);
            recentToolSearchStrings.Insert(0, text);
            while (recentToolSearchStrings.Count > MaxRecentStrings)
            {
                recentToolSearchStrings.RemoveAt(recentToolSearchStrings.Count - 1);
            }
            this.FillRecentStrings();
            // The search text is written back after the combo items are rebuilt.
            this.cmbxSearchInput.Text = text;
            this.graphicWindow.ExecuteTool(this.matchedTools[index], false);
        }
    }
}
