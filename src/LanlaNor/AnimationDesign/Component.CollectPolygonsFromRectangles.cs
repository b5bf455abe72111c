/*
 * Selects this component's polygons on screen: either those matched by a set of selection
 * rectangles, or those whose projected vertices all lie inside a circle. Both methods read
 * precomputed per-polygon and per-vertex screen data, taking one of four array sets chosen by the
 * graphic window's selected present target. Both drop hidden polygons. Unless raycasting, they
 * also drop polygons the cull array marks and, when face culling is off, those the camera-facing
 * array marks. Hits are recorded in each polygon's generalFlag, optionally across threads, and
 * then gathered in array order into the returned ArrayList, except for instance faces in the
 * rectangle method, which are added directly. The screen arrays must already hold current
 * projections for the chosen target, since nothing here computes them.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Microsoft.Win32;
using SlimDX;
using SlimDX.Direct3D9;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
	public partial class Component : BaseComponent
	{
		/// <summary>
		/// Returns the polygons matched by the selection rectangles, testing only those whose
		/// cached screen rectangle overlaps boundingRect. With crossingSelection on,
		/// RectsContainsOrIntersectsWithPoly decides each polygon. Otherwise every vertex is passed
		/// to My3DUtil.RectsContainsAllPoints. The list is empty, never null, when the component
		/// has no polygons.
		/// </summary>
		public ArrayList CollectPolygonsFromRectangles(RectangleF boundingRect, RectangleF[] rects, bool raycastIn)
		{
			bool raycast;
			ArrayList ar = new ArrayList();

			// The early return with an empty list means the code below always sees at least one
			// polygon.
			if (ar_Polys.Length == 0)
			{
				return ar;
			}

			// Occluded selection in the designer overrides the caller: raycast becomes true, which
			// makes every polygon pass the camera-facing and cull stage below.
			raycast = raycastIn;
			if (modelDesigner.OccludedSelectionEnabled)
			{
				raycast = true;
			}

			// An instance reads the cull mode from its source component's character rather than
			// from its own characterHolder.
			Cull ct;
			if (IsInstance)
			{
				ct = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
			}
			else
			{
				ct = characterHolder.CharacterObject.FaceCullMode;
			}
			// With any cull mode other than None, the camera-facing array no longer excludes
			// polygons; only the cull array still does.
			bool ignoreCameraFacing = ct != Cull.None;

			// Optimized array-based scrXRelMin claculations

			int presentTarget = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

			// The caller's rectangles pass through GetValidScrRectangles once here, and both
			// selection paths below use this result in place of rects.
			RectangleF[] rectsTemp = GetValidScrRectangles(rects);

			// Each per-target array below comes in four copies numbered 0 to 3; presentTarget 1, 2
			// or 3 picks that copy, and any other value leaves copy 0 in place.
			BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos0;
			if (presentTarget == 1)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos3;
			}

			BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos0;
			if (presentTarget == 1)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos3;
			}

			bool[] ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos0;
			if (presentTarget == 1)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos3;
			}

			bool[] ar_PolygonCullInfos = ar_PolygonCullInfos0;
			if (presentTarget == 1)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos3;
			}

			float[] ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
			}

			float[] ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
			}

			float[] ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
			}

			// The scene region is fetched once and handed to every
			// RectsContainsOrIntersectsWithPoly call below.
			Region regionScr = GetSceneRegion();

			if (IsInstance)
			{
				// An instance face is tested through its source polygon's outline in this
				// component's screen arrays, as in the other instance paths. Hidden state is read
				// from the source polygon.
				foreach (InstancePolygon poly in ar_Polys)
				{
					// The filter relies on && binding tighter than ||: raycast alone passes the
					// facing stage; otherwise the polygon must not be culled and must either
					// ignore facing or not be marked camera-facing. Both the source polygon and
					// the instance face go to the helper, along with the designer's
					// crossingSelection setting.
					if (boundingRect.IntersectsWith(ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect) && !poly.polygon.hidden &&
						(raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray]) &&
						RectsContainsOrIntersectsWithPoly(poly.polygon, poly, regionScr, boundingRect, rectsTemp, modelDesigner.crossingSelection))
					{
						// Instance hits are added directly in ar_Polys order; this path runs on
						// one thread and does not touch generalFlag.
						ar.Add(poly);
					}
				}
			}
			else
			{
				// Every flag is reset first because the passes below only ever set it to true; a
				// flag left over from an earlier selection would otherwise be collected again.
				foreach (Polygon poly in ar_Polys)
				{
					poly.generalFlag = false;
				}

				// The sequential loop and the parallel branch after it apply identical tests, so a
				// change to one must be copied to the other.
				if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
				{
					for (int polyIdx = 0; polyIdx < ar_Polys.Length; polyIdx++)
					{
						Polygon poly = (Polygon)ar_Polys[polyIdx];

						// RectangleF.IntersectsWith treats rectangles that only share an edge as
						// not intersecting, so such polygons are skipped before any per-vertex
						// work.
						if (boundingRect.IntersectsWith(ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect) &&
							!poly.hidden)
						{
							// Same precedence as the instance path: raycast alone suffices;
							// otherwise the polygon must not be culled and must either ignore
							// facing or not be camera-facing.
							if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
							{
								bool pixelInside = false;

								pixelInside = true;
								if (pixelInside)
								{
									// In crossing mode the helper is called with no instance face
									// and crossing set to true, and its answer alone sets the
									// flag.
									if (modelDesigner.crossingSelection)
									{
										if (RectsContainsOrIntersectsWithPoly((Polygon)poly, null, regionScr, boundingRect, rectsTemp, true))
										{
											poly.generalFlag = true;
										}
									}
									else
									{
										// In window mode, pts gets one screen point per vertex, so
										// its length is the polygon's vertex count.
										PointF[] pts = new PointF[(int)ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX];

										// The bounds start at int.MaxValue and int.MinValue
										// converted to float, so the first vertex replaces all
										// four; a polygon with zero vertices would keep these
										// extremes.
										float scrXRelMinLocalImageIsolated = int.MaxValue;
										float scrXRelMaxLocalImageIsolated = int.MinValue;
										float scrYRelMinLocalImageIsolated = int.MaxValue;
										float scrYRelMaxLocalImageIsolated = int.MinValue;

										for (int i = 0; i < pts.Length; i++)
										{
											int vertexIndex;
											// Vertices 0 to 3 sit in fixed fields and any further
											// ones in vertexsExtended, offset by four: a
											// pentagon's fifth vertex, i = 4, reads
											// vertexsExtended[0].
											switch (i)
											{
												case 0:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
													break;
												case 1:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
													break;
												case 2:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
													break;
												case 3:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
													break;
												default:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i - 4];
													break;
											}
											// Only the X and Y screen coordinates of the chosen
											// target go into the points; depth takes no part in
											// this test.
											pts[i].X = ar_VertexScrPresentInfosScrX[vertexIndex];
											pts[i].Y = ar_VertexScrPresentInfosScrY[vertexIndex];

											if (scrXRelMinLocalImageIsolated > pts[i].X)
											{
												scrXRelMinLocalImageIsolated = pts[i].X;
											}
											if (scrXRelMaxLocalImageIsolated < pts[i].X)
											{
												scrXRelMaxLocalImageIsolated = pts[i].X;
											}
											if (scrYRelMinLocalImageIsolated > pts[i].Y)
											{
												scrYRelMinLocalImageIsolated = pts[i].Y;
											}
											if (scrYRelMaxLocalImageIsolated < pts[i].Y)
											{
												scrYRelMaxLocalImageIsolated = pts[i].Y;
											}
										}

										// The points, their computed bounds, boundingRect and the
										// validated rectangles all go to
										// My3DUtil.RectsContainsAllPoints, and a true result marks
										// the polygon.
										if (My3DUtil.RectsContainsAllPoints(pts, scrXRelMinLocalImageIsolated, scrXRelMaxLocalImageIsolated, scrYRelMinLocalImageIsolated, scrYRelMaxLocalImageIsolated, boundingRect, rectsTemp))
										{
											poly.generalFlag = true;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Partitioner.Create splits 0 to ar_Polys.Length into contiguous ranges with
					// an exclusive upper bound, so each polygon is visited by exactly one worker
					// and no two workers write the same generalFlag.
					var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);
					Parallel.ForEach(rangePartitioner,
					(range, loopState) =>
					{
						// Each worker keeps its own pts and bounds; the shared screen and vertex
						// arrays are only read inside the loop.
						for (int indexTemp = range.Item1; indexTemp < range.Item2; indexTemp++)
						{
							Polygon poly = (Polygon)ar_Polys[indexTemp];

							if (boundingRect.IntersectsWith(ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect) &&
								!poly.hidden)
							{
								if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
								{
									bool pixelInside = false;

									pixelInside = true;
									if (pixelInside)
									{
										if (modelDesigner.crossingSelection)
										{
											if (RectsContainsOrIntersectsWithPoly((Polygon)poly, null, regionScr, boundingRect, rectsTemp, true))
											{
												poly.generalFlag = true;
											}
										}
										else
										{
											PointF[] pts = new PointF[(int)ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX];

											float scrXRelMinLocalImageIsolated = int.MaxValue;
											float scrXRelMaxLocalImageIsolated = int.MinValue;
											float scrYRelMinLocalImageIsolated = int.MaxValue;
											float scrYRelMaxLocalImageIsolated = int.MinValue;

											for (int i = 0; i < pts.Length; i++)
											{
												int vertexIndex;
												switch (i)
												{
													case 0:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														break;
													case 1:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
														break;
													case 2:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
														break;
													case 3:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
														break;
													default:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i - 4];
														break;
												}
												pts[i].X = ar_VertexScrPresentInfosScrX[vertexIndex];
												pts[i].Y = ar_VertexScrPresentInfosScrY[vertexIndex];

												if (scrXRelMinLocalImageIsolated > pts[i].X)
												{
													scrXRelMinLocalImageIsolated = pts[i].X;
												}
												if (scrXRelMaxLocalImageIsolated < pts[i].X)
												{
													scrXRelMaxLocalImageIsolated = pts[i].X;
												}
												if (scrYRelMinLocalImageIsolated > pts[i].Y)
												{
													scrYRelMinLocalImageIsolated = pts[i].Y;
												}
												if (scrYRelMaxLocalImageIsolated < pts[i].Y)
												{
													scrYRelMaxLocalImageIsolated = pts[i].Y;
												}
											}

											if (My3DUtil.RectsContainsAllPoints(pts, scrXRelMinLocalImageIsolated, scrXRelMaxLocalImageIsolated, scrYRelMinLocalImageIsolated, scrYRelMaxLocalImageIsolated, boundingRect, rectsTemp))
											{
												poly.generalFlag = true;
											}
										}
									}
								}
							}
						}
					});
				}

				// ArrayList is not synchronized, so workers set flags instead of adding to ar.
				// Parallel.ForEach returns only after all ranges finish, and this pass then walks
				// ar_Polys in order, so the result order never depends on thread scheduling.
				foreach (Polygon poly in ar_Polys)
				{
					if (poly.generalFlag)
					{
						ar.Add(poly);
					}
				}
			}

			return ar;
		}


		/// <summary>
		/// Returns the polygons whose every projected vertex lies within radius of circlePt in
		/// screen space, with boundingRect serving only as a coarse prefilter against each
		/// polygon's cached screen rectangle. Unlike the rectangle method, raycast is used exactly
		/// as passed, with no occluded-selection override, and instance faces also go through the
		/// flag and parallel passes.
		/// </summary>
		public ArrayList CollectPolygonsWithinCircle(SlimDX.Vector2 circlePt, float radius, RectangleF boundingRect, bool raycast)
		{
			ArrayList ar = new ArrayList();

			// For an empty component the result is an empty list, and no flags are reset.
			if (ar_Polys.Length == 0)
			{
				return ar;
			}

			// The cull mode and ignoreCameraFacing follow the same rule as in
			// CollectPolygonsFromRectangles.
			Cull ct;
			if (IsInstance)
			{
				ct = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
			}
			else
			{
				ct = characterHolder.CharacterObject.FaceCullMode;
			}
			bool ignoreCameraFacing = ct != Cull.None;

			// Optimized array-based scrXRelMin claculations

			int presentTarget = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

			// The per-target choice is the same as in the rectangle method: 1, 2 or 3 pick that
			// copy, and anything else keeps copy 0.
			BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos0;
			if (presentTarget == 1)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos3;
			}

			BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos0;
			if (presentTarget == 1)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos3;
			}

			bool[] ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos0;
			if (presentTarget == 1)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos3;
			}

			bool[] ar_PolygonCullInfos = ar_PolygonCullInfos0;
			if (presentTarget == 1)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos1;
			}
			else if (presentTarget == 2)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos2;
			}
			else if (presentTarget == 3)
			{
				ar_PolygonCullInfos = ar_PolygonCullInfos3;
			}

			float[] ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
			}

			float[] ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
			}

			float[] ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
			if (presentTarget == 1)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
			}
			else if (presentTarget == 2)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
			}
			else if (presentTarget == 3)
			{
				ar_VertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
			}

			if (IsInstance)
			{
				// Instance faces carry their own generalFlag, cleared first for the same reason as
				// polygon flags: only true is ever written below.
				foreach (InstancePolygon poly in ar_Polys)
				{
					poly.generalFlag = false;
				}

				if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
				{
					for (int i = 0; i < ar_Polys.Length; i++)
					{
						InstancePolygon poly = (InstancePolygon)ar_Polys[i];

						// Hidden state comes from the source polygon. The order here is hidden,
						// then the facing filter, then the screen-rectangle overlap.
						if (!poly.polygon.hidden)
						{
							if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
							{
								bool pixelInside = false;

								pixelInside = true;
								if (pixelInside)
								{
									// The face's own polyIndexInArray indexes this component's
									// screen rectangle, camera-facing and cull arrays.
									RectangleF polyBrect = ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;

									if (polyBrect.IntersectsWith(boundingRect))
									{
										bool circleContainsAll = true;

										// Vertex indices come from the source component's
										// ar_PolyVertexInfos at the source polygon's index, yet
										// their positions are read from this component's ScrX and
										// ScrY arrays, which must therefore hold an entry for
										// every such source vertex index.
										for (int vertexIndexVIdx = 0; vertexIndexVIdx < poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX; vertexIndexVIdx++)
										{
											int vertexIndex;
											switch (vertexIndexVIdx)
											{
												case 0:
													vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex0;
													break;
												case 1:
													vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex1;
													break;
												case 2:
													vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex2;
													break;
												case 3:
													vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex3;
													break;
												default:
													vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertexsExtended[vertexIndexVIdx - 4];
													break;
											}

											// A vertex is outside only when its distance from
											// circlePt exceeds radius, so equality counts as
											// inside. With circlePt (100,100) and radius 10, a
											// vertex at (106,108) is exactly 10 away and passes,
											// while (107,108) is about 10.63 away and ends the
											// loop.
											if ((new SlimDX.Vector2(ar_VertexScrPresentInfosScrX[vertexIndex], ar_VertexScrPresentInfosScrY[vertexIndex]) - circlePt).Length() > radius)
											{
												circleContainsAll = false;
												break;
											}
										}

										// A polygon with zero vertices never enters the loop, so
										// it is selected whenever its screen rectangle overlaps
										// boundingRect.
										if (circleContainsAll)
										{
											poly.generalFlag = true;
										}
									}
								}
							}
						}

					}
				}
				else
				{
					// This branch mirrors the sequential loop above. Each index range goes to one
					// worker, so flag writes never collide; keep the two bodies in step when
					// changing the test.
					var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

					Parallel.ForEach(rangePartitioner, (range, loopState) =>
					{
						for (int indexTemp = range.Item1; indexTemp < range.Item2; indexTemp++)
						{
							InstancePolygon poly = (InstancePolygon)ar_Polys[indexTemp];

							if (!poly.polygon.hidden)
							{
								if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
								{
									bool pixelInside = false;

									pixelInside = true;
									if (pixelInside)
									{
										RectangleF polyBrect = ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;

										if (polyBrect.IntersectsWith(boundingRect))
										{
											bool circleContainsAll = true;

											for (int vertexIndexVIdx = 0; vertexIndexVIdx < poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX; vertexIndexVIdx++)
											{
												int vertexIndex;
												switch (vertexIndexVIdx)
												{
													case 0:
														vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex0;
														break;
													case 1:
														vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex1;
														break;
													case 2:
														vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex2;
														break;
													case 3:
														vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex3;
														break;
													default:
														vertexIndex = (int)poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertexsExtended[vertexIndexVIdx - 4];
														break;
												}

												if ((new SlimDX.Vector2(ar_VertexScrPresentInfosScrX[vertexIndex], ar_VertexScrPresentInfosScrY[vertexIndex]) - circlePt).Length() > radius)
												{
													circleContainsAll = false;
													break;
												}
											}

											if (circleContainsAll)
											{
												poly.generalFlag = true;
											}
										}
									}
								}
							}
						}
					});
				}

				// Flagged faces are gathered on the calling thread after all workers finish, in
				// ar_Polys order.
				foreach (InstancePolygon poly in ar_Polys)
				{
					if (poly.generalFlag)
					{
						ar.Add(poly);
					}
				}
			}
			else
			{
				// Non-instance polygons get the same flag reset, filter and circle test, but their
				// vertices and screen rectangle all come from this component's own arrays at
				// poly.polyIndexInArray.
				foreach (Polygon poly in ar_Polys)
				{
					poly.generalFlag = false;
				}

				if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
				{
					for (int i = 0; i < ar_Polys.Length; i++)
					{
						Polygon poly = (Polygon)ar_Polys[i];

						if (!poly.hidden)
						{
							if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
							{
								bool pixelInside = false;

								pixelInside = true;
								if (pixelInside)
								{
									RectangleF polyBrect = ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;

									if (polyBrect.IntersectsWith(boundingRect))
									{
										bool circleContainsAll = true;

										// The loop runs up to numVertexs_XXX but leaves at the
										// first vertex outside the circle, so a miss can cost far
										// fewer distance checks than the vertex count.
										for (int vertexIndexVIdx = 0; vertexIndexVIdx < ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; vertexIndexVIdx++)
										{
											int vertexIndex;
											switch (vertexIndexVIdx)
											{
												case 0:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
													break;
												case 1:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
													break;
												case 2:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
													break;
												case 3:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
													break;
												default:
													vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[vertexIndexVIdx - 4];
													break;
											}

											// Vector2.Length gives the Euclidean distance from
											// circlePt, computed with one square root per vertex
											// tested.
											if ((new SlimDX.Vector2(ar_VertexScrPresentInfosScrX[vertexIndex], ar_VertexScrPresentInfosScrY[vertexIndex]) - circlePt).Length() > radius)
											{
												circleContainsAll = false;
												break;
											}
										}

										if (circleContainsAll)
										{
											poly.generalFlag = true;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// This branch mirrors the sequential loop; any change to the test must be made
					// in both bodies.
					var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

					Parallel.ForEach(rangePartitioner, (range, loopState) =>
					{
						for (int indexTemp = range.Item1; indexTemp < range.Item2; indexTemp++)
						{
							Polygon poly = (Polygon)ar_Polys[indexTemp];

							if (!poly.hidden)
							{
								if (raycast || (ignoreCameraFacing || !ar_PolygonCameraFacingInfos[poly.polyIndexInArray]) && !ar_PolygonCullInfos[poly.polyIndexInArray])
								{
									bool pixelInside = false;

									pixelInside = true;
									if (pixelInside)
									{
										RectangleF polyBrect = ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;

										if (polyBrect.IntersectsWith(boundingRect))
										{
											bool circleContainsAll = true;

											for (int vertexIndexVIdx = 0; vertexIndexVIdx < ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; vertexIndexVIdx++)
											{
												int vertexIndex;
												switch (vertexIndexVIdx)
												{
													case 0:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
														break;
													case 1:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
														break;
													case 2:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
														break;
													case 3:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
														break;
													default:
														vertexIndex = (int)ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[vertexIndexVIdx - 4];
														break;
												}

												if ((new SlimDX.Vector2(ar_VertexScrPresentInfosScrX[vertexIndex], ar_VertexScrPresentInfosScrY[vertexIndex]) - circlePt).Length() > radius)
												{
													circleContainsAll = false;
													break;
												}
											}

											if (circleContainsAll)
											{
												poly.generalFlag = true;
											}
										}
									}
								}
							}
						}
					});
				}

				// Collection happens in array order on the calling thread, after Parallel.ForEach
				// has returned.
				foreach (Polygon poly in ar_Polys)
				{
					if (poly.generalFlag)
					{
						ar.Add(poly);
					}
				}
			}

			// The list holds only flagged polygons and is empty, never null, when nothing matched.
			return ar;
		}


	}
}
