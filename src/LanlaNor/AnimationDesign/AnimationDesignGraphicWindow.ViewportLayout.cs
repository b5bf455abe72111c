namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// A viewport layout read from the preferences, applied once after the graphic
        /// environment is created (ApplyViewportLayout) and then cleared.
        /// </summary>
        public static ViewportLayout viewportLayout;

        /// <summary>
        /// The viewport arrangement: the selected viewport, full screen and multi-view flags, the
        /// split ratios (0 to 1), the layout style index, the window size modifiers, and for each
        /// layout style which viewport sits in each of its panes.
        /// </summary>
        public class ViewportLayout
        {
            public int selectedViewport;
            public bool fullScreen;
            public bool multyViewPort;
            public float wRatio = 0.5f;
            public float hRatio = 0.5f;
            public int layoutIndex;
            public int widthModifier;
            public int heightModifier;

            public int[] viewPortLayout_Four = { 0, 1, 2, 3 };
            public int[] viewPortLayout_ThreeTop = { 0, 1, 2 };
            public int[] viewPortLayout_ThreeBottom = { 0, 1, 2 };
            public int[] viewPortLayout_ThreeLeft = { 0, 1, 2 };
            public int[] viewPortLayout_ThreeRight = { 0, 1, 2 };
            public int[] viewPortLayout_TwoHorizontal = { 0, 1 };
            public int[] viewPortLayout_TwoVertical = { 0, 1 };
            public int[] viewPortLayout_One = { 0 };
        }
    }
}
