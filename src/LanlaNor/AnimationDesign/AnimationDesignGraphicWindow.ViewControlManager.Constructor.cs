/*
 * Ties a view control manager to the graphic window whose views, cameras, history and menus its
 * methods read and change.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class ViewControlManager
        {
            private AnimationDesignGraphicWindow graphicWindow;

            public ViewControlManager(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
        }
    }
}
