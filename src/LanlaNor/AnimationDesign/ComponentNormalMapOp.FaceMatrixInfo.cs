using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp
    {
        /// <summary>
        /// A triangle in its own plane space: the matrix into it, the corners there, the normal,
        /// the corner UVs and the 2D bounds.
        /// </summary>
        public class FaceMatrixInfo
        {
            public Matrix matrix;
            public Vector3 v1, v2, v3;
            public Vector3 vNormal;
            public Vector2 uv1, uv2, uv3;
            public float minX, maxX, minY, maxY;
        }
    }
}
