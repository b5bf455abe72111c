using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Commands that move the selected vertices: align on an axis, relax, height smooth and spherize.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// The vertices the current element selection covers, per mesh: the selected vertices,
        /// or the vertices of the selected edges or polygons.
        /// </summary>
        private Hashtable SelectedVerticesByMesh()
        {
            Hashtable table = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList verts = new ArrayList();
                switch (currentObjectMode)
                {
                    case ObjectMode.vertex:
                        foreach (Vertex v in mesh.ar_Vertexs) if (v != null && IsHardSelected(v)) verts.Add(v);
                        break;
                    case ObjectMode.edge:
                        foreach (Edge e in mesh.ar_Edges)
                        {
                            if (e == null || !e.selected) continue;
                            foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                                if (!verts.Contains(v)) verts.Add(v);
                        }
                        break;
                    case ObjectMode.polygon:
                        foreach (Polygon p in mesh.ar_Polys)
                        {
                            if (p == null || !p.selected) continue;
                            foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                                if (!verts.Contains(v)) verts.Add(v);
                        }
                        break;
                }
                if (verts.Count > 0) table[mesh] = verts;
            }
            return table;
        }

        private static Matrix WorldOf(BaseVertex v)
        {
            return v.component.frame != null ? v.component.frame.CombinedTransformationMatrix : Matrix.Identity;
        }

        private static Vector3 GetWorldPosition(BaseVertex v)
        {
            return Vector3.TransformCoordinate(BaseVertex.GetVertexPosition_General(v), WorldOf(v));
        }

        private static void SetWorldPosition(BaseVertex v, Vector3 p)
        {
            BaseVertex.SetVertexPosition_General(v, Vector3.TransformCoordinate(p, Matrix.Invert(WorldOf(v))));
        }

        /// <summary>
        /// Moves the covered vertices with move (world position in, world position out, given
        /// all covered vertices) as one undoable step, and rebuilds the meshes.
        /// </summary>
        private void MoveSelectedVertices(string description, Func<BaseVertex, ArrayList, Vector3> move)
        {
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject) return;
            Hashtable table = SelectedVerticesByMesh();
            if (table.Count == 0) return;
            ArrayList all = new ArrayList();
            foreach (ArrayList verts in table.Values) all.AddRange(verts);
            undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            // All new positions are computed from the old ones before any vertex moves.
            Vector3[] positions = new Vector3[all.Count];
            for (int i = 0; i < all.Count; i++) positions[i] = move((BaseVertex)all[i], all);
            for (int i = 0; i < all.Count; i++) SetWorldPosition((BaseVertex)all[i], positions[i]);
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(mesh, (ArrayList)entry.Value, false);
                mesh.changeFlags.transformed = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        private static Vector3 Center(ArrayList verts)
        {
            Vector3 c = Vector3.Zero;
            foreach (BaseVertex v in verts) c += GetWorldPosition(v);
            return verts.Count > 0 ? c * (1f / verts.Count) : c;
        }

        /// <summary>Puts the covered vertices on the plane through their center across one world axis (0 X, 1 Y, 2 Z).</summary>
        private void AlignSubobjectSelection(int axis)
        {
            Vector3 c = Vector3.Zero;
            bool centerKnown = false;
            MoveSelectedVertices("Align selection", delegate (BaseVertex v, ArrayList all)
            {
                if (!centerKnown) { c = Center(all); centerKnown = true; }
                Vector3 p = GetWorldPosition(v);
                if (axis == 0) p.X = c.X; else if (axis == 1) p.Y = c.Y; else p.Z = c.Z;
                return p;
            });
        }

        private void TransformAlignSubobjectSelection_X() { AlignSubobjectSelection(0); }
        private void TransformAlignSubobjectSelection_Y() { AlignSubobjectSelection(1); }
        private void TransformAlignSubobjectSelection_Z() { AlignSubobjectSelection(2); }

        /// <summary>Moves each covered vertex halfway to the average of its neighbours; open border vertices stay.</summary>
        public void RelaxSelection()
        {
            MoveSelectedVertices("Relax", delegate (BaseVertex v, ArrayList all)
            {
                Vector3 p = GetWorldPosition(v);
                foreach (Edge e in BaseVertex.GetAllEdges(v))
                {
                    if (e.IsOpenEdge()) return p;
                }
                BaseVertex[] adj = BaseVertex.GetAdjVertexArray(v);
                if (adj == null || adj.Length == 0) return p;
                Vector3 avg = Vector3.Zero;
                foreach (BaseVertex a in adj) avg += GetWorldPosition(a);
                avg *= 1f / adj.Length;
                return p + (avg - p) * 0.5f;
            });
        }

        /// <summary>
        /// Vertex "Height": moves each covered vertex up or down (world Y) halfway to the mean
        /// height of its neighbours, so bumps flatten while X and Z stay.
        /// </summary>
        public void HeightSmoothSelection()
        {
            MoveSelectedVertices("Height smooth", delegate (BaseVertex v, ArrayList all)
            {
                Vector3 p = GetWorldPosition(v);
                BaseVertex[] adj = BaseVertex.GetAdjVertexArray(v);
                if (adj == null || adj.Length == 0) return p;
                float height = 0f;
                foreach (BaseVertex a in adj) height += GetWorldPosition(a).Y;
                p.Y += (height / adj.Length - p.Y) * 0.5f;
                return p;
            });
        }

        /// <summary>Pushes the covered vertices onto the sphere around their center with their mean distance as radius.</summary>
        public void SpherizeSelection()
        {
            Vector3 c = Vector3.Zero;
            float radius = 0f;
            bool known = false;
            MoveSelectedVertices("Spherize", delegate (BaseVertex v, ArrayList all)
            {
                if (!known)
                {
                    c = Center(all);
                    foreach (BaseVertex o in all) radius += (GetWorldPosition(o) - c).Length();
                    radius /= all.Count;
                    known = true;
                }
                Vector3 d = GetWorldPosition(v) - c;
                float len = d.Length();
                return len < 1e-6f ? c + d : c + d * (radius / len);
            });
        }
    }
}
