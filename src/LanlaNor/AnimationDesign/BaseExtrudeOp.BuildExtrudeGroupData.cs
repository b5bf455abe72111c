/*
 * Builds the per-component extrude units and groups from the current polygon selection, then
 * derives the shared average normal and the selection center that the extrude operation works
 * from. For each enabled component of every selected editable mesh character, it works on the base
 * mesh, keeps the selected polygons of one symmetry side, and splits the selection into groups. It
 * then flags vertex normals around the selection for update, fetches border edges and normals per
 * group, and adds the finished unit to ot. Vertices' generalFlag serves as a scratch mark
 * throughout, so nested code must not rely on it across these steps. MoveSymmetryVertex separately
 * copies a vertex's position to its mirror side.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : LanlaNor.AnimationDesign.BaseModelingOperation
	{
		/// <summary>
		/// Copies the vertex's current position to its symmetrical vertex, but only when the unit
		/// still allows symmetry updates, the vertex belongs to a component, symmetry is on and the
		/// component has an axis. The vertex must also be a center vertex or lie on the side this
		/// unit kept. Since &amp;&amp; binds tighter than ||, a center vertex always qualifies; a
		/// positive vertex needs hasSelectedPositivePoly, a negative one needs
		/// hasSelectedNegativePoly.
		/// </summary>
		private void MoveSymmetryVertex(ExtrudeUnit u, Vertex vert)
		{
			if (!u.CanUpdateSymmetry)
				return;
			
			if (BaseVertex.ContainedInComponent(vert))
				if (modelDesigner.IsSymmetryFlagOn)
					if (u.component.symmetryAxis > -1)
						if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter || u.hasSelectedPositivePoly && vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive || u.hasSelectedNegativePoly && (!vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive))
						{
							Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
						}
		}

		protected void BuildExtrudeGroupData()
		{
		}

		/// <summary>
		/// Rebuilds every unit from scratch. When extrudeUnitsPrev is non-null, each new unit takes
		/// its originalPolys from the previous unit of the same component.
		/// </summary>
		private void BuildExtrudeGroupDataInternal(System.Collections.ArrayList extrudeUnitsPrev)
		{
			// Resets the running move and bevel amounts so a rebuild starts the interactive drag
			// from zero.
			accumulatedMoveAmount = 0;
			lastStepMoveJump = 0;
			accumulatedBevelAmount = 0;
			lastStepBevelJump = 0;
			
			ClearExtrudeUnitsArray();
			
			averageNormal = Vector3.Zero;
				
			// Creates the reference holder once, from the current PolygonGroupingInversed value,
			// and reuses it on later rebuilds.
			if (ExternalCallAndNotUsingInternalOptions && refPolygonGroupingInversed == null)
			{
				refPolygonGroupingInversed = new LanlaNor.ReferenceBoolean(PolygonGroupingInversed);
			}
				
			// Copies the internal option values into the working fields that the rest of the
			// operation reads.
			os = extrudeSeparatelyInternal;
			extrudeIndividualVertexNormal = extrudeIndividualNormalInternal;
			extrudeInCursorDirection = extrudeInCursorDirectionInternal;
			usingVertexOriginalNormal = usingVertexOriginalNormalInternal;
			
			// Only a mesh object gets units; otherwise averageNormal stays zero and is just passed
			// through the final normalize.
			if (modelDesigner.characterCurrent != null)
				if (modelDesigner.characterCurrent.isMeshObject)
				{
					
					foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
					{
						foreach (Component comp in ch.components)
						{
							if (comp.Disabled)
								continue;
							
							Component c = comp;
							
							bool anySelected = false;
							
							// A subdivided component is replaced by its base mesh component, so
							// selection, grouping and normal flags all apply to the cage polygons.
							if (c.Subdivided)
								c = (Component)c.baseMeshComponent;
							
							System.Collections.ArrayList symmetricalPositivePolys = new System.Collections.ArrayList();
							System.Collections.ArrayList symmetricalNegativePolys = new System.Collections.ArrayList();
							
							foreach (Polygon h in c.ar_Polys)
							{
								if (h.selected)
								{
									anySelected = true;
									
									// With symmetry on and an axis set, the loop scans every
									// polygon to count selected polygons per side. Without
									// symmetry, the first selected polygon is enough to know the
									// component has a selection, hence the break.
									if (modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
									{
										if(BasePolygon.IsSymmetricalPositive(h))
											symmetricalPositivePolys.Add(h);
										else if(BasePolygon.IsSymmetricalNegative(h))
											symmetricalNegativePolys.Add(h);
									}
									else
										break;
								}
							}
							
							if (anySelected)
							{
								ExtrudeUnit unit = new ExtrudeUnit(this, c);
								
								//must update before symmetry adjust
								if (extrudeUnitsPrev != null)
									foreach (ExtrudeUnit eu in extrudeUnitsPrev)
									{
										if (eu.component == unit.component)
										{
											// With symmetry active, only previous polygons still
											// contained in the component are kept, and each one's
											// mirror polygon is added beside it, so originalPolys
											// covers both sides.
											System.Collections.ArrayList oldPolys = eu.originalPolys;
											
											if (modelDesigner.IsSymmetryFlagOn)
												if (unit.component.symmetryAxis > -1)
												{
													oldPolys = new ArrayList();
													
													foreach (Polygon p in eu.originalPolys)
													{
														if (BasePolygon.ContainedInComponent(p))
														{
															oldPolys.Add(p);
															
															BasePolygon sp = BasePolygon.GetSymmetricalPolygon(p);
															
															if (sp != null)
																oldPolys.Add(sp);
														}
													}
												}
											
											unit.originalPolys = oldPolys;
											
											break;
										}
									}
								
								if (modelDesigner.IsSymmetryFlagOn)
									if (c.symmetryAxis > -1)
									{
										// Keeps the side with more selected polygons and deselects
										// the other; a tie favors the positive side. For example,
										// 3 positive and 2 negative leaves the 2 negative ones
										// unselected.
										if (symmetricalPositivePolys.Count >= symmetricalNegativePolys.Count)
										{
											unit.hasSelectedPositivePoly = true;
											unit.hasSelectedNegativePoly = false;
											
											foreach (Polygon p in symmetricalNegativePolys)
												p.selected = false;
										}
										else
										{
											unit.hasSelectedPositivePoly = false;
											unit.hasSelectedNegativePoly = true;
											
											foreach (Polygon p in symmetricalPositivePolys)
												p.selected = false;
										}
									}
								
								System.Collections.ArrayList selectedPolys = new ArrayList();
								
								foreach (Polygon p in c.ar_Polys)
								{
									if (p.selected)
										selectedPolys.Add(p);
								}
								
								// Groups are built from the selection as it stands after the side
								// pick, and extrudeIndividualPoly is passed along to the grouping.
								// The order of polyGroups fixes the order of unit.extrudeGroups,
								// which later indexing depends on.
								System.Collections.ArrayList polyGroups = Util.BuildPolygonSelectionGroups(selectedPolys, extrudeIndividualPoly);
								
								foreach (Util.PolygonSelectionGroup psg in polyGroups)
								{
									ExtrudeGroup eg = new ExtrudeGroup(unit);
									unit.extrudeGroups.Add(eg);
									eg.polygonSelectionGroup = psg;
								}
								
								if (IsOverlappingStyle)
									if (modelDesigner.IsSymmetryFlagOn)
										if (unit.component.symmetryAxis > -1)
										{
											// In overlapping style, symmetry updates are switched
											// off for the unit if a selected polygon touches a
											// center vertex or has vertices on both sides.
											// Vertices with symmetryNone are ignored.
											foreach (Util.PolygonSelectionGroup psg in polyGroups)
											{
												foreach (Polygon idPoly in psg.polys)
												{
													BaseVertex[] polyVerts = polyVerts = BasePolygon.GetVertexArray((BasePolygon)idPoly);

													bool atLeastOneIsSymmetryNeg = false;
													bool atLeastOneIsSymmetryPos = false;
													
													foreach (Vertex v in polyVerts)
													{
														if (!unit.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone)
														{
															if (unit.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
															{
																unit.canUpdateSymmetry = false;
																break;
															}

															if (unit.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
																atLeastOneIsSymmetryPos = true;
															else
																atLeastOneIsSymmetryNeg = true;
														}
													}
													
													if (atLeastOneIsSymmetryPos && atLeastOneIsSymmetryNeg)
														unit.canUpdateSymmetry = false;
													
													if (!unit.canUpdateSymmetry)
														break;
												}
											}
										}
								
								//need to update normals before dupulicating edges due to issues like in mountain extrude op verts dont pick right angle from normal as they are connected to seam edges
								//and seam edges are not selected
								//update vertex normals before start extruding normals and to avoid affect by the moved original polygon geometry
								if (c.normalsModifiedBeforeOperation)
								{
									// Collects both endpoints of every boundary edge of every
									// group; shared corners appear more than once until
									// deduplicated below.
									System.Collections.ArrayList vs = new ArrayList();
									
									foreach (Util.PolygonSelectionGroup psg in polyGroups)
									{
										foreach (System.Collections.ArrayList bes in psg.edgeBoundarys)
											foreach (Edge idEdge in bes)
											{
												vs.Add(idEdge.GetVertA());
												vs.Add(idEdge.GetVertB());
											}
									}
									
									//remove overlapped verts
									
									ArrayList distinctVs = new ArrayList();
									
									// Deduplicates with generalFlag: every vertex is marked, each
									// is kept on first sight and then unmarked. For example, [A,
									// B, A] becomes [A, B], and all flags end up false.
									foreach (Vertex v in vs)
										v.generalFlag = true;
									
									
									foreach (Vertex v in vs)
									{
										if (v.generalFlag)
										{
											distinctVs.Add(v);
											v.generalFlag = false;
										}
									}
									
									vs.Clear();
									
									vs = distinctVs;
									
									//Get all connected vertices

									ArrayList vsAll = new ArrayList();
									
									// Gathers the vertex at the other end of every edge of each
									// boundary vertex, giving the one-ring neighbors of the
									// selection border.
									foreach (Vertex v in vs)
									{
										foreach (Edge idEdge in v.GetEdgeArray())
										{
											Edge edge = (Edge)idEdge;
											
											BaseVertex vA = edge.GetVertA();
											BaseVertex vB = edge.GetVertB();
											
											vsAll.Add(vA != v ? vA : vB);
										}
									}
									
									//remove overlapped verts
									
									System.Collections.ArrayList vsAllDistinct = new ArrayList();
									
									foreach (Vertex v in vsAll)
										v.generalFlag = true;
									
									foreach (Vertex v in vsAll)
									{
										if (v.generalFlag)
										{
											vsAllDistinct.Add(v);
											v.generalFlag = false;
										}
									}
									
									vsAll.Clear();
									
									//get none selected vertices
									
									vsAll = new ArrayList();
									
									// Removes the boundary vertices themselves from the neighbor
									// set by clearing their flags after marking all neighbors.
									// What remains are unselected vertices adjacent to the border.
									foreach (Vertex v in vsAllDistinct)
										v.generalFlag = true;

									foreach (Vertex v in vs)
										v.generalFlag = false;
									
									foreach (Vertex v in vsAllDistinct)
									{
										if (v.generalFlag)
										{
											vsAll.Add(v);
										}
									}
									
									//representing none selected verts around target poly
									vsAllDistinct.Clear();
									
									vsAllDistinct = vsAll;
									
									//classify them to 2 classifications, 1 for non seam verts other for seam edges which are indicated by vertex weight flag
									System.Collections.ArrayList target_vsNonSeam = new ArrayList();
									System.Collections.ArrayList target_vsSeam = new ArrayList();
									
									foreach (Vertex v in vsAllDistinct)
									{
										// Neighbors with weight exactly 1 go to the seam list;
										// every other weight counts as non-seam.
										if (v.weight == 1)
										{
											target_vsSeam.Add(v);
										
											continue;
										}
										
										target_vsNonSeam.Add(v);
									}
									
									//build list of seam verts
									
									ArrayList allVertSeams = new ArrayList();
									
									// Gathers every seam vertex in the component, then drops the
									// neighboring seam vertices and the boundary vertices by
									// clearing their flags. What remains are the seam vertices
									// away from the selection.
									foreach (Vertex v in c.ar_Vertexs)
									{
										if (v.weight == 1)
											allVertSeams.Add(v);
									}
									
									ArrayList notSelectedSeams = new ArrayList();
									
									foreach (Vertex v in allVertSeams)
									{
										v.generalFlag = true;
									}
									
									foreach (Vertex v in target_vsSeam)
										v.generalFlag = false;
									
									foreach (Vertex v in vs)
										v.generalFlag = false;
									
									foreach (Vertex v in allVertSeams)
									{
										if (v.generalFlag)
										{
											notSelectedSeams.Add(v);
										}
									}
									
									allVertSeams.Clear();
									
									allVertSeams = notSelectedSeams;
									
									//allVertSeams contains all seam verts in component but target poly at this point
									
									foreach (Vertex v in vs)
									{
										// Boundary vertices get smoothGroupModified when new
										// polygons will be created, and only normalChanged when
										// geometry is moved in place.
										if (v.vertexSmoothGroupInfoRecord != null)
										{
											if (createNewPoly)
											{
												v.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
											}
											else
											{
												//in smooth subd cage editing this level required, extrude cube for example
												v.vertexSmoothGroupInfoRecord.normalChanged = true;
											}
										}
									}
									
									// At first, neighbors, neighboring seam vertices and distant
									// seam vertices are all flagged normalChanged. The block below
									// then clears some of these sets depending on the tool and its
									// style.
									foreach (Vertex v in target_vsNonSeam)
									{
										if (v.vertexSmoothGroupInfoRecord != null)
										{
											v.vertexSmoothGroupInfoRecord.normalChanged = true;
										}
									}
									
									foreach (Vertex v in target_vsSeam)
									{
										if (v.vertexSmoothGroupInfoRecord != null)
										{
											v.vertexSmoothGroupInfoRecord.normalChanged = true;
										}
									}
									
									foreach (Vertex v in allVertSeams)
									{
										if (v.vertexSmoothGroupInfoRecord != null)
										{
											v.vertexSmoothGroupInfoRecord.normalChanged = true;
										}
									}
									
									// The selective clearing applies only when new polygons are
									// created and the scene has no retopology reference object. In
									// any other case all the flags set above stay as they are.
									if (!modelDesigner.sceneExplorerControl.HasRetopoReferenceObject && createNewPoly)
									{
										// For the inset tool, distant seam vertices are always
										// left unchanged. Outset style also leaves neighboring
										// seam vertices unchanged, while other styles leave
										// non-seam neighbors unchanged instead.
										if (isInsetTool)
										{
											foreach (Vertex v in allVertSeams)
											{
												if (v.vertexSmoothGroupInfoRecord != null)
												{
													v.vertexSmoothGroupInfoRecord.normalChanged = false;
												}
											}
											
											if (OutsetStyle)
											{
												foreach (Vertex v in target_vsSeam)
												{
													if (v.vertexSmoothGroupInfoRecord != null)
													{
														v.vertexSmoothGroupInfoRecord.normalChanged = false;
													}
												}
											}
											else
											{
												foreach (Vertex v in target_vsNonSeam)
												{
													if (v.vertexSmoothGroupInfoRecord != null)
													{
														v.vertexSmoothGroupInfoRecord.normalChanged = false;
													}
												}
											}
										}
										else
										{
											// For other tools, non-seam neighbors are always left
											// unchanged. Seam vertices are left unchanged too only
											// when cond1 stays true.
											foreach (Vertex v in target_vsNonSeam)
											{
												if (v.vertexSmoothGroupInfoRecord != null)
												{
													v.vertexSmoothGroupInfoRecord.normalChanged = false;
												}
											}
											
											//when extrude individual normal is false, all normal update works properly in Inset and Extrude op like operation.
											//those ops when used in individual normal style and face camera style are to be updated on n
											//but who cares without this value adjustment, only extrude node editor classic mode which normal is resolved before this operation is affected
											//but for extrude op, normal is updated when deformer op is done for new op, normalUpdateDone does not prevent material modifer update but deformer resolve routine
											//changes normal in mod stack level cache	
											bool cond1 = true;
											
											//all not selected verts of selection other than original unmoved boundary vertexs around polygon set selected
											//those vertex normals are not to be updated and done to update whole component after moved polygons edge boundary vertex positions resolve
											
											if (extrudeIndividualNormalInternal || extrudeAlongSplineLine)
											{
												// Individual vertex normals or spline extrusion keep
												// the seam vertices flagged for update.
												cond1 = false;
											}
											else if (extrudeInCursorDirectionInternal)
											{
												cond1 = false;
												
												// Because && binds tighter than ||, this reads
												// AxisDirection || (isInChanneledOperationMode &&
												// externalCallAxisMove). The inner test
												// !ShiftKeyDown || !AltKeyDown is false only when
												// both keys are held.
												if (AxisDirection || isInChanneledOperationMode && externalCallAxisMove)
													if (this.modelDesigner.transformManager.gizmoHighlighted)
														if (!ShiftKeyDown || !AltKeyDown)//extrusion using mouse cursor axis is not done
														{
															cond1 = true;
														}
											}
											
											if (cond1)
											{
												foreach (Vertex v in allVertSeams)
												{
													if (v.vertexSmoothGroupInfoRecord != null)
													{
														v.vertexSmoothGroupInfoRecord.normalChanged = false;
													}
												}
												
												foreach (Vertex v in target_vsSeam)
												{
													if (v.vertexSmoothGroupInfoRecord != null)
													{
														v.vertexSmoothGroupInfoRecord.normalChanged = false;
													}
												}
											}
										}
									}
									
									// When moving in place under symmetry, each vertex's
									// smooth-group and normal flags are copied onto its mirror
									// vertex. The copy only ever sets flags to true and never
									// clears them.
									if (!createNewPoly)
									{
										if (modelDesigner.IsSymmetryFlagOn)
										{
											foreach (Vertex v in c.ar_Vertexs)
											{
												if (v.vertexSmoothGroupInfoRecord != null)
												{
													BaseVertex mirroredVert = BaseVertex.GetSymmetricalVertex(v);
													
													if (mirroredVert != null)
													{
														if(mirroredVert.vertexSmoothGroupInfoRecord != null)
														{
															if (v.vertexSmoothGroupInfoRecord.smoothGroupModified)
																mirroredVert.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
															
															if (v.vertexSmoothGroupInfoRecord.normalChanged)
																mirroredVert.vertexSmoothGroupInfoRecord.normalChanged = true;
														}
													}
												}
											}
										}
									}
								}
								
								//evaluate sum vector at last extrude group's groups at the end of build
								System.Collections.ArrayList allCompPolys;
								System.Collections.ArrayList allCompEdges;
								System.Collections.ArrayList polyGroupNormals;
								
								// Returns parallel lists, one entry per group in polyGroups order:
								// the polygons, border edges and normal of each group. It also
								// writes the unit's summed normal directly into
								// unit.vAverageNormal.
								Util.CreatePolygonExtrudeGroups(c, polyGroups, out allCompPolys, out polyGroupNormals, out unit.vAverageNormal, out allCompEdges);
								
								if (modelDesigner.IsSymmetryFlagOn)
									if (c.symmetryAxis > -1)
									{
										bool anyDisplacement = false;
										
										// For each group, the first border edge with both
										// endpoints on the symmetry center causes the mirror of
										// every polygon in that group to be selected. The break
										// then moves on to the next group.
										for (int pg = 0; pg < allCompEdges.Count; pg++)
											foreach (Edge edge in ((System.Collections.ArrayList)allCompEdges[pg]))
												if (edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryCenter)
													if (edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryCenter)
													{
														foreach (Polygon p in ((System.Collections.ArrayList)allCompPolys[pg]))
														{
															Polygon sp = Util.GetSymmetricalPolygon(p);
															
															if (sp != null)
															{
																if (!sp.selected)
																{
																	anyDisplacement = true;
																	sp.selected = true;
																}
															}
														}
														
														break;
													}
										
										// Newly selected mirror polygons change the selection, so
										// the groups are rebuilt from the full selected set. The
										// group data is then fetched again below, so indexes stay
										// aligned with unit.extrudeGroups.
										if (anyDisplacement)
										{
											unit.extrudeGroups.Clear();
											
											selectedPolys.Clear();
											
											foreach (Polygon p in c.ar_Polys)
											{
												if (p.selected)
													selectedPolys.Add(p);
											}
											
											polyGroups = Util.BuildPolygonSelectionGroups(selectedPolys, extrudeIndividualPoly);
											
											foreach (Util.PolygonSelectionGroup psg in polyGroups)
											{
												ExtrudeGroup eg = new ExtrudeGroup(unit);
												unit.extrudeGroups.Add(eg);
												eg.polygonSelectionGroup = psg;
											}
										}
										
										Util.CreatePolygonExtrudeGroups(c, polyGroups, out allCompPolys, out polyGroupNormals, out unit.vAverageNormal, out allCompEdges);
									}
								
								for (int pg = 0; pg < unit.extrudeGroups.Count; pg++)
								{
									// Index pg relies on allCompEdges, allCompPolys and
									// polyGroupNormals being in the same order as
									// unit.extrudeGroups, since both come from the same polyGroups
									// list.
									ExtrudeGroup eg = (ExtrudeGroup)unit.extrudeGroups[pg];
									
									//this should not affected by bool os
									eg.borderEdges = (System.Collections.ArrayList)allCompEdges[pg];
									
									eg.includedPolys = (System.Collections.ArrayList)allCompPolys[pg];
									
									eg.vNormal = (Vector3)polyGroupNormals[pg];
									
									if (modelDesigner.IsSymmetryFlagOn)
										if (c.symmetryAxis > -1)
										{
											bool pos = false;
											bool neg = false;
											
											// A group crosses the symmetry border when its border
											// edges reach vertices on both sides; center vertices
											// are ignored. The scan stops at the first edge where
											// both sides have been seen.
											foreach (Edge edge in eg.borderEdges)
											{
												if (!edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryCenter)
												{
													if (edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryPositive)
														pos = true;
													else
														neg = true;
												}

												if (!edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryCenter)
												{
													if (edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryPositive)
														pos = true;
													else
														neg = true;
												}
												
												if (pos && neg)
												{
													eg.crossingSymmetryBorder = true;
													break;
												}
											}
										}
									
									// Caches each included vertex's GetTransformVector(false) once
									// per group, keyed by vertex. Flags are cleared first, then
									// set on first visit, so vertices shared by several polygons
									// are stored only once.
									if (extrudeIndividualVertexNormal && usingVertexOriginalNormal)
									{
										if (eg.vertex_normal_table == null)
											eg.vertex_normal_table = new Hashtable();
										
										foreach (Polygon p in eg.includedPolys)
											foreach (BaseVertex hih in BasePolygon.GetVertexArray(p))
											{
												((Vertex)hih).generalFlag = false;
											}
										
										foreach (Polygon p in eg.includedPolys)
										{
											foreach (Vertex hv in BasePolygon.GetVertexArray(p))
											{
												if (!hv.generalFlag)
												{
													hv.generalFlag = true;
													
													eg.vertex_normal_table[hv] = hv.GetTransformVector(false);
												}
											}
										}
									}
								}
								
								// The world-space sum uses the unit's normal before it is
								// normalized. A unit with a larger summed normal therefore weighs
								// more in the shared average.
								averageNormal += Vector3.TransformNormal(unit.vAverageNormal, unit.component.frame.CombinedTransformationMatrix);
								
								unit.vAverageNormal.Normalize();
								
								// A normal whose length after normalizing is more than 0.1 away
								// from 1 is treated as unusable and set to Vector3.Zero. This
								// covers a sum that cancelled out to near zero.
								if (Math.Abs(1 - unit.vAverageNormal.Length()) > 0.1f)
								{
									unit.vAverageNormal = Vector3.Zero;
								}
								
								ot.Add(unit);
								
								this.extrudeGroupSorted = true;
							}
						}
					}
					
					// The center is the mean of per-polygon centroids in world space, so every
					// polygon counts equally whatever its size or vertex count. For example,
					// centroids at (0,0,0) and (2,0,0) give (1,0,0).
					selectionCenter = Vector3.Zero;
					int selectionPolyCount = 0;
					
					if (ot != null)
						foreach (ExtrudeUnit u in ot)
							foreach (ExtrudeGroup eg in u.extrudeGroups)
								foreach (Polygon p in eg.includedPolys)
								{
									Vector3 ctri = Vector3.Zero;
									
									BaseVertex[] vctris = BasePolygon.GetVertexArray(p);

									foreach (Vertex v in vctris)
										ctri += Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);

									// Each centroid is the plain average of the polygon's
									// transformed vertex positions, for example dividing by 3 for
									// a triangle.
									ctri *= 1 / ((float)vctris.Length);
									
									selectionCenter += ctri;

									selectionPolyCount++;
								}
					
					// With no included polygons the center stays at Vector3.Zero, and the division
					// by zero is skipped.
					if (selectionPolyCount > 0)
					{
						selectionCenter *= (1 / ((float)selectionPolyCount));
					}
				}
			
			// Normalizes the world-space sum of all units into the single direction shared by the
			// operation.
			averageNormal = My3DUtil.NormalizeVector3(averageNormal);
		}
	}
}
