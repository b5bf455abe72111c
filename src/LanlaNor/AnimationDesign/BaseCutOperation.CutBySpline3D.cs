/*
 * Cuts a mesh component along a 3D spline. Each sample point of the curve's cubic segments is
 * matched to the nearest polygon hit, edge projection or vertex of the component, and consecutive
 * matches are fed in pairs to FindCutsSameComponent to gather cut points. Those cut points are
 * grouped by component, pruned of redundant and too-close entries, tidied, and handed to
 * PerformCutSameComponent, whose new edges are returned. The helpers get their input through
 * inherited fields rather than arguments: the initial* fields describe the start of a cut, the
 * underCursor* fields describe its end, and cutPoints carries the route both ways. Per-point
 * matching can run in parallel because each sample writes only its own pre-allocated slot.
 */
namespace LanlaNor.AnimationDesign
{

using LanlaNor;
using System;
using System.Windows.Forms;
using SlimDX;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;

public partial class BaseCutOperation : BaseModelingOperation
{
	/// <summary>
	/// Only the first curve of chCurve's CurveCharacter is used, and the cast throws if
	/// chCurve.character is not a CurveCharacter. Returns the edges created by every
	/// PerformCutSameComponent call. The list is empty when the curve has no segments or fewer than
	/// two samples get a match. canClearSelection is passed straight through to
	/// PerformCutSameComponent.
	/// </summary>
	public ArrayList CutBySpline3D(CharacterHolder chCurve, Component initialComponentIn, bool canClearSelection)
	{
		CleartUnderCursorVertexPrev();

		// The current cursor is saved so it can be restored at the end. The wait cursor stays on
		// through the whole search and cut, including when the curve has no segments.
		Cursor cPrev = modelDesigner.mainForm.Cursor;

		modelDesigner.mainForm.Cursor = Cursors.WaitCursor;


		ArrayList alNewEdges = new ArrayList();

		// initialComponent and underCursorComponent both start on the target component. The
		// cut-point loop further down can move initialComponent to another component.
		initialComponent = initialComponentIn;
		underCursorComponent = initialComponentIn;
		// Refreshes the component's cached screen positions, polygon screen rectangles and
		// visibility before any intersection or cut helper runs.
		initialComponent.UpdateVertexScreenPositionInfo();
		initialComponent.UpdatePolygonScrRect();

		initialComponent.UpdateElementVisible();

		//6/5/2020
		initialComponent.characterHolder.ComputeProfileData();

		(initialComponent.characterHolder).RenderBoundingBox(true);

		CurveCharacter curveCharacter = (CurveCharacter)chCurve.character;

		// Only the first curve is read; any further curves in curveCharacter.curves are ignored.
		Curve curve = (Curve)curveCharacter.curves[0];

		// With no segments, all work is skipped and the empty list is returned after the cursor is
		// restored.
		if (curve.segments.Count > 0)
		{
			//get matrix for curve:
			Matrix mCurve = curveCharacter.GetCurveHoldingMatrix();

			// Per-polygon caches indexed like ar_Polys: polyNs holds the local average normal,
			// polyNormals its world-space unit version, polyCs the local centroid and polyRs the
			// bounding-sphere radius around that centroid. They are computed once so the per-point
			// search does not redo them for every curve sample.
			Vector3[] polyNormals = new Vector3[initialComponentIn.ar_Polys.Length];
			Vector3[] polyNs = new Vector3[initialComponentIn.ar_Polys.Length];
			Vector3[] polyCs = new Vector3[initialComponentIn.ar_Polys.Length];
			float[] polyRs = new float[initialComponentIn.ar_Polys.Length];

			for (int zp = 0; zp < polyNormals.Length; zp++)
			{
				polyNs[zp] = BasePolygon.GetAverageNormal(initialComponentIn.ar_Polys[zp]);

				polyNormals[zp] = My3DUtil.NormalizeVector3(Vector3.TransformNormal(polyNs[zp],
					initialComponentIn.frame.CombinedTransformationMatrix));

				//polyC:  (polygon center)
				Vector3 v = Vector3.Zero;
				// Vertex slots 0 to 3 are stored in named fields and slots 4 and up in
				// vertexsExtended, so the switch maps vi to the right storage. For a five-vertex
				// polygon, vi = 4 reads vertexsExtended[0].
				for (int vi = 0; vi < initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].numVertexs_XXX; vi++)
				{
					switch (vi)
					{
						case 0:
							v += initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex0].vPos_XXX;
							break;

						case 1:
							v += initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex1].vPos_XXX;
							break;

						case 2:
							v += initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex2].vPos_XXX;
							break;

						case 3:
							v += initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex3].vPos_XXX;
							break;

