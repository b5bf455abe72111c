/*
 * Closes the spline being drawn into a loop, repairs the tangents where its ends meet, and turns a
 * screen position into a 3D snap target for new vertices. CloseSpline ends a fresh creation: it
 * records undo, drops the temporary point and asks CurveCharacter.CloseSpline to join the ends. It
 * then rebuilds the last point's out-tangent and the first point's in-tangent, using clones taken
 * before the join, and starts the next curve. CloseSpline_ModifyExistingCubicSpline closes an
 * existing spline inside a temporary undo key that is confirmed or withdrawn. GetSnapPoint tries
 * model snapping, then view-plane and retopo fallbacks, and in orthographic views can lock one
 * axis to the previous vertex.
 */
using SlimDX.Direct3D9;
using System;
using System.Collections;
using SlimDX;
using System.Drawing;
using LanlaNor.AnimationDesign;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
        private void CloseSpline()
        {
            // A loop needs at least three points; with fewer the method returns before recording
            // undo or touching the curve.
            if (curve.points.Count == 0 || curve.points.Count < 3)
                return;

            // The undo record is taken before any mutation, so it captures the spline as it was
            // before the temporary point is removed and the ends are joined.
            this.undoRedoManager.AddRecord();

            CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);
            // Resets the right double-click flag so the gesture that triggered the close is
            // consumed.
            graphicWindow.cursorClerk.mouseRightBtnDoubleClicked = false;

            // remove the temporary point firstly
            RemoveTemporaryPoint();

            // try to close the cubic spline
            ArrayList affectedCP = null;

            CubicPoint oldCP0 = null;
            CubicPoint oldCP1 = null;
            CubicPoint oldCPLast = null;
            CubicPoint oldCPLast1 = null;
            CubicPoint oldCP0_Clone = null;
            CubicPoint oldCPLast_Clone = null;

            // The end points are read after the temporary point is gone, so oldCPLast is the last
            // real vertex and oldCPLast1 its neighbour.
            oldCP0 = (CubicPoint)curve.points[0];
            oldCP1 = (CubicPoint)curve.points[1];
            oldCPLast = (CubicPoint)curve.points[curve.points.Count - 1];
            oldCPLast1 = (CubicPoint)curve.points[curve.points.Count - 2];
            // The clones snapshot the tangents before CurveCharacter.CloseSpline can rewrite them;
            // the code below restores the last point's in-tangent and the first point's
            // out-tangent from these copies.
            oldCP0_Clone = oldCP0.Clone();
            oldCPLast_Clone = oldCPLast.Clone();
            

            // if you CloseSpline, then it is equal to adding an temporary vertex.
            if (CurveCharacter.CloseSpline(curveCharacter, 0, out affectedCP))
            {
                // When the line type is set, the closing side of both end points gets a zero
                // tangent, giving a straight closing segment.
                bool locallineType = IsLineType;

                // make affected cp broken curve
                oldCP0.isLineSegment = locallineType;
                

                // Tracks whether any tangent was rewritten; segment 0 is rebuilt only then.
                bool changed = false;
                // Now adjust this new close CP's tangent soley
                if (oldCPLast.ctrlPtA != null)
                {
                    // With control point A, the out-tangent aims at it, scaled by tangentK2 if
                    // there is no ctrlPtB, else by tangentK_New; e.g. vPos (0,0,0) and ctrlPtA
                    // (3,0,0) give k·(3,0,0).
                    changed = true;
                    oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                    oldCPLast.outTangent = (oldCPLast.ctrlPtB == null ? tangentK2 : tangentK_New) * (oldCPLast.ctrlPtA.v - oldCPLast.vPos);
                }
                else
                if (locallineType)
                {
                    changed = true;
                    oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                    oldCPLast.outTangent = new Vector3();
                }
                else
                {
                    // If the neighbour has control points, the out-tangent keeps its length but
                    // takes the restored in-tangent's direction, so the join is smooth; in-tangent
                    // (0,2,0) with out length 5 gives (0,5,0).
                    if (oldCPLast1 != null && (oldCPLast1.ctrlPtA != null || oldCPLast1.ctrlPtB != null))
                    {
                        changed = true;
                        oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                        oldCPLast.outTangent = oldCPLast.outTangent.Length() * My3DUtil.NormalizeVector3(oldCPLast.inTangent);
                    }
                    else if (oldCPLast.isLineSegment && oldCPLast1 != null)
                    {
                        // For a line-segment end, the out-tangent keeps its length but points from
                        // the previous vertex to the last; previous (0,0,0), last (4,0,0), length
                        // 2 gives (2,0,0).
                        changed = true;
                        oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                        oldCPLast.outTangent = oldCPLast.outTangent.Length() * My3DUtil.NormalizeVector3(oldCPLast.vPos - oldCPLast1.vPos);
                    }
                }

                // The first point's in-tangent mirrors the rule above from the other side: it
                // points from the last point's control point to the first point, using ctrlPtA
                // with tangentK2 when there is no ctrlPtB.
                if (oldCPLast.ctrlPtA != null && oldCPLast.ctrlPtB == null)
                {
                    changed = true;
                    oldCP0.outTangent = oldCP0_Clone.outTangent;
                    oldCP0.inTangent = (tangentK2) * (oldCP0.vPos - oldCPLast.ctrlPtA.v);
                }
                else
                if (oldCPLast.ctrlPtB != null)
                {
                    changed = true;
                    oldCP0.outTangent = oldCP0_Clone.outTangent;
                    oldCP0.inTangent = (tangentK_New) * (oldCP0.vPos - oldCPLast.ctrlPtB.v);
                }
                else
                if (locallineType)
                {
                    changed = true;
                    oldCP0.outTangent = oldCP0_Clone.outTangent;
                    oldCP0.inTangent = new Vector3();
                }
                else
                {
                    // The in-tangent keeps its length but is aligned with the restored
                    // out-tangent, so the first vertex stays smooth across the join.
                    if (oldCP0 != null && oldCP0.ctrlPtA != null)
                    {
                        changed = true;
                        oldCP0.outTangent = oldCP0_Clone.outTangent;
                        oldCP0.inTangent = oldCP0.inTangent.Length() * My3DUtil.NormalizeVector3(oldCP0.outTangent);
                    }
                    else if (oldCP1.isLineSegment)
                    {
                        // When the second point is a line segment, the in-tangent points from the
                        // first vertex toward the second, keeping its length.
                        changed = true;
                        oldCP0.outTangent = oldCP0_Clone.outTangent;
                        oldCP0.inTangent = oldCP0.inTangent.Length() * My3DUtil.NormalizeVector3(oldCP1.vPos - oldCP0.vPos);
                    }
                }

                if (changed)
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);

                // finish the current curve.
                FinishCurrentSpline();
                // set up operation to another new curve creation mode.
                if (!this.isInChanneledOperationMode)
                    Begin();

                // In channeled mode no new creation is started by Begin; the streamline tool is
                // exited instead.
                if (isInChanneledOperationMode)
                    modelDesigner.streamLineEngine.ExitBasicStreamLineTool();

                // update all views
                graphicWindow.UpdateAllViews();

                if (undoRedoManager != null)
                {
                    // After a successful close the spline is finished, and the undo manager's
                    // Clear is called.
                    undoRedoManager.Clear();
                }
            }
            else
            {
                // On a failed close, segment 0 is still rebuilt; the undo record and the temporary
                // point's removal already happened above.
                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
            }
        }

        /// <summary>
        /// Closes a spline that already exists, without the three-point check or temporary-point
        /// removal of CloseSpline. The edit is wrapped in a temporary undo key that is confirmed on
        /// success and unconfirmed on failure.
        /// </summary>
        private void CloseSpline_ModifyExistingCubicSpline()
        {
            ArrayList affectedCP = null;
            // The undo label depends on whether the cursor is on the first point: "Close spline"
            // there, "Add spline vertex" elsewhere.
            string description = "Add spline vertex";
            if (cursorFallInFirstPoint)
                description = "Close spline";

            modelDesigner.undoRedoManager.CreateTemperarySplineKey(description, modelDesigner.characterCurrent, true);

            CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);
            graphicWindow.cursorClerk.mouseRightBtnDoubleClicked = false;

            CubicPoint oldCP0 = null;
            CubicPoint oldCP1 = null;
            CubicPoint oldCPLast = null;
            CubicPoint oldCPLast1 = null;
            CubicPoint oldCP0_Clone = null;
            CubicPoint oldCPLast_Clone = null;

            oldCP0 = (CubicPoint)curve.points[0];                       // Cubic point 0
            oldCP1 = (CubicPoint)curve.points[1];                       // Cubic point 1

            oldCPLast = (CubicPoint)curve.points[curve.points.Count - 1];         // Cubic point last
            oldCPLast1 = (CubicPoint)curve.points[curve.points.Count - 2];
            oldCP0_Clone = oldCP0.Clone();
            oldCPLast_Clone = oldCPLast.Clone();

            // If you CloseSpline, then it is equal to adding an temporary vertex.
            if (CurveCharacter.CloseSpline(curveCharacter, 0, out affectedCP))
            {
                bool locallineType = IsLineType;

                // Only the last point's out-tangent is rebuilt here, and only when the last index
                // differs from cpStart; the first point's in-tangent is left as CloseSpline set
                // it.
                if (curve.points.Count - 1 != cpStart)
                {
                    // Now adjust this new close CP's tangent soley
                    if (oldCPLast.ctrlPtA != null)
                    {
                        oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                        oldCPLast.outTangent = (oldCPLast.ctrlPtB == null ? tangentK2 : tangentK_New) * (oldCPLast.ctrlPtA.v - oldCPLast.vPos);
                    }
                    else
                        if (locallineType)
                    {
                        oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                        oldCPLast.outTangent = new Vector3();
                    }
                    else
                    {
                        if (oldCPLast1 != null && (oldCPLast1.ctrlPtA != null || oldCPLast1.ctrlPtB != null))
                        {
                            oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                            oldCPLast.outTangent = oldCPLast.outTangent.Length() * My3DUtil.NormalizeVector3(oldCPLast.inTangent);
                        }
                        else if (oldCPLast.isLineSegment && oldCPLast1 != null)
                        {
                            oldCPLast.inTangent = oldCPLast_Clone.inTangent;
                            oldCPLast.outTangent = oldCPLast.outTangent.Length() * My3DUtil.NormalizeVector3(oldCPLast.vPos - oldCPLast1.vPos);
                        }
                    }
                }

                // include the edditing of the profile.
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                // The key is confirmed before the profile data is recomputed, and the listeners
                // are notified afterwards.
                modelDesigner.characterCurrent.ComputeProfileData();
                
                modelDesigner.OnCurveModified(character);
                if (isInChanneledOperationMode)
                {
                    modelDesigner.streamLineEngine.ExitBasicStreamLineTool();
                }

                graphicWindow.UpdateAllViews();
            }
            else
            {
                // A failed close withdraws the temporary key, so no undo entry remains, and
                // segment 0 is rebuilt.
                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                CurveCharacter.SetupCurveSegment(curveCharacter, 0);
            }
        }

        /// <summary>
        /// Returns the model snap result or, failing that, a view-plane point and then a retopo
        /// point; it returns null if all three fail.
        /// </summary>
        private LanlaNor.ReferenceVector3 GetSnapPoint(float scrX, float scrY, bool realTimeDetecting, out object snappedObject)
        {
            bool isNearestViewPixel;
            LanlaNor.ReferenceVector3 targetPoint = modelDesigner.GetSnapPoint(realTimeDetecting, null,
            scrX, scrY,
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
            this.SnapToMesh,
            character,
            out snappedObject,
            out isNearestViewPixel);


            if (targetPoint == null)
            {
                // if you are using retopo tool, then snap it on the screen plane at the depth of character or dummycharacter.
                // So if dummy character exists, use it; otherwise use first mesh character.
                targetPoint = CreateCurveOp.GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
            }

            if (targetPoint == null)
            {
                targetPoint = CreateCurveOp.GetRetopoSnapPoint(modelDesigner, scrX, scrY);
            }

            if (targetPoint != null)
            {
                // isNearestViewPixel is an out value from the model snap; only when it is set is
                // the point pulled to camera depth, and the axis lock below is tried.
                if (isNearestViewPixel)
                {
                    // projection the vertex in the same plane perpendicular to the camera view axis.
                    CreateCurveOp.ConfineSnapPointOnCameraDepth(modelDesigner, targetPoint, curveCharacter);
                }

                // The axis lock needs a previous vertex to copy from, so it applies only with more
                // than one point and with auto depth turned off.
                if (isNearestViewPixel && curve.points.Count > 1)
                {
                    if (!modelDesigner.AutoDepthInSplineCreation)
                    {
                        int fixedAxis = -1;
                        AbstractGraphicWindow.PresentTarget pt = modelDesigner.graphicWindow.selectedPresentTarget;
                        if (pt.orthographicView)
                        {
                            if (pt.viewType == AbstractGraphicWindow.ViewType.Custom
                            || pt.viewType == AbstractGraphicWindow.ViewType.Custom)
                            {
                                // For a custom orthographic view, the fixed axis is the one the
                                // camera looks along: if both the X and Y components of the
                                // normalized view vector are below the snap value, Z is fixed.
                                Vector3 camVec = pt.vEyeLookAtPt - pt.vEyePt;
                                camVec.Normalize();
                                float snapV = AbstractGraphicWindow.ViewDirectionSnapValue;
                                if (Math.Abs(camVec.X) < snapV && Math.Abs(camVec.Y) < snapV)
                                    fixedAxis = 2;
                                else if (Math.Abs(camVec.X) < snapV && Math.Abs(camVec.Z) < snapV)
                                    fixedAxis = 1;
                                else if (Math.Abs(camVec.Y) < snapV && Math.Abs(camVec.Z) < snapV)
                                    fixedAxis = 0;
                            }
                            else
                            {
                                // Named views map directly: Top and Bottom fix Z (2), Left and
                                // Right fix Y (1), Front and Back fix X (0).
                                if (pt.viewType == AbstractGraphicWindow.ViewType.Top)
                                    fixedAxis = 2;
                                else if (pt.viewType == AbstractGraphicWindow.ViewType.Bottom)
                                    fixedAxis = 2;
                                else if (pt.viewType == AbstractGraphicWindow.ViewType.Left)
                                    fixedAxis = 1;
                                else if (pt.viewType == AbstractGraphicWindow.ViewType.Right)
                                    fixedAxis = 1;
                                else if (pt.viewType == AbstractGraphicWindow.ViewType.Front)
                                    fixedAxis = 0;
                                else if (pt.viewType == AbstractGraphicWindow.ViewType.Back)
                                    fixedAxis = 0;
                            }
                        }

                        if (fixedAxis != -1)
                        {
                            // The anchor is the last real vertex; a trailing temporary point is
                            // skipped.
                            int pointStart = curve.points.Count - 1;
                            if (curve.lastPointIsTemperary)
                                pointStart = curve.points.Count - 2;

                            if (pointStart > -1 && pointStart < curve.points.Count)
                            {
                                // The anchor's local position is brought into world space by the
                                // first child frame's combined matrix.
                                Vector3 startPt = Vector3.TransformCoordinate(((CubicPoint)curve.points[pointStart]).vPos, ((FrameDerived)curveCharacter.frameRoot.FirstChild).CombinedTransformationMatrix);

                                // If you do Vector3.TransformCoordinate(v, myDesiredViewSpaceMatrix), where myDesiredViewSpaceMatrix was
                                // a z-axis up view space transform created from XANY axis values, this would transform v to make relative to this view.
                                // Also note that in a non XANY axis mode - the view matrices in which z is up (well a special one called XPERSPECTIVE, but for
                                // our purposes we can just use PresentTarget.DirectionalViewDefinitionMatrix), will give us a proper z-axis up result view.
                                startPt = Vector3.TransformCoordinate(startPt, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                                // The target is moved into the same view-definition space as the
                                // anchor, so that copying one coordinate compares like with like.
                                targetPoint.v = Vector3.TransformCoordinate(targetPoint.v, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));

                                // One coordinate is copied from the anchor; with fixedAxis 2, an
                                // anchor Z of 5 turns target (1,2,9) into (1,2,5).
                                if (fixedAxis == 0)
                                {
                                    targetPoint.v.X = startPt.X;
                                }
                                else
                                    if (fixedAxis == 1)
                                {
                                    targetPoint.v.Y = startPt.Y;
                                }
                                else
                                    if (fixedAxis == 2)
                                {
                                    targetPoint.v.Z = startPt.Z;
                                }

                                // And then when you are done modifing targetPoint.v you would transform it back to z-axis up.
                                targetPoint.v = Vector3.TransformCoordinate(targetPoint.v, AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
                            }
                        }
                    }
                }

                // Every non-null target, however it was found, also passes through the retopo
                // confinement using the snapping manager's plane setting.
                CreateCurveOp.ConfineSnapPointOnRetopoMode(modelDesigner, targetPoint, modelDesigner.snappingManager.SnapToPlane);
            }

            return targetPoint;
        }
    }
}
