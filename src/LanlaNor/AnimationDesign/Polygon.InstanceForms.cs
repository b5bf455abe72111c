/*
 * Gives Polygon instance methods that each pass the polygon itself as the first argument to a
 * same-named method taking the polygon explicitly, so callers write poly.AddEdge(e) rather than
 * passing the polygon along. Results that come back as arrays or as a polygon are cast to the
 * derived Vertex, Edge and Polygon types before being returned. Members marked new hide inherited
 * members of the same signature, so which one runs depends on the static type of the reference a
 * caller holds.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Instance forms of the BasePolygon statics that the designer's callers use.
    /// </summary>
    public partial class Polygon
    {
        /// <summary>
        /// Read-only view of the hidden field; this part of the class declares no setter for it.
        /// </summary>
        public bool Hidden
        {
            get { return this.hidden; }
        }

        public bool ContainedInComponent() { return ContainedInComponent(this); }
        /// <summary>
        /// Array.ConvertAll builds a new array and casts each element, so an element that is not a
        /// Vertex throws InvalidCastException here rather than later.
        /// </summary>
        public new Vertex[] GetVertexArray() { return Array.ConvertAll(GetVertexArray(this), v => (Vertex)v); }
        /// <summary>
        /// Same conversion as GetVertexArray, with each element cast to Edge.
        /// </summary>
        public new Edge[] GetEdgeArray() { return Array.ConvertAll(GetEdgeArray(this), e => (Edge)e); }
        public int NumPolyVertexs_XXX() { return NumPolyVertexs_XXX(this); }
        public int NumPolyEdges_XXX() { return NumPolyEdges_XXX(this); }
        public void AddEdge(BaseEdge edge) { AddEdge(this, edge); }
        public void InsertEdge(int index, BaseEdge edge) { InsertEdge(this, index, edge); }
        public void RemoveEdge(BaseEdge edge) { RemoveEdge(this, edge); }
        public void RemoveEdge(int index) { RemoveEdge(this, index); }
        public void ReplaceEdge(BaseEdge oldEdge, BaseEdge newEdge) { ReplaceEdge(this, oldEdge, newEdge); }
        /// <summary>
        /// The params overload accepts a list of edges or a ready array; the ArrayList overload
        /// below serves untyped collections.
        /// </summary>
        public void AssignEdges(params BaseEdge[] edges) { AssignEdges(this, edges); }
        public void AssignEdges(ArrayList edges) { AssignEdges(this, edges); }
        public void AddVertex(BaseVertex vertex) { AddVertex(this, vertex); }
        public void InsertVertex(int index, BaseVertex vertex) { InsertVertex(this, index, vertex); }
        public void ReplaceVertex(BaseVertex oldVertex, BaseVertex newVertex) { ReplaceVertex(this, oldVertex, newVertex); }
        /// <summary>
        /// Marked new, so a caller holding a base-typed reference reaches the inherited member
        /// instead of this one.
        /// </summary>
        public new bool ContainsVertex(BaseVertex vertex) { return ContainsVertex(this, vertex); }
        public bool Contains(BasePolygon[] polys) { return Contains(this, polys); }
        public void AssignVertexs(params BaseVertex[] vertexs) { AssignVertexs(this, vertexs); }
        public void AssignVertexs(ArrayList vertexs) { AssignVertexs(this, vertexs); }
        public void SetPolygonVertices(params BaseVertex[] vertices) { SetPolygonVertices(this, vertices); }
        public bool SetVerticesBaseOnEdges() { return SetVerticesBaseOnEdges(this); }
        public void SetPolygonGroupHolder(GeneralGroupHolder holder) { SetPolygonGroupHolder(this, holder); }
        public void SetPolygonHiddenStatus(bool hidden) { SetPolygonHiddenStatus(this, hidden); }
        public void SetEdgeGeneralFlag(bool state) { SetEdgeGeneralFlag(this, state); }
        public void SetSurroundingVerticesNormalModifyFlags() { SetSurroundingVerticesNormalModifyFlags(this); }
        /// <summary>
        /// The cast throws if the result is some other polygon type; a null result passes through
        /// as null.
        /// </summary>
        public Polygon GetSymmetricalPolygon() { return (Polygon)GetSymmetricalPolygon(this); }
        public bool IsSymmetricalPositive() { return IsSymmetricalPositive(this); }
        public bool IsSymmetricalNegative() { return IsSymmetricalNegative(this); }
        /// <summary>
        /// The Vector3 getters all forward unchanged; these wrappers do no computation of their
        /// own.
        /// </summary>
        public new Vector3 GetAverageNormal() { return GetAverageNormal(this); }
        public Vector3 GetPolygonNormalBaseOnArea() { return GetPolygonNormalBaseOnArea(this); }
        public new Vector3 GetFaceNormal(BaseEdge e) { return GetFaceNormal(this, e); }
        public new Vector3 GetEdgeInwardDir(BaseEdge e) { return GetEdgeInwardDir(this, e); }
        public new Vector3 GetPolygonCenter() { return GetPolygonCenter(this); }
        public Vector3 GetPolygonBoundingCenter() { return GetPolygonBoundingCenter(this); }
        public float GetBoundingRadius() { return GetBoundingRadius(this); }
        public void AddSmoothGroup(int index) { AddSmoothGroup(this, index); }
        public void RemoveSmoothGroup(int index) { RemoveSmoothGroup(this, index); }
    }
}
