/*
 * Maps a polygon's projected screen points to padded screen rectangles and uses them for picking
 * under the cursor. GetPolyScrBoundingRectangle fills scrRect in ar_PolygonScrPresentInfos from
 * the points ComputePolygonScrPoints stores there. IsPointInsidePolyRect tests a cursor position
 * against that stored rect and the back-buffer viewport, so the rect must be computed first.
 * IsPolyUnderPoint runs that cheap test before casting the cursor ray through the polygon.
 * GetPolygonScrRectangles_1 builds a bounding box plus rectangles that follow the polygon's
 * outline, face by face when faces point both ways, optionally clipped to a shared region, using
 * the facing data of the selected present target.
 */
using System;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System.Runtime.ConstrainedExecution;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Collections;

namespace LanlaNor
{
    namespace AnimationDesign
    {
        public partial class Component : BaseComponent
        {
            // check if scr coord is inside the rect of scr position of the polygon
            public bool IsPolyUnderPoint(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly,float x, float y)
            {
                Vector3 rayPt = new Vector3();
                Vector3 rayDir = new Vector3();
                // GetCursorPtAndDirInWorldSpace gives a world-space origin and direction for
                // screen position (x, y) on the selected present target, overwriting the zero
                // vectors through its out parameters.
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out rayPt, out rayDir);

                // The stored screen rectangle is a cheap reject: the ray test runs only when (x,
                // y) falls inside it and the rect touches the viewport, and a miss here returns
                // false at the end.
                if (IsPointInsidePolyRect(regionScr, poly, iPoly, x, y))
                {
                    if (iPoly != null)
                    {
                        // For an instance polygon the ray leaves world space for the source
                        // character's space: the inverse of its scale times this holder's instance
                        // transform, followed by the source object's matrix. The origin uses
                        // TransformCoordinate and the direction TransformNormal, so translation
                        // moves only the origin.
                        CharacterHolder chrInstSrc = characterHolder.instanceSourceCharacterHolder;
                        Matrix charToWorld2 = Matrix.Invert(Matrix.Scaling(chrInstSrc.CharacterObject.vScale) * characterHolder.InstanceTransformMatrix) * chrInstSrc.CharacterObject.ObjectMatrix;
                        rayPt = Vector3.TransformCoordinate(rayPt, charToWorld2);
                        rayDir = Vector3.TransformNormal(rayDir, charToWorld2);

                        // The distance starts at float.MaxValue and is passed by ref; being local,
                        // no distance from an earlier call carries into this test.
                        float polyRayIntersectDistance = float.MaxValue;
                        int outRayIntersetFaceIndex;
                        int outRayIntersetFaceEdgeIndex;
                        float outRayIntersetPointTxU;
                        float outRayIntersetPointTxV;
                        Vector3 outRayIntersetPoint;
                        // The hit is tested against instanceSourceComponent and iPoly.polygon
                        // rather than this component; the face, edge, texture coordinate and point
                        // outputs are not kept on this path.
                        if (Util.GetPolygonRayIntersectInfo(instanceSourceComponent, iPoly.polygon,1f,true, x, y, false,
                            rayPt, rayDir, ref polyRayIntersectDistance,
                            out outRayIntersetFaceIndex, out outRayIntersetFaceEdgeIndex, out outRayIntersetPointTxU, out outRayIntersetPointTxV, out outRayIntersetPoint))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        float polyRayIntersectDistance = float.MaxValue;
                        int outRayIntersetFaceIndex;
                        int outRayIntersetFaceEdgeIndex;
                        float outRayIntersetPointTxU;
                        float outRayIntersetPointTxV;
                        Vector3 outRayIntersetPoint;
                        // A plain polygon is tested against this component and the polygon itself,
                        // with the same scale and flag arguments as the instance path.
                        if (Util.GetPolygonRayIntersectInfo(this, poly,1f,true, x, y, false,
                            rayPt, rayDir, ref polyRayIntersectDistance,
                            out outRayIntersetFaceIndex, out outRayIntersetFaceEdgeIndex, out outRayIntersetPointTxU, out outRayIntersetPointTxV, out outRayIntersetPoint))
                        {
                            // On a hit, the face and edge indices, texture coordinates and hit
                            // point go into the present-info slot of the polygon's own component,
                            // so later code can read where the ray struck without casting it
                            // again.
                            poly.component.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceIndex = outRayIntersetFaceIndex;
                            poly.component.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceEdgeIndex = outRayIntersetFaceEdgeIndex;
                            poly.component.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxU = outRayIntersetPointTxU;
                            poly.component.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxV = outRayIntersetPointTxV;
                            poly.component.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = outRayIntersetPoint;

                            return true;
                        }
                    }
                    // Reached when the rect test passes but the ray misses the polygon.
                    return false;
                }
                return false;
            }

