/*
 * Builds the triangulated face topology of the polygons in this block. Each polygon gets triangle
 * faces and the diagonals between those triangles, and each mesh edge gets a face edge linked to
 * the triangles beside it. Each vertex then collects the face edges and faces that touch it, and
 * each face collects its three bounding face edges. The passes run in a fixed order, and each
 * reads arrays filled by earlier ones: faces, internal edges, mesh-edge face edges, per-vertex
 * lists, per-face edge lists, a vertex-to-face-edge index table, and a final per-vertex grouping
 * call. Most passes have a sequential loop and a Parallel.ForEach twin, chosen by
 * AbstractGraphicWindow.MultiThreadingDisabled, and the shared faces and faceEdges lists are
 * filled by separate sequential loops so their order follows polys and edges.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign {
    public partial class Util {

        private partial class BooleanBlockUnit {

            /// <summary>
            /// Reads polys, edges and vertices together with the component's vertex, edge and
            /// polygon info arrays. It replaces the faces and faceEdges lists and
            /// ar_VertexFaceEdgeInfos with new ones and overwrites each polygon's face and diagonal
            /// arrays, so a second call rebuilds everything instead of adding to earlier results.
            /// </summary>
            public void BuildFaces_OwnMethod() {
                // Start time for the elapsed-time total that is added to boolean_UnitProcessTimea1
                // at the end of the method.
                System.DateTime jiassdf = System.DateTime.Now;

                // Both lists start empty. faces is filled after the first pass. faceEdges receives
                // all diagonals first and mesh-edge face edges after them, and the positions
                // stored in ar_VertexFaceEdgeInfos depend on that order.
                faces = new ArrayList();
                faceEdges = new ArrayList();

                int numFaces = 0;

                // Allocates every polygon's face array before any filling starts. It is sized for
                // splitting an n-vertex polygon into n - 2 triangles: a quad gets 2 and a pentagon
                // 3. Later passes index this array directly, so a stored triFaces table must not
                // hold more than n - 2 triangles.
                for (int pp = 0; pp < polys.Count; pp++) {
                    Polygon poly = (Polygon)polys[pp];
                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces = new Face[component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2];
                }

                // The sequential path runs when multithreading is off or there is nothing to
                // process. An empty polys is sent here because Partitioner.Create(0, 0) throws on
                // an empty range, while the loop below simply does nothing. Every later parallel
                // pass uses the same guard.
                if (AbstractGraphicWindow.MultiThreadingDisabled || polys.Count < 1) {
                    for (int pp = 0; pp < polys.Count; pp++) {
                        Polygon poly = (Polygon)polys[pp];

                        // A stored triangulation takes priority over the fan. Each triFaces entry
                        // gives three positions into the polygon's vertex array, so the triangles
                        // need not share a common vertex.
                        if (component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null) {
                            // Fetched once per polygon and indexed by the pt0, pt1 and pt2
                            // positions of each stored triangle.
                            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                            for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; i++) {
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                // Only faces built from a stored triangulation are explicitly
                                // marked valid here. Fan faces keep whatever value the Face
                                // constructor gives them.
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].isInvalidFace = false;
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt0];
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt1];
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt2];
                                // Computes the face's bounds from its three vertices, so it must
                                // follow the three vertex assignments.
                                Face.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                                numFaces++;
                            }
                        } else {

                            // Fan triangulation from vertex 0: face i is (v0, v(i+1), v(i+2)). For
                            // a pentagon (n = 5) this gives faces (0,1,2), (0,2,3) and (0,3,4).
                            // Later passes assume this layout when they map edges and diagonals to
                            // face indices.
                            for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; i++) {
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 1);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                Face.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                                numFaces++;
                            }

                        }

                    }
                } else {

                    // Parallel twin of the loop above. The range partitioner gives each worker a
                    // contiguous block of polygon positions, and each polygon writes only into the
                    // ar_PolygonFaceInfos entry at its own polyIndexInArray.
                    Parallel.ForEach(Partitioner.Create(0, polys.Count), (range, loopState) => {
                        for (int pp = range.Item1; pp < range.Item2; pp++) {
                            Polygon poly = (Polygon)polys[pp];

                            // Stored-triangle case, built the same way as on the sequential path.
                            if (component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null) {
                                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                                for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; i++) {
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].isInvalidFace = false;
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt0];
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt1];
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)verts[component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[i].pt2];
                                    Face.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                                    numFaces++;
                                }
                            } else {

                                // Fan case, built the same way as on the sequential path.
                                for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; i++) {
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i] = new Face(poly);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].faceIndex = i;
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 1);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                    Face.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                                    numFaces++;
                                }

                            }

                        }
                    });

                }



                // Flattens the per-polygon face arrays into faces sequentially, in polys order and
                // then face index order, so the list order does not depend on how the parallel
                // pass was scheduled. The count read per polygon matches the count filled above:
                // triFaces.Length when a table exists, n - 2 otherwise.
                for (int pp = 0; pp < polys.Count; pp++) {
                    Polygon poly = (Polygon)polys[pp];
                    if (component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null) {
                        for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; i++) {
                            faces.Add(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                        }
                    } else {
                        for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; i++) {
                            faces.Add(component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i]);
                        }
                    }
                }



                // Second pass: the diagonals that separate neighbouring triangles inside each
                // polygon. It reads the faces of each polygon, so it must follow the face pass.
                if (AbstractGraphicWindow.MultiThreadingDisabled || polys.Count < 1) {
                    for (int pp = 0; pp < polys.Count; pp++) {
                        Polygon poly = (Polygon)polys[pp];
                        // A triangulated n-gon has n - 3 diagonals: none for a triangle, one for a
                        // quad and two for a pentagon.
                        component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];

                        // With a stored triangulation, the diagonals are found by testing every
                        // side of every triangle instead of being computed from vertex positions.
                        if (component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null) {
                            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                            // Diagonals found so far for this polygon. Keeping them lets the two
                            // triangles that share a diagonal end up on one FaceEdge.
                            ArrayList edges = new ArrayList();
                            for (int i = 0; i < component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; i++) {
                                Face face = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i];
                                Vertex v1 = face.vertices[0];
                                Vertex v2 = face.vertices[1];
                                Vertex v3 = face.vertices[2];

                                // Walks the three sides of the triangle: (v1,v2), (v2,v3) and
                                // (v3,v1).
                                for (int j = 0; j < 3; j++) {
                                    Vertex edgeVertA;
                                    Vertex edgeVertB;

                                    if (j == 0) {
                                        edgeVertA = v1; edgeVertB = v2;
                                    } else if (j == 1) {
                                        edgeVertA = v2; edgeVertB = v3;
                                    } else {
                                        edgeVertA = v3; edgeVertB = v1;
                                    }

                                    // A side is a boundary edge when its two vertices are
                                    // consecutive in the polygon's vertex array, in either
                                    // direction. The modulo makes the last and first vertex count
                                    // as consecutive. For a quad [a,b,c,d] the pairs checked are
                                    // a-b, b-c, c-d and d-a, so a side a-c is a diagonal.
                                    bool isInternalEdge = true;
                                    for (int e = 0; e < verts.Length; e++) {
                                        BaseVertex vA = verts[e];
                                        BaseVertex vB = verts[(e + 1) % verts.Length];
                                        if ((vA == edgeVertA && vB == edgeVertB) || (vA == edgeVertB && vB == edgeVertA)) {
                                            isInternalEdge = false;
                                            break;
                                        }
                                    }
                                    if (isInternalEdge) {
                                        // Sides are matched to known diagonals by unordered vertex
                                        // pair, so both triangles on a diagonal get the same
                                        // FaceEdge object.
                                        FaceEdge existingEdge = null;
                                        foreach (FaceEdge fe in edges) {
                                            // Both orders are compared because the two triangles
                                            // sharing a side may list its vertices either way
                                            // round.
                                            if ((fe.vertA == edgeVertA && fe.vertB == edgeVertB) || (fe.vertA == edgeVertB && fe.vertB == edgeVertA)) {
                                                existingEdge = fe;
                                                break;
                                            }
                                        }
                                        if (existingEdge == null) {
                                            existingEdge = new FaceEdge();
                                            existingEdge.vertA = edgeVertA;
                                            existingEdge.vertB = edgeVertB;
                                            edges.Add(existingEdge);
                                        }
                                        // The first triangle, in triFaces order, that reaches a
                                        // diagonal becomes faceA, and the next becomes faceB.
                                        if (existingEdge.faceA == null) {
                                            existingEdge.faceA = face;
                                        } else {
                                            existingEdge.faceB = face;
                                        }
                                    }
                                }
                            }
                            // A triangulation that tiles an n-gon has exactly n - 3 distinct
                            // diagonals. Any other count means the stored triangles do not tile
                            // the polygon, and the pass stops with an exception.
                            if (edges.Count != component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length) {
                                throw new Exception();
                            }
                            // Diagonals are stored in discovery order, not in the vertex-position
                            // order of the fan case. The face pass therefore matches these
                            // polygons' sides by vertex pair.
                            for (int i = 0; i < edges.Count; i++) {
                                FaceEdge.BuildRectangle((FaceEdge)edges[i]);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i] = (FaceEdge)edges[i];
                            }
                        } else {

                            // Fan case: diagonal i joins vertex 0 and vertex i + 2 and separates
                            // face i from face i + 1. For a pentagon, diagonal 0 is (v0,v2)
                            // between faces 0 and 1, and diagonal 1 is (v0,v3) between faces 1 and
                            // 2.
                            for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; i++) {
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i] = new FaceEdge();
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertA = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertB = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceA = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i];
                                component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceB = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i + 1];
                                // Bounds are built only after both endpoints and both faces are
                                // set.
                                FaceEdge.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i]);
                            }

                        }

                    }
                } else {
                    // Parallel twin of the diagonal pass. Each polygon uses its own local edges
                    // list and writes only its own internalEdges array. A diagonal count mismatch
                    // here surfaces from Parallel.ForEach wrapped in an AggregateException.
                    Parallel.ForEach(Partitioner.Create(0, polys.Count), (range, loopState) => {
                        for (int pp = range.Item1; pp < range.Item2; pp++) {
                            Polygon poly = (Polygon)polys[pp];
                            // Same n - 3 sizing as the sequential pass.
                            component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];

                            if (component.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null) {
                                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                                ArrayList edges = new ArrayList();
                                for (int i = 0; i < component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; i++) {
                                    Face face = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i];
                                    Vertex v1 = face.vertices[0];
                                    Vertex v2 = face.vertices[1];
                                    Vertex v3 = face.vertices[2];

                                    for (int j = 0; j < 3; j++) {
                                        Vertex edgeVertA;
                                        Vertex edgeVertB;

                                        if (j == 0) {
                                            edgeVertA = v1; edgeVertB = v2;
                                        } else if (j == 1) {
                                            edgeVertA = v2; edgeVertB = v3;
                                        } else {
                                            edgeVertA = v3; edgeVertB = v1;
                                        }

                                        // Same boundary test as on the sequential path:
                                        // consecutive vertices in either direction, with
                                        // wraparound.
                                        bool isInternalEdge = true;
                                        for (int e = 0; e < verts.Length; e++) {
                                            BaseVertex vA = verts[e];
                                            BaseVertex vB = verts[(e + 1) % verts.Length];
                                            if ((vA == edgeVertA && vB == edgeVertB) || (vA == edgeVertB && vB == edgeVertA)) {
                                                isInternalEdge = false;
                                                break;
                                            }
                                        }
                                        if (isInternalEdge) {
                                            FaceEdge existingEdge = null;
                                            foreach (FaceEdge fe in edges) {
                                                if ((fe.vertA == edgeVertA && fe.vertB == edgeVertB) || (fe.vertA == edgeVertB && fe.vertB == edgeVertA)) {
                                                    existingEdge = fe;
                                                    break;
                                                }
                                            }
                                            if (existingEdge == null) {
                                                existingEdge = new FaceEdge();
                                                existingEdge.vertA = edgeVertA;
                                                existingEdge.vertB = edgeVertB;
                                                edges.Add(existingEdge);
                                            }
                                            if (existingEdge.faceA == null) {
                                                existingEdge.faceA = face;
                                            } else {
                                                existingEdge.faceB = face;
                                            }
                                        }
                                    }
                                }
                                // Same diagonal count check as on the sequential path.
                                if (edges.Count != component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length) {
                                    throw new Exception();
                                }
                                for (int i = 0; i < edges.Count; i++) {
                                    FaceEdge.BuildRectangle((FaceEdge)edges[i]);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i] = (FaceEdge)edges[i];
                                }
                            } else {
                                // Fan diagonals, laid out exactly as on the sequential path:
                                // vertex 0 to vertex i + 2, between faces i and i + 1.
                                for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; i++) {
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i] = new FaceEdge();
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertA = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].vertB = (Vertex)PolyVertexInfo.GetVertex(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], i + 2);
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceA = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i];
                                    component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i].faceB = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[i + 1];
                                    FaceEdge.BuildRectangle(component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i]);
                                }
                            }

                        }
                    });

                }


                // Appends every polygon's diagonals to faceEdges in polys order, so they occupy
                // the first positions of the list. Each polygon contributes n - 3 entries, whether
                // its diagonals were computed or found by testing sides.
                for (int pp = 0; pp < polys.Count; pp++) {
                    Polygon poly = (Polygon)polys[pp];
                    for (int i = 0; i < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; i++) {
                        faceEdges.Add(component.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[i]);
                    }
                }



                // Third pass: one FaceEdge per mesh edge in edges. Results are written into a
                // temporary array at the edge's own position, so parallel workers never add to a
                // shared list. The array is then appended in edge order.
                FaceEdge[] faceEdgesTemp = new FaceEdge[edges.Count];
                if (AbstractGraphicWindow.MultiThreadingDisabled || edges.Count < 1) {
                    for (int ae = 0; ae < edges.Count; ae++) {
                        Edge edge = (Edge)edges[ae];

                        FaceEdge faceEdge = new FaceEdge();
                        // The FaceEdge wraps the mesh edge and is registered in ar_EdgeFaceInfos
                        // under the edge's index. The per-vertex and per-face passes find
                        // mesh-edge face edges only through that slot.
                        faceEdge.edge = new MeshEdge(edge);
                        component.ar_EdgeFaceInfos[edge.edgeIndexInArray].faceEdge = faceEdge;

                        // Endpoints come from the edge's geometry info. Later vertex-pair matches
                        // compare them with ==.
                        faceEdge.vertA = (Vertex)EdgeGeometryInfo.GetVertA(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);
                        faceEdge.vertB = (Vertex)EdgeGeometryInfo.GetVertB(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);

                        // The polygons on the two sides of the edge. A null polygon leaves the
                        // matching face link unset.
                        BasePolygon polyA = EdgeGeometryInfo.GetPolyA(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);
                        BasePolygon polyB = EdgeGeometryInfo.GetPolyB(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);

                        if (polyA != null) {
                            Polygon poly = (Polygon)polyA;
                            // Position of this edge inside polyA's edge list. It is -1 when the
                            // edge is not listed there, and faceA then stays unset.
                            int e = PolyEdgeInfo.IndexOf(component, ref component.ar_PolyEdgeInfos[poly.polyIndexInArray], edge.edgeIndexInArray);
                            if (e != -1) {
                                // Maps edge position e to the fan triangle that contains it. Edge
                                // e joins vertices e and e+1, so edges 0 and 1 both sit in face 0
                                // and a middle edge e sits in face e - 1. For a pentagon, e = 0
                                // and 1 give face 0, e = 2 gives face 1, and e = 3 gives face 2.
                                int faceIndex = -1;
                                if (e == 0) {
                                    faceIndex = 0;
                                } else if (e == component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1) {
                                    // The closing edge n-1, from v(n-1) back to v0, belongs to the
                                    // last fan face n - 3. For a pentagon, edge 4 maps to face 2.
                                    faceIndex = BasePolygon.NumPolyVertexs_XXX(poly) - 3;
                                } else {
                                    faceIndex = e - 1;
                                }
                                faceEdge.faceA = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[faceIndex];
                            }
                        }

                        // Same mapping for the polygon on the other side of the edge, filling
                        // faceB.
                        if (polyB != null) {
                            Polygon poly = (Polygon)polyB;
                            int e = PolyEdgeInfo.IndexOf(component, ref component.ar_PolyEdgeInfos[poly.polyIndexInArray], edge.edgeIndexInArray);
                            if (e != -1) {
                                int faceIndex = -1;
                                if (e == 0) {
                                    faceIndex = 0;
                                } else if (e == component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1) {
                                    faceIndex = BasePolygon.NumPolyVertexs_XXX(poly) - 3;
                                } else {
                                    faceIndex = e - 1;
                                }
                                faceEdge.faceB = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[faceIndex];
                            }
                        }
                        // Bounds are built once both vertices and both face links are set.
                        FaceEdge.BuildRectangle(faceEdge);
                        faceEdgesTemp[ae] = faceEdge;
                    }
                } else {
                    // Parallel twin of the mesh-edge pass. Each iteration writes only its own
                    // faceEdgesTemp slot and its edge's own ar_EdgeFaceInfos entry.
                    Parallel.ForEach(Partitioner.Create(0, edges.Count), (range, loopState) => {
                        for (int ae = range.Item1; ae < range.Item2; ae++) {
                            Edge edge = (Edge)edges[ae];

                            FaceEdge faceEdge = new FaceEdge();
                            faceEdge.edge = new MeshEdge(edge);
                            component.ar_EdgeFaceInfos[edge.edgeIndexInArray].faceEdge = faceEdge;

                            faceEdge.vertA = (Vertex)EdgeGeometryInfo.GetVertA(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);
                            faceEdge.vertB = (Vertex)EdgeGeometryInfo.GetVertB(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);

                            BasePolygon polyA = EdgeGeometryInfo.GetPolyA(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);
                            BasePolygon polyB = EdgeGeometryInfo.GetPolyB(component, ref component.ar_EdgeGeometryInfos[edge.edgeIndexInArray]);

                            if (polyA != null) {
                                Polygon poly = (Polygon)polyA;
                                int e = PolyEdgeInfo.IndexOf(component, ref component.ar_PolyEdgeInfos[poly.polyIndexInArray], edge.edgeIndexInArray);
                                if (e != -1) {
                                    // Same position-to-face mapping as on the sequential path:
                                    // edge 0 to face 0, the last edge to face n - 3, and any other
                                    // edge e to face e - 1.
                                    int faceIndex = -1;
                                    if (e == 0) {
                                        faceIndex = 0;
                                    } else if (e == component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1) {
                                        faceIndex = BasePolygon.NumPolyVertexs_XXX(poly) - 3;
                                    } else {
                                        faceIndex = e - 1;
                                    }
                                    faceEdge.faceA = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[faceIndex];
                                }
                            }

                            if (polyB != null) {
                                Polygon poly = (Polygon)polyB;
                                int e = PolyEdgeInfo.IndexOf(component, ref component.ar_PolyEdgeInfos[poly.polyIndexInArray], edge.edgeIndexInArray);
                                if (e != -1) {
                                    int faceIndex = -1;
                                    if (e == 0) {
                                        faceIndex = 0;
                                    } else if (e == component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX - 1) {
                                        faceIndex = BasePolygon.NumPolyVertexs_XXX(poly) - 3;
                                    } else {
                                        faceIndex = e - 1;
                                    }
                                    faceEdge.faceB = component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[faceIndex];
                                }
                            }
                            FaceEdge.BuildRectangle(faceEdge);
                            faceEdgesTemp[ae] = faceEdge;
                        }
                    });
                }
                // Mesh-edge face edges are appended after all diagonals, in edges order.
                foreach (FaceEdge edg in faceEdgesTemp) {
                    faceEdges.Add(edg);
                }





                // Fourth pass: each vertex gathers every face edge touching it, and from those the
                // faces around it. Mesh-edge face edges come from the vertex's own incident edges.
                // Diagonals come from the polygons on either side of those edges.
                if (AbstractGraphicWindow.MultiThreadingDisabled || vertices.Count < 1) {
                    for (int av = 0; av < vertices.Count; av++) {
                        Vertex vert = (Vertex)vertices[av];
                        // List writes go to the vertex's own component, reached through
                        // vert.component.
                        Component c = (Component)vert.component;
                        c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges = new ArrayList();

                        // The first eight incident edges are held in the fields edge0 to edge7 and
                        // any further ones in edgesExtended from index 0. The ninth edge (vefa =
                        // 8) is therefore edgesExtended[0].
                        for (int vefa = 0; vefa < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; vefa++) {
                            int edgeIndex;

                            switch (vefa) {
                                case 0:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0;
                                    break;
                                case 1:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1;
                                    break;
                                case 2:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2;
                                    break;
                                case 3:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3;
                                    break;
                                case 4:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4;
                                    break;
                                case 5:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5;
                                    break;
                                case 6:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6;
                                    break;
                                case 7:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7;
                                    break;
                                default:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[vefa - 8];
                                    break;
                            }

                            // Every incident mesh edge contributes the face edge registered for it
                            // in the mesh-edge pass.
                            c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edgeIndex].faceEdge);

                            // Marks each polygon beside an incident edge. A polygon can be reached
                            // through more than one incident edge, and the flag lets the next loop
                            // handle it only once.
                            if (c.ar_EdgeGeometryInfos[edgeIndex].polyA > -1) {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyA].generalFlag = true;
                            }
                            if (c.ar_EdgeGeometryInfos[edgeIndex].polyB > -1) {
                                c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyB].generalFlag = true;
                            }
                        }

                        // Walks the same incident edges again and handles each flagged polygon
                        // once. The first edge that reaches a still-flagged polygon clears the
                        // flag and processes it, so later edges of that polygon skip it. Because
                        // the same edges are walked, every flag set above ends cleared.
                        for (int vefa = 0; vefa < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; vefa++) {
                            int edgeIndex;

                            switch (vefa) {
                                case 0:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0;
                                    break;
                                case 1:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1;
                                    break;
                                case 2:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2;
                                    break;
                                case 3:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3;
                                    break;
                                case 4:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4;
                                    break;
                                case 5:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5;
                                    break;
                                case 6:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6;
                                    break;
                                case 7:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7;
                                    break;
                                default:
                                    edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[vefa - 8];
                                    break;
                            }
                            // pp = 0 examines the edge's polyA and pp = 1 its polyB. An index of
                            // -1 means there is no polygon on that side.
                            for (int pp = 0; pp < 2; pp++) {
                                Polygon poly = null;
                                if (pp == 0) {
                                    if (c.ar_EdgeGeometryInfos[edgeIndex].polyA > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyA].generalFlag) {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyA].generalFlag = false;
                                        poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyA];
                                    }
                                } else {
                                    if (c.ar_EdgeGeometryInfos[edgeIndex].polyB > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyB].generalFlag) {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyB].generalFlag = false;
                                        poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyB];
                                    }
                                }
                                if (poly != null) {
                                    // Position of this vertex in the polygon, which decides which
                                    // fan diagonals touch it.
                                    int e = PolyVertexInfo.IndexOf(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], vert.vertexIndexInArray);
                                    // Position 0 is the fan apex. Every diagonal starts there, so
                                    // all of them are added.
                                    if (e == 0) {
                                        foreach(FaceEdge internalEdge in c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges) {
                                            c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(internalEdge);
                                        }
                                    } else if (e != -1) {
                                        // Diagonal i joins vertex 0 and vertex i + 2, so the
                                        // vertex at position e lies on diagonal e - 2. For a
                                        // pentagon, e = 2 gives diagonal 0 and e = 3 gives
                                        // diagonal 1. For e = 1 and e = 4 the results are -1 and
                                        // 2, and with only two diagonals the range check leaves
                                        // both out.
                                        int faceEdgeIndex = e - 2;
                                        if (faceEdgeIndex > -1 && faceEdgeIndex < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length) {
                                            c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[faceEdgeIndex]);
                                        }
                                    }
                                }
                            }

                        }
                        // Collects the distinct faces on either side of the gathered face edges.
                        // The Contains check stops a face shared by two face edges from being
                        // listed twice, and unset face links are skipped.
                        c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces = new ArrayList();
                        foreach (FaceEdge faceEdg in c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges) {
                            if (faceEdg.faceA != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdg.faceA)) {
                                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdg.faceA);
                            }
                            if (faceEdg.faceB != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdg.faceB)) {
                                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdg.faceB);
                            }
                        }

                    }
                } else {
                    // Parallel twin of the vertex pass. One polygon can be reached from vertices
                    // handled on different threads, so instead of the polygons' generalFlag it
                    // keeps a HashSet of polygon indices for each vertex.
                    Parallel.ForEach(Partitioner.Create(0, vertices.Count), (range, loopState) => {
                        for (int av = range.Item1; av < range.Item2; av++) {
                            Vertex vert = (Vertex)vertices[av];
                            Component c = (Component)vert.component;
                            c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges = new ArrayList();
                            // Takes the place of generalFlag: the first walk fills it with
                            // neighbouring polygon indices and the second walk drains it.
                            HashSet<int> flaggedPolys = new HashSet<int>();

                            for (int vefa = 0; vefa < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; vefa++) {
                                int edgeIndex;

                                switch (vefa) {
                                    case 0:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0;
                                        break;
                                    case 1:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1;
                                        break;
                                    case 2:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2;
                                        break;
                                    case 3:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3;
                                        break;
                                    case 4:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4;
                                        break;
                                    case 5:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5;
                                        break;
                                    case 6:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6;
                                        break;
                                    case 7:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7;
                                        break;
                                    default:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[vefa - 8];
                                        break;
                                }

                                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edgeIndex].faceEdge);

                                if (c.ar_EdgeGeometryInfos[edgeIndex].polyA > -1) {
                                    // A polygon reached through two edges is stored once in the
                                    // set.
                                    flaggedPolys.Add(c.ar_EdgeGeometryInfos[edgeIndex].polyA);
                                }
                                if (c.ar_EdgeGeometryInfos[edgeIndex].polyB > -1) {
                                    flaggedPolys.Add(c.ar_EdgeGeometryInfos[edgeIndex].polyB);
                                }
                            }

                            for (int vefa = 0; vefa < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; vefa++) {
                                int edgeIndex;

                                switch (vefa) {
                                    case 0:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0;
                                        break;
                                    case 1:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1;
                                        break;
                                    case 2:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2;
                                        break;
                                    case 3:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3;
                                        break;
                                    case 4:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4;
                                        break;
                                    case 5:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5;
                                        break;
                                    case 6:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6;
                                        break;
                                    case 7:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7;
                                        break;
                                    default:
                                        edgeIndex = component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[vefa - 8];
                                        break;
                                }
                                for (int pp = 0; pp < 2; pp++) {
                                    Polygon poly = null;
                                    if (pp == 0) {
                                        // HashSet.Remove returns true only the first time an index
                                        // is removed. This gives the same once-per-polygon
                                        // handling as clearing generalFlag.
                                        if (c.ar_EdgeGeometryInfos[edgeIndex].polyA > -1 && flaggedPolys.Remove(c.ar_EdgeGeometryInfos[edgeIndex].polyA)) {
                                            poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyA];
                                        }
                                    } else {
                                        if (c.ar_EdgeGeometryInfos[edgeIndex].polyB > -1 && flaggedPolys.Remove(c.ar_EdgeGeometryInfos[edgeIndex].polyB)) {
                                            poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndex].polyB];
                                        }
                                    }
                                    if (poly != null) {
                                        // Same apex and e - 2 rules as on the sequential path.
                                        int e = PolyVertexInfo.IndexOf(component, ref component.ar_PolyVertexInfos[poly.polyIndexInArray], vert.vertexIndexInArray);
                                        if (e == 0) {
                                            foreach(FaceEdge internalEdge in c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges) {
                                                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(internalEdge);
                                            }
                                        } else if (e != -1) {
                                            int faceEdgeIndex = e - 2;
                                            if (faceEdgeIndex > -1 && faceEdgeIndex < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length) {
                                                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[faceEdgeIndex]);
                                            }
                                        }
                                    }
                                }

                            }
                            // Distinct-face collection, as on the sequential path.
                            c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces = new ArrayList();
                            foreach (FaceEdge faceEdg in c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges) {
                                if (faceEdg.faceA != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdg.faceA)) {
                                    c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdg.faceA);
                                }
                                if (faceEdg.faceB != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdg.faceB)) {
                                    c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdg.faceB);
                                }
                            }
                        }
                    });
                }

                // Fifth pass: each face gathers the three face edges that bound it, a mix of
                // diagonals and mesh-edge face edges.
                if (AbstractGraphicWindow.MultiThreadingDisabled || faces.Count < 1) {
                    for (int vfe = 0; vfe < faces.Count; vfe++) {

                        Face face = (Face)faces[vfe];
                        // The polygon's mesh edges in the polygon's own order. The fan branch
                        // indexes them by position.
                        BaseEdge[] edgeList = BasePolygon.GetEdgeArray(face.poly);

                        // Faces from a stored triangulation have no fixed relation between face
                        // index and edge position, so each side is matched by vertex pair.
                        if (component.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null) {
                            FaceEdge[] internalEdges = component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                            // The polygon's mesh-edge face edges, looked up through
                            // ar_EdgeFaceInfos as filled by the mesh-edge pass.
                            FaceEdge[] faceEdges2 = new FaceEdge[edgeList.Length];
                            for (int e = 0; e < edgeList.Length; e++) {
                                faceEdges2[e] = component.ar_EdgeFaceInfos[edgeList[e].edgeIndexInArray].faceEdge;
                            }

                            // Sides are taken in vertex order (v0,v1), (v1,v2), (v2,v0), so
                            // face.faceEdges ends up in the same order as the face's vertices.
                            for (int e = 0; e < face.vertices.Length; e++) {
                                Vertex vA = face.vertices[e];
                                Vertex vB = face.vertices[(e + 1) % face.vertices.Length];
                                FaceEdge fe = null;

                                // Diagonals are searched before boundary edges, and each side
                                // matches one or the other.
                                foreach (FaceEdge fe_ in internalEdges) {
                                    if ((fe_.vertA == vA && fe_.vertB == vB) || (fe_.vertA == vB && fe_.vertB == vA)) {
                                        fe = fe_;
                                        break;
                                    }
                                }
                                if (fe == null) {
                                    foreach (FaceEdge fe_ in faceEdges2) {
                                        if ((fe_.vertA == vA && fe_.vertB == vB) || (fe_.vertA == vB && fe_.vertB == vA)) {
                                            fe = fe_;
                                            break;
                                        }
                                    }
                                }

                                // No diagonal and no boundary edge joins these two vertices,
                                // meaning the stored triangle has a side the polygon does not
                                // have. The pass stops here instead of leaving the face with fewer
                                // than three edges.
                                if (fe == null) {
                                    throw new Exception();
                                }
                                face.faceEdges.Add(fe);
                            }

                        } else {



                            // When vertexOffset is non-zero, the edge list is rotated left by that
                            // amount before any position lookup. With 5 edges and offset 2, the
                            // rotated list reads edges 2, 3, 4, 0, 1.
                            if (component.ar_PolyVertexInfos[face.poly.polyIndexInArray].vertexOffset != 0) {
                                int verticesOffset = component.ar_PolyVertexInfos[face.poly.polyIndexInArray].vertexOffset;
                                BaseEdge[] newEdgeList = new BaseEdge[edgeList.Length];
                                for (int i = 0; i < edgeList.Length; i++) {
                                    newEdgeList[i] = edgeList[(verticesOffset + i) % edgeList.Length];
                                }
                                edgeList = newEdgeList;
                            }

                            // Fan face 0 (v0,v1,v2) is bounded by edges 0 and 1 and by diagonal 0.
                            // A triangle has no diagonal, so its third side is edge 2.
                            if (face.faceIndex == 0) {
                                face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[0].edgeIndexInArray].faceEdge);
                                face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[1].edgeIndexInArray].faceEdge);
                                // More than three vertices means the polygon has diagonals, so
                                // face 0's third side is internal.
                                if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3) {
                                    face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                                } else {
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[2].edgeIndexInArray].faceEdge);
                                }
                            } else if (face.faceIndex == (component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)) {
                                // The last fan face (v0, v(n-2), v(n-1)) is bounded by the last
                                // diagonal and by the last two edges, n-2 and n-1. For a pentagon
                                // these are diagonal 1 (v0,v3), edge 3 and edge 4.
                                if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3) {
                                    face.faceEdges.Add(
                                        component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[
                                            component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1
                                        ]
                                    );
                                } else {
                                    face.faceEdges.Add(
                                        component.ar_EdgeFaceInfos[edgeList[edgeList.Length - 3].edgeIndexInArray].faceEdge
                                    );
                                }
                                face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[edgeList.Length - 2].edgeIndexInArray].faceEdge);
                                face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[edgeList.Length - 1].edgeIndexInArray].faceEdge);
                            } else {
                                // Middle face i (v0, v(i+1), v(i+2)) is bounded by diagonal i - 1,
                                // edge i + 1 and diagonal i. For a pentagon's face 1 (v0,v2,v3)
                                // these are diagonal 0 (v0,v2), edge 2 (v2,v3) and diagonal 1
                                // (v0,v3).
                                face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);
                                face.faceEdges.Add(component.ar_EdgeFaceInfos[edgeList[face.faceIndex + 1].edgeIndexInArray].faceEdge);
                                face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                            }
                        }
                    }
                } else {
                    // Parallel twin of the face pass. Each face appends only to its own faceEdges
                    // list.
                    Parallel.ForEach(Partitioner.Create(0, faces.Count), (range, loopState) => {
                        for (int vfe = range.Item1; vfe < range.Item2; vfe++) {

                            Face face = (Face)faces[vfe];

                            if (component.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null) {
                                // Vertex-pair matching, the same as on the sequential path.
                                BaseEdge[] edgeList = BasePolygon.GetEdgeArray(face.poly);
                                FaceEdge[] internalEdges = component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                                FaceEdge[] faceEdges2 = new FaceEdge[edgeList.Length];
                                for (int e = 0; e < edgeList.Length; e++) {
                                    faceEdges2[e] = component.ar_EdgeFaceInfos[edgeList[e].edgeIndexInArray].faceEdge;
                                }

                                for (int e = 0; e < face.vertices.Length; e++) {
                                    Vertex vA = face.vertices[e];
                                    Vertex vB = face.vertices[(e + 1) % face.vertices.Length];
                                    FaceEdge fe = null;

                                    foreach (FaceEdge fe_ in internalEdges) {
                                        if ((fe_.vertA == vA && fe_.vertB == vB) || (fe_.vertA == vB && fe_.vertB == vA)) {
                                            fe = fe_;
                                            break;
                                        }
                                    }
                                    if (fe == null) {
                                        foreach (FaceEdge fe_ in faceEdges2) {
                                            if ((fe_.vertA == vA && fe_.vertB == vB) || (fe_.vertA == vB && fe_.vertB == vA)) {
                                                fe = fe_;
                                                break;
                                            }
                                        }
                                    }

                                    if (fe == null) {
                                        throw new Exception();
                                    }
                                    face.faceEdges.Add(fe);
                                }

                            } else {
                                // Fan faces here read edges by position through
                                // PolyEdgeInfo.GetEdgeIndexInArray. Face 0 takes edges 0 and 1,
                                // then diagonal 0, or edge 2 for a triangle.
                                if (face.faceIndex == 0) {
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                        PolyEdgeInfo.GetEdgeIndexInArray(component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 0)
                                    ].faceEdge);
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                        PolyEdgeInfo.GetEdgeIndexInArray(component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 1)
                                    ].faceEdge);
                                    if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3) {
                                        face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                                    } else {
                                        face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                            PolyEdgeInfo.GetEdgeIndexInArray(component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 2)
                                        ].faceEdge);
                                    }
                                } else if (face.faceIndex == (component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)) {
                                    // Last face: the last diagonal, then edges n - 2 and n - 1
                                    // read by position.
                                    if (BasePolygon.NumPolyVertexs_XXX(face.poly) > 3) {
                                        face.faceEdges.Add(
                                            component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[
                                                component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1
                                            ]
                                        );
                                    } else {
                                        face.faceEdges.Add(
                                            component.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(
                                            component, 
                                            ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 
                                            component.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge
                                        );
                                    }
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                        PolyEdgeInfo.GetEdgeIndexInArray(
                                        component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 
                                        component.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                        PolyEdgeInfo.GetEdgeIndexInArray(
                                        component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 
                                        component.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                                } else {
                                    // Middle face i: diagonal i - 1, edge i + 1 and diagonal i.
                                    face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);
                                    face.faceEdges.Add(component.ar_EdgeFaceInfos[
                                        PolyEdgeInfo.GetEdgeIndexInArray(component, ref component.ar_PolyEdgeInfos[face.poly.polyIndexInArray], face.faceIndex + 1)
                                    ].faceEdge);
                                    face.faceEdges.Add(component.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                                }
                            }
                        }
                    });
                }

                // Sixth pass, always sequential: for each vertex, the positions in faceEdges of
                // the face edges that end at it. The positions index the final faceEdges list, so
                // this must follow both appends. The table is sized by the component's whole
                // vertex count because it is indexed by vertexIndexInArray.
                ar_VertexFaceEdgeInfos = new VertexFaceEdgeInfo[component.ar_Vertexs.Length];
                for (int fe = 0; fe < faceEdges.Count; fe++) {
                    FaceEdge faceEdge = (FaceEdge)faceEdges[fe];
                    // Each face edge is recorded under both endpoints. A face edge (v2,v5) at
                    // position 7 adds 7 to the entries of both v2 and v5.
                    VertexFaceEdgeInfo.AddEdge(ref ar_VertexFaceEdgeInfos[faceEdge.vertA.vertexIndexInArray], fe);
                    VertexFaceEdgeInfo.AddEdge(ref ar_VertexFaceEdgeInfos[faceEdge.vertB.vertexIndexInArray], fe);
                }

                // Last pass, run only after all tables above are complete. On the parallel path
                // each vertex is handled independently.
                if (AbstractGraphicWindow.MultiThreadingDisabled || vertices.Count < 1) {
                    for (int av = 0; av < vertices.Count; av++) {
                        Vertex.FindVertexEmptyFaceGroups((Vertex)vertices[av]);
                    }
                } else {
                    Parallel.ForEach(Partitioner.Create(0, vertices.Count), (range, loopState) => {
                        for (int av = range.Item1; av < range.Item2; av++) {
                            Vertex.FindVertexEmptyFaceGroups((Vertex)vertices[av]);
                        }
                    });
                }


                // Adds this call's elapsed wall-clock time to boolean_UnitProcessTimea1. The cast
                // to int drops fractions of a millisecond.
                TimeSpan jsdff = System.DateTime.Now - jiassdf;
                jiassdf = System.DateTime.Now;
                boolean_UnitProcessTimea1 += (int)jsdff.TotalMilliseconds;
            }

        }
    }
}
