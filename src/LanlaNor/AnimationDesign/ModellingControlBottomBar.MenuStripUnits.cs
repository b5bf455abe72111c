/*
 * Mirrors WinForms MenuItem trees into ToolStrip menus, so the old menus can be shown as a menu
 * strip or as a context menu strip. Each Construct disposes the old strip items, then copies every
 * source MenuItem except mnuMainContextMenu into a ToolStripMenuItem or separator through
 * AddMenuItem9, recording each pair in tb_miNew_miOriginal. A click on a copy is forwarded to its
 * source with PerformClick, and UpdateCheckState copies checked, enabled and visible state back
 * onto the copies. Mouse handlers turn AutoClose off while a checkable item or a Ctrl-click is
 * pressed, so a drop-down can stay open, and turn it back on after mouse up, leave or a move with
 * no button held. MenuStripUnit_Main also builds hidden View, Selections and Geometry placeholders
 * for each object mode and a Viewport menu, while MenuStripUnit tracks the one shown context menu
 * through a static field.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms;
using SlimDX;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using IO = System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar : UserControl
    {

        #region "classes"
        partial class MenuStripUnit_Main
        {
            /// <summary>
            /// Rebuilds menuStrip from scratch and can be called again. The order of steps matters:
            /// the current mode's list must exist before the source walk, because AddMenuItem9
            /// appends to it. The mode switches must then end on the current mode again. The
            /// recursive hook and colour passes run last, once the tree is complete.
            /// </summary>
            public void Construct()
            {
                // The items are collected before Clear so they can still be disposed afterwards.
                // Disposing them while enumerating menuStrip.Items would remove entries from the
                // collection being walked.
                ArrayList itemsForDispose = new ArrayList();
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    itemsForDispose.Add(item);
                }
                menuStrip.Items.Clear();
                foreach (object obj in itemsForDispose)
                {
                    ((ToolStripItem)obj).Dispose();
                }

                // The graphic window is cast to AnimationDesignGraphicWindow, so a window of any
                // other type throws InvalidCastException here.
                ModelDesigner modelDesigner = ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner;
                ModelDesigner.ObjectMode currObjMode = modelDesigner.CurrentObjectMode;
                // The current mode's list is filled while the source menus are walked below:
                // AddMenuItem9 adds the View, Selections and Geometry items to the list of
                // whatever mode is current at that moment, so the form's menus show that mode's
                // sections first.
                tb_objMode_tmi[currObjMode] = new ArrayList();
                // Puts the designer into the current mode's menu setup before the source menus are
                // copied. The same call is repeated for each other mode below and once more at the
                // end to return to this mode.
                modelDesigner.SetGUIBaseOnObjectMode_MenuItem(currObjMode);


                // Only MenuItem, ContextMenu and MainMenu sources are copied; any other objSrc
                // leaves the strip without copied items.
                if (objSrc is System.Windows.Forms.MenuItem)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.MenuItem)objSrc).MenuItems)
                    {
                        // A null parent places each copy at the top level of menuStrip. A null
                        // list and false flags mean no submenu refill and no visibility recording
                        // at this level.
                        AddMenuItem9(null, mi, null, false, false);
                    }
                }
                else if (objSrc is System.Windows.Forms.ContextMenu)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.ContextMenu)objSrc).MenuItems)
                    {
                        AddMenuItem9(null, mi, null, false, false);
                    }
                }
                else if (objSrc is System.Windows.Forms.MainMenu)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.MainMenu)objSrc).MenuItems)
                    {
                        AddMenuItem9(null, mi, null, false, false);
                    }
                }

                // Walks the six object modes in a fixed order. For example, if edge is current,
                // the other five modes get three placeholders each, fifteen hidden items in all.
                for (int i = 0; i < 6; i++)
                {
                    ModelDesigner.ObjectMode objMode = ModelDesigner.ObjectMode.body;
                    if (i == 0)
                    {
                        objMode = ModelDesigner.ObjectMode.body;
                    }
                    else if (i == 1)
                    {
                        objMode = ModelDesigner.ObjectMode.component;
                    }
                    else if (i == 2)
                    {
                        objMode = ModelDesigner.ObjectMode.polygon;
                    }
                    else if (i == 3)
                    {
                        objMode = ModelDesigner.ObjectMode.edge;
                    }
                    else if (i == 4)
                    {
                        objMode = ModelDesigner.ObjectMode.vertex;
                    }
                    else if (i == 5)
                    {
                        objMode = ModelDesigner.ObjectMode.bone;
                    }

                    // The current mode already received real copied items during the source walk,
                    // so it gets no placeholders.
                    if (objMode == currObjMode)
                    {
                        continue;
                    }

                    // A fresh list replaces any list left for this mode by an earlier Construct.
                    tb_objMode_tmi[objMode] = new ArrayList();
                    modelDesigner.SetGUIBaseOnObjectMode_MenuItem(objMode);

                    // j selects View, Selections and Geometry in that order; each branch
                    // overwrites the mnuGeometry default.
                    for (int j = 0; j < 3; j++)
                    {
                        System.Windows.Forms.MenuItem mi = mainForm.mnuGeometry;
                        if (j == 0)
                        {
                            mi = mainForm.mnuView;
                        }
                        else if (j == 1)
                        {
                            mi = mainForm.mnuModelingSelections;
                        }
                        else if (j == 2)
                        {
                            mi = mainForm.mnuGeometry;
                        }


                        // A placeholder copies only the caption and has no children. It has no
                        // entry in tb_miNew_miOriginal, so UpdateCheckState never touches it;
                        // tb_tmiTop_mi links it to its source menu instead.
                        ToolStripMenuItem tmi = new ToolStripMenuItem(mi.Text);
                        // Hidden because it belongs to a mode that is not current.
                        tmi.Visible = false;

                        // Each insert at index 3 pushes the earlier ones right, so one mode's
                        // three placeholders end up ordered Geometry, Selections, View. A later
                        // mode's placeholders land in front of an earlier mode's. The strip must
                        // already hold at least three items, or Insert throws
                        // ArgumentOutOfRangeException.
                        menuStrip.Items.Insert(3, tmi);

                        ArrayList arrTmiX = (ArrayList)tb_objMode_tmi[objMode];
                        arrTmiX.Add(tmi);
                        // Records which source menu this placeholder stands for.
                        tb_tmiTop_mi[tmi] = mi;
                    }

                }

                // Returns the designer to the current mode. The loop leaves it in the last mode it
                // handled: bone, or vertex when bone is current.
                modelDesigner.SetGUIBaseOnObjectMode_MenuItem(currObjMode);


                // Viewport is appended after everything else, so it sits last. Its drop-down is
                // filled from viewContextMenu only after the DropDownOpened hooks below, which
                // cover top-level items only.
                ToolStripMenuItem tmiViewport = new ToolStripMenuItem("Viewport");
                menuStrip.Items.Add(tmiViewport);
                tmiViewport.Click += new System.EventHandler(tmi_Viewport_Click);

                // Every top-level item, placeholders included, notifies the graphic window when
                // its drop-down opens. The cast requires every top-level item to be a
                // ToolStripMenuItem.
                foreach (object obj in menuStrip.Items)
                {
                    ((ToolStripMenuItem)obj).DropDownOpened += new System.EventHandler(((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnContextMenuStripOpened);
                }

                // Copies the viewport context menu under Viewport, with no refill or recording
                // flags.
                foreach (System.Windows.Forms.MenuItem mi in mainForm.viewContextMenu.MenuItems)
                {
                    AddMenuItem9(tmiViewport, mi, null, false, false);
                }


                //Find the top menu item of the cameras menu
                foreach (ToolStripItem tmi in tb_miNew_miOriginal.Keys)
                {
                    // Hashtable enumeration order is unspecified, so if several copies map to
                    // mnuCamera, the last one enumerated is kept. If none maps,
                    // camerasTopMenuItem9 keeps its earlier value, and PopulateCamerasMenu9 skips
                    // the rebuild while it is null.
                    if (tmi is ToolStripMenuItem)
                    {
                        if (tb_miNew_miOriginal[tmi] == mainForm.mnuCamera)
                        {
                            camerasTopMenuItem9 = (ToolStripMenuItem)tmi;
                        }
                    }
                }

                // These passes walk the tree recursively from the top, so they only reach items
                // that exist at this point.
                SetToolStripItemStayOpenClickEvent();
                SetCheckToolStripMenuItemSign();
                AnimationDesignForm.BuildMenuItemDraw(menuStrip);

                // shown follows the top-level drop-downs only: any one of them opening sets it,
                // and any one closing clears it.
                foreach (ToolStripMenuItem tmi in menuStrip.Items)
                {
                    tmi.DropDown.Opened += new System.EventHandler(this.DropDown_Opened);
                    tmi.DropDown.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.DropDown_Closed);
                }
            }

            /// <summary>
            /// Refreshes the graphic window's viewport menu and its checks, then rebuilds the
            /// cameras submenu from mnuCamera. ti_Click was subscribed later in Construct, so
            /// UpdateCheckState runs after this handler on the same click.
            /// </summary>
            private void tmi_Viewport_Click(object sender, EventArgs e)
            {
                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).UpdateViewportMenu();
                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).viewControlManager.UpdateViewportMenuChecks();
                PopulateCamerasMenu9();
            }

            private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
            {
                this.shown = false;
            }

            private void DropDown_Opened(object sender, EventArgs e)
            {
                this.shown = true;
            }

            /// <summary>
            /// Copies mi and its children under miParent, or at the top of menuStrip when miParent
            /// is null. When items is given, it collects every copied menu item but not separators.
            /// canBreak lets a parent mapped to mnuCompositeTools or mnuRecentFiles be refilled by
            /// its Populate method instead. canRecordCheckState stores each copy's visibility at
            /// creation in tb_tmi_visible.
            /// </summary>
            private void AddMenuItem9(ToolStripMenuItem miParent,
                       System.Windows.Forms.MenuItem mi, ArrayList items,
                       bool canBreak, bool canRecordCheckState)
            {
                // The main context menu is skipped, together with its children, wherever it
                // appears.
                if (mi == mainForm.mnuMainContextMenu)
                {
                    return;
                }

                // The Populate call copies every child of the source submenu at once, so returning
                // here avoids copying mi a second time. The lookup works because a parent is
                // entered in the table before its children are walked. Populate passes canBreak
                // false, so it does not re-enter this branch.
                if ((miParent != null) && canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuCompositeTools)
                {
                    compositeToolTopMenuItem9 = miParent;
                    PopulateCompositeToolMenu9();
                    return;
                }
                else if ((miParent != null) && canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuRecentFiles)
                {
                    recentFilesTopMenuItem9 = miParent;
                    PopulateRecentFilesMenu9();
                    return;
                }

                // A caption of a single dash marks a separator in the WinForms MenuItem
                // convention.
                if (mi.Text == "-")
                {
                    ToolStripSeparator seperator = new ExtendedToolStripSeparator();
                    seperator.Enabled = mi.Enabled;
                    seperator.Visible = mi.Visible;

                    if (miParent != null)
                    {
                        miParent.DropDownItems.Add(seperator);
                    }
                    else
                    {
                        menuStrip.Items.Add(seperator);
                    }

                    // Separators are mapped like items so that UpdateCheckState can sync their
                    // Enabled state and, unless recorded, their Visible state. They are never
                    // added to items.
                    tb_miNew_miOriginal[seperator] = mi;
                    if (canRecordCheckState)
                    {
                        // Any stored entry, whatever its value, stops UpdateCheckState from later
                        // resetting Visible from the source.
                        tb_tmi_visible[seperator] = seperator.Visible;
                    }
                }
                else
                {
                    ToolStripMenuItem ti = new ToolStripMenuItem(mi.Text);
                    // Copies get the normal colours here; SetCheckToolStripMenuItemSign later
                    // overrides BackColor for checkable items.
                    ti.BackColor = GraphicForm.MenuItemNormalBackColor;
                    ti.ForeColor = GraphicForm.MenuItemTextForeColor;
                    ti.Enabled = mi.Enabled;
                    ti.Visible = mi.Visible;

                    // A checked radio-style source is shown as Indeterminate, and a plain check
                    // maps straight to Checked. For example, Checked true with RadioCheck true
                    // gives Indeterminate, while Checked true with RadioCheck false gives Checked.
                    if (mi.Checked && mi.RadioCheck)
                    {
                        ti.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        ti.Checked = mi.Checked;
                    }

                    if (miParent != null)
                    {
                        miParent.DropDownItems.Add(ti);
                    }
                    else
                    {
                        menuStrip.Items.Add(ti);
                    }


                    // Registered before the children are walked, so the canBreak lookups can find
                    // ti as their parent.
                    tb_miNew_miOriginal[ti] = mi;
                    if (canRecordCheckState)
                    {
                        tb_tmi_visible[ti] = ti.Visible;
                    }
                    // Subscribed before SetToolStripItemStayOpenClickEvent adds ti_Click. On a
                    // click, the source item therefore runs first and the check states are
                    // refreshed afterwards.
                    ti.Click += new System.EventHandler(this.mainMenuItem_Click);

                    if (items != null)
                    {
                        items.Add(ti);
                    }

                    // Reaching one of these three menus switches recording on for its whole
                    // subtree. The menu itself is not recorded, because its entry was decided
                    // above. The menu is also added to the current mode's list, which must already
                    // exist; Construct creates it before the walk.
                    if (mi == mainForm.mnuGeometry || mi == mainForm.mnuModelingSelections || mi == mainForm.mnuView)
                    {
                        canRecordCheckState = true;
                        ModelDesigner.ObjectMode currObjMode = ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner.CurrentObjectMode;
                        ArrayList arrTmiX = (ArrayList)tb_objMode_tmi[currObjMode];
                        arrTmiX.Add(ti);
                    }

                    // The flag is passed down, so once it is true it stays true for every
                    // descendant.
                    foreach (System.Windows.Forms.MenuItem miChild in mi.MenuItems)
                    {
                        AddMenuItem9(ti, miChild, items, canBreak, canRecordCheckState);
                    }
                }
            }


            /// <summary>
            /// Refills the composite tools submenu from mainForm.mnuCompositeTools. Earlier copies
            /// keep their keys in tb_miNew_miOriginal but with a null value, so a click on one
            /// forwards nothing and UpdateCheckState skips it. New copies are appended to
            /// compositeToolMenuItems9.
            /// </summary>
            private void PopulateCompositeToolMenu9()
            {
                foreach (ToolStripMenuItem key in compositeToolMenuItems9)
                {
                    tb_miNew_miOriginal[key] = null;
                }

                // Nothing is rebuilt until AddMenuItem9 has set the top item.
                if (compositeToolTopMenuItem9 != null)
                {
                    compositeToolTopMenuItem9.DropDownItems.Clear();

                    foreach (System.Windows.Forms.MenuItem mi in mainForm.mnuCompositeTools.MenuItems)
                    {
                        AddMenuItem9(compositeToolTopMenuItem9, mi,
                           compositeToolMenuItems9, false, false);
                    }
                }
            }

            /// <summary>
            /// The same refill as for composite tools, using mnuRecentFiles and
            /// recentFilesMenuItems9.
            /// </summary>
            private void PopulateRecentFilesMenu9()
            {
                foreach (ToolStripMenuItem key in recentFilesMenuItems9)
                {
                    tb_miNew_miOriginal[key] = null;
                }

                if (recentFilesTopMenuItem9 != null)
                {
                    recentFilesTopMenuItem9.DropDownItems.Clear();

                    foreach (System.Windows.Forms.MenuItem mi in mainForm.mnuRecentFiles.MenuItems)
                    {
                        AddMenuItem9(recentFilesTopMenuItem9, mi,
                           recentFilesMenuItems9, false, false);
                    }
                }
            }

            /// <summary>
            /// Camera copies are removed from the table, disposed and dropped from their list
            /// before the submenu is copied again from mnuCamera, so nothing from the previous
            /// build stays mapped.
            /// </summary>
            private void PopulateCamerasMenu9()
            {
                foreach (ToolStripMenuItem key in camerasMenuItems9)
                {
                    // Keys are removed while the list still holds them; clearing the list first
                    // would lose the references needed to find them.
                    tb_miNew_miOriginal.Remove(key);
                }

                if (camerasTopMenuItem9 != null)
                {
                    // Clear only detaches the items; the Dispose loop below releases them.
                    camerasTopMenuItem9.DropDownItems.Clear();
                    foreach (ToolStripMenuItem oldItem in camerasMenuItems9)
                    {
                        oldItem.Dispose();
                    }
                    camerasMenuItems9.Clear();

                    foreach (System.Windows.Forms.MenuItem mi in mainForm.mnuCamera.MenuItems)
                    {
                        AddMenuItem9(camerasTopMenuItem9, mi,
                           camerasMenuItems9, false, false);
                    }
                }
            }

            /// <summary>
            /// Forwards a click on a copy to its source MenuItem. A copy whose entry is null or
            /// missing does nothing, since the Hashtable indexer returns null for an absent key.
            /// </summary>
            private void mainMenuItem_Click(object sender, System.EventArgs e)
            {
                System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[sender];

                if (mi != null)
                {
                    mi.PerformClick();
                }
            }

            
            /// <summary>
            /// Hooks the mouse, click and closing handlers onto every menu item in the strip, depth
            /// first.
            /// </summary>
            private void SetToolStripItemStayOpenClickEvent()
            {
                foreach (ToolStripItem mi in menuStrip.Items)
                {
                    SetToolStripItemStayOpenClickEvent(mi);
                }
            }

            /// <summary>
            /// Separators get no handlers. Each call adds the handlers again, so running it twice
            /// on the same tree would make each handler fire twice.
            /// </summary>
            private void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmi = (ToolStripMenuItem)ti;
                    tmi.MouseDown += new System.Windows.Forms.MouseEventHandler(mi_MouseDown);
                    tmi.MouseUp += new System.Windows.Forms.MouseEventHandler(mi_MouseUp);
                    tmi.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
                    tmi.DropDown.Leave += new System.EventHandler(DropDown_Leave);
                    tmi.MouseMove += new System.Windows.Forms.MouseEventHandler(mi_MouseMove);
                    tmi.DropDownOpened += mi_DropDownOpened;
                    ti.Click += new System.EventHandler(ti_Click);

                    foreach (ToolStripItem mi in tmi.DropDownItems)
                    {
                        SetToolStripItemStayOpenClickEvent(mi);
                    }
                }
            }

            /// <summary>
            /// Focuses and raises mainForm whenever any hooked drop-down opens.
            /// </summary>
            private void mi_DropDownOpened(object sender, EventArgs e)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }

            /// <summary>
            /// A move with no button pressed means any press has ended. The dock-window hold is
            /// dropped and every drop-down may auto-close again.
            /// </summary>
            private void mi_MouseMove(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.None)
                {
                    isDockWindowMenuMouseDown = false;
                    ResetToolStripMenuAutoCloseFlag();
                }
            }

            /// <summary>
            /// Releasing the button ends any hold that mi_MouseDown started.
            /// </summary>
            private void mi_MouseUp(object sender, MouseEventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            private void DropDown_Leave(object sender, EventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            /// <summary>
            /// While a dock-window item is pressed, every close request is refused, whatever the
            /// close reason.
            /// </summary>
            private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
            {
                if (isDockWindowMenuMouseDown)
                {
                    e.Cancel = true;
                }
            }

            /// <summary>
            /// On a press, decides whether the owning drop-down should survive the coming click.
            /// Pressing a dock-window item sets both dock-window flags. Holding Ctrl alone, or
            /// pressing a checkable item, turns AutoClose off on the drop-down that holds the item.
            /// It stays open for further toggles until mi_MouseUp, DropDown_Leave or a move with no
            /// button held turns it back on.
            /// </summary>
            private void mi_MouseDown(object sender, MouseEventArgs e)
            {
                if (sender is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmi = (ToolStripMenuItem)sender;
                    System.Windows.Forms.MenuItem mi = (MenuItem)tb_miNew_miOriginal[tmi];

                    isDockWindowMenuMouseDown = mainForm.DockWindowMenuItemsContains(mi);

                    if (isDockWindowMenuMouseDown)
                    {
                        isDockWindowMenuMouseDown2 = true;
                    }

                    // Equality with Keys.Control means Ctrl without Shift or Alt, so Ctrl+Shift
                    // does not count.
                    bool altMouseDown = Control.ModifierKeys == Keys.Control;

                    if (!altMouseDown)
                    {
                        if (mainForm.CheckMenuItemsContains(mi))
                        {
                            altMouseDown = true;
                        }
                    }

                    if (altMouseDown)
                    {
                        isDockWindowMenuMouseDown2 = true;

                        // Top-level items have no OwnerItem and keep their AutoClose. The owner is
                        // cast to ToolStripMenuItem, which holds for copies that AddMenuItem9
                        // nests.
                        if (tmi.OwnerItem != null)
                        {
                            ((ToolStripMenuItem)tmi.OwnerItem).DropDown.AutoClose = false;
                        }
                    }

                    ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnContextMenuStripMouseDown();
                }
            }

            /// <summary>
            /// Resyncs every mapped copy after any item click, top-level ones included.
            /// </summary>
            private void ti_Click(object sender, EventArgs e)
            {
                UpdateCheckState();
            }

            /// <summary>
            /// Turns AutoClose back on for every drop-down in the tree, undoing any hold set in
            /// mi_MouseDown.
            /// </summary>
            private void ResetToolStripMenuAutoCloseFlag()
            {
                foreach (ToolStripItem mi in menuStrip.Items)
                {
                    ResetToolStripMenuAutoCloseFlag(mi);
                }
            }

            private void ResetToolStripMenuAutoCloseFlag(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmi = (ToolStripMenuItem)ti;
                    tmi.DropDown.AutoClose = true;

                    foreach (ToolStripItem mi in tmi.DropDownItems)
                    {
                        ResetToolStripMenuAutoCloseFlag(mi);
                    }
                }
            }

            /// <summary>
            /// Copies the check, enabled and visible state of each mapped source item onto its
            /// copy; keys with a null value are skipped. Visible is copied only to copies without a
            /// tb_tmi_visible entry. Recorded copies, those under View, Selections and Geometry,
            /// keep their current visibility.
            /// </summary>
            public void UpdateCheckState()
            {
                foreach (ToolStripItem tmi in tb_miNew_miOriginal.Keys)
                {
                    // First-level entries are skipped, so they keep the state they were created
                    // with.
                    if (tmi.OwnerItem == null)
                    {
                        continue;
                    }

                    if (tmi is ToolStripMenuItem)
                    {
                        ToolStripMenuItem ti = (ToolStripMenuItem)tmi;
                        System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[ti];

                        if (mi != null)
                        {
                            if (mi.Checked && mi.RadioCheck)
                            {
                                ti.CheckState = CheckState.Indeterminate;
                            }
                            else
                            {
                                ti.Checked = mi.Checked;
                            }

                            ti.Enabled = mi.Enabled;

                            // A null result means the copy was never recorded; a stored false
                            // still counts as recorded.
                            object objVis = tb_tmi_visible[ti];
                            if (objVis == null)
                            {
                                ti.Visible = mi.Visible;
                            }
                        }
                    }
                    else if (tmi is ToolStripSeparator)
                    {
                        ToolStripSeparator ss = (ToolStripSeparator)tmi;
                        System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[ss];

                        if (mi != null)
                        {
                            ss.Enabled = mi.Enabled;

                            object objVis = tb_tmi_visible[ss];
                            if (objVis == null)
                            {
                                ss.Visible = mi.Visible;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Recursive variant for one subtree. Unlike the public pass, it also updates the given
            /// item when that item is top level, and it always copies Visible, ignoring
            /// tb_tmi_visible.
            /// </summary>
            private void UpdateCheckState(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem ti2 = (ToolStripMenuItem)ti;

                    System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[ti2];
                    if (mi != null)
                    {
                        if (mi.Checked && mi.RadioCheck)
                        {
                            ti2.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            ti2.Checked = mi.Checked;
                        }

                        ti2.Visible = mi.Visible;
                        ti2.Enabled = mi.Enabled;
                    }

                    foreach (ToolStripItem mChild in ti2.DropDownItems)
                    {
                        UpdateCheckState(mChild);
                    }
                }
                else if (ti is ToolStripSeparator)
                {
                    ToolStripSeparator ss = (ToolStripSeparator)ti;

                    System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[ss];
                    if (mi != null)
                    {
                        ss.Visible = mi.Visible;
                        ss.Enabled = mi.Enabled;
                    }
                }
            }


            /// <summary>
            /// Marks checkable items by background colour once the tree is built.
            /// </summary>
            private void SetCheckToolStripMenuItemSign()
            {
                foreach (ToolStripItem mi in menuStrip.Items)
                {
                    SetCheckToolStripMenuItemSign(mi);
                }
            }

            /// <summary>
            /// altMouseDown starts false, so the source item is always tested. Items listed by
            /// CheckMenuItemsContains get MenuItemCheckableBackColor and the others get
            /// MenuItemNormalBackColor; every copy gets the standard text colour.
            /// </summary>
            private void SetCheckToolStripMenuItemSign(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem ti2 = (ToolStripMenuItem)ti;

                    ti2.ForeColor = GraphicForm.MenuItemTextForeColor;

                    bool altMouseDown = false;

                    if (!altMouseDown)
                    {
                        System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[ti2];

                        if (mainForm.CheckMenuItemsContains(mi))
                        {
                            altMouseDown = true;
                        }
                    }

                    if (altMouseDown)
                    {
                        ti2.BackColor = GraphicForm.MenuItemCheckableBackColor;
                    }
                    else
                    {
                        ti2.BackColor = GraphicForm.MenuItemNormalBackColor;
                    }


                    foreach (ToolStripItem mChild in ti2.DropDownItems)
                    {
                        SetCheckToolStripMenuItemSign(mChild);
                    }
                }
            }
        }

        partial class MenuStripUnit
        {
            #region "fields"
            /// <summary>
            /// Shared by all instances: the unit most recently opened with Show, which the static
            /// members consult.
            /// </summary>
            private static MenuStripUnit activeMenuStripUnit;

            private AnimationDesignForm mainForm;
            /// <summary>
            /// The source menu that Construct copies.
            /// </summary>
            public object objSrc;
            public bool refreshNeeded = true;

            /// <summary>
            /// True from Show until the context menu strip closes.
            /// </summary>
            public bool shown;
            private ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            private ToolStripMenuItem compositeToolTopMenuItem9 = null;
            private ToolStripMenuItem recentFilesTopMenuItem9 = null;

            /// <summary>
            /// Maps each copy, item or separator, to its source MenuItem. Composite and recent-file
            /// entries are set to null on a refill rather than removed.
            /// </summary>
            private Hashtable tb_miNew_miOriginal = new Hashtable();

            /// <summary>
            /// Holds the copies made by the refills and is used to null out their table entries on
            /// the next refill.
            /// </summary>
            private ArrayList compositeToolMenuItems9 = new ArrayList();
            private ArrayList recentFilesMenuItems9 = new ArrayList();
            /// <summary>
            /// Set on the first mouse move after opening, so mainForm is focused only once per
            /// showing; cleared on close.
            /// </summary>
            private bool mainFrmFocused;
            #endregion


            /// <summary>
            /// Refreshes only while the active unit is open; does nothing when no unit has been
            /// shown or the last one has closed.
            /// </summary>
            public static void UpdateCheckState_Static()
            {
                if ((activeMenuStripUnit != null) && activeMenuStripUnit.shown)
                {
                    activeMenuStripUnit.UpdateCheckState();
                }
            }

            /// <summary>
            /// True only while the unit last shown is still open; other instances are not checked.
            /// </summary>
            public static bool IsAnyContextMenuShown
            {
                get
                {
                    if ((activeMenuStripUnit != null) && activeMenuStripUnit.shown)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Construct runs last, after the renderer and event handlers are set, so the strip is
            /// filled as soon as the unit exists.
            /// </summary>
            public MenuStripUnit(AnimationDesignForm mainForm, object objSrc)
            {
                this.mainForm = mainForm;
                this.objSrc = objSrc;

                contextMenuStrip.Renderer = new MenusUtil.NewColourRenderer();
                contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(contextMenuStrip_Closed);
                contextMenuStrip.Opened += new System.EventHandler(contextMenuStrip_Opened);

                Construct();
            }

            /// <summary>
            /// Raises and focuses mainForm when the strip opens, as mi_DropDownOpened does for
            /// submenus.
            /// </summary>
            private void contextMenuStrip_Opened(object sender, EventArgs e)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }

            /// <summary>
            /// Resetting mainFrmFocused lets the next showing focus mainForm again on its first
            /// mouse move.
            /// </summary>
            private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
            {
                mainFrmFocused = false;
                shown = false;
            }

            /// <summary>
            /// Opens the strip at the cursor, converted to mainForm client coordinates. This unit
            /// then becomes the active one, replacing any earlier unit.
            /// </summary>
            public void Show()
            {
                contextMenuStrip.Show(mainForm,
                   mainForm.PointToClient(Cursor.Position));
                contextMenuStrip.BringToFront();

                activeMenuStripUnit = this;
                this.shown = true;
            }

            /// <summary>
            /// Empties and disposes the old items, copies the source tree, then hooks handlers and
            /// colours. It can be called again to rebuild from the current source menus.
            /// </summary>
            public void Construct()
            {
                ArrayList itemsForDispose = new ArrayList();
                foreach (ToolStripItem item in contextMenuStrip.Items)
                {
                    itemsForDispose.Add(item);
                }
                contextMenuStrip.Items.Clear();
                foreach (object obj in itemsForDispose)
                {
                    ((ToolStripItem)obj).Dispose();
                }

                if (objSrc is System.Windows.Forms.MenuItem)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.MenuItem)objSrc).MenuItems)
                    {
                        AddMenuItem9(null, mi, null, false);
                    }
                }
                else if (objSrc is System.Windows.Forms.ContextMenu)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.ContextMenu)objSrc).MenuItems)
                    {
                        AddMenuItem9(null, mi, null, false);
                    }
                }
                else if (objSrc is System.Windows.Forms.MainMenu)
                {
                    foreach (System.Windows.Forms.MenuItem mi in ((System.Windows.Forms.MainMenu)objSrc).MenuItems)
                    {
                        AddMenuItem9(null, mi, null, false);
                    }
                }

                SetToolStripItemStayOpenClickEvent();
                SetCheckToolStripMenuItemSign();
                AnimationDesignForm.BuildMenuItemDraw(contextMenuStrip);
            }

            /// <summary>
            /// The same copying as the main strip version, but into contextMenuStrip, with no
            /// colours, mode lists or visibility recording.
            /// </summary>
            private void AddMenuItem9(ToolStripMenuItem miParent,
                        System.Windows.Forms.MenuItem mi, ArrayList items, bool canBreak)
            {
                if (mi == mainForm.mnuMainContextMenu)
                {
                    return;
                }

                // As in the main strip version, the Populate call copies the whole submenu, so mi
                // is not copied again.
                if ((miParent != null) && canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuCompositeTools)
                {
                    compositeToolTopMenuItem9 = miParent;
                    PopulateCompositeToolMenu9();
                    return;
                }
                else if ((miParent != null) && canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuRecentFiles)
                {
                    recentFilesTopMenuItem9 = miParent;
                    PopulateRecentFilesMenu9();
                    return;
                }

                if (mi.Text == "-")
                {
                    ToolStripSeparator seperator = new ExtendedToolStripSeparator();
                    seperator.Enabled = mi.Enabled;
                    seperator.Visible = mi.Visible;

                    if (miParent != null)
                    {
                        miParent.DropDownItems.Add(seperator);
                    }
                    else
                    {
                        contextMenuStrip.Items.Add(seperator);
                    }

                    tb_miNew_miOriginal[seperator] = mi;
                }
                else
                {
                    ToolStripMenuItem ti = new ToolStripMenuItem(mi.Text);

                    ti.Enabled = mi.Enabled;
                    ti.Visible = mi.Visible;

                    if (mi.Checked && mi.RadioCheck)
                    {
                        ti.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        ti.Checked = mi.Checked;
                    }

                    if (miParent != null)
                    {
                        miParent.DropDownItems.Add(ti);
                    }
                    else
                    {
                        contextMenuStrip.Items.Add(ti);
                    }


                    // Mapped before recursing so that the canBreak lookup can find ti as a parent.
                    tb_miNew_miOriginal[ti] = mi;
                    ti.Click += new System.EventHandler(this.mainMenuItem_Click);

                    if (items != null)
                    {
                        items.Add(ti);
                    }

                    foreach (System.Windows.Forms.MenuItem miChild in mi.MenuItems)
                    {
                        AddMenuItem9(ti, miChild, items, canBreak);
                    }
                }
            }

            private void PopulateCompositeToolMenu9()
            {
                foreach (ToolStripMenuItem key in compositeToolMenuItems9)
                {
                    tb_miNew_miOriginal[key] = null;
                }

                if (compositeToolTopMenuItem9 != null)
                {
                    compositeToolTopMenuItem9.DropDownItems.Clear();

                    foreach (System.Windows.Forms.MenuItem mi in mainForm.mnuCompositeTools.MenuItems)
                    {
                        AddMenuItem9(compositeToolTopMenuItem9, mi,
                           compositeToolMenuItems9, false);
                    }
                }
            }

            private void PopulateRecentFilesMenu9()
            {
                foreach (ToolStripMenuItem key in recentFilesMenuItems9)
                {
                    tb_miNew_miOriginal[key] = null;
                }

                if (recentFilesTopMenuItem9 != null)
                {
                    recentFilesTopMenuItem9.DropDownItems.Clear();

                    foreach (System.Windows.Forms.MenuItem mi in mainForm.mnuRecentFiles.MenuItems)
                    {
                        AddMenuItem9(recentFilesTopMenuItem9, mi,
                           recentFilesMenuItems9, false);
                    }
                }
            }
            
            /// <summary>
            /// A variant that always takes a parent. miParent is dereferenced when adding, so it
            /// must not be null; with canBreak true, a null parent also makes the Hashtable lookup
            /// throw ArgumentNullException. Children are copied with AddMenuItem9, not with this
            /// method.
            /// </summary>
            private void AddMenuItem(ToolStripMenuItem miParent,
                       System.Windows.Forms.MenuItem mi, ArrayList items,
                       bool canBreak)
            {
                if (mi == mainForm.mnuMainContextMenu)
                {
                    return;
                }

                if (canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuCompositeTools)
                {
                    compositeToolTopMenuItem9 = miParent;
                    PopulateCompositeToolMenu9();
                    return;
                }
                else if (canBreak && tb_miNew_miOriginal[miParent] == mainForm.mnuRecentFiles)
                {
                    recentFilesTopMenuItem9 = miParent;
                    PopulateRecentFilesMenu9();
                    return;
                }

                if (mi.Text == "-")
                {
                    ToolStripSeparator seperator = new ExtendedToolStripSeparator();
                    seperator.Enabled = mi.Enabled;
                    seperator.Visible = mi.Visible;

                    miParent.DropDownItems.Add(seperator);

                    tb_miNew_miOriginal[seperator] = mi;
                }
                else
                {
                    ToolStripMenuItem ti = new ToolStripMenuItem(mi.Text);
                    ti.Enabled = mi.Enabled;
                    ti.Visible = mi.Visible;

                    if (mi.Checked && mi.RadioCheck)
                    {
                        ti.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        ti.Checked = mi.Checked;
                    }

                    miParent.DropDownItems.Add(ti);

                    tb_miNew_miOriginal[ti] = mi;
                    ti.Click += new System.EventHandler(this.mainMenuItem_Click);

                    if (items != null)
                    {
                        items.Add(ti);
                    }


                    foreach (System.Windows.Forms.MenuItem miChild in mi.MenuItems)
                    {
                        AddMenuItem9(ti, miChild, items, canBreak);
                    }
                }
            }

            /// <summary>
            /// Forwards the click to the source item; unmapped or null-valued copies do nothing.
            /// </summary>
            private void mainMenuItem_Click(object sender, System.EventArgs e)
            {
                System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem)tb_miNew_miOriginal[sender];

                if (mi != null)
                {
                    mi.PerformClick();
                }
            }


            private void SetToolStripItemStayOpenClickEvent()
            {
                foreach (ToolStripItem mi in contextMenuStrip.Items)
                {
                    SetToolStripItemStayOpenClickEvent(mi);
                }
            }

            /// <summary>
            /// Hooks handlers on menu items depth first; separators are passed over.
            /// </summary>
            private void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmi = (ToolStripMenuItem)ti;
                    tmi.MouseDown += new System.Windows.Forms.MouseEventHandler(mi_MouseDown);
                    tmi.MouseUp += new System.Windows.Forms.MouseEventHandler(mi_MouseUp);
                    tmi.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
                    tmi.DropDown.Leave += new System.EventHandler(DropDown_Leave);
                    tmi.MouseMove += new System.Windows.Forms.MouseEventHandler(mi_MouseMove);
                    tmi.DropDownOpened += mi_DropDownOpened;
                    ti.Click += new System.EventHandler(ti_Click);

                    foreach (ToolStripItem mi in tmi.DropDownItems)
                    {
                        SetToolStripItemStayOpenClickEvent(mi);
                    }
                }
            }

            private void mi_DropDownOpened(object sender, EventArgs e)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }

            /// <summary>
            /// The first move after opening focuses and raises mainForm once; mainFrmFocused is
            /// reset when the strip closes. A move with no button held re-enables auto-close.
            /// </summary>
            private void mi_MouseMove(object sender, MouseEventArgs e)
            {
                if (!mainFrmFocused)
                {
                    mainFrmFocused = true;
                    mainForm.Focus();
                    mainForm.BringToFront();
                }


                if (e.Button == MouseButtons.None)
                {
                    ResetToolStripMenuAutoCloseFlag();
                }
            }

            private void mi_MouseUp(object sender, MouseEventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            private void DropDown_Leave(object sender, EventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            /// <summary>
            /// Allows every close request; keeping a drop-down open rests on the AutoClose changes
            /// made in mi_MouseDown.
            /// </summary>
            private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
            {
            }

            /// <summary>
            /// Ctrl alone, or a checkable source item, turns AutoClose off on the root strip and on
            /// the item's owning drop-down. The graphic window is notified on every press, even
            /// when sender is not a ToolStripMenuItem.
            /// </summary>
            private void mi_MouseDown(object sender, MouseEventArgs e)
            {
                if (sender is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmi = (ToolStripMenuItem)sender;
                    bool altMouseDown = Control.ModifierKeys == Keys.Control;

                    if (!altMouseDown)
                    {
                        System.Windows.Forms.MenuItem mi = (MenuItem)tb_miNew_miOriginal[tmi];

                        if (mainForm.CheckMenuItemsContains(mi))
                        {
                            altMouseDown = true;
                        }
                    }

                    if (altMouseDown)
                    {
                        // The root strip is held as well, because closing it would also close
                        // every submenu opened from it.
                        contextMenuStrip.AutoClose = false;
                        if (tmi.OwnerItem != null)
                        {
                            ((ToolStripMenuItem)tmi.OwnerItem).DropDown.AutoClose = false;
                        }
                    }
                }

                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnContextMenuStripMouseDown();
            }

            /// <summary>
            /// Subscribed after mainMenuItem_Click, so it runs once the source item has handled the
            /// click.
            /// </summary>
            private void ti_Click(object sender, EventArgs e)
            {
                UpdateCheckState();
            }

            /// <summary>
            /// Unlike the main strip version, also re-enables AutoClose on the root context menu
            /// strip, which mi_MouseDown may have turned off.
            /// </summary>
            private void ResetToolStripMenuAutoCloseFlag()
            {
                contextMenuStrip.AutoClose = true;
                foreach (ToolStripItem mi in contextMenuStrip.Items)
                {
                    ResetToolStripMenuAutoCloseFlag(mi);
                }
            }
        }
        #endregion
    }
}
