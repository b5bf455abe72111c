/*
 * Hosts a dockable palette of matcap materials inside a DevExpress DockPanel. Each material unit
 * is a sphere-map file or six cube-map faces with a thumbnail, and each belongs to a named
 * MaterialGroup. Only the selected group is shown: Refresh rebuilds the single ToolGroup panel's
 * buttons so they mirror that group's unit order, and RelocateControls lays them out and applies a
 * custom scroll offset when the container's own scrolling is off. Units enter through file drops,
 * the New and Create menu items or Apply(DataSet), and Save writes them back. The Assign overloads
 * turn a unit into an env-map unit through the graphic window and attach it to scene characters or
 * to the global slot, while DisposeUnusedMatcap frees env-map units no character references.
 * Static state (active button, globally assigned unit, button size, hovered control) is shared by
 * every instance, and DoLoopCheck brings button visuals in line with the scene whenever it is
 * called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using SlimDX;
using DevExpress.XtraBars.Docking;
using System.Data.OleDb;
using System.Data;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Only one ToolGroup panel is ever created, in the constructor, and the toolGroup property
    /// always reads toolGroups[0]. Switching material groups therefore swaps the buttons inside
    /// that one panel instead of showing a panel per group, and loops over toolGroups in practice
    /// visit just this panel.
    /// </summary>
    public class MatCapControl : UserControl
    {
        public static Color BtnSelectedColor = Color.Orange;
        /// <summary>
        /// Highlight and checked colours are read live from UserToolWindowControl on every access,
        /// so a theme change there is picked up at the next repaint without copying values into
        /// this class.
        /// </summary>
        public static Color BtnHighlightColor
        {
            get { return UserToolWindowControl.BtnHighlightColor; }
        }
        public static Color BtnCheckedColor
        {
            get { return UserToolWindowControl.BtnCheckedColor; }
        }
        /// <summary>
        /// Colour of the dashed border MyCheckButton draws around buttons whose unit carries
        /// embedded file bytes while the keep-in-database menu option is checked.
        /// </summary>
        public static Color BtnFileBytesColor = Color.Red;

        /// <summary>
        /// Snapshot of the designer-built context menu items, taken in the constructor after
        /// separators are replaced. BuildMenus clears the strip and re-adds these in order,
        /// inserting one item per material group after the second snapshot entry.
        /// </summary>
        ArrayList originalMenus = new ArrayList();
        private MatCapControl.CheckableMenuStrip checkableMenuStrip;
        System.Collections.ArrayList materialGroups = new System.Collections.ArrayList();
        /// <summary>
        /// The setter of activeToolButton stores the old value here before replacing it. Both
        /// fields are static, so the active button is shared by every MatCapControl instance in the
        /// process.
        /// </summary>
        private static MatCapControl.ToolButton activeToolButtonPrev = null;
        private static MatCapControl.ToolButton activeToolButtonInternal = null;
        /// <summary>
        /// Set by every mouse press on a button; menu handlers such as rename, delete, move, copy
        /// and the assign commands act on this button rather than on whatever lies under the menu,
        /// so it must be set before they run.
        /// </summary>
        private static MatCapControl.ToolButton activeToolButton
        {
            get { return activeToolButtonInternal; }
            set { activeToolButtonPrev = activeToolButtonInternal;
                  activeToolButtonInternal = value;
               }
        }

        /// <summary>
        /// List of ToolGroup panels; index 0 is the one the toolGroup property and
        /// Refresh(ArrayList, ArrayList) work on, so the list must never be empty after
        /// construction.
        /// </summary>
        System.Collections.ArrayList toolGroups = new System.Collections.ArrayList();
        /// <summary>
        /// Maps a MaterialUnit to its ToolButton for the displayed group only. Refresh clears and
        /// refills it, so a lookup for a unit of another group yields null (Hashtable returns null
        /// for a missing key), which EnsureVisible and the focus code rely on to do nothing.
        /// </summary>
        System.Collections.Hashtable material_Btn_Table = new System.Collections.Hashtable();
        /// <summary>
        /// Maps each dynamically built group menu item (group switch, Move To, Copy To) to its
        /// MaterialGroup; BuildMenus clears it before rebuilding, so items from an older menu build
        /// stop resolving.
        /// </summary>
        System.Collections.Hashtable menu_Group_Table = new System.Collections.Hashtable();
        System.Collections.Hashtable mnu_level_table = new System.Collections.Hashtable();
        /// <summary>
        /// Menu items whose clicks should leave the context menu open; passed to CheckableMenuStrip
        /// and also used by SetMenuItemBackColor to pick the checkable background colour.
        /// </summary>
        System.Collections.ArrayList checkableMnus = new System.Collections.ArrayList();
        int selectedGroupIndex = -1;
        bool horizontalStyleInternal = true;
        DockPanel dockPanelInternal;

        /// <summary>
        /// Unscaled button size. ButtonSize below starts equal and is scaled by SetButtonSize when
        /// GUIScale is above 1; at 1.5 it becomes (int)(103.5 + 0.5) = 104 wide and (int)(114 +
        /// 0.5) = 114 high.
        /// </summary>
        static Size ButtonSizeIni = new Size(69, 76);
        /// <summary>
        /// Static, so every MatCapControl, ToolGroup text box and ToolButton geometry reads the
        /// same scaled size; it must be final before the first ToolGroup or button is built.
        /// </summary>
        static Size ButtonSize = new Size(69, 76);
        /// <summary>
        /// Fraction from 0 to 1 of the scrollable overflow, used only when the dock container's
        /// AutoScroll is off. RelocateControls turns it into a negative location of this control;
        /// SetScroll and EnsureVisible change it and clamp it to [0, 1].
        /// </summary>
        float scrollPosInternal = 0;
        float scrollPos
        {
            get { return scrollPosInternal; }
            set { scrollPosInternal = value; }
        }

        /// <summary>
        /// Upper bound in pixels for the group name box width. SetButtonSize multiplies it by
        /// GUIScale, so with scale 1.5 the bound becomes 180.
        /// </summary>
        static int maxGroupTextBoxLength = 120;

        /// <summary>
        /// Setting the panel also forwards its MouseUp and MouseDown to this control's handlers, so
        /// a right-click on empty dock area opens the same background context menu. Every
        /// assignment subscribes again, adding one more pair of handlers to the panel it is given.
        /// </summary>
        public DockPanel dockPanel
        {
            get
            {
                return dockPanelInternal;
            }
            set
            {
                dockPanelInternal = value;
                value.MouseUp += new MouseEventHandler(value_MouseUp);
                value.MouseDown += new MouseEventHandler(value_MouseDown);
            }
        }

        void value_MouseDown(object sender, MouseEventArgs e)
        {
            UserToolWindowControl_MouseDown(sender, e);
        }

        void value_MouseUp(object sender, MouseEventArgs e)
        {
            UserToolWindowControl_MouseUp(sender, e);
        }

        /// <summary>
        /// The index is found by reference search of materialGroups instead of being read from
        /// selectedGroupIndex, so it stays right after SortGroup reorders the list. It returns -1
        /// when no group is selected or the selected group is no longer in the list.
        /// </summary>
        public int SelectedGroupIndex
        {
            get
            {
                for (int i = 0; i < materialGroups.Count; i++)
                {
                    if (materialGroups[i] == (object)SelectedGroup)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                selectedGroupIndex = value;
            }
        }

        public bool horizontalStyle
        {
            get { return horizontalStyleInternal; }
            set { horizontalStyleInternal = value; }
        }

        /// <summary>
        /// True means the dock container's native scroll bars are in use and the custom scrollPos
        /// scheme is bypassed; setting it goes through SetScrollBarVisible, which also resets every
        /// scroll offset.
        /// </summary>
        public bool ScrollBarVisible
        {
            get { return this.dockPanel.ControlContainer.AutoScroll; }
            set { SetScrollBarVisible(value); }
        }

        /// <summary>
        /// Cast on every access; all scene operations here assume the main form's graphic window is
        /// an AnimationDesignGraphicWindow, and an invalid cast would throw from any menu command.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        /// <summary>
        /// Order matters: InitializeComponent creates the menu items used below, and SetButtonSize
        /// must run before AddNewGroup because ToolGroup sizes its name box from ButtonSize. The
        /// mouse and drag handlers are hooked on this control itself; the matching ones for the
        /// dock panel are hooked when dockPanel is assigned.
        /// </summary>
        public MatCapControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            SetButtonSize();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.MouseDown += new MouseEventHandler(UserToolWindowControl_MouseDown);
            this.MouseMove += new MouseEventHandler(UserToolWindowControl_MouseMove);
            this.MouseUp += new MouseEventHandler(UserToolWindowControl_MouseUp);
            this.MouseEnter += new EventHandler(UserToolWindowControl_MouseEnter);
            this.MouseWheel += new MouseEventHandler(UserToolWindowControl_MouseWheel);
            this.AllowDrop = true;
            this.DragDrop += new DragEventHandler(MatCapControl_DragDrop);
            this.DragEnter += new DragEventHandler(MatCapControl_DragEnter);
            this.DragOver += new DragEventHandler(MatCapControl_DragOver);

            // Creates the single panel that will show whichever material group is selected; at
            // this point no material group exists yet, so it starts empty.
            AddNewGroup("G1");

            MenusUtil.ReplaceMenuToolStripSeparators(this.contextMenuStrip1);
            // Snapshotting happens after ReplaceMenuToolStripSeparators, so BuildMenus restores
            // the processed items instead of the designer's originals.
            foreach (ToolStripItem item in this.contextMenuStrip1.Items)
            {
                originalMenus.Add(item);
            }
            // Opening copies the static Character cube-map settings into the check marks each time
            // the menu appears, so values changed elsewhere show correctly instead of the last
            // clicked state.
            this.contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);

            // These items toggle scene-wide cube-map settings or pick a scale; listing them lets
            // CheckableMenuStrip keep the menu open while they are clicked, so several can be set
            // in one visit.
            checkableMnus = new ArrayList();
            checkableMnus.Add(this.frontOnlyOnCubeMapToolStripMenuItem);
            checkableMnus.Add(this.flipUVToolStripMenuItem);
            checkableMnus.Add(this.sphericalToolStripMenuItem);
            checkableMnus.Add(this.staticCubeMapToolStripMenuItem);
            checkableMnus.Add(this.scale01ToolStripMenuItem);
            checkableMnus.Add(this.scale02ToolStripMenuItem);
            checkableMnus.Add(this.scale03ToolStripMenuItem);
            checkableMnus.Add(this.scale04ToolStripMenuItem);
            checkableMnus.Add(this.scale05ToolStripMenuItem);
            checkableMnus.Add(this.scale06ToolStripMenuItem);
            checkableMnus.Add(this.scale07ToolStripMenuItem);
            checkableMnus.Add(this.scale08ToolStripMenuItem);
            checkableMnus.Add(this.scale09ToolStripMenuItem);
            checkableMnus.Add(this.scale1ToolStripMenuItem);
            checkableMnus.Add(this.scale2ToolStripMenuItem);
            checkableMnus.Add(this.scale3ToolStripMenuItem);
            checkableMnus.Add(this.scale4ToolStripMenuItem);
            checkableMnus.Add(this.scale5ToolStripMenuItem);
            checkableMnus.Add(this.scale6ToolStripMenuItem);
            checkableMnus.Add(this.scale7ToolStripMenuItem);
            checkableMnus.Add(this.scale8ToolStripMenuItem);
            checkableMnus.Add(this.scale9ToolStripMenuItem);
            // Must come after the list is built and after the items are in the strip, because
            // CheckableMenuStrip hooks its handlers on every item of the strip, recursively, when
            // it is constructed.
            checkableMenuStrip = new MatCapControl.CheckableMenuStrip(this.contextMenuStrip1, checkableMnus, this.mainForm);
            this.contextMenuStrip1.Renderer = new MenusUtil.NewColourRenderer();
        }

        /// <summary>
        /// Reads four static flags and the scale from LanlaNor.Character; nothing is written back
        /// here, the click handlers do the writing.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            staticCubeMapToolStripMenuItem.Checked = LanlaNor.Character.StaticCubeMap;
            frontOnlyOnCubeMapToolStripMenuItem.Checked = LanlaNor.Character.FrontOnlyOnCubeMap;
            flipUVToolStripMenuItem.Checked = LanlaNor.Character.FlipUVOnCubeMap;
            sphericalToolStripMenuItem.Checked = LanlaNor.Character.SphericalCubeMap;
            UpdateScaleItemCheckStates();
        }

        /// <summary>
        /// Clears all eighteen scale items, then checks exactly one whose bucket contains the
        /// current CubeMapUVScale. Buckets are half-open and start at each item's value: below 0.2
        /// checks 0.1 (including zero or negative values), [0.2, 0.3) checks 0.2, [1, 2) checks 1,
        /// and so on; for example 2.5 checks the 2 item. A scale of 10 or more leaves every item
        /// unchecked.
        /// </summary>
        private void UpdateScaleItemCheckStates()
        {
            scale01ToolStripMenuItem.Checked = false;
            scale02ToolStripMenuItem.Checked = false;
            scale03ToolStripMenuItem.Checked = false;
            scale04ToolStripMenuItem.Checked = false;
            scale05ToolStripMenuItem.Checked = false;
            scale06ToolStripMenuItem.Checked = false;
            scale07ToolStripMenuItem.Checked = false;
            scale08ToolStripMenuItem.Checked = false;
            scale09ToolStripMenuItem.Checked = false;
            scale1ToolStripMenuItem.Checked = false;
            scale2ToolStripMenuItem.Checked = false;
            scale3ToolStripMenuItem.Checked = false;
            scale4ToolStripMenuItem.Checked = false;
            scale5ToolStripMenuItem.Checked = false;
            scale6ToolStripMenuItem.Checked = false;
            scale7ToolStripMenuItem.Checked = false;
            scale8ToolStripMenuItem.Checked = false;
            scale9ToolStripMenuItem.Checked = false;

            // The value is read once, so the chain below compares a single snapshot even if
            // another thread changed the static meanwhile.
            float scale = LanlaNor.Character.CubeMapUVScale;
            if (scale < 0.2f)
            {
                scale01ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.3f)
            {
                scale02ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.4f)
            {
                scale03ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.5f)
            {
                scale04ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.6f)
            {
                scale05ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.7f)
            {
                scale06ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.8f)
            {
                scale07ToolStripMenuItem.Checked = true;
            }
            else if (scale < 0.9f)
            {
                scale08ToolStripMenuItem.Checked = true;
            }
            else if (scale < 1f)
            {
                scale09ToolStripMenuItem.Checked = true;
            }
            else if (scale < 2f)
            {
                scale1ToolStripMenuItem.Checked = true;
            }
            else if (scale < 3f)
            {
                scale2ToolStripMenuItem.Checked = true;
            }
            else if (scale < 4f)
            {
                scale3ToolStripMenuItem.Checked = true;
            }
            else if (scale < 5f)
            {
                scale4ToolStripMenuItem.Checked = true;
            }
            else if (scale < 6f)
            {
                scale5ToolStripMenuItem.Checked = true;
            }
            else if (scale < 7f)
            {
                scale6ToolStripMenuItem.Checked = true;
            }
            else if (scale < 8f)
            {
                scale7ToolStripMenuItem.Checked = true;
            }
            else if (scale < 9f)
            {
                scale8ToolStripMenuItem.Checked = true;
            }
            else if (scale < 10f)
            {
                scale9ToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Each dropped file becomes a sphere unit appended to the selected group. Nothing happens
        /// when no group is selected or the payload holds no file list; files that
        /// BoxMatCapFile.FetchFile cannot turn into an image are skipped silently.
        /// </summary>
        private void MatCapControl_DragDrop(object sender, DragEventArgs e)
        {
            // "FileDrop" is the Windows file-drop clipboard format; for other payloads GetData
            // returns null, which the check below handles.
            string[] files = (string[])e.Data.GetData("FileDrop");
            // The group must exist because units are appended to SelectedGroup.mtrlUnits and
            // buttons to the shared panel.
            if (files != null && files.Length != 0 && this.SelectedGroup != null)
            {
                ArrayList names = new ArrayList();
                foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
                {
                    names.Add(u.name);
                }

                MaterialUnit lastUnit = null;
                foreach (string file in files)
                {
                    // Names are unique within the group, starting from "Sphere 01". The name is
                    // reserved before the fetch succeeds, so a skipped file still uses up a name
                    // and the next accepted file gets the following one.
                    string name = My3DUtil.GetUniqueName(names, "Sphere 01");
                    names.Add(name);

                    string fetchedFile;
                    Image img;
                    // The path stored in txFiles and read for bytes is the one FetchFile reports
                    // in fetchedFile, not the dropped path; both the success flag and a non-null
                    // image are required.
                    if (BoxMatCapFile.FetchFile(graphicWindow, file, out fetchedFile, out img) && img != null)
                    {
                        ArrayList txFiles = new ArrayList();
                        txFiles.Add(fetchedFile);
                        MaterialUnit mtrlUnit = new MaterialUnit(img, name, txFiles);
                        this.SelectedGroup.mtrlUnits.Add(mtrlUnit);
                        mtrlUnit.img = img;

                        // With the keep-in-database option checked the whole file is copied into
                        // fileBytes so Save can embed it in the DataSet. A read failure only shows
                        // a message in debug mode and leaves fileBytes null; the unit is still
                        // added with its path.
                        if (this.keepImgFileInSystem)
                        {
                            byte[] bytes = null;
                            try
                            {
                                using (FileStream fs = new FileStream(fetchedFile, FileMode.Open, FileAccess.Read))
                                {
                                    bytes = new byte[fs.Length];
                                    fs.Read(bytes, 0, (int)fs.Length);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(ex.ToString());
                                }
                                bytes = null;
                            }
                            mtrlUnit.fileBytes = bytes;
                        }

                        // Three structures must stay in step: the button list, the panel's child
                        // controls and the unit-to-button map. Layout is deferred until every file
                        // has been handled.
                        ToolButton tb = CreateNewToolButton(this.toolGroup, mtrlUnit, img);
                        this.toolGroup.toolBtns.Add(tb);
                        this.toolGroup.ctrl.Controls.Add(tb.ctrl);
                        this.material_Btn_Table[mtrlUnit] = tb;
                        lastUnit = mtrlUnit;
                    }
                }

                // Layout and scrolling run once, and only if at least one unit was added; the view
                // then scrolls so the last added unit is visible.
                if (lastUnit != null)
                {
                    RelocateControls();
                    EnsureVisible(lastUnit);
                }
                // Runs even when no file was accepted, freeing env-map units that no character
                // references.
                DisposeUnusedMatcap();
            }
        }

        /// <summary>
        /// Advertises a Move effect only for file-drop payloads, so other drags (including a unit
        /// dragged off its button) show the no-drop cursor over the background.
        /// </summary>
        private void MatCapControl_DragEnter(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData("FileDrop");
            if (files != null && files.Length != 0)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Repeats the DragEnter test on every move so the effect stays correct while the cursor
        /// travels over the control.
        /// </summary>
        private void MatCapControl_DragOver(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData("FileDrop");
            if (files != null && files.Length != 0)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Writes two tables into the given DataSet. MatCapGroupTable has one row per group with
        /// its name and whether it is selected; MatCapUnitTable has one row per unit keyed by the
        /// group's position in materialGroups. Apply reads the same column names and rebuilds
        /// membership from those positions, so table and column names are the contract between the
        /// two.
        /// </summary>
        public void Save(DataSet ds)
        {
            DataTable groupTable = new DataTable("MatCapGroupTable");
            ds.Tables.Add(groupTable);
            groupTable.Columns.Add(new DataColumn("Name", typeof(string)));
            groupTable.Columns.Add(new DataColumn("Selected", typeof(bool)));
            // Group rows are written in the current sorted order, so the Group index of each unit
            // row refers to this order.
            for (int i = 0; i < materialGroups.Count; i++)
            {
                MaterialGroup g = (MaterialGroup)materialGroups[i];
                DataRow row = groupTable.NewRow();
                groupTable.Rows.Add(row);
                row["Name"] = g.name;
                row["Selected"] = g == this.SelectedGroup;
            }

            // File0 to File5 hold either one sphere-map path or six cube faces. Units with any
            // other number of paths get no file columns at all, and Apply will load them with an
            // empty path list.
            DataTable unitTable = new DataTable("MatCapUnitTable");
            ds.Tables.Add(unitTable);
            unitTable.Columns.Add(new DataColumn("Group", typeof(int)));
            unitTable.Columns.Add(new DataColumn("Name", typeof(string)));
            unitTable.Columns.Add(new DataColumn("IDName", typeof(string)));
            unitTable.Columns.Add(new DataColumn("Assigned", typeof(bool)));
            unitTable.Columns.Add(new DataColumn("IsDefault", typeof(bool)));
            // ImgBytes holds the encoded thumbnail; FileBytes holds the embedded original file,
            // present only for units created while the keep-in-database option was checked.
            unitTable.Columns.Add(new DataColumn("ImgBytes", typeof(byte[])));
            unitTable.Columns.Add(new DataColumn("FileBytes", typeof(byte[])));
            unitTable.Columns.Add(new DataColumn("File0", typeof(string)));
            unitTable.Columns.Add(new DataColumn("File1", typeof(string)));
            unitTable.Columns.Add(new DataColumn("File2", typeof(string)));
            unitTable.Columns.Add(new DataColumn("File3", typeof(string)));
            unitTable.Columns.Add(new DataColumn("File4", typeof(string)));
            unitTable.Columns.Add(new DataColumn("File5", typeof(string)));
            // One try covers the whole loop, so a failure on any unit stops the remaining units
            // from being written; rows added before it stay in the table.
            try
            {
                for (int i = 0; i < materialGroups.Count; i++)
                {
                    foreach (MaterialUnit u in ((MaterialGroup)materialGroups[i]).mtrlUnits)
                    {
                        DataRow row = unitTable.NewRow();
                        unitTable.Rows.Add(row);
                        row["Group"] = i;
                        row["Name"] = u.name;
                        row["IDName"] = u.idName;
                        row["Assigned"] = u.assigned;
                        row["IsDefault"] = u.isDefault;

                        byte[] imgBytes = null;
                        // Bytes cached from a loaded DataSet are written back as they are;
                        // otherwise the in-memory thumbnail is re-encoded as JPEG, which assumes
                        // the image is a Bitmap.
                        if (u.imgBytes != null)
                        {
                            imgBytes = u.imgBytes;
                        }
                        else if (u.img != null)
                        {
                            Bitmap bmp = (Bitmap)u.img;
                            MemoryStream ms = new MemoryStream();
                            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                            try
                            {
                                ms.Position = 0;
                                imgBytes = new byte[ms.Length];
                                ms.Read(imgBytes, 0, (int)ms.Length);
                                ms.Dispose();
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(ex.ToString());
                                }
                                imgBytes = null;
                            }
                        }
                        // Columns left unassigned stay DBNull, which Apply tests to tell that no
                        // bytes exist.
                        if (imgBytes != null)
                        {
                            row["ImgBytes"] = imgBytes;
                        }
                        if (u.fileBytes != null)
                        {
                            row["FileBytes"] = u.fileBytes;
                        }

                        // A one-path unit is a sphere map and a six-path unit is a cube map; the
                        // paths keep their list order so Apply rebuilds them in the same order.
                        if (u.txFiles.Count == 1)
                        {
                            row["File0"] = (string)u.txFiles[0];
                        }
                        else if (u.txFiles.Count == 6)
                        {
                            row["File0"] = (string)u.txFiles[0];
                            row["File1"] = (string)u.txFiles[1];
                            row["File2"] = (string)u.txFiles[2];
                            row["File3"] = (string)u.txFiles[3];
                            row["File4"] = (string)u.txFiles[4];
                            row["File5"] = (string)u.txFiles[5];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces every group with those in the DataSet. If MatCapGroupTable is missing the
        /// control ends with no groups and no selection. Unit rows whose Group index falls outside
        /// the loaded groups are dropped. The Selected, IsDefault and FileBytes columns are
        /// optional, so data sets written without them still load.
        /// </summary>
        public void Apply(DataSet ds)
        {
            this.materialGroups.Clear();
            // The SelectedGroup setter returns early while the control has no parent, so this line
            // and the final selection below only take effect once the control is hosted.
            this.SelectedGroup = null;

            ArrayList loadedGroups = new ArrayList();
            DataTable groupTable = ds.Tables["MatCapGroupTable"];
            MaterialGroup selectedGroup = null;
            if (groupTable != null)
            {
                foreach (DataRow row in groupTable.Rows)
                {
                    // Each group is created with a back-reference to this control and filled only
                    // with the name from its row.
                    MaterialGroup g = new MaterialGroup(this);
                    g.name = (string)row["Name"];
                    // The Selected column is optional; if several rows are true the last one wins.
                    if (groupTable.Columns["Selected"] != null && (bool)row["Selected"])
                    {
                        selectedGroup = g;
                    }
                    loadedGroups.Add(g);
                }

                try
                {
                    DataTable unitTable = ds.Tables["MatCapUnitTable"];
                    foreach (DataRow row in unitTable.Rows)
                    {
                        // Group holds the position the group had in materialGroups when Save ran,
                        // which matches the row order of MatCapGroupTable.
                        int groupIndex = (int)row["Group"];
                        if (groupIndex > -1 && groupIndex < loadedGroups.Count)
                        {
                            string name = (string)row["Name"];
                            string idName = (string)row["IDName"];
                            bool assigned = (bool)row["Assigned"];
                            bool isDefault = false;
                            if (unitTable.Columns["IsDefault"] != null)
                            {
                                isDefault = (bool)row["IsDefault"];
                            }

                            byte[] imgBytes = null;
                            Image img = null;
                            // A thumbnail that fails to decode drops both the image and the cached
                            // bytes, so a later Save will not write them back and the unit shows
                            // no picture.
                            if (row["ImgBytes"] != DBNull.Value)
                            {
                                imgBytes = (byte[])row["ImgBytes"];
                                try
                                {
                                    MemoryStream ms = new MemoryStream(imgBytes);
                                    ms.Position = 0;
                                    img = Image.FromStream(ms);
                                    ms.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    if (AbstractGraphicWindow.DebugingStatic)
                                    {
                                        MessageBox.Show(ex.ToString());
                                    }
                                    imgBytes = null;
                                    img = null;
                                }
                            }

                            byte[] fileBytes = null;
                            // Both the column and a non-null value are required; data sets written
                            // before FileBytes existed lack the column entirely.
                            if (unitTable.Columns["FileBytes"] != null && row["FileBytes"] != DBNull.Value)
                            {
                                fileBytes = (byte[])row["FileBytes"];
                            }

                            // Non-null file columns are appended in column order, giving back the
                            // one or six paths Save wrote.
                            ArrayList txFiles = new ArrayList();
                            if (row["File0"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File0"]);
                            }
                            if (row["File1"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File1"]);
                            }
                            if (row["File2"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File2"]);
                            }
                            if (row["File3"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File3"]);
                            }
                            if (row["File4"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File4"]);
                            }
                            if (row["File5"] != DBNull.Value)
                            {
                                txFiles.Add((string)row["File5"]);
                            }

                            // The constructor gives a fresh Guid, which is immediately replaced by
                            // the saved idName so references stored in scenes can still find this
                            // unit through RetrieveMatCap.
                            MaterialUnit u = new MaterialUnit(img, name, txFiles);
                            u.idName = idName;
                            u.assigned = assigned;
                            u.isDefault = isDefault;
                            u.imgBytes = imgBytes;
                            u.fileBytes = fileBytes;
                            ((MaterialGroup)loadedGroups[groupIndex]).mtrlUnits.Add(u);
                            // selectedMtrlUnit is static and records the globally assigned unit;
                            // RestoreLastSelection later clears it and calls Assign to rebuild the
                            // global env-map unit from it.
                            if (u.assigned)
                            {
                                selectedMtrlUnit = u;
                            }
                            // The default unit is kept in the field directly; if several rows are
                            // flagged the last one wins.
                            if (u.isDefault)
                            {
                                defaulMtrlUnit = u;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A malformed unit table stops loading the remaining units, but the groups
                    // already read are still added and selected below.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                if (this.materialGroups.Count > 0)
                {
                    ArrayList names = new ArrayList();
                    foreach (MaterialGroup g in this.materialGroups)
                    {
                        names.Add(g.name);
                    }
                    foreach (MaterialGroup g in loadedGroups)
                    {
                        g.name = My3DUtil.GetUniqueName(names, g.name);
                        names.Add(g.name);
                    }
                }

                // Loaded groups are appended and then sorted by name, so the order Save writes
                // next time is this sorted order.
                foreach (MaterialGroup g in loadedGroups)
                {
                    this.materialGroups.Add(g);
                }
                // Sorting happens before selection so that SelectedGroupIndex and the group menus
                // reflect the final order.
                this.SortGroup();

                // Selection preference: the group containing the globally assigned unit wins over
                // the saved Selected row, which wins over the first group after sorting.
                if (this.materialGroups.Count > 0)
                {
                    // With an empty group list nothing is selected and the panel keeps whatever it
                    // showed before the SelectedGroup = null above took effect.
                    MaterialGroup groupToSelect = selectedGroup;
                    if (groupToSelect == null)
                    {
                        groupToSelect = (MaterialGroup)this.materialGroups[0];
                    }
                    foreach (MaterialGroup g in this.materialGroups)
                    {
                        if (g.mtrlUnits.Contains(selectedMtrlUnit))
                        {
                            groupToSelect = g;
                            break;
                        }
                    }
                    this.SelectedGroup = groupToSelect;
                }
            }
        }

        /// <summary>
        /// Adds one or more units to the selected group, which must not be null. In cube mode six
        /// supplied paths are used directly if the first loads, otherwise the BoxMatCapFile dialog
        /// collects six faces. In sphere mode one supplied path is used, or with none a multi-file
        /// picker runs through FetchFiles. readFileStream embeds file bytes for sphere units only;
        /// cube units never get fileBytes here.
        /// </summary>
        private void CreateNew(bool boxMap, ArrayList txFilesIn, bool readFileStream)
        {
            ArrayList names = new ArrayList();
            foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
            {
                names.Add(u.name);
            }
            // One unique name is computed per call from "Cube 01" or "Sphere 01"; the multi-file
            // branch below gives this same name to every unit it adds in that call.
            string uniqueName = My3DUtil.GetUniqueName(names, boxMap ? "Cube 01" : "Sphere 01");

            if (boxMap)
            {
                ArrayList files = null;
                Image img = null;
                string fetchedFile;
                // Supplied cube faces are checked by fetching only the first path, whose image
                // becomes the thumbnail; the six paths are then stored as given.
                if (txFilesIn != null && txFilesIn.Count == 6 && BoxMatCapFile.FetchFile(graphicWindow, (string)txFilesIn[0], out fetchedFile, out img) && img != null)
                {
                    files = txFilesIn;
                }
                // Falls back to the dialog when no valid faces were supplied, including when the
                // first supplied face could not be loaded.
                if (files == null)
                {
                    BoxMatCapFile dlg = new BoxMatCapFile(graphicWindow, null);
                    // The dialog's six face paths are stored in X-, X+, Y-, Y+, Z-, Z+ order,
                    // which Save keeps in columns File0 to File5.
                    if (System.Windows.Forms.DialogResult.OK == graphicWindow.ShowDialog(dlg))
                    {
                        img = dlg.bitmap;
                        files = new ArrayList();
                        files.Add(dlg.fileXMinus);
                        files.Add(dlg.fileXPlus);
                        files.Add(dlg.fileYMinus);
                        files.Add(dlg.fileYPlus);
                        files.Add(dlg.fileZMinus);
                        files.Add(dlg.fileZPlus);
                        // On OK the thumbnail bitmap is passed to DisposeImages, on cancel null is
                        // passed; in the cancel case files stays null and nothing is added.
                        dlg.DisposeImages((Bitmap)img);
                    }
                    else
                    {
                        dlg.DisposeImages(null);
                    }
                }
                // Both a path list and a thumbnail are required; the three button structures are
                // updated together and the view scrolls to the new unit.
                if (files != null && img != null)
                {
                    MaterialUnit mtrlUnit = new MaterialUnit(img, uniqueName, files);
                    this.SelectedGroup.mtrlUnits.Add(mtrlUnit);
                    mtrlUnit.img = img;
                    ToolButton tb = CreateNewToolButton(this.toolGroup, mtrlUnit, img);
                    this.toolGroup.toolBtns.Add(tb);
                    this.toolGroup.ctrl.Controls.Add(tb.ctrl);
                    this.material_Btn_Table[mtrlUnit] = tb;
                    RelocateControls();
                    EnsureVisible(mtrlUnit);
                }
            }
            else
            {
                // A single supplied path is used only when exactly one was passed; any other count
                // falls through to the interactive picker.
                string file = null;
                if (txFilesIn != null && txFilesIn.Count == 1)
                {
                    file = (string)txFilesIn[0];
                }

                if (file != null)
                {
                    string fetchedFile;
                    Image img;
                    if (BoxMatCapFile.FetchFile(graphicWindow, file, out fetchedFile, out img) && img != null)
                    {
                        ArrayList files = new ArrayList();
                        files.Add(fetchedFile);
                        MaterialUnit mtrlUnit = new MaterialUnit(img, uniqueName, files);
                        this.SelectedGroup.mtrlUnits.Add(mtrlUnit);
                        mtrlUnit.img = img;
                        if (readFileStream)
                        {
                            byte[] bytes = null;
                            try
                            {
                                using (FileStream fs = new FileStream(fetchedFile, FileMode.Open, FileAccess.Read))
                                {
                                    bytes = new byte[fs.Length];
                                    fs.Read(bytes, 0, (int)fs.Length);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(ex.ToString());
                                }
                                bytes = null;
                            }
                            mtrlUnit.fileBytes = bytes;
                        }
                        ToolButton tb = CreateNewToolButton(this.toolGroup, mtrlUnit, img);
                        this.toolGroup.toolBtns.Add(tb);
                        this.toolGroup.ctrl.Controls.Add(tb.ctrl);
                        this.material_Btn_Table[mtrlUnit] = tb;
                        RelocateControls();
                        EnsureVisible(mtrlUnit);
                    }
                }
                else
                {
                    ArrayList files;
                    ArrayList imgs;
                    // FetchFiles fills two parallel lists: files[i] is a path and imgs[i] its
                    // loaded image, or null if loading failed.
                    BoxMatCapFile.FetchFiles(graphicWindow, out files, out imgs);
                    // An empty selection, such as a cancelled picker, adds nothing and skips
                    // layout.
                    if (files.Count > 0)
                    {
                        MaterialUnit lastUnit = null;
                        for (int i = 0; i < files.Count; i++)
                        {
                            string fileName = (string)files[i];
                            Image img = (Image)imgs[i];
                            ArrayList txFiles = new ArrayList();
                            txFiles.Add(fileName);
                            MaterialUnit mtrlUnit = new MaterialUnit(img, uniqueName, txFiles);
                            // Entries whose image failed are skipped, and lastUnit tracks only
                            // added ones, so layout and scrolling run only when at least one unit
                            // was added.
                            if (img != null)
                            {
                                lastUnit = mtrlUnit;
                                this.SelectedGroup.mtrlUnits.Add(mtrlUnit);
                                mtrlUnit.img = img;
                                if (readFileStream)
                                {
                                    byte[] bytes = null;
                                    try
                                    {
                                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                                        {
                                            bytes = new byte[fs.Length];
                                            fs.Read(bytes, 0, (int)fs.Length);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (AbstractGraphicWindow.DebugingStatic)
                                        {
                                            MessageBox.Show(ex.ToString());
                                        }
                                        bytes = null;
                                    }
                                    mtrlUnit.fileBytes = bytes;
                                }
                                ToolButton tb = CreateNewToolButton(this.toolGroup, mtrlUnit, img);
                                this.toolGroup.toolBtns.Add(tb);
                                this.toolGroup.ctrl.Controls.Add(tb.ctrl);
                                this.material_Btn_Table[mtrlUnit] = tb;
                            }
                        }
                        // The view scrolls to the last added unit so the end of the batch is
                        // visible.
                        if (lastUnit != null)
                        {
                            RelocateControls();
                            EnsureVisible(lastUnit);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Panel wrapper that holds the group name box and the buttons of the displayed group.
        /// RelocateControlButtons flows the buttons in rows or columns and resizes the panel; mouse
        /// input on empty panel space is forwarded to the owning control for hover cleanup,
        /// right-drag scrolling and the background menu.
        /// </summary>
        class ToolGroup
        {
            /// <summary>
            /// A null value is stored and shown as an empty string, so ctrl.Text is never set to
            /// null.
            /// </summary>
            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    if (value == null)
                    {
                        text = string.Empty;
                        this.ctrl.Text = string.Empty;
                    }
                    else
                    {
                        this.text = value;
                        this.ctrl.Text = value;
                    }
                }
            }

            /// <summary>
            /// Always true, so every group takes part in the layout, enable and visibility passes
            /// of RelocateControls and in the wheel step calculation.
            /// </summary>
            public bool Visible
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Always true; RelocateControls copies it to every button control of the group,
            /// keeping them enabled.
            /// </summary>
            public bool Enabled
            {
                get
                {
                    return true;
                }
            }
            /// <summary>
            /// The owner is reached through this field for scrolling, menu display, gaps, span and
            /// the selected material group.
            /// </summary>
            public MatCapControl userToolWindowControl;
            public System.Windows.Forms.Control ctrl;
            public Point newLocation;
            public ArrayList toolBtns = new ArrayList();
            public TextBox txtGroup;
            public int txtGroupGap = 3;
            public ReferenceColor backColor;
            public ReferenceColor foreColor;
            public string fontFamilyName;
            public FontStyle fontStyle;
            public float fontSize = 8.25f;
            public ReferenceColor foreColorTitle;
            public string fontFamilyNameTitle;
            public FontStyle fontStyleTitle;
            public float fontSizeTitle = 8.25f;
            public ReferenceColor groupBackColor;
            public ReferenceColor groupBackColor2;
            public ReferenceColor groupBackColorCaption;
            public ReferenceColor groupBackColorCaption2;
            /// <summary>
            /// A new Guid string per ToolGroup instance, so two panels never share an Id.
            /// </summary>
            public string Id;
            private string text = string.Empty;

            /// <summary>
            /// The name box is created here and is part of the panel for its whole life; buttons
            /// are added later by the owner through ctrl.Controls.
            /// </summary>
            public ToolGroup(MatCapControl userToolWindowControl, Control ctrl)
            {
                this.userToolWindowControl = userToolWindowControl;
                this.ctrl = ctrl;
                Id = Guid.NewGuid().ToString();

                // The name box starts at the panel's top-left with the unscaled-or-scaled button
                // width; RelocateControlButtons later resets its width and position for the
                // current style.
                txtGroup = new TextBox();
                txtGroup.Location = new Point(this.txtGroupGap, this.txtGroupGap);
                txtGroup.Size = new Size(ButtonSize.Width, 20);
                txtGroup.BorderStyle = BorderStyle.FixedSingle;

                // Committing the name on LostFocus means a rename takes effect as soon as focus
                // moves anywhere, with no Enter handling.
                this.ctrl.Controls.Add(txtGroup);
                txtGroup.LostFocus +=new EventHandler(txtGroup_LostFocus);

                // The panel itself is skipped by Tab so keyboard focus moves between the name box
                // and buttons.
                this.ctrl.TabStop = false;
                this.ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                this.ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
                this.ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
                this.ctrl.MouseEnter += new EventHandler(ctrl_MouseEnter);
            }

            /// <summary>
            /// Commits a rename of the selected group when the name box loses focus. A trimmed,
            /// non-empty name that matches no existing group's trimmed name is applied and the
            /// groups are re-sorted; empty or duplicate text reverts the box to the current name.
            /// Typing the group's own current name counts as a duplicate and simply reverts to the
            /// same text. With no group selected the box is emptied.
            /// </summary>
            void txtGroup_LostFocus(object sender, EventArgs e)
            {
                if (userToolWindowControl.SelectedGroup != null)
                {
                    string newName = this.txtGroup.Text.Trim();
                    if (newName != string.Empty)
                    {
                        bool uniqueName = true;
                        foreach (MaterialGroup g in userToolWindowControl.materialGroups)
                        {
                            if (newName == g.name.Trim())
                            {
                                uniqueName = false;
                                break;
                            }
                        }
                        if (uniqueName)
                        {
                            userToolWindowControl.SelectedGroup.name = newName;
                            userToolWindowControl.SortGroup();
                        }
                        else
                        {
                            this.txtGroup.Text = userToolWindowControl.SelectedGroup.name;
                        }
                    }
                    else
                    {
                        this.txtGroup.Text = userToolWindowControl.SelectedGroup.name;
                    }
                }
                else
                {
                    this.txtGroup.Text = string.Empty;
                }
            }

            /// <summary>
            /// Detaches every button control from the panel and empties the list; the ToolButton
            /// objects and their controls are not disposed here, which lets Refresh reuse them.
            /// </summary>
            public void Clear()
            {
                foreach (ToolButton toolBtn in toolBtns)
                {
                    this.ctrl.Controls.Remove(toolBtn.ctrl);
                }
                toolBtns.Clear();
            }

            /// <summary>
            /// Press point for right-drag scrolling on empty group space; set on left or right
            /// press.
            /// </summary>
            private Point MLBPt;
            private void ctrl_MouseDown(object sender, MouseEventArgs e)
            {
                this.ctrl.Focus();

                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    MLBPt = new Point(e.X, e.Y);
                }
            }

            /// <summary>
            /// A move with no button forwards to the owner, which clears stale pressed states on
            /// every button. A right-drag scrolls by the press-to-current offset: press at y = 100
            /// and move to y = 70 passes (0, 30) to SetScroll, moving the view forward.
            /// </summary>
            private void ctrl_MouseMove(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.None)
                {
                    userToolWindowControl.UserToolWindowControl_MouseMove(sender, e);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
                }
            }

            /// <summary>
            /// Only a right-button release opens the menu, through the owner's background handler,
            /// which hides the unit-specific entries.
            /// </summary>
            private void ctrl_MouseUp(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    userToolWindowControl.UserToolWindowControl_MouseUp(sender, e);
                }
            }

            /// <summary>
            /// Entering empty group space repaints and forgets the last hovered button control, so
            /// its hover look is redrawn.
            /// </summary>
            private void ctrl_MouseEnter(object sender, EventArgs e)
            {
                if (UnderCursorButton != null)
                {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
            }

            /// <summary>
            /// Flows the buttons into rows (horizontal style) or columns (vertical style) inside
            /// the panel's client size, then grows the panel along the flow axis to fit them. The
            /// first line of buttons starts beside the name box and later lines wrap. The panel's
            /// cross-axis size must already be set by RelocateControls, since it decides where
            /// lines break.
            /// </summary>
            public void RelocateControlButtons(bool allBtnTheSameLength)
            {
                // Name box width is the owner's client width minus both group gaps, clamped to
                // [20, maxGroupTextBoxLength]; with zero gaps and a 300-pixel client it is
                // min(120, 300) = 120, and a 10-pixel client gives 20.
                this.txtGroup.Width = Math.Max(20, Math.Min(maxGroupTextBoxLength, userToolWindowControl.ClientSize.Width - 2 * userToolWindowControl.groupGagX));

                bool ordered = false;
                ArrayList btns = new ArrayList();
                foreach (ToolButton b in toolBtns)
                {
                    btns.Add(b);
                    // Every button is made visible before layout, since buttons are created hidden
                    // off-screen or may have been hidden elsewhere.
                    b.ctrl.Visible = true;
                }

                // Row information is rebuilt from scratch on every layout.
                btnRowInfos.Clear();
                Size size;
                if (!userToolWindowControl.horizontalStyle)
                {
                    // In vertical style the name box is centred in a band as tall as a button is
                    // wide: (69 − 20) / 2 = 24 pixels from the top at unscaled size.
                    this.txtGroup.Location = new Point(txtGroupGap, (ButtonSize.Width - this.txtGroup.Height) / 2);
                    if (btns.Count > 0)
                    {
                        int row = 0;
                        int begin = 0;
                        int colX = ordered ? 22 + userToolWindowControl.btnGapOuter : userToolWindowControl.btnGapOuter;

                        while (true)
                        {
                            ArrayList chunk = new ArrayList();
                            int maxWidth = 0;
                            int offsetY = userToolWindowControl.btnGapOuter;

                            // Column start positions: with T = name box right edge plus inner gap,
                            // column 0 starts two button widths before T and column 1 one before,
                            // each then shifted by 15 plus the outer gap. With box x 3, width 120,
                            // zero gaps and 69-wide buttons, T = 123 and columns 0, 1 and 2 start
                            // at x 0, 69 and 138. Columns 0 and 1 also start one button height
                            // down, below the name box.
                            if (row == 0)
                            {
                                offsetY += MatCapControl.ButtonSize.Height + userToolWindowControl.btnGapInner;
                                colX = txtGroup.Location.X + this.txtGroup.Size.Width + userToolWindowControl.btnGapInner
                                    - (MatCapControl.ButtonSize.Width + userToolWindowControl.btnGapInner)
                                    - (MatCapControl.ButtonSize.Width + userToolWindowControl.btnGapInner);
                            }
                            else if (row == 1)
                            {
                                offsetY += MatCapControl.ButtonSize.Height + userToolWindowControl.btnGapInner;
                                colX = txtGroup.Location.X + this.txtGroup.Size.Width + userToolWindowControl.btnGapInner
                                    - (MatCapControl.ButtonSize.Width + userToolWindowControl.btnGapInner);
                            }
                            else if (row == 2)
                            {
                                colX = txtGroup.Location.X + this.txtGroup.Size.Width + userToolWindowControl.btnGapInner;
                            }
                            // Only the first three columns are placed at these computed positions;
                            // from column 3 on, colX keeps accumulating from the previous column's
                            // width.
                            if (row < 3)
                            {
                                colX += (int)(15 + userToolWindowControl.btnGapOuter);
                            }

                            for (int i = begin; i < btns.Count; i++)
                            {
                                ToolButton btn = (ToolButton)btns[i];

                                // In columns 0 and 1 a button that would overflow the panel height
                                // ends the column before being placed, so those columns can be
                                // empty; from column 2 on each column takes at least one button,
                                // which guarantees the loop terminates.
                                if (row == 0 || row == 1)
                                {
                                    if (offsetY + btn.Height + userToolWindowControl.btnGapOuter > this.ctrl.ClientSize.Height)
                                    {
                                        break;
                                    }
                                }

                                // lastButton holds the button after the current one, or null when
                                // the current one is the last.
                                ToolButton lastButton = null;
                                if (i < btns.Count - 1)
                                {
                                    lastButton = (ToolButton)btns[i + 1];
                                }

                                chunk.Add(btn);
                                if (maxWidth < btn.Width) maxWidth = btn.Width;
                                if (btn.Location != new Point(colX, offsetY)) btn.Location = new Point(colX, offsetY);

                                // The last button always ends the current column and the loop.
                                if (lastButton == null)
                                {
                                    break;
                                }
                                else
                                {
                                    // contantY0 is the bottom of this button plus the outer gap
                                    // and contantY1 adds the next button's height; the column
                                    // closes when either would pass the client height. The paired
                                    // span tests together cover every span value, so the outcome
                                    // does not depend on span.
                                    int contantY0 = offsetY + btn.Height + userToolWindowControl.btnGapOuter;
                                    int contantY1 = offsetY + btn.Height + userToolWindowControl.btnGapInner + lastButton.Height + userToolWindowControl.btnGapOuter;
                                    
                                    if (userToolWindowControl.span < 1 && contantY0 > this.ctrl.ClientSize.Height)
                                    {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && contantY0 > this.ctrl.ClientSize.Height)
                                    {
                                        break;
                                    }

                                    if (userToolWindowControl.span < 1 && contantY1 > this.ctrl.ClientSize.Height)
                                    {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && contantY1 > this.ctrl.ClientSize.Height)
                                    {
                                        break;
                                    }

                                    offsetY += btn.Height + userToolWindowControl.btnGapInner;
                                }
                            }
                            // Each entry records the column index, its buttons and its widest
                            // button width.
                            btnRowInfos.Add(new ButtonRowInfo(row, chunk, maxWidth));
                            row++;
                            begin += chunk.Count;

                            // After the last column colX includes that column's width plus the
                            // outer gap and becomes the panel width.
                            if (begin >= btns.Count)
                            {
                                colX += maxWidth + userToolWindowControl.btnGapOuter;
                                break;
                            }
                            else
                            {
                                colX += maxWidth + userToolWindowControl.btnGapOuter;
                            }
                        }
                        // The panel keeps its height and takes the accumulated width;
                        // RelocateControls uses this width to place the next group.
                        size = new Size(colX, this.ctrl.Size.Height);
                    }
                    else
                    {
                        // With no buttons the panel collapses to 24 pixels wide, widened again
                        // below if the name box needs more.
                        size = new Size(24, this.ctrl.Size.Height);
                    }
                    this.ctrl.Size = size;
                }
                else
                {
                    // In horizontal style the name box stays at the top-left corner.
                    this.txtGroup.Location = new Point(txtGroupGap, txtGroupGap);
                    if (btns.Count > 0)
                    {
                        int row = 0;
                        int begin = 0;
                        int rowY = ordered ? 22 + userToolWindowControl.btnGapOuter : userToolWindowControl.btnGapOuter;
                        while (true)
                        {
                            ArrayList chunk = new ArrayList();
                            int maxHeight = 0;
                            int offsetX = userToolWindowControl.btnGapOuter;

                            // Row 0 starts to the right of the name box: with gap 3, box width 120
                            // and zero button gaps, the first button sits at x = 0 + 3 + 120 + 0 =
                            // 123.
                            if (row == 0)
                            {
                                offsetX += this.txtGroup.Location.X + this.txtGroup.Size.Width + userToolWindowControl.btnGapInner;
                            }
                            else if (row == 1 && begin == 0)
                            {
                                // Reached only when row 0 placed no button (the panel was too
                                // narrow); row 1 then starts below the name box, at 3 + 20 + 0 =
                                // 23 for a 20-high box, instead of overlapping it.
                                rowY = this.txtGroup.Location.Y + this.txtGroup.Size.Height + userToolWindowControl.btnGapInner;
                            }

                            for (int i = begin; i < btns.Count; i++)
                            {
                                ToolButton btn = (ToolButton)btns[i];

                                // Only row 0 can end empty; later rows always place at least one
                                // button, so the loop always advances.
                                if (row == 0)
                                {
                                    if (offsetX + btn.Width + userToolWindowControl.btnGapOuter > this.ctrl.ClientSize.Width)
                                    {
                                        break;
                                    }
                                }

                                // lastButton again means the following button, used to see whether
                                // it still fits on this row.
                                ToolButton lastButton = null;
                                if (i < btns.Count - 1)
                                {
                                    lastButton = (ToolButton)btns[i + 1];
                                }

                                chunk.Add(btn);
                                if (maxHeight < btn.Height) maxHeight = btn.Height;
                                if (btn.Location != new Point(offsetX, rowY)) btn.Location = new Point(offsetX, rowY);

                                if (lastButton == null)
                                {
                                    break;
                                }
                                else
                                {
                                    // contantX0 is this button's right edge plus the outer gap and
                                    // contantX1 also includes the next button; the row ends when
                                    // either exceeds the client width, for any span value.
                                    int contantX0 = offsetX + btn.Width + userToolWindowControl.btnGapOuter;
                                    int contantX1 = offsetX + btn.Width + userToolWindowControl.btnGapInner + lastButton.Width + userToolWindowControl.btnGapOuter;

                                    if (userToolWindowControl.span < 1 && contantX0 > this.ctrl.ClientSize.Width)
                                    {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && contantX0 > this.ctrl.ClientSize.Width)
                                    {
                                        break;
                                    }

                                    if (userToolWindowControl.span < 1 && contantX1 > this.ctrl.ClientSize.Width)
                                    {
                                        break;
                                    }
                                    if (userToolWindowControl.span > 0 && contantX1 > this.ctrl.ClientSize.Width)
                                    {
                                        break;
                                    }
                                    offsetX += btn.Width + userToolWindowControl.btnGapInner;
                                }
                            }

                            // Row entries record the row index, its buttons and the tallest height
                            // in the row.
                            btnRowInfos.Add(new ButtonRowInfo(row, chunk, maxHeight));
                                // Shorter buttons are pushed down so the row is bottom-aligned: a
                                // 60-high button in a 76-high row moves down 16.
                                foreach (ToolButton tb in chunk)
                                {
                                    if (tb.Height < maxHeight)
                                    {
                                        tb.Location = new Point(tb.Location.X, tb.Location.Y + maxHeight - tb.Height);
                                    }
                                }
                            row++;
                            begin += chunk.Count;

                            if (begin >= btns.Count)
                            {
                                rowY += maxHeight + userToolWindowControl.btnGapOuter;
                                break;
                            }
                            else
                            {
                                rowY += maxHeight + userToolWindowControl.btnGapOuter;
                            }    
                        }
                        // The panel keeps its width and takes rowY as height, which already
                        // includes the last row and the outer gap.
                        size = new Size(this.ctrl.Size.Width, rowY);
                    }
                    else
                    {
                        // With no buttons the panel is 24 pixels high, raised below to fit the
                        // name box.
                        size = new Size(this.ctrl.Size.Width, 24);
                    }
                    this.ctrl.Size = size;
                }

                // The panel is never smaller than needed to show the name box along the flow axis.
                if (!userToolWindowControl.horizontalStyle)
                {
                    this.ctrl.Width = Math.Max(this.ctrl.Width, this.txtGroup.Location.X + this.txtGroup.Width);
                }
                else
                {
                    this.ctrl.Height = Math.Max(this.ctrl.Height, this.txtGroup.Location.Y + this.txtGroup.Height);
                }
            }

            /// <summary>
            /// Rebuilt by every layout pass; each entry describes one row or column.
            /// </summary>
            ArrayList btnRowInfos = new ArrayList();
            /// <summary>
            /// In vertical style rowIndex counts columns and rowHeight holds the column's widest
            /// button width.
            /// </summary>
            private class ButtonRowInfo
            {
                public int rowIndex;
                public ArrayList btns;
                public int rowHeight;
                public ButtonRowInfo(int rowIndex, ArrayList btns, int rowHeight)
                {
                    this.rowIndex = rowIndex;
                    this.btns = btns;
                    this.rowHeight = rowHeight;
                }
            }
        }

        /// <summary>
        /// Last hovered button control, static and shared across instances. The MouseEnter handlers
        /// of buttons, the group panel and this control refresh it and clear it, so the previous
        /// button repaints when the cursor moves on.
        /// </summary>
        static System.Windows.Forms.Control UnderCursorButton = null;
        /// <summary>
        /// Wraps one MyCheckButton holding a thumbnail PictureBox, a name Label and a hidden rename
        /// TextBox, and tracks hover, checked and pressed state. The logical Size and Location kept
        /// here may differ from ctrl's own, which is inset by a few pixels depending on state and
        /// on UseBackCtrl.
        /// </summary>
        class ToolButton
        {
            /// <summary>
            /// When true, state is shown by a coloured panel placed behind the button; when false,
            /// the default, MyCheckButton paints state borders itself and no back panel is created.
            /// </summary>
            public static bool UseBackCtrl = false;
            private static bool ControlRefreshed = false;
            
            public MatCapControl userToolWindowControl;
            public MatCapControl.ToolGroup toolGroup;
            
            /// <summary>
            /// The MyCheckButton that receives all mouse input; the picture and label forward their
            /// events to its handlers.
            /// </summary>
            public Control ctrl;
            /// <summary>
            /// Optional coloured panel behind ctrl, created lazily only when UseBackCtrl is on; it
            /// always takes the full logical size and location.
            /// </summary>
            public Control backCtrl;
            public PictureBox ptx;
            public Label lblName;
            public int ImageLocation = 1;
            bool backCtrlDisposable = false;
            public TextBox txtBx;

            /// <summary>
            /// Logical size, which the layout code reads through Width and Height.
            /// </summary>
            private Size size;
            /// <summary>
            /// The setter insets ctrl by state. With UseBackCtrl, a hovered, checked or pressed
            /// button shrinks by 2 when visible2 is true or by 8 otherwise. An idle button keeps
            /// the full size when visible2 is true and shrinks by 4 otherwise, so a 69 × 76 button
            /// becomes 65 × 72.
            /// </summary>
            public Size Size
            {
                get
                {
                    return size;
                }
                set
                {
                    size = value;

                    // Hover takes priority over checked and pressed when choosing the inset.
                    if (isUnderCursor)
                    {
                        if (UseBackCtrl)
                        {
                            if (this.visible2)
                            {
                                ctrl.Size = new Size(value.Width - 2, value.Height - 2);
                            }
                            else
                            {
                                ctrl.Size = new Size(value.Width - 8, value.Height - 8);
                            }
                        }
                        else
                        {
                            ctrl.Size = value;
                        }
                    }
                    else if (this.Checked || mouseDownBtn != MouseButtons.None)
                    {
                        // Checked or pressed uses the same insets as hover.
                        if (UseBackCtrl)
                        {
                            if (this.visible2)
                            {
                                ctrl.Size = new Size(value.Width - 2, value.Height - 2);
                            }
                            else
                            {
                                ctrl.Size = new Size(value.Width - 8, value.Height - 8);
                            }
                        }
                        else
                        {
                            ctrl.Size = value;
                        }
                    }
                    else
                    {
                        // The idle case applies whether or not UseBackCtrl is on.
                        if (this.visible2)
                        {
                            ctrl.Size = value;
                        }
                        else
                        {
                            ctrl.Size = new Size(value.Width - 4, value.Height - 4);
                        }
                    }


                    // The back panel, when present, always covers the full logical size.
                    if (this.backCtrl != null)
                    {
                        this.backCtrl.Size = value;
                    }
                }
            }

            public int Width
            {
                get
                {
                    return Size.Width;
                }
            }

            public int Height
            {
                get
                {
                    return Size.Height;
                }
            }


            /// <summary>
            /// Logical location set by RelocateControlButtons and read back by EnsureVisible and
            /// the bottom-alignment step.
            /// </summary>
            private Point location;
            /// <summary>
            /// Offsets mirror the size insets so ctrl stays centred: a size shrunk by 2, 8 or 4
            /// shifts the location by 1, 4 or 2; for example an idle, not visible2 button at (10,
            /// 10) puts ctrl at (12, 12).
            /// </summary>
            public Point Location
            {
                get
                {
                    return location;
                }
                set
                {
                    location = value;

                    if (isUnderCursor)
                    {
                        if (UseBackCtrl)
                        {
                            if (this.visible2)
                            {
                                ctrl.Location = new Point(location.X + 1, location.Y + 1);
                            }
                            else
                            {
                                ctrl.Location = new Point(location.X + 4, location.Y + 4);
                            }
                        }
                        else
                        {
                            ctrl.Location = value;
                        }
                    }
                    else
                    {
						// Checked or pressed buttons use the same offsets as hovered ones.
						if (this.Checked || mouseDownBtn != MouseButtons.None)
						{
							if (UseBackCtrl)
							{
								if (this.visible2)
								{
									ctrl.Location = new Point(location.X + 1, location.Y + 1);
								}
								else
								{
									ctrl.Location = new Point(location.X + 4, location.Y + 4);
								}
							}
							else
							{
								ctrl.Location = value;
							}
						}
						else
						{
							// An idle button sits at the logical location or 2 pixels in, matching
							// the 4-pixel shrink in Size.
							if (this.visible2)
							{
								ctrl.Location = value;
							}
							else
							{
								ctrl.Location = new Point(location.X + 2, location.Y + 2);
							}
						}
                    }


                    // The back panel is placed at the full logical location.
                    if (this.backCtrl != null)
                    {
                        this.backCtrl.Location = value;
                    }
                }
            }

            public string ToolTip
            {
                get
                {
                    return toolTip;
                }
                set
                {
                }
            }
            public string toolTip = string.Empty;

            /// <summary>
            /// The image is held by the thumbnail PictureBox; Refresh reassigns it only when it
            /// differs.
            /// </summary>
            public System.Drawing.Image image
            {
                get
                {
                    return ptx.Image;
                }
                set
                {
                    ptx.Image = value;
                }
            }

            /// <summary>
            /// Backing flag for visible; both the inset rules and the layout read it.
            /// </summary>
            public bool visible2 = true;
            public bool visible
            {
                get { return visible2; }
            }
            /// <summary>
            /// Scratch flag DoLoopCheck clears and then sets on buttons whose unit is the source of
            /// an env-map unit on a selected character.
            /// </summary>
            public bool generalFlag = false;
            /// <summary>
            /// The unit this button shows; drag-and-drop, assign, rename and delete all work
            /// through it.
            /// </summary>
            public MaterialUnit mtrlUnit;
            private bool checkedInternal = false;

            /// <summary>
            /// Only a real change repaints, so DoLoopCheck can assign it repeatedly without
            /// redrawing.
            /// </summary>
            public bool Checked
            {
                get
                {
                    return checkedInternal;
                }
                set
                {
                    if (value != checkedInternal)
                    {
                        checkedInternal = value;
                        SetCheckStatePresenting();
                    }
                }
            }

            /// <summary>
            /// DoLoopCheck sets this from generalFlag, so in practice it marks buttons whose unit
            /// is assigned to a currently selected object, and the repaint makes that visible.
            /// </summary>
            private bool isUnderCursor = false;
            /// <summary>
            /// Only a change triggers SetCheckStatePresenting, keeping repeated equal assignments
            /// free.
            /// </summary>
            public bool IsUnderCursor
            {
                get
                {
                    return isUnderCursor;
                }
                set
                {
                    bool newValue = value;
                    bool refreshRequired = newValue != isUnderCursor;
                    isUnderCursor = newValue;
                    if (refreshRequired)
                    {
                        SetCheckStatePresenting();
                    }
                }
            }

            /// <summary>
            /// The mouse button that started the current press, or None when idle; any non-None
            /// value counts as pressed in the inset and colour rules.
            /// </summary>
            public MouseButtons mouseDownBtn = MouseButtons.None;
            /// <summary>
            /// Brings visuals in line with hover, checked and pressed state. With UseBackCtrl it
            /// lazily creates the back panel, shows it and colours it with the highlight colour on
            /// hover or the checked colour otherwise, hiding it when idle. It then reassigns Size
            /// and Location to themselves so their setters recompute ctrl's inset, and without
            /// UseBackCtrl invalidates ctrl so MyCheckButton repaints its borders.
            /// </summary>
            public void SetCheckStatePresenting()
            {
                // Hover is handled first and wins over checked and pressed.
                if (IsUnderCursor)
                {
                    if (ToolButton.UseBackCtrl)
                    {
                        if (backCtrl == null)
                        {
                            backCtrl = new Panel();
                            // The new panel starts hidden and off-screen; the Size and Location
                            // reassignment at the end of this method places it.
                            backCtrl.Location = new Point(-10000, -10000);
                            backCtrl.Size = new Size(1, 1);
                            (backCtrl as Panel).BorderStyle = BorderStyle.None;
                            backCtrl.Visible = false;
                            this.toolGroup.ctrl.Controls.Add(backCtrl);
                        }
                        backCtrl.BackColor = BtnHighlightColor;
                        backCtrl.SendToBack();
                        this.backCtrl.Visible = true;
                    }
                }
                else
                {
                    // Checked or pressed uses the back panel too, coloured below.
                    if (this.checkedInternal || mouseDownBtn != MouseButtons.None)
                    {
                        if (ToolButton.UseBackCtrl)
                        {
                            if (backCtrl == null)
                            {
                                backCtrl = new Panel();
                                backCtrl.Location = new Point(-10000, -10000);
                                backCtrl.Size = new Size(1, 1);
                                (backCtrl as Panel).BorderStyle = BorderStyle.None;
                                backCtrl.Visible = false;
                                this.toolGroup.ctrl.Controls.Add(backCtrl);
                            }
                            backCtrl.SendToBack();
                            this.backCtrl.Visible = true;
                        }
                    }
                    else
                    {
                        // Idle buttons hide the panel but keep it for reuse.
                        if (backCtrl != null)
                        {
                            this.backCtrl.Visible = false;
                        }
                    }
                    // In the non-hover branch the colour is set even when the panel is hidden, so
                    // it is ready the next time it is shown.
                    if (backCtrl != null)
                    {
                        backCtrl.BackColor = BtnCheckedColor;
                    }
                }

                {
                    // Self-assignment reruns the setters, which pick the inset for the state just
                    // applied; removing these lines would leave ctrl at its old size and position.
                    this.Size = this.Size;
                    this.Location = this.Location;
                    if (!ToolButton.UseBackCtrl)
                    {
                        this.ctrl.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Stores references first, since the Size setter below reads state fields and ctrl.
            /// The initial Size comes from ctrl before any state is set, so it follows the idle
            /// branch and ctrl keeps its size.
            /// </summary>
            public ToolButton(MatCapControl userToolWindowControl, ToolGroup toolGroup, Control ctrl, MaterialUnit mtrlUnit)
            {
                this.userToolWindowControl = userToolWindowControl;
                this.toolGroup = toolGroup;
                this.ctrl = ctrl;
                // Idle and visible2 true leaves ctrl's size unchanged here.
                this.Size = this.ctrl.Size;
                this.mtrlUnit = mtrlUnit;
                // The ctrl handlers hold the shared logic; the picture and label handlers below
                // translate their coordinates and call into them.
                this.ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                this.ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
                this.ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
                this.ctrl.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);
                this.ctrl.DoubleClick += new EventHandler(ctrl_DoubleClick);
                this.ctrl.MouseEnter += new EventHandler(ctrl_MouseEnter);
                this.ctrl.MouseLeave += new EventHandler(ctrl_MouseLeave);
                this.ctrl.LostFocus += new EventHandler(ctrl_LostFocus);

                // With UseBackCtrl on, a back panel is created up front behind the button and also
                // refreshes hover state when the cursor enters it.
                if (UseBackCtrl)
                {
                    if (!backCtrlDisposable)
                    {
                        this.backCtrl = new Panel();
                        backCtrl.Location = new Point(-10000, -10000);
                        backCtrl.Size = new Size(1, 1);
                        (backCtrl as Panel).BorderStyle = BorderStyle.None;
                        backCtrl.Visible = false;
                        this.toolGroup.ctrl.Controls.Add(this.backCtrl);
                        backCtrl.SendToBack();
                        this.backCtrl.MouseEnter += new EventHandler(backCtrl_MouseEnter);
                    }
                }

                // Child controls are created before SetControlGeo sizes them and adds them to
                // ctrl.
                this.ptx = new System.Windows.Forms.PictureBox();
                this.lblName = new System.Windows.Forms.Label();
                this.txtBx = new System.Windows.Forms.TextBox();
                this.txtBx.Visible = false;

                // Geometry depends on the static ButtonSize, so it must already be scaled.
                SetControlGeo();
                this.txtBx.LostFocus += new EventHandler(txtBx_LostFocus);

                // Thumbnail double-click assigns the unit; label double-click starts renaming.
                this.ptx.MouseDoubleClick += new MouseEventHandler(ptx_MouseDoubleClick);
                this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
                this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
                this.ptx.MouseUp += new MouseEventHandler(ptx_MouseUp);
                this.ptx.MouseWheel += new MouseEventHandler(ptx_MouseWheel);
                this.ptx.MouseLeave += new EventHandler(ptx_MouseLeave);
                this.ptx.MouseEnter += new EventHandler(ptx_MouseEnter);
                this.ptx.LostFocus += new EventHandler(ptx_LostFocus);

                // AutoSize lets the label follow its text, overriding the size set in
                // SetControlGeo.
                this.lblName.AutoSize = true;
                this.lblName.MouseDoubleClick += new MouseEventHandler(lblName_MouseDoubleClick);
                this.lblName.MouseDown += new MouseEventHandler(lblName_MouseDown);
                this.lblName.MouseMove += new MouseEventHandler(lblName_MouseMove);
                this.lblName.MouseUp += new MouseEventHandler(lblName_MouseUp);
                this.lblName.MouseWheel += new MouseEventHandler(lblName_MouseWheel);
                this.lblName.MouseLeave += new EventHandler(lblName_MouseLeave);
                this.lblName.MouseEnter += new EventHandler(lblName_MouseEnter);
                this.lblName.LostFocus += new EventHandler(lblName_LostFocus);

                // Only the thumbnail accepts drops, so a unit is reordered by dropping it on
                // another button's picture.
                this.ptx.AllowDrop = true;
                this.ptx.DragEnter += new DragEventHandler(ptx_DragEnter);
                this.ptx.DragOver += new DragEventHandler(ptx_DragOver);
                this.ptx.DragDrop += new DragEventHandler(ptx_DragDrop);
                this.ptx.SizeChanged += new EventHandler(ptx_SizeChanged);
            }

            /// <summary>
            /// If the picture box ends up with a different size than SetControlGeo gave it, the
            /// whole group is rebuilt through Referesh, which deselects and reselects the group.
            /// </summary>
            void ptx_SizeChanged(object sender, EventArgs e)
            {
                ControlRefreshed = true;
                if (ptx.Size != ptXSize)
                {
                    toolGroup.userToolWindowControl.Referesh();
                }
            }

            /// <summary>
            /// Intended picture size and location recorded by SetControlGeo for comparison in
            /// ptx_SizeChanged.
            /// </summary>
            Size ptXSize;
            Point ptxLoc;
            /// <summary>
            /// Lays out a square thumbnail inset from the button sides, the name label under it and
            /// the rename box on top of the label. At unscaled size the picture is 57 × 57 at (6,
            /// 2), and the label is 65 wide and 76 − 2 − 57 − 2 = 15 high at (2, 59).
            /// </summary>
            private void SetControlGeo()
            {
                // Scaled insets are rounded to the nearest pixel with +0.5 before truncation.
                if (My3DUtil.GUIScale > 1)
                {
                    float scale = My3DUtil.GUIScale;
                    // At scale 1.5 the button is 104 wide, the inset (int)(18.5) = 18, so the
                    // picture is 86 × 86 at (9, 3).
                    this.ptx.Size = new Size(ButtonSize.Width - (int)(scale * 12 + 0.5f), ButtonSize.Width - (int)(scale * 12 + 0.5f));
                    this.ptx.Location = new Point((int)(scale * 6 + 0.5f), (int)(scale * 2 + 0.5f));
                    this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;
                    ctrl.Controls.Add(this.ptx);
                    this.lblName.Size = new Size(ButtonSize.Width - (int)(scale * 4 + 0.5f), MatCapControl.ButtonSize.Height - ptx.Location.Y - ptx.Size.Height - (int)(scale * 2 + 0.5f));
                    this.lblName.Location = new Point((int)(scale * 2 + 0.5f), ptx.Location.Y + ptx.Height);
                    ctrl.Controls.Add(this.lblName);
                    if (My3DUtil.GUIScaledFont != null)
                    {
                        this.lblName.Font = My3DUtil.GUIScaledFont;
                    }
                    this.txtBx.Size = this.lblName.Size;
                    this.txtBx.Location = this.lblName.Location;
                    ctrl.Controls.Add(this.txtBx);
                }
                else
                {
                    // Unscaled layout uses fixed insets of 6 at the sides and 2 at the top.
                    this.ptx.Size = new Size(ButtonSize.Width - 12, ButtonSize.Width - 12);
                    this.ptx.Location = new Point(6, 2);
                    this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;
                    ctrl.Controls.Add(this.ptx);
                    // The label height takes whatever remains below the picture minus 2 pixels.
                    this.lblName.Size = new Size(ButtonSize.Width - 4, MatCapControl.ButtonSize.Height - ptx.Location.Y - ptx.Size.Height - 2);
                    this.lblName.Location = new Point(2, ptx.Location.Y + ptx.Height);
                    ctrl.Controls.Add(this.lblName);
                    this.txtBx.Size = this.lblName.Size;
                    this.txtBx.Location = this.lblName.Location;
                    ctrl.Controls.Add(this.txtBx);
                }

                // Recorded after the picture is placed, so later size changes can be detected.
                ptXSize = this.ptx.Size;
                ptxLoc = this.ptx.Location;
            }

            /// <summary>
            /// Accepts only a MaterialUnit payload coming from another button; dropping a unit on
            /// its own button shows the no-drop cursor.
            /// </summary>
            private void ptx_DragEnter(object sender, DragEventArgs e)
            {
                if (e.Data.GetDataPresent(typeof(MaterialUnit)))
                {
                    MaterialUnit mu = (MaterialUnit)e.Data.GetData(typeof(MaterialUnit));
                    if (mu != this.mtrlUnit)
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
            /// Repeats the DragEnter check on every move so the cursor stays correct.
            /// </summary>
            private void ptx_DragOver(object sender, DragEventArgs e)
            {
                if (e.Data.GetDataPresent(typeof(MaterialUnit)))
                {
                    MaterialUnit mu = (MaterialUnit)e.Data.GetData(typeof(MaterialUnit));
                    if (mu != this.mtrlUnit)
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
            /// Swaps the dragged unit and this button's unit in the selected group, in both
            /// mtrlUnits and toolBtns. This relies on toolBtns mirroring mtrlUnits index for index,
            /// as Refresh builds it. begin is the dragged unit's index and end this one's, so
            /// dragging index 4 onto index 1 exchanges the two instead of shifting the ones
            /// between.
            /// </summary>
            private void ptx_DragDrop(object sender, DragEventArgs e)
            {
                if (e.Data.GetDataPresent(typeof(MaterialUnit)))
                {
                    MaterialUnit mu = (MaterialUnit)e.Data.GetData(typeof(MaterialUnit));
                    if (mu != this.mtrlUnit)
                    {
                        // A unit dragged from another group's list is ignored.
                        if (this.userToolWindowControl.SelectedGroup.mtrlUnits.Contains(mu))
                        {
                            // Both indices start at -1 and stay so if a unit is not found.
                            int begin = -1;
                            int end = -1;
                            for (int i = 0; i < this.userToolWindowControl.SelectedGroup.mtrlUnits.Count; i++)
                            {
                                if (this.mtrlUnit == (MaterialUnit)this.userToolWindowControl.SelectedGroup.mtrlUnits[i])
                                {
                                    end = i;
                                }
                                if (mu == (MaterialUnit)this.userToolWindowControl.SelectedGroup.mtrlUnits[i])
                                {
                                    begin = i;
                                }
                            }
                            // Both units must have been found in the group.
                            if (begin != -1 && end != -1)
                            {
                                ToolButton youGot = null;
                                ToolButton otherHalf = null;
                                // Confirms that the button at each index belongs to the expected
                                // unit before swapping, so a mismatch between the two lists aborts
                                // the swap.
                                for (int i = 0; i < this.userToolWindowControl.toolGroup.toolBtns.Count; i++)
                                {
                                    ToolButton tb = (ToolButton)this.userToolWindowControl.toolGroup.toolBtns[i];
                                    if (tb.mtrlUnit == mu)
                                    {
                                        if (begin == i)
                                        {
                                            youGot = tb;
                                        }
                                    }
                                    if (tb == this)
                                    {
                                        if (end == i)
                                        {
                                            otherHalf = tb;
                                        }
                                    }
                                }
                                // Only a fully verified pair is swapped.
                                if (youGot != null && otherHalf != null)
                                {
                                    this.userToolWindowControl.SelectedGroup.mtrlUnits[begin] = this.mtrlUnit;
                                    this.userToolWindowControl.SelectedGroup.mtrlUnits[end] = mu;

                                    // The button list is swapped exactly like the unit list,
                                    // keeping the index mapping intact; the unit-to-button table
                                    // needs no change.
                                    this.userToolWindowControl.toolGroup.toolBtns[begin] = this;
                                    this.userToolWindowControl.toolGroup.toolBtns[end] = youGot;
                                    this.userToolWindowControl.RelocateControls();
                                    this.userToolWindowControl.EnsureVisible(mu);
                                    // Focus moves to the dragged button at its new place after
                                    // layout scrolls it into view.
                                    youGot.ctrl.Focus();
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Commits the rename of the unit when the box loses focus. Trimmed, non-blank text
            /// that differs from the label renames both the label and the unit; otherwise nothing
            /// changes. The box is always hidden and emptied and the label shown again. Unit names
            /// are not checked for uniqueness here.
            /// </summary>
            void txtBx_LostFocus(object sender, EventArgs e)
            {
                string text = this.txtBx.Text.Trim();
                // Blank or unchanged text leaves the name as it was.
                if (string.IsNullOrWhiteSpace(text) == false && text != this.lblName.Text)
                {
                    this.lblName.Text = text;
                    this.mtrlUnit.name = text;
                }
                // Emptying the box ensures renameToolStripMenuItem_Click starts from the label
                // text next time.
                this.txtBx.Visible = false;
                this.txtBx.Text = string.Empty;
                this.lblName.Visible = true;
            }

            void lblName_LostFocus(object sender, EventArgs e)
            {
                ctrl_LostFocus(sender, e);
            }

            void lblName_MouseEnter(object sender, EventArgs e)
            {
                this.ctrl_MouseEnter(sender, e);
            }

            void lblName_MouseLeave(object sender, EventArgs e)
            {
                this.ctrl_MouseLeave(sender, e);
            }

            void lblName_MouseWheel(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseWheel(sender, e);
            }

            /// <summary>
            /// Label and picture events are translated into ctrl coordinates by adding the child's
            /// location, so press points and the bounds tests in the ctrl handlers agree no matter
            /// which child got the event.
            /// </summary>
            void lblName_MouseUp(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseUp(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.lblName.Location.X, e.Y + this.lblName.Location.Y, e.Delta));
            }

            void lblName_MouseMove(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseMove(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.lblName.Location.X, e.Y + this.lblName.Location.Y, e.Delta));
            }

            void lblName_MouseDown(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseDown(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.lblName.Location.X, e.Y + this.lblName.Location.Y, e.Delta));
            }

            /// <summary>
            /// Double-clicking the name starts renaming through the owner's menu handler, which
            /// acts on activeToolButton; the preceding mouse down on the label has already made
            /// this button active.
            /// </summary>
            void lblName_MouseDoubleClick(object sender, MouseEventArgs e)
            {
                this.userToolWindowControl.renameToolStripMenuItem_Click(null, null);
                this.ctrl_DoubleClick(sender, e);
            }

            void ptx_LostFocus(object sender, EventArgs e)
            {
                this.ctrl_LostFocus(sender, e);
            }

            void ptx_MouseEnter(object sender, EventArgs e)
            {
                this.ctrl_MouseEnter(sender, e);
            }

            void ptx_MouseLeave(object sender, EventArgs e)
            {
                this.ctrl_MouseLeave(sender, e);
            }

            void ptx_MouseWheel(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseWheel(sender, e);
            }

            void ptx_MouseUp(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseUp(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.ptx.Location.X, e.Y + this.ptx.Location.Y, e.Delta));
            }

            void ptx_MouseMove(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseMove(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.ptx.Location.X, e.Y + this.ptx.Location.Y, e.Delta));
            }

            void ptx_MouseDown(object sender, MouseEventArgs e)
            {
                this.ctrl_MouseDown(this.ctrl, new MouseEventArgs(e.Button, e.Clicks, e.X + this.ptx.Location.X, e.Y + this.ptx.Location.Y, e.Delta));
            }

            /// <summary>
            /// Double-clicking the thumbnail assigns this unit: with Ctrl alone as the global
            /// matcap, otherwise to the selected objects. Both handlers act on activeToolButton,
            /// set by the preceding press.
            /// </summary>
            void ptx_MouseDoubleClick(object sender, MouseEventArgs e)
            {
                // The equality test means only Ctrl with no other modifier selects the global
                // path.
                if (Control.ModifierKeys == Keys.Control)
                {
                    this.userToolWindowControl.assignToObjectToolStripMenuItem_Click(null, null);
                }
                else
                {
					this.userToolWindowControl.assignToSelectedObjectsToolStripMenuItem_Click(null, null);
                }
                this.ctrl_DoubleClick(sender, e);
            }

            /// <summary>
            /// Handles release on the button. A left release inside the button with Alt alone
            /// deletes the unit after confirmation, unless a scroll-drag happened. Releasing the
            /// button that started the press restores visuals and focuses the group panel. A right
            /// release inside the button, without scrolling, rebuilds and shows the menu with
            /// unit-specific entries.
            /// </summary>
            private void ctrl_MouseUp(object sender, MouseEventArgs e)
            {
                // Deletion requires that the left button both started and ended the press.
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Button == mouseDownBtn)
                    {
                        if (!scrollEnabled)
                        {
                            // Coordinates arrive in ctrl space, including those translated from
                            // the picture and label.
                            if(new Rectangle(new Point(0, 0), this.ctrl.Size).Contains(e.X, e.Y))
                            {
                                if (Control.ModifierKeys == Keys.Alt)
                                {
                                    this.userToolWindowControl.deleteToolStripMenuItem_Click(null, null);
                                }
                            }
                        }
                    }
                }

                // mouseDownBtn is cleared here; the button pressed before is kept for the check
                // below.
                MouseButtons downBtn = mouseDownBtn;
                mouseDownBtn = MouseButtons.None;

                // A release of any other button leaves the pressed state already cleared above but
                // skips the repaint and focus change.
                if (e.Button == downBtn)
                {
                    mouseDownBtn = MouseButtons.None;
                    this.SetCheckStatePresenting();
                    // Focus moves to the parent so the button no longer holds it.
                    if (this.ctrl.Parent != null)
                    {
                        this.ctrl.Parent.Focus();
                    }
                }

                // After a right-drag scroll, scrollEnabled stays true until the next press, so no
                // menu opens on that release.
                if (!scrollEnabled)
                {
                    if (new Rectangle(new Point(0, 0), this.ctrl.Size).Contains(e.X, e.Y))
                    {
                        if (e.Button == MouseButtons.Right)
                        {
                            // BuildMenus restores the full item list before the visibility flags
                            // below are applied.
                            this.userToolWindowControl.BuildMenus();
                            // Creation and group items need a selected group; unit items are
                            // always shown when the menu comes from a button.
                            this.userToolWindowControl.newToolStripMenuItem.Visible = this.userToolWindowControl.SelectedGroup != null;
                            this.userToolWindowControl.newSphereMapToolStripMenuItem.Visible = this.userToolWindowControl.SelectedGroup != null;
                            this.userToolWindowControl.createFromSceneToolStripMenuItem.Visible = this.userToolWindowControl.SelectedGroup != null;
                            this.userToolWindowControl.groupSeparator.Visible = this.userToolWindowControl.SelectedGroup != null;

                            // The unit commands are shown because a button was right-clicked; the
                            // background handler hides them.
                            this.userToolWindowControl.deleteToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.assignToObjectToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.assignToSelectedObjectsToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.selectAssignedToObjectsToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.renameToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.moveToToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.copyToToolStripMenuItem.Visible = true;
                            this.userToolWindowControl.deleteGroupToolStripMenuItem.Visible = this.userToolWindowControl.SelectedGroup != null;
                            // Default-matcap entries apply only to sphere units, which have
                            // exactly one texture path.
                            this.userToolWindowControl.setAsDefaultMatCapToolStripMenuItem.Visible = mtrlUnit.txFiles != null && mtrlUnit.txFiles.Count == 1;
                            this.userToolWindowControl.clearDefaultMatCapToolStripMenuItem.Visible = mtrlUnit.txFiles != null && mtrlUnit.txFiles.Count == 1;

                            // Checked means some unit is the global matcap, not necessarily this
                            // one.
                            this.userToolWindowControl.assignToObjectToolStripMenuItem.Checked = selectedMtrlUnit != null;
                            // Checked whenever a default unit exists in any group, whichever unit
                            // that is.
                            this.userToolWindowControl.setAsDefaultMatCapToolStripMenuItem.Checked = this.userToolWindowControl.DefaulMtrlUnit != null;
                            this.userToolWindowControl.verticalToolStripMenuItem.Checked = !this.userToolWindowControl.horizontalStyle;
                            this.userToolWindowControl.horizontalToolStripMenuItem.Checked = this.userToolWindowControl.horizontalStyle;
                            // The window items reflect the dock panel's current option and scroll
                            // state.
                            this.userToolWindowControl.controlBoxVisibleToolStripMenuItem.Checked = this.userToolWindowControl.dockPanel.Options.ShowAutoHideButton;
                            this.userToolWindowControl.scrollBarsHiddenToolStripMenuItem.Checked = !this.userToolWindowControl.dockPanel.ControlContainer.AutoScroll;
                            // Window commands appear only while UserToolWindowControl is in edit
                            // mode.
                            this.userToolWindowControl.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
                            this.userToolWindowControl.windowSeparator.Visible = UserToolWindowControl.inEditMode;
                            this.userToolWindowControl.deleteSeparator.Visible = true;

                            // The menu opens at the release point, relative to the control that
                            // raised the event.
                            this.userToolWindowControl.contextMenuStrip1.Show(sender as Control, new Point(e.X, e.Y));
                        }
                    }
                }
            }

            /// <summary>
            /// Set once a right-drag moves far enough; cleared on the next press.
            /// </summary>
            private bool scrollEnabled = false;
            private Point MLBPt;
            /// <summary>
            /// A right-drag becomes scrolling only after moving more than 12 pixels from the press,
            /// and the anchor is reset there so scrolling starts from zero. A left-drag beyond 8
            /// pixels starts drag-and-drop of the unit, which ptx_DragDrop on another button turns
            /// into a swap.
            /// </summary>
            private void ctrl_MouseMove(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (!scrollEnabled)
                    {
                        // The anchor resets when scrolling starts, and the state repaint shows the
                        // change.
                        if (Math.Abs(e.X - MLBPt.X) > 12 || Math.Abs(e.Y - MLBPt.Y) > 12)
                        {
                            MLBPt = new Point(e.X, e.Y);
                            scrollEnabled = true;
                            SetCheckStatePresenting();
                        }
                    }
                    else
                    {
                        // Each move passes the offset from the anchor to SetScroll.
                        userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // MLBPt was set on the left press, so this measures the drag distance from it.
                    if (Math.Abs(e.X - MLBPt.X) > 8 || Math.Abs(e.Y - MLBPt.Y) > 8)
                    {
                        if (mtrlUnit != null)
                        {
                            // DoDragDrop runs a modal drag loop until the drop completes or is
                            // cancelled.
                            this.ptx.DoDragDrop(mtrlUnit, DragDropEffects.Move);
                        }
                    }
                }
            }

            /// <summary>
            /// Any press makes this the active button for menu commands. Only the first of
            /// overlapping presses records mouseDownBtn, focuses the button and resets scrolling.
            /// Left and right record the press point; a middle click assigns the unit at once, Ctrl
            /// alone choosing the global slot.
            /// </summary>
            private void ctrl_MouseDown(object sender, MouseEventArgs e)
            {
                // Set before anything else, so menu handlers invoked from this press see this
                // button.
                activeToolButton = this;

                // A second button pressed while one is held does not replace the first one.
                if (mouseDownBtn == MouseButtons.None)
                {
                    this.ctrl.Focus();
                    mouseDownBtn = e.Button;
                    scrollEnabled = false;
                    SetCheckStatePresenting();
                }

                if (e.Button == MouseButtons.Left)
                {
                    MLBPt = new Point(e.X, e.Y);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    MLBPt = new Point(e.X, e.Y);
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    // Middle click uses the same Ctrl rule as a thumbnail double-click.
                    if (Control.ModifierKeys == Keys.Control)
                    {
						this.userToolWindowControl.assignToObjectToolStripMenuItem_Click(null, null);
                    }
                    else
                    {
						this.userToolWindowControl.assignToSelectedObjectsToolStripMenuItem_Click(null, null);
                    }
                }
            }

            /// <summary>
            /// Wheel input on a button scrolls the whole palette like the background.
            /// </summary>
            public void ctrl_MouseWheel(object sender, MouseEventArgs e)
            {
                userToolWindowControl.UserToolWindowControl_MouseWheel(sender, e);
            }

            private void ctrl_DoubleClick(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Entering the back panel counts as leaving the previous button.
            /// </summary>
            void backCtrl_MouseEnter(object sender, EventArgs e)
            {
                if (UnderCursorButton != null)
                {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
            }

            /// <summary>
            /// Refreshes the previously hovered control before recording this one, so only one
            /// control is tracked at a time.
            /// </summary>
            private void ctrl_MouseEnter(object sender, EventArgs e)
            {
                if (UnderCursorButton != null)
                {
                    UnderCursorButton.Refresh();
                    UnderCursorButton = null;
                }
                // The control, not the ToolButton, is stored so a Refresh call can repaint it.
                UnderCursorButton = this.ctrl;
            }

            private void ctrl_MouseLeave(object sender, EventArgs e)
            {
            }
            private void ctrl_LostFocus(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Clears a press whose release this button never saw, for example when the button was
            /// released outside it; the owner calls this on button-free mouse moves.
            /// </summary>
            public void CleanUpMess()
            {
                if (this.mouseDownBtn != MouseButtons.None)
                {
                    this.mouseDownBtn = MouseButtons.None;
                    this.SetCheckStatePresenting();
                }
            }
        }
        /// <summary>
        /// Reads the first and only panel; it exists from the constructor on, so this never sees an
        /// empty list.
        /// </summary>
        MatCapControl.ToolGroup toolGroup
        {
            get
            {
                return (MatCapControl.ToolGroup)toolGroups[0];
            }
        }

        /// <summary>
        /// The group whose units the panel shows.
        /// </summary>
        MatCapControl.MaterialGroup SelectedGroup
        {
            get
            {
                return selectedGroupInternal;
            }
            set
            {
                // Ignored while the control has no parent, so selections made before hosting are
                // lost.
                if (this.Parent == null)
                {
                    return;
                }
                // Assigning the current group does nothing; Referesh uses a null assignment in
                // between to force a rebuild.
                if (value != selectedGroupInternal)
                {
                    selectedGroupInternal = value;
                    if (value != null)
                    {
                        toolGroup.txtGroup.Text = value.name;
                        this.Refresh(value);
                    }
                    else
                    {
                        toolGroup.txtGroup.Text = string.Empty;
                        this.toolGroup.Clear();
                    }
                    // Either way the custom scroll resets to the start and a layout pass runs.
                    scrollPos = 0;
                    RelocateControls();
                }
            }
        }
        MatCapControl.MaterialGroup selectedGroupInternal = null;

        /// <summary>
        /// Mirrors the menu item's check mark; sphere units created while it is on embed their file
        /// bytes.
        /// </summary>
        bool keepImgFileInSystem { get { return this.keepImageFileInAppDatabaseToolStripMenuItem.Checked; } }

        /// <summary>
        /// A named, ordered list of units; the unit order is the button order when the group is
        /// displayed.
        /// </summary>
        private class MaterialGroup
        {
            public string name;
            public ArrayList mtrlUnits = new ArrayList();
            private MatCapControl materialLibraryControl2;

            public MaterialGroup(MatCapControl materialLibraryControl2)
            {
                this.materialLibraryControl2 = materialLibraryControl2;
            }
        }

        /// <summary>
        /// Orders groups by name with string.Compare and ignoreCase false, a culture-aware,
        /// case-sensitive comparison; a null argument compares equal to anything.
        /// </summary>
        private class MaterialGroupSortClass : IComparer
        {
            public int Compare(object left, object right)
            {
                // ArrayList.Sort passes elements directly, so a null group would only come from a
                // null entry in the list.
                if (left == null || right == null)
                {
                    return 0;
                }

                MaterialGroup la = (MaterialGroup)left;
                MaterialGroup ra = (MaterialGroup)right;

                // string.Compare places a null name before any non-null name.
                int ret = string.Compare(la.name, ra.name, false);
                return ret;
            }
        }

        /// <summary>
        /// One matcap entry: one path for a sphere map or six for a cube map, an optional thumbnail
        /// and its encoded bytes, optional embedded file bytes, and a lazily created envMapUnit.
        /// </summary>
        public class MaterialUnit
        {
            /// <summary>
            /// A fresh Guid string per unit, replaced by the saved value in Apply; RetrieveMatCap
            /// and CreateEnvMapUnit use it as the key.
            /// </summary>
            public string idName;
            public bool assigned = false;
            public bool isDefault = false;
            public Image img = null;
            /// <summary>
            /// Encoded thumbnail bytes loaded from a DataSet; when present Save writes them back
            /// instead of re-encoding img.
            /// </summary>
            public byte[] imgBytes = null;
            /// <summary>
            /// Copy of the original file, embedded only when the keep-in-database option was on at
            /// creation; passed to CreateEnvMapUnit with the paths.
            /// </summary>
            public byte[] fileBytes = null;

            public string name;
            public ArrayList txFiles;
            /// <summary>
            /// Created on first assignment and shared by every character it is given to;
            /// DisposeUnusedMatcap and DisposeMatCap dispose and null it.
            /// </summary>
            public LanlaNor.Character.EnvMapUnit envMapUnit;            

            public MaterialUnit()
            {
                this.idName = Guid.NewGuid().ToString();
            }

            public MaterialUnit(Image img, string name, ArrayList txFiles)
            {
                this.idName = Guid.NewGuid().ToString();
                this.img = img;
                this.name = name;
                this.txFiles = txFiles;
            }

            /// <summary>
            /// Deep-copies the image, both byte arrays and the path list, but the copy gets a new
            /// idName and keeps assigned, isDefault and envMapUnit at their defaults, so it is an
            /// independent, unassigned unit.
            /// </summary>
            public MatCapControl.MaterialUnit Clone()
            {
                // The parameterless constructor supplies the new idName.
                MatCapControl.MaterialUnit mu = new MaterialUnit();
                mu.name = this.name;
                if (img != null)
                {
                    mu.img = (Image)this.img.Clone();
                }
                if (imgBytes != null)
                {
                    mu.imgBytes = new byte[imgBytes.Length];
                    imgBytes.CopyTo(mu.imgBytes, 0);
                }
                if (txFiles != null)
                {
                    mu.txFiles = new ArrayList();
                    foreach (string i in txFiles)
                    {
                        mu.txFiles.Add(i);
                    }
                }
                if (fileBytes != null)
                {
                    mu.fileBytes = new byte[fileBytes.Length];
                    fileBytes.CopyTo(mu.fileBytes, 0);
                }
                return mu;
            }
        }

        /// <summary>
        /// Adds a new panel as a child of this control and wraps it; the name argument is not
        /// applied to the panel.
        /// </summary>
        MatCapControl.ToolGroup AddNewGroup(string groupName)
        {
            Panel ptx = new Panel();
            this.Controls.Add(ptx);
            ToolGroup g = new ToolGroup(this, ptx);
            toolGroups.Add(g);
            return g;
        }

        /// <summary>
        /// Builds a MyCheckButton and its ToolButton wrapper for one unit. The caller must add
        /// tb.ctrl to the panel and record the unit in material_Btn_Table.
        /// </summary>
        MatCapControl.ToolButton CreateNewToolButton(ToolGroup tg, MaterialUnit mtrlUnit, Image img)
        {
            MyCheckButton btn = new MyCheckButton();
            // The button starts off-screen until RelocateControlButtons places it.
            btn.Location = new Point(-100, -100);
            // New buttons copy the first existing button's logical size so a group keeps uniform
            // buttons.
            Size btnSize = ButtonSize;
            if (tg.toolBtns.Count > 0)
            {
                btnSize = ((ToolButton)tg.toolBtns[0]).Size;
            }
            btn.Size = btnSize;
            btn.Text = "";
            ToolButton tb = new ToolButton(this, tg, btn, mtrlUnit);
            btn.toolBtn = tb;
            btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;

            tb.image = img;
            tb.ptx.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            tb.lblName.Text = mtrlUnit.name;
            return tb;
        }

        /// <summary>
        /// Scrolls by half the largest visible button extent along the flow axis, at least 10
        /// pixels; a positive Delta (wheel up) scrolls back. Nothing happens while any button is
        /// pressed. With 76-high buttons in horizontal style the step is max(10, 38) = 38 pixels.
        /// </summary>
        private void UserToolWindowControl_MouseWheel(object sender, MouseEventArgs e)
        {
            bool ignore = false;
            
            int minSpanX = 10;
            int minSpanY = 10;
            foreach (ToolGroup g in toolGroups)
            {
                if (g.Visible)
                {
                    foreach (ToolButton b in g.toolBtns)
                    {
                        if (b.visible)
                        {
                            if (minSpanX < b.Size.Width) minSpanX = b.Size.Width;
                            if (minSpanY < b.Size.Height) minSpanY = b.Size.Height;
                            // A pressed button stops the scan and suppresses wheel scrolling.
                            if (b.mouseDownBtn != MouseButtons.None)
                            {
                                ignore = true;
                                break;
                            }
                        }
                    }
                    if (ignore)
                    {
                        break;
                    }
                }
            }

            if (!ignore)
            {
                int step;

                // Vertical style scrolls along X by button width, horizontal style along Y by
                // button height.
                if (!horizontalStyle)
                {
                    step = Math.Max(10, minSpanX / 2);
                }
                else
                {
                    step = Math.Max(10, minSpanY / 2);
                }

                // Wheel up moves toward the start.
                if (e.Delta > 0)
                {
                    step = -step;
                }

                Point ptOffset = new Point(step, step);
                SetScroll(ptOffset);
            }
        }

        /// <summary>
        /// Acts only with AutoScroll off. Turns a pixel delta on the flow axis into a fraction of
        /// the overflow and clamps scrollPos to [0, 1]; with 400 pixels of overflow a 38-pixel
        /// delta adds 0.095. Layout runs only when the clamped value changes.
        /// </summary>
        private void SetScroll(Point scrollValue)
        {
            // With native scroll bars the container scrolls itself and scrollPos is not used.
            if (!dockPanel.ControlContainer.AutoScroll)
            {
                int scrollSpan;
                int scrollDelta;
                if (!horizontalStyle)
                {
                    scrollSpan = this.Size.Width - this.Parent.ClientSize.Width;
                    scrollDelta = scrollValue.X;
                }
                else
                {
                    scrollSpan = this.Size.Height - this.Parent.ClientSize.Height;
                    scrollDelta = scrollValue.Y;
                }

                // No overflow means nothing to scroll, which also avoids dividing by zero.
                if (scrollSpan > 0)
                {
                    float step = ((float)scrollDelta) / ((float)scrollSpan);
                    float newScrollPos = this.scrollPos;
                    // Clamping keeps the content from scrolling past either end.
                    newScrollPos = Math.Max(0, Math.Min(1, newScrollPos + step));
                    if (newScrollPos != this.scrollPos)
                    {
                        this.scrollPos = newScrollPos;
                        RelocateControls();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls so a unit's button is in view. With AutoScroll on it focuses the button and uses
        /// ScrollControlIntoView. Otherwise it measures the button's leading and trailing edges
        /// against the parent's client area and scrolls by just enough. Units with no button in the
        /// displayed group are ignored.
        /// </summary>
        private void EnsureVisible(MaterialUnit mtrl)
        {
            ToolButton toolBtn = (ToolButton)this.material_Btn_Table[mtrl];
            if (toolBtn != null)
            {
                // Native scrolling handles both directions by itself.
                if (this.dockPanel.ControlContainer.AutoScroll)
                {
                    toolBtn.ctrl.Focus();
                    this.dockPanel.ControlContainer.ScrollControlIntoView(toolBtn.ctrl);
                }
                else
                {
                    // Offsets add up from button to group panel to this control, whose location is
                    // negative when scrolled.
                    Control toolGroup = toolBtn.toolGroup.ctrl;
                    int scrollDataInPixel = 0;
                    int scrollMax = 0;
                    if (!horizontalStyle)
                    {
                        scrollMax = this.Size.Width - this.Parent.ClientSize.Width;
                        if (scrollMax > 0)
                        {
                            // In vertical style the names top and bottom refer to the left and
                            // right edges.
                            int topToolBtn = toolBtn.Location.X + toolGroup.Location.X + this.Location.X;
                            int bottomToolBtn = toolBtn.Location.X + toolGroup.Location.X + this.Location.X + toolBtn.Size.Width - this.Parent.ClientSize.Width;
                            // A leading edge before the view scrolls back by that many pixels; a
                            // trailing edge past the view scrolls forward by the overhang.
                            if (topToolBtn < 0)
                            {
                                scrollDataInPixel = topToolBtn;
                            }
                            else if (bottomToolBtn > 0)
                            {
                                scrollDataInPixel = bottomToolBtn;
                            }
                        }
                    }
                    else
                    {
                        scrollMax = this.Size.Height - this.Parent.ClientSize.Height;
                        if (scrollMax > 0)
                        {
                            int topToolBtn = toolBtn.Location.Y + toolGroup.Location.Y + this.Location.Y;
                            int bottomToolBtn = toolBtn.Location.Y + toolGroup.Location.Y + this.Location.Y + toolBtn.Size.Height - this.Parent.ClientSize.Height;
                            if (topToolBtn < 0)
                            {
                                scrollDataInPixel = topToolBtn;
                            }
                            else if (bottomToolBtn > 0)
                            {
                                scrollDataInPixel = bottomToolBtn;
                            }
                        }
                    }
                    // The pixel distance becomes a fraction of the overflow exactly as in
                    // SetScroll, and is clamped the same way.
                    if (scrollMax > 0 && scrollDataInPixel != 0)
                    {
                        float step = ((float)scrollDataInPixel) / ((float)scrollMax);
                        float newScrollPos = this.scrollPos;
                        newScrollPos = Math.Max(0, Math.Min(1, newScrollPos + step));
                        if (newScrollPos != this.scrollPos)
                        {
                            this.scrollPos = newScrollPos;
                            RelocateControls();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A button-free move over the background clears pressed states that buttons never saw
        /// released.
        /// </summary>
        private void UserToolWindowControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (this.toolGroup != null)
                {
                    foreach (ToolGroup g in this.toolGroups)
                    {
                        foreach (ToolButton b in g.toolBtns)
                        {
                            b.CleanUpMess();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Layout gaps between groups and around or between buttons; all are zero here, so groups
        /// and buttons sit flush against each other.
        /// </summary>
        int groupGagX = 0;
        int groupGagY = 0;
        int btnGapOuter = 0;
        int btnGapInner = 0;
        /// <summary>
        /// Cross-axis size of a group: below 1 the groups fill the parent's client size, otherwise
        /// each takes max(24, span) pixels.
        /// </summary>
        int span = 0;

        AnimationDesignForm mainForm;
        /// <summary>
        /// A press on the background moves focus to the group panel.
        /// </summary>
        private void UserToolWindowControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.toolGroup != null)
            {
                this.toolGroup.ctrl.Focus();
            }
        }
        /// <summary>
        /// A right-click on the background shows the menu with unit-specific entries hidden, since
        /// no button was under the cursor.
        /// </summary>
        private void UserToolWindowControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                BuildMenus();

                this.newToolStripMenuItem.Visible = this.SelectedGroup != null;
                this.newSphereMapToolStripMenuItem.Visible = this.SelectedGroup != null;
                this.createFromSceneToolStripMenuItem.Visible = this.SelectedGroup != null;
                this.groupSeparator.Visible = this.SelectedGroup != null;
                // Unit commands are hidden because they would otherwise act on whichever button
                // was last active.
                this.deleteToolStripMenuItem.Visible = false;
                this.assignToObjectToolStripMenuItem.Visible = false;
                this.assignToSelectedObjectsToolStripMenuItem.Visible = false;
                this.selectAssignedToObjectsToolStripMenuItem.Visible = false;
                this.renameToolStripMenuItem.Visible = false;
                this.moveToToolStripMenuItem.Visible = false;
                this.copyToToolStripMenuItem.Visible = false;
                this.deleteGroupToolStripMenuItem.Visible = this.SelectedGroup != null;
                this.setAsDefaultMatCapToolStripMenuItem.Visible = false;
                this.clearDefaultMatCapToolStripMenuItem.Visible = false;

                // The window and layout check marks reflect the current state each time.
                this.verticalToolStripMenuItem.Checked = !this.horizontalStyle;
                this.horizontalToolStripMenuItem.Checked = this.horizontalStyle;
                this.controlBoxVisibleToolStripMenuItem.Checked = this.dockPanel.Options.ShowAutoHideButton;
                this.scrollBarsHiddenToolStripMenuItem.Checked = !this.dockPanel.ControlContainer.AutoScroll;
                this.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
                this.windowSeparator.Visible = UserToolWindowControl.inEditMode;
                this.deleteSeparator.Visible = false;
                
                // Shown relative to the control that raised the event, which may be the dock
                // panel, this control or a group panel.
                this.contextMenuStrip1.Show(sender as Control, new Point(e.X, e.Y));
            }
        }
        ContextMenuStrip contextMenuStrip1;
        ToolStripMenuItem windowToolStripMenuItem;
        ToolStripMenuItem assignToObjectToolStripMenuItem;
        ToolStripSeparator windowSeparator;        
        ToolStripSeparator deleteSeparator;
        ToolStripMenuItem deleteToolStripMenuItem;
        ToolStripMenuItem newToolStripMenuItem;
        ToolStripMenuItem layoutStyleToolStripMenuItem;
        ToolStripMenuItem verticalToolStripMenuItem;
        ToolStripMenuItem horizontalToolStripMenuItem;
        ToolStripSeparator groupSeparator;
        ToolStripMenuItem newGroupToolStripMenuItem;
        ToolStripMenuItem deleteGroupToolStripMenuItem;
        ToolStripSeparator materialSeparator;
        ToolStripMenuItem renameWindowToolStripMenuItem;
        ToolStripMenuItem controlBoxVisibleToolStripMenuItem;
        ToolStripMenuItem newSphereMapToolStripMenuItem;
        ToolStripMenuItem renameToolStripMenuItem;
        ToolStripMenuItem removeMatCapInSceneToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem1;
        ToolStripMenuItem createFromSceneToolStripMenuItem;
        ToolStripMenuItem assignToSelectedObjectsToolStripMenuItem;
        ToolStripMenuItem removeMatCapInSelectedObjectsToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem2;
        ToolStripMenuItem selectAssignedToObjectsToolStripMenuItem;
        ToolStripMenuItem scrollBarsHiddenToolStripMenuItem;
        ToolStripMenuItem toggleMatCapEnabledInSelectedObjectsToolStripMenuItem;
        ToolStripMenuItem keepImageFileInAppDatabaseToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem3;
        ToolStripMenuItem moveToToolStripMenuItem;
        ToolStripMenuItem copyToToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem4;
        ToolStripMenuItem setAsDefaultMatCapToolStripMenuItem;
        ToolStripMenuItem clearDefaultMatCapToolStripMenuItem;
        ToolStripMenuItem cubeMapOptionsToolStripMenuItem;
        ToolStripMenuItem flipUVToolStripMenuItem;
        ToolStripMenuItem frontOnlyOnCubeMapToolStripMenuItem;
        ToolStripMenuItem staticCubeMapToolStripMenuItem;
        ToolStripMenuItem scaleToolStripMenuItem;
        ToolStripMenuItem scale01ToolStripMenuItem;
        ToolStripMenuItem scale02ToolStripMenuItem;
        ToolStripMenuItem scale03ToolStripMenuItem;
        ToolStripMenuItem scale04ToolStripMenuItem;
        ToolStripMenuItem scale05ToolStripMenuItem;
        ToolStripMenuItem scale06ToolStripMenuItem;
        ToolStripMenuItem scale07ToolStripMenuItem;
        ToolStripMenuItem scale08ToolStripMenuItem;
        ToolStripMenuItem scale09ToolStripMenuItem;
        ToolStripMenuItem scale1ToolStripMenuItem;
        ToolStripMenuItem scale2ToolStripMenuItem;
        ToolStripMenuItem scale3ToolStripMenuItem;
        ToolStripMenuItem scale4ToolStripMenuItem;
        ToolStripMenuItem scale5ToolStripMenuItem;
        ToolStripMenuItem scale6ToolStripMenuItem;
        ToolStripMenuItem scale7ToolStripMenuItem;
        ToolStripMenuItem scale8ToolStripMenuItem;
        ToolStripMenuItem scale9ToolStripMenuItem;
        ToolStripMenuItem sphericalToolStripMenuItem;
        /// <summary>
        /// Entering the background repaints and forgets the last hovered button.
        /// </summary>
        private void UserToolWindowControl_MouseEnter(object sender, EventArgs e)
        {
            if (UnderCursorButton != null)
            {
                UnderCursorButton.Refresh();
                UnderCursorButton = null;
            }
        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes designer components, including the context menu, when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer-style setup of the context menu. Every scale item's Click is wired to
        /// scale01ToolStripMenuItem_Click, which tells them apart by sender. Move To and Copy To
        /// get their drop-down items later, in BuildMenus.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlBoxVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scrollBarsHiddenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.materialSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.assignToSelectedObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMatCapInSelectedObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAssignedToObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.assignToObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMatCapInSceneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsDefaultMatCapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearDefaultMatCapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newSphereMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createFromSceneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cubeMapOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontOnlyOnCubeMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipUVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.staticCubeMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale01ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale02ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale03ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale04ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale05ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale06ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale07ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale08ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale09ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scale9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keepImageFileInAppDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sphericalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowToolStripMenuItem,
            this.windowSeparator,
            this.materialSeparator,
            this.assignToSelectedObjectsToolStripMenuItem,
            this.removeMatCapInSelectedObjectsToolStripMenuItem,
            this.selectAssignedToObjectsToolStripMenuItem,
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.assignToObjectToolStripMenuItem,
            this.removeMatCapInSceneToolStripMenuItem,
            this.setAsDefaultMatCapToolStripMenuItem,
            this.clearDefaultMatCapToolStripMenuItem,
            this.toolStripMenuItem1,
            this.newToolStripMenuItem,
            this.newSphereMapToolStripMenuItem,
            this.createFromSceneToolStripMenuItem,
            this.deleteSeparator,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.groupSeparator,
            this.newGroupToolStripMenuItem,
            this.deleteGroupToolStripMenuItem,
            this.toolStripMenuItem3,
            this.moveToToolStripMenuItem,
            this.copyToToolStripMenuItem,
            this.toolStripMenuItem4,
            this.cubeMapOptionsToolStripMenuItem,
            this.keepImageFileInAppDatabaseToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(439, 514);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutStyleToolStripMenuItem,
            this.renameWindowToolStripMenuItem,
            this.controlBoxVisibleToolStripMenuItem,
            this.scrollBarsHiddenToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // layoutStyleToolStripMenuItem
            // 
            this.layoutStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verticalToolStripMenuItem,
            this.horizontalToolStripMenuItem});
            this.layoutStyleToolStripMenuItem.Name = "layoutStyleToolStripMenuItem";
            this.layoutStyleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.layoutStyleToolStripMenuItem.Text = "Layout Style";
            // 
            // verticalToolStripMenuItem
            // 
            this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
            this.verticalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.verticalToolStripMenuItem.Text = "Vertical";
            this.verticalToolStripMenuItem.Click += new System.EventHandler(this.verticalToolStripMenuItem_Click);
            // 
            // horizontalToolStripMenuItem
            // 
            this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
            this.horizontalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.horizontalToolStripMenuItem.Text = "Horizontal";
            this.horizontalToolStripMenuItem.Click += new System.EventHandler(this.horizontalToolStripMenuItem_Click);
            // 
            // renameWindowToolStripMenuItem
            // 
            this.renameWindowToolStripMenuItem.Name = "renameWindowToolStripMenuItem";
            this.renameWindowToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.renameWindowToolStripMenuItem.Text = "Rename Window";
            this.renameWindowToolStripMenuItem.Click += new System.EventHandler(this.renameWindowToolStripMenuItem_Click);
            // 
            // controlBoxVisibleToolStripMenuItem
            // 
            this.controlBoxVisibleToolStripMenuItem.Name = "controlBoxVisibleToolStripMenuItem";
            this.controlBoxVisibleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.controlBoxVisibleToolStripMenuItem.Text = "Control Box Visible";
            this.controlBoxVisibleToolStripMenuItem.Click += new System.EventHandler(this.controlBoxVisibleToolStripMenuItem_Click);
            // 
            // scrollBarsHiddenToolStripMenuItem
            // 
            this.scrollBarsHiddenToolStripMenuItem.Name = "scrollBarsHiddenToolStripMenuItem";
            this.scrollBarsHiddenToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.scrollBarsHiddenToolStripMenuItem.Text = "Scroll Bars Hidden";
            this.scrollBarsHiddenToolStripMenuItem.Click += new System.EventHandler(this.scrollBarsHiddenToolStripMenuItem_Click);
            // 
            // windowSeparator
            // 
            this.windowSeparator.Name = "windowSeparator";
            this.windowSeparator.Size = new System.Drawing.Size(435, 6);
            // 
            // materialSeparator
            // 
            this.materialSeparator.Name = "materialSeparator";
            this.materialSeparator.Size = new System.Drawing.Size(435, 6);
            // 
            // assignToSelectedObjectsToolStripMenuItem
            // 
            this.assignToSelectedObjectsToolStripMenuItem.Name = "assignToSelectedObjectsToolStripMenuItem";
            this.assignToSelectedObjectsToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.assignToSelectedObjectsToolStripMenuItem.Text = "Assign To Selected Objects    (LMB Drag or Double-Click/MMB-Click)";
            this.assignToSelectedObjectsToolStripMenuItem.Click += new System.EventHandler(this.assignToSelectedObjectsToolStripMenuItem_Click);
            // 
            // removeMatCapInSelectedObjectsToolStripMenuItem
            // 
            this.removeMatCapInSelectedObjectsToolStripMenuItem.Name = "removeMatCapInSelectedObjectsToolStripMenuItem";
            this.removeMatCapInSelectedObjectsToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.removeMatCapInSelectedObjectsToolStripMenuItem.Text = "Remove Individual MatCap On Selected Objects    (Shift + LMB Drag)";
            this.removeMatCapInSelectedObjectsToolStripMenuItem.Click += new System.EventHandler(this.removeMatCapInSelectedObjectsToolStripMenuItem_Click);
            // 
            // selectAssignedToObjectsToolStripMenuItem
            // 
            this.selectAssignedToObjectsToolStripMenuItem.Name = "selectAssignedToObjectsToolStripMenuItem";
            this.selectAssignedToObjectsToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.selectAssignedToObjectsToolStripMenuItem.Text = "Select Assigned To Objects";
            this.selectAssignedToObjectsToolStripMenuItem.Click += new System.EventHandler(this.selectAssignedToObjectsToolStripMenuItem_Click);
            // 
            // toggleMatCapEnabledInSelectedObjectsToolStripMenuItem
            // 
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem.Name = "toggleMatCapEnabledInSelectedObjectsToolStripMenuItem";
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem.Text = "Toggle MatCap Enabled On Selected Objects    (Ctrl + LMB Drag)";
            this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem.Click += new System.EventHandler(this.toggleMatCapEnabledInSelectedObjectsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(435, 6);
            // 
            // assignToObjectToolStripMenuItem
            // 
            this.assignToObjectToolStripMenuItem.Name = "assignToObjectToolStripMenuItem";
            this.assignToObjectToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.assignToObjectToolStripMenuItem.Text = "Assign To Global MatCap    (Ctrl + Double-Click/MMB-Click)";
            this.assignToObjectToolStripMenuItem.Click += new System.EventHandler(this.assignToObjectToolStripMenuItem_Click);
            // 
            // removeMatCapInSceneToolStripMenuItem
            // 
            this.removeMatCapInSceneToolStripMenuItem.Name = "removeMatCapInSceneToolStripMenuItem";
            this.removeMatCapInSceneToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.removeMatCapInSceneToolStripMenuItem.Text = "Remove Global MatCap";
            this.removeMatCapInSceneToolStripMenuItem.Click += new System.EventHandler(this.removeMatCapInSceneToolStripMenuItem_Click);
            // 
            // setAsDefaultMatCapToolStripMenuItem
            // 
            this.setAsDefaultMatCapToolStripMenuItem.Name = "setAsDefaultMatCapToolStripMenuItem";
            this.setAsDefaultMatCapToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.setAsDefaultMatCapToolStripMenuItem.Text = "Set As Default MatCap";
            this.setAsDefaultMatCapToolStripMenuItem.Click += new System.EventHandler(this.setAsDefaultMatCapToolStripMenuItem_Click);
            // 
            // clearDefaultMatCapToolStripMenuItem
            // 
            this.clearDefaultMatCapToolStripMenuItem.Name = "clearDefaultMatCapToolStripMenuItem";
            this.clearDefaultMatCapToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.clearDefaultMatCapToolStripMenuItem.Text = "Clear Default MatCap";
            this.clearDefaultMatCapToolStripMenuItem.Click += new System.EventHandler(this.clearDefaultMatCapToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(435, 6);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.newToolStripMenuItem.Text = "New Cube Map";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // newSphereMapToolStripMenuItem
            // 
            this.newSphereMapToolStripMenuItem.Name = "newSphereMapToolStripMenuItem";
            this.newSphereMapToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.newSphereMapToolStripMenuItem.Text = "New Sphere Map";
            this.newSphereMapToolStripMenuItem.Click += new System.EventHandler(this.newSphereMapToolStripMenuItem_Click);
            // 
            // createFromSceneToolStripMenuItem
            // 
            this.createFromSceneToolStripMenuItem.Name = "createFromSceneToolStripMenuItem";
            this.createFromSceneToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.createFromSceneToolStripMenuItem.Text = "Create From Scene";
            this.createFromSceneToolStripMenuItem.Click += new System.EventHandler(this.createFromSceneToolStripMenuItem_Click);
            // 
            // deleteSeparator
            // 
            this.deleteSeparator.Name = "deleteSeparator";
            this.deleteSeparator.Size = new System.Drawing.Size(435, 6);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.renameToolStripMenuItem.Text = "Rename    (Double Click)";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.deleteToolStripMenuItem.Text = "Delete      (Alt + LMB Click)";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // groupSeparator
            // 
            this.groupSeparator.Name = "groupSeparator";
            this.groupSeparator.Size = new System.Drawing.Size(435, 6);
            // 
            // newGroupToolStripMenuItem
            // 
            this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
            this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.newGroupToolStripMenuItem.Text = "New Group";
            this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
            // 
            // deleteGroupToolStripMenuItem
            // 
            this.deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
            this.deleteGroupToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.deleteGroupToolStripMenuItem.Text = "Delete Group";
            this.deleteGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteGroupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(435, 6);
            // 
            // moveToToolStripMenuItem
            // 
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.moveToToolStripMenuItem.Text = "Move To";
            // 
            // copyToToolStripMenuItem
            // 
            this.copyToToolStripMenuItem.Name = "copyToToolStripMenuItem";
            this.copyToToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.copyToToolStripMenuItem.Text = "Copy To";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(435, 6);
            // 
            // cubeMapOptionsToolStripMenuItem
            // 
            this.cubeMapOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.frontOnlyOnCubeMapToolStripMenuItem,
            this.flipUVToolStripMenuItem,
            this.sphericalToolStripMenuItem,
            this.staticCubeMapToolStripMenuItem,
            this.scaleToolStripMenuItem});
            this.cubeMapOptionsToolStripMenuItem.Name = "cubeMapOptionsToolStripMenuItem";
            this.cubeMapOptionsToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.cubeMapOptionsToolStripMenuItem.Text = "Cube Map Options";
            // 
            // frontOnlyOnCubeMapToolStripMenuItem
            // 
            this.frontOnlyOnCubeMapToolStripMenuItem.Name = "frontOnlyOnCubeMapToolStripMenuItem";
            this.frontOnlyOnCubeMapToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.frontOnlyOnCubeMapToolStripMenuItem.Text = "Front Only";
            this.frontOnlyOnCubeMapToolStripMenuItem.Click += new System.EventHandler(this.frontOnlyOnCubeMapToolStripMenuItem_Click);
            // 
            // flipUVToolStripMenuItem
            // 
            this.flipUVToolStripMenuItem.Name = "flipUVToolStripMenuItem";
            this.flipUVToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.flipUVToolStripMenuItem.Text = "Swap UV";
            this.flipUVToolStripMenuItem.Click += new System.EventHandler(this.flipUVToolStripMenuItem_Click);
            // 
            // staticCubeMapToolStripMenuItem
            // 
            this.staticCubeMapToolStripMenuItem.Name = "staticCubeMapToolStripMenuItem";
            this.staticCubeMapToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.staticCubeMapToolStripMenuItem.Text = "Static";
            this.staticCubeMapToolStripMenuItem.Click += new System.EventHandler(this.staticCubeMapToolStripMenuItem_Click);
            // 
            // scaleToolStripMenuItem
            // 
            this.scaleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scale01ToolStripMenuItem,
            this.scale02ToolStripMenuItem,
            this.scale03ToolStripMenuItem,
            this.scale04ToolStripMenuItem,
            this.scale05ToolStripMenuItem,
            this.scale06ToolStripMenuItem,
            this.scale07ToolStripMenuItem,
            this.scale08ToolStripMenuItem,
            this.scale09ToolStripMenuItem,
            this.scale1ToolStripMenuItem,
            this.scale2ToolStripMenuItem,
            this.scale3ToolStripMenuItem,
            this.scale4ToolStripMenuItem,
            this.scale5ToolStripMenuItem,
            this.scale6ToolStripMenuItem,
            this.scale7ToolStripMenuItem,
            this.scale8ToolStripMenuItem,
            this.scale9ToolStripMenuItem});
            this.scaleToolStripMenuItem.Name = "scaleToolStripMenuItem";
            this.scaleToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.scaleToolStripMenuItem.Text = "Scale";
            // 
            // scale01ToolStripMenuItem
            // 
            this.scale01ToolStripMenuItem.Name = "scale01ToolStripMenuItem";
            this.scale01ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale01ToolStripMenuItem.Text = "0.1";
            this.scale01ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale02ToolStripMenuItem
            // 
            this.scale02ToolStripMenuItem.Name = "scale02ToolStripMenuItem";
            this.scale02ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale02ToolStripMenuItem.Text = "0.2";
            this.scale02ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale03ToolStripMenuItem
            // 
            this.scale03ToolStripMenuItem.Name = "scale03ToolStripMenuItem";
            this.scale03ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale03ToolStripMenuItem.Text = "0.3";
            this.scale03ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale04ToolStripMenuItem
            // 
            this.scale04ToolStripMenuItem.Name = "scale04ToolStripMenuItem";
            this.scale04ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale04ToolStripMenuItem.Text = "0.4";
            this.scale04ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale05ToolStripMenuItem
            // 
            this.scale05ToolStripMenuItem.Name = "scale05ToolStripMenuItem";
            this.scale05ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale05ToolStripMenuItem.Text = "0.5";
            this.scale05ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale06ToolStripMenuItem
            // 
            this.scale06ToolStripMenuItem.Name = "scale06ToolStripMenuItem";
            this.scale06ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale06ToolStripMenuItem.Text = "0.6";
            this.scale06ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale07ToolStripMenuItem
            // 
            this.scale07ToolStripMenuItem.Name = "scale07ToolStripMenuItem";
            this.scale07ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale07ToolStripMenuItem.Text = "0.7";
            this.scale07ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale08ToolStripMenuItem
            // 
            this.scale08ToolStripMenuItem.Name = "scale08ToolStripMenuItem";
            this.scale08ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale08ToolStripMenuItem.Text = "0.8";
            this.scale08ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale09ToolStripMenuItem
            // 
            this.scale09ToolStripMenuItem.Name = "scale09ToolStripMenuItem";
            this.scale09ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale09ToolStripMenuItem.Text = "0.9";
            this.scale09ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale1ToolStripMenuItem
            // 
            this.scale1ToolStripMenuItem.Name = "scale1ToolStripMenuItem";
            this.scale1ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale1ToolStripMenuItem.Text = "1";
            this.scale1ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale2ToolStripMenuItem
            // 
            this.scale2ToolStripMenuItem.Name = "scale2ToolStripMenuItem";
            this.scale2ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale2ToolStripMenuItem.Text = "2";
            this.scale2ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale3ToolStripMenuItem
            // 
            this.scale3ToolStripMenuItem.Name = "scale3ToolStripMenuItem";
            this.scale3ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale3ToolStripMenuItem.Text = "3";
            this.scale3ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale4ToolStripMenuItem
            // 
            this.scale4ToolStripMenuItem.Name = "scale4ToolStripMenuItem";
            this.scale4ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale4ToolStripMenuItem.Text = "4";
            this.scale4ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale5ToolStripMenuItem
            // 
            this.scale5ToolStripMenuItem.Name = "scale5ToolStripMenuItem";
            this.scale5ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale5ToolStripMenuItem.Text = "5";
            this.scale5ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale6ToolStripMenuItem
            // 
            this.scale6ToolStripMenuItem.Name = "scale6ToolStripMenuItem";
            this.scale6ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale6ToolStripMenuItem.Text = "6";
            this.scale6ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale7ToolStripMenuItem
            // 
            this.scale7ToolStripMenuItem.Name = "scale7ToolStripMenuItem";
            this.scale7ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale7ToolStripMenuItem.Text = "7";
            this.scale7ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale8ToolStripMenuItem
            // 
            this.scale8ToolStripMenuItem.Name = "scale8ToolStripMenuItem";
            this.scale8ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale8ToolStripMenuItem.Text = "8";
            this.scale8ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // scale9ToolStripMenuItem
            // 
            this.scale9ToolStripMenuItem.Name = "scale9ToolStripMenuItem";
            this.scale9ToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.scale9ToolStripMenuItem.Text = "9";
            this.scale9ToolStripMenuItem.Click += new System.EventHandler(this.scale01ToolStripMenuItem_Click);
            // 
            // keepImageFileInAppDatabaseToolStripMenuItem
            // 
            this.keepImageFileInAppDatabaseToolStripMenuItem.Name = "keepImageFileInAppDatabaseToolStripMenuItem";
            this.keepImageFileInAppDatabaseToolStripMenuItem.Size = new System.Drawing.Size(438, 22);
            this.keepImageFileInAppDatabaseToolStripMenuItem.Text = "Keep Image File In App Database";
            this.keepImageFileInAppDatabaseToolStripMenuItem.Click += new System.EventHandler(this.keepImageFileInAppDatabaseToolStripMenuItem_Click);
            // 
            // sphericalToolStripMenuItem
            // 
            this.sphericalToolStripMenuItem.Name = "sphericalToolStripMenuItem";
            this.sphericalToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.sphericalToolStripMenuItem.Text = "Spherical";
            this.sphericalToolStripMenuItem.Click += new System.EventHandler(this.sphericalToolStripMenuItem_Click);
            // 
            // MatCapControl
            // 
            this.AllowDrop = true;
            this.Name = "MatCapControl";
            this.Size = new System.Drawing.Size(499, 420);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must be called once the control has a Parent and dockPanel is set: it subscribes to the
        /// parent's resizes, runs one layout immediately and hooks the dock container's Scroll
        /// event.
        /// </summary>
        public void SetSizeEventControl()
        {
            // Each call subscribes again, so repeated calls lay out more than once per resize.
            this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
            Parent_SizeChanged(null, null);

            this.horizontalStyle = this.horizontalStyle;

            // Scroll events are used only while native scrolling is on.
            this.dockPanel.ControlContainer.Scroll += new ScrollEventHandler(ControlContainer_Scroll);
        }

        /// <summary>
        /// After a native scroll, focus moves to a fully visible button.
        /// </summary>
        void ControlContainer_Scroll(object sender, ScrollEventArgs e)
        {
            if (this.dockPanel.ControlContainer.AutoScroll)
            {
                this.SetVisibleControlFocus();
            }
        }

        /// <summary>
        /// Focuses the first button, in list order, whose screen rectangle lies entirely inside the
        /// parent's client area; if none does, focus is unchanged.
        /// </summary>
        void SetVisibleControlFocus()
        {
            if (this.toolGroup != null)
            {
                // Both rectangles are compared in screen coordinates, since the button and the
                // parent belong to different coordinate spaces.
                System.Drawing.Rectangle rectIn = this.Parent.RectangleToScreen(this.Parent.ClientRectangle);

                foreach (ToolButton tb in this.toolGroup.toolBtns)
                {
                    System.Drawing.Rectangle rectOut = tb.ctrl.RectangleToScreen(new System.Drawing.Rectangle(new Point(0, 0), tb.ctrl.Size));
                    // Partly visible buttons are skipped.
                    if (rectIn.Contains(rectOut))
                    {
                        tb.ctrl.Focus();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Forces a full rebuild and layout by clearing and re-setting the selected group, since
        /// assigning the same group does nothing; the scroll also resets to the start.
        /// </summary>
        public void Referesh()
        {
            if (SelectedGroup != null)
            {
                MaterialGroup g = SelectedGroup;
                SelectedGroup = null;
                SelectedGroup = g;
            }
        }

        /// <summary>
        /// Lays out again and reapplies the colour scheme whenever the parent is resized.
        /// </summary>
        void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
			    RelocateControls();
                // The colour is reapplied on each resize, so scheme changes show after the next
                // resize.
                ApplyAppearance();
                // Lets the parent recompute its layout after this control's size changed.
                this.Parent.PerformLayout();
            }
        }

        /// <summary>
        /// Does nothing while dockPanel is missing or hidden. Otherwise it syncs enable state,
        /// stacks visible groups along the flow axis and sizes each across the parent, lets each
        /// group lay out its buttons, sizes this control to cover the content but never below the
        /// parent's client area, and with AutoScroll off converts scrollPos into a location offset.
        /// </summary>
        private void RelocateControls()
        {
            // A hidden panel skips layout entirely; the next resize or selection change catches
            // up.
            if (this.dockPanel == null || this.dockPanel.Visibility == DockVisibility.Hidden)
            {
                return;
            }
            ArrayList toolGroupList = new ArrayList();
            // True when every visible button has the same control width; computed and passed on to
            // each group's layout.
            bool allBtnTheSameLength = true;
            {
                foreach (object o in this.toolGroups)
                {
                    ToolGroup g = (ToolGroup)o;
                    if (g.Visible)
                    {
                        toolGroupList.Add(g);
                    }
                }

                ToolButton btnPrev = null;
                foreach (object o in toolGroupList)
                {
                    ToolGroup g = (ToolGroup)o;
                    foreach (ToolButton btn in g.toolBtns)
                    {
                        if (btn.visible)
                        {
                            if (btnPrev == null)
                            {
                                btnPrev = btn;
                            }
                            else if (btn.ctrl.Size.Width != btnPrev.ctrl.Size.Width)
                            {
                                // One differing width is enough, so the scan stops early.
                                allBtnTheSameLength = false;
                                break;
                            }
                        }
                    }
                    if (!allBtnTheSameLength)
                    {
                        break;
                    }
                }
            }

            // Group enable state is copied to each button and its back panel.
            foreach (object o in toolGroupList)
            {
                ToolGroup g = (ToolGroup)o;
                if (g.Visible)
                {
                    bool enabled = g.Enabled;
                    foreach (ToolButton btn in g.toolBtns)
                    {
                        if (btn.ctrl.Enabled != enabled)
                        {
                            btn.ctrl.Enabled = enabled;
                        }
                        if (btn.backCtrl != null)
                        {
                            btn.backCtrl.Enabled = enabled;
                        }
                    }
                }
            }

            // Vertical style places groups left to right at posX, each as tall as the parent (or
            // span).
            if (!horizontalStyle)
            {
                int posX = groupGagX;
                foreach (object o in toolGroupList)
                {
                    ToolGroup g = (ToolGroup)o;
                    if (g.Visible)
                    {
                        // span below 1 fills the parent's height minus both gaps.
                        if (span < 1)
                        {
                            g.ctrl.Height = this.Parent.ClientSize.Height - 2 * this.groupGagY;
                        }
                        else
                        {
                            g.ctrl.Height = Math.Max(24, span);
                        }
                        // The new location is stored and applied after every group is laid out.
                        g.newLocation = new Point(posX, groupGagY);
                        g.RelocateControlButtons(allBtnTheSameLength);
                        // The next group starts after this one's width, which
                        // RelocateControlButtons just set.
                        posX += g.ctrl.Width + groupGagX;
                    }
                }
                // This control is at least as wide as its content and never narrower than the
                // parent; its height follows the parent, or span plus gaps if that is larger.
                this.Size = new Size(Math.Max(posX, this.Parent.ClientSize.Width), span < 1 ? this.Parent.ClientSize.Height : Math.Max(this.Parent.ClientSize.Height, span + 2 * this.groupGagY));
            }
            else
            {
                // Horizontal style stacks groups top to bottom at posY, each as wide as the parent
                // (or span).
                int posY = groupGagY;
                foreach (object o in toolGroupList)
                {
                    ToolGroup g = (ToolGroup)o;
                    if (g.Visible)
                    {
                        if (span < 1)
                        {
                            g.ctrl.Width = this.Parent.ClientSize.Width - 2 * this.groupGagX;
                        }
                        else
                        {
                            g.ctrl.Width = Math.Max(24, span);
                        }
                        g.newLocation = new Point(groupGagX, posY);
                        g.RelocateControlButtons(allBtnTheSameLength);
                        posY += g.ctrl.Height + groupGagY;
                    }
                }
                // This control is at least as tall as its content and never shorter than the
                // parent.
                this.Size = new Size( span < 1 ? this.Parent.ClientSize.Width : Math.Max(this.Parent.ClientSize.Width, span + 2 * this.groupGagX), Math.Max(posY, this.Parent.ClientSize.Height));
            }

            // Locations are applied in a separate pass after all groups are laid out.
            foreach (ToolGroup g in toolGroups)
            {
                if (g.Visible)
                {
                    g.ctrl.Location = g.newLocation;
                    g.ctrl.Visible = true;
                }
            }

            // Groups reported as not visible are hidden.
            foreach (ToolGroup g in toolGroups)
            {
                if (!g.Visible)
                {
                    g.ctrl.Visible = false;
                }
            }

            // The last button of each group gets tab index 0.
            foreach (ToolGroup g in toolGroups)
            {
                if (g.toolBtns.Count > 0)
                {
                    ((ToolButton)g.toolBtns[g.toolBtns.Count - 1]).ctrl.TabIndex = 0;
                }
            }

            // With AutoScroll off, scrollPos becomes a negative location on the flow axis: 400
            // pixels of overflow and scrollPos 0.25 move this control to −100.
            if (!dockPanel.ControlContainer.AutoScroll)
            {
                // A zero position snaps the control back to the origin.
                if (scrollPos > 0)
                {
                    int offsetX = 0;
                    int offsetY = 0;
                    int max;
                    if (!horizontalStyle)
                    {
                        max = this.Size.Width - this.Parent.ClientSize.Width;
                    }
                    else
                    {
                        max = this.Size.Height - this.Parent.ClientSize.Height;
                    }

                    if (max > 0)
                    {
                        // Truncation to int can leave the view up to one pixel short of the exact
                        // fraction.
                        int realScrollPos = (int)(scrollPos * max);
                        if (!horizontalStyle)
                        {
                            offsetX = -realScrollPos;
                        }
                        else
                        {
                            offsetY = -realScrollPos;
                        }
                    }
                    else
                    {
                        // If the content no longer overflows, the position resets so later scrolls
                        // start from zero.
                        scrollPos = 0;
                    }

                    if (!horizontalStyle)
                    {
                        this.Location = new Point(offsetX, this.Location.Y);
                    }
                    else
                    {
                        this.Location = new Point(this.Location.X, offsetY);
                    }
                }
                else
                {
                    // Resets both axes, including any offset left from the other layout style.
                    this.Location = new Point(0, 0);
                }
            }
        }

        /// <summary>
        /// Takes the background colour from the shared form colour scheme.
        /// </summary>
        public void ApplyAppearance()
        {
            this.BackColor = LanlaNor.GraphicForm.formColorScheme.controlBackColor;
        }

        /// <summary>
        /// The default unit, which AssignDefaultMatcap gives to characters.
        /// </summary>
        private MaterialUnit DefaulMtrlUnit
        {
            // Returns the default only while it still belongs to some group, so a unit that was
            // deleted or moved out of every group reads as null even though the field still holds
            // it.
            get
            {
                foreach (MaterialGroup g in this.materialGroups)
                {
                    if (g.mtrlUnits.Contains(defaulMtrlUnit))
                    {
                        return defaulMtrlUnit;
                    }
                }
                return null;
            }
            // Clears the isDefault flag on the previous default and sets it on the new one, so at
            // most one unit set through here carries the flag.
            set
            {
                if (defaulMtrlUnit != null)
                {
                    defaulMtrlUnit.isDefault = false;
                }
                defaulMtrlUnit = value;
                if (value != null)
                {
                    value.isDefault = true;
                }
            }
        }
        MaterialUnit defaulMtrlUnit = null;
       
        /// <summary>
        /// Switches to vertical flow. It first resets scrolling to the origin in whichever scheme
        /// is active, so the old offset does not carry into the new orientation, then lays out
        /// again.
        /// </summary>
        private void verticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dockPanel.ControlContainer.AutoScroll)
            {
                this.dockPanel.ControlContainer.HorizontalScroll.Value = 0;
                this.dockPanel.ControlContainer.VerticalScroll.Value = 0;
                if (this.toolGroup != null)
                {
                    this.toolGroup.txtGroup.Focus();
                }
            }
            else
            {
                this.Location = new Point(0, 0);
                scrollPos = 0;
            }

            // The flow direction changes before layout so RelocateControls uses the new style.
            horizontalStyle = false;
            RelocateControls();
        }

        /// <summary>
        /// Same as the vertical handler but switches to horizontal flow.
        /// </summary>
        private void horizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dockPanel.ControlContainer.AutoScroll)
            {
                this.dockPanel.ControlContainer.HorizontalScroll.Value = 0;
                this.dockPanel.ControlContainer.VerticalScroll.Value = 0;
                if (this.toolGroup != null)
                {
                    this.toolGroup.txtGroup.Focus();
                }
            }
            else
            {
                this.Location = new Point(0, 0);
                scrollPos = 0;
            }

            horizontalStyle = true;
            RelocateControls();
        }

        /// <summary>
        /// Assigns the active button's unit to the selected objects.
        /// </summary>
        private void assignToSelectedObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AssignToSelectedObjects(MatCapControl.activeToolButton);
        }

        /// <summary>
        /// Assigns the button's unit to every selected matcap-capable character; during the boolean
        /// stack operation its objects of interest replace the selection. With no candidates an
        /// error text is set on the graphic window and the views redraw. With a null button only
        /// the cleanup runs.
        /// </summary>
        private void AssignToSelectedObjects(ToolButton toolBtn)
        {
            if (toolBtn != null)
            {
                ArrayList chList = graphicWindow.modelDesigner.AllSelectedMatCapCapableCharacters;
                // The boolean stack operation keeps its own target list, which takes precedence
                // over the plain selection.
                if (graphicWindow.modelDesigner.currentOperation == graphicWindow.modelDesigner.booleanStackOp)
                {
                    chList = graphicWindow.modelDesigner.booleanStackOp.ObjectsOfInterest;
                }
                if (chList.Count > 0)
                {
                    this.Assign(toolBtn.mtrlUnit, chList, false, false);
                }
                else
                {
                    // The message is shown in the graphic views rather than in a dialog box.
                    graphicWindow.strOperationError = "No selected object to assign matcap to";
                    graphicWindow.UpdateAllViews();
                }
            }
            DisposeUnusedMatcap();
        }

        /// <summary>
        /// Outside a boolean stack operation an undo key is recorded first, unless undo for this is
        /// on and another operation is still hanging, in which case nothing changes; else the scene
        /// counts as changed.
        /// </summary>
        public void Assign(MaterialUnit mtrlUnit, ArrayList chs, bool toggleMatcapEnabled, bool removeAssignedMatcap)
        {
            // The undo key captures the characters' assignments before they change.
            if (graphicWindow.modelDesigner.currentOperation != graphicWindow.modelDesigner.booleanStackOp)
            {
                if (ModelDesigner.MatCapAssignmentUndoRedoEnabled)
                {
                    if (graphicWindow.OperationHanging)
                    {
                        return;
                    }
                }
                graphicWindow.modelDesigner.undoRedoManager.CreateCharacterMatCapAssignmentKey(chs);
            }
            // Marked modified even in the boolean stack case, where no undo key is created.
            graphicWindow.modelDesigner.SceneModified = true;

            // Toggle mode: if any listed character, or an instance's source character, can render
            // in matcap, every one is turned off; only when none can are all turned on. With two
            // of three enabled, all three end up disabled.
            if (toggleMatcapEnabled || removeAssignedMatcap)
            {
                if (toggleMatcapEnabled)
                {
                    // allMatCap actually means at least one is enabled; the scan stops at the
                    // first enabled character.
                    bool allMatCap = false;
                    foreach (CharacterHolder ch in chs)
                    {
                        if (ch.isInstance)
                        {
                            if (!ch.instanceSourceCharacterHolder.character.canRenderInMatCap)
                            {
                                continue;
                            }
                            allMatCap = true;
                            break;
                        }
                        else if (ch.character != null)
                        {
                            if (ch.character.canRenderInMatCap)
                            {
                                allMatCap = true;
                                break;
                            }
                        }
                    }

                    // Instances are changed through their source character, so every instance of
                    // that source is affected.
                    foreach (CharacterHolder ch in chs)
                    {
                        if (ch.isInstance)
                        {
                            ch.instanceSourceCharacterHolder.character.canRenderInMatCap = !allMatCap;
                        }
                        else if (ch.character != null)
                        {
                            ch.character.canRenderInMatCap = !allMatCap;
                        }
                    }
                }
                // Removal clears each character's own assignment; the global matcap is not
                // touched.
                if (removeAssignedMatcap)
                {
                    foreach (CharacterHolder ch in chs)
                    {
                        if (ch.isInstance)
                        {
                            ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit = null;
                        }
                        else if (ch.character != null)
                        {
                            ch.character.assignedEnvMapUnit = null;
                        }
                    }
                }
                // Focus returns to the render target and every view redraws.
                graphicWindow.selectedPresentTarget.renderTarget.Focus();
                graphicWindow.UpdateAllViews();
            }
            else if (mtrlUnit.txFiles != null)
            {
                // Units with paths are assigned only when there are characters; the env-map unit
                // is created once per unit and shared by every character it goes to.
                if (chs.Count > 0)
                {
                    // CreateEnvMapUnit receives the unit as its source object, which lets
                    // DoLoopCheck map a character's env-map unit back to the button.
                    if (mtrlUnit.envMapUnit == null)
                    {
                        mtrlUnit.envMapUnit = this.graphicWindow.CreateEnvMapUnit(mtrlUnit.idName, GetContainingGroup(mtrlUnit), mtrlUnit.txFiles, mtrlUnit.fileBytes, mtrlUnit);
                    }
                    // If creation fails nothing is assigned and the views are not redrawn.
                    if (mtrlUnit.envMapUnit != null)
                    {
                        foreach (CharacterHolder ch in chs)
                        {
                            if (ch.isInstance)
                            {
                                ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit = mtrlUnit.envMapUnit;
                                ch.instanceSourceCharacterHolder.character.canRenderInMatCap = true;
                            }
                            else if (ch.character != null)
                            {
                                ch.character.assignedEnvMapUnit = mtrlUnit.envMapUnit;
                                ch.character.canRenderInMatCap = true;
                            }
                        }
                        graphicWindow.selectedPresentTarget.renderTarget.Focus();
                        graphicWindow.UpdateAllViews();
                    }
                }
            }
            DisposeUnusedMatcap();
        }

        /// <summary>
        /// Assigns one character with no undo key and without marking the scene modified;
        /// materialUnitIn must be a MaterialUnit. Instances redirect to their source character, and
        /// assigning also enables matcap rendering.
        /// </summary>
        public void Assign(CharacterHolder ch, object materialUnitIn)
        {
            // The whole method is skipped when ch.character is null, even for an instance whose
            // source has a character.
            if (ch.character != null)
            {
				MatCapControl.MaterialUnit mtrlUnit = (MatCapControl.MaterialUnit)materialUnitIn;
                if (mtrlUnit.envMapUnit == null)
                {
                    mtrlUnit.envMapUnit = this.graphicWindow.CreateEnvMapUnit(mtrlUnit.idName, GetContainingGroup(mtrlUnit), mtrlUnit.txFiles, mtrlUnit.fileBytes, mtrlUnit);
                }
                if (mtrlUnit.envMapUnit != null)
                {
                    if (ch.isInstance)
                    {
                        ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit = mtrlUnit.envMapUnit;
                        ch.instanceSourceCharacterHolder.character.canRenderInMatCap = true;
                    }
                    else if (ch.character != null)
                    {
                        ch.character.assignedEnvMapUnit = mtrlUnit.envMapUnit;
                        ch.character.canRenderInMatCap = true;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when ch is null, when no default is set, or when the default unit was
        /// removed from every group.
        /// </summary>
        public void AssignDefaultMatcap(CharacterHolder ch)
        {
            if (ch != null)
            {
                MatCapControl.MaterialUnit defaultMtrlUnit = this.DefaulMtrlUnit;
                if (defaultMtrlUnit != null)
                {
                    this.Assign(ch, defaultMtrlUnit);
                }
            }
        }

        /// <summary>
        /// Clears the per-object matcap on the selected characters, or on the boolean stack's
        /// objects of interest during that operation. No undo key is created here; the scene is
        /// marked modified only when there are characters.
        /// </summary>
        private void removeMatCapInSelectedObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList chList = graphicWindow.modelDesigner.AllSelectedMatCapCapableCharacters;
            // The boolean stack's own list replaces the selection, as in AssignToSelectedObjects.
            if (graphicWindow.modelDesigner.currentOperation == graphicWindow.modelDesigner.booleanStackOp)
            {
                chList = graphicWindow.modelDesigner.booleanStackOp.ObjectsOfInterest;
            }
            if (chList.Count > 0)
            {
                // Instances clear their source character's assignment.
                graphicWindow.modelDesigner.SceneModified = true;
                foreach (CharacterHolder ch in chList)
                {
                    if (ch.isInstance)
                    {
                        ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit = null;
                    }
                    else if (ch.character != null)
                    {
                        ch.character.assignedEnvMapUnit = null;
                    }
                }
            }
            DisposeUnusedMatcap();
            graphicWindow.selectedPresentTarget.renderTarget.Focus();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Toggles matcap rendering on the plain selection with the same any-on-turns-all-off rule
        /// as Assign; the boolean stack's list is not used here and no undo key is created.
        /// </summary>
        private void toggleMatCapEnabledInSelectedObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList chList = graphicWindow.modelDesigner.AllSelectedMatCapCapableCharacters;
            if (chList.Count > 0)
            {
                graphicWindow.modelDesigner.SceneModified = true;
                // True as soon as one character is found rendering in matcap.
                bool allMatCap = false;
                foreach (CharacterHolder ch in chList)
                {
                    if (ch.isInstance)
                    {
                        if (!ch.instanceSourceCharacterHolder.character.canRenderInMatCap)
                        {
                            continue;
                        }
                        allMatCap = true;
                        break;
                    }
                    else if (ch.character != null)
                    {
                        if (ch.character.canRenderInMatCap)
                        {
                            allMatCap = true;
                            break;
                        }
                    }
                }

                foreach (CharacterHolder ch in chList)
                {
                    if (ch.isInstance)
                    {
                        ch.instanceSourceCharacterHolder.character.canRenderInMatCap = !allMatCap;
                    }
                    else if (ch.character != null)
                    {
                        ch.character.canRenderInMatCap = !allMatCap;
                    }
                }
            }

            DisposeUnusedMatcap();
            graphicWindow.selectedPresentTarget.renderTarget.Focus();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Returns the name of the first group containing the unit, or null when it is in none;
        /// passed to CreateEnvMapUnit with the unit's data.
        /// </summary>
        private string GetContainingGroup(MaterialUnit u)
        {
            foreach (MaterialGroup g in this.materialGroups)
            {
                if (g.mtrlUnits.Contains(u))
                {
                    return g.name;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a saved reference to an env-map unit. It looks first for an exact idName across
        /// all groups; failing that, it matches the first texture path, preferring a full-path
        /// match over a file-name-only match, the last match of each kind winning. The env-map unit
        /// is created on first use. Returns null for a blank idName or when nothing matches.
        /// </summary>
        public LanlaNor.Character.EnvMapUnit RetrieveMatCap(string idName, string file)
        {
            // A blank idName returns null even when a file is given.
            if (string.IsNullOrWhiteSpace(idName) == false)
            {
                MaterialUnit mtrlUnit = null;
                foreach (object o in this.materialGroups)
                {
                    MaterialGroup g = (MaterialGroup)o;
                    foreach (MaterialUnit u in g.mtrlUnits)
                    {
                        if (u.idName == idName)
                        {
                            mtrlUnit = u;
                            break;
                        }
                    }
                    if (mtrlUnit != null)
                    {
                        break;
                    }
                }

                // The path fallback runs only when no unit carries the idName and a file is given.
                if (mtrlUnit == null && string.IsNullOrWhiteSpace(file) == false)
                {
                    // Matching by bare file name lets a reference survive when the image file was
                    // moved to another folder.
                    string fileName = AnimationStorer.GetFileNameFromFullName(file);

                    MaterialUnit sameUnit = null;
                    MaterialUnit sameUnit2 = null;

                    foreach (object o in this.materialGroups)
                    {
                        MaterialGroup g = (MaterialGroup)o;
                        foreach (MaterialUnit u in g.mtrlUnits)
                        {
                            if (u.txFiles != null && u.txFiles.Count > 0)
                            {
                                string txFile = u.txFiles[0] as string;
                                string txFileName = AnimationStorer.GetFileNameFromFullName(txFile);
                                // A full-path match takes priority; a name-only match is kept as
                                // the second choice.
                                if (txFile == file)
                                {
                                    sameUnit = u;
                                }
                                else if (txFileName == fileName)
                                {
                                    sameUnit2 = u;
                                }
                            }
                        }
                    }

                    // Full-path matches beat name-only ones regardless of which group they are in.
                    if (sameUnit != null)
                    {
                        mtrlUnit = sameUnit;
                    }
                    else if (sameUnit2 != null)
                    {
                        mtrlUnit = sameUnit2;
                    }
                }

                // The env-map unit is created lazily, with the unit as source, and then shared by
                // every caller.
                if (mtrlUnit != null)
                {
                    if (mtrlUnit.envMapUnit == null)
                    {
                        mtrlUnit.envMapUnit = this.graphicWindow.CreateEnvMapUnit(mtrlUnit.idName, GetContainingGroup(mtrlUnit), mtrlUnit.txFiles, mtrlUnit.fileBytes, mtrlUnit);
                    }
                    return mtrlUnit.envMapUnit;
                }
            }

            return null;
        }
                
        /// <summary>
        /// Selects every visible, unfrozen mesh character whose own character uses the active
        /// unit's env-map unit. Cameras and guide lines are skipped. Nothing happens when the unit
        /// has no env-map unit yet, for example after DisposeUnusedMatcap freed it.
        /// </summary>
        private void selectAssignedToObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                if (MatCapControl.activeToolButton.mtrlUnit.envMapUnit != null)
                {
                    ArrayList chList = graphicWindow.modelDesigner.AllCharacters;
                    ArrayList chsSelected = new ArrayList();
                    foreach (CharacterHolder ch in chList)
                    {
                        // Hidden, frozen, non-mesh, camera and guide-line objects are never
                        // selected.
                        if (ch.hidden_XXX || ch.freezed || !ch.isMeshObject || ch.IsCameraObject || ch.isGuidLineObject)
                        {
                            continue;
                        }
                        // Instances are compared through ch.character here, not through their
                        // source character.
                        if (ch.character != null && ch.character.assignedEnvMapUnit != null)
                        {
                            if (ch.character.assignedEnvMapUnit == MatCapControl.activeToolButton.mtrlUnit.envMapUnit)
                            {
                                chsSelected.Add(ch);
                            }
                        }
                    }

                    // The selection is replaced by the matching list, which may be empty.
                    graphicWindow.modelDesigner.SelectCharacters(chsSelected);
                    graphicWindow.selectedPresentTarget.renderTarget.Focus();
                    graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// Makes the active button's unit the global matcap.
        /// </summary>
        private void assignToObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                this.Assign(MatCapControl.activeToolButton.mtrlUnit);
			}
		}

        /// <summary>
        /// Makes the unit the global matcap. A fresh env-map unit is built with no source object,
        /// so DoLoopCheck never maps it to a button; then the previous global unit is disposed, the
        /// assigned flag moves to the new unit, and env maps on every present target are unfrozen.
        /// Re-assigning the current global unit changes nothing, and a failed build keeps the old
        /// one.
        /// </summary>
        private void Assign(MaterialUnit mtrlUnitToSelect)
        {
            // Comparing against the static selectedMtrlUnit is why RestoreLastSelection clears it
            // before calling.
            if (mtrlUnitToSelect != selectedMtrlUnit)
            {
                // This env-map unit is separate from mtrlUnitToSelect.envMapUnit, which per-object
                // assignment uses.
                LanlaNor.Character.EnvMapUnit um = this.graphicWindow.CreateEnvMapUnit(mtrlUnitToSelect.idName, GetContainingGroup(mtrlUnitToSelect), mtrlUnitToSelect.txFiles, mtrlUnitToSelect.fileBytes, null);
                if (um != null)
                {
                    // The old global unit is disposed only after the new one exists.
                    if (LanlaNor.Character.selectedEnvMapUnit != null)
                    {
                        LanlaNor.Character.selectedEnvMapUnit.Dispose();
                    }
                    LanlaNor.Character.selectedEnvMapUnit = um;

                    if (selectedMtrlUnit != null)
                    {
                        selectedMtrlUnit.assigned = false;
                    }

                    mtrlUnitToSelect.assigned = true;
                    selectedMtrlUnit = mtrlUnitToSelect;

                    // Unfreezing forces every view to pick up the new environment map.
                    foreach (AbstractGraphicWindow.PresentTarget pt in this.graphicWindow.presentTargets)
                    {
                        pt.envMapFrozen = false;
                    }
                    graphicWindow.selectedPresentTarget.renderTarget.Focus();
                    graphicWindow.UpdateAllViews();
                }
            }

            DisposeUnusedMatcap();
        }

        /// <summary>
        /// Clears the global matcap. The static slot is emptied before disposal so it never holds a
        /// disposed unit, and the assigned flag is cleared on every unit of every group. When no
        /// global unit exists only the cleanup runs.
        /// </summary>
        void RemoveGlobalMatCap()
        {
            if (LanlaNor.Character.selectedEnvMapUnit != null)
            {
                // The reference is kept locally so it can be disposed after the slot is cleared.
                LanlaNor.Character.EnvMapUnit um = LanlaNor.Character.selectedEnvMapUnit;
                LanlaNor.Character.selectedEnvMapUnit = null;
                um.Dispose();

                if (selectedMtrlUnit != null)
                {
                    selectedMtrlUnit.assigned = false;
                    selectedMtrlUnit = null;
                }

                // Clearing every flag also covers units restored as assigned from a DataSet.
                foreach (MaterialGroup g in materialGroups)
                {
                    foreach (MaterialUnit u in g.mtrlUnits)
                    {
                        u.assigned = false;
                    }
                }

                graphicWindow.selectedPresentTarget.renderTarget.Focus();
                graphicWindow.UpdateAllViews();
            }

            // Runs in both cases to free unreferenced env-map units.
            DisposeUnusedMatcap();
        }

        /// <summary>
        /// New cube maps never embed file bytes, whatever the keep-in-database option says.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedGroup != null)
            {
                this.CreateNew(true, null, false);
            }
        }

        /// <summary>
        /// New sphere maps embed file bytes only when the keep-in-database option is checked.
        /// </summary>
        private void newSphereMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedGroup != null)
            {
                this.CreateNew(false, null, this.keepImgFileInSystem);
            }
        }

        /// <summary>
        /// Starts renaming the active button's unit: the label is swapped for the text box
        /// prefilled with the current name. The cursor is moved to the box's top-left, and the
        /// commit happens in txtBx_LostFocus.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                MatCapControl.activeToolButton.txtBx.Visible = true;
                MatCapControl.activeToolButton.lblName.Visible = false;
                MatCapControl.activeToolButton.txtBx.Text = MatCapControl.activeToolButton.lblName.Text;
                // Cursor.Position takes screen coordinates, so the box's origin is converted
                // first.
                Cursor.Position = MatCapControl.activeToolButton.txtBx.PointToScreen(new Point(0, 0));
                MatCapControl.activeToolButton.txtBx.Focus();
            }
        }

        /// <summary>
        /// Deletes the active button's unit after confirmation. It detaches the unit from every
        /// character and disposes its env-map unit, clears the global slot if the unit held it,
        /// removes it, rebuilds the buttons and focuses the unit now at the same index, or the
        /// previous one when the deleted unit was last. Deleting index 2 of 3 leaves 2 units, so
        /// index 1 gets focus.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null && this.SelectedGroup != null)
            {
                if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("Are you sure you want to delete the selected item \"" + MatCapControl.activeToolButton.mtrlUnit.name + "\" permenantly?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
                    {
                        if (u == MatCapControl.activeToolButton.mtrlUnit)
                        {
                            // The index is taken before removal to pick the neighbour afterwards.
                            int idx = this.SelectedGroup.mtrlUnits.IndexOf(u);
                            // Detachment uses the env-map unit reference, so it must run while the
                            // unit still holds it.
                            OnMtrlUnitRomved(u);
                            if (u.assigned)
                            {
                                this.RemoveGlobalMatCap();
                            }
                            // Removing from the list being enumerated is allowed here only because
                            // the loop breaks right after; continuing would make the ArrayList
                            // enumerator throw.
                            this.SelectedGroup.mtrlUnits.Remove(u);
                            // Refresh rebuilds the buttons and the unit-to-button table for the
                            // shorter list.
                            this.Refresh(this.SelectedGroup);
                            MaterialUnit unitToFocus = null;
                            // The unit that moved into the deleted slot is focused first.
                            if (idx < this.SelectedGroup.mtrlUnits.Count)
                            {
                                unitToFocus = (MaterialUnit)this.SelectedGroup.mtrlUnits[idx];
                            }
                            else if ((idx - 1) > -1)
                            {
                                unitToFocus = (MaterialUnit)this.SelectedGroup.mtrlUnits[idx - 1];
                            }
                            if (unitToFocus != null && this.toolGroup != null)
                            {
                                ToolButton btnToFocus = (ToolButton)this.material_Btn_Table[unitToFocus];
                                if (btnToFocus != null)
                                {
                                    btnToFocus.ctrl.Focus();
                                    this.dockPanel.ControlContainer.ScrollControlIntoView(btnToFocus.ctrl);
                                }
                            }
                            // Leaves the foreach right after the list was modified.
                            break;
                        }
                    }
                }
            }
            // Cleanup and redraw run whether or not anything was deleted.
            DisposeUnusedMatcap();
            graphicWindow.selectedPresentTarget.renderTarget.Focus();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Disposes the unit's env-map unit, then clears every reference to it on characters held
        /// by the undo history, in the scene and, during the boolean stack operation, in its
        /// objects of interest. The comparisons use the disposed object's reference, which is still
        /// valid for equality. When the unit has no env-map unit, characters with none assigned
        /// match and are set to null again, which changes nothing.
        /// </summary>
        void OnMtrlUnitRomved( MaterialUnit u)
        {
            // Disposed first; the same reference is then compared against each character's
            // assignment.
            if (u.envMapUnit != null)
            {
                u.envMapUnit.Dispose();
            }

            // Characters held only by undo history are included so that an undo cannot bring back
            // a disposed env-map unit.
            ArrayList chsAll = graphicWindow.modelDesigner.undoRedoManager.GetAllCharacters();

            ArrayList chInScene = graphicWindow.modelDesigner.AllCharacters;

            ArrayList chsToCheck = new ArrayList();
            foreach (CharacterHolder ch in chsAll)
            {
                chsToCheck.Add(ch);
            }

            foreach (CharacterHolder ch in chInScene)
            {
                chsToCheck.Add(ch);
            }

            if (chsToCheck.Count > 0)
            {
                // The boolean stack's objects of interest are checked through ch.character without
                // an instance redirect.
                if (graphicWindow.modelDesigner.currentOperation == graphicWindow.modelDesigner.booleanStackOp)
                {
                    ArrayList chsSelPropertyAssignmentTarget = graphicWindow.modelDesigner.booleanStackOp.ObjectsOfInterest;
                    if (chsSelPropertyAssignmentTarget != null)
                    {
                        foreach (CharacterHolder ch in chsSelPropertyAssignmentTarget)
                        {
                            if (ch.character.assignedEnvMapUnit == u.envMapUnit)
                            {
                                ch.character.assignedEnvMapUnit = null;
                            }
                        }
                    }
                }
                // Instances compare and clear through their source character.
                foreach (CharacterHolder ch in chsToCheck)
                {
                    if (ch.isInstance)
                    {
                        if (ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit == u.envMapUnit)
                        {
                            ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit = null;
                        }
                    }
                    else if (ch.character != null)
                    {
                        if (ch.character.assignedEnvMapUnit == u.envMapUnit)
                        {
                            ch.character.assignedEnvMapUnit = null;
                        }
                    }
                }
            }

            // Views redraw with the reference removed.
            graphicWindow.UpdateAllViews();
        }
        
        /// <summary>
        /// Adds a group with a name unique among the existing ones, starting from "Group_01", sorts
        /// it into place and selects it, which shows an empty panel.
        /// </summary>
        private void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrayList toCheck = new ArrayList();
            foreach (MaterialGroup g in this.materialGroups)
            {
                toCheck.Add(g.name);
            }

            // GetUniqueName is given every current group name, so the new name does not collide.
            string uniqueName = My3DUtil.GetUniqueName(toCheck, "Group_01");
            
            MaterialGroup newG = new MaterialGroup(this);
            newG.name = uniqueName;

            this.materialGroups.Add(newG);
            // Sorting before selection keeps menus and indices in sorted order.
            this.SortGroup();
            this.SelectedGroup = newG;
            
            DisposeUnusedMatcap();
        }

        /// <summary>
        /// Deletes the selected group and its units after confirmation. The group is removed from
        /// the list first; if any of its units is the global matcap the global slot is cleared
        /// once; then each unit is detached from every character. Afterwards no group is selected
        /// and the panel is empty.
        /// </summary>
        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedGroup != null)
            {
                if (System.Windows.Forms.DialogResult.Yes == graphicWindow.myMessageBox.Show("Are you sure you want to delete the selected group and its contents permenantly?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The group object is still used below through SelectedGroup, which keeps its
                    // reference until set to null.
                    this.materialGroups.Remove(this.SelectedGroup);

                    // One global-slot removal is enough, since it clears every assigned flag.
                    foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
                    {
                        if (u.assigned)
                        {
                            this.RemoveGlobalMatCap();
                            break;
                        }
                    }
                    // Each unit's env-map unit is disposed and cleared from all characters.
                    foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
                    {
                        OnMtrlUnitRomved(u);
                    }
                    // The panel empties and the name box is cleared.
                    this.SelectedGroup = null;
                }
            }
            DisposeUnusedMatcap();
            graphicWindow.selectedPresentTarget.renderTarget.Focus();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Renames the dock panel's caption through a name-input dialog; cancel keeps the old text.
        /// </summary>
        private void renameWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenericNameInputForm dlg = new GenericNameInputForm("Window Name", this.dockPanel.Text, false, null, graphicWindow, null);
            if (System.Windows.Forms.DialogResult.OK == graphicWindow.ShowDialog(dlg))
            {
                this.dockPanel.Text = dlg.ChosenName;
            }
        }

        /// <summary>
        /// The auto-hide, close and maximize buttons are toggled together, driven by the auto-hide
        /// button's current state.
        /// </summary>
        private void controlBoxVisibleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool v = !this.dockPanel.Options.ShowAutoHideButton;
            this.dockPanel.Options.ShowAutoHideButton = v;
            this.dockPanel.Options.ShowCloseButton = v;
            this.dockPanel.Options.ShowMaximizeButton = v;
        }
        
        /// <summary>
        /// Clears the global matcap from the menu.
        /// </summary>
        private void removeMatCapInSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RemoveGlobalMatCap();
        }

        /// <summary>
        /// Captures the current scene as matcap images. The graphic window's output slots are
        /// cleared first so stale results are not reused; a resulting sphere file becomes a sphere
        /// unit and six cube files a cube unit, both without embedded bytes, and the sphere image
        /// is then opened with OpenInWin.
        /// </summary>
        private void createFromSceneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedGroup != null)
            {
                // Cleared before rendering so that a null afterwards means no sphere map was
                // produced.
                graphicWindow.sphereMapFileCreated = null;
                graphicWindow.cubeMapFilesCreated = new System.Collections.ArrayList();
                graphicWindow.modelDesigner.CreateSphereMapFromCurrentScene();
                string imgFile = graphicWindow.sphereMapFileCreated;
                if (graphicWindow.sphereMapFileCreated != null)
                {
                    System.Collections.ArrayList singleFile = new System.Collections.ArrayList();
                    singleFile.Add(graphicWindow.sphereMapFileCreated);
                    // A one-element list makes CreateNew use the file directly instead of opening
                    // a picker.
                    this.CreateNew(false, singleFile, false);
                }
                // Exactly six files are needed; any other count is ignored.
                if (graphicWindow.cubeMapFilesCreated != null && graphicWindow.cubeMapFilesCreated.Count == 6)
                {
                    this.CreateNew(true, graphicWindow.cubeMapFilesCreated, false);
                }
                // The path was captured before the CreateNew calls, which do not change it.
                if (imgFile != null)
                {
                    AnimationDesignGraphicWindow.OpenInWin(imgFile);
                }
            }
            DisposeUnusedMatcap();
        }

        /// <summary>
        /// Frees each displayed unit's env-map unit that no character references, checking
        /// characters held by the undo history, the scene and, during the boolean stack operation,
        /// its objects of interest. Only units with a button, those of the selected group, are
        /// examined; units in other groups keep theirs until they are displayed and this runs
        /// again. The global slot is a separate env-map unit and is not affected.
        /// </summary>
        public void DisposeUnusedMatcap()
        {
            ArrayList assignedMtrlUnits = new ArrayList();

            foreach (object o in this.toolGroups)
            {
                ToolGroup tg = (ToolGroup)o;
                foreach (ToolButton tb in tg.toolBtns)
                {
                    // Only units that currently hold an env-map unit are candidates.
                    if (tb.mtrlUnit.envMapUnit != null)
                    {
                        assignedMtrlUnits.Add(tb.mtrlUnit);
                    }
                }
            }

            // With no candidates the character scans are skipped entirely.
            if (assignedMtrlUnits.Count > 0)
            {
                ArrayList chsAll = graphicWindow.modelDesigner.undoRedoManager.GetAllCharacters();
                ArrayList chsInScene = graphicWindow.modelDesigner.AllCharacters;
                ArrayList chsSelPropertyAssignmentTarget = new ArrayList();
                // The boolean stack's objects of interest are appended to the scene list so their
                // references also count.
                if (graphicWindow.modelDesigner.currentOperation == graphicWindow.modelDesigner.booleanStackOp)
                {
                    ArrayList chList = graphicWindow.modelDesigner.booleanStackOp.ObjectsOfInterest;
                    if (chList != null)
                    {
                        foreach (CharacterHolder ch in chList)
                        {
                            chsInScene.Add(ch);
                        }
                    }
                }

                ArrayList chsToCheck = new ArrayList();
                foreach (CharacterHolder ch in chsAll)
                {
                    chsToCheck.Add(ch);
                }

                foreach (CharacterHolder ch in chsInScene)
                {
                    chsToCheck.Add(ch);
                }

                foreach (CharacterHolder ch in chsSelPropertyAssignmentTarget)
                {
                    chsToCheck.Add(ch);
                }
                
                // A unit survives as soon as one character, or an instance's source character,
                // references its env-map unit.
                foreach (MaterialUnit u in assignedMtrlUnits)
                {
                    bool assigned = false;
                    foreach (CharacterHolder ch in chsToCheck)
                    {
                        if (ch.isInstance)
                        {
                            if (ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit == u.envMapUnit)
                            {
                                assigned = true;
                            }
                        }
                        else if (ch.character != null)
                        {
                            if (ch.character.assignedEnvMapUnit == u.envMapUnit)
                            {
                                assigned = true;
                            }
                        }
                        if (assigned)
                        {
                            break;
                        }
                    }
                    // Disposed and nulled together, so a later assignment rebuilds it through
                    // CreateEnvMapUnit.
                    if (!assigned)
                    {
                        u.envMapUnit.Dispose();
                        u.envMapUnit = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Releases everything at once: the global slot and every displayed unit's env-map unit,
        /// whether in use or not. Assignments made later create them again lazily.
        /// </summary>
        public void DisposeMatCap()
        {
            this.RemoveGlobalMatCap();
            foreach (object o in this.toolGroups)
            {
                ToolGroup tg = (ToolGroup)o;
                foreach (ToolButton tb in tg.toolBtns)
                {
                    if (tb.mtrlUnit.envMapUnit != null)
                    {
                        tb.mtrlUnit.envMapUnit.Dispose();
                        tb.mtrlUnit.envMapUnit = null;
                    }
                }
            }
        }
              
        /// <summary>
        /// Toggles between native scroll bars and the custom scroll scheme.
        /// </summary>
        private void scrollBarsHiddenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetScrollBarVisible(!dockPanel.ControlContainer.AutoScroll);
        }

        /// <summary>
        /// Switching scroll schemes resets the custom offset and both native scroll values to the
        /// origin, then lays out again with the new scheme.
        /// </summary>
        void SetScrollBarVisible(bool visible)
        {
            this.dockPanel.ControlContainer.AutoScroll = visible;

            // The control is moved back to the origin so no custom offset carries into native
            // scrolling.
            this.Location = new Point(0, 0);
            scrollPos = 0;
            this.dockPanel.ControlContainer.HorizontalScroll.Value = 0;
            this.dockPanel.ControlContainer.VerticalScroll.Value = 0;
            if (this.toolGroup != null)
            {
                this.toolGroup.txtGroup.Focus();
            }

            // Layout runs after the scheme change so offsets follow the new mode.
            RelocateControls();

            if (this.toolGroup != null)
            {
                this.toolGroup.txtGroup.Focus();
            }
        }

        /// <summary>
        /// Toggles embedding of file bytes for new sphere units. Turning it on asks for
        /// confirmation, with No as the default button; turning it off needs none. Buttons are
        /// repainted because MyCheckButton draws the embedded-bytes border only while the option is
        /// on. Units that already have bytes keep them either way.
        /// </summary>
        private void keepImageFileInAppDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation appears only when the option is about to be turned on.
            if (!this.keepImageFileInAppDatabaseToolStripMenuItem.Checked)
            {
                if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show("If this option is turned on, image files will be embeded into app database when creating new sphere matcaps. This will increase used system memory and slow down app loading speed. It is recommended only use this option on images with small file size.\r\rDo you want to continue?", "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2))
                {
                    return;
                }
            }
            // The check mark is the only store of this setting; keepImgFileInSystem reads it.
            this.keepImageFileInAppDatabaseToolStripMenuItem.Checked = !this.keepImageFileInAppDatabaseToolStripMenuItem.Checked;
            // Repaint so the dashed borders appear or disappear at once.
            if (this.toolGroup != null)
            {
                foreach (ToolButton tb in this.toolGroup.toolBtns)
                {
                    tb.ctrl.Refresh();
                }
            }
        }

        /// <summary>
        /// Flips the check mark, copies it to the static Character setting and redraws; the next
        /// menu opening resyncs the mark from that setting.
        /// </summary>
        private void frontOnlyOnCubeMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frontOnlyOnCubeMapToolStripMenuItem.Checked = !frontOnlyOnCubeMapToolStripMenuItem.Checked;
            LanlaNor.Character.FrontOnlyOnCubeMap = frontOnlyOnCubeMapToolStripMenuItem.Checked;
            graphicWindow.UpdateAllViews();
        }

        private void flipUVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flipUVToolStripMenuItem.Checked = !flipUVToolStripMenuItem.Checked;
            LanlaNor.Character.FlipUVOnCubeMap = flipUVToolStripMenuItem.Checked;
            graphicWindow.UpdateAllViews();
        }

        private void staticCubeMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            staticCubeMapToolStripMenuItem.Checked = !staticCubeMapToolStripMenuItem.Checked;
            LanlaNor.Character.StaticCubeMap = staticCubeMapToolStripMenuItem.Checked;            
            graphicWindow.UpdateAllViews();
        }

        private void sphericalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sphericalToolStripMenuItem.Checked = !sphericalToolStripMenuItem.Checked;
            LanlaNor.Character.SphericalCubeMap = sphericalToolStripMenuItem.Checked;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Sets the active button's unit as the default, for sphere units only (exactly one path).
        /// Re-selecting the current default is skipped; cleanup runs either way.
        /// </summary>
        private void setAsDefaultMatCapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                // Cube units are refused, matching the menu's visibility rule.
                if (MatCapControl.activeToolButton.mtrlUnit.txFiles != null && MatCapControl.activeToolButton.mtrlUnit.txFiles.Count == 1)
                {
                    MaterialUnit u = MatCapControl.activeToolButton.mtrlUnit;
                    // Compares with the raw field, so a stale default that left every group is
                    // still replaced.
                    if (u != this.defaulMtrlUnit)
                    {
                        this.DefaulMtrlUnit = u;
                    }
                    // Frees env-map units that are no longer referenced after the change.
                    this.DisposeUnusedMatcap();
                }
            }
        }

        /// <summary>
        /// Clears the default and its flag, then frees unreferenced env-map units.
        /// </summary>
        private void clearDefaultMatCapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DefaulMtrlUnit = null;
            this.DisposeUnusedMatcap();
        }

        /// <summary>
        /// Scales the static button size and the name-box bound when GUIScale is above 1; at 1 or
        /// below nothing changes. Because the fields are static the result applies to every
        /// instance.
        /// </summary>
        internal void SetButtonSize()
        {
            if (My3DUtil.GUIScale > 1)
            {
                ButtonSize.Width = (int)(My3DUtil.GUIScale * ButtonSizeIni.Width + 0.5f);
                ButtonSize.Height = (int)(My3DUtil.GUIScale * ButtonSizeIni.Height + 0.5f);
                // The bound is multiplied in place, so each call scales it by GUIScale again.
                maxGroupTextBoxLength = (int)(My3DUtil.GUIScale * maxGroupTextBoxLength + 0.5f);
            }
        }

        /// <summary>
        /// Shared handler for all eighteen scale items; it maps the sender to its value, with 1 for
        /// an unknown sender, writes it to the static cube-map UV scale, redraws and refreshes the
        /// check marks.
        /// </summary>
        private void scale01ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1 is the fallback for a sender that matches none of the items.
            float scale = 1f;
            if (sender == scale01ToolStripMenuItem)
            {
                scale = 0.1f;
            }
            else if (sender == scale02ToolStripMenuItem)
            {
                scale = 0.2f;
            }
            else if (sender == scale03ToolStripMenuItem)
            {
                scale = 0.3f;
            }
            else if (sender == scale04ToolStripMenuItem)
            {
                scale = 0.4f;
            }
            else if (sender == scale05ToolStripMenuItem)
            {
                scale = 0.5f;
            }
            else if (sender == scale06ToolStripMenuItem)
            {
                scale = 0.6f;
            }
            else if (sender == scale07ToolStripMenuItem)
            {
                scale = 0.7f;
            }
            else if (sender == scale08ToolStripMenuItem)
            {
                scale = 0.8f;
            }
            else if (sender == scale09ToolStripMenuItem)
            {
                scale = 0.9f;
            }
            else if (sender == scale1ToolStripMenuItem)
            {
                scale = 1f;
            }
            else if (sender == scale2ToolStripMenuItem)
            {
                scale = 2f;
            }
            else if (sender == scale3ToolStripMenuItem)
            {
                scale = 3f;
            }
            else if (sender == scale4ToolStripMenuItem)
            {
                scale = 4f;
            }
            else if (sender == scale5ToolStripMenuItem)
            {
                scale = 5f;
            }
            else if (sender == scale6ToolStripMenuItem)
            {
                scale = 6f;
            }
            else if (sender == scale7ToolStripMenuItem)
            {
                scale = 7f;
            }
            else if (sender == scale8ToolStripMenuItem)
            {
                scale = 8f;
            }
            else if (sender == scale9ToolStripMenuItem)
            {
                scale = 9f;
            }
            // The value is stored in a static setting, so it applies to every character at once.
            LanlaNor.Character.CubeMapUVScale = scale;
            graphicWindow.UpdateAllViews();
            // The check marks are recomputed from the stored value rather than set from the
            // sender.
            UpdateScaleItemCheckStates();
        }

        #region Button Size
        /// <summary>
        /// Keeps the context menu open while items listed as checkable are clicked. Their mouse
        /// down turns AutoClose off on the strip and on the item's parent drop-down. Any item's
        /// mouse up, a move over an item with no button held, or leaving a drop-down turns
        /// AutoClose back on everywhere.
        /// </summary>
        public class CheckableMenuStrip
        {
            ContextMenuStrip contextMenuStrip1;
            System.Collections.ArrayList checkableMnus;
            AnimationDesignForm mainForm;
            /// <summary>
            /// Handlers are hooked once, recursively, on every menu item present at construction;
            /// items BuildMenus adds later are not hooked.
            /// </summary>
            public CheckableMenuStrip(ContextMenuStrip contextMenuStrip1, System.Collections.ArrayList checkableMnus, AnimationDesignForm mainForm)
            {
                this.contextMenuStrip1 = contextMenuStrip1;
                this.checkableMnus = checkableMnus;
                this.mainForm = mainForm;

                SetToolStripItemStayOpenClickEvent();
            }
            /// <summary>
            /// Walks the top-level items and recurses into their drop-downs.
            /// </summary>
            void SetToolStripItemStayOpenClickEvent()
            {
                foreach (ToolStripItem ti in this.contextMenuStrip1.Items)
                {
                    SetToolStripItemStayOpenClickEvent(ti);
                }
            }
            /// <summary>
            /// Only ToolStripMenuItem instances get handlers; separators are skipped.
            /// </summary>
            void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)ti;
                    tsmi.MouseDown += new MouseEventHandler(mi_MouseDown);
                    tsmi.MouseUp += new MouseEventHandler(mi_MouseUp);
                    // The Closing and Click handlers are hooked but have empty bodies.
                    tsmi.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
                    tsmi.DropDown.Leave += new EventHandler(DropDown_Leave);
                    tsmi.MouseMove += new MouseEventHandler(mi_MouseMove);
                    tsmi.DropDownOpened += new EventHandler(mi_DropDownOpened);
                    // Recursion covers nested drop-downs such as the Scale submenu.
                    ti.Click += new EventHandler(ti_Click);
                    foreach (ToolStripItem ti2 in tsmi.DropDownItems)
                    {
                        this.SetToolStripItemStayOpenClickEvent(ti2);
                    }
                }
            }

            /// <summary>
            /// When a submenu opens the main form is focused and brought to the front.
            /// </summary>
            void mi_DropDownOpened(object sender, EventArgs e)
            {
                mainForm.Focus();
                mainForm.BringToFront();
            }

            /// <summary>
            /// Moving over an item with no button held restores auto-close, so the menu can close
            /// normally afterwards.
            /// </summary>
            void mi_MouseMove(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.None)
                {
                    ResetToolStripMenuAutoCloseFlag();
                }
            }

            /// <summary>
            /// Every release restores auto-close; the Click event, which fires on release, still
            /// runs with the menu held open.
            /// </summary>
            void mi_MouseUp(object sender, MouseEventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            /// <summary>
            /// Leaving a drop-down restores auto-close as well.
            /// </summary>
            void DropDown_Leave(object sender, EventArgs e)
            {
                ResetToolStripMenuAutoCloseFlag();
            }

            void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
            {
            }

            /// <summary>
            /// Holds the menu open only for checkable items, and every item press is reported to
            /// the graphic window.
            /// </summary>
            void mi_MouseDown(object sender, MouseEventArgs e)
            {
                if (sender is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsm = (ToolStripMenuItem)sender;
                    // Items not in the checkable list leave AutoClose alone, so the menu closes
                    // after their click.
                    if (checkableMnus.Contains(tsm))
                    {
                        this.contextMenuStrip1.AutoClose = false;
                        // The parent drop-down is held open too, so submenu items like the scale
                        // values stay visible.
                        if (tsm.OwnerItem != null)
                        {
                            ((ToolStripMenuItem)tsm.OwnerItem).DropDown.AutoClose = false;
                        }
                    }
                }
                ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnContextMenuStripMouseDown();
            }

            void ti_Click(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Turns AutoClose on for the strip and for every drop-down beneath it.
            /// </summary>
            void ResetToolStripMenuAutoCloseFlag()
            {
                this.contextMenuStrip1.AutoClose = true;
                foreach (ToolStripItem ti in this.contextMenuStrip1.Items)
                {
                    ResetToolStripMenuAutoCloseFlag(ti);
                }
            }
            /// <summary>
            /// Recursion mirrors the hooking walk, so every drop-down is reset.
            /// </summary>
            void ResetToolStripMenuAutoCloseFlag(ToolStripItem ti)
            {
                if (ti is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)ti;
                    tsmi.DropDown.AutoClose = true;
                    foreach (ToolStripItem ti2 in tsmi.DropDownItems)
                    {
                        ResetToolStripMenuAutoCloseFlag(ti2);
                    }
                }
            }

        }

        /// <summary>
        /// PictureBox that paints the button's state borders when UseBackCtrl is off. Checked and
        /// hovered together use a 50 percent blend of the two colours, checked alone
        /// BtnHighlightColor, hovered alone BtnCheckedColor. A thick dashed border marks units
        /// carrying file bytes while the keep-in-database option is on.
        /// </summary>
        private class MyCheckButton : System.Windows.Forms.PictureBox
        {
            /// <summary>
            /// The static pens and brush fields are not used by OnPaint, which creates and disposes
            /// its own on each paint.
            /// </summary>
            static Pen penHighlight = null;
            static Pen penSelected = null;
            System.Drawing.Brush BrushHighlight;
            System.Drawing.Brush BrushChecked;
            System.Drawing.Brush BrushMouseButton;
            public ToolButton toolBtn; 

            public MyCheckButton()
            {
                this.TabStop = false;

            }
            /// <summary>
            /// The base paint runs first so the image is drawn under the borders.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // With UseBackCtrl on, the back panel shows state and nothing extra is drawn.
                if (!ToolButton.UseBackCtrl)
                {   
                    Graphics g = e.Graphics;
                    bool highlightNeeded = false;
                    Color highlight = Color.Black;
                    // toolBtn is set by CreateNewToolButton right after construction, before the
                    // button joins any panel and can paint.
                    if (toolBtn.Checked && toolBtn.IsUnderCursor)
                    {
                        highlightNeeded = true;
                        // Lerp at 0.5 mixes the checked and highlight colours equally.
                        highlight = LanlaNor.ColorOperator.Lerp(BtnCheckedColor, BtnHighlightColor, 0.5f);
                    }
                    else if(toolBtn.Checked)
                    {
                        highlightNeeded = true;
                        highlight = BtnHighlightColor;
                    }
                    else if (toolBtn.IsUnderCursor)
                    {
                        highlightNeeded = true;
                        highlight = BtnCheckedColor;
                    }
                    if (highlightNeeded)
                    {
                        System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(highlight);
                        // Pen width is 2 scaled and rounded: 2 at scale 1 and (int)(3 + 0.5) = 3
                        // at scale 1.5.
                        Pen p = new Pen(b, (int)((LanlaNor.My3DUtil.GUIScale * 2) + 0.5f));
                        g.DrawRectangle(p, new Rectangle(1, 1, this.Width - 2, this.Height - 2));
                        b.Dispose();
                        p.Dispose();
                    }
                    // The embedded-bytes marker is drawn only while the option is on.
                    if (toolBtn.userToolWindowControl.keepImageFileInAppDatabaseToolStripMenuItem.Checked)
                    {
                        if (toolBtn.mtrlUnit.fileBytes != null)
                        {
                            System.Drawing.Brush b = new System.Drawing.SolidBrush(BtnFileBytesColor);
                            Pen p = new Pen(b, (int)((LanlaNor.My3DUtil.GUIScale * 4) + 0.5f));
                            p.DashCap = DashCap.Flat;
                            // Dashes of 2 and gaps of 4 pen widths give the broken red frame.
                            p.DashPattern = new float[] { 2, 4};
                            p.DashStyle = DashStyle.Custom;
                            g.DrawRectangle(p, new Rectangle(2, 2, this.Width - 4, this.Height - 4));
                            b.Dispose();
                            p.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the main form's custom item drawing to this menu.
        /// </summary>
        internal void BuildMenuItemDraw()
        {
            AnimationDesignForm.BuildMenuItemDraw(this.contextMenuStrip1);
        }

        /// <summary>
        /// Rebuilds the context menu. Items return from the originalMenus snapshot, with one item
        /// per group inserted after the second entry and the current group disabled; Move To and
        /// Copy To are refilled with the same group list. menu_Group_Table maps all these items to
        /// their groups. Drop-down direction, colours and custom drawing are then applied.
        /// </summary>
        void BuildMenus()
        {
            // Items from the previous build are dropped from the lookup, so their group references
            // stop resolving.
            this.menu_Group_Table.Clear();
            this.contextMenuStrip1.Items.Clear();
            for (int i = 0; i < originalMenus.Count; i++)
            {
                this.contextMenuStrip1.Items.Add((ToolStripItem)originalMenus[i]);

                // Group switch items go after the second snapshot item, the window separator.
                if (i == 1)
                {
                    foreach (MaterialGroup g in this.materialGroups)
                    {
                        ToolStripMenuItem new_menu = new ToolStripMenuItem(g.name);
                        // The current group is disabled so it cannot be chosen as a switch target.
                        if (g == this.SelectedGroup)
                        {
                            new_menu.Enabled = false;
                        }
                        this.contextMenuStrip1.Items.Add(new_menu);
                        this.menu_Group_Table[new_menu] = g;
                        new_menu.Click += new EventHandler(GroupMenu_Click);
                    }
                }
            }

            // Drop-down items are recreated on every build, each with its own Click subscription.
            this.moveToToolStripMenuItem.DropDownItems.Clear();
            foreach (MaterialGroup g in this.materialGroups)
            {
                ToolStripMenuItem new_menu = new ToolStripMenuItem(g.name);
                if (g == this.SelectedGroup)
                {
                    new_menu.Enabled = false;
                }
                this.moveToToolStripMenuItem.DropDownItems.Add(new_menu);
                this.menu_Group_Table[new_menu] = g;
                new_menu.Click += new EventHandler(GroupMenu_MoveTo_Click);
            }

            this.copyToToolStripMenuItem.DropDownItems.Clear();
            foreach (MaterialGroup g in this.materialGroups)
            {
                ToolStripMenuItem new_menu = new ToolStripMenuItem(g.name);
                if (g == this.SelectedGroup)
                {
                    new_menu.Enabled = false;
                }
                this.copyToToolStripMenuItem.DropDownItems.Add(new_menu);
                this.menu_Group_Table[new_menu] = g;
                new_menu.Click += new EventHandler(GroupMenu_CopyTo_Click);
            }

            #region Display Test
            // Builds a level table of the rebuilt menu and sets drop-down directions from it.
            this.mnu_level_table = UserToolWindowControl.BuildMnuLevelTable(this.contextMenuStrip1);
            UserToolWindowControl.SetMenuDropDownDirection(this.mnu_level_table);
            SetMenuItemBackColor();

            #endregion

            BuildMenuItemDraw();
        }

        /// <summary>
        /// Colours every menu item from the shared form scheme, walking the whole tree.
        /// </summary>
        void SetMenuItemBackColor()
        {
            ArrayList tsmis = new ArrayList();
            foreach (ToolStripItem tsmi in this.contextMenuStrip1.Items)
            {
                tsmis.Add(tsmi);
            }
            SetMenuItemBackColor(tsmis);
        }
        /// <summary>
        /// Recursive walk: checkable items get their own background, all others the normal one, and
        /// every item the same text colour.
        /// </summary>
        void SetMenuItemBackColor(ArrayList items)
        {
            if (items.Count == 0)
            {
                return;
            }
            foreach (ToolStripItem tsmi in items)
            {
                if (tsmi is ToolStripMenuItem)
                {
                    ToolStripMenuItem tsmit = (ToolStripMenuItem)tsmi;
                    if (this.checkableMnus.Contains(tsmit))
                    {
                        tsmit.BackColor = LanlaNor.GraphicForm.MenuItemCheckableBackColor;
                    }
                    else
                    {
                        tsmit.BackColor = LanlaNor.GraphicForm.MenuItemNormalBackColor;
                    }
                    tsmit.ForeColor = LanlaNor.GraphicForm.MenuItemTextForeColor;
                    ArrayList tsmitChildren = new ArrayList();
                    foreach (ToolStripItem tsmiChild in tsmit.DropDownItems)
                    {
                        tsmitChildren.Add(tsmiChild);
                    }
                    SetMenuItemBackColor(tsmitChildren);
                }
            }
        }

        /// <summary>
        /// Switches to the clicked group, ignoring a group deleted since the menu was built.
        /// </summary>
        void GroupMenu_Click(object sender, EventArgs e)
        {
            MaterialGroup g = (MaterialGroup)this.menu_Group_Table[(ToolStripItem)sender];
            // The group must still be in the list, since the table may hold stale entries.
            if (materialGroups.Contains(g))
            {
                this.SelectedGroup = g;
            }
        }

        /// <summary>
        /// Moves the active unit to the end of the target group. Its env-map unit and any
        /// assignments travel with it. Focus goes to the unit now at the vacated index, or the one
        /// before when the moved unit was last.
        /// </summary>
        void GroupMenu_MoveTo_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                if (this.SelectedGroup != null)
                {
                    // Only a unit of the displayed group can be moved.
                    if (this.SelectedGroup.mtrlUnits.Contains(MatCapControl.activeToolButton.mtrlUnit))
                    {
                        MaterialGroup gTarget = (MaterialGroup)this.menu_Group_Table[(ToolStripItem)sender];
                        MaterialUnit u = MatCapControl.activeToolButton.mtrlUnit;
                        // The index is taken before removal to choose the neighbour afterwards.
                        int idx = this.SelectedGroup.mtrlUnits.IndexOf(u);
                        this.SelectedGroup.mtrlUnits.Remove(u);
                        this.Refresh(this.SelectedGroup);
                        // The unit is appended after the displayed group was refreshed, so it
                        // never appears twice on screen.
                        gTarget.mtrlUnits.Add(u);

                        MaterialUnit unitToFocus = null;
                        // Same neighbour rule as deletion: the same index first, then the previous
                        // one.
                        if (idx < this.SelectedGroup.mtrlUnits.Count)
                        {
                            unitToFocus = (MaterialUnit)this.SelectedGroup.mtrlUnits[idx];
                        }
                        else if ((idx - 1) > -1)
                        {
                            unitToFocus = (MaterialUnit)this.SelectedGroup.mtrlUnits[idx - 1];
                        }

                        if (unitToFocus != null && this.toolGroup != null)
                        {
                            ToolButton btnFocus = (ToolButton)this.material_Btn_Table[unitToFocus];
                            if (btnFocus != null)
                            {
                                btnFocus.ctrl.Focus();
                                this.dockPanel.ControlContainer.ScrollControlIntoView(btnFocus.ctrl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a clone of the active unit to the target group. The copy is unassigned and has
        /// no button until its group is shown; the current group's item is disabled, so the copy
        /// never lands in the displayed group.
        /// </summary>
        void GroupMenu_CopyTo_Click(object sender, EventArgs e)
        {
            if (MatCapControl.activeToolButton != null)
            {
                if (this.SelectedGroup != null)
                {
                    if (this.SelectedGroup.mtrlUnits.Contains(MatCapControl.activeToolButton.mtrlUnit))
                    {
                        MaterialGroup gTarget = (MaterialGroup)this.menu_Group_Table[(ToolStripItem)sender];
                        // Clone gives a new idName, so saved references keep pointing to the
                        // original.
                        MaterialUnit u = MatCapControl.activeToolButton.mtrlUnit.Clone();
                        gTarget.mtrlUnits.Add(u);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts by name; lists with fewer than two groups are left alone.
        /// </summary>
        private void SortGroup()
        {
           // The comparer is created per call and holds no state.
           if (this.materialGroups.Count > 1)
           {
               this.materialGroups.Sort(new MaterialGroupSortClass());
           }
        }
        
        /// <summary>
        /// Builds parallel unit and image lists from the group, in unit order, for the main
        /// Refresh.
        /// </summary>
        void Refresh(MatCapControl.MaterialGroup g)
        {
            System.Collections.ArrayList mtrls = new ArrayList();
            System.Collections.ArrayList imgs = new ArrayList();
            foreach (MatCapControl.MaterialUnit u in g.mtrlUnits)
            {
                mtrls.Add(u);
                imgs.Add(u.img);
            }
            Refresh(mtrls, imgs);
        }

        /// <summary>
        /// Makes the first panel mirror the given units. If the same units are already shown in the
        /// same order, only changed images are updated and no layout runs. Otherwise existing
        /// buttons are reused for units still listed and new ones created for the rest, the panel
        /// is emptied and refilled in list order, material_Btn_Table is rebuilt for exactly these
        /// units, and layout runs.
        /// </summary>
        void Refresh(ArrayList mtrls, ArrayList imgs)
        {
            // Works only on toolGroups[0], the single panel.
            ToolGroup g = (ToolGroup)this.toolGroups[0];
            if (g != null)
            {
                // A count match plus an element-by-element reference comparison decides whether
                // the order is unchanged.
                bool the_same = mtrls.Count == g.toolBtns.Count;
                if (the_same)
                {
                    for (int i = 0; i < g.toolBtns.Count; i++)
                    {
                        if (((ToolButton)g.toolBtns[i]).mtrlUnit != (MaterialUnit)mtrls[i])
                        {
                            the_same = false;
                            break;
                        }
                    }
                }
                // Any difference rebuilds the whole button list.
                if (!the_same)
                {
                    // Buttons are reused by unit reference, keeping their state and event
                    // subscriptions; buttons for units no longer listed are dropped.
                    System.Collections.Hashtable btnAndMtrlUnitHash = new System.Collections.Hashtable();
                    foreach (ToolButton tb in g.toolBtns)
                    {
                        if (mtrls.Contains(tb.mtrlUnit))
                        {
                            btnAndMtrlUnitHash[tb.mtrlUnit] = tb;
                        }
                    }
                    ArrayList new_ToolButton_Array = new ArrayList();
                    for (int i = 0; i < mtrls.Count; i++)
                    {
                        MaterialUnit u = (MaterialUnit)mtrls[i];
                        Image img = (Image)imgs[i];
                        // Hashtable returns null for a missing key, which marks a unit that needs
                        // a new button.
                        if (btnAndMtrlUnitHash[(MaterialUnit)u] != null)
                        {
                            new_ToolButton_Array.Add(btnAndMtrlUnitHash[(MaterialUnit)u]);
                        }
                        else
                        {
                            new_ToolButton_Array.Add(this.CreateNewToolButton(g, u, img));
                        }
                    }
                    // The panel is emptied before the new list is assigned, so controls of dropped
                    // buttons are removed from it.
                    g.Clear();
                    this.material_Btn_Table.Clear();
                    // The new list replaces the old one in unit order, which the drag-drop swap
                    // relies on.
                    g.toolBtns = new_ToolButton_Array;
                    for (int i = 0; i < mtrls.Count; i++)
                    {
                        MaterialUnit u = (MaterialUnit)mtrls[i];
                        Image img = (Image)imgs[i];
                        ToolButton tb = (ToolButton)new_ToolButton_Array[i];
                        g.ctrl.Controls.Add(tb.ctrl);
                        this.material_Btn_Table[u] = tb;
                        tb.image = img;
                    }
                }
                else
                {
                    // Same units in the same order: only images that differ are reassigned.
                    for (int i = 0; i < mtrls.Count; i++)
                    {
                        Image img = (Image)imgs[i];
                        ToolButton tb = (ToolButton)g.toolBtns[i];
                        if (tb.image != img) tb.image = img;
                    }
                }
                // Layout runs only after a rebuild.
                if (!the_same)
                {
                    this.RelocateControls();
                }
            }
        }

        /// <summary>
        /// Brings button visuals in line with the data. Checked follows each unit's global assigned
        /// flag, and IsUnderCursor marks buttons whose unit is the source of an env-map unit on a
        /// selected, env-map-capable character. All work is skipped when no buttons exist or no
        /// group is selected.
        /// </summary>
        public void DoLoopCheck()
        {
            // An empty button table or a missing group means nothing is displayed to update.
            if (this.material_Btn_Table.Count > 0 && this.SelectedGroup != null)
            {
                #region Check Button Checked status
                
                {
                    foreach (object o in this.toolGroups)
                    {
                        ToolGroup g = (ToolGroup)o;
                        foreach (object obj in g.toolBtns)
                        {
                            ToolButton bc = (ToolButton)obj;
                            // Checked is assigned only when it differs, so unchanged buttons do
                            // not repaint.
                            if (bc.Checked != bc.mtrlUnit.assigned)
                            {
                                bc.Checked = bc.mtrlUnit.assigned;
                            }
                        }
                    }
                }
                {
                    // Flags are cleared first and then set from the current selection.
                    ArrayList chs = graphicWindow.modelDesigner.AllSelectedMatCapCapableCharacters;
                    foreach (object o in this.toolGroups)
                    {
                        ToolGroup g = (ToolGroup)o;
                        foreach (object obj in g.toolBtns)
                        {
                            ((ToolButton)obj).generalFlag = false;
                        }
                    }
                    foreach (CharacterHolder ch in chs)
                    {
                        // Instances use their source character's assignment.
                        LanlaNor.Character.EnvMapUnit um = null;
                        if (ch.isInstance)
                        {
                            // Characters that cannot render an env map are skipped.
                            if (!ch.instanceSourceCharacterHolder.character.CanRenderEnvMap)
                            {
                                continue;
                            }
                            um = ch.instanceSourceCharacterHolder.character.assignedEnvMapUnit;
                        }
                        else if (ch.character != null)
                        {
                            if (!ch.character.CanRenderEnvMap)
                            {
                                continue;
                            }
                            um = ch.character.assignedEnvMapUnit;
                        }
                        // Only env-map units created with a MaterialUnit source map back to a
                        // button; the global one has a null source and is never matched.
                        if (um != null && um.sourceObj != null && um.sourceObj is MatCapControl.MaterialUnit)
                        {
                            ToolButton b = (ToolButton)this.material_Btn_Table[(MatCapControl.MaterialUnit)um.sourceObj];
                            if (b != null)
                            {
                                b.generalFlag = true;
                            }
                        }
                    }
                    foreach (object o in this.toolGroups)
                    {
                        ToolGroup g = (ToolGroup)o;
                        foreach (object obj in g.toolBtns)
                        {
                            ToolButton bc = (ToolButton)obj;
                            // Applying the flag through IsUnderCursor repaints only the buttons
                            // whose state changed.
                            if (bc.IsUnderCursor != bc.generalFlag)
                            {
                                bc.IsUnderCursor = bc.generalFlag;
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// One-shot guard for RestoreLastSelection on this instance.
        /// </summary>
        bool lastSelectionRestored = false;
        /// <summary>
        /// Static record of the globally assigned unit, shared by every instance; Apply and Assign
        /// set it and RemoveGlobalMatCap clears it.
        /// </summary>
        static MatCapControl.MaterialUnit selectedMtrlUnit = null;
        /// <summary>
        /// Runs once per instance and rebuilds the global matcap for the unit recorded as assigned,
        /// for example by Apply.
        /// </summary>
        public void RestoreLastSelection()
        {
            if (lastSelectionRestored)
            {
                return;
            }
            // Set before any work, so a failure below is not retried on a later call.
            lastSelectionRestored = true;

            if (selectedMtrlUnit != null)
            {
                MaterialUnit u = selectedMtrlUnit;
                // Cleared first because Assign(MaterialUnit) does nothing when asked for the unit
                // already recorded as selected.
                selectedMtrlUnit = null;
                this.Assign(u);
            }
        }
        #endregion
    }
}
