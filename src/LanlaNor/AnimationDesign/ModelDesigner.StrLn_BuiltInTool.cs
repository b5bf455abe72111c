using System;
using System.Text;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Base of the StreamLine tools built into the program (not user defined). It holds the
        /// option control the tool shows, its help text and the RTF help strings of the draw
        /// options (a tool may swap in its own variants before building its help), and the flags
        /// that tell the StreamLine engine how the tool takes selection, navigation and mouse input.
        /// </summary>
        public class StrLn_BuiltInTool : StreamLineTool, IToolOptionControl
        {
            /// <summary>Cursor travel in pixels under which a move is not taken as a drag.</summary>
            public static int MinMouseMoveDetectionThreshold = 3;

            /// <summary>The option control shown for this tool.</summary>
            protected ToolOptionControl toolOptionControl;
            /// <summary>The option dialog shows whenever the tool is activated, not only the first time.</summary>
            public bool autoShowStreamLineToolOptionDialogAllways;

            /// <summary>False: the tool does not depend on the element under the cursor.</summary>
            public bool positionSensitive = true;
            /// <summary>False: a click on empty space does not clear the selection.</summary>
            public bool voidSelectionAllowed = true;
            public bool viewNavigationEnabledInternal;
            public bool streamLineEnginePolygonSelectionBlockedInternal;
            public bool streamLineEngineEdgeSelectionBlockedInternal;
            public bool streamLineEngineVertexSelectionBlockedInternal;
            public bool RedirectBackToMainBySelectionkeyDownDisabled;
            public bool redirectBackToMainBySelectionkeyDownDisabledInternal;
            public bool neverRedirectLeftMiddleMouseEventBackToMain;
            public bool optionControlVisibleCanNotBeChangeByBasicTool;

            // RTF help strings of the draw options: \b and \b0 switch bold on and off, \line breaks the line.
            protected string str_DRAW = "\\b DRAW\\b0  " + "\\line" + "   --Draw a line, \\b LMB\\b0  click its points. \\b RMB\\b0  click ends the line." + "";
            protected string str_CUT = "\\b CUT\\b0  " + "\\line" + "   --Cut lines, \\b LMB+Drag\\b0  a cut line across them." + "";
            protected string str_TRANSFORM = "\\b TRANSFORM\\b0  " + "\\line" + "   --Move, rotate or scale lines, \\b LMB+Drag\\b0  the highlighted line." + "";
            protected string str_TWEAK = "\\b TWEAK\\b0  " + "\\line" + "   --Tweak a line point, \\b LMB+Drag\\b0  it." + "";
            protected string str_EXTRUDE = "\\b EXTRUDE\\b0  " + "\\line" + "   --Extrude a line, \\b LMB+Drag\\b0  it." + "";
            protected string str_PATCH = "\\b PATCH\\b0  " + "\\line" + "   --Create polygons in the area enclosed by lines, \\b LMB\\b0  click inside it." + "";
            protected string str_BRIDGE = "\\b BRIDGE\\b0  " + "\\line" + "   --Bridge two lines with polygons, \\b LMB\\b0  click one and then the other." + "";
            protected string str_FILL = "\\b FILL\\b0  " + "\\line" + "   --Fill a closed line with polygons, \\b LMB\\b0  click it." + "";
            protected string str_MeshTweak = "\\b MESH-TWEAK\\b0  " + "\\line" + "   --Tweak mesh vertices, \\b LMB+Drag\\b0  them." + "";
            protected string str_MeshBrush = "\\b MESH-BRUSH\\b0  " + "\\line" + "   --Brush mesh vertices, \\b LMB+Drag\\b0  over them." + "";
            protected string str_MeshCut = "\\b MESH-CUT\\b0  " + "\\line" + "   --Cut the mesh along a drawn line, \\b LMB+Drag\\b0  across it." + "";

            public StrLn_BuiltInTool(ModelDesigner modelDesigner)
                : base(modelDesigner)
            {
            }

            /// <summary>The tool's help text (its StreamLine help).</summary>
            protected string helpText
            {
                get
                {
                    return HelpText;
                }
                set
                {
                    HelpText = value;
                }
            }

            #region IToolOptionControl

            /// <summary>The option control stays shown after the tool ends.</summary>
            private bool ctrlSticky;

            public ToolOptionControl GetToolOptionControl() { return toolOptionControl; }
            public bool AutoShowStreamLineToolOptionDialog() { return autoShowStreamLineToolOptionDialog; }
            public bool ControlPositionUnchangedInFloatForm() { return controlPositionUnchangedInFloatForm; }
            public void SetCtrlSticky(bool val) { ctrlSticky = val; }
            public void SetAutoShowStreamLineToolOptionDialog(bool val) { autoShowStreamLineToolOptionDialog = val; }
            public void SetControlPositionUnchangedInFloatForm(bool val) { controlPositionUnchangedInFloatForm = val; }
            public string DisplayTitleName() { return toolName; }

            #endregion

            /// <summary>Plain text of an RTF help string: bold switches dropped, \line as a line break.</summary>
            protected static string RemoveRTF(string rtf)
            {
                if (rtf == null)
                {
                    return "";
                }
                StringBuilder sb = new StringBuilder(rtf);
                sb.Replace("\\line", "\r\n");
                sb.Replace("\\b0 ", "");
                sb.Replace("\\b0", "");
                sb.Replace("\\b ", "");
                return sb.ToString();
            }
        }
    }
}
