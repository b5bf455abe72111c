/*
 * Removes scale from a character's frame hierarchy while keeping its mesh or curve geometry where
 * it appears, and also covers renaming, component removal, re-rooting onto another frame hierarchy
 * and body-paint texture work for the holder. The scale reset captures every frame's world matrix,
 * rebuilds the frame matrices without scale, then bakes the difference into vertex, lattice and
 * curve positions. Re-rooting moves each component's mesh container to the same-named frame in the
 * new hierarchy and remaps skin bone indices to match. The painting methods fan out over the
 * components and share state through material fields such as dataCompare, pixelPaintStacks and
 * generalFlag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

using Device = SlimDX.Direct3D9.Device;
using Font = System.Drawing.Font;
using Frame = SlimDX.Direct3D9.Frame;
using Line = SlimDX.Direct3D9.Line;
using Material = SlimDX.Direct3D9.Material;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Texture = SlimDX.Direct3D9.Texture;
using MouseButtons = System.Windows.Forms.MouseButtons;
using Size = System.Drawing.Size;
using SubDivScheme = System.Int32;
using LanlaNor;
using LanlaNor.FileManagerTwoPointThree;
using System.Drawing.Imaging;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Hands this holder to AnimationStorer and returns the two files it produces through the
        /// out parameters.
        /// </summary>
        private void CreateSourceFile(out CharacterSourceFile sf, out CharacterMediaFile mf)
        {
            AnimationStorer.CreateCharacterHolderSourceFile(this, out sf, out mf);
        }

        /// <summary>
        /// Keeps the current VScale; the other overload with true also sets VScale back to (1, 1,
        /// 1).
        /// </summary>
        public void ResetScale()
        {
            this.ResetScale(false);
        }

        /// <summary>
        /// Instances and camera objects are left untouched. Otherwise the world matrix of every
        /// frame is captured, the hierarchy is rebuilt without scale, and each component's or
        /// curve's geometry is multiplied by old world times inverse new world, so it stays where
        /// it was on screen.
        /// </summary>
        public void ResetScale(bool resetBaseScale)
        {
            if (this.isInstance)
            {
                return;
            }

            if (IsCameraObject)
            {
                return;
            }

            // There is nothing to remove here: the scale is already identity and no reference base
            // matrix or scale is pending, so only the combined matrices are refreshed.
            if (this.CharacterObject.VScale == new Vector3(1f, 1f, 1f) && character.refBaseMatrix == null && character.refBaseVScale == null)
            {
                character.UpdateFrameMatrices();
                return;
            }

            Vector3 originalScale = CharacterObject.VScale;
            // An odd number of negative axes means the scale mirrors the mesh, so face winding
            // must be flipped later. Example: (-1, 2, 3) gives -1·1·1 = -1 and is flipped; (-1,
            // -1, 1) gives 1 and is not; any zero axis gives 0 and is not.
            bool negetiveScale = Math.Sign(originalScale.X) * Math.Sign(originalScale.Y) * Math.Sign(originalScale.Z) == -1;
            bool forCollision = false;
            if (forCollision)
            {
                CharacterObject.VScale = originalScale;
            }

            // The references are read here and cleared further down. Whether rm is set decides
            // whether the base matrix or the frame hierarchy gets rebuilt.
            ReferenceMatrix rm = character.refBaseMatrix;
            ReferenceVector3 vScaleRef = character.refBaseVScale;
            // Combined matrices must be current before they are captured as the "before" state.
            character.UpdateFrameMatrices();
            CurveCharacter cc = null;
            Matrix cMat = Matrix.Identity;
            if (!this.isMeshObject)
            {
                cc = (CurveCharacter)this.CharacterObject;
                // The holding matrix taken now is the "before" side of the correction applied to
                // the curve points further down.
                cMat = cc.GetCurveHoldingMatrix();
            }

            // Maps each frame to its world matrix before the reset. Matrix is a value type, so the
            // stored entry keeps the unmodified world matrix even though the frame's own matrix is
            // altered just below.
            Hashtable currentFrameTransforms = new Hashtable(); ;
            foreach (FrameDerived capFrame in this.character.allFrames)
            {
                currentFrameTransforms[capFrame] = capFrame.CombinedTransformationMatrix;

                Vector3 cVX = new Vector3(capFrame.CombinedTransformationMatrix.M11, capFrame.CombinedTransformationMatrix.M12, capFrame.CombinedTransformationMatrix.M13);
                Vector3 cVY = new Vector3(capFrame.CombinedTransformationMatrix.M21, capFrame.CombinedTransformationMatrix.M22, capFrame.CombinedTransformationMatrix.M23);
                Vector3 cVZ = new Vector3(capFrame.CombinedTransformationMatrix.M31, capFrame.CombinedTransformationMatrix.M32, capFrame.CombinedTransformationMatrix.M33);
                // A negative triple product means the basis is mirrored. Example: rows (1,0,0),
                // (0,1,0), (0,0,-1) give cross(X,Y) = (0,0,1) and a dot of -1, so the Z row is
                // negated to (0,0,1).
                if (Vector3.Dot(Vector3.Cross(cVX, cVY), cVZ) < 0)
                {
                    Matrix fm = capFrame.CombinedTransformationMatrix;
                    fm.M31 = -fm.M31;
                    fm.M32 = -fm.M32;
                    fm.M33 = -fm.M33;
                    capFrame.CombinedTransformationMatrix = fm;
                }
                capFrame.CombinedTransformationMatrix = My3DUtil.MakeSquareLeftHanded(capFrame.CombinedTransformationMatrix);
            }

            // Holds one captured world matrix per component, in the same order as components, so
            // the bake loop below can pair them by index.
            Matrix[] ar_Matrix_XXX = new Matrix[this.components.Count];
            for (int i = 0; i < this.components.Count; i++)
            {
                Component comp = (Component)this.components[i];
                // A subdivided component takes its frame from the base mesh it was generated from.
                if (comp.Subdivided)
                {
                    comp = comp.baseMeshComponent as Component;
                }
                ar_Matrix_XXX[i] = (Matrix)currentFrameTransforms[comp.frame];
            }

            this.character.UpdateFrameMatrices();
            if (rm != null)
            {
                // When a reference matrix is pending, the scale is folded out of the base matrix
                // instead. Base·ref is normalized and un-mirrored like the frames above, then base
                // is divided back out, and the result becomes the new baseMatrixInternal.
                Matrix rmMat = My3DUtil.NormalizeMatrix(this.character.baseMatrixInternal * rm.matrix);
                Vector3 cVX = new Vector3(rmMat.M11, rmMat.M12, rmMat.M13);
                Vector3 cVY = new Vector3(rmMat.M21, rmMat.M22, rmMat.M23);
                Vector3 cVZ = new Vector3(rmMat.M31, rmMat.M32, rmMat.M33);
                if (Vector3.Dot(Vector3.Cross(cVX, cVY), cVZ) < 0)
                {
                    rmMat.M31 = -rmMat.M31;
                    rmMat.M32 = -rmMat.M32;
                    rmMat.M33 = -rmMat.M33;
                }
                Matrix m = My3DUtil.MakeSquareLeftHanded(rmMat);
                Matrix rPure = (m * Matrix.Invert(this.character.baseMatrixInternal));
                rPure = My3DUtil.NormalizeMatrix(rPure);
                this.character.baseMatrixInternal = rPure;
            }

            if (resetBaseScale)
            {
                this.CharacterObject.VScale = new Vector3(1f, 1f, 1f);
            }



            // The frames' local matrices are rewritten only when no reference matrix was pending,
            // because the reference case was handled through baseMatrixInternal above. Both
            // references are cleared afterwards either way, so they apply only once.
            if (this.character.refBaseMatrix == null)
            {
                this.ResetScale(this.CharacterObject.frameRoot);
            }
            this.character.refBaseMatrix = null;
            this.character.refBaseVScale = null;


            // These are the new world matrices; each is paired with its captured one to form the
            // per-component correction.
            CharacterObject.UpdateFrameMatrices();
            if (this.isMeshObject)
            {

                for (int i = 0; i < this.components.Count; i++)
                {
                    Component comp = (Component)this.components[i];
                    Component comp2 = comp;
                    if (comp2.Subdivided)
                    {
                        comp2 = comp2.baseMeshComponent as Component;
                    }
                    // Vertices are stored in frame space, so v·old = v'·new gives v' =
                    // v·old·inverse(new). This keeps each vertex at its former world position once
                    // the scale has left the frame.
                    Matrix mn = (Matrix)ar_Matrix_XXX[i] * Matrix.Invert(comp2.frame.CombinedTransformationMatrix);

                    foreach (Vertex vt in comp2.ar_Vertexs)
                    {
                        vt.component.ar_VertexGeometryInfos[vt.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(vt.component.ar_VertexGeometryInfos[vt.vertexIndexInArray].vPos_XXX, mn);
                    }

                    // Lattice control points live in the same frame space and get the same
                    // correction.
                    if (comp2.IsLatticeObject)
                    {
                        int xL = comp2.ar_LatticeVertexs.GetLength(0);
                        int yL = comp2.ar_LatticeVertexs.GetLength(1);
                        int zL = comp2.ar_LatticeVertexs.GetLength(2);

                        for (int x = 0; x < xL; x++)
                        {
                            for (int z = 0; z < zL; z++)
                            {
                                for (int y = 0; y < yL; y++)
                                {
                                    comp2.ar_LatticeVertexs[x, y, z].vPos = Vector3.TransformCoordinate(comp2.ar_LatticeVertexs[x, y, z].vPos, mn);
                                }
                            }
                        }
                    }

                    // ISO vertex slots may be empty or have no position reference; those are
                    // skipped.
                    foreach (Vertex vc in comp2.ar_ISOVertexs)
                    {
                        if (vc != null && vc.refVPos != null) vc.refVPos.v = Vector3.TransformCoordinate(vc.refVPos.v, mn);
                    }

                    // Baking a mirroring scale into the positions reverses face winding, so the
                    // faces are flipped back.
                    if (negetiveScale)
                    {
                        Util.FlipPolygons(comp2, comp2.ConvertPolyArrayToArrayList());
                    }

                    // For a subdivided mesh, the base mesh is smoothed and the subdivided copy is
                    // rebuilt from it. Otherwise the existing normals are read before the mesh
                    // update and put back after it.
                    if (comp.Subdivided)
                    {
                        comp2.UpdateNormals(comp2.ConvertVertexArrayToArrayList());
                        Util.SmoothSubdivisionComponent(comp2, true);
                        comp.UpdateMeshVerticesPositions(comp.ConvertVertexArrayToArrayList());
                        comp.UpdateNormals(comp.ConvertVertexArrayToArrayList());
                    }
                    else
                    {
                        ArrayList nrms = comp2.RetrieveNormals();
                        comp2.UpdateMesh();
                        comp2.ApplyNormals(nrms);
                    }

                    // Skin offsets are rebuilt as the frame's world matrix times the inverse of
                    // each bone's world matrix, since both sides changed.
                    FrameDerived[] allRefFs = comp2.GetFrames();
                    if (allRefFs != null && allRefFs.Length > 0)
                    {
                        Matrix[] ar_Offset = new Matrix[allRefFs.Length];
                        for (int j = 0; j < allRefFs.Length; j++)
                        {
                            ar_Offset[j] = comp2.frame.CombinedTransformationMatrix * Matrix.Invert(allRefFs[j].CombinedTransformationMatrix);
                        }
                        comp2.SetOffsetMatrices(ar_Offset);
                    }
                }
            }
            else
            {
                // Only the first curve of the curve character is corrected.
                Curve cv = (Curve)cc.curves[0];
                if (cv.curveCBPts != null)
                {
                    foreach (CBCurvePoint cbPoint in cv.curveCBPts)
                    {
                        // Uses the same old·inverse(new) correction as the mesh branch; the
                        // control points move with the curve.
                        Matrix m = cMat * Matrix.Invert(cc.GetCurveHoldingMatrix());
                        cbPoint.vPos = Vector3.TransformCoordinate(cbPoint.vPos, m);
                    }
                }

                foreach (CubicPoint cp in cv.points)
                {
                    Matrix m = cMat * Matrix.Invert(cc.GetCurveHoldingMatrix());
                    cp.vPos = Vector3.TransformCoordinate(cp.vPos, m);
                    // Tangents are directions, so TransformNormal applies only the linear part of
                    // m, without translation.
                    cp.inTangent = Vector3.TransformNormal(cp.inTangent, m);
                    cp.outTangent = Vector3.TransformNormal(cp.outTangent, m);
                }

                CurveCharacter.SetupCurveSegment(cc, 0);
            }

            // Profile data and drawing data depend on the new geometry, so they are refreshed
            // last.
            this.ComputeProfileData();
            this.CharacterObject.SetupAnimationDrawingData();
        }

        private void ResetScale(FrameDerived frame)
        {
            FrameHierarchyFunction_ResetScale(frame);
        }


        /// <summary>
        /// Walks the hierarchy breadth first, one level per pass: first the given frame, then the
        /// first child of each frame in the level together with that child's sibling chain.
        /// Combined matrices are not refreshed during the walk, so every frame is solved against
        /// the world matrices that existed before it started.
        /// </summary>
        private void FrameHierarchyFunction_ResetScale(FrameDerived frame)
        {
            ArrayList allFrames = new ArrayList();
            allFrames.Add(frame);
            do
            {
                for (int i = 0; i < allFrames.Count; i++)
                {
                    FrameDerived f = (FrameDerived)allFrames[i];
                    Matrix tempPrev = f.TransformMatrixPrev;
                    // The new local matrix is the normalized world matrix times the inverse of the
                    // normalized parent world matrix. For the root, the parent is scaling by
                    // VScale times the base matrix.
                    Matrix tempCurr = My3DUtil.NormalizeMatrix(f.CombinedTransformationMatrix, this.character.refBaseMatrix != null);
                    if (f.parentFrame == null)
                    {
                        Matrix matSca = My3DUtil.NormalizeMatrix(Matrix.Scaling(this.character.VScale) * this.character.baseMatrixInternal);
                        tempPrev = tempCurr * Matrix.Invert(matSca);
                    }
                    else
                    {
                        Matrix matPrev = My3DUtil.NormalizeMatrix(f.parentFrame.CombinedTransformationMatrix, this.character.refBaseMatrix != null);
                        tempPrev = tempCurr * Matrix.Invert(matPrev);
                    }

                    tempPrev = My3DUtil.MakeSquareLeftHanded(tempPrev);

                    Matrix tt = f.TransformationMatrix;
                    tt.M41 = tempPrev.M41;
                    tt.M42 = tempPrev.M42;
                    tt.M43 = tempPrev.M43;
                    // The new local matrix is stored as both the previous and the current
                    // transformation.
                    f.TransformMatrixPrev = tempPrev;
                    f.TransformationMatrix = f.TransformMatrixPrev;
                }

                ArrayList al = new ArrayList();

                for (int i = 0; i < allFrames.Count; i++)
                {
                    FrameDerived f = (FrameDerived)allFrames[i];
                    if ((FrameDerived)f.FirstChild != null)
                    {
                        al.Add(f.FirstChild);
                    }
                }

                ArrayList temp2 = new ArrayList();
                for (int i = 0; i < al.Count; i++)
                {
                    FrameDerived f = (FrameDerived)al[i];
                    temp2.Add(f);
                    FrameDerived f2 = f;
                    // Follows Sibling links until null, so all children of each frame join the
                    // next level.
                    while (true)
                    {
                        f2 = (FrameDerived)f2.Sibling;
                        if (f2 == null)
                        {
                            break;
                        }
                        temp2.Add(f2);
                    }
                }
                // The loop ends when a level has no children.
                allFrames = temp2;

            } while (allFrames.Count != 0);
        }

        /// <summary>
        /// Takes the current local matrix of every frame as its saved previous matrix and marks
        /// each frame as transformed in skin mode. It then refreshes the combined matrices and
        /// raises both change flags, so the designer sees a transform and a bone change.
        /// </summary>
        public void RestoreFrameMatrix()
        {
            foreach (FrameDerived f in this.CharacterObject.allFrames)
            {
                f.transformPrev = f.TransformationMatrix;
                f.designPurposeProperties.transormedInSkinMode = true;
            }
            this.CharacterObject.UpdateFrameMatrices();
            this.changeFlags.transformed = true;
            this.changeFlags.boneTransformed = true;
        }

        public void UpdateSkinFramesByVerticesForExport()
        {
            // Each component updates its own skin frames; no holder state is touched here.
            foreach (object component in this.components)
            {
                Component comp = (Component)component;
                comp.UpdateSkinFramesByVerticesForExport();
            }
        }

        public void Rename(string newName, bool createKey)
        {
            // The undo key is recorded while the old name is still in place.
            if (createKey)
            {
                modelDesigner.undoRedoManager.CreateCharacterNameKey(this);
            }

            string oldName = this.name;
            this.name = newName;
            // The character list is told only while it is the active operation. The scene explorer
            // is told every time, and the name box is updated only for the current character.
            if (modelDesigner.currentOperation == modelDesigner.characterListOp)
            {
                modelDesigner.characterListOp.OnObjectRenamed(oldName, newName);
            }

            modelDesigner.sceneExplorerControl.OnObjectRenamed(oldName, newName);

            if (modelDesigner.characterCurrent == this)
            {
                modelDesigner.mainForm.modellingControlTopBar.txtObjectName.Text = newName;
            }
        }

        /// <summary>
        /// Names are compared after trimming, so " Arm " finds "Arm". Only the first match is
        /// renamed, and non-mesh objects are ignored.
        /// </summary>
        public void RenameComponent(string oldName, string newName, bool createKey)
        {
            if (isMeshObject)
            {
                foreach (Component comp in this.components)
                {
                    if (comp.Name.Trim() == oldName.Trim())
                    {
                        RenameComponent(comp, newName.Trim(), createKey);
                        break;
                    }
                }
            }
        }

        public void RenameComponent(Component component, string newName, bool createKey)
        {
            if (createKey)
            {
                modelDesigner.undoRedoManager.CreateComponentNameKey(component);
            }

            component.Name = newName.Trim();
        }

        /// <summary>
        /// The first frame whose trimmed name matches is renamed. The undo manager is called with
        /// the trimmed names even when no frame matched.
        /// </summary>
        public void RenameFrame(string oldName, string newName)
        {
            oldName = oldName.Trim();
            newName = newName.Trim();
            foreach (FrameDerived f in this.CharacterObject.allFrames)
            {
                if (f.Name.Trim() == oldName)
                {
                    f.Name = newName;
                    break;
                }
            }
            modelDesigner.undoRedoManager.RenameFrame(this, oldName, newName);
        }

        public void RemoveComponents(ArrayList componentsToRemove)
        {
            // The radius before removal is kept so the object's radius does not change when no
            // components remain.
            float radius = this.CharacterObject.objectRadius;
            foreach (Component comp in componentsToRemove)
            {
                this.components.Remove(comp);
                // The mesh container is taken off the frame but kept on the component itself.
                comp.meshContainer = (MeshContainerDerived)comp.frame.MeshContainer;
                comp.frame.MeshContainer = null;
            }

            // With no components left, profile data is not recomputed; the previous radius stays
            // and is also copied to the static radius.
            if (this.components.Count == 0)
            {
                this.CharacterObject.objectRadius = radius;
                this.CharacterObject.objectRadiusStatic = this.CharacterObject.objectRadius;
            }
            else
            {
                ComputeProfileData();
            }

            // Bone classification and drawing data are rebuilt after any removal, whichever branch
            // ran.
            Character.SetBoneNature(CharacterObject);
            Character.SetVirtualBone(CharacterObject);
            this.CharacterObject.SetupAnimationDrawingData();
        }

        public void RemoveSelectedComponents()
        {
            // Hidden holders and non-mesh objects are skipped, and only enabled, selected
            // components are removed. For mesh objects the selection-changed flag is raised even
            // when nothing matched.
            if (!this.hidden_XXX)
            {
                if (this.isMeshObject)
                {
                    ArrayList al = new ArrayList();
                    foreach (Component comp in this.components)
                    {
                        if (!comp.Disabled)
                        {
                            if (comp.selected)
                            {
                                al.Add(comp);
                            }
                        }
                    }
                    if (al.Count > 0)
                    {
                        this.RemoveComponents(al);
                    }
                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
        }

        public void CreateComponents(ArrayList frameNames)
        {
        }

        public void SelectFrame(FrameDerived frame)
        {
            // Clears the selected mark on every frame of the character.
            foreach (FrameDerived f in this.CharacterObject.allFrames)
            {
                f.designPurposeProperties.selected = false;
            }
        }

        /// <summary>
        /// Keeps the skin weights in step with dropped bones by default.
        /// </summary>
        public void AssignNewRootFrame(FrameDerived frameRoot)
        {
            this.AssignNewRootFrame(frameRoot, true);
        }

        /// <summary>
        /// Hooks the holder onto another frame hierarchy. Each component's mesh container moves to
        /// the frame with the same name under frameRoot, and the skin bone list is rebuilt from the
        /// bones found by name there.
        /// </summary>
        public void AssignNewRootFrame(FrameDerived frameRoot, bool updateSkinInfo)
        {
            this.CharacterObject.frameRoot = frameRoot;
            this.CharacterObject.UpdateFrameMatrices();
            Character.SetupHelpingFrameInfos(this.CharacterObject);
            // Every frame in the new hierarchy is pointed back at this character.
            foreach (FrameDerived f in this.CharacterObject.allFrames)
            {
                f.character = this.CharacterObject;
            }
            foreach (Component comp in this.components)
            {
                // The container is read from the old frame before comp.frame is replaced.
                MeshContainerDerived mc = ((MeshContainerDerived)comp.frame.MeshContainer);
                comp.frame = FrameDerived.GetFrame(comp.frame.Name, frameRoot);
                comp.frame.MeshContainer = mc;
                // The whole chain of subdivision parents follows the component to its new frame.
                if (comp.subdivisionParentComponent != null)
                {
                    BaseComponent comp2 = comp.subdivisionParentComponent;
                    while (comp2 != null)
                    {
                        comp2.frame = comp.frame;
                        comp2 = comp2.subdivisionParentComponent;
                    }
                }
                FrameDerived[] ars = mc.GetFrames();
                if (ars != null)
                {
                    // h maps an old bone index to its new index, or to -1 when the bone has no
                    // namesake under the new root. Example: old bones [A, B, C] with B missing
                    // give fs = [A, C] and h = {0→0, 1→-1, 2→1}.
                    Hashtable h = new Hashtable();
                    ArrayList al = new ArrayList();
                    int j = 0;
                    for (int i = 0; i < ars.Length; i++)
                    {
                        FrameDerived f = FrameDerived.GetFrame(ars[i].Name, frameRoot);
                        if (f != null)
                        {
                            al.Add(f);
                            h.Add(i, j);
                            j++;
                        }
                        else
                        {
                            h.Add(i, -1);
                        }
                    }
                    FrameDerived[] fs = new FrameDerived[al.Count];
                    for (int i = 0; i < fs.Length; i++)
                    {
                        fs[i] = (FrameDerived)al[i];
                    }
                    mc.SetFrames(fs);
                    // Vertex indices need remapping only when bones were dropped; if every bone is
                    // found, h maps each index to itself. The & evaluates both sides but gives the
                    // same result as && here.
                    if (fs.Length != ars.Length & updateSkinInfo)
                    {
                        foreach (Vertex vt in comp.ar_Vertexs)
                        {
                            if (vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices != null && vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices.Length > 0)
                            {
                                ArrayList al2 = new ArrayList();
                                ArrayList al3 = new ArrayList();
                                for (int i = 0; i < vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices.Length; i++)
                                {
                                    // Influences on dropped bones are discarded. The remaining
                                    // ones get their new indices, and their weights are
                                    // normalized again below.
                                    if ((int)h[vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices[i]] != -1)
                                    {
                                        al2.Add(h[vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices[i]]);
                                        al3.Add((float)vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingWeights[i]);
                                    }
                                }
                                // Example with the h above: indices [1, 2] and weights [0.3, 0.7]
                                // become [1] and [0.7], and are then normalized. A vertex that
                                // loses every influence has both arrays set to null.
                                if (al2.Count > 0)
                                {
                                    int[] idxs = new int[al2.Count];
                                    float[] ws = new float[al3.Count];
                                    for (int i = 0; i < idxs.Length; i++)
                                    {
                                        idxs[i] = (int)al2[i];
                                        ws[i] = (float)al3[i];
                                    }
                                    // Normalization runs only if an influence was actually removed
                                    // from this vertex.
                                    bool dropped = idxs.Length != vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices.Length;
                                    vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices = idxs;
                                    vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingWeights = ws;
                                    if (dropped)
                                    {
                                        BaseVertex.NormalizeBlendingWeights((BaseVertex)vt);
                                    }
                                }
                                else
                                {
                                    vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingFrameIndices = null;
                                    vt.component.ar_VertexSkinInfos[vt.vertexIndexInArray].blendingWeights = null;
                                }
                            }
                        }
                    }
                    h.Clear();
                }
            }

            // Once all containers have their new bone lists, skin offsets, bone nature and drawing
            // data are rebuilt.
            UpdateSkinFrameOffSetMatrices();
            Character.SetBoneNature(this.CharacterObject);
            Character.SetVirtualBone(this.CharacterObject);
            this.CharacterObject.SetupAnimationDrawingData();
        }

        /// <summary>
        /// Leaves body-paint mode; nothing is done if the window is terminated or the character is
        /// disposed. Otherwise each component exits paint mode, each used material's dataCompare
        /// colours are written into every texture in its bundle, and the per-material paint buffers
        /// are released.
        /// </summary>
        public void ExitBodyPaint()
        {
            if (modelDesigner.graphicWindow.terminated || CharacterObject.disposed)
            {
                return;
            }
            foreach (object component in this.components)
            {
                Component search = (Component)component;
                search.ExitBodyPaint();
            }

            ArrayList materialList = GetUsedMaterialList();
            foreach (SkinMaterial material in materialList)
            {
                if (material.dataCompare != null && material.textureBundle != null)
                {
                    // dataCompare is indexed [x, y], while the texture arrays are row-major, so
                    // pixel (x, y) sits at y·wd + x. Example: with wd 4, pixel (1, 2) lands at
                    // index 9.
                    int wd = material.dataCompare.GetLength(0);
                    int ht = material.dataCompare.GetLength(1);
                    ArrayList al = new ArrayList();
                    foreach (Texture t in material.textureBundle.textures)
                    {
                        al.Add(My3DUtil.GetColorIntArrayFromTexture(t));
                    }

                    for (int x = 0; x < wd; x++)
                    {
                        for (int y = 0; y < ht; y++)
                        {
                            foreach (int[] iar in al)
                            {
                                iar[y * wd + x] = material.dataCompare[x, y];
                            }
                        }
                    }
                    // Level 0 of each texture is unlocked only after its array has been written.
                    foreach (Texture t in material.textureBundle.textures)
                    {
                        t.UnlockRectangle(0);
                    }
                }

                // Buffers are dropped for every used material, including those with no texture
                // bundle or no dataCompare.
                material.dataCompare = null;
                material.dataCompare2 = null;
                material.dataPaintOn = null;
                material.dataWeight = null;
                material.dataPaintFlags = null;
            }
        }

        /// <summary>
        /// Returns the number of used materials that ended up with dataCompare, or 0 when no
        /// component offered candidate vertices. It returns -1 for non-mesh objects, for no used
        /// materials, after an exception, or when aborted.
        /// </summary>
        public int SetupPaintData()
        {
            if (this.isMeshObject)
            {
                try
                {
                    // Cleared on entry so an abort left from an earlier run does not stop this
                    // one. It is checked between components in the second pass, and if set there
                    // the setup returns -1.
                    quitingBodyPaintDataSetup = false;
                    ArrayList materialList = GetUsedMaterialList();
                    if (materialList.Count > 0)
                    {
                        int candidateVertNo = 0;
                        int candidateVertNo_real = 0;
                        ArrayList candidateVertDistances = new ArrayList();
                        foreach (Component comp in this.components)
                        {
                            if (!comp.Disabled)
                            {
                                // The first pass counts candidate vertices across all enabled
                                // components. The total is then passed to every enabled component
                                // in the second pass, which accumulates its own counter.
                                comp.SetupPaintData(ref candidateVertNo, candidateVertDistances);
                            }
                        }

                        if (candidateVertNo > 0)
                        {
                            foreach (Component comp in this.components)
                            {
                                if (!comp.Disabled)
                                {
                                    if (quitingBodyPaintDataSetup)
                                    {
                                        break;
                                    }
                                    comp.SetupPaintData(candidateVertNo, ref candidateVertNo_real);
                                }
                            }
                            if (quitingBodyPaintDataSetup)
                            {
                                return -1;
                            }

                            int refCount = 0;
                            foreach (SkinMaterial sm in materialList)
                            {
                                if (sm.dataCompare != null)
                                {
                                    refCount++;
                                }
                            }
                            return refCount;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                catch (Exception e)
                {
                    // The error is shown only in debugging mode; either way the method falls
                    // through to -1.
                    if (modelDesigner.graphicWindow.Debuging)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Each enabled component recomputes its pixel points, and sortScrContainers is passed
        /// through unchanged.
        /// </summary>
        public void UpdatePixelPointsPosition(bool sortScrContainers)
        {
            foreach (Component comp in this.components)
            {
                if (!comp.Disabled)
                {
                    comp.UpdatePixelPointsPosition(sortScrContainers);
                }
            }
        }

        /// <summary>
        /// Returns true when at least one component reports a change; if no component finds a
        /// surface point under the brush, nothing is painted.
        /// </summary>
        public bool PaintTexture(Vector2 centerPt, int brushRadius, bool paintThrough, float paintWeight, Color targetColor,
                                    bool maitainBrightness, int targetAlpha, bool paintAlpha, int brushWeightStyle, bool isAirBrush,
                                    bool paintBlur, bool useAveColorInCircleForBlur, int blurPattern, bool tiled, int blurLevel,
                                    bool blurColorChannels, bool blurAlphaChannel, bool brightening, float targetBrightness,
                                    bool noBriteDecreasing, bool noBriteIncreasing, ModelDesigner.ColorStamp colorStamp)
        {
            bool changed = false;

            Vector3 refPaintPt = Vector3.Zero;
            ArrayList pointCollection = new ArrayList();
            foreach (Component comp in this.components)
            {
                if (!comp.Disabled)
                {
                    Vector3 paintPt;
                    Polygon polygon;
                    bool searched;
                    ArrayList polygons_Search_XXX;
                    // Each enabled component searches for the surface point under the brush; only
                    // components that found one add a candidate.
                    comp.FindPaintPoint(centerPt, brushRadius, paintThrough, false, false, out paintPt, out polygon, out searched, out polygons_Search_XXX);
                    if (searched)
                    {
                        pointCollection.Add(paintPt);
                    }
                }
            }

            if (pointCollection.Count > 0)
            {
                // Of all candidates, the one with the smallest projected depth after
                // view·projection is kept, so painting uses the nearest surface.
                float minZ = float.MaxValue;
                Matrix avMat = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                foreach (Vector3 point in pointCollection)
                {
                    Vector3 newPt = Vector3.TransformCoordinate(point, avMat);
                    if (newPt.Z < minZ)
                    {
                        minZ = newPt.Z;
                        refPaintPt = point;
                    }
                }

                ModelDesigner.AirBrushPattern airPattern = null;
                if (isAirBrush)
                {
                    // The airbrush pattern is built once for this call and shared by all
                    // components.
                    airPattern = new ModelDesigner.AirBrushPattern(brushRadius);
                }

                float aveR = 0;
                float aveG = 0;
                float aveB = 0;
                float aveA = 0;
                {
                    // aveCount is passed by reference through every component, so the summed
                    // channel values are divided by one shared total.
                    float aveCount = 0f;

                    foreach (Component comp in this.components)
                    {
                        float tr = 0f;
                        float tg = 0f;
                        float tb = 0f;
                        float ta = 0f;
                        comp.GetBrushPaintInfo(centerPt, brushRadius, paintThrough, refPaintPt, brushWeightStyle, paintWeight,
                                                        ref aveCount, out tr, out tg, out tb, out ta);
                        aveR += tr;
                        aveG += tg;
                        aveB += tb;
                        aveA += ta;
                    }

                    // Averaging and clamping happen only when more than one sample was counted. A
                    // non-finite result falls back to 255 for red and 0 for green, blue and alpha,
                    // and every channel is capped at 255.
                    if (aveCount > 1)
                    {
                        aveR /= (float)aveCount;
                        aveG /= (float)aveCount;
                        aveB /= (float)aveCount;
                        aveA /= (float)aveCount;

                        if (float.IsInfinity(aveR) || float.IsNaN(aveR))
                        {
                            aveR = 255;
                        }

                        if (float.IsInfinity(aveG) || float.IsNaN(aveG))
                        {
                            aveG = 0;
                        }

                        if (float.IsInfinity(aveB) || float.IsNaN(aveB))
                        {
                            aveB = 0;
                        }

                        if (float.IsInfinity(aveA) || float.IsNaN(aveA))
                        {
                            aveA = 0;
                        }
                        aveR = Math.Min(255, aveR);
                        aveG = Math.Min(255, aveG);
                        aveB = Math.Min(255, aveB);
                        aveA = Math.Min(255, aveA);
                    }
                }

                foreach (Component comp in this.components)
                {
                    if (!comp.Disabled)
                    {
                        if (comp.PaintTexture(centerPt, refPaintPt, brushRadius, paintWeight,
                                                    targetColor, maitainBrightness, targetAlpha, paintAlpha, paintThrough,
                                                    brushWeightStyle, isAirBrush, airPattern,
                                                    paintBlur, useAveColorInCircleForBlur, aveR, aveG, aveB, aveA,
                                                    blurPattern, tiled, blurLevel, blurColorChannels, blurAlphaChannel,
                                                    brightening, targetBrightness, noBriteDecreasing, noBriteIncreasing, colorStamp))
                        {
                            changed = true;
                        }
                    }
                }

                // The table of pixels inside the brush circle is released on every component after
                // the stroke.
                foreach (Component comp in this.components)
                {
                    comp.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
                }
            }

            return changed;
        }

        /// <summary>
        /// Resets generalFlag on the used materials and lets each enabled component paint the image
        /// into the given stack. Materials are updated afterwards only if some component reported a
        /// change.
        /// </summary>
        public bool PaintImage(int stackIndex, Color[,] imageData, Matrix imageMatrix, float opacity,
                                            SkinMaterial.PixelPaintStack.TextrueOperation textrueOperation)
        {
            bool changed = false;
            ArrayList materialList = GetUsedMaterialList();
            foreach (SkinMaterial material in materialList)
            {
                material.generalFlag = false;
            }

            foreach (Component comp in this.components)
            {
                if (!comp.Disabled)
                {
                    if (comp.PaintImage(stackIndex,
                                                imageData, imageMatrix, opacity,
                                                textrueOperation))
                    {
                        changed = true;
                    }
                }
            }

            if (changed)
            {
                foreach (SkinMaterial sm in materialList)
                {
                    // Flagged materials rebuild their texture colours from their stacks. Others
                    // keep their stack grid only while at least one cell is non-null; for example,
                    // a 2×2 grid of four nulls is set to null.
                    if (sm.generalFlag)
                    {
                        sm.ComputeTextureColorFromPixelPaintStack();
                    }
                    else if (sm.pixelPaintStacks != null)
                    {
                        int wd = sm.pixelPaintStacks.GetLength(0);
                        int ht = sm.pixelPaintStacks.GetLength(1);
                        bool retainStack = false;
                        for (int x = 0; x < wd; x++)
                        {
                            for (int y = 0; y < ht; y++)
                            {
                                if (sm.pixelPaintStacks[x, y] != null)
                                {
                                    retainStack = true;
                                }
                            }
                        }

                        if (!retainStack)
                        {
                            sm.pixelPaintStacks = null;
                        }
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Marks the used materials whose file name matches a texture name in an enabled
        /// component's mesh container with an attribute table, then drops the pixel paint stacks of
        /// the marked ones. Returns true if any stack was dropped.
        /// </summary>
        public bool CollapseImagePaintStack()
        {
            bool changed = false;
            ArrayList materialList = GetUsedMaterialList();

            foreach (SkinMaterial material in materialList)
            {
                material.generalFlag = false;
            }

            foreach (Component comp in this.components)
            {
                if (!comp.Disabled)
                {
                    MeshContainerDerived mc = ((MeshContainerDerived)comp.frame.MeshContainer);
                    if (mc != null && mc.attrTable != null)
                    {
                        AttributeRange[] arAr = mc.attrTable;
                        ExtendedMaterial[] ms = mc.GetMaterials();
                        DeviceTextureBundle[] textureBundles = mc.GetTextureBundles();
                        for (int i = 0; i < ms.Length; i++)
                        {
                            foreach (SkinMaterial material in materialList)
                            {
                                // Matching is exact string equality between fileNameOnObject and
                                // TextureFileName; for each material slot, only the first matching
                                // material is marked.
                                if (material.fileNameOnObject == ms[i].TextureFileName)
                                {
                                    material.generalFlag = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            foreach (SkinMaterial sm in materialList)
            {
                if (sm.generalFlag && sm.pixelPaintStacks != null)
                {
                    sm.pixelPaintStacks = null;
                    changed = true;
                }
            }
            return changed;
        }
    }
}
