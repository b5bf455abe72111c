/*
 * Turns an ordered list of CBCurvePoint markers into one sampled 3D polyline. BuildCurveUnits
 * splits the markers into units at joint points, which are points that are neither circle nor
 * control points. BuildCubicPoints samples each unit as a circular or elliptic arc, a straight
 * segment or a Bezier curve, and the unit samples are joined into one CubicPoint list in which
 * each shared end point is stored once. All arc geometry comes from ComputeCircleDataCore, which
 * works in a local frame built on the chord between the arc's end markers. ComputeCicleTangents,
 * GetCirclePointFromArcHeight and GetCirclePointArcCenter reuse it to expose end tangents, an
 * arc-height point or the arc center. After a build, each unit keeps only index ranges into the
 * input markers and the combined samples.
 */
using System;
using SlimDX;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// One section of a curve running from one joint point to the next. While BuildCurveUnits runs,
    /// a unit holds its markers and its samples. Afterwards only the four index fields are kept, so
    /// a unit maps a span of the input marker list onto a span of the combined sample list.
    /// </summary>
    public class CBCurveUnit
    {
        /// <summary>
        /// Global multiplier for every division count below. With 2, a Bezier unit gets at most 2 *
        /// 500 = 1000 divisions and a plain arc gets between 2 * 10 and 2 * 50. Changing it affects
        /// every later build.
        /// </summary>
        public static int DivScale = 2;
        /// <summary>
        /// Bounds, before scaling, for arc division counts. ComputeCircleDataCore picks a count
        /// between them in proportion to the swept angle.
        /// </summary>
        static int MaxCircleDiv = 50;
        static int MinCircleDiv = 10;
        /// <summary>
        /// Bezier sampling bounds: each degree of the curve adds DivScale * 30 divisions, capped at
        /// DivScale * 500.
        /// </summary>
        static int MaxBezierDiv = 500;
        static int MinBezierDiv = 30;
        //interpolated points on curveCBPts, each unit point may be vertex, circle point or normal point
        public ArrayList curveCBPts;
        //we can download the whole curve by several curveUnits
        public ArrayList cubicPts;
        //the index of cb points at this unit
        public int startCBIndexInCurve = -1;
        /// <summary>
        /// Index in the input marker list of this unit's last marker. For the closing unit of a
        /// closed curve it is 0, because that unit ends on the first marker again.
        /// </summary>
        public int endCBIndexInCurve = -1;

        //the index of points on dowloaded curve by the whole curve's divs
        public int startIndexInCurve = -1;
        /// <summary>
        /// Together with startIndexInCurve this is the unit's range in the combined cubicPts list.
        /// Consecutive units share one index, and the last unit of a closed curve gets 0 here.
        /// </summary>
        public int endIndexInCurve = -1;

        //given a series of control cube-bezier points(discrete points on a curve), 
        //and get cubic curve unit sections and cubic interpolated points on all section
        //a CBCurvePoint can be vertex, circle point or normal control point
        public static void BuildCurveUnits(ArrayList curvePtsIn,bool isClosed, out ArrayList curveUnits,out ArrayList cubicPts)
        {
            // Both outputs are always non-null lists and stay empty when the input is null or
            // empty. Every input element must be a CBCurvePoint, or the casts throw.
            curveUnits = new ArrayList();
            cubicPts = new ArrayList();
            //a series of cube-bezier judgement principles
            if (curvePtsIn != null && curvePtsIn.Count > 0)
            {
                // The bounding box of the markers sets the simplification tolerance, so the
                // tolerance scales with the curve's largest extent. For example, a curve spanning
                // 10 in X and less in Y and Z gets curveSimplifyThreholdK * 10.
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;
                float minZ = float.MaxValue;
                float maxZ = float.MinValue;
                foreach (CBCurvePoint tCp in curvePtsIn)
                {
                    if (minX > tCp.vPos.X) minX = tCp.vPos.X;
                    if (maxX < tCp.vPos.X) maxX = tCp.vPos.X;
                    if (minY > tCp.vPos.Y) minY = tCp.vPos.Y;
                    if (maxY < tCp.vPos.Y) maxY = tCp.vPos.Y;
                    if (minZ > tCp.vPos.Z) minZ = tCp.vPos.Z;
                    if (maxZ < tCp.vPos.Z) maxZ = tCp.vPos.Z;
                }

                float simplyThreshold = Curve.curveSimplifyThreholdK * Math.Max(maxX - minX, Math.Max(maxY - minY, maxZ - minZ));
                {
                    //cut curve by jointpoint
                    bool hasBuildUnit = false;
                    // A three-marker curve whose last two markers are both circle or control
                    // points has no second joint to close a unit. It therefore becomes a single
                    // unit of all three markers, and BuildCubicPoints recognises the same pattern.
                    if (curvePtsIn.Count == 3)
                    {
                        CBCurvePoint cpA = (CBCurvePoint)curvePtsIn[0];
                        CBCurvePoint cpM = (CBCurvePoint)curvePtsIn[1];
                        CBCurvePoint cpB = (CBCurvePoint)curvePtsIn[2];
                        if (  cpM.isCirclePt || cpM.isControlPt )
                        {
                            if(cpB.isCirclePt || cpB.isControlPt)
                            {
                                hasBuildUnit = true;
                                CBCurveUnit cUnit = new CBCurveUnit(new ArrayList() { cpA, cpM, cpB });
                                curveUnits.Add(cUnit);
                            }
                        }
                    }
                    // In the general case each joint ends the current unit and also starts the
                    // next one. For J0 C1 J2 K3 K4 J5 (J joint, C circle, K control) this gives
                    // [J0 C1 J2] and [J2 K3 K4 J5]. With isClosed the loop takes one extra step
                    // that revisits J0, which adds the closing unit [J5 J0].
                    if(hasBuildUnit == false)//general case
                    {
                        ArrayList uPtsArray = new ArrayList();
                        for (int i = 0; i < curvePtsIn.Count + 1; i++)
                        {
                            if (i == curvePtsIn.Count && !isClosed) break;
                            CBCurvePoint cp = (CBCurvePoint)curvePtsIn[i % curvePtsIn.Count];
                            uPtsArray.Add(cp);
                            // A unit is only emitted when a joint closes it and it holds at least
                            // two markers. The Count > 1 test stops the very first joint from
                            // forming a one-point unit.
                            if (!cp.isCirclePt && !cp.isControlPt && uPtsArray.Count > 1)
                            {
                                CBCurveUnit cUnit = new CBCurveUnit(uPtsArray);
                                curveUnits.Add(cUnit);
                                uPtsArray = new ArrayList();
                                uPtsArray.Add(cp);
                            }
                        }
                    }
                    // Sample indices continue across units, because each unit's first sample
                    // repeats the previous unit's last one. Units with 5 and 3 samples get ranges
                    // 0..4 and 4..6. The combined list takes samples 0-3 from the first unit and
                    // 4-5 from the second, plus sample 6 only when the curve is open.
                    int curveCubicStartIndex = 0;
                    for (int j = 0; j < curveUnits.Count; j++)
                    {
                        CBCurveUnit cUnit = (CBCurveUnit)curveUnits[j];
                        BuildCubicPoints(cUnit, simplyThreshold);
                        cUnit.startIndexInCurve = curveCubicStartIndex;
                        cUnit.endIndexInCurve = curveCubicStartIndex + cUnit.cubicPts.Count - 1;
                        curveCubicStartIndex = cUnit.endIndexInCurve;

                        // The last sample is skipped so that the shared end point is stored once,
                        // by the following unit.
                        for (int cbiter = 0; cbiter < cUnit.cubicPts.Count - 1; cbiter++)
                        {
                            cubicPts.Add(cUnit.cubicPts[cbiter]);
                        }

                        if (j == curveUnits.Count - 1)
                        {
                            // A closed curve ends where it began, so the last unit's end index
                            // points back to sample 0 and its final sample is not appended.
                            if (isClosed)
                            {
                                cUnit.endIndexInCurve = 0;
                            }
                            else
                            {
                                cubicPts.Add(cUnit.cubicPts[cUnit.cubicPts.Count - 1]);
                            }
                        }

                        // IndexOf compares with Equals, which CBCurvePoint does not override, so
                        // markers are found by reference. This works because units hold the same
                        // objects as curvePtsIn.
                        cUnit.startCBIndexInCurve = curvePtsIn.IndexOf(cUnit.curveCBPts[0]);
                        cUnit.endCBIndexInCurve = curvePtsIn.IndexOf(cUnit.curveCBPts[cUnit.curveCBPts.Count-1]);
                        // Both lists are dropped once the indices are recorded. Units returned to
                        // the caller carry only index ranges, and the samples live in the out
                        // cubicPts list.
                        cUnit.curveCBPts = null;
                        cUnit.cubicPts = null;
                    }
                }
            }
        }

        //communicate with different types of points
        private static void BuildCubicPoints(CBCurveUnit u,float simplyThreshold)
        {
            // Picks a sampling method from the unit's marker count and marker types, then stores
            // the result in u.cubicPts. The cases are tried in order: three markers of circle plus
            // control, three markers with a middle circle point, four markers with an inner circle
            // point, two markers, and finally a Bezier curve through all markers.
            ArrayList cPts = new ArrayList();
            bool builtThreePtUnit = false;
            // Same pattern as the single-unit case in BuildCurveUnits: three markers whose last
            // two are both circle or control points.
            if (u.curveCBPts.Count == 3)
            {
                if (((CBCurvePoint)u.curveCBPts[1]).isCirclePt || ((CBCurvePoint)u.curveCBPts[1]).isControlPt)
                {
                    if (((CBCurvePoint)u.curveCBPts[2]).isCirclePt || ((CBCurvePoint)u.curveCBPts[2]).isControlPt)
                    {
                        builtThreePtUnit = true;
                        CBCurvePoint cpA = (CBCurvePoint)u.curveCBPts[0];
                        CBCurvePoint cpM = (CBCurvePoint)u.curveCBPts[1];
                        CBCurvePoint cpB = (CBCurvePoint)u.curveCBPts[2];
                        // If the middle marker is a control point it is swapped into cpB, so that
                        // cpM holds the other marker.
                        if (cpM.isControlPt)
                        {
                            CBCurvePoint tPt = cpM;
                            cpM = cpB;
                            cpB = tPt;
                        }

                        // Projects cpB onto the line through cpM and cpA to measure how far it
                        // reaches along the direction from cpM to cpA.
                        Vector3 horDir = My3DUtil.NormalizeVector3(cpA.vPos - cpM.vPos);
                        Vector3 cpBProjPtOnA = cpM.vPos + Vector3.Dot(cpB.vPos - cpM.vPos, horDir) * horDir;
                        //b is in the same side of a,we should add another point to make a new tangent vector
                        //because we cannot use the unit tangent vector
                        if(Vector3.Dot(cpBProjPtOnA-cpM.vPos ,cpA.vPos-cpM.vPos)>0)//in same side
                        {
                            //if(b is too close to a
                            Vector3 vecMA = cpA.vPos - cpM.vPos;
                            float distanceMA = vecMA.Length();
                            Vector3 vecBProj = cpBProjPtOnA - cpM.vPos;
                            // When that projection is on cpA's side and longer than three quarters
                            // of the distance from cpM to cpA, cpA is replaced by a joint-type
                            // point at 2 * cpA - cpM. Example: cpM at the origin, cpA at (1,0,0)
                            // and cpB at (0.9,0.5,0) give a projection of 0.9 > 0.75, so cpA moves
                            // to (2,0,0).
                            if(vecBProj.Length() >  0.75f * distanceMA)
                            {
                                //change a
                                cpA = new CBCurvePoint(cpA.vPos + cpA.vPos - cpM.vPos, false, false);
                            }
                        }                        

                        // This case uses the doubled range 2 * DivScale * 10 to 2 * DivScale * 50,
                        // which is 40 to 200 with DivScale 2.
                        int maxCircleDivNumber = 2 * CBCurveUnit.DivScale *  MaxCircleDiv;
                        int minCircleDivNumber = 2 * CBCurveUnit.DivScale * MinCircleDiv;
                        bool goingBack = false;
                        ArrayList arCubicPts;
                        Vector3 inTangent;
                        Vector3 outTangent;
                        // The chord runs from cpA to cpM, and cpB is passed both as the middle
                        // point and as cpCtrl. Because these are the same object,
                        // ComputeCircleDataCore treats the call as its coLinear case.
                        if (ComputeCircleData(cpA, cpB, cpM, cpB, minCircleDivNumber, maxCircleDivNumber , out arCubicPts ,
                            out inTangent , out outTangent))
                        {
                            goingBack = true;
                            cPts = arCubicPts;
                        }                        
                        
                        // When no arc can be built, the three marker positions are kept as a
                        // polyline.
                        if (!goingBack)
                        {
                            CubicPoint p0 = new CubicPoint(cpA.vPos);
                            CubicPoint p1 = new CubicPoint(cpM.vPos);
                            CubicPoint p2 = new CubicPoint(cpB.vPos);
                            cPts.Add(p0);
                            cPts.Add(p1);
                            cPts.Add(p2);
                        }
                    }
                }
            }

            //take a circle point as control point
            if (!builtThreePtUnit && u.curveCBPts.Count == 3 && (((CBCurvePoint)u.curveCBPts[1]).isCirclePt) )
            {                
                // Plain three-point arcs use the single range DivScale * 10 to DivScale * 50,
                // which is 20 to 100 with DivScale 2.
                int maxCircleDivNumber = DivScale * MaxCircleDiv;   
                int minCircleDivNumber = DivScale * MinCircleDiv;  
            
                bool goingBack = false;
                ArrayList arCubicPts;
                Vector3 inTangent;
                Vector3 outTangent;
                if (ComputeCircleData(((CBCurvePoint)u.curveCBPts[0]), ((CBCurvePoint)u.curveCBPts[1]),
                    ((CBCurvePoint)u.curveCBPts[2]), null, minCircleDivNumber, maxCircleDivNumber,
                    out arCubicPts, out inTangent, out outTangent))
                {
                    goingBack = true;
                    cPts = arCubicPts;
                }

                if (!goingBack)
                {
                    CubicPoint p0 = new CubicPoint(((CBCurvePoint)u.curveCBPts[0]).vPos);
                    CubicPoint p1 = new CubicPoint(((CBCurvePoint)u.curveCBPts[2]).vPos);
                    cPts.Add(p0);
                    cPts.Add(p1);
                }                
            }
            else if (u.curveCBPts.Count == 4 && ( (((CBCurvePoint)u.curveCBPts[1]).isCirclePt)
                || (((CBCurvePoint)u.curveCBPts[2]).isCirclePt))   )
            {
                int maxCircleDivNumber = DivScale * 2 * MaxCircleDiv;   
                int minCircleDivNumber = DivScale * 2 * MinCircleDiv;  
               
                bool goingBack = false;
                CBCurvePoint cpA, cpB;
                // The inner circle point becomes the arc's middle and the other inner marker acts
                // as the control that reshapes it. The chord runs between the two outer markers.
                // When both inner markers are circle points, index 1 is the middle.
                if (((CBCurvePoint)u.curveCBPts[1]).isCirclePt)
                {
                    cpA = (CBCurvePoint)u.curveCBPts[1];
                    cpB = (CBCurvePoint)u.curveCBPts[2];
                }
                else
                {
                    cpA = (CBCurvePoint)u.curveCBPts[2];
                    cpB = (CBCurvePoint)u.curveCBPts[1];
                }
                ArrayList arCubicPts;
                Vector3 inTangent;
                Vector3 outTangent;
                if (ComputeCircleData(((CBCurvePoint)u.curveCBPts[0]), cpA , 
                    ((CBCurvePoint)u.curveCBPts[3]), cpB,
                    minCircleDivNumber, maxCircleDivNumber, out arCubicPts, out inTangent, out outTangent))
                {
                    goingBack = true;
                    cPts = arCubicPts;
                }

                if (!goingBack)
                {
                    CubicPoint p0 = new CubicPoint(((CBCurvePoint)u.curveCBPts[0]).vPos);
                    CubicPoint p1 = new CubicPoint(((CBCurvePoint)u.curveCBPts[3]).vPos);
                    cPts.Add(p0);
                    cPts.Add(p1);
                }
            }else if (u.curveCBPts.Count == 2)
            {
                // Two markers with nothing between them form a straight segment.
                CubicPoint p0 = new CubicPoint(((CBCurvePoint)u.curveCBPts[0]).vPos);
                CubicPoint p1 = new CubicPoint(((CBCurvePoint)u.curveCBPts[1]).vPos);
                cPts.Add(p0);
                cPts.Add(p1);
            }
            else if (!builtThreePtUnit) //general cases
            {
                // Any other unit is a Bezier curve of degree n = marker count - 1, sampled at
                // min(DivScale * 500, DivScale * 30 * n) + 1 parameter values. A cubic with
                // DivScale 2 gets min(1000, 180) = 180 divisions, which is 181 points. The
                // !builtThreePtUnit guard keeps this branch from replacing an arc already built.
                int maxDivNumber = DivScale * MaxBezierDiv;
                int minDivNumber = DivScale * MinBezierDiv;
                int divNumber = Math.Min(maxDivNumber, minDivNumber * (u.curveCBPts.Count -1));
                 ArrayList currPts = new ArrayList();

                 int endIndex = u.curveCBPts.Count - 1;
                 // Each sample is the sum over j of n!/(j!(n-j)!) * t^j * (1-t)^(n-j) times marker
                 // j. Degrees up to 11 use float factorials. From degree 12 on, the factorials and
                 // weights are computed in double, which carries the larger factorials with more
                 // precision.
                 if (endIndex < 12)
                 {
                     float itemXSequenceValue = CBCurveUnit.GetSequenceMultipy_float(endIndex);
                     for (int i = 0; i < divNumber + 1; i++)
                     {
                         Vector3 pos = new Vector3(0);
                         float tValue = (float)i / divNumber;
                         for (int j = 0; j < endIndex + 1; j++)
                         {
                             float value = itemXSequenceValue /
                                  (CBCurveUnit.GetSequenceMultipy_float(j) * CBCurveUnit.GetSequenceMultipy_float(endIndex - j));
                             value = value * (float)Math.Pow(tValue, j) * (float)Math.Pow(1 - tValue, endIndex - j);
                             pos = pos + value * ((CBCurvePoint)u.curveCBPts[j]).vPos;
                         }
                         currPts.Add(pos);
                     }
                 }
                 else
                 {
                     double itemXSequenceValue = CBCurveUnit.GetSequenceMultipy_double(endIndex);
                     for (int i = 0; i < divNumber + 1; i++)
                     {
                         Vector3 pos = new Vector3(0);
                         float tValue = (float)i / divNumber;
                         for (int j = 0; j < endIndex + 1; j++)
                         {
                             double value = itemXSequenceValue /
                                 (CBCurveUnit.GetSequenceMultipy_double(j) * CBCurveUnit.GetSequenceMultipy_double(endIndex - j));
                             value = value * Math.Pow(tValue, j) * Math.Pow(1 - tValue, endIndex - j);
                             pos = (float)value * ((CBCurvePoint)u.curveCBPts[j]).vPos + pos;
                         }
                         currPts.Add(pos);
                     }
                 }
                // The dense samples are thinned with the tolerance from BuildCurveUnits and then
                // wrapped as sub points.
                currPts = Curve.SimplifyCurvePoints(currPts, false,
                            false,simplyThreshold);
                foreach (Vector3 pos in currPts)
                {
                    CubicPoint p = new CubicPoint(pos);
                    p.isCBSubPt = true;
                    cPts.Add(p);
                }
            }


            // Whatever branch ran, the first and last samples are the unit's ends and are never
            // flagged as sub points. Interior flags stay as each branch set them.
            for (int i = 0; i < cPts.Count; i++)
            {
                if (i == 0 || i == cPts.Count - 1)
                {
                    ((CubicPoint)cPts[i]).isCBSubPt = false;
                }
            }
            u.cubicPts = cPts;
        }

        /// <summary>
        /// Fits the arc through circle point cpM and returns its in and out tangents, with cpA and
        /// cpB set to the end markers used. If both neighbours are joints, the arc spans them.
        /// Otherwise the neighbour that is a control point shapes the arc, and the chord runs from
        /// the other neighbour to the control's far neighbour. cpA and cpB can be set even when
        /// false is returned.
        /// </summary>
        public static bool ComputeCicleTangents(Curve curve ,CBCurvePoint cpM, out CBCurvePoint cpA, out CBCurvePoint cpB,
            out Vector3 inTangent, out Vector3 outTangent)
        {
            cpA = null;
            cpB = null;
            inTangent = new Vector3();
            outTangent = new Vector3();

            if (curve.curveCBPts != null)
            {
                int mIndex = -1;
                // cpM is matched by reference; if it is not in the list, the method returns false.
                for (int i = 0; i < curve.curveCBPts.Count; i++)
                {
                    if (curve.curveCBPts[i] == cpM)
                    {                        
                        mIndex = i;
                        break;
                    }
                }
                if (mIndex != -1)
                {
                    // Adding Count before the modulo keeps prevIndex non-negative on an enclosed
                    // curve. For example, with 5 markers and mIndex 0, prevIndex becomes 4.
                    int prevIndex = mIndex - 1;
                    int nextIndex = mIndex + 1;
                    if (curve.isEnclosed)
                    {
                        prevIndex = (curve.curveCBPts.Count + prevIndex) % curve.curveCBPts.Count;
                        nextIndex = (curve.curveCBPts.Count + nextIndex) % curve.curveCBPts.Count;
                    }
                    // On an open curve this rejects a cpM at either end.
                    if (prevIndex > -1 && nextIndex < curve.curveCBPts.Count)
                    {
                        cpA = (CBCurvePoint)curve.curveCBPts[prevIndex];
                        cpB = (CBCurvePoint)curve.curveCBPts[nextIndex];
                        if (cpA.IsJointPoint && cpB.IsJointPoint)
                        {
                            int maxCircleDivNumber = CBCurveUnit.DivScale* MaxCircleDiv;   
                            int minCircleDivNumber = CBCurveUnit.DivScale*MinCircleDiv;   
                            
                            ArrayList arCubicPts;
                            if (ComputeCircleData(cpA, cpM, cpB,null , maxCircleDivNumber, minCircleDivNumber, 
                                out arCubicPts, out inTangent, out outTangent))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            int maxCircleDivNumber = CBCurveUnit.DivScale * 2 * MaxCircleDiv;   
                            int minCircleDivNumber = CBCurveUnit.DivScale * 2 * MinCircleDiv;   
                            CBCurvePoint cpProcess = null;
                            CBCurvePoint cpCtrl = null;
                            if (cpA.isControlPt)
                            {
                                cpProcess = cpB;
                                cpCtrl = cpA;
                            }
                            else if (cpB.isControlPt)
                            {
                                cpProcess = cpA;
                                cpCtrl = cpB;
                            }
                            // If neither neighbour is a control point, for example one is another
                            // circle point, nothing is computed and false is returned.
                            if (cpProcess != null && cpCtrl != null)
                            {
                                CBCurvePoint cpPrev, cpNext;
                                Curve.GetAdjCBCurvePoints(curve.curveCBPts,curve.isEnclosed,
                                    cpCtrl, out cpPrev, out cpNext);
                                if (cpPrev != null && cpNext != null)
                                {
                                    // cpCC is whichever point returned by
                                    // Curve.GetAdjCBCurvePoints for the control is not cpM. The
                                    // arc therefore runs from cpProcess past cpM to cpCC, shaped
                                    // by the control.
                                    CBCurvePoint cpCC = (cpPrev != cpM) ? cpPrev : cpNext;
                                    cpA = cpProcess;
                                    cpB = cpCC;
                                    ArrayList arCubicPts;
                                    if (ComputeCircleData(cpProcess, cpM, cpCC, cpCtrl,
                                        maxCircleDivNumber, minCircleDivNumber , out arCubicPts, out inTangent, out outTangent))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }                 
                }
            }

            return false;
        }

        //compute tangents of cur point
        //if not use tangents to gen a curve, the angle between two vectors should not be obtuse.
        private static bool  ComputeCircleData(CBCurvePoint cpA,CBCurvePoint cpM,CBCurvePoint cpB,CBCurvePoint cpCtrl,
            int minDiv ,int maxDiv , out ArrayList cubicPts, out Vector3 inTangent, out Vector3 outTangent)
        {
            // Thin wrapper over ComputeCircleDataCore with arc height 0 that discards the
            // arc-height point and the center.
            Vector3 cirleCenter, arcHeightPt;
            return ComputeCircleDataCore(cpA, cpM, cpB, cpCtrl, minDiv, maxDiv, 0, out cubicPts,
                out inTangent, out outTangent, out arcHeightPt, out cirleCenter);
        }

        /// <summary>
        /// Fits an arc from cpA through the height of cpM to cpB and samples it as 2 * divNumber +
        /// 1 points. It also returns the end tangents, the world-space center and a point arcHeight
        /// from the chord midpoint. A cpCtrl on the apex side of the center stretches the arc into
        /// an ellipse, and one on the other side pulls the middle toward the center. Returns false
        /// for a zero-length chord, a cpM on the chord line, a center over 1000 chord lengths away,
        /// or an arc of one degree or less.
        /// </summary>
        private static bool ComputeCircleDataCore(CBCurvePoint cpA, CBCurvePoint cpM, CBCurvePoint cpB, 
            CBCurvePoint cpCtrl, int minDiv, int maxDiv, float arcHeight, out ArrayList cubicPts, out Vector3 inTangent,
            out Vector3 outTangent, out Vector3 arcHeightPt, out Vector3 arCenter)
        {
            // coLinear is true only when the same object is passed as cpM and cpCtrl, and it
            // forces the half-circle shape below.
            bool coLinear = cpM == cpCtrl;
            bool computeCurveOK = false;
            cubicPts = new ArrayList();
            inTangent = new Vector3(0);
            outTangent = new Vector3(0);
            arcHeightPt = new Vector3();
            arCenter = new Vector3();

            Vector3 pointPrev = cpA.vPos;
            Vector3 pointM = cpM.vPos;
            Vector3 pointNext = cpB.vPos;

            // Local frame: X runs along the chord from cpA to cpB, Z is normal to the plane of the
            // three points, and Y = Z cross X lies in that plane perpendicular to the chord. The
            // origin is the chord midpoint. The matrix rows are these axes plus the origin, so the
            // matrix maps local to world and its inverse maps world to local.
            Vector3 vecX = My3DUtil.NormalizeVector3(pointNext - pointPrev);
            if (vecX != Vector3.Zero)
            {
                Vector3 vecZ =My3DUtil.NormalizeVector3( Vector3.Cross(pointM - pointPrev, vecX));
                if (vecZ != Vector3.Zero)
                {
                    Vector3 vecY = Vector3.Cross(vecZ, vecX);
                    Vector3 localOri = 0.5f * (pointPrev + pointNext);
                    Matrix matLocal= Matrix.Identity;
                    matLocal.M11 = vecX.X; matLocal.M12 = vecX.Y; matLocal.M13 = vecX.Z;
                    matLocal.M21 = vecY.X; matLocal.M22 = vecY.Y; matLocal.M23 = vecY.Z;
                    matLocal.M31 = vecZ.X; matLocal.M32 = vecZ.Y; matLocal.M33 = vecZ.Z;
                    matLocal.M41 = localOri.X; matLocal.M42 = localOri.Y; matLocal.M43 = localOri.Z;
                    float lineLength = (pointNext - pointPrev).Length();
                    // In local coordinates the chord ends are (-L/2, 0, 0) and (L/2, 0, 0), where
                    // L is the chord length. cpM keeps only its Y coordinate h, so the arc is
                    // symmetric about the chord bisector and passes through (0, h), not
                    // necessarily through cpM itself.
                    Vector3 ptA = new Vector3(-0.5f * lineLength, 0, 0);
                    Vector3 ptB = new Vector3(-ptA.X, 0, 0);
                    Vector3 circlePosLocal = Vector3.TransformCoordinate(pointM, Matrix.Invert(matLocal));
                    Vector3 circlePosLocalProj = circlePosLocal;
                    circlePosLocalProj.X = 0;
                    circlePosLocalProj.Z = 0;
                    // arcHeightPt lies arcHeight along local Y from the chord midpoint, on cpM's
                    // side because of the sign factor. With arcHeight 0 it is just the midpoint.
                    arcHeightPt = new Vector3(0, Math.Sign(circlePosLocalProj.Y) * arcHeight, 0);
                    arcHeightPt = Vector3.TransformCoordinate(arcHeightPt, matLocal);          
                    //intercept with curve diameter
                    //if circle diameter is bigger enough,can be catched use circles
                    float innerPointCoordValue = (circlePosLocalProj.Y * circlePosLocalProj.Y - ptA.X * ptA.X) / (2 * circlePosLocalProj.Y);
                    // The center of the circle through both chord ends and (0, h) is (0, c). From
                    // c^2 + (L/2)^2 = (h - c)^2 follows c = (h^2 - (L/2)^2) / (2h), with radius |c
                    // - h|. For L = 2 and h = 1 this gives c = 0 and radius 1, a half circle; for
                    // h = 0.5 it gives c = -0.75 and radius 1.25.
                    bool usePtsBetweenMAndCPCtrl = false;
                    // A NaN or infinite c, or a center more than 1000 chord lengths away (an
                    // almost flat arc), skips all later steps, and the method returns false.
                    if (!float.IsNaN(innerPointCoordValue) && !float.IsInfinity(innerPointCoordValue) &&
                        Math.Abs(innerPointCoordValue) < 1000 * lineLength)
                    {
                        float radiusC = Math.Abs(innerPointCoordValue - circlePosLocalProj.Y);
                        // coLinear calls always get the half circle c = 0 with radius L/2.
                        // usePtsBetweenMAndCPCtrl is set only when |radius - c| / L is below 0.25
                        // and cpM lies more than L/2 from the chord midpoint.
                        if (coLinear )
                        {
                            float tValue = Math.Abs(radiusC - innerPointCoordValue) / lineLength;
                            if (!float.IsInfinity(tValue) && !float.IsNaN(tValue) && tValue < 0.25)
                            {
                                if(circlePosLocal.Length()>0.5f*lineLength)
                                {
                                    usePtsBetweenMAndCPCtrl = true;                                   
                                }
                            }
                            innerPointCoordValue = 0;
                            radiusC = 0.5f * lineLength;
                        }else
                        {
                            // Tall arcs are replaced by fixed shapes. Example: L = 2 and h = 3
                            // give c about 1.33 and radius about 1.67, so |radius - c| / L is
                            // about 0.17 < 0.25. Since cpM is at least 3 > L/2 away, the arc
                            // becomes the half circle with c = 0 and radius 1. If cpM were between
                            // L/4 and L/2 away instead, the center would move to plus or minus L/2
                            // with radius L/sqrt(2), which still passes through both chord ends.
                            float tValue = Math.Abs(radiusC - innerPointCoordValue) / lineLength;
                            if (!float.IsInfinity(tValue) && !float.IsNaN(tValue) && tValue < 0.25)
                            {
                                if (circlePosLocal.Length() > 0.5f * lineLength)
                                {
                                    innerPointCoordValue = 0;
                                    radiusC = 0.5f * lineLength;
                                }
                                else if (circlePosLocal.Length() > 0.25f * lineLength)
                                {
                                    innerPointCoordValue = 0.5f * lineLength * Math.Sign(innerPointCoordValue);
                                    radiusC = (float)Math.Sqrt(1 * lineLength * 0.5f * lineLength);
                                }
                            }
                        }
                        Vector3 innerPoint = new Vector3(0, innerPointCoordValue, 0);
                        arCenter = Vector3.TransformCoordinate(innerPoint, matLocal);
                        // Each tangent is perpendicular to the radius at its end, within the arc
                        // plane. inTangent is at cpA's end and outTangent at cpB's end, and both
                        // are then taken to world space and normalised.
                        inTangent = Vector3.Cross(ptA - innerPoint, new Vector3(0, 0, 1));
                        outTangent = Vector3.Cross(new Vector3(0, 0, 1), ptB - innerPoint);
                        inTangent = My3DUtil.NormalizeVector3(Vector3.TransformNormal(inTangent, matLocal));
                        outTangent = My3DUtil.NormalizeVector3(Vector3.TransformNormal(outTangent, matLocal));
                        float angleBetween2Vector = 2 * My3DUtil.GetAngleBetweenTwoVectors(
                                ptA - innerPoint, circlePosLocalProj - innerPoint, new Vector3(0, 0, 1));
                        // The swept angle is twice the angle between the radius to the chord start
                        // and the radius to the apex (0, h). Arcs of one degree or less are
                        // rejected. divNumber is the swept angle's share of a full turn times
                        // maxDiv, rounded, but at least minDiv. With minDiv 20 and maxDiv 100, a
                        // half circle gets 50 and a quarter circle 25.
                        if (angleBetween2Vector > Geometry.DegreeToRadian(1))
                        {
                            int divNumber = Math.Max(minDiv, (int)(maxDiv * angleBetween2Vector / (float)(2 * Math.PI) + 0.5f));
                     
                            float ctrlLenthInCirsleOri = -1;
                            float tValueCP = -1;
                            // Only the control's local Y is kept. If the control is on the apex
                            // side of the center, its distance from the center, capped at 100
                            // radii, becomes the ellipse's Y semi-axis. Otherwise tValueCP is that
                            // distance divided by the apex's distance from the center.
                            if (cpCtrl != null)
                            {
                                Vector3 ctrlPosLocal = Vector3.TransformCoordinate(cpCtrl.vPos, Matrix.Invert(matLocal));
                                ctrlPosLocal.X = 0;
                                ctrlPosLocal.Z = 0;
                                // In the flagged coLinear case the control is placed at -radius on
                                // local Y, which lies on the circle because c was forced to 0.
                                if (usePtsBetweenMAndCPCtrl)
                                {
                                    ctrlPosLocal.Y = -radiusC;
                                }
                                if (Vector3.Dot(ctrlPosLocal - innerPoint, 
                                  circlePosLocalProj - innerPoint) > 0)
                                {
                                    ctrlLenthInCirsleOri = Math.Min(100 * radiusC,
                                        (ctrlPosLocal - innerPoint).Length());
                                }
                                else
                                {
                                    tValueCP = (ctrlPosLocal - innerPoint).Length() / (circlePosLocalProj - innerPoint).Length();
                                    if (Single.IsNaN(tValueCP) || Single.IsInfinity(tValueCP))
                                    {
                                        tValueCP = -1;
                                    }
                                }
                            }
                            // The bound is strict, so a control capped at exactly 100 radii, or no
                            // control at all (length -1), skips the ellipse and uses the circle
                            // branch.
                            if (ctrlLenthInCirsleOri > 0 && ctrlLenthInCirsleOri < 100 * radiusC)
                            {
                                // matLocal2 only moves the origin to the center. ptAOriLocal =
                                // (-L/2, -c, 0) is the chord start and ptBOriLocal = (0, h - c, 0)
                                // is the apex, both relative to the center.
                                Matrix matLocal2 = Matrix.Identity;
                                matLocal2.M41 = innerPoint.X; matLocal2.M42 = innerPoint.Y; matLocal2.M43 = innerPoint.Z;
                                Vector3 ptAOriLocal = Vector3.TransformCoordinate(ptA, Matrix.Invert(matLocal2));
                                Vector3 ptBOriLocal = Vector3.TransformCoordinate(circlePosLocalProj, Matrix.Invert(matLocal2));

                                float ctrlLengthA = ctrlLenthInCirsleOri;
                                // With Y semi-axis a, the X semi-axis b follows from requiring
                                // x^2/b^2 + y^2/a^2 = 1 to pass through the chord start, giving
                                // b^2 = x^2 / (1 - y^2/a^2). This is positive only when the
                                // start's |y| is below a, and b is capped at 100 radii.
                                float itemA = ptAOriLocal.X * ptAOriLocal.X / (1 - (ptAOriLocal.Y * ptAOriLocal.Y) / (ctrlLengthA * ctrlLengthA));
                                if (!Single.IsNaN(itemA) && !Single.IsInfinity(itemA) && itemA > 0)
                                {
                                    float ctrlLengthB = Math.Min(100 * radiusC, (float)Math.Sqrt(itemA));
                                    // On the ellipse (b cos t, a sin t), x / b is the cosine of
                                    // the chord start's parameter. Geometry.DotToAngle turns it
                                    // into rotAngle, and the sign is then set so that
                                    // sin(rotAngle) agrees with the start's y.
                                    float itemAsin = ptAOriLocal.X / ctrlLengthB;
                                    if (!Single.IsNaN(itemAsin) && !Single.IsInfinity(itemAsin) && itemAsin >= -1 && itemAsin <= 1)
                                    {
                                        float rotAngle = (float)Geometry.DotToAngle(itemAsin);
                                        if (ptAOriLocal.Y * ctrlLengthA *
                                            (float)Math.Sin(rotAngle) < 0)
                                        {
                                            rotAngle = -rotAngle;
                                        }
                                        // The target angle, asin(+1 or -1), is the ellipse vertex
                                        // on the apex side. stepA is the signed turn from rotAngle
                                        // to that vertex, wrapped into [-pi, pi]. coLinear calls
                                        // always turn by pi.
                                        float value = Math.Sign(ptBOriLocal.Y);
                                        float stepA = ((float)Math.Asin(value) - rotAngle) % (float)(2f * Math.PI);
                                        if (Math.Abs(stepA) > AnimationDesign.MathHelper.Pi)
                                        {
                                            if (stepA > 0)
                                            {
                                                stepA = stepA - 2f * (float)Math.PI;
                                            }
                                            else
                                            {
                                                stepA = stepA + 2f * (float)Math.PI;
                                            }
                                        }
                                        if (coLinear)
                                        {
                                            stepA = AnimationDesign.MathHelper.Pi;
                                        }
                                        // The 2 * divNumber + 1 samples pass the vertex at i =
                                        // divNumber. Outside coLinear calls, the last sample lands
                                        // at rotAngle + 2 * stepA, which mirrors the chord start
                                        // across local Y, giving the chord end.
                                        float sampleStep = 2 * stepA / (2 * divNumber);
                                        //tangent by angle and meanwhile we must check if inverse cause singular problem

                                        float cosValue = (float)Math.Cos(rotAngle);
                                        float sinValue = (float)Math.Sin(rotAngle);
                                        for (int i = 0; i < 2 * divNumber + 1; i++)
                                        {
                                            float posValueAngle = rotAngle + i * sampleStep;
                                            float posValueBCos = ctrlLengthB * (float)Math.Cos(posValueAngle);
                                            float posValueASin = ctrlLengthA * (float)Math.Sin(posValueAngle);
                                            CubicPoint tCP = new CubicPoint(
                                            Vector3.TransformCoordinate(new Vector3(posValueBCos, posValueASin, 0), matLocal2 * matLocal));
                                            tCP.isCBSubPt = true;
                                            cubicPts.Add(tCP);
                                        }
                                            // (b^2 a sin t, -a^2 b cos t) is -ab times the
                                            // derivative (-b sin t, a cos t), so it is parallel to
                                            // the ellipse tangent. It is flipped where needed to
                                            // agree with the circle tangents, at the first sample
                                            // for inTangent and at the last for outTangent.
                                            float angleByPrev = rotAngle;
                                            float cosValuePrev = ctrlLengthB * (float)Math.Cos(angleByPrev);
                                            float sinValuePrev = ctrlLengthA * (float)Math.Sin(angleByPrev);
                                            float XPrev = ctrlLengthB * ctrlLengthB * sinValuePrev;
                                            float YPrev = -ctrlLengthA * ctrlLengthA * cosValuePrev;
                                            Vector3 normalVecPrev = new Vector3(XPrev, YPrev, 0);
                                            normalVecPrev = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normalVecPrev, matLocal2 * matLocal));
                                            if (Vector3.Dot(normalVecPrev, inTangent) < 0)
                                            {
                                                normalVecPrev = -normalVecPrev;
                                            }                                                                         
                                            inTangent = normalVecPrev;

                                            angleByPrev = rotAngle + 2 * divNumber * sampleStep;
                                            cosValue = ctrlLengthB * (float)Math.Cos(angleByPrev);
                                            sinValue = ctrlLengthA * (float)Math.Sin(angleByPrev);
                                            float X = ctrlLengthB * ctrlLengthB * sinValue;
                                            float Y = -ctrlLengthA * ctrlLengthA * cosValue;
                                            Vector3 normalVec = new Vector3(X, Y, 0);                                           
                                            normalVec = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normalVec, matLocal2 * matLocal));
                                            if (Vector3.Dot(normalVec, outTangent) < 0)
                                            {
                                                normalVec = -normalVec;
                                            }
                                            outTangent = normalVec;                                                       
                                        computeCurveOK = true;
                                    }
                                }
                            }
                            // Circle branch. matLocal2 sits at the center with X toward the chord
                            // start, so (radius, 0, 0) is that start. Each sample rotates it about
                            // Z by i * angle / (2 * divNumber), which sweeps the full angle at i =
                            // 2 * divNumber.
                            if (computeCurveOK == false)
                            {
                                Vector3 vecX2 = My3DUtil.NormalizeVector3( ptA - innerPoint);
                                if (vecX2 != Vector3.Zero)
                                {
                                    Vector3 vecZ2 = new Vector3(0, 0, 1);
                                    Vector3 vecY2 = Vector3.Cross(vecZ2, vecX2);
                                    Matrix matLocal2 = Matrix.Identity;
                                    matLocal2.M11 = vecX2.X; matLocal2.M12 = vecX2.Y; matLocal2.M13 = vecX2.Z;
                                    matLocal2.M21 = vecY2.X; matLocal2.M22 = vecY2.Y; matLocal2.M23 = vecY2.Z;
                                    matLocal2.M31 = vecZ2.X; matLocal2.M32 = vecZ2.Y; matLocal2.M33 = vecZ2.Z;
                                    matLocal2.M41 = innerPoint.X; matLocal2.M42 = innerPoint.Y; matLocal2.M43 = innerPoint.Z;

                                    Vector3 ptAOriLocal = new Vector3(radiusC, 0, 0);
                                    for (int i = 0; i < 2 * divNumber + 1; i++)
                                    {
                                        // With tValueCP set, a uniform scale about the center goes
                                        // linearly from 1 at both ends to tValueCP at the middle
                                        // sample. That middle sample is kept as a non-sub point.
                                        // Example: tValueCP 0.5 and divNumber 20 give 0.75 at i =
                                        // 10, 0.5 at i = 20 and 1 again at i = 40.
                                        float tempScale = 1;
                                        if (tValueCP >= 0)
                                        {
                                            if (i < divNumber)
                                            {
                                                tempScale = i * (tValueCP - 1) / divNumber + 1;
                                            }
                                            else
                                            {
                                                tempScale = -(tValueCP - 1) * (i - 2 * divNumber) / divNumber + 1;
                                            }
                                        }
                                        Matrix scalMat = Matrix.RotationZ(i * 0.5f * angleBetween2Vector / divNumber)
                                            * Matrix.Scaling(tempScale, tempScale, tempScale);
                                        CubicPoint tCP = new CubicPoint(
                                            Vector3.TransformCoordinate(ptAOriLocal, 
                                            scalMat * matLocal2 * matLocal));
                                        tCP.isCBSubPt = true;
                                        if (tValueCP >= 0 && i == divNumber)
                                        {
                                            tCP.isCBSubPt = false;
                                        }
                                        cubicPts.Add(tCP);
                                    }

                                    // Scaling changes the direction of the end segments, so the
                                    // tangents are re-derived from the first and last segments,
                                    // keeping the orientation of the circle tangents.
                                    if (tValueCP >= 0)
                                    {
                                        Vector3 tangentScaleFIn = ((CubicPoint)cubicPts[1]).vPos - ((CubicPoint)cubicPts[0]).vPos;
                                        Vector3 tangentScaleFOut = ((CubicPoint)cubicPts[cubicPts.Count - 1]).vPos -
                                            ((CubicPoint)cubicPts[cubicPts.Count - 2]).vPos;

                                        if (Vector3.Dot(tangentScaleFIn, inTangent) < 0)
                                        {
                                            tangentScaleFIn = -tangentScaleFIn;
                                        }
                                        if (Vector3.Dot(tangentScaleFOut, outTangent) < 0)
                                        {
                                            tangentScaleFOut = -tangentScaleFOut;
                                        }
                                        inTangent = My3DUtil.NormalizeVector3(tangentScaleFIn);
                                        outTangent = My3DUtil.NormalizeVector3(tangentScaleFOut);
                                    }

                                    computeCurveOK = true;
                                }
                            }                          
                        }                       
                    }
                }
            }

            return computeCurveOK;
        }

        //approximate arc with the specified height around middle point
        public static ReferenceVector3 GetCirclePointFromArcHeight(CBCurvePoint cpA, CBCurvePoint cpM,
            CBCurvePoint cpB, float height)
        {
            // With minDiv and maxDiv both 1, divNumber is 1 and the discarded samples are just
            // three points. Only arcHeightPt is returned, and only when the fit succeeds;
            // otherwise the result is null.
            Vector3 cirleCenter, arcHeightPt;
            ArrayList arCublicPos;
            Vector3 inTangent, outTangent;
            if (ComputeCircleDataCore(cpA, cpM, cpB, null, 1, 1, height, out arCublicPos, out inTangent,
                out outTangent, out arcHeightPt, out cirleCenter))
            {
                return new ReferenceVector3(arcHeightPt);
            }
            return null;
        }

        /// <summary>
        /// Returns the world-space arc center, or a vector of three NaN components when no arc can
        /// be fitted, which callers can test with float.IsNaN.
        /// </summary>
        public static Vector3 GetCirclePointArcCenter(CBCurvePoint cpA, CBCurvePoint cpM, CBCurvePoint cpB)
        {            
            ArrayList arCublicPos;
            Vector3 inTangent, outTangent;
            Vector3 cirleCenter, arcHeightPt;
            if (!ComputeCircleDataCore(cpA, cpM, cpB, null, 1, 1, 0, out arCublicPos, out inTangent,
                out outTangent, out arcHeightPt, out cirleCenter))
            {
                cirleCenter = new Vector3(Single.NaN, Single.NaN, Single.NaN);
            }
            return cirleCenter;
        }

        /// <summary>
        /// Finds the circle through cpA and cpB that is tangent at cpA to the incoming direction
        /// from cpAdjA. It returns that circle's point on the chord bisector one radius along local
        /// +Y from the center. It falls back to the chord midpoint when the frame is degenerate, no
        /// crossing is found, or the crossing is too far away.
        /// </summary>
        public static Vector3 GetCircleSideTangentPoint(CBCurvePoint cpAdjA, CBCurvePoint cpA, CBCurvePoint cpB)
        {
            Vector3 cirleCenter = 0.5f * (cpA.vPos + cpB.vPos);            
            Vector3 vecX = My3DUtil.NormalizeVector3(cpB.vPos - cpA.vPos);
            if (vecX != Vector3.Zero)
            {
                Vector3 vecZ = My3DUtil.NormalizeVector3(Vector3.Cross(cpAdjA.vPos - cpA.vPos, vecX));
                if (vecZ != Vector3.Zero)
                {
                    Vector3 vecY = Vector3.Cross(vecZ, vecX);
                    // Y is turned to point along the travel from cpAdjA to cpA. X is flipped with
                    // it, so the frame keeps its handedness.
                    if (Vector3.Dot(vecY, cpA.vPos - cpAdjA.vPos) < 0)
                    {
                        vecY = -vecY;
                        vecX = -vecX;
                    }
                    Vector3 localOri = 0.5f * (cpA.vPos + cpB.vPos);
                    Matrix matLocal = Matrix.Identity;
                    matLocal.M11 = vecX.X; matLocal.M12 = vecX.Y; matLocal.M13 = vecX.Z;
                    matLocal.M21 = vecY.X; matLocal.M22 = vecY.Y; matLocal.M23 = vecY.Z;
                    matLocal.M31 = vecZ.X; matLocal.M32 = vecZ.Y; matLocal.M33 = vecZ.Z;
                    matLocal.M41 = localOri.X; matLocal.M42 = localOri.Y; matLocal.M43 = localOri.Z;

                    Matrix matInverse = Matrix.Invert(matLocal);
                    Vector3 posAdjALocal = Vector3.TransformCoordinate(cpAdjA.vPos, matInverse);
                    Vector3 posALocal = Vector3.TransformCoordinate(cpA.vPos, matInverse);
                    Vector3 posBLocal = Vector3.TransformCoordinate(cpB.vPos, matInverse);

                    // vecHor is perpendicular to the incoming segment within the plane, so the
                    // line through cpA along it holds every circle center tangent there. Its
                    // crossing with local Y, the chord's perpendicular bisector, is equidistant
                    // from cpA and cpB.
                    Vector3 vecHor = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3(0, 0, 1), posAdjALocal - posALocal));
                    if (vecHor != Vector3.Zero)
                    {
                        Vector3 startPt = posALocal;
                        Vector3 endPt = posALocal + vecHor;
                        Vector3 ptA = new Vector3(0, 0, 0);
                        Vector3 ptB = new Vector3(0, 1, 0);
                        Vector3 intersectValue;
                        if (My3DUtil.GetCrossLineInterceptPoint(startPt, endPt, ptA, ptB, 0, out intersectValue))
                        {
                            // A crossing more than 100 chord lengths away in X or Y, as for a
                            // nearly straight join, falls back to the midpoint. Otherwise height
                            // is the radius.
                            if (Math.Max(Math.Abs(intersectValue.X - posALocal.X), Math.Abs(intersectValue.Y - posALocal.Y)) <
                                100 * (posALocal - posBLocal).Length())
                            {
                                float height = (posALocal - intersectValue).Length();
                                Vector3 tanPoint = intersectValue + height * (new Vector3(0, 1, 0));
                                return Vector3.TransformCoordinate(tanPoint, matLocal);
                            }
                        }
                    }
                }
            }

            return cirleCenter;
        }

        /// <summary>
        /// Computes n! as a float product. n of 0 or below returns 1, and the result overflows to
        /// infinity for n above 34.
        /// </summary>
        public static float GetSequenceMultipy_float(int n)
        {
            float re = 1;
            for (int i = 1; i < n + 1; i++)
            {
                re = re * i;
            }
            return re;
        }

        /// <summary>
        /// Double counterpart of the factorial, finite up to 170!.
        /// </summary>
        private static double GetSequenceMultipy_double(int n)
        {
            double re = 1;
            for (int i = 1; i < n + 1; i++)
            {
                re = re * i;
            }
            return re;
        }

        public CBCurveUnit() { }
        /// <summary>
        /// Keeps a reference to the given list. BuildCurveUnits gives each unit its own list and
        /// sets it to null after sampling.
        /// </summary>
        public CBCurveUnit(ArrayList curvePts)
        {
            this.curveCBPts = curvePts;
        }

        /// <summary>
        /// Copies only the four index fields, so both point lists stay null, as on units returned
        /// by BuildCurveUnits.
        /// </summary>
        public CBCurveUnit Clone()
        {
            CBCurveUnit cu = new CBCurveUnit();            
            cu.startCBIndexInCurve = this.startCBIndexInCurve;
            cu.endCBIndexInCurve = this.endCBIndexInCurve;

            cu.startIndexInCurve = this.startIndexInCurve;
            cu.endIndexInCurve = this.endIndexInCurve;
            return cu;
        }
    }

    /// <summary>
    /// One curve marker: a position plus two type flags. A marker with neither flag is a joint,
    /// where BuildCurveUnits splits units. Circle points give the height of an arc, and control
    /// points reshape a neighbouring arc; in general units both kinds act as Bezier controls.
    /// </summary>
    public class CBCurvePoint 
    {
        public bool generalFlag;
        public SlimDX.Vector3 vPos;
        /// <summary>
        /// Only stored and copied here; no calculation in this class reads it.
        /// </summary>
        public float tangentTwist;
        public bool isCirclePt;
        public bool isControlPt;

        /// <summary>
        /// Display state. Clone does not carry highLighted, selected or generalFlag, so a clone
        /// starts with them false.
        /// </summary>
        public bool highLighted = false;
        public bool selected = false;
        /// <summary>
        /// Alias of selected, so writing either property changes the same flag.
        /// </summary>
        public bool selectedInCreationTool
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// True only when neither flag is set; a marker with both flags set is not a joint.
        /// </summary>
        public bool IsJointPoint
        {
            get { return (isCirclePt == false && isControlPt == false); }
        }

        public CBCurvePoint(SlimDX.Vector3 vPos, float tangentTwist,
            bool isCirclePt, bool isControlPt)
        {
            this.vPos = vPos;
            this.tangentTwist = tangentTwist;
            this.isCirclePt = isCirclePt;
            this.isControlPt = isControlPt;
        }

        /// <summary>
        /// Leaves tangentTwist at 0.
        /// </summary>
        public CBCurvePoint(SlimDX.Vector3 vPos,  bool isCirclePt, bool isControlPt)
        {
            this.vPos = vPos;
            this.isCirclePt = isCirclePt;
            this.isControlPt = isControlPt;
        }
      

        public CBCurvePoint Clone()
        {
            CBCurvePoint cp = new CBCurvePoint(this.vPos, this.tangentTwist, this.isCirclePt, this.isControlPt);
            this.CopyTo(cp);
            return cp;
        }

        /// <summary>
        /// Overwrites the position, both flags and tangentTwist of cp and leaves its other fields
        /// unchanged.
        /// </summary>
        public void CopyTo(CBCurvePoint cp)
        {
            cp.vPos = this.vPos;
            cp.isCirclePt = this.isCirclePt;
            cp.isControlPt = this.isControlPt;
            cp.tangentTwist = this.tangentTwist;
        }
    }

  
    
}
