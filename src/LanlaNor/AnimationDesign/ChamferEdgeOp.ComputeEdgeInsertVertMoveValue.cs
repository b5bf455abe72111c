/*
 * Works out where a vertex inserted by chamfering an edge should move, as seen from one endpoint
 * of that edge. ComputeEdgeInsertVertMoveValueTest walks a ring of edges around the vertex to the
 * nearest selected edge on each side and returns a direction, or null when it cannot.
 * ComputeEdgeInsertVertMoveValue finds selected neighbour edges and chooses one of several
 * strategies, falling back to the edge's own direction. GetBorderVertexInfo2 splits a vertex's
 * ordered fan at a run of selected edges. The Test method appends segments to the shared static
 * list ModelDesigner.testLinePts, and the main method reads ChamferUnit.isBooleanStyle and model
 * designer options.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		/// <summary>
		/// Returns null if the edge is in no group of vci.arEdges, if either walk finds no selected
		/// edge, if both walks end on the same edge, or if the final direction is zero or not
		/// finite.
		/// </summary>
		private static ReferenceVector3 ComputeEdgeInsertVertMoveValueTest(Edge edge, Vertex vert, ChamferEdgeOp.VertexChamferInfo vci)
		{
			ArrayList edges = null;
			// Takes the first group that contains the edge; the modular indexing below treats that
			// group as a cyclic ring.
			for(int i = 0; i < vci.arEdges.Count; i++)
			{
				ArrayList axedges = (ArrayList)vci.arEdges[i];
				if(axedges.Contains(edge))
				{
					edges = axedges;
					break;
				}
			}
			if(edges != null)
			{
				Edge edgeA = null;
				Edge edgeB = null;

				ArrayList edgesA = new ArrayList();
				ArrayList edgesB = new ArrayList();
				ArrayList boundaryPolys = new ArrayList();

				// Gathers the faces on the walked side: the edge's own faces plus those of every
				// unselected edge passed. The faces of the selected edge that stops a walk are not
				// added.
				boundaryPolys.Add(Edge.GetPolyA(edge));
				boundaryPolys.Add(Edge.GetPolyB(edge));

				int pos = edges.IndexOf(edge);
				// Pass 0 walks forward from pos and pass 1 walks backward, each visiting at most
				// Count-1 other edges. For example, with Count 5 and pos 3, forward visits 4,0,1,2
				// and backward visits 2,1,0,4.
				for(int i = 0; i < 2; i ++)
				{
					for(int j = 0; j < edges.Count - 1; j ++)
					{
						Edge axedge;
						if(i == 0)
						{
							axedge = (Edge)edges[(pos + j + 1) % edges.Count];
						}
						else
						{
							axedge = (Edge)edges[(edges.Count + pos - j - 1) % edges.Count];
						}
						if(i == 0)
						{
							edgesA.Add(axedge);
						}
						else
						{
							edgesB.Add(axedge);
						}
						if(axedge.selected)
						{
							if(i == 0)
							{
								edgeA = axedge;
								break;
							}
							else
							{
								edgeB = axedge;
								break;
							}
						}
						boundaryPolys.Add(Edge.GetPolyA(axedge));
						boundaryPolys.Add(Edge.GetPolyB(axedge));
					}
				}
				// The two walks meet at the same edge when the ring holds only one other selected
				// edge.
				if(edgeA == null || edgeB == null || edgeA == edgeB)
				{
					return null;
				}

				// Reversing edgesB makes edgesX one contiguous forward run of the ring: edgeB, the
				// edges between, the edge itself, then on to edgeA.
				ArrayList edgesB2 = new ArrayList();
				for(int j = 0; j < edgesB.Count; j ++)
				{
					edgesB2.Add(edgesB[edgesB.Count - 1 - j]);
				}

				ArrayList edgesX = new ArrayList();
				edgesX.AddRange(edgesB2);
				edgesX.Add(edge);

				for(int j = 0; j < edgesA.Count; j ++)
				{
					edgesX.Add(edgesA[j]);
				}

				ArrayList axs = new ArrayList();
				ArrayList azs = new ArrayList();

				Vector3 cPos = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
				Vector3 inDir = Vector3.Zero;
				// For each consecutive pair of edges, takes the far endpoints and records the unit
				// normal of their wedge and its angle. inDir sums the far endpoints of the
				// interior edges only (not edgeB or edgeA). With edgesX of length 3, it is just
				// the far endpoint of edge.
				for(int j = 0; j < edgesX.Count - 1; j ++)
				{
					Edge axEdge1 = (Edge)edgesX[j];
					Edge axEdge2 = (Edge)edgesX[j+1];
					BaseVertex axVert1 = (Edge.GetVertA(axEdge1) != vert ? Edge.GetVertA(axEdge1) : Edge.GetVertB(axEdge1)) as BaseVertex;
					BaseVertex axVert2 = (Edge.GetVertA(axEdge2) != vert ? Edge.GetVertA(axEdge2) : Edge.GetVertB(axEdge2)) as BaseVertex;

					Vector3 pos1 = vert.component.ar_VertexGeometryInfos[axVert1.vertexIndexInArray].vPos_XXX;
					Vector3 pos2 = vert.component.ar_VertexGeometryInfos[axVert2.vertexIndexInArray].vPos_XXX;
					if(j < edgesX.Count - 2)
					{
						inDir += pos2;
					}
					Vector3 v1 = pos1 - cPos;
					Vector3 v2 = pos2 - cPos;
					axs.Add(My3DUtil.NormalizeVector3(Vector3.Cross(v1, v2)));
					azs.Add(My3DUtil.GetAngleBetweenTwoVectors(v1, v2));
				}
				// After this division inDir is the average point of the interior edges, not a
				// direction; it is used below as inDir - cPos.
				inDir /= (edgesX.Count - 2);

				Vector3 refNormal = Vector3.Zero;

				float sumDegree = 0;
				foreach(float degree in azs)
				{
					sumDegree += degree;
				}
				foreach(Vector3 ax in axs)
				{
					refNormal += ax;
				}

				// The normalized sum of the wedge normals serves as the plane normal of the fan.
				refNormal = My3DUtil.NormalizeVector3(refNormal);

				Vertex ap2 = (Edge.GetVertA(edgeA) != vert ? Edge.GetVertA(edgeA) : Edge.GetVertB(edgeA)) as Vertex;
				Vertex ap3 = (Edge.GetVertA(edgeB) != vert ? Edge.GetVertA(edgeB) : Edge.GetVertB(edgeB)) as Vertex;
				Vector3 arRayA = GetVertexPosition(ap2) - GetVertexPosition(vert);
				Vector3 apRayA = GetVertexPosition(ap3) - GetVertexPosition(vert);

				// Removes each ray's component along refNormal so that both rays lie in the fan
				// plane before the angle is measured.
				arRayA = arRayA - Vector3.Dot(refNormal, arRayA) * refNormal;
				apRayA = apRayA - Vector3.Dot(refNormal, apRayA) * refNormal;
				arRayA = My3DUtil.NormalizeVector3(arRayA);
				apRayA = My3DUtil.NormalizeVector3(apRayA);
				float axRayADegree = My3DUtil.GetAngleBetweenTwoVectors(arRayA, apRayA);

				float arDegreePrime = 0.5f * axRayADegree;
				float asDegreePrime = MathHelper.Pi - axRayADegree;

				Vector3 dir = arRayA + apRayA;
				dir.Normalize();

				// Scaling both rays by the same factor, min(100, cot(θ/2) + cot(π−θ)), keeps the
				// direction of their sum and changes only its length. For example, θ = π/2 gives 1
				// + ~0, so the factor is about 1. The sum is then flipped to point toward inDir.
				if(axRayADegree > Util.snapRangeAngle * 10 && Math.Abs(Math.PI - axRayADegree) > Util.snapRangeAngle * 10)
				{
					arRayA *= Math.Min(100, 1.0f / (float)Math.Tan(arDegreePrime) + 1.0f / (float)Math.Tan(asDegreePrime));
					apRayA *= Math.Min(100, 1.0f / (float)Math.Tan(arDegreePrime) + 1.0f / (float)Math.Tan(asDegreePrime));
					dir = arRayA + apRayA;
					if(Vector3.Dot(dir, inDir - cPos) < 0)
					{
						dir = -dir;
					}
				}
				else
				{
					// When the angle is near 0 or π, the bisector is unreliable. arRayA ×
					// ((inDir−cPos) × arRayA) is the part of the inward offset perpendicular to
					// the unit arRayA.
					Vector3 axs2 = Vector3.Cross(inDir - cPos, arRayA);
					dir = My3DUtil.NormalizeVector3(Vector3.Cross(arRayA, axs2));
				}

				// Picks the face of edgeA, and below of edgeB, that lies on the walked side, by
				// testing membership in boundaryPolys.
				BasePolygon validPolyA = null;
				BasePolygon validPolyB = null;
				for(int i = 0; i < 2; i ++)
				{
					BasePolygon poly = i == 0 ? Edge.GetPolyA(edgeA) : Edge.GetPolyB(edgeA);
					if(boundaryPolys.Contains(poly))
					{
						validPolyA = poly;
						break;
					}
				}
				for(int i = 0; i < 2; i ++)
				{
					BasePolygon poly = i == 0 ? Edge.GetPolyA(edgeB) : Edge.GetPolyB(edgeB);
					if(boundaryPolys.Contains(poly))
					{
						validPolyB = poly;
						break;
					}
				}
				// When both faces are known, the result becomes the normalized sum of the two
				// edges' inward directions inside those faces.
				if(validPolyA != null && validPolyB != null)
				{
					Vector3 inDirA = BasePolygon.GetEdgeInwardDir(validPolyA, edgeA);
					Vector3 inDirB = BasePolygon.GetEdgeInwardDir(validPolyB, edgeB);
					BaseComponent bc = edge.component;
					// TransformNormal applies the frame's rotation and scale without its
					// translation. Each inward direction is therefore drawn as an offset from the
					// vertex's world position, with the segments added in pairs.
					ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vert) + Vector3.TransformNormal(inDirA , bc.frame.CombinedTransformationMatrix));
					ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vert));
					ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vert) + Vector3.TransformNormal(inDirB , bc.frame.CombinedTransformationMatrix));
					ModelDesigner.testLinePts.Add(BaseVertex.ComputeWorldPosition(vert));

					if(Vector3.Dot(dir, inDirA + inDirB) < 0)
					{
						dir = -dir;
					}
					dir = My3DUtil.NormalizeVector3(inDirA + inDirB);
				}
				// Non-finite components become zero, so the zero check below turns a degenerate
				// result into null.
				if (float.IsInfinity(dir.X) || float.IsNaN(dir.X) || float.IsInfinity(dir.Y) || float.IsNaN(dir.Y) || float.IsInfinity(dir.Z) || float.IsNaN(dir.Z))
				{
					dir = Vector3.Zero;
				}
				if (dir != Vector3.Zero)
				{
					return new ReferenceVector3(dir);
				}
			}
			return null;
		}

		/// <summary>
		/// Always returns a vector and never null; a zero vector is possible when a delegated or
		/// averaged result was zero.
		/// </summary>
		private static Vector3 ComputeEdgeInsertVertMoveValue(Edge edge, Vertex vert, ChamferEdgeOp.VertexChamferInfo vci)
		{
			Vector3 v = Vector3.Zero;
			Edge selectedEdgeA = null;
			Edge selectedEdgeB = null;

			BaseEdge[] edges = BaseVertex.GetEdgeArray(vert);

			// Keeps the first two other edges at the vertex that share a face with the edge, in
			// GetEdgeArray order, so at most one neighbour per face.
			foreach(Edge axedge in edges)
			{
				if(axedge != edge)
				{
					if((Edge.GetPolyA(axedge) != null && (Edge.GetPolyA(axedge) == Edge.GetPolyA(edge) || Edge.GetPolyA(axedge) == Edge.GetPolyB(edge))) || (Edge.GetPolyB(axedge) != null && (Edge.GetPolyB(axedge) == Edge.GetPolyA(edge) || Edge.GetPolyB(axedge) == Edge.GetPolyB(edge))))
					{
						if(selectedEdgeA == null)
						{
							selectedEdgeA = axedge;
						}
						else
						{
							selectedEdgeB = axedge;
							break;
						}
					}
				}
			}
			// Neighbours count only if they are selected.
			if(selectedEdgeA != null && selectedEdgeA.selected == false)
			{
				selectedEdgeA = null;
			}
			if(selectedEdgeB != null && selectedEdgeB.selected == false)
			{
				selectedEdgeB = null;
			}
			bool edgeLimitationUnlimited = selectedEdgeA == null && selectedEdgeB == null;

			// In boolean style with no selected face neighbour, the search widens to every
			// selected edge at the vertex, and the edge itself is counted if it is selected.
			if(ChamferUnit.isBooleanStyle && edgeLimitationUnlimited)
			{
				Edge selectedEdge1 = null;
				Edge selectedEdge2 = null;

				int numSelectedEdge = 0;
				foreach(Edge axEdge in edges)
				{
					if(axEdge.selected)
					{
						numSelectedEdge ++;
						if(selectedEdge1 == null)
						{
							selectedEdge1 = axEdge;
						}
						else
						{
							selectedEdge2 = axEdge;
						}
					}
				}
				// With exactly two selected edges at the vertex, those two become the pair.
				if(numSelectedEdge == 2)
				{
					if(selectedEdge1 == null || selectedEdge2 == null || numSelectedEdge != 2)
					{
						selectedEdge1 = null;
						selectedEdge2 = null;
					}
					if(selectedEdgeA == null && selectedEdgeB == null)
					{
						selectedEdgeA = selectedEdge1;
						selectedEdgeB = selectedEdge2;
					}
				}
				else if(numSelectedEdge > 2)
				{
					// Pass 0 starts on the edge's PolyA and pass 1 on PolyB. Each step finds
					// another edge at the vertex that borders the current face and crosses to that
					// edge's other face. A walk stops at a selected edge, at a null face, or after
					// edges.Length+2 steps so that it cannot cycle.
					for(int i = 0; i < 2; i ++)
					{
						BasePolygon axPoly = i == 0 ? Edge.GetPolyA(edge) : Edge.GetPolyB(edge);
						if(axPoly != null)
						{
							BaseEdge axEdgePre = null;
							BaseEdge axEdgeCur = edge;
							int loopIndex = 0;
							while(axPoly != null)
							{
								loopIndex ++;
								if(loopIndex > edges.Length + 2)
								{
									break;
								}
								BasePolygon axPoly2 = null;
								Edge edgeNext = null;
								foreach(Edge axEdgeX in edges)
								{
									if(axEdgeX != axEdgePre && axEdgeX != axEdgeCur)
									{
										BasePolygon axPolyA = Edge.GetPolyA(axEdgeX);
										BasePolygon axPolyB = Edge.GetPolyB(axEdgeX);
										if(axPolyA == axPoly)
										{
											axPoly2 = axPolyB;
											edgeNext = axEdgeX;
											break;
										}
										else if(axPolyB == axPoly)
										{
											axPoly2 = axPolyA;
											edgeNext = axEdgeX;
											break;
										}
									}
								}
								if(edgeNext.selected)
								{
									if(i == 0)
									{
										selectedEdgeA = edgeNext;
										break;
									}
									else
									{
										selectedEdgeB = edgeNext;
										break;
									}
								}
								axPoly = axPoly2;
								axEdgePre = axEdgeCur;
								axEdgeCur = edgeNext;
							}
						}
					}
					// Both walks ending on one edge gives no usable pair.
					if(selectedEdgeA == selectedEdgeB)
					{
						selectedEdgeA = null;
						selectedEdgeB = null;
					}
				}
			}

			bool edgeChamferNormaled = false;
			// With option 1 or spline enabled and vci reporting two selected edges, the
			// boolean-style helper decides. If it returns null, v stays zero and the fallback at
			// the end applies.
			if((((Component)edge.component).modelDesigner.EdgeChamferOption1Enabled || ((Component)edge.component).modelDesigner.chamferEdgeOp.useSpline) && vci.isTwoSelectedEdge)
			{
				ReferenceVector3 refV = ComputeEdgeInsertVertMoveValueBooleanStyle(edge, vert, vci) as ReferenceVector3;
				if(refV != null)
				{
					v = refV.v;
					edgeChamferNormaled = true;
				}
			}
			else if(selectedEdgeA != null && selectedEdgeB != null)
			{
				if(selectedEdgeA == selectedEdgeB)
				{
					v = My3DUtil.NormalizeVector3((Edge.GetVertA(edge) != vert ? GetVertexPosition(Edge.GetVertA(edge)) : GetVertexPosition(Edge.GetVertB(edge))) - GetVertexPosition(vert));
				}
				else 
				{
					Vector3 d1;
					Vector3 oPos1;
					Vector3 iPos1;
					// v is the midpoint of the two per-side oPos results from the six-argument
					// helper.
					ComputePolygonInsertVertMoveValue(edge, selectedEdgeA, null, out d1, out oPos1, out iPos1);
					Vector3 d2;
					Vector3 oPos2;
					Vector3 iPos2;
					ComputePolygonInsertVertMoveValue(edge, selectedEdgeB, null, out d2, out oPos2, out iPos2);
					float distance = Math.Min(d1.Length(), d2.Length());
					d1 = distance * My3DUtil.NormalizeVector3(d1);
					d2 = distance * My3DUtil.NormalizeVector3(d2);
					v = 0.5f * (oPos1 + oPos2);

					// Compares each face of the edge with their average normal. f1 means both
					// faces are within 15° (|dot| ≥ cos 15°) and f2 means within 5°. minDZ keeps
					// the smaller |dot|.
					if(((Component)edge.component).modelDesigner.EdgeChamferOption1Enabled || ((Component)edge.component).modelDesigner.chamferEdgeOp.useSpline)
					{
						ArrayList polys = new ArrayList();
						polys.Add(Edge.GetPolyA(edge));
						polys.Add(Edge.GetPolyB(edge));

						Vector3 avgPolyNormal = Vector3.Zero;
						foreach(Polygon axPolyA in polys)
						{
							avgPolyNormal += BasePolygon.GetAverageNormal(axPolyA);
						}
						avgPolyNormal = My3DUtil.NormalizeVector3(avgPolyNormal);

						float refAngle1 = Geometry.DegreeToRadian(15);
						float refAngle3 = Geometry.DegreeToRadian(5);
						float DOPZ = (float)Math.Cos(refAngle1);
						float DOPZ2 = (float)Math.Cos(refAngle3);
						float minDZ = float.MaxValue;

						bool f1 = true;
						bool f2 = true;
						foreach(Polygon axPolyA in polys)
						{
							BasePolygon axPoly = (BasePolygon)axPolyA;
							float axd =(float)Math.Abs(Vector3.Dot(BasePolygon.GetAverageNormal(axPoly), avgPolyNormal));
							if(axd < DOPZ)
							{
								f1 = false;
							}
							if(axd < DOPZ2)
							{
								f2 = false;
							}
							if(minDZ > axd)
							{
								minDZ = axd;
							}
						}
						Vertex ap2 = (Edge.GetVertA(selectedEdgeA) != vert ? Edge.GetVertA(selectedEdgeA) : Edge.GetVertB(selectedEdgeA)) as Vertex;
						Vertex ap3 = (Edge.GetVertA(selectedEdgeB) != vert ? Edge.GetVertA(selectedEdgeB) : Edge.GetVertB(selectedEdgeB)) as Vertex;
						// For nearly flat faces, the helper's d3, computed with the average
						// normal, replaces or blends with the midpoint v.
						if(f1 || f2)
						{
							Vector3 d3;
							ComputePolygonInsertVertMoveValue(edge, selectedEdgeA, selectedEdgeB, avgPolyNormal,out d3);
 
							// Takes the face of each selected edge that is shared with the edge,
							// defaulting to PolyB when PolyA is not shared.
							BasePolygon selectedPoly1 = (Edge.GetPolyA(selectedEdgeA) == Edge.GetPolyA(edge) || Edge.GetPolyA(selectedEdgeA) == Edge.GetPolyB(edge)) ? Edge.GetPolyA(selectedEdgeA) : Edge.GetPolyB(selectedEdgeA);
							BasePolygon selectedPoly2 = (Edge.GetPolyA(selectedEdgeB) == Edge.GetPolyA(edge) || Edge.GetPolyA(selectedEdgeB) == Edge.GetPolyB(edge)) ? Edge.GetPolyA(selectedEdgeB) : Edge.GetPolyB(selectedEdgeB);
							Vector3 fp1 = BasePolygon.GetFaceCenter(selectedPoly1, selectedEdgeA);
							Vector3 fp2 = BasePolygon.GetFaceCenter(selectedPoly2, selectedEdgeB);
							// g1 and g2 run from each selected edge's midpoint toward its face
							// centre and are then made perpendicular to that edge. They are
							// flipped when the face normal at the edge disagrees with the face's
							// average normal, and their sum sets the sign of d3.
							Vector3 g1 = fp1 - 0.5f * (GetVertexPosition(vert) + GetVertexPosition(ap2));
							Vector3 g2 = fp2 - 0.5f * (GetVertexPosition(vert) + GetVertexPosition(ap3));

							Vector3 tg1 = My3DUtil.NormalizeVector3(GetVertexPosition(ap2) - GetVertexPosition(vert));
							Vector3 tg2 = My3DUtil.NormalizeVector3(GetVertexPosition(ap3) - GetVertexPosition(vert));
						
							g1 = My3DUtil.NormalizeVector3(g1 - Vector3.Dot(g1, tg1) * tg1);
							g2 = My3DUtil.NormalizeVector3(g2 - Vector3.Dot(g2, tg2) * tg2);
						
							Vector3 polyNormalCenter1 = BasePolygon.GetAverageNormal(selectedPoly1);
							Vector3 polyNormalCenter2 = BasePolygon.GetAverageNormal(selectedPoly2);

							Vector3 averageFace1 = BasePolygon.GetFaceNormal(selectedPoly1, selectedEdgeA);
							Vector3 averageFace2 = BasePolygon.GetFaceNormal(selectedPoly2, selectedEdgeB);
						
							if(Vector3.Dot(polyNormalCenter1, averageFace1) < 0)
							{
								g1 = -g1;
							}
							if(Vector3.Dot(polyNormalCenter2, averageFace2) < 0)
							{
								g2 = -g2;
							}
							if(Vector3.Dot(d3, g1 + g2) < 0)
							{
								d3 = -d3;
							}
							// Within 5° d3 is used as is. Otherwise alpha = (minDZ −
							// cos5°)/(cos15° − cos5°), which runs from 0 at 5° to 1 at 15°. For
							// example, minDZ = cos10° ≈ 0.9848 gives alpha ≈ 0.376, so v =
							// 0.624·d3 + 0.376·v.
							if(f2)
							{
								v = d3;
							}
							else
							{
								float alpha = (minDZ - DOPZ2) / (DOPZ - DOPZ2);
								v = (1.0f - alpha) * d3 + alpha * v;
							}
						}
					}
				}
				// Results from neighbours found by the boolean search are not final; the fallback
				// below keeps only their length and uses the edge direction.
				if(edgeLimitationUnlimited == false)
					edgeChamferNormaled = true;
			}
			else if(selectedEdgeA != null)
			{
				edgeChamferNormaled = true;
				Vector3 df1;
				Vector3 oPosXX1;
				Vector3 iPosXX1;
				ComputePolygonInsertVertMoveValue(edge, selectedEdgeA, null, out df1, out oPosXX1, out iPosXX1);
				v = oPosXX1;
			}
			else if(selectedEdgeB != null)
			{
				edgeChamferNormaled = true;
				Vector3 df1;
				Vector3 oPosXX1;
				Vector3 iPosXX1;
				ComputePolygonInsertVertMoveValue(edge, selectedEdgeB, null, out df1, out oPosXX1, out iPosXX1);
				v = oPosXX1;
			}
			// The fallback is the unit vector from the vertex to the edge's other endpoint, scaled
			// to the length computed earlier when a pair was found.
			if(edgeChamferNormaled == false)
			{
				float d = 1;
				if(selectedEdgeA != null && selectedEdgeB != null)
				{
					d = v.Length();
				}
				v = My3DUtil.NormalizeVector3((Edge.GetVertA(edge) != vert ? GetVertexPosition(Edge.GetVertA(edge)) : GetVertexPosition(Edge.GetVertB(edge))) - GetVertexPosition(vert));
				if(selectedEdgeA != null && selectedEdgeB != null)
				{
					v = d * My3DUtil.NormalizeVector3(v);
				}
			}
			return v;
		}

		/// <summary>
		/// Acts only when the vertex has a single ordered fan; otherwise all outputs stay empty or
		/// null. allEdges receives the fan's edge indices, and the lists hold indices into ar_Edges
		/// and ar_Polys.
		/// </summary>
		private static void GetBorderVertexInfo2(Vertex vert,
			out ArrayList allEdges, out ArrayList outerPolys, out ArrayList outerEdges,
			out BaseEdge selectedEdgeA, out BaseEdge selectedEdgeB, out ReferenceVector3 refDir)
		{
			allEdges = new ArrayList();
			outerPolys = new ArrayList();
			outerEdges = new ArrayList();
			selectedEdgeA = null;
			selectedEdgeB = null;
			refDir = null;

			ArrayList edgeGroup = null;
			ArrayList polyGroup = null;
			BaseVertex.GetOrderedEdgesAndPolys(vert, out edgeGroup, out polyGroup);
			if(edgeGroup.Count == 1)
			{
				ArrayList edges = (ArrayList)edgeGroup[0];
				ArrayList polys = (ArrayList)polyGroup[0];

				allEdges = edges;
				int matchSetStartPos = -1;
				// Finds the first i where edges i-2, i-1 and i are all selected, wrapping around.
				// For example, with Count 5 and i = 0 it checks 3, 4 and 0. With three edges, a
				// start whose polygon at i has all its edges selected is skipped.
				for(int i = 0; i < edges.Count; i ++)
				{
					BaseEdge edge3 = vert.component.ar_Edges[(int)edges[(edges.Count + i - 2) % edges.Count]] as BaseEdge;
					BaseEdge edge1 = vert.component.ar_Edges[(int)edges[(edges.Count + i - 1) % edges.Count]] as BaseEdge;
					BaseEdge edge2 = vert.component.ar_Edges[(int)edges[i]] as BaseEdge;
					if(edge3.selected && edge1.selected && edge2.selected)
					{
						if(edges.Count == 3 && i < polys.Count)
						{
							int polyIndex = (int)polys[i];
							BaseEdge[] ax3edges = BasePolygon.GetEdgeArray(vert.component.ar_Polys[polyIndex] as BasePolygon) as BaseEdge[];
							bool isValid = true;
							foreach(Edge axe in ax3edges)
							{
								if(axe.selected == false)
								{
									isValid = false;
									break;
								}
							}
							if(isValid)
								continue;
							matchSetStartPos = i;
							break;
						}
						else
						{
							matchSetStartPos = i;
							break;
						}
					}
				}
				if(matchSetStartPos > -1)
				{
					BasePolygon refFace1 = null;
					BasePolygon refFace2 = null;
					// Walks Count-1 edges from the start. The first is selectedEdgeA, the last is
					// selectedEdgeB and those between go to outerEdges. Polygons at each position
					// before B go to outerPolys. For example, with Count 5 and start 0, A is 0,
					// the outer edges are 1 and 2, and B is 3.
					for(int i = 0; i < edges.Count - 1; i ++)
					{
						int currPos = (matchSetStartPos + i) % edges.Count;
						BaseEdge edge1 = vert.component.ar_Edges[(int)edges[currPos]] as BaseEdge;
						if(i == 0)
						{
							selectedEdgeA = edge1;
							refFace1 = vert.component.ar_Polys[(int)polys[(polys.Count + currPos - 1) % polys.Count]];
						}
						else if(i == edges.Count - 1 - 1)
						{
							selectedEdgeB = edge1;
							refFace2 = vert.component.ar_Polys[(int)polys[(currPos + 1) % polys.Count]];
						}
						else
						{
							outerEdges.Add(edge1);
						}
						if(i < edges.Count - 1 - 1 && currPos < polys.Count)
						{
							outerPolys.Add(vert.component.ar_Polys[(int)polys[currPos]]);
						}
					}
					// refDir is the normalized sum of A's inward direction in the face before the
					// run and B's in the face after it.
					if(selectedEdgeA != null && selectedEdgeB != null)
					{
						Vector3 inDirA = BasePolygon.GetEdgeInwardDir(refFace1, selectedEdgeA);
						Vector3 inDirB = BasePolygon.GetEdgeInwardDir(refFace2, selectedEdgeB);
						refDir = new ReferenceVector3(My3DUtil.NormalizeVector3(inDirA + inDirB));
					}
				}
			}
		}
	}
}
