/*
 * Provides the tool-tree behaviour for two dialogs: one where tools and their groups are arranged,
 * and one where a single basic tool is picked. In the arranging dialog, ToolTreeNode tells node
 * kinds apart by its tool. Label editing renames only nodes without a tool and passes the new name
 * down to the tools beneath. The mouse handlers record a drag candidate; DragOver marks the drop
 * target through the tree's selection, and DragDrop reads that selection back as the target, moves
 * the node, re-sorts and sets the modified flag. The nested picker dialog builds a tree and a
 * stacked control panel from strlBasicTools, keeps them in step through two inverse hashtables,
 * and remembers the last closed choice in static fields.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;
using System.Drawing;
#pragma warning disable IDE0028, IDE1006

namespace LanlaNor.AnimationDesign
{
    /**
     * @if English
     * The official class of ModelDesigner.
     * 
     * ModelDesigner class defines operations of basic modeling tools.
     * 
     * @else
     * ModelDesigner 的官方类。
     * 
     * ModelDesigner 类定义了三维建模的基本操作工具。
     * 
     * @endif
     * 
     * @ingroup NMBS_API_Described
     */
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived : StreamLineToolsCustomizeForm
            {
                #region Hearing methods
                /// <summary>
                /// Collects every node that carries a tool, walking depth-first from each root of
                /// treeView1 so that a parent comes before its children; pure group nodes are
                /// visited but not added.
                /// </summary>
                private ArrayList GetAllToolNodes()
                {
                    ArrayList list = new ArrayList();

                    foreach (ToolTreeNode node in this.treeView1.Nodes)
                    {
                        this.GetToolNodes(node, list);
                    }

                    return list;
                }

                /// <summary>
                /// Adds node when it has a tool and then recurses into every child, so a child
                /// group node and all of its members end up in nodes.
                /// </summary>
                private void GetToolNodes(ToolTreeNode node, ArrayList nodes)
                {
                    if (!node.IsPureGroupNode)
                    {
                        nodes.Add(node);
                    }

                    foreach (ToolTreeNode n in node.Nodes)
                    {
                        this.GetToolNodes(n, nodes);
                    }
                }
                #endregion

                #region Label edit
                /// <summary>
                /// Runs when an in-place label edit ends. Only a pure group node may take a new
                /// name, and the name must be non-blank and not already used by a group. The
                /// accepted name is then pushed into the tools filed under the group.
                /// </summary>
                private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
                {
                    // Label editing is switched off on every exit path, including each cancel
                    // below, so any further edit has to be enabled again.
                    this.treeView1.LabelEdit = false;

                    // WinForms passes a null Label when the text was left unchanged;
                    // whitespace-only names are refused as well, and the old text stays.
                    if (e.Label == null || e.Label.Trim() == string.Empty)
                    {
                        e.CancelEdit = true;
                        return;
                    }

                    ToolTreeNode node = (ToolTreeNode)e.Node;
                    // Tool nodes and child group nodes keep the text that UpdateText generates, so
                    // renaming them is cancelled.
                    if (!node.IsPureGroupNode)
                    {
                        e.CancelEdit = true;
                        return;
                    }

                    string text = e.Label.Trim();

                    ArrayList allGroupNodes = this.GetAllGroupNodes();
                    ArrayList allToolNodes = this.GetAllToolNodes();

                    // Comparison is on trimmed text, so renaming a group to " Mesh " is refused
                    // when a group "Mesh" already exists.
                    foreach (TreeNode n in node.IsPureGroupNode ? allGroupNodes : allToolNodes)
                    {
                        if (n.Text.Trim() == text)
                        {
                            e.CancelEdit = true;
                            return;
                        }
                    }

                    #region group

                    #region For child group node

                    // Only direct children that carry a tool, together with their own children,
                    // get the new name; this covers plain tool nodes and the members of a child
                    // group, while nested pure groups are left alone.
                    foreach (ToolTreeNode n in node.Nodes)
                    {
                        if(!n.IsPureGroupNode)
                        {
                            n.tool.secondGroupNameInHold = text;

                            foreach (ToolTreeNode child in n.Nodes)
                            {
                                child.tool.secondGroupNameInHold = text;
                            }
                        }
                    }

                    #endregion

                    #endregion

                    this.modified = true;
                }
                #endregion

                #region Drag
                /// <summary>
                /// A hit counts only inside the node's label rectangle (Bounds); a click elsewhere
                /// on the row is handled as a click on empty space.
                /// </summary>
                protected void treeView1_MouseDown(object sender, MouseEventArgs e)
                {
                    ToolTreeNode node = (ToolTreeNode)this.treeView1.GetNodeAt(e.X, e.Y);
                    if (node != null && !node.Bounds.Contains(e.X, e.Y))
                    {
                        node = null;
                    }

                    if (node == null)
                    {
                        // A left click on empty space clears the selection and runs the
                        // AfterSelect handler directly with null arguments, so the dialog also
                        // reacts to the cleared state.
                        if (e.Button == MouseButtons.Left)
                        {
                            this.treeView1.SelectedNode = null;
                            this.treeView1_AfterSelect(null, null);
                        }
                    }
                    else if (this.treeView1.SelectedNode != node && e.Button != MouseButtons.Left)
                    {
                        // Other buttons select the node under the pointer here; for a left click
                        // the tree does its own selecting.
                        this.treeView1.SelectedNode = node;
                    }

                    // Every left press records the drag candidate and the press point. Pressing on
                    // empty space stores null, which turns dragging off until the next press.
                    if (e.Button == MouseButtons.Left)
                    {
                        this.dragNode = node;
                        this.dragNodeCapturedPt = new Point(e.X, e.Y);
                    }
                }

                /// <summary>
                /// Starts a move drag once the left button is held and the pointer has gone more
                /// than 6 pixels from the press point on either axis. For example, a press at
                /// (10,10) starts the drag at (17,10), since the distance is 7, but not at (16,10).
                /// Nodes whose parent is a child group never start a drag.
                /// </summary>
                protected void treeView1_MouseMove(object sender, MouseEventArgs e)
                {
                    if (e.Button != MouseButtons.Left)
                    {
                        // Any move without the left button clears the candidate, so a press whose
                        // release was missed does not start a drag later.
                        this.dragNode = null;
                    }

                    if (e.Button == MouseButtons.Left && this.dragNode != null)
                    {
                        if (this.dragNode.Parent == null || !((ToolTreeNode)this.dragNode.Parent).IsChildGroupNode)
                        {
                            if (Math.Abs(this.dragNodeCapturedPt.X - e.X) > 6 || Math.Abs(this.dragNodeCapturedPt.Y - e.Y) > 6)
                            {
                                // DoDragDrop does not return until the drag has ended, so DragOver
                                // and DragDrop run during this call.
                                this.treeView1.DoDragDrop(this.dragNode, DragDropEffects.Move);
                            }
                        }
                    }
                }

                protected void treeView1_MouseUp(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        this.dragNode = null;
                    }
                }

                /// <summary>
                /// Only drags that began in this tree, where dragNode is set, get an effect; for
                /// those, only ToolTreeNode data allows Move.
                /// </summary>
                protected void treeView1_DragEnter(object sender, DragEventArgs e)
                {
                    if (this.dragNode == null)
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
                /// Chooses the drag effect and shows the drop target by making it the tree's
                /// selected node. treeView1_DragDrop later reads the selection back as the target,
                /// where null means the root level. The same rules as the drop are applied here, so
                /// the shown effect matches what the drop will do.
                /// </summary>
                protected void treeView1_DragOver(object sender, DragEventArgs e)
                {
                    if (this.dragNode == null)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    if (this.dragNode.Parent != null && ((ToolTreeNode)this.dragNode.Parent).IsChildGroupNode)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    if (!e.Data.GetDataPresent(typeof(ToolTreeNode)))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    TreeView tree = this.treeView1;
                    ToolTreeNode draggedNode = (ToolTreeNode)e.Data.GetData(typeof(ToolTreeNode));

                    // scroll the tree at most every 0.3 seconds
                    bool scrollAllowed = false;
                    // dragOverTimeSave keeps the time of the last scroll step and is updated only
                    // when a new step is allowed.
                    float time = DXUtil.Timer(DirectXTimer.GetApplicationTime);
                    if (time - this.dragOverTimeSave > 0.3f)
                    {
                        scrollAllowed = true;
                        this.dragOverTimeSave = time;
                    }

                    // Drag event coordinates are in screen space, so they are converted to tree
                    // client coordinates before the hit test.
                    Point pt = tree.PointToClient(new Point(e.X, e.Y));
                    ToolTreeNode hitNode = (ToolTreeNode)tree.GetNodeAt(pt);

                    // Over empty tree space, a nested node may move up to the root level, while a
                    // node already at root gets None.
                    if (hitNode == null)
                    {
                        tree.SelectedNode = null;
                        if (draggedNode.Parent != null)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                        return;
                    }

                    ToolTreeNode targetNode = null;
                    // When the pointer is within one item height of the top or bottom edge, the
                    // neighbouring visible node becomes the target and is scrolled into view. For
                    // example, with ItemHeight 16 and a client height of 200, a pointer at y=190
                    // leaves 10 < 16, so the next visible node is used.
                    if (scrollAllowed)
                    {
                        if (pt.Y < tree.ItemHeight)
                        {
                            targetNode = (ToolTreeNode)hitNode.PrevVisibleNode;
                        }
                        else if (tree.ClientSize.Height - pt.Y < tree.ItemHeight)
                        {
                            targetNode = (ToolTreeNode)hitNode.NextVisibleNode;
                        }

                        if (targetNode != null)
                        {
                            targetNode.EnsureVisible();
                        }
                    }

                    if (targetNode == null)
                    {
                        targetNode = hitNode;
                    }

                    // Root-level tool nodes are not containers, so dropping one root node onto
                    // another root tool node is refused.
                    if (draggedNode.Parent == null && targetNode.Parent == null && !targetNode.IsPureGroupNode)
                    {
                        tree.SelectedNode = null;
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // Pointing at a member resolves to its enclosing group: a tool goes to its
                    // parent, and a child group, or a tool inside one after the first step, goes
                    // on to the child group's parent.
                    if (!targetNode.IsPureGroupNode && targetNode.Parent != null)
                    {
                        targetNode = (ToolTreeNode)targetNode.Parent;
                    }

                    if (targetNode.IsChildGroupNode && targetNode.Parent != null)
                    {
                        targetNode = (ToolTreeNode)targetNode.Parent;
                    }

                    // The target must differ from the dragged node and from its current parent,
                    // and the Contains check on the pair must report false.
                    bool canDrop = false;
                    if (targetNode != draggedNode && targetNode != draggedNode.Parent)
                    {
                        canDrop = !this.Contains(draggedNode, targetNode);
                    }

                    if (canDrop)
                    {
                        // Only a pure group is highlighted as a container; with a cleared
                        // selection, DragDrop adds the node at the root level.
                        if (targetNode.IsPureGroupNode)
                        {
                            tree.SelectedNode = targetNode;
                        }
                        else
                        {
                            tree.SelectedNode = null;
                        }
                        e.Effect = DragDropEffects.Move;
                        return;
                    }

                    tree.SelectedNode = null;
                    // Hovering over a root-level tool while dragging a nested node still allows
                    // Move; the cleared selection makes the drop go to the root.
                    if (!hitNode.IsPureGroupNode && hitNode.Parent == null && draggedNode.Parent != null)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }

                /// <summary>
                /// Repeats the DragOver guards and then moves the node. The target comes only from
                /// the selection that DragOver left behind, not from the drop point.
                /// </summary>
                protected void treeView1_DragDrop(object sender, DragEventArgs e)
                {
                    if (this.dragNode == null)
                    {
                        return;
                    }

                    if (this.dragNode.Parent != null && ((ToolTreeNode)this.dragNode.Parent).IsChildGroupNode)
                    {
                        return;
                    }

                    // The candidate is cleared once the first guards pass, so DragOver refuses
                    // later drags until a new left press.
                    this.dragNode = null;

                    if (!e.Data.GetDataPresent(typeof(ToolTreeNode)))
                    {
                        return;
                    }

                    TreeView tree = this.treeView1;
                    ToolTreeNode draggedNode = (ToolTreeNode)e.Data.GetData(typeof(ToolTreeNode));

                    if (draggedNode.Parent != null && ((ToolTreeNode)draggedNode.Parent).IsChildGroupNode)
                    {
                        return;
                    }

                    ToolTreeNode targetNode = (ToolTreeNode)tree.SelectedNode;
                    bool canDrop = false;
                    if (targetNode != null)
                    {
                        // A pure group target is accepted on the same terms as in DragOver.
                        if (targetNode.IsPureGroupNode && targetNode != draggedNode && targetNode != draggedNode.Parent)
                        {
                            canDrop = !this.Contains(draggedNode, targetNode);
                        }

                        // A root tool target with a nested node being dragged means the node moves
                        // to the root level, matching the fallback in DragOver.
                        if (!targetNode.IsPureGroupNode && targetNode.Parent == null && draggedNode.Parent != null)
                        {
                            canDrop = true;
                        }

                        // This rule comes last and overrides the two above: a root node can never
                        // move onto a root tool.
                        if (draggedNode.Parent == null && targetNode.Parent == null && !targetNode.IsPureGroupNode)
                        {
                            canDrop = false;
                        }
                    }
                    else
                    {
                        tree.SelectedNode = null;
                        canDrop = true;
                    }

                    if (!canDrop)
                    {
                        return;
                    }

                    // The node is detached from its current collection before it is added to the
                    // new one, since a TreeNode can sit in only one collection.
                    if (draggedNode.Parent != null)
                    {
                        draggedNode.Parent.Nodes.Remove(draggedNode);
                    }
                    else
                    {
                        tree.Nodes.Remove(draggedNode);
                    }

                    if (targetNode != null && targetNode.IsPureGroupNode)
                    {
                        targetNode.Nodes.Add(draggedNode);
                    }
                    else
                    {
                        tree.Nodes.Add(draggedNode);
                    }

                    if (draggedNode.Parent != null)
                    {
                        draggedNode.Parent.Expand();
                    }

                    // A moved node with a tool, and each of its direct children, record the new
                    // parent's text as their group name, or null at root. For example, moving a
                    // tool under group "Edit" sets secondGroupNameInHold to "Edit".
                    if (!draggedNode.IsPureGroupNode)
                    {
                        string groupName = null;
                        if (draggedNode.Parent != null)
                        {
                            groupName = draggedNode.Parent.Text;
                        }

                        draggedNode.tool.secondGroupNameInHold = groupName;
                        foreach (ToolTreeNode child in draggedNode.Nodes)
                        {
                            child.tool.secondGroupNameInHold = groupName;
                        }
                    }

                    // Re-sorts the collection that received the node; the parent is null when the
                    // node went to the root level.
                    this.SortNodesOnePass(draggedNode.Parent);
                    tree.SelectedNode = draggedNode;
                    draggedNode.EnsureVisible();
                    this.modified = true;
                }

                static Color userToolColor = Color.Blue;
                /// <summary>
                /// Tree node for the arranging dialog. Its tool decides its kind: no tool means a
                /// pure group, a tool with representingOperations entries means a child group, and
                /// a tool with null or empty representingOperations means a tool node. Each node is
                /// exactly one of the three.
                /// </summary>
                public class ToolTreeNode : TreeNode
                {
                    public StreamLineTool tool;
                    public bool IsPureGroupNode
                    {
                        get { return tool == null; }
                    }

                    public bool IsChildGroupNode
                    {
                        get { return tool != null && tool.representingOperations != null && tool.representingOperations.Count > 0; }
                    }

                    public bool IsToolNode
                    {
                        get
                        {
                            return tool != null &&
                                (tool.representingOperations == null ||
                                   tool.representingOperations.Count == 0);
                        }
                    }

                    /// <summary>
                    /// A child group takes its user-added flag from its first represented
                    /// operation; pure groups are never user tools.
                    /// </summary>
                    public bool IsUserTool
                    {
                        get
                        {
                            if (this.IsToolNode)
                            {
                                return tool.isUserAddedStreamLineTool;
                            }
                            else if (this.IsChildGroupNode)
                            {
                                StreamLineTool t = (StreamLineTool)tool.representingOperations[0];
                                return t.isUserAddedStreamLineTool;
                            }
                            return false;
                        }
                    }

                    /// <summary>
                    /// Returns the tool's representingOperation cast to StreamLineTool, or null
                    /// when there is no tool or no such operation.
                    /// </summary>
                    public StreamLineTool ParentTool
                    {
                        get
                        {
                            if (tool != null && tool.representingOperation != null)
                            {
                                return (StreamLineTool)tool.representingOperation;
                            }

                            return null;
                        }
                    }

                    /// <summary>
                    /// For nodes with a tool, the text passed to base is replaced by the text that
                    /// UpdateText generates. Pure groups keep the given text and use image 0.
                    /// </summary>
                    public ToolTreeNode(string text, StreamLineTool tool)
                        : base(text)
                    {
                        this.tool = tool;
                        if (this.IsToolNode || this.IsChildGroupNode)
                        {
                            this.UpdateText();
                        }
                        else
                        {
                            this.Text = text;
                            this.ImageIndex = 0;
                            this.SelectedImageIndex = 0;
                        }

                        My3DUtil.CreateTreeViewNodeFont(this);
                    }

                    /// <summary>
                    /// Builds the display text and image for nodes with a tool; pure group nodes
                    /// are not touched. A tool node shows its name, its element type in parentheses
                    /// and its hot key string, separated by four spaces. For example, name Move and
                    /// element type Vertex give "Move    (Vertex)    " followed by the hot key.
                    /// Text is assigned only when it differs.
                    /// </summary>
                    public void UpdateText()
                    {
                        if (this.IsToolNode)
                        {
                            string text = this.tool.toolNameInternal + "    (" + tool.elementType.ToString() + ")    " +
                            this.tool.GetHotKeyString(false);

                            if (this.Text != text)
                            {
                                this.Text = text;
                            }

                            if (this.IsUserTool)
                            {
                                // Image pairs for unselected and selected states: user tools use
                                // 5/6 and built-in tools use 2/3.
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
                            // A child group shows the hot key of its first represented operation
                            // after its own name; its image is 4 for user tools and 1 otherwise,
                            // the same whether selected or not.
                            StreamLineTool t = (StreamLineTool)tool.representingOperations[0];

                            string text = this.tool.toolNameInternal + "    " + t.GetHotKeyString(false);

                            if (this.Text != text)
                            {
                                this.Text = text;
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

                public class ToolTreeNodeSortClass : IComparer
                {
                    #region IComparer Members

                    /// <summary>
                    /// Orders nodes by string.Compare on their text, which is culture-sensitive. A
                    /// null argument, or a left node whose parent is a child group, compares equal,
                    /// so members of a child group get no ordering by text.
                    /// </summary>
                    public int Compare(object left, object right)
                    {
                        if (left == null || right == null) { return 0; }

                        ToolTreeNode n_left = (ToolTreeNode)left;
                        ToolTreeNode n_right = (ToolTreeNode)right;

                        if (n_left.Parent != null && ((ToolTreeNode)n_left.Parent).IsChildGroupNode)
                        {
                            return 0;
                        }

                        return string.Compare(n_left.Text, n_right.Text);
                    }

                    #endregion
                }
                #endregion

                /// <summary>
                /// Modal Stream Line
                /// </summary>
                private partial class ModelingStreamLineBasicToolFormDerived : ModelingStreamLineBasicToolForm
                {
                    /// <summary>
                    /// Builds the picker and preselects the tool named by toolGroupName and
                    /// toolName. A null group name falls back to the names saved when the last
                    /// dialog closed. panel2 is moved to the origin and sized to panel1 before
                    /// BuildContents fills it, which then sets its height.
                    /// </summary>
                    public ModelingStreamLineBasicToolFormDerived(ModelDesigner modelDesigner, string toolGroupName, string toolName, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                        : base(graphicWindow, parentForm)
                    {
                        this.modelDesigner = modelDesigner;
                        this.toolGroupName = toolGroupName;
                        this.toolName = toolName;

                        if (this.toolGroupName == null)
                        {
                            this.toolGroupName = toolGroupNamePrev;
                            this.toolName = toolNamePrev;
                        }

                        // set position
                        this.panel2.Location = new Point(0, 0);
                        this.panel2.Size = this.panel1.Size;

                        this.panel2.SendToBack();

                        BuildContents();

                        if (this.cmbxToolGroup.Items.Count > 0)
                        {
                            this.cmbxToolGroup.SelectedIndex = 0;
                        }

                        // Setting null and then the holder again repeats the setter's side
                        // effects. This moves the combo back from index 0 to the selected tool's
                        // group and reselects its tree node.
                        if (SelectedToolControlHolder != null)
                        {
                            ToolControlHolder tmp = SelectedToolControlHolder;
                            SelectedToolControlHolder = null;
                            SelectedToolControlHolder = tmp;
                        }

                        this.SuspendLayout();
                        // The scroll bar takes the static scrollPosPrev, then the controls are
                        // placed and the selected holder is scrolled into view, with layout
                        // suspended meanwhile.
                        vScrollBar1.Value = scrollPosPrev;
                        this.SetControlPosition();
                        this.EnsureVisible();
                        this.ResumeLayout();

                        #region Event Handling

                        // Handlers are attached only after the initial combo, size and scroll
                        // changes, so those setup steps do not run them.
                        this.cmbxToolGroup.SelectedIndexChanged += new EventHandler(cmbxToolGroup_SelectedIndexChanged);
                        panel1.SizeChanged += new EventHandler(panel1_SizeChanged);
                        this.Closing += new CancelEventHandler(ModelingStreamLineBasicToolFormDerived_Closing);

                        #endregion

                    }

                    /// <summary>
                    /// Statics shared by every instance; the closing handler fills the two names,
                    /// and a later dialog created with a null group name reuses them.
                    /// </summary>
                    private static int scrollPosPrev = 0;
                    private static string toolGroupNamePrev = null;
                    private static string toolNamePrev = null;

                    #region Members
                    private ModelDesigner modelDesigner;

                    /// <summary>
                    /// Maps a combo item index to the title holder of that group;
                    /// toolControlHolders lists every holder in build order.
                    /// </summary>
                    private Hashtable groupIndex_tch_table = new Hashtable();
                    private ArrayList toolControlHolders = new ArrayList();
                    /// <summary>
                    /// The setter resets the old holder's control to Silver and paints the new one
                    /// SkyBlue. It then moves the combo to the new holder's group and selects the
                    /// mapped tree node. Assigning null only clears the highlight and leaves the
                    /// tree selection as it is.
                    /// </summary>
                    private ToolControlHolder SelectedToolControlHolder
                    {
                        get
                        {
                            return this.selectedToolControlHolder;
                        }
                        set
                        {
                            if (this.selectedToolControlHolder != null)
                            {
                                this.selectedToolControlHolder.tcc.BackColor = Color.Silver;
                            }

                            this.selectedToolControlHolder = value;
                            if (value != null)
                            {
                                this.selectedToolControlHolder.tcc.BackColor = Color.SkyBlue;
                                this.cmbxToolGroup.SelectedIndex = value.groupIndex;
                                // The tree holds the pick that SelectedTool (OK) reads.
                                this.treeView1.SelectedNode = (TreeNode)this.tool_node_table[value.tool];
                            }
                        }
                    }
                    private ToolControlHolder selectedToolControlHolder;
                    /// <summary>
                    /// margin is the pixel gap between stacked controls, yIncreasement is the last
                    /// step height, and backGroundHeight is panel2's total height set by
                    /// BuildContents.
                    /// </summary>
                    private int margin = 1;
                    private int yIncreasement = 0;
                    private int backGroundHeight = 0;

                    private string toolGroupName;
                    private string toolName;

                    /// <summary>
                    /// Inverse maps between tool nodes and tools. Group nodes appear in neither, so
                    /// a Hashtable lookup for a selected group yields null.
                    /// </summary>
                    private Hashtable node_tool_table = new Hashtable();
                    private Hashtable tool_node_table = new Hashtable();

                    /// <summary>
                    /// Reads the tool from the tree's selected node; with nothing selected, it
                    /// falls back to the tool captured while closing.
                    /// </summary>
                    public StreamLineBasicTool SelectedTool
                    {
                        get
                        {
                            if (this.treeView1.SelectedNode != null)
                            {
                                return (StreamLineBasicTool)this.node_tool_table[this.treeView1.SelectedNode];
                            }

                            return this.selectedToolOnClosing;
                        }
                    }

                    // Mono's tree drops its selected node once the closed dialog's window is gone, so
                    // the tool selected when it closed is kept for the caller.
                    private StreamLineBasicTool selectedToolOnClosing;

                    /// <summary>
                    /// Double-click tracking: the last node pressed, the time of that press, and
                    /// the time of the press before it.
                    /// </summary>
                    private System.Windows.Forms.TreeNode mouseDownNodeSaved = null;
                    private DateTime mouseDownNodeSavedTime;
                    private DateTime mouseDownNodeSavedTime2;
                    private bool mouseDownOnSameNode;

                    private float prevClickTime;
                    private Control prevClickCtrl;
                    #endregion

                    #region Mouse handling
                    /// <summary>
                    /// Closes with OK only while a tool is selected; with a group node or nothing
                    /// selected, OK does nothing.
                    /// </summary>
                    protected override void btnOK_Click(object sender, EventArgs e)
                    {
                        if (this.SelectedTool != null)
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                    }

                    /// <summary>
                    /// On each left press over a node, the previous press time moves into
                    /// mouseDownNodeSavedTime2, and the handler records whether this press hit the
                    /// same node as the last one.
                    /// </summary>
                    protected override void treeView1_MouseDown(object sender, MouseEventArgs e)
                    {
                        TreeNode ht_node = this.treeView1.GetNodeAt(e.X, e.Y);

                        if (e.Button == MouseButtons.Left)
                        {
                            if (ht_node != null)
                            {
                                mouseDownNodeSavedTime2 = mouseDownNodeSavedTime;
                                mouseDownNodeSavedTime = DateTime.Now;

                                if (ht_node != mouseDownNodeSaved)
                                {
                                    mouseDownOnSameNode = false;
                                }
                                else
                                {
                                    mouseDownOnSameNode = true;
                                }

                                mouseDownNodeSaved = ht_node;
                            }
                        }
                        
                    }

                    /// <summary>
                    /// Two presses on the same node act as OK when this release comes less than
                    /// MouseBtnDoubleClickInterval milliseconds after the earlier press. For
                    /// example, with 500 ms, presses at 0 and 300 ms and a release at 350 ms give
                    /// 350 &lt; 500, so OK runs.
                    /// </summary>
                    protected override void treeView1_MouseUp(object sender, MouseEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            if (mouseDownOnSameNode)
                            {
                                if ((DateTime.Now - mouseDownNodeSavedTime2).TotalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval)
                                {
                                    this.btnOK_Click(null, null);
                                }
                            }
                        }
                    }
                    #endregion

                    #region Build Contents
                    /// <summary>
                    /// For each non-empty list, adds a root node named after the first tool's
                    /// groupName. Tools with a non-empty secondGroupName go under sub-group nodes,
                    /// created in the order their names first appear, and the rest go under "Mixed
                    /// Tools". Each tool node shows OptionName plus "(nmb)" when canMapToNMB is
                    /// set, uses images 1/2, and is registered in both maps.
                    /// </summary>
                    private void BuidContentsTreeView()
                    {
                        foreach (ArrayList toollist in modelDesigner.streamLineEngine.strlBasicTools)
                        {
                            if (toollist.Count <= 0)
                            {
                                continue;
                            }

                            TreeNode tnode = new TreeNode(
                                 ((StreamLineBasicTool)toollist[0]).groupName,
                                 0, 0);
                            My3DUtil.CreateTreeViewNodeFont(tnode);
                            this.treeView1.Nodes.Add(tnode);

                            ArrayList subGroupNames = new ArrayList();
                            ArrayList groupedLists = new ArrayList();

                            ArrayList noGroupedTools = new ArrayList();

                            // Starts as a copy of the whole list; grouped tools are removed from
                            // it below, so only ungrouped ones remain.
                            foreach (StreamLineBasicTool t in toollist)
                            {
                                noGroupedTools.Add(t);
                            }

                            foreach (StreamLineBasicTool t in toollist)
                            {
                                if (t.secondGroupName != null && t.secondGroupName != string.Empty)
                                {
                                    // checking of sub group name exists
                                    ArrayList l = null;
                                    // subGroupNames[i] names groupedLists[i]; both lists grow
                                    // together. For example, tools with second groups B, A, B and
                                    // none give sub-nodes B with two tools, A with one, and Mixed
                                    // Tools with one.
                                    for (int i = 0; i < subGroupNames.Count; i++)
                                    {
                                        if ((string)subGroupNames[i] == t.secondGroupName)
                                        {
                                            l = (ArrayList)groupedLists[i];
                                            break;
                                        }
                                    }

                                    if (l == null)
                                    {
                                        l = new ArrayList();
                                        subGroupNames.Add(t.secondGroupName);
                                        groupedLists.Add(l);
                                    }

                                    l.Add(t);
                                    noGroupedTools.Remove(t);
                                }
                            }

                            for (int i = 0; i < subGroupNames.Count; i++)
                            {
                                string stname = ((string)subGroupNames[i]);

                                TreeNode subGroupNode = new TreeNode(
                                    stname, 0, 0);
                                My3DUtil.CreateTreeViewNodeFont(subGroupNode);
                                tnode.Nodes.Add(subGroupNode);

                                foreach (StreamLineBasicTool t in (ArrayList)groupedLists[i])
                                {
                                    TreeNode toolNode = new TreeNode(t.OptionName + "    " + (t.canMapToNMB ? "(nmb)" : ""), 1, 2);
                                    My3DUtil.CreateTreeViewNodeFont(toolNode);
                                    subGroupNode.Nodes.Add(toolNode);

                                    this.node_tool_table[toolNode] = t;
                                    this.tool_node_table[t] = toolNode;
                                }
                            }

                            if (noGroupedTools.Count > 0)
                            {
                                TreeNode ungroupedNode = new TreeNode("Mixed Tools", 0, 0);
                                My3DUtil.CreateTreeViewNodeFont(ungroupedNode);
                                tnode.Nodes.Add(ungroupedNode);

                                foreach (StreamLineBasicTool t in noGroupedTools)
                                {
                                    TreeNode toolNode2 = new TreeNode(t.OptionName + "    " + (t.canMapToNMB ? "(nmb)" : ""), 1, 2);
                                    My3DUtil.CreateTreeViewNodeFont(toolNode2);
                                    ungroupedNode.Nodes.Add(toolNode2);

                                    this.node_tool_table[toolNode2] = t;
                                    this.tool_node_table[t] = toolNode2;

                                }
                            }
                        }

                        if (this.treeView1.Nodes != null && this.treeView1.Nodes.Count > 0)
                        {
                            this.treeView1.Nodes[0].Text = this.treeView1.Nodes[0].Text;
                        }
                    }

                    /// <summary>
                    /// Builds the tree, then stacks one title control and one control per tool for
                    /// each non-empty list into panel2, from y = margin down. groupIndex counts
                    /// only non-empty lists, so it matches the combo index of the group's title.
                    /// With margin 1 and controls 20 high, a group with two tools places controls
                    /// at 1, 22 and 43, ends at y = 64, and gives backGroundHeight 64 + 2 + 10 =
                    /// 76.
                    /// </summary>
                    private void BuildContents()
                    {
                        this.BuidContentsTreeView();

                        ArrayList _toollists = modelDesigner.streamLineEngine.strlBasicTools;

                        int y = this.margin;
                        int groupIndex = 0;
                        foreach (ArrayList toollist in _toollists)
                        {
                            if (toollist.Count <= 0)
                            {
                                continue;
                            }

                            string title = ((StreamLineBasicTool)(toollist[0])).groupName;
                            Color bkColor = Color.White;

                            for (int j = -1; j < toollist.Count; j++)
                            {
                                ToolControlHolder tch = new ToolControlHolder(this);
                                tch.groupIndex = groupIndex;

                                BasicStreamLineToolControl tc;
                                // j == -1 is the extra pass that creates the group's title control
                                // before its tools.
                                if (j == -1) // group
                                {
                                    tc = new BasicStreamLineToolControl();
                                    this.panel2.Controls.Add(tc);
                                    tc.Location = new System.Drawing.Point(
                                        0, y);
                                    tch.tcc = tc;
                                    tch.originalYPos = tc.Location.Y;

                                    tc.SetAsTitleStyle(title, bkColor);

                                    this.cmbxToolGroup.Items.Add(title);
                                    this.groupIndex_tch_table[this.cmbxToolGroup.Items.Count - 1] = tch;
                                }
                                else
                                {
                                    tc = new BasicStreamLineToolControl();
                                    this.panel2.Controls.Add(tc);
                                    tc.Location = new System.Drawing.Point(
                                        0, y);
                                    tch.tcc = tc;
                                    tch.originalYPos = tc.Location.Y;

                                    tch.tool = (StreamLineBasicTool)toollist[j];

                                    // On tool controls, every child except the name label is
                                    // disabled; presses on the label or the control itself go to
                                    // lblOperationName_MouseDown.
                                    foreach (Control c in tc.Controls)
                                    {
                                        if (c != tc.lblOperationName)
                                        {
                                            c.Enabled = false;
                                        }
                                    }

                                    #region Assgin mouse down event listener
                                    tc.lblOperationName.MouseDown +=
                                        new MouseEventHandler(this.lblOperationName_MouseDown);
                                    tc.MouseDown += new MouseEventHandler(this.lblOperationName_MouseDown);
                                    #endregion
                                }


                                tch.SetSelectionEvent();

                                this.toolControlHolders.Add(tch);

                                // Title holders have no tool, so only tool holders can match; if
                                // several match, the last one built stays selected.
                                if (tch.tool != null && tch.tool.groupName == toolGroupName && tch.tool.idName == toolName)
                                {
                                    this.SelectedToolControlHolder = tch;
                                }

                                y += tc.Height + this.margin;

                                this.yIncreasement = tc.Height + this.margin;

                            }

                            groupIndex++;
                        }

                        this.backGroundHeight = y + 2 * this.margin + 10;
                        this.panel2.Height = this.backGroundHeight;
                    }
                    #endregion

                    #region EnsureVisible
                    private void EnsureVisible()
                    {
                        this.EnsureVisible(this.SelectedToolControlHolder);
                    }

                    /// <summary>
                    /// Converts the holder's position into panel1's view. If it is above the view,
                    /// the shift brings its top to a third of panel1's height; if it is below, the
                    /// shift leaves its bottom a third of the height above the bottom edge. The new
                    /// offset is then mapped onto the scroll range and clamped. For example, with
                    /// panel1 height 300, backGroundHeight 900, panel2 at 0 and a 20-high control
                    /// at 400, delta = 300 - 420 - 100 = -220 and per = 220 / 600, about 0.367.
                    /// </summary>
                    private void EnsureVisible(ToolControlHolder tch)
                    {
                        if (tch != null)
                        {
                            int y = tch.tcc.Location.Y + this.panel2.Location.Y;

                            int delta = 0;
                            if (y < 0)
                            {
                                delta = -y + this.panel1.Height / 3;
                            }
                            else if (y + tch.tcc.Height > this.panel1.Height)
                            {
                                delta = this.panel1.Height - (y + tch.tcc.Height) - this.panel1.Height / 3;
                            }

                            if (delta != 0)
                            {
                                float per = (float)(-(this.panel2.Location.Y + delta)) / (float)(this.backGroundHeight - this.panel1.Height);

                                // The usable scroll maximum is Maximum - LargeChange + 1; the
                                // extra 0.5 rounds to the nearest value.
                                int value = (int)((this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1) * per + 0.5f);

                                this.vScrollBar1.Value = Math.Max(this.vScrollBar1.Minimum, Math.Min((this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1), value));

                                this.SetControlPosition();
                            }
                        }
                    }
                    #endregion

                    #region Event handling
                    /// <summary>
                    /// Reacts only while the combo has focus, so SelectedIndex changes made in
                    /// code, such as by the setter or the constructor, do not scroll. A user choice
                    /// scrolls that group's title control into view.
                    /// </summary>
                    private void cmbxToolGroup_SelectedIndexChanged(object sender, EventArgs e)
                    {
                        if (this.cmbxToolGroup.ContainsFocus)
                        {
                            if (this.groupIndex_tch_table[this.cmbxToolGroup.SelectedIndex] != null)
                            {
                                ToolControlHolder tch = (ToolControlHolder)
                                    this.groupIndex_tch_table[this.cmbxToolGroup.SelectedIndex];

                                this.EnsureVisible(tch);
                            }
                        }
                    }

                    private void panel1_SizeChanged(object sender, EventArgs e)
                    {
                        this.SetControlPosition();
                    }

                    /// <summary>
                    /// Keeps the selected tool for callers reading SelectedTool after the dialog
                    /// closes, and saves its group and id names for the next dialog created with a
                    /// null group name.
                    /// </summary>
                    private void ModelingStreamLineBasicToolFormDerived_Closing(object sender, CancelEventArgs e)
                    {
                        StreamLineBasicTool t = this.SelectedTool;
                        this.selectedToolOnClosing = t;
                        if (t != null)
                        {
                            toolGroupNamePrev = t.groupName;
                            toolNamePrev = t.idName;
                        }
                    }
                    #endregion
                }
            }
        }
    }  
}
