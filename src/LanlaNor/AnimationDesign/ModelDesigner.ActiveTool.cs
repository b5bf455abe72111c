using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region running tools

        /// <summary>
        /// Whether a command's tool is running: the visual tool a modeling command opens, or the
        /// basic tool a StreamLine tool started.
        /// </summary>
        public bool IsToolActive(ShortCutOperation op)
        {
            if (op == null)
            {
                return false;
            }
            if (op is StreamLineTool)
            {
                StreamLineBasicTool running = streamLineEngine.activatedStrlTool;
                return running != null && Array.IndexOf(((StreamLineTool)op).basicTools, running) >= 0;
            }
            if (op is ShortCutToolManager.ShortCutModelingOperation)
            {
                Operation visualTool = ((ShortCutToolManager.ShortCutModelingOperation)op).visualTool;
                return visualTool != null && visualTool == currentOperation;
            }
            return op == currentOperation;
        }

        public bool IsToolActive(BaseStreamLineBasicTool tool)
        {
            return tool != null && tool == streamLineEngine.activatedStrlTool;
        }

        /// <summary>Ends the running StreamLine basic tool; false when none was running.</summary>
        public bool DeactivateStreamLineTool()
        {
            if (streamLineEngine.activatedStrlTool == null)
            {
                return false;
            }
            streamLineEngine.ExitBasicStreamLineTool();
            graphicWindow.UpdateAllViews();
            return true;
        }

        public void ActivateLastUsedStreamLineTool()
        {
            streamLineEngine.ActivateLastUsedStreamLineTool(null);
        }

        /// <summary>
        /// Runs a tool picked from a tool list or radial menu: a command is executed (its
        /// redirect form when asked and it has one), a StreamLine tool is fired (a composite tool,
        /// built on StreamLineTool, is a command).
        /// </summary>
        public void ExecuteTool(object tool, bool redirect, MouseButtons mouseBtn)
        {
            if (tool is StreamLineTool && ((StreamLineTool)tool).isStreamLineTool)
            {
                streamLineEngine.FireStreamLineTool((StreamLineTool)tool, null);
            }
            else if (tool is ShortCutOperation)
            {
                ShortCutOperation op = (ShortCutOperation)tool;
                if (!op.Executable())
                {
                    return;
                }
                if (redirect && op.HasRedirectFunction())
                {
                    op.ExecuteRedirect();
                }
                else
                {
                    op.Execute();
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// A key goes to the running visual tool, not to the shortcuts, while that tool is in
        /// the middle of an action.
        /// </summary>
        public bool HotkeyConsumedByActiveOperation(KeyEventArgs e)
        {
            return currentOperation != null && currentOperation.OperationHanging;
        }

        #endregion

        #region full render hooks

        /// <summary>No full frame is drawn while a side process thread changes the scene.</summary>
        public bool FullRenderBlocked
        {
            get { return AbstractGraphicWindow.IsSideProcessThreadOn; }
        }

        /// <summary>
        /// Before a full frame: a changed selection rebuilds the manipulator frame and shows its
        /// values in the manipulation input panel, and its counts and flags in the scene info panel
        /// (a click changes the selection after the views were last updated).
        /// </summary>
        public void DoPriorFullRender()
        {
            if (changeFlags.selectionChanged || changeFlags.transformChanged)
            {
                transformManager.BuildSelectionsAndTransformatrix();
                transformManager.ShowSelectionValues();
            }
            if (changeFlags.selectionChanged && mainForm.sceneInfoControl != null && mainForm.sceneInfoControl.Visible)
            {
                mainForm.sceneInfoControl.UpdateContents();
            }
        }

        /// <summary>After a full frame the change flags have been seen by everything drawn, and are cleared.</summary>
        public void DoPostFullRender()
        {
            changeFlags.selectionChanged = false;
            changeFlags.transformChanged = false;
            changeFlags.renderOptionChanged = false;
        }

        #endregion

        #region active tool cue

        /// <summary>
        /// The name of the running tool for the HUD: the StreamLine basic tool when one runs and
        /// includeStreamLineTool is set, otherwise the open visual tool; empty when none.
        /// </summary>
        public string GetActivatedToolDisplayString(bool includeStreamLineTool, out bool isViewportStreamLineTool)
        {
            isViewportStreamLineTool = false;
            StreamLineBasicTool running = streamLineEngine.activatedStrlTool;
            if (includeStreamLineTool && running != null)
            {
                isViewportStreamLineTool = StreamLineTool.ViewPortStreamLineTool != null && Array.IndexOf(StreamLineTool.ViewPortStreamLineTool.basicTools, running) >= 0;
                return running.OptionName != "" ? running.OptionName : running.idName;
            }
            if (currentOperation != null)
            {
                return currentOperation.toolName;
            }
            return string.Empty;
        }

        /// <summary>The cue lines of the open visual tool, headed by its name; null when no tool is open.</summary>
        public string[] GetActivatedToolInfoString(out string headerStr)
        {
            headerStr = null;
            if (currentOperation == null)
            {
                return null;
            }
            headerStr = currentOperation.toolName;
            ArrayList cues = currentOperation.GetOperationCueStrs();
            if (cues == null)
            {
                return null;
            }
            string[] lines = new string[cues.Count];
            for (int i = 0; i < cues.Count; i++)
            {
                lines[i] = cues[i] == null ? string.Empty : cues[i].ToString();
            }
            return lines;
        }

        /// <summary>
        /// The smart tips of the current tool: the open visual tool's name and cue lines, or, when
        /// no tool with cue lines is open, the commands marked for smart tips that work in the
        /// current mode.
        /// </summary>
        public ArrayList GetSmartTips()
        {
            string header;
            string[] cues = GetActivatedToolInfoString(out header);
            ArrayList tips = new ArrayList();
            if (cues != null)
            {
                // A cue reads "action<>keys"; it is listed keys first, as the commands are.
                tips.Add(header);
                foreach (string cue in cues)
                {
                    int at = cue.IndexOf("<>");
                    tips.Add(at < 0 ? cue : cue.Substring(at + 2) + "   " + cue.Substring(0, at));
                }
                return tips;
            }
            foreach (ShortCutOperation tool in graphicWindow.GetAllShortCutOperations())
            {
                if (tool.CanShowOnSmartTips() && tool.Executable() && tool.ModeMatched() && !tips.Contains(tool))
                {
                    tips.Add(tool);
                }
            }
            return tips;
        }

        #endregion
    }
}
