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
                private ModelDesigner modelDesigner;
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

                /// <summary>Writes (save) or reads (load) the StreamLine tool settings file; set by the designer.</summary>
                public delegate void SaveStreamlineToolSettingsHandler(string fileName, bool save, bool load);
                public SaveStreamlineToolSettingsHandler saveStreamlineToolSettings;

                /// <summary>The tool list being edited, and the list as it was when the dialog opened (restored on cancel).</summary>
                private ArrayList tools
                {
                    get { return modelDesigner.streamLineEngine.strlTools; }
                }
                private ArrayList toolsOriginal;
                private StreamLineTool viewPortStreamLineToolOriginal;
                /// <summary>The tool selected when the dialog closed, selected again when it reopens.</summary>
                private static StreamLineTool toolSavedOnExit;
                /// <summary>Settings copied by CopyToolSettings, for PasteToolSettings; kept across dialogs.</summary>
                private static StreamLineTool.StreamLineStates streamLineTool_Settings;
                /// <summary>Set while the UI is filled from the tool, so the change handlers do not write back.</summary>
                private bool updateToolSettingsFromUIDisabled;
                private bool closingOnImporting;
                // Tree nodes and tools, both ways.
                private Hashtable tool_node_table = new Hashtable();
                private Hashtable node_tool_table = new Hashtable();
                // Tool name editing: focus state and the name before the edit.
                private bool txtToolNameFocused;
                private string toolNameSave;
                /// <summary>Tool lists checked for hotkeys that clash with the edited tool.</summary>
                private ArrayList arTools = new ArrayList();
            }
        }
    }
}
