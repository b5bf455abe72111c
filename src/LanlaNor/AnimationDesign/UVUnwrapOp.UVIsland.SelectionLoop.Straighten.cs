/*
 * Straightens selected UV edge loops onto one axis and turns a loop's points into a sequence of
 * sampled frames, and also holds island comparers and per-UV-vertex topology helpers.
 * BuildMatrixInfo first fixes where samples sit along the loop (segment index plus parameter).
 * BuildMatrices later reuses that layout to build one frame per sample from either the original or
 * the straightened points. The first Straighten call for a loop computes its target positions and
 * caches start and end arrays. Later calls, once those caches exist, only interpolate between them
 * by advancePos. The vertex helpers group the UV edges around a vertex into ordered fans.
 * SplitPivotVertex then uses those fans to split the mesh vertex's attaching groups.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVIsland
        {
            private partial class SelectionLoop
            {
                /// <summary>
                /// Lays this loop's vertices along a single U or V axis, keeping each segment's
                /// original UV length, scaled in square mode. verts must be non-empty, because
                /// distances is sized verts.Length - 1. When vPositions_final is already set, the
                /// method only interpolates between the cached start and end layouts and rebuilds
                /// both matrix sets.
                /// </summary>
                public void Straighten(System.Collections.Hashtable tb_vert_originalUV, System.Collections.ArrayList straightenedLoops, System.Collections.ArrayList allLoops, bool isSqareType, float advancePos)
                {
                    Vector2[] originalPositions = new Vector2[verts.Length];
                    float[] distances = new float[verts.Length - 1];
                    float length_tempOld = 0;
                    for (int i = 0; i < verts.Length; i++)
                    {
                        // Every loop vertex needs an entry in tb_vert_originalUV; unboxing a
                        // missing (null) entry to Vector2 throws.
                        Vector2 uv = (Vector2)tb_vert_originalUV[verts[i]];
                        originalPositions[i].X = uv.X;
                        originalPositions[i].Y = uv.Y;
                        if (i > 0)
                        {
                            // Segment lengths and their sum. For example, UVs (0,0), (3,4), (3,5)
                            // give distances 5 and 1, so length_tempOld is 6.
                            Vector2 temp = originalPositions[i] - originalPositions[i - 1];
                            distances[i - 1] = temp.Length();
                            length_tempOld += distances[i - 1];
                        }
                    }


                    // Square mode makes opposite sides equal. The number of loops already
                    // straightened picks the pair: counts 0 and 2 average loops 0 and 2, counts 1
                    // and 3 average loops 1 and 3. allLoops must therefore hold at least four
                    // loops. For example, lengths 8 and 12 average 10; with length_tempOld 5 the
                    // factor is 2, which doubles every segment. Counts above 3 keep factor 1.
                    if (isSqareType)
                    {
                        float factor = 1.0f;
                        if (straightenedLoops.Count == 0 || straightenedLoops.Count == 2)
                        {
                            factor = (.5f * ((UVIsland.SelectionLoop)allLoops[0]).length + .5f * ((UVIsland.SelectionLoop)allLoops[2]).length) / length_tempOld;
                        }
                        else if (straightenedLoops.Count == 1 || straightenedLoops.Count == 3)
                        {
                            factor = (.5f * ((UVIsland.SelectionLoop)allLoops[1]).length + .5f * ((UVIsland.SelectionLoop)allLoops[3]).length) / length_tempOld;
                        }

                        // A zero original length makes factor NaN or infinite. Such factors, and
                        // any of magnitude 1000000 or more, are rejected, leaving the segment
                        // lengths unscaled.
                        if (!(float.IsNaN(factor) || float.IsInfinity(factor) || Math.Abs(factor) >= 1000000))
                        {
                            for (int i = 0; i < distances.Length; i++)
                            {
                                distances[i] = factor * distances[i];
                            }
                        }
                    }


                    // Animation path after the first call. vPositions_straighten must already
                    // exist with the same length as vPositions_ini, because it is overwritten in
                    // place. For example, advancePos 0.5 puts each vertex at the midpoint between
                    // its start and end position.
                    if (vPositions_final != null)
                    {
                        this.mats_Original = BuildMatrices(originalPositions);


                        for (int i = 0; i < this.vPositions_ini.Length; i++)
                        {
                            this.vPositions_straighten[i] = this.vPositions_ini[i] + advancePos * (this.vPositions_final[i] - this.vPositions_ini[i]);
                        }
                        this.mats_Straighten = BuildMatrices(this.vPositions_straighten);
                        return;
                    }

                    Vector2[] positions_temp = new Vector2[verts.Length];

                    // By default the straightened loop starts at the first vertex's original UV.
                    positions_temp[0] = originalPositions[0];


                    // If an already straightened loop begins or ends at this loop's first vertex,
                    // start from that loop's straightened endpoint so the loops meet at the shared
                    // corner. Only the first matching loop is used.
                    if (straightenedLoops.Count > 0)
                    {
                        UVVertex versStart = verts[0];

                        foreach (UVIsland.SelectionLoop strLoop in straightenedLoops)
                        {
                            UVVertex versStr = strLoop.verts[0];
                            UVVertex versStr_Last = strLoop.verts[strLoop.verts.Length - 1];
                            if (versStr == versStart)
                            {
                                positions_temp[0] = strLoop.vPositions_straighten[0];
                                break;
                            }
                            else if (versStr_Last == versStart)
                            {
                                positions_temp[0] = strLoop.vPositions_straighten[strLoop.vPositions_straighten.Length - 1];
                                break;
                            }
                        }
                    }

                    // Unit step along +/-U or +/-V, using the sign of alignDir. A zero component
                    // gives a zero direction, so every unpinned vertex would stay on the start
                    // point.
                    Vector2 dir = alignU ? new Vector2((float)Math.Sign(alignDir.X), 0) : new Vector2(0, (float)Math.Sign(alignDir.Y));

                    float[] lengths_temp = new float[verts.Length - 1];
                    // Positions in tb_uvVert_pos override the computed layout, including the start
                    // point chosen above.
                    if (tb_uvVert_pos != null && tb_uvVert_pos[verts[0]] != null)
                    {
                        positions_temp[0] = (Vector2)tb_uvVert_pos[verts[0]];
                    }
                    for (int i = 1; i < verts.Length; i++)
                    {
                        UVVertex v = verts[i];
                        if (tb_uvVert_pos != null && tb_uvVert_pos[v] != null)
                        {
                            Vector2 p = (Vector2)tb_uvVert_pos[v];
                            positions_temp[i] = new Vector2(p.X, p.Y);
                        }
                        else
                        {
                            // Each unpinned vertex advances by its segment length along dir. For
                            // example, start (0,0), dir (1,0) and distances 5 and 1 give (5,0) and
                            // then (6,0).
                            positions_temp[i] = positions_temp[i - 1] + distances[i - 1] * dir;
                        }

                        if (i > 0)
                        {
                            Vector2 temp = (positions_temp[i] - positions_temp[i - 1]);
                            lengths_temp[i - 1] = temp.Length();
                            // Added onto the straightenedLength field, which this method does not
                            // reset.
                            straightenedLength += lengths_temp[i - 1];
                        }
                    }

                    this.vPositions_original = originalPositions;
                    this.vPositions_straighten = positions_temp;

                    if (this.vPositions_final == null)
                    {
                        // The cached start and end arrays are copies. The interpolation branch
                        // writes into vPositions_straighten, which is positions_temp itself, so
                        // without the copies it would overwrite vPositions_final.
                        this.vPositions_ini = new Vector2[originalPositions.Length];
                        originalPositions.CopyTo(this.vPositions_ini, 0);

                        this.vPositions_final = new Vector2[positions_temp.Length];
                        positions_temp.CopyTo(this.vPositions_final, 0);
                    }
                    this.mats_Straighten = BuildMatrices(this.vPositions_straighten);
                }

                /// <summary>
                /// Chooses sample points along the loop at a spacing of about length / numSegs.
                /// Each segment gets its own length divided by that spacing, rounded and clamped to
                /// 1..1000 samples. Each sample is stored as a segment index plus a parameter in
                /// [0,1). For example, length 10 and numSegs 5 give spacing 2; a segment of length
                /// 5 gives n = 2.5, which rounds to 3 samples at 0, 1/3 and 2/3. This must run
                /// before BuildMatrices, which sizes its output from matIndices.
                /// </summary>
                public void BuildMatrixInfo()
                {
                    float ratio = this.length / this.numSegs;
                    System.Collections.ArrayList matIndices_Temp = new System.Collections.ArrayList();
                    System.Collections.ArrayList matPositions_Temp = new System.Collections.ArrayList();
                    for (int i = 0; i < verts.Length - 1; i++)
                    {
                        UVVertex vert1 = verts[i];
                        UVVertex vert2 = verts[i + 1];
                        Vector2 p1 = new Vector2(vert1.vagu, vert1.vagv);
                        Vector2 p2 = new Vector2(vert2.vagu, vert2.vagv);
                        Vector2 v = p2 - p1;

                        float n = v.Length() / ratio;
                        // A zero numSegs or zero length makes the spacing infinite or NaN. n then
                        // becomes 0 and the clamp below gives each segment one sample.
                        if (float.IsNaN(n) || float.IsInfinity(n))
                        {
                            n = 0;
                        }
                        int numSegs_Sub = (int)(n + 0.5f);
                        numSegs_Sub = Math.Max(1, Math.Min(1000, numSegs_Sub));
                        float ratio_Sub = 1f / numSegs_Sub;
                        // The last segment gets one extra sample at parameter 1.0, so the loop's
                        // final vertex is included.
                        for (int j = 0; j < numSegs_Sub + ((i == verts.Length - 2) ? 1 : 0); j++)
                        {
                            matIndices_Temp.Add(i);
                            matPositions_Temp.Add(j * ratio_Sub);
                        }
                    }
                    // The temporary lists are copied into matIndices and matPositions, which
                    // BuildMatrices reads in parallel.
                    this.matIndices = new int[matIndices_Temp.Count];
                    this.matPositions = new float[matPositions_Temp.Count];
                    for (int i = 0; i < matPositions.Length; i++)
                    {
                        matIndices[i] = (int)matIndices_Temp[i];
                        matPositions[i] = (float)matPositions_Temp[i];
                    }

                    Vector2[] tempPts = new Vector2[verts.Length];
                    for (int i = 0; i < tempPts.Length; i++)
                    {
                        tempPts[i] = new Vector2(verts[i].vagu, verts[i].vagv);
                    }
                    // Frames for the current, unstraightened UV positions of the loop.
                    this.mats_Original = BuildMatrices(tempPts);
                }

                /// <summary>
                /// Older sampling scheme: exactly numSegs + 1 samples at distances i * ratio, each
                /// located by searching the cumulative lengths in lengths_Inc for the range that
                /// contains it. Sample 0 keeps the default index 0 and parameter 0, and the last
                /// sample is pinned to parameter 1 of the final entry.
                /// </summary>
                public void BuildMatrixInfo_Old()
                {
                    float ratio = this.length / this.numSegs;
                    matIndices = new int[this.numSegs + 1];
                    matPositions = new float[this.numSegs + 1];

                    for (int i = 0; i < numSegs + 1; i++)
                    {
                        float currentLength = i * ratio;
                        if (i == 0)
                        {
                        }
                        else if (i == numSegs)
                        {
                            matIndices[i] = lengths.Length - 1;
                            matPositions[i] = 1;
                        }
                        else if (currentLength > 0 && currentLength < lengths_Inc[1])
                        {
                            matIndices[i] = 0;
                            matPositions[i] = currentLength / lengths[1];
                        }
                        else
                        {
                            bool found = false;
                            for (int j = 0; j < lengths.Length - 1; j++)
                            {
                                if (currentLength > lengths_Inc[j] && currentLength < lengths_Inc[j + 1])
                                {
                                    matIndices[i] = j + 1;
                                    matPositions[i] = (currentLength - lengths_Inc[j]) / lengths[j + 1];
                                    found = true;
                                    break;
                                }
                            }
                            // A distance that fits no range is pinned to the end of the loop.
                            if (!found)
                            {
                                matIndices[i] = lengths.Length - 1;
                                matPositions[i] = 1;
                            }
                        }

                    }

                    Vector2[] tempPts = new Vector2[verts.Length];
                    for (int i = 0; i < tempPts.Length; i++)
                    {
                        tempPts[i] = new Vector2(verts[i].vagu, verts[i].vagv);
                    }
                    this.mats_Original = BuildMatrices(tempPts);
                }

                /// <summary>
                /// Builds one frame per sample. The origin is the interpolated point on segment
                /// ind..ind+1. Row 1 is the segment direction, row 2 is the side vector up x dir,
                /// and row 3 is +Z. For example, dir (1,0,0) gives side (0,1,0). pts must have one
                /// more entry than the largest index in matIndices.
                /// </summary>
                private Matrix[] BuildMatrices(Vector2[] pts)
                {
                    Matrix[] mats = new Matrix[matIndices.Length];
                    for (int i = 0; i < mats.Length; i++)
                    {
                        int ind = matIndices[i];
                        float position = matPositions[i];

                        Vector2 pt1 = pts[ind];
                        Vector2 pt2 = pts[ind + 1];
                        Vector2 p = pt1 + position * (pt2 - pt1);

                        Vector2 v = My3DUtil.NormalizeVector2(pt2 - pt1);

                        // A zero-length segment from duplicate points falls back to +U, so the
                        // frame still has a valid direction.
                        if (v == Vector2.Zero)
                        {
                            v = new Vector2(1, 0);
                        }

                        Vector3 dir = new Vector3(v.X, v.Y, 0);
                        Vector3 up = new Vector3(0, 0, 1);
                        Vector3 side = Vector3.Cross(up, dir);

                        // Matrix.Translation starts from the identity with the offset in the
                        // fourth row; the first three rows are then overwritten with the frame
                        // axes.
                        mats[i] = Matrix.Translation(new Vector3(p.X, p.Y, 0));

                        mats[i].M11 = dir.X;
                        mats[i].M12 = dir.Y;
                        mats[i].M13 = dir.Z;

                        mats[i].M21 = side.X;
                        mats[i].M22 = side.Y;
                        mats[i].M23 = side.Z;

                        mats[i].M31 = up.X;
                        mats[i].M32 = up.Y;
                        mats[i].M33 = up.Z;
                    }

                    return mats;
                }
            }

            /// <summary>
            /// Orders islands by the larger side of their packing rectangle, largest first, because
            /// a bigger size returns -1.
            /// </summary>
            public class IslandSizeSortClass : System.Collections.IComparer
            {
                public IslandSizeSortClass()
                {
                }

                public int Compare(Object left, Object right)
                {
                    // A null on either side counts as equal rather than throwing.
                    if (left == null || right == null) return 0;
                    UVIsland island_left = (UVIsland)left;
                    UVIsland island_right = (UVIsland)right;
                    float size_Left = System.Math.Max(island_left.packInfo.rect_Out.Width, island_left.packInfo.rect_Out.Height);
                    float size_Right = System.Math.Max(island_right.packInfo.rect_Out.Width, island_right.packInfo.rect_Out.Height);
                    if (size_Left == size_Right) return 0;
                    if (size_Left > size_Right)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            /// <summary>
            /// Groups three lists. The constructor stores the references it is given, so later
            /// changes to those lists show through.
            /// </summary>
            public class EdgeRenderInfo
            {
                public System.Collections.ArrayList polys;
                public System.Collections.ArrayList edges;
                public System.Collections.ArrayList edges_Seam;

                public EdgeRenderInfo(System.Collections.ArrayList polys, System.Collections.ArrayList edges, System.Collections.ArrayList edges_Seam)
                {
                    this.polys = polys;
                    this.edges = edges;
                    this.edges_Seam = edges_Seam;
                }
            }
            /// <summary>
            /// Orders islands by polygon count, smallest first. Unlike IslandSizeSortClass it has
            /// no null check, so a null argument throws.
            /// </summary>
            public class SortByNumPolyClass : System.Collections.IComparer
            {
                #region IComparer Members

                public int Compare(Object x, Object y)
                {
                    UVIsland uvIsland1 = (UVIsland)x;
                    UVIsland uvIsland2 = (UVIsland)y;
                    if (uvIsland1.polys.Count > uvIsland2.polys.Count) return 1;
                    else if (uvIsland1.polys.Count < uvIsland2.polys.Count) return -1;
                    return 0;
                }

                #endregion
            }
        }

        private partial class UVVertex
        {
            public int index;
            public int index_Pack;
            public Vertex vertex;

            private int vagInternal;

            private float vagU_Dummy;
            private float vagV_Dummy;

            public float uTemp;
            public float vTemp;
            public Vector2 vMove;

            public float weight;

            public System.Drawing.Point pos;
            public Vector2 vPos;

            public Vector3 normal;

            public UVVertexHolder uvVertexHolder;
            
            public float selectionWeight;

            /// <summary>
            /// Parallel per-fan lists: ComputeFaceEdgeAngle reads entry i of arOrderedEdges
            /// together with entry i of arOrderedFaces, and writes arOrderedUVAngles in the same
            /// order.
            /// </summary>
            public System.Collections.ArrayList arOrderedEdges;
            public System.Collections.ArrayList arOrderedFaces;
            public System.Collections.ArrayList arOrderedMeshAngles;
            public System.Collections.ArrayList arOrderedUVAngles;
            /// <summary>
            /// Filled by ComputeEdgeAngleRelaxAngles with one angle per entry of uvEdges, in that
            /// order.
            /// </summary>
            public float[] edgeAngleRelaxAngles;

            public bool onOpenMeshEdge;

            public bool onSymmetrySideA;
            public bool onSymmetrySideB;

            public UVIsland uvIsland;
            public Vector2 prevPos;

            public bool selectable;
            public bool locked;
            public bool generalFlag;
            public bool generalFlag1;
            public bool generalFlag2;

            public float uSave;
            public float vSave;

            public Vector3 worldPos;

            /// <summary>
            /// Returns the ordered vertices of an edge loop that passes through both vertices, or
            /// an empty list when the two are the same vertex or no loop is found. Adjacent
            /// vertices use the loop of their shared edge. Otherwise every pair of polygon edges at
            /// A and B is tried, keeping the shortest loop from A's edge that contains B's edge.
            /// </summary>
            public static System.Collections.ArrayList GetLoopVerts(UVVertex vertA, UVVertex vertB)
            {
                System.Collections.ArrayList arVert = new System.Collections.ArrayList();
                if (vertA == vertB) return arVert;

                UVEdge sharedEdge = null;
                foreach (UVEdge edge in vertA.uvEdges)
                {
                    if (edge.vertA == vertB || edge.vertB == vertB)
                    {
                        sharedEdge = edge;
                        break;
                    }
                }

                System.Collections.ArrayList arEdge = null;
                int numEdge = int.MaxValue;
                foreach (UVEdge eA in vertA.uvEdges)
                {
                    if (!eA.isPolygonEdge) continue;
                    if (sharedEdge != null)
                    {
                        if (eA == sharedEdge)
                        {
                            // If the shared edge is not a polygon edge, arEdge stays null and the
                            // result is empty.
                            arEdge = UVEdge.RetriveLoopEdges(eA, null);
                        }
                    }
                    else
                    {
                        foreach (UVEdge eB in vertB.uvEdges)
                        {
                            if (!eB.isPolygonEdge) continue;
                            System.Collections.ArrayList edges = UVEdge.RetriveLoopEdges(eA, eB);
                            // The strict comparison keeps the first loop found when several loops
                            // have the same length.
                            if (edges != null && edges.Count > 0 && edges.Contains(eB) && numEdge > edges.Count)
                            {
                                numEdge = edges.Count;
                                arEdge = edges;
                            }
                        }
                    }
                }

                if (arEdge != null)
                {
                    bool isClosed;
                    // Whether the loop is closed is not needed here, so isClosed is ignored.
                    UVEdge.RetriveOrderedVertices(arEdge, out arVert, out isClosed);
                }

                return arVert;
            }

            /// <summary>
            /// For each fan around the vertex, records the UV angle at the vertex between the far
            /// ends of consecutive edges. A closed fan has as many faces as edges and includes the
            /// wrap-around angle from the last edge to the first. An open fan has one face fewer
            /// and skips that angle. For example, 4 edges and 4 faces give 4 angles, while 3 edges
            /// and 2 faces give 2.
            /// </summary>
            public static void ComputeFaceEdgeAngle(UVVertex vertex)
            {
                System.Collections.ArrayList arAngle = new System.Collections.ArrayList();
                for (int i = 0; i < vertex.arOrderedEdges.Count; i++)
                {
                    System.Collections.ArrayList edges = (System.Collections.ArrayList)vertex.arOrderedEdges[i];
                    System.Collections.ArrayList faces = (System.Collections.ArrayList)vertex.arOrderedFaces[i];

                    System.Collections.ArrayList arAngle_Temp = new System.Collections.ArrayList();
                    arAngle.Add(arAngle_Temp);

                    Vector3 pos = new Vector3(vertex.vagu, vertex.vagv, 0);
                    for (int j = 0; j < edges.Count; j++)
                    {
                        if (j == edges.Count - 1 && edges.Count != faces.Count)
                        {
                            break;
                        }

                        UVEdge edge1 = (UVEdge)edges[j];
                        UVEdge edge2 = (UVEdge)edges[(j + 1) % edges.Count];

                        // The end of each edge that is not the pivot vertex.
                        UVVertex vert1 = (edge1.vertA != vertex) ? edge1.vertA : edge1.vertB;
                        UVVertex vert2 = (edge2.vertA != vertex) ? edge2.vertA : edge2.vertB;
                        Vector3 pos1 = new Vector3(vert1.vagu, vert1.vagv, 0);
                        Vector3 pos2 = new Vector3(vert2.vagu, vert2.vagv, 0);
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(pos1 - pos, pos2 - pos);
                        arAngle_Temp.Add(angle);
                    }
                }
                vertex.arOrderedUVAngles = arAngle;
            }
            /// <summary>
            /// Groups the vertex's UV edges into fans of edges joined by shared faces, records the
            /// face between each consecutive pair, then computes the 3D mesh angles for each fan.
            /// sharedFlagArray marks edges already used, so each edge lands in exactly one fan.
            /// More than one fan appears when the faces around the vertex are not all connected
            /// through its edges.
            /// </summary>
            public static void GetOrderedEdgesAndFaces(UVVertex vertex, out System.Collections.ArrayList arEdges, out System.Collections.ArrayList arFaces, out System.Collections.ArrayList arMeshAngles)
            {
                arEdges = new System.Collections.ArrayList();
                arFaces = new System.Collections.ArrayList();
                arMeshAngles = new System.Collections.ArrayList();

                System.Collections.ArrayList oriEdges = vertex.uvEdges;

                bool[] sharedFlagArray = new bool[oriEdges.Count];
                while (true)
                {
                    UVEdge firstUVEdge = null;
                    for (int i = 0; i < oriEdges.Count; i++)
                    {
                        UVEdge uvEdge_Temp = (UVEdge)oriEdges[i];
                        if (!sharedFlagArray[i])
                        {
                            // A fan starts at an edge with a missing face when one is left, so an
                            // open fan is walked from one end instead of from its middle.
                            if (uvEdge_Temp.faceA == null || uvEdge_Temp.faceB == null)
                            {
                                firstUVEdge = uvEdge_Temp;
                                sharedFlagArray[i] = true;
                                break;
                            }
                        }

                    }

                    // Only edges with two faces remain, so the next fan is treated as closed and
                    // may start anywhere.
                    if (firstUVEdge == null)
                    {
                        for (int i = 0; i < oriEdges.Count; i++)
                        {
                            if (!sharedFlagArray[i])
                            {
                                firstUVEdge = (UVEdge)oriEdges[i];
                                sharedFlagArray[i] = true;
                                break;
                            }
                        }
                    }

                    // Every edge has been placed in a fan.
                    if (firstUVEdge == null)
                    {
                        break;
                    }

                    #region 对于新的edge与face拓扑列表
                    System.Collections.ArrayList arEdge = new System.Collections.ArrayList();
                    arEdges.Add(arEdge);

                    System.Collections.ArrayList arFace = new System.Collections.ArrayList();
                    arFaces.Add(arFace);
                    #endregion

                    arEdge.Add(firstUVEdge);
                    UVEdge currentUVEdge = firstUVEdge;

                    while (true)
                    {
                        UVFace uvFaceA = currentUVEdge.faceA;
                        UVFace uvFaceB = currentUVEdge.faceB;

                        UVEdge sharedUVEdge = null;

                        for (int i = 0; i < oriEdges.Count; i++)
                        {
                            if (!sharedFlagArray[i])
                            {
                                UVEdge uvEdge = (UVEdge)oriEdges[i];

                                UVFace uvFace_Temp1 = uvEdge.faceA;
                                UVFace uvFace_Temp2 = uvEdge.faceB;

                                // The next edge is the first unused one that shares a face with
                                // the current edge. The shared face is recorded between the two
                                // edges.
                                if (uvFace_Temp1 != null &&
                                    (uvFace_Temp1 == uvFaceA || uvFace_Temp1 == uvFaceB))//从相邻面信息来判断相邻的边
                                {
                                    sharedUVEdge = uvEdge;
                                    arFace.Add(uvFace_Temp1);
                                    sharedFlagArray[i] = true;
                                    break;
                                }
                                if (uvFace_Temp2 != null && (uvFace_Temp2 == uvFaceA || uvFace_Temp2 == uvFaceB))
                                {
                                    sharedUVEdge = uvEdge;
                                    arFace.Add(uvFace_Temp2);
                                    sharedFlagArray[i] = true;
                                    break;
                                }
                            }
                        }

                        if (sharedUVEdge == null)
                        {
                            break;
                        }
                        currentUVEdge = sharedUVEdge;
                        arEdge.Add(currentUVEdge);
                    }
                    // Closes the fan. If the last edge shares a face with the first, that face is
                    // added, which makes the face count equal the edge count; the angle loops read
                    // this as closed.
                    if (arEdge.Count > 1)
                    {//For the closed case
                        UVEdge firstEdge = (UVEdge)arEdge[0];
                        UVEdge lastEdge = (UVEdge)arEdge[arEdge.Count - 1];
                        UVFace firstFaceA = firstEdge.faceA;
                        UVFace firstFaceB = firstEdge.faceB;

                        UVFace lastFaceA = lastEdge.faceA;
                        UVFace lastFaceB = lastEdge.faceB;

                        // A two-edge fan that starts on a boundary edge stays open. Its single
                        // face is already recorded, and the closing check would find that same
                        // face again and mark the fan as closed.
                        if (arEdge.Count == 2)
                        {
                            if (firstFaceA == null)
                            {
                                continue;
                            }
                            else if (firstFaceB == null)
                            {
                                continue;
                            }
                        }
                        
                        if (lastFaceA != null && (lastFaceA == firstFaceA || lastFaceA == firstFaceB))
                        {
                            arFace.Add(lastFaceA);
                        }
                        else if (lastFaceB != null && (lastFaceB == firstFaceA || lastFaceB == firstFaceB))
                        {
                            arFace.Add(lastFaceB);
                        }
                    }

                }

                //计算edge们的夹角们
                for (int i = 0; i < arEdges.Count; i++)
                {
                    System.Collections.ArrayList edges = (System.Collections.ArrayList)arEdges[i];
                    System.Collections.ArrayList faces = (System.Collections.ArrayList)arFaces[i];
                    System.Collections.ArrayList arAngle = new System.Collections.ArrayList();
                    arMeshAngles.Add(arAngle);

                    Vertex objVert = vertex.vertex;
                    // Positions come from the mesh geometry, not the UVs. Neighbour positions are
                    // read from the pivot's component array, so the neighbours are taken to be in
                    // the same component.
                    Vector3 pos = objVert.component.ar_VertexGeometryInfos[objVert.vertexIndexInArray].vPos_XXX;
                    for (int j = 0; j < edges.Count; j++)
                    {
                        // Same open and closed rule as in ComputeFaceEdgeAngle: the wrap-around
                        // angle is computed only for closed fans.
                        if (j == edges.Count - 1 && edges.Count != faces.Count)
                        {
                            break;
                        }

                        UVEdge edge1 = (UVEdge)edges[j];
                        UVEdge edge2 = (UVEdge)edges[(j + 1) % edges.Count];

                        UVVertex vert1 = (edge1.vertA != vertex) ? edge1.vertA : edge1.vertB;
                        UVVertex vert2 = (edge2.vertA != vertex) ? edge2.vertA : edge2.vertB;

                        Vertex objVert1 = vert1.vertex;
                        Vertex objVert2 = vert2.vertex;

                        Vector3 pos1 = objVert.component.ar_VertexGeometryInfos[objVert1.vertexIndexInArray].vPos_XXX;
                        Vector3 pos2 = objVert.component.ar_VertexGeometryInfos[objVert2.vertexIndexInArray].vPos_XXX;

                        float angle = My3DUtil.GetAngleBetweenTwoVectors(pos1 - pos, pos2 - pos);
                        arAngle.Add(angle);
                    }
                }
            }
            /// <summary>
            /// When the UV vertex has more than one fan, splits the mesh vertex's attaching groups
            /// so polygons from different fans end up in different groups. Each new group keeps the
            /// UV of the group it came from. It then calls AssignAttachingSmoothGroup on the
            /// vertex.
            /// </summary>
            public static void SplitPivotVertex(UVVertex uvVert)
            {
                System.Collections.ArrayList arEdges, arFaces, arMeshAngle;
                GetOrderedEdgesAndFaces(uvVert, out arEdges, out arFaces, out arMeshAngle);
                if (arFaces.Count > 1)
                {
                    Vertex vert = uvVert.vertex;
                    BaseComponent component = vert.component;
                    #region 将Edge们分划到不同的面片群中,faceID List===>smooth group list
                    // One list of distinct polygons per fan; several UV faces can refer to the
                    // same polygon.
                    System.Collections.ArrayList arFaceIDLists = new System.Collections.ArrayList();
                    foreach (System.Collections.ArrayList faces_Temp in arFaces)
                    {
                        System.Collections.ArrayList polys = new System.Collections.ArrayList();
                        arFaceIDLists.Add(polys);
                        foreach (UVFace uvFace_Temp in faces_Temp)
                        {
                            Polygon poly = uvFace_Temp.uvPoly.poly;
                            if (!polys.Contains(poly))
                            {
                                polys.Add(poly);
                            }
                        }

                    }
                    #endregion

                    #region 先保存原始的polys
                    System.Collections.ArrayList oldPolys = new System.Collections.ArrayList();
                    System.Collections.ArrayList oldPositions = new System.Collections.ArrayList();
                    {
                        // Reads the current groups as parallel lists of polygons and UVs. Group 0
                        // is stored separately, and any further groups are at
                        // attachingGroupsExtended[i - 1].
                        if (component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups == 1)
                        {
                            oldPolys.Add(BaseVertex.GetAllPolysFromSmoothGroups(vert));

                            Vector2 uv = Vector2.Zero;
                            uv.X = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;
                            uv.Y = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v;
                            oldPositions.Add(uv);
                        }
                        else
                        {
                            for (int i = 0; i < component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                            {
                                int[] polyIndices = null;
                                Vector2 uv = Vector2.Zero;
                                if (i == 0)
                                {
                                    polyIndices = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.polysExtended;
                                    uv.X = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;
                                    uv.Y = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v;
                                }
                                else
                                {
                                    polyIndices = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].polysExtended;
                                    uv.X = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].u;
                                    uv.Y = component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].v;
                                }

                                System.Collections.ArrayList polys = new System.Collections.ArrayList();
                                foreach (int index in polyIndices)
                                {
                                    polys.Add(component.ar_Polys[index]);
                                }
                                oldPolys.Add(polys);
                                oldPositions.Add(uv);
                            }
                        }
                    }
                    #endregion

                    #region 重新计算attachGroups
                    System.Collections.ArrayList newPolys_Sum = new System.Collections.ArrayList();
                    System.Collections.ArrayList newPositions_Sum = new System.Collections.ArrayList();
                    // A group with no polygon in any fan is kept as is. Otherwise it is split into
                    // one subset per fan it touches, plus a leftover subset for polygons in no
                    // fan, all with the old UV. For example, group {P1,P2,P3} with fans {P1} and
                    // {P2} becomes {P1}, {P2} and {P3}.
                    for (int i = 0; i < oldPolys.Count; i++)
                    {
                        System.Collections.ArrayList orgPolys = (System.Collections.ArrayList)oldPolys[i];
                        Vector2 uv = (Vector2)oldPositions[i];

                        bool found = false;
                        foreach (Polygon poly in orgPolys)
                        {
                            foreach (System.Collections.ArrayList array_Temp in arFaceIDLists)
                            {
                                if (array_Temp.Contains(poly))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            newPolys_Sum.Add(orgPolys);
                            newPositions_Sum.Add(uv);
                        }
                        else
                        {
                            foreach (System.Collections.ArrayList faceIDSharedInLine_Temp in arFaceIDLists)
                            {
                                System.Collections.ArrayList polys_Subset = new System.Collections.ArrayList();
                                foreach (Polygon poly in orgPolys)
                                {
                                    if (faceIDSharedInLine_Temp.Contains(poly))
                                    {
                                        polys_Subset.Add(poly);
                                    }
                                }
                                if (polys_Subset.Count > 0)
                                {
                                    foreach (Polygon poly in polys_Subset)
                                    {
                                        orgPolys.Remove(poly);
                                    }
                                    newPolys_Sum.Add(polys_Subset);
                                    newPositions_Sum.Add(uv);
                                }
                            }
                            if (orgPolys.Count > 0)
                            {
                                newPolys_Sum.Add(orgPolys);
                                newPositions_Sum.Add(uv);
                            }
                        }
                    }

                    // Writes the groups back in the same layout: the count, group 0, and an
                    // extended array of count - 1 entries, or null when only one group remains.
                    component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups = (short)newPolys_Sum.Count;
                    if (newPolys_Sum.Count > 1)
                    {
                        component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended = new VertexAttachingGroup[newPolys_Sum.Count - 1];
                    }
                    else
                    {
                        component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended = null;
                    }
                    for (int i = 0; i < newPolys_Sum.Count; i++)
                    {
                        System.Collections.ArrayList orgPolys = (System.Collections.ArrayList)newPolys_Sum[i];
                        Vector2 uv = (Vector2)newPositions_Sum[i];
                        int[] polyIndices = new int[orgPolys.Count];
                        for (int j = 0; j < orgPolys.Count; j++)
                        {
                            polyIndices[j] = ((Polygon)orgPolys[j]).polyIndexInArray;
                        }

                        if (i == 0)
                        {
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.polysExtended = polyIndices;
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = uv.X;
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = uv.Y;
                        }
                        else
                        {
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].polysExtended = polyIndices;
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].u = uv.X;
                            component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].v = uv.Y;
                        }
                    }
                    #endregion

                    BaseVertex.AssignAttachingSmoothGroup(vert);
                }
            }

            /// <summary>
            /// For each UV edge at the vertex, computes the angle between the edge's UV direction
            /// and its 3D direction, the latter expressed in a tangent frame averaged over the
            /// adjacent faces. An entry stays 0 when the normal is zero, the averaged tangent
            /// cancels to zero, or either direction is degenerate.
            /// </summary>
            public static void ComputeEdgeAngleRelaxAngles(UVVertex vert)
            {
                #region 生成一个以所有相关面平均后的局部坐标系
                float[] arAngles = new float[vert.uvEdges.Count];
                Vector3 normal = vert.normal;

                if (normal != Vector3.Zero)
                {
                    Vector3 right = Vector3.Zero;
                    Vector3 up = Vector3.Zero;
                    foreach (object objFace in vert.uvFaces)
                    {
                        UVFace uvFace = (UVFace)objFace;
                        UVVertex[] verts = uvFace.vertices;
                        // Only the first three vertices of each face are used to compute its
                        // tangents.
                        float[] us = new float[3];
                        float[] vs = new float[3];

                        for (int i = 0; i < 3; i++)
                        {
                            UVVertex uvVert = verts[i];
                            // u is flipped to 1 - u before the tangent computation.
                            us[i] = 1 - uvVert.vagu;
                            vs[i] = uvVert.vagv;
                        }

                        Vector3 tan1, tan2;
                        My3DUtil.ComputeTextureTangent(verts[0].vertex.component.ar_VertexGeometryInfos[verts[0].vertex.vertexIndexInArray].vPos_XXX,
                            verts[1].vertex.component.ar_VertexGeometryInfos[verts[1].vertex.vertexIndexInArray].vPos_XXX,
                            verts[2].vertex.component.ar_VertexGeometryInfos[verts[2].vertex.vertexIndexInArray].vPos_XXX,
                            us[0], us[1], us[2], vs[0], vs[1], vs[2], out tan1, out tan2);


                        // Removes each tangent's component along the normal so it lies in the
                        // vertex's tangent plane before averaging.
                        tan1 -= Vector3.Dot(tan1, normal) * normal;
                        tan2 -= Vector3.Dot(tan2, normal) * normal;

                        right += My3DUtil.NormalizeVector3(tan1);
                        up += My3DUtil.NormalizeVector3(tan2);
                    }

                    right = My3DUtil.NormalizeVector3(right);
                    up = My3DUtil.NormalizeVector3(up);

                    if (right != Vector3.Zero)
                    {
                        // Second axis of the frame, perpendicular to both the normal and the
                        // averaged tangent.
                        Vector3 left = Vector3.Cross(normal, right);

                        Matrix matTangent = Matrix.Identity;
                        matTangent.M11 = right.X;
                        matTangent.M12 = right.Y;
                        matTangent.M13 = right.Z;
                        matTangent.M21 = left.X;
                        matTangent.M22 = left.Y;
                        matTangent.M23 = left.Z;
                        matTangent.M31 = normal.X;
                        matTangent.M32 = normal.Y;
                        matTangent.M33 = normal.Z;

                        // The inverse maps world-space directions into coordinates along right,
                        // left and normal.
                        matTangent = Matrix.Invert(matTangent);


                        for (int i = 0; i < vert.uvEdges.Count; i++)
                        {
                            UVEdge edge = (UVEdge)vert.uvEdges[i];
                            UVVertex oVert = (edge.vertA != vert) ? edge.vertA : edge.vertB;
                            Vector3 dir;
                            {
                                dir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(oVert.vertex.component.ar_VertexGeometryInfos[oVert.vertex.vertexIndexInArray].vPos_XXX
                                    - vert.vertex.component.ar_VertexGeometryInfos[vert.vertex.vertexIndexInArray].vPos_XXX,
                                    matTangent));
                                if (dir == Vector3.Zero)
                                {
                                    continue;
                                }
                                // Dropping the normal component projects the 3D edge direction
                                // onto the tangent plane, so it can be compared with the flat UV
                                // direction.
                                dir.Z = 0;
                            }
                            Vector3 uvDir = My3DUtil.NormalizeVector3(new Vector3(oVert.vagu, oVert.vagv, 0) - new Vector3(vert.vagu, vert.vagv, 0));
                            if (uvDir != Vector3.Zero)
                            {
                                // +Z is passed as the axis that both in-plane vectors are
                                // perpendicular to.
                                arAngles[i] = My3DUtil.GetAngleBetweenTwoVectors(uvDir, dir, new Vector3(0, 0, 1));
                            }
                        }
                    }
                }

                #endregion

                vert.edgeAngleRelaxAngles = arAngles;

            }
            /// <summary>
            /// True when any UV edge at the vertex has fewer than two faces; a vertex with no edges
            /// returns false.
            /// </summary>
            public static bool onUVSeam(UVVertex uvVertex)
            {

                foreach (UVEdge edge in uvVertex.uvEdges)
                {
                    if (edge.faceA == null || edge.faceB == null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
