/*
 * Compares polygons by shape and groups a component's polygons into UV islands for the UV unwrap
 * operation. PolygonShape stores a polygon's world-space side lengths, corner angles and
 * perimeter, plus a mirrored copy, so IsSimilar can compare two polygons starting from a matched
 * pair of edges. UVObject creates UVPoly records and groups polygons into UVIsland instances by
 * flood-filling through shared vertex attaching groups. UVIsland.SelectSimilar uses PolygonShape
 * to grow a one-to-one mapping of polygons, edges and vertices from a starting edge onto an
 * island. Several passes use the polygon flags generalFlag, generalFlag1 and generalFlag2 as
 * scratch marks, so their values on entry matter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Drawing2D;

using SlimDX;
using DevExpress.XtraEditors;

using LanlaNor;

namespace LanlaNor.AnimationDesign {
	public partial class UVUnwrapOp : BaseModelingOperation {
		private partial class PolygonShape {
			/// <summary>
			/// Returns true when pA and pB have the same vertex count and their rings match when
			/// walked in step, starting at eA in psA and at eB in psB. Side lengths are compared
			/// after scaling B to A's perimeter, and corner angles are compared directly. iA and iB
			/// return the edges' positions in the edge arrays, or stay -1.
			/// </summary>
			public static bool IsSimilar(float similarWeight, Edge eA, Polygon pA, Edge eB, Polygon pB, PolygonShape psA, PolygonShape psB, out int iA, out int iB) {
				iA = -1;
				iB = -1;
				// Polygons with different vertex counts fail here, and iA and iB stay -1.
				if (pA.component.ar_PolyVertexInfos[pA.polyIndexInArray].numVertexs_XXX == pB.component.ar_PolyVertexInfos[pB.polyIndexInArray].numVertexs_XXX) {
					// The index of the anchor edge is the rotation offset used to line up the two
					// rings. If either edge is missing from its shape, the method returns false.
					for (int i = 0; i < psA.pes.Length; i++) {
						if (psA.pes[i] == eA) {
							iA = i;
							break;
						}
					}
					for (int i = 0; i < psB.pes.Length; i++) {
						if (psB.pes[i] == eB) {
							iB = i;
							break;
						}
					}
					if (iA > -1 && iB > -1) {
						// The tolerance grows with similarWeight. For example, 0.19 gives 0.19 /
						// sqrt(0.81) ≈ 0.211, and 0.36 gives 0.36 / 0.8 = 0.45.
						float ratioPara = similarWeight / (float)Math.Sqrt(1 - similarWeight);
						// The scale factor makes the match independent of size. A perimeter of 6
						// against 3 gives 2, so B's sides are doubled before they are compared.
						float overLap_IsSimilar = psA.borderLength / psB.borderLength;
						// A zero or extreme perimeter ratio would make the scaled comparison
						// meaningless, so such pairs are treated as not similar.
						if (!System.Single.IsNaN(overLap_IsSimilar) && !System.Single.IsInfinity(overLap_IsSimilar) && overLap_IsSimilar > 0.0001f && overLap_IsSimilar < 10000) {
							for (int j = 0; j < psA.pvs.Length; j++) {
								// Both rings advance together from their anchors and wrap with
								// modulo. For a quad with iA=1, positions 1,2,3,0 are checked.
								int checkIndA = (j + iA) % psA.pvs.Length;
								int checkIndB = (j + iB) % psB.pvs.Length;
								float checkDisA = psA.borderLengths[checkIndA];
								float checkDisB = overLap_IsSimilar * psB.borderLengths[checkIndB];
								float checkAngA = psA.cornerAngles[checkIndA];
								float checkAngB = psB.cornerAngles[checkIndB];
								float abs_checkDis = Math.Abs(checkDisA - checkDisB);
								float abs_checkAng = Math.Abs(checkAngA - checkAngB);
								// Each difference is measured against B's scaled value. With
								// ratioPara 0.211 and a scaled side of 2, A's side may differ by
								// up to 0.422, so 2.3 passes and 2.5 fails.
								if (abs_checkDis > ratioPara * checkDisB) return false;
								if (abs_checkAng > ratioPara * checkAngB) return false;
							}
							return true;
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Used only to assemble the mirrored shape. Fields are filled in directly afterwards.
			/// </summary>
			public PolygonShape() {
			}
			/// <summary>
			/// Precomputes the data IsSimilar needs: vertex and edge order, then per-vertex side
			/// lengths and corner angles in world space. After that it builds a mirrored shape that
			/// walks the ring in the opposite direction.
			/// </summary>
			public PolygonShape(Polygon poly) {
				this.poly = poly;
				pvs = poly.GetVertexArray();
				pes = poly.GetEdgeArray();
				Vector3[] vs = new Vector3[pvs.Length];
				for (int i = 0; i < pvs.Length; i++) {
					BaseVertex v = pvs[i];
					// Positions go through the frame's combined matrix, so lengths and angles
					// reflect the transformed model and not its local coordinates.
					vs[i] = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
				}
				borderLengths = new float[pvs.Length];
				cornerAngles = new float[pvs.Length];
				for (int i = 0; i < pvs.Length; i++) {
					// The previous index wraps. At i=0 with 4 vertices, (4+0-1)%4 = 3.
					Vector3 position0 = vs[(pvs.Length + i - 1) % pvs.Length];
					Vector3 position1 = vs[i];
					Vector3 position2 = vs[(i + 1) % pvs.Length];
					// borderLengths[i] is the side from vertex i to vertex i+1, and
					// cornerAngles[i] is the angle at vertex i between the next and previous
					// sides.
					borderLengths[i] = (position1 - position2).Length();
					borderLength += borderLengths[i];
					cornerAngles[i] = My3DUtil.GetAngleBetweenTwoVectors(position2 - position1, position0 - position1);
				}
				// The mirrored order keeps the first vertex and reverses the rest. For v0,v1,v2,v3
				// it gives v0,v3,v2,v1, so index 0 still anchors the same corner.
				pvs_Semmytry = new BaseVertex[pvs.Length];
				pvs_Semmytry[0] = pvs[0];
				for (int i = 1; i < pvs.Length; i++) {
					pvs_Semmytry[i] = pvs[pvs.Length - i];
				}
				// The edge list is fully reversed. For e0,e1,e2,e3 it gives e3,e2,e1,e0, which
				// lines up with the mirrored vertex order when edge i joins vertex i and vertex
				// i+1.
				pes_Semmytry = new BaseEdge[pes.Length];
				for (int i = 0; i < pes.Length; i++) {
					pes_Semmytry[i] = pes[pes.Length - 1 - i];
				}
				vs = new Vector3[pvs_Semmytry.Length];
				for (int i = 0; i < pvs_Semmytry.Length; i++) {
					BaseVertex v = pvs_Semmytry[i];
					vs[i] = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
				}
				borderLengths_Semmytry = new float[pvs_Semmytry.Length];
				cornerAngles_Semmytry = new float[pvs_Semmytry.Length];
				for (int i = 0; i < pvs_Semmytry.Length; i++) {
					Vector3 position0 = vs[(pvs_Semmytry.Length + i - 1) % pvs_Semmytry.Length];
					Vector3 position1 = vs[i];
					Vector3 position2 = vs[(i + 1) % pvs_Semmytry.Length];
					borderLengths_Semmytry[i] = (position1 - position2).Length();
					borderLength_Semmytry += borderLengths[i];
					cornerAngles_Semmytry[i] = My3DUtil.GetAngleBetweenTwoVectors(position2 - position1, position0 - position1);
				}
				// The mirrored shape's own polygonShape_Symmetry stays null, and callers test for
				// null before switching to a mirror.
				polygonShape_Symmetry = new PolygonShape();
				polygonShape_Symmetry.poly = poly;
				polygonShape_Symmetry.pvs = pvs_Semmytry;
				polygonShape_Symmetry.pes = pes_Semmytry;
				polygonShape_Symmetry.borderLength = borderLength_Semmytry;
				polygonShape_Symmetry.borderLengths = borderLengths_Semmytry;
				polygonShape_Symmetry.cornerAngles = cornerAngles_Semmytry;
			}
		}

		private class UVObject {
			/// <summary>
			/// Components with this many polygons or more get no UV data. Their lists stay empty.
			/// </summary>
			public static int MaxWorkablePolyCount = 500000;
			public UVUnwrapOp uvUnwrapOp;
			public Component component;
			public bool visible;
			public ArrayList uvVerticesInternal = new ArrayList();
			public ArrayList uvPolys = new ArrayList();
			public ArrayList uvIslands = new ArrayList();
			public UVObject(UVUnwrapOp uvUnwrapOp, Component component) {
				this.uvUnwrapOp = uvUnwrapOp;
				this.component = component;
				if (component.ar_Polys.Length < MaxWorkablePolyCount) {
					//建立点表
					Hashtable vTable = new Hashtable();
					// One holder per mesh vertex. vTable maps each Vertex to its holder so polygon
					// corners can find their UV vertices.
					ArrayList uvVertexHolders = new ArrayList();
					foreach (Vertex v in component.ar_Vertexs) {
						UVVertexHolder uvVertexHolder = new UVVertexHolder(v);
						uvVertexHolders.Add(uvVertexHolder);
						vTable.Add(v, uvVertexHolder);
					}
					// uvVerticesInternal collects every UV vertex of every holder, in vertex
					// order.
					foreach (UVVertexHolder uvVertexHolder in uvVertexHolders) {
						foreach (UVVertex uvVertex in uvVertexHolder.uvVertices) {
							uvVerticesInternal.Add(uvVertex);
						}
					}
					Hashtable pTable = new Hashtable();
					foreach (Polygon p in component.ar_Polys) {
						UVPoly uvPoly = new UVPoly(p, p.polyIndexInArray);
						pTable[p] = uvPoly;
						uvPolys.Add(uvPoly);
						// For each corner of p, only the first UV vertex whose attaching group
						// contains p is added, so each corner contributes at most one UV vertex.
						foreach (Vertex v in p.GetVertexArray()) {
							foreach (UVVertex uvVertex in ((UVVertexHolder)vTable[v]).uvVertices) {
								bool ifVertexBelongsToPoly = false;
								// Group 0 is stored as smoothGroup0 plus attachingGroup0. Any
								// other vag index points into attachingGroupsExtended shifted by
								// one.
								if (uvVertex.vag == 0) {
									if (VertexAttachingGroup.ContainsPoly(ref uvVertex.vertex.component.ar_VertexSmoothGroupInfos[uvVertex.vertex.vertexIndexInArray].smoothGroup0, ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroup0, p)) {
										uvPoly.uvVertices.Add(uvVertex);
										ifVertexBelongsToPoly = true;
									}
								} else {
									if (VertexAttachingGroup.ContainsPoly(ref uvVertex.vertex.component.ar_VertexAttachingGroupInfos[uvVertex.vertex.vertexIndexInArray].attachingGroupsExtended[uvVertex.vag - 1], p)) {
										uvPoly.uvVertices.Add(uvVertex);
										ifVertexBelongsToPoly = true;
									}
								}
								if (ifVertexBelongsToPoly) break;
							}
						}
					}
					// Here generalFlag means the polygon is not yet assigned to an island. It is
					// cleared as polygons are taken.
					foreach (Polygon p in component.ar_Polys) p.generalFlag = true;
					foreach (Polygon p in component.ar_Polys) {
						if (p.generalFlag) {
							ArrayList polygons = new ArrayList();
							ArrayList polygonss = new ArrayList();
							ArrayList operatePolygons = new ArrayList();
							operatePolygons.Add(p);
							// Breadth-first growth. Each round moves the frontier into the island,
							// then gathers unassigned polygons that share a vertex attaching group
							// with a frontier polygon.
							while (operatePolygons.Count > 0) {
								foreach (Polygon op in operatePolygons) {
									polygons.Add(op);
									op.generalFlag = false;
								}
								polygonss.Clear();
								foreach (Polygon op in operatePolygons) {
									ArrayList alA = new ArrayList();
									foreach (Vertex v in op.GetVertexArray()) {
										// Finds the one attaching group of v that holds op, then
										// takes every still-unassigned polygon of that group.
										// Polygons sharing only a position but not a group are not
										// joined, which keeps separate UV islands apart.
										for (int attGInd = 0; attGInd < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; attGInd++) {
											bool ifVertexBelongsToPoly = false;
											if (attGInd == 0) {
												if (VertexAttachingGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, op)) {
													foreach (Polygon opA in VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0)) {
														if (opA.generalFlag) {
															alA.Add(opA);
														}
													}
													ifVertexBelongsToPoly = true;
												}
											} else {
												if (VertexAttachingGroup.ContainsPoly(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[attGInd - 1], op)) {
													foreach (Polygon opA in VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[attGInd - 1])) {
														if (opA.generalFlag) {
															alA.Add(opA);
														}
													}
													ifVertexBelongsToPoly = true;
												}
											}
											if (ifVertexBelongsToPoly) break;
										}
									}
									if (alA.Count > 0) {
										polygonss.Add(alA);
									}
								}
								operatePolygons.Clear();
								// Two frontier polygons can gather the same neighbour. Setting
								// generalFlag1 on all candidates and clearing it on first use adds
								// each neighbour to the next frontier only once.
								foreach (ArrayList alA in polygonss) {
									foreach (Polygon polyA in alA) {
										polyA.generalFlag1 = true;
									}
								}
								foreach (ArrayList alA in polygonss) {
									foreach (Polygon polyA in alA) {
										if (polyA.generalFlag1) {
											operatePolygons.Add(polyA);
											polyA.generalFlag1 = false;
										}
									}
								}
							}
							// pTable lets the island find the UVPoly built for each of its
							// polygons.
							UVIsland uvIsland = new UVIsland(uvUnwrapOp, component, polygons, pTable);
							uvIslands.Add(uvIsland);
						}
					}
					// The lookup tables are needed only during construction.
					vTable.Clear();
					pTable.Clear();
				}
			}
			/// <summary>
			/// After each island builds its seam data, the per-vertex and per-poly lists are
			/// dropped. Dispose then finds uvPolys null and does not reach their paths.
			/// </summary>
			public void BuildSeamEdgesInfo(bool forExport) {
				foreach (UVIsland uvIsland in uvIslands) {
					uvIsland.BuildSeamEdgesInfo(forExport);
				}
				uvVerticesInternal = null;
				uvPolys = null;
			}
			/// <summary>
			/// Each list is checked for null, so this works before or after BuildSeamEdgesInfo.
			/// </summary>
			public void Dispose() {
				if (uvVerticesInternal != null) {
					uvVerticesInternal.Clear();
				}
				if (uvPolys != null) {
					foreach (UVPoly uvPoly in uvPolys) {
						if (uvPoly.path != null) {
							uvPoly.path.Dispose();
						}
					}
					uvPolys.Clear();
				}
				if (uvIslands != null) {
					uvIslands.Clear();
				}
			}
		}

		private partial class UVIsland {
			private UVUnwrapOp uvUnwrapOp;
			private UVUnwrapFormDerived uvFrm;
			public Component component;
			public ArrayList polys;
			public ArrayList uvVertices;
			public UVEdge[] allEdges;
			public UVEdge[] seamEdges;
			public UVVertex[] seamVerts;
			public bool flipped;
			public bool generalFlag;
			public Rectangle rect;
			private FaceCellInfo faceCellInfo;
			public float texelDensity;
			#region FaceRelated
			private UVUnwrapForm.CustomVertex[] renderVertices_Face;
			private UVUnwrapForm.CustomVertex[] renderVertices_Face_Selected;
			private UVUnwrapForm.CustomVertex[] renderVertices_Face_Flipped;
			private UVUnwrapForm.CustomVertex[] renderVertices_Face_NotFlipped;
			private uint[] faceIndices_Unselected;
			private int numFaces_Unselected;
			private uint[] faceIndices_Selected;
			private int numFaces_Selected;
			#endregion
			#region EdgeRelated
			private UVUnwrapForm.CustomVertex[] renderVertices_Edge_Selection;
			private UVUnwrapForm.CustomVertex[] renderVertices_Edge;
			private UVUnwrapForm.CustomVertex[] renderVertices_Edge_Seam;
			private uint[] edgeIndices;
			private int renderEdgesCount;
			private uint[] edgeIndices_Seam;
			private int renderEdgesCount_Seam;
			private uint[] edgeIndices_Selection;
			private int renderEdgesCount_Selection;
			#endregion
			#region GetUnwrapTransform_UVIsland
			private float[] areas_3d;
			private float[] areas_uv;
			public PackInfo packInfo;
			public RectangleF uvRect;
			#endregion
			public EdgeRenderInfo edgeRenderInfo;
			/// <summary>
			/// Tries to map the island onto polygons around iniEdge. For each side of the edge it
			/// seeks a border edge of the island whose polygon matches, then spreads across shared
			/// edges until every island polygon is paired. Successful polygon, edge and vertex maps
			/// go into slot 0 or 1 of the output arrays. Island polygons are expected to carry
			/// generalFlag, and candidate polygons must not.
			/// </summary>
			public static void SelectSimilar(UVUnwrapFormDerived frm, float similarWeight, bool symmetrical, bool confineToSimilarIslandsOnly, Edge iniEdge, Polygon iniPolyIn, UVIsland island, ArrayList islandBorderEdges, Hashtable tb_poly_polyShape, Hashtable[] tbs_pA_pB, Hashtable[] tbs_pB_pA, Hashtable[] tbs_eA_eB, Hashtable[] tbs_eB_eA, Hashtable[] tbs_vA_vB, Hashtable[] tbs_vB_vA) {
				BasePolygon polyA = iniEdge.GetPolyA();
				BasePolygon polyB = iniEdge.GetPolyB();
				// indP 0 tries the polygon on one side of iniEdge and indP 1 the other. Each pass
				// starts with generalFlag2 cleared on the island.
				for (int indP = 0; indP < 2; indP++) {
					foreach (Polygon pA in island.polys) {
						pA.generalFlag2 = false;
					}
					Polygon iniPoly = indP == 0 ? (Polygon)polyA : (Polygon)polyB;
					if (iniPoly != null) {
						// The start polygon must be outside the marked set and not already claimed
						// (generalFlag1), not old and not hidden. If iniPolyIn is given, only that
						// side is tried.
						if (!iniPoly.generalFlag && !iniPoly.generalFlag1 && !iniPoly.isOldPoly && !iniPoly.hidden && !iniPoly.isolatedHidden && (iniPolyIn == null || iniPoly == iniPolyIn)) {
							Hashtable tbA = new Hashtable();
							Hashtable tbB = new Hashtable();
							Hashtable tb_eA_eB = new Hashtable();
							Hashtable tb_eB_eA = new Hashtable();
							Hashtable tb_vA_vB = new Hashtable();
							Hashtable tb_vB_vA = new Hashtable();
							foreach (UVEdge uvEdge in islandBorderEdges) {
								BasePolygon polyA1 = uvEdge.polyEdge.GetPolyA();
								BasePolygon polyB1 = uvEdge.polyEdge.GetPolyB();
								// The border edge's polygon on the marked side is the island
								// polygon to match against.
								Polygon similarPoly = polyA1 != null && polyA1.generalFlag ? (Polygon)polyA1 : (Polygon)polyB1;
								if (island.polys.Contains(similarPoly)) {
									PolygonShape psA = (PolygonShape)tb_poly_polyShape[iniPoly];
									PolygonShape psB = (PolygonShape)tb_poly_polyShape[similarPoly];
									// In symmetrical mode the island polygon is compared through
									// its mirrored ring.
									if (symmetrical && psB.polygonShape_Symmetry != null) {
										psB = psB.polygonShape_Symmetry;
									}
									int ind0;
									int ind1;
									if (PolygonShape.IsSimilar(similarWeight, iniEdge, iniPoly, (Edge)uvEdge.polyEdge, similarPoly, psA, psB, out ind0, out ind1)) {
										// Seeds the vertex and edge maps by walking both rings in
										// step from the matched offsets.
										for (int i = 0; i < psA.pes.Length; i++) {
											int indA = (i + ind0) % psA.pes.Length;
											int indB = (i + ind1) % psB.pes.Length;
											BaseVertex vA = psA.pvs[indA];
											BaseVertex vB = psB.pvs[indB];
											tb_vA_vB[vA] = vB;
											tb_vB_vA[vB] = vA;
											BaseEdge eA = psA.pes[indA];
											BaseEdge eB = psB.pes[indB];
											tb_eA_eB[eA] = eB;
											tb_eB_eA[eB] = eA;
										}
										ArrayList edgesA = new ArrayList();
										ArrayList edgesB = new ArrayList();
										edgesA.Add(iniEdge);
										edgesB.Add(uvEdge.polyEdge);
										ArrayList polysA = new ArrayList();
										ArrayList polysB = new ArrayList();
										polysA.Add(iniPoly);
										polysB.Add(similarPoly);
										tbA[iniPoly] = similarPoly;
										tbB[similarPoly] = iniPoly;
										// generalFlag1 marks candidate polygons already claimed
										// and generalFlag2 marks island polygons already paired,
										// so neither is matched twice.
										iniPoly.generalFlag1 = true;
										similarPoly.generalFlag2 = true;
										ArrayList PSs0 = new ArrayList();
										PSs0.Add(psA);
										ArrayList PSs1 = new ArrayList();
										PSs1.Add(psB);
										ArrayList ind0s = new ArrayList();
										ind0s.Add(ind0);
										ArrayList ind1s = new ArrayList();
										ind1s.Add(ind1);
										bool ifSurroundingPolysAreAlsoSimlar = true;
										// Each round expands every pair found in the previous
										// round and collects the new pairs for the next round.
										do {
											ArrayList PSs0s = new ArrayList();
											ArrayList PSs1s = new ArrayList();
											ArrayList ind0ss = new ArrayList();
											ArrayList ind1ss = new ArrayList();
											for (int PSsInd = 0; PSsInd < PSs0.Count; PSsInd++) {
												PolygonShape psA1 = (PolygonShape)PSs0[PSsInd];
												PolygonShape psB1 = (PolygonShape)PSs1[PSsInd];
												// Shapes stored from earlier rounds may already be
												// mirrored. A mirror has no mirror of its own, so
												// the null test avoids flipping twice.
												if (symmetrical && psB1.polygonShape_Symmetry != null) {
													psB1 = psB1.polygonShape_Symmetry;
												}
												int ind0B = (int)ind0s[PSsInd];
												int ind1B = (int)ind1s[PSsInd];
												// Starting at 1 skips the anchor edge, whose far
												// side was already handled.
												for (int i = 1; i < psA1.pes.Length; i++) {
													int indA = (i + ind0B) % psA1.pes.Length;
													int indB = (i + ind1B) % psB1.pes.Length;
													Edge edgeA = (Edge)psA1.pes[indA];
													Edge edgeB = (Edge)psB1.pes[indB];
													BasePolygon similarPolyA = edgeA.GetPolyA();
													BasePolygon similarPolyB = edgeA.GetPolyB();
													BasePolygon similarPolyC = edgeB.GetPolyA();
													BasePolygon similarPolyD = edgeB.GetPolyB();
													// From each pair of matched edges, takes the
													// unclaimed polygon across edgeA and the unpaired,
													// marked polygon across edgeB.
													Polygon similarPolyA1 = similarPolyA != null && !similarPolyA.generalFlag1 ? (Polygon)similarPolyA : (Polygon)similarPolyB;
													Polygon similarPolyB1 = similarPolyC != null && similarPolyC.generalFlag && !similarPolyC.generalFlag2 ? (Polygon)similarPolyC : (Polygon)similarPolyD;
													if (similarPolyB1 != null && similarPolyB1.generalFlag && !similarPolyB1.generalFlag2 && island.polys.Contains(similarPolyB1) && similarPolyA1 != null && !similarPolyA1.generalFlag && !similarPolyA1.generalFlag1 && !similarPolyA1.isOldPoly && !similarPolyA1.hidden && !similarPolyA1.isolatedHidden) {
														PolygonShape psA2 = (PolygonShape)tb_poly_polyShape[similarPolyA1];
														PolygonShape psB2 = (PolygonShape)tb_poly_polyShape[similarPolyB1];
														if (symmetrical && psB2.polygonShape_Symmetry != null) {
															psB2 = psB2.polygonShape_Symmetry;
														}
														int ind0C;
														int ind1C;
														if (PolygonShape.IsSimilar(similarWeight, edgeA, similarPolyA1, edgeB, similarPolyB1, psA2, psB2, out ind0C, out ind1C)) {
															// A polygon, vertex or edge that is already mapped
															// to something else marks the attempt as failed, and
															// the growth stops after this round.
															if (tbA[similarPolyA1] != null && tbA[similarPolyA1] != similarPolyB1) {
																ifSurroundingPolysAreAlsoSimlar = false;
																break;
															}
															if (tbB[similarPolyB1] != null && tbB[similarPolyB1] != similarPolyA1) {
																ifSurroundingPolysAreAlsoSimlar = false;
																break;
															}
															tbA[similarPolyA1] = similarPolyB1;
															tbB[similarPolyB1] = similarPolyA1;
															for (int j = 0; j < psA2.pes.Length; j++) {
																int indA1 = (j + ind0C) % psA2.pes.Length;
																int indB1 = (j + ind1C) % psB2.pes.Length;
																BaseVertex vA1 = psA2.pvs[indA1];
																BaseVertex vB1 = psB2.pvs[indB1];
																if (tb_vA_vB[vA1] != null && tb_vA_vB[vA1] != vB1) {
																	ifSurroundingPolysAreAlsoSimlar = false;
																	break;
																}
																if (tb_vB_vA[vB1] != null && tb_vB_vA[vB1] != vA1) {
																	ifSurroundingPolysAreAlsoSimlar = false;
																	break;
																}
																tb_vA_vB[vA1] = vB1;
																tb_vB_vA[vB1] = vA1;
																BaseEdge eA1 = psA2.pes[indA1];
																BaseEdge eB1 = psB2.pes[indB1];
																if (tb_eA_eB[eA1] != null && tb_eA_eB[eA1] != eB1) {
																	ifSurroundingPolysAreAlsoSimlar = false;
																	break;
																}
																if (tb_eB_eA[eB1] != null && tb_eB_eA[eB1] != eA1) {
																	ifSurroundingPolysAreAlsoSimlar = false;
																	break;
																}
																tb_eA_eB[eA1] = eB1;
																tb_eB_eA[eB1] = eA1;
															}
															polysA.Add(similarPolyA1);
															polysB.Add(similarPolyB1);
															similarPolyA1.generalFlag1 = true;
															similarPolyB1.generalFlag2 = true;
															PSs0s.Add(psA2);
															PSs1s.Add(psB2);
															ind0ss.Add(ind0C);
															ind1ss.Add(ind1C);
														}
													}
												}
												if (!ifSurroundingPolysAreAlsoSimlar) break;
											}
											// When a round adds no new pair, growth is complete.
											if (PSs0s.Count == 0) break;
											PSs0 = PSs0s;
											PSs1 = PSs1s;
											ind0s = ind0ss;
											ind1s = ind1ss;
										} while (ifSurroundingPolysAreAlsoSimlar);
										// Success needs every island polygon to be paired, not
										// just a patch around the start.
										if (ifSurroundingPolysAreAlsoSimlar && tbA.Count == island.polys.Count) {
											if (confineToSimilarIslandsOnly) {
												bool similarIslandFound = false;
												// Optionally the matched candidates must make up
												// exactly one existing island: same polygon count
												// and all contained.
												foreach (UVIsland isl in island.uvUnwrapOp.uvUnwrapForm.uvIslands) {
													if (isl.polys.Count == tbA.Count) {
														bool isTheSame = true;
														foreach (Polygon pA in tbA.Keys) {
															if (!isl.polys.Contains(pA)) {
																isTheSame = false;
																break;
															}
														}
														if (isTheSame) {
															similarIslandFound = true;
															break;
														}
													}
												}
												if (!similarIslandFound) ifSurroundingPolysAreAlsoSimlar = false;
											}
										}
										if (ifSurroundingPolysAreAlsoSimlar && tbA.Count == island.polys.Count) {
											if (ifSurroundingPolysAreAlsoSimlar) {
												// On success the tables are kept and no further
												// border edges are tried for this side. generalFlag1
												// stays set on the matched polygons.
												tbs_pA_pB[indP] = tbA;
												tbs_pB_pA[indP] = tbB;
												tbs_eA_eB[indP] = tb_eA_eB;
												tbs_eB_eA[indP] = tb_eB_eA;
												tbs_vA_vB[indP] = tb_vA_vB;
												tbs_vB_vA[indP] = tb_vB_vA;
												break;
											}
										} else {
											// After a failed attempt the flags and tables are reset, so
											// the next border edge can retry from a clean state.
											tbA.Clear();
											tbB.Clear();
											tb_eA_eB.Clear();
											tb_eB_eA.Clear();
											tb_vA_vB.Clear();
											tb_vB_vA.Clear();
											foreach (Polygon pA in polysA) {
												pA.generalFlag1 = false;
											}
											foreach (Polygon pA in polysB) {
												pA.generalFlag2 = false;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Returns true when both lists have the same polygon count and the same number of
			/// distinct vertices. Distinct vertices are counted by resetting and then setting
			/// Vertex.generalFlag, which is left overwritten.
			/// </summary>
			public static bool TwoPolyArraysHaveTheSameNumberPolygonsAndVertices(ArrayList polysA, ArrayList polysB) {
				if (polysA.Count == polysB.Count) {
					ArrayList vsA = new ArrayList();
					foreach (Polygon pA in polysA) {
						foreach (Vertex v in pA.GetVertexArray()) {
							v.generalFlag = false;
						}
					}
					foreach (Polygon pA in polysA) {
						foreach (Vertex v in pA.GetVertexArray()) {
							if (!v.generalFlag) {
								v.generalFlag = true;
								vsA.Add(v);
							}
						}
					}
					ArrayList vsB = new ArrayList();
					foreach (Polygon pA in polysB) {
						foreach (Vertex v in pA.GetVertexArray()) {
							v.generalFlag = false;
						}
					}
					foreach (Polygon pA in polysB) {
						foreach (Vertex v in pA.GetVertexArray()) {
							if (!v.generalFlag) {
								v.generalFlag = true;
								vsB.Add(v);
							}
						}
					}
					if (vsA.Count == vsB.Count) {
						return true;
					}
				}
				return false;
			}
			/// <summary>
			/// With equal counts, marks A's polygons, clears the mark on B's, and returns false if
			/// any A polygon is still marked. Two empty lists return true, and generalFlag ends up
			/// false on the polygons of both lists.
			/// </summary>
			public static bool AreTwoPolyArraysTheSame(ArrayList polysA, ArrayList polysB) {
				if (polysA.Count == polysB.Count) {
					foreach (Polygon pA in polysA) {
						pA.generalFlag = true;
					}
					foreach (Polygon pA in polysB) {
						pA.generalFlag = false;
					}
					foreach (Polygon pA in polysA) {
						if (pA.generalFlag) {
							return false;
						}
					}
					return true;
				}
				return false;
			}
		}
	}
}
