/*
 * Menu commands that edit the selected meshes' surface deform bindings, lattice control points and
 * isolated vertices. Each command returns at once while UIProcessBlocked is set. The lattice and
 * isolated-vertex commands first gather the affected components and stop if there are none. They
 * then wrap every edit between CreateTemperary and ConfirmTemperaryKey so it undoes as one step,
 * mark each component transformed, flag the selection as changed and redraw all views.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Menu commands for surface deform bindings, lattice control points and isolated vertices.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Re-fits the components attached to the selected objects' surfaces.</summary>
        private void UpdateSurfaceDeform()
        {
            if (UIProcessBlocked) return;
            CommandUtil.UpdateSurfaceDeform(this);
        }

        /// <summary>Removes the surface attachments of the selected objects.</summary>
        private void RemoveSurfaceDeformBinding()
        {
            if (UIProcessBlocked) return;
            CommandUtil.RemoveSurfaceDeformBinding(this);
        }

        /// <summary>The selected editable meshes that carry lattice control points.</summary>
        private ArrayList SelectedLatticeMeshes()
        {
            ArrayList meshes = new ArrayList();
            foreach (Component c in SelectedEditableMeshes())
            {
                // A mesh with a null lattice array has no control points, so it is left out and
                // never enters the undo record.
                if (c.ar_LatticeVertexs != null) meshes.Add(c);
            }
            return meshes;
        }

        /// <summary>Puts the lattice control points of the selected lattices back on their rest grid, as one undoable step.</summary>
        private void RestoreLatticeVertexPosition()
        {
            if (UIProcessBlocked) return;
            ArrayList meshes = SelectedLatticeMeshes();
            // The undo record is opened only after this check, so an empty selection leaves no
            // empty undo step behind.
            if (meshes.Count == 0) return;
            undoRedoManager.CreateTemperary("Restore lattice", null, meshes);
            foreach (Component c in meshes)
            {
                c.RestoreLatticeVertexPosition(true);
                c.changeFlags.transformed = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Moves each lattice control point of the selected lattices half way towards the average
        /// of its grid neighbours; the cage vertices bound to the points follow.
        /// </summary>
        private void SmoothLatticeVertexPosition()
        {
            if (UIProcessBlocked) return;
            ArrayList meshes = SelectedLatticeMeshes();
            if (meshes.Count == 0) return;
            undoRedoManager.CreateTemperary("Smooth lattice", null, meshes);
            foreach (Component c in meshes)
            {
                LatticeVertex[,,] lv = c.ar_LatticeVertexs;
                int nx = lv.GetLength(0), ny = lv.GetLength(1), nz = lv.GetLength(2);
                // New positions go into a separate buffer first, so every point averages its
                // neighbours' old positions; writing in place would let points moved earlier in
                // the sweep skew later ones.
                Vector3[,,] smoothed = new Vector3[nx, ny, nz];
                for (int x = 0; x < nx; x++)
                    for (int y = 0; y < ny; y++)
                        for (int z = 0; z < nz; z++)
                        {
                            if (lv[x, y, z] == null) continue;
                            Vector3 sum = Vector3.Zero;
                            int count = 0;
                            // Only the six face neighbours along plus and minus x, y and z are
                            // used, with no diagonals.
                            int[,] steps = { { -1, 0, 0 }, { 1, 0, 0 }, { 0, -1, 0 }, { 0, 1, 0 }, { 0, 0, -1 }, { 0, 0, 1 } };
                            for (int k = 0; k < 6; k++)
                            {
                                int ix = x + steps[k, 0], iy = y + steps[k, 1], iz = z + steps[k, 2];
                                // Neighbours outside the grid or null are skipped, so a full grid
                                // gives a corner point 3 neighbours and an inner point 6.
                                if (ix < 0 || iy < 0 || iz < 0 || ix >= nx || iy >= ny || iz >= nz || lv[ix, iy, iz] == null) continue;
                                sum += lv[ix, iy, iz].vPos;
                                count++;
                            }
                            // Example: a point at (0,0,0) whose three neighbours sum to (6,0,0)
                            // averages (2,0,0) and moves to (1,0,0). A point with no neighbours
                            // keeps its position.
                            smoothed[x, y, z] = count > 0 ? (lv[x, y, z].vPos + sum / count) * 0.5f : lv[x, y, z].vPos;
                        }
                ArrayList moved = new ArrayList();
                for (int x = 0; x < nx; x++)
                    for (int y = 0; y < ny; y++)
                        for (int z = 0; z < nz; z++)
                        {
                            LatticeVertex p = lv[x, y, z];
                            if (p == null) continue;
                            p.vPos = smoothed[x, y, z];
                            // Only a bound vertex of this same component with a valid index gets
                            // the new position copied into its geometry and is collected for
                            // UpdateAfterDeforming.
                            if (p.vertex != null && p.vertex.component == c && p.vertex.vertexIndexInArray > -1)
                            {
                                c.ar_VertexGeometryInfos[p.vertex.vertexIndexInArray].vPos_XXX = p.vPos;
                                moved.Add(p.vertex);
                            }
                        }
                // UpdateAfterDeforming is skipped when no bound vertex moved, but the component is
                // still marked transformed.
                if (moved.Count > 0) c.UpdateAfterDeforming(moved);
                c.changeFlags.transformed = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Deletes the isolated vertices (those without edges) of the selected meshes, as one undoable step.</summary>
        private void RemoveIsolatedVertices()
        {
            if (UIProcessBlocked) return;
            ArrayList meshes = new ArrayList();
            foreach (Component c in SelectedEditableMeshes())
            {
                // Only meshes that actually hold isolated vertices are collected, so the undo
                // record covers just those.
                if (c.ConvertISOVertexArrayToArrayList().Count > 0) meshes.Add(c);
            }
            if (meshes.Count == 0) return;
            undoRedoManager.CreateTemperary("Remove isolated vertices", null, meshes);
            foreach (Component c in meshes)
            {
                c.ClearISOVertexArray();
                // The mesh is rebuilt after the isolated vertices are cleared, so it reflects the
                // smaller vertex set.
                c.UpdateMesh();
                c.changeFlags.transformed = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
