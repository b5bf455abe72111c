using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// This class controls the vertex normal tool: the vertex under the cursor is picked (and
    /// captured) by a click, and the panel's buttons compute the normals of the target the panel
    /// names (or of all vertices), plain or face weighted, reverse them, lengthen or shorten them,
    /// or copy them from the positive symmetry side. The target is one normal of the captured
    /// vertex (the one of the face clicked on), all normals of the captured vertex or all normals
    /// of the selected vertices; with Unify the normals of each target vertex become one.
    /// </summary>
    public class NormalOp : BaseModelingOperation
    {
        private VertexNormalCtrl normalCtrl
        {
            get { return modelDesigner.mainForm.vertexModControl.vertexNormalCtrl; }
        }

        public NormalOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxNormal, modelDesigner.mainForm.vertexModControl.vertexNormalCtrl)
        {
            gbxSettings = normalCtrl.gbxMain;
            normalCtrl.cbxComputeNormalsClick = delegate (object sender, EventArgs e) { ComputeNormals(true, false); };
            normalCtrl.cbxComputeNormalsAllClick = delegate (object sender, EventArgs e) { ComputeNormals(false, false); };
            normalCtrl.cbxComputeNormalsWeightedNormalClick = delegate (object sender, EventArgs e) { ComputeNormals(true, true); };
            normalCtrl.cbxComputeNormalsAllWeightedNormalClick = delegate (object sender, EventArgs e) { ComputeNormals(false, true); };
            normalCtrl.cbxResymmetryClick = delegate (object sender, EventArgs e) { ResymmetryNormals(); };
            normalCtrl.cbxReverseClick = delegate (object sender, EventArgs e) { ScaleNormals(true, -1f, "Reverse normals"); };
            normalCtrl.cbxReverseAllClick = delegate (object sender, EventArgs e) { ScaleNormals(false, -1f, "Reverse normals"); };
            normalCtrl.cbxIncreaseClick = delegate (object sender, EventArgs e) { ScaleNormals(true, NormalLengthStep, "Increase normal length"); };
            normalCtrl.cbxDecreaseClick = delegate (object sender, EventArgs e) { ScaleNormals(true, 1f / NormalLengthStep, "Decrease normal length"); };
        }

        /// <summary>The factor one press of Increase (or, inverted, Decrease) Normal Length scales the normals by.</summary>
        private const float NormalLengthStep = 1.1f;

        // The vertex the last click captured, and which of its normals (smooth group) lies on the
        // face clicked on.
        private Vertex capturedVertex;
        private int capturedNormal;

        /// <summary>
        /// Picks the vertex under the cursor with the held selection operator and captures it.
        /// False when no vertex is under the cursor, so the caller can treat the click as made in
        /// empty space.
        /// </summary>
        public bool SelectAtPoint(int x, int y)
        {
            Vertex v = modelDesigner.streamLineEngine.HighlightedVertex;
            if (v == null || !(v.component is Component)) return false;
            modelDesigner.undoRedoManager.CreateVertexSelectionKey();
            ((Component)v.component).MergeVertexSelection(new ArrayList { v }, modelDesigner.selectionOperator);
            modelDesigner.changeFlags.selectionChanged = true;
            capturedVertex = v;
            capturedNormal = NormalAt(v, x, y);
            return true;
        }

        /// <summary>The smooth group of v that holds the face of v's mesh under (x, y); the first when none does.</summary>
        private int NormalAt(Vertex v, int x, int y)
        {
            object poly;
            Vector3 pt;
            modelDesigner.streamLineEngine.DetectPolygon((Component)v.component, x, y, out poly, out pt);
            VertexSmoothGroupInfo info = v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray];
            for (int i = 1; i < info.numSmoothGroups; i++)
            {
                if (VertexSmoothGroup.ContainsPoly(ref info.smoothGroupsExtended[i - 1], poly as BasePolygon)) return i;
            }
            return 0;
        }

        private bool SingleNormalTarget
        {
            get { return normalCtrl.rdbSingleNormal.Checked; }
        }

        /// <summary>
        /// The vertices the target buttons act on: the selected ones, or the captured one while its
        /// mesh is still a selected editable mesh.
        /// </summary>
        private Hashtable TargetVertices()
        {
            if (normalCtrl.rdbAllNormalsOfSelectedVertices.Checked) return MeshVertices(true);
            Hashtable table = new Hashtable();
            ArrayList verts = capturedVertex != null ? (ArrayList)MeshVertices(false)[capturedVertex.component] : null;
            if (verts != null && verts.Contains(capturedVertex)) table[capturedVertex.component] = new ArrayList { capturedVertex };
            return table;
        }

        /// <summary>Whether normal i of a vertex is changed: with the target buttons on a single normal target, only the captured one.</summary>
        private bool Targeted(bool selectedOnly, int i)
        {
            return !selectedOnly || !SingleNormalTarget || i == capturedNormal;
        }

        /// <summary>
        /// After a button: custom normals (oldNormals) that were not to change get their old values
        /// back, and with Unify on the target each vertex's normals become their mean direction at
        /// their mean length, as custom normals.
        /// </summary>
        private void FinishTarget(Component mesh, ArrayList verts, Hashtable oldNormals, bool selectedOnly)
        {
            bool unify = selectedOnly && !SingleNormalTarget && normalCtrl.cbxUnify.Checked;
            foreach (Vertex v in verts)
            {
                int n = mesh.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
                Vector3[] old = oldNormals != null ? (Vector3[])oldNormals[v] : null;
                Vector3 sum = Vector3.Zero;
                float length = 0f;
                for (int i = 0; i < n; i++)
                {
                    if (old != null && !Targeted(selectedOnly, i))
                    {
                        BaseVertex.SetNormal(v, i, old[i]);
                        v.normalCustomized = true;
                    }
                    sum += BaseVertex.GetNormal(v, i);
                    length += BaseVertex.GetNormal(v, i).Length();
                }
                if (unify && n > 1 && sum != Vector3.Zero)
                {
                    sum.Normalize();
                    for (int i = 0; i < n; i++) BaseVertex.SetNormal(v, i, sum * (length / n));
                    v.normalCustomized = true;
                }
            }
            mesh.normalsModified = true;
            mesh.UpdateRenderMeshNormals();
        }

        /// <summary>The custom normals of verts, by smooth group (the others follow the faces anyway).</summary>
        private static Hashtable CustomNormalsOf(Component mesh, ArrayList verts)
        {
            Hashtable normals = new Hashtable();
            foreach (Vertex v in verts)
            {
                if (!v.normalCustomized) continue;
                Vector3[] vs = new Vector3[mesh.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups];
                for (int i = 0; i < vs.Length; i++) vs[i] = BaseVertex.GetNormal(v, i);
                normals[v] = vs;
            }
            return normals;
        }

        /// <summary>The editable meshes of the selected objects, each with its picked (or all) vertices.</summary>
        private Hashtable MeshVertices(bool selectedOnly)
        {
            Hashtable table = new Hashtable();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component component in ch.components)
                {
                    if (component.Disabled) continue;
                    Component mesh = component.Subdivided ? (Component)component.baseMeshComponent : component;
                    ArrayList verts = new ArrayList();
                    foreach (Vertex v in mesh.ar_Vertexs)
                    {
                        if (v != null && (!selectedOnly || v.weight == 1f)) verts.Add(v);
                    }
                    if (verts.Count > 0) table[mesh] = verts;
                }
            }
            return table;
        }

        /// <summary>
        /// Recomputes the normals of the target (or of all vertices) from the surrounding faces
        /// (area weighted with faceWeighted), clearing custom normals, as one undo step.
        /// </summary>
        private void ComputeNormals(bool selectedOnly, bool faceWeighted)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = selectedOnly ? TargetVertices() : MeshVertices(false);
            if (table.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary(faceWeighted ? "Compute face weighted normals" : "Compute normals", null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                ArrayList targets = (ArrayList)entry.Value;
                Hashtable oldNormals = CustomNormalsOf(mesh, targets);
                ArrayList verts, polys;
                mesh.GetNormalUpdateAffectedPolygons(targets, out verts, out polys);
                foreach (BaseVertex v in targets) v.normalCustomized = false;
                // Only the target vertices take new normals; the faces around them give them.
                mesh.UpdateNormals(targets, polys, true, true, faceWeighted);
                if (selectedOnly) FinishTarget(mesh, targets, oldNormals, selectedOnly);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Scales the target's normals (or every smooth group normal of all vertices) by factor (-1
        /// reverses them) and keeps them as custom normals, as one undo step.
        /// </summary>
        private void ScaleNormals(bool selectedOnly, float factor, string description)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = selectedOnly ? TargetVertices() : MeshVertices(false);
            if (table.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    for (int i = 0; i < mesh.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        if (Targeted(selectedOnly, i)) BaseVertex.SetNormal(v, i, BaseVertex.GetNormal(v, i) * factor);
                    }
                    v.normalCustomized = true;
                }
                FinishTarget(mesh, (ArrayList)entry.Value, null, selectedOnly);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Gives the negative side the mirrored normals of the positive side, as one undo step.</summary>
        private void ResymmetryNormals()
        {
            if (modelDesigner.UIProcessBlocked) return;
            ArrayList meshes = new ArrayList();
            foreach (Component mesh in MeshVertices(false).Keys)
            {
                if (mesh.symmetryAxis > -1) meshes.Add(mesh);
            }
            if (meshes.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary("Resymmetry normals", null, meshes);
            foreach (Component mesh in meshes)
            {
                mesh.ApplySymmetryNormal();
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }
    }
}
