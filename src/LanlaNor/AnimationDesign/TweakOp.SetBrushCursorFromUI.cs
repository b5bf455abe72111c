using System;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp
    {
        /// <summary>
        /// The brush size slider of the panel picked brush cursor brushIndex: the brush takes that
        /// cursor's radius. As in the other UI path, the viewport cursor is left alone.
        /// </summary>
        public void SetBrushCursor_FromUI(int brushIndex)
        {
            if (brushIndex < 0 || brushIndex >= graphicWindow.brushCursors.Count)
            {
                return;
            }
            paintRadiusInternal = ((AnimationDesignGraphicWindow.BrushCursor)graphicWindow.brushCursors[brushIndex]).radius;
            SetBrushCursor_FromUI();
        }
    }
}
