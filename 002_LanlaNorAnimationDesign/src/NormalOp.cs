using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// This class controls the vertex normal tool: the vertex under the cursor is picked by a
    /// click, and the panel's buttons compute the normals of the selected (or all) vertices,
    /// plain or face weighted, reverse them, lengthen or shorten them, or copy them from the
    /// positive symmetry side.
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

        /// <summary>
        /// Picks the vertex under the cursor with the held selection operator. False when no
        /// vertex is under the cursor, so the caller can treat the click as made in empty space.
        /// </summary>
        public bool SelectAtPoint(int x, int y)
        {
            Vertex v = modelDesigner.streamLineEngine.HighlightedVertex;
            if (v == null || !(v.component is Component)) return false;
            modelDesigner.undoRedoManager.CreateVertexSelectionKey();
            ((Component)v.component).MergeVertexSelection(new ArrayList { v }, modelDesigner.selectionOperator);
            modelDesigner.changeFlags.selectionChanged = true;
            return true;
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

        /// <summary>Recomputes the normals from the surrounding faces (area weighted with faceWeighted), clearing custom normals, as one undo step.</summary>
        private void ComputeNormals(bool selectedOnly, bool faceWeighted)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = MeshVertices(selectedOnly);
            if (table.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary(faceWeighted ? "Compute face weighted normals" : "Compute normals", null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                ArrayList verts, polys;
                mesh.GetNormalUpdateAffectedPolygons((ArrayList)entry.Value, out verts, out polys);
                foreach (BaseVertex v in verts) v.normalCustomized = false;
                mesh.UpdateNormals(verts, polys, true, false, faceWeighted);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Scales every smooth group normal of the picked (or all) vertices by factor (-1 reverses
        /// them) and keeps them as custom normals, as one undo step.
        /// </summary>
        private void ScaleNormals(bool selectedOnly, float factor, string description)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = MeshVertices(selectedOnly);
            if (table.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    for (int i = 0; i < mesh.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        BaseVertex.SetNormal(v, i, BaseVertex.GetNormal(v, i) * factor);
                    }
                    v.normalCustomized = true;
                }
                mesh.normalsModified = true;
                mesh.UpdateRenderMeshNormals();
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
