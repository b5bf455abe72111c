/*
 * Edits radial menus in a dialog: it builds a tool tree (treeView1) and a tool list from the
 * provider's menu units and groups, an item tree and item list from the provider's menu items, and
 * 8 radial plus 24 linear slot labels that show the bindings of the selected tool. Selecting a
 * tool fills lbl_rmuItem_table from that tool's radial and linear item lists. Drag-and-drop among
 * the labels, the item tree and the item list rewrites that table, and SetMenuSettingBaseOnBinding
 * copies it back into the tool. Many paired Hashtables map items, tree nodes and list rows in both
 * directions, and the populate methods must rebuild them together. Edits set a modified flag. On
 * close the form either saves through callbacks or has CancelChanges restore the snapshots taken
 * in the constructor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Dialog that edits the radial menu units supplied by an IRadialMenuProvider. Tools are shown
    /// in treeView1 and listViewMenus, and menu items in treeViewItem and listViewMenuItems. The
    /// selectedTool setter is the hub that moves one tool's bindings into the slot labels.
    /// </summary>
    public class RadialMenuCustomizeFormDerived : RadialMenuCustomizeForm
    {
        /// <summary>
        /// Raised after tools are created or deleted, and on close unless the close is cancelled.
        /// Every invocation is guarded by a null check, so leaving it unset is allowed.
        /// </summary>
        public OnToolContentsChanged onToolContentsChanged;
        /// <summary>
        /// Raised after names, hotkeys or mouse buttons change, so the host can refresh anything
        /// that shows tool names or shortcuts.
        /// </summary>
        public OnToolNameChanged onToolNameChanged;
        /// <summary>
        /// Called by the "set as viewport menu" button with the resolved tool. The assignment
        /// itself is left to the host.
        /// </summary>
        public SetViewportMenu setViewportMenu;
        public OnSettingFormClosed onSettingFormClosed;
        /// <summary>
        /// Invoked with (null, false, false) to save, (file, true, false) to export and (file,
        /// false, true) to import.
        /// </summary>
        public SaveRadialMenuSettings saveRadialMenuSettings;
        /// <summary>
        /// Search history shared by every instance of the form, newest first. AddToRecentRecords
        /// caps it at maxSearchHistory entries, and SetRecentToolSearchStrings can replace the
        /// whole list from outside.
        /// </summary>
        public static ArrayList RecentToolSearchStrings = new ArrayList();

        /// <summary>
        /// A slot label gets the darker active color when an item is bound to it and the lighter
        /// inactive color when it is empty (see UpdateLabelTextBaseOnBinding).
        /// </summary>
        Color lblBackColorActive = Color.FromArgb(40, 40, 40);
        Color lblBackColorInactive = Color.FromArgb(80, 80, 80);
        /// <summary>
        /// Item list rows alternate between these two fore colors by group, using the parity of the
        /// group counter in PopolateItemListContents.
        /// </summary>
        Color menuItemColor1 = Color.White;
        Color menuItemColor2 = Color.Black;
        /// <summary>
        /// Fore color of listViewMenus rows whose tool has isUserAdded set.
        /// </summary>
        Color userToolColor = Color.Blue;

        private IRadialMenuProvider radialMenuProvider;
        /// <summary>
        /// Written in ToolCustomizeForm_Closing and read by the next constructor, which selects
        /// that tool's node and then sets this back to null. This lets the selection carry over
        /// between openings.
        /// </summary>
        static public RadialMenuUnit toolSavedOnExit = null;
        /// <summary>
        /// Viewport menu at the moment the form opened. CancelChanges puts it back, which undoes
        /// btnClearViewportMenu and setViewportMenu.
        /// </summary>
        private RadialMenuUnit viewportRadialMenuOriginal;
        /// <summary>
        /// Copy of the provider's tool list taken at construction. Only list membership is copied,
        /// and the units are the same objects. CancelChanges restores each unit's saved state and
        /// hands this list back to the provider.
        /// </summary>
        private ArrayList toolsOriginal;
        /// <summary>
        /// Filled by RetrieveAllTools just before the hotkey dialog opens and cleared after it
        /// closes. SetKeyCombo reads it as a list of ArrayLists of ITool while checking for key
        /// conflicts.
        /// </summary>
        private ArrayList arTools = new ArrayList();
        /// <summary>
        /// Sorted tool list built by SortRadialMenus. Any tool with representingOperations appears
        /// here as its children rather than as itself.
        /// </summary>
        private ArrayList tools;
        private ArrayList menuUnitGroupItemsOriginal;
        /// <summary>
        /// Holds one MatchedTool per row of listBxNames, in the same order, so a row index doubles
        /// as an index into this list.
        /// </summary>
        private ArrayList matchedTools = new ArrayList();
        private RadialMenuUnit selectedToolInternal;
        /// <summary>
        /// Every assignment, including assigning the current value again, unbinds all slot labels
        /// and rebinds them from the tool. It also syncs the name box, the mouse-button combo and
        /// the delete button, then refreshes label text and item fonts. Reset and refresh code
        /// assigns the property to itself for this reason.
        /// </summary>
        private RadialMenuUnit selectedTool
        {
            get { return selectedToolInternal; }
            set
            {
                selectedToolInternal = value;
                btnDelete.Enabled = value != null && value.isUserAdded;
                txtToolName.Enabled = value != null;

                // Keys are copied to a separate list first because writing to a Hashtable while
                // enumerating its Keys changes its version and makes the enumerator throw.
                ArrayList names = new ArrayList();
                foreach (Label l in lbl_rmuItem_table.Keys)
                {
                    names.Add(l);
                }
                foreach (Label l in names)
                {
                    lbl_rmuItem_table[l] = null;
                }

                if (value != null)
                {
                    txtToolName.Text = value.toolName;

                    // Combo index order is Left 0, Middle 1, Right 2, X1 3, X2 4 and anything else
                    // 5. cmbxMouseBtn_SelectedIndexChanged and OnHotKeyChanged must use the same
                    // table.
                    if (value.mouseButton == MouseButtons.Left)
                    {
                        cmbxMouseBtn.SelectedIndex = 0;
                    }
                    else if (value.mouseButton == MouseButtons.Middle)
                    {
                        cmbxMouseBtn.SelectedIndex = 1;
                    }
                    else if (value.mouseButton == MouseButtons.Right)
                    {
                        cmbxMouseBtn.SelectedIndex = 2;
                    }
                    else if (value.mouseButton == MouseButtons.XButton1)
                    {
                        cmbxMouseBtn.SelectedIndex = 3;
                    }
                    else if (value.mouseButton == MouseButtons.XButton2)
                    {
                        cmbxMouseBtn.SelectedIndex = 4;
                    }
                    else
                    {
                        cmbxMouseBtn.SelectedIndex = 5;
                    }

                    //update bindings in labels
                    foreach (ListViewItem l in listViewMenuItems.Items)
                    {
                        l.Selected = false;
                    }
                    ListViewItem lastItem = null;
                    // radialMenuItems and radialMenuItemLayouts are parallel lists. The layout
                    // value is a position in lblsRadial, so an item stored with layout 3 binds to
                    // lblc3 whatever its index in the list.
                    for (int i = 0; i < value.radialMenuItems.Count; i++)
                    {
                        RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)value.radialMenuItems[i];
                        int layoutIndex = (int)value.radialMenuItemLayouts[i];
                        Label l = (Label)lblsRadial[layoutIndex];
                        lbl_rmuItem_table[l] = menuItem;
                        lastItem = (ListViewItem)rmuItem_listItem_table[menuItem];
                    }
                    // Linear items bind by position: the i-th item goes to lblh{i}. lblsLinear
                    // holds 24 labels, so this assumes at most 24 linear items.
                    for (int i = 0; i < value.linearMenuItems.Count; i++)
                    {
                        RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)value.linearMenuItems[i];
                        Label l = (Label)lblsLinear[i];
                        lbl_rmuItem_table[l] = menuItem;
                        lastItem = (ListViewItem)rmuItem_listItem_table[menuItem];
                    }

                    // lastItem is the list row of the last bound item, and the loop scrolls that
                    // row into view. It stays null when the tool has no items, and then nothing
                    // scrolls.
                    if (lastItem != null)
                    {
                        for (int i = 0; i < listViewMenuItems.Items.Count; i++)
                        {
                            if (listViewMenuItems.Items[i] == lastItem)
                            {
                                listViewMenuItems.EnsureVisible(i);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    txtToolName.Text = string.Empty;
                }

                // Both refreshes read lbl_rmuItem_table, so they must run after the rebind above.
                UpdateLabelTextBaseOnBinding();
                UpdateRadialListItemFontBaseOnBinding();
            }
        }
        /// <summary>
        /// Slot labels in fixed order. An index into this list is the layout number stored in
        /// radialMenuItemLayouts.
        /// </summary>
        private ArrayList lblsRadial = new ArrayList();
        private ArrayList lblsLinear = new ArrayList();
        /// <summary>
        /// Holds every slot label as a key, each with the value -1. The constructor enumerates its
        /// keys to give all 32 labels their starting color.
        /// </summary>
        private Hashtable lbl_itemIndex_table = new Hashtable();
        /// <summary>
        /// Maps each slot label to its bound item, or null when empty. It is the working copy that
        /// SetMenuSettingBaseOnBinding writes back into the selected tool.
        /// </summary>
        private Hashtable lbl_rmuItem_table = new Hashtable();
        /// <summary>
        /// This and listItem_rmuItem_table are the two directions of the item-to-list-row map.
        /// PopolateItemListContents rebuilds both together.
        /// </summary>
        private Hashtable rmuItem_listItem_table = new Hashtable();
        private Hashtable listItem_rmuItem_table = new Hashtable();
        /// <summary>
        /// Value of toolNameInternalSet recorded at construction for every item that has a
        /// shortcutTool. CancelChanges restores those names.
        /// </summary>
        private Hashtable rmuItem_originalName = new Hashtable();
        /// <summary>
        /// This and node_rmuItem_table are the two directions of the item-to-tree-node map for
        /// treeViewItem. Group header nodes are not keys, so a lookup on one yields null.
        /// </summary>
        private Hashtable rmuItem_node_table = new Hashtable();
        private Hashtable node_rmuItem_table = new Hashtable();
        /// <summary>
        /// This and node_tool_table map tools to ToolTreeNodes in treeView1, including parent
        /// operations that only appear as child-group nodes.
        /// </summary>
        private Hashtable tool_node_table = new Hashtable();
        private Hashtable node_tool_table = new Hashtable();
        /// <summary>
        /// Maps each tool in this.tools to its listViewMenus row, which OnHotKeyChanged and renames
        /// update in place.
        /// </summary>
        private Hashtable tool_listViewItem_table = new Hashtable();
        /// <summary>
        /// Set by every edit and cleared by SaveSettings, CancelChanges and import. When true,
        /// closing asks whether to keep the changes.
        /// </summary>
        private bool modified = false;
        /// <summary>
        /// Set just before an import closes the form, so ToolCustomizeForm_Closing skips its
        /// prompt, its callbacks and the base handler.
        /// </summary>
        private bool closingOnImporting = false;
        /// <summary>
        /// Node pressed in treeViewItem and the point of the press. MouseMove starts a drag once
        /// the cursor has moved more than 6 pixels from that point.
        /// </summary>
        private TreeNode dragNode;
        private Point dragNodeCapturedPt;
        private string toolNameSave;
        /// <summary>
        /// True while txtToolName has focus. OK, Cancel and closing check it so a pending rename is
        /// committed by LostFocus first.
        /// </summary>
        private bool txtToolNameFocused = false;
        /// <summary>
        /// Item name when txtItemName gained focus. LostFocus compares against it to decide whether
        /// a rename happened.
        /// </summary>
        private string itmeNameSave;
        /// <summary>
        /// Shown in the description box and tooltip when no item with its own description is
        /// selected.
        /// </summary>
        private string defaultHelpString = "To Remove: Drag it into Menu Items tree view.  To Add: Drag it from Menu Items tree view.  To Move: Drag it to new position.";
        /// <summary>
        /// Node pressed in treeView1 for a tool-tree drag. It is cleared on left mouse-up, when the
        /// mouse moves without the left button, and after a drop is handled.
        /// </summary>
        private ToolTreeNode dragNodeUnit;
        private Point dragNodeCapturedPtUnit;
        /// <summary>
        /// Timer reading at the last auto-scroll during a drag over treeView1, used to space scroll
        /// steps at least 0.3 timer units apart.
        /// </summary>
        private float dragOverTimeSave;
        /// <summary>
        /// Cap on RecentToolSearchStrings. AddToRecentRecords keeps up to 19 older entries plus the
        /// new one.
        /// </summary>
        private int maxSearchHistory = 20;
        /// <summary>
        /// The order of steps matters. The snapshots of tools and group items come first, then
        /// PopulateMenuListContents sets this.tools so each tool can save its state, then the item
        /// tables are built and the original item names recorded. Only after that are the labels
        /// registered and events hooked, and the selection from a previous session restored.
        /// </summary>
        public RadialMenuCustomizeFormDerived(IRadialMenuProvider radialMenuProvider,
            BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.radialMenuProvider = radialMenuProvider;

            richTxtToolDescription.Text = defaultHelpString;
            toolTip1.SetToolTip(label2, defaultHelpString);

            viewportRadialMenuOriginal = RadialMenuUnit.ViewportRadialMenuUnit;
            ArrayList tools = radialMenuProvider.GetMenuUnits();
            ArrayList menuUnitGroups = radialMenuProvider.GetRadialMenuUnitGroups();

            // The snapshot must be a separate list because the provider's own list changes when
            // tools are created or removed later.
            toolsOriginal = new ArrayList();
            foreach (RadialMenuUnit rmu in tools)
            {
                toolsOriginal.Add(rmu);
            }
            ArrayList itemList = radialMenuProvider.GetMenuUnitGroupItems();
            menuUnitGroupItemsOriginal = new ArrayList();
            foreach (RadialMenuUnit.RadialMenuItem menuItem in itemList)
            {
                menuUnitGroupItemsOriginal.Add(menuItem);
            }

            // PopulateMenuListContents fetches the tools from the provider again and assigns
            // this.tools, so the loop below works on the sorted, child-expanded list rather than
            // the local one.
            PopulateMenuListContents(menuUnitGroups);
            foreach (RadialMenuUnit rm in this.tools)
            {
                // Each displayed tool saves its state here. CancelChanges relies on this when it
                // calls RestoreRadialMenuStates.
                rm.SaveRadialMenuStates();
            }

            PopolateItemListContents();
            // Every item that has a row in the list gets its current name recorded, so Cancel can
            // undo renames done with txtItemName or the reset buttons.
            foreach (Object o in rmuItem_listItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)o;
                if (menuItem.shortcutTool != null)
                {
                    rmuItem_originalName[menuItem] = menuItem.shortcutTool.toolNameInternalSet;
                }
            }
            
            // Order matters: lblc0 to lblc7 become layout positions 0 to 7.
            lblsRadial.Add(lblc0);
            lblsRadial.Add(lblc1);
            lblsRadial.Add(lblc2);
            lblsRadial.Add(lblc3);
            lblsRadial.Add(lblc4);
            lblsRadial.Add(lblc5);
            lblsRadial.Add(lblc6);
            lblsRadial.Add(lblc7);

            // lblh0 to lblh23 give 24 linear positions, filled in order by the selectedTool
            // setter.
            lblsLinear.Add(lblh0);
            lblsLinear.Add(lblh1);
            lblsLinear.Add(lblh2);
            lblsLinear.Add(lblh3);
            lblsLinear.Add(lblh4);
            lblsLinear.Add(lblh5);
            lblsLinear.Add(lblh6);
            lblsLinear.Add(lblh7);
            lblsLinear.Add(lblh8);
            lblsLinear.Add(lblh9);
            lblsLinear.Add(lblh10);
            lblsLinear.Add(lblh11);
            lblsLinear.Add(lblh12);
            lblsLinear.Add(lblh13);
            lblsLinear.Add(lblh14);
            lblsLinear.Add(lblh15);
            lblsLinear.Add(lblh16);
            lblsLinear.Add(lblh17);
            lblsLinear.Add(lblh18);
            lblsLinear.Add(lblh19);
            lblsLinear.Add(lblh20);
            lblsLinear.Add(lblh21);
            lblsLinear.Add(lblh22);
            lblsLinear.Add(lblh23);

            // Every slot label starts empty and unbound and shares the same four mouse and drag
            // handlers as the others.
            foreach (Label l in lblsRadial)
            {
                l.Text = string.Empty;
                lbl_itemIndex_table[l] = -1;
                lbl_rmuItem_table[l] = null;
                l.MouseMove += new MouseEventHandler(lbl_MouseMove);
                l.DragDrop += new DragEventHandler(lbl_DragDrop);
                l.DragEnter += new DragEventHandler(lbl_DragEnter);
                l.MouseDown += new MouseEventHandler(lbl_MouseDown);
            }
            foreach (Label l in lblsLinear)
            {
                l.Text = string.Empty;
                lbl_itemIndex_table[l] = -1;
                lbl_rmuItem_table[l] = null;
                l.MouseMove += new MouseEventHandler(lbl_MouseMove);
                l.DragDrop += new DragEventHandler(lbl_DragDrop);
                l.DragEnter += new DragEventHandler(lbl_DragEnter);
                l.MouseDown += new MouseEventHandler(lbl_MouseDown);
            }

            // Enumerating lbl_itemIndex_table reaches all 32 labels at once.
            foreach (object o in lbl_itemIndex_table.Keys)
            {
                Label l = (Label)o;
                l.BackColor = this.lblBackColorInactive;
            }

            listViewMenus.SelectedIndexChanged += new System.EventHandler(this.listViewMenus_SelectedIndexChanged);
            listViewMenuItems.SelectedIndexChanged += new System.EventHandler(this.listViewMenuItems_SelectedIndexChanged);
            cmbxToolGroup.SelectedIndexChanged += new System.EventHandler(this.cmbxToolGroup_SelectedIndexChanged);
            treeViewItem.AfterSelect += new TreeViewEventHandler(this.treeViewItem_AfterSelect);
            btnSetHotkey.Click += new System.EventHandler(this.btnSetHotkey_Click);
            cmbxMouseBtn.SelectedIndexChanged += new System.EventHandler(this.cmbxMouseBtn_SelectedIndexChanged);
            txtToolName.GotFocus += new System.EventHandler(txtToolName_GotFocus);
            txtToolName.LostFocus += new EventHandler(txtToolName_LostFocus);
            txtToolName.KeyDown += new KeyEventHandler(txtToolName_KeyDown);
            txtItemName.GotFocus += new System.EventHandler(txtItemName_GotFocus);
            txtItemName.LostFocus += new EventHandler(txtItemName_LostFocus);
            btnResetItemName.Click += new System.EventHandler(btnResetItemName_Click);
            btnResetAllItemNames.Click += new System.EventHandler(btnResetAllItemNames_Click);
            btnNew.Click += new System.EventHandler(btnNew_Click);
            btnDelete.Click += new System.EventHandler(btnDelete_Click);
            //Drag/drop for tree view

            treeViewItem.MouseDown += new MouseEventHandler(this.treeViewItem_MouseDown);
            treeViewItem.MouseMove += new MouseEventHandler(this.treeViewItem_MouseMove);
            treeViewItem.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewItem_DragDrop);
            treeViewItem.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewItem_DragEnter);
            treeViewItem.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewItem_DragOver);

            this.FormClosed += new FormClosedEventHandler(RadialMenuCustomizeFormDerived_FormClosed);

            treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
            treeView1.AfterLabelEdit += new NodeLabelEditEventHandler(treeView1_AfterLabelEdit);
            treeView1.MouseDown += new MouseEventHandler(treeView1_MouseDown);
            treeView1.MouseMove += new MouseEventHandler(treeView1_MouseMove);
            treeView1.MouseUp += new MouseEventHandler(treeView1_MouseUp);
            treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(treeView1_DragEnter);
            treeView1.DragOver += new System.Windows.Forms.DragEventHandler(treeView1_DragOver);
            treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(treeView1_DragDrop);



            // Setting SelectedNode raises treeView1_AfterSelect, which sets selectedTool. The
            // static is cleared afterwards so the selection carries over only once.
            if (toolSavedOnExit != null)
            {
                TreeNode node = (TreeNode)tool_node_table[toolSavedOnExit];
                if (node != null)
                {
                    treeView1.SelectedNode = node;
                    node.EnsureVisible();
                }
                toolSavedOnExit = null;
            }

            // KeyUp searches as the user types. Picking a history entry raises
            // SelectedIndexChanged and searches without rebuilding the dropdown.
            cmbxSearchInput.KeyUp += new KeyEventHandler(cmbxSearchInput_KeyUp);
            cmbxSearchInput.SelectedIndexChanged += new EventHandler(cmbxSearchInput_SelectedIndexChanged);
            listBxNames.MouseDown += new MouseEventHandler(listBxNames_MouseDown);
            listBxNames.MouseMove += new MouseEventHandler(listBxNames_MouseMove);
            listBxNames.DoubleClick += new EventHandler(listBxNames_DoubleClick);

            // Fills the dropdown from the shared history, so a second instance sees searches
            // recorded by the first.
            UpdateRecentRecordsComboBoxContents();

            this.Load += RadialMenuCustomizeFormDerived_Load;
        }

        /// <summary>
        /// Once the form loads, assigns each tree's first root node its own text again.
        /// </summary>
        void RadialMenuCustomizeFormDerived_Load(object sender, EventArgs e)
        {
            if (treeView1.Nodes.Count > 0)
            {
                treeView1.Nodes[0].Text = treeView1.Nodes[0].Text;
            }
            if (treeViewItem.Nodes.Count > 0)
            {
                treeViewItem.Nodes[0].Text = treeViewItem.Nodes[0].Text;
            }
        }

        /// <summary>
        /// Selects and reveals a tool's node for callers outside the form. It does nothing for null
        /// or for a tool without a node.
        /// </summary>
        public void SelectTool(RadialMenuUnit rm)
        {
            if (rm != null)
            {
                TreeNode node = (TreeNode)tool_node_table[rm];
                if (node != null)
                {
                    treeView1.SelectedNode = node;
                    node.EnsureVisible();
                }
            }
        }

        void cmbxSearchInput_KeyUp(object sender, KeyEventArgs e)
        {
            Search(true);
        }
        void cmbxSearchInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            Search(false);
        }
        /// <summary>
        /// Splits the query into upper-cased words and scores each item by how many words occur in
        /// its item-tree node text. Results go into matchedTools and listBxNames in the same order.
        /// When the search comes from typing, the history dropdown is rebuilt afterwards.
        /// </summary>
        void Search(bool isFromKeyUp)
        {
            if (isFromKeyUp)
            {
                // Clearing the items while typing, then refilling them at the end, keeps the
                // history list in the dropdown.
                cmbxSearchInput.Items.Clear();
            }
            listBxNames.Items.Clear();
            matchedTools.Clear();

            string text = cmbxSearchInput.Text.Trim();

            ArrayList inputs = new ArrayList();
            string strInput = string.Empty;
            // Splits on single spaces and adds the last character before flushing, so repeated
            // spaces yield no empty words. For "ab  cd": "a" and "b" build "AB", which is flushed
            // at the first space, the second space flushes nothing, and "cd" becomes "CD" at the
            // last index. Trim ensures the last character is not a space.
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ' || i == text.Length - 1)
                {
                    if (i == text.Length - 1)
                    {
                        strInput += text[i];
                    }
                    if (strInput != string.Empty)
                    {
                        inputs.Add(strInput.ToUpper());
                        strInput = string.Empty;
                    }
                }
                else
                {
                    strInput += text[i];
                }
            }

            // groupName stays null here, so every item passes the group test. An empty query adds
            // nothing, and listBxNames ends up empty.
            string groupName = null;
            foreach (RadialMenuUnit.RadialMenuItem menuItem in rmuItem_node_table.Keys)
            {
                if (groupName == null || groupName == menuItem.groupName)
                {
                    if (inputs.Count == 0)
                    {
                        if (groupName != null)
                        {
                            matchedTools.Add(new MatchedTool(menuItem, 0));
                        }
                    }
                    else
                    {
                        // Scoring uses the displayed node text, including any "#" or suffix. For
                        // example, "MOVE VERT" against "Move Vertex" scores 2, and "MOVE EDGE"
                        // scores 1.
                        string toolName = ((TreeNode)rmuItem_node_table[menuItem]).Text.ToUpper();
                        int count = 0;
                        foreach (string input in inputs)
                        {
                            if (toolName.Contains(input))
                            {
                                count++;
                            }
                        }
                        if (count > 0)
                        {
                            matchedTools.Add(new MatchedTool(menuItem, count));
                        }
                    }
                }
            }

            // Higher scores go first. ArrayList.Sort is not stable, so items with equal scores
            // have no fixed order.
            if (inputs.Count > 0 && matchedTools.Count > 1)
            {
                matchedTools.Sort(new MatchedToolsSortClass());
            }

            ArrayList strs = new ArrayList();
            foreach (MatchedTool matchedTool in matchedTools)
            {
                TreeNode tnode = (TreeNode)rmuItem_node_table[matchedTool.tool];
                // Rows read "Group -> Item" for nodes under a group header, or just the item text
                // for root nodes.
                strs.Add((tnode.Parent != null ? tnode.Parent.Text + " -> " : string.Empty) + tnode.Text);
            }
            if (strs.Count > 0)
            {
                string[] items = new string[strs.Count];
                for (int i = 0; i < strs.Count; i++)
                {
                    items[i] = (string)strs[i];
                }
                listBxNames.Items.AddRange(items);
            }

            if (isFromKeyUp)
            {
                UpdateRecentRecordsComboBoxContents();
                // Puts the caret back at the end of the text so typing continues where it left
                // off.
                cmbxSearchInput.SelectionStart = cmbxSearchInput.Text.Length;
            }
        }
        void listBxNames_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                // The row is worked out from the cursor height. For example, with ItemHeight 16,
                // TopIndex 3 and e.Y 20, this gives 3 + floor(1.25) = 4. Y = 0 gives TopIndex, the
                // first visible row.
                int index =  listBxNames.TopIndex + (int)Math.Floor((float)e.Y / (float)listBxNames.ItemHeight);
                // When the pointer is below the last row, any selection is dropped, so hovering
                // only ever highlights a real row.
                if (index > -1 && index < listBxNames.Items.Count)
                {
                    if (index != listBxNames.SelectedIndex)
                    {
                        listBxNames.ClearSelected();
                        listBxNames.SelectedIndex = index;
                    }
                }
                else
                {
                    if (listBxNames.SelectedIndex != -1)
                    {
                        listBxNames.ClearSelected();
                        listBxNames.SelectedIndex = -1;
                    }
                }
            }
        }
        /// <summary>
        /// A left click selects the row under the pointer, then selects and reveals the matching
        /// node in treeViewItem. All other group headers collapse, and the query is recorded in the
        /// history.
        /// </summary>
        void listBxNames_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int index = listBxNames.TopIndex + (int)Math.Floor((float)e.Y / (float)listBxNames.ItemHeight);
                if (index > -1 && index < listBxNames.Items.Count)
                {
                    listBxNames.ClearSelected();
                    listBxNames.SelectedIndex = index;
                }
            }

            // Search fills matchedTools and listBxNames in the same order, so the selected row
            // index is valid in matchedTools too.
            if (e.Button == MouseButtons.Left && listBxNames.SelectedIndex > -1)
            {
                RadialMenuUnit.RadialMenuItem menuItem = ((MatchedTool)matchedTools[listBxNames.SelectedIndex]).tool;
                TreeNode node = (TreeNode)rmuItem_node_table[menuItem];
                treeViewItem.SelectedNode = node;

                //close all other nodes
                foreach (TreeNode n in this.treeViewItem.Nodes)
                {
                    // treeViewItem is two levels deep (group header, then items), so comparing
                    // root nodes with node.Parent leaves open only the group that holds the found
                    // item.
                    if (n != node.Parent)
                    {
                        n.Collapse();
                    }
                }
                node.EnsureVisible();
                AddToRecentRecords();
            }
        }
        void listBxNames_DoubleClick(object sender, EventArgs e)
        { }

        /// <summary>
        /// Replaces the shared list itself, so whatever list the caller passes becomes the history
        /// used by every instance.
        /// </summary>
        public static void SetRecentToolSearchStrings(ArrayList strSearchs)
        {
            RecentToolSearchStrings = strSearchs;
        }

        /// <summary>
        /// Moves the trimmed query to the front and drops its older copy. The total stays within
        /// maxSearchHistory. With history [a, b, c] and query "b", the result is [b, a, c]. With 20
        /// entries and a new query, the oldest entry is dropped.
        /// </summary>
        void AddToRecentRecords()
        {
            if (cmbxSearchInput.Text != null)
            {
                string strInput = cmbxSearchInput.Text.Trim();
                if (strInput != null && strInput != string.Empty)
                {
                    // A query that is already first returns early without rebuilding the dropdown.
                    if (RecentToolSearchStrings.Count > 0)
                    {
                        string firstStr = (string)RecentToolSearchStrings[0];
                        if (strInput == firstStr)
                        {
                            return;
                        }
                    }
                    ArrayList newStrList = new ArrayList();
                    for (int i = 0; i < RecentToolSearchStrings.Count; i++)
                    {
                        string str = (string)RecentToolSearchStrings[i];
                        if (str != strInput)
                        {
                            if (newStrList.Count < maxSearchHistory - 1)
                            {
                                newStrList.Add(str);
                            }
                        }
                    }
                    newStrList.Insert(0, strInput);
                    SetRecentToolSearchStrings(newStrList);

                    UpdateRecentRecordsComboBoxContents();
                }

            }

        }
        /// <summary>
        /// Rebuilds the dropdown from the shared history and leaves no entry selected.
        /// </summary>
        void UpdateRecentRecordsComboBoxContents()
        {
            cmbxSearchInput.Items.Clear();
            foreach (string str in RecentToolSearchStrings)
            {
                cmbxSearchInput.Items.Add(str);
            }
            cmbxSearchInput.SelectedIndex = -1;
        }



        /// <summary>
        /// Selects whatever node is under the pointer, null included, and remembers the point as
        /// the start of a possible drag.
        /// </summary>
        void treeViewItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TreeNode node = this.treeViewItem.GetNodeAt(e.X, e.Y);
                this.treeViewItem.SelectedNode = node;
                dragNode = treeViewItem.SelectedNode;
                dragNodeCapturedPt = new Point(e.X, e.Y);
            }
        }
        /// <summary>
        /// A drag starts only for item nodes (group headers are not in node_rmuItem_table) and only
        /// after more than 6 pixels of travel. The TreeNode is the drag data that lbl_DragDrop
        /// accepts.
        /// </summary>
        void treeViewItem_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                dragNode = null;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (dragNode != null && node_rmuItem_table[dragNode] != null)
                {
                    if (Math.Abs(dragNodeCapturedPt.X - e.X) > 6 || Math.Abs(dragNodeCapturedPt.Y - e.Y) > 6)
                    {
                        this.treeViewItem.DoDragDrop(dragNode, DragDropEffects.Move);
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds treeView1 and listViewMenus from the provider's tools and the given groups.
        /// Groups become nodes nested by their parent links. Tools go into the group whose name
        /// matches secondGroupName, and children of a shared parent operation are gathered under
        /// one child-group node. Groups that are named but not found are created at the root. All
        /// nodes are then sorted.
        /// </summary>
        private void PopulateMenuListContents(ArrayList toolGroups)
        {
            ArrayList tools = radialMenuProvider.GetMenuUnits();
            this.tools = SortRadialMenus(tools);

            this.treeView1.Nodes.Clear();
            this.tool_node_table.Clear();
            this.node_tool_table.Clear();

            ArrayList nodeList = new ArrayList();
            Hashtable node_grp_table = new Hashtable();
            Hashtable grp_node_table = new Hashtable();

            // Group nodes are built in one pass and linked in a second, so a child group listed
            // before its parent still finds it. A group whose parent is not in the list becomes a
            // root.
            foreach (RadialMenuUnitGroup rmg in toolGroups)
            {
                ToolTreeNode node = new ToolTreeNode(rmg.name, null);
                nodeList.Add(node);
                node_grp_table[rmg] = node;
                grp_node_table[node] = rmg;
            }

            foreach (RadialMenuUnitGroup rmg in toolGroups)
            {
                ToolTreeNode node = (ToolTreeNode)node_grp_table[rmg];
                if (rmg.parent != null)
                {
                    ToolTreeNode parent = (ToolTreeNode)node_grp_table[rmg.parent];
                    if (parent != null)
                    {
                        parent.Nodes.Add(node);
                    }
                    else
                    {
                        this.treeView1.Nodes.Add(node);
                    }
                }
                else
                {
                    this.treeView1.Nodes.Add(node);
                }
            }

            // currNode caches the last group found and is looked up again only when
            // secondGroupName changes. parentChildNode gathers consecutive children of the same
            // parent operation. This works because SortRadialMenus emits the children of a parent
            // next to each other.
            ToolTreeNode currNode = null;
            ToolTreeNode parentChildNode = null;
            foreach (RadialMenuUnit rm in this.tools)
            {
                ToolTreeNode node = new ToolTreeNode(null, rm);
                tool_node_table[rm] = node;
                this.node_tool_table[node] = rm;
                // If no group has a matching name, currNode keeps its old value. The Text checks
                // below then route the tool to a new group or to the root instead.
                if (currNode == null || currNode.Text != rm.secondGroupName)
                {
                    foreach (ToolTreeNode tnode in nodeList)
                    {
                        if (tnode.Text == rm.secondGroupName)
                        {
                            currNode = tnode;
                            break;
                        }
                    }
                }
                if (rm.representingOperation != null)
                {
                    if (parentChildNode != null && parentChildNode.tool == (RadialMenuUnit)rm.representingOperation)
                    {
                        parentChildNode.Nodes.Add(node);
                    }
                    else
                    {
                        parentChildNode = new ToolTreeNode(null, (RadialMenuUnit)rm.representingOperation);
                        parentChildNode.Nodes.Add(node);
                        // The parent operation is also mapped in tool_node_table, which lets
                        // SelectTool and toolSavedOnExit find child-group nodes.
                        this.tool_node_table[(RadialMenuUnit)rm.representingOperation] = parentChildNode;
                        this.node_tool_table[parentChildNode] = (RadialMenuUnit)rm.representingOperation;
                        if (currNode != null && currNode.Text == rm.secondGroupName)
                        {
                            currNode.Nodes.Add(parentChildNode);
                        }
                        else if (rm.secondGroupName != null && rm.secondGroupName.Trim() != string.Empty)
                        {
                            //create extra group
                            currNode = new ToolTreeNode(rm.secondGroupName, null);
                            this.treeView1.Nodes.Add(currNode);
                            nodeList.Add(currNode);
                            currNode.Nodes.Add(parentChildNode);
                        }
                        else
                        {
                            this.treeView1.Nodes.Add(parentChildNode);
                        }
                    }
                }
                else
                {
                    if (currNode != null && currNode.Text == rm.secondGroupName)
                    {
                        currNode.Nodes.Add(node);
                    }
                    else if (rm.secondGroupName != null && rm.secondGroupName.Trim() != string.Empty)
                    {
                        //create extra group
                        currNode = new ToolTreeNode(rm.secondGroupName, null);
                        this.treeView1.Nodes.Add(currNode);
                        nodeList.Add(currNode);
                        currNode.Nodes.Add(node);
                    }
                    else
                    {
                        this.treeView1.Nodes.Add(node);
                    }
                }
            }

            // Sorting puts groups before tools at every level. Child-group contents keep their
            // order from SortRadialMenus.
            SortNodes();

            // Row columns are name, element type, mouse-button tag and hotkey string.
            // OnHotKeyChanged later rewrites SubItems[2] and SubItems[3] in place.
            this.listViewMenus.Items.Clear();
            foreach (RadialMenuUnit rm in this.tools)
            {
                ListViewItem item = new ListViewItem(rm.toolName);
                item.SubItems.Add(rm.elementType.ToString());
                if (rm.mouseButton == MouseButtons.Left)
                {
                    item.SubItems.Add("LMB");
                }
                else if (rm.mouseButton == MouseButtons.Middle)
                {
                    item.SubItems.Add("MMB");
                }
                else if (rm.mouseButton == MouseButtons.Right)
                {
                    item.SubItems.Add("RMB");
                }
                else if (rm.mouseButton == MouseButtons.XButton1)
                {
                    item.SubItems.Add("X1");
                }
                else if (rm.mouseButton == MouseButtons.XButton2)
                {
                    item.SubItems.Add("X2");
                }
                else
                {
                    item.SubItems.Add("");
                }
                item.SubItems.Add(rm.GetHotKeyString(false));
                this.listViewMenus.Items.Add(item);
                if (rm.isUserAdded)
                {
                    item.ForeColor = userToolColor;
                }
                this.tool_listViewItem_table[rm] = item;
            }
        }
        /// <summary>
        /// Rebuilds treeViewItem, listViewMenuItems and cmbxToolGroup from the provider's items.
        /// The items are expected in runs by groupName. Each time the group changes, the buffered
        /// items of the previous group are sorted by tool name and emitted under that group's
        /// header, and the last group is flushed after the loop. A group that appears in two
        /// separate runs gets two headers and two combo entries.
        /// </summary>
        private void PopolateItemListContents()
        {
            ArrayList menuItems = radialMenuProvider.GetMenuItems();
            listViewMenuItems.Items.Clear();
            rmuItem_listItem_table.Clear();
            listItem_rmuItem_table.Clear();

            cmbxToolGroup.Items.Clear();

            treeViewItem.Nodes.Clear();
            rmuItem_node_table.Clear();
            node_rmuItem_table.Clear();
            int layer = 0;
            string group = null;
            TreeNode lastChildNode = null;
            ArrayList strList = new ArrayList();
            ArrayList arTreeNodes = new ArrayList();
            foreach (RadialMenuUnit.RadialMenuItem item in menuItems)
            {
                if (group != item.groupName)
                {
                    group = item.groupName;

                    // The combo index matches the order of the runs.
                    // cmbxToolGroup_SelectedIndexChanged looks rows up by this name.
                    cmbxToolGroup.Items.Add(group);

                    if (strList.Count > 0)
                    {
                        strList.Sort(new RadialMenuUnit.RadialMenuItemSortByToolNameClass());

                        foreach (RadialMenuUnit.RadialMenuItem it in strList)
                        {
                            TreeNode nd = new TreeNode(string.Empty, 1, 2);
                            My3DUtil.CreateTreeViewNodeFont(nd);

                            lastChildNode.Nodes.Add(nd);
                            rmuItem_node_table[it] = nd;
                            node_rmuItem_table[nd] = it;

                            //update text in node
                            SetMenuItemTreeNodeText(nd, it);

                            // Four empty sub-items are added so SubItems[1] to SubItems[3] exist
                            // when UpdateMenuItemListItemText fills them in.
                            ListViewItem lvi = new ListViewItem();
                            lvi.SubItems.Add(string.Empty);
                            lvi.SubItems.Add(string.Empty);
                            lvi.SubItems.Add(string.Empty);
                            lvi.SubItems.Add(string.Empty);
                            listViewMenuItems.Items.Add(lvi);
                            rmuItem_listItem_table[it] = lvi;
                            listItem_rmuItem_table[lvi] = it;
                            // layer counts the headers created so far. A flush happens before the
                            // counter moves on, so with groups A and B, A's rows get layer 1
                            // (menuItemColor1) and B's rows get layer 2 (menuItemColor2).
                            if (layer % 2 == 1)
                            {
                                lvi.ForeColor = menuItemColor1;
                            }
                            else
                            {
                                lvi.ForeColor = menuItemColor2;
                            }
                        }

                    }
                    TreeNode parentNode = new TreeNode(group, 0, 0);
                    My3DUtil.CreateTreeViewNodeFont(parentNode);
                    arTreeNodes.Add(parentNode);
                    lastChildNode = parentNode;
                    strList = new ArrayList();
                    layer++;
                }
                strList.Add(item);
            }
            // The final group has no following group change to trigger its flush, so it is flushed
            // here.
            if (strList.Count > 0)
            {
                strList.Sort(new RadialMenuUnit.RadialMenuItemSortByToolNameClass());

                foreach (RadialMenuUnit.RadialMenuItem it in strList)
                {
                    TreeNode nd = new TreeNode(string.Empty, 1, 2);
                    My3DUtil.CreateTreeViewNodeFont(nd);

                    lastChildNode.Nodes.Add(nd);
                    rmuItem_node_table[it] = nd;
                    node_rmuItem_table[nd] = it;

                    //update text in node
                    SetMenuItemTreeNodeText(nd, it);

                    ListViewItem lvi = new ListViewItem();
                    lvi.SubItems.Add(string.Empty);
                    lvi.SubItems.Add(string.Empty);
                    lvi.SubItems.Add(string.Empty);
                    lvi.SubItems.Add(string.Empty);
                    listViewMenuItems.Items.Add(lvi);
                    rmuItem_listItem_table[it] = lvi;
                    listItem_rmuItem_table[lvi] = it;
                    if (layer % 2 == 1)
                    {
                        lvi.ForeColor = menuItemColor1;
                    }
                    else
                    {
                        lvi.ForeColor = menuItemColor2;
                    }
                }
            }
            foreach (TreeNode n in arTreeNodes)
            {
                treeViewItem.Nodes.Add(n);
            }

            if (cmbxToolGroup.Items.Count > 0)
            {
                cmbxToolGroup.SelectedIndex = 0;
            }
            // Row and node texts are filled at the end, once all the item tables are complete.
            this.UpdateMenuItemListItemText();
        }

        /// <summary>
        /// Opens the key-layout dialog for the resolved tool. Every tool is collected into arTools
        /// first, because the dialog calls back into SetKeyCombo, which checks for conflicts
        /// against that list. The list is cleared afterwards.
        /// </summary>
        private void btnSetHotkey_Click(object sender, EventArgs e)
        {
            RadialMenuUnit toolUnit = selectedTool;
            // While a child-group node is selected, selectedTool is null (AfterSelect sets it only
            // for plain tool nodes), so the first child stands in. The same rule is used in
            // cmbxMouseBtn, SetKeyCombo and btnSetAsViewportMenu.
            if (toolUnit == null && treeView1.SelectedNode != null && ((ToolTreeNode)this.treeView1.SelectedNode).IsChildGroupNode)
            {
                toolUnit = (RadialMenuUnit)((ToolTreeNode)this.treeView1.SelectedNode).tool.representingOperations[0];
            }
            if (toolUnit != null)
            {
                ArrayList strKeySelected = new ArrayList();
                this.arTools = new ArrayList();
                ((AnimationDesignGraphicWindow)graphicWindow).RetrieveAllTools(arTools);
                KeyLayoutFormDerived keyboard = new KeyLayoutFormDerived(null, strKeySelected, arTools, graphicWindow, null);
                keyboard.setKeyCombo = this.SetKeyCombo;

                FormWindowState fws = this.WindowState;
                // TopMost is switched off so the modal dialog can appear above this form. It is
                // restored afterwards, along with a maximized window state.
                this.TopMost = false;//important
                graphicWindow.ShowDialog(keyboard);
                if (fws == FormWindowState.Maximized)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                AbstractGraphicWindow.SetFormTopMost(this);

                arTools.Clear();

                if (onToolNameChanged != null)
                {
                    onToolNameChanged.Invoke(this);
                }
            }
        }
        /// <summary>
        /// Applies the chosen mouse button to the resolved tool and its parent operation, then
        /// refreshes the list columns and node texts.
        /// </summary>
        private void cmbxMouseBtn_SelectedIndexChanged(object sender, EventArgs e)
        {
            RadialMenuUnit toolUnit = selectedTool;
            if (toolUnit == null && treeView1.SelectedNode != null && ((ToolTreeNode)this.treeView1.SelectedNode).IsChildGroupNode)
            {
                toolUnit = (RadialMenuUnit)((ToolTreeNode)this.treeView1.SelectedNode).tool.representingOperations[0];
            }
            // ContainsFocus filters out index changes made in code by the selectedTool setter and
            // OnHotKeyChanged, so only user picks write back.
            if (toolUnit != null && cmbxMouseBtn.ContainsFocus)
            {
                MouseButtons mouse;
                if (cmbxMouseBtn.SelectedIndex == 0)
                {
                    mouse = MouseButtons.Left;
                }
                else if (cmbxMouseBtn.SelectedIndex == 1)
                {
                    mouse = MouseButtons.Middle;
                }
                else if (cmbxMouseBtn.SelectedIndex == 2)
                {
                    mouse = MouseButtons.Right;
                }
                else if (cmbxMouseBtn.SelectedIndex == 3)
                {
                    mouse = MouseButtons.XButton1;
                }
                else if (cmbxMouseBtn.SelectedIndex == 4)
                {
                    mouse = MouseButtons.XButton2;
                }
                else
                {
                    mouse = MouseButtons.None;
                }

                toolUnit.SetMouseButtons(mouse);

                if (toolUnit.representingOperation != null)
                {
                    // Parent and child carry the same button, which keeps the child-group node
                    // text and the tool list in agreement.
                    toolUnit.representingOperation.SetMouseButtons(mouse);
                }


                modified = true;
                OnHotKeyChanged();

                if (onToolNameChanged != null)
                {
                    onToolNameChanged.Invoke(this);
                }
            }
        }
        /// <summary>
        /// Orders built-in tools before user-added ones, each part sorted by
        /// ShortCutOpSortByNameClass, and replaces any parent operation with its children. If the
        /// comparer puts A before B, built-ins [B (children b1, b2), A] come out as A, b1, b2.
        /// </summary>
        private ArrayList SortRadialMenus(ArrayList menusIn)
        {
            ArrayList sortedMenus = new ArrayList();
            ArrayList builtInList = new ArrayList();
            ArrayList userAddedList = new ArrayList();
            foreach (RadialMenuUnit rm in menusIn)
            {
                if (rm.isUserAdded)
                {
                    userAddedList.Add(rm);
                }
                else
                {
                    builtInList.Add(rm);
                }
            }

            builtInList.Sort(new ShortCutOpSortByNameClass());
            userAddedList.Sort(new ShortCutOpSortByNameClass());

            foreach (RadialMenuUnit rm in builtInList)
            {
                if (rm.representingOperations == null || rm.representingOperations.Count == 0)
                {
                    sortedMenus.Add(rm);
                }
                else
                {
                    foreach (RadialMenuUnit child in rm.representingOperations)
                    {
                        sortedMenus.Add(child);
                    }
                }
            }
            foreach (RadialMenuUnit rm in userAddedList)
            {
                if (rm.representingOperations == null || rm.representingOperations.Count == 0)
                {
                    sortedMenus.Add(rm);
                }
                else
                {
                    foreach (RadialMenuUnit child in rm.representingOperations)
                    {
                        sortedMenus.Add(child);
                    }
                }
            }
            return sortedMenus;
        }


        private void txtToolName_GotFocus(object sender, EventArgs e)
        {
            txtToolNameFocused = true;
            toolNameSave = txtToolName.Text.Trim();
        }
        /// <summary>
        /// Commits a tool rename when the box loses focus. A plain tool is renamed in its list row,
        /// the tree and any item texts. A child-group node is renamed only if no other tool outside
        /// its own children has that name. Empty or rejected input puts the stored name back in the
        /// box.
        /// </summary>
        private void txtToolName_LostFocus(object sender, EventArgs e)
        {
            string strShow = txtToolName.Text.Trim();
            if (selectedTool != null)
            {
                if (toolNameSave != strShow)
                {
                    if (strShow != string.Empty)
                    {
                        bool contradict = false;
                        if (!contradict)
                        {
                            ((ListViewItem)tool_listViewItem_table[selectedTool]).Text = strShow;
                            selectedTool.toolNameInternal = strShow;

                            this.UpdateMenuItemListItemText();
                            ArrayList nds = this.GetAllToolNodes();
                            foreach (ToolTreeNode nd in nds)
                            {
                                nd.UpdateText();
                            }

                            if (onToolNameChanged != null)
                            {
                                onToolNameChanged.Invoke(this);
                            }

                            modified = true;
                        }
                    }
                    // Runs whether or not the rename was applied, so an empty entry shows the
                    // stored name again.
                    txtToolName.Text = selectedTool.toolNameInternal;
                }
            }
            else
            {
                ToolTreeNode treeNode = (ToolTreeNode)this.treeView1.SelectedNode;
                if (treeNode != null && treeNode.IsChildGroupNode)
                {

                    if (toolNameSave != strShow)
                    {
                        bool contradict = false;
                        if (strShow != string.Empty)
                        {
                            //confirm if there's item name conflict in whole group
                            bool isContradict = false;
                            // Conflicts are checked against every displayed tool except the
                            // child-group's own tool and its children, which share the parent's
                            // name.
                            foreach (RadialMenuUnit ru in tools)
                            {
                                if (ru != treeNode.tool && strShow == ru.toolNameInternal)
                                {
                                    if (ru.representingOperation == null || ru.representingOperation != treeNode.tool)
                                    {
                                        isContradict = true;
                                        break;
                                    }
                                }
                            }
                            if (!isContradict)
                            {
                                // The flag is set here once the name is applied, and that skips
                                // the revert below.
                                contradict = true;
                                // The trimmed strShow that was checked for conflicts is stored.
                                treeNode.tool.toolNameInternal = strShow;
                                ArrayList nds = this.GetAllToolNodes();
                                foreach (ToolTreeNode nd in nds)
                                {
                                    nd.UpdateText();
                                }
                            }
                        }
                        if (!contradict)
                        {
                            txtToolName.Text = treeNode.tool.toolNameInternal;
                        }
                    }
                }
                else
                {
                    txtToolName.Text = string.Empty;
                }
            }
            txtToolNameFocused = false;
        }

        /// <summary>
        /// Enter and Tab move focus to treeView1. The resulting LostFocus commits the edit.
        /// </summary>
        void txtToolName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                treeView1.Focus();
            }
        }

        private void txtItemName_GotFocus(object sender, EventArgs e)
        {
            itmeNameSave = txtItemName.Text.Trim();
        }
        /// <summary>
        /// Commits an item rename. The new name must differ from the saved one, must not be empty,
        /// and must not equal the name of any shortcut tool in the same shortcut group. The box
        /// then shows toolNameInternal again, whatever the outcome.
        /// </summary>
        private void txtItemName_LostFocus(object sender, EventArgs e)
        {
            TreeNode node = treeViewItem.SelectedNode;
            if (node != null)
            {
                RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)node_rmuItem_table[node];
                if (menuItem.shortcutTool != null)
                {
                    string strShow = txtItemName.Text.Trim();
                    if (itmeNameSave != strShow)
                    {
                        if (strShow != string.Empty)
                        {
                            //confirm if there's item name conflict in whole group
                            bool contradict = false;
                            // The scan covers every item in the tree, the edited one included.
                            foreach (RadialMenuUnit.RadialMenuItem ms in rmuItem_node_table.Keys)
                            {
                                if (ms.shortcutTool != null)
                                {
                                    if (ms.shortcutTool.groupName == menuItem.shortcutTool.groupName && strShow == ms.shortcutTool.toolNameInternal)
                                    {
                                        contradict = true;
                                        break;
                                    }
                                }
                            }
                            if (!contradict)
                            {
                                ((TreeNode)rmuItem_node_table[menuItem]).Text = strShow;
                                menuItem.shortcutTool.toolNameInternalSet = strShow;
                                UpdateLabelTextBaseOnBinding();

                                modified = true;
                                if (onToolNameChanged != null)
                                {
                                    onToolNameChanged.Invoke(this);
                                }
                            }
                        }
                        txtItemName.Text = menuItem.shortcutTool.toolNameInternal;
                    }
                }
                else
                {
                    txtItemName.Text = string.Empty;
                }
            }
            else
            {
                txtItemName.Text = string.Empty;
            }
        }
        /// <summary>
        /// After confirmation, restores the selected item's original name in the tool, its list
        /// row, its tree node and the slot labels. Nothing changes if the name is already the
        /// original.
        /// </summary>
        private void btnResetItemName_Click(object sender, EventArgs e)
        {
            if (treeViewItem.SelectedNode != null)
            {
                RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)node_rmuItem_table[treeViewItem.SelectedNode];
                if (menuItem.shortcutTool != null)
                {
                    DialogResult dr = MessageBox.Show
                    (
                      "Are you sure you want to reset the selected menu item's name"
                   , ""
                   , System.Windows.Forms.MessageBoxButtons.YesNo
                   , System.Windows.Forms.MessageBoxIcon.Question
                    );

                    if (dr == DialogResult.Yes)
                    {
                        if (menuItem.shortcutTool.toolNameInternalSet != menuItem.shortcutTool.toolNameInternalOriginal)
                        {
                            menuItem.shortcutTool.toolNameInternalSet = menuItem.shortcutTool.toolNameInternalOriginal;
                            ((ListViewItem)rmuItem_listItem_table[menuItem]).Text = menuItem.shortcutTool.toolNameInternalOriginal;
                            ((TreeNode)rmuItem_node_table[menuItem]).Text = menuItem.shortcutTool.toolNameInternalOriginal;
                            txtItemName.Text = menuItem.shortcutTool.toolNameInternal;
                            UpdateLabelTextBaseOnBinding();

                            modified = true;
                            if (onToolNameChanged != null)
                            {
                                onToolNameChanged.Invoke(this);
                            }
                        }
                    }

                        
                }
            }
        }
        /// <summary>
        /// Resets every renamed item to its original name. Refreshes run only if at least one name
        /// actually changed.
        /// </summary>
        private void btnResetAllItemNames_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show
            (
              "Are you sure you want to reset the all menu item names"
           , ""
           , System.Windows.Forms.MessageBoxButtons.YesNo
           , System.Windows.Forms.MessageBoxIcon.Question
            );

            if (dr == DialogResult.Yes)
            {
                bool nameChanged = false;
                foreach (RadialMenuUnit.RadialMenuItem menuItem in rmuItem_node_table.Keys)
                {
                    if (menuItem.shortcutTool != null)
                    {
                        if (menuItem.shortcutTool.toolNameInternalSet != menuItem.shortcutTool.toolNameInternalOriginal)
                        {
                            menuItem.shortcutTool.toolNameInternalSet = menuItem.shortcutTool.toolNameInternalOriginal;
                            ((ListViewItem)rmuItem_listItem_table[menuItem]).Text = menuItem.shortcutTool.toolNameInternalOriginal;
                            ((TreeNode)rmuItem_node_table[menuItem]).Text = menuItem.shortcutTool.toolNameInternalOriginal;
                            nameChanged = true;
                        }
                    }
                }

                if (nameChanged)
                {
                    // Refreshes the name box from the selected list row when exactly one row is
                    // selected.
                    if (this.listViewMenuItems.SelectedItems != null && this.listViewMenuItems.SelectedItems.Count == 1)
                    {
                        RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)this.listItem_rmuItem_table[this.listViewMenuItems.SelectedItems[0]];
                        if (menuItem.shortcutTool != null)
                        {
                            txtItemName.Text = menuItem.shortcutTool.toolNameInternal;
                        }
                    }

                    UpdateLabelTextBaseOnBinding();
                    // The handler ignores its arguments, so calling it with nulls refreshes the
                    // name box and description from the current item selection.
                    treeViewItem_AfterSelect(null, null);

                    modified = true;
                    if (onToolNameChanged != null)
                    {
                        onToolNameChanged.Invoke(this);
                    }
                }
            }
        }

        /// <summary>
        /// Callback from the key-layout dialog. Short key names are turned into Keys, and names
        /// KeyboardControler does not recognize are skipped. Another tool conflicts only if it has
        /// exactly the same set of keys, in any order: [Ctrl, K] clashes with [K, Ctrl] but not
        /// with [Ctrl, Shift, K]. The user can accept a conflict. Returns false only when the
        /// conflict dialog is declined.
        /// </summary>
        private bool SetKeyCombo(ArrayList strKeys)
        {
            RadialMenuUnit toolUnit = selectedTool;
            if (toolUnit == null && treeView1.SelectedNode != null && ((ToolTreeNode)this.treeView1.SelectedNode).IsChildGroupNode)
            {
                toolUnit = (RadialMenuUnit)((ToolTreeNode)this.treeView1.SelectedNode).tool.representingOperations[0];
            }
            if (toolUnit != null)
            {
                ArrayList keyCode = new ArrayList();
                foreach (string str in strKeys)
                {
                    KeyboardControler.ReferenceKey key = KeyboardControler.GetKeyFromShortName(str);
                    if (key != null)
                    {
                        keyCode.Add(key.key);
                    }
                }

                ArrayList contradictTools = new ArrayList();
                // An empty key list skips the conflict check and clears the tool's hotkeys.
                if (keyCode.Count > 0)
                {
                    foreach (ArrayList armenus in this.arTools)
                    {
                        foreach (ITool rm in armenus)
                        {
                            // The tool and its parent operation share their keys, so neither
                            // counts as a conflict with the other.
                            if (rm != toolUnit && rm != toolUnit.representingOperation)
                            {
                                bool isApply = false;
                                ArrayList armenuKeys = rm.GetHotKeys();
                                if (keyCode.Count == armenuKeys.Count)
                                {
                                    isApply = true;
                                    foreach (Keys key in keyCode)
                                    {
                                        if (!armenuKeys.Contains(key))
                                        {
                                            isApply = false;
                                            break;
                                        }
                                    }
                                }
                                if (isApply)
                                {
                                    contradictTools.Add(rm);
                                }
                            }
                        }
                    }
                }

                if (contradictTools.Count > 0)
                {
                    string strShow = "The key combination has been used by the following tools:\r\n\r\n";
                    foreach (ITool menu in contradictTools)
                    {
                        strShow += menu.GetGroupName() + "  >  " + menu.GetToolName() + "\r\n";
                    }
                    HotKeyContradictInfoDialog infoDialog = new HotKeyContradictInfoDialog(strShow, graphicWindow, null);
                    // Anything other than OK on the conflict dialog returns false before any keys
                    // are written.
                    if (DialogResult.OK != graphicWindow.ShowDialog(infoDialog))
                    {
                        return false;
                    }
                }

                // Keys are written to both the tool and its parent operation, so the child-group
                // node shows the same shortcut.
                toolUnit.SetHotKeys(keyCode);
                if (toolUnit.representingOperation != null)
                {
                    toolUnit.representingOperation.SetHotKeys(keyCode);
                }

                OnHotKeyChanged();

                if (onToolNameChanged != null)
                {
                    onToolNameChanged.Invoke(this);
                }
            }

            modified = true;
            return true;
        }
        /// <summary>
        /// Rewrites the mouse-button and hotkey columns of every tool row from the tools' current
        /// values. It also moves the combo to the selected tool's button and rebuilds all tool node
        /// texts.
        /// </summary>
        public void OnHotKeyChanged()
        {
            foreach (RadialMenuUnit rm in tool_listViewItem_table.Keys)
            {
                ListViewItem item = (ListViewItem)tool_listViewItem_table[rm];
                if (rm.mouseButton == MouseButtons.Left)
                {
                    item.SubItems[2].Text = "LMB";
                }
                else if (rm.mouseButton == MouseButtons.Middle)
                {
                    item.SubItems[2].Text = "MMB";
                }
                else if (rm.mouseButton == MouseButtons.Right)
                {
                    item.SubItems[2].Text = "RMB";
                }
                else if (rm.mouseButton == MouseButtons.XButton1)
                {
                    item.SubItems[2].Text = "X1";
                }
                else if (rm.mouseButton == MouseButtons.XButton2)
                {
                    item.SubItems[2].Text = "X2";
                }
                else
                {
                    item.SubItems[2].Text = "";
                }

                if (rm == selectedTool)
                {
                    if (rm.mouseButton == MouseButtons.Left)
                    {
                        cmbxMouseBtn.SelectedIndex = 0;
                    }
                    else if (rm.mouseButton == MouseButtons.Middle)
                    {
                        cmbxMouseBtn.SelectedIndex = 1;
                    }
                    else if (rm.mouseButton == MouseButtons.Right)
                    {
                        cmbxMouseBtn.SelectedIndex = 2;
                    }
                    else if (rm.mouseButton == MouseButtons.XButton1)
                    {
                        cmbxMouseBtn.SelectedIndex = 3;
                    }
                    else if (rm.mouseButton == MouseButtons.XButton2)
                    {
                        cmbxMouseBtn.SelectedIndex = 4;
                    }
                    else
                    {
                        cmbxMouseBtn.SelectedIndex = 5;
                    }
                }
                item.SubItems[3].Text = rm.GetHotKeyString(false);
            }

            foreach (ToolTreeNode node in this.node_tool_table.Keys)
            {
                node.UpdateText();
            }
        }

        /// <summary>
        /// Rebuilds the item tables after the provider updates its items. The selected tool is then
        /// set to null and back, so the setter binds the labels against the new rows and nodes.
        /// </summary>
        public void OnStreamlineToolContentsChaned()
        {
            radialMenuProvider.UpdateOnStreamLineToolContentsChanged();
            this.PopolateItemListContents();
            if (selectedTool != null)
            {
                RadialMenuUnit toolUnit = selectedTool;
                selectedTool = null;
                selectedTool = toolUnit;
            }
        }
        public void OnCompositeToolContentsChaned()
        {
            radialMenuProvider.UpdateOnCompositeToolContentsChanged();
            this.PopolateItemListContents();
            if (selectedTool != null)
            {
                RadialMenuUnit toolUnit = selectedTool;
                selectedTool = null;
                selectedTool = toolUnit;
            }
        }

        /// <summary>
        /// Returns a tool to its default bindings (unlike CancelChanges, which returns to the state
        /// saved when the form opened).
        /// </summary>
        private void Reset(RadialMenuUnit menu)
        {
            menu.RestoreOriginalRadialMenuStates();
            modified = true;
        }

        /// <summary>
        /// Removes the selected user tool through the provider and rebuilds both trees.
        /// CollectGroupSettings passes in the groups as they are now, so groups created in this
        /// session survive the rebuild.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (selectedTool != null)
            {
                DialogResult dr = MessageBox.Show
                (
                  "Are you sure you want to delete the selected radial menu?"
               , ""
               , System.Windows.Forms.MessageBoxButtons.YesNo
               , System.Windows.Forms.MessageBoxIcon.Question
                );

                if (dr == DialogResult.Yes)
                {
                    radialMenuProvider.Remove(selectedTool);
                    ArrayList list = this.CollectGroupSettings();
                    PopulateMenuListContents(list);
                    PopolateItemListContents();

                    modified = true;
                    if (onToolContentsChanged != null)
                    {
                        onToolContentsChanged.Invoke(this);
                    }
                }
            }
        }
        private void btnNew_Click(object sender, EventArgs e)
        {
            this.treeView1.SelectedNode = null;
            CreateNewTool();
        }
        /// <summary>
        /// If a name box still has focus, focus moves to the list so LostFocus commits the edit,
        /// and the user must press OK again. Otherwise, after confirmation, groups, settings and
        /// hotkeys are saved. SaveSettings clears modified, so the closing handler does not prompt
        /// again.
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            if (txtToolNameFocused || txtToolName.Focused || txtItemName.Focused)//this should never happen now
            {
                this.listViewMenus.Focus();
                return;
            }

            DialogResult dr = MessageBox.Show
            (
              "Are you sure you want to apply the changes made?"
           , ""
           , System.Windows.Forms.MessageBoxButtons.YesNo
           , System.Windows.Forms.MessageBoxIcon.Question
            );

            if (dr == DialogResult.Yes)
            {
                this.radialMenuProvider.SetRadialMenuUnitGroups(CollectGroupSettings());

                SaveSettings();
                ((AnimationDesignGraphicWindow)this.graphicWindow).SaveHotKeySettings();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// CancelChanges clears modified, so the closing handler that follows does not prompt.
        /// </summary>
        protected override void btnCancel_Click(object sender, EventArgs e)
        {
            if (txtToolNameFocused || txtToolName.Focused || txtItemName.Focused)
            {
                this.listViewMenus.Focus();
                return;
            }

            CancelChanges();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        protected override void btnReset_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show
            (
              "Are you sure your want to reset all menus to its default settings?"
           , ""
           , System.Windows.Forms.MessageBoxButtons.YesNo
           , System.Windows.Forms.MessageBoxIcon.Question
            );

            if (dr == DialogResult.Yes)
            {
                foreach (RadialMenuUnit rm in tools)
                {
                    Reset(rm);
                }
                // Assigning the property to itself rebinds the labels from the restored tools.
                selectedTool = selectedTool;
            }
        }
        protected override void btnResetSelected_Click(object sender, EventArgs e)
        {
            if (selectedTool != null)
            {
                DialogResult dr = MessageBox.Show
                (
                  "Are you sure your want to reset the selected menu to its default settings?"
               , ""
               , System.Windows.Forms.MessageBoxButtons.YesNo
               , System.Windows.Forms.MessageBoxIcon.Question
                );

                if (dr == DialogResult.Yes)
                {
                    Reset(selectedTool);
                    selectedTool = selectedTool;
                }
            }
        }
        /// <summary>
        /// Exports through the saveRadialMenuSettings callback and closes with OK. base.FileName
        /// gets the name corrected for the extension, while the callback receives the name as
        /// chosen in the dialog.
        /// </summary>
        protected override void btnExport_Click(object sender, EventArgs e)
        {
            string ext = ".xml";
            bool fleshToFront = true;
            MySaveFileDialog sfd = new MySaveFileDialog(fleshToFront, AbstractGraphicWindow.ProdName + "_RadialMenuSettings", (AbstractGraphicWindow)this.graphicWindow,
                null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), ext + " files (*" + ext + ")|*" + ext,0, false);
            if (sfd.ShowMyDialog() == DialogResult.OK)
            {
                base.FileName = AnimationStorer.CorrectFileName(sfd.FileName, ext);
                base.Exporting = true;
                if (this.saveRadialMenuSettings != null)
                {
                    this.saveRadialMenuSettings.Invoke(sfd.FileName, true, false);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Imports through the callback, then closes with modified and closingOnImporting set so
        /// the closing handler does nothing.
        /// </summary>
        protected override void btnImport_Click(object sender, EventArgs e)
        {
            MyOpenFileDialog ofd = new MyOpenFileDialog(true, graphicWindow, null, true,
               AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml",0, false, false);
            if (DialogResult.OK == ofd.ShowMyDialog())
            {
                base.FileName = ofd.FileName;
                base.Importing = true;
                modified = false;
                if (this.saveRadialMenuSettings != null)
                {
                    this.saveRadialMenuSettings.Invoke(ofd.FileName, false, true);
                }
                this.closingOnImporting = true;
                this.Close();
            }
        }
        protected override void btnSetAsViewportMenu_Click(object sender, EventArgs e)
        {
            RadialMenuUnit toolUnit = selectedTool;
            if (toolUnit == null && treeView1.SelectedNode != null && ((ToolTreeNode)this.treeView1.SelectedNode).IsChildGroupNode)
            {
                toolUnit = (RadialMenuUnit)((ToolTreeNode)this.treeView1.SelectedNode).tool.representingOperations[0];
            }
            if (toolUnit != null && setViewportMenu != null)
            {
                setViewportMenu.Invoke(toolUnit);
            }
        }
        /// <summary>
        /// The cleared viewport menu comes back on cancel through viewportRadialMenuOriginal.
        /// </summary>
        protected override void btnClearViewportMenu_Click(object sender, EventArgs e)
        {
            RadialMenuUnit.ViewportRadialMenuUnit = null;
        }

        /// <summary>
        /// Remembers the selected tool for the next opening (a child-group node stores its parent
        /// operation, which has its own node). It then commits a pending name edit by cancelling
        /// this close, or asks whether to keep changes. Yes saves, No reverts and Cancel keeps the
        /// form open. Imports bypass all of this.
        /// </summary>
        protected override void ToolCustomizeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            toolSavedOnExit = selectedTool;
            ToolTreeNode node = (ToolTreeNode)treeView1.SelectedNode;
            if (node != null && node.IsChildGroupNode)
            {
                toolSavedOnExit = node.tool;
            }

            if (!this.closingOnImporting)
            {
                if (txtToolNameFocused || txtToolName.Focused || txtItemName.Focused)
                {
                    this.listViewMenus.Focus();
                    e.Cancel = true;
                }
                else if (modified)
                {
                    DialogResult dr = MessageBox.Show
                    (
                      "Menu settings has been changed, do you want to keep the changes?"
                   , "Radial Menu Customizing"
                   , System.Windows.Forms.MessageBoxButtons.YesNoCancel
                   , System.Windows.Forms.MessageBoxIcon.Question
                    );
                    if (dr == DialogResult.Yes)
                    {
                        this.radialMenuProvider.SetRadialMenuUnitGroups(CollectGroupSettings());

                        SaveSettings();
                        ((AnimationDesignGraphicWindow)this.graphicWindow).SaveHotKeySettings();
                        this.DialogResult = DialogResult.OK;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        CancelChanges();
                    }
                }
                
                // Hosts are told about tool changes on every close that goes through, even when
                // nothing changed.
                if (!e.Cancel && onToolContentsChanged != null)
                {
                    onToolContentsChanged.Invoke(this);
                }
                base.ToolCustomizeForm_Closing(sender, e);
            }
        }

        private void RadialMenuCustomizeFormDerived_FormClosed(object sender, EventArgs e)
        {
            radialMenuProvider.OnSettingFormClosed();
        }

        /// <summary>
        /// Undoes the session. Each original tool is restored to its saved state. A parent
        /// operation is restored through its children and takes its name, button and hotkeys from
        /// them, so the last child wins. A child copies the same values up to its parent. The
        /// provider then gets the original lists back, and the viewport menu and item names are
        /// restored.
        /// </summary>
        private void CancelChanges()
        {
            foreach (RadialMenuUnit rm in this.toolsOriginal)
            {
                rm.RestoreRadialMenuStates();//bring back to original
                if (rm.representingOperations != null)
                {
                    foreach (RadialMenuUnit crm in rm.representingOperations)
                    {
                        crm.RestoreRadialMenuStates();
                        rm.toolNameInternal = crm.toolNameInternal;
                        rm.mouseButton = crm.mouseButton;
                        rm.hotKeys = new ArrayList();
                        foreach (Keys k in crm.hotKeys)
                        {
                            rm.hotKeys.Add(k);
                        }
                    }
                }
                else if (rm.representingOperation != null)
                {
                    rm.representingOperation.toolNameInternal = rm.toolNameInternal;
                    rm.representingOperation.mouseButton = rm.mouseButton;
                    rm.representingOperation.hotKeys = new ArrayList();
                    foreach (Keys k in rm.hotKeys)
                    {
                        rm.representingOperation.hotKeys.Add(k);
                    }
                }
            }
            this.radialMenuProvider.Restore(this.toolsOriginal, this.menuUnitGroupItemsOriginal);
            RadialMenuUnit.ViewportRadialMenuUnit = viewportRadialMenuOriginal;

            foreach (RadialMenuUnit.RadialMenuItem menuItem in rmuItem_originalName.Keys)
            {
                if (menuItem.shortcutTool != null)
                {
                    menuItem.shortcutTool.toolNameInternalSet = (string)rmuItem_originalName[menuItem];
                }
            }
            modified = false;
        }
        private void SaveSettings()
        {
            // modified is cleared before the callback runs. Unlike export and import, the callback
            // gets a null file name and both flags false.
            modified = false;
            if (saveRadialMenuSettings != null)
            {
                this.saveRadialMenuSettings.Invoke(null, false, false);
            }
        }
        private void listViewMenus_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listViewMenuItems_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scrolls the item list to a row of the chosen group. Hashtable keys have no fixed order,
        /// so the row found first need not be the group's top row.
        /// </summary>
        private void cmbxToolGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxToolGroup.ContainsFocus && cmbxToolGroup.SelectedIndex != -1)
            {
                string group = (string)cmbxToolGroup.Items[cmbxToolGroup.SelectedIndex];
                foreach (ListViewItem item in listItem_rmuItem_table.Keys)
                {
                    RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)listItem_rmuItem_table[item];
                    if (menuItem.groupName == group)
                    {
                        item.EnsureVisible();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the selected item's name and description. Only items with a shortcut tool can be
        /// renamed. Streamline items show their help text, and group headers or null show the
        /// default help.
        /// </summary>
        private void treeViewItem_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeViewItem.SelectedNode != null)
            {
                this.treeViewItem.SelectedNode.Text = this.treeViewItem.SelectedNode.Text;
            }
            TreeNode node = this.treeViewItem.SelectedNode;
            RadialMenuUnit.RadialMenuItem menuItem = null;
            if (node != null)
            {
                menuItem = (RadialMenuUnit.RadialMenuItem)this.node_rmuItem_table[node];
            }
            string desc = defaultHelpString;
            if (menuItem != null)
            {
                if (menuItem.shortcutTool != null)
                {
                    txtItemName.Text = menuItem.shortcutTool.toolNameInternal;
                    txtItemName.Enabled = true;
                }
                else
                {
                    txtItemName.Text = string.Empty;
                    txtItemName.Enabled = false;
                }

                if (menuItem.shortcutTool != null)
                {
                    desc = menuItem.shortcutTool.description;
                }
                else if (menuItem.streamLineTool != null)
                {
                    desc = menuItem.streamLineTool.HelpText;
                }
            }
            else
            {
                txtItemName.Text = string.Empty;
                txtItemName.Enabled = false;
            }
            this.richTxtToolDescription.Text = desc;
            this.btnResetItemName.Enabled = this.txtItemName.Enabled;
        }

        /// <summary>
        /// Builds an item node's text. The shortcut tool's name comes first, then "-" + child menu
        /// name + "-", then lblText. A "#" is added for tools with a redirect function, and any
        /// suffix in parentheses. For a redirecting tool "Bevel" with suffix "E", the text is
        /// "Bevel#    (E)". The node is assigned only when the text differs.
        /// </summary>
        void SetMenuItemTreeNodeText(TreeNode node, RadialMenuUnit.RadialMenuItem item)
        {
            string text = item.childMenu != null ? "-" + item.childMenu.toolNameInternal + "-" : item.lblText;
            if (item.shortcutTool != null)
            {
                text = item.shortcutTool.toolNameInternal;
            }
            string strGenSymbol = item.shortcutTool != null && item.shortcutTool.hasRedirectFunction ? "#" : string.Empty;
            string strShow = text + strGenSymbol;
            if (!string.IsNullOrEmpty(item.strSufix))
            {
                strShow += "    (" + item.strSufix + ")";
            }
            if (node.Text != strShow)
            {
                node.Text = strShow;
            }
        }
        /// <summary>
        /// Refreshes node texts, then list rows. The list columns are name, "#" flag, suffix and
        /// group name, using the same name rules as SetMenuItemTreeNodeText.
        /// </summary>
        private void UpdateMenuItemListItemText()
        {
            foreach (TreeNode node in node_rmuItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)node_rmuItem_table[node];
                SetMenuItemTreeNodeText(node, item);
            }
            foreach (ListViewItem lvi in listItem_rmuItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)listItem_rmuItem_table[lvi];
                string text = item.childMenu != null ? "-" + item.childMenu.toolNameInternal + "-" : item.lblText;
                if (item.shortcutTool != null)
                {
                    text = item.shortcutTool.toolNameInternal;
                }
                string strHotKey = item.shortcutTool != null && item.shortcutTool.hasRedirectFunction ? "#" : string.Empty;
                string strSymbol = item.strSufix;
                string strSufixGroup = item.groupName;
                if (lvi.Text != text)
                {
                    lvi.Text = text;
                }
                if (lvi.SubItems[1].Text != strHotKey)
                {
                    lvi.SubItems[1].Text = strHotKey;
                }
                if (lvi.SubItems[2].Text != strSymbol)
                {
                    lvi.SubItems[2].Text = strSymbol;
                }
                if (lvi.SubItems[3].Text != strSufixGroup)
                {
                    lvi.SubItems[3].Text = strSufixGroup;
                }
            }

        }
        /// <summary>
        /// Selects and reveals an item's node in treeViewItem. It does nothing if the item has no
        /// node.
        /// </summary>
        private void SelectRadialMenuItemInListView(RadialMenuUnit.RadialMenuItem item)
        {
            TreeNode node = (TreeNode)rmuItem_node_table[item];
            if (node != null)
            {
                treeViewItem.SelectedNode = node;
                node.EnsureVisible();
            }
        }
        /// <summary>
        /// Marks items bound to any slot label: strike-out in the item tree and bold italic in the
        /// item list. Each item is checked against all 32 labels, so the cost is items × 32 per
        /// call.
        /// </summary>
        private void UpdateRadialListItemFontBaseOnBinding()
        {
            foreach (TreeNode node in node_rmuItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)node_rmuItem_table[node];
                bool isBinding = false;
                foreach (Label lbl in this.lbl_rmuItem_table.Keys)
                {
                    if (lbl_rmuItem_table[lbl] == item)
                    {
                        isBinding = true;
                        break;
                    }
                }
                if (isBinding)
                {
                    My3DUtil.CreateTreeViewNodeFont(null, node, FontStyle.Strikeout, true);
                }
                else
                {
                    My3DUtil.CreateTreeViewNodeFont(node);
                }
            }

            foreach (ListViewItem lvi in listItem_rmuItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)listItem_rmuItem_table[lvi];
                bool isBinding = false;
                foreach (Label lbl in this.lbl_rmuItem_table.Keys)
                {
                    if (lbl_rmuItem_table[lbl] == item)
                    {
                        isBinding = true;
                        break;
                    }
                }
                if (isBinding)
                {
                    // A new bold-italic Font is made for each bound row on each call. Unbound rows
                    // share the list's own font.
                    lvi.Font = new Font
                    (
                        listViewMenuItems.Font.FontFamily,
                        listViewMenuItems.Font.SizeInPoints,
                        FontStyle.Bold | FontStyle.Italic
                    );
                }
                else
                {
                    lvi.Font = listViewMenuItems.Font;
                }
            }
        }
        /// <summary>
        /// Active color plus text for bound labels, and inactive color with empty text for free
        /// ones. A shortcut tool's display text overrides the child-menu or lblText form.
        /// </summary>
        private void UpdateLabelTextBaseOnBinding()
        {
            foreach (Label lbl in lbl_rmuItem_table.Keys)
            {
                RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lbl];
                if (item != null)
                {
                    lbl.BackColor = this.lblBackColorActive;
                    lbl.Text = item.childMenu == null ? item.lblText : "-" + item.childMenu.toolNameInternal + "-";
                    if (item.shortcutTool != null)
                    {
                        lbl.Text = item.shortcutTool.GetToolDisplayText();
                    }
                }
                else
                {
                    lbl.BackColor = this.lblBackColorInactive;
                    lbl.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes the label bindings back into the selected tool. Radial items keep their label
        /// position as layout, but linear items are compacted: labels lblh0 empty, lblh1 = X, lblh2
        /// = Y give linearMenuItems [X, Y]. The next rebind therefore puts X on lblh0, and gaps
        /// close.
        /// </summary>
        private void SetMenuSettingBaseOnBinding()
        {
            RadialMenuUnit toolUnit = selectedTool;
            if (toolUnit != null)
            {
                toolUnit.radialMenuItems.Clear();
                toolUnit.radialMenuItemLayouts.Clear();
                toolUnit.linearMenuItems.Clear();

                for (int i = 0; i < this.lblsRadial.Count; i++)
                {
                    Label lbl = (Label)this.lblsRadial[i];
                    RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lbl];
                    if (menuItem != null)
                    {
                        toolUnit.radialMenuItems.Add(menuItem);
                        toolUnit.radialMenuItemLayouts.Add(i);
                    }
                }
                foreach (Label lbl in lblsLinear)
                {
                    RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lbl];
                    if (menuItem != null)
                    {
                        toolUnit.linearMenuItems.Add(menuItem);
                    }
                }
            }
        }
        /// <summary>
        /// Position of a label in lblsRadial, or -1 when it is not a radial label.
        /// </summary>
        private int GetLabelRaialIndex(Label lbl)
        {
            for (int i = 0; i < this.lblsRadial.Count; i++)
            {
                if (lbl == this.lblsRadial[i])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Position of a label in lblsLinear, or -1 when it is not a linear label.
        /// </summary>
        private int GetLabelLinearIndex(Label lbl)
        {
            for (int i = 0; i < this.lblsLinear.Count; i++)
            {
                if (lbl == this.lblsLinear[i])
                {
                    return i;
                }
            }
            return -1;
        }
        //drag/drop pic label
        private void lbl_MouseDown(object sender, EventArgs e)
        {
            // Pressing a bound label selects its item in treeViewItem, which shows its name and
            // description.
            if (selectedTool != null)
            {
                Label lbl = (Label)sender;
                RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lbl];
                if (menuItem != null)
                {
                    SelectRadialMenuItemInListView(menuItem);
                }
            }
        }
        /// <summary>
        /// Moving with the left button pressed starts a drag at once, with no distance threshold.
        /// The label itself is the drag data.
        /// </summary>
        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// Labels accept a label other than themselves and any non-tool data (item nodes, list
        /// rows). Tool-tree nodes are refused.
        /// </summary>
        private void lbl_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Label)))
            {
                Label lblSource = (Label)e.Data.GetData(typeof(Label));
                Label lblTarget = (Label)sender;
                if (lblSource != lblTarget)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else if (e.Data.GetDataPresent(typeof(ToolTreeNode)))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }
        /// <summary>
        /// Handles three sources. A label dropped on a label swaps their two bindings, so dragging
        /// onto an empty slot moves the item. An item node or the selected item row binds that item
        /// to the target slot. An item may occupy only one of the 32 slots, so a drop of an item
        /// that is already bound elsewhere does nothing; drag its label instead to move it.
        /// </summary>
        protected void lbl_DragDrop(object sender, DragEventArgs e)
        {
            if (selectedTool != null)
            {
                if (selectedTool != null)
                {
                    Label lblTarget = (Label)sender;
                    RadialMenuUnit.RadialMenuItem targetMenuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lblTarget];

                    if (e.Data.GetDataPresent(typeof(Label)))
                    {
                        Label lblSource = (Label)e.Data.GetData(typeof(Label));
                        RadialMenuUnit.RadialMenuItem sourceMenuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lblSource];
                        // Two empty labels have nothing to swap and leave modified alone.
                        if (sourceMenuItem != null || targetMenuItem != null)
                        {
                            RadialMenuUnit.RadialMenuItem swap = targetMenuItem;
                            lbl_rmuItem_table[lblTarget] = sourceMenuItem;
                            lbl_rmuItem_table[lblSource] = swap;
                            UpdateLabelTextBaseOnBinding();
                            SetMenuSettingBaseOnBinding();
                            modified = true;
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(TreeNode)) &&
                        !e.Data.GetDataPresent(typeof(ToolTreeNode)))//ignore the case when dragging from product tree
                    {
                        TreeNode sourceNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
                        if (sourceNode != null && node_rmuItem_table[sourceNode] != null)
                        {
                            RadialMenuUnit.RadialMenuItem sourceMenuItem = (RadialMenuUnit.RadialMenuItem)node_rmuItem_table[sourceNode];
                            if (sourceMenuItem.childMenu == null || (sourceMenuItem.childMenu != selectedTool && sourceMenuItem.childMenu != selectedTool.representingOperation))//Avoid a chained menu item in its own chained menu
                            {
                                bool contradict = false;
                                foreach (RadialMenuUnit.RadialMenuItem rmi in lbl_rmuItem_table.Values)
                                {
                                    if (rmi == sourceMenuItem)
                                    {
                                        contradict = true;
                                        break;
                                    }
                                }
                                if (!contradict)
                                {
                                    lbl_rmuItem_table[lblTarget] = sourceMenuItem;

                                    UpdateLabelTextBaseOnBinding();
                                    UpdateRadialListItemFontBaseOnBinding();
                                    SetMenuSettingBaseOnBinding();
                                    modified = true;
                                }
                            }
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(System.Windows.Forms.ListView)))
                    {
                        // The item bound is the first selected row of the list, not the row under
                        // the drop point.
                        if (listViewMenuItems.SelectedIndices != null && listViewMenuItems.SelectedIndices.Count > 0)
                        {
                            ListViewItem lvi = listViewMenuItems.Items[listViewMenuItems.SelectedIndices[0]];
                            RadialMenuUnit.RadialMenuItem sourceMenuItem = (RadialMenuUnit.RadialMenuItem)listItem_rmuItem_table[lvi];
                            if (sourceMenuItem.childMenu == null || (sourceMenuItem.childMenu != selectedTool && sourceMenuItem.childMenu != selectedTool.representingOperation))//Avoid a chained menu item in its own chained menu
                            {
                                bool contradict = false;
                                foreach (RadialMenuUnit.RadialMenuItem rmi in lbl_rmuItem_table.Values)
                                {
                                    if (rmi == sourceMenuItem)
                                    {
                                        contradict = true;
                                        break;
                                    }
                                }
                                if (!contradict)
                                {
                                    lbl_rmuItem_table[lblTarget] = sourceMenuItem;

                                    UpdateLabelTextBaseOnBinding();
                                    UpdateRadialListItemFontBaseOnBinding();
                                    SetMenuSettingBaseOnBinding();
                                    modified = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dropping a bound label onto the item list unbinds it and selects the freed item in the
        /// tree.
        /// </summary>
        protected override void listViewMenuItems_DragDrop(object sender, DragEventArgs e)
        {
            if (selectedTool != null)
            {
                if (selectedTool != null)
                {
                    if (e.Data.GetDataPresent(typeof(Label)))
                    {
                        Label lblSource = (Label)e.Data.GetData(typeof(Label));

                        RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lblSource];
                        if (menuItem != null)
                        {
                            lbl_rmuItem_table[lblSource] = null;

                            UpdateLabelTextBaseOnBinding();
                            UpdateRadialListItemFontBaseOnBinding();
                            SelectRadialMenuItemInListView(menuItem);

                            SetMenuSettingBaseOnBinding();
                            modified = true;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Dropping a bound label onto the item tree unbinds it, as with the item list.
        /// </summary>
        private void treeViewItem_DragDrop(object sender, DragEventArgs e)
        {
            if (selectedTool != null)
            {
                if (selectedTool != null)
                {

                    if (e.Data.GetDataPresent(typeof(Label)))
                    {
                        Label lblSource = (Label)e.Data.GetData(typeof(Label));

                        RadialMenuUnit.RadialMenuItem menuItem = (RadialMenuUnit.RadialMenuItem)lbl_rmuItem_table[lblSource];
                        if (menuItem != null)
                        {
                            lbl_rmuItem_table[lblSource] = null;

                            UpdateLabelTextBaseOnBinding();
                            UpdateRadialListItemFontBaseOnBinding();
                            SelectRadialMenuItemInListView(menuItem);

                            SetMenuSettingBaseOnBinding();
                            modified = true;
                        }
                    }

                }
            }
        }
        private void treeViewItem_DragOver(object sender, DragEventArgs e)
        {
        }
        /// <summary>
        /// The item tree accepts only slot labels, and only for unbinding.
        /// </summary>
        private void treeViewItem_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Label)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Builds a RadialMenuUnitGroup for every group node in depth-first order, then links each
        /// one to the group whose name matches its parent node's text. Group names are kept unique
        /// by CreateNewGroup and rename, so the name lookup finds the right parent.
        /// </summary>
        private ArrayList CollectGroupSettings()
        {
            ArrayList list = new ArrayList();
            ArrayList nodes = this.GetAllGroupNodes();
            foreach (ToolTreeNode node in nodes)
            {
                RadialMenuUnitGroup group = new RadialMenuUnitGroup(node.Text);
                list.Add(group);
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                ToolTreeNode node = (ToolTreeNode)nodes[i];
                RadialMenuUnitGroup group = (RadialMenuUnitGroup)list[i];
                if (node.Parent != null)
                {
                    foreach (RadialMenuUnitGroup g in list)
                    {
                        if (g != group && g.name == node.Parent.Text)
                        {
                            group.parent = g;
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// True when childNode is anywhere below parentNode. parentNode itself does not count.
        /// </summary>
        private bool Contains(TreeNode parentNode, TreeNode childNode)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (node == childNode)
                {
                    return true;
                }
                else
                {
                    if (Contains(node, childNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Sorts the root collection, then every subtree.
        /// </summary>
        private void SortNodes()
        {
            SortNodesOnePass(null);
            foreach (TreeNode n in this.treeView1.Nodes)
            {
                SortNodes(n);
            }
        }
        private void SortNodes(TreeNode node)
        {
            SortNodesOnePass(node);
            foreach (TreeNode n in node.Nodes) //Visit each node recursively.
            {
                SortNodes(n);
            }
        }
        /// <summary>
        /// Orders one collection: group nodes first by text, then tool nodes by text. Child-group
        /// contents are left in their original order. A sort runs only if some adjacent pair is out
        /// of text order or a tool comes before a group. For example, [Tool B, Group A] becomes
        /// [Group A, Tool B]. Clearing the collection drops the selection, so it is restored
        /// afterwards.
        /// </summary>
        private void SortNodesOnePass(TreeNode node)
        {
            if (node != null && ((ToolTreeNode)node).IsChildGroupNode)
            {
                return;
            }

            TreeNode savedNode = treeView1.SelectedNode;

            ArrayList pureGroupNodes = new ArrayList();
            ArrayList leafToolNodes = new ArrayList();
            TreeNodeCollection col;
            if (node != null)
            {
                col = node.Nodes;
            }
            else
            {
                col = this.treeView1.Nodes;
            }
            if (col.Count > 1)
            {
                bool needSort = false;
                for (int i = 0; i < col.Count - 1; i++)
                {
                    // The compare is case-sensitive and culture-aware. A correctly ordered mix
                    // such as [Group Z, Tool A] still trips this test, so the sort reruns with the
                    // same result.
                    if (string.Compare(col[i].Text, col[i + 1].Text, false) > 0)
                    {
                        needSort = true;
                        break;
                    }
                }
                for (int i = 0; i < col.Count - 1; i++)
                {
                    ToolTreeNode before = (ToolTreeNode)col[i];
                    ToolTreeNode after = (ToolTreeNode)col[i + 1];
                    if (!before.IsPureGroupNode && after.IsPureGroupNode)
                    {
                        needSort = true;
                        break;
                    }
                }

                if (needSort)
                {
                    foreach (TreeNode tn in col)
                    {
                        if (!((ToolTreeNode)tn).IsPureGroupNode)
                        {
                            leafToolNodes.Add(tn);
                        }
                        else
                        {
                            pureGroupNodes.Add(tn);
                        }
                    }
                    pureGroupNodes.Sort(new ToolTreeNodeSortClass());
                    leafToolNodes.Sort(new ToolTreeNodeSortClass());
                    col.Clear();
                    foreach (TreeNode tn in pureGroupNodes)
                    {
                        col.Add(tn);
                    }
                    foreach (TreeNode tn in leafToolNodes)
                    {
                        col.Add(tn);
                    }

                    this.treeView1.SelectedNode = savedNode;
                    if (this.treeView1.SelectedNode != null)
                    {
                        this.treeView1.SelectedNode.EnsureVisible();
                    }
                }
            }
        }

        private ArrayList GetAllGroupNodes()
        {
            ArrayList list = new ArrayList();
            foreach (ToolTreeNode node in treeView1.Nodes)
            {
                GetGroupNodes(node, list);
            }
            return list;
        }
        /// <summary>
        /// Pre-order walk that stops at non-group nodes, so only groups reachable through other
        /// groups are collected.
        /// </summary>
        private void GetGroupNodes(ToolTreeNode node, ArrayList nodes)
        {
            if (node.IsPureGroupNode)
            {
                nodes.Add(node);
                foreach (ToolTreeNode nd in node.Nodes)
                {
                    GetGroupNodes(nd, nodes);
                }
            }
        }
        private ArrayList GetAllToolNodes()
        {
            ArrayList list = new ArrayList();
            foreach (ToolTreeNode node in treeView1.Nodes)
            {
                GetToolNodes(node, list);
            }
            return list;
        }
        /// <summary>
        /// Collects every non-group node, including child-group nodes and their children.
        /// </summary>
        private void GetToolNodes(ToolTreeNode node, ArrayList nodes)
        {
            if (!node.IsPureGroupNode)
            {
                nodes.Add(node);
            }
            foreach (ToolTreeNode nd in node.Nodes)
            {
                GetToolNodes(nd, nodes);
            }
        }


        /// <summary>
        /// LabelEdit is turned on only by the rename menu item for groups and is turned off again
        /// here. An empty name, or one equal to an existing group name (the node's own included),
        /// cancels the edit. A rename updates secondGroupName on the tools directly under the group
        /// and on their children.
        /// </summary>
        void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.treeView1.LabelEdit = false;
            if (e.Label == null || e.Label.Trim() == string.Empty)
            {
                e.CancelEdit = true;
                return;
            }
            ToolTreeNode savedNode = (ToolTreeNode)e.Node;
            if (!savedNode.IsPureGroupNode)
            {
                e.CancelEdit = true;//not supported at user's will
                return;
            }
            string strShow = e.Label.Trim();

            ArrayList groupNodes = this.GetAllGroupNodes();
            ArrayList toolNodes = this.GetAllToolNodes();
            foreach (TreeNode nIt in savedNode.IsPureGroupNode ? groupNodes : toolNodes)
            {
                if (nIt.Text.Trim() == strShow)
                {
                    e.CancelEdit = true;
                    return;
                }
            }

            if (!savedNode.IsPureGroupNode)
            {
                savedNode.tool.toolNameInternal = strShow;
                foreach (ToolTreeNode nIt in savedNode.Nodes)
                {
                    nIt.tool.toolNameInternal = strShow;
                    nIt.UpdateText();
                }
            }
            else
            {
                foreach (ToolTreeNode node in savedNode.Nodes)
                {
                    if (!node.IsPureGroupNode)
                    {
                        node.tool.secondGroupName = strShow;
                        foreach (ToolTreeNode n in node.Nodes)
                        {
                            n.tool.secondGroupName = strShow;
                        }
                    }
                }
            }

            modified = true;
        }
        /// <summary>
        /// Only a plain tool node becomes selectedTool. A child-group node leaves it null but still
        /// shows and enables its name in txtToolName.
        /// </summary>
        void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeView1.SelectedNode != null)
            {
                this.treeView1.SelectedNode.Text = this.treeView1.SelectedNode.Text;
            }

            ToolTreeNode savedNode = (ToolTreeNode)this.treeView1.SelectedNode;
            if (savedNode != null && savedNode.IsToolNode)
            {
                this.selectedTool = savedNode.tool;
            }
            else
            {
                this.selectedTool = null;
            }

            if (savedNode != null && savedNode.IsChildGroupNode)
            {
                txtToolName.Text = savedNode.tool.toolName;
                txtToolName.Enabled = true;
            }
        }

        /// <summary>
        /// GetNodeAt matches the whole row, so the Bounds test requires the click to land on the
        /// node label. A left click elsewhere clears the selection and calls the handler directly
        /// so the tool panel clears. Right and middle clicks select the node explicitly. The
        /// left-click position is stored as a possible drag start.
        /// </summary>
        protected void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            ToolTreeNode node = (ToolTreeNode)treeView1.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (!node.Bounds.Contains(e.X, e.Y))
                {
                    node = null;
                }
            }
            if (node == null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    treeView1.SelectedNode = null;
                    treeView1_AfterSelect(null, null);
                }
            }
            else if (this.treeView1.SelectedNode != node)
            {
                if (e.Button != MouseButtons.Left)
                {
                    treeView1.SelectedNode = node;
                }
            }

            if (e.Button != MouseButtons.Middle && e.Button != MouseButtons.Right)
            {
                if (e.Button == MouseButtons.Left)
                {
                    dragNodeUnit = node;
                    dragNodeCapturedPtUnit = new Point(e.X, e.Y);
                }
            }
        }
        /// <summary>
        /// Starts a drag after more than 6 pixels of travel. Nodes inside a child group cannot be
        /// dragged out.
        /// </summary>
        protected void treeView1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                dragNodeUnit = null;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (dragNodeUnit != null)
                {
                    if (dragNodeUnit.Parent == null || !((ToolTreeNode)dragNodeUnit.Parent).IsChildGroupNode)
                    {
                        if (Math.Abs(dragNodeCapturedPtUnit.X - e.X) > 6 || Math.Abs(dragNodeCapturedPtUnit.Y - e.Y) > 6)
                        {
                            this.treeView1.DoDragDrop(dragNodeUnit, DragDropEffects.Move);
                        }
                    }
                }
            }
        }
        protected void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                dragNodeUnit = null;
            }
        }
        /// <summary>
        /// Drags that did not start in treeView1 leave dragNodeUnit null and get no effect.
        /// </summary>
        protected void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            if (dragNodeUnit == null)
            {
                return;
            }
            if (e.Data.GetDataPresent(typeof(ToolTreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// Chooses the drop target while hovering. Near the top or bottom edge the tree scrolls one
        /// node, at most every 0.3 timer units. A tool under the pointer stands for its group (a
        /// child group also goes up to its group). A drop is allowed if the target is not the
        /// dragged node, its current parent or one of its descendants. An allowed group target is
        /// selected, and DragDrop reads that selection as the target.
        /// </summary>
        protected void treeView1_DragOver(object sender, DragEventArgs e)
        {
            if (dragNodeUnit == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (dragNodeUnit.Parent != null && ((ToolTreeNode)dragNodeUnit.Parent).IsChildGroupNode)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (e.Data.GetDataPresent(typeof(ToolTreeNode)))
            {
                TreeView thisView = this.treeView1;
                ToolTreeNode dragNode = (ToolTreeNode)e.Data.GetData(typeof(ToolTreeNode));
                bool needScroll = false;
                float sysTime = DXUtil.Timer(DirectXTimer.GetApplicationTime);
                if (sysTime - dragOverTimeSave > 0.3f)
                {
                    needScroll = true;
                    this.dragOverTimeSave = sysTime;
                }
                Point ptTest = thisView.PointToClient(new Point(e.X, e.Y));

                ToolTreeNode ndAt = (ToolTreeNode)thisView.GetNodeAt(ptTest);
                if (ndAt != null)
                {
                    ToolTreeNode ndScroll = null;
                    if (needScroll)
                    {
                        if (ptTest.Y < thisView.ItemHeight)
                        {
                            ndScroll = (ToolTreeNode)ndAt.PrevVisibleNode;
                        }
                        else
                        {
                            Size size = thisView.ClientSize;
                            if (size.Height - ptTest.Y < thisView.ItemHeight)
                            {
                                ndScroll = (ToolTreeNode)ndAt.NextVisibleNode;
                            }
                        }
                        if (ndScroll != null)
                        {
                            ndScroll.EnsureVisible();
                        }
                    }
                    if (ndScroll == null)
                    {
                        ndScroll = ndAt;
                    }
                    if (dragNode.Parent == null && ndScroll.Parent == null && !ndScroll.IsPureGroupNode)//special case : must make sure it's dragged into something
                    {
                        thisView.SelectedNode = null;
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    // Dragging T from group G over tool U in group H steps up to H. H is neither
                    // T, G nor below T, so H is selected and Move is shown.
                    if (!ndScroll.IsPureGroupNode && ndScroll.Parent != null)
                    {
                        ndScroll = (ToolTreeNode)ndScroll.Parent;
                    }

                    if (ndScroll.IsChildGroupNode && ndScroll.Parent != null)
                    {
                        ndScroll = (ToolTreeNode)ndScroll.Parent;
                    }

                    bool canDrop = false;
                    if (ndScroll != dragNode && ndScroll != dragNode.Parent)
                    {
                        canDrop = true;
                        if (canDrop)
                        {
                            if (Contains(dragNode, ndScroll))
                            {
                                canDrop = false;
                            }
                        }
                    }
                    if (canDrop)
                    {
                        if (ndScroll.IsPureGroupNode)
                        {
                            thisView.SelectedNode = ndScroll;
                        }
                        else
                        {
                            thisView.SelectedNode = null;
                        }
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        thisView.SelectedNode = null;
                        // A nested node hovered over a root-level tool can still move, to the
                        // root.
                        if (!ndAt.IsPureGroupNode && ndAt.Parent == null && dragNode.Parent != null)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    thisView.SelectedNode = null;
                    if (dragNode.Parent != null)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// Moves the dragged node to the target chosen in DragOver (the selected node), or to the
        /// root when nothing is selected. A moved tool and its children take the new group's name
        /// as secondGroupName, or null at the root. The new parent collection is then sorted and
        /// the node selected.
        /// </summary>
        protected void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            if (dragNodeUnit == null)
            {
                return;
            }
            if (dragNodeUnit.Parent != null && ((ToolTreeNode)dragNodeUnit.Parent).IsChildGroupNode)
            {
                return;
            }
            // Cleared before the move so a further drop needs a new mouse-down.
            dragNodeUnit = null;

            if (e.Data.GetDataPresent(typeof(ToolTreeNode)))
            {
                TreeView thisView = this.treeView1;
                ToolTreeNode dragNode = (ToolTreeNode)e.Data.GetData(typeof(ToolTreeNode));
                if (dragNode.Parent != null && ((ToolTreeNode)dragNode.Parent).IsChildGroupNode)
                {
                    return;//drag & drop are not available in case of child node
                }

                ToolTreeNode ndAt = (ToolTreeNode)thisView.SelectedNode;
                bool success = false;
                if (ndAt != null)
                {
                    if (ndAt.IsPureGroupNode && ndAt != dragNode && ndAt != dragNode.Parent)
                    {
                        success = true;//ok
                        if (success)
                        {
                            if (Contains(dragNode, ndAt))
                            {
                                success = false;//move after ancestors is not allowed
                            }
                        }
                    }
                    // A nested node dropped on a root-level tool goes to the root, since that tool
                    // cannot contain it.
                    if (!ndAt.IsPureGroupNode && ndAt.Parent == null && dragNode.Parent != null)
                    {
                        success = true;
                    }
                    if (dragNode.Parent == null && ndAt.Parent == null && !ndAt.IsPureGroupNode)
                    {
                        success = false;//not allowd to drag this node now
                    }
                }
                else
                {//null drag force it to worksheet as a head item
                    thisView.SelectedNode = null;
                    success = true;//default to move to front pool
                }

                if (success)
                {
                    if (dragNode.Parent != null)
                    {
                        dragNode.Parent.Nodes.Remove(dragNode);
                    }
                    else
                    {
                        thisView.Nodes.Remove(dragNode);
                    }

                    if (ndAt != null)
                    {
                        if (ndAt.IsPureGroupNode)
                        {
                            ndAt.Nodes.Add(dragNode);
                        }
                        else
                        {
                            thisView.Nodes.Add(dragNode);
                        }
                    }
                    else
                    {
                        thisView.Nodes.Add(dragNode);
                    }

                    if (dragNode.Parent != null)
                    {
                        dragNode.Parent.Expand();
                    }

                    if (!dragNode.IsPureGroupNode)//process tool
                    {
                        string strGroupName = null;
                        if (dragNode.Parent != null)
                        {
                            strGroupName = dragNode.Parent.Text;
                        }
                        dragNode.tool.secondGroupName = strGroupName;
                        foreach (ToolTreeNode n in dragNode.Nodes)
                        {
                            n.tool.secondGroupName = strGroupName;
                        }
                    }

                    SortNodesOnePass(dragNode.Parent);
                    thisView.SelectedNode = dragNode;
                    dragNode.EnsureVisible();
                    modified = true;
                }
            }
        }



        /// <summary>
        /// The selection is cleared so the new group is created at the root.
        /// </summary>
        protected override void btnNewGroup_Click(object sender, EventArgs e)
        {
            this.treeView1.SelectedNode = null;
            CreateNewGroup();
        }
        protected override void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolTreeNode savedNode = (ToolTreeNode)treeView1.SelectedNode;
            if (savedNode != null && savedNode.IsPureGroupNode)
            {
                treeView1.LabelEdit = true;
                savedNode.BeginEdit();
            }
        }
        protected override void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewGroup();
        }
        protected override void newToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewTool();
        }

        /// <summary>
        /// Sorts a subtree into three lists. Groups are deleted. A child group is deleted with its
        /// children only if its first child is user-added; the scan stops at the first built-in
        /// child. User-added tools are deleted, and built-in tools are queued to move to the
        /// deleted group's parent. Example: group G holding user tool U and built-in B gives G and
        /// U to delete, and B to relocate.
        /// </summary>
        private void CollectDeleteItems(ToolTreeNode node, ArrayList nodesToDelete, ArrayList toolsToDelete, ArrayList toolNodesToRelocate)
        {
            if (node.IsPureGroupNode)
            {
                nodesToDelete.Add(node);
                foreach (ToolTreeNode nd in node.Nodes)
                {
                    CollectDeleteItems(nd, nodesToDelete, toolsToDelete, toolNodesToRelocate);
                }
            }
            else if (node.IsChildGroupNode)
            {
                ArrayList userTools = new ArrayList();
                foreach (ToolTreeNode child in node.Nodes)
                {
                    if (!child.tool.isUserAdded)
                    {
                        break;
                    }
                    userTools.Add(child.tool);
                }
                if (userTools.Count > 0)
                {
                    toolsToDelete.Add(node.tool);
                    nodesToDelete.Add(node);
                    foreach (RadialMenuUnit rm in userTools)
                    {
                        toolsToDelete.Add(rm);
                    }
                }
                else
                {
                    toolNodesToRelocate.Add(node);
                }
            }
            else if (node.IsToolNode)
            {
                if (node.tool.isUserAdded)
                {
                    nodesToDelete.Add(node);
                    toolsToDelete.Add(node.tool);
                }
                else
                {
                    toolNodesToRelocate.Add(node);
                }
            }
        }
        /// <summary>
        /// Deletes after confirmation. A node inside a child group stands for the child group
        /// itself. A built-in plain tool on its own queues nothing. Only the first queued node is
        /// removed from the tree, which takes its whole subtree with it. Queued tools are removed
        /// through the provider.
        /// </summary>
        protected override void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolTreeNode savedNode = (ToolTreeNode)treeView1.SelectedNode;
            if (savedNode == null)
            {
                return;
            }

            DialogResult dr = MessageBox.Show
            (
              "Are you sure you want to delete?"
           , ""
           , System.Windows.Forms.MessageBoxButtons.YesNo
           , System.Windows.Forms.MessageBoxIcon.Question
            );

            if (dr == DialogResult.Yes)
            {
                modified = true;
                if (savedNode.Parent != null && ((ToolTreeNode)savedNode.Parent).IsChildGroupNode)
                {
                    savedNode = (ToolTreeNode)savedNode.Parent;
                }
                ToolTreeNode parentNode = (ToolTreeNode)savedNode.Parent;
                ArrayList nodesToDelete = new ArrayList();
                ArrayList toolsToDelete = new ArrayList();
                ArrayList toolNodesToRelocate = new ArrayList();
                if (savedNode.IsPureGroupNode)
                {
                    CollectDeleteItems(savedNode, nodesToDelete, toolsToDelete, toolNodesToRelocate);
                }
                else if (savedNode.IsChildGroupNode)
                {
                    foreach (ToolTreeNode child in savedNode.Nodes)
                    {
                        if (!child.tool.isUserAdded)
                        {
                            break;
                        }
                        toolsToDelete.Add(child.tool);
                    }
                    if (toolsToDelete.Count > 0)
                    {
                        toolsToDelete.Add(savedNode.tool);
                        nodesToDelete.Add(savedNode);
                    }
                }
                else if (savedNode.IsToolNode && savedNode.tool.isUserAdded)
                {
                    nodesToDelete.Add(savedNode);
                    toolsToDelete.Add(savedNode.tool);
                }

                if (nodesToDelete.Count > 0 || toolsToDelete.Count > 0 || toolNodesToRelocate.Count > 0)
                {
                    modified = true;
                    if (nodesToDelete.Count > 0)
                    {
                        TreeNode topNode = (TreeNode)nodesToDelete[0];
                        if (topNode.Parent != null)
                        {
                            topNode.Parent.Nodes.Remove(topNode);
                        }
                        else
                        {
                            treeView1.Nodes.Remove(topNode);
                        }
                    }
                    if (toolNodesToRelocate.Count > 0)
                    {
                        if (parentNode != null)
                        {
                            foreach (TreeNode n in toolNodesToRelocate)
                            {
                                parentNode.Nodes.Add(n);
                            }
                            SortNodesOnePass(parentNode);
                        }
                        else
                        {
                            foreach (TreeNode n in toolNodesToRelocate)
                            {
                                treeView1.Nodes.Add(n);
                            }
                            SortNodesOnePass(null);
                        }
                    }
                    if (toolsToDelete.Count > 0)
                    {
                        foreach (RadialMenuUnit rm in toolsToDelete)
                        {
                            radialMenuProvider.Remove(rm);
                        }
                        if (onToolContentsChanged != null)
                        {
                            onToolContentsChanged.Invoke(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a uniquely named group. It goes under the selected group, or under the group
        /// reached by climbing at most two levels from a selected tool, or at the root.
        /// </summary>
        private void CreateNewGroup()
        {
            ArrayList groupNodes = this.GetAllGroupNodes();
            ArrayList names = new ArrayList();
            foreach (TreeNode n in groupNodes)
            {
                names.Add(n.Text);
            }
            ToolTreeNode newNode = new ToolTreeNode(My3DUtil.GetUniqueName(names, "New Group"), null);

            ToolTreeNode parentNode = (ToolTreeNode)treeView1.SelectedNode;
            if (parentNode != null && !parentNode.IsPureGroupNode)
            {
                if (parentNode.Parent != null)
                {
                    parentNode = (ToolTreeNode)parentNode.Parent;
                    if (!parentNode.IsPureGroupNode)
                    {
                        if (parentNode.Parent != null)
                        {
                            parentNode = (ToolTreeNode)parentNode.Parent;
                        }
                        else
                        {
                            parentNode = null;
                        }
                    }
                }
                else
                {
                    parentNode = null;
                }
            }

            if (parentNode != null && parentNode.IsPureGroupNode)
            {
                parentNode.Nodes.Add(newNode);
            }
            else
            {
                parentNode = null;
                treeView1.Nodes.Add(newNode);
            }
            SortNodesOnePass(parentNode);
            treeView1.SelectedNode = newNode;
            modified = true;
        }

        /// <summary>
        /// Asks for a tool kind, creates a uniquely named user menu through the provider and
        /// rebuilds both trees. The new node is searched for among root nodes and moved into the
        /// group that was selected when the button was pressed. Its tool row in the list is then
        /// selected.
        /// </summary>
        private void CreateNewTool()
        {
            ModelingRadialMenuCreateOptions options = new ModelingRadialMenuCreateOptions(graphicWindow, null);
            this.TopMost = false;
            if (DialogResult.OK == graphicWindow.ShowDialog(options))
            {
                ArrayList names = new ArrayList();
                foreach (ListViewItem item in listViewMenus.Items)
                {
                    names.Add(item.SubItems[0].Text.Trim());
                }
                string toolName = My3DUtil.GetUniqueName(names, "New Menu_01");

                RadialMenuUnit.ElementType elementType;
                bool subobjectToolset = false;
                bool genericToolset = false;
                // The first flag that is set picks the element type, in this order. If none is
                // set, the result is a generic AllModes toolset.
                if (options.splineVertexTool)
                {
                    elementType = RadialMenuUnit.ElementType.SplineVertex;
                }
                else if (options.vertexTool)
                {
                    elementType = RadialMenuUnit.ElementType.Vertex;
                }
                else if (options.edgeTool)
                {
                    elementType = RadialMenuUnit.ElementType.Edge;
                }
                else if (options.polygonTool)
                {
                    elementType = RadialMenuUnit.ElementType.Polygon;
                }
                else if (options.meshTool)
                {
                    elementType = RadialMenuUnit.ElementType.Mesh;
                }
                else if (options.objectTool)
                {
                    elementType = RadialMenuUnit.ElementType.Object;
                }
                else if (options.subobjectTool)
                {
                    elementType = RadialMenuUnit.ElementType.Subobjects;
                }
                else if (options.genericTool)
                {
                    elementType = RadialMenuUnit.ElementType.AllModes;
                }
                else if (options.subobjectToolset)
                {
                    elementType = RadialMenuUnit.ElementType.Subobjects;
                    subobjectToolset = true;
                }
                else
                {
                    elementType = RadialMenuUnit.ElementType.AllModes;
                    genericToolset = true;
                }

                RadialMenuUnit newTool = radialMenuProvider.CreateUserMenuUnit(toolName, elementType, subobjectToolset, genericToolset);

                ToolTreeNode groupNode = (ToolTreeNode)treeView1.SelectedNode;
                if (groupNode != null && !groupNode.IsPureGroupNode)
                {
                    if (groupNode.Parent != null)
                    {
                        groupNode = (ToolTreeNode)groupNode.Parent;
                        if (!groupNode.IsPureGroupNode)
                        {
                            if (groupNode.Parent != null)
                            {
                                groupNode = (ToolTreeNode)groupNode.Parent;
                            }
                            else
                            {
                                groupNode = null;
                            }
                        }
                    }
                    else
                    {
                        groupNode = null;
                    }
                }
                string groupName = null;
                if (groupNode != null && groupNode.IsPureGroupNode)
                {
                    groupName = groupNode.Text;
                }

                ArrayList list = this.CollectGroupSettings();
                PopulateMenuListContents(list);
                PopolateItemListContents();
                // Clears the label bindings left over from before the rebuild. Selecting the new
                // node below sets the tool again.
                selectedTool = null;

                foreach (ToolTreeNode node in treeView1.Nodes)
                {
                    if (node.tool == newTool)
                    {
                        if (groupName != null)
                        {
                            foreach (ToolTreeNode group in this.GetAllGroupNodes())
                            {
                                if (group.Text == groupName && group.IsPureGroupNode)
                                {
                                    treeView1.Nodes.Remove(node);
                                    group.Nodes.Add(node);
                                    SortNodesOnePass(group);
                                    node.tool.secondGroupName = group.Text;
                                    foreach (ToolTreeNode n in node.Nodes)
                                    {
                                        n.tool.secondGroupName = group.Text;
                                    }
                                    break;
                                }
                            }
                        }
                        treeView1.SelectedNode = node;
                        node.EnsureVisible();
                        break;
                    }
                }

                foreach (RadialMenuUnit rm in tool_listViewItem_table.Keys)
                {
                    // The tool is matched directly or through its parent operation, because
                    // SortRadialMenus lists children instead of parents.
                    if (rm == newTool || (object)rm.representingOperation == (object)newTool)
                    {
                        ((ListViewItem)tool_listViewItem_table[rm]).Selected = true;
                        ((ListViewItem)tool_listViewItem_table[rm]).EnsureVisible();
                        break;
                    }
                }

                modified = true;
                if (onToolContentsChanged != null)
                {
                    onToolContentsChanged.Invoke(this);
                }
            }
            AbstractGraphicWindow.SetFormTopMost(this);
        }


        /// <summary>
        /// Tree node that represents one of three things, decided by tool. Null means a pure group.
        /// A tool with representingOperations is a child group. Any other tool is a plain tool
        /// node.
        /// </summary>
        private class ToolTreeNode : TreeNode
        {
            public RadialMenuUnit tool;
            public bool IsPureGroupNode
            {
                get
                {
                    return this.tool == null;
                }
            }
            public bool IsChildGroupNode
            {
                get
                {
                    return tool != null && tool.representingOperations != null && tool.representingOperations.Count > 0;
                }
            }
            public bool IsToolNode
            {
                get
                {
                    return tool != null && (tool.representingOperations == null || tool.representingOperations.Count == 0);
                }
            }
            /// <summary>
            /// A child group takes this flag from its first child. Pure groups give false.
            /// </summary>
            public bool IsUserTool
            {
                get
                {
                    if (this.IsToolNode)
                    {
                        return tool.isUserAdded;
                    }
                    else if (this.IsChildGroupNode)
                    {
                        return ((RadialMenuUnit)tool.representingOperations[0]).isUserAdded;
                    }
                    return false;
                }
            }
            public RadialMenuUnit ParentTool
            {
                get
                {
                    if (tool != null)
                    {
                        if (tool.representingOperation != null)
                        {
                            return (RadialMenuUnit)tool.representingOperation;
                        }
                    }
                    return null;
                }
            }
            /// <summary>
            /// text is used only for pure groups. Tool and child-group nodes compute their own
            /// text.
            /// </summary>
            public ToolTreeNode(string text, RadialMenuUnit tool)
            {
                this.tool = tool;
                if (this.IsToolNode || this.IsChildGroupNode)
                {
                    UpdateText();
                }
                else
                {
                    Text = text;
                    this.ImageIndex = 0;
                    this.SelectedImageIndex = 0;
                }
                My3DUtil.CreateTreeViewNodeFont(this);
            }
            /// <summary>
            /// Plain tools read "name    (ElementType)    " followed by the hotkey string. Child
            /// groups read "name    " followed by the first child's hotkey string. Text is assigned
            /// only when it differs, and the image indexes depend on IsUserTool.
            /// </summary>
            public void UpdateText()
            {
                if (this.IsToolNode)
                {
                    string text = tool.toolNameInternal + "    (" + tool.elementType.ToString() + ")    " + tool.GetHotKeyString(true);
                    if (Text != text)
                    {
                        Text = text;
                    }
                    if (this.IsUserTool)
                    {
                        this.ImageIndex = 5;
                        this.SelectedImageIndex = 6;
                    }
                    else
                    {
                        this.ImageIndex = 2;
                        this.SelectedImageIndex = 3;
                    }
                }
                else if (this.IsChildGroupNode)
                {
                    string hotKeyShow;
                    RadialMenuUnit ru = (RadialMenuUnit)tool.representingOperations[0];
                    hotKeyShow = ru.GetHotKeyString(false);
                    string text = tool.toolNameInternal + "    " + hotKeyShow;
                    if (Text != text)
                    {
                        Text = text;
                    }
                    if (this.IsUserTool)
                    {
                        this.ImageIndex = 4;
                        this.SelectedImageIndex = 4;
                    }
                    else
                    {
                        this.ImageIndex = 1;
                        this.SelectedImageIndex = 1;
                    }
                }
            }
        }
        /// <summary>
        /// Orders nodes by case-sensitive culture-aware text. Children of a child group compare
        /// equal. A null argument also compares equal.
        /// </summary>
        private class ToolTreeNodeSortClass : IComparer
        {
            #region IComparer Members

            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }
                ToolTreeNode nleft = (ToolTreeNode)left;
                ToolTreeNode nright = (ToolTreeNode)right;
                if (nleft.Parent != null && ((ToolTreeNode)nleft.Parent).IsChildGroupNode)
                {
                    return 0;
                }
                return string.Compare(nleft.Text, nright.Text, false);
            }

            #endregion
        }

        /// <summary>
        /// One search hit: the item and the number of query words found in its node text.
        /// </summary>
        private class MatchedTool
        {
            public RadialMenuUnit.RadialMenuItem tool;
            public int count;
            public MatchedTool(RadialMenuUnit.RadialMenuItem tool, int count)
            {
                this.tool = tool;
                this.count = count;
            }
        }
        /// <summary>
        /// Puts higher word counts first, and equal counts compare equal.
        /// </summary>
        private class MatchedToolsSortClass : IComparer
        {
            public int Compare(object x, object y)
            {
                MatchedTool left = (MatchedTool)x;
                MatchedTool right = (MatchedTool)y;
                if (left.count > right.count)
                {
                    return -1;
                }
                else if (left.count < right.count)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Callback signatures held by the public delegate fields at the top of the class.
        /// </summary>
        public delegate void OnToolContentsChanged(object sender);
        public delegate void OnToolNameChanged(object sender);
        public delegate void SetViewportMenu(RadialMenuUnit rmu);
        public delegate void OnSettingFormClosed(object sender);
        public delegate void SaveRadialMenuSettings(string fileName, bool exporting, bool importing);
    }
}
