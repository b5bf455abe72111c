using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// The top-level subdivision edges of a mesh made of subdivided quads: from every
        /// irregular vertex (not four edges, not on the border), edge lines are followed across
        /// regular vertices, 2^(Level - 1) steps of the subdivision edge selection control at a
        /// time, and the edges passed by complete steps are returned. With innerEdgesOnly border
        /// edges are left out; hidden edges only with hiddenIncluded.
        /// </summary>
        public static ArrayList GetTopMostSubdEdges(ModelDesigner modelDesigner, Component component, bool innerEdgesOnly, bool hiddenIncluded)
        {
            int level = (int)((float)Math.Pow(2, modelDesigner.mainForm.edgeModControl.subEdgeSelectCtrl.Level - 1) + 0.5f);
            foreach (BaseVertex v in component.ar_Vertexs) if (v != null) v.generalFlag = false;
            foreach (BaseEdge e in component.ar_Edges) if (e != null) e.generalFlag = false;
            ArrayList sources = new ArrayList();
            foreach (BaseVertex v in component.ar_Vertexs)
            {
                if (v == null) continue;
                BaseEdge[] edges = BaseVertex.GetEdgeArray(v);
                bool border = false;
                foreach (BaseEdge e in edges) border |= BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                if (edges.Length != 4 && edges.Length > 0 && !border)
                {
                    v.generalFlag = true;
                    sources.Add(v);
                }
            }
            while (sources.Count > 0)
            {
                ArrayList next = new ArrayList();
                foreach (BaseVertex v in sources)
                {
                    foreach (BaseEdge edge in BaseVertex.GetEdgeArray(v))
                    {
                        ArrayList stepEdges = new ArrayList();
                        BaseVertex reached = WalkSubdEdgeLine(v, edge, level, stepEdges);
                        if (reached == null) continue;
                        foreach (BaseEdge e in stepEdges) e.generalFlag = true;
                        if (!reached.generalFlag)
                        {
                            reached.generalFlag = true;
                            next.Add(reached);
                        }
                    }
                }
                sources = next;
            }
            ArrayList result = new ArrayList();
            foreach (BaseEdge e in component.ar_Edges)
            {
                if (e == null || !e.generalFlag) continue;
                if (innerEdgesOnly && (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)) continue;
                if (!hiddenIncluded && BaseEdge.IsHidden(e)) continue;
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Follows the edge line leaving vertex over edge straight through regular four-edge
        /// vertices (the continuing edge shares no polygon with the one arriving) for steps
        /// vertices; returns the vertex reached, or null when the line breaks first. The edges
        /// passed are added to lineEdges.
        /// </summary>
        static BaseVertex WalkSubdEdgeLine(BaseVertex vertex, BaseEdge edge, int steps, ArrayList lineEdges)
        {
            BaseVertex cur = vertex;
            BaseEdge curEdge = edge;
            for (int s = 0; s < steps; s++)
            {
                if (BaseEdge.GetPolyA(curEdge) == null || BaseEdge.GetPolyB(curEdge) == null) return null;
                lineEdges.Add(curEdge);
                BaseVertex other = BaseEdge.GetVertA(curEdge) != cur ? BaseEdge.GetVertA(curEdge) : BaseEdge.GetVertB(curEdge);
                if (s == steps - 1) return other;
                BaseEdge[] edges = BaseVertex.GetEdgeArray(other);
                if (edges.Length != 4) return null;
                BaseEdge straight = null;
                foreach (BaseEdge t in edges)
                {
                    if (t != curEdge && BaseEdge.GetPolyA(t) != BaseEdge.GetPolyA(curEdge) && BaseEdge.GetPolyA(t) != BaseEdge.GetPolyB(curEdge) &&
                        BaseEdge.GetPolyB(t) != BaseEdge.GetPolyA(curEdge) && BaseEdge.GetPolyB(t) != BaseEdge.GetPolyB(curEdge))
                    {
                        straight = t;
                        break;
                    }
                }
                if (straight == null) return null;
                cur = other;
                curEdge = straight;
            }
            return null;
        }
    }
}
