/*
 * Edits mesh topology held in the Component's parallel index arrays: it fan-triangulates an
 * n-sided polygon, and it splits an edge by inserting one or more new vertices. Each operation
 * first adds new vertices, edges and polygons to the component, then points every surviving
 * vertex, edge and polygon record at them, and only then removes the replaced polygon or edge.
 * Vertex, edge and polygon slots are read and written through fixed fields for the first few
 * entries and an extended array for the rest. Edge splitting also copies flags, selection, groups,
 * skin weights and symmetry data from the old edge to the new geometry.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using LanlaNor;
using SlimDX;



// used when user wants to add new stuff into a mesh, i.e. bones, cylinders, spheres, etc.
namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {



        /// <summary>
        /// Replaces a polygon of n vertices with n-2 triangles that all share the corner at
        /// position vertStartPos, joined by n-3 new internal edges. vertStartPos must lie in
        /// 0..n-1. The code pairs polygon edge slot k with vertex slots k and k+1 when it builds
        /// each triangle.
        /// </summary>
        public static void TriangulatePolygon(Component component, Polygon poly, int vertStartPos)
        {


            // All later reads of the old polygon's vertex and edge records go through this index,
            // so the old polygon must stay in the arrays until the final removal.
            int polyIndex = poly.polyIndexInArray;

            //all faces in this function refers to triangle faces
            //return if poly is triangle
            if (component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX < 4)
            {
                // Triangles, and anything with fewer corners, are left unchanged.
                return;
            }
            // get start vertex / edge
            int start_vert;
            int prestart_edge;

            // Slots 0 to 3 are fixed fields and slot k of 4 or more is read from the extended
            // array at k-4. The same mapping is repeated in every switch below.
            switch (vertStartPos)
            {
                case 0:
                    start_vert = component.ar_PolyVertexInfos[polyIndex].vertex0;
                    prestart_edge = component.ar_PolyEdgeInfos[polyIndex].edge0;
                    break;
                case 1:
                    start_vert = component.ar_PolyVertexInfos[polyIndex].vertex1;
                    prestart_edge = component.ar_PolyEdgeInfos[polyIndex].edge1;
                    break;
                case 2:
                    start_vert = component.ar_PolyVertexInfos[polyIndex].vertex2;
                    prestart_edge = component.ar_PolyEdgeInfos[polyIndex].edge2;
                    break;
                case 3:
                    start_vert = component.ar_PolyVertexInfos[polyIndex].vertex3;
                    prestart_edge = component.ar_PolyEdgeInfos[polyIndex].edge3;
                    break;
                default:
                    start_vert = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[vertStartPos - 4];
                    prestart_edge = component.ar_PolyEdgeInfos[polyIndex].edgesExtended[vertStartPos - 4];
                    break;
            }

            Vertex start_vert_obj = (Vertex)component.ar_Vertexs[start_vert];

            // get prestart vertex/edge -- which we use for the first new edge
            int prestart_vert;


            // The vertex after the start corner in the polygon's order. It is the second corner of
            // the first triangle and moves forward by one vertex on each pass.
            switch ((vertStartPos + 1) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX)
            {
                case 0:
                    prestart_vert = component.ar_PolyVertexInfos[polyIndex].vertex0;
                    break;
                case 1:
                    prestart_vert = component.ar_PolyVertexInfos[polyIndex].vertex1;
                    break;
                case 2:
                    prestart_vert = component.ar_PolyVertexInfos[polyIndex].vertex2;
                    break;
                case 3:
                    prestart_vert = component.ar_PolyVertexInfos[polyIndex].vertex3;
                    break;
                default:
                    prestart_vert = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[(vertStartPos + 1) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 4];
                    break;
            }

            // For n = 5 this gives 2 internal edges and 3 triangles.
            int[] ar_NewInternalEdgeInfos = new int[component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3];
            int[] newpolys = new int[component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2];

            // Trace for n = 5 and vertStartPos = 0: triangle 0 is (v0,v1,v2) with edges e0, e1 and
            // new N0; triangle 1 is (v0,v2,v3) with N0, e2 and new N1; triangle 2 is (v0,v3,v4)
            // with N1, e3 and e4.
            for (int i = 0; i < component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2; i++)
            {
                int vertA;

                // The far corner of triangle i is the vertex two steps past the start, plus i.
                switch ((vertStartPos + 2 + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX)
                {
                    case 0:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex0;
                        break;
                    case 1:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex1;
                        break;
                    case 2:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex2;
                        break;
                    case 3:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex3;
                        break;
                    default:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[(vertStartPos + 2 + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 4];
                        break;
                }

                Vertex vertA_obj = (Vertex)component.ar_Vertexs[vertA];

                int edgeA;
                // The original polygon edge opposite the start corner in triangle i.
                switch ((vertStartPos + 1 + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX)
                {
                    case 0:
                        edgeA = component.ar_PolyEdgeInfos[polyIndex].edge0;
                        break;
                    case 1:
                        edgeA = component.ar_PolyEdgeInfos[polyIndex].edge1;
                        break;
                    case 2:
                        edgeA = component.ar_PolyEdgeInfos[polyIndex].edge2;
                        break;
                    case 3:
                        edgeA = component.ar_PolyEdgeInfos[polyIndex].edge3;
                        break;
                    default:
                        edgeA = component.ar_PolyEdgeInfos[polyIndex].edgesExtended[(vertStartPos + 1 + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 4];
                        break;
                }

                int edgeB;
                // Every triangle except the last is closed by a new diagonal. The last one reuses
                // the original edge that runs back into the start corner.
                if (i < component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3)
                {
                    // create new internal edge
                    Edge edge = new Edge(component);
                    // The new edge's array index is read only after AddEdgeIntoArray, which
                    // assigns it.
                    component.AddEdgeIntoArray(edge);
                    ar_NewInternalEdgeInfos[i] = edge.edgeIndexInArray;
                    edgeB = edge.edgeIndexInArray; //could not use edge after the following step as it has been replaced
                    // Each diagonal runs from the shared start corner to this triangle's far
                    // corner.
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = start_vert;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertA;

                    // add to other two verts
                    switch (component.ar_VertexEdgeInfos[start_vert].numEdges)
                    {
                        case 0:
                            component.ar_VertexEdgeInfos[start_vert].edge0 = edge.edgeIndexInArray;
                            break;
                        case 1:
                            component.ar_VertexEdgeInfos[start_vert].edge1 = edge.edgeIndexInArray;
                            break;
                        case 2:
                            component.ar_VertexEdgeInfos[start_vert].edge2 = edge.edgeIndexInArray;
                            break;
                        case 3:
                            component.ar_VertexEdgeInfos[start_vert].edge3 = edge.edgeIndexInArray;
                            break;
                        case 4:
                            component.ar_VertexEdgeInfos[start_vert].edge4 = edge.edgeIndexInArray;
                            break;
                        case 5:
                            component.ar_VertexEdgeInfos[start_vert].edge5 = edge.edgeIndexInArray;
                            break;
                        case 6:
                            component.ar_VertexEdgeInfos[start_vert].edge6 = edge.edgeIndexInArray;
                            break;
                        case 7:
                            component.ar_VertexEdgeInfos[start_vert].edge7 = edge.edgeIndexInArray;
                            break;
                        default:
                            // Past eight edges, the extended array grows by one, keeps the old
                            // entries and puts the new edge last. With numEdges 8 it has length 1,
                            // and with numEdges 9 it has length 2 and one copied entry.
                            int[] newArray = new int[component.ar_VertexEdgeInfos[start_vert].numEdges + 1 - 8];
                            if (component.ar_VertexEdgeInfos[start_vert].edgesExtended != null)
                            {
                                for (int j = 0; j < component.ar_VertexEdgeInfos[start_vert].edgesExtended.Length; j++)
                                {
                                    newArray[j] = component.ar_VertexEdgeInfos[start_vert].edgesExtended[j];
                                }
                            }
                            newArray[newArray.Length - 1] = edge.edgeIndexInArray;
                            component.ar_VertexEdgeInfos[start_vert].edgesExtended = newArray;
                            break;
                    }
                    // The count goes up only after the slot chosen from the old count has been
                    // written.
                    component.ar_VertexEdgeInfos[start_vert].numEdges++;



                    // The far corner gets the same new diagonal, with the same slot and overflow
                    // rule as the start corner.
                    switch (component.ar_VertexEdgeInfos[vertA].numEdges)
                    {
                        case 0:
                            component.ar_VertexEdgeInfos[vertA].edge0 = edge.edgeIndexInArray;
                            break;
                        case 1:
                            component.ar_VertexEdgeInfos[vertA].edge1 = edge.edgeIndexInArray;
                            break;
                        case 2:
                            component.ar_VertexEdgeInfos[vertA].edge2 = edge.edgeIndexInArray;
                            break;
                        case 3:
                            component.ar_VertexEdgeInfos[vertA].edge3 = edge.edgeIndexInArray;
                            break;
                        case 4:
                            component.ar_VertexEdgeInfos[vertA].edge4 = edge.edgeIndexInArray;
                            break;
                        case 5:
                            component.ar_VertexEdgeInfos[vertA].edge5 = edge.edgeIndexInArray;
                            break;
                        case 6:
                            component.ar_VertexEdgeInfos[vertA].edge6 = edge.edgeIndexInArray;
                            break;
                        case 7:
                            component.ar_VertexEdgeInfos[vertA].edge7 = edge.edgeIndexInArray;
                            break;
                        default:
                            int[] newArray = new int[component.ar_VertexEdgeInfos[vertA].numEdges + 1 - 8];
                            if (component.ar_VertexEdgeInfos[vertA].edgesExtended != null)
                            {
                                for (int j = 0; j < component.ar_VertexEdgeInfos[vertA].edgesExtended.Length; j++)
                                {
                                    newArray[j] = component.ar_VertexEdgeInfos[vertA].edgesExtended[j];
                                }
                            }
                            newArray[newArray.Length - 1] = edge.edgeIndexInArray;
                            component.ar_VertexEdgeInfos[vertA].edgesExtended = newArray;
                            break;
                    }
                    component.ar_VertexEdgeInfos[vertA].numEdges++;

                }
                else
                {
                    // For i = n-3 this index is (vertStartPos+n-1)%n, the original edge that ends
                    // at the start corner. That edge closes the fan.
                    switch ((vertStartPos + 1 + i + 1) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX)
                    {
                        case 0:
                            edgeB = component.ar_PolyEdgeInfos[polyIndex].edge0;
                            break;
                        case 1:
                            edgeB = component.ar_PolyEdgeInfos[polyIndex].edge1;
                            break;
                        case 2:
                            edgeB = component.ar_PolyEdgeInfos[polyIndex].edge2;
                            break;
                        case 3:
                            edgeB = component.ar_PolyEdgeInfos[polyIndex].edge3;
                            break;
                        default:
                            edgeB = component.ar_PolyEdgeInfos[polyIndex].edgesExtended[(vertStartPos + 1 + i + 1) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 4];
                            break;
                    }
                }

                // add new face ...
                Polygon newpoly = new Polygon(component);
                // Each triangle takes the material, smoothing, symmetry, group and selection state
                // of the polygon it replaces.
                newpoly.skinMaterial = poly.skinMaterial;
                newpoly.smoothFlags = poly.smoothFlags;
                // The new polygon's array index exists only after it is added, so newpolys is
                // filled after this call.
                component.AddPolyIntoArray(newpoly);
                newpolys[i] = newpoly.polyIndexInArray;
                newpoly.isNonsymmetryPolygon = poly.isNonsymmetryPolygon;

                Polygon.SetPolygonGroupHolder(newpoly, poly.polygonGroupHolder);
                newpoly.selected = poly.selected;

                // vert info
                component.ar_PolyVertexInfos[newpoly.polyIndexInArray].numVertexs_XXX = 3;
                // Corner order is start, previous far corner, current far corner. This keeps the
                // original polygon's winding.
                component.ar_PolyVertexInfos[newpoly.polyIndexInArray].vertex0 = start_vert;
                component.ar_PolyVertexInfos[newpoly.polyIndexInArray].vertex1 = prestart_vert;
                component.ar_PolyVertexInfos[newpoly.polyIndexInArray].vertex2 = vertA;

                // edge info ... note that order matters for these
                component.ar_PolyEdgeInfos[newpoly.polyIndexInArray].numEdges_XXX = 3;
                // Edge order follows the corners: start to previous, previous to current, current
                // back to start.
                component.ar_PolyEdgeInfos[newpoly.polyIndexInArray].edge0 = prestart_edge;
                component.ar_PolyEdgeInfos[newpoly.polyIndexInArray].edge1 = edgeA;
                component.ar_PolyEdgeInfos[newpoly.polyIndexInArray].edge2 = edgeB;

                // next round ...
                prestart_vert = vertA;
                // This triangle's closing edge and far corner become the first edge and second
                // corner of the next triangle.
                prestart_edge = edgeB;
            }

            // Updates each original vertex's polygon references. Walking from the start corner, a
            // vertex belongs to a known run of triangles.
            for (int i = 0; i < component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX; i++)
            {

                int vertA;
                switch ((vertStartPos + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX)
                {
                    case 0:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex0;
                        break;
                    case 1:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex1;
                        break;
                    case 2:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex2;
                        break;
                    case 3:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertex3;
                        break;
                    default:
                        vertA = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[(vertStartPos + i) % component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 4];
                        break;
                }
                Vertex vertA_obj = (Vertex)component.ar_Vertexs[vertA];


                if (i == 0)
                {
                    // The start corner belongs to every triangle. Two and three triangles have
                    // their own overloads, and larger fans pass a list of polygon objects.
                    if (newpolys.Length == 2)
                    {
                        Vertex.SplitPoly(vertA_obj, polyIndex, newpolys[0], newpolys[1]);
                    }
                    else if (newpolys.Length == 3)
                    {
                        Vertex.SplitPoly(vertA_obj, polyIndex, newpolys[0], newpolys[1], newpolys[2]);
                    }
                    else
                    {
                        ArrayList polygons = new ArrayList();

                        foreach (int polyInt in newpolys)
                        {
                            polygons.Add(component.ar_Polys[polyInt]);
                        }

                        Vertex.SplitPoly(vertA_obj, poly, polygons);
                    }
                }
                else if (i == 1)
                {
                    // The corner right after the start is used only by the first triangle.
                    Vertex.ReplacePoly(vertA_obj, polyIndex, newpolys[0]);
                }
                else if (i == component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 1)
                {
                    // The corner right before the start is used only by the last triangle.
                    Vertex.ReplacePoly(vertA_obj, polyIndex, newpolys[newpolys.Length - 1]);
                }
                else
                {
                    // Any other corner is shared by two neighbouring triangles. With n = 5 and
                    // vertStartPos = 0, v2 (i = 2) lies in triangles 0 and 1.
                    Vertex.SplitPoly(vertA_obj, polyIndex, newpolys[i - 2], newpolys[i - 1]);
                }
            }

            // Diagonal i separates triangle i from triangle i+1, matching how the diagonals were
            // created above.
            for (int i = 0; i < ar_NewInternalEdgeInfos.Length; i++)
            {
                component.ar_EdgeGeometryInfos[ar_NewInternalEdgeInfos[i]].polyA = newpolys[i];
                component.ar_EdgeGeometryInfos[ar_NewInternalEdgeInfos[i]].polyB = newpolys[i + 1];
            }


            // Each original border edge now borders one triangle instead of the old polygon.
            for (int i = 0; i < component.ar_PolyEdgeInfos[polyIndex].numEdges_XXX; i++)
            {

                int newPolyInt;
                if (i == 0)
                {
                    // The first edge from the start corner belongs to the first triangle.
                    newPolyInt = newpolys[0];
                }
                else if (i == component.ar_PolyEdgeInfos[polyIndex].numEdges_XXX - 1)
                {
                    // The edge that ends at the start corner belongs to the last triangle.
                    newPolyInt = newpolys[newpolys.Length - 1];
                }
                else
                {
                    // Edge vertStartPos+i, for i between the ends, is the middle edge of triangle
                    // i-1. With n = 5, e2 maps to triangle 1.
                    newPolyInt = newpolys[i - 1];
                }

                int edge;
                switch ((vertStartPos + i) % component.ar_PolyEdgeInfos[polyIndex].numEdges_XXX)
                {
                    case 0:
                        edge = component.ar_PolyEdgeInfos[polyIndex].edge0;
                        break;
                    case 1:
                        edge = component.ar_PolyEdgeInfos[polyIndex].edge1;
                        break;
                    case 2:
                        edge = component.ar_PolyEdgeInfos[polyIndex].edge2;
                        break;
                    case 3:
                        edge = component.ar_PolyEdgeInfos[polyIndex].edge3;
                        break;
                    default:
                        edge = component.ar_PolyEdgeInfos[polyIndex].edgesExtended[(vertStartPos + i) % component.ar_PolyEdgeInfos[polyIndex].numEdges_XXX - 4];
                        break;
                }

                // Only the side that pointed at the old polygon changes, so the neighbour on the
                // other side keeps its link. If neither side matches, the edge record is left
                // unchanged.
                if (component.ar_EdgeGeometryInfos[edge].polyA == polyIndex)
                {
                    component.ar_EdgeGeometryInfos[edge].polyA = newPolyInt;
                }
                else if (component.ar_EdgeGeometryInfos[edge].polyB == polyIndex)
                {
                    component.ar_EdgeGeometryInfos[edge].polyB = newPolyInt;
                }
            }

            //need to remove polys after references are resolved so array stays alive
            component.RemovePolyFromArray(polyIndex);
        }



        /// <summary>
        /// Splits an edge with numPts evenly spaced new vertices by building the position list and
        /// handing it to the general overload with optimisation turned on.
        /// </summary>
        public static void InsertVerticesOnAnEdge(Component component, Edge edge, int numPts, out ArrayList createdVertices, out ArrayList createdEdges)
        {
            //always evenly insert
            if (numPts == 0)
            {
                // Zero points return empty lists and leave the mesh unchanged.
                createdVertices = new ArrayList();
                createdEdges = new ArrayList();
                return;
            }

            ArrayList positions = new ArrayList();

            for (int t = 0; t < numPts; t++)
            {
                // Positions are (t+1)/(numPts+1). For numPts = 3 they are 0.25, 0.5 and 0.75, so
                // neither endpoint is repeated.
                positions.Add((t + 1) * (1.0f / (numPts + 1)));
            }

            InsertVerticesOnAnEdge(component, edge, positions, true, out createdVertices, out createdEdges);
        }

        /// <summary>
        /// Replaces the edge with a chain of positions.Count+1 edges through one new vertex per
        /// position. The chain links the new vertices in list order starting from the old vertA, so
        /// the positions must already be in that order along the edge.
        /// </summary>
        public static void InsertVerticesOnAnEdge(Component component, Edge edge, ArrayList positions, bool optimizeAfftectedPolys, out ArrayList createdVertices, out ArrayList createdEdges)
        {

            ///need to set arrays before vertex is counted AND edge is counted
            ///as MainModel_D3D sets newly created vertex/edge as selected
            component.AllocateNewGeometryInMemory(positions.Count, positions.Count + 1, 0);

            // Each position is passed to ComputePositionInVector to place its vertex.
            createdVertices = new ArrayList();
            foreach (float p in positions)
            {
                Vertex v = new Vertex(component);
                component.AddVertexIntoComponent(v);

                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                Edge.ComputePositionInVector(edge, p);

                createdVertices.Add(v);
            }

            createdEdges = new ArrayList();

            // With two positions the chain is vertA to new0, new0 to new1, then new1 to vertB.
            for (int i = 0; i < positions.Count + 1; i++)
            {
                Edge ne = new Edge(component);
                component.AddEdgeIntoArray(ne);

                // inherit harden flag ...
                component.ar_EdgeModelingAidInfos[ne.edgeIndexInArray].hardenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].hardenFlag;
                // Each piece keeps the old edge's soften flag as well as its harden flag and
                // crease values.
                component.ar_EdgeModelingAidInfos[ne.edgeIndexInArray].softenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].softenFlag;

                // inherit crease flag ...
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
                component.ar_EdgeSubdCreaseValues[ne.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet;

                // The first piece starts at the old vertA.
                if (i == 0)
                {
                    BaseEdge.SetVertA(ne, BaseEdge.GetVertA(edge));
                    BaseEdge.SetVertB(ne, (Vertex)createdVertices[0]);

                    // Only the new end vertex gets this edge here. The old vertA swaps the old
                    // edge for this piece through ReplaceEdge further down.
                    BaseVertex.AddEdge(BaseEdge.GetVertB(ne), ne);
                }
                else if (i == positions.Count)
                {
                    // The last piece ends at the old vertB, which is updated through ReplaceEdge
                    // in the same way.
                    BaseEdge.SetVertA(ne, (Vertex)createdVertices[createdVertices.Count - 1]);
                    BaseEdge.SetVertB(ne, BaseEdge.GetVertB(edge));

                    BaseVertex.AddEdge(BaseEdge.GetVertA(ne), ne);
                }
                else
                {
                    // Inner pieces join two new vertices, so both of them record the edge.
                    BaseEdge.SetVertA(ne, (Vertex)createdVertices[i - 1]);
                    BaseEdge.SetVertB(ne, (Vertex)createdVertices[i]);

                    BaseVertex.AddEdge(BaseEdge.GetVertA(ne), ne);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(ne), ne);
                }

                // Every piece borders the same polygons as the whole old edge.
                BaseEdge.SetPolyA(ne, BaseEdge.GetPolyA(edge));
                BaseEdge.SetPolyB(ne, BaseEdge.GetPolyB(edge));

                // inherit selection ...
                ne.selected = edge.selected;

                createdEdges.Add(ne);
            }

            // The polygon argument before the nulls is polyA if it exists and otherwise polyB. The
            // later one is the other side, which may be null on a one-sided edge.
            for (int j = 0; j < createdVertices.Count; j++)
            {
                Vertex v = (Vertex)createdVertices[j];
                float pos = (float)positions[j];
                GroupEdgeDividingVertexPolys(v, BaseEdge.GetPolyA(edge) != null ? (Polygon)BaseEdge.GetPolyA(edge) : (Polygon)BaseEdge.GetPolyB(edge), null, null, BaseEdge.GetPolyA(edge) != null ? (Polygon)BaseEdge.GetPolyB(edge) : (Polygon)BaseEdge.GetPolyA(edge), (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge), pos);
            }

            //needs to be after "ReIndexEdges" ... otherwise edge select is removed ...
            //it is to do with when the selectedEntities collection is calculated
            Vertex.ReplaceEdge((Vertex)BaseEdge.GetVertA(edge), edge, (Edge)createdEdges[0]);
            // The old endpoints now point at the outer pieces of the chain. This runs after all
            // pieces are created and grouped.
            Vertex.ReplaceEdge((Vertex)BaseEdge.GetVertB(edge), edge, (Edge)createdEdges[createdEdges.Count - 1]);

            //do this second as first needs to find the right polyA or polyB to sort it out - we then swop them ...
            ReEdgeSidePolygonAfterEdgeDivided((Polygon)BaseEdge.GetPolyB(edge), createdVertices, edge, createdEdges);
            // PolyB is rebuilt before polyA, because the first call has to find the correct side
            // before the records are swapped.
            ReEdgeSidePolygonAfterEdgeDivided((Polygon)BaseEdge.GetPolyA(edge), createdVertices, edge, createdEdges);

            if (optimizeAfftectedPolys)
            {
                // The rebuilt polygons are optimised only when the caller asks for it. The evenly
                // spaced overload always asks.
                OptimizePolyTriangleFace((Polygon)BaseEdge.GetPolyA(edge));
                OptimizePolyTriangleFace((Polygon)BaseEdge.GetPolyB(edge));
            }

            //Set symmetry for each new vertex
            for (int j = 0; j < createdVertices.Count; j++)
            {
                Vertex v = (Vertex)createdVertices[j];


                ArrayList argVertices = new ArrayList();
                argVertices.Add(BaseEdge.GetVertA(edge));
                argVertices.Add(BaseEdge.GetVertB(edge));
                // Skin weights of each new vertex come only from the two endpoints of the old
                // edge.
                Component.ComputeVertexSkinWeightFromNeighbouringVertices(v, argVertices, component);


                // Symmetry data uses the old endpoints and this vertex's own position along the
                // edge.
                SetInsertedVertexSymmetryInfo(v, (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge), (float)positions[j]);
            }

            // Each new piece gets its own group holder filled with the same group objects as the
            // old edge. Pieces keep the default holder when the old edge has no groups.
            if (edge.edgeGroupHolder != null && edge.edgeGroupHolder.groups != null && edge.edgeGroupHolder.groups.Count > 0)
            {
                foreach (Edge ed in createdEdges)
                {
                    ed.edgeGroupHolder = new GeneralGroupHolder();
                    foreach (Object o in edge.edgeGroupHolder.groups)
                    {
                        ed.edgeGroupHolder.groups.Add(o);
                    }
                }
            }

            // The old edge goes last, because every step above reads its endpoints, polygons or
            // flags.
            component.RemoveEdgeFromArray(edge);
        }



        /// <summary>
        /// Single-vertex split for callers that do not need the two new edges.
        /// </summary>
        public static void InsertOneVertexOnAnEdge(Component component, Edge edge, float pos, bool optimizeAfftectedPolys, out Vertex createdVertex)
        {
            Edge edgeA;
            Edge edgeB;

            InsertOneVertexOnAnEdge(component, edge, pos, optimizeAfftectedPolys, out createdVertex, out edgeA, out edgeB);
        }

        /// <summary>
        /// Splits an edge at pos into two edges joined by one new vertex. The returned edge A joins
        /// the old vertA to the new vertex, and edge B joins the new vertex to the old vertB.
        /// </summary>
        public static void InsertOneVertexOnAnEdge(Component component, Edge edge, float pos, bool optimizeAfftectedPolys, out Vertex createdVertex, out Edge createdEdgeA, out Edge createdEdgeB)
        {
            // need to place after component known ...
            component.AllocateNewGeometryInMemory(1, 2, 0);

            // Memory for one vertex and two edges is reserved before the vertex is added.
            Vertex v = new Vertex(component);
            component.AddVertexIntoComponent(v);

            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Edge.ComputePositionInVector(edge, pos);


            // Symmetry data is set as soon as the vertex has a position and again after the
            // polygons are rebuilt.
            SetInsertedVertexSymmetryInfo(v, (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge), pos);

            Edge ne1 = new Edge(component);
            Edge ne2 = new Edge(component);


            // The edges are added in order, so ne1 is added before ne2.
            component.AddEdgeIntoArray(ne1);
            component.AddEdgeIntoArray(ne2);

            //for atts ...
            if (edge.edgeGroupHolder != null && edge.edgeGroupHolder.groups != null && edge.edgeGroupHolder.groups.Count > 0)
            {
                // Each new edge gets its own group holder with the old edge's group objects.
                // Nothing is copied when the old edge has no groups.
                ne1.edgeGroupHolder = new GeneralGroupHolder();
                foreach (Object o in edge.edgeGroupHolder.groups)
                {
                    ne1.edgeGroupHolder.groups.Add(o);
                }

                ne2.edgeGroupHolder = new GeneralGroupHolder();
                foreach (Object o in edge.edgeGroupHolder.groups)
                {
                    ne2.edgeGroupHolder.groups.Add(o);
                }

            }


            createdEdgeA = ne1;
            createdEdgeB = ne2;


            //harden flags ...
            component.ar_EdgeModelingAidInfos[ne1.edgeIndexInArray].hardenFlag = component.ar_EdgeModelingAidInfos[ne2.edgeIndexInArray].hardenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].hardenFlag;
            component.ar_EdgeModelingAidInfos[ne1.edgeIndexInArray].softenFlag = component.ar_EdgeModelingAidInfos[ne2.edgeIndexInArray].softenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].softenFlag;
            component.ar_EdgeSubdCreaseValues[ne1.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[ne2.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
            component.ar_EdgeSubdCreaseValues[ne1.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[ne2.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet;

            // This flag is copied only when set. Otherwise the new edges keep whatever value they
            // start with.
            if (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isFromOriginalSubEdge)
            {
                component.ar_EdgeModelingAidInfos[ne1.edgeIndexInArray].isFromOriginalSubEdge = true;
                component.ar_EdgeModelingAidInfos[ne2.edgeIndexInArray].isFromOriginalSubEdge = true;
            }

            // ne1 covers the old vertA up to the new vertex, and ne2 covers the new vertex up to
            // the old vertB.
            BaseEdge.SetVertA(ne1, BaseEdge.GetVertA(edge));
            BaseEdge.SetVertB(ne1, v);

            BaseEdge.SetVertA(ne2, v);
            BaseEdge.SetVertB(ne2, BaseEdge.GetVertB(edge));
            ne1.selected = ne2.selected = edge.selected;
            // The new vertex records both halves. The old endpoints get theirs through ReplaceEdge
            // below.
            BaseVertex.AddEdge(v, ne1);
            BaseVertex.AddEdge(v, ne2);

            BasePolygon polyA = BaseEdge.GetPolyA(edge);
            BasePolygon polyB = BaseEdge.GetPolyB(edge);

            // Both halves border the same one or two polygons as the old edge.
            BaseEdge.SetPolyA(ne1, polyA);
            BaseEdge.SetPolyB(ne1, polyB);

            BaseEdge.SetPolyA(ne2, polyA);
            BaseEdge.SetPolyB(ne2, polyB);

            // The non-null polygon goes first, so a border edge with only polyB still supplies a
            // polygon. The other side may be null.
            GroupEdgeDividingVertexPolys(v, polyA != null ? (Polygon)polyA : (Polygon)polyB, null, null, polyA != null ? (Polygon)polyB : (Polygon)polyA, (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge), pos);

            //needs to be after "ReIndexEdges" ... otherwise edge select is removed ...
            //it is to do with when the selectedEntities collection is calculated
            Vertex.ReplaceEdge((Vertex)BaseEdge.GetVertA(edge), edge, ne1);
            // Each old endpoint swaps the old edge for the half that touches it.
            Vertex.ReplaceEdge((Vertex)BaseEdge.GetVertB(edge), edge, ne2);

            //do this second as first needs to find the right polyA or polyB to sort it out - we then swop them ...
            ReEdgeSidePolygonAfterEdgeDivided((Polygon)polyB, v, edge, ne1, ne2);
            // Same order as in the multi-vertex overload: polyB first, then polyA.
            ReEdgeSidePolygonAfterEdgeDivided((Polygon)polyA, v, edge, ne1, ne2);
            if (optimizeAfftectedPolys)
            {
                // On a border edge one side is null, so each side is checked before optimising it.
                if (polyA != null)
                {
                    OptimizePolyTriangleFace((Polygon)polyA);
                }

                if (polyB != null)
                {
                    OptimizePolyTriangleFace((Polygon)polyB);
                }
            }

            ArrayList argVertices = new ArrayList();
            argVertices.Add(BaseEdge.GetVertA(edge));
            argVertices.Add(BaseEdge.GetVertB(edge));
            // Skin weights of the new vertex come from the two endpoints of the split edge.
            Component.ComputeVertexSkinWeightFromNeighbouringVertices(v, argVertices, component);


            SetInsertedVertexSymmetryInfo(v, (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge), pos);
            // The old edge is removed only after every step that reads its endpoints, polygons or
            // flags.
            component.RemoveEdgeFromArray(edge);

            // The out vertex is assigned at the end, after the split is complete.
            createdVertex = v;
        }
    }
}
