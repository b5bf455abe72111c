/*
 * Copies a tool window's appearance and the settings of all its tool buttons into a DataSet, and
 * reads such a DataSet back from an XML file the user picks. ExportUserButtonToolSettings first
 * loads the saved color-override table for each preference color scheme. It then builds three
 * tables in the caller's DataSet: a single window row, one row per tool group, and one row per
 * button, where each button row points to its group by that group's position in the list. Import
 * checks that no customize form is open, asks the user to confirm, reads the chosen file with its
 * schema, and passes it to ImportUserButtonToolSettings only if the window and group tables are
 * present and carry the render marker that the export writes into FontStyleTitle2.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LanlaNor;



namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The user tool window is not a form, it is a DevExpress.XtraBars.Docking.DockPanel.  That container
    /// is used to hold UserToolWindowControl instances.
    /// A UserToolWindowControl represents a group of tool buttons.  
    /// Each group of tool buttons is further divided into smaller subgroups.
    /// Each subgroup has a title bar and is expanable and collapsible depending
    /// on whether or not the user clicks on buttons within it or modifies certain other
    /// animation related conditions.
    /// Dynamic visibility occurs when certain button are selected, clicked or the User modifies
    /// certain settings elsewhere.
    /// </summary>
    public partial class UserToolWindowControl : UserControl
	{
		#region Public Operations

        /// <summary>
        /// Exports the settings of the tool window, its tool groups and their tool buttons
        /// into the given data set, one table for the window, one for the groups and one
        /// for the buttons.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="toolGroups"></param>
        /// <param name="userToolWindowControlSource"></param>
        /// <param name="isWholeWindowCopy"></param>
        private static void ExportUserButtonToolSettings(DataSet ds, ArrayList toolGroups,
            UserToolWindowControl userToolWindowControlSource, bool isWholeWindowCopy)
        {



            // get old ColorOverride database from file system
            DataTable[] colorOverrideTables = new DataTable[
                  AnimationDesignGraphicWindow.numPreferenceColorScheme];
            // There is one slot per preference color scheme. Each slot ends up holding the
            // ButtonTable read from that scheme's file, or null if the file is missing, cannot be
            // read or has no such table. All slots are filled before any row is built, so every
            // button below takes its images from the same set of tables.
            for (int i = 0; i < colorOverrideTables.Length; i++)
            {
                // Starting at null means a missing file leaves the slot empty without going
                // through the catch block.
                DataSet ds2 = null;
                try
                {
                    // The file name depends only on the scheme index, so each scheme is read from
                    // its own file.
                    string fileName2 =
                          AnimationDesignGraphicWindow.GetUserButtonToolSettingsFileName_ColorsFonts(i);
                    // Checking that the file exists first lets a scheme that was never saved stay
                    // null quietly instead of raising an exception.
                    FileInfo fInfo = new FileInfo(fileName2);
                    //this data file exist and so we read its contents
                    if (fInfo.Exists == true)
                    {
                        // A new DataSet is made for each scheme, so the tables of different
                        // schemes never mix.
                        ds2 = new DataSet();
                        // ReadSchema applies the schema stored in the file, so columns come back
                        // with their saved types. The using block closes the stream even if
                        // ReadXml throws.
                        using (FileStream fs = File.OpenRead(fileName2)) ds2.ReadXml(fs, XmlReadMode.ReadSchema);
                    }

                }
                catch (System.Exception excpt)
                {
                    //handle errors and exceptions here
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        // The exception text is shown only in debug mode. Otherwise the failure is
                        // silent and the export carries on with this scheme's slot left null.
                        MessageBox.Show(excpt.ToString());
                    }
                    // Throwing away the partly filled DataSet means a half-read file never
                    // supplies a table.
                    ds2 = null;
                }
                if (ds2 != null)
                {
                    // The DataSet's table indexer returns null when no table has that name, so a
                    // file without a ButtonTable also leaves the slot null.
                    colorOverrideTables[i] = ds2.Tables["ButtonTable"];
                }
            }



            // The window table gets exactly one row, which describes the dock panel around the
            // source control. Its name comes from WindowTableExportName, and Import uses the same
            // name to find it again.
            DataTable aTableWindow =
                new DataTable(WindowTableExportName);
            // The caller's DataSet receives all three tables made here. DataTableCollection.Add
            // throws if a table with the same name is already in it, so the caller must pass a
            // DataSet without these tables.
            ds.Tables.Add(aTableWindow);

            // ================================================
            // This table name and contents MUST REMAIN THE SAME AS THE MAIN PROGRAM!
            aTableWindow.Columns.Add(new DataColumn("IsWholeWindowCopy", typeof(System.Boolean)));
            // Text holds the dock panel's caption, not a caption of the control itself.
            aTableWindow.Columns.Add(new DataColumn("Text", typeof(System.String)));
            aTableWindow.Columns.Add(new DataColumn("HorizontalStyle", typeof(System.Boolean)));
            // Span and ScrollPos are copied directly from fields of the control.
            aTableWindow.Columns.Add(new DataColumn("Span", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("ScrollOn", typeof(System.Boolean)));  
            aTableWindow.Columns.Add(new DataColumn("ScrollPos", typeof(System.Single)));  
            // Every color column is an Int32 holding an ARGB value, not a color name.
            aTableWindow.Columns.Add(new DataColumn("BackColor", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("ForeColor", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("FontFamilyName", typeof(System.String)));
            aTableWindow.Columns.Add(new DataColumn("FontStyle", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("FontSize", typeof(System.Single)));
            aTableWindow.Columns.Add(new DataColumn("ForeColorTitle", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("FontFamilyNameTitle", typeof(System.String)));
            aTableWindow.Columns.Add(new DataColumn("FontStyleTitle", typeof(System.Int32)));
             // This column is filled with a render marker, not with a font style of the window.
             aTableWindow.Columns.Add(new DataColumn("FontStyleTitle2", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("FontSizeTitle", typeof(System.Single)));
            aTableWindow.Columns.Add(new DataColumn("groupBackColor", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("groupBackColor2", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("groupBackColorCaption", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("groupBackColorCaption2", typeof(System.Int32)));
            aTableWindow.Columns.Add(new DataColumn("controlBoxVisible", typeof(System.Boolean)));
            aTableWindow.Columns.Add(new DataColumn("modeVisibilityEnabled", typeof(System.Boolean)));
            aTableWindow.Columns.Add(new DataColumn("autoResizeEnabled", typeof(System.Boolean)));


            // elementType is stored as an int, so the file keeps the enum's numeric value and not
            // its name.
            aTableWindow.Columns.Add(new DataColumn("elementType", typeof(int)));
            aTableWindow.Columns.Add(new DataColumn("Enabled", typeof(System.Boolean)));
            // NewRow only builds a row with this table's columns, and Rows.Add attaches it. Any
            // column that is never assigned stays DBNull.
            DataRow aRowWindow = aTableWindow.NewRow();
            aTableWindow.Rows.Add(aRowWindow);
            // ===============================================
            // This row type of setting must remain the same

            aRowWindow["IsWholeWindowCopy"] = isWholeWindowCopy;  
            // A null dock panel caption is written as an empty string, so the Text cell of the
            // window row is never DBNull.
            aRowWindow["Text"] =
                  (userToolWindowControlSource.dockPanel.Text != null) ?
                   userToolWindowControlSource.dockPanel.Text : String.Empty;
            aRowWindow["HorizontalStyle"] = userToolWindowControlSource.horizontalStyle;
            aRowWindow["Span"] = userToolWindowControlSource.span;
            // ScrollOn records whether the panel's container scrolls automatically. It is read
            // from the dock panel, not from a field of this control.
            aRowWindow["ScrollOn"] = userToolWindowControlSource.dockPanel.ControlContainer.AutoScroll;
            aRowWindow["ScrollPos"] = userToolWindowControlSource.scrollPos;
            // A color is written as its 32-bit ARGB integer. For example, opaque red, which is
            // Color.Red, gives -65536. When the color wrapper is null the cell is left DBNull and
            // no default color is put in its place.
            if (userToolWindowControlSource.backColor != null)
            {
                aRowWindow["BackColor"] = userToolWindowControlSource.backColor.color.ToArgb();
            }

           

            // The same null rule applies: a missing fore color leaves the cell DBNull.
            if (userToolWindowControlSource.foreColor != null)
            {
                aRowWindow["ForeColor"] = userToolWindowControlSource.foreColor.color.ToArgb();
            }
          

            // Font family, style and size are copied as they are. The style is cast to int so that
            // its numeric value is stored.
            aRowWindow["FontFamilyName"] = userToolWindowControlSource.fontFamilyName;
            aRowWindow["FontStyle"] = (int)userToolWindowControlSource.fontStyle;
            aRowWindow["FontSize"] = userToolWindowControlSource.fontSize;


            // A missing title color leaves ForeColorTitle DBNull, like the other colors.
            if (userToolWindowControlSource.foreColorTitle != null)
            {
                aRowWindow["ForeColorTitle"] = userToolWindowControlSource.foreColorTitle.color.ToArgb();
            }
        

            aRowWindow["FontFamilyNameTitle"] = userToolWindowControlSource.fontFamilyNameTitle;
            aRowWindow["FontStyleTitle"] = (int)userToolWindowControlSource.fontStyleTitle;
            // The value is 2 when IsRocket3D is set and 3 otherwise. Import reads it back and
            // compares it to the same values before it accepts a file.
            aRowWindow["FontStyleTitle2"] = (AbstractGraphicWindow.IsRocket3D) ? 2 : 3;
            aRowWindow["FontSizeTitle"] = userToolWindowControlSource.fontSizeTitle;

            // The four group background and caption colors follow the same rule: ARGB when the
            // wrapper is set, DBNull when it is not.
            if (userToolWindowControlSource.groupBackColor != null)
            {
                aRowWindow["groupBackColor"] = userToolWindowControlSource.groupBackColor.color.ToArgb();
            }

            if (userToolWindowControlSource.groupBackColor2 != null)
            {
                aRowWindow["groupBackColor2"] = userToolWindowControlSource.groupBackColor2.color.ToArgb();
            }

            if (userToolWindowControlSource.groupBackColorCaption != null)
            {
                aRowWindow["groupBackColorCaption"] = userToolWindowControlSource.groupBackColorCaption.color.ToArgb();
            }

            if (userToolWindowControlSource.groupBackColorCaption2 != null)
            {
                aRowWindow["groupBackColorCaption2"] = userToolWindowControlSource.groupBackColorCaption2.color.ToArgb();
            }
            // These three flags are copied directly from the source control's fields.
            aRowWindow["controlBoxVisible"] = userToolWindowControlSource.controlBoxVisible;
            aRowWindow["modeVisibilityEnabled"] = userToolWindowControlSource.modeVisibilityEnabled;
            aRowWindow["autoResizeEnabled"] = userToolWindowControlSource.autoResizeEnabled;
            // The window's element type is cast to int to match the column type.
            aRowWindow["elementType"] = (int)userToolWindowControlSource.elementType;
            // The enabled state comes from AnimationDesignForm's check of the dock panel, not from
            // a field of the control.
            aRowWindow["Enabled"] =
                AnimationDesignForm.DockPanelEnabled(userToolWindowControlSource.dockPanel);

            // Create a DataTable.
            DataTable aTableGroup =
                new DataTable(GroupTableExportName);
            // The group table gets one row for each entry of toolGroups, in list order. That order
            // is what the button table's Group column relies on.
            ds.Tables.Add(aTableGroup);
            // Add DataColumns to the DataTable.
            // ===============================
            // This table setup must REMAIN THE SAME
            aTableGroup.Columns.Add(new DataColumn("Text", typeof(System.String)));
            // The group ID is stored as a string.
            aTableGroup.Columns.Add(new DataColumn("ID", typeof(System.String)));
            // Column lookups in a DataRow use these names, so any reader of the file must use the
            // names exactly as they are written here.
            aTableGroup.Columns.Add(new DataColumn("CapdtionHidden", typeof(System.Boolean)));
            aTableGroup.Columns.Add(new DataColumn("ElementType", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("Visible", typeof(System.Boolean)));
            aTableGroup.Columns.Add(new DataColumn("ElementEnableType", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("Collapsed", typeof(System.Boolean)));
            // The group color and font columns repeat the window-level set, so each group can
            // carry its own appearance.
            aTableGroup.Columns.Add(new DataColumn("BackColor", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("ForeColor", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("FontFamilyName", typeof(System.String)));
            aTableGroup.Columns.Add(new DataColumn("FontStyle", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("FontSize", typeof(System.Single)));
            aTableGroup.Columns.Add(new DataColumn("ForeColorTitle", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("FontFamilyNameTitle", typeof(System.String)));
            aTableGroup.Columns.Add(new DataColumn("FontStyleTitle", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("FontStyleTitle2", typeof(int))); 
            aTableGroup.Columns.Add(new DataColumn("FontSizeTitle", typeof(System.Single)));
            aTableGroup.Columns.Add(new DataColumn("groupBackColor", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("groupBackColor2", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("groupBackColorCaption", typeof(int)));
            aTableGroup.Columns.Add(new DataColumn("groupBackColorCaption2", typeof(int)));


            // Create a DataTable.
            DataTable aTableButtons = new DataTable(ButtonTableExportName);
            // The button table gets one row per button across all groups, so its row count is the
            // total number of buttons exported.
            ds.Tables.Add(aTableButtons);
            // Add DataColumns to the DataTable.
            // ===============================
            // This table setup must REMAIN THE SAME
            aTableButtons.Columns.Add(new DataColumn("Text", typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("Url", typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ID", typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolTip",typeof(System.String)));
            // Group holds the zero-based index of the button's group in toolGroups. Because group
            // rows are added in that same order, this index is also the row index of the group in
            // the group table.
            aTableButtons.Columns.Add(new DataColumn("Group",typeof(System.Int32)));
            aTableButtons.Columns.Add(new DataColumn("Width",typeof(System.Int32)));
            aTableButtons.Columns.Add(new DataColumn("Height",typeof(System.Int32)));
            // Each color scheme has three image columns: plain, checked and hover. Only schemes 0
            // to 3 have columns.
            aTableButtons.Columns.Add(new DataColumn("Image0",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageChecked0",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageHover0",typeof(byte[])));

            aTableButtons.Columns.Add(new DataColumn("Image1", typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageChecked1", typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageHover1", typeof(byte[])));

            aTableButtons.Columns.Add(new DataColumn("Image2",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageChecked2",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageHover2",typeof(byte[])));

            aTableButtons.Columns.Add(new DataColumn("Image3",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageChecked3",typeof(byte[])));
            aTableButtons.Columns.Add(new DataColumn("ImageHover3",typeof(byte[])));

            // These flags describe how the button is displayed and how its checked state is
            // handled. Each is copied from the button as it is.
            aTableButtons.Columns.Add(new DataColumn("ShowText", typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("ShowImage", typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("Visible",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("ToolTipEnabled",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("checkedStateSourceIndex",typeof(System.Int32)));
            aTableButtons.Columns.Add(new DataColumn("ImageLocation", typeof(int))); 
            aTableButtons.Columns.Add(new DataColumn("tooltipAsText",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("checkStateInversed",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("isUrlButton", typeof(System.Boolean))); 
            aTableButtons.Columns.Add(new DataColumn("isUrlButton2", typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("isUrlButton3", typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("isDisplayBtn", typeof(System.Boolean)));  

            aTableButtons.Columns.Add(new DataColumn("isViewNavigationBtn", typeof(System.Boolean)));  

            aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn", typeof(System.Boolean)));  
          // The five numbered sticky flags match entries 0 to 4 of the button's
          // streamLineStickyBtns array.
          aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn0", typeof(System.Boolean)));
          aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn1", typeof(System.Boolean)));  
          aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn2", typeof(System.Boolean)));  
          aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn3", typeof(System.Boolean)));
          aTableButtons.Columns.Add(new DataColumn("isStreamLineToolStickyBtn4", typeof(System.Boolean)));
             
            // There are eighteen ToolGroupName columns and eighteen ToolName columns. Together
            // they store each of the button's user tool slots 0 to 17 as a pair of names.
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName0",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName1",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName2",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName3",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName4",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName5",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName6",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName7",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName8",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName9",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName10",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName11",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName12",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName13",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName14",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName15",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName16",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolGroupName17",typeof(System.String)));

            aTableButtons.Columns.Add(new DataColumn("ToolName0",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName1",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName2",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName3",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName4",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName5",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName6",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName7",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName8",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName9",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName10",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName11",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName12",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName13",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName14",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName15",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName16",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("ToolName17",typeof(System.String)));

            // Two condition operands are each stored as a group name plus a tool name. IfNot1,
            // IfNot2 and And are stored alongside them as flags.
            aTableButtons.Columns.Add(new DataColumn("CondToolGroupName1",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("CondToolName1",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("CondToolGroupName2",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("CondToolName2",typeof(System.String)));
            aTableButtons.Columns.Add(new DataColumn("IfNot1",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("IfNot2",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("And",typeof(System.Boolean)));
            // There is one conversion flag for each mouse button: left, middle, right and the two
            // extra buttons.
            aTableButtons.Columns.Add(new DataColumn("convertRadialMenuToContextMenu_LMB",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("convertRadialMenuToContextMenu_MMB",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("convertRadialMenuToContextMenu_RMB",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("convertRadialMenuToContextMenu_X1",typeof(System.Boolean)));
            aTableButtons.Columns.Add(new DataColumn("convertRadialMenuToContextMenu_X2",typeof(System.Boolean)));

            // groupInd is the list position that is written into every button row of this group.
            for (int groupInd = 0; groupInd < toolGroups.Count; groupInd++)
            {
                // ----First add grouping information
               
                ToolGroup aToolGroup = (ToolGroup)toolGroups[groupInd];
                // Any buttons in the ToolGroup that are in the 
                // waitingToAddToolBtns arraylist must be added to
                // the main .toolBtns list in that class before the exporting
                // can be continued!
                aToolGroup.AddWaitingToAddBtns();

                // The group row is added before any of its buttons, one row per pass, so group
                // rows keep the order of toolGroups.
                DataRow aRowGrouping = aTableGroup.NewRow();
                aTableGroup.Rows.Add(aRowGrouping);
                // Add data to the DataRow.
                // This part has to remain THE SAME

                aRowGrouping["Text"] =
                    (aToolGroup.Text != null) ? aToolGroup.Text : String.Empty;
                // The ID is copied without a null check, unlike Text just above.
                aRowGrouping["ID"] = aToolGroup.Id;
                aRowGrouping["CapdtionHidden"] = aToolGroup.CaptionHidden;
                aRowGrouping["ElementType"] = aToolGroup.elementType;
                // Visible is stored as the opposite of hiddenAllTime, so a group that is always
                // hidden is written as false.
                aRowGrouping["Visible"] = !aToolGroup.hiddenAllTime;
                // The element type and the enable type are written as they are from the group's
                // fields.
                aRowGrouping["ElementEnableType"] = aToolGroup.elementEnableType;
                aRowGrouping["Collapsed"] = aToolGroup.Collapsed;
                // Group colors follow the same rule as the window's: ARGB when the wrapper is set,
                // DBNull when it is not.
                if (aToolGroup.backColor != null)
                {
                    aRowGrouping["BackColor"] = aToolGroup.backColor.color.ToArgb();
                }

                
                if (aToolGroup.foreColor != null)
                {
                    aRowGrouping["ForeColor"] = aToolGroup.foreColor.color.ToArgb();
                }
               

                aRowGrouping["FontFamilyName"] = aToolGroup.fontFamilyName;
                aRowGrouping["FontStyle"] = (int)aToolGroup.fontStyle;
                aRowGrouping["FontSize"] = aToolGroup.fontSize;

                if (aToolGroup.foreColorTitle != null)
                {
                    aRowGrouping["ForeColorTitle"] = aToolGroup.foreColorTitle.color.ToArgb();
                }
              

                aRowGrouping["FontFamilyNameTitle"] = aToolGroup.fontFamilyNameTitle;
                aRowGrouping["FontStyleTitle"] = (int)aToolGroup.fontStyleTitle;
                // The same marker value as in the window row, so both tables carry it. Import
                // reads it from whichever of the two tables matches the current mode.
                aRowGrouping["FontStyleTitle2"] = (AbstractGraphicWindow.IsRocket3D) ? 2 : 3;
                aRowGrouping["FontSizeTitle"] = aToolGroup.fontSizeTitle;
                if (aToolGroup.groupBackColor != null)
                {
                    aRowGrouping["groupBackColor"] = aToolGroup.groupBackColor.color.ToArgb();
                }

                if (aToolGroup.groupBackColor2 != null)
                {
                    aRowGrouping["groupBackColor2"] = aToolGroup.groupBackColor2.color.ToArgb();
                }

                if (aToolGroup.groupBackColorCaption != null)
                {
                    aRowGrouping["groupBackColorCaption"] = aToolGroup.groupBackColorCaption.color.ToArgb();
                }

                if (aToolGroup.groupBackColorCaption2 != null)
                {
                    aRowGrouping["groupBackColorCaption2"] = aToolGroup.groupBackColorCaption2.color.ToArgb();
                }
                // Now set the properties of the button, one row for each tool button,
                // This could be dozens or hundreds of buttons all together
                for (int btnInd = 0; btnInd < aToolGroup.toolBtns.Count; btnInd++)
                {
                    // The cast throws InvalidCastException if toolBtns holds anything other than a
                    // ToolButton.
                    ToolButton tb = (ToolButton)
                        aToolGroup.toolBtns[btnInd];
                    // Every property and sub-property of the button will be exported EXCEPT: 
                    //    currbackColor and currImage
                    DataRow aRowButting = aTableButtons.NewRow();
                    aTableButtons.Rows.Add(aRowButting);
                    // Add data to the DataRow.

                    aRowButting["Text"] = (tb.Text != null && tb.Text.Trim() != String.Empty) ? 
                                tb.Text.Trim() : null;
                    // Url follows the same rule: it is trimmed, and blank input is stored as null.
                    aRowButting["Url"] = (tb.Url != null && tb.Url.Trim() != String.Empty) ? 
                              tb.Url.Trim() : null;
                    aRowButting["ID"] = tb.strID;
                    // Unlike Text and Url, the empty test here is made before trimming. A tooltip
                    // made only of spaces is therefore written as an empty string, not null.
                    aRowButting["ToolTip"] = (tb.ToolTip != null && tb.ToolTip != String.Empty) ? 
                         tb.ToolTip.Trim() : null;
                    // This links the button row to its group row by position. For example, every
                    // button of the third group gets 2.
                    aRowButting["Group"] = groupInd;
                    aRowButting["Width"] = tb.Width;
                    aRowButting["Height"] = tb.Height;
                   
                    aRowButting["ShowText"] = tb.showText;
                    aRowButting["ShowImage"] = tb.showImage;
                    // Visible is taken from visible2, not from the control's Visible property.
                    aRowButting["Visible"] = tb.visible2;
                    aRowButting["ToolTipEnabled"] = tb.ToolTipEnabled;
                    aRowButting["checkedStateSourceIndex"] = tb.checkedStateSourceIndex;
                    aRowButting["ImageLocation"] = tb.ImageLocation;
                    aRowButting["tooltipAsText"] = tb.tooltipAsText;
                    aRowButting["checkStateInversed"] = tb.checkStateInversed;
                    aRowButting["isUrlButton"] = tb.isUrlButton;
                    aRowButting["isUrlButton2"] = tb.isUrlButton2;
                    aRowButting["isUrlButton3"] = tb.isUrlButton3;
                    aRowButting["isDisplayBtn"] = tb.isDisplayBtn;
                    aRowButting["isViewNavigationBtn"] = tb.isViewNavigationBtn;
                   
                    // The overall sticky flag is stored on its own, separate from the five
                    // per-index entries below.
                    aRowButting["isStreamLineToolStickyBtn"] = tb.isStreamLineToolStickyBtn;
                    // streamLineStickyBtns must have at least five entries, or indexing it throws
                    // IndexOutOfRangeException.
                    aRowButting["isStreamLineToolStickyBtn0"] = tb.streamLineStickyBtns[0];
                    aRowButting["isStreamLineToolStickyBtn1"] = tb.streamLineStickyBtns[1];
                    aRowButting["isStreamLineToolStickyBtn2"] = tb.streamLineStickyBtns[2];
                    aRowButting["isStreamLineToolStickyBtn3"] = tb.streamLineStickyBtns[3];
                    aRowButting["isStreamLineToolStickyBtn4"] = tb.streamLineStickyBtns[4];

                    // There are too many variations on the images 
                    // tracked by the button.  Pull it as is from the button!
                    // Get the images directly from the button

                    // The idea is to convert the bitmap images to Byte arrays
                    // This code might not work for .jpeg or .gif X1

                    for (int colorSchemeInd = 0; colorSchemeInd < colorOverrideTables.Length;
                        colorSchemeInd++)
                    {
                        // A slot that stayed null, because its scheme file was missing or
                        // unreadable, is passed to GetImageBytes as null. The third argument, 0, 1
                        // or 2, picks the value for the plain, checked and hover column.
                        DataTable thisTable = colorOverrideTables[colorSchemeInd];
                        // The scheme index selects which set of image columns to fill. Indexes
                        // above 3 reach the default case and write nothing, because the table has
                        // only four sets of columns. If there are fewer than four schemes, the
                        // unused columns stay DBNull.
                        switch (colorSchemeInd)
                        {
                            case 0:
                                aRowButting["Image0"] =
                                    GetImageBytes(tb, thisTable, 0, colorSchemeInd);
                                aRowButting["ImageChecked0"] =
                                    GetImageBytes(tb, thisTable, 1, colorSchemeInd);
                                aRowButting["ImageHover0"] =
                                    GetImageBytes(tb, thisTable, 2, colorSchemeInd);
                                break;
                            case 1:
                                aRowButting["Image1"] =
                                    GetImageBytes(tb, thisTable, 0, colorSchemeInd);
                                aRowButting["ImageChecked1"] =
                                    GetImageBytes(tb, thisTable, 1, colorSchemeInd);
                                aRowButting["ImageHover1"] =
                                    GetImageBytes(tb, thisTable, 2, colorSchemeInd);
                                break;
                            case 2:
                                aRowButting["Image2"] =
                                    GetImageBytes(tb, thisTable, 0, colorSchemeInd);
                                aRowButting["ImageChecked2"] =
                                    GetImageBytes(tb, thisTable, 1, colorSchemeInd);
                                aRowButting["ImageHover2"] =
                                    GetImageBytes(tb, thisTable, 2, colorSchemeInd);
                                break;
                            case 3:
                                aRowButting["Image3"] =
                                    GetImageBytes(tb, thisTable, 0, colorSchemeInd);
                                aRowButting["ImageChecked3"] =
                                    GetImageBytes(tb, thisTable, 1, colorSchemeInd);
                                aRowButting["ImageHover3"] =
                                    GetImageBytes(tb, thisTable, 2, colorSchemeInd);
                                break;
                            default:
                                break;
                        }
                    }
                    // I do not TRUST that these tools which are important
                    // will get into the cache as the above was done near startup
                    // and these sometimes don't even exist
                     ShortCutOperation[] userTools = tb.UserTools;
                    // userTools must have at least 18 entries, or indexing throws
                    // IndexOutOfRangeException. A null slot writes null for both its ToolGroupName
                    // and its ToolName. For example, an empty slot 5 leaves both ToolGroupName5
                    // and ToolName5 null.
                    aRowButting["ToolGroupName0"] = (userTools[0]!=null)
                      ? userTools[0].groupName : null;

                    aRowButting["ToolGroupName1"] = userTools[1] != null
                      ? userTools[1].groupName : null;
                    aRowButting["ToolGroupName2"] = userTools[2] != null
                     ? userTools[2].groupName : null;
                    aRowButting["ToolGroupName3"] = userTools[3] != null
                     ? userTools[3].groupName : null;
                    aRowButting["ToolGroupName4"] = userTools[4] != null
                     ? userTools[4].groupName : null;
                    aRowButting["ToolGroupName5"] = userTools[5] != null
                     ? userTools[5].groupName : null;
                    aRowButting["ToolGroupName6"] = userTools[6] != null
                     ? userTools[6].groupName : null;
                    aRowButting["ToolGroupName7"] = userTools[7] != null
                     ? userTools[7].groupName : null;
                    aRowButting["ToolGroupName8"] = userTools[8] != null
                     ? userTools[8].groupName : null;
                    aRowButting["ToolGroupName9"] = userTools[9] != null
                     ? userTools[9].groupName : null;
                    aRowButting["ToolGroupName10"] = userTools[10] != null
                     ? userTools[10].groupName : null;
                    aRowButting["ToolGroupName11"] = userTools[11] != null
                     ? userTools[11].groupName : null;
                    aRowButting["ToolGroupName12"] = userTools[12] != null
                     ? userTools[12].groupName : null;

                    aRowButting["ToolGroupName13"] = userTools[13] != null
                     ? userTools[13].groupName : null;
                    aRowButting["ToolGroupName14"] = userTools[14] != null
                     ? userTools[14].groupName : null;
                    aRowButting["ToolGroupName15"] = userTools[15] != null
                     ? userTools[15].groupName : null;

                    aRowButting["ToolGroupName16"] = userTools[16] != null
                     ? userTools[16].groupName : null;
                    aRowButting["ToolGroupName17"] = userTools[17] != null
                     ? userTools[17].groupName : null;



                    // The tool name comes from GetToolIDName on the same slot whose group name was
                    // written above, so each index forms a group-and-tool pair.
                    aRowButting["ToolName0"] = (userTools[0] != null)
                      ? userTools[0].GetToolIDName() : null;
                    aRowButting["ToolName1"] = (userTools[1] != null)
                      ? userTools[1].GetToolIDName() : null;
                    aRowButting["ToolName2"] = (userTools[2] != null)
                      ? userTools[2].GetToolIDName() : null;
                    aRowButting["ToolName3"] = (userTools[3] != null)
                      ? userTools[3].GetToolIDName() : null;
                    aRowButting["ToolName4"] = (userTools[4] != null)
                      ? userTools[4].GetToolIDName() : null;
                    aRowButting["ToolName5"] = (userTools[5] != null)
                      ? userTools[5].GetToolIDName() : null;
                    aRowButting["ToolName6"] = (userTools[6] != null)
                      ? userTools[6].GetToolIDName() : null;
                    aRowButting["ToolName7"] = (userTools[7] != null)
                      ? userTools[7].GetToolIDName() : null;
                    aRowButting["ToolName8"] = (userTools[8] != null)
                      ? userTools[8].GetToolIDName() : null;
                    aRowButting["ToolName9"] = (userTools[9] != null)
                      ? userTools[9].GetToolIDName() : null;
                    aRowButting["ToolName10"] = (userTools[10] != null)
                      ? userTools[10].GetToolIDName() : null;
                    aRowButting["ToolName11"] = (userTools[11] != null)
                      ? userTools[11].GetToolIDName() : null;
                    aRowButting["ToolName12"] = (userTools[12] != null)
                      ? userTools[12].GetToolIDName() : null;
                    aRowButting["ToolName13"] = (userTools[13] != null)
                      ? userTools[13].GetToolIDName() : null;
                    aRowButting["ToolName14"] = (userTools[14] != null)
                      ? userTools[14].GetToolIDName() : null;
                    aRowButting["ToolName15"] = (userTools[15] != null)
                      ? userTools[15].GetToolIDName() : null;
                    aRowButting["ToolName16"] = (userTools[16] != null)
                      ? userTools[16].GetToolIDName() : null;
                    aRowButting["ToolName17"] = (userTools[17] != null)
                      ? userTools[17].GetToolIDName() : null;
                    // When conditionOp1 is null, both of its columns are null, so a button without
                    // a first condition writes nothing for it.
                    aRowButting["CondToolGroupName1"] =
                     (tb.conditionOp1 != null) ?
                       tb.conditionOp1.groupName
                       : null;
                    aRowButting["CondToolName1"] =
                     (tb.conditionOp1 != null) ?
                       tb.conditionOp1.GetToolIDName()
                       : null;
                    // The second condition operand is written the same way, as a group name and
                    // tool name pair, or two nulls.
                    aRowButting["CondToolGroupName2"] =
                     (tb.conditionOp2 != null) ?
                       tb.conditionOp2.groupName
                       : null;
                    aRowButting["CondToolName2"] =
                     (tb.conditionOp2 != null) ?
                       tb.conditionOp2.GetToolIDName()
                       : null;
                    // The IfNot flags and the And flag are copied as they are. They are not
                    // cleared when the matching operand is null.
                    aRowButting["IfNot1"] = tb.ifNot1;
                    aRowButting["IfNot2"] = tb.ifNot2;
                    aRowButting["And"] = tb.and;
                    // The five radial-menu conversion flags are copied directly from the button,
                    // one for each mouse button.
                    aRowButting["convertRadialMenuToContextMenu_LMB"] = tb.convertRadialMenuToContextMenu_LMB;
                    aRowButting["convertRadialMenuToContextMenu_MMB"] = tb.convertRadialMenuToContextMenu_MMB;
                    aRowButting["convertRadialMenuToContextMenu_RMB"] = tb.convertRadialMenuToContextMenu_RMB;
                    aRowButting["convertRadialMenuToContextMenu_X1"] = tb.convertRadialMenuToContextMenu_X1;
                    aRowButting["convertRadialMenuToContextMenu_X2"] = tb.convertRadialMenuToContextMenu_X2;

                   
                } // all buttons in a group 
            } // all groups
        } // ExportUserButtonToolSettings



        // Processes import tool settings from a file chosen by the user
        private static void Import(UserToolWindowControl userToolWindowControl,
             UserToolWindowControl.ToolGroup tgToImportInto)
        {
           
            // If any of the listed customize forms is open, Import shows an error and returns
            // before it changes anything, including ButtonSettingChanged.
            if (userToolWindowControl.graphicWindow.customizeFormManager.CanImportUserToolWindowSettings() == false)
            {

                // The message lists the forms the user has to close before trying again.
                MessageBox.Show("The following forms must be " +
                    "closed first:\r\r" +
                    "Customize Composite Tools\r" +
                    "Customize Modeling StreamLine Engine Tools\r" +
                    "Customize Radial Menus" +
                    "\rCustomize Tools",
                        "Import User Tool Window Settings",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The question text suggests making a backup, because the import changes configuration
            // and tools.
            string q = "Are you sure you want to import user tool window settings" +
                " and the related tools?\r\r It is " +
            "strongly recommended that you create a backup copy of all " +
            "the cofiguration files before doing this importing in case things " +
            "may go wrong.";

            // Button2, which is No, is the default, so pressing Enter cancels the import.
            DialogResult dRes =
                System.Windows.Forms.MessageBox.Show(q,
                "Import User Tool Window Settings",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                 MessageBoxDefaultButton.Button2);
            // Any answer other than Yes ends the method without opening the file dialog.
            if (dRes != System.Windows.Forms.DialogResult.Yes)
                return;
            

            // The dialog starts in the document app-data folder and shows only XML files.
            MyOpenFileDialog m =
                            new MyOpenFileDialog(true, userToolWindowControl.graphicWindow,
                      null, true, AnimationDesignForm.GetDocumentAppDataFolderPath(),
                      "Xml files (*.xml)|*.xml", 0, false, false);
            // Only an OK result goes on. A cancelled dialog leaves every setting unchanged.
            if (DialogResult.OK == m.ShowMyDialog())
            {
                // The flag is set as soon as a file has been chosen, before its contents are
                // checked. It is therefore true even when the file is later rejected.
                ButtonSettingChanged = true;
                string fileName = m.FileName; // local
                DataSet ds = new DataSet();
                // ReadSchema restores the column types saved with the file. The int casts of the
                // marker below depend on this.
                ds.ReadXml(fileName, XmlReadMode.ReadSchema);
                // The table indexer returns null for a missing name. Both tables are checked below
                // before they are used.
                DataTable windowTable = ds.Tables[WindowTableExportName];
                DataTable groupTable = ds.Tables[GroupTableExportName];
                // Both tables must exist and have at least one row. Otherwise nothing is imported,
                // and the DataSet is still disposed.
                if (windowTable != null && groupTable != null &&
                 windowTable.Rows.Count > 0 && groupTable.Rows.Count > 0)
                {
                    
                    // Only the first row of each table is read, which is the single window row and
                    // the first group row.
                    DataRow windowRow = windowTable.Rows[0];
                    DataRow groupRow = groupTable.Rows[0];
                    // Starts as false, so a file whose marker does not match is skipped without a
                    // message.
                    bool sameRenderLib = false;
                    // Export who was saved with Rocket3D GraphicWindow or FullScreen:
                    if (AbstractGraphicWindow.IsRocket3D)
                    {
                        // In Rocket3D mode the marker is read from the window row and must be 2.
                        // The unboxing cast throws InvalidCastException if the cell is DBNull or
                        // holds a value of another type.
                        int renderID = (int)windowRow["FontStyleTitle2"];
                        sameRenderLib = renderID == 2;
                    }
                    else
                    {
                        // Otherwise the marker is read from the first group row and must be 3. A
                        // file exported with IsRocket3D false holds 3 in both rows. Importing it
                        // with IsRocket3D true reads 3 from the window row, so sameRenderLib is
                        // false and nothing is imported.
                        int renderID = (int)groupRow["FontStyleTitle2"];
                        sameRenderLib = renderID == 3;
                    }
                    if (sameRenderLib)
                    {
                        // The whole DataSet and the target group are passed on. This method only
                        // decides whether the file is accepted.
                        ImportUserButtonToolSettings(ds, userToolWindowControl, tgToImportInto);
                    }
                }
                // The DataSet is disposed whether or not the import ran, once the file has been
                // read.
                ds.Dispose();
            }
        } // Import
        #endregion
    }

}
