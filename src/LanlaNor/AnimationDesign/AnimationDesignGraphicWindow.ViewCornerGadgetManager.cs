using System;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// Settings of the view corner gadgets: which corner slot (preference combo index) each of
        /// the four gadgets takes, and the view navigation each mouse button does on them.
        /// </summary>
        public partial class ViewCornerGadgetManager
        {
            public AnimationDesignGraphicWindow graphicWindow;
            public int ViewCornerGadget1Position;
            public int ViewCornerGadget2Position;
            public int ViewCornerGadget3Position;
            public int ViewCornerGadget4Position;
            public AbstractGraphicWindow.ViewNavigateType LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Rotate;
            public AbstractGraphicWindow.ViewNavigateType MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Rotate;
            public AbstractGraphicWindow.ViewNavigateType RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Rotate;

            public ViewCornerGadgetManager(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
        }
    }
}
