using System.Collections;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// A StreamLine tool: a hotkey-held tool that maps mouse events to up to 6 basic tools
        /// (with 6 options and 5 mouse mappings) and to up to 30 user action tools. Each setting
        /// exists three times: the applied value, the value being edited in the settings form
        /// (…InHold) and the default (…Original).
        /// </summary>
        public partial class StreamLineTool : ShortCutToolManager.ShortCutModelingOperation
        {
            public enum ElementType
            {
                AllModes,
                Object,
                Mesh,
                Polygon,
                Edge,
                Vertex,
                SplineVertex,
                Subobjects
            }

            public const int NumBasicTools = 6;
            public const int NumOptions = 6;
            public const int NumMouseMappings = 5;
            public const int NumUserTools = 30;

            /// <summary>Cursor travel, in pixels, that counts as one step of a drag.</summary>
            public static int CursorMoveResolution = 4;
            /// <summary>The item a StreamLine tool snapped to, and the snapped point.</summary>
            public static object SnappingObject;
            public static ReferenceVector3 SnappingPoint;
            public static Vertex DetectedVertex;
            /// <summary>The tool the viewport's own mouse gesture runs, and its id from the settings.</summary>
            public static StreamLineTool ViewPortStreamLineTool;
            public static string ViewPortStreamLineToolID;

            /// <summary>The id to store: the current viewport tool's, else the one read from the settings.</summary>
            public static string ViewPortStreamLineToolIDToSave
            {
                get { return ViewPortStreamLineTool != null ? ViewPortStreamLineTool.GetToolIDName() : ViewPortStreamLineToolID; }
            }

            /// <summary>A copy of a tool's applied settings, for copy and paste between tools.</summary>
            public class StreamLineStates
            {
                public bool nmbActionUserEnabled;
                public bool userActionEnabled;
                public bool activateNMBActionOnActivated;
                public bool canOpenWhenVisualToolOn;
                public bool canOpenOnlyWhenRetopoToolOn;
                public bool allowTappedToStayLive;
                public bool allowDynamicTappedToStayLive;
                public bool allowEventActionOnHighlighted;
                public int[] mouseMappings;
                public string[] basicToolGroupNames;
                public string[] basicToolNames;
                public string[] userActionToolGroupNames;
                public string[] userActionToolIDNames;
            }

            public ElementType elementType = ElementType.AllModes;
            public bool isUserAddedStreamLineTool;
            public string toolNameInternalUserSet;
            public string userDescription;
            public string HelpText = "";
            public bool controlPositionUnchangedInFloatForm;
            public bool autoShowStreamLineToolOptionDialog;
            /// <summary>The tool keeps its own mouse-button mapping; the settings form does not remap it.</summary>
            public bool mouseRemapDisabled;

            public bool nmbActionUserEnabled, nmbActionUserEnabledInHold, nmbActionUserEnabledOriginal;
            public bool userActionEnabled, userActionEnabledInHold, userActionEnabledOriginal;
            public bool activateNMBActionOnActivated, activateNMBActionOnActivatedInHold, activateNMBActionOnActivatedOriginal;
            public bool canOpenWhenVisualToolOn, canOpenWhenVisualToolOnInHold, canOpenWhenVisualToolOnOriginal;
            public bool canOpenOnlyWhenRetopoToolOn, canOpenOnlyWhenRetopoToolOnInHold, canOpenOnlyWhenRetopoToolOnOriginal;
            public bool allowTappedToStayLive, allowTappedToStayLiveInHold, allowTappedToStayLiveOriginal;
            public bool allowDynamicTappedToStayLive, allowDynamicTappedToStayLiveInHold, allowDynamicTappedToStayLiveOriginal;
            public bool allowEventActionOnHighlighted, allowEventActionOnHighlightedInHold, allowEventActionOnHighlightedOriginal;

            public string toolNameInHold;
            public string secondGroupNameInHold;

            public bool[] options = new bool[NumOptions];
            public bool[] optionsInHold = new bool[NumOptions];
            public bool[] optionsOriginal = new bool[NumOptions];
            // Each button maps to itself (LMB, MMB, RMB, X1, X2) until remapped, as a reset sets it.
            public int[] mouseMappings = { 0, 1, 2, 3, 4 };
            public int[] mouseMappingsInHold = { 0, 1, 2, 3, 4 };
            public int[] mouseMappingsOriginal = { 0, 1, 2, 3, 4 };

            /// <summary>The basic tools and user tools in use, and the names (being edited) they come from.</summary>
            public StreamLineBasicTool[] basicTools = new StreamLineBasicTool[NumBasicTools];
            public string[] basicToolNames = new string[NumBasicTools];
            public string[] basicToolGroupNames = new string[NumBasicTools];
            public string[] basicToolNamesOriginal = new string[NumBasicTools];
            public string[] basicToolGroupNamesOriginal = new string[NumBasicTools];
            public bool[] basicToolUncustomizables = new bool[NumBasicTools];
            public ShortCutOperation[] userTools = new ShortCutOperation[NumUserTools];
            public string[] userActionToolIDNames = new string[NumUserTools];
            public string[] userActionToolGroupNames = new string[NumUserTools];
            public string[] userActionToolNamesOriginal = new string[NumUserTools];
            public string[] userActionToolGroupNamesOriginal = new string[NumUserTools];
            public bool[] userToolUncustomizables = new bool[NumUserTools];

            StreamLineStates savedStates;
            string savedToolNameInternal;
            string savedSecondGroupName;
            ArrayList savedHotKeys;
            MouseButtons savedMouseButton;

            public StreamLineTool(ModelDesigner modelDesigner)
                : base(modelDesigner)
            {
                this.isStreamLineTool = true;
                this.groupName = "StreamLine Tools";
                this.usingMouseButton = true;
                this.mouseButtonCanBeCustomized = true;
            }

            public override string GetElementTypeString()
            {
                return elementType == ElementType.AllModes ? "" : elementType.ToString();
            }

            /// <summary>
            /// The tool's hotkey fires it in the modeling modes of its element type (those in which
            /// the user tool windows show it), whether or not a visual tool is open.
            /// </summary>
            public override bool ModeMatched()
            {
                ElementType[] modeTypes = { ElementType.SplineVertex, ElementType.Vertex, ElementType.Edge, ElementType.Polygon, ElementType.Mesh, ElementType.Object };
                int mode = oz.ModelingMode;
                return elementType == ElementType.AllModes || elementType == modeTypes[mode] || (elementType == ElementType.Subobjects && mode <= 3);
            }

            /// <summary>Enabled, off the smart tips, no default key.</summary>
            public void InitializeHotKeys()
            {
                InitializeHotKeys(true, false);
            }

            public void AddRepresentingOperation(StreamLineTool tool)
            {
                if (representingOperations == null)
                    representingOperations = new ArrayList();
                if (!representingOperations.Contains(tool))
                    representingOperations.Add(tool);
                tool.representingOperation = this;
            }

            /// <summary>This tool, its per-mode variants, and the tool it stands for.</summary>
            public ArrayList GetAllRelatedShortcutOperations()
            {
                ArrayList list = new ArrayList();
                list.Add(this);
                if (representingOperations != null)
                    list.AddRange(representingOperations);
                if (representingOperation != null && !list.Contains(representingOperation))
                    list.Add(representingOperation);
                return list;
            }

            /// <summary>Shows the new hotkeys on the tool's labels and on every variant.</summary>
            public void UpdateOnHotkeyChanged()
            {
                OnHotKeyChanged();
            }

            /// <summary>Copies the applied settings into the ones the settings form edits.</summary>
            public void PopulateCutomInHoldData()
            {
                toolNameInHold = toolNameInternal;
                secondGroupNameInHold = secondGroupName;
                nmbActionUserEnabledInHold = nmbActionUserEnabled;
                userActionEnabledInHold = userActionEnabled;
                activateNMBActionOnActivatedInHold = activateNMBActionOnActivated;
                canOpenWhenVisualToolOnInHold = canOpenWhenVisualToolOn;
                canOpenOnlyWhenRetopoToolOnInHold = canOpenOnlyWhenRetopoToolOn;
                allowTappedToStayLiveInHold = allowTappedToStayLive;
                allowDynamicTappedToStayLiveInHold = allowDynamicTappedToStayLive;
                allowEventActionOnHighlightedInHold = allowEventActionOnHighlighted;
                options.CopyTo(optionsInHold, 0);
                mouseMappings.CopyTo(mouseMappingsInHold, 0);
                for (int i = 0; i < NumBasicTools; i++)
                {
                    basicToolGroupNames[i] = basicTools[i] != null ? basicTools[i].groupName : null;
                    basicToolNames[i] = basicTools[i] != null ? basicTools[i].idName : null;
                }
                for (int i = 0; i < NumUserTools; i++)
                {
                    userActionToolGroupNames[i] = userTools[i] != null ? userTools[i].groupName : null;
                    userActionToolIDNames[i] = userTools[i] != null ? userTools[i].GetToolIDName() : null;
                }
            }

            /// <summary>Applies the edited settings; the tool slots are then looked up by name.</summary>
            public void ApplyCutomSettings(bool persist)
            {
                if (toolNameInHold != null)
                    toolNameInternal = toolNameInHold;
                secondGroupName = secondGroupNameInHold;
                nmbActionUserEnabled = nmbActionUserEnabledInHold;
                userActionEnabled = userActionEnabledInHold;
                activateNMBActionOnActivated = activateNMBActionOnActivatedInHold;
                canOpenWhenVisualToolOn = canOpenWhenVisualToolOnInHold;
                canOpenOnlyWhenRetopoToolOn = canOpenOnlyWhenRetopoToolOnInHold;
                allowTappedToStayLive = allowTappedToStayLiveInHold;
                allowDynamicTappedToStayLive = allowDynamicTappedToStayLiveInHold;
                allowEventActionOnHighlighted = allowEventActionOnHighlightedInHold;
                optionsInHold.CopyTo(options, 0);
                mouseMappingsInHold.CopyTo(mouseMappings, 0);
                SetUserToolFromSettings(true, true);
                if (persist)
                    UpdateOnHotkeyChanged();
            }

            /// <summary>
            /// Fills the basic tool and user tool slots from the names being edited, looking the
            /// tools up among all the tools of the window. A name that matches no tool leaves its
            /// slot empty. The settings form passes applying false after it set a slot's names (a
            /// reset copies the default names into them first), and applying the settings passes
            /// true; both read the names being edited.
            /// </summary>
            public void SetUserToolFromSettings(bool setBasicTools, bool applying)
            {
                ArrayList allTools = new ArrayList();
                oz.RetrieveAllTools(allTools);
                // The basic tools are listed in the engine's groups of them.
                allTools.AddRange(modelDesigner.streamLineEngine.strlBasicTools);
                if (setBasicTools)
                {
                    for (int i = 0; i < NumBasicTools; i++)
                    {
                        string g = basicToolGroupNames[i];
                        string n = basicToolNames[i];
                        basicTools[i] = FindTool(allTools, g, n) as StreamLineBasicTool;
                    }
                }
                for (int i = 0; i < NumUserTools; i++)
                {
                    string g = userActionToolGroupNames[i];
                    string n = userActionToolIDNames[i];
                    userTools[i] = FindTool(allTools, g, n) as ShortCutOperation;
                }
            }

            static object FindTool(ArrayList toolLists, string groupName, string idName)
            {
                if (idName == null)
                    return null;
                foreach (object o in toolLists)
                {
                    IEnumerable list = o as IEnumerable;
                    if (list == null)
                        continue;
                    foreach (object t in list)
                    {
                        if (t is ShortCutOperation && ((ShortCutOperation)t).groupName == groupName && ((ShortCutOperation)t).GetToolIDName() == idName)
                            return t;
                        if (t is StreamLineBasicTool && ((StreamLineBasicTool)t).groupName == groupName && ((StreamLineBasicTool)t).idName == idName)
                            return t;
                    }
                }
                return null;
            }

            /// <summary>The help text of the fixed functions, from the basic tools being edited.</summary>
            public string GetFixedFunctionHelpStringFromInHoldData()
            {
                string s = HelpText ?? "";
                for (int i = 0; i < NumBasicTools; i++)
                {
                    if (basicToolNames[i] != null)
                        s += (s.Length > 0 ? "\r\n" : "") + (i + 1) + ": " + basicToolNames[i];
                }
                return s;
            }

            /// <summary>Keeps the applied settings, name and keys, for the settings form's Cancel.</summary>
            public void SaveStreamLineStates()
            {
                savedStates = new StreamLineStates();
                savedStates.nmbActionUserEnabled = nmbActionUserEnabled;
                savedStates.userActionEnabled = userActionEnabled;
                savedStates.activateNMBActionOnActivated = activateNMBActionOnActivated;
                savedStates.canOpenWhenVisualToolOn = canOpenWhenVisualToolOn;
                savedStates.canOpenOnlyWhenRetopoToolOn = canOpenOnlyWhenRetopoToolOn;
                savedStates.allowTappedToStayLive = allowTappedToStayLive;
                savedStates.allowDynamicTappedToStayLive = allowDynamicTappedToStayLive;
                savedStates.allowEventActionOnHighlighted = allowEventActionOnHighlighted;
                savedStates.mouseMappings = (int[])mouseMappings.Clone();
                savedStates.basicToolGroupNames = new string[NumBasicTools];
                savedStates.basicToolNames = new string[NumBasicTools];
                for (int i = 0; i < NumBasicTools; i++)
                {
                    savedStates.basicToolGroupNames[i] = basicTools[i] != null ? basicTools[i].groupName : null;
                    savedStates.basicToolNames[i] = basicTools[i] != null ? basicTools[i].idName : null;
                }
                savedStates.userActionToolGroupNames = new string[NumUserTools];
                savedStates.userActionToolIDNames = new string[NumUserTools];
                for (int i = 0; i < NumUserTools; i++)
                {
                    savedStates.userActionToolGroupNames[i] = userTools[i] != null ? userTools[i].groupName : null;
                    savedStates.userActionToolIDNames[i] = userTools[i] != null ? userTools[i].GetToolIDName() : null;
                }
                savedOptions = (bool[])options.Clone();
                savedToolNameInternal = toolNameInternal;
                savedSecondGroupName = secondGroupName;
                savedHotKeys = new ArrayList(hotKeys);
                savedMouseButton = mouseButton;
            }

            bool[] savedOptions;

            public void RestoreFromSavedStreamLineStates()
            {
                if (savedStates == null)
                    return;
                nmbActionUserEnabled = savedStates.nmbActionUserEnabled;
                userActionEnabled = savedStates.userActionEnabled;
                activateNMBActionOnActivated = savedStates.activateNMBActionOnActivated;
                canOpenWhenVisualToolOn = savedStates.canOpenWhenVisualToolOn;
                canOpenOnlyWhenRetopoToolOn = savedStates.canOpenOnlyWhenRetopoToolOn;
                allowTappedToStayLive = savedStates.allowTappedToStayLive;
                allowDynamicTappedToStayLive = savedStates.allowDynamicTappedToStayLive;
                allowEventActionOnHighlighted = savedStates.allowEventActionOnHighlighted;
                savedStates.mouseMappings.CopyTo(mouseMappings, 0);
                savedOptions.CopyTo(options, 0);
                savedStates.basicToolGroupNames.CopyTo(basicToolGroupNames, 0);
                savedStates.basicToolNames.CopyTo(basicToolNames, 0);
                savedStates.userActionToolGroupNames.CopyTo(userActionToolGroupNames, 0);
                savedStates.userActionToolIDNames.CopyTo(userActionToolIDNames, 0);
                SetUserToolFromSettings(true, true);
                toolNameInternal = savedToolNameInternal;
                secondGroupName = savedSecondGroupName;
                hotKeys = new ArrayList(savedHotKeys);
                mouseButton = savedMouseButton;
                // The settings being edited start again from the restored ones, so applying them
                // after a cancel keeps what was restored.
                PopulateCutomInHoldData();
            }
        }

        /// <summary>A StreamLine tool the user added in the settings form.</summary>
        public class StreamLineToolUserDefined : StreamLineTool
        {
            public StreamLineToolUserDefined(ModelDesigner modelDesigner)
                : base(modelDesigner)
            {
                this.isUserAddedStreamLineTool = true;
                this.isUserAdded = true;
            }
        }
    }

    /// <summary>A named group of tools in the tool tree; groups nest through parent.</summary>
    public class StreamLineToolGroup
    {
        public string name;
        public StreamLineToolGroup parent;

        public StreamLineToolGroup(string name)
        {
            this.name = name;
        }
    }
}
