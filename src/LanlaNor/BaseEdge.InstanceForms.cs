/*
 * Each instance method forwards to the static BaseEdge helper of the same name with this as the
 * edge, so both forms read and write the same component arrays.
 */
using System;
using SlimDX;

namespace LanlaNor
{
    // Instance forms of BaseEdge's static helpers, for callers holding a BaseEdge.
    public partial class BaseEdge
    {
        /// <summary>
        /// These getters look up the component's entries through edgeIndexInArray, so they give
        /// correct results only while that index is kept up to date.
        /// </summary>
        public BaseVertex GetVertA() { return GetVertA(this); }
        public BaseVertex GetVertB() { return GetVertB(this); }
        public void SetVertA(BaseVertex vertex) { SetVertA(this, vertex); }
        public void SetVertB(BaseVertex vertex) { SetVertB(this, vertex); }
        public BasePolygon GetPolyA() { return GetPolyA(this); }
        public BasePolygon GetPolyB() { return GetPolyB(this); }
        public void SetPolyA(BasePolygon poly) { SetPolyA(this, poly); }
        public void SetPolyB(BasePolygon poly) { SetPolyB(this, poly); }
        public bool IsHidden() { return IsHidden(this); }
        public BaseEdge GetSymmetricalEdge() { return GetSymmetricalEdge(this); }
        public Vector3 GetNormal() { return GetNormal(this); }
    }
}
