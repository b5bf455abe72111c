using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Ring connect commands: cut new edge loops across the selected edge ring of each mesh.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Ring-connects the selected edges with one cut at their middle.</summary>
        private void RingConnectDefault()
        {
            RingConnectSelectedEdges(1);
        }

        /// <summary>Ring-connects the selected edges with the cut count of the connect edge panel.</summary>
        private void RingConnect()
        {
            RingConnectSelectedEdges(mainForm.edgeModControl.connectEdgeCtrl.NumConnections);
        }

        /// <summary>
        /// Runs the connect edge tool as an external call (selected edges only, numCuts evenly
        /// spaced cuts) from the first selected edge of each selected editable mesh; the tool
        /// records its own undo step.
        /// </summary>
        private void RingConnectSelectedEdges(int numCuts)
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.edge) return;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                Edge seed = null;
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected)
                    {
                        seed = e;
                        break;
                    }
                }
                if (seed == null) continue;
                connectEdgeOp.ClearInnerInfo();
                ArrayList createdLoopEdges;
                connectEdgeOp.ConnectEdge(ref seed, false, 0.5f, true, true, numCuts, true, false, false, false, out createdLoopEdges);
                connectEdgeOp.ClearInnerInfo();
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
