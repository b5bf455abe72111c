namespace EmbreeSample
{
    /// <summary>
    /// Screen state the picking filter needs: the view-projection of the active view, the screen
    /// size, the cursor position and the largest allowed distance, in pixels, from the cursor.
    /// </summary>
    public class FilterContext
    {
        public SlimDX.Matrix ActiveViewProjection { get; set; }
        public float ScreenWidth { get; set; }
        public float ScreenHeight { get; set; }
        public float TargetMouseX { get; set; }
        public float TargetMouseY { get; set; }
        public float MaxAllowedPixelRadius { get; set; }
    }
}
