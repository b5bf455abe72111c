using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived
            {
                /// <summary>The dialog editing the StreamLine tools of the designer.</summary>
                public StreamLineToolsCustomizeFormDerived(ModelDesigner modelDesigner, FrontOperationForm parentForm)
                    : base(modelDesigner.graphicWindow, parentForm)
                {
                    this.modelDesigner = modelDesigner;
                    // The tool list, the viewport tool and each tool's states as the dialog opens,
                    // which CancelChanges puts back.
                    toolsOriginal = new ArrayList(tools);
                    viewPortStreamLineToolOriginal = StreamLineTool.ViewPortStreamLineTool;
                    foreach (StreamLineTool slt in tools)
                    {
                        slt.SaveStreamLineStates();
                    }
                    // The list stays hidden (the tree shows the tools); under Mono, EnsureVisible on a
                    // hidden list scrolls past its scroll bar's range and throws, so it does not scroll.
                    listViewTools.Scrollable = false;
                    btnNew.Click += new System.EventHandler(btnNew_Click);
                    treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
                    txtToolName.GotFocus += new System.EventHandler(txtToolName_GotFocus);
                    txtToolName.LostFocus += new System.EventHandler(txtToolName_LostFocus);
                    treeView1.AfterLabelEdit += new NodeLabelEditEventHandler(treeView1_AfterLabelEdit);
                    btnSetHotkey.Click += new System.EventHandler(btnSetHotkey_Click);
                    // The settings panel: each row's Set and X buttons, and every check box.
                    for (int i = 0; i < btnSetMBFunctions.Length; i++)
                    {
                        btnSetMBFunctions[i].Click += new System.EventHandler(btnSetMBFunction_Click);
                        btnRemoveMBFunctions[i].Click += new System.EventHandler(btnRemoveMBFunction_Click);
                    }
                    for (int i = 0; i < btnSets.Length; i++)
                    {
                        btnSets[i].Click += new System.EventHandler(btnSet_Click);
                        btnRemoves[i].Click += new System.EventHandler(btnRemove_Click);
                    }
                    foreach (CheckBox cbx in new CheckBox[] { cbxNMBActionEnabled, cbxUserActionEnabled, cbxActivateNMBActionOnActivated, cbxCanOpenWhenVisualTooOn,
                        cbxCanOpenOnlyWhenRetopoToolOn, cbxAllowTappedToStayLive, cbxAllowDynamicTappedToStayLive, cbxAllowEventActionOnHighlighted })
                    {
                        cbx.CheckedChanged += new System.EventHandler(cbxUserActionEnabled_CheckedChanged);
                    }
                    foreach (CheckBox cbx in cbxOptions)
                    {
                        cbx.CheckedChanged += new System.EventHandler(cbxUserActionEnabled_CheckedChanged);
                    }
                    PopulateToolListContents();
                }

                /// <summary>
                /// Fills the tree and the (hidden) list with the engine's tools: the groups as the
                /// engine keeps them (strToolGroups), each tool under the group of its second group
                /// name, and the members of a toolset under one node of the toolset tool. The
                /// settings the dialog edits start from the applied ones.
                /// </summary>
                private void PopulateToolListContents()
                {
                    Hashtable grp_node_table = new Hashtable();
                    foreach (StreamLineToolGroup grp in modelDesigner.streamLineEngine.strToolGroups)
                    {
                        grp_node_table[grp] = new ToolTreeNode(grp.name, null);
                    }
                    foreach (StreamLineToolGroup grp in modelDesigner.streamLineEngine.strToolGroups)
                    {
                        ToolTreeNode parent = grp.parent != null ? (ToolTreeNode)grp_node_table[grp.parent] : null;
                        (parent != null ? parent.Nodes : treeView1.Nodes).Add((ToolTreeNode)grp_node_table[grp]);
                    }

                    foreach (StreamLineTool slt in tools)
                    {
                        slt.PopulateCutomInHoldData();

                        // A node to place in its group: the tool's own, or a toolset's, which is made
                        // with its first member and holds them all.
                        ToolTreeNode placed = null;
                        ToolTreeNode node = (ToolTreeNode)tool_node_table[slt];
                        if (node == null)
                        {
                            node = placed = new ToolTreeNode(null, slt);
                            tool_node_table[slt] = node;
                            node_tool_table[node] = slt;
                        }
                        if (slt.representingOperation != null)
                        {
                            StreamLineTool set = (StreamLineTool)slt.representingOperation;
                            ToolTreeNode setNode = (ToolTreeNode)tool_node_table[set];
                            placed = null;
                            if (setNode == null)
                            {
                                setNode = placed = new ToolTreeNode(null, set);
                                tool_node_table[set] = setNode;
                                node_tool_table[setNode] = set;
                            }
                            setNode.Nodes.Add(node);
                        }

                        if (placed != null)
                        {
                            // A group named by the tool but kept by no group setting is made at the root.
                            ToolTreeNode groupNode = null;
                            if (slt.secondGroupName != null && slt.secondGroupName.Trim() != string.Empty)
                            {
                                foreach (ToolTreeNode gn in GetAllGroupNodes())
                                {
                                    if (gn.Text == slt.secondGroupName)
                                    {
                                        groupNode = gn;
                                        break;
                                    }
                                }
                                if (groupNode == null)
                                {
                                    groupNode = new ToolTreeNode(slt.secondGroupName, null);
                                    treeView1.Nodes.Add(groupNode);
                                }
                            }
                            (groupNode != null ? groupNode.Nodes : treeView1.Nodes).Add(placed);
                        }

                        ListViewItem lvi = new ListViewItem(slt.toolNameInternal);
                        lvi.SubItems.Add(slt.elementType.ToString());
                        lvi.SubItems.Add(slt.GetHotKeyString(false));
                        if (slt.isUserAddedStreamLineTool)
                        {
                            lvi.ForeColor = userToolColor;
                        }
                        listViewTools.Items.Add(lvi);
                        tool_listViewItem_table[slt] = lvi;
                    }

                    SortNodes();
                }

                /// <summary>The tool the dialog was opened for, or the one selected when it last closed, is selected.</summary>
                protected override void ToolCustomizeForm_Load(object sender, System.EventArgs e)
                {
                    base.ToolCustomizeForm_Load(sender, e);
                    if (toolSavedOnExit != null && tool_node_table[toolSavedOnExit] != null)
                    {
                        treeView1.SelectedNode = (TreeNode)tool_node_table[toolSavedOnExit];
                        treeView1.SelectedNode.EnsureVisible();
                    }
                    toolSavedOnExit = null;
                }

                /// <summary>
                /// Opens the key layout dialog for the selected tool (a toolset's first member);
                /// SetKeyCombo, called back from it, checks the keys against every tool and sets them.
                /// </summary>
                private void btnSetHotkey_Click(object sender, System.EventArgs e)
                {
                    StreamLineTool t1 = selectedTool;
                    if (t1 == null && treeView1.SelectedNode != null && ((ToolTreeNode)treeView1.SelectedNode).IsChildGroupNode)
                    {
                        t1 = (StreamLineTool)((ToolTreeNode)treeView1.SelectedNode).tool.representingOperations[0];
                    }
                    if (t1 != null)
                    {
                        arTools = new ArrayList();
                        ((AnimationDesignGraphicWindow)graphicWindow).RetrieveAllTools(arTools);
                        KeyLayoutFormDerived keyboard = new KeyLayoutFormDerived(null, new ArrayList(), arTools, graphicWindow, null);
                        keyboard.setKeyCombo = this.SetKeyCombo;
                        this.TopMost = false;
                        graphicWindow.ShowDialog(keyboard);
                        AbstractGraphicWindow.SetFormTopMost(this);
                        arTools.Clear();
                    }
                }

                /// <summary>The tree's Rename Group item edits the selected group's label (treeView1_AfterLabelEdit takes it).</summary>
                protected override void renameToolStripMenuItem_Click(object sender, System.EventArgs e)
                {
                    ToolTreeNode node = (ToolTreeNode)treeView1.SelectedNode;
                    if (node != null && node.IsPureGroupNode)
                    {
                        treeView1.LabelEdit = true;
                        node.BeginEdit();
                    }
                }

                /// <summary>The tree and the list show the tools' new keys.</summary>
                public override void OnHotKeyChanged()
                {
                    foreach (ToolTreeNode node in GetAllToolNodes())
                    {
                        node.UpdateText();
                    }
                    foreach (StreamLineTool slt in tool_listViewItem_table.Keys)
                    {
                        ((ListViewItem)tool_listViewItem_table[slt]).SubItems[2].Text = slt.GetHotKeyString(false);
                    }
                }

                private void btnNew_Click(object sender, System.EventArgs e)
                {
                    CreateNewTool();
                }

                protected override void btnNewGroup_Click(object sender, System.EventArgs e)
                {
                    CreateNewGroup();
                }

                protected override void newGroupToolStripMenuItem_Click(object sender, System.EventArgs e)
                {
                    CreateNewGroup();
                }

                protected override void newToolToolStripMenuItem_Click(object sender, System.EventArgs e)
                {
                    CreateNewTool();
                }
            }
        }
    }
}
