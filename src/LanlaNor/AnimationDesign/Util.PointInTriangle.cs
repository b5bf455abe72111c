using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Index of the attaching group of v that holds poly (0 when none does).
        /// </summary>
        internal static int GetAttachingGroupIndexOfPoly(BaseVertex v, BasePolygon poly)
        {
            BaseComponent c = v.component;
            int i = v.vertexIndexInArray;
            for (int g = 0; g < c.ar_VertexAttachingGroupInfos[i].numAttachingGroups; g++)
            {
                bool contains = g == 0
                    ? VertexAttachingGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[i].smoothGroup0, ref c.ar_VertexAttachingGroupInfos[i].attachingGroup0, poly)
                    : VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[i].attachingGroupsExtended[g - 1], poly);
                if (contains)
                {
                    return g;
                }
            }
            return 0;
        }

        /// <summary>
        /// Locates pos on the triangle v0 v1 v2 (world positions p0 p1 p2) of poly. False when pos
        /// lies off the triangle's plane or outside it by more than booleanSnapRange. Otherwise
        /// vertexIndex is the corner (0 to 2) pos coincides with within snapRange, or -1;
        /// cornerEdgeIndex the triangle edge (0: v0-v1, 1: v1-v2, 2: v2-v0) it lies on, or -1,
        /// with cornerEdgePosition the place along it (0 at its first corner); edgeIndex the index
        /// of that edge among poly's edges (-1 for an inner diagonal or none); txu, txv poly's
        /// texture coordinates interpolated at pos.
        /// </summary>
        static bool LocatePointInTriangle(float snapRange, Vertex v0, Vertex v1, Vertex v2, Vector3 p0, Vector3 p1, Vector3 p2, Polygon poly, float booleanSnapRange, Vector3 pos,
            out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            vertexIndex = -1;
            edgeIndex = -1;
            cornerEdgeIndex = -1;
            cornerEdgePosition = 0f;
            txu = 0f;
            txv = 0f;
            Vector3 n = Vector3.Cross(p1 - p0, p2 - p0);
            float nLen = n.Length();
            if (nLen < 1e-12f)
            {
                return false;
            }
            n /= nLen;
            if (Math.Abs(Vector3.Dot(pos - p0, n)) > booleanSnapRange)
            {
                return false;
            }
            Vector3[] p = { p0, p1, p2 };
            Vertex[] v = { v0, v1, v2 };
            for (int k = 0; k < 3; k++)
            {
                if ((pos - p[k]).Length() <= snapRange)
                {
                    vertexIndex = k;
                }
            }
            if (vertexIndex == -1)
            {
                for (int k = 0; k < 3; k++)
                {
                    float t;
                    if (My3DUtil.PointSnapsToLine(pos, p[k], p[(k + 1) % 3], snapRange, true, out t))
                    {
                        cornerEdgeIndex = k;
                        cornerEdgePosition = t;
                        BaseEdge e = BaseVertex.GetCommonEdge(v[k], v[(k + 1) % 3], poly);
                        if (e != null)
                        {
                            edgeIndex = Array.IndexOf(BasePolygon.GetEdgeArray(poly), e);
                        }
                        break;
                    }
                }
            }
            // Barycentric weights; points outside by more than the snap range do not count.
            Vector3 e0 = p1 - p0, e1 = p2 - p0, e2 = pos - p0;
            float d00 = Vector3.Dot(e0, e0), d01 = Vector3.Dot(e0, e1), d11 = Vector3.Dot(e1, e1);
            float d20 = Vector3.Dot(e2, e0), d21 = Vector3.Dot(e2, e1);
            float det = d00 * d11 - d01 * d01;
            float b = (d11 * d20 - d01 * d21) / det;
            float c = (d00 * d21 - d01 * d20) / det;
            float a = 1f - b - c;
            float size = (float)Math.Sqrt(Math.Max(d00, d11));
            float slack = size > 0f ? booleanSnapRange / size : 0f;
            if (vertexIndex == -1 && cornerEdgeIndex == -1 && (a < -slack || b < -slack || c < -slack))
            {
                return false;
            }
            Vector2 uv0 = BaseVertex.GetUVValue(v0, GetAttachingGroupIndexOfPoly(v0, poly));
            Vector2 uv1 = BaseVertex.GetUVValue(v1, GetAttachingGroupIndexOfPoly(v1, poly));
            Vector2 uv2 = BaseVertex.GetUVValue(v2, GetAttachingGroupIndexOfPoly(v2, poly));
            txu = a * uv0.X + b * uv1.X + c * uv2.X;
            txv = a * uv0.Y + b * uv1.Y + c * uv2.Y;
            return true;
        }

        /// <summary>
        /// LocatePointInTriangle with the corners' world positions given (the boolean blocks'
        /// cached ones). The two flags are not needed by the test.
        /// </summary>
        static bool GetPointInTriangleFacePosition(float snapRange, Vertex v0, Vertex v1, Vertex v2, Vector3 p0, Vector3 p1, Vector3 p2, Polygon poly, float booleanSnapRange, Vector3 pos,
            bool flagA, bool flagB, out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            return LocatePointInTriangle(snapRange, v0, v1, v2, p0, p1, p2, poly, booleanSnapRange, pos, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv);
        }

        /// <summary>
        /// LocatePointInTriangle with the corners taken at their world positions.
        /// </summary>
        static bool GetPointInTriangleFacePosition(float snapRange, Vertex v0, Vertex v1, Vertex v2, Polygon poly, float booleanSnapRange, Vector3 pos,
            out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            Matrix world = ((Component)v0.component).frame.CombinedTransformationMatrix;
            Vector3 p0 = Vector3.TransformCoordinate(v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX, world);
            Vector3 p1 = Vector3.TransformCoordinate(v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX, world);
            Vector3 p2 = Vector3.TransformCoordinate(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX, world);
            return LocatePointInTriangle(snapRange, v0, v1, v2, p0, p1, p2, poly, booleanSnapRange, pos, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv);
        }

        /// <summary>
        /// Where the line lineStart + t * lineDir, t within [tMin, tMax], crosses the triangle
        /// v0 v1 v2 (world positions p0 p1 p2) of poly, located as by LocatePointInTriangle. On a
        /// hit t and the crossing point are returned and tMax narrows to t, so later triangles
        /// only count when nearer. The two flags are not needed by the test.
        /// </summary>
        static bool GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(float snapRange, Vertex v0, Vertex v1, Vertex v2, Vector3 p0, Vector3 p1, Vector3 p2,
            Vector3 lineStart, Vector3 lineDir, Polygon poly, float booleanSnapRange, float tMin, ref float tMax, bool flagA, bool flagB,
            out float t, out Vector3 position, out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            t = 0f;
            position = Vector3.Zero;
            vertexIndex = edgeIndex = cornerEdgeIndex = -1;
            cornerEdgePosition = txu = txv = 0f;
            Vector3 n = Vector3.Cross(p1 - p0, p2 - p0);
            float denom = Vector3.Dot(n, lineDir);
            if (Math.Abs(denom) < 1e-12f)
            {
                return false;
            }
            float tHit = Vector3.Dot(n, p0 - lineStart) / denom;
            if (tHit < tMin || tHit > tMax)
            {
                return false;
            }
            Vector3 hit = lineStart + tHit * lineDir;
            // The hit lies on the plane up to float rounding, which grows with the coordinates.
            float rounding = My3DUtil.GetSnapRange(Math.Max(hit.Length(), Math.Max(p0.Length(), Math.Max(p1.Length(), p2.Length()))));
            if (!LocatePointInTriangle(snapRange, v0, v1, v2, p0, p1, p2, poly, Math.Max(booleanSnapRange, rounding), hit, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv))
            {
                return false;
            }
            t = tHit;
            position = hit;
            tMax = tHit;
            return true;
        }

        /// <summary>
        /// GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation with one more flag
        /// the test does not need.
        /// </summary>
        static bool GetProjectLineCrossTriangleFacePositionInPolygon(float snapRange, Vertex v0, Vertex v1, Vertex v2, Vector3 p0, Vector3 p1, Vector3 p2,
            Vector3 lineStart, Vector3 lineDir, bool ignoredFlag, Polygon poly, float booleanSnapRange, float tMin, ref float tMax, bool flagA, bool flagB,
            out float t, out Vector3 position, out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            return GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(snapRange, v0, v1, v2, p0, p1, p2, lineStart, lineDir, poly, booleanSnapRange, tMin, ref tMax, flagA, flagB,
                out t, out position, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv);
        }

        /// <summary>
        /// GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation with the corners
        /// taken at their world positions.
        /// </summary>
        static bool GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(float snapRange, Vertex v0, Vertex v1, Vertex v2,
            Vector3 lineStart, Vector3 lineDir, Polygon poly, float booleanSnapRange, float tMin, ref float tMax, bool flagA,
            out float t, out Vector3 position, out int vertexIndex, out int edgeIndex, out int cornerEdgeIndex, out float cornerEdgePosition, out float txu, out float txv)
        {
            Matrix world = ((Component)v0.component).frame.CombinedTransformationMatrix;
            Vector3 p0 = Vector3.TransformCoordinate(v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX, world);
            Vector3 p1 = Vector3.TransformCoordinate(v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX, world);
            Vector3 p2 = Vector3.TransformCoordinate(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX, world);
            return GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(snapRange, v0, v1, v2, p0, p1, p2, lineStart, lineDir, poly, booleanSnapRange, tMin, ref tMax, flagA, false,
                out t, out position, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv);
        }
    }
}
