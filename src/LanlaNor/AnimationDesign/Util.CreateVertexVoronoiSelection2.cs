/*
 * Splits a mesh into seed-grown regions and collects the routes along their borders. The first
 * overload picks random seed vertices spread apart by hop distance and grows each seed's cell
 * across polygons in lockstep. It then links border vertices into a graph, cuts that graph into
 * routes at junctions, folds short routes into their neighbours, and appends each surviving
 * route's start and end points to the caller's list. The second overload grows clusters from
 * random vertices over shared-polygon neighbours and records, in ModelDesigner's test point lists,
 * the vertices where two or more cluster fronts arrive in the same pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign {
	public partial class Util {
		//---------------------
		public static void CreateVertexVoronoiSelection2(Component c, ArrayList ar_cps) {
			// The fraction is squared and then scaled into [f_percentMin, f_percentMax], giving
			// f_percent = 0.5 * 0.0225 = 0.01125. The clamp has no effect for this value.
			float f_percentOfMeshArea = 0.15f;
			f_percentOfMeshArea *= f_percentOfMeshArea;
			float f_percentMin = 0;
			float f_percentMax = 0.5f;
			float f_percent = f_percentMin + (f_percentMax - f_percentMin) * Math.Max(0, Math.Min(1, f_percentOfMeshArea));

			// While true, seeds must have vertex weight 1 and cells may only claim selected
			// polygons.
			bool useSelectedMeshPoints = true;

			int numV = c.ar_Vertexs.Length;
			float f_numV_sqrt = (float)Math.Sqrt(numV);

			//determine ring size adjacent to seed centers
			int desiredRingSizeAdjacentToSeedVertices = (int)(Math.Sqrt(f_percent) * f_numV_sqrt + 0.50f);

			//determine approximate spacing between seed vertices
			int approxSeedSpacing = (int)(f_numV_sqrt / (desiredRingSizeAdjacentToSeedVertices + 1) + 0.50f);
			// Worked example: numV = 10000 gives a root of 100, a ring size of (int)(0.106 * 100 +
			// 0.5) = 11, and a spacing of (int)(100 / 12 + 0.5) = 8. The floor of 2 keeps very
			// small meshes from getting a spacing of 0 or 1.
			approxSeedSpacing = Math.Max(2, approxSeedSpacing);

			//create 2d array of arrays of adjacent edge indices for every vertex
			int[][] ar_ArEdgesForEveryVertex = new int[numV][];
			// Caches each vertex's edge indices once, so the breadth-first passes below avoid
			// rebuilding edge arrays.
			for(int i = 0; i < numV; i++) {
				BaseEdge[] edges = BaseVertex.GetEdgeArray((Vertex)c.ar_Vertexs[i]);
				int[] ar_edgeIndices = new int[edges.Length];
				for(int j = 0; j < edges.Length; j++) {
					ar_edgeIndices[j] = edges[j].edgeIndexInArray;
				}
				ar_ArEdgesForEveryVertex[i] = ar_edgeIndices;
			}

			//create 2d array of arrays that expresses neighboring vertices within the seed spacing distance
			int[][] ar_ArNeighborVerticesWithinDistance = new int[numV][];
			// Breadth-first expansion of approxSeedSpacing hop rings per vertex. The start vertex
			// is not preloaded, but it is re-reached through its neighbours in the second ring, so
			// any vertex with an edge lists itself. ArrayList.Contains is linear, which makes this
			// quadratic in the neighbourhood size.
			for(int i = 0; i < numV; i++) {
				ArrayList ar_VertsWithinDist = new ArrayList();
				ArrayList ar_VertsCurrDist = new ArrayList();
				ar_VertsCurrDist.Add(i);
				for(int k = 0; k < approxSeedSpacing; k++) {
					ArrayList ar_nextCurrDist = new ArrayList();
					for(int j = 0; j < ar_VertsCurrDist.Count; j++) {
						int jv = (int)ar_VertsCurrDist[j];
						int[] ar_edges2 = ar_ArEdgesForEveryVertex[jv];
						for(int m = 0; m < ar_edges2.Length; m++) {
							int ei = ar_edges2[m];
							int vA = c.ar_EdgeGeometryInfos[ei].vertA;
							int vB = c.ar_EdgeGeometryInfos[ei].vertB;

							// Takes the edge's endpoint that is not the vertex being expanded.
							int v_neighb = (vA != jv) ? vA : vB;
							if(!ar_VertsWithinDist.Contains(v_neighb)) {
								ar_VertsWithinDist.Add(v_neighb);
								ar_nextCurrDist.Add(v_neighb);
							}
						}
					}
					ar_VertsCurrDist = ar_nextCurrDist;
				}
				ar_ArNeighborVerticesWithinDistance[i] = new int[ar_VertsWithinDist.Count];
				for(int k = 0; k < ar_VertsWithinDist.Count; k++) {
					ar_ArNeighborVerticesWithinDistance[i][k] = (int)ar_VertsWithinDist[k];
				}
			}

			DateTime dtNow = DateTime.Now;
			// Seeding from the millisecond field gives at most 1000 distinct sequences, and the
			// seeds differ between runs.
			Random rand = new Random(dtNow.Millisecond);
			// For example, 10000 vertices give (int)(0.01125 * 10000) = 112 seeds. Draws are
			// capped at ten times that number, so heavily rejected meshes end with fewer seeds.
			int maxSeeds = Math.Max(2, (int)(f_percent * numV));
			bool[] ar_SeedProximityFlag = new bool[numV];
			ArrayList lSeeds = new ArrayList();

			for(int cnt = 0; cnt < 10 * maxSeeds; cnt++) {
				int newSeed = rand.Next(numV);
				if(useSelectedMeshPoints) {
					// Only vertices whose weight is exactly 1 can become seeds.
					if(((Vertex)c.ar_Vertexs[newSeed]).weight != 1f) {
						continue;
					}
				}
				// A candidate is accepted only if no vertex in its neighbourhood was flagged by an
				// earlier seed. The neighbourhoods therefore stay disjoint, and seeds end up more
				// than twice the spacing apart in edge hops.
				bool checkSuccess = true;
				int[] ar_2DNonHavingRepeatDistance = ar_ArNeighborVerticesWithinDistance[newSeed];
				for(int j = 0; j < ar_2DNonHavingRepeatDistance.Length; j++) {
					if(ar_SeedProximityFlag[ar_2DNonHavingRepeatDistance[j]]) {
						checkSuccess = false;
						break;
					}
				}
				if(checkSuccess) {
					VoronoiCell vc;
					foreach(int j in ar_2DNonHavingRepeatDistance) {
						ar_SeedProximityFlag[j] = true;
					}
					{
						// The cell index is the seed's position in lSeeds, and that value is what
						// the growth writes into the polygon ownership array. The break fires once
						// the count exceeds maxSeeds, so up to maxSeeds + 1 cells exist.
						vc = new VoronoiCell(lSeeds.Count, newSeed);
						lSeeds.Add(vc);
						if(lSeeds.Count > maxSeeds) {
							break;
						}
					}
				}
			}

			//do actual voronoi cells
			int[] ar_CellIndexFlagForPolys = new int[c.ar_Polys.Length];
			// -1 marks a polygon that no cell owns.
			for(int i = 0; i < ar_CellIndexFlagForPolys.Length; i++) {
				ar_CellIndexFlagForPolys[i] = -1;
			}
			// Each edge is consumed once for the whole growth, by whichever cell reaches it first.
			// An expansion needs an unconsumed edge, so the do-while below must end.
			bool[] ar_flagForEveryEdge = new bool[c.ar_Edges.Length];
			{
				bool expandWasSaturated;
				// Every cell advances its frontier by one ring per pass, in list order. This
				// lockstep is what makes the cells approximate a Voronoi split by hop distance.
				do {
					expandWasSaturated = false;
					for(int i = 0; i < lSeeds.Count; i++) {
						VoronoiCell vc = (VoronoiCell)lSeeds[i];
						ArrayList ar_PointsNext = new ArrayList();
						foreach(int vi in vc.arVerts) {
							foreach(int ei in ar_ArEdgesForEveryVertex[vi]) {
								// The edge is marked before the expansion test, so a rejected edge
								// is never offered to another cell.
								if(!ar_flagForEveryEdge[ei]) {
									ar_flagForEveryEdge[ei] = true;
									int p0 = c.ar_EdgeGeometryInfos[ei].polyA;
									int p1 = c.ar_EdgeGeometryInfos[ei].polyB;

									bool isOkToExpand = false;
									// Expansion is allowed when one of the edge's existing
									// polygons (selected ones only, in selection mode) is unowned
									// or already owned by this cell. A polygon index of -1 means
									// the edge has no polygon on that side.
									if(useSelectedMeshPoints) {
										if(p0 > -1 && ((Polygon)c.ar_Polys[p0]).selected && p1 > -1 && ((Polygon)c.ar_Polys[p1]).selected) {
											if(ar_CellIndexFlagForPolys[p0] < 0 || ar_CellIndexFlagForPolys[p0] == vc.index) {
												isOkToExpand = true;
											} else if(ar_CellIndexFlagForPolys[p1] < 0 || ar_CellIndexFlagForPolys[p1] == vc.index) {
												isOkToExpand = true;
											}
										} else if(p0 > -1 && ((Polygon)c.ar_Polys[p0]).selected) {
											if(ar_CellIndexFlagForPolys[p0] < 0 || ar_CellIndexFlagForPolys[p0] == vc.index) {
												isOkToExpand = true;
											}
										} else if(p1 > -1 && ((Polygon)c.ar_Polys[p1]).selected) {
											if(ar_CellIndexFlagForPolys[p1] < 0 || ar_CellIndexFlagForPolys[p1] == vc.index) {
												isOkToExpand = true;
											}
										}
									} else {
										if(p0 > -1 && p1 > -1) {
											if(ar_CellIndexFlagForPolys[p0] < 0 || ar_CellIndexFlagForPolys[p0] == vc.index) {
												isOkToExpand = true;
											} else if(ar_CellIndexFlagForPolys[p1] < 0 || ar_CellIndexFlagForPolys[p1] == vc.index) {
												isOkToExpand = true;
											}
										} else if(p0 > -1) {
											if(ar_CellIndexFlagForPolys[p0] < 0 || ar_CellIndexFlagForPolys[p0] == vc.index) {
												isOkToExpand = true;
											}
										} else if(p1 > -1) {
											if(ar_CellIndexFlagForPolys[p1] < 0 || ar_CellIndexFlagForPolys[p1] == vc.index) {
												isOkToExpand = true;
											}
										}
									}

									// On expansion, every qualifying polygon on the edge is set to
									// this cell's index, and the far endpoint joins the next
									// frontier.
									if(isOkToExpand) {
										expandWasSaturated = true;
										if(useSelectedMeshPoints) {
											if(p0 > -1 && ((Polygon)c.ar_Polys[p0]).selected) {
												ar_CellIndexFlagForPolys[p0] = vc.index;
											}
											if(p1 > -1 && ((Polygon)c.ar_Polys[p1]).selected) {
												ar_CellIndexFlagForPolys[p1] = vc.index;
											}
										} else {
											if(p0 > -1) {
												ar_CellIndexFlagForPolys[p0] = vc.index;
											}
											if(p1 > -1) {
												ar_CellIndexFlagForPolys[p1] = vc.index;
											}
										}

										int a = c.ar_EdgeGeometryInfos[ei].vertA;
										int b = c.ar_EdgeGeometryInfos[ei].vertB;
										int newV = (a != vi) ? a : b;

										if(!ar_PointsNext.Contains(newV)) {
											ar_PointsNext.Add(newV);
										}
									}
								}
							}
						}
						// The frontier is replaced, not extended, so each pass only works outward
						// from the newest ring.
						vc.arVerts = ar_PointsNext;
					}
				} while(expandWasSaturated);

				//write contour routes
				Hashtable ht_ilCutPoints = new Hashtable();
				/////////
				//create cut points as where polys are divided
				for(int i = 0; i < c.ar_Edges.Length; i++) {
					int pA = c.ar_EdgeGeometryInfos[i].polyA;
					int pB = c.ar_EdgeGeometryInfos[i].polyB;
					// An edge is a cut edge when its two polygons belong to different cells, or
					// when it lies on the mesh border and its one polygon is owned. An edge
					// between an owned polygon and an existing unowned one does not qualify.
					if(pA > -1 && pB > -1 && ar_CellIndexFlagForPolys[pA] != ar_CellIndexFlagForPolys[pB] && ar_CellIndexFlagForPolys[pA] > -1 && ar_CellIndexFlagForPolys[pB] > -1 || (pA > -1 && (pB < 0) && ar_CellIndexFlagForPolys[pA] > -1 || pB > -1 && (pA < 0) && ar_CellIndexFlagForPolys[pB] > -1)) {
						int vA = c.ar_EdgeGeometryInfos[i].vertA;
						int vB = c.ar_EdgeGeometryInfos[i].vertB;
						Vertex vertA = (Vertex)c.ar_Vertexs[vA];
						Vertex vertB = (Vertex)c.ar_Vertexs[vB];
						ModelDesigner.CutPoint crA, crB;
						// One CutPoint is created lazily per vertex, keyed by the Vertex object.
						if(ht_ilCutPoints[vertA] == null) {
							ModelDesigner.CutPoint crNew = new ModelDesigner.CutPoint();
							crNew.vertex = vertA;
							crNew.adjCutPts = new ArrayList();
							ht_ilCutPoints[vertA] = crNew;
						}
						if(ht_ilCutPoints[vertB] == null) {
							ModelDesigner.CutPoint crNew = new ModelDesigner.CutPoint();
							crNew.vertex = vertB;
							crNew.adjCutPts = new ArrayList();
							ht_ilCutPoints[vertB] = crNew;
						}
						crA = (ModelDesigner.CutPoint)ht_ilCutPoints[vertA];
						crB = (ModelDesigner.CutPoint)ht_ilCutPoints[vertB];
						// Links are added in both directions at once, so checking one side keeps
						// adjacency symmetric and free of duplicates.
						if(!crA.adjCutPts.Contains(crB)) {
							crA.adjCutPts.Add(crB);
							crB.adjCutPts.Add(crA);
						}
					}
				}
				///////////////////////////////////////
				//////get cut points with 3 or more cut pts attached
				ArrayList lCutPoints3M = new ArrayList();
				// Points with three or more cut neighbours are junctions where routes start and
				// end.
				foreach(Vertex vertKey in ht_ilCutPoints.Keys) {
					ModelDesigner.CutPoint cpNow = (ModelDesigner.CutPoint)ht_ilCutPoints[vertKey];
					if(cpNow.adjCutPts.Count > 2) {
						lCutPoints3M.Add(cpNow);
					}
				}
				///////////////////////////////////////////////////
				///assemble routes
				ArrayList lCutPoints = new ArrayList();
				// lCutPoints collects CutRoute objects: one per junction-to-junction edge, plus
				// one per chain walked out of a junction.
				foreach(ModelDesigner.CutPoint cp in lCutPoints3M) {
					foreach(ModelDesigner.CutPoint cpAdj in cp.adjCutPts) {
						bool needsDoneRoutes = true;
						// When two junctions are adjacent, a shared route means the pair was
						// already joined from the other side, so only one two-point route is made.
						if(cpAdj.adjCutPts.Count > 2) {
							needsDoneRoutes = false;
							bool wasMatch = false;
							foreach(ModelDesigner.CutRoute cr in cp.cutRoutes) {
								foreach(ModelDesigner.CutRoute cr2 in cpAdj.cutRoutes) {
									if(cr == cr2) {
										wasMatch = true;
										break;
									}
								}
								if(wasMatch) {
									break;
								}
							}
							if(!wasMatch) {
								ModelDesigner.CutRoute crNew = new ModelDesigner.CutRoute();
								lCutPoints.Add(crNew);
								crNew.cutPoints.Add(cp);
								crNew.cutPoints.Add(cpAdj);
								cp.cutRoutes.Add(crNew);
								cpAdj.cutRoutes.Add(crNew);
							}
						} else if(cpAdj.cutRoutes.Count > 0) {
							needsDoneRoutes = false;
						}
						if(needsDoneRoutes) {
							ModelDesigner.CutRoute crNew = new ModelDesigner.CutRoute();
							lCutPoints.Add(crNew);
							ModelDesigner.CutPoint prevCP = cp, currCP = cpAdj;
							crNew.cutPoints.Add(cp);
							cp.cutRoutes.Add(crNew);
							// The walk follows degree-two points by taking the neighbour that is
							// not the previous point. It stops at the first point with another
							// degree, such as a junction or a dead end.
							while(true) {
								crNew.cutPoints.Add(currCP);
								currCP.cutRoutes.Add(crNew);
								if(currCP.adjCutPts.Count != 2) {
									break;
								}
								ModelDesigner.CutPoint crNext = null;
								foreach(ModelDesigner.CutPoint cp2 in currCP.adjCutPts) {
									if(cp2 != prevCP) {
										crNext = cp2;
										break;
									}
								}
								prevCP = currCP;
								currCP = crNext;
								if(currCP == null) {
									break;
								}
							}
						}
					}
				}
				//////////////
				////handle petals/loops
				foreach(Vertex vert in ht_ilCutPoints.Keys) {
					ModelDesigner.CutPoint cpPetal = (ModelDesigner.CutPoint)ht_ilCutPoints[vert];
					// Dead-end chains that touch no junction are traced from one end. The walk
					// gives the far end a route, so a chain with two dead ends is traced once.
					if(cpPetal.adjCutPts.Count == 1 && cpPetal.cutRoutes.Count == 0) {
						ModelDesigner.CutRoute crNew = new ModelDesigner.CutRoute();
						lCutPoints.Add(crNew);
						ModelDesigner.CutPoint prevCP = cpPetal, currCP = (ModelDesigner.CutPoint)cpPetal.adjCutPts[0];
						crNew.cutPoints.Add(cpPetal);
						cpPetal.cutRoutes.Add(crNew);
						while(true) {
							crNew.cutPoints.Add(currCP);
							currCP.cutRoutes.Add(crNew);
							if(currCP.adjCutPts.Count != 2) {
								break;
							}
							ModelDesigner.CutPoint crNext = null;
							foreach(ModelDesigner.CutPoint cp2 in currCP.adjCutPts) {
								if(cp2 != prevCP) {
									crNext = cp2;
									break;
								}
							}
							prevCP = currCP;
							currCP = crNext;
							if(currCP == null) {
								break;
							}
						}
					}
				}
				//////////////
				////flag any lCutPoints3M as exposed routes so that they can get optionally closed off if the route doesn't naturally loop
				foreach(ModelDesigner.CutPoint cp in lCutPoints3M) {
					bool foundShared = false;
					foreach(Edge ed in BaseVertex.GetEdgeArray(cp.vertex)) {
						int p0 = c.ar_EdgeGeometryInfos[ed.edgeIndexInArray].polyA;
						int p1 = c.ar_EdgeGeometryInfos[ed.edgeIndexInArray].polyB;
						if(p0 < 0 || ar_CellIndexFlagForPolys[p0] < 0) {
							foundShared = true;
							break;
						} else if(p1 < 0 || ar_CellIndexFlagForPolys[p1] < 0) {
							foundShared = true;
							break;
						}
					}
					cp.generalFlag_XXX = foundShared;
				}
				/////////////////
				///trace routes on left hand and if they are short enough try to fold them up to make a valid loop in the uv space
				/////////
				//////
				{
					// Each pass merges at most one short route and then restarts. Every merge
					// removes a route, so the loop ends.
					bool stillTryingToCleanup;
					do {
						stillTryingToCleanup = false;
						foreach(ModelDesigner.CutRoute crNow in lCutPoints) {

							bool loopClosedFlag = false;
							// Only routes with fewer points than approxSeedSpacing are folded. For
							// example, with a spacing of 8, a 5-point route A..E is prepended to
							// every other route that touches E.
							if(crNow.cutPoints.Count < approxSeedSpacing) {
								ModelDesigner.CutPoint cp_start = (ModelDesigner.CutPoint)crNow.cutPoints[0];
								ModelDesigner.CutPoint cp_end = (ModelDesigner.CutPoint)crNow.cutPoints[crNow.cutPoints.Count - 1];

								// The swap puts a border-flagged end at the start, so folding
								// moves the route away from the border.
								if(cp_end.generalFlag_XXX) {
									ModelDesigner.CutPoint tmp = cp_start;
									cp_start = cp_end;
									cp_end = tmp;
								}
								ArrayList arCPLoopCurrA;
								// When the route runs the other way, a reversed copy is built
								// instead of changing the stored list.
								if(crNow.cutPoints[0] == cp_start) {
									arCPLoopCurrA = crNow.cutPoints;
								} else {
									arCPLoopCurrA = new ArrayList();
									for(int i = 0; i < crNow.cutPoints.Count; i++) {
										arCPLoopCurrA.Add(crNow.cutPoints[crNow.cutPoints.Count - 1 - i]);
									}
								}
								// Each other route at cp_end is oriented to begin at cp_end and
								// gets the short route prepended. The shared point is skipped, so
								// an E..X route becomes A..E..X.
								foreach(ModelDesigner.CutRoute crNow2 in cp_end.cutRoutes) {
									if(crNow2 != crNow) {
										ArrayList arCPLoopSecond;
										if(crNow2.cutPoints[0] == cp_end) {
											arCPLoopSecond = crNow2.cutPoints;
										} else {
											arCPLoopSecond = new ArrayList();
											for(int j = 0; j < crNow2.cutPoints.Count; j++) {
												arCPLoopSecond.Add(crNow2.cutPoints[crNow2.cutPoints.Count - 1 - j]);
											}
										}
										ArrayList arNewJoinedLoop = new ArrayList();
										foreach(object obj in arCPLoopCurrA) {
											arNewJoinedLoop.Add(obj);
										}
										for(int k = 1; k < arCPLoopSecond.Count; k++) {
											arNewJoinedLoop.Add(arCPLoopSecond[k]);
										}
										crNow2.cutPoints = arNewJoinedLoop;
										stillTryingToCleanup = true;
										loopClosedFlag = true;//the current route loop will be removed
									}
								}
								// The route is removed only if it was merged into at least one
								// other route. The break is needed because lCutPoints cannot be
								// modified during its foreach.
								if(loopClosedFlag) {
									cp_start.cutRoutes.Remove(crNow);
									cp_end.cutRoutes.Remove(crNow);
									lCutPoints.Remove(crNow);
									break;
								}
							}

							if(loopClosedFlag) {
								break;
							}
						}//going through each largely open set of routes
					} while(stillTryingToCleanup);

					///////////////////////////
					////assemble routes/COMBINE SHORTER ONES TO MAKE LONGER WHERE POSSIBLE
					////interpolate extra pieces to make valid loops in uv space
					foreach(ModelDesigner.CutRoute cr in lCutPoints) {
						ModelDesigner.CutPoint cpStart = (ModelDesigner.CutPoint)cr.cutPoints[0];
						// The start vertex is attached to the CubicPoint only when an existing
						// polygon around it belongs to no cell. This test differs from
						// generalFlag_XXX, which also counts missing polygons.
						bool needStartCloser = false;
						BaseEdge[] ar_edges = BaseVertex.GetEdgeArray(cpStart.vertex);
						for(int j = 0; j < ar_edges.Length; j++) {
							int polyA = c.ar_EdgeGeometryInfos[ar_edges[j].edgeIndexInArray].polyA;
							int polyB = c.ar_EdgeGeometryInfos[ar_edges[j].edgeIndexInArray].polyB;
							if(polyA > -1 && ar_CellIndexFlagForPolys[polyA] < 0) {
								needStartCloser = true;
								break;
							} else if(polyB > -1 && ar_CellIndexFlagForPolys[polyB] < 0) {
								needStartCloser = true;
								break;
							}
						}
						CubicPoint cpmaStart = new CubicPoint();
						if(needStartCloser) {
							cpmaStart.obj = cpStart.vertex;
						}
						cpmaStart.vPos = ModelDesigner.CutPoint.GetWorldPosition(cpStart);
						// TransformNormal ignores translation, so the frame's matrix only turns
						// the averaged normal, which is then normalised.
						cpmaStart.refSnapNormal = new ReferenceVector3(My3DUtil.NormalizeVector3(SlimDX.Vector3.TransformNormal(BaseVertex.GetAverageNormal(cpStart.vertex, false), c.frame.CombinedTransformationMatrix)));
						ModelDesigner.CutPoint cpEnd = (ModelDesigner.CutPoint)cr.cutPoints[cr.cutPoints.Count - 1];
						bool needEndCloser = false;
						ar_edges = BaseVertex.GetEdgeArray(cpEnd.vertex);
						for(int j = 0; j < ar_edges.Length; j++) {
							int polyA = c.ar_EdgeGeometryInfos[ar_edges[j].edgeIndexInArray].polyA;
							int polyB = c.ar_EdgeGeometryInfos[ar_edges[j].edgeIndexInArray].polyB;
							if(polyA > -1 && ar_CellIndexFlagForPolys[polyA] < 0) {
								needEndCloser = true;
								break;
							} else if(polyB > -1 && ar_CellIndexFlagForPolys[polyB] < 0) {
								needEndCloser = true;
								break;
							}
						}
						CubicPoint cpmaEnd = new CubicPoint();
						if(needEndCloser) {
							cpmaEnd.obj = cpEnd.vertex;
						}
						cpmaEnd.vPos = ModelDesigner.CutPoint.GetWorldPosition(cpEnd);
						cpmaEnd.refSnapNormal = new ReferenceVector3(My3DUtil.NormalizeVector3(SlimDX.Vector3.TransformNormal(BaseVertex.GetAverageNormal(cpEnd.vertex, false), c.frame.CombinedTransformationMatrix)));
						// Each route adds its own two-element list [start, end] to ar_cps.
						ArrayList zeNew = new ArrayList();
						ar_cps.Add(zeNew);
						zeNew.Add(cpmaStart);
						zeNew.Add(cpmaEnd);
					}
				}
			}
		} //end of function

		/// <summary>
		/// Grows clusters in lockstep from spread-out random vertices and reports vertices where
		/// fronts collide. Meshes with fewer than 50 vertices get zero cluster attempts and report
		/// nothing.
		/// </summary>
		public static void CreateVertexVoronoiSelection2(Component c) {
			//initial clustering index of each vertex for determining ring distributions
			int numV = c.ar_Vertexs.Length;
			int[] ar_i_initClusterFlag = new int[numV];
			int[] ar_i_activeClusterFlag = new int[numV];

			//neighbor cache
			int[][] ar_i_neighbVertIndices = new int[numV][];
			for(int i = 0; i < numV; i++) {
				Vertex vNow = (Vertex)c.ar_Vertexs[i];
				ArrayList ar_neighbV = new ArrayList();
				// Neighbours are every other vertex of any polygon around the vertex, not only
				// edge neighbours, so a quad corner's diagonal counts.
				foreach(Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vNow)) {
					foreach(Vertex vert in BasePolygon.GetVertexArray(poly)) {
						if(vert != vNow && !ar_neighbV.Contains(vert)) {
							ar_neighbV.Add(vert);
						}
					}
				}
				int[] ar_neib_i = new int[ar_neighbV.Count];
				for(int j = 0; j < ar_neighbV.Count; j++) {
					ar_neib_i[j] = ((Vertex)ar_neighbV[j]).vertexIndexInArray;
				}
				ar_i_neighbVertIndices[i] = ar_neib_i;
			}

			// The fixed seed makes starts repeat between runs. For example, 1000 vertices allow
			// (int)(1000 / 50) = 20 start attempts.
			Random rand = new Random(100);
			int numClus = (int)(numV / 50.0f);
			ArrayList ar_lClusterIndices = new ArrayList();

			for(int cnt = 0; cnt < numClus; cnt++) {
				int v_newCluster = rand.Next(numV);
				Vertex vert = (Vertex)c.ar_Vertexs[v_newCluster];
				bool aloneFlag = ar_i_initClusterFlag[v_newCluster] == 0;
				// A candidate is dropped if it or any adjacent vertex is already a cluster start.
				foreach(int k in ar_i_neighbVertIndices[v_newCluster]) {
					if(ar_i_initClusterFlag[k] > 0) {
						aloneFlag = false;
						break;
					}
				}
				if(aloneFlag) {
					ar_i_initClusterFlag[v_newCluster]++;
					ArrayList lNew = new ArrayList();
					lNew.Add(v_newCluster);
					ar_lClusterIndices.Add(lNew);
					// Each accepted start's world position is added to ModelDesigner.testPtsBold.
					ModelDesigner.testPtsBold.Add(BaseVertex.ComputeWorldPosition(vert));
				}
			}
			// ar_i_initClusterFlag holds what was reached before the current pass, and
			// ar_i_activeClusterFlag counts arrivals during it.
			ar_i_initClusterFlag.CopyTo(ar_i_activeClusterFlag, 0);

			for(; ; ) {
				bool normalExpandingIterationExists = false;
				for(int i = 0; i < ar_lClusterIndices.Count; i++) {
					ArrayList lNow = (ArrayList)ar_lClusterIndices[i];
					ArrayList lNew = new ArrayList();
					foreach(int k in lNow) {
						foreach(int j in ar_i_neighbVertIndices[k]) {
							// The gate reads the pre-pass flags, so two clusters reaching the same
							// vertex in one pass both increment its count. The vertex then ends
							// above 1.
							if(ar_i_initClusterFlag[j] == 0 && !lNew.Contains(j)) {//same original cluster so ok to go
								ar_i_activeClusterFlag[j]++;
								lNew.Add(j);
								normalExpandingIterationExists = true;
							}
						}
					}
					ar_lClusterIndices[i] = lNew;
				}
				if(!normalExpandingIterationExists) {
					break;
				}
				// Committing the counts after the whole pass closes newly reached vertices. Every
				// pass that expands closes at least one vertex, so the loop ends.
				ar_i_activeClusterFlag.CopyTo(ar_i_initClusterFlag, 0);
			}
			for(int i = 0; i < numV; i++) {
				// A count above 1 marks a meeting point of two or more clusters. Its world
				// position is added to ModelDesigner.testPts.
				if(ar_i_activeClusterFlag[i] > 1) {//some intersecting clusters
					Vertex vert = (Vertex)c.ar_Vertexs[i];
					ModelDesigner.testPts.Add(BaseVertex.ComputeWorldPosition(vert));
				}
			}
		}
	}
}
