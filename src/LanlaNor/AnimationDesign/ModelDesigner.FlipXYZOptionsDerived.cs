/*
 * Mirrors the model designer's current selection from a small dialog with three axis check boxes.
 * The mirror point is the mean world position of the picked vertices. Pressing OK stores the ticks
 * in static fields and, if any axis is ticked, builds a scale vector of -1 or 1 per axis and
 * passes it to Flip. Flip collects each selected editable mesh's vertices through VerticesToFlip,
 * which reads the designer's object mode, and averages their world positions. It then writes each
 * mirrored vertex back in its mesh's local space inside one temporary undo entry, which is
 * confirmed at the end.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// The Flip XYZ dialog: mirrors the selection (vertices, edges or polygons, or whole
        /// meshes or objects) about its centre along the ticked world axes. An odd number of
        /// mirrored axes turns the polygons inside out, so their facing is flipped as well.
        /// The ticked axes are remembered for the next time.
        /// </summary>
        private class FlipXYZOptionsDerived : FrontOperationForm
        {
            /// <summary>
            /// These fields are static, so the ticks outlive one dialog and seed every later one in
            /// the same process. Only X starts ticked, and only OK writes the ticks back, so Cancel
            /// keeps the earlier values.
            /// </summary>
            private static bool flipXSaved = true;
            private static bool flipYSaved = false;
            private static bool flipZSaved = false;

            private ModelDesigner modelDesigner;
            private CheckBox cbxFlipX;
            private CheckBox cbxFlipY;
            private CheckBox cbxFlipZ;
            private Button btnOK;
            private Button btnCancel;

            public FlipXYZOptionsDerived(ModelDesigner modelDesigner, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(graphicWindow, parentForm)
            {
                this.modelDesigner = modelDesigner;
                this.cbxFlipX = new CheckBox { Text = "Flip X", Location = new System.Drawing.Point(12, 10), Size = new System.Drawing.Size(80, 20), Checked = flipXSaved };
                this.cbxFlipY = new CheckBox { Text = "Flip Y", Location = new System.Drawing.Point(12, 34), Size = new System.Drawing.Size(80, 20), Checked = flipYSaved };
                this.cbxFlipZ = new CheckBox { Text = "Flip Z", Location = new System.Drawing.Point(12, 58), Size = new System.Drawing.Size(80, 20), Checked = flipZSaved };
                this.btnOK = new Button { Text = "OK", Location = new System.Drawing.Point(100, 10), Size = new System.Drawing.Size(67, 26) };
                // Cancel closes the dialog through its DialogResult alone and has no click
                // handler, so nothing is flipped or saved.
                this.btnCancel = new Button { Text = "Cancel", Location = new System.Drawing.Point(100, 44), Size = new System.Drawing.Size(67, 26), DialogResult = DialogResult.Cancel };
                this.btnOK.Click += new EventHandler(this.btnOK_Click);
                this.Controls.AddRange(new Control[] { cbxFlipX, cbxFlipY, cbxFlipZ, btnOK, btnCancel });
                this.AcceptButton = this.btnOK;
                this.CancelButton = this.btnCancel;
                this.ClientSize = new System.Drawing.Size(180, 88);
                this.ControlBox = false;
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.Text = "  Flip XYZ";
                CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
            }

            private void btnOK_Click(object sender, EventArgs e)
            {
                // The ticks are stored before the check below, so an OK with no axis ticked is
                // still remembered and still closes with OK, but changes no geometry.
                flipXSaved = cbxFlipX.Checked;
                flipYSaved = cbxFlipY.Checked;
                flipZSaved = cbxFlipZ.Checked;
                if (flipXSaved || flipYSaved || flipZSaved)
                {
                    // Each ticked axis contributes -1 and each unticked one 1, so ticking X and Z
                    // gives (-1, 1, -1).
                    Flip(new Vector3(flipXSaved ? -1 : 1, flipYSaved ? -1 : 1, flipZSaved ? -1 : 1));
                }
                this.DialogResult = DialogResult.OK;
            }

            /// <summary>The vertices the flip moves in mesh, by the designer's object mode.</summary>
            private ArrayList VerticesToFlip(Component mesh)
            {
                // Keyed by vertex, so a vertex shared by several selected edges or polygons is
                // listed once; listing it twice would mirror it twice and put it back where it
                // was. The returned order follows the table, not the mesh.
                Hashtable table = new Hashtable();
                switch (modelDesigner.currentObjectMode)
                {
                    case ObjectMode.vertex:
                        foreach (Vertex v in mesh.ar_Vertexs) if (v != null && ModelDesigner.IsHardSelected(v)) table[v] = v;
                        break;
                    case ObjectMode.edge:
                        foreach (Edge ed in mesh.ar_Edges)
                        {
                            if (ed == null || !ed.selected) continue;
                            table[ed.GetVertA()] = ed.GetVertA();
                            table[ed.GetVertB()] = ed.GetVertB();
                        }
                        break;
                    case ObjectMode.polygon:
                        foreach (Polygon p in mesh.ar_Polys)
                        {
                            if (p == null || !p.selected) continue;
                            foreach (BaseVertex v in p.GetVertexArray()) table[v] = v;
                        }
                        break;
                    case ObjectMode.component:
                        // A mesh counts as picked when it or its subdivision component is
                        // selected, and then all of its vertices move.
                        if (mesh.Selected || (mesh.subdivisionComponent != null && mesh.subdivisionComponent.Selected))
                        {
                            foreach (Vertex v in mesh.ar_Vertexs) if (v != null) table[v] = v;
                        }
                        break;
                    default:
                        // In any other mode every non-null vertex of the mesh is taken.
                        foreach (Vertex v in mesh.ar_Vertexs) if (v != null) table[v] = v;
                        break;
                }
                return new ArrayList(table.Keys);
            }

            /// <summary>Mirrors the picked vertices of every selected editable mesh about their common world centre, as one undo step.</summary>
            private void Flip(Vector3 scale)
            {
                ArrayList meshes = new ArrayList(), vertLists = new ArrayList();
                Vector3 center = Vector3.Zero;
                int count = 0;
                foreach (Component mesh in modelDesigner.SelectedEditableMeshes())
                {
                    ArrayList verts = VerticesToFlip(mesh);
                    if (verts.Count == 0) continue;
                    meshes.Add(mesh);
                    vertLists.Add(verts);
                    foreach (BaseVertex v in verts)
                    {
                        // The centre is the plain mean over the picked vertices of all meshes, so
                        // the meshes are mirrored about one shared point rather than each about
                        // its own.
                        center += BaseVertex.ComputeWorldPosition(v);
                        count++;
                    }
                }
                // Returning before the undo entry is created leaves no empty undo step when
                // nothing is picked.
                if (count == 0) return;
                center /= count;
                // Two mirrored axes cancel out: (-1, 1, -1) has product 1, so facing is kept,
                // while one or three mirrored axes give a negative product.
                bool inverted = scale.X * scale.Y * scale.Z < 0;

                // The entry is opened before any vertex changes; ConfirmTemperaryKey closes it
                // only after every mesh is done.
                modelDesigner.undoRedoManager.CreateTemperary("Flip XYZ", null, meshes);
                for (int i = 0; i < meshes.Count; i++)
                {
                    Component mesh = (Component)meshes[i];
                    ArrayList verts = (ArrayList)vertLists[i];
                    // The mirrored point is computed in world space, so it must go back through
                    // the inverse of the mesh's frame transform before it is stored as a local
                    // position.
                    Matrix toLocal = Matrix.Invert(mesh.frame.CombinedTransformationMatrix);
                    Hashtable moved = new Hashtable();
                    foreach (BaseVertex v in verts)
                    {
                        Vector3 d = BaseVertex.ComputeWorldPosition(v) - center;
                        // Example: picked vertices at world x 0 and 4 give centre x 2. With X
                        // flipped, x 0 becomes 2 + (0 - 2) * -1 = 4, and x 4 becomes 0.
                        Vector3 w = center + new Vector3(d.X * scale.X, d.Y * scale.Y, d.Z * scale.Z);
                        mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(w, toLocal);
                        moved[v] = v;
                    }
                    if (inverted)
                    {
                        // Only polygons lying wholly in the mirrored part turn inside out.
                        ArrayList polys = new ArrayList();
                        foreach (Polygon p in mesh.ar_Polys)
                        {
                            if (p == null) continue;
                            bool all = true;
                            foreach (BaseVertex v in p.GetVertexArray())
                            {
                                if (!moved.ContainsKey(v)) { all = false; break; }
                            }
                            if (all) polys.Add(p);
                        }
                        if (polys.Count > 0) Util.FlipPolygons(mesh, polys, modelDesigner.IsSymmetryFlagOn);
                    }
                    // This runs after both the positions and the facing are updated, then the mesh
                    // is marked as transformed.
                    mesh.UpdateAfterDeforming(verts);
                    mesh.UpdateMesh();
                    mesh.changeFlags.transformed = true;
                }
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
        }
    }
}
