/*
 * Part of the chamfer unit that cleans up geometry after a chamfer, keeps the chamfer loop-edge
 * lists, edits and draws per-vertex and per-edge chamfer weights, and saves and restores vertex
 * positions. RemoveRedundantItems sends control to the chop path or the refine path. The chop path
 * finds, at each end of every chamfer edge, the pair of neighbouring vertices on the edge's own
 * polygons. It then removes the chamfer edges, joins each pair with an edge, and removes the edges
 * of the chamfer vertices. Selection, weight and render methods share vertex_weight_table and
 * edge_weight_table and follow the weight-mode flags of chamferEdgeOp. Render also stores screen
 * positions in the info objects. RecordVertexOriginalPositions must run before
 * RestoreVertexOriginalPositions, because the two match positions by vertex index.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections.Generic;
namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		/// <summary>
		/// 倒角過程中暫時住存倒角單位資料的類別
		/// </summary>
		partial class ChamferUnit
		{
			public static int FlattenAxis = -1;

			/// <summary>
			/// 自動 weld 功能的開關
			/// </summary>
			public static bool AutoWeldOnly = false;

			/// <summary>
			/// 在某些情況下倒角會不平整且 edge 不垂直於與 edge 相接 polygon，緩和其效果的開關
			/// </summary>
			public static bool RelaxResult = true;

			// 倒角 weld target 使用的資料容器
			public class VerteWeldTarget
			{
				public Vertex vert;
			}

			/// <summary>
			/// 相鄰兩片 polygon：目前只有 d2d 作用時有用
			/// </summary>
			public class AdjEdgePair
			{
				public Edge edgeA;
				public Edge edgeB;
				public Polygon poly;
				public bool isQuadPoly;

				public AdjEdgePair overlapAdjEdgePair;
				public bool sudivided;

				public Vertex[][] vertexSmoothArray;

				// siblingA：can be null
				public AdjEdgePair siblingA;
				public AdjEdgePair siblingB;

				public VertexChamferInfo vciA;
				public VertexChamferInfo vciB;

				public bool generalFlag;

				/// <summary>
				/// The shared polygon is edgeA's polyA when edgeB also borders it; otherwise
				/// edgeA's polyB is taken. isQuadPoly is true when the polygon's edge-info entry
				/// reports exactly 4 edges.
				/// </summary>
				public AdjEdgePair(Edge edgeA, Edge edgeB)
				{
					this.edgeA = edgeA;
					this.edgeB = edgeB;
					this.poly = (edgeA.GetPolyA() == edgeB.GetPolyA() || edgeA.GetPolyA() == edgeB.GetPolyB() ? (Polygon)edgeA.GetPolyA() : (Polygon)edgeA.GetPolyB());
					this.isQuadPoly = this.poly.component.ar_PolyEdgeInfos[this.poly.polyIndexInArray].numEdges_XXX == 4;
				}
			}

			class AdjEdgePairCouple
			{
				public Edge edge;
				public Vertex vertA;
				public Vertex vertB;
				public AdjEdgePair adjEdgePairA;
				public AdjEdgePair adjEdgePairB;

				/// <summary>
				/// vertA and vertB hold the endpoints as they were at construction. A later
				/// SetVertA or SetVertB on the edge, as AddChamferLoopEdges does, leaves these
				/// fields unchanged.
				/// </summary>
				public AdjEdgePairCouple(Edge edge)
				{
					this.edge = edge;
					this.vertA = (Vertex)edge.GetVertA();
					this.vertB = (Vertex)edge.GetVertB();
				}
			}

			[Obsolete("useless")]
			class VertexSmoothInfo
			{
				public Vertex vertex;
				public Vector3 vMove;

				public VertexSmoothInfo(Vertex vertex)
				{
					this.vertex = vertex;
				}
			}

			partial class EdgeInsertVertexInfo
			{
				public BaseEdge edge;
				public BaseVertex[] verts;
				public BaseVertex[] verts2;

				public EdgeInsertVertexInfo(Edge edge, BaseVertex[] verts)
				{
					this.edge = edge;
					this.verts = verts;
				}
			}

			/// <summary>
			/// Chop cleanup. It saves the selection state, removes the chamfer edges, reconnects
			/// the vertices around them with new edges, removes the edges of the chamfer vertices,
			/// and then restores the selection. New connecting edges go into both internalLoopEdges
			/// and chamferLoopEdges.
			/// </summary>
			private void RemoveRedundantItemsChop()
			{
				// Taken only in polygon-chamfer mode: this snapshot of the existing polygons lets
				// the end of the method pick out and deselect the polygons created by this
				// cleanup.
				ArrayList originalPolygonArray = new ArrayList();
				if (chamferEdgeOp.chamferPolygon)
				{
					foreach (Polygon poly in component.ar_Polys)
					{
						if (poly == null)
						{
							continue;
						}
						originalPolygonArray.Add(poly);
					}
				}

				// Keeps the user's edge selection for the edge-mode restore at the end, then
				// clears every edge so that only chamfer edges are selected when the first
				// RemoveEdges runs.
				ArrayList ar_selEdges = new ArrayList();
				foreach (Edge edge in component.ar_Edges)
				{
					if (edge == null)
					{
						continue;
					}
					if (edge.selected)
					{
						ar_selEdges.Add(edge);
					}
					edge.selected = false;
				}

				#region 把倒角收縮的 vertex 連出來

				ArrayList tmp_Array0 = new ArrayList();
				ArrayList tmp_Array1 = new ArrayList();
				// Each chamfer edge is marked for removal. At each of its two endpoints, the far
				// ends of the first two other edges that share a polygon with it become one vertex
				// pair. The pair goes into tmp_Array0 and tmp_Array1 at the same index.
				foreach (Edge edge in this.edges)
				{
					edge.selected = true;

					{
						for (int i = 0; i < 2; i++)
						{
							Vertex nowVert;
							if (i == 0)
							{
								nowVert = (Vertex)edge.GetVertA();
							}
							else
							{
								nowVert = (Vertex)edge.GetVertB();
							}
							Vertex vert = null;
							Vertex vert2 = null;
							// Example: on an interior vertex of a quad grid, two of the three
							// other edges lie on the polygons flanking the chamfer edge and give
							// the pair. The opposite edge is skipped. An endpoint with fewer than
							// two matches, such as one on a border, gives no pair.
							foreach (Edge edge2 in nowVert.GetEdgeArray())
							{
								if (edge2 == edge)
								{
									continue;
								}
								// The null checks matter on open borders. Without them, an edge2
								// with no polygon on one side would match a chamfer edge that also
								// has a null polygon, and would count as adjacent.
								if
								(
									!(edge2.GetPolyA() != null && (edge2.GetPolyA() == edge.GetPolyA() || edge2.GetPolyA() == edge.GetPolyB())) &&
									!(edge2.GetPolyB() != null && (edge2.GetPolyB() == edge.GetPolyA() || edge2.GetPolyB() == edge.GetPolyB()))
								)
								{
									continue;
								}
								Vertex nowVert2;
								nowVert2 = edge2.GetVertA() != nowVert ? (Vertex)edge2.GetVertA() : (Vertex)edge2.GetVertB();
								if (vert == null)
								{
									vert = nowVert2;
								}
								else if (vert2 == null)
								{
									vert2 = nowVert2;
									break;
								}
							}
							if (vert != null && vert2 != null)
							{
								tmp_Array0.Add(vert);
								tmp_Array1.Add(vert2);
							}
						}
					}
				}

				#endregion

				// Polygon selection is captured before RemoveEdges and written back to the same
				// polygons afterwards, so the cleanup does not change which polygons the user had
				// selected.
				Hashtable table_poly_sel = new Hashtable();
				foreach (Polygon poly in this.component.ar_Polys)
				{
					if (poly == null)
					{
						continue;
					}
					if (poly.selected)
					{
						table_poly_sel.Add(poly, null);
					}
				}

				// Runs while only the chamfer edges carry the selected flag.
				Util.RemoveEdges(component, true, false, false, false);
				foreach (Polygon poly in table_poly_sel.Keys)
				{
					poly.selected = true;
				}
				table_poly_sel.Clear();

				component.AllocateNewGeometryInMemory(0, tmp_Array0.Count, tmp_Array0.Count * 2);
				for (int i = 0; i < tmp_Array0.Count; i++)
				{
					Vertex vert = (Vertex)tmp_Array0[i];
					Vertex vert2 = (Vertex)tmp_Array1[i];

					bool createEdge = true;
					// A pair that is already joined by an edge gets no duplicate edge; the joining
					// edge is still one of the loop edges the segments subdivide.
					foreach (Edge edge in vert.GetEdgeArray())
					{
						if (edge.GetVertA() == vert2 || edge.GetVertB() == vert2)
						{
							internalLoopEdges.Add(edge);
							chamferLoopEdges.Add(edge);
							createEdge = false;
							break;
						}
					}
					// Even when the vertices are not yet joined, the edge is created only if the
					// two vertices share at least one polygon in their smoothing groups. This
					// stops an edge from crossing between faces that have no polygon in common.
					// The break leaves only the inner loop, which does not change the result.
					if (createEdge)
					{
						// 這邊有一個特殊功能：即便是相鄰 polys 的也做 validity check
						ArrayList ar0 = vert.GetAllPolysFromSmoothGroups();
						ArrayList ar1 = vert2.GetAllPolysFromSmoothGroups();
						bool create = false;
						foreach (Polygon poly0 in ar0)
						{
							foreach (Polygon poly2 in ar1)
							{
								if (poly2 == poly0)
								{
									create = true;
									break;
								}
							}
						}
						createEdge = create;
					}

					// The new edge is recorded exactly like an existing joining edge, so both loop
					// lists cover every pair.
					if (createEdge)
					{
						Edge edge = null;
						Util.CreateAnEdgeBtwTwoVertices(component, vert, vert2, out edge);
						internalLoopEdges.Add(edge);
						chamferLoopEdges.Add(edge);
					}
				}

				// 把在 ar_chamferOutEdges 產生的 edge 選取上
				foreach (Edge edge in component.ar_Edges)
				{
					if (edge == null)
					{
						continue;
					}
					edge.selected = false;
				}
				// Selects every edge that touches a chamfer vertex, so the second RemoveEdges
				// call, whose second flag differs from the first call, acts on those edges.
				foreach (Vertex vert in this.vertices)
				{
					foreach (BaseEdge edge in vert.GetEdgeArray())
					{
						((Edge)edge).selected = true;
					}
				}
				table_poly_sel.Clear();
				foreach (Polygon poly in this.component.ar_Polys)
				{
					if (poly == null)
					{
						continue;
					}
					if (poly.selected)
					{
						table_poly_sel.Add(poly, null);
					}
				}
				Util.RemoveEdges(component, true, true, false, false);
				foreach (Polygon poly in table_poly_sel.Keys)
				{
					poly.selected = true;
				}
				table_poly_sel.Clear();

				// generalFlag marks new polygons: it is set on every polygon, then cleared on the
				// snapshot. For example, with 10 snapshot polygons and 14 now, the 4 still flagged
				// are deselected. In edge mode the saved edge selection is reapplied instead.
				if (chamferEdgeOp.chamferPolygon)
				{
					foreach (Polygon poly in component.ar_Polys)
					{
						if (poly == null)
						{
							continue;
						}
						poly.generalFlag = true;
					}
					foreach (Polygon poly in originalPolygonArray)
					{
						poly.generalFlag = false;
					}
					foreach (Polygon poly in component.ar_Polys)
					{
						if (poly == null)
						{
							continue;
						}
						if (poly.generalFlag)
						{
							poly.selected = false;
						}
					}
				}
				else
				{
					foreach (Edge edge in ar_selEdges)
					{
						edge.selected = true;
					}
				}
			}

			/// <summary>
			/// Leaves the mesh untouched while isTesting is set; otherwise refine selects
			/// RemoveRedundantItemsRefine over the chop path.
			/// </summary>
			private void RemoveRedundantItems(bool refine)
			{
				if (isTesting)
				{
					return;
				}

				if (refine)
				{
					RemoveRedundantItemsRefine();
				}
				else
				{
					RemoveRedundantItemsChop();
				}
			}

			/// <summary>
			/// 增加倒角時作用到的 edge
			/// </summary>
			/// <param name="vci"></param>
			/// <param name="edge"></param>
			/// <param name="centerVert">
			/// 這個 edge 與 center 形成的 loop (0～n) 中 vertA 不一定等於 center：也可能是 vertB，為了 通盤考慮 loops 的一致性就 reset edge.vertA & edge.vertB 值
			/// </param>
			/// <param name="isInternalEdge"></param>
			public void AddChamferLoopEdges(VertexChamferInfo vci, Edge edge, Vertex centerVert, bool isInternalEdge)
			{
				// Swaps the endpoints when centerVert is vertB, so the edge points away from the
				// centre. The internalEdgeVertAs and internalEdgeVertBs entries are recorded after
				// the swap and stay in the same order as internalEdges.
				if (edge.GetVertA() != centerVert)
				{
					BaseVertex tmpVert = edge.GetVertA();
					edge.SetVertA(edge.GetVertB());
					edge.SetVertB(tmpVert);
				}
				chamferLoopEdges.Add(edge);
				if (isInternalEdge)
				{
					vci.internalEdges.Add(edge);
					vci.internalEdgeVertAs.Add(edge.GetVertA());
					vci.internalEdgeVertBs.Add(edge.GetVertB());
				}
				else
				{
					vci.outerEdges.Add(edge);
				}
			}

			/// <summary>
			/// 移除倒角作用到的 edge
			/// </summary>
			/// <param name="edge"></param>
			public void RemoveChamferLoopEdges(Edge edge)
			{
				// The VertexChamferInfo is looked up by vertA first and then by vertB. An
				// exception is thrown if neither endpoint has an entry. Only chamferLoopEdges and
				// that info's internalEdges are changed.
				VertexChamferInfo vci = (VertexChamferInfo)vertexChamferInfoTable[edge.GetVertA()];
				if (vci == null)
				{
					vci = (VertexChamferInfo)vertexChamferInfoTable[edge.GetVertB()];
				}
				if (vci == null)
				{
					throw new Exception();
				}
				chamferLoopEdges.Remove(edge);
				vci.internalEdges.Remove(edge);
			}

			/// <summary>
			/// Empties the per-chamfer geometry lists and lookup tables. The weight tables and
			/// internalLoopEdges are not cleared here.
			/// </summary>
			public void Clear()
			{
				chamferOutVertices.Clear();

				edges.Clear();
				vertices.Clear();
				polys.Clear();
				polysToOptimize.Clear();
				affectedEdges.Clear();

				chamferPoints.Clear();
				vertexChamferInfoTable.Clear();
				edgeChamferInfoTable.Clear();
				polyReplacementPolysTable.Clear();
				polySourcePolyTable.Clear();
				polySourcePolyIndexTable.Clear();
				vertexChamferPointTable.Clear();
				edge_edgeVertexInsert_table.Clear();

				insertedVerticesInfo.Clear();
				insertedVertexOriginalPositions.Clear();
				insertedVertexMoveDirs.Clear();
				insertedVertexMoveMaxs.Clear();
				insertedVertexMoveDirWeightVerts.Clear();
				insertedVertexMoveDirWeightEdges1.Clear();
				insertedVertexMoveDirWeightEdges2.Clear();
				insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Clear();
			}

			/// <summary>
			/// Projects to normalized device coordinates, then maps X from [-1,1] to [0,width] and
			/// flips Y so +1 lands at the top. Example: width 800 and X 0 gives 400. Z is kept for
			/// the 0..1 visibility tests.
			/// </summary>
			private Vector3 ComputeScrPt(Vector3 vPos, Matrix matVP)
			{
				float fViewWidth_2 = chamferEdgeOp.graphicWindow.PresentationParameterWidth / 2.0f;
				float fViewHeight_2 = chamferEdgeOp.graphicWindow.PresentationParameterHeight / 2.0f;

				Vector3 vProj = Vector3.TransformCoordinate(vPos, matVP);
				// A degenerate projection is placed at the screen centre with Z at -1000, so every
				// Z range check treats the point as outside the view.
				if (float.IsInfinity(vProj.X) || float.IsNaN(vProj.X) || float.IsInfinity(vProj.Y) || float.IsNaN(vProj.Y) || float.IsInfinity(vProj.Z) || float.IsNaN(vProj.Z))
				{
					// 把他限制在視角外 : 把 negative 設到最小
					vProj.X = 0;
					vProj.Y = 0;
					vProj.Z = -1000;
				}
				vProj.X = (vProj.X + 1f) * fViewWidth_2;
				vProj.Y = (-vProj.Y + 1f) * fViewHeight_2;

				return vProj;
			}

			/// <summary>
			/// Only the tables of the active weight mode are touched. With neither mode on, nothing
			/// is cleared.
			/// </summary>
			public void ClearSelection()
			{
				if (chamferEdgeOp.InVertexWeightMode)
				{
					foreach (Vertex vert in vertex_weight_table.Keys)
					{
						((VertexWeightInfo)vertex_weight_table[vert]).selected = false;
					}
				}
				if (chamferEdgeOp.InEdgeWeightMode)
				{
					foreach (Edge edge in edge_weight_table.Keys)
					{
						((EdgeWeightInfo)edge_weight_table[edge]).selected = false;
					}
				}
			}

			public void InverseSelection()
			{
				if (chamferEdgeOp.InVertexWeightMode)
				{
					foreach (Vertex vert in vertex_weight_table.Keys)
					{
						VertexWeightInfo info = (VertexWeightInfo)vertex_weight_table[vert];
						info.selected = !info.selected;
					}
				}
				if (chamferEdgeOp.InEdgeWeightMode)
				{
					foreach (Edge edge in edge_weight_table.Keys)
					{
						EdgeWeightInfo info = (EdgeWeightInfo)edge_weight_table[edge];
						info.selected = !info.selected;
					}
				}
			}

			public void SetWeight(float w, bool reset)
			{
				// With neither weight mode active, both tables are affected. When reset is true,
				// every entry gets w whatever its selection. Each change is written both to the
				// info and to the mesh element's chamferWeight.
				if (chamferEdgeOp.InVertexWeightMode || (!chamferEdgeOp.InVertexWeightMode && !chamferEdgeOp.InEdgeWeightMode))
				{
					foreach (Vertex vert in vertex_weight_table.Keys)
					{
						VertexWeightInfo info = (VertexWeightInfo)vertex_weight_table[vert];
						if (info.selected || reset)
						{
							info.vert.chamferWeight = info.weight = w;
						}
					}
				}
				if (chamferEdgeOp.InEdgeWeightMode || (!chamferEdgeOp.InVertexWeightMode && !chamferEdgeOp.InEdgeWeightMode))
				{
					foreach (Edge edge in edge_weight_table.Keys)
					{
						EdgeWeightInfo info = (EdgeWeightInfo)edge_weight_table[edge];
						if (info.selected || reset)
						{
							info.edge.chamferWeight = info.weight = w;
						}
					}
				}
			}

			/// <summary>
			/// In vertex mode, draws each weight vertex as a screen-space square coloured by its
			/// weight. In edge mode, draws each weight edge as a line with overlay patterns, then
			/// may refresh the cached screen endpoints that other code reads.
			/// </summary>
			public void Render()
			{
				Matrix mat = chamferEdgeOp.graphicWindow.matView * chamferEdgeOp.graphicWindow.matProj;


				if (chamferEdgeOp.InVertexWeightMode)
				{
					foreach (Vertex vert in vertex_weight_table.Keys)
					{
						VertexWeightInfo info = (VertexWeightInfo)vertex_weight_table[vert];

						bool highlight = info == chamferEdgeOp.highlightedVertexWeightInfo;

						// 換算 weight 之對應的 vertex color
						int color = ColorOperator.Lerp(ModelDesigner.CreaseEdgeThinColor, ModelDesigner.CreaseEdgeThickColor, info.weight).ToArgb();
						if (info.selected || highlight)
						{
							color = AbstractGraphicWindow.modelHighlightColor.ToArgb();
						}

						Vector3 vProj = ComputeScrPt(info.vPos, mat);
						// The projection is cached only for the active present target, so the
						// cached positions match the view the user is working in.
						if (chamferEdgeOp.graphicWindow.IsCurrentPresentTargetSelected)
						{
							info.vProj = vProj;
						}
						// Half the square's side. Example: vertexSize 8 gives (8 + max(2, 2*1))/2
						// = 5, and vertexSize 16 gives (16 + 4)/2 = 10. A highlighted vertex gets
						// 2 more.
						float fVertexSize_2 = (AnimationDesignGraphicWindow.vertexSize + Math.Max(2, 2 * (int)((float)AnimationDesignGraphicWindow.vertexSize / 8f + 0.5f))) / 2f;
						if (highlight)
						{
							fVertexSize_2 += 2;
						}

						Vector2 vProj0 = new Vector2(vProj.X, vProj.Y);
						Vector2 vPos0 = vProj0 + new Vector2(-fVertexSize_2, -fVertexSize_2);
						Vector2 vPos1 = vProj0 + new Vector2(fVertexSize_2, -fVertexSize_2);
						Vector2 vPos2 = vProj0 + new Vector2(fVertexSize_2, fVertexSize_2);
						Vector2 vPos3 = vProj0 + new Vector2(-fVertexSize_2, fVertexSize_2);

						// TransformedColored vertices take pixel coordinates directly, with rhw 1
						// and the projected depth as Z.
						Vector4 clipSpace0 = new Vector4(vPos0.X, vPos0.Y, vProj.Z, 1);
						Vector4 clipSpace1 = new Vector4(vPos1.X, vPos1.Y, vProj.Z, 1);
						Vector4 clipSpace2 = new Vector4(vPos2.X, vPos2.Y, vProj.Z, 1);
						Vector4 clipSpace3 = new Vector4(vPos3.X, vPos3.Y, vProj.Z, 1);

						// Two triangles, (0,1,2) and (0,2,3), fill the square, so renderVertices
						// must hold at least six entries.
						chamferEdgeOp.renderVertices[0].Position = clipSpace0; chamferEdgeOp.renderVertices[0].Color = color;
						chamferEdgeOp.renderVertices[1].Position = clipSpace1; chamferEdgeOp.renderVertices[1].Color = color;
						chamferEdgeOp.renderVertices[2].Position = clipSpace2; chamferEdgeOp.renderVertices[2].Color = color;

						chamferEdgeOp.renderVertices[3].Position = clipSpace0; chamferEdgeOp.renderVertices[3].Color = color;
						chamferEdgeOp.renderVertices[4].Position = clipSpace2; chamferEdgeOp.renderVertices[4].Color = color;
						chamferEdgeOp.renderVertices[5].Position = clipSpace3; chamferEdgeOp.renderVertices[5].Color = color;

						chamferEdgeOp.graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
						((AbstractGraphicWindow)chamferEdgeOp.graphicWindow).selectedPresentTarget.device.SetTexture(0, null);
						chamferEdgeOp.graphicWindow.device.DrawUserPrimitives<CustomVertex.TransformedColored>
						(
							PrimitiveType.TriangleList,
							2,
							chamferEdgeOp.renderVertices
						);

						if (info.selected)
						{
							chamferEdgeOp.modelDesigner.RenderSnapPointBold(new ReferenceVector3(info.vPos));
						}
					}
				}

				if (chamferEdgeOp.InEdgeWeightMode)
				{
					// The overlay colour contrasts with the highlight colour: black by default,
					// white when the highlight's brightness is below 0.5.
					Color highlightColor = AbstractGraphicWindow.modelHighlightColor;
					Color color = Color.Black;
					int dimmedColor = color.ToArgb();
					if (highlightColor.GetBrightness() < 0.5f)
					{
						color = Color.White;
						dimmedColor = color.ToArgb();
					}
					foreach (Edge edge in edge_weight_table.Keys)
					{
						EdgeWeightInfo info = (EdgeWeightInfo)edge_weight_table[edge];

						bool highlight = info == chamferEdgeOp.highlightedEdgeWeightInfo;

						// 換算 weight 之對應的 edge color
						color = ColorOperator.Lerp(ModelDesigner.CreaseEdgeThinColor, ModelDesigner.CreaseEdgeThickColor, info.weight);
						int iC = color.ToArgb();
						if (info.selected || highlight)
						{
							iC = AbstractGraphicWindow.modelHighlightColor.ToArgb();
						}

						Vector3[] vertices = new Vector3[2];
						vertices[0] = info.vPosA;
						vertices[1] = info.vPosB;

						// clip space
						Vector3 tp0 = Vector3.TransformCoordinate(vertices[0], mat);
						Vector3 tp1 = Vector3.TransformCoordinate(vertices[1], mat);

						// nonlinear view plane
						if (tp0.Z > 0f && tp0.Z < 1f && tp1.Z > 0f && tp1.Z < 1f)
						{

						}
						else if (tp0.Z > 0f && tp0.Z < 1f || tp1.Z > 0f && tp1.Z < 1f)
						{
							if (tp0.Z > 0f && tp0.Z < 1f)
							{
								bool isIntersect;
								Vector3 vIntersect;
								component.GetLineIntersectionPointWithViewPlane(vertices[0], vertices[1], out isIntersect, out vIntersect);
								if (isIntersect)
								{
									if (Vector3.Dot(vIntersect - vertices[0], vIntersect - vertices[1]) < 0)
									{
										vertices[1] = vIntersect;
									}
								}
							}
							else if (tp1.Z > 0f && tp1.Z < 1f)
							{
								bool isIntersect;
								Vector3 vIntersect;
								component.GetLineIntersectionPointWithViewPlane(vertices[1], vertices[0], out isIntersect, out vIntersect);
								if (isIntersect)
								{
									if (Vector3.Dot(vIntersect - vertices[0], vIntersect - vertices[1]) < 0)
									{
										vertices[0] = vIntersect;
									}
								}
							}
						}

						// Any highlightEdgeWidth other than 3 or 4 falls back to the width-2 line
						// objects.
						switch (AnimationDesignGraphicWindow.highlightEdgeWidth)
						{
							case 2:
							default:
								{
									chamferEdgeOp.graphicWindow.line_WD2.Begin();
									chamferEdgeOp.graphicWindow.line_WD2.DrawTransformed(vertices, mat, new Color4(iC));
									chamferEdgeOp.graphicWindow.line_WD2.End();
									break;
								}
							case 3:
								{
									chamferEdgeOp.graphicWindow.line_WD3.Begin();
									chamferEdgeOp.graphicWindow.line_WD3.DrawTransformed(vertices, mat, new Color4(iC));
									chamferEdgeOp.graphicWindow.line_WD3.End();
									break;
								}
							case 4:
								{
									chamferEdgeOp.graphicWindow.line_WD4.Begin();
									chamferEdgeOp.graphicWindow.line_WD4.DrawTransformed(vertices, mat, new Color4(iC));
									chamferEdgeOp.graphicWindow.line_WD4.End();
									break;
								}
						}

						// A highlighted edge gets a stipple overlay in the contrast colour. An
						// edge that is selected but not highlighted gets a dotted overlay instead.
						if (highlight)
						{
							switch (AnimationDesignGraphicWindow.highlightEdgeWidth)
							{
								case 2:
								default:
									{
										chamferEdgeOp.graphicWindow.line_Stipple_WD2.Begin();
										chamferEdgeOp.graphicWindow.line_Stipple_WD2.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Stipple_WD2.End();
										break;
									}
								case 3:
									{
										chamferEdgeOp.graphicWindow.line_Stipple_WD3.Begin();
										chamferEdgeOp.graphicWindow.line_Stipple_WD3.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Stipple_WD3.End();
										break;
									}
								case 4:
									{
										chamferEdgeOp.graphicWindow.line_Stipple_WD4.Begin();
										chamferEdgeOp.graphicWindow.line_Stipple_WD4.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Stipple_WD4.End();
										break;
									}
							}
						}
						else if (info.selected)
						{
							switch (AnimationDesignGraphicWindow.highlightEdgeWidth)
							{
								case 2:
								default:
									{
										chamferEdgeOp.graphicWindow.line_Dot_WD2.Begin();
										chamferEdgeOp.graphicWindow.line_Dot_WD2.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Dot_WD2.End();
										break;
									}
								case 3:
									{
										chamferEdgeOp.graphicWindow.line_Dot_WD3.Begin();
										chamferEdgeOp.graphicWindow.line_Dot_WD3.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Dot_WD3.End();
										break;
									}
								case 4:
									{
										chamferEdgeOp.graphicWindow.line_Dot_WD4.Begin();
										chamferEdgeOp.graphicWindow.line_Dot_WD4.DrawTransformed(vertices, mat, new Color4(dimmedColor));
										chamferEdgeOp.graphicWindow.line_Dot_WD4.End();
										break;
									}
							}
						}
					}

					// update vProjAs		
					{
						// Screen endpoints are refreshed only for the active present target while
						// it is in Rotate navigation.
						if (chamferEdgeOp.graphicWindow.IsCurrentPresentTargetSelected && ((AbstractGraphicWindow)chamferEdgeOp.graphicWindow).selectedPresentTarget.viewNavigateType == AbstractGraphicWindow.ViewNavigateType.Rotate)
						{
							foreach (Edge edge in edge_weight_table.Keys)
							{
								EdgeWeightInfo info = (EdgeWeightInfo)edge_weight_table[edge];
								Vector3 vProjA = ComputeScrPt(info.vPosA, mat);
								Vector3 vProjB = ComputeScrPt(info.vPosB, mat);
								PointF pntProj0 = new PointF(vProjA.X, vProjA.Y);
								PointF pntProj1 = new PointF(vProjB.X, vProjB.Y);

								bool isEdgeInView = false;
								// Orthographic: the edge counts as in view if either endpoint is
								// inside the depth range, and the unclipped projections are kept.
								// Perspective with one endpoint outside: that endpoint is replaced
								// by its view-plane intersection. If either lookup fails, the edge
								// is marked out of view, but the raw projections are still stored.
								if (chamferEdgeOp.graphicWindow.orthographicView)
								{
									if (vProjA.Z > 0f && vProjA.Z < 1f || vProjB.Z > 0f && vProjB.Z < 1f)
									{
										isEdgeInView = true;
									}
								}
								else
								{
									if (vProjA.Z > 0f && vProjA.Z < 1f && vProjB.Z > 0f && vProjB.Z < 1f)
									{
										isEdgeInView = true;
									}
									else if (vProjA.Z > 0f && vProjA.Z < 1f || vProjB.Z > 0f && vProjB.Z < 1f)
									{
										// redress
										float newX0;
										float newY0;
										bool isIntersect0;
										if (vProjA.Z > 0f && vProjA.Z < 1f)
										{
											newX0 = vProjA.X;
											newY0 = vProjA.Y;
											isIntersect0 = true;
										}
										else
										{
											component.GetLineIntersectionPointWithViewPlane(info.vPosB, info.vPosA, out newX0, out newY0, out isIntersect0);
										}
										float newX1;
										float newY1;
										bool isIntersect1;
										if (vProjB.Z > 0f && vProjB.Z < 1f)
										{
											newX1 = vProjB.X;
											newY1 = vProjB.Y;
											isIntersect1 = true;
										}
										else
										{
											component.GetLineIntersectionPointWithViewPlane(info.vPosA, info.vPosB, out newX1, out newY1, out isIntersect1);
										}
										if (isIntersect0 && isIntersect1)
										{
											pntProj0 = new PointF(newX0, newY0);
											pntProj1 = new PointF(newX1, newY1);
											isEdgeInView = true;
										}
									}
								}
								info.isEdgeInView = isEdgeInView;

								// update
								info.vProjA.X = pntProj0.X;
								info.vProjA.Y = pntProj0.Y;
								info.vProjB.X = pntProj1.X;
								info.vProjB.Y = pntProj1.Y;
							}
						}
					}
				}
			}

			/// <summary>
			/// 紀錄倒角線 shefting 之前的 vertex 初始位置
			/// </summary>
			public void RecordVertexOriginalPositions()
			{
				// Appends positions in ar_Vertexs order. RestoreVertexOriginalPositions reads them
				// back by the same index, so the vertex list must not change between the two
				// calls.
				foreach (Vertex vert in component.baseMeshComponent.ar_Vertexs)
				{
					vertexOriginalPositions_NotUsed.Add(ChamferEdgeOp.GetVertexPosition(vert));
				}
			}

			/// <summary>
			/// 還原 vertex 位置回到最原始
			/// </summary>
			public void RestoreVertexOriginalPositions()
			{
				for (int i = 0; i < component.baseMeshComponent.totalNumVertexs; i++)
				{
					ChamferEdgeOp.SetVertexPosition
					(
						(Vertex)component.baseMeshComponent.ar_Vertexs[i],
						(Vector3)vertexOriginalPositions_NotUsed[i]
					);
				}
				#region Update buffer
				// After the restore, a subdivided mesh is re-smoothed and its finest level gets
				// new positions and normals and the transformed flag. Otherwise the base mesh is
				// updated directly.
				if (component.baseMeshComponent.subdivisionComponent != null)
				{
					Util.SmoothSubdivisionComponent(component.baseMeshComponent, true);
					ArrayList ar = component.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList();
					component.mostSubDivisionMeshComponent.UpdateMeshVerticesPositions(ar);
					component.mostSubDivisionMeshComponent.UpdateNormals(ar);
					component.mostSubDivisionMeshComponent.changeFlags.transformed = true;
				}
				else
				{
					component.baseMeshComponent.UpdateAfterDeforming(component.baseMeshComponent.ConvertVertexArrayToArrayList());
				}
				#endregion
			}
		}
	}
}
