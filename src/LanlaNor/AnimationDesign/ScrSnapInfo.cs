using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One screen snap search: the cursor position and tolerance in pixels, and the nearest
    /// vertex or spline point found within it (world-space positions).
    /// </summary>
    public class ScrSnapInfo
    {
        public float x;
        public float y;
        public float tolerance;
        public bool hasPoint;
        public ReferenceVector3 snapPtVertex;
        public Vertex objVertex;
        public ReferenceVector3 snapPtSplinePt;
        public CubicPoint snappedSplinePoint;

        public ScrSnapInfo(float x, float y, float tolerance)
        {
            this.x = x;
            this.y = y;
            this.tolerance = tolerance;
        }
    }
}
