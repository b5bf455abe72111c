using System;
using System.Linq;
using SlimDX;
namespace LanlaNor
{
    public class CubicPoint
    {


        #region Variable Declaration
        //Position
        public bool isDummy;
        public int curveObj;
        public bool isFinalPt;

        /// <summary>
        /// True if CurveCBPt and used to track a cusp marker location
        /// </summary>
        public bool isCuspMarkPt;

        /// <summary>
        /// True if this point is a Catmull-Rom point and the inTangent = outTangent = 0 and should be treated as a special case during spline-to-curve conversion.
        /// </summary>
        public bool isZeroTanent;

        /// <summary>
        /// Object Reference For the Cubic Point
        /// e.g. if a vertex is shared by two edges and both edges have a cubic points
        /// at the position of the vertex then you want both cubic points to redirect to
        /// their new positions if the vertex is moved.
        /// </summary>

        private Object objInternal;

        public ReferenceVector3 refPt;

        /// <summary>
        /// References vPos but snaps to a Vertex if the CubicPoint position is within a vertex radius
        /// </summary>
        public ReferenceVector3 refPtSnap;

        /// <summary>
        /// Normal of the Face hit if the ray cast Snaps to a Vertex
        /// </summary>
        public ReferenceVector3 refSnapNormal;

        /// <summary>
        /// The Tangent Normal is constrained to the plane defined so the In and Out Tangents can be derived 
        /// from it. The tangents can't have a normal that is orthagonal to this normal.
        /// </summary>

        public ReferenceVector3 refTangentNormal;

        public bool frozen;
        public bool masked;

        /// <summary>
        /// True when the center of symmetry is created by ray casting a hit onto a snapping vertex.
        /// </summary>
        public bool snappedToSymmetryCenter;
        public bool isAddedOnDrag;
        public bool isLineSmoothDisabled;
        public bool isIntermediatPt;

        /// <summary>
        /// True if the data is stored in vPos only at this point, this mean 
        /// vInTangent, vOutTangent, outTangentCustomed, inTangentCustomed are not correct
        ///  and vInTangent is equal to vOuttangent
        /// </summary>
        public bool isIniCubicPt;
        public Vector3 vPos;
        public bool isCBSubPt;

        public float scale = 1f;
        public Vector3 vScale = new Vector3(1, 1, 1);

        public float rotationAngle;
        public bool useRotatedOrientation = true;
        public bool isAtSplinePoint;

        /// <summary>
        /// -1 means no spline segment has been assigned; posInSplineSegment uses -1 the same way.
        /// </summary>
        public int splineSegmentIndex = -1;

        public float posInSplineSegment = -1f;

        /// <summary>
        /// The In Tangent of a Cubic point on a Spline is the 
        /// reference vector that points to this location.
        /// 
        /// The InTangent and the OutTangent in a Spline are the same.
        /// 
        /// IMPORTANT: THE InTangent and OutTangent only apply to Cubic points that 
        /// are used by Curves.
        /// </summary>
        /// 

        public SlimDX.Vector3 inTangentInternal;

        public SlimDX.Vector3 inTangent
        {
            get { return inTangentInternal; }
            set
            {
                // While snapped to a spline vertex the public setter ignores writes; inTangent2
                // writes the stored value regardless.
                if (snappedToSplineVertex == false)
                    inTangentInternal = value;
            }
        }

        public SlimDX.Vector3 inTangent2
        {
            set { inTangentInternal = value; }
        }

        public SlimDX.Vector3 outTangentInternal;

        public SlimDX.Vector3 outTangent
        {
            get { return outTangentInternal; }
            set
            {
                // While snapped to a spline vertex the public setter ignores writes; outTangent2
                // writes the stored value regardless.
                if (snappedToSplineVertex == false)
                    outTangentInternal = value;
            }
        }

        public SlimDX.Vector3 outTangent2
        {
            set { outTangentInternal = value; }
        }

