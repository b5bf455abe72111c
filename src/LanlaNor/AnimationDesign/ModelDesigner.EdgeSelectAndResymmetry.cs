/*
 * Selects edges by a test on each edge and removes UV seams from the selected edges. It also sends
 * Split to the spline or mesh command and asks the views to show symmetry. Resymmetry restores
 * mirrored vertex positions. Seam removal and Resymmetry both collect the affected meshes first
 * and take a temporary undo key before changing anything. Seam removal then confirms the key, or
 * recovers from it if any step throws.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Edge selections, UV seam removal, the split macro and mesh symmetry commands.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Selects the edges that belong to no polygon (edges standing in empty faces).</summary>
        public void SelectEmptyPolyEdges()
        {
            // An edge matches only when it has no polygon on either side.
            SelectEdgesWhere(delegate (Edge edge) { return edge.GetPolyA() == null && edge.GetPolyB() == null; }, "Select Edges In Empty Faces");
        }

        /// <summary>
        /// Selects the slash edges: diagonals between two triangles that are the longest side of
        /// both, as left by triangulating quads.
        /// </summary>
        public void SelectSlashEdges()
        {
            SelectEdgesWhere(delegate (Edge edge)
            {
                BasePolygon polyA = edge.GetPolyA();
                BasePolygon polyB = edge.GetPolyB();
                // A border edge, with a polygon on one side only, can never be a slash edge.
                if (polyA == null || polyB == null) return false;
                return IsLongestSideOfTriangle(edge, polyA) && IsLongestSideOfTriangle(edge, polyB);
            }, "Select Slash Edges");
        }

        /// <summary>
        /// Compares the edge's world length with each of the triangle's three sides and fails if
        /// any side is longer. The edge is also compared with itself, which always passes. For
        /// sides 1, 1 and 1.41421, the 1.41421 edge passes, while a side of length 1 fails because
        /// 1.41421 &gt; 1.0001. In an equilateral triangle every side passes.
        /// </summary>
        private static bool IsLongestSideOfTriangle(Edge edge, BasePolygon poly)
        {
            BaseVertex[] verts = poly.GetVertexArray();
            // Quads and larger polygons return false, so a slash edge must lie between two
            // triangles.
            if (verts.Length != 3) return false;
            Vector3 a = BaseVertex.ComputeWorldPosition(edge.GetVertA());
            Vector3 b = BaseVertex.ComputeWorldPosition(edge.GetVertB());
            float len = (a - b).Length();
            for (int i = 0; i < 3; i++)
            {
                Vector3 p = BaseVertex.ComputeWorldPosition(verts[i]);
                Vector3 q = BaseVertex.ComputeWorldPosition(verts[(i + 1) % 3]);
                // The 0.01% relative margin lets sides that are equal up to float error tie for
                // longest.
                if ((p - q).Length() > len * 1.0001f) return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the UV seams on the selected edges (in polygon mode, on the border of the
        /// polygon selection), rebuilding the UV groups around them, as one undoable step.
        /// </summary>
        private void RemoveUVSeamsFromEdgeSelection()
        {
            if (UIProcessBlocked) return;
            if (currentObjectMode != ObjectMode.edge && currentObjectMode != ObjectMode.polygon) return;
            // Three parallel lists sharing one index: the character, its meshes with a selected
            // seam, and one null normal entry per mesh.
            ArrayList aTargets = new ArrayList(), aComponents = new ArrayList(), aBackupedNormals = new ArrayList();
            foreach (CharacterHolder chi in this.AllSelectedEditableMeshCharacters)
            {
                ArrayList comps = new ArrayList(), normals = new ArrayList();
                foreach (Component component in chi.components)
                {
                    if (component.Disabled) continue;
                    // A subdivided component is edited through its base mesh.
                    Component editableMesh = component.Subdivided ? component.baseMeshComponent : component;
                    foreach (Edge edge in editableMesh.ar_Edges)
                    {
                        if (!edge.IsHidden() && edge.selected && edge.IsUVSeamEdge())
                        {
                            comps.Add(editableMesh);
                            normals.Add(null);
                            // The break adds each mesh only once, at its first visible, selected
                            // seam edge.
                            break;
                        }
                    }
                }
                if (comps.Count > 0)
                {
                    aTargets.Add(chi);
                    aComponents.Add(comps);
                    aBackupedNormals.Add(normals);
                }
            }
            // Nothing is recorded when no mesh has a selected, visible seam.
            if (aTargets.Count == 0) return;

            Cursor oldCursor = mainForm.Cursor;
            mainForm.Cursor = Cursors.WaitCursor;
            ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
            // Keeps the undo step from clearing the vertex symmetry info.
            flags.vertexSymmetryInfoClearingSuppressed = true;
            undoRedoManager.CreateTemperaryBreakEdgeKey("Remove UV seams from selected edges", aTargets, aComponents, aBackupedNormals, flags);
            foreach (ArrayList comps in aComponents)
            {
                // The smooth group info is recorded before any edit. It is applied again to each
                // mesh after its rebuild and cleared at the end, whether the edit succeeded or
                // failed.
                BaseComponent.RecordVertexSmoothGroupInfoRecord(comps);
            }
            try
            {
                for (int i = 0; i < aTargets.Count; i++)
                {
                    ((CharacterHolder)aTargets[i]).selectionChanged = true;
                    foreach (Component editableMesh in (ArrayList)aComponents[i])
                    {
                        // Marked: selected seams; in polygon mode only those on the selection border.
                        foreach (Edge edge in editableMesh.ar_Edges)
                        {
                            // Every edge is reset first, so no flag left over from an earlier
                            // operation can mark a seam.
                            edge.generalFlag = false;
                            if (!edge.selected || !edge.IsUVSeamEdge()) continue;
                            if (currentObjectMode == ObjectMode.edge)
                            {
                                edge.generalFlag = true;
                            }
                            else
                            {
                                BasePolygon polygonA = edge.GetPolyA();
                                BasePolygon polygonB = edge.GetPolyB();
                                // In polygon mode a selected seam is marked only on the border of
                                // the selection. A seam between two selected polygons stays
                                // unmarked. A seam with one side missing or unselected is marked.
                                edge.generalFlag = polygonA == null || polygonB == null || !polygonA.selected || !polygonB.selected;
                            }
                        }
                        ArrayList affected = new ArrayList();
                        // The affected vertices are those touching at least one marked edge. Their
                        // UV groups are rebuilt below.
                        foreach (Vertex vert in editableMesh.ar_Vertexs)
                        {
                            foreach (Edge edge in vert.GetEdgeArray())
                            {
                                if (edge.generalFlag)
                                {
                                    affected.Add(vert);
                                    break;
                                }
                            }
                        }
                        // A mesh whose seams are all inside the polygon selection is left
                        // untouched.
                        if (affected.Count == 0) continue;
                        foreach (Edge edge in editableMesh.ar_Edges)
                        {
                            // While the groups are rebuilt, only the seams that are not marked
                            // carry the pelt flag.
                            editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = edge.IsUVSeamEdge() && !edge.generalFlag;
                        }
                        foreach (Vertex vert in affected)
                        {
                            UVUnwrapOp.BuildPolyAttachingGroupMarkedUVSeam(vert);
                        }
                        // The mesh is rebuilt with custom normals kept, and then its smooth group
                        // info is put back.
                        editableMesh.UpdateMeshWithCustomNormalsMaintained();
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(editableMesh, false);
                        // The subdivided mesh is regenerated from the edited base mesh, but only
                        // when one exists and the base mesh has vertices.
                        if (editableMesh.subdivisionComponent != null && editableMesh.totalNumVertexs > 0)
                        {
                            Component.SubDivideComponent(editableMesh, editableMesh.subdivisionLevel);
                        }
                        foreach (Edge edge in editableMesh.ar_Edges)
                        {
                            // The temporary pelt flags are cleared so they do not remain on the
                            // mesh.
                            editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = false;
                        }
                    }
                }
                undoRedoManager.ConfirmTemperaryKey();
                undoRedoManager.RemoveRedundantData();
                if (currentOperation == uvUnwrapOp)
                {
                    // When the UV unwrap operation is active, its edge seam and pelt flags are
                    // brought back into agreement.
                    uvUnwrapOp.UnifyEdgeUVSeamPeltFlags();
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                // Any exception restores the meshes from the temporary key. The error is shown
                // only in debug mode.
                undoRedoManager.RecoverFromTemperaryKey();
            }
            foreach (ArrayList comps in aComponents)
            {
                BaseComponent.ClearVertexSmoothGroupInfoRecord(comps);
            }
            // The cursor is restored on both the success and the failure path.
            mainForm.Cursor = oldCursor;
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Splits: the selected edges of a mesh, or the selected points of a spline.</summary>
        public void Split()
        {
            if (UIProcessBlocked) return;
            // A current object that is not a mesh goes to BreakCurve. With no current object, the
            // edge split runs.
            if (characterCurrent != null && !characterCurrent.isMeshObject)
            {
                BreakCurve();
            }
            else
            {
                SplitSelectedEdges();
            }
        }

        /// <summary>Shows the symmetry of the meshes until the view next clears it.</summary>
        public void ShowSymmetryTemporarily()
        {
            if (UIProcessBlocked) return;
            // Both flags are set before the redraw so the views draw the symmetry.
            symmetryShowRequired = true;
            symmetryShowJustSet = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Makes the selected meshes symmetric again: each vertex on the positive side moves its
        /// partner to its mirror position and centre vertices return to the plane, as one
        /// undoable step.
        /// </summary>
        public void Resymmetry()
        {
            if (UIProcessBlocked) return;
            ArrayList meshes = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // Only meshes with a symmetry axis (index above -1) are edited.
                if (mesh.symmetryAxis > -1) meshes.Add(mesh);
            }
            if (meshes.Count == 0) return;
            // The temporary key is taken before any vertex moves, so the whole pass undoes as one
            // step.
            undoRedoManager.CreateTemperary("Resymmetry", null, meshes);
            foreach (Component mesh in meshes)
            {
                ArrayList verts = new ArrayList();
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    if (v == null) continue;
                    // Positive-side and centre vertices drive the update with their stored
                    // position. Negative-side vertices are moved as their partners.
                    if (BaseVertex.IsSymmetricalPositive(v) || BaseVertex.IsSymmetricalCenter(v))
                    {
                        Util.UpdateSymmetricalVertexPosition(v, mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                    }
                    // Every non-null vertex is passed to the deformation update, not only the
                    // vertices that drove a move.
                    verts.Add(v);
                }
                mesh.UpdateAfterDeforming(verts);
                mesh.UpdateMesh();
                mesh.changeFlags.transformed = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
