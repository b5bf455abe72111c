using System;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// The shadow manager of the window; it is made with the window and holds it.
        /// </summary>
        public class ShadowManger
        {
            public AnimationDesignGraphicWindow graphicWindow;

            public ShadowManger(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
        }
    }
}