        /// <summary>
        /// If the CubicPoint is marked as a cusp then the point is snapped to 
        /// a spline vertex and the outTangent keeps this value and
        /// the inTangent uses this value to zero.
        /// 
        /// The refCuspPtTanget is computed from the internal inTangent and 
        /// the internal outTangent prior to inTangent and outTangent being
        /// zero'd.
        /// </summary>

        public bool snappedToSplineVertex;

        public SlimDX.Vector3 Tangent
        {
            set
            {
                // Goes through the guarded setters, so it has no effect while
                // snappedToSplineVertex is true.
                inTangent = outTangent = value;
            }
        }

        public bool tangentCustomized;

        public bool TangentLocked
        {
            get
            {
                // True only when both the in and out flags are set; the setter writes the same
                // value to both.
                return inTangentCutomed && outTangentCutomed;
            }
            set
            {
                inTangentCutomed = outTangentCutomed = value;
            }
        }

        //Custom Tangents
        public ReferenceVector3 inTangentUser;
        public ReferenceVector3 outTangentUser;
        public ReferenceVector3 inTangentDTUser;
        public ReferenceVector3 outTangentDTUser;
        public ReferenceVector3 refCuspPtTangent;

        //Matrix Data
        public ReferenceMatrix refInMatrix;
        public ReferenceMatrix refOutMatrix;
        public ReferenceMatrix refMatRecord;

        //Twists
        public float inTwist;
        public float outTwist;
        public ReferenceVector3 inBiTangent;
        public ReferenceVector3 outBiTangent;

        //Flags
        public bool inTangentCutomedInternal;

        public bool inTangentCutomed
        {
            get
            {
                return inTangentCutomedInternal;
            }
            set
            {
                inTangentCutomedInternal = value;
            }
        }

        public bool outTangentCutomedInternal;

        public bool outTangentCutomed
        {
            get
            {
                return outTangentCutomedInternal;
            }
            set
            {
                outTangentCutomedInternal = value;
            }
        }

        //Selection
        public bool selected;

        public bool highLighted;

        //Control Points
        public ReferenceVector3 ctrlPtA;
        public ReferenceVector3 ctrlPtB;

        /// <summary>
        /// True if the cubic point is part of a segment with no tangent manipulation applied
        /// </summary>
        public bool isLineSegment;

        /// <summary>
        /// None normalized outdenter difference, if true the control point lies beyond the 
        /// baseRadius of the trackball.
        /// </summary>
        public bool generalFlag;

