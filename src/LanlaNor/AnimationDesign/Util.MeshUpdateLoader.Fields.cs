using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private partial class MeshUpdateLoader
        {
            /// <summary>The component whose subdivision vertices this loader updates.</summary>
            private Component component;
            /// <summary>The half-open vertex range [startPosition, endPosition) this loader works on.</summary>
            private int startPosition, endPosition;
            /// <summary>Update every vertex of the range, not only those flagged as transformed.</summary>
            private bool computeAll;
            private Vector3[] vertexSubdSmoothingValues;
            private Vector3[] vertexSubdSmoothingValuesToReset;
            // Work lists of the update passes.
            private ArrayList vertsToInitializeSubdivisionPosition;
            private ArrayList newSubdivistionVertsToSetSubdivisionPosition;
            private ArrayList vertsToComputeSmoothValue;
            private ArrayList vertsToSetSubdivisionPosition;
        }
    }
}
