using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        /// <summary>
        /// Splits the visible selected edges of the component (only the open ones with
        /// openEdgesOnly) into single routes: chains ordered end to end that stop at branching
        /// vertices. loopModeGroupPlural holds, per route, whether it closes on itself.
        /// </summary>
        public static void FindSingleRoutSelectedEdges(Component component, bool openEdgesOnly, out ArrayList orderedEdgesGroupPlural, out ArrayList loopModeGroupPlural)
        {
            ArrayList selectedEdges = new ArrayList();
            foreach (Edge edge in component.ar_Edges)
            {
                if (edge != null && edge.selected && !edge.IsHidden() && (!openEdgesOnly || Edge.IsOpenEdge(edge)))
                {
                    selectedEdges.Add(edge);
                }
            }
            ArrayList sortedVertArrays;
            Edge.SortEdgeArrays(selectedEdges, out orderedEdgesGroupPlural, out sortedVertArrays, out loopModeGroupPlural);
        }
    }
}
