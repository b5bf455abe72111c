using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// For an open edge, the other open edge at v that carries the border on past v: the one
        /// sharing no polygon with edge. Null when edge is not open, at a corner (the other open
        /// edge shares edge's polygon) or when the border branches at v.
        /// </summary>
        public static Edge GetHalfCrossOppositeEge_OpenedEdge(BaseEdge edge, BaseVertex v)
        {
            if (edge == null || v == null)
            {
                return null;
            }
            BasePolygon pA = BaseEdge.GetPolyA(edge), pB = BaseEdge.GetPolyB(edge);
            if (pA != null && pB != null)
            {
                return null;
            }
            BasePolygon p = pA ?? pB;
            BaseEdge found = null;
            foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
            {
                if (e == edge)
                {
                    continue;
                }
                BasePolygon qA = BaseEdge.GetPolyA(e), qB = BaseEdge.GetPolyB(e);
                if ((qA != null && qB != null) || (p != null && (qA == p || qB == p)))
                {
                    continue;
                }
                if (found != null)
                {
                    return null;
                }
                found = e;
            }
            return (Edge)found;
        }

        /// <summary>
        /// Catmull-Rom tangents for the middle segment B-C of the loop A-B-C-D: neg is the
        /// tangent at B running towards C, pos the tangent at C running back towards B.
        /// </summary>
        public static void ComputeLoopRelaxTangent_4(Vector3 posA, Vector3 posB, Vector3 posC, Vector3 posD, out Vector3 neg, out Vector3 pos)
        {
            neg = 0.5f * (posC - posA);
            pos = 0.5f * (posB - posD);
        }

        /// <summary>
        /// Tangents for the segment B-C of the three points A-B-C, C being an open end: pos is the
        /// Catmull-Rom tangent at B (towards C), neg the natural end tangent at C pointing back
        /// towards B.
        /// </summary>
        public static void ComputeLoopRelaxTangent_3(Vector3 posA, Vector3 posB, Vector3 posC, out Vector3 pos, out Vector3 neg)
        {
            pos = 0.5f * (posC - posA);
            neg = 2f * (posB - posC) + pos;
        }

        /// <summary>
        /// Component vertex index of corner slot of poly (vertex0..3, then vertexsExtended).
        /// </summary>
        static int GetPolyCornerVertexIndex(BaseComponent c, int polyIndex, int slot)
        {
            switch (slot)
            {
                case 0: return c.ar_PolyVertexInfos[polyIndex].vertex0;
                case 1: return c.ar_PolyVertexInfos[polyIndex].vertex1;
                case 2: return c.ar_PolyVertexInfos[polyIndex].vertex2;
                case 3: return c.ar_PolyVertexInfos[polyIndex].vertex3;
                default: return c.ar_PolyVertexInfos[polyIndex].vertexsExtended[slot - 4];
            }
        }

        /// <summary>
        /// The three component vertex indices of triangle f of a polygon: its triFaces when
        /// present, else the fan from corner vertexOffset.
        /// </summary>
        internal static void GetPolyTriangle(BaseComponent c, int polyIndex, int f, out int i0, out int i1, out int i2)
        {
            int n = c.ar_PolyVertexInfos[polyIndex].numVertexs_XXX;
            TriFace[] tris = c.ar_PolyVertexInfos[polyIndex].triFaces;
            if (tris != null)
            {
                i0 = GetPolyCornerVertexIndex(c, polyIndex, tris[f].pt0);
                i1 = GetPolyCornerVertexIndex(c, polyIndex, tris[f].pt1);
                i2 = GetPolyCornerVertexIndex(c, polyIndex, tris[f].pt2);
                return;
            }
            int offset = c.ar_PolyVertexInfos[polyIndex].vertexOffset;
            i0 = GetPolyCornerVertexIndex(c, polyIndex, offset % n);
            i1 = GetPolyCornerVertexIndex(c, polyIndex, (f + 1 + offset) % n);
            i2 = GetPolyCornerVertexIndex(c, polyIndex, (f + 2 + offset) % n);
        }

        public static bool GetPolygonRayIntersectInfo(BaseComponent c, BasePolygon poly, float snapRangeScale, bool screenRay, float x, float y, bool cullBackFaces,
            Vector3 rayPt, Vector3 rayDir, ref float minDistance, out int faceIndex, out int faceEdgeIndex, out float baryV, out float baryW, out Vector3 intersectPoint)
        {
            return GetPolygonRayIntersectInfo(c, poly, snapRangeScale, screenRay, false, x, y, cullBackFaces, rayPt, rayDir, true, ref minDistance, out faceIndex, out faceEdgeIndex, out baryV, out baryW, out intersectPoint);
        }

        public static bool GetPolygonRayIntersectInfo(BaseComponent c, BasePolygon poly, float snapRangeScale, bool screenRay, bool bothDirections, float x, float y, bool cullBackFaces,
            Vector3 rayPt, Vector3 rayDir, ref float minDistance, out int faceIndex, out int faceEdgeIndex, out float baryV, out float baryW, out Vector3 intersectPoint)
        {
            return GetPolygonRayIntersectInfo(c, poly, snapRangeScale, screenRay, bothDirections, x, y, cullBackFaces, rayPt, rayDir, true, ref minDistance, out faceIndex, out faceEdgeIndex, out baryV, out baryW, out intersectPoint);
        }

        /// <summary>
        /// Intersects the ray rayPt + t * rayDir with the triangles of poly. With screenRay the ray
        /// is in world space (the cursor's ray) and is first taken into the component's local
        /// space by the inverse of its frame's combined matrix; without, it is local already. A
        /// hit counts when t is not negative (any t with bothDirections) and, with nearerOnly,
        /// when |t| is below minDistance, which then takes it. Hits within the component's snap
        /// range (times snapRangeScale) outside a triangle still count. Outputs the triangle
        /// index in the polygon, the triangle edge nearest the hit (0: corners 0-1, 1: 1-2, 2:
        /// 2-0), the barycentric weights of corners 1 and 2 and the hit point, in local space.
        /// The screen position (x, y) only documents where the ray came from.
        /// </summary>
        public static bool GetPolygonRayIntersectInfo(BaseComponent c, BasePolygon poly, float snapRangeScale, bool screenRay, bool bothDirections, float x, float y, bool cullBackFaces,
            Vector3 rayPt, Vector3 rayDir, bool nearerOnly, ref float minDistance, out int faceIndex, out int faceEdgeIndex, out float baryV, out float baryW, out Vector3 intersectPoint)
        {
            faceIndex = -1;
            faceEdgeIndex = -1;
            baryV = 0f;
            baryW = 0f;
            intersectPoint = Vector3.Zero;
            if (c == null || poly == null || poly.polyIndexInArray < 0)
            {
                return false;
            }
            if (screenRay)
            {
                Matrix toLocal = Matrix.Invert(c.frame.CombinedTransformationMatrix);
                rayPt = Vector3.TransformCoordinate(rayPt, toLocal);
                rayDir = Vector3.TransformNormal(rayDir, toLocal);
            }
            int polyIndex = poly.polyIndexInArray;
            int numFaces = c.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2;
            float tolerance = My3DUtil.GetSnapRange(c.boundingRadius) * snapRangeScale;
            bool found = false;
            for (int f = 0; f < numFaces; f++)
            {
                int i0, i1, i2;
                GetPolyTriangle(c, polyIndex, f, out i0, out i1, out i2);
                Vector3 p0 = c.ar_VertexGeometryInfos[i0].vPos_XXX;
                Vector3 p1 = c.ar_VertexGeometryInfos[i1].vPos_XXX;
                Vector3 p2 = c.ar_VertexGeometryInfos[i2].vPos_XXX;
                Vector3 e1 = p1 - p0;
                Vector3 e2 = p2 - p0;
                Vector3 normal = Vector3.Cross(e1, e2);
                float denom = Vector3.Dot(normal, rayDir);
                if (Math.Abs(denom) < 1e-12f || (cullBackFaces && denom > 0f))
                {
                    continue;
                }
                float t = Vector3.Dot(normal, p0 - rayPt) / denom;
                if (!bothDirections && t < 0f)
                {
                    continue;
                }
                if (nearerOnly && Math.Abs(t) >= minDistance)
                {
                    continue;
                }
                Vector3 hit = rayPt + t * rayDir;
                // Barycentric weights of the hit in the triangle.
                Vector3 vp = hit - p0;
                float d00 = Vector3.Dot(e1, e1), d01 = Vector3.Dot(e1, e2), d11 = Vector3.Dot(e2, e2);
                float d20 = Vector3.Dot(vp, e1), d21 = Vector3.Dot(vp, e2);
                float det = d00 * d11 - d01 * d01;
                if (Math.Abs(det) < 1e-20f)
                {
                    continue;
                }
                float v = (d11 * d20 - d01 * d21) / det;
                float w = (d00 * d21 - d01 * d20) / det;
                float u = 1f - v - w;
                float size = (float)Math.Sqrt(Math.Max(d00, Math.Max(d11, Vector3.Dot(p2 - p1, p2 - p1))));
                float slack = size > 0f ? tolerance / size : 0f;
                if (u < -slack || v < -slack || w < -slack)
                {
                    continue;
                }
                found = true;
                minDistance = Math.Abs(t);
                faceIndex = f;
                // The edge opposite the smallest weight is the one nearest the hit.
                faceEdgeIndex = (w <= u && w <= v) ? 0 : (u <= v ? 1 : 2);
                baryV = v;
                baryW = w;
                intersectPoint = hit;
            }
            return found;
        }
    }
}
