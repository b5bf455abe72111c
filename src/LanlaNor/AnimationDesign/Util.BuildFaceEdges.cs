/*
 * Links each triangulated face of a component to the edges between faces, so that every face,
 * vertex and mesh edge can reach its neighbours. Five parallel passes run in a fixed order:
 * diagonals into ar_PolygonFaceInfos, one FaceEdge per mesh edge into ar_EdgeFaceInfos, per-vertex
 * edge and face lists into ar_VertexFaceInfos, each face's three edges, and last
 * FindVertexEmptyFaceGroups for each vertex. Parallel.ForEach returns only when all of its ranges
 * are done, so each pass sees everything the earlier passes stored. Polygons without triFaces are
 * treated as a fan of triangles from their vertex 0, so lookups for them are index arithmetic
 * instead of searches.
 */
using System;
using System.Threading.Tasks;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Both pass 1 and pass 4 read the faces already stored in ar_PolygonFaceInfos. A diagonal
        /// count that does not match, or a face side with no edge, throws an Exception in the
        /// middle of the build, and the results of earlier passes are left in place.
        /// </summary>
        public static void BuildFaceEdges(Component c)
        {
            // Pass 1 builds each polygon's diagonals. The same floatingPartitioner ranges index
            // ar_Polys here and ar_Edges and ar_Vertexs below, and null slots are skipped. Each
            // iteration fills only the slots of its own polygon.
            Parallel.ForEach(c.floatingPartitioner, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Polygon ply = (Polygon)c.ar_Polys[i];

                    if (ply != null)
                    {
                        // A polygon of n vertices split into n-2 triangles has n-3 diagonals. A
                        // hexagon has 4 faces and 3 diagonals, and a triangle gets an empty array.
                        c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[ply.polyIndexInArray].numVertexs_XXX - 3];
                        // When triFaces is set, the triangles can have any layout, so diagonals
                        // are found by comparing vertices. Otherwise the else branch assumes a fan
                        // from vertex 0.
                        if (c.ar_PolyVertexInfos[ply.polyIndexInArray].triFaces != null)
                        {
                            // verts is the polygon outline in order. Each pair of consecutive
                            // entries, including the last back to the first, is a boundary side.
                            LanlaNor.BaseVertex[] verts = LanlaNor.BasePolygon.GetVertexArray(ply);
                            // isa collects the diagonals found for this polygon only. It is local
                            // to the iteration, so no other thread touches it.
                            System.Collections.ArrayList isa = new System.Collections.ArrayList();
                            for (int j = 0; j < c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces.Length; j++)
                            {
                                Face face = c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces[j];
                                Vertex vFirst  = face.vertices[0];
                                Vertex vSecond = face.vertices[1];
                                Vertex vThird  = face.vertices[2];
                                // Visits the triangle's three sides in the order 0-1, 1-2, 2-0.
                                for (int nn_2 = 0; nn_2 < 3; nn_2++)
                                {
                                    Vertex va;
                                    Vertex vb;
                                    if (nn_2 == 0) { va = vFirst; vb = vSecond; }
                                    else if (nn_2 == 1) { va = vSecond; vb = vThird; }
                                    else { va = vThird; vb = vFirst; }

                                    // is on a shape internal edge ?
                                    bool bIsInternalEdge = true;
                                    // A side that matches any outline pair, in either direction,
                                    // is a boundary side and gets no FaceEdge here. Pass 2 builds
                                    // those from the mesh edges.
                                    for (int k = 0; k < verts.Length; k++)
                                    {
                                        LanlaNor.BaseVertex re1 = verts[k];
                                        LanlaNor.BaseVertex re2 = verts[(k + 1) % verts.Length];
                                        if ((re1 == va && re2 == vb) || (re1 == vb && re2 == va))
                                        {
                                            bIsInternalEdge = false;
                                            break;
                                        }
                                    }
                        
                                    if (bIsInternalEdge)
                                    {
                                        FaceEdge fe = null;
                                        // A diagonal lies between two triangles, so the second
                                        // triangle has to find the entry the first one created,
                                        // matched in either direction, and must not create a
                                        // second one.
                                        foreach (FaceEdge fee in isa)
                                        {
                                            if ((fee.vertA == va && fee.vertB == vb) || (fee.vertA == vb && fee.vertB == va))
                                            {
                                                fe = fee;
                                                break;
                                            }
                                        }
                                        if (fe == null)
                                        {
                                            fe = new FaceEdge();
                                            fe.vertA = va;
                                            fe.vertB = vb;

                                            isa.Add(fe);
                                        }

                                        // The first triangle to reach a diagonal becomes faceA and
                                        // the second becomes faceB. A third triangle would
                                        // overwrite faceB.
                                        if (fe.faceA == null)
                                        {
                                            fe.faceA = face;
                                        }
                                        else
                                        {
                                            fe.faceB = face;
                                        }
                                    }
                                }
                            }
                            // Any count other than n-3 means the triangles did not produce the
                            // expected diagonals, and the whole build stops with an Exception.
                            if (isa.Count != c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges.Length)
                            {
                                throw new Exception();
                            }

                            // Diagonals are stored in the order they were first met. For these
                            // polygons the index in internalEdges has no fan meaning, which is why
                            // passes 3 and 4 search them by vertex.
                            for (int k = 0; k < isa.Count; k++)
                            {
                                FaceEdge.BuildRectangle((FaceEdge)isa[k]);
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k] = ((FaceEdge)isa[k]);
                            }
                        }
                        else
                        {
                            // Fan layout: diagonal k joins vertex 0 to vertex k+2 and separates
                            // faces k and k+1. In a pentagon, k=0 is v0-v2 between faces 0 and 1,
                            // and k=1 is v0-v3 between faces 1 and 2.
                            for (int k = 0; k < c.ar_PolyVertexInfos[ply.polyIndexInArray].numVertexs_XXX - 3; k++)
                            {
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k] = new FaceEdge();
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k].vertA =
                                    (LanlaNor.Vertex)LanlaNor.PolyVertexInfo.GetVertex(
                                    c, ref c.ar_PolyVertexInfos[ply.polyIndexInArray], 0);
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k].vertB =
                                    (LanlaNor.Vertex)LanlaNor.PolyVertexInfo.GetVertex(
                                    c, ref c.ar_PolyVertexInfos[ply.polyIndexInArray], k + 2);
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k].faceA =
                                    c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces[k];
                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k].faceB =
                                    c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces[k + 1];
                                FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[k]);
                            }
                        }
                    }
                }
            });

            // Pass 2 gives each mesh edge one FaceEdge whose edge field holds a MeshEdge.
            // Diagonals keep edge null, and that difference is what FindCutsForObjectA uses to
            // tell the two kinds apart.
            FaceEdge[] faceEdgesTemp = new FaceEdge[c.ar_Edges.Length];
            Parallel.ForEach(c.floatingPartitioner, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Edge e = (Edge)c.ar_Edges[i];
                    if (e != null)
                    {
                        FaceEdge fe = new FaceEdge();
                        fe.edge = new MeshEdge(e);
                        // Stored by edgeIndexInArray so that passes 3 and 4 can find the FaceEdge
                        // of any edge index.
                        c.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge = fe;
                        fe.vertA = (LanlaNor.Vertex)LanlaNor.BaseEdge.GetVertA(e);
                        fe.vertB = (LanlaNor.Vertex)LanlaNor.BaseEdge.GetVertB(e);
                        LanlaNor.BasePolygon ply1 = LanlaNor.BaseEdge.GetPolyA(e);
                        LanlaNor.BasePolygon ply2 = LanlaNor.BaseEdge.GetPolyB(e);
                        // Each side of the edge that has a polygon gets the triangle of that
                        // polygon that touches the edge. A side with no polygon leaves faceA or
                        // faceB null.
                        if (ply1 != null)
                        {
                            Polygon ply = (Polygon)ply1;
                            int ind = LanlaNor.PolyEdgeInfo.IndexOf(
                                c, ref c.ar_PolyEdgeInfos[ply.polyIndexInArray], (int)e.edgeIndexInArray);
                            if (ind != -1)
                            {
                                int faceIndex;
                                // Maps the edge's position to a fan face, taking edge k to run
                                // from vertex k to vertex k+1. Edges 0 and 1 lie in face 0, the
                                // last edge lies in face n-3, and any other edge k lies in face
                                // k-1. For a pentagon, edges 0 to 4 map to faces 0,0,1,2,2. This
                                // mapping is used whether or not the polygon has triFaces.
                                if (ind == 0) { faceIndex = 0; }
                                else if (ind == c.ar_PolyEdgeInfos[ply.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndex = LanlaNor.BasePolygon.NumPolyVertexs_XXX(ply) - 3;
                                }
                                else { faceIndex = ind - 1; }
                                fe.faceA = c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces[faceIndex];
                            }
                        }
                        // The same mapping for the polygon on the other side fills faceB.
                        if (ply2 != null)
                        {
                            Polygon ply = (Polygon)ply2;
                            int ind = LanlaNor.PolyEdgeInfo.IndexOf(
                                c, ref c.ar_PolyEdgeInfos[ply.polyIndexInArray], (int)e.edgeIndexInArray);
                            if (ind != -1)
                            {
                                int faceIndex;
                                if (ind == 0) { faceIndex = 0; }
                                else if (ind == c.ar_PolyEdgeInfos[ply.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndex = LanlaNor.BasePolygon.NumPolyVertexs_XXX(ply) - 3;
                                }
                                else { faceIndex = ind - 1; }
                                fe.faceB = c.ar_PolygonFaceInfos[ply.polyIndexInArray].faces[faceIndex];
                            }
                        }

                        FaceEdge.BuildRectangle(fe);

                        // faceEdgesTemp receives the same FaceEdge at the edge's array slot.
                        faceEdgesTemp[i] = fe;
                    }
                }
            });

            // Pass 3 gathers, for each vertex, every FaceEdge that touches it, and then the
            // distinct faces those edges border. Each iteration writes only its own vertex's slot.
            Parallel.ForEach(c.floatingPartitioner, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Vertex v = (Vertex)c.ar_Vertexs[i];
                    if (v != null)
                    {
                        c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges = new System.Collections.ArrayList();
                        System.Collections.Generic.HashSet<Polygon> markedPolys = new System.Collections.Generic.HashSet<Polygon>();

                        for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                        {
                            int edge;
                            // The first eight edge indices are in the fields edge0 to edge7. From
                            // the ninth on, they come from edgesExtended at position j-8.
                            if (j == 0) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; }
                            else if (j == 1) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; }
                            else if (j == 2) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; }
                            else if (j == 3) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; }
                            else if (j == 4) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; }
                            else if (j == 5) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; }
                            else if (j == 6) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; }
                            else if (j == 7) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; }
                            else { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; }
                            // The boundary FaceEdge built in pass 2 for each mesh edge at the
                            // vertex goes in first. Diagonals are added in the second loop.
                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(
                                c.ar_EdgeFaceInfos[edge].faceEdge);
                            // markedPolys holds each polygon next to this vertex once. The second
                            // loop removes the polygon when it visits it, so a polygon shared
                            // by two edges of the vertex adds its diagonals only once.
                            if (c.ar_EdgeGeometryInfos[edge].polyA > -1)
                            {
                                // A polyA or polyB of -1 means there is no polygon on that side.
                                markedPolys.Add((Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA]);
                            }
                            if (c.ar_EdgeGeometryInfos[edge].polyB > -1)
                            {
                                markedPolys.Add((Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB]);
                            }
                        }

                        for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                        {
                            int edge;
                            if (j == 0) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; }
                            else if (j == 1) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; }
                            else if (j == 2) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; }
                            else if (j == 3) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; }
                            else if (j == 4) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; }
                            else if (j == 5) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; }
                            else if (j == 6) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; }
                            else if (j == 7) { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; }
                            else { edge = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; }

                            // k=0 takes the polyA side and k=1 the polyB side. Remove returns true
                            // only the first time a polygon is seen, so later edges of the same
                            // polygon leave ply null.
                            for (int k = 0; k < 2; k++)
                            {
                                Polygon ply = null;
                                if (k == 0)
                                {
                                    if (c.ar_EdgeGeometryInfos[edge].polyA > -1 &&
                                        markedPolys.Remove((Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA]))
                                    {
                                        ply = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA];
                                    }
                                }
                                else
                                {
                                    if (c.ar_EdgeGeometryInfos[edge].polyB > -1 &&
                                        markedPolys.Remove((Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB]))
                                    {
                                        ply = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB];
                                    }
                                }
                                if (ply != null)
                                {
                                    int indp = LanlaNor.PolyVertexInfo.IndexOf(
                                        c, ref c.ar_PolyVertexInfos[ply.polyIndexInArray], (int)v.vertexIndexInArray);
                                    // For any triangle layout, the polygon's diagonals are
                                    // searched for those that end at this vertex.
                                    if (c.ar_PolyVertexInfos[ply.polyIndexInArray].triFaces != null)
                                    {
                                        foreach (FaceEdge qwe in c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges)
                                        {
                                            if (qwe.vertA == v || qwe.vertB == v)
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(qwe);
                                            }
                                        }
                                    }
                                    else if (indp == 0)
                                    {
                                        // In a fan every diagonal starts at vertex 0, so this
                                        // vertex gets all of them.
                                        foreach (FaceEdge qwe in c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges)
                                        {
                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(qwe);
                                        }
                                    }
                                    else if (indp != -1)
                                    {
                                        // Any other fan vertex p lies only on diagonal p-2, which
                                        // runs from vertex 0 to p. In a pentagon, vertex 3 gets
                                        // diagonal 1. Vertex 1 gives -1 and vertex 4 gives 2,
                                        // which is past the last index 1, so these two neighbours
                                        // of vertex 0 get no diagonal.
                                        int indf = indp - 2;
                                        if (indf > -1 && indf < c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges.Length)
                                        {
                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(
                                                c.ar_PolygonFaceInfos[ply.polyIndexInArray].internalEdges[indf]);
                                        }
                                    }
                                }
                            }
                        }

                        // faces is rebuilt from the collected edges. Each non-null faceA and faceB
                        // is added once, and the Contains checks make this quadratic in the number
                        // of edges.
                        c.ar_VertexFaceInfos[v.vertexIndexInArray].faces = new System.Collections.ArrayList();
                        foreach (FaceEdge fe in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                        {
                            if (fe.faceA != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceA))
                            {
                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceA);
                            }
                            if (fe.faceB != null && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(fe.faceB))
                            {
                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceB);
                            }
                        }
                    }
                }
            });

            // Pass 4 gives each face its three edges. It needs the diagonals from pass 1 and the
            // mesh-edge FaceEdges from pass 2, and it runs over c.faces with facesPartitioner
            // rather than over polygons.
            Parallel.ForEach(c.facesPartitioner, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Face face = (Face)c.faces[i];

                    // For any triangle layout, each side is matched by its two end vertices, first
                    // against the polygon's diagonals and then against the FaceEdges of its
                    // boundary edges.
                    if (c.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null)
                    {
                        LanlaNor.BaseEdge[] polyModEdges = LanlaNor.BasePolygon.GetEdgeArray(face.poly);
                        FaceEdge[] polyFaceEdges = c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                        // faceEdges holds the pass-2 FaceEdge of each boundary edge of the
                        // polygon, in the polygon's edge order.
                        FaceEdge[] faceEdges = new FaceEdge[polyModEdges.Length];
                        for (int j = 0; j < polyModEdges.Length; j++)
                        {
                            faceEdges[j] = c.ar_EdgeFaceInfos[polyModEdges[j].edgeIndexInArray].faceEdge;
                        }
                        // Sides are taken in vertex order 0-1, 1-2, 2-0, so faceEdges lists them
                        // in that same order.
                        for (int j = 0; j < face.vertices.Length; j++)
                        {
                            LanlaNor.BaseVertex v1 = face.vertices[j];
                            LanlaNor.BaseVertex v2 = face.vertices[(j + 1) % face.vertices.Length];

                            FaceEdge fe = null;
                            foreach (FaceEdge fee in polyFaceEdges)
                            {
                                if ((fee.vertA == v1 && fee.vertB == v2) || (fee.vertA == v2 && fee.vertB == v1))
                                {
                                    fe = fee;
                                    break;
                                }
                            }
                            if (fe == null)
                            {
                                foreach (FaceEdge fee in faceEdges)
                                {
                                    if ((fee.vertA == v1 && fee.vertB == v2) || (fee.vertA == v2 && fee.vertB == v1))
                                    {
                                        fe = fee;
                                        break;
                                    }
                                }
                            }
                            // A side that matches neither list means the triangle and the edge
                            // data disagree, and the build stops.
                            if (fe == null) { throw new Exception(); }

                            face.faceEdges.Add(fe);
                        }
                    }
                    else
                    {
                        // Fan layout, with edge k running from vertex k to vertex k+1. Face 0 has
                        // vertices 0, 1 and 2, and owns edges 0 and 1 plus diagonal 0, or plus
                        // edge 2 when the polygon is a triangle.
                        if (face.faceIndex == 0)
                        {
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 0)].faceEdge);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 1)].faceEdge);

                            if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                            {
                                face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                            }
                            else
                            {
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[
                                    LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                    c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 2)].faceEdge);
                            }
                        }
                        else if (face.faceIndex == c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)
                        {
                            // The last fan face holds the last diagonal and the final two edges.
                            // For a pentagon, face 2 gets diagonal 1 (v0-v3) and edges 3 and 4.
                            if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(face.poly) > 3)
                            {
                                face.faceEdges.Add(
                                    c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[
                                    c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1]);
                            }
                            else
                            {
                                face.faceEdges.Add(c.ar_EdgeFaceInfos[
                                    LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                    c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray],
                                    c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                            }
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[
                                LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray],
                                c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[
                                LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray],
                                c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                        }
                        else
                        {
                            // A middle face k is bounded by diagonal k-1, edge k+1 and diagonal k.
                            // For a pentagon, face 1 gets v0-v2, edge 2 (v2-v3) and v0-v3.
                            face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);
                            face.faceEdges.Add(c.ar_EdgeFaceInfos[
                                LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(
                                c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray],
                                face.faceIndex + 1)].faceEdge);
                            face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                        }
                    }
                }
            });

            // Pass 5 runs last, once every face, edge and vertex list built by the passes above is
            // complete for the whole component.
            Parallel.ForEach(c.floatingPartitioner, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Vertex v = (Vertex)c.ar_Vertexs[i];
                    if (v != null)
                    {
                        Vertex.FindVertexEmptyFaceGroups(v);
                    }
                }
            });
        }
    }
}
