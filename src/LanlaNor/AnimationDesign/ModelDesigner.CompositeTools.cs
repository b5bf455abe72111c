/*
 * Manages composite tools, the user-built commands kept in shortCutToolManager.compositeOps. Each
 * one runs two step lists (tools1 and tools2, each with parallel name, group-name and value-input
 * lists) and can test two condition tools. Steps are stored both as resolved ShortCutOperation
 * references and as names. FindShortCutTool turns names into references, searching the executable
 * tool groups first and the composite tools second. InitializeCompositeTools rebuilds every
 * reference from the names, so a step or condition can only resolve to a composite tool that is
 * already in compositeOps when it runs. Create, clone and delete keep names unique and strip a
 * deleted tool from the others. Settings go to and from an XML DataSet file, and errors appear
 * only when debugging.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region composite tools

        /// <summary>A composite tool name not used by any other composite tool, based on name.</summary>
        private string GetUniqueCompositeToolName(string name)
        {
            ArrayList names = new ArrayList();
            foreach (ShortCutOperation op in this.shortCutToolManager.compositeOps)
            {
                names.Add(op.toolNameInternal);
            }
            // My3DUtil.GetUniqueName is given only the internal names of the existing composite
            // tools, not those of the regular tools.
            return My3DUtil.GetUniqueName(names, name);
        }

        /// <summary>The command of the given group and name among the designer's tool groups, or null.</summary>
        private ShortCutOperation FindShortCutTool(string groupName, string toolName)
        {
            // Regular tool groups are searched first. A tool matches on name and, when groupName
            // is not null, also on group name; the first match is returned.
            foreach (ArrayList group in this.shortCutToolManager.ArExecutableTools)
            {
                foreach (object o in group)
                {
                    ShortCutOperation op = o as ShortCutOperation;
                    if (op != null && op.toolNameInternal == toolName && (groupName == null || op.GetGroupName() == groupName))
                    {
                        return op;
                    }
                }
            }
            // Composite tools are matched on name alone, ignoring groupName, and only when no
            // regular tool matched. So a regular tool with the same name and a matching or null
            // group shadows a composite tool.
            foreach (ShortCutOperation op in this.shortCutToolManager.compositeOps)
            {
                if (op.toolNameInternal == toolName)
                {
                    return op;
                }
            }
            return null;
        }

        /// <summary>Adds an empty composite tool with a new unique name and returns it.</summary>
        public ShortCutOperation AddNewCompositeTool()
        {
            ShortCutToolManager.CompositeOperation op = new ShortCutToolManager.CompositeOperation(this);
            // The id is a fresh GUID string. The display name and the internal name both start as
            // the unique name.
            op.idName = Guid.NewGuid().ToString();
            op.toolNameInternal = op.toolName = GetUniqueCompositeToolName("Composite Tool");
            this.shortCutToolManager.compositeOps.Add(op);
            return op;
        }

        /// <summary>
        /// Adds a composite tool named after name that runs the tool toolName of group
        /// toolGroupName with the value input valueInput (a visual tool's current settings), for
        /// the given element type.
        /// </summary>
        public ShortCutOperation AddNewCompositeTool(string name, string toolGroupName, string toolName, string valueInput, ShortCutToolManager.CompositeOperation.ElementType elementType)
        {
            ShortCutToolManager.CompositeOperation op = new ShortCutToolManager.CompositeOperation(this);
            op.idName = Guid.NewGuid().ToString();
            op.toolNameInternal = op.toolName = GetUniqueCompositeToolName(name);
            op.elementType = elementType;
            // The three parallel step lists each get one entry at index 0 and stay aligned. The
            // resolved tool is added only if found, so tools1 can be shorter than the name lists.
            op.toolNames1.Add(toolName);
            op.toolGroupNames1.Add(toolGroupName);
            op.toolValueInputs1.Add(valueInput);
            ShortCutOperation step = FindShortCutTool(toolGroupName, toolName);
            if (step != null)
            {
                op.tools1.Add(step);
            }
            this.shortCutToolManager.compositeOps.Add(op);
            this.graphicWindow.OnNewCompositeToolFromToolSettingsAdded();
            return op;
        }

        /// <summary>Removes a composite tool, and every step and condition of other composite tools that runs it.</summary>
        public void DeleteCompositeTool(ITool t)
        {
            ShortCutOperation tool = t as ShortCutOperation;
            // Nothing happens for a tool that is not a composite tool or is not in the list.
            if (tool == null || !this.shortCutToolManager.compositeOps.Contains(tool))
            {
                return;
            }
            this.shortCutToolManager.compositeOps.Remove(tool);
            // The deleted tool is removed before the loop, so it is not cleaned itself; only the
            // remaining tools lose their references to it.
            foreach (ShortCutToolManager.CompositeOperation op in this.shortCutToolManager.compositeOps)
            {
                RemoveCompositeStep(op.tools1, op.toolNames1, op.toolGroupNames1, op.toolValueInputs1, tool);
                RemoveCompositeStep(op.tools2, op.toolNames2, op.toolGroupNames2, op.toolValueInputs2, tool);
                // A condition is cleared both as a reference and as stored names, so
                // InitializeCompositeTools, which resolves only non-null names, will not bring it
                // back.
                if (op.conditionOp1 == tool)
                {
                    op.conditionOp1 = null;
                    op.conditionOp1ToolName = op.conditionOp1GroupName = null;
                }
                if (op.conditionOp2 == tool)
                {
                    op.conditionOp2 = null;
                    op.conditionOp2ToolName = op.conditionOp2GroupName = null;
                }
            }
        }

        /// <summary>
        /// Matching is by name alone. A step with the same name from a different group is therefore
        /// removed too.
        /// </summary>
        private static void RemoveCompositeStep(ArrayList tools, ArrayList names, ArrayList groupNames, ArrayList valueInputs, ShortCutOperation tool)
        {
            // The loop runs backwards so RemoveAt does not shift the indexes still to be checked.
            // The index checks allow group or value lists shorter than the name list.
            for (int i = names.Count - 1; i >= 0; i--)
            {
                if ((string)names[i] == tool.toolNameInternal)
                {
                    names.RemoveAt(i);
                    if (i < groupNames.Count) groupNames.RemoveAt(i);
                    if (i < valueInputs.Count) valueInputs.RemoveAt(i);
                }
            }
            // tools holds only resolved steps and need not line up with the name lists, so it is
            // cleaned separately. ArrayList.Remove drops one occurrence per call, hence the loop.
            while (tools.Contains(tool))
            {
                tools.Remove(tool);
            }
        }

        /// <summary>Which composite tools run t as a step or test it as a condition; empty when none.</summary>
        public string GetCompositeToolAssignmentInfo(ITool t)
        {
            ShortCutOperation tool = t as ShortCutOperation;
            if (tool == null)
            {
                return string.Empty;
            }
            ArrayList users = new ArrayList();
            foreach (ShortCutToolManager.CompositeOperation op in this.shortCutToolManager.compositeOps)
            {
                // A composite tool counts as a user if it holds t as a resolved step, as a step
                // name in either list, or as either condition. It is listed once even when it
                // matches in several ways.
                if (op != tool && (op.tools1.Contains(tool) || op.tools2.Contains(tool) || op.toolNames1.Contains(tool.toolNameInternal) || op.toolNames2.Contains(tool.toolNameInternal)
                    || op.conditionOp1 == tool || op.conditionOp2 == tool))
                {
                    users.Add(op.toolNameInternal);
                }
            }
            if (users.Count == 0)
            {
                return string.Empty;
            }
            // Example: users named Flatten All and Clean Up give "Used in composite tools: Flatten
            // All, Clean Up".
            return "Used in composite tools: " + string.Join(", ", (string[])users.ToArray(typeof(string)));
        }

        /// <summary>Adds a copy of a composite tool, with the same steps and conditions and a new unique name.</summary>
        public ShortCutOperation CloneCompositeTool(ITool tIn)
        {
            // Only composite tools can be cloned; any other tool gives null.
            ShortCutToolManager.CompositeOperation source = tIn as ShortCutToolManager.CompositeOperation;
            if (source == null)
            {
                return null;
            }
            ShortCutToolManager.CompositeOperation op = new ShortCutToolManager.CompositeOperation(this);
            op.idName = Guid.NewGuid().ToString();
            op.toolNameInternal = op.toolName = GetUniqueCompositeToolName(source.toolNameInternal);
            op.elementType = source.elementType;
            // The lists are copied into new ArrayLists, so adding or removing steps on the clone
            // leaves the source's lists unchanged. The step and condition tool objects themselves
            // are shared.
            op.tools1 = new ArrayList(source.tools1);
            op.tools2 = new ArrayList(source.tools2);
            op.toolNames1 = new ArrayList(source.toolNames1);
            op.toolNames2 = new ArrayList(source.toolNames2);
            op.toolGroupNames1 = new ArrayList(source.toolGroupNames1);
            op.toolGroupNames2 = new ArrayList(source.toolGroupNames2);
            op.toolValueInputs1 = new ArrayList(source.toolValueInputs1);
            op.toolValueInputs2 = new ArrayList(source.toolValueInputs2);
            op.numLoops1 = source.numLoops1;
            op.numLoops2 = source.numLoops2;
            op.undoRecordAddingDisabled1 = source.undoRecordAddingDisabled1;
            op.undoRecordAddingDisabled2 = source.undoRecordAddingDisabled2;
            op.conditionOp1 = source.conditionOp1;
            op.conditionOp2 = source.conditionOp2;
            op.conditionOp1ToolName = source.conditionOp1ToolName;
            op.conditionOp1GroupName = source.conditionOp1GroupName;
            op.conditionOp2ToolName = source.conditionOp2ToolName;
            op.conditionOp2GroupName = source.conditionOp2GroupName;
            op.ifNot1 = source.ifNot1;
            op.ifNot2 = source.ifNot2;
            op.and = source.and;
            op.executeOnStartup = source.executeOnStartup;
            this.shortCutToolManager.compositeOps.Add(op);
            return op;
        }

        /// <summary>Resolves the step and condition tools of every composite tool from the names kept with the settings.</summary>
        public void InitializeCompositeTools()
        {
            foreach (ShortCutToolManager.CompositeOperation op in this.shortCutToolManager.compositeOps)
            {
                op.tools1.Clear();
                for (int i = 0; i < op.toolNames1.Count; i++)
                {
                    // When the group-name list is shorter than the name list, the step is looked
                    // up with a null group, which matches any group. Names that do not resolve
                    // stay in toolNames1 but are left out of tools1.
                    ShortCutOperation step = FindShortCutTool(i < op.toolGroupNames1.Count ? (string)op.toolGroupNames1[i] : null, (string)op.toolNames1[i]);
                    if (step != null) op.tools1.Add(step);
                }
                op.tools2.Clear();
                for (int i = 0; i < op.toolNames2.Count; i++)
                {
                    ShortCutOperation step = FindShortCutTool(i < op.toolGroupNames2.Count ? (string)op.toolGroupNames2[i] : null, (string)op.toolNames2[i]);
                    if (step != null) op.tools2.Add(step);
                }
                // A condition without a stored name keeps its current reference. A stored name
                // that no longer resolves sets the reference to null.
                if (op.conditionOp1ToolName != null)
                {
                    op.conditionOp1 = FindShortCutTool(op.conditionOp1GroupName, op.conditionOp1ToolName);
                }
                if (op.conditionOp2ToolName != null)
                {
                    op.conditionOp2 = FindShortCutTool(op.conditionOp2GroupName, op.conditionOp2ToolName);
                }
            }
        }

        /// <summary>Writes the composite tools to the user's composite tool settings file, which ApplyCompositeToolSettings reads at the start.</summary>
        public void SaveCompositeToolSettings()
        {
            try
            {
                // The control and the DataSet are disposed when the export ends. graphicWindow is
                // set before the export uses the control.
                using (UserToolWindowControl exporter = new UserToolWindowControl())
                using (DataSet ds = new DataSet())
                {
                    exporter.graphicWindow = graphicWindow;
                    UserToolWindowControl.ExportCompositeTools(ds, this.shortCutToolManager.compositeOps, exporter);
                    // File.Create overwrites any existing file. The schema is written with the
                    // data so ApplyCompositeToolSettings can read it back with
                    // XmlReadMode.ReadSchema.
                    using (FileStream fs = File.Create(AnimationDesignGraphicWindow.GetCompositeToolSettingsFileName())) ds.WriteXml(fs, XmlWriteMode.WriteSchema);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a failed file write, is swallowed; a message box shows it
                // only when debugging.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Adds the composite tools of the user's composite tool settings file (at the start, before their hotkeys, menus and buttons are applied).</summary>
        public void ApplyCompositeToolSettings()
        {
            try
            {
                string file = AnimationDesignGraphicWindow.GetCompositeToolSettingsFileName();
                // A missing settings file is not an error; there is simply nothing to import.
                if (!File.Exists(file))
                {
                    return;
                }
                using (UserToolWindowControl importer = new UserToolWindowControl())
                using (DataSet ds = new DataSet())
                {
                    importer.graphicWindow = graphicWindow;
                    using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                    UserToolWindowControl.ImportCompositeTools(ds, new ArrayList(), new Hashtable(), importer);
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>The "Create New" composite tool command: adds an empty composite tool and tells the customize form.</summary>
        public void CreateNewCompositeTool()
        {
            // AddNewCompositeTool always returns a new tool, so the customize form is always told.
            if (AddNewCompositeTool() != null)
            {
                this.graphicWindow.customizeFormManager.OnCompositeToolContentsChanged();
            }
        }

        #endregion
    }
}
