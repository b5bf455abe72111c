using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// An image painted with the brush: colors[x, y] is sampled over the brush square (0 to 1
        /// on each axis) to give the paint colour under each texel.
        /// </summary>
        public class ColorStamp
        {
            public Color[,] colors;
        }
    }
}
