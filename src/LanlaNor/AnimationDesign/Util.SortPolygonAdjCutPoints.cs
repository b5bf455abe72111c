/*
 * Rebuilds the adjacency links between the cut points on one polygon so they follow the order in
 * which a slicing plane crosses that polygon. The polygon is copied into a temporary component and
 * split into triangles. The split is either a fan from its first vertex or the polygon's own
 * triFaces when present. Each temporary vertex and boundary edge is recorded against its
 * counterpart in the original mesh. The temporary mesh is sliced with the plane, cut points on the
 * added triangle edges are dropped, and the remaining route points are mapped back to the caller's
 * cut points. Links between cut points inside the polygon are cleared first and then re-made
 * pairwise along the routes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SlimDX;

using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {

        /// <summary>
        /// Takes the polygon, the cut points already found on it in the original mesh, and the
        /// cutting plane as a point and a normal. The cut points in polyCutPts are changed in
        /// place: links to points outside the list are kept, and links between points in the list
        /// are rebuilt from the slice of the temporary mesh. Nothing is returned.
        /// </summary>
        private static void SortPolygonAdjCutPoints(BasePolygon poly, ArrayList polyCutPts,
            Vector3 planePt, Vector3 planeNormal)
        {
            
            // create a geometry for the poly only
            Component lowPolyComp = new Component();

            // give it the same transformation matrix as the main model
            lowPolyComp.frame = poly.component.frame;
            lowPolyComp.modelDesignerLocal = ((Component)poly.component).modelDesigner;
            // Sizes for a fan triangulation of an n-sided polygon: n vertices, n - 2 triangles and
            // n + (n - 3) edges, made of n boundary edges plus n - 3 diagonals from vertex 0. A
            // pentagon gives 5 vertices, 3 triangles and 7 edges.
            int numVertices = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
            int numEdges = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX + poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3;
            int numPolys = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;

            // if it already has tri faces defined
            if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
            {
                // With t predefined triangles there are t - 1 inner diagonals, so the edge count
                // becomes n + t - 1. For example, a hexagon split into 4 triangles gives 6 + 4 - 1
                // = 9 edges.
                numPolys = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length;
                numEdges = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX + numPolys - 1;
            }

            lowPolyComp.AllocateNewGeometryInMemory(numVertices, numEdges, numPolys);
            lowPolyComp.lastVertexIndex = numVertices - 1;
            lowPolyComp.lastEdgeIndex = numEdges - 1;
            lowPolyComp.lastPolyIndex = numPolys - 1;
            // numE comes from the polygon's edge info and is used below as the boundary edge
            // count. Boundary edges fill slots 0 to numE - 1 and every added diagonal sits at
            // index numE or higher, which the cut point filter after slicing relies on.
            int numE = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX;

            // These tables key temporary vertices and boundary edges to the original mesh's Vertex
            // and Edge objects, and are how cut points from the slice are matched back later.
            Hashtable vertexMap = new Hashtable();
            Hashtable edgeMap = new Hashtable();

            // vertexOffset rotates the vertex order: temporary vertex i takes original relative
            // vertex (i + start) % n. With n = 5 and start = 2, temporary vertices 0 to 4 come
            // from relative vertices 2, 3, 4, 0 and 1. Edges are rotated the same way below.
            int start = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexOffset;

            
            for (int i = 0; i < numVertices; i++)
            {
                lowPolyComp.ar_Vertexs[i] = new Vertex(lowPolyComp);
                lowPolyComp.ar_Vertexs[i].isIsolated = false;
                lowPolyComp.ar_Vertexs[i].vertexIndexInArray = i;

                // get this relative index of this vertex in the original poly
                int rel = (i + start) % numVertices;
                

                int vertexIndex;
                // The first four vertices of a polygon are held in vertex0 to vertex3 and the rest
                // in vertexsExtended, so relative index 6 reads vertexsExtended[2].
                switch (rel)
                {
                    case 0:
                        vertexIndex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                        break;

                    case 1:
                        vertexIndex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                        break;

                    case 2:
                        vertexIndex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                        break;

                    case 3:
                        vertexIndex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                        break;

                    default:
                        vertexIndex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[rel - 4];
                        break;
                }

                lowPolyComp.ar_VertexGeometryInfos[i].vPos_XXX = poly.component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
                // Keyed by the temporary Vertex object, so a cut point found on temporary vertex i
                // can be traced to the original mesh vertex it was copied from.
                vertexMap[lowPolyComp.ar_Vertexs[i]] = poly.component.ar_Vertexs[vertexIndex];

                // set the edges
                if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces == null)
                {
                    // In the fan, vertex 0 touches its two boundary edges and all numE - 3
                    // diagonals. Vertex 1 and the last vertex touch only their two boundary edges.
                    // Every other vertex has its two boundary edges plus the one diagonal from
                    // vertex 0.
                    if (i == 0)
                    {
                        lowPolyComp.ar_VertexEdgeInfos[i].numEdges = (short)(2 + numE - 3);
                    }
                    else if (i == 1 || i == numVertices - 1)
                    {
                        lowPolyComp.ar_VertexEdgeInfos[i].numEdges = 2;
                    }
                    else
                    {
                        lowPolyComp.ar_VertexEdgeInfos[i].numEdges = 3;
                    }

                    // edge of a vertex is the edge before the vertex in array order
                    lowPolyComp.ar_VertexEdgeInfos[i].edge0 = (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX + i - 1) % poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;

                    // the edge after the vertex in array order
                    lowPolyComp.ar_VertexEdgeInfos[i].edge1 = i;

                    // Vertex edge lists hold edge0 to edge7 in fields and the rest in
                    // edgesExtended. Only vertex 0 of a polygon with ten or more sides exceeds
                    // eight edges, and its extended array is sized numEdges - 8.
                    if (i == 0)
                    {
                        // extra edges required here
                        if (lowPolyComp.ar_VertexEdgeInfos[i].numEdges > 8)
                        {
                            lowPolyComp.ar_VertexEdgeInfos[i].edgesExtended = new int[lowPolyComp.ar_VertexEdgeInfos[i].numEdges - 8];
                        }

                        // Diagonal j runs from vertex 0 to vertex j + 2 and is stored at edge
                        // index numE + j. Because ind starts at 1 and is bumped first, the first
                        // diagonal lands in edge2. For a 12-gon, vertex 0 has 11 edges, and the
                        // diagonals with ind 8, 9 and 10 go to edgesExtended[0] to [2].
                        int ind = 1;
                        // the 2nd edge on the vertex is the join edge
                        for (int j = 0; j < numE - 3; j++)
                        {
                            ind++;
                            int edgeIdx = numE + j;
                            switch (ind)
                            {
                                case 2:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge2 = edgeIdx;
                                    break;

                                case 3:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge3 = edgeIdx;
                                    break;

                                case 4:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge4 = edgeIdx;
                                    break;

                                case 5:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge5 = edgeIdx;
                                    break;

                                case 6:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge6 = edgeIdx;
                                    break;

                                case 7:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edge7 = edgeIdx;
                                    break;

                                default:
                                    lowPolyComp.ar_VertexEdgeInfos[i].edgesExtended[ind - 8] = edgeIdx;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A middle vertex i is the far end of diagonal i - 2, stored at index numE
                        // + i - 2. That equals i + numVertices - 2 when numE and numVertices are
                        // equal.
                        lowPolyComp.ar_VertexEdgeInfos[i].edge2 = i + numVertices - 2;
                    }
                }
                else
                {
                    // no join edges required
                    lowPolyComp.ar_VertexEdgeInfos[i].numEdges = 2;

                    // edge of a vertex is the edge before the vertex in array order
                    lowPolyComp.ar_VertexEdgeInfos[i].edge0 = (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX + i - 1) % poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;

                    // the edge after the vertex in array order
                    lowPolyComp.ar_VertexEdgeInfos[i].edge1 = i;
                }
            }
                        
            // initialise all the explicitly defined edges
            for (int i = 0; i < poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX; i++)
            {
                // Boundary edge i runs from temporary vertex i to i + 1, with the last edge
                // wrapping back to 0. Both polygon sides start at -1 so the triFaces branch can
                // tell whether a side is still unassigned.
                lowPolyComp.ar_Edges[i] = new Edge(lowPolyComp);
                lowPolyComp.ar_Edges[i].edgeIndexInArray = i;
                lowPolyComp.ar_EdgeGeometryInfos[i].polyA = -1;
                lowPolyComp.ar_EdgeGeometryInfos[i].polyB = -1;

                if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces == null)
                {
                    // In the fan, triangle k has vertices 0, k + 1 and k + 2, so boundary edge i
                    // (joining i and i + 1) belongs to triangle i - 1. Edge 0 goes to triangle 0
                    // and the closing edge to the last triangle. For a pentagon, edges 0 to 4 go
                    // to triangles 0, 0, 1, 2 and 2.
                    if (i == 0)
                    {
                        lowPolyComp.ar_EdgeGeometryInfos[i].polyA = 0;
                    }
                    else if (i == poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1)
                    {
                        lowPolyComp.ar_EdgeGeometryInfos[i].polyA = numPolys - 1;
                    }
                    else
                    {
                        lowPolyComp.ar_EdgeGeometryInfos[i].polyA = i - 1;
                    }
                }

                lowPolyComp.ar_EdgeGeometryInfos[i].vertA = i;
                lowPolyComp.ar_EdgeGeometryInfos[i].vertB = (i + 1) % poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX;

                int eInd;
                // Mirrors the vertex rotation: boundary edge i maps to original edge (i + start) %
                // numE, with indices above 3 read from edgesExtended.
                int eRel = (i + start) % poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX;
                switch (eRel)
                {
                    case 0:
                        eInd = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0;
                        break;

                    case 1:
                        eInd = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1;
                        break;

                    case 2:
                        eInd = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2;
                        break;

                    case 3:
                        eInd = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3;
                        break;

                    default:
                        eInd = poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[eRel - 4];
                        break;
                }

                // Only boundary edges are mapped; diagonals created later have no counterpart in
                // the original mesh.
                edgeMap[lowPolyComp.ar_Edges[i]] = poly.component.ar_Edges[eInd];
            }

            // create the polygons
            if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
            {
                // polyCount numbers the triangles in triFaces order. edgeCount counts the
                // diagonals created so far, each placed at index numE + edgeCount after the
                // boundary edges.
                int polyCount = 0;
                int edgeCount = 0;

                // these are the extra edges not in the original mesh
                for (int i = 0; i < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; i++)
                {
                    // get the index for the vertices that make up this tri face
                    int ptA = (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt0 - start + numVertices) % numVertices;
                    // triFaces points use the original relative order, so subtracting start undoes
                    // the rotation, and adding n first keeps the value non-negative. With n = 5
                    // and start = 2, original point 2 becomes temporary vertex 0 and point 1
                    // becomes 4.
                    int ptB = (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt1 - start + numVertices) % numVertices;
                    int ptC = (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt2 - start + numVertices) % numVertices;
                    Vertex vA = (Vertex)lowPolyComp.ar_Vertexs[ptA];
                    Vertex vB = (Vertex)lowPolyComp.ar_Vertexs[ptB];
                    Vertex vC = (Vertex)lowPolyComp.ar_Vertexs[ptC];

                    // Triangles are stored with temporary vertex indices in the same order as
                    // triFaces.
                    lowPolyComp.ar_Polys[polyCount] = new Polygon(lowPolyComp);
                    lowPolyComp.ar_Polys[polyCount].polyIndexInArray = polyCount;

                    lowPolyComp.ar_PolyVertexInfos[polyCount].numVertexs_XXX = 3;
                    lowPolyComp.ar_PolyVertexInfos[polyCount].vertex0 = ptA;
                    lowPolyComp.ar_PolyVertexInfos[polyCount].vertex1 = ptB;
                    lowPolyComp.ar_PolyVertexInfos[polyCount].vertex2 = ptC;

                    // we need to sort out our edges
                    int[] polyEdges = new int[3];
                    // Every side starts at -1 so a side with no existing edge can be detected
                    // after the search.
                    for (int j = 0; j < 3; j++)
                    {
                        polyEdges[j] = -1;
                    }
                    // Sides are taken in the order A-B, B-C, C-A, and polyEdges keeps that order
                    // for edge0 to edge2 of the triangle.
                    for (int j = 0; j < 3; j++)
                    {
                        int evertA, evertB;
                        if (j == 0)
                        {
                            evertA = ptA;
                            evertB = ptB;
                        }
                        else if (j == 1)
                        {
                            evertA = ptB;
                            evertB = ptC;
                        }
                        else
                        {
                            evertA = ptC;
                            evertB = ptA;
                        }

                        // Searches evertA's current edge list for an edge whose other end is
                        // evertB; if several match, the last one found wins. The list includes
                        // diagonals appended by earlier triangles, which is how a second triangle
                        // on the same diagonal reuses it instead of making a duplicate.
                        for (int k = 0; k < lowPolyComp.ar_VertexEdgeInfos[evertA].numEdges; k++)
                        {
                            int rEdgeIndex = -1;
                            switch (k)
                            {
                                case 0:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge0;
                                    break;
                                case 1:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge1;
                                    break;
                                case 2:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge2;
                                    break;
                                case 3:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge3;
                                    break;
                                case 4:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge4;
                                    break;
                                case 5:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge5;
                                    break;
                                case 6:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge6;
                                    break;
                                case 7:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edge7;
                                    break;
                                default:
                                    rEdgeIndex = lowPolyComp.ar_VertexEdgeInfos[evertA].edgesExtended[k - 8];
                                    break;
                            }

                            if (lowPolyComp.ar_EdgeGeometryInfos[rEdgeIndex].vertA == evertB || lowPolyComp.ar_EdgeGeometryInfos[rEdgeIndex].vertB == evertB)
                            {
                                polyEdges[j] = rEdgeIndex;
                            }
                        }

                        // No edge joins the two points yet, so a new diagonal is created at numE +
                        // edgeCount and appended to the edge lists of both endpoints.
                        if (polyEdges[j] == -1)
                        {
                            int extEdgeInd = edgeCount + numE;
                            lowPolyComp.ar_Edges[extEdgeInd] = new Edge(lowPolyComp);
                            lowPolyComp.ar_Edges[extEdgeInd].edgeIndexInArray = extEdgeInd;
                            lowPolyComp.ar_EdgeGeometryInfos[extEdgeInd].vertA = evertA;
                            lowPolyComp.ar_EdgeGeometryInfos[extEdgeInd].vertB = evertB;

                            for (int n = 0; n < 2; n++)
                            {
                                int vertIndex;
                                if (n == 0)
                                {
                                    vertIndex = evertA;
                                }
                                else
                                {
                                    vertIndex = evertB;
                                }

                                // The current numEdges is the next free slot. Fields edge0 to
                                // edge7 are filled first. After that, edgesExtended is replaced by
                                // a copy one entry longer with the new edge at the end, so a
                                // vertex already holding eight edges gets [e], then [e, e2].
                                switch (lowPolyComp.ar_VertexEdgeInfos[vertIndex].numEdges)
                                {
                                    case 0:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge0 = extEdgeInd;
                                        break;
                                    case 1:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge1 = extEdgeInd;
                                        break;
                                    case 2:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge2 = extEdgeInd;
                                        break;
                                    case 3:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge3 = extEdgeInd;
                                        break;
                                    case 4:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge4 = extEdgeInd;
                                        break;
                                    case 5:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge5 = extEdgeInd;
                                        break;
                                    case 6:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge6 = extEdgeInd;
                                        break;
                                    case 7:
                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edge7 = extEdgeInd;
                                        break;
                                    default:

                                        // add this edge to the extended list
                                        int len = 1;
                                        if (lowPolyComp.ar_VertexEdgeInfos[vertIndex].edgesExtended != null)
                                        {
                                            len = lowPolyComp.ar_VertexEdgeInfos[vertIndex].edgesExtended.Length + 1;
                                        }

                                        int[] tt = new int[len];
                                        if (len == 1)
                                        {
                                            tt[0] = extEdgeInd;
                                        }
                                        else
                                        {
                                            for (int k = 0; k < len; k++)
                                            {
                                                if (k == len - 1)
                                                {
                                                    tt[k] = extEdgeInd;
                                                }
                                                else
                                                {
                                                    tt[k] = lowPolyComp.ar_VertexEdgeInfos[vertIndex].edgesExtended[k];
                                                }
                                            }
                                        }

                                        lowPolyComp.ar_VertexEdgeInfos[vertIndex].edgesExtended = tt;
                                        break;
                                }

                                // Incrementing after the slot is written keeps numEdges equal to
                                // the number of filled slots, which the search above reads when
                                // later triangles look for this edge.
                                lowPolyComp.ar_VertexEdgeInfos[vertIndex].numEdges++;
                            }
                            polyEdges[j] = extEdgeInd;
                            edgeCount++;
                        }

                        // now we know the edges, we set up the polys associated with the edge
                        if (lowPolyComp.ar_EdgeGeometryInfos[polyEdges[j]].polyA == -1)
                        {
                            lowPolyComp.ar_EdgeGeometryInfos[polyEdges[j]].polyA = polyCount;
                        }
                        else
                        {
                            lowPolyComp.ar_EdgeGeometryInfos[polyEdges[j]].polyB = polyCount;
                        }
                    }

                    // and then set the polyedge indices for the polygon
                    lowPolyComp.ar_PolyEdgeInfos[polyCount].numEdges_XXX = 3;
                    lowPolyComp.ar_PolyEdgeInfos[polyCount].edge0 = polyEdges[0];
                    lowPolyComp.ar_PolyEdgeInfos[polyCount].edge1 = polyEdges[1];
                    lowPolyComp.ar_PolyEdgeInfos[polyCount].edge2 = polyEdges[2];
                    polyCount++;
                }
            }
            else
            {
                // these are the extra edges not in the original mesh
                for (int i = 0; i < numE - 3; i++)
                {
                    // Fan diagonal i joins vertex 0 to vertex i + 2 at index numE + i and
                    // separates triangle i from triangle i + 1. A polygon that is already a
                    // triangle (numE = 3) gets none.
                    int index = i + numE;
                    lowPolyComp.ar_Edges[index] = new Edge(lowPolyComp);
                    lowPolyComp.ar_Edges[index].edgeIndexInArray = index;
                    lowPolyComp.ar_EdgeGeometryInfos[index].polyA = i;
                    lowPolyComp.ar_EdgeGeometryInfos[index].polyB = i + 1;
                    lowPolyComp.ar_EdgeGeometryInfos[index].vertA = 0;
                    lowPolyComp.ar_EdgeGeometryInfos[index].vertB = i + 2;
                }

                // set up the polys
                for (int i = 0; i < numPolys; i++)
                {
                    lowPolyComp.ar_Polys[i] = new Polygon(lowPolyComp);
                    lowPolyComp.ar_Polys[i].polyIndexInArray = i;

                    // Triangle i is (0, i + 1, i + 2). The branches below restate this, and the
                    // last case gives 0, n - 2, n - 1, which is the same triangle for i = n - 3.
                    lowPolyComp.ar_PolyVertexInfos[i].numVertexs_XXX = 3;
                    lowPolyComp.ar_PolyVertexInfos[i].vertex0 = 0;
                    lowPolyComp.ar_PolyVertexInfos[i].vertex1 = 1;
                    lowPolyComp.ar_PolyVertexInfos[i].vertex2 = 2;

                    // set the vertexs
                    if (i == 0)
                    {
                        lowPolyComp.ar_PolyVertexInfos[i].vertex0 = 0;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex1 = 1;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex2 = 2;
                    }
                    else if (i == numPolys - 1)
                    {
                        lowPolyComp.ar_PolyVertexInfos[i].vertex0 = 0;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex1 = numVertices - 2;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex2 = numVertices - 1;
                    }
                    else
                    {
                        lowPolyComp.ar_PolyVertexInfos[i].vertex0 = 0;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex1 = i + 1;
                        lowPolyComp.ar_PolyVertexInfos[i].vertex2 = i + 2;
                    }

                    // and the edges
                    lowPolyComp.ar_PolyEdgeInfos[i].numEdges_XXX = 3;
                    // Each triangle's edges run from the side leaving vertex 0, to the boundary
                    // side, to the side returning to 0. For a pentagon (numE = 5, diagonals 5 and
                    // 6) the triangles get edges {0, 1, 5}, {5, 2, 6} and {6, 3, 4}. When the
                    // polygon is itself a triangle, only the first case runs and its third edge is
                    // boundary edge 2.
                    if (i == 0)
                    {
                        lowPolyComp.ar_PolyEdgeInfos[i].edge0 = 0;
                        lowPolyComp.ar_PolyEdgeInfos[i].edge1 = 1;
                        lowPolyComp.ar_PolyEdgeInfos[i].edge2 = (numE > 3) ? numE : 2;
                    }
                    else if (i == numPolys - 1)
                    {
                        // 2 * numE - 4 equals numE + (numE - 4), the last diagonal, which joins
                        // vertex 0 to vertex n - 2.
                        lowPolyComp.ar_PolyEdgeInfos[i].edge0 = (numE + numE - 4);
                        lowPolyComp.ar_PolyEdgeInfos[i].edge1 = numE - 2;
                        lowPolyComp.ar_PolyEdgeInfos[i].edge2 = numE - 1;
                    }
                    else
                    {
                        lowPolyComp.ar_PolyEdgeInfos[i].edge0 = i + numE - 1;
                        lowPolyComp.ar_PolyEdgeInfos[i].edge1 = i + 1;
                        lowPolyComp.ar_PolyEdgeInfos[i].edge2 = i + numE;
                    }
                }
            }

            // The finished temporary mesh is tidied and then sliced by the plane through planePt
            // with normal planeNormal. Of the three out lists, only the cut routes are used
            // afterwards.
            lowPolyComp.TidyUpEdgeArray();
            lowPolyComp.TidyUpSubobjectArrays();

            // now build the cut routes
            BuildCutRouteInfoFromSlice_New(lowPolyComp, true, planePt, planeNormal, Vector2.Zero, Vector2.Zero, false,
                                            null, null,
                                            null, null, null, null, null,
                                            out ArrayList emptyArray, out ArrayList emptyArray2, out ArrayList returnedCutRoutes);

            // now remove the cut points on the added edges and the routes left too short
            ArrayList tidyRoutes = new ArrayList();
            foreach (ModelDesigner.CutRoute_New cr in returnedCutRoutes)
            {
                ArrayList tidyPts = new ArrayList();

                foreach (ModelDesigner.CutPoint_New cp in cr.cutPoints)
                {
                    // A cut point on an edge with index numE or higher lies on an added diagonal
                    // and has no counterpart in the original polygon, so it is dropped. Cut points
                    // with a null edge, such as vertex points, are kept.
                    bool isSplit = true;
                    if (cp.edge != null)
                    {
                        if (cp.edge.edgeIndexInArray > numE - 1)
                        {
                            isSplit = false;
                        }
                    }
                    if (isSplit)
                    {
                        tidyPts.Add(cp);
                    }
                }

                // An open route needs at least two remaining points and a closed one at least
                // three. Shorter routes are discarded, and each kept route has its point list
                // replaced by the filtered one.
                if ((!cr.closed && tidyPts.Count > 1) || (cr.closed && tidyPts.Count > 2))
                {
                    cr.cutPoints = tidyPts;
                    tidyRoutes.Add(cr);
                }
            }
            returnedCutRoutes = tidyRoutes;


            // reset the cut points
            foreach (ModelDesigner.CutPoint_New plyCp in polyCutPts)
            {
                // put the adj edges into an array
                ArrayList checkArray = new ArrayList();
                // The first two links sit in adjCp0 and adjCp1 and any further ones in
                // adjCutPts_Extended at i - 2. Links to other cut points of this polygon are left
                // out here so they can be rebuilt in slice order. Links leaving the polygon
                // survive.
                for (int i = 0; i < plyCp.numAdjPts; i++)
                {
                    ModelDesigner.CutPoint_New p;
                    switch (i)
                    {
                        case 0:
                            p = plyCp.adjCp0;
                            break;
                        case 1:
                            p = plyCp.adjCp1;
                            break;
                        default:
                            p = (ModelDesigner.CutPoint_New)plyCp.adjCutPts_Extended[i - 2];
                            break;
                    }

                    if (!polyCutPts.Contains(p))
                    {
                        checkArray.Add(p);
                    }
                }

                // The point is rewritten only when at least one link was removed, and the
                // survivors are packed into the same slots in their old order. For example, links
                // [X, P, Y] where P is in polyCutPts become numAdjPts 2 with adjCp0 = X and adjCp1
                // = Y.
                if (checkArray.Count != plyCp.numAdjPts)
                {
                    plyCp.numAdjPts = checkArray.Count;
                    // A fresh extended list is created only when more than two links remain.
                    if (plyCp.numAdjPts > 2)
                    {
                        plyCp.adjCutPts_Extended = new ArrayList();
                    }
                    for (int i = 0; i < plyCp.numAdjPts; i++)
                    {
                        ModelDesigner.CutPoint_New p = (ModelDesigner.CutPoint_New)checkArray[i];
                        switch (i)
                        {
                            case 0:
                                plyCp.adjCp0 = p;
                                break;
                            case 1:
                                plyCp.adjCp1 = p;
                                break;
                            default:
                                plyCp.adjCutPts_Extended.Add(p);
                                break;
                        }
                    }
                }


            }


            // create a mapping to the cutroutes
            Hashtable mapping = new Hashtable();
            // Each route point is matched to the caller's cut point on the same original vertex
            // through vertexMap, or, if it has no vertex, on the same original boundary edge
            // through edgeMap. The first match in polyCutPts wins, and route points with no match
            // stay out of the table.
            foreach (ModelDesigner.CutRoute_New cr in returnedCutRoutes)
            {
                foreach (ModelDesigner.CutPoint_New cp in cr.cutPoints)
                {
                    if (cp.vertex != null)
                    {
                        foreach (ModelDesigner.CutPoint_New plyCp in polyCutPts)
                        {
                            if (plyCp.vertex != null && plyCp.vertex == vertexMap[cp.vertex])
                            {
                                mapping[cp] = plyCp;
                                break;
                            }
                        }
                    }
                    else if (cp.edge != null)
                    {
                        foreach (ModelDesigner.CutPoint_New plyCp in polyCutPts)
                        {
                            if (plyCp.edge != null && plyCp.edge == edgeMap[cp.edge])
                            {
                                mapping[cp] = plyCp;
                                break;
                            }
                        }
                    }
                }
            }

            // now set up the adjaceny cut points
            foreach (ModelDesigner.CutRoute_New cr in returnedCutRoutes)
            {
                // go around the cut route and specify the wrapping lists
                for (int i = 0; i < cr.cutPoints.Count; i++)
                {
                    // Neighbours wrap by modulo, so in a closed route of four points point 0 sees
                    // points 3 and 1. An open route has no predecessor for its first point and no
                    // successor for its last.
                    ModelDesigner.CutPoint_New cp0 = (ModelDesigner.CutPoint_New)cr.cutPoints[(cr.cutPoints.Count + i - 1) % cr.cutPoints.Count];
                    ModelDesigner.CutPoint_New cp1 = (ModelDesigner.CutPoint_New)cr.cutPoints[i];
                    ModelDesigner.CutPoint_New cp2 = (ModelDesigner.CutPoint_New)cr.cutPoints[(i + 1) % cr.cutPoints.Count];

                    if (!cr.closed)
                    {
                        if (i == 0)
                        {
                            cp0 = null;
                        }
                        else if (i == cr.cutPoints.Count - 1)
                        {
                            cp2 = null;
                        }
                    }

                    // Links are made in both directions and only between two points that both
                    // mapped back. A route point with no counterpart therefore breaks the chain at
                    // that spot rather than being skipped over.
                    ModelDesigner.CutPoint_New pcp = (ModelDesigner.CutPoint_New)mapping[cp1];
                    if (pcp != null)
                    {
                        if (cp0 != null)
                        {
                            ModelDesigner.CutPoint_New pa = (ModelDesigner.CutPoint_New)mapping[cp0];
                            if (pa != null)
                            {
                                pcp.SetAdjCutPoint(pa);
                                pa.SetAdjCutPoint(pcp);
                            }
                        }
                        if (cp2 != null)
                        {
                            ModelDesigner.CutPoint_New pa = (ModelDesigner.CutPoint_New)mapping[cp2];
                            if (pa != null)
                            {
                                pcp.SetAdjCutPoint(pa);
                                pa.SetAdjCutPoint(pcp);
                            }

                        }
                    }
                }
            }

        }
    }
}
