using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived
            {
                /// <summary>
                /// What deleting a group node removes, as the radial menu customize form does it:
                /// the group and its user-added tools go; a toolset goes with its user-added
                /// members (up to the first built-in one); built-in tools and toolsets without
                /// user-added members are kept and moved up to the group's parent.
                /// </summary>
                private void CollectDeleteItems(ToolTreeNode node, ArrayList nodesToDelete, ArrayList toolsToDelete, ArrayList toolNodesToRelocate)
                {
                    if (node.IsPureGroupNode)
                    {
                        nodesToDelete.Add(node);
                        foreach (ToolTreeNode child in node.Nodes)
                        {
                            CollectDeleteItems(child, nodesToDelete, toolsToDelete, toolNodesToRelocate);
                        }
                    }
                    else if (node.IsChildGroupNode)
                    {
                        ArrayList userTools = new ArrayList();
                        foreach (ToolTreeNode child in node.Nodes)
                        {
                            if (!child.tool.isUserAddedStreamLineTool)
                            {
                                break;
                            }
                            userTools.Add(child.tool);
                        }
                        if (userTools.Count > 0)
                        {
                            toolsToDelete.Add(node.tool);
                            nodesToDelete.Add(node);
                            toolsToDelete.AddRange(userTools);
                        }
                        else
                        {
                            toolNodesToRelocate.Add(node);
                        }
                    }
                    else if (node.IsToolNode)
                    {
                        if (node.tool.isUserAddedStreamLineTool)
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
            }
        }
    }
}
