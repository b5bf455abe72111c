/*
 * Turns a component's polygon mesh into flat arrays for drawing, and builds or tears down the
 * triangle-level Face and FaceEdge graph kept on the component. The retrieve methods read
 * positions from ar_VertexGeometryInfos. They triangulate visible polygons either by a stored
 * layout (a triFaces list or a fan starting at vertexOffset) or by a fan from the first vertex,
 * recording each triangle's polygon and its number inside that polygon. BuildFaces runs a fixed
 * sequence of passes: faces per polygon, internal fan diagonals, a FaceEdge per mesh edge,
 * per-vertex edge and face lists, per-face edge lists, and finally empty face groups per vertex.
 * Each pass reads what earlier passes stored in the component's info arrays, so the order matters.
 * RemoveFaceInfoData undoes this state and resets modeling aid values, leaving the face lists null
 * until BuildFaces runs again.
 */
using System;
using SlimDX;
using System.Collections;


namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {

        /// <summary>
        /// Fills vertices with x, y, z per vertex (vertex v at 3v..3v+2) and indices with three
        /// vertex indices per triangle. For triangle t, facePolyIndices[t] is its polygon index and
        /// faceInPolyIndices[t] is its number within that polygon. Hidden or isolatedHidden
        /// polygons produce no triangles, so triangle numbers count visible polygons only.
        /// </summary>
        public static void RetrieveVerticesAndFaceIndices(Component component, out float[] vertices, out int[] indices, out int[] facePolyIndices, out int[] faceInPolyIndices)
        {
            BaseVertex[] vertexs_Point = component.ar_Vertexs;
            VertexGeometryInfo[] vertexGeomInfos = component.ar_VertexGeometryInfos;

            // The count comes from ar_Vertexs while positions come from ar_VertexGeometryInfos, so
            // the two arrays must be parallel by index and at least this long.
            int length = vertexs_Point.Length;

            // write out the vertex data
            vertices = new float[length * 3];

            // j is the write cursor into vertices and advances three floats per vertex.
            int j = 0;
            int i;
            for (i = 0; i < length; i++)
            {
                Vector3 vertexData = vertexGeomInfos[i].vPos_XXX;
                vertices[j++] = vertexData.X;
                vertices[j++] = vertexData.Y;
                vertices[j++] = vertexData.Z;
            }

            BasePolygon[] polys = component.ar_Polys;
            // polyVertInfos is read with the same i as polys, so the two arrays are parallel.
            PolyVertexInfo[] polyVertInfos = component.ar_PolyVertexInfos;

            int lengthPolys = polys.Length;
            // A polygon with n vertices yields n - 2 triangles, for example 2 for a quad and 3 for
            // a pentagon. All index arrays are sized from this total before anything is written.
            int numFaces = 0;
            for (i = 0; i < lengthPolys; i++)
            {
                Polygon poly = (Polygon)polys[i];
                // Uses the same visibility test as the write pass below, so the counted and
                // written triangles match.
                if (!poly.hidden && !poly.isolatedHidden)
                {
                    numFaces += polyVertInfos[i].numVertexs_XXX - 2;
                }

            }

            // write out the index data
            indices = new int[numFaces * 3];
            facePolyIndices = new int[numFaces];
            faceInPolyIndices = new int[numFaces];
            
            // j now advances three ints per triangle, and counterFacePolyIndices is the running
            // triangle number shared by the two per-face arrays.
            j = 0; // index counter
            int counterFacePolyIndices = 0;
            for (i = 0; i < lengthPolys; i++)
            {
                // include only visible polygons
                Polygon poly = (Polygon)polys[i];

                if (!poly.hidden && !poly.isolatedHidden)
                {
                    PolyVertexInfo pVInfo = polyVertInfos[i];
                    // The layout path is taken only for polygons with more than three vertices
                    // that carry a triFaces list or a nonzero vertexOffset. Triangles and polygons
                    // without a layout fall through to the default fan.
                    if(pVInfo.numVertexs_XXX>3){
                        if (pVInfo.vertexOffset != 0 || pVInfo.triFaces != null)
                        {
                            // polyVertexs holds the polygon's own vertices in order. Layout
                            // entries are positions in this array and are turned into component
                            // vertex indices through vertexIndexInArray.
                            BaseVertex[] polyVertexs = BasePolygon.GetVertexArray(poly);
                            TriFace[] polyTriangles;
                            // This branch writes triFaces.Length triangles, so the arrays sized
                            // above fit only when that count equals numVertexs_XXX - 2.
                            if((polyTriangles = pVInfo.triFaces)!=null){
                                int len = polyTriangles.Length;
                                for (int k = 0; k < len; k++)
                                {
                                    TriFace tf = polyTriangles[k];
                                    indices[j] = ((Vertex)polyVertexs[(int)tf.pt0]).vertexIndexInArray;
                                    indices[j + 1] = ((Vertex)polyVertexs[(int)tf.pt1]).vertexIndexInArray;
                                    indices[j + 2] = ((Vertex)polyVertexs[(int)tf.pt2]).vertexIndexInArray;
                                    j += 3;
                                    facePolyIndices[counterFacePolyIndices] = i;
                                    faceInPolyIndices[counterFacePolyIndices] = k;
                                    counterFacePolyIndices++;

                                }
                            }else{
                                // write out triangles using the offset as the starting point
                                int offset = pVInfo.vertexOffset;
                                int lenPVArray = polyVertexs.Length;
                                int numLoops = lenPVArray - 2;

                                // Fan around the vertex at offset, with the modulo wrapping past
                                // the end. For a pentagon with offset 2, k = 0, 1, 2 gives
                                // positions (2,3,4), (2,4,0) and (2,0,1).
                                for (int k = 0; k < numLoops; k++)
                                {

                                    indices[j] = polyVertexs[offset % lenPVArray].vertexIndexInArray;
                                    indices[j + 1] = polyVertexs[(k + 1 + offset) % lenPVArray].vertexIndexInArray;
                                    indices[j + 2] = polyVertexs[(k + 2 + offset) % lenPVArray].vertexIndexInArray;
                                    j += 3;
                                    facePolyIndices[counterFacePolyIndices] = i;
                                    faceInPolyIndices[counterFacePolyIndices] = k;
                                    counterFacePolyIndices++;
                                }
                            }

                            // Skips the default fan so the polygon is not written a second time.
                            continue;
                        }
                    }
                    // write out triangles using the 0 as the starting point
                    int numLoops2 = pVInfo.numVertexs_XXX - 2;


                    int vertex0 = pVInfo.vertex0;
                    int vertex1 = pVInfo.vertex1;
                    int vertex2 = pVInfo.vertex2;
                    int vertex3 = pVInfo.vertex3;

                    // Corners 0 to 3 are stored in vertex0..vertex3, and corner n >= 4 in
                    // vertexsExtended[n - 4]. These values go into indices as they are, without
                    // the vertexIndexInArray mapping used on the layout path.
                    int[] vertexExtra = pVInfo.vertexsExtended;
                    int vertNum;
                    int vertNum1;

                    for (int k = 0; k < numLoops2; k++)
                    {
                        // nn and nn1 are the corner numbers k + 1 and k + 2, which the chains
                        // below map to stored vertex indices.
                        int nn = k + 1;
                        if (nn == 1)
                        {
                            vertNum = vertex1;
                        }
                        else if (nn == 2)
                        {
                            vertNum = vertex2;
                        }
                        else if (nn == 3)
                        {
                            vertNum = vertex3;
                        }
                        else if (nn == 0)
                        {
                            vertNum = vertex0;
                        }
                        else
                        {
                            vertNum = vertexExtra[(nn) - 4];
                        }

                        int nn1 = k + 2;
                        if (nn1 == 2)
                        {
                            vertNum1 = vertex2;
                        }
                        else if (nn1 == 3)
                        {
                            vertNum1 = vertex3;
                        }
                        else if (nn1 == 1)
                        {
                            vertNum1 = vertex1;
                        }
                        else if (nn1 == 0)
                        {
                            vertNum1 = vertex0;
                        }
                        else
                        {
                            vertNum1 = vertexExtra[(nn1) - 4];
                        }

                        indices[j] = vertex0;
                        indices[j + 1] = vertNum;
                        indices[j + 2] = vertNum1;
                        j += 3;
                        facePolyIndices[counterFacePolyIndices] = i;
                        faceInPolyIndices[counterFacePolyIndices] = k;
                        counterFacePolyIndices++;

                    }

                }

            }

        }

        /// <summary>
        /// Gives each edge its own copies of both endpoints, so shared vertices repeat. Edge j
        /// fills floats 6j..6j+5 (A then B) and indices 2j and 2j+1; for example, edge 3 uses
        /// floats 18..23 and indices 6 and 7. The index array is therefore just 0, 1, 2, ... in
        /// order.
        /// </summary>
        public static void RetrieveVerticesAndEdgeIndices(Component component, out float[] edgeVertices, out int[] edgeIndices)
        {
            edgeVertices = new float[2 * component.ar_Edges.Length * 3];
            edgeIndices = new int[component.ar_Edges.Length * 2];

            EdgeGeometryInfo[] edgeGeomInfos = component.ar_EdgeGeometryInfos;
            VertexGeometryInfo[] vertexGeomInfos = component.ar_VertexGeometryInfos;
            // Endpoints come from ar_EdgeGeometryInfos[j].vertA and vertB, which are indices into
            // ar_VertexGeometryInfos.
            for (int j = 0; j < component.ar_Edges.Length; j++)
            {
                edgeIndices[j * 2] = j * 2;
                edgeIndices[j * 2 + 1] = j * 2 + 1;
                edgeVertices[6 * j] = vertexGeomInfos[edgeGeomInfos[j].vertA].vPos_XXX.X;
                edgeVertices[6 * j + 1] = vertexGeomInfos[edgeGeomInfos[j].vertA].vPos_XXX.Y;
                edgeVertices[6 * j + 2] = vertexGeomInfos[edgeGeomInfos[j].vertA].vPos_XXX.Z;
                edgeVertices[6 * j + 3] = vertexGeomInfos[edgeGeomInfos[j].vertB].vPos_XXX.X;
                edgeVertices[6 * j + 4] = vertexGeomInfos[edgeGeomInfos[j].vertB].vPos_XXX.Y;
                edgeVertices[6 * j + 5] = vertexGeomInfos[edgeGeomInfos[j].vertB].vPos_XXX.Z;
            }
        }

        /// <summary>
        /// Produces one Vector3 per entry of ar_Vertexs, copied component by component from the
        /// geometry info positions.
        /// </summary>
        public static void RetrieveVertices(Component component, out Vector3[] vertices_Point)
        {
            
            vertices_Point = new Vector3[component.ar_Vertexs.Length];
            VertexGeometryInfo[] vertexGeomInfos = component.ar_VertexGeometryInfos;
            for (int j = 0; j < vertices_Point.Length; j++)
            {
                // Vector3 is a struct, so setting X, Y and Z on the array element writes into the
                // array in place.
                vertices_Point[j].X = vertexGeomInfos[j].vPos_XXX.X;
                vertices_Point[j].Y = vertexGeomInfos[j].vPos_XXX.Y;
                vertices_Point[j].Z = vertexGeomInfos[j].vPos_XXX.Z;
            }
        }

        /// <summary>
        /// Builds faces with the plain fan from each polygon's first vertex, ignoring any stored
        /// triangulation layout.
        /// </summary>
        public static void BuildFaces(Component component)
        {
            Util.BuildFaces(component, false);
        }

        /// <summary>
        /// Every non-null polygon is processed, hidden ones included, unlike in
        /// RetrieveVerticesAndFaceIndices. With useLayout, polygons of more than three vertices
        /// that have a triFaces list or nonzero vertexOffset are triangulated by that layout. The
        /// internal edges and per-face edge lists are still built by the fan-from-first-vertex
        /// numbering.
        /// </summary>
        public static void BuildFaces(Component component, bool useLayout)
        {
            // Prepares the per-vertex, per-edge and per-polygon info arrays that the later passes
            // write into by vertexIndexInArray, edgeIndexInArray and polyIndexInArray.
            component.CreateVertexFaceInfoFields();
            component.CreateEdgeFaceInfoFields();
            component.CreatePolygonFaceInfoFields();

            // New lists are made on every call, so a rebuild does not append to older face data.
            component.faces_XXX = new ArrayList();
            component.faceEdges_XXX = new ArrayList();

            Vector3 temp01 = new Vector3();
            Vector3 temp02 = new Vector3();
            Vector3[] temp03 = null;
            bool temp04 = false;
            bool temp05 = false;
            bool[] temp06 = null;
            
            
            // build Face data for polygon faces
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null)
                {
                    // ComputeNormals supplies the invalid flags for the polygon's triangles:
                    // triangle 0 takes temp04, triangle 1 takes temp05, and triangle j >= 2 takes
                    // temp06[j - 2].
                    BasePolygon.ComputeNormals(p, out temp01, out temp02, out temp03, out temp04, out temp05, out temp06);

                    BaseVertex[] v = BasePolygon.GetVertexArray(p);
                    // A polygon with n vertices gets n - 2 faces; a triangle gets one.
                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces = new Face[v.Length - 2];

                    if (useLayout && v.Length > 3)
                    {
                        if (component.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset != 0
                            || component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                        {
                            Vertex pt0;
                            Vertex pt1;
                            Vertex pt2;
                            if (component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                            {

                                // Each TriFace holds positions into v, cast to int. Face j takes
                                // its corners from triFaces[j], and BuildRectangle runs once all
                                // three corners are set.
                                for (int j = 0; j < component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length; j++)
                                {
                                    pt0 = (Vertex)v[(int)component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt0];
                                    pt1 = (Vertex)v[(int)component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt1];
                                    pt2 = (Vertex)v[(int)component.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt2];
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] = new Face(p);
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].faceIndex = j;
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].isInvalidFace = (j == 0 ? temp04 : j == 1 ? temp05 : temp06[j - 2]);
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[0] = pt0;
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[1] = pt1;
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[2] = pt2;
                                    Face.BuildRectangle(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                    component.faces_XXX.Add(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                }
                            }
                            else
                            {
                                int offset = component.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset;

                                // Fan around v[offset], with modulo wrapping and the same
                                // numbering as the drawing path above.
                                for (int j = 0; j < v.Length - 2; j++)
                                {
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] = new Face(p);
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].faceIndex = j;
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].isInvalidFace = (j == 0 ? temp04 : j == 1 ? temp05 : temp06[j - 2]);
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[0] = (Vertex)v[(offset) % v.Length];
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[1] = (Vertex)v[(j + 1 + offset) % v.Length];
                                    component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[2] = (Vertex)v[(j + 2 + offset) % v.Length];
                                    Face.BuildRectangle(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                    component.faces_XXX.Add(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                }
                            }

                            continue;
                        }
                    }

                    // Default fan: face j has corners v[0], v[j + 1] and v[j + 2].
                    for (int j = 0; j < v.Length - 2; j++)
                    {
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] = new Face(p);
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].faceIndex = j;
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].isInvalidFace = (j == 0 ? temp04 : j == 1 ? temp05 : temp06[j - 2]);
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[0] = (Vertex)v[0];
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[1] = (Vertex)v[j + 1];
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[2] = (Vertex)v[j + 2];
                        Face.BuildRectangle(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                        component.faces_XXX.Add(component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                    }
                }

            }

            // build FaceEdge data for the internal edges of polygon faces
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null)
                {
                    BaseVertex[] v = BasePolygon.GetVertexArray(p);
                    // Internal edges are the fan diagonals from v[0]: diagonal j joins v[0] to v[j
                    // + 2] and lies between faces j and j + 1. A pentagon gets two (v0–v2 between
                    // faces 0 and 1, v0–v3 between faces 1 and 2); a triangle gets an empty array.
                    component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges = new FaceEdge[v.Length - 3];
                    for (int j = 0; j < v.Length - 3; j++)
                    {
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j] = new FaceEdge();
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j].vertA = (Vertex)v[0];
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j].vertB = (Vertex)v[j + 2];
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j].faceA = component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j];
                        component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j].faceB = component.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j + 1];
                        FaceEdge.BuildRectangle(component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j]);
                        component.faceEdges_XXX.Add(component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[j]);
                    }
                }

            }

            // build FaceEdge data for all edges
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    // One FaceEdge per mesh edge, stored in ar_EdgeFaceInfos so the vertex and
                    // face passes below can find it by edgeIndexInArray.
                    FaceEdge fe = new FaceEdge();
                    fe.edge = new MeshEdge(e);
                    component.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge = fe;
                    fe.vertA = (Vertex)BaseEdge.GetVertA(e);
                    fe.vertB = (Vertex)BaseEdge.GetVertB(e);

                    BasePolygon temp9 = BaseEdge.GetPolyA(e);
                    if (temp9 != null)
                    {
                        BaseEdge[] ea = BasePolygon.GetEdgeArray(temp9);
                        // iOf is the edge's position in polygon A's edge list; -1 leaves faceA
                        // unset.
                        int iOf = BaseEdge.IndexOf(e, ea);
                        if (iOf != -1)
                        {
                            int subIndex;
                            // Maps an edge position to the fan face it borders. The first two
                            // edges go to face 0, the last two to the last face, and edge i in
                            // between to face i - 1; for a pentagon, positions 0, 1, 2, 3, 4 give
                            // faces 0, 0, 1, 2, 2.
                            if (iOf == 0)
                            {
                                subIndex = 0;
                            }
                            else if (iOf == ea.Length - 1)
                            {
                                // NumPolyVertexs_XXX - 3 is the index of the last of the n - 2
                                // faces.
                                subIndex = BasePolygon.NumPolyVertexs_XXX(BaseEdge.GetPolyA(e)) - 3;
                            }
                            else
                            {
                                subIndex = iOf - 1;
                            }


                            fe.faceA = component.ar_PolygonFaceInfos[BaseEdge.GetPolyA(e).polyIndexInArray].faces[subIndex];
                        }
                    }

                    // Same mapping for the polygon on the other side. Either side may be missing,
                    // leaving faceA or faceB null.
                    BasePolygon temp10 = BaseEdge.GetPolyB(e);
                    if (temp10 != null)
                    {
                        BaseEdge[] eb = BasePolygon.GetEdgeArray(temp10);
                        int iOf = BaseEdge.IndexOf(e, eb);
                        if (iOf != -1)
                        {
                            int subIndex;
                            if (iOf == 0)
                            {
                                subIndex = 0;
                            }
                            else if (iOf == eb.Length - 1)
                            {
                                subIndex = BasePolygon.NumPolyVertexs_XXX(BaseEdge.GetPolyB(e)) - 3;
                            }
                            else
                            {
                                subIndex = iOf - 1;
                            }

                            fe.faceB = component.ar_PolygonFaceInfos[BaseEdge.GetPolyB(e).polyIndexInArray].faces[subIndex];
                        }
                    }
                    FaceEdge.BuildRectangle(fe);
                    component.faceEdges_XXX.Add(fe);
                }

            }

            // build FaceEdge and Face data for all vertexs
            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    // The vertex's faceEdges list starts with the FaceEdges of its mesh edges,
                    // which the previous pass must already have stored.
                    component.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges = new ArrayList();
                    foreach (Edge e in BaseVertex.GetEdgeArray(v))
                    {
                        component.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(component.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge);
                    }
                    foreach (Polygon p in BaseVertex.GetAllPolysFromSmoothGroups(v))
                    {
                        BaseVertex[] vArray = BasePolygon.GetVertexArray(p);
                        // Casting to object compares references and bypasses any == overload. A
                        // polygon's first vertex is one end of every fan diagonal, so it takes all
                        // of that polygon's internal edges.
                        if ((object)v == (object)vArray[0])
                        {
                            foreach (FaceEdge fe in component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                            {
                                component.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(fe);
                            }
                        }
                        else
                        {
                            int iOf = BaseVertex.IndexOf(v, vArray);

                            if (iOf != -1)
                            {

                                // Any other vertex at position iOf ends only diagonal iOf - 2,
                                // because diagonal j reaches v[j + 2]. In a pentagon, position 3
                                // takes internalEdges[1], while positions 1 and 4 fall outside
                                // 0..1 and take none.
                                int offset = iOf - 2;
                                if (offset > -1 && offset < component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                {
                                    component.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(component.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[offset]);
                                }
                            }
                        }
                    }

                    // Collects the distinct faceA and faceB of every FaceEdge touching the vertex.
                    // Null sides are skipped and Contains keeps each face only once.
                    component.ar_VertexFaceInfos[v.vertexIndexInArray].faces = new ArrayList();
                    foreach (FaceEdge fe in component.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                    {
                        if (fe.faceA != null && !component.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceA))
                        {
                            component.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceA);
                        }
                        if (fe.faceB != null && !component.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceB))
                        {
                            component.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceB);
                        }
                    }
                }
            }

            // assign the FaceEdges to each Face
            foreach (Face f in component.faces_XXX)
            {
                if (f != null)
                {
                    // Each face gets three FaceEdges chosen by faceIndex alone, using the fan
                    // numbering.
                    BaseEdge[] e = BasePolygon.GetEdgeArray(f.poly);
                    // Face 0 takes edges 0 and 1, then diagonal 0, or edge 2 for a triangle. A
                    // triangle's single face always lands here because faceIndex 0 is tested
                    // first.
                    if (f.faceIndex == 0)
                    {
                        f.faceEdges.Add(component.ar_EdgeFaceInfos[e[0].edgeIndexInArray].faceEdge);
                        f.faceEdges.Add(component.ar_EdgeFaceInfos[e[1].edgeIndexInArray].faceEdge);

                        if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                        {
                            f.faceEdges.Add(component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                        }
                        else
                        {
                            f.faceEdges.Add(component.ar_EdgeFaceInfos[e[2].edgeIndexInArray].faceEdge);
                        }
                    }
                    else if (f.faceIndex == component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1)
                    {
                        // The last face takes the last diagonal and then the polygon's final two
                        // edges.
                        if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                        {
                            f.faceEdges.Add(component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                        }
                        else
                        {
                            f.faceEdges.Add(component.ar_EdgeFaceInfos[e[e.Length - 3].edgeIndexInArray].faceEdge);
                        }

                        f.faceEdges.Add(component.ar_EdgeFaceInfos[e[e.Length - 2].edgeIndexInArray].faceEdge);
                        f.faceEdges.Add(component.ar_EdgeFaceInfos[e[e.Length - 1].edgeIndexInArray].faceEdge);
                    }
                    else
                    {
                        // Middle face k lies between diagonals k - 1 and k and borders edge k + 1.
                        // For a pentagon, face 1 gets diagonal 0, edge 2 and diagonal 1.
                        f.faceEdges.Add(component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                        f.faceEdges.Add(component.ar_EdgeFaceInfos[e[f.faceIndex + 1].edgeIndexInArray].faceEdge);
                        f.faceEdges.Add(component.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);
                    }
                }

            }

            // find the empty face groups of each vertex
            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    // Runs only after every vertex's face and FaceEdge lists and every face's edge
                    // list have been filled.
                    Vertex.FindVertexEmptyFaceGroups(v);
                }
            }


        }

        /// <summary>
        /// Reverses BuildFaces. It clears the face info arrays, resets per-edge, per-polygon and
        /// per-vertex modeling aid values, and drops the three face lists, leaving them null until
        /// BuildFaces runs again.
        /// </summary>
        public static void RemoveFaceInfoData(Component component)
        {
            //EdgeFaceInfo
            component.ClearEdgeFaceInfoFields();


            //EdgeModelInfo
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    // Edge aids return to their reset values: no split edge or cut route, on the
                    // positive side, and not on the cut plane.
                    component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = null;
                    component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].cutRoute = null;
                    component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].onPositiveSide = true;
                    component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].onCutPlane = false;
                }

            }

            // PolygonFaceInfo
            component.ClearPolygonFaceInfoFields();

            // PolygonModelInfo
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null)
                {
                    // Both inner and outer markings are cleared for every non-null polygon.
                    component.ar_PolygonModelingAidInfos[p.polyIndexInArray].isInner = false;
                    component.ar_PolygonModelingAidInfos[p.polyIndexInArray].isOuter = false;
                }
            }
            // VertexFaceInfo
            component.ClearVertexFaceInfoFields();



            //VertexModelInfo
            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    // Drops each vertex's split vertex link.
                    v.splitVertex = null;
                }
            }

            // Each list is null-checked, so this also works on a component whose face lists were
            // never built or were already removed.
            if (component.faces_XXX != null)
            {
                component.faces_XXX.Clear();
                component.faces_XXX = null;
            }

            if (component.faceEdges_XXX != null)
            {
                component.faceEdges_XXX.Clear();
                component.faceEdges_XXX = null;
            }

            if (component.faceCutPointHolders != null)
            {
                component.faceCutPointHolders.Clear();
                component.faceCutPointHolders = null;
            }


        }
    }
}
