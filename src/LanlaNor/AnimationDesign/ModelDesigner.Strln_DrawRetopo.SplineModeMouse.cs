/*
 * Handles mouse input for a spline-drawing retopology tool. Hovering over an open curve appends a
 * preview point that follows the cursor. That point is snapped to screen constraints, snap points,
 * other curves or guide lines. Without a snap, it is kept at the depth of the previous point.
 * Dragging with the left button moves a captured point through the same snapping steps. Releasing
 * an unmoved first point of a curve with more than two points closes the line. Mouse events for
 * freehand curve drawing are queued under a lock so they can be drained in one batch.
 */
using SlimDX;
using System;
using System.Drawing;
using System.Collections;
using LanlaNor;
using System.Windows.Forms;
using System.Management;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
			/// <summary>
			/// Only the first curve of the character in chCurve is edited. The branches are chosen
			/// by e.Button: no button means hover and preview, and the left button means dragging
			/// capturedSplinePt. Other buttons do nothing here.
			/// </summary>
			void OnMouseMove_InSplineModeCore(System.Windows.Forms.MouseEventArgs e)
			{
				if ((object)chCurve != null)
				{
					if (e.Button == MouseButtons.None)
					{
						if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
							DetectUnderCursorLine(e);
						}

						// Clears the auto-extension result from the previous move, so it only
						// holds a point when the final branch of this pass sets it.
						splineNewPt = null;
						splineNewPtPos = null;
						LanlaNor.CurveCharacter chc = (LanlaNor.CurveCharacter)chCurve.character;
						LanlaNor.Curve c0 = (LanlaNor.Curve)chc.curves[0];
						LanlaNor.CubicPoint splt = null;
						for (int i = 0; i < c0.points.Count; i++)
						{
							// A trailing temporary point is the preview added by an earlier move,
							// so it is not offered as a point under the cursor.
							if (c0.lastPointIsTemperary && i == c0.points.Count - 1) {
								break;
							}

							LanlaNor.CubicPoint pt = (LanlaNor.CubicPoint)c0.points[i];
							if (IsCubicPointUnderCursor(e.X, e.Y, chc, c0, pt))
							{
								splt = pt;
								break;
							}
						}
						underCursorSplinePt = splt;

						// NaN means no insertion position. It stays NaN when a point is under the
						// cursor, when the curve has two or fewer points, or when the cursor is
						// not over the curve.
						float iTargetSegmentIndex = float.NaN;

						if ((object)underCursorSplinePt == null) {
							if (c0.points.Count > 2) {
								float t2 = 0;
								float t3 = 0;
								Vector3 wt = new Vector3();
								// On a hit, t2 becomes the insertion position and wt the world
								// point used for the insertion preview.
								if (LanlaNor.CurveCharacter.FindMouseOverPosition(chc, 0, new Point(e.X, e.Y), null, true, out t2, out t3, out wt)) {
									iTargetSegmentIndex = t2;
									vSplineInsertPos = wt;
								}
							}
						}


						splineInsertPos = iTargetSegmentIndex;

						// The preview point is only built for a curve that is open and already has
						// at least one point.
						if (c0.points.Count > 0 && !c0.isEnclosed)
						{
							float sx = e.X;
							float sy = e.Y;
							bool constraintPointFound = false;
							// With exactly two points, the cursor is constrained against the
							// screen position of the point at index Count - 2, which here is index
							// 0.
							if (c0.points.Count == 2)
							{
								Vector3 v = Vector3.TransformCoordinate(((LanlaNor.CubicPoint)c0.points[c0.points.Count - 2]).vPos, chc.GetCurveHoldingMatrix());
								ReferencePointF p = GetScreenPoint(v);
								if ((object)p != null)
								{
									Vector2 m;
									GetConstraintPoint(new Vector2(p.X, p.Y), new Vector2(sx, sy), out m, out constraintPointFound);
									if (constraintPointFound)
									{
										sx = m.X;
										sy = m.Y;
									}
								}

							}

							bool snappedPointFound = false;
							// Screen snapping is only tried when no constraint applied, so a
							// constraint takes precedence over a snap point.
							if (!constraintPointFound)
							{
								ReferencePointF p = GetScreenSnapPoint();
								if ((object)p != null)
								{
									sx = p.X;
									sy = p.Y;
									snappedPointFound = true;
								}
							}

							ReferenceVector3 snapRefPt = null;
							ReferenceVector3 posUCVertex = null;
							if (snappedPointFound)
							{
								posUCVertex = GetLineSnapPoint(sx, sy);
							}

							// A line snap position is dropped unless SnappedCubicPoint is set, so
							// the branches below then fall back to GetPoint.
							if ((object)SnappedCubicPoint == null)
							{
								posUCVertex = null;
							}

							bool posFoundCharacter = false;
							// When the point is flagged as isolated, a missing position takes the
							// else branch below instead, with a null snapRefPt.
							if ((object)posUCVertex == null && !highlightedSplinePtIsolated)
							{
								ReferenceVector3 pt2 = null;
								if (c0.points.Count > 0)
								{
								    // Despite the name, this is the last point of the curve, moved
								    // to world space and passed to GetPoint as a reference.
								    var firstPt =(LanlaNor.CubicPoint)c0.points[c0.points.Count - 1];
                                    pt2 = new ReferenceVector3(Vector3.TransformCoordinate(
                                        firstPt.vPos, chc.GetCurveHoldingMatrix()));
								}
								posUCVertex = GetPoint(sx, sy, false, pt2);


								// A curve or guide line under the cursor overrides the picked
								// position with that curve's point at selectedCurveLength. If both
								// exist, the guide line is applied last and wins.
								if (posUCVertex != null && !modelDesigner_sceneExplorerControl_RetopoModeEnabled)
								{
									if ((object)underCursorCharacter != null)
									{
										Vector3 v = ((LanlaNor.CurveCharacter)underCursorCharacter.character).GetPoint(0, selectedCurveLength, true);
										posUCVertex.v = v;
										posFoundCharacter = true;
									}

									if ((object)underCursorGuideLine != null)
									{
										Vector3 v = ((LanlaNor.CurveCharacter)underCursorGuideLine.character).GetPoint(0, selectedCurveLength, true);
										posUCVertex.v = v;
										posFoundCharacter = true;
									}

									if (posFoundCharacter)
									{
										// The snapping data is kept only for an open vertex or an
										// open edge. Any other snapping object clears both the
										// object and the point.
										Object o = StreamLineTool.SnappingObject;
										bool validSnappingPoint = false;
										if (o != null && o is Vertex)
										{
											// Found a snappint to a free vertexes
											if (LanlaNor.Vertex.IsOpenVertex((LanlaNor.Vertex)o))
											{
												validSnappingPoint = true;
											}
										}
										else if (o != null && o is Edge && LanlaNor.Edge.IsOpenEdge((LanlaNor.Edge)o))
										{
											//  Snapping to a boundary edge
											validSnappingPoint = true;
										}

										if (!validSnappingPoint)
										{
											// there is no snapping data
											StreamLineTool.SnappingObject = null;
											StreamLineTool.SnappingPoint = null;
										}
									}
								}
							}
							else if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled)
							{
								// A line snap was found. That snap is kept as the reference point,
								// and a fresh position is picked with the snap flag set.
								snapRefPt = posUCVertex;
								ReferenceVector3 pt2 = null;
								if (c0.points.Count > 0)
								{
								    var firstPt =(LanlaNor.CubicPoint)c0.points[c0.points.Count - 1];
                                    pt2 = new ReferenceVector3(Vector3.TransformCoordinate(
                                        firstPt.vPos, chc.GetCurveHoldingMatrix()));
								}
								posUCVertex = GetPoint(sx, sy, true, pt2);
							}

							bool okAdded = false;

							if ((object)posUCVertex != null)
							{
								int idx = 0;
								System.Collections.ArrayList objIdx = null;
								// Appends the computed position and reports its index in idx. The
								// point at that index is then adjusted in place.
								LanlaNor.CurveCharacter.AddPoint(chc, 0, posUCVertex.v, true, out idx, out objIdx);
								{
									LanlaNor.CubicPoint cuPt = (LanlaNor.CubicPoint)c0.points[idx];
									// okAdded is never set to true in this method, so only
									// snappedPointFound decides this branch.
									if (snappedPointFound && !okAdded) {
										if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
											cuPt.refPt = snapRefPt;
											if ((object)cuPt.refPt == null)
											{
												cuPt.refPt = StreamLineTool.SnappingPoint;
											}

											if ((object)cuPt.refPt != null)
											{
												// A snapped point is pinned to its reference. The
												// reference is in world space, so it is mapped back
												// to curve-local space with the inverse holding
												// matrix.
												cuPt.vPos = Vector3.TransformCoordinate(cuPt.refPt.v,
													Matrix.Invert(chc.GetCurveHoldingMatrix()));
											}
										}

										cuPt.refPtSnap = snapRefPt;
										if ((object)cuPt.refPtSnap == null)
										{
											cuPt.refPtSnap = StreamLineTool.SnappingPoint;
										}

										// Records the snapping object on the point at idx. This
										// uses StreamLineTool.SnappingObject even when snapRefPt
										// came from the line snap.
										AssignVertexSnapInfo(chc, idx, StreamLineTool.SnappingObject);
									}
									if (modelDesigner_sceneExplorerControl_RetopoModeEnabled)
									{
										cuPt.refSnapNormal = GetReferenceSurfaceNormal(posUCVertex.v);
									}

									// An unsnapped point that is not on another curve is
									// re-projected. It is placed where the cursor ray meets a
									// plane through the previous point, facing the view direction.
									// This keeps the new point at the previous point's depth, not
									// at whatever depth GetPoint returned.
									if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled && !posFoundCharacter && (object)cuPt.refPt == null && idx > 0)
									{
										if (!okAdded)
										{
											Vector3 v = Vector3.TransformCoordinate(cuPt.vPos, chc.GetCurveHoldingMatrix());
											Vector3 v2 = Vector3.TransformCoordinate(
                                                ((LanlaNor.CubicPoint)c0.points[idx - 1]).vPos,
												chc.GetCurveHoldingMatrix());
											// The projection is skipped when the previous point
											// lies outside the clipping planes.
											if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(v2))
											{
												LanlaNor.AbstractGraphicWindow.PresentTarget pAbst = modelDesigner.graphicWindow.selectedPresentTarget;
												Vector3 vPt = v2;
												// The plane normal is the eye-to-look-at direction,
												// so the plane is parallel to the screen.
												Vector3 normal = My3DUtil.NormalizeVector3(pAbst.vEyeLookAtPt - pAbst.vEyePt);
												ReferencePointF p = GetScreenPoint(v);
												if ((object)p != null)
												{
													Vector3 origin = new Vector3();
													Vector3 dir = new Vector3();
													pAbst.cursorClerk.GetCursorPtAndDirInWorldSpace(p.X, p.Y, out origin, out dir);
													Vector3 intersectionPt = new Vector3();
													bool nonZeroDenominator = false;
													bool found = false;
													My3DUtil.GetLineAndPlaneIntersetPoint(origin, dir,
													   vPt, normal, ref intersectionPt,
													   ref nonZeroDenominator, ref found);
													// A zero denominator means the ray is parallel to
													// the plane. In that case vPos keeps its earlier
													// value.
													if (nonZeroDenominator)
													{
														cuPt.vPos = Vector3.TransformCoordinate(intersectionPt,
														   Matrix.Invert(chc.GetCurveHoldingMatrix()));
													}

												}
											}
										}
									}
								}

								// The tangents are recomputed after every insertion, because
								// moving or adding a point changes its neighbours' tangents.
								c0.NaturalizeWithOwnMethodEnabled = true;
								LanlaNor.CurveCharacter.NaturalizeAllTangents(chc, 0, out _);

								// The end tangents of an open curve are mirrored. The first point
								// takes its out tangent as its in tangent, and the last point
								// takes its in tangent as its out tangent. This runs after
								// naturalizing, which would otherwise overwrite it.
								if (!c0.isEnclosed && c0.points.Count > 0)
								{
									LanlaNor.CubicPoint cuPt;
									cuPt = (LanlaNor.CubicPoint)c0.points[0];
									cuPt.inTangent = cuPt.outTangent;
									if (c0.points.Count > 1)
									{
										cuPt = (LanlaNor.CubicPoint)c0.points[c0.points.Count - 1];
										cuPt.outTangent = cuPt.inTangent;
									}
								}

								// Segment data is rebuilt last, so it reflects the final positions
								// and tangents.
								LanlaNor.CurveCharacter.SetupCurveSegment(chc, 0);
								if (useAutomaticExtensionSplineDraw)
								{
									if (c0.points.Count > 2)
									{
										// In auto-extension mode, a temporary last point on a
										// curve of more than two points is removed again. Its
										// world position is kept in splineNewPt and
										// splineNewPtPos, and tangents and segments are rebuilt
										// without it.
										if (c0.lastPointIsTemperary)
										{
											splineNewPt = (LanlaNor.CubicPoint)c0.points[c0.points.Count - 1];
                                            splineNewPtPos = new LanlaNor.ReferenceVector3(Vector3.TransformCoordinate(
                                                splineNewPt.vPos, chc.GetCurveHoldingMatrix()));
											Vector3 deletedPtPos = new Vector3();
											LanlaNor.CurveCharacter.DeleteTemperaryPoint(chc, 0, out deletedPtPos);

											LanlaNor.CurveCharacter.NaturalizeAllTangents(chc, 0, out _);
											LanlaNor.CurveCharacter.SetupCurveSegment(chc, 0);
											// Returns after the rebuild so nothing later in the
											// method runs on the shortened curve.
											return;
										}
									}
								}
							}
						}
					}
					else if (e.Button == MouseButtons.Left)
					{
						if ((object)capturedSplinePt != null)
						{
							if ((object)chCurve != null)
							{
								// Dragging starts once either axis moves strictly past
								// MinMouseMoveExtrusionThreshold from the press point. For
								// example, with a threshold of 3, a press at (100,100) and a move
								// to (102,104) gives 4 > 3 on Y. After that the flag keeps
								// dragging active without this check.
								if (capturedSplinePt_MoveEnabled || (Math.Abs(e.X - capturedSplinePt_MousePt.X) > MinMouseMoveExtrusionThreshold || Math.Abs(e.Y - capturedSplinePt_MousePt.Y) > MinMouseMoveExtrusionThreshold))
								{
									capturedSplinePt_MoveEnabled = true;
									if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
										DetectUnderCursorLine(e);
									}

									CurveCharacter chc = (LanlaNor.CurveCharacter)chCurve.character;

									Curve c0 = (LanlaNor.Curve)chc.curves[0];
									// The captured point may have been removed from the curve, and
									// then nothing is moved.
									if (c0.points.Contains(capturedSplinePt))
									{
										float sx = e.X;
										float sy = e.Y;
										bool constraintPointFound = false;
										if (c0.points.Count == 2)
										{
											// With two points, the constraint anchor is whichever
											// point is not the one being dragged.
											LanlaNor.CubicPoint c2 = ((LanlaNor.CubicPoint)c0.points[0]);
											if ((object)c2 == (object)capturedSplinePt)
											{
												c2 = ((LanlaNor.CubicPoint)c0.points[1]);
											}

											Vector3 v = Vector3.TransformCoordinate(c2.vPos, chc.GetCurveHoldingMatrix());
											ReferencePointF p = GetScreenPoint(v);
											if ((object)p != null)
											{
												Vector2 m;
												GetConstraintPoint(new Vector2(p.X, p.Y), new Vector2(sx, sy), out m,
													out constraintPointFound);
												if (constraintPointFound)
												{
													sx = m.X;
													sy = m.Y;
												}
											}

										}

										bool snappedPointFound = false;
										if (!constraintPointFound)
										{
											ReferencePointF p = GetScreenSnapPoint();

											if ((object)p != null)
											{
												sx = p.X;
												sy = p.Y;
												snappedPointFound = true;
											}
										}

										ReferenceVector3 snapRefPt = null;
										ReferenceVector3 posUCVertex = null;
										if (snappedPointFound)
										{
											posUCVertex = GetLineSnapPoint(sx, sy);
										}

										if ((object)SnappedCubicPoint == null)
										{
											posUCVertex = null;
										}

										bool posFoundCharacter = false;
										bool viewportFallback = false;
										if ((object)posUCVertex == null)
										{
											// Unlike the hover path, no reference point is passed
											// here, and the isolated flag is not checked.
											posUCVertex = GetPoint(sx, sy, false);

											if (posUCVertex != null && !modelDesigner_sceneExplorerControl_RetopoModeEnabled)
											{
												if ((object)underCursorCharacter != null)
												{
													Vector3 v = ((LanlaNor.CurveCharacter)underCursorCharacter.character).GetPoint(0,
														selectedCurveLength, true);
													posUCVertex.v = v;
													posFoundCharacter = true;
												}

												if ((object)underCursorGuideLine != null)
												{
													Vector3 v = ((LanlaNor.CurveCharacter)underCursorGuideLine.character).GetPoint(0,
														selectedCurveLength, true);
													posUCVertex.v = v;
													posFoundCharacter = true;
												}

												if (posFoundCharacter)
												{
													Object o = StreamLineTool.SnappingObject;
													bool validSnappingPoint = false;
													if (o != null && o is Vertex)
													{
														// Found a snappint to a free vertexes
														if (LanlaNor.Vertex.IsOpenVertex((LanlaNor.Vertex)o))
														{
															validSnappingPoint = true;
														}
													}
													else if (o != null && o is Edge && LanlaNor.Edge.IsOpenEdge((LanlaNor.Edge)o))
													{
														//  Snapping to a boundary edge
														validSnappingPoint = true;
													}

													if (!validSnappingPoint)
													{
														// there is no snapping data
														StreamLineTool.SnappingObject = null;
														StreamLineTool.SnappingPoint = null;
													}
												}
											}
											// In retopology mode, a failed pick falls back to a
											// point on the viewport plane. viewportFallback then
											// allows the depth projection below.
											if ((object)posUCVertex == null && modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
												viewportFallback = true;
												posUCVertex = GetViewportPlaneSnapPoint(sx, sy);
											}
										}
										else if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled)
										{
											snapRefPt = posUCVertex;
											posUCVertex = GetPoint(sx, sy, true);
											if ((object)posUCVertex == null && modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
												viewportFallback = true;
												posUCVertex = GetViewportPlaneSnapPoint(sx, sy);
											}
										}

										if ((object)posUCVertex != null)
										{
											// SnapToSymmetryPlane may move the position itself.
											// The captured point is only flagged when a plane was
											// hit (a result above -1) and the point qualifies.
											int symSnap = SnapToSymmetryPlane(ref posUCVertex.v);
											if (symSnap > -1
												&& CubicPointSnappedToSymmetryPlane(chc, capturedSplinePt))
											{
												capturedSplinePt.snappedToSymmetryCenter = true;
											}

											// Marks the press as a drag, so OnMouseUp_InSplineMode
											// does not treat it as a click.
											capturedSplinePtMoved = true;

											// The world position before the move, used below as
											// the depth plane for projection.
											Vector3 oldPt = Vector3.TransformCoordinate(capturedSplinePt.vPos,
												chc.GetCurveHoldingMatrix());
											capturedSplinePt.vPos =
												Vector3.TransformCoordinate(posUCVertex.v,
													Matrix.Invert(chc.GetCurveHoldingMatrix()));

                                            if (modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
												capturedSplinePt.refSnapNormal = GetReferenceSurfaceNormal(posUCVertex.v);
											}

											int idx = c0.points.IndexOf(capturedSplinePt);
											if (idx > -1 && idx < c0.points.Count)
											{
												LanlaNor.CubicPoint cuPt;
												cuPt = (LanlaNor.CubicPoint)c0.points[idx];
												// Snap data from earlier moves is cleared first, so
												// a point dragged off a snap target loses its
												// reference.
												cuPt.refPt = null;
												cuPt.obj = null;
												cuPt.snappedToSplineVertex = false;

												if (snappedPointFound)
												{
													if (!modelDesigner_sceneExplorerControl_RetopoModeEnabled) {
														cuPt.refPt = snapRefPt;
														if ((object)cuPt.refPt == null)
														{
															cuPt.refPt = StreamLineTool.SnappingPoint;
														}

														if ((object)cuPt.refPt != null)
														{
															cuPt.vPos = Vector3.TransformCoordinate(cuPt.refPt.v,
																Matrix.Invert(chc.GetCurveHoldingMatrix()));
														}
													}

													cuPt.refPtSnap = snapRefPt;
													if ((object)cuPt.refPtSnap == null)
													{
														cuPt.refPtSnap = StreamLineTool.SnappingPoint;
													}

													AssignVertexSnapInfo(chc, idx, StreamLineTool.SnappingObject);
												}

												// Without a snap or a curve hit, the moved point is
												// kept at its old depth. The cursor ray is
												// intersected with a view-facing plane through
												// oldPt.
												if (!posFoundCharacter && ((!modelDesigner_sceneExplorerControl_RetopoModeEnabled) || viewportFallback) && (object)cuPt.refPt == null)
												{
													Vector3 v = Vector3.TransformCoordinate(cuPt.vPos, chc.GetCurveHoldingMatrix());
													Vector3 vPt = oldPt;
													if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(vPt))
													{
														LanlaNor.AbstractGraphicWindow.PresentTarget pAbst =
															modelDesigner.graphicWindow
																.selectedPresentTarget;
														Vector3 normal = My3DUtil.NormalizeVector3(pAbst.vEyeLookAtPt - pAbst.vEyePt);
														ReferencePointF p = GetScreenPoint(v);
														if ((object)p != null)
														{
															Vector3 origin = new Vector3();
															Vector3 dir = new Vector3();
															pAbst.cursorClerk.GetCursorPtAndDirInWorldSpace(p.X, p.Y, out origin, out dir);
															Vector3 intersectionPt = new Vector3();
															bool nonZeroDenominator = false;
															bool found = false;
															My3DUtil.GetLineAndPlaneIntersetPoint(origin, dir,
																vPt, normal, ref intersectionPt,
																ref nonZeroDenominator, ref found);
															if (nonZeroDenominator)
															{
																cuPt.vPos = Vector3.TransformCoordinate(intersectionPt,
																	Matrix.Invert(chc.GetCurveHoldingMatrix()));
															}

														}
													}
												}
											}

											// Recomputes the curve's derived data once the point's
											// final position is set.
											LanlaNor.CurveCharacter.ComputeDataFromAllPoints(chc, 0);
										}
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// A click on the first point without dragging, on a curve with more than two points,
			/// closes the curve through CloseLine.
			/// </summary>
			void OnMouseUp_InSplineMode(System.Windows.Forms.MouseEventArgs e)
			{
				if ((object)capturedSplinePt != null)
				{
					if ((object)chCurve != null)
					{
						if (!capturedSplinePtMoved)
						{
							LanlaNor.CurveCharacter chc = (LanlaNor.CurveCharacter)chCurve.character;
							LanlaNor.Curve c0 = (LanlaNor.Curve)chc.curves[0];
							if (c0.points.Count > 2)
							{
								// This is a reference comparison against the first stored point.
								if (capturedSplinePt == c0.points[0])
								{
									CloseLine(chCurve, true);
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Works as a queue of freehand-drawing events shared across calls. A non-null e is
			/// appended. A null e drains the queue into es and empties it, and es stays null when
			/// the queue is empty. Spline mode discards everything queued.
			/// </summary>
			void HandleCurveDrawMouseEventArgsInWait(System.Windows.Forms.MouseEventArgs e, out System.Collections.ArrayList es)
			{
				// The queue is read and written under a lock on this object, so an append and a
				// drain cannot interleave.
				lock (this)
				{
					es = null;
					if (isInSplineMode)
					{
						ar_curveDrawMouseEventArgsInWait.Clear();
					}
					else
					{
						if ((object)e != null)
						{
							ar_curveDrawMouseEventArgsInWait.Add(e);
						}
						else
						{
							if (ar_curveDrawMouseEventArgsInWait.Count > 0)
							{
								// Copies into a new list before clearing, so the caller's batch is
								// not emptied by the Clear below.
								es = new ArrayList();
								foreach (object v2 in ar_curveDrawMouseEventArgsInWait)
								{
									es.Add(v2);
								}

								ar_curveDrawMouseEventArgsInWait.Clear();
							}
						}
					}
				}
			}

			void OnMouseMove_DrawCurve(System.Windows.Forms.MouseEventArgs e)
			{
				// Keeps the latest event in curveDrawMouseEventArgsInWait and queues it. The
				// drained list is ignored here, since only a null event drains the queue.
				curveDrawMouseEventArgsInWait = e;
						System.Collections.ArrayList v2;
						HandleCurveDrawMouseEventArgsInWait(e, out v2);
			}
		}
	}
}
