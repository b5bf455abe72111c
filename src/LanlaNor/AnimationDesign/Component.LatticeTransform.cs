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

        /// <summary>
        /// Bends the lattice along surface routes: latXRoutes and latZRoutes are world points of
        /// the surface cut along the lattice's X and Z axes through its pivot, made of serial runs
        /// that start at the indices in the StartIndexes lists. Each column of lattice points moves
        /// so that its bottom follows the run passing nearest the pivot, at the column's distance
        /// along the axis; xDirOnly or zDirOnly bends along that route only.
        /// </summary>
        public static void DeformLattice(CharacterHolder chLattice, ArrayList latXRouteSericialStartIndexes, ArrayList latZRouteSericialStartIndexes,
            ArrayList latXRoutes, ArrayList latZRoutes, bool xDirOnly, bool zDirOnly)
        {
            Component cLattice = (Component)chLattice.components[0];
            LatticeVertex[,,] lv = cLattice.ar_LatticeVertexs;
            if (lv == null)
                return;
            Matrix world = cLattice.frame.CombinedTransformationMatrix;
            Matrix invWorld = Matrix.Invert(world);
            int numX = lv.GetLength(0), numY = lv.GetLength(1), numZ = lv.GetLength(2);
            Vector3[] offX = new Vector3[numX];
            Vector3[] offZ = new Vector3[numZ];
            if (!zDirOnly)
            {
                for (int i = 0; i < numX; i++)
                {
                    Vector3 rest = cLattice.LatticeRestPosition(i, 0, (numZ - 1) / 2);
                    rest.Z = 0f;
                    offX[i] = RouteOffset(latXRoutes, latXRouteSericialStartIndexes, world, rest, rest.X * Vector3.TransformNormal(Vector3.UnitX, world).Length(), Vector3.TransformNormal(Vector3.UnitX, world));
                }
            }
            if (!xDirOnly)
            {
                for (int k = 0; k < numZ; k++)
                {
                    Vector3 rest = cLattice.LatticeRestPosition((numX - 1) / 2, 0, k);
                    rest.X = 0f;
                    offZ[k] = RouteOffset(latZRoutes, latZRouteSericialStartIndexes, world, rest, rest.Z * Vector3.TransformNormal(Vector3.UnitZ, world).Length(), Vector3.TransformNormal(Vector3.UnitZ, world));
                }
            }
            // bent both ways, the two routes share the move of the pivot's column, counted once
            Vector3 common = Vector3.Zero;
            if (!xDirOnly && !zDirOnly)
            {
                Vector3 pivotRest = cLattice.LatticeRestPosition((numX - 1) / 2, 0, (numZ - 1) / 2);
                common = RouteOffset(latXRoutes, latXRouteSericialStartIndexes, world, new Vector3(0f, pivotRest.Y, 0f), 0f, Vector3.TransformNormal(Vector3.UnitX, world));
            }
            for (int i = 0; i < numX; i++)
            {
                for (int k = 0; k < numZ; k++)
                {
                    Vector3 localShift = Vector3.TransformNormal(offX[i] + offZ[k] - common, invWorld);
                    for (int j = 0; j < numY; j++)
                    {
                        if (lv[i, j, k] != null)
                            lv[i, j, k].vPos += localShift;
                    }
                }
            }
        }

        /// <summary>
        /// World offset from the rest bottom point (lattice space) to the route point lying
        /// signedLength along the route, in the way axis points, from where the route passes
        /// nearest the pivot's bottom. Zero when there is no route.
        /// </summary>
        static Vector3 RouteOffset(ArrayList route, ArrayList startIndexes, Matrix world, Vector3 restBottom, float signedLength, Vector3 axis)
        {
            if (route == null || route.Count < 2)
                return Vector3.Zero;
            Vector3 pivotBottom = Vector3.TransformCoordinate(new Vector3(0f, restBottom.Y, 0f), world);
            ArrayList starts = startIndexes != null ? new ArrayList(startIndexes) : new ArrayList();
            starts.Sort();
            // the point nearest the pivot on a segment of a run
            int nearest = -1;
            float nearestT = 0f;
            float best = float.MaxValue;
            for (int n = 0; n + 1 < route.Count; n++)
            {
                if (starts.Contains(n + 1)) continue;
                Vector3 p0 = (Vector3)route[n], p1 = (Vector3)route[n + 1];
                float len2 = (p1 - p0).LengthSquared();
                float u = len2 > 1e-12f ? Math.Max(0f, Math.Min(1f, Vector3.Dot(pivotBottom - p0, p1 - p0) / len2)) : 0f;
                float d = (p0 + u * (p1 - p0) - pivotBottom).Length();
                if (d < best) { best = d; nearest = n; nearestT = u; }
            }
            if (nearest < 0)
                return Vector3.Zero;
            int runStart = 0, runEnd = route.Count - 1;
            for (int n = 0; n < starts.Count; n++)
            {
                int st = (int)starts[n];
                if (st <= nearest) runStart = st;
                else { runEnd = st - 1; break; }
            }
            // arc length of each run point from the run start
            float[] arc = new float[runEnd - runStart + 1];
            for (int n = 1; n < arc.Length; n++)
                arc[n] = arc[n - 1] + ((Vector3)route[runStart + n] - (Vector3)route[runStart + n - 1]).Length();
            int k = nearest - runStart;
            bool backwards = Vector3.Dot((Vector3)route[nearest + 1] - (Vector3)route[nearest], axis) < 0f;
            float target = arc[k] + nearestT * (arc[k + 1] - arc[k]) + (backwards ? -signedLength : signedLength);
            int seg = 0;
            while (seg < arc.Length - 2 && arc[seg + 1] < target) seg++;
            Vector3 a = (Vector3)route[runStart + seg], b = (Vector3)route[runStart + seg + 1];
            float segLength = arc[seg + 1] - arc[seg];
            float t = segLength > 1e-12f ? (target - arc[seg]) / segLength : 0f;
            Vector3 onRoute = a + t * (b - a);
            return onRoute - Vector3.TransformCoordinate(restBottom, world);
        }
    }
}
