using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Describes the group of polygons polys and what lies around it:
        /// innerVertices - vertices used by group polygons only;
        /// groupVertices - every vertex of the group;
        /// innerEdges - edges with group polygons on both sides (or on their only side);
        /// borderEdges - edges with a group polygon on one side and another polygon on the other;
        /// surroundingVertices - vertices of the surrounding polygons outside the group;
        /// surroundingPolys - polygons outside the group sharing a vertex with it;
        /// cornerTouchingPolys - those of them sharing no edge with it;
        /// surroundingAdjPolys - polygons outside the group sharing an edge with it;
        /// surroundingEdges - edges of the surrounding polygons that are not group edges;
        /// surroundingSpokeEdges - edges of surroundingAdjPolys joining a group vertex to an outside one.
        /// </summary>
        public static void GetSelectedPolygonGroupInfo(ArrayList polys, out ArrayList innerVertices, out ArrayList groupVertices, out ArrayList innerEdges, out ArrayList borderEdges,
            out ArrayList surroundingVertices, out ArrayList surroundingPolys, out ArrayList cornerTouchingPolys, out ArrayList surroundingAdjPolys, out ArrayList surroundingEdges, out ArrayList surroundingSpokeEdges)
        {
            innerVertices = new ArrayList();
            groupVertices = new ArrayList();
            innerEdges = new ArrayList();
            borderEdges = new ArrayList();
            surroundingVertices = new ArrayList();
            surroundingPolys = new ArrayList();
            cornerTouchingPolys = new ArrayList();
            surroundingAdjPolys = new ArrayList();
            surroundingEdges = new ArrayList();
            surroundingSpokeEdges = new ArrayList();

            Hashtable inGroup = new Hashtable();
            foreach (BasePolygon p in polys)
            {
                inGroup[p] = true;
            }
            Hashtable groupEdges = new Hashtable();
            Hashtable groupVerts = new Hashtable();
            foreach (BasePolygon p in polys)
            {
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (groupEdges.ContainsKey(e))
                    {
                        continue;
                    }
                    groupEdges[e] = true;
                    BasePolygon pA = BaseEdge.GetPolyA(e), pB = BaseEdge.GetPolyB(e);
                    bool outsideA = pA != null && !inGroup.ContainsKey(pA);
                    bool outsideB = pB != null && !inGroup.ContainsKey(pB);
                    if (outsideA || outsideB)
                    {
                        borderEdges.Add(e);
                        BasePolygon other = outsideA ? pA : pB;
                        if (!surroundingAdjPolys.Contains(other))
                        {
                            surroundingAdjPolys.Add(other);
                        }
                    }
                    else
                    {
                        innerEdges.Add(e);
                    }
                }
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!groupVerts.ContainsKey(v))
                    {
                        groupVerts[v] = true;
                        groupVertices.Add(v);
                    }
                }
            }

            foreach (BaseVertex v in groupVertices)
            {
                bool inner = true;
                foreach (BasePolygon p in BaseVertex.GetAllPolysFromSmoothGroups(v))
                {
                    if (inGroup.ContainsKey(p))
                    {
                        continue;
                    }
                    inner = false;
                    if (!surroundingPolys.Contains(p))
                    {
                        surroundingPolys.Add(p);
                    }
                }
                if (inner)
                {
                    innerVertices.Add(v);
                }
            }

            foreach (BasePolygon p in surroundingPolys)
            {
                if (!surroundingAdjPolys.Contains(p))
                {
                    cornerTouchingPolys.Add(p);
                }
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!groupVerts.ContainsKey(v) && !surroundingVertices.Contains(v))
                    {
                        surroundingVertices.Add(v);
                    }
                }
                bool adj = surroundingAdjPolys.Contains(p);
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (groupEdges.ContainsKey(e))
                    {
                        continue;
                    }
                    if (!surroundingEdges.Contains(e))
                    {
                        surroundingEdges.Add(e);
                    }
                    bool aIn = groupVerts.ContainsKey(BaseEdge.GetVertA(e)), bIn = groupVerts.ContainsKey(BaseEdge.GetVertB(e));
                    if (adj && aIn != bIn && !surroundingSpokeEdges.Contains(e))
                    {
                        surroundingSpokeEdges.Add(e);
                    }
                }
            }
        }
    }
}
