/*
 * Handles mouse input for a chamfer operation on mesh edges or polygons and holds static geometry
 * helpers. A left press stores the press point. A vertical drag past a threshold builds the
 * chamfer at zero offset inside a temporary undo key, and later drags move the chamfer points.
 * Mouse-up then confirms or recovers that key depending on how far the drag went. In vertex or
 * edge weight mode, hovering picks the weight item nearest the cursor and clicking toggles its
 * selection, and the average selected weight is pushed to the weight control. The static helpers
 * find a vertex loop's area centroid by flattening it onto its plane and measuring a GDI+ region.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;



namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// ChamferEdgeOp
	/// </summary>
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		#region Control Events

		/// <summary>
		/// OnMouseUp
		/// </summary>
		public override void OnMouseUp(
			object				sender,
			MouseEventArgs		e)
		{
			// While the preview form is open, the release is swallowed entirely, and even
			// base.OnMouseUp is not called.
			if(extrudPreviewForm != null)
			{
				return;
			}

			if(CanPerformActionOnMouseAction() == false)
			{
				return;
			}

			// A weight-mode click on a highlighted item was only a selection toggle in
			// OnMouseDownCore, so the release goes straight to base and leaves the chamfer state
			// alone.
			if(
				(InVertexWeightMode == true && this.highlightedVertexWeightInfo != null)
					|| (InEdgeWeightMode == true && this.highlightedEdgeWeightInfo != null))
			{
				base.OnMouseUp(sender, e);
				return;
			}

			if(e.Button == MouseButtons.Left)
			{
				// Clears the drag's transient display and cue state before the temporary undo key
				// is resolved.
				LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
				LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;

				initialEdge2 = null;

				moveChamferPointsCueInfo = null;

				// Drops any segment step that OnMouseWheel queued during this drag.
				this.incSegInWait = 0;

				updateInWait = false;
                keyDownSender = null;

				// A temporary undo key exists only if OnMouseMoveCore built a chamfer during this
				// drag, and each branch below either confirms it or recovers from it.
				if(chamferConstructed == true)
				{
					if(chamfered == true)
					{
						try
						{
							// Starts as true, so when moveStepValue is 0 every chamfered drag
							// commits, however small.
							bool mouseDraggedFarEnough = true;

							if(modelDesigner.graphicWindow.moveStepValue != 0.0f)
							{
								if(chamferPolygon == true)
								{
									// The drag must exceed half a move step. With moveStepValue
									// 0.2 a total of 0.08 fails the test (0.08 <= 0.1) and the
									// geometry is recovered, while 0.15 commits.
									mouseDraggedFarEnough = Math.Abs(this.totalExtrudeAmountPoly) > 0.5f * modelDesigner.graphicWindow.moveStepValue;
								}
								else
								{
									mouseDraggedFarEnough = Math.Abs(this.TotalExtrudeAmount) > 0.5f * modelDesigner.graphicWindow.moveStepValue;
								}
							}

							if(mouseDraggedFarEnough == true)
							{
								this.UpdateChamferedComponents();

								// The chamfered components are updated first, then the temporary
								// key is made permanent and its redundant data pruned.
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								modelDesigner.undoRedoManager.RemoveRedundantData();

								this.onMouseMoveChamferConstructDisabled = false;
							}
							else
							{
								// The drag was too short, so the mesh goes back to the state
								// recorded when the chamfer was built.
								modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

								this.onMouseMoveChamferConstructDisabled = false;
							}
						}
						catch(Exception ex)
						{
							// Any failure while committing still recovers the temporary key, and
							// the message box appears only in debug mode.
							if(LanlaNor.AbstractGraphicWindow.DebugingStatic == true)
							{
								MessageBox.Show(ex.ToString());
							}

							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					else
					{
						// The chamfer was built but never chamfered, so the recorded state is
						// restored.
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
				}

				// These flags are reset on every left release so that the next drag has to rebuild
				// the chamfer from scratch.
				chamfered				= false;
				chamferConstructed		= false;
			}

			base.OnMouseUp(sender, e);
		}

		/// <summary>
		/// OnMouseDown
		/// </summary>
		public override void OnMouseDown(
			object sender,
			MouseEventArgs e)
		{
			// Passes false, so weight-mode clicks get the toggle handling; a caller passing true
			// skips that branch.
			OnMouseDownCore(sender, e, false);
		}

		/// <summary>
		/// OnMouseDownCore
		/// </summary>
		private void OnMouseDownCore(
			object sender,
			MouseEventArgs e, bool isFromLabelCtrl)
		{
			if(CanPerformActionOnMouseAction() == false)
			{
				return;
			}

			// In weight mode, a left click on the highlighted vertex or edge flips its selected
			// flag and refreshes the averaged weight in the control. If both modes are on, both
			// items can toggle in one click.
			if(
				isFromLabelCtrl == false
					&& ((InVertexWeightMode == true && this.highlightedVertexWeightInfo != null)
					|| (InEdgeWeightMode == true && this.highlightedEdgeWeightInfo != null)))
			{
				if(e.Button == MouseButtons.Left)
				{
					if(this.chamferUnits != null && this.chamferUnits.Count > 0)
					{
						if(InVertexWeightMode == true && this.highlightedVertexWeightInfo != null)
						{
							this.highlightedVertexWeightInfo.selected = !this.highlightedVertexWeightInfo.selected;

							SetWeightValueControlValueBaseOnSelection();
						}

						if(InEdgeWeightMode == true && this.highlightedEdgeWeightInfo != null)
						{
							this.highlightedEdgeWeightInfo.selected = !this.highlightedEdgeWeightInfo.selected;

							SetWeightValueControlValueBaseOnSelection();
						}
					}
				}

				base.OnMouseDown(sender, e);
				return;
			}

			if(e.Button == MouseButtons.Left)
			{
				// With the preview form open, the running total is reloaded from the numeric
				// control, so the next drag continues from the typed value. chamferPolygon decides
				// whether the polygon control or the edge control is read.
				if(extrudPreviewForm != null)
				{
					if(this.chamferPolygon == true)
					{
						this.totalExtrudeAmountPoly = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
					}
					else
					{
						this.totalExtrudeAmount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;
					}
				}

				// mouseLeftBtnDownPt is kept to test the start threshold in OnMouseMoveCore, while
				// xSave/ySave hold the last position for the per-move deltas.
				this.mouseLeftBtnDownPt = new SlimDX.Vector2(e.X, e.Y);
				xSave = e.X;
				ySave = e.Y;
			}

			base.OnMouseDown(sender, e);
		}

		/// <summary>
		/// DetectWeightItem
		/// </summary>
		private void DetectWeightItem(float x, float y)
		{
			// In vertex mode, picks the weight item closest to the cursor on screen and breaks
			// near ties by depth along the view ray. In edge mode, picks the item at the smallest
			// view depth among the edges under the cursor.
			float mouseSelectionAllowance = ModelDesigner.mouseSelectionAllowance;

			if(InVertexWeightMode == true)
			{
				VertexWeightInfo vertexWeightInfo = null;

				// Each candidate's depth is its dot product with the unit ray from the eye toward
				// the look-at point.
				SlimDX.Vector3 startVec = this.graphicWindow.selectedPresentTarget.vEyePt;
				SlimDX.Vector3 directionVec = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt - startVec;
				directionVec.Normalize();

				// Here depth holds the best screen distance found so far, and vProjZ holds that
				// winner's view depth.
				float depth = float.MaxValue;
				float vProjZ = float.MaxValue;

				foreach(ChamferUnit chamferUnit in this.chamferUnits)
				{
					foreach(Vertex vert in chamferUnit.vertex_weight_table.Keys)
					{
						VertexWeightInfo vertexWeightInfo2 = (VertexWeightInfo)chamferUnit.vertex_weight_table[vert];

						// Projected points whose Z lies outside the open range (0, 1) are skipped,
						// since they fall outside the projection's depth range.
						if(vertexWeightInfo2.vProj.Z <= 0.0f
							|| vertexWeightInfo2.vProj.Z >= 1.0f)
						{
							continue;
						}

						// A cheap square box test runs before the square-root distance.
						if(Math.Abs(vertexWeightInfo2.vProj.X - x) >= mouseSelectionAllowance
							|| Math.Abs(vertexWeightInfo2.vProj.Y - y) >= mouseSelectionAllowance)
						{
							continue;
						}

						float vPosZ = SlimDX.Vector3.Dot(vertexWeightInfo2.vPos - startVec, directionVec);

						float distance = (float)System.Math.Sqrt((vertexWeightInfo2.vProj.X - x) * (vertexWeightInfo2.vProj.X - x)
							+ (vertexWeightInfo2.vProj.Y - y) * (vertexWeightInfo2.vProj.Y - y));

						if(distance >= mouseSelectionAllowance)
						{
							continue;
						}

						// A candidate clearly closer on screen wins outright. Within half the
						// allowance, the nearer one in depth wins instead. With allowance 6 and a
						// best distance of 2, a candidate at distance 4 is within 3, so it
						// replaces the best only if its vPosZ is smaller.
						if(vertexWeightInfo == null
							|| Math.Abs(distance - depth) > 0.5f * mouseSelectionAllowance)
						{
							if(depth > distance)
							{
								depth = distance;
								vProjZ = vPosZ;
								vertexWeightInfo = vertexWeightInfo2;
							}
						}
						else
						{
							if(vPosZ < vProjZ)
							{
								depth = distance;
								vProjZ = vPosZ;
								vertexWeightInfo = vertexWeightInfo2;
							}
						}
					}
				}

				// Stays null when no vertex is within range, which clears the highlight.
				highlightedVertexWeightInfo = vertexWeightInfo;
			}

			if(InEdgeWeightMode == true)
			{
				EdgeWeightInfo edgeWeightInfo = null;

				SlimDX.Vector3 startVec = this.graphicWindow.selectedPresentTarget.vEyePt;
				SlimDX.Vector3 directionVec = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt - startVec;
				directionVec.Normalize();

				float depth = float.MaxValue;

				foreach(ChamferUnit chamferUnit in this.chamferUnits)
				{
					foreach(Edge edge in chamferUnit.edge_weight_table.Keys)
					{
						EdgeWeightInfo edgeWeightInfo2 = (EdgeWeightInfo)chamferUnit.edge_weight_table[edge];

						PointF vPt = new PointF(x, y);

						PointF pt1 = new PointF(edgeWeightInfo2.vProjA.X, edgeWeightInfo2.vProjA.Y);
						PointF pt2 = new PointF(edgeWeightInfo2.vProjB.X, edgeWeightInfo2.vProjB.Y);

						// Only edges flagged in view are tested, and their bounding box is padded
						// by the allowance plus 0.1.
						if(edgeWeightInfo2.isEdgeInView == true)
						{
							float mouseSelectionAllowance2 = ModelDesigner.mouseSelectionAllowance + 0.1f;

							// The two ranges accept the cursor whichever endpoint has the smaller
							// X (and, below, the smaller Y).
							if((x > pt1.X - mouseSelectionAllowance2 && x < pt2.X + mouseSelectionAllowance2)
								|| (x > pt2.X - mouseSelectionAllowance2 && x < pt1.X + mouseSelectionAllowance2))
							{
								if((y > pt1.Y - mouseSelectionAllowance2 && y < pt2.Y + mouseSelectionAllowance2)
									|| (y > pt2.Y - mouseSelectionAllowance2 && y < pt1.Y + mouseSelectionAllowance2))
								{
									float positionWeight;

									// positionWeight is where the cursor projects along the screen
									// segment. For example 0.25 picks the 3D point a quarter of
									// the way from vPosA to vPosB, whose depth is then compared.
									if(My3DUtil.FindMouseOverLinePosition(
										vPt,
										pt1,
										pt2,
										mouseSelectionAllowance,
										true,
										out positionWeight) == true)
									{
										SlimDX.Vector3 vPos = edgeWeightInfo2.vPosA + positionWeight * (edgeWeightInfo2.vPosB - edgeWeightInfo2.vPosA);

										float vPosZ = SlimDX.Vector3.Dot(vPos - startVec, directionVec);

										// Edges use only depth: the nearest hit edge along the
										// view ray wins, with no screen-distance tie-break.
										if(vPosZ < depth)
										{
											depth = vPosZ;
											edgeWeightInfo = edgeWeightInfo2;
										}
									}
								}
							}
						}
					}
				}

				highlightedEdgeWeightInfo = edgeWeightInfo;
			}
		}

		/// <summary>
		/// OnMouseMove
		/// </summary>
		public override void OnMouseMove(
			object sender,
			MouseEventArgs e)
		{
			OnMouseMoveCore(sender, e, false);
		}

		/// <summary>
		/// OnMouseMoveCore
		/// </summary>
		private void OnMouseMoveCore(
			object sender,
			MouseEventArgs e, bool isFromLabelCtrl)
		{
			// While a segment key command runs, moves are ignored completely, and base does not
			// see them either.
			if(this.segmentKeyCommanding == true)
			{
				return;
			}

			if(this.CanPerformActionOnMouseAction() == false)
			{
				return;
			}

			// In weight mode, moves with no button held only refresh the hover pick. Moves over a
			// highlighted item go to base without building or moving a chamfer.
			if(
				(isFromLabelCtrl == false
				&& ((InVertexWeightMode == true && this.highlightedVertexWeightInfo != null)
				|| (InEdgeWeightMode == true && this.highlightedEdgeWeightInfo != null)))
				|| (isFromLabelCtrl == false
				&& e.Button == MouseButtons.None
				&& (InVertexWeightMode == true || InEdgeWeightMode == true)))
			{
				if(e.Button == MouseButtons.None)
				{
					if(this.chamferUnits != null && this.chamferUnits.Count > 0)
					{
						DetectWeightItem(
							e.X,
							e.Y);
					}
				}

				base.OnMouseMove(sender, e);
				return;
			}

			// mouseLeftBtnDown must also be set, so a left button that is physically held is not
			// enough on its own.
			if((e.Button & MouseButtons.Left) == MouseButtons.Left
				&& this.mouseLeftBtnDown == true)
			{
				// These are per-event deltas, because xSave/ySave are advanced on every move.
				int dX = (e.X - xSave);
				int dY = (e.Y - ySave);

				xSave = e.X;
				ySave = e.Y;

				// Screen Y grows downward, so moving up 3 pixels gives dY = -3 and a reading of
				// +3. In left-right mode a move 3 pixels right gives -3, or +3 if inverted.
				int upDownReading = -dY;

				if(AnimationDesignGraphicWindow.cursorUpDownTransformingInvert == true)
				{
					upDownReading = -upDownReading;
				}

				if(AnimationDesignGraphicWindow.cursorLeftRightTransforming == true
					|| AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert == true)
				{
					upDownReading = -dX;

					if(AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert == true)
					{
						upDownReading = -upDownReading;
					}
				}

				// Motion only along the ignored axis gives 0, which neither builds nor moves the
				// chamfer.
				if(Math.Abs(upDownReading) > 0)
				{
					// The chamfer is built at most once per drag, and never while the preview form
					// supplies the values.
					if(this.chamferConstructed == false
						&& this.extrudPreviewForm == null)
					{
						this.accumulatedMove = 0.0f;
						this.performedMove = 0.0f;
						this.lastScaleReading = 0;

						LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);

						// Construction starts only once the pointer has left the press point by
						// more than the threshold on either axis.
						if(Math.Abs(this.mouseLeftBtnDownPt.X - e.X) > ModelDesigner.MinMouseMoveExtrusionThreshold
							|| Math.Abs(this.mouseLeftBtnDownPt.Y - e.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold)
						{
							this.constructingExtrusion = true;

							Component specialComponent = null;
							Polygon chamferedPoly = null;
							Edge chamferedEdge = null;

							// Checks whether any enabled component (its base mesh when subdivided)
							// already has a selected polygon or edge. The breaks stop at the first
							// hit.
							bool objectMeshCharacterHaveSelectedComponent = false;

							foreach(CharacterHolder characterHolderTmp in modelDesigner.AllSelectedEditableMeshCharacters)
							{
								foreach(Component componentTmp in characterHolderTmp.components)
								{
									if(componentTmp.Disabled == true)
									{
										continue;
									}

									Component component2;

									if(componentTmp.Subdivided == true)
									{
										component2 = componentTmp.baseMeshComponent;
									}
									else
									{
										component2 = componentTmp;
									}

									if(chamferPolygon == true)
									{
										foreach(Polygon poly in component2.ar_Polys)
										{
											if(poly.selected == true)
											{
												objectMeshCharacterHaveSelectedComponent = true;

												break;
											}
										}
									}
									else
									{
										foreach(Edge edge in component2.ar_Edges)
										{
											if(edge.selected == true)
											{
												objectMeshCharacterHaveSelectedComponent = true;

												break;
											}
										}
									}

									if(objectMeshCharacterHaveSelectedComponent == true)
									{
										break;
									}
								}

								if(objectMeshCharacterHaveSelectedComponent == true)
								{
									break;
								}
							}

							// With nothing selected, the fallback is the stored initialPoly or the
							// engine's highlighted polygon, lifted to its top parent if
							// subdivided. It and its edges are selected for now so that the
							// gathering loop below includes them.
							if(chamferPolygon == true)
							{
								if(objectMeshCharacterHaveSelectedComponent == false)
								{
									if(this.initialPoly != null)
									{
										chamferedPoly = this.initialPoly;
									}
									else
									{
										chamferedPoly = modelDesigner.streamLineEngine.HighlightedPoly;
									}

									if(chamferedPoly != null)
									{
										if(chamferedPoly.component.Subdivided == true)
										{
											chamferedPoly = Polygon.GetTopSubParentPoly(chamferedPoly);
										}

										if(chamferedPoly != null)
										{
											chamferedPoly.selected = true;

											specialComponent = chamferedPoly.component;

											foreach(Edge edge in BasePolygon.GetEdgeArray(chamferedPoly))
											{
												edge.selected = true;
											}

											modelDesigner.streamLineEngine.HighlightedPoly = null;
										}
									}

									this.initialPoly = chamferedPoly;
								}
							}
							else if(extrudeStyle == false
								|| (this.modelDesigner.extrudeEdgeOp.shoulderStyleExtusion == true
									&& this.modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode == true))
							{
								if(objectMeshCharacterHaveSelectedComponent == false)
								{
									if(this.initialEdge != null)
									{
										chamferedEdge = this.initialEdge;
									}
									else
									{
										chamferedEdge = modelDesigner.streamLineEngine.HighlightedEdge;
									}

									if(chamferedEdge != null)
									{
										if(chamferedEdge.component.Subdivided == true)
										{
											chamferedEdge = Edge.GetTopSubParentEdge(chamferedEdge);
										}

										if(chamferedEdge != null)
										{
											chamferedEdge.selected = true;

											specialComponent = chamferedEdge.component;

											// An external refine call keeps the engine's edge
											// highlight.
											if(refineExternalCall == false)
											{
												modelDesigner.streamLineEngine.HighlightedEdge = null;
											}
										}
									}

									this.initialEdge = chamferedEdge;
								}
							}

							// These three lists run in parallel: index i of each refers to the
							// same character holder.
							ArrayList characterHolders = new ArrayList();
							ArrayList selectedEdgeArrays = new ArrayList();
							ArrayList poygonArrays = new ArrayList();

							foreach(CharacterHolder characterHolderTmp in modelDesigner.AllSelectedEditableMeshCharacters)
							{
								ArrayList selectedEdges = new ArrayList();
								ArrayList componentPolygonList = new ArrayList();

								foreach(Component componentTmp in characterHolderTmp.components)
								{
									if(componentTmp.Disabled == true)
									{
										continue;
									}

									Component component;

									if(componentTmp.Subdivided == true)
									{
										component = componentTmp.baseMeshComponent;
									}
									else
									{
										component = componentTmp;
									}

									System.Collections.ArrayList componentSelectedEdges = new ArrayList();

									foreach(Edge edge in component.ar_Edges)
									{
										if(edge.selected == true
											&& BaseEdge.IsHidden(edge) == false)
										{
											componentSelectedEdges.Add(edge);
										}
									}

									if(componentSelectedEdges.Count > 0)
									{
										// selectedEdges collects the components that have visible
										// selected edges, one entry per component.
										selectedEdges.Add(component);

										// generalFlag is cleared on all polygons and then set on
										// every polygon around either endpoint of a selected edge.
										// This marks the polygons the chamfer can reshape.
										foreach(Polygon poly in component.ar_Polys)
										{
											poly.generalFlag = false;
										}

										foreach(Edge edge in componentSelectedEdges)
										{
											for(int i = 0; i < 2; i++)
											{
												Vertex vert;

												if(i == 0)
												{
													vert = (Vertex)BaseEdge.GetVertA(edge);
												}
												else
												{
													vert = (Vertex)BaseEdge.GetVertB(edge);
												}

												foreach(Edge edge2 in BaseVertex.GetEdgeArray(vert))
												{
													if(BaseEdge.GetPolyA(edge2) != null)
													{
														BaseEdge.GetPolyA(edge2).generalFlag = true;
													}

													if(BaseEdge.GetPolyB(edge2) != null)
													{
														BaseEdge.GetPolyB(edge2).generalFlag = true;
													}
												}
											}
										}

										ArrayList polygons = new ArrayList();
										componentPolygonList.Add(polygons);

										foreach(Polygon poly in component.ar_Polys)
										{
											// With symmetry on and a symmetry axis set, every
											// polygon of the component is recorded instead of just
											// the flagged ring.
											if(poly.generalFlag == true
												|| (this.modelDesigner.IsSymmetryFlagOn == true
												&& component.symmetryAxis > -1))
											{
												polygons.Add(poly);
											}
						
										}
									}
								}

								// Holders whose components contributed nothing are left out of all
								// three lists, keeping them aligned.
								if(selectedEdges.Count > 0)
								{
									characterHolders.Add(characterHolderTmp);
									selectedEdgeArrays.Add(selectedEdges);
									poygonArrays.Add(componentPolygonList);
								}
							}

							if(characterHolders.Count > 0)
							{
								// The temporary key is created while the fallback item is
								// unselected. Its selection is then restored right away so
								// ConstructChamfer sees it.
								if(chamferedPoly != null)
								{
									chamferedPoly.selected = false;

									foreach(Edge edge in BasePolygon.GetEdgeArray(chamferedPoly))
									{
										edge.selected = false;
									}
								}
								else if(chamferedEdge != null)
								{
									chamferedEdge.selected = false;
								}

								ModelDesigner.UndoRedoManager.UndoRedoFlags uFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();

								if(modelDesigner.IsSymmetryFlagOn == true)
								{
									uFlags.vertexSymmetryInfoClearingSuppressed = true;
								}

								record = modelDesigner.undoRedoManager.CreateTemperaryChamferEdgeKey(
									characterHolders,
									selectedEdgeArrays,
									poygonArrays,
									uFlags);

								// Each holder's list of components is handed to
								// RecordVertexSmoothGroupInfoRecord after the key is made.
								foreach(System.Collections.ArrayList vertices in selectedEdgeArrays)
								{
									BaseComponent.RecordVertexSmoothGroupInfoRecord(vertices);
								}

								if(chamferedPoly != null)
								{
									chamferedPoly.selected = true;

									foreach(Edge edge in BasePolygon.GetEdgeArray(chamferedPoly))
									{
										edge.selected = true;
									}
								}
								else if(chamferedEdge != null)
								{
									chamferedEdge.selected = true;
								}

								try
								{
									// The chamfer is built at zero offset with the control zeroed.
									// chamferConstructed is set only if ConstructChamfer does not
									// throw.
									this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value = 0.0f;

									this.ConstructChamfer(0.0f);

									this.chamferConstructed = true;

									if(chamferedEdge != null && this.chamferUnits != null)
									{
										foreach(ChamferUnit chamferUnit in this.chamferUnits)
										{
											chamferUnit.constructedFromHilghlightedEdge = true;
										}
									}

									// In extrude style the extrude op's total is reset, otherwise
									// this op's own totals are.
									if(extrudeStyle == true)
									{
										this.modelDesigner.extrudeEdgeOp.totalExtrudeAmount = 0;
									}
									else
									{
										this.totalExtrudeAmount = 0;
										this.totalExtrudeAmountPoly = 0;
									}
								}
								catch(Exception ex)
								{
									if(LanlaNor.AbstractGraphicWindow.DebugingStatic == true)
									{
										MessageBox.Show(ex.ToString());
									}

									// A failed build restores the recorded mesh and clears this
									// op's state, so chamferConstructed stays false.
									modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

									Clear();
								}
							}

							// Whether or not anything was built, the fallback item's selection,
							// and that of its component and character holder, is cleared again, so
							// it was only temporary.
							if(specialComponent != null)
							{
								specialComponent.ClearItemSelection();

								modelDesigner.changeFlags.selectionChanged = true;
							}

							if(chamferedPoly != null)
							{
								chamferedPoly.selected = false;

								foreach(Edge edge in BasePolygon.GetEdgeArray(chamferedPoly))
								{
									edge.selected = false;
								}

								chamferedPoly.component.characterHolder.ClearItemSelection();
								modelDesigner.changeFlags.selectionChanged = true;
							}
							else if(chamferedEdge != null)
							{
								chamferedEdge.selected = false;

								chamferedEdge.component.characterHolder.ClearItemSelection();
								modelDesigner.changeFlags.selectionChanged = true;
							}

							this.constructingExtrusion = false;
						}
					}

					// Once built, in this event or an earlier one, each nonzero reading moves the
					// chamfer points.
					if(this.chamferConstructed == true)
					{
						this.MoveChamferPoints(upDownReading);
					}
				}
			}

			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// OnMouseWheel
		/// </summary>
		public override void OnMouseWheel(
			object sender,
			MouseEventArgs e)
		{
			// Only records a pending direction of +1 or -1. A zero delta counts as -1.
			if(chamferConstructed == true
				&& chamferUnits != null && chamferUnits.Count > 0)
			{
				if(e.Delta > 0)
				{
					incSegInWait = 1;
				}
				else
				{
					incSegInWait = -1;
				}
			}

			base.OnMouseWheel(sender, e);
		}

		private void ClearSelection()
		{
			// Acts only in a weight mode with chamfer units, and only after the user confirms.
			if(InEdgeWeightMode == true || InVertexWeightMode == true)
			{
				if(this.chamferUnits != null && this.chamferUnits.Count > 0)
				{
					if(DialogResult.Yes == modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to clear current selection?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						foreach(ChamferUnit chamferUnit in this.chamferUnits)
						{
							chamferUnit.ClearSelection();
						}

						this.graphicWindow.UpdateAllViews();
					}
				}
			}
		}

		private void InverseSelection()
		{
			// Inverting changes which items are selected, so the averaged weight is recomputed
			// afterwards.
			if(InEdgeWeightMode == true || InVertexWeightMode == true)
			{
				if(this.chamferUnits != null && this.chamferUnits.Count > 0)
				{
					if(DialogResult.Yes == modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to inverse current selection?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						foreach(ChamferUnit chamferUnit in this.chamferUnits)
						{
							chamferUnit.InverseSelection();
						}

						SetWeightValueControlValueBaseOnSelection();

						this.graphicWindow.UpdateAllViews();
					}
				}
			}
		}

		private void ResetWeight()
		{
			if(this.chamferUnits != null && this.chamferUnits.Count > 0)
			{
				// The dialog wording follows the active mode. Vertex wins if both modes are on,
				// and the combined wording appears when neither is.
				string wMode = "vertex and edge";
				if(InVertexWeightMode == true)
				{
					wMode = "vertex";
				}
				else if(InEdgeWeightMode == true)
				{
					wMode = "edge";
				}

				if(DialogResult.Yes == modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to reset all " + wMode + " weights?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					// Passes reset = true to each unit with weight 1.0, then refreshes the
					// averaged value.
					SetWeight(1.0f, true);
					SetWeightValueControlValueBaseOnSelection();
				}
			}
		}

		private void SetWeight(float w, bool reset)
		{
			// When units exist, extrudPreviewForm must be non-null. The current edge-control value
			// is replayed through it so the chamfer is rebuilt with the new weights.
			if(this.chamferUnits != null && this.chamferUnits.Count > 0)
			{
				foreach(ChamferUnit chamferUnit in this.chamferUnits)
				{
					chamferUnit.SetWeight(w, reset);
				}

				this.extrudPreviewForm.OnExtrudValueChanged((float)this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value);

				this.graphicWindow.UpdateAllViews();
			}
		}

		private void SetWeightValueControlValueBaseOnSelection()
		{
			if(this.chamferUnits != null && this.chamferUnits.Count > 0)
			{
				// Averages the weights of the selected items. Weights 0.5 and 1.0 give 0.75. With
				// nothing selected the control is left unchanged.
				if(InVertexWeightMode == true)
				{
					float w = 0.0f;
					int count = 0;

					foreach(ChamferUnit chamferUnit in this.chamferUnits)
					{
						foreach(Vertex vert in chamferUnit.vertex_weight_table.Keys)
						{
							VertexWeightInfo vertexWeightInfo = (VertexWeightInfo)chamferUnit.vertex_weight_table[vert];

							if(vertexWeightInfo.selected == false)
							{
								continue;
							}

							w += vertexWeightInfo.weight;
							count++;
						}
					}

					if(count > 0)
					{
						w *= 1.0f / count;

						nudCtrlPair.SetValue(w, false);
					}
				}

				// If both modes are on, the edge average is written last and overwrites the vertex
				// average.
				if(InEdgeWeightMode == true)
				{
					float w = 0.0f;
					int count = 0;

					foreach(ChamferUnit chamferUnit in this.chamferUnits)
					{
						foreach(Edge edge in chamferUnit.edge_weight_table.Keys)
						{
							EdgeWeightInfo edgeWeightInfo = (EdgeWeightInfo)chamferUnit.edge_weight_table[edge];

							if(edgeWeightInfo.selected == false)
							{
								continue;
							}

							w += edgeWeightInfo.weight;
							count++;
						}
					}

					if(count > 0)
					{
						w *= 1.0f / count;

						nudCtrlPair.SetValue(w, false);
					}
				}

			}
		}

		/// <summary>
		/// OffsetMousePoint
		/// </summary>
		public override void OffsetMousePoint(
			Point ptOld,
			Point ptNew,
			int difX,
			int difY)
		{
			// When the pointer is shifted by difX/difY, xSave/ySave move by the same amount, so
			// the next delta does not count that jump.
			this.xSave += difX;
			this.ySave += difY;

			base.OffsetMousePoint(ptOld, ptNew, difX, difY);
		}

		#endregion

		/// <summary>
		/// RegionCentroid
		/// </summary>
		private static PointF RegionCentroid(Region region)
		{
			// Computes the area-weighted mean of the scan rectangle centres. A 2x1 scan at (1,
			// 0.5) and a 1x1 scan at (0.5, 1.5) give x = (2*1 + 1*0.5)/3 and y = (2*0.5 +
			// 1*1.5)/3, about 0.83 each. An empty region gives 0/0, which is NaN.
			float resultX = 0.0f;
			float resultY = 0.0f;
			float totalArea = 0.0f;

			// An identity matrix keeps the scans in the region's own coordinates.
			using(Matrix scanMatrix = new Matrix())
			foreach(RectangleF scan in region.GetRegionScans(scanMatrix))
			{
				float area = scan.Width * scan.Height;
				resultX += area * (scan.Left + scan.Width / 2);
				resultY += area * (scan.Top + scan.Height / 2);
				totalArea += area;
			}

			return new PointF(resultX / totalArea, resultY / totalArea);
		}

		/// <summary>
		/// GetCentroid
		/// </summary>
		private static ReferenceVector3 GetCentroid(System.Collections.ArrayList vertices)
		{
			// Fewer than three vertices give null. Otherwise the vertices are ordered around their
			// centre, flattened onto their best-fit plane, scaled, filled as a GDI+ region, and
			// that region's centroid is mapped back to 3D.
			if(vertices.Count > 2)
			{
				System.Collections.ArrayList vertices_orderly = new System.Collections.ArrayList();

				SlimDX.Vector3 pos_generalCenter = SlimDX.Vector3.Zero;
				{
					foreach(Vertex vert in vertices)
					{
						pos_generalCenter += GetVertexPosition(vert);
					}

					pos_generalCenter *= 1.0f / vertices.Count;
				}

				// The vertex farthest from the plain average sets the reference direction for the
				// angular sort.
				SlimDX.Vector3 dirVec_longest = SlimDX.Vector3.Zero;
				float length_longest = float.MinValue;
				Vertex verts_longest = null;
				{
					foreach(Vertex vert in vertices)
					{
						SlimDX.Vector3 dirVec = GetVertexPosition(vert) - pos_generalCenter;

						float length = dirVec.Length();

						if(length > length_longest)
						{
							dirVec_longest = My3DUtil.NormalizeVector3(dirVec);

							length_longest = length;
							verts_longest = vert;
						}
					}
				}

				// The vertex whose direction is most perpendicular to the reference (smallest
				// |dot|) supplies a cross product used as the rotation axis. Zero crossings are
				// rejected.
				SlimDX.Vector3 dirVec_2ndLongest = SlimDX.Vector3.Zero;
				if(verts_longest != null
					&& dirVec_longest != SlimDX.Vector3.Zero)
				{
					float angle_sharpest = float.MaxValue;
					Vertex verts_2ndLongest = null;
					foreach(Vertex vert in vertices)
					{
						if(vert != verts_longest)
						{
							SlimDX.Vector3 dirVecTmp = My3DUtil.NormalizeVector3(GetVertexPosition(vert) - pos_generalCenter);

							float angle = Math.Abs(SlimDX.Vector3.Dot(dirVec_longest, dirVecTmp));

							if(angle < angle_sharpest)
							{
								dirVec_2ndLongest = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(dirVecTmp, dirVec_longest));

								if(dirVec_2ndLongest != SlimDX.Vector3.Zero)
								{
									angle_sharpest = angle;

									verts_2ndLongest = vert;
								}
							}
						}
					}

					// Without a second vertex the ordered list stays empty, its count no longer
					// matches, and the method returns null.
					if(verts_2ndLongest != null)
					{
						ArrayList vertHolders = new ArrayList();
						foreach(Vertex vert in vertices)
						{
							SlimDX.Vector3 dirVecTmp = My3DUtil.NormalizeVector3(GetVertexPosition(vert) - pos_generalCenter);

							float angle = My3DUtil.GetAngleBetweenTwoVectors(dirVec_longest, dirVecTmp, dirVec_2ndLongest);

							vertHolders.Add(new VertexHolder(vert, angle));
						}

						// Sorting by angle about the axis turns the unordered vertices into a
						// polygon outline.
						vertHolders.Sort(new VertexHolderSortClass());

						foreach(VertexHolder vertHolderIter in vertHolders)
						{
							vertices_orderly.Add(vertHolderIter.vert);
						}
					} 				
				}

				if(vertices_orderly.Count == vertices.Count)
				{
					SlimDX.Vector3[] points_3D = new SlimDX.Vector3[vertices_orderly.Count];
					for(int counter = 0; counter < vertices_orderly.Count; counter++)
					{
						Vertex vertIter = (Vertex)vertices_orderly[counter];

						points_3D[counter] = GetVertexPosition(vertIter);
					}

					SlimDX.Vector3 pos_centroid = SlimDX.Vector3.Zero;
					foreach(SlimDX.Vector3 pos in points_3D)
					{
						pos_centroid += pos;
					}

					pos_centroid *= 1.0f / points_3D.Length;

					SlimDX.Vector3 normal = SlimDX.Vector3.Zero;

					// Summing the normalized fan cross products around the centroid gives an
					// average loop normal.
					for(int counter = 0; counter < points_3D.Length; counter++) 
					{
						SlimDX.Vector3 a = points_3D[counter];
						SlimDX.Vector3 b = points_3D[(counter + 1) %  points_3D.Length];

						normal += My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(a - pos_centroid, b - pos_centroid));
					}

					normal = My3DUtil.NormalizeVector3(normal);

					if(normal != SlimDX.Vector3.Zero)
					{
						// The local frame has its X axis along the normal and is translated to the
						// centroid. Its inverse maps the points into that frame.
						SlimDX.Matrix mat_baseMat = My3DUtil.BuildMatrixFromXAxis(normal);

						mat_baseMat.M41 = pos_centroid.X;
						mat_baseMat.M42 = pos_centroid.Y;
						mat_baseMat.M43 = pos_centroid.Z;

						SlimDX.Matrix mat_A = SlimDX.Matrix.Invert(mat_baseMat);

						for(int counter = 0; counter < points_3D.Length; counter++)
						{
							points_3D[counter] = SlimDX.Vector3.TransformCoordinate(points_3D[counter], mat_A);

							// Zeroing X projects each point onto the plane, leaving (Y, Z) as 2D
							// coordinates.
							points_3D[counter].X = 0.0f;
						}

						PointF[] points_2D = new PointF[points_3D.Length];
						float minX = float.MaxValue;
						float minY = float.MaxValue;
						float maxX = float.MinValue;
						float maxY = float.MinValue;
						for(int counter = 0; counter < points_2D.Length; counter++)
						{
							SlimDX.Vector3 pos_3D = points_3D[counter];

							points_2D[counter] = new PointF(pos_3D.Y, pos_3D.Z);

							if(minX > pos_3D.Y)
							{
								minX = pos_3D.Y;
							}

							if(minY > pos_3D.Z)
							{
								minY = pos_3D.Z;
							}

							if(maxX < pos_3D.Y)
							{
								maxX = pos_3D.Y;
							}

							if(maxY < pos_3D.Z)
							{
								maxY = pos_3D.Z;
							}
						}

						float xSpan = maxX - minX;
						float ySpan = maxY - minY;
						float maxSpan = Math.Max(xSpan, ySpan);
						// Scales the loop so its larger span becomes 100 units. A span of 0.5
						// gives amp = 200. Loops no larger than generalSnapRange return null.
						float amp = 100.0f / maxSpan;
						if(maxSpan > My3DUtil.generalSnapRange)
						{
							if(float.IsNaN(amp) == false
								&& float.IsInfinity(amp) == false)
							{
								for(int counter = 0; counter < points_2D.Length; counter++)
								{
									points_2D[counter].X *= amp;
									points_2D[counter].Y *= amp;
								}

								byte[] types = new byte[points_2D.Length];
								for(int counter = 0; counter < types.Length; counter++)
								{
									types[counter] = (byte)PathPointType.Line;
								}

								PointF pt_centroid;
								using(GraphicsPath path = new GraphicsPath(points_2D, types))
								using(Region region = new Region(path))
								{
									pt_centroid = RegionCentroid(region);
								}

								// The region centroid (cx, cy) becomes the local point (0, cx,
								// cy). It is scaled by 1/amp and then carried back to world space
								// by the base matrix, since SlimDX applies the left matrix first.
								return new ReferenceVector3(SlimDX.Vector3.TransformCoordinate(new SlimDX.Vector3(0.0f, pt_centroid.X, pt_centroid.Y), SlimDX.Matrix.Scaling(1.0f / amp, 1.0f / amp, 1.0f / amp) * mat_baseMat));
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// GetVertexPosition
		/// </summary>
		private static SlimDX.Vector3 GetVertexPosition(BaseVertex vert)
		{
			// The first read caches the component's vPos_XXX (or zero if the vertex is not in a
			// component) in refVPos. Later reads return that cache.
			if(vert.refVPos == null)
			{
				if(BaseVertex.ContainedInComponent(vert) == true)
				{
					vert.refVPos = new ReferenceVector3(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
				}
				else
				{
					vert.refVPos = new ReferenceVector3(SlimDX.Vector3.Zero);
				}
			}

			return vert.refVPos.v;
		}

		/// <summary>
		/// SetVertexPosition
		/// </summary>
		private static void SetVertexPosition(BaseVertex vert, SlimDX.Vector3 vPos)
		{
			// Writes both the cache and, when the vertex is in a component, its geometry entry, so
			// GetVertexPosition stays consistent with the component.
			if(vert.refVPos == null)
			{
				vert.refVPos = new ReferenceVector3(vPos);
			}
			else
			{
				vert.refVPos.v = vPos;
			}

			if(BaseVertex.ContainedInComponent(vert) == true)
			{
				vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vPos;
			}
		}
	}
}
