using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Polygon commands that replace each selected polygon by a set of smaller ones.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Corner lists (each an ArrayList of vertices, a Vector3 standing for one new vertex) replacing a polygon; null keeps it.</summary>
        private delegate ArrayList PolygonSplitter(Component mesh, Polygon p);

        /// <summary>Splits each selected polygon into a triangle fan around a new vertex at its centre.</summary>
        private void PokePolys()
        {
            ReplaceSelectedPolygons("Poke polygons", delegate (Component mesh, Polygon p)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                Vector3 center = Vector3.Zero;
                foreach (BaseVertex v in verts) center += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                center *= 1f / verts.Length;
                ArrayList result = new ArrayList();
                for (int i = 0; i < verts.Length; i++)
                {
                    result.Add(new ArrayList(new object[] { verts[i], verts[(i + 1) % verts.Length], center }));
                }
                return result;
            });
        }

        /// <summary>Divides each selected n-gon (more than four corners) into a fan of quads from its first corner, ending with a triangle when the count is odd.</summary>
        private void QuadTriPolys()
        {
            ReplaceSelectedPolygons("Divide n-gons", delegate (Component mesh, Polygon p)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                if (verts.Length <= 4) return null;
                ArrayList result = new ArrayList();
                int i = 1;
                for (; i + 2 < verts.Length; i += 2)
                {
                    result.Add(new ArrayList(new object[] { verts[0], verts[i], verts[i + 1], verts[i + 2] }));
                }
                if (i + 1 < verts.Length)
                {
                    result.Add(new ArrayList(new object[] { verts[0], verts[i], verts[i + 1] }));
                }
                return result;
            });
        }

        /// <summary>
        /// Replaces each selected visible polygon of the selected editable meshes by the polygons
        /// splitter gives, which end up selected, as one undoable step.
        /// </summary>
        private void ReplaceSelectedPolygons(string description, PolygonSplitter splitter)
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.polygon) return;
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary(description, null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList replaced = new ArrayList();
                ArrayList created = new ArrayList();
                ArrayList selectedPolys = VisiblePolygonsOf(mesh, true);
                foreach (Polygon p in selectedPolys)
                {
                    ArrayList cornerLists = splitter(mesh, p);
                    if (cornerLists == null || cornerLists.Count == 0) continue;
                    BaseVertex madeVertex = null;
                    foreach (ArrayList corners in cornerLists)
                    {
                        if (madeVertex != null)
                        {
                            for (int i = 0; i < corners.Count; i++)
                                if (corners[i] is Vector3) corners[i] = madeVertex;
                        }
                        Polygon newPoly;
                        ArrayList newVertices;
                        Util.CreatePolygon(mesh, corners, null, out newPoly, out newVertices);
                        if (newVertices.Count > 0) madeVertex = (BaseVertex)newVertices[0];
                        if (newPoly != null) created.Add(newPoly);
                    }
                    replaced.Add(p);
                }
                if (replaced.Count == 0) continue;
                // RemovePolygons takes the selected flag as the removal mark.
                foreach (Polygon p in created) p.selected = false;
                foreach (Polygon p in selectedPolys) p.selected = replaced.Contains(p);
                Util.RemovePolygons(mesh, replaced);
                foreach (Polygon p in selectedPolys) if (!replaced.Contains(p)) p.selected = true;
                foreach (Polygon p in created) p.selected = true;
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
                changed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
