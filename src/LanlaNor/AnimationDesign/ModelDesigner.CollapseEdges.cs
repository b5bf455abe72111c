using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Collapse commands: each connected run (loop) of selected edges into one vertex, each
    /// selected edge of a ring into its middle, and the rungs of chamfer strips (unchamfer).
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

                if (CollapseVertexGroups(mesh, groups)) changed = true;
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Welds each group of vertices (in an order where each vertex after the first is reached
        /// through an edge from one before it) into its first vertex, placed at the group's average.
        /// </summary>
        private static bool CollapseVertexGroups(Component mesh, ArrayList groups)
        {
            bool changed = false;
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
            return changed;
        }

        /// <summary>
        /// Undoes a chamfer: in every selected quad the pair of opposite sides that is shorter in
        /// total is taken as the strip's rungs, and each rung is collapsed into its middle, so a
        /// chamfer strip shrinks back to one edge line. One undoable step.
        /// </summary>
        public void UnchamferPolygons()
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.polygon) return;
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary("Unchamfer polygons", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                Hashtable rungs = new Hashtable();
                ArrayList groups = new ArrayList();
                foreach (Polygon p in VisiblePolygonsOf(mesh, true))
                {
                    BaseVertex[] v = BasePolygon.GetVertexArray(p);
                    if (v.Length != 4) continue;
                    float lengthA = RungLength(mesh, v[0], v[1]) + RungLength(mesh, v[2], v[3]);
                    float lengthB = RungLength(mesh, v[1], v[2]) + RungLength(mesh, v[3], v[0]);
                    int s = lengthA <= lengthB ? 0 : 1;
                    for (int k = s; k < 4; k += 2)
                    {
                        BaseVertex a = v[k], b = v[(k + 1) % 4];
                        string key = System.Math.Min(a.vertexIndexInArray, b.vertexIndexInArray) + "_" + System.Math.Max(a.vertexIndexInArray, b.vertexIndexInArray);
                        if (rungs.ContainsKey(key)) continue;
                        rungs[key] = true;
                        groups.Add(new ArrayList(new object[] { a, b }));
                    }
                }
                if (groups.Count == 0) continue;
                if (CollapseVertexGroups(mesh, groups)) changed = true;
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private static float RungLength(Component mesh, BaseVertex a, BaseVertex b)
        {
            return (mesh.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX - mesh.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX).Length();
        }
    }
}
