/*
 * Each method here passes this polygon as the first argument of the static BasePolygon method with
 * the same name and returns that result unchanged, so any change to behaviour belongs in the
 * static form.
 */
using System;
using SlimDX;

namespace LanlaNor
{
    // Instance forms of BasePolygon's static helpers, for callers holding a BasePolygon.
    public partial class BasePolygon
    {
        public BaseVertex[] GetVertexArray() { return GetVertexArray(this); }
        public BaseEdge[] GetEdgeArray() { return GetEdgeArray(this); }
        public bool ContainsVertex(BaseVertex vertex) { return ContainsVertex(this, vertex); }
        public Vector3 GetPolygonCenter() { return GetPolygonCenter(this); }
        public Vector3 GetAverageNormal() { return GetAverageNormal(this); }
        public Vector3 GetFaceNormal(BaseEdge e) { return GetFaceNormal(this, e); }
        public Vector3 GetEdgeInwardDir(BaseEdge e) { return GetEdgeInwardDir(this, e); }
    }
}
