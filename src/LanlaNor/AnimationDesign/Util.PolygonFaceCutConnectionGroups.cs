using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// True when the holder sits on the border of p: on one of its corners or on one of its
        /// real edges (not on a diagonal between its triangles or inside a face).
        /// </summary>
        static bool IsFaceCutPointHolderOnPolygonBorder(Polygon p, ModelDesigner.FaceCutPointHolder h)
        {
            if (h.vertex != null)
            {
                return true;
            }
            return h.edge != null && BaseVertex.GetCommonEdge(h.edge.vertA, h.edge.vertB, p) != null;
        }

        public static ArrayList RetrievePolygonFaceCutConnectionGroups(Polygon p, ArrayList faceCutPointHolders, bool allGroups)
        {
            return RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, allGroups, null, null);
        }

        /// <summary>
        /// Splits the face cut point holders of p into groups joined through their
        /// adjCutPointHolders links (the link between ignoredA and ignoredB not counted). With
        /// allGroups every group is returned, otherwise only the groups that reach no point on
        /// p's border, i.e. the cut lines still floating inside the polygon.
        /// </summary>
        public static ArrayList RetrievePolygonFaceCutConnectionGroups(Polygon p, ArrayList faceCutPointHolders, bool allGroups, ModelDesigner.FaceCutPointHolder ignoredA, ModelDesigner.FaceCutPointHolder ignoredB)
        {
            ArrayList groups = new ArrayList();
            Hashtable inList = new Hashtable();
            foreach (ModelDesigner.FaceCutPointHolder h in faceCutPointHolders)
            {
                inList[h] = true;
            }
            Hashtable done = new Hashtable();
            foreach (ModelDesigner.FaceCutPointHolder start in faceCutPointHolders)
            {
                if (done.ContainsKey(start))
                {
                    continue;
                }
                ArrayList group = new ArrayList();
                bool reachesBorder = false;
                done[start] = true;
                group.Add(start);
                for (int i = 0; i < group.Count; i++)
                {
                    ModelDesigner.FaceCutPointHolder h = (ModelDesigner.FaceCutPointHolder)group[i];
                    reachesBorder |= IsFaceCutPointHolderOnPolygonBorder(p, h);
                    foreach (ModelDesigner.FaceCutPointHolder adj in h.adjCutPointHolders)
                    {
                        if ((h == ignoredA && adj == ignoredB) || (h == ignoredB && adj == ignoredA))
                        {
                            continue;
                        }
                        if (inList.ContainsKey(adj) && !done.ContainsKey(adj))
                        {
                            done[adj] = true;
                            group.Add(adj);
                        }
                    }
                }
                if (allGroups || !reachesBorder)
                {
                    groups.Add(group);
                }
            }
            return groups;
        }
    }
}
