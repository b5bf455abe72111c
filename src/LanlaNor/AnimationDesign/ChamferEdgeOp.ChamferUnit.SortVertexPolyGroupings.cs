using System;
using System.Collections;

using System.Windows.Forms;

using System.Management;

using SlimDX;





namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp:BaseExtrudeOp
	{
		#region Internal Classes


		private partial class ChamferUnit
		{
			private void DisplayPolyLines(System.Collections.ArrayList polyEdges, 
				System.Collections.Hashtable tb_vert_cp)
				
			{

				foreach (Edge eTemp in polyEdges)
				{
					DisplayEdge(eTemp, tb_vert_cp);


				}

			}

			private void DisplayEdge(Edge eTemp, System.Collections.Hashtable tb_vert_cp)
			{
				
				BaseVertex baseVertTemp; 
				
				ChamferPoint cPoint;
				SlimDX.Vector3 vertA;
				SlimDX.Vector3 vertB;

				baseVertTemp = BaseEdge.GetVertA(eTemp);
				cPoint = (ChamferPoint)tb_vert_cp[baseVertTemp];

				// Vertices in the chamfered set, or with no chamfer point, are drawn at their
				// world position; others at their chamfer point's display position.
				if (vertices.Contains(baseVertTemp) || cPoint == null)
				{
					vertA = LanlaNor.BaseVertex.ComputeWorldPosition(baseVertTemp);
				}
				else
				{
					vertA = LanlaNor.AnimationDesign.ChamferEdgeOp.ChamferPoint.GetChamferPointDisplayPosition(cPoint);
				}

				baseVertTemp = BaseEdge.GetVertB(eTemp);
				cPoint = (ChamferPoint)tb_vert_cp[baseVertTemp];

				if (vertices.Contains(baseVertTemp) || cPoint == null)
				{
					vertB = LanlaNor.BaseVertex.ComputeWorldPosition(baseVertTemp);
				}
				else
				{
					vertB = LanlaNor.AnimationDesign.ChamferEdgeOp.ChamferPoint.GetChamferPointDisplayPosition(cPoint);
				}

				ModelDesigner.testLinePts.Add(vertA);
				ModelDesigner.testLinePts.Add(vertB);

			
			}

			private Edge CreateEdge(Vertex vertA, Vertex vertB)
			{
				// Records the edge's end indices in the geometry array and links it into both
				// vertices' edge lists, so lookups by edge or by vertex agree.
				Edge e = new Edge(vertA.component);
				component.AddEdgeIntoArray(e);
				component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
				component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
				BaseVertex.AddEdge(vertA, e);
				BaseVertex.AddEdge(vertB, e);

				return e;
			}

			/// <summary>
			/// create a cut polygon in the this component
			/// </summary>
			private Polygon CreatDividePolygon(System.Collections.ArrayList edges,
				Polygon originalPoly, bool isCenterPoly, bool refine)
			{

				Polygon p = new Polygon(component);
				component.AddPolyIntoArray(p);
				p.isNonsymmetryPolygon = originalPoly.isNonsymmetryPolygon;
				BasePolygon.SetPolygonGroupHolder(p, originalPoly.polygonGroupHolder);
				p.selected = originalPoly.selected;
				p.skinMaterial = originalPoly.skinMaterial;
				BasePolygon.AssignEdges(p, edges);
				if (!BasePolygon.SetVerticesBaseOnEdges2(p))
				{
					throw new System.Exception();
				}
				
				// The centre polygon gathers the source's smooth bits; the later assignment
				// overrides this with a plain copy when refining or with no sharp edges.
				if (isCenterPoly)
				{
					p.smoothFlags |= originalPoly.smoothFlags;
				}

				System.Collections.ArrayList repPolysToUse;
				// Each source polygon keeps one list of every polygon made from it; the first
				// replacement creates that list.
				if (polyReplacementPolysTable[originalPoly] != null)
				{
					repPolysToUse = (System.Collections.ArrayList)polyReplacementPolysTable[originalPoly];
				}
				else
				{
					repPolysToUse = new System.Collections.ArrayList();
					
					polyReplacementPolysTable.Add(originalPoly, repPolysToUse);
				
				}

				
				if (refine || !this.hasSharpEdges)
				{
					p.smoothFlags = originalPoly.smoothFlags;
				}
				
				repPolysToUse.Add(p);
				
				polySourcePolyTable.Add(p, originalPoly);
				polySourcePolyIndexTable.Add(p, originalPoly.polyIndexInArray);

				// Each edge takes the new polygon on the side the source used, or failing that on
				// an empty side; an edge with two other owners means the topology is inconsistent.
				foreach(Edge e in edges)
				{
				
					if (BaseEdge.GetPolyA(e) == originalPoly)
					{
						BaseEdge.SetPolyA(e, p);
					}
					else if (BaseEdge.GetPolyB(e) == originalPoly)
					{
						BaseEdge.SetPolyB(e, p);
					}
					else if (BaseEdge.GetPolyA(e) == null)
					{
						BaseEdge.SetPolyA(e, p);
					}
					else if (BaseEdge.GetPolyB(e) == null)
					{
						BaseEdge.SetPolyB(e, p);
					}
					else
					{
						
						throw new System.Exception();
					}
				
				}
				
				return p;

			}


			/// <summary>
			/// edges with only chopoff edge or cut edge in the dividepolgyon
			/// </summary>
			private void PopulateCenterPolygonEdges(Polygon p,
				System.Collections.ArrayList polyEdges, Edge polyEdge, 
				Vertex vertA,
				Vertex vertB)

			{
				// True when the shared edge runs opposite to vertA→vertB, in which case its
				// replacement edges are walked in reverse below so they follow the polygon's
				// winding.
				bool edgAOppSameDirect = BaseEdge.GetVertA(polyEdge) == vertB;
				EdgeChamferInfo ecInfo = (EdgeChamferInfo)edgeChamferInfoTable[polyEdge];
				// if edge is untouch edge
				if (ecInfo == null)
				{
					polyEdges.Add(polyEdge);
					
					return;

				}
				else if (ecInfo.replacementEdges == null || ecInfo.replacementEdges.Count == 0)
				{
					if (ecInfo.cutEdgeAPoly == p)
					{
						polyEdges.Add(ecInfo.cutEdgeA);
						return;
					}
					else if (ecInfo.cutEdgeBPoly == p)
					{
						polyEdges.Add(ecInfo.cutEdgeB);
						return;
					}
					else
					{
						throw new System.Exception();
					}

				}

				
				System.Collections.ArrayList rc;

				if (edgAOppSameDirect)
				{
					rc = new System.Collections.ArrayList();
					
					System.Collections.ArrayList repCuts = ecInfo.replacementEdges;
					for (int i = repCuts.Count - 1; i > -1; i--)
					{
						rc.Add(repCuts[i]);
					}
					
				}
				else
				{
					rc = ecInfo.replacementEdges;
				}
					

				VertexChamferInfo vchA = 
					(VertexChamferInfo)vertexChamferInfoTable[vertA];
				VertexChamferInfo vchB = 
					(VertexChamferInfo)vertexChamferInfoTable[vertB];

				// A chamfer point on vertA for this edge means the first replacement was cut off
				// at that end, so the next one, rc[1], is taken.
				if (vchA != null && vchA.edgChamferPointTable[polyEdge] != null)
				{
					polyEdges.Add(rc[1]);
				}
				else
				{
					polyEdges.Add(rc[0]);
				}

				if (vchB != null)
				{
					
					// if vertex of the cuting edge is a corner
					if (vchB.cornerCutEdgeTable[p] != null)
					{
						polyEdges.Add(
							(Edge) vchB.cornerCutEdgeTable[p]);
					
					}
					
				}
				

			}
			

			/// <summary>
			/// this function populates polySmoothGroups, polyAttachingGroups, symmetricalVertex if applicable,
			/// and vertexPositonList-if vertex is involved for each update vertex.
			/// all the polySmoothGroup reside inside the vertex components.
			/// this function is called after the last pass is done in the Compute function.
			/// </summary>
			private void SortVertexPolyGroupings(bool refine)
			{

				System.Collections.ArrayList allReplacementPolys 
					= new System.Collections.ArrayList();
				
				foreach(System.Collections.ArrayList replacementPolys 
					in polyReplacementPolysTable.Values)
				{
					foreach(Polygon p in replacementPolys)
					{
						allReplacementPolys.Add(p);
					}
				}

				// clear the bool flag to prepare reassign new grap of faces to
				// the smooth group
				foreach (Polygon p in allReplacementPolys)
				{
					foreach (Vertex v in BasePolygon.GetVertexArray(p))
					{
						// Clearing first lets the next pass use generalFlag as a "seen" mark, so
						// each vertex shared by several replacement polygons enters
						// modifiedVertices once only.
						v.generalFlag = false;
					}
				}
				
				// search through all faces including newly added ones
				// to see if there are vertices involed any sorting, skipping
				// vertices that are done sorted
				System.Collections.ArrayList modifiedVertices = new System.Collections.ArrayList();
				foreach (Polygon p in allReplacementPolys)
				{
					foreach (Vertex v in BasePolygon.GetVertexArray(p))
					{
						if (!v.generalFlag)
						{
							v.generalFlag = true;
							modifiedVertices.Add(v);
						}
					}
				}
				
				//clear
				foreach (Vertex v in modifiedVertices)
				{
					// The flag is reset before being reused with a different meaning below: true
					// now marks vertices of the chamfered set itself.
					v.generalFlag = false;
				}
				
				// to note which original faces have their replacements in
				// the final smoothgroups so that those faces in the smooth
				// group and related edges need to
				// be removed from the smooth group
				foreach (Vertex v in vertices)
				{
					v.generalFlag = true;
				}
				
				// sort through all qualified vertices
				foreach (Vertex v in modifiedVertices)
				{
					System.Collections.ArrayList smoothGroups;
					smoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(v);
					System.Collections.ArrayList neededPolys;
					neededPolys = BaseVertex.GetAllPolysFromEdges(v);
					System.Collections.ArrayList orphanPolys = new System.Collections.ArrayList();
					
					// separate faces as effected faces and 
					// not effected faces
					foreach (Polygon p in neededPolys)
					{
						p.generalFlag = false;
					}
					
					foreach (Polygon p in smoothGroups)
					{
						p.generalFlag = true;
					}
					
					foreach (Polygon p in neededPolys)
					{
						if (!p.generalFlag)
						{
							orphanPolys.Add(p);
						}
					}
					
					
					// group faces based on initial polygon source
					System.Collections.ArrayList replacementSourceSequence
						= new System.Collections.ArrayList();
					
					
					// Source flags start false so the next loop can tell the first replacement of
					// each source, which opens a new group, from later ones, which join it.
					foreach(Polygon p in orphanPolys)
					{
						Polygon source = (Polygon)polySourcePolyTable[p];
						source.generalFlag = false;
					}
					
					// the key is the source polygon of the 
					// arraylist of the replacement polygons
					System.Collections.Hashtable polyGroup 
						= new System.Collections.Hashtable();
					foreach (Polygon p in orphanPolys)
					{
						Polygon source = (Polygon)polySourcePolyTable[p];
						
						if (!source.generalFlag)
						{
							System.Collections.ArrayList temp 
								= new System.Collections.ArrayList();
							temp.Add(p);
							polyGroup.Add(source, temp);
							
							replacementSourceSequence.Add(source);
							source.generalFlag = true;
						}
						else
						{
							System.Collections.ArrayList temp 
								= (System.Collections.ArrayList)polyGroup[source];
							temp.Add(p);
						}
					} // foreach
					
					// Every modified vertex touches at least one replacement polygon, so an empty
					// source list means the tables are out of step with the mesh.
					if (replacementSourceSequence.Count == 0)
					{
						throw new System.Exception();
					}
					
					// new smoothGroup holder for replacement
					System.Collections.ArrayList replacementSmoothGroups
						= new System.Collections.ArrayList();
					
					// replaces all the polys in the 
					// replacing or extended group with the new replaced one and splits all relating 
					// attaching groups outside.
					if (smoothGroups.Count == 0 && !v.generalFlag)
					{
						BaseVertex.ClearSmoothGroups(v);
						BaseVertex.ClearAttachingGroups(v);
						
						// With a single source polygon all replacements share one smooth group and
						// one attaching group.
						if (replacementSourceSequence.Count == 1)
						{
							VertexSmoothGroup sg0 = new VertexSmoothGroup();
							VertexSmoothGroup.AddPolys(ref sg0, orphanPolys);
							replacementSmoothGroups.Add(sg0);

							VertexAttachingGroup ag0 = new VertexAttachingGroup();
							VertexAttachingGroup.AssignPolys(ref ag0, orphanPolys);
							BaseVertex.AddAttachingGroup(v, ref ag0);
						}
						else if (replacementSourceSequence.Count == 2)
						{
							
							ChamferPoint replaceChamferPoint 
								= (ChamferPoint)this.vertexChamferPointTable[v];
							
							if (replaceChamferPoint.sameSmoothGroup)
							{
								VertexSmoothGroup sg0 = new VertexSmoothGroup();
								VertexSmoothGroup.AddPolys(ref sg0, orphanPolys);
								replacementSmoothGroups.Add(sg0);
							}
							else
							{
								foreach (System.Collections.ArrayList replacements 
									in polyGroup.Values)
								{
									VertexSmoothGroup s = new VertexSmoothGroup();
									VertexSmoothGroup.AddPolys(ref s, replacements);
									replacementSmoothGroups.Add(s);
								}
								
							}
							
							if (replaceChamferPoint.sameAttachingGroup)
							{
								VertexAttachingGroup ag0 = new VertexAttachingGroup();
								VertexAttachingGroup.AssignPolys(ref ag0, orphanPolys);
								BaseVertex.AddAttachingGroup(v, ref ag0);
							}
							else
							{
								foreach (System.Collections.ArrayList replacements 
									in polyGroup.Values)
								{
									VertexAttachingGroup ag = new VertexAttachingGroup();
									VertexAttachingGroup.AssignPolys(ref ag, replacements);
									BaseVertex.AddAttachingGroup(v, ref ag);
								}
								
							}
							
							
						}
						else
						{
							throw new System.Exception();
						}
						
					}
					else
					{
						
						
						foreach (Polygon source in replacementSourceSequence)
						{
							
							
							// temp smoothgroup polys for this source temp poly
							System.Collections.ArrayList tempPolys = (System.Collections.ArrayList)polyGroup[source];

							// Index 0 lives in smoothGroup0 and index i in smoothGroupsExtended[i
							// - 1], hence the split on i.
							for (int i = 0; i < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
							{
								bool found = false;
								if (i == 0)
								{
									// if original poly is in its smooth groups
									if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, source))
									{
										// adds all the new polys in this smoogtheGroup
										VertexSmoothGroup.AddPolys(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, tempPolys);
										
										// removes the orginal poly from the smoothgroup
										VertexSmoothGroup.RemovePoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, source);
										found = true;
									}
								}
								else
								{
									if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1], source))
									{
										VertexSmoothGroup.AddPolys(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1], tempPolys);
										VertexSmoothGroup.RemovePoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1], source);
										found = true;
									}
								}

								if( found)
								{
									break;
								}
							} // for SmoothGroups

							// The attaching groups follow the same index layout as the smooth
							// groups above.
							for (int i = 0; i < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
							{
								bool found = false;
								if (i == 0)
								{
									if (v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.polysExtended != null
										&& 
										VertexAttachingGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0,
										ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, source))
									{
										VertexAttachingGroup.AddPolys(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, tempPolys);
										VertexAttachingGroup.RemovePoly(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, source);
										found = true;
									}
								}
								else
								{
									if (VertexAttachingGroup.ContainsPoly(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], source))
									{
										VertexAttachingGroup.AddPolys(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]
											.attachingGroupsExtended[i - 1], tempPolys);
										VertexAttachingGroup.RemovePoly(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]
											.attachingGroupsExtended[i - 1], source);
										found = true;;
									}
								}
								
								if (found)
								{
									break;
								}
							} // for the attachingGroups
							
								
						} // foreach ( source)
						
					}
					
					// Groups built in the rebuild branch are only attached here; in the swap
					// branch the list stays empty.
					BaseVertex.AddSmoothGroups(v, replacementSmoothGroups);
					// With sharp edges the attaching groups are realigned to the smooth groups
					// just updated.
					if (this.hasSharpEdges)
					{				
						BaseVertex.AssignAttachingSmoothGroup(v);
					}

			


				} // for ( modifiedVertices)
			
			}


			/// <summary>
			/// this is the middle method to encapsulate all of the messy details
			/// </summary>
			public void SubdivideChamfer(int extrusionDivision)
			{

				// Subdivision runs once per unit; later calls only return.
				if (subdivided)
				{
					return;
				}

				System.Collections.Hashtable component2ToComponent1Vertices = null;
				System.Collections.Hashtable component2ToComponent1Edges = null;
			
				// dirty the subdivision status
				if (extrusionDivision > 0)
				{
					subdivided = true;
					this.vertsToUpdateSymmetrically = null;

					if (chamferLoopEdges != null && chamferLoopEdges.Count > 0)
					{
						// A single division without refine adds no inner segments, so the
						// subdivision step is skipped.
						if (extrusionDivision != 1 || chamferEdgeOp.Refine)
						{
							if (!chamferEdgeOp.extrudeStyle || chamferEdgeOp.sudivideInExtrudeStyleEnabled)
							{
								if (chamferEdgeOp.Refine)
								{
									// Refine style passes the total segment count, divisions plus
									// the offset segments, along with the offset count itself.
									SubdivideRefineStyle(extrusionDivision + chamferEdgeOp.OffsetSegmentUsed, chamferEdgeOp.OffsetSegmentUsed);
								}
								else
								{
									SubdivideChopOffStyle(extrusionDivision);
								}

								// The mirror side is rebuilt before the update list is rebuilt,
								// since rebuilding replaces the vertices and edges on that side.
								if (chamferEdgeOp.modelDesigner.IsSymmetryFlagOn
									&& component.symmetryAxis > -1)
								{
									Util.RebuildSymmetrySide(component, hasSelectedPositiveEdge,
										out component2ToComponent1Vertices,
										out component2ToComponent1Edges);

									
									OnRebuildSymmetry(component2ToComponent1Edges);
									
									// check vertexUV info for asymmtery and for less counted VertexUVSubMoveInfo invalid for subsequent modeling, remove those info from the move infos
									foreach (VertexUVMoveInfo vuvmi in vertexUVMoveInfos)
									{
										
										

										// check if vertex still within the component
										if (vuvmi != null && BaseVertex.ContainedInComponent(vuvmi.vertex))
										{
											// keep a serie list used to remove the unsynced vertexuvmoveinfo 
											System.Collections.ArrayList remList = new System.Collections.ArrayList();

											// get the sub list
											foreach (VertexUVMoveInfo.VertexUVSubMoveInfo vuvsmi in vuvmi.vertexUVSubMoveInfos)
											{

												// Sub-infos whose attaching-group index fell outside
												// 0..numAttachingGroups-1 after the rebuild are
												// dropped; for 3 groups only 0, 1 and 2 remain.
												if (vuvsmi.vag < 0 || vuvsmi.vag > vuvmi.vertex.component.ar_VertexAttachingGroupInfos[vuvmi.vertex.vertexIndexInArray].numAttachingGroups -1)
												{
													remList.Add(vuvsmi);
													
												}
											}

											// iterate the rem Vertexs
											foreach (VertexUVMoveInfo.VertexUVSubMoveInfo vuvsmi in remList)
											{
												vuvmi.vertexUVSubMoveInfos.Remove(vuvsmi);
											}

											vuvmi.AddSymmetryInfo(hasSelectedPositiveEdge ? 1 : -1);
										}

									}// end checking loop

									// synch the insert vertex uvs info for the symmetried component
									foreach (VertexUVInsertInfoHolder uvih in vertexUVInsertInfoHolders)
									{
										uvih.AddSymmetryInfo();
									}
									
								}

								RemoveDeletedVerticesInUpdateVertices();

								
								component.UpdateMesh();
									
								if (chamferEdgeOp.chamferPolygon)
								{
									component.SynclonizeSelectionByPolygons();
								}

								else
								{
									component.SynclonizeSelectionByEdges();
								}

								if (!chamferEdgeOp.modelDesigner.IsSymmetryFlagOn)
								{
									BaseComponent.ClearSymmetryInfo(component);
								}

							
							} // if sudividEnabled true

						} 

					}
				}

				// create the needed subdiv components if not already created
				if (component.subdivisionComponent != null || 
					component.subDivisionLevelInWait > 0)
				{
					// An existing subdivision component is rebuilt at its current level; otherwise
					// a pending level is applied once and then reset to 0.
					Component.SubDivideComponent(component, component.subdivisionComponent != null ? component.subdivisionLevel : 
						component.subDivisionLevelInWait);
					component.subDivisionLevelInWait = 0;
				}
				
				component.characterHolder.ComputeProfileData();
				

				// wipe-out higlighted components, assign selection of the new detail edge selection,
				// and update highlgheted edge
				if (!chamferEdgeOp.chamferPolygon)
				{
					
					component.ClearItemSelection();
				
				
					if (!constructedFromHilghlightedEdge)
					{
						
									
						System.Collections.ArrayList edgesTemp = new System.Collections.ArrayList();
						
						foreach (Edge e in component.ar_Edges)
						{
							e.generalFlag = false;
						}
						
						// Edges rebuilt on the mirror side are mapped to their counterparts so the
						// selection points at edges still in the mesh.
						foreach (Edge e in edgesSplitFromOrigianlChamferEdge)
						{
							if (component2ToComponent1Edges != null 
								&& component2ToComponent1Edges[e] != null)
							{
								((Edge)component2ToComponent1Edges[e]).generalFlag = true;
							}
							else
							{
								e.generalFlag = true;
							}
						}
						
						foreach (Edge e in component.ar_Edges)
						{
							if (e.generalFlag)
							{
								edgesTemp.Add(e);
							}
						}
						
						
						component.MergeEdgeSelection(edgesTemp, ModelDesigner.SelectionOperator.replace);
							
						

					}

					
				}
				else
				{
					
					System.Collections.ArrayList polysTemp = new System.Collections.ArrayList();

					// collect the selected polygons
					for (int i = 0; i < component.ar_Polys.Length; i++)
					{
						Polygon p = (Polygon)component.ar_Polys[i];
						if (p.selected)
						{
							polysTemp.Add(p);
						}
					}

					component.MergePolygonSelection(polysTemp, ModelDesigner.SelectionOperator.replace);
				}
				
				Edge hightEdge = chamferEdgeOp.initialEdge2;
				// set initialEdge if applicable
				if (hightEdge != null && hightEdge.component == component)
				{
					// Any failure in finding or setting the highlighted edge is swallowed so the
					// selection update still finishes.
					try
					{
						if (component.subdivisionComponent != null)
						{
							ArrayList subEdges = Edge.GetSubEdges(hightEdge);
						
							// With a subdivision component the highlight goes to the first
							// sub-edge of the chosen edge.
							hightEdge = (Edge)subEdges[0];
						}
						
						chamferEdgeOp.modelDesigner.streamLineEngine.HighlightedEdge = hightEdge;
					}
					catch
					{
						
					}
					
					chamferEdgeOp.initialEdge2 = null;
				}

				chamferEdgeOp.modelDesigner.changeFlags.selectionChanged = true;
				chamferEdgeOp.modelDesigner.transformManager.Update();

			}


			/// <summary>
			/// make the updateVertices sorted
			/// reconnect the new vertext to the old list
			/// </summary>
			public void RemoveDeletedVerticesInUpdateVertices()
			{

				
				updateVerticesRefreshed = false;
				
				// Vertex slots may be null, so every pass over ar_Vertexs skips them.
				foreach (Vertex v in component.ar_Vertexs)
				{
					if (v == null) continue;
					v.generalFlag = false;
				}

				foreach (Vertex v in this.updateVertices)
				{
					v.generalFlag = true;
				}

				// The list is rebuilt in component order from the flags, which keeps only vertices
				// still present and drops deleted ones.
				updateVertices = new System.Collections.ArrayList();

			    
				foreach (Vertex v in component.ar_Vertexs)
				{
					if (v == null) continue;
					if (v.generalFlag)
					{
						v.generalFlag = false;
						updateVertices.Add(v);

						// only when the component is symmetried and it has points in the symmetry line
						if (chamferEdgeOp.modelDesigner.IsSymmetryFlagOn
							&& component.symmetryAxis > -1)
						{

							// get the symmetrical vertex alright
							BaseVertex symmV
								= BaseVertex.GetSymmetricalVertex(v);

							// getsymmetrical might be null for the vertex a b double Polgons might not be symetrical at the overlapping edges
							if (symmV != null && !updateVertices.Contains(symmV))
							{
								updateVertices.Add(symmV);
							}

						}
					}
				}

				// Flags on inserted vertices are set, then every live vertex is cleared; only
				// vertices no longer in the component keep true, and their inserts are marked
				// deleted.
				foreach (EdgeInsertVertex eiv in edgeInsertVerts)
				{
					eiv.vert.generalFlag = true;
				}

				foreach (Vertex v in component.ar_Vertexs)
				{
					if (v == null) continue;
					v.generalFlag = false;
				}

				foreach (EdgeInsertVertex eiv in edgeInsertVerts)
				{
					if (eiv.vert.generalFlag)
					{
						eiv.deleted = true;
					}
				}
				
			}

			/// <summary>
			/// recalculate the symmetrical vertex position
			/// </summary>
			private void MoveSymmetryVertex(Vertex vert)
			{
				if (
					BaseVertex.ContainedInComponent(vert)
					&& chamferEdgeOp.modelDesigner.IsSymmetryFlagOn
					&& component.symmetryAxis > -1)
				{
					// only used for silly self mirror in the middile point's position
					if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter
						||
						(hasSelectedPositiveEdge
						&& vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)
						||
						(hasSelectedNegativeEdge
						&& !vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive))
					{
						
						SlimDX.Vector3 vertexPos;
						vertexPos
							= ChamferEdgeOp.GetVertexPosition(vert);

						// in case using spline, the actual top cage passing by the normal rule the position
						// will be off the middle axis
						// change it to the undisturbed
						if (chamferEdgeOp.useSpline)
						{
							vertexPos = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
						}

						Util.UpdateSymmetricalVertexPosition(vert, vertexPos);
					}
				}
				
			}

			
		}




		#endregion


	
	}
}
