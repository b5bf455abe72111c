using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Hit details of a ray (not a screen ray) on polygon polyIndex of component c, for a hit
        /// already found on its triangle triIndex (e.g. by Embree). rayPt / rayDir are in world
        /// space, or in component space with directMath. With asTri only that triangle is tested.
        /// A polygon outside planeList (when given) yields nothing. Outputs the triangle and its
        /// edge nearest the hit, the barycentric weights (W of corner 0, U and V of corners 1 and
        /// 2), the component-space hit, the triangle corner with the largest weight (vertex index
        /// in the component and in the polygon; excluded vertices skipped) and the polygon edge
        /// under the nearest triangle edge (-1 when it is an inner diagonal).
        /// </summary>
        public static void GetPolygonRayIntersectInfo_NotScreenRay(Component c, int polyIndex, int triIndex, bool asTri, Vector3 rayPt, Vector3 rayDir, bool directMath,
            ArrayList planeList, bool[] verticesExcluded, out int vertexIndex, out int faceIndex, out int faceEdgeIndex, out int edgeIndex, out int polyVertexIndex,
            out float baryW, out float baryU, out float baryV, out Vector3 intersectPoint, out Polygon poly)
        {
            vertexIndex = faceIndex = faceEdgeIndex = edgeIndex = polyVertexIndex = -1;
            baryW = baryU = baryV = 0f;
            intersectPoint = Vector3.Zero;
            poly = (Polygon)c.ar_Polys[polyIndex];
            if (planeList != null && !planeList.Contains(poly))
            {
                poly = null;
                return;
            }
            if (!directMath)
            {
                Matrix inv = Matrix.Invert(c.frame.CombinedTransformationMatrix);
                rayPt = Vector3.TransformCoordinate(rayPt, inv);
                rayDir = Vector3.TransformNormal(rayDir, inv);
            }
            float minDistance = float.MaxValue;
            bool found = GetPolygonRayIntersectInfo(c, poly, 1f, false, true, 0f, 0f, false, rayPt, rayDir, false, ref minDistance,
                out faceIndex, out faceEdgeIndex, out baryU, out baryV, out intersectPoint);
            if (!found || (asTri && faceIndex != triIndex))
            {
                // Plane hit of the given triangle, weights unclamped.
                faceIndex = triIndex;
                int j0, j1, j2;
                GetPolyTriangle(c, polyIndex, triIndex, out j0, out j1, out j2);
                Vector3 q0 = c.ar_VertexGeometryInfos[j0].vPos_XXX, e1 = c.ar_VertexGeometryInfos[j1].vPos_XXX - q0, e2 = c.ar_VertexGeometryInfos[j2].vPos_XXX - q0;
                Vector3 n = Vector3.Cross(e1, e2);
                float denom = Vector3.Dot(n, rayDir);
                float t = Math.Abs(denom) > 1e-12f ? Vector3.Dot(n, q0 - rayPt) / denom : 0f;
                intersectPoint = rayPt + t * rayDir;
                Vector3 vp = intersectPoint - q0;
                float d00 = Vector3.Dot(e1, e1), d01 = Vector3.Dot(e1, e2), d11 = Vector3.Dot(e2, e2);
                float det = d00 * d11 - d01 * d01;
                if (Math.Abs(det) > 1e-20f)
                {
                    baryU = (d11 * Vector3.Dot(vp, e1) - d01 * Vector3.Dot(vp, e2)) / det;
                    baryV = (d00 * Vector3.Dot(vp, e2) - d01 * Vector3.Dot(vp, e1)) / det;
                }
                float w0 = 1f - baryU - baryV;
                faceEdgeIndex = (baryV <= w0 && baryV <= baryU) ? 0 : (w0 <= baryU ? 1 : 2);
            }
            baryW = 1f - baryU - baryV;
            int i0, i1, i2;
            GetPolyTriangle(c, polyIndex, faceIndex, out i0, out i1, out i2);
            int[] corners = { i0, i1, i2 };
            float[] weights = { baryW, baryU, baryV };
            float best = float.MinValue;
            for (int k = 0; k < 3; k++)
            {
                if (verticesExcluded != null && corners[k] < verticesExcluded.Length && verticesExcluded[corners[k]])
                    continue;
                if (weights[k] > best)
                {
                    best = weights[k];
                    vertexIndex = corners[k];
                }
            }
            BaseVertex[] pv = BasePolygon.GetVertexArray(poly);
            for (int k = 0; k < pv.Length; k++)
            {
                if (pv[k].vertexIndexInArray == vertexIndex)
                {
                    polyVertexIndex = k;
                    break;
                }
            }
            BaseEdge edge = BaseVertex.GetCommonEdge(c.ar_Vertexs[corners[faceEdgeIndex]], c.ar_Vertexs[corners[(faceEdgeIndex + 1) % 3]]);
            if (edge != null)
            {
                edgeIndex = edge.edgeIndexInArray;
            }
        }
    }
}
