namespace LanlaNor.AnimationDesign
{
    public partial class ScaleGismo
    {
        /// <summary>
        /// What the manipulator size is divided by to give the drag (in pixels) that doubles the
        /// selection: 1, so a drag as long as the manipulator (128 pixels by default) doubles it, as
        /// OnMouseEffectiveMove_Original measures drags against the handle's screen size.
        /// </summary>
        private static float scaleBallStandardSizeDivider
        {
            get { return 1f; }
        }
    }
}
