using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            partial class Collada
            {
                partial class Node
                {
                    /// <summary>
                    /// Composes a node's transform elements. COLLADA lists them outermost first, so with
                    /// row vectors the last element's matrix comes first in the product. Unless the
                    /// file uses traditional scaling, the "scale_animation" scale is left out here,
                    /// since it reaches the frame through vScaleAnimation.
                    /// </summary>
                    private static Matrix ComputeTransform(ArrayList transformObjects)
                    {
                        Matrix mat = Matrix.Identity;
                        for (int i = transformObjects.Count - 1; i >= 0; i--)
                        {
                            TransformObject tObject = (TransformObject)transformObjects[i];
                            if (!traditionalAnimationScaling && tObject is Scale && tObject.sid == "scale_animation")
                            {
                                continue;
                            }
                            mat = mat * tObject.Matrix;
                        }
                        return mat;
                    }
                }
            }
        }
    }
}
