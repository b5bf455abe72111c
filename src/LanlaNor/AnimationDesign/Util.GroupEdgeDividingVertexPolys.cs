/*
 * Rebuilds the smoothing and texture-coordinate groups of a vertex inserted on a divided edge,
 * reorients an edge to follow a polygon's winding, rotates the start vertex of retopology polygons
 * to fit a reference surface, and builds a single polygon ring in a helper component before
 * handing it to polygon optimization. The grouping routine reads the groups already stored on
 * vert1 and vert2 and interpolates their UVs at the divide position. The helper builders write the
 * component's flat vertex, edge and polygon info arrays directly, so those arrays must agree with
 * each other before OptimizePolygons runs. The public OptimizePolygons wrappers only guard a
 * polygon and forward to other overloads.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
		/// <summary>
		/// Gives the new vertex its smooth groups and attaching groups, with UVs, taken from those
		/// of vert1 and vert2. The polygons on the divided side are newPoly1 and newPoly2 when
		/// newPoly1 is not null, otherwise oldPoly alone, and each takes oldPoly's smoothFlags. The
		/// UV is interpolated linearly by dividePos: with u1 = 0.2, u2 = 0.6 and dividePos = 0.25,
		/// u = 0.2 + 0.25 * 0.4 = 0.3. A UV whose group is not found stays 0.
		/// </summary>
		private static void GroupEdgeDividingVertexPolys(
			Vertex vertex,
			Polygon oldPoly,
			Polygon newPoly1,
			Polygon newPoly2,
			Polygon sidePoly,
			Vertex vert1,
			Vertex vert2,
			float dividePos)
		{
			// With no sidePoly, AssignSmoothGroupNew builds the smoothing and only the UV has to
			// be looked up.
			if (sidePoly == null)
			{
				ArrayList tempList0 = new ArrayList();
				if (newPoly1 != null)
				{
					tempList0.Add(newPoly1);
					tempList0.Add(newPoly2);
				}
				else
				{
					tempList0.Add(oldPoly);
				}
				foreach (Polygon p in tempList0)
				{
					p.smoothFlags = oldPoly.smoothFlags;
				}
				LanlaNor.BaseVertex.AssignSmoothGroupNew(vertex, tempList0);
				float u1 = 0, v1 = 0;
				// Finds the first attaching group of vert1 whose polygons include oldPoly and
				// takes its UV. Index 0 is the inline attachingGroup0, read together with
				// smoothGroup0; index k > 0 is attachingGroupsExtended[k - 1].
				for (int iAttach1 = 0; iAttach1 < vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].numAttachingGroups; iAttach1++)
				{
					bool isFlapFound1 = false;
					LanlaNor.BasePolygon[] tempArr0;
					if (iAttach1 == 0)
					{
						tempArr0 = LanlaNor.VertexAttachingGroup.GetPolyArray(vert1.component, ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, ref vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroup0);
						if (LanlaNor.BasePolygon.Contains((LanlaNor.BasePolygon)oldPoly, tempArr0))
						{
							u1 = vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroup0.u;
							v1 = vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroup0.v;
							isFlapFound1 = true;
						}
					}
					else
					{
						tempArr0 = LanlaNor.VertexAttachingGroup.GetPolyArray(vert1.component, ref vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroupsExtended[iAttach1 - 1]);
						if (LanlaNor.BasePolygon.Contains((LanlaNor.BasePolygon)oldPoly, tempArr0))
						{
							u1 = vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroupsExtended[iAttach1 - 1].u;
							v1 = vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray].attachingGroupsExtended[iAttach1 - 1].v;
							isFlapFound1 = true;
						}
					}
					if (isFlapFound1) break;
				}
				float u2 = 0, v2 = 0;
				// Same search on vert2, giving the other end of the interpolation.
				for (int iAttach2 = 0; iAttach2 < vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].numAttachingGroups; iAttach2++)
				{
					bool isFlapFound2 = false;
					LanlaNor.BasePolygon[] tempArr1;
					if (iAttach2 == 0)
					{
						tempArr1 = LanlaNor.VertexAttachingGroup.GetPolyArray(vert2.component, ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, ref vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroup0);
						if (LanlaNor.BasePolygon.Contains((LanlaNor.BasePolygon)oldPoly, tempArr1))
						{
							u2 = vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroup0.u;
							v2 = vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroup0.v;
							isFlapFound2 = true;
						}
					}
					else
					{
						tempArr1 = LanlaNor.VertexAttachingGroup.GetPolyArray(vert2.component, ref vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroupsExtended[iAttach2 - 1]);
						if (LanlaNor.BasePolygon.Contains((LanlaNor.BasePolygon)oldPoly, tempArr1))
						{
							u2 = vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroupsExtended[iAttach2 - 1].u;
							v2 = vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray].attachingGroupsExtended[iAttach2 - 1].v;
							isFlapFound2 = true;
						}
					}
					if (isFlapFound2) break;
				}
				tempList0 = new ArrayList();
				if (newPoly1 != null)
				{
					tempList0.Add(newPoly1);
					tempList0.Add(newPoly2);
				}
				else
				{
					tempList0.Add(oldPoly);
				}
				// dividePos runs from vert1 at 0 to vert2 at 1: dividePos = 0.5 with v1 = 0.1 and
				// v2 = 0.5 gives 0.3.
				float tempU = u1 + dividePos * (u2 - u1);
				float tempV = v1 + dividePos * (v2 - v1);
				LanlaNor.BaseVertex.AddAttachingGroup(vertex, tempList0, tempU, tempV);
			}
			else // sidePoly != null
			{
				// Smoothing across to sidePoly is kept only if, at both ends, some smooth group
				// holds oldPoly and sidePoly together; if either end keeps them apart, the new
				// vertex keeps them apart too.
				bool isSmoothFlap1 = false;
				for (int iSmooth1 = 0; iSmooth1 < vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].numSmoothGroups; iSmooth1++)
				{
					if (iSmooth1 == 0)
					{
						if (LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, (LanlaNor.BasePolygon)oldPoly)
							&&
							LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, (LanlaNor.BasePolygon)sidePoly))
							isSmoothFlap1 = true;
					}
					else
					{
						if (LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroupsExtended[iSmooth1 - 1], (LanlaNor.BasePolygon)oldPoly)
							&&
							LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroupsExtended[iSmooth1 - 1], (LanlaNor.BasePolygon)sidePoly))
							isSmoothFlap1 = true;
					}
					if (isSmoothFlap1) break;
				}

				bool isSmoothFlap2 = false;
				for (int iSmooth2 = 0; iSmooth2 < vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].numSmoothGroups; iSmooth2++)
				{
					if (iSmooth2 == 0)
					{
						if (LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, (LanlaNor.BasePolygon)oldPoly)
							&&
							LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, (LanlaNor.BasePolygon)sidePoly))
							isSmoothFlap2 = true;
					}
					else
					{
						if (LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroupsExtended[iSmooth2 - 1], (LanlaNor.BasePolygon)oldPoly)
							&&
							LanlaNor.VertexSmoothGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroupsExtended[iSmooth2 - 1], (LanlaNor.BasePolygon)sidePoly))
							isSmoothFlap2 = true;
					}
					if (isSmoothFlap2) break;
				}

				// Both ends smooth across, so one group holds the divided-side polygons and
				// sidePoly. ClearSmoothGroups runs first so the vertex ends with exactly this
				// group.
				if (isSmoothFlap1 && isSmoothFlap2)
				{
					ArrayList tempList0 = new ArrayList();
					if (newPoly1 != null)
					{
						tempList0.Add(newPoly1);
						tempList0.Add(newPoly2);
					}
					else
					{
						tempList0.Add(oldPoly);
					}
					foreach (Polygon p in tempList0)
					{
						p.smoothFlags = oldPoly.smoothFlags;
					}
					// sidePoly is added after the smoothFlags loop so its own flags are left as
					// they are.
					tempList0.Add(sidePoly);
					VertexSmoothGroup vsg = new VertexSmoothGroup();
					VertexSmoothGroup.AddPolys(ref vsg, tempList0);
					LanlaNor.BaseVertex.ClearSmoothGroups(vertex);
					ArrayList tempList1 = new ArrayList();
					tempList1.Add(vsg);
					LanlaNor.BaseVertex.AddSmoothGroups(vertex, tempList1);
				}
				else
				{
					// Otherwise two groups: one for the divided side and one for sidePoly alone.
					ArrayList tempList0 = new ArrayList();
					if (newPoly1 != null)
					{
						tempList0.Add(newPoly1);
						tempList0.Add(newPoly2);
					}
					else
					{
						tempList0.Add(oldPoly);
					}
					foreach (Polygon p in tempList0)
					{
						p.smoothFlags = oldPoly.smoothFlags;
					}
					ArrayList tempList1 = new ArrayList();
					tempList1.Add(sidePoly);
					VertexSmoothGroup vsg0 = new VertexSmoothGroup();
					VertexSmoothGroup.AddPolys(ref vsg0, tempList0);
					VertexSmoothGroup vsg1 = new VertexSmoothGroup();
					VertexSmoothGroup.AddPolys(ref vsg1, tempList1);
					LanlaNor.BaseVertex.ClearSmoothGroups(vertex);
					ArrayList tempList2 = new ArrayList();
					tempList2.Add(vsg0);
					tempList2.Add(vsg1);
					LanlaNor.BaseVertex.AddSmoothGroups(vertex, tempList2);
				}

				{
					bool isAttachingFlap1 = false;
					float u1 = 0, v1 = 0;
					float u2 = 0, v2 = 0;
					bool isBothPolysFound = false;
					bool isDiffPolysFound = false;
					bool isAttachingFlap2 = false;
					float u3 = 0, v3 = 0;
					float u4 = 0, v4 = 0;
					bool isBothPolysFound2 = false;
					bool isDiffPolysFound2 = false;

					// Scans vert1's attaching groups for the one holding oldPoly (UV into u1, v1)
					// and the one holding sidePoly (u2, v2). If one group holds both, both UVs
					// come from it and isAttachingFlap1 is set. The loop stops as soon as a shared
					// group is found, or once both polygons have been found in separate groups.
					foreach (VertexAttachingGroup vag in VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vert1.component.ar_VertexAttachingGroupInfos[vert1.vertexIndexInArray]))
					{
						VertexAttachingGroup tempVag = vag;
						if (!isBothPolysFound && VertexAttachingGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)oldPoly))
						{
							u1 = tempVag.u;
							v1 = tempVag.v;
							isBothPolysFound = true;
							if (VertexAttachingGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)sidePoly))
							{
								u2 = tempVag.u;
								v2 = tempVag.v;
								isAttachingFlap1 = true;
								break;
							}
						}
						if (isAttachingFlap1) break;
						if (!isDiffPolysFound && VertexAttachingGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)sidePoly))
						{
							u2 = tempVag.u;
							v2 = tempVag.v;
							isDiffPolysFound = true;
							if (VertexAttachingGroup.ContainsPoly(ref vert1.component.ar_VertexSmoothGroupInfos[vert1.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)oldPoly))
							{
								u1 = tempVag.u;
								v1 = tempVag.v;
								isAttachingFlap1 = true;
								break;
							}
						}
						if (isBothPolysFound && isDiffPolysFound) break;
					}

					// Same scan on vert2, filling u3, v3 for oldPoly and u4, v4 for sidePoly.
					foreach (VertexAttachingGroup vag in VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vert2.component.ar_VertexAttachingGroupInfos[vert2.vertexIndexInArray]))
					{
						VertexAttachingGroup tempVag = vag;
						if (!isBothPolysFound2 && VertexAttachingGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)oldPoly))
						{
							u3 = tempVag.u;
							v3 = tempVag.v;
							isBothPolysFound2 = true;
							if (VertexAttachingGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)sidePoly))
							{
								u4 = tempVag.u;
								v4 = tempVag.v;
								isAttachingFlap2 = true;
								break;
							}
						}
						if (isAttachingFlap2) break;
						if (!isDiffPolysFound2 && VertexAttachingGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)sidePoly))
						{
							u4 = tempVag.u;
							v4 = tempVag.v;
							isDiffPolysFound2 = true;
							if (VertexAttachingGroup.ContainsPoly(ref vert2.component.ar_VertexSmoothGroupInfos[vert2.vertexIndexInArray].smoothGroup0, ref tempVag, (BasePolygon)oldPoly))
							{
								u3 = tempVag.u;
								v3 = tempVag.v;
								isAttachingFlap2 = true;
								break;
							}
						}
						if (isBothPolysFound2 && isDiffPolysFound2) break;
					}

					// A single shared attaching group is made only when both ends share one; its
					// UV is interpolated from the oldPoly side, u1 to u3.
					if (isAttachingFlap1 && isAttachingFlap2)
					{
						ArrayList tempList3 = new ArrayList();
						if (newPoly1 != null)
						{
							tempList3.Add(newPoly1);
							tempList3.Add(newPoly2);
						}
						else
						{
							tempList3.Add(oldPoly);
						}
						tempList3.Add(sidePoly);
						float tempU = u1 + dividePos * (u3 - u1);
						float tempV = v1 + dividePos * (v3 - v1);
						LanlaNor.BaseVertex.AddAttachingGroup(vertex, tempList3, tempU, tempV);
					}
					else
					{
						// Otherwise each side gets its own attaching group: the divided side
						// interpolates u1 to u3 and sidePoly interpolates u2 to u4, so the two
						// sides keep separate UVs at the new vertex.
						ArrayList tempList3 = new ArrayList();
						if (newPoly1 != null)
						{
							tempList3.Add(newPoly1);
							tempList3.Add(newPoly2);
						}
						else
						{
							tempList3.Add(oldPoly);
						}
						float tempU = u1 + dividePos * (u3 - u1);
						float tempV = v1 + dividePos * (v3 - v1);
						LanlaNor.BaseVertex.AddAttachingGroup(vertex, tempList3, tempU, tempV);

						ArrayList tempList4 = new ArrayList();
						tempList4.Add(sidePoly);
						tempU = u2 + dividePos * (u4 - u2);
						tempV = v2 + dividePos * (v4 - v2);
						LanlaNor.BaseVertex.AddAttachingGroup(vertex, tempList4, tempU, tempV);
					}
				}
			}

			// assign attaching smooth group using new divided sub-attached polys
			LanlaNor.BaseVertex.AssignAttachingSmoothGroup(vertex);
		}

		/// <summary>
		/// Makes edge run in poly's winding and puts poly on its A side. It walks the vertex ring,
		/// wrapping from the last vertex to the first, until two consecutive vertices are both edge
		/// endpoints. If the first of them is vertA the edge already agrees; otherwise vertA and
		/// vertB swap and edgePos is mirrored so it still marks the same point, e.g. 0.3 from the
		/// old vertA becomes 0.7 from the new one. With no such pair the vertices stay as they are.
		/// The polygon sides swap whenever polyA is not poly.
		/// </summary>
		private static void ReorderEdgeVertexAccordingToPolygon(Polygon poly, Edge edge, ref float edgePos)
		{
			BaseVertex[] tempArr = BasePolygon.GetVertexArray(poly);
			for (int ix = 0; ix < tempArr.Length; ix++)
			{
				Vertex v0 = (Vertex)tempArr[ix];
				Vertex v1 = (Vertex)tempArr[ix + 1 < tempArr.Length ? ix + 1 : 0];
				if (v0 == BaseEdge.GetVertA(edge) || v0 == BaseEdge.GetVertB(edge))
				{
					if (v1 == BaseEdge.GetVertA(edge) || v1 == BaseEdge.GetVertB(edge))
					{
						if (v0 == BaseEdge.GetVertA(edge))
						{
							break;
						}
						else
						{
							Vertex vTemp = (Vertex)BaseEdge.GetVertA(edge);
							BaseEdge.SetVertA(edge, BaseEdge.GetVertB(edge));
							BaseEdge.SetVertB(edge, vTemp);
							edgePos = 1 - edgePos;
							break;
						}
					}
				}
			}
			if (BaseEdge.GetPolyA(edge) != poly)
			{
				Polygon pTemp = (Polygon)BaseEdge.GetPolyA(edge);
				BaseEdge.SetPolyA(edge, BaseEdge.GetPolyB(edge));
				BaseEdge.SetPolyB(edge, pTemp);
			}
		}

		/// <summary>
		/// Passes unconditional as false, so the auto-rewind setting is honoured.
		/// </summary>
		public static bool RewindRetopoPolygon(Polygon p, bool checkingOnly, bool rewindResymmetryPolygon)
		{
			return RewindRetopoPolygon(p, checkingOnly, rewindResymmetryPolygon, false);
		}

		/// <summary>
		/// Picks the start vertex of p whose diagonals lie closest to the retopology reference
		/// surface, then rotates the vertex and edge lists to begin there. Returns true when p was
		/// rotated, or with checkingOnly when it would be; false when there is no reference object,
		/// the setting is off without unconditional, p has fewer than four vertices, the best start
		/// is already vertex 0, or the rotated order fails the winding check.
		/// </summary>
		public static bool RewindRetopoPolygon(Polygon p, bool checkingOnly, bool rewindResymmetryPolygon, bool unconditional)
		{
			Component c = (Component)p.component;
			if (!c.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject) return false;
			if (!unconditional && !c.modelDesigner.AutoOptimizePolygonRetopoRewindEnabled) return false;

			ArrayList alNewVertices = new ArrayList();
			ArrayList alNewEdges = new ArrayList();

			LanlaNor.BaseEdge[] arEdges = LanlaNor.BasePolygon.GetEdgeArray(p);
			LanlaNor.BaseVertex[] arVertices = LanlaNor.BasePolygon.GetVertexArray(p);

			if (arVertices.Length < 4) return false;

			int iClosestVert = 0;
			float minDist = Single.MaxValue;

			// One probe direction serves every diagonal: the average polygon normal, carried into
			// world space by the frame transform and normalized.
			Vector3 tempNormal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(LanlaNor.BasePolygon.GetAverageNormal(p), c.frame.CombinedTransformationMatrix));

			for (int i = 0; i < arVertices.Length; i++)
			{
				// In a quad, starts 2 and 3 give the same diagonals as starts 0 and 1, so only
				// those two are scored.
				if (arVertices.Length == 4 && i == 2) break;
				LanlaNor.BaseVertex v0 = arVertices[i];
				float distSum = 0;
				// j walks the n - 3 vertices that are neither i nor its neighbours: for n = 5 and
				// i = 0 these are vertices 2 and 3. Each diagonal midpoint is moved to world space
				// and passed with the normal to GetNonScreenIntersectPoint, and its distance to
				// the returned point adds to the score.
				for (int j = 0; j < arVertices.Length - 3; j++)
				{
					LanlaNor.BaseVertex v1 = arVertices[(i + 2 + j) % arVertices.Length];
					Vector3 tempPos = 0.5f * (c.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX
						+ c.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);
					tempPos = Vector3.TransformCoordinate(tempPos, c.frame.CombinedTransformationMatrix);

					Polygon cp;
					Vector3 intersectPt;
					c.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, true, false, true, null, tempPos, tempNormal, out cp, out intersectPt, null, null);
					// A start whose probes all miss scores 0 and so beats any start with hits.
					if (cp != null)
					{
						// only consider the intersect point if it exists !!
						distSum += (tempPos - intersectPt).Length();
					}
				}
				// The strict comparison keeps the earliest start on a tie, so an equal score never
				// moves the start away from vertex 0.
				if (minDist > distSum)
				{
					minDist = distSum;
					iClosestVert = i;
				}
			}

			if (iClosestVert != 0)
			{
				if (!checkingOnly)
				{
					for (int i = 0; i < arVertices.Length; i++)
					{
						// Both lists rotate by the same offset: with n = 5 and iClosestVert = 2
						// the vertex order becomes 2, 3, 4, 0, 1, and edge k moves with vertex k.
						alNewVertices.Add(arVertices[(i + iClosestVert) % arVertices.Length]);
						alNewEdges.Add(arEdges[(i + iClosestVert) % arEdges.Length]);
					}

					// The rotated order is applied only if the component accepts its winding;
					// otherwise p is left untouched and false is returned.
					if (Component.IsPolyWindingCorrect(p.component, alNewVertices))
					{
						LanlaNor.BasePolygon.AssignVertexs(p, alNewVertices);
						LanlaNor.BasePolygon.AssignEdges(p, alNewEdges);
						// With symmetry on and a symmetry axis set, the mirrored polygon is
						// rewound to match p.
						if (rewindResymmetryPolygon
							&& c.modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
						{
							Polygon pSymm = (Polygon)LanlaNor.BasePolygon.GetSymmetricalPolygon(p);
							if (pSymm != null)
							{
								RewindPolygonOnResymmetry(p, pSymm);
							}
						}
						return true;
					}
				}
				else return true;
			}
			return false;
		}

		// create optimized polys given a list of vertex points
		public static ArrayList CreateOptimizedPolygons(Component c_Helper, Vector3[] pts)
		{
			// Builds one closed polygon from pts in the helper: vertex i links edge i - 1,
			// wrapping so vertex 0 gets edge n - 1, and edge i, while edge i runs from vertex i to
			// vertex (i + 1) mod n. Each edge has polygon 0 on side A and -1 on side B.
			c_Helper.AllocateNewGeometryInMemory(pts.Length, 2 * pts.Length, pts.Length);
			// The last-index fields mark n vertices, n edges and one polygon as in use.
			c_Helper.lastVertexIndex = pts.Length - 1; c_Helper.lastEdgeIndex = pts.Length - 1; c_Helper.lastPolyIndex = 0;
			c_Helper.ar_Polys[0] = new Polygon(c_Helper); c_Helper.ar_Polys[0].polyIndexInArray = 0;
			for (int iRebuildVertex = 0; iRebuildVertex < pts.Length; iRebuildVertex++)
			{
				c_Helper.ar_Vertexs[iRebuildVertex] = new Vertex(c_Helper);
				c_Helper.ar_Vertexs[iRebuildVertex].isIsolated = false;
				c_Helper.ar_Vertexs[iRebuildVertex].vertexIndexInArray = iRebuildVertex;
				c_Helper.ar_VertexGeometryInfos[iRebuildVertex].vPos_XXX = pts[iRebuildVertex];
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].numEdges = 2;
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].edge0 = (pts.Length + iRebuildVertex - 1) % pts.Length;
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].edge1 = iRebuildVertex;
			}
			for (int iRebuildEdge = 0; iRebuildEdge < pts.Length; iRebuildEdge++)
			{
				c_Helper.ar_Edges[iRebuildEdge] = new Edge(c_Helper); c_Helper.ar_Edges[iRebuildEdge].edgeIndexInArray = iRebuildEdge;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].polyA = 0;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].polyB = -1;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].vertA = iRebuildEdge;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].vertB = (iRebuildEdge + 1) % (pts.Length);
			}
			c_Helper.ar_PolyVertexInfos[0].numVertexs_XXX = (short)pts.Length;
			// The first four vertex indices are stored inline and any beyond that go to
			// vertexsExtended; for n = 6 it holds {4, 5}. The edge list below uses the same
			// layout.
			c_Helper.ar_PolyVertexInfos[0].vertex0 = 0; c_Helper.ar_PolyVertexInfos[0].vertex1 = 1; c_Helper.ar_PolyVertexInfos[0].vertex2 = 2; c_Helper.ar_PolyVertexInfos[0].vertex3 = 3;
			if (pts.Length > 4)
			{
				c_Helper.ar_PolyVertexInfos[0].vertexsExtended = new int[pts.Length - 4];
				for (int i = 0; i < pts.Length - 4; i++) c_Helper.ar_PolyVertexInfos[0].vertexsExtended[i] = 4 + i;
			}
			c_Helper.ar_PolyEdgeInfos[0].numEdges_XXX = (short)pts.Length;
			c_Helper.ar_PolyEdgeInfos[0].edge0 = 0; c_Helper.ar_PolyEdgeInfos[0].edge1 = 1; c_Helper.ar_PolyEdgeInfos[0].edge2 = 2; c_Helper.ar_PolyEdgeInfos[0].edge3 = 3;
			if (pts.Length > 4)
			{
				c_Helper.ar_PolyEdgeInfos[0].edgesExtended = new int[pts.Length - 4];
				for (int i = 0; i < pts.Length - 4; i++) c_Helper.ar_PolyEdgeInfos[0].edgesExtended[i] = 4 + i;
			}
			Polygon p = (Polygon)c_Helper.ar_Polys[0];
			int numEdges = pts.Length;
			ArrayList tempList = new ArrayList();
			tempList.Add(p);
			bool hasChanges;
			// The ring goes in as a one-item list with its own edge count; hasChanges is dropped
			// and the optimized polygons are returned.
			return OptimizePolygons(c_Helper, tempList, true, numEdges, false, out hasChanges);
		}

		// used to create optimized retopo meshes (or any mesh) from a helper component that has only 1 polygon (and needs more than 4 edges)
		// targetEdges is set to -1 if it's retopo
		public static void CreateOptimizedPolygons(Component c_Helper, Component c_Source, int polygonIndex, int targetEdges, bool makeSureNoConcavePt, out bool hasChanges, out ArrayList resultPolys)
		{
			// Same ring construction as the overload above, but sized and positioned from polygon
			// polygonIndex of c_Source, keeping its vertex order.
			c_Helper.AllocateNewGeometryInMemory(c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX,
				2 * c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX,
				c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX);
			c_Helper.lastVertexIndex = c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX - 1; c_Helper.lastEdgeIndex = c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX - 1; c_Helper.lastPolyIndex = 0;
			c_Helper.ar_Polys[0] = new Polygon(c_Helper); c_Helper.ar_Polys[0].polyIndexInArray = 0;
			for (int iRebuildVertex = 0; iRebuildVertex < c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX; iRebuildVertex++)
			{
				c_Helper.ar_Vertexs[iRebuildVertex] = new Vertex(c_Helper);
				c_Helper.ar_Vertexs[iRebuildVertex].isIsolated = false;
				c_Helper.ar_Vertexs[iRebuildVertex].vertexIndexInArray = iRebuildVertex;
				int srcIndex;
				// Source vertex i is read from vertex0..vertex3 for i < 4 and from
				// vertexsExtended[i - 4] after that, the same layout that is written back below
				// for the helper.
				switch (iRebuildVertex)
				{
					case 0:
						srcIndex = c_Source.ar_PolyVertexInfos[polygonIndex].vertex0;
						break;
					case 1:
						srcIndex = c_Source.ar_PolyVertexInfos[polygonIndex].vertex1;
						break;
					case 2:
						srcIndex = c_Source.ar_PolyVertexInfos[polygonIndex].vertex2;
						break;
					case 3:
						srcIndex = c_Source.ar_PolyVertexInfos[polygonIndex].vertex3;
						break;
					default:
						srcIndex = c_Source.ar_PolyVertexInfos[polygonIndex].vertexsExtended[iRebuildVertex - 4];
						break;
				}
				c_Helper.ar_VertexGeometryInfos[iRebuildVertex].vPos_XXX = c_Source.ar_VertexGeometryInfos[srcIndex].vPos_XXX;
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].numEdges = 2;
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].edge0 = (c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX + iRebuildVertex - 1) % c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX;
				c_Helper.ar_VertexEdgeInfos[iRebuildVertex].edge1 = iRebuildVertex;
			}
			// The edge ring is sized from the source's edge count, while the vertex links above
			// use its vertex count.
			for (int iRebuildEdge = 0; iRebuildEdge < c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX; iRebuildEdge++)
			{
				c_Helper.ar_Edges[iRebuildEdge] = new Edge(c_Helper); c_Helper.ar_Edges[iRebuildEdge].edgeIndexInArray = iRebuildEdge;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].polyA = 0;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].polyB = -1;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].vertA = iRebuildEdge;
				c_Helper.ar_EdgeGeometryInfos[iRebuildEdge].vertB = (iRebuildEdge + 1) % c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX;
			}
			c_Helper.ar_PolyVertexInfos[0].numVertexs_XXX = c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX;
			c_Helper.ar_PolyVertexInfos[0].vertex0 = 0; c_Helper.ar_PolyVertexInfos[0].vertex1 = 1; c_Helper.ar_PolyVertexInfos[0].vertex2 = 2; c_Helper.ar_PolyVertexInfos[0].vertex3 = 3;
			if (c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX > 4)
			{
				c_Helper.ar_PolyVertexInfos[0].vertexsExtended = new int[c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX - 4];
				for (int i = 0; i < c_Source.ar_PolyVertexInfos[polygonIndex].numVertexs_XXX - 4; i++) c_Helper.ar_PolyVertexInfos[0].vertexsExtended[i] = 4 + i;
			}
			c_Helper.ar_PolyEdgeInfos[0].numEdges_XXX = c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX;
			c_Helper.ar_PolyEdgeInfos[0].edge0 = 0; c_Helper.ar_PolyEdgeInfos[0].edge1 = 1; c_Helper.ar_PolyEdgeInfos[0].edge2 = 2; c_Helper.ar_PolyEdgeInfos[0].edge3 = 3;
			if (c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX > 4)
			{
				c_Helper.ar_PolyEdgeInfos[0].edgesExtended = new int[c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX - 4];
				for (int i = 0; i < c_Source.ar_PolyEdgeInfos[polygonIndex].numEdges_XXX - 4; i++) c_Helper.ar_PolyEdgeInfos[0].edgesExtended[i] = 4 + i;
			}
			Polygon srcPoly = (Polygon)c_Helper.ar_Polys[0];
			int numEdges = c_Helper.ar_PolyVertexInfos[0].numVertexs_XXX;
			// This overload takes the polygon itself plus targetEdges and makeSureNoConcavePt, and
			// returns hasChanges to the caller.
			resultPolys = OptimizePolygons(c_Helper, srcPoly, true, numEdges, false, targetEdges, makeSureNoConcavePt, out hasChanges);
		}

		/// <summary>
		/// Runs the triangle-face pass before the general pass, only for a polygon still in its
		/// component; the list OptimizePolygons returns is dropped.
		/// </summary>
		public static void OptimizePolygonsWithOptimizeTriangleFaceFirst(Polygon p)
		{
			if (p != null && BasePolygon.ContainedInComponent(p))
			{
				OptimizePolyTriangleFace(p);
				OptimizePolygons(p);
			}
		}

		/// <summary>
		/// Wraps one polygon in a list for the component-level overload. Returns null when p is
		/// null or no longer in its component, so callers must check.
		/// </summary>
		public static ArrayList OptimizePolygons(Polygon p)
		{
			if (p != null && BasePolygon.ContainedInComponent(p))
			{
				bool hasChanges;
				ArrayList tempAl = new ArrayList();
				tempAl.Add(p);
				return OptimizePolygons((Component)p.component, tempAl, out hasChanges);
			}
			return null;
		}
	}
}
