/*
 * Builds and rebuilds the triangle-level topology of a component's mesh: triangle faces for each
 * polygon, one face edge per mesh edge, per-vertex lists of face edges and faces, and the three
 * bounding face edges of each face. InitializeFaces runs these steps in a fixed order because each
 * step reads what the previous one wrote: faces, then face edges, then vertex lists, then face
 * edge lists, then empty face groups per vertex. re_InitializeVertexFaces repeats only the last
 * three steps, for vertices and faces not flagged outsideCutRange, and reuses the faces and face
 * edges that already exist. The heavy loops run through Parallel.ForEach over index ranges, and
 * each iteration writes mostly to slots owned by its own index.
 */
using LanlaNor;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Builds every derived face structure of the component from its polygons, edges and
        /// vertices, using parallel passes separated by sequential merges. This method only assigns
        /// into each polygon's faces array in ar_PolygonFaceInfos, so that array must already be
        /// allocated with room for the polygon's faces. internalEdges are read here but never
        /// created. If component is not a Component, the cast below throws InvalidCastException.
        /// </summary>
        public static void InitializeFaces(BaseComponent component)
        {
            Component c = (Component)component;
            // Every worker thread adds to this one captured local, so it is raised with
            // Interlocked.Increment. Its final value sizes c.faces once the parallel loop has
            // returned.
            int numFaces = 0;
            //build the faces
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Polys.Length), range =>
            {
                // Partitioner.Create splits the index space into chunks, each given as [Item1,
                // Item2). One delegate call therefore walks a run of polygons instead of being
                // invoked once per polygon.
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Polygon p = (Polygon)(c.ar_Polys[i]);
                    // A null slot in ar_Polys is a hole in the array and produces no faces.
                    if (p != null)
                    {
                        // When explicit triangles exist, each triFace stores three positions into
                        // the polygon's vertex array. Otherwise the polygon is fanned from its
                        // first vertex in the else branch.
                        if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                        {
                            // Fetched once per polygon and then indexed with the int-cast pt0, pt1
                            // and pt2 of each triangle.
                            LanlaNor.BaseVertex[] verts = LanlaNor.BasePolygon.GetVertexArray(p);
                            for (int j = 0; j < c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length; j++)
                            {
                                // Writes go only to the faces array at p.polyIndexInArray. The
                                // slot number j becomes the face's faceIndex, which later passes
                                // use to pick the face's edges.
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] = new Face(p);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].faceIndex = j;
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].isInvalidFace = false;
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[0] = (Vertex)(verts[(int)c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt0]);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[1] = (Vertex)(verts[(int)c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt1]);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[2] = (Vertex)(verts[(int)c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[j].pt2]);
                                // Called only after all three vertices have been assigned, as the
                                // last step for each face.
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                System.Threading.Interlocked.Increment(ref numFaces);
                            }
                        }
                        else
                        {
                            // Fan triangulation: a polygon with n vertices gives n - 2 faces, and
                            // face j uses polygon vertices 0, j + 1 and j + 2. A pentagon yields
                            // (0,1,2), (0,2,3) and (0,3,4). With fewer than three vertices the
                            // loop does not run.
                            for (int j = 0; j < c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; j++)
                            {
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] = new Face(p);
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].faceIndex = j;
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[0] = (Vertex)(LanlaNor.PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], 0));
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[1] = (Vertex)(LanlaNor.PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], j + 1));
                                c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j].vertices[2] = (Vertex)(LanlaNor.PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], j + 2));
                                Face.BuildRectangle(c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j]);
                                System.Threading.Interlocked.Increment(ref numFaces);
                            }
                        }
                    }
                }
            });

            // Parallel.ForEach returns only after all its work has finished. numFaces is therefore
            // final here, and c.faces is sized to exactly the number of faces built.
            c.faces = new Face[numFaces];
            int facesIndex = 0;
            //build the list of faces based on the poly array
            for (int i = 0; i < c.ar_Polys.Length; i++)
            {
                // This merge runs on one thread, so c.faces is ordered by polygon slot and then by
                // face index within each polygon. The order is the same on every run, however the
                // threads were scheduled. Null face slots are skipped.
                BasePolygon p = c.ar_Polys[i];
                if (p != null)
                {
                    for (int j = 0; j < c.ar_PolygonFaceInfos[p.polyIndexInArray].faces.Length; j++)
                    {
                        if (c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j] != null)
                        {
                            c.faces[facesIndex] = c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[j];
                            facesIndex++;
                        }
                    }
                }
            }
            c.numFaces = numFaces;

            // A fresh list replaces any earlier one. Every edge's faceEdge link is cleared, so an
            // edge slot that is now null cannot keep a FaceEdge from a previous build.
            c.faceEdges = new List<FaceEdge>();
            for (int i = 0; i < c.ar_Edges.Length; i++)
            {
                c.ar_EdgeFaceInfos[i].faceEdge = null;
            }
            // Indexed by the loop position i, so each thread writes only its own slots. The shared
            // List is filled from this array afterwards, on a single thread.
            FaceEdge[] faceEdgesTemp = new FaceEdge[c.ar_Edges.Length];
            //now create the face edges (must be done in order: associative array, primative array, then list)
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Edges.Length), range =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Edge e = (Edge)(c.ar_Edges[i]);
                    if (e != null)
                    {
                        // A new face edge is built for each edge and is stored in faceEdgesTemp
                        // once its faces are linked.
                        FaceEdge edge = new FaceEdge();
                        // The FaceEdge wraps the mesh edge in a MeshEdge and copies its two
                        // endpoint vertices. The triangle side search further down compares these
                        // endpoints with ==.
                        edge.edge = new MeshEdge(e);
                        //associate the edge
                        c.ar_EdgeFaceInfos[e.edgeIndexInArray].faceEdge = edge;
                        edge.vertA = (Vertex)(LanlaNor.BaseEdge.GetVertA(e));
                        edge.vertB = (Vertex)(LanlaNor.BaseEdge.GetVertB(e));
                        // Side A: the edge's position in polyA's edge list decides which fan face
                        // of that polygon the edge borders. If the edge is not in the list,
                        // IndexOf returns -1 and faceA is not assigned.
                        LanlaNor.BasePolygon cp = LanlaNor.BaseEdge.GetPolyA(e);
                        if (cp != null)
                        {
                            Polygon p = (Polygon)(cp);
                            int polyEdgeIndex = LanlaNor.PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);
                            if (polyEdgeIndex != -1)
                            {
                                int faceIndexA;
                                // Position 0 maps to face 0, the last position maps to face n - 3,
                                // and any other position k maps to face k - 1. For a pentagon,
                                // positions 0, 1, 2, 3, 4 map to faces 0, 0, 1, 2, 2. The same
                                // fan-based mapping is used for polygons that have triFaces.
                                if (polyEdgeIndex == 0)
                                {
                                    faceIndexA = 0;
                                }
                                else if (polyEdgeIndex == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndexA = LanlaNor.BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                }
                                else
                                {
                                    faceIndexA = polyEdgeIndex - 1;
                                }
                                edge.faceA = (Face)(c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndexA]);
                            }
                        }
                        // Side B repeats the lookup and mapping against polyB and fills faceB.
                        // When GetPolyB returns null, faceB is left unassigned.
                        cp = LanlaNor.BaseEdge.GetPolyB(e);
                        if (cp != null)
                        {
                            Polygon p = (Polygon)(cp);
                            int polyEdgeIndex = LanlaNor.PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[p.polyIndexInArray], e.edgeIndexInArray);
                            if (polyEdgeIndex != -1)
                            {
                                int faceIndexA;
                                if (polyEdgeIndex == 0)
                                {
                                    faceIndexA = 0;
                                }
                                else if (polyEdgeIndex == c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX - 1)
                                {
                                    faceIndexA = LanlaNor.BasePolygon.NumPolyVertexs_XXX(p) - 3;
                                }
                                else
                                {
                                    faceIndexA = polyEdgeIndex - 1;
                                }
                                edge.faceB = (Face)(c.ar_PolygonFaceInfos[p.polyIndexInArray].faces[faceIndexA]);
                            }
                        }
                        // Called once both face links have been set.
                        FaceEdge.BuildRectangle(edge);
                        faceEdgesTemp[i] = edge;
                    }

                }
            });
            // Copied in slot order on one thread, so c.faceEdges follows the order of ar_Edges and
            // skips null slots.
            foreach (FaceEdge fe in faceEdgesTemp)
            {
                if (fe != null)
                {
                    c.faceEdges.Add(fe);
                }
            }

            //must be done in order: associative array, primative array, then list 
            //create the vertex face list in the associative array
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), range =>
            {
                // Only the iteration for a given vertex writes that vertex's faceEdges and faces
                // lists. This pass reads the FaceEdge objects created in the previous pass, so it
                // must come after it.
                for (int z = range.Item1; z < range.Item2; z++)
                {
                    Vertex v = (Vertex)(c.ar_Vertexs[z]);
                    if (v != null)
                    {
                        //get edges sets of this vertex
                        for (int i = 0; i < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; i++)
                        {
                            // The first eight incident edges sit in the fields edge0 to edge7, and
                            // the rest are in edgesExtended starting at 0. For example, i = 10
                            // reads edgesExtended[2].
                            int index;
                            if (i == 0)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                            }
                            else if (i == 1)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                            }
                            else if (i == 2)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                            }
                            else if (i == 3)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                            }
                            else if (i == 4)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                            }
                            else if (i == 5)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                            }
                            else if (i == 6)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                            }
                            else if (i == 7)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                            }
                            else
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[i - 8];
                            }
                            // Incident face edges are added without a duplicate check, and both
                            // polygons on the edge get generalFlag = true. Several threads may set
                            // the same polygon's flag, but they only ever write true.
                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[index].faceEdge);
                            // polyA and polyB are slots in ar_Polys. A value below 0 means that
                            // side of the edge has no polygon.
                            if (c.ar_EdgeGeometryInfos[index].polyA > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyA].generalFlag = true;
                            }
                            if (c.ar_EdgeGeometryInfos[index].polyB > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyB].generalFlag = true;
                            }
                        }

                        //now get the dividing lines in the polygons
                        for (int i = 0; i < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; i++)
                        {
                            int index;
                            if (i == 0)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                            }
                            else if (i == 1)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                            }
                            else if (i == 2)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                            }
                            else if (i == 3)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                            }
                            else if (i == 4)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                            }
                            else if (i == 5)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                            }
                            else if (i == 6)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                            }
                            else if (i == 7)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                            }
                            else
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[i - 8];
                            }
                            // j = 0 looks at the polyA side of the edge and j = 1 at the polyB
                            // side. A missing side leaves p null and is skipped.
                            for (int j = 0; j < 2; j++)
                            {
                                Polygon p = null;
                                if (j == 0)
                                {
                                    if (c.ar_EdgeGeometryInfos[index].polyA > -1)
                                    {
                                        p = (Polygon)(c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyA]);
                                    }
                                }
                                else
                                {
                                    if (c.ar_EdgeGeometryInfos[index].polyB > -1)
                                    {
                                        p = (Polygon)(c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyB]);
                                    }
                                }

                                // Triangles have no internal edges, so only polygons with more
                                // than three vertices contribute here.
                                if (p != null && c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                                {
                                    //get the edges at the index minus 2.  If its the first item, then add them all
                                    if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX == 4)
                                    {
                                        // A quad has a single internal edge, internalEdges[0]. It
                                        // is linked only when this vertex is the quad's vertex0 or
                                        // vertex2. The comparison uses the loop index z rather
                                        // than v.vertexIndexInArray.
                                        if (
                                          (z == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0) ||
                                          (z == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2)
                                          )
                                        {
                                            if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]))
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This vertex's position in the polygon's vertex list.
                                        // When the vertex is not found the result is -1 and
                                        // nothing is added.
                                        int polyVertexIndex = LanlaNor.PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);
                                        // The vertex at position 0 receives every internal edge of
                                        // the polygon, each added only once.
                                        if (polyVertexIndex == 0)
                                        {
                                            //this was the only one at this point
                                            foreach (FaceEdge e in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                            {
                                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(e))
                                                {
                                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(e);
                                                }
                                            }
                                        }
                                        else if (polyVertexIndex != -1)
                                        {
                                            //add one if it exists and isn't already in there.
                                            //the index is two less if it makes a triangle because the edges have edges for the edges that make
                                            //up a triangle
                                            int edgeIndex = polyVertexIndex - 2;

                                            // The range check drops positions that have no
                                            // matching internal edge. Take a pentagon with two
                                            // internal edges: position 2 picks internalEdges[0]
                                            // and position 3 picks internalEdges[1]. Position 1
                                            // gives -1 and position 4 gives 2, and both are
                                            // rejected.
                                            if (edgeIndex > -1 && edgeIndex < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[edgeIndex]))
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[edgeIndex]);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //must be done in order: associative array, primative array, then list
                        //iterate the array of face edges and add the unique faces to the primative array
                        foreach (FaceEdge e in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                        {
                            // The faceA and faceB of each collected face edge become the vertex's
                            // faces. The Contains checks add each face only once, and a null side
                            // is skipped.
                            if (e.faceA != null)
                            {
                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(e.faceA))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(e.faceA);
                                }
                            }
                            if (e.faceB != null)
                            {
                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(e.faceB))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(e.faceB);
                                }
                            }
                        }
                    }
                }
            });

            // Filled by index, so c.verts[i] matches ar_Vertexs[i] and stays null where the source
            // slot is null. c.numVertexs must be larger than the index of every non-null vertex,
            // or the copy throws IndexOutOfRangeException.
            c.verts = new Vertex[c.numVertexs];
            for (int i = 0; i < c.ar_Vertexs.Length; i++)
            {
                if (c.ar_Vertexs[i] != null)
                {
                    c.verts[i] = (Vertex)(c.ar_Vertexs[i]);
                }
            }

            //re-build the RECTs based on all of the relationships
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.faces.Length), range =>
            {
                for (int z = range.Item1; z < range.Item2; z++)
                {

                    // Only the iteration for a given face fills that face's faceEdges list, with
                    // the three face edges that bound it.
                    Face f = (Face)c.faces[z];
                    // For explicit triangles, each side is matched by its endpoints. The search
                    // tries the polygon's internal face edges first, then the face edges of its
                    // boundary edges.
                    if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                    {
                        LanlaNor.BaseEdge[] edges = LanlaNor.BasePolygon.GetEdgeArray(f.poly);
                        FaceEdge[] polyInternalEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                        // polyEdges holds, for each boundary edge of the polygon, the FaceEdge
                        // registered for it in ar_EdgeFaceInfos by the face edge pass.
                        FaceEdge[] polyEdges = new FaceEdge[edges.Length];
                        for (int i = 0; i < edges.Length; i++)
                        {
                            polyEdges[i] = c.ar_EdgeFaceInfos[edges[i].edgeIndexInArray].faceEdge;
                        }
                        for (int i = 0; i < f.vertices.Length; i++)
                        {
                            Vertex va = f.vertices[i];
                            // Side i runs from vertices[i] to the next vertex, and the modulo
                            // wraps the last side. With three vertices, i = 2 pairs vertices[2]
                            // with vertices[0], so the face edges are added in side order.
                            Vertex vb = f.vertices[(i + 1) % f.vertices.Length];
                            FaceEdge faceEdge = null;
                            foreach (FaceEdge fedge in polyInternalEdges)
                            {
                                // Endpoints are compared in both directions, because a face edge
                                // may store the side either way round.
                                if ((fedge.vertA == va && fedge.vertB == vb) || (fedge.vertA == vb && fedge.vertB == va))
                                {
                                    faceEdge = fedge;
                                    break;
                                }
                            }
                            if (faceEdge == null)
                            {
                                foreach (FaceEdge fedge in polyEdges)
                                {
                                    if ((fedge.vertA == va && fedge.vertB == vb) || (fedge.vertA == vb && fedge.vertB == va))
                                    {
                                        faceEdge = fedge;
                                        break;
                                    }
                                }

                            }
                            // A side with no matching face edge throws a plain Exception with no
                            // message. Parallel.ForEach rethrows it wrapped in an
                            // AggregateException, and the rest of the method does not run.
                            if (faceEdge == null)
                            {
                                throw new Exception();
                            }
                            else
                            {
                                f.faceEdges.Add(faceEdge);
                            }
                        }
                    }
                    else
                    {
                        // Fan faces take their edges by position. Face 0, made of vertices 0, 1
                        // and 2, takes boundary edges 0 and 1. Its third edge is internalEdges[0]
                        // when the polygon has more than three vertices, or boundary edge 2 for a
                        // triangle.
                        if (f.faceIndex == 0)
                        {
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 0)].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 1)].faceEdge);

                            if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 2)].faceEdge);
                            }
                        }
                        else if (f.faceIndex == (c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1))
                        {
                            // The last fan face takes the last internal edge, then boundary edges
                            // numEdges - 2 and numEdges - 1. For a pentagon, face 2 gets
                            // internalEdges[1], edge 3 and edge 4. A fan triangle's single face
                            // has faceIndex 0, so it takes the branch above instead.
                            if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                            }
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                        }
                        else
                        {
                            // A middle face k is bounded by internalEdges[k - 1], boundary edge k
                            // + 1 and internalEdges[k]. In a pentagon, face 1 gets
                            // internalEdges[0], edge 2 and internalEdges[1].
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                            f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], f.faceIndex + 1)].faceEdge);
                            f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);
                        }
                    }
                }
            });
            // Runs last, once every vertex's faces and face edges and every face's edge list are
            // in place.
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), range =>
            {
                for (int z = range.Item1; z < range.Item2; z++)
                {
                    Vertex v = (Vertex)(c.ar_Vertexs[z]);

                    if (v != null)
                    {
                        Vertex.FindVertexEmptyFaceGroups(v);
                    }
                }
            });
        }

        /// <summary>
        /// Rebuilds vertex face lists and face edge lists for the parts of the mesh not flagged
        /// outsideCutRange. It reuses the faces, face edges and internal edges that already exist,
        /// so c.faces and each edge's faceEdge must have been built before this is called, for
        /// example by InitializeFaces. Faces, face edges and c.verts are not recreated here.
        /// </summary>
        public static void re_InitializeVertexFaces(BaseComponent component)
        {
            Component c = (Component)component;
            //must be done in order: associative array, primative array, then list 
            //create the vertex face list in the associative array
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), range =>
            {
                for (int z = range.Item1; z < range.Item2; z++)
                {
                    Vertex v = (Vertex)(c.ar_Vertexs[z]);
                    // A vertex whose ar_VertexFaceInfos slot at z is flagged outsideCutRange is
                    // skipped entirely and keeps its lists as they are. The steps inside follow
                    // the vertex pass of InitializeFaces.
                    if (v != null && !c.ar_VertexFaceInfos[z].outsideCutRange)
                    {
                        //get edges sets of this vertex
                        for (int i = 0; i < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; i++)
                        {
                            int index;
                            if (i == 0)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                            }
                            else if (i == 1)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                            }
                            else if (i == 2)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                            }
                            else if (i == 3)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                            }
                            else if (i == 4)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                            }
                            else if (i == 5)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                            }
                            else if (i == 6)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                            }
                            else if (i == 7)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                            }
                            else
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[i - 8];
                            }
                            // The vertex's faceEdges list is not cleared in this method, so
                            // incident face edges are appended to its current contents. Both
                            // neighbouring polygons get generalFlag = true.
                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[index].faceEdge);
                            if (c.ar_EdgeGeometryInfos[index].polyA > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyA].generalFlag = true;
                            }
                            if (c.ar_EdgeGeometryInfos[index].polyB > -1)
                            {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyB].generalFlag = true;
                            }
                        }

                        //now get the dividing lines in the polygons
                        for (int i = 0; i < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; i++)
                        {
                            int index;
                            if (i == 0)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0;
                            }
                            else if (i == 1)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1;
                            }
                            else if (i == 2)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2;
                            }
                            else if (i == 3)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3;
                            }
                            else if (i == 4)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4;
                            }
                            else if (i == 5)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5;
                            }
                            else if (i == 6)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6;
                            }
                            else if (i == 7)
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7;
                            }
                            else
                            {
                                index = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[i - 8];
                            }
                            // Both sides of each incident edge are checked, polyA first and then
                            // polyB.
                            for (int j = 0; j < 2; j++)
                            {
                                Polygon p = null;
                                if (j == 0)
                                {
                                    if (c.ar_EdgeGeometryInfos[index].polyA > -1)
                                    {
                                        p = (Polygon)(c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyA]);
                                    }
                                }
                                else
                                {
                                    if (c.ar_EdgeGeometryInfos[index].polyB > -1)
                                    {
                                        p = (Polygon)(c.ar_Polys[c.ar_EdgeGeometryInfos[index].polyB]);
                                    }
                                }

                                if (p != null && c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                                {
                                    //get the edges at the index minus 2.  If its the first item, then add them all
                                    if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX == 4)
                                    {
                                        // As in InitializeFaces, a quad's single internal edge
                                        // goes only to the vertex at slot vertex0 or vertex2,
                                        // compared against the loop index z.
                                        if (
                                          (z == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0) ||
                                          (z == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2)
                                          )
                                        {
                                            if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]))
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Returns -1 when the vertex is not in this polygon's
                                        // vertex list, and then no internal edge is added.
                                        int polyVertexIndex = LanlaNor.PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);
                                        if (polyVertexIndex == 0)
                                        {
                                            //this was the only one at this point
                                            foreach (FaceEdge e in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                            {
                                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(e))
                                                {
                                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(e);
                                                }
                                            }
                                        }
                                        else if (polyVertexIndex != -1)
                                        {
                                            //add one if it exists and isn't already in there.
                                            //the index is two less if it makes a triangle because the edges have edges for the edges that make
                                            //up a triangle
                                            int edgeIndex = polyVertexIndex - 2;

                                            // The vertex at position p takes internalEdges[p - 2]
                                            // when that index exists. For a hexagon with three
                                            // internal edges, positions 2 to 4 pick
                                            // internalEdges[0] to [2], and position 5 gives 3 and
                                            // is dropped.
                                            if (edgeIndex > -1 && edgeIndex < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length && !c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[edgeIndex]))
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[edgeIndex]);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //must be done in order: associative array, primative array, then list
                        //iterate the array of face edges and add the unique faces to the primative array
                        foreach (FaceEdge e in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                        {
                            // Unique non-null faceA and faceB values of the collected face edges
                            // are added to the vertex's faces list.
                            if (e.faceA != null)
                            {
                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(e.faceA))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(e.faceA);
                                }
                            }
                            if (e.faceB != null)
                            {
                                if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Contains(e.faceB))
                                {
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(e.faceB);
                                }
                            }
                        }
                    }
                }
            });

            //re-build the RECTs based on all of the relationships
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.faces.Length), range =>
            {
                for (int z = range.Item1; z < range.Item2; z++)
                {
                    Face f = (Face)c.faces[z];
                    // A face flagged outsideCutRange keeps its existing faceEdges list untouched.
                    if (!f.outsideCutRange)
                    {
                        // Cleared because this pass adds the three bounding edges again. Without
                        // the clear, each rebuild would append three more entries.
                        f.faceEdges.Clear();
                        // Uses the same endpoint search as InitializeFaces, and an unmatched side
                        // throws here as well.
                        if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                        {
                            LanlaNor.BaseEdge[] edges = LanlaNor.BasePolygon.GetEdgeArray(f.poly);
                            FaceEdge[] polyInternalEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                            FaceEdge[] polyEdges = new FaceEdge[edges.Length];
                            for (int i = 0; i < edges.Length; i++)
                            {
                                polyEdges[i] = c.ar_EdgeFaceInfos[edges[i].edgeIndexInArray].faceEdge;
                            }
                            for (int i = 0; i < f.vertices.Length; i++)
                            {
                                Vertex va = f.vertices[i];
                                Vertex vb = f.vertices[(i + 1) % f.vertices.Length];
                                FaceEdge faceEdge = null;
                                foreach (FaceEdge fedge in polyInternalEdges)
                                {
                                    if ((fedge.vertA == va && fedge.vertB == vb) || (fedge.vertA == vb && fedge.vertB == va))
                                    {
                                        faceEdge = fedge;
                                        break;
                                    }
                                }
                                if (faceEdge == null)
                                {
                                    foreach (FaceEdge fedge in polyEdges)
                                    {
                                        if ((fedge.vertA == va && fedge.vertB == vb) || (fedge.vertA == vb && fedge.vertB == va))
                                        {
                                            faceEdge = fedge;
                                            break;
                                        }
                                    }

                                }
                                if (faceEdge == null)
                                {
                                    throw new Exception();
                                }
                                else
                                {
                                    f.faceEdges.Add(faceEdge);
                                }
                            }
                        }
                        else
                        {
                            // The fan edges are chosen by position, as in InitializeFaces. After
                            // the three edges are chosen, each is marked outsideCutRange = false.
                            // Only this fan branch resets that flag; face edges found through the
                            // triFaces search keep whatever flag they had.
                            if (f.faceIndex == 0)
                            {
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 0)].faceEdge);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 1)].faceEdge);

                                if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                {
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                                }
                                else
                                {
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 2)].faceEdge);
                                }
                            }
                            else if (f.faceIndex == (c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1))
                            {
                                if (LanlaNor.BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                {
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                                }
                                else
                                {
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                                }
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                            }
                            else
                            {
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[LanlaNor.PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], f.faceIndex + 1)].faceEdge);
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);
                            }
                            ((FaceEdge)f.faceEdges[0]).outsideCutRange = false;
                            ((FaceEdge)f.faceEdges[1]).outsideCutRange = false;
                            ((FaceEdge)f.faceEdges[2]).outsideCutRange = false;
                        }
                    }
                }
            });
            // Empty face groups are recomputed only for vertices inside the cut range, after both
            // passes above have finished.
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), range =>
            {
                for (int z = range.Item1; z < range.Item2; z++)
                {
                    Vertex v = (Vertex)(c.ar_Vertexs[z]);
                    if (v != null && !c.ar_VertexFaceInfos[z].outsideCutRange)
                    {
                        Vertex.FindVertexEmptyFaceGroups(v);
                    }
                }
            });
        }
    }
}