            // check if scr coord is inside the rect of scr position of the polygon
            public bool IsPointInsidePolyRect(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly, float x, float y)
            {
                // Overload that drops all three out values of the full version.
                return IsPointInsidePolyRect(regionScr, poly, iPoly, x, y, out _, out _);
            }

            public bool IsPointInsidePolyRect(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly, float x, float y, out bool interceptedByEdgeOrVertex, out Vector3 rayIntersetPoint)
            {
                // Overload that drops only the bounding-rect flag.
                return IsPointInsidePolyRect(regionScr, poly, iPoly, x, y, out interceptedByEdgeOrVertex, out rayIntersetPoint, out _);
            }

            public bool IsPointInsidePolyRect(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly, float xIn, float yIn, out bool interceptedByEdgeOrVertex, out Vector3 rayIntersetPoint, out bool polyBoundingRectContainsPt)
            {
                // Every out value gets a default first; on every path interceptedByEdgeOrVertex
                // and rayIntersetPoint keep these defaults, and only polyBoundingRectContainsPt
                // can become true.
                interceptedByEdgeOrVertex = false;
                rayIntersetPoint = Vector3.Zero;
                polyBoundingRectContainsPt = false;

                // The instance polygon's index wins when both are given, and the rect is read from
                // this component's array, so GetPolyScrBoundingRectangle must have filled it
                // beforehand.
                System.Drawing.RectangleF rectScr;
                if (iPoly != null)
                {
                    rectScr = ar_PolygonScrPresentInfos[iPoly.polyIndexInArray].scrRect;
                }
                else
                {
                    rectScr = ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;
                }

                // Viewport in back-buffer pixels of the selected present target, origin at the
                // top-left.
                System.Drawing.Rectangle rViewPort = new System.Drawing.Rectangle(0, 0, modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth, modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight);

                // Both tests must pass; RectangleF.Contains includes the left and top edges but
                // not the right and bottom, so a rect with X 8 and Width 14 holds x from 8 up to
                // but not including 22, and a zero-size rect holds nothing.
                if (rectScr.IntersectsWith(rViewPort) && rectScr.Contains(xIn, yIn))
                {
                    polyBoundingRectContainsPt = true;
                    return true;
                }
                return false;
            }

