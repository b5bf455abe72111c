/*
 * Handles a mouse-button press for the curve-creation operation and dispatches on three modes:
 * circle-bezier (CB) point editing, conversion of a cubic curve, and ordinary cubic spline
 * drawing. In CB mode a press can convert the curve, append another curve's CB points, add, select
 * or grab a point, start a chamfer, height or tangent drag, or delete points. In cubic mode it
 * captures a highlighted point, naturalizes or removes points, sets control points of the point
 * before the temporary one, and adds, inserts or starts points. Most branches that change curve
 * data call undoRedoManager.AddRecord before the change. State such as capturedCurvePt,
 * capturedPt_Index, settingHeigh, chamfering and lastCreatedCubicPt lives in fields and carries
 * over between presses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDXHWND = System.IntPtr;
using WndHandle = System.IntPtr;


namespace LanlaNor.AnimationDesign
{
  public partial class CreateCurveOp : BaseModelingOperation
  {
    /// <summary>
    /// Each branch that acts ends in a return, so a press does at most one kind of work. Modifier
    /// checks use ==, so Ctrl+Shift never matches the plain Ctrl case.
    /// </summary>
    public override void OnMouseDown(object sender, MouseEventArgs e)
    {
      if (IsInCircleBezierMode == true)
      {
        // While the motion gizmo is highlighted, a press in CB mode does nothing here.
        if (modelDesigner.transformManager.MotionGismoHighlited == true)
          return;

        if (IsConvertingCBCurve == true)
        {
          if (e.Button == MouseButtons.Left && curve != null)
          {
            // Conversion needs at least two CB points. With fewer the press falls through the
            // else-if chain and nothing happens.
            if (curve.curveCBPts != null && curve.curveCBPts.Count > 1)
            {
              OnMouseDown_CovertToRegular(sender, e);
              return;
            }
          }
        }
        else if (IsMergingCBCurve == true)
        {
          // The merge starts only when the left button is the single button held down.
          if (e.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
          {
            ArrayList characterInTheWay = new ArrayList();
            modelDesigner.CollectCharactersUnderPoint(e.X, e.Y, characterInTheWay, true, true, true);
            ArrayList charactersToRemove = new ArrayList();
            foreach (CharacterHolder ch in characterInTheWay)
            {
              // Holders with no character, holders whose character is not a curve, and the
              // character being edited are dropped. This is done in a second loop because removing
              // from an ArrayList inside its own foreach throws InvalidOperationException.
              if (ch.character == null || !(ch.character is CurveCharacter) || ch == character)
              {
                charactersToRemove.Add(ch);
              }
            }
            foreach (CharacterHolder ch in charactersToRemove)
            {
              characterInTheWay.Remove(ch);
            }
            // The merge goes ahead only when exactly one other curve lies under the cursor. Zero
            // or several candidates leave everything unchanged.
            if (characterInTheWay.Count == 1)
            {
              CharacterHolder cbs = (CharacterHolder)characterInTheWay[0];
              if (cbs.character != null && cbs.character is CurveCharacter)
              {
                CurveCharacter cw = (CurveCharacter)cbs.character;
                // Only the first curve of the other character is merged.
                Curve cv = (Curve)cw.curves[0];
                if (cv.curveCBPts != null && cv.curveCBPts.Count > 0)
                {
                  ArrayList cbPointArray = cv.curveCBPts;
                  if (IsMergingCBCurveInReverseOrder == true)
                    cbPointArray = Curve.GetReverseOderCBPoints(cv);
                  CBCurvePoint jptFirst = null;
                  // The points are gathered into a new list, so entries can be removed below
                  // without touching the other curve's own array.
                  ArrayList cbPointsToMerge = new ArrayList();
                  foreach (CBCurvePoint cp in cbPointArray)
                  {
                    if (cp == jptFirst)
                      break;
                    cbPointsToMerge.Add(cp);
                  }
                  // Applies the other curve's holding matrix and then the inverse of this curve's
                  // one. A point in the other curve's space ends up in this curve's space, the
                  // space used to compare and store positions below.
                  Matrix mOtherToBase = cw.GetCurveHoldingMatrix() * Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());

                  // Checks for a shared joint at the join. If this curve's last point and the
                  // first point to merge are both joint points and nearly coincide, the incoming
                  // duplicate is dropped.
                  if (cbPointsToMerge.Count > 0 && curve.curveCBPts != null && curve.curveCBPts.Count > 0)
                  {
                    CBCurvePoint jptBase = (CBCurvePoint)(curve.curveCBPts[curve.curveCBPts.Count - 1]);
                    CBCurvePoint jptOther = (CBCurvePoint)(cbPointsToMerge[0]);
                    if (jptBase.IsJointPoint && jptOther.IsJointPoint)
                    {
                      // Sets the tolerance from the longer of the two end tangents, each measured
                      // from a joint to its neighbour. With one point on each side it stays 0, and
                      // since 1000*dis is never below 0, nothing is removed.
                      float longestTangent = 0;
                      if (curve.curveCBPts.Count > 1)
                      {
                        CBCurvePoint cpBase = (CBCurvePoint)(curve.curveCBPts[curve.curveCBPts.Count - 1]);
                        CBCurvePoint cb = (CBCurvePoint)(curve.curveCBPts[curve.curveCBPts.Count - 2]);
                        longestTangent = (cpBase.vPos - cb.vPos).Length();
                      }
                      if (cbPointsToMerge.Count > 1)
                      {
                        CBCurvePoint jptOth = (CBCurvePoint)(cbPointsToMerge[0]);
                        CBCurvePoint cpOther = (CBCurvePoint)(cbPointsToMerge[1]);
                        Vector3 vOther = Vector3.TransformCoordinate(jptOth.vPos, mOtherToBase);
                        Vector3 vnOther = Vector3.TransformCoordinate(cpOther.vPos, mOtherToBase);
                        longestTangent = Math.Max(longestTangent, (vOther - vnOther).Length());
                      }
                      Vector3 vTransformed = Vector3.TransformCoordinate(jptOther.vPos, mOtherToBase);
                      float dis = (jptBase.vPos - vTransformed).Length();
                      // Example: longestTangent 5 and dis 0.004 give 4 < 5, so the duplicate is
                      // removed. With dis 0.01 the product is 10, so the point is kept.
                      if (1000f * dis < longestTangent)
                        cbPointsToMerge.RemoveAt(0);
                    }
                  }
                
                  // Checks the opposite end the same way: the last incoming point against this
                  // curve's first point. If they meet, the incoming copy is dropped and the curve
                  // is marked to close.
                  if (cbPointsToMerge.Count > 0)
                  {
                    bool enclosedAtLast = false;
                    if (cbPointsToMerge.Count > 0 && curve.curveCBPts != null && curve.curveCBPts.Count > 0)
                    {
                      CBCurvePoint jptBase = (CBCurvePoint)(curve.curveCBPts[0]);
                      CBCurvePoint jptOther = (CBCurvePoint)(cbPointsToMerge[cbPointsToMerge.Count - 1]);
                      if (jptBase.IsJointPoint && jptOther.IsJointPoint)
                      {
                        float longestTangent = 0;
                        if (curve.curveCBPts.Count > 1)
                        {
                          CBCurvePoint cpBase = (CBCurvePoint)(curve.curveCBPts[0]);
                          CBCurvePoint cb = (CBCurvePoint)(curve.curveCBPts[1]);
                          longestTangent = (cpBase.vPos - cb.vPos).Length();
                        }
                        if (cbPointsToMerge.Count > 1)
                        {
                          CBCurvePoint jptOth = (CBCurvePoint)(cbPointsToMerge[cbPointsToMerge.Count-1]);
                          CBCurvePoint cpOther = (CBCurvePoint)(cbPointsToMerge[cbPointsToMerge.Count - 2]);
                          Vector3 vOther = Vector3.TransformCoordinate(jptOth.vPos, mOtherToBase);
                          Vector3 vnOther = Vector3.TransformCoordinate(cpOther.vPos, mOtherToBase);
                          longestTangent = Math.Max(longestTangent, (vOther - vnOther).Length());
                        }
                        Vector3 vTransformed = Vector3.TransformCoordinate(jptOther.vPos, mOtherToBase);
                        float dis = (jptBase.vPos - vTransformed).Length();
                        if (1000f * dis < longestTangent)
                        {
                          cbPointsToMerge.RemoveAt(cbPointsToMerge.Count - 1);
                          enclosedAtLast = true;
                        }
                      }
                    }
                    // This curve may have no point list yet, for example when the end checks above
                    // were skipped for that reason. Appending then starts a new list.
                    if (curve.curveCBPts == null)
                      curve.curveCBPts = new ArrayList();
                    // The undo record is taken before any point is appended, so undo restores the
                    // curve as it was before the merge.
                    undoRedoManager.AddRecord();
                    foreach (CBCurvePoint cp in cbPointsToMerge)
                    {
                      // A clone is appended rather than the other curve's own point object. Its
                      // position is rewritten into this curve's space.
                      CBCurvePoint cbCloned = cp.Clone();
                      cbCloned.vPos = Vector3.TransformCoordinate(cp.vPos, mOtherToBase);
                      curve.curveCBPts.Add(cbCloned);
                    }
                    // The result is closed if the far end met this curve's start or the merged
                    // curve was itself closed. The Closed checkbox is only updated when the state
                    // actually changes.
                    if (enclosedAtLast || cv.isEnclosed)
                    {
                      if (curve.isEnclosed == false)
                      {
                        curve.isEnclosed = true;
                        modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked = curve.isEnclosed;
                      }
                    }
                    // After a merge no point stays grabbed and the selection is cleared. CB units
                    // are rebuilt from the extended point list.
                    capturedCurvePt = null;

                    ClearSelectedCBPts();
                    BuildCBCurveUnits();
                    return;
                  }
                }
              }
            }
          }
        }
        else
        {
          if (e.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
          {
            // Resets the per-press flags so results from an earlier press don't leak into this
            // one.
            newCBPtAdded = false;
            pointDeselected = false;
            cpFullRoundJoint = null;
            cpFullRoundCircle = null;
            cpFullRoundControl = null;
            // A left press with no point under the cursor adds a new CB point.
            if (capturedCurvePt == null)
            {
              AddNewCBPoint(sender, e);
              return;
            }
            else
            {
              if (Control.ModifierKeys == Keys.Control)
              {
                // pointDeselected is set when the point was already selected before
                // AddSelectedCBPt is called with it.
                if (capturedCurvePt.selected == true)
                  pointDeselected = true;
                AddSelectedCBPt(capturedCurvePt);
                capturedCurvePt = null;
                return;
              }
              else
              {
                // A plain left press on a point prepares a drag. It stores the mouse position,
                // clears the passed flag, and stores the point's world position in initialPt.
                lastCreatedCubicPtMousePt = new Point(e.X, e.Y);
                lastCreatedCubicPtMousePtPassed = false;
                // The curve's world matrix comes from the first child frame of frameRoot when
                // there is one, otherwise from frameRoot itself.
                Matrix curveToWorldTransformation = (curveCharacter.frameRoot.FirstChild != null ? (FrameDerived)curveCharacter.frameRoot.FirstChild : curveCharacter.frameRoot).CombinedTransformationMatrix;
                initialPt = Vector3.TransformCoordinate(capturedCurvePt.vPos, curveToWorldTransformation);
                // The record is taken before AlignAdjControlPoint, so undo covers any change that
                // call makes.
                undoRedoManager.AddRecord();

                AlignAdjControlPoint(capturedCurvePt, Vector3.Zero);
              }
              return;
            }
          }
          else if (e.Button == MouseButtons.Right && graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
          {
            if (Control.ModifierKeys == Keys.Shift)
            {
              // Shift+right press starts a chamfer. It resets the extrude accumulators, saves the
              // press position and empties chamferItems. There is no return, so control runs on to
              // the end of the method.
              totalExtrudeScrLength = 0;
              ClearSteppingInfo();
              chamfering = true;
              extrudeGroupSorted = false;
              xSave = e.X;
              ySave = e.Y;
              chamferItems.Clear();
            }
            else if (Control.ModifierKeys == Keys.Control)
            {
              // Ctrl+right press works on the selected points plus the grabbed point, added only
              // if not already in the list. Nothing happens when that set is empty.
              ArrayList itemsToPush = new ArrayList();
              foreach (CBCurvePoint tp in selectedCBPts)
              {
                itemsToPush.Add(tp);
              }
              if (capturedCurvePt != null && itemsToPush.Contains(capturedCurvePt) == false)
                itemsToPush.Add(capturedCurvePt);
              if (itemsToPush.Count > 0)
              {
                undoRedoManager.AddRecord();
                totalExtrudeScrLength = 0;
                ClearSteppingInfo();
                settingHeigh = true;
                extrudeGroupSorted = false;
                xSave = e.X;
                ySave = e.Y;
                // The press position becomes the shared transformation origin used for the height
                // drag.
                LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
                CreateHeighItems(itemsToPush);
                return;
              }
            }
            else if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
            {
              // Ctrl+Shift+right press collects the same point set as the Ctrl case but starts a
              // tangent drag through CreateTangentItems.
              ArrayList itemsToPush = new ArrayList();
              foreach (CBCurvePoint tp in selectedCBPts)
              {
                itemsToPush.Add(tp);
              }
              if (capturedCurvePt != null && itemsToPush.Contains(capturedCurvePt) == false)
                itemsToPush.Add(capturedCurvePt);
              if (itemsToPush.Count > 0)
              {
                undoRedoManager.AddRecord();
                totalExtrudeScrLength = 0;
                ClearSteppingInfo();
                settingHeigh = true;
                extrudeGroupSorted = false;
                xSave = e.X;
                ySave = e.Y;
                LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
                CreateTangentItems(itemsToPush);
                return;
              }
            }
            else
            {
              // A plain right press on a point deletes that point together with every selected
              // point, all under one undo record.
              CBCurvePoint capturedCBCurvePoint = capturedCurvePt;
              if (capturedCBCurvePoint != null)
              {
                ArrayList itemsToPush = new ArrayList();
                foreach (CBCurvePoint tp in selectedCBPts)
                {
                  itemsToPush.Add(tp);
                }
                if (itemsToPush.Contains(capturedCBCurvePoint) == false)
                  itemsToPush.Add(capturedCBCurvePoint);
                if (itemsToPush.Count > 0)
                {
                  undoRedoManager.AddRecord();
                  foreach (CBCurvePoint tp in itemsToPush)
                  {
                    curve.curveCBPts.Remove(tp);
                  }
                  // After deletion, a closed curve is made to start on a joint point. The point
                  // array is checked for validity, and the returned array replaces the current one
                  // only when its count differs.
                  Curve.MakeSureFirstEnclosedCBCurvePointIsJointPoint(this.curve);
                  ArrayList curveArray = Curve.MakeSureCBPointArrayIsValid(curve.curveCBPts, curve.isEnclosed);
                  if (curveArray.Count != curve.curveCBPts.Count)
                    curve.curveCBPts = curveArray;

                  Curve.BuildCBCurveUnits(this.curveCharacter, curve);
                  this.OnCurveModified();
                  UpdateSelectedCBPts();
                  modelDesigner.changeFlags.selectionChanged = true;
                  return;
                }
              }
              else
              {
                // A plain right press on empty space clears the selection. An undo record is added
                // only if some point was selected, so empty clicks add no records.
                bool dataChanged = false;
                foreach (object ob in curve.curveCBPts)
                {
                  if (((CBCurvePoint)ob).selected)
                    dataChanged = true;
                }
                if (dataChanged == true)
                  undoRedoManager.AddRecord();
                ClearSelectedCBPts();
                return;
              }
            }
          }
        }
      }
      else if (IsConvertingCubicCurve == true)
      {
        // Cubic conversion needs at least two points. Otherwise the press is ignored.
        if (curve != null && curve.points.Count>1)
        {
          OnMouseDown_CovertToRegular(sender, e);
          return;
        }
      }
      else
      {
        // The handle state is read before OnMouseDown_Tangent runs, and the return below depends
        // on that earlier reading.
        bool handleCaptured = (this.capturedPt != null || inHandleHighLighted || outHandleHighLighted);

        OnMouseDown_Tangent(sender, e);

        if (handleCaptured == true)
          return;

        // A negative capturedPt_Index means no point is grabbed yet.
        if (capturedPt_Index < 0)
        {
          if (modifyingExistingSpline == true)
          {
            OnMouseDown_ModifyExistingCubicSpline(sender, e);
            return;
          }
          // The button-specific actions below run only when the pressed button is the single one
          // held down.
          if ((graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button))
          {
            if (e.Button == MouseButtons.Left && modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
            {
              // A left press on a highlighted point drops the temporary point, makes a temporary
              // undo record and grabs the point by index for dragging.
              if (highlightedPt > -1)
              {
                this.RemoveTemporaryPoint();
                this.undoRedoManager.CreateTemporaryRecord();
                capturedPt_Index = highlightedPt;
                capturedPtMousePt = new System.Drawing.Point(e.X, e.Y);
                capturedPtMousePtPassed = false;
                return;
              }
            }
            else if (e.Button == MouseButtons.Middle)
            {
              // A middle press on a highlighted point naturalizes it. It acts only on non-CB
              // curves without break points that are not a line list with all-zero tangents.
              if (curve != null && highlightedPt > -1 && highlightedPt < curve.points.Count)
              {
                if (curveCharacter.IsCBCurve == false && curveCharacter.HasCurveBreakPoints == false)
                {
                  if (curve != null && curve.points.Count > 0 && CurveCharacter.IsLineListAndAllPointsAreZeroTangent(this.curveCharacter, 0)==false)
                  {
                    RemoveTemporaryPoint();
                    undoRedoManager.AddRecord();
                    ArrayList pointIndexArray = new ArrayList();
                    // Ctrl+middle press naturalizes every point; otherwise only the highlighted
                    // one.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                      for (int i = 0; i < curve.points.Count; i++)
                      {
                        pointIndexArray.Add(i);
                      }
                    }
                    else
                    {
                      pointIndexArray.Add(highlightedPt);
                    }
                    int count = 0;
                    // Repeats until no point reports a change or the counter passes 10. The loop
                    // therefore makes at most 12 passes, the last one at count 11.
                    while (true)
                    {
                      bool bp = false;
                      foreach (int i in pointIndexArray)
                      {
                        if (CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, i, true))
                          bp = true;
                      }
                      if (bp == false || count > 10)
                        break;
                      count++;
                    }
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    character.ComputeProfileData();
                    modelDesigner.OnCurveModified(character);
                    graphicWindow.UpdateAllViews();
                    return;
                  }
                }
              }
            }
            else if (e.Button == MouseButtons.Right)
            {
              // A right press on a highlighted point of a non-CB curve without break points
              // removes that point. The point list is rebuilt without that index.
              if (highlightedPt > -1 && highlightedPt < curve.points.Count && curveCharacter != null && curveCharacter.IsCBCurve == false && curveCharacter.HasCurveBreakPoints == false)
              {
                RemoveTemporaryPoint();
                undoRedoManager.AddRecord();
                ArrayList points = new ArrayList();
                for (int i = 0; i < curve.points.Count; i++)
                {
                  if (i != highlightedPt)
                    points.Add(curve.points[i]);
                }
                curve.points = points;
                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                character.ComputeProfileData();
                modelDesigner.OnCurveModified(character);
                graphicWindow.UpdateAllViews();
                return;
              }
            }
          }
          // This branch is reached by a middle or right press that no case above handled, or by
          // Ctrl+Alt+left. It sets a control point on the point just before the temporary last
          // point.
          if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right || (e.Button == MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down == true && modelDesigner.mainForm.Key_Alt_Down == true))
          {
            if (curveCharacter != null)
            {
              CubicPoint cpPrevious = null;
              // This local shadows the curve field inside this block and always refers to the
              // first curve of curveCharacter.
              Curve curve = (Curve)(curveCharacter.curves[0]);
              if (curve.lastPointIsTemperary == true && curve.points.Count > 1)
                cpPrevious = (CubicPoint)(curve.points[curve.points.Count - 2]);
              if (cpPrevious != null)
              {
                // If object snapping gives no point, the view-plane snap is tried, then the retopo
                // snap. If all three fail, nothing changes.
                ReferenceVector3 snapPoint = modelDesigner.GetSnapPoint(true, null, (float)e.X, (float)e.Y,
                                                                                              SnapToPlane, SnapToGridPoint, SnapToGridLine,
                                                                                              SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null, out object snappedObj, out bool snapedToObj);
                if (snapPoint == null)
                  snapPoint = GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
                if (snapPoint == null)
                  snapPoint = GetRetopoSnapPoint(modelDesigner, e.X, e.Y);
                if (snapPoint != null)
                {
                  if (snapedToObj == true)
                    ConfineSnapPointOnCameraDepth(modelDesigner, snapPoint, curveCharacter);
                  ConfineSnapPointOnRetopoMode(modelDesigner, snapPoint, modelDesigner.snappingManager.SnapToPlane);
                  // The inverse holding matrix turns the world-space snap point into curve space
                  // before it is stored.
                  Matrix m = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
                  // Middle or Ctrl+Alt+left sets ctrlPtB, and right sets ctrlPtA, each under its
                  // own undo record.
                  if (e.Button == MouseButtons.Middle || (e.Button == MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down == true && modelDesigner.mainForm.Key_Alt_Down == true))
                  {
                    undoRedoManager.AddRecord();
                    cpPrevious.ctrlPtB = new ReferenceVector3(Vector3.TransformCoordinate(snapPoint.v, m));
                  }
                  else if (e.Button == MouseButtons.Right)
                  {
                    undoRedoManager.AddRecord();
                    cpPrevious.ctrlPtA = new ReferenceVector3(Vector3.TransformCoordinate(snapPoint.v, m));
                  }
                }
              }
            }
          }
          else if (e.Button == MouseButtons.Left)
          {
            lastCreatedCubicPt = null;
            if (curveCharacter != null)
            {
              // The by-clicking setting is read from the spline panel once and cached in
              // byClicking until createMethodSet is cleared.
              if(createMethodSet == false)
              {
                byClicking = modelDesigner.mainForm.bodyModControl.splineParamControl.ByClicking;
                createMethodSet = true;
              }
              if (byClicking)
              {
                // In by-clicking mode a left press acts only when the curve's last point is
                // flagged temporary.
                if (CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                {
                  float lastRuler = float.NaN;
                  float ruler = 0;
                  float dis = 0;
                  Vector3 mouseOverPos = Vector3.Zero;
                  // A position on the curve is looked for only with more than two points and when
                  // the cursor is not on the first point. ruler is the parameter returned for the
                  // spot under the cursor.
                  if (curve.points.Count > 2 && cursorFallInFirstPoint == false && CurveCharacter.FindMouseOverPosition(curveCharacter, 0, new System.Drawing.Point(e.X, e.Y), null, true, out ruler, out dis, out mouseOverPos))
                  {
                    lastRuler = ruler;
                  }
                  if (!float.IsNaN(lastRuler))
                  {
                    // Insertion happens only for a parameter strictly between 0 and 1, not at
                    // either end.
                    if (curveCharacter != null && lastRuler > 0 && lastRuler < 1)
                    {
                      if (curveCharacter.IsCBCurve == false && curveCharacter.HasCurveBreakPoints == false)
                      {
                        // The temporary point is saved, removed for the undo record, then put back
                        // and segments rebuilt. InsertPoint then works on a curve with the same
                        // points that lastRuler was measured on.
                        CubicPoint lastPoint = null;
                        if (curve.lastPointIsTemperary == true)
                          lastPoint = (CubicPoint)curve.points[curve.points.Count - 1];
                        RemoveTemporaryPoint();
                        undoRedoManager.AddRecord();
                        if (lastPoint != null)
                        {
                          curve.points.Add(lastPoint);
                          curve.lastPointIsTemperary = true;
                          CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                        }
                        if (CurveCharacter.InsertPoint(this.curveCharacter, 0, lastRuler, out _))
                        {
                          CurveCharacter.SetupCurveSegment(
                            curveCharacter,
                            0);
                          graphicWindow.UpdateAllViews();
                        }
                      }
                    }
                  }
                  else
                  {
                    // Tangents and clones of every point are taken before the temporary point is
                    // deleted, so the existing points can be restored after the edits below.
                    ArrayList inTangentArray = new ArrayList();
                    ArrayList outTangentArray = new ArrayList();
                    for (int j = 0; j < curve.points.Count; j++)
                    {
                      CubicPoint cp = (CubicPoint)(curve.points[j]);
                      inTangentArray.Add(cp.inTangent);
                      outTangentArray.Add(cp.outTangent);
                    }
                    ArrayList cloneArray = new ArrayList();
                    foreach (CubicPoint cp in curve.points)
                    {
                      cloneArray.Add(cp.Clone());
                    }
                    // Clicking on the first point closes the spline instead of adding a point.
                    if (cursorFallInFirstPoint == true)
                    {
                      CloseSpline();
                    }
                    else
                    {
                      // priorPoint is the current last point, which is the temporary one.
                      // DeleteTemperaryPoint removes it and returns its position, which becomes
                      // the new permanent point.
                      CubicPoint priorPoint = (CubicPoint)(curve.points[curve.points.Count - 1]);
                      Vector3 temporaryPos = Vector3.Zero;
                      CurveCharacter.DeleteTemperaryPoint(
                        curveCharacter,
                        0,
                        out temporaryPos);

                      // Copies the saved clones back onto the remaining points. Only the first
                      // curve.points.Count clones are used, since the clone list still includes
                      // the deleted point.
                      for (int j = 0; j < curve.points.Count; j++)
                      {
                        CubicPoint cp = (CubicPoint)(cloneArray[j]);
                        cp.CopyTo((CubicPoint)(curve.points[j]));
                      }
                      int curvatCount = -1;
                      ArrayList curvaturePoints = null;
                      undoRedoManager.AddRecord();
                      CurveCharacter.AddPoint(
                        this.curveCharacter,
                        0,
                        temporaryPos,
                        false,
                        out curvatCount,
                        out curvaturePoints);

                      // The new last point takes over the control points and the line, snap,
                      // bi-tangent and custom-tangent flags of the temporary point it replaces.
                      // Control points are wrapped in new ReferenceVector3 objects.
                      CubicPoint cp1 = (CubicPoint)(curve.points[curve.points.Count - 1]);
                      if (priorPoint.ctrlPtA != null)
                        cp1.ctrlPtA = new ReferenceVector3(priorPoint.ctrlPtA.v);
                      if (priorPoint.ctrlPtB != null)
                        cp1.ctrlPtB = new ReferenceVector3(priorPoint.ctrlPtB.v);
                      cp1.isLineSegment = priorPoint.isLineSegment;
                      cp1.snappedToSplineVertex = priorPoint.snappedToSplineVertex;
                      cp1.inBiTangent = priorPoint.inBiTangent;
                      cp1.outBiTangent = priorPoint.outBiTangent;
                      cp1.inTangentCutomed = priorPoint.inTangentCutomed;
                      cp1.outTangentCutomed = priorPoint.outTangentCutomed;

                      // Restores the internal tangents saved before deletion, matching list
                      // positions by index.
                      for (int j = 0; j < curve.points.Count; j++)
                      {
                        CubicPoint cp = (CubicPoint)(curve.points[j]);
                        cp.inTangentInternal = (Vector3)(inTangentArray[j]);
                        cp.outTangentInternal = (Vector3)(outTangentArray[j]);
                      }

                      CurveCharacter.SetupCurveSegment(
                          curveCharacter,
                          0);
                      // The new point and the press position are stored, and view adjustment by
                      // the cursor is turned off.
                      lastCreatedCubicPt = (CubicPoint)(curve.points[curve.points.Count - 1]);
                      lastCreatedCubicPtMousePt = new System.Drawing.Point(e.X, e.Y);
                      lastCreatedCubicPtMousePtPassed = false;
                      graphicWindow.cursorClerk.canAdjustView = false;
                    }
                    if (character != null)
                      character.changeFlags.transformed = true;
                  }
                }
              }
              else
              {
                // When not creating by clicking, a press discards all existing curves and starts
                // one fresh curve.
                curveCharacter.curves.Clear();
                Curve c = new Curve(curveCharacter);
                curveCharacter.curves.Add(c);

                ReferenceVector3 snapPoint_mouseDown = modelDesigner.GetSnapPoint(false, null, e.X, e.Y,
                                                                  SnapToPlane, SnapToGridPoint, SnapToGridLine,
                                                                  SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh,null, out _, out _);

                // If ordinary snapping finds nothing, the retopo snap is tried. mouseDownSnapPt is
                // only updated when one of the two succeeds.
                if (snapPoint_mouseDown == null)
                  snapPoint_mouseDown = GetRetopoSnapPoint(modelDesigner, e.X, e.Y);

                Vector3 beamPt = Vector3.Zero;
                Vector3 beamDir = Vector3.Zero;
                this.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(e.X, e.Y
                      , out beamPt, out beamDir);
                if (snapPoint_mouseDown != null)
                {
                  ConfineSnapPointOnRetopoMode(modelDesigner, snapPoint_mouseDown, modelDesigner.snappingManager.SnapToPlane);
                  mouseDownSnapPt = snapPoint_mouseDown;
                }
                
              }
            }
            // Every left press that reaches this branch, including one that changed nothing,
            // redraws all views.
            this.graphicWindow.UpdateAllViews();
          }
        }
      }
    }
  }
}
