using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived
            {
                /// <summary>The tool whose settings the dialog shows.</summary>
                private StreamLineTool selectedTool;
                /// <summary>Settings were changed since the dialog opened or last saved.</summary>
                private bool modified;
                /// <summary>The list item shown for each tool.</summary>
                private Hashtable tool_listViewItem_table = new Hashtable();
                // Tree drag: the node pressed, where it was pressed, and when the tree last scrolled (seconds).
                private TreeNode dragNode;
                private Point dragNodeCapturedPt;
                private float dragOverTimeSave;
            }
        }
    }
}
