/*
 * Turns mouse or move-gizmo drags into extrusion distances and applies them to the current extrude
 * units. Each drag is first queued in a cue-info object, and later converted into a world distance
 * from screen pixels, the gizmo delta, stepping and optional snapping. Auto-weld can then start a
 * new extrusion segment when the drag reverses, before the MoveExtrudeGroup overloads hand off to
 * MoveExtrudeGroup_Core_Core. Calls share state on the operation, mainly TotalExtrudeAmount, the
 * stepping accumulators, gizmoDirMove, the auto-weld references, snapPt and isInitialMove.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using MessageBox = System.Windows.Forms.MessageBox;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		/// <summary>
		/// Returns vertA unchanged unless vertA has left the component while vertB is still in it.
		/// In that case, if vertB sits off-center on the same symmetry side the unit selected, it
		/// returns vertB's mirror vertex through symmetryVertexIndex. A null vertA returns null.
		/// </summary>
		private Vertex FixeWeldUnitAfterSymmetryRebuild(BaseExtrudeOp.ExtrudeUnit u, Vertex vertA, Vertex vertB)
		{
			if (vertA != null)
			{
				Component component = u.component;
				if (!BaseVertex.ContainedInComponent(vertA) && BaseVertex.ContainedInComponent(vertB) && !component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryNone && !component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryCenter && ((u.hasSelectedPositivePoly && component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryPositive) || (!u.hasSelectedPositivePoly && !component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryPositive)))
				{
					return (Vertex)component.ar_Vertexs[component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryVertexIndex];
				}
			}
			return vertA;
		}

		protected void MoveExtrudeGroupFromSCR(float cursorMove, Vector3 cursorDir, ReferenceVector3 targetPt, ReferenceVector3 targetDirRef, bool maintainOriginalFacing, bool alongSpline)
		{
			// While a cue is pending, later calls only add to its amount, so the cue keeps the
			// direction, target and flags from the call that created it.
			if (this.moveExtrudeGroupCueInfo != null)
			{
				this.moveExtrudeGroupCueInfo.AddAmount(cursorMove);
				return;
			}
			this.moveExtrudeGroupCueInfo = new BaseExtrudeOp.MoveExtrudeGroupCueInfo(this, cursorMove, cursorDir, targetPt, targetDirRef, maintainOriginalFacing, alongSpline);
		}

		protected void MoveExtrudeGroupFromSCRFromCueInfo(float cursorMove, Vector3 cursorDir, ReferenceVector3 targetPt, ReferenceVector3 targetDirRef, bool maintainOriginalFacing, bool alongSpline)
		{
			// With no current mesh object nothing moves, but isInitialMove is still cleared at the
			// end.
			if (this.modelDesigner.characterCurrent != null && this.modelDesigner.characterCurrent.isMeshObject)
			{
				float moveAmount = 0f;
				bool movedByGizmo = false;
				if (this.IsExtrudingInAxisDirection)
				{
					// Gizmo path: the gizmo's world delta since the last update gives both the
					// distance (its length, never negative) and the direction. Facing is forced to
					// be kept, and the delta is summed into gizmoDirMove for the auto-weld
					// reversal test below.
					Vector3 moveFromMoveGizmoBetweenUpdates = this.modelDesigner.transformManager.GetMoveFromMoveGizmoBetweenUpdates();
					if (this.modelDesigner.IsSmallTransformIncreament)
					{
						moveFromMoveGizmoBetweenUpdates *= AbstractGraphicWindow.fineTransformNavigateSpeed;
					}
					moveAmount = moveFromMoveGizmoBetweenUpdates.Length();
					cursorDir = My3DUtil.NormalizeVector3(moveFromMoveGizmoBetweenUpdates);
					maintainOriginalFacing = true;
					movedByGizmo = true;
					this.gizmoDirMove += moveFromMoveGizmoBetweenUpdates;
				}
				else
				{
					if (this.modelDesigner.IsSmallTransformIncreament)
					{
						cursorMove *= AbstractGraphicWindow.fineTransformNavigateSpeed;
					}
					// Mouse path: the pixel drag is turned into a world distance at the
					// selection's depth.
					moveAmount = this.ComputeExtrudeAmountFromMouseMove(cursorMove);
					if (this.IsMouseMoveStyle)
					{
						if (this.modelDesigner.EnsureSteppingHappeningInExtrusion)
						{
							float moveSteppingValueSet = this.graphicWindow.MoveSteppingValueSet;
							if (moveSteppingValueSet != 0f)
							{
								// Scales the move so that dragging SteppingPixelInterval pixels
								// gives exactly one stepping value. For example, if that interval
								// maps to 0.25 and the step is 0.5, moveAmount is doubled.
								float stepPixelAmount = this.ComputeExtrudeAmountFromMouseMove((float)this.modelDesigner.graphicWindow.SteppingPixelInterval);
								float stepScale = moveSteppingValueSet / stepPixelAmount;
								// A zero stepPixelAmount would make the ratio infinite or NaN, so the scale
								// is skipped in that case.
								if (!float.IsInfinity(stepScale) && !float.IsNaN(stepScale))
								{
									moveAmount *= stepScale;
								}
							}
						}
						// Only on the first move with stepping, a move smaller than one step is
						// raised to a full step of the same sign. For example, step 0.5 and move
						// 0.1 give 0.5; a zero move stays zero because Math.Sign is 0.
						if (this.isInitialMove && this.steppingEnabled && this.stepValue != 0f && Math.Abs(moveAmount) < Math.Abs(this.stepValue))
						{
							moveAmount = (float)Math.Sign(moveAmount) * Math.Abs(this.stepValue);
						}
						// Passes a step of zero when stepping is off. The accumulators are passed
						// by reference so partial moves carry over between calls.
						moveAmount = My3DUtil.ComputeIncreaseValue_Move(moveAmount, this.steppingEnabled ? this.stepValue : 0f, ref this.accumulatedMove, ref this.performedMove, ref this.lastScaleReading);
					}
					AbstractGraphicWindow.PresentTarget selectedPresentTarget = this.graphicWindow.selectedPresentTarget;
					Vector3 vEyePt = selectedPresentTarget.vEyePt;
					Vector3 vEyeLookAtPt = selectedPresentTarget.vEyeLookAtPt;
					// Removes the component of cursorDir that lies along the view direction,
					// leaving a direction in the screen plane.
					Vector3 b = vEyeLookAtPt - selectedPresentTarget.vEyePt;
					b.Normalize();
					cursorDir = My3DUtil.NormalizeVector3(cursorDir - Vector3.Dot(cursorDir, b) * b);
				}
				this.TotalExtrudeAmount += moveAmount;
				this.OnTotalExtrudeAmountChanged();
				if (!movedByGizmo)
				{
					// Only mouse moves update the on-screen value text.
					AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(this.TotalExtrudeAmount);
				}
				// Clears every group's snapAmount so that a snap from an earlier call does not
				// linger when this call finds none.
				foreach (object unitObj in this.ot)
				{
					foreach (object groupObj in ((BaseExtrudeOp.ExtrudeUnit)unitObj).extrudeGroups)
					{
						((BaseExtrudeOp.ExtrudeGroup)groupObj).snapAmount = null;
					}
				}
				bool snappingOn = this.SnapToVertex || this.SnapToEdgeMidPoint || this.SnapToEdge || this.SnapToFace || this.SnapToPolyCenter || this.SnapToSpline || this.SnapToPlane || this.SnapToGridPoint || this.SnapToGridLine;
				ReferenceVector3 referenceOutwardDir = null;
				// Snapping is tried only when there is no explicit target point and the move does
				// not follow a spline.
				if (targetPt == null && !alongSpline)
				{
					if (snappingOn)
					{
						try
						{
							// Collects the extruded vertices still in their component and excludes
							// them from snapping, so the cursor cannot snap onto the geometry
							// being moved. The exclusion is cleared on both the success and the
							// failure path.
							ArrayList arrayList = new ArrayList();
							foreach (object excludeUnitObj in this.ot)
							{
								foreach (BaseExtrudeOp.ExtrudeGroup extrudeGroup in ((BaseExtrudeOp.ExtrudeUnit)excludeUnitObj).extrudeGroups)
								{
									if (extrudeGroup.constructed)
									{
										foreach (Vertex vertex in extrudeGroup.extrudedVertexOriginalPositionTable.Keys)
										{
											if (BaseVertex.ContainedInComponent(vertex))
											{
												arrayList.Add(vertex);
											}
										}
									}
								}
							}
							this.modelDesigner.transformManager.SetExcludeSnappingObjectsFromVertices(arrayList);
							object snappedObject;
							// snapPt and referenceOutwardDir end up holding the same
							// ReferenceVector3 instance, which is later passed on as refSnapPt.
							this.snapPt = (referenceOutwardDir = this.modelDesigner.GetSnapPoint(false, (ReferenceVector3)null, (float)this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XCurrent, (float)this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YCurrent, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, (CharacterHolder)null, out snappedObject));
							this.modelDesigner.transformManager.ClearExcludeSnappingObjects_Old();
						}
						catch (Exception ex)
						{
							// Any exception while snapping is treated as no snap; the message box
							// appears only in debug mode.
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}
							referenceOutwardDir = null;
							this.snapPt = null;
							this.modelDesigner.transformManager.ClearExcludeSnappingObjects_Old();
						}
					}
					else
					{
						this.snapPt = null;
					}
					if (this.snapPt != null)
					{
						foreach (object snapUnitObj in this.ot)
						{
							foreach (BaseExtrudeOp.ExtrudeGroup extrudeGroup2 in ((BaseExtrudeOp.ExtrudeUnit)snapUnitObj).extrudeGroups)
							{
								if (extrudeGroup2.constructed)
								{
									// vCenter is the mean of the original positions of the
									// extruded vertices. For example, (0,0,0) and (2,0,0) give
									// (1,0,0).
									extrudeGroup2.vCenter = Vector3.Zero;
									foreach (Vertex vertex2 in extrudeGroup2.extrudedVertexOriginalPositionTable.Keys)
									{
										extrudeGroup2.vCenter += (Vector3)extrudeGroup2.extrudedVertexOriginalPositionTable[vertex2];
									}
									extrudeGroup2.vCenter *= 1f / (float)extrudeGroup2.extrudedVertexOriginalPositionTable.Keys.Count;
								}
							}
						}
						foreach (BaseExtrudeOp.ExtrudeUnit extrudeUnit in this.ot)
						{
							foreach (BaseExtrudeOp.ExtrudeGroup extrudeGroup3 in extrudeUnit.extrudeGroups)
							{
								if (extrudeGroup3.constructed)
								{
									// The snap point is moved into the component's local space
									// through the inverse combined transform. It is then measured
									// from the group center along the group normal, giving a
									// signed distance. Each constructed group overwrites
									// TotalExtrudeAmount, so the last one visited decides the
									// total.
									extrudeGroup3.snapAmount = new ReferenceFloat(Vector3.Dot(Vector3.TransformCoordinate(this.snapPt.v, Matrix.Invert(extrudeUnit.component.frame.CombinedTransformationMatrix)) - extrudeGroup3.vCenter, extrudeGroup3.vNormal));
									this.TotalExtrudeAmount = extrudeGroup3.snapAmount.f;
								}
							}
						}
					}
				}
				// Auto-weld reversal is checked only when snapping and conform mode are both off.
				if (this.AutoWeldEnabled && !snappingOn && !this.IsInConformMode)
				{
					if (movedByGizmo)
					{
						// The first gizmo move records a reference direction. Later, once the
						// summed move points against it (negative dot) and is longer than it, the
						// reference is turned to the new direction with its old length and a new
						// segment is created at distance 0.
						if (this.refGizmoDirMove == null)
						{
							this.refGizmoDirMove = new ReferenceVector3(this.gizmoDirMove);
						}
						else if (Vector3.Dot(this.refGizmoDirMove.v, this.gizmoDirMove) < 0f && this.gizmoDirMove.Length() > this.refGizmoDirMove.v.Length() && !this.IsInPushPullMode)
						{
							this.refGizmoDirMove = new ReferenceVector3(this.refGizmoDirMove.v.Length() * My3DUtil.NormalizeVector3(this.gizmoDirMove));
							this.CreateExtrusionOnSegmentCommandCore(this.SegmentUsed, 0f);
						}
					}
					else if (!this.IsInPushPullMode || !this.pushPullTransformLockReleased)
					{
						// The first mouse move records the total as a reference. Suppose the
						// reference is 2 and the total reaches -3: the sign has flipped and |-3| >
						// 2, so the reference becomes -2, a new segment is created and this move's
						// amount is dropped.
						if (this.refAutoWeldExtrudeAmount == null)
						{
							this.refAutoWeldExtrudeAmount = new ReferenceFloat(this.TotalExtrudeAmount);
						}
						else if (this.TotalExtrudeAmount * this.refAutoWeldExtrudeAmount.f < 0f && Math.Abs(this.TotalExtrudeAmount) > Math.Abs(this.refAutoWeldExtrudeAmount.f))
						{
							this.refAutoWeldExtrudeAmount.f = -this.refAutoWeldExtrudeAmount.f;
							this.CreateExtrusionOnSegmentCommandCore(this.SegmentUsed);
							moveAmount = 0f;
						}
					}
				}
				// Uses unit scales, no twist, no offset and no framing or scale matrices, and
				// passes the snap result as refSnapPt.
				this.MoveExtrudeGroup(moveAmount, cursorDir, targetPt, targetDirRef, maintainOriginalFacing, alongSpline, false, null, null, null, 1f, 1f, 0f, 0f, referenceOutwardDir);
				if (this.updateAllViews)
				{
					this.graphicWindow.UpdateAllViews();
				}
			}
			// Cleared on every call, so the first-step rounding above applies only once per drag.
			this.isInitialMove = false;
		}

		/// <summary>
		/// Converts a pixel drag into a world distance at the selection's depth. In perspective
		/// view, half the view height is depth × tan(22.5°), capped at 1000 × ObjectRadius. Depth
		/// 10 gives a half height of about 4.142, so 100 pixels on an 800-pixel-high buffer give 2
		/// × 4.142 × 100 / 800 ≈ 1.036. Orthographic view uses 2 / M22 as the view height instead.
		/// The result is divided by the 2D zoom scale, and without a mesh object it returns 0.
		/// </summary>
		protected float ComputeExtrudeAmountFromMouseMove(float cursorMove)
		{
			if (this.modelDesigner.characterCurrent != null && this.modelDesigner.characterCurrent.isMeshObject)
			{
				AbstractGraphicWindow.PresentTarget selectedPresentTarget = this.graphicWindow.selectedPresentTarget;
				Vector3 vEyePt = selectedPresentTarget.vEyePt;
				Vector3 vEyeLookAtPt = selectedPresentTarget.vEyeLookAtPt;
				Vector3 b = vEyeLookAtPt - selectedPresentTarget.vEyePt;
				b.Normalize();
				Vector3 v = this.selectionCenter - vEyePt;
				// If the selection center lies outside the clipping planes, the depth is measured
				// to the look-at point instead.
				if (!selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(this.selectionCenter))
				{
					v = vEyeLookAtPt - vEyePt;
				}
				float halfViewHeight = Math.Abs(Vector3.Dot(b, v)) * (float)Math.Tan((double)Geometry.DegreeToRadian(22.5f));
				halfViewHeight = Math.Max(0f * this.modelDesigner.characterCurrent.CharacterObject.ObjectRadius, halfViewHeight);
				halfViewHeight = Math.Min(1000f * this.modelDesigner.characterCurrent.CharacterObject.ObjectRadius, halfViewHeight);
				float amount = 2f * halfViewHeight * cursorMove / (float)this.graphicWindow.selectedPresentTarget.backBufferHeight;
				if (this.graphicWindow.selectedPresentTarget.orthographicView)
				{
					amount = 2f / (float)this.graphicWindow.selectedPresentTarget.matProjOriginal.M22 * cursorMove / (float)this.graphicWindow.selectedPresentTarget.backBufferHeight;
				}
				return amount / this.graphicWindow.SelectedPresentTarget.Get2DZoomScale();
			}
			return 0f;
		}

		/// <summary>
		/// Returns false only when symmetry is on, the component has an axis, the vertex lies on a
		/// side (not none or center), and the unit selected polygons on the opposite side. For
		/// example, a positive vertex returns false when negative polygons were selected. All other
		/// cases return true.
		/// </summary>
		private bool IsVertexOnEditingSymmetrySide(Vertex v, BaseExtrudeOp.ExtrudeUnit u)
		{
			if (this.modelDesigner.IsSymmetryFlagOn && u.component.symmetryAxis > -1 && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
			{
				if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
				{
					if (u.hasSelectedNegativePoly)
					{
						return false;
					}
				}
				else if (u.hasSelectedPositivePoly)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Shorthand overload that passes no auto spline following, no framing or scale matrices
		/// and no snap point.
		/// </summary>
		protected void MoveExtrudeGroup(float amount, Vector3 cursorDir, ReferenceVector3 targetPtRef, ReferenceVector3 targetDirRef, bool maintainOriginalFacing, bool alongSpline, ReferenceVector3 vOffsetRef, float globalScale, float localScale, float globalTwist, float localTwist)
		{
			this.MoveExtrudeGroup(amount, cursorDir, targetPtRef, targetDirRef, maintainOriginalFacing, alongSpline, false, vOffsetRef, null, null, globalScale, localScale, globalTwist, localTwist, null);
		}

		protected void MoveExtrudeGroup(float amount, Vector3 cursorDir, ReferenceVector3 targetPtRef, ReferenceVector3 targetDirRef, bool maintainOriginalFacing, bool alongSpline, bool autoAlongSpline, ReferenceVector3 vOffsetRef, ReferenceMatrix refMatFramed, ReferenceMatrix refMatScale, float globalScale, float localScale, float globalTwist, float localTwist, ReferenceVector3 refSnapPt)
		{
			// Catches anything that still escapes the core wrapper, including a failure during its
			// own rollback, and shows it only in debug mode.
			try
			{
				this.MoveExtrudeGroup_Core(amount, cursorDir, targetPtRef, targetDirRef, maintainOriginalFacing, alongSpline, autoAlongSpline, vOffsetRef, refMatFramed, refMatScale, globalScale, localScale, globalTwist, localTwist, refSnapPt, true);
			}
			catch (Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}

		/// <summary>
		/// Forwards canWeld to the inner core. On any failure, if units exist and a temporary undo
		/// record is held, it restores the selection, clears the units, drops the pending cue and
		/// flags the selection as changed. Otherwise the exception is silently dropped.
		/// </summary>
		protected void MoveExtrudeGroup_Core(float amount, Vector3 cursorDir, ReferenceVector3 targetPtRef, ReferenceVector3 targetDirRef, bool maintainOriginalFacing, bool alongSpline, bool autoAlongSpline, ReferenceVector3 vOffsetRef, ReferenceMatrix refMatFramed, ReferenceMatrix refMatScale, float globalScale, float localScale, float globalTwist, float localTwist, ReferenceVector3 refSnapPt, bool canWeld)
		{
			try
			{
				this.MoveExtrudeGroup_Core_Core(amount, cursorDir, targetPtRef, targetDirRef, maintainOriginalFacing, alongSpline, autoAlongSpline, vOffsetRef, refMatFramed, refMatScale, globalScale, localScale, globalTwist, localTwist, refSnapPt, canWeld);
			}
			catch (Exception)
			{
				if (this.ot != null && this.ot.Count > 0 && this.modelDesigner.undoRedoManager.HasTemperaryRecord)
				{
					this.modelDesigner.undoRedoManager.RecoverFromSelectionRecord();
					this.ClearExtrudeUnitsArray();
					this.moveExtrudeGroupCueInfo = null;
					this.modelDesigner.changeFlags.selectionChanged = true;
				}
			}
		}

	}
}
