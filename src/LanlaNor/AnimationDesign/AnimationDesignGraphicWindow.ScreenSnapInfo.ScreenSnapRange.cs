namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class ScreenSnapInfo
        {
            /// <summary>Distance in screen pixels within which the cursor snaps to grid points and lines: the snapping tolerance.</summary>
            public static int ScreenSnapRange
            {
                get { return (int)(AnimationDesignGraphicWindow.snappingTolerance + 0.5f); }
            }
        }
    }
}
