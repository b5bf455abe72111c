/*
 * Finds the mesh vertex or curve point nearest a screen position within a tolerance, and builds
 * the triangle faces, diagonals and edge-to-face links of polygon meshes. Each worker walks a
 * half-open index slice [Item1, Item2) of one array, so callers can split the work across parallel
 * tasks. The snapping workers read precomputed screen positions and update shared best distances
 * and the ScrSnapInfo under a lock. The triangulation workers fill the component's per-polygon,
 * per-edge and per-vertex info arrays, and each reads what earlier ones wrote. Faces come first,
 * then polygon diagonals (EdgeWorker1st), then mesh edge wrappers (EdgeWorker2nd), and last the
 * per-vertex and per-face edge lists that read both; the ReTriangulate pair rewires existing fan
 * faces and diagonals in place.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Web;
using System.Runtime.CompilerServices;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Scans vertices for the one whose screen position lies nearest (si.x, si.y) inside
        /// si.tolerance. minOffPt0 records the nearest distance over every visible candidate,
        /// whatever the tolerance, while minOffPt, minShade and si hold the best snap so far across
        /// all workers. Both minima only ever decrease, so the caller must seed them above any
        /// possible distance. b0 turns true once any worker snaps, and minShade is always written
        /// as 0.
        /// </summary>
        void SnapScrPtVertexWorker(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref bool b0, float[] ar_VertexScrPresentInfosScrX, float[] ar_VertexScrPresentInfosScrY, float[] ar_VertexScrPresentInfosScrZ, bool[] ar_VertexCullInfos, bool hasExclusiveVertex, ref int cc, ScrSnapInfo si, ref float minOffPt0, ref float minOffPt, ref float minShade)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                ++cc;

                Vertex vert = (Vertex)c.ar_Vertexs[i];
                // The per-vertex exclusion flag is looked up only when hasExclusiveVertex is set.
                if (hasExclusiveVertex && c.ar_VertexModelingAidInfos[vert.vertexIndexInArray].snappingExcludeFlag)
                    continue;

                // While a possible snapping component is set, only vertices in
                // possibleSnappingVertices can qualify.
                if(ModelDesigner.TransformManager.possibleSnappingComponent != null && !ModelDesigner.TransformManager.possibleSnappingVertices.Contains(vert))
                    continue;

                if (vert.subdivisionHidden)
                    continue;
                if (vert.polyHidden)
                    continue;
                // A projected depth at or outside the open range 0 to 1 lies on or beyond the near
                // or far plane, so the point is off screen in depth; culled vertices are skipped
                // as well.
                if (ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray] <= 0 || ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray] >= 1 || ar_VertexCullInfos[vert.vertexIndexInArray])
                    continue;

                // minOffPt0 is shared by all parallel ranges, so the compare and the write must
                // happen together under one lock.
                lock (c.modelDesigner)
                {
                    float distance = (float)Math.Sqrt(
                        (ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray] - si.x) * (ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray] - si.x) +
                        (ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray] - si.y) * (ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray] - si.y));
                    if (minOffPt0 > distance)
                    {
                        minOffPt0 = distance;
                    }
                }

                // The square test is a cheap pre-filter before the true distance. Example: with
                // tolerance 10, dx = 8 and dy = 8 pass the square, but the distance is about 11.3,
                // so the circle test below rejects the vertex.
                if (Math.Abs(ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray] - si.x) < si.tolerance &&
                    Math.Abs(ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray] - si.y) < si.tolerance)
                {
                    float shade = 0.0f;
                    float localOffPt = (float)Math.Sqrt((ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray] - si.x) * (ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray] - si.x) +
                        (ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray] - si.y) * (ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray] - si.y));
                    if (localOffPt < si.tolerance)
                    {
                        lock (c.modelDesigner)
                        {
                            // Checked again inside the lock because another range may have lowered
                            // minOffPt after this vertex passed the tolerance test.
                            if (minOffPt > localOffPt)
                            {
                                b0 = true;
                                minOffPt = localOffPt;
                                minShade = shade;
                                // The snap point is the vertex's model position moved into world
                                // space by its own component's frame matrix, not a screen
                                // position.
                                si.snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, vert.component.frame.CombinedTransformationMatrix));
                                si.objVertex = vert;
                                si.hasPoint = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans curve control points for the one nearest (si.x, si.y) inside si.tolerance.
        /// curvePointScreenPositions runs parallel to curve.points and holds a boxed Vector3 screen
        /// position for each point. On a closer hit the worker records the point in si and in the
        /// ref outputs, and it sets the static snap direction on CurveCharacter.
        /// </summary>
        void SnapScrPtCurveTypeWorker(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, CurveCharacter curveCharacter, ref float minOffPt, bool hasExclusiveVertex, ScrSnapInfo si, ref CurveCharacter snappedCurveCharacter, ref int snappedCubicPointIndex, Curve curve, System.Collections.ArrayList curvePointScreenPositions)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                // The range may run past the end of the point list, and those indices are ignored.
                if (i >= curve.points.Count)
                    continue;
                // Points listed for exclusion, and the one excluded index on the excluded curve,
                // can never be snap targets.
                if (ModelDesigner.TransformManager.excludeSnappingSplineVertices.Contains(curve.points[i]))
                continue;
                if (ModelDesigner.TransformManager.excludeSnappingSplineCurve == curve && ModelDesigner.TransformManager.excludeSnappingSplineCurvePointIndex == i)
                    continue;

                CubicPoint currPoint = (CubicPoint)curve.points[i];
                // Sub-points flagged isCBSubPt are skipped, so only the other points can be
                // snapped to.
                if (currPoint.isCBSubPt) continue;

                Vector3 curvePointScreenPos = ((Vector3)curvePointScreenPositions[i]);
                // As with vertices, a depth on or outside 0 to 1 means the point is not visible.
                if (curvePointScreenPos.Z <= 0 || curvePointScreenPos.Z >= 1)
                    continue;

                // Square rejection before the distance; unlike the vertex worker, there is no
                // second circle test, so a point in a corner of the square can still win if it is
                // nearest.
                if (Math.Abs(curvePointScreenPos.X - si.x) >= si.tolerance ||
                    Math.Abs(curvePointScreenPos.Y - si.y) >= si.tolerance)
                    continue;
                //check offs
                float distance = (float)Math.Sqrt(
                    (curvePointScreenPos.X - si.x) * (curvePointScreenPos.X - si.x) +
                    (curvePointScreenPos.Y - si.y) * (curvePointScreenPos.Y - si.y));

                // minOffPt here is guarded by a lock on the Util type, which is shared by every
                // Util instance and differs from the lock the vertex worker uses.
                lock (typeof(Util))
                {
                    if (minOffPt > distance)
                    {
                        minOffPt = distance;
                        Vector3 pos = default(Vector3);
                        Vector3 rotDir = default(Vector3);
                        Vector3 posDir = default(Vector3);
                        Vector3 rotDirPerpendicular = default(Vector3);
                        Vector3 bi = default(Vector3);
                        // Only the position and posDir outputs are used; the other out values are
                        // discarded.
                        curveCharacter.GetPointInfo(0, i, out pos, out rotDir, out posDir, out rotDirPerpendicular, out bi);
                        si.snapPtSplinePt = new ReferenceVector3(pos);
                        si.snappedSplinePoint = currPoint;

                        CurveCharacter.snapPointDir = posDir;//only x,y 's composeAxis,yz's compose will be done directly in ExtrudeTool.Render.Whatever.
                        // The bi-direction is cleared so that no stale value from an earlier snap
                        // stays with the new point.
                        CurveCharacter.snapPointBiDir = null;

                        // The caller gets the owning character and the point index, enough to look
                        // up the snapped point again.
                        snappedCurveCharacter = curveCharacter;
                        snappedCubicPointIndex = i;
                        si.hasPoint = true;
                    }
                }
            }
        }

        float minOffPt;
        LanlaNor.CurveCharacter snappedCurveCharacter2;
        int snappedCubicPointIndex2;

        /// <summary>
        /// Builds the triangle Faces for each polygon. When triFaces is present it supplies the
        /// vertex indices of each triangle. Otherwise the polygon is fanned from vertex 0, so an
        /// n-gon gives n-2 faces: face j uses vertices (0, j+1, j+2). For example, a pentagon gives
        /// (0,1,2), (0,2,3) and (0,3,4). numFaces is incremented atomically.
        /// </summary>
        void SnapScrPtPolygonFaceType(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Polygon poly = (Polygon)c.ar_Polys[i];
                // Null slots in the polygon array are skipped; no faces are built for them.
                if (poly == null) continue;

                // When triFaces is present, the polygon's own triangulation is used instead of the
                // fan.
                if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                {
                    // The vertices are in polygon order, and each triFace's pt0..pt2 indexes into
                    // this array.
                    Vertex[] vertices = (Vertex[])Polygon.GetVertexArray(poly);
                    for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; j++)
                    {
                        // The faces array must already be sized to at least triFaces.Length; the
                        // Face objects are replaced here, not reused.
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j] = new Face(poly);
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].faceIndex = j;
                        // isInvalidFace is cleared only on this path; the fan path leaves the
                        // constructor's value.
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].isInvalidFace = false;
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[0] = vertices[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt0];
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[1] = vertices[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt1];
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[2] = vertices[c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces[j].pt2];
                        // BuildRectangle is called only after all three vertices are assigned.
                        Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j]);
                        // numFaces is shared across parallel ranges, hence the atomic increment; a
                        // quad adds 2 and a triangle adds 1.
                        System.Threading.Interlocked.Increment(ref numFaces);
                    }
                    continue;
                }

                // With fewer than three vertices the bound is zero or negative, and no faces are
                // made.
                for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; j++)
                {
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j] = new Face(poly);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].faceIndex = j;
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], j + 1);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], j + 2);
                    Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j]);
                    System.Threading.Interlocked.Increment(ref numFaces);
                }
            }
        }

        /// <summary>
        /// Builds each polygon's diagonals, the FaceEdges that separate two of its triangles, and
        /// links each one to the faces on its two sides. It reads the faces made by
        /// SnapScrPtPolygonFaceType, so that must run first. An n-gon has n-3 diagonals: a triangle
        /// gets an empty array, a quad 1, a pentagon 2.
        /// </summary>
        void SnapScrPtComponentEdgeWorker1st(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Polygon poly = (Polygon)c.ar_Polys[i];
                if (poly == null)
                    continue;

                c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges = new FaceEdge[c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3];//whenever we change the topology of a poly,we need to update the internal edge accordingly

                if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces != null)
                {
                    Vertex[] vertices = (Vertex[])Polygon.GetVertexArray(poly);
                    ArrayList tempEdges = new ArrayList();

                    // Each side of each triangle is tested against the polygon's outline.
                    for (int j = 0; j < c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length; j++)
                    {
                        Face tempFace = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j];
                        Vertex v1 = tempFace.vertices[0];
                        Vertex v2 = tempFace.vertices[1];
                        Vertex v3 = tempFace.vertices[2];

                        // 遍历面的三个边
                        for (int k = 0; k < 3; k++)
                        {
                            // The three sides are v1-v2, v2-v3 and v3-v1.
                            Vertex vA, vB;
                            if (k == 0) { vA = v1; vB = v2; }
                            else if (k == 1) { vA = v2; vB = v3; }
                            else { vA = v3; vB = v1; }

                            // 检查该边是否在多边形的边界上
                            bool isBoundary = true;
                            // The modulo wraps the last vertex back to the first, so the closing
                            // side counts as part of the outline. isBoundary stays true only when
                            // the side matches no outline side, which makes it an internal
                            // diagonal.
                            for (int k2 = 0; k2 < vertices.Length; k2++)
                            {
                                Vertex curV = vertices[k2];
                                Vertex nextV = vertices[(k2 + 1) % vertices.Length];

                                if ((curV == vA && nextV == vB) || (curV == vB && nextV == vA))
                                {
                                    isBoundary = false;
                                    break;
                                }
                            }

                            // 如果是内部边，添加到列表中
                            if (isBoundary)
                            {
                                // A diagonal is shared by two triangles, so the second triangle
                                // finds the FaceEdge the first one made and fills faceB. Example:
                                // a quad split into (0,1,2) and (0,2,3) gives a single 0-2 edge
                                // with faceA as the first face and faceB as the second.
                                FaceEdge existingEdge = null;
                                foreach (FaceEdge fe in tempEdges)
                                {
                                    if ((fe.vertA == vA && fe.vertB == vB) || (fe.vertA == vB && fe.vertB == vA))
                                    {
                                        existingEdge = fe;
                                        break;
                                    }
                                }

                                if (existingEdge == null)
                                {
                                    existingEdge = new FaceEdge();
                                    existingEdge.vertA = vA;
                                    existingEdge.vertB = vB;
                                    tempEdges.Add(existingEdge);
                                }

                                if (existingEdge.faceA == null)
                                    existingEdge.faceA = tempFace;
                                else
                                    existingEdge.faceB = tempFace;
                            }
                        }
                    }

                    // 将ArrayList中的边填充到数组中
                    if (tempEdges.Count != c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                    {
                        throw new Exception();// For safety, this should never happen.
                    }

                    // Diagonals are stored in discovery order, which follows the triFaces order
                    // rather than the fan order.
                    for (int j = 0; j < tempEdges.Count; j++)
                    {
                        FaceEdge.BuildRectangle((FaceEdge)tempEdges[j]);
                        c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j] = (FaceEdge)tempEdges[j];
                    }
                    continue;
                }

                // Fan diagonal j joins vertex 0 to vertex j+2 and separates fan faces j and j+1.
                // Pentagon: diagonal 0 is 0-2 between (0,1,2) and (0,2,3), and diagonal 1 is 0-3
                // between (0,2,3) and (0,3,4).
                for (int j = 0; j < c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 3; j++)
                {
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j] = new FaceEdge();
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], j + 2);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j].faceA = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j];
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j].faceB = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j + 1];
                    FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[j]);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first non-null triangle of poly that contains both vA and vB,
        /// or fallback when none does. For polygons without triFaces the fallback fan index is
        /// returned unchanged.
        /// </summary>
        private static int FindTriFaceIndex(Component c, Polygon poly, Vertex vA, Vertex vB, int fallback)
        {
            if (c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces == null)
                return fallback;
            for (int k = 0; k < c.ar_PolyVertexInfos[poly.polyIndexInArray].triFaces.Length; k++)
            {
                Face f = c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[k];
                if (f == null)
                    continue;
                bool hasA = false, hasB = false;
                foreach (Vertex v in f.vertices)
                {
                    if (v == vA) hasA = true;
                    if (v == vB) hasB = true;
                }
                if (hasA && hasB)
                    return k;
            }
            return fallback;
        }

        /// <summary>
        /// Wraps every mesh edge in a FaceEdge and links it to the face on each side, for polyA
        /// and polyB. The result goes into ar_EdgeFaceInfos and also into faceEdgesTemp[i].
        /// </summary>
        void SnapScrPtComponentEdgeWorker2nd(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Edge edge = (Edge)c.ar_Edges[i];
                if (edge == null)
                    continue;

                FaceEdge faceEdge = new FaceEdge();
                // Each FaceEdge made here gets its own new MeshEdge wrapper.
                faceEdge.edge = new MeshEdge(edge);

                // The FaceEdge is stored before its faces are resolved; it is a reference, so the
                // links set below show through this slot too.
                c.ar_EdgeFaceInfos[edge.edgeIndexInArray].faceEdge = faceEdge;
                faceEdge.vertA = (Vertex)Edge.GetVertA(edge);
                faceEdge.vertB = (Vertex)Edge.GetVertB(edge);

                BasePolygon polyA = BaseEdge.GetPolyA(edge);
                BasePolygon polyB = BaseEdge.GetPolyB(edge);
                // The edge's position in the polygon's edge list picks the fan face: position 0
                // gives face 0, the last position gives face n-3, and any other position k gives
                // face k-1. For a pentagon, positions 0 to 4 give faces 0, 0, 1, 2, 2.
                if (polyA != null)
                {
                    Polygon polyTemp = (Polygon)polyA;
                    int indexInPoly = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[polyTemp.polyIndexInArray], edge.edgeIndexInArray);
                    if (indexInPoly != -1)
                    {
                        int idx;
                        if (indexInPoly == 0) idx = 0;
                        else if (indexInPoly == c.ar_PolyEdgeInfos[polyTemp.polyIndexInArray].numEdges_XXX - 1) idx = Polygon.NumPolyVertexs_XXX(polyTemp) - 3;//其中第二位(index = 0)和倒数第二位可以忽略, faceA一定会在一侧（因为不search poly所在的edge，所以不论search到哪个edge,一定落在另一侧.）
                        else idx = indexInPoly - 1;
                        // For triangulated polygons the fan guess is replaced by the triangle that
                        // really holds both end vertices.
                        idx = FindTriFaceIndex(c, polyTemp, faceEdge.vertA, faceEdge.vertB, idx);
                        faceEdge.faceA = c.ar_PolygonFaceInfos[polyTemp.polyIndexInArray].faces[idx];//如果拿同一条edge间隔开的两个edges search per poly，二者必然找到等效但不同的PolygonFace （因为第一位和第n-1的，IsNeighborEdge=false）
                    }
                }
                // Same lookup on the other side; its result goes to faceB.
                if (polyB != null)
                {
                    Polygon polyTemp = (Polygon)polyB;
                    int indexInPoly = PolyEdgeInfo.IndexOf(c, ref c.ar_PolyEdgeInfos[polyTemp.polyIndexInArray], edge.edgeIndexInArray);
                    if (indexInPoly != -1)
                    {
                        int idx;
                        if (indexInPoly == 0) idx = 0;
                        else if (indexInPoly == c.ar_PolyEdgeInfos[polyTemp.polyIndexInArray].numEdges_XXX - 1) idx = Polygon.NumPolyVertexs_XXX(polyTemp) - 3;
                        else idx = indexInPoly - 1;
                        idx = FindTriFaceIndex(c, polyTemp, faceEdge.vertA, faceEdge.vertB, idx);
                        faceEdge.faceB = c.ar_PolygonFaceInfos[polyTemp.polyIndexInArray].faces[idx];
                    }
                }

                // BuildRectangle runs only after both faces are linked.
                FaceEdge.BuildRectangle(faceEdge);

                // The FaceEdge is stored under the array slot index i.
                faceEdgesTemp[i] = faceEdge;
            }
        }

        /// <summary>
        /// Builds, for each vertex, the list of FaceEdges that touch it and the list of faces on
        /// either side of them. It reads the mesh-edge FaceEdges from EdgeWorker2nd and the
        /// diagonals from EdgeWorker1st, so both must be done first.
        /// </summary>
        void TriangulateVertexFacesWorker(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Vertex vert = (Vertex)c.ar_Vertexs[i];
                if (vert == null)
                    continue;

                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges = new ArrayList();
                ArrayList markedPolys = new ArrayList();
                // The first eight edge indices sit in fixed fields and the rest in edgesExtended;
                // for example, j = 10 reads edgesExtended[2].
                for (int j = 0; j < c.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; j++)
                {
                    int edge;
                    switch (j)
                    {
                        case 0: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge0; break;
                        case 1: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge1; break;
                        case 2: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge2; break;
                        case 3: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge3; break;
                        case 4: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge4; break;
                        case 5: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge5; break;
                        case 6: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge6; break;
                        case 7: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge7; break;
                        default: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edgesExtended[j - 8]; break;
                    }
                    // Every mesh edge at the vertex contributes its FaceEdge.
                    c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add((c.ar_EdgeFaceInfos[edge].faceEdge));
                    // The first pass marks each adjacent polygon in a per-vertex list. The second
                    // pass removes the mark the first time it meets a polygon, so each polygon's
                    // diagonals are added only once even when several of the vertex's edges border
                    // it.
                    if (c.ar_EdgeGeometryInfos[edge].polyA > -1 && !markedPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyA))
                        markedPolys.Add(c.ar_EdgeGeometryInfos[edge].polyA);
                    if (c.ar_EdgeGeometryInfos[edge].polyB > -1 && !markedPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyB))
                        markedPolys.Add(c.ar_EdgeGeometryInfos[edge].polyB);
                }
                for (int j = 0; j < c.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; j++)
                {
                    int edge;
                    switch (j)
                    {
                        case 0: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge0; break;
                        case 1: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge1; break;
                        case 2: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge2; break;
                        case 3: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge3; break;
                        case 4: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge4; break;
                        case 5: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge5; break;
                        case 6: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge6; break;
                        case 7: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edge7; break;
                        default: edge = c.ar_VertexEdgeInfos[(int)vert.vertexIndexInArray].edgesExtended[j - 8]; break;
                    }
                    // k = 0 looks at the edge's polyA and k = 1 at its polyB; an index of -1 means
                    // no polygon on that side.
                    for (int k = 0; k < 2; k++)
                    {
                        Polygon poly = null;
                        if (k == 0)
                        {
                            if (c.ar_EdgeGeometryInfos[edge].polyA > -1 && markedPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyA))
                            {
                                markedPolys.Remove(c.ar_EdgeGeometryInfos[edge].polyA);
                                poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyA];
                            }
                        }
                        else
                        {
                            if (c.ar_EdgeGeometryInfos[edge].polyB > -1 && markedPolys.Contains(c.ar_EdgeGeometryInfos[edge].polyB))
                            {
                                markedPolys.Remove(c.ar_EdgeGeometryInfos[edge].polyB);
                                poly = (Polygon)c.ar_Polys[c.ar_EdgeGeometryInfos[edge].polyB];
                            }
                        }
                        if (poly != null)
                        {
                            int idx = PolyVertexInfo.IndexOf(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], vert.vertexIndexInArray);
                            // Position 0 is the fan hub, so every diagonal of the polygon touches
                            // this vertex.
                            if (idx == 0)
                            {
                                foreach (FaceEdge faceEdge in c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges)
                                    c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(faceEdge);
                            }
                            else if (idx != -1)
                            {
                                // A vertex at position idx ≥ 2 touches only diagonal idx-2, which
                                // runs from vertex 0 to vertex idx. Pentagon: position 2 takes
                                // diagonal 0 and position 3 takes diagonal 1, while positions 1
                                // and 4 give -1 and 2, which fall outside 0..1 and add nothing.
                                int index = idx - 2;
                                if (index > -1 && index < c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges.Length)
                                    c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges.Add(c.ar_PolygonFaceInfos[poly.polyIndexInArray].internalEdges[index]);
                            }
                        }
                    }
                }

                // Faces are collected from both sides of every listed FaceEdge, without duplicates
                // and skipping nulls.
                c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces = new ArrayList();
                foreach (FaceEdge faceEdge in c.ar_VertexFaceInfos[vert.vertexIndexInArray].faceEdges)
                {
                    if (faceEdge.faceA != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdge.faceA))
                        c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdge.faceA);
                    if (faceEdge.faceB != null && !c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Contains(faceEdge.faceB))
                        c.ar_VertexFaceInfos[vert.vertexIndexInArray].faces.Add(faceEdge.faceB);
                }
            }
        }

        /// <summary>
        /// Fills each face's faceEdges with the three FaceEdges around it, drawn from the polygon's
        /// diagonals and from its mesh edges. It reads internalEdges and the per-edge faceEdge
        /// slots, so EdgeWorker1st and EdgeWorker2nd must have run.
        /// </summary>
        void TriangulateFaceEdgesWorker(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Face face = (Face)c.faces[i];
                // For triangulated polygons each side is looked up by its end vertices, since the
                // diagonal order does not follow the fan.
                if (c.ar_PolyVertexInfos[face.poly.polyIndexInArray].triFaces != null)
                {
                    // 获取多边形的边数组
                    BaseEdge[] edges = BasePolygon.GetEdgeArray(face.poly);
                    // 获取多边形的内部边数组
                    FaceEdge[] internalEdges = c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges;
                    // 创建一个 FaceEdge 数组，用于存储多边形的外部边
                    FaceEdge[] externalEdges = new FaceEdge[edges.Length];
                    for (int j = 0; j < edges.Length; j++)
                    {
                        externalEdges[j] = c.ar_EdgeFaceInfos[edges[j].edgeIndexInArray].faceEdge;
                    }

                    // 遍历面的每个顶点
                    for (int vAIdx = 0; vAIdx < face.vertices.Length; vAIdx++)
                    {
                        // The modulo closes the triangle with the last-to-first side.
                        int vBIdx = (vAIdx + 1) % face.vertices.Length;
                        Vertex vA = face.vertices[vAIdx];
                        Vertex vB = face.vertices[vBIdx];
                        FaceEdge foundEdge = null;
                        

                        // 在内部边中查找
                        foreach (FaceEdge edge in internalEdges)
                        {
                            if ((edge.vertA == vA && edge.vertB == vB) ||
                                (edge.vertA == vB && edge.vertB == vA))
                            {
                                foundEdge = edge;
                                break;
                            }
                        }

                        // 如果在内部边中没找到，在外部边中查找
                        if (foundEdge == null)
                        {
                            foreach (FaceEdge edge in externalEdges)
                            {
                                if ((edge.vertA == vA && edge.vertB == vB) ||
                                    (edge.vertA == vB && edge.vertB == vA))
                                {
                                    foundEdge = edge;
                                    break;
                                }
                            }
                        }

                        // 将找到的边添加到面的 faceEdges 中
                        if (foundEdge != null)
                        {
                            face.faceEdges.Add(foundEdge);
                        }
                        else
                        {
                            // A side that matches neither a diagonal nor a polygon edge stops the
                            // build with an exception.
                            throw new Exception(); // This should never happen.
                        }
                    }
                }
                else if (face.faceIndex == 0)
                {
                    // Fan face 0 is (0,1,2): polygon edges 0 and 1, then diagonal 0, or for a
                    // plain triangle edge 2.
                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 0)].faceEdge);
                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 1)].faceEdge);

                    if (Polygon.NumPolyVertexs_XXX(face.poly) > 3)
                        face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[0]);
                    else
                        face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], 2)].faceEdge);
                }
                else if (face.faceIndex == c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].faces.Length - 1)//不是三角型的 多边形中的最后一个face
                {
                    // The last fan face is (0,n-2,n-1): the last diagonal, then edges n-2 and n-1.
                    // Pentagon: face 2 gets diagonal 1 (0-3), then edges 3 and 4.
                    if (Polygon.NumPolyVertexs_XXX(face.poly) > 3)
                        face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges.Length - 1]);
                    else
                        face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 3)].faceEdge);

                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 2)].faceEdge);
                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], c.ar_PolyEdgeInfos[face.poly.polyIndexInArray].numEdges_XXX - 1)].faceEdge);
                }
                else
                {
                    // A middle fan face j is bounded by diagonal j-1, polygon edge j+1 and
                    // diagonal j. Pentagon face 1 (0,2,3): diagonal 0, edge 2 and diagonal 1.
                    face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex - 1]);

                    face.faceEdges.Add(c.ar_EdgeFaceInfos[PolyEdgeInfo.GetEdgeIndexInArray(c, ref c.ar_PolyEdgeInfos[face.poly.polyIndexInArray], face.faceIndex + 1)].faceEdge);
                    face.faceEdges.Add(c.ar_PolygonFaceInfos[face.poly.polyIndexInArray].internalEdges[face.faceIndex]);
                }
            }
        }

        /// <summary>
        /// Runs Vertex.FindVertexEmptyFaceGroups on each non-null vertex in the range.
        /// </summary>
        void TriangulateFaceEdgesSpecialForEdge(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Vertex vert = (Vertex)c.ar_Vertexs[i];
                if (vert == null)
                    continue;

                Vertex.FindVertexEmptyFaceGroups(vert);
            }
        }



        /// <summary>
        /// Rewrites the existing fan faces of each polygon in place: indices, the three vertices
        /// and the rectangle. The faces array must already hold at least n-2 Face objects. Unlike
        /// SnapScrPtPolygonFaceType, it ignores triFaces, does not reset isInvalidFace and does not
        /// count numFaces.
        /// </summary>
        void ReTriangulateSetupForCertainPolys(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                Polygon poly = (Polygon)c.ar_Polys[i];
                if (poly == null)
                    continue;

                for (int j = 0; j < c.ar_PolyVertexInfos[i].numVertexs_XXX - 2; j++)
                {
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].faceIndex = j;
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[0] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], 0);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[1] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], j + 1);
                    c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j].vertices[2] = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[poly.polyIndexInArray], j + 2);
                    Face.BuildRectangle(c.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[j]);//like ctor job
                }
            }
        }

        /// <summary>
        /// Rewires the existing diagonal objects of each polygon to the fan layout, joining vertex
        /// 0 to vertex j+2 between faces j and j+1. It reads the faces array, so it must run after
        /// ReTriangulateSetupForCertainPolys, and internalEdges must already hold n-3 FaceEdges.
        /// </summary>
        void ReTriangulateInternalEdgeForCertainPolys(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState, Component c, ref int numFaces, FaceEdge[] faceEdgesTemp)
        {
            for (int i = range.Item1; i < range.Item2; ++i)
            {
                if (c.ar_Polys[i] == null) continue;

                for (int j = 0; j < c.ar_PolyVertexInfos[i].numVertexs_XXX - 3; j++)
                {
                    c.ar_PolygonFaceInfos[i].internalEdges[j].vertA = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[i], 0);
                    c.ar_PolygonFaceInfos[i].internalEdges[j].vertB = (Vertex)PolyVertexInfo.GetVertex(c, ref c.ar_PolyVertexInfos[i], j + 2);
                    c.ar_PolygonFaceInfos[i].internalEdges[j].faceA = c.ar_PolygonFaceInfos[i].faces[j];
                    c.ar_PolygonFaceInfos[i].internalEdges[j].faceB = c.ar_PolygonFaceInfos[i].faces[j + 1];
                    FaceEdge.BuildRectangle(c.ar_PolygonFaceInfos[i].internalEdges[j]);//like ctor job
                }
            }
        }
    }
}
