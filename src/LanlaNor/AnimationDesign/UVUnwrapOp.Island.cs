/*
 * Implements the per-island UV work of the unwrap operation: building a dilated pixel footprint
 * for packing, extracting the boundary seam and its ordered vertex ring, rotating the island to
 * the smallest area, computing bounding rectangles, detecting flipped winding, scaling and moving,
 * indexing faces in a coarse grid for point lookup, and splitting an edge selection into ordered
 * vertex chains. Coordinates live on each UVVertex as vagu/vagv (transformed by Orient, ScaleUV
 * and Move) and pos (read by Contains and ComputeRectangle). The generalFlag and generalFlag1
 * marks on vertices and faces are reused as scratch state by several methods, so each method
 * resets them before relying on them. Order matters: BuildSeamEdgesInfo sets polys, uvFaces and
 * uvEdges to null, so BuildRegion, Orient, BuildCellFaces and GetSelectedEdgeLoops must run before
 * it, ComputeUVRect must run before ScaleUV, and BuildCellFaces must run before GetCellFaces.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Management;
using LanlaNor;
using SlimDX;
using Matrix = SlimDX.Matrix;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        partial class UVIsland
        {
            /// <summary>
            /// Rasterises the island's triangles at res pixels per vagu/vagv unit into a Region,
            /// breaks it into scan rectangles, and grows every scan rectangle by margin (outer) and
            /// by dgn (inner) to form two dilated footprints with their bounds, stored in packInfo.
            /// On empty scans or on any exception packInfo ends up null, so callers must check it.
            /// </summary>
            public void BuildRegion(int res, int margin)
            {
                // Scaled coordinates are clamped to plus or minus this value so degenerate
                // vagu/vagv values cannot produce huge GDI+ paths.
                float vert_Limit = 10000;
                // The previous footprint is disposed first, so packInfo is either the fresh result
                // or null afterwards, never stale.
                if (packInfo != null)
                {
                    packInfo.Dispose();
                    packInfo = null;
                }
                try
                {
                    // Inner dilation is one pixel less than the form's textureMargin, e.g.
                    // textureMargin 3 gives dgn 2.
                    int dgn = uvUnwrapOp.uvUnwrapForm.textureMargin - 1;
                    using (GraphicsPath gPath = new GraphicsPath())
                    {
                        if (gPath != null)
                        {
                            Region region = null;
                            foreach (UVFace uvFace in uvFaces)
                            {
                                // Four points trace vertex 0, 1, 2 and back to 0, so each triangle
                                // is a closed outline.
                                PointF[] path_Points = new PointF[4];
                                path_Points[0].X = res * uvFace.vertices[0].vagu;
                                path_Points[0].Y = res * uvFace.vertices[0].vagv;
                                path_Points[1].X = res * uvFace.vertices[1].vagu;
                                path_Points[1].Y = res * uvFace.vertices[1].vagv;
                                path_Points[2].X = res * uvFace.vertices[2].vagu;
                                path_Points[2].Y = res * uvFace.vertices[2].vagv;
                                path_Points[3].X = res * uvFace.vertices[0].vagu;
                                path_Points[3].Y = res * uvFace.vertices[0].vagv;
                                // NaN or infinite coordinates become 0, then anything beyond
                                // vert_Limit is clamped with its sign kept, e.g. X = -25000
                                // becomes -10000.
                                for (int i = 0; i < path_Points.Length; i++)
                                {
                                    if (float.IsNaN(path_Points[i].X) || float.IsInfinity(path_Points[i].X))
                                    {
                                        path_Points[i].X = 0;
                                    }
                                    if (Math.Abs(path_Points[i].X) > vert_Limit)
                                    {
                                        path_Points[i].X = Math.Sign(path_Points[i].X) * vert_Limit;
                                    }
                                    if (float.IsNaN(path_Points[i].Y) || float.IsInfinity(path_Points[i].Y))
                                    {
                                        path_Points[i].Y = 0;
                                    }
                                    if (Math.Abs(path_Points[i].Y) > vert_Limit)
                                    {
                                        path_Points[i].Y = Math.Sign(path_Points[i].Y) * vert_Limit;
                                    }
                                }

                                // Every point uses PathPointType.Line, giving a straight-segment
                                // polyline through the four points.
                                byte[] path_Types = new byte[path_Points.Length];
                                for (int i = 0; i < path_Types.Length; i++)
                                {
                                    path_Types[i] = (byte)PathPointType.Line;
                                }
                                using (GraphicsPath path = new GraphicsPath(path_Points, path_Types))
                                {
                                    if (path != null)
                                    {
                                        // Passing false for connect keeps each triangle as its own
                                        // figure instead of joining it to the previous one with a
                                        // segment.
                                        gPath.AddPath(path, false);
                                    }
                                }
                            }

                            // The combined figures become one Region whose scan rectangles are
                            // read below.
                            region = new Region(gPath);
                            if (region != null)
                            {
                                // The res by res bitmap exists only to supply a Graphics object
                                // for the transform and the GetBounds calls.
                                using (Bitmap bmp = new Bitmap(res, res))
                                {
                                    using (Graphics g = Graphics.FromImage(bmp))
                                    {
                                        if (g != null)
                                        {
                                            // The Graphics of a new bitmap has an identity
                                            // transform, so the scans stay in the same pixel
                                            // coordinates as the path.
                                            RectangleF[] rss = region.GetRegionScans(g.Transform);
                                            Region region_1_O = null;
                                            Region region_1_I = null;
                                            for (int i = 0; i < rss.Length; i++)
                                            {
                                                // Outer rectangle grows by margin on all sides, e.g.
                                                // scan (10, 20, 5, 1) with margin 4 becomes (6, 16,
                                                // 13, 9); rs1 does the same with dgn, giving (8, 18,
                                                // 9, 5) for dgn 2.
                                                RectangleF rs = new RectangleF(rss[i].X - margin, rss[i].Y - margin,
                                                    rss[i].Width + 2 * margin, rss[i].Height + 2 * margin);
                                                RectangleF rs1 = new RectangleF(rss[i].X - dgn, rss[i].Y - dgn,
                                                    rss[i].Width + 2 * dgn, rss[i].Height + 2 * dgn);
                                                // The first scan creates both regions and later
                                                // scans union into them, so both regions stay null
                                                // when there are no scans.
                                                if (i == 0)
                                                {
                                                    region_1_O = new Region(rs);
                                                    region_1_I = new Region(rs1);
                                                }
                                                else
                                                {
                                                    region_1_O.Union(rs);
                                                    region_1_I.Union(rs1);
                                                }
                                            }
                                            // Both regions are non-null only when at least one
                                            // scan rectangle existed; otherwise packInfo is left
                                            // null.
                                            if (region_1_O != null && region_1_I != null)
                                            {
                                                RectangleF rectBound_Out = region_1_O.GetBounds(g);
                                                RectangleF rectBound_In = region_1_I.GetBounds(g);

                                                // The two dilated regions are handed to packInfo
                                                // without being disposed here; packInfo owns them
                                                // from now on.
                                                packInfo = new PackInfo();
                                                packInfo.region_Out = region_1_O;
                                                packInfo.region_In = region_1_I;
                                                packInfo.rect_Out = rectBound_Out;
                                                packInfo.rect_In = rectBound_In;
                                            }
                                        }
                                    }
                                }
                                // Only the undilated triangle region is released here; the dilated
                                // regions live on in packInfo.
                                region.Dispose();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    // Any GDI+ failure leaves the island with no footprint instead of a partly
                    // built one.
                    packInfo = null;
                }
            }
            /// <summary>
            /// Hit-tests a point against the polygon traced by seamVerts in pos coordinates: a
            /// bounding-box check first, then an exact Region test only when the box contains the
            /// point. rectOut always returns that bounding box, even when the result is false, and
            /// stays empty when there are fewer than three seam vertices.
            /// </summary>
            public bool Contains(int x, int y, out RectangleF rectOut)
            {
                bool contained = false;
                rectOut = new RectangleF();
                // At least three seam vertices are needed to enclose an area; with fewer the point
                // is never contained.
                if (seamVerts != null && seamVerts.Length > 2)
                {
                    PointF[] points = new PointF[seamVerts.Length];
                    float minX = float.MaxValue; float maxX = float.MinValue;
                    float minY = float.MaxValue; float maxY = float.MinValue;
                    for (int i = 0; i < seamVerts.Length; i++)
                    {
                        UVVertex uvVertex = seamVerts[i];
                        points[i].X = uvVertex.pos.X;
                        points[i].Y = uvVertex.pos.Y;

                        if (minX > uvVertex.pos.X)
                        {
                            minX = uvVertex.pos.X;
                        }
                        if (maxX < uvVertex.pos.X)
                        {
                            maxX = uvVertex.pos.X;
                        }
                        if (minY > uvVertex.pos.Y)
                        {
                            minY = uvVertex.pos.Y;
                        }
                        if (maxY < uvVertex.pos.Y)
                        {
                            maxY = uvVertex.pos.Y;
                        }
                    }

                    float width = maxX - minX;
                    float height = maxY - minY;
                    // RectangleF.Contains excludes the right and bottom edges, e.g. box (0, 0, 10,
                    // 10) rejects x = 10 even though that is a boundary vertex.
                    rectOut = new RectangleF(minX, minY, width, height);

                    if (rectOut.Contains(x, y))
                    {
                        byte[] pointTypes = new byte[points.Length];
                        for (int i = 0; i < points.Length; i++)
                        {
                            // Type 1 is PathPointType.Line, so the seam vertices form a
                            // straight-edged polygon in the order BuildSeamEdgesInfo walked them.
                            pointTypes[i] = 1;
                        }
                        using (GraphicsPath rgnPath = new GraphicsPath(points, pointTypes))
                        {
                            // The Region is built and disposed per call because it is only needed
                            // for the single IsVisible test.
                            Region rgn = new Region(rgnPath);
                            contained = rgn.IsVisible(x, y);
                            rgn.Dispose();
                        }
                    }
                }
                return contained;
            }
            /// <summary>
            /// Separates boundary edges (one face missing) into seamEdges, also fills allEdges with
            /// boundary edges plus edges between faces of different uvPoly values, then walks the
            /// boundary from the first seam edge to produce the ordered ring seamVerts that
            /// Contains uses. It ends by releasing polys, uvFaces and uvEdges, so anything that
            /// iterates those must run first.
            /// </summary>
            public void BuildSeamEdgesInfo(bool forExport)
            {
                forExport = true;

                ArrayList aEdgesList = new ArrayList();
                ArrayList sEdgesList = new ArrayList();

                //
                // get all edges
                //
                for(int i=0; i<uvEdges.Count; i++)
                {
                    UVEdge uvEdge = (UVEdge)uvEdges[i];
                    // An edge lacking either face lies on the island border and counts both as a
                    // seam edge and as an exported edge.
                    if (uvEdge.faceA == null || uvEdge.faceB == null)
                    {
                        aEdgesList.Add(uvEdge);
                        sEdgesList.Add(uvEdge);
                    }
                    else if(forExport)
                    {
                        // Interior edges count for export only when their two faces belong to
                        // different polygons, i.e. edges that split a polygon into triangles are
                        // left out.
                        if (uvEdge.faceA.uvPoly != uvEdge.faceB.uvPoly)
                        {
                            aEdgesList.Add(uvEdge);
                        }
                    }
                }
                if (forExport)
                {
                    allEdges = new UVEdge[aEdgesList.Count];
                    for (int i = 0; i < aEdgesList.Count; i++)
                    {
                        allEdges[i] = (UVEdge)aEdgesList[i];
                    }
                }

                //
                // get seam edges
                //
                seamEdges = new UVEdge[sEdgesList.Count];
                for (int i = 0; i < sEdgesList.Count; i++)
                {
                    seamEdges[i] = (UVEdge)sEdgesList[i];
                }

                //
                // build seam vertices
                //
                if (sEdgesList.Count > 2)
                {
                    // The walk follows only the border that contains the first seam edge; vertices
                    // on other border loops of the same island are not visited.
                    UVEdge firstSEdge = (UVEdge)sEdgesList[0];

                    UVVertex previousSVert = firstSEdge.vertA;
                    UVVertex currentSVert = firstSEdge.vertB;

                    ArrayList sVertList = new ArrayList();
                    sVertList.Add(previousSVert);
                    while (true)
                    {
                        sVertList.Add(currentSVert);

                        UVVertex nextSVert = null;
                        // The next vertex is the far end of the first border edge at the current
                        // vertex that does not lead back to the previous vertex.
                        foreach (UVEdge edge in currentSVert.uvEdges)
                        {
                            if (edge.faceA == null || edge.faceB == null)
                            {
                                UVVertex vert = edge.vertA != currentSVert ? edge.vertA : edge.vertB;
                                if (vert != previousSVert)
                                {
                                    nextSVert = vert;
                                    break;
                                }
                            }
                        }

                        // Stops on a dead end or when the next vertex is already collected, so a
                        // closed ring such as A-B-C-D lists each vertex once, A, B, C, D, without
                        // repeating A.
                        if (nextSVert == null || sVertList.Contains(nextSVert))
                        {
                            break;
                        }
                        else
                        {
                            previousSVert = currentSVert;
                            currentSVert = nextSVert;
                        }
                    }
                    seamVerts = new UVVertex[sVertList.Count];
                    for (int i = 0; i < sVertList.Count; i++)
                    {
                        seamVerts[i] = (UVVertex)sVertList[i];
                    }
                }

                // Dropping these lists frees memory but ends the island's face and edge data; only
                // vertices, seam arrays and derived rectangles remain.
                polys = null;
                uvFaces = null;
                uvEdges = null;
            }
            /// <summary>
            /// Rotates the whole island about the average of its border vertices by the angle that
            /// gives the smallest area from ComputeOrientRegionInfo, searched coarse to fine and
            /// then folded into plus or minus 45 degrees. Nothing changes when there are two or
            /// fewer border vertices.
            /// </summary>
            public void Orient()
            {
                // generalFlag is cleared on every vertex first, so only the boundary pass below
                // decides which vertices count as border vertices.
                foreach (UVVertex uvVertex in uvVertices)
                {
                    uvVertex.generalFlag = false;
                }
                for (int i = 0; i < uvEdges.Count; i++)
                {
                    UVEdge uvEdge = (UVEdge)uvEdges[i];
                    if (uvEdge.faceA == null || uvEdge.faceB == null)
                    {
                        uvEdge.vertA.generalFlag = true;
                        uvEdge.vertB.generalFlag = true;
                    }
                }

                ArrayList edgeVertices = new ArrayList();
                foreach (UVVertex vert in uvVertices)
                {
                    if (vert.generalFlag)
                    {
                        edgeVertices.Add(vert);
                    }
                }
                // Only border vertices take part in the area search, and at least three are
                // required.
                if (edgeVertices.Count > 2)
                {
                    ArrayList pts = new ArrayList();

                    Vector3 average = Vector3.Zero;
                    foreach (UVVertex vert in edgeVertices)
                    {
                        Vector3 pt = new Vector3(vert.vagu, vert.vagv, 0);
                        average += pt;
                        pts.Add(pt);
                    }
                    // The pivot is the plain mean of the border vertex positions, not the centre
                    // of their bounding box.
                    average /= edgeVertices.Count;

                    float inc = 5;
                    // With inc = 5 this gives 72 steps, since 360 / 5 + 0.5 = 72.5 truncates to
                    // 72; inc is then recomputed so divs steps cover exactly 360 degrees.
                    int divs = (int)(360 / inc + 0.5f);
                    inc = 360f / divs;

                    const float spacer = 1000;
                    float rad90 = LanlaNor.Geometry.DegreeToRadian(90);
                    float rad45 = LanlaNor.Geometry.DegreeToRadian(45);
                    float minArea = float.MaxValue;
                    Matrix newXform = Matrix.Identity;
                    float winningAngle = 0;
                    int winningIdx = -1;
                    for (int i = 0; i < divs; i++)
                    {
                        float angle = LanlaNor.Geometry.DegreeToRadian(i * inc);
                        float area;
                        ComputeOrientRegionInfo(average, angle, spacer, pts, out area);
                        // Strict greater-than keeps the first of equal minima; if every area is
                        // NaN the comparison is always false and winningIdx stays -1, so the angle
                        // remains 0.
                        if (minArea > area)
                        {
                            minArea = area;
                            winningIdx = i;
                            winningAngle = angle;
                        }
                    }

                    if (winningIdx > -1)
                    {
                        // The second pass samples 50 angles across the two coarse steps around the
                        // winner, e.g. winner at 30 degrees searches 25 to 35 degrees in steps of
                        // 10 / 49, about 0.204 degrees.
                        float startAngle = LanlaNor.Geometry.DegreeToRadian((winningIdx - 1) * inc);
                        float endAngle = LanlaNor.Geometry.DegreeToRadian((winningIdx + 1) * inc);
                        float incAngle = endAngle - startAngle;

                        divs = 50;
                        float subinc = incAngle / (divs - 1);
                        minArea = float.MaxValue;
                        winningIdx = -1;
                        for (int i = 0; i < divs; i++)
                        {
                            float angle = startAngle + i * subinc;
                            float area;
                            ComputeOrientRegionInfo(average, angle, spacer, pts, out area);
                            if (minArea > area)
                            {
                                minArea = area;
                                winningIdx = i;
                                winningAngle = angle;
                            }
                        }
                        if (winningIdx > -1)
                        {
                            // The third pass narrows again to the two fine steps around the second
                            // winner, spanning 2 * subinc in another 50 samples.
                            float startAngle1 = startAngle + (winningIdx + 1) * subinc;
                            startAngle += ((winningIdx - 1) * subinc);
                            float endAngle1 = startAngle1;
                            incAngle = endAngle1 - startAngle;

                            divs = 50;
                            subinc = incAngle / (divs - 1);
                            minArea = float.MaxValue;
                            winningIdx = -1;
                            for (int i = 0; i < divs; i++)
                            {
                                float angle = startAngle + i * subinc;
                                float area;
                                ComputeOrientRegionInfo(average, angle, spacer, pts, out area);
                                if (minArea > area)
                                {
                                    minArea = area;
                                    winningIdx = i;
                                    winningAngle = angle;
                                }
                            }
                        }
                    }

                    // The % operator keeps the sign of the dividend, so the angle lands in (-90,
                    // 90) degrees before folding.
                    winningAngle %= rad90;
                    // Angles beyond 45 degrees are shifted by a quarter turn into [-45, 45], e.g.
                    // 100 degrees becomes 10, 50 becomes -40 and -60 becomes 30.
                    if (Math.Abs(winningAngle) > rad45)
                    {
                        if (winningAngle < 0)
                        {
                            winningAngle = rad90 + winningAngle;
                        }
                        else
                        {
                            winningAngle -= rad90;
                        }
                    }

                    // With SlimDX row-vector order this moves the pivot to the origin, rotates by
                    // -winningAngle about Z and moves back, so the pivot itself stays in place.
                    newXform = Matrix.Invert(Matrix.Translation(average)) * Matrix.RotationZ(-winningAngle) * Matrix.Translation(average);
                    // Every vertex is transformed, not just the border vertices used for the
                    // search.
                    foreach (UVVertex vert in uvVertices)
                    {
                        Vector3 pt = new Vector3(vert.vagu, vert.vagv, 0);
                        pt = Vector3.TransformCoordinate(pt, newXform);
                        vert.vagu = pt.X;
                        vert.vagv = pt.Y;
                    }
                }
            }
            /// <summary>
            /// Stores the island's bounding box in pos coordinates, grown by
            /// UVUnwrapForm.SelectionAllowance on every side, e.g. pos X from 10 to 30 with
            /// allowance 3 gives x = 7 and width 26; an island with no vertices gets an empty
            /// rectangle at the origin.
            /// </summary>
            public void ComputeRectangle()
            {
                if (uvVertices.Count > 0)
                {
                    int minX = int.MaxValue;
                    int maxX = int.MinValue;
                    int minY = int.MaxValue;
                    int maxY = int.MinValue;
                    foreach (UVVertex uvVertex in uvVertices)
                    {
                        if (minX > uvVertex.pos.X)
                        {
                            minX = uvVertex.pos.X;
                        }
                        if (maxX < uvVertex.pos.X)
                        {
                            maxX = uvVertex.pos.X;
                        }
                        if (minY > uvVertex.pos.Y)
                        {
                            minY = uvVertex.pos.Y;
                        }
                        if (maxY < uvVertex.pos.Y)
                        {
                            maxY = uvVertex.pos.Y;
                        }
                    }
                    int allowance = UVUnwrapForm.SelectionAllowance;
                    this.rect = new Rectangle(minX - allowance, minY - allowance, maxX - minX + 2 * allowance, maxY - minY + 2 * allowance);
                }
                else
                {
                    rect = new Rectangle(0, 0, 0, 0);
                }
            }
            /// <summary>
            /// Returns the tight bounding box of all vagu/vagv values without storing it; allowance
            /// is 0 so no padding is added, and an island with no vertices yields an empty
            /// rectangle.
            /// </summary>
            public RectangleF ComputeRectangle_UV()
            {
                RectangleF rect = new RectangleF(0, 0, 0, 0);
                if (uvVertices.Count > 0)
                {
                    float minU = float.MaxValue;
                    float maxU = float.MinValue;
                    float minV = float.MaxValue;
                    float maxV = float.MinValue;
                    foreach (UVVertex uvVertex in uvVertices)
                    {
                        if (minU > uvVertex.vagu)
                        {
                            minU = uvVertex.vagu;
                        }
                        if (maxU < uvVertex.vagu)
                        {
                            maxU = uvVertex.vagu;
                        }
                        if (minV > uvVertex.vagv)
                        {
                            minV = uvVertex.vagv;
                        }
                        if (maxV < uvVertex.vagv)
                        {
                            maxV = uvVertex.vagv;
                        }
                    }
                    float allowance = 0;
                    rect = new RectangleF(minU - allowance, minV - allowance, maxU - minU + 2 * allowance, maxV - minV + 2 * allowance);
                }
                return rect;
            }

            /// <summary>
            /// Sets flipped when any polygon winds clockwise in vagu/vagv space, stopping at the
            /// first one found; otherwise flipped stays false.
            /// </summary>
            public void UpdateFlipState()
            {
                flipped = false;
                foreach (UVPoly poly in uvPolys)
                {
                    Vector3 center = Vector3.Zero;
                    for (int j = 0; j < poly.uvVertices.Count; j++)
                    {
                        UVVertex uvVertex = (UVVertex)poly.uvVertices[j];
                        center += new Vector3(uvVertex.vagu, uvVertex.vagv, 0);
                    }
                    // The centroid is the mean of the polygon's vertices and serves as the fan
                    // centre for the winding test.
                    center /= poly.uvVertices.Count;
                    Vector3 normal = Vector3.Zero;
                    for (int j = 0; j < poly.uvVertices.Count; j++)
                    {
                        UVVertex vertA = (UVVertex)poly.uvVertices[j];
                        UVVertex vertB = (UVVertex)poly.uvVertices[(j + 1) % poly.uvVertices.Count];
                        // Each edge forms a triangle with the centroid; its cross product's Z is
                        // positive for counter-clockwise order, e.g. square (0,0), (1,0), (1,1),
                        // (0,1) with centre (0.5, 0.5) gives Z = 0.5 for its first edge.
                        Vector3 norm = Vector3.Cross(new Vector3(vertA.vagu, vertA.vagv, 0) - center, new Vector3(vertB.vagu, vertB.vagv, 0) - center);
                        // Normalising before summing gives each fan triangle an equal vote
                        // whatever its size, so one long edge cannot outweigh the rest.
                        normal += My3DUtil.NormalizeVector3(norm);
                    }

                    if (normal.Z < 0)
                    {
                        this.flipped = true;
                        break;
                    }
                }
            }
            /// <summary>
            /// Stores the island's vagu/vagv bounding box in uvRect, which ScaleUV later uses as
            /// its origin.
            /// </summary>
            public void ComputeUVRect()
            {
                float minU = int.MaxValue;
                float maxU = int.MinValue;
                float minV = int.MaxValue;
                float maxV = int.MinValue;
                foreach (UVVertex uvVertex in uvVertices)
                {
                    if (minU > uvVertex.vagu)
                    {
                        minU = uvVertex.vagu;
                    }
                    if (maxU < uvVertex.vagu)
                    {
                        maxU = uvVertex.vagu;
                    }
                    if (minV > uvVertex.vagv)
                    {
                        minV = uvVertex.vagv;
                    }
                    if (maxV < uvVertex.vagv)
                    {
                        maxV = uvVertex.vagv;
                    }
                }
                uvRect = new RectangleF(minU, minV, maxU - minU, maxV - minV);
            }
            /// <summary>
            /// Moves the uvRect corner to the origin and scales about it, e.g. uvRect.X = 2, vagu =
            /// 3, scale = 0.5 gives 0.5; uvRect must come from a ComputeUVRect call made after the
            /// latest vertex change, or the offset is wrong.
            /// </summary>
            public void ScaleUV(float scale)
            {
                foreach (UVVertex uvVertex in uvVertices)
                {
                    uvVertex.vagu = scale * (uvVertex.vagu - uvRect.X);
                    uvVertex.vagv = scale * (uvVertex.vagv - uvRect.Y);
                }
            }
            /// <summary>
            /// Adds the same offset to every vertex, so shape and orientation are unchanged.
            /// </summary>
            public void Move(float u, float v)
            {
                foreach (UVVertex uvVertex in uvVertices)
                {
                    uvVertex.vagu = uvVertex.vagu + u;
                    uvVertex.vagv = uvVertex.vagv + v;
                }
            }

            /// <summary>
            /// Builds a maxCellDefault by maxCellDefault grid over the bounding box of the faces
            /// whose three vertices are all selectable, and lists in each cell every face whose own
            /// box overlaps that cell slightly enlarged. When no face qualifies, faceCellInfo is
            /// left as it was.
            /// </summary>
            public void BuildCellFaces()
            {
                int maxCell = this.maxCellDefault;
                float minX = int.MaxValue;
                float minY = int.MaxValue;
                float maxX = int.MinValue;
                float maxY = int.MinValue;
                float incX = 0;
                float incY = 0;
                ArrayList faces = new ArrayList();
                for (int i = 0; i < uvFaces.Count; i++)
                {
                    UVFace uvFace = (UVFace)uvFaces[i];
                    // Faces with any unselectable vertex are left out of both the grid bounds and
                    // the cell lists, so GetCellFaces never returns them.
                    if (uvFace.vertices[0].selectable && uvFace.vertices[1].selectable && uvFace.vertices[2].selectable)
                    {
                        faces.Add(uvFace);
                        Vector2 uvA = new Vector2(uvFace.vertices[0].vagu, uvFace.vertices[0].vagv);
                        Vector2 uvB = new Vector2(uvFace.vertices[1].vagu, uvFace.vertices[1].vagv);
                        Vector2 uvC = new Vector2(uvFace.vertices[2].vagu, uvFace.vertices[2].vagv);
                        if (minX > uvA.X) { minX = uvA.X; } if (maxX < uvA.X) { maxX = uvA.X; }
                        if (minY > uvA.Y) { minY = uvA.Y; } if (maxY < uvA.Y) { maxY = uvA.Y; }

                        if (minX > uvB.X) { minX = uvB.X; } if (maxX < uvB.X) { maxX = uvB.X; }
                        if (minY > uvB.Y) { minY = uvB.Y; } if (maxY < uvB.Y) { maxY = uvB.Y; }

                        if (minX > uvC.X) { minX = uvC.X; } if (maxX < uvC.X) { maxX = uvC.X; }
                        if (minY > uvC.Y) { minY = uvC.Y; } if (maxY < uvC.Y) { maxY = uvC.Y; }
                    }
                }
                if (faces.Count > 0)
                {
                    float incA = maxX - minX;
                    float incB = maxY - minY;
                    int cellsA = maxCell;
                    int cellsB = maxCell;
                    // Cell size is the extent divided by the cell count, e.g. X from 0 to 1 with 4
                    // cells gives incX = 0.25; a zero extent gives a cell size of 0.
                    incX = incA / cellsA;
                    incY = incB / cellsB;

                    ArrayList[,] cells = new ArrayList[cellsA, cellsB];
                    RectangleF[] uvFaceRects = new RectangleF[faces.Count];
                    for (int i = 0; i < faces.Count; i++)
                    {
                        UVFace uvFace = (UVFace)faces[i];
                        float minU = int.MaxValue;
                        float maxU = int.MinValue;
                        float minV = int.MaxValue;
                        float maxV = int.MinValue;
                        for (int j = 0; j < 3; j++)
                        {
                            Vector2 v;
                            if (j == 0)
                            {
                                v = new Vector2(uvFace.vertices[0].vagu, uvFace.vertices[0].vagv);
                            }
                            else if (j == 1)
                            {
                                v = new Vector2(uvFace.vertices[1].vagu, uvFace.vertices[1].vagv);
                            }
                            else
                            {
                                v = new Vector2(uvFace.vertices[2].vagu, uvFace.vertices[2].vagv);
                            }

                            if (minU > v.X) { minU = v.X; }
                            if (maxU < v.X) { maxU = v.X; }
                            if (minV > v.Y) { minV = v.Y; }
                            if (maxV < v.Y) { maxV = v.Y; }
                        }
                        // Each face's own bounding box is computed once here, so the cell loop
                        // below only does rectangle tests.
                        uvFaceRects[i] = new RectangleF(minU, minV, maxU - minU, maxV - minV);
                    }

                    for (int i = 0; i < cellsA; i++)
                    {
                        float cellMinX = minX + i * incX;
                        float cellMaxX = cellMinX + incX;
                        for (int j = 0; j < cellsB; j++)
                        {
                            float cellMinY = minY + j * incY;
                            float cellMaxY = cellMinY + incY;

                            // Each cell is widened by 2.5 percent of its size on every side, e.g.
                            // cell X from 0.25 to 0.5 becomes x = 0.24375 with width 0.2625, so
                            // faces touching a cell border land in both neighbours.
                            RectangleF rectCell = new RectangleF(
                                cellMinX - .025f * (cellMaxX - cellMinX), cellMinY - .025f * (cellMaxY - cellMinY),
                                1.05f * (cellMaxX - cellMinX), 1.05f * (cellMaxY - cellMinY));

                            cells[i, j] = new ArrayList();
                            for (int k=0; k<faces.Count; k++)
                            {
                                // A face lands in every cell its bounding box overlaps, so the
                                // same face usually appears in several lists.
                                if (rectCell.IntersectsWith(uvFaceRects[k]))
                                {
                                    cells[i, j].Add((UVFace)faces[k]);
                                }
                            }
                        }
                    }

                    // The grid origin and cell size are stored with the lists so GetCellFaces can
                    // map a position back to a cell index.
                    faceCellInfo = new FaceCellInfo();
                    faceCellInfo.arFaces = cells;
                    faceCellInfo.minX = minX;
                    faceCellInfo.minY = minY;
                    faceCellInfo.incX = incX;
                    faceCellInfo.incY = incY;
                }
            }
            /// <summary>
            /// Returns the distinct faces in the 3 by 3 block of cells around vPos, or null when no
            /// grid has been built. A single-cell grid returns its stored list itself, so changing
            /// the returned list changes the grid.
            /// </summary>
            public ArrayList GetCellFaces(Vector2 vPos)
            {
                if (faceCellInfo == null)
                {
                    return null;
                }
                else
                {
                    float minX = faceCellInfo.minX;
                    float minY = faceCellInfo.minY;
                    float incX = faceCellInfo.incX;
                    float incY = faceCellInfo.incY;
                    ArrayList[,] cells = faceCellInfo.arFaces;

                    if (cells.GetLength(0) == 1 && cells.GetLength(1) == 1)
                    {
                        return cells[0, 0];
                    }
                    else
                    {
                        // Position maps to a cell by truncation, e.g. minX = 0, incX = 0.25, X =
                        // 0.6 gives 2.4 and cell 2; a zero cell size makes this infinite or NaN,
                        // which falls back to cell 0.
                        float cellIdxX = (vPos.X - minX) / incX;
                        if (float.IsInfinity(cellIdxX) || float.IsNaN(cellIdxX))
                        {
                            cellIdxX = 0;
                        }

                        float cellIdxY = (vPos.Y - minY) / incY;
                        if (float.IsInfinity(cellIdxY) || float.IsNaN(cellIdxY))
                        {
                            cellIdxY = 0;
                        }

                        int cellA = (int)cellIdxX;
                        int cellB = (int)cellIdxY;

                        // Positions outside the grid clamp to the nearest border cell, so a point
                        // far to the left still searches column 0 and its neighbour.
                        cellA = Math.Max(0, cellA);
                        cellA = Math.Min(cells.GetLength(0) - 1, cellA);
                        cellB = Math.Max(0, cellB);
                        cellB = Math.Min(cells.GetLength(1) - 1, cellB);

                        ArrayList facesList = new ArrayList();
                        // First pass clears generalFlag on every face in the block, so the second
                        // pass can use it to add each face only once even though faces sit in
                        // several cells.
                        for (int i = 0; i < 3; i++)
                        {
                            int cellIdxA = cellA - 1 + i;
                            if (cellIdxA > -1 && cellIdxA < cells.GetLength(0))
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    int cellIdxB = cellB - 1 + j;
                                    if (cellIdxB > -1 && cellIdxB < cells.GetLength(1))
                                    {
                                        foreach(Object obj in cells[cellIdxA, cellIdxB])
                                        {
                                            ((UVFace)obj).generalFlag = false;
                                        }
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            int cellIdxA = cellA - 1 + i;
                            if (cellIdxA > -1 && cellIdxA < cells.GetLength(0))
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    int cellIdxB = cellB - 1 + j;
                                    if (cellIdxB > -1 && cellIdxB < cells.GetLength(1))
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            foreach (UVFace uvFace in cells[cellIdxA, cellIdxB])
                                            {
                                                if (!uvFace.generalFlag)
                                                {
                                                    facesList.Add(uvFace);
                                                    uvFace.generalFlag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The result is a new list, so callers can change it without affecting the
                        // grid; this differs from the single-cell case above.
                        return facesList;
                    }
                }
            }
            /// <summary>
            /// After this, GetCellFaces returns null until BuildCellFaces runs again.
            /// </summary>
            public void ClearFaceCellInfo()
            {
                faceCellInfo = null;
            }
            /// <summary>
            /// vertConnections maps a vertex to a Hashtable of partner vertices; true means the
            /// pair a to b already started a chain, and a missing entry gives null, which reads as
            /// unused.
            /// </summary>
            private static bool IsLockedPairUsed(Hashtable vertConnections, UVVertex a, UVVertex b)
            {
                Hashtable partners = vertConnections[a] as Hashtable;
                return partners != null && partners.ContainsKey(b);
            }
            /// <summary>
            /// Splits the selected edges into ordered vertex chains. Open chains start at vertices
            /// with exactly one selected neighbour; when respectVertexLockFlag is set, locked
            /// vertices also start and end chains, so a locked vertex can split a selection into
            /// pieces. When allowClosedLoops is set and no open start remains, a ring is walked and
            /// closed by repeating its first vertex. Any branching vertex, or any exception, clears
            /// the result, and branching also shows a message.
            /// </summary>
            public ArrayList GetSelectedEdgeLoops(bool respectVertexLockFlag, bool allowClosedLoops, out ArrayList unselectedVerts, out ArrayList selectedVerts)
            {
                ArrayList loops = new ArrayList();
                selectedVerts = new ArrayList();
                unselectedVerts = new ArrayList();
                try
                {
                    #region verify selection is okay
                    // generalFlag1 marks every vertex touched by a selected edge; it is reset
                    // first so marks from earlier calls do not leak in.
                    foreach (UVVertex uvVertex in uvVertices)
                    {
                        uvVertex.generalFlag1 = false;
                    }
                    foreach (UVEdge uvEdge in uvEdges)
                    {
                        if (uvEdge.selected)
                        {
                            uvEdge.vertA.generalFlag1 = true;
                            uvEdge.vertB.generalFlag1 = true;
                        }
                    }
                    foreach (UVVertex uvVertex in uvVertices)
                    {
                        if (uvVertex.generalFlag1)
                        {
                            selectedVerts.Add(uvVertex);
                        }
                        else
                        {
                            unselectedVerts.Add(uvVertex);
                        }
                    }
                    #endregion

                    #region find right edge loop
                    if (selectedVerts.Count > 0)
                    {
                        foreach (UVVertex vert in selectedVerts)
                        {
                            // generalFlag means not yet placed in a chain; it is cleared as each
                            // vertex is added, which stops vertices being reused.
                            vert.generalFlag = true;
                        }
                        // Records locked-to-locked pairs that already started a chain, so the same
                        // pair between two locked vertices cannot start a second chain.
                        Hashtable vertConnections = new Hashtable();
                        bool correctSelection = true;
                        #region infinite loop
                        while (true)
                        {
                            #region find next first vert to visit
                            UVVertex startVert_1 = null;
                            UVVertex endVert_1 = null;
                            foreach (UVVertex vert in selectedVerts)
                            {
                                // Unvisited vertices qualify as starts, and so do locked ones
                                // whatever their visit state, because a locked vertex can end one
                                // chain and begin another.
                                if (vert.generalFlag || (vert.locked && respectVertexLockFlag))
                                {
                                    UVVertex e1 = null;
                                    UVVertex e2 = null;
                                    foreach (UVEdge uvEdge in vert.uvEdges)
                                    {
                                        // Only selected polygon edges leading to marked vertices
                                        // count as neighbours; a third such neighbour means the
                                        // selection branches and the whole operation fails.
                                        if (uvEdge.isPolygonEdge && uvEdge.selected)
                                        {
                                            UVVertex vert2 = uvEdge.vertA != vert ? uvEdge.vertA : uvEdge.vertB;
                                            if (!(vert.locked && vert2.locked && respectVertexLockFlag && IsLockedPairUsed(vertConnections, vert, vert2)))
                                            {
                                                if (vert2.generalFlag1)
                                                {
                                                    if (e1 == null)
                                                    {
                                                        e1 = vert2;
                                                    }
                                                    else if (e2 == null)
                                                    {
                                                        e2 = vert2;
                                                    }
                                                    else
                                                    {
                                                        correctSelection = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (!correctSelection)
                                    {
                                        break;
                                    }

                                    // A locked start may head toward any unvisited or locked
                                    // neighbour, trying e1 before e2.
                                    if (vert.locked && respectVertexLockFlag)
                                    {
                                        if (e1 != null && (e1.generalFlag || e1.locked))
                                        {
                                            startVert_1 = vert;
                                            endVert_1 = e1;
                                        }
                                        else if (e2 != null && (e2.generalFlag || e2.locked))
                                        {
                                            startVert_1 = vert;
                                            endVert_1 = e2;
                                        }
                                    }
                                    else if (e1 != null)
                                    {
                                        if (e2 == null)
                                        {
                                            startVert_1 = vert;
                                            endVert_1 = e1;
                                        }
                                    }
                                    else if (e2 != null)
                                    {
                                        if(e1 == null)
                                        {
                                            startVert_1 = vert;
                                            endVert_1 = e2;
                                        }
                                    }

                                    // A start between two locked vertices whose pair is already
                                    // used is dropped, so the search moves on to the next vertex.
                                    if (startVert_1 != null && startVert_1.locked && respectVertexLockFlag && endVert_1 != null && endVert_1.locked && respectVertexLockFlag && IsLockedPairUsed(vertConnections, startVert_1, endVert_1))
                                    {
                                        startVert_1 = null;
                                    }
                                    if (startVert_1 != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            #endregion

                            if(correctSelection)
                            {
                                #region find subsequent vertices to visit until loop closes
                                {
                                    bool closedLoopFlag = false;
                                    bool closed = false;
                                    // No open start was found, so when closed loops are allowed
                                    // the search looks for a vertex with two neighbours, which
                                    // lies on a ring.
                                    if (allowClosedLoops && startVert_1 == null)
                                    {
                                        closedLoopFlag = true;

                                        #region find closeable pair of selected verts
                                        startVert_1 = null;
                                        endVert_1 = null;
                                        for(int i=0; i<selectedVerts.Count; i++)
                                        {
                                            UVVertex vert = (UVVertex)selectedVerts[i];
                                            if (vert.generalFlag || (vert.locked && respectVertexLockFlag))
                                            {
                                                UVVertex e1 = null;
                                                UVVertex e2 = null;
                                                foreach (UVEdge uvEdge in vert.uvEdges)
                                                {
                                                    if (uvEdge.isPolygonEdge && uvEdge.selected)
                                                    {
                                                        UVVertex vert2 = uvEdge.vertA != vert ? uvEdge.vertA : uvEdge.vertB;
                                                        if (!(vert.locked && vert2.locked && respectVertexLockFlag && IsLockedPairUsed(vertConnections, vert, vert2)))
                                                        {
                                                            if (vert2.generalFlag1)
                                                            {
                                                                if (e1 == null)
                                                                {
                                                                    e1 = vert2;
                                                                }
                                                                else if (e2 == null)
                                                                {
                                                                    e2 = vert2;
                                                                }
                                                                else
                                                                {
                                                                    correctSelection = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (!correctSelection)
                                                {
                                                    break;
                                                }
                                                // The ring is walked toward e2, so the walk leaves
                                                // by one neighbour and returns by the other.
                                                if (e1 != null && e2 != null)
                                                {
                                                    startVert_1 = vert;
                                                    endVert_1 = e2;
                                                }
                                                if (startVert_1 != null)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                    if (startVert_1 != null)
                                    {
                                        ArrayList newLoop = new ArrayList();
                                        loops.Add(newLoop);
                                        newLoop.Add(startVert_1);
                                        newLoop.Add(endVert_1);
                                        // The locked pair is recorded in both directions so
                                        // IsLockedPairUsed finds it from either end.
                                        if (startVert_1.locked && endVert_1.locked && respectVertexLockFlag)
                                        {
                                            if (vertConnections[startVert_1] == null)
                                            {
                                                vertConnections[startVert_1] = new Hashtable();
                                            }
                                            if (vertConnections[endVert_1] == null)
                                            {
                                                vertConnections[endVert_1] = new Hashtable();
                                            }
                                            ((Hashtable)vertConnections[startVert_1])[endVert_1] = true;
                                            ((Hashtable)vertConnections[endVert_1])[startVert_1] = true;
                                        }

                                        UVVertex connectedVert1 = startVert_1;
                                        UVVertex connectedVert2 = endVert_1;
                                        connectedVert1.generalFlag = false;
                                        connectedVert2.generalFlag = false;
                                        while (true)
                                        {
                                            // Reaching a locked vertex ends the chain there when
                                            // locks are respected, e.g. A-B-L-C-D with L locked
                                            // gives A, B, L and a later chain starting at L.
                                            if (connectedVert2.locked && respectVertexLockFlag)
                                            {
                                                break;
                                            }

                                            UVVertex nextVert_2 = null;
                                            foreach (UVEdge uvEdge in connectedVert2.uvEdges)
                                            {
                                                if (uvEdge.isPolygonEdge && uvEdge.selected)
                                                {
                                                    UVVertex vert2 = uvEdge.vertA != connectedVert2 ? uvEdge.vertA : uvEdge.vertB;

                                                    // Back at the ring's first vertex with more than two
                                                    // vertices collected, the first vertex is added
                                                    // again to close it, e.g. A, D, C, B, A for a square
                                                    // ring.
                                                    if (closedLoopFlag && vert2 == newLoop[0] && newLoop.Count > 2)
                                                    {
                                                        newLoop.Add(vert2);
                                                        closed = true;
                                                        break;
                                                    }
                                                    else if (vert2 != connectedVert1 && vert2.generalFlag1 && (vert2.generalFlag || (vert2.locked && respectVertexLockFlag)))
                                                    {
                                                        if (nextVert_2 == null)
                                                        {
                                                            nextVert_2 = vert2;
                                                        }
                                                        else
                                                        {
                                                            correctSelection = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (closed || !correctSelection || nextVert_2 == null)
                                            {
                                                break;
                                            }

                                            connectedVert1 = connectedVert2;
                                            connectedVert2 = nextVert_2;
                                            newLoop.Add(connectedVert2);
                                            connectedVert2.generalFlag = false;
                                        }
                                        // Goes back to look for the next start, so all chains are
                                        // collected in one call; the outer loop ends only when no
                                        // start is found or the selection is invalid.
                                        continue;
                                    }
                                }
                                #endregion
                            }

                            break;
                        }
                        #endregion
                        // A branching selection discards every chain already collected, so callers
                        // receive either a full valid set or an empty list.
                        if (!correctSelection)
                        {
                            loops.Clear();
                            uvUnwrapOp.graphicWindow.myMessageBox.Show("UV edge selection is incorrect for this operation", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    loops.Clear();
                }

                return loops;
            }
            /// <summary>
            /// Passes the given edges, vertices and target positions straight to the three-argument
            /// Straighten.
            /// </summary>
            public void Align(ArrayList edges, ArrayList verts, ArrayList targetPositions)
            {
                Straighten(edges, verts, targetPositions);
            }
            /// <summary>
            /// Calls the three-argument Straighten with no edges, vertices or targets and returns
            /// its result.
            /// </summary>
            public bool Straighten()
            {
                return Straighten(null, null, null);
            }
        }
    }
}
