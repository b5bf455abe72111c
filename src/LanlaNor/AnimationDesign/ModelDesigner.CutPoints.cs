using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Units of the cut and boolean engine: cut points, their routes and joints, and the face cut
    /// points of the boolean intersection.
    /// </summary>
    public partial class ModelDesigner
    {
        public enum SelectionOperator { replace, include, exclude, toggle, SelectoinOp_Merge, SelectoinOp_Reduce }

        /// <summary>
        /// What a cut point lies on.
        /// </summary>
        public enum CutPointTarget { vertex, edge, face, internalEdge, ON_EDGE, ON_FACE }

        /// <summary>
        /// A point of a cut line: on a vertex, on an edge at edgePosition (0 at A, 1 at B), or
        /// inside a polygon at facePoint.
        /// </summary>
        public class CutPoint
        {
            public Vertex vertex;
            public Edge edge;
            public Polygon poly;
            public float edgePosition;
            public Vector3 facePoint;
            public float facePointTxU;
            public float facePointTxV;
            public int faceIndex;
            public int faceEdgeIndex;
            public ArrayList adjCutPts = new ArrayList();
            public ArrayList cutRoutes = new ArrayList();
            /// <summary>
            /// Side of the symmetry plane the point was made for (0 none, negative values mirrored).
            /// </summary>
            public int symmetrySign;
            public bool generalFlag_XXX;
            public bool addedToCutRoute;
            public bool vertexResultedFromEdgeSplit;
            public bool isLoopCut;

            public static Vector3 GetPosition(CutPoint cp)
            {
                if (cp.vertex != null)
                {
                    return BaseVertex.GetVertexPosition_General(cp.vertex);
                }
                if (cp.edge != null)
                {
                    return BaseEdge.ComputePositionInVector(cp.edge, cp.edgePosition);
                }
                return cp.facePoint;
            }

            public Vector3 GetPosition()
            {
                return GetPosition(this);
            }

            public static Vector3 GetWorldPosition(CutPoint cp)
            {
                BaseComponent c = cp.vertex != null ? cp.vertex.component : (cp.edge != null ? cp.edge.component : (cp.poly != null ? cp.poly.component : null));
                Vector3 pos = GetPosition(cp);
                if (c != null && c.frame != null)
                {
                    return Vector3.TransformCoordinate(pos, c.frame.CombinedTransformationMatrix);
                }
                return pos;
            }

            /// <summary>
            /// The polygons touching a vertex, edge or face cut point.
            /// </summary>
            internal static ArrayList GetPolygons(BaseVertex vertex, BaseEdge edge, BasePolygon poly)
            {
                ArrayList polys = new ArrayList();
                if (vertex != null)
                {
                    polys = BaseVertex.GetAllPolysFromEdges(vertex);
                }
                else if (edge != null)
                {
                    if (BaseEdge.GetPolyA(edge) != null) polys.Add(BaseEdge.GetPolyA(edge));
                    if (BaseEdge.GetPolyB(edge) != null) polys.Add(BaseEdge.GetPolyB(edge));
                }
                else if (poly != null)
                {
                    polys.Add(poly);
                }
                return polys;
            }

            internal static ArrayList Common(ArrayList a, ArrayList b)
            {
                ArrayList common = new ArrayList();
                foreach (object p in a)
                {
                    if (b.Contains(p) && !common.Contains(p))
                    {
                        common.Add(p);
                    }
                }
                return common;
            }

            public static ArrayList GetCommonPolygonsBtw2CutPoints(CutPoint a, CutPoint b)
            {
                return Common(GetPolygons(a.vertex, a.edge, a.poly), GetPolygons(b.vertex, b.edge, b.poly));
            }
        }

        /// <summary>
        /// Cut point of the newer cut engine: up to two neighbours inline, more in the extended list.
        /// </summary>
        public class CutPoint_New
        {
            public BaseVertex vertex;
            public BaseEdge edge;
            public float edgePosition;
            public CutPoint_New adjCp0;
            public CutPoint_New adjCp1;
            public ArrayList adjCutPts_Extended;
            public int numAdjPts;
            public bool generalFlag;
            public bool generalFlag1;
            public bool addedToCutRoute;
            public bool isLoopCut;
            /// <summary>
            /// The routes through this point: the first inline, the others in the extended list.
            /// </summary>
            public CutRoute_New cutRoute0;
            public ArrayList cutRoutes_Extended;
            public int numCutRoutes;

            /// <summary>
            /// Adds cp as a neighbour unless it is one already.
            /// </summary>
            public void SetAdjCutPoint(CutPoint_New cp)
            {
                if (cp == null || cp == this || adjCp0 == cp || adjCp1 == cp || (adjCutPts_Extended != null && adjCutPts_Extended.Contains(cp)))
                {
                    return;
                }
                if (numAdjPts == 0)
                {
                    adjCp0 = cp;
                }
                else if (numAdjPts == 1)
                {
                    adjCp1 = cp;
                }
                else
                {
                    if (adjCutPts_Extended == null)
                    {
                        adjCutPts_Extended = new ArrayList();
                    }
                    adjCutPts_Extended.Add(cp);
                }
                numAdjPts++;
            }

            public static Vector3 GetPosition(CutPoint_New cp)
            {
                if (cp.vertex != null)
                {
                    return BaseVertex.GetVertexPosition_General(cp.vertex);
                }
                return BaseEdge.ComputePositionInVector(cp.edge, cp.edgePosition);
            }

            public static ArrayList GetCommonPolygonsBtw2CutPoints(CutPoint_New a, CutPoint_New b)
            {
                return CutPoint.Common(CutPoint.GetPolygons(a.vertex, a.edge, null), CutPoint.GetPolygons(b.vertex, b.edge, null));
            }
        }

        /// <summary>
        /// A chain of cut points (ModelDesigner.CutPoint) with the edges it cut and made.
        /// </summary>
        public class CutRoute
        {
            public ArrayList cutPoints = new ArrayList();
            public ArrayList totalEdges = new ArrayList();
            public ArrayList newEdges = new ArrayList();
            public ArrayList passThrouEdges = new ArrayList();
            public ArrayList endVertices = new ArrayList();
            public CutJoint cutJointA;
            public CutJoint cutJointB;
            public bool closed;
            public bool generalFlag;
            public bool splited;
            public bool carved;
        }

        public class CutRoute_New
        {
            public ArrayList cutPoints = new ArrayList();
            public CutJoint_New cutJointA;
            public CutJoint_New cutJointB;
            public bool closed;
        }

        /// <summary>
        /// A cut point where several routes meet.
        /// </summary>
        public class CutJoint
        {
            public CutPoint cutPoint;
            public ArrayList jointGroups = new ArrayList();
            public bool flag;
        }

        public class CutJoint_New
        {
            public CutPoint_New cutPoint;
            public bool flag;
            public bool flag1;
        }

        /// <summary>
        /// The vertex a cut split and the two edges on either side of it.
        /// </summary>
        public class CutPointSplitInfo
        {
            public Vertex vert;
            public Edge edgeA;
            public Edge edgeB;

            public CutPointSplitInfo(Vertex vert, Edge edgeA, Edge edgeB)
            {
                this.vert = vert;
                this.edgeA = edgeA;
                this.edgeB = edgeB;
            }
        }

        /// <summary>
        /// The cut points lying on one polygon and the faces (triangles) the cut crosses.
        /// </summary>
        public class PolygonCut
        {
            public Polygon poly;
            public ArrayList cutPoints = new ArrayList();
            public ArrayList acrossFaces = new ArrayList();
            public bool isLoopCut;

            public PolygonCut(Polygon poly)
            {
                this.poly = poly;
            }

            public static void AddCutPoint(PolygonCut pc, CutPoint cp)
            {
                if (!pc.cutPoints.Contains(cp))
                {
                    pc.cutPoints.Add(cp);
                }
            }
        }

        /// <summary>
        /// Polygons of one object cut out by boolean routes, on one side of the other object.
        /// </summary>
        public class BooleanPolygonGroup
        {
            public ArrayList polys = new ArrayList();
            public bool isOuter;
            public bool isValid;
        }

        /// <summary>
        /// Orders cut points on one edge by their position from vertex A.
        /// </summary>
        public class CutPointEdgeSortByPosClass : IComparer
        {
            public int Compare(object left, object right)
            {
                return ((CutPoint)left).edgePosition.CompareTo(((CutPoint)right).edgePosition);
            }
        }

        /// <summary>
        /// Orders face cut point holders by convexTestVal, best (smallest) first.
        /// </summary>
        public class AdjFaceCutPointHolderSortByConvexTestValClass : IComparer
        {
            public int Compare(object left, object right)
            {
                return ((FaceCutPointHolder)left).convexTestVal.CompareTo(((FaceCutPointHolder)right).convexTestVal);
            }
        }

        public class PolygonCutPointInfo
        {
            public Polygon poly;
            public ArrayList cutPoints = new ArrayList();
        }

        /// <summary>
        /// Where the surface of one boolean object is cut by an edge or face of the other. Position
        /// is on vertex, on edge at edgePosition, or at facePoint (local to the face's component).
        /// </summary>
        public class FaceCutPoint
        {
            public FaceEdge edge;
            public Face face;
            public Vertex vertex;
            public float edgePosition;
            public float edgeDist;
            public Vector3 facePoint;
            public float facePointTxU;
            public float facePointTxV;
            public CutPointTarget cutPointTarget;
            public CutPointTarget cutPointTargetOnBooleanObject;
            /// <summary>
            /// The matching cut point on the other object.
            /// </summary>
            public FaceCutPoint cutPtOnBooleanObject;
            public FaceCutPointHolder cph;
            public SubobjectMiscInfo subobjectMiscInfo;
            public ArrayList adjCutPts = new ArrayList();
            public bool adjCutPointsSet;
            public bool generalFlag;

            public FaceCutPoint(FaceEdge edge, Face face)
            {
                // edge and face only name the pair being tested: the caller sets the one field
                // (vertex, edge or face) the point lies on.
            }

            public FaceCutPoint(FaceEdge edge, Face face, CutPointTarget cutPointTarget, CutPointTarget cutPointTargetOnBooleanObject)
                : this(edge, face)
            {
                this.cutPointTarget = cutPointTarget;
                this.cutPointTargetOnBooleanObject = cutPointTargetOnBooleanObject;
            }

            public static Vector3 GetPosition(FaceCutPoint cp)
            {
                if (cp.vertex != null)
                {
                    return BaseVertex.GetVertexPosition_General(cp.vertex);
                }
                if (cp.edge != null && cp.edge.vertA != null && cp.edge.vertB != null)
                {
                    return (1f - cp.edgePosition) * BaseVertex.GetVertexPosition_General(cp.edge.vertA) + cp.edgePosition * BaseVertex.GetVertexPosition_General(cp.edge.vertB);
                }
                return cp.facePoint;
            }

            public static BaseComponent GetComponent(FaceCutPoint cp)
            {
                if (cp.vertex != null) return cp.vertex.component;
                if (cp.edge != null && cp.edge.vertA != null) return cp.edge.vertA.component;
                if (cp.face != null && cp.face.poly != null) return cp.face.poly.component;
                return null;
            }

            public static Vector3 GetWorldPosition(FaceCutPoint cp)
            {
                BaseComponent c = GetComponent(cp);
                Vector3 pos = GetPosition(cp);
                if (c != null && c.frame != null)
                {
                    return Vector3.TransformCoordinate(pos, c.frame.CombinedTransformationMatrix);
                }
                return pos;
            }
        }

        /// <summary>
        /// Collects the face cut points at one place and links them into the cut graph on the
        /// unfolded polygon plane (vPosUnfold, with X and Z as plane axes).
        /// </summary>
        public class FaceCutPointHolder
        {
            public ArrayList faceCutPoints = new ArrayList();
            public Vertex vertex;
            public FaceEdge edge;
            public Face face;
            public SubobjectMiscInfo subobjectMiscInfo;
            public ReferenceVector3 vPos_XXX;
            public Vector3 vPosUnfold;
            public ArrayList adjCutPointHolders = new ArrayList();
            public ArrayList adjCutPointHoldersSave;
            public FaceCutPointHolder cutPtHolderOnBooleanObject;
            public FaceCutPointHolder preferedConvexLink;
            public float convexTestVal;
            public float adjSortAngle;
            public Vertex resultVertex;
            public Vertex representingVertex;
            public ArrayList resultEdges = new ArrayList();
            public int groupIndex;
            public int index;
            public bool linked;
            public bool generalFlag;
            public bool generalFlag1;
            public bool generalFlag2;

            public FaceCutPointHolder()
            {
            }

            public FaceCutPointHolder(FaceCutPoint fcp)
            {
                this.faceCutPoints.Add(fcp);
                this.vertex = fcp.vertex;
                this.edge = fcp.edge;
                this.face = fcp.face;
                this.subobjectMiscInfo = fcp.subobjectMiscInfo;
                fcp.cph = this;
            }

            /// <summary>
            /// Not on a vertex or an original mesh edge: inside a face or on an internal face edge.
            /// </summary>
            public bool IsInternalCutPoint
            {
                get { return face != null || (edge != null && edge.edge == null); }
            }

            public Vector3 Position
            {
                get
                {
                    if (vPos_XXX != null)
                    {
                        return vPos_XXX.v;
                    }
                    return faceCutPoints.Count > 0 ? FaceCutPoint.GetPosition((FaceCutPoint)faceCutPoints[0]) : Vector3.Zero;
                }
            }

            public Vector3 PositionWorld
            {
                get
                {
                    BaseComponent c = faceCutPoints.Count > 0 ? FaceCutPoint.GetComponent((FaceCutPoint)faceCutPoints[0]) : null;
                    if (c != null && c.frame != null)
                    {
                        return Vector3.TransformCoordinate(Position, c.frame.CombinedTransformationMatrix);
                    }
                    return Position;
                }
            }

            /// <summary>
            /// True when the holder lies on polygon p (its face, one side of its edge, or a corner).
            /// </summary>
            public static bool IsOnPolygon(FaceCutPointHolder h, Polygon p)
            {
                if (h.face != null)
                {
                    return h.face.poly == p;
                }
                if (h.edge != null)
                {
                    return (h.edge.faceA != null && h.edge.faceA.poly == p) || (h.edge.faceB != null && h.edge.faceB.poly == p);
                }
                if (h.vertex != null)
                {
                    return BaseVertex.Contains(h.vertex, BasePolygon.GetVertexArray(p));
                }
                return false;
            }

            public static ArrayList GetAdjFaceCutPointHolders(FaceCutPointHolder fcph, Polygon p)
            {
                ArrayList adjs = new ArrayList();
                foreach (FaceCutPointHolder adj in fcph.adjCutPointHolders)
                {
                    if (IsOnPolygon(adj, p))
                    {
                        adjs.Add(adj);
                    }
                }
                return adjs;
            }

            /// <summary>
            /// Orders the neighbours by their angle around this holder on the unfolded plane and
            /// stores each angle in adjSortAngle.
            /// </summary>
            public void SortAdjFaceCutPointHolders(Polygon p)
            {
                FaceCutPointHolder[] adjs = (FaceCutPointHolder[])adjCutPointHolders.ToArray(typeof(FaceCutPointHolder));
                float[] keys = new float[adjs.Length];
                for (int i = 0; i < adjs.Length; i++)
                {
                    Vector3 d = adjs[i].vPosUnfold - this.vPosUnfold;
                    float angle = (float)Math.Atan2(d.Z, d.X);
                    if (angle < 0f)
                    {
                        angle += (float)(2 * Math.PI);
                    }
                    adjs[i].adjSortAngle = angle;
                    keys[i] = angle;
                }
                Array.Sort(keys, adjs);
                adjCutPointHolders = new ArrayList(adjs);
            }

            /// <summary>
            /// True when a link from a to b on polygon p would run along a link a already has.
            /// </summary>
            public static bool HasParallelConflict(FaceCutPointHolder a, FaceCutPointHolder b, Polygon p)
            {
                Vector3 dir = b.vPosUnfold - a.vPosUnfold;
                if (dir.Length() < 1e-6f)
                {
                    return false;
                }
                dir.Normalize();
                foreach (FaceCutPointHolder c in GetAdjFaceCutPointHolders(a, p))
                {
                    if (c == b)
                    {
                        continue;
                    }
                    Vector3 d = c.vPosUnfold - a.vPosUnfold;
                    if (d.Length() < 1e-6f)
                    {
                        continue;
                    }
                    d.Normalize();
                    if (Vector3.Dot(d, dir) > 0.9999f)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
