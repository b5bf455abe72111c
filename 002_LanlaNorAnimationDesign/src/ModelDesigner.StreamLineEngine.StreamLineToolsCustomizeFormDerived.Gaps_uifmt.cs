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
