/*
 * Clears the camera-facing flags of polygons, vertices and edges in the component's per-target
 * tables, driven by per-triangle flags already stored in that target's front-facing table. The
 * single method first picks one of four table sets by presentTargetIndex. It then walks
 * polysToSetCameraFacingStatus, either in a plain loop or across Parallel.ForEach ranges, casting
 * each entry to InstancePolygon or Polygon according to characterHolder.isInstance. Each visible
 * polygon is treated as a fan of triangles from its first vertex, and every flagged triangle
 * clears the polygon entry, its three vertex entries and the outline edges it owns.
 * RenderThreadActionDone is raised at the end as the completion signal.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Media.Media3D;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	// Component
	public partial class Component : BaseComponent
	{
		//
		// other Component class functions
		//
		private partial class ElementCullSetter
		{
			/// <summary>
			/// Clears the polygon, vertex and edge camera-facing entries for every triangle of a
			/// visible polygon whose flag in the current target's front-facing table is true. It
			/// only ever writes false. Entries for hidden polygons, or for triangles whose flag is
			/// false, keep whatever the tables already held, so the caller has to fill the tables
			/// before this runs.
			/// </summary>
			private void SetCameraFacingStatusFromFaceFacings()
			{
				// With an empty list no table is touched, but the done flag at the end is still
				// raised.
				if (this.polysToSetCameraFacingStatus.Length > 0)
				{
					// This decides how every entry of polysToSetCameraFacingStatus is cast below.
					// An element of the other type throws InvalidCastException.
					bool isInstance = this.component.characterHolder.isInstance;

					// Any presentTargetIndex other than 1, 2 or 3, including negative values,
					// falls back to table set 0. The same rule picks each of the table sets below.
					BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = this.component.ar_BasePolygonFrontFacingInfos0;
					// With presentTargetIndex 2, every array below comes from its field ending in
					// 2. With 5 or -1, each comes from the field ending in 0. The arrays are
					// reference types, so the stores below land directly in the component's
					// tables.
					if (this.presentTargetIndex == 1)
					{
						ar_BasePolygonFrontFacingInfos = this.component.ar_BasePolygonFrontFacingInfos1;
					}
					else if (this.presentTargetIndex == 2)
					{
						ar_BasePolygonFrontFacingInfos = this.component.ar_BasePolygonFrontFacingInfos2;
					}
					else if (this.presentTargetIndex == 3)
					{
						ar_BasePolygonFrontFacingInfos = this.component.ar_BasePolygonFrontFacingInfos3;
					}
					BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = this.component.ar_BasePolygonBackFacingInfos0;
					if (this.presentTargetIndex == 1)
					{
						ar_BasePolygonBackFacingInfos = this.component.ar_BasePolygonBackFacingInfos1;
					}
					else if (this.presentTargetIndex == 2)
					{
						ar_BasePolygonBackFacingInfos = this.component.ar_BasePolygonBackFacingInfos2;
					}
					else if (this.presentTargetIndex == 3)
					{
						ar_BasePolygonBackFacingInfos = this.component.ar_BasePolygonBackFacingInfos3;
					}
					// The vertex and edge tables are indexed by the component-wide vertex and edge
					// numbers stored in the per-polygon infos. A vertex or edge shared by
					// neighbouring polygons is therefore the same entry and may be cleared more
					// than once.
					bool[] ar_VertexCameraFacingInfos = this.component.ar_VertexCameraFacingInfos0;
					if (this.presentTargetIndex == 1)
					{
						ar_VertexCameraFacingInfos = this.component.ar_VertexCameraFacingInfos1;
					}
					else if (this.presentTargetIndex == 2)
					{
						ar_VertexCameraFacingInfos = this.component.ar_VertexCameraFacingInfos2;
					}
					else if (this.presentTargetIndex == 3)
					{
						ar_VertexCameraFacingInfos = this.component.ar_VertexCameraFacingInfos3;
					}
					bool[] ar_EdgeCameraFacingInfos = this.component.ar_EdgeCameraFacingInfos0;
					if (this.presentTargetIndex == 1)
					{
						ar_EdgeCameraFacingInfos = this.component.ar_EdgeCameraFacingInfos1;
					}
					else if (this.presentTargetIndex == 2)
					{
						ar_EdgeCameraFacingInfos = this.component.ar_EdgeCameraFacingInfos2;
					}
					else if (this.presentTargetIndex == 3)
					{
						ar_EdgeCameraFacingInfos = this.component.ar_EdgeCameraFacingInfos3;
					}
					// Polygon entries are written at poly.polyIndexInArray. For an instance that
					// is the source polygon's index, never the instance's own.
					bool[] ar_PolygonCameraFacingInfos = this.component.ar_PolygonCameraFacingInfos0;
					if (this.presentTargetIndex == 1)
					{
						ar_PolygonCameraFacingInfos = this.component.ar_PolygonCameraFacingInfos1;
					}
					else if (this.presentTargetIndex == 2)
					{
						ar_PolygonCameraFacingInfos = this.component.ar_PolygonCameraFacingInfos2;
					}
					else if (this.presentTargetIndex == 3)
					{
						ar_PolygonCameraFacingInfos = this.component.ar_PolygonCameraFacingInfos3;
					}

					{
						// This is the sequential path, taken when multithreading is disabled. Its
						// body matches the per-range body of the parallel path below.
						if ((AbstractGraphicWindow.MultiThreadingDisabled) || (this.polysToSetCameraFacingStatus.Length < 1))
						{
							// Each index is visited once in list order. Because every store is
							// false, running the same list again, or in another order, leaves the
							// same tables.
							for (int pi = 0; pi < this.polysToSetCameraFacingStatus.Length; pi++)
							{
								// instPoly stays null for plain polygons and is read only inside
								// the isInstance branches, where it has been assigned.
								Polygon poly;
								InstancePolygon instPoly;
								// An instance polygon wraps a source Polygon. Hidden state, vertex
								// infos and the poly index for vertices, edges and the polygon
								// table come from that source polygon. Only the triangle count and
								// the facing-flag index come from the instance.
								if (isInstance)
								{
									instPoly = (InstancePolygon)this.polysToSetCameraFacingStatus[pi];
									// A null instPoly.polygon throws NullReferenceException at the
									// hidden test below.
									poly = instPoly.polygon;
								}
								else
								{
									instPoly = null;
									// A null list entry casts to null without error, then throws
									// NullReferenceException at the hidden test.
									poly = (Polygon)this.polysToSetCameraFacingStatus[pi];
								}
								// Hidden polygons are skipped entirely, so none of their entries
								// change here.
								if (poly.hidden == false)
								{
									// isInstance is fixed for the whole call, so every polygon in
									// the list takes the same one of the two branches.
									if (isInstance)
									{
										// The polygon is split as a fan from vertex0: triangle k
										// uses vertex0, vertex k+1 and vertex k+2, giving
										// NumVertexs - 2 triangles. A pentagon gives triangles
										// 0..2. The first/last tests below use the source
										// polygon's numVertexs_XXX, so they only line up when that
										// equals instPoly.NumVertexs.
										for (int fanTriangle = 0; fanTriangle < instPoly.NumVertexs - 2; fanTriangle++)
										{
											bool frontFacing = false;
											// Every arm of the switch below assigns facing, so its
											// starting false never reaches the test.
											bool facing = false;
											// Facing flags per triangle are stored as two fixed
											// fields and then an overflow array. Triangle 0 reads
											// frontFacings0, triangle 1 reads frontFacings1, and
											// triangle k from 2 up reads frontFacingsExtended[k -
											// 2], so triangle 3 reads frontFacingsExtended[1].
											switch (fanTriangle)
											{
												case 0:
													// A quad has triangles 0 and 1 only, so it reads
													// just the two fixed fields and never touches
													// frontFacingsExtended. A triangle polygon reads
													// frontFacings0 alone.
													facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacings0;
													break;
												case 1:
													facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacings1;
													break;
												default:
													// For polygons of five or more vertices,
													// frontFacingsExtended must hold at least NumVertexs
													// - 4 entries. A hexagon reads indices 0 and 1, and
													// a shorter array throws IndexOutOfRangeException.
													facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacingsExtended[fanTriangle - 2];
													break;
											}
											// A false flag leaves all of this triangle's entries
											// as they were. Only true flags clear anything.
											if (facing)
											{
												// One flagged triangle is enough to clear the whole
												// polygon's entry. Later flagged triangles write the
												// same false again.
												ar_PolygonCameraFacingInfos[poly.polyIndexInArray] = false;
												// This is read again for each flagged triangle from
												// the source polygon's vertex info. It decides
												// between first, last and middle and feeds the slot
												// indices of the last triangle.
												int numVertexsInPoly = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
												// The first triangle covers outline edges 0 (v0-v1)
												// and 1 (v1-v2). For a triangle polygon this is also
												// the last triangle, so the closing edge 2 (v2-v0)
												// is cleared here as well. The last-triangle branch
												// is never reached for n = 3.
												if (fanTriangle == 0) // first run through
												{
													// Slots 0, 1 and 2 always sit in fixed fields, so
													// the first triangle needs no slot mapping.
													int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
													int vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
													int vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
													ar_VertexCameraFacingInfos[vertex0] = false;
													ar_VertexCameraFacingInfos[vertex1] = false;
													ar_VertexCameraFacingInfos[vertex2] = false;
													// For instances the edge infos come from
													// instanceSourceComponent, not from this component
													// or from poly.component.
													ar_EdgeCameraFacingInfos[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
													ar_EdgeCameraFacingInfos[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
													// For n = 3 the single flagged triangle clears the
													// polygon entry, every vertex and all three edges of
													// the polygon.
													if (numVertexsInPoly == 3)
													{
														ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
													}
												}
												else
												{
													// The last fan triangle (v0, v(n-2), v(n-1)) owns
													// the two outline edges n-2 and n-1, the second
													// being the closing edge back to v0. For a pentagon,
													// triangle 2 uses v0, v3 and v4 and clears edges 3
													// and 4. A quad reaches this branch at k = 1 and
													// clears edges 2 and 3.
													if (fanTriangle == (numVertexsInPoly - 3)) // last run through
													{
														// v0 is the apex of every fan triangle, so each
														// flagged triangle clears it again.
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1;
														// Vertex slot i maps to the fields vertex0..vertex3
														// for i below 4 and to vertexsExtended[i - 4] from 4
														// up. For a hexagon, slot 4 is vertexsExtended[0]
														// and slot 5 is vertexsExtended[1].
														switch (numVertexsInPoly - 2)
														{
															// This branch needs fanTriangle to be at least 1 and
															// equal to n - 3, so n is at least 4 and the
															// selector n - 2 is at least 2. A quad picks
															// vertex2, and a heptagon picks vertexsExtended[1].
															case 0:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 2 - 4];
																break;
														}
														// The selector n - 1 names the final vertex: vertex3
														// for a quad, vertexsExtended[2] for a heptagon.
														// vertexsExtended therefore needs at least n - 4
														// entries.
														int vertex2;
														switch (numVertexsInPoly - 1)
														{
															case 0:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 1 - 4];
																break;
														}
														// These are v0, v(n-2) and v(n-1). For a quad that
														// is vertex0, vertex2 and vertex3, which leaves
														// vertex1 to the first triangle.
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														// The last two edge slots are taken from
														// numEdges_XXX, while the triangle was picked from
														// the vertex count. These hit the edges of this
														// triangle only when a polygon has as many edges as
														// vertices. Edge slots map like vertex slots:
														// edge0..edge3, then edgesExtended[i - 4].
														switch (this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2)
														{
															// The selector is numEdges_XXX - 2. Four edges clear
															// edge2 here, and seven edges clear
															// edgesExtended[1].
															case 0:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
																break;
														}
														// The selector numEdges_XXX - 1 names the closing
														// edge: edge3 for four edges, edgesExtended[2] for
														// seven.
														switch (this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1)
														{
															case 0:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
																break;
														}
													}
													else
													{
														// A middle fan triangle (v0, v(k+1), v(k+2)) has
														// only one edge on the polygon outline, k+1. Its
														// other two sides are fan diagonals from v0 and have
														// no entry in the edge table.
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1;
														// fanTriangle + 1 is at least 2 here, so the switch
														// lands on case 2 or beyond. For a heptagon's
														// triangle 3 the selector is 4, which picks
														// vertexsExtended[0].
														switch (fanTriangle + 1)
														{
															case 0:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 1 - 4];
																break;
														}
														int vertex2;
														// For a heptagon's triangle 3 the selector is 5 and
														// picks vertexsExtended[1]. A hexagon's triangle 2
														// picks vertexsExtended[0].
														switch (fanTriangle + 2)
														{
															case 0:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 2 - 4];
																break;
														}
														// A flagged middle triangle clears three vertices
														// but only one edge. A pentagon with only triangle 1
														// flagged keeps edges 0, 1, 3 and 4 as they were.
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														// Edge slot k+1 joins vertex k+1 to vertex k+2. For
														// a pentagon's triangle 1 that is edge 2 (v2-v3).
														switch (fanTriangle + 1)
														{
															// For a heptagon's triangle 3 the selector is 4,
															// which clears edgesExtended[0].
															case 0:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[fanTriangle + 1 - 4]] = false;
																break;
														}
													}
												}
											}
										}
									}
									else
									{
										// For a plain polygon the triangle count, the facing flags
										// and the vertex infos all use the polygon's own
										// polyIndexInArray. The edge infos come from
										// this.component.
										for (int fanTriangle = 0; fanTriangle < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; fanTriangle++)
										{
											// The loop bound reads numVertexs_XXX again on each
											// pass. A polygon with fewer than three vertices runs
											// no triangles and changes nothing.
											bool frontFacing = false;
											bool facing = false;
											// Here the flag and the polygon entry share one index,
											// poly.polyIndexInArray. An instance instead reads its
											// flag at its own index and writes the polygon entry
											// at its source's index.
											switch (fanTriangle)
											{
												case 0:
													facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
													break;
												case 1:
													facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
													break;
												default:
													facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[fanTriangle - 2];
													break;
											}
											if (facing)
											{
												// If only triangle 1 of a quad is flagged, the
												// polygon entry, vertices 0, 2 and 3, and edges 2
												// and 3 are cleared. Vertex1 and edges 0 and 1 keep
												// their earlier values.
												ar_PolygonCameraFacingInfos[poly.polyIndexInArray] = false;
												int numVertexsInPoly = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
												// fanTriangle is 0 on the first pass for every
												// polygon, so this branch runs whenever
												// frontFacings0 is true.
												if (fanTriangle == 0) // first run through
												{
													int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
													int vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
													int vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
													ar_VertexCameraFacingInfos[vertex0] = false;
													ar_VertexCameraFacingInfos[vertex1] = false;
													ar_VertexCameraFacingInfos[vertex2] = false;
													// Edge infos here come from this.component, while
													// vertex infos come from poly.component, so both
													// must describe the same polygon numbering.
													ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
													ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
													// For n = 3 the closing edge is slot 2. For larger
													// polygons, slot 2 is left to a later triangle: the
													// middle triangle 1 of a pentagon, or the last
													// triangle of a quad.
													if (numVertexsInPoly == 3)
													{
														ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
													}
												}
												else
												{
													// For a quad, fanTriangle 1 equals n - 3 = 1 and
													// lands here. For a pentagon, fanTriangle 1 misses
													// it because n - 3 = 2, and it goes to the middle
													// branch.
													if (fanTriangle == (numVertexsInPoly - 3)) // last run through
													{
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1;
														// The slot mapping is the same as in the instance
														// branch. An octagon's last triangle, fanTriangle 5,
														// uses slot 6 (vertexsExtended[2]) and slot 7
														// (vertexsExtended[3]).
														switch (numVertexsInPoly - 2)
														{
															case 0:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 2 - 4];
																break;
														}
														int vertex2;
														switch (numVertexsInPoly - 1)
														{
															case 0:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 1 - 4];
																break;
														}
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														// Edge slots come from this.component's edge info,
														// while vertex slots come from poly.component. For
														// eight edges the selector is 6, which clears
														// edgesExtended[2].
														switch (this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2)
														{
															case 0:
																ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
																break;
														}
														// This is the closing-edge selector. For eight edges
														// it is 7, which clears edgesExtended[3].
														switch (this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1)
														{
															case 0:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
																break;
														}
													}
													else
													{
														// The middle triangles of an octagon are fanTriangle
														// 1 to 4. Triangle 4 uses vertex slots 5 and 6, that
														// is vertexsExtended[1] and vertexsExtended[2].
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1;
														switch (fanTriangle + 1)
														{
															case 0:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 1 - 4];
																break;
														}
														int vertex2;
														switch (fanTriangle + 2)
														{
															case 0:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																break;
															case 1:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																break;
															case 2:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																break;
															case 3:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																break;
															default:
																vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 2 - 4];
																break;
														}
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														// Octagon triangle 4 clears edge slot 5,
														// edgesExtended[1]. Unlike the last-triangle code,
														// this slot follows fanTriangle, not numEdges_XXX.
														switch (fanTriangle + 1)
														{
															case 0:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																break;
															case 1:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																break;
															case 2:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																break;
															case 3:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																break;
															default:
																ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[fanTriangle + 1 - 4]] = false;
																break;
														}
													}
												}
											}
										}
									}
								}
							}
						}
						else
						{
							// Partitioner.Create splits the index range into contiguous chunks,
							// and each worker walks one chunk with a plain loop. Neighbouring
							// polygons in different chunks can write the same shared vertex or
							// edge entry at the same time. Every write stores false, so the result
							// does not depend on order. Parallel.ForEach returns only after every
							// chunk has finished.
							Parallel.ForEach(Partitioner.Create(0, this.polysToSetCameraFacingStatus.Length), (range, loopState) =>
							{
								// range.Item2 is exclusive, so each index is visited by exactly
								// one worker.
								for (int pi = range.Item1; pi < range.Item2; pi++)
								{
									// Workers only read the polygon list and the vertex and edge
									// infos. Their only writes are false stores into the three
									// camera-facing arrays captured from above. An exception in a
									// worker, such as a bad cast, reaches the caller wrapped in an
									// AggregateException after Parallel.ForEach stops.
									Polygon poly;
									InstancePolygon instPoly;
									if (isInstance)
									{
										// The cast rule matches the sequential path. The
										// isInstance value read once before the split applies to
										// every worker.
										instPoly = (InstancePolygon)this.polysToSetCameraFacingStatus[pi];
										poly = instPoly.polygon;
									}
									else
									{
										instPoly = null;
										poly = (Polygon)this.polysToSetCameraFacingStatus[pi];
									}
									// Hidden polygons are skipped here too, so for a given list
									// the parallel and sequential paths change exactly the same
									// entries.
									if (poly.hidden == false)
									{
										if (isInstance)
										{
											// Same fan walk and slot mapping as the sequential
											// instance branch. Instance edge infos again come from
											// instanceSourceComponent.
											for (int fanTriangle = 0; fanTriangle < instPoly.NumVertexs - 2; fanTriangle++)
											{
												// facing is local to each pass, so workers share no
												// per-triangle state.
												bool frontFacing = false;
												bool facing = false;
												switch (fanTriangle)
												{
													case 0:
														facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacings0;
														break;
													case 1:
														facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacings1;
														break;
													default:
														// For a heptagon instance, fan triangles 2 to 4 read
														// frontFacingsExtended[0] to
														// frontFacingsExtended[2].
														facing = ar_BasePolygonFrontFacingInfos[instPoly.polyIndexInArray].frontFacingsExtended[fanTriangle - 2];
														break;
												}
												if (facing)
												{
													// Two instances that share one source polygon clear
													// the same polygon entry. Both store false, so the
													// result is the same whichever worker writes last.
													ar_PolygonCameraFacingInfos[poly.polyIndexInArray] = false;
													int numVertexsInPoly = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
													// Whatever the polygon size, a flagged first
													// triangle always clears v0, v1 and v2 and edges 0
													// and 1.
													if (fanTriangle == 0) // first run through
													{
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
														int vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														ar_EdgeCameraFacingInfos[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
														ar_EdgeCameraFacingInfos[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
														// The vertex count tested here comes from
														// poly.component, while the edges come from
														// instanceSourceComponent. For a three-vertex source
														// polygon, edge2 is cleared here.
														if (numVertexsInPoly == 3)
														{
															ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
														}
													}
													else
													{
														if (fanTriangle == (numVertexsInPoly - 3)) // last run through
														{
															// For a pentagon the last triangle is fanTriangle 2,
															// and the switches below pick vertex3 and
															// vertexsExtended[0].
															int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
															int vertex1;
															switch (numVertexsInPoly - 2)
															{
																case 0:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 2 - 4];
																	break;
															}
															int vertex2;
															switch (numVertexsInPoly - 1)
															{
																case 0:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 1 - 4];
																	break;
															}
															// The last triangle writes only v0, v(n-2) and
															// v(n-1). The vertices from v1 to v(n-3) are left to
															// earlier triangles.
															ar_VertexCameraFacingInfos[vertex0] = false;
															ar_VertexCameraFacingInfos[vertex1] = false;
															ar_VertexCameraFacingInfos[vertex2] = false;
															// With five edges in the source edge info, this
															// clears edge3 and the next switch clears
															// edgesExtended[0].
															switch (this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
																	break;
															}
															switch (this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
																	break;
															}
														}
														else
														{
															// This is reached only for five or more vertices. A
															// pentagon's triangle 1 picks vertex2 and vertex3
															// below.
															int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
															int vertex1;
															switch (fanTriangle + 1)
															{
																case 0:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 1 - 4];
																	break;
															}
															int vertex2;
															// fanTriangle + 2 never exceeds n - 2 in this
															// branch, so the closing vertex v(n-1) is cleared
															// only by the last triangle.
															switch (fanTriangle + 2)
															{
																case 0:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 2 - 4];
																	break;
															}
															ar_VertexCameraFacingInfos[vertex0] = false;
															ar_VertexCameraFacingInfos[vertex1] = false;
															ar_VertexCameraFacingInfos[vertex2] = false;
															// For a hexagon instance, middle triangles 1 and 2
															// clear edge slots 2 and 3 here, and the last
															// triangle clears slots 4 and 5. With every flag
															// set, all six outline edges are cleared across the
															// fan.
															switch (fanTriangle + 1)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[component.instanceSourceComponent.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[fanTriangle + 1 - 4]] = false;
																	break;
															}
														}
													}
												}
											}
										}
										else
										{
											// Same fan walk and slot mapping as the sequential
											// plain-polygon branch. Edge infos come from
											// this.component.
											for (int fanTriangle = 0; fanTriangle < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; fanTriangle++)
											{
												// Each worker holds its own facing and vertex
												// numbers. The polygon, vertex and edge
												// camera-facing arrays are the only shared write
												// targets.
												bool frontFacing = false;
												bool facing = false;
												// The flag is read at the polygon's own index, which
												// matches the polygon entry written below.
												switch (fanTriangle)
												{
													case 0:
														facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
														break;
													case 1:
														facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
														break;
													default:
														facing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[fanTriangle - 2];
														break;
												}
												// A false flag on triangle 0 does not stop later
												// triangles. A quad with only frontFacings1 set
												// still clears its polygon entry through triangle 1.
												if (facing)
												{
													ar_PolygonCameraFacingInfos[poly.polyIndexInArray] = false;
													int numVertexsInPoly = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
													if (fanTriangle == 0) // first run through
													{
														int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														int vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
														int vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
														ar_VertexCameraFacingInfos[vertex0] = false;
														ar_VertexCameraFacingInfos[vertex1] = false;
														ar_VertexCameraFacingInfos[vertex2] = false;
														// Edge numbers come from this.component here, the
														// same source as in the sequential plain branch, so
														// both paths agree for a plain polygon.
														ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
														ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
														if (numVertexsInPoly == 3)
														{
															ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
														}
													}
													else
													{
														// A triangle polygon never reaches this test, since
														// its loop stops after fanTriangle 0.
														if (fanTriangle == (numVertexsInPoly - 3)) // last run through
														{
															int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
															int vertex1;
															// The selector is n - 2. A pentagon picks vertex3,
															// and a nonagon picks vertexsExtended[3].
															switch (numVertexsInPoly - 2)
															{
																case 0:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 2 - 4];
																	break;
															}
															int vertex2;
															// The selector is n - 1. A pentagon picks
															// vertexsExtended[0], and a nonagon picks
															// vertexsExtended[4], so its vertex info needs five
															// extended entries.
															switch (numVertexsInPoly - 1)
															{
																case 0:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[numVertexsInPoly - 1 - 4];
																	break;
															}
															ar_VertexCameraFacingInfos[vertex0] = false;
															ar_VertexCameraFacingInfos[vertex1] = false;
															ar_VertexCameraFacingInfos[vertex2] = false;
															// For a five-edge plain polygon, this clears edge3
															// and the switch after it clears edgesExtended[0].
															switch (this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
																	break;
															}
															// The closing edge slot is numEdges_XXX - 1. A
															// triangle polygon never gets here, because its
															// closing edge2 was cleared in the first-triangle
															// branch.
															switch (this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[this.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
																	break;
															}
														}
														else
														{
															// Middle triangle k uses slots k+1 and k+2. A
															// nonagon's triangle 5 uses vertexsExtended[2] and
															// vertexsExtended[3].
															int vertex0 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
															int vertex1;
															switch (fanTriangle + 1)
															{
																case 0:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex1 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 1 - 4];
																	break;
															}
															int vertex2;
															switch (fanTriangle + 2)
															{
																case 0:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
																	break;
																case 1:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
																	break;
																case 2:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
																	break;
																case 3:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
																	break;
																default:
																	vertex2 = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[fanTriangle + 2 - 4];
																	break;
															}
															// A middle triangle writes v0, v(k+1) and v(k+2).
															// Neighbouring middle triangles share a vertex with
															// each other and write it again.
															ar_VertexCameraFacingInfos[vertex0] = false;
															ar_VertexCameraFacingInfos[vertex1] = false;
															ar_VertexCameraFacingInfos[vertex2] = false;
															// A nonagon's triangle 5 clears edge slot 6,
															// edgesExtended[2]. When the nonagon has nine edges,
															// its last triangle, fanTriangle 6, then clears
															// edgesExtended[3] and edgesExtended[4].
															switch (fanTriangle + 1)
															{
																case 0:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0] = false;
																	break;
																case 1:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1] = false;
																	break;
																case 2:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2] = false;
																	break;
																case 3:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3] = false;
																	break;
																default:
																	ar_EdgeCameraFacingInfos[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[fanTriangle + 1 - 4]] = false;
																	break;
															}
														}
													}
												}
											}
										}
									}
								}
							});
						}
					}
				}
				// This is reached after either path and after an empty list. In the parallel path
				// it runs only once Parallel.ForEach has returned, so every table write is already
				// done when the flag is seen as true. An exception in either loop leaves the
				// method before this line, and the flag stays unset.
				this.RenderThreadActionDone = true;
			}
		}
	}
}