        /// <summary>
        /// If CubicPoint is refererencing an object it must be checked to see if it still exists before it is used
        /// </summary>
        public object obj
        {
            get
            {
                // A referenced vertex or edge that is no longer contained in its component is
                // reported as null, so callers must handle a null obj even after assigning one.
                if (objInternal is BaseVertex)
                    if (!LanlaNor.BaseVertex.ContainedInComponent((BaseVertex)objInternal))
                        return null;

                if (objInternal is BaseEdge)
                    if (!LanlaNor.BaseEdge.ContainedInComponent((BaseEdge)objInternal))
                        return null;

                return objInternal;
            }
            set
            {
                objInternal = value;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Clears every user tangent, twist and bi-tangent and both customised flags, but leaves
        /// inTangent and outTangent unchanged.
        /// </summary>
        public void ResetCustomTangents()
        {
            this.inTangentUser = null;
            this.outTangentUser = null;
            this.inTangentDTUser = null;
            this.outTangentDTUser = null;
            this.inTwist = 0;
            this.outTwist = 0;
            this.inBiTangent = null;
            this.outBiTangent = null;
            this.inTangentCutomedInternal = false;
            this.outTangentCutomedInternal = false;
        }



        #region Constructors

        /// <summary>
        /// Only sets the three flags; position and tangents stay at default zero and obj stays
        /// null.
        /// </summary>
        public CubicPoint(bool isDummy, int curveObj, bool isFinalPt)
        {
            this.isDummy = isDummy;
            this.curveObj = curveObj;
            this.isFinalPt = isFinalPt;
        }

        public CubicPoint() : this(new Vector3(0, 0, 0))
        {

        }

        public CubicPoint(Vector3 vPos)
            :
            this(vPos, new Vector3(0, 0, 0), new Vector3(0, 0, 0))
        {

        }
        public CubicPoint(Vector3 vPos, object obj)
            :
            this(vPos, new Vector3(0, 0, 0), new Vector3(0, 0, 0), obj)
        {

        }

        public CubicPoint(Vector3 vPos, Vector3 inTangent, Vector3 outTangent)
            :
            this(vPos, inTangent, outTangent, null)
        {


        }

        public CubicPoint(Vector3 vPos, Vector3 inTangent, Vector3 outTangent, Object obj)
        {
            this.vPos = vPos;
            // Runs while snappedToSplineVertex is still false, so the guarded setters always store
            // these values.
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            this.obj = obj;
        }


        #endregion


        public CubicPoint Clone()
        {
            CubicPoint pt = new CubicPoint();

            CopyTo(pt);

            return pt;
        }
        public void CopyTo(CubicPoint pt)
        {
             // Goes through the obj getter, so a vertex or edge no longer in its component is
             // copied as null.
             pt.obj = this.obj;
            pt.frozen = frozen;
            // Reference vectors are recreated from their values so the copy does not share them
            // with this point.
            if(refPt != null) pt.refPt = new ReferenceVector3(this.refPt.v);
            if(refPtSnap != null) pt.refPtSnap = new ReferenceVector3(refPtSnap.v);
            if (refSnapNormal != null) pt.refSnapNormal = new ReferenceVector3(refSnapNormal.v);
            if (refTangentNormal != null) pt.refTangentNormal = new ReferenceVector3(refTangentNormal.v);
            if (refCuspPtTangent != null) pt.refCuspPtTangent = new ReferenceVector3(refCuspPtTangent.v);
            pt.vPos = vPos;
            pt.isCBSubPt = isCBSubPt;
            //Point vInTangent and vOutTangent may be incorrect
            pt.inTangentInternal = this.inTangentInternal;
            pt.outTangentInternal = this.outTangentInternal;
            pt.highLighted = this.highLighted;
            pt.selected = this.selected;
            pt.isIniCubicPt = isIniCubicPt;
            pt.scale = scale;
            // Flags such as isDummy, curveObj, isFinalPt, masked, isCuspMarkPt, isZeroTanent and
            // the matrix references are not copied and keep the target's values.
            pt.vScale = vScale;
            pt.rotationAngle = rotationAngle;
            pt.useRotatedOrientation = useRotatedOrientation;
            pt.isAtSplinePoint = isAtSplinePoint;
            pt.splineSegmentIndex = splineSegmentIndex;
            pt.posInSplineSegment = posInSplineSegment;
            if(this.inTangentUser != null)
                pt.inTangentUser = new ReferenceVector3(this.inTangentUser.v);
            if(this.outTangentUser != null)
                pt.outTangentUser = new ReferenceVector3(this.outTangentUser.v);
            if (this.inTangentDTUser != null)
                pt.inTangentDTUser = new ReferenceVector3(this.inTangentDTUser.v);
            if (this.outTangentDTUser != null)
                pt.outTangentDTUser = new ReferenceVector3(this.outTangentDTUser.v);
            pt.inTwist = this.inTwist;
            pt.outTwist = this.outTwist;
            if (this.inBiTangent != null)
                pt.inBiTangent = new ReferenceVector3(this.inBiTangent.v);
            if(this.outBiTangent != null)
                pt.outBiTangent = new ReferenceVector3(this.outBiTangent.v);
            pt.inTangentCutomedInternal = inTangentCutomedInternal;
            pt.outTangentCutomedInternal = outTangentCutomedInternal;
            if (this.ctrlPtA != null)
                pt.ctrlPtA = new ReferenceVector3(this.ctrlPtA.v);
            if (this.ctrlPtB != null)
                pt.ctrlPtB = new ReferenceVector3(this.ctrlPtB.v);
            pt.isLineSegment = isLineSegment;
            pt.tangentCustomized = tangentCustomized;
            pt.snappedToSplineVertex = snappedToSplineVertex;
            pt.snappedToSymmetryCenter = snappedToSymmetryCenter;

        }
        #endregion

    }

