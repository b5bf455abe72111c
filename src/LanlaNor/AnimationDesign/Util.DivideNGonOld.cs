using System;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// A set of static utility methods for general use.
	/// </summary>
	public partial class Util
	{
		/// <summary>
		/// Subdivides an N-gon (N &gt; 3) into smaller polygons by cutting edges between
		/// its vertices, optionally keeping the cuts within a flat "region" selected by the
		/// user.
		/// </summary>
		/// <param name="c">The component within which the target "poly" resides; the new
		/// elements are added to it.</param>
		/// <param name="poly">The N-gon to be broken up into smaller polygons.</param>
		/// <param name="oneCutOnly">If true, stop after the first cut has been made.</param>
		/// <param name="mustDivide">If true and no convex vertex was found, fall back to a
		/// cut between two other vertices.</param>
		/// <param name="region">A flat region defining the 2D texture region within which
		/// the breaks should fit.</param>
		/// <param name="regionMatInvert">The transform used to convert from world space to
		/// region space when we're doing the "fit test".</param>
		/// <returns>An ArrayList containing the new polygons that remain in the component.</returns>
		public static System.Collections.ArrayList DivideNGon_Old(Component c, Polygon poly, bool oneCutOnly, bool mustDivide, System.Drawing.Region region, ReferenceMatrix regionMatInvert)
			{
			// Holds the front and back polygons of every cut. Anything no longer in the component
			// is stripped before returning.
			System.Collections.ArrayList result = new System.Collections.ArrayList();

			// Polygons with three or fewer edges are left alone, and the result is then empty.
			if( BasePolygon.NumPolyEdges_XXX(poly) > 3 )
				{
				// First, get the vertices for the poly.
				BaseVertex[] verts = BasePolygon.GetVertexArray(poly);

				// World positions are cached per vertex so the angle and direction tests below
				// read them from one place.
				System.Collections.Hashtable vertDic = new System.Collections.Hashtable();
				Vector3 polyNormal = BasePolygon.GetPolygonNormalBaseOnArea(poly);
				foreach(Vertex vert in verts)
					{
					Vector3 pos = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
					vertDic[vert] = pos;
					}

				// Construct a single ArrayList of BaseVertex in the poly, but only if its angle is acute.
				System.Collections.ArrayList polyVertList = new System.Collections.ArrayList();

				// Compute the bounding center.
				Vector3 polyCenter = BasePolygon.GetPolygonBoundingCenter(poly);

				for( int i = 0 ; i < verts.Length ; i++ )
					{
					// Get this vert, along with its predecessor and successor.
					Vertex vert = (Vertex)verts[i];

					// Get the edges that touch this poly at this vert (2 of them).
					Edge touchEdge1 = null;
					Edge touchEdge2 = null;
					// Counts the edges at this vertex that border the polygon. A third match
					// clears both so the vertex is skipped, because its two sides along the
					// polygon are ambiguous.
					foreach(Edge edge in BaseVertex.GetEdgeArray(vert))
						{
						// Starting point for our angle.
						if( (BaseEdge.GetPolyA(edge) == poly) || (BaseEdge.GetPolyB(edge) == poly) )
							{
							if( touchEdge1 == null )
								touchEdge1 = edge;
							else if( touchEdge2 == null )
								touchEdge2 = edge;
							else
								{
								touchEdge1 = null;
								touchEdge2 = null;
								break;
								}
							}
						}

					// A vertex is only a cut start when exactly two of its edges border the
					// polygon.
					if( (touchEdge1 != null) && (touchEdge2 != null) )
						{
						// If we're in fitting mode, create a version of the point in the region plane.
						if( (region != null) && (regionMatInvert != null) )
							{
							// The neighbour is whichever end of the edge is not this vertex.
							BaseVertex otherVert1 = (BaseEdge.GetVertA(touchEdge1) != vert) ? BaseEdge.GetVertA(touchEdge1) : BaseEdge.GetVertB(touchEdge1);
							BaseVertex otherVert2 = (BaseEdge.GetVertA(touchEdge2) != vert) ? BaseEdge.GetVertA(touchEdge2) : BaseEdge.GetVertB(touchEdge2);

							// In fitting mode the test runs in region space, where X is dropped
							// and Y and Z serve as the 2D texture coordinates passed to
							// region.IsVisible.
							Vector3 curvPos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
							Vector3 otherVert1Pos = Vector3.TransformCoordinate(otherVert1.component.ar_VertexGeometryInfos[otherVert1.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
							Vector3 otherVert2Pos = Vector3.TransformCoordinate(otherVert2.component.ar_VertexGeometryInfos[otherVert2.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);

							// Snap to X--i.e., map to Y-Z.
							curvPos.X = 0.0f;
							otherVert1Pos.X = 0.0f;
							otherVert2Pos.X = 0.0f;

							// NormalizeVector3 yields zero for a degenerate direction, such as a
							// neighbour that lands on the same 2D point. The check below relies on
							// that.
							Vector3 dir1 = My3DUtil.NormalizeVector3(otherVert1Pos - curvPos);
							Vector3 dir2 = My3DUtil.NormalizeVector3(otherVert2Pos - curvPos);

							// If this isn't a zero-degree angle.
							if( (dir1 != Vector3.Zero) && (dir2 != Vector3.Zero) )
								{
								Vector3 dir2Eff = dir2;

								// Get the directions from here to the neighboring verts that are
								// along the edges.
								float angleBtwEdges = My3DUtil.GetAngleBetweenTwoVectors(dir1, dir2Eff);

								// If it's an acute angle.
								if( angleBtwEdges > My3DUtil.snapRangeAngleRadian )
									{
									// Angles within the snap range of 180 degrees are rejected as
									// well, since a nearly straight corner has no useful bisector
									// to cut along.
									if( System.Math.Abs(Geometry.DegreeToRadian(180.0f) - angleBtwEdges) > My3DUtil.snapRangeAngleRadian )
										{
										// Compute the angle bisector.
										Vector3 dirDelta = My3DUtil.NormalizeVector3(dir1 + dir2);
										if( dirDelta != Vector3.Zero )
											{
											// What's the displacement for this vertex
											// along its delta to draw a segment that passes
											// through both end-points?
											float deltaMag = 1.0f / (float)(System.Math.Sin(0.5 * angleBtwEdges));
											// The factor is 1 / sin(half angle), for example 1 /
											// sin(45°) ≈ 1.414 for a 90° corner. It is capped at
											// 100 so a very narrow corner, or a zero sine, cannot
											// push the probe point to infinity.
											if( float.IsInfinity(deltaMag) || float.IsNaN(deltaMag) )
												deltaMag = 100.0f;
											else
												deltaMag = System.Math.Min(deltaMag, 100.0f);

											// The probe point sits opposite the bisector, at twice
											// the scaled distance. The vertex is only kept if that
											// point lies inside the region.
											Vector3 testPosU = curvPos - 2.0f * deltaMag * dirDelta;

											if( region.IsVisible(testPosU.Y, testPosU.Z) )
												{
												// Get the direction to both neighboring edges.
												Vector3 dir1Eff = My3DUtil.NormalizeVector3((Vector3)vertDic[otherVert1] - (Vector3)vertDic[vert]);
												Vector3 dir2Eff2 = My3DUtil.NormalizeVector3((Vector3)vertDic[otherVert2] - (Vector3)vertDic[vert]);

												// Get the direction from this vertex to the center of the
												// polygon.
												Vector3 dir3Eff = polyCenter - (Vector3)vertDic[vert];

												polyVertList.Add(new QuadTriConvexInfo(vert, i, dir1Eff, dir2Eff2, dir3Eff.Length()));
												}
											}
										}
									}
								}
							}
						else
							{
							// When there is no region, the same selection is done purely in world
							// space.
							BaseVertex otherVert1 = (BaseEdge.GetVertA(touchEdge1) != vert) ? BaseEdge.GetVertA(touchEdge1) : BaseEdge.GetVertB(touchEdge1);
							BaseVertex otherVert2 = (BaseEdge.GetVertA(touchEdge2) != vert) ? BaseEdge.GetVertA(touchEdge2) : BaseEdge.GetVertB(touchEdge2);

							// First, get the direction from this vertex to the adjacent verts
							// along the edges.
							Vector3 dir1 = My3DUtil.NormalizeVector3((Vector3)vertDic[otherVert1] - (Vector3)vertDic[vert]);
							Vector3 dir2 = My3DUtil.NormalizeVector3((Vector3)vertDic[otherVert2] - (Vector3)vertDic[vert]);

							// If we don't have a zero-degree angle.
							if( (dir1 != Vector3.Zero) && (dir2 != Vector3.Zero) )
								{
								Vector3 dir2Eff = dir2;
								// dir2 is flipped when the edges open wider than 90°, so the angle
								// measured is the smaller one between the edge lines. The bisector
								// below still uses the unflipped dir2.
								if( Vector3.Dot(dir1, dir2) < 0.0f )
									dir2Eff = -dir2;

								// Get the directions from here to the neighboring verts that are
								// along the edges.
								float angleBtwEdges = My3DUtil.GetAngleBetweenTwoVectors(dir1, dir2Eff);

								// If it's an acute angle.
								if( angleBtwEdges > My3DUtil.snapRangeAngleRadian )
									{
									// Compute the angle bisector.
									Vector3 dirDelta = My3DUtil.NormalizeVector3(dir1 + dir2);
									// Gathers the distinct non-null polygons on the far side of
									// the two edges. Edges on an open border add nothing.
									System.Collections.ArrayList commonPolys = new System.Collections.ArrayList();
									if( BaseEdge.GetPolyA(touchEdge1) == poly )
										{
										if( BaseEdge.GetPolyB(touchEdge1) != null )
											commonPolys.Add(BaseEdge.GetPolyB(touchEdge1));
										}
									else if( (BaseEdge.GetPolyB(touchEdge1) == poly) && (BaseEdge.GetPolyA(touchEdge1) != null) )
										commonPolys.Add(BaseEdge.GetPolyA(touchEdge1));

									if( BaseEdge.GetPolyA(touchEdge2) == poly )
										{
										if( (BaseEdge.GetPolyB(touchEdge2) != null) && !commonPolys.Contains(BaseEdge.GetPolyB(touchEdge2)) )
											commonPolys.Add(BaseEdge.GetPolyB(touchEdge2));
										}
									else if( (BaseEdge.GetPolyB(touchEdge2) == poly) && (BaseEdge.GetPolyA(touchEdge2) != null) && !commonPolys.Contains(BaseEdge.GetPolyA(touchEdge2)) )
										commonPolys.Add(BaseEdge.GetPolyA(touchEdge2));

									Vector3 commonPolysCenter = Vector3.Zero;
									Vector3 dirCommon = Vector3.Zero;
									if( commonPolys.Count > 0 )
										{
										foreach(Polygon commonPoly in commonPolys)
											commonPolysCenter += BasePolygon.GetPolygonBoundingCenter(commonPoly);
										// Averages the neighbour centres. The branch guarantees
										// Count is at least 1, so there is no divide by zero.
										commonPolysCenter *= 1.0f / (float)commonPolys.Count;
										dirCommon = commonPolysCenter - (Vector3)vertDic[vert];
										}

									// Get the direction from this vertex to the center of the
									// polygon.
									Vector3 dirCenter = polyCenter - (Vector3)vertDic[vert];

									// The bisector must point away from this polygon's centre.
									// When neighbours exist, it must also point toward their
									// average centre.
									if( (commonPolys.Count > 0) ? ((Vector3.Dot(dirDelta, dirCommon) > 0.0f) && (Vector3.Dot(dirDelta, dirCenter) < 0.0f)) : (Vector3.Dot(dirDelta, dirCenter) < 0.0f) )
										{
										polyVertList.Add(new QuadTriConvexInfo(vert, i, dir1, dir2, dirCenter.Length()));
										}
									}
								}
							}
						}
					}

				// If we have any convex vertices.
				if( polyVertList.Count > 0 )
					{
					// IF we have more than one sort by increasing angle.
					if( polyVertList.Count > 1 )
						polyVertList.Sort(new QuadTriConvexInfoSortClass());

					// We'll store a list of re-used polys here.
					System.Collections.ArrayList reuseList = new System.Collections.ArrayList();

					// Cycle through this list of verts, with the "less-convex" points first.
					for( int index = 0 ; index < polyVertList.Count ; index++ )
						{
						// Get the next convex vert.
						Vertex curvVert = ((QuadTriConvexInfo)polyVertList[index]).vert;

						// These are the world-space edge directions stored for this vertex, in
						// either mode.
						Vector3 dir1 = ((QuadTriConvexInfo)polyVertList[index]).dir1;
						Vector3 dir2 = ((QuadTriConvexInfo)polyVertList[index]).dir2;

						// Get the bisector for the two edges.
						Vector3 dirDelta = My3DUtil.NormalizeVector3(dir1 + dir2);

						// Find any vertex that gives us a flat angle between itself and the "curvVert"
						// and that doesn't cross any more edges to draw it (or if we're in fit-test
						// mode, that also stays within our region of interest).
						Vertex findVert = null;

						System.Collections.ArrayList candidates = new System.Collections.ArrayList();
						for( int order = 0 ; order < verts.Length ; order++ )
							{
							Vertex vertFind = (Vertex)verts[order];
							if( vertFind != curvVert )
								{
								// Only vertices that share a polygon but not an edge with curvVert
								// can be joined by a new cut.
								if( (OnSameEdge(curvVert, vertFind) == false) && OnSamePolygon(curvVert, vertFind, out Polygon commonPoly) )
									{
									bool flatTest = false;

									// If we are in region-fitting mode.
									if( (commonPoly != null) && (region != null) && (regionMatInvert != null) )
										{
										BaseVertex[] verts2D = BasePolygon.GetVertexArray(commonPoly);
										Vector3[] coords2D = new Vector3[verts2D.Length];
										// The largest 2D radius scales the intersection tolerance
										// below, so the tolerance follows the polygon's size in
										// region space.
										float maxDist2DFromCenter = float.MinValue;
										Vector3 center2D = Vector3.TransformCoordinate(BasePolygon.GetPolygonCenter(commonPoly), regionMatInvert.matrix);
										for( int inc = 0 ; inc < verts2D.Length ; inc++ )
											{
											Vector3 coord2D = Vector3.TransformCoordinate(verts2D[inc].component.ar_VertexGeometryInfos[verts2D[inc].vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
											// Snap to X--i.e., map to Y-Z.
											coords2D[inc] = new Vector3(0.0f, coord2D.Y, coord2D.Z);
											// coord2D still carries its X component, so this
											// distance is measured before X is dropped.
											Vector3 distVec = (coord2D - center2D);
											float distMag = distVec.Length();
											if( distMag > maxDist2DFromCenter )
												maxDist2DFromCenter = distMag;
											}

										// Build snapped-to-X versions of the two verts in
										// question.
										Vector3 curvPos = Vector3.TransformCoordinate(curvVert.component.ar_VertexGeometryInfos[curvVert.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
										Vector3 find = Vector3.TransformCoordinate(vertFind.component.ar_VertexGeometryInfos[vertFind.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);

										// Check them against the given polygon for line intersections.
										for( int verticesIndex = 0 ; verticesIndex < verts2D.Length ; verticesIndex++ )
											{
											// X is zeroed on every pass, which matches the
											// projection used for coords2D.
											curvPos.X = 0.0f;
											find.X = 0.0f;

											BaseVertex vert1 = verts2D[verticesIndex];
											BaseVertex vert2 = verts2D[(verticesIndex + 1) % verts2D.Length];

											// Polygon edges that touch either end of the proposed
											// cut are skipped, since they always meet it at that
											// shared vertex.
											if( (vert1 != curvVert) && (vert1 != vertFind) && (vert2 != curvVert) && (vert2 != vertFind) )
												{
												Vector3 v1 = coords2D[verticesIndex];
												Vector3 v2 = coords2D[(verticesIndex + 1) % verts2D.Length];
												if( My3DUtil.LineIntersectWithEachOther_WithParallelCheck(curvPos, find, v1, v2, 0.001f * maxDist2DFromCenter) )
													{
													// In this code flatTest means the cut crosses a
													// polygon edge, and the candidate is rejected.
													flatTest = true;
													break;
													}
												}
											}
										}

									if( flatTest == false )
										{
										// Compute the direction from the convex vert to our
										// find vert.
										Vector3 dir240 = (Vector3)vertDic[vertFind] - (Vector3)vertDic[curvVert];

										// Test if the angle between this direction and the
										// bisecting angle "delta" dir is too far.
										// In reality, we should get an acute angle between
										// this new dir and the delta bisector.
										bool passesConvexTest = false;
										// The cut is accepted if it runs against the bisector.
										// Otherwise it is accepted only if it lies between dir1
										// and dir2, which is when the two cross products point
										// opposite ways.
										if( Vector3.Dot(dirDelta, dir240) < 0.0f )
											{
											passesConvexTest = true;
											}
										else
											{
											Vector3 crossVec = Vector3.Cross(dir1, dir240);
											Vector3 crossVec2 = Vector3.Cross(dir240, dir2);

											if( Vector3.Dot(crossVec, crossVec2) < 0.0f )
												passesConvexTest = true;
											}

										// If we're in fitting mode, only allow this new
										// connecting vertex if it keeps within our region
										// of interest.
										if( passesConvexTest )
											{
											if( (region != null) && (regionMatInvert != null) )
												{
												Vector3 curvPos = Vector3.TransformCoordinate(curvVert.component.ar_VertexGeometryInfos[curvVert.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
												Vector3 found = Vector3.TransformCoordinate(vertFind.component.ar_VertexGeometryInfos[vertFind.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
												Vector3 mid = curvPos + 0.5f * (found - curvPos);

												// If this edge is not within the region of interest.
												if( region.IsVisible(mid.Y, mid.Z) == false )
													passesConvexTest = false;

												// Samples at 25%, 50% and 75% along the cut, so a
												// cut whose midpoint alone stays inside the region
												// can still be rejected.
												mid = curvPos + 0.25f * (found - curvPos);
												if( region.IsVisible(mid.Y, mid.Z) == false )
													passesConvexTest = false;

												mid = curvPos + 0.75f * (found - curvPos);
												if( region.IsVisible(mid.Y, mid.Z) == false )
													passesConvexTest = false;
												}
											}

										// This vertex meets our convex criterion.
										if( passesConvexTest )
											{
											Vector3 dirFind = (Vector3)vertDic[vertFind] - (Vector3)vertDic[curvVert];
											// angleDiff is 0 when the cut runs exactly opposite
											// the bisector and grows as it turns away from it.
											float angleDiff = (float)Math.PI - My3DUtil.GetAngleBetweenTwoVectors(dirDelta, dirFind);
											float mag = dirFind.Length();

											QuadTriInfo info = new QuadTriInfo(vertFind, angleDiff, 0.0f, mag);
											candidates.Add(info);
											}
										}
									}
								}
							}

						// If we have more than one candidate.
						if( candidates.Count > 1 )
							candidates.Sort(new QuadTriInfoSortClass());

						// Walks the sorted candidates. A candidate within 45° of the best angle so
						// far replaces it only if it is shorter. A candidate whose angle is
						// clearly smaller replaces it outright.
						float angle = float.MaxValue;
						float dist = float.MaxValue;
						for( int x = 0 ; x < candidates.Count ; x++ )
							{
							QuadTriInfo details = (QuadTriInfo)candidates[x];

							float angleLocal = details.angle;
							float distLocal = details.dist;
							float aThreshold = (float)(Math.PI / 4.0);
							if( (angle > angleLocal) || (Math.Abs(angleLocal - angle) < aThreshold) )
								{
								// Because the angles are so close, use dist.
								if( Math.Abs(angleLocal - angle) < aThreshold )
									{
									if( dist > distLocal )
										{
										dist = distLocal;
										angle = angleLocal;
										findVert = details.vert;
										}
									}
								else
									{
									dist = distLocal;
									angle = angleLocal;
									findVert = details.vert;
									}
								}
							}

						// If we found a convex diamond potential, build it.
						if( (findVert != null) && (OnSameEdge(curvVert, findVert) == false) && (OnSamePolygon(curvVert, findVert)) )
							{
							// Skips a cut that overlaps one already made in this call, within
							// VolumeScaleSnapRange.
							bool hasBeenUsed = false;
							foreach(Edge usedEdge in reuseList)
								{
								BaseVertex localVert1 = BaseEdge.GetVertA(usedEdge);
								BaseVertex localVert2 = BaseEdge.GetVertB(usedEdge);

								if( My3DUtil.IsTwoLinesOverlaped(curvVert.component.ar_VertexGeometryInfos[curvVert.vertexIndexInArray].vPos_XXX, findVert.component.ar_VertexGeometryInfos[findVert.vertexIndexInArray].vPos_XXX, localVert1.component.ar_VertexGeometryInfos[localVert1.vertexIndexInArray].vPos_XXX, localVert2.component.ar_VertexGeometryInfos[localVert2.vertexIndexInArray].vPos_XXX, My3DUtil.VolumeScaleSnapRange) )
									{
									hasBeenUsed = true;
									break;
									}
								}

							if( hasBeenUsed == false )
								{
								// The cut is made against the original poly, even after earlier
								// cuts have replaced it. Polygons that do not survive are filtered
								// out after the loop.
								CreateAnEdgeBtwTwoVertices(c, poly, curvVert, findVert, false, out Edge cutEdge, out Edge commonEdge, out Vertex addedVert, out Polygon origPoly, out Polygon frontPoly, out Polygon backPoly);
								result.Add(frontPoly);
								result.Add(backPoly);
					
								// The new edge is recorded so later cuts that overlap it are
								// skipped.
								reuseList.Add(cutEdge);

								// The break only leaves the inner candidate scan. Later convex
								// vertices are still tried, and they cut again unless they overlap
								// reuseList.
								if( oneCutOnly )
									{
									if( result.Count > 0 )
										{
										// Force us to exit the outermost loop.
										break;
										}
									}
								}
							}
						}
					}

				// Later cuts can replace polygons that earlier cuts returned. Only those still in
				// c.ar_Polys are kept.
				if( result.Count > 0 )
					{
					// Make sure none of our polys are shadowed.
					System.Collections.ArrayList toBeRemoved = new System.Collections.ArrayList();
					foreach(Polygon localPoly in result)
						{
						if( BasePolygon.Contains(localPoly, c.ar_Polys) == false )
							toBeRemoved.Add(localPoly);
						}
					foreach(Polygon removePoly in toBeRemoved)
						result.Remove(removePoly);
					}

				// If we weren't able to find a convex edge point, and we MUST perform a subdivision,
				// look for a concave edge point (though our connecting edge will be collinear).
				if( (polyVertList.Count == 0) && mustDivide && (region != null) )
					{
					// Get the centroid of the points in the poly.
					Vector3 centroid = Vector3.Zero;
					foreach(Vertex vert in verts)
						{
						Vector3 position = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
						centroid += position;
						}
					// verts has more than three entries here, so the division is well defined.
					centroid *= 1.0f / (float)verts.Length;

					// We will look for the vertex whose neighbor directions give the smallest
					// dot product relative to its distance from the centroid.
					int smallestDotProductIndex = -1;
					float smallestDotProduct = float.MaxValue;
					for( int index = 0 ; index < verts.Length ; index++ )
						{
						BaseVertex currVert = verts[index];
						Vector3 curr = currVert.component.ar_VertexGeometryInfos[currVert.vertexIndexInArray].vPos_XXX;
						int leftIndex = ((verts.Length + index) - 1) % verts.Length;
						BaseVertex leftVert = verts[leftIndex];
						int rightIndex = (index + 1) % verts.Length;
						BaseVertex rightVert = verts[rightIndex];
						// Positions are read from c's arrays, which assumes the vertices belong to
						// c.
						Vector3 leftDir = My3DUtil.NormalizeVector3(c.ar_VertexGeometryInfos[leftVert.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[currVert.vertexIndexInArray].vPos_XXX);
						Vector3 rightDir = My3DUtil.NormalizeVector3(c.ar_VertexGeometryInfos[rightVert.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[currVert.vertexIndexInArray].vPos_XXX);
						float leftRightDot = Vector3.Dot(leftDir, rightDir);
						Vector3 centDir = curr - centroid;
						// A smaller ratio means an open corner far from the centroid. A vertex on
						// the centroid gives infinity or NaN and is skipped.
						float denomNumerRatio = leftRightDot / centDir.Length();
						if( !float.IsNaN(denomNumerRatio) && !float.IsInfinity(denomNumerRatio) )
							{
							if( smallestDotProduct > denomNumerRatio )
								{
								smallestDotProduct = denomNumerRatio;
								smallestDotProductIndex = index;
								}
							}
						}

						// Now look for a second vertex that is roughly along the same
						// line from the center to the first found vertex.
						int smallestDotProductIndex2 = -1;
						float smallestCrossProduct = float.MaxValue;

						if( smallestDotProductIndex != -1 )
							{
							BaseVertex subDivVert = verts[smallestDotProductIndex];
							int prevSubDivTestIndex = ((verts.Length + smallestDotProductIndex) - 1) % verts.Length;
							BaseVertex prevSubDivTestVert = verts[prevSubDivTestIndex];
							int succSubDivTestIndex = (smallestDotProductIndex + 1) % verts.Length;
							BaseVertex succSubDivTestVert = verts[succSubDivTestIndex];
							Vector3 prevSubDivCheckDir = My3DUtil.NormalizeVector3(c.ar_VertexGeometryInfos[prevSubDivTestVert.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[subDivVert.vertexIndexInArray].vPos_XXX);
							Vector3 succSubDivCheckDir = My3DUtil.NormalizeVector3(c.ar_VertexGeometryInfos[succSubDivTestVert.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[subDivVert.vertexIndexInArray].vPos_XXX);

							// Loop through, looking for other verts that match the center.
							float angleTolerance = (float)Math.Cos(Geometry.DegreeToRadian(10.0f));
							for( int verticesIndex = 0 ; verticesIndex < verts.Length ; verticesIndex++ )
								{
								// Ignore verts already evaluated.
								if( (verticesIndex != smallestDotProductIndex) && (verticesIndex != prevSubDivTestIndex) && (verticesIndex != succSubDivTestIndex) )
									{
									BaseVertex vert = verts[verticesIndex];
									Vector3 dir = My3DUtil.NormalizeVector3(c.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[subDivVert.vertexIndexInArray].vPos_XXX);

									// Get the cosine of the angle between this dir and
									// the two stored subdiv dirs, where the closest to
									// zero indicates the smallest angle--i.e., the dir
									// with the two adjacent subdiv dirs closest to pure
									// N-S / E-W cardinality!
									float value1 = Math.Abs(Vector3.Dot(prevSubDivCheckDir, dir));
									float value2 = Math.Abs(Vector3.Dot(succSubDivCheckDir, dir));

									if( (value1 < angleTolerance) && (value2 < angleTolerance) )
										{
										// Compute a parameter to use for comparison.
										float testValue = value1 + value2;
										// Test if this vertex is more aligned with the central
										// "direction" of the "subdivision" vertex.
										if( smallestCrossProduct > testValue )
											{
											// Remember the current vertex properties.
											smallestCrossProduct = testValue;
											smallestDotProductIndex2 = verticesIndex;
											}
										}
									}
								}

							if( (smallestDotProductIndex != -1) && (smallestDotProductIndex2 != -1) )
								{
								Vertex vert1 = (Vertex)verts[smallestDotProductIndex];
								Vertex vert2 = (Vertex)verts[smallestDotProductIndex2];
								CreateAnEdgeBtwTwoVertices(c, poly, vert1, vert2, false, out Edge cutEdge, out Edge commonEdge, out Vertex addedVert, out Polygon origPoly, out Polygon frontPoly, out Polygon backPoly);
								result.Add(frontPoly);
								result.Add(backPoly);

								// Make sure none of our polys are shadowed.
								System.Collections.ArrayList toBeRemoved = new System.Collections.ArrayList();
								foreach(Polygon localPoly in result)
									{
									if( BasePolygon.Contains(localPoly, c.ar_Polys) == false ) 
										toBeRemoved.Add(localPoly);
									}
								foreach(Polygon removePoly in toBeRemoved)
									result.Remove(removePoly);
								}
							}
					}
				}

			return(result);
			}

		/// <summary>
		/// Rotates the vertex and edge order so that vertex comes first. The edge at position i
		/// keeps its pairing with the vertex at position i. An index of 0 needs no change, and a
		/// vertex not in the polygon (index -1) leaves it untouched.
		/// </summary>
		public static void ReorderPolygonVertices(Polygon poly, Vertex vertex)
			{
			BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
			int index = BaseVertex.IndexOf(vertex, verts);
			if( index > 0 )
				{
				System.Collections.ArrayList newVertList = new System.Collections.ArrayList();
				System.Collections.ArrayList newEdgeList = new System.Collections.ArrayList();
				BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
				for( int i = 0 ; i < verts.Length ; i++ )
					{
					newVertList.Add(verts[(i + index) % verts.Length]);
					newEdgeList.Add(edges[(i + index) % verts.Length]);
					}

				BasePolygon.AssignVertexs(poly, newVertList);
				BasePolygon.AssignEdges(poly, newEdgeList);
				}
			}

		public static bool OnSameEdge(BaseVertex vert1, BaseVertex vert2)
			{
			return(GetCommonEdge(vert1, vert2) != null);
			}

		public static BaseEdge GetCommonEdge(BaseVertex vert1, BaseVertex vert2)
			{
			foreach(BaseEdge edge in BaseVertex.GetEdgeArray(vert1))
				{
				if( (BaseEdge.GetVertA(edge) == vert2) || (BaseEdge.GetVertB(edge) == vert2) )
					return(edge);
				}
			return(null);
			}

		/// <summary>
		/// True when the two edges share a non-null polygon on either side.
		/// </summary>
		public static bool OnSamePolygon(BaseEdge edgeA, BaseEdge edgeB)
			{
			BasePolygon polyA, polyB, polyC, polyD;

			polyA = BaseEdge.GetPolyA(edgeA);
			polyB = BaseEdge.GetPolyB(edgeA);
			polyC = BaseEdge.GetPolyA(edgeB);
			polyD = BaseEdge.GetPolyB(edgeB);
			if( polyA != null )
				{
				if( (polyA == polyC) || (polyA == polyD) )
					return(true);
				}
			if( polyB != null )
				{
				if( (polyB == polyC) || (polyB == polyD) )
					return(true);
				}
			return(false);
			}

		public static bool OnSamePolygon(BaseEdge edge, BaseVertex vert)
			{
			System.Collections.ArrayList ar_Polys1 = new System.Collections.ArrayList();
			System.Collections.ArrayList ar_Polys2 = BaseVertex.GetAllPolysFromEdges(vert);
			if( BaseEdge.GetPolyA(edge) != null )
				ar_Polys1.Add(BaseEdge.GetPolyA(edge));
			if( BaseEdge.GetPolyB(edge) != null )
				ar_Polys1.Add(BaseEdge.GetPolyB(edge));
			return(Util.HasCommonPolygon(ar_Polys1, ar_Polys2));
			}

		public static bool OnSamePolygon(BaseVertex vertA, BaseVertex vertB)
			{
			Polygon commonPoly;
			return(OnSamePolygon(vertA, vertB, out commonPoly));
			}

		public static bool OnSamePolygon(BaseVertex vertA, BaseVertex vertB, out Polygon commonPoly)
			{
			System.Collections.ArrayList ar_PolysFromA = BaseVertex.GetAllPolysFromEdges(vertA);
			System.Collections.ArrayList ar_PolysFromB = BaseVertex.GetAllPolysFromEdges(vertB);
			return(HasCommonPolygon(ar_PolysFromA, ar_PolysFromB, out commonPoly));
			}

		public static bool HasCommonPolygon(System.Collections.ArrayList polysA, System.Collections.ArrayList polysB)
			{
			Polygon poly;
			return(HasCommonPolygon(polysA, polysB, out poly));
			}

		/// <summary>
		/// Returns the first shared polygon in polysA order. commonPoly is null when there is no
		/// match.
		/// </summary>
		public static bool HasCommonPolygon(System.Collections.ArrayList polysA, System.Collections.ArrayList polysB, out Polygon commonPoly)
			{
			commonPoly = null;
			foreach(object polyA in polysA)
				{
				foreach(object polyB in polysB)
					{
					if( polyA == polyB )
						{
						commonPoly = (Polygon)polyA;
						return(true);
						}
					}
				}
			return(false);
			}

		/// <summary>
		/// Vertices that share an edge are welded directly. Vertices that only share a polygon
		/// first get a connecting edge and are then retried. Vertices with nothing in common are
		/// welded only when allowPivotVertex is set.
		/// </summary>
		public static bool Weld2Vertices(Vertex weldingVertex, Vertex weldToVertex, bool allowPivotVertex, bool massWeld, bool symmetryWelding, bool assignAttachingSmoothGroup, bool shiftToAvePos, ReferenceVector3 refTargetPos)
			{
			if( Util.OnSameEdge(weldingVertex, weldToVertex) )
				{
				return ModelUtil.Weld2Vertices(weldingVertex, weldToVertex, allowPivotVertex, massWeld, symmetryWelding, assignAttachingSmoothGroup, shiftToAvePos, refTargetPos);
				}
			else
				{
				Polygon commonPoly;
				if( Util.OnSamePolygon(weldingVertex, weldToVertex, out commonPoly) )
					{
					// A use-case might be where we have triangulated on one side of the poly
					// but not on the other (which is perfectly acceptable), but where some of
					// the open edges are right between two adjacent "first" subdivision edges.
					// We don't want this to disallow the weld. So we need to check if each
					// vertex in the poly has both of the edges for "weldingVertex" and "weldToVertex"
					// open on one side, and closed on the other.
					bool shouldVeto = false;
					BaseVertex[] vertsInPoly = BasePolygon.GetVertexArray(commonPoly);
					// A third polygon vertex joined to both by open border edges vetoes the weld,
					// since a connecting edge there would leave no open side.
					foreach(BaseVertex pVert in vertsInPoly)
						{
						if( (pVert != weldingVertex) && (pVert != weldToVertex) )
							{
							BaseEdge[] edgesFromThisVert = BaseVertex.GetEdgeArray(pVert);
							BaseEdge adjA = null;
							BaseEdge adjB = null;
							foreach(BaseEdge edgeFromThisVert in edgesFromThisVert)
								{
								if( (BaseEdge.GetVertA(edgeFromThisVert) == weldingVertex) || (BaseEdge.GetVertB(edgeFromThisVert) == weldingVertex) )
									{
									adjA = edgeFromThisVert;
									}

								if( (BaseEdge.GetVertA(edgeFromThisVert) == weldToVertex) || (BaseEdge.GetVertB(edgeFromThisVert) == weldToVertex) )
									{
									adjB = edgeFromThisVert;
									}
								}

							if( (adjA != null) && (adjB != null) )
								{
								// Test if we need to veto because there's no nearby open space for each.
								if( (BaseEdge.GetPolyA(adjA) == null) || (BaseEdge.GetPolyB(adjA) == null) )
									{
									if( (BaseEdge.GetPolyA(adjB) == null) || (BaseEdge.GetPolyB(adjB) == null) )
										{
										shouldVeto = true;
										break;
										}
									}
								}
							}
						}

					if( shouldVeto == false )
						{
						// We can make an edge between the two verts and then do the weld.
						Util.CreateAnEdgeBtwTwoVertices((Component)weldingVertex.component, weldingVertex, weldToVertex, out Edge addedEdge);

						// Only try the weld again if the new edge now joins the two verts, otherwise
						// we'll wind up in an infinite loop!
						if( OnSameEdge(weldingVertex, weldToVertex) )
							return Weld2Vertices(weldingVertex, weldToVertex, allowPivotVertex, massWeld, symmetryWelding, assignAttachingSmoothGroup, shiftToAvePos, refTargetPos);
						}
					}
				else
					{
					// With nothing shared between the two vertices, pivot welding is the only
					// path. Without it the weld fails.
					if( allowPivotVertex )
						return ModelUtil.Weld2Vertices(weldingVertex, weldToVertex, allowPivotVertex, massWeld, symmetryWelding, assignAttachingSmoothGroup, shiftToAvePos, refTargetPos);
					}
				}
			return(false);
			}

		public static bool IsTwoEdgesBrigableInSymmetryMode(Edge edgeA, Edge edgeB)
			{
			return(true);
			}

		/// <summary>
		/// Works out the symmetry flags from the two edge ends and the position along the edge,
		/// then writes them to the inserted vertex's slot in its own component.
		/// </summary>
		public static void SetInsertedVertexSymmetryInfo(Vertex vertex, Vertex edgeVertA, Vertex edgeVertB, float pos)
			{
			SetInsertedVertexSymmetryInfo(edgeVertA, edgeVertB, pos, out bool symmetryNone, out bool symmetryCenter, out bool symmetryPositive);
			vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = symmetryNone;
			vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = symmetryCenter;
			vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = symmetryPositive;
			}

		}
	}
