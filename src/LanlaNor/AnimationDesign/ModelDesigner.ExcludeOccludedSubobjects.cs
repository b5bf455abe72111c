/*
 * Narrows a selection of vertices, edges or polygons to the items that are front-most on screen.
 * GroupExcludeOccludedPolygons first groups the candidates into screen chunks. Each component then
 * gets temporary scaled copies of its cached screen coordinates, plus a region for each candidate
 * polygon. Every sample point of a chunk that falls inside the selection region is tested against
 * all candidates of that chunk, and only the item nearest the eye is kept. Winners are marked in
 * generalFlag, optionally intersected with another window's items through generalFlag2, and the
 * caller's lists are rebuilt from those marks before the temporary data is released.
 */
using System;
using System.Collections;
using System.Drawing;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Vector3 = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign;

public partial class ModelDesigner : IVertexSelector
{
    /// <summary>
    /// Replaces the five ref lists with filtered copies of the same nested shape: one entry per
    /// character, holding its surviving components and, for the active mode only, a per-component
    /// list of kept items. isForVertex takes precedence over isForEdge, and when both are false the
    /// mode is polygons. When rArCharactersWindow is non-null, the three window lists must be
    /// shaped like the candidate lists, and an item survives only if it also appears there. The
    /// region argument is scaled in place and stays scaled for the caller.
    /// </summary>
    private void ExcludeOccludedSubobjects_1(ref ArrayList rArCharacters, ref ArrayList rArComponents,
        ref ArrayList rArPolys, ref ArrayList rArEdges, ref ArrayList rArVerts, Region region, RectangleF boundingRectF,
        bool isForVertex, bool isForEdge, ArrayList rArCharactersWindow, ArrayList rArComponentsWindow,
        ArrayList rArItemsWindow)
    {
        // Index of the active presentation target. 1, 2 and 3 select the matching cached screen
        // arrays below, and any other value falls back to the arrays with suffix 0.
        int iTPIdx = ((AbstractGraphicWindow)graphicWindow).SelectedPresentTargetIndex;
        // Eye position in world space; every depth below is measured from it.
        var vEyePos = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyePt;
        // The eye direction is not normalized, so each depth Dot(p - eye, eyeDir) is the distance
        // along the view axis times this vector's length. Every candidate is multiplied by the
        // same factor, so comparisons still pick the nearest. Example: eye (0,0,0) and look-at
        // (0,0,10) give a point at (1,2,5) the depth 50 and a point at z 3 the depth 30, so the
        // second is nearer.
        var vEyeDir = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyeLookAtPt -
                      ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.vEyePt;
        int backBufferWidth = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferWidth;
        int backBufferHeight = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferHeight;
        // Region covering the full back buffer, with its corner outline closed back to the origin;
        // it is disposed at the end of the method.
        var regionFrame = My3DUtil.BuildRegionFromPoints(new[]
        {
            new PointF(0, 0),
            new PointF(backBufferWidth, 0),
            new PointF(backBufferWidth, backBufferHeight),
            new PointF(0, backBufferHeight),
            new PointF(0, 0)
        });

        // Splits the candidates into screen rectangles, with every output list indexed by
        // rectangle. rectCharacters[w] lists the characters touching rectangle w. The other lists
        // follow as [w][character][component], where the innermost entries are int index arrays
        // into ar_Polys, ar_Edges, ar_Vertexs or ar_ISOVertexs, and the ISO entry may be null.
        // scale is the factor between the cached screen coordinates and the coordinates used by
        // the rectangles and sample points.
        GroupExcludeOccludedPolygons(rArCharacters, rArComponents, rArPolys, rArEdges, rArVerts,
            region, boundingRectF,
            out var rectangles, out var rectCharacters, out var rectComponents, out var rectPolys,
            out var rectEdges, out var rectVerts, out var rectISOVerts,
            out var scale);

        // Uniform scale matrix that moves the selection region and every polygon region into the
        // scaled space of the rectangles, so a sample (x, y) can be tested directly.
        // Region.Transform changes the region it is called on.
        using var mMatrix = new Matrix(scale, 0.0f, 0.0f, scale, 0.0f, 0.0f);
        region.Transform(mMatrix);

        // First pass: for each component, reset the result flags of its candidates and build the
        // temporary scaled screen data that the sampling pass reads. These arrays live on the
        // component and are set back to null in the final pass.
        for (var k = 0; k < rArCharacters.Count; k++)
        {
            var character = (CharacterHolder)rArCharacters[k];
            // rArComponents, rArPolys, rArEdges and rArVerts run parallel to rArCharacters. Entry
            // k holds character k's component list, and per component j the candidate items for
            // that component.
            var arComponents = (ArrayList)rArComponents[k];
            var arPolys = (ArrayList)rArPolys[k];
            var arEdges = (ArrayList)rArEdges[k];
            var arVerts = (ArrayList)rArVerts[k];
            for (var j = 0; j < arComponents.Count; j++)
            {
                var comp = (Component)arComponents[j];

                // generalFlag is the result mark. It starts false for each candidate, and the
                // sampling pass only ever sets it to true, so winning at a single sample is enough
                // to keep an item.
                foreach (Vertex vert in (ArrayList)arVerts[j])
                    vert.generalFlag = false;

                // Example: with iTPIdx 2, the X, Y and Z arrays with suffix 2 are used, for both
                // normal and ISO vertices.
                var vertOrgScrPX = comp.ar_VertexScrPresentInfosScrX0;
                if (iTPIdx == 1)
                    vertOrgScrPX = comp.ar_VertexScrPresentInfosScrX1;
                else if (iTPIdx == 2)
                    vertOrgScrPX = comp.ar_VertexScrPresentInfosScrX2;
                else if (iTPIdx == 3)
                    vertOrgScrPX = comp.ar_VertexScrPresentInfosScrX3;

                var vertOrgScrPY = comp.ar_VertexScrPresentInfosScrY0;
                if (iTPIdx == 1)
                    vertOrgScrPY = comp.ar_VertexScrPresentInfosScrY1;
                else if (iTPIdx == 2)
                    vertOrgScrPY = comp.ar_VertexScrPresentInfosScrY2;
                else if (iTPIdx == 3)
                    vertOrgScrPY = comp.ar_VertexScrPresentInfosScrY3;

                var vertOrgScrPZ = comp.ar_VertexScrPresentInfosScrZ0;
                if (iTPIdx == 1)
                    vertOrgScrPZ = comp.ar_VertexScrPresentInfosScrZ1;
                else if (iTPIdx == 2)
                    vertOrgScrPZ = comp.ar_VertexScrPresentInfosScrZ2;
                else if (iTPIdx == 3)
                    vertOrgScrPZ = comp.ar_VertexScrPresentInfosScrZ3;

                var isoVertOrgScrPX = comp.ar_ISOVertexScrPresentInfosScrX0;
                if (iTPIdx == 1)
                    isoVertOrgScrPX = comp.ar_ISOVertexScrPresentInfosScrX1;
                else if (iTPIdx == 2)
                    isoVertOrgScrPX = comp.ar_ISOVertexScrPresentInfosScrX2;
                else if (iTPIdx == 3)
                    isoVertOrgScrPX = comp.ar_ISOVertexScrPresentInfosScrX3;

                var isoVertOrgScrPY = comp.ar_ISOVertexScrPresentInfosScrY0;
                if (iTPIdx == 1)
                    isoVertOrgScrPY = comp.ar_ISOVertexScrPresentInfosScrY1;
                else if (iTPIdx == 2)
                    isoVertOrgScrPY = comp.ar_ISOVertexScrPresentInfosScrY2;
                else if (iTPIdx == 3)
                    isoVertOrgScrPY = comp.ar_ISOVertexScrPresentInfosScrY3;

                var isoVertOrgScrPZ = comp.ar_ISOVertexScrPresentInfosScrZ0;
                if (iTPIdx == 1)
                    isoVertOrgScrPZ = comp.ar_ISOVertexScrPresentInfosScrZ1;
                else if (iTPIdx == 2)
                    isoVertOrgScrPZ = comp.ar_ISOVertexScrPresentInfosScrZ2;
                else if (iTPIdx == 3)
                    isoVertOrgScrPZ = comp.ar_ISOVertexScrPresentInfosScrZ3;

                // Each cached coordinate, depth included, is multiplied by scale into a fresh
                // array. Example: with scale 2, a vertex cached at (10.5, 20) is stored at (21,
                // 40), which is where the scaled sample points will look for it.
                comp.ar_VertexScrPresentInfosScrX = new float[vertOrgScrPX.Length];
                for (var i = 0; i < comp.ar_VertexScrPresentInfosScrX.Length; i++)
                    comp.ar_VertexScrPresentInfosScrX[i] = scale * vertOrgScrPX[i];
                comp.ar_VertexScrPresentInfosScrY = new float[vertOrgScrPY.Length];
                for (var i = 0; i < comp.ar_VertexScrPresentInfosScrY.Length; i++)
                    comp.ar_VertexScrPresentInfosScrY[i] = scale * vertOrgScrPY[i];
                comp.ar_VertexScrPresentInfosScrZ = new float[vertOrgScrPZ.Length];
                for (var i = 0; i < comp.ar_VertexScrPresentInfosScrZ.Length; i++)
                    comp.ar_VertexScrPresentInfosScrZ[i] = scale * vertOrgScrPZ[i];
                comp.ar_ISOVertexScrPresentInfosScrX = new float[isoVertOrgScrPX.Length];
                for (var i = 0; i < comp.ar_ISOVertexScrPresentInfosScrX.Length; i++)
                    comp.ar_ISOVertexScrPresentInfosScrX[i] = scale * isoVertOrgScrPX[i];
                comp.ar_ISOVertexScrPresentInfosScrY = new float[isoVertOrgScrPY.Length];
                for (var i = 0; i < comp.ar_ISOVertexScrPresentInfosScrY.Length; i++)
                    comp.ar_ISOVertexScrPresentInfosScrY[i] = scale * isoVertOrgScrPY[i];
                comp.ar_ISOVertexScrPresentInfosScrZ = new float[isoVertOrgScrPZ.Length];
                for (var i = 0; i < comp.ar_ISOVertexScrPresentInfosScrZ.Length; i++)
                    comp.ar_ISOVertexScrPresentInfosScrZ[i] = scale * isoVertOrgScrPZ[i];

                // Edge and polygon candidates are reset in every mode, just like vertices, so a
                // mark left from an earlier call cannot pass the final filter.
                foreach (Edge edge in (ArrayList)arEdges[j])
                    edge.generalFlag = false;

                // Scaled start and end points for every edge of the component, not only the
                // candidates, indexed like ar_Edges. The 2D line hit test compares them with the
                // sample point in scaled space.
                comp.ar_EdgeScrPresentStartPoint = new PointF[comp.ar_Edges.Length];
                for (var i = 0; i < comp.ar_EdgeScrPresentStartPoint.Length; i++)
                    comp.ar_EdgeScrPresentStartPoint[i] = new PointF(scale * comp.ar_EdgeScrPresentInfos[i].scrPtA.X,
                        scale * comp.ar_EdgeScrPresentInfos[i].scrPtA.Y);
                comp.ar_EdgeScrPresentEndPoint = new PointF[comp.ar_Edges.Length];
                for (var i = 0; i < comp.ar_EdgeScrPresentEndPoint.Length; i++)
                    comp.ar_EdgeScrPresentEndPoint[i] = new PointF(scale * comp.ar_EdgeScrPresentInfos[i].scrPtB.X,
                        scale * comp.ar_EdgeScrPresentInfos[i].scrPtB.Y);

                // One entry per polygon of the component, indexed by polyIndexInArray. Only
                // candidate polygons get a region here; the other entries keep no region, which is
                // why later lookups and the disposal loop check for null.
                comp.ar_PolygonRegionInfos = new PolygonRegionInfo[comp.ar_Polys.Length];
                foreach (Polygon poly in (ArrayList)arPolys[j])
                {
                    poly.generalFlag = false;

                    // Large polygons get a reduced scale so their region keeps an area near 100 by
                    // 100 units. Example: a 400 by 250 screen rectangle has area 100000, which
                    // exceeds 10000, so altScale = sqrt(10000 / 100000), about 0.316. A 50 by 80
                    // rectangle keeps altScale 1.
                    var rect = comp.ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;
                    var altScale = 1.0f;
                    var maxScaledRectSize = 100.0f;
                    if (rect.Width * rect.Height > maxScaledRectSize * maxScaledRectSize)
                        altScale = (float)Math.Sqrt(maxScaledRectSize * maxScaledRectSize /
                                                    (rect.Width * rect.Height));

                    comp.GetPolygonRegion(poly, null, false, altScale, out rect,
                        out var rgn);
                    // After this transform the region is in scale times altScale space, matching
                    // the scaled selection region up to altScale.
                    rgn.Transform(mMatrix);

                    // Stored by polygon index, so the sampling pass can find the region and its
                    // scale from the int indices in the chunk lists.
                    comp.ar_PolygonRegionInfos[poly.polyIndexInArray].scale = altScale;
                    comp.ar_PolygonRegionInfos[poly.polyIndexInArray].region = rgn;
                }
            }
        }

        var g_v3PickRayOrigin = new Vector3();
        var g_v3PickRayDirection = new Vector3();

        // Second pass: each chunk rectangle is sampled point by point. For each sample inside the
        // selection, the candidate nearest the eye within that chunk is marked. The depth and the
        // winners at a sample are shared across all characters and components of the chunk, so the
        // order of comparisons matters.
        for (var w = 0; w < rectangles.Count; w++)
        {
            var rectangle = (RectangleF)rectangles[w];
            var rectCharactersInChunk = (ArrayList)rectCharacters[w];
            var rectComponentsInChunk = (ArrayList)rectComponents[w];
            var rectPolysInChunk = (ArrayList)rectPolys[w];
            var rectEdgesInChunk = (ArrayList)rectEdges[w];
            var rectVertsInChunk = (ArrayList)rectVerts[w];
            var rectISOVertsInChunk = (ArrayList)rectISOVerts[w];
            // A chunk without characters has no candidates to test.
            if (rectCharactersInChunk.Count == 0)
                continue;

            // Limits the samples to the part of the chunk inside the scaled selection region. The
            // using declaration disposes this region at the end of each chunk's iteration.
            using var rectRegion = new Region(rectangle);
            rectRegion.Intersect(region);

            // The samples form a filterRectSize by filterRectSize grid of whole-unit steps,
            // starting at the rectangle's top-left corner in scaled coordinates.
            for (var i = 0; i < filterRectSize; i++)
            {
                for (var j = 0; j < filterRectSize; j++)
                {
                    var x = rectangle.X + i;
                    var y = rectangle.Y + j;

                    // Converts back to the unscaled screen coordinates used by the pick ray, the
                    // polygon screen rectangles and ComputeEdgeRayIntersectInfo. Example: scale 2
                    // and sample x 41 give 20.5.
                    var scaledX = x / scale;
                    var scaledY = y / scale;

                    ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk
                        .GetCursorPtAndDirInWorldSpace(scaledX, scaledY, out g_v3PickRayOrigin,
                            out g_v3PickRayDirection);

                    // The pick ray is computed for every sample, but only samples inside the
                    // selection take part in the depth test.
                    if (rectRegion.IsVisible(x, y))
                    {
                        // Per-sample winners: nearCharacterList holds at most one polygon,
                        // nearEdgeList at most one edge, and nearVert at most one vertex. When a
                        // nearer hidden item or a non-selectable occluder is found, the winner is
                        // cleared, but the lower depth is kept, so farther items cannot take its
                        // place.
                        var nearCharacterList = new ArrayList();
                        var nearEdgeList = new ArrayList();
                        Vertex nearVert = null;
                        // Smallest depth seen so far at this sample across the whole chunk; every
                        // nearer hit replaces it.
                        var nearestDistance = float.MaxValue;
                        for (var k = 0; k < rectCharactersInChunk.Count; k++)
                        {
                            var character = (CharacterHolder)rectCharactersInChunk[k];
                            var arComponents = (ArrayList)rectComponentsInChunk[k];
                            var arPolys = (ArrayList)rectPolysInChunk[k];
                            var arEdges = (ArrayList)rectEdgesInChunk[k];
                            var arVerts = (ArrayList)rectVertsInChunk[k];
                            var arISOVerts = (ArrayList)rectISOVertsInChunk[k];
                            for (var c = 0; c < arComponents.Count; c++)
                            {
                                var comp = (Component)arComponents[c];
                                // Index arrays for this component within this chunk: polygons,
                                // edges, normal vertices and ISO vertices. The ISO array may be
                                // null.
                                var arTestPolys = (int[])arPolys[c];
                                var arTestEdges = (int[])arEdges[c];
                                var arTestVerts = (int[])arVerts[c];
                                var arTestVerts1 = (int[])arISOVerts[c];

                                // generalFlag1 marks test edges and polygons as still able to
                                // occlude at this sample. It is set again for each component at
                                // every sample. It is cleared below for items attached to a vertex
                                // or edge that has just won, so they cannot then hide that vertex
                                // or edge.
                                foreach (var poly in arTestPolys)
                                    comp.ar_Polys[poly].generalFlag1 = true;
                                foreach (var edge in arTestEdges)
                                    comp.ar_Edges[edge].generalFlag1 = true;
                                var arScrX = comp.ar_VertexScrPresentInfosScrX;
                                var arScrY = comp.ar_VertexScrPresentInfosScrY;
                                var arScrZ = comp.ar_VertexScrPresentInfosScrZ;
                                if (isForVertex)
                                {
                                    var arIsoScrX = comp.ar_ISOVertexScrPresentInfosScrX;
                                    var arIsoScrY = comp.ar_ISOVertexScrPresentInfosScrY;
                                    var arIsoScrZ = comp.ar_ISOVertexScrPresentInfosScrZ;

                                    // A vertex hit needs the vertex inside a square of half-width
                                    // itemPointSelectAllowance around the sample (strict
                                    // comparisons) and a scaled depth strictly between 0 and 1.
                                    // Example: with allowance 4 and a vertex at (21, 40), sample
                                    // (24, 38) hits, while sample (25, 40) misses because 4 is not
                                    // less than 4.
                                    foreach (var vert in arTestVerts)
                                        if (Math.Abs(arScrX[vert] - x) < itemPointSelectAllowance &&
                                            Math.Abs(arScrY[vert] - y) < itemPointSelectAllowance &&
                                            arScrZ[vert] > 0.0f
                                            && arScrZ[vert] < 1.0f
                                           )
                                        {
                                            // Depth uses the vertex's world position rather than
                                            // its cached screen depth, so it compares directly
                                            // with the edge and face hits below.
                                            var distance = Vector3.Dot(
                                                BaseVertex.ComputeWorldPosition(comp.ar_Vertexs[vert])
                                                - vEyePos, vEyeDir);
                                            if (nearestDistance > distance)
                                            {
                                                nearestDistance = distance;
                                                // A hidden vertex still sets the nearest depth but
                                                // leaves nearVert null, so it blocks farther items
                                                // without being selected itself.
                                                nearVert = null;
                                                if (!BaseVertex.IsHidden(comp.ar_Vertexs[vert]))
                                                    nearVert = (Vertex)comp.ar_Vertexs[vert];
                                                // The winning vertex's edges and smooth-group
                                                // polygons lose eligibility, so they cannot knock
                                                // out the vertex they surround at this sample.
                                                foreach (BaseEdge edge in
                                                         BaseVertex.GetEdgeArray(comp.ar_Vertexs[vert]))
                                                    ((Edge)edge).generalFlag1 = false;
                                                foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(
                                                             comp.ar_Vertexs[vert]))
                                                    poly.generalFlag1 = false;
                                            }
                                        }

                                    // ISO vertices are tested the same way when the chunk lists
                                    // any. Winning one does not clear the eligibility of edges or
                                    // polygons.
                                    if (arTestVerts1 != null)
                                        foreach (var vert in arTestVerts1)
                                            if (Math.Abs(arIsoScrX[vert] - x) < itemPointSelectAllowance &&
                                                Math.Abs(arIsoScrY[vert] - y) < itemPointSelectAllowance &&
                                                arIsoScrZ[vert] > 0.0f
                                                && arIsoScrZ[vert] < 1.0f
                                               )
                                            {
                                                // Depth for an ISO vertex comes from its world
                                                // position, as for normal vertices.
                                                var distance = Vector3.Dot(
                                                    BaseVertex.ComputeWorldPosition(comp.ar_ISOVertexs[vert])
                                                    - vEyePos, vEyeDir);
                                                if (nearestDistance > distance)
                                                {
                                                    nearestDistance = distance;
                                                    nearVert = null;
                                                    if (!BaseVertex.IsHidden(comp.ar_ISOVertexs[vert]))
                                                        nearVert = (Vertex)comp.ar_ISOVertexs[vert];
                                                }
                                            }

                                    // Occluder tests always run, because a nearer edge or face
                                    // must also set the depth that vertices of later components
                                    // have to beat.
                                    {
                                        // An edge counts only if it is still eligible, in view,
                                        // and not over one of its own endpoints.
                                        foreach (var edge in arTestEdges)
                                            if (comp.ar_Edges[edge].generalFlag1)
                                            {
                                                var mouseOverPosition = new PointF(x, y);
                                                var startPosition = comp.ar_EdgeScrPresentStartPoint[edge];
                                                var endPosition = comp.ar_EdgeScrPresentEndPoint[edge];
                                                if (comp.ar_EdgeScrPresentInfos[edge].isInView)
                                                {
                                                    var vertA = (Vertex)BaseEdge.GetVertA(comp.ar_Edges[edge]);
                                                    var vertB = (Vertex)BaseEdge.GetVertB(comp.ar_Edges[edge]);
                                                    // This condition negates the vertex-hit test for A
                                                    // and again for B. The edge is considered only when
                                                    // the sample is not over either endpoint, so near a
                                                    // vertex the vertex test decides instead of its
                                                    // edges.
                                                    if ((Math.Abs(arScrX[vertA.vertexIndexInArray] - x) >=
                                                         itemPointSelectAllowance ||
                                                         Math.Abs(arScrY[vertA.vertexIndexInArray] - y) >=
                                                         itemPointSelectAllowance
                                                         || arScrZ[vertA.vertexIndexInArray] <= 0.0f
                                                         || arScrZ[vertA.vertexIndexInArray] >= 1.0f)
                                                        && (Math.Abs(arScrX[vertB.vertexIndexInArray] - x) >=
                                                            itemPointSelectAllowance ||
                                                            Math.Abs(arScrY[vertB.vertexIndexInArray] - y) >=
                                                            itemPointSelectAllowance
                                                            || arScrZ[vertB.vertexIndexInArray] <= 0.0f
                                                            || arScrZ[vertB.vertexIndexInArray] >= 1.0f
                                                        ))
                                                        if (My3DUtil.FindMouseOverLinePosition(mouseOverPosition,
                                                                startPosition, endPosition, itemPointSelectAllowance,
                                                                false, out var rayIntersectPos))
                                                        {
                                                            // The 2D parameter is stored on the edge's info
                                                            // before ComputeEdgeRayIntersectInfo is called. The
                                                            // value found there afterwards is used as the
                                                            // fraction from A to B.
                                                            comp.ar_EdgeScrPresentInfos[edge].rayIntersectPos =
                                                                rayIntersectPos;
                                                            if (ComputeEdgeRayIntersectInfo((Edge)comp.ar_Edges[edge],
                                                                    scaledX, scaledY))
                                                            {
                                                                var posA = BaseVertex.ComputeWorldPosition(vertA);
                                                                var posB = BaseVertex.ComputeWorldPosition(vertB);

                                                                // Example: a fraction of 0.25 with A at (0,0,0) and
                                                                // B at (4,0,0) gives (1,0,0).
                                                                var intersectPos = posA +
                                                                                   comp.ar_EdgeScrPresentInfos[edge]
                                                                                       .rayIntersectPos *
                                                                                   (posB - posA);

                                                                var distance =
                                                                    Vector3.Dot(intersectPos - vEyePos, vEyeDir);
                                                                if (nearestDistance > distance)
                                                                {
                                                                    nearestDistance = distance;
                                                                    // A nearer edge clears any vertex found so far. Its
                                                                    // two adjacent polygons (index -1 means none) lose
                                                                    // eligibility, so they cannot then hide the edge
                                                                    // that lies on them.
                                                                    nearVert = null;
                                                                    if (comp.ar_EdgeGeometryInfos[edge].polyA > -1)
                                                                        comp.ar_Polys[comp.ar_EdgeGeometryInfos[edge]
                                                                            .polyA].generalFlag1 = false;
                                                                    if (comp.ar_EdgeGeometryInfos[edge].polyB > -1)
                                                                        comp.ar_Polys[comp.ar_EdgeGeometryInfos[edge]
                                                                            .polyB].generalFlag1 = false;
                                                                }
                                                            }
                                                        }
                                                }
                                            }

                                        // The polygon test has two stages: a coarse check against
                                        // the screen rectangle and the reduced-scale region, then
                                        // an exact ray intersection.
                                        foreach (var poly in arTestPolys)
                                        {
                                            var iPoly = (Polygon)comp.ar_Polys[poly];
                                            if (iPoly.generalFlag1)
                                            {
                                                var polyClearlyInView = false;
                                                var rect = comp.ar_PolygonScrPresentInfos[poly].scrRect;
                                                // scrRect is in unscaled screen coordinates, so it
                                                // is tested with scaledX and scaledY rather than x
                                                // and y.
                                                if (rect.Contains((float)scaledX, (float)scaledY))
                                                {
                                                    var scale1 = comp.ar_PolygonRegionInfos[poly].scale;
                                                    var rgn = comp.ar_PolygonRegionInfos[poly].region;
                                                    // The region is in scale times altScale space and x,
                                                    // y are already scaled, so they are multiplied by
                                                    // altScale only. Example: with altScale 0.5, sample
                                                    // (41, 30) is tested at (20.5, 15).
                                                    if (rgn != null && rgn.IsVisible(scale1 * x, scale1 * y))
                                                        polyClearlyInView = true;
                                                }

                                                // A polygon failing the coarse test is ignored at
                                                // this sample: it neither wins nor lowers the depth.
                                                if (polyClearlyInView)
                                                {
                                                    var checkMouseOverPolyPtr = false;
                                                    var rayDistance = float.MaxValue;
                                                    if (Util.GetPolygonRayIntersectInfo(comp, iPoly,
                                                            1.0f, true, (float)scaledX, (float)scaledY, false,
                                                            g_v3PickRayOrigin, g_v3PickRayDirection,
                                                            ref rayDistance,
                                                            out var pIndex0, out var pIndex1, out var pU, out var pV,
                                                            out var intersectionPoint))
                                                    {
                                                        // The returned point is transformed by the component
                                                        // frame's combined matrix, so its depth is measured
                                                        // like the vertex and edge world positions.
                                                        intersectionPoint = Vector3.TransformCoordinate(
                                                            intersectionPoint,
                                                            comp.frame.CombinedTransformationMatrix);
                                                        var distance =
                                                            Vector3.Dot(intersectionPoint - vEyePos, vEyeDir);
                                                        if (nearestDistance > distance)
                                                        {
                                                            nearestDistance = distance;
                                                            checkMouseOverPolyPtr = true;
                                                        }
                                                    }

                                                    // A nearer face clears the vertex found so far. In
                                                    // vertex mode a face never becomes a winner itself.
                                                    if (checkMouseOverPolyPtr)
                                                        nearVert = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (isForEdge)
                                {
                                    // In edge mode vertices are never selected. A vertex hit only
                                    // lowers nearestDistance, so edges behind it lose.
                                    foreach (var vert in arTestVerts)
                                        if (Math.Abs(arScrX[vert] - x) < itemPointSelectAllowance &&
                                            Math.Abs(arScrY[vert] - y) < itemPointSelectAllowance &&
                                            arScrZ[vert] > 0.0f
                                            && arScrZ[vert] < 1.0f
                                           )
                                        {
                                            var distance = Vector3.Dot(
                                                BaseVertex.ComputeWorldPosition(comp.ar_Vertexs[vert])
                                                - vEyePos, vEyeDir);
                                            if (nearestDistance > distance)
                                                nearestDistance = distance;
                                        }

                                    foreach (var edge in arTestEdges)
                                        if (comp.ar_Edges[edge].generalFlag1)
                                        {
                                            var mouseOverPosition = new PointF(x, y);
                                            var startPosition = comp.ar_EdgeScrPresentStartPoint[edge];
                                            var endPosition = comp.ar_EdgeScrPresentEndPoint[edge];
                                            if (comp.ar_EdgeScrPresentInfos[edge].isInView)
                                            {
                                                var vertA = (Vertex)BaseEdge.GetVertA(comp.ar_Edges[edge]);
                                                var vertB = (Vertex)BaseEdge.GetVertB(comp.ar_Edges[edge]);
                                                // As in vertex mode, an edge is skipped when the
                                                // sample is over either endpoint, so samples near a
                                                // vertex never select that vertex's edges.
                                                if ((Math.Abs(arScrX[vertA.vertexIndexInArray] - x) >=
                                                     itemPointSelectAllowance ||
                                                     Math.Abs(arScrY[vertA.vertexIndexInArray] - y) >=
                                                     itemPointSelectAllowance
                                                     || arScrZ[vertA.vertexIndexInArray] <= 0.0f
                                                     || arScrZ[vertA.vertexIndexInArray] >= 1.0f)
                                                    && (Math.Abs(arScrX[vertB.vertexIndexInArray] - x) >=
                                                        itemPointSelectAllowance ||
                                                        Math.Abs(arScrY[vertB.vertexIndexInArray] - y) >=
                                                        itemPointSelectAllowance
                                                        || arScrZ[vertB.vertexIndexInArray] <= 0.0f
                                                        || arScrZ[vertB.vertexIndexInArray] >= 1.0f
                                                    ))
                                                {
                                                    if (My3DUtil.FindMouseOverLinePosition(mouseOverPosition,
                                                            startPosition, endPosition, itemPointSelectAllowance,
                                                            false, out var rayIntersectPos))
                                                    {
                                                        comp.ar_EdgeScrPresentInfos[edge].rayIntersectPos =
                                                            rayIntersectPos;
                                                        if (ComputeEdgeRayIntersectInfo((Edge)comp.ar_Edges[edge],
                                                                scaledX, scaledY))
                                                        {
                                                            var posA = BaseVertex.ComputeWorldPosition(
                                                                (Vertex)BaseEdge.GetVertA(comp.ar_Edges[edge]));
                                                            var posB = BaseVertex.ComputeWorldPosition(
                                                                (Vertex)BaseEdge.GetVertB(comp.ar_Edges[edge]));

                                                            var intersectPos = posA +
                                                                               comp.ar_EdgeScrPresentInfos[edge]
                                                                                   .rayIntersectPos * (posB - posA);

                                                            // Depth of the point where the pick ray meets the
                                                            // edge, computed the same way as in vertex mode.
                                                            var distance = Vector3.Dot(intersectPos - vEyePos, vEyeDir);
                                                            if (nearestDistance > distance)
                                                            {
                                                                // The nearer edge replaces any earlier winner. A
                                                                // hidden edge empties the list but still sets the
                                                                // depth. Its adjacent polygons lose eligibility, so
                                                                // the faces it borders cannot hide it.
                                                                nearestDistance = distance;
                                                                nearEdgeList.Clear();
                                                                if (!BaseEdge.IsHidden(comp.ar_Edges[edge]))
                                                                    nearEdgeList.Add(comp.ar_Edges[edge]);
                                                                if (comp.ar_EdgeGeometryInfos[edge].polyA > -1)
                                                                    comp.ar_Polys[comp.ar_EdgeGeometryInfos[edge].polyA]
                                                                        .generalFlag1 = false;
                                                                if (comp.ar_EdgeGeometryInfos[edge].polyB > -1)
                                                                    comp.ar_Polys[comp.ar_EdgeGeometryInfos[edge].polyB]
                                                                        .generalFlag1 = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    // Polygons are tested only while some edge is held, because in
                                    // this mode a face can only remove a winner, never become one.
                                    // The list is shared across components, so a face of a later
                                    // component can remove an edge held from an earlier one.
                                    if (nearEdgeList.Count > 0)
                                        foreach (var poly in arTestPolys)
                                        {
                                            var iPoly = (Polygon)comp.ar_Polys[poly];
                                            if (iPoly.generalFlag1)
                                            {
                                                var polyClearlyInView = false;
                                                var rect = comp.ar_PolygonScrPresentInfos[poly].scrRect;
                                                if (rect.Contains((float)scaledX, (float)scaledY))
                                                {
                                                    var scale1 = comp.ar_PolygonRegionInfos[poly].scale;
                                                    var rgn = comp.ar_PolygonRegionInfos[poly].region;
                                                    if (rgn != null && rgn.IsVisible(scale1 * x, scale1 * y))
                                                        polyClearlyInView = true;
                                                }

                                                if (polyClearlyInView)
                                                {
                                                    var checkMouseOverPolyPtr = false;
                                                    var rayDistance = float.MaxValue;
                                                    if (Util.GetPolygonRayIntersectInfo(comp, iPoly,
                                                            1.0f, true, (float)scaledX, (float)scaledY, false,
                                                            g_v3PickRayOrigin, g_v3PickRayDirection,
                                                            ref rayDistance,
                                                            out var pIndex0, out var pIndex1, out var pU, out var pV,
                                                            out var intersectionPoint))
                                                    {
                                                        intersectionPoint = Vector3.TransformCoordinate(
                                                            intersectionPoint,
                                                            comp.frame.CombinedTransformationMatrix);
                                                        var distance =
                                                            Vector3.Dot(intersectionPoint - vEyePos, vEyeDir);
                                                        if (nearestDistance > distance)
                                                        {
                                                            nearestDistance = distance;
                                                            checkMouseOverPolyPtr = true;
                                                        }
                                                    }

                                                    if (checkMouseOverPolyPtr)
                                                        nearEdgeList.Clear();
                                                }
                                            }
                                        }
                                }
                                else
                                {
                                    // In polygon mode vertices and edges never win; a hit only
                                    // lowers nearestDistance, so faces behind them lose. Edges
                                    // here are not skipped near their endpoints and do not change
                                    // polygon eligibility.
                                    foreach (var vert in arTestVerts)
                                        if (Math.Abs(arScrX[vert] - x) < itemPointSelectAllowance &&
                                            Math.Abs(arScrY[vert] - y) < itemPointSelectAllowance &&
                                            arScrZ[vert] > 0.0f
                                            && arScrZ[vert] < 1.0f
                                           )
                                        {
                                            var distance = Vector3.Dot(
                                                BaseVertex.ComputeWorldPosition(comp.ar_Vertexs[vert])
                                                - vEyePos, vEyeDir);
                                            if (nearestDistance > distance)
                                                nearestDistance = distance;
                                        }

                                    foreach (var edge in arTestEdges)
                                        if (comp.ar_Edges[edge].generalFlag1)
                                        {
                                            var mouseOverPosition = new PointF(x, y);
                                            var startPosition = comp.ar_EdgeScrPresentStartPoint[edge];
                                            var endPosition = comp.ar_EdgeScrPresentEndPoint[edge];
                                            // In polygon mode the edge test is a single condition:
                                            // the edge is in view and the 2D line hit succeeds.
                                            if (comp.ar_EdgeScrPresentInfos[edge].isInView &&
                                                My3DUtil.FindMouseOverLinePosition(mouseOverPosition,
                                                    startPosition, endPosition,
                                                    itemPointSelectAllowance, false,
                                                    out var rayIntersectPos))
                                            {
                                                comp.ar_EdgeScrPresentInfos[edge].rayIntersectPos = rayIntersectPos;
                                                if (ComputeEdgeRayIntersectInfo((Edge)comp.ar_Edges[edge],
                                                        scaledX, scaledY))
                                                {
                                                    var posA = BaseVertex.ComputeWorldPosition(
                                                        (Vertex)BaseEdge.GetVertA(comp.ar_Edges[edge]));
                                                    var posB = BaseVertex.ComputeWorldPosition(
                                                        (Vertex)BaseEdge.GetVertB(comp.ar_Edges[edge]));

                                                    var intersectPos = posA +
                                                                       comp.ar_EdgeScrPresentInfos[edge]
                                                                           .rayIntersectPos * (posB - posA);

                                                    var distance = Vector3.Dot(intersectPos - vEyePos, vEyeDir);
                                                    if (nearestDistance > distance)
                                                        nearestDistance = distance;
                                                }
                                            }
                                        }

                                    // No step in this mode clears polygon eligibility, so every
                                    // candidate polygon that passes the coarse check is
                                    // ray-tested.
                                    foreach (var poly in arTestPolys)
                                    {
                                        var iPoly = (Polygon)comp.ar_Polys[poly];
                                        if (iPoly.generalFlag1)
                                        {
                                            var polyClearlyInView = false;
                                            var rect = comp.ar_PolygonScrPresentInfos[poly].scrRect;
                                            if (rect.Contains((float)scaledX, (float)scaledY))
                                            {
                                                var scale1 = comp.ar_PolygonRegionInfos[poly].scale;
                                                var rgn = comp.ar_PolygonRegionInfos[poly].region;
                                                if (rgn != null && rgn.IsVisible(scale1 * x, scale1 * y))
                                                    polyClearlyInView = true;
                                            }

                                            if (polyClearlyInView)
                                            {
                                                var checkMouseOverPolyPtr = false;
                                                var rayDistance = float.MaxValue;
                                                if (Util.GetPolygonRayIntersectInfo(comp, iPoly,
                                                        1.0f, true, (float)scaledX, (float)scaledY, false,
                                                        g_v3PickRayOrigin, g_v3PickRayDirection,
                                                        ref rayDistance,
                                                        out var pIndex0, out var pIndex1, out var pU, out var pV,
                                                        out var intersectionPoint))
                                                {
                                                    intersectionPoint = Vector3.TransformCoordinate(intersectionPoint,
                                                        comp.frame.CombinedTransformationMatrix);
                                                    var distance = Vector3.Dot(intersectionPoint - vEyePos, vEyeDir);

                                                    // Only a hit nearer than every vertex, edge and face
                                                    // seen so far at this sample counts.
                                                    if (nearestDistance > distance)
                                                    {
                                                        nearestDistance = distance;
                                                        checkMouseOverPolyPtr = true;
                                                    }
                                                }

                                                // The nearer polygon replaces any earlier winner,
                                                // from this component or an earlier one.
                                                if (checkMouseOverPolyPtr)
                                                {
                                                    nearCharacterList.Clear();
                                                    nearCharacterList.Add(iPoly);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Winners are marked only if they are not hidden. Marks accumulate over
                        // samples and are never cleared in this pass, so an item survives if it is
                        // front-most at any sample.
                        foreach (Polygon poly in nearCharacterList)
                            if (!poly.hidden)
                                poly.generalFlag = true;
                        foreach (Edge edge in nearEdgeList)
                            if (!BaseEdge.IsHidden(edge))
                                edge.generalFlag = true;
                        if (nearVert != null)
                            if (!BaseVertex.IsHidden(nearVert))
                                nearVert.generalFlag = true;
                    }
                }
            }
        }

        // Multi-window filtering: generalFlag2 marks which candidates of the active kind also
        // appear in the other window's item lists.
        var isMultiGraphicWindow = rArCharactersWindow != null;
        if (isMultiGraphicWindow)
        {
            // Candidates must be cleared first because generalFlag2 is only ever set to true
            // below; otherwise marks left from an earlier call would let items through.
            for (var k = 0; k < rArCharacters.Count; k++)
            {
                var character = (CharacterHolder)rArCharacters[k];
                var arComponents = (ArrayList)rArComponents[k];
                var arPolys = (ArrayList)rArPolys[k];
                var arEdges = (ArrayList)rArEdges[k];
                var arVerts = (ArrayList)rArVerts[k];
                for (var j = 0; j < arComponents.Count; j++)
                {
                    var comp = (Component)arComponents[j];

                    if (isForVertex)
                    {
                        foreach (Vertex vert in (ArrayList)arVerts[j])
                            vert.generalFlag2 = false;
                    }
                    else if (isForEdge)
                    {
                        foreach (Edge edge in (ArrayList)arEdges[j])
                            edge.generalFlag2 = false;
                    }
                    else
                    {
                        foreach (Polygon poly in (ArrayList)arPolys[j])
                            poly.generalFlag2 = false;
                    }
                }
            }

            // rArComponentsWindow and rArItemsWindow are indexed like rArCharactersWindow:
            // character k, component j, then that component's items of the active kind.
            for (var k = 0; k < rArCharactersWindow.Count; k++)
            {
                var character = (CharacterHolder)rArCharactersWindow[k];
                var arComponents = (ArrayList)rArComponentsWindow[k];
                if (isForVertex)
                {
                    var arItems = (ArrayList)rArItemsWindow[k];
                    for (var j = 0; j < arComponents.Count; j++)
                    {
                        var comp = (Component)arComponents[j];
                        foreach (Vertex vert in (ArrayList)arItems[j])
                            vert.generalFlag2 = true;
                    }
                }
                else if (isForEdge)
                {
                    var arItems = (ArrayList)rArItemsWindow[k];
                    for (var j = 0; j < arComponents.Count; j++)
                    {
                        var comp = (Component)arComponents[j];
                        foreach (Edge edge in (ArrayList)arItems[j])
                            edge.generalFlag2 = true;
                    }
                }
                else
                {
                    var arItems = (ArrayList)rArItemsWindow[k];
                    for (var j = 0; j < arComponents.Count; j++)
                    {
                        var comp = (Component)arComponents[j];
                        foreach (Polygon poly in (ArrayList)arItems[j])
                            poly.generalFlag2 = true;
                    }
                }
            }
        }

        // Third pass: rebuild the lists and release the temporary data. Every character is kept,
        // even with no remaining components, so the outer lists keep one entry per input character
        // in the same order.
        var newCharacters = new ArrayList();
        var newComponents = new ArrayList();
        var newPolys = new ArrayList();
        var newEdges = new ArrayList();
        var newVerts = new ArrayList();
        for (var k = 0; k < rArCharacters.Count; k++)
        {
            var character = (CharacterHolder)rArCharacters[k];
            var arComponents = (ArrayList)rArComponents[k];
            var arPolys = (ArrayList)rArPolys[k];
            var arEdges = (ArrayList)rArEdges[k];
            var arVerts = (ArrayList)rArVerts[k];
            var arFilteredComponents = new ArrayList();
            var arFilteredPolys = new ArrayList();
            var arFilteredEdges = new ArrayList();
            var arFilteredVerts = new ArrayList();
            for (var j = 0; j < arComponents.Count; j++)
            {
                var comp = (Component)arComponents[j];

                // Only the list for the active mode is filled; the other two per-character lists
                // stay empty. A component is kept only if at least one of its items survives.
                // Example: if only v2 of v1, v2, v3 carries the marks, the component is kept with
                // the list [v2].
                if (isForVertex)
                {
                    var arVert = (ArrayList)arVerts[j];
                    var arFilteredVert = new ArrayList();
                    foreach (Vertex vert in arVert)
                    {
                        // An item survives if the sampling pass marked it and, in multi-window
                        // mode, it is also present in the other window.
                        if (vert.generalFlag && (!isMultiGraphicWindow || vert.generalFlag2))
                            arFilteredVert.Add(vert);
                    }

                    if (arFilteredVert.Count > 0)
                    {
                        arFilteredComponents.Add(comp);
                        arFilteredVerts.Add(arFilteredVert);
                    }
                }
                else if (isForEdge)
                {
                    var arEdge = (ArrayList)arEdges[j];
                    var arFilteredEdge = new ArrayList();
                    foreach (Edge edge in arEdge)
                    {
                        if (edge.generalFlag && (!isMultiGraphicWindow || edge.generalFlag2))
                            arFilteredEdge.Add(edge);
                    }

                    if (arFilteredEdge.Count > 0)
                    {
                        arFilteredComponents.Add(comp);
                        arFilteredEdges.Add(arFilteredEdge);
                    }
                }
                else
                {
                    var arPoly = (ArrayList)arPolys[j];
                    var arFilteredPoly = new ArrayList();
                    foreach (Polygon poly in arPoly)
                    {
                        if (poly.generalFlag && (!isMultiGraphicWindow || poly.generalFlag2))
                            arFilteredPoly.Add(poly);
                    }

                    if (arFilteredPoly.Count > 0)
                    {
                        arFilteredComponents.Add(comp);
                        arFilteredPolys.Add(arFilteredPoly);
                    }
                }

                // The scaled arrays were built for this call only. Setting them to null and
                // disposing each polygon region releases what the first pass created, component by
                // component.
                comp.ar_VertexScrPresentInfosScrX = null;
                comp.ar_VertexScrPresentInfosScrY = null;
                comp.ar_VertexScrPresentInfosScrZ = null;
                comp.ar_ISOVertexScrPresentInfosScrX = null;
                comp.ar_ISOVertexScrPresentInfosScrY = null;
                comp.ar_ISOVertexScrPresentInfosScrZ = null;
                comp.ar_EdgeScrPresentStartPoint = null;
                comp.ar_EdgeScrPresentEndPoint = null;
                // Loops over every polygon. Entries that got no region in the first pass are
                // skipped by the null check.
                for (var j0 = 0; j0 < comp.ar_Polys.Length; j0++)
                    if (comp.ar_PolygonRegionInfos[j0].region != null)
                        comp.ar_PolygonRegionInfos[j0].region.Dispose();
                comp.ar_PolygonRegionInfos = null;
            }

            // Index k of each new list belongs to the same character, keeping the outer lists
            // aligned.
            newCharacters.Add(character);
            newComponents.Add(arFilteredComponents);
            newVerts.Add(arFilteredVerts);
            newEdges.Add(arFilteredEdges);
            newPolys.Add(arFilteredPolys);
        }

        // The ref parameters now point at the new lists. The original lists are not changed; only
        // the items' flag fields and the edges' stored rayIntersectPos were written.
        rArCharacters = newCharacters;
        rArComponents = newComponents;
        rArVerts = newVerts;
        rArEdges = newEdges;
        rArPolys = newPolys;

        // Releases the back-buffer region built at the start.
        regionFrame.Dispose();
    }
}
