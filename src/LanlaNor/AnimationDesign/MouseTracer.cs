using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A traced tweak: what the first pass picked (points, component, shell, and the elements
    /// picked through), and the transform gathered since (style 1 rotate with axis, angle and
    /// matrix, style 2 scale), plus wheel movement (Delta) to be turned into a falloff change.
    /// </summary>
    public class MouseTracer
    {
        public bool initialized;
        public bool PerformingAction;
        public bool externalCallUseExistingSelection;
        public int Delta;
        public Vector3 pt1;
        public Vector3 pt2;
        public Component pickedComponent;
        public int pickedShellIndex = -1;
        public ArrayList pickThroughVerts;
        public ArrayList pickThroughEdges;
        public ArrayList pickThroughPolys;
        public int transformStyle;
        public float angle;
        public int spinAxis;
        public Matrix rotationMat = Matrix.Identity;
        public Vector3 vScale = new Vector3(1f, 1f, 1f);
    }
}
