/*
 * Hit-tests a component's polygons, edges and vertices against a screen point. Each test method is
 * a body over a half-open index range [Item1, Item2), so a parallel loop can split the element
 * arrays among threads. The pick methods gather every polygon the point falls on into a shared
 * list under a lock on the component, and record per-polygon ray-hit data in screen-present info
 * arrays. The hover contexts share one ElementHoverContext whose found flag lets every range stop
 * once any element is under the cursor. A polygon must pass a facing test, then a screen-rect
 * check, then an exact ray intersection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using System.Linq;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using Microsoft.Win32.SafeHandles;
using System.Security;
using System.Management;
using System.Drawing.Printing;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace LanlaNor.AnimationDesign
{
	public partial class Component : LanlaNor.BaseComponent
	{
		private sealed partial class gw
		{
			/// <summary>
			/// Adds each visible, facing instance polygon in the range that the pick point hits to
			/// aca.interceptedPolys, and stores the hit point after transforming it by mat2. Vertex
			/// counts come from the underlying polygon's component, while the cull and facing
			/// arrays are indexed by the instance's own polyIndexInArray.
			/// </summary>
			internal void CheckInstancePolygons(Tuple<int, int> range, ParallelLoopState loopState)
			{
				for (int index = range.Item1; index < range.Item2; index++)
				{
					InstancePolygon instancePoly = (InstancePolygon)aca.abz.ar_Polys[index];
					int polyIndex = instancePoly.polyIndexInArray;
					// Hidden polygons are always skipped; culled ones only when ignoreCulling is
					// off.
					if (instancePoly.polygon.hidden || (aca.ar_PolygonCullInfos[polyIndex] && !aca.ignoreCulling))
						continue;

					Cull cullMode = sourceCharacter.CharacterObject.FaceCullMode;
					// With no face culling, or with culling ignored, every polygon counts as
					// facing and the per-triangle test is skipped.
					bool facing = cullMode == Cull.None || aca.ignoreCulling;
					if (!facing)
					{
						// A polygon of n vertices is treated as n - 2 triangles, so a quad gives 2
						// and a pentagon 3. Triangles 0 and 1 read fixed fields and later ones
						// read the extended arrays at tri - 2, so triangle 2 of a pentagon reads
						// frontFacingsExtended[0].
						int triangleCount = instancePoly.polygon.component.ar_PolyVertexInfos[instancePoly.polygon.polyIndexInArray].numVertexs_XXX - 2;
						for (int tri = 0; tri < triangleCount; tri++)
						{
							bool frontFacing = tri == 0 ? aca.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings0
								: tri == 1 ? aca.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings1
								: aca.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacingsExtended[tri - 2];
							bool backFacing = tri == 0 ? aca.ar_BasePolygonBackFacingInfos[polyIndex].backFacings0
								: tri == 1 ? aca.ar_BasePolygonBackFacingInfos[polyIndex].backFacings1
								: aca.ar_BasePolygonBackFacingInfos[polyIndex].backFacingsExtended[tri - 2];
							// One triangle is enough: counterclockwise culling accepts a
							// front-facing triangle, clockwise culling a back-facing one.
							if ((frontFacing && cullMode == Cull.Counterclockwise) || (backFacing && cullMode == Cull.Clockwise))
							{
								facing = true;
								break;
							}
						}
					}
					if (!facing)
						continue;

					bool hasHitPoint;
					Vector3 hitPoint;
					// A point outside the polygon's screen rect ends the test; when this quick
					// check already yields a point, the ray test below is skipped.
					if (!aca.abz.IsPointInsidePolyRect(aca.regionScr, instancePoly.polygon, instancePoly, aca.pt.X, aca.pt.Y, out hasHitPoint, out hitPoint))
						continue;

					if (!hasHitPoint)
					{
						int faceIndex, faceEdgeIndex;
						float texU, texV;
						float nearest = float.MaxValue;
						// Fine detection widens the range by FineSnapRangeScale, otherwise the
						// scale is 1. nearest starts at float.MaxValue so any hit counts as
						// closer. The ray is cast against the instance's source component, and a
						// miss drops the polygon.
						if (!Util.GetPolygonRayIntersectInfo(aca.abz.instanceSourceComponent, instancePoly.polygon, aca.isFineDetection ? LanlaNor.My3DUtil.FineSnapRangeScale : 1f, true, false, aca.pt.X, aca.pt.Y, false, aca.projPt, aca.projDir, ref nearest, out faceIndex, out faceEdgeIndex, out texU, out texV, out hitPoint))
							continue;
					}

					aca.abz.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPoint = Vector3.TransformCoordinate(hitPoint, mat2);
					// Range bodies may run at once on several threads, so adds to the shared list
					// are serialized on aca.abz.
					lock (aca.abz)
					{
						aca.interceptedPolys.Add(instancePoly);
					}
				}
			}
		}

		/// <summary>
		/// Pick state for plain polygons: state holds the cursor, ray, cull arrays and result
		/// collections, and hasExclusivePolys turns on skipping of polygons whose
		/// snappingExcludeFlag is set.
		/// </summary>
		private sealed class PolygonPickContext
		{
			public bool hasExclusivePolys;
			public Component.gv state;

			/// <summary>
			/// Works like the instance pick but on the component's own polygons, with no extra
			/// transform on the stored point. When neither the rect check nor the ray yields a
			/// point and edge checking is off, it falls back to the nearest edge under the cursor.
			/// With edge checking on, it also collects the polygon's edges when the cursor is near
			/// one.
			/// </summary>
			internal void TestPolygons(Tuple<int, int> range, ParallelLoopState loopState)
			{
				for (int index = range.Item1; index < range.Item2; index++)
				{
					Polygon poly = (Polygon)state.abz.ar_Polys[index];
					int polyIndex = poly.polyIndexInArray;
					if (poly.hidden || (state.ar_PolygonCullInfos[polyIndex] && !state.ignoreCulling))
						continue;
					// The exclude flag is consulted only when exclusive polygons exist.
					if (hasExclusivePolys && state.abz.ar_PolygonModelingAidInfos[polyIndex].snappingExcludeFlag)
						continue;

					Cull cullMode = state.abz.characterHolder.CharacterObject.FaceCullMode;
					bool facing = cullMode == Cull.None || state.ignoreCulling;
					if (!facing)
					{
						int triangleCount = state.abz.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2;
						for (int tri = 0; tri < triangleCount; tri++)
						{
							bool frontFacing = tri == 0 ? state.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings0
								: tri == 1 ? state.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings1
								: state.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacingsExtended[tri - 2];
							bool backFacing = tri == 0 ? state.ar_BasePolygonBackFacingInfos[polyIndex].backFacings0
								: tri == 1 ? state.ar_BasePolygonBackFacingInfos[polyIndex].backFacings1
								: state.ar_BasePolygonBackFacingInfos[polyIndex].backFacingsExtended[tri - 2];
							if ((frontFacing && cullMode == Cull.Counterclockwise) || (backFacing && cullMode == Cull.Clockwise))
							{
								facing = true;
								break;
							}
						}
					}
					if (!facing)
						continue;

					bool hasHitPoint;
					Vector3 hitPoint;
					bool nearEdge;
					// nearEdge is used after this block whether or not the point is inside.
					if (state.abz.IsPointInsidePolyRect(state.regionScr, poly, (InstancePolygon)null, state.pt.X, state.pt.Y, out hasHitPoint, out hitPoint, out nearEdge))
					{
						if (hasHitPoint)
						{
							state.abz.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPoint = hitPoint;
							lock (state.abz)
							{
								state.interceptedPolys.Add(poly);
							}
						}
						else
						{
							int faceIndex, faceEdgeIndex;
							float texU, texV;
							Vector3 rayPoint;
							float nearest = float.MaxValue;
							// On a ray hit, the face index, face edge index, texture UV and point
							// are written into the owning component's present info for this
							// polygon.
							if (Util.GetPolygonRayIntersectInfo(state.abz, poly, state.isFineDetection ? LanlaNor.My3DUtil.FineSnapRangeScale : 1f, true, false, state.pt.X, state.pt.Y, false, state.projPt, state.projDir, ref nearest, out faceIndex, out faceEdgeIndex, out texU, out texV, out rayPoint))
							{
								Component owner = (Component)poly.component;
								owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetFaceIndex = faceIndex;
								owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetFaceEdgeIndex = faceEdgeIndex;
								owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPointTxU = texU;
								owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPointTxV = texV;
								owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPoint = rayPoint;
								lock (state.abz)
								{
									state.interceptedPolys.Add(poly);
								}
							}
							else if (!state.checkEdge)
							{
								float nearestDepth = float.MaxValue;
								Edge nearestEdge = null;
								// Among this polygon's edges within 2 of the cursor, picks the one
								// whose point is nearest the eye along the view direction. Edges
								// at or behind the eye (depth <= 0) are ignored, and a polygon
								// with no such edge is not added.
								foreach (Edge edge in LanlaNor.BasePolygon.GetEdgeArray(poly))
								{
									if (!state.abz.IsCursorOverEdge(state.pt.X, state.pt.Y, edge, 2f))
										continue;
									LanlaNor.BaseVertex vertA = LanlaNor.BaseEdge.GetVertA(edge);
									LanlaNor.BaseVertex vertB = LanlaNor.BaseEdge.GetVertB(edge);
									Vector3 posA = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
									Vector3 posB = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
									// rayIntersectPos is the edge's stored parameter from A to B:
									// with A = (0,0,0), B = (4,0,0) and 0.25, the point is
									// (1,0,0).
									Vector3 edgePoint = posA + state.abz.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos * (posB - posA);
									// Depth is measured after the frame's combined transform, but
									// the point stored below is the untransformed one.
									float depth = Vector3.Dot(Vector3.TransformCoordinate(edgePoint, state.abz.frame.CombinedTransformationMatrix) - state.vEyePt, state.vEyeDir);
									if (nearestDepth > depth && depth > 0f)
									{
										nearestEdge = edge;
										nearestDepth = depth;
									}
								}
								if (nearestEdge != null)
								{
									LanlaNor.BaseVertex vertA = LanlaNor.BaseEdge.GetVertA(nearestEdge);
									LanlaNor.BaseVertex vertB = LanlaNor.BaseEdge.GetVertB(nearestEdge);
									Vector3 posA = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
									Vector3 posB = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
									state.abz.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPoint = posA + state.abz.ar_EdgeScrPresentInfos[nearestEdge.edgeIndexInArray].rayIntersectPos * (posB - posA);
									lock (state.abz)
									{
										state.interceptedPolys.Add(poly);
									}
								}
							}
						}
					}

					// Each edge of the polygon is added once; Contains under the same lock keeps
					// out duplicates when polygons on different threads share an edge.
					if (nearEdge && state.checkEdge)
					{
						foreach (Edge edge in LanlaNor.BasePolygon.GetEdgeArray(poly))
						{
							lock (state.abz)
							{
								if (!state.surroundingEdges.Contains(edge))
									state.surroundingEdges.Add(edge);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Shared hover state: the cursor position, the component, its cull, screen-position and
		/// facing arrays, and the found flag that the vertex, edge and polygon hover tests all set
		/// and check.
		/// </summary>
		private sealed class ElementHoverContext
		{
			public Component component;
			public int x;
			public int y;
			public bool[] ar_VertexCullInfos;
			public float[] ar_VertexScrPresentInfosScrX;
			public float[] ar_VertexScrPresentInfosScrY;
			public float[] ar_VertexScrPresentInfosScrZ;
			public bool[] ar_PolygonCullInfos;
			public LanlaNor.BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos;
			public LanlaNor.BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos;
			public bool found;

			internal void TestVertices(Tuple<int, int> range, ParallelLoopState loopState)
			{
				for (int index = range.Item1; index < range.Item2; index++)
				{
					// Checked before each element, so every range stops soon after any range sets
					// found; an element already under test still finishes.
					if (found)
						break;

					Vertex vertex = (Vertex)component.ar_Vertexs[index];
					int vertexIndex = vertex.vertexIndexInArray;
					if (LanlaNor.BaseVertex.IsHidden(vertex) || ar_VertexCullInfos[vertexIndex])
						continue;

					float scrZ = ar_VertexScrPresentInfosScrZ[vertexIndex];
					// A vertex hits when both screen offsets are strictly under
					// mouseSelectionAllowance and its screen depth lies strictly between 0 and 1.
					// With an allowance of 5 and the cursor at (100,100), a vertex at (104,97)
					// hits and one at (105,100) does not.
					if (Math.Abs(ar_VertexScrPresentInfosScrX[vertexIndex] - x) < ModelDesigner.mouseSelectionAllowance
						&& Math.Abs(ar_VertexScrPresentInfosScrY[vertexIndex] - y) < ModelDesigner.mouseSelectionAllowance
						&& scrZ > 0f && scrZ < 1f)
					{
						found = true;
					}
				}
			}
		}

		/// <summary>
		/// Edge hover test that reuses the vertex context's cursor, component and found flag,
		/// adding only the edge cull array.
		/// </summary>
		private sealed class EdgeHoverContext
		{
			public bool[] ar_EdgeCullInfos;
			public Component.ElementHoverContext hover;

			internal void TestEdges(Tuple<int, int> range, ParallelLoopState loopState)
			{
				for (int index = range.Item1; index < range.Item2; index++)
				{
					if (hover.found)
						break;

					Edge edge = (Edge)hover.component.ar_Edges[index];
					// Hidden or culled edges are skipped; the rest get the component's
					// cursor-over-edge test with the same allowance used for vertices.
					if (!LanlaNor.BaseEdge.IsHidden(edge) && !ar_EdgeCullInfos[edge.edgeIndexInArray]
						&& hover.component.IsCursorOverEdge(hover.x, hover.y, edge, ModelDesigner.mouseSelectionAllowance))
					{
						hover.found = true;
					}
				}
			}
		}

		/// <summary>
		/// Polygon hover test over hover's component, carrying the screen region and the pick ray.
		/// </summary>
		private sealed class PolygonHoverContext
		{
			public Region regionScr;
			public Vector3 projPt;
			public Vector3 projDir;
			public Component.ElementHoverContext hover;

			internal void TestPolygons(Tuple<int, int> range, ParallelLoopState loopState)
			{
				for (int index = range.Item1; index < range.Item2; index++)
				{
					if (hover.found)
						break;

					Polygon poly = (Polygon)hover.component.ar_Polys[index];
					int polyIndex = poly.polyIndexInArray;
					if (poly.hidden || hover.ar_PolygonCullInfos[polyIndex])
						continue;

					Cull cullMode = hover.component.characterHolder.CharacterObject.FaceCullMode;
					// Unlike the pick contexts, there is no ignoreCulling override, so culled or
					// non-facing polygons never count for hover.
					bool facing = cullMode == Cull.None;
					if (!facing)
					{
						int triangleCount = hover.component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2;
						for (int tri = 0; tri < triangleCount; tri++)
						{
							bool frontFacing = tri == 0 ? hover.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings0
								: tri == 1 ? hover.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacings1
								: hover.ar_BasePolygonFrontFacingInfos[polyIndex].frontFacingsExtended[tri - 2];
							bool backFacing = tri == 0 ? hover.ar_BasePolygonBackFacingInfos[polyIndex].backFacings0
								: tri == 1 ? hover.ar_BasePolygonBackFacingInfos[polyIndex].backFacings1
								: hover.ar_BasePolygonBackFacingInfos[polyIndex].backFacingsExtended[tri - 2];
							if ((frontFacing && cullMode == Cull.Counterclockwise) || (backFacing && cullMode == Cull.Clockwise))
							{
								facing = true;
								break;
							}
						}
					}
					if (!facing)
						continue;

					if (!hover.component.IsPointInsidePolyRect(regionScr, poly, (InstancePolygon)null, (float)hover.x, (float)hover.y))
						continue;

					int faceIndex, faceEdgeIndex;
					float texU, texV;
					Vector3 rayPoint;
					float nearest = float.MaxValue;
					// Uses scale 1 with the cursor and the stored ray; a hit records face, edge,
					// UV and point on the owning component before setting found.
					if (Util.GetPolygonRayIntersectInfo(hover.component, poly, 1f, true, (float)hover.x, (float)hover.y, false, projPt, projDir, ref nearest, out faceIndex, out faceEdgeIndex, out texU, out texV, out rayPoint))
					{
						Component owner = (Component)poly.component;
						owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetFaceIndex = faceIndex;
						owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetFaceEdgeIndex = faceEdgeIndex;
						owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPointTxU = texU;
						owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPointTxV = texV;
						owner.ar_PolygonScrPresentInfos[polyIndex].rayIntersetPoint = rayPoint;
						hover.found = true;
					}
				}
			}
		}

		/// <summary>
		/// Holds a count with eight inline position slots and an ArrayList for further positions.
		/// </summary>
		struct VertexDenoiseInfo
		{
			public int count;
			public Vector3 vPos0;
			public Vector3 vPos1;
			public Vector3 vPos2;
			public Vector3 vPos3;
			public Vector3 vPos4;
			public Vector3 vPos5;
			public Vector3 vPos6;
			public Vector3 vPos7;
			public ArrayList vPosExtended;
		}

		/// <summary>
		/// Four independent boolean flags grouped in one value type.
		/// </summary>
		public struct SurfacePolygonFlag
		{
			public bool flag1;
			public bool flag2;
			public bool flag3;
			public bool flag4;
		}
	}
}
