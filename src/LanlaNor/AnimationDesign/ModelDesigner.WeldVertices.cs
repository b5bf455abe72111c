using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Vertex collapse and weld commands, and shrinking of the element selection.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region weld

        /// <summary>Collapses the selected vertices of each mesh into one vertex, whatever their distance.</summary>
        private void WeldVertices()
        {
            if (UIProcessBlocked) return;
            this.vertexWeldOp.WeldVertices(false, true, true, true, 0f, true, false);
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Welds each selected vertex to its nearest selected partner (mutual nearest pairs only).</summary>
        private void WeldNearestSelectedVertices()
        {
            if (UIProcessBlocked) return;
            this.vertexWeldOp.WeldVerticesToNearest(true, true, true, 0f);
            this.graphicWindow.UpdateAllViews();
        }

        #endregion

        #region remove vertices

        /// <summary>
        /// Takes vertices out of their polygons, as one undoable step: the given vertices of
        /// componentIn, or (componentIn null) the selected vertices of every selected editable
        /// mesh. polygonRemoveAllowed lets a polygon left with too few vertices go too.
        /// </summary>
        private void RemoveVerticesInternal(Component componentIn, ArrayList vertsIn, bool polygonRemoveAllowed)
        {
            if (UIProcessBlocked) return;
            Hashtable table = new Hashtable();
            if (componentIn != null)
            {
                if (vertsIn != null && vertsIn.Count > 0) table[componentIn] = vertsIn;
            }
            else
            {
                foreach (Component mesh in SelectedEditableMeshes())
                {
                    ArrayList verts = new ArrayList();
                    foreach (Vertex v in mesh.ar_Vertexs)
                    {
                        if (v != null && IsHardSelected(v)) verts.Add(v);
                    }
                    if (verts.Count > 0) table[mesh] = verts;
                }
            }
            EditMeshes("Remove vertices", table, delegate (Component mesh, ArrayList verts) { return Util.RemoveVertices(mesh, verts, polygonRemoveAllowed); });
        }

        #endregion

        #region shrink selection

        /// <summary>
        /// Shrinks the element selection by its border: a vertex stays selected only when all its
        /// neighbours are, an edge only when every edge at its two ends is, and a polygon only when
        /// every polygon across its edges is (an open edge counts as a border).
        /// </summary>
        public void ShrinkSelection()
        {
            switch (currentObjectMode)
            {
                case ObjectMode.vertex:
                    SelectVerticesWhere(delegate (Vertex v)
                    {
                        if (!IsHardSelected(v)) return false;
                        foreach (BaseVertex a in BaseVertex.GetAdjVertexArray(v))
                        {
                            if (!IsHardSelected(a as Vertex)) return false;
                        }
                        return true;
                    }, "Shrink Selection");
                    break;
                case ObjectMode.edge:
                    SelectEdgesWhere(delegate (Edge e)
                    {
                        if (!e.selected) return false;
                        return AllSelected(BaseVertex.GetAllEdges(BaseEdge.GetVertA(e))) && AllSelected(BaseVertex.GetAllEdges(BaseEdge.GetVertB(e)));
                    }, "Shrink Selection");
                    break;
                case ObjectMode.polygon:
                    SelectPolygonsWhere(delegate (Polygon p)
                    {
                        if (!p.selected) return false;
                        foreach (Edge e in BasePolygon.GetEdgeArray(p))
                        {
                            if (e.IsOpenEdge() || !AllSelected(PolysOf(e))) return false;
                        }
                        return true;
                    }, "Shrink Selection");
                    break;
            }
        }

        #endregion
    }
}
