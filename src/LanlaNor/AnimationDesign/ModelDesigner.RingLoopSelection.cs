using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Ring and loop selection commands built on the loop walking of the designer.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The selected edges of the selected editable meshes.</summary>
        private ArrayList SelectedEdgesOfEditableMeshes()
        {
            ArrayList edges = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected) edges.Add(e);
                }
            }
            return edges;
        }

        /// <summary>The two ring (or loop) neighbours of an edge; entries are null where the ring or loop stops.</summary>
        private Edge[] RingOrLoopNeighbours(Edge e, bool ring)
        {
            if (ring)
            {
                return new Edge[] { GetNextRingEdge(e, BaseEdge.GetPolyA(e), false), GetNextRingEdge(e, BaseEdge.GetPolyB(e), false) };
            }
            return new Edge[] { GetNextLoopEdge(e, BaseEdge.GetVertA(e)), GetNextLoopEdge(e, BaseEdge.GetVertB(e)) };
        }

        /// <summary>Selects the whole rings through the selected edges.</summary>
        public void RingSelectEdges()
        {
            Hashtable set = new Hashtable();
            foreach (Edge e in SelectedEdgesOfEditableMeshes())
            {
                bool closed;
                foreach (Edge r in CollectOrderedLoop(e, true, false, false, false, out closed)) set[r] = true;
            }
            SelectEdgesWhere(e => set.ContainsKey(e), "Select Ring Edges");
        }

        /// <summary>Grows the edge selection by one step along its rings.</summary>
        private void RingGrowEdgeSelection()
        {
            Hashtable set = new Hashtable();
            foreach (Edge e in SelectedEdgesOfEditableMeshes())
            {
                set[e] = true;
                foreach (Edge r in RingOrLoopNeighbours(e, true)) if (r != null) set[r] = true;
            }
            SelectEdgesWhere(e => set.ContainsKey(e), "Grow Ring Selection");
        }

        /// <summary>Drops the selected edges at the ends of their rings (or loops): an edge stays when both neighbours are selected.</summary>
        private void ShrinkRingOrLoopSelection(bool ring, string name)
        {
            Hashtable keep = new Hashtable();
            foreach (Edge e in SelectedEdgesOfEditableMeshes())
            {
                Edge[] n = RingOrLoopNeighbours(e, ring);
                if (n[0] != null && n[1] != null && n[0].selected && n[1].selected) keep[e] = true;
            }
            SelectEdgesWhere(e => keep.ContainsKey(e), name);
        }

        private void ShrinkRingSelection() { ShrinkRingOrLoopSelection(true, "Shrink Ring Selection"); }
        private void ShrinkLoopSelection() { ShrinkRingOrLoopSelection(false, "Shrink Loop Selection"); }

        /// <summary>
        /// Selects the polygons the selected edges enclose: the polygons of each mesh are split
        /// into regions by the selected edges, and every region bordered by them but the largest is taken.
        /// </summary>
        public void SelectPolygonsInsideEdgeSelection()
        {
            Hashtable inside = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                Hashtable regionOf = new Hashtable();
                ArrayList regions = new ArrayList();
                Hashtable bordered = new Hashtable();
                foreach (Polygon start in mesh.ar_Polys)
                {
                    if (start == null || start.hidden || regionOf.ContainsKey(start)) continue;
                    ArrayList region = new ArrayList();
                    Queue queue = new Queue();
                    queue.Enqueue(start);
                    regionOf[start] = region;
                    while (queue.Count > 0)
                    {
                        Polygon p = (Polygon)queue.Dequeue();
                        region.Add(p);
                        foreach (Edge e in BasePolygon.GetEdgeArray(p))
                        {
                            if (e.selected)
                            {
                                bordered[region] = true;
                                continue;
                            }
                            foreach (Polygon q in PolysOf(e))
                            {
                                if (q != p && !q.hidden && !regionOf.ContainsKey(q))
                                {
                                    regionOf[q] = region;
                                    queue.Enqueue(q);
                                }
                            }
                        }
                    }
                    regions.Add(region);
                }
                if (regions.Count < 2) continue;
                ArrayList largest = null;
                foreach (ArrayList r in regions)
                {
                    if (bordered.ContainsKey(r) && (largest == null || r.Count > largest.Count)) largest = r;
                }
                foreach (ArrayList r in regions)
                {
                    if (r == largest || !bordered.ContainsKey(r)) continue;
                    foreach (Polygon p in r) inside[p] = true;
                }
            }
            SelectPolygonsWhere(p => inside.ContainsKey(p), "Select Polygons Inside Edge Selection");
        }
    }
}
