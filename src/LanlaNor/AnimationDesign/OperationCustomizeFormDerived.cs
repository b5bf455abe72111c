/*
 * Shows every tool from arTools as a scrollable stack of row controls, grouped under header rows,
 * in one of two modes. In customize mode the rows edit each tool's mouse button, hotkeys, enabled
 * flag and smart-tips flag. In selection mode the rows are read-only and OK returns the
 * highlighted tool. The constructor filters or snapshots the tools, BuildContents fills
 * toolControlHolders and panel2, LayoutControlHolders stacks the visible rows and sizes panel2,
 * and LayoutControlPanel maps the scrollbar value to panel2's offset inside panel1. Each edit goes
 * through ToolControlHolder.Apply straight into the tool and sets changed; closing then either
 * saves through the saveHotkeySettings delegate or restores the snapshots. Static fields carry the
 * last selection, scroll position and search history from one instance to the next.
 */
using LanlaNor;
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public class OperationCustomizeFormDerived : ToolCustomizeForm
    {
        /// <summary>
        /// BuildContents compares each group name with this value to find tchGroupCombinedTools,
        /// and it also uses it as the title of the composite header it creates when no such group
        /// exists. New and cloned composite tools are filed under that header.
        /// </summary>
        public static string combinedToolGroupName = "Composite Tools";
        static ArrayList toolCustomizeControls = new ArrayList();
        static ArrayList toolCustomizeControls2 = new ArrayList();
        /// <summary>
        /// SaveSettings invokes this as (null, false, false), export as (file, true, false) and
        /// import as (file, false, true). When it is null, those paths skip persisting but still
        /// close the form.
        /// </summary>
        public SaveHotkeySettings saveHotkeySettings;

        private bool changedInternal;
        /// <summary>
        /// Set only by btnImport_Click. When set, OperationCustomizeForm_Closing skips the save
        /// prompt, does not remember the selection or scroll position, and does not notify
        /// onHotkeyChanged.
        /// </summary>
        private bool closingOnImporting;
        private bool isForToolSelection;
        private string toolGroupName;
        private string toolIDName;
        /// <summary>
        /// Records the holder that was right-clicked last, for the context menu's toggle item,
        /// which consumes it and then clears it.
        /// </summary>
        private ToolControlHolder tchToCollapseExapnd;
        /// <summary>
        /// The header of the composite tool group. New, cloned and deleted composite rows are
        /// attached to or detached from its children, so BuildContents makes sure it is never left
        /// null.
        /// </summary>
        private ToolControlHolder tchGroupCombinedTools;

        /// <summary>
        /// Each assignment, true or false, fires onHotkeyChanged when it is set. So the resets to
        /// false after a save, cancel, export or reset also notify listeners.
        /// </summary>
        private bool changed
        {
            get
            {
                return this.changedInternal;
            }
            set
            {
                this.changedInternal = value;
                if (onHotkeyChanged != null)
                {
                    onHotkeyChanged();
                }
            }
        }

        /// <summary>
        /// Passes streamlineToolsTreatAsExecutable = false to the next overload, which in turn
        /// passes rmcToolOnly = false.
        /// </summary>
        public OperationCustomizeFormDerived(ArrayList arTools, bool isForToolSelection, string toolGroupName, string toolIDName,
            Form intialForm, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : this(arTools, isForToolSelection, false, toolGroupName, toolIDName, intialForm, graphicWindow, parentForm)
        {
        }

        public OperationCustomizeFormDerived(ArrayList arTools, bool isForToolSelection, bool streamlineToolsTreatAsExecutable,
            string toolGroupName, string toolIDName,
            Form intialForm, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                    : this(arTools, isForToolSelection, streamlineToolsTreatAsExecutable, false, toolGroupName, toolIDName, intialForm, graphicWindow, parentForm)
        {
        }
        /// <summary>
        /// Search results in listbox order. Index i of listBxNames always refers to
        /// matchedTools[i], and listBxNames_MouseDown relies on that to map a clicked row back to
        /// its tool.
        /// </summary>
        ArrayList matchedTools = new ArrayList();

        /// <summary>
        /// arTools is a list of groups, each an ArrayList of ShortCutOperation. In selection mode
        /// the constructor removes entries from these caller-owned sublists, and BuildContents
        /// sorts them in place.
        /// </summary>
        public OperationCustomizeFormDerived(ArrayList arTools, bool isForToolSelection, bool streamlineToolsTreatAsExecutable, bool rmcToolOnly, 
            string toolGroupName, string toolIDName,
            Form intialForm, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.arTools = arTools;
            this.intialForm = intialForm;
            // intialForm must be non-null here, because its cursor is read right away; the main
            // form's cursor is captured as well.
            this.intialFormCursor = this.intialForm.Cursor;
            this.mainFormCurosr = ((Control)this.graphicWindow.mainForm).Cursor;
            // Going through the setter rather than the field fills the description box with the
            // help text until a tool is selected.
            this.SelectedToolControlHolder = null;

            this.isForToolSelection = isForToolSelection;
            if (this.isForToolSelection)
            {
                this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            }

            this.toolGroupName = toolGroupName;
            this.toolIDName = toolIDName;
            // A null group name makes the form fall back to the static names saved by the last
            // Closing. BuildContents then reselects the tool that was highlighted when a previous
            // instance closed.
            if (this.toolGroupName == null)              
            {
                this.toolGroupName = toolGroupNamePrev;
                this.toolIDName = toolIDNamePrev;
            }

            // panel2 is the tall content panel that slides inside the panel1 viewport. It starts
            // at the origin with panel1's size until LayoutControlHolders gives it its real
            // height.
            panel2.Location = new Point(0, 0);
            panel2.Size = panel1.Size;
            panel2.SendToBack();

            foreach (ArrayList arSub in arTools)
            {
                ArrayList exceptions = new ArrayList();
                foreach (ShortCutOperation tool in arSub)
                {
                    // In selection mode with rmcToolOnly, a tool is kept only if its rmc is set or
                    // it is a streamline or composite tool. Otherwise the kept tools are radial
                    // menu units, streamline tools when streamlineToolsTreatAsExecutable is true,
                    // and executable tools not excluded by ExcludedToStreamLineToolCommandMapping;
                    // everything else goes into exceptions.
                    if (this.isForToolSelection)
                    {
                        if (rmcToolOnly)
                        {
                            if (tool.rmc == null && !tool.isStreamLineTool && !tool.isCompositeTool)
                            {
                                exceptions.Add(tool);
                            }
                        }
                        else if (tool is RadialMenuUnit ||
                            (tool.isStreamLineTool && streamlineToolsTreatAsExecutable) ||
                            (tool.Executable() && !tool.ExcludedToStreamLineToolCommandMapping()))
                        {
                        }
                        else
                        {
                            exceptions.Add(tool);
                        }
                    }
                    else if(!this.isForToolSelection)
                    {
                        // Customize mode snapshots every tool, and each of its
                        // representingOperations, before any edit. CancelChanges later restores
                        // exactly these snapshots, so this must run before a row can call Apply.
                        tool.SaveCurrentStates();
                        if (tool.representingOperations != null)
                        {
                            foreach (ShortCutOperation representingTool in tool.representingOperations)
                            {
                                representingTool.SaveCurrentStates();
                            }
                        }
                    }
                }
                // Removal is deferred until the inner foreach ends, because changing an ArrayList
                // while enumerating it throws InvalidOperationException.
                foreach (ShortCutOperation tool in exceptions)
                {
                    arSub.Remove(tool);
                }
            }

            // BuildContents may select a tool and set the group combo to that tool's group. The
            // next lines then reset the combo to the first group; its handler is not attached
            // until later, so neither change collapses or scrolls anything.
            BuildContents(arTools);
            if (cmbxToolGroup.Items.Count > 0)
            {
                cmbxToolGroup.SelectedIndex = 0;
            }

            this.SuspendLayout();
            // Restores the static scroll position from the last close. LayoutControlPanel turns it
            // into an offset for panel2, and EnsureVisible then scrolls further only if the
            // selected row is still off-screen.
            vScrollBar1.Value = OperationCustomizeFormDerived.scrollPosPrev;
            LayoutControlPanel();
            EnsureVisible();
            this.ResumeLayout();
            
            this.cmbxToolGroup.SelectedIndexChanged += new EventHandler(cmbxToolGroup_SelectedIndexChanged);
            this.panel1.SizeChanged += new EventHandler(panel1_SizeChanged);
            this.Closing += new System.ComponentModel.CancelEventHandler(OperationCustomizeForm_Closing);
            this.FormClosed += new FormClosedEventHandler(OperationCustomizeFormDerived_FormClosed);

            // Selection mode hides the import, export and reset buttons, so the only way out is
            // OK, double-click or the select menu item.
            if (this.isForToolSelection)
            {
                this.Text = "Tool List";
                btnReset.Visible = false;
                btnExport.Visible = false;
                btnImport.Visible = false;
                btnExportToTextFile.Visible = false;
                btnOK.Text = "OK";
            }

            cmbxSearchInput.KeyUp += new KeyEventHandler(cmbxSearchInput_KeyUp);
            cmbxSearchInput.SelectedIndexChanged += new EventHandler(cmbxSearchInput_SelectedIndexChanged);
            listBxNames.MouseDown += new MouseEventHandler(listBxNames_MouseDown);
            listBxNames.MouseMove += new MouseEventHandler(listBxNames_MouseMove);
            listBxNames.DoubleClick += new EventHandler(listBxNames_DoubleClick);
            // Fills the search dropdown from the shared history so the previous queries are
            // offered straight away.
            this.UpdateRecentRecordsComboBoxContents();
            this.Deactivate += new EventHandler(OperationCustomizeFormDerived_Deactivate);
            this.Load += new EventHandler(OperationCustomizeFormDerived_Load);
            this.Shown += new EventHandler(OperationCustomizeFormDerived_Shown);

            base.ScaleUI_Core();
        }

        /// <summary>
        /// Reassigns the current selection once the form is on screen. Clearing the backing field
        /// first skips the setter's color restore, then the setter re-applies HighlightColor,
        /// refills the description and re-syncs the group combo.
        /// </summary>
        private void OperationCustomizeFormDerived_Shown(object sender, EventArgs e)
        {
            if (this.SelectedToolControlHolder != null)
            {
                // This function forces the tool-hightlighting to be redrawn.
                ToolControlHolder tch = this.SelectedToolControlHolder;
                this.selectedToolControlHolder = null;
                this.SelectedToolControlHolder = tch;
            }
        }

        private void OperationCustomizeFormDerived_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Each time the form loses activation, the main form keyboard controller's list of pressed
        /// keys is emptied. graphicWindow.mainForm must be an AnimationDesignForm here, or the cast
        /// throws.
        /// </summary>
        void OperationCustomizeFormDerived_Deactivate(object sender, EventArgs e)
        {
            ((AnimationDesignForm)this.graphicWindow.mainForm).keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();
        }

        /// <summary>
        /// Every key release reruns the search with isFromKeyUp true, which also rebuilds the
        /// history dropdown. Picking a dropdown entry reruns it without touching the items.
        /// </summary>
        private void cmbxSearchInput_KeyUp(object sender, KeyEventArgs e)
        {
            this.Search(true);
        }

        private void cmbxSearchInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            Search(false);
        }

        /// <summary>
        /// Splits the query into upper-case words, counts how many words each tool's
        /// toolNameInternal contains, ranks the hits and fills listBxNames. matchedTools is rebuilt
        /// in the same order as the list items.
        /// </summary>
        private void Search(bool isFromKeyUp)
        {
            if (isFromKeyUp)
            {
                this.cmbxSearchInput.Items.Clear();
            }
            this.listBxNames.Items.Clear();
            matchedTools.Clear();

            // Tokenizing example: "  move  key " is trimmed to "move  key". The first space adds
            // "MOVE", the second space finds strPart empty and adds nothing, and the final 'y' is
            // appended and flushed as "KEY". A one-character query "a" hits the last-index branch
            // at once and yields "A".
            string inputStr = this.cmbxSearchInput.Text.Trim();
            ArrayList inputStrParts = new ArrayList();
            string strPart = string.Empty;
            for (int i = 0; i < inputStr.Length; i++)
            {
                char c = inputStr[i];
                if (c == ' ' || i == inputStr.Length - 1)
                {
                    if (i == inputStr.Length - 1)
                    {
                        strPart = strPart + c.ToString();
                    }
                    if (strPart != string.Empty)
                    {
                        inputStrParts.Add(strPart.ToUpper());
                        strPart = string.Empty;
                    }
                }
                else
                {
                    strPart = strPart + c.ToString();
                }
            }

            // The local toolGroupName stays null, so every group is searched, an empty query adds
            // no rows, and every listed name gets the "group -> " prefix.
            string toolGroupName = null;
            foreach (ArrayList arSub in arTools)
            {
                foreach (object objCheck in arSub)
                {
                    if (objCheck is ShortCutOperation)
                    {
                        ShortCutOperation toolCheck = (ShortCutOperation)objCheck;                        
                        if (toolGroupName == null || toolGroupName == toolCheck.groupName)
                        {
                            if (inputStrParts.Count == 0)
                            {
                                if (toolGroupName != null)
                                {
                                    this.matchedTools.Add(new MatchedTool(toolCheck, 0));
                                }
                            }
                            else
                            {
                                // Matching is case-insensitive because both sides are upper-cased.
                                // Against "Move Key Frame", the query "move key" scores 2, "move"
                                // scores 1 and "scale" scores 0, which drops the tool. A repeated
                                // word counts twice, so "key key" scores 2.
                                int matchCount = 0;
                                foreach (string str in inputStrParts)
                                {
                                    if (toolCheck.toolNameInternal.ToUpper().Contains(str))
                                    {
                                        matchCount++;
                                    }
                                }
                                if (matchCount > 0)
                                {
                                    this.matchedTools.Add(new MatchedTool(toolCheck, matchCount));
                                }
                            }                    
                        }             
                    }
                }
            }

            // The sort puts higher counts first and, on equal counts, non-streamline tools ahead
            // of BaseStreamLineBasicTool. ArrayList.Sort is not stable, so rows that compare equal
            // have no guaranteed order.
            if (inputStrParts.Count > 0 && matchedTools.Count > 1)
            {
                IComparer sortClass = new MatchedToolsSortClass();
                matchedTools.Sort(sortClass);
            }

            // Fill in the listbox.
            ArrayList names = new ArrayList();
            // Only ShortCutOperation objects were added to matchedTools above, so every entry
            // passes this test. That keeps names index-aligned with matchedTools.
            foreach (object obj in this.matchedTools)
            {
                MatchedTool matchedTool = (MatchedTool)obj;
                if (matchedTool.tool is ShortCutOperation)
                {
                    // Each row reads display text, four spaces, then the hotkey string, with
                    // "groupName -> " in front.
                    string name = ((ShortCutOperation)matchedTool.tool).GetToolDisplayText() + "    " + ((ShortCutOperation)matchedTool.tool).GetHotKeyString(true, false);
                    if (toolGroupName == null)
                    {
                        name = ((ShortCutOperation)matchedTool.tool).groupName + " -> " + name;
                    }
                    names.Add(name);
                }
            }
            if (names.Count > 0)
            {
                // The names are copied into a string[] so AddRange inserts them in one call.
                string[] arNames = new string[names.Count];
                for (int i = 0; i < names.Count; i++)
                {
                    arNames[i] = (string)names[i];
                }
                this.listBxNames.Items.AddRange(arNames);
            }    

            // Do this after clear all items.
            if (isFromKeyUp)
            {
                UpdateRecentRecordsComboBoxContents();
                // The caret is put at the end of the typed text after the dropdown items are
                // rebuilt, so typing continues where it left off.
                this.cmbxSearchInput.SelectionStart = this.cmbxSearchInput.Text.Length;
            }
        }

        /// <summary>
        /// With no button held, the list selection follows the pointer.
        /// </summary>
        void listBxNames_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                // Converts the pointer Y into a list index. Example: ItemHeight 13 and Y 20 give
                // Floor(1.54) = 1, which is then offset by TopIndex. Y 0 gives TopIndex, the
                // first visible row.
                int index = listBxNames.TopIndex + (int)Math.Floor((float)e.Y / (float)listBxNames.ItemHeight); 
                // A pointer below the last item falls out of range and clears the selection, so
                // hovering empty space highlights nothing.
                if (index > -1 && index < listBxNames.Items.Count)
                {
                    if (index != this.listBxNames.SelectedIndex)
                    {
                        this.listBxNames.ClearSelected();
                        this.listBxNames.SelectedIndex = index;
                    }
                }
                else
                {
                    if (this.listBxNames.SelectedIndex != -1)
                    {
                        this.listBxNames.ClearSelected();
                        this.listBxNames.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// A left, middle or right press first selects the row under the pointer, using the same
        /// index arithmetic as hovering. Only a left press then jumps to the tool in the main
        /// panel.
        /// </summary>
        void listBxNames_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
            {
                int index = listBxNames.TopIndex + (int)Math.Floor((float)e.Y / (float)listBxNames.ItemHeight); 
                if (index > -1 && index < listBxNames.Items.Count)
                {
                    this.listBxNames.ClearSelected();
                    this.listBxNames.SelectedIndex = index;
                }
            }
            if (e.Button == MouseButtons.Left && listBxNames.SelectedIndex > -1)
            {
                // Valid only because matchedTools and the list items share indexes; Search
                // rebuilds both together.
                object selectedTool =((MatchedTool)matchedTools[listBxNames.SelectedIndex]).tool;
                // Finds the row holder for the clicked tool. Every other top-level group is
                // collapsed, and the tool's own group is expanded when the selection changes, so
                // only one group stays open.
                foreach (ToolControlHolder controlHolderCheck in this.toolControlHolders)
                {
                    if (controlHolderCheck.tool != null && controlHolderCheck.tool == selectedTool)
                    {
                        // Collapse or exapand tool controls.
                        foreach (ToolControlHolder tchSibling in this.toolControlHolders)
                        {
                            if (tchSibling.parent == null && tchSibling != controlHolderCheck.parent)
                            {
                                tchSibling.Collapsed = true;
                            }
                        }

                        // Layout is redone only when the selection actually changes. EnsureVisible
                        // still runs so that a repeated click scrolls the row back into view.
                        if (SelectedToolControlHolder != controlHolderCheck)
                        {
                            SelectedToolControlHolder = controlHolderCheck;
                            selectedToolControlHolder.parent.Collapsed = false;
                            this.LayoutControlHolders();
                            this.LayoutControlPanel();
                        }
                        EnsureVisible();
                        break;
                    }
                }
                // Left clicks on a result store the current query in the search history.
                this.AddToRecentRecords();
            }
        }

        /// <summary>
        /// Double-click confirms only in selection mode, through btnOK_Click, which does nothing
        /// without a selected holder.
        /// </summary>
        void listBxNames_DoubleClick(object sender, EventArgs e)
        {
            if (this.isForToolSelection)
            {
                btnOK_Click(null, null);            
            }
        }

        public static void SetRecentToolSearchStrings(ArrayList strSearchs)
        {   
            OperationCustomizeFormDerived.RecentToolSearchStrings = strSearchs;
        }

        /// <summary>
        /// Moves the trimmed query to the front of the shared history, removing its older copy and
        /// keeping at most maxSearchHistory entries. With history ["b","a","c"], searching "a"
        /// gives ["a","b","c"]. Searching "b" when it is already first returns at once and leaves
        /// the history unchanged.
        /// </summary>
        private void AddToRecentRecords()
        {
            string strToSearch = this.cmbxSearchInput.Text;
            if (strToSearch != null)
            {
                strToSearch = strToSearch.Trim();
                if (strToSearch != null && strToSearch != string.Empty)
                {
                    if (OperationCustomizeFormDerived.RecentToolSearchStrings.Count > 0 &&
                        strToSearch == (string)RecentToolSearchStrings[0])
                    {
                        // No need to change;
                        return ;
                    }

                    // At most maxSearchHistory - 1 older entries are kept, so the list with the
                    // new query in front holds 20 at most with the default cap.
                    ArrayList outputStrs = new ArrayList();
                    for (int i = 0; i < OperationCustomizeFormDerived.RecentToolSearchStrings.Count; i++)
                    {
                        string strCheck = (string)OperationCustomizeFormDerived.RecentToolSearchStrings[i];
                        if (strCheck != strToSearch && outputStrs.Count < this.maxSearchHistory - 1)
                        {
                            outputStrs.Add(strCheck);
                        }
                    }
                    outputStrs.Insert(0, strToSearch);
                    // The static list is replaced by a new one rather than edited in place, so
                    // every instance then reads the new list.
                    OperationCustomizeFormDerived.SetRecentToolSearchStrings(outputStrs);
                    UpdateRecentRecordsComboBoxContents();
                }
            }
        }

        /// <summary>
        /// Refills the dropdown from the static history and leaves no item selected.
        /// </summary>
        private void UpdateRecentRecordsComboBoxContents()
        {
            this.cmbxSearchInput.Items.Clear();
            foreach (string str in OperationCustomizeFormDerived.RecentToolSearchStrings)
            {
                this.cmbxSearchInput.Items.Add(str);
            }
            this.cmbxSearchInput.SelectedIndex = -1;
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it. This happens only in selection mode with
        /// a row highlighted, and the caller reads the result through SelectedTool.
        /// </summary>
        protected override void selectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.isForToolSelection && this.selectedToolControlHolder != null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Toggles the group of the right-clicked row or header. ToggleCollapse ignores null, so a
        /// second use without a new right-click does nothing.
        /// </summary>
        protected override void toggleCollapseExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ToggleCollapse(this.tchToCollapseExapnd);
            this.tchToCollapseExapnd = null;
        }
        protected override void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.CollapseAll();
        }
        protected override void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExpandAll();
        }
        /// <summary>
        /// The graphic window creates the tool; a null result means nothing was created. The holder
        /// is built with canAddToPanel true, because the bulk AddRange in BuildContents is not used
        /// here.
        /// </summary>
        protected override void newCombinedToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShortCutOperation newTool = ((AnimationDesignGraphicWindow)this.graphicWindow).AddNewCompositeTool();
            if (newTool != null)
            {
                ToolControlHolder tchNew = null;
                ToolCustomizeControl tccNew;
                CreateToolControlHolder(newTool, this.tchGroupCombinedTools.children, this.tchGroupCombinedTools, this.tchGroupCombinedTools.groupIndex,
                    true, out tchNew, out tccNew);

                // Insert the new tch to the right position.
                bool foundPivot = false;
                // Places the new row under the composite header, ordered by name without case.
                // Scanning starts after the header and stops at the first row whose name sorts at
                // or after the new one, or at the next header (tool is null). With rows "Alpha"
                // and "Gamma", "beta" goes before "Gamma".
                for (int i = 0; i < this.toolControlHolders.Count; i++)
                {
                    ToolControlHolder tch = (ToolControlHolder)this.toolControlHolders[i];
                    if (!foundPivot)
                    {
                        if (tch == this.tchGroupCombinedTools)
                        {
                            foundPivot = true;
                        }
                    }
                    else
                    {
                        if (tch.tool == null || string.Compare(((ShortCutOperation)tchNew.tool).toolNameInternal, ((ShortCutOperation)tch.tool).toolNameInternal, true) <= 0)
                        {
                            this.toolControlHolders.Insert(i, tchNew);
                            break;
                        }
                    }
                }

                // Nothing was inserted when the composite group is the last one and the new name
                // sorts after all its rows, so the holder is appended at the end.
                if (!this.toolControlHolders.Contains(tchNew))
                {
                    this.toolControlHolders.Add(tchNew);
                }

                // Collapses every other header and opens the composite group so the new row is
                // visible, selected and scrolled into view.
                foreach (ToolControlHolder tch in this.toolControlHolders)
                {
                    if (tch.parent == null && tch != tchNew.parent)
                    {
                        tch.Collapsed = true;
                    }
                }

                this.SelectedToolControlHolder = tchNew;
                selectedToolControlHolder.parent.Collapsed = false;
                this.LayoutControlHolders();
                this.LayoutControlPanel();
                EnsureVisible();
            }
        }
        protected override void editRadialMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            // The cast and flag test need a tool row. The context menu enables this item only for
            // radial menu unit rows in customize mode.
            if (tch != null && ((ShortCutOperation)tch.tool).isRadialMenuUnit)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).CustomizeRadialMenu(tch.tool);
                // Reloads the row's name, keys, mouse button and type from the tool after the
                // external editor has changed it.
                tch.UpdatNameLabel();
            }
        }
        /// <summary>
        /// After a confirmation, the row is detached from the composite header, the ordered holder
        /// list and panel2, the layout is redone, the selection is cleared, and finally the graphic
        /// window deletes the tool.
        /// </summary>
        protected override void deleteCombinedToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            // The row must be a composite tool that belongs to the composite header; the header's
            // children are the same list the delete below removes it from.
            if (tch != null && ((ShortCutOperation)tch.tool).isCompositeTool && this.tchGroupCombinedTools.children.Contains(tch))
            {
                if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the selected composite tool?",
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    this.tchGroupCombinedTools.children.Remove(tch);
                    this.toolControlHolders.Remove(tch);
                    this.panel2.Controls.Remove(tch.tcc);
                    this.LayoutControlHolders();
                    this.LayoutControlPanel();
                    this.SelectedToolControlHolder = null;
                    ((AnimationDesignGraphicWindow)this.graphicWindow).DeleteCompositeTool(tch.tool);
                }
            }
        }
        protected override void editCompositeToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null && ((ShortCutOperation)tch.tool).isCompositeTool && this.tchGroupCombinedTools.children.Contains(tch))
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).EditCompositeTool(tch.tool);
                tch.UpdatNameLabel();
            }
        }
        /// <summary>
        /// Clones the selected composite tool and files the copy by name under the composite
        /// header, with the same steps as creating a new composite tool.
        /// </summary>
        protected override void cloneCompositeToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null && ((ShortCutOperation)tch.tool).isCompositeTool && this.tchGroupCombinedTools.children.Contains(tch))
            {
                ShortCutOperation newTool = ((AnimationDesignGraphicWindow)this.graphicWindow).CloneCompositeTool(tch.tool);
                if (newTool != null)
                {
                    ToolControlHolder tchNew = null;
                    ToolCustomizeControl tccNew;
                    CreateToolControlHolder(newTool, this.tchGroupCombinedTools.children, this.tchGroupCombinedTools, this.tchGroupCombinedTools.groupIndex,
                        true, out tchNew, out tccNew);

                    // Insert the new tch to the right position.
                    bool foundPivot = false;
                    // Same ordered insert as for a new composite tool: after the composite header,
                    // before the first row whose name sorts at or after the clone's name, or
                    // before the next header.
                    for (int i = 0; i < this.toolControlHolders.Count; i++)
                    {
                        ToolControlHolder tchCheck = (ToolControlHolder)this.toolControlHolders[i];
                        if (!foundPivot)
                        {
                            if (tchCheck == this.tchGroupCombinedTools)
                            {
                                foundPivot = true;
                            }
                        }
                        else
                        {
                            if (tchCheck.tool == null || string.Compare(((ShortCutOperation)tchNew.tool).toolNameInternal, ((ShortCutOperation)tchCheck.tool).toolNameInternal, true) <= 0)
                            {
                                this.toolControlHolders.Insert(i, tchNew);
                                break;
                            }
                        }
                    }

                    if (!this.toolControlHolders.Contains(tchNew))
                    {
                        this.toolControlHolders.Add(tchNew);
                    }

                    foreach (ToolControlHolder tchCheck in this.toolControlHolders)
                    {
                        if (tchCheck.parent == null && tchCheck != tchNew.parent)
                        {
                            tchCheck.Collapsed = true;
                        }
                    }

                    this.SelectedToolControlHolder = tchNew;
                    selectedToolControlHolder.parent.Collapsed = false;
                    this.LayoutControlHolders();
                    this.LayoutControlPanel();
                    EnsureVisible();
                }
            }
        }
        /// <summary>
        /// Hands the selected composite tool to the graphic window for export; no form state
        /// changes.
        /// </summary>
        protected override void exportCompositeToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null && ((ShortCutOperation)tch.tool).isCompositeTool && this.tchGroupCombinedTools.children.Contains(tch))
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).ExportCompositeTool(tch.tool);
            }
        }
        /// <summary>
        /// There is no null check here; the context menu enables this item only for composite tool
        /// rows in customize mode. The message lists the text returned by
        /// GetCompositeToolAssignmentInfo under the tool's name.
        /// </summary>
        protected override void compositeToolAssignmentInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            string str = ((AnimationDesignGraphicWindow)this.graphicWindow).GetCompositeToolAssignmentInfo(tch.tool);
            System.Windows.Forms.MessageBox.Show("\"" + tch.tool.GetToolName() + "\" is assigned to: \n\r\n\r" + str, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        protected override void customizeStreamLineToolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null && ((ShortCutOperation)tch.tool).isStreamLineTool)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).CustomizeStreamLineTool(tch.tool);
            }
        }
        /// <summary>
        /// Shows "group &gt;&gt; toolName" next to "group &gt;&gt; idName" for the selected row.
        /// The menu item is hidden for header rows, whose tool is null.
        /// </summary>
        protected override void viewToolIDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null)
            {
                ShortCutOperation tool = (ShortCutOperation)tch.tool;
                ViewTooIDForm form = new ViewTooIDForm(this.graphicWindow, null, tool.groupName + " >> " + tool.toolName,
                    tool.groupName + " >> " + tool.idName);
                this.graphicWindow.ShowDialog(form);
            }
        }
        /// <summary>
        /// Runs the selected tool through the graphic window with false as the second argument; the
        /// form stays open.
        /// </summary>
        protected override void executeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolControlHolder tch = this.selectedToolControlHolder;
            if (tch != null)
            {
                ShortCutOperation tool = (ShortCutOperation)tch.tool;
                ((AnimationDesignGraphicWindow)this.graphicWindow).ExecuteTool(tool, false);
            }
        }

        /// <summary>
        /// Vertical gap between stacked rows in LayoutControlHolders; it also feeds the padding at
        /// the bottom of panel2.
        /// </summary>
        private int margin = 1;
        private int maxSearchHistory = 20;


        /// <summary>
        /// All holders in display order: each group header followed by its rows. Layout, Apply,
        /// Reset, cancel and the hotkey conflict check all walk this list, so its order decides
        /// where rows appear.
        /// </summary>
        private ArrayList toolControlHolders = new ArrayList();
        /// <summary>
        /// Holders from the previous build, kept by OnToolContentsChanged so
        /// CreateToolControlHolder can reuse the controls of any tool that is still present.
        /// BuildContents disposes the controls left unused and then starts a new empty list.
        /// </summary>
        private ArrayList toolControlHoldersSave = new ArrayList();

        private ArrayList arTools;
        private ToolControlHolder selectedToolControlHolder;

        /// <summary>
        /// Maps a group combo item index to its header holder. CreateGroupToolControlHolder fills
        /// it as each combo item is added.
        /// </summary>
        private Hashtable groupIndex_tch_table = new Hashtable();
          
        /// <summary>
        /// Height plus margin of the last visible row placed by LayoutControlHolders; one
        /// mouse-wheel notch scrolls by this amount.
        /// </summary>
        private int yIncreasement;

        /// <summary>
        /// Ties one ToolCustomizeControl to one tool, or to a group header when the tool is null.
        /// Row holders point to their header through parent; headers list their rows in children.
        /// The holder also copies control edits back into the tool and checks hotkey conflicts.
        /// </summary>
        class ToolControlHolder
        {
            private OperationCustomizeFormDerived form;
            public int groupIndex;
            public ToolCustomizeControl tcc;
            public bool isTitleStyle;
            public int originalYPos;
            /// <summary>
            /// Color the row had before it was highlighted; the SelectedToolControlHolder setter
            /// puts it back on deselect.
            /// </summary>
            public Color backColor;
            public ITool toolInternal;
            public ArrayList children = new ArrayList();
            public ToolControlHolder parent;

            /// <summary>
            /// The setter fills the control from the tool, so tcc and form must already be set, as
            /// CreateToolControlHolder does. A null tool only clears the field and leaves the
            /// control untouched.
            /// </summary>
            public ITool tool
            {
                get
                {
                    return this.toolInternal;
                }
                set
                {
                    this.toolInternal = value;
                    if (value != null)
                    {
                        // In selection mode, lblKey1 holds a one-line summary: the hotkey string,
                        // then "    (Enabled)" or "    (Disabled)", then "    (type)" when an
                        // element type string exists.
                        if (form.isForToolSelection)
                        {
                            this.tcc.lblOperationName.Text = value.GetToolDisplayText();

                            // Add hot key description
                            ShortCutOperation tool = (ShortCutOperation)value;
                            string keyDescription = string.Empty;
                            keyDescription += tool.GetHotKeyString(true);

                            if (value.IsEnabled())
                            {
                                keyDescription += "    (Enabled)";
                            }
                            else
                            {
                                keyDescription += "    (Disabled)";
                            }

                            // Add element type;
                            string typeString = value.GetElementTypeString();
                            if (typeString != null && typeString != string.Empty)
                            {
                                keyDescription = keyDescription + "    (" + typeString + ")";
                            }
                            this.tcc.lblKey1.Text = keyDescription;
                        }
                        else
                        {
                            this.tcc.lblOperationName.Text = value.GetToolDisplayText();
                            this.tcc.cbxEnabled.Checked = value.IsEnabled();
                            tcc.cbxShowInSmartTips.Checked = value.CanShowOnSmartTips();
                            // Tools that can never appear in smart tips hide the checkbox and
                            // clear the flag, so Apply stops writing it.
                            if (value.CanNeverShowOnSmartTips())
                            {
                                this.tcc.cbxShowInSmartTips.Visible = false;
                                this.cbxShowInSmartTips_Visible = false;
                            }
                            MouseButtons mouseButton = value.GetMouseButton();
                            SetMouseButtonCombobox(value, mouseButton);
                            ArrayList hotKeys = value.GetHotKeys();
                            SetKeyLabels(hotKeys);

                            if (!value.CanMouseButtonBeCustomized())
                            {
                                this.tcc.cmbxMouseBtn.Enabled = false;
                            }

                            // Hiding the combo also clears cmbxMouseBtn_Visible, so Apply leaves
                            // such a tool's mouse button untouched.
                            if (!value.UsingMouseButton() || value.IsMouseButtonUndifined())
                            {
                                this.tcc.cmbxMouseBtn.Visible = false;
                                this.cmbxMouseBtn_Visible = false;
                            }

                            if (!value.EnableStatusCanBeCustomized())
                            {
                                this.tcc.cbxEnabled.Enabled = false;
                            }

                            // Add element type;
                            string typeString = value.GetElementTypeString();
                            // An empty or null type string hides the type label instead of showing
                            // blank text.
                            if (typeString != null && typeString != string.Empty)
                            {
                                this.tcc.lblElementType.Text = typeString;
                            }
                            else
                            {
                                this.tcc.lblElementType.Visible = false;
                            }
                        }
                    }
                }
            }

            public override string ToString()
            {
                return tcc.lblOperationName.Text;
            }

            /// <summary>
            /// Defaults to true, so every group starts collapsed. It only matters on headers,
            /// because LayoutControlHolders reads parent.Collapsed.
            /// </summary>
            public bool Collapsed = true;

            private bool visible;

            /// <summary>
            /// These flags record whether each control should be shown. RetrieveHotKeys and Apply
            /// read them instead of Control.Visible, which reports false for every control inside a
            /// hidden row.
            /// </summary>
            public bool lblKey1_Visible = true;
            public bool lblKey2_Visible = true;
            public bool lblKey3_Visible = true;
            public bool lblKey4_Visible = true;
            public bool cmbxMouseBtn_Visible = true;
            public bool cbxEnabled_Visible = true;
            public bool cbxShowInSmartTips_Visible = true;

            /// <summary>
            /// Location and Height forward to the control, so layout code can treat a holder as its
            /// row.
            /// </summary>
            public Point Location
            {
                get
                {
                    return this.tcc.Location;
                }
                set
                {
                    this.tcc.Location = value;
                }
            }
            public int Height
            {
                get
                {
                    return this.tcc.Height;
                }
                set
                {
                    this.tcc.Height = value;
                }
            }
            /// <summary>
            /// Keeps the flag and the control in step; EnsureVisible and layout read the flag.
            /// </summary>
            public bool Visible
            {
                get
                {
                    return visible;
                }
                set
                {
                    this.visible = value;
                    this.tcc.Visible = value;
                }
            }

            public ToolControlHolder(OperationCustomizeFormDerived form)
            {
                this.form = form;
            }

            /// <summary>
            /// Detaches the editing, click-timing and selection handlers together.
            /// </summary>
            public void RemoveAllControlEvents()
            {
                this.RemoveControlEvents();
                this.RemoveControlEvents2();
                this.RemoveSelectionEvent();
            }

            /// <summary>
            /// Called only for newly created controls; a reused control keeps the handlers attached
            /// when it was first built, so they never fire twice.
            /// </summary>
            public void SetControlEvents()
            {
                 
                tcc.cmbxMouseBtn.SelectedIndexChanged += new System.EventHandler(this.cmbxMouseBtn_SelectedIndexChanged);
                tcc.lblKey1.Click += new System.EventHandler(this.lblKey_Click);
                tcc.lblKey2.Click += new System.EventHandler(this.lblKey_Click);
                tcc.lblKey3.Click += new System.EventHandler(this.lblKey_Click);
                tcc.lblKey4.Click += new System.EventHandler(this.lblKey_Click);

                if (tcc.cbxEnabled != null)
                {
                    tcc.cbxEnabled.CheckedChanged += new EventHandler(cbxEnabled_CheckedChanged);
                }
                if (tcc.cbxShowInSmartTips != null)
                {
                    tcc.cbxShowInSmartTips.CheckedChanged += new EventHandler(cbxShowInSmartTips_CheckedChanged);
                }
           
            }

            /// <summary>
            /// Unsubscribing with a fresh delegate works because delegates compare equal when their
            /// target and method match.
            /// </summary>
            public void RemoveControlEvents()
            {
                tcc.cmbxMouseBtn.SelectedIndexChanged -= new System.EventHandler(this.cmbxMouseBtn_SelectedIndexChanged);
                tcc.lblKey1.Click -= new System.EventHandler(this.lblKey_Click);
                tcc.lblKey2.Click -= new System.EventHandler(this.lblKey_Click);
                tcc.lblKey3.Click -= new System.EventHandler(this.lblKey_Click);
                tcc.lblKey4.Click -= new System.EventHandler(this.lblKey_Click);
                if (tcc.cbxEnabled != null)
                {
                    tcc.cbxEnabled.CheckedChanged -= new EventHandler(cbxEnabled_CheckedChanged);
                }
                if (tcc.cbxShowInSmartTips != null)
                {
                    tcc.cbxShowInSmartTips.CheckedChanged -= new EventHandler(cbxShowInSmartTips_CheckedChanged);
                }
            }

            /// <summary>
            /// Sends mouse-downs on the name label and the row background to the form's
            /// double-click detector.
            /// </summary>
            public void SetControlEvents2()
            {
                tcc.lblOperationName.MouseDown += new MouseEventHandler(form.lblOperationName_MouseDown);
                tcc.MouseDown += new MouseEventHandler(form.lblOperationName_MouseDown);
            }

            public void RemoveControlEvents2()
            {
                tcc.lblOperationName.MouseDown -= new MouseEventHandler(form.lblOperationName_MouseDown);
                tcc.MouseDown -= new MouseEventHandler(form.lblOperationName_MouseDown);
            }

            /// <summary>
            /// The tool setter sets Checked in code, which also raises CheckedChanged. Requiring
            /// focus keeps those programmatic changes from calling Apply or marking the form
            /// changed.
            /// </summary>
            void cbxEnabled_CheckedChanged(object sender, EventArgs e)
            {
                if (((Control)sender).Focused && form != null)
                {
                    this.Apply();
                    form.changed = true;
                }
            }
            void cbxShowInSmartTips_CheckedChanged(object sender, EventArgs e)
            {
                if (((Control)sender).Focused && form != null)
                {
                    this.Apply();
                    form.changed = true;
                }
            }

            /// <summary>
            /// Fills the four key labels. Slot i shows the short name of hotKeys[i] or blank text.
            /// Slots at or above GetMaxNumHotKeys are hidden and their flag cleared, and a tool
            /// with fixed keys gets greyed-out labels. Example: max 2 with keys [A] gives "A", a
            /// visible blank, and two hidden labels.
            /// </summary>
            private void SetKeyLabels(ArrayList hotKeys)
            {
                for (int i = 0; i < 4; i++)
                {
                    Label lblKey;
                    if (i == 0)
                    {
                        lblKey = tcc.lblKey1;
                        if (hotKeys.Count > i)
                        {
                            lblKey.Text = KeyboardControler.GetKeyShortName((Keys)hotKeys[0]);
                        }
                        else
                        {
                            lblKey.Text = string.Empty;
                        }
                    }
                    else if (i == 1)
                    {
                        lblKey = tcc.lblKey2;
                        if (hotKeys.Count > i)
                        {
                            lblKey.Text = KeyboardControler.GetKeyShortName((Keys)hotKeys[i]);
                        }
                        else
                        {
                            lblKey.Text = string.Empty;
                        }
                    }
                    else if (i == 2)
                    {
                        lblKey = tcc.lblKey3;
                        if (hotKeys.Count > i)
                        {
                            lblKey.Text = KeyboardControler.GetKeyShortName((Keys)hotKeys[i]);
                        }
                        else
                        {
                            lblKey.Text = string.Empty;
                        }
                    }
                    else
                    {
                        lblKey = tcc.lblKey4;
                        if (hotKeys.Count > i)
                        {
                            lblKey.Text = KeyboardControler.GetKeyShortName((Keys)hotKeys[i]);
                        }
                        else
                        {
                            lblKey.Text = string.Empty;
                        }
                    }

                    if (!this.tool.CanHotKeyBeCustomized())
                    {
                        lblKey.BackColor = System.Drawing.Color.LightGray;
                        lblKey.Enabled = false;
                    }

                    // Hiding only clears the flag here and never sets it back, so a slot hidden
                    // once stays hidden for the life of the holder.
                    if (this.tool.GetMaxNumHotKeys() <= i)
                    {
                        lblKey.Visible = false;
                        switch (i)
                        {
                            case 0:
                                this.lblKey1_Visible = false;
                                break;
                            case 1:
                                this.lblKey2_Visible = false;
                                break;
                            case 2:
                                this.lblKey3_Visible = false;
                                break;
                            case 3:
                                this.lblKey4_Visible = false;
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// The item order here matches the index mapping in Apply: Left 0, Middle 1, Right 2,
            /// XButton1 3, XButton2 4, and anything else, None included, 5. A scroll-driven tool
            /// gets a single "WMB" item.
            /// </summary>
            private void SetMouseButtonCombobox(ITool tool, MouseButtons mouseButton)
            {
                if (!tool.UsingMouseScroll())
                {
                    tcc.cmbxMouseBtn.Items.Clear();
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.Left));
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.Middle));
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.Right));
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.XButton1));
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.XButton2));
                    tcc.cmbxMouseBtn.Items.Add(ShortCutOperation.GetMousetButtonShortName(MouseButtons.None));
                    if (mouseButton == MouseButtons.Left)
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 0;
                    }
                    else if (mouseButton == MouseButtons.Middle)
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 1;
                    }
                    else if (mouseButton == MouseButtons.Right)
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 2;
                    }
                    else if (mouseButton == MouseButtons.XButton1)
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 3;
                    }
                    else if (mouseButton == MouseButtons.XButton2)
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 4;
                    }
                    else
                    {
                        tcc.cmbxMouseBtn.SelectedIndex = 5;
                    }
                }
                else
                {
                    tcc.cmbxMouseBtn.Items.Clear();
                    tcc.cmbxMouseBtn.Items.Add("WMB");
                    tcc.cmbxMouseBtn.SelectedIndex = 0;
                }
            }

            /// <summary>
            /// Scroll tools are ignored, and the focus test keeps SelectedIndex changes made in
            /// code by SetMouseButtonCombobox from applying.
            /// </summary>
            private void cmbxMouseBtn_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (this.tool != null && !this.tool.UsingMouseScroll())
                {
                    if (((Control)sender).Focused || ((Control)sender).ContainsFocus)
                    {
                        this.Apply();
                        this.form.changed = true;
                    }
                }
            }
            
            /// <summary>
            /// Collects the visible, non-blank key label texts and opens the key layout dialog with
            /// SetKey and SetKeyCombo as callbacks, so the dialog can write keys back into this
            /// row. On OK it also handles the dialog's reset requests.
            /// </summary>
            void lblKey_Click(object sender, EventArgs e)
            {
                ArrayList strKeys = new ArrayList();
                if (tcc.lblKey1.Visible && tcc.lblKey1.Text != null 
                    && tcc.lblKey1.Text.Trim() != string.Empty)
                {
                    strKeys.Add(tcc.lblKey1.Text.Trim());
                }
                if (tcc.lblKey2.Visible && tcc.lblKey2.Text != null 
                    && tcc.lblKey2.Text.Trim() != string.Empty)
                {
                    strKeys.Add(tcc.lblKey2.Text.Trim());
                }
                if (tcc.lblKey3.Visible && tcc.lblKey3.Text != null 
                    && tcc.lblKey3.Text.Trim() != string.Empty)
                {
                    strKeys.Add(tcc.lblKey3.Text.Trim());
                }
                if (tcc.lblKey4.Visible && tcc.lblKey4.Text != null 
                    && tcc.lblKey4.Text.Trim() != string.Empty)
                {
                    strKeys.Add(tcc.lblKey4.Text.Trim());
                }

                KeyLayoutFormDerived form1 = new KeyLayoutFormDerived((Control)sender, strKeys, this.form.arTools, this.form.graphicWindow, null);
                form1.setKey = this.SetKey;
                form1.setKeyCombo = this.SetKeyCombo;
                // TopMost is cleared while the key dialog is open and set again through
                // SetFormTopMost afterwards; a maximized window state is restored too.
                FormWindowState oldFormState = form.WindowState;
                this.form.TopMost = false;        
                if (DialogResult.OK == this.form.graphicWindow.ShowDialog(form1))
                {
                    // A hotkey reset puts the tool's original keys into the labels, then writes
                    // them through Apply; otherwise a mouse reset does the same for the original
                    // mouse button.
                    if (form1.ResetHotKeys)
                    {
                        if (this.tool != null && this.tool.CanHotKeyBeCustomized() && this.tool.GetMaxNumHotKeys() > 0)
                        {
                            this.SetKeyLabels(this.tool.GetOriginalHotKeys());
                            this.Apply();
                            this.form.changed = true;
                        }
                    }
                    else if (form1.ResetMouseButton)
                    {
                        if (this.tool != null && this.tool.UsingMouseButton() && this.tool.CanMouseButtonBeCustomized()
                            && !this.tool.UsingMouseScroll())
                        {
                            this.SetMouseButtonCombobox(this.tool, this.tool.GetOriginalMouseButton());
                            this.Apply();
                            this.form.changed = true;
                        }
                    }
                }
                if (oldFormState == FormWindowState.Maximized)
                {
                    this.form.WindowState = FormWindowState.Maximized;
                }
                AbstractGraphicWindow.SetFormTopMost(this.form);
            }

            /// <summary>
            /// Parses up to GetMaxNumHotKeys labels, at most four, back into Keys. Example: max 3
            /// with labels "A", blank and one hidden by its flag gives [A].
            /// </summary>
            private ArrayList RetrieveHotKeys()
            {
                ArrayList keys = new ArrayList();
                for (int i = 0; i < this.tool.GetMaxNumHotKeys(); i++)
                {
                    Control ctrlKey = null;
                    bool controlVisible = true;
                    if (i == 0)
                    {
                        ctrlKey = tcc.lblKey1;
                        controlVisible = this.lblKey1_Visible;
                    }
                    else if (i == 1)
                    {
                        ctrlKey = tcc.lblKey2;
                        controlVisible = this.lblKey2_Visible;
                    }
                    else if (i == 2)
                    {
                        ctrlKey = tcc.lblKey3;
                        controlVisible = this.lblKey3_Visible;
                    }
                    else if (i == 3)
                    {
                        ctrlKey = tcc.lblKey4;
                        controlVisible = this.lblKey4_Visible;
                    }

                    if (ctrlKey != null & controlVisible)
                    {
                        // Text that is not a known key name, blank text included, returns null and
                        // is skipped.
                        KeyboardControler.ReferenceKey key = KeyboardControler.GetKeyFromShortName(ctrlKey.Text);
                        if (key != null)
                        {
                            keys.Add(key.key);
                        }
                    }
                }
                return keys;
            }

            /// <summary>
            /// On tool rows a mouse-down on the row or any direct child selects it. On headers,
            /// double-click toggles the group and right-click opens the menu. Only direct children
            /// of tcc are hooked.
            /// </summary>
            public void SetSelectionEvent()
            {
                if (this.tool != null)
                {
                    foreach (Control ctrl in tcc.Controls)
                    {
                        ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                    }
                    this.tcc.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                }
                else
                {
                    foreach (Control ctrl in tcc.Controls)
                    {
                        ctrl.DoubleClick += new EventHandler(ctrlGroup_DoubleClick);
                        ctrl.MouseDown += new MouseEventHandler(ctrlGroup_MouseDown);
                    }
                    this.tcc.DoubleClick += new EventHandler(ctrlGroup_DoubleClick);
                    this.tcc.MouseDown += new MouseEventHandler(ctrlGroup_MouseDown);
                }
            }

            public void RemoveSelectionEvent()
            {
                if (this.tool != null)
                {
                    foreach (Control ctrl in tcc.Controls)
                    {
                        ctrl.MouseDown -= new MouseEventHandler(ctrl_MouseDown);
                    }
                    this.tcc.MouseDown -= new MouseEventHandler(ctrl_MouseDown);
                }
                else
                {
                    foreach (Control ctrl in tcc.Controls)
                    {
                        ctrl.DoubleClick -= new EventHandler(ctrlGroup_DoubleClick);
                        ctrl.MouseDown -= new MouseEventHandler(ctrlGroup_MouseDown);
                    }
                    this.tcc.DoubleClick -= new EventHandler(ctrlGroup_DoubleClick);
                    this.tcc.MouseDown -= new MouseEventHandler(ctrlGroup_MouseDown);
                }
            }

            /// <summary>
            /// Selects first, so a right-click opens the context menu for the row it landed on.
            /// </summary>
            private void ctrl_MouseDown(object sender, MouseEventArgs e)
            {
                this.form.SelectedToolControlHolder = this;
                if (e.Button == MouseButtons.Right)
                {
                    this.ctrlGroup_MouseDown(sender, e);
                }
            }

            /// <summary>
            /// Shows the context menu for a row or header. The select item appears only in
            /// selection mode, and the view-ID item only on tool rows. Every composite, streamline
            /// and radial item starts disabled; in customize mode the new-composite item is
            /// enabled, and the items for the row's tool type follow.
            /// </summary>
            private void ctrlGroup_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    this.form.selectToolStripMenuItem.Visible = this.form.isForToolSelection;
                    this.form.viewToolIDToolStripMenuItem.Visible = this.tool != null;
                    this.form.toolStripMenuItem2.Visible = this.form.isForToolSelection;
                    this.form.tchToCollapseExapnd = this;

                    this.form.newCombinedToolToolStripMenuItem.Enabled = false;
                    this.form.editCompositeToolToolStripMenuItem.Enabled = false;
                    this.form.deleteCombinedToolToolStripMenuItem.Enabled = false;
                    this.form.compositeToolAssignmentInfoToolStripMenuItem.Enabled = false;
                    this.form.cloneCompositeToolToolStripMenuItem.Enabled = false;
                    this.form.exportCompositeToolToolStripMenuItem.Enabled = false;
                    this.form.customizeStreamLineToolToolStripMenuItem.Enabled = false;
                    this.form.editRadialMenuToolStripMenuItem.Enabled = false;

                    if (!this.form.isForToolSelection)
                    {
                        this.form.newCombinedToolToolStripMenuItem.Enabled = true;
                        if (this.tool != null)
                        {
                            if (((ShortCutOperation)this.tool).isCompositeTool)
                            {
                                this.form.editCompositeToolToolStripMenuItem.Enabled = true;
                                this.form.deleteCombinedToolToolStripMenuItem.Enabled = true;
                                this.form.compositeToolAssignmentInfoToolStripMenuItem.Enabled = true;
                                this.form.cloneCompositeToolToolStripMenuItem.Enabled = true;
                                this.form.exportCompositeToolToolStripMenuItem.Enabled = true;
                            }
                            else if (((ShortCutOperation)this.tool).isStreamLineTool)
                            {
                                this.form.customizeStreamLineToolToolStripMenuItem.Enabled = true;
                            }
                            else if (((ShortCutOperation)this.tool).isRadialMenuUnit)
                            {
                                this.form.editRadialMenuToolStripMenuItem.Enabled = true;
                            }
                        }
                    }
                    
                    // This second pass runs in both modes: composite rows get the edit item and
                    // streamline rows get the customize item, even in selection mode.
                    if (this.tool != null)
                    {
                        if (((ShortCutOperation)this.tool).isCompositeTool)
                        {
                            this.form.editCompositeToolToolStripMenuItem.Enabled = true;
                        }
                        else if (((ShortCutOperation)this.tool).isStreamLineTool)
                        {
                            this.form.customizeStreamLineToolToolStripMenuItem.Enabled = true;
                        }
                    }
                    this.form.contextMenuStrip1_Used.Show((Control)sender, e.X, e.Y);
                }
            }
            
            void ctrlGroup_DoubleClick(object sender, EventArgs e)
            {
                this.form.ToggleCollapse(this);
            }

            /// <summary>
            /// Reloads a row from its tool after an outside change: name, key labels, mouse combo
            /// and type label. Header holders are skipped.
            /// </summary>
            public void UpdatNameLabel()
            {
                if (this.tool != null)
                {
                    this.tcc.lblOperationName.Text = this.tool.GetToolDisplayText();

                    // Update hotkeys;
                    ArrayList hotKeys = this.tool.GetHotKeys();
                    this.SetKeyLabels(hotKeys);
                    this.SetMouseButtonCombobox(this.tool, this.tool.GetMouseButton());

                    // Add element type;
                    string typeString = this.tool.GetElementTypeString();
                    if (typeString != null && typeString != string.Empty)
                    {
                        this.tcc.lblElementType.Text = typeString;
                    }
                }
            }
            
            /// <summary>
            /// Copies the row's controls into the tool, then refreshes smart tips. The mouse button
            /// is read from the combo index (2 becomes Right) and hotkeys from the labels. Mouse
            /// button and hotkeys are also copied to representingOperation when one exists. Each
            /// part is skipped when the tool forbids it or its control is hidden or disabled.
            /// </summary>
            public void Apply()
            {
                if (this.tool != null)
                {
                    if (this.tool.CanMouseButtonBeCustomized() && !this.tool.UsingMouseScroll()
                        && this.cmbxMouseBtn_Visible && this.tcc.cmbxMouseBtn.Enabled
                        && this.tcc.cmbxMouseBtn.SelectedIndex > -1)
                    {
                        MouseButtons mouseButton;
                        if (this.tcc.cmbxMouseBtn.SelectedIndex == 0)
                        {
                            mouseButton = MouseButtons.Left;
                        }
                        else if (this.tcc.cmbxMouseBtn.SelectedIndex == 1)
                        {
                            mouseButton = MouseButtons.Middle;
                        }
                        else if (this.tcc.cmbxMouseBtn.SelectedIndex == 2)
                        {
                            mouseButton = MouseButtons.Right;
                        }
                        else if (this.tcc.cmbxMouseBtn.SelectedIndex == 3)
                        {
                            mouseButton = MouseButtons.XButton1;
                        }
                        else if (this.tcc.cmbxMouseBtn.SelectedIndex == 4)
                        {
                            mouseButton = MouseButtons.XButton2;
                        }
                        else
                        {
                            mouseButton = MouseButtons.None;
                        }

                        this.tool.SetMouseButtons(mouseButton);

                        if (((ShortCutOperation)this.tool).representingOperation != null)
                        {
                            ((ShortCutOperation)this.tool).representingOperation.SetMouseButtons(mouseButton);
                        }
                    }

                    if (this.tool.CanHotKeyBeCustomized())
                    {
                        ArrayList hotKeys = this.RetrieveHotKeys();       
                        this.tool.SetHotKeys(hotKeys);

                        if (((ShortCutOperation)this.tool).representingOperation != null)
                        {
                            ((ShortCutOperation)this.tool).representingOperation.SetHotKeys(hotKeys);
                        }
                    }

                    // The enabled and smart-tips flags are written only when the matching checkbox
                    // is meant to be shown and is enabled.
                    if (this.cbxEnabled_Visible && this.tcc.cbxEnabled.Enabled)
                    {
                        this.tool.SetEnabledStatus(this.tcc.cbxEnabled.Checked);
                    }

                    if (this.cbxShowInSmartTips_Visible && this.tcc.cbxShowInSmartTips.Enabled)
                    {
                        this.tool.SetShowOnSmartTipsStatus(this.tcc.cbxShowInSmartTips.Checked);
                    }

                    ((AnimationDesignGraphicWindow)(this.form.graphicWindow)).ShowSmartTips(true, true);
                }
            }

            /// <summary>
            /// Restores default hotkeys on the tool itself without touching the labels;
            /// btnReset_Click closes the form right after calling it.
            /// </summary>
            public void Reset()
            {
                if (this.tool != null)
                {
                    this.tool.ResetHotKeys();
                }
            }

            private bool SetKey(Control control, string strKey)
            {
                return this.SetKey(control, strKey, null);
            }

            private bool SetKeyCombo(ArrayList strKeys)
            {
                return this.SetKey(null, null, strKeys);
            }

            /// <summary>
            /// Sets keys through the dialog callbacks. It warns first for tools that discourage
            /// changes, writes one label or all four, checks other rows for the same key set, warns
            /// again when the keys differ from the originals, and then applies. Any refusal
            /// restores the four old label texts and returns false.
            /// </summary>
            private bool SetKey(Control control, string strKey, ArrayList strKeys)
            {
                if (this.tool != null && this.tool.IsHotKeyCustomizedNotRecommended())
                {
                    string originalKey = this.tool.GetOriginalHotKeyString();
                    string str = "The change of this tool's hotkey is not recommended unless you have to, "
                        + tool.GetToolName() + ". Its default key is: " + originalKey + "\r\nDo you still want to continue?";
                    if (System.Windows.Forms.DialogResult.No == MessageBox.Show(str, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    {
                        return false;
                    }
                }

                string oldlbl1 = tcc.lblKey1.Text;
                string oldlbl2 = tcc.lblKey2.Text;
                string oldlbl3 = tcc.lblKey3.Text;
                string oldlbl4 = tcc.lblKey4.Text;

                // A single-key call writes only the clicked label. A combo call blanks all four
                // and fills them in order, ignoring keys past the fourth.
                if (control != null)
                {
                    control.Text = strKey;
                }
                else
                {
                    tcc.lblKey1.Text = string.Empty;
                    tcc.lblKey2.Text = string.Empty;
                    tcc.lblKey3.Text = string.Empty;
                    tcc.lblKey4.Text = string.Empty;

                    for (int i = 0; i < Math.Min(4, strKeys.Count); i++)
                    {
                        if (i == 0)
                        {
                            tcc.lblKey1.Text = (string)strKeys[i];
                        }
                        else if (i == 1)
                        {
                            tcc.lblKey2.Text = (string)strKeys[i];
                        }
                        else if (i == 2)
                        {
                            tcc.lblKey3.Text = (string)strKeys[i];
                        }
                        else if (i == 3)
                        {
                            tcc.lblKey4.Text = (string)strKeys[i];
                        }
                    }
                }

                ArrayList contradictedTools = new ArrayList();

                // Check if the hot key is used;
                ArrayList keyCheck = this.RetrieveHotKeys();
                // Two rows conflict when their key sets are equal regardless of order: [Ctrl,S]
                // matches [S,Ctrl] but not [Ctrl,Shift,S]. Other rows are read from their labels,
                // so unsaved edits count too. A row with no keys skips the check.
                if (keyCheck.Count > 0)
                {
                    foreach(ToolControlHolder tchCheck in this.form.toolControlHolders)
                    {
                        if (tchCheck != this && tchCheck.tool != null)
                        {
                            bool sameCombination = false;
                            ArrayList otherKeys = tchCheck.RetrieveHotKeys();
                            if (keyCheck.Count == otherKeys.Count)
                            {
                                sameCombination = true;
                                foreach (Keys key in keyCheck)
                                {
                                    if (!otherKeys.Contains(key))
                                    {
                                        sameCombination = false;
                                        break;
                                    }
                                }
                            }
                            if (sameCombination)
                            {
                                contradictedTools.Add(tchCheck.tool);
                            }
                        }
                    }
                }

                // Each conflicting tool is listed as "group  >  name". Anything but OK in the info
                // dialog undoes the label change.
                if (contradictedTools.Count > 0)
                {
                    string infoStr = "The key combination has been used by the following tools:\r\n\r\n";
                    foreach (ITool tool in contradictedTools)
                    {
                        infoStr += tool.GetGroupName() + "  >  " + tool.GetToolName() + "\r\n";
                    }

                    HotKeyContradictInfoDialog dialog = new HotKeyContradictInfoDialog(infoStr, 
                        this.form.graphicWindow, null);
                    if (DialogResult.OK != this.form.graphicWindow.ShowDialog(dialog))
                    {
                        tcc.lblKey1.Text = oldlbl1;
                        tcc.lblKey2.Text = oldlbl2;
                        tcc.lblKey3.Text = oldlbl3;
                        tcc.lblKey4.Text = oldlbl4;
                        return false;
                    }
                }

                // For tools flagged isHotKeyCustomizedNotRecommended, the new keys count as
                // original only when the count matches hotKeysOriginal and every key is found in
                // it, in any order.
                if (tool != null && tool is ShortCutOperation)
                {
                    ShortCutOperation tool1 = (ShortCutOperation)tool;
                    if (tool1.isHotKeyCustomizedNotRecommended)
                    {
                        bool usingOriginalKey = false;
                        if (keyCheck.Count == tool1.hotKeysOriginal.Count)
                        {
                            usingOriginalKey = true;
                            foreach (Keys key in keyCheck)
                            {
                                bool found = false;
                                foreach (object obj in tool1.hotKeysOriginal)
                                {
                                    if ((Keys)obj == key)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    usingOriginalKey = false;
                                    break;
                                }
                            }
                        }

                        if (!usingOriginalKey)
                        {
                            if (DialogResult.Yes != MessageBox.Show("It is recommended that not to change this tool's hotkey unless you have to. Its defualt hotkey appears in multiple tooltips. Change its hotkey will cause confusing/misleading in related tooltips.\r\n\r\nDo you still want to proceed?",
                                                                    tool1.toolName,
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Question))
                            {
                                tcc.lblKey1.Text = oldlbl1;
                                tcc.lblKey2.Text = oldlbl2;
                                tcc.lblKey3.Text = oldlbl3;
                                tcc.lblKey4.Text = oldlbl4;
                                return false;
                            }
                        }
                    }
                }

                // Every check passed, so the tool is updated at once and the form records an
                // unsaved change.
                this.Apply();
                this.form.changed = true;
                return true;
            }
        }

        /// <summary>
        /// Rebuilds every row from arTools. It clears the panel, holder list, combo and table,
        /// sorts each group by name, and creates a header and then its rows for each non-empty
        /// group. Each group's controls go into panel2 with one AddRange. Finally it opens the
        /// selected tool's group, lays the rows out and disposes saved controls that were not
        /// reused.
        /// </summary>
        private void BuildContents(ArrayList arTools)
        {
            this.panel2.Controls.Clear();
            this.toolControlHolders.Clear();
            this.cmbxToolGroup.Items.Clear();
            this.groupIndex_tch_table.Clear();

            foreach (ArrayList arSub in arTools)
            {
                arSub.Sort(new ShortCutOpSortByNameClass());
            }

            int groupIndex = 0;
            // Every header gets this same color; tempGroupColor is a copy of it.
            Color groupColor = Color.WhiteSmoke;

            this.tchGroupCombinedTools = null;
            string groupName = null;
            foreach (ArrayList ar in arTools)
            {
                if (ar.Count > 0)
                {
                    ArrayList controlsForPanel = new ArrayList();
                    // The first tool's group name names the whole sublist, so each sublist is
                    // assumed to hold a single group.
                    string tempGN = ((ITool)ar[0]).GetGroupName();
                    groupName = tempGN;

                    Color tempGroupColor = groupColor;
                    ToolControlHolder tchGroup = null;
                    // Children refers to child ToolControlHolder;
                    ArrayList children = new ArrayList();
                    // Index -1 creates the header before the rows, so tchGroup exists when the
                    // first row is linked to it.
                    for (int i = -1; i < ar.Count; i++)
                    {
                        ToolControlHolder tch = null;
                        ToolCustomizeControl tcc;
                        if (i == -1)
                        {
                            // -1 is for group controls;
                            this.CreateGroupToolControlHolder(groupIndex, tempGN, tempGroupColor, false, out tch, out tcc);
                            tchGroup = tch;
                            if (tempGN == OperationCustomizeFormDerived.combinedToolGroupName)
                            {
                                this.tchGroupCombinedTools = tch;
                            }
                            controlsForPanel.Add(tcc);
                        }
                        else
                        {
                            // Tools hidden from the list get no holder, no control and no children
                            // entry; continue also skips the add to toolControlHolders.
                            if (!((ITool)(ar[i])).CanShowInCustomizeList())
                            {
                                continue;
                            }
                            this.CreateToolControlHolder((ITool)(ar[i]), children, tchGroup, groupIndex, false, out tch, out tcc);
                            controlsForPanel.Add(tcc);                            
                        }
                        this.toolControlHolders.Add(tch);
                        // Reselects the tool named by toolGroupName and toolIDName; if several
                        // rows match, the last one stays selected.
                        if (tch.tool != null && tch.tool.GetGroupName() == toolGroupName
                            && tch.tool.GetToolIDName() == toolIDName)
                        {
                            this.SelectedToolControlHolder = tch;
                        }
                    }

                    Control[] controlsToAdd = new Control[controlsForPanel.Count];
                    for (int i = 0; i < controlsForPanel.Count; i++)
                    {
                        controlsToAdd[i] = (Control)controlsForPanel[i];
                    }
                    this.panel2.Controls.AddRange(controlsToAdd);

                    if (tchGroup != null)
                    {
                        tchGroup.children = children;
                    }

                    // groupIndex rises only when a header was made, and each header adds one combo
                    // item, so groupIndex equals the combo index that the selection setter writes.
                    groupIndex++;
                }
                else if (groupName == "Bars")
                {
                    // if there is no composite tools, still need to add the group
                    ToolControlHolder tchGroup = null;
                    ToolCustomizeControl tccTitle;
                    // An empty sublist right after the "Bars" group becomes a composite header
                    // with no rows. It goes straight into panel2, since no AddRange follows, and
                    // groupName changes so a second empty sublist adds no second header.
                    CreateGroupToolControlHolder(groupIndex, OperationCustomizeFormDerived.combinedToolGroupName,
                        groupColor, true, out tchGroup, out tccTitle);
                    this.toolControlHolders.Add(tchGroup);
                    this.tchGroupCombinedTools = tchGroup;
                    groupName = OperationCustomizeFormDerived.combinedToolGroupName;
                    groupIndex++;
                }
            }

            // The new, clone and delete paths dereference tchGroupCombinedTools, so an empty
            // composite header is added when no group supplied one.
            if (this.tchGroupCombinedTools == null)
            {
                // This could happen when showing composite tool assignment in stream lined tools.
                ToolControlHolder tchGroup = null;
                ToolCustomizeControl tccTitle;
                CreateGroupToolControlHolder(groupIndex, OperationCustomizeFormDerived.combinedToolGroupName,
                    groupColor, true, out tchGroup, out tccTitle);
                this.toolControlHolders.Add(tchGroup);
                this.tchGroupCombinedTools = tchGroup;
            }

            if (selectedToolControlHolder != null)
            {
                // Expand the group of the selected tch;
                selectedToolControlHolder.parent.Collapsed = false;
            }
            LayoutControlHolders();

            // Saved holders that CreateToolControlHolder reused were removed from this list, so
            // only the controls of tools that disappeared are disposed.
            if (this.toolControlHoldersSave != null)
            {
                foreach (ToolControlHolder tch in this.toolControlHoldersSave)
                {
                    tch.tcc.Dispose();
                }
            }
            this.toolControlHoldersSave = new ArrayList();

            if (isForToolSelection)
            {
                toolCustomizeControls2.Clear();
            }
            else
            { 
                toolCustomizeControls.Clear();
            }
        }

        /// <summary>
        /// Builds or reuses the holder for one tool. A saved holder whose tool is the same object
        /// is taken, with its control, out of toolControlHoldersSave; otherwise a new holder and
        /// control are made, stripped down in selection mode. The holder is linked under tchGroup
        /// and gets its tool, and handlers are attached only to new controls.
        /// </summary>
        private void CreateToolControlHolder(ITool tool, ArrayList children, ToolControlHolder tchGroup, int groupIndex, bool canAddToPanel,
            out ToolControlHolder tch, out ToolCustomizeControl tcc)
        {
            bool createdBySave = false;
            if (isForToolSelection)
            {
                if (toolCustomizeControls2.Count > 0)
                {
                    toolCustomizeControls2.RemoveAt(0);
                }
            }
            else
            {
                if (toolCustomizeControls.Count > 0)
                {
                    toolCustomizeControls.RemoveAt(0);
                }
            }

            tch = null;
            tcc = null;

            if (this.toolControlHoldersSave != null)
            {
                // If there is a saved tcc for the tool, reuse it.
                foreach (ToolControlHolder tchCheck in this.toolControlHoldersSave)
                {
                    if (tchCheck.tool == tool)
                    {
                        tch = tchCheck;
                        tcc = tchCheck.tcc;
                        createdBySave = true;
                        this.toolControlHoldersSave.Remove(tch);
                        break;
                    }
                }
            }
            
            if (tcc == null)
            {
                tch = new ToolControlHolder(this);
                tcc = new ToolCustomizeControl(this);
                if (isForToolSelection)
                {
                    tcc.RemoveControls();
                }
            }

            tch.groupIndex = groupIndex;
            children.Add(tch);
            tch.parent = tchGroup;
            // Rows never have children; only headers use that list.
            tch.children = null;
            if (canAddToPanel)
            {
                this.panel2.Controls.Add(tcc);
            }
            tch.tcc = tcc;
            tch.originalYPos = tcc.Location.Y;
            // Must follow the tcc assignment, because the tool setter writes into tcc's labels and
            // combo.
            tch.tool = tool;
            
            if (!createdBySave)
            {
                tch.SetControlEvents();
            }

            // Selection mode disables everything but the name label, so rows can be picked but not
            // edited.
            if (isForToolSelection)
            {
                foreach (Control control in tcc.Controls)
                {
                    if (control != tcc.lblOperationName)
                    {
                        control.Enabled = false;
                    }
                }
                if (!createdBySave)
                {
                    tch.SetControlEvents2();
                }
            }
            else if (!createdBySave)
            {
                tch.SetControlEvents2();
            }

            if (!createdBySave)
            {
                tch.SetSelectionEvent();
            }
        }

        /// <summary>
        /// Creates a header holder with a null tool, which also adds a combo item and maps that
        /// item's index to the header. SetSelectionEvent sees the null tool and attaches the
        /// header's double-click and right-click handlers.
        /// </summary>
        private void CreateGroupToolControlHolder(int groupIndex, string groupName, Color groupColor, bool canAddToPanel, out ToolControlHolder tch, out ToolCustomizeControl tcc)
        {
            tch = new ToolControlHolder(this);
            tch.groupIndex = groupIndex;
            tch.parent = null;
            tcc = new ToolCustomizeControl(this);
            if (canAddToPanel)
            {
                this.panel2.Controls.Add(tcc);
            }
            tch.tcc = tcc;
            tch.originalYPos = tcc.Location.Y;
            
            tcc.SetAsTitleStyle(groupName, groupColor);
            tch.isTitleStyle = true;

            this.cmbxToolGroup.Items.Add(groupName);
            this.groupIndex_tch_table[this.cmbxToolGroup.Items.Count - 1] = tch;

            tch.SetSelectionEvent();
        }
        
        /// <summary>
        /// Reacts only when the combo has focus, so the selection setter's own writes to
        /// SelectedIndex do nothing here. A missing key or index -1 reads null from the Hashtable
        /// and is skipped. Otherwise every group collapses, the chosen header is scrolled into view
        /// and opened.
        /// </summary>
        private void cmbxToolGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxToolGroup.ContainsFocus && groupIndex_tch_table[cmbxToolGroup.SelectedIndex] != null)
            {
                this.CollapseAll();
                ToolControlHolder tch = (ToolControlHolder)groupIndex_tch_table[cmbxToolGroup.SelectedIndex];
                this.EnsureVisible(tch);
                this.ToggleCollapse(tch);
            }
        }

        
        private void panel1_SizeChanged(object sender, EventArgs e)
        {
            this.LayoutControlPanel();
        }

        /// <summary>
        /// Group and ID names of the tool selected at the last close; a later instance opened with
        /// a null group name selects that tool again.
        /// </summary>
        static string toolGroupNamePrev;
        static string toolIDNamePrev;
        private Form intialForm;
        private Cursor intialFormCursor;
        private Cursor mainFormCurosr;

        /// <summary>
        /// Runs on every close except after an import. It remembers the selected tool, and in
        /// customize mode with unsaved edits asks Yes, No or Cancel. Cancel keeps the form open,
        /// Yes saves, No restores the snapshots. The scroll position is then stored and listeners
        /// are notified.
        /// </summary>
        private void OperationCustomizeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.closingOnImporting)
            {
            
            if (this.selectedToolControlHolder != null && this.selectedToolControlHolder.tool != null)
            {
                OperationCustomizeFormDerived.toolGroupNamePrev = this.selectedToolControlHolder.tool.GetGroupName();
                OperationCustomizeFormDerived.toolIDNamePrev = this.selectedToolControlHolder.tool.GetToolIDName();
            }

            // OK, Cancel, export and reset all set changed to false before closing, so the prompt
            // appears only when the form is closed some other way with edits still pending.
            if (!isForToolSelection && changed)
            {
                DialogResult res = MessageBox.Show("Settings have been modified, do you want to save the changes?",
                    "Shortcut Customizing", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (res == DialogResult.Yes)
                {
                    this.SaveSettings();
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Edits were already written into the tools by Apply, so "No" has to roll them
                    // back to the snapshots taken in the constructor.
                    this.CancelChanges();
                }
            }

            scrollPosPrev = this.vScrollBar1.Value;
            if (onHotkeyChanged != null)
            {
                onHotkeyChanged();
            }
            }
        }

        /// <summary>
        /// Refreshes smart tips after any close, so they show the final hotkey state.
        /// </summary>
        private void OperationCustomizeFormDerived_FormClosed(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).ShowSmartTips(true, true);
        }

        public void OnToolNameChanged()
        {
            if (this.toolControlHolders != null)
            {
                foreach (ToolControlHolder tch in this.toolControlHolders)
                {
                    tch.UpdatNameLabel();
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the graphic window's current tools while keeping the selection,
        /// scroll position and existing row controls. Current holders are handed to BuildContents
        /// for reuse, and the selected tool's names steer reselection.
        /// </summary>
        public void OnToolContentsChanged()
        {
            this.toolControlHoldersSave = new ArrayList();
            if (this.toolControlHolders != null)
            {
                foreach (ToolControlHolder tch in this.toolControlHolders)
                {
                    this.toolControlHoldersSave.Add(tch);
                }
            }
            
            int oldValue = this.vScrollBar1.Value;
            if (this.selectedToolControlHolder != null)
            {
                this.toolGroupName = this.selectedToolControlHolder.tool.GetGroupName();
                this.toolIDName = this.selectedToolControlHolder.tool.GetToolIDName();
            }
            // Clearing the selection first restores the old row's color before its control may be
            // reused.
            this.SelectedToolControlHolder = null;

            ArrayList arts = new ArrayList();
            ((AnimationDesignGraphicWindow)this.graphicWindow).RetrieveAllTools(arts);
            this.arTools = arts;
            this.BuildContents(arts);
            // The old scrollbar value is put back after the rebuild, then LayoutControlPanel maps
            // it onto the new content height.
            this.vScrollBar1.Value = oldValue;
            this.LayoutControlPanel();

            // The reselected row is reloaded from its tool, because a reused control may still
            // show old values.
            foreach (ToolControlHolder tch in this.toolControlHolders)
            {
                if (tch.tool != null && tch.tool.GetGroupName() == this.toolGroupName
                    && tch.tool.GetToolIDName() == this.toolIDName)
                {
                    tch.UpdatNameLabel();
                }
            }
        }

        /// <summary>
        /// Matches on group and ID name. When nothing matches the selection is cleared and the help
        /// text shown; otherwise the tool's group is opened if collapsed and scrolled into view.
        /// </summary>
        public void SelectTool(string toolGroupName, string toolName)
        {
            ToolControlHolder tchCheckSelected = null;
            foreach (ToolControlHolder tch in this.toolControlHolders)
            {
                if (tch.tool != null && tch.tool.GetGroupName() == toolGroupName && tch.tool.GetToolIDName() == toolName)
                {
                    tchCheckSelected = tch;
                    break;
                }
            }
            this.SelectedToolControlHolder = tchCheckSelected;
            if (this.selectedToolControlHolder != null)
            {
                if (this.selectedToolControlHolder.parent.Collapsed)
                {
                    this.ToggleCollapse(this.selectedToolControlHolder.parent);
                }
                EnsureVisible();
            }
        }

        /// <summary>
        /// The tool of the highlighted row, or null; callers read it after the dialog returns OK in
        /// selection mode.
        /// </summary>
        public ITool SelectedTool
        {
            get
            {
                if (selectedToolControlHolder != null)
                {
                    return selectedToolControlHolder.tool;
                }
                return null;
            }
        }

        /// <summary>
        /// Restores the previous row's saved color, saves and highlights the new row's color,
        /// points the group combo at its groupIndex, and shows the tool's name and description.
        /// With null or a header, the description box shows the usage help instead.
        /// </summary>
        private ToolControlHolder SelectedToolControlHolder
        {
            get
            {
                return selectedToolControlHolder;
            }
            set
            {
                if (selectedToolControlHolder != null)
                {
                    this.selectedToolControlHolder.tcc.BackColor = this.selectedToolControlHolder.backColor;
                }
                this.selectedToolControlHolder = value;
                if (value != null)
                {
                    this.selectedToolControlHolder.backColor = this.selectedToolControlHolder.tcc.BackColor;
                    this.selectedToolControlHolder.tcc.BackColor = HighlightColor;
                    cmbxToolGroup.SelectedIndex = value.groupIndex;
                }

                if (value != null && value.tool != null)
                {
                    this.richTxtToolDescription.Text = value.tool.GetToolName() + ":    " + value.tool.GetDescription();
                }
                else
                {
                    this.richTxtToolDescription.Text 
                        = "(To open this form from a main menu item, press down 'End' key on keyboard, then open the main menu and click the menu item. The tool related to that menu item will be selected automatically.)";
                    this.richTxtToolDescription.Text 
                        += "(To open this form from a tool bar item, press down 'End' key on keyboard and click the bar item. The tool related to that bar item will be selected automatically.)";
                    this.richTxtToolDescription.Text +="\n(To open this form from SmartTips, right click a command hotkey label.)";
                    this.richTxtToolDescription.Text +="\n(If a tools name ends with '#', it means the redirect hot key can be used with that tool's hot key to perform a similar or opposite action. Default redirect hotkey is Caps Lock.)";                    
                }
            }
        }

        /// <summary>
        /// The dark scheme blends DeepSkyBlue toward Black with ColorOperator.Lerp at 0.3; the
        /// light scheme uses LightSkyBlue.
        /// </summary>
        private static Color HighlightColor
        {
            get
            {
                if (GraphicForm.IsDarkScheme)
                {
                    return LanlaNor.ColorOperator.Lerp(Color.DeepSkyBlue, Color.Black, 0.3f);
                }
                else
                {
                    return Color.LightSkyBlue;
                }
            }
        }

        /// <summary>
        /// Detects a double-click by hand: a second left press on the same control less than 0.3
        /// apart on DXUtil's absolute timer. In selection mode that confirms; in customize mode it
        /// toggles the selected row's group. This handler is attached before the selection handler,
        /// so on the second press the row is already selected from the first.
        /// </summary>
        private void lblOperationName_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (sender == this.prevClickCtrl && Math.Abs(this.prevClickTime - DXUtil.Timer(DirectXTimer.GetAbsoluteTime)) < 0.3f)
                {
                    if (this.isForToolSelection)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        this.ToggleCollapse(this.selectedToolControlHolder);
                    }
                }
                else
                {
                    // The first press of a pair only records the control and time; a later quick
                    // press on the same control counts as the second.
                    this.prevClickCtrl = (Control)sender;
                    this.prevClickTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                }
            }
        }

        private Control prevClickCtrl = null;
        private float prevClickTime = 0;

        /// <summary>
        /// Writes a readable list of every group and its listed tools. Each tool becomes one line
        /// of the form "  [A B]  LMB  --Name"; keys are joined by single spaces, and a mouse button
        /// outside the five named ones adds no text. Tools hidden from the list are left out,
        /// though their group header is still written.
        /// </summary>
        protected override void btnExportToTextFile_Click(object sender, EventArgs e)
        {
            string fileExtension = ".txt";
            MySaveFileDialog fileDialog = new MySaveFileDialog(true, AbstractGraphicWindow.ProdName + "_HotKeySettings", this.graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), fileExtension + " files (*" + fileExtension + ")|*" + fileExtension, 0, false);
            if (fileDialog.ShowMyDialog() == DialogResult.OK)
            {
                try
                {
                    string filename = AnimationStorer.CorrectFileName(fileDialog.FileName, fileExtension);
                    string tabSpace = "  ";
                    StreamWriter sw = new StreamWriter(filename);
                    sw.WriteLine("");
                    sw.WriteLine(tabSpace + AbstractGraphicWindow.ProdName + "_HotKeySettings");
                    sw.WriteLine(tabSpace + "------------------------");
                    sw.WriteLine("");

                    foreach (ArrayList arSub in arTools)
                    {
                        if (arSub.Count > 0)
                        {
                            string tempGN = ((ITool)arSub[0]).GetGroupName();
                            for (int i = -1; i < arSub.Count; i++)
                            {
                                if (i == -1)
                                {
                                    sw.WriteLine("");
                                    sw.WriteLine(tabSpace + "--" + tempGN);
                                }
                                else
                                {
                                    ITool tool = (ITool)arSub[i];
                                    if (tool.CanShowInCustomizeList())
                                    {
                                        string strLine = tabSpace;

                                        ArrayList hotKeys = tool.GetHotKeys();
                                        strLine += "[";
                                        for (int j = 0; j < hotKeys.Count; j++)
                                        {
                                            Keys key = (Keys)hotKeys[j];
                                            if (j > 0)
                                            {
                                                strLine = strLine + " " + KeyboardControler.GetKeyShortName(key);
                                            }
                                            else
                                            {
                                                strLine += KeyboardControler.GetKeyShortName(key);
                                            }
                                        }
                                        strLine += "]";

                                        MouseButtons mb = tool.GetMouseButton();
                                        switch (mb)
                                        {
                                            case MouseButtons.Left:
                                                strLine += "  LMB";
                                                break;
                                            case MouseButtons.Middle:
                                                strLine += "  MMB";
                                                break;
                                            case MouseButtons.Right:
                                                strLine += "  RMB";
                                                break;
                                            case MouseButtons.XButton1:
                                                strLine += "  X1MB";
                                                break;
                                            case MouseButtons.XButton2:
                                                strLine += "  X2MB";
                                                break;
                                        }

                                        strLine += "  ";
                                        strLine = strLine + "--" + tool.GetToolName();
                                        sw.WriteLine(strLine);
                                    }
                                }
                            }
                        }
                    }
                    sw.Close();
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    MessageBox.Show("Failed to write to file.");
                }
            }
        }
        /// <summary>
        /// Sets the base form's FileName and Exporting, clears changed so closing does not prompt,
        /// calls the delegate in export mode and closes with OK.
        /// </summary>
        protected override void btnExport_Click(object sender, EventArgs e)
        {
            string fileExtension = ".xml";
            MySaveFileDialog fileDialog = new MySaveFileDialog(true, AbstractGraphicWindow.ProdName + "_HotKeySettings", this.graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), fileExtension + " files (*" + fileExtension + ")|*" + fileExtension, 0, false);
            if (fileDialog.ShowMyDialog() == DialogResult.OK)
            {
                this.FileName = AnimationStorer.CorrectFileName(fileDialog.FileName, fileExtension);
                this.Exporting = true;
                changed = false;
                if (this.saveHotkeySettings != null)
                {
                    this.saveHotkeySettings(this.FileName, true, false);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Sets FileName and Importing and calls the delegate in import mode. closingOnImporting
        /// then makes the Closing handler skip its prompt and bookkeeping.
        /// </summary>
        protected override void btnImport_Click(object sender, EventArgs e)
        {
            MyOpenFileDialog fileDialog = new MyOpenFileDialog(true, this.graphicWindow, null, true,
                AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml", 0, false, false);
            if (System.Windows.Forms.DialogResult.OK == fileDialog.ShowMyDialog())
            {
                this.FileName = fileDialog.FileName;
                this.Importing = true;
                changed = false;
                if (this.saveHotkeySettings != null)
                {
                    this.saveHotkeySettings(fileDialog.FileName, false, true);
                }
                this.closingOnImporting = true;
                this.Close();
            }
        }

        /// <summary>
        /// In selection mode OK needs a highlighted row. In customize mode it asks for
        /// confirmation, applies and persists every row, and closes with OK.
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            if (isForToolSelection)
            {
                if (this.selectedToolControlHolder != null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                if (DialogResult.Yes == MessageBox.Show("Are you sure you want to apply the changes made?", "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    this.SaveSettings();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Rolls every tool back to its snapshot and clears changed before closing, so the Closing
        /// handler does not prompt.
        /// </summary>
        protected override void btnCancel_Click(object sender, EventArgs e)
        {
            this.CancelChanges();
            this.changed = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Restores each tool and its representingOperations from the snapshots taken in the
        /// constructor; header rows are skipped.
        /// </summary>
        private void CancelChanges()
        {
            foreach (ToolControlHolder tch in this.toolControlHolders)
            {
                if (tch.tool != null)
                {
                    tch.tool.RestoreFromSaveStates();
                    if (((ShortCutOperation)tch.tool).representingOperations != null)
                    {
                        foreach (ShortCutOperation representingTool in ((ShortCutOperation)tch.tool).representingOperations)
                        {
                            representingTool.RestoreFromSaveStates();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls Apply on every holder, including rows the user never touched, then persists
        /// through the delegate with no file name, and clears changed.
        /// </summary>
        private void SaveSettings()
        {
            for (int i = 0; i < this.toolControlHolders.Count; i++)
            {
                ((ToolControlHolder)this.toolControlHolders[i]).Apply();
            }
            if (this.saveHotkeySettings != null)
            {
                this.saveHotkeySettings(null, false, false);
            }
            changed = false;
        }

        /// <summary>
        /// After confirmation, only the hotkeys of every tool are reset to defaults through
        /// ResetHotKeys; the form then closes with OK without calling SaveSettings.
        /// </summary>
        protected override void btnReset_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to reset all settings?", "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                for (int i = 0; i < this.toolControlHolders.Count; i++)
                {
                    ((ToolControlHolder)this.toolControlHolders[i]).Reset();
                }
                changed = false;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        protected override void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes panel2's offset from the new scrollbar value before the base handler runs.
        /// </summary>
        protected override void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            this.LayoutControlPanel();
            base.vScrollBar1_ValueChanged(sender, e);
        }

        protected override void ToolCustomizeForm_Load(object sender, EventArgs e)
        {
            base.ToolCustomizeForm_Load(sender, e);
        }

        /// <summary>
        /// Scrollbar value saved by the Closing handler and restored by the next instance's
        /// constructor.
        /// </summary>
        static int scrollPosPrev = 0;
        /// <summary>
        /// Scrolls one row height per wheel event, and only when panel2 is taller than the panel1
        /// viewport. A positive delta moves the content down, toward the top of the list.
        /// </summary>
        protected override void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (panel2.Height - panel1.Height > 0)
            {
                int num = yIncreasement;
                if (e.Delta < 0)
                {
                    num = -num;
                }
                this.ScrollList(num);
            }
        }

        private void ToggleCollapseAll()
        {
            bool startCollapse = false;
            foreach (ToolControlHolder tchCheck in toolControlHolders)
            {
                if (tchCheck.parent == null && !tchCheck.Collapsed)
                {
                    startCollapse = true;
                    break;
                }
            }
            foreach (ToolControlHolder tch in this.toolControlHolders)
            {
                if (tch.parent == null)
                {
                    tch.Collapsed = startCollapse;
                }
            }
            this.LayoutControlHolders();
            this.LayoutControlPanel();
            if (this.selectedToolControlHolder != null && this.selectedToolControlHolder.parent.Collapsed)
            {
                this.SelectedToolControlHolder = null;
            }
        }

        /// <summary>
        /// If any header is open, every header is collapsed; otherwise nothing changes. After the
        /// relayout, a selection whose group is now hidden is cleared.
        /// </summary>
        private void CollapseAll()
        {
            bool startCollapse = false;
            foreach (ToolControlHolder tchCheck in toolControlHolders)
            {
                if (tchCheck.parent == null && !tchCheck.Collapsed)
                {
                    startCollapse = true;
                    break;
                }
            }
            if (startCollapse)
            {
                foreach (ToolControlHolder tch in this.toolControlHolders)
                {
                    if (tch.parent == null)
                    {
                        tch.Collapsed = startCollapse;
                    }
                }
            }
            this.LayoutControlHolders();
            this.LayoutControlPanel();
            if (this.selectedToolControlHolder != null && this.selectedToolControlHolder.parent.Collapsed)
            {
                this.SelectedToolControlHolder = null;
            }
        }

        /// <summary>
        /// If any header is closed, every header is opened; the layout is redone either way.
        /// </summary>
        private void ExpandAll()
        {
            bool startExpand = false;
            foreach (ToolControlHolder tchCheck in toolControlHolders)
            {
                if (tchCheck.parent == null && tchCheck.Collapsed)
                {
                    startExpand = true;
                    break;
                }
            }
            if (startExpand)
            {
                foreach (ToolControlHolder tch in this.toolControlHolders)
                {
                    if (tch.parent == null)
                    {
                        tch.Collapsed = !startExpand;
                    }
                }
            }
            this.LayoutControlHolders();
            this.LayoutControlPanel();
            if (this.selectedToolControlHolder != null && this.selectedToolControlHolder.parent.Collapsed)
            {
                this.SelectedToolControlHolder = null;
            }
        }

        /// <summary>
        /// Toggles the group of a row or header while keeping its header at the same height on
        /// screen. Example: header at 300 in panel2 with panel2 at -200 sits at 100. A collapse
        /// that shrinks content shifts panel2 to -150, so the header moves by 50. The scrollbar is
        /// then recomputed so panel2 returns to -200.
        /// </summary>
        private void ToggleCollapse(ToolControlHolder tch)
        {
            if (tch != null)
            {
                if (tch.parent != null)
                {
                    tch = tch.parent;
                }

                int oldControlHolderY = tch.Location.Y + this.panel2.Location.Y;

                tch.Collapsed = !tch.Collapsed;
                
                this.LayoutControlHolders();
                this.LayoutControlPanel();

                if (this.selectedToolControlHolder != null && this.selectedToolControlHolder.parent.Collapsed)
                {
                    this.SelectedToolControlHolder = null;
                }

                int controlHolderYChanges = tch.Location.Y + this.panel2.Location.Y - oldControlHolderY;
                float lowPercent = -(this.panel2.Location.Y - controlHolderYChanges) / (float)(this.backGroundHeight - this.panel1.Height);
                int newValue = (int)((this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1) * lowPercent + 0.5f);
                this.vScrollBar1.Value = Math.Max(this.vScrollBar1.Minimum,
                    Math.Min(this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1, newValue));
                this.LayoutControlPanel();
            }
        }

        private int backGroundHeight;
        /// <summary>
        /// Stacks the visible holders from the top. Headers sit 2 below the running position and
        /// advance height + margin + 4; rows advance height + margin. Example with margin 1: a
        /// 20-high header lands at 3 and the next row starts at 26. panel2's height becomes the
        /// total plus 2 * margin + 10.
        /// </summary>
        private void LayoutControlHolders()
        {
            int currPosY = margin;
            foreach (ToolControlHolder tch in this.toolControlHolders)
            {
                if (tch.parent != null && tch.parent.Collapsed)
                {
                    tch.Visible = false;
                }
                else
                {
                    tch.Visible = true;
                    if (tch.parent == null)
                    {
                        tch.Location = new Point(0, currPosY + 2);
                        currPosY += tch.Height + margin + 4;
                    }
                    else
                    {
                        tch.Location = new Point(0, currPosY);
                        currPosY += tch.Height + margin;
                    }
                    // Ends up holding the last visible row's step, which the mouse wheel uses as
                    // its scroll amount.
                    yIncreasement = tch.Height + margin;
                }
            }

            this.backGroundHeight = currPosY + 2 * margin + 10; //+10 is just for safty.
            this.panel2.Height = this.backGroundHeight; 
        }

        /// <summary>
        /// Moves panel2 up by the scrolled share of the overflow. Example: content 1000 and
        /// viewport 400 give diffY 600; Maximum 100 and LargeChange 10 give a range of 91. Value 45
        /// gives 0.4945, so opLocY is 297 and panel2.Y becomes -297. Content shorter than the
        /// viewport keeps panel2 at 0.
        /// </summary>
        private void LayoutControlPanel()
        {
            int diffY = this.backGroundHeight - this.panel1.Height;
            // Assuming the following relationship:
            // opLocY / diffY = vScrollBar1.Value / (Maximum - LargeChange + 1)
            float perSelected;
            if (this.vScrollBar1.Maximum > this.vScrollBar1.LargeChange)
            {
                perSelected = (float)this.vScrollBar1.Value / (this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1);
            }
            else
            {
                perSelected = 0;
            }
            int opLocY = (int)(diffY * perSelected + 0.5f);
            // Layout is suspended on the form, panel1 and every row while panel2 moves, then
            // resumed.
            this.SuspendLayout();
            this.panel1.SuspendLayout();
            for (int i = 0; i < this.toolControlHolders.Count; i++)
            {
                ((ToolControlHolder)this.toolControlHolders[i]).tcc.SuspendLayout();
            }
            if (opLocY > 0)
            {
                this.panel2.Location = new Point(0, -opLocY);
            }
            else
            {
                this.panel2.Location = new Point(0, 0);
            }
            this.ResumeLayout();
            this.panel1.ResumeLayout();
            for (int i = 0; i < this.toolControlHolders.Count; i++)
            {
                ((ToolControlHolder)this.toolControlHolders[i]).tcc.ResumeLayout();
            }
        }

        /// <summary>
        /// Scrolls toward the top by two thirds of the viewport, 200 pixels for a 300-high panel1;
        /// Down uses the negative amount.
        /// </summary>
        protected override void btnMoveUp_Click(object sender, EventArgs e)
        {
            this.ScrollList((int)(this.panel1.Height * 2 / 3f));
        }

        protected override void btnMoveDown_Click(object sender, EventArgs e)
        {
            this.ScrollList(-(int)(this.panel1.Height * 2 / 3f));
        }

        private void EnsureVisible()
        {
            EnsureVisible(this.SelectedToolControlHolder);
        }

        /// <summary>
        /// Scrolls only when the row is partly off-screen. A row above the top is brought to one
        /// third down: with a viewport of 300, Y -50 moves by 150 to 100. A row past the bottom
        /// ends with its bottom at two thirds: Y 280 and height 30 move by -110 to 170.
        /// </summary>
        private void EnsureVisible(ToolControlHolder tch)
        {
            if (tch != null && tch.Visible)
            {
                // tch.Location.Y: is the tcc location in panel2.
                // this.panel2.Location.Y: is panel2 location in panel1
                int tchY = tch.Location.Y + this.panel2.Location.Y;
                int moveRange = 0;
                if (tchY < 0)
                {
                    moveRange = -tchY + this.panel1.Height / 3;
                }
                else if (tchY + tch.Height > this.panel1.Height)
                {
                    moveRange = this.panel1.Height - (tchY + tch.Height) - this.panel1.Height / 3;
                }
                this.ScrollList(moveRange);
            }
        }

        /// <summary>
        /// Converts a pixel move into a scrollbar value and clamps it to the valid range. Example:
        /// panel2 at -297, yMove 100, overflow 600 and range 91 give moveDist 197, value 30.
        /// LayoutControlPanel then puts panel2 at -198; the 1-pixel difference comes from rounding.
        /// </summary>
        private void ScrollList(int yMove)
        {
            if (yMove == 0)
            {
                return;
            }
            float moveDist = -(this.panel2.Location.Y + yMove);
            // Assuming the following relationship:
            // opLocY / diffY = vScrollBar1.Value / (Maximum - LargeChange + 1)
            float lowPercent = moveDist / (float)(this.backGroundHeight - this.panel1.Height);
            int newValue = (int)((this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1) * lowPercent + 0.5f);
            vScrollBar1.Value = Math.Max(vScrollBar1.Minimum,
                Math.Min(vScrollBar1.Maximum - vScrollBar1.LargeChange + 1, newValue));
            LayoutControlPanel();
        }

        private ArrayList GetUsingTools(Keys key)
        {
            ArrayList arTools = new ArrayList();
            for (int i = 0; i < this.toolControlHolders.Count; i++)
            {
                ToolControlHolder tchCheck = (ToolControlHolder)this.toolControlHolders[i];
                if (tchCheck.tool != null && tchCheck.tool.GetHotKeys().Contains(key))
                {
                    arTools.Add(tchCheck.tool);
                }
            }
            return arTools;
        }

        /// <summary>
        /// Search history shared by every instance, newest first. AddToRecentRecords replaces the
        /// whole list, and SetRecentToolSearchStrings lets callers load one.
        /// </summary>
        public static ArrayList RecentToolSearchStrings = new ArrayList();

        /// <summary>
        /// fileName is null for a plain save. exporting and importing say which button triggered
        /// the call; at most one of them is true.
        /// </summary>
        public delegate void SaveHotkeySettings(string fileName, bool exporting, bool importing);

        /// <summary>
        /// A search hit: the tool and the number of query words its toolNameInternal contains.
        /// </summary>
        class MatchedTool
        {
            public object tool;
            public int count;

            public MatchedTool(object tool, int count)
            {
                this.tool = tool;
                this.count = count;
            }
        }

        /// <summary>
        /// Orders hits by count, highest first. On equal counts a non-streamline tool comes before
        /// a BaseStreamLineBasicTool, and two of the same kind compare equal.
        /// </summary>
        class MatchedToolsSortClass : IComparer
        {
             #region IComparer Members

            public int Compare(object x, object y)
            {
                MatchedTool toolX = (MatchedTool)x;
                MatchedTool toolY = (MatchedTool)y;
                
                if (toolX.count > toolY.count)
                {
                    return -1;
                }
                else if (toolX.count < toolY.count)
                {
                    return 1;
                }
                else
                {
                    if (!(toolX.tool is BaseStreamLineBasicTool) && (toolY.tool is BaseStreamLineBasicTool))
                    {
                        return -1;
                    }
                    else if ((toolX.tool is BaseStreamLineBasicTool) && !(toolY.tool is BaseStreamLineBasicTool))
                    {
                        return 1;
                    }
                    return 0;
                }
            }

            #endregion
        }
    }
}
