namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Base of the viewport and layout commands. Each one joins the window's viewOperations
        /// when built; mo is the owning window.
        /// </summary>
        public partial class ShortCutViewOp : ShortCutOperation
        {
            protected AnimationDesignGraphicWindow mo;

            public ShortCutViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                this.mo = graphicWindow;
                this.groupName = "View";
                if (graphicWindow.viewOperations != null)
                {
                    graphicWindow.viewOperations.Add(this);
                }
            }
        }
    }
}
