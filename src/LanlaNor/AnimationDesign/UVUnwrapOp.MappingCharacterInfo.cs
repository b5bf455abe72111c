using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Scale and base matrix of the mapping object last replaced, carried over to the next one.
        /// </summary>
        private class MappingCharacterInfo
        {
            public Vector3 vScale;
            public Matrix baseMatrix;

            public MappingCharacterInfo(Vector3 vScale, Matrix baseMatrix)
            {
                this.vScale = vScale;
                this.baseMatrix = baseMatrix;
            }
        }
    }
}
