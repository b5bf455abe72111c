/*
 * Saves and loads the StreamLine tools' settings as an XML DataSet with its schema: one
 * "StreamLineTool" row per engine tool, plus an "Info" table holding the viewport tool's id.
 * Loading matches each row to an engine tool by id and creates user-added tools that are absent.
 * It writes the row into the tool's edited (InHold) settings and applies them, then returns the
 * tools it set. Their tool slots are resolved again in ApplyCustomSettingsAfterRadialMenuSetup,
 * which must run after the radial menu setup. Option flags and mouse mappings are stored as
 * comma-joined text, and tool names are '|'-joined.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region StreamLine tool settings persistence

        private static string GetStreamLineToolSettingsFileName()
        {
            // The file sits in the custom settings folder that the form reports.
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\StreamLineToolSettings.xml";
        }

        /// <summary>Reads the user's StreamLine tool settings file; see the overload.</summary>
        public ArrayList ApplyStreamLineToolCustomSettings()
        {
            return ApplyStreamLineToolCustomSettings(GetStreamLineToolSettingsFileName());
        }

        /// <summary>
        /// Applies the StreamLine tool settings stored in fileName: names, flags, options, mouse
        /// mappings and the names of the basic and user tools, matched to tools by id; user-added
        /// tools missing from the engine are created. Returns the tools that were set, whose tool
        /// slots are resolved again once all tools exist (ApplyCustomSettingsAfterRadialMenuSetup).
        /// </summary>
        public ArrayList ApplyStreamLineToolCustomSettings(string fileName)
        {
            ArrayList appliedTools = new ArrayList();
            // A missing file gives an empty list, so the later slot lookup has nothing to do.
            if (fileName == null || !File.Exists(fileName))
            {
                return appliedTools;
            }
            try
            {
                DataSet ds = new DataSet();
                // ReadSchema restores the column types written with WriteSchema, so the bool casts
                // below unbox stored booleans rather than strings.
                using (FileStream fs = File.OpenRead(fileName)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                DataTable dt = ds.Tables["StreamLineTool"];
                if (dt == null)
                {
                    return appliedTools;
                }
                foreach (DataRow dr in dt.Rows)
                {
                    string id = (string)dr["id"];
                    StreamLineTool slt = null;
                    // Rows are matched by id against the engine's tools; the first match wins.
                    foreach (StreamLineTool t in streamLineEngine.strlTools)
                    {
                        if (t.GetToolIDName() == id)
                        {
                            slt = t;
                            break;
                        }
                    }
                    if (slt == null)
                    {
                        // A row for a built-in tool that the engine no longer has is skipped.
                        if (!(bool)dr["userAdded"])
                        {
                            continue;
                        }
                        slt = new StreamLineToolUserDefined(this);
                        slt.toolName = id;
                        // An element type name that Enum.Parse does not know throws, and the catch
                        // below then stops all remaining rows.
                        slt.elementType = (StreamLineTool.ElementType)Enum.Parse(typeof(StreamLineTool.ElementType), (string)dr["elementType"]);
                        slt.InitializeHotKeys();
                        // The new tool joins the engine list, so the viewport lookup after the
                        // radial menu setup can find it.
                        streamLineEngine.strlTools.Add(slt);
                    }

                    // This starts every edited value from the applied one. A name list that is
                    // null in the row, or shorter than the slots, keeps the names of the tools now
                    // in the slots for the entries it lacks.
                    slt.PopulateCutomInHoldData();
                    // A DBNull name becomes null here, and ApplyCutomSettings keeps the current
                    // name when it gets null.
                    slt.toolNameInHold = dr["toolName"] as string;
                    slt.secondGroupNameInHold = dr["secondGroupName"] as string;
                    slt.nmbActionUserEnabledInHold = (bool)dr["nmbActionUserEnabled"];
                    slt.userActionEnabledInHold = (bool)dr["userActionEnabled"];
                    slt.activateNMBActionOnActivatedInHold = (bool)dr["activateNMBActionOnActivated"];
                    slt.canOpenWhenVisualToolOnInHold = (bool)dr["canOpenWhenVisualToolOn"];
                    slt.canOpenOnlyWhenRetopoToolOnInHold = (bool)dr["canOpenOnlyWhenRetopoToolOn"];
                    slt.allowTappedToStayLiveInHold = (bool)dr["allowTappedToStayLive"];
                    slt.allowDynamicTappedToStayLiveInHold = (bool)dr["allowDynamicTappedToStayLive"];
                    slt.allowEventActionOnHighlightedInHold = (bool)dr["allowEventActionOnHighlighted"];
                    string[] options = ((string)dr["options"]).Split(',');
                    for (int i = 0; i < StreamLineTool.NumOptions && i < options.Length; i++)
                    {
                        // Only "1" counts as on. For example, "1,0,1" sets options 0 and 2 on and
                        // 1 off, and options 3 to 5 keep their applied values.
                        slt.optionsInHold[i] = options[i] == "1";
                    }
                    string[] mappings = ((string)dr["mouseMappings"]).Split(',');
                    for (int i = 0; i < StreamLineTool.NumMouseMappings && i < mappings.Length; i++)
                    {
                        // A value that int.Parse cannot read throws and ends the loading. Tools
                        // applied so far are still returned.
                        slt.mouseMappingsInHold[i] = int.Parse(mappings[i]);
                    }
                    SplitNames(dr["basicToolGroupNames"] as string, slt.basicToolGroupNames);
                    SplitNames(dr["basicToolNames"] as string, slt.basicToolNames);
                    SplitNames(dr["userActionToolGroupNames"] as string, slt.userActionToolGroupNames);
                    SplitNames(dr["userActionToolIDNames"] as string, slt.userActionToolIDNames);
                    // With false, the hotkey labels are not refreshed here;
                    // ApplyCustomSettingsAfterRadialMenuSetup does that after the slots resolve
                    // again.
                    slt.ApplyCutomSettings(false);
                    appliedTools.Add(slt);
                }

                DataTable info = ds.Tables["Info"];
                // The viewport tool is only recorded as an id here, because the tool it names may
                // not be resolvable until after the radial menu setup.
                if (info != null && info.Rows.Count > 0 && info.Rows[0]["viewPortToolID"] != DBNull.Value)
                {
                    StreamLineTool.ViewPortStreamLineToolID = (string)info.Rows[0]["viewPortToolID"];
                }
            }
            catch (Exception e)
            {
                // Errors are shown only in debug mode and are otherwise silent, leaving whatever
                // rows were already applied.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }
            return appliedTools;
        }

        /// <summary>
        /// The radial menu setup rebuilds the shortcut tools the StreamLine tools point at, so the
        /// tool slots of the tools set from the file are looked up again by name.
        /// </summary>
        public void ApplyCustomSettingsAfterRadialMenuSetup(ArrayList streamLineTools)
        {
            // A null list skips the slot pass and also the viewport tool lookup.
            if (streamLineTools == null)
            {
                return;
            }
            foreach (StreamLineTool slt in streamLineTools)
            {
                // The names loaded from the file are still in the edited name arrays, so the
                // lookup can now find tools that the radial menu setup rebuilt.
                slt.SetUserToolFromSettings(true, true);
                slt.UpdateOnHotkeyChanged();
            }
            // When no tool has the stored id, ViewPortStreamLineTool keeps its previous value.
            if (StreamLineTool.ViewPortStreamLineToolID != null)
            {
                foreach (StreamLineTool t in streamLineEngine.strlTools)
                {
                    if (t.GetToolIDName() == StreamLineTool.ViewPortStreamLineToolID)
                    {
                        StreamLineTool.ViewPortStreamLineTool = t;
                        break;
                    }
                }
            }
        }

        /// <summary>Writes the StreamLine tool settings to fileName, or to the user's settings file when null.</summary>
        public void SaveStreamLineToolCustomSettings(string fileName)
        {
            if (fileName == null)
            {
                fileName = GetStreamLineToolSettingsFileName();
            }
            DataSet ds = new DataSet();
            DataTable dt = new DataTable("StreamLineTool");
            ds.Tables.Add(dt);
            dt.Columns.Add(new DataColumn("id", typeof(string)));
            dt.Columns.Add(new DataColumn("userAdded", typeof(bool)));
            dt.Columns.Add(new DataColumn("elementType", typeof(string)));
            dt.Columns.Add(new DataColumn("toolName", typeof(string)));
            dt.Columns.Add(new DataColumn("secondGroupName", typeof(string)));
            foreach (string flag in new string[] { "nmbActionUserEnabled", "userActionEnabled", "activateNMBActionOnActivated", "canOpenWhenVisualToolOn", "canOpenOnlyWhenRetopoToolOn", "allowTappedToStayLive", "allowDynamicTappedToStayLive", "allowEventActionOnHighlighted" })
            {
                dt.Columns.Add(new DataColumn(flag, typeof(bool)));
            }
            foreach (string list in new string[] { "options", "mouseMappings", "basicToolGroupNames", "basicToolNames", "userActionToolGroupNames", "userActionToolIDNames" })
            {
                dt.Columns.Add(new DataColumn(list, typeof(string)));
            }
            // Tools are written in engine list order, and each id is written once per tool in that
            // list.
            foreach (StreamLineTool slt in streamLineEngine.strlTools)
            {
                // This refreshes the name arrays from the tools actually in the slots, so a name
                // that matched no tool is saved as empty. It also overwrites edits the settings
                // form has not applied.
                slt.PopulateCutomInHoldData();
                DataRow dr = dt.NewRow();
                dr["id"] = slt.GetToolIDName();
                dr["userAdded"] = slt.isUserAddedStreamLineTool;
                dr["elementType"] = slt.elementType.ToString();
                dr["toolName"] = slt.toolNameInternal;
                dr["secondGroupName"] = slt.secondGroupName;
                dr["nmbActionUserEnabled"] = slt.nmbActionUserEnabled;
                dr["userActionEnabled"] = slt.userActionEnabled;
                dr["activateNMBActionOnActivated"] = slt.activateNMBActionOnActivated;
                dr["canOpenWhenVisualToolOn"] = slt.canOpenWhenVisualToolOn;
                dr["canOpenOnlyWhenRetopoToolOn"] = slt.canOpenOnlyWhenRetopoToolOn;
                dr["allowTappedToStayLive"] = slt.allowTappedToStayLive;
                dr["allowDynamicTappedToStayLive"] = slt.allowDynamicTappedToStayLive;
                dr["allowEventActionOnHighlighted"] = slt.allowEventActionOnHighlighted;
                string[] options = new string[StreamLineTool.NumOptions];
                for (int i = 0; i < options.Length; i++)
                {
                    // Options are saved as "1" or "0", which matches the loader's "1" test.
                    options[i] = slt.options[i] ? "1" : "0";
                }
                dr["options"] = string.Join(",", options);
                string[] mappings = new string[StreamLineTool.NumMouseMappings];
                for (int i = 0; i < mappings.Length; i++)
                {
                    mappings[i] = slt.mouseMappings[i].ToString();
                }
                dr["mouseMappings"] = string.Join(",", mappings);
                // string.Join writes a null name as an empty entry, and SplitNames turns it back
                // into null. For example, {"A", null, "B"} becomes "A||B" and returns as the same
                // three slots.
                dr["basicToolGroupNames"] = string.Join("|", slt.basicToolGroupNames);
                dr["basicToolNames"] = string.Join("|", slt.basicToolNames);
                dr["userActionToolGroupNames"] = string.Join("|", slt.userActionToolGroupNames);
                dr["userActionToolIDNames"] = string.Join("|", slt.userActionToolIDNames);
                dt.Rows.Add(dr);
            }
            DataTable info = new DataTable("Info");
            ds.Tables.Add(info);
            info.Columns.Add(new DataColumn("viewPortToolID", typeof(string)));
            DataRow infoRow = info.NewRow();
            // This is the current viewport tool's id, else the one last read. A null value leaves
            // the cell DBNull, which the loader checks for.
            infoRow["viewPortToolID"] = StreamLineTool.ViewPortStreamLineToolIDToSave;
            info.Rows.Add(infoRow);
            // WriteXml replaces any existing file at the path.
            ds.WriteXml(fileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>Fills names from a '|' joined list; empty entries become null.</summary>
        private static void SplitNames(string joined, string[] names)
        {
            // A null list, such as a DBNull column read with "as string", leaves every name as it
            // was.
            if (joined == null)
            {
                return;
            }
            string[] items = joined.Split('|');
            // Extra items beyond the slot count are ignored. Slots beyond the items keep their
            // names.
            for (int i = 0; i < names.Length && i < items.Length; i++)
            {
                names[i] = items[i].Length > 0 ? items[i] : null;
            }
        }

        #endregion
    }
}
