using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Like CreateSplitVertex(vertex, edge, markSplitItemLink); with splitBySide the polygons
        /// flagged OnPositiveSide go onto the new vertex and the others stay on the original.
        /// </summary>
        internal static Vertex CreateSplitVertex(Vertex vertex, Edge edge, bool markSplitItemLink, bool splitBySide)
        {
            if (!splitBySide)
            {
                return CreateSplitVertex(vertex, edge, markSplitItemLink);
            }
            ArrayList positivePolys = new ArrayList();
            foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vertex))
            {
                if (vertex.component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].OnPositiveSide)
                {
                    positivePolys.Add(poly);
                }
            }
            return SplitVertexPolys(vertex, positivePolys, markSplitItemLink);
        }

        /// <summary>
        /// ConnectPickedPts with testOnly: only tells whether some holder of fcphsA can be linked
        /// with one of fcphsB by a line free of polyCutLineUnits; nothing is linked or stored.
        /// </summary>
        internal static bool ConnectPickedPts(Polygon p, ArrayList fcphsA, ArrayList fcphsB, ArrayList polyCutLineUnits, float tolerance, ref bool alreadyLinked, bool testOnly)
        {
            if (!testOnly)
            {
                return ConnectPickedPts(p, fcphsA, fcphsB, polyCutLineUnits, tolerance, ref alreadyLinked);
            }
            foreach (ModelDesigner.FaceCutPointHolder a in fcphsA)
            {
                foreach (ModelDesigner.FaceCutPointHolder b in fcphsB)
                {
                    if (a != b && IsCutLineFree(a, b, polyCutLineUnits, tolerance))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
