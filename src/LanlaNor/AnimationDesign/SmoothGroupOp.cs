using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Smoothing group tool. Only the automatic smoothing used by other tools is present here.
    /// </summary>
    public partial class SmoothGroupOp
    {
        /// <summary>
        /// Splits the smoothing groups of a mesh object at edges whose polygons meet at more than
        /// thresholdAngle (radians). Works on the vertices of the selected polygons, or of all
        /// polygons when selectedPolysOnly is false. updateSymmetryVertexRequired and
        /// maintainOldEdgeHardenState are passed on to the per-vertex smoothing; updateMesh
        /// rebuilds each changed component's mesh afterwards.
        /// </summary>
        public static void AutoSmoothMeshObject(CharacterHolder character, float thresholdAngle, bool updateSymmetryVertexRequired, bool maintainOldEdgeHardenState, bool updateMesh, bool selectedPolysOnly)
        {
            if (character == null || !character.isMeshObject)
            {
                return;
            }
            foreach (Component component in character.components)
            {
                // Each vertex is smoothed once, however many of its polygons are involved.
                Hashtable vertices = new Hashtable();
                ArrayList orderedVertices = new ArrayList();
                foreach (Polygon p in component.ar_Polys)
                {
                    if (p == null || (selectedPolysOnly && !p.selected))
                    {
                        continue;
                    }
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                    {
                        if (!vertices.ContainsKey(v))
                        {
                            vertices.Add(v, true);
                            orderedVertices.Add(v);
                        }
                    }
                }
                foreach (BaseVertex v in orderedVertices)
                {
                    BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(v, thresholdAngle, updateSymmetryVertexRequired, maintainOldEdgeHardenState);
                }
                if (updateMesh && orderedVertices.Count > 0)
                {
                    component.UpdateMesh();
                }
            }
        }
    }
}
