using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>The window's view commands, its common commands, and both lists together.</summary>
        public ArrayList viewOperations;
        public ArrayList shortCutCommonOperations;
        public ArrayList generalShortcutOps;

        ShortCutViewOp bestFitViewOp;
        ShortCutViewOp bestFitAllViewOp;
        ShortCutViewOp minimize_Maximize_WindowOp;
        ShortCutViewOp perspectiveOrthographicViewOp;
        ShortCutViewOp toggleFullScreenOp;
        ShortCutViewOp toggleTopMenuVisible;
        ShortCutViewOp undoOp;
        ShortCutViewOp redoOp;
        ShortCutViewOp undoViewOp;
        ShortCutViewOp redoViewOp;
        ShortCutViewOp hideSelectedCharacterOp;
        ShortCutViewOp hideUnselectedCharacterOp;
    }
}
