/*
 * Rearranges mesh topology around the vertices of a chamfer unit so that each one ends up joined
 * to a chosen nearby vertex across its polygon fan. GetVertexEdgeRearrangeInfo looks at a vertex
 * with exactly two selected edges and walks the polygons around it from one selected edge toward
 * the other. It picks a target vertex in the polygons it crosses and collects the edges it passes.
 * The two rearrange methods then draw new edges to those targets with
 * Util.CreateAnEdgeBtwTwoVertices and delete a trimmed share of the collected edges.
 * RemoveBlockingEdges and CreateConnectionLines make further passes over the same vertices.
 * Polygon and vertex generalFlag values serve as scratch marks that are set and then cleared
 * within one method, and elapsed milliseconds are added to shared timing counters.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SlimDX;
using LanlaNor;
using LanlaNor.AnimationDesign;


namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp	
	{
	private partial class ChamferUnit
	{
		/// <summary>
		/// Works in four phases: it gathers target info for every vertex, counts the sides that
		/// need a new edge, creates those edges, then cuts the collected edges. It returns true if
		/// any edge was created or any removal succeeded. A side counts as connected as soon as a
		/// common polygon is found, whatever the split produced. Removal goes straight through
		/// Util.RemoveClosedEdge after reserving four slots per edge.
		/// </summary>
		private bool RearrangeVertexEdges2()
		{	
			DateTime tStart = DateTime.Now;

			bool result = false;
			// Shared across all vertices: GetVertexEdgeRearrangeInfo appends the edges crossed on
			// side A or side B, so each list holds the vertices' edges in vertex order.
			ArrayList ar_AddA = new ArrayList();
			ArrayList ar_AddB = new ArrayList();

			// These per-vertex arrays run parallel to vertices and are filled before any edge is
			// created. Counting and creation therefore both use the topology as it was before this
			// method changed it.
			BaseVertex[] ar_VertA = new BaseVertex[vertices.Count];
			BaseVertex[] ar_VertB = new BaseVertex[vertices.Count];

			bool[] ar_ExistA = new bool[vertices.Count];
			bool[] ar_ExistB = new bool[vertices.Count];

			for (int i = 0; i < vertices.Count; i++)
			{
				BaseVertex vert = (BaseVertex)vertices[i];

				BaseVertex edgeVertA = null, edgeVertB = null;
				bool edgeAExisting = false, edgeBExisting = false;
				GetVertexEdgeRearrangeInfo(i, vert, ar_AddA, ar_AddB, out edgeAExisting, out edgeBExisting, out edgeVertA, out edgeVertB);
				
				ar_VertA[i] = edgeVertA;
				ar_VertB[i] = edgeVertB;
				ar_ExistA[i] = edgeAExisting;
				ar_ExistB[i] = edgeBExisting;				
			}
		
			//Count
			int countCA = 0;
			int countCB = 0;

			// The C counters tally sides whose target is already joined to the vertex, and the A
			// counters tally sides that need a new edge; a side with a null target counts in
			// neither.
			int countAA = 0;
			int countAB = 0;
		
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex vertA = (Vertex)ar_VertA[i];
				Vertex vertB = (Vertex)ar_VertB[i];

				bool edgeAExisting = ar_ExistA[i];
				bool edgeBExisting = ar_ExistB[i];

				if (edgeAExisting )
					countCA ++;
				else if (vertA != null)
					countAA ++;

				if (edgeBExisting )
					countCB ++;
				else if (vertB != null)
					countAB ++;
			}



			// When every target is null or already connected, nothing is allocated or created and
			// the method goes straight to cutting.
			if (countAA > 0 || countAB > 0)
			{
				int countLines = countAA + countAB;
				int countVert = 2 * countLines;

				// Room is reserved before any split, because allocation can move the component's
				// arrays. Example: countAA 2 and countAB 1 give countLines 3 and countVert 6, so
				// the call is (0, 6, 12).
				component.AllocateNewGeometryInMemory(0, 2 * countLines, 2 * countVert);
			
				for (int i = 0; i < vertices.Count; i++)
				{
					Vertex vert = (Vertex)vertices[i];
					// This edge list is taken once per vertex, before the A edge is added, so the
					// B check below sees vert's edges as they were before that.
					BaseEdge[] edges = BaseVertex.GetEdgeArray(vert);


					Vertex vertA = (Vertex)ar_VertA[i];
					Vertex vertB = (Vertex)ar_VertB[i];

					bool edgeAExisting = ar_ExistA[i];
					bool edgeBExisting = ar_ExistB[i];


					if ((!edgeAExisting) && vertA != null)
					{
						// Shows a message box if vertA is already the other end of one of vert's
						// edges; GetVertexEdgeRearrangeInfo normally marks that case as existing.
						foreach(Edge edge in edges)
						{
							if (BaseEdge.GetVertA(edge) == vertA ||
								BaseEdge.GetVertB(edge) == vertA)
							{
								MessageBox.Show("aa");
							}
						}
						// A new edge can only be drawn inside a polygon holding both vertices;
						// without one, this side is skipped and its counters stay unchanged.
						BasePolygon polyF = BaseVertex.GetCommonPolygon(vertA, vert);
						if (polyF != null)
						{
							result = true;
							// Counting the side as connected here lowers how many collected edges
							// are kept by the trimming below.
							countCA ++;

							Edge edge;
							Edge edgeToReplace;
							Vertex centerVert;		
							Polygon poly0, poly1, poly2;
							// Splits polyF by an edge from vertA to vert; poly1 and poly2 are read
							// afterwards as the two halves.
							Util.CreateAnEdgeBtwTwoVertices(component, (Polygon)polyF, vertA, vert, false,
								out edge, out edgeToReplace, out centerVert, out poly0, out poly1, out poly2);

							if (component.ar_PolyVertexInfos[poly1.polyIndexInArray].numVertexs_XXX == 0 ||
								component.ar_PolyVertexInfos[poly2.polyIndexInArray].numVertexs_XXX == 0)
								MessageBox.Show("AA");
						}
					}
				
					if ((!edgeBExisting) && vertB != null)
					{
						foreach(Edge edge in edges)
						{
							if (BaseEdge.GetVertA(edge) == vertB ||
								BaseEdge.GetVertB(edge) == vertB)
							{
								MessageBox.Show("bb");
							}
						}
						// Side B repeats the side A steps with vertB. Its common polygon is looked
						// up after the A split, so it reflects any polygon that split produced.
						BasePolygon polyF = BaseVertex.GetCommonPolygon(vertB, vert);
						if (polyF != null)
						{
							result = true;
							countCB ++;
							Edge edge;
							Edge edgeToReplace;
							Vertex centerVert;		
							Polygon poly0, poly1, poly2;
							Util.CreateAnEdgeBtwTwoVertices(component, (Polygon)polyF, vertB, vert, false,
								out edge, out edgeToReplace, out centerVert, out poly0, out poly1, out poly2);
							if (component.ar_PolyVertexInfos[poly1.polyIndexInArray].numVertexs_XXX == 0 ||
								component.ar_PolyVertexInfos[poly2.polyIndexInArray].numVertexs_XXX == 0)
								MessageBox.Show("BB");
							
							if (poly1 != null && poly2 != null)
							{
								result = true;
							}
						}
					}
				}
			}

			// Gathers the edges to delete from both sides, taking a leading part of ar_AddA and
			// then of ar_AddB.
			ArrayList edges_TO_be_Cut = new ArrayList();

		
			int addCountA = ar_AddA.Count;
			// Trimming keeps the last collected edges: with no connected A side the last two stay,
			// with exactly one the last one stays, and with two or more all are cut. Example: five
			// edges and countCA 1 cut the first four. With countCA 0 and fewer than two edges,
			// addCountA is zero or negative and nothing is added.
			if (countCA == 0)
			{
				addCountA -= 2;
			}
			else if (countCA == 1)
			{
				addCountA --;
			}

			for(int i = 0; i < addCountA; i++)
			{
				edges_TO_be_Cut.Add(ar_AddA[i]);
			}


			int addCountB = ar_AddB.Count;
			if (countCB == 0)
			{
				addCountB -= 2;
			}
			else if (countCB == 1)
			{
				addCountB --;
			}

			for(int i = 0; i < addCountB; i++)
			{
				edges_TO_be_Cut.Add(ar_AddB[i]);
			}


			if (edges_TO_be_Cut.Count > 0)
			{
				//CAREFUL!!!!! This will also move/rename/redim ar_Polys and 
				//ar_PolyVertexInfos arrays. Specifically it will insert additional space 
				//for edgesToBeCut.Count(2) * 4 = 8. In the lines below, counts sholud be done
				//BEFORE Removing Edges.
				//================================================
				int countA = 0;
				foreach (Edge edge in component.ar_Edges)
				{
					if (edge != null)
					{
						if (edge.selected)
							countA ++;
					}
				}

				// Reserves four slots per edge to cut before the first removal, as the note above
				// requires.
				component.AllocateNewGeometryInMemory(0, 0, 4 * edges_TO_be_Cut.Count);								


			
				foreach (Edge edge in edges_TO_be_Cut)
				{
					// An edge is checked for still being in the component, since the removals
					// earlier in this loop change the mesh.
					if (BaseEdge.ContainedInComponent(edge))
					{
						ArrayList polysToBeRemoved;
						ArrayList edgesToBeRemoved;
						bool isClosedVert;  //not used here, just declare to make compiler happy
						Polygon centerPol;

						// Any successful removal sets result; a failed one leaves it as it was.
						if (Util.RemoveClosedEdge(component, edge, 
							false, out polysToBeRemoved, out edgesToBeRemoved, 
							out isClosedVert, out centerPol) == true)

							result = true;
					}
				}
			}

			TimeSpan ts = DateTime.Now - tStart;
			// Elapsed time is truncated to whole milliseconds and added to RearTime, which both
			// rearrange methods share.
			RearTime += (int)ts.TotalMilliseconds;

			return result;
		}
		/// <summary>
		/// Follows the same phases as RearrangeVertexEdges2, with three differences. A target equal
		/// to the vertex itself is skipped. A side counts as newly connected only when the split
		/// returns both halves. Deletion is handed to RemoveEdges, with no allocation made here.
		/// </summary>
		private bool RearrangeVertexEdges(int count)
		{	
			DateTime tStart = DateTime.Now;

			bool result = false;
			ArrayList ar_AddA = new ArrayList();
			ArrayList ar_AddB = new ArrayList();

			BaseVertex[] ar_VertA = new BaseVertex[vertices.Count];
			BaseVertex[] ar_VertB = new BaseVertex[vertices.Count];

			bool[] ar_ExistA = new bool[vertices.Count];
			bool[] ar_ExistB = new bool[vertices.Count];

			for (int i = 0; i < vertices.Count; i++)
			{
				BaseVertex vert = (BaseVertex)vertices[i];

				BaseVertex edgeVertA = null, edgeVertB = null;
				bool edgeAExisting = false, edgeBExisting = false;
				GetVertexEdgeRearrangeInfo(i, vert, ar_AddA, ar_AddB, out edgeAExisting, out edgeBExisting, out edgeVertA, out edgeVertB);
				
				ar_VertA[i] = edgeVertA;
				ar_VertB[i] = edgeVertB;
				ar_ExistA[i] = edgeAExisting;
				ar_ExistB[i] = edgeBExisting;				
			}
		
			//Count
			int countCA = 0;
			int countCB = 0;

			int countAA = 0;
			int countAB = 0;
		
			for (int i = 0; i < vertices.Count; i++)
			{
				Vertex vertA = (Vertex)ar_VertA[i];
				Vertex vertB = (Vertex)ar_VertB[i];

				bool edgeAExisting = ar_ExistA[i];
				bool edgeBExisting = ar_ExistB[i];

				if (edgeAExisting )
					countCA ++;
				else if (vertA != null)
					countAA ++;

				if (edgeBExisting )
					countCB ++;
				else if (vertB != null)
					countAB ++;
			}



			if (countAA > 0 || countAB > 0)
			{
				int countLines = countAA + countAB;
				int countVert = 2 * countLines;

				component.AllocateNewGeometryInMemory(0, 2 * countLines, 2 * countVert);
			
				for (int i = 0; i < vertices.Count; i++)
				{
					Vertex vert = (Vertex)vertices[i];
					BaseEdge[] edges = BaseVertex.GetEdgeArray(vert);


					Vertex vertA = (Vertex)ar_VertA[i];
					Vertex vertB = (Vertex)ar_VertB[i];

					bool edgeAExisting = ar_ExistA[i];
					bool edgeBExisting = ar_ExistB[i];


					// Excludes vert itself as a target, because an edge cannot run from a vertex
					// to itself.
					if ((!edgeAExisting) && vertA != null && vertA != vert)
					{
						BasePolygon polyF = BaseVertex.GetCommonPolygon(vertA, vert);
						if (polyF != null)
						{
							Edge edge;
							Edge edgeToReplace;
							Vertex centerVert;		
							Polygon poly0, poly1, poly2;
							Util.CreateAnEdgeBtwTwoVertices(component, (Polygon)polyF, vertA, vert, false,
								out edge, out edgeToReplace, out centerVert, out poly0, out poly1, out poly2);
							
							// countCA rises only for a real split, so a failed split still lets
							// the trimming below keep the extra collected edges.
							if (poly1 != null && poly2 != null)
							{
								result = true;
								countCA ++;
							}
						}
					}
				
					if ((!edgeBExisting) && vertB != null && vertB != vert)
					{
						BasePolygon polyF = BaseVertex.GetCommonPolygon(vertB, vert);
						if (polyF != null)
						{
							Edge edge;
							Edge edgeToReplace;
							Vertex centerVert;		
							Polygon poly0, poly1, poly2;
							Util.CreateAnEdgeBtwTwoVertices(component, (Polygon)polyF, vertB, vert, false,
								out edge, out edgeToReplace, out centerVert, out poly0, out poly1, out poly2);
							
							if (poly1 != null && poly2 != null)
							{
								result = true;
								countCB ++;
							}
						}
					}
				}
			}

			ArrayList edges_TO_be_Cut = new ArrayList();

		
			// This uses the same trimming rule as RearrangeVertexEdges2: with zero connected sides
			// the last two edges are kept, and with one the last edge is kept.
			int addCountA = ar_AddA.Count;
			if (countCA == 0)
			{
				addCountA -= 2;
			}
			else if (countCA == 1)
			{
				addCountA --;
			}

			for(int i = 0; i < addCountA; i++)
			{
				edges_TO_be_Cut.Add(ar_AddA[i]);
			}


			int addCountB = ar_AddB.Count;
			if (countCB == 0)
			{
				addCountB -= 2;
			}
			else if (countCB == 1)
			{
				addCountB --;
			}

			for(int i = 0; i < addCountB; i++)
			{
				edges_TO_be_Cut.Add(ar_AddB[i]);
			}


			if (edges_TO_be_Cut.Count > 0)
			{
				int countA = 0;
				foreach (Edge edge in component.ar_Edges)
				{
					if (edge != null)
					{
						if (edge.selected)
							countA ++;
					}
				}

				// The result becomes true when RemoveEdges reports true; otherwise it keeps
				// whatever edge creation set.
				if (RemoveEdges(edges_TO_be_Cut))
					result = true;
			}

			TimeSpan ts = DateTime.Now - tStart;
			RearTime += (int)ts.TotalMilliseconds;

			return result;
		}

		/// <summary>
		/// Finds, for one vertex, the target vertex on each side of its selected edges. It also
		/// works out whether the vertex is already joined to that target and which crossed edges
		/// should go. Targets are set only when the vertex has exactly two selected edges and the
		/// first one has polygons on both sides. Crossed edges are appended to the caller's lists,
		/// except an edge that already joins the vertex to its target.
		/// </summary>
		private void GetVertexEdgeRearrangeInfo(int ti, BaseVertex vert, 
				ArrayList edgesToRemoveA, ArrayList edgesToRemoveB,
				out bool edgeAExisting, out bool edgeBExisting,
				out BaseVertex edgeVertA, out BaseVertex edgeVertB)
		{
			edgeAExisting = false;
			edgeBExisting = false;
			edgeVertA = null;
			edgeVertB = null;

			ArrayList listAA = null;
			ArrayList listAB = null;
		
			BaseComponent comp = vert.component;

			//Find out the two adjacement edges
			BaseEdge edgeB = null;
			BaseEdge edgeA = null;
			BaseEdge[] edges = BaseVertex.GetEdgeArray(vert);

			// Takes the first two selected edges, and a third resets both to null. Example: zero
			// or one selected edge leaves edgeB null, and three or more clear both, so no targets
			// are set.
			foreach(Edge edge in edges)
			{
				if (edge.selected)
				{
					if (edgeA == null)
						edgeA = edge;
					else if (edgeB == null)
						edgeB = edge;
					else
					{
						edgeA = edgeB = null;
						break;
					}
				}
			}

			if (edgeA != null && edgeB != null)
			{
				BasePolygon polyA = BaseEdge.GetPolyA(edgeA);
				BasePolygon polyB = BaseEdge.GetPolyB(edgeA);

				// A border edgeA, with a null polygon on either side, yields no targets on either
				// side.
				if (polyA != null && polyB != null)
				{
					//By curving around the vertex through the two adjacen faces,
					//if we can meet edgeB before meet any non-selected edges, the 
					//three edges represents a 'T'.
					//If we can reach a face at the end, this is a bad situation, we
					//should consider it as a 'T'.

					for (int i = 0; i < 2; i++)
					{
						// Pass 0 starts through polyA and fills the side A outputs, and pass 1
						// starts through polyB for side B.
						BasePolygon poly0 = (i == 0) ? polyA : polyB  ;

						BaseEdge edgeC = edgeA;
						BasePolygon polygon = poly0;
		
						ArrayList ar_Edges = new ArrayList();
						ArrayList ar_Polys = new ArrayList();

						bool found = false;
						
						while (true)
						{	

							// A null polygon means the walk crossed a border edge, so it stops
							// without reaching edgeB.
							if (polygon == null)
								break;//reach a face

							// Each polygon visited is recorded, because the target vertex is
							// searched only among these polygons.
							ar_Polys.Add(polygon);//This is for a very special border case, see above comments

							BaseEdge nextEdge = null;
							BasePolygon nextPoly = null;
							// Steps to another edge of vert that borders the current polygon, and
							// the other polygon of that edge becomes the next one.
							foreach(BaseEdge ed in edges)
							{
								if (ed != edgeC)
								{
									BasePolygon polA = BaseEdge.GetPolyA(ed);
									BasePolygon polB = BaseEdge.GetPolyB(ed);

									if (polA == polygon)
									{
										nextEdge = ed;
										nextPoly = polB;
										break;
									}
									else if (polB == polygon)
									{
										nextEdge = ed;
										nextPoly = polA;
										break;
									}
								}
							}

							// Stops with no next edge or after circling back to edgeA without
							// meeting edgeB.
							if (nextEdge == null || nextEdge == edgeA)
								break;

							if (nextEdge == edgeB)
							{
								found = true;
								break;
							}

							// Only edges strictly between edgeA and edgeB are collected; neither
							// selected edge is ever listed.
							ar_Edges.Add(nextEdge);
							edgeC = nextEdge;
							polygon = nextPoly;
						}


						// A walk that stopped inside its first polygon without crossing an edge is
						// still treated as found, so that single polygon is searched for a target.
						if (found == false && ar_Edges.Count == 0 && ar_Polys.Count == 1)																
							found = true;

						if (found == true)
						{
							BaseVertex commonVertex = null;
							ReferenceVector3 commonBorderDirVector = null;

							// vertC and vertD are the far ends of edgeA and edgeB.
							BaseVertex vertC = (BaseEdge.GetVertA(edgeA) != vert) ? BaseEdge.GetVertA(edgeA) : BaseEdge.GetVertB(edgeA);
							BaseVertex vertD = (BaseEdge.GetVertA(edgeB) != vert) ? BaseEdge.GetVertA(edgeB) : BaseEdge.GetVertB(edgeB);
							
							Vector3 edgeDirVectorE = My3DUtil.NormalizeVector3((component.ar_VertexGeometryInfos[vertC.vertexIndexInArray].vPos_XXX) - (component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX));
							Vector3 edgeDirVectorF = My3DUtil.NormalizeVector3((component.ar_VertexGeometryInfos[vertD.vertexIndexInArray].vPos_XXX) - (component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX));
							
							// The difference of the two unit edge directions is zero when both
							// edges point the same way. Example: E (1,0,0) and F (0,1,0) give
							// (1,-1,0).
							commonBorderDirVector = new ReferenceVector3(edgeDirVectorE - edgeDirVectorF);
						
							if (commonBorderDirVector != null && commonBorderDirVector.v != Vector3.Zero)
							{
								// The first pass flags every vertex of the walked polygons. The
								// second pass clears each flag on first sight, so a vertex shared
								// by several polygons is weighed once and no flag is left set.
								foreach(BasePolygon poly in ar_Polys)
								{
									// Polygon vertex indices are read from vertex0 to vertex3,
									// then from vertexsExtended starting at index four.
									for (int ii = 0; ii < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX ; ii++)
									{	
										int verti;
										switch (ii)
										{
											case  0: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0; break;
											case  1: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1; break;
											case  2: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2; break;
											case  3: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3; break;
											default: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[ii-4]; break;
										}
										component.ar_Vertexs[verti].generalFlag = true;
									}
								}

								Vector3 normalToCut = commonBorderDirVector.v;
	
								// This holds the smallest absolute dot product seen, so the winner
								// is the weight-0 vertex whose direction is closest to
								// perpendicular to normalToCut. normalToCut is not normalized, but
								// that scales every candidate alike and leaves the choice
								// unchanged. With no weight-0 vertex, commonVertex stays null.
								float maxCosValue = float.MaxValue;
								foreach (BasePolygon poly in ar_Polys)
								{
									for (int ii = 0; ii < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX ; ii++)
									{
										int verti;
										switch (ii)
										{
											case  0: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0; break;
											case  1: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1; break;
											case  2: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2; break;
											case  3: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3; break;
											default: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[ii - 4]; break;
										}
										if (component.ar_Vertexs[verti].generalFlag)
										{
											component.ar_Vertexs[verti].generalFlag = false;
											if (((Vertex)component.ar_Vertexs[verti]).weight == 0)
											{
												Vector3 dirVect = My3DUtil.NormalizeVector3(comp.ar_VertexGeometryInfos[verti].vPos_XXX - (comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX));
												float curAngle = Math.Abs(Vector3.Dot(dirVect, normalToCut));											

												if (maxCosValue > curAngle)
												{
													maxCosValue = curAngle;
													commonVertex = component.ar_Vertexs[verti];
												}
											}
										}
									}
								}
							}
							else
							{
								// If the direction difference is zero, the nearest weight-0 vertex
								// by straight distance is chosen instead, using the same
								// flag-and-clear pattern.
								foreach(BasePolygon poly in ar_Polys)
								{
									for (int ii = 0; ii < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX ; ii++)
									{	
										int verti;
										switch (ii)
										{
											case  0: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0; break;
											case  1: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1; break;
											case  2: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2; break;
											case  3: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3; break;
											default: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[ii-4]; break;
										}
										component.ar_Vertexs[verti].generalFlag = true;
									}
								}

								float distance = float.MaxValue;

								foreach (BasePolygon poly in ar_Polys)
								{
									for (int ii = 0; ii < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX ; ii++)
									{
										int verti;
										switch (ii)
										{
											case  0: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0; break;
											case  1: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1; break;
											case  2: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2; break;
											case  3: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3; break;
											default: verti = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[ii - 4]; break;
										}
										if (component.ar_Vertexs[verti].generalFlag)
										{
											component.ar_Vertexs[verti].generalFlag = false;
											if (((Vertex)component.ar_Vertexs[verti]).weight == 0)
											{
												float curDist = (comp.ar_VertexGeometryInfos[verti].vPos_XXX - (comp.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX)).Length();

												if (distance > curDist)
												{
													distance = curDist;
													commonVertex = component.ar_Vertexs[verti];
												}
											}
										}
									}
								}
							}

							// The crossed-edge list is kept only when the walk counted as found;
							// otherwise this side's target stays null.
							if (i == 0)
							{
								edgeVertA = commonVertex;
								listAA = ar_Edges;
							}
							else
							{
								edgeVertB = commonVertex;
								listAB = ar_Edges;
							}
						}
					}
				}
			}

			// Collected edges that already join vert to the target mark the side existing and are
			// not queued for removal. Failing that, any of vert's own edges ending at the target
			// also marks it existing.
			if (edgeVertA != null)
			{
				foreach (Edge edge in listAA)
				{
					BaseVertex a= BaseEdge.GetVertA(edge);
					BaseVertex b = BaseEdge.GetVertB(edge);
					if ((a == vert && b == edgeVertA) || (b == vert && a == edgeVertA))
					{
						edgeAExisting = true;
						continue;
					}
				
					edgesToRemoveA.Add(edge);
				}

				if(edgeAExisting == false)
				{
					foreach (Edge edge in edges)
					{
						if (BaseEdge.GetVertA(edge) == edgeVertA || (BaseEdge.GetVertB(edge) == edgeVertA))
						{
							edgeAExisting = true;
							break;
						}
					}
				}
			}

			if (edgeVertB != null)
			{
				foreach (Edge edge in listAB)
				{
					BaseVertex a = BaseEdge.GetVertA(edge);
					BaseVertex b = BaseEdge.GetVertB(edge);
					if ((a == vert && b == edgeVertB) || (b == vert && a == edgeVertB))
					{
						edgeBExisting = true;
						continue;
					}
				
					edgesToRemoveB.Add(edge);
				}

				// When both sides pick the same target, side B is marked existing so that only one
				// new edge is drawn to it.
				if (edgeVertA == edgeVertB)
					edgeBExisting = true;

				if(edgeBExisting == false)
				{
					foreach (Edge edge in edges)
					{
						if (BaseEdge.GetVertA(edge) == edgeVertB || (BaseEdge.GetVertB(edge) == edgeVertB))
						{
							edgeBExisting = true;
							break;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Collects every unselected edge of each vertex whose other end has weight 1, then removes
		/// those edges with Util.RemoveClosedEdge. It returns true only if at least one removal
		/// succeeded, and both return paths add their elapsed time to RemoveBlockTime.
		/// </summary>
		private bool RemoveBlockingEdges()
		{		
			DateTime tStart = DateTime.Now;

			ArrayList edges_TO_be_Cut = new ArrayList();
			//initial removal,date:2004-04-24
			foreach (Vertex vert in vertices)
			{
				// Vertex edge indices are read from edge0 to edge7, then from edgesExtended
				// starting at index eight.
				for (int ii = 0; ii < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges ; ii++)
				{	
					int edgei;
					switch (ii)
					{
						case  0: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0; break;
						case  1: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1; break;
						case  2: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2; break;
						case  3: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3; break;
						case  4: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4; break;
						case  5: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5; break;
						case  6: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6; break;
						case  7: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7; break;
						default: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[ii-8]; break;
					}

					if (component.ar_Edges[edgei].selected == false)
					{
						int vertA = component.ar_EdgeGeometryInfos[edgei].vertA;
						int vertB = component.ar_EdgeGeometryInfos[edgei].vertB;
						
						int otherVert;
						// Whichever end is not this vertex is the other end; a loop edge with both
						// ends here would pick vertB.
						if (vertA != vert.vertexIndexInArray)
							otherVert = vertA;
						else
							otherVert = vertB;

						if (((Vertex)component.ar_Vertexs[otherVert]).weight == 1)
						{
							edges_TO_be_Cut.Add(component.ar_Edges[edgei]);
						}
					}
				}
			}

			if (edges_TO_be_Cut.Count > 0)
			{		
				//CAREFUL!!!!! This will also move/rename/redim ar_Polys and 
				//ar_PolyVertexInfos arrays. Specifically it will insert additional space 
				//for edgesToBeCut.Count(2) * 4 = 8. In the lines below, counts sholud be done
				//BEFORE Removing Edges.
			
				component.AllocateNewGeometryInMemory(0, 0, 4 * edges_TO_be_Cut.Count);			

				// Room is reserved before this point, so removals can run back to back; result
				// records whether any of them succeeded.
				bool result = false;
				foreach (Edge edge in edges_TO_be_Cut)
				{
					if (BaseEdge.ContainedInComponent(edge))
					{
						ArrayList polysToBeRemoved;
						ArrayList edgesToBeRemoved;
						bool isClosedVert;  //not used here, just declare to make compiler happy
						Polygon centerPol;

						if (Util.RemoveClosedEdge(component, edge, 
							false, out polysToBeRemoved, out edgesToBeRemoved, 
							out isClosedVert, out centerPol) == true)

							result = true;
					}
				}
				if (result)
				{
					TimeSpan ts2 = DateTime.Now - tStart;
					RemoveBlockTime += (int)ts2.TotalMilliseconds;					
					return true;
				}
			}
			
			TimeSpan ts = DateTime.Now - tStart;
			RemoveBlockTime += (int)ts.TotalMilliseconds;

			return false;
		}
	
		/// <summary>
		/// Lists each polygon that touches an edge of the vertices once, and precounts the
		/// connection lines for all of them so memory is reserved in a single call. It then runs
		/// the per-polygon CreateConnectionLines overload on each polygon and returns true if any
		/// call did.
		/// </summary>
		private bool CreateConnectionLines()
		{
			DateTime tStart = DateTime.Now;

			bool result = false;
			ArrayList polys = new ArrayList();

			foreach (Vertex vert in vertices)
			{
				for (int ii = 0; ii < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges ; ii++)
				{	
					int edgei;
					switch (ii)
					{
						case  0: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0; break;
						case  1: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1; break;
						case  2: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2; break;
						case  3: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3; break;
						case  4: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4; break;
						case  5: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5; break;
						case  6: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6; break;
						case  7: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7; break;
						default: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[ii-8]; break;
					}					
					int polyA = component.ar_EdgeGeometryInfos[edgei].polyA;
					int polyB = component.ar_EdgeGeometryInfos[edgei].polyB;

					// A polygon index of -1 means that side of the edge has no polygon.
					if (polyA > -1)
						component.ar_Polys[polyA].generalFlag = true;
					if (polyB > -1)
						component.ar_Polys[polyB].generalFlag = true;
				}
			}


			// The first sighting of a flagged polygon adds it and clears its flag, so each polygon
			// is listed once and all flags end cleared.
			foreach (Vertex vert in vertices)
			{
				for (int ii = 0; ii < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges ; ii++)
				{	
					int edgei;
					switch (ii)
					{
						case  0: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0; break;
						case  1: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1; break;
						case  2: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2; break;
						case  3: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3; break;
						case  4: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4; break;
						case  5: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5; break;
						case  6: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6; break;
						case  7: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7; break;
						default: edgei = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[ii-8]; break;
					}					
					int polyA = component.ar_EdgeGeometryInfos[edgei].polyA;
					int polyB = component.ar_EdgeGeometryInfos[edgei].polyB;

					if (polyA > -1)
					{
						if (component.ar_Polys[polyA].generalFlag == true)
						{
							polys.Add(component.ar_Polys[polyA]);						
						}
						component.ar_Polys[polyA].generalFlag = false;
					}

					if (polyB > -1)
					{
						if (component.ar_Polys[polyB].generalFlag == true)
						{
							polys.Add(component.ar_Polys[polyB]);
						}
						component.ar_Polys[polyB].generalFlag = false;
					}
				}
			}

			int countLine = 0;
			int countVert = 0;
			foreach(Polygon poly in polys)
			{
				bool[] ar_FlagsA;
				bool[] ar_FlagsB;
				bool[] ar_FlagsC;
				bool[] ar_FlagsD;
				GetConnectionLinesInfo(poly, out ar_FlagsA, out ar_FlagsB, out ar_FlagsC, out ar_FlagsD);

				int countA = 0;
				int countB = 0;
				for (int i = 0; i < ar_FlagsA.Length; i++)
				{
					if (ar_FlagsB[i])
						countA ++;
					
					if (ar_FlagsD[i])
						countB ++;
				}
				// This equals the larger of the two counts. Example: countA 2 and countB 3 give 2
				// + 3 - 2 = 3 lines and 6 vertices.
				int maxCount = Math.Min(countA, countB) + Math.Max(countA, countB) - Math.Min(countA, countB);
				
				countLine += maxCount;				
				countVert += 2 * maxCount;
			}
			
			// Allocation runs even when the totals are zero, and it must come before the
			// per-polygon calls because they add geometry.
			component.AllocateNewGeometryInMemory(0, 2 * countLine, 2 * countVert);

			foreach(Polygon poly in polys)
			{
				if (CreateConnectionLines(poly))
					result = true;
			}

			TimeSpan ts = DateTime.Now - tStart;
			ConnectLineTime += (int)ts.TotalMilliseconds;

			return result;
		}
	}
}
}
