/*
 * Handles pointer movement, button release and pointer exit for a curve-drawing operation, and
 * each handler first picks one of three modes: circle-Bezier (CB) curve editing, conversion of a
 * curve, or ordinary cubic-spline drawing. Mouse-move does the live work: it hovers, highlights
 * and captures points, drags them, previews the next point, shapes tangents and adjusts chamfer or
 * height. It leaves its results in shared fields such as capturedPt_Index, capturedPtMoved,
 * cursorFallInFirstPoint, lastCreatedCubicPt, extrudeGroupSorted and the snap-point fields.
 * Mouse-up reads those fields to confirm or drop the temporary undo key, close or finish the
 * spline, and reset per-drag state. Most paths end by calling the base handler, but several early
 * returns skip it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Sends the event to the branch for the current mode. It returns early, without calling
        /// base.OnMouseMove, when the motion gizmo is highlighted in CB mode, when a tangent handle
        /// is captured or highlighted, or when the next-point preview finds no snap point.
        /// </summary>
        public override void OnMouseMove(Object sender, MouseEventArgs e)
        {
            // Runs on every move while a character is attached, so the character's object counts
            // as selected for animation design during the whole operation. The flag is only ever
            // switched on here.
            if (this.character != null)
            {
                if (!this.character.CharacterObject.isSelectedForAnimationDesign)
                {
                    this.character.CharacterObject.isSelectedForAnimationDesign = true;
                }
            }

            // Circle-Bezier mode. Converting, merging and normal editing are handled separately
            // below.
            if (IsInCircleBezierMode)
            {
                // A highlighted motion gizmo takes over the move, so nothing here runs and the
                // base handler is skipped too.
                if (modelDesigner.transformManager.MotionGismoHighlited)
                {
                    return;
                }

                // During CB conversion, only moves with the left button held are passed on. Other
                // buttons and plain hovering do nothing.
                if (IsConvertingCBCurve)
                {
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    {
                        this.OnMouseMove_CovertToRegular(sender, e);
                    }
                }
                else if (!IsMergingCBCurve)
                {
                    // This local starts as null and is copied to the field at the end of the
                    // branch. A move that finds no snap point therefore clears the snap point left
                    // by the previous move. While merging, this whole block is skipped and the
                    // field keeps its old value.
                    ReferenceVector3 refSnapPt_New = null;
                    // On hover with no button held, the point under the cursor is captured again
                    // on every move, and a later left drag uses that capture. A snap point is
                    // looked up only when no curve point is under the cursor.
                    if (e.Button == MouseButtons.None)
                    {
                        capturedCurvePt = GetUnderCursorCurvePoint(e.X, e.Y, false, false, ModelDesigner.mouseSelectionAllowance);
                        if (capturedCurvePt == null)
                        {
                            refSnapPt_New = FetchSnapPoint_CBCurve(e.X, e.Y);
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        // A left drag moves a point only if one was captured while hovering.
                        // Without a capture, a Ctrl-drag selects points instead.
                        if (capturedCurvePt != null)
                        {
                            // Drag threshold: the cursor must move more than
                            // MinMouseMoveExtrusionThreshold pixels on either axis from
                            // lastCreatedCubicPtMousePt. For example, with a threshold of 3 and a
                            // press at X 100, a move to X 104 passes. Once passed, the flag stays
                            // true, so later small moves also take effect.
                            if (lastCreatedCubicPtMousePtPassed ||
                                Math.Abs(e.X - lastCreatedCubicPtMousePt.X) > ModelDesigner.MinMouseMoveExtrusionThreshold ||
                                Math.Abs(e.Y - lastCreatedCubicPtMousePt.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold)
                            {
                                lastCreatedCubicPtMousePtPassed = true;

                                refSnapPt_New = FetchSnapPoint_CBCurve(e.X, e.Y);

                                if (refSnapPt_New != null)
                                {
                                    // The snap point is in world space. The inverse of the
                                    // curve-holding matrix brings it into the curve's local space,
                                    // where vPos is stored. shmear is the local displacement the
                                    // point has just made.
                                    Vector3 newPos = SlimDX.Vector3.TransformCoordinate(refSnapPt_New.v, SlimDX.Matrix.Invert(curveCharacter.GetCurveHoldingMatrix()));
                                    Vector3 shmear = newPos - capturedCurvePt.vPos;
                                    capturedCurvePt.vPos = newPos;

                                    // Adjacent control points follow the displacement only when
                                    // the point was not just added. newCBPtAdded is cleared on
                                    // left release in OnMouseUp.
                                    if (!newCBPtAdded)
                                    {
                                        AlignAdjControlPoint(capturedCurvePt, shmear);
                                    }

                                    // The comparison is by reference: it checks whether the
                                    // dragged point is the full-round circle point. If so, the
                                    // matching control point is rebuilt.
                                    if ((object)capturedCurvePt == cpFullRoundCircle)
                                    {
                                        LanlaNor.AbstractGraphicWindow window = (LanlaNor.AbstractGraphicWindow)graphicWindow;
                                        Vector3 vVector = window.selectedPresentTarget.vEyeLookAtPt - window.selectedPresentTarget.vEyePt;
                                        // TransformNormal moves the view direction into curve
                                        // space without translation, because it is a direction and
                                        // not a position.
                                        vVector = Vector3.TransformNormal(vVector, SlimDX.Matrix.Invert(curveCharacter.GetCurveHoldingMatrix()));

                                        Vector3 v = cpFullRoundCircle.vPos - cpFullRoundJoint.vPos;
                                        float vLength = v.Length();
                                        // The control point is offset perpendicular to both the
                                        // chord from joint to circle point and the view direction,
                                        // so it lies in the view plane.
                                        v = LanlaNor.My3DUtil.NormalizeVector3(Vector3.Cross(v, vVector));
                                        // Worked example: joint at (0,0,0), circle point at
                                        // (2,0,0), view direction (0,0,1). Then the chord length
                                        // is 2 and the cross product is (0,-2,0), which normalizes
                                        // to (0,-1,0). The control point becomes the midpoint
                                        // (1,0,0) plus 0.5·2·(0,-1,0), which is (1,-1,0).
                                        Vector3 vControlPt = 0.5f * (cpFullRoundJoint.vPos + cpFullRoundCircle.vPos) + 0.5f * vLength * v;
                                        // When the joint is the centre, the offset starts at the
                                        // joint and uses the full chord length. In the example
                                        // above, that gives (0,-2,0).
                                        if (isFullRoundCenterJointPt)
                                        {
                                            vControlPt = cpFullRoundJoint.vPos + vLength * v;
                                        }
                                        cpFullRoundControl.vPos = vControlPt;
                                    }

                                    // The CB curve units are rebuilt after every position change
                                    // so that the segments match the moved points.
                                    BuildCBCurveUnits();
                                }
                            }
                        }
                        else if (Control.ModifierKeys == Keys.Control)
                        {
                            // A Ctrl-drag with no captured point sweeps across points and adds
                            // each point under the cursor to the selection. pointDeselected swaps
                            // the two boolean arguments.
                            LanlaNor.CBCurvePoint underCursorPt = GetUnderCursorCurvePoint(e.X, e.Y, !pointDeselected, pointDeselected, ModelDesigner.mouseSelectionAllowance);
                            if (underCursorPt != null)
                            {
                                AddSelectedCBPt(underCursorPt);
                            }
                        }
                    }
                    else if (e.Button == MouseButtons.Right || (e.Button & MouseButtons.Right) == MouseButtons.Right)
                    {
                        // A right drag adjusts chamfer or height. Deltas are taken from
                        // xSave/ySave, the previous move position. Y is negated because screen Y
                        // grows downward. For example, moving from Y 200 to Y 190 gives scrMove
                        // 10.
                        if (chamfering || settingHeigh)
                        {
                            int deltaX = e.X - xSave;
                            float scrMove = -(e.Y - ySave);
                            if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                            {
                                scrMove = -scrMove;
                            }
                            // In left-right mode, the horizontal delta replaces the vertical one.
                            // Moving right by 5 gives -5, or +5 when inverted.
                            if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                            {
                                scrMove = -deltaX;
                                if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                                {
                                    scrMove = -scrMove;
                                }
                            }
                            // The saved position is updated on every move, so each delta is
                            // incremental and not measured from where the press began.
                            xSave = e.X;
                            ySave = e.Y;

                            if (Math.Abs(scrMove) > 0f)
                            {
                                // When other buttons are held together with the right button, the
                                // movement is scaled to one tenth for fine control. For example,
                                // 10 pixels becomes 1.
                                if (e.Button != MouseButtons.Right)
                                {
                                    scrMove *= 0.1f;
                                }
                                totalExtrudeScrLength += scrMove;
                                // Small jitter is ignored until the accumulated movement exceeds
                                // twice the threshold. After that, extrudeGroupSorted skips this
                                // check for the rest of the drag.
                                if (extrudeGroupSorted || Math.Abs(totalExtrudeScrLength) > 2 * ModelDesigner.MinMouseMoveExtrusionThreshold)
                                {
                                    LanlaNor.AbstractGraphicWindow window = (LanlaNor.AbstractGraphicWindow)graphicWindow;
                                    if (chamfering)
                                    {
                                        // Setup runs once per right drag: it records the display
                                        // origin, resets stepping and creates the chamfer items.
                                        // OnMouseUp clears extrudeGroupSorted so the next drag
                                        // sets up again.
                                        if (!extrudeGroupSorted)
                                        {
                                            LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
                                            extrudeGroupSorted = true;
                                            ClearSteppingInfo();
                                            CreateChamferItems();
                                        }
                                        // The screen distance becomes a world-space amount, scaled
                                        // by the gizmo half-size at the look-at point, and the
                                        // drag direction keeps its sign. Stepping then snaps the
                                        // increase to stepValue, or to 0 when stepping is off. The
                                        // accumulators are passed by ref so the stepping carries
                                        // over between moves.
                                        float increase = Math.Sign(scrMove) * 0.5f * LanlaNor.My3DUtil.GetGismoWroldSpaceHalfSizeStatic(window, window.vEyeLookAtPt,
                                            new Vector2(Math.Abs(scrMove), Math.Abs(scrMove)));
                                        increase = LanlaNor.My3DUtil.ComputeIncreaseValue_Move(increase, steppingEnabled ? stepValue : 0f, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                                        TotalExtrudeAmount += increase;
                                        // The chamfer uses the absolute total, so dragging past
                                        // zero in either direction still gives a positive chamfer.
                                        // Height below uses the signed total.
                                        float chamferAmount = Math.Abs(TotalExtrudeAmount);
                                        LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = LanlaNor.My3DUtil.ConvertFloatValueToUnitString(chamferAmount);
                                        MoveChamferItems(chamferAmount);
                                    }
                                    else if (settingHeigh)
                                    {
                                        if (!extrudeGroupSorted)
                                        {
                                            LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
                                            extrudeGroupSorted = true;
                                            ClearSteppingInfo();
                                        }
                                        float increase = Math.Sign(scrMove) * 0.5f * LanlaNor.My3DUtil.GetGismoWroldSpaceHalfSizeStatic(window, window.vEyeLookAtPt,
                                            new Vector2(Math.Abs(scrMove), Math.Abs(scrMove)));
                                        increase = LanlaNor.My3DUtil.ComputeIncreaseValue_Move(increase, steppingEnabled ? stepValue : 0f, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                                        TotalExtrudeAmount += increase;
                                        LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = LanlaNor.My3DUtil.ConvertFloatValueToUnitString(TotalExtrudeAmount);
                                        MoveHeightItems(TotalExtrudeAmount);
                                    }
                                }
                            }
                        }
                    }

                    // Publishes the snap point found on this move, or null if none was found.
                    this.refSnapPt_New = refSnapPt_New;
                }
            }
            else if (IsConvertingCubicCurve)
            {
                // Unlike the CB conversion above, every move is passed on here whatever button is
                // held.
                this.OnMouseMove_CovertToRegular(sender, e);
            }
            else
            {

                // Tangent handles are processed first. If one is captured or highlighted, all
                // point-hover state is cleared so that mouse-up does not also treat the release as
                // a point click. The base handler is skipped.
                this.OnMouseMove_Tangent(sender, e);
                if (capturedPt != null || inHandleHighLighted || outHandleHighLighted)
                {
                    cursorFallInFirstPoint = false;
                    highlightedPt = -1;
                    capturedPt_Index = -1;
                    capturedPtMoved = false;
                    refInsertPt = null;
                    return;
                }

                // Editing an existing spline has its own move handler. The code below only builds
                // a new spline.
                if (modifyingExistingSpline)
                {
                    this.OnMouseMove_ModifyExistingCubicSpline(sender, e);
                }
                else
                {
                    // These locals are published to fields at the end of the branch. Any path that
                    // does not set them clears the previous preview and constraint text.
                    ReferenceVector3 refSnapPt_New = null;
                    ReferenceVector3 refSnapPt2 = null;
                    string strNew_Constarint = null;

                    // Left drag of a captured point. The bounds check guards against an index left
                    // stale after points were removed.
                    if (e.Button == MouseButtons.Left && capturedPt_Index > -1 && capturedPt_Index < curve.points.Count)
                    {
                        // A press that began on the first point needs twice the usual threshold
                        // before it counts as a drag. Otherwise a small wobble would cancel
                        // closing the spline on release. Presses on any other point move the point
                        // at once.
                        if (!cursorFallInFirstPoint || capturedPtMousePtPassed ||
                            Math.Abs(e.X - capturedPtMousePt.X) > 2 * ModelDesigner.MinMouseMoveExtrusionThreshold ||
                            Math.Abs(e.Y - capturedPtMousePt.Y) > 2 * ModelDesigner.MinMouseMoveExtrusionThreshold)
                        {
                            capturedPtMousePtPassed = true;

                            float mouseX = e.X;
                            float mouseY = e.Y;

                            object snapCharacter;
                            bool characterSnapped;
                            // In channeled mode, snapping to characters is ignored until the first
                            // snap point of the channel operation is found. Vertical/horizontal or
                            // step constraints always ignore it.
                            bool ignoreSnappedCharacter = isInChanneledOperationMode ? !firstSnapPtDetectedOnChannelOperation : false;
                            if (VHConstrained || StepConstrained) { ignoreSnappedCharacter = true; }
                            refSnapPt_New = FetchSnapPoint_CubicCurve(ignoreSnappedCharacter, mouseX, mouseY, out snapCharacter, out characterSnapped);

                            if (refSnapPt_New != null)
                            {
                                ReferenceVector3 snapInTangent;
                                ReferenceVector3 snapOutTangent;
                                bool snapInTangentCutomedInternal;
                                bool snapOutTangentCutomedInternal;
                                bool snapInTanCurveTanexternal;
                                ReferenceVector3 snapPrevPt,
                                 snapNextPt;
                                // Collects the tangents and the previous and next points of a
                                // spline the cursor snapped to. These are used to copy its shape
                                // onto the dragged point.
                                GetSplinePointSnapInfo(modelDesigner, snapCharacter,
                                    curveCharacter, curve, out snapInTangent, out snapOutTangent, out snapInTangentCutomedInternal, out snapOutTangentCutomedInternal, out snapInTanCurveTanexternal, out snapPrevPt, out snapNextPt);


                                // The point is converted with the inverse of the curve-space
                                // matrix. The CB drag and tangent shaping in this file use the
                                // curve-holding matrix instead.
                                Vector3 vSnapPt = Vector3.TransformCoordinate(refSnapPt_New.v, Matrix.Invert(curveCharacter.GetCurveSpaceMatrix()));

                                CubicPoint cubicPt = (CubicPoint)curve.points[capturedPt_Index];
                                cubicPt.vPos = vSnapPt;
                                // The snapped tangents replace the point's own tangents only when
                                // they were found. Otherwise the point keeps its existing
                                // tangents.
                                if (snapInTangent != null)
                                {
                                    cubicPt.inBiTangent = new ReferenceVector3(snapInTangent.v);
                                    cubicPt.inTangentCutomedInternal = snapInTangentCutomedInternal;
                                }
                                if (snapOutTangent != null)
                                {
                                    cubicPt.outBiTangent = new ReferenceVector3(snapOutTangent.v);
                                    cubicPt.outTangentCutomedInternal = snapOutTangentCutomedInternal;
                                }
                                if (snapPrevPt != null)
                                {
                                    cubicPt.inTangent = snapPrevPt.v;
                                }
                                if (snapNextPt != null)
                                {
                                    cubicPt.outTangent = snapNextPt.v;
                                }
                                // This flag makes OnMouseUp confirm the temporary undo key. A
                                // press without movement drops the key instead.
                                capturedPtMoved = true;

                                if (modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming || modelDesigner.AutoNaturalizeOnSplinePointTransforming || modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming)
                                {
                                    // Naturalizing is skipped for a line list whose points all
                                    // have zero tangents.
                                    if (!LanlaNor.CurveCharacter.IsLineListAndAllPointsAreZeroTangent(curveCharacter, 0))
                                    {
                                        // Either the whole curve is naturalized or only the
                                        // dragged point. The setting for selected adjacent points
                                        // takes the single-point path here.
                                        ArrayList indices = new ArrayList();
                                        if (modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming)
                                        {
                                            for (int i = 0; i < curve.points.Count; i++)
                                            {
                                                indices.Add(i);
                                            }
                                        }
                                        else
                                        {
                                            indices.Add(capturedPt_Index);
                                        }

                                        // Naturalizing repeats until a full pass changes nothing.
                                        // The count is checked after each pass, so at most 12
                                        // passes run.
                                        int repeateCount = 0;
                                        while (true)
                                        {
                                            bool changed = false;
                                            foreach (int index in indices)
                                            {
                                                if (LanlaNor.CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, index, true))
                                                {
                                                    changed = true;
                                                }
                                            }
                                            if (!changed || repeateCount > 10)
                                            {
                                                break;
                                            }
                                            repeateCount++;
                                        }
                                    }
                                }

                                // The segment is set up before the profile data is recomputed, and
                                // listeners are notified before the views redraw.
                                CurveCharacter.SetupCurveSegment(curveCharacter, 0);

                                character.ComputeProfileData();

                                modelDesigner.OnCurveModified(character);

                                ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
                            }
                        }
                    }
                    else
                    {
                        // Plain hover with no button: all per-press state is reset on every move,
                        // then the highlight and the insert point are recomputed from scratch.
                        if (e.Button == MouseButtons.None)
                        {
                            cursorFallInFirstPoint = false;
                            highlightedPt = -1;
                            capturedPt_Index = -1;
                            capturedPtMoved = false;
                            refInsertPt = null;
                            if (curveCharacter != null)
                            {
                                // Hover feedback runs only in click-to-place mode, or before a
                                // creation method has been chosen. Drag-drawing mode skips it.
                                if (!createMethodSet || byClicking)
                                {
                                    LanlaNor.CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);
                                    // Each entry holds the point's screen X and Y, and a Z value.
                                    // Only entries with Z greater than 0 can be highlighted.
                                    ArrayList list = LanlaNor.CurveCharacter.GetCurvePointScreenPositions(curveCharacter, 0);
                                    if (list.Count > 1)
                                    {
                                        // A temporary trailing point, the preview that follows the
                                        // cursor, is excluded so that the cursor never highlights
                                        // its own preview.
                                        int count = curve.lastPointIsTemperary ? list.Count - 1 : list.Count;
                                        for (int i = 0; i < count; i++)
                                        {
                                            Vector3 pt = (Vector3)list[i];
                                            Vector2 pixelPt = new Vector2(pt.X, pt.Y);
                                            // Hit test inside a square around the point, with
                                            // strict bounds. With an allowance of 5 and a point at
                                            // (100,100), the cursor at (104,97) hits, but at
                                            // (105,100) it misses.
                                            if (Math.Abs(pixelPt.X - e.X) < ModelDesigner.mouseSelectionAllowance && Math.Abs(pixelPt.Y - e.Y) < ModelDesigner.mouseSelectionAllowance && pt.Z > 0)
                                            {
                                                // Hovering the first point is remembered so that a
                                                // click without movement on it closes the spline in
                                                // OnMouseUp.
                                                if (i == 0)
                                                {
                                                    this.cursorFallInFirstPoint = true;
                                                }
                                                this.highlightedPt = i;
                                                ArrayList indices = new ArrayList();
                                                indices.Add(i);
                                                LanlaNor.CurveCharacter.SetCurvePointHighlightStatus(curveCharacter, 0, indices);
                                                break;
                                            }
                                        }
                                    }
                                    // The insert position is looked up only when no point is
                                    // highlighted, the curve is not CB, has no break points and
                                    // has more than two points. The open-curve flag is the inverse
                                    // of isEnclosed.
                                    if (highlightedPt < 0 && !curveCharacter.IsCBCurve && !curveCharacter.HasCurveBreakPoints
                                        && curve.points.Count > 2)
                                    {
                                        float dist = 0, distToMouse = 0;
                                        Vector3 pt = Vector3.Zero;
                                        if (LanlaNor.CurveCharacter.FindMouseOverPosition(
                                            curveCharacter, 0, new Point(e.X, e.Y), null,
                                            !(curve != null && curve.isEnclosed), out dist, out distToMouse, out pt))
                                        {
                                            refInsertPt = new ReferenceVector3(pt);
                                        }
                                    }
                                    // The next-point preview is drawn only while tangents are
                                    // hidden.
                                    if (!this.ShowTangents)
                                    {
                                        float mouseX = e.X;
                                        float mouseY = e.Y;

                                        ReferenceFloat stepAngleRange = null;
                                        ReferenceVector2 prevPtPos = null;
                                        // The second-to-last screen position is the anchor for
                                        // angle constraints. When the last point is the temporary
                                        // preview, this is the last real point.
                                        if (list.Count > 1)
                                        {
                                            Vector3 v = (Vector3)list[list.Count - 2];
                                            prevPtPos = new ReferenceVector2(new Vector2(v.X, v.Y));
                                        }
                                        // Under a constraint, the cursor is first snapped and the
                                        // snap is projected back to the screen. That position is
                                        // then cut onto the allowed direction from the anchor, and
                                        // the result replaces the mouse position for the final
                                        // snap lookup. The step angle is used only for step
                                        // constraints.
                                        if (VHConstrained || StepConstrained || StepConstrained2)
                                        {
                                            stepAngleRange = null;
                                            if (StepConstrained || StepConstrained2)
                                            {
                                                stepAngleRange = new ReferenceFloat(modelDesigner.sliceOperation.StepAngle);
                                            }
                                            if (prevPtPos != null)
                                            {
                                                float x = e.X;
                                                float y = e.Y;
                                                refSnapPt2 = modelDesigner.GetSnapPoint(true, null, e.X, e.Y,
                                                    modelDesigner.snappingManager.SnapToPlane,
                                                    this.SnapToGridPoint,
                                                    this.SnapToGridLine,
                                                    this.SnapToFace,
                                                    this.SnapToPolyCenter,
                                                    this.SnapToEdge,
                                                    this.SnapToEdgeMidPoint,
                                                    this.SnapToVertex,
                                                    this.SnapToSpline,
                                                    this.SnapToObject,
                                                    this.SnapToMesh,
                                                    null);
                                                if (refSnapPt2 != null)
                                                {
                                                    Vector2 v = ((LanlaNor.AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(refSnapPt2.v);
                                                    x = v.X;
                                                    y = v.Y;
                                                }
                                                ReferenceVector2 constraintCutPoint = SliceOperation.FindConstraintCutPoint(new Vector2(x, y), prevPtPos.v,
                                                    stepAngleRange, !this.StepConstrained2, out strNew_Constarint);
                                                if (constraintCutPoint != null)
                                                {
                                                    mouseX = constraintCutPoint.v.X;
                                                    mouseY = constraintCutPoint.v.Y;
                                                }
                                            }
                                        }
                                        // Same rule for ignoring snapped characters as in the
                                        // point drag above, with the second step constraint added.
                                        bool ignoreSnappedCharacter = isInChanneledOperationMode ? !firstSnapPtDetectedOnChannelOperation : false;
                                        if (VHConstrained || StepConstrained || StepConstrained2) { ignoreSnappedCharacter = true; }

                                        object snapCharacter;
                                        bool characterSnapped;
                                        refSnapPt_New = FetchSnapPoint_CubicCurve(ignoreSnappedCharacter, mouseX, mouseY,
                                            out snapCharacter, out characterSnapped);

                                        if (refSnapPt_New != null)
                                        {
                                            CubicPoint cubicPt2 = null;
                                            CubicPoint cubicPt = null;
                                            CubicPoint cubicPt_Last = null;
                                            CubicPoint cubicPt_Plan = null;
                                            // Picks the last real point and the one before it,
                                            // stepping over the temporary trailing point if there
                                            // is one.
                                            Curve tempCurve = (Curve)curveCharacter.curves[0];
                                            if (tempCurve.lastPointIsTemperary)
                                            {
                                                if (tempCurve.points.Count > 1)
                                                {
                                                    cubicPt = (CubicPoint)tempCurve.points[tempCurve.points.Count - 2];
                                                }
                                                if (tempCurve.points.Count > 2)
                                                {
                                                    cubicPt2 = (CubicPoint)tempCurve.points[tempCurve.points.Count - 3];
                                                }
                                            }
                                            else
                                            {
                                                if (tempCurve.points.Count > 0)
                                                {
                                                    cubicPt = (CubicPoint)tempCurve.points[tempCurve.points.Count - 1];
                                                }
                                                if (tempCurve.points.Count > 1)
                                                {
                                                    cubicPt2 = (CubicPoint)tempCurve.points[tempCurve.points.Count - 2];
                                                }
                                            }
                                            if (cubicPt != null)
                                            {
                                                // Snapshot of the tangents before AddPoint runs. The
                                                // branches below restore the previous point's
                                                // incoming tangent from this snapshot.
                                                cubicPt_Last = cubicPt.Clone();
                                            }
                                            if (cubicPt2 != null)
                                            {
                                                CubicPoint cubicPt2_Last = cubicPt2.Clone();
                                            }

                                            ReferenceVector3 snapInTangent;
                                            ReferenceVector3 snapOutTangent;
                                            bool snapInTangentCutomedInternal;
                                            bool snapOutTangentCutomedInternal;
                                            bool snapInTanCurveTanexternal;
                                            ReferenceVector3 snapPrevPt,
                                             snapNextPt;
                                            GetSplinePointSnapInfo(modelDesigner, snapCharacter,
                                                curveCharacter, curve, out snapInTangent, out snapOutTangent, out snapInTangentCutomedInternal, out snapOutTangentCutomedInternal, out snapInTanCurveTanexternal, out snapPrevPt, out snapNextPt);

                                            int resultPtIndex = 0;
                                            ArrayList resultPtIndices = null;
                                            // Adds or updates the preview point at the snap
                                            // position. The returned index identifies the point
                                            // whose tangents are set below.
                                            LanlaNor.CurveCharacter.AddPoint(curveCharacter, 0, refSnapPt_New.v, null, true, snapInTangent, snapOutTangent,
                                                new ReferenceBoolean(snapInTangentCutomedInternal),
                                                new ReferenceBoolean(snapOutTangentCutomedInternal),
                                                snapInTanCurveTanexternal,
                                                snapPrevPt, snapNextPt,
                                                out resultPtIndex, out resultPtIndices);
                                            cubicPt_Plan = (CubicPoint)tempCurve.points[resultPtIndex];
                                            cubicPt_Plan.isLineSegment = this.IsLineType;
                                            // Records whether any tangent was changed by hand, so
                                            // that the segment is set up again only when needed.
                                            bool gismoUpdated = false;
                                            if (cubicPt != null)
                                            {
                                                if (cubicPt.snappedToSplineVertex)
                                                {
                                                    gismoUpdated = true;
                                                    // v is the previous point's outgoing control
                                                    // position, pos + outTangent / tangentK2. With
                                                    // tangentK2 = 3 and outTangent (3,0,0), v is pos +
                                                    // (1,0,0). The preview's incoming tangent then
                                                    // points from v to the preview, scaled by tangentK2.
                                                    Vector3 v = cubicPt.vPos + (1 / tangentK2) * cubicPt.outTangent;
                                                    cubicPt_Plan.inTangent = tangentK2 * (cubicPt_Plan.vPos - v);
                                                }
                                            }
                                            if (cubicPt != null)
                                            {
                                                // A customized tangent on the previous point is
                                                // restored in full from the snapshot.
                                                if (cubicPt.tangentCustomized)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt.inTangent = cubicPt_Last.inTangent;
                                                    cubicPt.outTangent = cubicPt_Last.outTangent;
                                                }
                                                else if (cubicPt.ctrlPtA != null)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt.inTangent = cubicPt_Last.inTangent;
                                                    // The outgoing tangent aims at control point A. The
                                                    // scale is tangentK2 when only A exists and
                                                    // tangentK_New when B also exists.
                                                    cubicPt.outTangent = (cubicPt.ctrlPtB == null ? tangentK2 : tangentK_New) * (cubicPt.ctrlPtA.v - cubicPt.vPos);
                                                    // When the point before has no control points and
                                                    // this is not a line segment, the incoming tangent
                                                    // keeps its length but turns to match the outgoing
                                                    // direction, which gives a smooth joint.
                                                    if (cubicPt2 != null && cubicPt2.ctrlPtA == null && cubicPt2.ctrlPtB == null &&
                                                        !cubicPt.isLineSegment)
                                                    {
                                                        cubicPt.inTangent = cubicPt.inTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(cubicPt.outTangent);
                                                    }
                                                }
                                                else if (this.IsLineType)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt.inTangent = cubicPt_Last.inTangent;
                                                    cubicPt.outTangent = Vector3.Zero;
                                                }
                                                else
                                                {
                                                    if (cubicPt2 != null)
                                                    {
                                                        // When the point before has control points, the
                                                        // outgoing tangent is turned to match the incoming
                                                        // direction and keeps its length.
                                                        if (cubicPt2.ctrlPtA != null || cubicPt2.ctrlPtB != null)
                                                        {
                                                            gismoUpdated = true;
                                                            cubicPt.inTangent = cubicPt_Last.inTangent;
                                                            cubicPt.outTangent = cubicPt.outTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(cubicPt.inTangent);
                                                        }
                                                        else
                                                        {
                                                            // For a line segment, the outgoing tangent keeps its
                                                            // length but points along the line from the point
                                                            // before.
                                                            if (cubicPt.isLineSegment)
                                                            {
                                                                gismoUpdated = true;
                                                                cubicPt.inTangent = cubicPt_Last.inTangent;
                                                                cubicPt.outTangent = cubicPt.outTangent.Length() * LanlaNor.My3DUtil.NormalizeVector3(cubicPt.vPos - cubicPt2.vPos);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (cubicPt != null)
                                            {
                                                // The preview's tangent comes from the previous
                                                // point's state. It is zero after a customized
                                                // tangent or in line mode. Otherwise it is scaled
                                                // from the nearest control point, B when present, or
                                                // A alone.
                                                if (cubicPt.tangentCustomized)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt_Plan.Tangent = Vector3.Zero;
                                                }
                                                else if (cubicPt.ctrlPtA != null && cubicPt.ctrlPtB == null)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt_Plan.Tangent = tangentK2 * (cubicPt_Plan.vPos - cubicPt.ctrlPtA.v);
                                                }
                                                else if (cubicPt.ctrlPtB != null)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt_Plan.Tangent = tangentK_New * (cubicPt_Plan.vPos - cubicPt.ctrlPtB.v);
                                                }
                                                else if (this.IsLineType)
                                                {
                                                    gismoUpdated = true;
                                                    cubicPt_Plan.Tangent = Vector3.Zero;
                                                }
                                            }
                                            if (gismoUpdated)
                                            {
                                                // Sets up the segment again so the curve reflects
                                                // the tangents changed above.
                                                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                            }

                                            ((LanlaNor.AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
                                        }
                                        else
                                        {
                                            // With no snap point, the preview is removed just as
                                            // when the pointer leaves the window. The method then
                                            // returns without publishing the locals and without
                                            // calling the base handler.
                                            OnMouseLeave(null, null);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else if (!curve.IsEnclosed && (e.Button & MouseButtons.Left) == MouseButtons.Left)
                        {
                            // Drag-drawing mode: holding the left button adds points along the
                            // path, spaced by a minimum time interval.
                            if (createMethodSet && !byClicking)
                            {
                                curveCharacter.lineList = this.IsLineType || this.isLineListType;
                                // A move right after a press that produced a snap point only
                                // restarts the timer. mouseDownSnapPt is cleared below, so later
                                // moves can add points.
                                if (mouseDownSnapPt != null)
                                {
                                    prevAddPointTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                }
                                else
                                {
                                    // Points are added only once minAddPointTimeInterval has
                                    // passed since the last one. With an interval of 0.05, moves
                                    // 0.03 apart add at most every second move.
                                    if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevAddPointTime > minAddPointTimeInterval)
                                    {
                                        object snapCharacter;
                                        bool characterSnapped;
                                        refSnapPt_New = modelDesigner.GetSnapPoint(
                                            false,
                                            null,
                                            e.X, e.Y,
                                            this.SnapToPlane,
                                            this.SnapToGridPoint,
                                            this.SnapToGridLine,
                                            this.SnapToFace,
                                            this.SnapToPolyCenter,
                                            this.SnapToEdge,
                                            this.SnapToEdgeMidPoint,
                                            this.SnapToVertex,
                                            this.SnapToSpline,
                                            this.SnapToObject,
                                            this.SnapToMesh, null, out snapCharacter, out characterSnapped);

                                        // Fallback chain: regular snapping first, then the view
                                        // plane, then the retopology surface.
                                        if (refSnapPt_New == null)
                                        {
                                            refSnapPt_New = GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
                                        }
                                        if (refSnapPt_New == null)
                                        {
                                            refSnapPt_New = GetRetopoSnapPoint(modelDesigner, e.X, e.Y);
                                        }
                                        if (refSnapPt_New != null)
                                        {
                                            // Depth is confined only when the snap hit a
                                            // character. The retopology constraint is applied to
                                            // every snap point.
                                            if (characterSnapped)
                                            {
                                                ConfineSnapPointOnCameraDepth(modelDesigner, refSnapPt_New, curveCharacter);
                                            }
                                            ConfineSnapPointOnRetopoMode(modelDesigner, refSnapPt_New, modelDesigner.snappingManager.SnapToPlane);
                                            int resultPtIndex = 0;
                                            ArrayList resultPtIndices = null;
                                            LanlaNor.CurveCharacter.AddPoint(curveCharacter, 0, refSnapPt_New.v, false, out resultPtIndex, out resultPtIndices);
                                            prevAddPointTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                        }
                                    }
                                }
                                mouseDownSnapPt = null;
                            }
                            else
                            {
                                // Click-to-place mode: dragging after placing a point shapes that
                                // point's tangents.
                                if (lastCreatedCubicPt != null)
                                {
                                    // Requires four times the threshold before tangent shaping
                                    // starts, which keeps small moves during a click from bending
                                    // the new point.
                                    if (lastCreatedCubicPtMousePtPassed ||
                                        Math.Abs(e.X - lastCreatedCubicPtMousePt.X) > 4 * ModelDesigner.MinMouseMoveExtrusionThreshold ||
                                        Math.Abs(e.Y - lastCreatedCubicPtMousePt.Y) > 4 * ModelDesigner.MinMouseMoveExtrusionThreshold)
                                    {
                                        lastCreatedCubicPtMousePtPassed = true;
                                        ReferenceVector3 minusPt = null;
                                        if (curve != null)
                                        {
                                            // Passes the world position of the last real point to
                                            // the snap lookup. It stays null when the last point
                                            // is the temporary preview.
                                            if (curve.points.Count > 0 && !LanlaNor.CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                                            {
                                                minusPt = new ReferenceVector3(Vector3.TransformCoordinate(
                                                        ((CubicPoint)curve.points[curve.points.Count - 1]).vPos,
                                                        curveCharacter.GetCurveHoldingMatrix()));
                                            }
                                        }
                                        ReferenceVector3 snapPt = GetSnapPoint(modelDesigner, this.MoveInViewPlane, minusPt, false
                                           , SnapToPlane,
                                            this.SnapToGridPoint,
                                            this.SnapToGridLine,
                                            this.SnapToFace,
                                            this.SnapToPolyCenter,
                                            this.SnapToEdge,
                                            this.SnapToEdgeMidPoint,
                                            this.SnapToVertex,
                                            this.SnapToSpline,
                                            this.SnapToObject,
                                            this.SnapToMesh,
                                            out object snapCharacter, out bool characterSnapped);

                                        if (lastCreatedCubicPt != null && snapPt != null)
                                        {
                                            Vector3 vSnapPt = SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(curveCharacter.GetCurveHoldingMatrix()));

                                            // Both tangents are set to the same vector, TangentK
                                            // times the offset to the cursor, which gives a
                                            // symmetric handle. Marking the tangent as customized
                                            // makes the hover preview keep it.
                                            lastCreatedCubicPt.inTangent = lastCreatedCubicPt.outTangent = TangentK * (vSnapPt - lastCreatedCubicPt.vPos);
                                            lastCreatedCubicPt.tangentCustomized = true;
                                            lastCreatedCubicPt.isLineSegment = false;
                                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Publishes this move's snap results and constraint text. The transformation
                    // origin is always cleared in this mode.
                    this.refSnapPt_New = refSnapPt_New;
                    this.refSnapPt2 = refSnapPt2;
                    AnimationDesignGraphicWindow.strTransformationValueDisplay = strNew_Constarint;
                    AnimationDesignGraphicWindow.ptTransformationOrigin = null;
                }
            }

            // Runs for every path that did not return early above.
            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Ends whatever the matching press and drag started: it finishes conversion, confirms or
        /// drops the undo key, closes or finishes the spline, and resets per-drag state.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (IsInCircleBezierMode)
            {
                if (IsConvertingCBCurve)
                {
                    // Left release ends CB conversion and hands control back by clearing the
                    // current operation.
                    if (e.Button == MouseButtons.Left)
                    {
                        if (convertingCharacter != null)
                        {
                            convertingCharacter = null;
                        }
                        IsConvertingCBCurve = false;
                        modelDesigner.CurrentOperation = null;
                    }
                }
                else if (!IsMergingCBCurve)
                {
                    // Releases over a highlighted gizmo belong to the gizmo. The early return also
                    // skips base.OnMouseUp.
                    if (modelDesigner.transformManager.MotionGismoHighlited)
                    {
                        return;
                    }

                    // Clears the flags for a just-added point and the full-round handles, so the
                    // next left drag is treated as a plain point drag.
                    if (e.Button == MouseButtons.Left)
                    {
                        newCBPtAdded = false;
                        cpFullRoundJoint = null;
                        cpFullRoundCircle = null;
                        cpFullRoundControl = null;
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        // Finishing a chamfer welds its points before the items are cleared.
                        // Resetting extrudeGroupSorted makes the next right drag rebuild the
                        // items.
                        if (chamfering)
                        {
                            WeldChamferPoints();
                            chamfering = false;
                            extrudeGroupSorted = false;
                            chamferItems.Clear();
                            modelDesigner.changeFlags.selectionChanged = true;
                        }
                        else if (settingHeigh)
                        {
                            settingHeigh = false;
                            extrudeGroupSorted = false;
                            heightItems.Clear();
                            modelDesigner.changeFlags.selectionChanged = true;
                        }
                    }
                }

                // The value display and origin are cleared on every CB release, whatever the
                // button.
                AnimationDesignGraphicWindow.strTransformationValueDisplay = null;
                AnimationDesignGraphicWindow.ptTransformationOrigin = null;
            }
            else if (IsConvertingCubicCurve)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // A newly converted spline is recorded through OnInfoAddCharacterHolder under
                    // the label shown. An existing spline is not recorded again.
                    if (!modifyingExistingSpline)
                    {
                        if (character != null)
                        {
                            ArrayList addList = new ArrayList();
                            addList.Add(character);
                            modelDesigner.OnInfoAddCharacterHolder("Add Spline", addList, null);
                        }
                    }

                    if (convertingCharacter != null)
                    {
                        convertingCharacter = null;
                    }
                    // Clears the character and the operation so that no further events are handled
                    // by this conversion.
                    IsConvertingCubicCurve = false;
                    character = null;
                    modelDesigner.CurrentOperation = null;
                }
            }
            else
            {
                // Tangent handles are handled first. A release on one does not count as a point
                // click.
                this.OnMouseUp_Tangent(sender, e);
                if (capturedPt != null || inHandleHighLighted || outHandleHighLighted)
                {
                    return;
                }
                if (e.Button == MouseButtons.Left)
                {
                    // A release after capturing a point either confirms its temporary undo key, if
                    // the point moved, or drops it. A press-and-release on the first point without
                    // moving closes the spline.
                    if (capturedPt_Index > -1 && curve != null)
                    {
                        // The existing-spline path uses the designer's undo manager, notifies
                        // listeners of the change and closes through its own method.
                        if (modifyingExistingSpline)
                        {
                            if (capturedPtMoved)
                            {
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.OnCurveModified(character);
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                                if (cursorFallInFirstPoint)
                                {
                                    CloseSpline_ModifyExistingCubicSpline();
                                }
                            }
                        }
                        else
                        {
                            if (capturedPtMoved)
                            {
                                undoRedoManager.ConfirmTemperaryKey();
                            }
                            else
                            {
                                undoRedoManager.UnconfirmTemperaryKey();

                                if (cursorFallInFirstPoint)
                                {
                                    CloseSpline();
                                }
                            }
                        }
                        // Clearing the index ends the point drag, so later moves fall through to
                        // hover handling.
                        capturedPt_Index = -1;
                    }
                    // Stops tangent shaping for the last created point.
                    lastCreatedCubicPt = null;

                    // In drag-drawing mode, releasing the button completes the spline.
                    if (!byClicking)
                    {
                        FinishCurrentSpline();
                    }
                }
            }

            base.OnMouseUp(sender, e);
        }
        /// <summary>
        /// Adds nothing of its own and only forwards the wheel event.
        /// </summary>
        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            base.OnMouseWheel(sender, e);
        }
        public override void OnMouseLeave(object sender, EventArgs e)
        {
            // Only ordinary spline drawing needs cleanup on exit. The other modes go straight to
            // the base handler.
            if (!IsInCircleBezierMode && !IsConvertingCubicCurve)
            {
                // With no curve or a closed curve there is no preview to remove. This return also
                // skips base.OnMouseLeave.
                if (curve == null || curve.IsEnclosed)
                {
                    return;
                }
                // Removes the preview point that followed the cursor and redraws so that it
                // disappears at once.
                this.RemoveTemporaryPoint();
                ((LanlaNor.AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
            base.OnMouseLeave(sender, e);
        }
    }
}