    public class CubicCurveSegment
    {
        public CubicPoint point1;
        public CubicPoint point2;


        SlimDX.Vector3 D;
        SlimDX.Vector3 C;
        SlimDX.Vector3 A;
        SlimDX.Vector3 B;


        // the points of the curve will reside in this array
        public  SlimDX.Vector3[] vPts;

        //Relative positions of the pts along spline between 0 and 1 (position inside the segment)
        public float[] positions;


        float[] subSegLengths;
        bool lineList;

        static public int DivScale = 2;

        public static float GetScale(Curve curve, int segIndex, CubicCurveSegment cubicCurveSegment, int subSegIndex, float advancePos)
        {
            float inSegmentLenth = CubicCurveSegment.GetInSegmentLength(cubicCurveSegment, subSegIndex, advancePos);

            // curve.segLengths is read as cumulative, so a single segment's length is its entry
            // minus the previous one.
            float segmentLength = curve.segLengths[segIndex] - (segIndex > 0 ? curve.segLengths[segIndex - 1] : 0);

            float posInSeg = inSegmentLenth / segmentLength;

            // A zero-length segment divides by zero; falling back to 0 returns point1's scale
            // instead of NaN.
            if (float.IsNaN(posInSeg) || float.IsInfinity(posInSeg))
                posInSeg = 0f;

            // Linear blend of the two end scales. Example: scales 1 and 3 at posInSeg 0.25 give
            // 0.75 * 1 + 0.25 * 3 = 1.5.
            return (1f - posInSeg) * cubicCurveSegment.point1.scale + posInSeg * cubicCurveSegment.point2.scale;

        }

        public static float GetInSegmentLength(CubicCurveSegment cubicCurveSegment, int subSegIndex, float advancePos)
        {
            // Cumulative length up to the start of sub segment subSegIndex plus advancePos (0..1)
            // of that sub segment. Example: subSegLengths {2, 5}, subSegIndex 1, advancePos 0.5
            // gives 2 + 0.5 * 3 = 3.5.
            float segmentLength = (subSegIndex > 0 ? cubicCurveSegment.subSegLengths[subSegIndex - 1] : 0) + advancePos * (cubicCurveSegment.subSegLengths[subSegIndex] - (subSegIndex > 0 ? cubicCurveSegment.subSegLengths[subSegIndex - 1] : 0));

            return segmentLength;
        }

        public static float ComputeData(Curve curve, CubicCurveSegment cubicCurveSegment, bool lineList)
        {
            return ComputeData(curve, cubicCurveSegment, lineList, false);
        }

