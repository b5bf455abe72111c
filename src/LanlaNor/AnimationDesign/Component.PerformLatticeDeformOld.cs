/*
 * Moves the vertices bound to this lattice component so that they follow its control points, and
 * writes each result into the bound component's vertex geometry records. For each bound component
 * that passes the scene and mesh checks, each visible vertex inside a valid lattice cell is
 * evaluated with evalTrivariate in lattice space. The point is then carried into the component's
 * space by a lattice-to-component matrix and blended with a rest position recorded the first time
 * the vertex is touched. With a projection axis of 0, 1 or 2, the vertex is instead placed on a
 * segment across the lattice, which ray casts can snap onto retopology or reference surfaces. The
 * work runs serially or over Parallel.ForEach ranges, advances a shared progress counter, stops
 * when the side-process cancellation flag is raised, and can forward results to symmetrical
 * vertices.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using SlimDX;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Reads the lattice state of this component and writes new vertex positions into the bound
        /// components listed in latticeDeformContents; nothing is returned. checkIfInScene limits
        /// the work to bound components whose characterHolder is in
        /// modelDesigner.meshSplineCharacters. SetSymmetricalVertexPosToo forwards each new
        /// position to Util.UpdateSymmetricalVertexPosition. projAxis selects the projection mode
        /// when it is 0, 1 or 2, and the plain trivariate mode for any other value.
        /// surfaceRefCharacters and offset are read only in the projection mode: the list feeds a
        /// fallback ray cast, and offset shifts a retopology hit along its ray.
        /// </summary>
        public void PerformLatticeDeform_Old(bool checkIfInScene, bool SetSymmetricalVertexPosToo, int projAxis, ArrayList surfaceRefCharacters, float offset)
        {
            bool verifyType = false;

            // Shared progress counter, which may be null; in that case no progress is reported.
            // Increments are made under a lock because the parallel trivariate loop below adds to
            // it from several worker threads at once.
            ReferenceFloat refProcessCount = AbstractGraphicWindow.RefProcessCount;
            // With no deform contents there are no bound vertices to move, so every vertex keeps
            // its current position.
            if (latticeDeformContents == null || latticeDeformContents.Count == 0)
            {
                return;
            }
            // Computed once, before any loop. It is true only in body object mode when
            // IsAllLatticePointsAtOriginalPosition reports this lattice as undeformed. The
            // trivariate mode then restores recorded rest positions instead of evaluating the
            // lattice. The projection mode does not read this value.
            bool isAllLatticePtsAtOriginalPosition = modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body && Component.IsAllLatticePointsAtOriginalPosition(this);
            // Lattice resolution per axis, taken from the dimensions of ar_LatticeVertexs. A cell
            // index on an axis is accepted only in the range 0 to num-2, so a lattice with 4
            // points along X has cells 0, 1 and 2.
            int numX = ar_LatticeVertexs.GetLength(0);
            int numY = ar_LatticeVertexs.GetLength(1);
            int numZ = ar_LatticeVertexs.GetLength(2);

            float dx = 1f / (float)(numX - 1);
            float dy = 1f / (float)(numY - 1);
            float dz = 1f / (float)(numZ - 1);

            // Each lattice deform content groups one or more bound components. Each bound
            // component's vertex list is filtered, evaluated and written on its own.
            foreach (LatticeDeformContent ldc in latticeDeformContents)
            {
                foreach (LatticeDeformContent.ComponentLatticeDeformContent cd in ldc.componentDeformContents)
                {
                    // A bound component is processed only when all of these hold: it has a
                    // non-empty vertex list; checkIfInScene is false or its characterHolder is in
                    // the scene list; and its characterHolder still holds its
                    // mostSubDivisionMeshComponent. A component that fails any test keeps all of
                    // its vertex positions.
                    if (cd.verts != null && (!checkIfInScene || modelDesigner.meshSplineCharacters.Contains(cd.component.characterHolder)) && cd.component.characterHolder.components.Contains(cd.component.mostSubDivisionMeshComponent) && cd.verts.Length != 0)
                    {
                        // symmP and symmN restrict the per-vertex filter to one side of the
                        // symmetry plane. Both stay false unless the counting below finds bound
                        // vertices on both sides.
                        bool symmP = false;
                        bool symmN = false;
                        // Counting runs only when symmetry is switched on globally and this
                        // component has a symmetry axis, which means a value above -1.
                        if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1)
                        {
                            ArrayList symmetricalVertexList = new ArrayList();
                            int symmetricalCount = 0;
                            int unsymmetricalCount = 0;
                            // Counts the bound vertices that are contained in their component, are
                            // not hidden and lie off the symmetry plane, split into positive-side
                            // vertices and all others. Vertices flagged symmetryNone or
                            // symmetryCenter are left out of both counts.
                            foreach (Vertex tempV in cd.verts)
                            {
                                if (BaseVertex.ContainedInComponent(tempV) && !BaseVertex.IsHidden(tempV) && !tempV.component.ar_VertexSymmetryInfos[tempV.vertexIndexInArray].symmetryNone && !tempV.component.ar_VertexSymmetryInfos[tempV.vertexIndexInArray].symmetryCenter)
                                {
                                    if (tempV.component.ar_VertexSymmetryInfos[tempV.vertexIndexInArray].symmetryPositive)
                                    {
                                        symmetricalCount++;

                                    }
                                    else
                                    {
                                        unsymmetricalCount++;
                                    }
                                }
                            }
                            // A side is chosen only when both sides have bound vertices. With 30
                            // positive and 10 other vertices symmP is set, with 10 and 30 symmN is
                            // set, and a tie such as 20 and 20 also sets symmN. When only one side
                            // is bound, neither flag is set and every vertex passes the side test.
                            if (symmetricalCount != 0 && unsymmetricalCount != 0)
                            {
                                if (symmetricalCount > unsymmetricalCount)
                                {
                                    symmP = true;
                                }
                                else
                                {
                                    symmN = true;
                                }
                            }
                        }

                        // Lattice-to-component matrix. SlimDX multiplies row vectors, so a point
                        // first goes through the lattice's combined transform into world space. It
                        // then goes through the inverse of the bound component's combined
                        // transform into that component's local space, where vPos_XXX and
                        // vPos_Lattice are stored.
                        Matrix mat = frame.CombinedTransformationMatrix * Matrix.Invert(cd.component.frame.CombinedTransformationMatrix);
                        // World-to-lattice matrix, used to bring world-space ray-cast hits back
                        // into lattice space before interpolation.
                        Matrix inTrans = Matrix.Invert(frame.CombinedTransformationMatrix);
                        int projectionAxis = projAxis;
                        // Projection mode, where 0 is X, 1 is Y and 2 is Z. Each vertex is placed
                        // on a segment that crosses the lattice along the chosen axis, rather than
                        // at its direct trivariate position. This lets the segment be moved onto a
                        // surface before the vertex is interpolated along it.
                        if (projectionAxis == 0 || projectionAxis == 1 || projectionAxis == 2)
                        {
                            ComponentBaryBindingInfo vfbbi = null;
                            if (verifyType)
                            {
                                VertexBaryBindingInfo[] vbbis = new VertexBaryBindingInfo[cd.component.ar_Vertexs.Length];
                            }

                            // Retopology targets are gathered once per bound component and reused
                            // by every vertex ray cast below. The list stays empty when retopology
                            // mode is off or cancellation has already been requested.
                            ArrayList retopoObjects = new ArrayList();
                            if (modelDesigner.sceneExplorerControl.RetopoModeEnabled && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
                            {
                                retopoObjects = modelDesigner.sceneExplorerControl.EffectiveRetopoObjects;
                            }
                            // Serial projection path. Each vertex is evaluated, possibly ray cast,
                            // interpolated and written in a single pass on the calling thread.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || cd.verts.Length < 1)
                            {
                                for (int i = 0; i < cd.verts.Length; i++)
                                {
                                    // One progress step for each vertex visited, whether or not it
                                    // passes the filters that follow.
                                    if (refProcessCount != null)
                                    {
                                        // The lock is taken on typeof(Component), so increments
                                        // from any thread using this counter are serialized
                                        // against one another.
                                        lock (typeof(Component))
                                        {
                                            refProcessCount.f += 1f;
                                        }
                                    }
                                    // Cancellation stops this bound component's loop. Vertices
                                    // already written keep their new positions and the remaining
                                    // ones keep their old positions. While the flag stays set,
                                    // later bound components also break at their first vertex.
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    {
                                        break;
                                    }
                                    // Per-vertex filter: the vertex must be contained in its
                                    // component and must not be hidden. With symmP set, only
                                    // positive-side, center or non-symmetric vertices pass; with
                                    // symmN set, only non-positive, center or non-symmetric ones
                                    // pass. The other side can then be reached through the
                                    // symmetrical-vertex update below.
                                    if (BaseVertex.ContainedInComponent(cd.verts[i]) && !BaseVertex.IsHidden(cd.verts[i]) && (!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) && (!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive))
                                    {
                                        // Precomputed lattice cell of the vertex on each axis. An
                                        // index of -1, or one at num-1 or beyond, marks a vertex
                                        // outside the lattice, and that vertex is left untouched.
                                        int iIDX = cd.cellIndicesX[i];
                                        int jIDX = cd.cellIndicesY[i];
                                        int kIDX = cd.cellIndicesZ[i];
                                        // For example, with numX = 5 the X cell index must be 0 to
                                        // 3; a vertex with index -1 or 4 on that axis is skipped.
                                        if (iIDX > -1 && iIDX < numX - 1 && jIDX > -1 && jIDX < numY - 1 && kIDX > -1 && kIDX < numZ - 1)
                                        {
                                            // Precomputed lattice parameters of the vertex, passed
                                            // as the arguments to evalTrivariate. The value on the
                                            // projection axis also becomes the interpolation
                                            // parameter.
                                            float x1 = cd.cellPositions[i].X;
                                            float y1 = cd.cellPositions[i].Y;
                                            float z1 = cd.cellPositions[i].Z;

                                            // Both segment ends start at the vertex's own
                                            // parameters. The axis branch below moves only the
                                            // projection-axis coordinate, so the two ends share
                                            // the other two coordinates.
                                            float x2 = x1;
                                            float y2 = y1;
                                            float z2 = z1;

                                            float x3 = x1;
                                            float y3 = y1;
                                            float z3 = z1;

                                            // Interpolation parameter along the segment. It is
                                            // always set below, because projectionAxis is 0, 1 or
                                            // 2 inside this branch.
                                            float param = 0;

                                            // X projection: the ends are evaluated at X parameters
                                            // 0.999999 and 0.000001, and param takes the vertex's
                                            // own X parameter.
                                            if (projectionAxis == 0) // X
                                            {
                                                x2 = 0.999999f;
                                                x3 = 0.000001f;
                                                param = x1;

                                                int limX1 = (int)(x2 * (numX - 1));
                                                limX1 = Math.Min(numX - 2, limX1);

                                                int limX2 = (int)(x3 * (numX - 1));
                                                limX2 = Math.Min(numX - 2, limX2);
                                            }
                                            else if (projectionAxis == 1) // Y
                                            {
                                                // Y projection: the ends are evaluated at Y
                                                // parameters 0.999999 and 0.000001, and param takes
                                                // the vertex's own Y parameter.
                                                y2 = 0.999999f;
                                                y3 = 0.000001f;
                                                param = y1;

                                                int limY1 = (int)(y2 * (numY - 1));
                                                limY1 = Math.Min(numY - 2, limY1);

                                                int limY2 = (int)(y3 * (numY - 1));
                                                limY2 = Math.Min(numY - 2, limY2);
                                            }
                                            else if (projectionAxis == 2) // Z
                                            {
                                                // Z projection: the ends are evaluated at Z
                                                // parameters 0.999999 and 0.000001, and param takes
                                                // the vertex's own Z parameter.
                                                z2 = 0.999999f;
                                                z3 = 0.000001f;
                                                param = z1;

                                                int limZ1 = (int)(z2 * (numZ - 1));
                                                limZ1 = Math.Min(numZ - 2, limZ1);

                                                int limZ2 = (int)(z3 * (numZ - 1));
                                                limZ2 = Math.Min(numZ - 2, limZ2);
                                            }

                                            // vPos_1 is the lattice-space point at the high end of
                                            // the projection axis and vPos_2 the point at the low
                                            // end. Both are evaluated with the vertex's other two
                                            // parameters unchanged.
                                            Vector3 vPos_1 = evalTrivariate(x2, y2, z2, numX, numY, numZ);
                                            Vector3 vPos_2 = evalTrivariate(x3, y3, z3, numX, numY, numZ);

                                            // Records a retopology hit, so that the
                                            // reference-character cast below runs only as a
                                            // fallback.
                                            bool surfaceSet = false;
                                            // Retopology snap: a world-space ray starts at the low
                                            // end and points from the low end toward the high end,
                                            // and is tested against the retopology targets.
                                            if (modelDesigner.sceneExplorerControl.RetopoModeEnabled && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                            {
                                                ArrayList retopoObjectsRef = retopoObjects;
                                                // The start point uses the full coordinate
                                                // transform. The direction uses TransformNormal,
                                                // which ignores translation, and is normalized so
                                                // that the half-lengths below are measured along a
                                                // unit vector.
                                                Vector3 v0 = Vector3.TransformCoordinate(vPos_2, frame.CombinedTransformationMatrix);
                                                Vector3 dirz = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vPos_1 - vPos_2, frame.CombinedTransformationMatrix));

                                                Polygon poly;
                                                Vector3 surfPt;

                                                // A non-null poly is treated as a hit, with surfPt
                                                // as the world-space intersection; otherwise the
                                                // segment is left as evaluated.
                                                modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, retopoObjectsRef, null, null, null, v0, dirz, out poly, out surfPt, null, null);
                                                if (poly != null)
                                                {
                                                    // The hit is shifted by offset along the ray,
                                                    // forward for the Z axis and backward for X and Y.
                                                    // With offset 0.5 on the X axis, a hit at (2,0,0) on
                                                    // a ray pointing along +X moves to (1.5,0,0).
                                                    surfPt = surfPt + (projectionAxis == 2 ? 1f : -1f) * offset * dirz;

                                                    // The segment is re-centred on the hit while keeping
                                                    // the length it had in lattice space. A length of 4
                                                    // around a hit at the origin with dirz (0,0,1) gives
                                                    // ends (0,0,2) and (0,0,-2).
                                                    Vector3 sub = vPos_1 - vPos_2;
                                                    float len = sub.Length();
                                                    vPos_1 = surfPt + (0.5f * len) * dirz;
                                                    vPos_2 = surfPt - (0.5f * len) * dirz;
                                                    // The new ends are world-space points, so inTrans
                                                    // takes them back into lattice space before the
                                                    // interpolation and mat below use them.
                                                    vPos_1 = Vector3.TransformCoordinate(vPos_1, inTrans);
                                                    vPos_2 = Vector3.TransformCoordinate(vPos_2, inTrans);
                                                    // Marking the hit keeps the reference-character cast
                                                    // below from replacing a retopology snap.
                                                    surfaceSet = true;

                                                }
                                            }
                                            if (!surfaceSet)
                                            {
                                                // Fallback when there was no retopology hit: a ray
                                                // is cast against surfaceRefCharacters, provided the
                                                // list is non-empty and no cancellation is pending.
                                                if (surfaceRefCharacters != null && surfaceRefCharacters.Count > 0 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                {
                                                    ArrayList surfRefChars = surfaceRefCharacters;
                                                    // This ray starts at the high end vPos_1 rather than
                                                    // the low end, but points in the same low-to-high
                                                    // direction.
                                                    Vector3 v0 = Vector3.TransformCoordinate(vPos_1, frame.CombinedTransformationMatrix);
                                                    Vector3 dirz = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vPos_1 - vPos_2, frame.CombinedTransformationMatrix));

                                                    Polygon poly;
                                                    Vector3 surfPt;

                                                    // Reference-character hit test; as above, only a
                                                    // non-null poly changes the segment.
                                                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(false, false, true, surfRefChars, null, null, v0, dirz, out poly, out surfPt);
                                                    if (poly != null)
                                                    {
                                                        // Same re-centring as the retopology branch, but the
                                                        // hit point is used without the offset shift.
                                                        Vector3 sub = vPos_1 - vPos_2;
                                                        float len = sub.Length();
                                                        vPos_1 = surfPt + (0.5f * len) * dirz;
                                                        vPos_2 = surfPt - (0.5f * len) * dirz;
                                                        // Back into lattice space, matching the coordinate
                                                        // space of the unsnapped ends.
                                                        vPos_1 = Vector3.TransformCoordinate(vPos_1, inTrans);
                                                        vPos_2 = Vector3.TransformCoordinate(vPos_2, inTrans);
                                                    }
                                                }
                                            }

                                            // Linear blend between the ends: param 0 gives vPos_1,
                                            // param 1 gives vPos_2, and param 0.25 gives 0.25 of
                                            // vPos_2 plus 0.75 of vPos_1. The ends may already
                                            // have been moved onto a surface, so the vertex
                                            // follows the snapped segment.
                                            Vector3 vPos = param * vPos_2 + (1f - param) * vPos_1;
                                            // The first time a vertex is deformed, its current
                                            // vPos_XXX is saved as vPos_Lattice. Later calls keep
                                            // that saved rest position, so each deformation blends
                                            // from the same base and does not build on earlier
                                            // results.
                                            if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                            {
                                                cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                            }
                                            // The interpolated point is still in lattice space;
                                            // mat carries it into the bound component's local
                                            // space, which is where the rest position is stored.
                                            vPos = Vector3.TransformCoordinate(vPos, mat);
                                            // The flag is set by now, so every processed vertex is
                                            // blended by its weight. With weight 0.25 the result
                                            // is 0.25 of the deformed position plus 0.75 of the
                                            // rest position; weight 1 gives the deformed position
                                            // and weight 0 the rest position.
                                            if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                            {
                                                vPos = cd.vertWeights[i] * vPos + (1f - cd.vertWeights[i]) * cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;
                                            }
                                            // The blended position replaces the vertex's working
                                            // position.
                                            cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;

                                            // Under symmetry, the mirrored vertex also gets its
                                            // rest position recorded on first touch, even when
                                            // SetSymmetricalVertexPosToo is false.
                                            if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1)
                                            {
                                                BaseVertex symV = BaseVertex.GetSymmetricalVertex(cd.verts[i]);
                                                if (symV != null)
                                                {
                                                    // The mirrored vertex's rest position is stored in
                                                    // cd.component's geometry array at the mirrored
                                                    // vertex's own index.
                                                    if (!cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet)
                                                    {
                                                        cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet = true;
                                                        cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX;
                                                    }
                                                    if (SetSymmetricalVertexPosToo)
                                                    {
                                                        // Passes the vertex and its new working position to
                                                        // Util.UpdateSymmetricalVertexPosition.
                                                        Util.UpdateSymmetricalVertexPosition(cd.verts[i], cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // Parallel projection path, run in two passes. The first pass, on
                                // the calling thread, evaluates and ray casts every segment and
                                // stores its ends by vertex index. The second pass, split across
                                // worker threads, only interpolates, blends and writes.
                                Vector3[] vPos_Tops = new Vector3[cd.verts.Length];
                                // Slots skipped by the filters or by cancellation keep their
                                // default zero vectors.
                                Vector3[] vPos_Bottoms = new Vector3[cd.verts.Length];
                                for (int i = 0; i < cd.verts.Length; i++)
                                {
                                    // In this path progress advances only here, once per vertex;
                                    // the second pass does not count again.
                                    if (refProcessCount != null)
                                    {
                                        lock (typeof(Component))
                                        {
                                            refProcessCount.f += 1f;
                                        }
                                    }
                                    // Cancellation ends the first pass early; the second pass
                                    // checks the same flag before each index it handles.
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    {
                                        break;
                                    }
                                    // Same visibility and symmetry-side filter as the serial path.
                                    // It must stay identical to the filter in the second pass, so
                                    // that each index read there was filled here.
                                    if (BaseVertex.ContainedInComponent(cd.verts[i]) && !BaseVertex.IsHidden(cd.verts[i]) && (!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) && (!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive))
                                    {
                                        int iIDX = cd.cellIndicesX[i];
                                        int jIDX = cd.cellIndicesY[i];
                                        int kIDX = cd.cellIndicesZ[i];
                                        // Vertices outside the lattice cells leave their slots at
                                        // zero and are skipped again in the second pass.
                                        if (iIDX > -1 && iIDX < numX - 1 && jIDX > -1 && jIDX < numY - 1 && kIDX > -1 && kIDX < numZ - 1)
                                        {
                                            float x1 = cd.cellPositions[i].X;
                                            float y1 = cd.cellPositions[i].Y;
                                            float z1 = cd.cellPositions[i].Z;

                                            float x2 = x1;
                                            float y2 = y1;
                                            float z2 = z1;

                                            float x3 = x1;
                                            float y3 = y1;
                                            float z3 = z1;

                                            // As in the serial path, the chosen axis coordinate of
                                            // the two ends is pinned near 1 and near 0. The
                                            // interpolation parameter is read in the second pass
                                            // instead.
                                            if (projectionAxis == 0) // X
                                            {
                                                x2 = 0.999999f;
                                                x3 = 0.000001f;

                                                int limX1 = (int)(x2 * (numX - 1));
                                                limX1 = Math.Min(numX - 2, limX1);

                                                int limX2 = (int)(x3 * (numX - 1));
                                                limX2 = Math.Min(numX - 2, limX2);
                                            }
                                            else if (projectionAxis == 1) // Y
                                            {
                                                y2 = 0.999999f;
                                                y3 = 0.000001f;

                                                int limY1 = (int)(y2 * (numY - 1));
                                                limY1 = Math.Min(numY - 2, limY1);

                                                int limY2 = (int)(y3 * (numY - 1));
                                                limY2 = Math.Min(numY - 2, limY2);
                                            }
                                            else if (projectionAxis == 2) // Z
                                            {
                                                z2 = 0.999999f;
                                                z3 = 0.000001f;

                                                int limZ1 = (int)(z2 * (numZ - 1));
                                                limZ1 = Math.Min(numZ - 2, limZ1);

                                                int limZ2 = (int)(z3 * (numZ - 1));
                                                limZ2 = Math.Min(numZ - 2, limZ2);
                                            }

                                            // Lattice-space ends of the segment through this
                                            // vertex, before any snapping.
                                            Vector3 vPos_1 = evalTrivariate(x2, y2, z2, numX, numY, numZ);
                                            Vector3 vPos_2 = evalTrivariate(x3, y3, z3, numX, numY, numZ);

                                            bool surfaceSet = false;
                                            // Retopology ray cast as in the serial path; here its
                                            // result only changes the stored segment ends.
                                            if (modelDesigner.sceneExplorerControl.RetopoModeEnabled && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                            {
                                                ArrayList retopoObjectsRef = retopoObjects;
                                                Vector3 v0 = Vector3.TransformCoordinate(vPos_2, frame.CombinedTransformationMatrix);
                                                Vector3 dirz = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vPos_1 - vPos_2, frame.CombinedTransformationMatrix));

                                                Polygon poly;
                                                Vector3 surfPt;

                                                modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, retopoObjectsRef, null, (vfbbi == null ? null : (Component)vfbbi.component_Face), null, v0, dirz, out poly, out surfPt, null, null);
                                                if (poly != null)
                                                {
                                                    // Same offset rule as before: forward along the ray
                                                    // for Z, backward for X and Y.
                                                    surfPt = surfPt + (projectionAxis == 2 ? 1f : -1f) * offset * dirz;

                                                    Vector3 sub = vPos_1 - vPos_2;
                                                    float len = sub.Length();
                                                    vPos_1 = surfPt + (0.5f * len) * dirz;
                                                    vPos_2 = surfPt - (0.5f * len) * dirz;
                                                    vPos_1 = Vector3.TransformCoordinate(vPos_1, inTrans);
                                                    vPos_2 = Vector3.TransformCoordinate(vPos_2, inTrans);
                                                    surfaceSet = true;

                                                } 
                                            }
                                            // Reference-character fallback, again starting from
                                            // the high end and without the offset shift.
                                            if (!surfaceSet)
                                            {
                                                if (surfaceRefCharacters != null && surfaceRefCharacters.Count > 0 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                {
                                                    ArrayList surfRefChars = surfaceRefCharacters;
                                                    Vector3 v0 = Vector3.TransformCoordinate(vPos_1, frame.CombinedTransformationMatrix);
                                                    Vector3 dirz = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vPos_1 - vPos_2, frame.CombinedTransformationMatrix));

                                                    Polygon poly;
                                                    Vector3 surfPt;

                                                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(false, false, true, surfRefChars, null, null, v0, dirz, out poly, out surfPt);
                                                    if (poly != null)
                                                    {
                                                        Vector3 sub = vPos_1 - vPos_2;
                                                        float len = sub.Length();
                                                        vPos_1 = surfPt + (0.5f * len) * dirz;
                                                        vPos_2 = surfPt - (0.5f * len) * dirz;
                                                        vPos_1 = Vector3.TransformCoordinate(vPos_1, inTrans);
                                                        vPos_2 = Vector3.TransformCoordinate(vPos_2, inTrans);
                                                    }
                                                }
                                            }


                                            // Stores the possibly snapped lattice-space ends for
                                            // the second pass, under the same index as the vertex.
                                            vPos_Tops[i] = vPos_1;
                                            vPos_Bottoms[i] = vPos_2;
                                        }
                                    }
                                }

                                // Partitioner.Create splits the indices 0 to verts.Length into
                                // contiguous ranges, given as (start, end) tuples with an
                                // exclusive end. Each worker walks one range at a time; 1000
                                // vertices could, for example, become ranges (0,250), (250,500)
                                // and so on.
                                Partitioner<Tuple<int, int>> partitioner = Partitioner.Create(0, cd.verts.Length);
                                Parallel.ForEach(partitioner, (range, loopState) =>
                                {
                                    // i covers the half-open range [Item1, Item2) given to this
                                    // worker.
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // break leaves only the current range; other ranges stop
                                        // when their own check sees the flag.
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        {
                                            break;
                                        }
                                        // Repeats the first-pass filter, so only indices whose
                                        // ends were stored are read.
                                        if (BaseVertex.ContainedInComponent(cd.verts[i]) && !BaseVertex.IsHidden(cd.verts[i]) && (!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) && (!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive))
                                        {
                                            int iIDX = cd.cellIndicesX[i];
                                            int jIDX = cd.cellIndicesY[i];
                                            int kIDX = cd.cellIndicesZ[i];
                                            // Same cell bounds as the first pass, again keeping
                                            // out slots left at zero.
                                            if (iIDX > -1 && iIDX < numX - 1 && jIDX > -1 && jIDX < numY - 1 && kIDX > -1 && kIDX < numZ - 1)
                                            {
                                                float x1 = cd.cellPositions[i].X;
                                                float y1 = cd.cellPositions[i].Y;
                                                float z1 = cd.cellPositions[i].Z;

                                                float x2 = x1;
                                                float y2 = y1;
                                                float z2 = z1;

                                                float x3 = x1;
                                                float y3 = y1;
                                                float z3 = z1;

                                                float param = 0;

                                                // param is taken again from the vertex's own
                                                // parameter on the projection axis, since the first
                                                // pass stored only the segment ends.
                                                if (projectionAxis == 0) // X
                                                {
                                                    x2 = 0.999999f;
                                                    x3 = 0.000001f;
                                                    param = x1;

                                                    int limX1 = (int)(x2 * (numX - 1));
                                                    limX1 = Math.Min(numX - 2, limX1);

                                                    int limX2 = (int)(x3 * (numX - 1));
                                                    limX2 = Math.Min(numX - 2, limX2);
                                                }
                                                else if (projectionAxis == 1) // Y
                                                {
                                                    y2 = 0.999999f;
                                                    y3 = 0.000001f;
                                                    param = y1;

                                                    int limY1 = (int)(y2 * (numY - 1));
                                                    limY1 = Math.Min(numY - 2, limY1);

                                                    int limY2 = (int)(y3 * (numY - 1));
                                                    limY2 = Math.Min(numY - 2, limY2);
                                                }
                                                else if (projectionAxis == 2) // Z
                                                {
                                                    z2 = 0.999999f;
                                                    z3 = 0.000001f;
                                                    param = z1;

                                                    int limZ1 = (int)(z2 * (numZ - 1));
                                                    limZ1 = Math.Min(numZ - 2, limZ1);

                                                    int limZ2 = (int)(z3 * (numZ - 1));
                                                    limZ2 = Math.Min(numZ - 2, limZ2);
                                                }

                                                // Ends computed in the first pass, already moved to
                                                // a surface if a ray hit.
                                                Vector3 vPos_Top = vPos_Tops[i];
                                                Vector3 vPos_Bottom = vPos_Bottoms[i];

                                                // Same interpolation as the serial path: param 0
                                                // gives the top end and param 1 the bottom end.
                                                Vector3 vPos = param * vPos_Bottom + (1f - param) * vPos_Top;
                                                // Rest position recorded on first touch, as in the
                                                // serial path.
                                                if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                                }
                                                // Lattice space to the bound component's local
                                                // space.
                                                vPos = Vector3.TransformCoordinate(vPos, mat);
                                                if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    // Weighted blend against the rest position; weight
                                                    // 0.5 gives the midpoint of the deformed and rest
                                                    // positions.
                                                    vPos = cd.vertWeights[i] * vPos + (1f - cd.vertWeights[i]) * cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;
                                                }
                                                cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;

                                                // Mirrored-vertex handling, the same as in the
                                                // serial path.
                                                if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1)
                                                {
                                                    BaseVertex symV = BaseVertex.GetSymmetricalVertex(cd.verts[i]);
                                                    if (symV != null)
                                                    {
                                                        if (!cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet)
                                                        {
                                                            cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet = true;
                                                            cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX;
                                                        }
                                                        if (SetSymmetricalVertexPosToo)
                                                        {
                                                            Util.UpdateSymmetricalVertexPosition(cd.verts[i], cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Trivariate mode, used for any projAxis other than 0, 1 or 2: each
                            // vertex moves directly to the lattice point at its own parameters.
                            // This is the serial version.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || cd.verts.Length < 1)
                            {
                                // One progress step and one cancellation check per vertex, as in
                                // the projection loops.
                                for (int i = 0; i < cd.verts.Length; i++)
                                {
                                    if (refProcessCount != null)
                                    {
                                        lock (typeof(Component))
                                        {
                                            refProcessCount.f += 1f;
                                        }
                                    }
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    {
                                        break;
                                    }
                                    // Same containment, visibility and symmetry-side filter as the
                                    // projection mode.
                                    if (BaseVertex.ContainedInComponent(cd.verts[i]) && !BaseVertex.IsHidden(cd.verts[i]) && (!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) && (!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive))
                                    {
                                        int iIDX = cd.cellIndicesX[i];
                                        int jIDX = cd.cellIndicesY[i];
                                        int kIDX = cd.cellIndicesZ[i];
                                        if (iIDX > -1 && iIDX < numX - 1 && jIDX > -1 && jIDX < numY - 1 && kIDX > -1 && kIDX < numZ - 1)
                                        {
                                            // All three parameters go to evalTrivariate unchanged;
                                            // there is no projection and no ray cast in this mode.
                                            float x = cd.cellPositions[i].X;
                                            float y = cd.cellPositions[i].Y;
                                            float z = cd.cellPositions[i].Z;
                                            Vector3 vPos;
                                            // When the lattice is at its original position, the
                                            // vertex goes back to its recorded rest position. If
                                            // no rest position was recorded, it keeps its current
                                            // one, and that position becomes the rest position.
                                            if (isAllLatticePtsAtOriginalPosition)
                                            {
                                                if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    // A recorded rest position takes precedence over the
                                                    // current working position.
                                                    vPos = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;

                                                }
                                                else
                                                {
                                                    vPos = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                                }
                                                // If no rest position existed yet, the current
                                                // position is recorded as the rest position now.
                                                if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = vPos;
                                                }
                                                // Written here and again after the blend. Since the
                                                // rest position equals vPos at this point, the blend
                                                // below leaves it unchanged for any weight; for
                                                // example, 0.3 of p plus 0.7 of p equals p.
                                                cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;
                                            }
                                            else
                                            {
                                                // Otherwise the lattice is evaluated at the vertex's
                                                // parameters, and the rest position is recorded if
                                                // it is missing. The lattice-space result is then
                                                // carried into the component's space by mat.
                                                vPos = evalTrivariate(x, y, z, numX, numY, numZ);
                                                if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                    // The rest position is taken from the working
                                                    // position before that position is overwritten
                                                    // below.
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                                }
                                                vPos = Vector3.TransformCoordinate(vPos, mat);
                                            }
                                            // Blend by the vertex weight against the rest
                                            // position, as in projection mode.
                                            if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                            {
                                                vPos = cd.vertWeights[i] * vPos + (1f - cd.vertWeights[i]) * cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;
                                            }
                                            // Final write of the vertex's working position in the
                                            // serial trivariate mode.
                                            cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;

                                            // Mirrored vertex: its rest position is recorded on
                                            // first touch, and the new position is forwarded when
                                            // SetSymmetricalVertexPosToo is true.
                                            if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1)
                                            {
                                                BaseVertex symV = BaseVertex.GetSymmetricalVertex(cd.verts[i]);
                                                if (symV != null)
                                                {
                                                    if (!cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet)
                                                    {
                                                        cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet = true;
                                                        cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX;
                                                    }
                                                    if (SetSymmetricalVertexPosToo)
                                                    {
                                                        Util.UpdateSymmetricalVertexPosition(cd.verts[i], cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Parallel trivariate mode in a single pass, since there is no ray
                                // cast to run first. Each range does the full evaluate, blend and
                                // write for its own vertices.
                                Partitioner<Tuple<int, int>> partitioner = Partitioner.Create(0, cd.verts.Length);
                                Parallel.ForEach(partitioner, (range, loopState) =>
                                {
                                    // Half-open index range handed to this worker by the
                                    // partitioner.
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // Here progress is counted inside the workers, so the lock
                                        // is taken once per vertex from several threads.
                                        if (refProcessCount != null)
                                        {
                                            lock (typeof(Component))
                                            {
                                                refProcessCount.f += 1f;
                                            }
                                        }
                                        // Cancellation ends this worker's range only; other ranges
                                        // stop at their own check.
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        {
                                            break;
                                        }
                                        // Same filter as the serial trivariate path.
                                        if (BaseVertex.ContainedInComponent(cd.verts[i]) && !BaseVertex.IsHidden(cd.verts[i]) && (!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) && (!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter || !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive))
                                        {
                                            int iIDX = cd.cellIndicesX[i];
                                            int jIDX = cd.cellIndicesY[i];
                                            int kIDX = cd.cellIndicesZ[i];
                                            if (iIDX > -1 && iIDX < numX - 1 && jIDX > -1 && jIDX < numY - 1 && kIDX > -1 && kIDX < numZ - 1)
                                            {
                                                float x = cd.cellPositions[i].X;
                                                float y = cd.cellPositions[i].Y;
                                                float z = cd.cellPositions[i].Z;
                                                Vector3 vPos;
                                                // Rest-restoring branch, as in the serial path; the
                                                // blend below then leaves the vertex at its rest
                                                // position.
                                                if (isAllLatticePtsAtOriginalPosition)
                                                {
                                                    if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                    {
                                                        vPos = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;
                                                    }
                                                    else
                                                    {
                                                        vPos = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                                    }
                                                    // A vertex without a recorded rest position gets its
                                                    // current position recorded as rest.
                                                    if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                    {
                                                        cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                        cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = vPos;
                                                    }
                                                    cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;
                                                }
                                                else
                                                {
                                                    // The evalTrivariate result lies in lattice space
                                                    // and is transformed by mat a few lines below.
                                                    vPos = evalTrivariate(x, y, z, numX, numY, numZ);
                                                    if (!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                    {
                                                        cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
                                                        cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
                                                    }
                                                    vPos = Vector3.TransformCoordinate(vPos, mat);
                                                }
                                                // Blend by weight: weight 0 leaves the rest position
                                                // and weight 1 the full lattice position.
                                                if (cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet)
                                                {
                                                    vPos = cd.vertWeights[i] * vPos + (1f - cd.vertWeights[i]) * cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice;
                                                }
                                                // Writes the blended result as the vertex's working
                                                // position.
                                                cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;

                                                // Mirrored-vertex handling, the same as in the other
                                                // three loops.
                                                if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1)
                                                {
                                                    BaseVertex symV = BaseVertex.GetSymmetricalVertex(cd.verts[i]);
                                                    if (symV != null)
                                                    {
                                                        if (!cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet)
                                                        {
                                                            cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_LatticeSet = true;
                                                            cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_Lattice = cd.component.ar_VertexGeometryInfos[symV.vertexIndexInArray].vPos_XXX;
                                                        }
                                                        if (SetSymmetricalVertexPosToo)
                                                        {
                                                            // Forwards the vertex's new working position to the
                                                            // symmetrical-vertex update.
                                                            Util.UpdateSymmetricalVertexPosition(cd.verts[i], cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }
    }
}
