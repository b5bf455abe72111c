using System;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// The spray of one airbrush dab: a square grid of size x size texels (size = 2 *
        /// brushRadius + 1, centred on the brush) where states[x, y] tells whether that texel is
        /// hit. Texels outside the brush circle are never hit; inside, a texel is hit at random,
        /// more often near the centre than at the rim.
        /// </summary>
        public class AirBrushPattern
        {
            private static Random random = new Random();

            public int size;
            public bool[,] states;

            public AirBrushPattern(int brushRadius)
            {
                brushRadius = Math.Max(0, brushRadius);
                this.size = 2 * brushRadius + 1;
                this.states = new bool[this.size, this.size];
                float radius = brushRadius + 0.5f;
                for (int x = 0; x < this.size; x++)
                {
                    for (int y = 0; y < this.size; y++)
                    {
                        float dx = x - brushRadius;
                        float dy = y - brushRadius;
                        float d = (float)Math.Sqrt(dx * dx + dy * dy) / radius;
                        this.states[x, y] = d <= 1f && random.NextDouble() < 1f - d;
                    }
                }
            }
        }
    }
}
