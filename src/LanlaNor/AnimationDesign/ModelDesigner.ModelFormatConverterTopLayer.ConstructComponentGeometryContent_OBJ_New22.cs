/*
 * Turns indexed point data (positions, optional normals and per-face lists of point indices) into
 * a component's vertex, edge and polygon arrays with all their links. The method can first narrow
 * the points to the span the faces actually use, then builds temporary mesh points, one edge per
 * face side, and mesh faces. Faces with fewer than three points, out-of-range indices or a
 * repeated point are discarded. Kept faces claim edges through each point's edge list, so
 * neighbouring faces can end up sharing one edge, and only edges that got a face become component
 * edges. Vertices, edges and polygons are then created on the component in that order,
 * cross-linked, and face and vertex index mappings are reported back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Positions are multiplied by scale, and normals are copied per point when given.
            /// ar_vIndexMap, if not null, gets one absolute source point index appended per created
            /// vertex. vertexMappings, if not null, must hold at least one slot per point in the
            /// used range and receives vertex indices. faceMappings gets, for each input face, its
            /// index among the kept faces, or -1 if that face was discarded. When the range is
            /// narrowed, the caller's arFaceIndices entries are rebased in place.
            /// </summary>
            private static void ConstructComponentGeometryContent_OBJ_New22(
    BaseComponent component,
    float scale,
    Vector3[] points,
    ArrayList ar_vIndexMap,
    Vector3[] normals,
    FaceInts[] arFaceIndices,
    bool checkPositionRange,
    int[] vertexMappings,
    out int[] faceMappings
)
            {
                // By default the whole points array is used and face indices are taken as
                // absolute.
                int sourcePointStartIndex = 0;
                int sourcePointCount = points.Length;

                //
                // Check vertex index range.
                // Find smallest sized array that still contains
                // all source points referred to by source faces.
                // This may speed things up quite a lot if the input
                // data was just split up from a whole model file.
                //
                if (checkPositionRange)
                {
                    // Sentinels. If no face has any point, min stays above max and the full range
                    // is kept.
                    int minPosIndex = Int32.MaxValue;
                    int maxPosIndex = Int32.MinValue;

                    // Determine index range from polygon data.
                    for (int i = 0; i < arFaceIndices.Length; i++)
                    {
                        // The first four indices of a face live in point0..point3 and any further
                        // ones in the points list at j - 4, cast to int. Every index walk below
                        // uses this same layout.
                        for (int j = 0; j < arFaceIndices[i].numCount; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (arFaceIndices[i].point0 < minPosIndex) { minPosIndex = arFaceIndices[i].point0; }
                                    if (arFaceIndices[i].point0 > maxPosIndex) { maxPosIndex = arFaceIndices[i].point0; }
                                    break;
                                case 1:
                                    if (arFaceIndices[i].point1 < minPosIndex) { minPosIndex = arFaceIndices[i].point1; }
                                    if (arFaceIndices[i].point1 > maxPosIndex) { maxPosIndex = arFaceIndices[i].point1; }
                                    break;
                                case 2:
                                    if (arFaceIndices[i].point2 < minPosIndex) { minPosIndex = arFaceIndices[i].point2; }
                                    if (arFaceIndices[i].point2 > maxPosIndex) { maxPosIndex = arFaceIndices[i].point2; }
                                    break;
                                case 3:
                                    if (arFaceIndices[i].point3 < minPosIndex) { minPosIndex = arFaceIndices[i].point3; }
                                    if (arFaceIndices[i].point3 > maxPosIndex) { maxPosIndex = arFaceIndices[i].point3; }
                                    break;
                                default:
                                    if ((int)arFaceIndices[i].points[j - 4] < minPosIndex) { minPosIndex = (int)arFaceIndices[i].points[j - 4]; }
                                    if ((int)arFaceIndices[i].points[j - 4] > maxPosIndex) { maxPosIndex = (int)arFaceIndices[i].points[j - 4]; }
                                    break;
                            }
                        }
                    }

                    // Skipped when no indices were seen, so an empty face list keeps the whole
                    // array.
                    if (minPosIndex <= maxPosIndex)
                    {
                        // Example: faces using indices 100..149 with 500 points give start 100 and
                        // count 50.
                        sourcePointStartIndex = Math.Max(0, Math.Min(points.Length - 1, minPosIndex));
                        // Clamped so the count never exceeds the number of source points.
                        sourcePointCount = Math.Max(0, Math.Min(points.Length, maxPosIndex - minPosIndex + 1));
                    }

                    // Adjust polygon indices so they index into smaller position array.
                    if (sourcePointStartIndex > 0)
                    {
                        // Shift every face index down by the start so that index 100 becomes 0.
                        // The array elements are changed in place, and from here on all face
                        // indices refer to meshPoints, not to points.
                        for (int i = 0; i < arFaceIndices.Length; i++)
                        {
                            for (int j = 0; j < arFaceIndices[i].numCount; j++)
                            {
                                switch (j)
                                {
                                    case 0: arFaceIndices[i].point0 -= sourcePointStartIndex; break;
                                    case 1: arFaceIndices[i].point1 -= sourcePointStartIndex; break;
                                    case 2: arFaceIndices[i].point2 -= sourcePointStartIndex; break;
                                    case 3: arFaceIndices[i].point3 -= sourcePointStartIndex; break;
                                    default: arFaceIndices[i].points[j - 4] = ((int)arFaceIndices[i].points[j - 4]) - sourcePointStartIndex; break;
                                }
                            }
                        }
                    }
                }

                // Count number of edges ( + edge per poly point per face ). No edge sharing yet.
                int edgeCounter = 0;
                {
                    for (int i = 0; i < arFaceIndices.Length; i++)
                    {
                        // One edge slot per face side, so this is an upper bound. Shared sides are
                        // merged later, and the surplus slots stay unused.
                        edgeCounter += arFaceIndices[i].numCount;
                    }
                }
                MeshEdge_New[] meshEdges = new MeshEdge_New[edgeCounter];
                // Reused from here as the next free slot in meshEdges.
                edgeCounter = 0;

                MeshPoint_New[] meshPoints = new MeshPoint_New[sourcePointCount];
                // meshPoints[k] stands for points[start + k], and sourcePointIndex keeps the
                // absolute index for the mappings at the end.
                for (int i = sourcePointStartIndex; i < sourcePointStartIndex + sourcePointCount; i++)
                {
                    meshPoints[i - sourcePointStartIndex].sourcePointIndex = i;
                    meshPoints[i - sourcePointStartIndex].vPos = scale * points[i];
                    // Without normals, vNormal keeps its default value, which later becomes the
                    // smooth group normal.
                    if (normals != null)
                    {
                        meshPoints[i - sourcePointStartIndex].vNormal = normals[i];
                    }
                }

                // Sized for every input face, but only kept faces are filled, packed from 0 by
                // meshFaceCounter.
                MeshFace_New[] meshFaces = new MeshFace_New[arFaceIndices.Length];
                int meshFaceCounter = 0;

                // Check some faces are not degenerate/duplicate/invalid.
                // We need to store whether the facei should be discarded.
                bool[] discardFace = new bool[arFaceIndices.Length];
                {
                    for (int i = 0; i < arFaceIndices.Length; i++)
                    {
                        // A face needs at least three points to be a polygon.
                        if (arFaceIndices[i].numCount < 3)
                        {
                            discardFace[i] = true;
                        }
                        else
                        {
                            bool facePointRangeOK = true;

                            // Check each point in range.
                            for (int j = 0; j < arFaceIndices[i].numCount; j++)
                            {
                                int posIndex = -1;
                                switch (j)
                                {
                                    case 0: posIndex = arFaceIndices[i].point0; break;
                                    case 1: posIndex = arFaceIndices[i].point1; break;
                                    case 2: posIndex = arFaceIndices[i].point2; break;
                                    case 3: posIndex = arFaceIndices[i].point3; break;
                                    default: posIndex = (int)arFaceIndices[i].points[j - 4]; break;
                                }
                                // Checked against meshPoints, so after any rebasing. An index that
                                // fell outside the narrowed range is rejected here instead of
                                // failing later.
                                if (posIndex < 0 || posIndex >= meshPoints.Length)
                                {
                                    facePointRangeOK = false;
                                    break;
                                }
                            }
                            if (!facePointRangeOK)
                            {
                                discardFace[i] = true;
                            }
                            else
                            {
                                // Edges are added before the repeated-point check below. If that
                                // check then discards the face, its edges never get a face
                                // (meshFaceA stays -1) and are filtered out when component edges
                                // are made.
                                for (int j = 0; j < arFaceIndices[i].numCount; j++)
                                {
                                    int posIndex = -1;
                                    switch (j)
                                    {
                                        case 0: posIndex = arFaceIndices[i].point0; break;
                                        case 1: posIndex = arFaceIndices[i].point1; break;
                                        case 2: posIndex = arFaceIndices[i].point2; break;
                                        case 3: posIndex = arFaceIndices[i].point3; break;
                                        default: posIndex = (int)arFaceIndices[i].points[j - 4]; break;
                                    }

                                    int posIndex2 = -1;
                                    // Wraps the last point back to the first. With four points the
                                    // sides are 0-1, 1-2, 2-3 and 3-0.
                                    int sideNext = (j + 1) % arFaceIndices[i].numCount;
                                    switch (sideNext)
                                    {
                                        case 0: posIndex2 = arFaceIndices[i].point0; break;
                                        case 1: posIndex2 = arFaceIndices[i].point1; break;
                                        case 2: posIndex2 = arFaceIndices[i].point2; break;
                                        case 3: posIndex2 = arFaceIndices[i].point3; break;
                                        // Reached only when the next point is the fifth or later,
                                        // stored in the points list.
                                        default: posIndex2 = (int)arFaceIndices[i].points[(j + 1) % arFaceIndices[i].numCount - 4]; break;
                                    }

                                    // add edge from point A to point B
                                    meshEdges[edgeCounter].meshPointA = posIndex;
                                    meshEdges[edgeCounter].meshPointB = posIndex2;
                                    meshEdges[edgeCounter].meshFaceA = -1;
                                    meshEdges[edgeCounter].meshFaceB = -1;
                                    // Both endpoints record the edge, so it can be found later
                                    // from either end.
                                    MeshPoint_New.AddEdge(ref meshPoints[posIndex], edgeCounter);
                                    MeshPoint_New.AddEdge(ref meshPoints[posIndex2], edgeCounter);
                                    edgeCounter++;
                                }

                                // Discard face if some points are referred to more than once
                                // e.g. bowtie/hourglass configuration with point 0 and point 2 being the same point.
                                for (int j = 0; j < arFaceIndices[i].numCount; j++)
                                {
                                    int posIndex = -1;
                                    switch (j)
                                    {
                                        case 0: posIndex = arFaceIndices[i].point0; break;
                                        case 1: posIndex = arFaceIndices[i].point1; break;
                                        case 2: posIndex = arFaceIndices[i].point2; break;
                                        case 3: posIndex = arFaceIndices[i].point3; break;
                                        default: posIndex = (int)arFaceIndices[i].points[j - 4]; break;
                                    }
                                    // Compares every pair of points in the face. A bowtie such as
                                    // 5,8,5,9 is discarded because positions 0 and 2 are equal.
                                    for (int k = j + 1; k < arFaceIndices[i].numCount; k++)
                                    {
                                        int posIndex2 = -1;
                                        switch (k)
                                        {
                                            case 0: posIndex2 = arFaceIndices[i].point0; break;
                                            case 1: posIndex2 = arFaceIndices[i].point1; break;
                                            case 2: posIndex2 = arFaceIndices[i].point2; break;
                                            case 3: posIndex2 = arFaceIndices[i].point3; break;
                                            default: posIndex2 = (int)arFaceIndices[i].points[k - 4]; break;
                                        }

                                        if (posIndex == posIndex2)
                                        {
                                            discardFace[i] = true;
                                            break;
                                        }
                                    }
                                    // Stops the outer scan as soon as one repeat is found.
                                    if (discardFace[i])
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Create meshFaces( with meshPoints )
                int[] faceMappings1 = new int[arFaceIndices.Length];
                for (int i = 0; i < faceMappings1.Length; i++)
                {
                    // -1 means the face mapping is missing because the face was discarded
                    // for being invalid in some way.
                    faceMappings1[i] = -1;
                    // Discarded faces keep mapping -1 and create no mesh face.
                    if (!discardFace[i])
                    {
                        // Find the edges for this polygon
                        int[] edgeMap = new int[arFaceIndices[i].numCount];
                        // First pass: pick one edge for each side, so that the second pass can
                        // link faces and edges.
                        for (int sideIndex = 0; sideIndex < arFaceIndices[i].numCount; sideIndex++)
                        {
                            int posIndex = -1;
                            switch (sideIndex)
                            {
                                case 0: posIndex = arFaceIndices[i].point0; break;
                                case 1: posIndex = arFaceIndices[i].point1; break;
                                case 2: posIndex = arFaceIndices[i].point2; break;
                                case 3: posIndex = arFaceIndices[i].point3; break;
                                default: posIndex = (int)arFaceIndices[i].points[sideIndex - 4]; break;
                            }
                            int posIndex2 = -1;
                            int sideNext = (sideIndex + 1) % arFaceIndices[i].numCount;
                            switch (sideNext)
                            {
                                case 0: posIndex2 = arFaceIndices[i].point0; break;
                                case 1: posIndex2 = arFaceIndices[i].point1; break;
                                case 2: posIndex2 = arFaceIndices[i].point2; break;
                                case 3: posIndex2 = arFaceIndices[i].point3; break;
                                default: posIndex2 = (int)arFaceIndices[i].points[(sideIndex + 1) % arFaceIndices[i].numCount - 4]; break;
                            }
                            // Repeated points were discarded above, so a zero-length side here
                            // means the earlier checks and this loop disagree.
                            if (posIndex == posIndex2)
                            {
                                throw new Exception();
                            }

                            // Find the edge referring to both vertices (in any order)
                            int edge = -1;
                            // Any edge in posIndex's list that also touches posIndex2 joins the
                            // same two points. The last one that still has a free face slot wins,
                            // so it may be an edge created for a neighbouring face. This is how
                            // two faces sharing a side can end up on one edge while the other copy
                            // stays unused.
                            foreach (int candidateEdge in MeshPoint_New.GetEdges(ref meshPoints[posIndex]))
                            {
                                if (meshEdges[candidateEdge].meshPointA == posIndex2 || meshEdges[candidateEdge].meshPointB == posIndex2)
                                {
                                    // Only add the edge to this poly if one of its faces is not already set, meaning that the edge doesn't already have two faces.
                                    // If an edge already has two faces then it cannot belong to another face.
                                    if (meshEdges[candidateEdge].meshFaceA == -1 || meshEdges[candidateEdge].meshFaceB == -1)
                                    {
                                        edge = candidateEdge;
                                    }
                                }
                            }
                            // No edge joining these points has a free face slot.
                            if (edge == -1)
                            {
                                throw new Exception();
                            }
                            edgeMap[sideIndex] = edge;
                        }
                        // Construct polygon
                        faceMappings1[i] = meshFaceCounter;

                        // Second pass: record points in input order and tie each side's edge to
                        // this face.
                        for (int sideIndex = 0; sideIndex < arFaceIndices[i].numCount; sideIndex++)
                        {
                            int meshPointIndex = -1;
                            switch (sideIndex)
                            {
                                case 0: meshPointIndex = arFaceIndices[i].point0; break;
                                case 1: meshPointIndex = arFaceIndices[i].point1; break;
                                case 2: meshPointIndex = arFaceIndices[i].point2; break;
                                case 3: meshPointIndex = arFaceIndices[i].point3; break;
                                default: meshPointIndex = (int)arFaceIndices[i].points[sideIndex - 4]; break;
                            }

                            // Set the points for the face ( must be in counter-clockwise winding order )
                            MeshFace_New.AddPoint(ref meshFaces[meshFaceCounter], meshPointIndex);

                            // Join this face to its edges in both directions
                            if (meshEdges[edgeMap[sideIndex]].meshFaceA == -1)
                            {
                                // The first face to claim an edge fills slot A and the second
                                // fills slot B. Because of this, meshFaceA != -1 below means the
                                // edge is used by at least one face.
                                meshEdges[edgeMap[sideIndex]].meshFaceA = meshFaceCounter;
                            }
                            else
                            {
                                meshEdges[edgeMap[sideIndex]].meshFaceB = meshFaceCounter;
                            }

                            MeshFace_New.AddEdge(ref meshFaces[meshFaceCounter], edgeMap[sideIndex]);
                        }
                        // Only kept faces advance the counter, which keeps faceMappings1 values
                        // dense.
                        meshFaceCounter++;
                    }
                }

                // Create vertex array
                component.ExpandVertexArray(meshPoints.Length);
                // One vertex per mesh point, including points no kept face refers to. ar_vIndexMap
                // receives the absolute source indices in vertex creation order.
                for (int i = 0; i < meshPoints.Length; i++)
                {
                    Vertex newVertex = new Vertex(component);
                    component.AddVertexIntoArray(newVertex);
                    meshPoints[i].vertex = newVertex.vertexIndexInArray;
                    if (ar_vIndexMap != null)
                    {
                        ar_vIndexMap.Add(meshPoints[i].sourcePointIndex);
                    }
                }

                // Create edge array
                edgeCounter = 0;
                // Count only edges claimed by a face. Unused per-side copies and edges of
                // discarded faces are dropped.
                for (int i = 0; i < meshEdges.Length; i++)
                {
                    if (meshEdges[i].meshFaceA != -1)
                    {
                        edgeCounter++;
                    }
                }
                component.ExpandEdgeArray(edgeCounter);
                // Component edges are created in meshEdges order, skipping unused ones.
                // meshEdges[i].edge is valid only for used edges.
                for (int i = 0; i < meshEdges.Length; i++)
                {
                    if (meshEdges[i].meshFaceA != -1)
                    {
                        Edge newEdge = new Edge(component);
                        component.AddEdgeIntoArray(newEdge);
                        meshEdges[i].edge = newEdge.edgeIndexInArray;
                    }
                }


                // Create polygon array
                component.ExpandPolyArray(arFaceIndices.Length);
                // Polygons are created in input face order for kept faces only. The capacity
                // passed above still counts discarded faces.
                for (int i = 0; i < arFaceIndices.Length; i++)
                {
                    if (faceMappings1[i] != -1)
                    {
                        int[] meshPointIndices = MeshFace_New.GetPoints(ref meshFaces[faceMappings1[i]]);
                        int[] meshEdgeIndices = MeshFace_New.GetEdges(ref meshFaces[faceMappings1[i]]);

                        Polygon newPolygon = new Polygon(component);
                        component.AddPolyIntoArray(newPolygon);

                        meshFaces[faceMappings1[i]].poly = newPolygon.polyIndexInArray;

                        // Vertex j and edge j are added as a pair. Edge j joins point j to point j
                        // + 1, wrapping, as set in the first pass.
                        for (int j = 0; j < meshPointIndices.Length; j++)
                        {
                            BasePolygon.AddVertex(newPolygon, component.ar_Vertexs[meshPoints[meshPointIndices[j]].vertex]);
                            BasePolygon.AddEdge(newPolygon, component.ar_Edges[meshEdges[meshEdgeIndices[j]].edge]);
                        }
                    }
                }


                // Construct edge->polydata links and then link edge data to vertex data.
                for (int i = 0; i < meshEdges.Length; i++)
                {
                    // meshFaceA is always set inside this block, so polyA always names a polygon,
                    // while polyB stays -1 for an edge used by only one face.
                    if (meshEdges[i].meshFaceA != -1)
                    {
                        BaseEdge edge = component.ar_Edges[meshEdges[i].edge];

                        // link edge data to vertex data
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = meshPoints[meshEdges[i].meshPointA].vertex;
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = meshPoints[meshEdges[i].meshPointB].vertex;
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = meshEdges[i].meshFaceA != -1 ? meshFaces[meshEdges[i].meshFaceA].poly : -1;
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = meshEdges[i].meshFaceB != -1 ? meshFaces[meshEdges[i].meshFaceB].poly : -1;
                    }
                }

                // Setup vertex - attachable face linking
                for (int i = 0; i < meshPoints.Length; i++)
                {
                    // Indexes ar_Vertexs by i. This matches meshPoints[i].vertex only when the
                    // component started with no vertices, so vertex creation order must stay as
                    // above.
                    BaseVertex vertex = component.ar_Vertexs[i];

                    {
                        // Add each edge to vertex
                        for (int mIndex = 0; mIndex < meshPoints[i].edgesCount; mIndex++)
                        {
                            int pointEdgeIndex;
                            switch (mIndex)
                            {
                                // A point's first sixteen edges are in edge0..edge15 and the rest
                                // are in its meshEdges list at mIndex - 16.
                                case 0: pointEdgeIndex = meshPoints[i].edge0; break;
                                case 1: pointEdgeIndex = meshPoints[i].edge1; break;
                                case 2: pointEdgeIndex = meshPoints[i].edge2; break;
                                case 3: pointEdgeIndex = meshPoints[i].edge3; break;
                                case 4: pointEdgeIndex = meshPoints[i].edge4; break;
                                case 5: pointEdgeIndex = meshPoints[i].edge5; break;
                                case 6: pointEdgeIndex = meshPoints[i].edge6; break;
                                case 7: pointEdgeIndex = meshPoints[i].edge7; break;
                                case 8: pointEdgeIndex = meshPoints[i].edge8; break;
                                case 9: pointEdgeIndex = meshPoints[i].edge9; break;
                                case 10: pointEdgeIndex = meshPoints[i].edge10; break;
                                case 11: pointEdgeIndex = meshPoints[i].edge11; break;
                                case 12: pointEdgeIndex = meshPoints[i].edge12; break;
                                case 13: pointEdgeIndex = meshPoints[i].edge13; break;
                                case 14: pointEdgeIndex = meshPoints[i].edge14; break;
                                case 15: pointEdgeIndex = meshPoints[i].edge15; break;
                                default: pointEdgeIndex = (int)meshPoints[i].meshEdges[mIndex - 16]; break;
                            }
                            // Edges without a face have no component edge and are skipped.
                            if (meshEdges[pointEdgeIndex].meshFaceA != -1)
                            {
                                BaseVertex.AddEdge(vertex, component.ar_Edges[meshEdges[pointEdgeIndex].edge]);
                            }
                        }
                    }

                    component.ar_VertexGeometryInfos[i].vPos_XXX = meshPoints[i].vPos;
                    // Adjacent polygons are found through the edges just attached, so this must
                    // come after the edge loop.
                    ArrayList ar_adjacentPolys = BaseVertex.GetAllPolysFromEdges(vertex);
                    {
                        // default smooth group
                        VertexSmoothGroup vsg = default(VertexSmoothGroup);
                        // Every vertex gets a single smooth group covering all its adjacent
                        // polygons, with the point's input normal (or default) as its normal.
                        VertexSmoothGroup.AssignPolys(ref vsg, ar_adjacentPolys);
                        vsg.normal = meshPoints[i].vNormal;
                        BaseVertex.AddSmoothGroup(vertex, ref vsg);

                        // The attaching group is built from the smooth groups just added, so it
                        // must follow AddSmoothGroup.
                        ArrayList ar_adjacentPolys2 = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                        {
                            VertexAttachingGroup vag = default(VertexAttachingGroup);
                            VertexAttachingGroup.AssignPolys(ref vag, ar_adjacentPolys2);
                            BaseVertex.AssignAttachingGroup(vertex, ref vag);
                        }
                    }
                }

                // Create vertex mappings ( original vertex indices to new vertex indices )
                if (vertexMappings != null)
                {
                    for (int i = 0; i < component.ar_Vertexs.Length; i++)
                    {
                        // Slots are relative to the range start. With start 100, source point 130
                        // writes vertex i into slot 30.
                        vertexMappings[meshPoints[i].sourcePointIndex - sourcePointStartIndex] = i;
                    }

                }

                // Drops references to the temporary mesh data before the tidy-up call.
                meshPoints = null;
                meshFaces = null;
                discardFace = null;
                meshEdges = null;

                // Assigned last because out parameters must be set before the method returns
                // normally.
                faceMappings = faceMappings1;

                // Runs only after all vertices, edges and polygons have been created and linked.
                component.TidyUpSubobjectArrays();
            }
        }

    }
}
