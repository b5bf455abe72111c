/*
 * Static queries and edits over mesh edges whose data lives in parallel arrays of their
 * BaseComponent. An edge object carries only its slot number, edgeIndexInArray, and GetVertA/B and
 * GetPolyA/B turn the vertex and face indices stored in ar_EdgeGeometryInfos at that slot into
 * objects. Geometry helpers read vertex positions from ar_VertexGeometryInfos, while the hardness
 * and symmetry checks read the per-vertex smooth-group and symmetry arrays. Angle-based hardening
 * first decides every edge, then at each end vertex temporarily rewrites the selected flags of the
 * edges there, calls the vertex harden or soften routine, and restores the selection.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor
{
	public partial class BaseEdge
	{
		/// <summary>
		/// Position of end A, read from that vertex's own component using the vertex's index;
		/// GetVertBPos does the same for end B.
		/// </summary>
		public static Vector3 GetVertAPos(BaseEdge edge)
		{
			BaseVertex v = GetVertA(edge);
			return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
		}

		public static Vector3 GetVertBPos(BaseEdge edge)
		{
			BaseVertex v = GetVertB(edge);
			return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
		}

		/// <summary>
		/// Distance between the two ends in local coordinates; A at (0,0,0) and B at (3,4,0) give
		/// 5.
		/// </summary>
		public static float ComputeLength(BaseEdge edge)
		{
			BaseVertex v1 = GetVertA(edge);
			BaseVertex v2 = GetVertB(edge);
			return (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX -
				v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX).Length();
		}

		/// <summary>
		/// Vector from A to B after both positions are transformed as points by the component
		/// frame's CombinedTransformationMatrix, so unlike ComputeVector it is in world space;
		/// positions come from the edge's own component, looked up by each vertex's index.
		/// </summary>
		public static Vector3 ComputeVector_World(BaseEdge edge)
		{
			BaseVertex v1 = GetVertA(edge);
			BaseVertex v2 = GetVertB(edge);
			Vector3 pos1 = Vector3.TransformCoordinate(edge.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX,
				edge.component.frame.CombinedTransformationMatrix);
			Vector3 pos2 = Vector3.TransformCoordinate(edge.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX,
				edge.component.frame.CombinedTransformationMatrix);
			return pos2 - pos1;
		}

		/// <summary>
		/// Local-space vector from A to B; its direction fixes the sign of the cross product in
		/// ComputeBorderEdgeNormals.
		/// </summary>
		public static Vector3 ComputeVector(BaseEdge edge)
		{
			BaseVertex v1 = GetVertA(edge);
			BaseVertex v2 = GetVertB(edge);
			return v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX -
				v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
		}

		/// <summary>
		/// Linear interpolation along the edge: pos 0 gives A and 1 gives B, so A=(0,0,0),
		/// B=(4,0,0) and pos 0.25 give (1,0,0); values outside 0..1 extrapolate past the ends.
		/// </summary>
		public static Vector3 ComputePositionInVector(BaseEdge edge, float pos)
		{
			BaseVertex v1 = GetVertA(edge);
			BaseVertex v2 = GetVertB(edge);
			return (1 - pos) * v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX +
				pos * v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
		}

		/// <summary>
		/// Angle between the average normals of the two faces; an open edge, with a missing face,
		/// gives 0.
		/// </summary>
		public static float GetEdgeAngle(BaseEdge edge)
		{
			BasePolygon polyA = GetPolyA(edge);
			BasePolygon polyB = GetPolyB(edge);
			if (polyA != null && polyB != null)
			{
				Vector3 normalA = BasePolygon.GetAverageNormal(polyA);
				Vector3 normalB = BasePolygon.GetAverageNormal(polyB);
				// A negative dot product means the normals face away from each other; negating B
				// puts both in the same half-space before the angle is measured.
				if (Vector3.Dot(normalA, normalB) < 0.0f)
				{
					normalB = -normalB;
				}
				return My3DUtil.GetAngleBetweenTwoVectors(normalA, normalB);
			}
			return 0.0f;
		}

		/// <summary>
		/// True only when the component's ar_Edges slot at this edge's index holds this very
		/// object, so an edge never placed there or whose slot now holds another edge returns
		/// false; a null edge or component also gives false.
		/// </summary>
		public static bool ContainedInComponent(BaseEdge edge)
		{
			if (edge != null && edge.component != null)
			{
				if (edge.edgeIndexInArray > -1 && edge.edgeIndexInArray < edge.component.ar_Edges.Length)
				{
					if (edge.component.ar_Edges[edge.edgeIndexInArray] == edge) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the list into a typed array in the same order; a null list gives an empty array,
		/// and an item that is not a BaseEdge makes the cast throw.
		/// </summary>
		public static BaseEdge[] Convert(ArrayList edges)
		{
			if (edges == null)
			{
				edges = new ArrayList();
			}
			BaseEdge[] baseEdges = new BaseEdge[edges.Count];
			for (int i=0;i<edges.Count;i++)
			{
				baseEdges[i] = (BaseEdge)edges[i];
			}
			return baseEdges;
		}

		/// <summary>
		/// Reverse of the overload above: a null array gives an empty list, and null entries are
		/// copied as they are.
		/// </summary>
		public static ArrayList Convert(BaseEdge[] edges)
		{
			if (edges == null)
			{
				edges = new BaseEdge[0];
			}
			ArrayList baseEdges = new ArrayList();
			foreach (BaseEdge edge in edges)
			{
				baseEdges.Add(edge);
			}
			return baseEdges;
		}

		/// <summary>
		/// Reference search; a null edge returns false without reading the array, but a null array
		/// with a non-null edge throws.
		/// </summary>
		public static bool Contains(BaseEdge edge, BaseEdge[] edges)
		{
			if (edge != null)
			{
				for (int i=0;i<edges.Length;i++)
				{
					if (edges[i] == edge)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reference search returning the first matching slot or -1; unlike Contains, a null edge
		/// matches the first null entry.
		/// </summary>
		public static int IndexOf(BaseEdge edge, BaseEdge[] edges)
		{
			for (int i = 0; i < edges.Length; i++)
			{
				if (edges[i] == edge)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Hidden when subdivisionHidden is set, or when none of the existing faces is visible: one
		/// visible face is enough to show the edge, and an edge with no faces counts as hidden.
		/// </summary>
		public static bool IsHidden(BaseEdge edge)
		{
			if (edge.component.ar_Edges[edge.edgeIndexInArray].subdivisionHidden) return true;
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1)
			{
				if (!edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA].hidden)
				{
					return false;
				}
			}
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1)
			{
				if (!edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB].hidden)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same face test as IsHidden, without the subdivisionHidden flag.
		/// </summary>
		public static bool IsPolyHidden(BaseEdge edge)
		{
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1)
			{
				if (!edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA].hidden)
				{
					return false;
				}
			}
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1)
			{
				if (!edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB].hidden)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Owner of every array that holds this edge's data; all statics here index that
		/// component's arrays.
		/// </summary>
		public BaseComponent component;

		public GeneralGroupHolder edgeGroupHolder;

		/// <summary>
		/// Besides user selection, HardenSoftenEdgesBaseOnAngleThreshold uses selected to mark the
		/// edges handed to the vertex harden and soften calls, then restores it.
		/// </summary>
		public bool selected;
		public bool selectedPrev;

		public bool subdivisionHidden;

		public bool occluded;
		
		public bool autoSmoothIngnoreFlag;

		/// <summary>
		/// Per-end hard state recorded by Edge.SetupOldNewFlag and copied by Edge.Clone.
		/// </summary>
		public bool wasHardEdgeA;
		public bool wasHardEdgeB;

		public bool generalFlag;
		public bool generalFlag1;
		public bool generalFlag2;
		public bool generalFlag3;

		/// <summary>
		/// Slot of this edge in ar_Edges, ar_EdgeGeometryInfos and the other per-edge arrays; every
		/// getter and setter depends on it being current.
		/// </summary>
		public int edgeIndexInArray;

		/// <summary>
		/// Stores only the owner; edgeIndexInArray keeps its default 0 until the component places
		/// the edge, so the statics mean nothing before then.
		/// </summary>
		public BaseEdge(BaseComponent component)
		{
			this.component = component;
		}

		/// <summary>
		/// Finds the mirror edge by topology. Both ends need symmetry and may not both lie on the
		/// center. With one center end, the result is another edge at that center vertex reaching
		/// the mirror of the other end; otherwise it is an edge at the mirror of A reaching the
		/// mirror of B. Null when a mirror vertex or such an edge is missing.
		/// </summary>
		public static BaseEdge GetSymmetricalEdge(BaseEdge e)
		{
			if (!e.component.ar_VertexSymmetryInfos[GetVertA(e).vertexIndexInArray].symmetryNone)
			{
				if (!e.component.ar_VertexSymmetryInfos[GetVertB(e).vertexIndexInArray].symmetryNone)
				{
					if (!(e.component.ar_VertexSymmetryInfos[GetVertA(e).vertexIndexInArray].symmetryCenter && e.component.ar_VertexSymmetryInfos[GetVertB(e).vertexIndexInArray].symmetryCenter))
					{
						if (e.component.ar_VertexSymmetryInfos[GetVertA(e).vertexIndexInArray].symmetryCenter)
						{
							BaseVertex mirrorB = BaseVertex.GetSymmetricalVertex(GetVertB(e));
							if (mirrorB != null)
							{
								BaseEdge[] edges = BaseVertex.GetEdgeArray(GetVertA(e));
								foreach (BaseEdge edge in edges)
								{
									// Skipping e keeps the search from returning the input edge
									// itself.
									if (edge != e)
									{
										if (GetVertA(edge) == mirrorB || GetVertB(edge) == mirrorB)
										{
											return edge;
										}
									}
								}
							}
						}
						else if (e.component.ar_VertexSymmetryInfos[GetVertB(e).vertexIndexInArray].symmetryCenter)
						{
							BaseVertex mirrorA = BaseVertex.GetSymmetricalVertex(GetVertA(e));
							if (mirrorA != null)
							{
								BaseEdge[] edges = BaseVertex.GetEdgeArray(GetVertB(e));
								foreach (BaseEdge edge in edges)
								{
									if (edge != e)
									{
										if (GetVertA(edge) == mirrorA || GetVertB(edge) == mirrorA)
										{
											return edge;
										}
									}
								}
							}
						}
						else
						{
							BaseVertex mirrorA = BaseVertex.GetSymmetricalVertex(GetVertA(e));
							BaseVertex mirrorB = BaseVertex.GetSymmetricalVertex(GetVertB(e));
							if (mirrorA != null && mirrorB != null)
							{
								BaseEdge[] edges = BaseVertex.GetEdgeArray(mirrorA);
								foreach (BaseEdge edge in edges)
								{
									if (edge != e)
									{
										if (GetVertA(edge) == mirrorB || GetVertB(edge) == mirrorB)
										{
											return edge;
										}
									}
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Hard when, at either end, some smooth group of the vertex holds exactly one of the two
		/// faces; group 0 is smoothGroup0 and group j is smoothGroupsExtended[j - 1]. Open edges
		/// are never hard. Example: groups {p1,p2} and {p3} with faces p2 and p3: group 0 holds
		/// only p2, so the edge is hard.
		/// </summary>
		public static bool IsHardEdge(BaseEdge edge)
		{
			bool hard = false;
			BaseComponent cc = edge.component;
			if (cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1 && cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1)
			{
				for (int i = 0; i < 2; i++)
				{
					int vertInd;
					if (i == 0)
					{
						vertInd = cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA;
					}
					else
					{
						vertInd = cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB;
					}
					for (int j = 0; j < cc.ar_VertexSmoothGroupInfos[vertInd].numSmoothGroups; j++)
					{
						bool contA = false;
						bool contB = false;
						if (j == 0)
						{
							contA = (VertexSmoothGroup.ContainsPoly(ref cc.ar_VertexSmoothGroupInfos[vertInd].smoothGroup0, cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA));
							contB = (VertexSmoothGroup.ContainsPoly(ref cc.ar_VertexSmoothGroupInfos[vertInd].smoothGroup0, cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB));
							if ((contA && !contB) || (!contA && contB))
							{
								hard = true;
							}
						}
						else
						{
							contA = (VertexSmoothGroup.ContainsPoly(ref cc.ar_VertexSmoothGroupInfos[vertInd].smoothGroupsExtended[j - 1], cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA));
							contB = (VertexSmoothGroup.ContainsPoly(ref cc.ar_VertexSmoothGroupInfos[vertInd].smoothGroupsExtended[j - 1], cc.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB));
							if ((contA && !contB) || (!contA && contB))
							{
								hard = true;
							}
						}
						// Leaves both loops at the first split group, since the result cannot
						// change after that.
						if (hard) break;
					}
					if (hard) break;
				}
			}

			return hard;
		}

		/// <summary>
		/// Sum of the faces' area-based normals, normalized; an open edge uses its single face.
		/// </summary>
		public static Vector3 GetNormal(BaseEdge e)
		{
			Vector3 normal = Vector3.Zero;
			if (GetPolyA(e) != null)
			{
				normal += BasePolygon.GetPolygonNormalBaseOnArea(GetPolyA(e));
			}
			if (GetPolyB(e) != null)
			{
				normal += BasePolygon.GetPolygonNormalBaseOnArea(GetPolyB(e));
			}
			return My3DUtil.NormalizeVector3(normal);
		}

		/// <summary>
		/// Both wrappers compute both normals and keep one, so the face requirement of
		/// ComputeBorderEdgeNormals applies to them.
		/// </summary>
		public static Vector3 GetEdgeNormal(BaseEdge e)
		{
			Vector3 faceNormal;
			Vector3 edgeNormal;
			ComputeBorderEdgeNormals(e, out faceNormal, out edgeNormal);
			return edgeNormal;
		}

		public static Vector3 GetEdgeFaceNormal(BaseEdge e)
		{
			Vector3 faceNormal;
			Vector3 edgeNormal;
			ComputeBorderEdgeNormals(e, out faceNormal, out edgeNormal);
			return faceNormal;
		}

		/// <summary>
		/// Works on face A, or on face B when A is missing; with no face poly is null and the next
		/// line throws. faceNormal is that face's stored aveNormal, returned as stored.
		/// </summary>
		public static void ComputeBorderEdgeNormals(BaseEdge e, out Vector3 faceNormal, out Vector3 edgeNormal)
		{
			BaseComponent comp = e.component;
			BasePolygon poly = GetPolyA(e) != null ? GetPolyA(e) : GetPolyB(e);
			faceNormal = comp.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].aveNormal;
			Vector3 edgeVec = ComputeVector(e);
			// The cross of the edge direction with the face normal is perpendicular to both, so it
			// lies in the face plane, across the edge.
			edgeNormal = Vector3.Cross(edgeVec, faceNormal);
			BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
			Vector3[] normals; bool normal0HasModifier; bool normal1HasModifier; bool[] extraNormalsHaveModifiers;
			Vector3 a,b;
			BasePolygon.ComputeNormals(poly, out a, out b, out normals, out normal0HasModifier, out normal1HasModifier, out extraNormalsHaveModifiers);
			BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
			// Finds e among the face's edges and pairs edge i with fan corners v0, v_i, v_{i+1}
			// and fan normal i-1; edge 0 uses normal 0 and the last edge normal count-3, so a
			// quad's edges 0..3 map to normals 0,0,1,1. Normals 0 and 1 have their own modifier
			// flags; a normal k above those reads extraNormalsHaveModifiers[k - 2].
			for (int i=0;i<edges.Length;i++)
            {
				if (edges[i] == e)
                {
					int normalInd;
					BaseVertex[] cornerVertexs = new BaseVertex[3];
					if (i == 0)
                    {
						normalInd = 0;
						cornerVertexs[0] = vertexs[0];
						cornerVertexs[1] = vertexs[1];
						cornerVertexs[2] = vertexs[2];
					} else if (i == edges.Length-1)
                    {
						normalInd = edges.Length-3;
						cornerVertexs[0] = vertexs[0];
						cornerVertexs[1] = vertexs[vertexs.Length-2];
						cornerVertexs[2] = vertexs[vertexs.Length-1];
					} else
                    {
						normalInd = i-1;
						cornerVertexs[0] = vertexs[0];
						cornerVertexs[1] = vertexs[i];
						cornerVertexs[2] = vertexs[i + 1];
					}
					bool normalHasModifier;
					if (normalInd == 0)
					{
						normalHasModifier = normal0HasModifier;
					}
					else if (normalInd == 1)
					{
						normalHasModifier = normal1HasModifier;
					} else
                    {
						normalHasModifier = extraNormalsHaveModifiers[normalInd - 2];
					}
					if (!normalHasModifier)
					{
						vertexs = cornerVertexs;
					}
					break;
                }
            }
			
			Vector3 faceCenter = BasePolygon.GetFaceCenter(poly, e);
			Vector3 edgeCenter = ComputePositionInVector(e, 0.5f);
			// A positive dot means the normal points toward the face center, so it is flipped to
			// point outward across the edge, away from the face.
			if (Vector3.Dot(faceCenter-edgeCenter,edgeNormal) > 0)
            {
				edgeNormal = -edgeNormal;
            }
			edgeNormal = My3DUtil.NormalizeVector3(edgeNormal);
		}

		/// <summary>
		/// Midpoint of the ends, both read from the edge's own component; equal to
		/// ComputePositionInVector at 0.5.
		/// </summary>
		public static Vector3 GetEdgeCenter(BaseEdge e)
		{
			BaseVertex a = GetVertA(e);
			BaseVertex b = GetVertB(e);
			return (0.5f) * (e.component.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX + e.component.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX);
		}

		/// <summary>
		/// The first pass of HardenSoftenEdgesBaseOnAngleThreshold treats 180 degrees as harden
		/// every edge and 0 as soften every edge.
		/// </summary>
		public static void HardenEdgesBaseOnAngleThreshold(ArrayList edges)
		{
			HardenSoftenEdgesBaseOnAngleThreshold(edges, Geometry.DegreeToRadian(180.0f));
		}

		public static void SoftenEdgesBaseOnAngleThreshold(ArrayList edges)
		{
			HardenSoftenEdgesBaseOnAngleThreshold(edges, 0);
		}

		/// <summary>
		/// Compares the dot product of the two area-based face normals with the cosine of the
		/// threshold; at pi/2 the cosine is about 0, so the edge is over it once the dot turns
		/// negative. Open edges are never over.
		/// </summary>
		public static bool IsEdgeGeoAngleOverThreshold(BaseEdge e, float thresholdAngle)
		{
			if (GetPolyA(e) != null && GetPolyB(e) != null)
			{
				Vector3 aNormal = BasePolygon.GetPolygonNormalBaseOnArea(GetPolyA(e));
				Vector3 bNormal = BasePolygon.GetPolygonNormalBaseOnArea(GetPolyB(e));
				if (Vector3.Dot(aNormal, bNormal) < (float)(Math.Cos(thresholdAngle)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Two passes: the first stores hard or soft for every listed edge in changeHash before
		/// anything changes; the second applies it at each end of each edge with two faces.
		/// Threshold 0 softens all, a threshold within 1e-6 of 180 degrees hardens all, and any
		/// other value hardens only edges over it.
		/// </summary>
		public static void HardenSoftenEdgesBaseOnAngleThreshold(ArrayList edges, float angleThreshold)
		{
			Hashtable changeHash = new Hashtable();
			foreach (BaseEdge e in edges)
			{
				if (angleThreshold == 0 || (Math.Abs(angleThreshold - Geometry.DegreeToRadian(180.0f)) > 0.000001 && !IsEdgeGeoAngleOverThreshold(e, angleThreshold)))
				{
					changeHash[e] = false;
				} else
                {
					changeHash[e] = true;
				}
			}

			foreach (BaseEdge e in edges)
			{
				if (GetPolyA(e) != null && GetPolyB(e) != null)
				{
					bool isHard = (bool)changeHash[e];
					// Components of organic type are only softened, whatever the angle.
					if (e.component.characterHolder != null && e.component.characterHolder.isOrganicType)
					{
						isHard = false;
					}
					BaseVertex[] verts = new BaseVertex[2];
					verts[0] = GetVertA(e);
					verts[1] = GetVertB(e);
					for (int i = 0; i < 2; i++)
					{
						// The selection of each edge at the vertex is saved first, because the
						// code below rewrites those flags before the vertex call.
						BaseEdge[] edgesAtVert = BaseVertex.GetEdgeArray(verts[i]);
						bool[] selectionsForEdgesAtVert = new bool[edgesAtVert.Length];
						for (int j = 0; j < edgesAtVert.Length; j++)
						{
							selectionsForEdgesAtVert[j] = edgesAtVert[j].selected;
						}
						if (isHard)
						{
							// The edges marked here are e, every edge queued as hard in changeHash
							// and every edge already hard, so the vertex call gets the whole hard
							// set, not e alone; edges outside the input list have no changeHash
							// entry, hence the null check.
							for (int j = 0; j < edgesAtVert.Length; j++)
							{
								bool found = false;
								if (edgesAtVert[j] == e)
								{
									found = true;
								}
								else if (changeHash[edgesAtVert[j]] != null && (bool)changeHash[edgesAtVert[j]])
								{
									found = true;
								}
								else if (IsHardEdge(edgesAtVert[j]))
								{
									found = true;
								}
								edgesAtVert[j].selected = found;
							}
							BaseVertex.HardenSelectedEdges(verts[i]);
						}
						else
						{
							// Softening marks e alone at the vertex.
							for (int j = 0; j < edgesAtVert.Length; j++)
							{
								edgesAtVert[j].selected = edgesAtVert[j] == e;
							}
							BaseVertex.SoftenSelectedEdges(verts[i]);
						}
						// Restores the saved selection, so callers see selected unchanged.
						for (int j = 0; j < edgesAtVert.Length; j++)
						{
							edgesAtVert[j].selected = selectionsForEdgesAtVert[j];
						}
					}
				}
			}
			

		}

		/// <summary>
		/// Per-edge variant: each edge is marked alone at each end and hardened when the threshold
		/// is non-zero and the face angle exceeds it, with no pass that decides all edges first.
		/// </summary>
		public static void HardenSoftenEdgesBaseOnAngleThreshold_Old(ArrayList edges, float angleThreshold)
		{
			foreach (BaseEdge e in edges)
			{
				if (GetPolyA(e) != null && GetPolyA(e) != null)
				{
					bool isHard = angleThreshold != 0 && IsEdgeGeoAngleOverThreshold(e, angleThreshold);
					BaseVertex[] verts = new BaseVertex[2];
					verts[0] = GetVertA(e);
					verts[1] = GetVertB(e);
					for (int i = 0; i < 2; i++)
					{
						BaseEdge[] edgesAtVert = BaseVertex.GetEdgeArray(verts[i]);
						bool[] selectionsForEdgesAtVert = new bool[edgesAtVert.Length];
						for (int j = 0; j < edgesAtVert.Length; j++)
						{
							selectionsForEdgesAtVert[j] = edgesAtVert[j].selected;
							edgesAtVert[j].selected = edgesAtVert[j] == e;
						}
						if (isHard)
						{
							BaseVertex.HardenSelectedEdges(verts[i]);
						}
						else
						{
							BaseVertex.SoftenSelectedEdges(verts[i]);
						}
						for (int j = 0; j < edgesAtVert.Length; j++)
						{
							edgesAtVert[j].selected = selectionsForEdgesAtVert[j];
						}
					}
				}
			}

		}

		/// <summary>
		/// Turns the stored vertex index into the component's vertex object; SetVertA stores
		/// vertex.vertexIndexInArray, so the vertex must belong to the same component for the
		/// lookup to match.
		/// </summary>
		public static BaseVertex GetVertA(BaseEdge edge)
		{
			return edge.component.ar_Vertexs[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA];
		}

		public static void SetVertA(BaseEdge edge, BaseVertex vertex)
		{
			edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertex.vertexIndexInArray;
		}

		public static BaseVertex GetVertB(BaseEdge edge)
		{
			return edge.component.ar_Vertexs[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB];
		}

		public static void SetVertB(BaseEdge edge, BaseVertex vertex)
		{
			edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertex.vertexIndexInArray;
		}
		
		/// <summary>
		/// A negative stored face index means no face on that side and gives null; SetPolyA writes
		/// -1 for a null face, which keeps that rule.
		/// </summary>
		public static BasePolygon GetPolyA(BaseEdge edge)
		{
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA < 0)
			{
				return null;
			}
			return edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA];
		}

		public static void SetPolyA(BaseEdge edge, BasePolygon poly)
		{
			edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = poly == null ? -1 : poly.polyIndexInArray;
		}
		
		public static BasePolygon GetPolyB(BaseEdge edge)
		{
			if (edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB < 0)
			{
				return null;
			}
			return edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB];
		}

		public static void SetPolyB(BaseEdge edge, BasePolygon poly)
		{
			edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = poly == null ? -1 : poly.polyIndexInArray;
		}

		/// <summary>
		/// Among the other edges at vert, finds those sharing a face with edge: the first goes to
		/// adjEdgeA, the second to adjEdgeB, and the search stops. Either output stays null when
		/// fewer are found.
		/// </summary>
		public static void GetAdjEdges(BaseEdge edge, BaseVertex vert, out BaseEdge adjEdgeA, out BaseEdge adjEdgeB)
		{
			adjEdgeA = null;
			adjEdgeB = null;
			BaseEdge[] edgesAtVert = BaseVertex.GetEdgeArray(vert);
			BasePolygon polyA = GetPolyA(edge);
			BasePolygon polyB = GetPolyB(edge);
			foreach (BaseEdge curEdge in edgesAtVert)
			{
				if (curEdge != edge)
				{
					BasePolygon curPolyA = GetPolyA(curEdge);
					BasePolygon curPolyB = GetPolyB(curEdge);
					if ((curPolyA != null && (curPolyA == polyA || curPolyA == polyB)) || (curPolyB != null && (curPolyB == polyA || curPolyB == polyB)))
					{
						if (adjEdgeA == null)
						{
							adjEdgeA = curEdge;
						} else
						{
							adjEdgeB = curEdge;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards to both faces; a missing face is passed on as null.
		/// </summary>
		public static void SetSurroundingVerticesNormalModifyFlags(BaseEdge edge)
		{
			if (edge != null)
			{
				BasePolygon.SetSurroundingVerticesNormalModifyFlags(GetPolyA(edge));
				BasePolygon.SetSurroundingVerticesNormalModifyFlags(GetPolyB(edge));
			}
		}
	}
}
