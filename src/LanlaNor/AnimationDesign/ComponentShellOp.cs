using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The mesh shell tool, tied to its button and option panel.</summary>
    public class ComponentShellOp : BaseModelingOperation
    {
        private ComponentShellCtrl Ctrl
        {
            get { return modelDesigner.mainForm.componentModControl.componentShellCtrl; }
        }

        public ComponentShellOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxShell, modelDesigner.mainForm.componentModControl.componentShellCtrl)
        {
            gbxSettings = modelDesigner.mainForm.componentModControl.componentShellCtrl.gbxMain;
            Ctrl.createShell = new ComponentShellCtrl.CreateShell(this.CreateShell);
        }

        public override void Begin()
        {
            Ctrl.UpdateUI();

            base.Begin();
        }

        /// <summary>
        /// Handler of the panel's Create: gives the selected polygons of each selected mesh (all its
        /// polygons when none is selected) the panel's thickness, as one undo step.
        /// </summary>
        private void CreateShell()
        {
            if (modelDesigner.UIProcessBlocked || Ctrl.Thickness == 0f) return;
            ArrayList meshes = modelDesigner.AllSelectedEditableMeshes;
            if (meshes.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary("Shell", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                if (Shell(mesh))
                {
                    mesh.UpdateMesh();
                    changed = true;
                }
            }
            if (changed) modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            else modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// A copy of the polygons is moved back by the thickness (with In both directions half of
        /// it, the originals moving the other half forward) and turned round, and Segments rows of
        /// quads join the two layers along the polygons' open border; selected polygons are split
        /// from the unselected ones first, so that the border runs there too (a mesh without one
        /// is shelled only with Allow closed mesh). The direction at a vertex keeps the faces'
        /// distance (Default), is its normal (Vertex normal) or the chosen axis on the normal's
        /// side; Random Weight shortens each vertex's move by up to that part. Each layer's move
        /// (A the originals', B the copy's) is scaled by the vertex's soft selection weight and by
        /// the mean material alpha of its polygons, as the Weight Control boxes say. With
        /// overlapping fixing, each run of copy polygons with an edge the move turned over (to
        /// within Max merge angle of pointing back) is merged into its centre and welded there.
        /// </summary>
        private bool Shell(Component mesh)
        {
            ArrayList polys = new ArrayList();
            foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected) polys.Add(p);
            if (polys.Count == 0) foreach (Polygon p in mesh.ar_Polys) if (p != null) polys.Add(p);
            if (polys.Count < mesh.totalNumPolys) Util.SplitPolygons(mesh, polys, false, false);
            Hashtable inSet = new Hashtable();
            foreach (Polygon p in polys) inSet[p] = true;

            // open border edges, each as its two corners in the order its polygon runs them
            ArrayList border = new ArrayList();
            Hashtable dirs = new Hashtable();
            Random random = new Random();
            int axis = Ctrl.ConstraintAxis;
            Vector3 axisDir = axis == 0 ? Vector3.UnitX : (axis == 1 ? Vector3.UnitY : Vector3.UnitZ);
            float back = Ctrl.InBothDirections ? 0.5f * Ctrl.Thickness : Ctrl.Thickness;
            float front = Ctrl.Thickness - back;
            foreach (Polygon p in polys)
            {
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                for (int i = 0; i < pv.Length; i++)
                {
                    BaseEdge e = BaseVertex.GetCommonEdge(pv[i], pv[(i + 1) % pv.Length]);
                    if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null) border.Add(new BaseVertex[] { pv[i], pv[(i + 1) % pv.Length] });
                    if (dirs.Contains(pv[i])) continue;
                    ArrayList around = new ArrayList();
                    foreach (BasePolygon q in BaseVertex.GetAllPolysFromEdges(pv[i])) if (inSet.Contains(q)) around.Add(q);
                    Vector3 normal = BaseVertex.GetAverageNormal(pv[i], around);
                    Vector3 dir = axis >= 0 ? (Vector3.Dot(normal, axisDir) < 0 ? -axisDir : axisDir)
                        : (Ctrl.UseVertexNormalDir ? normal : BaseVertex.GetTransformVector(pv[i], around));
                    dir *= 1f - (float)Ctrl.nudRandomWeight.Value * (float)random.NextDouble();
                    dirs[pv[i]] = new Vector3[] { dir * front * LayerWeight((Vertex)pv[i], around, Ctrl.cbxUseSoftSelectionA, Ctrl.UseMaterialA),
                        dir * back * LayerWeight((Vertex)pv[i], around, Ctrl.cbxUseSoftSelectionB, Ctrl.UseMaterialB) };
                }
            }
            if (polys.Count == 0 || (border.Count == 0 && !Ctrl.AllowClosedMesh)) return false;

            ArrayList copies, copyEdges, copyVertices;
            Hashtable polyCopies, edgeCopies, vertexCopies;
            Util.DuplicatePolygons(mesh, polys, false, out copies, out copyEdges, out copyVertices, out polyCopies, out edgeCopies, out vertexCopies);
            Hashtable edgeDirs = new Hashtable();
            foreach (BaseEdge e in copyEdges) edgeDirs[e] = Vector3.Normalize(EdgeVector(mesh, e));
            foreach (DictionaryEntry entry in dirs)
            {
                Vertex v = (Vertex)entry.Key;
                Vector3 pos = mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = pos + ((Vector3[])entry.Value)[0];
                mesh.ar_VertexGeometryInfos[((Vertex)vertexCopies[v]).vertexIndexInArray].vPos_XXX = pos - ((Vector3[])entry.Value)[1];
            }
            ArrayList collapsed = new ArrayList();
            if (Ctrl.AutoFixEnabled)
            {
                ArrayList turned = new ArrayList();
                foreach (Polygon q in copies)
                {
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(q))
                    {
                        if (Vector3.Dot(Vector3.Normalize(EdgeVector(mesh, e)), (Vector3)edgeDirs[e]) < -Math.Cos(Ctrl.MergeAngle * Math.PI / 180.0))
                        {
                            turned.Add(q);
                            break;
                        }
                    }
                }
                foreach (Util.PolygonSelectionGroup group in Util.BuildPolygonSelectionGroups(turned))
                {
                    Hashtable corners = new Hashtable();
                    Vector3 centre = Vector3.Zero;
                    foreach (Polygon q in group.polys) foreach (BaseVertex v in BasePolygon.GetVertexArray(q)) corners[v] = v;
                    foreach (Vertex v in corners.Keys) centre += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX / corners.Count;
                    foreach (Vertex v in corners.Keys) mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = centre;
                    collapsed.Add(new ArrayList(corners.Keys));
                }
            }
            Util.FlipPolygons(mesh, copies);

            // each border corner's row of vertices from the original layer to the copy
            int segments = Math.Max(1, Ctrl.Segments);
            Hashtable rows = new Hashtable();
            foreach (BaseVertex[] edge in border)
            {
                foreach (BaseVertex v in edge)
                {
                    if (rows.Contains(v)) continue;
                    Vertex[] row = new Vertex[segments + 1];
                    row[0] = (Vertex)v;
                    row[segments] = (Vertex)vertexCopies[v];
                    for (int k = 1; k < segments; k++)
                    {
                        row[k] = new Vertex(mesh);
                        mesh.AddVertexIntoArray(row[k]);
                        mesh.ar_VertexGeometryInfos[row[k].vertexIndexInArray].vPos_XXX = Vector3.Lerp(
                            mesh.ar_VertexGeometryInfos[row[0].vertexIndexInArray].vPos_XXX, mesh.ar_VertexGeometryInfos[row[segments].vertexIndexInArray].vPos_XXX, (float)k / segments);
                    }
                    rows[v] = row;
                }
                Vertex[] a = (Vertex[])rows[edge[0]], b = (Vertex[])rows[edge[1]];
                for (int k = 0; k < segments; k++)
                {
                    Util.CreatePolygon(new ArrayList { b[k], a[k], a[k + 1], b[k + 1] });
                }
            }
            // the corners merged into one point are welded, so no polygon of no area stays (the weld
            // leaves two triangles on the last three corners of a closed layer)
            foreach (ArrayList corners in collapsed)
            {
                ModelUtil.WeldVertices(corners, 0f, true, false, true, null);
                foreach (Polygon q in new ArrayList(mesh.ar_Polys))
                {
                    if (q != null && Array.TrueForAll(BasePolygon.GetVertexArray(q), v => corners.Contains(v))) Util.RemoveSinglePolygon(q);
                }
            }
            return true;
        }

        private static Vector3 EdgeVector(Component mesh, BaseEdge e)
        {
            return mesh.ar_VertexGeometryInfos[BaseEdge.GetVertB(e).vertexIndexInArray].vPos_XXX - mesh.ar_VertexGeometryInfos[BaseEdge.GetVertA(e).vertexIndexInArray].vPos_XXX;
        }

        /// <summary>
        /// The part of a layer's move at v: its soft selection weight while soft selection is on
        /// and the layer's Use soft selection box is ticked (and offered), times the mean alpha of
        /// the materials of its polygons when the layer's Use material Alpha box is ticked.
        /// </summary>
        private float LayerWeight(Vertex v, ArrayList around, System.Windows.Forms.CheckBox useSoftSelection, bool useMaterial)
        {
            float weight = modelDesigner.SoftSelectionEnabled && useSoftSelection.Checked && useSoftSelection.Enabled ? v.weight : 1f;
            if (useMaterial && around.Count > 0)
            {
                float alpha = 0f;
                foreach (Polygon p in around) alpha += p.skinMaterial == null ? 1f : p.skinMaterial.material.Diffuse.Alpha;
                weight *= alpha / around.Count;
            }
            return weight;
        }
    }
}
