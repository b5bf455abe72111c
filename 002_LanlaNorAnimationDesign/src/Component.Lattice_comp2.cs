namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using SlimDX;

    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Deforms c through the lattice with its current matrix as the original one: no binding
        /// is recorded, vertex weights are not used and the original positions stay as they are.
        /// </summary>
        public static void DeformComponentByLattice(ModelDesigner modelDesigner, Component c, CharacterHolder chLattice,
            ArrayList surfaceCharacters, float projectOffset, bool noSurfaceProject, ReferenceFloat refProcessCount)
        {
            FaceBaryBindingInfo[] faceBindings;
            VertexBaryBindingInfo[] vertexBindings;
            Vector3[] newOriginalPositions;
            BaseComponent bindingComponent;
            DeformComponentByLattice(modelDesigner, c, c.frame.CombinedTransformationMatrix, chLattice, surfaceCharacters, projectOffset,
                noSurfaceProject, false, false, refProcessCount, false, false, null,
                out faceBindings, out vertexBindings, out newOriginalPositions, out bindingComponent);
        }

        /// <summary>
        /// The world positions the deformed vertices of c take under c's original matrix, as the
        /// new original positions for weighted deforming. With surface projection on, each one is
        /// then pressed onto the surface along the lattice's down axis, keeping projectOffset above
        /// it, when it lies below the surface point.
        /// </summary>
        static void DeformComponentByLattice_UpdateBinding(ModelDesigner modelDesigner, Component c, Matrix cOriginalMat, CharacterHolder chLattice,
            ArrayList surfaceCharacters, float projectOffset, bool noSurfaceProject, bool noDeform, out Vector3[] ar_VertexBaryBindingNewOriginalPosInfos)
        {
            ar_VertexBaryBindingNewOriginalPosInfos = new Vector3[c.ar_Vertexs.Length];
            Component cLattice = (Component)chLattice.components[0];
            Vector3 down = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, -1, 0), cLattice.frame.CombinedTransformationMatrix));
            for (int i = 0; i < c.ar_Vertexs.Length; i++)
            {
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                Vector3 pos = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[i].vPos_XXX, cOriginalMat);
                if (!noSurfaceProject && !noDeform && surfaceCharacters != null && surfaceCharacters.Count > 0)
                {
                    Polygon hitPoly;
                    Vector3 hitPt;
                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, surfaceCharacters, null, null, null,
                        pos - 0.5f * cLattice.lattice_height * down, down, out hitPoly, out hitPt, null, null);
                    if (hitPoly != null && Vector3.Dot(pos - (hitPt - projectOffset * down), down) > 0)
                    {
                        pos = hitPt - projectOffset * down;
                    }
                }
                ar_VertexBaryBindingNewOriginalPosInfos[i] = pos;
            }
        }

        /// <summary>
        /// Binds every lattice point that has no mesh vertex to the lattice mesh's vertex at the
        /// same rest position, so the whole lattice follows its mesh.
        /// </summary>
        public static void BuildFullLatticeVertexMeshVertexArray(Component component)
        {
            if (component == null || component.ar_LatticeVertexs == null)
                return;
            float tolerance = 1e-4f * Math.Max(1f, Math.Max(component.lattice_length, Math.Max(component.lattice_height, component.lattice_width)));
            foreach (LatticeVertex lv in component.ar_LatticeVertexs)
            {
                if (lv == null || lv.vertex != null)
                    continue;
                for (int i = 0; i < component.ar_Vertexs.Length; i++)
                {
                    if (component.ar_Vertexs[i] != null && (component.ar_VertexGeometryInfos[i].vPos_XXX - lv.vPos).Length() < tolerance)
                    {
                        lv.vertex = (Vertex)component.ar_Vertexs[i];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Presses the lattice onto the surfaces: each column of lattice points (along the
        /// lattice's Y) is cast down from its top point, and on a hit the whole column moves so that
        /// its bottom point lies projectOffset above the hit point. moveBoundVertices lets the
        /// lattice mesh's bound vertices follow.
        /// </summary>
        public static void ProjectLattice(ModelDesigner modelDesigner, CharacterHolder chLattice, ArrayList surfaceCharacters, float projectOffset, bool moveBoundVertices)
        {
            ProjectLattice(modelDesigner, chLattice, surfaceCharacters, null, projectOffset, moveBoundVertices, 1f);
        }

        /// <summary>
        /// As the short form; surfaceComponents, when given, are the surfaces instead of
        /// surfaceCharacters, and weight (0..1) scales how far each column moves.
        /// </summary>
        public static void ProjectLattice(ModelDesigner modelDesigner, CharacterHolder chLattice, ArrayList surfaceCharacters, ArrayList surfaceComponents,
            float projectOffset, bool moveBoundVertices, float weight)
        {
            Component cLattice = (Component)chLattice.components[0];
            LatticeVertex[,,] lv = cLattice.ar_LatticeVertexs;
            ArrayList surfaces = surfaceComponents != null && surfaceComponents.Count > 0 ? surfaceComponents : surfaceCharacters;
            if (lv == null || surfaces == null || surfaces.Count == 0)
                return;
            Matrix world = cLattice.frame.CombinedTransformationMatrix;
            Matrix invWorld = Matrix.Invert(world);
            int numY = lv.GetLength(1);
            ArrayList moved = new ArrayList();
            for (int x = 0; x < lv.GetLength(0); x++)
            {
                for (int z = 0; z < lv.GetLength(2); z++)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) return;
                    Vector3 bottom = Vector3.TransformCoordinate(lv[x, 0, z].vPos, world);
                    Vector3 top = Vector3.TransformCoordinate(lv[x, numY - 1, z].vPos, world);
                    Vector3 dir = bottom - top;
                    dir = dir.Length() > 1e-6f ? My3DUtil.NormalizeVector3(dir) : My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, -1, 0), world));
                    Polygon hitPoly;
                    Vector3 hitPt;
                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, surfaces, null, null, null, top, dir, out hitPoly, out hitPt, null, null);
                    if (hitPoly == null)
                        continue;
                    Vector3 shift = weight * (hitPt - projectOffset * dir - bottom);
                    Vector3 localShift = Vector3.TransformNormal(shift, invWorld);
                    for (int y = 0; y < numY; y++)
                    {
                        LatticeVertex p = lv[x, y, z];
                        p.vPos += localShift;
                        if (moveBoundVertices && p.vertex != null && p.vertex.component == cLattice)
                        {
                            cLattice.ar_VertexGeometryInfos[p.vertex.vertexIndexInArray].vPos_XXX = p.vPos;
                            moved.Add(p.vertex);
                        }
                    }
                }
            }
            if (moved.Count > 0)
                cLattice.UpdateAfterDeforming(moved);
        }

        /// <summary>
        /// Moves the points of cTarget through the deformation of cSource: each target point is
        /// taken into the source's rest space by targetToSource, deformed there and brought back
        /// by sourceToTarget. moveBoundVertices lets the target mesh's bound vertices follow.
        /// </summary>
        public static void PerformLatticeTransform(Component cSource, Component cTarget, Matrix targetToSource, Matrix sourceToTarget, bool moveBoundVertices)
        {
            LatticeVertex[,,] lv = cTarget.ar_LatticeVertexs;
            if (lv == null || cSource.ar_LatticeVertexs == null)
                return;
            ArrayList points = new ArrayList();
            foreach (LatticeVertex p in lv)
            {
                if (p != null) points.Add(p);
            }
            Vector3[] positions = new Vector3[points.Count];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = Vector3.TransformCoordinate(((LatticeVertex)points[i]).vPos, targetToSource);
            }
            PerformLatticeTransform(cSource, positions, null);
            ArrayList moved = new ArrayList();
            for (int i = 0; i < positions.Length; i++)
            {
                LatticeVertex p = (LatticeVertex)points[i];
                p.vPos = Vector3.TransformCoordinate(positions[i], sourceToTarget);
                if (moveBoundVertices && p.vertex != null && p.vertex.component == cTarget)
                {
                    cTarget.ar_VertexGeometryInfos[p.vertex.vertexIndexInArray].vPos_XXX = p.vPos;
                    moved.Add(p.vertex);
                }
            }
            if (moved.Count > 0)
                cTarget.UpdateAfterDeforming(moved);
        }
    }
}
