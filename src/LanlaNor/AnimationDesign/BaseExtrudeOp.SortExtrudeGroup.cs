/*
 * Sets up an extrude or inset on the current mesh. After the group data is built, each extrude
 * unit gets new geometry allocated and built, start positions and normals recorded, and its
 * selected and affected vertex lists filled. With symmetry on, the mirrored side is rebuilt and
 * group polygon sets are widened across the symmetry center. In the overlapping style, weld units
 * are found just outside each group's border, and the nearby quads are split and triangulated. The
 * generalFlag bits on polygons and vertices serve as scratch marks shared by many passes, so most
 * passes clear the flags they read before setting them.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp: BaseModelingOperation
	{
		/// <summary>
		/// extrudeUnitsPrev is passed only to BuildExtrudeGroupDataInternal. The rest of the method
		/// works on the ExtrudeUnit entries in ot, and nothing runs unless the current character
		/// exists and is a mesh object.
		/// </summary>
		protected void SortExtrudeGroup(ArrayList extrudeUnitsPrev){
			// Resets per-operation state before any group is built: isInitialMove is raised and
			// the static snap reference on ExtrudeUnit is set to null, so no length from an
			// earlier run carries over.
			isInitialMove = true;
			ExtrudeUnit.refSnapLength = null;
			
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				BuildExtrudeGroupDataInternal(extrudeUnitsPrev);
				
				// Stops when no direction is available: a zero average normal is accepted only if
				// at least one of the other listed flags is set.
				if(averageNormal == Vector3.Zero && !os && !extrudeIndividualVertexNormal && !extrudeInCursorDirection && !extrudeAlongSplineLine)
					return;
				
				if (ot.Count > 0)
				{
					isLastStyleOutset = OutsetStyle;
					// When FollowInsideShapInInset is off, exactly one inset-direction routine
					// runs. This general one runs before construction unless createNewPoly,
					// extrudeIndividualPoly and isInsetTool are all set; in that case the
					// individual-poly variant runs after every unit is built.
					if(!FollowInsideShapInInset){
						if(!createNewPoly || !extrudeIndividualPoly || !isInsetTool){
							ComputeVertexInsetMoveDirections();
						}
					}
					
					// Each unit goes through the same stages in order: allocate, construct, record
					// start data, handle symmetry, build weld units, then fill the selection
					// lists.
					foreach(ExtrudeUnit extrudeController in ot){
					Util.PolygonSelectionGroup polygonSelectionGroup;
					
					// Edge smoothing states are recorded before this unit's component gets any new
					// geometry.
					Component.RecordEdgeSmoothingStates(extrudeController.component);
					
					// New geometry is reserved in a single allocation before ConstructExtrudeGroup
					// runs, so totals for every group and every symmetry twin are summed first.
					if(createNewPoly){
						//count the total number of vertexes and polygon needed in this component for this life cycle of extrude
						int bridgingSegments = 1;
						// One bridging segment is used per boundary row; per-row counts come from
						// ComputeNewGeometryForEdgeBridging given the row length.
						int totalAdditionalVerts = 0;
						int totalAdditionalPolys = 0;
						int totalAdditionalIndices = 0;
							
						foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups)
						{
							
							polygonSelectionGroup = extrudeGroup.polygonSelectionGroup;
							// Each entry of edgeBoundarys is cast to an ArrayList, and its Count
							// is the row length used for the bridging count.
							for(int spj = 0; spj < polygonSelectionGroup.edgeBoundarys.Count; spj++)
							{
								ArrayList edgeRow = (ArrayList)polygonSelectionGroup.edgeBoundarys[spj];
								int numVert;
								int numPoly;
								int numIndex;
								
								Util.ComputeNewGeometryForEdgeBridging(bridgingSegments, edgeRow.Count, out numVert, out numPoly, out numIndex);
								
								totalAdditionalVerts += numVert;
								totalAdditionalPolys += numPoly;
								totalAdditionalIndices += numIndex;

								// The overlapping style adds two vertices, two polygons and two
								// indices per edge of every border vertex, and it does so once per
								// boundary row. Example: a border vertex with 4 edges in a group
								// with 2 rows adds 16 to each total.
								if(IsOverlappingStyle){
									foreach(Vertex vertex in polygonSelectionGroup.borderVerts){
										int numEdges = extrudeController.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
										totalAdditionalVerts += 2 *numEdges;
										totalAdditionalPolys += 2 *numEdges;
										totalAdditionalIndices += 2 *numEdges;
									}
								}
							}
							
							// A mirrored group is counted with the same bridging formula, but
							// without the overlapping extras.
							if(extrudeGroup.symmetryExtrudeGroup != null){
								polygonSelectionGroup = extrudeGroup.symmetryExtrudeGroup.polygonSelectionGroup;
								for(int spj = 0; spj < polygonSelectionGroup.edgeBoundarys.Count; spj++)
								{
									ArrayList edgeRow = (ArrayList)polygonSelectionGroup.edgeBoundarys[spj];
									int numVert;
									int numPoly;
									int numIndex;
									
									Util.ComputeNewGeometryForEdgeBridging(bridgingSegments, edgeRow.Count, out numVert, out numPoly, out numIndex);
									totalAdditionalVerts += numVert;
									totalAdditionalPolys += numPoly;
									totalAdditionalIndices += numIndex;
								}
							}
						}
						//- differnt styles of extrude inset require different amount of vertex and polygon
						extrudeController.component.AllocateNewGeometryInMemory(totalAdditionalVerts, totalAdditionalPolys, totalAdditionalIndices);
					}
					
					// extrudeSucceed becomes true if any primary group was constructed. A symmetry
					// twin's result is not checked, and this flag gates the symmetry rebuild
					// below.
					bool extrudeSucceed = false;

					foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups)
					{
						// Each symmetry twin is constructed right after its primary group.
						ConstructExtrudeGroup(extrudeController, extrudeGroup);
						if(extrudeGroup.constructed){
							extrudeSucceed = true;
						}

						if(extrudeGroup.symmetryExtrudeGroup != null){
							ConstructExtrudeGroup(extrudeController, extrudeGroup.symmetryExtrudeGroup);
						}
					}
					// Only constructed groups get start data, weld units and orient centers; the
					// others are skipped here.
					foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
						if(extrudeGroup.constructed){
							// Stores each distinct vertex of the group's polygons with its current
							// position. The first pass clears generalFlag on those vertices so the
							// second pass can use it as a visited mark; a vertex shared by three
							// polygons is stored once.
							extrudeGroup.extrudedVertexOriginalPositionTable = new Hashtable();
							foreach(Polygon poly in extrudeGroup.includedPolys){
								foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
									vertex.generalFlag = false;
								}
							}
							foreach(Polygon poly in extrudeGroup.includedPolys){
								foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
									if(!vertex.generalFlag){
										vertex.generalFlag = true;
										extrudeGroup.extrudedVertexOriginalPositionTable[vertex] = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
									}
								}
							}
							
							// In per-vertex normal mode, the distinct vertices are gathered with
							// the same flag trick and a fresh normal table is built for them.
							if(extrudeIndividualVertexNormal){
								ArrayList includedVertices = new ArrayList();
								foreach(Polygon poly in extrudeGroup.includedPolys){
									foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
										vertex.generalFlag = false;
									}
								}
								foreach(Polygon poly in extrudeGroup.includedPolys){
									foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
										if(!vertex.generalFlag){
											vertex.generalFlag = true;
											includedVertices.Add(vertex);
										}
									}
								}
								Hashtable vertex_normal_table = new Hashtable();
								// With usingVertexOriginalNormal, a vertex reuses a normal already
								// stored in the group's table. It looks first under its
								// splitVertex, then under itself, and only then computes
								// GetTransformVector(false). Without the flag, every vertex gets
								// GetTransformVector(true).
								if(usingVertexOriginalNormal){
									foreach(Vertex vert in includedVertices){
										//revert to the origianl normal direction
										if(vert.splitVertex != null){
											if(extrudeGroup.vertex_normal_table[vert.splitVertex] != null){
												vertex_normal_table[vert] = extrudeGroup.vertex_normal_table[vert.splitVertex];
											}else if(extrudeGroup.vertex_normal_table[vert] != null){
												vertex_normal_table[vert] = extrudeGroup.vertex_normal_table[vert];
											}else{
												vertex_normal_table[vert] = vert.GetTransformVector(false);
											}
										}else if(extrudeGroup.vertex_normal_table[vert] != null){
											vertex_normal_table[vert] = extrudeGroup.vertex_normal_table[vert];
										}else{
											vertex_normal_table[vert] = vert.GetTransformVector(false);
										}
									}
								}else{
									foreach(Vertex vert in includedVertices){
										vertex_normal_table[vert] = vert.GetTransformVector(true);
									}
								}
								
								// The old table is read by the loop above, so clearing and
								// replacing it has to come after that loop, or every lookup would
								// find nothing.
								if(extrudeGroup.vertex_normal_table != null && extrudeGroup.vertex_normal_table.Count > 0)
									extrudeGroup.vertex_normal_table.Clear();
								extrudeGroup.vertex_normal_table = vertex_normal_table;
							}
								
							// The orient center is computed after the start positions and normals
							// are in place.
							extrudeGroup.ComputeOrientCenter();
						}
					}
					
					// symmetrySidesRebuilt later tells the overlapping pass whether to reserve
					// extra space for the rebuilt side.
					bool symmetrySidesRebuilt = false;
					// Symmetry handling runs only for new-polygon extrudes on a component with a
					// symmetry axis, when the unit allows it and at least one primary group was
					// built.
					if(extrudeController.CanUpdateSymmetry && modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis > -1 && createNewPoly){
						if(extrudeSucceed){
							// The mirrored side is rebuilt here only when SegmentUsed is 1. The
							// rebuild's identical-vertex table goes to OnRebuildSymmetry, and then
							// RemoveDeletedVerticesInUpdateVertices runs.
							if(SegmentUsed == 1){
								Hashtable identicalVertTable, oppositeVertTable;
								Util.RebuildSymmetrySide(extrudeController.component, extrudeController.hasSelectedPositivePoly, out identicalVertTable, out oppositeVertTable);
								extrudeController.OnRebuildSymmetry(identicalVertTable);
								extrudeController.RemoveDeletedVerticesInUpdateVertices();
								symmetrySidesRebuilt = true;
							}
							// Widens each group's polygon set. Polygons no longer in ar_Polys are
							// dropped. Then, for every group edge whose two ends both lie on the
							// symmetry center, the neighbor outside the set is added, with PolyA
							// taking precedence over PolyB.
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								ArrayList includedPolys = extrudeGroup.includedPolys;
								ArrayList expandedSelectedPolys = new ArrayList();
								foreach(Polygon poly in includedPolys){
									if(Polygon.Contains(poly, extrudeController.component.ar_Polys))
										expandedSelectedPolys.Add(poly);
								}
								ArrayList crossSymmetryPolys = new ArrayList();
								
								foreach(Polygon poly in expandedSelectedPolys){
									foreach(Edge edge in Polygon.GetEdgeArray(poly)){
										if(edge.component.ar_VertexSymmetryInfos[edge.VertA.vertexIndexInArray].symmetryCenter
											&& edge.component.ar_VertexSymmetryInfos[edge.VertB.vertexIndexInArray].symmetryCenter)
										{
											BasePolygon polyA = edge.PolyA;
											BasePolygon polyB = edge.PolyB;
											if(polyA!= null && !expandedSelectedPolys.Contains(polyA)){
												crossSymmetryPolys.Add(polyA);
											}else if(polyB != null && !expandedSelectedPolys.Contains(polyB)){
												crossSymmetryPolys.Add(polyB);
											}
										}
									}
								}
								// Two center edges can yield the same neighbor, so duplicates are
								// filtered before the set is replaced.
								foreach(Polygon poly in crossSymmetryPolys){
									if(!expandedSelectedPolys.Contains(poly))
										expandedSelectedPolys.Add(poly);
								}
								
								extrudeGroup.includedPolys = expandedSelectedPolys;
							}
							// Group polygons are cleared first and then every polygon still in the
							// component is set. As a result, a group polygon keeps the flag only
							// if it survived the rebuild.
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								foreach(Polygon poly in extrudeGroup.includedPolys){
									poly.generalFlag = false;
								}
							}
							foreach(Polygon poly in extrudeController.component.ar_Polys){
								if(poly != null)
									poly.generalFlag = true;
							}
							// A group crossing the symmetry border takes in the mirror of each
							// surviving polygon, marks that mirror selected and appends it if it
							// is not already present.
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								if(extrudeGroup.crossingSymmetryBorder){
									ArrayList symmetryPolys = new ArrayList();
									foreach(Polygon poly in extrudeGroup.includedPolys){
										if(poly.generalFlag){
											Polygon symmetryPoly = (Polygon)poly.GetSymmetricalPolygon();
											if(symmetryPoly != null){
												symmetryPoly.selected = true;
												symmetryPolys.Add(symmetryPoly);
											}
										}
									}
									foreach(Polygon poly in symmetryPolys){
										if(!extrudeGroup.includedPolys.Contains(poly))
											extrudeGroup.includedPolys.Add(poly);
									}
								}
							}
							
						}
					}

					Hashtable indexCopyNewEdgeTable;
					ArrayList weldGrowList;
					
					// After a rebuild, the overlapping extras are reserved again with the same
					// per-row, per-edge count, and indices get the vertex total.
					if(IsOverlappingStyle){
						if(symmetrySidesRebuilt){
							int symmetricVertOffset = 0;
							int symmetricPolyOffset = 0;
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								polygonSelectionGroup = extrudeGroup.polygonSelectionGroup;
								for(int spj = 0; spj < polygonSelectionGroup.edgeBoundarys.Count; spj++){
									if(IsOverlappingStyle){
										foreach(Vertex vertex in polygonSelectionGroup.borderVerts){
											int numEdges = extrudeController.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
											symmetricVertOffset += 2 *numEdges;
											symmetricPolyOffset += 2 *numEdges;
										}
									}
								}
							}
							extrudeController.component.AllocateNewGeometryInMemory(symmetricVertOffset, symmetricPolyOffset, symmetricVertOffset);
						}
					}
						
					// Both collections are shared by all groups of this unit. The edge table lets
					// a later weld unit find a vertex already inserted on a shared edge, and
					// weldGrowList is passed to every Grow call.
					indexCopyNewEdgeTable = new Hashtable();
					weldGrowList = new ArrayList();
						
					// Unconstructed groups get no border lists and no weld units.
					foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
						if(!extrudeGroup.constructed)
							continue;
						
						// Flags exactly the group's polygons, so a border edge is one whose two
						// neighbors carry different flags.
						foreach(Polygon poly in extrudeController.component.ar_Polys){
							if(poly != null){
								poly.generalFlag = false;
							}
						}
						foreach(Polygon poly in extrudeGroup.includedPolys){
							poly.generalFlag = true;
						}
						
						ArrayList borderEdge = new ArrayList();
						ArrayList initBorderEdge = new ArrayList();
						
						// Edges with a missing neighbor are skipped. For each border edge, the
						// unflagged neighbor is passed with the edge to
						// GetQuadPolygonCrossOppositeEge, and the edge returned across that
						// polygon goes into initBorderEdge when it is not null.
						foreach(Polygon poly in extrudeGroup.includedPolys){
							if(poly.ContainedInComponent()){
								foreach(Edge edge in Polygon.GetEdgeArray(poly)){
									//be careful with special polys, can't do this
									if(edge.PolyA != null && edge.PolyB != null &&edge.PolyA.generalFlag !=
											edge.PolyB.generalFlag&& !borderEdge.Contains(edge))
									{
										// edge meets boundary and is not boundary
										borderEdge.Add(edge);
										Polygon innerPolygon = edge.PolyA.generalFlag? (Polygon)edge.PolyB: (Polygon)edge.PolyA;
										Edge oppEdge = Util.GetQuadPolygonCrossOppositeEge(edge, innerPolygon);
										
										if(oppEdge != null)
											initBorderEdge.Add(oppEdge);
									}
								}
							}
						}
						
						// assemble the two lists of bordering vertex
						ArrayList borderVertex = new ArrayList();
						// Both vertex lists are deduplicated. borderVerts holds the ends of the
						// border edges and iniBorderVerts the ends of the opposite edges.
						ArrayList iniBorderVertex = new ArrayList();
						foreach(Edge edge in borderEdge){
							Vertex vertex1 = (Vertex)edge.VertA;
							Vertex vertex2 = (Vertex)edge.VertB;
							
							if(!borderVertex.Contains(vertex1)){
								borderVertex.Add(vertex1);
							}
							if(!borderVertex.Contains(vertex2)){
								borderVertex.Add(vertex2);
							}
						}
						extrudeGroup.borderVerts = borderVertex;
						
						foreach(Edge edge in initBorderEdge){
							Vertex vertex1 = (Vertex)edge.VertA;
							Vertex vertex2 = (Vertex)edge.VertB;
							
							if(!iniBorderVertex.Contains(vertex1)){
								iniBorderVertex.Add(vertex1);
							}
							if(!iniBorderVertex.Contains(vertex2)){
								iniBorderVertex.Add(vertex2);
							}
						}
						extrudeGroup.iniBorderVerts = iniBorderVertex;
						
						//now move forward the part
						borderEdge.Clear();
						// Walks the border again with the same test, this time creating a weld
						// unit for each opposite edge that has polygons on both sides.
						// initBorderEdge must already be complete, because it is used below to
						// reject side-edge candidates.
						foreach(Polygon poly in extrudeGroup.includedPolys){
							if(poly.ContainedInComponent()){
								foreach(Edge edge in Polygon.GetEdgeArray(poly)){
									//be careful with special polys, can't do this
									if(edge.PolyA != null && edge.PolyB != null &&edge.PolyA.generalFlag !=
											edge.PolyB.generalFlag&& !borderEdge.Contains(edge))
									{
										// edge meets boundary and is not boundary
										borderEdge.Add(edge);
										Polygon innerPolygon = edge.PolyA.generalFlag? (Polygon)edge.PolyB: (Polygon)edge.PolyA;
										Edge oppEdge = Util.GetQuadPolygonCrossOppositeEge(edge, innerPolygon);
										
										if(oppEdge != null){
											BasePolygon polyA = oppEdge.PolyA;
											BasePolygon polyB = oppEdge.PolyB;
											if(polyA != null && polyB != null){
												
												// vA and vB are the ends of the opposite edge. Each
												// is matched to the border-edge end it shares an
												// edge with, taking the first hit in its edge array
												// and testing VertA before VertB.
												Vertex vA = (Vertex)oppEdge.VertA;
												Vertex vB = (Vertex)oppEdge.VertB;
												
												Vertex vAInEdge = null;
												Vertex vBInEdge = null;
												
												Vertex edgeT_VA = (Vertex)edge.VertA;
												Vertex edgeT_VB = (Vertex)edge.VertB;
												
												BaseEdge[] vAEdgesArray = Vertex.GetEdgeArray(vA);
												BaseEdge[] vBEdgesArray = Vertex.GetEdgeArray(vB);
												
												foreach(Edge rE in vAEdgesArray){
													Vertex rEvA = (Vertex)rE.VertA;
													Vertex rEvB = (Vertex)rE.VertB;
													
													if(rEvA == edgeT_VA || rEvB == edgeT_VA){
														vAInEdge = edgeT_VA;
														break;
													}
													if(rEvA == edgeT_VB || rEvB == edgeT_VB){
														vAInEdge = edgeT_VB;
														break;
													}	
												}
												
												foreach(Edge rE in vBEdgesArray){
													Vertex rEvA = (Vertex)rE.VertA;
													Vertex rEvB = (Vertex)rE.VertB;
													
													if(rEvA == edgeT_VA || rEvB == edgeT_VA){
														vBInEdge = edgeT_VA;
														break;
													}
													if(rEvA == edgeT_VB || rEvB == edgeT_VB){
														vBInEdge = edgeT_VB;
														break;
													}	
												}
												// Both ends must connect to the border edge; if
												// either match is missing, an exception is thrown.
												if(vAInEdge == null || vBInEdge ==null)
													throw new Exception();
												
												// preQuadPolygon is the opposite edge's neighbor
												// that is not the unflagged quad, so it lies one
												// polygon further from the group.
												Polygon preQuadPolygon = polyA != innerPolygon? (Polygon)polyA: (Polygon)polyB;
												
												// For each of vA and vB, the first other edge that
												// borders preQuadPolygon and is not in
												// initBorderEdge becomes its side edge. It stays
												// null if no such edge exists.
												Edge preVAEdge = null;
												Edge preVBEdge = null;
												if(preQuadPolygon != null){
													foreach(Edge pE in vAEdgesArray){
														if(pE == oppEdge)
															continue;
														
														Polygon pEPolyA = (Polygon)pE.PolyA;
														Polygon pEPolyB = (Polygon)pE.PolyB;	
														if(pEPolyA == preQuadPolygon || pEPolyB == preQuadPolygon){
															if(!initBorderEdge.Contains(pE)){
																preVAEdge = pE;
																break;
															}
														}
													}
													
													foreach(Edge pE in vBEdgesArray){
														if(pE == oppEdge)
															continue;
														
														Polygon pEPolyA = (Polygon)pE.PolyA;
														Polygon pEPolyB = (Polygon)pE.PolyB;	
														if(pEPolyA == preQuadPolygon || pEPolyB == preQuadPolygon){
															if(!initBorderEdge.Contains(pE)){
																preVBEdge = pE;
																break;
															}
														}
													}
												}
												// The side edges may be null, and that is passed on
												// to the weld unit, which then grows using the
												// shared weldGrowList.
												WeldUnit weldUnit = new WeldUnit(extrudeGroup, oppEdge, vA, vB, preQuadPolygon, SegmentUsed,
																				vAInEdge, vBInEdge, preVAEdge, preVBEdge);
												
												
												extrudeGroup.weldUnits.Add(weldUnit);
												
												//grow the welding unit along the edge until it meets another creaseEdge
												
												weldUnit.Grow(true, weldGrowList);
												
											}
										}
									}
								}
							}
						}
						// In the overlapping style, initial normals are computed before any vertex
						// is inserted on the weld edges.
						if(IsOverlappingStyle){
							// to begin with, compute the extant normal of the welding unit
							foreach(WeldUnit weldUnit in extrudeGroup.weldUnits){
								weldUnit.ComputeIniNormals();
							}
						
						// then create inner quad of the welding
							ArrayList parameters = new ArrayList();
							// Parameters 0 and 1 place the two inserted vertices at the ends of
							// iniEdge. Index 0 is taken as the one at VertA, so the pair is
							// swapped when iniVertA is the edge's VertB.
							parameters.Add(0F);
							parameters.Add(1F);
							foreach(WeldUnit weldUnit in extrudeGroup.weldUnits){
								ArrayList iniEdgeVertices;
								ArrayList neighborPolys;
								Util.InsertVerticesOnAnEdge(extrudeController.component, weldUnit.iniEdge, parameters, false, out iniEdgeVertices, out neighborPolys);
							
								if(weldUnit.iniVertA == weldUnit.iniEdge.VertA){
									weldUnit.iniEdgeVertA = (Vertex)iniEdgeVertices[0];
									weldUnit.iniEdgeVertB = (Vertex)iniEdgeVertices[1];
								}else{
									weldUnit.iniEdgeVertA = (Vertex)iniEdgeVertices[1];
									weldUnit.iniEdgeVertB = (Vertex)iniEdgeVertices[0];
								}
								weldUnit.iniEdgeVertAPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.iniEdgeVertA.vertexIndexInArray].vPos_XXX;
								weldUnit.iniEdgeVertBPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.iniEdgeVertB.vertexIndexInArray].vPos_XXX;
							
								// Side edge A gets one vertex at its iniVertA end: pa is 0 when
								// edgeA.VertA is iniVertA, otherwise 1. Example: if edgeA runs
								// from iniVertA to P, then pa = 0 and edgeAVertC becomes P, the
								// far end.
								if(weldUnit.edgeA != null){
									Vertex edgeWRVertex;
									if(weldUnit.edgeA.ContainedInComponent()){
										float pa;
										if(weldUnit.edgeA.VertA != weldUnit.iniVertA)
											pa = 1F;
										else
											pa = 0F;
										Vertex iniEdgeVertex3;
										Util.InsertOneVertexOnAnEdge(extrudeController.component, weldUnit.edgeA, pa, false, out iniEdgeVertex3);
										indexCopyNewEdgeTable[weldUnit.edgeA] = iniEdgeVertex3;
										edgeWRVertex = iniEdgeVertex3;
									}else{
										edgeWRVertex = (Vertex)indexCopyNewEdgeTable[weldUnit.edgeA];
									}
									
									if(edgeWRVertex != null){
										weldUnit.edgeAVertB = edgeWRVertex;
										weldUnit.edgeAVertBPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.edgeAVertB.vertexIndexInArray].vPos_XXX;
									}
									if(weldUnit.edgeA.VertA != weldUnit.iniVertA){
										weldUnit.edgeAVertC = (Vertex)weldUnit.edgeA.VertA;
									}else{
										weldUnit.edgeAVertC = (Vertex)weldUnit.edgeA.VertB;
									}
									weldUnit.edgeAVertCPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.edgeAVertC.vertexIndexInArray].vPos_XXX;
								}
								// Side edge B is handled the same way, measured against iniVertB.
								if(weldUnit.edgeB != null){
									Vertex edgeWRVertex;
									if(weldUnit.edgeB.ContainedInComponent()){
										float pa;
										if(weldUnit.edgeB.VertA != weldUnit.iniVertB)
											pa = 1F;
										else
											pa = 0F;
										Vertex iniEdgeVertex4;
										Util.InsertOneVertexOnAnEdge(extrudeController.component, weldUnit.edgeB, pa, false, out iniEdgeVertex4);
										indexCopyNewEdgeTable[weldUnit.edgeB] = iniEdgeVertex4;
										edgeWRVertex = iniEdgeVertex4;
									}else{
										edgeWRVertex = (Vertex)indexCopyNewEdgeTable[weldUnit.edgeB];
									}
									
									if(edgeWRVertex != null){
										weldUnit.edgeBVertB = edgeWRVertex;
										weldUnit.edgeBVertBPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.edgeBVertB.vertexIndexInArray].vPos_XXX;
									}
									
									if(weldUnit.edgeB.VertA != weldUnit.iniVertB){
										weldUnit.edgeBVertC = (Vertex)weldUnit.edgeB.VertA;
									}else{
										weldUnit.edgeBVertC = (Vertex)weldUnit.edgeB.VertB;
									}
									weldUnit.edgeBVertCPos = extrudeController.component.ar_VertexGeometryInfos[weldUnit.edgeBVertC.vertexIndexInArray].vPos_XXX;
								}
							}
							
							//now make the two extended triangles
							foreach(WeldUnit weldUnit in extrudeGroup.weldUnits){
								// Each side first gets an edge from its inserted vertex to the
								// weld unit's end vertex. If a side vertex exists, a second edge
								// is added to it, and only the two polygons from that second split
								// go into originalPolys.
								if(weldUnit.iniEdgeVertA != null){
									Edge newEdge, otherEdge;
									Vertex newVertex;
									Polygon basePoly, newPolyA, newPolyB;
									Util.CreateAnEdgeBtwTwoVertices(extrudeController.component, null, weldUnit.iniEdgeVertA, weldUnit.vertA, false, out newEdge, out otherEdge, out newVertex, out basePoly, out newPolyA, out newPolyB);
									if(weldUnit.edgeAVertB != null){
										Util.CreateAnEdgeBtwTwoVertices(extrudeController.component, null, weldUnit.iniEdgeVertA, weldUnit.edgeAVertB, false, out newEdge, out otherEdge, out newVertex, out basePoly, out newPolyA, out newPolyB);
										extrudeController.originalPolys.Add(newPolyA);
										extrudeController.originalPolys.Add(newPolyB);
									}
								}
								if(weldUnit.iniEdgeVertB != null){
									Edge newEdge, otherEdge;
									Vertex newVertex;
									Polygon basePoly, newPolyA, newPolyB;
									Util.CreateAnEdgeBtwTwoVertices(extrudeController.component, null, weldUnit.iniEdgeVertB, weldUnit.vertB, false, out newEdge, out otherEdge, out newVertex, out basePoly, out newPolyA, out newPolyB);
									if(weldUnit.edgeBVertB != null){
										Util.CreateAnEdgeBtwTwoVertices(extrudeController.component, null, weldUnit.iniEdgeVertB, weldUnit.edgeBVertB, false, out newEdge, out otherEdge, out newVertex, out basePoly, out newPolyA, out newPolyB);
										extrudeController.originalPolys.Add(newPolyA);
										extrudeController.originalPolys.Add(newPolyB);
									}
								}
							}
						}
					}

					// With the overlapping style and symmetry active, the mirrored side is rebuilt
					// again after the weld geometry, regardless of SegmentUsed or extrudeSucceed.
					// Every weld-unit vertex is then remapped together with its partner vertex.
					if(IsOverlappingStyle && extrudeController.CanUpdateSymmetry && modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis > -1 && createNewPoly){
						Hashtable identicalVertTable, oppositeVertTable;
						Util.RebuildSymmetrySide(extrudeController.component, extrudeController.hasSelectedPositivePoly, out identicalVertTable, out oppositeVertTable);
						extrudeController.OnRebuildSymmetry(identicalVertTable);
						foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
							if(extrudeGroup.constructed && extrudeGroup.weldUnits != null){
								foreach(WeldUnit weldUnit in extrudeGroup.weldUnits){
									// The calls run in sequence, so the second call of each pair
									// receives the first vertex already remapped.
									weldUnit.vertA = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.vertA, weldUnit.vertB);
									weldUnit.vertB = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.vertB, weldUnit.vertA);
									weldUnit.iniVertA = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.iniVertA, weldUnit.iniVertB);
									weldUnit.iniVertB = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.iniVertB, weldUnit.iniVertA);
									weldUnit.iniEdgeVertA = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.iniEdgeVertA, weldUnit.iniEdgeVertB);
									weldUnit.iniEdgeVertB = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.iniEdgeVertB, weldUnit.iniEdgeVertA);
									weldUnit.edgeAVertB = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.edgeAVertB, weldUnit.edgeBVertB);
									weldUnit.edgeBVertB = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.edgeBVertB, weldUnit.edgeAVertB);
									weldUnit.edgeAVertC = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.edgeAVertC, weldUnit.edgeBVertC);
									weldUnit.edgeBVertC = FixeWeldUnitAfterSymmetryRebuild(extrudeController, weldUnit.edgeBVertC, weldUnit.edgeAVertC);
								}
							}
						}
					}

					// Builds the selection: all polygon flags are cleared, then each selected
					// polygon flags its edge neighbors, or, when no new polygons are made, every
					// polygon touching one of its vertices. The selected polygon is flagged too,
					// since it borders its own edges.
					foreach(Polygon poly in extrudeController.component.ar_Polys){
						if(poly != null)
							poly.generalFlag = false;
					}
					
					foreach(Polygon poly in extrudeController.component.ar_Polys){
						if(poly != null && poly.selected){
							if(createNewPoly){
								foreach(Edge ed in Polygon.GetEdgeArray(poly)){
									BasePolygon polyA = ed.PolyA;
									BasePolygon polyB = ed.PolyB;
									
									if(polyA != null)
										polyA.generalFlag = true;
									if(polyB != null)
										polyB.generalFlag = true;
								}
							}else{
								foreach(Vertex vert in Polygon.GetVertexArray(poly)){
									foreach(Edge ed in Vertex.GetEdgeArray(vert)){
										BasePolygon polyA = ed.PolyA;
										BasePolygon polyB = ed.PolyB;
										
										if(polyA != null)
											polyA.generalFlag = true;
										if(polyB != null)
											polyB.generalFlag = true;
									}
								}
							}
						}
					}
					
					// Every vertex of a flagged polygon goes into selectedVertices and
					// affectedVertices. With symmetry on, its mirror also joins affectedVertices.
					foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
						if(vertex!= null)
							vertex.generalFlag = false;
					}
					
					foreach(Polygon poly in extrudeController.component.ar_Polys){
						if(poly != null && poly.generalFlag){
							foreach(Vertex vert in Polygon.GetVertexArray(poly)){
								vert.generalFlag = true;
							}
						}
					}

					foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
						if(vertex != null && vertex.generalFlag){

							extrudeController.selectedVertices.Add(vertex);
							extrudeController.affectedVertices.Add(vertex);
							if(modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis >-1)
							{
								BaseVertex identicalVert = BaseVertex.GetSymmetricalVertex(vertex);
								if(identicalVert != null)
									extrudeController.affectedVertices.Add(identicalVert);
							}
						}
					}

					// Without new polygons, affectedVertices is widened to include soft-selected
					// vertices.
					if(!createNewPoly){
						if(extrudeInCursorDirection){
							// Creates one soft-selection record per vertex slot, each starting at
							// the largest float distance so any real distance is smaller. The
							// three group passes run one after another over all groups, so every
							// group builds before any group collects.
							VertexSoftSelectionInfo[] vertexSoftSelectionInfos = new VertexSoftSelectionInfo[extrudeController.component.totalNumVertexs];
							for(int foo = 0; foo < vertexSoftSelectionInfos.Length; foo++){
								vertexSoftSelectionInfos[foo] = new VertexSoftSelectionInfo((Vertex)extrudeController.component.ar_Vertexs[foo]);
								vertexSoftSelectionInfos[foo].distToSource = float.MaxValue;
							}
							
							//update the first soft selection info
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								extrudeGroup.BuildSoftSelection(vertexSoftSelectionInfos);
							}
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								extrudeGroup.CollectSoftSelection(vertexSoftSelectionInfos);
							}
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								extrudeGroup.ComputeOrientCenterBaseOnSoftSelection(vertexSoftSelectionInfos);
							}
							
							// For each group with additionalVerts, those vertices and their
							// mirrors are flagged, already affected vertices are unflagged, and
							// the rest are appended, so this step never adds a vertex twice.
							foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
								if(extrudeGroup.additionalVerts != null){
									foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
										if(vertex != null)
											vertex.generalFlag = false;
									}
									foreach(Vertex vertex in extrudeGroup.additionalVerts){
										vertex.generalFlag = true;
										if(modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis >-1){
											BaseVertex identicalVert = BaseVertex.GetSymmetricalVertex(vertex);
											if(identicalVert != null)
												identicalVert.generalFlag = true;
										}
									}
									
									foreach(Vertex vertex in extrudeController.affectedVertices){
										vertex.generalFlag = false;
									}
									foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
										if(vertex != null && vertex.generalFlag)
											extrudeController.affectedVertices.Add(vertex);
									}
								}
							}
						}else{
							// With soft selection on, only the first group receives the partly
							// weighted vertices: weight must be strictly between 0 and 1, so 0.5
							// qualifies while 0 and 1 do not.
							if(modelDesigner.SoftSelectionEnabled && extrudeController.extrudeGroups != null && extrudeController.extrudeGroups.Count > 0){
								ExtrudeGroup extrudeGroup = (ExtrudeGroup)extrudeController.extrudeGroups[0];

								ArrayList additionalVerts = new ArrayList();
								foreach(Vertex vert in extrudeController.component.ar_Vertexs){
									if(vert != null && vert.weight > 0F && vert.weight < 1F)
										additionalVerts.Add(vert);
								}
								
								if(additionalVerts.Count>0){
									// Three parallel arrays share index i: the vertex, its start
									// position and its direction. The direction is
									// GetAverageNormal(false) when os is set, otherwise
									// GetTransformVector(false).
									extrudeGroup.additionalVerts = new Vertex[additionalVerts.Count];
									extrudeGroup.aditionalVertNormalDirs = new Vector3[additionalVerts.Count];
									extrudeGroup.aditionalVertOriginalPositions = new Vector3[additionalVerts.Count];
									for(int i = 0; i<additionalVerts.Count; i++){
										Vertex additionalVert = (Vertex)additionalVerts[i];
										extrudeGroup.additionalVerts[i] = additionalVert;
										extrudeGroup.aditionalVertOriginalPositions[i] = additionalVert.component.ar_VertexGeometryInfos[additionalVert.vertexIndexInArray].vPos_XXX;
										extrudeGroup.aditionalVertNormalDirs[i] = os? additionalVert.GetAverageNormal(false): additionalVert.GetTransformVector(false);
									
									}
									
									// Uses the same merge as the cursor branch: new soft vertices
									// and their mirrors are added to affectedVertices unless they
									// are already there.
									foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
										if(vertex != null)
											vertex.generalFlag = false;
									}
									foreach(Vertex vertex in extrudeGroup.additionalVerts){
										vertex.generalFlag = true;
										if(modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis >-1){
											BaseVertex identicalVert = BaseVertex.GetSymmetricalVertex(vertex);
											if(identicalVert != null)
												identicalVert.generalFlag = true;
										}
									}
									
									foreach(Vertex vertex in extrudeController.affectedVertices){
										vertex.generalFlag = false;
									}
									foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
										if(vertex != null && vertex.generalFlag)
											extrudeController.affectedVertices.Add(vertex);
									}
								}
							}
						}
					}

					// For new-polygon extrudes, each distinct vertex of a built group's polygons
					// is paired with the vertex across its first edge whose two neighbor polygons
					// both exist and are unselected, and that edge is stored too. A vertex with no
					// such edge gets no entry.
					if(createNewPoly){
						foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
							if(extrudeGroup.constructed){
								ArrayList offsetPolys = extrudeGroup.includedPolys;
								foreach(Polygon poly in offsetPolys){
									foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
										vertex.generalFlag = false;
									}
								}
								foreach(Polygon poly in offsetPolys){
									foreach(Vertex vertex in Polygon.GetVertexArray(poly)){
										if(!vertex.generalFlag){
											vertex.generalFlag = true;
											
											foreach(Edge edge in Vertex.GetEdgeArray(vertex)){
												if(edge.PolyA != null && edge.PolyB != null && !(edge.PolyA.selected) && !(edge.PolyB.selected)){
													extrudeGroup.extrudedVertex_originalVertex_table[vertex] = edge.VertA != vertex? edge.VertA: edge.VertB;
													extrudeGroup.extrudedVertex_extrudedEdge_table[vertex] = edge;
													break;
												}
											}
										}
									}
								}
								// originalVertices and extrudedVertices are filled in one walk of
								// the table's keys, so equal indexes always form a matching pair,
								// whatever order the Hashtable yields.
								foreach(Vertex vertex in extrudeGroup.extrudedVertex_originalVertex_table.Keys){
									extrudeGroup.originalVertices.Add(extrudeGroup.extrudedVertex_originalVertex_table[vertex]);
									extrudeGroup.extrudedVertices.Add(vertex);
								}
							}
						}
						
						// Original vertices from every group, plus their mirrors under symmetry,
						// are appended to affectedVertices if absent, using the same flag merge.
						foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
							if(vertex != null)
								vertex.generalFlag = false;
						}
						
						foreach(ExtrudeGroup extrudeGroup in extrudeController.extrudeGroups){
							foreach(Vertex vertex in extrudeGroup.extrudedVertex_originalVertex_table.Values){
								vertex.generalFlag = true;
								if(modelDesigner.IsSymmetryFlagOn && extrudeController.component.symmetryAxis >-1){
									BaseVertex identicalVert = BaseVertex.GetSymmetricalVertex(vertex);
									if(identicalVert != null)
										identicalVert.generalFlag = true;
								}
							}
						}
						
						foreach(Vertex vertex in extrudeController.affectedVertices){
							vertex.generalFlag = false;
						}
						
						foreach(Vertex vertex in extrudeController.component.ar_Vertexs){
							if(vertex != null && vertex.generalFlag){
								extrudeController.affectedVertices.Add(vertex);
							}
						}
					}
					
					// meshNotUpdated is cleared right after TidyUpSubobjectArrays, so the tidy
					// runs once per component.
					if(extrudeController.component.meshNotUpdated && createNewPoly){
						extrudeController.component.TidyUpSubobjectArrays();
						extrudeController.component.meshNotUpdated = false;
					}
					
					// The component is deselected. With symmetry off, new-polygon extrudes also
					// clear its symmetry info.
					extrudeController.component.selected = false;
					
					if(!modelDesigner.IsSymmetryFlagOn && createNewPoly)
						extrudeController.component.ClearSymmetryInfo();

					// When the component has a subdivision or one is pending, the finest
					// subdivision mesh is deselected as well, but only when no new polygons were
					// made.
					if(extrudeController.component.subdivisionComponent != null || extrudeController.component.subDivisionLevelInWait > 0){
						if(!createNewPoly){
							extrudeController.component.mostSubDivisionMeshComponent.selected = false;
						}
					}
				}
					// Runs once after all units: this is the individual-polygon inset direction
					// routine that was skipped before the loop.
					if(!FollowInsideShapInInset && createNewPoly && extrudeIndividualPoly && isInsetTool){
						ComputeVertexInsetMoveDirections_ExtrudeIndividualPoly_FollowOutSideShape();
					}
				}
			}
		}
	}
}
