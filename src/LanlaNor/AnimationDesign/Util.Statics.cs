using System;
using System.Collections;
using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Set once the embree scene for vertices, edges or polygons has been committed, so
        /// picking may use it.
        /// </summary>
        public static bool embreeSceneCommited_Vertex, embreeSceneCommited_Edge, embreeSceneCommited_Poly;

        /// <summary>
        /// The face edges FindCutsForObjectB tests, and the index ranges it splits them into.
        /// </summary>
        public static ArrayList es = new ArrayList();
        public static System.Collections.Concurrent.OrderablePartitioner<Tuple<int, int>> esPartitioner;

        /// <summary>
        /// Last text layout placement recorded by CreateTextOp (matrix, scale and minimum corner).
        /// </summary>
        public static ReferenceMatrix refMatTest;
        public static float scaleTest, minXTest, minYTest;

        /// <summary>
        /// Largest magnitude a vertex coordinate may take; positions are clamped per axis to
        /// ±maxPosValue so degenerate transforms cannot write huge or infinite values.
        /// </summary>
        public static float maxPosValue = 100000f;

        /// <summary>
        /// Angle (radians) within which two directions count as aligned; the same tolerance as
        /// My3DUtil.snapRangeAngleRadian.
        /// </summary>
        public static float snapRangeAngle = My3DUtil.snapRangeAngleRadian;

        /// <summary>
        /// Non-finite coordinates become 0 and each axis is clamped to ±maxPosValue.
        /// </summary>
        public static Vector3 ConfinePositionValue(Vector3 vPos)
        {
            if (float.IsInfinity(vPos.X) || float.IsNaN(vPos.X)) vPos.X = 0;
            if (float.IsInfinity(vPos.Y) || float.IsNaN(vPos.Y)) vPos.Y = 0;
            if (float.IsInfinity(vPos.Z) || float.IsNaN(vPos.Z)) vPos.Z = 0;
            if (Math.Abs(vPos.X) > maxPosValue) vPos.X = Math.Sign(vPos.X) * maxPosValue;
            if (Math.Abs(vPos.Y) > maxPosValue) vPos.Y = Math.Sign(vPos.Y) * maxPosValue;
            if (Math.Abs(vPos.Z) > maxPosValue) vPos.Z = Math.Sign(vPos.Z) * maxPosValue;
            return vPos;
        }

        /// <summary>
        /// Returns vPos reflected across the component's symmetry plane (axis 0 = X, 1 = Y, else Z).
        /// </summary>
        static Vector3 MirrorAcrossSymmetryAxis(BaseComponent c, Vector3 vPos)
        {
            switch (c.symmetryAxis)
            {
                case 0: vPos.X = -vPos.X; break;
                case 1: vPos.Y = -vPos.Y; break;
                default: vPos.Z = -vPos.Z; break;
            }
            return vPos;
        }

        /// <summary>
        /// Mirrors vPos, the position of v, onto v's symmetry partner across the component's
        /// symmetry axis. A vertex on the symmetry centre is kept on the plane instead. Nothing
        /// happens without an axis or for a vertex without symmetry information.
        /// </summary>
        public static void UpdateSymmetricalVertexPosition(BaseVertex v, Vector3 vPos)
        {
            if (v == null || v.isIsolated || v.component == null || v.component.symmetryAxis < 0)
            {
                return;
            }
            VertexSymmetryInfo info = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray];
            if (info.symmetryNone)
            {
                return;
            }
            if (info.symmetryCenter)
            {
                switch (v.component.symmetryAxis)
                {
                    case 0: vPos.X = 0f; break;
                    case 1: vPos.Y = 0f; break;
                    default: vPos.Z = 0f; break;
                }
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = vPos;
                return;
            }
            BaseVertex symV = BaseVertex.GetSymmetricalVertex(v);
            if (symV != null)
            {
                symV.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX = MirrorAcrossSymmetryAxis(v.component, vPos);
            }
        }

        /// <summary>
        /// Local symmetry: writes vPos, the position of v, mirrored across the component's
        /// symmetry axis onto the given partner symV.
        /// </summary>
        public static void UpdateSymmetricalVertexPosition(BaseVertex v, BaseVertex symV, Vector3 vPos)
        {
            if (v == null || symV == null || symV.isIsolated || v.component == null || v.component.symmetryAxis < 0)
            {
                return;
            }
            symV.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX = MirrorAcrossSymmetryAxis(v.component, vPos);
        }

        /// <summary>
        /// Turns the recorded custom normals of v by m into its record's transformedNormals, which
        /// the mesh update then uses in place of the recorded per-group normals. Vertices without
        /// customized normals or without a record are left alone.
        /// </summary>
        public static void TransformVertexNormals(BaseVertex v, Matrix m)
        {
            VertexSmoothGroupInfoRecord r = v.vertexSmoothGroupInfoRecord;
            if (!v.normalCustomized || r == null)
            {
                return;
            }
            int n = r.vertexSmoothGroupInfo.numSmoothGroups;
            if (r.transformedNormals == null || r.transformedNormals.Length != n)
            {
                r.transformedNormals = new Vector3[n];
            }
            for (int i = 0; i < n; i++)
            {
                Vector3 normal = (i == 0) ? r.vertexSmoothGroupInfo.smoothGroup0.normal : r.vertexSmoothGroupInfo.smoothGroupsExtended[i - 1].normal;
                r.transformedNormals[i] = Vector3.Normalize(Vector3.TransformNormal(normal, m));
            }
        }

        public static Vertex GetSymmetricalVertex(BaseVertex v)
        {
            return (Vertex)BaseVertex.GetSymmetricalVertex(v);
        }

        public static Edge GetSymmetricalEdge(BaseEdge e)
        {
            return (Edge)BaseEdge.GetSymmetricalEdge(e);
        }

        public static Polygon GetSymmetricalPolygon(BasePolygon p)
        {
            return (Polygon)BasePolygon.GetSymmetricalPolygon(p);
        }

        public static BaseEdge[] GetEdgeArray(BaseVertex v)
        {
            return BaseVertex.GetEdgeArray(v);
        }

        public static float GetAngleBetweenTwoVectors(Vector3 a, Vector3 b, Vector3 axis)
        {
            return My3DUtil.GetAngleBetweenTwoVectors(a, b, axis);
        }

        /// <summary>
        /// True when poly's vertex loop runs from vertB straight to vertA, i.e. against the A-to-B
        /// order. False when it runs A to B or when the two are not neighbours in poly.
        /// </summary>
        public static bool IsVertexOrderInversedInPoly(BaseVertex vertA, BaseVertex vertB, BasePolygon poly)
        {
            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            int n = verts.Length;
            for (int i = 0; i < n; i++)
            {
                if (verts[i] == vertB)
                {
                    return verts[(i + 1) % n] == vertA;
                }
            }
            return false;
        }

        /// <summary>
        /// True when vertA is followed directly by vertB in poly's vertex loop.
        /// </summary>
        static bool IsVertexOrderForwardInPoly(BaseVertex vertA, BaseVertex vertB, BasePolygon poly)
        {
            return IsVertexOrderInversedInPoly(vertB, vertA, poly);
        }

        /// <summary>
        /// Two polygons sharing the edge vA-vB face the same way when their loops run that edge in
        /// opposite directions. Returns true when both run it the same way, i.e. one is flipped.
        /// </summary>
        public static bool Is2PolysFlipped(BasePolygon polyA, BasePolygon polyB, BaseVertex vA, BaseVertex vB)
        {
            return (IsVertexOrderForwardInPoly(vA, vB, polyA) && IsVertexOrderForwardInPoly(vA, vB, polyB))
                || (IsVertexOrderInversedInPoly(vA, vB, polyA) && IsVertexOrderInversedInPoly(vA, vB, polyB));
        }

        /// <summary>
        /// The edge of quad poly across from edge, sharing no vertex with it. Null when poly is not
        /// a quad or does not hold edge.
        /// </summary>
        public static Edge GetQuadPolygonCrossOppositeEge(BaseEdge edge, BasePolygon poly)
        {
            if (edge == null || poly == null)
            {
                return null;
            }
            BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
            if (edges.Length != 4 || Array.IndexOf(edges, edge) < 0)
            {
                return null;
            }
            BaseVertex a = BaseEdge.GetVertA(edge), b = BaseEdge.GetVertB(edge);
            foreach (BaseEdge e in edges)
            {
                if (e != edge && BaseEdge.GetVertA(e) != a && BaseEdge.GetVertA(e) != b && BaseEdge.GetVertB(e) != a && BaseEdge.GetVertB(e) != b)
                {
                    return (Edge)e;
                }
            }
            return null;
        }

        /// <summary>
        /// At a four-edge vertex v (an end of edge), the edge through v that continues the loop of
        /// edge: the one sharing no polygon with edge. Null for another edge count or when no
        /// single such edge exists.
        /// </summary>
        public static Edge GetCrossOppositeEge(BaseEdge edge, BaseVertex v)
        {
            if (edge == null || v == null)
            {
                return null;
            }
            BaseEdge[] edges = BaseVertex.GetEdgeArray(v);
            if (edges.Length != 4)
            {
                return null;
            }
            BasePolygon pA = BaseEdge.GetPolyA(edge), pB = BaseEdge.GetPolyB(edge);
            BaseEdge found = null;
            foreach (BaseEdge e in edges)
            {
                if (e == edge)
                {
                    continue;
                }
                BasePolygon qA = BaseEdge.GetPolyA(e), qB = BaseEdge.GetPolyB(e);
                bool sharesPoly = (pA != null && (qA == pA || qB == pA)) || (pB != null && (qA == pB || qB == pB));
                if (!sharesPoly)
                {
                    if (found != null)
                    {
                        return null;
                    }
                    found = e;
                }
            }
            return (Edge)found;
        }

        public static Edge GetOppositeEge(BaseEdge edge, BaseVertex v)
        {
            return GetCrossOppositeEge(edge, v);
        }

        /// <summary>
        /// Splits [0, count) into at most maxRanges contiguous [start, end) ranges of at least
        /// minRangeSize elements each, for Parallel.ForEach; an empty array for count 0.
        /// </summary>
        public static Tuple<int, int>[] GenerateRanges(int count, int minRangeSize, int maxRanges)
        {
            if (count <= 0)
            {
                return new Tuple<int, int>[0];
            }
            int numRanges = Math.Max(1, Math.Min(maxRanges, count / Math.Max(1, minRangeSize)));
            Tuple<int, int>[] ranges = new Tuple<int, int>[numRanges];
            int start = 0;
            for (int i = 0; i < numRanges; i++)
            {
                int end = (int)((long)count * (i + 1) / numRanges);
                ranges[i] = new Tuple<int, int>(start, end);
                start = end;
            }
            return ranges;
        }

        static BasePolygon[] GetSmoothGroupPolys(BaseVertex v, int group)
        {
            if (group == 0)
            {
                return VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0);
            }
            return VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[group - 1]);
        }

        /// <summary>
        /// Copies the transformed custom normals of v, mirrored across the symmetry axis, onto its
        /// symmetry partner. Each partner smooth group takes the normal of the group of v whose
        /// polygons mirror onto it (the pairing SetSmoothingGroupOnSymmetryVertex builds). Centre
        /// vertices, and vertices without transformed normals or without a customized partner, are
        /// left alone.
        /// </summary>
        public static void UpdateSymmetricalVertexTransformedNormal(BaseVertex v)
        {
            if (v == null || v.isIsolated || v.component.symmetryAxis < 0 || v.vertexSmoothGroupInfoRecord == null || v.vertexSmoothGroupInfoRecord.transformedNormals == null)
            {
                return;
            }
            BaseVertex symV = BaseVertex.GetSymmetricalVertex(v);
            if (symV == null || !symV.normalCustomized || symV.vertexSmoothGroupInfoRecord == null)
            {
                return;
            }
            Vector3[] srcNormals = v.vertexSmoothGroupInfoRecord.transformedNormals;
            int numSrc = Math.Min(srcNormals.Length, v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups);
            int numDest = symV.component.ar_VertexSmoothGroupInfos[symV.vertexIndexInArray].numSmoothGroups;
            VertexSmoothGroupInfoRecord r = symV.vertexSmoothGroupInfoRecord;
            if (r.vertexSmoothGroupInfo.numSmoothGroups != numDest)
            {
                return;
            }
            Vector3[] destNormals = new Vector3[numDest];
            for (int j = 0; j < numDest; j++)
            {
                destNormals[j] = (j == 0) ? r.vertexSmoothGroupInfo.smoothGroup0.normal : r.vertexSmoothGroupInfo.smoothGroupsExtended[j - 1].normal;
                if (r.transformedNormals != null && j < r.transformedNormals.Length)
                {
                    destNormals[j] = r.transformedNormals[j];
                }
                BasePolygon[] destPolys = GetSmoothGroupPolys(symV, j);
                for (int i = 0; i < numSrc; i++)
                {
                    bool matched = false;
                    foreach (BasePolygon p in GetSmoothGroupPolys(v, i))
                    {
                        BasePolygon mirrored = BasePolygon.GetSymmetricalPolygon(p) ?? p;
                        if (Array.IndexOf(destPolys, mirrored) >= 0)
                        {
                            matched = true;
                            break;
                        }
                    }
                    if (matched)
                    {
                        destNormals[j] = MirrorAcrossSymmetryAxis(v.component, srcNormals[i]);
                        break;
                    }
                }
            }
            r.transformedNormals = destNormals;
        }
    }
}
