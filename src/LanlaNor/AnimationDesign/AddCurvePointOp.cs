/*
 * Lets the user extend an open spline one vertex at a time, close it by clicking its first vertex,
 * or reopen a closed spline. Bezier-style handles can be placed with the middle or right button.
 * While the mouse moves with no button held, a temporary last point follows the snapped cursor. A
 * left click turns that preview into a permanent vertex, and leaving the window, undo/redo or
 * exiting removes it. All edits go to curves[0] of the current character through static
 * CurveCharacter helpers, with snapping done by ModelDesigner and CreateCurveOp, and each edit is
 * wrapped in an undo key that is then confirmed or unconfirmed. The mouse handlers share cpStart
 * (where the current drawing run began), the last created vertex for drag-to-set tangents, and the
 * snap points that Render draws; Begin sets flags on existing points that OnExit clears again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
namespace LanlaNor.AnimationDesign
{

	/// <summary>
	/// Modeling operation bound to the add-curve-point checkbox and settings panel. Its private
	/// properties are re-evaluated on every access, so when CharacterCurrent changes (as Begin may
	/// do), character, curveCharacter and curve follow it at once.
	/// </summary>
	public class AddCurvePointOp : BaseModelingOperation
	{
		// Config
		#region Config
		private bool VHConstrained { get { return modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
		/// <summary>
		/// Modifier combinations select the cursor constraint in OnMouseMove: Shift alone is
		/// VHConstrained, Ctrl alone is StepConstrained, and Shift+Ctrl is StepConstrained2. Alt
		/// disables all three.
		/// </summary>
		private bool StepConstrained { get { return modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
		private bool StepConstrained2 { get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
		/// <summary>
		/// Backed directly by the panel checkbox. When true, newly previewed and closed vertices
		/// get isLineSegment set and a zero out tangent instead of a smooth one.
		/// </summary>
		public bool IsLineType
		{
			get { return modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxLineList.Checked; }
			set { modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxLineList.Checked = value; }
		}
		/// <summary>
		/// Does nothing unless a visible curve character is current. Otherwise it flips lineList
		/// and rebuilds segment data for curve 0 so the change shows at once.
		/// </summary>
		public void ToggleSplineType()
		{
			if (curveCharacter != null)
			{
				curveCharacter.lineList = !curveCharacter.lineList;
				CurveCharacter.SetupCurveSegment(curveCharacter, 0);
			}
		}
		/// <summary>
		/// Returns the current character only when it is a plain editable spline: not a mesh
		/// object, not a CB curve and without curve break points. Otherwise it returns null, and
		/// every operation in this class then does nothing.
		/// </summary>
		private CharacterHolder character
		{
			get
			{
				if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.IsCBCurve && !modelDesigner.characterCurrent.HasCurveBreakPoints)
					return modelDesigner.CharacterCurrent;
				else
					return null;
			}
		}
		/// <summary>
		/// Casts CharacterObject to CurveCharacter without a type check and returns null when the
		/// curve is hidden, so hidden splines cannot be edited by this operation.
		/// </summary>
		private CurveCharacter curveCharacter
		{
			get
			{
				if (character != null && ((CurveCharacter)character.CharacterObject).curveVisible)
					return (CurveCharacter)character.CharacterObject;
				else
					return null;
			}
		}
		/// <summary>
		/// Only the first curve of the character is ever edited; null when the character holds no
		/// curves.
		/// </summary>
		private Curve curve
		{
			get
			{
				if (curveCharacter != null && curveCharacter.curves.Count > 0)
					return (Curve)curveCharacter.curves[0];
				else
					return null;
			}
		}
		/// <summary>
		/// The snap switches mirror the shared snapping manager. The exception is SnapToPlane,
		/// which is fixed to true, so modelDesigner.GetSnapPoint may always fall back to a plane
		/// hit.
		/// </summary>
		public override bool RadialMenuDisabled { get { return true; } }
		public override bool ShowSplineVertex { get { return true; } }
		public override bool SnapToVertex { get { return modelDesigner.snappingManager.SnapToVertex; } }
		public override bool SnapToEdgeMidPoint { get { return modelDesigner.snappingManager.SnapToEdgeMidPoint; } }
		public override bool SnapToEdge { get { return modelDesigner.snappingManager.SnapToEdge; } }
		public override bool SnapToFace { get { return modelDesigner.snappingManager.SnapToFace; } }
		public override bool SnapToPolyCenter { get { return modelDesigner.snappingManager.SnapToPolyCenter; } }
		public override bool SnapToSpline { get { return modelDesigner.snappingManager.SnapToSpline; } }
		public override bool SnapToPlane { get { return true; } }
		public override bool SnapToGridPoint { get { return modelDesigner.snappingManager.SnapToGridPoint; } }
		public override bool SnapToGridLine { get { return modelDesigner.snappingManager.SnapToGridLine; } }
		public override bool SnapToObject { get { return modelDesigner.snappingManager.SnapToObject; } }
		public override bool SnapToMesh { get { return modelDesigner.snappingManager.SnapToMesh; } }
		private int cpStart = -1; //the index of the point that was clicked by the user to the start a new subcurve
		/// <summary>
		/// Out tangent of the vertex at cpStart, captured when cpStart is first set in OnMouseMove
		/// and written back onto that vertex while the preview segment from it is rebuilt.
		/// </summary>
		private Vector3 cpStartOutTangent;
		/// <summary>
		/// Scale between a handle offset and a tangent: tangent = K * (ctrlPt - vPos). tangentK is
		/// used when a vertex has both handles, tangentK2 when only ctrlPtA is set. With ctrlPtA
		/// one unit along X and no ctrlPtB, outTangent becomes (1.662, 0, 0).
		/// </summary>
		private float tangentK = 2.0055f;
		private float tangentK2 = 1.662f;
		/// <summary>
		/// Vertex created by the last left click. While the left button stays down, dragging sets
		/// its tangents; OnMouseUp clears it.
		/// </summary>
		private CubicPoint lastCreatedCubicPt;
		/// <summary>
		/// Screen position of that click; the drag only takes effect once the cursor has moved far
		/// enough from it.
		/// </summary>
		private System.Drawing.Point lastCreatedCubicPtMousePt;
		/// <summary>
		/// Latches true once the drag threshold is exceeded, so later small movements keep
		/// adjusting, and Render then shows the tangent overlay.
		/// </summary>
		private bool lastCreatedCubicPtMousePtPassed;
		/// <summary>
		/// ARGB colour of the dashed lines drawn from handles to vertices.
		/// </summary>
		private int handleNormalColor = Color.GreenYellow.ToArgb();
		/// <summary>
		/// Set in OnMouseMove when the hovered vertex is index 0. A left click then asks whether to
		/// close the spline instead of adding a vertex.
		/// </summary>
		private bool cursorFallInFirstPoint;
		/// <summary>
		/// Snapped cursor point from the last mouse move; refSnapPt2 is the constraint centre snap.
		/// Render draws both when they are non-null.
		/// </summary>
		private ReferenceVector3 refSnapPt;
		private ReferenceVector3 refSnapPt2;
		/// <summary>
		/// In channel mode the first mouse move uses real-time snap detection and later moves do
		/// not; SetAsChannelOperation resets this.
		/// </summary>
		private bool firstSnapPtDetectedOnChannelOperation;
		/// <summary>
		/// Screen tangent points for the drag overlay. After RenderCore runs, the contents of the
		/// _Temp list replace this one.
		/// </summary>
		private ArrayList scrTangentPoints = new ArrayList();
		private ArrayList scrTangentPoints_Temp = new ArrayList();
		#endregion
		// Initialize
		public AddCurvePointOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxAddCurvePoint, modelDesigner.mainForm.vertexModControl.addCurvePointCtrl)
		{
			helpKeyString = @"Topics\Modeling\Vertex Section\Spline Vertex\Add Spline Vertex.htm";
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.gbxMain;
			// Keeps item selection from being changed by other operations while this one is
			// active.
			itemSelectionOpLocked = true;
			// Keeps ModelDesigner.AutoDepthInSplineCreation in step with the checkbox;
			// GetSnapPoint reads that setting to decide whether to lock depth.
			modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxAutoDepthInSplineCreation.CheckedChanged += new System.EventHandler(cbxAutoDepthInSplineCreation_CheckedChanged);
		}

		private void cbxAutoDepthInSplineCreation_CheckedChanged(object sender, System.EventArgs e)
		{
			modelDesigner.AutoDepthInSplineCreation = modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxAutoDepthInSplineCreation.Checked;
		}
		// Entrance and Exit
		public override ArrayList GetOperationCueStrs()
		{
			// Hint strings that match OnMouseDown: middle button or Ctrl+Alt+left sets ctrlPtB
			// (single tangent), right button sets ctrlPtA (double tangent).
			return new ArrayList() { "Single tangent<>MMB LMB+Ctrl+Alt", "Double tangent<>RMB" };
		}
		/// <summary>
		/// The preview point is removed first, so undo and redo act on the curve without it.
		/// </summary>
		public override void BeforeUndoRedo()
		{
			RemoveTemporaryPoint();
			base.BeforeUndoRedo();
		}
		/// <summary>
		/// Syncs the checkbox and makes sure an open curve is current. If the current curve is
		/// absent or closed, the first selected editable spline whose curve 0 is open becomes
		/// current, and the previously current holder is marked Selected so it stays in the
		/// selection.
		/// </summary>
		public override void Begin()
		{
			modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxAutoDepthInSplineCreation.Checked = modelDesigner.AutoDepthInSplineCreation;

			if (curve == null || curve.isEnclosed)
			{
				foreach (CharacterHolder characterHolder in modelDesigner.AllSelectedEditableSplineCharacters)
				{
					if (!characterHolder.isMeshObject && !characterHolder.IsCBCurve && !characterHolder.HasCurveBreakPoints && !((Curve)((CurveCharacter)characterHolder.character).curves[0]).isEnclosed)
					{
						CharacterHolder oldCurChar = modelDesigner.CharacterCurrent;
						modelDesigner.CharacterCurrent = characterHolder;
						if (oldCurChar != null)
						{
							oldCurChar.Selected = true;
						}
						break;
					}
				}
			}
			// A new drawing run starts here; cpStart is picked up again by the next preview.
			cpStart = -1;
			refSnapPt = null;
			// Marking every existing vertex as tangentCustomized makes OnMouseMove and
			// RemoveTemporaryPoint restore their saved tangents instead of recomputing them.
			// OnExit clears the flag again.
			if (curve != null)
				foreach (CubicPoint p in curve.points)
					p.tangentCustomized = true;
			base.Begin();
		}
		/// <summary>
		/// Drops the cached overlay points before the shared exit cleanup runs.
		/// </summary>
		public override void Exit()
		{
			scrTangentPoints.Clear();
			scrTangentPoints_Temp.Clear();

			OnExit();

			base.Exit();
		}
		/// <summary>
		/// Shared cleanup for normal and channel exits. It discards any pending undo key and
		/// removes the preview point. It then resets the per-point drawing state, including the
		/// ctrlPtA/ctrlPtB handles, which only exist while this operation runs. Profile data is
		/// recomputed afterwards so the character reflects the final curve.
		/// </summary>
		private void OnExit()
		{
			lastCreatedCubicPt = null;
			refSnapPt = null;
			refSnapPt2 = null;

			AbstractGraphicWindow.strTransformationValueDisplay = null;
			cpStart = -1;
			modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
			if (curveCharacter != null)
			{
				RemoveTemporaryPoint();
				foreach (CubicPoint b in ((Curve)curveCharacter.curves[0]).points)
				{
					b.snappedToSplineVertex = false;
					b.ctrlPtA = null;
					b.ctrlPtB = null;
					b.isLineSegment = false;
					b.tangentCustomized = false;
				}
				character.ComputeProfileData();
				graphicWindow.UpdateAllViews();
			}
		}
		/// <summary>
		/// Resets the run state so the first move in channel mode uses real-time snapping.
		/// </summary>
		public override void SetAsChannelOperation()
		{
			firstSnapPtDetectedOnChannelOperation = false;
			cpStart = -1;
			refSnapPt = null;
			base.SetAsChannelOperation();
		}
		/// <summary>
		/// Same cleanup as Exit, but without clearing the overlay lists.
		/// </summary>
		public override void ExitChannelOperation()
		{
			OnExit();
			base.ExitChannelOperation();
		}
		// Render
		private bool ShowTangents
		{
			get
			{
				// Fixed to false, so Render shows the tangent overlay only after a drag has passed
				// the threshold.
				return false;
			}
		}
		/// <summary>
		/// Draws snap markers first. When a drag is active it draws the tangent overlay through
		/// moveCurvePointOp.RenderCore. It then draws, for each permanent vertex that has handles,
		/// a dashed line and a small square at each handle. Exceptions are caught so a drawing
		/// failure does not stop the frame, and they are shown only in debug mode.
		/// </summary>
		public override void Render()
		{
			if (refSnapPt != null)
				modelDesigner.RenderSnapPoint(refSnapPt);
			if (refSnapPt2 != null)
				modelDesigner.RenderSnapPoint(refSnapPt2);
			try
			{
				if (curveCharacter != null)
				{
					if (ShowTangents || (lastCreatedCubicPtMousePtPassed && lastCreatedCubicPt != null))
					{
						int a = 0;
						// RenderCore writes to a ref counter that is not used further here.
						modelDesigner.moveCurvePointOp.RenderCore(character, false, false, ref a, !ShowTangents, scrTangentPoints, scrTangentPoints_Temp);
						scrTangentPoints.Clear();
						foreach (MoveCurvePointOp.ScrTangentPoint i in scrTangentPoints_Temp)
						{
							scrTangentPoints.Add(i);
						}
					}
					// View times projection takes world points to clip space. TransformCoordinate
					// divides by w, so v3 is in normalized device coordinates, where X and Y span
					// -1..1.
					Matrix matUse = graphicWindow.matView * graphicWindow.matProj;
					// Handle positions and vPos are stored in curve-local space; this matrix
					// brings them to world space.
					Matrix mtx_cptMat = curveCharacter.GetCurveHoldingMatrix();
					Curve curve = (Curve)curveCharacter.curves[0];
					ArrayList points = curve.points;
					// Half viewport sizes convert a pixel size into device units. With hW = 400
					// and sz = 5, an offset of 5/400 = 0.0125 is 5 pixels, because 2 units span
					// 800 pixels.
					float hW = graphicWindow.device.Viewport.Width / 2f;
					float hH = graphicWindow.device.Viewport.Height / 2f;
					for (int i2 = 0; i2 < points.Count; i2++)
					{
						// The temporary preview point is never drawn with handles.
						if (i2 == points.Count - 1 && curve.lastPointIsTemperary) break;
						CubicPoint curPt = (CubicPoint)points[i2];
						CubicPoint nextPt = null;
						if (i2 < points.Count - 1)
						{
							nextPt = (CubicPoint)points[i2 + 1];
						}
						if (curPt.ctrlPtA != null || curPt.ctrlPtB != null)
						{
							if (curPt.ctrlPtA != null && curPt.ctrlPtB != null)
							{
								// j = 0 draws ctrlPtA tied to the vertex itself; j = 1 draws
								// ctrlPtB tied to the next vertex, or to the vertex when it is
								// last.
								for (int j = 0; j < 2; j++)
								{
									Vector3 v1;
									if (j == 0)
									{
										v1 = Vector3.TransformCoordinate(curPt.ctrlPtA.v, mtx_cptMat);
									}
									else
									{
										v1 = Vector3.TransformCoordinate(curPt.ctrlPtB.v, mtx_cptMat);
									}
									Vector3 v2 = Vector3.TransformCoordinate(curPt.vPos, mtx_cptMat);
									if (j == 1 && nextPt != null)
									{
										v2 = Vector3.TransformCoordinate(nextPt.vPos, mtx_cptMat);
									}
									Vector3 v3 = Vector3.TransformCoordinate(v1, matUse);
									Line line = graphicWindow.line_WD1;
									Line line2 = graphicWindow.line_Stipple_WD1;
									line2.Begin();
									// Dashed lines are drawn in world space with clipping, so
									// handles behind the camera do not produce stray lines.
									Character.DrawLineFrom2PointsCliping(line2, handleNormalColor, graphicWindow, v1, v2, Matrix.Identity);
									line2.End();
									line.Begin();
									int sz = Curve.SplineVertexSize + 1;
									// Five corners, the first repeated last, close a square
									// outline around the handle.
									Vector3[] var_v = new Vector3[]
									{
										new Vector3(v3.X - sz / hW, v3.Y - sz / hH, v3.Z),
										new Vector3(v3.X - sz / hW, v3.Y + sz / hH, v3.Z),
										new Vector3(v3.X + sz / hW, v3.Y + sz / hH, v3.Z),
										new Vector3(v3.X + sz / hW, v3.Y - sz / hH, v3.Z),
										new Vector3(v3.X - sz / hW, v3.Y - sz / hH, v3.Z)
									};
									// DrawTransformed with the identity matrix treats the corners
									// as already projected.
									line.DrawTransformed(var_v, Matrix.Identity, new Color4(Curve.CurvePointColorActive));
									line.End();
								}
							}
							else if (curPt.ctrlPtA != null)
							{
								// With only ctrlPtA, the handle is joined to both the vertex and
								// the next vertex.
								Vector3 v = Vector3.TransformCoordinate(curPt.ctrlPtA.v, mtx_cptMat);
								Vector3 v4 = Vector3.TransformCoordinate(v, matUse);
								Line line3 = graphicWindow.line_WD1;
								Line line4 = graphicWindow.line_Stipple_WD1;
								line4.Begin();
								Character.DrawLineFrom2PointsCliping(line4, handleNormalColor, graphicWindow, Vector3.TransformCoordinate(curPt.ctrlPtA.v, mtx_cptMat), Vector3.TransformCoordinate(curPt.vPos, mtx_cptMat), Matrix.Identity);
								if (nextPt != null)
								{
									Character.DrawLineFrom2PointsCliping(line4, handleNormalColor, graphicWindow, Vector3.TransformCoordinate(curPt.ctrlPtA.v, mtx_cptMat), Vector3.TransformCoordinate(nextPt.vPos, mtx_cptMat), Matrix.Identity);
								}
								line4.End();
								line3.Begin();
								int sz = Curve.SplineVertexSize + 1;
								Vector3[] var_v = new Vector3[]
								{
									new Vector3(v4.X - sz / hW, v4.Y - sz / hH, v4.Z),
									new Vector3(v4.X - sz / hW, v4.Y + sz / hH, v4.Z),
									new Vector3(v4.X + sz / hW, v4.Y + sz / hH, v4.Z),
									new Vector3(v4.X + sz / hW, v4.Y - sz / hH, v4.Z),
									new Vector3(v4.X - sz / hW, v4.Y - sz / hH, v4.Z)
								};
								line3.DrawTransformed(var_v, Matrix.Identity, new Color4(Curve.CurvePointColorActive));
								line3.End();
							}
							else if (curPt.ctrlPtB != null)
							{
								// With only ctrlPtB, the handle is joined only to the next vertex,
								// and no line is drawn when the vertex is last.
								Vector3 v5 = Vector3.TransformCoordinate(curPt.ctrlPtB.v, mtx_cptMat);
								Vector3 v6 = Vector3.TransformCoordinate(v5, matUse);
								Line line5 = graphicWindow.line_WD1;
								Line line6 = graphicWindow.line_Stipple_WD1;
								line6.Begin();
								if (nextPt != null)
								{
									Character.DrawLineFrom2PointsCliping(line6, handleNormalColor, graphicWindow, Vector3.TransformCoordinate(curPt.ctrlPtB.v, mtx_cptMat), Vector3.TransformCoordinate(nextPt.vPos, mtx_cptMat), Matrix.Identity);
								}
								line6.End();
								line5.Begin();
								int sz = Curve.SplineVertexSize + 1;
								Vector3[] var_v = new Vector3[]
								{
									new Vector3(v6.X - sz / hW, v6.Y - sz / hH, v6.Z),
									new Vector3(v6.X - sz / hW, v6.Y + sz / hH, v6.Z),
									new Vector3(v6.X + sz / hW, v6.Y + sz / hH, v6.Z),
									new Vector3(v6.X + sz / hW, v6.Y - sz / hH, v6.Z),
									new Vector3(v6.X - sz / hW, v6.Y - sz / hH, v6.Z)
								};
								line5.DrawTransformed(var_v, Matrix.Identity, new Color4(Curve.CurvePointColorActive));
								line5.End();
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
					MessageBox.Show(ex.ToString());
			}
			base.Render();
		}
		/// <summary>
		/// Cancels the current run: cpStart is reset and any temporary point is deleted. It returns
		/// false in every case.
		/// </summary>
		public override bool ClearHoldingData()
		{
			cpStart = -1;
			Vector3 v = default;
			if (curveCharacter != null)
			{
				CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out v);
				graphicWindow.UpdateAllViews();
			}
			return false;
		}
		/// <summary>
		/// True when the cursor lies within mouseSelectionAllowance pixels on both axes of the
		/// first vertex of any selected open spline with more than two screen positions. Z &gt; 0
		/// skips vertices behind the camera.
		/// </summary>
		public bool CursorFallInFirstPoint(MouseEventArgs e)
		{
			bool match = false;
			foreach (CharacterHolder characterHolder in modelDesigner.AllSelectedEditableSplineCharacters)
			{
				CurveCharacter curveChar = (CurveCharacter)characterHolder.CharacterObject;
				Curve cur = (Curve)curveChar.curves[0];
				if (cur != null && !cur.IsEnclosed)
				{
					ArrayList pointScPosArr = CurveCharacter.GetCurvePointScreenPositions(curveChar, 0);
					if (pointScPosArr.Count > 2)
					{
						Vector3 scrPt = (Vector3)pointScPosArr[0];
						Vector2 scrPt2 = new Vector2((float)scrPt.X, (float)scrPt.Y);
						if (Math.Abs(scrPt2.X - e.X) < ModelDesigner.mouseSelectionAllowance && Math.Abs(scrPt2.Y - e.Y) < ModelDesigner.mouseSelectionAllowance && scrPt.Z > 0)
						{
							match = true;
							break;
						}
					}
				}
			}
			return match;
		}
		/// <summary>
		/// Adds one vertex at a screen position. It closes the first selected open spline whose
		/// first vertex is under the cursor; otherwise it appends a snapped vertex to the current
		/// curve. Closed curves, CB curves and curves with break points are left untouched.
		/// </summary>
		public void AddPoint(MouseEventArgs e)
		{
			if (curve != null && !curve.IsEnclosed && !curve.IsCBCurve && !curve.HasCurveBreakPoints)
			{
				bool foundOverFirstCurvePoint = false;
				CharacterHolder closeRgnChar = null;
				foreach (CharacterHolder characterHolder in modelDesigner.AllSelectedEditableSplineCharacters)
				{
					CurveCharacter curveChar = (CurveCharacter)characterHolder.CharacterObject;
					Curve cur = (Curve)curveChar.curves[0];
					if (cur != null && !cur.IsEnclosed)
					{
						ArrayList pointScPosArr = CurveCharacter.GetCurvePointScreenPositions(curveChar, 0);
						if (pointScPosArr.Count > 2)
						{
							Vector3 scrPt = (Vector3)pointScPosArr[0];
							Vector2 scrPt2 = new Vector2((float)scrPt.X, (float)scrPt.Y);
							if (Math.Abs(scrPt2.X - e.X) < ModelDesigner.mouseSelectionAllowance && Math.Abs(scrPt2.Y - e.Y) < ModelDesigner.mouseSelectionAllowance && scrPt.Z > 0)
							{
								foundOverFirstCurvePoint = true;
								closeRgnChar = characterHolder;
								break;
							}
						}
					}
				}
				if (foundOverFirstCurvePoint)
				{
					// The undo key is created before CloseSpline and confirmed only when closing
					// succeeds; otherwise it is discarded.
					modelDesigner.undoRedoManager.CreateTemperarySplineKey("Close spline", closeRgnChar, true);
					ArrayList newCutRecords;
					if (CurveCharacter.CloseSpline((CurveCharacter)closeRgnChar.CharacterObject, 0, out newCutRecords))
					{
						CurveCharacter curveChar = (CurveCharacter)closeRgnChar.CharacterObject;
						Curve cur = (Curve)curveChar.curves[0];
						// The last and the first vertex meet at the new closing segment, and both
						// are naturalized four times in alternation before segment lengths are
						// recomputed.
						for (int i = 0; i < 4; i++)
						{
							CurveCharacter.NaturalizeWithOwnMethod(cur, cur.points.Count - 1);
							CurveCharacter.NaturalizeWithOwnMethod(cur, 0);
						}
						CurveCharacter.ComputeSegmentLength(curveChar, 0);
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						closeRgnChar.ComputeProfileData();
						modelDesigner.OnCurveModified(closeRgnChar);
					}
					else
					{
						modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
					}
				}
				else
				{
					object snappedOb;
					ReferenceVector3 closestPt = GetSnapPoint(e.X, e.Y, true, out snappedOb);
					if (closestPt != null)
					{
						modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline vertex", modelDesigner.characterCurrent, true);
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						modelDesigner.characterCurrent.ComputeProfileData();

						// prevPt is the last permanent vertex, skipping a trailing temporary
						// point. The first permanent add sets cpStart when it is still unset.
						int prevptInd = -1;
						CubicPoint prevPt = null;
						CubicPoint prevPtCp = null;
						if (curve != null)
						{
							if (!curve.lastPointIsTemperary && curve.points.Count > 0)
							{
								prevPt = (CubicPoint)curve.points[curve.points.Count - 1];
								prevptInd = curve.points.Count - 1;
								if (cpStart == -1)
								{
									cpStart = prevptInd;
								}
							}
							else if (curve.lastPointIsTemperary && curve.points.Count > 1)
							{
								prevPt = (CubicPoint)curve.points[curve.points.Count - 2];
								prevptInd = curve.points.Count - 2;
							}
						}
						if (prevPt != null)
						{
							// The clone keeps the previous vertex's tangents, because
							// CurveCharacter.AddPoint may recompute them; they are written back
							// after the add.
							prevPtCp = prevPt.Clone();
						}
						ReferenceVector3 snappingMoveVect;
						ReferenceVector3 snappedObjVertPos;
						bool snapToEVF;
						bool snapToEEF;
						bool snapToPV;
						ReferenceVector3 facePolyCenter;
						ReferenceVector3 edgeVert1Pos;
						// Converts what the snap hit (vertex, edge, face or polygon centre) into
						// the extra data AddPoint uses to attach the new vertex to that object.
						CreateCurveOp.GetSplinePointSnapInfo(modelDesigner, snappedOb, curveCharacter, (Curve)curveCharacter.curves[0], out snappingMoveVect, out snappedObjVertPos, out snapToEVF, out snapToEEF, out snapToPV, out facePolyCenter, out edgeVert1Pos);
						int newCubicPtInd = 0;
						ArrayList cutRecords = null;
						// newOrMove is false here, so a permanent vertex is created at the snapped
						// position.
						CurveCharacter.AddPoint(curveCharacter, 0, closestPt.v, null, false, snappingMoveVect, snappedObjVertPos, new ReferenceBoolean(snapToEVF), new ReferenceBoolean(snapToEEF), snapToPV, facePolyCenter, edgeVert1Pos, out newCubicPtInd, out cutRecords);
						((CubicPoint)curve.points[curve.points.Count - 1]).snappedToSplineVertex = false;
						if (prevPt != null)
						{
							prevPt.inTangent = prevPtCp.inTangent;
							prevPt.outTangent = prevPtCp.outTangent;
						}
						CurveCharacter.SetupCurveSegment(curveCharacter, 0);

						// On an open curve the last vertex is an end point; its out tangent is
						// made equal to its in tangent. OnMouseMove and RemoveTemporaryPoint
						// follow the same rule.
						Curve pC = (Curve)curveCharacter.curves[0];
						if (!pC.isEnclosed && pC.points.Count > 1)
						{
							CubicPoint p = (CubicPoint)pC.points[pC.points.Count - 1];
							p.outTangent = p.inTangent;
						}
						modelDesigner.OnCurveModified(modelDesigner.characterCurrent);
					}
				}
				graphicWindow.UpdateAllViews();
			}
		}
		/// <summary>
		/// Resolves a screen position to a world point. It tries retopology snapping, then the
		/// designer's snap with the configured targets, then a point on the view plane.
		/// retopoMovePt can only become true through the designer snap, and only then are depth
		/// confinement and the axis lock applied. ConfineSnapPointOnRetopoMode is applied to any
		/// result; null means nothing could be hit.
		/// </summary>
		private ReferenceVector3 GetSnapPoint(float scrX, float scrY, bool realTimeDetecting, out object snappedObject)
		{
			snappedObject = null;
			bool retopoMovePt = false;
			ReferenceVector3 closestPt = CreateCurveOp.GetRetopoSnapPoint(modelDesigner, scrX, scrY);
			if (closestPt == null)
			{
				closestPt = modelDesigner.GetSnapPoint(realTimeDetecting, (ReferenceVector3)null, (float)scrX, (float)scrY, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, character, out snappedObject, out retopoMovePt);
			}

			if (closestPt == null)
			{
				closestPt = CreateCurveOp.GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
			}
			if (closestPt != null)
			{
				if (retopoMovePt)
				{
					CreateCurveOp.ConfineSnapPointOnCameraDepth(modelDesigner, closestPt, curveCharacter);
				}

				// Axis lock: in an orthographic view, when auto depth is off and the curve already
				// has points, the new point keeps the previous vertex's coordinate along the
				// viewing axis, so drawing stays in the plane of the last vertex.
				if (retopoMovePt && curve.points.Count > 1 && !modelDesigner.AutoDepthInSplineCreation)
				{
					int xyzDimension = -1;
					AbstractGraphicWindow.PresentTarget tar = modelDesigner.graphicWindow.selectedPresentTarget;
					if (tar.orthographicView)
					{
						// For a custom camera, an axis is locked only when the view direction
						// nearly matches it, meaning both other components are below
						// ViewDirectionSnapValue. With a threshold of 0.05, a direction of (0.01,
						// 0.02, 0.999) gives xyzDimension 2.
						if (tar.viewType == AbstractGraphicWindow.ViewType.Custom || tar.viewType == AbstractGraphicWindow.ViewType.Custom)
						{
							// Camera is in arbitrary direction, need to check the view direction
							Vector3 viewDir = tar.vEyeLookAtPt - tar.vEyePt;
							viewDir.Normalize();
							float viewDirSnapVal = AbstractGraphicWindow.ViewDirectionSnapValue;
							if (Math.Abs(viewDir.X) < viewDirSnapVal && Math.Abs(viewDir.Y) < viewDirSnapVal)
								xyzDimension = 2;
							else if (Math.Abs(viewDir.X) < viewDirSnapVal && Math.Abs(viewDir.Z) < viewDirSnapVal)
								xyzDimension = 1;
							else if (Math.Abs(viewDir.Y) < viewDirSnapVal && Math.Abs(viewDir.Z) < viewDirSnapVal)
								xyzDimension = 0;
						}
						else
						{
							// Fixed views map directly: Top/Bottom lock Z (2), Left/Right lock Y
							// (1), Front/Back lock X (0).
							if (tar.viewType == AbstractGraphicWindow.ViewType.Top || tar.viewType == AbstractGraphicWindow.ViewType.Bottom)
							{
								xyzDimension = 2;
							}
							else if (tar.viewType == AbstractGraphicWindow.ViewType.Left || tar.viewType == AbstractGraphicWindow.ViewType.Right)
							{
								xyzDimension = 1;
							}
							else if (tar.viewType == AbstractGraphicWindow.ViewType.Front || tar.viewType == AbstractGraphicWindow.ViewType.Back)
							{
								xyzDimension = 0;
							}
						}
					}
					if (xyzDimension != -1)
					{
						// The previous vertex is the last permanent one, so a trailing temporary
						// point is skipped.
						int prevPtInd = curve.points.Count - 1;
						if (curve.lastPointIsTemperary)
						{
							prevPtInd = curve.points.Count - 2;
						}
						if (prevPtInd > -1 && prevPtInd < curve.points.Count)
						{
							// The previous vertex goes to world space through the frame's combined
							// matrix, then both points go into the directional view frame. There
							// one coordinate is copied across, and the result is mapped back to
							// world space.
							Vector3 prevPtPos = Vector3.TransformCoordinate(((CubicPoint)curve.points[prevPtInd]).vPos, ((FrameDerived)((Character)curveCharacter).frameRoot.FirstChild).CombinedTransformationMatrix);
							prevPtPos = Vector3.TransformCoordinate(prevPtPos, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
							closestPt.v = Vector3.TransformCoordinate(closestPt.v, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
							if (xyzDimension == 0)
							{
								closestPt.v.X = prevPtPos.X;
							}
							else if (xyzDimension == 1)
							{
								closestPt.v.Y = prevPtPos.Y;
							}
							else if (xyzDimension == 2)
							{
								closestPt.v.Z = prevPtPos.Z;
							}
							closestPt.v = Vector3.TransformCoordinate(closestPt.v, AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
						}
					}
				}

				CreateCurveOp.ConfineSnapPointOnRetopoMode(modelDesigner, closestPt, modelDesigner.snappingManager.SnapToPlane);
			}
			return closestPt;
		}

		/// <summary>
		/// Three cases. A click on a closed curve reopens it. Middle, right or Ctrl+Alt+left places
		/// a handle on the vertex before the preview point. A plain left click either closes the
		/// spline, when the first vertex is hovered, or turns the preview point into a permanent
		/// vertex.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (curve == null)
				return;
			if (curve.isEnclosed)
			{
				// The undo snapshot is taken before the closed curve is reordered and opened.
				modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();

				RectangleF windowRect = new RectangleF(0, 0, graphicWindow.selectedPresentTarget.renderTarget.Width, graphicWindow.selectedPresentTarget.renderTarget.Height);

				float closestDst = float.MaxValue;
				CubicPoint targetAdjustPt = null;
				int targetCurvePt1Ind = -1;
				int targetCurvePt2Ind = -1;
				bool reverseOrder = false;
				// Finds the on-screen segment nearest the cursor whose perpendicular foot lies
				// between its ends. Both dot products must be positive, and the distance is
				// sqrt(len² - p²). For pt1 (0,0), pt2 (10,0) and a cursor at (3,4): len = 5, p =
				// 3, distance 4. Both ends must have depth in (0,1) and lie inside the render
				// target.
				for (int i = 0; i < curve.points.Count; i++)
				{
					int i2 = (i + 1) % curve.points.Count;
					CubicPoint pt1 = (CubicPoint)curve.points[i];
					CubicPoint pt2 = (CubicPoint)curve.points[i2];
					Vector3 pt1scr = (Vector3)curve.curvePointScreenPositions[i];
					Vector3 pt2scr = (Vector3)curve.curvePointScreenPositions[(i + 1) % curve.points.Count];
					if (pt1scr.Z > 0 && pt1scr.Z < 1 && pt2scr.Z > 0 && pt2scr.Z < 1 && windowRect.Contains(pt1scr.X, pt1scr.Y) && windowRect.Contains(pt2scr.X, pt2scr.Y))
					{
						Vector2 v = new Vector2((float)e.X, (float)e.Y) - new Vector2(pt1scr.X, pt1scr.Y);
						Vector2 v21 = new Vector2((float)e.X, (float)e.Y) - new Vector2(pt2scr.X, pt2scr.Y);
						Vector2 nv = My3DUtil.NormalizeVector2(v);
						Vector2 nv21 = My3DUtil.NormalizeVector2(v21);
						Vector2 dir = My3DUtil.NormalizeVector2(new Vector2(pt2scr.X, pt2scr.Y) - new Vector2(pt1scr.X, pt1scr.Y));
						Vector2 dir21 = -dir;
						if (Vector2.Dot(nv, dir) > 0 && Vector2.Dot(nv21, dir21) > 0)
						{
							float curDist = 0;
							float len = v.Length();
							float p = Vector2.Dot(v, dir);
							curDist = (float)Math.Sqrt(len * len - p * p);
							if (closestDst > curDist)
							{
								closestDst = curDist;
								targetAdjustPt = pt2;
								// Records which end of the chosen segment is nearer the cursor;
								// that choice decides how the point list is rotated below.
								if (v.Length() < v21.Length())
								{
									targetCurvePt1Ind = i2;
									targetCurvePt2Ind = i;
								}
								else
								{
									targetCurvePt1Ind = i;
									targetCurvePt2Ind = i2;
									reverseOrder = true;
								}
							}
						}
					}
				}

				if (targetCurvePt1Ind > -1 && targetCurvePt2Ind > -1)
				{
					targetAdjustPt = (CubicPoint)curve.points[targetCurvePt2Ind];
					ArrayList newCubicPoints = new ArrayList();
					// Rotates the list so targetCurvePt1Ind comes first. With 5 points and
					// targetCurvePt1Ind = 3, the order becomes 3,4,0,1,2. If targetCurvePt2Ind
					// then sits at position 1, the curve order is reversed.
					for (int i = 0; i < curve.points.Count; i++)
					{
						int ind = (targetCurvePt1Ind + i) % curve.points.Count;
						newCubicPoints.Add(curve.points[ind]);
					}
					curve.points = newCubicPoints;
					if (newCubicPoints[1] == targetAdjustPt)
					{
						Curve.ReverseOrder(curve);
					}
				}

				// A second rotation puts the point after the highlighted vertex first, so a vertex
				// hovered in OnMouseMove becomes the last point and drawing continues from it.
				// With no highlight, adjStartPt goes from -1 to 0 and the order is unchanged.
				curve.isEnclosed = false;
				ArrayList reOrderedCubicPoints = new ArrayList();
				int adjStartPt = -1;
				for (int i = 0; i < curve.points.Count; i++)
				{
					if (((CubicPoint)curve.points[i]).highLighted)
					{
						adjStartPt = i;
					}
				}
				adjStartPt++;
				if (adjStartPt > curve.points.Count - 1)
				{
					adjStartPt = 0;
				}
				for (int i = adjStartPt; i < curve.points.Count; i++)
				{
					reOrderedCubicPoints.Add(curve.points[i]);
				}
				for (int i = 0; i < adjStartPt; i++)
				{
					reOrderedCubicPoints.Add(curve.points[i]);
				}
				curve.points = reOrderedCubicPoints;
				CurveCharacter.SetupCurveSegment(curveCharacter, 0);
				// Reopening adds no vertex; the next mouse move starts a new run and picks cpStart
				// again.
				cpStart = -1;

				return;
			}
			// Handle placement needs a preview point after at least one permanent vertex. It snaps
			// without excluding any character, then falls back to the view plane, then to
			// retopology snapping.
			if (e.Button == System.Windows.Forms.MouseButtons.Middle ||
				e.Button == System.Windows.Forms.MouseButtons.Right ||
				(e.Button == System.Windows.Forms.MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down))
			{
				if (curveCharacter != null)
				{
					CubicPoint prePoint = null;
					Curve cur = (Curve)curveCharacter.curves[0];
					if (cur.lastPointIsTemperary && cur.points.Count > 1)
					{
						prePoint = (CubicPoint)cur.points[cur.points.Count - 2];
					}
					if (prePoint != null)
					{
						object snappedOb;
						bool retopoMovePt;
						ReferenceVector3 closestPt = modelDesigner.GetSnapPoint(true, (ReferenceVector3)null, (float)e.X, (float)e.Y, SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, (CharacterHolder)null, out snappedOb, out retopoMovePt);
						if (closestPt == null)
						{
							closestPt = CreateCurveOp.GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
						}
						if (closestPt == null)
						{
							closestPt = CreateCurveOp.GetRetopoSnapPoint(modelDesigner, e.X, e.Y);
						}
						if (closestPt != null)
						{
							if (retopoMovePt)
							{
								CreateCurveOp.ConfineSnapPointOnCameraDepth(modelDesigner, closestPt, curveCharacter);
							}
							CreateCurveOp.ConfineSnapPointOnRetopoMode(modelDesigner, closestPt, modelDesigner.snappingManager.SnapToPlane);
							// The clones include the preview point. After RemoveTemporaryPoint, a
							// blank point is appended and all clones are copied back, so the curve
							// ends up as before the removal, with its preview point and original
							// tangents.
							ArrayList arr = new ArrayList();
							foreach (CubicPoint p in curve.points)
							{
								arr.Add(p.Clone());
							}
							RemoveTemporaryPoint();
							// Handles are stored in curve-local space, so the world snap point
							// goes through the inverse holding matrix.
							Matrix mat = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
							if (e.Button == System.Windows.Forms.MouseButtons.Middle ||
								(e.Button == System.Windows.Forms.MouseButtons.Left && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down))
							{
								modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								curve.points.Add(new CubicPoint());
								for (int i = 0; i < curve.points.Count; i++)
								{
									((CubicPoint)arr[i]).CopyTo((CubicPoint)curve.points[i]);
								}
								curve.lastPointIsTemperary = true;
								prePoint.ctrlPtB = new ReferenceVector3(Vector3.TransformCoordinate(closestPt.v, mat));
							}
							else if (e.Button == System.Windows.Forms.MouseButtons.Right)
							{
								modelDesigner.undoRedoManager.CreateTemperarySplineKey("Add spline cotrol point", modelDesigner.characterCurrent, true);
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								curve.points.Add(new CubicPoint());
								for (int i = 0; i < curve.points.Count; i++)
								{
									((CubicPoint)arr[i]).CopyTo((CubicPoint)curve.points[i]);
								}
								curve.lastPointIsTemperary = true;
								prePoint.ctrlPtA = new ReferenceVector3(Vector3.TransformCoordinate(closestPt.v, mat));
							}
							CurveCharacter.SetupCurveSegment(curveCharacter, 0);
							return;
						}
					}
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				lastCreatedCubicPt = null;
				if (curveCharacter != null && CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
				{
					ArrayList tmpInTGntArr = new ArrayList();
					ArrayList tmpOutTGntArr = new ArrayList();
					for (int i = 0; i < curve.points.Count; i++)
					{
						CubicPoint p = (CubicPoint)curve.points[i];
						tmpInTGntArr.Add(p.inTangent);
						tmpOutTGntArr.Add(p.outTangent);
					}

					ArrayList arr = new ArrayList();
					foreach (CubicPoint p in curve.points)
					{
						arr.Add(p.Clone());
					}

					// Deleting the preview and copying the clones back leaves the permanent
					// vertices exactly as before. The trailing clone of the preview is not used.
					if (cursorFallInFirstPoint)
					{
						// Close Spline
						Vector3 preCurvePt = default;
						CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out preCurvePt);
						for (int i = 0; i < curve.points.Count; i++)
						{
							((CubicPoint)arr[i]).CopyTo((CubicPoint)curve.points[i]);
						}

						ArrayList newCutRecords = null;
						// Inside this branch cursorFallInFirstPoint is true, so the key is always
						// labelled "Close spline".
						modelDesigner.undoRedoManager.CreateTemperarySplineKey(cursorFallInFirstPoint ? "Close spline" : "Add spline vertex", modelDesigner.characterCurrent, true);
						CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);

						// The user confirms closing. Answering No, or a failed CloseSpline,
						// discards the undo key and leaves the curve open without its preview
						// point.
						if (graphicWindow.myMessageBox.Show("Close spline?", "Spline", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							graphicWindow.cursorClerk.mouseRightBtnDoubleClicked = false;
							CubicPoint tempPt = null;
							// Reading index 1 and Count - 2 assumes at least two permanent
							// vertices.
							CubicPoint firstCubicPt = (CubicPoint)curve.points[0];
							CubicPoint secondCubicPt = (CubicPoint)curve.points[1];
							CubicPoint lastCubicPt = (CubicPoint)curve.points[curve.points.Count - 1];
							CubicPoint secondLastCubicPt = (CubicPoint)curve.points[curve.points.Count - 2];
							CubicPoint firstCubicPt_BackUp = firstCubicPt.Clone();
							tempPt = lastCubicPt.Clone();
							if (CurveCharacter.CloseSpline(curveCharacter, 0, out newCutRecords))
							{
								// Unless the last vertex is where this run started, its tangents
								// are rebuilt with the same priority as in OnMouseMove: a ctrlPtA
								// handle first, then line mode, then a previous vertex with
								// handles, then a line segment.
								if (curve.points.Count - 1 != cpStart)
								{
									bool modifyInt = IsLineType;
									if (lastCubicPt.ctrlPtA != null)
									{
										lastCubicPt.inTangent = tempPt.inTangent;
										// The out tangent comes from the handle offset. For
										// example, ctrlPtA one unit from vPos with no ctrlPtB
										// gives length 1.662 (tangentK2); with ctrlPtB set it
										// gives 2.0055 (tangentK).
										lastCubicPt.outTangent = (lastCubicPt.ctrlPtB == null ? tangentK2 : tangentK) * (lastCubicPt.ctrlPtA.v - lastCubicPt.vPos);
									}
									else if (modifyInt)
									{
										lastCubicPt.inTangent = tempPt.inTangent;
										lastCubicPt.outTangent = Vector3.Zero;
									}
									else if (secondLastCubicPt != null && (secondLastCubicPt.ctrlPtA != null || secondLastCubicPt.ctrlPtB != null))
									{
										lastCubicPt.inTangent = tempPt.inTangent;
										lastCubicPt.outTangent = (lastCubicPt.outTangent.Length()) * My3DUtil.NormalizeVector3(lastCubicPt.inTangent);
									}
									else if (lastCubicPt.isLineSegment && secondLastCubicPt != null)
									{
										lastCubicPt.inTangent = tempPt.inTangent;
										lastCubicPt.outTangent = (lastCubicPt.outTangent.Length()) * My3DUtil.NormalizeVector3(lastCubicPt.vPos - secondLastCubicPt.vPos);
									}
								}
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();

								modelDesigner.characterCurrent.ComputeProfileData();
								modelDesigner.OnCurveModified(character);
								// Closing ends the operation. In channel mode the streamline tool
								// is exited as well.
								Exit();
								if (isInChanneledOperationMode)
									modelDesigner.streamLineEngine.ExitBasicStreamLineTool();
								graphicWindow.UpdateAllViews();
							}
							else
							{
								modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
								CurveCharacter.SetupCurveSegment(curveCharacter, 0);
								return;
							}

						}
						else
						{
							modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
							CurveCharacter.SetupCurveSegment(curveCharacter, 0);
							graphicWindow.cursorClerk.mouseRightBtnDoubleClicked = false;
							return;
						}
					}
					else if (curve != null && curve.lastPointIsTemperary)
					{
						// Delete the temporary point at this position and add new curve point
						CubicPoint curPoint = (CubicPoint)curve.points[curve.points.Count - 1];
						Vector3 oldLastPos = default;
						CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out oldLastPos);
						for (int i = 0; i < curve.points.Count; i++)
						{
							((CubicPoint)arr[i]).CopyTo((CubicPoint)curve.points[i]);
						}

						int newCubicPtInd = -1;
						ArrayList newCutRecords = null;
						modelDesigner.undoRedoManager.CreateTemperarySplineKey(cursorFallInFirstPoint ? "Close spline" : "Add spline vertex", modelDesigner.characterCurrent, true);
						CurveCharacter.AddPoint(curveCharacter, 0, oldLastPos, false, out newCubicPtInd, out newCutRecords);
						CubicPoint newCubicPoint = (CubicPoint)curve.points[curve.points.Count - 1];
						if (curPoint.ctrlPtA != null)
						{
							newCubicPoint.ctrlPtA = new ReferenceVector3(curPoint.ctrlPtA.v);
						}
						if (curPoint.ctrlPtB != null)
						{
							newCubicPoint.ctrlPtB = new ReferenceVector3(curPoint.ctrlPtB.v);
						}
						newCubicPoint.isLineSegment = curPoint.isLineSegment;
						newCubicPoint.snappedToSplineVertex = curPoint.snappedToSplineVertex;
						newCubicPoint.inBiTangent = curPoint.inBiTangent;
						newCubicPoint.outBiTangent = curPoint.outBiTangent;
						newCubicPoint.inTangentCutomed = curPoint.inTangentCutomed;
						newCubicPoint.outTangentCutomed = curPoint.outTangentCutomed;
						// Indices still line up with the saved arrays, because the new vertex
						// takes the preview point's slot. Every vertex gets back the tangents it
						// had before the click.
						for (int i = 0; i < curve.points.Count; i++)
						{
							CubicPoint pt = (CubicPoint)curve.points[i];
							pt.inTangentInternal = (Vector3)tmpInTGntArr[i];
							pt.outTangentInternal = (Vector3)tmpOutTGntArr[i];
						}
						CurveCharacter.SetupCurveSegment(curveCharacter, 0);
						// Remembers the new vertex and the click position so that a drag with the
						// left button held can set its tangents.
						lastCreatedCubicPt = (CubicPoint)curve.points[curve.points.Count - 1];
						lastCreatedCubicPtMousePt = new System.Drawing.Point(e.X, e.Y);
						lastCreatedCubicPtMousePtPassed = false;
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						modelDesigner.characterCurrent.ComputeProfileData();
						modelDesigner.OnCurveModified(character);
					}
					if (character != null)
						character.changeFlags.transformed = true;
				}
				graphicWindow.UpdateAllViews();
			}
		}
		/// <summary>
		/// With no button held, it tracks hover for closing and highlighting, applies angle
		/// constraints, and moves or creates the preview point at the snapped cursor. With the left
		/// button held after a click, it sets the new vertex's tangents from the drag. Snap points
		/// and constraint text are published at the end for Render.
		/// </summary>
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			ReferenceVector3 snapPt = null;
			ReferenceVector3 refSnapPt2 = null;
			string constrText = null;
			if (curve != null)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.None)
				{
					cursorFallInFirstPoint = false;
					if (curveCharacter != null)
					{
						CurveCharacter.ClearCurvePointHightLightStatus(curveCharacter);
						ArrayList pointScPosArr = CurveCharacter.GetCurvePointScreenPositions(curveCharacter, 0);
						if (pointScPosArr.Count > 2)
						{
							// Each vertex within the allowance is highlighted on its own. On an
							// open curve the loop stops after index 0, so only the first vertex is
							// tested; on a closed curve every vertex is tested.
							for (int i = 0; i < pointScPosArr.Count; i++)
							{
								Vector3 scrPt = (Vector3)pointScPosArr[i];
								Vector2 scrPt2 = new Vector2((float)scrPt.X, (float)scrPt.Y);
								if (Math.Abs(scrPt2.X - e.X) < ModelDesigner.mouseSelectionAllowance && Math.Abs(scrPt2.Y - e.Y) < ModelDesigner.mouseSelectionAllowance && scrPt.Z > 0)
								{
									if (i == 0)
									{
										cursorFallInFirstPoint = true;
									}
									ArrayList pts = new ArrayList();
									pts.Add(i);
									CurveCharacter.SetCurvePointHighlightStatus(curveCharacter, 0, pts);
								}
								if (!curve.isEnclosed)
									break;
							}
						}
						if (!curve.IsEnclosed)
						{
							float xPos = e.X;
							float yPos = e.Y;
							if (VHConstrained || StepConstrained || StepConstrained2)
							{
								ReferenceFloat refAngleStep = null;
								if (StepConstrained || StepConstrained2)
								{
									refAngleStep = new ReferenceFloat(modelDesigner.sliceOperation.StepAngle);
								}
								ReferenceVector2 vehicleF = null;
								// The reference for constraints is the entry before last in the
								// screen list, which is the last permanent vertex while a preview
								// point occupies the end.
								if (pointScPosArr.Count > 1)
								{
									Vector3 scrPt2 = (Vector3)pointScPosArr[pointScPosArr.Count - 2];
									vehicleF = new ReferenceVector2(new Vector2(scrPt2.X, scrPt2.Y));
								}
								if (vehicleF != null)
								{
									float center_scrX = e.X;
									float center_scrY = e.Y;
									// The cursor is snapped first and projected back to screen
									// space, so the constraint starts from the snapped position
									// rather than the raw mouse position.
									ReferenceVector3 refCenterPt_Step = modelDesigner.GetSnapPoint(true, null, (float)e.X, (float)e.Y, modelDesigner.snappingManager.SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null);
									refSnapPt2 = refCenterPt_Step;
									if (refCenterPt_Step != null)
									{
										Vector2 center_scrPt = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(refCenterPt_Step.v);
										center_scrX = center_scrPt.X;
										center_scrY = center_scrPt.Y;
									}

									// Ctrl variants pass the slice step angle; the last flag is
									// false only for Shift+Ctrl. When a cut point is found, it
									// replaces the cursor position used for snapping.
									ReferenceVector2 cutPt = SliceOperation.FindConstraintCutPoint(new Vector2(center_scrX, center_scrY), vehicleF.v, refAngleStep, !StepConstrained2, out constrText);
									if (cutPt != null)
									{
										xPos = cutPt.v.X;
										yPos = cutPt.v.Y;
									}
								}
							}

							// Outside channel mode snapping is not real-time, except while a
							// constraint is active.
							bool realTimeDetecting = isInChanneledOperationMode ? !firstSnapPtDetectedOnChannelOperation : false;
							if (VHConstrained || StepConstrained || StepConstrained2)
								realTimeDetecting = true;
							snapPt = GetSnapPoint(xPos, yPos, realTimeDetecting, out var snapOb);
							if (isInChanneledOperationMode)
								firstSnapPtDetectedOnChannelOperation = true;

							if (snapPt != null)
							{
								// The first preview of a run fixes cpStart to the last permanent
								// vertex and saves its out tangent for later restoration.
								int prevptInd = -1;
								if (curve != null)
								{
									if (!curve.lastPointIsTemperary && curve.points.Count > 0)
									{
										prevptInd = curve.points.Count - 1;
										if (cpStart == -1)
										{
											cpStart = prevptInd;
											cpStartOutTangent = ((CubicPoint)curve.points[cpStart]).outTangent;
										}
									}
									else if (curve.lastPointIsTemperary && curve.points.Count > 1)
									{
										prevptInd = curve.points.Count - 2;
										if (cpStart == -1)
										{
											cpStart = prevptInd;
											cpStartOutTangent = ((CubicPoint)curve.points[cpStart]).outTangent;
										}
									}
								}

								CubicPoint prePrePoint = null;
								CubicPoint prePoint = null;
								CubicPoint prevPtCp = null;
								CubicPoint prePrePointCp = null;

								Curve cur = (Curve)curveCharacter.curves[0];
								if (cur.lastPointIsTemperary)
								{
									if (cur.points.Count > 1)
									{
										prePoint = (CubicPoint)cur.points[cur.points.Count - 2];
									}
									if (cur.points.Count > 2)
									{
										prePrePoint = (CubicPoint)cur.points[cur.points.Count - 3];
									}
								}
								else
								{
									if (cur.points.Count > 0)
									{
										prePoint = (CubicPoint)cur.points[cur.points.Count - 1];
									}
									if (cur.points.Count > 1)
									{
										prePrePoint = (CubicPoint)cur.points[cur.points.Count - 2];
									}
								}
								if (prePoint != null)
								{
									prevPtCp = prePoint.Clone();
								}

								if (prePrePoint != null)
								{
									prePrePointCp = prePrePoint.Clone();
								}

								ReferenceVector3 snappingMoveVect;
								ReferenceVector3 snappedObjVertPos;
								bool snapToEVF;
								bool snapToEEF;
								bool snapToPV;
								ReferenceVector3 facePolyCenter;
								ReferenceVector3 edgeVert1Pos;
								CreateCurveOp.GetSplinePointSnapInfo(modelDesigner, snapOb, curveCharacter, (Curve)curveCharacter.curves[0], out snappingMoveVect, out snappedObjVertPos, out snapToEVF, out snapToEEF, out snapToPV, out facePolyCenter, out edgeVert1Pos);
								int targetPtIndex = 0; // The container of the curve being adjusted
								ArrayList nUCutRs = null;
								// newOrMove is true, so this creates or moves the temporary last
								// point rather than adding a permanent one.
								CurveCharacter.AddPoint(curveCharacter, 0, snapPt.v, null, true, // newOrMove
															snappingMoveVect, // move vect
															snappedObjVertPos, // object point to snap to before adding new curve point
															new ReferenceBoolean(snapToEVF), // this is used to record if the new curve point is snapped to an edge or a v, and used in main form
															new ReferenceBoolean(snapToEEF), // this is used to record if the new curve point is snapped to an edge or a v, and used in main form
															snapToPV,
															facePolyCenter,
															edgeVert1Pos,
															out targetPtIndex, // Return the container index of the curve being adjusted
															out nUCutRs
															);
								CubicPoint curptptc = (CubicPoint)cur.points[targetPtIndex];
								bool modifyInt = IsLineType;
								curptptc.isLineSegment = modifyInt;
								bool modifiedSth = false;
								// If the previous vertex is snapped to a spline vertex, the new
								// point's in tangent is aimed from that vertex's implied control
								// point, vPos + outTangent / K2. For prePoint (0,0,0) with
								// outTangent (1.662,0,0), the control point is (1,0,0); a new
								// point at (3,0,0) gets inTangent (3.324,0,0).
								if (prePoint != null && prePoint.snappedToSplineVertex)
								{
									modifiedSth = true;
									Vector3 ctrlPt = prePoint.vPos + prePoint.outTangent / tangentK2;
									curptptc.inTangent = tangentK2 * (curptptc.vPos - ctrlPt);
								}
								// Rules for the previous vertex, first match wins. A customized
								// vertex keeps its saved tangents. A ctrlPtA handle drives the out
								// tangent. Line mode zeroes it. A vertex after one with handles
								// aligns out with in. A line segment points along the previous
								// segment.
								if (prePoint != null)
								{
									if (prePoint.tangentCustomized)
									{
										modifiedSth = true;
										prePoint.inTangent = prevPtCp.inTangent;
										prePoint.outTangent = prevPtCp.outTangent;
									}
									else if (prePoint.ctrlPtA != null)
									{
										modifiedSth = true;
										prePoint.inTangent = prevPtCp.inTangent;
										prePoint.outTangent = (prePoint.ctrlPtB == null ? tangentK2 : tangentK) * (prePoint.ctrlPtA.v - prePoint.vPos);
										if (prePrePoint != null && prePrePoint.ctrlPtA == null && prePrePoint.ctrlPtB == null && !prePoint.isLineSegment)
										{
											// When the vertex before has no handles and this is
											// not a line segment, the in tangent keeps its length
											// but turns to match the out tangent, giving a smooth
											// join.
											prePoint.inTangent = prePoint.inTangent.Length() * My3DUtil.NormalizeVector3(prePoint.outTangent);
										}
									}
									else if (modifyInt)
									{
										modifiedSth = true;
										prePoint.inTangent = prevPtCp.inTangent;
										prePoint.outTangent = Vector3.Zero;
									}
									else if (prePrePoint != null && (prePrePoint.ctrlPtA != null || prePrePoint.ctrlPtB != null))
									{
										modifiedSth = true;
										prePoint.inTangent = prevPtCp.inTangent;
										prePoint.outTangent = (prePoint.outTangent.Length()) * My3DUtil.NormalizeVector3(prePoint.inTangent);
									}
									else if (prePoint.isLineSegment && prePrePoint != null)
									{
										modifiedSth = true;
										prePoint.inTangent = prevPtCp.inTangent;
										prePoint.outTangent = (prePoint.outTangent.Length()) * My3DUtil.NormalizeVector3(prePoint.vPos - prePrePoint.vPos);
									}
								}

								// The preview point's own tangent comes from the previous vertex:
								// zero if it was customized, otherwise from its handle (tangentK2
								// for ctrlPtA only, tangentK when ctrlPtB exists), or zero in line
								// mode.
								if (prePoint != null)
								{
									if (prePoint.tangentCustomized)
									{
										curptptc.Tangent = Vector3.Zero;
									}
									else if (prePoint.ctrlPtA != null && prePoint.ctrlPtB == null)
									{
										modifiedSth = true;
										curptptc.Tangent = tangentK2 * (curptptc.vPos - prePoint.ctrlPtA.v);
									}
									else if (prePoint.ctrlPtB != null)
									{
										modifiedSth = true;
										curptptc.Tangent = tangentK * (curptptc.vPos - prePoint.ctrlPtB.v);
									}
									else if (modifyInt)
									{
										modifiedSth = true;
										curptptc.Tangent = Vector3.Zero;
									}
								}

								// While previewing straight from cpStart, that vertex's in tangent
								// is restored. Its saved out tangent is restored too, unless line
								// mode or a ctrlPtA handle has already decided it.
								if (cpStart != -1 && prevptInd == cpStart)
								{
									modifiedSth = true;
									prePoint.inTangent = prevPtCp.inTangent;
									if (!modifyInt && prePoint.ctrlPtA == null)
									{
										prePoint.outTangent = cpStartOutTangent;
									}
								}


								if (!cur.isEnclosed && cur.points.Count > 1)
								{
									CubicPoint curPt = (CubicPoint)cur.points[cur.points.Count - 1];
									curPt.outTangent = curPt.inTangent;
								}
								// Segment data is rebuilt only when a tangent was set here; the
								// views are refreshed either way.
								if (modifiedSth)
								{
									CurveCharacter.SetupCurveSegment(curveCharacter, 0);
								}
								graphicWindow.UpdateAllViews();
							}
							else
							{
								// With no snap hit, the preview point is removed and the method
								// returns early, so refSnapPt and the constraint text keep their
								// previous values.
								OnMouseLeave(null, null);
								return;
							}
						}
					}
				}
				else if (!curve.IsEnclosed && (e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left && character != null && lastCreatedCubicPt != null)
				{
					// The drag takes effect once the cursor moves more than twice
					// MinMouseMoveExtrusionThreshold on either axis from the click; with a
					// threshold of 3 that means more than 6 pixels. After that, the latch keeps it
					// active.
					if (lastCreatedCubicPtMousePtPassed ||
						Math.Abs(e.X - lastCreatedCubicPtMousePt.X) > ModelDesigner.MinMouseMoveExtrusionThreshold * 2 ||
						Math.Abs(e.Y - lastCreatedCubicPtMousePt.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold * 2)
					{
						lastCreatedCubicPtMousePtPassed = true;
						object snapOb = null;
						ReferenceVector3 closestPt = GetSnapPoint(e.X, e.Y, false, out snapOb);
						if (closestPt != null)
						{
							Matrix invCharMat = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
							Vector3 cpt = Vector3.TransformCoordinate(closestPt.v, invCharMat);
							// Both tangents are set to the same vector pointing at the cursor in
							// curve-local space, giving a symmetric smooth vertex. It is marked
							// customized so later previews keep these tangents.
							lastCreatedCubicPt.outTangent = lastCreatedCubicPt.inTangent = CreateCurveOp.TangentK * (cpt - lastCreatedCubicPt.vPos);
							lastCreatedCubicPt.tangentCustomized = true;
							lastCreatedCubicPt.isLineSegment = false;
							CurveCharacter.SetupCurveSegment(curveCharacter, 0);
						}
					}
				}
			}
			// The local refSnapPt2 shadows the field, so the field is set through this.
			refSnapPt = snapPt;
			this.refSnapPt2 = refSnapPt2;
			AbstractGraphicWindow.strTransformationValueDisplay = constrText;
			AbstractGraphicWindow.ptTransformationOrigin = null;
			base.OnMouseMove(sender, e);
		}
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			// Releasing the left button ends any tangent drag on the last created vertex.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				lastCreatedCubicPt = null;
			}
			base.OnMouseUp(sender, e);
		}
		/// <summary>
		/// Removes the preview point when the cursor leaves the view; closed curves have none.
		/// </summary>
		public override void OnMouseLeave(object sender, System.EventArgs e)
		{
			if (curve == null || curve.IsEnclosed)
				return;
			RemoveTemporaryPoint();
			graphicWindow.UpdateAllViews();
			base.OnMouseLeave(sender, e);
		}
		/// <summary>
		/// Deletes the temporary last point and then repairs the tangents DeleteTemperaryPoint may
		/// have changed. It works from clones of the two previous vertices and of every vertex up
		/// to cpStart. Does nothing when the curve is closed or has no temporary point.
		/// </summary>
		private void RemoveTemporaryPoint()
		{
			if (curveCharacter != null)
			{
				if (curve == null || curve.IsEnclosed || !curve.lastPointIsTemperary)
					return;
				// bk_points is filled only when cpStart is a valid index. The restore loop below
				// reads it only for indices it holds.
				ArrayList bk_points = new ArrayList();
				if (cpStart > -1 && cpStart < curve.points.Count)
				{
					for (int i = 0; i <= cpStart; i++)
					{
						bk_points.Add(((CubicPoint)curve.points[i]).Clone());
					}
				}
				Vector3 temp = default;
				CubicPoint prePrePrePoint = null;
				CubicPoint prePrePoint = null;
				CubicPoint prePoint = null;
				CubicPoint prePrePointCp = null;
				CubicPoint prePointCp = null;
				Curve cur = (Curve)curveCharacter.curves[0];
				// Neighbours are taken before the deletion: prePoint is the vertex just before the
				// temporary point and becomes the new end, and prePrePoint comes before it.
				if (cur.points.Count > 1)
				{
					prePoint = (CubicPoint)cur.points[cur.points.Count - 2];
				}

				if (cur.points.Count > 2)
				{
					prePrePoint = (CubicPoint)cur.points[cur.points.Count - 3];
				}

				if (cur.points.Count > 3)
				{
					prePrePrePoint = (CubicPoint)cur.points[cur.points.Count - 4];
				}

				if (prePrePoint != null)
				{
					prePrePointCp = prePrePoint.Clone();
				}

				if (prePrePrePoint != null)
				{
					prePrePrePoint.Clone();
				}
				if (prePoint != null)
				{
					prePointCp = prePoint.Clone();
				}

				CurveCharacter.DeleteTemperaryPoint(curveCharacter, 0, out temp);

				if (prePoint != null)
				{
					if (prePrePoint != null)
					{
						// Restores prePrePoint's tangents in order. A customized vertex gets both
						// back; a vertex with ctrlPtA, or one followed by a line segment, gets its
						// out tangent back. A preceding handle or its own line flag restores both,
						// and a handle after a smooth vertex restores the in tangent.
						if (prePrePoint.tangentCustomized)
						{
							prePrePoint.inTangent = prePrePointCp.inTangent;
							prePrePoint.outTangent = prePrePointCp.outTangent;
						}
						else if (prePrePoint.ctrlPtA != null || prePoint.isLineSegment)
						{
							prePrePoint.outTangent = prePrePointCp.outTangent;
						}

						if (prePrePrePoint != null && (prePrePrePoint.ctrlPtA != null || prePrePrePoint.ctrlPtB != null) || prePrePoint.isLineSegment)
						{
							prePrePoint.inTangent = prePrePointCp.inTangent;
							prePrePoint.outTangent = prePrePointCp.outTangent;
						}
						if (prePrePoint.ctrlPtA != null && prePrePrePoint != null && prePrePrePoint.ctrlPtA == null && prePrePrePoint.ctrlPtB == null && !prePrePoint.isLineSegment)
						{
							prePrePoint.inTangent = prePrePointCp.inTangent;
						}

					}

					if (prePrePoint != null)
					{
						// The new end vertex gets its saved in tangent and an out tangent equal to
						// it, matching the open-end rule used when adding points.
						if (prePoint.tangentCustomized || prePrePoint.ctrlPtA != null || prePrePoint.ctrlPtB != null || prePoint.isLineSegment)
						{
							cur.points[cur.points.Count - 1] = prePoint;
							prePoint.inTangent = prePointCp.inTangent;
							prePoint.outTangent = prePoint.inTangent;
						}
					}
				}

				// Vertices up to and including cpStart get their tangents from the backups, so
				// ending a preview never alters the part of the curve drawn before this run.
				for (int i = 0; i <= cpStart; i++)
				{
					if (i < curve.points.Count && i < bk_points.Count)
					{
						CubicPoint curPt = (CubicPoint)curve.points[i];
						CubicPoint curPt_bk = (CubicPoint)bk_points[i];
						curPt.inTangent = curPt_bk.inTangent;
						curPt.outTangent = curPt_bk.outTangent;
					}
				}

				CurveCharacter.SetupCurveSegment(curveCharacter, 0);
				graphicWindow.UpdateAllViews();
			}
		}
	}
}
