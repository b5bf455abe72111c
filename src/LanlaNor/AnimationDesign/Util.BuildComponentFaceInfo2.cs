/*
 * Builds the triangle faces and face edges of a component's polygon mesh and links them to
 * polygons, mesh edges and vertices, storing everything on the component c. Each polygon is split
 * into triangles, taken either from its precomputed triFaces or as a fan from its first corner.
 * Internal edges between those triangles, and one face edge per mesh edge, are then collected into
 * c.faces and c.faceEdges in a fixed polygon-then-edge order. Face links on the face edges are
 * reset from c.booleanInfo, and each vertex and face gets its list of surrounding face edges and
 * faces. Several stages run either sequentially or with Parallel.ForEach over index ranges,
 * depending on AbstractGraphicWindow.MultiThreadingDisabled; when preCompute is true, array
 * positions are recorded and the per-vertex face-edge lists are flattened into plain index arrays.
 */
using System;
using LanlaNor;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {


        /// <summary>
        /// Expects c to already hold its polygons, edges and vertices with their vertex, edge and
        /// geometry info arrays and c.booleanInfo. Each polyIndexInArray, edgeIndexInArray and
        /// vertexIndexInArray must be a valid position in the arrays sized by ar_Polys, ar_Edges
        /// and ar_Vertexs. The stages below depend on running in this order, because later ones
        /// read the faces and edges that earlier ones created.
        /// </summary>
        public static void BuildComponentFaceInfo2(Component c, bool preCompute)
        {
            MessageBox.Show("fsafd");
            // Both lists are replaced, not cleared, so nothing from an earlier call survives.
            // Their element order is built up step by step below, and later index lookups rely on
            // that order.
            c.faces = new ArrayList();
            c.faceEdges = new ArrayList();
            // Mirrors the internal face edges in the same order they are appended to c.faceEdges.
            // It is read only at the end, when preCompute is set, to fill c.internalFaceEdges.
            ArrayList aFaceEdges = new ArrayList();
            // Indexed by polyIndexInArray rather than by loop position, so every polygon's index
            // must be below ar_Polys.Length.
            c.ar_PolygonFaceInfos = new PolygonFaceInfo[c.ar_Polys.Length];
            Polygon p;
            for (int z = 0; z < c.ar_Polys.Length; z++)
            {
                p = (Polygon)c.ar_Polys[z];
                if (p != null)
                {

                    // A polygon with n corners gets n - 2 triangle slots, so a pentagon gets 3.
                    // When triFaces is used, it must not hold more entries than this, or the fill
                    // loops below run past the array.
                    c.ar_PolygonFaceInfos[p.polyIndexInArray].faces = new Face[c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2];

                }
            }
            // The sequential path is also taken when there are no polygons, where it simply does
            // nothing. Both paths produce the same faces, and each iteration writes only into its
            // own polygon's faces array.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Polys.Length < 1)
            {

                for (int i = 0; i < c.ar_Polys.Length; i++)
                {
                    Polygon poly = (Polygon)c.ar_Polys[i];
                    if (poly != null)
                    {
                        if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                        {
                            // The triFaces corner numbers pt0, pt1 and pt2 are positions in this
                            // vertex array of the polygon.
                            BaseVertex[] vertAry = BasePolygon.GetVertexArray(poly);
                            for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; j++)
                            {
                                // Each face keeps its position within its polygon as faceIndex,
                                // which the face-edge stage later uses to choose its neighbours.
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j] = new Face(poly);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].faceIndex = j;
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].isInvalidFace = false;
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[0] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt0];
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[1] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt1];
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[2] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt2];
                                // Called only after all three vertices are set on the face.
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j]);

                            }
                        }
                        else
                        {
                            // Fan triangulation from corner 0: face m uses corners 0, m+1 and m+2.
                            // For a pentagon this gives the triangles (0,1,2), (0,2,3) and
                            // (0,3,4).
                            for (int m = 0; m < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; m++)
                            {
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m] = new Face(poly);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m].faceIndex = m;
                                // GetVertex resolves a corner position of the polygon to the
                                // component's vertex, through the polygon's vertex info passed by
                                // ref.
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], m + 1);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], m + 2);
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m]);
                            }

                        }





                    }


                }
            }
            else
            {
                // Use ForEach to apply your action in parallel. To partition the work in advance, use Create to create a range partitioner.
                Parallel.ForEach(Partitioner.Create(0, c.ar_Polys.Length), (range, loopState) =>
                {

                    for (int z = range.Item1; z < range.Item2; z++)
                    {

                        {

                            // Same work as the sequential branch. Iterations touch different
                            // polygons' faces arrays, so blocks do not write to the same slots.
                            Polygon poly = (Polygon)c.ar_Polys[z];
                            if (poly != null)
                            {
                                if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                                {
                                    BaseVertex[] vertAry = BasePolygon.GetVertexArray(poly);
                                    for (int i = 0; i < c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; i++)
                                    {
                                        // Face construction from triFaces, matching the sequential
                                        // branch.
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].isInvalidFace = false;
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt0];
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt1];
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)vertAry[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt2];
                                        Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);

                                    }
                                }
                                else
                                {
                                    // Fan faces from corner 0, matching the sequential branch.
                                    for (int i = 0; i < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; i++)
                                    {
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], i + 1);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                        Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                                    }
                                }
                            }

                        }
                    }
                });
            }


            // Runs sequentially after the parallel build so that c.faces has a fixed order: every
            // face of the first non-null polygon, then the next, and so on. For a triangle
            // followed by a quad this gives [T0, Q0, Q1]. Later steps rely on this order.
            for (int i = 0; i < c.ar_Polys.Length; i++)
            {
                Polygon poly = (Polygon)c.ar_Polys[i];
                if (poly != null)
                {
                    if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                    {
                        for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; j++)
                        {
                            // Only triFaces.Length faces are appended here, matching how many the
                            // build step filled.
                            c.faces.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j]);
                        }
                    }
                    else
                    {
                        for (int m = 0; m < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; m++)
                        {
                            c.faces.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m]);
                        }
                    }

                }


            }



            // internalEdges
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Polys.Length < 1)
            {

                // Each polygon with n corners gets n - 3 internal edges, the diagonals shared by
                // two of its triangles. A polygon therefore needs at least three corners here,
                // because a negative length makes the allocation throw.
                for (int i = 0; i < c.ar_Polys.Length; i++)
                {
                    Polygon poly = (Polygon)c.ar_Polys[i];
                    if (poly != null)
                    {
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];
                        if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                        {
                            // Each triangle side is compared against the polygon's boundary. Sides
                            // that are not on the boundary are collected as internal edges, and
                            // each unordered vertex pair is kept only once.
                            BaseVertex[] vertAry = BasePolygon.GetVertexArray(poly);
                            ArrayList aEdges = new ArrayList();
                            for (int j = 0; j < c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; j++)
                            {

                                Face face = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j];
                                Vertex v0 = face.vertices[0];
                                Vertex v1 = face.vertices[1];
                                Vertex v2 = face.vertices[2];
                                // Walks the three sides of the triangle in order: v0-v1, v1-v2,
                                // v2-v0.
                                for (int k = 0; k < 3; k++)
                                {
                                    Vertex val0;
                                    Vertex val1;
                                    if (k == 0)
                                    {
                                        val0 = v0;
                                        val1 = v1;
                                    }
                                    else if (k == 1)
                                    {
                                        val0 = v1;
                                        val1 = v2;
                                    }
                                    else
                                    {
                                        val0 = v2;
                                        val1 = v0;
                                    }
                                    // This flag stays true when the side matches no boundary
                                    // segment, so despite its name it marks a side that is
                                    // internal to the polygon.
                                    bool outerEdge = true;
                                    // Boundary segments are consecutive vertex pairs, including
                                    // the wrap from the last vertex back to the first. With five
                                    // vertices, m = 4 compares vertAry[4] with vertAry[0]. Either
                                    // direction counts as a match.
                                    for (int m = 0; m < vertAry.Length; m++)
                                    {

                                        Vertex v3 = (Vertex)vertAry[m];
                                        Vertex v4 = (Vertex)vertAry[(m + 1) % vertAry.Length];
                                        if ((v3 == val0 && v4 == val1) || (v3 == val1 && v4 == val0))
                                        {
                                            outerEdge = false;
                                            break;
                                        }
                                    }
                                    if (outerEdge)
                                    {
                                        FaceEdge faceEdge = null;
                                        // Linear search for a side already found from a
                                        // neighbouring triangle, matched in either direction so
                                        // that a shared diagonal becomes one edge.
                                        foreach (FaceEdge e in aEdges)
                                        {
                                            if ((e.vertA == val0 && e.vertB == val1) || (e.vertA == val1 && e.vertB == val0))
                                            {
                                                faceEdge = e;
                                                break;
                                            }
                                        }
                                        if (faceEdge == null)
                                        {
                                            faceEdge = new FaceEdge();
                                            faceEdge.vertA = val0;
                                            faceEdge.vertB = val1;
                                            aEdges.Add(faceEdge);
                                        }
                                        // The first triangle that reaches a side becomes faceA and
                                        // the second becomes faceB. A third triangle on the same
                                        // side would replace faceB.
                                        if (faceEdge.faceA == null)
                                        {
                                            faceEdge.faceA = face;
                                        }
                                        else
                                        {
                                            faceEdge.faceB = face;
                                        }
                                    }


                                }

                            }
                            // A valid triangulation of an n-corner polygon has exactly n - 3
                            // internal sides; a quad split in two has one shared diagonal. Any
                            // other count throws here and stops the whole build.
                            if (aEdges.Count != c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                            {
                                throw new Exception();
                            }
                            // Internal edges are stored in the order their sides were first found.
                            for (int j = 0; j < aEdges.Count; j++)
                            {
                                FaceEdge.BuildRectangle((FaceEdge)aEdges[j]);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j] = (FaceEdge)aEdges[j];
                            }


                        }
                        else
                        {
                            // Fan diagonals: internal edge m joins corner 0 to corner m+2 and
                            // separates faces m and m+1. For a pentagon these are (0,2) between
                            // faces 0 and 1, and (0,3) between faces 1 and 2.
                            for (int m = 0; m < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; m++)
                            {
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m] = new FaceEdge();
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], m + 2);
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m].faceA = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m];
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m].faceB = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[m + 1];
                                FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[m]);




                            }

                        }

                    }

                }
            }
            else
            {
                // Use ForEach to apply your action in parallel. To partition the work in advance, use Create to create a range partitioner.
                Parallel.ForEach(Partitioner.Create(0, c.ar_Polys.Length), (range, loopState) =>
                {

                    for (int z = range.Item1; z < range.Item2; z++)
                    {

                        {

                            Polygon poly = (Polygon)c.ar_Polys[z];
                            if (poly != null)
                            {
                                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];
                                if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                                {
                                    // Finds each polygon's internal sides from its triFaces, the
                                    // same way as the sequential branch.
                                    BaseVertex[] vertAry = BasePolygon.GetVertexArray(poly);
                                    ArrayList aEdges = new ArrayList();
                                    for (int j = 0; j < c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; j++)
                                    {

                                        Face face = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j];
                                        Vertex v0 = face.vertices[0];
                                        Vertex v1 = face.vertices[1];
                                        Vertex v2 = face.vertices[2];
                                        for (int k = 0; k < 3; k++)
                                        {
                                            Vertex val0;
                                            Vertex val1;
                                            if (k == 0)
                                            {
                                                val0 = v0;
                                                val1 = v1;
                                            }
                                            else if (k == 1)
                                            {
                                                val0 = v1;
                                                val1 = v2;
                                            }
                                            else
                                            {
                                                val0 = v2;
                                                val1 = v0;
                                            }
                                            // True means the side is not on the polygon boundary,
                                            // as in the sequential branch.
                                            bool outerEdge = true;
                                            for (int m = 0; m < vertAry.Length; m++)
                                            {

                                                Vertex v3 = (Vertex)vertAry[m];
                                                Vertex v4 = (Vertex)vertAry[(m + 1) % vertAry.Length];
                                                if ((v3 == val0 && v4 == val1) || (v3 == val1 && v4 == val0))
                                                {
                                                    outerEdge = false;
                                                    break;
                                                }
                                            }
                                            if (outerEdge)
                                            {
                                                FaceEdge faceEdge = null;
                                                foreach (FaceEdge e in aEdges)
                                                {
                                                    if ((e.vertA == val0 && e.vertB == val1) || (e.vertA == val1 && e.vertB == val0))
                                                    {
                                                        faceEdge = e;
                                                        break;
                                                    }
                                                }
                                                if (faceEdge == null)
                                                {
                                                    faceEdge = new FaceEdge();
                                                    faceEdge.vertA = val0;
                                                    faceEdge.vertB = val1;
                                                    aEdges.Add(faceEdge);
                                                }
                                                if (faceEdge.faceA == null)
                                                {
                                                    faceEdge.faceA = face;
                                                }
                                                else
                                                {
                                                    faceEdge.faceB = face;
                                                }
                                            }


                                        }

                                    }
                                    // Throws when the number of internal sides found is not n - 3,
                                    // as in the sequential branch.
                                    if (aEdges.Count != c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                                    {
                                        throw new Exception();
                                    }
                                    for (int j = 0; j < aEdges.Count; j++)
                                    {
                                        FaceEdge.BuildRectangle((FaceEdge)aEdges[j]);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j] = (FaceEdge)aEdges[j];
                                    }


                                }
                                else
                                {
                                    // Fan diagonals from corner 0, as in the sequential branch.
                                    for (int i = 0; i < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; i++)
                                    {
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i] = new FaceEdge();
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceA = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i];
                                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceB = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i + 1];
                                        FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i]);


                                    }

                                }

                            }

                        }
                    }
                });
            }
            // Make sure faceEdges list is in correct order
            for (int i = 0; i < c.ar_Polys.Length; i++)
            {
                Polygon poly = (Polygon)c.ar_Polys[i];
                if (poly != null)
                {
                    // After this loop, c.faceEdges holds only the internal edges, polygon by
                    // polygon. The outer face edges are appended after them further down, so
                    // internal edges occupy the leading positions.
                    for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; j++)
                    {

                        c.faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j]);
                        aFaceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j]);

                    }
                }


            }


            // Replaces the per-polygon face info with a fresh array rebuilt from the shared lists.
            // Faces are taken back from c.faces in the same order they were appended, so each
            // polygon gets the same face objects again.
            c.ar_PolygonFaceInfos = new PolygonFaceInfo[c.ar_Polys.Length];

            // Both counters run across all polygons, so they work as cursors into c.faces and into
            // c.booleanInfo.internalFaceEdges.
            int numFace = 0;
            int numEdge = 0;
            for (int i = 0; i < c.ar_Polys.Length; i++)
            {

                Polygon poly = (Polygon)c.ar_Polys[i];
                if (poly != null)
                {
                    // A fresh array of n - 2 slots per polygon, filled from c.faces in polygon
                    // order.
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces = new Face[c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2];
                    for (int j = 0; j < c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; j++)
                    {
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j] = (Face)c.faces[numFace];
                        numFace++;
                    }
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];
                    for (int j = 0; j < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length; j++)
                    {
                        // Internal-edge slots are filled through the index list
                        // c.booleanInfo.internalFaceEdges, which is read sequentially. That list
                        // needs at least as many entries as all polygons' n - 3 together, and at
                        // this point every index must fall among the internal edges already in
                        // c.faceEdges.
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j] = (FaceEdge)c.faceEdges[c.booleanInfo.internalFaceEdges[numEdge]];
                        numEdge++;
                    }

                }

            }
            // Indexed by each edge's position in ar_Edges, so parallel iterations never write the
            // same slot and the final order does not depend on thread timing. Null edges leave
            // null slots.
            FaceEdge[] faceEdgesTemp = new FaceEdge[c.ar_Edges.Length];
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Edges.Length < 1)
            {


                for (int i = 0; i < c.ar_Edges.Length; i++)
                {

                    Edge edge = (Edge)c.ar_Edges[i];
                    if (edge != null)
                    {
                        FaceEdge faceEdge = new FaceEdge();
                        // One face edge is created per mesh edge. It is stored in ar_EdgeFaceInfos
                        // so the vertex and face stages can look it up by edge index.
                        faceEdge.edge = new MeshEdge(edge);
                        c.ar_EdgeFaceInfos[edge.edgeIndexInArray].faceEdge = faceEdge;
                        faceEdge.vertA = (Vertex)BaseEdge.GetVertA(edge);
                        faceEdge.vertB = (Vertex)BaseEdge.GetVertB(edge);
                        BasePolygon A = BaseEdge.GetPolyA(edge);
                        BasePolygon B = BaseEdge.GetPolyB(edge);
                        if (A != null)
                        {
                            Polygon aPoly = (Polygon)A;
                            // IndexOf returns -1 when the edge is not in the polygon's edge list,
                            // and faceA is then left null.
                            int edgeIndex = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[aPoly.polyIndexInArray], edge.edgeIndexInArray);
                            if (edgeIndex != -1)
                            {
                                int faceInPoly;
                                // Maps the polygon edge position to the fan triangle that contains
                                // it. For a pentagon with edges 0 to 4: edge 0 gives face 0, edge
                                // 1 gives face 0, edge 2 gives face 1, edge 3 gives face 2, and
                                // the last edge, 4, gives face n - 3 = 2.
                                if (edgeIndex == 0)
                                {
                                    faceInPoly = 0;
                                }
                                else if (edgeIndex == c.ar_PolyEdgeInfos[aPoly.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceInPoly = BasePolygon.NumPolyVertexs_XXX(aPoly) - 3;
                                }
                                else { faceInPoly = edgeIndex - 1; }
                                faceEdge.faceA = c.ar_PolygonFaceInfos[aPoly.polyIndexInArray].faces[faceInPoly];
                            }

                        }
                        // Same lookup for the polygon on the other side. An edge with only one
                        // polygon keeps faceB null.
                        if (B != null)
                        {
                            Polygon bPoly = (Polygon)B;
                            int edgeIndex = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[bPoly.polyIndexInArray], edge.edgeIndexInArray);
                            if (edgeIndex != -1)
                            {
                                int faceInPoly;
                                if (edgeIndex == 0)
                                {
                                    faceInPoly = 0;
                                }
                                else if (edgeIndex == c.ar_PolyEdgeInfos[bPoly.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceInPoly = BasePolygon.NumPolyVertexs_XXX(bPoly) - 3;
                                }
                                else { faceInPoly = edgeIndex - 1; }
                                faceEdge.faceB = c.ar_PolygonFaceInfos[bPoly.polyIndexInArray].faces[faceInPoly];
                            }

                        }
                        // The face edge is stored only after both face links are set.
                        FaceEdge.BuildRectangle(faceEdge);
                        faceEdgesTemp[i] = faceEdge;
                    }




                }
            }
            else
            {
                // Use ForEach to apply your action in parallel. To partition the work in advance, use Create to create a range partitioner.
                Parallel.ForEach(Partitioner.Create(0, c.ar_Edges.Length), (range, loopState) =>
                {

                    for (int i = range.Item1; i < range.Item2; i++)
                    {






                        Edge edge = (Edge)c.ar_Edges[i];
                        if (edge != null)
                        {
                            FaceEdge faceEdge = new FaceEdge();
                            faceEdge.edge = new MeshEdge(edge);
                            c.ar_EdgeFaceInfos[edge.edgeIndexInArray].faceEdge = faceEdge;
                            faceEdge.vertA = (Vertex)BaseEdge.GetVertA(edge);
                            faceEdge.vertB = (Vertex)BaseEdge.GetVertB(edge);
                            BasePolygon A = BaseEdge.GetPolyA(edge);
                            BasePolygon B = BaseEdge.GetPolyB(edge);
                            if (A != null)
                            {
                                Polygon aPoly = (Polygon)A;
                                int edgeIndex = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[aPoly.polyIndexInArray], edge.edgeIndexInArray);
                                if (edgeIndex != -1)
                                {
                                    int faceInPoly;
                                    // Same edge-to-fan-face mapping as the sequential branch: edge
                                    // 0 and edge 1 give face 0, the last edge gives face n - 3,
                                    // and any other edge k gives face k - 1.
                                    if (edgeIndex == 0)
                                    {
                                        faceInPoly = 0;
                                    }
                                    else if (edgeIndex == c.ar_PolyEdgeInfos[aPoly.polyIndexInArray].numEdges_XXX - 1)
                                    {
                                        faceInPoly = BasePolygon.NumPolyVertexs_XXX(aPoly) - 3;
                                    }
                                    else { faceInPoly = edgeIndex - 1; }
                                    faceEdge.faceA = c.ar_PolygonFaceInfos[aPoly.polyIndexInArray].faces[faceInPoly];
                                }

                            }
                            if (B != null)
                            {
                                Polygon bPoly = (Polygon)B;
                                int edgeIndex = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[bPoly.polyIndexInArray], edge.edgeIndexInArray);
                                if (edgeIndex != -1)
                                {
                                    int faceInPoly;
                                    // Same mapping for the polygon on the B side.
                                    if (edgeIndex == 0)
                                    {
                                        faceInPoly = 0;
                                    }
                                    else if (edgeIndex == c.ar_PolyEdgeInfos[bPoly.polyIndexInArray].numEdges_XXX - 1)
                                    {
                                        faceInPoly = BasePolygon.NumPolyVertexs_XXX(bPoly) - 3;
                                    }
                                    else { faceInPoly = edgeIndex - 1; }
                                    faceEdge.faceB = c.ar_PolygonFaceInfos[bPoly.polyIndexInArray].faces[faceInPoly];
                                }

                            }
                            FaceEdge.BuildRectangle(faceEdge);
                            faceEdgesTemp[i] = faceEdge;

                        }

                    }
                });


            }




            // Appends the outer face edges after the internal ones, in ar_Edges order. Null slots
            // are appended as well, which keeps positions aligned with ar_Edges.
            foreach (FaceEdge faceEdge in faceEdgesTemp)
            {
                c.faceEdges.Add(faceEdge);

            }








            // Sets each face's indexInArray to its position in c.faces, the numbering that the
            // link reset below and the precompute step use.
            for (int i = 0; i < c.faces.Count; i++)
            {
                ((Face)c.faces[i]).indexInArray = i;
            }
            // Resets faceA and faceB of each face edge from the entry at the same position in
            // c.booleanInfo.faceEdges, replacing the links set above. The stored edge's faces
            // supply only their indexInArray, which selects the face at that position in c.faces.
            // This needs booleanInfo.faceEdges to cover every non-null position, with both faces
            // present.
            for (int i = 0; i < c.faceEdges.Count; i++)
            {
                FaceEdge faceEdge = (FaceEdge)c.faceEdges[i];
                if (faceEdge != null)
                {

                    FaceEdge keyFaceEdge = (FaceEdge)c.booleanInfo.faceEdges[i];
                    faceEdge.faceA = (Face)c.faces[keyFaceEdge.faceA.indexInArray];
                    faceEdge.faceB = (Face)c.faces[keyFaceEdge.faceB.indexInArray];


                }
            }


            // A new array of per-vertex face info, indexed by vertexIndexInArray.
            c.ar_VertexFaceInfos = new VertexFaceInfo[c.ar_Vertexs.Length];
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
            {

                // For each vertex this collects the face edges around it: the outer face edge of
                // every mesh edge at the vertex, plus the internal edges of adjacent polygons that
                // end at it. It then collects the faces on either side of those edges.
                for (int i = 0; i < c.ar_Vertexs.Length; i++)
                {

                    Vertex vertex = (Vertex)c.ar_Vertexs[i];
                    if (vertex != null)
                    {
                        c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges = new ArrayList();
                        // The first eight incident edges are held in fields edge0 to edge7.
                        // Position j of 8 or more comes from edgesExtended[j - 8], so j = 9 reads
                        // edgesExtended[1].
                        for (int j = 0; j < c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; j++)
                        {
                            int vertexEdge;
                            switch (j)
                            {
                                case 0: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0;
                                    break;
                                case 1: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1;
                                    break;
                                case 2: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2;
                                    break;
                                case 3: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3;
                                    break;
                                case 4: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4;
                                    break;
                                case 5: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5;
                                    break;
                                case 6: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6;
                                    break;
                                case 7: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7;
                                    break;
                                default: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[j - 8];
                                    break;
                            }
                            c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[vertexEdge].faceEdge);
                            // A polygon index of -1 means the edge has no polygon on that side.
                            // Every polygon touching the vertex is flagged here so that the second
                            // pass handles it once.
                            if (c.ar_EdgeGeometryInfos[vertexEdge].polyA > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyA].generalFlag = true;
                            }
                            if (c.ar_EdgeGeometryInfos[vertexEdge].polyB > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyB].generalFlag = true;
                            }
                        }
                        // The second pass walks the same edges again. Clearing each polygon's
                        // generalFlag on first sight makes a polygon shared by two incident edges
                        // count only once, and leaves every flag false when the vertex is done.
                        for (int j = 0; j < c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; j++)
                        {

                            int vertexEdge;
                            switch (j)
                            {
                                case 0: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0;
                                    break;
                                case 1: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1;
                                    break;
                                case 2: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2;
                                    break;
                                case 3: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3;
                                    break;
                                case 4: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4;
                                    break;
                                case 5: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5;
                                    break;
                                case 6: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6;
                                    break;
                                case 7: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7;
                                    break;
                                default: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[j - 8];
                                    break;
                            }
                            for (int k = 0; k < 2; k++)
                            {
                                Polygon poly = null;
                                if (k == 0)
                                {
                                    if (c.ar_EdgeGeometryInfos[vertexEdge].polyA > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyA].generalFlag)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyA].generalFlag = false;
                                        poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyA];
                                    }
                                }
                                else
                                {
                                    if (c.ar_EdgeGeometryInfos[vertexEdge].polyB > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyB].generalFlag)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyB].generalFlag = false;
                                        poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyB];
                                    }
                                }
                                if (poly != null)
                                {
                                    int cornerIndex = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], vertex.vertexIndexInArray);
                                    // Corner 0 is the apex of the fan, so every internal edge of
                                    // the polygon touches it.
                                    if (cornerIndex == 0)
                                    {
                                        foreach (FaceEdge fe in c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges)
                                        {
                                            c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(fe);
                                        }

                                    }
                                    else if (cornerIndex != -1)
                                    {
                                        // Internal edge m joins corner 0 to corner m+2, so corner
                                        // k touches internal edge k - 2. For a pentagon, corner 3
                                        // gives edge 1. Corner 1 gives -1 and the last corner
                                        // gives n - 3, which is past the end, so both of these add
                                        // nothing.
                                        int internalEdgeIndex = cornerIndex - 2;
                                        if (internalEdgeIndex > -1 && internalEdgeIndex < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                                        {
                                            c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[internalEdgeIndex]);
                                        }

                                    }

                                }



                            }


                        }
                        // The face list is built from both sides of every collected face edge,
                        // skipping nulls and faces already listed.
                        c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces = new ArrayList();
                        foreach (FaceEdge fe in c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges)
                        {
                            if (fe.faceA != null && !c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Contains(fe.faceA))
                            {
                                c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Add(fe.faceA);

                            }
                            if (fe.faceB != null && !c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Contains(fe.faceB))
                            {
                                c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Add(fe.faceB);

                            }
                        }
                    }

                }
            }
            else
            {
                // Use ForEach to apply your action in parallel. To partition the work in advance, use Create to create a range partitioner.
                Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
                {

                    for (int i = range.Item1; i < range.Item2; i++)
                    {

                        Vertex vertex = (Vertex)c.ar_Vertexs[i];
                        if (vertex != null)
                        {
                            c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges = new ArrayList();
                            // Holds boxed polygon indices. ArrayList.Contains and Remove compare
                            // by Equals, which for boxed ints compares the values.
                            ArrayList polysAtVertex = new ArrayList();
                            for (int j = 0; j < c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; j++)
                            {
                                int vertexEdge;
                                switch (j)
                                {
                                    case 0: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0;
                                        break;
                                    case 1: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1;
                                        break;
                                    case 2: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2;
                                        break;
                                    case 3: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3;
                                        break;
                                    case 4: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4;
                                        break;
                                    case 5: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5;
                                        break;
                                    case 6: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6;
                                        break;
                                    case 7: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7;
                                        break;
                                    default: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[j - 8];
                                        break;
                                }
                                c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[vertexEdge].faceEdge);
                                // Records each polygon on either side of the edge once, skipping
                                // -1 sides.
                                if (c.ar_EdgeGeometryInfos[vertexEdge].polyA > -1)
                                {
                                    if (!polysAtVertex.Contains(c.ar_EdgeGeometryInfos[vertexEdge].polyA)) { polysAtVertex.Add(c.ar_EdgeGeometryInfos[vertexEdge].polyA); }
                                }
                                if (c.ar_EdgeGeometryInfos[vertexEdge].polyB > -1)
                                {
                                    if (!polysAtVertex.Contains(c.ar_EdgeGeometryInfos[vertexEdge].polyB)) { polysAtVertex.Add(c.ar_EdgeGeometryInfos[vertexEdge].polyB); }
                                }
                            }
                            for (int j = 0; j < c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; j++)
                            {

                                int vertexEdge;
                                switch (j)
                                {
                                    case 0: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0;
                                        break;
                                    case 1: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1;
                                        break;
                                    case 2: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2;
                                        break;
                                    case 3: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3;
                                        break;
                                    case 4: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4;
                                        break;
                                    case 5: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5;
                                        break;
                                    case 6: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6;
                                        break;
                                    case 7: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7;
                                        break;
                                    default: vertexEdge = c.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[j - 8];
                                        break;
                                }
                                for (int k = 0; k < 2; k++)
                                {
                                    Polygon poly = null;
                                    if (k == 0)
                                    {
                                        // Removing the index on first use ensures each adjacent
                                        // polygon adds its internal edges only once for this
                                        // vertex.
                                        if (c.ar_EdgeGeometryInfos[vertexEdge].polyA > -1 && polysAtVertex.Contains(c.ar_EdgeGeometryInfos[vertexEdge].polyA))
                                        {
                                            polysAtVertex.Remove(c.ar_EdgeGeometryInfos[vertexEdge].polyA);
                                            poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyA];
                                        }
                                    }
                                    else
                                    {
                                        if (c.ar_EdgeGeometryInfos[vertexEdge].polyB > -1 && polysAtVertex.Contains(c.ar_EdgeGeometryInfos[vertexEdge].polyB))
                                        {
                                            polysAtVertex.Remove(c.ar_EdgeGeometryInfos[vertexEdge].polyB);
                                            poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[vertexEdge].polyB];
                                        }
                                    }
                                    if (poly != null)
                                    {
                                        int cornerIndex = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], vertex.vertexIndexInArray);
                                        // Corner 0 adds every internal edge of the polygon, and
                                        // corner k adds internal edge k - 2 when that index is in
                                        // range, as in the sequential branch.
                                        if (cornerIndex == 0)
                                        {
                                            foreach (FaceEdge fe in c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges)
                                            {
                                                c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(fe);
                                            }

                                        }
                                        else if (cornerIndex != -1)
                                        {
                                            int internalEdgeIndex = cornerIndex - 2;
                                            if (internalEdgeIndex > -1 && internalEdgeIndex < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                                            {
                                                c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[internalEdgeIndex]);
                                            }

                                        }

                                    }



                                }


                            }
                            // Distinct non-null faces on either side of the vertex's face edges,
                            // as in the sequential branch.
                            c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces = new ArrayList();
                            foreach (FaceEdge fe in c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faceEdges)
                            {
                                if (fe.faceA != null && !c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Contains(fe.faceA))
                                {
                                    c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Add(fe.faceA);

                                }
                                if (fe.faceB != null && !c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Contains(fe.faceB))
                                {
                                    c.ar_VertexFaceInfos[vertex.vertexIndexInArray].faces.Add(fe.faceB);

                                }
                            }
                        }

                    }
                });

            }






            // Gives each face its three face edges. Faces from triFaces match each side by vertex
            // pair. Fan faces pick their edges by faceIndex from the polygon's edges and internal
            // edges.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.faces.Count < 1)
            {


                for (int i = 0; i < c.faces.Count; i++)
                {
                    Face face = (Face)c.faces[i];
                    BaseEdge[] edgeArray = BasePolygon.GetEdgeArray(face.poly);
                    // Each triangle side (l, l+1 mod 3) is first searched among the polygon's
                    // internal edges and then among its outer face edges, matching the vertex pair
                    // in either order.
                    if ((c.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null))
                    {
                        FaceEdge[] aFE = c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                        FaceEdge[] oFE = new FaceEdge[edgeArray.Length];

                        for (int l = 0; l < edgeArray.Length; l++)
                        {
                            oFE[l] = c.ar_EdgeFaceInfos[edgeArray[l].edgeIndexInArray].faceEdge;
                        }
                        for (int l = 0; l < face.vertices.Length; l++)
                        {
                            Vertex v = face.vertices[l];
                            Vertex v2 = face.vertices[(l + 1) % face.vertices.Length];
                            FaceEdge fe = null;

                            foreach (FaceEdge faceEdge in aFE)
                            {
                                if ((faceEdge.vertA == v && faceEdge.vertB == v2) || (faceEdge.vertA == v2 && faceEdge.vertB == v))
                                {
                                    fe = faceEdge;
                                    break;
                                }
                            }
                            if (fe == null)
                            {
                                foreach (FaceEdge faceEdge in oFE)
                                {
                                    if ((faceEdge.vertA == v && faceEdge.vertB == v2) || (faceEdge.vertA == v2 && faceEdge.vertB == v))
                                    {
                                        fe = faceEdge;
                                        break;
                                    }
                                }
                            }
                            // A side that matches no internal or outer face edge throws and stops
                            // the build.
                            if (fe == null)
                            {
                                throw new Exception();
                            }
                            face.faceEdges.Add(fe);



                        }


                    }
                    else
                    {
                        // A nonzero vertexOffset rotates the edge array so that edge 0 starts at
                        // the polygon's offset corner. With offset 2 and five edges, the order
                        // becomes e2, e3, e4, e0, e1.
                        if (c.ar_PolyVertexInfos[face.poly.polyIndexInArray].vertexOffset != 0)
                        {
                            int vertexOffset = c.ar_PolyVertexInfos[face.poly.polyIndexInArray].vertexOffset;
                            BaseEdge[] newEdgeArray = new BaseEdge[edgeArray.Length];
                            for (int jk = 0; jk < edgeArray.Length; jk++)
                            {
                                newEdgeArray[jk] = edgeArray[(vertexOffset + jk) % edgeArray.Length];
                            }
                            edgeArray = newEdgeArray;
                        }

                        // The first fan face gets edges 0 and 1 and then internal edge 0. A
                        // triangle has no internal edge, so its third side is edge 2. A triangle
                        // has only face 0, so it always takes this branch.
                        if (face.faceIndex == 0)
                        {

                            face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[0].edgeIndexInArray].faceEdge);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[1].edgeIndexInArray].faceEdge);
                            if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                            {
                                face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                            }
                            else
                            {
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[2].edgeIndexInArray].faceEdge);
                            }
                        }
                        else if (face.faceIndex == c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)
                        {

                            if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                            {
                                face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1]);
                            }
                            else
                            {
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[edgeArray.Length - 3].edgeIndexInArray].faceEdge);
                            }
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[edgeArray.Length - 2].edgeIndexInArray].faceEdge);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[edgeArray.Length - 1].edgeIndexInArray].faceEdge);
                        }
                        else
                        {
                            // A middle face k lies between internal edges k - 1 and k, with edge k
                            // + 1 on the boundary. For a pentagon, face 1 gets diagonal (0,2),
                            // edge 2 and diagonal (0,3).
                            face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[edgeArray[face.faceIndex + 1].edgeIndexInArray].faceEdge);
                            face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                        }
                    }

                }
            }
            else
            {
                // Use ForEach to apply your action in parallel. To partition the work in advance, use Create to create a range partitioner.
                Parallel.ForEach(Partitioner.Create(0, c.faces.Count), (range, loopState) =>
                {

                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        Face face = (Face)c.faces[i];
                        // Matches triangle sides against internal and outer face edges as in the
                        // sequential branch, and throws when a side has no match.
                        if ((c.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null))
                        {
                            BaseEdge[] edgeArray = BasePolygon.GetEdgeArray(face.poly);
                            FaceEdge[] aFE = c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                            FaceEdge[] oFE = new FaceEdge[edgeArray.Length];

                            for (int l = 0; l < edgeArray.Length; l++)
                            {
                                oFE[l] = c.ar_EdgeFaceInfos[edgeArray[l].edgeIndexInArray].faceEdge;
                            }
                            for (int l = 0; l < face.vertices.Length; l++)
                            {
                                Vertex v = face.vertices[l];
                                Vertex v2 = face.vertices[(l + 1) % face.vertices.Length];
                                FaceEdge fe = null;

                                foreach (FaceEdge faceEdge in aFE)
                                {
                                    if ((faceEdge.vertA == v && faceEdge.vertB == v2) || (faceEdge.vertA == v2 && faceEdge.vertB == v))
                                    {
                                        fe = faceEdge;
                                        break;
                                    }
                                }
                                if (fe == null)
                                {
                                    foreach (FaceEdge faceEdge in oFE)
                                    {
                                        if ((faceEdge.vertA == v && faceEdge.vertB == v2) || (faceEdge.vertA == v2 && faceEdge.vertB == v))
                                        {
                                            fe = faceEdge;
                                            break;
                                        }
                                    }
                                }
                                if (fe == null)
                                {
                                    throw new Exception();
                                }
                                face.faceEdges.Add(fe);



                            }


                        }
                        else
                        {
                            // This branch resolves each polygon edge position through
                            // PolyEdgeInfo.GetEdgeIndexInArray instead of rotating an edge array
                            // by vertexOffset. The face-to-edge pattern is the same as in the
                            // sequential branch.
                            if (face.faceIndex == 0)
                            {

                                face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 0)].faceEdge);
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 1)].faceEdge);
                                if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                                {
                                    face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                                }
                                else
                                {
                                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 2)].faceEdge);
                                }
                            }
                            else if (face.faceIndex == c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)
                            {

                                if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                                {
                                    face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1]);
                                }
                                else
                                {
                                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                                }
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                            }
                            else
                            {
                                face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], face.faceIndex + 1)].faceEdge);
                                face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                            }
                        }

                    }

                });
            }




            // Records, for each vertex, the positions in c.faceEdges of the face edges that end at
            // it. Null entries are skipped, and every face edge is registered on both of its
            // endpoints.
            c.ar_VertexFaceEdgeInfos = new VertexFaceEdgeInfo[c.ar_Vertexs.Length];
            for (int i = 0; i < c.faceEdges.Count; i++)
            {
                FaceEdge fe = (FaceEdge)c.faceEdges[i];
                if (fe != null)
                {
                    VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertA.vertexIndexInArray], i);
                    VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertB.vertexIndexInArray], i);
                }

            }

            // FindVertexEmptyFaceGroups runs once per vertex, after all face, face-edge and vertex
            // lists above are built.
            if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
            {

                for (int i = 0; i < c.ar_Vertexs.Length; i++)
                {
                    Vertex vertex = (Vertex)c.ar_Vertexs[i];
                    if (vertex != null)
                    {
                        Vertex.FindVertexEmptyFaceGroups(vertex);
                    }

                }
            }
            else
            {
                Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
                {

                    for (int i = range.Item1; i < range.Item2; i++)
                    {

                        Vertex vertex = (Vertex)c.ar_Vertexs[i];
                        if (vertex != null)
                        {
                            Vertex.FindVertexEmptyFaceGroups(vertex);
                        }


                    }
                });

            }

            // Without preCompute the method ends here, and the face edges' indexInArray and the
            // flattened index arrays are left unset.
            if (!preCompute)
            {
                return;
            }

            for (int i = 0; i < c.faces.Count; i++)
            {
                ((Face)c.faces[i]).indexInArray = i;
            }


            // Sets each face edge's indexInArray to its position in c.faceEdges.
            for (int i = 0; i < c.faceEdges.Count; i++)
            {
                ((FaceEdge)c.faceEdges[i]).indexInArray = i;
            }

            // Because the internal edges were appended first and in the same order as aFaceEdges,
            // these positions come out as 0, 1, 2 and so on up to the internal-edge count.
            c.internalFaceEdges = new int[aFaceEdges.Count];
            for (int i = 0; i < aFaceEdges.Count; i++)
            {
                c.internalFaceEdges[i] = ((FaceEdge)aFaceEdges[i]).indexInArray;
            }

            // Records where each mesh edge's face edge sits in c.faceEdges, which is after all
            // internal edges. Slots are read by position i, so ar_EdgeFaceInfos[i] must have a
            // face edge.
            c.outerFaceEdges = new int[c.ar_Edges.Length];
            for (int i = 0; i < c.ar_Edges.Length; i++)
            {
                c.outerFaceEdges[i] = c.ar_EdgeFaceInfos[i].faceEdge.indexInArray;
            }

            // Flattens the per-vertex lists in two passes: first a count per vertex and a total,
            // then one array with each vertex's edges stored back to back. If vertex 0 has 3 edges
            // and vertex 1 has 2, vertexFaceEdges has 5 entries and vertex 1's start at offset 3.
            numEdge = 0;
            c.vertexNumFaceEdges = new short[c.ar_Vertexs.Length];
            for (int i = 0; i < c.ar_VertexFaceEdgeInfos.Length; i++)
            {
                numEdge += c.ar_VertexFaceEdgeInfos[i].numEdges;
                c.vertexNumFaceEdges[i] = c.ar_VertexFaceEdgeInfos[i].numEdges;

            }
            c.vertexFaceEdges = new int[numEdge];
            numEdge = 0;
            for (int i = 0; i < c.ar_VertexFaceEdgeInfos.Length; i++)
            {
                for (int j = 0; j < c.ar_VertexFaceEdgeInfos[i].numEdges; j++)
                {
                    // Same storage layout as the vertex edge info: the first eight indices come
                    // from fields, and later ones from edgesExtended[j - 8].
                    switch (j)
                    {
                        case 0: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge0;
                            break;
                        case 1: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge1;
                            break;
                        case 2: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge2;
                            break;
                        case 3: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge3;
                            break;
                        case 4: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge4;
                            break;
                        case 5: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge5;
                            break;
                        case 6: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge6;
                            break;
                        case 7: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edge7;
                            break;
                        default: c.vertexFaceEdges[numEdge] = c.ar_VertexFaceEdgeInfos[i].edgesExtended[j - 8];
                            break;
                    }
                    numEdge++;
                }
            }


        }












    }



}
