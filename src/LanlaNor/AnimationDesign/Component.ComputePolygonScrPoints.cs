/*
 * Builds the 2D screen outline of a polygon for the selected present target and turns it into a
 * GDI+ region or bounding rectangle. Vertices whose depth falls outside 0 to 1 are clipped, with
 * each such vertex replaced by the points where its edges cross the view plane.
 * ComputePolygonScrPoints stores one outline per polygon in ar_PolygonScrPresentInfos, and
 * GetPolygonRegion reads that stored outline back, scales it and builds the result. When a
 * polygon's fan triangles face both ways, GetPolygonRegion instead asks
 * ComputePolygonFaceScrPoints for each triangle's clipped outline and unions them. Both clipping
 * methods use GetLineIntersectionPointWithViewPlane to turn an edge crossing into back-buffer
 * pixels. SelectedPresentTargetIndex chooses which per-vertex screen arrays and facing arrays are
 * read, and the stored outline is not kept per target, so the outline and the region agree only
 * while the same target stays selected.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign;

public partial class Component : BaseComponent
{
    /// <summary>
    /// Computes the clipped screen outline of polygon number poly and writes it into
    /// ar_PolygonScrPresentInfos[poly]. Vertex indices come from the instance source component when
    /// this is an instance, and from this component otherwise, but they always index this
    /// component's own screen arrays. There are three outcomes. If no vertex is strictly inside the
    /// depth range, the polygon gets zero points. If every vertex is inside, each vertex's screen
    /// point is copied. Otherwise the method walks the vertex ring, keeping in-range vertices and
    /// replacing out-of-range ones with edge crossings.
    /// </summary>
    private void ComputePolygonScrPoints(int poly)
    {
        // Counts every output point and, on each increment, picks the slot for that point. Its
        // final value becomes numScrPts.
        int numScreens = 0;
        // These four locals hold the first four output points. Any later points go to
        // pointArrList, which stays null unless a fifth point is produced.
        System.Drawing.PointF scrCorner0 = System.Drawing.PointF.Empty;
        System.Drawing.PointF scrCorner1 = System.Drawing.PointF.Empty;
        System.Drawing.PointF scrCorner2 = System.Drawing.PointF.Empty;
        System.Drawing.PointF scrCorner3 = System.Drawing.PointF.Empty;
        ArrayList pointArrList = null;
        // A target index of 1, 2 or 3 selects the matching array set, and 0 or any other value
        // falls back to set 0. The X, Y and Z chains test the same values, so all three
        // coordinates of a vertex come from one target.
        int evType = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
        float[] posScrXX = ar_VertexScrPresentInfosScrX0;
        if (evType == 1)
            posScrXX = ar_VertexScrPresentInfosScrX1;
        else if (evType == 2)
            posScrXX = ar_VertexScrPresentInfosScrX2;
        else if (evType == 3)
            posScrXX = ar_VertexScrPresentInfosScrX3;
        float[] posScrYY = ar_VertexScrPresentInfosScrY0;
        if (evType == 1)
            posScrYY = ar_VertexScrPresentInfosScrY1;
        else if (evType == 2)
            posScrYY = ar_VertexScrPresentInfosScrY2;
        else if (evType == 3)
            posScrYY = ar_VertexScrPresentInfosScrY3;
        float[] posScrZZ = ar_VertexScrPresentInfosScrZ0;
        if (evType == 1)
            posScrZZ = ar_VertexScrPresentInfosScrZ1;
        else if (evType == 2)
            posScrZZ = ar_VertexScrPresentInfosScrZ2;
        else if (evType == 3)
            posScrZZ = ar_VertexScrPresentInfosScrZ3;
        // component supplies only the polygon topology in ar_PolyVertexInfos. The indices read
        // from it are used against this component's screen arrays and geometry.
        Component component;
        if (this.IsInstance)
            component = this.instanceSourceComponent;
        else
            component = this;
        // A vertex counts as inside only when its screen z is strictly between 0 and 1. allOutside
        // survives only if no vertex is inside, and allInside survives only if none is outside. A
        // polygon with zero vertices leaves both flags true and so produces no points.
        bool allOutside = true;
        bool allInside = true;
        if (this.IsInstance)
        {
            // Vertex k of a polygon is vertex0 to vertex3 for k below 4, and vertexsExtended[k -
            // 4] beyond that. For example, k = 5 reads vertexsExtended[1]. Every loop in this file
            // uses the same mapping.
            for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
            {
                int vertex_INDEX;
                switch (vertexNum)
                {
                    case 0:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex0;
                        break;
                    case 1:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex1;
                        break;
                    case 2:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex2;
                        break;
                    case 3:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex3;
                        break;
                    default:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                        break;
                }
                // A z of exactly 0 or exactly 1 fails this strict test, so such a vertex clears
                // allInside.
                if ((double)posScrZZ[vertex_INDEX] > 0.0 && (double)posScrZZ[vertex_INDEX] < 1.0)
                    allOutside = false;
                else
                    allInside = false;
            }
        }
        else
        {
            // This is the non-instance pass. It uses the same lookup and the same strict
            // classification as the instance pass.
            for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
            {
                int vertex_INDEX;
                switch (vertexNum)
                {
                    case 0:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex0;
                        break;
                    case 1:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex1;
                        break;
                    case 2:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex2;
                        break;
                    case 3:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertex3;
                        break;
                    default:
                        vertex_INDEX = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                        break;
                }
                if ((double)posScrZZ[vertex_INDEX] > 0.0 && (double)posScrZZ[vertex_INDEX] < 1.0)
                    allOutside = false;
                else
                    allInside = false;
            }
        }
        // When every vertex is outside, nothing is added, numScreens stays 0, and only numScrPts
        // and extraScrPts are written below.
        if (!allOutside)
        {
            // When every vertex is inside, no clipping is needed. The output is one point per
            // vertex, in polygon order.
            if (allInside)
            {
                if (this.IsInstance)
                {
                    for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
                    {
                        int vertex;
                        switch (vertexNum)
                        {
                            case 0:
                                vertex = component.ar_PolyVertexInfos[poly].vertex0;
                                break;
                            case 1:
                                vertex = component.ar_PolyVertexInfos[poly].vertex1;
                                break;
                            case 2:
                                vertex = component.ar_PolyVertexInfos[poly].vertex2;
                                break;
                            case 3:
                                vertex = component.ar_PolyVertexInfos[poly].vertex3;
                                break;
                            default:
                                vertex = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                                break;
                        }
                        // numScreens both counts the points and picks the slot. The first four
                        // points go to scrCorner0..scrCorner3, and the rest go to pointArrList in order.
                        ++numScreens;
                        switch (numScreens)
                        {
                            case 1:
                                scrCorner0.X = posScrXX[vertex];
                                scrCorner0.Y = posScrYY[vertex];
                                continue;
                            case 2:
                                scrCorner1.X = posScrXX[vertex];
                                scrCorner1.Y = posScrYY[vertex];
                                continue;
                            case 3:
                                scrCorner2.X = posScrXX[vertex];
                                scrCorner2.Y = posScrYY[vertex];
                                continue;
                            case 4:
                                scrCorner3.X = posScrXX[vertex];
                                scrCorner3.Y = posScrYY[vertex];
                                continue;
                            default:
                                pointArrList ??= new ArrayList();
                                pointArrList.Add((object)new System.Drawing.PointF(posScrXX[vertex], posScrYY[vertex]));
                                continue;
                        }
                    }
                }
                else
                {
                    // This non-instance copy fills the same slots in the same order as the
                    // instance copy above.
                    for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
                    {
                        int vertex;
                        switch (vertexNum)
                        {
                            case 0:
                                vertex = component.ar_PolyVertexInfos[poly].vertex0;
                                break;
                            case 1:
                                vertex = component.ar_PolyVertexInfos[poly].vertex1;
                                break;
                            case 2:
                                vertex = component.ar_PolyVertexInfos[poly].vertex2;
                                break;
                            case 3:
                                vertex = component.ar_PolyVertexInfos[poly].vertex3;
                                break;
                            default:
                                vertex = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                                break;
                        }
                        ++numScreens;
                        switch (numScreens)
                        {
                            case 1:
                                scrCorner0.X = posScrXX[vertex];
                                scrCorner0.Y = posScrYY[vertex];
                                continue;
                            case 2:
                                scrCorner1.X = posScrXX[vertex];
                                scrCorner1.Y = posScrYY[vertex];
                                continue;
                            case 3:
                                scrCorner2.X = posScrXX[vertex];
                                scrCorner2.Y = posScrYY[vertex];
                                continue;
                            case 4:
                                scrCorner3.X = posScrXX[vertex];
                                scrCorner3.Y = posScrYY[vertex];
                                continue;
                            default:
                                // The list is created on the fifth point and reused after that. A
                                // polygon with at most four output points never allocates it.
                                pointArrList ??= new ArrayList();
                                pointArrList.Add((object)new System.Drawing.PointF(posScrXX[vertex], posScrYY[vertex]));
                                continue;
                        }
                    }
                }
            }
            else if (this.IsInstance)
            {
                Matrix instanceTransform = (this.characterHolder as CharacterHolder).InstanceTransformMatrix;
                var invertBaseMat = Matrix.Invert((this.characterHolder as CharacterHolder).instanceSourceCharacterHolder.CharacterObject.baseMatrix);
                // SlimDX multiplies row vectors, so TransformCoordinate applies invertBaseMat
                // first and instanceTransform second. This undoes the source holder's base matrix
                // before the instance transform is applied.
                Matrix toInstanceMatrix = invertBaseMat * instanceTransform;
                // The vertex count is cached for the wrap-around arithmetic that finds neighbours.
                int numVertexs_XXX = component.ar_PolyVertexInfos[poly].numVertexs_XXX;
                for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
                {
                    int curVertex;
                    switch (vertexNum)
                    {
                        case 0:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            curVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                            break;
                    }
                    int prevVertex;
                    // The previous index is (n + k - 1) % n. Adding n keeps it non-negative when k
                    // is 0. For n = 5, k = 0 gives 4 and k = 3 gives 2.
                    switch ((numVertexs_XXX + vertexNum - 1) % numVertexs_XXX)
                    {
                        case 0:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[(numVertexs_XXX + vertexNum - 1) % numVertexs_XXX - 4];
                            break;
                    }
                    int nextVertex;
                    // The next index is (k + 1) % n, so the last vertex wraps to vertex 0. For n =
                    // 5, k = 4 gives 0.
                    switch ((vertexNum + 1) % numVertexs_XXX)
                    {
                        case 0:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[(vertexNum + 1) % numVertexs_XXX - 4];
                            break;
                    }
                    // Here a vertex is out of range only when z is below 0 or above 1. A z of
                    // exactly 0 or 1 is kept as an ordinary vertex, unlike in the classification
                    // pass. An out-of-range vertex contributes at most two points, one on its
                    // incoming edge and one on its outgoing edge. A neighbour that is also out of
                    // range adds nothing.
                    if ((double)posScrZZ[curVertex] < 0.0 || (double)posScrZZ[curVertex] > 1.0)
                    {
                        // The incoming edge is handled before the outgoing one so that the points
                        // follow the ring order. For a triangle where A is in, B is out and C is
                        // in, the output is A, the AB crossing, the BC crossing, then C, giving
                        // numScreens = 4.
                        if ((double)posScrZZ[prevVertex] >= 0.0 && (double)posScrZZ[prevVertex] <= 1.0)
                        {
                            // In this switch, break leaves only the switch, so the outgoing-edge
                            // check below still runs for the same vertex. The outgoing-edge switch
                            // uses continue because nothing follows it in the loop body.
                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition((BaseComponent)this.instanceSourceComponent, curVertex), toInstanceMatrix), Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition((BaseComponent)this.instanceSourceComponent, prevVertex), toInstanceMatrix), out float scrX, out float scrY, out bool hasIntersectPoint);
                            // If no crossing is found, or it lies off the segment, the edge adds
                            // no point and the counter is not advanced.
                            if (hasIntersectPoint)
                            {
                                ++numScreens;
                                switch (numScreens)
                                {
                                    case 1:
                                        scrCorner0.X = scrX;
                                        scrCorner0.Y = scrY;
                                        break;
                                    case 2:
                                        scrCorner1.X = scrX;
                                        scrCorner1.Y = scrY;
                                        break;
                                    case 3:
                                        scrCorner2.X = scrX;
                                        scrCorner2.Y = scrY;
                                        break;
                                    case 4:
                                        scrCorner3.X = scrX;
                                        scrCorner3.Y = scrY;
                                        break;
                                    default:
                                        pointArrList ??= new ArrayList();
                                        pointArrList.Add((object)new System.Drawing.PointF(scrX, scrY));
                                        break;
                                }
                            }
                        }
                        // The outgoing edge is clipped the same way. Its crossing comes after the
                        // incoming one in the output.
                        if ((double)posScrZZ[nextVertex] >= 0.0 && (double)posScrZZ[nextVertex] <= 1.0)
                        {
                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition((BaseComponent)this.instanceSourceComponent, curVertex), toInstanceMatrix), Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition((BaseComponent)this.instanceSourceComponent, nextVertex), toInstanceMatrix), out float scrX, out float scrY, out bool hasIntersectPoint1);
                            if (hasIntersectPoint1)
                            {
                                ++numScreens;
                                switch (numScreens)
                                {
                                    case 1:
                                        scrCorner0.X = scrX;
                                        scrCorner0.Y = scrY;
                                        continue;
                                    case 2:
                                        scrCorner1.X = scrX;
                                        scrCorner1.Y = scrY;
                                        continue;
                                    case 3:
                                        scrCorner2.X = scrX;
                                        scrCorner2.Y = scrY;
                                        continue;
                                    case 4:
                                        scrCorner3.X = scrX;
                                        scrCorner3.Y = scrY;
                                        continue;
                                    default:
                                        pointArrList ??= new ArrayList();
                                        pointArrList.Add((object)new System.Drawing.PointF(scrX, scrY));
                                        continue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An in-range vertex keeps its precomputed screen position, so no 3D work
                        // is done for it.
                        ++numScreens;
                        switch (numScreens)
                        {
                            case 1:
                                scrCorner0.X = posScrXX[curVertex];
                                scrCorner0.Y = posScrYY[curVertex];
                                continue;
                            case 2:
                                scrCorner1.X = posScrXX[curVertex];
                                scrCorner1.Y = posScrYY[curVertex];
                                continue;
                            case 3:
                                scrCorner2.X = posScrXX[curVertex];
                                scrCorner2.Y = posScrYY[curVertex];
                                continue;
                            case 4:
                                scrCorner3.X = posScrXX[curVertex];
                                scrCorner3.Y = posScrYY[curVertex];
                                continue;
                            default:
                                pointArrList ??= new ArrayList();
                                pointArrList.Add((object)new System.Drawing.PointF(posScrXX[curVertex], posScrYY[curVertex]));
                                continue;
                        }
                    }
                }
            }
            else
            {
                // In the non-instance case, 3D positions come from ar_VertexGeometryInfos
                // transformed by frame.CombinedTransformationMatrix. Endpoints are passed as
                // neighbour first, then current vertex. The segment test in
                // GetLineIntersectionPointWithViewPlane treats its two endpoints alike.
                int numVertexs_XXX = component.ar_PolyVertexInfos[poly].numVertexs_XXX;
                for (int vertexNum = 0; vertexNum < component.ar_PolyVertexInfos[poly].numVertexs_XXX; ++vertexNum)
                {
                    int curVertex;
                    switch (vertexNum)
                    {
                        case 0:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            curVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            curVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[vertexNum - 4];
                            break;
                    }
                    int prevVertex;
                    switch ((numVertexs_XXX + vertexNum - 1) % numVertexs_XXX)
                    {
                        case 0:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            prevVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[(numVertexs_XXX + vertexNum - 1) % numVertexs_XXX - 4];
                            break;
                    }
                    int nextVertex;
                    switch ((vertexNum + 1) % numVertexs_XXX)
                    {
                        case 0:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex0;
                            break;
                        case 1:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex1;
                            break;
                        case 2:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex2;
                            break;
                        case 3:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertex3;
                            break;
                        default:
                            nextVertex = component.ar_PolyVertexInfos[poly].vertexsExtended[(vertexNum + 1) % numVertexs_XXX - 4];
                            break;
                    }
                    if ((double)posScrZZ[curVertex] < 0.0 || (double)posScrZZ[curVertex] > 1.0)
                    {
                        if ((double)posScrZZ[prevVertex] >= 0.0 && (double)posScrZZ[prevVertex] <= 1.0)
                        {
                            // The crossing on the edge from the in-range previous vertex to this
                            // out-of-range vertex becomes the next output point.
                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[prevVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[curVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), out float scrX, out float scrY, out bool hasIntersectPoint);
                            if (hasIntersectPoint)
                            {
                                ++numScreens;
                                switch (numScreens)
                                {
                                    case 1:
                                        scrCorner0.X = scrX;
                                        scrCorner0.Y = scrY;
                                        break;
                                    case 2:
                                        scrCorner1.X = scrX;
                                        scrCorner1.Y = scrY;
                                        break;
                                    case 3:
                                        scrCorner2.X = scrX;
                                        scrCorner2.Y = scrY;
                                        break;
                                    case 4:
                                        scrCorner3.X = scrX;
                                        scrCorner3.Y = scrY;
                                        break;
                                    default:
                                        pointArrList ??= new ArrayList();
                                        pointArrList.Add((object)new System.Drawing.PointF(scrX, scrY));
                                        break;
                                }
                            }
                        }
                        if ((double)posScrZZ[nextVertex] >= 0.0 && (double)posScrZZ[nextVertex] <= 1.0)
                        {
                            // The crossing on the edge to the in-range next vertex follows the
                            // previous-edge crossing, which keeps the outline in ring order.
                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[nextVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[curVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), out float scrX, out float scrY, out bool hasIntersectPoint1);
                            if (hasIntersectPoint1)
                            {
                                ++numScreens;
                                switch (numScreens)
                                {
                                    case 1:
                                        scrCorner0.X = scrX;
                                        scrCorner0.Y = scrY;
                                        continue;
                                    case 2:
                                        scrCorner1.X = scrX;
                                        scrCorner1.Y = scrY;
                                        continue;
                                    case 3:
                                        scrCorner2.X = scrX;
                                        scrCorner2.Y = scrY;
                                        continue;
                                    case 4:
                                        scrCorner3.X = scrX;
                                        scrCorner3.Y = scrY;
                                        continue;
                                    default:
                                        pointArrList ??= new ArrayList();
                                        pointArrList.Add((object)new System.Drawing.PointF(scrX, scrY));
                                        continue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The in-range vertex's screen point is added unchanged.
                        ++numScreens;
                        switch (numScreens)
                        {
                            case 1:
                                scrCorner0.X = posScrXX[curVertex];
                                scrCorner0.Y = posScrYY[curVertex];
                                continue;
                            case 2:
                                scrCorner1.X = posScrXX[curVertex];
                                scrCorner1.Y = posScrYY[curVertex];
                                continue;
                            case 3:
                                scrCorner2.X = posScrXX[curVertex];
                                scrCorner2.Y = posScrYY[curVertex];
                                continue;
                            case 4:
                                scrCorner3.X = posScrXX[curVertex];
                                scrCorner3.Y = posScrYY[curVertex];
                                continue;
                            default:
                                pointArrList ??= new ArrayList();
                                pointArrList.Add((object)new System.Drawing.PointF(posScrXX[curVertex], posScrYY[curVertex]));
                                continue;
                        }
                    }
                }
            }
        }
        // numScrPts is the only record of how many stored points are valid. Point slots past the
        // count are not cleared and keep values from earlier calls, so readers must go by
        // numScrPts.
        this.ar_PolygonScrPresentInfos[poly].numScrPts = numScreens;
        switch (numScreens)
        {
            // With zero points, the existing scrPt fields are left untouched and only the extra
            // array is dropped.
            case 0:
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = null;
                break;
            case 1:
                this.ar_PolygonScrPresentInfos[poly].scrPt0 = scrCorner0;
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = null;
                break;
            case 2:
                this.ar_PolygonScrPresentInfos[poly].scrPt0 = scrCorner0;
                this.ar_PolygonScrPresentInfos[poly].scrPt1 = scrCorner1;
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = null;
                break;
            case 3:
                this.ar_PolygonScrPresentInfos[poly].scrPt0 = scrCorner0;
                this.ar_PolygonScrPresentInfos[poly].scrPt1 = scrCorner1;
                this.ar_PolygonScrPresentInfos[poly].scrPt2 = scrCorner2;
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = null;
                break;
            case 4:
                this.ar_PolygonScrPresentInfos[poly].scrPt0 = scrCorner0;
                this.ar_PolygonScrPresentInfos[poly].scrPt1 = scrCorner1;
                this.ar_PolygonScrPresentInfos[poly].scrPt2 = scrCorner2;
                this.ar_PolygonScrPresentInfos[poly].scrPt3 = scrCorner3;
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = null;
                break;
            // With more than four points, extraScrPts gets numScreens - 4 entries copied from
            // pointArrList in order. For example, 6 points give two extras holding the fifth and
            // sixth points.
            default:
                this.ar_PolygonScrPresentInfos[poly].scrPt0 = scrCorner0;
                this.ar_PolygonScrPresentInfos[poly].scrPt1 = scrCorner1;
                this.ar_PolygonScrPresentInfos[poly].scrPt2 = scrCorner2;
                this.ar_PolygonScrPresentInfos[poly].scrPt3 = scrCorner3;
                this.ar_PolygonScrPresentInfos[poly].extraScrPts = new System.Drawing.PointF[numScreens - 4];
                for (int index = 0; index < numScreens - 4; ++index)
                {
                    this.ar_PolygonScrPresentInfos[poly].extraScrPts[index] = (System.Drawing.PointF)pointArrList[index];
                }
                break;
        }
    }

    /// <summary>
    /// Clips fan triangle faceIndex of poly, whose corners are polygon vertices 0, faceIndex + 1
    /// and faceIndex + 2, using the same rules as ComputePolygonScrPoints. The result holds the
    /// in-range corners and the edge crossings in ring order. It comes back empty when the polygon
    /// index or any corner index fails its range check, or when no corner is strictly inside the
    /// depth range. GetPolygonRegion calls this once per fan triangle when a polygon's faces point
    /// both ways.
    /// </summary>
    private PolygonScrPointInfo ComputePolygonFaceScrPoints(Polygon poly, int faceIndex)
    {
        int vertexA = 0;
        int vertexB = 0;
        int vertexC = 0;
        PolygonScrPointInfo scrPointInfo = new PolygonScrPointInfo();
        // The same target selection rule as in ComputePolygonScrPoints applies: 1, 2 and 3 pick
        // their set, and anything else uses set 0.
        int evType = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
        float[] posScrXX = this.ar_VertexScrPresentInfosScrX0;
        if (evType == 1)
            posScrXX = this.ar_VertexScrPresentInfosScrX1;
        else if (evType == 2)
            posScrXX = this.ar_VertexScrPresentInfosScrX2;
        else if (evType == 3)
            posScrXX = this.ar_VertexScrPresentInfosScrX3;
        float[] posScrYY = this.ar_VertexScrPresentInfosScrY0;
        if (evType == 1)
            posScrYY = this.ar_VertexScrPresentInfosScrY1;
        else if (evType == 2)
            posScrYY = this.ar_VertexScrPresentInfosScrY2;
        else if (evType == 3)
            posScrYY = this.ar_VertexScrPresentInfosScrY3;
        float[] posScrZZ = this.ar_VertexScrPresentInfosScrZ0;
        if (evType == 1)
            posScrZZ = this.ar_VertexScrPresentInfosScrZ1;
        else if (evType == 2)
            posScrZZ = this.ar_VertexScrPresentInfosScrZ2;
        else if (evType == 3)
            posScrZZ = this.ar_VertexScrPresentInfosScrZ3;
        int face = faceIndex;
        // A polygon index outside ar_PolyVertexInfos returns an empty result instead of reading
        // out of bounds.
        if (poly.polyIndexInArray > -1 && poly.polyIndexInArray < poly.component.ar_PolyVertexInfos.Length)
        {
            // The fan always pivots on vertex0. For example, faceIndex 0 gives (v0, v1, v2), 1
            // gives (v0, v2, v3), and 3 gives (v0, vertexsExtended[0], vertexsExtended[1]).
            vertexA = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
            // Case 0 is reached only when faceIndex is -1. Any value of 4 or more reads
            // vertexsExtended.
            switch (face + 1)
            {
                case 0:
                    vertexB = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                    break;
                case 1:
                    vertexB = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                    break;
                case 2:
                    vertexB = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                    break;
                case 3:
                    vertexB = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                    break;
                default:
                    vertexB = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[face + 1 - 4];
                    break;
            }
            switch (face + 2)
            {
                case 0:
                    vertexC = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                    break;
                case 1:
                    vertexC = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                    break;
                case 2:
                    vertexC = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                    break;
                case 3:
                    vertexC = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                    break;
                default:
                    vertexC = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[face + 2 - 4];
                    break;
            }
            bool allOutside = true;
            bool allInside = true;
            // All three corners must index into this target's screen arrays. Otherwise the result
            // stays empty.
            if (vertexA > -1 && vertexA < posScrZZ.Length && vertexB > -1 && vertexB < posScrZZ.Length && vertexC > -1 && vertexC < posScrZZ.Length)
            {
                // This is the same strict test as before: z must be between 0 and 1 exclusive to
                // count as inside.
                if ((double)posScrZZ[vertexA] > 0.0 && (double)posScrZZ[vertexA] < 1.0)
                    allOutside = false;
                else
                    allInside = false;
                if ((double)posScrZZ[vertexB] > 0.0 && (double)posScrZZ[vertexB] < 1.0)
                    allOutside = false;
                else
                    allInside = false;
                if ((double)posScrZZ[vertexC] > 0.0 && (double)posScrZZ[vertexC] < 1.0)
                    allOutside = false;
                else
                    allInside = false;
                if (!allOutside)
                {
                    // With all three corners inside, the triangle is copied unclipped as three
                    // points.
                    if (allInside)
                    {
                        scrPointInfo.Add(posScrXX[vertexA], posScrYY[vertexA]);
                        scrPointInfo.Add(posScrXX[vertexB], posScrYY[vertexB]);
                        scrPointInfo.Add(posScrXX[vertexC], posScrYY[vertexC]);
                    }
                    else
                    {
                        // Each pass visits one corner together with its two neighbours. Edges are
                        // ordered (C, A, B), (A, B, C), (B, C, A) so the output keeps the winding.
                        // Only in-range corners and crossing edges add points, so a clipped
                        // triangle yields at most four.
                        for (int edge = 0; edge < 3; ++edge)
                        {
                            int curVertex;
                            int prevVertex;
                            int nextVertex;
                            switch (edge)
                            {
                                case 0:
                                    prevVertex = vertexC;
                                    curVertex = vertexA;
                                    nextVertex = vertexB;
                                    break;
                                case 1:
                                    prevVertex = vertexA;
                                    curVertex = vertexB;
                                    nextVertex = vertexC;
                                    break;
                                default:
                                    prevVertex = vertexB;
                                    curVertex = vertexC;
                                    nextVertex = vertexA;
                                    break;
                            }
                            // Crossings use this component's vertex geometry and frame transform,
                            // with corner indices taken from poly's component.
                            if ((double)posScrZZ[curVertex] < 0.0 || (double)posScrZZ[curVertex] > 1.0)
                            {
                                if ((double)posScrZZ[prevVertex] >= 0.0 && (double)posScrZZ[prevVertex] <= 1.0)
                                {
                                    this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[prevVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[curVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), out float scrX, out float scrY, out bool hasIntersectPoint);
                                    if (hasIntersectPoint)
                                        scrPointInfo.Add(scrX, scrY);
                                }
                                if ((double)posScrZZ[nextVertex] >= 0.0 && (double)posScrZZ[nextVertex] <= 1.0)
                                {
                                    this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[nextVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[curVertex].vPos_XXX, this.frame.CombinedTransformationMatrix), out float scrX, out float scrY, out bool hasIntersectPoint);
                                    if (hasIntersectPoint)
                                        scrPointInfo.Add(scrX, scrY);
                                }
                            }
                            else
                                scrPointInfo.Add(posScrXX[curVertex], posScrYY[curVertex]);
                        }
                    }
                }
            }
        }
        return scrPointInfo;
    }

    /// <summary>
    /// Builds the screen region of one polygon from the outline ComputePolygonScrPoints last stored
    /// for it. Facing flags come from iPoly when it is given, and from poly otherwise. The outline
    /// index comes from poly when it is given, and from iPoly otherwise. boundingRect is Empty when
    /// the outline has two or fewer points. Otherwise it is the scaled point box padded by one
    /// pixel.
    /// </summary>
    public void GetPolygonRegion(
      Polygon poly,
      InstancePolygon iPoly,
      bool getBoundingRectOnly,
      float scale,
      out System.Drawing.RectangleF boundingRect,
      out System.Drawing.Region polyRegion)
    {
        // Facing flags are stored per target. 1, 2 and 3 pick their array, and any other index
        // uses set 0.
        int presentTargetIndex = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
        BasePolygonFrontFacingInfo[] bpff = this.ar_BasePolygonFrontFacingInfos0;
        if (presentTargetIndex == 1)
        {
            bpff = this.ar_BasePolygonFrontFacingInfos1;
        }
        else if (presentTargetIndex == 2)
        {
            bpff = this.ar_BasePolygonFrontFacingInfos2;
        }
        else if (presentTargetIndex == 3)
            bpff = this.ar_BasePolygonFrontFacingInfos3;
        // GDI+ creates a parameterless Region with an infinite interior. It keeps that state
        // unless a branch below replaces or empties it.
        polyRegion = new System.Drawing.Region();
        // The back-buffer size defines the on-screen rectangle used to decide whether a region is
        // worth building.
        int backBufferWidth = this.modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth;
        int backBufferHeight = this.modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;
        boundingRect = System.Drawing.RectangleF.Empty;
        bool hasFrontFacing = false;
        bool hasBackFacing = false;
        // There is one facing flag per fan triangle, so a polygon with n vertices has n - 2 flags.
        // One triangle reads frontFacings0, two read frontFacings0 and frontFacings1, and larger
        // counts also read every entry of frontFacingsExtended. The default case also catches
        // counts below 3.
        if (iPoly != null)
        {
            switch (iPoly.NumVertexs - 2)
            {
                case 1:
                    if (bpff[iPoly.polyIndexInArray].frontFacings0)
                        hasFrontFacing = true;
                    else
                        hasBackFacing = true;
                    break;
                case 2:
                    if (bpff[iPoly.polyIndexInArray].frontFacings0)
                        hasFrontFacing = true;
                    else
                        hasBackFacing = true;
                    if (bpff[iPoly.polyIndexInArray].frontFacings1)
                    {
                        hasFrontFacing = true;
                        break;
                    }
                    hasBackFacing = true;
                    break;
                default:
                    if (bpff[iPoly.polyIndexInArray].frontFacings0)
                    {
                        hasFrontFacing = true;
                    }
                    else
                    {
                        hasBackFacing = true;
                    }
                    if (bpff[iPoly.polyIndexInArray].frontFacings1)
                    {
                        hasFrontFacing = true;
                    }
                    else
                    {
                        hasBackFacing = true;
                    }
                    foreach (bool frontFacing in bpff[iPoly.polyIndexInArray].frontFacingsExtended)
                    {
                        if (frontFacing)
                            hasFrontFacing = true;
                        else
                            hasBackFacing = true;
                    }
                    break;
            }
        }
        else
        {
            // This path reads poly, so poly must be non-null whenever iPoly is null.
            switch (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2)
            {
                case 1:
                    if (bpff[poly.polyIndexInArray].frontFacings0)
                    {
                        hasFrontFacing = true;
                        break;
                    }
                    hasBackFacing = true;
                    break;
                case 2:
                    if (bpff[poly.polyIndexInArray].frontFacings0)
                    {
                        hasFrontFacing = true;
                    }
                    else
                    {
                        hasBackFacing = true;
                    }
                    if (bpff[poly.polyIndexInArray].frontFacings1)
                    {
                        hasFrontFacing = true;
                        break;
                    }
                    hasBackFacing = true;
                    break;
                default:
                    if (bpff[poly.polyIndexInArray].frontFacings0)
                    {
                        hasFrontFacing = true;
                    }
                    else
                    {
                        hasBackFacing = true;
                    }
                    if (bpff[poly.polyIndexInArray].frontFacings1)
                    {
                        hasFrontFacing = true;
                    }
                    else
                    {
                        hasBackFacing = true;
                    }
                    foreach (bool frontFacing in bpff[poly.polyIndexInArray].frontFacingsExtended)
                    {
                        if (frontFacing)
                            hasFrontFacing = true;
                        else
                            hasBackFacing = true;
                    }
                    break;
            }
        }
        // poly takes precedence here, while the facing flags above prefer iPoly.
        int polyIndex = poly != null ? poly.polyIndexInArray : iPoly.polyIndexInArray;
        // The stored outline is copied into a contiguous array using the same slot mapping: scrPt0
        // to scrPt3, then extraScrPts[k - 4].
        System.Drawing.PointF[] scrPts = new System.Drawing.PointF[this.ar_PolygonScrPresentInfos[polyIndex].numScrPts];
        for (int ptNum = 0; ptNum < this.ar_PolygonScrPresentInfos[polyIndex].numScrPts; ++ptNum)
        {
            switch (ptNum)
            {
                case 0:
                    scrPts[ptNum] = this.ar_PolygonScrPresentInfos[polyIndex].scrPt0;
                    break;
                case 1:
                    scrPts[ptNum] = this.ar_PolygonScrPresentInfos[polyIndex].scrPt1;
                    break;
                case 2:
                    scrPts[ptNum] = this.ar_PolygonScrPresentInfos[polyIndex].scrPt2;
                    break;
                case 3:
                    scrPts[ptNum] = this.ar_PolygonScrPresentInfos[polyIndex].scrPt3;
                    break;
                default:
                    scrPts[ptNum] = this.ar_PolygonScrPresentInfos[polyIndex].extraScrPts[ptNum - 4];
                    break;
            }
        }
        // Scaling is applied to the points before the box is measured, so boundingRect and
        // polyRegion are both in scaled coordinates.
        if((double)scale != 1.0)
        {
            for (int index = 0; index < scrPts.Length; ++index)
            {
                scrPts[index].X *= scale;
                scrPts[index].Y *= scale;
            }
        }
        // With two or fewer points, no box or region is built, and boundingRect stays Empty.
        if (scrPts.Length > 2)
        {
            // The starting bounds are roughly plus and minus 2^31 as floats, so the first real
            // point replaces all four.
            float maxX = -2.14748365E+09f;
            float minX = 2.14748365E+09f;
            float maxY = -2.14748365E+09f;
            float minY = 2.14748365E+09f;
            int index;
            for (index = 0; index < scrPts.Length; ++index)
            {
                if ((double)maxX < (double)scrPts[index].X)
                    maxX = scrPts[index].X;
                if ((double)minX > (double)scrPts[index].X)
                    minX = scrPts[index].X;
                if ((double)maxY < (double)scrPts[index].Y)
                    maxY = scrPts[index].Y;
                if ((double)minY > (double)scrPts[index].Y)
                    minY = scrPts[index].Y;
            }
            // The box is padded by one pixel on every side, so its width is (maxX - minX) + 2. For
            // x from 10 to 30 this gives left 9, right 31 and width 22.
            float left = minX - 1f;
            float right = maxX + 1f;
            float top = minY - 1f;
            float bottom = maxY + 1f;
            // Any side shorter than 1 is widened to exactly 1. The region is then that rectangle,
            // built without checking getBoundingRectOnly or the on-screen test.
            if ((double)System.Math.Abs(left - right) < 1.0 || (double)System.Math.Abs(top - bottom) < 1.0)
            {
                if ((double)System.Math.Abs(left - right) < 1.0)
                    right = left + 1f;
                if ((double)System.Math.Abs(top - bottom) < 1.0)
                    bottom = top + 1f;
                boundingRect = new System.Drawing.RectangleF(new System.Drawing.PointF(left, top), new System.Drawing.SizeF(right - left, bottom - top));
                polyRegion.Dispose();
                polyRegion = new System.Drawing.Region(boundingRect);
            }
            else
            {
                boundingRect = new System.Drawing.RectangleF(new System.Drawing.PointF(left, top), new System.Drawing.SizeF(right - left, bottom - top));
                // The back-buffer rectangle starts at 0,0 in pixels and is compared against the
                // scaled box.
                System.Drawing.RectangleF backBufferRect = new System.Drawing.RectangleF(new System.Drawing.PointF(0f, 0f), new System.Drawing.SizeF((float)backBufferWidth, (float)backBufferHeight));
                // A polygon shape is built only when one is requested and the box overlaps the
                // back buffer. Otherwise only boundingRect is set.
                if (!getBoundingRectOnly && boundingRect.IntersectsWith(backBufferRect))
                {
                    // Boxes narrower or shorter than 2 pixels become a plain rectangle region, one
                    // pixel larger than the box in each dimension.
                    if ((double)right - (double)left < 2.0 || (double)bottom - (double)top < 2.0)
                    {
                        polyRegion.Dispose();
                        polyRegion = new System.Drawing.Region(new System.Drawing.RectangleF(new System.Drawing.PointF(left, top), new System.Drawing.SizeF(1f + right - left, 1f + bottom - top)));
                    }
                    else if (hasFrontFacing && hasBackFacing && poly != null)
                    {
                        // The region is emptied first because it starts infinite, and the union
                        // below must start from nothing. Each fan triangle is clipped on its own
                        // by ComputePolygonFaceScrPoints and added in turn.
                        polyRegion.MakeEmpty();
                        // This loop runs over the n - 2 fan triangles of poly, matching the facing
                        // flags read above.
                        for (index = 0; index < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; ++index)
                        {
                            PolygonScrPointInfo scrPointInfo = this.ComputePolygonFaceScrPoints(poly, index);
                            // Faces that clip to fewer than three points cannot enclose an area
                            // and are skipped.
                            if (scrPointInfo.numPoints > 2)
                            {
                                scrPts = new System.Drawing.PointF[scrPointInfo.numPoints];
                                for (int ptNum = 0; ptNum < scrPointInfo.numPoints; ++ptNum)
                                {
                                    switch (ptNum)
                                    {
                                        case 0:
                                            scrPts[ptNum] = scrPointInfo.pt1;
                                            break;
                                        case 1:
                                            scrPts[ptNum] = scrPointInfo.pt2;
                                            break;
                                        case 2:
                                            scrPts[ptNum] = scrPointInfo.pt3;
                                            break;
                                        case 3:
                                            scrPts[ptNum] = scrPointInfo.pt4;
                                            break;
                                        default:
                                            scrPts[ptNum] = (System.Drawing.PointF)scrPointInfo.extraPoints[ptNum - 4];
                                            break;
                                    }
                                    // Face points come unscaled from ComputePolygonFaceScrPoints,
                                    // so the scale is applied here point by point.
                                    scrPts[ptNum].X *= scale;
                                    scrPts[ptNum].Y *= scale;
                                }
                                // Union merges the face's area into polyRegion, so the face region
                                // can be disposed at the end of each pass.
                                using var faceRegion = My3DUtil.BuildRegionFromPoints(scrPts);
                                polyRegion.Union(faceRegion);
                            }
                        }
                    }
                    else
                    {
                        polyRegion.Dispose();
                        // In every other case, one region is built from the whole stored outline.
                        polyRegion = My3DUtil.BuildRegionFromPoints(scrPts);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds where segment vPosA–vPosB crosses the view plane and returns that point in back-buffer
    /// pixels. The overload that returns intersectionPos supplies the line crossing. This method
    /// rejects any crossing that lies off the segment and then projects the rest with
    /// selectedPresentTargetMatVP. When there is no crossing, or it is rejected, scrX and scrY stay
    /// 0 and hasIntersectPoint is false.
    /// </summary>
    public void GetLineIntersectionPointWithViewPlane(
      Vector3 vPosA,
      Vector3 vPosB,
      out float scrX,
      out float scrY,
      out bool hasIntersectPoint)
    {
        // The outputs are assigned up front so that every return path leaves them set, reading 0
        // when no point is found.
        scrX = 0.0f;
        scrY = 0.0f;
        Vector3 intersectionPos;
        this.GetLineIntersectionPointWithViewPlane(vPosA, vPosB, out hasIntersectPoint, out intersectionPos);
        if (!hasIntersectPoint)
            return;
        // intersectionPos is a point on the line through vPosA and vPosB. The dot product of the two offsets
        // is positive only when both offsets point the same way, which means intersectionPos lies beyond one
        // end of the segment, so the hit is rejected. Example: A=(0,0,0), B=(0,0,10). intersectionPos at z=12
        // gives 12*2=24 and is rejected. intersectionPos at z=4 gives 4*(-6)=-24 and is kept. An endpoint
        // gives 0 and is kept.
        if ((double)Vector3.Dot(intersectionPos - vPosA, intersectionPos - vPosB) > 0.0)
        {
            hasIntersectPoint = false;
        }
        else
        {
            var halfWidth = (float)this.modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth / 2f;
            var halfHeight = (float)this.modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight / 2f;
            // TransformCoordinate divides by w, leaving normalized device x and y. The z value is
            // not used.
            Vector3 vec = Vector3.TransformCoordinate(intersectionPos, modelDesigner.selectedPresentTargetMatVP);
            // x runs from -1 to 1 across the width, and y is flipped so +1 is the top row. For
            // width 800, x = 0 gives 400. For height 600, y = -0.5 gives (0.5 + 1) * 300 = 450.
            vec.X = (vec.X + 1f) * halfWidth;
            vec.Y = (-vec.Y + 1f) * halfHeight;
            scrX = vec.X;
            scrY = vec.Y;
        }
    }
}
