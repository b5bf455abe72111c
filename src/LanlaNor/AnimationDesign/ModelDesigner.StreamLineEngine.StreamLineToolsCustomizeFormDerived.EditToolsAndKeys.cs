/*
 * Implements the editing side of a streamline tool customization dialog: deleting tree entries
 * with their tools, creating groups, single tools or whole toolsets, binding key combinations with
 * a clash check, renaming tools, and the OK, Cancel, close, reset, export and import flow. The
 * tree view, the tool list view and the flat tools list are kept in step through three lookup
 * tables that map tools to tree nodes, tree nodes to tools and tools to list view items. Each edit
 * sets the modified flag, which the closing handler reads to decide whether to ask about keeping
 * changes. A toolset is a parent tool whose tree node holds member tools; several methods walk up
 * through that extra level to find the real group node. Discarding changes goes through
 * CancelChanges, which restores each original tool from its saved state and puts the original tool
 * list back on the engine.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using LanlaNor;
using System.Collections.Generic;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner: IVertexSelector
	{

        public partial class StreamLineEngine
        {
         
            private partial class StreamLineToolsCustomizeFormDerived : StreamLineToolsCustomizeForm
            {
                /// <summary>
                /// Works on the selected tree node after a Yes/No confirmation; the modified flag
                /// is set as soon as the user confirms, before anything is collected. Tools are
                /// removed from the engine list, the dialog list and all three lookup tables, and
                /// the contents-changed callback fires once after all removals.
                /// </summary>
                protected override void deleteToolStripMenuItem_Click(object sender, EventArgs e)
                {
                    ToolTreeNode treeNode = (ToolTreeNode)treeView1.SelectedNode;
                    if (treeNode != null)
                    {
                        if (DialogResult.Yes == MessageBox.Show("Are you sure you want to delete?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            modified = true;
                            // Selecting one member of a toolset moves the target up to the toolset
                            // node, so the set is deleted as a whole rather than leaving a parent
                            // with missing members.
                            if (treeNode.Parent != null && ((ToolTreeNode)treeNode.Parent).IsChildGroupNode)
                            {
                                treeNode = (ToolTreeNode)treeNode.Parent;
                            }

                            // Taken after the step above, so for a toolset member this is the
                            // group that holds the toolset, not the toolset itself.
                            ToolTreeNode pNode = (ToolTreeNode)treeNode.Parent;

                            // nodesDelete holds tree nodes to detach, toolsDelete the tools to
                            // drop from every list and table, and nodesAdded nodes that are
                            // re-attached to pNode once the deleted node is gone.
                            ArrayList nodesDelete = new ArrayList();

                            ArrayList toolsDelete = new ArrayList();

                            ArrayList nodesAdded = new ArrayList();

                            // For a group node, CollectDeleteItems fills all three lists; the
                            // other two branches only fill the first two.
                            if (treeNode.IsPureGroupNode)
                            {
                                CollectDeleteItems(treeNode, nodesDelete, toolsDelete, nodesAdded);
                            }
                            else if (treeNode.IsChildGroupNode)
                            {
                                // Members are collected in tree order until the first one that is
                                // not user-added; if the very first member is built-in, nothing is
                                // collected and the toolset stays.
                                foreach (ToolTreeNode clNode in treeNode.Nodes)
                                {
                                    if (!clNode.tool.isUserAddedStreamLineTool)
                                    {
                                        break;
                                    }

                                    toolsDelete.Add(clNode.tool);
                                }

                                // The toolset's own tool and node are queued only when at least
                                // one member was queued, so a set of built-in tools is never
                                // removed.
                                if (toolsDelete.Count > 0)
                                {
                                    toolsDelete.Add(treeNode.tool);
                                    nodesDelete.Add(treeNode);

                                }
                                
                            }
                            else if (treeNode.IsToolNode && treeNode.tool.isUserAddedStreamLineTool)
                            {
                                nodesDelete.Add(treeNode);
                                toolsDelete.Add(treeNode.tool);
                            }

                            if (nodesDelete.Count > 0 || toolsDelete.Count > 0 || nodesAdded.Count > 0)
                            {
                                modified = true;

                                // Only the first queued node is detached; removing a TreeNode also
                                // takes its whole subtree out of the view.
                                if (nodesDelete.Count > 0)
                                {
                                    TreeNode node = (TreeNode)nodesDelete[0];
                                    if (node.Parent != null)
                                    {
                                        node.Parent.Nodes.Remove(node);

                                    }
                                    else
                                    {
                                        treeView1.Nodes.Remove(node);
                                    }

                                }

                                // Nodes to keep go back under the parent of the deleted node, or
                                // to the tree root when that node was top level, and that level is
                                // then re-sorted.
                                if (nodesAdded.Count > 0)
                                {
                                    if (pNode != null)
                                    {
                                        foreach (TreeNode cNode in nodesAdded)
                                        {
                                            pNode.Nodes.Add(cNode);
                                        }

                                        SortNodesOnePass(pNode);

                                    }
                                    else
                                    {
                                        foreach (TreeNode cNode in nodesAdded)
                                        {
                                            treeView1.Nodes.Add(cNode);
                                        }

                                        SortNodesOnePass(null);

                                    }

                                }//nodesAdded.Count > 0


                                // Each tool is dropped from the engine's list and the dialog's
                                // list, and its entries in both node tables are cleared.
                                if (toolsDelete.Count > 0)
                                {
                                    foreach (StreamLineTool slt in toolsDelete)
                                    {
                                        modelDesigner.streamLineEngine.strlTools.Remove(slt);

                                        tools.Remove(slt);


                                        // The tool's node is looked up first and used as the key
                                        // into the node-to-tool table; the tool-to-node entry is
                                        // nulled on the next line, so this order must stay.
                                        node_tool_table[tool_node_table[slt]] = null;

                                        tool_node_table[slt] = null;

                                        // Tools without a list view row are skipped here.
                                        if (tool_listViewItem_table[slt] != null)
                                        {
                                            listViewTools.Items.Remove((ListViewItem)tool_listViewItem_table[slt]);
                                        }

                                    }//foreach (StreamLineTool slt in toolsDelete)

                                    if (onToolContentsChanged != null)
                                    {
                                        onToolContentsChanged(this);
                                    }

                                }//toolsDelete.Count>0

                            }//nodesDelete.Count > 0 || toolsDelete.Count > 0 || nodesAdded.Count > 0
                        }  

                    }//treeNode != null
                }

                /// <summary>
                /// Builds a uniquely named group node, such as "New Group" or a variant from
                /// My3DUtil.GetUniqueName when that text is taken, and places it in the nearest
                /// group above the selection or at the root.
                /// </summary>
                private void CreateNewGroup()
                {
                    // Only names of existing group nodes are checked for uniqueness, so a group
                    // may share a name with a tool.
                    ArrayList nodes = GetAllGroupNodes();

                    ArrayList groupNames = new ArrayList();

                    foreach (TreeNode node in nodes)
                    {
                        groupNames.Add(node.Text);

                    }

                    ToolTreeNode node1 = new ToolTreeNode(My3DUtil.GetUniqueName(groupNames, "New Group"), null);

                    // Walks up at most two levels to reach a group: a member tool goes to its
                    // toolset and then to the toolset's parent. For example, a member under
                    // toolset T under group A resolves to A, while a top-level tool resolves to
                    // null and the group goes to the root.
                    ToolTreeNode pNode1 = (ToolTreeNode)treeView1.SelectedNode;

                    if (pNode1 != null && !pNode1.IsPureGroupNode)
                    {
                        if (pNode1.Parent != null)
                        {
                            pNode1 = (ToolTreeNode)pNode1.Parent;

                            if (!pNode1.IsPureGroupNode)
                            {
                                if (pNode1.Parent != null)
                                {
                                    pNode1 = (ToolTreeNode)pNode1.Parent;

                                }
                                else
                                {
                                    pNode1 = null;
                                }

                            }

                        }
                        else
                        {
                            pNode1 = null;
                        }

                    }

                    // When the walk ends on something other than a group, pNode1 is reset to null
                    // so the root level is the one sorted next.
                    if (pNode1 != null && pNode1.IsPureGroupNode)
                    {
                        pNode1.Nodes.Add(node1);

                    }
                    else
                    {
                        pNode1 = null;

                        treeView1.Nodes.Add(node1);

                    }

                    SortNodesOnePass(pNode1);

                    // Selecting the new node leaves it ready for renaming or for adding tools into
                    // it.
                    treeView1.SelectedNode = node1;

                    modified = true;
                }

                /// <summary>
                /// Asks for the kind of tool, builds either one user-defined tool or a toolset made
                /// of a parent tool and its members, registers the tools in the lists and tables,
                /// and places the resulting tree node under the nearest group above the selection.
                /// </summary>
                private void CreateNewTool()
                {
                    ModelingStreamLineToolCreateOptions optionsDialog = new ModelingStreamLineToolCreateOptions(modelDesigner.graphicWindow);
                    
                    // The form is taken off top-most so the options dialog can appear over it; the
                    // last line of this method restores it whether or not the dialog was
                    // confirmed.
                    this.TopMost = false;
                    
                    if (DialogResult.OK == graphicWindow.ShowDialog(optionsDialog))
                    {
                        ArrayList newTools = new ArrayList();

                        ArrayList toolNames = new ArrayList();

                        foreach (StreamLineTool t in modelDesigner.streamLineEngine.strlTools)
                        {
                            toolNames.Add(t.toolNameInternal);

                        }

                        // Uniqueness is checked against toolNameInternal of every tool in the
                        // engine, so the first new tool is "New Tool_01" unless that name already
                        // exists.
                        string toolName_01 = My3DUtil.GetUniqueName(toolNames, "New Tool_01");

                        if (optionsDialog.splineVertexTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            // Every new tool gets a fresh GUID as toolName, while toolNameInternal
                            // carries the readable name shown in the lists.
                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.SplineVertex;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.vertexTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Vertex;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.edgeTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Edge;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.polygonTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Polygon;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.meshTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Mesh;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.objectTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Object;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.subobjectTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.Subobjects;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);
                            
                        }
                        else if (optionsDialog.genericTool)
                        {
                            StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                            slt.toolName = Guid.NewGuid().ToString();
                            slt.toolNameInternal = toolName_01;
                            slt.elementType = StreamLineTool.ElementType.AllModes;

                            slt.InitializeHotKeys();

                            newTools.Add(slt);

                        }
                        else if (optionsDialog.subobjectToolset) 
                        {//subobjectToolset

                            // Subobject toolset: four member tools for spline vertex, vertex, edge
                            // and polygon modes, grouped under one parent tool of type Subobjects.
                            ArrayList representingOperations01 = new ArrayList();

                            for (int ii = 0; ii < 4; ii++)
                            {
                                StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                                // Members get no readable name here; they take the parent's
                                // toolNameInternal after being attached below.
                                slt.toolName = Guid.NewGuid().ToString();

                                slt.InitializeHotKeys();

                                if (ii == 0)
                                {
                                    slt.elementType = StreamLineTool.ElementType.SplineVertex;

                                }
                                else if (ii == 1)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Vertex;

                                }
                                else if (ii == 2)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Edge;

                                }
                                else if(ii == 3)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Polygon;

                                }

                                representingOperations01.Add(slt);

                                newTools.Add(slt);


                            }//for (int ii = 0; ii < 4; ii++)

                            // The parent tool is not added to newTools, so it gets no entry in the
                            // tools list or the list view; it is reached later through the first
                            // member's representingOperation.
                            StreamLineToolUserDefined slt1 = new StreamLineToolUserDefined(modelDesigner);

                            slt1.toolName = Guid.NewGuid().ToString();
                            slt1.toolNameInternal = toolName_01;
                            slt1.elementType = StreamLineTool.ElementType.Subobjects;

                            slt1.InitializeHotKeys();

                            slt1.representingOperations = new ArrayList();

                            // Members share the parent's readable name, which is why the rename
                            // code skips a toolset's own members when it checks for clashes.
                            foreach (StreamLineToolUserDefined slt11 in representingOperations01)
                            {
                                slt1.AddRepresentingOperation(slt11);
                                slt11.toolNameInternal = slt1.toolNameInternal;
                            }

                        }
                        else
                        {//all modes toolset

                            // Fallback when no single kind was chosen: an all-modes toolset of six
                            // members (spline vertex, vertex, edge, polygon, mesh, object) under
                            // an AllModes parent.
                            ArrayList representingOperations01 = new ArrayList();

                            for (int ii = 0; ii < 6; ii++)
                            {
                                StreamLineToolUserDefined slt = new StreamLineToolUserDefined(modelDesigner);

                                slt.toolName = Guid.NewGuid().ToString();
                                
                                slt.InitializeHotKeys();

                                if (ii == 0)
                                {
                                    slt.elementType = StreamLineTool.ElementType.SplineVertex;

                                }
                                else if (ii == 1)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Vertex;

                                }
                                else if (ii == 2)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Edge;

                                }
                                else if (ii == 3)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Polygon;

                                }
                                else if (ii == 4)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Mesh;

                                }
                                else if (ii == 5)
                                {
                                    slt.elementType = StreamLineTool.ElementType.Object;

                                }

                                representingOperations01.Add(slt);

                                newTools.Add(slt);


                            }//for (int ii = 0; ii < 6; ii++)

                            // As in the subobject branch, this parent stays out of newTools and is
                            // reached through its members.
                            StreamLineToolUserDefined slt1 = new StreamLineToolUserDefined(modelDesigner);

                            slt1.toolName = Guid.NewGuid().ToString();
                            slt1.toolNameInternal = toolName_01;
                            slt1.elementType = StreamLineTool.ElementType.AllModes;

                            slt1.InitializeHotKeys();

                            slt1.representingOperations = new ArrayList();

                            foreach (StreamLineToolUserDefined slt11 in representingOperations01)
                            {
                                slt1.AddRepresentingOperation(slt11);
                                slt11.toolNameInternal = slt1.toolNameInternal;
                            }

                        }

                        // Every branch above adds at least one tool, so this block runs whenever
                        // the options dialog returns OK.
                        if (newTools.Count > 0)
                        {
                            modified = true;

                            ListViewItem addedLVI = null;

                            int index = -1;

                            // Each new tool has its state saved and its in-hold data filled before
                            // it joins the tools list, and gets a list view row with name, element
                            // type and hot key text, drawn in the user tool colour.
                            for (int ii = 0; ii < newTools.Count; ii++)
                            {
                                StreamLineTool slt = (StreamLineTool)newTools[ii];

                                slt.SaveStreamLineStates();

                                slt.PopulateCutomInHoldData();

                                tools.Add(slt);

                                ListViewItem lvi = new ListViewItem(slt.toolNameInternal);

                                lvi.SubItems.Add(slt.elementType.ToString());
                                lvi.SubItems.Add(slt.GetHotKeyString(false));

                                listViewTools.Items.Add(lvi);

                                lvi.ForeColor = userToolColor;

                                tool_listViewItem_table[slt] = lvi;

                                // newTools holds every tool this loop visits, so addedLVI ends up
                                // as the row of the last tool added.
                                if (newTools.Contains(slt))
                                {
                                    addedLVI = lvi;
                                }

                            }//for (int ii = 0; ii < newTools.Count; ii++)

                            // The index of the last row is taken before the engine re-sorts its
                            // tools, and is used only to scroll that row into view.
                            index = listViewTools.Items.Count - 1;

                            modelDesigner.streamLineEngine.SortTools();

                            if (addedLVI != null)
                            {
                                addedLVI.Selected = true;

                                if (index > -1 && index < listViewTools.Items.Count)
                                {
                                    listViewTools.EnsureVisible(index);
                                }

                            }

                            ToolTreeNode tn;

                            // A single tool gets one node; a toolset gets a node for the parent
                            // tool with one child node per member, each mapped both ways in the
                            // node tables.
                            if (newTools.Count == 1)
                            {
                                StreamLineTool slt = (StreamLineTool)newTools[0];

                                tn = new ToolTreeNode(null, slt);
                                node_tool_table[tn] = slt;
                                tool_node_table[slt] = tn;

                            }//newTools.Count == 1
                            else
                            {
                                // The first member's representingOperation is the toolset parent
                                // built above, so the toolset node is mapped to the parent tool.
                                StreamLineTool nt = (StreamLineTool)((StreamLineTool)newTools[0]).representingOperation;

                                tn = new ToolTreeNode(null, nt);
                                node_tool_table[tn] = nt;
                                tool_node_table[nt] = tn;

                                foreach (StreamLineTool slt in newTools)
                                {

                                    ToolTreeNode tn1 = new ToolTreeNode(null, slt);

                                    tn.Nodes.Add(tn1);

                                    node_tool_table[tn1] = slt;
                                    tool_node_table[slt] = tn1;

                                }

                            }//else of "if (newTools.Count == 1)

                            // Same two-level upward walk as in CreateNewGroup to find the group
                            // that receives the new node.
                            ToolTreeNode pTN = (ToolTreeNode)treeView1.SelectedNode;

                            if (pTN != null && !pTN.IsPureGroupNode)
                            {
                                if (pTN.Parent != null)
                                {
                                    pTN = (ToolTreeNode)pTN.Parent;

                                    if (!pTN.IsPureGroupNode)
                                    {
                                        if (pTN.Parent != null)
                                        {
                                            pTN = (ToolTreeNode)pTN.Parent;

                                        }
                                        else
                                        {
                                            pTN = null;
                                        }

                                    }

                                }
                                else
                                {
                                    pTN = null;
                                }

                            }

                            // Stays null when the node goes to the root, so tools placed there
                            // carry no second group name.
                            string pTNName = null;

                            if (pTN != null && pTN.IsPureGroupNode)
                            {
                                pTN.Nodes.Add(tn);
                                pTNName = pTN.Text;

                            }
                            else
                            {
                                treeView1.Nodes.Add(tn);

                            }

                            // The group name is written to both the live and the in-hold field of
                            // the top tool and of each member node's tool.
                            tn.tool.secondGroupName = pTNName;
                            tn.tool.secondGroupNameInHold = pTNName;

                            foreach (ToolTreeNode gtn in tn.Nodes)
                            {
                                gtn.tool.secondGroupName = pTNName;
                                gtn.tool.secondGroupNameInHold = pTNName;

                            }

                            SortNodesOnePass(pTN);


                            // For a toolset this is the first member (the spline vertex tool), so
                            // the tree selects that member node rather than the toolset node.
                            StreamLineTool firstTool = (StreamLineTool)newTools[0];

                            ToolTreeNode firstNode = (ToolTreeNode)tool_node_table[firstTool];

                            if (firstNode != null)
                            {
                                treeView1.SelectedNode = firstNode;
                                firstNode.EnsureVisible();

                            }

                            if (onToolContentsChanged != null)
                            {
                                onToolContentsChanged(this);
                            }


                        }//newTools.Count > 0
                    }
                    
                    // Runs after both a confirmed and a cancelled options dialog.
                    AbstractGraphicWindow.SetFormTopMost(this);
                }

                /// <summary>
                /// Binds the key combination given by short key names to the selected tool, or to
                /// the first member of a selected toolset, after checking it against every other
                /// tool's keys. Returns false only when the user declines the clash dialog; in
                /// every other case modified is set and true is returned, even when no tool was
                /// found.
                /// </summary>
                private bool SetKeyCombo(ArrayList strKeys)
                {
                    StreamLineTool t1 = selectedTool;

                    // With no selected tool, a selected toolset node stands for its first member,
                    // and the member's representingOperation then links back to the parent.
                    if (t1 == null && treeView1.SelectedNode != null && ((ToolTreeNode)treeView1.SelectedNode).IsChildGroupNode)
                    {
                        t1 = (StreamLineTool)((ToolTreeNode)treeView1.SelectedNode).tool.representingOperations[0];

                    }

                    if (t1 != null)
                    {
                        ArrayList vKeys = new ArrayList();

                        // Short names with no matching key are skipped, so an all-unknown list
                        // becomes an empty key list, which skips the clash check and clears the
                        // tool's keys.
                        foreach (string key in strKeys)
                        {
                            LanlaNor.KeyboardControler.ReferenceKey rk = KeyboardControler.GetKeyFromShortName(key);

                            if (rk != null)
                            {
                                vKeys.Add(rk.key);

                            }

                        }

                        ArrayList contradictTools = new ArrayList();

                        if (vKeys.Count > 0)
                        {
                            // arTools is a list of tool lists; every tool in each is compared
                            // except the target tool and its toolset parent, which carry the same
                            // keys.
                            foreach (ArrayList ar in arTools)
                            {
                                foreach (ITool t in ar)
                                {

                                    if (t != t1 && t != t1.representingOperation)
                                    {
                                        bool contradict = false;

                                        ArrayList ks = t.GetHotKeys();

                                        // Two combinations clash when they have the same count and
                                        // every new key is among the other tool's keys. For
                                        // example, Ctrl+Shift+A clashes with Shift+Ctrl+A, while
                                        // Ctrl+A against Ctrl+Shift+A has different counts and
                                        // passes.
                                        if (vKeys.Count == ks.Count)
                                        {
                                            contradict = true;

                                            foreach (Keys key in vKeys)
                                            {
                                                if (!ks.Contains(key))
                                                {
                                                    contradict = false;

                                                    break;

                                                }

                                            }

                                        }

                                        if (contradict)
                                        {
                                            contradictTools.Add(t);

                                        }

                                    }//if (t != t1 && t != t1.representingOperation)

                                }//foreach (ITool t in ar)

                            }//foreach (ArrayList ar in arTools)

                        }//If

                        // The message lists each clashing tool as "group  >  tool" on its own
                        // line.
                        if (contradictTools.Count > 0)
                        {
                            string msg = "The key combination has been used by the following tools:\r\n\r\n";

                            foreach (ITool t in contradictTools)
                            {
                                msg += t.GetGroupName() + "  >  " + t.GetToolName() + "\r\n";

                            }

                            HotKeyContradictInfoDialog form = new HotKeyContradictInfoDialog(msg, graphicWindow);

                            // Any result other than OK leaves the tool's keys unchanged and
                            // returns false before modified is set.
                            if (DialogResult.OK != graphicWindow.ShowDialog(form))
                            {
                                return false;

                            }

                        }//if (contradictTools.Count > 0)

                        // A member and its toolset parent get the same key list, so the parent's
                        // keys follow whichever member was set last.
                        t1.SetHotKeys(vKeys);

                        if (t1.representingOperation != null)
                        {
                            t1.representingOperation.SetHotKeys(vKeys);

                        }

                        this.OnHotKeyChanged();

                        if (this.onToolNameChanged != null)
                        {
                            this.onToolNameChanged(this);
                        }

                    }

                    this.modified = true;

                    return true;
                }

                /// <summary>
                /// Keeps the trimmed text as it was on entry so LostFocus can tell whether the name
                /// was edited.
                /// </summary>
                private void txtToolName_GotFocus(object sender, EventArgs e)
                {
                    txtToolNameFocused = true;

                    toolNameSave = this.txtToolName.Text.Trim();

                }

                /// <summary>
                /// Commits or reverts a rename when the name box loses focus; focus is moved away
                /// on Return or Tab and by the OK, Cancel and close handlers, which makes this the
                /// single commit point for names.
                /// </summary>
                private void txtToolName_LostFocus(object sender, EventArgs e)
                {
                    string tName = this.txtToolName.Text.Trim();

                    // A selected single tool takes any non-empty changed name; the list view row,
                    // the internal and in-hold names and the description text are updated
                    // together.
                    if (this.selectedTool != null)
                    {
                        if (toolNameSave != tName)
                        {
                            bool nameChanged = false;

                            if (tName != string.Empty)
                            {
                                bool nameExist = false;

                                if (!nameExist)
                                {
                                    ListViewItem lvi = (ListViewItem)this.tool_listViewItem_table[this.selectedTool];

                                    lvi.Text = tName;

                                    this.selectedTool.toolNameInternal = this.selectedTool.toolNameInHold = tName;

                                    // The description is rebuilt from in-hold data, so the in-hold
                                    // name must be set on the line above first.
                                    this.txtToolDescription.Text = this.selectedTool.GetFixedFunctionHelpStringFromInHoldData();

                                    nameChanged = true;

                                    this.selectedTool.SetUserToolFromSettings(true, false);

                                    // Every tool node re-reads its text, since a renamed tool may
                                    // appear in more than one node, such as a toolset member.
                                    foreach (object n in GetAllToolNodes())
                                    {
                                        ((ToolTreeNode)n).UpdateText();

                                    }

                                    if (onToolNameChanged != null)
                                    {
                                        onToolNameChanged(this);

                                    }

                                    this.modified = true;

                                }

                            }//tName != ""

                            // An emptied box is refilled with the tool's in-hold name, so a tool
                            // cannot end up with an empty name.
                            if (!nameChanged)
                            {
                                this.txtToolName.Text = this.selectedTool.toolNameInHold;

                            }

                        }//if (toolNameSave != tName)

                    }
                    else
                    {
                        // With no selected tool, only a toolset node can be renamed; any other
                        // selection just clears the box.
                        ToolTreeNode node = (ToolTreeNode)treeView1.SelectedNode;

                        if (node != null && node.IsChildGroupNode)
                        {
                            if (toolNameSave != tName)
                            {
                                bool nameChanged = false;

                                if (tName != string.Empty)
                                {
                                    // The new name is checked against the trimmed in-hold names of
                                    // all tools, skipping the toolset's own tool and its members,
                                    // which share its name. For example, renaming to "Move" is
                                    // refused when an unrelated tool's in-hold name is "Move ".
                                    bool existed = false;

                                    foreach (StreamLineTool t in tools)
                                    {
                                        if (t != node.tool && tName == t.toolNameInHold.Trim())
                                        {
                                            if (t.representingOperation == null || t.representingOperation != node.tool)
                                            {
                                                existed = true;

                                                break;

                                            }

                                        }

                                    }//foreach (StreamLineTool t in tools)

                                    if (!existed)
                                    {
                                        nameChanged = true;

                                        // The trimmed text is stored here, the same text the
                                        // uniqueness test above compared.
                                        node.tool.toolNameInHold = node.tool.toolNameInternal = tName;

                                        foreach (object n in GetAllToolNodes())
                                        {
                                            ((ToolTreeNode)n).UpdateText();

                                        }

                                    }

                                }

                                // On an empty or clashing name the box shows the toolset's current
                                // internal name again.
                                if (!nameChanged)
                                {
                                    this.txtToolName.Text = node.tool.toolNameInternal;

                                }

                            }//if (toolNameSave != tName)

                        }
                        else
                        {
                            this.txtToolName.Text = string.Empty;
                        }

                    }

                    // Cleared last so the OK, Cancel and closing handlers no longer see the box as
                    // being edited.
                    txtToolNameFocused = false;

                }

                /// <summary>
                /// Return or Tab moves focus to the tree, which fires LostFocus and commits the
                /// name; Keys.Return and Keys.Enter are the same value.
                /// </summary>
                private void txtToolName_KeyDown(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                    {
                        treeView1.Focus();
                    }

                }

                /// <summary>
                /// Applies all changes after confirmation: group settings are collected into the
                /// engine, settings and hot keys are saved, and the form closes with OK.
                /// </summary>
                protected override void btnOK_Click(object sender, EventArgs e)
                {
                    // While the name box is being edited, the click only moves focus away so the
                    // pending rename is committed; the user must click again to apply.
                    if (txtToolNameFocused || txtToolName.Focused)
                    {
                        listViewTools.Focus();

                        return;

                    }

                    if (DialogResult.Yes == MessageBox.Show("Are you sure you want to apply the changes made?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // Group settings are collected from the tree before SaveSettings runs.
                        modelDesigner.streamLineEngine.strToolGroups = CollectGroupSettings();

                        SaveSettings(true, true);

                        modelDesigner.graphicWindow.SaveHotKeySettings();

                        this.DialogResult = DialogResult.OK;

                        this.Close();


                    }
                }


                /// <summary>
                /// Same focus guard as OK, then every tool is restored from its saved state before
                /// the form closes with Cancel.
                /// </summary>
                protected override void btnCancel_Click(object sender, EventArgs e)
                {
                    if (txtToolNameFocused || txtToolName.Focused)
                    {
                        listViewTools.Focus();

                        return;

                    }

                    CancelChanges();

                    DialogResult = DialogResult.Cancel;

                    Close();
                    
                }

                /// <summary>
                /// Decides whether the form may close and whether to keep or discard unsaved
                /// changes; closing during an import skips all of it, including the base handler.
                /// </summary>
                protected override void ToolCustomizeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                {
                    // A selected toolset node takes precedence over the selected tool as the tool
                    // remembered on exit.
                    toolSavedOnExit = selectedTool;

                    ToolTreeNode node = (ToolTreeNode)treeView1.SelectedNode;

                    if (node != null && node.IsChildGroupNode)
                    {
                        toolSavedOnExit = node.tool;

                    }

                    if (!closingOnImporting)
                    {
                        // An open label edit is ended and the close is cancelled, so the user
                        // stays in the dialog with the edit finished.
                        if (treeView1.LabelEdit)
                        {
                            treeView1.LabelEdit = false;

                            treeView1.Focus();

                            e.Cancel = true;

                        }
                        else if (txtToolNameFocused || txtToolName.Focused)
                        {
                            // As in OK and Cancel, focus leaves the name box to commit the rename,
                            // and the close is cancelled.
                            listViewTools.Focus();

                            e.Cancel = true;

                        }
                        else if (modified)
                        {
                            // Yes saves exactly as OK does, Cancel keeps the form open, and No
                            // discards changes through CancelChanges.
                            DialogResult confirm = MessageBox.Show("Settings has been changed, do you want to keep the changes?", "StreamLine Tool Customizing", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                            if (confirm == DialogResult.Yes)
                            {
                                modelDesigner.streamLineEngine.strToolGroups = CollectGroupSettings();

                                SaveSettings(true, true);

                                modelDesigner.graphicWindow.SaveHotKeySettings();

                                DialogResult = DialogResult.OK;


                            }
                            else if (confirm == DialogResult.Cancel)
                            {
                                e.Cancel = true;

                            }
                            else
                            {
                                CancelChanges();
                            }

                        }

                        // Listeners are told about tool changes on every close that goes ahead,
                        // whether changes were kept or discarded.
                        if (!e.Cancel && onToolContentsChanged != null)
                        {
                            onToolContentsChanged(this);

                        }

                        base.ToolCustomizeForm_Closing(sender, e);
                    }
                }

                /// <summary>
                /// Puts every tool back into the state saved at the start of the session and keeps
                /// each toolset parent and its members in step on name, mouse button and hot keys;
                /// the engine gets back its original tool list, then settings are saved.
                /// </summary>
                private void CancelChanges() 
                {

                    foreach (StreamLineTool slt in toolsOriginal)
                    {
                        slt.RestoreFromSavedStreamLineStates();
                        
                        // For a toolset parent, each member is restored and its values are copied
                        // up; after the loop the parent holds the last member's name, button and
                        // keys.
                        if (slt.representingOperations != null)
                        {
                            foreach (StreamLineTool slt1 in slt.representingOperations)
                            {
                                slt1.RestoreFromSavedStreamLineStates();

                                slt.toolNameInternal = slt1.toolNameInternal;

                                slt.mouseButton = slt1.mouseButton;

                                // A new list is built so the parent never shares a key list object
                                // with a member.
                                slt.hotKeys = new ArrayList();

                                foreach (Keys key in slt1.hotKeys) 
                                {
                                    slt.hotKeys.Add(key);
                                }

                                slt1.UpdateOnHotkeyChanged();


                            }

                        }
                        else if (slt.representingOperation != null) 
                        {
                            // For a member, its restored values are pushed up to its parent in the
                            // same way.
                            slt.representingOperation.toolNameInternal = slt.toolNameInternal;

                            slt.representingOperation.mouseButton = slt.mouseButton;

                            slt.representingOperation.hotKeys = new ArrayList();

                            foreach (Keys key in slt.hotKeys)
                            {
                                slt.representingOperation.hotKeys.Add(key);
                            }


                        }

                        slt.UpdateOnHotkeyChanged();

                    }

                    // The static viewport tool is put back as well, since it lies outside the
                    // per-tool saved states.
                    StreamLineTool.ViewPortStreamLineTool = viewPortStreamLineToolOriginal;

                    // The engine takes back the original tool list, so tools created in this
                    // session drop out of it.
                    modelDesigner.streamLineEngine.strlTools = toolsOriginal;

                    // Called with different arguments from the OK path, which passes true for
                    // both.
                    SaveSettings(true, false);

                }

                /// <summary>
                /// Resets every tool in the dialog's list to its defaults after confirmation and
                /// applies the result to each user tool before refreshing the panel.
                /// </summary>
                protected override void btnReset_Click(object sender, EventArgs e)
                {
                    if (DialogResult.Yes == MessageBox.Show("Are you sure your want to reset all StreamLine tools to its default settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        modified = true;

                        foreach (StreamLineTool slt in tools)
                        {
                            // ResetTool runs before SetUserToolFromSettings, so each tool is
                            // applied from its reset values.
                            ResetTool(slt);

                            slt.SetUserToolFromSettings(true, false);

                        }


                        UpdateContentsFromSelectedTool();
                    }
                }

                protected override void btnResetSelected_Click(object sender, EventArgs e)
                {
                    // With no selected tool, the confirmation box is never shown.
                    if (selectedTool != null && DialogResult.Yes == MessageBox.Show("Are you sure your want to reset the selected StreamLine tool to its default settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        modified = true;

                        ResetTool(selectedTool);

                        selectedTool.SetUserToolFromSettings(true, false);

                        UpdateContentsFromSelectedTool();

                    }

                }

                /// <summary>
                /// Writes the current tool settings to a chosen XML file through the save callback,
                /// then closes the form with OK.
                /// </summary>
                protected override void btnExport_Click(object sender, EventArgs e)
                {
                    string strlExt = ".xml";

                    // The suggested file name is the product name followed by
                    // "_StreamLineToolSettings", in the document app data folder, filtered to .xml
                    // files.
                    MySaveFileDialog sfd = new MySaveFileDialog(true, AbstractGraphicWindow.ProdName + "_StreamLineToolSettings", this.graphicWindow, null, true, AnimationDesignForm.GetDocumentAppDataFolderPath(), strlExt + " files (*" + strlExt + ")|*" + strlExt, 0, false);

                    if (sfd.ShowMyDialog() == DialogResult.OK)
                    {
                        // The chosen name is passed through AnimationStorer.CorrectFileName with
                        // the .xml extension before it is stored and used.
                        base.FileName = AnimationStorer.CorrectFileName(sfd.FileName, strlExt);

                        base.Exporting = true;

                        if (saveStreamlineToolSettings != null)
                        {
                            // The two flags passed here are the reverse of the import call.
                            saveStreamlineToolSettings(base.FileName, true, false);

                        }

                        // This close is not an import, so the closing handler still runs its
                        // checks and may ask about unsaved changes.
                        this.DialogResult = DialogResult.OK;

                        this.Close();


                    }

                }

                /// <summary>
                /// Loads tool settings from a chosen XML file through the same callback with the
                /// import flags, then closes the form.
                /// </summary>
                protected override void btnImport_Click(object sender, EventArgs e)
                {
                    MyOpenFileDialog ofd = new MyOpenFileDialog(true, this.graphicWindow, null, true, AnimationDesignForm.GetDocumentAppDataFolderPath(), "Xml files (*.xml)|*.xml", 0, false, false);

                    if (DialogResult.OK == ofd.ShowMyDialog())
                    {
                        FileName = ofd.FileName;

                        Importing = true;

                        // Cleared before the callback so an import does not count as an unsaved
                        // edit.
                        modified = false;

                        if (saveStreamlineToolSettings != null)
                        {
                            saveStreamlineToolSettings(ofd.FileName, false, true);

                        }

                        // Set just before Close so the closing handler skips its prompts, the
                        // cancel paths and the base handler for this close.
                        closingOnImporting = true;


                        this.Close();
                    }

                }

            }
        }



    }
}
