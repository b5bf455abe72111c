/*
 * Builds and rebuilds the chamfer or extrude preview for the selected edges, or for the borders of
 * the polygon selection. ExtrudePreview stores the polygons around the selection in a temporary
 * undo key, then builds the chamfer geometry; if any step throws, it resets its state and restores
 * the mesh from that key. BuildChamferGroupDataInternal and CreateChamferUnit decide which edges
 * each component's ChamferUnit receives, based on hidden state, open borders, per-vertex polygon
 * groups and mirror symmetry. A change in segment count either subdivides the units already built
 * or restores the mesh and builds the extrusion again. The flags chamferConstructed, chamfered and
 * onMouseMoveChamferConstructDisabled control which paths run, and Clear resets them together with
 * the unit list and the initial edge and polygon references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LanlaNor;
using System.Windows.Forms;
using Vector3 = SlimDX.Vector3;
using System.Diagnostics.SymbolStore;

namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		/// <summary>
		/// Applies a segment count chosen by the user, and does nothing while an extrusion is being
		/// built. A count of zero can rebuild the result in chop-off style, a positive count
		/// subdivides the chamfer if one exists, and any other case only recomputes the selection
		/// state.
		/// </summary>
		void FinishWithSegments(int extrusionDivision)
		{
			if (constructingExtrusion)
			{
				return;
			}

			// The stored count has a floor of 1: 0 becomes 1, 3 stays 3 and -2 becomes 1.
			SegmentEdgeChamfer = Math.Max(1, extrusionDivision);

			if (extrusionDivision == 0)
			{
				// The chop-off rebuild runs only outside extrude style, with Refine on and a built
				// chamfer that still has a temporary undo record to restore from.
				if (!extrudeStyle && Refine && chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
				{
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					Clear();
					// The flag is raised only around the btnExtrude_Click call and lowered right
					// after it, so only that rebuild sees it.
					useChopOffStyleAlways = true;
					btnExtrude_Click(null, null);
					useChopOffStyleAlways = false;
				}
			}
			else
			{
				// A negative count fails this test and falls through to SetSelectionState.
				if (extrusionDivision > 0 && (chamferConstructed || InPreviewMode))
				{
					segmentKeyCommanding = true;
					SubdivideChamfer(extrusionDivision);
				}
				else
				{
					SetSelectionState();
				}
			}

			// Every path past the early return ends here, so segmentKeyCommanding is true only
			// while SubdivideChamfer runs.
			segmentKeyCommanding = false;
		}

		/// <summary>
		/// Hands the segment count on to every constructed chamfer unit; each unit subdivides
		/// once.
		/// </summary>
		void SubdivideChamfer(int extrusionDivision)
		{
			foreach (ChamferUnit c in chamferUnits)
			{
				if (c.constructed)
				{
					c.SubdivideChamfer(extrusionDivision);
				}
			}
		}

		/// <summary>
		/// Rebuilds the chamfer from the restored mesh with the new segment count. It runs only
		/// when a chamfer is built and a temporary undo record exists. State is cleared, the mesh
		/// is recovered from the temporary key, and CreateExtrude(false) builds again from the
		/// saved seed polygon and edge.
		/// </summary>
		void CreateExtrusionOnSegmentCommandCore(int extrusionDivision)
		{
			if (chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				SegmentEdgeChamfer = extrusionDivision;

				// The extrusion totals are saved here and written back after CreateExtrude, so the
				// rebuilt chamfer ends with the same totals it had before.
				float totalExtrudeAmount2 = totalExtrudeAmount;
				float totalExtrudeAmountPoly2 = totalExtrudeAmountPoly;

				Polygon initialPoly2 = initialPoly;
				Edge initialEdge3 = initialEdge;

				initialEdge2 = null;

				chamferConstructed = false;
				chamfered = false;

				chamferUnits.Clear();

				extrudeGroupSorted = false;
				ou = false;
				ot.Clear();

				modelDesigner.undoRedoManager.RecoverFromTemperaryKey(true);
				modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;

				// The seed polygon and edge are reassigned after the undo recovery, so
				// CreateExtrude starts from the same place as the previous build.
				initialPoly = initialPoly2;
				initialEdge = initialEdge3;

				CreateExtrude(false);

				totalExtrudeAmount = totalExtrudeAmount2;
				totalExtrudeAmountPoly = totalExtrudeAmountPoly2;
			}
		}

		/// <summary>
		/// Extrude style ignores segment commands unless subdivision is enabled for it. Repeating
		/// the current count triggers no rebuild.
		/// </summary>
		void CreateExtrusionOnSegmentCommand(int extrusionDivision)
		{
			if (extrudeStyle && !sudivideInExtrudeStyleEnabled)
			{
				return;
			}

			if (SegmentEdgeChamfer != extrusionDivision)
			{
				CreateExtrusionOnSegmentCommandCore(extrusionDivision);
			}
		}

		public override void OnSegmentCommand()
		{
			if (extrudPreviewForm != null)
			{
				// Any open preview form is closed before the base class handles the command.
				extrudPreviewForm.CloseForm(false);
			}

			base.OnSegmentCommand();
		}
		/// <summary>
		/// While chamfered is set, the method reports true and skips the base clearing.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (chamfered)
			{
				return true;
			}
			else
			{
				return base.ClearHoldingData();
			}
		}

		public override void ClearInnerInfo()
		{
			// While mouse-move construction is disabled, the chamfer state is kept as it is.
			if (onMouseMoveChamferConstructDisabled)
			{
				return;
			}

			Clear();

			base.ClearInnerInfo();
		}

		public override void SetAsChannelOperation()
		{
			// These two settings are static on ChamferUnit, so they apply to every unit, not only
			// to this operation's units.
			ChamferUnit.isBooleanStyle = false;

			ChamferUnit.SetFlattenAxis(modelDesigner, -1);

			onMouseMoveChamferConstructDisabled = false;
			channelStyle = null;

			initialEdge = null;
			initialEdge2 = null;

			base.SetAsChannelOperation();
		}

		/// <summary>
		/// Does the same reset as SetAsChannelOperation, except that the static ChamferUnit
		/// settings are left unchanged.
		/// </summary>
		public override void ExitChannelOperation()
		{
			onMouseMoveChamferConstructDisabled = false;
			channelStyle = null;

			initialEdge = null;
			initialEdge2 = null;

			base.ExitChannelOperation();
		}

		public override void OnMeshModified()
		{
		}

		public override bool InAction
		{
			get
			{
				// The operation counts as in action exactly when a chamfer has been constructed.
				if (chamferConstructed)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Resets every chamfer flag, calls Clear on each unit before emptying the list, and drops
		/// the seed references and the highlight and cue info. The undo manager is not touched.
		/// </summary>
		void Clear()
		{
			onMouseMoveChamferConstructDisabled = false;

			chamfered = false;
			chamferConstructed = false;

			constructingExtrusion = false;

			foreach (ChamferUnit chamferUnit in chamferUnits)
			{
				chamferUnit.Clear();
			}
			chamferUnits.Clear();

			initialPoly = null;
			initialEdge = null;
			initialEdge2 = null;
			moveChamferPointsCueInfo = null;
			highlightedVertexWeightInfo = null;
			highlightedEdgeWeightInfo = null;
		}

		/// <summary>
		/// Builds the preview from scratch and returns true only if construction finishes without
		/// an exception. It returns false when no enabled component has a visible selected edge,
		/// because then no undo key is created.
		/// </summary>
		bool ExtrudePreview()
		{
			bool changed = false;

			chamfered = false;
			chamferConstructed = false;
			chamferUnits.Clear();

			initialPoly = null;
			initialEdge = null;
			initialEdge2 = null;

			ou = false;
			beveled = false;
			extrudeGroupSorted = false;
			ot.Clear();

			{
				if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
				{
					// Each later control overrides the earlier one, so extrude style wins even
					// when chamferPolygon is also set.
					float extrudeAmount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;

					if (chamferPolygon)
					{
						extrudeAmount = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
					}
					if (extrudeStyle)
					{
						extrudeAmount = (float)modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.nudPtxPairExtrude.Value;
					}

					// These three lists stay parallel: entry i holds a character, its affected
					// components, and one polygon list for each of those components.
					ArrayList chsWithUndo = new ArrayList();
					ArrayList chsWithUndosComponents = new ArrayList();
					ArrayList chsWithUndosPolys = new ArrayList();

					foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
					{
						ArrayList componentsWithUndo = new ArrayList();

						ArrayList polysWithUndos = new ArrayList();

						foreach (Component c in ch.components)
						{
							if (!c.Disabled)
							{
								// A subdivided component is swapped for its base mesh, so the
								// edges read and edited belong to the base cage.
								Component cReal = c;
								if (cReal.Subdivided)
								{
									cReal = (Component)cReal.baseMeshComponent;
								}

								ArrayList edgesSel = new ArrayList();
								foreach (Edge edge in cReal.ar_Edges)
								{
									if (edge.selected && !edge.IsHidden())
									{
										edgesSel.Add(edge);
									}
								}

								if (edgesSel.Count > 0)
								{
									componentsWithUndo.Add(cReal);

									// Flags start cleared on every polygon. They are then set on
									// the polygons on both sides of each edge that touches either
									// endpoint of a selected edge. For example, a selected edge
									// whose two endpoints each have four edges flags the polygons
									// around both endpoints.
									foreach (Polygon poly in cReal.ar_Polys)
									{
										poly.generalFlag = false;
									}
									foreach (Edge ed in edgesSel)
									{
										for (int ne = 0; ne < 2; ne++)
										{
											Vertex vNeig = null;
											if (ne == 0)
											{
												vNeig = (Vertex)ed.GetVertA();
											}
											else
											{
												vNeig = (Vertex)ed.GetVertB();
											}
											foreach (Edge edAdj in vNeig.GetEdgeArray())
											{
												if (edAdj.GetPolyA() != null)
												{
													edAdj.GetPolyA().generalFlag = true;
												}
												if (edAdj.GetPolyB() != null)
												{
													edAdj.GetPolyB().generalFlag = true;
												}
											}
										}
									}
									{
										ArrayList chPolysWithUndo = new ArrayList();
										polysWithUndos.Add(chPolysWithUndo);

										foreach (Polygon poly in cReal.ar_Polys)
										{
											// On a mirrored component with symmetry on, every
											// polygon of the component is recorded, whatever its
											// flag.
											if (poly.generalFlag || (modelDesigner.IsSymmetryFlagOn && cReal.symmetryAxis > -1))
											{
												chPolysWithUndo.Add(poly);
											}
										}
									}
								}
							}
						}

						// Characters without selected edges are left out, which keeps the three
						// lists aligned.
						if (componentsWithUndo.Count > 0)
						{
							chsWithUndo.Add(ch);
							chsWithUndosComponents.Add(componentsWithUndo);
							chsWithUndosPolys.Add(polysWithUndos);
						}
					}

					if (chsWithUndo.Count > 0)
					{
						ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
						if (modelDesigner.IsSymmetryFlagOn)
						{
							// With symmetry on, these flags ask the undo manager to suppress
							// clearing vertex symmetry info.
							undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
						}

						modelDesigner.undoRedoManager.CreateTemperaryChamferEdgeKey(chsWithUndo, chsWithUndosComponents, chsWithUndosPolys, undoRedoFlags);

						foreach (object componentsWithUndoObj in chsWithUndosComponents)
						{
							ArrayList componentsWithUndo = (ArrayList)componentsWithUndoObj;
							// Smooth group info is recorded per component only after the temporary
							// key exists.
							Component.RecordVertexSmoothGroupInfoRecord(componentsWithUndo);
						}

						try
						{
							ConstructChamfer(extrudeAmount);

							chamferConstructed = true;

							{
								// Selection is synchronised by polygons or by edges, to match the
								// mode the units were built in.
								if (chamferPolygon)
								{
									foreach (ChamferUnit chamferUnit in chamferUnits)
									{
										chamferUnit.component.SynclonizeSelectionByPolygons();
									}
								}
								else
								{
									foreach (ChamferUnit chamferUnit in chamferUnits)
									{
										chamferUnit.component.SynclonizeSelectionByEdges();
									}
								}
							}

							MoveChamferPoints(extrudeAmount);

							MoveChamferPoints(extrudeAmount);

							changed = true;
						}
						catch (Exception ex)
						{
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}

							chamfered = false;
							chamferConstructed = false;
							chamferUnits.Clear();

							initialPoly = null;
							initialEdge = null;
							initialEdge2 = null;

							ou = false;
							beveled = false;
							extrudeGroupSorted = false;
							ot.Clear();

							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
				}
			}

			return changed;
		}

		public void OnExtrudStyleChanged()
		{
			if (extrudPreviewForm != null)
			{
				extrudPreviewForm.OnExtrudStyleChanged();
			}
		}

		protected void OnExtrudValueChanged()
		{
			// Redraws are requested only while the preview form is open. OnExtrsionRoundedChanged
			// below requests one unconditionally.
			if (extrudPreviewForm != null)
			{
				updateInWait = true;
				graphicWindow.UpdateAllViews();
			}
		}
		public void OnExtrsionRoundedChanged()
		{
			updateInWait = true;
			graphicWindow.UpdateAllViews();
		}

		public override void OnSelectionChanged()
		{
			BuildChamferGroupData();

			base.OnSelectionChanged();
		}

		/// <summary>
		/// Sets hasSelection to true if any enabled component of any selected editable mesh
		/// character has a selected edge. Subdivided components are checked through their base
		/// mesh, and the search stops at the first hit.
		/// </summary>
		public override void SetSelectionState()
		{
			bool valSel = false;
			{
				if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
				{
					foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
					{
						foreach (Component c in ch.components)
						{
							if (!c.Disabled)
							{
								Component cReal = c;
								if (cReal.Subdivided)
								{
									cReal = (Component)cReal.baseMeshComponent;
								}
								foreach (Edge edge in cReal.ar_Edges)
								{
									if ((edge != null) && edge.selected)
									{
										valSel = true;
										break;
									}
								}
							}
							// These checks carry the break from the edge loop out through the
							// component and character loops.
							if (valSel)
							{
								break;
							}
						}
						if (valSel)
						{
							break;
						}
					}
				}
			}

			hasSelection = valSel;
		}

		/// <summary>
		/// In polygon mode, an edge qualifies only if it has polygons on both sides and exactly one
		/// of them is selected. A selected face next to an unselected face gives true, two selected
		/// faces give false, and an open edge gives false. In edge mode, the edge's own selection
		/// decides.
		/// </summary>
		bool EdgeIsValidForChamferingOperation(Edge edge)
		{
			if (chamferPolygon)
			{
				if (edge.GetPolyA() != null && edge.GetPolyB() != null)
				{
					if ((edge.GetPolyA().selected && !edge.GetPolyB().selected) || (!edge.GetPolyA().selected && edge.GetPolyB().selected))
					{
						return true;
					}
				}

				return false;
			}
			else
			{
				return edge.selected;
			}
		}

		void BuildChamferGroupData()
		{
		}

		/// <summary>
		/// Unless mouse-move construction is disabled, this resets the move counters and calls
		/// Clear, but keeps the seed polygon and edge across that Clear. It then asks for one unit
		/// per enabled component, taken from chsIn when given, or else from the selected editable
		/// mesh characters. Components that yield null are skipped.
		/// </summary>
		void BuildChamferGroupDataInternal(ArrayList chsIn)
		{
			if (!onMouseMoveChamferConstructDisabled)
			{
				accumulatedMoveAmount = 0;
				lastStepMoveJump = 0;
				Polygon initialPoly2 = initialPoly;
				Edge initialEdge3 = initialEdge;

				Clear();

				initialPoly = initialPoly2;
				initialEdge = initialEdge3;
			}

			// When chsIn is supplied, the units are built even if the current character is not a
			// mesh object.
			if ((modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject) || (chsIn != null))
			{
				foreach (CharacterHolder ch in (chsIn != null ? chsIn : modelDesigner.AllSelectedEditableMeshCharacters))
				{
					foreach (Component c in ch.components)
					{
						if (!c.Disabled)
						{
							Component cReal = c;
							if (cReal.Subdivided)
							{
								cReal = (Component)cReal.baseMeshComponent;
							}

							ChamferUnit chamferUnit = CreateChamferUnit(cReal, true);

							if (chamferUnit != null)
							{
								chamferUnits.Add(chamferUnit);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps each edge that is present, not hidden, and valid for the current mode. The edge
		/// must also be closed on both sides unless allowOpenEdges is set, and neither endpoint may
		/// fail Util.VertexHasTooManyClosedPolyGroup.
		/// </summary>
		ArrayList RetrieveChamferableEdges(Component c)
		{
			ArrayList edgesChamfer = new ArrayList();

			foreach (Edge edge in c.ar_Edges)
			{
				if (edge != null)
				{
					if (!edge.IsHidden() && EdgeIsValidForChamferingOperation(edge))
					{
						if (allowOpenEdges || ((edge.GetPolyA() != null) && (edge.GetPolyB() != null)))
						{
							bool hasTooManyClosedPolyGroup = false;
							if (!hasTooManyClosedPolyGroup)
							{
								if (Util.VertexHasTooManyClosedPolyGroup((Vertex)edge.GetVertA()) || Util.VertexHasTooManyClosedPolyGroup((Vertex)edge.GetVertB()))
								{
									hasTooManyClosedPolyGroup = true;
								}
							}

							if (!hasTooManyClosedPolyGroup)
							{
								edgesChamfer.Add(edge);
							}
						}
					}
				}
			}

			return edgesChamfer;
		}

		/// <summary>
		/// Trims the edge selection for spline use, then removes selection from open edges. If
		/// anything changed, it synchronises selection by edges and marks the sub-object selection
		/// as changed.
		/// </summary>
		void CorrectSelectionOnSplineShape(Component c)
		{
			ArrayList verticesSpline = new ArrayList();

			foreach (Edge edge in c.ar_Edges)
			{
				if (edge != null)
				{
					// generalFlag serves as a visited mark: it is set on every endpoint, and then
					// cleared the first time the endpoint is met so that each vertex is listed
					// once. All these flags end up false.
					edge.GetVertA().generalFlag = true;
					edge.GetVertB().generalFlag = true;
				}
			}

			foreach (Edge edge in c.ar_Edges)
			{
				if (edge != null)
				{
					if (edge.GetVertA().generalFlag == true)
					{
						edge.GetVertA().generalFlag = false;
						verticesSpline.Add(edge.GetVertA());
					}
					if (edge.GetVertB().generalFlag == true)
					{
						edge.GetVertB().generalFlag = false;
						verticesSpline.Add(edge.GetVertB());
					}
				}
			}

			bool changed = false;

			foreach (Vertex v in verticesSpline)
			{
				ArrayList edges;
				ArrayList polys;
				v.GetOrderedEdgesAndPolys(out edges, out polys);


				bool keep = true;
				// A vertex is kept only if the edges list from GetOrderedEdgesAndPolys has exactly
				// one entry, and it has at most one selected edge when a border edge touches it,
				// and at most two selected edges otherwise. For example, three selected edges at
				// an interior vertex remove its selection.
				if (edges.Count != 1)
				{
					keep = false;
				}
				else
				{
					{
						Edge[] edgeArray = v.GetEdgeArray();
						ArrayList edgesSelected = new ArrayList();
						bool hasBorderEdge = false;

						foreach (Edge edge in edgeArray)
						{
							if (edge.selected)
							{
								edgesSelected.Add(edge);
							}

							if (edge.GetPolyA() == null || edge.GetPolyB() == null)
							{
								hasBorderEdge = true;
							}
						}

						if (hasBorderEdge && edgesSelected.Count > 1)
						{
							keep = false;
						}

						if (keep && edgesSelected.Count > 2)
						{
							keep = false;
						}
					}
				}

				if (!keep)
				{
					foreach (Edge edge in v.GetEdgeArray())
					{
						// The weight is zeroed on the far endpoint of each edge, not on v itself.
						Vertex vUnselected = edge.GetVertA() != v ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();

						edge.selected = false;
						vUnselected.weight = 0;
						changed = true;
					}
				}
			}

			{
				foreach (Edge edge in c.ar_Edges)
				{
					if (edge != null && edge.selected)
					{
						// Any selected edge with a missing polygon on either side is deselected,
						// whether or not it was checked above.
						if (edge.GetPolyA() == null || edge.GetPolyB() == null)
						{
							edge.selected = false;
							changed = true;
						}
					}
				}
			}

			if (changed)
			{
				c.SynclonizeSelectionByEdges();
				c.changeFlags.subObjectSelectionChanged = true;
			}
		}

		/// <summary>
		/// Returns a unit holding the chamferable edges of c, or null when none remain. The time
		/// taken is added to CreateUnitTime on both return paths. When firstTime is false, polygons
		/// around vertices of weight 1 are laid out again before the edges are collected.
		/// </summary>
		ChamferUnit CreateChamferUnit(Component c, bool firstTime)
		{
			DateTime tdBeginCU = System.DateTime.Now;

			if (useSpline)
			{
				CorrectSelectionOnSplineShape(c);
			}

			if (!firstTime)
			{
				// The first loop flags every polygon on either side of each edge at a vertex of
				// weight 1. The second loop clears each flag as it collects that polygon if it has
				// more than three vertices, so a polygon reached through several vertices is added
				// only once.
				ArrayList polysToRecheckTri = new ArrayList();

				foreach (Vertex v in c.ar_Vertexs)
				{
					if (v != null && v.weight == 1f)
					{
						for (int ne = 0; ne < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; ne++)
						{
							int indEd;

							if (ne == 0)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
							}
							else if (ne == 1)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
							}
							else if (ne == 2)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
							}
							else if (ne == 3)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
							}
							else if (ne == 4)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
							}
							else if (ne == 5)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
							}
							else if (ne == 6)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
							}
							else if (ne == 7)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
							}
							else
							{
								// Edge slots 0 to 7 are fields, and later slots come from
								// edgesExtended. For example, ne = 9 reads edgesExtended[1].
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[ne - 8];
							}

							int indPolyA = c.ar_EdgeGeometryInfos[indEd].polyA;
							int indPolyB = c.ar_EdgeGeometryInfos[indEd].polyB;

							// A polygon index of -1 means there is no polygon on that side of the
							// edge.
							if (indPolyA > -1)
							{
								c.ar_Polys[indPolyA].generalFlag = true;
							}

							if (indPolyB > -1)
							{
								c.ar_Polys[indPolyB].generalFlag = true;
							}
						}
					}
				}

				foreach (Vertex v in c.ar_Vertexs)
				{
					if (v != null && v.weight == 1f)
					{
						for (int ne = 0; ne < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; ne++)
						{
							int indEd;

							if (ne == 0)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
							}
							else if (ne == 1)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
							}
							else if (ne == 2)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
							}
							else if (ne == 3)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
							}
							else if (ne == 4)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
							}
							else if (ne == 5)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
							}
							else if (ne == 6)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
							}
							else if (ne == 7)
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
							}
							else
							{
								indEd = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[ne - 8];
							}


							int indPolyA = c.ar_EdgeGeometryInfos[indEd].polyA;
							int indPolyB = c.ar_EdgeGeometryInfos[indEd].polyB;

							if ((indPolyA > -1) && c.ar_Polys[indPolyA].generalFlag)
							{
								c.ar_Polys[indPolyA].generalFlag = false;

								if (c.ar_PolyVertexInfos[indPolyA].numVertexs_XXX > 3)
								{
									polysToRecheckTri.Add(c.ar_Polys[indPolyA]);
								}
							}

							if ((indPolyB > -1) && c.ar_Polys[indPolyB].generalFlag)
							{
								c.ar_Polys[indPolyB].generalFlag = false;

								if (c.ar_PolyVertexInfos[indPolyB].numVertexs_XXX > 3)
								{
									polysToRecheckTri.Add(c.ar_Polys[indPolyB]);
								}
							}
						}
					}
				}

				c.OptimizePolygonFaceLayout(false, polysToRecheckTri);
			}

			// The second pass is reached only when the first pass is in boolean style, runs for
			// the first time and WeldAdjVerts succeeds. The edges are then collected again, and
			// the unit is returned without another weld, so aveBorderEdge stays 0.
			for (int passc = 0; passc < 2; passc++)
			{
				ArrayList edgesChamfer = RetrieveChamferableEdges(c);
				if (edgesChamfer.Count <= 0)
				{
					break;
				}

				ChamferUnit chamferUnit = new ChamferUnit(this, c);
				// With symmetry on, the side with more selected edges is kept, and a tie goes to
				// the positive side. Unless boolean style is set, the other side's edges are
				// dropped, and each kept edge with one endpoint on the centre gets the edge that
				// joins that centre vertex to the mirror of its other endpoint. Edges on neither
				// side stay in the list.
				if (modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
				{
					ArrayList eSelected = new ArrayList();
					ArrayList eUnselected = new ArrayList();
					foreach (Edge e in edgesChamfer)
					{
						if (Edge.IsSymmetricalPositive(e))
						{
							eSelected.Add(e);
						}
						else if (Edge.IsSymmetricalNegative(e))
						{
							eUnselected.Add(e);
						}
					}

					chamferUnit.hasSelectedPositiveEdge = true;
					chamferUnit.hasSelectedNegativeEdge = false;
					// For example, 3 positive edges and 2 negative edges keep the positive side
					// and remove the 2 negative edges.
					if (eSelected.Count >= eUnselected.Count)
					{
						chamferUnit.hasSelectedPositiveEdge = true;
						chamferUnit.hasSelectedNegativeEdge = false;

						if (!ChamferUnit.isBooleanStyle)
						{
							foreach (Edge eUnsel in eUnselected)
							{
								edgesChamfer.Remove(eUnsel);
							}

							foreach (Edge eSel in eSelected)
							{
								// A vertex is on the centre when symmetryNone is false and
								// symmetryCenter is true. The partner edge is added only if the
								// other endpoint is off-centre, and only the first centre edge
								// whose far end equals that endpoint's mirror is used.
								if ((!eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryNone && eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryCenter)
								|| (!eSel.component.ar_VertexSymmetryInfos[eSel.GetVertB().vertexIndexInArray].symmetryNone && eSel.component.ar_VertexSymmetryInfos[eSel.GetVertB().vertexIndexInArray].symmetryCenter))
								{
									Vertex vCenter = (!eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryNone && eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryCenter) ? (Vertex)eSel.GetVertA() : (Vertex)eSel.GetVertB();
									Vertex v2Sym = (!eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryNone && eSel.component.ar_VertexSymmetryInfos[eSel.GetVertA().vertexIndexInArray].symmetryCenter) ? (Vertex)eSel.GetVertB() : (Vertex)eSel.GetVertA();

									if (v2Sym.component.ar_VertexSymmetryInfos[v2Sym.vertexIndexInArray].symmetryNone || !v2Sym.component.ar_VertexSymmetryInfos[v2Sym.vertexIndexInArray].symmetryCenter)
									{
										foreach (Edge e in vCenter.GetEdgeArray())
										{
											Vertex vEOnCenter = e.GetVertA() != vCenter ? (Vertex)e.GetVertA() : (Vertex)e.GetVertB();
											Vertex vSymOnCenter = (Vertex)v2Sym.GetSymmetricalVertex();
											if ((vSymOnCenter != null) && (vEOnCenter == vSymOnCenter))
											{
												if (edgesChamfer.Contains(e))
												{
													break;
												}
												edgesChamfer.Add(e);
												break;
											}
										}
									}
								}
							}
						}
					}
					else
					{
						// Mirrors the branch above with the sides swapped.
						chamferUnit.hasSelectedPositiveEdge = false;
						chamferUnit.hasSelectedNegativeEdge = true;
						if (!ChamferUnit.isBooleanStyle)
						{
							foreach (Edge eSel in eSelected)
							{
								edgesChamfer.Remove(eSel);
							}

							foreach (Edge eUnSel in eUnselected)
							{
								if ((!eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryNone && eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryCenter)
								|| (!eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertB().vertexIndexInArray].symmetryNone && eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertB().vertexIndexInArray].symmetryCenter))
								{
									Vertex vCenter = (!eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryNone && eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryCenter) ? (Vertex)eUnSel.GetVertA() : (Vertex)eUnSel.GetVertB();
									Vertex v2Sym = (!eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryNone && eUnSel.component.ar_VertexSymmetryInfos[eUnSel.GetVertA().vertexIndexInArray].symmetryCenter) ? (Vertex)eUnSel.GetVertB() : (Vertex)eUnSel.GetVertA();

									if (v2Sym.component.ar_VertexSymmetryInfos[v2Sym.vertexIndexInArray].symmetryNone || !v2Sym.component.ar_VertexSymmetryInfos[v2Sym.vertexIndexInArray].symmetryCenter)
									{
										foreach (Edge e in vCenter.GetEdgeArray())
										{
											Vertex vEOnCenter = e.GetVertA() != vCenter ? (Vertex)e.GetVertA() : (Vertex)e.GetVertB();
											Vertex vSymOnCenter = (Vertex)v2Sym.GetSymmetricalVertex();
											if ((vSymOnCenter != null) && (vEOnCenter == vSymOnCenter))
											{
												if (edgesChamfer.Contains(e))
												{
													break;
												}
												edgesChamfer.Add(e);
												break;
											}
										}
									}
								}
							}
						}
					}
				}

				// Symmetry pruning can leave no edges, and then the pass ends with no unit.
				if (edgesChamfer.Count <= 0)
				{
					break;
				}

				float averageBorderDistance = 0;
				// Because of short-circuiting, WeldAdjVerts runs only when the three earlier tests
				// are all false.
				if ((!ChamferUnit.isBooleanStyle) || (!firstTime) || (passc != 0) || !WeldAdjVerts(c, ChamferAmount(true), true, edgesChamfer, out averageBorderDistance))
				{
					if (edgesChamfer.Count <= 0)
					{
						break;
					}

					{
						TimeSpan ts = System.DateTime.Now - tdBeginCU;
						CreateUnitTime += (int)ts.TotalMilliseconds;
					}

					chamferUnit.Edges = edgesChamfer;
					chamferUnit.aveBorderEdge = averageBorderDistance;

					return chamferUnit;
				}
			}

			{
				TimeSpan ts = System.DateTime.Now - tdBeginCU;
				CreateUnitTime += (int)ts.TotalMilliseconds;
			}

			return null;
		}
	}
}
