using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>The window's view commands (its common commands and both lists together are in BaseGraphicWindow).</summary>
        public ArrayList viewOperations;

        /// <summary>
        /// The window's tool lists (each an ArrayList of tools), as copies: a tool picker drops from
        /// the lists it is handed the tools it does not offer.
        /// </summary>
        public ArrayList ArExecutableTools
        {
            get { return ModelDesigner.ShortCutToolManager.CopyToolLists(generalShortcutOps); }
        }

        /// <summary>
        /// Adds every tool list to allTools: the window's lists, the modeling tool groups of the
        /// shortcut tool manager, the StreamLine tools, and one list holding the radial menus.
        /// </summary>
        public void RetrieveAllTools(ArrayList allTools)
        {
            if (generalShortcutOps != null)
            {
                foreach (ArrayList tools in generalShortcutOps)
                    allTools.Add(tools);
            }
            if (modelDesigner != null && modelDesigner.shortCutToolManager != null)
            {
                foreach (ArrayList tools in modelDesigner.shortCutToolManager.ArExecutableTools)
                    allTools.Add(tools);
                // The composite tools: their keys run them like the other commands'.
                allTools.Add(modelDesigner.shortCutToolManager.compositeOps);
            }
            if (modelDesigner != null && modelDesigner.streamLineEngine != null)
            {
                // The StreamLine tools: their keys are saved and checked with the others'.
                allTools.Add(modelDesigner.streamLineEngine.strlTools);
            }
            if (modelDesigner != null && modelDesigner.radialMenuManager != null)
            {
                ArrayList radialMenus = new ArrayList();
                modelDesigner.radialMenuManager.RetrieveRadialMenus(radialMenus, false);
                allTools.Add(radialMenus);
            }
        }

        /// <summary>
        /// Runs the shortcut tool a menu item is bound to (the first whose related menus hold it);
        /// false when no tool is bound to it. A tool that hands its work back to the viewport menu
        /// (ShortCutViewportMenuOp) holds no command of its own, so it is not run from there; one
        /// that switches its check item (ShortCutViewCheckMenuOp) is.
        /// </summary>
        public bool ExecuteMenuItemTool(object menuItem)
        {
            ArrayList allTools = new ArrayList();
            RetrieveAllTools(allTools);
            foreach (ArrayList tools in allTools)
            {
                foreach (object o in tools)
                {
                    ShortCutOperation tool = o as ShortCutOperation;
                    if (tool != null && (!(tool is ShortCutViewportMenuOp) || tool is ShortCutViewCheckMenuOp) && tool.relatedMenus != null && tool.relatedMenus.Contains(menuItem))
                    {
                        tool.Execute();
                        return true;
                    }
                }
            }
            return false;
        }

        ShortCutViewOp bestFitViewOp;
        ShortCutViewOp bestFitAllViewOp;
        ShortCutViewOp minimize_Maximize_WindowOp;
        ShortCutViewOp perspectiveOrthographicViewOp;
        ShortCutViewOp toggleFullScreenOp;
        internal ShortCutViewOp toggleTopMenuVisible;
        ShortCutViewOp undoOp;
        ShortCutViewOp redoOp;
        ShortCutViewOp undoViewOp;
        ShortCutViewOp redoViewOp;
        ShortCutViewOp hideSelectedCharacterOp;
        internal ShortCutViewOp hideUnselectedCharacterOp;
    }
}
