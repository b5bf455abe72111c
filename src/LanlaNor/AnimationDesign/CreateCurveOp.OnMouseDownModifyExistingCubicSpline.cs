/*
 * Handles a mouse press while an existing cubic spline is being edited, choosing the edit by
 * button, modifier keys, the highlighted point and whether the curve is closed. A single pressed
 * button can start a point drag, insert a point on the curve, naturalize one or all points, or
 * delete a point. Presses that match none of those fall through to the code that opens a closed
 * curve, sets a tangent control point, or commits the temporary trailing point. Each committed
 * edit opens an undo key before the change, rebuilds segment 0 with SetupCurveSegment, and then
 * recomputes profile data and signals the modification.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Early returns end each handled case; a case whose conditions fail falls through to the
        /// enclosed-curve, tangent and vertex-commit logic further down.
        /// </summary>
        private void OnMouseDown_ModifyExistingCubicSpline(object sender, MouseEventArgs e)
        {
            if (curve == null)
            {
                return;
            }

            // Only a press where exactly this button is down enters the single-button edits; with
            // any other button state the handler goes straight to the enclosed-curve logic below.
            if (((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
            {
                if (e.Button == MouseButtons.Left && ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
                {
                    // A highlighted point under the cursor turns the press into the start of a
                    // drag rather than an insert.
                    if (highlightedPt > -1)
                    {
                        RemoveTemporaryPoint();
                        // The move undo key is created but not confirmed here, while the capture
                        // fields below keep the drag's point index and its starting mouse
                        // position.
                        modelDesigner.undoRedoManager.CreateTemperarySplineKey("Move spline point", modelDesigner.characterCurrent, true);
                        capturedPt_Index = highlightedPt;
                        capturedPtMousePt = new Point(e.X, e.Y);
                        capturedPtMousePtPassed = false;
                        return;
                    }
                    // Inserting is only allowed on plain curves, with no CB curve and no break
                    // points.
                    if (!curveCharacter.IsCBCurve && !curveCharacter.HasCurveBreakPoints)
                    {
                        // NaN marks "no insert position found" and sends the press on to the code
                        // below instead of returning.
                        float insertParam = float.NaN;
                        float mouseOverParam = 0f;
                        float mouseOverDistance = 0f;
                        Vector3 mouseOverPosition = default(Vector3);
                        // The curve is only searched when it has more than two points and the
                        // cursor is not on the first point, so pressing on the first point can
                        // reach the close-spline branch further down.
                        if (curve.points.Count > 2 && !cursorFallInFirstPoint && CurveCharacter.FindMouseOverPosition(curveCharacter, 0, new Point(e.X, e.Y), null, true, out mouseOverParam, out mouseOverDistance, out mouseOverPosition))
                        {
                            insertParam = mouseOverParam;
                        }
                        if (!float.IsNaN(insertParam))
                        {
                            // Only interior parameters insert; a hit at exactly 0 or 1 (an end
                            // point) adds nothing, but the handler still returns.
                            if (curveCharacter != null && insertParam > 0f && insertParam < 1f)
                            {
                                // The temporary preview point is taken out while the undo key is
                                // created and confirmed, then added back as the last,
                                // still-temporary point, so the insert works on the curve as the
                                // user sees it.
                                CubicPoint temporaryPoint = null;
                                if (curve.lastPointIsTemperary)
                                {
                                    temporaryPoint = (CubicPoint)curve.points[curve.points.Count - 1];
                                }
                                RemoveTemporaryPoint();
                                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Insert spline point", modelDesigner.characterCurrent, true);
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                if (temporaryPoint != null)
                                {
                                    curve.points.Add(temporaryPoint);
                                    curve.lastPointIsTemperary = true;
                                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                }
                                int insertedIndex;
                                // InsertPoint splits the curve at the found parameter; segment
                                // data and profile are only rebuilt if it reports success.
                                if (CurveCharacter.InsertPoint(curveCharacter, 0, insertParam, out insertedIndex))
                                {
                                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                                    character.ComputeProfileData();
                                    modelDesigner.OnCurveModified(character);
                                    ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                                }
                            }
                            // Returning here for any found parameter, even one outside (0,1),
                            // keeps a click on the curve from also adding a vertex below.
                            return;
                        }
                    }
                }
                else if (e.Button == MouseButtons.Middle)
                {
                    // The bounds checks guard highlightedPt against the point list, and
                    // naturalizing is skipped for a line list whose tangents are all zero.
                    if (curve != null && highlightedPt > -1 && highlightedPt < curve.points.Count && !curveCharacter.IsCBCurve && !curveCharacter.HasCurveBreakPoints && curve.points.Count > 0 && !CurveCharacter.IsLineListAndAllPointsAreZeroTangent(curveCharacter, 0))
                    {
                        RemoveTemporaryPoint();
                        modelDesigner.undoRedoManager.CreateTemperarySplineKey("Naturalize point", modelDesigner.characterCurrent, true);
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        ArrayList pointIndices = new ArrayList();
                        // Holding Ctrl alone naturalizes every point; otherwise only the
                        // highlighted one is changed.
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            for (int index = 0; index < curve.points.Count; index++)
                            {
                                pointIndices.Add(index);
                            }
                        }
                        else
                        {
                            pointIndices.Add(highlightedPt);
                        }
                        // Naturalizing one point can change its neighbors, so passes repeat until
                        // a pass changes nothing; since the break test runs after each pass with
                        // pass values 0 to 11, there are at most 12 passes.
                        int pass = 0;
                        while (true)
                        {
                            bool changed = false;
                            foreach (int pointIndex in pointIndices)
                            {
                                if (CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, pointIndex, true))
                                {
                                    changed = true;
                                }
                            }
                            if (!changed || pass > 10)
                            {
                                break;
                            }
                            pass++;
                        }
                        CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                        character.ComputeProfileData();
                        modelDesigner.OnCurveModified(character);
                        ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                        return;
                    }
                }
                else if (e.Button == MouseButtons.Right && highlightedPt > -1 && highlightedPt < curve.points.Count && curveCharacter != null && !curveCharacter.IsCBCurve && !curveCharacter.HasCurveBreakPoints)
                {
                    // The right button deletes the highlighted point; the bounds and curve-type
                    // checks mirror the middle-button case.
                    RemoveTemporaryPoint();
                    modelDesigner.undoRedoManager.CreateTemperarySplineKey("Delete spline point", modelDesigner.characterCurrent, true);
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    // The list is rebuilt without the highlighted index, so for points [P0,P1,P2]
                    // with highlightedPt 1 the curve becomes [P0,P2].
                    ArrayList remainingPoints = new ArrayList();
                    for (int index = 0; index < curve.points.Count; index++)
                    {
                        if (index != highlightedPt)
                        {
                            remainingPoints.Add(curve.points[index]);
                        }
                    }
                    curve.points = remainingPoints;
                    // Resetting cpStart drops any stored start index, because the deletion shifted
                    // every later index.
                    cpStart = -1;
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    character.ComputeProfileData();
                    modelDesigner.OnCurveModified(character);
                    ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
                    return;
                }
            }

            // A press on a closed curve opens it: the list is rotated so the break falls on the
            // screen segment nearest the mouse, or after the highlighted point, and then
            // isEnclosed is cleared.
            if (curve.isEnclosed)
            {
                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                // The render target's size is used as the screen rectangle, so that segments whose
                // endpoints lie off-screen are ignored.
                RectangleF screenRect = new RectangleF(0f, 0f, (float)((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Width, (float)((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.renderTarget.Height);
                float minDistance = float.MaxValue;
                int startIndex = -1;
                int neighborIndex = -1;
                // curvePointScreenPositions is indexed in step with points, and the modulo pairs
                // the last point with point 0 to close the loop.
                for (int index = 0; index < curve.points.Count; index++)
                {
                    int nextIndex = (index + 1) % curve.points.Count;
                    Vector3 screenA = (Vector3)curve.curvePointScreenPositions[index];
                    Vector3 screenB = (Vector3)curve.curvePointScreenPositions[(index + 1) % curve.points.Count];
                    // Both endpoints must have a depth strictly between 0 and 1 and lie inside the
                    // viewport before the segment can be picked.
                    if (screenA.Z > 0f && screenA.Z < 1f && screenB.Z > 0f && screenB.Z < 1f && screenRect.Contains(screenA.X, screenA.Y) && screenRect.Contains(screenB.X, screenB.Y))
                    {
                        Vector2 toMouseFromA = new Vector2((float)e.X, (float)e.Y) - new Vector2(screenA.X, screenA.Y);
                        Vector2 toMouseFromB = new Vector2((float)e.X, (float)e.Y) - new Vector2(screenB.X, screenB.Y);
                        Vector2 dirFromA = My3DUtil.NormalizeVector2(toMouseFromA);
                        Vector2 dirFromB = My3DUtil.NormalizeVector2(toMouseFromB);
                        Vector2 segmentDir = My3DUtil.NormalizeVector2(new Vector2(screenB.X, screenB.Y) - new Vector2(screenA.X, screenA.Y));
                        Vector2 reverseSegmentDir = -segmentDir;
                        // The two positive dot products mean the mouse projects between A and B,
                        // not past either end of the segment.
                        if (Vector2.Dot(dirFromA, segmentDir) > 0f && Vector2.Dot(dirFromB, reverseSegmentDir) > 0f)
                        {
                            float lengthFromA = toMouseFromA.Length();
                            float projected = Vector2.Dot(toMouseFromA, segmentDir);
                            // The perpendicular distance comes from Pythagoras: for A=(0,0),
                            // B=(10,0) and the mouse at (4,3), lengthFromA is 5 and projected is
                            // 4, so the distance is sqrt(25-16)=3.
                            float distance = (float)Math.Sqrt((double)(lengthFromA * lengthFromA - projected * projected));
                            if (minDistance > distance)
                            {
                                minDistance = distance;
                                // The endpoint farther from the mouse becomes the start and the
                                // nearer one the neighbor; in the example the mouse is 5 from A
                                // and about 6.7 from B, so B starts and A is the neighbor.
                                if (toMouseFromA.Length() < toMouseFromB.Length())
                                {
                                    startIndex = nextIndex;
                                    neighborIndex = index;
                                }
                                else
                                {
                                    startIndex = index;
                                    neighborIndex = nextIndex;
                                }
                            }
                        }
                    }
                }
                // If no segment passes the screen and projection tests, both indices stay -1 and
                // no rotation by segment happens.
                if (startIndex > -1 && neighborIndex > -1)
                {
                    CubicPoint neighborPoint = (CubicPoint)curve.points[neighborIndex];
                    // The list is rotated so that the start point is first, keeping the cyclic
                    // order.
                    ArrayList rotatedPoints = new ArrayList();
                    for (int offset = 0; offset < curve.points.Count; offset++)
                    {
                        int sourceIndex = (startIndex + offset) % curve.points.Count;
                        rotatedPoints.Add(curve.points[sourceIndex]);
                    }
                    curve.points = rotatedPoints;
                    // The neighbor lands right after the start when the start was the segment's
                    // first endpoint; in that case the order is handed to Curve.ReverseOrder.
                    if (rotatedPoints[1] == neighborPoint)
                    {
                        Curve.ReverseOrder(curve);
                    }
                }
                curve.isEnclosed = false;
                ArrayList reorderedPoints = new ArrayList();
                // The last highlighted point decides the final rotation; if no point is
                // highlighted, firstIndex goes from -1 to 0 and the order is left unchanged.
                int firstIndex = -1;
                for (int index = 0; index < curve.points.Count; index++)
                {
                    if (((CubicPoint)curve.points[index]).highLighted)
                    {
                        firstIndex = index;
                    }
                }
                // The point after the highlighted one becomes first, so the highlighted point ends
                // up last; with 5 points and index 2 highlighted the order becomes 3,4,0,1,2, and
                // with index 4 the wrap gives 0.
                firstIndex++;
                if (firstIndex > curve.points.Count - 1)
                {
                    firstIndex = 0;
                }
                for (int index = firstIndex; index < curve.points.Count; index++)
                {
                    reorderedPoints.Add(curve.points[index]);
                }
                for (int index = 0; index < firstIndex; index++)
                {
                    reorderedPoints.Add(curve.points[index]);
                }
                curve.points = reorderedPoints;
                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                // cpStart is cleared because the rotations have changed every index.
                cpStart = -1;
                return;
            }

            // Middle, right, or Ctrl+Alt+Left set a tangent control point of the last fixed point
            // toward the cursor, instead of adding a vertex.
            if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right || e.Button == MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down)
            {
                if (curveCharacter != null)
                {
                    // A tangent target exists only while a temporary point trails the curve: the
                    // fixed point is the one just before it.
                    CubicPoint lastFixedPoint = null;
                    Curve firstCurve = (Curve)curveCharacter.curves[0];
                    if (firstCurve.lastPointIsTemperary && firstCurve.points.Count > 1)
                    {
                        lastFixedPoint = (CubicPoint)firstCurve.points[firstCurve.points.Count - 2];
                    }
                    if (lastFixedPoint != null)
                    {
                        object snappedObject;
                        bool confineToCameraDepth;
                        // The snap falls back in order: designer snapping, then the view plane,
                        // then retopology; if none gives a point, the press changes nothing.
                        ReferenceVector3 snapPoint = modelDesigner.GetSnapPoint(true, null, (float)e.X, (float)e.Y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null, out snappedObject, out confineToCameraDepth);
                        if (snapPoint == null)
                        {
                            snapPoint = GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
                        }
                        if (snapPoint == null)
                        {
                            snapPoint = GetRetopoSnapPoint(modelDesigner, e.X, e.Y);
                        }
                        if (snapPoint != null)
                        {
                            if (confineToCameraDepth)
                            {
                                ConfineSnapPointOnCameraDepth(modelDesigner, snapPoint, curveCharacter);
                            }
                            ConfineSnapPointOnRetopoMode(modelDesigner, snapPoint, modelDesigner.snappingManager.SnapToPlane);
                            // Deep copies of all points, the temporary one included, are taken
                            // before RemoveTemporaryPoint so that their state can be written back
                            // afterwards.
                            ArrayList savedPoints = new ArrayList();
                            foreach (CubicPoint point in curve.points)
                            {
                                savedPoints.Add(point.Clone());
                            }
                            RemoveTemporaryPoint();
                            // The snap point is in world space; the inverted holding matrix turns
                            // it into the curve's local space, where the control points are
                            // stored.
                            Matrix toCurveSpace = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
                            // The middle button and Ctrl+Alt+Left set ctrlPtB, the right button
                            // sets ctrlPtA, and each opens its own confirmed undo key.
                            if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down)
                            {
                                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                // A blank point is appended and every point is overwritten from
                                // the saved clones, which restores the temporary point; this
                                // relies on the count being back to the size of savedPoints.
                                curve.points.Add(new CubicPoint());
                                for (int index = 0; index < curve.points.Count; index++)
                                {
                                    ((CubicPoint)savedPoints[index]).CopyTo((CubicPoint)curve.points[index]);
                                }
                                curve.lastPointIsTemperary = true;
                                // lastFixedPoint was taken before the removal, so it is still one
                                // of the list's objects and gets the new control point after the
                                // restore.
                                lastFixedPoint.ctrlPtB = new ReferenceVector3(Vector3.TransformCoordinate(snapPoint.v, toCurveSpace));
                            }
                            else if (e.Button == MouseButtons.Right)
                            {
                                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                curve.points.Add(new CubicPoint());
                                for (int index = 0; index < curve.points.Count; index++)
                                {
                                    ((CubicPoint)savedPoints[index]).CopyTo((CubicPoint)curve.points[index]);
                                }
                                curve.lastPointIsTemperary = true;
                                lastFixedPoint.ctrlPtA = new ReferenceVector3(Vector3.TransformCoordinate(snapPoint.v, toCurveSpace));
                            }
                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            return;
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // This is a plain left press that no case above handled; it closes the spline or
                // turns the temporary point into a real vertex.
                lastCreatedCubicPt = null;
                if (curveCharacter != null && CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                {
                    // The tangents are saved by index, with the temporary point included, because
                    // they are written back onto the rebuilt list further down.
                    ArrayList savedInTangents = new ArrayList();
                    ArrayList savedOutTangents = new ArrayList();
                    for (int index = 0; index < curve.points.Count; index++)
                    {
                        CubicPoint point = (CubicPoint)curve.points[index];
                        savedInTangents.Add(point.inTangent);
                        savedOutTangents.Add(point.outTangent);
                    }
                    ArrayList savedPoints = new ArrayList();
                    foreach (CubicPoint point in curve.points)
                    {
                        savedPoints.Add(point.Clone());
                    }
                    // Pressing on the first point drops the preview point, restores the remaining
                    // points from their clones, and closes the curve.
                    if (cursorFallInFirstPoint)
                    {
                        Vector3 removedPosition = default(Vector3);
                        CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out removedPosition);
                        for (int index = 0; index < curve.points.Count; index++)
                        {
                            ((CubicPoint)savedPoints[index]).CopyTo((CubicPoint)curve.points[index]);
                        }
                        CloseSpline_ModifyExistingCubicSpline();
                    }
                    else if (curve != null && curve.lastPointIsTemperary)
                    {
                        // The temporary point is kept so that its control points and flags can be
                        // moved onto the real vertex that replaces it.
                        CubicPoint temporaryPoint = (CubicPoint)curve.points[curve.points.Count - 1];
                        Vector3 temporaryPosition = default(Vector3);
                        CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out temporaryPosition);
                        for (int index = 0; index < curve.points.Count; index++)
                        {
                            ((CubicPoint)savedPoints[index]).CopyTo((CubicPoint)curve.points[index]);
                        }
                        int addedIndex = -1;
                        ArrayList addedPoints = null;
                        string undoName = "Add spline vertex";
                        // The undo key opens before AddPoint and is only confirmed after the new
                        // vertex and the segment data are complete.
                        modelDesigner.undoRedoManager.CreateTemperarySplineKey(undoName, modelDesigner.characterCurrent, true);
                        CurveCharacter.AddPoint(curveCharacter, 0, temporaryPosition, false, out addedIndex, out addedPoints);
                        CubicPoint newPoint = (CubicPoint)curve.points[curve.points.Count - 1];
                        // The control points get new ReferenceVector3 objects built from the
                        // stored vectors, so the new vertex shares no reference with the discarded
                        // temporary point.
                        if (temporaryPoint.ctrlPtA != null)
                        {
                            newPoint.ctrlPtA = new ReferenceVector3(temporaryPoint.ctrlPtA.v);
                        }
                        if (temporaryPoint.ctrlPtB != null)
                        {
                            newPoint.ctrlPtB = new ReferenceVector3(temporaryPoint.ctrlPtB.v);
                        }
                        newPoint.isLineSegment = temporaryPoint.isLineSegment;
                        newPoint.snappedToSplineVertex = temporaryPoint.snappedToSplineVertex;
                        newPoint.inBiTangent = temporaryPoint.inBiTangent;
                        newPoint.outBiTangent = temporaryPoint.outBiTangent;
                        newPoint.inTangentCutomed = temporaryPoint.inTangentCutomed;
                        newPoint.outTangentCutomed = temporaryPoint.outTangentCutomed;
                        // The saved tangents are written back by index; if AddPoint appends
                        // exactly one point, the counts match and the new last point gets the
                        // tangents the temporary point had.
                        for (int index = 0; index < curve.points.Count; index++)
                        {
                            CubicPoint point = (CubicPoint)curve.points[index];
                            point.inTangentInternal = (Vector3)savedInTangents[index];
                            point.outTangentInternal = (Vector3)savedOutTangents[index];
                        }
                        CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                        // The new vertex and the mouse position are kept, with the passed flag
                        // reset, so that later handling can tell whether the mouse has moved away
                        // from where the vertex was created.
                        lastCreatedCubicPt = (CubicPoint)curve.points[curve.points.Count - 1];
                        lastCreatedCubicPtMousePt = new Point(e.X, e.Y);
                        lastCreatedCubicPtMousePtPassed = false;
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        modelDesigner.characterCurrent.ComputeProfileData();
                        modelDesigner.OnCurveModified(character);
                    }
                    // changeFlags.transformed is set whether the spline was closed or a vertex was
                    // added, and the views are updated even if no point was temporary.
                    if (character != null)
                    {
                        character.changeFlags.transformed = true;
                    }
                }
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
        }
    }
}
