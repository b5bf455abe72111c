/*
 * Builds, for each edge of a parent mesh, the smoothing and attaching group data of the vertex
 * that subdivision inserts on that edge in the child component. The method xp walks a half-open
 * range of parent edge indices and reads the parent component's edge, polygon and vertex group
 * tables. It also reads the polygon indices already stored for the two child edges of each parent
 * edge. For each parent edge i it fills child vertex parent.totalNumVertexs + i and may set
 * flags[i], so edges handled by different ranges never write the same slot. Edges whose new vertex
 * does not end up with one plain smoothing group and one plain attaching group are marked in
 * flags.
 */
using System;
using System.Threading.Tasks;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
		private sealed partial class ek
		{
			/// <summary>
			/// For each parent edge in the range, the work runs in four steps. It decides the new
			/// vertex's smoothing groups, then its attaching groups, then which attaching group of
			/// each endpoint it comes from. Last it either fills the attaching group's smoothing
			/// link or marks the edge in flags. The attaching step reads the smoothing count
			/// written by the first step, so the steps must keep this order.
			/// </summary>
			internal void xp(Tuple<int, int> range, ParallelLoopState loopState)
			{
				// The range is half-open: a range of (4, 7) handles parent edges 4, 5 and 6.
				for (int i = range.Item1; i < range.Item2; i++)
				{
					Edge edge = (Edge)this.xo.parentComponent_ar_Edges[i];
					// A negative polyA or polyB index means the edge has no polygon on that side,
					// so a null firstPoly or secondPoly marks a boundary edge.
					BasePolygon firstPoly = (this.xo.parentComponent.ar_EdgeGeometryInfos[i].polyA > -1) ? this.xo.parentComponent.ar_Polys[this.xo.parentComponent.ar_EdgeGeometryInfos[i].polyA] : null;
					BasePolygon secondPoly = (this.xo.parentComponent.ar_EdgeGeometryInfos[i].polyB > -1) ? this.xo.parentComponent.ar_Polys[this.xo.parentComponent.ar_EdgeGeometryInfos[i].polyB] : null;
					// Parent edge i is split into child edges 2i and 2i+1, so edge 5 yields child
					// edges 10 and 11. Their polyA/polyB entries in the child edge geometry must
					// already hold the child polygons on each side before this pass runs.
					BaseEdge firstChildEdge = (Edge)this.xo.component_ar_Edges[2 * i];
					BaseEdge secondChildEdge = (Edge)this.xo.component_ar_Edges[2 * i + 1];
					// Edge vertices take the slots after the first totalNumVertexs, one per parent
					// edge in edge order: with 100 parent vertices, edge 5 gets vertex 105.
					int newVertex = this.xo.parentComponent.totalNumVertexs + i;
					// singleSmoothGroup becomes true only when the simple smoothing path below
					// handles an interior edge. The two shared flags start true and are cleared
					// only on the split path.
					bool singleSmoothGroup = false;
					bool vertAShared = true;
					bool vertBShared = true;
					// The new vertex takes a single smoothing group in three cases: matching the
					// base mesh's smoothing is switched off, both endpoints have exactly one
					// smoothing group, or the edge is on a boundary. Otherwise the endpoints'
					// groups decide whether the edge is a crease.
					if (!AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh || (this.xo.parentComponent.ar_VertexSmoothGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].numSmoothGroups == 1 && this.xo.parentComponent.ar_VertexSmoothGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].numSmoothGroups == 1) || firstPoly == null || secondPoly == null)
					{
						// Boundary edges reach this branch too, but they leave singleSmoothGroup
						// false, so they are flagged at the end.
						singleSmoothGroup = (firstPoly != null && secondPoly != null);
						this.xo.component.ar_VertexSmoothGroupInfos[newVertex].numSmoothGroups = 1;
						if (firstPoly != null && secondPoly != null)
						{
							// An interior edge has a child polygon on each side of each child
							// edge, giving four polygons around the new vertex.
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.numPolys = 4;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly1 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly2 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly3 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB;
						}
						else if (firstPoly != null)
						{
							// Only the polyA side exists, so the group holds the polyA-side
							// polygon of each child edge.
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.numPolys = 2;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly1 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA;
						}
						else
						{
							// This branch runs when firstPoly is null, so the polygons come from
							// the polyB side of each child edge.
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.numPolys = 2;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly1 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB;
						}
					}
					else
					{
						// On this path an endpoint counts as shared only if one of its smoothing
						// groups holds both polygons of the edge.
						vertAShared = false;
						vertBShared = false;
						int vertA = this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA;
						int vertB = this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB;
						// Group index j maps to smoothGroup0 when j is 0 and to
						// smoothGroupsExtended[j - 1] otherwise. With numSmoothGroups = 3, the
						// loop checks smoothGroup0, then extended[0], then extended[1].
						for (int j = 0; j < this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].numSmoothGroups; j++)
						{
							if (j == 0)
							{
								if (VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, firstPoly) && VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, secondPoly))
								{
									vertAShared = true;
								}
							}
							else if (VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroupsExtended[j - 1], firstPoly) && VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroupsExtended[j - 1], secondPoly))
							{
								vertAShared = true;
							}
							// The search stops at the first group that holds both polygons.
							if (vertAShared)
							{
								break;
							}
						}
						// Same search for the other endpoint, using the same group index mapping.
						for (int k = 0; k < this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].numSmoothGroups; k++)
						{
							if (k == 0)
							{
								if (VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, firstPoly) && VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, secondPoly))
								{
									vertBShared = true;
								}
							}
							else if (VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroupsExtended[k - 1], firstPoly) && VertexSmoothGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroupsExtended[k - 1], secondPoly))
							{
								vertBShared = true;
							}
							if (vertBShared)
							{
								break;
							}
						}
						// If either endpoint keeps the two polygons in separate smoothing groups,
						// the crease carries through the new vertex and it gets two groups. Only
						// when both endpoints smooth across the edge does it get one group of four
						// polygons. singleSmoothGroup stays false here even then.
						if (vertAShared && vertBShared)
						{
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].numSmoothGroups = 1;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.numPolys = 4;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly1 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly2 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly3 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB;
						}
						else
						{
							// Two groups are stored as smoothGroup0 plus a one-element
							// smoothGroupsExtended array. Group 0 gathers the polyA-side child
							// polygons and the extended group gathers the polyB-side ones.
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].numSmoothGroups = 2;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroupsExtended = new VertexSmoothGroup[1];
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.numPolys = 2;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroup0.poly1 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroupsExtended[0].numPolys = 2;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroupsExtended[0].poly0 = this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB;
							this.xo.component.ar_VertexSmoothGroupInfos[newVertex].smoothGroupsExtended[0].poly1 = this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB;
						}
					}
					// The attaching test follows the smoothing test: both endpoints have exactly
					// one attaching group, or the edge is on a boundary. There is no setting to
					// switch it off.
					bool singleAttachingGroup = false;
					if ((this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].numAttachingGroups == 1 && this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].numAttachingGroups == 1) || firstPoly == null || secondPoly == null)
					{
						// As with smoothing, only an interior edge on this path leaves
						// singleAttachingGroup true.
						singleAttachingGroup = (firstPoly != null && secondPoly != null);
						// This reads the smoothing count written earlier in the same iteration. A
						// single smoothing group lets the attaching group leave polysExtended null
						// and refer to vertex smoothing group 0.
						if (this.xo.component.ar_VertexSmoothGroupInfos[newVertex].numSmoothGroups == 1)
						{
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].numAttachingGroups = 1;
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = null;
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.numSmoothGroups = 1;
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.polysExtended = null;
						}
						else
						{
							// The new vertex has more than one smoothing group, so its single
							// attaching group lists its polygons explicitly.
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].numAttachingGroups = 1;
							if (firstPoly != null && secondPoly != null)
							{
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = new int[4]
								{
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA,
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB
								};
							}
							else if (firstPoly != null)
							{
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = new int[2]
								{
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA
								};
							}
							else
							{
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = new int[2]
								{
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB
								};
							}
						}
						// groupA stays 0 when vertA has a single attaching group. Otherwise it
						// becomes the first group that holds firstPoly, or secondPoly when
						// firstPoly is null on a boundary edge. If no group matches, it also stays
						// 0.
						int groupA = 0;
						if (this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].numAttachingGroups > 1)
						{
							for (int l = 0; l < this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].numAttachingGroups; l++)
							{
								bool foundA = false;
								if (l == 0)
								{
									// Attaching group 0 is tested with the overload that also
									// takes the vertex's smoothGroup0. Later groups are tested on
									// their own.
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].attachingGroup0, (firstPoly != null) ? firstPoly : secondPoly))
									{
										groupA = l;
										foundA = true;
									}
								}
								else
								{
									// The ref local binds straight to the array element, so the
									// struct is tested in place rather than copied.
									ref VertexAttachingGroup groupRefA = ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA].attachingGroupsExtended[l - 1];
									if (VertexAttachingGroup.ContainsPoly(ref groupRefA, (firstPoly != null) ? firstPoly : secondPoly))
									{
										groupA = l;
										foundA = true;
									}
								}
								if (foundA)
								{
									break;
								}
							}
						}
						// Same search as for groupA, on the other endpoint.
						int groupB = 0;
						if (this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].numAttachingGroups > 1)
						{
							for (int m = 0; m < this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].numAttachingGroups; m++)
							{
								bool foundB = false;
								if (m == 0)
								{
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].attachingGroup0, (firstPoly != null) ? firstPoly : secondPoly))
									{
										groupB = m;
										foundB = true;
									}
								}
								else
								{
									ref VertexAttachingGroup groupRefB = ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB].attachingGroupsExtended[m - 1];
									if (VertexAttachingGroup.ContainsPoly(ref groupRefB, (firstPoly != null) ? firstPoly : secondPoly))
									{
										groupB = m;
										foundB = true;
									}
								}
								if (foundB)
								{
									break;
								}
							}
						}
						// With one attaching group on the new vertex, its source is one attaching
						// group from each endpoint. If vertA's match is group 1 and vertB's is
						// group 0, the indices are 1 and 0.
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].numVerts = 2;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndicesExtended = null;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex0 = groupA;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex1 = groupB;
					}
					else
					{
						// Reached only for an interior edge where at least one endpoint has
						// several attaching groups. Each endpoint is searched for the group
						// holding firstPoly and the group holding secondPoly.
						int vertA = this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertA;
						int vertB = this.xo.parentComponent.ar_EdgeGeometryInfos[i].vertB;
						// firstGroupA and secondGroupA are attaching group indices at vertA for
						// firstPoly and secondPoly. Both default to 0 if a polygon is not found.
						bool bothInGroupA = false;
						int firstGroupA = 0;
						int secondGroupA = 0;
						bool foundFirst = false;
						bool foundSecond = false;
						// Group index n maps to attachingGroup0 when n is 0 and to
						// attachingGroupsExtended[n - 1] otherwise, as in the smoothing search.
						for (int n = 0; n < this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].numAttachingGroups; n++)
						{
							if (n == 0)
							{
								// When the group holding firstPoly also holds secondPoly, both
								// indices are set to that group and bothInGroupA ends the search.
								if (!foundFirst && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroup0, firstPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
									firstGroupA = n;
									foundFirst = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroup0, secondPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
										secondGroupA = n;
										bothInGroupA = true;
									}
								}
								// The !bothInGroupA check keeps a group that already holds both
								// polygons from being overwritten. The inner test covers the case
								// where secondPoly is met first.
								if (!foundSecond && !bothInGroupA && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroup0, secondPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
									secondGroupA = n;
									foundSecond = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertA].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroup0, firstPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA];
										firstGroupA = n;
										bothInGroupA = true;
									}
								}
							}
							else
							{
								// Extended groups use the same first-then-second check as group 0
								// above.
								if (!foundFirst && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1], firstPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
									firstGroupA = n;
									foundFirst = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1], secondPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
										secondGroupA = n;
										bothInGroupA = true;
									}
								}
								if (!foundSecond && !bothInGroupA && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1], secondPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
									secondGroupA = n;
									foundSecond = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1], firstPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertA].attachingGroupsExtended[n - 1];
										firstGroupA = n;
										bothInGroupA = true;
									}
								}
							}
							// The search ends once both polygons are placed, in one group or in
							// two. For example, firstPoly in group 0 and secondPoly in group 2
							// give firstGroupA = 0 and secondGroupA = 2, and the loop stops at n =
							// 2.
							if (bothInGroupA || (foundFirst && foundSecond))
							{
								break;
							}
						}
						// The same search is repeated for vertB.
						bool bothInGroupB = false;
						int firstGroupB = 0;
						int secondGroupB = 0;
						// The found flags must be reset. Otherwise values left over from vertA
						// would skip the search at vertB.
						foundFirst = false;
						foundSecond = false;
						for (int p = 0; p < this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].numAttachingGroups; p++)
						{
							if (p == 0)
							{
								if (!foundFirst && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroup0, firstPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
									firstGroupB = p;
									foundFirst = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroup0, secondPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
										secondGroupB = p;
										bothInGroupB = true;
									}
								}
								if (!foundSecond && !bothInGroupB && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroup0, secondPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
									secondGroupB = p;
									foundSecond = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexSmoothGroupInfos[vertB].smoothGroup0, ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroup0, firstPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB];
										firstGroupB = p;
										bothInGroupB = true;
									}
								}
							}
							else
							{
								if (!foundFirst && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1], firstPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
									firstGroupB = p;
									foundFirst = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1], secondPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
										secondGroupB = p;
										bothInGroupB = true;
									}
								}
								if (!foundSecond && !bothInGroupB && VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1], secondPoly))
								{
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
									_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
									secondGroupB = p;
									foundSecond = true;
									if (VertexAttachingGroup.ContainsPoly(ref this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1], firstPoly))
									{
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
										_ = this.xo.parentComponent.ar_VertexAttachingGroupInfos[vertB].attachingGroupsExtended[p - 1];
										firstGroupB = p;
										bothInGroupB = true;
									}
								}
							}
							if (bothInGroupB || (foundFirst && foundSecond))
							{
								break;
							}
						}
						// The new vertex keeps one attaching group only if both endpoints hold the
						// two polygons in one group. Otherwise the split carries through the new
						// vertex.
						if (bothInGroupA && bothInGroupB)
						{
							// Same layout as the single-group case above: a null polygon list with
							// one smoothing group, an explicit list of four polygons otherwise.
							if (this.xo.component.ar_VertexSmoothGroupInfos[newVertex].numSmoothGroups == 1)
							{
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].numAttachingGroups = 1;
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = null;
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.numSmoothGroups = 1;
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.polysExtended = null;
							}
							else
							{
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].numAttachingGroups = 1;
								this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = new int[4]
								{
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA,
									this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA,
									this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB
								};
							}
						}
						else
						{
							// The split puts the polyA-side child polygons in attaching group 0
							// and the polyB-side ones in the one extended group.
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].numAttachingGroups = 2;
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended = new int[2]
							{
								this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA,
								this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA
							};
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroupsExtended = new VertexAttachingGroup[1];
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroupsExtended[0].polysExtended = new int[2]
							{
								this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB,
								this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB
							};
						}
						// Four source indices are stored, in this order: firstPoly's group at
						// vertA, then at vertB, then secondPoly's group at vertA, then at vertB.
						// For example, groups 0, 1, 2, 1 are stored as index0 = 0, index1 = 1,
						// index2 = 2, index3 = 1.
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].numVerts = 4;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndicesExtended = null;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex0 = firstGroupA;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex1 = firstGroupB;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex2 = secondGroupA;
						this.xo.component_vertexSubdivisionInfosSourceVertexVAGIndices[newVertex].sourceVertexVAGIndex3 = secondGroupB;
					}
					// Both flags are true only for an interior edge that took the simple path for
					// both smoothing and attaching. Only then is the attaching group's smoothing
					// link finished here.
					if (singleSmoothGroup && singleAttachingGroup)
					{
						this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.numSmoothGroups = 1;
						this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
						// If the attaching group lists its polygons explicitly, its smoothing link
						// gets the same four child polygons. Otherwise it stays null, as it was
						// for the single-group layout.
						if (this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.polysExtended != null)
						{
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.polysExtended = new int[4]
							{
								this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyA,
								this.xo.component.ar_EdgeGeometryInfos[firstChildEdge.edgeIndexInArray].polyB,
								this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyA,
								this.xo.component.ar_EdgeGeometryInfos[secondChildEdge.edgeIndexInArray].polyB
							};
						}
						else
						{
							this.xo.component.ar_VertexAttachingGroupInfos[newVertex].attachingGroup0.smoothGroup0.polysExtended = null;
						}
					}
					else
					{
						// Boundary edges and edges that went down either split path are marked
						// here. Each i writes only its own entry, so parallel ranges do not
						// collide.
						this.flags[i] = true;
					}
				}
			}
		}

		private sealed partial class el
		{
			public int polyOffset;

			public ej xq;
		}
	}
}