			// Obtain scr rect of a poly
			public void GetPolyScrBoundingRectangle(int poly)
			{
				// Cleared first so a polygon with fewer than three screen points ends with a zero
				// rect, which IsPointInsidePolyRect never reports as containing a point.
				ar_PolygonScrPresentInfos[poly].scrRect.X = 0f;
				ar_PolygonScrPresentInfos[poly].scrRect.Y = 0f;
				ar_PolygonScrPresentInfos[poly].scrRect.Width = 0f;
				ar_PolygonScrPresentInfos[poly].scrRect.Height = 0f;

				// ComputePolygonScrPoints sets numScrPts and the scrPt fields read below.
				ComputePolygonScrPoints(poly);
				if (ar_PolygonScrPresentInfos[poly].numScrPts > 2)
				{
					// The extremes start at the int range stored as floats; any finite coordinate
					// within that range replaces them on the first point.
					float max_x = int.MinValue;
					float min_x = int.MaxValue;
					float max_y = int.MinValue;
					float min_y = int.MaxValue;

					for (int x = 0; x < ar_PolygonScrPresentInfos[poly].numScrPts; x++)
					{
						System.Drawing.PointF pt;
						switch (x)
						{
							case 0:
								pt = ar_PolygonScrPresentInfos[poly].scrPt0;
								break;
							case 1:
								pt = ar_PolygonScrPresentInfos[poly].scrPt1;
								break;
							case 2:
								pt = ar_PolygonScrPresentInfos[poly].scrPt2;
								break;
							case 3:
								pt = ar_PolygonScrPresentInfos[poly].scrPt3;
								break;
							default:
								// The first four points live in scrPt0 to scrPt3; point x from 4
								// on is read from extraScrPts at x - 4.
								pt = ar_PolygonScrPresentInfos[poly].extraScrPts[x - 4];
								break;
						}

						if (max_x < pt.X)
							max_x = pt.X;
						if (min_x > pt.X)
							min_x = pt.X;
						if (max_y < pt.Y)
							max_y = pt.Y;
						if (min_y > pt.Y)
							min_y = pt.Y;
					}

					// Pads the box by one pixel per side, so each span is at least 2 for ordinary
					// coordinates; points with x from 10 to 20 give min_x 9 and max_x 21.
					min_x -= 1;
					max_x += 1;
					min_y -= 1;
					max_y += 1;

					// Taken only when float precision swallows that padding, as with very large
					// coordinates; a too-thin span is widened to one pixel, then the rect is
					// stored exactly as on the main path.
					if (Math.Abs(min_x - max_x) < 1 || Math.Abs(min_y - max_y) < 1)
					{
						if (Math.Abs(min_x - max_x) < 1)
							max_x = min_x + 1;
						if (Math.Abs(min_y - max_y) < 1)
							max_y = min_y + 1;
						ar_PolygonScrPresentInfos[poly].scrRect.X = min_x - 1;
						ar_PolygonScrPresentInfos[poly].scrRect.Y = min_y - 1;
						ar_PolygonScrPresentInfos[poly].scrRect.Width = max_x - min_x + 2;
						ar_PolygonScrPresentInfos[poly].scrRect.Height = max_y - min_y + 2;
						return;
					}

					// Stores the box with a second pixel of padding: continuing the example, X is
					// 8 and Width is 14, so the rect runs from x 8 to 22, two pixels past each
					// outer point.
					ar_PolygonScrPresentInfos[poly].scrRect.X = min_x - 1;
					ar_PolygonScrPresentInfos[poly].scrRect.Y = min_y - 1;
					ar_PolygonScrPresentInfos[poly].scrRect.Width = max_x - min_x + 2;
					ar_PolygonScrPresentInfos[poly].scrRect.Height = max_y - min_y + 2;
				}

			}

