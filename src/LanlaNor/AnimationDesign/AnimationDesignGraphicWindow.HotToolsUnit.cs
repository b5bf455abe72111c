/*
 * Keeps a popup "hot tools" menu whose first item is fixed and whose later items each map to a
 * tool object through tb_hotToolMenuStripItem_tool. AddRapidTool labels a supported tool, adds an
 * item for it, stores the item-to-tool pair and hooks the shared mouse and drag handlers.
 * ShowHotToolsListMenu refreshes check marks before showing the menu. A mouse release on an item
 * runs its tool, while Shift plus right-click removes one item or, on the fixed item, clears the
 * list. A left-drag past a small radius starts an in-menu drag that the drop handler turns into a
 * reorder. The enclosing window also declares design modes, transform interfaces, an icon struct
 * and view-pivot options here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region Hot Tools Methods

        public partial class HotToolsUnit
        {
            /// <summary>
            /// The label depends on the object's type. A ShortCutOperation gets its display text,
            /// four spaces and its hot-key string, and some subtypes get a tag. A
            /// BaseStreamLineBasicTool gets "(bt) " and its OptionName. Any other object leaves
            /// itemText null, so no item is added, but the one-time setup of the first item and the
            /// later steps still run.
            /// </summary>
            internal void AddRapidTool(object obj)
            {
                string itemText = null;

                if (obj is ShortCutOperation)
                {
                    ShortCutOperation op = (ShortCutOperation)obj;

                    itemText = ((ShortCutOperation)obj).GetToolDisplayText() + "    " + ((ShortCutOperation)obj).GetHotKeyString(true, false);

                    // Only the first test that matches adds a tag. A ShortCutModelingOperation
                    // whose isToolOpenOp is false goes on to the later tests.
                    if (op is ModelDesigner.ShortCutToolManager.ShortCutModelingOperation && ((ModelDesigner.ShortCutToolManager.ShortCutModelingOperation)op).isToolOpenOp)
                    {
                        itemText = "(vt) " + itemText;
                    }
                    else if (op is ModelDesigner.StreamLineTool)
                    {
                        itemText = "(st) " + itemText;
                    }
                    else if (op is RadialMenuUnit)
                    {
                        itemText = "(rm) " + itemText;
                    }
                    else if (op is ModelDesigner.ShortCutToolManager.CompositeOperation)
                    {
                        itemText = "(ct) " + itemText;
                    }
                }
                else if (obj is BaseStreamLineBasicTool)
                {
                    BaseStreamLineBasicTool basicTool =
                        (BaseStreamLineBasicTool)obj;
                    itemText = "(bt) " + basicTool.OptionName;
                }

                if (itemText != null)
                {
                    ToolStripMenuItem tsItem = new ToolStripMenuItem(itemText);
                    contextMenuStripRapidTools.Items.Add(tsItem);
                    // Every handler reads the tool back from this table. The handlers expect a
                    // null lookup for the fixed first item and treat it as "no tool".
                    tb_hotToolMenuStripItem_tool[tsItem] = obj;
                    // Click does nothing. The tool runs in MouseUp instead, which passes the
                    // pressed mouse button on to ExecuteTool.
                    tsItem.Click += new EventHandler(HotToolMenuStripItem_Click);
                    tsItem.MouseUp += new MouseEventHandler(HotToolMenuStripItem_MouseUp);
                    tsItem.MouseDown += new MouseEventHandler(HotToolMenuStripItem_MouseDown);
                    tsItem.MouseLeave += new EventHandler(HotToolMenuStripItem_MouseLeave);
                    tsItem.MouseMove += new MouseEventHandler(HotToolMenuStripItem_MouseMove);
                    tsItem.DragEnter += new DragEventHandler(HotToolMenuStripItem_DragEnter);
                    tsItem.DragOver += new DragEventHandler(HotToolMenuStripItem_DragOver);
                    tsItem.DragDrop += new DragEventHandler(HotToolMenuStripItem_DragDrop);
                    tsItem.DragLeave += new EventHandler(HotToolMenuStripItem_DragLeave);

                     // Items accept drops so that another item can be dragged onto them to reorder
                     // the list.
                     tsItem.AllowDrop = true;

                     tsItem.ForeColor = GraphicForm.MenuItemTextForeColor;
                     tsItem.BackColor = GraphicForm.MenuItemNormalBackColor;
                    // A ShortCutOperation with an rmc gets the checkable colour. MouseDown keeps
                    // the menu open for these items, and their check mark comes from
                    // rmc.IsChecked.
                    if (obj is ShortCutOperation)
                     {
                        if (((ShortCutOperation)obj).rmc != null)
                         {
                             tsItem.BackColor = GraphicForm.MenuItemCheckableBackColor;
                        }
                         else
                         {
                             tsItem.BackColor = GraphicForm.MenuItemNormalBackColor;
                        }
                     }
                 }

                 // Items[0] must already exist before the first call, or this indexer throws. The
                 // fixed first item gets mouse and drag handlers only once, because of the flag.
                 // It gets no Click handler and no table entry.
                 if (!contextMenuStripRapidToolsIniDone)
                 {
                     contextMenuStripRapidToolsIniDone = true;
                     contextMenuStripRapidTools.AllowDrop = true;
                     ToolStripItem firstItem = contextMenuStripRapidTools.Items[0];
                     firstItem.MouseUp += new MouseEventHandler(HotToolMenuStripItem_MouseUp);
                     firstItem.MouseDown += new MouseEventHandler(HotToolMenuStripItem_MouseDown);
                     firstItem.MouseLeave += new EventHandler(HotToolMenuStripItem_MouseLeave);
                     firstItem.MouseMove += new MouseEventHandler(HotToolMenuStripItem_MouseMove);
                     firstItem.AllowDrop = true;
                     firstItem.DragEnter += new DragEventHandler(HotToolMenuStripItem_DragEnter);
                     firstItem.DragOver += new DragEventHandler(HotToolMenuStripItem_DragOver);
                     firstItem.DragDrop += new DragEventHandler(HotToolMenuStripItem_DragDrop);
                     firstItem.DragLeave += new EventHandler(HotToolMenuStripItem_DragLeave);
                 }

                 AnimationDesignForm.BuildMenuItemDraw(contextMenuStripRapidTools);

                 contextMenuStripRapidTools.MouseMove += new MouseEventHandler(contextMenuStripRapidTools_MouseMove);
             }

            void contextMenuStripRapidTools_MouseMove(object sender, MouseEventArgs e)
             {
            }

             /// <summary>
             /// Check marks are rebuilt on every show so they follow the current tool state.
             /// </summary>
             public void ShowHotToolsListMenu(Point pt)
             {
                 UpdateHotToolsMenuStripItemCheckedStates();

                 contextMenuStripRapidTools.Show(pt);
            }

             /// <summary>
             /// Each item is cleared first and then set from its tool. An rmc tool uses
             /// rmc.IsChecked, and other shortcut operations and basic tools ask
             /// modelDesigner.IsToolActive. The fixed item has no tool and stays unchecked. The
             /// foreach casts every entry, so the menu must hold only ToolStripMenuItem entries.
             /// </summary>
             void UpdateHotToolsMenuStripItemCheckedStates()
             {
                 foreach (ToolStripMenuItem tsi in contextMenuStripRapidTools.Items)
                 {
                     tsi.Checked = false;
                     object tool = tb_hotToolMenuStripItem_tool[tsi];
                     if (tool != null)
                     {
                         if (tool is ShortCutOperation)
                         {
                             ShortCutOperation op = (ShortCutOperation)tool;
                             if (op.rmc != null)
                             {
                                 tsi.Checked = op.rmc.IsChecked();
                             }
                             else
                             {
                                 tsi.Checked = graphicWindow.modelDesigner.IsToolActive(op);
                             }
                         }
                         else if (tool is BaseStreamLineBasicTool)
                         {
                             BaseStreamLineBasicTool stOp = (BaseStreamLineBasicTool)tool;
                             tsi.Checked = graphicWindow.modelDesigner.IsToolActive(stOp);
                         }
                     }
                 }
             }

             void HotToolMenuStripItem_MouseMove(object sender, MouseEventArgs e)
             {
                 // Moving with no button held turns AutoClose back on after MouseDown turned it
                 // off.
                 if (e.Button == MouseButtons.None)
                 {
                     contextMenuStripRapidTools.AutoClose = true;
                 }
                 if (e.Button == MouseButtons.Left)
                 {
                     // A drag can start only from a tool item, and only from the item that took
                     // the left mouse-down.
                     if (sender != contextMenuStripRapidTools.Items[0])
                     {
                         if (sender == mouseDownObj) // drag out
                         {
                             // The drag radius scales with the viewport button scale and is
                             // rounded. A scale of 1.0 gives 5 pixels, and 1.5 gives (int)(7.5 +
                             // 0.5) = 8.
                             int radius = (int)(My3DUtil.viewPortBtnScale * 5 + 0.5f);
                             if (Math.Abs(e.X - mouseDownPt.X) > radius || Math.Abs(e.Y - mouseDownPt.Y) > radius)
                             {
                                 // The item itself is the drag data. The DragEnter, DragOver and
                                 // DragDrop handlers read it back as a ToolStripMenuItem.
                                 contextMenuStripRapidTools.DoDragDrop(sender, DragDropEffects.Move);
                            }
                        }
                     }
                 }
             }

             void HotToolMenuStripItem_MouseLeave(object sender, EventArgs e)
             {
                 CloseOnCursorPt();
             }

            /// <summary>
            /// Closes the menu unless the cursor lies inside a test rectangle. That rectangle is
            /// the display rectangle widened left to x = 0 and then shrunk by 1 pixel on each side.
            /// A DisplayRectangle of (2,2,100,200) becomes (0,2,102,200) and then (1,3,100,198).
            /// Returns true after closing and clearing refPt_HotToolsList, and false when the menu
            /// stays open.
            /// </summary>
            public bool CloseOnCursorPt()
             {
                 // AutoClose is turned back on whether or not the menu closes.
                 contextMenuStripRapidTools.AutoClose = true;
                 bool doClose = true;

                 Point pt = contextMenuStripRapidTools.PointToClient(Cursor.Position);
                 Rectangle rect = contextMenuStripRapidTools.DisplayRectangle;
                 Rectangle leftAlignedRect = new Rectangle(0, rect.Y, rect.X + rect.Width, rect.Height);
                 rect = new Rectangle(1, leftAlignedRect.Y + 1, leftAlignedRect.Width - 2, leftAlignedRect.Height - 2);
                 if (rect.Contains(pt))
                 {
                     doClose = false;
                }

                 if (doClose)
                 {
                     contextMenuStripRapidTools.Close();
                    graphicWindow.modelDesigner.refPt_HotToolsList = null;

                     return true;
                 }
                 return false;
             }

             /// <summary>
             /// Shift must be the only modifier held. With Shift+Ctrl, a right release falls to the
             /// else branch and runs the tool instead.
             /// </summary>
             void HotToolMenuStripItem_MouseUp(object sender, MouseEventArgs e)
             {
                 if (e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.Shift)
                 {
                     // On a tool item, the item and its table entry are both removed. On the fixed
                     // item, the code offers to clear the whole list instead.
                     if (tb_hotToolMenuStripItem_tool[sender] != null)
                     {
                         ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
                         tb_hotToolMenuStripItem_tool.Remove(tsi);
                         contextMenuStripRapidTools.Items.Remove(tsi);
                     }
                     else
                     {
                         // With only the fixed item present there is nothing to clear, so no
                         // prompt appears. The prompt lists the text of every item from index 1
                         // onward.
                         if (contextMenuStripRapidTools.Items.Count > 1)
                         {
                             string s = string.Empty;
                             for (int i = 1; i < contextMenuStripRapidTools.Items.Count; i++)
                             {
                                 s = s + "\r\n" + contextMenuStripRapidTools.Items[i].Text;
                            }

                             if (System.Windows.Forms.DialogResult.Yes == graphicWindow.myMessageBox.Show("Are you sure you want to clear this Hot Tools list?\r\n" + s, "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                             {
                                 tb_hotToolMenuStripItem_tool.Clear();
                                 // The fixed item is saved and added back, so it survives Clear
                                 // together with the handlers attached to it.
                                 ToolStripItem tiOpen = contextMenuStripRapidTools.Items[0];
                                 contextMenuStripRapidTools.Items.Clear();
                                 contextMenuStripRapidTools.Items.Add(tiOpen);
                            }
                        }
                     }
                 }
                 else
                 {
                     // After the tool runs, the check marks are refreshed at once, because the
                     // menu may still be open.
                     if (tb_hotToolMenuStripItem_tool[sender] != null)
                     {
                        graphicWindow.ExecuteTool(tb_hotToolMenuStripItem_tool[sender], false, e.Button);
                        UpdateHotToolsMenuStripItemCheckedStates();
                         if (graphicWindow.modelDesigner.mainForm.BringPopupControlsToFront())
                         {
                        graphicWindow.BringHalloToFront();
                        }
                    }
                 }
             }

             /// <summary>
             /// The press point and the pressed item are stored for left presses only, because
             /// MouseMove uses them to detect a drag. Every press sets the reference point at the
             /// cursor and disables the list buttons.
             /// </summary>
             void HotToolMenuStripItem_MouseDown(object sender, MouseEventArgs e)
             {
                if (e.Button == MouseButtons.Left)
                 {
                     mouseDownPt = new Point(e.X, e.Y);
                     mouseDownObj = sender;
                }

                 graphicWindow.modelDesigner.refPt_HotToolsList = new ReferencePoint(Cursor.Position);
                 graphicWindow.modelDesigner.DisableHotToolsListButtons();

                 bool alwaysShowDropDown = false;
                 // Ctrl alone, or an item whose tool has an rmc, turns AutoClose off so the menu
                 // stays open after the click. MouseMove with no button, MouseLeave and DragLeave
                 // turn it back on.
                 if (Control.ModifierKeys == Keys.Control)
                 {
                     alwaysShowDropDown = true;
                 }
                 else
                 {
                     object tool = tb_hotToolMenuStripItem_tool[sender];
                     if (tool != null)
                     {
                         if (tool is ShortCutOperation)
                         {
                             if (((ShortCutOperation)tool).rmc != null)
                             {
                                 alwaysShowDropDown = true;
                             }
                         }
                     }
                 }

                 if (alwaysShowDropDown)
                 {
                     contextMenuStripRapidTools.AutoClose = false;
                 }
                graphicWindow.OnContextMenuStripMouseDown();
            }

             void HotToolMenuStripItem_Click(object sender, EventArgs e)
             {
             }

             #region HotTools list drop operations

             /// <summary>
             /// Move is allowed only when the data is a ToolStripMenuItem and the target is neither
             /// the fixed item nor the dragged item itself.
             /// </summary>
             void HotToolMenuStripItem_DragEnter(object sender, DragEventArgs e)
             {
                 if (sender == contextMenuStripRapidTools.Items[0] || sender == e.Data.GetData(typeof(ToolStripMenuItem)))
                 {
                     e.Effect = DragDropEffects.None;
                 }
                 else
                 {
                     if (e.Data.GetData(typeof(ToolStripMenuItem)) != null)
                     {
                         e.Effect = DragDropEffects.Move;
                     }
                     else
                     {
                         e.Effect = DragDropEffects.None;
                     }
                 }
             }

             /// <summary>
             /// The same rules run on every move, so the allowed effect updates as the cursor
             /// passes from item to item.
             /// </summary>
             void HotToolMenuStripItem_DragOver(object sender, DragEventArgs e)
             {
                 if (sender == contextMenuStripRapidTools.Items[0] || sender == e.Data.GetData(typeof(ToolStripMenuItem)))
                 {
                     e.Effect = DragDropEffects.None;
                 }
                 else
                 {
                     if (e.Data.GetData(typeof(ToolStripMenuItem)) != null)
                     {
                         e.Effect = DragDropEffects.Move;
                     }
                     else
                     {
                         e.Effect = DragDropEffects.None;
                     }
                 }
             }

             /// <summary>
             /// Uses the same cursor test as CloseOnCursorPt. On close it calls
             /// EnableHotToolsListButtons2 and leaves refPt_HotToolsList unchanged.
             /// </summary>
             void HotToolMenuStripItem_DragLeave(object sender, EventArgs e)
             {
                 contextMenuStripRapidTools.AutoClose = true;
                 bool doClose = true;
                 Point pt = contextMenuStripRapidTools.PointToClient(Cursor.Position);
                 Rectangle rect = contextMenuStripRapidTools.DisplayRectangle;
                 Rectangle leftAlignedRect = new Rectangle(0, rect.Y, rect.X + rect.Width, rect.Height);
                 rect = new Rectangle(1, leftAlignedRect.Y + 1, leftAlignedRect.Width - 2, leftAlignedRect.Height - 2);
                 if (rect.Contains(pt))
                 {
                     doClose = false;
                }

                 if (doClose)
                 {
                     contextMenuStripRapidTools.Close();
                     graphicWindow.modelDesigner.EnableHotToolsListButtons2();
                }
            }

             /// <summary>
             /// Moves the dragged item to the target's index by removing it and then inserting it.
             /// With [fixed,A,B,C], dropping A (index 1) on C (index 3) gives [fixed,B,C,A].
             /// Dropping C on A gives [fixed,C,A,B].
             /// </summary>
             void HotToolMenuStripItem_DragDrop(object sender, DragEventArgs e)
             {
                 if (sender == contextMenuStripRapidTools.Items[0])
                 {
                     return;
                 }

                 ToolStripMenuItem tsi = (ToolStripMenuItem)e.Data.GetData(typeof(ToolStripMenuItem));
                 if (tsi != null && tsi != sender)
                 {
                     // get source position
                     int pos1 = -1;
                     for (int i = 0; i < contextMenuStripRapidTools.Items.Count; i++)
                     {
                         if (contextMenuStripRapidTools.Items[i] == tsi)
                         {
                             pos1 = i;
                             break;
                        }
                     }

                     if (pos1 > -1)
                     {
                         // get target position
                         int pos2 = -1;
                         for (int i = 0; i < contextMenuStripRapidTools.Items.Count; i++)
                         {
                             if (contextMenuStripRapidTools.Items[i] == sender)
                             {
                                 pos2 = i;
                                 break;
                            }
                         }

                         if (pos2 > -1)
                         {
                             if (pos1 != pos2)
                             {
                                 // Index 0 is kept for the fixed item, so nothing is ever inserted
                                 // in front of it.
                                 if (pos2 > 0)
                                 {
                                     contextMenuStripRapidTools.Items.Remove(tsi);
                                     contextMenuStripRapidTools.Items.Insert(pos2, tsi);
                                 }
                            }
                         }
                     }
                 }
             }

             #endregion

             /// <summary>
             /// Takes an item out of the menu and the table and returns its tool. For an item with
             /// no tool, such as the fixed one, nothing changes and the method returns null.
             /// </summary>
             internal object GetTool(ToolStripMenuItem tsi)

             {
                 object tool = tb_hotToolMenuStripItem_tool[tsi];
                 if (tool != null)
                 {
                     tb_hotToolMenuStripItem_tool.Remove(tsi);
                     contextMenuStripRapidTools.Items.Remove(tsi);
                    return tool;
                }
                 return null;
             }
         }

        #endregion

        #region DesignMode related methods

        /// <summary>
        /// The values are animtion = 0, meshModify = 1, curveCharacterCreation = 2 and modelDesign
        /// = 3. The two aliases also equal 0, so a switch cannot give them separate cases, and
        /// ToString on 0 may return any of the three names.
        /// </summary>
        public enum DesignMode
        {
            animtion,
            meshModify,
            curveCharacterCreation,
            modelDesign,
            // Names other versions use for the bone animation mode.
            boneActionLibrary = animtion, animationDesign1stTypeCanAddMovedCharactersCanSelect = animtion
        }

        #endregion

        private interface IMoveable
        {
            void MoveOnX(float amount);
            void MoveOnY(float amount);
            void MoveOnZ(float amount);
            bool MoveControlVisible();
            void PresentPosition(Matrix matrix);
            void SetPosition(Vector3 vPos);
        }

        private interface IRotatable
        {
            void RotateX(float angle);
            void RotateY(float angle);
            void RotateZ(float angle);
            bool RotateControlVisible();
            void PresentMatrixAngles(Matrix matrix);
            void SetMatrixRotateXYZ(Matrix matrix);
        }

        private interface IScaleable
        {
            void ScaleOnX(float amount);
            void ScaleOnY(float amount);
            void ScaleOnZ(float amount);
            bool ScaleControlVisible();
        }

        private interface ISingleInput
        {
            void PresentValue(float val);
            bool ApplyValue(float val);
            bool SingleInputControlVisible();
        }

        /// <summary>
        /// The field order matches the Win32 ICONINFO structure, so this struct can be marshalled
        /// to icon APIs. Reordering the fields would break that layout.
        /// </summary>
        public struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        #region view rotation pivot

        /// <summary>
        /// Names shared with ViewRotationPivotOptionWithSelection have different values.
        /// ObjectPivot is 1 here and 2 there, so convert between the two enums by name, not by
        /// integer.
        /// </summary>
        private enum ViewRotationPivotOptionNoSelection
        {
            LastSelectionCenter,
            ObjectPivot,
            CameraFocusPoint,
            WorkplaneOrigin,
            WorldOrigin
        }

        private enum ViewRotationPivotOptionWithSelection
        {
            SelectionCenter,
            PointOfInterest,
            ObjectPivot,
            CameraFocusPoint,
            WorkplaneOrigin,
            WorldOrigin
        }

        #endregion

    }
}
