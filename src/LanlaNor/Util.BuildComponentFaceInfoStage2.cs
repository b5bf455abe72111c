/*
 * Builds the face adjacency data of one component from its vertex, edge and polygon tables,
 * leaving out anything flagged outside the cut range. A vertex pass gives each in-range vertex the
 * face edges it touches, taken from its mesh edges and from the internal edges of the polygons
 * around it, and then the faces on those edges. A face pass resets every face edge to outside
 * range, gives each in-range face its three bounding face edges, and marks those edges as inside
 * again. The surviving face edges are then indexed per endpoint vertex, and empty face groups are
 * found for each in-range vertex. Each pass runs either serially or through Parallel.ForEach,
 * depending on AbstractGraphicWindow.MultiThreadingDisabled, and the elapsed time is added to
 * boolean_BuildFaceTime1.
 */
using System;
using System.Collections.Concurrent;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace LanlaNor
{
    namespace AnimationDesign
    {
        public partial class Util
        {
            /// <summary>
            /// Expects ar_Vertexs, ar_VertexEdgeInfos, ar_EdgeFaceInfos, ar_EdgeGeometryInfos,
            /// ar_PolyVertexInfos, ar_PolygonFaceInfos, faces and faceEdges of c to be filled
            /// already, with every table indexed by the vertexIndexInArray, edgeIndexInArray or
            /// polyIndexInArray values stored on the objects. It overwrites ar_VertexFaceInfos and
            /// ar_VertexFaceEdgeInfos, rebuilds each in-range face's faceEdges list, and changes
            /// outsideCutRange and generalFlag on face edges, polygons and faces.
            /// </summary>
            public static void BuildComponentFaceInfo_Stage2(Component c)
            {
                bool old = false;
                if (old)
                {
                    return;
                }

                // Wall-clock start of the build, used at the end to add the elapsed milliseconds
                // to a running total.
                DateTime startTime = DateTime.Now;

                // Rebuilt from scratch on every call, one entry per vertex slot, including null
                // slots. Each entry's outsideCutRange starts false until the face loop below sets
                // it.
                c.ar_VertexFaceInfos = new VertexFaceInfo[c.ar_Vertexs.Length];

                // A vertex counts as outside the cut range if any outside-range face uses it, even
                // when other faces that use it are inside. Such a vertex gets no lists below and
                // is skipped by every later vertex pass.
                foreach (Face f in c.faces)
                {
                    if (f.outsideCutRange)
                    {
                        c.ar_VertexFaceInfos[f.vertices[0].vertexIndexInArray].outsideCutRange = true;
                        c.ar_VertexFaceInfos[f.vertices[1].vertexIndexInArray].outsideCutRange = true;
                        c.ar_VertexFaceInfos[f.vertices[2].vertexIndexInArray].outsideCutRange = true;
                    }
                }

                // Only non-null, in-range vertices get their faces and faceEdges lists. For every
                // other slot they stay null, so each later pass tests the same two conditions
                // before touching them.
                for (int i=0; i< c.ar_Vertexs.Length; i++)
                {
                    if ((Vertex)c.ar_Vertexs[i] != null && !c.ar_VertexFaceInfos[i].outsideCutRange)
                    {
                        c.ar_VertexFaceInfos[i].faces = new ArrayList();
                        c.ar_VertexFaceInfos[i].faceEdges = new ArrayList();
                    }
                }

                // The serial path also covers an empty vertex array, because Partitioner.Create(0,
                // 0) throws when the end of the range is not greater than the start.
                if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
                {
                    for (int i = 0; i < c.ar_Vertexs.Length; i++)
                    {
                        Vertex v = (Vertex)c.ar_Vertexs[i];
                        if (v != null && !c.ar_VertexFaceInfos[i].outsideCutRange)
                        {
                            // The first eight incident edges are stored in the fields edge0 to
                            // edge7 and the rest in edgesExtended, shifted by eight. With numEdges
                            // = 10, j = 8 and j = 9 read edgesExtended[0] and edgesExtended[1].
                            for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                            {
                                int edgeIndexInArray;
                                switch (j)
                                {
                                    case 0: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; break;
                                    case 1: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; break;
                                    case 2: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; break;
                                    case 3: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; break;
                                    case 4: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; break;
                                    case 5: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; break;
                                    case 6: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; break;
                                    case 7: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; break;
                                    default: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; break;
                                }

                                // Each mesh edge has exactly one outer face edge in
                                // ar_EdgeFaceInfos, and it always touches this vertex, so it is
                                // added without any check.
                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edgeIndexInArray].faceEdge);

                                // polyA and polyB are the polygon indices on the two sides of the
                                // edge, with -1 meaning no polygon on that side. Setting
                                // generalFlag marks every polygon around this vertex so that the
                                // next loop handles each one only once.
                                if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA > -1)
                                {
                                    c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA].generalFlag = true;
                                }
                                if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB > -1)
                                {
                                    c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB].generalFlag = true;
                                }
                            }//FOR EACH EDGE

                            // Second walk over the same edges. A polygon bordered by two of this
                            // vertex's edges is reached twice, but its flag is cleared on the
                            // first visit, so its internal edges are added only once.
                            for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                            {
                                int edgeIndexInArray;
                                switch (j)
                                {
                                    case 0: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; break;
                                    case 1: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; break;
                                    case 2: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; break;
                                    case 3: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; break;
                                    case 4: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; break;
                                    case 5: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; break;
                                    case 6: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; break;
                                    case 7: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; break;
                                    default: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; break;
                                }

                                // k = 0 looks at the polygon on side A of the edge and k = 1 at
                                // the one on side B. p stays null when that side has no polygon or
                                // was already handled.
                                for (int k = 0; k < 2; k++)//CHECK BOTH POLYS, IF NOT NULL
                                {
                                    Polygon p = null;
                                    if (k == 0)
                                    {
                                        if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA].generalFlag)
                                        {
                                            c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA].generalFlag = false;
                                            p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA];
                                        }

                                    }
                                    else
                                    {
                                        if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB > -1 && c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB].generalFlag)
                                        {
                                            c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB].generalFlag = false;
                                            p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB];
                                        }
                                    }
                                    // Polygons with three vertices have no internal edges, so only
                                    // polygons with four or more vertices add anything here.
                                    if (p != null && c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                                    {
                                        // A quad has a single internal edge, internalEdges[0]. It
                                        // is added only when this vertex is vertex0 or vertex2 of
                                        // the quad, which are compared against the array index i.
                                        if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX == 4)
                                        {
                                            if (i == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0 || i == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2)
                                            {
                                                c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]);
                                            }
                                        }
                                        else
                                        {
                                            // Any larger polygon looks up the vertex's position in
                                            // its vertex list, where -1 means it was not found.
                                            int vIndexPN = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);

                                            // At position 0 every internal edge of the polygon is
                                            // added. For a hexagon that is all three entries of
                                            // internalEdges.
                                            if (vIndexPN == 0)
                                            {
                                                foreach (FaceEdge fe in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                                {
                                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(fe);
                                                }
                                            }
                                            else if (vIndexPN != -1)
                                            {
                                                // At position p ≥ 2 the vertex takes internalEdges[p
                                                // - 2]. In a pentagon with two internal edges,
                                                // position 2 takes [0] and position 3 takes [1],
                                                // while position 1 (giving -1) and position 4
                                                // (giving 2, out of range) take none.
                                                int numToUse = vIndexPN - 2;
                                                if (numToUse > -1 && numToUse < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                                {
                                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[numToUse]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }//FOR EACH EDGE

                            // First flag every face on either side of the collected face edges, so
                            // that the next loop can add each face exactly once even when several
                            // edges share it.
                            foreach (FaceEdge fe in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                            {
                                if (fe.faceA != null)
                                {
                                    fe.faceA.generalFlag = true;
                                }
                                if (fe.faceB != null)
                                {
                                    fe.faceB.generalFlag = true;
                                }
                            }

                            // The first sighting of a face adds it and clears its flag. Later
                            // edges that share the face see the flag as false and skip it, which
                            // keeps faces free of duplicates and leaves every flag cleared for the
                            // next vertex.
                            foreach (FaceEdge fe in c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges)
                            {
                                if (fe.faceA != null && fe.faceA.generalFlag)
                                {
                                    fe.faceA.generalFlag = false;
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceA);
                                }
                                if (fe.faceB != null && fe.faceB.generalFlag)
                                {
                                    fe.faceB.generalFlag = false;
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faces.Add(fe.faceB);
                                }
                            }
                        }//NOT NULL
                    }//FOR EACH VERTEX
                }
                else
                {
                    // Splits the vertex index range into chunks and hands each chunk to one
                    // worker. Each vertex writes only to its own entry's lists, but the polygons
                    // and faces it reads are shared between vertices.
                    var rangePartitioner = Partitioner.Create(0, c.ar_Vertexs.Length);

                    Parallel.ForEach(rangePartitioner, (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            Vertex v = (Vertex)c.ar_Vertexs[i];
                            if (v != null && !c.ar_VertexFaceInfos[i].outsideCutRange)
                            {
                                for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                                {
                                    int edgeIndexInArray;
                                    switch (j)
                                    {
                                        case 0: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; break;
                                        case 1: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; break;
                                        case 2: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; break;
                                        case 3: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; break;
                                        case 4: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; break;
                                        case 5: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; break;
                                        case 6: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; break;
                                        case 7: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; break;
                                        default: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; break;
                                    }

                                    // Same collection of the mesh edges' outer face edges as in
                                    // the serial path.
                                    c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_EdgeFaceInfos[edgeIndexInArray].faceEdge);

                                    // In this path the generalFlag values set here are not read by
                                    // the loop below; that loop avoids duplicates with
                                    // ArrayList.Contains instead.
                                    if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA > -1)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA].generalFlag = true;
                                    }
                                    if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB > -1)
                                    {
                                        c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB].generalFlag = true;
                                    }
                                }//FOR EACH EDGE

                                // Every polygon around the vertex is visited once per edge that
                                // reaches it, so the Contains checks below stop the same internal
                                // edge from being added twice.
                                for (int j = 0; j < c.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; j++)
                                {
                                    int edgeIndexInArray;
                                    switch (j)
                                    {
                                        case 0: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; break;
                                        case 1: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; break;
                                        case 2: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; break;
                                        case 3: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; break;
                                        case 4: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; break;
                                        case 5: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; break;
                                        case 6: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; break;
                                        case 7: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; break;
                                        default: edgeIndexInArray = c.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[j - 8]; break;
                                    }

                                    // k = 0 takes the side A polygon and k = 1 the side B polygon,
                                    // whenever that side has one.
                                    for (int k = 0; k < 2; k++)//CHECK BOTH POLYS, IF NOT NULL
                                    {
                                        Polygon p = null;
                                        if (k == 0)
                                        {
                                            if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA > -1)
                                            {
                                                p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyA];
                                            }

                                        }
                                        else
                                        {
                                            if (c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB > -1)
                                            {
                                                p = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edgeIndexInArray].polyB];
                                            }
                                        }
                                        if (p != null && c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                                        {
                                            if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX == 4)
                                            {
                                                // Same quad rule as the serial path: only vertex0
                                                // and vertex2 of the quad take its one internal
                                                // edge, and only if the list does not already hold
                                                // it.
                                                if (i == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0 || i == c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2)
                                                {
                                                    if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]))
                                                    {
                                                        c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[0]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Same position rule as the serial path. Position 0
                                                // takes every internal edge, position p ≥ 2 takes
                                                // internalEdges[p - 2], and any other result adds
                                                // nothing.
                                                int vIndexPN = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[p.polyIndexInArray], v.vertexIndexInArray);

                                                if (vIndexPN == 0)
                                                {
                                                    foreach (FaceEdge fe in c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges)
                                                    {
                                                        if(!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(fe))
                                                        {
                                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(fe);
                                                        }
                                                    }
                                                }
                                                else if (vIndexPN != -1)
                                                {
                                                    int numToUse = vIndexPN - 2;
                                                    if (numToUse > -1 && numToUse < c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges.Length)
                                                    {
                                                        if (!c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Contains(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[numToUse]))
                                                        {
                                                            c.ar_VertexFaceInfos[v.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[p.polyIndexInArray].internalEdges[numToUse]);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }//FOR EACH EDGE

                                // Faces are collected without flags, each one added only if the
                                // list does not already hold it. The linear search in Contains
                                // grows with the vertex's face count.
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
                            }//NOT NULL
                        }//FOR EACH VERTEX
                    });
                }//MULTITHREAD

                // Every face edge starts out as outside range. The face pass below clears the flag
                // on each edge that an in-range face uses, so afterwards only unused face edges
                // stay outside, and the per-vertex indexing relies on that.
                foreach(FaceEdge fe in c.faceEdges)
                {
                    fe.outsideCutRange = true;
                }

                // Serial face pass. The empty check again keeps Partitioner.Create from being
                // called with an empty range.
                if (AbstractGraphicWindow.MultiThreadingDisabled || c.faces.Count < 1)
                {
                    for (int i = 0; i < c.faces.Count; i++)
                    {
                        Face f = (Face)c.faces[i];
                        if (!f.outsideCutRange)
                        {
                            // The face's edge list is cleared so that a second build does not
                            // append onto old entries.
                            f.faceEdges.Clear();

                            // The polygon's outer edges in polygon order. They may be rotated
                            // below before the fan assignment uses them.
                            BaseEdge[] edges = BasePolygon.GetEdgeArray(f.poly);
                            // A polygon with its own triFaces does not follow the fixed fan
                            // layout, so each side of the face is matched by its endpoints
                            // instead.
                            if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                            {
                                //CUSTOM POLY
                                FaceEdge[] pFaceEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                                // Outer face edges of the polygon, in the same order as edges.
                                FaceEdge[] newEdges = new FaceEdge[edges.Length];
                                for (int j = 0; j < edges.Length; j++)
                                {
                                    newEdges[j] = c.ar_EdgeFaceInfos[edges[j].edgeIndexInArray].faceEdge;
                                }

                                // Walks the face's sides with wraparound. For a three-vertex face,
                                // j = 2 pairs vertices[2] with vertices[0].
                                for (int j = 0; j < f.vertices.Length; j++)
                                {
                                    Vertex vA = f.vertices[j];
                                    Vertex vB = f.vertices[(j + 1) % f.vertices.Length];

                                    FaceEdge fe = null;
                                    // Internal edges are searched before outer edges, and a match
                                    // counts in either direction, so A–B and B–A are the same
                                    // side.
                                    foreach (FaceEdge newFe in pFaceEdges)
                                    {
                                        if ((newFe.vertA == vA && newFe.vertB == vB)
                                            || (newFe.vertA == vB && newFe.vertB == vA))
                                        {
                                            fe = newFe;
                                            break;
                                        }
                                    }
                                    if (fe == null)
                                    {
                                        foreach (FaceEdge newFe in newEdges)
                                        {
                                            if ((newFe.vertA == vA && newFe.vertB == vB)
                                                || (newFe.vertA == vB && newFe.vertB == vA))
                                            {
                                                fe = newFe;
                                                break;
                                            }
                                        }
                                    }
                                    // A side with no matching face edge throws a plain Exception
                                    // and ends the whole build. In the parallel path
                                    // Parallel.ForEach delivers it wrapped in an
                                    // AggregateException.
                                    if (fe == null)
                                    {
                                        throw new Exception();
                                    }
                                    f.faceEdges.Add(fe);
                                    fe.outsideCutRange = false;
                                }
                                // Custom polygons are finished here, and continue skips the fan
                                // assignment below.
                                continue;
                            }
                            else
                            {
                                // A nonzero vertexOffset rotates the edge list so that position 0
                                // starts at the offset. With five edges and offset 2, the order
                                // becomes edges[2], edges[3], edges[4], edges[0], edges[1].
                                if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].vertexOffset != 0)
                                {
                                    int offSet = c.ar_PolyVertexInfos[f.poly.polyIndexInArray].vertexOffset;

                                    BaseEdge[] newEdges = new BaseEdge[edges.Length];
                                    for (int j = 0; j < edges.Length; j++)
                                    {
                                        newEdges[j] = edges[(offSet + j) % edges.Length];
                                    }
                                    edges = newEdges;
                                }
                            }

                            //TRI POLY
                            //POINT BACK TO POLY ARRAY
                            if (f.faceIndex == 0)
                            {
                                // The first fan triangle takes outer edges 0 and 1, then either
                                // the first internal edge or, for a plain triangle, outer edge 2.
                                // Every branch adds exactly three face edges, and the three lines
                                // after the branches mark them as inside range.
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[0].edgeIndexInArray].faceEdge);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[1].edgeIndexInArray].faceEdge);
                                if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                {
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                                }
                                else
                                {
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[2].edgeIndexInArray].faceEdge);
                                }
                            }
                            else if (f.faceIndex == c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1)
                            {
                                // The last fan triangle closes on the last internal edge and the
                                // final two outer edges. For a quad with two faces, face 1 gets
                                // internalEdges[0], edges[2] and edges[3].
                                if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                {
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                                }
                                else
                                {
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 3].edgeIndexInArray].faceEdge);
                                }
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 2].edgeIndexInArray].faceEdge);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[edges.Length - 1].edgeIndexInArray].faceEdge);
                            }
                            else
                            {
                                // A middle triangle k lies between internal edges k - 1 and k and
                                // owns outer edge k + 1. In a pentagon, face 1 gets
                                // internalEdges[0], edges[2] and internalEdges[1].
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                                f.faceEdges.Add(c.ar_EdgeFaceInfos[edges[f.faceIndex + 1].edgeIndexInArray].faceEdge);
                                f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);
                            }

                            ((FaceEdge)f.faceEdges[0]).outsideCutRange = false;
                            ((FaceEdge)f.faceEdges[1]).outsideCutRange = false;
                            ((FaceEdge)f.faceEdges[2]).outsideCutRange = false;
                        }
                    }//FOR EACH FACE COMPONENT
                }
                else
                {
                    // Parallel face pass over chunks of the face list. Each face rebuilds only its
                    // own list, but the shared face edges can have outsideCutRange cleared by
                    // several workers, all writing false.
                    var rangePartitioner = Partitioner.Create(0, c.faces.Count);

                    Parallel.ForEach(rangePartitioner, (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            Face f = (Face)c.faces[i];
                            if (!f.outsideCutRange)
                            {
                                f.faceEdges.Clear();
                                // Custom polygons are matched by their side endpoints, just as in
                                // the serial path.
                                if (c.ar_PolyVertexInfos[f.poly.polyIndexInArray].triFaces != null)
                                {
                                    //CUSTOM POLY
                                    BaseEdge[] edges = BasePolygon.GetEdgeArray(f.poly);
                                    FaceEdge[] pFaceEdges = c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges;
                                    FaceEdge[] newEdges = new FaceEdge[edges.Length];
                                    for (int j = 0; j < edges.Length; j++)
                                    {
                                        newEdges[j] = c.ar_EdgeFaceInfos[edges[j].edgeIndexInArray].faceEdge;
                                    }

                                    for (int j = 0; j < f.vertices.Length; j++)
                                    {
                                        Vertex vA = f.vertices[j];
                                        Vertex vB = f.vertices[(j + 1) % f.vertices.Length];

                                        FaceEdge fe = null;
                                        foreach (FaceEdge newFe in pFaceEdges)
                                        {
                                            if ((newFe.vertA == vA && newFe.vertB == vB)
                                                || (newFe.vertA == vB && newFe.vertB == vA))
                                            {
                                                fe = newFe;
                                                break;
                                            }
                                        }
                                        if (fe == null)
                                        {
                                            foreach (FaceEdge newFe in newEdges)
                                            {
                                                if ((newFe.vertA == vA && newFe.vertB == vB)
                                                    || (newFe.vertA == vB && newFe.vertB == vA))
                                                {
                                                    fe = newFe;
                                                    break;
                                                }
                                            }
                                        }
                                        if (fe == null)
                                        {
                                            throw new Exception();
                                        }
                                        f.faceEdges.Add(fe);
                                        fe.outsideCutRange = false;
                                    }
                                    // Skips the fan assignment, since this face's three edges are
                                    // already set.
                                    continue;
                                }

                                //TRI POLY
                                //POINT BACK TO POLY ARRAY
                                if (f.faceIndex == 0)
                                {
                                    // This path fetches each outer edge by its position through
                                    // PolyEdgeInfo.GetEdgeIndexInArray rather than building an
                                    // edge array first. The fan layout is the same: outer edges 0
                                    // and 1, then internal edge 0 or, for a triangle, outer edge
                                    // 2.
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 0)].faceEdge);
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray],  1)].faceEdge);
                                    if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                    {
                                        f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[0]);
                                    }
                                    else
                                    {
                                        f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], 2)].faceEdge);
                                    }
                                }
                                else if (f.faceIndex == c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].faces.Length - 1)
                                {
                                    // For the last triangle, polygons with more than three
                                    // vertices close on their last internal edge; otherwise the
                                    // outer edge at position numEdges_XXX - 3 is used.
                                    if (BasePolygon.NumPolyVertexs_XXX(f.poly) > 3)
                                    {
                                        f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges.Length - 1]);
                                    }
                                    else
                                    {
                                        f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);
                                    }
                                    // The last two outer edges by position. With numEdges_XXX = 4
                                    // these are positions 2 and 3.
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], c.ar_PolyEdgeInfos[f.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                                }
                                else
                                {
                                    // Middle triangle k takes internalEdges[k - 1], the outer edge
                                    // at position k + 1 and internalEdges[k], matching the serial
                                    // layout.
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex - 1]);
                                    f.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[f.poly.polyIndexInArray], f.faceIndex + 1)].faceEdge);
                                    f.faceEdges.Add(c.ar_PolygonFaceInfos[f.poly.polyIndexInArray].internalEdges[f.faceIndex]);
                                }

                                ((FaceEdge)f.faceEdges[0]).outsideCutRange = false;
                                ((FaceEdge)f.faceEdges[1]).outsideCutRange = false;
                                ((FaceEdge)f.faceEdges[2]).outsideCutRange = false;
                            }
                        }//FOR EACH FACE COMPONENT
                    });
                }//MULTITHREAD


                // A new, empty per-vertex table, sized to all vertex slots so that the endpoint
                // indices below always fall inside it.
                c.ar_VertexFaceEdgeInfos = new VertexFaceEdgeInfo[c.ar_Vertexs.Length];

                // Each face edge still inside the range is registered under both endpoints, using
                // its position i in c.faceEdges. A face edge at position 7 joining vertices 3 and
                // 5 adds 7 to the entries for 3 and 5. This runs serially because several face
                // edges share endpoints.
                for (int i = 0; i < c.faceEdges.Count; i++)
                {
                    FaceEdge fe = (FaceEdge)c.faceEdges[i];
                    if (fe != null && !fe.outsideCutRange)
                    {
                        VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertA.vertexIndexInArray], i);
                        VertexFaceEdgeInfo.AddEdge(ref c.ar_VertexFaceEdgeInfos[fe.vertB.vertexIndexInArray], i);
                    }
                }

                // Runs only after all per-vertex face data above is complete, once for each
                // non-null vertex inside the range. It uses the same empty-array guard as the
                // earlier passes.
                if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
                {
                    for (int i = 0; i < c.ar_Vertexs.Length; i++)
                    {
                        Vertex v = (Vertex)c.ar_Vertexs[i];
                        if (v != null && !c.ar_VertexFaceInfos[i].outsideCutRange)
                        {
                            Vertex.FindVertexEmptyFaceGroups(v);
                        }
                    }
                }
                else
                {
                    // Chunks the vertices again, so that each in-range vertex is processed by
                    // exactly one worker.
                    var rangePartitioner = Partitioner.Create(0, c.ar_Vertexs.Length);

                    Parallel.ForEach(rangePartitioner, (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            Vertex v = (Vertex)c.ar_Vertexs[i];
                            if (v != null && !c.ar_VertexFaceInfos[i].outsideCutRange)
                            {
                                Vertex.FindVertexEmptyFaceGroups(v);
                            }
                        }
                    });
                }

                // Time from start to here, truncated to whole milliseconds, is added to the
                // accumulated build time in boolean_BuildFaceTime1.
                TimeSpan ts = DateTime.Now - startTime;
                boolean_BuildFaceTime1 += (int)ts.TotalMilliseconds;
                if (!old)
                {
                    return;
                }

                for (int i = 0; i < c.faces.Count; i++)
                {
                    ((Face)c.faces[i]).indexInArray = i;
                }
                for (int i = 0; i < c.faceEdges.Count; i++)
                {
                    ((FaceEdge)c.faceEdges[i]).indexInArray = i;
                }

                //STORE INTERNAL FACE EDGES THINGS
                ArrayList aInternalFaceEdges = new ArrayList();

                c.internalFaceEdges = new int[aInternalFaceEdges.Count];

                for (int i = 0; i < aInternalFaceEdges.Count; i++)
                {
                    c.internalFaceEdges[i] = ((FaceEdge)aInternalFaceEdges[i]).indexInArray;
                }

                //STORE OUTER FACE EDGES THINGS

                c.outerFaceEdges = new int[c.ar_Edges.Length];

                for (int i = 0; i < c.ar_Edges.Length; i++)
                {
                    c.outerFaceEdges[i] = c.ar_EdgeFaceInfos[i].faceEdge.indexInArray;
                }

                //STORE VERTEX FACE EDGES THINGS
                int numFaceEdges = 0;

                c.vertexNumFaceEdges = new short[c.ar_Vertexs.Length];

                for (int i = 0; i < c.ar_VertexFaceEdgeInfos.Length; i++)
                {
                    numFaceEdges += c.ar_VertexFaceEdgeInfos[i].numEdges;
                    
                    c.vertexNumFaceEdges[i] = c.ar_VertexFaceEdgeInfos[i].numEdges;
                }

                c.vertexFaceEdges = new int[numFaceEdges];

                numFaceEdges = 0;

                for (int i = 0; i < c.ar_VertexFaceEdgeInfos.Length; i++)
                {
                    for (int j = 0; j < c.ar_VertexFaceEdgeInfos[i].numEdges; j++)
                    {
                        switch (j)
                        {
                            case 0: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge0; break;
                            case 1: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge1; break;
                            case 2: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge2; break;
                            case 3: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge3; break;
                            case 4: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge4; break;
                            case 5: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge5; break;
                            case 6: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge6; break;
                            case 7: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edge7; break;
                            default: c.vertexFaceEdges[numFaceEdges] = c.ar_VertexFaceEdgeInfos[i].edgesExtended[j - 8]; break;
                        }
                    }
                    numFaceEdges++;
                }
            }
        }//UTIL
    }//ANIMATION DESIGN
}//LANLANOR