            private void GetPolygonScrRectangles_1(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly, PolygonScrPointInfo arPts, bool getBoundingRect, bool getRects, out System.Drawing.RectangleF boundingRect, out System.Drawing.RectangleF[] rects)
            {
                // Chooses the facing data of the current present target: index 1, 2 or 3 picks its
                // own array and any other index falls back to the array for target 0.
                int index = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
                BasePolygonFrontFacingInfo[] basePolygonFrontFacingInfos0 = ar_BasePolygonFrontFacingInfos0;
                if (index == 1)
                    basePolygonFrontFacingInfos0 = ar_BasePolygonFrontFacingInfos1;
                else if (index == 2)
                    basePolygonFrontFacingInfos0 = ar_BasePolygonFrontFacingInfos2;
                else if (index == 3)
                    basePolygonFrontFacingInfos0 = ar_BasePolygonFrontFacingInfos3;

                // Back-buffer size of the selected target, used below as the viewport rectangle.
                int cWidth = modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth;
                int cHeight = modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;

                // Defaults kept when there are fewer than three screen points: an empty bounding
                // box and one empty rect, which the final padding turns into a 2 by 2 rect at (-1,
                // -1).
                boundingRect = System.Drawing.RectangleF.Empty;
                rects = new System.Drawing.RectangleF[] { System.Drawing.RectangleF.Empty };

                // Record whether the polygon has at least one front-facing and at least one
                // back-facing face; both true later switches to one region per face.
                bool containsFrontFace = false;
                bool containsBackFace = false;
                if (iPoly != null)
                {
                    // Vertex count minus 2 is the face count: 3 vertices give one face and only
                    // frontFacings0 is read, 4 give two. Any other count, fewer than 3 included,
                    // falls to default, which reads both fixed flags and every entry of
                    // frontFacingsExtended.
                    switch (iPoly.NumVertexs - 2)
                    {
                        case 1:
                            {
                                if (basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;
                                break;
                            }
                        case 2:
                            {
                                if (basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                if (basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacings1)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;
                                break;
                            }
                        default:
                            {
                                if (basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                if (basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacings1)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                // A true entry counts as a front face, the same as for the two
                                // fixed flags, whatever the loop variable's name.
                                foreach (bool facesBackwards in basePolygonFrontFacingInfos0[iPoly.polyIndexInArray].frontFacingsExtended)
                                {
                                    if (facesBackwards)
                                        containsFrontFace = true;
                                    else
                                        containsBackFace = true;
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // Same classification for a plain polygon, with the vertex count read from its
                    // component's ar_PolyVertexInfos; poly must be non-null on this path.
                    switch (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2)
                    {
                        case 1:
                            {
                                if (basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;
                                break;
                            }
                        case 2:
                            {
                                if (basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                if (basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacings1)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;
                                break;
                            }
                        default:
                            {
                                if (basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacings0)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                if (basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacings1)
                                    containsFrontFace = true;
                                else
                                    containsBackFace = true;

                                foreach (bool facesBackwards in basePolygonFrontFacingInfos0[poly.polyIndexInArray].frontFacingsExtended)
                                {
                                    if (facesBackwards)
                                        containsFrontFace = true;
                                    else
                                        containsBackFace = true;
                                }
                                break;
                            }
                    }
                }

                System.Drawing.PointF[] scrPts;
                // Caller-supplied points come first: pt1 to pt4 hold the first four and later ones
                // come from extraPoints, whose entries must be PointF values for the cast to
                // succeed.
                if (arPts != null)
                {
                    scrPts = new System.Drawing.PointF[arPts.numPoints];
                    for (int k = 0; k < arPts.numPoints; ++k)
                    {
                        switch (k)
                        {
                            case 0:
                                scrPts[k] = arPts.pt1;
                                break;
                            case 1:
                                scrPts[k] = arPts.pt2;
                                break;
                            case 2:
                                scrPts[k] = arPts.pt3;
                                break;
                            case 3:
                                scrPts[k] = arPts.pt4;
                                break;
                            default:
                                scrPts[k] = (System.Drawing.PointF)arPts.extraPoints[k - 4];
                                break;
                        }
                    }
                }
                else
                {
                    // Without arPts the stored points are used; here the plain polygon's index
                    // wins over the instance's, unlike the facing lookup above, so at least one of
                    // poly and iPoly must be non-null.
                    int idx;
                    if (poly != null)
                        idx = poly.polyIndexInArray;
                    else
                        idx = iPoly.polyIndexInArray;

                    scrPts = new System.Drawing.PointF[ar_PolygonScrPresentInfos[idx].numScrPts];
                    for (int k = 0; k < ar_PolygonScrPresentInfos[idx].numScrPts; ++k)
                    {
                        switch (k)
                        {
                            case 0:
                                scrPts[k] = ar_PolygonScrPresentInfos[idx].scrPt0;
                                break;
                            case 1:
                                scrPts[k] = ar_PolygonScrPresentInfos[idx].scrPt1;
                                break;
                            case 2:
                                scrPts[k] = ar_PolygonScrPresentInfos[idx].scrPt2;
                                break;
                            case 3:
                                scrPts[k] = ar_PolygonScrPresentInfos[idx].scrPt3;
                                break;
                            default:
                                scrPts[k] = ar_PolygonScrPresentInfos[idx].extraScrPts[k - 4];
                                break;
                        }
                    }
                }

                // Fewer than three points leave the defaults in place.
                if (scrPts.Length > 2)
                {
                    // Same min/max scan as in GetPolyScrBoundingRectangle, over the gathered
                    // points.
                    float max_x = int.MinValue;
                    float min_x = int.MaxValue;
                    float max_y = int.MinValue;
                    float min_y = int.MaxValue;

                    for (int k = 0; k < scrPts.Length; ++k)
                    {
                        if (max_x < scrPts[k].X)
                            max_x = scrPts[k].X;
                        if (min_x > scrPts[k].X)
                            min_x = scrPts[k].X;
                        if (max_y < scrPts[k].Y)
                            max_y = scrPts[k].Y;
                        if (min_y > scrPts[k].Y)
                            min_y = scrPts[k].Y;
                    }

                    // One pixel of padding per side; unlike GetPolyScrBoundingRectangle, the
                    // bounding box gets no second pixel.
                    min_x -= 1;
                    max_x += 1;
                    min_y -= 1;
                    max_y += 1;

                    // Taken only if float precision swallows the padding; the thin span is widened
                    // to one pixel and the bounding box alone becomes the result.
                    if (Math.Abs(min_x - max_x) < 1 || Math.Abs(min_y - max_y) < 1)
                    {
                        if (Math.Abs(min_x - max_x) < 1)
                            max_x = min_x + 1;
                        if (Math.Abs(min_y - max_y) < 1)
                            max_y = min_y + 1;
                        boundingRect = new System.Drawing.RectangleF(new System.Drawing.PointF(min_x, min_y), new System.Drawing.SizeF(max_x - min_x, max_y - min_y));
                        rects = new System.Drawing.RectangleF[] { boundingRect };
                    }
                    else
                    {
                        // Points with x from 10 to 20 give a bounding box at X 9 with Width 12.
                        boundingRect = new System.Drawing.RectangleF(new System.Drawing.PointF(min_x, min_y), new System.Drawing.SizeF(max_x - min_x, max_y - min_y));
                        System.Drawing.RectangleF rectViewPort = new System.Drawing.RectangleF(new System.Drawing.PointF(0, 0), new System.Drawing.SizeF(cWidth, cHeight));

                        // Outline rectangles are built only when asked for and when the box
                        // touches the viewport; otherwise rects stays the single empty placeholder
                        // while boundingRect is still returned.
                        if (getRects && boundingRect.IntersectsWith(rectViewPort))
                        {
                            // A span under 2 after padding cannot come from ordinary coordinates;
                            // it is covered by one rect one pixel larger in each direction.
                            if ((max_x - min_x) < 2 || (max_y - min_y) < 2)
                            {
                                rects = new System.Drawing.RectangleF[] { new System.Drawing.RectangleF(new System.Drawing.PointF(min_x, min_y), new System.Drawing.SizeF(max_x - min_x + 1, max_y - min_y + 1)) };
                            }
                            else
                            {
                                // When faces point both ways and a plain polygon is given, each
                                // face is outlined separately and the rectangles of all faces are
                                // joined, rather than one outline through every point;
                                // instance-only calls always take the single-outline path.
                                if (containsFrontFace && containsBackFace && poly != null)
                                {
                                    ArrayList _rects = new ArrayList();
                                    // Loops over vertex count minus 2 faces, the count used for
                                    // the facing flags; faces with fewer than three screen points
                                    // add nothing.
                                    for (int face = 0; face < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; ++face)
                                    {
                                        PolygonScrPointInfo _arPts = ComputePolygonFaceScrPoints(poly, face);
                                        if (_arPts.numPoints > 2)
                                        {
                                            scrPts = new System.Drawing.PointF[_arPts.numPoints];
                                            for (int k = 0; k < _arPts.numPoints; ++k)
                                            {
                                                switch (k)
                                                {
                                                    case 0:
                                                        scrPts[k] = _arPts.pt1;
                                                        break;
                                                    case 1:
                                                        scrPts[k] = _arPts.pt2;
                                                        break;
                                                    case 2:
                                                        scrPts[k] = _arPts.pt3;
                                                        break;
                                                    case 3:
                                                        scrPts[k] = _arPts.pt4;
                                                        break;
                                                    default:
                                                        scrPts[k] = (System.Drawing.PointF)_arPts.extraPoints[k - 4];
                                                        break;
                                                }
                                            }

                                            // Every point is typed 1, PathPointType.Line, so the
                                            // path is a straight-edged outline through the face's
                                            // points in order.
                                            byte[] arTmp = new byte[scrPts.Length];

                                            for (int k = 0; k < arTmp.Length; ++k)
                                                arTmp[k] = 1;
                                            
                                            System.Drawing.Region tmpRegion;
                                            // The path is disposed once the Region is built; the
                                            // region itself is disposed after scanning.
                                            using (System.Drawing.Drawing2D.GraphicsPath tmpPath = new System.Drawing.Drawing2D.GraphicsPath(scrPts, arTmp))
                                                tmpRegion = new System.Drawing.Region(tmpPath);

                                            // Clipping to regionScr happens only when one is given
                                            // and the bounding box crosses the viewport edge; a
                                            // box wholly inside the viewport is not clipped.
                                            // Intersect reads regionScr while holding
                                            // polyRegionLock.
                                            if (regionScr != null && !rectViewPort.Contains(boundingRect))
                                            {
                                                lock (polyRegionLock)
                                                {
                                                    tmpRegion.Intersect(regionScr);
                                                }
                                            }

                                            // RegionScans yields the rectangles of the face
                                            // region, which are appended to the shared list.
                                            System.Drawing.RectangleF[] _rs = RegionScans(tmpRegion);
                                            tmpRegion.Dispose();

                                            foreach (System.Drawing.RectangleF r in _rs)
                                                _rects.Add(r);
                                        }
                                    }
                                    // The ArrayList is copied into a typed array; it is empty when
                                    // no face had three screen points or every face region was
                                    // clipped away.
                                    rects = new System.Drawing.RectangleF[_rects.Count];
                                    for (int k = 0; k < rects.Length; ++k)
                                        rects[k] = (System.Drawing.RectangleF)_rects[k];
                                }
                                else
                                {
                                    // Single-outline path for polygons whose faces all point one
                                    // way and for instance-only calls; one region from all
                                    // gathered points is built, clipped and scanned as in the
                                    // per-face loop.
                                    byte[] arTmp = new byte[scrPts.Length];
                                    for (int k = 0; k < arTmp.Length; ++k)
                                        arTmp[k] = 1;
                                    

                                    System.Drawing.Region tmpRegion;
                                    using (System.Drawing.Drawing2D.GraphicsPath tmpPath = new System.Drawing.Drawing2D.GraphicsPath(scrPts, arTmp))
                                        tmpRegion = new System.Drawing.Region(tmpPath);

                                    if (regionScr != null && !rectViewPort.Contains(boundingRect))
                                    {
                                        lock (polyRegionLock)
                                        {
                                            tmpRegion.Intersect(regionScr);
                                        }
                                    }

                                    System.Drawing.RectangleF[] _rs = RegionScans(tmpRegion);
                                    rects = _rs;
                                    tmpRegion.Dispose();
                                }

                                // An empty scan falls back to one empty rect, so callers always
                                // get at least one element.
                                if (rects.Length == 0)
                                    rects = new System.Drawing.RectangleF[] { System.Drawing.RectangleF.Empty };
                            }
                        }
                    }
                }
                // Each rect, the empty placeholder included, grows one pixel per side: a scan rect
                // at X 9 with Width 12 becomes X 8 with Width 14.
                if (rects != null)
                {
                    for (int i = 0; i < rects.Length; ++i)
                    {
                        rects[i].X -= 1;
                        rects[i].Y -= 1;
                        rects[i].Width += 2;
                        rects[i].Height += 2;
                    }
                }
            }
            // Obtain scr rect of a poly
            private System.Drawing.RectangleF[] GetPolyScrBoundingRectangles(System.Drawing.Region regionScr, Polygon poly, InstancePolygon iPoly)
            {
                System.Drawing.RectangleF boundingRect;
                System.Drawing.RectangleF[] rects;
                // Passes no precomputed points, so the stored screen points are used, asks for
                // outline rectangles, and drops the bounding box.
                GetPolygonScrRectangles_1(regionScr, poly, iPoly,null,false,true, out boundingRect, out rects);
                return rects;
            }

        }
    }
}
