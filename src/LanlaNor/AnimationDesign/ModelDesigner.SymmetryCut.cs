using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Symmetry cut commands: each selected editable mesh is sliced on a symmetry plane and the
    /// polygons on one side are deleted.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        private void SymmetryCutInWorldSpaceX_Weld() { SymmetryCutMeshes(true, 0, -1, true); }
        private void SymmetryCutInWorldSpaceY_Weld() { SymmetryCutMeshes(true, 1, -1, true); }
        private void SymmetryCutInWorldSpaceZ_Weld() { SymmetryCutMeshes(true, 2, -1, true); }
        private void SymmetryCutInWorldSpaceX_NoWeld() { SymmetryCutMeshes(true, 0, -1, false); }
        private void SymmetryCutInWorldSpaceY_NoWeld() { SymmetryCutMeshes(true, 1, -1, false); }
        private void SymmetryCutInWorldSpaceZ_NoWeld() { SymmetryCutMeshes(true, 2, -1, false); }
        private void SymmetryCutRemoveLessGeoSideWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), 0, true); }
        private void SymmetryCutRemoveLessGeoSideNoWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), 0, false); }
        private void SymmetryCutRemoveNegativeWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), -1, true); }
        private void SymmetryCutRemoveNegativeNoWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), -1, false); }
        private void SymmetryCutRemovePositiveWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), 1, true); }
        private void SymmetryCutRemovePositiveNoWeldAll() { SymmetryCutMeshes(false, mainForm.GetShortcutSymmetryAxis(), 1, false); }

        /// <summary>
        /// Slices every selected editable mesh on the plane through the origin normal to axis
        /// (world axes, or the mesh's own axes) and deletes the polygons on one side: removeSide
        /// -1 negative, 1 positive, 0 the side with fewer polygons. With weld the mesh becomes
        /// symmetrical on that axis: the kept half is mirrored back welded on the centre, across
        /// the mesh's own centre plane of that axis. One undoable step.
        /// </summary>
        public void SymmetryCutMeshes(bool worldSpace, int axis, int removeSide, bool weld)
        {
            if (UIProcessBlocked || axis < 0 || axis > 2) return;
            ArrayList meshes = SelectedEditableMeshes();
            if (meshes.Count == 0) return;
            undoRedoManager.CreateTemperary("Symmetry cut", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                if (mesh.totalNumPolys == 0) continue;
                Matrix frame = mesh.frame.CombinedTransformationMatrix;
                Vector3 planePt = Vector3.Zero;
                Vector3 normal = axis == 0 ? new Vector3(1, 0, 0) : (axis == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
                if (!worldSpace)
                {
                    planePt = new Vector3(frame.M41, frame.M42, frame.M43);
                    normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, frame));
                }
                if (Util.SliceComponent(mesh, planePt, normal, false, false, false, false, false, new ArrayList(),
                    false, Vector2.Zero, Vector2.Zero, !worldSpace, axis, false))
                {
                    mesh.TidyUpSubobjectArrays();
                }

                // Sort the polygons by the side their centre lies on.
                ArrayList negative = new ArrayList();
                ArrayList positive = new ArrayList();
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p == null) continue;
                    p.selected = false;
                    Vector3 center = Vector3.Zero;
                    BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                    foreach (BaseVertex v in verts)
                    {
                        center += Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, frame);
                    }
                    center *= 1f / verts.Length;
                    float d = Vector3.Dot(center - planePt, normal);
                    if (d < 0) negative.Add(p);
                    else if (d > 0) positive.Add(p);
                }
                int side = removeSide;
                if (side == 0) side = negative.Count <= positive.Count ? -1 : 1;
                ArrayList removed = side < 0 ? negative : positive;
                if (removed.Count > 0)
                {
                    foreach (Polygon p in removed) p.selected = true;
                    Util.RemovePolygons(mesh, removed);
                    changed = true;
                }
                if (weld)
                {
                    mesh.symmetryAxis = axis;
                    mesh.symmetryWeld = true;
                    Util.RebuildSymmetrySide(mesh, side < 0);
                    changed = true;
                }
                mesh.SynclonizeSelectionByPolygons();
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
                if (mesh.subdivisionComponent != null)
                    Component.SubDivideComponent(mesh, mesh.subdivisionLevel);
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
