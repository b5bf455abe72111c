namespace LanlaNor.AnimationDesign
{
    public partial class ScaleGismo
    {
        /// <summary>The handle size a scale drag is measured against: the default manipulator size.</summary>
        private static float scaleBallStandardSizeDivider
        {
            get { return (float)ManipulatorSizeDefault; }
        }
    }
}
