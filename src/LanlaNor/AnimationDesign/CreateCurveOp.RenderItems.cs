/*
 * Draws the spline being built, routes undo and redo to the tool's own history, applies queued
 * handle drags on each update, and gathers snap data for new points. RenderItems draws the held
 * characters and snap markers, then dotted handle lines and small square markers for every cubic
 * control handle. Update first runs Update_Tagent, which passes pending cue info to
 * MoveFromCueInfo; that reshapes tangents through UpdateTangent and re-applies vertex attaching.
 * The snap fetchers try a retopo snap, then the general snap from an origin point, then the view
 * plane, and confine whatever they find. AlignAdjControlPoint gathers the selected and captured
 * circle-bezier points and rebuilds the curve units once if any of them changed.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class CreateCurveOp : BaseModelingOperation
	{
		/// <summary>
		/// Draws in a fixed order: held character, converting character, both snap markers, the
		/// handle overlay, then base.Render, so the base pass is drawn last.
		/// </summary>
		public void RenderItems()
		{
			if (this.character != null)
			{
				this.character.CharacterObject.Render();
			}

			if (this.convertingCharacter != null)
			{
				this.convertingCharacter.CharacterObject.Render();
			}

			if ( this.refSnapPt_New != null )
			{
				this.modelDesigner.RenderSnapPoint( this.refSnapPt_New );
			}

			if ( this.refSnapPt2 != null )
			{
				this.modelDesigner.RenderSnapPoint( this.refSnapPt2 );
			}

			// The handle overlay exists only for cubic curves; in circle-bezier mode only the
			// characters, snap markers and base pass are drawn.
			if ( ! this.IsInCircleBezierMode )
			{
				try
				{
					if ( this.curveCharacter != null )
					{
						// Tangents are drawn by the move-point tool's RenderCore when ShowTangents
						// is on, or when a cubic point was just created and the mouse has passed
						// it.
						if ( this.ShowTangents || ( this.lastCreatedCubicPtMousePtPassed && this.lastCreatedCubicPt != null ) )
						{
							int state = 0;
							this.modelDesigner.moveCurvePointOp.RenderCore( this.character, false, false, ref state, ! this.ShowTangents, this.scrTangentPoints, this.scrTangentPoints_Temp );
							// After the clear and copy, scrTangentPoints holds exactly the entries
							// left in scrTangentPoints_Temp by this render.
							this.scrTangentPoints.Clear();
							foreach ( MoveCurvePointOp.ScrTangentPoint tangentPt in this.scrTangentPoints_Temp )
							{
								this.scrTangentPoints.Add( tangentPt );
							}
						}
						if ( this.refInsertPt != null )
						{
							this.modelDesigner.RenderSnapPointBold( this.refInsertPt, false );
						}

						// matrices
						Matrix matView_Proj = this.graphicWindow.matView * this.graphicWindow.matProj;
						// m takes curve-local positions to world space; world points are then
						// taken to screen space by matView_Proj, whose TransformCoordinate divides
						// by w and so yields coordinates in the -1..1 range.
						Matrix m = this.curveCharacter.GetCurveHoldingMatrix();
						// Only the first curve of the character is drawn.
						Curve curve = (Curve) this.curveCharacter.curves[ 0 ];

						// points
						ArrayList cpts = curve.points;
						// Half the viewport size converts a pixel offset into -1..1 screen units:
						// a 5-pixel offset on an 800-pixel-wide viewport is 5 / 400 = 0.0125.
						float halfButtonWidth = this.graphicWindow.device.Viewport.Width / 2.0f;
						float halfButtonHeight = this.graphicWindow.device.Viewport.Height / 2.0f;
						for ( int ii = 0; ii < cpts.Count; ii++ )
						{
							// A temporary last point, the preview under the cursor, gets no
							// handles.
							if ( ii == cpts.Count - 1 && curve.lastPointIsTemperary )
							{
								break;
							}
							CubicPoint cp = (CubicPoint) cpts[ ii ];
							CubicPoint cpNext = null;
							// cpNext stays null for the final point, so handle lines toward a next
							// point are skipped there.
							if ( ii < cpts.Count - 1 )
							{
								cpNext = (CubicPoint) cpts[ ii + 1 ];
							}
							if ( cp.ctrlPtA != null || cp.ctrlPtB != null )
							{
								if ( cp.ctrlPtA != null && cp.ctrlPtB != null )
								{
									// With both handles, pass 0 links ctrlPtA to this point and
									// pass 1 links ctrlPtB to the next point, or to this point
									// when there is no next one.
									for ( int ap = 0; ap < 2; ap++ )
									{
										Vector3 vHandle;
										if ( ap == 0 )
										{
											vHandle = Vector3.TransformCoordinate( cp.ctrlPtA.v, m );
										}
										else
										{
											vHandle = Vector3.TransformCoordinate( cp.ctrlPtB.v, m );
										}
										Vector3 vPnt = Vector3.TransformCoordinate( cp.vPos, m );
										if ( ap == 1 && cpNext != null )
										{
											vPnt = Vector3.TransformCoordinate( cpNext.vPos, m );
										}
										Vector3 vHandleScr = Vector3.TransformCoordinate( vHandle, matView_Proj );
										Line curveLine = this.graphicWindow.line_WD1;
										Line curveLineDotted = this.graphicWindow.line_Stipple_WD1;
										curveLineDotted.Begin();
										// The handle and anchor are already in world space, so the
										// clipping draw gets the identity matrix.
										Character.DrawLineFrom2PointsCliping( curveLineDotted, this.handleNormalColor, this.graphicWindow, vHandle, vPnt, Matrix.Identity );
										curveLineDotted.End();
										curveLine.Begin();
										// The five corners trace a closed square, the fifth
										// repeating the first, centred on the handle's screen
										// position and cLineSize pixels from it on each axis.
										int cLineSize = Curve.SplineVertexSize + 1;
										Vector3 vDrawLineStart = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
										Vector3 vDrawLineStart2 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
										Vector3 vDrawLineStart3 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
										Vector3 vDrawLineStart4 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
										Vector3 vDrawLineStart5 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
										curveLine.DrawTransformed( new Vector3[] { vDrawLineStart, vDrawLineStart2, vDrawLineStart3, vDrawLineStart4, vDrawLineStart5 }, Matrix.Identity, new SlimDX.Color4( Curve.CurvePointColorActive ) );
										curveLine.End();
									}
								}
								else if ( cp.ctrlPtA != null )
								{
									// With only ctrlPtA, the dotted line runs to this point and,
									// when one exists, also to the next point.
									Vector3 vHandleScr = Vector3.TransformCoordinate( Vector3.TransformCoordinate( cp.ctrlPtA.v, m ), matView_Proj );
									Line curveLine = this.graphicWindow.line_WD1;
									Line curveLineDotted = this.graphicWindow.line_Stipple_WD1;
									curveLineDotted.Begin();
									Character.DrawLineFrom2PointsCliping( curveLineDotted, this.handleNormalColor, this.graphicWindow, Vector3.TransformCoordinate( cp.ctrlPtA.v, m ), Vector3.TransformCoordinate( cp.vPos, m ), Matrix.Identity );
									if ( cpNext != null )
									{
										Character.DrawLineFrom2PointsCliping( curveLineDotted, this.handleNormalColor, this.graphicWindow, Vector3.TransformCoordinate( cp.ctrlPtA.v, m ), Vector3.TransformCoordinate( cpNext.vPos, m ), Matrix.Identity );
									}
									curveLineDotted.End();
									curveLine.Begin();
									int cLineSize = Curve.SplineVertexSize + 1;
									Vector3 vDrawLineStart = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart2 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart3 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart4 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart5 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									curveLine.DrawTransformed( new Vector3[] { vDrawLineStart, vDrawLineStart2, vDrawLineStart3, vDrawLineStart4, vDrawLineStart5 }, Matrix.Identity, new SlimDX.Color4( Curve.CurvePointColorActive ) );
									curveLine.End();
								}
								else if ( cp.ctrlPtB != null )
								{
									// With only ctrlPtB, the dotted line runs only to the next
									// point, so on the final point just the square is drawn.
									Vector3 vHandleScr = Vector3.TransformCoordinate( Vector3.TransformCoordinate( cp.ctrlPtB.v, m ), matView_Proj );
									Line curveLine = this.graphicWindow.line_WD1;
									Line curveLineDotted = this.graphicWindow.line_Stipple_WD1;
									curveLineDotted.Begin();
									if ( cpNext != null )
									{
										Character.DrawLineFrom2PointsCliping( curveLineDotted, this.handleNormalColor, this.graphicWindow, Vector3.TransformCoordinate( cp.ctrlPtB.v, m ), Vector3.TransformCoordinate( cpNext.vPos, m ), Matrix.Identity );
									}
									curveLineDotted.End();
									curveLine.Begin();
									int cLineSize = Curve.SplineVertexSize + 1;
									Vector3 vDrawLineStart = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart2 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart3 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y + cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart4 = new Vector3( vHandleScr.X + cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									Vector3 vDrawLineStart5 = new Vector3( vHandleScr.X - cLineSize / halfButtonWidth, vHandleScr.Y - cLineSize / halfButtonHeight, vHandleScr.Z );
									curveLine.DrawTransformed( new Vector3[] { vDrawLineStart, vDrawLineStart2, vDrawLineStart3, vDrawLineStart4, vDrawLineStart5 }, Matrix.Identity, new SlimDX.Color4( Curve.CurvePointColorActive ) );
									curveLine.End();
								}
							}
						}
					}
				}
				catch ( Exception ex )
				{
					// Any exception in the overlay is swallowed so base.Render still runs; it is
					// shown only when the static debug flag is set.
					if ( AbstractGraphicWindow.DebugingStatic )
					{
						System.Windows.Forms.MessageBox.Show( ex.ToString() );
					}
				}
			}

			base.Render();
		}

		/// <summary>
		/// The tool takes its own steps while it holds a curve: a new curve's in undoRedoManager, a
		/// resumed spline's through it in the designer's history.
		/// </summary>
		public override bool AllowInternalUndoRedo
		{
			get { return this.character != null && this.undoRedoManager != null; }
		}

		/// <summary>
		/// Returns false when internal undo is off or has no step left, so the caller can fall back
		/// to its own undo.
		/// </summary>
		public override bool Undo()
		{
			if ( this.AllowInternalUndoRedo && this.undoRedoManager.CanUndo )
			{
				// The temporary preview point is removed before the stored step is applied, in
				// both Undo and Redo.
				this.RemoveTemporaryPoint();

				undoRedoManager.Undo();

				if ( ! this.IsInCircleBezierMode )
				{
					if ( this.curveCharacter != null )
					{
						// After the step changes the points, the segments of curve 0 are rebuilt
						// and all views refreshed; in circle-bezier mode neither happens here.
						CurveCharacter.SetupCurveSegment( this.curveCharacter, 0 );
					}
					this.graphicWindow.UpdateAllViews();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirrors Undo with CanRedo; returning false lets the caller use its own redo.
		/// </summary>
		public override bool Redo()
		{
			if ( this.AllowInternalUndoRedo && this.undoRedoManager.CanRedo )
			{
				this.RemoveTemporaryPoint();

				undoRedoManager.Redo();

				if ( ! this.IsInCircleBezierMode )
				{
					if ( this.curveCharacter != null )
					{
						CurveCharacter.SetupCurveSegment( this.curveCharacter, 0 );
					}
					this.graphicWindow.UpdateAllViews();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A step of the scene history ends the new curve's own steps, so its redo steps no longer
		/// come before the scene's.
		/// </summary>
		public override void OnUndoRedo()
		{
			base.OnUndoRedo();
			if ( this.undoRedoManager != null )
			{
				// Clearing drops both undo and redo steps of the new curve, so after a scene step
				// the tool's Undo returns false until new steps are recorded.
				this.undoRedoManager.Clear();
			}
		}

		/// <summary>
		/// Queued handle moves are applied before the tooltip is chosen, then base.Update runs
		/// last.
		/// </summary>
		public override void Update()
		{
			this.Update_Tagent();

			// The tooltip is reset on every call, so it clears as soon as the mode or the modifier
			// keys no longer match.
			string newToolTips = null;
			if ( this.IsInCircleBezierMode && this.curve != null )
			{
				// The closed checkbox follows curve.isEnclosed and is written only when it
				// differs.
				if ( this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked != this.curve.isEnclosed )
				{
					this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked = this.curve.isEnclosed;
				}
				if ( ! this.IsConvertingCBCurve && ! this.IsMergingCBCurve && this.capturedCurvePt == null )
				{
					// ModifierKeys is compared for equality, so Control alone, Shift alone and
					// Shift+Control each give one tooltip, while any extra modifier such as Alt
					// gives none.
					if ( Control.ModifierKeys == Keys.Control )
					{
						newToolTips = "Insert BEZIER Point";
					}
					else if ( Control.ModifierKeys == Keys.Shift )
					{
						newToolTips = "Insert CIRCLE Point";
					}
					else if ( Control.ModifierKeys == ( Keys.Shift | Keys.Control ) )
					{
						newToolTips = "Insert JOINT Point";
					}
				}
			}
			AbstractGraphicWindow.strToolTips = newToolTips;

			base.Update();
		}

		/// <summary>
		/// Returns at once when tangents are hidden, leaving any queued cue info unapplied until
		/// tangents are shown again.
		/// </summary>
		private void Update_Tagent()
		{
			if ( ! this.ShowTangents )
			{
				return;
			}

			// The cue info is read and then cleared, so each queued move is applied at most once.
			UpdateCueInfo berfore_updateCueInfo = this.updateCueInfo;
			if ( berfore_updateCueInfo != null )
			{
				this.MoveFromCueInfo( berfore_updateCueInfo );
			}
			this.updateCueInfo = null;

			// When the designer reports a cancelled action after this tool made a change while
			// holding a point or handle, the drag state is reset and the designer's temporary
			// record restored; without a temporary record nothing is reset.
			if ( this.modelDesigner.changeFlags.actionCanceled && this.changeMade )
			{
				if ( this.capturedPt != null || this.capturedPtCB != null || this.inHandleHighLighted || this.outHandleHighLighted )
				{
					if ( this.modelDesigner.undoRedoManager.HasTemperaryRecord )
					{
						this.changeMade = false;
						this.capturedPt = null;
						this.inHandleHighLighted = false;
						this.outHandleHighLighted = false;
						this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing unless the cue info names both a curve character and a curve, and a point
		/// or handle was held.
		/// </summary>
		private void MoveFromCueInfo( UpdateCueInfo updateCueInfoIn )
		{
			if ( updateCueInfoIn.curveCharacter != null && updateCueInfoIn.curve != null )
			{
				if ( updateCueInfoIn.capturedPt != null || updateCueInfoIn.capturedPtCB != null || updateCueInfoIn.inHandleHighLighted || updateCueInfoIn.outHandleHighLighted )
				{
					Matrix curveModelMatrix = updateCueInfoIn.curveCharacter.GetCurveSpaceMatrix();

					// Tangents change only when a handle was highlighted; a captured point without
					// a handle skips to vertex attaching.
					if ( updateCueInfoIn.capturedPt == null || updateCueInfoIn.inHandleHighLighted || updateCueInfoIn.outHandleHighLighted )
					{
						if ( updateCueInfoIn.inHandleHighLighted || updateCueInfoIn.outHandleHighLighted )
						{
							// Update tangent
							if ( updateCueInfoIn.curveCharacter != null && updateCueInfoIn.curve != null && updateCueInfoIn.capturedPtIndex > -1 && updateCueInfoIn.capturedPtIndex < updateCueInfoIn.curve.NumPoints )
							{
								if ( updateCueInfoIn.inHandleHighLighted )
								{
									// The in tangent points from the anchor toward the cursor and
									// the out tangent the other way, both scaled by tangentK:
									// anchor (0,0,0), cursor (2,0,0), tangentK 3 gives in (6,0,0)
									// or out (-6,0,0).
									Vector3 newInTangent = this.tangentK * ( updateCueInfoIn.vPosition - updateCueInfoIn.snapPt.v );
									UpdateTangent( updateCueInfoIn.capturedPtIndex, newInTangent, updateCueInfoIn.outTangent );
								}
								else
								{
									Vector3 newOutTangent = this.tangentK * ( updateCueInfoIn.snapPt.v - updateCueInfoIn.vPosition );
									UpdateTangent( updateCueInfoIn.capturedPtIndex, updateCueInfoIn.inTangent, newOutTangent );
								}
								CurveCharacter.SetupCurveSegment( this.curveCharacter, 0 );
								updateCueInfoIn.character.ComputeProfileData();
								updateCueInfoIn.character.RenderBoundingBox( true );
								this.changeMade = true;
								this.graphicWindow.UpdateAllViews();
							}
						}
					}
					// Vertex attaching runs for point drags as well as handle drags, but only if
					// the curve character is found among meshSplineCharacters.
					CharacterHolder foundCurveCharacterHolder = null;
					foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
					{
						if ( ch.character == updateCueInfoIn.curveCharacter )
						{
							foundCurveCharacterHolder = ch;
							break;
						}
					}
					if ( foundCurveCharacterHolder != null )
					{
						this.modelDesigner.OnCurveModified_ApplyVertexAttaching( foundCurveCharacterHolder );
					}
				}
			}
		}

		/// <summary>
		/// Which handle leads is taken from the tool's own inHandleHighLighted field. Symmetric
		/// copies the dragged tangent onto the other; Asymmetric gives the other the dragged
		/// direction but keeps its own length: dragged in (3,4,0), length 5, with out length 10
		/// gives out (6,8,0). A zero dragged tangent skips scaling, avoiding a division by zero.
		/// </summary>
		private void UpdateTangent( int pointIndex, Vector3 inTangent, Vector3 outTangent )
		{
			if ( this.inHandleHighLighted )
			{
				if ( this.Symmetric )
				{
					outTangent = inTangent;
				}
				else if ( this.Asymmetric && inTangent != Vector3.Zero )
				{
					outTangent = inTangent * ( outTangent.Length() / inTangent.Length() );
				}
			}
			else
			{
				if ( this.Symmetric )
				{
					inTangent = outTangent;
				}
				else if ( this.Asymmetric && outTangent != Vector3.Zero )
				{
					inTangent = outTangent * ( inTangent.Length() / outTangent.Length() );
				}
			}
			// The result is written to curve 0 and the character's profile data recomputed.
			CurveCharacter.UpdateTangent( this.curveCharacter, 0, pointIndex, false, inTangent, outTangent, null, null );
			this.character.ComputeProfileData();
		}

		/// <summary>
		/// Every out value is set to null or false first, so any path that finds no match returns
		/// these defaults.
		/// </summary>
		public static void GetSplinePointSnapInfo( ModelDesigner modelDesigner, object snappedObject, CurveCharacter curveCharacter, Curve curve, out ReferenceVector3 inBiTangent, out ReferenceVector3 outBiTangent, out bool inTangentCutomed, out bool outTangentCutomed, out bool snappedToSplineVertex, out ReferenceVector3 inTangent, out ReferenceVector3 outTangent )
		{
			inBiTangent = null;
			inTangentCutomed = false;
			outBiTangent = null;
			outTangentCutomed = false;
			snappedToSplineVertex = false;
			inTangent = null;
			outTangent = null;
			if ( snappedObject != null )
			{
				// For a mesh element or plain vector, the snap matrix's second row becomes the
				// bitangent, moved into curve-local space by the inverse holding matrix;
				// TransformNormal ignores translation. Tangents stay null here.
				if (
						snappedObject is Vertex ||
						snappedObject is Vertex ||
						snappedObject is Edge ||
						snappedObject is Polygon ||
						snappedObject is ReferenceVector3
					)
				{
					ReferenceMatrix refMatrix = CreateBasicObjectOp.GetSnapMatrix( snappedObject );
					if ( refMatrix != null && curve != null )
					{
						Matrix matInv = Matrix.Invert( curveCharacter.GetCurveHoldingMatrix() );
						Vector3 v = Vector3.TransformNormal( new Vector3( refMatrix.matrix.M21, refMatrix.matrix.M22, refMatrix.matrix.M23 ), matInv );
						if ( modelDesigner.AutoSetNewSplinePointSpaceInfo )
						{
							inBiTangent = new ReferenceVector3( v );
							outBiTangent = new ReferenceVector3( v );
							inTangentCutomed = true;
							outTangentCutomed = true;
						}
					}
				}
				else if ( snappedObject is ReferenceObjectVector3 && ( (ReferenceObjectVector3) snappedObject ).obj is CubicPoint )
				{
					CubicPoint cp = (CubicPoint) ( (ReferenceObjectVector3) snappedObject ).obj;
					foreach ( CharacterHolder ch in modelDesigner.meshSplineCharacters )
					{
						// The curve being built is skipped, so a snap to one of its own points
						// matches nothing here.
						if ( ! ch.hidden_XXX && ! ch.isMeshObject && ch.character != curveCharacter )
						{
							CurveCharacter ccTemp = (CurveCharacter) ch.character;
							foreach ( CubicPoint cpTemp in ( (Curve)ccTemp.curves[ 0 ] ).points )
							{
								if ( cpTemp == cp )
								{
									if ( modelDesigner.AutoSetNewSplinePointSpaceInfo )
									{
										Matrix trans = ccTemp.GetCurveHoldingMatrix() * Matrix.Invert( curveCharacter.GetCurveHoldingMatrix() );
										if ( cp.inBiTangent != null )
										{
											inBiTangent = new ReferenceVector3( Vector3.TransformNormal( cp.inBiTangent.v, trans ) );
										}
										if ( cp.outBiTangent != null )
										{
											outBiTangent = new ReferenceVector3( Vector3.TransformNormal( cp.outBiTangent.v, trans ) );
										}
										inTangentCutomed = cp.inTangentCutomedInternal;
										outTangentCutomed = cp.outTangentCutomedInternal;
										snappedToSplineVertex = true;
										inTangent = new ReferenceVector3( Vector3.TransformNormal( cp.inTangent, trans ) );
										outTangent = new ReferenceVector3( Vector3.TransformNormal( cp.outTangent, trans ) );
									}

									// Returns on the first match even when auto space info is off,
									// in which case every out value keeps its default.
									return;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Exit runs before restart, so the current spline is ended before the tool begins a fresh
		/// one.
		/// </summary>
		private void FinishCurrentSpline()
		{
			this.OnExit();
			this.OnBegin( true );
		}

		/// <summary>
		/// Sources are tried in order: retopo snap, the general snap from an origin point, then the
		/// view plane.
		/// </summary>
		private ReferenceVector3 FetchSnapPoint_CubicCurve( bool realTimeSnap, float eX, float eY, out object snappedObject, out bool isOrthographicPlaneSnapping )
		{
			snappedObject = null;
			isOrthographicPlaneSnapping = false;
			ReferenceVector3 retopoVert = GetRetopoSnapPoint( this.modelDesigner, eX, eY );

			if ( retopoVert == null )
			{
				ReferenceVector3 snapOrigin = null;
				if ( this.curve != null )
				{
					CubicPoint snapOriginCp = null;
					// The origin is the captured point when its index is valid; else the
					// second-to-last point when the last is temporary (4 points give index 2),
					// needing at least 2 points; else the last point. It is converted to world
					// space.
					if ( capturedPt_Index > -1 && capturedPt_Index < this.curve.points.Count )
					{
						snapOriginCp = (CubicPoint) this.curve.points[ this.capturedPt_Index ];
					}
					else if ( CurveCharacter.IsLastPointTemperary( this.curveCharacter, 0 ) )
					{
						if ( this.curve.points.Count > 1 )
						{
							snapOriginCp = (CubicPoint) this.curve.points[ this.curve.points.Count - 2 ];
						}
					}
					else if ( this.curve.points.Count > 0 )
					{
						snapOriginCp = (CubicPoint) this.curve.points[ this.curve.points.Count - 1 ];
					}

					if ( snapOriginCp != null )
					{
						snapOrigin = new ReferenceVector3( Vector3.TransformCoordinate( snapOriginCp.vPos, this.curveCharacter.GetCurveHoldingMatrix() ) );
					}
				}
				retopoVert = GetSnapPoint( this.modelDesigner, this.MoveInViewPlane, snapOrigin, realTimeSnap, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, out snappedObject, out isOrthographicPlaneSnapping );
			}
			// The channel flag is set whether or not any snap point was found.
			if ( this.isInChanneledOperationMode )
			{
				this.firstSnapPtDetectedOnChannelOperation = true;
			}
			if ( retopoVert == null )
			{
				retopoVert = GetViewPlaneSnapPoint( this.modelDesigner, this.curveCharacter );
			}
			if ( retopoVert != null )
			{
				// isOrthographicPlaneSnapping is set only by GetSnapPoint, so a retopo hit never
				// gets the camera-depth confinement; the retopo-mode confinement applies to any
				// found point.
				if ( isOrthographicPlaneSnapping )
				{
					ConfineSnapPointOnCameraDepth( this.modelDesigner, retopoVert, this.curveCharacter );
				}
				ConfineSnapPointOnRetopoMode( this.modelDesigner, retopoVert, this.modelDesigner.snappingManager.SnapToPlane );
			}
			return retopoVert;
		}

		/// <summary>
		/// A circle-bezier point under the cursor wins; its cursor position comes from the present
		/// target's cursorClerk, not from eX and eY, which feed only the retopo snap.
		/// </summary>
		private ReferenceVector3 FetchSnapPoint_CBCurve( int eX, int eY )
		{
			ReferenceVector3 snapPt = null;
			CBCurvePoint origoinCt = null;

			if ( this.SnapToVertex )
			{
				origoinCt = this.GetUnderCursorCurvePoint( this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent, true, false, AnimationDesignGraphicWindow.snappingTolerance );
			}

			if ( origoinCt != null )
			{
				// A point snapped this way is converted to world space and returned without either
				// confinement step.
				snapPt = new ReferenceVector3( Vector3.TransformCoordinate( origoinCt.vPos, this.curveCharacter.GetCurveHoldingMatrix() ) );
			}
			else
			{
				bool realTimeSnap = true;

				snapPt = GetRetopoSnapPoint( this.modelDesigner, eX, eY );
				object snappedObject = null;
				bool isOrthographicPlaneSnapping = false;
				if ( snapPt == null )
				{
					ReferenceVector3 rvOrigin = new ReferenceVector3( this.initialPt );
					// The general snap measures from initialPt instead of a curve point.
					snapPt = GetSnapPoint( this.modelDesigner, this.MoveInViewPlane, rvOrigin, realTimeSnap, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, out snappedObject, out isOrthographicPlaneSnapping );
				}
				if ( snapPt == null )
				{
					snapPt = GetViewPlaneSnapPoint( this.modelDesigner, this.curveCharacter );
				}
				if ( snapPt != null )
				{
					if ( isOrthographicPlaneSnapping )
					{
						ConfineSnapPointOnCameraDepth( this.modelDesigner, snapPt, this.curveCharacter );
					}
					ConfineSnapPointOnRetopoMode( this.modelDesigner, snapPt, this.modelDesigner.snappingManager.SnapToPlane );
				}
			}

			return snapPt;
		}

		/// <summary>
		/// Marks the character as transformed and notifies listeners after rebuilding the units.
		/// </summary>
		private void BuildCBCurveUnits()
		{
			Curve.BuildCBCurveUnits( this.curveCharacter, this.curve );
			this.character.changeFlags.transformed = true;
			this.OnCurveModified();
		}

		/// <summary>
		/// Returns an empty list outside circle-bezier mode. Endpoints are always listed; an
		/// interior point is left off only when it is a control point next to a circle point. For
		/// A, C (control), O (circle), D the result is A, O, D.
		/// </summary>
		private ArrayList GetExcludeEllipsePoints()
		{
			ArrayList excludeEllipsePoints = new ArrayList();

			if ( this.IsInCircleBezierMode )
			{
				for ( int ii = 0; ii < this.curve.curveCBPts.Count; ii++ )
				{
					if ( ii == 0 || ii == this.curve.curveCBPts.Count - 1 )
					{
						excludeEllipsePoints.Add( this.curve.curveCBPts[ ii ] );
					}
					else
					{
						CBCurvePoint pA = (CBCurvePoint) this.curve.curveCBPts[ ii - 1 ];
						CBCurvePoint p0 = (CBCurvePoint) this.curve.curveCBPts[ ii ];
						CBCurvePoint pB = (CBCurvePoint) this.curve.curveCBPts[ ii + 1 ];
						if ( ! ( p0.isControlPt && ( pA.isCirclePt || pB.isCirclePt ) ) )
						{
							excludeEllipsePoints.Add( this.curve.curveCBPts[ ii ] );
						}
					}
				}
			}

			return excludeEllipsePoints;
		}

		private void AlignAdjControlPoint( CBCurvePoint cpIn, Vector3 vMoved )
		{
			// Works only while exactly Shift or Shift+Control is held.
			if ( Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == ( Keys.Shift | Keys.Control ) )
			{
				if ( this.curve != null && this.curve.curveCBPts != null )
				{
					ArrayList cpsToProcess = new ArrayList();
					foreach ( CBCurvePoint cpTemp in this.selectedCBPts )
					{
						cpsToProcess.Add( cpTemp );
					}
					// The captured point is added only if not already selected, so no point is
					// processed twice.
					if ( this.capturedCurvePt != null && ! cpsToProcess.Contains( this.capturedCurvePt ) )
					{
						cpsToProcess.Add( this.capturedCurvePt );
					}
					if ( cpsToProcess.Count > 0 )
					{
						// The move offset is kept only when cpIn is the single point processed;
						// for a group or a different point a zero offset is passed.
						if ( cpsToProcess.Count > 1 || cpsToProcess[ 0 ] != cpIn )
						{
							vMoved = Vector3.Zero;
						}

						ArrayList excludeEllipsePoints = this.GetExcludeEllipsePoints();

						// The curve units are rebuilt once after the loop, and only if some point
						// was actually realigned.
						bool updated = false;
						foreach ( CBCurvePoint cp in cpsToProcess )
						{
							if ( AlignAdjControlPointCore( cp, vMoved, excludeEllipsePoints, this.curve.isEnclosed ) )
							{
								updated = true;
							}
						}
						if ( updated )
						{
							BuildCBCurveUnits();
						}
					}
				}
			}
		}
	}
}
