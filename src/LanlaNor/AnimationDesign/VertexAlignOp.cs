using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The vertex align tool: the panel's Apply buttons flatten the selected vertices onto a plane
    /// or an axis line through their centre, mirror them about their centre, or push them onto a
    /// sphere or cylinder around it, in world space or in the manipulator's space; the Object
    /// Surface Deform and Lattice Spline-Surface Deform groups' Apply buttons deform them onto a
    /// surface.
    /// </summary>
    public class VertexAlignOp : BaseModelingOperation
    {
        private VertexAlignCtrl Ctrl
        {
            get { return modelDesigner.mainForm.vertexModControl.vertexAlignCtrl; }
        }

        public VertexAlignOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxAlign, modelDesigner.mainForm.vertexModControl.vertexAlignCtrl)
        {
            gbxSettings = Ctrl.gbxMain;
            Ctrl.alingVerticesToPlane = new VertexAlignCtrl.AlignVerticesToPlane(this.AlignVertices);
            Ctrl.cbxApplyWholeMeshClick = new VertexAlignCtrl.BtnClick(this.ApplyObjectSurfaceDeform);
            Ctrl.cbxApplyLatticeAlignClick = new VertexAlignCtrl.BtnClick(this.ApplyLatticeSplineSurfaceDeform);
        }

        /// <summary>
        /// Handler of the Object Surface Deform group's Apply: in Retopo mode the selected vertices
        /// of each selected mesh (all of them when none is) are deformed onto the retopo reference
        /// surface through a box lattice round the mesh in its object axes, Deform resolution cells
        /// along X and Z (Component.DeformComponentByLattice). Surface curvature conform first bends
        /// the lattice along the surface's cuts through its centre (X, Z or both); each vertex's
        /// column is then pressed onto the surface along the object's down axis, Project offset
        /// above it, unless No surface projection. No deform only binds; Create binding binds the
        /// mesh to the surface for Update Surface Deform. One undo step.
        /// </summary>
        private void ApplyObjectSurfaceDeform(object sender, EventArgs e)
        {
            ArrayList meshes = modelDesigner.AllSelectedEditableMeshes;
            if (modelDesigner.UIProcessBlocked || !modelDesigner.sceneExplorerControl.RetopEnabledAndHasWorkableReferenceObject || meshes.Count == 0) return;
            ArrayList surfaces = modelDesigner.sceneExplorerControl.EffectiveRetopoObjects;
            // the rays find the surfaces' polygons through their cells, as the paste tool's do
            foreach (CharacterHolder ch in surfaces) ch.CreatePolygonCubicCellContainer();
            Component surface = (Component)((CharacterHolder)surfaces[0]).components[0];
            modelDesigner.undoRedoManager.CreateTemperary("Object surface deform", null, meshes);
            foreach (Component mesh in meshes)
            {
                Matrix world = mesh.frame.CombinedTransformationMatrix;
                Matrix baseMatrix = ((CharacterHolder)mesh.characterHolder).character.baseMatrix;
                Matrix toBase = world * Matrix.Invert(baseMatrix);
                Vector3[] inBase = new Vector3[mesh.ar_Vertexs.Length];
                Vector3[] original = new Vector3[mesh.ar_Vertexs.Length];
                for (int i = 0; i < inBase.Length; i++)
                {
                    inBase[i] = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[i].vPos_XXX, toBase);
                    original[i] = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[i].vPos_XXX, world);
                }
                float dx = 0, dy = 0, dz = 0, extent = 0;
                Vector3 pivot = Vector3.Zero;
                My3DUtil.GetBoundingInfo(inBase, ref dx, ref dy, ref dz, ref extent, ref pivot);
                // a little padding, so that no side of the lattice is zero; the offset takes off
                // its lower half, so that the mesh's bottom comes onto the surface
                float pad = 0.001f * Math.Max(dx, dz) + 0.0001f;
                int n = Ctrl.deformResolution;
                CharacterHolder chLattice = modelDesigner.createBoxOp.Create(dz + pad, dx + pad, dy + pad, n, n, 1, true);
                Matrix latticeMatrix = My3DUtil.NormalizeMatrix(baseMatrix);
                // the lattice sits round the bounds' centre (pivot is their bottom centre)
                Vector3 center = Vector3.TransformCoordinate(pivot + new Vector3(0f, 0.5f * dy, 0f), baseMatrix);
                latticeMatrix.M41 = center.X;
                latticeMatrix.M42 = center.Y;
                latticeMatrix.M43 = center.Z;
                chLattice.ObjectMatrix = latticeMatrix;
                chLattice.character.UpdateFrameMatrices();
                if (Ctrl.wrapAndProject && !Ctrl.noDeform)
                {
                    Vector3 hit;
                    ArrayList xRoutes, zRoutes, xStarts, zStarts;
                    Util.BuildCutRoutesAndFindIntersectionPoint(surface, true, center, new Vector3(latticeMatrix.M11, latticeMatrix.M12, latticeMatrix.M13),
                        center, new Vector3(latticeMatrix.M31, latticeMatrix.M32, latticeMatrix.M33), out hit, out xRoutes, out zRoutes, out xStarts, out zStarts);
                    Component.DeformLattice(chLattice, xStarts, zStarts, xRoutes, zRoutes, Ctrl.xDirOnly, Ctrl.zDirOnly);
                }
                else if (Ctrl.projectOnly && Ctrl.noSurfaceProject && !Ctrl.noDeform)
                {
                    Component.ProjectLattice(modelDesigner, chLattice, surfaces, 0f, false);
                }
                FaceBaryBindingInfo[] faceBindings;
                VertexBaryBindingInfo[] vertexBindings;
                Vector3[] newOriginals;
                BaseComponent bound;
                Component.DeformComponentByLattice(modelDesigner, mesh, world, chLattice, surfaces, Ctrl.noDeform ? 0f : Ctrl.projectOffset - pad / 2f, Ctrl.noSurfaceProject, Ctrl.noDeform,
                    false, null, Ctrl.keepBinding, true, original, out faceBindings, out vertexBindings, out newOriginals, out bound);
                if (vertexBindings != null)
                {
                    mesh.ar_VertexBaryBindingInfos = vertexBindings;
                    mesh.vertexBaryBindingComponent = bound;
                    if (bound.baseMeshComponent.tb_FaceBaryBindingInfo == null) bound.baseMeshComponent.tb_FaceBaryBindingInfo = new Hashtable();
                    bound.baseMeshComponent.tb_FaceBaryBindingInfo[mesh] = faceBindings;
                }
                mesh.UpdateAfterDeforming(mesh.ConvertVertexArrayToArrayList());
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Handler of the Lattice Spline-Surface Deform group's Apply: each lattice linked to a
        /// selected mesh (Link Lattice) moves that mesh's selected vertices onto its spline surfaces
        /// along the lattice's Y (Component.PerformLatticeDeform, projection axis 1); in Retopo mode
        /// they are pressed onto the reference surface, Offset above it, unless No surface
        /// projection, and Create binding binds them to it. One undo step.
        /// </summary>
        private void ApplyLatticeSplineSurfaceDeform(object sender, EventArgs e)
        {
            ArrayList meshes = modelDesigner.AllSelectedEditableMeshes;
            if (modelDesigner.UIProcessBlocked || meshes.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary("Lattice spline-surface deform", null, meshes);
            foreach (CharacterHolder ch in modelDesigner.sceneExplorerControl.EffectiveRetopoObjects) ch.CreatePolygonCubicCellContainer();
            bool deformed = false;
            foreach (CharacterHolder chLattice in modelDesigner.latticeCharacters)
            {
                Component cLattice = (Component)chLattice.components[0];
                ArrayList targets = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    if (cLattice.LatticeDeformInfoContains(ch)) targets.Add(ch);
                }
                if (targets.Count == 0) continue;
                // the link's contents give way, for this deform, to ones of the selected vertices
                ArrayList linked = cLattice.latticeDeformContents;
                cLattice.latticeDeformContents = null;
                foreach (CharacterHolder ch in targets) cLattice.BuildLatticeDeformContent(ch, false, true);
                if (cLattice.latticeDeformContents != null)
                {
                    cLattice.PerformLatticeDeform(true, true, 1, null, Ctrl.latticeOffset, Ctrl.noSurfaceProjectLattice, Ctrl.createBinding_Lattice, false);
                    foreach (LatticeDeformContent content in cLattice.latticeDeformContents)
                    {
                        foreach (LatticeDeformContent.ComponentLatticeDeformContent cdc in content.componentDeformContents)
                        {
                            cdc.component.UpdateAfterDeforming(new ArrayList(cdc.verts));
                        }
                    }
                    deformed = true;
                }
                cLattice.latticeDeformContents = linked;
            }
            if (deformed) modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            else modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Handler of the panel's Apply buttons (see VertexAlignCtrl.Apply for the codes). The space
        /// is the manipulator's with transformAlignment, else the world; the centre is snapPtIn
        /// (moved by snapOffset along the plane normal) or the selection's centre. Works on the
        /// selected vertices of component, or of all selected meshes when it is null; one undo step.
        /// </summary>
        private void AlignVertices(bool transformAlignment, int planeIndex, bool usingCurrentTransform, int flipIndex, float radius,
            bool alongVertexNormals, bool alongX, bool alongY, bool alongZ, ReferenceVector3 snapPtIn, bool cylinderAlignment, float cylinderRadius, int cylinderAxis,
            float snapOffset, Component component)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = new Hashtable();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c.Disabled) continue;
                    Component mesh = c.Subdivided ? (Component)c.baseMeshComponent : c;
                    if (component != null && mesh != component && c != component) continue;
                    ArrayList verts = new ArrayList();
                    foreach (Vertex v in mesh.ar_Vertexs)
                    {
                        if (v != null && v.weight == 1f) verts.Add(v);
                    }
                    if (verts.Count > 0) table[mesh] = verts;
                }
            }
            if (table.Count == 0) return;

            Matrix space = transformAlignment ? modelDesigner.transformManager.MatTransform : Matrix.Identity;
            Matrix toSpace = Matrix.Invert(space);

            // Positions in the alignment space, and their centre.
            Hashtable positions = new Hashtable();
            Vector3 center = Vector3.Zero;
            int count = 0;
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                Matrix toAlign = mesh.frame.CombinedTransformationMatrix * toSpace;
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    Vector3 p = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, toAlign);
                    positions[v] = p;
                    center += p;
                    count++;
                }
            }
            center /= count;
            if (snapPtIn != null)
            {
                center = Vector3.TransformCoordinate(snapPtIn.v, toSpace);
                if (planeIndex >= 0 && planeIndex <= 2)
                {
                    center = SetAxis(center, planeIndex, GetAxis(center, planeIndex) + snapOffset);
                }
            }

            modelDesigner.undoRedoManager.CreateTemperary("Align vertices", null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                Matrix toLocal = Matrix.Invert(mesh.frame.CombinedTransformationMatrix * toSpace);
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    Vector3 p = AlignPoint((Vector3)positions[v], center, planeIndex, flipIndex, radius, cylinderAlignment, cylinderRadius, cylinderAxis);
                    mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(p, toLocal);
                }
                mesh.UpdateAfterDeforming((ArrayList)entry.Value);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Moves p as the codes ask: planes 0..2 (YZ, ZX, XY), axis lines 4..6 (X, Y, Z), flips 0..2, else sphere or cylinder.</summary>
        private static Vector3 AlignPoint(Vector3 p, Vector3 center, int planeIndex, int flipIndex, float radius, bool cylinderAlignment, float cylinderRadius, int cylinderAxis)
        {
            if (planeIndex >= 0 && planeIndex <= 2)
            {
                return SetAxis(p, planeIndex, GetAxis(center, planeIndex));
            }
            if (planeIndex >= 4 && planeIndex <= 6)
            {
                int axis = planeIndex - 4;
                Vector3 onLine = center;
                return SetAxis(onLine, axis, GetAxis(p, axis));
            }
            if (flipIndex >= 0)
            {
                return SetAxis(p, flipIndex, 2f * GetAxis(center, flipIndex) - GetAxis(p, flipIndex));
            }
            if (cylinderAlignment)
            {
                Vector3 offset = SetAxis(p - center, cylinderAxis, 0f);
                if (offset.Length() < 1e-6f) return p;
                offset.Normalize();
                Vector3 result = center + offset * cylinderRadius;
                return SetAxis(result, cylinderAxis, GetAxis(p, cylinderAxis));
            }
            Vector3 dir = p - center;
            if (dir.Length() < 1e-6f) return p;
            dir.Normalize();
            return center + dir * radius;
        }

        private static float GetAxis(Vector3 v, int axis)
        {
            return axis == 0 ? v.X : (axis == 1 ? v.Y : v.Z);
        }

        private static Vector3 SetAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.X = value;
            else if (axis == 1) v.Y = value;
            else v.Z = value;
            return v;
        }
    }
}
