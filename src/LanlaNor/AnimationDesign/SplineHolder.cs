using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A point picked on a spline while creating polygons: the curve, which of its curves, and the
    /// position along it.
    /// </summary>
    public partial class SplineHolder
    {
        public CurveCharacter curveCharacter;
        public int curveIndex;
        public float positionInCurve;
        public bool Selected;

        public SplineHolder(CurveCharacter curveCharacter, int curveIndex)
        {
            this.curveCharacter = curveCharacter;
            this.curveIndex = curveIndex;
        }

        /// <summary>
        /// The picked point in world space.
        /// </summary>
        public Vector3 selectedPoint
        {
            get { return this.curveCharacter.GetPoint(this.curveIndex, this.positionInCurve, true); }
        }
    }
}
