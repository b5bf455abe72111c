/*
 * Zeroes the X, Y and Z components of the smoothing values held in
 * vertexSubdSmoothingValuesToReset for the slice this loader covers.
 */
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {

        private partial class MeshUpdateLoader
        {
            private void ResetVertexSubdSmoothingValues()
            {
                // The range is half-open, so endPosition itself is untouched, and nothing changes
                // when endPosition is not above startPosition.
                for (int i = startPosition; i < endPosition; i++)
                {
                    this.vertexSubdSmoothingValuesToReset[i].X = 0.0F;
                    this.vertexSubdSmoothingValuesToReset[i].Y = 0.0F;
                    this.vertexSubdSmoothingValuesToReset[i].Z = 0.0F;
                }
            }
        }
    }
}
