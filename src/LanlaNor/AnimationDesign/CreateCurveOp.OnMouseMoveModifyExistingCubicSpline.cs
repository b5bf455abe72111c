/*
 * Handles mouse movement while a cubic spline is being created or edited, and supplies static
 * snapping and finalization helpers. With the left button down on a captured point, the move
 * handler drags that point to a snap position and may re-naturalize tangents. With no button down,
 * it highlights a nearby point, looks for an insert position and, on open curves, adds a trailing
 * point at the constrained snap position while repairing earlier tangents. With the left button
 * held and no point captured, it pulls the last created point's tangents toward the cursor. Fields
 * such as capturedPt_Index, highlightedPt and cpStart carry state between calls.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography.X509Certificates;

using SlimDX;
using D3D = SlimDX.Direct3D9;

using System.Drawing;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : LanlaNor.AnimationDesign.BaseModelingOperation
    {
        #region Cubic Curve Editing

        /// <summary>
        /// Chooses one of three branches from the button state and the capture index, then
        /// publishes the snap results to shared fields and calls the base handler; the one
        /// exception is a failed snap on the hover path, which leaves through OnMouseLeave before
        /// publishing.
        /// </summary>
        private void OnMouseMove_ModifyExistingCubicSpline(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Whichever branch runs fills these three locals, and they are always written back at
            // the end. A branch that finds nothing therefore leaves them null, which also clears
            // the previous move's snap markers and value display.
            ReferenceVector3 refSnapPt = null;
            ReferenceVector3 bVector = null;
            string transformationValueDisplay = null;
            if (curve != null)
            {
                // Dragging needs both the left button and a capture index inside the point list.
                // The hover branch resets capturedPt_Index to -1, so a left-button move with
                // nothing captured falls through to the tangent-pull branch below.
                if (e.Button == MouseButtons.Left && capturedPt_Index > -1 && capturedPt_Index < curve.points.Count)
                {
                    //! This is important to make clicking (instance of double clicking) does not drag the points
                    if (!cursorFallInFirstPoint || capturedPtMousePtPassed || Math.Abs(e.X - capturedPtMousePt.X) > 2 * ModelDesigner.MinMouseMoveExtrusionThreshold ||
                        Math.Abs(e.Y - capturedPtMousePt.Y) > 2 * ModelDesigner.MinMouseMoveExtrusionThreshold)
                    {
                        // The flag latches, so the threshold only delays the start of a drag that
                        // began on the first point. With a threshold of 3 px, the cursor must
                        // first move more than 6 px in X or Y from capturedPtMousePt; after that,
                        // every move drags, even within 6 px.
                        capturedPtMousePtPassed = true;

                        int cx = e.X;
                        int cy = e.Y;

                        object snappedObject = null;
                        bool isOrthographicPlaneSnapping;

                        // In channeled mode the spline is left out of snapping until a first snap
                        // point has been found on the channel. The horizontal/vertical and step
                        // constraints then override that and always leave it out.
                        bool excludeSpline = false;
                        if (isInChanneledOperationMode)
                        {
                            excludeSpline = !firstSnapPtDetectedOnChannelOperation;
                        }
                        if (VHConstrained || StepConstrained){
                            // no consider the spline and environment since consider 2d constraints
                            excludeSpline = true;
                        }

                        // The raw cursor position is used here because no constraint projection
                        // applies while dragging. A null result leaves the captured point where it
                        // was, and capturedPtMoved is not set.
                        refSnapPt = FetchSnapPoint_CubicCurve(excludeSpline, cx, cy, out snappedObject, out isOrthographicPlaneSnapping);
                        if (refSnapPt != null)
                        {
                            ReferenceVector3 snappedPtBiTangentInWorldSpace;
                            ReferenceVector3 snappedPtTangentOutWorldSpace;
                            bool snappedPtInTangentCustomedInternal;
                            bool snappedPtOutTangentCustomedInternal;
                            bool snappedPtIsLineSegment;
                            ReferenceVector3 snappedPtInTangentInWorldSpace;
                            ReferenceVector3 snappedPtOutTangentInWorldSpace;

                            // Tangent data is derived from whatever object the snap hit. Each
                            // output that comes back null leaves the matching tangent or
                            // bi-tangent of the captured point unchanged below.
                            GetSplinePointSnapInfo(modelDesigner, snappedObject, curveCharacter, (Curve)curveCharacter.curves[0], out snappedPtBiTangentInWorldSpace, out snappedPtTangentOutWorldSpace,
                                                        out snappedPtInTangentCustomedInternal, out snappedPtOutTangentCustomedInternal, out snappedPtIsLineSegment,
                                                        out snappedPtInTangentInWorldSpace, out snappedPtOutTangentInWorldSpace);

                            // Snap results are in world space, but curve points are stored in
                            // curve space. The snap point is therefore mapped through the inverse
                            // of GetCurveSpaceMatrix before it becomes the point's vPos.
                            Vector3 pt = Vector3.TransformCoordinate(refSnapPt.v, Matrix.Invert(curveCharacter.GetCurveSpaceMatrix()));
                            CubicPoint cubicPt = (CubicPoint)curve.points[capturedPt_Index];
                            cubicPt.vPos = pt;

                            // Each bi-tangent is wrapped in a fresh ReferenceVector3 built from
                            // the snap info's vector, so the curve point does not hold the same
                            // reference object the snap info returned.
                            if (snappedPtBiTangentInWorldSpace != null)
                            {
                                cubicPt.inBiTangent = new ReferenceVector3(snappedPtBiTangentInWorldSpace.v);
                                cubicPt.inTangentCutomedInternal = snappedPtInTangentCustomedInternal;
                            }
                            if (snappedPtTangentOutWorldSpace != null)
                            {
                                cubicPt.outBiTangent = new ReferenceVector3(snappedPtTangentOutWorldSpace.v);
                                cubicPt.outTangentCutomedInternal = snappedPtOutTangentCustomedInternal;
                            }
                            if (snappedPtInTangentInWorldSpace != null)
                            {
                                cubicPt.inTangent = snappedPtInTangentInWorldSpace.v;
                            }
                            if (snappedPtOutTangentInWorldSpace != null)
                            {
                                cubicPt.outTangent = snappedPtOutTangentInWorldSpace.v;
                            }

                            // capturedPtMoved records that this drag actually changed geometry;
                            // the next hover move with no button down clears it again.
                            capturedPtMoved = true;

                            // Any one of the three designer options enables naturalizing. Only the
                            // whole-curve option widens the set to every index; otherwise,
                            // including for the adjacent-point option, only the captured index is
                            // processed.
                            if (this.modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming || 
                                this.modelDesigner.AutoNaturalizeOnSplinePointTransforming == true ||
                                this.modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming == true)
                            {
                                // Naturalizing is skipped entirely when
                                // IsLineListAndAllPointsAreZeroTangent reports true for curve 0,
                                // so that curve's tangents are not recomputed here.
                                if (!CurveCharacter.IsLineListAndAllPointsAreZeroTangent(curveCharacter, 0))
                                {
                                    ArrayList naturalizedPointIdxes = new ArrayList();
                                    if (this.modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming)
                                    {
                                        for (int i = 0; i < curve.points.Count; i++)
                                        {
                                            naturalizedPointIdxes.Add(i);
                                        }
                                    }
                                    else
                                    {
                                        naturalizedPointIdxes.Add(capturedPt_Index);
                                    }

                                    // Passes repeat until one pass changes nothing, because
                                    // naturalizing one index can alter a neighbour that was
                                    // already processed. The break tests iter > 10 before
                                    // incrementing, so at most 12 passes run (iter 0 through 11).
                                    int iter = 0;
                                    while (true)
                                    {
                                        bool somethingChanged = false;
                                        foreach (int pIdx in naturalizedPointIdxes)
                                        {
                                            if (CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, pIdx, true))
                                            {
                                                somethingChanged = true;
                                            }
                                        }
                                        if (!somethingChanged || iter > 10)
                                        {
                                            break;
                                        }
                                        iter++;
                                    }
                                }
                            }

                            // Segments are rebuilt from the edited points before
                            // ComputeProfileData runs, so the profile, the designer notification
                            // and the redraw all see the new geometry.
                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            character.ComputeProfileData();

                            modelDesigner.OnCurveModified(character);
                            graphicWindow.UpdateAllViews();
                        }
                    }
                }
                else
                {
                    // Hover handling runs only with no button pressed. Right- or middle-button
                    // moves without a valid capture do nothing in this handler apart from the
                    // publishing at the end.
                    if (e.Button == MouseButtons.None)
                    {
                        // All per-hover state is reset on every move, so a point counts as
                        // highlighted or capturable only while the cursor is over it on this move.
                        this.cursorFallInFirstPoint = false;
                        highlightedPt = -1;
                        capturedPt_Index = -1;
                        capturedPtMoved = false;
                        refInsertPt = null;

                        if (curveCharacter != null)
                        {
                            CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);

                            // The screen positions are reused later as pts when the constraint
                            // reference point is chosen, so this list must stay in the same order
                            // as curve.points.
                            ArrayList pts = CurveCharacter.GetCurvePointScreenPositions(curveCharacter, 0);
                            if (pts.Count > 1)
                            {
                                // When the last point is temporary its screen entry is excluded
                                // from hit-testing. For example, with 5 positions and a temporary
                                // last point, only indices 0 to 3 are tested.
                                int highLightLimit = curve.lastPointIsTemperary ? pts.Count - 1 : pts.Count;
                                for (int i = 0; i < highLightLimit; i++)
                                {
                                    Vector3 sPos = (Vector3)pts[i];
                                    Vector2 vDistance = new Vector2(sPos.X, sPos.Y);
                                    // This is a square box test with strict bounds, plus a
                                    // positive Z. With an allowance of 5, a point at screen
                                    // (100,100) matches integer cursor X from 96 to 104. The first
                                    // matching index wins because of the break.
                                    if ((Math.Abs(vDistance.X - e.X) < ModelDesigner.mouseSelectionAllowance) &&
                                        (Math.Abs(vDistance.Y - e.Y) < ModelDesigner.mouseSelectionAllowance) &&
                                        (sPos.Z > 0))
                                    {
                                        // Landing on index 0 arms the larger drag threshold tested
                                        // in the left-button branch, so a double click on the
                                        // first point does not move it.
                                        if (i == 0)
                                        {
                                            this.cursorFallInFirstPoint = true;
                                        }
                                        highlightedPt = i;
                                        ArrayList hpts = new ArrayList(); hpts.Add(i);
                                        CurveCharacter.SetCurvePointHighlightStatus(curveCharacter, 0, hpts);

                                        break;
                                    }
                                }
                            }

                            // An insert position is searched for only when no point is
                            // highlighted, the curve is not a CB curve, has no break points and
                            // has more than two points. The open-curve flag passed in is simply
                            // !curve.isEnclosed, because curve is non-null here.
                            if (highlightedPt < 0)
                            {
                                if (!curveCharacter.IsCBCurve && !curveCharacter.HasCurveBreakPoints)
                                {
                                    // scan for insert point
                                    if (curve.points.Count > 2)
                                    {
                                        float curveParam;
                                        float ptIdxAndNextPt_XY;
                                        Vector3 intersectionPt;
                                        if (CurveCharacter.FindMouseOverPosition(curveCharacter, 0, new Point(e.X, e.Y), null,
                                            curve == null || !curve.isEnclosed, out curveParam, out ptIdxAndNextPt_XY, out intersectionPt))
                                        {
                                            refInsertPt = new ReferenceVector3(intersectionPt);
                                        }
                                    }
                                }
                            }

                            // The trailing-point preview runs only for open curves with tangent
                            // display off. Enclosed curves just keep the highlight and insert
                            // results computed above.
                            if (!curve.IsEnclosed && !ShowTangents)
                            {
                                float constX = e.X;
                                float constY = e.Y;
                                // Under a constraint, the cursor position is replaced by a cut
                                // point on a constraint line through the second-to-last screen
                                // point. The step angle is supplied only in the two step modes,
                                // and StepConstrained2 passes false as the fourth argument.
                                if (VHConstrained || StepConstrained || StepConstrained2)
                                {
                                    ReferenceFloat refStepAngle = null;
                                    if (StepConstrained || StepConstrained2) { refStepAngle = new ReferenceFloat(modelDesigner.sliceOperation.StepAngle); }
                                    ReferenceVector2 refRefPt_XYOnly = null;
                                    // pts.Count - 2 selects the entry before the last one. Because
                                    // the open-curve preview keeps a trailing point in the list,
                                    // this is normally the last point before the one following the
                                    // cursor.
                                    if (pts.Count > 1) { Vector3 _rfPt = (Vector3)pts[pts.Count - 2]; refRefPt_XYOnly = new ReferenceVector2(new Vector2(_rfPt.X, _rfPt.Y)); }
                                    if (refRefPt_XYOnly != null)
                                    {
                                        float useConstraintSnapX = e.X, useConstraintSnapY = e.Y;

                                        // This real-time snap result becomes bVector, which is
                                        // also published as refSnapPt2. When it exists, its screen
                                        // projection replaces the raw cursor as the input to the
                                        // constraint cut.
                                        bVector = modelDesigner.GetSnapPoint(true, null, (float)constX, (float)constY, modelDesigner.snappingManager.SnapToPlane, SnapToGridPoint, 
                                                                             SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge,
                                                                             SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh,
                                                                             null);
                                        if (bVector != null)
                                        {
                                            Vector2 vUsedSnapPt = this.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(bVector.v);
                                            useConstraintSnapX = vUsedSnapPt.X;
                                            useConstraintSnapY = vUsedSnapPt.Y;
                                        }
                                        // If no cut point is found, constX and constY keep the raw
                                        // cursor values. transformationValueDisplay is filled here
                                        // and shown through the window's static display string.
                                        ReferenceVector2 refConstraintIntersectPt = SliceOperation.FindConstraintCutPoint(new Vector2(useConstraintSnapX, useConstraintSnapY), refRefPt_XYOnly.v, refStepAngle, !StepConstrained2, out transformationValueDisplay);
                                        if (refConstraintIntersectPt != null)
                                        {
                                            constX = refConstraintIntersectPt.v.X;
                                            constY = refConstraintIntersectPt.v.Y;
                                        }
                                    }
                                }

                                object snappedObject = null;
                                bool isOrthographicPlaneSnapping;
                                bool excludeSpline = false;
                                if (isInChanneledOperationMode)
                                {
                                    excludeSpline = !firstSnapPtDetectedOnChannelOperation;
                                }
                                if (VHConstrained || StepConstrained || StepConstrained2)
                                {
                                    // no consider the spline and environment since consider 2d constraints
                                    excludeSpline = true;
                                }
                                // The snap is fetched at the constrained coordinates, so in
                                // constrained modes the new point follows the constraint line
                                // rather than the cursor.
                                refSnapPt = FetchSnapPoint_CubicCurve(excludeSpline, constX, constY, out snappedObject, out isOrthographicPlaneSnapping);
                                if (refSnapPt != null)
                                {
                                    // lastPointIdx is the last non-temporary point: Count - 1
                                    // without a temporary point, Count - 2 with one, and -1 if
                                    // there is no such point. cpStart and its out tangent are
                                    // latched once, so a later move while the same point is still
                                    // last can restore that tangent below.
                                    int lastPointIdx = -1;
                                    if (curve != null)
                                    {
                                        if (!curve.lastPointIsTemperary && curve.points.Count > 0)
                                        {
                                            lastPointIdx = curve.points.Count - 1;
                                            if (cpStart == -1)
                                            {
                                                cpStart = lastPointIdx;
                                                this.cpStartOutTangent = ((CubicPoint)curve.points[cpStart]).outTangent;
                                            }
                                        }
                                        else if (curve.lastPointIsTemperary && curve.points.Count > 1)
                                        {
                                            lastPointIdx = curve.points.Count - 2;
                                            if (cpStart == -1)
                                            {
                                                cpStart = lastPointIdx;
                                                this.cpStartOutTangent = ((CubicPoint)curve.points[cpStart]).outTangent;
                                            }
                                        }
                                    }

                                    // lastPt and lastPt2 are the last and second-to-last points
                                    // before the new one, using the same offsets as lastPointIdx
                                    // depending on whether a temporary point trails the list.
                                    CubicPoint lastPt2 = null;
                                    CubicPoint lastPt = null;
                                    CubicPoint addedPt = null;

                                    Curve cv = (Curve)curveCharacter.curves[0];
                                    if (cv.lastPointIsTemperary)
                                    {
                                        if (cv.points.Count > 1)
                                        {
                                            lastPt = (CubicPoint)cv.points[cv.points.Count - 2];
                                        }
                                        if (cv.points.Count > 2)
                                        {
                                            lastPt2 = (CubicPoint)cv.points[cv.points.Count - 3];
                                        }
                                    }
                                    else
                                    {
                                        if (cv.points.Count > 0)
                                        {
                                            lastPt = (CubicPoint)cv.points[cv.points.Count - 1];
                                        }
                                        if (cv.points.Count > 1)
                                        {
                                            lastPt2 = (CubicPoint)cv.points[cv.points.Count - 2];
                                        }
                                    }
                                    // lastPt is snapshotted before AddPoint, because the rules
                                    // below restore its tangents from this copy after the new
                                    // point has been added.
                                    CubicPoint lastPt_Bak = null;
                                    if (lastPt != null)
                                    {
                                        lastPt_Bak = lastPt.Clone();
                                    }
                                    if (lastPt2 != null)
                                    {
                                        CubicPoint lastPt2_Bak = lastPt2.Clone();
                                    }
                                    ReferenceVector3 snappedPtBiTangentInWorldSpace;
                                    ReferenceVector3 snappedPtTangentOutWorldSpace;
                                    bool snappedPtInTangentCustomedInternal;
                                    bool snappedPtOutTangentCustomedInternal;
                                    bool snappedPtIsLineSegment;
                                    ReferenceVector3 snappedPtInTangentInWorldSpace;
                                    ReferenceVector3 snappedPtOutTangentInWorldSpace;

                                    GetSplinePointSnapInfo(modelDesigner, snappedObject, curveCharacter, (Curve)curveCharacter.curves[0], out snappedPtBiTangentInWorldSpace, out snappedPtTangentOutWorldSpace,
                                                        out snappedPtInTangentCustomedInternal, out snappedPtOutTangentCustomedInternal, out snappedPtIsLineSegment, 
                                                        out snappedPtInTangentInWorldSpace, out snappedPtOutTangentInWorldSpace);

                                    // AddPoint reports where the new point landed through
                                    // addedPtIndex, and cv.points is read at that index instead of
                                    // assuming the end of the list.
                                    CurveCharacter.AddPoint(curveCharacter, 0, refSnapPt.v, null, true, 
                                                           snappedPtBiTangentInWorldSpace, snappedPtTangentOutWorldSpace, 
                                                           new ReferenceBoolean(snappedPtInTangentCustomedInternal), 
                                                           new ReferenceBoolean(snappedPtOutTangentCustomedInternal), snappedPtIsLineSegment,
                                                           snappedPtInTangentInWorldSpace, snappedPtOutTangentInWorldSpace,
                                                           out int addedPtIndex, out ArrayList resortedPoints);

                                    addedPt = (CubicPoint)cv.points[addedPtIndex];

                                    // The new point's segment type follows the operation's current
                                    // line mode, not the snapped object's snappedPtIsLineSegment.
                                    addedPt.isLineSegment = IsLineType;

                                    bool somethingDone = false;
                                    // When lastPt sits on a spline vertex, the new point's in
                                    // tangent aims from lastPt's outgoing control point, found at
                                    // vPos + outTangent / tangentK2. For example, with tangentK2 =
                                    // 3, lastPt at the origin with outTangent (3,0,0) gives a
                                    // control point at (1,0,0); a new point at (4,0,0) then gets
                                    // inTangent 3 × (3,0,0) = (9,0,0).
                                    if (lastPt != null && lastPt.snappedToSplineVertex)
                                    {
                                        somethingDone = true;
                                        Vector3 lastPtOutCtrlPt = lastPt.vPos + lastPt.outTangent / tangentK2;
                                        addedPt.inTangent = tangentK2 * (addedPt.vPos - lastPtOutCtrlPt);
                                    }

                                    // Only one rule applies to lastPt's tangents, in priority
                                    // order: a customized tangent is restored whole; a ctrlPtA
                                    // steers the out tangent; line mode zeroes it; otherwise the
                                    // direction is taken from lastPt2.
                                    if (lastPt != null)
                                    {
                                        if (lastPt.tangentCustomized)
                                        {
                                            somethingDone = true;
                                            lastPt.inTangent = lastPt_Bak.inTangent;
                                            lastPt.outTangent = lastPt_Bak.outTangent;
                                        }
                                        else
                                        if (lastPt.ctrlPtA != null)
                                        {
                                            somethingDone = true;
                                            lastPt.inTangent = lastPt_Bak.inTangent;
                                            // The scale is tangentK2 when only ctrlPtA exists and
                                            // tangentK_New when ctrlPtB also exists. For example,
                                            // with vPos at the origin, ctrlPtA at (2,0,0), no
                                            // ctrlPtB and tangentK2 = 3, the out tangent becomes
                                            // (6,0,0).
                                            lastPt.outTangent = ((lastPt.ctrlPtB == null) ? tangentK2 : tangentK_New) * (lastPt.ctrlPtA.v - lastPt.vPos);

                                            // When the previous point has no control points and
                                            // lastPt is not a line segment, the in tangent keeps
                                            // its length but turns to the out tangent's direction,
                                            // so both tangents at lastPt point the same way.
                                            if (lastPt2 != null && lastPt2.ctrlPtA == null && lastPt2.ctrlPtB == null && lastPt.isLineSegment == false)
                                            {
                                                lastPt.inTangent = lastPt.inTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(lastPt.outTangent);
                                            }
                                        }
                                        else if(IsLineType)
                                        {
                                            somethingDone = true;
                                            lastPt.inTangent = lastPt_Bak.inTangent;
                                            lastPt.outTangent = Vector3.Zero;
                                        }
                                        else 
                                        {
                                            // Without control points on lastPt, the out tangent
                                            // keeps its length and is re-aimed. It follows the in
                                            // tangent when lastPt2 has control points, or the
                                            // chord from lastPt2 to lastPt when lastPt is a line
                                            // segment; in every other case it is left as AddPoint
                                            // set it.
                                            if (lastPt2 != null)
                                            {
                                                if (lastPt2.ctrlPtA != null || lastPt2.ctrlPtB != null)
                                                {
                                                    somethingDone = true;
                                                    lastPt.inTangent = lastPt_Bak.inTangent;
                                                    lastPt.outTangent = lastPt.outTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(lastPt.inTangent);
                                                }
                                                else if (lastPt.isLineSegment == true)
                                                {
                                                    somethingDone = true;
                                                    lastPt.inTangent = lastPt_Bak.inTangent;
                                                    lastPt.outTangent = lastPt.outTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(lastPt.vPos - lastPt2.vPos);
                                                }
                                            }
                                        }
                                    }

                                    // The new point's tangent follows the same priority: zero
                                    // after a customized lastPt, aimed from ctrlPtA (scaled by
                                    // tangentK2) or from ctrlPtB (scaled by tangentK_New), and
                                    // zero in line mode. The customized case does not set
                                    // somethingDone on its own.
                                    if (lastPt != null)
                                    {
                                        if (lastPt.tangentCustomized)
                                        {
                                            addedPt.Tangent = Vector3.Zero;
                                        }
                                        else
                                        if (lastPt.ctrlPtA != null && lastPt.ctrlPtB == null)
                                        {
                                            somethingDone = true;
                                            // For example, with tangentK2 = 3, ctrlPtA at (1,0,0)
                                            // and the new point at (2,0,0), the tangent becomes
                                            // (3,0,0).
                                            addedPt.Tangent = tangentK2 * (addedPt.vPos - lastPt.ctrlPtA.v);
                                        }
                                        else if (lastPt.ctrlPtB != null)
                                        {
                                            somethingDone = true;
                                            addedPt.Tangent = tangentK_New * (addedPt.vPos - lastPt.ctrlPtB.v);
                                        }
                                        else if (IsLineType)
                                        {
                                            somethingDone = true;
                                            addedPt.Tangent = Vector3.Zero;
                                        }
                                    }

                                    // While the point that was last when the preview started is
                                    // still last, its in tangent and original out tangent are put
                                    // back. The out tangent is restored unless line mode is on or
                                    // ctrlPtA steers it.
                                    if (cpStart != -1 && lastPointIdx == cpStart)
                                    {
                                        somethingDone = true;
                                        lastPt.inTangent = lastPt_Bak.inTangent;
                                        if (IsLineType == false && lastPt.ctrlPtA == null)
                                        {
                                            lastPt.outTangent = this.cpStartOutTangent;
                                        }
                                    }

                                    // An open curve's final point gets an out tangent equal to its
                                    // in tangent, so the free end carries the same tangent both
                                    // ways.
                                    if (cv.isEnclosed == false && cv.points.Count > 1)
                                    {
                                        CubicPoint pt = (CubicPoint)cv.points[cv.points.Count - 1];
                                        pt.outTangent = pt.inTangent;
                                    }

                                    // Segments are rebuilt only when one of the rules above
                                    // changed a tangent; the views are redrawn either way so the
                                    // new trailing point appears.
                                    if (somethingDone)
                                    {
                                        CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                    }

                                    graphicWindow.UpdateAllViews();
                                }
                                else
                                {
                                    // With no snap position there is nothing to preview. The leave
                                    // handler runs instead, and the early return skips the
                                    // publishing and base.OnMouseMove at the end.
                                    this.OnMouseLeave(null, null);
                                    return;
                                }
                            }
                            // end if not closed
                        }
                    }
                    else
                    {
                        // This tangent-pull branch needs an open curve, the left button, a holder
                        // and a point created by an earlier press. The threshold here is four
                        // times the base value: with a base of 3 px, the cursor must first move
                        // more than 12 px from lastCreatedCubicPtMousePt.
                        if (!curve.IsEnclosed && (e.Button & MouseButtons.Left) == MouseButtons.Left && character != null && lastCreatedCubicPt != null)
                        {
                            // when mouse is pressed for some times
                            if (lastCreatedCubicPtMousePtPassed || Math.Abs(e.X - lastCreatedCubicPtMousePt.X) > 4 * ModelDesigner.MinMouseMoveExtrusionThreshold ||
                                                                    Math.Abs(e.Y - lastCreatedCubicPtMousePt.Y) > 4 * ModelDesigner.MinMouseMoveExtrusionThreshold)
                            {
                                lastCreatedCubicPtMousePtPassed = true;

                                object snappedObject;
                                bool isOrthographicPlaneSnapping;
                                ReferenceVector3 refLastPointPosInWorld = null;
                                // The last point is passed to GetSnapPoint as the reference, in
                                // world space through the holding matrix, but only when it is not
                                // temporary; otherwise the reference stays null.
                                if (curve != null && curve.points.Count > 0 && CurveCharacter.IsLastPointTemperary(curveCharacter, 0) == false)
                                {
                                    refLastPointPosInWorld = new ReferenceVector3(
                                        Vector3.TransformCoordinate(((CubicPoint)curve.points[curve.points.Count - 1]).vPos, curveCharacter.GetCurveHoldingMatrix()));
                                }
                                ReferenceVector3 snapPt = GetSnapPoint(modelDesigner, MoveInViewPlane, refLastPointPosInWorld, false, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter,
                                                SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, out snappedObject, out isOrthographicPlaneSnapping);
                                
                                if (snapPt != null)
                                {
                                    // Both tangents are set to TangentK times the offset from the
                                    // point to the cursor in holding space. For example, TangentK
                                    // = 2, a point at the origin and a cursor at (1,2,0) give
                                    // (2,4,0) for both. tangentCustomized then makes the append
                                    // rules above restore these tangents instead of recomputing
                                    // them.
                                    Vector3 pt = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(curveCharacter.GetCurveHoldingMatrix()));
                                    lastCreatedCubicPt.outTangent = lastCreatedCubicPt.inTangent = TangentK * (pt - lastCreatedCubicPt.vPos);
                                    lastCreatedCubicPt.tangentCustomized = true;
                                    lastCreatedCubicPt.isLineSegment = false;
                                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                }
                            }
                        }
                    }
                }
            }
            // These statics and fields are read outside this handler, which is why every
            // non-returning path assigns them, even to null.
            refSnapPt_New = refSnapPt;
            refSnapPt2 = bVector;
            AbstractGraphicWindow.strTransformationValueDisplay = transformationValueDisplay;
            AbstractGraphicWindow.ptTransformationOrigin = null;

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Every stored screen anchor is shifted by the same delta as the cursor; for example,
        /// xSave 100 with difX -5 becomes 95. Drag thresholds measured from these anchors then
        /// still compare against the offset cursor position.
        /// </summary>
        public override void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
        {
            xSave += difX;
            ySave += difY;
            mouseDownPtWMB.X += difX;
            mouseDownPtWMB.Y += difY;
            mousePtPrev.X += difX;
            mousePtPrev.Y += difY;
            
            base.OffsetMousePoint(ptOld, ptNew, difX, difY);
        }

        /// <summary>
        /// Nothing is done unless curve 0's last point is flagged temporary. The neighbour names
        /// here are shifted compared with the move handler: lastPt2 is the point just before the
        /// temporary one, lastPt the one before that, and lastPt3 the one before that.
        /// </summary>
        private void RemoveTemporaryPoint()
        {
            bool curveInDesigner = false;
            if (curveCharacter != null)
            {
                curveInDesigner = curveCharacter.GetCurve(0).lastPointIsTemperary;
            }

            if (curveInDesigner)
            {
                CubicPoint lastCubicPt = null;
                CubicPoint lastCubicPt2 = null;
                CubicPoint lastPt = null;
                CubicPoint lastPt2 = null;
                CubicPoint lastPt3 = null;
                Curve cv = (Curve)curveCharacter.curves[0];
                // Indices are taken before the deletion, so each one still counts the temporary
                // point at the end of the list.
                if (cv.points.Count > 1)
                {
                    lastPt2 = (CubicPoint)cv.points[cv.points.Count - 2];
                }
                if (cv.points.Count > 2)
                {
                    lastPt = (CubicPoint)cv.points[cv.points.Count - 3];
                }
                if (cv.points.Count > 3)
                {
                    lastPt3 = (CubicPoint)cv.points[cv.points.Count - 4];
                }

                // lastCubicPt and lastCubicPt2 hold the tangents from before the deletion, because
                // DeleteTemperaryPoint can change neighbouring points and the rules below copy
                // values back from these snapshots.
                if (lastPt != null)
                {
                    lastCubicPt = lastPt.Clone();
                }
                if (lastPt3 != null)
                {
                    lastPt3.Clone();
                }
                if (lastPt2 != null)
                {
                    lastCubicPt2 = lastPt2.Clone();
                }

                Vector3 vRemovedPt = default(Vector3);
                CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out vRemovedPt);

                if (lastPt2 != null)
                {
                    bool somethingDone = false;
                    // Rules for lastPt: a customized tangent is restored whole, and a ctrlPtA or a
                    // line-segment lastPt2 restores only the out tangent. Control points on
                    // lastPt3, or lastPt being a line segment, restore both. A ctrlPtA with a
                    // plain lastPt3 on a curved segment also restores the in tangent.
                    if (lastPt != null)
                    {
                        if (lastPt.tangentCustomized)
                        {
                            somethingDone = true;
                            lastPt.inTangent = lastCubicPt.inTangent;
                            lastPt.outTangent = lastCubicPt.outTangent;
                        }
                        else
                        if (lastPt.ctrlPtA != null || lastPt2.isLineSegment)
                        {
                            somethingDone = true;
                            lastPt.outTangent = lastCubicPt.outTangent;
                        }

                        if ((lastPt3 != null && (lastPt3.ctrlPtA != null || lastPt3.ctrlPtB != null)) || lastPt.isLineSegment)
                        {
                            somethingDone = true;
                            lastPt.inTangent = lastCubicPt.inTangent;
                            lastPt.outTangent = lastCubicPt.outTangent;
                        }

                        if (lastPt.ctrlPtA != null)
                        {
                            if (lastPt3 != null && lastPt3.ctrlPtA == null && lastPt3.ctrlPtB == null && lastPt.isLineSegment == false)
                            {
                                lastPt.inTangent = lastCubicPt.inTangent;
                            }
                        }
                    }

                    if (lastPt != null)
                    {
                        // lastPt2 is now the curve's last point, so it is written into the last
                        // slot and given out = in from its snapshot, matching the open-end rule in
                        // the move handler. This step needs lastPt, so it runs only when at least
                        // three points existed before the deletion.
                        if (lastPt2.tangentCustomized || (lastPt.ctrlPtA != null || lastPt.ctrlPtB != null || lastPt2.isLineSegment))
                        {
                            somethingDone = true;
                            cv.points[cv.points.Count - 1] = lastPt2;
                            lastPt2.inTangent = lastCubicPt2.inTangent;
                            lastPt2.outTangent = lastPt2.inTangent;
                        };
                    }

                    if (somethingDone)
                    {
                        CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    }
                }
                // The redraw runs even when no rule fired, because the temporary point itself has
                // been removed.
                graphicWindow.UpdateAllViews();
            }
        }

        #endregion Cubic Curve Edit

        /// <summary>
        /// Returns null unless auto-depth is on. Otherwise it takes the last non-temporary point in
        /// world space and, if that point lies between the clipping planes, intersects the cursor
        /// ray with the plane through it facing the camera. A null result also comes from a failed
        /// intersection or a missing base point.
        /// </summary>
        static public ReferenceVector3 GetViewPlaneSnapPoint(ModelDesigner modelDesigner, CurveCharacter curveCharacter)
        {
            if (!modelDesigner.AutoDepthInSplineCreation)
            {
                return null;
            }
            else
            {
                if (curveCharacter == null) return null;
                Curve curve = (Curve)curveCharacter.curves[0];
                CubicPoint basePoint = null;
                if (CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                {
                    if (curve.points.Count > 1)
                    {
                        basePoint = (CubicPoint)curve.points[curve.points.Count - 2];
                    }
                }
                else
                {
                    if (curve.points.Count > 0)
                    {
                        basePoint = (CubicPoint)curve.points[curve.points.Count - 1];
                    }
                }

                if (basePoint == null)
                {
                    return null;
                }

                Vector3 pt = Vector3.TransformCoordinate(basePoint.vPos, curveCharacter.GetCurveHoldingMatrix());
                if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(pt))
                {
                    AbstractGraphicWindow.PresentTarget pTarget = modelDesigner.graphicWindow.selectedPresentTarget;
                    Vector3 vPlaneOnPoint = pt;
                    Vector3 vPlaneNormal = LanlaNor.My3DUtil.NormalizeVector3(pTarget.vEyeLookAtPt - pTarget.vEyePt);
                    Vector3 vLineOnPoint;
                    Vector3 vLineDir;
                    pTarget.cursorClerk.GetCursorPtAndDirInWorldSpace((float)pTarget.cursorClerk.xCurrent, (float)pTarget.cursorClerk.yCurrent, out vLineOnPoint, out vLineDir);

                    Vector3 interPt;
                    bool calculated;
                    bool isLineOutOfPlane;
                    LanlaNor.My3DUtil.GetLineAndPlaneIntersetPoint(vLineOnPoint, vLineDir, vPlaneOnPoint, vPlaneNormal, out interPt, out calculated, out isLineOutOfPlane);
                    if (calculated)
                    {
                        return new ReferenceVector3(interPt);
                    }
                }
                else{
                    return null;
                }
            }

            return null;
        }
        /// <summary>
        /// Works like the view-plane snap but edits snapPt in place. The snap point slides onto the
        /// camera-facing plane through the last point, along the view direction in orthographic
        /// views or along the eye-to-snap ray in perspective, so its screen position stays the
        /// same. Any failing precondition or intersection leaves snapPt unchanged.
        /// </summary>
        static public void ConfineSnapPointOnCameraDepth(ModelDesigner modelDesigner, ReferenceVector3 snapPt, CurveCharacter curveCharacter)
        {
            if (!modelDesigner.AutoDepthInSplineCreation)
            {
                return;
            }
            else
            {
                if (snapPt == null) return;
                if (curveCharacter == null) return;
                Curve curve = (Curve)curveCharacter.curves[0];
                CubicPoint basePoint = null;
                if (CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                {
                    if (curve.points.Count > 1)
                    {
                        basePoint = (CubicPoint)curve.points[curve.points.Count - 2];
                    }
                }
                else
                {
                    if (curve.points.Count > 0)
                    {
                        basePoint = (CubicPoint)curve.points[curve.points.Count - 1];
                    }
                }

                if (basePoint == null)
                {
                    return;
                }

                Vector3 pt = Vector3.TransformCoordinate(basePoint.vPos, curveCharacter.GetCurveHoldingMatrix());
                if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(pt))
                {
                    AbstractGraphicWindow.PresentTarget pTarget = modelDesigner.graphicWindow.selectedPresentTarget;
                    Vector3 vPlaneOnPoint = pt;
                    Vector3 vPlaneNormal = LanlaNor.My3DUtil.NormalizeVector3(pTarget.vEyeLookAtPt - pTarget.vEyePt);

                    Vector3 vLineDir;
                    if (pTarget.orthographicView)
                    {
                        vLineDir = pTarget.vEyeLookAtPt - pTarget.vEyePt;
                    }
                    else
                    {
                        vLineDir = (snapPt.v - pTarget.vEyePt);
                    }
                    Vector3 vTargetPt;
                    Vector3 vSnapPt = snapPt.v;
                    Vector3 vDir = LanlaNor.My3DUtil.NormalizeVector3(vLineDir);

                    bool calculated;
                    bool isLineOutOfPlane;
                    LanlaNor.My3DUtil.GetLineAndPlaneIntersetPoint(vSnapPt, vDir, vPlaneOnPoint, vPlaneNormal, out vTargetPt, out calculated, out isLineOutOfPlane);
                    if (calculated)
                    {
                        snapPt.v = vTargetPt;
                    }
                }
            }
        }

        /// <summary>
        /// Only plane snap points are moved, and only when the plane-snap option is off and a
        /// retopo reference object exists. The world point is projected to the screen and re-cast
        /// onto the reference surface, and it is replaced in place only if that cast hits.
        /// </summary>
        static public void ConfineSnapPointOnRetopoMode(ModelDesigner modelDesigner, ReferenceVector3 snapPt, bool planeSnapOptionOn)
        {
            if (snapPt == null) return;
            
            if (snapPt.isPlaneSnapPoint && !planeSnapOptionOn)
            {
                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                {
                    Vector3 worldSnapPt = snapPt.v;
                    Vector2 screenPt = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(worldSnapPt);
                    ReferenceVector3 referenceSnapPt = GetRetopoSnapPoint(modelDesigner, screenPt.X, screenPt.Y);
                    if (referenceSnapPt != null)
                    {
                        snapPt.v = referenceSnapPt.v;
                    }
                }
            }
        }

        /// <summary>
        /// Casts the cursor ray at screen (x, y) into the scene. Returns null when retopo mode is
        /// off or GetNonScreenIntersectPoint finds no hit.
        /// </summary>
        static public ReferenceVector3 GetRetopoSnapPoint(ModelDesigner modelDesigner, float x, float y)
        {
            if (modelDesigner.sceneExplorerControl.RetopoModeEnabled)
            {
                Vector3 origin;
                Vector3 dir;
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out origin, out dir);
                Vector3 point;
                if (modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(origin, dir, out point))
                {
                    return new ReferenceVector3(point);
                }
            }
            return null;
        }

        /// <summary>
        /// Snapping runs in up to three stages, and the first result found is kept: a pass with
        /// plane snapping forced off, then (if useViewPlane) the view plane through refPt, then a
        /// pass with SnapToPlane as given. The cursor position comes from cursorClerk rather than
        /// from parameters, and the last pass overwrites snappedObject.
        /// </summary>
        static public ReferenceVector3 GetSnapPoint(ModelDesigner modelDesigner, bool useViewPlane, ReferenceVector3 refPt, bool realTimeSnap, bool SnapToPlane, bool SnapToGridPoint, bool SnapToGridLine, bool SnapToFace, bool SnapToPolyCenter,
                            bool SnapToEdge, bool SnapToEdgeMidPoint, bool SnapToVertex, bool SnapToSpline, bool SnapToObject, bool SnapToMesh,
                            out object snappedObject, out bool isOrthographicPlaneSnapping)
        {
            snappedObject = null;
            isOrthographicPlaneSnapping = false;
            ReferenceVector3 refSanppt = modelDesigner.GetSnapPoint(realTimeSnap, refPt, (float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, (float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent,
                                                                    false, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter,
                                                                    SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null,
                                                                    out snappedObject, out isOrthographicPlaneSnapping);
            if (useViewPlane)
            {
                if (refSanppt == null)
                {
                    // Without a reference point, the view plane passes through the world origin.
                    Vector3 planePt = Vector3.Zero;
                    if (refPt != null)
                    {
                        planePt = refPt.v;
                    }
                    refSanppt = Util.GetCursorRayViewPlaneIntersectPoit(modelDesigner.graphicWindow, planePt);
                }
            }

            if  (refSanppt == null)
            { 
                // not to use addition view plane, alternative using plane snapping plane
                refSanppt = modelDesigner.GetSnapPoint(realTimeSnap, refPt, (float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, (float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent,
                    SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter,
                                                                    SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null,
                                                                    out snappedObject, out isOrthographicPlaneSnapping);
            }
            return refSanppt;
        }

        /// <summary>
        /// A new curve with no points, or one finished by a right double click, is disposed instead
        /// of added. Otherwise it is flagged modified, optimized, taken out of edit mode, and
        /// registered with the designer with its hierarchy selection cleared. For an existing
        /// spline, only edit mode and line highlighting are switched off.
        /// </summary>
        private void AddObjectIntoDesigner()
        {
            if (character != null)
            {
                if (!modifyingExistingSpline)
                {
                    // && binds tighter than ||, so this reads as: zero points, or (right double
                    // click and not modifying).
                    if (curve.points.Count == 0 ||
                        graphicWindow.SelectedPresentTarget.cursorClerk.mouseRightBtnDoubleClicked && !modifyingExistingSpline)
                    {
                        character.Dispose();
                        return;
                    }
                    else
                    {
                        character.modified = true;
                        // The shape is kept unchanged in circle Bezier mode, and the pivot is
                        // always reset here because this branch only runs for new curves.
                        OptimizeCurveCharacter(character, this.IsInCircleBezierMode, modifyingExistingSpline);
                    }

                    // Leaving edit mode and turning off line highlighting happens before
                    // registration, so the curve is added in its normal display state.
                    curveCharacter.isInCurveEditMode = false;
                    ((Curve)curveCharacter.curves[0]).highLightingCurveLine = false;
                    curve.ClearItemSelectionStates();
                    if (isInChanneledOperationMode)
                    {
                        // In channeled mode the designer's current character returns to the main
                        // selection rather than the curve that was just built.
                        graphicWindow.modelDesigner.characterCurrent = mainSelectedCh;
                    }

                    if (!modifyingExistingSpline)
                    {
                        character.CharacterObject.isSelectedForAnimationDesign = true;
                        CharacterHolder.AddCharacterIntoDesigner(modelDesigner, character);
                    }

                    modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
                }
                else
                {
                    curveCharacter.isInCurveEditMode = false;
                    ((Curve)curveCharacter.curves[0]).highLightingCurveLine = false;
                }
            }
        }

        /// <summary>
        /// Builds a new holder through the static overload and puts its curve in edit mode with the
        /// line highlighted and the curve's own naturalize method enabled, as required by the
        /// naturalize loop in the drag branch.
        /// </summary>
        private void CreateACurveObject()
        {
            character = CreateACurveObject(modelDesigner, false);
            CurveCharacter curveCharacter = (CurveCharacter)character.character;
            curveCharacter.isInCurveEditMode = true;
            ((Curve)curveCharacter.curves[0]).highLightingCurveLine = true;
            
            ((Curve)curveCharacter.curves[0]).NaturalizeWithOwnMethodEnabled = true;
        }

        #region Public Static Functions

        /// <summary>
        /// Default behaviour: the shape may be rebuilt and the pivot is reset.
        /// </summary>
        static public void OptimizeCurveCharacter(CharacterHolder characterHolder)
        {
            OptimizeCurveCharacter(characterHolder, false, false);
        }

        /// <summary>
        /// Runs in a fixed order: optionally recentre the pivot on the geometric centre using the
        /// designer's world matrix, then rebuild or re-segment the curve, then recompute the
        /// profile and flag the holder modified.
        /// </summary>
        static public void OptimizeCurveCharacter(CharacterHolder characterHolder, bool keepShapeUnchanged, bool keepObjectPivot)
        {
            CurveCharacter curveCharacter = (CurveCharacter)characterHolder.CharacterObject;

            if (!keepObjectPivot)
            {
                // Reset object pivot
                ReferenceMatrix rmInv = new ReferenceMatrix(characterHolder.modelDesigner.transformManager.GetWorldMatrix());
                CharacterHolder.ResetCurveCharacterPivotToCurveGeoCenter(curveCharacter, rmInv);
            }

            // The curve is rebuilt from its points only when reshaping is allowed and no custom
            // control shape exists; otherwise only its segments are set up again from the existing
            // tangents.
            if (!keepShapeUnchanged && !CurveCharacter.CurveContainsCusomeControlShape(curveCharacter))
            {
                // Reset the points order
                curveCharacter.UpdateCurveFromPoints();
            }
            else
            {
                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
            }

            // Optimize boundary
            characterHolder.ComputeProfileData();

            // Set RedrawTerrainOp flag
            characterHolder.modified = true;
        }

        #endregion Public Static Functions
    }
}
