using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Collapse commands for selected edges: each connected run (loop) into one vertex, or each
    /// edge of a ring into its middle.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Collapses each connected run of selected edges into one vertex at the run's average position.</summary>
        private void WeldLoopEdges()
        {
            CollapseSelectedEdges(true, "Collapse loop edges");
        }

        /// <summary>Collapses each selected edge into one vertex at its middle.</summary>
        private void WeldRingEdges()
        {
            CollapseSelectedEdges(false, "Collapse ring edges");
        }

        private void CollapseSelectedEdges(bool wholeRuns, string description)
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.edge) return;
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary(description, null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList edges = new ArrayList();
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected) edges.Add(e);
                }
                if (edges.Count == 0) continue;

                // Vertex groups to collapse, each in an order where every vertex after the first
                // is reached through a selected edge from one before it.
                ArrayList groups = new ArrayList();
                if (wholeRuns)
                {
                    Hashtable visited = new Hashtable();
                    foreach (Edge start in edges)
                    {
                        if (visited.ContainsKey(start.GetVertA())) continue;
                        ArrayList group = new ArrayList();
                        group.Add(start.GetVertA());
                        visited[start.GetVertA()] = true;
                        for (int i = 0; i < group.Count; i++)
                        {
                            foreach (Edge e in edges)
                            {
                                Vertex other = e.GetVertA() == group[i] ? e.GetVertB() : (e.GetVertB() == group[i] ? e.GetVertA() : null);
                                if (other != null && !visited.ContainsKey(other))
                                {
                                    visited[other] = true;
                                    group.Add(other);
                                }
                            }
                        }
                        groups.Add(group);
                    }
                }
                else
                {
                    foreach (Edge e in edges)
                    {
                        groups.Add(new ArrayList(new Vertex[] { e.GetVertA(), e.GetVertB() }));
                    }
                }

                foreach (ArrayList group in groups)
                {
                    Vector3 average = Vector3.Zero;
                    foreach (Vertex v in group) average += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    average *= 1f / group.Count;
                    Vertex root = (Vertex)group[0];
                    for (int i = 1; i < group.Count; i++)
                    {
                        Vertex v = (Vertex)group[i];
                        if (!root.ContainedInComponent() || !v.ContainedInComponent()) continue;
                        if (Util.Weld2Vertices(v, root, true, false, false, true, false, null)) changed = true;
                    }
                    if (root.ContainedInComponent())
                    {
                        mesh.ar_VertexGeometryInfos[root.vertexIndexInArray].vPos_XXX = average;
                    }
                }
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
