/*
 * Handles mouse input and drawing for an operation that edits a path curve used as a rig. With no
 * button pressed, mouse moves pick and highlight candidate curves or find an insertion point. A
 * left drag moves a hovered cubic point to a snap position. A middle drag slides the shared
 * CurvePtPosOffset along the path, and mouse-up confirms or discards the pending undo key. The
 * handlers share selectionInfo, pathCurveCharacter, additionalChs, refInsertPt,
 * underCurveCharacter and the updatInWait flag. Point edits follow a fixed order: move,
 * naturalize, SetupCurveSegment, then CreateCurvePointMatrixInfos. Setting updatInWait defers the
 * costly UpdateMesh until the left button is released.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class VertexPathRigOp : BaseModelingOperation
	{
		/// <summary>
		/// Nothing happens here while selectionInfo is null, apart from the base call. Plain moves
		/// refresh hover state, left drags move a point, and middle drags slide the offset; each
		/// branch is chosen by the pressed button.
		/// </summary>
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (selectionInfo != null)
			{
				if (e.Button == MouseButtons.None)
				{
					// Holds the insertion point found on this move. It is copied into refInsertPt
					// at the end of the plain-move branch, so a move that finds nothing clears the
					// previous insertion point.
					ReferenceVector3 refInsertPtNext = null;

					// The previous highlight is removed before any new test, so at most one curve
					// stays highlighted after a plain move.
					if (underCurveCharacter != null)
						LanlaNor.CurveCharacter.SetCurveHighlightStatus((LanlaNor.CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
					underCurveCharacter = null;

					selectionInfo.underCursorCubicPt = null;
					selectionInfo.underCursorCubicPtIndex = -1;

					// Curve picking runs while P is held or before a path has been chosen. It
					// scans only when soft selection is on or no additional curves are attached.
					if (modelDesigner.mainForm.Key_P_Down || pathCurveCharacter == null)
					{
						if (isInSoftSelectionMode || additionalChs.Count <= 0)
						{
							foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
							{
								if (!ch.isMeshObject && !ch.HasCurveBreakPoints)
								{
									LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)ch.CharacterObject;
									if (curveCh.curveVisible)
									{
										float paramAtCurve;
										bool found = LanlaNor.CurveCharacter.FindMouseOverPosition(curveCh, 0,
											new System.Drawing.Point(e.X, e.Y), out paramAtCurve);
										if (found)
										{
											// The first curve under the cursor ends the scan. If
											// that curve is already the path, nothing is
											// highlighted.
											if (ch == pathCurveCharacter)
												break;
											underCurveCharacter = ch;
											LanlaNor.CurveCharacter.SetCurveHighlightStatus(curveCh, 0, true);
											break;
										}
									}
								}
							}
						}
					}
					else if (modelDesigner.mainForm.Key_Shift_Down)
					{
						// Shift hover looks for the nearest point on a detection curve under the
						// cursor. It runs only when no streamline point is highlighted, and it
						// skips CB curves, curves with break points and curves with fewer than two
						// points.
						if (modelDesigner.streamLineEngine.highlightedCubicPtIndex < 0 && pathCurveCharacter != null)
						{
							float paramAtCurve;
							float distToCurve;
							foreach (CharacterHolder ch in curveCharactersForVertexDetection)
							{
								LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)ch.character;
								Curve objLevelCurve = curveCh.curves[0] as Curve;
								if (!curveCh.IsCBCurve && !curveCh.HasCurveBreakPoints && objLevelCurve.points.Count > 1)
								{
									Vector3 ptNearestInCurve;
									if (CurveCharacter.FindMouseOverPosition(curveCh, 0, new System.Drawing.Point(e.X, e.Y),
										null, false, out paramAtCurve, out distToCurve, out ptNearestInCurve))
									{
										// The existing ReferenceVector3 is reused so that anything
										// holding it sees the update. chInsertPt is set to the
										// curve that was hit.
										if (refInsertPt != null)
										{
											refInsertPt.v = ptNearestInCurve;
											refInsertPtNext = refInsertPt;
											chInsertPt = ch;
										}
										else
										{
											refInsertPtNext = new ReferenceVector3(ptNearestInCurve);
											chInsertPt = ch;
										}
									}
								}
								// The first curve that yields a point wins; the later curves are
								// not tested.
								if (refInsertPtNext != null)
									break;
							}
						}
					}
					refInsertPt = refInsertPtNext;
				}
				else if (e.Button == MouseButtons.Left)
				{
					// A hovered point is dragged only while no point is selected yet.
					if (selectionInfo.underCursorCubicPt != null && selectionInfo.selectedCubicPt == null)
					{
						// moveThresholdSkipped latches after the cursor first moves more than
						// MinMouseMoveExtrusionThreshold on either axis. Later moves skip the
						// test, and the transform key is created only on that first crossing, so
						// each drag gets one key.
						if (moveThresholdSkipped ||
							Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold ||
							Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold)
						{
							if (!moveThresholdSkipped)
							{
								CreateTransformKey(true);
							}
							moveThresholdSkipped = true;

							// The snap point is in world space, so it is brought into curve-local
							// space with the inverse holding matrix. If nothing snaps, the point
							// stays where it is.
							ReferenceVector3 snapPt = GetSnapPoint(e.X, e.Y);
							if (snapPt != null)
							{
								LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)selectionInfo.underCursorCubicPtSpline.character;
								selectionInfo.underCursorCubicPt.vPos = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(curveCh.GetCurveHoldingMatrix()));

								// Naturalizing has to happen before the segments and per-point
								// matrices are rebuilt, because both are derived from the adjusted
								// control points.
								NatruralizePathCurve(selectionInfo.underCursorCubicPtSpline);

								LanlaNor.CurveCharacter.SetupCurveSegment(curveCh, 0);
								CreateCurvePointMatrixInfos(curveCh);

								modelDesigner.changeFlags.selectionChanged = true;
								selectionInfo.transformed = true;
								// Defers the mesh update to mouse-up instead of running it on
								// every move.
								updatInWait = true;
							}
						}
					}
				}
				else if (e.Button == MouseButtons.Middle && selectionInfo != null &&
					!isInSoftSelectionMode && pathCurveCharacter != null &&
					selectionInfo.underCursorCubicPt == null && modelDesigner.streamLineEngine.highlightedCubicPtIndex < 0 &&
					modelDesigner.transformManager.GizmoHighlighted == false)
				{
					// Uses the same latch pattern with mouseMoveThresholdSkipped. On the first
					// crossing the key is created and confirmed at once, and xSave/ySave are
					// reset, so the first delta is zero.
					if (mouseMoveThresholdSkipped ||
						Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold ||
						Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold)
					{
						if (!mouseMoveThresholdSkipped)
						{
							CreateTransformKey(false, "Spline-Rig slide");
							modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							xSave = e.X; ySave = e.Y;
						}
						mouseMoveThresholdSkipped = true;

						int xDif = e.X - xSave;
						int yDif = e.Y - ySave;
						xSave = e.X; ySave = e.Y;
						// Screen Y grows downward, so moving up gives a positive value. For
						// example, moving up 5 px gives yDif = -5 and cursorMove = 5, or 0.5 in
						// fine mode.
						float cursorMove = -yDif;
						if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
							cursorMove = -cursorMove;
						// The left-right setting replaces the vertical reading with -xDif, and the
						// invert flag flips it again.
						if (AnimationDesignGraphicWindow.cursorLeftRightTransforming ||
							AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
						{
							cursorMove = -xDif;
							if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
								cursorMove = -cursorMove;
						}
						if (AbstractGraphicWindow.IsFineTransformingFlagOn_Key ||
							AbstractGraphicWindow.IsFineTransformingFlagOn_Mouse)
							cursorMove *= 0.1f;

						// The world distance becomes a fraction of the curve length: 2 units on a
						// 40-unit curve gives 0.05. A zero-length curve gives infinity or NaN,
						// which is reset to 0. Each event is then capped at a magnitude of 0.1.
						float extrudeAmount = ComputeExtrudeAmountFromMouseMove(cursorMove);

						CurveCharacter curveCh = (CurveCharacter)pathCurveCharacter.character;
						Curve objLevelCurve = curveCh.curves[0] as Curve;
						extrudeAmount /= objLevelCurve.TotalLength;

						if (float.IsInfinity(extrudeAmount) || float.IsNaN(extrudeAmount))
							extrudeAmount = 0f;
						extrudeAmount = Math.Sign(extrudeAmount) * Math.Min(0.1f, Math.Abs(extrudeAmount));

						CurvePtPosOffset += extrudeAmount;
						// The offset is accumulated across events. Enclosed curves may go to ±20
						// lengths; open curves stop at ±2.
						if (objLevelCurve.isEnclosed)
							CurvePtPosOffset = Math.Min(20f, Math.Max(-20f, CurvePtPosOffset));
						else
							CurvePtPosOffset = Math.Min(2f, Math.Max(-2f, CurvePtPosOffset));

						modelDesigner.changeFlags.selectionChanged = true;
						selectionInfo.transformed = true;
						updatInWait = true;
					}
				}
			}
			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Only the left button is handled. If a key was created, the pending mesh update runs and
		/// the key is confirmed or discarded. Otherwise a click on a hovered point selects it.
		/// </summary>
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (selectionInfo != null && e.Button == MouseButtons.Left)
			{
				if (selectionInfo.keyCreated)
				{
					// The deferred mesh update is applied before the key is confirmed or
					// discarded.
					if (updatInWait)
					{
						updatInWait = false;
						UpdateMesh();
					}

					selectionInfo.keyCreated = false;
					selectionInfo.totalSpinnedAngle = 0;
					// A key with no actual change is discarded, so a click without a drag adds
					// nothing to undo history.
					if (selectionInfo.transformed)
					{
						// dispatch new key entity
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					}
					else
					{
						modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
					}
					selectionInfo.refGizmoMat = null;
					modelDesigner.changeFlags.selectionChanged = true;
					AbstractGraphicWindow.strTransformationValueDisplay = null;

					updatInWait = false;
					selectionInfo.FinalUpdate();
				}
				else if (selectionInfo.underCursorCubicPt != null)
				{
					// A hovered point is selected when the left press did not turn into a
					// threshold-crossing drag, or when a point is already selected.
					if (!moveThresholdSkipped || selectionInfo.selectedCubicPt != null)
						SelectCurvePoint();
				}
			}
			base.OnMouseUp(sender, e);
		}

		/// <summary>
		/// Converts a pixel movement into a world distance at the depth of the path's control-point
		/// centroid. It returns 0 when there is no selection, when soft selection is on, or when no
		/// path is set.
		/// </summary>
		protected float ComputeExtrudeAmountFromMouseMove(float cursorMove)
		{
			if (selectionInfo != null && !isInSoftSelectionMode && pathCurveCharacter != null)
			{
				CurveCharacter curveCh = (CurveCharacter)pathCurveCharacter.character;
				Curve baseCurve = (Curve)curveCh.curves[0];

				Vector3 ptCentroid = Vector3.Zero;
				Matrix matCurveHolder = curveCh.GetCurveHoldingMatrix();
				foreach (CubicPoint cubicPt in baseCurve.points)
				{
					ptCentroid += Vector3.TransformCoordinate(cubicPt.vPos, matCurveHolder);
				}
				ptCentroid = ptCentroid / baseCurve.points.Count;

				AbstractGraphicWindow.PresentTarget wnd =
					graphicWindow.selectedPresentTarget;
				Vector3 vEyeDir = (wnd.vEyeLookAtPt - wnd.vEyePt);
				vEyeDir.Normalize();
				Vector3 pt1 = ptCentroid;
				Vector3 vEyeDirBtwn = pt1 - wnd.vEyePt;
				// If the centroid lies outside the clipping planes, the eye-to-look-at distance is
				// used as the depth instead.
				if (!wnd.cursorClerk.IsWorldPointBetweenClippingPlane(ptCentroid))
					vEyeDirBtwn = wnd.vEyeLookAtPt - wnd.vEyePt;
				float zDifAbs = Math.Abs(Vector3.Dot(vEyeDir, vEyeDirBtwn));
				// Assumes a 45° vertical field of view. For example, a depth of 10 gives a half
				// height of about 4.14, and 20 px on a 1000 px back buffer gives 2 × 4.14 × 20 /
				// 1000 ≈ 0.166 units.
				float heightHalfAtZ = zDifAbs * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
				// The lower bound works out to 0, and the upper bound is 1000 times the current
				// object's radius.
				heightHalfAtZ = Math.Max(0f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, heightHalfAtZ);
				heightHalfAtZ = Math.Min(1000f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, heightHalfAtZ);

				float distInWind = 2f * heightHalfAtZ * cursorMove / graphicWindow.selectedPresentTarget.backBufferHeight;

				if (graphicWindow.selectedPresentTarget.orthographicView)
				{
					// An orthographic view has no depth scaling; its visible height is 2 / M22 of
					// the original projection.
					distInWind = 2f / (float)graphicWindow.selectedPresentTarget.matProjOriginal.M22 * cursorMove / graphicWindow.selectedPresentTarget.backBufferHeight;
				}

				// The result is divided by the 2D zoom scale, so zooming in gives finer movement.
				distInWind = distInWind / graphicWindow.SelectedPresentTarget.Get2DZoomScale();

				return distInWind;
			}
			return 0f;
		}

		/// <summary>
		/// When the cursor is repositioned programmatically, xSave/ySave shift by the same amount.
		/// This keeps the next middle-drag delta from jumping.
		/// </summary>
		public override void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
		{
			xSave += difX;
			ySave += difY;

			base.OffsetMousePoint(ptOld, ptNew, difX, difY);
		}

		/// <summary>
		/// Promotes the hovered point to the selection. It clears the hover, any multiple selection
		/// and the streamline highlight, then rebuilds the transform selection so the gizmo follows
		/// the new point.
		/// </summary>
		private void SelectCurvePoint()
		{
			selectionInfo.selectedCubicPt = selectionInfo.underCursorCubicPt;
			selectionInfo.selectedCubicPtIndex = selectionInfo.underCursorCubicPtIndex;
			selectionInfo.selectedSpline = selectionInfo.underCursorCubicPtSpline;

			selectionInfo.underCursorCubicPt = null;
			selectionInfo.underCursorCubicPtIndex = -1;

			selectionInfo.selectedCubicPts.Clear();

			modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter = null;
			modelDesigner.streamLineEngine.highlightedCubicPtIndex = -1;

			modelDesigner.changeFlags.selectionChanged = true;
			modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
		}

		/// <summary>
		/// First asks the designer for a snap point using this operation's snap flags and excluded
		/// characters. If nothing snaps, it intersects the cursor ray with a plane through the
		/// hovered point that faces the view direction. Returns null when both fail.
		/// </summary>
		private ReferenceVector3 GetSnapPoint(float scrX, float scrY)
		{
			ArrayList snapExcldChs = null;
			if (selectionInfo != null)
				snapExcldChs = selectionInfo.SnappingExcludeChs;

			object snappedObj;
			bool isMeshPosition;
			ReferenceVector3 refSnapPt = modelDesigner.GetSnapPoint(false, null,
				scrX, scrY, SnapToPlane, SnapToGridPoint,
				SnapToGridLine, SnapToFace, SnapToPolyCenter,
				SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, false, false, SnapToSpline, SnapToObject, SnapToMesh,
				null, snapExcldChs, out snappedObj, out isMeshPosition);

			if (refSnapPt == null)
			{
				CubicPoint cubicPt = this.selectionInfo.underCursorCubicPt;
				if (cubicPt != null && this.selectionInfo.underCursorCubicPtSpline != null)
				{
					CurveCharacter curveCharacter = this.selectionInfo.underCursorCubicPtSpline.character as LanlaNor.CurveCharacter;
					Vector3 vPos = Vector3.TransformCoordinate(cubicPt.vPos, curveCharacter.GetCurveHoldingMatrix());
					// The fallback runs only when the hovered point lies between the clipping
					// planes.
					if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(vPos))
					{
						AbstractGraphicWindow.PresentTarget selectedPresentTarget = modelDesigner.graphicWindow.selectedPresentTarget;
						Vector3 pt = vPos;
						// A plane normal along the view direction keeps the dragged point at its
						// current depth, so it moves parallel to the screen.
						Vector3 normalizeVector3 = My3DUtil.NormalizeVector3(selectedPresentTarget.vEyeLookAtPt - selectedPresentTarget.vEyePt);
						Vector3 direction;
						Vector3 origin;
						selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace((float)selectedPresentTarget.cursorClerk.xCurrent,
							(float)selectedPresentTarget.cursorClerk.yCurrent, out origin, out direction);
						Vector3 outIntsectPt;
						bool intersect;
						bool inPlaneRange;
						My3DUtil.GetLineAndPlaneIntersetPoint(origin, direction, pt, normalizeVector3, out outIntsectPt, out intersect, out inPlaneRange);
						if (intersect)
							refSnapPt = new ReferenceVector3(outIntsectPt);
					}
				}
			}
			return refSnapPt;
		}

		/// <summary>
		/// Fills the path combo box with the sorted names of visible curves that have no break
		/// points and at least two points. pathCharacters is filled in the same order, so a combo
		/// index also indexes pathCharacters.
		/// </summary>
		private void SetLookupCurveContents()
		{
			cmbxPathCurve.Text = String.Empty;
			cmbxPathCurve.Items.Clear();

			ArrayList splineNames = new ArrayList();
			Hashtable tbName2Curves = new Hashtable();
			foreach (CharacterHolder curveCh in modelDesigner.meshSplineCharacters)
			{
				if (!curveCh.isMeshObject && !curveCh.HasCurveBreakPoints && !curveCh.hidden_XXX)
				{
					LanlaNor.CurveCharacter curveCharacter = (LanlaNor.CurveCharacter)curveCh.CharacterObject;
					Curve objLevelCurve = curveCharacter.curves[0] as Curve;
					if (objLevelCurve.points.Count > 1)
					{
						splineNames.Add(curveCh.name);
						// Two curves with the same name both add an item, but both items map to
						// the last holder stored under that name.
						tbName2Curves[curveCh.name] = curveCh;
					}
				}
			}

			pathCharacters.Clear();
			if (splineNames.Count > 0)
			{
				if (splineNames.Count > 1)
					splineNames.Sort();
				foreach (object obName in splineNames)
				{
					cmbxPathCurve.Items.Add((string)obName);
					pathCharacters.Add(tbName2Curves[obName]);
				}
			}
		}

		public override void OnCharacterChanged()
		{
			// A character change ends this operation by clearing CurrentOperation before the base
			// handler runs.
			modelDesigner.CurrentOperation = null;
			base.OnCharacterChanged();
		}

		public override void RenderOneHalf()
		{
			base.RenderOneHalf();
		}

		/// <summary>
		/// Draws the curve, then marks each control point twice: a square in itemColor2 and a red
		/// marker.
		/// </summary>
		void RenderCurve(CharacterHolder chSpline)
		{
			LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)chSpline.character;
			Curve curveObjectLevel = curveCh.curves[0] as Curve;
			curveObjectLevel.DrawCurve(curveCh, curveObjectLevel, true, 255);

			Matrix matCurveHolding = curveCh.GetCurveHoldingMatrix();

			// The marker size scales with the smaller render-target side. A 1080 px side gives
			// elementSize 10 and a render size of 6; a 2160 px side gives 20 and 12. The floors
			// are 8 and 4.
			int graphicalElementSize = Math.Max(10, Math.Min(
				modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width,
				modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height));
			float elementSize = Math.Max(8, (int)(10 * graphicalElementSize / 1080f));

			int renderElementSize = Math.Max(4, (int)(elementSize * 0.6f + 0.5f));
			int square_Color = ModelDesigner.StreamLineEngine.itemColor2;
			Matrix matViewAndProjectionUnliftedFar = modelDesigner.graphicWindow.matView * modelDesigner.graphicWindow.matProj;
			foreach (CubicPoint cubicPt in curveObjectLevel.points)
			{
				Vector3 ptCenter;
				ptCenter = Vector3.TransformCoordinate(cubicPt.vPos, matCurveHolding);
				modelDesigner.streamLineEngine.RenderPoint(ptCenter, matViewAndProjectionUnliftedFar, renderElementSize, square_Color, 255);

				modelDesigner.streamLineEngine.RenderPoint(ptCenter, matViewAndProjectionUnliftedFar, renderElementSize, System.Drawing.Color.Red.ToArgb(), 255, false);
			}

			// The selected point and any extra selected points are drawn again in black and the
			// square color, but only on the spline that owns the selection.
			if (selectionInfo != null && selectionInfo.selectedCubicPt != null && chSpline == this.selectionInfo.selectedSpline)
			{
				modelDesigner.streamLineEngine.RenderPoint(Vector3.TransformCoordinate(selectionInfo.selectedCubicPt.vPos, matCurveHolding),
					matViewAndProjectionUnliftedFar, renderElementSize, System.Drawing.Color.Black.ToArgb(), 255, true, true);
				modelDesigner.streamLineEngine.RenderPoint(Vector3.TransformCoordinate(selectionInfo.selectedCubicPt.vPos, matCurveHolding),
					matViewAndProjectionUnliftedFar, renderElementSize, square_Color, 255, false);

				foreach (CubicPoint cubicPt in selectionInfo.selectedCubicPts)
				{
					modelDesigner.streamLineEngine.RenderPoint(Vector3.TransformCoordinate(cubicPt.vPos, matCurveHolding),
						matViewAndProjectionUnliftedFar, renderElementSize, System.Drawing.Color.Black.ToArgb(), 255, true, true);
					modelDesigner.streamLineEngine.RenderPoint(Vector3.TransformCoordinate(cubicPt.vPos, matCurveHolding),
						matViewAndProjectionUnliftedFar, renderElementSize, square_Color, 255, false);
				}
			}
		}

		/// <summary>
		/// Draws nothing, not even the base pass, while a preview mode is on. The z-buffer is
		/// cleared first so the curves draw over the geometry.
		/// </summary>
		public override void RenderTwo()
		{
			if (graphicWindow.PreviewEnabledInInactiveViewport || graphicWindow.PreviewInSelectedViewportEnabled)
				return;

			if (pathCurveCharacter != null || underCurveCharacter != null)
			{
				modelDesigner.graphicWindow.ClearZBuffer();
				if (underCurveCharacter != null)
				{
					LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)underCurveCharacter.character;
					Curve curveObjectLevel = curveCh.curves[0] as Curve;
					// The hovered candidate curve is drawn as a plain line without point markers.
					curveObjectLevel.DrawCurve(curveCh, curveObjectLevel, true, 255);
				}
				if (pathCurveCharacter != null)
				{
					RenderCurve(pathCurveCharacter);
					foreach (CharacterHolder CurveCh in additionalChs)
					{
						RenderCurve(CurveCh);
					}

					if (refInsertPt != null)
						modelDesigner.RenderSnapPointBold(refInsertPt, false);
				}
			}

			// The soft-selection cage appears only during a keyed scaling of a selected point. Its
			// radius is the point's scale times the soft-selection falloff.
			if (isInSoftSelectionMode && selectionInfo != null &&
				selectionInfo.selectedCubicPt != null && selectionInfo.selectedSpline != null &&
				selectionInfo.keyCreated && selectionInfo.scaled)
			{
				LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)selectionInfo.selectedSpline.character;
				Vector3 ptCenter = Vector3.TransformCoordinate(selectionInfo.selectedCubicPt.vPos, curveCh.GetCurveHoldingMatrix());
				float radius = selectionInfo.selectedCubicPt.scale * selectionInfo.op.modelDesigner.SoftSelectionFallout;
				modelDesigner.graphicWindow.ClearZBuffer();
				modelDesigner.tweakOp.RenderCage(ptCenter, radius, false, false);
			}
			base.RenderTwo();
		}

		private void CreateSelectionInfo()
		{
			// The existing selectionInfo is replaced only when the new one holds selection units
			// or objects.
			SelectionInfo newOne = new SelectionInfo(this.modelDesigner, this);
			if (newOne.selectionUnits.Count > 0 || newOne.ar_Objects.Count > 0)
				selectionInfo = newOne;
		}

		private void BuildLinkInfo()
		{
			if (selectionInfo != null && pathCurveCharacter != null)
				selectionInfo.BuildLinkInfo();
		}

		/// <summary>
		/// In soft selection this only rebuilds link info and redraws. Otherwise it pushes the
		/// transformed vertices of each selection unit into its component, then recomputes profile
		/// data and sets transform flags on the affected characters.
		/// </summary>
		private void UpdateMesh()
		{
			if (selectionInfo == null)
				return;
			if (this.isInSoftSelectionMode)
			{
				this.BuildLinkInfo();
				modelDesigner.graphicWindow.UpdateAllViews();
				return;
			}
			this.selectionInfo.UpdateMesh();
			if (!selectionInfo.isObjectLevle)
			{
				foreach (object selectionObj in selectionInfo.selectionUnits)
				{
					SelectionUnit selectionUnit = (SelectionUnit)selectionObj;

					// vertices_Trans1 is the default list. Without symmetry, vertices_Trans is
					// used instead when it is shorter.
					ArrayList vertices_Trans_Final = selectionUnit.vertices_Trans1;
					if (!selectionInfo.op.modelDesigner.IsSymmetryFlagOn && selectionUnit.vertices_Trans.Count < vertices_Trans_Final.Count)
						vertices_Trans_Final = selectionUnit.vertices_Trans;

					// Subdivided components are updated through their subdivision path. Others get
					// their positions, normals and mesh container refreshed directly.
					if (selectionUnit.component.subdivisionComponent != null)
					{
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(
							selectionUnit.component,
							vertices_Trans_Final, modelDesigner.IsSymmetryFlagOn);
					}
					else
					{
						selectionUnit.component.changeFlags.transformed = true;

						selectionUnit.component.UpdateMeshVerticesPositions(vertices_Trans_Final);
						selectionUnit.component.UpdateNormals(vertices_Trans_Final);
						((MeshContainerDerived)selectionUnit.component.frame.MeshContainer).UpdateOnDesignMode(
							selectionUnit.component.frame, false);
					}

					// If normals were edited before the operation, the moved vertices flag their
					// neighbours and the smoothing-group records are applied again.
					if (selectionUnit.component.normalsModifiedBeforeOperation)
					{
						foreach (Vertex v in vertices_Trans_Final)
						{
							if (v.vertexSmoothGroupInfoRecord != null)
							{
								BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
							}
						}
						BaseComponent.ApplyVertexSmoothGroupInfoRecord(selectionUnit.component, false);
					}
				}
			}
			foreach (CharacterHolder ch in selectionInfo.workOnCharacters)
				ch.ComputeProfileData();
			foreach (CharacterHolder ch in selectionInfo.workOnCharacters)
				ch.changeFlags.transformed = true;
			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Recomputes profile data for the path and for every attached holder of curveCh. It then
		/// stores one space matrix per control point, using the mats1 index that matches the point
		/// index.
		/// </summary>
		private void CreateCurvePointMatrixInfos(LanlaNor.CurveCharacter curveCh)
		{
			if (selectionInfo == null)
				return;

			if (pathCurveCharacter != null)
				pathCurveCharacter.ComputeProfileData();
			foreach (CharacterHolder ch in additionalChs)
			{
				if (ch.character == curveCh)
					ch.ComputeProfileData();
			}

			curveCh.CreateCurvePointMatrixInfos(0);

			Curve objLevelCurve = curveCh.curves[0] as Curve;
			ReferenceVector3 refUpVector;
			Matrix[] mats1 = GetSpaceMatrixInfo(selectionInfo.directionalMat, curveCh, objLevelCurve, selectionInfo.tb_refUpVector[curveCh] as ReferenceVector3,
				 out refUpVector);
			if (mats1 != null)
			{
				bool update = true;
				// The stored up vector is kept only when both the old and the new vector exist and
				// differ by less than 0.1°. In every other case, including a null result, it is
				// overwritten.
				if (selectionInfo.tb_refUpVector[curveCh] != null)
				{
					if (refUpVector != null)
					{
						float angle = My3DUtil.GetAngleBetweenTwoVectors(((ReferenceVector3)selectionInfo.tb_refUpVector[curveCh]).v, refUpVector.v);
						if (angle < Geometry.DegreeToRadian(0.1f))
							update = false;
					}
				}
				if (update)
					selectionInfo.tb_refUpVector[curveCh] = refUpVector;
				for (int j = 0; j < objLevelCurve.points.Count; ++j)
				{
					CubicPoint cubicPoint = (CubicPoint)objLevelCurve.points[j];
					// Each point gets its own ReferenceMatrix objects for record, out and in, so
					// changing one does not affect the others.
					cubicPoint.refMatRecord = new ReferenceMatrix(mats1[j]);
					cubicPoint.refOutMatrix = new ReferenceMatrix(mats1[j]);
					cubicPoint.refInMatrix = new ReferenceMatrix(mats1[j]);
				}
			}
		}

		/// <summary>
		/// Returns the space matrix of curve 0 at the parameter posInCurve.
		/// </summary>
		private ReferenceMatrix GetOrientationMatrix(LanlaNor.CurveCharacter curveCh, float posInCurve)
		{
			curveCh.GetOrientationMatrix(0, posInCurve);
			ReferenceMatrix referenceMatrix = curveCh.GetSpaceMatrixAtCurve(0, posInCurve);
			return referenceMatrix;
		}

		/// <summary>
		/// Prefers a copy of the point's stored refMatRecord over the freshly computed orientation.
		/// </summary>
		private ReferenceMatrix GetOrientationMatrix(LanlaNor.CurveCharacter curveCh, int ptIndex)
		{
			ReferenceMatrix referenceMatrix = curveCh.GetOrientationMatrix(0, ptIndex);
			Curve objLevelCurve = curveCh.curves[0] as Curve;
			if (((CubicPoint)objLevelCurve.points[ptIndex]).refMatRecord != null)
			{
				referenceMatrix = new ReferenceMatrix(((CubicPoint)objLevelCurve.points[ptIndex]).refMatRecord.matrix);
			}
			return referenceMatrix;
		}

		/// <summary>
		/// Rotates the matrix about its first row so that the chosen row, Y for constraintAxis2 ==
		/// 1 and otherwise Z, times constraintSign, points along the base direction projected off
		/// that first row.
		/// </summary>
		private static Matrix ConstraintMatrix(int constraintAxis2, int constraintSign,
			bool isInReverseDir, Vector3 vConstraintAxisBase, Matrix matrix)
		{
			if (isInReverseDir)
				vConstraintAxisBase = -vConstraintAxisBase;
			Vector3 vec31 = new Vector3(matrix.M11, matrix.M12, matrix.M13);
			vConstraintAxisBase -= Vector3.Dot(vConstraintAxisBase, vec31) * vec31;
			vConstraintAxisBase = My3DUtil.NormalizeVector3(vConstraintAxisBase);

			Vector3 vAxis = Vector3.Zero;
			if (constraintAxis2 == 1)
				vAxis = constraintSign * new Vector3(matrix.M21, matrix.M22, matrix.M23);
			else
				vAxis = constraintSign * new Vector3(matrix.M31, matrix.M32, matrix.M33);
			Vector3 vRotAxis = Vector3.Zero;
			// A nearly perpendicular pair rotates about their cross product. A nearly opposite
			// pair rotates about the first row. A nearly aligned pair is left unchanged.
			if (Math.Abs(Vector3.Dot(vAxis, vConstraintAxisBase)) < My3DUtil.SnapRangeAngleDot)
				vRotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(vAxis, vConstraintAxisBase));
			else if (Vector3.Dot(vAxis, vConstraintAxisBase) < 0)
				vRotAxis = new Vector3(matrix.M11, matrix.M12, matrix.M13);
			if (vRotAxis != Vector3.Zero)
			{
				float angle = My3DUtil.GetAngleBetweenTwoVectors(vAxis, vConstraintAxisBase, vRotAxis);
				// The axis is moved into the matrix's local frame, because the rotation is applied
				// before the matrix.
				vRotAxis = Vector3.TransformNormal(vRotAxis, Matrix.Invert(matrix));
				matrix = Matrix.RotationAxis(vRotAxis, angle) * matrix;
			}
			return matrix;
		}

		/// <summary>
		/// Acts only when chIn is one of the detection curves. It repeats NaturalizeAtPoint over
		/// every point until a pass changes nothing, with at most 12 passes, while automatic
		/// naturalizing is suppressed.
		/// </summary>
		private void NatruralizePathCurve(CharacterHolder chIn)
		{
			ArrayList chs = curveCharactersForVertexDetection;
			if (chs.Count > 0)
			{
				foreach (CharacterHolder chInLoop in chs)
				{
					if (chInLoop == chIn)
					{
						LanlaNor.CurveCharacter.AutoNaturalizeOnSelectedAdjSplinePointTransformingSuppressed = true;
						LanlaNor.CurveCharacter curveCh = (LanlaNor.CurveCharacter)chInLoop.character;
						Curve curve0 = curveCh.curves[0] as Curve;
						ArrayList ar = new System.Collections.ArrayList();
						for (int ii = 0; ii < curve0.points.Count; ++ii)
							ar.Add(ii);
						int loop = 0;
						while (true)
						{
							bool changed = false;
							foreach (int idx in ar)
							{
								if (CurveCharacter.NaturalizeAtPoint(curveCh, 0, idx, true))
									changed = true;
							}
							// The check comes after each pass, with loop running from 0 to 11,
							// which caps the work at 12 passes.
							if (!changed || loop > 10)
								break;
							++loop;
						}
					}
				}
				LanlaNor.CurveCharacter.AutoNaturalizeOnSelectedAdjSplinePointTransformingSuppressed = false;
			}
		}

		/// <summary>
		/// Needs a created key. vMoved is a world-space delta, and TransformNormal with the inverse
		/// holding matrix turns it into a local displacement without translation.
		/// </summary>
		internal void MoveSelection(Vector3 vMoved)
		{
			if (selectionInfo == null || selectionInfo.keyCreated == false)
				return;

			if (selectionInfo.selectedCubicPt != null && selectionInfo.selectedSpline != null)
			{
				CurveCharacter curveCh = (CurveCharacter)selectionInfo.selectedSpline.character;

				Matrix matInv = Matrix.Invert(curveCh.GetCurveHoldingMatrix());
				selectionInfo.selectedCubicPt.vPos += Vector3.TransformNormal(vMoved, matInv);

				foreach (CubicPoint ptOrg in selectionInfo.selectedCubicPts)
					ptOrg.vPos += Vector3.TransformNormal(vMoved, matInv);

				// Uses the same rebuild order as a left drag: naturalize, set up segments, then
				// rebuild the point matrices.
				NatruralizePathCurve(selectionInfo.selectedSpline);

				LanlaNor.CurveCharacter.SetupCurveSegment(curveCh, 0);
				CreateCurvePointMatrixInfos(curveCh);

				modelDesigner.changeFlags.selectionChanged = true;
				selectionInfo.transformed = true;
				updatInWait = true;
			}
		}

		/// <summary>
		/// Ignored in soft selection or when no key exists. Only spin axis 0 changes rotationAngle
		/// on the selected points and adds to totalSpinnedAngle. Other axes only mark the selection
		/// as transformed.
		/// </summary>
		internal void RotateSelection(int spinAxis, float spinAngle,
			Matrix rotationMat)
		{
			if (isInSoftSelectionMode)
				return;

			if (selectionInfo == null || selectionInfo.keyCreated == false)
				return;

			if (selectionInfo.selectedCubicPt != null && pathCurveCharacter != null)
			{
				if (spinAxis == 0)
				{
					selectionInfo.totalSpinnedAngle += spinAngle;

					selectionInfo.selectedCubicPt.rotationAngle += spinAngle;
					foreach (CubicPoint ptOrg in selectionInfo.selectedCubicPts)
						ptOrg.rotationAngle += spinAngle;
				}
				selectionInfo.transformed = true;
				updatInWait = true;
			}
		}

	}
}
