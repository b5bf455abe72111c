/*
 * Builds a ToolStrip copy of a source menu, which may be a classic MainMenu, ContextMenu or
 * MenuItem, or a ContextMenuStrip, and keeps the copy tied to that source. The constructor creates
 * a MenuStrip for a MainMenu and a ContextMenuStrip for anything else, then Construct walks the
 * source depth-first through the two AddMenuItem9 overloads. Each source item is recorded against
 * its mirror in two hashtables, and CreateConnectIons then wires events. Clicks on a mirror item
 * are forwarded to its source. Changes on ToolStripMenuItem sources reach the mirror through
 * events, while classic MenuItem sources are re-read only when a caller runs UpdateText,
 * UpdateCheckStates or UpdateEnabledStates. Mouse-down on a checkable item, or with Ctrl held,
 * turns off AutoClose so several items can be toggled, and mouse-up, hover or leaving a drop-down
 * turns it back on.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class MenuStripConvertUnit
    {

        private AnimationDesignForm mainForm;
        /// <summary>
        /// Mirror item to source item; mi_Click and mi_MouseDown use it to go from the clicked
        /// mirror back to its source, and CreateConnectIons iterates its keys.
        /// </summary>
        private Hashtable tb_miNew_miOriginal = new Hashtable();
        /// <summary>
        /// Source item to mirror item; the Update methods and the source change handlers use it to
        /// find the mirror for a source or sender.
        /// </summary>
        public Hashtable tb_miOriginal_miNew = new Hashtable();
        /// <summary>
        /// Classic MenuItem sub-items hidden when the menu was converted (hidden in the designer).
        /// Under Mono a MenuItem shown again shows its sub-items too, so UpdateText keeps these hidden.
        /// </summary>
        private ArrayList hiddenSubItems = new ArrayList();
        /// <summary>
        /// Construct handles four source types: ContextMenuStrip, MenuItem, ContextMenu and
        /// MainMenu; any other type leaves the strip empty.
        /// </summary>
        public object menu_Src;
        /// <summary>
        /// After construction exactly one of menuStrip and contextMenuStrip is non-null, and the
        /// add and AutoClose reset code picks its target by testing menuStrip first.
        /// </summary>
        public MenuStrip menuStrip;
        public ContextMenuStrip contextMenuStrip;

        #region Initialization
        /// <summary>
        /// Source items whose mirrors get the checkable back colour and keep their menu open on
        /// mouse-down; may be null, which means no item is checkable.
        /// </summary>
        private ArrayList checkableItems;
        private bool mainFrmFocused;
        public MenuStripConvertUnit(AnimationDesignForm mainForm,  object menu_Src, ArrayList checkableItems, ArrayList hiddenItems)
        {
            this.mainForm = mainForm;
            this.menu_Src = menu_Src;
            this.checkableItems = checkableItems;
            // Only a MainMenu gets a bar-style MenuStrip; ContextMenu, MenuItem and
            // ContextMenuStrip sources all become a ContextMenuStrip.
            if (menu_Src is MainMenu)
            {
                   menuStrip = new MenuStrip();                
                   menuStrip.Renderer = new MenusUtil.NewColourRenderer();
                   menuStrip.BackColor = GraphicForm.MenuItemNormalBackColor;
            }
            else
            {
                   contextMenuStrip = new ContextMenuStrip();                
                   contextMenuStrip.Renderer = new MenusUtil.NewColourRenderer();
                   // The open and close handlers are only hooked for the context strip; the bar
                   // strip's drop-downs are handled per item in CreateConnectIons.
                   contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(contextMenuStrip_Closed);
                   contextMenuStrip.Opened += new EventHandler(contextMenuStrip_Opened);
                   contextMenuStrip.Opening += new CancelEventHandler(contextMenuStrip_Opening);

            }
            // Must run after the strip is created, because AddMenuItem9 adds the mirror items
            // straight into it.
            Construct(hiddenItems);
        }

        /// <summary>
        /// The main form is not focused for a menu of a modal dialog (a library window): the main
        /// form is disabled behind it, and taking the focus there closes the menu at once under Mono.
        /// </summary>
        private bool CanFocusMainForm
        {
            get
            {
                // For a context strip the owner is the control that opened it, which may be null
                // before it is shown; a null owner gives a null form, so focusing is then allowed
                // whenever mainForm is set.
                Control owner = this.contextMenuStrip != null ? this.contextMenuStrip.SourceControl : this.menuStrip;
                Form menuForm = owner != null ? owner.FindForm() : null;
                return mainForm != null && (menuForm == null || !menuForm.Modal);
            }
        }

        /// <summary>
        /// Runs before the context strip shows, so the main form is focused and on top while the
        /// menu opens.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (CanFocusMainForm)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }
        }

        /// <summary>
        /// For classic MenuItem sources this copies Text, Visible and Enabled; ToolStripMenuItem
        /// sources get Text only, since their state follows through events. A nested item recorded
        /// in hiddenSubItems stays hidden even if its source is now Visible, so Visible true with
        /// the item in the list still gives false.
        /// </summary>
        public void UpdateText()
        {
            foreach (object menu_Src_Item in tb_miOriginal_miNew.Keys)
            {
                ToolStripItem tsi = (ToolStripItem)tb_miOriginal_miNew[menu_Src_Item];
                if (tsi is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                    
                    if (menu_Src_Item is ToolStripMenuItem)
                    {
                        ToolStripMenuItem miSrc = (ToolStripMenuItem)menu_Src_Item;
                        tsmi.Text = miSrc.Text;
                    }
                    else
                        if (menu_Src_Item is MenuItem)
                    {
                        tsmi.Text = ((MenuItem)menu_Src_Item).Text;
                        tsmi.Visible = ((MenuItem)menu_Src_Item).Visible && !hiddenSubItems.Contains(menu_Src_Item);
                        tsmi.Enabled = ((MenuItem)menu_Src_Item).Enabled;
                    }
                }
                else if (tsi is ToolStripSeparator)
                {
                    ToolStripSeparator tss = (ToolStripSeparator)tsi;
                    if (menu_Src_Item is MenuItem)
                    {
                        tss.Visible = ((MenuItem)menu_Src_Item).Visible && !hiddenSubItems.Contains(menu_Src_Item);
                        tss.Enabled = ((MenuItem)menu_Src_Item).Enabled;
                    }
                }
            }
        }

       
        /// <summary>
        /// Runs over classic MenuItem sources only. Checked with RadioCheck gives Indeterminate,
        /// Checked alone gives Checked, and anything else gives Unchecked, matching the mapping
        /// AddMenuItem9 applies at build time.
        /// </summary>
        public void UpdateCheckStates()
        {        
            foreach (object menu_Src_Item in tb_miOriginal_miNew.Keys)
            {                
                ToolStripItem tsi = (ToolStripItem)tb_miOriginal_miNew[menu_Src_Item];
                if (tsi is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem) tsi;
                    if ((menu_Src_Item is ToolStripMenuItem) == false)
                    {
                        if ( menu_Src_Item is MenuItem)
                        {
                        // Update checkstate
                            MenuItem miSrc = (MenuItem)menu_Src_Item;
                            tsmi.CheckState = miSrc.Checked ? (miSrc.RadioCheck ? CheckState.Indeterminate : CheckState.Checked) : CheckState.Unchecked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only Enabled, and only from classic MenuItem sources to mirror menu items;
        /// separators are left to UpdateText.
        /// </summary>
        public void UpdateEnabledStates()
        {
            foreach (object menu_Src_Item in tb_miOriginal_miNew.Keys)
            {
                ToolStripItem tsi = (ToolStripItem)tb_miOriginal_miNew[menu_Src_Item];
                if (tsi is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                    if ((menu_Src_Item is ToolStripMenuItem) == false)
                    {
                        if (menu_Src_Item is MenuItem)
                        {
                            // Update enabled state
                            tsmi.Enabled = ((MenuItem)menu_Src_Item).Enabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the focus step after the strip is shown, in case showing it moved the focus.
        /// </summary>
        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            if (CanFocusMainForm)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.mainFrmFocused = false;
        }

        /// <summary>
        /// The MenuItem branch mirrors only the children of the given item, not the item itself, so
        /// its entries become the strip's top level. Only the ContextMenuStrip branch uses the
        /// ToolStripItem overload.
        /// </summary>
        private void Construct(ArrayList hiddenItems)
        {

            if (menu_Src is ContextMenuStrip)
            {
                foreach (ToolStripItem tsi in ((ContextMenuStrip)this.menu_Src).Items)
                {
                    AddMenuItem9(null, tsi, null,hiddenItems, false);
                }
            }
            else
            if (menu_Src is MenuItem)
            {
                foreach (MenuItem mi in ((MenuItem)this.menu_Src).MenuItems)
                {
                    AddMenuItem9(null, mi, null, false);
                }
            }
            else
            if (menu_Src is ContextMenu)
            {
                foreach (MenuItem mi in ((ContextMenu)this.menu_Src).MenuItems)
                {
                    AddMenuItem9(null, mi, null, false);
                }
                
            }
            else
            if (menu_Src is MainMenu)
            {
                foreach (MenuItem mi in ((MainMenu)this.menu_Src).MenuItems)
                {
                    AddMenuItem9(null, mi, null, false);
                }
            }

            
            // Events are wired only after every item exists, because CreateConnectIons iterates
            // the finished table; items added later would get no handlers.
            CreateConnectIons();
            if (this.contextMenuStrip != null)
                AnimationDesignForm.BuildMenuItemDraw(contextMenuStrip);
            else if (this.menuStrip != null)
                AnimationDesignForm.BuildMenuItemDraw(menuStrip);
        }

        
        /// <summary>
        /// The parent is null for top-level items, which go straight into whichever strip exists,
        /// and nested items go into the parent's drop-down. Returning for mnuMainContextMenu also
        /// skips its whole subtree, because the recursion comes after this check.
        /// </summary>
        private void AddMenuItem9(ToolStripMenuItem miParent, MenuItem mi, ArrayList items, bool canBreak)
        {
            if ((this.mainForm != null) && (mi == this.mainForm.mnuMainContextMenu))
                return;
            // Only nested hidden items are recorded, so a hidden top-level item can still be shown
            // again by UpdateText once its source becomes visible.
            if (miParent != null && !mi.Visible)
                hiddenSubItems.Add(mi);


            // A classic item whose Text is exactly "-" becomes an ExtendedToolStripSeparator; its
            // children, if any, are not visited.
            if (mi.Text == "-")
            {
                ToolStripSeparator tss = new ExtendedToolStripSeparator();
                tss.Enabled = mi.Enabled;
                tss.Visible = mi.Visible;
                if (miParent != null)
                {
                    miParent.DropDownItems.Add(tss);
                }
                else
                {
                    if (this.menuStrip != null)
                        menuStrip.Items.Add(tss);
                    else
                        contextMenuStrip.Items.Add(tss);
                }
                // Separators are mapped in both tables so UpdateText can sync their visibility
                // later.
                tb_miNew_miOriginal[tss] = mi;
                tb_miOriginal_miNew[mi] = tss;
            }
            else
            { 
                ToolStripMenuItem tsmi = new ToolStripMenuItem(mi.Text);
                tsmi.ForeColor = GraphicForm.MenuItemTextForeColor;
                if (this.checkableItems != null && this.checkableItems.Contains(mi))
                    tsmi.BackColor = GraphicForm.MenuItemCheckableBackColor;
                else
                    tsmi.BackColor = GraphicForm.MenuItemNormalBackColor;

               tsmi.Enabled = mi.Enabled;
               tsmi.Visible = mi.Visible;
                // A checked radio-style item is shown as Indeterminate so it looks different from
                // a plain check; the other cases copy Checked directly.
                if (mi.Checked== true
                    && mi.RadioCheck == true)
                { tsmi.CheckState = CheckState.Indeterminate; }
               else
                tsmi.Checked = mi.Checked;
                
                if (miParent != null)
                {
                    miParent.DropDownItems.Add(tsmi);
                }
                else
                {
                    if (this.menuStrip != null)
                        menuStrip.Items.Add(tsmi);
                    else
                      contextMenuStrip.Items.Add(tsmi);
                }

                tb_miNew_miOriginal[tsmi] = mi;
                tb_miOriginal_miNew[mi] = tsmi;

                // Optional collector of created menu items; Construct passes null everywhere.
                if (items != null)
                    items.Add(tsmi);

                // Depth-first: each child is built and added under this mirror before the next
                // sibling of this item is handled.
                foreach (MenuItem mi_sric in mi.MenuItems)
                {
                    AddMenuItem9(tsmi, mi_sric, items, canBreak);
                }        
            }
        }

        /// <summary>
        /// Any non-separator item is cast to ToolStripMenuItem, so the source tree may hold only
        /// menu items and separators; any other item type fails the cast. Available is copied
        /// instead of Visible because a ToolStripItem's Visible reads false while its owner is not
        /// shown, while Available holds the item's own setting.
        /// </summary>
        private void AddMenuItem9(ToolStripMenuItem miParent, ToolStripItem mi, ArrayList items, ArrayList hiddenItems, bool canBreak)
        {
            if ( mi is ToolStripSeparator)
            {
                ToolStripSeparator tss = new ExtendedToolStripSeparator();
                tss.Enabled = mi.Enabled;
                tss.Available = mi.Available;
                if (miParent != null && miParent != null)
                {
                    miParent.DropDownItems.Add(tss);
                }
                else
                {
                    if (this.menuStrip != null)
                        menuStrip.Items.Add(tss);
                    else
                        contextMenuStrip.Items.Add(tss);
                }
                tb_miNew_miOriginal[tss] = mi;
                tb_miOriginal_miNew[mi] = tss;

                return;
            }

            ToolStripMenuItem tsmiOriginal = (ToolStripMenuItem)mi;

            
            ToolStripMenuItem tsmi = new ToolStripMenuItem(tsmiOriginal.Text);
            tsmi.ForeColor = GraphicForm.MenuItemTextForeColor;
            if (this.checkableItems != null && this.checkableItems.Contains(tsmiOriginal))
                tsmi.BackColor = GraphicForm.MenuItemCheckableBackColor;
            else
                tsmi.BackColor = GraphicForm.MenuItemNormalBackColor;


            tsmi.Enabled = tsmiOriginal.Enabled;
            tsmi.Available = tsmiOriginal.Available;

            // Right click menu must be checked.
            tsmi.CheckState = tsmiOriginal.CheckState;
            tsmi.Checked = tsmiOriginal.Checked;

            if (miParent != null)
            {
                miParent.DropDownItems.Add(tsmi);
            }
            else
            {
                if (this.menuStrip != null)
                    menuStrip.Items.Add(tsmi);
                else
                    contextMenuStrip.Items.Add(tsmi);
            }

            // Recorded only after the mirror is placed, and before recursing, so children of this
            // item find a complete parent entry.
            tb_miNew_miOriginal[tsmi] = tsmiOriginal;
            tb_miOriginal_miNew[tsmiOriginal] = tsmi;

            if (items != null)
                items.Add(tsmi);

            foreach (ToolStripItem mi_sric in tsmiOriginal.DropDownItems)
            {
                AddMenuItem9(tsmi, mi_sric, items, hiddenItems,canBreak);
            }
         
        }

        /// <summary>
        /// Each mirror menu item gets mouse, drop-down and Click handlers. Only ToolStripMenuItem
        /// sources have their change events subscribed, so they push Checked, Enabled and Available
        /// to the mirror; classic MenuItem sources rely on the Update methods. Separators are only
        /// tracked when their source is itself a ToolStripSeparator.
        /// </summary>
        private void CreateConnectIons()
        {
            foreach (object ob in tb_miNew_miOriginal.Keys)
            {
                if (ob is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)ob;
                    tsmi.MouseDown += new MouseEventHandler(mi_MouseDown);
                    tsmi.MouseUp += new MouseEventHandler(mi_MouseUp);

                    tsmi.DropDown.Closing += new ToolStripDropDownClosingEventHandler(this.DropDown_Closing);
                    tsmi.DropDown.Leave += new EventHandler(DropDown_Leave);
                    tsmi.MouseMove += new MouseEventHandler(mi_MouseMove);
                    tsmi.DropDownOpened += new EventHandler(mi_DropDownOpened);

                    tsmi.Click += new EventHandler(mi_Click);
                    object obOriginal = tb_miNew_miOriginal[tsmi];

                    if (obOriginal is MenuItem)
                    {
                    }
                    else
                    if (obOriginal is ToolStripMenuItem)
                    {
                        ToolStripMenuItem tsmi_src = (ToolStripMenuItem)obOriginal;
                        tsmi_src.CheckedChanged += new EventHandler(tsmi_Sric_CheckedChanged);
                        tsmi_src.EnabledChanged += new EventHandler(tsmi_Sric_EnabledChanged);
                        tsmi_src.AvailableChanged += new EventHandler(tsmi_Sric_AvailableChanged);                                       
                        tsmi_src.VisibleChanged += new EventHandler(tsmi_Sric_VisibleChanged);
                    }
                }
                else if (ob is ToolStripSeparator && tb_miNew_miOriginal[ob] is ToolStripSeparator)
                {
                    ((ToolStripSeparator)tb_miNew_miOriginal[ob]).VisibleChanged += new EventHandler(tsmi_Sric_VisibleChanged);
                }
            }        
        }

        /// <summary>
        /// The sender is a source item; its mirror is found through tb_miOriginal_miNew. If the
        /// sender is neither type, Available stays true and is still applied to a mirror menu item.
        /// </summary>
        private void tsmi_Sric_AvailableChanged(object sender, EventArgs e)
        {
            bool Available = true;
            if (sender is ToolStripMenuItem)
                Available = ((ToolStripMenuItem)sender).Available;
                
            else
                if (sender is MenuItem)
                { 
                    Available = ((MenuItem)sender).Visible;
                }
        
            object tsmi_orginal = this.tb_miOriginal_miNew[sender];
            if (tsmi_orginal is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)tsmi_orginal).Available = Available;
            }            
        }


        /// <summary>
        /// Under Mono, setting Visible on a source item raises VisibleChanged alone (no
        /// AvailableChanged), so the mirror item or separator takes the source's Available here.
        /// </summary>
        private void tsmi_Sric_VisibleChanged(object sender, EventArgs e)
        {
            // Using as gives null for a sender that has no mirror, so nothing is set then.
            ToolStripItem mirror = this.tb_miOriginal_miNew[sender] as ToolStripItem;
            if (mirror != null)
            {
                mirror.Available = ((ToolStripItem)sender).Available;
            }
        }
        
        /// <summary>
        /// Same lookup as the Available handler: reads Enabled from the source sender and applies
        /// it to its mirror menu item.
        /// </summary>
        private void tsmi_Sric_EnabledChanged(object sender, EventArgs e)
        {
            bool Enabled = true;
            if (sender is ToolStripMenuItem)
                Enabled = ((ToolStripMenuItem)sender).Enabled;
                
            else
                if (sender is MenuItem)
                { 
                    Enabled = ((MenuItem)sender).Enabled;
                }
        
            object tsmi_orginal = this.tb_miOriginal_miNew[sender];
            if (tsmi_orginal is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)tsmi_orginal).Enabled = Enabled;
            }
        }

        /// <summary>
        /// Copies only the boolean Checked, so an Indeterminate source reaches the mirror as plain
        /// Checked.
        /// </summary>
        private void tsmi_Sric_CheckedChanged(object sender, EventArgs e)
        {
            bool check = false;
            if (sender is ToolStripMenuItem)
                check = ((ToolStripMenuItem)sender).Checked;
            else
                if (sender is MenuItem)
                { 
                    check = ((MenuItem)sender).Checked;
                }
        
            object tsmi_orginal = this.tb_miOriginal_miNew[sender];
            if (tsmi_orginal is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)tsmi_orginal).Checked = check;
            }

        }

        /// <summary>
        /// A null checkable list counts as containing nothing.
        /// </summary>
        private bool CheckMenuItemsContains(object obj)
        {
            if (this.checkableItems != null && this.checkableItems.Contains(obj))
                return true;
            return false;
        }

        /// <summary>
        /// Runs whenever a submenu opens, repeating the same focus step as the context strip
        /// handlers.
        /// </summary>
        private void mi_DropDownOpened(object sender, EventArgs e)
        {
            if (CanFocusMainForm)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }
        }

        /// <summary>
        /// Runs only while no mouse button is held, so hovering restores auto-close after a Ctrl or
        /// checkable mouse-down.
        /// </summary>
        private void mi_MouseMove(object sender, MouseEventArgs e)
        {
 
            if (e.Button == MouseButtons.None)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                ResetToolStripMenuAutoCloseFlag();
            }
        }

        /// <summary>
        /// Releasing the mouse restores auto-close across the whole tree.
        /// </summary>
        private void mi_MouseUp(object sender, MouseEventArgs e)
        {
            ResetToolStripMenuAutoCloseFlag();
        }

        /// <summary>
        /// Leaving a drop-down restores auto-close too, so a menu held open does not stay stuck
        /// open.
        /// </summary>
        private void DropDown_Leave(object sender, EventArgs e)
        {
             ResetToolStripMenuAutoCloseFlag();
        }

        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
 
        }

        /// <summary>
        /// Keeps the menu open when Ctrl is held or the source is checkable. AutoClose is turned
        /// off on the drop-down that holds the item; for a top-level item only a context strip is
        /// held, and a top-level MenuStrip item changes nothing. The OwnerItem cast holds because
        /// every parent built here is a ToolStripMenuItem.
        /// </summary>
        private void mi_MouseDown(object sender, MouseEventArgs e)
        {
            
            if (sender is ToolStripMenuItem)
            {
                // How to prevent a menu from closing when a submenu tens to disappear?
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                // Exact equality, so Ctrl with Shift or Alt also held does not count.
                bool check = (Control.ModifierKeys == Keys.Control);
                
                if (check == false)
                    check = this.CheckMenuItemsContains(tb_miNew_miOriginal[tsmi ]);
                if (check)
                {
                    // Hold th menu items down when toggle and select multi items                        
                    if (tsmi.OwnerItem  != null )
                    {
                        ((ToolStripMenuItem)tsmi.OwnerItem).DropDown.AutoClose = false;
                    }
                    else
                    {
                        if (this.contextMenuStrip != null)
                            this.contextMenuStrip.AutoClose = false;
                    }
                }
            }
        }


        /// <summary>
        /// Clicks go to the source through PerformClick. For classic sources the check states are
        /// re-read afterwards, because the source's click handler may change Checked with no event
        /// the mirror can see.
        /// </summary>
        private void mi_Click(object sender, EventArgs e)
        {
            object mi = this.tb_miNew_miOriginal[sender];
            if (mi is MenuItem)
            {
                ((MenuItem)mi).PerformClick();
                if (this.menu_Src is MainMenu || this.menu_Src is ContextMenu || this.menu_Src is MenuItem)
                    UpdateCheckStates();
            }
            else if (mi is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)mi).PerformClick();                
            }
        }
        #endregion

        /// <summary>
        /// Turns AutoClose back on for every drop-down in the tree and, for a context strip, on the
        /// strip itself; relies on one of the strips being set, which the constructor ensures.
        /// </summary>
        private void ResetToolStripMenuAutoCloseFlag()
        {
            if (this.menuStrip != null)
            {
                foreach (ToolStripItem tsi in this.menuStrip.Items)
                {
                    ResetToolStripMenuAutoCloseFlag(tsi);
                }
            }
            else
            {
                this.contextMenuStrip.AutoClose = true;
                foreach (ToolStripItem tsi in this.contextMenuStrip.Items)
                {
                    ResetToolStripMenuAutoCloseFlag(tsi);
                }
            }
        }


        /// <summary>
        /// Recurses through drop-down items; separators have no drop-down and are skipped.
        /// </summary>
        private void ResetToolStripMenuAutoCloseFlag(ToolStripItem ti)
        {
            if (ti is ToolStripMenuItem)
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)ti;
                tsmi.DropDown.AutoClose = true;
                foreach (ToolStripItem tsi in tsmi.DropDownItems)
                {
                    ResetToolStripMenuAutoCloseFlag(tsi);
                }
            }
        }

    }
    /// <summary>
    /// A separator that draws its own look through its Paint event, using GraphicForm colours
    /// instead of the renderer's separator colours.
    /// </summary>
    public class ExtendedToolStripSeparator : ToolStripSeparator
    {
        public ExtendedToolStripSeparator()
        {
            this.Paint += new PaintEventHandler(ExtendedToolStripSeparator_Paint);

        }

        private void ExtendedToolStripSeparator_Paint(object sender, PaintEventArgs e)
        {
            ToolStripSeparator tss = (ToolStripSeparator)sender;
            int w = tss.Width;
            int h = tss.Height;
            Color cMenuNormalBackColor = GraphicForm.MenuItemNormalBackColor;
            // The brush is disposed right after the fill, since each paint creates a new one.
            SolidBrush bsh = new SolidBrush(cMenuNormalBackColor);
            e.Graphics.FillRectangle(bsh, 0, 0, w, h);
            bsh.Dispose();

            // The line colour is ColorOperator.Lerp of the text and normal back colours with 0.7.
            Color cMenuNormalForeColor = ColorOperator.Lerp(GraphicForm.MenuItemTextForeColor, GraphicForm.MenuItemNormalBackColor, 0.7f);
            Pen pnSep = new Pen(cMenuNormalForeColor);

            // Horizontal line at half height, inset 4 pixels on each side; for width 100 and
            // height 7 it runs from (4,3) to (96,3), as 7/2 is 3 in integer division.
            e.Graphics.DrawLine(pnSep, 4, h / 2, w - 4, h / 2);
            pnSep.Dispose();
        }
    }
}