        public static float ComputeData(Curve curve, CubicCurveSegment cubicCurveSegment, bool lineList, bool update)
        {
            cubicCurveSegment.lineList = lineList;

            SlimDX.Vector3 vCurvePt1 = cubicCurveSegment.point1.vPos;
            SlimDX.Vector3 cvCurveVec1 = cubicCurveSegment.point1.outTangent;
            // In line list mode both tangents are zeroed so the cubic collapses to the straight
            // chord between the two positions.
            if (lineList)
                cvCurveVec1 = SlimDX.Vector3.Zero;

            SlimDX.Vector3 vCurvePt2 = cubicCurveSegment.point2.vPos;
            SlimDX.Vector3 cvCurveVec2 = cubicCurveSegment.point2.inTangent;
            if (lineList)
                cvCurveVec2 = SlimDX.Vector3.Zero;

            cubicCurveSegment.D = vCurvePt1;
            cubicCurveSegment.C = cvCurveVec1;
            // Hermite-to-power-basis coefficients so that P(t) = A*t^3 + B*t^2 + C*t + D, with
            // P(0) = point1.vPos, P(1) = point2.vPos, P'(0) = point1 outTangent and P'(1) = point2
            // inTangent.
            cubicCurveSegment.A = 2f * (vCurvePt1 - vCurvePt2) + cvCurveVec1 + cvCurveVec2;
            cubicCurveSegment.B = 3f * (vCurvePt2 - vCurvePt1) - 2 * cvCurveVec1 - cvCurveVec2;

            // our interpolation parameter t

            int divNum = DivScale * 20;

            // Later assignments win: curveCBPts being set forces 2 samples even when importing,
            // and importing overrides lineList.
            if (lineList)
                divNum = 2;


            if (curve.importingIntoDrawMeshTool)
                divNum = DivScale * 40;

            if (curve.curveCBPts != null)
                divNum = 2;

            SlimDX.Vector3[] vPtsTemp;

            // With update the existing arrays are reused, so vPts and subSegLengths must already
            // exist from an earlier non-update call; the sample count then stays the old one even
            // if divNum would now differ.
            if (update)
                vPtsTemp = cubicCurveSegment.vPts;
            else
                vPtsTemp = new SlimDX.Vector3[divNum];

            cubicCurveSegment.vPts = vPtsTemp;

            if (!update)
                cubicCurveSegment.subSegLengths = new float[vPtsTemp.Length - 1];


            for (int i = 0; i < vPtsTemp.Length; i++) // calculate the vertices
            {
                // Samples are evenly spaced in t, not in arc length, so with a divNum of 40 t runs
                // 0, 1/39, ..., 1 and both end points are always included.
                float t = (float)i / (float)(vPtsTemp.Length - 1);


                vPtsTemp[i] = cubicCurveSegment.A * t * t * t + cubicCurveSegment.B * t * t + cubicCurveSegment.C * t + cubicCurveSegment.D;
            }

            cubicCurveSegment.vPts = vPtsTemp;
            // subSegLengths is cumulative: entry i is the arc length from vPts[0] to vPts[i + 1],
            // so the last entry is the whole sampled length returned below.
            for (int i = 0; i < cubicCurveSegment.subSegLengths.Length; i++)
                cubicCurveSegment.subSegLengths[i] = (cubicCurveSegment.vPts[i + 1] - cubicCurveSegment.vPts[i]).Length() + (i > 0 ? cubicCurveSegment.subSegLengths[i - 1] : 0);

            return cubicCurveSegment.subSegLengths[cubicCurveSegment.subSegLengths.Length - 1];

        }


        public CubicCurveSegment(CubicPoint point1, CubicPoint point2)
        {
            this.point1 = point1;
            this.point2 = point2;
        }

        public CubicCurveSegment Clone()
        {
            // The points are shared with the original, not cloned; only the sampled data and
            // coefficients are copied.
            CubicCurveSegment clone = new CubicCurveSegment(point1, point2);

            clone.D = D;
            clone.C = C;
            clone.A = A;
            clone.B = B;

            clone.lineList = lineList;

            // Requires ComputeData to have run first, since vPts and subSegLengths are otherwise
            // null.
            clone.vPts = new Vector3[vPts.Length];
            for (int i = 0; i < vPts.Length; i++)
                clone.vPts[i] = vPts[i];

            clone.subSegLengths = new float[subSegLengths.Length];
            for (int i = 0; i < subSegLengths.Length; i++)
                clone.subSegLengths[i] = subSegLengths[i];

            return clone;
        }
        public void GetPoint(float lengthFromStartPoint, out SlimDX.Vector3 vPosition, out SlimDX.Vector3 vTangent)
        {
            SlimDX.Vector3 vTangentDT;
            GetPoint(lengthFromStartPoint, out vPosition, out vTangent, out vTangentDT);
        }

        //If lineList GetPoint can only give an approximation of what is on the segment because the points will be clustered in the middle.

