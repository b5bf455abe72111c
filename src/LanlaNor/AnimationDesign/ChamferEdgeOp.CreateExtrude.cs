/*
 * Runs the edge chamfer tool of the model designer. Chamfer is the scripted entry: it writes its
 * arguments into the chamfer control panel, runs the shared CreateExtrude path, then puts the
 * panel back. CreateExtrude takes the amount from the active panel and falls back to the
 * highlighted edge or polygon when nothing is selected. It then gathers, per character, the
 * components with visible selected edges and the polygons around them, records a temporary undo
 * key, and builds and moves the chamfer. The key handlers only queue work, which Update carries
 * out on its next pass. Begin, Exit and the entry points reset the static ChamferUnit state that
 * CreateExtrude sets.
 */
using System;
using System.Management;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using System.Drawing.Design;
using System.ComponentModel;

namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		public void Chamfer(float amount, bool chopCornerOff, bool refine, bool hardEdges, bool rounded, bool flat, int segs, int offset,
							bool equalAmount, bool option1, ArrayList chs, bool isBooleanStyle, bool relax, int flattenAxis, bool option2)
		{
			// The original cursor is restored on both exits: at the end of the method, and before
			// the rethrow in the catch.
			System.Windows.Forms.Cursor origCursor = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			// RelaxResult is a static on ChamferUnit, and this method does not reset it
			// afterwards.
			ChamferUnit.RelaxResult = relax;
			try
			{
				// When both flags are equal, refine mode is forced. For example, (true, true) and
				// (false, false) both become chop false and refine true.
				if (chopCornerOff == refine)
				{
					chopCornerOff = false;
					refine = true;
				}

				//the variable extrudeStyle has to be given boolean value in order to use this generic method variant since
				//it's determined by the only active modeling tool.

				refExtrudeStyle = new LanlaNor.ReferenceBoolean(false);

				// CreateExtrude reads the amount from this panel rather than from parameters, so
				// the arguments are passed by writing them into the controls. The user's values
				// are saved here and put back after the call.
				ChamferEdgeCtrl chamferEdgeCtrl = modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl;
				float originalAmount = (float)chamferEdgeCtrl.nudPtxPairExtrude.Value;
				bool originalChopCornerOff = chamferEdgeCtrl.rdbChop.Checked;
				bool originalRefine = chamferEdgeCtrl.rdbRefine.Checked;
				bool originalHardEdges = chamferEdgeCtrl.rdbHardEdges.Checked;
				bool originalRounded = chamferEdgeCtrl.rdbRounded.Checked;
				bool originalFlat = chamferEdgeCtrl.rdbFlat.Checked;
				int originalSegs = (int)chamferEdgeCtrl.nudSeg.Value;
				int originalOffset = (int)chamferEdgeCtrl.nudOffsetSeg.Value;
				bool originalEqualAmount = modelDesigner.EqualChamferAmount;
				bool originalOption1 = modelDesigner.EdgeChamferOption1Enabled;
				bool originalOption2 = modelDesigner.EdgeChamferOption2Enabled;

				chamferEdgeCtrl.nudPtxPairExtrude.Value = amount;
				chamferEdgeCtrl.rdbChop.Checked = chopCornerOff;
				chamferEdgeCtrl.rdbRefine.Checked = refine;
				chamferEdgeCtrl.rdbHardEdges.Checked = hardEdges;
				chamferEdgeCtrl.rdbRounded.Checked = rounded;
				chamferEdgeCtrl.rdbFlat.Checked = flat;
				My3DUtil.SetNudControlValue(segs, chamferEdgeCtrl.nudSeg);
				My3DUtil.SetNudControlValue(offset, chamferEdgeCtrl.nudOffsetSeg);
				modelDesigner.EqualChamferAmount = equalAmount;
				modelDesigner.EdgeChamferOption1Enabled = option1;
				modelDesigner.EdgeChamferOption2Enabled = option2;

				// A non-null chs makes CreateExtrude skip the selection fallback and the temporary
				// undo key, and makes it rethrow any failure.
				CreateExtrude(true, chs, isBooleanStyle, flattenAxis);

				// These restores run only when CreateExtrude returns normally; the catch below
				// does not reapply them.
				chamferEdgeCtrl.nudPtxPairExtrude.Value = originalAmount;
				chamferEdgeCtrl.rdbChop.Checked = originalChopCornerOff;
				chamferEdgeCtrl.rdbRefine.Checked = originalRefine;
				chamferEdgeCtrl.rdbHardEdges.Checked = originalHardEdges;
				chamferEdgeCtrl.rdbRounded.Checked = originalRounded;
				chamferEdgeCtrl.rdbFlat.Checked = originalFlat;
				chamferEdgeCtrl.nudSeg.Value = originalSegs;
				chamferEdgeCtrl.nudOffsetSeg.Value = originalOffset;
				modelDesigner.EqualChamferAmount = originalEqualAmount;
				modelDesigner.EdgeChamferOption1Enabled = originalOption1;
				modelDesigner.EdgeChamferOption2Enabled = originalOption2;
			}
			catch (System.Exception ex)
			{
				// Exception text is shown only in debug mode.
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}

				// With chs null the exception is swallowed and the shared cleanup below runs. With
				// a list, the same cleanup is done here before rethrowing.
				if (chs != null)
				{
					refExtrudeStyle = null;
					ChamferUnit.isBooleanStyle = false;
					ChamferUnit.SetFlattenAxis(modelDesigner, -1);
					modelDesigner.mainForm.Cursor = origCursor;
					throw ex;
				}
			}

			// Clears the boolean style and flatten axis that CreateExtrude stored on ChamferUnit,
			// so later chamfers start from the defaults.
			refExtrudeStyle = null;
			ChamferEdgeOp.ChamferUnit.isBooleanStyle = false;
            ChamferEdgeOp.ChamferUnit.SetFlattenAxis(modelDesigner, -1);
			modelDesigner.mainForm.Cursor = origCursor;
		}

		/// <summary>
		/// Saves the current panel settings as a composite tool named "P_Chamfer Edge" in the edge
		/// tool group. The arguments are one semicolon-separated string.
		/// </summary>
		public override void CreateCompositeToolFromSettings()
		{
			ChamferEdgeCtrl chamferEdgeCtrl = modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl;

			string toolName = "Chamfer Edge";
			string toolGroupName = modelDesigner.shortCutToolManager.edgeToolGroupName;
			string streamLineEngineToolName = "P_Chamfer Edge";
			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType
				opElementType = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Edge;

			//chammfer values
			float ptxExtrudeValue = (float)chamferEdgeCtrl.nudPtxPairExtrude.Value;
			bool chopCornerOff = chamferEdgeCtrl.rdbChop.Checked;
			bool refine = chamferEdgeCtrl.rdbRefine.Checked;
			bool hardEdges = chamferEdgeCtrl.rdbHardEdges.Checked;
			bool rounded = chamferEdgeCtrl.rdbRounded.Checked;
			bool flat = chamferEdgeCtrl.rdbFlat.Checked;
			int segs = (int)chamferEdgeCtrl.nudSeg.Value;
			int offset = (int)chamferEdgeCtrl.nudOffsetSeg.Value;

			// The order is: amount with four decimals, the five mode flags, segments, offset,
			// equal amount, option 1, the fixed "false; -1;", and option 2. An amount of 0.1 is
			// written as "0.1000", and bools as "True" or "False".
			string strArgs = ptxExtrudeValue.ToString("f4") + "; " + chopCornerOff.ToString() + "; " + refine.ToString() + "; "
							 + hardEdges.ToString() + "; " + rounded.ToString() + "; " + flat.ToString() + "; "
							 + segs.ToString() + "; " + offset.ToString() + "; "
							 + modelDesigner.EqualChamferAmount.ToString() + "; " + modelDesigner.EdgeChamferOption1Enabled.ToString() + "; false; -1; " +
								modelDesigner.EdgeChamferOption2Enabled.ToString();

			modelDesigner.AddNewCompositeTool(toolName, toolGroupName, streamLineEngineToolName, strArgs, opElementType);
		}

		/// <summary>
		/// In extrude style the change is handed to the edge extrude op. Otherwise the total amount
		/// is written into the edge chamfer amount control.
		/// </summary>
		public override void OnTotalExtrudeAmountChanged()
		{
			if (extrudeStyle)
			{
				modelDesigner.extrudeEdgeOp.OnTotalExtrudeAmountChanged();
				return;
			}

			modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value = totalExtrudeAmount;
		}

		/// <summary>
		/// Ignored while the UI is blocked, while a chamfer is already constructed, or while the
		/// preview form is open. Otherwise it builds and commits the chamfer in one go, with
		/// exitOnDone true.
		/// </summary>
		public void btnExtrude_Click(object sender, System.EventArgs e)
		{
			if (modelDesigner.UIProcessBlocked)
			{
				return;
			}

			if (chamferConstructed)
			{
				return;
			}
			
			if (extrudPreviewForm != null) return;

			CreateExtrude(true);
		}

		/// <summary>
		/// Collects every edge and vertex whose weight info is marked selected, across all chamfer
		/// units. Both lists are always created, and stay empty when chamferUnits is null. It is
		/// paired with ApplySelectedWeightItems around segment changes and option toggles, and
		/// matches by the same Edge and Vertex keys.
		/// </summary>
		private void RecordSelectedWeightItems(out ArrayList selectedWeightEdges, out ArrayList selectedWeightVerts)
		{
			selectedWeightEdges = new System.Collections.ArrayList();
			selectedWeightVerts = new System.Collections.ArrayList();

			if(chamferUnits != null)
			{
				foreach(ChamferUnit chamferUnit in chamferUnits)
				{
					foreach(Edge edge in chamferUnit.edge_weight_table.Keys)
					{
						if(((EdgeWeightInfo)chamferUnit.edge_weight_table[ edge ]).selected)
						{
							selectedWeightEdges.Add(edge);
						}
					}
				}
				foreach(ChamferUnit chamferUnit in chamferUnits)
				{
					foreach(Vertex vert in chamferUnit.vertex_weight_table.Keys)
					{
						if(((VertexWeightInfo)chamferUnit.vertex_weight_table[vert]).selected)
						{
							selectedWeightVerts.Add(vert);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only sets selected to true for keys found in the lists and never clears a flag. An empty
		/// list skips its whole pass.
		/// </summary>
		private void ApplySelectedWeightItems(ArrayList selectedWeightEdges, ArrayList selectedWeightVerts)
		{
			if(chamferUnits != null)
			{
				if(selectedWeightEdges.Count > 0)
				{
					foreach(ChamferUnit chamferUnit in chamferUnits)
					{
						foreach(Edge edge in chamferUnit.edge_weight_table.Keys)
						{
							EdgeWeightInfo ew = (EdgeWeightInfo)chamferUnit.edge_weight_table[ edge ];
							// ArrayList.Contains is a linear scan, so the cost grows with table
							// size times list size.
							if(selectedWeightEdges.Contains(edge))
							{
								ew.selected = true;
							}
						}
					}
				}
				if(selectedWeightVerts.Count > 0)
				{
					foreach(ChamferUnit chamferUnit in chamferUnits)
					{
						foreach(Vertex vert in chamferUnit.vertex_weight_table.Keys)
						{
							VertexWeightInfo vw = (VertexWeightInfo)chamferUnit.vertex_weight_table[vert] ;
							if(selectedWeightVerts.Contains(vert))
							{
								vw.selected = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the chamfer amount from the active panel. The later checks override the earlier
		/// ones, so extrude style beats polygon mode and polygon mode beats the edge panel.
		/// </summary>
		private float ChamferAmount(bool divideBySegs)
		{
			float amount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;
			if (chamferPolygon) amount = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
			if (extrudeStyle) amount = (float)modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.nudPtxPairExtrude.Value;

			if (divideBySegs)
			{
				// For example, amount 0.6 with 2 segments and offset 1 gives 0.6/3 = 0.2 in refine
				// or flat mode. In chop mode the offset is dropped, giving 0.6/2 = 0.3.
				int seg = SegmentEdgeChamfer + OffsetSegment;
				bool refine = Refine;
                bool flat = Flatten;
                // When both flags are set, refine wins and flat is cleared, so the next line never
                // clears refine in that case.
                if (refine) flat = false;
                if (flat) refine = false;
                if (!(refine || flat)) seg -= OffsetSegment;  // Only one extra segment for chop chamfer.
				amount /= seg;
			}

			return amount;
		}

		/// <summary>
		/// Converts a world-space amount into the component's local space with the inverse of its
		/// combined frame transform. TransformNormal ignores translation.
		/// </summary>
		private float ChamferAmount(Component component, float amount)
		{
			Vector3 vec = new Vector3(amount, 0, 0);
			Vector3 vecX = vec;
			Vector3 vecY = new Vector3(0, amount, 0);
			Vector3 vecZ = new Vector3(0, 0, amount);
			Matrix m = Matrix.Invert(component.frame.CombinedTransformationMatrix);

			Vector3 xvc = Vector3.TransformNormal(vecX, m);
			Vector3 xvz = Vector3.TransformNormal(vecZ, m);
			Vector3 xvy = Vector3.TransformNormal(vecY, m);
			// Averages the lengths of the three transformed axis vectors and keeps the sign of the
			// input. Under a uniform scale of 2 the inverse halves each axis, so an amount of 1
			// becomes 0.5 and -1 becomes -0.5. Zero stays zero.
			amount = System.Math.Sign(amount) * (xvc.Length() + xvz.Length() + xvy.Length())/3f;

			return amount;
		}

		/// <summary>
		/// Interactive overload: no character list, no boolean style, and flatten axis -1.
		/// </summary>
		private void CreateExtrude(bool exitOnDone)
		{
			CreateExtrude(exitOnDone, null, false, -1);
		}

		private void CreateExtrude(bool exitOnDone, ArrayList chsIn, bool isBooleanStyle, int flattenAxis)
		{
			// The static ChamferUnit state is set before any early return; the callers reset it
			// afterwards.
			ChamferUnit.isBooleanStyle = isBooleanStyle;
			ChamferUnit.SetFlattenAxis(modelDesigner, flattenAxis); 

			// With chsIn given, the amount always comes from the edge chamfer control, where
			// Chamfer wrote it. Otherwise the polygon or extrude panel can override it.
			float amount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;

			if (chsIn == null)
			{
				if (chamferPolygon) amount = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
				if (extrudeStyle) amount = (float)modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.nudPtxPairExtrude.Value;
			}

			// Remapping in descriptor for Reposition has caused problem, return if zero amount.
			if (amount == 0)
			{
				return;
			}

			// The picked items are carried across the reset so that a rebuild without exitOnDone
			// can reuse them below.
			Polygon selPoly_bak = initialPoly;
			Edge selEdge_bak = initialEdge;

			chamfered = false;
			chamferConstructed = false;
			chamferUnits.Clear();

			this.ou = false;
			this.beveled = false;
			this.extrudeGroupSorted = false;
			this.ot.Clear();

			initialPoly = selPoly_bak;
			initialEdge = selEdge_bak;

			// Only runs on a current mesh character, or when an explicit character list is given.
			if ((modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject) || chsIn != null)
			{
				Component component = null;
				Polygon poly = null;

				// 2023-9-7 : bug#23135
				Edge edge = null;

				if (chsIn == null)
				{
					// Polygon mode looks for any selected polygon on an enabled component, using
					// the base mesh of a subdivided one. The three loops all stop at the first
					// hit.
					if (chamferPolygon)
					{
						bool foundSelPoly = false;
						foreach (CharacterHolder cw in modelDesigner.AllSelectedEditableMeshCharacters)
						{
							foreach (Component tempComponent in cw.components)
							{
								if (tempComponent.Disabled) continue;
                                Component comp = tempComponent;
                                if (comp.Subdivided) comp = comp.baseMeshComponent;

                                foreach (Polygon tw in comp.ar_Polys)
								{
									if (tw.selected)
									{
										foundSelPoly = true;
										break;
									}
								}
								if (foundSelPoly) break;
							}
							if (foundSelPoly) break;
						}

						// When nothing is selected, a preview rebuild reuses initialPoly and
						// anything else uses the highlighted polygon. The polygon and its edges
						// are then selected, so the edge gathering below sees them.
						if (!foundSelPoly)
						{
							if (initialPoly != null && (!exitOnDone)) poly = initialPoly;
							else poly = modelDesigner.streamLineEngine.HighlightedPoly;

							// Even if none of our all editable mesh characters have selected item, we go here to get one
							// selected item.
							if (poly != null)
							{
								if (poly.component.Subdivided)
								{
									poly = Polygon.GetTopSubParentPoly(poly);
								}

								if (poly != null)
								{
									poly.selected = true;

									component = (Component)poly.component;
									foreach (BaseEdge te in BasePolygon.GetEdgeArray(poly))
									{
										((Edge)te).selected = true;
									}

									modelDesigner.streamLineEngine.HighlightedPoly = null;
								}
							}

							// Updated even when no polygon was found, so it may become null.
							initialPoly = poly;
						}
					}
					else if (!extrudeStyle || (modelDesigner.extrudeEdgeOp.shoulderStyleExtusion && modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode))
					{
						bool foundSelEdge = false;
						foreach (CharacterHolder cw in modelDesigner.AllSelectedEditableMeshCharacters)
						{
							foreach (Component tempComponent in cw.components)
							{
								if (tempComponent.Disabled) continue;
                                Component comp = tempComponent;
                                if (comp.Subdivided) comp = comp.baseMeshComponent;

                                foreach (Edge te in comp.ar_Edges)
								{
									if (te.selected)
									{
										foundSelEdge = true;
										break;
									}
								}
								if (foundSelEdge) break;
							}
							if (foundSelEdge) break;
						}

						// Same fallback as for polygons. The highlight is kept when
						// refineExternalCall is set.
						if (!foundSelEdge)
						{
							if (initialEdge != null && !exitOnDone) edge = initialEdge;
							else edge = modelDesigner.streamLineEngine.HighlightedEdge;

							// Even if we have none selected items in all our editable mesh character, we go here to get
							// an item selected so that the extrusion can be constructed on the current
							// highlighted item.
							if (edge != null)
							{
								if (edge.component.Subdivided)
								{
									edge = Edge.GetTopSubParentEdge(edge);
								}

								if (edge != null)
								{
									edge.selected = true;
									component = (Component)edge.component;

									if (!refineExternalCall)
									{
										// Clearing the highlight stops the fallback edge from
										// being picked again.
										modelDesigner.streamLineEngine.HighlightedEdge = null;
									}
								}

							}
							initialEdge = edge;
						}
					}
				}

				// proceed only when amount != 0
				if (amount != 0)
				{
					// Three parallel lists indexed by character. characters[i] is the holder,
					// edgeArraySets[i] is its list of components, and polyArraySets[i] holds one
					// polygon list per component, in the same order.
					ArrayList characters = new ArrayList();
					ArrayList edgeArraySets = new ArrayList();
					ArrayList polyArraySets = new ArrayList();

					foreach(CharacterHolder characterHolder in (chsIn != null ? chsIn : modelDesigner.AllSelectedEditableMeshCharacters))
					{
						ArrayList comps = new ArrayList();
						ArrayList polySets = new ArrayList();

						foreach(Component tc in characterHolder.components)
						{
                            if (tc.Disabled) continue;

                            Component component0 = tc;
                            if (component0.Subdivided) component0 = component0.baseMeshComponent;
                            // A polygon chamfer works on the edges of the selected polygons.
                            if (chamferPolygon && chsIn == null) component0.SynclonizeSelectionByPolygons();

                            // Hidden edges are left out even when they are selected.
                            ArrayList edges = new ArrayList();
							foreach (Edge te in component0.ar_Edges)
							{
								if (te.selected && (!BaseEdge.IsHidden(te)))
								{
									edges.Add(te);
								}
							}

							if (edges.Count > 0)
							{
								comps.Add(component0);

								// Every polygon flag is reset first. Then each polygon on any edge
								// around either endpoint of a selected edge is flagged. For one
								// interior edge on a quad grid, each endpoint touches 4 quads and
								// 2 are shared, so 6 are flagged.
								foreach (Polygon p in component0.ar_Polys)
								{
									p.generalFlag = false;
								}
								foreach (Edge edge3 in edges)
								{
									for (int j = 0; j < 2; j++)
									{
										Vertex vert;
										if (j == 0) vert = (Vertex)BaseEdge.GetVertA(edge3);
										else vert = (Vertex)BaseEdge.GetVertB(edge3);

										foreach (Edge edge4 in BaseVertex.GetEdgeArray(vert))
										{
											if (BaseEdge.GetPolyA(edge4) != null) { BaseEdge.GetPolyA(edge4).generalFlag = true; }
											if (BaseEdge.GetPolyB(edge4) != null) { BaseEdge.GetPolyB(edge4).generalFlag = true; }
										}
									}
                                }

								ArrayList newPolys = new ArrayList();
								polySets.Add(newPolys);

								foreach (Polygon tp in component0.ar_Polys)
								{
									// With symmetry on and a symmetric component, every polygon is
									// included, not only the flagged ones.
									if (tp.generalFlag || (modelDesigner.IsSymmetryFlagOn && component0.symmetryAxis > -1))
									{
										newPolys.Add(tp);
									}
								}
							}
						}

						// Characters with no component that has a visible selected edge are
						// skipped. If none remain, nothing is built.
						if (comps.Count > 0)
						{
							characters.Add(characterHolder);
							edgeArraySets.Add(comps);
							polyArraySets.Add(polySets);
						}
					}

					if (characters.Count > 0)
					{
						// The fallback item is deselected while the temporary undo key is
						// recorded, and selected again before construction. This way the key is
						// taken without the selection added by the fallback.
						if (poly != null)
						{
							poly.selected = false;
							foreach (BaseEdge te in BasePolygon.GetEdgeArray(poly))
							{
								((Edge)te).selected = false;
							}
						}
						else if(edge != null)
						{
							edge.selected = false;
						}

						// Only interactive calls open a temporary undo key; calls with a character
						// list do not.
						if (chsIn == null)
						{
							ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
							if (modelDesigner.IsSymmetryFlagOn)
							{
								undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
							}
							modelDesigner.undoRedoManager.CreateTemperaryChamferEdgeKey(characters, edgeArraySets, polyArraySets,
																					undoRedoFlags);
						}

						foreach (ArrayList cs in edgeArraySets)
						{
							LanlaNor.BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)cs);
						}

						if (poly != null)
						{
							poly.selected = true;
							foreach (BaseEdge te in BasePolygon.GetEdgeArray(poly))
							{
								((Edge)te).selected = true;
							}
						}
						else if(edge != null)
						{
							edge.selected = true;
						}

						try
						{
							// If the side process was cancelled, the temporary key is rolled back
							// and nothing is marked constructed.
							ConstructChamfer(amount, chsIn);
							if (IsSideProcessThreadCancelled)
							{
								if (chsIn == null)
								{
									modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
								}
							}
							else
							{
								chamferConstructed = true;
								// Only an edge fallback marks the units; a polygon fallback does
								// not.
								if (edge != null && chamferUnits != null)
								{
									foreach (ChamferUnit chamferUnit in chamferUnits)
									{
										chamferUnit.constructedFromHilghlightedEdge = true;
									}
								}

								MoveChamferPoints(amount);
								MoveChamferPoints(amount);
								// With exitOnDone the result is committed and the temporary key
								// confirmed. Without it, the chamfer stays constructed and the key
								// stays open for live adjustment, which Update's cancel path can
								// roll back.
								if (exitOnDone)
								{
									UpdateChamferedComponents();
									if (chsIn == null)
									{
										modelDesigner.undoRedoManager.ConfirmTemperaryKey();
										modelDesigner.undoRedoManager.RemoveRedundantData();
									}
									chamferConstructed = false;
								}
							}
						}
						catch (System.Exception ex)
						{
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}

							// Interactive failures are swallowed and rolled back; failures with a
							// character list are rethrown to Chamfer.
							if (chsIn == null)
							{
								modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
							}
							else
							{
								throw ex;
							}
						}

						// After a commit, all op state is cleared, including the remembered
						// initial items, so the next build starts fresh.
						if (exitOnDone)
						{
							chamfered = false;
							chamferConstructed = false;
							chamferUnits.Clear();
							this.initialPoly = null;
							this.initialEdge = null;
							this.initialEdge2 = null;
							this.ou = false;
							this.beveled = false;
							this.extrudeGroupSorted = false;
							this.ot.Clear();
						}

						// The selection on the fallback item's component is cleared, and the
						// selection-changed flag is raised so views refresh.
						if (component != null)
						{
							component.ClearItemSelection();
							modelDesigner.changeFlags.selectionChanged = true;
						}

						if (poly != null)
						{
							poly.selected = false;

							// The polygon's edges are only touched while the polygon still belongs
							// to a component after the chamfer.
							if (BasePolygon.ContainedInComponent(poly))
							{
								foreach (BaseEdge te in BasePolygon.GetEdgeArray(poly))
								{
									((Edge)te).selected = false;
								}
							}

							((CharacterHolder)poly.component.characterHolder).ClearItemSelection();
							modelDesigner.changeFlags.selectionChanged = true;
						}
						// 2023-9-7 : bug#23135
						else if(edge != null)
						{
							edge.selected = false;
							((CharacterHolder)edge.component.characterHolder).ClearItemSelection();
							modelDesigner.changeFlags.selectionChanged = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same guards as btnExtrude_Click. On a mesh character it opens the preview form, which
		/// Update then feeds with amount changes.
		/// </summary>
		public void btnPreview_Click(object sender, System.EventArgs e)
		{
			if (modelDesigner.UIProcessBlocked)
			{
				return;
			}

			if (chamferConstructed)
			{
				return;
			}
			
			if (extrudPreviewForm != null) return;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				extrudPreviewForm = new ExtrusionPreviewFormDerived(this, graphicWindow, null);

				extrudPreviewForm.Show();
			} 
		}

		/// <summary>
		/// Resets the shared static style and flatten axis, and the per-op picks, before
		/// base.Begin. Then it builds group data and puts the activation thread to sleep; Exit
		/// interrupts that thread.
		/// </summary>
		public override void Begin()
		{
            ChamferUnit.isBooleanStyle = false;
            ChamferUnit.SetFlattenAxis(modelDesigner, -1);

			onMouseMoveChamferConstructDisabled = false;

            channelStyle = null;
            initialEdge = null;
            initialEdge2 = null;

			base.Begin();

			BuildChamferGroupData();

			PutActivationThreadToSleep();
		}

		#region Exit
		/// <summary>
		/// Resets the shared state and closes any preview form in the current cancel mode, then
		/// runs base exit and Clear. Every weighted edge and vertex is set back to weight 1, and
		/// the weight UI is turned off. The activation thread is interrupted last.
		/// </summary>
		public override void Exit()
		{
            ChamferUnit.isBooleanStyle = false;
            ChamferUnit.SetFlattenAxis(modelDesigner, -1);

			onMouseMoveChamferConstructDisabled = false;

            channelStyle = null;
            initialEdge = null;
            initialEdge2 = null;

			if (extrudPreviewForm != null)
			{
				extrudPreviewForm.CloseForm(ExitingOnCancleMode);
			}

			base.Exit();

			Clear();

			graphicWindow.RestoreCursor();

			foreach (Edge edge in weightEdges)
			{
				edge.chamferWeight = 1;
			}
			foreach (Vertex vert in weightVerts)
			{
				vert.chamferWeight = 1;
			}

			weightEdges.Clear();
			weightVerts.Clear();

			modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.cbxEdge.Checked = false;
			modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.cbxVertex.Checked = false;
			modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.gbxWeight.Enabled = false;

			InterruptActivationThread();
		}
		#endregion Exit

		/// <summary>
		/// Carries out work queued by the key handlers and the preview form. This runs on the
		/// update pass rather than inside the event handlers.
		/// </summary>
		public override void Update()
		{
			UpdateOptionChecked();

			// The stored key event is copied and then cleared, so each key is handled once.
			object kdsender = keyDownSender;
			System.Windows.Forms.KeyEventArgs kdE = keyDownE;
			if (kdsender != null && kdE != null)
			{
				OnAppFormKeyDownInner(kdsender, kdE);
			}
			keyDownSender = null;
			keyDownE = null;

			// Plus or minus steps the segment count by one, clamped to 1 through the active
			// panel's maximum. For example, 1 minus becomes max(1, 0) = 1, and at the maximum plus
			// stays put. Weight selections are kept across the rebuild.
			if (incSegInWait != 0)
			{
				ArrayList selWeightEdges, selWeightVerts;
				RecordSelectedWeightItems(out selWeightEdges, out selWeightVerts);

				int segIn = Math.Max(1, Math.Min((int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg.Maximum,
												SegmentEdgeChamfer + (incSegInWait > 0 ? 1 : -1)));
				if (chamferPolygon)
					segIn = Math.Max(1, Math.Min((int)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudSeg.Maximum,
											SegmentEdgeChamfer + (incSegInWait > 0 ? 1 : -1)));
				CreateExtrusionOnSegmentCommand(segIn);
				incSegInWait = 0;

				ApplySelectedWeightItems(selWeightEdges, selWeightVerts);
			}

			MoveChamferPointsCueInfo cueInfo;
			cueInfo = moveChamferPointsCueInfo;
			// A queued point move is applied once and then dropped.
			if (cueInfo != null)
			{
				cueInfo.Apply();
			}
			moveChamferPointsCueInfo = null;

			// Pending update extrude is safe to process now. 9/6/2005
			if (updateInWait)
			{
				updateInWait = false;

				// With the preview form open, the new amount goes to the form. Otherwise, in
				// extrude style with a constructed chamfer, the points move directly; there
				// extrudeStyle is true, so the extrude panel value is the one used.
				if (modelDesigner.characterCurrent != null && extrudPreviewForm != null)
				{
					float newTotalAmount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;
					if (chamferPolygon) newTotalAmount = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
					if (extrudeStyle) newTotalAmount = (float)modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.nudPtxPairExtrude.Value;

					extrudPreviewForm.OnExtrudValueChanged(newTotalAmount);
				}
				else if (extrudeStyle && chamferConstructed)
				{
					float newTotalAmount = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;
					if (chamferPolygon) newTotalAmount = (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value;
					if (extrudeStyle) newTotalAmount = (float)modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.nudPtxPairExtrude.Value;

					MoveChamferPoints(newTotalAmount);
				}
			}
			// On cancel with no preview form, a constructed chamfer holding a temporary record is
			// discarded. The undo key is rolled back and mouse-move construction is enabled again.
			if (modelDesigner.changeFlags.actionCanceled)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				AbstractGraphicWindow.ptTransformationOrigin = null;
				if (extrudPreviewForm == null)
				{
					if (chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
					{
						chamferConstructed = false;
						chamfered = false;
						chamferUnits.Clear();
						this.initialPoly = null;
						this.initialEdge = null;
						this.initialEdge2 = null;
						this.extrudeGroupSorted = false;
						this.ou = false;
						this.ot.Clear();

						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						onMouseMoveChamferConstructDisabled = false;
						OnActionCanceled();
					}
				}
			}

			base.Update();
		}

		/// <summary>
		/// In weight modes, chamfer units are drawn only on the selected view. The depth buffer is
		/// cleared first, so the mesh cannot hide them.
		/// </summary>
		public override void RenderTwo()
		{
			if(InVertexWeightMode || InEdgeWeightMode)
			{
				if(graphicWindow.IsCurrentPresentTargetSelected && chamferUnits != null && chamferUnits.Count > 0)
				{
					graphicWindow.ClearZBuffer();
					foreach(ChamferUnit chamferUnit in chamferUnits)
					{
						chamferUnit.Render();
					}
				}
			}

			base.RenderTwo ();
		}

		/// <summary>
		/// Plus and minus queue a one-step segment change; any other key is stored whole. Update
		/// does the actual work.
		/// </summary>
		public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (KeyboardControler.IsMinusKey(e.KeyCode) || KeyboardControler.IsPlusKey(e.KeyCode))
			{
				incSegInWait = KeyboardControler.IsMinusKey(e.KeyCode) ? -1 : 1;
			}
			else
			{
				keyDownSender = sender;
				keyDownE = e;
			}

			base.OnAppFormKeyDown(sender, e);  // The base class (BaseExtrudeOp) may clear the variables.

			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Handles keys stored for Update. Weight selections are recorded first and reapplied at
		/// the end, because the branches rebuild the chamfer.
		/// </summary>
		public void OnAppFormKeyDownInner(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ArrayList selWeightEdges, selWeightVerts;
			RecordSelectedWeightItems(out selWeightEdges, out selWeightVerts);

			bool chamferKeyDown = false;
			bool chamferKeyDown1 = false;
			bool chamferKeyDown2 = false;
			// The option toggles work only outside extrude style, in channeled mode, on a
			// constructed chamfer with a temporary record. Alt with the option cycler toggles
			// equal amount. The redirect modifier with Shift toggles option 2, and the redirect
			// modifier alone toggles option 1.
			if (!extrudeStyle && isInChanneledOperationMode && chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				if(modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated && modelDesigner.mainForm.Key_Alt_Down)
				{
					chamferKeyDown = true;
				}
				else if(modelDesigner.graphicWindow.IsRedirectModifierActivated && modelDesigner.mainForm.Key_Shift_Down)
				{
					chamferKeyDown2 = true;
				}
				else if(modelDesigner.graphicWindow.IsRedirectModifierActivated)
				{
					chamferKeyDown1 = true;
				}
			}

			if (chamferKeyDown)
			{
				modelDesigner.EqualChamferAmount = !modelDesigner.EqualChamferAmount;
				CreateExtrusionOnSegmentCommandCore(SegmentEdgeChamfer);
			}
			else if (chamferKeyDown1)
			{
				modelDesigner.EdgeChamferOption1Enabled = !modelDesigner.EdgeChamferOption1Enabled;
				CreateExtrusionOnSegmentCommandCore(SegmentEdgeChamfer);
			}
			else if (chamferKeyDown2)
			{
				modelDesigner.EdgeChamferOption2Enabled = !modelDesigner.EdgeChamferOption2Enabled;
				CreateExtrusionOnSegmentCommandCore(SegmentEdgeChamfer);
			}
			else
			{
				if (!extrudeStyle || sudivideInExtrudeStyleEnabled)
				{
					// The meaning is: -1 for no count, 0 for a cycle request when the option
					// cycler is active, or else the number read from the key.
					int segsInKeyDown = -1;
					if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
					{
						segsInKeyDown = 0;
					}
					else
					{
						int keySegsInWait = BaseModelingOperation.GetNumSegsFromKeyDown(modelDesigner);
						if (keySegsInWait > -1) segsInKeyDown = keySegsInWait;
					}

					// With a built chamfer, a positive count rebuilds with that many segments.
					// Without one, a count of 0 or more only sets OffsetSegment, in channeled mode
					// or while the left mouse button is down.
					if (chamferUnits != null && chamferUnits.Count > 0 && chamfered)
					{
						if (segsInKeyDown > 0)
						{
							CreateExtrusionOnSegmentCommand(segsInKeyDown);
						}
					}
					else
					{
						if (segsInKeyDown > -1)
						{
							if (extrudeStyle)
							{
								if (modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode ||
									graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
								{
									OffsetSegment = segsInKeyDown;
								}
							}
							else
							{
								if (isInChanneledOperationMode || graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
								{
									OffsetSegment = segsInKeyDown;
								}
							}
						}
					}

					// A zero count cycles the style. In channeled extrude style it toggles
					// Rounded; otherwise it steps channelStyle.
					if (segsInKeyDown == 0)
					{
						if (extrudeStyle && modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode)
						{
							modelDesigner.extrudeEdgeOp.Rounded = !modelDesigner.extrudeEdgeOp.Rounded;
						}
						else
						{
							if (isInChanneledOperationMode && chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
							{
								// The first cycle seeds the style from the flags: 0 without
								// Refine, 2 for refine with Rounded, 3 for refine with Flatten,
								// and 1 for refine alone. The step below runs right away, so
								// refine alone goes 1 to 2, then 3, 0, 1.
								if (channelStyle == null)
								{
									ReferenceInt channelStyle = new ReferenceInt(0);
									if (Refine)
									{
										if (Rounded || Flatten)
											channelStyle.i = Rounded ? 2 : 3;
										else
											channelStyle.i = 1;
									}
									this.channelStyle = channelStyle;
								}

                                channelStyle.i = (channelStyle.i + 1) % 4;
                                CreateExtrusionOnSegmentCommandCore(SegmentEdgeChamfer);
							}
						}
					}
				}

				// Enter closes the open preview form, unless a tab control has focus.
				if (e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Return)
				{
					if (!(TabControlFocused || extrudPreviewForm == null))
					{
						extrudPreviewForm.CloseForm(false);
					}
				}
			}

			ApplySelectedWeightItems(selWeightEdges, selWeightVerts);
		}
	}
}
