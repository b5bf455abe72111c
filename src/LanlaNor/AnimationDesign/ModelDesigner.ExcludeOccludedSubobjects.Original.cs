/*
 * Narrows a selection of character-component vertices, edges or polygons to those not hidden
 * behind nearer geometry inside the selection region. The selection region and each component's
 * cached screen coordinates are scaled by the factor from GroupExcludeOccludedPolygons. The scaled
 * screen is then sampled point by point, a world ray is cast per sample, and the nearest vertex,
 * edge or face by view depth is kept. Three flags on the items carry state between passes:
 * generalFlag marks survivors, generalFlag1 marks what may still be hit at the current sample, and
 * generalFlag2 marks membership in the optional window lists. Finally the ref lists are rebuilt
 * from the survivors, and the per-component scratch arrays and regions are released.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Xml.Serialization;
using SlimDX;
using SlimDX.Direct3D9;
using System.Web.Services;


namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
        /// <summary>
        /// Filters the nested candidate lists in place. rArComponents, rArPolys, rArEdges and
        /// rArVerts are indexed first by character and then by component, so rArVerts[i][j] holds
        /// the vertices of component j of character i. isForVertex takes precedence over isForEdge;
        /// with both false, polygons are filtered. When rArCharactersWindow is non-null, survivors
        /// must also appear in the matching window lists. Only the list of the active kind is
        /// filled in the result; the other two come back as empty per-character lists.
        /// </summary>
        private void ExcludeOccludedSubobjects_Original(
            ref ArrayList rArCharacters,
            ref ArrayList rArComponents,
            ref ArrayList rArPolys,
            ref ArrayList rArEdges,
            ref ArrayList rArVerts, 
            Region region, 
            RectangleF boundingRectF,
            bool isForVertex, bool isForEdge,
            ArrayList rArCharactersWindow,
            ArrayList rArComponentsWindow,
            ArrayList rArItemsWindow)
        {
            // Selects which of the four cached screen coordinate sets, numbered 0 to 3, is read
            // below; any value other than 1, 2 or 3 falls back to set 0.
            int presentTargetIndex = graphicWindow.SelectedPresentTargetIndex;

            // used to help select vertexes and edges
            Vector3 eyePt = graphicWindow.selectedPresentTarget.vEyePt;
            // Not normalised, so every depth below is the distance along the view direction
            // multiplied by this vector's length. Every depth uses the same vector, so comparisons
            // stay consistent. With the eye at (0,0,0) and the look-at point at (0,0,10), a point
            // at (1,2,5) gets depth 50 and a point at (0,0,3) gets 30, which counts as nearer.
            Vector3 viewVector = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;

            int windowWidth = graphicWindow.selectedPresentTarget.backBufferWidth;
            int windowHeight = graphicWindow.selectedPresentTarget.backBufferHeight;
            Region windowRegion = My3DUtil.BuildRegionFromPoints(
                new PointF[] { 
                    new PointF(0, 0), 
                    new PointF(windowWidth, 0), 
                    new PointF(windowWidth, windowHeight), 
                    new PointF(0, windowHeight),
                    new PointF(0, 0)});

            // Filled by GroupExcludeOccludedPolygons. arRectF lists sample rectangles in scaled
            // screen space, and element i of every other list below belongs to rectangle i.
            ArrayList arRectF;
            ArrayList arCharawtersOfRegion;
            ArrayList arComponentsOfRegion;
            // Per rectangle, per character, per component: an int[] of indices into the
            // component's ar_Polys, ar_Edges, ar_Vertexs or ar_ISOVertexs respectively. Only the
            // ISO entry is checked for null before use.
            ArrayList arSubElementsPolyIDsOfRegion;
            ArrayList arSubElementsEdgeIDsOfRegion;
            ArrayList arSubElementsVertIDsOfRegion;
            ArrayList arSubElementsISOVertIDsOfRegion;
            // Factor from screen pixels to the scaled space the sampling runs in. The code below
            // both multiplies and divides by it, so it must be non-zero.
            float scale;
            // Must run before the flag resets and coordinate scaling below, because it supplies
            // scale and the rectangles the sampling pass walks.
            GroupExcludeOccludedPolygons(rArCharacters, rArComponents, rArPolys, rArEdges, rArVerts, region, boundingRectF,
                out arRectF, out arCharawtersOfRegion, out arComponentsOfRegion, 
                out arSubElementsPolyIDsOfRegion, out arSubElementsEdgeIDsOfRegion, out arSubElementsVertIDsOfRegion,
                out arSubElementsISOVertIDsOfRegion,
                out scale);

            // Uniform scale matrix with no translation, so a point (x, y) maps to (scale*x,
            // scale*y); with scale 2, a point at (10, 5) becomes (20, 10).
            System.Drawing.Drawing2D.Matrix mt = new System.Drawing.Drawing2D.Matrix(scale, 0, 0, scale, 0, 0);
            // Transforms the caller's Region object in place, so the selection region is still
            // scaled after this method returns.
            region.Transform(mt);
            // Preparation pass over every candidate component. It clears the survivor flags and
            // caches scaled screen geometry, which the sampling pass then reads at every sample
            // without rescaling.
            for (int i = 0; i < rArCharacters.Count; i++)
            {
                CharacterHolder character = (CharacterHolder)rArCharacters[i];
                ArrayList arComponentInCharacter = (ArrayList)rArComponents[i];
                ArrayList arPolyInComponent = (ArrayList)rArPolys[i];
                ArrayList arEdgeInComponent = (ArrayList)rArEdges[i];
                ArrayList arVertInComponent = (ArrayList)rArVerts[i];

                for (int j = 0; j < arComponentInCharacter.Count; j++)
                {
                    Component cpnt = (Component)arComponentInCharacter[j];
                    foreach (Vertex vertex in (ArrayList)arVertInComponent[j])
                    {
                        // generalFlag is the survivor mark. It must start false because the
                        // sampling pass only ever sets it to true, at any sample where the item is
                        // nearest.
                        vertex.generalFlag = false;
                    }
                    // Picks the X array for the active target; the Y, Z and the three ISO blocks
                    // below repeat the same choice for their arrays.
                    float[] scrX = cpnt.ar_VertexScrPresentInfosScrX0;
                    if (presentTargetIndex == 1)
                    {
                        scrX = cpnt.ar_VertexScrPresentInfosScrX1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        scrX = cpnt.ar_VertexScrPresentInfosScrX2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        scrX = cpnt.ar_VertexScrPresentInfosScrX3;
                    }
                    float[] scrY = cpnt.ar_VertexScrPresentInfosScrY0;
                    if (presentTargetIndex == 1)
                    {
                        scrY = cpnt.ar_VertexScrPresentInfosScrY1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        scrY = cpnt.ar_VertexScrPresentInfosScrY2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        scrY = cpnt.ar_VertexScrPresentInfosScrY3;
                    }
                    float[] scrZ = cpnt.ar_VertexScrPresentInfosScrZ0;
                    if (presentTargetIndex == 1)
                    {
                        scrZ = cpnt.ar_VertexScrPresentInfosScrZ1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        scrZ = cpnt.ar_VertexScrPresentInfosScrZ2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        scrZ = cpnt.ar_VertexScrPresentInfosScrZ3;
                    }
                    float[] ISOscrX = cpnt.ar_ISOVertexScrPresentInfosScrX0;
                    if (presentTargetIndex == 1)
                    {
                        ISOscrX = cpnt.ar_ISOVertexScrPresentInfosScrX1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        ISOscrX = cpnt.ar_ISOVertexScrPresentInfosScrX2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        ISOscrX = cpnt.ar_ISOVertexScrPresentInfosScrX3;
                    }
                    float[] ISOscrY = cpnt.ar_ISOVertexScrPresentInfosScrY0;
                    if (presentTargetIndex == 1)
                    {
                        ISOscrY = cpnt.ar_ISOVertexScrPresentInfosScrY1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        ISOscrY = cpnt.ar_ISOVertexScrPresentInfosScrY2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        ISOscrY = cpnt.ar_ISOVertexScrPresentInfosScrY3;
                    }
                    float[] ISOscrZ = cpnt.ar_ISOVertexScrPresentInfosScrZ0;
                    if (presentTargetIndex == 1)
                    {
                        ISOscrZ = cpnt.ar_ISOVertexScrPresentInfosScrZ1;
                    }
                    else if (presentTargetIndex == 2)
                    {
                        ISOscrZ = cpnt.ar_ISOVertexScrPresentInfosScrZ2;
                    }
                    else if (presentTargetIndex == 3)
                    {
                        ISOscrZ = cpnt.ar_ISOVertexScrPresentInfosScrZ3;
                    }

                    // Scaled copies go into the component's unnumbered fields, which the sampling
                    // pass reads and the final pass sets back to null; with scale 2, a cached X of
                    // 120.5 becomes 241.
                    cpnt.ar_VertexScrPresentInfosScrX = new float[scrX.Length];
                    for (int k = 0; k < cpnt.ar_VertexScrPresentInfosScrX.Length; k++)
                    {
                        cpnt.ar_VertexScrPresentInfosScrX[k] = scale * scrX[k];
                    }
                    cpnt.ar_VertexScrPresentInfosScrY = new float[scrY.Length];
                    for (int k = 0; k < cpnt.ar_VertexScrPresentInfosScrY.Length; k++)
                    {
                        cpnt.ar_VertexScrPresentInfosScrY[k] = scale * scrY[k];
                    }
                    cpnt.ar_VertexScrPresentInfosScrZ = new float[scrZ.Length];
                    for (int k = 0; k < cpnt.ar_VertexScrPresentInfosScrZ.Length; k++)
                    {
                        cpnt.ar_VertexScrPresentInfosScrZ[k] = scale * scrZ[k];
                    }
                    cpnt.ar_ISOVertexScrPresentInfosScrX = new float[ISOscrX.Length];
                    for (int k = 0; k < cpnt.ar_ISOVertexScrPresentInfosScrX.Length; k++)
                    {
                        cpnt.ar_ISOVertexScrPresentInfosScrX[k] = scale * ISOscrX[k];
                    }
                    cpnt.ar_ISOVertexScrPresentInfosScrY = new float[ISOscrY.Length];
                    for (int k = 0; k < cpnt.ar_ISOVertexScrPresentInfosScrY.Length; k++)
                    {
                        cpnt.ar_ISOVertexScrPresentInfosScrY[k] = scale * ISOscrY[k];
                    }
                    cpnt.ar_ISOVertexScrPresentInfosScrZ = new float[ISOscrZ.Length];
                    for (int k = 0; k < cpnt.ar_ISOVertexScrPresentInfosScrZ.Length; k++)
                    {
                        cpnt.ar_ISOVertexScrPresentInfosScrZ[k] = scale * ISOscrZ[k];
                    }

                    // Edge survivor flags are cleared here for the same reason as the vertex
                    // flags.
                    foreach (Edge edge in (ArrayList)arEdgeInComponent[j])
                    {
                        edge.generalFlag = false;
                    }
                    // Start and end arrays are sized by ar_Edges, so ar_EdgeScrPresentInfos needs
                    // at least that many entries. Each endpoint is the cached screen point times
                    // scale, matching the scaled sample coordinates used in the line hit test.
                    cpnt.ar_EdgeScrPresentStartPoint = new PointF[cpnt.ar_Edges.Length];
                    for (int k = 0; k < cpnt.ar_EdgeScrPresentStartPoint.Length; k++)
                    {
                        cpnt.ar_EdgeScrPresentStartPoint[k] = new PointF(
                            scale * cpnt.ar_EdgeScrPresentInfos[k].scrPtA.X,
                            scale * cpnt.ar_EdgeScrPresentInfos[k].scrPtA.Y);
                    }
                    cpnt.ar_EdgeScrPresentEndPoint = new PointF[cpnt.ar_Edges.Length];
                    for (int k = 0; k < cpnt.ar_EdgeScrPresentEndPoint.Length; k++)
                    {
                        cpnt.ar_EdgeScrPresentEndPoint[k] = new PointF(
                            scale * cpnt.ar_EdgeScrPresentInfos[k].scrPtB.X,
                            scale * cpnt.ar_EdgeScrPresentInfos[k].scrPtB.Y);
                    }

                    // One entry per polygon of the component, indexed by polyIndexInArray. Only
                    // entries for polygons in the candidate list are filled below, and the hit
                    // tests skip an entry whose region is null.
                    cpnt.ar_PolygonRegionInfos = new PolygonRegionInfo[cpnt.ar_Polys.Length];
                    foreach (Polygon poly in (ArrayList)arPolyInComponent[j])
                    {
                        // Clears the polygon survivor flag, as for vertices and edges.
                        poly.generalFlag = false;
                        RectangleF polyScrRect = cpnt.ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect;
                        float polyScale = 1;
                        // Caps the region built for a polygon at about 100 by 100 screen pixels of
                        // area: larger polygons get polyScale = sqrt(10000 / area). A 400 by 100
                        // rectangle has area 40000, so polyScale is sqrt(0.25) = 0.5 and the
                        // region is built at half size.
                        float scaleLimit = 100;
                        if (polyScrRect.Width * polyScrRect.Height > scaleLimit * scaleLimit)
                        {
                            polyScale = (float)Math.Sqrt((scaleLimit * scaleLimit) / (polyScrRect.Width * polyScrRect.Height));
                        }
                        Region rgn;
                        // Builds the polygon outline region at polyScale; polyScrRect is
                        // overwritten as an out value. The region is then scaled by scale as well,
                        // so it lives in polyScale*scale space, and hit tests must multiply the
                        // already scaled sample by polyScale.
                        cpnt.GetPolygonRegion(poly, null, false, polyScale, out polyScrRect, out rgn);
                        rgn.Transform(mt);
                        // Storing polyScale beside the region lets each hit test map a sample into
                        // the region's space. A point at screen x 300 with scale 2 and polyScale
                        // 0.5 is tested at 0.5 * 600 = 300.
                        cpnt.ar_PolygonRegionInfos[poly.polyIndexInArray].scale = polyScale;
                        cpnt.ar_PolygonRegionInfos[poly.polyIndexInArray].region = rgn;
                    }
                }
            }

            // Out targets reused for the world-space ray of each sample.
            Vector3 intersectPt = new Vector3();
            Vector3 intersectDir = new Vector3();
            // Sampling pass. For one rectangle at a time, every point of its filterRectSize by
            // filterRectSize grid is tested against all characters grouped with that rectangle.
            for (int i = 0; i < arRectF.Count; i++)
            {
                RectangleF rectF = (RectangleF)arRectF[i];
                ArrayList arCharacters = (ArrayList)arCharawtersOfRegion[i];
                ArrayList arComponents = (ArrayList)arComponentsOfRegion[i];
                ArrayList arPolygonIDArrays = (ArrayList)arSubElementsPolyIDsOfRegion[i];
                ArrayList arEdgeIDArrays = (ArrayList)arSubElementsEdgeIDsOfRegion[i];
                ArrayList arVertexIDArrays = (ArrayList)arSubElementsVertIDsOfRegion[i];
                ArrayList arISOVertexIDArrays = (ArrayList)arSubElementsISOVertIDsOfRegion[i];
                // A rectangle with no grouped characters has nothing to test.
                if (arCharacters.Count == 0)
                {
                    continue;
                }

                // Only samples inside both the rectangle and the scaled selection region count, so
                // this region is their intersection. It is disposed once the rectangle's grid is
                // done.
                Region regionF = new Region(rectF);
                regionF.Intersect(region);

                // The grid steps one unit in scaled space, which is 1/scale of a screen pixel;
                // with scale 2, samples are half a pixel apart.
                for (int j = 0; j < filterRectSize; j++)
                {
                    for (int k = 0; k < filterRectSize; k++)
                    {
                        float scrPX = rectF.Location.X + j;
                        float scrPY = rectF.Location.Y + k;

                        // Converts back to screen pixels for the cursor ray, the polygon screen
                        // rectangles, and the edge and polygon ray tests, which all work unscaled.
                        float screenPX = scrPX / scale;
                        float screenPY = scrPY / scale;

                        // The ray is computed before the region test, so intersectPt and
                        // intersectDir are current whenever the face tests below read them.
                        graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(screenPX, screenPY, out intersectPt, out intersectDir);
                        // Everything inside resolves the single nearest item under this sample.
                        // minZValue starts at float.MaxValue so any finite depth beats it, and
                        // both candidate lists are new for each sample.
                        if (regionF.IsVisible(scrPX, scrPY))
                        {
                            ArrayList arPolyArraysToRequestFaceRegionClipping = new ArrayList();
                            ArrayList arEdgeArraysToRequestClipping = new ArrayList();
                            Vertex minVert = null;
                            float minZValue = float.MaxValue;
                            // Characters, components and their index arrays are walked in
                            // parallel: element p1 of each list belongs to the same character, and
                            // element r to the same component.
                            for (int p1 = 0; p1 < arCharacters.Count; p1++)
                            {
                                ArrayList arComponetInCharacter = (ArrayList)arComponents[p1];
                                ArrayList arPolyIndexInCharacter = (ArrayList)arPolygonIDArrays[p1];
                                ArrayList arEdgeIndexInCharacter = (ArrayList)arEdgeIDArrays[p1];
                                ArrayList arVertexIndexInCharacter = (ArrayList)arVertexIDArrays[p1];
                                ArrayList arISOVertexIndexInCharacter = (ArrayList)arISOVertexIDArrays[p1];

                                for (int r = 0; r < arComponetInCharacter.Count; r++)
                                {
                                    Component cpnt = (Component)arComponetInCharacter[r];
                                    int[] arPolyIndex = (int[])arPolyIndexInCharacter[r];
                                    int[] arEdgeIndex = (int[])arEdgeIndexInCharacter[r];
                                    int[] arVertexIndexs = (int[])arVertexIndexInCharacter[r];
                                    int[] arISOVertexIndexs = (int[])arISOVertexIndexInCharacter[r];
                                    // Marks this component's candidate polygons and edges as
                                    // testable at this sample. Later steps clear generalFlag1 on
                                    // items touching a nearer vertex or edge, so those items are
                                    // not counted as occluding it.
                                    for (int t = 0; t < arPolyIndex.Length; t++)
                                    {
                                        cpnt.ar_Polys[arPolyIndex[t]].generalFlag1 = true;
                                    }
                                    for (int t = 0; t < arEdgeIndex.Length; t++)
                                    {
                                        cpnt.ar_Edges[arEdgeIndex[t]].generalFlag1 = true;
                                    }

                                    // Scaled copies made in the preparation pass.
                                    float[] scrX = cpnt.ar_VertexScrPresentInfosScrX;
                                    float[] scrY = cpnt.ar_VertexScrPresentInfosScrY;
                                    float[] scrZ = cpnt.ar_VertexScrPresentInfosScrZ;
                                    // Vertex mode: the nearest vertex is kept unless an edge or
                                    // face of this or a later component is found nearer.
                                    if (isForVertex)
                                    {
                                        float[] ISOscrX = cpnt.ar_ISOVertexScrPresentInfosScrX;
                                        float[] ISOscrY = cpnt.ar_ISOVertexScrPresentInfosScrY;
                                        float[] ISOscrZ = cpnt.ar_ISOVertexScrPresentInfosScrZ;
                                        for (int t = 0; t < arVertexIndexs.Length; t++)
                                        {
                                            int index = arVertexIndexs[t];
                                            // A vertex is hit when its scaled screen position lies
                                            // within itemPointSelectAllowance on both axes and its
                                            // screen depth lies strictly between 0 and 1, the
                                            // Direct3D depth range. The allowance is in scaled
                                            // units, so with allowance 4 and scale 2 it spans 2
                                            // screen pixels either side.
                                            if (Math.Abs(scrX[index] - scrPX) < itemPointSelectAllowance &&
                                                Math.Abs(scrY[index] - scrPY) < itemPointSelectAllowance &&
                                                scrZ[index] > 0.0f && scrZ[index] < 1.0f)
                                            {
                                                // Depth uses the vertex world position rather than
                                                // screen Z, so it can be compared with edge and
                                                // surface depths computed the same way.
                                                float zValue = Vector3.Dot(BaseVertex.ComputeWorldPosition(cpnt.ar_Vertexs[index]) - eyePt, viewVector);
                                                if (minZValue > zValue)
                                                {
                                                    minZValue = zValue;
                                                    // A hidden vertex still takes the depth, so it
                                                    // blocks farther items, but it is not kept itself.
                                                    minVert = BaseVertex.IsHidden(cpnt.ar_Vertexs[index]) == false ? (Vertex)cpnt.ar_Vertexs[index] : null;
                                                    // The vertex's edges and smooth-group polygons are
                                                    // removed from the occluder tests, so the faces and
                                                    // edges meeting at the vertex do not hide it.
                                                    foreach (Edge edge in BaseVertex.GetEdgeArray(cpnt.ar_Vertexs[index]))
                                                    {
                                                        edge.generalFlag1 = false;
                                                    }
                                                    foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(cpnt.ar_Vertexs[index]))
                                                    {
                                                        poly.generalFlag1 = false;
                                                    }
                                                }
                                            }
                                        }

                                        // ISO vertices are optional per component. They compete
                                        // for depth like ordinary vertices but clear no occluder
                                        // flags.
                                        if (arISOVertexIndexs != null)
                                        {
                                            for (int t = 0; t < arISOVertexIndexs.Length; t++)
                                            {
                                                int index = arISOVertexIndexs[t];
                                                if (Math.Abs(ISOscrX[index] - scrPX) < itemPointSelectAllowance &&
                                                Math.Abs(ISOscrY[index] - scrPY) < itemPointSelectAllowance &&
                                                ISOscrZ[index] > 0.0f && ISOscrZ[index] < 1.0f)
                                                {
                                                    float zValue = Vector3.Dot(BaseVertex.ComputeWorldPosition(cpnt.ar_ISOVertexs[index]) - eyePt, viewVector);
                                                    if (minZValue > zValue)
                                                    {
                                                        minZValue = zValue;
                                                        minVert = BaseVertex.IsHidden(cpnt.ar_ISOVertexs[index]) == false ? (Vertex)cpnt.ar_ISOVertexs[index] : null;
                                                    }
                                                }
                                            }
                                        }

                                        // Occluder tests always run, because a nearer edge or face
                                        // must also set the depth that vertices of later components
                                        // have to beat.
                                        {
                                            // An edge still flagged is hit when it is in view and
                                            // the sample lies within itemPointSelectAllowance of
                                            // its scaled screen segment; position is where along
                                            // the segment the sample falls.
                                            foreach (int index in arEdgeIndex)
                                            {
                                                if (cpnt.ar_Edges[index].generalFlag1)
                                                {
                                                    PointF scrPoint = new PointF(scrPX, scrPY);
                                                    PointF ptStart = cpnt.ar_EdgeScrPresentStartPoint[index];
                                                    PointF ptEnd = cpnt.ar_EdgeScrPresentEndPoint[index];
                                                    float position;
                                                    if (cpnt.ar_EdgeScrPresentInfos[index].isInView &&
                                                        My3DUtil.FindMouseOverLinePosition(scrPoint, ptStart, ptEnd,
                                                            itemPointSelectAllowance, false, out position))
                                                    {
                                                        // Stored before ComputeEdgeRayIntersectInfo runs and
                                                        // read back from the same field afterwards. That
                                                        // call therefore sees the screen position, and
                                                        // whatever value it leaves there is used for the
                                                        // depth.
                                                        cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos = position;
                                                        if (ComputeEdgeRayIntersectInfo((Edge)cpnt.ar_Edges[index], screenPX, screenPY))
                                                        {
                                                            // Interpolates the world point on the edge at
                                                            // rayIntersectPos: with A at (0,0,0), B at (4,0,0)
                                                            // and a position of 0.25, the point is (1,0,0).
                                                            Vector3 point_a = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertA(cpnt.ar_Edges[index]));
                                                            Vector3 point_b = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertB(cpnt.ar_Edges[index]));
                                                            float edgeZValue = Vector3.Dot(
                                                                point_a + cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos * (point_b - point_a)
                                                                - eyePt,
                                                                viewVector);
                                                            if (minZValue > edgeZValue)
                                                            {
                                                                // A nearer edge hides any vertex found so far. The
                                                                // polygons on either side are then removed from the
                                                                // face test so they do not compete with the edge
                                                                // lying on them; polyA or polyB of -1 means no
                                                                // polygon on that side.
                                                                minZValue = edgeZValue;
                                                                minVert = null;
                                                                if (cpnt.ar_EdgeGeometryInfos[index].polyA > -1)
                                                                {
                                                                    cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyA].generalFlag1 = false;
                                                                }
                                                                if (cpnt.ar_EdgeGeometryInfos[index].polyB > -1)
                                                                {
                                                                    cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyB].generalFlag1 = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Face test in order of cost: first the unscaled
                                            // screen rectangle, then the region in polyScale*scale
                                            // space, and only then the ray intersection.
                                            foreach (int index in arPolyIndex)
                                            {
                                                Polygon poly = (Polygon)cpnt.ar_Polys[index];
                                                if (poly.generalFlag1)
                                                {
                                                    bool rectContainsPoint = false;
                                                    RectangleF scrPolyRectF = cpnt.ar_PolygonScrPresentInfos[index].scrRect;
                                                    if (scrPolyRectF.Contains(screenPX, screenPY))
                                                    {
                                                        float polyScale = cpnt.ar_PolygonRegionInfos[index].scale;
                                                        Region polyRgn = cpnt.ar_PolygonRegionInfos[index].region;
                                                        if (polyRgn != null && polyRgn.IsVisible(polyScale * scrPX, polyScale * scrPY))
                                                        {
                                                            rectContainsPoint = true;
                                                        }
                                                    }
                                                    if (rectContainsPoint)
                                                    {
                                                        bool isValid = false;
                                                        int tmp1;
                                                        int tmp2;
                                                        float tmp3;
                                                        float tmp4;
                                                        // surfaceZValue2 is passed by reference at
                                                        // float.MaxValue; its value afterwards and the int
                                                        // and float outputs are not read here.
                                                        float surfaceZValue2 = float.MaxValue;
                                                        Vector3 surfacePoint;
                                                        if (Util.GetPolygonRayIntersectInfo(cpnt, poly, 1f, true, screenPX, screenPY, false, intersectPt, intersectDir, ref surfaceZValue2, out tmp1, out tmp2, out tmp3, out tmp4, out surfacePoint))
                                                        {
                                                            // surfacePoint is transformed by the component
                                                            // frame's combined matrix before its depth is taken,
                                                            // so it is measured in the same world space as
                                                            // vertex and edge depths.
                                                            float surfaceZValue = Vector3.Dot(Vector3.TransformCoordinate(surfacePoint, cpnt.frame.CombinedTransformationMatrix) - eyePt, viewVector);
                                                            if (minZValue > surfaceZValue)
                                                            {
                                                                minZValue = surfaceZValue;
                                                                isValid = true;
                                                            }
                                                        }
                                                        // A nearer face hides the vertex found so far.
                                                        if (isValid)
                                                        {
                                                            minVert = null;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (isForEdge)
                                    {
                                        // Edge mode: a nearest vertex selects all its non-hidden
                                        // edges, a nearer edge replaces them with itself, and a
                                        // nearer face empties the list.
                                        for (int t = 0; t < arVertexIndexs.Length; t++)
                                        {
                                            int index = arVertexIndexs[t];
                                            if (Math.Abs(scrX[index] - scrPX) < itemPointSelectAllowance &&
                                                Math.Abs(scrY[index] - scrPY) < itemPointSelectAllowance &&
                                                scrZ[index] > 0.0f && scrZ[index] < 1.0f)
                                            {
                                                float zValue = Vector3.Dot(BaseVertex.ComputeWorldPosition(cpnt.ar_Vertexs[index]) - eyePt, viewVector);
                                                if (minZValue > zValue)
                                                {
                                                    minZValue = zValue;
                                                    // The list holds only the candidates of the current
                                                    // nearest item, so it is emptied before refilling.
                                                    arEdgeArraysToRequestClipping.Clear();
                                                    foreach (Edge edge in BaseVertex.GetEdgeArray(cpnt.ar_Vertexs[index]))
                                                    {
                                                        if (!BaseEdge.IsHidden(edge))
                                                            arEdgeArraysToRequestClipping.Add(edge);
                                                        // Flags are cleared even for hidden edges, so no
                                                        // edge at the vertex is tested as a separate hit
                                                        // afterwards.
                                                        edge.generalFlag1 = false;
                                                    }
                                                    foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(cpnt.ar_Vertexs[index]))
                                                    {
                                                        poly.generalFlag1 = false;
                                                    }
                                                }
                                            }
                                        }
                                        // Same line hit and depth computation as in vertex mode.
                                        foreach (int index in arEdgeIndex)
                                        {
                                            if (cpnt.ar_Edges[index].generalFlag1)
                                            {
                                                PointF scrPoint = new PointF(scrPX, scrPY);
                                                PointF ptStart = cpnt.ar_EdgeScrPresentStartPoint[index];
                                                PointF ptEnd = cpnt.ar_EdgeScrPresentEndPoint[index];
                                                float position;
                                                if (cpnt.ar_EdgeScrPresentInfos[index].isInView &&
                                                    My3DUtil.FindMouseOverLinePosition(scrPoint, ptStart, ptEnd,
                                                        itemPointSelectAllowance, false, out position))
                                                {
                                                    cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos = position;
                                                    if (ComputeEdgeRayIntersectInfo((Edge)cpnt.ar_Edges[index], screenPX, screenPY))
                                                    {
                                                        Vector3 point_a = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertA(cpnt.ar_Edges[index]));
                                                        Vector3 point_b = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertB(cpnt.ar_Edges[index]));
                                                        float edgeZValue = Vector3.Dot(
                                                            point_a + cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos * (point_b - point_a)
                                                            - eyePt,
                                                            viewVector);
                                                        if (minZValue > edgeZValue)
                                                        {
                                                            minZValue = edgeZValue;
                                                            // A nearer edge becomes the sole candidate if it is
                                                            // not hidden; a hidden one still takes the depth and
                                                            // leaves the list empty.
                                                            arEdgeArraysToRequestClipping.Clear();
                                                            if (!BaseEdge.IsHidden(cpnt.ar_Edges[index]))
                                                                arEdgeArraysToRequestClipping.Add(cpnt.ar_Edges[index]);
                                                            if (cpnt.ar_EdgeGeometryInfos[index].polyA > -1)
                                                            {
                                                                cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyA].generalFlag1 = false;
                                                            }
                                                            if (cpnt.ar_EdgeGeometryInfos[index].polyB > -1)
                                                            {
                                                                cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyB].generalFlag1 = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Faces are tested only while an edge is held, because
                                        // here a nearer face can only empty the list. With no edge
                                        // held, face depths are not recorded for this component.
                                        if (arEdgeArraysToRequestClipping.Count > 0)
                                        {
                                            foreach (int index in arPolyIndex)
                                            {
                                                Polygon poly = (Polygon)cpnt.ar_Polys[index];
                                                if (poly.generalFlag1)
                                                {
                                                    bool rectContainsPoint = false;
                                                    RectangleF scrPolyRectF = cpnt.ar_PolygonScrPresentInfos[index].scrRect;
                                                    if (scrPolyRectF.Contains(screenPX, screenPY))
                                                    {
                                                        float polyScale = cpnt.ar_PolygonRegionInfos[index].scale;
                                                        Region polyRgn = cpnt.ar_PolygonRegionInfos[index].region;
                                                        if (polyRgn != null && polyRgn.IsVisible(polyScale * scrPX, polyScale * scrPY))
                                                        {
                                                            rectContainsPoint = true;
                                                        }
                                                    }
                                                    if (rectContainsPoint)
                                                    {
                                                        bool isValid = false;
                                                        int tmp1;
                                                        int tmp2;
                                                        float tmp3;
                                                        float tmp4;
                                                        float surfaceZValue2 = float.MaxValue;
                                                        Vector3 surfacePoint;
                                                        if (Util.GetPolygonRayIntersectInfo(cpnt, poly, 1f, true, screenPX, screenPY, false, intersectPt, intersectDir, ref surfaceZValue2, out tmp1, out tmp2, out tmp3, out tmp4, out surfacePoint))
                                                        {
                                                            float surfaceZValue = Vector3.Dot(Vector3.TransformCoordinate(surfacePoint, cpnt.frame.CombinedTransformationMatrix) - eyePt, viewVector);
                                                            if (minZValue > surfaceZValue)
                                                            {
                                                                minZValue = surfaceZValue;
                                                                isValid = true;
                                                            }
                                                        }
                                                        if (isValid)
                                                        {
                                                            // A nearer face covers the held edges.
                                                            arEdgeArraysToRequestClipping.Clear();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Polygon mode: the nearest vertex selects its
                                        // smooth-group polygons, a nearer edge selects the
                                        // polygons on its two sides, and a nearer face selects
                                        // itself alone.
                                        for (int t = 0; t < arVertexIndexs.Length; t++)
                                        {
                                            int index = arVertexIndexs[t];
                                            if (Math.Abs(scrX[index] - scrPX) < itemPointSelectAllowance &&
                                                Math.Abs(scrY[index] - scrPY) < itemPointSelectAllowance &&
                                                scrZ[index] > 0.0f && scrZ[index] < 1.0f)
                                            {
                                                float zValue = Vector3.Dot(BaseVertex.ComputeWorldPosition(cpnt.ar_Vertexs[index]) - eyePt, viewVector);
                                                if (minZValue > zValue)
                                                {
                                                    minZValue = zValue;
                                                    // The vertex's smooth-group polygons become the
                                                    // candidates and are removed from the face test,
                                                    // since they meet at the vertex and would otherwise
                                                    // compete with it.
                                                    arPolyArraysToRequestFaceRegionClipping = (ArrayList)BaseVertex.GetAllPolysFromSmoothGroups(cpnt.ar_Vertexs[index]);
                                                    foreach (Polygon poly in arPolyArraysToRequestFaceRegionClipping)
                                                    {
                                                        poly.generalFlag1 = false;
                                                    }
                                                    foreach (Edge edge in BaseVertex.GetEdgeArray(cpnt.ar_Vertexs[index]))
                                                    {
                                                        edge.generalFlag1 = false;
                                                    }
                                                }
                                            }
                                        }
                                        foreach (int index in arEdgeIndex)
                                        {
                                            if (cpnt.ar_Edges[index].generalFlag1)
                                            {
                                                PointF scrPoint = new PointF(scrPX, scrPY);
                                                PointF ptStart = cpnt.ar_EdgeScrPresentStartPoint[index];
                                                PointF ptEnd = cpnt.ar_EdgeScrPresentEndPoint[index];
                                                float position;
                                                if (cpnt.ar_EdgeScrPresentInfos[index].isInView &&
                                                    My3DUtil.FindMouseOverLinePosition(scrPoint, ptStart, ptEnd,
                                                        itemPointSelectAllowance, false, out position))
                                                {
                                                    cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos = position;
                                                    if (ComputeEdgeRayIntersectInfo((Edge)cpnt.ar_Edges[index], screenPX, screenPY))
                                                    {
                                                        Vector3 point_a = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertA(cpnt.ar_Edges[index]));
                                                        Vector3 point_b = BaseVertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertB(cpnt.ar_Edges[index]));
                                                        float edgeZValue = Vector3.Dot(
                                                            point_a + cpnt.ar_EdgeScrPresentInfos[index].rayIntersectPos * (point_b - point_a)
                                                            - eyePt,
                                                            viewVector);
                                                        if (minZValue > edgeZValue)
                                                        {
                                                            minZValue = edgeZValue;
                                                            // The polygons on the edge's sides replace the list
                                                            // and are removed from the face test; -1 marks a
                                                            // missing side.
                                                            arPolyArraysToRequestFaceRegionClipping.Clear();
                                                            if (cpnt.ar_EdgeGeometryInfos[index].polyA > -1)
                                                            {
                                                                Polygon poly1 = (Polygon)cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyA];
                                                                arPolyArraysToRequestFaceRegionClipping.Add(poly1);
                                                                poly1.generalFlag1 = false;
                                                            }
                                                            if (cpnt.ar_EdgeGeometryInfos[index].polyB > -1)
                                                            {
                                                                Polygon poly1 = (Polygon)cpnt.ar_Polys[cpnt.ar_EdgeGeometryInfos[index].polyB];
                                                                arPolyArraysToRequestFaceRegionClipping.Add(poly1);
                                                                poly1.generalFlag1 = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Unlike edge mode, every still-flagged face is tested
                                        // whatever the list holds, because a face is itself a
                                        // result here.
                                        foreach (int index in arPolyIndex)
                                        {
                                            Polygon poly = (Polygon)cpnt.ar_Polys[index];
                                            if (poly.generalFlag1)
                                            {
                                                bool rectContainsPoint = false;
                                                RectangleF scrPolyRectF = cpnt.ar_PolygonScrPresentInfos[index].scrRect;
                                                if (scrPolyRectF.Contains(screenPX, screenPY))
                                                {
                                                    float polyScale = cpnt.ar_PolygonRegionInfos[index].scale;
                                                    Region polyRgn = cpnt.ar_PolygonRegionInfos[index].region;
                                                    if (polyRgn != null && polyRgn.IsVisible(polyScale * scrPX, polyScale * scrPY))
                                                    {
                                                        rectContainsPoint = true;
                                                    }
                                                }
                                                if (rectContainsPoint)
                                                {
                                                    bool isValid = false;
                                                    int tmp1;
                                                    int tmp2;
                                                    float tmp3;
                                                    float tmp4;
                                                    float surfaceZValue2 = float.MaxValue;
                                                    Vector3 surfacePoint;
                                                    if (Util.GetPolygonRayIntersectInfo(cpnt, poly, 1f, true, screenPX, screenPY, false, intersectPt, intersectDir, ref surfaceZValue2, out tmp1, out tmp2, out tmp3, out tmp4, out surfacePoint))
                                                    {
                                                        float surfaceZValue = Vector3.Dot(Vector3.TransformCoordinate(surfacePoint, cpnt.frame.CombinedTransformationMatrix) - eyePt, viewVector);
                                                        if (minZValue > surfaceZValue)
                                                        {
                                                            minZValue = surfaceZValue;
                                                            isValid = true;
                                                        }
                                                    }
                                                    if (isValid)
                                                    {
                                                        arPolyArraysToRequestFaceRegionClipping.Clear();
                                                        // The hit face alone is kept.
                                                        arPolyArraysToRequestFaceRegionClipping.Add(poly);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Results of this sample: kept items are marked as survivors unless
                            // hidden. generalFlag is never cleared during sampling, so an item
                            // nearest at any one sample survives.
                            foreach (Polygon poly in arPolyArraysToRequestFaceRegionClipping)
                            {
                                if (poly.hidden == false)
                                {
                                    poly.generalFlag = true;
                                }
                            }
                            foreach (Edge edge in arEdgeArraysToRequestClipping)
                            {
                                if (BaseEdge.IsHidden(edge) == false)
                                {
                                    edge.generalFlag = true;
                                }
                            }
                            // Only the vertex branch sets minVert, so in edge and polygon mode
                            // this step does nothing.
                            if (minVert != null)
                            {
                                if (BaseVertex.IsHidden(minVert) == false)
                                {
                                    minVert.generalFlag = true;
                                }
                            }
                        }
                    }
                }
                // The intersection region is released per rectangle.
                regionF.Dispose();
            }

            // A non-null window character list turns on pick mode, in which survivors must also be
            // listed in the window lists.
            bool isPick = rArCharactersWindow != null;
            if (isPick)
            {
                // reset flag to zero before intersection detect with items in window area
                for (int j = 0; j < rArCharacters.Count; j++)
                {
                    // generalFlag2 is cleared on candidates of the active kind before marking, so
                    // afterwards only items listed in the window lists carry it.
                    CharacterHolder character = (CharacterHolder)rArCharacters[j];
                    ArrayList arComponentInCharacter = (ArrayList)rArComponents[j];
                    ArrayList arPolyInComponent = (ArrayList)rArPolys[j];
                    ArrayList arEdgeInComponent = (ArrayList)rArEdges[j];
                    ArrayList arVertInComponent = (ArrayList)rArVerts[j];

                    for (int k = 0; k < arComponentInCharacter.Count; k++)
                    {
                        Component cpnt = (Component)arComponentInCharacter[k];
                        {
                            if (isForVertex)
                            {
                                foreach (Vertex vertex in (ArrayList)arVertInComponent[k])
                                {
                                    vertex.generalFlag2 = false;
                                }
                            }
                            else if (isForEdge)
                            {
                                foreach (Edge edge in (ArrayList)arEdgeInComponent[k])
                                {
                                    edge.generalFlag2 = false;
                                }
                            }
                            else
                            {
                                foreach (Polygon poly in (ArrayList)arPolyInComponent[k])
                                {
                                    poly.generalFlag2 = false;
                                }
                            }
                        }
                    }
                }
                // rArItemsWindow[j] holds per-component lists of the active kind for window
                // character j, in the same order as rArComponentsWindow[j].
                for (int j = 0; j < rArCharactersWindow.Count; j++)
                {
                    CharacterHolder character = (CharacterHolder)rArCharactersWindow[j];
                    ArrayList arComponentInCharacter = (ArrayList)rArComponentsWindow[j];

                    if (isForVertex)
                    {
                        ArrayList arVertInComponent = (ArrayList)rArItemsWindow[j];
                        for (int k = 0; k < arComponentInCharacter.Count; k++)
                        {
                            Component cpnt = (Component)arComponentInCharacter[k];
                            { // mark vertexes in window area
                                foreach (Vertex vertex in (ArrayList)arVertInComponent[k])
                                {
                                    vertex.generalFlag2 = true;
                                }
                            }
                        }
                    }
                    else if (isForEdge)
                    {
                        ArrayList arEdgeInComponent = (ArrayList)rArItemsWindow[j];
                        for (int k = 0; k < arComponentInCharacter.Count; k++)
                        {
                            Component cpnt = (Component)arComponentInCharacter[k];
                            { // mark edges in window area
                                foreach (Edge edge in (ArrayList)arEdgeInComponent[k])
                                {
                                    edge.generalFlag2 = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        ArrayList arPolyInComponent = (ArrayList)rArItemsWindow[j];
                        for (int k = 0; k < arComponentInCharacter.Count; k++)
                        {
                            Component cpnt = (Component)arComponentInCharacter[k];
                            { // mark polygons in window area
                                foreach (Polygon poly in (ArrayList)arPolyInComponent[k])
                                {
                                    poly.generalFlag2 = true;
                                }
                            }
                        }
                    }
                }
            }

            // remove invisible part within excluding area and reset visible parts
            ArrayList rArCharacters1 = new ArrayList();
            // Final pass: builds new per-character lists and keeps a component only if at least
            // one of its items of the active kind survived.
            ArrayList rArComponents1 = new ArrayList();
            ArrayList rArPolys1 = new ArrayList();
            ArrayList rArEdges1 = new ArrayList();
            ArrayList rArVerts1 = new ArrayList();
            for (int j = 0; j < rArCharacters.Count; j++)
            {
                CharacterHolder character = (CharacterHolder)rArCharacters[j];
                ArrayList arComponentInCharacter = (ArrayList)rArComponents[j];
                ArrayList arPolyInComponent = (ArrayList)rArPolys[j];
                ArrayList arEdgeInComponent = (ArrayList)rArEdges[j];
                ArrayList arVertInComponent = (ArrayList)rArVerts[j];

                ArrayList arComponents = new ArrayList();
                ArrayList arPolys = new ArrayList();
                ArrayList arEdges = new ArrayList();
                ArrayList arVerts = new ArrayList();
                for (int k = 0; k < arComponentInCharacter.Count; k++)
                {
                    Component cpnt = (Component)arComponentInCharacter[k];
                    
                    if (isForVertex)
                    {
                        ArrayList vertList = (ArrayList)arVertInComponent[k];
                        ArrayList arItems = new ArrayList();
                        foreach (Vertex vertex in vertList)
                        {
                            if (vertex.generalFlag)
                            {
                                // Outside pick mode the survivor flag alone decides; in pick mode
                                // the item must also be in the window lists.
                                if (isPick == false || vertex.generalFlag2)
                                {
                                    arItems.Add(vertex);
                                }
                            }
                        }
                        if (arItems.Count > 0)
                        {
                            arComponents.Add(cpnt);
                            arVerts.Add(arItems);
                        }
                    }
                    else if (isForEdge)
                    {
                        ArrayList edgeList = (ArrayList)arEdgeInComponent[k];
                        ArrayList arItems = new ArrayList();
                        foreach (Edge edge in edgeList)
                        {
                            if (edge.generalFlag)
                            {
                                if (isPick == false || edge.generalFlag2)
                                {
                                    arItems.Add(edge);
                                }
                            }
                        }
                        if (arItems.Count > 0)
                        {
                            arComponents.Add(cpnt);
                            arEdges.Add(arItems);
                        }
                    }
                    else
                    {
                        ArrayList polyList = (ArrayList)arPolyInComponent[k];
                        ArrayList arItems = new ArrayList();
                        foreach (Polygon poly in polyList)
                        {
                            if (poly.generalFlag)
                            {
                                if (isPick == false || poly.generalFlag2)
                                {
                                    arItems.Add(poly);
                                }
                            }
                        }
                        if (arItems.Count > 0)
                        {
                            arComponents.Add(cpnt);
                            arPolys.Add(arItems);
                        }
                    }
                    // reset calculated numbers to null
                    cpnt.ar_VertexScrPresentInfosScrX = null;
                    // Releases the preparation pass's scratch arrays for every input component,
                    // kept or not, so no scaled coordinates are left on it.
                    cpnt.ar_VertexScrPresentInfosScrY = null;
                    cpnt.ar_VertexScrPresentInfosScrZ = null;
                    cpnt.ar_ISOVertexScrPresentInfosScrX = null;
                    cpnt.ar_ISOVertexScrPresentInfosScrY = null;
                    cpnt.ar_ISOVertexScrPresentInfosScrZ = null;
                    cpnt.ar_EdgeScrPresentStartPoint = null;
                    cpnt.ar_EdgeScrPresentEndPoint = null;
                    // Disposes each polygon region built in the preparation pass; entries without
                    // a region are skipped.
                    for (int p1 = 0; p1 < cpnt.ar_Polys.Length; p1++)
                    {
                        if (cpnt.ar_PolygonRegionInfos[p1].region != null)
                        {
                            cpnt.ar_PolygonRegionInfos[p1].region.Dispose();
                        }
                    }
                    cpnt.ar_PolygonRegionInfos = null;
                }
                // Added whether or not any component survived, so the result keeps one entry per
                // input character in input order.
                rArCharacters1.Add(character);
                rArComponents1.Add(arComponents);
                rArPolys1.Add(arPolys);
                rArEdges1.Add(arEdges);
                rArVerts1.Add(arVerts);
            }
            // The caller's original list objects are cleared and refilled with the new contents,
            // so any other holder of them sees the filtered result.
            rArCharacters.Clear();
            foreach (CharacterHolder ch in rArCharacters1)
            {
                rArCharacters.Add(ch);
            }
            rArComponents.Clear();
            foreach (ArrayList ca in rArComponents1)
            {
                rArComponents.Add(ca);
            }
            rArVerts.Clear();
            foreach (ArrayList ca in rArVerts1)
            {
                rArVerts.Add(ca);
            }
            rArEdges.Clear();
            foreach (ArrayList ca in rArEdges1)
            {
                rArEdges.Add(ca);
            }
            rArPolys.Clear();
            foreach (ArrayList ca in rArPolys1)
            {
                rArPolys.Add(ca);
            }

            // The ref parameters are then pointed at the new lists as well, which hold the same
            // elements as the refilled originals.
            rArCharacters = rArCharacters1;
            rArComponents = rArComponents1;
            rArVerts = rArVerts1;
            rArEdges = rArEdges1;
            rArPolys = rArPolys1;

            // Releases the GDI+ objects created here; the scaled selection region itself stays
            // with the caller.
            windowRegion.Dispose();
            mt.Dispose();
        }
    }
}
