using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp
    {
        /// <summary>
        /// True when an open chain of edges closes through its mirror: its two end vertices lie on
        /// the symmetry center of a component with symmetry, and the chain leaves the center.
        /// </summary>
        public static bool IsEdgesSymmetryCloseLoop(ArrayList edges)
        {
            if (edges == null || edges.Count == 0)
            {
                return false;
            }
            BaseEdge first = (BaseEdge)edges[0];
            if (((Component)first.component).symmetryAxis == -1)
            {
                return false;
            }
            // Vertices used by one edge of the chain are its ends.
            Hashtable useCount = new Hashtable();
            foreach (BaseEdge e in edges)
            {
                foreach (BaseVertex v in new BaseVertex[] { e.GetVertA(), e.GetVertB() })
                {
                    useCount[v] = useCount[v] == null ? 1 : (int)useCount[v] + 1;
                }
            }
            int numEnds = 0;
            bool leavesCenter = false;
            foreach (DictionaryEntry entry in useCount)
            {
                BaseVertex v = (BaseVertex)entry.Key;
                bool center = BaseVertex.IsSymmetricalCenter(v);
                if ((int)entry.Value == 1)
                {
                    if (!center)
                    {
                        return false;
                    }
                    numEnds++;
                }
                else if (!center)
                {
                    leavesCenter = true;
                }
            }
            return numEnds == 2 && leavesCenter;
        }
    }
}
