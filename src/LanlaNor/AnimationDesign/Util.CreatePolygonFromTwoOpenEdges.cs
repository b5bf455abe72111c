/*
 * Builds a new polygon from two edges of a mesh component and answers geometric questions about
 * polygons. CreatePolygonFromTwoOpenEdges puts the edges' endpoints into a cyclic order, matches
 * each side of that cycle with an existing edge where it can, and passes the vertex list and edge
 * slots to CreatePolygon. It then reports edges that now touch the endpoints but did not before.
 * RetrievePolyGroups splits a polygon set into edge-connected groups with a breadth-first walk
 * that uses the polygons' generalFlag and generalFlag1 fields as scratch state.
 * GetPolygonAverageNormal and both IsPolygonConvex overloads read vertex positions from each
 * component's ar_VertexGeometryInfos, and the OptimizePolyTriangleFace overloads forward to a
 * fuller overload with default arguments.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <param name="adjVertA">может быть null</param>
        /// <param name="adjVertB">может быть null</param>
        public static void CreatePolygonFromTwoOpenEdges(Edge edge1, Edge edge2, Vertex adjVertA, Vertex adjVertB, out ArrayList createdEdges, out Polygon createdPoly)
        {
            // Space is reserved on edge1's component before anything else happens, as the existing
            // comment asks; every later position lookup goes through each vertex's own component
            // field.
            Component component = edge1.component;

            // Позволить добавить еще один полигон без перераспределения памяти
            component.AllocateNewGeometryInMemory(0, 2, 1);

            // конец создания памяти

            Edge[] edges = new Edge[2] { edge1, edge2 };

            // createdEdges starts empty and is filled only after CreatePolygon returns, by
            // comparing each endpoint's edge list against the neighbEdges snapshot taken below.
            createdEdges = new ArrayList();

            // This snapshot holds every edge that touches the four endpoints before the polygon
            // exists. An edge can appear twice when the two edges share a vertex, which does no
            // harm because the list is only queried with Contains.
            ArrayList neighbEdges = new ArrayList();
            foreach (Edge edge in edges)
            {
                foreach (Edge edge1Neighb in ((Vertex)edge.GetVertA()).GetEdgeArray())
                {
                    neighbEdges.Add(edge1Neighb);
                }

                foreach (Edge edge1Neighb in ((Vertex)edge.GetVertB()).GetEdgeArray())
                {
                    neighbEdges.Add(edge1Neighb);
                }
            }

            // One entry per input edge. isVertexQrderIsInversed stays false for an edge with no
            // polygon, and edgeHasNoPolygons is true only when both PolyA and PolyB are null.
            bool[] isVertexQrderIsInversed = new bool[2];
            bool[] edgeHasNoPolygons = new bool[2];

            for (int i = 0; i < 2; i++)
            {
                edgeHasNoPolygons[i] = edges[i].GetPolyA() == null && edges[i].GetPolyB() == null;
                // PolyA is preferred and PolyB is the fallback, so poly is null only for an edge
                // with no polygon on either side.
                Polygon poly = edges[i].GetPolyA() != null ? (Polygon)edges[i].GetPolyA() : (Polygon)edges[i].GetPolyB();

                // полигон помог бы нам определить порядок вершин
                if (poly != null)
                {
                    Vertex vertA = (Vertex)edges[i].GetVertA();
                    Vertex vertB = (Vertex)edges[i].GetVertB();
                    // The flag later chooses whether this edge's A or B endpoint goes first in the
                    // vertices list.
                    isVertexQrderIsInversed[i] = IsVertexOrderInversedInPoly(vertA, vertB, poly);
                }
            }


            // Endpoints are compared by reference. If the edges share an endpoint it becomes
            // commonVertex and a three-vertex polygon is built; if they share none, commonVertex
            // stays null and four vertices are ordered.
            Vertex commonVertex = null;
            //определить совместную вершину (общую)
            if (edges[0].GetVertA() == edges[1].GetVertA() || edges[0].GetVertA() == edges[1].GetVertB())
            {
                commonVertex = (Vertex)edges[0].GetVertA();
            }
            else if (edges[0].GetVertB() == edges[1].GetVertA() || edges[0].GetVertB() == edges[1].GetVertB())
            {
                commonVertex = (Vertex)edges[0].GetVertB();
            }


            ArrayList vertices = new ArrayList();
            // массив, 2 элемента, индекс 0 - ребро между vertices[0] и vertices[1], индекс 1 - ребро между vertices[1] и vertices[2]
            ArrayList edgesForVertices = new ArrayList();


            // With separate edges, the edge that has a polygon (edges[0] unless it has none, then
            // edges[1]) fixes vertices[0] and vertices[1]. The other edge's endpoints are appended
            // in an order taken from the adjVertA/adjVertB hints, then from existing connecting
            // edges, and finally from a normal comparison.
            if (commonVertex == null)
            {
                // два отдельных объекта

                // по одному ребру никогда не общее

                if (edgeHasNoPolygons[0])
                {
                    // edges[1] is the reference edge here. If its flag is true the order is [A1,
                    // B1], otherwise [B1, A1], and that second order is also used when edges[1]
                    // has no polygon either.
                    if (isVertexQrderIsInversed[1])
                    {
                        vertices.Add(edges[1].GetVertA());
                        vertices.Add(edges[1].GetVertB());
                    }
                    else
                    {
                        vertices.Add(edges[1].GetVertB());
                        vertices.Add(edges[1].GetVertA());
                    }

                    // Использовать общий полигон, брошенную предыдущим выбором, если вершины пересекаются (чтобы не 
                    // определить направление нормали, но, чтобы они пересекали друг друга, нам нужно, чтобы они общий полигон)
                    if (adjVertA != null && adjVertB != null)
                    {
                        // If adjVertB sits at vertices[1] and adjVertA is edges[0].A, then A0 is
                        // placed third, directly after adjVertB. Otherwise the order is chosen so
                        // that, when adjVertA is edges[0].A, A0 comes last and wraps around next
                        // to vertices[0].
                        if (vertices[1] == adjVertB)
                        {
                            if (adjVertA == edges[0].GetVertA())
                            {
                                vertices.Add(edges[0].GetVertA());
                                vertices.Add(edges[0].GetVertB());
                            }
                            else
                            {
                                vertices.Add(edges[0].GetVertB());
                                vertices.Add(edges[0].GetVertA());
                            }
                        }
                        else if (adjVertA == edges[0].GetVertA())
                        {
                            vertices.Add(edges[0].GetVertB());
                            vertices.Add(edges[0].GetVertA());
                        }
                        else
                        {
                            vertices.Add(edges[0].GetVertA());
                            vertices.Add(edges[0].GetVertB());
                        }
                    }
                    else
                    {
                        // расположения вершин сформирована в направлении вращения против часовой стрелки
                        BaseVertex vertex0 = edges[0].GetVertA();
                        BaseVertex vertex1 = edges[0].GetVertB();
                        // In this branch no endpoint is shared: common is simply vertices[0] and
                        // other is vertices[1].
                        Vertex common = (Vertex)vertices[0];

                        Vertex other = (Vertex)vertices[1];
                        bool orderIsSet = false;
                        // Endpoint vertex0 is tried first, then vertex1. If the checked endpoint
                        // already has an edge to other, it is placed third so it sits next to
                        // other. If it has an edge to common, it is placed last so it wraps next
                        // to common. Example: vertex0 has an edge to other, giving [common, other,
                        // vertex0, vertex1]. The first matching edge wins, and on each edge the
                        // test for other comes before the test for common.
                        for (int i = 0; i < 2; i++)
                        {
                            // просматривать вершины на любом краю треугольников
                            BaseVertex checkedVertex;
                            if (i == 0)
                            {
                                checkedVertex = vertex0;
                            }
                            else
                            {
                                checkedVertex = vertex1;
                            }
                            // соседние ребра
                            foreach (Edge edge in checkedVertex.GetEdgeArray())
                            {
                                BaseVertex vertA = edge.GetVertA();
                                BaseVertex vertB = edge.GetVertB();
                                if (vertA == other || vertB == other)
                                {
                                    if (i == 0)
                                    {
                                        vertices.Add(vertex0);
                                        vertices.Add(vertex1);
                                    }
                                    else
                                    {
                                        vertices.Add(vertex1);
                                        vertices.Add(vertex0);
                                    }
                                    orderIsSet = true;
                                    break;
                                }
                                else if (vertA == common || vertB == common)
                                {
                                    if (i == 0)
                                    {
                                        vertices.Add(vertex1);
                                        vertices.Add(vertex0);
                                    }
                                    else
                                    {
                                        vertices.Add(vertex0);
                                        vertices.Add(vertex1);
                                    }
                                    orderIsSet = true;
                                    break;
                                }
                            }

                            if (orderIsSet)
                            {
                                break;
                            }
                        }

                        // When no connecting edge is found, the order comes from two triangle
                        // normals. cross0 is the normal of (common, other, vertex0) and
                        // crossResult is the normal of (common, vertex0, vertex1). A negative dot
                        // product means the two windings disagree, so vertex1 goes third. A dot
                        // product of exactly zero keeps vertex0 third.
                        if (!orderIsSet)
                        {
                            // вычислить направление нормали
                            Vector3 cross0 = Vector3.Cross(other.component.ar_VertexGeometryInfos[other.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX, vertex0.component.ar_VertexGeometryInfos[vertex0.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX);

                            Vector3 crossResult = Vector3.Cross(vertex0.component.ar_VertexGeometryInfos[vertex0.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX, vertex1.component.ar_VertexGeometryInfos[vertex1.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX);

                            if (Vector3.Dot(cross0, crossResult) < 0)
                            {
                                vertices.Add(vertex1);
                                vertices.Add(vertex0);
                            }
                            else
                            {
                                vertices.Add(vertex0);
                                vertices.Add(vertex1);
                            }
                        }
                    }
                }
                else
                {
                    // This mirrors the branch above with the roles swapped: edges[0] has a
                    // polygon, so its own flag decides the first two vertices, and edges[1]
                    // supplies the last two.
                    if (isVertexQrderIsInversed[0])
                    {
                        vertices.Add(edges[0].GetVertA());
                        vertices.Add(edges[0].GetVertB());

                    }
                    else
                    {
                        vertices.Add(edges[0].GetVertB());
                        vertices.Add(edges[0].GetVertA());
                    }

                    // Использовать общий полигон, брошенную предыдущим выбором, если вершины пересекаются (чтобы не 
                    // определить направление нормали, но, чтобы они пересекали друг друга, нам нужно, чтобы они общий полигон)
                    if (adjVertA != null && adjVertB != null)
                    {
                        // If adjVertA sits at vertices[1], then adjVertB is placed third when it
                        // is edges[1].A. Otherwise, when adjVertB is edges[1].A, A1 goes last and
                        // so wraps next to vertices[0].
                        if (vertices[1] == adjVertA)
                        {
                            if (adjVertB == edges[1].GetVertA())
                            {
                                vertices.Add(edges[1].GetVertA());
                                vertices.Add(edges[1].GetVertB());
                            }
                            else
                            {
                                vertices.Add(edges[1].GetVertB());
                                vertices.Add(edges[1].GetVertA());
                            }
                        }
                        else if (adjVertB == edges[1].GetVertA())
                        {
                            vertices.Add(edges[1].GetVertB());
                            vertices.Add(edges[1].GetVertA());
                        }
                        else
                        {
                            vertices.Add(edges[1].GetVertA());
                            vertices.Add(edges[1].GetVertB());
                        }
                    }
                    else
                    {
                        // расположения вершин сформирована в направлении вращения против часовой стрелки
                        BaseVertex vertex0 = edges[1].GetVertA();
                        BaseVertex vertex1 = edges[1].GetVertB();
                        Vertex common = (Vertex)vertices[0];

                        Vertex other = (Vertex)vertices[1];

                        bool orderIsSet = false;
                        for (int i = 0; i < 2; i++)
                        {
                            // просматривать вершины на любом краю треугольников
                            BaseVertex checkedVertex;
                            if (i == 0)
                            {
                                checkedVertex = vertex0;
                            }
                            else
                            {
                                checkedVertex = vertex1;
                            }
                            // соседние ребра
                            foreach (Edge edge in checkedVertex.GetEdgeArray())
                            {
                                BaseVertex vertA = edge.GetVertA();
                                BaseVertex vertB = edge.GetVertB();
                                if (vertA == other || vertB == other)
                                {
                                    if (i == 0)
                                    {
                                        vertices.Add(vertex0);
                                        vertices.Add(vertex1);
                                    }
                                    else
                                    {
                                        vertices.Add(vertex1);
                                        vertices.Add(vertex0);
                                    }
                                    orderIsSet = true;
                                    break;
                                }
                                else if (vertA == common || vertB == common)
                                {
                                    if (i == 0)
                                    {
                                        vertices.Add(vertex1);
                                        vertices.Add(vertex0);
                                    }
                                    else
                                    {
                                        vertices.Add(vertex0);
                                        vertices.Add(vertex1);
                                    }
                                    orderIsSet = true;
                                    break;
                                }
                            }

                            if (orderIsSet)
                            {
                                break;
                            }
                        }

                        if (!orderIsSet)
                        {
                            // вычислить направление нормали
                            Vector3 cross0 = Vector3.Cross(other.component.ar_VertexGeometryInfos[other.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX, vertex0.component.ar_VertexGeometryInfos[vertex0.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX);

                            Vector3 crossResult = Vector3.Cross(vertex0.component.ar_VertexGeometryInfos[vertex0.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX, vertex1.component.ar_VertexGeometryInfos[vertex1.vertexIndexInArray].vPos_XXX - common.component.ar_VertexGeometryInfos[common.vertexIndexInArray].vPos_XXX);

                            if (Vector3.Dot(cross0, crossResult) < 0)
                            {
                                vertices.Add(vertex1);
                                vertices.Add(vertex0);
                            }
                            else
                            {
                                vertices.Add(vertex0);
                                vertices.Add(vertex1);
                            }
                        }
                    }
                }


                // Slot i holds the edge from vertices[i] to vertices[(i+1)%4]. The layout is
                // [reference edge, null, second edge, null]. The two null slots join the two input
                // edges and are filled below when an open edge already connects those vertices.
                edgesForVertices.Add(edgeHasNoPolygons[0] ? edges[1] : edges[0]);
                edgesForVertices.Add(null);

                edgesForVertices.Add(edgeHasNoPolygons[0] ? edges[0] : edges[1]);
                edgesForVertices.Add(null);
            }
            else
            {

                // With a shared endpoint, edges[0] supplies the first two vertices in the order
                // given by its flag, and edges[1]'s other endpoint becomes the third.
                if (isVertexQrderIsInversed[0])
                {
                    vertices.Add(edges[0].GetVertA());
                    vertices.Add(edges[0].GetVertB());
                }
                else
                {
                    vertices.Add(edges[0].GetVertB());
                    vertices.Add(edges[0].GetVertA());
                }



                // Whichever endpoint of edges[1] is not the shared vertex becomes vertices[2].
                if (edges[1].GetVertA() != commonVertex)
                {
                    vertices.Add(edges[1].GetVertA());
                }
                else
                {
                    vertices.Add(edges[1].GetVertB());
                }


                edgesForVertices.Add(edges[0]);

                // Slot 0 is always edges[0]. edges[1] goes in slot 1 (1→2) when the shared vertex
                // is vertices[1], and in slot 2 (2→0) when it is vertices[0]. Example: vertices
                // [B0, A0, X] with A0 shared gives slots [e0, e1, null].
                if (commonVertex == vertices[1])
                {
                    edgesForVertices.Add(edges[1]);
                    edgesForVertices.Add(null);
                }
                else
                {
                    edgesForVertices.Add(null);
                    edgesForVertices.Add(edges[1]);
                }

            }


            // Every null slot is matched, where possible, with an existing edge between vert0 and
            // vert1 that has at least one free polygon side. The first such edge in vert0's list
            // is used, and the slot stays null if none exists. The modulo closes the loop from the
            // last vertex back to vertices[0].
            for (int i = 0; i < vertices.Count; i++)
            {
                Vertex vert0 = (Vertex)vertices[i];
                Vertex vert1 = (Vertex)vertices[(i + 1) % (vertices.Count)];

                if (edgesForVertices[i] == null)
                {
                    // попробовать создать общее ребро

                    foreach (Edge edge in vert0.GetEdgeArray())
                    {
                        if (edge.GetPolyA() == null || edge.GetPolyB() == null)
                        {
                            if ((edge.GetVertA() == vert0 && edge.GetVertB() == vert1) || (edge.GetVertA() == vert1 && edge.GetVertB() == vert0))
                            {
                                edgesForVertices[i] = edge;
                                break;
                            }
                        }
                    }

                }

            }

            // The component is taken from vertices[0], and the edge slots are passed as they
            // stand, null entries included.
            CreatePolygon(((Vertex)vertices[0]).component, vertices, edgesForVertices, out createdPoly);

            // Any edge on an input endpoint that was missing from the snapshot is reported once.
            // Every vertex of the new polygon is one of these endpoints, so every edge touching
            // one of its vertices is checked.
            foreach (Edge edge in edges)
            {
                foreach (Edge neighbEdge in (edge.GetVertA()).GetEdgeArray())
                {
                    if (!neighbEdges.Contains(neighbEdge) && !createdEdges.Contains(neighbEdge))
                    {
                        createdEdges.Add(neighbEdge);
                    }
                }

                foreach (Edge neighbEdge in (edge.GetVertB()).GetEdgeArray())
                {
                    if (!neighbEdges.Contains(neighbEdge) && !createdEdges.Contains(neighbEdge))
                    {
                        createdEdges.Add(neighbEdge);
                    }
                }
            }
        }

        /// <summary>
        /// groups of polygones, selected polygones in each group 
        /// are unique and not connected to polygones of others groups via vertices/edges 
        /// в группах посредством ребра соседи
        /// </summary>
        public static ArrayList RetrievePolyGroups(Component c, ArrayList polysIn)
        {
            // Each element of resultList is an ArrayList holding one group.
            ArrayList resultList = new ArrayList();

            // generalFlag marks membership in polysIn, and generalFlag1 marks "not yet grouped".
            // Polygons outside polysIn are only cleared on generalFlag; the neighbour test
            // requires both flags, so they are never picked.
            foreach (Polygon poly in c.ar_Polys)
            {
                poly.generalFlag = false;
            }

            foreach (Polygon poly in polysIn)
            {
                poly.generalFlag = true;
                poly.generalFlag1 = true;
            }

            // startIndex only moves forward. Each outer pass resumes scanning polysIn after the
            // previous start polygon and takes the first one still marked generalFlag1. The loop
            // ends when no such polygon is left, and a duplicate entry in polysIn is skipped
            // because its flag was already cleared.
            int startIndex = 0;
            while (true)
            {
                Polygon startPoly = null;

                // получить надлежащий начальный полигон.
                // переместите мимо текущего индекса, если завершена группа поиска
                for (int i = startIndex; i < polysIn.Count; i++)
                {
                    Polygon polyTemp = (Polygon)polysIn[i];
                    if (polyTemp.generalFlag1)
                    {
                        startIndex = i + 1;
                        startPoly = polyTemp;
                        break;
                    }
                }

                if (startPoly == null)
                {
                    break;
                }

                // The group is added to the results first and filled in place afterwards.
                ArrayList polyGroup = new ArrayList();
                resultList.Add(polyGroup);

                // подобрать соседние полигоны

                ArrayList addedSources = new ArrayList();
                addedSources.Add(startPoly);

                // This is a breadth-first walk level by level: addedSources is the current
                // frontier, its polygons are appended and marked grouped, and their unvisited edge
                // neighbours form the next frontier. A neighbour is marked when it is queued, so a
                // polygon reached from two frontier polygons is added only once.
                while (addedSources.Count > 0)
                {
                    foreach (Polygon addedSourcePoly in addedSources)
                    {
                        polyGroup.Add(addedSourcePoly);
                        addedSourcePoly.generalFlag1 = false;
                    }

                    ArrayList newAddedSources = new ArrayList();

                    foreach (Polygon polyForAdding in addedSources)
                    {
                        // Adjacency goes through shared edges only. The first four edge indices
                        // are stored in edge0 to edge3 and the rest in edgesExtended, offset by 4.
                        // For example, i = 5 reads edgesExtended[1].
                        for (int i = 0; i < c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].numEdges_XXX; i++)
                        {
                            int edgeIndex;
                            switch (i)
                            {
                                case 0:
                                    edgeIndex = c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].edge0;
                                    break;
                                case 1:
                                    edgeIndex = c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].edge1;
                                    break;
                                case 2:
                                    edgeIndex = c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].edge2;
                                    break;
                                case 3:
                                    edgeIndex = c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].edge3;
                                    break;
                                default:
                                    edgeIndex = c.ar_PolyEdgeInfos[polyForAdding.polyIndexInArray].edgesExtended[i - 4];
                                    break;
                            }

                            // These are the indices of the two polygons on this edge, where -1
                            // means there is none. The current polygon is one of them, and it
                            // fails the generalFlag1 test because it is already marked.
                            int polyAInd = c.ar_EdgeGeometryInfos[edgeIndex].polyA;
                            int polyBInd = c.ar_EdgeGeometryInfos[edgeIndex].polyB;

                            if (polyAInd > -1 && c.ar_Polys[polyAInd].generalFlag && c.ar_Polys[polyAInd].generalFlag1)
                            {
                                c.ar_Polys[polyAInd].generalFlag1 = false;
                                newAddedSources.Add(c.ar_Polys[polyAInd]);
                            }

                            if (polyBInd > -1 && c.ar_Polys[polyBInd].generalFlag && c.ar_Polys[polyBInd].generalFlag1)
                            {
                                c.ar_Polys[polyBInd].generalFlag1 = false;
                                newAddedSources.Add(c.ar_Polys[polyBInd]);
                            }
                        }
                    }

                    addedSources = newAddedSources;

                }

            }

            return resultList;


        }

        /// <param name="polyVertices">must be at least 3 vertices</param>
        public static Vector3 GetPolygonAverageNormal(ArrayList polyVertices)
        {
            // The normal is averaged over a fan of triangles from vertex 0: triangle (0, i+1, i+2)
            // for each i. The unit normals are summed and the sum is not normalized, so a flat
            // quad returns a vector of length 2. Fewer than three vertices return zero.
            Vector3 averageVec = Vector3.Zero;
            for (int i = 0; i < polyVertices.Count - 2; i++)
            {
                Vector3 dirVec1 = ((Vertex)polyVertices[i + 1]).component.ar_VertexGeometryInfos[((Vertex)polyVertices[i + 1]).vertexIndexInArray].vPos_XXX - ((Vertex)polyVertices[0]).component.ar_VertexGeometryInfos[((Vertex)polyVertices[0]).vertexIndexInArray].vPos_XXX;
                Vector3 dirVec2 = ((Vertex)polyVertices[i + 2]).component.ar_VertexGeometryInfos[((Vertex)polyVertices[i + 2]).vertexIndexInArray].vPos_XXX - ((Vertex)polyVertices[0]).component.ar_VertexGeometryInfos[((Vertex)polyVertices[0]).vertexIndexInArray].vPos_XXX;

                Vector3 cross = Vector3.Cross(dirVec1, dirVec2);
                cross.Normalize();

                // A normal whose length after Normalize is not within 0.1 of 1 is replaced by
                // zero, so it adds nothing to the sum.
                if (Math.Abs(1 - cross.Length()) > 0.1f)
                {
                    // что-то сомнительно
                    cross = Vector3.Zero;
                }

                averageVec = averageVec + cross;


            }

            return averageVec;
        }

        /// <param name="polyVertices">must be at least 3 elements</param>
        /// <param name="averageNormal">used for simple check</param>
        public static bool IsPolygonConvex(ArrayList polyVertices, Vertex movingVertex, Vector3 averageNormal)
        {
            // The first usable corner normal becomes the reference sample, and each later corner
            // normal is compared against it.
            Vector3 sampleNormal = Vector3.Zero;
            bool hasSampleNormal = false;

            // At each corner, dirVec1 points to the next vertex and dirVec2 points to the previous
            // one. For a counter-clockwise square in the XY plane, the corner at the origin has
            // dirVec1 = (1,0,0) and dirVec2 = (0,1,0), giving a cross product of (0,0,1).
            for (int i = 0; i < polyVertices.Count; i++)
            {

                Vertex vPrev = (Vertex)polyVertices[(i + polyVertices.Count - 1) % polyVertices.Count];
                Vertex vCurr = (Vertex)polyVertices[i];
                Vertex vNext = (Vertex)polyVertices[(i + 1) % polyVertices.Count];

                Vector3 dirVec1 = vNext.component.ar_VertexGeometryInfos[vNext.vertexIndexInArray].vPos_XXX - vCurr.component.ar_VertexGeometryInfos[vCurr.vertexIndexInArray].vPos_XXX;
                Vector3 dirVec2 = vPrev.component.ar_VertexGeometryInfos[vPrev.vertexIndexInArray].vPos_XXX - vCurr.component.ar_VertexGeometryInfos[vCurr.vertexIndexInArray].vPos_XXX;

                dirVec1.Normalize();
                if (Math.Abs(1 - dirVec1.Length()) > 0.1f)
                {
                    // что-то сомнительно
                    dirVec1 = Vector3.Zero;
                }
                dirVec2.Normalize();
                if (Math.Abs(1 - dirVec2.Length()) > 0.1f)
                {
                    // что-то сомнительно
                    dirVec2 = Vector3.Zero;
                }

                float dotValue = Vector3.Dot(dirVec1, dirVec2);
                // A dot product within 0.01 of 1 means both neighbours lie in the same direction,
                // giving a zero angle. This returns true only when movingVertex is one of the
                // three vertices involved.
                if (Math.Abs(1 - dotValue) < 0.01f)
                {
                    // лишние вершины имеют угол 0!
                    if (vPrev == movingVertex || vCurr == movingVertex || vNext == movingVertex)
                    {
                        return true;
                    }
                }

                Vector3 cross = Vector3.Cross(dirVec1, dirVec2);
                cross.Normalize();

                // Only cross products that normalize to unit length count, so corners with zeroed
                // direction vectors are skipped. A later corner whose normal points against the
                // sample, such as a reflex corner giving (0,0,-1) in the square example, returns
                // true.
                if (Math.Abs(1 - cross.Length()) < 0.1f)
                {

                    if (!hasSampleNormal)
                    {
                        hasSampleNormal = true;
                        sampleNormal = cross;
                    }
                    else if (Vector3.Dot(cross, sampleNormal) < 0)
                    {
                        return true;
                    }
                }
            }

            // проверка окончательной нормали

            Vector3 averageNormalNow = GetPolygonAverageNormal(polyVertices);

            // позаботьтесь, чтобы полигон противостоял оригинальной средней нормали, если в любом случае это не так, то 
            // все равно полигон будет создан, но тогда мы даже не думаем, что это выпуклый полигон
            if (Vector3.Dot(averageNormal, averageNormalNow) <= 0)
            {
                // The method also returns true when the recomputed fan normal no longer lies in
                // the same half-space as the averageNormal passed in, including the case where
                // they are perpendicular. It returns false only when none of the three checks
                // fired.
                return true;
            }

            return false;

        }

        /// <summary>
        /// This is the same corner test without the moving-vertex and average-normal checks.
        /// Zero-angle corners get no special case, and a corner normal perpendicular to the sample
        /// (dot product of 0) also returns true.
        /// </summary>
        public static bool IsPolygonConvex(ArrayList polyVertices)
        {

            Vector3 sampleNormal = Vector3.Zero;
            bool hasSampleNormal = false;

            for (int i = 0; i < polyVertices.Count; i++)
            {
                Vertex vPrev = (Vertex)polyVertices[(i + polyVertices.Count - 1) % polyVertices.Count];
                Vertex vCurr = (Vertex)polyVertices[i];
                Vertex vNext = (Vertex)polyVertices[(i + 1) % polyVertices.Count];

                Vector3 dirVec1 = vNext.component.ar_VertexGeometryInfos[vNext.vertexIndexInArray].vPos_XXX - vCurr.component.ar_VertexGeometryInfos[vCurr.vertexIndexInArray].vPos_XXX;
                Vector3 dirVec2 = vPrev.component.ar_VertexGeometryInfos[vPrev.vertexIndexInArray].vPos_XXX - vCurr.component.ar_VertexGeometryInfos[vCurr.vertexIndexInArray].vPos_XXX;

                dirVec1.Normalize();
                if (Math.Abs(1 - dirVec1.Length()) > 0.1f)
                {
                    // что-то сомнительно
                    dirVec1 = Vector3.Zero;
                }
                dirVec2.Normalize();
                if (Math.Abs(1 - dirVec2.Length()) > 0.1f)
                {
                    // что-то сомнительно
                    dirVec2 = Vector3.Zero;
                }

                Vector3 cross = Vector3.Cross(dirVec1, dirVec2);
                cross.Normalize();

                if (Math.Abs(1 - cross.Length()) < 0.1f)
                {
                    if (!hasSampleNormal)
                    {
                        hasSampleNormal = true;
                        sampleNormal = cross;
                    }
                    else if (Vector3.Dot(cross, sampleNormal) <= 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// поможет избежать пересечения граней для полигона из 3 вершин
        /// </summary>
        public static bool OptimizePolyTriangleFace(Polygon poly)
        {
            // Calls the overload below with mustNoEmptyFace set to false and discards both out
            // flags.
            bool temp1, temp2;
            return OptimizePolyTriangleFace(poly, false, out temp1, out temp2);
        }

        /// <summary>
        /// поможет избежать пересечения граней для полигона из 3 вершин
        /// </summary>
        /// <param name="mustNoEmptyFace">если истина, простая форма несть избежания пустого лица, любой вопиющий polys, возвращающий указатели будет ложным, вторым и третьим</param>
        /// <param name="currentPolysHasOverlappedFaces">указывает, если полигоны, непосредственно связанные с полигоном, который стал нечетным</param>
        /// <param name="currentPolysHasEmptyFaces">указывает, если полигоны, непосредственно связанный с полигоном, который стал нечетным</param>
        public static bool OptimizePolyTriangleFace(Polygon poly, bool mustNoEmptyFace, out bool currentPolysHasOverlappedFaces, out bool currentPolysHasEmptyFaces)
        {
            bool temp;
            // Calls the seven-parameter overload with two further arguments set to false and
            // discards its last out value.
            return OptimizePolyTriangleFace(poly, mustNoEmptyFace, false, false, out currentPolysHasOverlappedFaces, out currentPolysHasEmptyFaces, out temp);
        }
    }
}
