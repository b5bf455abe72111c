/*
 * Reads user-defined stream-line tools and composite tools from a DataSet and merges them into the
 * model designer, and writes composite tools out to the same kind of DataSet. Each import first
 * snapshots the tools the designer already holds. It builds the new objects from table rows and
 * copies in per-tool settings. Then it either drops imported tools whose idName is already in use
 * or gives them a fresh GUID, recording old-to-new ids in the caller's Hashtable. Export and
 * import of composites share table names and column names, and rows in the settings tables are
 * joined back to their composite by the "ID" column in row order.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : UserControl
    {
        /// <summary>
        /// Rebuilds user-defined stream-line tools from the user-tools table, links each child row
        /// to its parent, and applies the customize-info table to the engine's customizable tools.
        /// It then merges the new tools into the caller's streamLineTools list. Nothing happens
        /// when the user-tools table is missing or empty. Ids that clash with existing tools are
        /// either dropped (ImportToolsAsNew false) or replaced by a new GUID, and each replacement
        /// is written into oldID_newID_table keyed by the old id.
        /// </summary>
        private static void ImportStreamLineTools(DataSet ds, ArrayList streamLineTools, Hashtable oldID_newID_table, UserToolWindowControl userToolWindowControl)
        {

            DataTable dtParam = ds.Tables[StreamLineToolGroupName];
            // A missing table makes the whole import a no-op, including the customize-info step
            // below.
            DataTable userToolTable = ds.Tables[StreamLineToolUserToolsTableName];
            if (userToolTable != null)
            {
                if (userToolTable.Rows.Count > 0)
                {
                    // Copy of the engine's tool list taken before anything is imported, so later
                    // id comparisons only see pre-existing tools and the removals from strlTools
                    // further down do not change this snapshot.
                    ArrayList oldOps = new ArrayList();
                    foreach (object lsop in userToolWindowControl.graphicWindow.modelDesigner.streamLineEngine.strlTools)
                    {
                        oldOps.Add(lsop);
                    }
                    ArrayList toolNameArray = new ArrayList();

                    // Only top-level tools (no representingOperation) contribute names, because
                    // only top-level imported tools are renamed for uniqueness at the end.
                    foreach (ModelDesigner.StreamLineTool op in oldOps)
                    {
                        if (op.representingOperation == null)
                        {
                            toolNameArray.Add(op.toolName);
                        }
                    }
                    if (userToolTable.Rows.Count > 0)
                    {
                        ArrayList userDefinedParents = new ArrayList();
                        // First pass creates only parent rows (isChild false), so every parent
                        // exists before any child looks for it, whatever order the rows are stored
                        // in.
                        foreach (DataRow dr in userToolTable.Rows)
                        {
                            string idName = (string)dr["idName"];
                            string toolName;
                            // A DBNull or whitespace-only toolName is replaced by a new GUID
                            // string, so "   " trims to empty and becomes a GUID.
                            if (dr["toolName"] == DBNull.Value)
                            {
                                toolName = Guid.NewGuid().ToString();
                            }
                            else
                            {
                                toolName = (string)dr["toolName"];
                                if (toolName.Trim() == String.Empty)
                                {
                                    toolName = Guid.NewGuid().ToString();
                                }
                            }
                            string parentIDName = (string)dr["parentIDName"];
                            string secondGroupName = null;
                            // The secondGroupName column is optional; when it is absent or the
                            // cell is DBNull the tool keeps a null second group name.
                            if (userToolTable.Columns["secondGroupName"] != null)
                            {
                                if (dr["secondGroupName"] != DBNull.Value)
                                {
                                    secondGroupName = (string)dr["secondGroupName"];
                                }
                            }
                            // objectType is stored as an int and cast straight to ElementType, so
                            // the stored number must match the enum's underlying values.
                            ModelDesigner.StreamLineTool.ElementType elementType = (ModelDesigner.StreamLineTool.ElementType)((int)dr["objectType"]);
                            if ((bool)dr["isChild"] == false)
                            {
                                ModelDesigner.StreamLineToolUserDefined lst_ud = new ModelDesigner.StreamLineToolUserDefined(userToolWindowControl.graphicWindow.modelDesigner);
                                streamLineTools.Add(lst_ud);
                                // The row's idName goes into toolName and the row's toolName (or
                                // its GUID fallback) goes into toolNameInternal.
                                lst_ud.toolName = idName;
                                lst_ud.toolNameInternal = toolName;
                                lst_ud.secondGroupName = secondGroupName;
                                lst_ud.elementType = elementType;
                                lst_ud.InitializeHotKeys(true, false);
                                userDefinedParents.Add(lst_ud);
                            }
                        }
                        // Second pass over the same rows creates the children; the name and group
                        // parsing is repeated exactly as in the first pass.
                        foreach(DataRow dr in userToolTable.Rows)
                        {
                            string idName = (string)dr["idName"];
                            string toolName;
                            if (dr["toolName"] == DBNull.Value)
                            {
                                toolName = Guid.NewGuid().ToString();
                            }
                            else
                            {
                                toolName = (string)dr["toolName"];
                                if (toolName.Trim() == String.Empty)
                                {
                                    toolName = Guid.NewGuid().ToString();
                                }
                            }
                            string parentIDName = (string)dr["parentIDName"];
                            string secondGroupName = null;
                            if (userToolTable.Columns["secondGroupName"] != null)
                            {
                                if (dr["secondGroupName"] != DBNull.Value)
                                {
                                    secondGroupName = (string)dr["secondGroupName"];
                                }
                            }
                            ModelDesigner.StreamLineTool.ElementType elementType = (ModelDesigner.StreamLineTool.ElementType)((int)dr["objectType"]);
                            if ((bool)dr["isChild"] == true)
                            {
                                ModelDesigner.StreamLineToolUserDefined lst_ud = new ModelDesigner.StreamLineToolUserDefined(userToolWindowControl.graphicWindow.modelDesigner);
                                streamLineTools.Add(lst_ud);
                                lst_ud.toolName = idName;
                                lst_ud.toolNameInternal = toolName;
                                lst_ud.secondGroupName = secondGroupName;
                                lst_ud.elementType =elementType;
                                lst_ud.InitializeHotKeys(true, false);
                                // A child attaches to the first parent whose idName equals its
                                // parentIDName; if none matches it stays in streamLineTools with
                                // no parent and is then treated as top-level when names are made
                                // unique.
                                foreach(ModelDesigner.StreamLineTool parent in userDefinedParents)
                                {
                                    if(parent.idName == parentIDName)
                                    {
                                        // The child list is created lazily on the first child a
                                        // parent gets.
                                        if(parent.representingOperations == null)
                                        {
                                            parent.representingOperations = new ArrayList();
                                        }
                                        parent.representingOperations.Add(lst_ud);
                                        // The back link marks the child as non-top-level, which
                                        // keeps it out of the unique-name step and lets the delete
                                        // step reach it through its parent.
                                        lst_ud.representingOperation = parent;
                                        break;
                                    }
                                }
                            }
                        }
                        // Parents whose child count is exactly 3 or 5 get one extra SplineVertex
                        // tool with a GUID for both names, inserted at index 0. A parent with 3
                        // children ends up with 4, one with 5 ends up with 6, and any other count
                        // is left unchanged.
                        foreach (ModelDesigner.StreamLineTool parent in userDefinedParents)
                        {
                            if(parent.representingOperations != null)
                            {
                                if (parent.representingOperations.Count == 3 || parent.representingOperations.Count == 5)
                                {
                                    string toolName = Guid.NewGuid().ToString();
                                    ModelDesigner.StreamLineToolUserDefined lst_ud = new ModelDesigner.StreamLineToolUserDefined(userToolWindowControl.graphicWindow.modelDesigner);
                                    streamLineTools.Add(lst_ud);
                                    lst_ud.toolName = toolName;
                                    lst_ud.toolNameInternal = toolName;
                                    lst_ud.elementType = ModelDesigner.StreamLineTool.ElementType.SplineVertex;
                                    lst_ud.InitializeHotKeys(true, false);
                                    // Insert rather than Add puts the generated vertex ahead of
                                    // the imported children in the parent's list.
                                    parent.representingOperations.Insert(0, lst_ud);
                                    lst_ud.representingOperation = parent;
                                }
                            }
                        }
                    }
                    //customized operations
                    ArrayList allOps = userToolWindowControl.graphicWindow.modelDesigner.streamLineEngine.RetrieveStreamLineToolsForCustomizing();
                    // Per-tool settings for every customizable tool the engine returns, matched to
                    // rows by idName.
                    DataTable customizeInfo = ds.Tables[StreamLineToolCutomizeInfoTableName];
                    foreach (ModelDesigner.StreamLineTool op in allOps)
                    {
                        // For each tool only the first row with a matching idName is applied,
                        // because of the break at the end of the match; tools without a row keep
                        // their current values.
                        foreach (DataRow dr in customizeInfo.Rows)
                        {
                            string idName = (string)dr["idName"];
                            if (op.idName == idName)
                            {
                                // toolNameInHold uses the same GUID fallback as above for a DBNull
                                // or blank name.
                                if (dr["toolName"] == DBNull.Value)
                                {
                                    op.toolNameInHold = Guid.NewGuid().ToString();
                                }
                                else
                                {
                                    op.toolNameInHold = (string)dr["toolName"];
                                    if (op.toolNameInHold.Trim() == String.Empty)
                                    {
                                        op.toolNameInHold = Guid.NewGuid().ToString();
                                    }
                                }
                                // The second group name defaults to the tool's current value and
                                // is only overwritten when the column exists and the cell is not
                                // DBNull.
                                op.secondGroupNameInHold = op.secondGroupName;
                                if (customizeInfo.Columns["secondGroupName"] != null)
                                {
                                    if (dr["secondGroupName"] != DBNull.Value)
                                    {
                                        op.secondGroupNameInHold = (string)dr["secondGroupName"];
                                    }
                                }
                                op.nmbActionUserEnabledInHold = (bool)dr["nmbActionUserEnabled"];
                                op.userActionEnabledInHold = (bool)dr["userActionEnabled"];
                                // Each optional flag column is read only when the table has it;
                                // otherwise the tool's existing value stays in place.
                                if (customizeInfo.Columns["activateNMBActionOnActivated"] != null)
                                {
                                    op.activateNMBActionOnActivatedInHold = (bool)dr["activateNMBActionOnActivated"];
                                }
                                if (customizeInfo.Columns["canOpenWhenVisualToolOn"] != null)
                                {
                                    op.canOpenWhenVisualToolOnInHold = (bool)dr["canOpenWhenVisualToolOn"];
                                }
                                if (customizeInfo.Columns["canOpenOnlyWhenRetopoToolOn"] != null)
                                {
                                    op.canOpenOnlyWhenRetopoToolOnInHold = (bool)dr["canOpenOnlyWhenRetopoToolOn"];
                                }
                                if (customizeInfo.Columns["allowTappedToStayLive"] != null)
                                {
                                    op.allowTappedToStayLiveInHold = (bool)dr["allowTappedToStayLive"];
                                }
                                if (customizeInfo.Columns["allowDynamicTappedToStayLive"] != null)
                                {
                                    op.allowDynamicTappedToStayLiveInHold = (bool)dr["allowDynamicTappedToStayLive"];
                                }
                                if (customizeInfo.Columns["allowEventActionOnHighlighted"] != null)
                                {
                                    op.allowEventActionOnHighlightedInHold = (bool)dr["allowEventActionOnHighlighted"];
                                }
                                // These two flags are written to the live fields rather than to
                                // InHold copies.
                                if (customizeInfo.Columns["controlPositionUnchangedInFloatForm"] != null)
                                {
                                    op.controlPositionUnchangedInFloatForm = (bool)dr["controlPositionUnchangedInFloatForm"];
                                }
                                if(customizeInfo.Columns["autoShowStreamLineToolOptionDialog"] != null)
                                {
                                    op.autoShowStreamLineToolOptionDialog = (bool)dr["autoShowStreamLineToolOptionDialog"];
                                }

                                // Exactly five mouse-mapping slots (0 to 4) and six option slots
                                // (0 to 5) are required columns, so a missing column or DBNull
                                // cell makes the cast fail.
                                op.mouseMappingsInHold[0] = (int)dr["mouseMapping0"];
                                op.mouseMappingsInHold[1] = (int)dr["mouseMapping1"];
                                op.mouseMappingsInHold[2] = (int)dr["mouseMapping2"];
                                op.mouseMappingsInHold[3] = (int)dr["mouseMapping3"];
                                op.mouseMappingsInHold[4] = (int)dr["mouseMapping4"];
                                op.optionsInHold[0] = (bool)dr["option0"];
                                op.optionsInHold[1] = (bool)dr["option1"];
                                op.optionsInHold[2] = (bool)dr["option2"];
                                op.optionsInHold[3] = (bool)dr["option3"];
                                op.optionsInHold[4] = (bool)dr["option4"];
                                op.optionsInHold[5] = (bool)dr["option5"];

                                // The presence of userBasicToolName0 alone decides whether all
                                // twelve basic-tool group and name columns are read from the row.
                                if (customizeInfo.Columns["userBasicToolName0"] != null)
                                {
                                    op.basicToolGroupNames[0] = (string)dr["userBasicToolGroupName0"];
                                    op.basicToolGroupNames[1] = (string)dr["userBasicToolGroupName1"];
                                    op.basicToolGroupNames[2] = (string)dr["userBasicToolGroupName2"];
                                    op.basicToolGroupNames[3] = (string)dr["userBasicToolGroupName3"];
                                    op.basicToolGroupNames[4] = (string)dr["userBasicToolGroupName4"];
                                    op.basicToolGroupNames[5] = (string)dr["userBasicToolGroupName5"];
                                    op.basicToolNames[0] = (string)dr["userBasicToolName0"];
                                    op.basicToolNames[1] = (string)dr["userBasicToolName1"];
                                    op.basicToolNames[2] = (string)dr["userBasicToolName2"];
                                    op.basicToolNames[3] = (string)dr["userBasicToolName3"];
                                    op.basicToolNames[4] = (string)dr["userBasicToolName4"];
                                    op.basicToolNames[5] = (string)dr["userBasicToolName5"];
                                }
                                else
                                {
                                    // Without those columns, each of the six slots is derived from
                                    // the tool's current basicTools entry: group name and idName
                                    // of the entry, or null for an empty slot.
                                    op.basicToolGroupNames[0] = op.basicTools[0] == null ? null : op.basicTools[0].groupName;
                                    op.basicToolGroupNames[1] = op.basicTools[1] == null ? null : op.basicTools[1].groupName;
                                    op.basicToolGroupNames[2] = op.basicTools[2] == null ? null : op.basicTools[2].groupName;
                                    op.basicToolGroupNames[3] = op.basicTools[3] == null ? null : op.basicTools[3].groupName;
                                    op.basicToolGroupNames[4] = op.basicTools[4] == null ? null : op.basicTools[4].groupName;
                                    op.basicToolGroupNames[5] = op.basicTools[5] == null ? null : op.basicTools[5].groupName;
                                    op.basicToolNames[0] = op.basicTools[0] == null ? null : op.basicTools[0].idName;
                                    op.basicToolNames[1] = op.basicTools[1] == null ? null : op.basicTools[1].idName;
                                    op.basicToolNames[2] = op.basicTools[2] == null ? null : op.basicTools[2].idName;
                                    op.basicToolNames[3] = op.basicTools[3] == null ? null : op.basicTools[3].idName;
                                    op.basicToolNames[4] = op.basicTools[4] == null ? null : op.basicTools[4].idName;
                                    op.basicToolNames[5] = op.basicTools[5] == null ? null : op.basicTools[5].idName;

                                }

                                // User-action slots 0 to 16 are required columns; each slot holds
                                // a group name and a tool id name at the same index.
                                op.userActionToolGroupNames[0] = (string)dr["userActionToolGroupName0"];
                                op.userActionToolGroupNames[1] = (string)dr["userActionToolGroupName1"];
                                op.userActionToolGroupNames[2] = (string)dr["userActionToolGroupName2"];
                                op.userActionToolGroupNames[3] = (string)dr["userActionToolGroupName3"];
                                op.userActionToolGroupNames[4] = (string)dr["userActionToolGroupName4"];
                                op.userActionToolGroupNames[5] = (string)dr["userActionToolGroupName5"];
                                op.userActionToolGroupNames[6] = (string)dr["userActionToolGroupName6"];
                                op.userActionToolGroupNames[7] = (string)dr["userActionToolGroupName7"];
                                op.userActionToolGroupNames[8] = (string)dr["userActionToolGroupName8"];
                                op.userActionToolGroupNames[9] = (string)dr["userActionToolGroupName9"];
                                op.userActionToolGroupNames[10] = (string)dr["userActionToolGroupName10"];
                                op.userActionToolGroupNames[11] = (string)dr["userActionToolGroupName11"];
                                op.userActionToolGroupNames[12] = (string)dr["userActionToolGroupName12"];
                                op.userActionToolGroupNames[13] = (string)dr["userActionToolGroupName13"];
                                op.userActionToolGroupNames[14] = (string)dr["userActionToolGroupName14"];
                                op.userActionToolGroupNames[15] = (string)dr["userActionToolGroupName15"];
                                op.userActionToolGroupNames[16] = (string)dr["userActionToolGroupName16"];
                                op.userActionToolIDNames[0] = (string)dr["userActionToolName0"];
                                op.userActionToolIDNames[1] = (string)dr["userActionToolName1"];
                                op.userActionToolIDNames[2] = (string)dr["userActionToolName2"];
                                op.userActionToolIDNames[3] = (string)dr["userActionToolName3"];
                                op.userActionToolIDNames[4] = (string)dr["userActionToolName4"];
                                op.userActionToolIDNames[5] = (string)dr["userActionToolName5"];
                                op.userActionToolIDNames[6] = (string)dr["userActionToolName6"];
                                op.userActionToolIDNames[7] = (string)dr["userActionToolName7"];
                                op.userActionToolIDNames[8] = (string)dr["userActionToolName8"];
                                op.userActionToolIDNames[9] = (string)dr["userActionToolName9"];
                                op.userActionToolIDNames[10] = (string)dr["userActionToolName10"];
                                op.userActionToolIDNames[11] = (string)dr["userActionToolName11"];
                                op.userActionToolIDNames[12] = (string)dr["userActionToolName12"];
                                op.userActionToolIDNames[13] = (string)dr["userActionToolName13"];
                                op.userActionToolIDNames[14] = (string)dr["userActionToolName14"];
                                op.userActionToolIDNames[15] = (string)dr["userActionToolName15"];
                                op.userActionToolIDNames[16] = (string)dr["userActionToolName16"];
                                // Slots 17 and 18 are each read only when their group-name column
                                // exists.
                                if (customizeInfo.Columns["userActionToolGroupName17"] != null)
                                {
                                    op.userActionToolGroupNames[17] = (string)dr["userActionToolGroupName17"];
                                    op.userActionToolIDNames[17] = (string)dr["userActionToolName17"];
                                }
                                if (customizeInfo.Columns["userActionToolGroupName18"] != null)
                                {
                                    op.userActionToolGroupNames[18] = (string)dr["userActionToolGroupName18"];
                                    op.userActionToolIDNames[18] = (string)dr["userActionToolName18"];
                                }
                                // Slots 19 to 24 are read together, gated by the group-name column
                                // of slot 19.
                                if (customizeInfo.Columns["userActionToolGroupName19"] != null)
                                {
                                    op.userActionToolGroupNames[19] = (string)dr["userActionToolGroupName19"];
                                    op.userActionToolGroupNames[20] = (string)dr["userActionToolGroupName20"];
                                    op.userActionToolGroupNames[21] = (string)dr["userActionToolGroupName21"];
                                    op.userActionToolGroupNames[22] = (string)dr["userActionToolGroupName22"];
                                    op.userActionToolGroupNames[23] = (string)dr["userActionToolGroupName23"];
                                    op.userActionToolGroupNames[24] = (string)dr["userActionToolGroupName24"];
                                    op.userActionToolIDNames[19] = (string)dr["userActionToolName19"];
                                    op.userActionToolIDNames[20] = (string)dr["userActionToolName20"];
                                    op.userActionToolIDNames[21] = (string)dr["userActionToolName21"];
                                    op.userActionToolIDNames[22] = (string)dr["userActionToolName22"];
                                    op.userActionToolIDNames[23] = (string)dr["userActionToolName23"];
                                    op.userActionToolIDNames[24] = (string)dr["userActionToolName24"];
                                }
                                // Slots 25 to 29 are read together, gated by the group-name column
                                // of slot 25.
                                if (customizeInfo.Columns["userActionToolGroupName25"] != null)
                                {
                                    op.userActionToolGroupNames[25] = (string)dr["userActionToolGroupName25"];
                                    op.userActionToolGroupNames[26] = (string)dr["userActionToolGroupName26"];
                                    op.userActionToolGroupNames[27] = (string)dr["userActionToolGroupName27"];
                                    op.userActionToolGroupNames[28] = (string)dr["userActionToolGroupName28"];
                                    op.userActionToolGroupNames[29] = (string)dr["userActionToolGroupName29"];
                                    op.userActionToolIDNames[25] = (string)dr["userActionToolName25"];
                                    op.userActionToolIDNames[26] = (string)dr["userActionToolName26"];
                                    op.userActionToolIDNames[27] = (string)dr["userActionToolName27"];
                                    op.userActionToolIDNames[28] = (string)dr["userActionToolName28"];
                                    op.userActionToolIDNames[29] = (string)dr["userActionToolName29"];
                                }
                                break;
                            }
                        }
                    }
                    // Merge step for the newly created tools; skipped when the user-tools table
                    // produced none.
                    if (streamLineTools.Count > 0)
                    {
                        // In replace mode any imported tool whose idName already belongs to an
                        // existing tool is dropped, together with its children, so the existing
                        // tool is kept.
                        if (ImportToolsAsNew == false)
                        {
                            ArrayList opsToDelete = new ArrayList();
                            foreach (ModelDesigner.StreamLineTool op in streamLineTools)
                            {
                                foreach (ModelDesigner.StreamLineTool om in oldOps)
                                {
                                    if (op.idName == om.idName)
                                    {
                                        opsToDelete.Add(op);
                                        if (op.representingOperations != null)
                                        {
                                            foreach (ModelDesigner.StreamLineTool repOp in op.representingOperations)
                                            {
                                                opsToDelete.Add(repOp);
                                            }
                                        }
                                    }
                                }
                            }
                            // Each dropped tool is removed from both the imported list and the
                            // engine's strlTools; ArrayList.Remove removes only the first
                            // occurrence and does nothing if the item is absent.
                            foreach (ModelDesigner.StreamLineTool op in opsToDelete)
                            {
                                streamLineTools.Remove(op);
                                userToolWindowControl.graphicWindow.modelDesigner.streamLineEngine.strlTools.Remove(op);
                            }
                        }

                        // Any remaining imported tool whose id clashes with an existing tool gets
                        // a new GUID id, and the old-to-new pair is recorded so callers can
                        // redirect references. For example, an imported "abc" matching an existing
                        // "abc" becomes a new GUID, with table["abc"] set to that GUID.
                        foreach (ModelDesigner.StreamLineTool op in streamLineTools)
                        {
                            foreach (ModelDesigner.StreamLineTool oldOp in oldOps)
                            {
                                if (op.idName == oldOp.idName)
                                {
                                    string idName = Guid.NewGuid().ToString();
                                    oldID_newID_table[op.idName] = idName;
                                    op.idName = idName;
                                    break;
                                }
                            }
                            // Top-level tools get a name made unique against existing and earlier
                            // imported names, and that name is added to the list so later imports
                            // are checked against it.
                            if (op.representingOperation == null)
                            {
                                string name = My3DUtil.GetUniqueName(toolNameArray, op.toolName);
                                toolNameArray.Add(name);
                                // toolNameInternal and toolNameInHold receive the same unique
                                // name, replacing the values read from the row.
                                op.toolNameInternal = op.toolNameInHold = name;
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Writes four tables into ds: the composite tool groups, one row per composite in
        /// compositeTools, and two settings tables holding each composite's first and second tool
        /// sequences. ImportCompositeTools reads the same layout back. The tables are added to ds,
        /// so calling this twice on one DataSet would repeat the table names.
        /// </summary>
        internal static void ExportCompositeTools(DataSet ds, ArrayList compositeTools, UserToolWindowControl userToolWindowControl)
        {
            ArrayList customizedAnims = compositeTools;
            // One row per group with its name and its parent's name; groups with no parent leave
            // "parent" unset.
            DataTable dtGroup = new DataTable(CompositeToolGroupName);
            ds.Tables.Add(dtGroup);
            dtGroup.Columns.Add(new DataColumn("name", typeof(string)));
            dtGroup.Columns.Add(new DataColumn("parent", typeof(string)));
            foreach (ModelDesigner.ShortCutToolManager.CompositeToolGroup compositeToolGroup in userToolWindowControl.graphicWindow.modelDesigner.shortCutToolManager.compositeToolGroups)
            {
                DataRow dr = dtGroup.NewRow();
                dtGroup.Rows.Add(dr);
                dr["name"] = compositeToolGroup.name;
                if (compositeToolGroup.parent != null)
                {
                    dr["parent"] = compositeToolGroup.parent.name;
                }
            }
            // Main table; condition tools are stored by id and group name, with IfNot flags and an
            // And flag combining the two conditions.
            DataTable dt = new DataTable(CompositeToolsName);
            ds.Tables.Add(dt);
            dt.Columns.Add(new DataColumn("ID", typeof(string)));
            dt.Columns.Add(new DataColumn("Name", typeof(string)));
            dt.Columns.Add(new DataColumn("UserToolName", typeof(string)));
            dt.Columns.Add(new DataColumn("UserDescription", typeof(string)));
            dt.Columns.Add(new DataColumn("SecondGroupName", typeof(string)));
            dt.Columns.Add(new DataColumn("Mode", typeof(int)));
            dt.Columns.Add(new DataColumn("NumberLoops", typeof(int)));
            dt.Columns.Add(new DataColumn("NumberLoops2", typeof(int)));
            dt.Columns.Add(new DataColumn("undoRecordAddingDisabled", typeof(bool)));
            dt.Columns.Add(new DataColumn("undoRecordAddingDisabled2", typeof(bool)));
            dt.Columns.Add(new DataColumn("ExecuteOnStartup", typeof(bool)));
            dt.Columns.Add(new DataColumn("IfNot1", typeof(bool)));
            dt.Columns.Add(new DataColumn("IfToolID1", typeof(string)));
            dt.Columns.Add(new DataColumn("IfToolGroupName1", typeof(string)));
            dt.Columns.Add(new DataColumn("IfNot2", typeof(bool)));
            dt.Columns.Add(new DataColumn("IfToolID2", typeof(string)));
            dt.Columns.Add(new DataColumn("IfToolGroupName2", typeof(string)));
            dt.Columns.Add(new DataColumn("And", typeof(bool)));

            // Each composite's first tool sequence is stored one row per step and keyed by the
            // composite's ID.
            DataTable dt2 = new DataTable(CompositeToolSettingsName);
            ds.Tables.Add(dt2);
            dt2.Columns.Add(new DataColumn("ID", typeof(string)));
            dt2.Columns.Add(new DataColumn("ToolGroupName", typeof(string)));
            dt2.Columns.Add(new DataColumn("ToolName", typeof(string)));
            dt2.Columns.Add(new DataColumn("InputString", typeof(string)));

            // Same layout as the first settings table, holding the second tool sequence.
            DataTable dt3 = new DataTable(CompositeToolSettings2Name);
            ds.Tables.Add(dt3);
            dt3.Columns.Add(new DataColumn("ID", typeof(string)));
            dt3.Columns.Add(new DataColumn("ToolGroupName", typeof(string)));
            dt3.Columns.Add(new DataColumn("ToolName", typeof(string)));
            dt3.Columns.Add(new DataColumn("InputString", typeof(string)));
            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in customizedAnims)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                // This ID value is the join key that the settings rows repeat and that import uses
                // to reattach them.
                dr["ID"] = op.GetToolIDName();
                dr["Name"] = op.toolNameInternalSet2;
                dr["UserToolName"] = op.toolNameInternalUserSet;
                dr["UserDescription"] = op.userDescription;
                dr["SecondGroupName"] = op.secondGroupName;
                dr["Mode"] = (int)op.elementType;
                dr["NumberLoops"] = op.numLoops1;
                dr["NumberLoops2"] = op.numLoops2;
                dr["undoRecordAddingDisabled"] = op.undoRecordAddingDisabled1;
                dr["undoRecordAddingDisabled2"] = op.undoRecordAddingDisabled2;
                dr["ExecuteOnStartup"] = op.executeOnStartup;
                dr["IfNot1"] = op.ifNot1;
                // When a condition tool is absent, both its id and group cells are set to null,
                // and import skips a condition unless both cells hold a value.
                if (op.conditionOp1 != null)
                {
                    dr["IfToolID1"] = op.conditionOp1.GetToolIDName();
                    dr["IfToolGroupName1"] = op.conditionOp1.groupName;
                }
                else
                {
                    dr["IfToolID1"] = null;
                    dr["IfToolGroupName1"] = null;
                }
                dr["IfNot2"] = op.ifNot2;
                if (op.conditionOp2 != null)
                {
                    dr["IfToolID2"] = op.conditionOp2.GetToolIDName();
                    dr["IfToolGroupName2"] = op.conditionOp2.groupName;
                }
                else
                {
                    dr["IfToolID2"] = null;
                    dr["IfToolGroupName2"] = null;
                }
                dr["And"] = op.and;
            }
            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in customizedAnims)
            {
                // Rows are added in list order, and import appends them in row order, so step
                // order survives the round trip. Step i pairs tools1[i] with toolValueInputs1[i],
                // so both lists must be the same length or the index read fails.
                for (int i = 0; i < op.tools1.Count; i++)
                {
                    ShortCutOperation toolOp = (ShortCutOperation)op.tools1[i];
                    DataRow dr = dt2.NewRow();
                    dt2.Rows.Add(dr);
                    dr["ID"] = op.GetToolIDName();
                    dr["ToolGroupName"] = toolOp.groupName;
                    dr["ToolName"] = toolOp.GetToolIDName();
                    dr["InputString"] = (string)op.toolValueInputs1[i];
                }
            }
            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in customizedAnims)
            {
                // The second sequence uses the same index pairing between tools2 and
                // toolValueInputs2.
                for (int i = 0; i < op.tools2.Count; i++)
                {
                    ShortCutOperation toolOp = (ShortCutOperation)op.tools2[i];
                    DataRow dr = dt3.NewRow();
                    dt3.Rows.Add(dr);
                    dr["ID"] = op.GetToolIDName();
                    dr["ToolGroupName"] = toolOp.groupName;
                    dr["ToolName"] = toolOp.GetToolIDName();
                    dr["InputString"] = (string)op.toolValueInputs2[i];
                }
            }

        }
        /// <summary>
        /// Rebuilds composite tools from the tables ExportCompositeTools writes and appends them to
        /// compositeTools. It joins each tool's sequence rows by ID, resolves id and name clashes
        /// against the existing composites, and then hands the list to the shortcut tool manager
        /// and tidies its group menus. Nothing happens when the main table is missing or has no
        /// rows.
        /// </summary>
        internal static void ImportCompositeTools(DataSet ds, ArrayList compositeTools, Hashtable oldID_newID_table, UserToolWindowControl userToolWindowControl)
        {
            ArrayList customizedAnims = compositeTools;
            DataTable dtGroup = ds.Tables[CompositeToolGroupName];
            DataTable dt = ds.Tables[CompositeToolsName];
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Snapshot of the existing composites, used for id clashes and as the seed of
                    // the name list; unlike stream-line tools, every existing composite
                    // contributes its name.
                    ArrayList oldOps = new ArrayList();
                    foreach (object op in userToolWindowControl.graphicWindow.modelDesigner.shortCutToolManager.compositeOps)
                    {
                        oldOps.Add(op);
                    }
                    ArrayList toolNameArray = new ArrayList();

                    foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in oldOps)
                    {
                        toolNameArray.Add(op.toolName);
                    }
                    // Maps each newly built composite to the ID read from its row; only composites
                    // created here get an entry.
                    Hashtable op_id_table = new Hashtable();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // One new composite per row, added to the caller's list at once; the name
                        // and group lists are created empty so the settings rows below can append
                        // to them.
                        ModelDesigner.ShortCutToolManager.CompositeOperation newOps = new ModelDesigner.ShortCutToolManager.CompositeOperation(userToolWindowControl.graphicWindow.modelDesigner);
                        customizedAnims.Add(newOps);
                        newOps.toolNames1 = new ArrayList();
                        newOps.toolGroupNames1 = new ArrayList();
                        newOps.toolNames2 = new ArrayList();
                        newOps.toolGroupNames2 = new ArrayList();
                        string toolName = (string)dr["ID"];
                        op_id_table[newOps] = toolName;
                        newOps.idName = toolName;
                        string name = (string)dr["Name"];
                        // The stored name fills both toolNameInternalSet2 and toolShortName.
                        newOps.toolNameInternalSet2 = newOps.toolShortName = name;
                        newOps.elementType = (ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType)((int)dr["Mode"]);
                        newOps.numLoops1 = (int)dr["NumberLoops"];
                        // Columns missing from the table leave the composite's own defaults in
                        // place.
                        if (dt.Columns["NumberLoops2"] != null)
                        {
                            newOps.numLoops2 = (int)dr["NumberLoops2"];
                        }
                        if (dt.Columns["ExecuteOnStartup"] != null)
                        {
                            newOps.executeOnStartup = (bool)dr["ExecuteOnStartup"];
                        }
                        if (dt.Columns["undoRecordAddingDisabled"] != null)
                        {
                            newOps.undoRecordAddingDisabled1 = (bool)dr["undoRecordAddingDisabled"];
                            newOps.undoRecordAddingDisabled2 = (bool)dr["undoRecordAddingDisabled2"];
                        }
                        // IfNot1 gates both condition blocks. A condition is stored only as a tool
                        // id plus group name and is recorded only when both cells are non-DBNull.
                        if (dt.Columns["IfNot1"] != null)
                        {
                            newOps.ifNot1 = (bool)dr["IfNot1"];
                            if (dr["IfToolID1"] != DBNull.Value && dr["IfToolGroupName1"] != DBNull.Value)
                            {
                                newOps.conditionOp1ToolName = (string)dr["IfToolID1"];
                                newOps.conditionOp1GroupName = (string)dr["IfToolGroupName1"];
                            }
                            newOps.ifNot2 = (bool)dr["IfNot2"];
                            if (dr["IfToolID2"] != DBNull.Value && dr["IfToolGroupName2"] != DBNull.Value)
                            {
                                newOps.conditionOp2ToolName = (string)dr["IfToolID2"];
                                newOps.conditionOp2GroupName = (string)dr["IfToolGroupName2"];
                            }
                        }
                        if (dt.Columns["And"] != null)
                        {
                            newOps.and = (bool)dr["And"];
                        }
                    }

                    // The first-sequence settings table is read without a null check. Each row is
                    // appended to the first composite whose recorded ID matches, so the row order
                    // becomes the step order, and rows whose ID matches no new composite are
                    // ignored.
                    foreach (DataRow dr in ds.Tables[CompositeToolSettingsName].Rows)
                    {
                        string toolID = (string)dr["ID"];
                        string toolName = (string)dr["ToolName"];
                        string groupName = (string)dr["ToolGroupName"];
                        string str = null;
                        if (dr["InputString"] != DBNull.Value)
                        {
                            str = (string)dr["InputString"];
                        }
                        foreach (ModelDesigner.ShortCutToolManager.CompositeOperation newOp in customizedAnims)
                        {
                            // Entries already in the list before this call have no op_id_table
                            // entry, so the lookup yields null and never matches.
                            if ((string)op_id_table[newOp] == toolID)
                            {
                                newOp.toolNames1.Add(toolName);
                                newOp.toolGroupNames1.Add(groupName);
                                newOp.toolValueInputs1.Add(str);
                                break;
                            }
                        }
                    }
                    // The second-sequence table is optional and is joined the same way.
                    DataTable dt3 = ds.Tables[CompositeToolSettings2Name];
                    if (dt3 != null)
                    {
                        foreach (DataRow dr in dt3.Rows)
                        {
                            string toolID = (string)dr["ID"];
                            string toolName = (string)dr["ToolName"];
                            string groupName = (string)dr["ToolGroupName"];
                            string str = null;
                            if (dr["InputString"] != DBNull.Value)
                            {
                                str = (string)dr["InputString"];
                            }
                            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation newOp in customizedAnims)
                            {
                                if ((string)op_id_table[newOp] == toolID)
                                {
                                    newOp.toolNames2.Add(toolName);
                                    newOp.toolGroupNames2.Add(groupName);
                                    newOp.toolValueInputs2.Add(str);
                                    break;
                                }
                            }
                        }
                    }

                    // Merge step, skipped when the caller's list ends up empty.
                    if (customizedAnims.Count > 0)
                    {
                        // In replace mode, composites whose idName equals an existing composite's
                        // are removed from the list, so the existing one stays and the imported
                        // one is discarded.
                        if (ImportToolsAsNew == false)
                        {
                            ArrayList opsToDelete = new ArrayList();
                            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in customizedAnims)
                            {
                                foreach (ModelDesigner.ShortCutToolManager.CompositeOperation om in oldOps)
                                {
                                    if (op.idName == om.idName)
                                    {
                                        opsToDelete.Add(op);
                                    }
                                }
                            }
                            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in opsToDelete)
                            {
                                customizedAnims.Remove(op);
                            }

                        }
                        // Surviving clashes get a new GUID id, recorded in oldID_newID_table under
                        // the old id.
                        foreach (ModelDesigner.ShortCutToolManager.CompositeOperation op in customizedAnims)
                        {
                            foreach (ModelDesigner.ShortCutToolManager.CompositeOperation oldOp in oldOps)
                            {
                                if (op.idName == oldOp.idName)
                                {
                                    string idName = Guid.NewGuid().ToString();
                                    oldID_newID_table[op.idName] = idName;
                                    op.idName = idName;
                                    break;
                                }
                            }
                            // Every composite in the list is given a name unique against existing
                            // names and earlier ones in this loop, taken from toolNameInternal.
                            // The result is written to both toolNameInternal and toolName.
                            string name = My3DUtil.GetUniqueName(toolNameArray, op.toolNameInternal);
                            toolNameArray.Add(name);
                            op.toolNameInternal = op.toolName = name;
                        }
                        // Registration happens only after ids and names are final, and the group
                        // menus are tidied after the new tools are added.
                        userToolWindowControl.graphicWindow.modelDesigner.shortCutToolManager.AddCompositeToolsToArray(customizedAnims);
                        userToolWindowControl.graphicWindow.modelDesigner.shortCutToolManager.TidyUpGroupMenus();
                    }
                }
            }



        }
    }
}