						default:
							v += initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertexsExtended[vi - 4]].vPos_XXX;
							break;
					}
				}
				// Averages the summed positions, so polyCs is the plain vertex centroid. For
				// example, a square with corners (0,0,0), (2,0,0), (2,2,0) and (0,2,0) gives
				// (1,1,0).
				v *= 1f / initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].numVertexs_XXX;

				polyCs[zp] = v;


				//polyR:  bounding sphere for polygon.
				float pr = 0;
				Vector3 vert = Vector3.Zero;
				// The radius is the largest centroid-to-vertex distance, so every vertex lies
				// inside the sphere. For the square above, each corner is about 1.414 away, giving
				// polyR ≈ 1.414.
				for (int vi = 0; vi < initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].numVertexs_XXX; vi++)
				{
					switch (vi)
					{
						case 0:
							vert = initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex0].vPos_XXX;
							break;

						case 1:
							vert = initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex1].vPos_XXX;
							break;

						case 2:
							vert = initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex2].vPos_XXX;
							break;

						case 3:
							vert = initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertex3].vPos_XXX;
							break;

						default:
							vert = initialComponentIn.ar_VertexGeometryInfos[initialComponentIn.ar_PolyVertexInfos[initialComponentIn.ar_Polys[zp].polyIndexInArray].vertexsExtended[vi - 4]].vPos_XXX;
							break;
					}
					pr = Math.Max(pr, (vert - v).Length());
				}
				polyRs[zp] = pr;
			}

			// Resets the under-cursor fields and cutPoints so nothing from an earlier cut carries
			// into this one.
			ClearUnderCursorSplineCutInfo();

			cutPoints = null;

			//Main loop:

			CutPointInfo[][] arCutPtInfos = new CutPointInfo[curve.segments.Count][];
			for (int si = 0; si < curve.segments.Count; si++)
			{
				CubicCurveSegment cubeSeg = (CubicCurveSegment)curve.segments[si];
				arCutPtInfos[si] = new CutPointInfo[cubeSeg.vPts.Length];
				for (int i = 0; i < arCutPtInfos[si].Length; i++) arCutPtInfos[si][i] = new CutPointInfo();


			}

			// threshold decides when two candidate matches count as the same place, and 4 ×
			// threshold is the minimum spacing of final cut points. A snapping size of 0.5 gives
			// threshold 0.05 and minLength 0.2.
			float threshold = 0.1f * BaseComponent.RetrieveSnappingSize(initialComponentIn);

			// Runs the per-point search on the calling thread when multithreading is disabled.
			// Otherwise the else branch spreads segments across tasks with the same per-point
			// logic.
			if (AbstractGraphicWindow.MultiThreadingDisabled || curve.segments.Count < 1) { 
				//single threading:
				for (int segIndex = 0; segIndex < curve.segments.Count; segIndex++)
				{
					// Cancellation stops the search. Points not yet visited keep empty slots and
					// drop out when the list is flattened, so the cut still proceeds with whatever
					// was found.
					if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

				CubicCurveSegment segment = (CubicCurveSegment)curve.segments[segIndex];

				Vector3[] points = segment.vPts;

				// Inside this loop, the last point of each segment is skipped unless it belongs to
				// the last segment of an open curve. With three segments of four points, an open
				// curve samples 3 + 3 + 4 = 10 points and an enclosed one 3 + 3 + 3 = 9. The
				// enclosed curve's closing pair comes from duplicating the first match later.
				for (int ptIndex = 0; ptIndex < points.Length; ptIndex++)
				{
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

                    //20210130  -- don't do last point if curve is enclosed -- it will loop back to the start:
                    if (ptIndex != points.Length - 1 || (!curve.isEnclosed && segIndex == curve.segments.Count - 1))
					{
						// pt is the sample in world space and is the origin of the polygon ray
						// test. vCurveInLocal is the same sample in the component's local space
						// and is used by the edge and vertex searches and every distance
						// comparison.
						Vector3 pt = Vector3.TransformCoordinate(points[ptIndex], mCurve);

						Vector3 vCurveInLocal = Vector3.TransformCoordinate(points[ptIndex], mCurve * Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix));


						//intersect with polygons:

						float distToPolyCut = float.MaxValue;
						// These locals keep the best polygon hit so far. distToPolyCut starts at
						// float.MaxValue, so the first hit always wins.
						Polygon polyAtPoint = null;
						int faceIndex = 0;
						int faceEdgeIndex = 0;
						float polyPointTxU = 0;
						float polyPointTxV = 0;
						Vector3 vPolyPointCutPoint = Vector3.Zero;

						Vector3 polyTestPoint = pt;

						for (int pnI = 0; pnI < polyNormals.Length; pnI++)
						{

                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

							Vector3 pn = polyNs[pnI];

							Vector3 polyC = polyCs[pnI];

							float polyR = polyRs[pnI];

							// For a unit pn, this moves the local sample onto the polygon's plane
							// through polyC and takes its offset from the centroid. Only polygons
							// whose offset is under 1.5 × polyR get the costlier ray test, so
							// far-away polygons are rejected cheaply.
							Vector3 vTmp1 = vCurveInLocal + Vector3.Dot(pn, polyC - vCurveInLocal) * pn - polyC;


							if (vTmp1.Length() < 1.5f * polyR)
							{
								Vector3 polyNormal = polyNormals[pnI];
								Polygon s_Poly = (Polygon)initialComponentIn.ar_Polys[pnI];

								int s_faceIndex;
								int s_faceEdgeIndex;
								float s_polyPointTxU;
								float s_polyPointTxV;
								Vector3 vPolyPointCutPointOnThisPoly;

								// sMinT restarts at float.MaxValue for each polygon, so a hit on
								// one polygon never limits the test on the next. The nearest hit
								// across polygons is chosen by zDist instead.
								float sMinT = float.MaxValue;

								// The ray starts at the world-space sample and runs along the
								// polygon's world normal. On a hit, the intersection point, face
								// indices and texture coordinates come back through the out
								// parameters.
								if (Util.GetPolygonRayIntersectInfo(initialComponentIn, s_Poly, 1f,
												true, true, 0, 0, false,
												polyTestPoint, polyNormal, ref sMinT,
												out s_faceIndex, out s_faceEdgeIndex,
												out s_polyPointTxU, out s_polyPointTxV,
												out vPolyPointCutPointOnThisPoly))
								{
									vTmp1 = vPolyPointCutPointOnThisPoly - vCurveInLocal;

									float zDist = vTmp1.Length();

									// The comparison is strict, so among hits at equal distance
									// the polygon earliest in ar_Polys is kept.
									if (distToPolyCut > zDist)
									{
										distToPolyCut = zDist;
										polyAtPoint = s_Poly;
										faceIndex = s_faceIndex;
										faceEdgeIndex = s_faceEdgeIndex;
										polyPointTxU = s_polyPointTxU;
										polyPointTxV = s_polyPointTxV;

										vPolyPointCutPoint = vPolyPointCutPointOnThisPoly;


									}

								}
							}


						}

						//edge intesect:
						float distToEdgeCut = float.MaxValue;
						Edge edgeAtPoint = null;
						float edgePos = 0;
						Vector3 vEdgePointCutPoint = Vector3.Zero;
						// Each edge is tested by projecting the sample onto the edge's line. t is
						// the signed position of that projection along the edge, as a fraction of
						// the edge's length.
						foreach (Edge edge in initialComponentIn.ar_Edges)
						{
							BaseVertex vertA = edge.GetVertA();
							BaseVertex vertB = edge.GetVertB();
							Vector3 edgeA = initialComponentIn.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
							Vector3 edgeB = initialComponentIn.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

							Vector3 a = vCurveInLocal - edgeA;
							Vector3 ab = My3DUtil.NormalizeVector3(edgeB - edgeA);
							// Edges whose normalized direction comes out zero are skipped, which
							// also avoids dividing by a zero length below.
							if (ab != Vector3.Zero)
							{
								float dotV_aab = Vector3.Dot(a, ab);
								Vector3 p = edgeA + dotV_aab * ab;
								// Math.Sign restores the sign that Length drops, so projections
								// behind edgeA give a negative t. With edgeA (0,0,0), edgeB
								// (2,0,0) and sample (0.5,1,0): dot is 0.5, distP 0.5, distB 2, so
								// t = 0.25, p = (0.5,0,0) and the distance is 1. A sample at
								// (−1,1,0) gives t = −0.5 and is rejected.
								float s = Math.Sign(dotV_aab);
								float distP = s * (p - edgeA).Length();
								float distB = (edgeB - edgeA).Length();
								float t = distP / distB;

								// t must lie strictly inside (0,1), so projections that land on an
								// endpoint are left to the vertex search.
								if (t > 0 && t < 1)
								{
									float d;
									p = edgeA + t * (edgeB - edgeA);
									Vector3 tAdiff = vCurveInLocal - p;
									d = tAdiff.Length();
									if (distToEdgeCut > d)
									{
										distToEdgeCut = d;
										edgeAtPoint = edge;
										edgePos = t;
										vEdgePointCutPoint = p;
									}
								}
							}
						}

						//vertex intersect:
						float distToVertCut = float.MaxValue;
						Vertex vertAtPoint = null;

						Vector3 vVertexCutPoint = Vector3.Zero;

						// The vertex search has no distance limit, so vertAtPoint is set whenever
						// the component has at least one vertex. Whether it survives depends on
						// the comparisons below.
						foreach (Vertex vert in initialComponentIn.ar_Vertexs)
						{
							Vector3 vVert = initialComponentIn.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;

							Vector3 vDiff = vVert - vCurveInLocal;

							float d = vDiff.Length();

							if (distToVertCut > d)
							{
								distToVertCut = d;
								vertAtPoint = vert;
								vVertexCutPoint = vVert;
							}
						}

						// First pass: when two candidate kinds lie within threshold of each other,
						// the more general one is dropped. A polygon hit near an edge or vertex
						// yields the edge or vertex, and an edge point near a vertex yields the
						// vertex.
						if (polyAtPoint != null && edgeAtPoint != null)
						{
							Vector3 cutPtDiff = vPolyPointCutPoint - vEdgePointCutPoint;
							if (cutPtDiff.Length() < threshold)
							{
								polyAtPoint = null;
							}
						}

						if (polyAtPoint != null && vertAtPoint != null)
						{
							Vector3 cutPtDiff = vPolyPointCutPoint - vVertexCutPoint;
							if (cutPtDiff.Length() < threshold)
							{
								polyAtPoint = null;
							}
						}

						if (edgeAtPoint != null && vertAtPoint != null)
						{
							Vector3 cutPtDiff = vEdgePointCutPoint - vVertexCutPoint;
							if (cutPtDiff.Length() < threshold)
							{
								edgeAtPoint = null;
							}
						}

						// Second pass: each remaining kind is dropped if another remaining kind is
						// strictly closer to the sample, and later blocks see earlier removals.
						// Example: poly 0.3, edge 0.2 and vertex 0.5 drop the polygon and the
						// vertex and keep the edge. Equal distances keep both kinds.
						if (polyAtPoint != null)
						{
							if (edgeAtPoint != null && distToEdgeCut < distToPolyCut)
							{
								polyAtPoint = null;
							}

							if (vertAtPoint != null && distToVertCut < distToPolyCut)
							{
								polyAtPoint = null;
							}
						}

						if (edgeAtPoint != null)
						{
							if (polyAtPoint != null && distToPolyCut < distToEdgeCut)
							{
								edgeAtPoint = null;
							}

							if (vertAtPoint != null && distToVertCut < distToEdgeCut)
							{
								edgeAtPoint = null;
							}
						}

						if (vertAtPoint != null)
						{
							if (polyAtPoint != null && distToPolyCut < distToVertCut)
							{
								vertAtPoint = null;
							}

							if (edgeAtPoint != null && distToEdgeCut < distToVertCut)
							{
								vertAtPoint = null;
							}
						}

						// Only samples with at least one surviving match are recorded. Fields of
						// dropped kinds, such as edgePos when only a polygon remains, are still
						// copied, so readers must test vertex, edge and poly for null first.
						if (vertAtPoint != null || edgeAtPoint != null || polyAtPoint != null)
						{
							// Each slot is addressed by its own segment and point index. In the
							// parallel branch, no two tasks write the same CutPointInfo.
							CutPointInfo csi = arCutPtInfos[segIndex][ptIndex];

							csi.vertex = vertAtPoint;
							csi.edge = edgeAtPoint;
							csi.edgePos = edgePos;
							csi.poly = polyAtPoint;
							csi.faceIndex = faceIndex;
							csi.faceEdgeIndex = faceEdgeIndex;
							csi.polyPt = vPolyPointCutPoint;
							csi.polyPtTxU = polyPointTxU;
							csi.polyPtTxV = polyPointTxV;


						}
					}
				}

			}
			} else { 
				//Parallel Approach:

				//7/29/2020 --

				Parallel.ForEach(Partitioner.Create(0, curve.segments.Count), (range, loopState) => {
					for (int segIndex = range.Item1; segIndex < range.Item2; segIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

						CubicCurveSegment segment = (CubicCurveSegment)curve.segments[segIndex];

						Vector3[] points = segment.vPts;

						for (int ptIndex = 0; ptIndex < points.Length; ptIndex++)
						{
							if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

                            //20210130  -- don't do last point if curve is enclosed -- it will loop back to the start:
                            if (ptIndex != points.Length - 1 || (!curve.isEnclosed && segIndex == curve.segments.Count - 1))
							{
								Vector3 pt = Vector3.TransformCoordinate(points[ptIndex], mCurve);

								// Same world/local split as the single-threaded branch. The
								// matrices and per-polygon caches are only read here, and each
								// task keeps its own best-match locals.
								Vector3 vCurveInLocal = Vector3.TransformCoordinate(points[ptIndex], mCurve * Matrix.Invert(initialComponentIn.frame.CombinedTransformationMatrix));


								//intersect with polygons:

								float distToPolyCut = float.MaxValue;
								Polygon polyAtPoint = null;
								int faceIndex = 0;
								int faceEdgeIndex = 0;
								float polyPointTxU = 0;
								float polyPointTxV = 0;
								Vector3 vPolyPointCutPoint = Vector3.Zero;

								Vector3 polyTestPoint = pt;

								for (int pnI = 0; pnI < polyNormals.Length; pnI++)
								{

									if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

									Vector3 pn = polyNs[pnI];

									Vector3 polyC = polyCs[pnI];

									float polyR = polyRs[pnI];

									Vector3 vTmp1 = vCurveInLocal + Vector3.Dot(pn, polyC - vCurveInLocal) * pn - polyC;


									if (vTmp1.Length() < 1.5f * polyR)
									{
										Vector3 polyNormal = polyNormals[pnI];
										Polygon s_Poly = (Polygon)initialComponentIn.ar_Polys[pnI];

										int s_faceIndex;
										int s_faceEdgeIndex;
										float s_polyPointTxU;
										float s_polyPointTxV;
										Vector3 vPolyPointCutPointOnThisPoly;

										float sMinT = float.MaxValue;

										if (Util.GetPolygonRayIntersectInfo(initialComponentIn, s_Poly, 1f,
														true, true, 0, 0, false,
														polyTestPoint, polyNormal, ref sMinT,
														out s_faceIndex, out s_faceEdgeIndex,
														out s_polyPointTxU, out s_polyPointTxV,
														out vPolyPointCutPointOnThisPoly))
										{
											vTmp1 = vPolyPointCutPointOnThisPoly - vCurveInLocal;

											float zDist = vTmp1.Length();

											if (distToPolyCut > zDist)
											{
												distToPolyCut = zDist;
												polyAtPoint = s_Poly;
												faceIndex = s_faceIndex;
												faceEdgeIndex = s_faceEdgeIndex;
												polyPointTxU = s_polyPointTxU;
												polyPointTxV = s_polyPointTxV;

												vPolyPointCutPoint = vPolyPointCutPointOnThisPoly;

											}

										}
									}
								}

								//edge intesect:
								float distToEdgeCut = float.MaxValue;
								Edge edgeAtPoint = null;
								float edgePos = 0;
								Vector3 vEdgePointCutPoint = Vector3.Zero;
								foreach (Edge edge in initialComponentIn.ar_Edges)
								{
									BaseVertex vertA = edge.GetVertA();
									BaseVertex vertB = edge.GetVertB();
									Vector3 edgeA = initialComponentIn.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
									Vector3 edgeB = initialComponentIn.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

									Vector3 a = vCurveInLocal - edgeA;
									Vector3 ab = My3DUtil.NormalizeVector3(edgeB - edgeA);
									if (ab != Vector3.Zero)
									{
										float dotV_aab = Vector3.Dot(a, ab);
										Vector3 p = edgeA + dotV_aab * ab;
										float s = Math.Sign(dotV_aab);
										float distP = s * (p - edgeA).Length();
										float distB = (edgeB - edgeA).Length();
										float t = distP / distB;

										if (t > 0 && t < 1)
										{
											float d;
											p = edgeA + t * (edgeB - edgeA);
											Vector3 tAdiff = vCurveInLocal - p;
											d = tAdiff.Length();
											if (distToEdgeCut > d)
											{
												distToEdgeCut = d;
												edgeAtPoint = edge;
												edgePos = t;
												vEdgePointCutPoint = p;
											}
										}
									}
								}

								//vertex intersect:
								float distToVertCut = float.MaxValue;
								Vertex vertAtPoint = null;

								Vector3 vVertexCutPoint = Vector3.Zero;

								foreach (Vertex vert in initialComponentIn.ar_Vertexs)
								{
									Vector3 vVert = initialComponentIn.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;

									Vector3 vDiff = vVert - vCurveInLocal;

									float d = vDiff.Length();

									if (distToVertCut > d)
									{
										distToVertCut = d;
										vertAtPoint = vert;
										vVertexCutPoint = vVert;
									}
								}

								if (polyAtPoint != null && edgeAtPoint != null)
								{
									Vector3 cutPtDiff = vPolyPointCutPoint - vEdgePointCutPoint;
									if (cutPtDiff.Length() < threshold)
									{
										polyAtPoint = null;
									}
								}

								if (polyAtPoint != null && vertAtPoint != null)
								{
									Vector3 cutPtDiff = vPolyPointCutPoint - vVertexCutPoint;
									if (cutPtDiff.Length() < threshold)
									{
										polyAtPoint = null;
									}
								}

								if (edgeAtPoint != null && vertAtPoint != null)
								{
									Vector3 cutPtDiff = vEdgePointCutPoint - vVertexCutPoint;
									if (cutPtDiff.Length() < threshold)
									{
										edgeAtPoint = null;
									}
								}

								if (polyAtPoint != null)
								{
									if (edgeAtPoint != null && distToEdgeCut < distToPolyCut)
									{
										polyAtPoint = null;
									}

									if (vertAtPoint != null && distToVertCut < distToPolyCut)
									{
										polyAtPoint = null;
									}
								}

								if (edgeAtPoint != null)
								{
									if (polyAtPoint != null && distToPolyCut < distToEdgeCut)
									{
										edgeAtPoint = null;
									}

									if (vertAtPoint != null && distToVertCut < distToEdgeCut)
									{
										edgeAtPoint = null;
									}
								}

								if (vertAtPoint != null)
								{
									if (polyAtPoint != null && distToPolyCut < distToVertCut)
									{
										vertAtPoint = null;
									}

									if (edgeAtPoint != null && distToEdgeCut < distToVertCut)
									{
										vertAtPoint = null;
									}
								}

								if (vertAtPoint != null || edgeAtPoint != null || polyAtPoint != null)
								{
									CutPointInfo csi = arCutPtInfos[segIndex][ptIndex];

									csi.vertex = vertAtPoint;
									csi.edge = edgeAtPoint;
									csi.edgePos = edgePos;
									csi.poly = polyAtPoint;
									csi.faceIndex = faceIndex;
									csi.faceEdgeIndex = faceEdgeIndex;
									csi.polyPt = vPolyPointCutPoint;
									csi.polyPtTxU = polyPointTxU;
									csi.polyPtTxV = polyPointTxV;
								}
							}
						}

					}

				});
			}


			// Flattens the matched slots in segment and point order, so the list follows the curve
			// from start to end.
			ArrayList al_TmpCutPoints = new ArrayList();

			for (int segIndex = 0; segIndex < arCutPtInfos.Length; segIndex++)
			{
				foreach (CutPointInfo csi in (arCutPtInfos[segIndex]))
				{
					if (csi.vertex != null || csi.edge != null || csi.poly != null)
					{
						al_TmpCutPoints.Add(csi);
					}
				}
			}

			//Remove the pinch points:  (could be meaningful for patterns but for now this makes sense)
			bool flagRemoval = false;
			// Scans triples of neighbours, with c running over indices 2 to Count−1. A middle
			// point sharing an edge with both neighbours adds nothing to the route, and a point
			// repeating the vertex before it is a duplicate. Entries are only flagged here and
			// removed afterwards, so indices stay stable and flagged entries still serve as
			// neighbours.
			for (int i = 1; i < al_TmpCutPoints.Count - 1; i++)
			{
				CutPointInfo a = (CutPointInfo)al_TmpCutPoints[i - 1];
				CutPointInfo b = (CutPointInfo)al_TmpCutPoints[i];
				CutPointInfo c = (CutPointInfo)al_TmpCutPoints[i + 1];

				if (a.edge != null && b.edge == a.edge && c.edge == a.edge)
				{
					b.generalFlag = true;
					flagRemoval = true;
				}
				else if (c.vertex != null && c.vertex == b.vertex)
				{
					c.generalFlag = true;
					flagRemoval = true;
				}

			}

			if (flagRemoval)
			{
				ArrayList alTmp = new ArrayList();
				foreach (CutPointInfo csi in al_TmpCutPoints)
				{
					if (!csi.generalFlag) alTmp.Add(csi);
				}
				al_TmpCutPoints.Clear();
				al_TmpCutPoints = alTmp;
			}

			//20210130  -- perform duplicate of first point that should equal last for closing curve
			if (curve.isEnclosed && al_TmpCutPoints.Count > 1)
			{
				// For a closed curve, the first match is appended again so the pair loop also cuts
				// from the last match back to the first. With matches [A, B, C], the pairs are
				// A–B, B–C and C–A.
				al_TmpCutPoints.Add(al_TmpCutPoints[0]);	
			}


			//Perform the cuts:
			if (al_TmpCutPoints.Count > 1)
			{
				//Process and collect the actual cut points in >1 groups:
				ArrayList ar_pointGroups = new ArrayList();

				// Every accepted cut point from every pair goes into this one list, so
				// ar_pointGroups holds at most one group before the regrouping by component.
				ArrayList curPointGroup = new ArrayList();

				// previousBRCut holds the last cut point returned by FindCutsSameComponent and is
				// passed to AddSplineCutPoint2 alongside the next one. It is reset when a pair
				// yields no cut points.
				ModelDesigner.CutPoint previousBRCut = null;

				// Walks consecutive matches in pairs. The earlier match is loaded into the
				// initial* fields and the later into underCursor*, which is how
				// FindCutsSameComponent receives the stretch to cut. Pairs on the same polygon or
				// on the same vertex are skipped.
				for (int i = 0; i < al_TmpCutPoints.Count - 1; i++)
				{
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

					ClearUnderCursorSplineCutInfo();

					cutPoints = null;

					CutPointInfo csiA = (CutPointInfo)al_TmpCutPoints[i];
					CutPointInfo csiB = (CutPointInfo)al_TmpCutPoints[i + 1];

					// initialComponent is not reassigned here, so a component set from an accepted
					// cut point in an earlier pair stays in effect for the next
					// FindCutsSameComponent call.
					initialVertex = csiA.vertex;
					initialEdge = csiA.edge;
					initialEdgePos = csiA.edgePos;
					initialPoly = csiA.poly;
					initialFaceIndex = csiA.faceIndex;
					initialFaceEdgeIndex = csiA.faceEdgeIndex;
					initialPolyPt = csiA.polyPt;
					initialPolyPtTxU = csiA.polyPtTxU;
					initialPolyPtTxV = csiA.polyPtTxV;

					underCursorVertex = csiB.vertex;
					underCursorEdge = csiB.edge;
					underCursorEdgePos = csiB.edgePos;
					underCursorPoly = csiB.poly;
					underCursorFaceIndex = csiB.faceIndex;
					underCursorFaceEdgeIndex = csiB.faceEdgeIndex;
					underCursorPolyPt = csiB.polyPt;
					underCursorPolyPtTxU = csiB.polyPtTxU;
					underCursorPolyPtTxV = csiB.polyPtTxV;

					//mutual cuts:
					if (initialPoly != null && underCursorPoly == initialPoly)
					{

					}
					else
					{
						if (initialVertex != null && underCursorVertex != null && underCursorVertex == initialVertex)
						{

						}
						else
						{
							bool skipFindMutualCuts = false;
							bool flagComponentBreak = false;
							bool flagVertexEdgeBreak = false;
							if (!skipFindMutualCuts && !flagComponentBreak && !flagVertexEdgeBreak)
							{
								// Fills cutPoints with the cut points between the initial and
								// under-cursor positions; the loop below walks them in list order.
								FindCutsSameComponent(0, 0, true);

								if (cutPoints != null && cutPoints.Count > 0)
								{
									for (int ptIndex = 0; ptIndex < cutPoints.Count; ptIndex++)
									{
										ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)cutPoints[ptIndex];
										if (cp.vertex != null)
										{
											// When AddSplineCutPoint2 accepts a vertex point, the
											// initial* state is cleared and pointed at that vertex
											// and its component.
											if (AddSplineCutPoint2(curPointGroup, cp, previousBRCut))
											{
												//we can actually be an image on 2 lists -- curPointGroup and cutPoints --
												//but not yet used during a later Mutual Cut.
												ClearInitialSplineCutInfo();
												initialComponent = (Component)cp.vertex.component;
												initialVertex = cp.vertex;
											}
										}
										else if (cp.edge != null)
										{
											if (AddSplineCutPoint2(curPointGroup, cp, previousBRCut))
											{
												//we can actually be an image on 2 lists -- curPointGroup and cutPoints --
												//but not yet used during a later Mutual Cut.
												ClearInitialSplineCutInfo();
												initialComponent = (Component)cp.edge.component;
												initialEdge = cp.edge;
												initialEdgePos = cp.edgePosition;
											}
										}
										else if (cp.poly != null)
										{
											// Polygon cut points are never added to curPointGroup;
											// they only move the initial* state onto that polygon
											// position.
											ClearInitialSplineCutInfo();
											initialComponent = (Component)cp.poly.component;
											initialPoly = cp.poly;
											initialFaceIndex = cp.faceIndex;
											initialFaceEdgeIndex = cp.faceEdgeIndex;
											initialPolyPt = cp.facePoint;
											initialPolyPtTxU = cp.facePointTxU;
											initialPolyPtTxV = cp.facePointTxV;
										}

										// Set for every cut point, accepted or not, so the next
										// AddSplineCutPoint2 call compares against the immediately
										// preceding one.
										previousBRCut = cp;
									}
								}
								else
								{
									// When the pair yields no cut points, the chain is broken:
									// previousBRCut and the initial* state are cleared.
									if (initialPoly == null || initialPoly != underCursorPoly)
									{
										previousBRCut = null;
										ClearInitialSplineCutInfo();
									}
								}
							}
						}
					}
				}

				// A group with a single cut point cannot form a cut and is discarded.
				if (curPointGroup.Count > 1)
				{
					ar_pointGroups.Add(curPointGroup);
				}

				//Another final check on the points:

				if (curve.isEnclosed)
				{
					// Flattens all groups. If the route's first and last cut points refer to the
					// same vertex, edge or polygon of the same component, the last is replaced by
					// the first object itself so the closed route ends exactly where it starts.
					// This needs more than two points.
					ArrayList alTmp = new ArrayList();

					foreach (object obj in ar_pointGroups)
					{
						foreach (object o in (ArrayList)obj)
						{
							alTmp.Add(o);
						}
					}

					if (alTmp.Count > 2)
					{
						ModelDesigner.CutPoint cpA = null;
						ModelDesigner.CutPoint cpB = null;

						cpA = (ModelDesigner.CutPoint)alTmp[0];
						cpB = (ModelDesigner.CutPoint)alTmp[alTmp.Count - 1];


						if ((cpB.vertex != null && cpB.vertex == cpA.vertex && cpB.vertex.component == cpA.vertex.component) ||
						   (cpB.edge != null && cpB.edge == cpA.edge && cpB.edge.component == cpA.edge.component) ||
						   (cpB.poly != null && cpB.poly == cpA.poly && cpB.poly.component == cpA.poly.component))
						{
							ArrayList lastGroup = (ArrayList)ar_pointGroups[ar_pointGroups.Count - 1];
							lastGroup.Remove(cpB);
							lastGroup.Add(cpA);
						}
					}
				}

				//At this point we separate the cut routes by component:

				Hashtable htObjToComponent = new Hashtable();
				// Groups are labelled by the component of their first cut point, checked in
				// vertex, edge, poly order, and groups whose first point has none are left out.
				// The Hashtable keys are the ArrayList objects themselves, which compare by
				// reference.
				ArrayList alUniqueComponents = new ArrayList();
				foreach (ArrayList ar in ar_pointGroups)
				{
					//just get one of the components for simplicity:  (sort by first one in the route and be done with it)
					BaseComponent comp = null;
					ModelDesigner.CutPoint cpStart = (ModelDesigner.CutPoint)ar[0];
					if (cpStart.vertex != null)
					{
						comp = (BaseComponent)cpStart.vertex.component;
					}
					else if (cpStart.edge != null)
					{
						comp = (BaseComponent)cpStart.edge.component;
					}
					else if (cpStart.poly != null)
					{
						comp = (BaseComponent)cpStart.poly.component;
					}

					if (comp != null)
					{
						htObjToComponent[ar] = comp;
						if (!alUniqueComponents.Contains(comp)) alUniqueComponents.Add(comp);
					}
				}

				ArrayList new_ar_pointGroups = new ArrayList();



				// Builds one merged list per component in first-seen order, appending the points
				// of every group labelled with that component. The result replaces ar_pointGroups.
				foreach (Component comp in alUniqueComponents)
				{
					ArrayList newList = new ArrayList();

					new_ar_pointGroups.Add(newList);

					foreach (ArrayList ar in ar_pointGroups)
					{
						if (htObjToComponent[ar] != null)
						{
							if (htObjToComponent[ar] == comp)
							{
								foreach (object o in ar)
								{
									newList.Add(o);
								}
							}
						}
					}
				}

				ar_pointGroups = new_ar_pointGroups;



				// Each component's route is pruned, merged, tidied and cut in turn. Routes with
				// fewer than two points are skipped.
				for (int pg = 0; pg < ar_pointGroups.Count; pg++)
				{
					//REMOVE INVALID CUTPOINTS: (curPointGroup is all of the accepted cut points for defined groups)

					//20210130   adding this "if" statement to lock it to work when the selected component is being processed
					ArrayList pg_ar = (ArrayList)ar_pointGroups[pg];
					if (pg_ar.Count > 1)
					{
						// Repeats passes until one removes nothing or fewer than two points
						// remain. Within a pass, removals are collected in alTmp and applied
						// afterwards, so neighbour lookups use the unmodified list.
						while (true)
						{
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

							ArrayList alTmp = new ArrayList();

							for (int i = 0; i < pg_ar.Count; i++)
							{
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

                                ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)pg_ar[i];

								ModelDesigner.CutPoint cpM1 = null;

								// Neighbours wrap around for a closed curve via modulo; for an
								// open curve, the first point has no predecessor and the last no
								// successor. With 5 points and i = 0, (5 + 0 − 1) % 5 = 4 picks
								// the last point.
								if (i > 0 || curve.isEnclosed)
								{
									cpM1 = (ModelDesigner.CutPoint)pg_ar[(pg_ar.Count + i - 1) % pg_ar.Count];
								}

								ModelDesigner.CutPoint cpP1 = null;

								if (i < pg_ar.Count - 1 || curve.isEnclosed)
								{
									cpP1 = (ModelDesigner.CutPoint)pg_ar[(pg_ar.Count + i + 1) % pg_ar.Count];
								}



								// An edge point is redundant when both neighbours lie on the same
								// edge, or when one does and the other is one of that edge's end
								// vertices. On an open curve, the end points are never removed by
								// this rule because a neighbour is missing.
								if (cp.edge != null)
								{

									if (cpM1 != null && cpP1 != null)
									{
										if (cpM1.edge == cp.edge && cpP1.edge == cp.edge)
										{
											alTmp.Add(cp);
										}

										else if (cpM1.edge == cp.edge && cpP1.vertex != null && (cpP1.vertex == cp.edge.GetVertA() || cpP1.vertex == cp.edge.GetVertB()))
										{
											alTmp.Add(cp);
										}

										else if (cpP1.edge == cp.edge && cpM1.vertex != null && (cpM1.vertex == cp.edge.GetVertA() || cpM1.vertex == cp.edge.GetVertB()))
										{
											alTmp.Add(cp);
										}
									}
								}
								else if (cp.vertex != null && i > 0)
								{
									// A vertex point that repeats its predecessor's vertex is a
									// duplicate. Index 0 is never removed by this rule, even on a
									// closed curve.
									if (cpM1 != null)
									{
										if (cpM1.vertex == cp.vertex)
										{
											alTmp.Add(cp);
										}
									}
								}

							}

							if (alTmp.Count == 0) break;

							foreach (ModelDesigner.CutPoint cp in alTmp)
							{
								pg_ar.Remove(cp);
							}

							if (pg_ar.Count < 2) break;
						}

						//Add CutPoints for Final Action:
						//We need to do another remove step
						//to check for points too close together
						//and likely generating a zero segment.

						float minLength = 4 * threshold;

						// Merges neighbours closer than minLength in world space so no
						// near-zero-length segment is cut. After a removal, ic and i are
						// decremented so the same index is checked again against its new
						// successor.
						for (int i = 0, ic = pg_ar.Count; i < ic; i++)
						{
							ModelDesigner.CutPoint cpA = (ModelDesigner.CutPoint)pg_ar[i];
							ModelDesigner.CutPoint cpB = null;

							if (i < pg_ar.Count - 1 || curve.isEnclosed)
							{
								cpB = (ModelDesigner.CutPoint)pg_ar[(pg_ar.Count + i + 1) % pg_ar.Count];
							}

							if (cpB != null)
							{
								if (cpA.edge != null)
								{
									if (cpB.edge == cpA.edge)
									{
										// Both positions are mapped with initialComponentIn's
										// combined matrix, whichever component the points belong
										// to.
										Vector3 ptA = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpA), initialComponentIn.frame.CombinedTransformationMatrix);
										Vector3 ptB = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpB), initialComponentIn.frame.CombinedTransformationMatrix);
										Vector3 v = ptA - ptB;
										if (v.Length() < minLength)
										{
											// Two points on the same edge collapse into one at
											// their mean position (0.30 and 0.34 become 0.32), and
											// cpB is dropped.
											cpA.edgePosition = .5f * (cpA.edgePosition + cpB.edgePosition);
											
											//At this point remove cpB.
											pg_ar.Remove(cpB);
											ic--;
											i--;
										}
									}
									else if (cpB.vertex != null)
									{
										// An edge point next to one of that edge's end vertices is
										// dropped in favour of the vertex.
										if (cpA.edge.GetVertA() == cpB.vertex || cpA.edge.GetVertB() == cpB.vertex)
										{
											Vector3 ptA = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpA), initialComponentIn.frame.CombinedTransformationMatrix);
											Vector3 ptB = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpB), initialComponentIn.frame.CombinedTransformationMatrix);
											Vector3 v = ptA - ptB;
											if (v.Length() < minLength)
											{
												//At this point remove cpA.
												pg_ar.Remove(cpA);
												ic--;
												i--;
											}
										}
									}
								}
								else if (cpA.vertex != null && cpB.edge != null)
								{
									// Likewise, a vertex followed by a point on an edge touching
									// that vertex keeps the vertex and drops the edge point.
									if (cpB.edge.GetVertA() == cpA.vertex || cpB.edge.GetVertB() == cpA.vertex)
									{
										Vector3 ptA = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpA), initialComponentIn.frame.CombinedTransformationMatrix);
										Vector3 ptB = Vector3.TransformCoordinate(ModelDesigner.CutPoint.GetPosition(cpB), initialComponentIn.frame.CombinedTransformationMatrix);
										Vector3 v = ptA - ptB;
										if (v.Length() < minLength)
										{
											//At this point remove cpB.
											pg_ar.Remove(cpB);
											ic--;
											i--;
										}

									}


								}
							}
						}

						//Another tidy-up step:

						if (pg_ar.Count > 1)
						{
							// TidyUpCutRoute may return a different list, so pg_ar is reassigned
							// and the later steps use its result.
							pg_ar = TidyUpCutRoute(pg_ar, curve.isEnclosed);
						}






						//OK now we actually cut, etc.:
						if (pg_ar.Count > 1)
						{
							// PerformCutSameComponent reads the route from the shared cutPoints
							// field, so that field is rebuilt here with only this component's
							// points.
							cutPoints = new ArrayList();
							foreach (ModelDesigner.CutPoint cp in pg_ar)
							{
								cutPoints.Add(cp);
							}


							//do the cuts:
							ArrayList alTmpNew = PerformCutSameComponent(true, true, true, true, curve.isEnclosed, canClearSelection);

							// Every returned edge is added to the result, accumulating across
							// components.
							if (alTmpNew != null)
							{
								foreach (Edge edge in alTmpNew)
								{
									alNewEdges.Add(edge);
								}
							}
						}


					}

					//END Perform the Actual Cut Step
				}

				// Shared cut state is cleared only when cuts were attempted, i.e. when at least
				// two samples matched.
				ClearInitialSplineCutInfo();
				DoClearingOnExit();
			}
		}

		// Restores the cursor saved on entry, whether or not any cut ran.
		modelDesigner.mainForm.Cursor = cPrev;

		return alNewEdges;
	}


}

}
