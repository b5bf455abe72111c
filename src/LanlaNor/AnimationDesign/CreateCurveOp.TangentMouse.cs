/*
 * Mouse handling for dragging the in and out tangent handles of a curve point while a curve is
 * being created or edited. Hovering with no button held hit-tests the on-screen handle markers and
 * sets which handle is highlighted. Mouse down on a highlighted handle opens a temporary undo
 * record and captures the point. A left button then stores the handle's start position; middle or
 * right instead zeroes tangents at once and confirms the record. Left-drag computes a snapped or
 * plane-projected target into updateCueInfo, and mouse up keeps the temporary record if the
 * tangent moved and discards it otherwise.
 */
using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using static LanlaNor.AbstractGraphicWindow;
using static LanlaNor.Character;
using Device = SlimDX.Direct3D9.Device;

namespace LanlaNor.AnimationDesign
{
    /////////////////////////////////////////////////////
    // Operation
    /////////////////////////////////////////////////////
    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Acts only while tangents are shown and only when the pressed button is the single button
        /// held down. It relies on the highlight flags and the isUnderCursor marks that
        /// OnMouseMove_Tangent set while hovering. base.OnMouseDown is called last, even when an
        /// exception was caught.
        /// </summary>
        private void OnMouseDown_Tangent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!ShowTangents)
            {
                return;
            }
            if (graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton != e.Button)
            {
                return;
            }
            // Stays null unless a handle was highlighted by the last hover pass, and every later
            // step hangs off a non-null value here.
            MoveCurvePointOp.ScrTangentPoint scrPointUnderCursor = null;
            SlimDX.Vector3 vCursorPos = default, vCursorDir = default;
            try
            {
                if (e.Button == MouseButtons.Left ||
                    e.Button == MouseButtons.Middle ||
                    e.Button == MouseButtons.Right)
                {
                    if (character != null)
                    {
                        if ((inHandleHighLighted) || (outHandleHighLighted))
                        {
                            scrPointUnderCursor = null;
                            // The first screen tangent point still marked under the cursor wins.
                            // Hover marks at most one, because that loop stops at its first hit.
                            foreach (MoveCurvePointOp.ScrTangentPoint scrTangentPoint in scrTangentPoints)
                            {
                                if (scrTangentPoint.isUnderCursor)
                                {
                                    scrPointUnderCursor = scrTangentPoint;
                                    break;
                                }
                            }
                        }
                        if (scrPointUnderCursor != null)
                        {
                            // Editing an existing spline records the undo step through the
                            // designer's manager as a spline key. A new curve uses this
                            // operation's own undo manager. The matching Confirm or Unconfirm call
                            // later must go to the same manager.
                            if (modifyingExistingSpline)
                            {
                                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Edit tangent", character, false);
                            }
                            else
                            {
                                undoRedoManager.CreateTemporaryRecord();
                            }
                            if (scrPointUnderCursor != null)
                            {
                                // Re-derive the highlight from the captured handle so exactly one
                                // of the two flags is set. For example, an out-tangent marker
                                // gives in = false and out = true.
                                inHandleHighLighted = !scrPointUnderCursor.isOutTangent;
                                outHandleHighLighted = scrPointUnderCursor.isOutTangent;
                                this.capturedPtIndex = scrPointUnderCursor.ptIndex;
                                // Keeps both the index and the point object. Drag and mouse-up
                                // test capturedPt for null, and the tangent math reads the point
                                // by capturedPtIndex.
                                this.capturedPt = (LanlaNor.CubicPoint)scrPointUnderCursor.curve.points[scrPointUnderCursor.ptIndex];
                            }
                            if (character != null)
                            {
                                graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out vCursorPos, out vCursorDir);
                                // Picks the world axis most parallel to the cursor ray by
                                // comparing absolute dot products with the unit axes. For example,
                                // a direction of (0.2, -0.9, 0.4) gives 0.2, 0.9 and 0.4, so
                                // planeNormalIndex becomes 1. On ties, X is preferred over Y and Y
                                // over Z.
                                float distX = Math.Abs(SlimDX.Vector3.Dot(vCursorDir, new SlimDX.Vector3(1.0f, 0, 0)));
                                float distY = Math.Abs(SlimDX.Vector3.Dot(vCursorDir, new SlimDX.Vector3(0, 1.0f, 0)));
                                float distZ = Math.Abs(SlimDX.Vector3.Dot(vCursorDir, new SlimDX.Vector3(0, 0, 1.0f)));
                                if (distX >= distY && distX >= distZ)
                                {
                                    planeNormalIndex = 0;
                                }
                                else if (distY >= distZ)
                                {
                                    planeNormalIndex = 1;
                                }
                                else
                                {
                                    planeNormalIndex = 2;
                                }

                                if (scrPointUnderCursor == null)
                                {
                                    System.Collections.ArrayList changedDeformerPtsArgs = new System.Collections.ArrayList();
                                    // Asks the character what lies under the click. Only the first
                                    // returned item is compared against this curve's points by
                                    // reference.
                                    character.SelectItemAtPoint(new System.Drawing.Point(e.X, e.Y), changedDeformerPtsArgs);
                                    bool foundDeformer = false;
                                    if (changedDeformerPtsArgs.Count > 0)
                                    {
                                        for (int i = 0; i < curve.points.Count; i++)
                                        {
                                            if (curve.points[i] == (LanlaNor.CubicPoint)changedDeformerPtsArgs[0])
                                            {
                                                foundDeformer = true;
                                                this.capturedPt = (LanlaNor.CubicPoint)changedDeformerPtsArgs[0];
                                                this.capturedPtIndex = i;

                                                // The captured point is in curve-local space. It is
                                                // moved to world space with the first child frame's
                                                // combined matrix when one exists, otherwise with
                                                // the root frame's.
                                                SlimDX.Matrix combTransform = curveCharacter.frameRoot.FirstChild != null ?
                                                    ((LanlaNor.FrameDerived)curveCharacter.frameRoot.FirstChild).CombinedTransformationMatrix :
                                                    curveCharacter.frameRoot.CombinedTransformationMatrix;
                                                this.initialPt = SlimDX.Vector3.TransformCoordinate(this.capturedPt.vPos, combTransform);
                                                System.Collections.ArrayList cus = new System.Collections.ArrayList();
                                                cus.Add(this.capturedPt);
                                                // Clears the curve-point selection on every selected
                                                // editable spline character, then selects just the
                                                // captured point on this one, so only one point ends
                                                // up selected.
                                                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableSplineCharacters)
                                                {
                                                    ch.MergeCurvePointsSelection(new ArrayList(), ModelDesigner.SelectionOperator.replace);
                                                }
                                                character.MergeCurvePointsSelection(cus, ModelDesigner.SelectionOperator.replace);
                                                modelDesigner.changeFlags.selectionChanged = true;

                                                // The dragged vertex is excluded from snapping so a
                                                // drag cannot snap onto the point being moved.
                                                modelDesigner.transformManager.ClearExcludeSnappingObjects_New();
                                                modelDesigner.transformManager.SetExcludeSnappingObjectsFromSplineVertices(capturedPt);

                                                break;
                                            }
                                        }
                                    }
                                    // When nothing on this curve was hit, the temporary undo
                                    // record opened above is withdrawn through the same manager
                                    // that created it.
                                    if (!foundDeformer)
                                    {
                                        if (modifyingExistingSpline)
                                        {
                                            modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                                        }
                                        else
                                        {
                                            undoRedoManager.UnconfirmTemperaryKey();
                                        }
                                    }
                                }
                                else if ((curveCharacter != null) && (curve != null))
                                {
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        // The index bound check keeps the world-space lookup
                                        // inside the curve's point range.
                                        if ((this.capturedPtIndex > -1) && (this.capturedPtIndex < curve.NumPoints))
                                        {
                                            SlimDX.Vector3 vPos, inTangent, outTangent, inTangentPt, outTangentPt;
                                            modelDesigner.moveCurvePointOp.GetCurvePtInfoInWorldSpace(this.character, this.capturedPtIndex,
                                                out vPos, out inTangent, out outTangent, out inTangentPt, out outTangentPt);

                                            // Pulls each handle point toward vPos by a factor of
                                            // 1/tangentK. For example, vPos (0,0,0), handle
                                            // (6,0,0) and tangentK 3 give (2,0,0). A tangentK of
                                            // zero would make the factor float infinity.
                                            inTangentPt = vPos + 1.0f / modelDesigner.moveCurvePointOp.tangentK * (inTangentPt - vPos);
                                            outTangentPt = vPos + 1.0f / modelDesigner.moveCurvePointOp.tangentK * (outTangentPt - vPos);

                                            this.vPosition = vPos;
                                            this.inTangent = inTangent;
                                            this.outTangent = outTangent;
                                            this.inTangentPt = inTangentPt;
                                            this.outTangentPt = outTangentPt;

                                            // initialPt becomes the grabbed handle's start
                                            // position. Dragging uses it both as the snap search
                                            // origin and as the fallback plane point.
                                            if (inHandleHighLighted)
                                            {
                                                this.initialPt = inTangentPt;
                                            }
                                            else
                                            {
                                                this.initialPt = outTangentPt;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A non-left button edits tangents immediately with no
                                        // drag. Middle applies to every point of the curve; right
                                        // applies only to the captured index.
                                        bool applyToAll = e.Button == MouseButtons.Middle;
                                        for (int i = 0; i < curve.points.Count; i++)
                                        {
                                            if (applyToAll || i == capturedPtIndex)
                                            {
                                                SlimDX.Vector3 vPos, inTangent, outTangent, inTangentPt, outTangentPt;
                                                modelDesigner.moveCurvePointOp.GetCurvePtInfoInWorldSpace(this.character, i,
                                                    out vPos, out inTangent, out outTangent, out inTangentPt, out outTangentPt);
                                                outTangentPt = vPos + 1.0f / modelDesigner.moveCurvePointOp.tangentK * (outTangentPt - vPos);
                                                inTangentPt = vPos + 1.0f / modelDesigner.moveCurvePointOp.tangentK * (inTangentPt - vPos);

                                                this.vPosition = vPos;
                                                this.inTangent = inTangent;
                                                this.outTangent = outTangent;
                                                this.inTangentPt = inTangentPt;
                                                this.outTangentPt = outTangentPt;

                                                // The highlighted side's tangent is zeroed. With
                                                // Symmetric on, the other side is then copied from
                                                // it, so both tangents end up zero.
                                                if (inHandleHighLighted)
                                                {
                                                    this.inTangent = SlimDX.Vector3.Zero;
                                                }
                                                else
                                                {
                                                    this.outTangent = SlimDX.Vector3.Zero;
                                                }
                                                if (inHandleHighLighted)
                                                {
                                                    if (Symmetric)
                                                    {
                                                        this.outTangent = this.inTangent;
                                                    }
                                                }
                                                else
                                                {
                                                    if (Symmetric)
                                                    {
                                                        this.inTangent = this.outTangent;
                                                    }
                                                }

                                                // Writes the new tangent pair for point i of curve
                                                // index 0.
                                                LanlaNor.CurveCharacter.UpdateTangent(curveCharacter, 0, i, false, this.inTangent, this.outTangent, null, null);
                                            }
                                        }
                                        // Profile data is recomputed once after the loop rather
                                        // than per point. The temporary undo record is then
                                        // confirmed, because this edit is already complete.
                                        character.ComputeProfileData();

                                        if (modifyingExistingSpline)
                                        {
                                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                            modelDesigner.OnCurveModified(character);
                                        }
                                        else
                                        {
                                            undoRedoManager.ConfirmTemperaryKey();
                                        }
                                        OnCurveModified();

                                        // Resets all capture and highlight state so the coming
                                        // mouse-up and any later move start fresh, then redraws
                                        // every view.
                                        capturedPt = null;
                                        capturedPtCB = null;
                                        changeMade = false;
                                        inHandleHighLighted = false;
                                        outHandleHighLighted = false;
                                        cpturedTangentMoved = false;
                                        graphicWindow.UpdateAllViews();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed. They are shown in a message box only when the static
                // debugging flag is on.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            base.OnMouseDown(sender, e);
        }
        /// <summary>
        /// With no button held, this is a hover pass that sets the highlight. With the left button
        /// held, it turns the cursor into a target point for the captured tangent.
        /// </summary>
        private void OnMouseMove_Tangent(object sender, MouseEventArgs e)
        {
            // Releasing all buttons clears any previous highlight and capture before the new hit
            // test runs.
            if (e.Button == MouseButtons.None)
            {
                this.inHandleHighLighted = false;
                this.outHandleHighLighted = false;
                this.capturedPt = null;
            }
            if (!ShowTangents)
            {
                return;
            }

            LanlaNor.ReferenceVector3 snapPoint = null;

            if (e.Button == MouseButtons.None)
            {
                // Hit-testing is skipped for line-list curves and curves with break points, so
                // their handles never highlight and cannot be grabbed.
                if ((this.curveCharacter != null) && (curveCharacter.lineList == false) && (this.curveCharacter.HasCurveBreakPoints == false) && ShowTangents)
                {
                    foreach (MoveCurvePointOp.ScrTangentPoint scrTangentPoint in scrTangentPoints)
                    {
                        // All marks are cleared first so that at most one marker carries
                        // isUnderCursor after the loop.
                        scrTangentPoint.isUnderCursor = false;
                    }
                    foreach (MoveCurvePointOp.ScrTangentPoint scrTangentPoint in scrTangentPoints)
                    {
                        // Uses a square hit box of half-size headSize around each marker. For
                        // example, headSize 4 with a marker at (100, 50) accepts a cursor at (104,
                        // 46) but not one at (105, 50). The first marker in list order wins.
                        if (Math.Abs(e.X - scrTangentPoint.vScr.X) <= modelDesigner.moveCurvePointOp.headSize)
                        {
                            if (Math.Abs(e.Y - scrTangentPoint.vScr.Y) <= modelDesigner.moveCurvePointOp.headSize)
                            {
                                scrTangentPoint.isUnderCursor = true;
                                inHandleHighLighted = !scrTangentPoint.isOutTangent;
                                outHandleHighLighted = scrTangentPoint.isOutTangent;
                                break;
                            }
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                if ((this.curveCharacter != null) && (curve != null))
                {
                    // A drag proceeds only when a point was captured on mouse down.
                    if ((capturedPt != null) || (capturedPtCB != null) || inHandleHighLighted || outHandleHighLighted)
                    {
                        if (capturedPt != null)
                        {
                            // Tangent has been moved
                            cpturedTangentMoved = true;
                            SlimDX.Matrix curveSpace = curveCharacter.GetCurveSpaceMatrix();

                            snapPoint = null;
                            bool snapped = true;
                            bool useTangentSnapping = (inHandleHighLighted || outHandleHighLighted);

                            // Snapping is tried only while a handle is highlighted. Otherwise
                            // snapPoint stays null and the plane fallback is used.
                            if (useTangentSnapping == true)
                            {
                                // Ignore small mouse movements
                                if ((Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold)
                                    && (Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold))
                                {
                                    return;
                                }

                                if ((curveCharacter != null) && (curve != null))
                                {
                                    if ((this.capturedPtIndex > -1) && (this.capturedPtIndex < curve.NumPoints))
                                    {
                                        LanlaNor.CubicPoint curvePoint = (LanlaNor.CubicPoint)curve.points[this.capturedPtIndex];
                                        SlimDX.Vector3 vTan = this.initialPt;
                                        bool isVertex = false;
                                        bool success;
                                        object obj;
                                        // The search starts from initialPt, the handle's start
                                        // position. It is passed as a non-vertex and uses this
                                        // operation's snap toggles. The returned object and
                                        // success flag are not used here.
                                        snapPoint = GetSnapPoint(modelDesigner, MoveInViewPlane, new ReferenceVector3(vTan), isVertex, this.SnapToPlane,
                                            this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge,
                                            this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh,
                                            out obj, out success);
                                    }
                                }
                            }


                            // With no snap target, the cursor ray is intersected with a plane
                            // instead, and snapped is set false so the result is marked as a plain
                            // projection.
                            if (snapPoint == null)
                            {
                                snapped = false;
                                SlimDX.Vector3 vPos = default, vDir = default;
                                graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out vPos, out vDir);

                                SlimDX.Vector3 vPlaneNormal;
                                if (planeNormalIndex == 0)
                                {
                                    vPlaneNormal = new SlimDX.Vector3(1, 0, 0);
                                }
                                else if (planeNormalIndex == 1)
                                {
                                    vPlaneNormal = new SlimDX.Vector3(0, 1, 0);
                                }
                                else
                                {
                                    vPlaneNormal = new SlimDX.Vector3(0, 0, 1);
                                }
                                SlimDX.Vector3 vPlanePt = initialPt;

                                // A hidden work plane means a plane through the handle's start
                                // position facing along the view direction. A visible one means a
                                // plane through the work plane's translation, whose normal is its
                                // local Y axis transformed by its normalized present matrix.
                                if (graphicWindow.workPlane.visible == false)
                                {
                                    // The work plane will be undefined, so we use a view aligned plane
                                    vPlaneNormal = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt);
                                }
                                else
                                {
                                    // Use work plane and its normal
                                    vPlanePt = new SlimDX.Vector3(graphicWindow.workPlane.matrix.M41, graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43);

                                    vPlaneNormal = SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), My3DUtil.NormalizeMatrix(graphicWindow.workplanePresentMatrix));
                                }

                                SlimDX.Vector3 vTangentLinePt = default;
                                bool d = false;
                                bool intersects = false;
                                // If the ray misses the plane, snapPoint stays null and no update
                                // info is produced for this move.
                                My3DUtil.GetLineAndPlaneIntersetPoint(vPos, vDir, vPlanePt, vPlaneNormal, ref vTangentLinePt, ref intersects, ref d);
                                if (intersects)
                                {
                                    snapPoint = new ReferenceVector3(vTangentLinePt);
                                    snapPoint.isPlaneSnapPoint = true;
                                }
                            }

                            // Transform snap point with reference, i.e. intersection of retopo plane, if any
                            if (snapPoint != null)
                            {
                                // When a retopology reference exists, the point is pushed onto
                                // that reference's surface. The point is projected to screen with
                                // depth, and only depths strictly between 0 and 1 are used. A ray
                                // is cast back through that screen position, and the point is
                                // replaced only if it hits a polygon.
                                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    SlimDX.Vector3 cameraPos = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(snapPoint.v);

                                    if (cameraPos.Z > 0 && cameraPos.Z < 1)
                                    {
                                        SlimDX.Vector3 vPos = default, vDir = default;
                                        modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(cameraPos.X, cameraPos.Y, out vPos, out vDir);

                                        Polygon poly;
                                        SlimDX.Vector3 intersect;
                                        modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(null, vPos, vDir, out poly, out intersect);
                                        // if has retopo plane
                                        if (poly != null)
                                        {
                                            snapPoint.v = intersect;
                                        }
                                    }
                                }

                                // Captures the target point, whether it came from real snapping,
                                // and a copy of the current capture, highlight and tangent fields
                                // for use after this handler returns.
                                updateCueInfo = new UpdateCueInfo(snapPoint, snapped);
                                updateCueInfo.character = this.character;
                                updateCueInfo.curveCharacter = this.curveCharacter;
                                updateCueInfo.curve = this.curve;
                                updateCueInfo.capturedPt = this.capturedPt;
                                updateCueInfo.capturedPtCB = this.capturedPtCB;
                                updateCueInfo.capturedPtIndex = this.capturedPtIndex;
                                updateCueInfo.inHandleHighLighted = this.inHandleHighLighted;
                                updateCueInfo.outHandleHighLighted = this.outHandleHighLighted;
                                updateCueInfo.vPosition = this.vPosition;
                                updateCueInfo.inTangent = this.inTangent;
                                updateCueInfo.outTangent = this.outTangent;
                            }
                        }
                    }
                }
            }
            base.OnMouseMove(sender, e);
        }
        /// <summary>
        /// Only a left release with a captured point closes the drag. Other buttons were already
        /// confirmed on mouse down, and mouse-down reset capturedPt for them.
        /// </summary>
        private void OnMouseUp_Tangent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!ShowTangents)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (this.capturedPt != null)
                {
                    // A real drag keeps the temporary undo record and, for an existing spline,
                    // notifies the designer. A click without motion withdraws the record, so no
                    // empty undo step is left.
                    if (this.cpturedTangentMoved)
                    {
                        // The tangent has been moved
                        if (modifyingExistingSpline)
                        {
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            modelDesigner.OnCurveModified(character);
                        }
                        else
                        {
                            undoRedoManager.ConfirmTemperaryKey();
                        }
                    }
                    else
                    {
                        if (modifyingExistingSpline)
                        {
                            modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        else
                        {
                            undoRedoManager.UnconfirmTemperaryKey();
                        }
                    }

                    // Clears drag state together with updateCueInfo, so a stale target from this
                    // drag is not reused.
                    capturedPt = null;
                    capturedPtCB = null;
                    changeMade = false;
                    inHandleHighLighted = false;
                    outHandleHighLighted = false;
                    cpturedTangentMoved = false;
                    updateCueInfo = null;
                }
            }
        }
        /// <summary>
        /// Returns the control point of the first curve nearest the given screen position, or null.
        /// A point counts only if it lies strictly within tolerance on both axes, and among those
        /// the smallest Euclidean distance wins. Index c pairs each point with its screen position,
        /// which is why both lists must match in length.
        /// </summary>
        private LanlaNor.CBCurvePoint GetUnderCursorCurvePoint(int eX, int eY, bool excludeSelected, bool excludeUnselected, float tolerance)
        {
            LanlaNor.Curve curve0 = (LanlaNor.Curve)curveCharacter.curves[0];

            LanlaNor.CBCurvePoint underCursorCurvePoint = null;
            float distToMark = float.MaxValue;

            // An empty or missing point list, or a screen-position list of a different length,
            // yields null without scanning.
            if ((curve0.curveCBPts != null) && (curve0.curvePointScreenPositionsCB.Count == curve0.curveCBPts.Count)
                && curve0.curveCBPts.Count > 0)
            {
                for (int c = 0; c < curve0.curveCBPts.Count; c++)
                {
                    LanlaNor.CBCurvePoint curvePoint = (LanlaNor.CBCurvePoint)curve0.curveCBPts[c];
                    SlimDX.Vector3 screenPos = (SlimDX.Vector3)curve0.curvePointScreenPositionsCB[c];
                    // excludeSelected skips points already in selectedCBPts, and excludeUnselected
                    // skips points not in it; passing both true skips every point.
                    if (excludeSelected)
                    {
                        if (selectedCBPts.Contains(curvePoint))
                            continue;
                    }
                    if (excludeSelected)
                    {
                        if (curvePoint == this.capturedCurvePt)
                            continue;
                    }
                    if (excludeUnselected)
                    {
                        if (selectedCBPts.Contains(curvePoint) == false)
                            continue;
                    }
                    // A point exactly tolerance away on one axis is rejected because the test is
                    // strict. For example, tolerance 5, cursor (103, 104) and point (100, 100)
                    // give offsets 3 and 4, so the point is kept with distance 5 unless a closer
                    // one follows.
                    if (Math.Abs(screenPos.X - eX) < tolerance)
                    {
                        if (Math.Abs(screenPos.Y - eY) < tolerance)
                        {
                            SlimDX.Vector2 diff = new SlimDX.Vector2(eX, eY) - new SlimDX.Vector2(screenPos.X, screenPos.Y);
                            float length = diff.Length();
                            // The strict comparison keeps the earlier point when two points are
                            // the same distance away.
                            if (distToMark > length)
                            {
                                distToMark = length;
                                underCursorCurvePoint = curvePoint;
                            }
                        }
                    }
                }
            }
            return underCursorCurvePoint;
        }
    }
}
