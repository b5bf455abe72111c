/*
 * Declares the callback types the bottom bar uses and, inside the nested MenuStripUnit, copies
 * state from MenuItem objects onto their paired ToolStrip items. The table tb_miNew_miOriginal
 * maps each ToolStripItem to its MenuItem. The methods read it to mirror Checked, Visible and
 * Enabled, and to colour items by whether the main form lists their original as checkable. The
 * recursive helpers walk a drop-down tree from one item, while the public UpdateCheckState visits
 * the table's keys directly.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    partial class ModellingControlBottomBar
    {
        /// <summary>
        /// IsBGImageOpActive is the only type here that returns a value; OncbxSelectionMode_Click
        /// has the EventHandler shape, and every other type takes no arguments.
        /// </summary>
        public delegate bool IsBGImageOpActive();
        public delegate void LoadTransformList();

        public delegate void OnInputSpaceChanged();

        public delegate void OnManipulatorOrientationStyleChanged();

        public delegate void OnManipulatorPivotPositionStyleChanged();

        public delegate void OnSavedTransformShowStateChanged();

        public delegate void OnSnappingOptionChanged();

        public delegate void OnSymmetryOptionChanged();

        public delegate void OncbxSelectionMode_Click(object sender, EventArgs e);

        public delegate void SaveTransformToList();

        public delegate void Zero_Coord();

        public delegate void Copy_Coord();

        public delegate void Paste_Coord();

        public delegate void Copy_Scale();

        public delegate void Paste_Scale();

        private partial class MenuStripUnit
        {
            /// <summary>
            /// Sets AutoClose on this item's drop-down and on every nested drop-down below it, so
            /// the whole submenu tree closes normally; items that are not ToolStripMenuItem are
            /// skipped.
            /// </summary>
            private void ResetToolStripMenuAutoCloseFlag(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem miCurrent = (ToolStripMenuItem)ti;

                    miCurrent.DropDown.AutoClose = true;

                    foreach (ToolStripItem tiSub in miCurrent.DropDownItems)
                    {
                        ResetToolStripMenuAutoCloseFlag(tiSub);
                    }
                }
            }

            /// <summary>
            /// Flat pass over every key in the table, so it does not descend into DropDownItems;
            /// any entry whose original is null is left as it is.
            /// </summary>
            public void UpdateCheckState()
            {
                foreach (ToolStripItem tsi in tb_miNew_miOriginal.Keys)
                {
                    if (tsi is ToolStripMenuItem)
                    {
                        ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                        MenuItem miOriginal = (MenuItem)tb_miNew_miOriginal[tsmi];
                        if (miOriginal != null)
                        {
                            // A checked radio-style original is shown as Indeterminate, which
                            // keeps radio groups visibly different from plain checks; otherwise
                            // Checked is copied across, which also clears an earlier Indeterminate
                            // state once the original is unchecked.
                            if (miOriginal.Checked && miOriginal.RadioCheck)
                            {
                                tsmi.CheckState = CheckState.Indeterminate;
                            }
                            else
                            {
                                tsmi.Checked = miOriginal.Checked;
                            }
                            tsmi.Visible = miOriginal.Visible;
                            tsmi.Enabled = miOriginal.Enabled;
                        }
                    }
                    else if (tsi is ToolStripSeparator)
                    {
                        // Separators have no check mark, so only Visible and Enabled are mirrored.
                        ToolStripSeparator tss = (ToolStripSeparator)tsi;
                        MenuItem miOriginal = (MenuItem)tb_miNew_miOriginal[tss];
                        if (miOriginal != null)
                        {
                            tss.Visible = miOriginal.Visible;
                            tss.Enabled = miOriginal.Enabled;
                        }
                    }
                }
            }

            /// <summary>
            /// Same mirroring as the public method, but driven by the menu tree: only items
            /// reachable from ti are refreshed, and recursion goes on even when ti itself has no
            /// original.
            /// </summary>
            private void UpdateCheckState(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)ti;
                    MenuItem miOriginal = (MenuItem)tb_miNew_miOriginal[tsmi];
                    if (miOriginal != null)
                    {
                        if (miOriginal.Checked && miOriginal.RadioCheck)
                        {
                            tsmi.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            tsmi.Checked = miOriginal.Checked;
                        }
                        tsmi.Visible = miOriginal.Visible;
                        tsmi.Enabled = miOriginal.Enabled;
                    }

                    foreach (ToolStripItem tsi in tsmi.DropDownItems)
                    {
                        UpdateCheckState(tsi);
                    }
                }
                else if (ti is ToolStripSeparator)
                {
                    ToolStripSeparator tss = (ToolStripSeparator)ti;
                    MenuItem miOriginal = (MenuItem)tb_miNew_miOriginal[tss];
                    if (miOriginal != null)
                    {
                        tss.Visible = miOriginal.Visible;
                        tss.Enabled = miOriginal.Enabled;
                    }
                }
            }

            private void SetCheckToolStripMenuItemSign()
            {
                foreach (ToolStripItem ti in contextMenuStrip.Items)
                {
                    SetCheckToolStripMenuItemSign(ti);
                }
            }
            private void SetCheckToolStripMenuItemSign(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)ti;
                    // Every menu item gets the shared text colour; an item whose original passes
                    // CheckMenuItemsContains gets MenuItemCheckableBackColor, and any other gets
                    // MenuItemNormalBackColor.
                    tsmi.ForeColor = GraphicForm.MenuItemTextForeColor;

                    bool bCheckable = false;
                    if (!bCheckable)
                    {
                        var mi = (MenuItem)tb_miNew_miOriginal[tsmi];
                        if (mainForm.CheckMenuItemsContains(mi))
                        {
                            bCheckable = true;
                        }
                    }

                    if (bCheckable)
                    {
                        tsmi.BackColor = GraphicForm.MenuItemCheckableBackColor;
                    }
                    else
                    {
                        tsmi.BackColor = GraphicForm.MenuItemNormalBackColor;
                    }

                    // Children are coloured after their parent; separators fail the type check and
                    // keep their colours.
                    foreach (ToolStripItem tsiSub in tsmi.DropDownItems)
                    {
                        SetCheckToolStripMenuItemSign(tsiSub);
                    }
                }
            }
        }
    }
}
