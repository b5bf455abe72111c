/*
 * Handles the context menu and dock-panel events of a user tool window: customization mode,
 * groups, buttons, window layout, colours, fonts, copy and paste, export and import. Every menu
 * handler first resolves its target through MenuButton or MenuGroup, which depend on
 * contextMenuFromObject being set before the menu opens. It then changes fields of this window or
 * of its groups and buttons, and ends with OnSettingChanged or a direct ButtonSettingChanged flag;
 * changes that affect how all windows draw go through RefreshAllWindows. Copy keeps only
 * references. Paste, export and import all go through an export DataSet, which MergeExported turns
 * back into groups and buttons through ApplyUserButtonToolSettings.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : UserControl
    {
        /// <summary>When false, imported tools whose idName matches an existing tool replace it; when true they come in as new tools.</summary>
        public static bool ImportToolsAsNew = false;

        #region Context objects
        /// <summary>The button the context menu works on: the one it was opened from, else the one selected in customization.</summary>
        private ToolButton MenuButton
        {
            get
            {
                // contextMenuFromObject may hold a button, a group or the window itself. Only a
                // button is used here; anything else falls back to the customization selection,
                // which may also be null.
                ToolButton tb = contextMenuFromObject as ToolButton;
                return (tb != null) ? tb : tbSelected;
            }
        }

        /// <summary>The group the context menu works on: the one it was opened from, else the group of MenuButton.</summary>
        private ToolGroup MenuGroup
        {
            get
            {
                // When the menu was opened from the window itself (see dockPane_MouseDown), both
                // casts fail, so the result comes from tbSelected's group, or is null when nothing
                // is selected.
                ToolGroup group = contextMenuFromObject as ToolGroup;
                if (group != null) return group;
                ToolButton tb = MenuButton;
                return (tb != null) ? tb.toolGroup : null;
            }
        }

        /// <summary>All user tool windows of the main form, or this one alone when no main form is known.</summary>
        private ArrayList AllWindows
        {
            get
            {
                // The instance's own mainForm wins over the static one. The form's list is
                // returned itself, not a copy, so callers must not change it.
                AnimationDesignForm form = (mainForm != null) ? mainForm : mainForm_Static;
                if (form != null && form.userToolWindowControls.Count > 0) return form.userToolWindowControls;
                // Without a form, or with an empty list, a one-element list is built so that
                // callers can always loop over at least this window.
                ArrayList list = new ArrayList();
                list.Add(this);
                return list;
            }
        }

        /// <summary>Lays out and repaints this window after a setting changed, and marks the settings as changed.</summary>
        private void OnSettingChanged()
        {
            // The flag is set before layout and repaint so the change is recorded even if either
            // of them throws.
            ButtonSettingChanged = true;
            this.RelocateControls();
            // Invalidate(true) also repaints the child controls (group and button controls), not
            // just this control's own surface.
            this.Invalidate(true);
        }

        /// <summary>
        /// Brings every listed window up to date after a change that affects how buttons look or
        /// how they show their checked state. Each button re-applies its check-state display first;
        /// then the window is laid out and repainted.
        /// </summary>
        private static void RefreshAllWindows(ArrayList windows)
        {
            // The loop variable is typed, so every entry of the list must be a
            // UserToolWindowControl or the cast throws.
            foreach (UserToolWindowControl w in windows)
            {
                foreach (ToolGroup group in w.toolGroups)
                    foreach (ToolButton tb in group.toolBtns)
                        tb.SetCheckStatePresenting();
                w.OnSettingChanged();
            }
        }

        /// <summary>
        /// Shows a colour dialog that starts on current with the custom-colour panel open. ok is
        /// true only when the user pressed OK; on cancel the unchanged current colour is returned,
        /// so callers test ok rather than comparing colours.
        /// </summary>
        private static Color PickColor(Color current, out bool ok)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = current;
                dlg.FullOpen = true;
                ok = dlg.ShowDialog() == DialogResult.OK;
                return ok ? dlg.Color : current;
            }
        }

        /// <summary>
        /// Returns the font chosen in a font dialog, or null on cancel. The dialog is preset to the
        /// given family, size and style when a Font can be built from them.
        /// </summary>
        private static Font PickFont(string family, FontStyle style, float size)
        {
            using (FontDialog dlg = new FontDialog())
            {
                // A family name that cannot be turned into a Font makes the constructor throw. The
                // exception is swallowed and the dialog opens on its own default font instead of
                // failing.
                try { dlg.Font = new Font(family, size, style); }
                catch { }
                return (dlg.ShowDialog() == DialogResult.OK) ? dlg.Font : null;
            }
        }

        /// <summary>
        /// Visual Basic's InputBox with the title as both prompt and caption; -1, -1 lets it choose
        /// its own position. It returns an empty string when cancelled, so callers treat "" as no
        /// change.
        /// </summary>
        private static string AskText(string title, string text)
        {
            return Microsoft.VisualBasic.Interaction.InputBox(title, title, text, -1, -1);
        }
        #endregion

        #region Dock panel
        /// <summary>A right click on the panel opens the customization menu for the window itself.</summary>
        void dockPane_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click opens the menu, and only while customization is allowed; other
            // buttons fall through to normal handling.
            if (e.Button != MouseButtons.Right || !UserToolWindowCustomizeEnabled) return;
            // Setting the window itself as the menu source makes MenuButton and MenuGroup fall
            // back to the customization selection. It must be set before InitializeMenus so the
            // menu is built for this source.
            contextMenuFromObject = this;
            InitializeMenus();
            SetMenuDropDownDirection(mnu_level_table);
            contextMenuStrip1.Show(Cursor.Position);
        }

        /// <summary>
        /// Closing the window while it is shown for the current mode remembers that the user closed
        /// it (WindowVisible then keeps it hidden); showing it again clears that.
        /// </summary>
        void dockPane_VisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
            if (e.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                // Only a close made by the user outside customization, while mode-based visibility
                // is on and the current mode matches the window's, is remembered. A close that
                // happens while the window is outside its mode is not.
                if (!InEditMode && modeVisibilityEnabled && IsInVisibleMode) closedInVisibleMode = true;
            }
            else if (e.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
            {
                // Any return to Visible forgets the earlier close, whatever made the window
                // visible.
                closedInVisibleMode = false;
            }
        }
        #endregion

        #region Customization mode
        private void enterCustomizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Entering customization honours the global switch, but exiting below does not, so a
            // window can always leave customization mode.
            if (!UserToolWindowCustomizeEnabled) return;
            // All windows are refreshed, not just this one, since buttons in each window change
            // how they present their checked state.
            inEditMode = true;
            RefreshAllWindows(AllWindows);
        }

        private void exitCustomizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            inEditMode = false;
            // The selection is cleared on exit so that later menu use outside customization does
            // not act on a stale selected button.
            tbSelected = null;
            RefreshAllWindows(AllWindows);
        }

        private void allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles whether buttons keep showing their checked state in customization; every
            // window is refreshed because each button re-reads it in SetCheckStatePresenting.
            showCheckStateInEditMode = !showCheckStateInEditMode;
            RefreshAllWindows(AllWindows);
        }

        private void buttonAutoCheckEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the value is toggled; nothing is laid out or repainted here.
            AutoCheckEnabled = !AutoCheckEnabled;
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAllWindows(AllWindows);
        }
        #endregion

        #region Group
        private void addGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The new group's caption is always set to "Group", whatever AddNewGroup gave it.
            ToolGroup group = AddNewGroup(MenuGroup);
            group.Text = "Group";
            OnSettingChanged();
        }

        private void removeGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The group to remove may come from the menu source or from the selected button's
            // group; with neither there is nothing to do.
            ToolGroup group = MenuGroup;
            if (group == null) return;
            // The default button is No (Button2), so pressing Enter by accident keeps the group.
            if (MessageBox.Show("Remove the group \"" + group.Text + "\" and all its buttons?", "Remove Group",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
            // References to the group, or to a button in it, are dropped before the control is
            // disposed, so selection and group paste never point at a disposed control.
            if (tbSelected != null && tbSelected.toolGroup == group) tbSelected = null;
            if (clipboardToolGroupInternal == group) clipboardToolGroupInternal = null;
            toolGroups.Remove(group);
            // The group's control is taken out of this window before it is disposed, so the
            // window's control collection never holds a disposed child.
            this.Controls.Remove(group.ctrl);
            group.ctrl.Dispose();
            OnSettingChanged();
        }

        private void renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup group = MenuGroup;
            if (group == null) return;
            // Cancel returns "" and is ignored like an empty name; an unchanged name also skips
            // the relayout.
            string name = AskText("Rename Group", group.Text);
            if (name == null || name.Length == 0 || name == group.Text) return;
            group.Text = name;
            OnSettingChanged();
        }

        private void getGroupIdToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup group = MenuGroup;
            if (group == null) return;
            // The ID goes to the system clipboard, not to this window's internal copy buffer.
            // "\r\r" puts the notice two lines below the ID.
            Clipboard.SetText(group.Id);
            MessageBox.Show(group.Id + "\r\r(copied to the clipboard)", "Group ID");
        }

        private void hideGroupCaptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup group = MenuGroup;
            if (group == null) return;
            group.CaptionHidden = !group.CaptionHidden;
            OnSettingChanged();
        }

        private void groupCollapsedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup group = MenuGroup;
            if (group == null) return;
            group.Collapsed = !group.Collapsed;
            OnSettingChanged();
        }

        private void groupHidenAllTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup group = MenuGroup;
            if (group == null) return;
            // Only the flag is toggled; how it is applied at layout time is left to the layout
            // code.
            group.hiddenAllTime = !group.hiddenAllTime;
            OnSettingChanged();
        }

        /// <summary>
        /// Applies one or both settings to every group of this window and relays it out once. A
        /// null argument leaves that setting alone, e.g. (true, null) collapses every group and
        /// keeps each caption state.
        /// </summary>
        private void SetAllGroups(bool? collapsed, bool? captionHidden)
        {
            foreach (ToolGroup group in toolGroups)
            {
                if (collapsed.HasValue) group.Collapsed = collapsed.Value;
                if (captionHidden.HasValue) group.CaptionHidden = captionHidden.Value;
            }
            OnSettingChanged();
        }

        private void collapseAllGroupsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllGroups(true, null); }
        private void expandAllGroupsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllGroups(false, null); }
        private void hideAllGroupCaptionsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllGroups(null, true); }
        private void unhideAllGroupCaptionsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllGroups(null, false); }

        /// <summary>Sets the mode in which the menu's group is shown (Group Visible Mode) or enabled (Group Enabled Mode).</summary>
        private void SetGroupMode(ElementType type, bool enabledMode)
        {
            // enabledMode picks which field is set: elementEnableType for the "enabled" submenu
            // (items ending in 1 below), elementType for the "visible" submenu.
            ToolGroup group = MenuGroup;
            if (group == null) return;
            if (enabledMode) group.elementEnableType = type;
            else group.elementType = type;
            OnSettingChanged();
        }

        private void allModesToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.AllModes, false); }
        private void subobjectModesToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Subobjects, false); }
        private void objectModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Object, false); }
        private void meshModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Mesh, false); }
        private void polygonModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Polygon, false); }
        private void edgeModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Edge, false); }
        private void vertexModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Vertex, false); }
        private void splineVertexModeToolStripMenuItem_Click(object sender, EventArgs e) { SetGroupMode(ElementType.SplineVertex, false); }
        private void allModesToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.AllModes, true); }
        private void subobjectModesToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Subobjects, true); }
        private void objectModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Object, true); }
        private void meshModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Mesh, true); }
        private void polygonModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Polygon, true); }
        private void edgeModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Edge, true); }
        private void vertexModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.Vertex, true); }
        private void splineVertexModeToolStripMenuItem1_Click(object sender, EventArgs e) { SetGroupMode(ElementType.SplineVertex, true); }
        #endregion

        #region Button
        /// <summary>
        /// Adds count new buttons to the menu's group. With no group known, it uses the last group
        /// of the window, or creates a group named "Group" first when the window has none, so
        /// buttons always have a home.
        /// </summary>
        private void AddButtons(int count)
        {
            ToolGroup group = MenuGroup;
            if (group == null)
            {
                if (toolGroups.Count == 0) { group = AddNewGroup(null); group.Text = "Group"; }
                else group = (ToolGroup)toolGroups[toolGroups.Count - 1];
            }
            // Buttons are added one by one, and the window is relaid out once at the end, not once
            // per button.
            for (int i = 0; i < count; i++) AddNewToolButton(group, false);
            OnSettingChanged();
        }

        private void addButtonToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(1); }
        private void add1BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(1); }
        private void add2BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(2); }
        private void add3BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(3); }
        private void add4BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(4); }
        private void add5BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(5); }
        private void add10BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(10); }
        private void add20BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(20); }
        private void add40BtnToolStripMenuItem_Click(object sender, EventArgs e) { AddButtons(40); }

        private void removeButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removing a button unlinks it from every list and reference that can hold it, and
            // only then disposes its control.
            ToolButton tb = MenuButton;
            if (tb == null) return;
            tb.toolGroup.toolBtns.Remove(tb);
            // The button may still be queued in waitingToAddBtns, so it is taken out there too or
            // it could be added back later.
            tb.toolGroup.waitingToAddBtns.Remove(tb);
            tb.toolGroup.ctrl.Controls.Remove(tb.ctrl);
            activeToolDisplayButtons.Remove(tb);
            if (activeToolDisplayButton == tb) activeToolDisplayButton = null;
            if (clipboardToolButtonInternal == tb) clipboardToolButtonInternal = null;
            if (tbSelected == tb) tbSelected = null;
            // The hover state is cleared in both fields together, so no later hover handling works
            // on a disposed control.
            if (UnderCursorToolButton == tb) { UnderCursorToolButton = null; UnderCursorButton = null; }
            tb.ctrl.Dispose();
            OnSettingChanged();
        }

        private void buttonVisibleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            // Only the button's visible2 flag changes; how visibility is applied is left to layout
            // in OnSettingChanged.
            tb.visible2 = !tb.visible2;
            OnSettingChanged();
        }

        private void getButtonIDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            // As with group IDs, this copies to the system clipboard and shows the ID with the
            // notice two lines below.
            Clipboard.SetText(tb.strID);
            MessageBox.Show(tb.strID + "\r\r(copied to the clipboard)", "Button ID");
        }

        private void setAsActiveToolDisplayButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            tb.isDisplayBtn = !tb.isDisplayBtn;
            // Keeps activeToolDisplayButtons in step with the flag: added once when turned on
            // (Contains prevents duplicates), removed when turned off.
            if (tb.isDisplayBtn) { if (!activeToolDisplayButtons.Contains(tb)) activeToolDisplayButtons.Add(tb); }
            else activeToolDisplayButtons.Remove(tb);
            // The button's text setting is re-applied because being a display button changes what
            // the button shows.
            tb.UpdateTextSetting();
            OnSettingChanged();
        }

        private void setAsViewNavigationButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            tb.isViewNavigationBtn = !tb.isViewNavigationBtn;
            OnSettingChanged();
        }

        private void setAsStreamLineToolStickyButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            tb.isStreamLineToolStickyBtn = !tb.isStreamLineToolStickyBtn;
            OnSettingChanged();
        }

        private void toolTipEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            if (tb == null) return;
            // Tooltips do not affect layout, so only the settings flag is set, with no relayout or
            // repaint.
            tb.ToolTipEnabled = !tb.ToolTipEnabled;
            ButtonSettingChanged = true;
        }

        /// <summary>
        /// Works on every button in every group of this window. A null enabled leaves each button's
        /// switch as it is; removeUserText empties the user tooltip text.
        /// </summary>
        private void SetAllToolTips(bool? enabled, bool removeUserText)
        {
            foreach (ToolGroup group in toolGroups)
                foreach (ToolButton tb in group.toolBtns)
                {
                    if (enabled.HasValue) tb.ToolTipEnabled = enabled.Value;
                    if (removeUserText) tb.ToolTip = string.Empty;
                }
            ButtonSettingChanged = true;
        }

        private void enableAllButtonToolTipsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllToolTips(true, false); }
        private void disableAllButtonToolTipsToolStripMenuItem_Click(object sender, EventArgs e) { SetAllToolTips(false, false); }

        private void removeAllUserDefinedToolTipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Default No, as with the other destructive actions; only tooltip text is cleared, the
            // enabled switches stay as they are.
            if (MessageBox.Show("Remove the user defined tooltips of all buttons in this window?", "Remove Tooltips",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
            SetAllToolTips(null, true);
        }
        #endregion

        #region Window
        private void renamWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The window name lives on the dock panel, so without a panel there is nothing to
            // rename.
            if (dockPanel == null) return;
            string name = AskText("Rename Window", dockPanel.Text);
            // Cancel (""), an empty name or the same name changes nothing.
            if (name == null || name.Length == 0 || name == dockPanel.Text) return;
            dockPanel.Text = name;
            ButtonSettingChanged = true;
        }

        private void verticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Orientation changes the whole layout, so the window is relaid out, unlike the
            // dock-panel options below.
            horizontalStyle = false;
            OnSettingChanged();
        }

        private void horizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            horizontalStyle = true;
            OnSettingChanged();
        }

        private void scrollBarsHiddenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dockPanel == null) return;
            // Toggles automatic scroll bars on the panel's container; the settings flag records
            // the new state.
            dockPanel.ControlContainer.AutoScroll = !dockPanel.ControlContainer.AutoScroll;
            ButtonSettingChanged = true;
        }

        private void toggleControlBoxVisibleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The field toggles even without a dock panel so the saved setting still changes; the
            // panel's three caption buttons are set only when a panel exists.
            controlBoxVisible = !controlBoxVisible;
            if (dockPanel != null)
            {
                dockPanel.Options.ShowAutoHideButton = controlBoxVisible;
                dockPanel.Options.ShowCloseButton = controlBoxVisible;
                dockPanel.Options.ShowMaximizeButton = controlBoxVisible;
            }
            ButtonSettingChanged = true;
        }

        private void windowVisibleModeEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Turning mode-based visibility on or off also forgets any earlier user close, so that
            // close does not keep the window hidden under the new setting.
            modeVisibilityEnabled = !modeVisibilityEnabled;
            closedInVisibleMode = false;
            ButtonSettingChanged = true;
        }

        private void windowAutoResizeEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            autoResizeEnabled = !autoResizeEnabled;
            ButtonSettingChanged = true;
        }

        /// <summary>Sets the modeling mode in which the window is shown (Window Visible Mode).</summary>
        private void SetWindowMode(ElementType type)
        {
            // Changing the window's mode also clears closedInVisibleMode, for the same reason as
            // turning mode visibility on or off.
            elementType = type;
            closedInVisibleMode = false;
            ButtonSettingChanged = true;
        }

        private void windowAllModes_Click(object sender, EventArgs e) { SetWindowMode(ElementType.AllModes); }
        private void windowSubobjectMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Subobjects); }
        private void windowObjectMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Object); }
        private void windowMeshMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Mesh); }
        private void windowPolygonMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Polygon); }
        private void windowEdgeMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Edge); }
        private void windowVertexMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.Vertex); }
        private void windowSplineVertexMode_Click(object sender, EventArgs e) { SetWindowMode(ElementType.SplineVertex); }

        /// <summary>Span "Auto": the layout follows the window size.</summary>
        private void autoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Zero is the value that means no fixed span.
            span = 0;
            OnSettingChanged();
        }

        /// <summary>Span "Freeze": the layout keeps the current extent of the window.</summary>
        private void freezeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The extent measured depends on orientation: a horizontal window stores its height, a
            // vertical one its width. E.g. horizontal with a 300×120 client area gives span = 120.
            span = horizontalStyle ? this.ClientSize.Height : this.ClientSize.Width;
            OnSettingChanged();
        }

        private void clearWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Default No. Display buttons are unlisted before the groups go, so
            // activeToolDisplayButtons never keeps buttons of a cleared window.
            if (MessageBox.Show("Remove all groups and buttons of this window?", "Clear Window",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
            foreach (ToolGroup group in toolGroups)
                foreach (ToolButton tb in group.toolBtns) activeToolDisplayButtons.Remove(tb);
            toolGroups.Clear();
            // Controls.Clear removes every child control of this window, not only group controls.
            this.Controls.Clear();
            tbSelected = null;
            OnSettingChanged();
        }

        /// <summary>
        /// Asks for a scale factor as text in invariant culture. Cancel ("") or text that does not
        /// parse returns current unchanged; a number is clamped to 0.25–4. E.g. "10" gives 4, "0.1"
        /// gives 0.25, and "1,5" fails to parse (Float style allows no thousands separator) and
        /// keeps current.
        /// </summary>
        private static float AskScale(string title, float current)
        {
            string s = AskText(title, current.ToString(System.Globalization.CultureInfo.InvariantCulture));
            float value;
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, e.g. "1.5" or
            // "2e-1".
            if (!float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) return current;
            return Math.Max(0.25f, Math.Min(4.0f, value));
        }

        private void contentScaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            float value = AskScale("Content Scale", ContentScaleSet);
            // An unchanged value, including cancel, skips the refresh of every window.
            if (value == ContentScaleSet) return;
            ContentScaleSet = value;
            RefreshAllWindows(AllWindows);
        }

        private void tooltipScaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike content scale, the tooltip scale is always written back, even unchanged, and
            // content scale is no longer used for tooltips from then on.
            float value = AskScale("Tooltip Scale", TooltipScaleInternal);
            UseContentScaleAsTooltipScale = false;
            TooltipScale = value;
            ButtonSettingChanged = true;
        }
        #endregion

        #region Colours and fonts
        private void buttonHighlightColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool ok; Color c = PickColor(BtnHighlightColor, out ok);
            // Every window is refreshed only when the user pressed OK; cancel leaves everything
            // untouched.
            if (ok) { BtnHighlightColor = c; RefreshAllWindows(AllWindows); }
        }

        private void buttonCheckedColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool ok; Color c = PickColor(BtnCheckedColor, out ok);
            if (ok) { BtnCheckedColor = c; RefreshAllWindows(AllWindows); }
        }

        private void showMouseActionIndicationMarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every window is refreshed, since buttons in all windows may draw the indication
            // mark.
            ShowMouseActionIndication = !ShowMouseActionIndication;
            RefreshAllWindows(AllWindows);
        }

        private void mouseActionIndicationMarkColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool ok; Color c = PickColor(MouseActionIndicationColor, out ok);
            if (ok) { MouseActionIndicationColor = c; RefreshAllWindows(AllWindows); }
        }

        private void useMainFormColorSchemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every window is redrawn under the new scheme choice; the ButtonOnly variant below is
            // a separate flag and is toggled on its own.
            UseMainFormScheme = !UseMainFormScheme;
            RefreshAllWindows(AllWindows);
        }

        private void useMainFormColorSchemeButtonOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UseMainFormScheme_ButtonOnly = !UseMainFormScheme_ButtonOnly;
            RefreshAllWindows(AllWindows);
        }

        /// <summary>Lets the user pick a new value for a window-level colour; groups sharing it follow.</summary>
        private void PickWindowColor(ReferenceColor rc)
        {
            // The colour is changed inside the shared ReferenceColor object, not replaced, so
            // every group holding the same object takes the new colour.
            bool ok; Color c = PickColor(rc.color, out ok);
            if (ok) { rc.color = c; OnSettingChanged(); }
        }

        private void backColorToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(backColor); }
        /// <summary>
        /// The reset handlers also write into the shared objects in place, so groups that share
        /// them follow; groups with their own objects do not.
        /// </summary>
        private void resetBackColorToolStripMenuItem_Click(object sender, EventArgs e) { backColor.color = SystemColors.Control; OnSettingChanged(); }
        private void foreColorToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(foreColor); }
        private void resetForeColorToolStripMenuItem_Click(object sender, EventArgs e) { foreColor.color = Color.Black; OnSettingChanged(); }
        private void titleForeColorToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(foreColorTitle); }
        private void resetTitleForeColorToolStripMenuItem_Click(object sender, EventArgs e) { foreColorTitle.color = Color.DimGray; OnSettingChanged(); }
        private void setGroupBackColorToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(groupBackColor); }
        private void setGroupBackColo2ToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(groupBackColor2); }
        private void setGroupCaptionColoToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(groupBackColorCaption); }
        private void setGroupCaptionColo2ToolStripMenuItem_Click(object sender, EventArgs e) { PickWindowColor(groupBackColorCaption2); }

        private void resetGroupBackCaptionColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes the window's four group back and caption colours in place; groups that have
            // their own ReferenceColor objects keep their colours.
            groupBackColor.color = Color.WhiteSmoke;
            groupBackColor2.color = Color.Gainsboro;
            groupBackColorCaption.color = Color.White;
            groupBackColorCaption2.color = Color.WhiteSmoke;
            OnSettingChanged();
        }

        /// <summary>Makes group share the window's back and caption colours again.</summary>
        private void ResetGroupBackCaptionColors(ToolGroup group)
        {
            // The group gets the window's own objects, not copies, so later window-level colour
            // changes reach this group again.
            group.groupBackColor = groupBackColor;
            group.groupBackColor2 = groupBackColor2;
            group.groupBackColorCaption = groupBackColorCaption;
            group.groupBackColorCaption2 = groupBackColorCaption2;
        }

        private void resetIndividualGroupBackCaptionColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every group in the window goes back to sharing the window's back and caption
            // colours.
            foreach (ToolGroup group in toolGroups) ResetGroupBackCaptionColors(group);
            OnSettingChanged();
        }

        /// <summary>Gives the menu's group its own colour, picked by the user, in place of the shared one.</summary>
        private ReferenceColor PickGroupColor(ReferenceColor current)
        {
            // On OK a new ReferenceColor is returned, so the group stops sharing the window's
            // object and window-level changes no longer reach it. On cancel the same object comes
            // back, so sharing is kept.
            bool ok; Color c = PickColor(current.color, out ok);
            if (!ok) return current;
            // The flag is set only when a colour was chosen; the callers' OnSettingChanged sets it
            // in any case.
            ButtonSettingChanged = true;
            return new ReferenceColor(c);
        }

        private void IndividualGroupBackColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.groupBackColor = PickGroupColor(g.groupBackColor); OnSettingChanged();
        }

        private void IndividualGroupBackColor2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.groupBackColor2 = PickGroupColor(g.groupBackColor2); OnSettingChanged();
        }

        private void IndividualGroupCaptionColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.groupBackColorCaption = PickGroupColor(g.groupBackColorCaption); OnSettingChanged();
        }

        private void IndividualGroupCaptionColor2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.groupBackColorCaption2 = PickGroupColor(g.groupBackColorCaption2); OnSettingChanged();
        }

        private void ResetIndividualGroupBackCaptionColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            ResetGroupBackCaptionColors(g); OnSettingChanged();
        }

        private void groupForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.foreColor = PickGroupColor(g.foreColor); OnSettingChanged();
        }

        private void resetGroupForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            // Reassigning the window's own object, not a copy, makes the group share the window's
            // text colour again.
            g.foreColor = foreColor; OnSettingChanged();
        }

        private void groupTitleForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.foreColorTitle = PickGroupColor(g.foreColorTitle); OnSettingChanged();
        }

        private void resetGroupTitleForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.foreColorTitle = foreColorTitle; OnSettingChanged();
        }

        private void groupFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            Font f = PickFont(g.fontFamilyName, g.fontStyle, g.fontSize);
            if (f == null) return;
            // The font is stored as family name, style and size rather than as a Font object; the
            // dialog's Font object is not kept.
            g.fontFamilyName = f.FontFamily.Name; g.fontStyle = f.Style; g.fontSize = f.Size;
            OnSettingChanged();
        }

        private void resetGroupFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            // Copies the window's current three font values; the group has no link to them, so
            // later window font changes reach it only through the equality test in SetWindowFont.
            g.fontFamilyName = fontFamilyName; g.fontStyle = fontStyle; g.fontSize = fontSize;
            OnSettingChanged();
        }

        private void groupTitleFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            Font f = PickFont(g.fontFamilyNameTitle, g.fontStyleTitle, g.fontSizeTitle);
            if (f == null) return;
            g.fontFamilyNameTitle = f.FontFamily.Name; g.fontStyleTitle = f.Style; g.fontSizeTitle = f.Size;
            OnSettingChanged();
        }

        private void resetGroupTitleFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            g.fontFamilyNameTitle = fontFamilyNameTitle; g.fontStyleTitle = fontStyleTitle; g.fontSizeTitle = fontSizeTitle;
            OnSettingChanged();
        }

        /// <summary>
        /// Sets the window-level button font; groups that still used the previous window font follow,
        /// groups with a font of their own keep it.
        /// </summary>
        private void SetWindowFont(string family, FontStyle style, float size)
        {
            foreach (ToolGroup g in toolGroups)
            {
                // A group counts as following the window when all three of its values equal the
                // window's old font. E.g. window and group A in Tahoma 8.25 Regular, group B in
                // Arial 10: a new window font of Verdana 9 moves A to Verdana 9 and leaves B. A
                // group set on purpose to the window's font follows too.
                if (g.fontFamilyName == fontFamilyName && g.fontStyle == fontStyle && g.fontSize == fontSize)
                { g.fontFamilyName = family; g.fontStyle = style; g.fontSize = size; }
            }
            // The window fields are written only after the loop, because the loop compares against
            // the old values.
            fontFamilyName = family; fontStyle = style; fontSize = size;
            OnSettingChanged();
        }

        /// <summary>Same as SetWindowFont for the group title font.</summary>
        private void SetWindowTitleFont(string family, FontStyle style, float size)
        {
            foreach (ToolGroup g in toolGroups)
            {
                // Same test as SetWindowFont, on the three title fields.
                if (g.fontFamilyNameTitle == fontFamilyNameTitle && g.fontStyleTitle == fontStyleTitle && g.fontSizeTitle == fontSizeTitle)
                { g.fontFamilyNameTitle = family; g.fontStyleTitle = style; g.fontSizeTitle = size; }
            }
            // As in SetWindowFont, written after the loop so the comparison uses the old title
            // font.
            fontFamilyNameTitle = family; fontStyleTitle = style; fontSizeTitle = size;
            OnSettingChanged();
        }

        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Font f = PickFont(fontFamilyName, fontStyle, fontSize);
            if (f != null) SetWindowFont(f.FontFamily.Name, f.Style, f.Size);
        }

        private void resetFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The reset target is the Windows Forms default control font, not a stored default.
            Font d = System.Windows.Forms.Control.DefaultFont;
            SetWindowFont(d.FontFamily.Name, d.Style, d.Size);
        }

        private void titleFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Font f = PickFont(fontFamilyNameTitle, fontStyleTitle, fontSizeTitle);
            if (f != null) SetWindowTitleFont(f.FontFamily.Name, f.Style, f.Size);
        }

        private void resetTitleFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The title default is set as fixed values: Arial, bold, 8.25.
            SetWindowTitleFont("Arial", FontStyle.Bold, 8.25f);
        }

        private void resetAllIndividualGroupForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each group gets the window's own object again, so it shares the window's text colour
            // again.
            foreach (ToolGroup g in toolGroups) g.foreColor = foreColor;
            OnSettingChanged();
        }

        private void resetAllIndividualGroupFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The values are copied, so the group's font equals the window's and SetWindowFont
            // will move it along later.
            foreach (ToolGroup g in toolGroups) { g.fontFamilyName = fontFamilyName; g.fontStyle = fontStyle; g.fontSize = fontSize; }
            OnSettingChanged();
        }

        private void resetAllIndividualGroupTitleForeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolGroup g in toolGroups) g.foreColorTitle = foreColorTitle;
            OnSettingChanged();
        }

        private void resetAllIndividualGroupTitleFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolGroup g in toolGroups) { g.fontFamilyNameTitle = fontFamilyNameTitle; g.fontStyleTitle = fontStyleTitle; g.fontSizeTitle = fontSizeTitle; }
            OnSettingChanged();
        }

        /// <summary>Window defaults for text colours and fonts, and every group back on them.</summary>
        private void resetAllForeColorAndFontSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Colours are written in place, so groups still sharing these objects change at once;
            // the loop below then makes every group share them.
            foreColor.color = Color.Black;
            foreColorTitle.color = Color.DimGray;
            // The title font defaults match resetTitleFontToolStripMenuItem_Click, and the button
            // font default matches resetFontToolStripMenuItem_Click.
            Font d = System.Windows.Forms.Control.DefaultFont;
            fontFamilyName = d.FontFamily.Name; fontStyle = d.Style; fontSize = d.Size;
            fontFamilyNameTitle = "Arial"; fontStyleTitle = FontStyle.Bold; fontSizeTitle = 8.25f;
            foreach (ToolGroup g in toolGroups)
            {
                g.foreColor = foreColor; g.foreColorTitle = foreColorTitle;
                g.fontFamilyName = fontFamilyName; g.fontStyle = fontStyle; g.fontSize = fontSize;
                g.fontFamilyNameTitle = fontFamilyNameTitle; g.fontStyleTitle = fontStyleTitle; g.fontSizeTitle = fontSizeTitle;
            }
            OnSettingChanged();
        }

        /// <summary>"Window Level Group Settings / Reset All": text appearance and back colours of the window and all its groups.</summary>
        private void resetAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Order matters: window colours and fonts are reset first, then the window's back
            // colours are reset in place, and only then is every group pointed back at those
            // shared objects.
            resetAllForeColorAndFontSettingsToolStripMenuItem_Click(sender, e);
            resetGroupBackCaptionColorsToolStripMenuItem_Click(sender, e);
            resetIndividualGroupBackCaptionColorsToolStripMenuItem_Click(sender, e);
        }
        #endregion

        #region Copy, paste, export, import
        private void copyGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copy keeps references, not a snapshot: paste exports the source when it runs, so it
            // reflects the state at paste time. Only one of group or button is kept at a time.
            ToolGroup g = MenuGroup; if (g == null) return;
            clipboardUserToolWindowControl = this;
            clipboardToolGroupInternal = g;
            clipboardToolButtonInternal = null;
        }

        private void copyButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton; if (tb == null) return;
            clipboardUserToolWindowControl = this;
            // Clearing the group slot makes a later group paste do nothing until a group is copied
            // again.
            clipboardToolButtonInternal = tb;
            clipboardToolGroupInternal = null;
        }

        private void copyWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With both slots empty, only the source window is remembered; pasteWindow reads it
            // from there.
            clipboardUserToolWindowControl = this;
            clipboardToolGroupInternal = null;
            clipboardToolButtonInternal = null;
        }

        /// <summary>Exports the given groups of source into a new data set.</summary>
        private static DataSet ExportGroups(UserToolWindowControl source, ArrayList groups, bool isWholeWindowCopy)
        {
            // The caller owns the returned DataSet and disposes it; every caller here does so with
            // using.
            DataSet ds = new DataSet();
            ExportUserButtonToolSettings(ds, groups, source, isWholeWindowCopy);
            return ds;
        }

        /// <summary>A one-button group for exporting or copying a single button; the button stays where it is.</summary>
        private static ArrayList SingleButtonGroups(ToolButton tb)
        {
            // The temporary group is made for the button's own window. Its caption and ID are
            // copied so the export carries the group context.
            ToolGroup temp = new ToolGroup(tb.userToolWindowControl);
            temp.Text = tb.toolGroup.Text;
            temp.Id = tb.toolGroup.Id;
            // The button is added to the temporary list only; its toolGroup still points at its
            // real group, which keeps it. Callers dispose the temporary group's control after use.
            temp.toolBtns.Add(tb);
            ArrayList groups = new ArrayList();
            groups.Add(temp);
            return groups;
        }

        private void pasteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Requires a copied group. With no menu group, MergeExported puts the pasted group at
            // the end.
            if (clipboardUserToolWindowControl == null || clipboardToolGroupInternal == null) return;
            ArrayList groups = new ArrayList();
            groups.Add(clipboardToolGroupInternal);
            using (DataSet ds = ExportGroups(clipboardUserToolWindowControl, groups, false))
                MergeExported(ds, null, false, MenuGroup, null);
        }

        private void pasteButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (clipboardUserToolWindowControl == null || clipboardToolButtonInternal == null) return;
            // A button can only be pasted into a group; without one the paste is dropped.
            ToolGroup into = MenuGroup;
            if (into == null) return;
            ArrayList groups = SingleButtonGroups(clipboardToolButtonInternal);
            using (DataSet ds = ExportGroups(clipboardUserToolWindowControl, groups, false))
                MergeExported(ds, null, false, null, into);
            ((ToolGroup)groups[0]).ctrl.Dispose();
        }

        private void pasteWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UserToolWindowControl source = clipboardUserToolWindowControl;
            // A window cannot be pasted onto itself, which would replace its contents with its own
            // export.
            if (source == null || source == this) return;
            if (MessageBox.Show("Replace the contents of this window with the copied window?", "Paste Window",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
            using (DataSet ds = ExportGroups(source, source.toolGroups, true))
                MergeExported(ds, null, true, null, null);
        }

        private void ExportToFile(ArrayList groups, bool isWholeWindowCopy)
        {
            // The dialog opens in the document's app-data folder with an XML filter; its other
            // arguments are passed as they stand.
            MySaveFileDialog dlg = new MySaveFileDialog(true, null, graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml", 0, false);
            if (dlg.ShowMyDialog() != DialogResult.OK) return;
            using (DataSet ds = ExportGroups(this, groups, isWholeWindowCopy))
                ds.WriteXml(dlg.FileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Only a whole-window export is flagged so that importing it replaces a window.
        /// </summary>
        private void exportWindowToolStripMenuItem_Click(object sender, EventArgs e) { ExportToFile(toolGroups, true); }

        private void exportGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            ArrayList groups = new ArrayList();
            groups.Add(g);
            ExportToFile(groups, false);
        }

        private void exportButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton; if (tb == null) return;
            ArrayList groups = SingleButtonGroups(tb);
            // As with paste, the temporary one-button group is disposed once the file is written.
            ExportToFile(groups, false);
            ((ToolGroup)groups[0]).ctrl.Dispose();
        }

        /// <summary>
        /// null as the target group means window-level import; see ImportUserButtonToolSettings.
        /// </summary>
        private void importWindowToolStripMenuItem_Click(object sender, EventArgs e) { Import(this, null); }

        private void importGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolGroup g = MenuGroup; if (g == null) return;
            // The chosen group is passed as the target, so the import never counts as
            // whole-window.
            Import(this, g);
        }

        /// <summary>
        /// Brings an exported file's tools (stream-line and composite) in first, so the buttons can
        /// refer to them under their possibly renamed IDs, then adds its groups and buttons:
        /// into tgToImportInto when given, otherwise to the window, a whole-window export
        /// replacing the window's contents.
        /// </summary>
        private static void ImportUserButtonToolSettings(DataSet ds, UserToolWindowControl userToolWindowControl, ToolGroup tgToImportInto)
        {
            // Collects old tool ID → new ID pairs from both tool imports; MergeExported uses it to
            // rename the buttons' tool references.
            Hashtable oldID_newID_table = new Hashtable();
            ImportStreamLineTools(ds, new ArrayList(), oldID_newID_table, userToolWindowControl);
            ImportCompositeTools(ds, new ArrayList(), oldID_newID_table, userToolWindowControl);
            DataTable windowTable = ds.Tables[WindowTableExportName];
            // Whole-window replacement needs all of these: no target group, a window table with a
            // first row, an IsWholeWindowCopy column, and a real bool true in it. A missing column
            // or a DBNull value counts as a partial import.
            bool whole = tgToImportInto == null && windowTable != null && windowTable.Rows.Count > 0
                && windowTable.Columns.Contains("IsWholeWindowCopy") && windowTable.Rows[0]["IsWholeWindowCopy"] is bool
                && (bool)windowTable.Rows[0]["IsWholeWindowCopy"];
            userToolWindowControl.MergeExported(ds, oldID_newID_table, whole, null, tgToImportInto);
        }

        /// <summary>
        /// Adds the groups of an export data set to this window. The export tables are turned into
        /// the saved-settings form ApplyUserButtonToolSettings reads (window 0), with tool names
        /// renamed through oldID_newID_table. wholeWindow replaces the window; otherwise the new
        /// groups go after insertAfter (or at the end), or their buttons into intoGroup, with new IDs.
        /// </summary>
        private void MergeExported(DataSet exported, Hashtable oldID_newID_table, bool wholeWindow, ToolGroup insertAfter, ToolGroup intoGroup)
        {
            // Without group and button tables there is nothing to add; a missing window table is
            // allowed and replaced by an empty one.
            DataTable w = exported.Tables[WindowTableExportName], g = exported.Tables[GroupTableExportName], b = exported.Tables[ButtonTableExportName];
            if (g == null || b == null) return;
            DataSet ds = new DataSet();
            // Tables are copied, so the caller's exported set is left unchanged and the same set
            // could be merged again.
            DataTable[] tables = { w != null ? w.Copy() : new DataTable(), g.Copy(), b.Copy() };
            string[] names = { "WindowTable", "GroupTable", "ButtonTable" };
            for (int t = 0; t < 3; t++)
            {
                tables[t].TableName = names[t];
                // Every row is marked as window 0, which is the window index passed to
                // ApplyUserButtonToolSettings below.
                if (!tables[t].Columns.Contains("Window")) tables[t].Columns.Add(new DataColumn("Window", typeof(int)));
                foreach (DataRow row in tables[t].Rows) row["Window"] = 0;
                ds.Tables.Add(tables[t]);
            }
            // A partial import keeps this window's own settings: without a window row only groups and buttons are applied.
            if (!wholeWindow) tables[0].Rows.Clear();
            // Only columns ToolName0 … ToolName(NumUserTools − 1) are checked. A string value that
            // is a key of the table is replaced by its new ID; other values, and columns that are
            // missing, stay as they are.
            if (oldID_newID_table != null && oldID_newID_table.Count > 0)
            {
                foreach (DataRow row in tables[2].Rows)
                    for (int i = 0; i < ToolButton.NumUserTools; i++)
                    {
                        string col = "ToolName" + i;
                        if (tables[2].Columns.Contains(col) && row[col] is string && oldID_newID_table.ContainsKey(row[col]))
                            row[col] = oldID_newID_table[row[col]];
                    }
            }

            // A snapshot of the groups before applying; the code below treats the groups in
            // toolGroups after the call as the imported ones.
            ArrayList oldGroups = new ArrayList(toolGroups);
            ApplyUserButtonToolSettings(0, ds, !wholeWindow);
            // The working set is disposed right after applying; the new groups have already been
            // built from it.
            ds.Dispose();
            if (!wholeWindow)
            {
                // The existing groups and their controls are put back first, then the imported
                // groups are placed among them.
                ArrayList imported = new ArrayList(toolGroups);
                toolGroups.Clear();
                this.Controls.Clear();
                foreach (ToolGroup group in oldGroups) { toolGroups.Add(group); this.Controls.Add(group.ctrl); }
                // E.g. groups A, B, C with insertAfter B gives index 2, and imported X, Y end up
                // as A, B, X, Y, C. If insertAfter is not found, IndexOf gives −1, index 0, and
                // the test below sends the groups to the end.
                int index = (insertAfter != null) ? toolGroups.IndexOf(insertAfter) + 1 : toolGroups.Count;
                if (index <= 0) index = toolGroups.Count;
                foreach (ToolGroup group in imported)
                {
                    // New GUIDs keep pasted buttons from sharing IDs with their sources, since IDs
                    // are used, for example, to match saved images.
                    foreach (ToolButton tb in group.toolBtns) tb.strID = Guid.NewGuid().ToString();
                    if (intoGroup != null)
                    {
                        foreach (ToolButton tb in group.toolBtns)
                        {
                            // The buttons are moved into the target group, list and control both.
                            // The emptied carrier group is then disposed and never added to the
                            // window.
                            tb.toolGroup = intoGroup;
                            intoGroup.toolBtns.Add(tb);
                            intoGroup.ctrl.Controls.Add(tb.ctrl);
                        }
                        group.toolBtns.Clear();
                        group.ctrl.Dispose();
                    }
                    else
                    {
                        // New groups also get fresh IDs; index++ keeps their imported order.
                        group.Id = Guid.NewGuid().ToString();
                        toolGroups.Insert(index++, group);
                        this.Controls.Add(group.ctrl);
                    }
                }
            }
            // Display buttons are registered again after every merge; Contains keeps the list free
            // of duplicates.
            foreach (ToolGroup group in toolGroups)
                foreach (ToolButton tb in group.toolBtns)
                    if (tb.isDisplayBtn && !activeToolDisplayButtons.Contains(tb)) activeToolDisplayButtons.Add(tb);
            OnSettingChanged();
        }

        /// <summary>
        /// Adds this window, its groups and buttons to ds in the saved-settings form
        /// ApplyUserButtonToolSettings reads back: the export tables under the names
        /// "WindowTable", "GroupTable" and "ButtonTable", each row marked with windowIndex in
        /// "Window", and the current colour scheme's images as "Image", "ImageChecked", "ImageHover".
        /// </summary>
        public void SaveUserButtonToolSettings(int windowIndex, DataSet ds)
        {
            // The whole window is exported, then reshaped into the saved form; the temporary
            // export is disposed at the end of the using block.
            using (DataSet exported = ExportGroups(this, toolGroups, true))
            {
                string[] names = { "WindowTable", "GroupTable", "ButtonTable" };
                DataTable[] tables = { exported.Tables[WindowTableExportName], exported.Tables[GroupTableExportName], exported.Tables[ButtonTableExportName] };
                for (int t = 0; t < 3; t++)
                {
                    tables[t].TableName = names[t];
                    // Rows are stamped with windowIndex so several windows can be merged into one
                    // ds and told apart on loading.
                    tables[t].Columns.Add(new DataColumn("Window", typeof(int)));
                    foreach (DataRow row in tables[t].Rows) row["Window"] = windowIndex;
                }
                foreach (string column in new string[] { "Image", "ImageChecked", "ImageHover" })
                {
                    // Only the current scheme's image columns are renamed to the plain names. E.g.
                    // with preferenceColorScheme 2, "Image2" becomes "Image"; other schemes'
                    // columns keep their suffixed names.
                    DataColumn schemeColumn = tables[2].Columns[column + AnimationDesignGraphicWindow.preferenceColorScheme];
                    if (schemeColumn != null) schemeColumn.ColumnName = column;
                }
                // Merge adds rows to ds's tables of the same name, creating them on the first
                // window.
                foreach (DataTable table in tables) ds.Merge(table);
            }
        }

        /// <summary>
        /// The bytes of one of the button's images for a colour scheme, kind 0 normal, 1 checked,
        /// 2 hover. The current scheme takes the image the button holds (PNG); other schemes take
        /// the image saved for the button in that scheme's colours-and-fonts table. DBNull when
        /// there is none.
        /// </summary>
        private static object GetImageBytes(ToolButton tb, DataTable colorOverrideTable, int kind, int colorSchemeInd)
        {
            // Column names indexed by kind; kind must be 0, 1 or 2 or the lookups below go out of
            // range.
            string[] columns = { "Image", "ImageChecked", "ImageHover" };
            // Only for the current scheme is the image in memory used, and only when it is marked
            // as set. Other schemes go straight to the table lookup.
            if (colorSchemeInd == AnimationDesignGraphicWindow.preferenceColorScheme)
            {
                Image image = (kind == 0) ? tb.image : (kind == 1) ? tb.imageChecked : tb.imageHover;
                bool set = (kind == 0) ? tb.imageSet : (kind == 1) ? tb.imageCheckedSet : tb.imageHoverSet;
                if (image != null && set)
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // PNG encoding; the bytes are taken with ToArray before the stream is
                            // disposed.
                            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            return ms.ToArray();
                        }
                    }
                    catch (Exception ex)
                    {
                        // An image whose source stream is gone cannot be saved; the saved table is used instead.
                        if (AbstractGraphicWindow.DebugingStatic) { MessageBox.Show(ex.ToString()); }
                    }
                }
            }
            // Without an ID column or the image column for this kind there is nothing to look up.
            if (colorOverrideTable == null || !colorOverrideTable.Columns.Contains("ID") || !colorOverrideTable.Columns.Contains(columns[kind]))
                return DBNull.Value;
            foreach (DataRow row in colorOverrideTable.Rows)
            {
                // The first row whose ID equals the button's ID decides; a value that is not
                // byte[], such as DBNull, gives DBNull.
                if (row["ID"] is string && (string)row["ID"] == tb.strID)
                    return (row[columns[kind]] is byte[]) ? row[columns[kind]] : DBNull.Value;
            }
            return DBNull.Value;
        }
        #endregion
    }
}
