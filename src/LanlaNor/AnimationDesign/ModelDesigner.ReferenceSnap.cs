/*
 * Snaps selected vertices onto the retopology reference surface, and grows the polygon selection
 * by casting lines along the view. SelectedSubobjectVertices turns the current mode's selection
 * into one vertex set per mesh. ReferenceSnap casts one line per vertex against the reference
 * through the scene explorer and writes each hit back as a local position, all under one temporary
 * undo key that is confirmed only if some vertex moved. ProjectPolygonSelection casts from each
 * selected polygon's centre against the triangles of its own mesh with RayTriangleDistance, then
 * reselects through SelectPolygonsWhere.
 */
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Snapping the selected vertices onto the retopology reference surface, along their
    /// normals or along the view direction, and projecting the polygon selection along the view.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The vertices of the selected vertices, edges or polygons of mesh, by the current mode.</summary>
        private ArrayList SelectedSubobjectVertices(Component mesh)
        {
            // Keyed by vertex, so a vertex shared by several selected edges or polygons is listed
            // once; two selected edges meeting at one vertex give three vertices, not four. The
            // result follows hashtable order, not mesh order.
            Hashtable table = new Hashtable();
            if (currentObjectMode == ObjectMode.vertex)
            {
                foreach (Vertex v in mesh.ar_Vertexs) if (v != null && IsHardSelected(v)) table[v] = v;
            }
            else if (currentObjectMode == ObjectMode.edge)
            {
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e == null || !e.selected) continue;
                    table[e.GetVertA()] = e.GetVertA();
                    table[e.GetVertB()] = e.GetVertB();
                }
            }
            else if (currentObjectMode == ObjectMode.polygon)
            {
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p == null || !p.selected) continue;
                    foreach (BaseVertex v in p.GetVertexArray()) table[v] = v;
                }
            }
            // In any other mode the table stays empty and an empty list is returned.
            return new ArrayList(table.Keys);
        }

        /// <summary>
        /// Moves each selected vertex to where the line through it (along its normal, or along
        /// the view direction) meets the reference surface; vertices whose line misses stay.
        /// </summary>
        private void ReferenceSnap(bool alongNormal, string description)
        {
            // Returns before any undo key is taken, so a blocked UI or a missing reference leaves
            // no undo step.
            if (UIProcessBlocked || !sceneExplorerControl.HasRetopoReferenceObject) return;
            Matrix viewInverse = Matrix.Invert(graphicWindow.matView);
            // The third row of the inverse view matrix is the camera's forward axis in world
            // space.
            Vector3 viewDir = Vector3.Normalize(new Vector3(viewInverse.M31, viewInverse.M32, viewInverse.M33));
            Hashtable table = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList verts = SelectedSubobjectVertices(mesh);
                if (verts.Count > 0) table[mesh] = verts;
            }
            // Meshes without selected vertices are never entered in the table, and with none at
            // all no undo key is created.
            if (table.Count == 0) return;
            undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            bool moved = false;
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                Matrix toWorld = mesh.frame.CombinedTransformationMatrix;
                Matrix toLocal = Matrix.Invert(toWorld);
                ArrayList snapped = new ArrayList();
                foreach (BaseVertex v in (ArrayList)entry.Value)
                {
                    Vector3 p = BaseVertex.ComputeWorldPosition(v);
                    // The averaged normal is taken from mesh space to world space and normalized,
                    // so both the ray origin and its direction are in world space.
                    Vector3 dir = alongNormal ? Vector3.Normalize(Vector3.TransformNormal(BaseVertex.GetAverageNormal(v), toWorld)) : viewDir;
                    Vector3 hit;
                    // A vertex whose line misses the reference keeps its position and is not
                    // passed on for the deform update.
                    if (sceneExplorerControl.GetNonScreenIntersectPoint(p, dir, out hit))
                    {
                        // The hit is in world space and is stored through the inverse of the same
                        // combined matrix, so after the frame transform the vertex sits exactly on
                        // the hit.
                        mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(hit, toLocal);
                        snapped.Add(v);
                    }
                }
                if (snapped.Count == 0) continue;
                moved = true;
                // Only the vertices that moved are passed for the deform update.
                mesh.UpdateAfterDeforming(snapped);
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
            }
            // When no vertex in any mesh moved, the key is unconfirmed, so no empty undo step is
            // left behind.
            if (moved) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        private void ReferenceSnap_Normal() { ReferenceSnap(true, "Reference snap (normal)"); }
        private void ReferenceSnap_Projection() { ReferenceSnap(false, "Reference snap (projection)"); }

        /// <summary>Distance along the ray to triangle a b c, or -1 when the ray misses it.</summary>
        private static float RayTriangleDistance(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c)
        {
            // u and v are the barycentric coordinates of the hit, and t is its distance along dir.
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 h = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, h);
            // A determinant near zero means the ray runs parallel to the triangle's plane.
            if (System.Math.Abs(det) < 1e-12f) return -1;
            Vector3 s = origin - a;
            float u = Vector3.Dot(s, h) / det;
            if (u < 0 || u > 1) return -1;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(dir, q) / det;
            if (v < 0 || u + v > 1) return -1;
            // The result may be negative for a hit behind the origin, and callers filter it. For
            // example, origin (0.2,0.2,-1) with dir (0,0,1) against triangle
            // (0,0,0),(1,0,0),(0,1,0) gives det -1, u 0.2, v 0.2 and t 1.
            return Vector3.Dot(e2, q) / det;
        }

        /// <summary>
        /// Adds to the polygon selection, for each selected polygon, the nearest other polygon of
        /// its mesh that the view line through its centre meets behind it (or in front of it).
        /// </summary>
        private void ProjectPolygonSelection(bool backwards, string description)
        {
            if (currentObjectMode != ObjectMode.polygon) return;
            Matrix viewInverse = Matrix.Invert(graphicWindow.matView);
            Vector3 dir = Vector3.Normalize(new Vector3(viewInverse.M31, viewInverse.M32, viewInverse.M33));
            // Backwards keeps the camera's forward direction, away from the viewer. Otherwise the
            // line points toward the viewer.
            if (!backwards) dir = -dir;
            Hashtable chosen = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList selected = new ArrayList();
                foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected && !p.hidden) selected.Add(p);
                foreach (Polygon p in selected)
                {
                    // Each selected polygon keeps its own selection.
                    chosen[p] = true;
                    BaseVertex[] pv = p.GetVertexArray();
                    Vector3 center = Vector3.Zero;
                    foreach (BaseVertex v in pv) center += BaseVertex.ComputeWorldPosition(v);
                    // The centre is the plain average of the polygon's world vertex positions.
                    center *= 1f / pv.Length;
                    Polygon nearest = null;
                    float best = float.MaxValue;
                    foreach (Polygon q in mesh.ar_Polys)
                    {
                        if (q == null || q == p || q.hidden) continue;
                        BaseVertex[] qv = q.GetVertexArray();
                        Vector3 q0 = BaseVertex.ComputeWorldPosition(qv[0]);
                        // The polygon is split into a fan from its first vertex, so a quad is
                        // tested as triangles 0,1,2 and 0,2,3.
                        for (int k = 1; k + 1 < qv.Length; k++)
                        {
                            float t = RayTriangleDistance(center, dir, q0, BaseVertex.ComputeWorldPosition(qv[k]), BaseVertex.ComputeWorldPosition(qv[k + 1]));
                            // t above 1e-6 keeps only hits ahead of the centre and skips a hit at
                            // the centre itself. The smallest t over every triangle of every other
                            // polygon wins.
                            if (t > 1e-6f && t < best)
                            {
                                best = t;
                                nearest = q;
                            }
                        }
                    }
                    if (nearest != null) chosen[nearest] = true;
                }
            }
            // The new selection is every selected polygon plus the nearest hits, taken across all
            // the meshes at once.
            SelectPolygonsWhere(p => chosen.ContainsKey(p), description);
        }

        private void ProjectPolygonSelectionBack() { ProjectPolygonSelection(true, "Project Polygon Selection Back"); }
        private void ProjectPolygonSelectionFront() { ProjectPolygonSelection(false, "Project Polygon Selection Front"); }
    }
}
