using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Moves the polygons polysToMove of vertex (and their edges at it) onto a clone of the
        /// vertex, the rest staying on the original. Null when polysToMove is empty or holds every
        /// polygon of the vertex.
        /// </summary>
        static Vertex SplitVertexPolys(Vertex vertex, ArrayList polysToMove, bool markSplitItemLink)
        {
            ArrayList allPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
            ArrayList stayingPolys = new ArrayList();
            foreach (BasePolygon p in allPolys)
            {
                if (!polysToMove.Contains(p))
                {
                    stayingPolys.Add(p);
                }
            }
            if (polysToMove.Count == 0 || stayingPolys.Count == 0)
            {
                return null;
            }
            Vertex newVertex = Vertex.Clone(vertex);
            foreach (BasePolygon sp in polysToMove)
            {
                BasePolygon.ReplaceVertex(sp, vertex, newVertex);
                foreach (BaseEdge edge in BasePolygon.GetEdgeArray(sp))
                {
                    if (BaseEdge.GetVertA(edge) == vertex)
                    {
                        BaseEdge.SetVertA(edge, newVertex);
                    }
                    else if (BaseEdge.GetVertB(edge) == vertex)
                    {
                        BaseEdge.SetVertB(edge, newVertex);
                    }
                    BaseVertex.RemoveEdge(vertex, edge);
                }
                ModelUtil.RemoveVertexPolysForWelding(vertex, sp);
            }
            // the clone leaves every edge that stays on vertex, loose ones included
            foreach (BaseEdge ue in BaseVertex.GetEdgeArray(vertex))
            {
                BaseVertex.RemoveEdge(newVertex, ue);
            }
            foreach (BasePolygon up in stayingPolys)
            {
                ModelUtil.RemoveVertexPolysForWelding(newVertex, up);
            }
            BaseVertex.AssignAttachingSmoothGroup(vertex);
            BaseVertex.AssignAttachingSmoothGroup(newVertex);
            Vertex.CopyBasicInfo(vertex, newVertex);
            if (markSplitItemLink)
            {
                vertex.splitVertex = newVertex;
                newVertex.splitVertex = vertex;
            }
            return newVertex;
        }

        /// <summary>
        /// Splits a vertex whose polygons form several fans (for instance after the edges through
        /// it were split): one fan goes onto a new vertex - the fan holding edge when given (or
        /// the twin of a marked loose edge), else the last one. Returns the new vertex, or null
        /// for a single fan.
        /// </summary>
        static Vertex CreateSplitVertex(Vertex vertex, Edge edge, bool markSplitItemLink)
        {
            ArrayList edgesGroup, polysGroup;
            int numClosedGroup;
            ModelUtil.GetVertexEdgeGroup(vertex, out edgesGroup, out polysGroup, out numClosedGroup);
            if (polysGroup.Count < 2)
            {
                return null;
            }
            int fan = polysGroup.Count - 1;
            for (int i = 0; i < polysGroup.Count; i++)
            {
                // A loose edge, the marked split copy of an open edge, makes a group without
                // polygon: it stays here, and the fan holding its twin goes.
                if (edge == null && markSplitItemLink && ((ArrayList)polysGroup[i])[0] == null)
                {
                    edge = vertex.component.ar_EdgeModelingAidInfos[((Edge)((ArrayList)edgesGroup[i])[0]).edgeIndexInArray].splitEdge;
                }
            }
            if (edge != null)
            {
                for (int i = 0; i < edgesGroup.Count; i++)
                {
                    if (((ArrayList)edgesGroup[i]).Contains(edge))
                    {
                        fan = i;
                        break;
                    }
                }
            }
            return SplitVertexPolys(vertex, (ArrayList)polysGroup[fan], markSplitItemLink);
        }

        /// <summary>
        /// Gives every polygon fan of a pivot vertex but the first a vertex of its own. The new
        /// vertices are added to newVertices when given. Returns true when anything was split.
        /// </summary>
        public static bool SplitPivotVertex(Component component, Vertex vertTemp, bool markSplitItemLink, ArrayList newVertices)
        {
            ArrayList edgesGroup, polysGroup;
            int numClosedGroup;
            ModelUtil.GetVertexEdgeGroup(vertTemp, out edgesGroup, out polysGroup, out numClosedGroup);
            bool split = false;
            for (int i = 1; i < polysGroup.Count; i++)
            {
                Vertex nv = SplitVertexPolys(vertTemp, (ArrayList)polysGroup[i], markSplitItemLink);
                if (nv != null)
                {
                    split = true;
                    if (newVertices != null)
                    {
                        newVertices.Add(nv);
                    }
                }
            }
            return split;
        }
    }
}
