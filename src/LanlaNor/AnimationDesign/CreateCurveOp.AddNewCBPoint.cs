/*
 * Adds points to a cubic-B curve (a curve whose points are CBCurvePoint objects) from mouse
 * clicks, and resamples a curve into evenly spaced points either while a drag is in progress or
 * once through a static helper. AddNewCBPoint reads the Shift and Ctrl modifiers to pick how a new
 * point is placed, whether inserted into the segment nearest the cursor, before a nearby point, or
 * appended at the end, and rebuilds the curve units after the list changes.
 * OnMouseDown_CovertToRegular sets convertingCharacter to the source being resampled and derives
 * the sampling interval and count from the curve's world length. Each later mouse move scales that
 * interval and calls ConvertToRegularCurve again, which rewrites this.curve from the division
 * points. CreateRegulateCurve does the same resampling without any state, returning a new
 * character.
 */
using System;
using SlimDX;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Handles a click that creates a point; which modifier combination is held decides where
        /// the point goes and what flags it gets. The insertion index nExtIndex stays -1 for an
        /// append, and pNewCBCurve stays null when nothing should be added, so the shared commit
        /// block at the end is skipped.
        /// </summary>
        private void AddNewCBPoint(object sender, MouseEventArgs e)
        {
            LanlaNor.Curve crv = null;

            LanlaNor.CBCurvePoint pNewCBCurve = null;

            int nExtIndex = -1;

            // The three flags are mutually exclusive because each compares the whole modifier
            // state for equality, so Shift plus Alt, for example, sets none of them and takes the
            // plain append path.
            bool bAdd1Key = (Control.ModifierKeys == Keys.Shift);
            bool bAdd2Key = (Control.ModifierKeys == Keys.Control);
            bool bAdd3Key = (Control.ModifierKeys == (Keys.Shift | Keys.Control));

            if (bAdd1Key || bAdd2Key || bAdd3Key)
            {
                if(curve != null)
                {
                    crv = curve;
                    if (crv.curveCBPts != null && crv.curveCBPts.Count > 0)
                    {
                        LanlaNor.ReferenceVector3 refSnapCBPt = null;

                        // The visible screen area is the full size of the selected render target;
                        // projected point positions outside it are ignored by both searches below.
                        RectangleF rectScreen = new RectangleF(0.0f, 0.0f,
                           ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Width,
                           ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Height
                           );
                        // Shared by the segment search and the nearest-point fallback, which
                        // resets it before its own search.
                        float fDistanceSnap = float.MaxValue;
                        // The segment search needs a cached screen position for each point and at
                        // least two points to form a segment.
                        if (crv.curveCBPts != null &&
                            crv.curvePointScreenPositionsCB.Count == crv.curveCBPts.Count && crv.curveCBPts.Count > 1)
                        {
                            LanlaNor.CBCurvePoint beginPointSnapTo = null;
                            LanlaNor.CBCurvePoint endPointSnapTo = null;

                            // Index of the far end of the best segment; inserting at this index
                            // places the new point between the segment's two ends.
                            int nEndIndex = 0;
                            for (int i = 0; i < crv.curveCBPts.Count; ++i)
                            {
                                // An open curve has no segment from its last point back to its
                                // first, so the wrap-around pair is skipped; an enclosed curve
                                // includes it through the modulo below.
                                if (i == crv.curveCBPts.Count - 1 && !crv.isEnclosed)
                                {
                                    break;
                                }

                                int j = (i + 1) % crv.curveCBPts.Count;

                                LanlaNor.CBCurvePoint cpStart = (LanlaNor.CBCurvePoint)crv.curveCBPts[i];
                                LanlaNor.CBCurvePoint cpEnd = (LanlaNor.CBCurvePoint)crv.curveCBPts[j];

                                SlimDX.Vector3 cpStartScreenInfo = (SlimDX.Vector3)crv.curvePointScreenPositionsCB[i];
                                SlimDX.Vector3 cpEndScreenInfo = (SlimDX.Vector3)crv.curvePointScreenPositionsCB[(i + 1) % crv.curveCBPts.Count];

                                // Only segments whose two ends both project with depth strictly
                                // between 0 and 1 and inside the render target can be picked.
                                if (cpStartScreenInfo.Z > 0.0f && cpStartScreenInfo.Z < 1.0f &&
                                    cpEndScreenInfo.Z > 0.0f && cpEndScreenInfo.Z < 1.0f &&
                                    rectScreen.Contains(cpStartScreenInfo.X, cpStartScreenInfo.Y) &&
                                    rectScreen.Contains(cpEndScreenInfo.X, cpEndScreenInfo.Y))
                                {
                                    SlimDX.Vector2 v_p_pick = new SlimDX.Vector2(e.X, e.Y) -
                                        new SlimDX.Vector2(cpStartScreenInfo.X, cpStartScreenInfo.Y);
                                    SlimDX.Vector2 v_c_pick = new SlimDX.Vector2(e.X, e.Y) -
                                        new SlimDX.Vector2(cpEndScreenInfo.X, cpEndScreenInfo.Y);
                                    // A negative dot product of the vectors from the two ends to
                                    // the cursor means the cursor lies inside the circle that has
                                    // the segment as its diameter. Example: ends (0,0) and (10,0),
                                    // cursor (5,3) gives (5,3)·(-5,3) = -16, so it is a candidate;
                                    // cursor (5,6) gives -25+36 = 11 and is rejected.
                                    bool bBetter = SlimDX.Vector2.Dot(v_p_pick, v_c_pick) < 0.0f;

                                    // With Shift held, a segment is kept only if both ends are
                                    // joint points, or if exactly one end is a joint and the other
                                    // is a non-circle point that either has both neighbours as
                                    // joints or lacks a neighbour.
                                    if (bBetter && bAdd1Key)
                                    {
                                        if (!cpStart.IsJointPoint || !cpEnd.IsJointPoint)
                                        {
                                            bBetter = false;
                                            if (cpStart.IsJointPoint || cpEnd.IsJointPoint)
                                            {
                                                LanlaNor.CBCurvePoint cpCorrect = cpStart.IsJointPoint ? cpEnd : cpStart;
                                                if (!cpCorrect.isCirclePt)
                                                {
                                                    LanlaNor.CBCurvePoint cpPrev, cpNext;
                                                    LanlaNor.Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed,
                                                        cpCorrect, out cpPrev, out cpNext);

                                                    if (cpPrev != null && cpNext != null)
                                                    {
                                                        if (cpPrev.IsJointPoint && cpNext.IsJointPoint)
                                                        {
                                                            bBetter = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bBetter = true;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (bBetter)
                                    {
                                        SlimDX.Vector2 v_c_pickNormalized = My3DUtil.NormalizeVector2(v_p_pick);
                                        SlimDX.Vector2 v_p_pickNormalized = My3DUtil.NormalizeVector2(v_c_pick);

                                        SlimDX.Vector2 v_dir_curve = My3DUtil.NormalizeVector2(new SlimDX.Vector2(cpEndScreenInfo.X, cpEndScreenInfo.Y) -
                                            new SlimDX.Vector2(cpStartScreenInfo.X, cpStartScreenInfo.Y));
                                        SlimDX.Vector2 vAntiTZ_dir_curve = -v_dir_curve;
                                            
                                        // Requires the cursor to project strictly between the two
                                        // ends along the segment direction, measured from each end
                                        // in turn.
                                        if (SlimDX.Vector2.Dot(v_c_pickNormalized, v_dir_curve) > 0.0f && 
                                            SlimDX.Vector2.Dot(v_p_pickNormalized, vAntiTZ_dir_curve) > 0.0f)
                                        {
                                            float fDist_v_p_pick = v_p_pick.Length();

                                            float fDistSnapToLine;
                                            float fDistDot_v_p_pick_v_dir_curve = SlimDX.Vector2.Dot(v_p_pick, v_dir_curve);
                                            // Perpendicular distance from the cursor to the
                                            // segment line by Pythagoras: |v|² minus the squared
                                            // projection on the unit direction. Example: v =
                                            // (5,3), direction (1,0) gives sqrt(34 - 25) = 3.
                                            fDistSnapToLine = (float) Math.Sqrt(fDist_v_p_pick * fDist_v_p_pick -
                                                fDistDot_v_p_pick_v_dir_curve * 
                                                fDistDot_v_p_pick_v_dir_curve
                                                );

                                            // The strict comparison keeps the first segment found
                                            // when two are at the same distance.
                                            if (fDistanceSnap > fDistSnapToLine)
                                            {
                                                fDistanceSnap = fDistSnapToLine;
                                                beginPointSnapTo = cpStart;
                                                endPointSnapTo = cpEnd;
                                                nEndIndex = j;
                                            }
                                        }
                                    }
                                }

                            }

                            if (beginPointSnapTo != null && endPointSnapTo != null)
                            {
                                // The segment ends are stored in curve-local space, so they are
                                // moved into world space with the holding matrix before the
                                // midpoint is taken.
                                SlimDX.Vector3 vStart = SlimDX.Vector3.TransformCoordinate(beginPointSnapTo.vPos,
                                    this.curveCharacter.GetCurveHoldingMatrix());
                                SlimDX.Vector3 vEnd = SlimDX.Vector3.TransformCoordinate(endPointSnapTo.vPos,
                                    this.curveCharacter.GetCurveHoldingMatrix());

                                // initialPt is set to the world midpoint of the chosen segment
                                // before FetchSnapPoint_CBCurve is called.
                                this.initialPt = new Vector3(0.5f * (vStart.X + vEnd.X),
                                                 0.5f * (vStart.Y + vEnd.Y),
                                                 0.5f * (vStart.Z + vEnd.Z));

                                {
                                    refSnapCBPt = this.FetchSnapPoint_CBCurve(e.X, e.Y);
                                    if (refSnapCBPt == null)
                                    {
                                        // When no snap point is found, the world-space midpoint of
                                        // the segment is used so that a segment hit always yields
                                        // a position.
                                        refSnapCBPt = new LanlaNor.ReferenceVector3(0.5f * (vStart + vEnd));
                                    }
                                }

                                // The segment search and these rules are separate checks: the
                                // search accepts a Shift segment by its neighbours, while this
                                // step also accepts Shift when neither end is a control or circle
                                // point. Ctrl+Shift is always allowed.
                                bool bAllowAdding = false;
                                
                                if (bAdd1Key)
                                {
                                    if(!beginPointSnapTo.isControlPt && 
                                       !endPointSnapTo.isControlPt && 
                                       !beginPointSnapTo.isCirclePt && 
                                       !endPointSnapTo.isCirclePt)
                                    {
                                        bAllowAdding = true;
                                    }
                                    else
                                    {
                                        if (beginPointSnapTo.IsJointPoint || endPointSnapTo.IsJointPoint)
                                        {
                                            LanlaNor.CBCurvePoint cpCorrect = beginPointSnapTo.IsJointPoint ? endPointSnapTo : beginPointSnapTo;
                                            if (!cpCorrect.isCirclePt)
                                            {
                                                LanlaNor.CBCurvePoint cpPrev, cpNext;
                                                LanlaNor.Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed,
                                                    cpCorrect, out cpPrev, out cpNext);

                                                if (cpPrev != null && cpNext != null)
                                                {
                                                    if (cpPrev.IsJointPoint && cpNext.IsJointPoint)
                                                    {
                                                        bAllowAdding = true;
                                                    }
                                                }
                                                else
                                                {
                                                    bAllowAdding = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (bAdd2Key)
                                {
                                    // With Ctrl, a segment without circle points is allowed unless
                                    // one of its control-point ends has a circle point as a
                                    // neighbour, when both neighbours exist.
                                    if (!beginPointSnapTo.isCirclePt && !endPointSnapTo.isCirclePt)
                                    {
                                        bAllowAdding = true;
                                        if (beginPointSnapTo.isControlPt)
                                        {
                                            LanlaNor.CBCurvePoint cpPrev_b, cpNext_b;
                                            LanlaNor.Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed,
                                            beginPointSnapTo, out cpPrev_b, out cpNext_b);

                                            if (cpPrev_b != null && cpNext_b != null)
                                            {
                                                if (cpPrev_b.isCirclePt || cpNext_b.isCirclePt)
                                                {
                                                    bAllowAdding = false;
                                                }
                                            }
                                        }
                                        if (endPointSnapTo.isControlPt)
                                        {
                                            LanlaNor.CBCurvePoint cpPrev_b, cpNext_b;
                                            LanlaNor.Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed,
                                            endPointSnapTo, out cpPrev_b, out cpNext_b);

                                            if (cpPrev_b != null && cpNext_b != null)
                                            {
                                                if (cpPrev_b.isCirclePt || cpNext_b.isCirclePt)
                                                {
                                                    bAllowAdding = false;
                                                }
                                            }
                                        }
                                    }
                                    else if (beginPointSnapTo.IsJointPoint || endPointSnapTo.IsJointPoint)
                                    {
                                        // Otherwise, with one joint end, the other end must be a
                                        // circle point whose neighbours are both joints, or which
                                        // lacks a neighbour.
                                        LanlaNor.CBCurvePoint cpCorrect = beginPointSnapTo.IsJointPoint ? endPointSnapTo : beginPointSnapTo;

                                        if (cpCorrect.isCirclePt)
                                        {
                                            LanlaNor.CBCurvePoint cpPrev, cpNext;
                                            LanlaNor.Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed,
                                            cpCorrect, out cpPrev, out cpNext);

                                            if (cpPrev != null && cpNext != null)
                                            {
                                                if (cpPrev.IsJointPoint && cpNext.IsJointPoint)
                                                {
                                                    bAllowAdding = true;
                                                }
                                            }
                                            else
                                            {
                                                bAllowAdding = true;
                                            }
                                        }
                                    }
                                }
                                else if (bAdd3Key)
                                {
                                    bAllowAdding = true;
                                }

                                if (bAllowAdding)
                                {
                                    // The snap point is in world space; the inverse holding matrix
                                    // brings it back into the curve-local space in which the
                                    // points are stored.
                                    SlimDX.Vector3 v_snapped = SlimDX.Vector3.TransformCoordinate(refSnapCBPt.v, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix()));

                                    if (bAdd3Key)
                                    {
                                        // For Ctrl+Shift between two plain points, the snap point
                                        // is moved onto the straight chord at the same distance
                                        // ratio. Example: 3 from the begin point and 1 from the
                                        // end point gives 3/4 = 0.75, so the point is placed three
                                        // quarters of the way along.
                                        if (!beginPointSnapTo.isCirclePt && !beginPointSnapTo.isControlPt &&
                                            !endPointSnapTo.isCirclePt && !endPointSnapTo.isControlPt)
                                        {
                                            float f_beg = (beginPointSnapTo.vPos - v_snapped).Length();
                                            float f_end = (endPointSnapTo.vPos - v_snapped).Length();
                                            float f_fractor = f_beg / (f_beg + f_end);
                                            // A zero sum of the two distances gives 0/0 = NaN; in
                                            // that case, and when the ratio falls at 0 or 1 or
                                            // outside that range, the snapped position is kept.
                                            if (!Single.IsNaN(f_fractor) && !Single.IsInfinity(f_fractor))
                                            {
                                                if (f_fractor > 0.0f && f_fractor < 1.0f)
                                                {
                                                    v_snapped = beginPointSnapTo.vPos + f_fractor *
                                                        (endPointSnapTo.vPos - beginPointSnapTo.vPos);
                                                }
                                            }
                                        }
                                    }
                                    // The new point's two flags are the Shift and Ctrl states, so
                                    // Ctrl+Shift creates a plain point with both flags false.
                                    pNewCBCurve = new LanlaNor.CBCurvePoint(v_snapped, bAdd1Key, bAdd2Key);
                                    // An index of 0 means the chosen segment was the closing one
                                    // from the last point to the first; nExtIndex then stays -1,
                                    // and appending puts the point in that same place at the end
                                    // of the list.
                                    if (nEndIndex != 0)
                                    {
                                        nExtIndex = nEndIndex;
                                    }
                                }


                            }


                        }

                        // With a single point there is no segment to seed the snap search, so it
                        // starts from that point.
                        if (crv.curveCBPts.Count == 1 && (bAdd1Key | bAdd2Key))
                        {
                            this.initialPt = SlimDX.Vector3.TransformCoordinate(((LanlaNor.CBCurvePoint)crv.curveCBPts[0]).vPos,
                                this.curveCharacter.GetCurveHoldingMatrix());
                            refSnapCBPt = this.FetchSnapPoint_CBCurve(e.X, e.Y);
                        }

                        // Without a snap position none of the later branches can place a point, so
                        // the click is ignored.
                        if (refSnapCBPt == null)
                        {
                            return;
                        }

                        // Fallback for Shift or Ctrl when no segment was picked: find the
                        // on-screen point nearest the cursor in plain screen distance.
                        if (pNewCBCurve == null && (bAdd1Key | bAdd2Key))
                        {
                            LanlaNor.CBCurvePoint nearestPt = null;
                            int nOrder = -1;
                            fDistanceSnap = float.MaxValue;
                            for (int k = 0; k < crv.curveCBPts.Count; k++)
                            {
                                LanlaNor.CBCurvePoint P = (LanlaNor.CBCurvePoint)crv.curveCBPts[k];
                                SlimDX.Vector3 PScreenInfo = (SlimDX.Vector3)crv.curvePointScreenPositionsCB[k];
                                if (rectScreen.Contains(PScreenInfo.X, PScreenInfo.Y))
                                {
                                    float fDist = (new SlimDX.Vector2(e.X, e.Y) -
                                    new SlimDX.Vector2(PScreenInfo.X, PScreenInfo.Y)).Length();

                                    if (fDistanceSnap > fDist)
                                    {
                                        fDistanceSnap = fDist;
                                        nearestPt = P;
                                        nOrder = k;
                                    }
                                }

                            }

                            if (nearestPt != null)
                            {
                                if(nearestPt.isCirclePt || nearestPt.isControlPt)
                                {
                                    LanlaNor.CBCurvePoint cpPrev, cpNext;
                                    LanlaNor.Curve.GetAdjCBCurvePoints(crv.curveCBPts, crv.isEnclosed,
                                        nearestPt, out cpPrev, out cpNext);

                                    // The new point is inserted at the nearest point's index, just
                                    // before it. This is done only when that point sits between
                                    // two joints and Shift is held on a control point or Ctrl on a
                                    // circle point.
                                    if (cpPrev != null && cpNext != null && cpPrev.IsJointPoint && cpNext.IsJointPoint)
                                    {
                                        if (bAdd1Key && nearestPt.isControlPt || bAdd2Key && nearestPt.isCirclePt)
                                        {
                                            pNewCBCurve = new LanlaNor.CBCurvePoint(
                                                SlimDX.Vector3.TransformCoordinate(refSnapCBPt.v, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix())), bAdd1Key, bAdd2Key);
                                            nExtIndex = nOrder;
                                        }
                                    }
                                }
                            }

                        }

                        // With Ctrl+Shift, when no insertion index was set, a point with both
                        // flags false is created from the snap position and inserted at the front
                        // of the list.
                        if (nExtIndex == -1 & bAdd3Key)
                        {
                            pNewCBCurve = new LanlaNor.CBCurvePoint(
                                                SlimDX.Vector3.TransformCoordinate(refSnapCBPt.v, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix())), false, false);
                            nExtIndex = 0;
                        }
                        // A single existing point with Shift or Ctrl and no other placement turns
                        // the curve into a closed full round: a point at the snap position plus a
                        // control point at right angles to it in the view plane.
                        if (pNewCBCurve == null && (bAdd1Key | bAdd2Key) && crv.curveCBPts.Count == 1)
                        {
                            // This path commits on its own, outside the maxCBPts check at the end.
                            // pNewCBCurve stays null, so the shared commit block is skipped.
                            cpFullRoundCircle = new LanlaNor.CBCurvePoint(
                                                SlimDX.Vector3.TransformCoordinate(refSnapCBPt.v, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix())), true, false);
                            cpFullRoundJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[0];
                            this.isFullRoundCenterJointPt = bAdd1Key;
                            SlimDX.Vector3 vViewDir = ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyeLookAtPt -
                                ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyePt;

                            // TransformNormal with the inverse matrix brings the view direction
                            // into curve-local space, ignoring translation, so the cross product
                            // below is taken in that space.
                            vViewDir = SlimDX.Vector3.TransformNormal(vViewDir, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix()));

                            SlimDX.Vector3 vJ2C = this.cpFullRoundCircle.vPos - this.cpFullRoundJoint.vPos;
                            float fLength_JC = vJ2C.Length();
                            // The perpendicular lies in the plane facing the viewer. Example:
                            // joint (0,0,0), circle point (2,0,0), local view (0,0,1) give a cross
                            // of (0,-2,0), which normalizes to (0,-1,0), with a length of 2.
                            vJ2C = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vJ2C, vViewDir));
                            // Continuing the example, the control point is the midpoint (1,0,0)
                            // plus 0.5·2·(0,-1,0) = (1,-1,0). With Shift it is instead the joint
                            // plus 2·(0,-1,0) = (0,-2,0).
                            SlimDX.Vector3 vControl = 0.5f * (this.cpFullRoundJoint.vPos + this.cpFullRoundCircle.vPos) + 0.5f * fLength_JC * vJ2C;
                            if (this.isFullRoundCenterJointPt)
                            {
                                vControl = this.cpFullRoundJoint.vPos + fLength_JC * vJ2C;
                            }
                            cpFullRoundControl = new LanlaNor.CBCurvePoint(vControl, false, true);

                            this.lastCreatedCubicPtMousePt = new Point(e.X, e.Y);
                            this.lastCreatedCubicPtMousePtPassed = false;

                            // The undo record is taken before the two points are appended, so it
                            // precedes the change.
                            undoRedoManager.AddRecord();

                            crv.curveCBPts.Add(cpFullRoundCircle);
                            crv.curveCBPts.Add(cpFullRoundControl);

                            crv.isEnclosed = true;
                            // Keeps the closed-curve checkbox in step with the flag just forced
                            // on.
                            this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked = crv.isEnclosed;
                            this.capturedCurvePt = cpFullRoundCircle;
                            this.newCBPtAdded = true;

                            BuildCBCurveUnits();
                        }
                        
                    }


                }
            }
            else
            {
                // Plain click with no modifier: the new point is appended. initialPt is set to the
                // view's look-at point, or to the last point in world space when points exist,
                // before the snap search.
                initialPt = ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyeLookAtPt;
                if (curve.curveCBPts != null && curve.curveCBPts.Count > 0)
                {
                    LanlaNor.CBCurvePoint last = (LanlaNor.CBCurvePoint)curve.curveCBPts[curve.curveCBPts.Count - 1];


                    initialPt = SlimDX.Vector3.TransformCoordinate(last.vPos,
                                this.curveCharacter.GetCurveHoldingMatrix());
                }

                LanlaNor.ReferenceVector3 refSnapCBPt = this.FetchSnapPoint_CBCurve(e.X, e.Y);

                if (refSnapCBPt != null)
                {
                    // The append path writes into the first curve of curveCharacter and creates
                    // its point list if it is null.
                    crv = (LanlaNor.Curve)curveCharacter.curves[0];
                    if (crv.curveCBPts == null)
                    {
                        crv.curveCBPts = new ArrayList();
                    }
                    pNewCBCurve = new LanlaNor.CBCurvePoint(
                       SlimDX.Vector3.TransformCoordinate(refSnapCBPt.v, SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix())), bAdd1Key, bAdd2Key);
                }
            }
            // Shared commit: no point is added once the list has reached maxCBPts.
            if (pNewCBCurve != null && crv.curveCBPts.Count < CreateCurveOp.maxCBPts)
            {

                this.lastCreatedCubicPtMousePt = new Point(e.X, e.Y);
                this.lastCreatedCubicPtMousePtPassed = false;

                // Taken before the list changes, matching the full-round path.
                undoRedoManager.AddRecord();


                // -1 means append, which also covers the closing segment of an enclosed curve; any
                // other value inserts before that index.
                if (nExtIndex != -1)
                {
                    crv.curveCBPts.Insert(nExtIndex, pNewCBCurve);
                }
                else
                {
                    crv.curveCBPts.Add(pNewCBCurve);
                }

                capturedCurvePt = pNewCBCurve;

                this.newCBPtAdded = true;


                // Curve units are rebuilt after every change to the point list.
                BuildCBCurveUnits();

            }
        }

        /// <summary>
        /// Resamples convertingCharacter into evenly spaced division points and writes them into
        /// this.curve, either as CB points or as regular cubic points. For cubic points, the
        /// tangents are recomputed so that joint points become corners. It is called again on every
        /// drag step, so each call replaces the previous result.
        /// </summary>
        private void ConvertToRegularCurve()
        {
            if (this.convertingCharacter != null)
            {
                // The sample count is clamped to the range 2 to maxCBPts, so a zero or negative
                // convertStacks still gives two points.
                int convertStacksLimit = Math.Max(2, Math.Min(maxCBPts, this.convertStacks));


                ArrayList alRrctJointPts;
                SlimDX.Vector3[] posInWordSpaceSnaps = CreateCurveOp.CreateCBCurveDivisionPoints(this.convertingCharacter, convertStacksLimit, out alRrctJointPts);

                if (posInWordSpaceSnaps != null && posInWordSpaceSnaps.Length > 1)
                {
                    this.capturedCurvePt = null;

                    this.ClearSelectedCBPts();

                    SlimDX.Matrix m = SlimDX.Matrix.Invert(this.curveCharacter.GetCurveHoldingMatrix());

                    // A CB source stays a CB curve unless AlwaysConvertToRegularCubicCurve is set;
                    // every resampled point is created with both flags false, and the method
                    // returns early.
                    if (!AlwaysConvertToRegularCubicCurve && this.convertingCharacter.IsCBCurve)
                    {
                        ArrayList cbCurveCBPts = new ArrayList();

                        foreach (SlimDX.Vector3 v3 in posInWordSpaceSnaps)
                        {
                            LanlaNor.CBCurvePoint cbP = new LanlaNor.CBCurvePoint(
                                SlimDX.Vector3.TransformCoordinate(v3, m), false, false);

                            cbCurveCBPts.Add(cbP);

                        }


                        this.curve.curveCBPts = cbCurveCBPts;
                        BuildCBCurveUnits();
                        LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = this.curve.curveCBPts.Count.ToString();
                        return;
                    }

                    // From here on the result is a regular cubic curve. The CB list is cleared,
                    // and lineList is copied from the source, except that it is forced off when
                    // the source is a CB curve.
                    this.curve.curveCBPts = null;

                    this.curveCharacter.lineList = ((LanlaNor.CurveCharacter)this.convertingCharacter.character).lineList;
                    if (this.convertingCharacter.IsCBCurve)
                    {
                        this.curveCharacter.lineList = false;
                    }

                    ArrayList points = new ArrayList();

                    foreach (SlimDX.Vector3 v3 in posInWordSpaceSnaps)
                    {
                        CubicPoint cp = new CubicPoint();
                        cp.vPos = SlimDX.Vector3.TransformCoordinate(v3, m);


                        points.Add(cp);
                    }

                    this.curve.points = points;

                    ArrayList alBackups;
                    // The tangents are first naturalized over the whole curve. The per-point reset
                    // that follows clears control points, line-segment and customized flags on
                    // every point.
                    LanlaNor.CurveCharacter.NaturalizeAllTangents(this.curveCharacter, 0, out alBackups);

                    foreach (CubicPoint cp in this.curve.points)
                    {
                        cp.snappedToSplineVertex = false;
                        cp.ctrlPtA = null;
                        cp.ctrlPtB = null;
                        cp.isLineSegment = false;
                        cp.tangentCustomized = false;
                    }



                    // Corner handling runs only when the list of joint flags from the division
                    // step has as many entries as the backup list returned by the naturalize call.
                    if (alRrctJointPts.Count == alBackups.Count)
                    {
                        if (!this.curve.isEnclosed)
                        {
                            // On an open curve the two end points are already ends, so they are
                            // not treated as joints.
                            alRrctJointPts[0] = false;
                            alRrctJointPts[alRrctJointPts.Count - 1] = false;
                        }

                        bool bAnySnapped = false;

                        foreach (bool b in alRrctJointPts)
                        {
                            if (b)
                            {
                                bAnySnapped = true;
                                break;
                            }
                        }

                        if (bAnySnapped)
                        {
                            int nBeginIndex = 0;
                            // On an enclosed curve the walk starts at the first joint, so every
                            // run of points begins and ends on a joint, even where it wraps past
                            // index 0.
                            if (this.curve.isEnclosed)
                            {
                                for (int i = 0; i < alRrctJointPts.Count; ++i)
                                {
                                    if ((bool)alRrctJointPts[i])
                                    {
                                        nBeginIndex = i;
                                        break;
                                    }
                                }
                            }

                            ArrayList alBags = new ArrayList();
                            ArrayList alBag = new ArrayList();

                            // Splits the point indices into runs that share a joint at each
                            // boundary. An enclosed curve takes one extra step so that the last
                            // run closes on its starting joint. Example: 6 points with joints at 1
                            // and 4 give the runs [1,2,3,4] and [4,5,0,1]; an open 5-point curve
                            // with a joint at 2 gives [0,1,2] and [2,3,4].
                            for (int i = 0; i < this.curve.points.Count + 1; ++i)
                            {
                                if (!curve.isEnclosed && i == curve.points.Count)
                                {
                                    break;
                                }
                                int j = (i + nBeginIndex) % this.curve.points.Count;
                                if ((bool)alRrctJointPts[j])
                                {
                                    alBag.Add(j);


                                    if (alBag.Count > 1)
                                    {
                                        alBags.Add(alBag);

                                        alBag = new ArrayList();

                                        alBag.Add(j);
                                    }

                                }
                                else
                                {
                                    alBag.Add(j);
                                }
                            }

                            // A trailing run is kept only when it holds more than one index; a
                            // lone leftover joint is dropped.
                            if (alBag.Count > 1)
                            {
                                alBags.Add(alBag);
                            }

                            ArrayList alRegularCharacter = new ArrayList();
                            ArrayList alCopiedPointsBags = new ArrayList();
                            for (int i = 0; i < alBags.Count; ++i)
                            {
                                ArrayList alCut = (ArrayList)alBags[i];

                                ArrayList alPoints = new ArrayList();

                                alCopiedPointsBags.Add(alPoints);

                                foreach (int j in alCut)
                                {

                                    CubicPoint pC = (CubicPoint)this.curve.points[j];
                                    // The copies carry only positions, so naturalizing each run on
                                    // its clone does not touch this.curve's points.
                                    CubicPoint pN = new CubicPoint();
                                    pN.vPos = pC.vPos;
                                    alPoints.Add(pN);
                                }

                                ArrayList alBackupsCopyBag;
                                LanlaNor.CurveCharacter ch;
                                {
                                    // Each run is solved as an open curve on its own clone of the
                                    // character, so the tangents at its end points take no account
                                    // of the neighbouring run.
                                    CharacterHolder nchar = this.character.Clone();
                                    alRegularCharacter.Add(nchar);
                                    ch = (LanlaNor.CurveCharacter)nchar.character;
                                    LanlaNor.Curve cr = (LanlaNor.Curve)ch.curves[0];
                                    cr.points = alPoints;
                                    cr.isEnclosed = false;


                                    LanlaNor.CurveCharacter.NaturalizeAllTangents(ch, 0, out alBackupsCopyBag);
                                }

                            }

                            // Copies the solved tangents back. The first point of a run takes only
                            // its out tangent and the last only its in tangent, so a joint gets
                            // its in tangent from one run and its out tangent from the next,
                            // forming a corner.
                            for (int i = 0; i < alBags.Count; ++i)
                            {
                                ArrayList alCut = (ArrayList)alBags[i];
                                ArrayList nCopiedPoints = (ArrayList)alCopiedPointsBags[i];
                                for (int j = 0; j < alCut.Count; ++j)
                                {
                                    CubicPoint pCurrent = (CubicPoint)this.curve.points[(int)alCut[j]];
                                    CubicPoint pTarget = (CubicPoint)nCopiedPoints[j];

                                    if (j == 0)
                                    {
                                        pCurrent.outTangent = pTarget.outTangent;
                                    }
                                    else if (j == alCut.Count - 1)
                                    {
                                        pCurrent.inTangent = pTarget.inTangent;
                                    }
                                    else
                                    {
                                        pCurrent.inTangent = pTarget.inTangent;
                                        pCurrent.outTangent = pTarget.outTangent;
                                    }
                                }

                            }


                            // The clones were only needed for their solved tangents and are
                            // disposed once these have been copied.
                            foreach (Object o in alRegularCharacter)
                            {
                                CharacterHolder ch = (CharacterHolder)o;
                                ch.Dispose();
                            }
                        }
                    }


                    this.curve.NaturalizeWithOwnMethodEnabled = false;

                    // The segment setup runs after all tangents are final, and the profile data is
                    // recomputed after it.
                    CurveCharacter.SetupCurveSegment(this.curveCharacter, 0);

                    this.character.ComputeProfileData();

                    // The display shows the number of points produced.
                    LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = this.curve.points.Count.ToString();
                }
            }
        }

        /// <summary>
        /// Stateless version of the resampling. The sample count is length divided by interval, for
        /// example 10 / 0.5 = 20, then clamped to 2..maxCBPts. A CB source is cloned and any other
        /// source is first converted to the CB form, and the result is always written as a CB
        /// curve. chNew and chSrc are assigned even when the method returns false.
        /// </summary>
        public static bool CreateRegulateCurve(ModelDesigner modelDesigner,
            CharacterHolder characterIn, float convertingInterval, float convertingCurveLength, out CharacterHolder chNew, out CharacterHolder chSrc)
        {
            int convertStacks = (int)(convertingCurveLength / convertingInterval);

            chSrc = characterIn;
            if (!chSrc.IsCBCurve)
            {
                chNew = CreateCurveOp.ConvertCubicSplineToABSpline(modelDesigner, chSrc);
            }
            else
            {
                chNew = chSrc.Clone();
            }

            LanlaNor.CurveCharacter ch = (LanlaNor.CurveCharacter)chNew.CharacterObject;
            LanlaNor.Curve c = (LanlaNor.Curve)ch.curves[0];

            ArrayList alRrctJointPts;

            int convertStacksLimit = Math.Max(2, Math.Min(maxCBPts, convertStacks));
            // The division points come from the source character in world space and are moved into
            // the new character's local space with the inverse of its own holding matrix.
            SlimDX.Vector3[] posInWordSpaceSnaps = CreateCurveOp.CreateCBCurveDivisionPoints(chSrc, convertStacksLimit, out alRrctJointPts);

            if (posInWordSpaceSnaps != null && posInWordSpaceSnaps.Length > 1)
            {
                ArrayList cbCurveCBPts = new ArrayList();

                SlimDX.Matrix m = SlimDX.Matrix.Invert(ch.GetCurveHoldingMatrix());

                foreach (SlimDX.Vector3 v3 in posInWordSpaceSnaps)
                {
                    LanlaNor.CBCurvePoint cbP = new LanlaNor.CBCurvePoint(
                        SlimDX.Vector3.TransformCoordinate(v3, m), false, false);

                    cbCurveCBPts.Add(cbP);

                }


                c.curveCBPts = cbCurveCBPts;
                Curve.BuildCBCurveUnits(ch, c);

                return true;

            }

            return false;

        }

        /// <summary>
        /// Starts a resampling drag. Both branches set convertingCharacter, the interval and the
        /// sample count before the first ConvertToRegularCurve call, which the move handler then
        /// repeats.
        /// </summary>
        private void OnMouseDown_CovertToRegular(object sender, MouseEventArgs e)
        {
            mousePtPrev = new Point(e.X, e.Y);

            // In this mode the original is kept. A clone with a unique "_div" name is added to the
            // designer and made current, the original becomes the source being resampled, and
            // this.character switches to the clone, which receives the result.
            if (this.modifyingExistingSpline)
            {
                mouseDownPtWMB = new Point(e.X, e.Y);

                int nCBPtCount = 0;
                if (curve.IsCBCurve)
                {
                    foreach (object o in curve.curveCBPts)
                    {
                        LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)o;
                        if (cbPt.IsJointPoint)
                        {
                            nCBPtCount++;
                        }
                    }
                }
                else
                {
                    foreach (Object o in curve.points)
                    {
                        LanlaNor.CubicPoint cbPt = (LanlaNor.CubicPoint)o;
                        nCBPtCount++;
                    }
                }

                this.convertStacks = 2 * nCBPtCount + 1;

                SlimDX.Vector3 initialPt = ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyeLookAtPt;
                convertingCurveLength = this.curveCharacter.ComputeLengthInWorldSpace();
                // The starting interval is the world-space half size of a gizmo of iniConvertSize
                // at the look-at point. It is floored at 0.1% of the curve length, which caps the
                // count at 1000 before the maxCBPts clamp. Example: length 50 with a computed
                // interval of 0.02 is raised to 0.05, giving 1000 samples.
                convertingInterval = My3DUtil.GetGismoWroldSpaceHalfSizeStatic((LanlaNor.AbstractGraphicWindow)this.modelDesigner.graphicWindow,
                    initialPt, new SlimDX.Vector2(iniConvertSize, iniConvertSize));

                convertingInterval = Math.Max(0.001f * convertingCurveLength, convertingInterval);

                convertStacks = (int)(convertingCurveLength / convertingInterval);

                convertStacks = Math.Max(2, Math.Min(maxCBPts, convertStacks));

                {
                    CharacterHolder newCopiedCharacter = this.character.Clone();
                    newCopiedCharacter.name += "_div";
                    ArrayList lNames = new ArrayList();
                    foreach (CharacterHolder curChara in this.modelDesigner.AllCharacters)
                    {
                        lNames.Add(curChara.name);
                    }

                    newCopiedCharacter.name = LanlaNor.My3DUtil.GetUniqueName(lNames, newCopiedCharacter.name);

                    this.character.CharacterObject.isSelectedForAnimationDesign = true;
                    CharacterHolder.AddCharacterIntoDesigner(this.modelDesigner, newCopiedCharacter);
                    this.modelDesigner.CharacterCurrent = newCopiedCharacter;

                    this.modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();

                    this.curveCharacter.isInCurveEditMode = false;
                    this.convertingCharacter = this.character;
                    this.character = newCopiedCharacter;

                    this.curveCharacter.isInCurveEditMode = true;
                    this.curve.highLightingCurveLine = true;
                }
            }
            else
            {
                // In this mode this.character is resampled in place. The undo record is taken
                // first, and a clone is used as the source so that each drag step reads the
                // unchanged shape.
                undoRedoManager.AddRecord();

                mouseDownPtWMB = new Point(e.X, e.Y);

                int nCBPtCount = 0;
                if (curve.IsCBCurve)
                {
                    foreach (object o in curve.curveCBPts)
                    {
                        LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)o;
                        if (cbPt.IsJointPoint)
                        {
                            nCBPtCount++;
                        }
                    }
                }
                else
                {
                    foreach (Object o in curve.points)
                    {
                        LanlaNor.CubicPoint cbPt = (LanlaNor.CubicPoint)o;
                        nCBPtCount++;
                    }
                }

                this.convertStacks = 2 * nCBPtCount + 1;

                {
                    SlimDX.Vector3 initialPt = ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyeLookAtPt;
                    convertingCurveLength = this.curveCharacter.ComputeLengthInWorldSpace();
                    convertingInterval = My3DUtil.GetGismoWroldSpaceHalfSizeStatic((LanlaNor.AbstractGraphicWindow)this.modelDesigner.graphicWindow,
                        initialPt, new SlimDX.Vector2(iniConvertSize, iniConvertSize));

                    convertingInterval = Math.Max(0.001f * convertingCurveLength, convertingInterval);

                    convertStacks = (int)(convertingCurveLength / convertingInterval);
                    convertStacks = Math.Max(2, Math.Min(maxCBPts, convertStacks));
                    {
                        CharacterHolder copiedCharacter = this.character.Clone();
                        convertingCharacter = copiedCharacter;
                    }
                }
            }


            ConvertToRegularCurve();

            mousePtPrev = new Point(e.X, e.Y);

            // The transformation origin is set to the press point on every mouse-down.
            LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
        }

        /// <summary>
        /// Each drag step scales the interval by a small factor and rebuilds the curve, so dragging
        /// one way adds samples and dragging the other way removes them.
        /// </summary>
        private void OnMouseMove_CovertToRegular(object sender, MouseEventArgs e)
        {
            int xDif = e.X - mousePtPrev.X;
            // By default the vertical movement drives the change: moving up gives a positive yDif.
            // The invert flag reverses this, and the left/right modes use the horizontal movement
            // instead, negated, optionally inverted again.
            float yDif = -(e.Y - mousePtPrev.Y);
            if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
            {
                yDif = -yDif;
            }

            if (AnimationDesignGraphicWindow.cursorLeftRightTransforming ||
                AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
            {
                yDif = -xDif;
                if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                {
                    yDif = -yDif;
                }
            }

            // The change is relative to the current interval. Example: yDif = 100 with GUIScale 1
            // gives 0.1, so the interval grows by 10% and the sample count drops.
            float deltaInterval = (0.001f) * yDif / My3DUtil.GUIScale;

            convertingInterval += deltaInterval * convertingInterval;
            // The same 0.1% length floor and 2..maxCBPts clamp as at mouse-down keep the count
            // bounded however far the cursor moves.
            convertingInterval = Math.Max(0.001f * convertingCurveLength, convertingInterval);

            convertStacks = (int)(convertingCurveLength / convertingInterval);

            convertStacks = Math.Max(2, Math.Min(maxCBPts, convertStacks));

            ConvertToRegularCurve();

            mousePtPrev = new Point(e.X, e.Y);
        }
    }
}
