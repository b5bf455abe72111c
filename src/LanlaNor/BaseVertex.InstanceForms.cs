/*
 * Each method here hands this vertex, as the first argument, to the static BaseVertex method of
 * the same name, with any further arguments in their given order, and returns its result
 * unchanged; the instance forms add no checks or state of their own.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor
{
    // Instance forms of BaseVertex's static helpers, for callers holding a BaseVertex.
    public partial class BaseVertex
    {
        public bool ContainedInComponent() { return ContainedInComponent(this); }
        public BaseEdge[] GetEdgeArray() { return GetEdgeArray(this); }
        public void AddEdge(BaseEdge edge) { AddEdge(this, edge); }
        public void RemoveEdge(BaseEdge edge) { RemoveEdge(this, edge); }
        public bool Contains(BaseVertex[] verts) { return Contains(this, verts); }
        public ArrayList GetAllPolysFromSmoothGroups() { return GetAllPolysFromSmoothGroups(this); }
        /// <summary>
        /// The three settings are forwarded in the same order as the static form's parameters.
        /// </summary>
        public void SetSmoothingGroupBaseOnThresholdAngle(float thresholdAngle, bool updateSymmetryVertexRequired, bool maintainOldEdgeHardenState)
        {
            SetSmoothingGroupBaseOnThresholdAngle(this, thresholdAngle, updateSymmetryVertexRequired, maintainOldEdgeHardenState);
        }
        public Vector3 GetVertexPosition_General() { return GetVertexPosition_General(this); }
        public void SetSurroundingVerticesNormalModifyFlags() { SetSurroundingVerticesNormalModifyFlags(this); }
    }
}
