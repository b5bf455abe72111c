using System.Collections;
using System.Threading;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Context cut commands (the cut follows the element mode) and the screen-data thread state.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        // The worker threads that rebuild the projected screen data of the characters.
        public Thread scrDataGeneralThread, scrRectsThread;

        /// <summary>True while one of the screen-data worker threads is running.</summary>
        public bool IsEitherScrDataThreadAlive
        {
            get
            {
                return (scrDataGeneralThread != null && scrDataGeneralThread.IsAlive) || (scrRectsThread != null && scrRectsThread.IsAlive);
            }
        }

        /// <summary>Polygon menu: turns the selected convex quads concave (flips their diagonal).</summary>
        private void ConcavePolygons() { ConcaveConvexPolygons(true); }
        /// <summary>Polygon menu: turns the selected concave quads convex (flips their diagonal).</summary>
        private void ConvexPolygons() { ConcaveConvexPolygons(false); }

        /// <summary>Edge menu "Break": splits the mesh apart along the selected edges.</summary>
        private void BreakEdge()
        {
            SplitSelectedEdges();
        }

        public void CutContextuallyNotBreakEdges() { CutContextually(false, false); }
        public void CutContextuallyBreakEdges() { CutContextually(true, false); }
        /// <summary>As CutContextuallyNotBreakEdges, then only the new edges stay selected in edge mode.</summary>
        public void CutContextuallyNotBreakEdges_SNE() { CutContextually(false, true); }
        public void CutContextuallyBreakEdges_SNE() { CutContextually(true, true); }

        /// <summary>
        /// Cuts by the element mode: in vertex mode the selected vertices are joined within their
        /// polygons, in edge mode a loop is cut across the middle of the selected edges. With
        /// breakEdges the new edges are then split apart; with selectNewEdges they are left as the
        /// edge selection.
        /// </summary>
        private void CutContextually(bool breakEdges, bool selectNewEdges)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList meshes = SelectedEditableMeshes();
            Hashtable oldEdges = new Hashtable();
            foreach (Component mesh in meshes)
            {
                foreach (BaseEdge e in mesh.ar_Edges)
                {
                    if (e != null) oldEdges[e] = e;
                }
            }
            if (currentObjectMode == ObjectMode.vertex)
            {
                ConnectVertices();
            }
            else if (currentObjectMode == ObjectMode.edge)
            {
                RingConnectSelectedEdges(1);
            }
            else
            {
                return;
            }
            if (!breakEdges && !selectNewEdges)
            {
                return;
            }
            foreach (Component mesh in meshes)
            {
                foreach (BaseEdge e in mesh.ar_Edges)
                {
                    if (e != null) e.selected = !oldEdges.ContainsKey(e);
                }
            }
            SetObjectMode(ObjectMode.edge);
            if (breakEdges)
            {
                SplitSelectedEdges();
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