        public void GetPoint(float lengthFromStartPoint, out SlimDX.Vector3 vPosition, out SlimDX.Vector3 vTangent, out SlimDX.Vector3 vTangentDT)
        {
            vPosition = SlimDX.Vector3.Zero;
            vTangent = SlimDX.Vector3.Zero;
            vTangentDT = SlimDX.Vector3.Zero; //Double Tangent means the tanget of the tangents

            for (int i = 0; i < subSegLengths.Length; i++)
            {
                // Finds the first sub segment whose cumulative end exceeds the requested length;
                // the last sub segment also takes lengths past the end, so advanceLength can
                // exceed 1 there and extrapolate.
                if (lengthFromStartPoint < subSegLengths[i] || i == subSegLengths.Length - 1)
                {

                    // min and max are the t values at the sub segment's two samples, so the
                    // arc-length fraction is mapped linearly onto t within that sub segment.
                    float min = (float)i / (float)(vPts.Length - 1);
                    float max = (float)(i + 1) / (float)(vPts.Length - 1);

                    float advanceLength;
                    if (i == 0)
                        advanceLength = (lengthFromStartPoint / subSegLengths[i]);
                    else
                        advanceLength = (lengthFromStartPoint - subSegLengths[i - 1]) / (subSegLengths[i] - subSegLengths[i - 1]);

                    // A zero-length sub segment gives NaN or infinity here; the loop then moves
                    // on, and if none succeeds the end point fallback below is used.
                    if (!float.IsNaN(advanceLength) && !float.IsInfinity(advanceLength))
                    {


                        //////////////////////CAUTION/////////////////////////////////
                        // Small precision errors can push advanceLength just outside [0, 1],
                        // so values within a small epsilon of the bounds are clamped.
                        float clampEpsilon = .0001f;                      
                        if (advanceLength < 0 && Math.Abs(advanceLength) < clampEpsilon)
                            advanceLength = 0;
                        else
                        if (advanceLength > 1.0f && Math.Abs(advanceLength - 1.0f) < clampEpsilon)
                            advanceLength = 1.0f;


                        // Example: 40 samples, i = 3, advanceLength 0.5 gives t = 3/39 + 0.5 *
                        // (1/39) = 3.5/39.
                        float t = min + (advanceLength) * (max - min);


                        vPosition = A * t * t * t + B * t * t + C * t + D;
                        // First and second derivatives of the cubic with respect to t; they are
                        // not normalised.
                        vTangent = 3 * A * t * t + 2 * B * t + C;
                        vTangentDT = 6 * A * t + 2 * B;

                        // Only the position is replaced by the straight interpolation; the
                        // tangents still come from the cubic, which has zero end tangents in this
                        // mode.
                        if (lineList)
                            vPosition = point1.vPos + (GetInSegmentLength(this, i, advanceLength) / subSegLengths[subSegLengths.Length - 1]) * (point2.vPos - point1.vPos);

                        return;
                    }
                }
            }
            // The fallback does not set vTangentDT, which stays zero.
            vPosition = point2.vPos;
            vTangent = point2.outTangent;

        }


        /// <summary>
        /// Every point within a segment has a relative position on the segment line between 0 and 1, 
        /// but if the segment has different lengths for different sub segments of the point during
        /// interpolation then each point on the segment will have a different relative position
        /// across the segment. This function saves the computed relative position in an array.
        /// </summary>
        public void ComputePointPositions()
        {
            float segLength = 0;
            float[] lens = new float[vPts.Length];
            lens[0] = 0;

            for (int i = 0; i < vPts.Length - 1; i++)
            {
                SlimDX.Vector3 v = vPts[i];
                SlimDX.Vector3 vNext = vPts[i + 1];

                float sub = (v - vNext).Length();
                segLength += sub;

                lens[i + 1] = segLength;
            }

            positions = new float[vPts.Length];

            for (int i = 0; i < vPts.Length; i++)
            {
                // Divides each cumulative length by the total, so positions run from 0 at the
                // first sample to 1 at the last.
                float pos = lens[i] / segLength;

                // When all samples coincide the total is zero; the entry is skipped and stays 0
                // from the new array.
                if (float.IsNaN(pos) || float.IsInfinity(pos))
                    continue;

                // Guards against a rounding overshoot past 1 at the last sample.
                pos = Math.Min(1.0f, pos);

                positions[i] = pos;
            }

        }
    }
}
