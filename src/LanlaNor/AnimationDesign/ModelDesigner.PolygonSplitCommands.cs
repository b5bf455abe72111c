/*
 * Replaces selected polygons with smaller ones and records each command as one undoable step.
 * PokePolys and QuadTriPolys each supply a splitter that turns one polygon into lists of corners.
 * ReplaceSelectedPolygons creates the pieces mesh by mesh, removes the originals and leaves the
 * new pieces selected. Turn45FlowPolys does its own pass: it computes every selected polygon's
 * centre first, then builds one piece per edge, and reuses each centre vertex once it has been
 * created. All three commands leave polygon mode unchanged, then rebuild each changed mesh and
 * redraw every view.
 */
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
            // The splitter works on one polygon at a time. The centre is the mean of the corner
            // positions: a square with corners (0,0,0), (2,0,0), (2,2,0) and (0,2,0) gets the
            // centre (1,1,0).
            ReplaceSelectedPolygons("Poke polygons", delegate (Component mesh, Polygon p)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                Vector3 center = Vector3.Zero;
                foreach (BaseVertex v in verts) center += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                center *= 1f / verts.Length;
                ArrayList result = new ArrayList();
                for (int i = 0; i < verts.Length; i++)
                {
                    // Each edge gives one triangle, and the modulo joins the last corner back to
                    // the first, so a quad becomes four triangles. The centre is passed as a
                    // Vector3, so ReplaceSelectedPolygons creates it as a vertex once and every
                    // triangle shares it.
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
                // Triangles and quads return null, so ReplaceSelectedPolygons leaves them as they
                // are.
                if (verts.Length <= 4) return null;
                ArrayList result = new ArrayList();
                int i = 1;
                // Each quad steps two corners on from corner 0. With 7 corners the loop gives
                // (0,1,2,3) and (0,3,4,5), then stops at i = 5 because 7 < 7 fails.
                for (; i + 2 < verts.Length; i += 2)
                {
                    result.Add(new ArrayList(new object[] { verts[0], verts[i], verts[i + 1], verts[i + 2] }));
                }
                // A single corner left over forms the closing triangle: with 7 corners this is
                // (0,5,6), and with 5 corners it is (0,3,4). An even count such as 6 gives two
                // quads and no triangle.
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
            // Nothing happens outside polygon mode or while the UI is blocked, and no undo step is
            // opened.
            if (UIProcessBlocked || currentObjectMode != ObjectMode.polygon) return;
            ArrayList meshes = SelectedEditableMeshes();
            // The temporary undo step opens before any mesh is touched. The step is then kept or
            // dropped according to changed.
            undoRedoManager.CreateTemperary(description, null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList replaced = new ArrayList();
                ArrayList created = new ArrayList();
                // The selected polygons are listed before any change is made, so the pieces
                // created below are never split again in the same pass.
                ArrayList selectedPolys = VisiblePolygonsOf(mesh, true);
                foreach (Polygon p in selectedPolys)
                {
                    ArrayList cornerLists = splitter(mesh, p);
                    // A polygon with no pieces stays where it is and is not added to replaced.
                    if (cornerLists == null || cornerLists.Count == 0) continue;
                    // madeVertex is reset for each polygon. Every Vector3 in that polygon's corner
                    // lists maps to this one vertex, so a splitter can add at most one new vertex
                    // per polygon.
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
                        // The first vertex that a call reports creating becomes the shared vertex
                        // for the polygon's remaining pieces.
                        if (newVertices.Count > 0) madeVertex = (BaseVertex)newVertices[0];
                        if (newPoly != null) created.Add(newPoly);
                    }
                    replaced.Add(p);
                }
                // A mesh where nothing was replaced is not rebuilt, and it does not count as a
                // change.
                if (replaced.Count == 0) continue;
                // RemovePolygons takes the selected flag as the removal mark.
                foreach (Polygon p in created) p.selected = false;
                // Selected polygons that the splitter left alone are cleared for the removal, so
                // only the replaced polygons carry the mark.
                foreach (Polygon p in selectedPolys) p.selected = replaced.Contains(p);
                Util.RemovePolygons(mesh, replaced);
                // The untouched polygons get their selection back. Together with the new pieces
                // they form the selection after the command.
                foreach (Polygon p in selectedPolys) if (!replaced.Contains(p)) p.selected = true;
                foreach (Polygon p in created) p.selected = true;
                // The mesh selection follows the polygons, and then the mesh is rebuilt and
                // flagged as transformed.
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
                changed = true;
            }
            // The undo step is kept only if at least one mesh changed; otherwise the empty step is
            // dropped.
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            // The selection flag and the redraw happen even when nothing changed.
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Turns the edge flow of the selected polygons by 45 degrees: each edge shared by two
        /// selected polygons becomes a quad through its ends and the centres of both polygons,
        /// each other edge a triangle with the centre of its polygon. One undoable step.
        /// </summary>
        private void Turn45FlowPolys()
        {
            if (UIProcessBlocked || currentObjectMode != ObjectMode.polygon) return;
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary("Turn 45 flow", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList selectedPolys = VisiblePolygonsOf(mesh, true);
                // A mesh with no selected visible polygon is skipped and does not count as a
                // change.
                if (selectedPolys.Count == 0) continue;
                // centerOf maps each polygon to its centre. The value starts as a Vector3 position
                // and is replaced by the created vertex once a piece has made it.
                Hashtable centerOf = new Hashtable();
                foreach (Polygon p in selectedPolys)
                {
                    Vector3 center = Vector3.Zero;
                    BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                    foreach (BaseVertex v in verts) center += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    centerOf[p] = center * (1f / verts.Length);
                }
                ArrayList created = new ArrayList();
                Hashtable doneEdges = new Hashtable();
                foreach (Polygon p in selectedPolys)
                {
                    BaseVertex[] v = BasePolygon.GetVertexArray(p);
                    for (int i = 0; i < v.Length; i++)
                    {
                        BaseVertex a = v[i], b = v[(i + 1) % v.Length];
                        Polygon q = null;
                        // The neighbour is another selected polygon that holds both ends of the
                        // edge; if several do, the last one in the list wins. Polygons outside the
                        // selection are never checked.
                        foreach (Polygon other in selectedPolys)
                        {
                            if (other != p && System.Array.IndexOf(BasePolygon.GetVertexArray(other), a) >= 0
                                && System.Array.IndexOf(BasePolygon.GetVertexArray(other), b) >= 0) q = other;
                        }
                        ArrayList owners = new ArrayList();
                        ArrayList corners = new ArrayList();
                        if (q != null)
                        {
                            // The key is the same from either side: an edge between vertices 7 and
                            // 3 gives "3_7" whichever polygon is visited first, so the second
                            // visit skips it.
                            string key = System.Math.Min(a.vertexIndexInArray, b.vertexIndexInArray) + "_" + System.Math.Max(a.vertexIndexInArray, b.vertexIndexInArray);
                            if (doneEdges.ContainsKey(key)) continue;
                            doneEdges[key] = true;
                            // The corners run a, neighbour centre, b, own centre, so the quad
                            // crosses the shared edge. owners records, for each corner, which
                            // polygon's centre it is.
                            corners.Add(a); corners.Add(centerOf[q]); corners.Add(b); corners.Add(centerOf[p]);
                            owners.Add(null); owners.Add(q); owners.Add(null); owners.Add(p);
                        }
                        else
                        {
                            // An edge with no selected neighbour becomes a triangle with the
                            // centre of its own polygon.
                            corners.Add(a); corners.Add(b); corners.Add(centerOf[p]);
                            owners.Add(null); owners.Add(null); owners.Add(p);
                        }
                        Polygon newPoly;
                        ArrayList newVertices;
                        Util.CreatePolygon(mesh, corners, null, out newPoly, out newVertices);
                        // A centre given as a position became a new vertex; later polygons share it.
                        int n = 0;
                        // The created vertices are matched to the Vector3 corners in order. For
                        // two selected quads sharing one edge, the result is one quad plus six
                        // triangles, which share two new centre vertices.
                        for (int k = 0; k < corners.Count; k++)
                        {
                            if (corners[k] is Vector3 && n < newVertices.Count) centerOf[owners[k]] = newVertices[n++];
                        }
                        if (newPoly != null) created.Add(newPoly);
                    }
                }
                // The new pieces are cleared so that RemovePolygons removes only the old
                // selection. Afterwards they become the selection.
                foreach (Polygon p in created) p.selected = false;
                Util.RemovePolygons(mesh, selectedPolys);
                foreach (Polygon p in created) p.selected = true;
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
                // Any mesh with a selection counts as changed, even if no piece was created.
                changed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
