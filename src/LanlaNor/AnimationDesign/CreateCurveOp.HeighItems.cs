/*
 * Supports drag edits in the circle-bezier curve tool. Height items move a point along the
 * direction from the midpoint of its two neighbours toward a computed circle point. Chamfer items
 * slide two points along their directions and offset a middle point. An undo/redo manager keeps
 * snapshots of the spline. Every Move offsets from positions captured when its item was built, so
 * CreateHeighItems must run before MoveHeightItems. Undo history is kept locally for a new curve
 * and passed to the designer's manager when an existing spline is being modified.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class CreateCurveOp : BaseModelingOperation
	{
		public static int maxCBPts = 20000;
		/// <summary>
		/// A static initializer reads My3DUtil.GUIScale once, so later changes to that scale are
		/// not reflected here.
		/// </summary>
		public static float iniConvertSize = My3DUtil.GUIScale * 8f;

		#region heighItems

		/// <summary>
		/// Rebuilds heightItems from scratch for the given points. It collects, per point, a circle
		/// point and the two neighbours framing it, then keeps only the points whose direction to
		/// that circle point is non-zero.
		/// </summary>
		private void CreateHeighItems(ArrayList cps)
		{
			if (curve == null)
				return;

			heightItems.Clear();
		
			ArrayList prevCPs = new ArrayList();
			ArrayList nextCPs = new ArrayList();
			ArrayList centers = new ArrayList();

			foreach(CBCurvePoint cp in cps)
			{
				// For a full-circle curve only the control point among the first three curve
				// points yields an entry; other points in cps add nothing.
				if (curve.IsCBFullCircleCurve)
				{
					if (cp.isControlPt) // use handle, so only one "heighItems" is produced
					{
						CBCurvePoint p1 = (CBCurvePoint) curve.curveCBPts[0];
						CBCurvePoint p2 = (CBCurvePoint) curve.curveCBPts[1];
						CBCurvePoint p3 = (CBCurvePoint) curve.curveCBPts[2];
						// After the swap p3 is the control point when it sat at index 1, and p2 is
						// the other one.
						if (p2.isControlPt)
						{
							CBCurvePoint z = p2;
							p2 = p3;
							p3 = z;
						}
						if (cp == p3) 
						{
							Vector3 dir = My3DUtil.NormalizeVector3(p1.vPos - p2.vPos);
							// p0 is the foot of p3 projected onto the line through p2 along the
							// direction toward p1.
							Vector3 p0 = p2.vPos + Vector3.Dot(p3.vPos - p2.vPos, dir) * dir;
					
							if (Vector3.Dot(p0 - p2.vPos, p1.vPos - p2.vPos) > 0f)
							{
								float LP1P2 = (p1.vPos - p2.vPos).Length();
								float LP0P2 = (p0 - p2.vPos).Length();
								// Example: |p1−p2| = 10 and the projection lies 8 along it, on
								// p1's side; 8 > 7.5, so p1 is replaced by a new point at 2·p1−p2,
								// 20 from p2. This new point is not part of curveCBPts.
								if (LP0P2 > 0.75f * LP1P2)
								{
									p1 = new CBCurvePoint(p1.vPos + p1.vPos - p2.vPos, false, false);
								}
							}

							ReferenceVector3 ppCenter = CBCurveUnit.GetCirclePointFromArcHeight(p1, p3, p2, -1f);
							centers.Add(ppCenter);
							prevCPs.Add(p1);
							nextCPs.Add(p2);
						}
					}
				}
				else
				{
					ReferenceVector3 pp;
					CBCurvePoint p1, p2;
					SetCBCirclePointBaseOnArcHeight(cp, -1f, out pp, out p1, out p2);
					centers.Add(pp);
					prevCPs.Add(p1);
					nextCPs.Add(p2);
				}
			}

			// Items are built only when every point in cps produced an entry. In full-circle mode
			// that means cps held just that control point.
			if (cps.Count == centers.Count)
			{
				for (int i = 0; i < cps.Count; i ++)
				{
					CBCurvePoint p = (CBCurvePoint) cps[i];
					ReferenceVector3 pp = (ReferenceVector3) centers[i];
					CBCurvePoint p1 = (CBCurvePoint) prevCPs[i];
					CBCurvePoint p2 = (CBCurvePoint) nextCPs[i];
					if (p1 != null && p2 != null)
					{
						// The point is first reset to the midpoint of its neighbours, and that
						// midpoint becomes the item's origin for every later Move.
						p.vPos = 0.5f * (p1.vPos + p2.vPos);
						if (pp != null)
						{
							Vector3 dir = My3DUtil.NormalizeVector3(pp.v - p.vPos);
							// A zero direction, where the circle point coincides with the
							// midpoint, leaves the point reset but gives it no item.
							if (dir != Vector3.Zero)
							{
								heightItems.Add(new HeighItem(p, p.vPos, dir, p1, p2));
							}
						}
					}
				}
				BuildCBCurveUnits();
			}
		
			// Set even when no item was added, but not when curve is null, because of the early
			// return.
			modelDesigner.changeFlags.selectionChanged = true;
		}

		/// <summary>
		/// val is an absolute offset from the captured origins, not an increment. The units are
		/// rebuilt only when there is at least one item.
		/// </summary>
		private void MoveHeightItems(float val)
		{
			if (heightItems.Count > 0)
			{
				foreach(HeighItem item in heightItems)
				{
					item.Move(val);
				}
				BuildCBCurveUnits();
			}
		}

		class HeighItem
		{
			public CBCurvePoint cp;
			public Vector3 vPosOriginal;
			Vector3 dir;
			public CBCurvePoint cpPrev;
			public Vector3 vPosOriginalPrev;
			public CBCurvePoint cpNext;
			public Vector3 vPosOriginalNext;

			/// <summary>
			/// Neighbours move with the point only while this is true and Ctrl is held.
			/// </summary>
			public bool newPointsAdded = false;
		
			/// <summary>
			/// True only for items built with the five-argument constructor, which always receives
			/// neighbours there.
			/// </summary>
			public bool IsCircleType
			{
				get
				{
					return cpPrev != null;
				}
			}

			public HeighItem(CBCurvePoint cp, Vector3 vPosOriginal, Vector3 dir)
			{
				this.cp = cp;
				this.vPosOriginal = vPosOriginal;
				this.dir = dir;
			}

			public HeighItem(CBCurvePoint cp, Vector3 vPosOriginal, Vector3 dir, CBCurvePoint cpPrev, CBCurvePoint cpNext)
			{
				this.cp = cp;
				this.vPosOriginal = vPosOriginal;
				this.dir = dir;
				this.cpPrev = cpPrev;
				this.cpNext = cpNext;
				// Neighbour positions are captured here, so both neighbours must be non-null.
				vPosOriginalPrev = cpPrev.vPos;
				vPosOriginalNext = cpNext.vPos;
			}


			public void Move(float val)
			{
				cp.vPos = vPosOriginal + val * dir;
				// Ctrl is read on each call. If it is released mid-drag, the neighbours keep their
				// last moved positions.
				if (newPointsAdded && (Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					cpPrev.vPos = vPosOriginalPrev + val * dir;
					cpNext.vPos = vPosOriginalNext + val * dir;
				}
			}
		}

		#endregion
		
		#region chamfer dragging

		/// <summary>
		/// Slides cpA and cpB along their own directions and shifts cpM along dirM, all from
		/// positions captured at construction.
		/// </summary>
		class ChamferItem
		{
			const float MinAnglePt = 1;
			const float MinAngleCircle = 15;

			public CBCurvePoint cpAOriginal;
			public CBCurvePoint cpBOriginal;

			public CBCurvePoint cpATarget;
			public CBCurvePoint cpBTarget;

			public CBCurvePoint cpA;
			public CBCurvePoint cpB;
			public CBCurvePoint cpM;

			Vector3 dirA;
			Vector3 dirB;
			Vector3 dirM;

			Vector3 vPosA;
			Vector3 vPosB;
			Vector3 vPosM;

			float angle;

			public float maxMoveA;
			public float maxMoveB;

			public ChamferItem(CBCurvePoint cpAOriginal, CBCurvePoint cpBOriginal, CBCurvePoint cpA, CBCurvePoint cpB, CBCurvePoint cpM, Vector3 dirA, Vector3 dirB, Vector3 dirM, float angle)
			{
				this.cpAOriginal = cpAOriginal;
				this.cpBOriginal = cpBOriginal;
				this.cpA = cpA;
				this.cpB = cpB;
				this.cpM = cpM;
				this.dirA = dirA;
				this.dirB = dirB;
				this.dirM = dirM;
				this.angle = angle;
				this.vPosA = cpA.vPos;
				this.vPosB = cpB.vPos;
				this.vPosM = cpM.vPos;

				// The movement limit is each working point's distance from its original at
				// construction time.
				maxMoveA = (cpA.vPos - cpAOriginal.vPos).Length();
				maxMoveB = (cpB.vPos - cpBOriginal.vPos).Length();
			}


			public void Move(float val)
			{
				// Example: maxMoveA = 4 with cpATarget set gives 2, and maxMoveB = 3 with no
				// target gives 3. A requested val of 5 is then clamped to 2.
				float maxA = (cpATarget != null ? 0.5f : 1f) * maxMoveA;
				float maxB = (cpBTarget != null ? 0.5f : 1f) * maxMoveB;

				val = Math.Min(val, Math.Min(maxA, maxB));

				cpA.vPos = vPosA + val * dirA;
				cpB.vPos = vPosB + val * dirB;
				// angle is in radians and is compared against 1° and 165°.
				if (angle > Geometry.DegreeToRadian(MinAnglePt) && angle < Geometry.DegreeToRadian(180 - MinAngleCircle))
				{
					// Example: angle 90°, val 2 gives l2 = 2·tan45° = 2 and l1 = 2/cos45° ≈ 2.828.
					// cpM therefore moves ≈ 0.828 along dirM.
					float l2 =  val * (float) Math.Tan(0.5f * angle);
					float l1 = val / (float) Math.Cos(0.5f * angle);

					cpM.vPos = vPosM + (l1 - l2) * dirM;
				}
				else
				{
					cpM.vPos = vPosM;
				}		
			}
		}

		#endregion


		#region update cursor info

		/// <summary>
		/// Holds per-update cursor state. The constructor sets only the snap fields; the rest are
		/// filled in by callers.
		/// </summary>
		class UpdateCueInfo
		{
			public bool snapedToObjectItem;
			public ReferenceVector3 snapPt;
			public CharacterHolder character;
			public CurveCharacter curveCharacter;
			public Curve curve;
		
			public CubicPoint capturedPt;
			public CBCurvePoint capturedPtCB;
			public int capturedPtIndex;
			public bool inHandleHighLighted;
			public bool outHandleHighLighted;
			public Vector3 vPosition;
			public Vector3 inTangent;
			public Vector3 outTangent;

			public UpdateCueInfo(ReferenceVector3 snapPt, bool snapedToObjectItem)
			{
				this.snapPt = snapPt;
				this.snapedToObjectItem = snapedToObjectItem;
			}
		}

		#endregion


		#region undo/redo

		class UndoRedoManager
		{
			CreateCurveOp op;

			/// <summary>
			/// A snapshot of one curve: lineList, the enclosed flag, point clones, the indices of
			/// the selected circle-bezier points, and each circle-bezier point as a clone paired
			/// with its live object.
			/// </summary>
			class SplineRecord
			{
				CreateCurveOp op;
				ArrayList points = new ArrayList();
				ArrayList selectedCBPtIndices = new ArrayList();
				bool lineList;
				bool isEnclosed;
				ArrayList curvePts;
				ArrayList curvePts_Original;

				public SplineRecord(CreateCurveOp op, CurveCharacter character)
				{
					this.op = op;
					Curve curve = (Curve) character.curves[0];
					this.lineList = character.lineList;
					this.isEnclosed = curve.IsEnclosed;

					foreach(CBCurvePoint cp in op.selectedCBPts)
					{
						// IndexOf gives −1 for a point not in the curve; Apply skips such indices.
						this.selectedCBPtIndices.Add(op.curve.curveCBPts.IndexOf(cp)); // only store the indicies
					}

					ArrayList pts = CurveCharacter.GetCurvePts(character, 0);
					for(int i = 0; i < pts.Count; i++)
					{
						CubicPoint curvePt = (CubicPoint) pts[i];
						points.Add(curvePt.Clone());
					}

					// circle bezier
					if (curve.curveCBPts != null)
					{
						curvePts = new ArrayList();
						curvePts_Original = new ArrayList();

						foreach(CBCurvePoint p in curve.curveCBPts)
						{
							curvePts.Add(p.Clone());
							// The live object is kept so Apply can write values back into the same
							// instances rather than swapping in new ones.
							curvePts_Original.Add(p);
						}
					}
				}

				/// <summary>
				/// Calling this on a snapshot with no points throws ArgumentOutOfRangeException.
				/// </summary>
				public void RemoveLastPoint()
				{
					points.RemoveAt(points.Count - 1);
				}

				/// <summary>
				/// Captures the current state, which replaces this record in the key list just
				/// before this record is applied, so the step can be reversed.
				/// </summary>
				public SplineRecord CreateOppositeRecord(CurveCharacter character)
				{
					SplineRecord opposite = new SplineRecord(op, character);
					return opposite;
				}
			
				public void Apply(CurveCharacter character)
				{
					Curve curve = (Curve) character.curves[0];

					curve.lastPointIsTemperary = false; // temperary pt might have been replaced by a normal pt, so it is necessary!
					
					character.lineList = this.lineList;
					curve.isEnclosed = this.isEnclosed;
					curve.points = this.points;

					// circle bezier
					if (curvePts != null)
					{
						curve.curveCBPts = new ArrayList();

						for (int i = 0; i < this.curvePts.Count; i ++)
						{
							CBCurvePoint pSrc = (CBCurvePoint) curvePts[i];
							CBCurvePoint p = (CBCurvePoint) curvePts_Original[i];

							// Copying into the original instances lets other references to these
							// points see the restored values.
							pSrc.CopyTo(p);

							curve.curveCBPts.Add(p);
						}

						Curve.BuildCBCurveUnits(character, curve);
						
						// restore selection
						op.ClearSelectedCBPts();
						// Selection is restored by index, so indices outside the rebuilt list are
						// dropped.
						foreach(int ci in selectedCBPtIndices)
						{
							if (ci > -1 && ci < op.curve.curveCBPts.Count)
								op.AddSelectedCBPt((CBCurvePoint)op.curve.curveCBPts[ci]);	
						}
					}
					else
					{
						CurveCharacter.SetupCurveSegment(character, 0);
					}

					// Keeps the closed checkbox in step with the restored enclosed flag.
					if (op.IsInCircleBezierMode)
						op.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked = curve.isEnclosed;
				}
			}

			/// <summary>
			/// position is the index of the newest undoable record, and −1 means nothing can be
			/// undone. Slots after it hold redo states.
			/// </summary>
			ArrayList keys = new ArrayList();
			int position = -1;

			SplineRecord recordTemporary;

			public UndoRedoManager(CreateCurveOp op)
			{
				this.op = op;
			}

			public void Clear()
			{
				keys.Clear();
				position = -1;
			}

			/// <summary>A resumed spline's steps are the designer's; a new curve's are its keys up to (after) position.</summary>
			public bool CanUndo { get { return op.modifyingExistingSpline || position > -1; } }

			public bool CanRedo { get { return op.modifyingExistingSpline || position < keys.Count - 1; } }
	
			/// <summary>
			/// For an existing spline this only marks the character modified; the snapshot is taken
			/// only for a new curve.
			/// </summary>
			public void CreateTemporaryRecord()
			{
				if (op.character != null)
				{
					if (op.modifyingExistingSpline)
					{
						op.character.modified = true;
					}

					if (!op.modifyingExistingSpline)
					{
						CurveCharacter character = op.curveCharacter;
						recordTemporary = new SplineRecord(op, character);
					}
				}
			}

			/// <summary>
			/// Example: with 5 keys and position 2, keys 3 and 4 are dropped, the new snapshot
			/// becomes key 3, and position becomes 3.
			/// </summary>
			public void AddRecord()
			{
				if (op.character != null)
				{
					if (op.modifyingExistingSpline)
					{
						op.character.modified = true;
					}

					if (op.modifyingExistingSpline)
					{
						op.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Modify spline", op.character, true);
						op.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					}
					else
					{
						CurveCharacter character = op.curveCharacter;
						SplineRecord record = new SplineRecord(op, character);
						ArrayList keysNew = new ArrayList();
						ArrayList keysRest = new ArrayList();
						for(int i = 0; i < keys.Count; i ++)
						{
							if (i <= position)
								keysNew.Add(keys[i]);
							else
								keysRest.Add(keys[i]);
						}
						keysNew.Add(record);
						keys = keysNew;
						position = keys.Count - 1;	
					}
				}
			}

			/// <summary>
			/// Swaps the record at position with a snapshot of the current state, applies the old
			/// record, and steps back. A later Redo at that slot then restores the state undone
			/// here.
			/// </summary>
			public void Undo()
			{
				if (op.character != null)
				{
					if (op.modifyingExistingSpline)
					{
						CurveCharacter character = op.curveCharacter;
						op.modelDesigner.undoRedoManager.Undo();
						op.modelDesigner.changeFlags.selectionChanged = true;
					}
					else
					{
						CurveCharacter character = op.curveCharacter;
						try
						{
							if (keys.Count > 0 && position > - 1)
							{
								SplineRecord record = (SplineRecord) keys[position];
								SplineRecord recordOpposite = record.CreateOppositeRecord(character);
								keys[position] = recordOpposite;
								record.Apply(character);
								position --;
							}
						}
						catch (Exception e)
						{
							if (AbstractGraphicWindow.DebugingStatic)
								MessageBox.Show(e.ToString());
						}
					}


					op.modelDesigner.changeFlags.selectionChanged = true;
					op.graphicWindow.UpdateAllViews();
				}
			}

			/// <summary>
			/// Mirrors Undo one slot ahead. For an existing spline it returns early, so the view
			/// refresh below is skipped.
			/// </summary>
			public void Redo()
			{
				if (op.character != null)
				{
					if (op.modifyingExistingSpline)
					{
						CurveCharacter character = op.curveCharacter;
						op.modelDesigner.undoRedoManager.Redo();
						op.modelDesigner.changeFlags.selectionChanged = true;
						return;
					}
					else
					{
						CurveCharacter character = op.curveCharacter;
						try
						{
							if (keys.Count > 0 && position < keys.Count - 1)
							{
								SplineRecord record = (SplineRecord) keys[position + 1];					
								SplineRecord recordOpposite = record.CreateOppositeRecord(character);
								keys[position + 1] = recordOpposite;
								record.Apply(character);
								position ++;
							}
						}
						catch(Exception)
						{}
					}
					
					
					op.modelDesigner.changeFlags.selectionChanged = true;
					op.graphicWindow.UpdateAllViews();
				}
			}

			internal void UnconfirmTemperaryKey()
			{
				recordTemporary = null;
			}


			/// <summary>
			/// Appends the pending snapshot after position, dropping any redo tail. recordTemporary
			/// is left set afterwards.
			/// </summary>
			internal void ConfirmTemperaryKey()
			{
				if (recordTemporary != null)
				{
					ArrayList keysNew = new ArrayList();
					ArrayList keysRest = new ArrayList();
					for(int i = 0; i < keys.Count; i ++)
					{
						if (i <= position)
							keysNew.Add(keys[i]);
						else
							keysRest.Add(keys[i]);
					}
					keysNew.Add(recordTemporary);
					keys = keysNew;
					position = keys.Count - 1;	
				}
			}
	

		}

		#endregion

	}
}
