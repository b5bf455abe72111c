/*
 * Handles the tool window's context-menu toggles and the button customize dialog. The tooltip
 * toggles flip static flags shared by all windows, then push the new state to the tooltip control,
 * the menu checkmarks and, for the built-in-tooltip flag, every button of every window.
 * CustomizeButton, reached from the menu through MenuButton, fills the dialog from the button's
 * fields and its group's font and shows it modally through graphicWindow. On OK it writes the
 * values back, spreads size and show flags to the group or window as chosen, and raises
 * OnSettingChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl
    {
        /// <summary>Buttons show the tool's own description as tooltip, not the text the user gave them.</summary>
        public static bool ShowBuiltInToolTipsOnly;

        /// <summary>A double click on the window turns the customization mode on or off.</summary>
        void dockPane_DoubleClick(object sender, EventArgs e)
        {
            if (!UserToolWindowCustomizeEnabled) return;
            inEditMode = !inEditMode;
            // Leaving edit mode drops the selected button, so no selection is carried into normal
            // mode.
            if (!inEditMode) tbSelected = null;
            // Every window in AllWindows is refreshed, not only the one that was double-clicked.
            RefreshAllWindows(AllWindows);
        }

        /// <summary>Turns the tooltips of the whole program on or off.</summary>
        private void toolTipEnabledGlobalLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AbstractGraphicWindow.ToolTipEnabled = !AbstractGraphicWindow.ToolTipEnabled;
            AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
            // The checkmark is copied from the flag rather than toggled on its own, so the two
            // cannot drift apart.
            toolTipEnabledGlobalLevelToolStripMenuItem.Checked = AbstractGraphicWindow.ToolTipEnabled;
        }

        private void showBuiltInToolTipsOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowBuiltInToolTipsOnly = !ShowBuiltInToolTipsOnly;
            showBuiltInToolTipsOnlyToolStripMenuItem.Checked = ShowBuiltInToolTipsOnly;
            // The flag is static and shared, so every button of every window, not just this one's,
            // recomputes its text setting at once.
            foreach (UserToolWindowControl w in AllWindows)
                foreach (ToolGroup group in w.toolGroups)
                    foreach (ToolButton tb in group.toolBtns)
                        tb.UpdateTextSetting();
        }
            /// <summary>Makes the program's tooltips use the plain Windows style instead of the themed one.</summary>
        public static bool UseWindowsStandardTooltipStyle;

        private void useWindowsStandardTooltipStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UseWindowsStandardTooltipStyle = !UseWindowsStandardTooltipStyle;
            useWindowsStandardTooltipStyleToolStripMenuItem.Checked = UseWindowsStandardTooltipStyle;
            // No button is updated here; the change is only recorded through ButtonSettingChanged.
            ButtonSettingChanged = true;
        }

        private void customizeButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolButton tb = MenuButton;
            // The menu acts on MenuButton; with none set, nothing opens.
            if (tb == null) return;
            CustomizeButton(tb);
        }

        /// <summary>
        /// Opens the button customize dialog for a button and, on OK, copies its settings back.
        /// The dialog changes the tool slots and sticky flags of the button in place.
        /// </summary>
        public void CustomizeButton(ToolButton tb)
        {
            // A null button or disabled customization makes this a no-op, so callers need not
            // check either.
            if (tb == null || !UserToolWindowCustomizeEnabled) return;
            DevExpress.XtraEditors.CheckButton src = tb.ctrl as DevExpress.XtraEditors.CheckButton;
            Font font = null;
            // A font is built only when the group has its own family; the font != null argument
            // below tells the dialog whether a group font exists.
            if (tb.toolGroup.fontFamilyName != null)
                font = new Font(tb.toolGroup.fontFamilyName, tb.toolGroup.fontSize, tb.toolGroup.fontStyle);
            UserToolButtonCustomizeForm form = new UserToolButtonCustomizeForm(src, tb.Text, tb.Url,
                tb.isUrlButton, tb.isUrlButton2, tb.isUrlButton3, tb.Size, tb.ToolTip, tb.ToolTipEnabled, tb.tooltipAsText, tb.checkStateInversed,
                tb.image, tb.imageChecked, tb.imageHover, tb.ImageLocation, tb.showText, tb.showImage, tb.UserTools, tb.streamLineStickyBtns,
                tb.conditionOp1, tb.conditionOp2, tb.ifNot1, tb.ifNot2, tb.and, tb.checkedStateSourceIndex,
                tb.convertRadialMenuToContextMenu_LMB, tb.convertRadialMenuToContextMenu_MMB, tb.convertRadialMenuToContextMenu_RMB,
                tb.convertRadialMenuToContextMenu_X1, tb.convertRadialMenuToContextMenu_X2,
                ContentScale, font, font != null, graphicWindow, null);
            // On any result but OK the method returns here, and none of the button's copied fields
            // are changed.
            if (graphicWindow.ShowDialog(form) != DialogResult.OK) return;

            tb.Url = form.ToolUrl;
            tb.isUrlButton = form.IsUrlButton;
            tb.isUrlButton2 = form.IsUrlButton2;
            tb.isUrlButton3 = form.IsUrlButton3;
            tb.tooltipAsText = form.SetToolTipAsText;
            tb.checkStateInversed = form.CheckStateInversed;
            tb.checkedStateSourceIndex = form.CheckedStateSourceIndex;
            tb.ImageLocation = form.ImageLocation;
            tb.conditionOp1 = form.conditionOp1;
            tb.conditionOp2 = form.conditionOp2;
            tb.ifNot1 = form.ifNot1;
            tb.ifNot2 = form.ifNot2;
            tb.and = form.and;
            tb.convertRadialMenuToContextMenu_LMB = form.convertRadialMenuToContextMenu_LMB;
            tb.convertRadialMenuToContextMenu_MMB = form.convertRadialMenuToContextMenu_MMB;
            tb.convertRadialMenuToContextMenu_RMB = form.convertRadialMenuToContextMenu_RMB;
            tb.convertRadialMenuToContextMenu_X1 = form.convertRadialMenuToContextMenu_X1;
            tb.convertRadialMenuToContextMenu_X2 = form.convertRadialMenuToContextMenu_X2;

            // Each clear runs before its matching pick, so when the dialog reports both a clear
            // and a chosen image, the chosen one wins and its Set flag ends true.
            if (form.ClearImagePerformed) { tb.image = null; tb.imageSet = false; }
            if (form.ChosenImage != null) { tb.image = form.ChosenImage; tb.imageSet = true; }
            if (form.ClearImageCheckedPerformed) { tb.imageChecked = null; tb.imageCheckedSet = false; }
            if (form.ChosenImageChecked != null) { tb.imageChecked = form.ChosenImageChecked; tb.imageCheckedSet = true; }
            if (form.ClearImageHoverPerformed) { tb.imageHover = null; tb.imageHoverSet = false; }
            if (form.ChosenImageHover != null) { tb.imageHover = form.ChosenImageHover; tb.imageHoverSet = true; }

            // Size and show attributes can go to the whole group or the whole window.
            ArrayList sizeTargets = new ArrayList();
            ArrayList showTargets = new ArrayList();
            // Only this window's groups are scanned, so the window-wide options reach no other
            // window.
            foreach (ToolGroup group in toolGroups)
                foreach (ToolButton b in group.toolBtns)
                {
                    if (b == tb || form.ApplySizeToAllSameWindow || (form.ApplySizeToAllSameGroup && b.toolGroup == tb.toolGroup)) sizeTargets.Add(b);
                    if (b == tb || form.ApplyShowAttrToAllSameWindow || (form.ApplyShowAttrToAllSameGroup && b.toolGroup == tb.toolGroup)) showTargets.Add(b);
                }
            // The button itself is added if it was not found in this window's groups, so it is
            // always resized and updated.
            if (!sizeTargets.Contains(tb)) sizeTargets.Add(tb);
            if (!showTargets.Contains(tb)) showTargets.Add(tb);
            foreach (ToolButton b in sizeTargets) b.Size = form.ButtonSize;
            foreach (ToolButton b in showTargets)
            {
                b.showText = form.ShowText;
                b.showImage = form.ShowImage;
                // Each target refreshes its text setting and check-state display only after both
                // show flags are assigned.
                b.UpdateTextSetting();
                b.SetCheckStatePresenting();
            }

            // Tooltip and text reach only this button, never the wider targets, and its
            // check-state display is refreshed once more after they are set.
            tb.ToolTipEnabled = form.ToolTipEnabled;
            tb.ToolTip = form.ToolTip;
            tb.Text = form.ToolText;
            tb.SetCheckStatePresenting();
            // The form is disposed only after every value has been read from it.
            form.Dispose();
            OnSettingChanged();
        }
    }
}
