using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Polygon commands run on the selected polygons of the edited meshes, and the selection as
    /// a list of items.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Runs edit on the selected polygons of each selected editable mesh (with
        /// highlightedOnly, on the polygon under the cursor) as one undoable step; edit returns
        /// true when it changed the mesh, which is then rebuilt.
        /// </summary>
        private void EditSelectedPolygons(string description, bool highlightedOnly, Func<Component, ArrayList, bool> edit)
        {
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject) return;
            Hashtable table = new Hashtable();
            if (highlightedOnly)
            {
                Polygon hp = this.streamLineEngine.HighlightedPoly;
                if (hp != null && hp.ContainedInComponent())
                {
                    table[hp.component] = new ArrayList { hp };
                }
            }
            else
            {
                foreach (Component mesh in SelectedEditableMeshes())
                {
                    ArrayList polys = new ArrayList();
                    foreach (Polygon p in mesh.ar_Polys)
                    {
                        if (p != null && p.selected && !p.hidden) polys.Add(p);
                    }
                    if (polys.Count > 0) table[mesh] = polys;
                }
            }
            EditMeshes(description, table, edit);
        }

        /// <summary>
        /// Runs edit on each mesh of table (mesh to its elements) as one undoable step; a mesh
        /// edit changed is rebuilt. Nothing is recorded when table is empty.
        /// </summary>
        private void EditMeshes(string description, Hashtable table, Func<Component, ArrayList, bool> edit)
        {
            if (table.Count == 0) return;
            undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            bool changed = false;
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                if (edit(mesh, (ArrayList)entry.Value))
                {
                    changed = true;
                    mesh.meshNotUpdated = true;
                    mesh.UpdateMesh();
                    mesh.changeFlags.transformed = true;
                }
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private void TriangulatePolys() { TriangulatePolys(false); }

        /// <summary>Splits the selected polygons (or the one under the cursor) into triangles.</summary>
        private void TriangulatePolys(bool highlightedOnly)
        {
            EditSelectedPolygons("Triangulate", highlightedOnly, delegate (Component mesh, ArrayList polys)
            {
                bool changed = false;
                foreach (Polygon p in polys)
                {
                    if (p.ContainedInComponent() && Util.TriangulatPolygon(mesh, p).Count > 0) changed = true;
                }
                return changed;
            });
        }

        /// <summary>Re-divides the selected polygons into well shaped ones.</summary>
        private void OptimizePolygons()
        {
            EditSelectedPolygons("Optimize polygons", false, delegate (Component mesh, ArrayList polys)
            {
                bool changed;
                Util.OptimizePolygons(mesh, polys, out changed);
                return changed;
            });
        }

        /// <summary>
        /// The selected objects, whatever the element mode: the UV editor, which works in polygon mode
        /// on the objects' meshes, reads its first entry (HasContents).
        /// </summary>
        public ArrayList Selection
        {
            get { return AllSelectedCharacters; }
        }

        /// <summary>Fires the stream line tool that ran last again.</summary>
        public void RepeatLastStreamLineTool()
        {
            this.streamLineEngine.ActivateLastUsedStreamLineTool(null);
        }

        /// <summary>Rotates the start vertex of each selected retopology polygon to the one that best fits the reference surface.</summary>
        private void RewindPolygons_Retopo()
        {
            EditSelectedPolygons("Rewind polygons", false, delegate (Component mesh, ArrayList polys)
            {
                bool changed = false;
                foreach (Polygon p in polys)
                {
                    if (Util.RewindRetopoPolygon(p, false, true, true)) changed = true;
                }
                return changed;
            });
        }
    }
}
