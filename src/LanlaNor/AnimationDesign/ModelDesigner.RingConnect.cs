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

        /// <summary>Ring-connects the selected edges with the cut count of the connect edge panel (also its Apply).</summary>
        public void RingConnect()
        {
            RingConnectSelectedEdges(mainForm.edgeModControl.connectEdgeCtrl.NumConnections);
        }

        /// <summary>
        /// Runs the connect edge tool as an external call (numCuts evenly spaced cuts) from the
        /// first selected edge of each selected editable mesh; the tool records its own undo step.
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
                // A lone selected edge is cut across its whole ring, a selected run across the run.
                bool selectionOnly = false;
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected && e != seed) selectionOnly = true;
                }
                connectEdgeOp.ClearInnerInfo();
                ArrayList createdLoopEdges;
                connectEdgeOp.ConnectEdge(ref seed, false, 0.5f, true, selectionOnly, numCuts, true, false, false, false, out createdLoopEdges);
                connectEdgeOp.ClearInnerInfo();
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Cuts the selected edges of component into numSegments even pieces and joins the new
        /// vertices across the polygons between neighbouring selected edges (Util.ConnectEdges on
        /// each ring run). For every new vertex it adds the vertex, the start and end vertex of
        /// its source edge and its ratio from the start to the four lists.
        /// vertexUVInsertInfoHolders is not filled.
        /// </summary>
        public void RingConnectInternal(Component component, int numSegments, ArrayList newVertices, ArrayList edgeVertsA,
            ArrayList edgeVertsB, ArrayList ratios, ArrayList vertexUVInsertInfoHolders, bool selectionOnly)
        {
            ArrayList remaining = new ArrayList();
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null && e.selected) remaining.Add(e);
            }
            if (numSegments < 2) return;
            Hashtable endsOf = new Hashtable();
            foreach (Edge e in remaining) endsOf[e] = new Vertex[] { e.GetVertA(), e.GetVertB() };
            while (remaining.Count > 0)
            {
                // Order one ring run: neighbouring edges share a polygon.
                ArrayList run = new ArrayList();
                run.Add(remaining[0]);
                remaining.RemoveAt(0);
                for (bool grown = true; grown; )
                {
                    grown = false;
                    foreach (Edge e in remaining)
                    {
                        if (Util.OnSamePolygon((Edge)run[run.Count - 1], e))
                        {
                            run.Add(e);
                        }
                        else if (Util.OnSamePolygon((Edge)run[0], e))
                        {
                            run.Insert(0, e);
                        }
                        else continue;
                        remaining.Remove(e);
                        grown = true;
                        break;
                    }
                }
                if (run.Count > 2 && Util.OnSamePolygon((Edge)run[0], (Edge)run[run.Count - 1])) run.Add(run[0]);

                ArrayList sourceEdges = new ArrayList();
                ArrayList insertedVerts = new ArrayList();
                ArrayList createdEdges;
                if (run.Count == 1)
                {
                    ArrayList created;
                    Util.InsertVerticesOnAnEdge(component, (Edge)run[0], numSegments - 1, out created, out createdEdges);
                    sourceEdges.Add(run[0]);
                    insertedVerts.Add(created);
                }
                else
                {
                    Util.ConnectEdges(selectionOnly, run, numSegments - 1, null, false, sourceEdges, insertedVerts, out createdEdges);
                }
                for (int i = 0; i < sourceEdges.Count; i++)
                {
                    Vertex[] ends = (Vertex[])endsOf[sourceEdges[i]];
                    ArrayList verts = (ArrayList)insertedVerts[i];
                    for (int j = 0; j < verts.Count; j++)
                    {
                        newVertices.Add(verts[j]);
                        edgeVertsA.Add(ends[0]);
                        edgeVertsB.Add(ends[1]);
                        ratios.Add((j + 1) * (1f / numSegments));
                    }
                }
            }
        }
    }
}
