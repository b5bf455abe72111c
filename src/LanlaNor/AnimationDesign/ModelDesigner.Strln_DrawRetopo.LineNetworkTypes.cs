using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>
            /// A point where drawn retopology lines cross: the connect points merged into it, its
            /// neighbours, the polygon edges made at it and the vertex it snaps to or created.
            /// </summary>
            public partial class FinalPoint
            {
                public ArrayList connectPts;
                public ArrayList adjPts = new ArrayList();
                public ArrayList polyEdges = new ArrayList();
                /// <summary>
                /// Neighbour point to the edge joining it, and back.
                /// </summary>
                public Hashtable tb_fpAdj_edge = new Hashtable();
                public Hashtable tb_edge_fpAdj = new Hashtable();
                public Vector3 vPos;
                public ReferenceVector3 refVPos;
                public Vector3 normal;
                public Vertex vertexSnap;
                public Vertex vertexGenerated;
                public int symmetryAxis = -1;
                public bool isSymmetryCenter;
                public bool isValid;
                public int index;

                public FinalPoint(ArrayList connectPts, bool isValid)
                {
                    this.connectPts = connectPts;
                    this.isValid = isValid;
                    foreach (ConnectPoint cp in connectPts)
                    {
                        cp.finalPt = this;
                        foreach (IntersectPoint ip in cp.intersectPts)
                        {
                            if (vertexSnap == null && ip.vertex != null)
                            {
                                vertexSnap = ip.vertex;
                            }
                        }
                    }
                }

                public void AddEdge(PolyEdge edge)
                {
                    if (!polyEdges.Contains(edge))
                    {
                        polyEdges.Add(edge);
                    }
                    FinalPoint other = edge.fpA == this ? edge.fpB : edge.fpA;
                    if (other != null)
                    {
                        tb_fpAdj_edge[other] = edge;
                        tb_edge_fpAdj[edge] = other;
                    }
                }

                /// <summary>
                /// The edge to b exists and has a polygon on both sides.
                /// </summary>
                public static bool IsClosedEdge(FinalPoint a, FinalPoint b)
                {
                    PolyEdge edge = a.tb_fpAdj_edge == null ? null : (PolyEdge)a.tb_fpAdj_edge[b];
                    return edge != null && edge.phA != null && edge.phB != null;
                }

                /// <summary>
                /// The plane of a polygon's corner points: zRef is its normal (Newell's method) and
                /// xRef the in-plane direction from center to the first point.
                /// </summary>
                public static void ComputeGeometry(ArrayList polyPts, Vector3 center, out Vector3 xRef, out Vector3 zRef)
                {
                    Vector3 n = Vector3.Zero;
                    for (int i = 0; i < polyPts.Count; i++)
                    {
                        Vector3 a = ((FinalPoint)polyPts[i]).vPos;
                        Vector3 b = ((FinalPoint)polyPts[(i + 1) % polyPts.Count]).vPos;
                        n.X += (a.Y - b.Y) * (a.Z + b.Z);
                        n.Y += (a.Z - b.Z) * (a.X + b.X);
                        n.Z += (a.X - b.X) * (a.Y + b.Y);
                    }
                    zRef = My3DUtil.NormalizeVector3(n);
                    Vector3 x = polyPts.Count > 0 ? ((FinalPoint)polyPts[0]).vPos - center : Vector3.Zero;
                    xRef = My3DUtil.NormalizeVector3(x - zRef * Vector3.Dot(x, zRef));
                }

                /// <summary>
                /// A neighbour of a other than b that snaps to a mesh vertex; null when none.
                /// </summary>
                public static FinalPoint GetAdjVertexSnapFinalPoint(FinalPoint a, FinalPoint b)
                {
                    foreach (FinalPoint adj in a.adjPts)
                    {
                        if (adj != b && adj.vertexSnap != null)
                        {
                            return adj;
                        }
                    }
                    return null;
                }

                /// <summary>
                /// When exactly two of fp's edges are open (a polygon on one side at most), gives
                /// them and the neighbours they lead to; otherwise all outputs are null.
                /// </summary>
                public static void GetSinglelOpenInfo(FinalPoint fp, out PolyEdge openEdge, out PolyEdge openEdgeB, out FinalPoint openPointA, out FinalPoint openPointB)
                {
                    openEdge = null;
                    openEdgeB = null;
                    openPointA = null;
                    openPointB = null;
                    int count = 0;
                    foreach (PolyEdge e in fp.polyEdges)
                    {
                        if (e.phA == null || e.phB == null)
                        {
                            count++;
                            if (count == 1)
                            {
                                openEdge = e;
                            }
                            else if (count == 2)
                            {
                                openEdgeB = e;
                            }
                        }
                    }
                    if (count != 2)
                    {
                        openEdge = null;
                        openEdgeB = null;
                        return;
                    }
                    openPointA = openEdge.fpA == fp ? openEdge.fpB : openEdge.fpA;
                    openPointB = openEdgeB.fpA == fp ? openEdgeB.fpB : openEdgeB.fpA;
                }

                /// <summary>
                /// Some neighbour is not yet joined by a closed edge.
                /// </summary>
                public bool IsOpenPoint
                {
                    get
                    {
                        foreach (FinalPoint adj in adjPts)
                        {
                            if (!IsClosedEdge(this, adj))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                }

                /// <summary>
                /// Position along line of this point's connect point on it; -1 when not on it.
                /// </summary>
                public float GetInLinePos(RetopoLine line)
                {
                    if (connectPts != null)
                    {
                        foreach (ConnectPoint cp in connectPts)
                        {
                            if (cp.line == line)
                            {
                                return cp.GetInLinePos();
                            }
                        }
                    }
                    return -1f;
                }
            }

            /// <summary>
            /// A polygon edge between two final points with the polygon holders on its sides.
            /// </summary>
            public class PolyEdge
            {
                public FinalPoint fpA;
                public FinalPoint fpB;
                public PolyHolder phA;
                public PolyHolder phB;
                public bool generalFlag;

                public PolyEdge(FinalPoint fpA, FinalPoint fpB, PolyHolder ph)
                {
                    this.fpA = fpA;
                    this.fpB = fpB;
                }
            }

            /// <summary>
            /// A polygon to be generated: its corner points in order, its edges and its screen
            /// region.
            /// </summary>
            public partial class PolyHolder
            {
                public ArrayList polyPts = new ArrayList();
                public PolyEdge[] polyEdges = new PolyEdge[0];
                public float length2D;
                public Region region;
                public PointF center;
                public bool conformedToReferenceMesh;
                public bool attachingToExistingMesh;
                public bool generalFlag;

                public PolyHolder()
                {
                }

                public void DisposeRegion()
                {
                    if (region != null)
                    {
                        region.Dispose();
                        region = null;
                    }
                }
            }

            /// <summary>
            /// Where a drawn line meets others, merged from its intersect points.
            /// </summary>
            public partial class ConnectPoint
            {
                public RetopoLine line;
                public ArrayList intersectPts = new ArrayList();
                /// <summary>
                /// Position along the line, 0 at its start and 1 at its end.
                /// </summary>
                public float posInCurve;
                public FinalPoint finalPt;
                public bool sorted;
                public bool sorted2;

                public float GetInLinePos()
                {
                    return posInCurve;
                }
            }

            /// <summary>
            /// A crossing found on a line: the segment (ptIndex) and the parameter k on it, the
            /// screen and surface positions, and the matching point on the other line.
            /// </summary>
            public class IntersectPoint
            {
                public RetopoLine line;
                public int ptIndex;
                public float k;
                public Vector2 vPos2D;
                public Vector3 pos;
                public IntersectPoint relatedPt;
                public ConnectPoint connectPt;
                public Vertex vertex;
                public bool isAccuratePosValue;
                public bool isAccuratePosValue2;
                public bool merged;

                public IntersectPoint(RetopoLine line)
                {
                    this.line = line;
                }

                /// <summary>
                /// Position along the whole line, 0 at its start and 1 at its end.
                /// </summary>
                public float PosInCurve
                {
                    get
                    {
                        int numSegs = line.points3D == null ? 0 : (line.isClosed ? line.points3D.Length : line.points3D.Length - 1);
                        return numSegs > 0 ? (ptIndex + k) / numSegs : 0f;
                    }
                }

                /// <summary>
                /// A crossing lying exactly on a curve point takes the mesh vertex that point is
                /// snapped to.
                /// </summary>
                public void CheckVertexSnap()
                {
                    if (line.cpPts == null || line.cpPts.Length == 0)
                    {
                        return;
                    }
                    int i = k <= 0f ? ptIndex : (k >= 1f ? ptIndex + 1 : -1);
                    if (i < 0)
                    {
                        return;
                    }
                    CubicPoint cp = line.cpPts[i % line.cpPts.Length];
                    if (cp != null && cp.obj is Vertex)
                    {
                        vertex = (Vertex)cp.obj;
                    }
                }

                /// <summary>
                /// True when the two points lie farther apart than tolerance.
                /// </summary>
                public static bool IsTwoIntersectPointsDistanceOverTolerance(IntersectPoint a, IntersectPoint b, float tolerance)
                {
                    return (a.pos - b.pos).Length() > tolerance;
                }
            }

            /// <summary>
            /// A drawn retopology line: its curve, its sample points in 3D and on screen with the
            /// per-segment direction (X, Y), 2D length (Z) and 3D length (W), screen boxes and
            /// hidden flags, and the crossings found on it.
            /// </summary>
            public partial class RetopoLine
            {
                public CharacterHolder chCurve;
                public CubicPoint[] cpPts;
                public Vector3[] points3D;
                public Vector2[] points2D;
                public Vector2[] points2DAdj;
                public bool[] points2DZ;
                public Vector4[] segDirs;
                public RectangleF[] rects;
                public bool[] segHiddens;
                public bool isClosed;
                public float length2D;
                public int index;
                public ArrayList intersectPts = new ArrayList();
                public ArrayList connectPts = new ArrayList();
                public ArrayList finalPts = new ArrayList();

                /// <summary>
                /// The 3D point at screen distance dist2D from the start of segment seg.
                /// </summary>
                public Vector3 GetIntersectPosition(int seg, float dist2D)
                {
                    return PointOnSegment(seg, dist2D, false);
                }

                /// <summary>
                /// The 3D point at distance dist3D from the start of segment seg.
                /// </summary>
                public Vector3 GetIntersectPosition3D(int seg, float dist3D)
                {
                    return PointOnSegment(seg, dist3D, true);
                }

                Vector3 PointOnSegment(int seg, float dist, bool in3D)
                {
                    int n = points3D.Length;
                    Vector3 a = points3D[seg % n];
                    if (segDirs == null || seg >= segDirs.Length)
                    {
                        return a;
                    }
                    Vector3 b = points3D[(seg + 1) % n];
                    float len = in3D ? segDirs[seg].W : segDirs[seg].Z;
                    float t = len > 0f ? Math.Max(0f, Math.Min(1f, dist / len)) : 0f;
                    return a + (b - a) * t;
                }

                /// <summary>
                /// Inserts ip keeping the crossings ordered along the line.
                /// </summary>
                public void AddIntersectPoint(IntersectPoint ip)
                {
                    // The intersection search adds from parallel workers (one line's segments at once).
                    lock (intersectPts)
                    {
                        int at = intersectPts.Count;
                        float pos = ip.PosInCurve;
                        for (int i = 0; i < intersectPts.Count; i++)
                        {
                            if (((IntersectPoint)intersectPts[i]).PosInCurve > pos)
                            {
                                at = i;
                                break;
                            }
                        }
                        intersectPts.Insert(at, ip);
                    }
                }
            }

            /// <summary>
            /// A point of a patch border: its position (refPos when set), its neighbours along the
            /// border and whether it is a corner of the patch.
            /// </summary>
            public class BorderObject
            {
                public Vertex vert;
                public ReferenceVector3 refPos;
                public ReferenceVector3 refVPosDif;
                public ArrayList adjBorderObjedts = new ArrayList();
                public bool isPatchBorderPt;
                public int numConnectedPatchBorderPt;
                public int index;
                public bool generalFlag;
                public bool generalFlag1;

                public Vector3 PointPosition
                {
                    get
                    {
                        if (refPos != null)
                        {
                            return refPos.v;
                        }
                        return vert != null ? BaseVertex.GetVertexPosition_General(vert) : Vector3.Zero;
                    }
                }

                public Vector2 PointPosition2D
                {
                    get
                    {
                        Vector3 p = PointPosition;
                        return new Vector2(p.X, p.Z);
                    }
                }
            }
        }
    }
}
