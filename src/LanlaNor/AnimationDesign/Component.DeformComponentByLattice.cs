/*
 * Bends the vertices of one mesh component through a lattice and, when surface characters are
 * given, slides each vertex along its lattice column onto the surface they form, optionally
 * recording how moved vertices attach to one surface mesh's triangles. Each vertex is first split
 * into a bottom point, a top point and a fraction of the lattice height in lattice space. Both
 * point sets then pass through PerformLatticeTransform, and the fraction is reapplied to the
 * resulting segment. The result is written back into the component's vertex positions. Surface
 * hits come from the scene explorer's ray test. Binding data is gathered per surface triangle and
 * compacted into arrays after the vertex loop, and DeformComponentByLattice_UpdateBinding is the
 * only step that fills the new-original-position output.
 */
using System;
using System.Collections;
using SlimDX;



namespace LanlaNor.AnimationDesign {
	public partial class Component : LanlaNor.BaseComponent {

        /// <summary>
        /// Rewrites c.ar_VertexGeometryInfos[i].vPos_XXX in place for every vertex the loop
        /// reaches, in c's local space. chLattice must hold the lattice component at index 0.
        /// cOriginalMat is only forwarded to DeformComponentByLattice_UpdateBinding.
        /// refProcessCount, when not null, is advanced by a third per vertex processed. The binding
        /// outputs stay null unless exactly one surface mesh can be identified.
        /// </summary>
        public static void DeformComponentByLattice(ModelDesigner modelDesigner, Component c, Matrix cOriginalMat, CharacterHolder chLattice,
            ArrayList surfaceCharacters, float projectOffset, bool noSurfaceProject, bool noDeform, bool canAdjustOriginalPos, ReferenceFloat refProcessCount,
            bool recordBaryBinding, bool useVertexWeight, Vector3[] vPositions_Original,
            out FaceBaryBindingInfo[] ar_FaceBaryBindingInfos, out VertexBaryBindingInfo[] ar_VertexBaryBindingInfos, out Vector3[] ar_VertexBaryBindingNewOriginalPosInfos,
            out BaseComponent vertexBaryBindingComponent)
		{
            // Weight blending is switched off when no vertex has a weight above zero, so an
            // all-zero weight map deforms fully instead of leaving every vertex at its original
            // position.
            if (useVertexWeight) {
                bool foundWeight = false;
                foreach (Vertex v in c.ar_Vertexs) if (v.weight > 0.0f) { foundWeight = true; break; }
                if (!foundWeight) useVertexWeight = false;
            }

            // Every out parameter gets a null default here, so callers see null for whatever a
            // later branch does not fill.
            ar_FaceBaryBindingInfos = null;
            ar_VertexBaryBindingInfos = null;
            ar_VertexBaryBindingNewOriginalPosInfos = null;
            vertexBaryBindingComponent = null;

            Component surfaceComponent = null;
            // A binding target exists only for a single surface entry that is either a Component
            // or a CharacterHolder with exactly one component. Otherwise, including when
            // surfaceCharacters is null, bindings are not recorded, though the surface may still
            // be used for projection below.
            if (surfaceCharacters != null && surfaceCharacters.Count == 1 && surfaceCharacters[0] is Component) surfaceComponent = (Component)surfaceCharacters[0];
            else if (surfaceCharacters != null && surfaceCharacters.Count == 1 && ((CharacterHolder)surfaceCharacters[0]).components.Count == 1) surfaceComponent = (Component)(((CharacterHolder)surfaceCharacters[0]).components[0]);
            else recordBaryBinding = false;

            // Three arrays parallel to c.ar_Vertexs: the top end point of each vertex's lattice
            // column, the bottom end point, and how far up that column the vertex sits.
            Vector3[] vPosAs = new Vector3[c.ar_Vertexs.Length];
            Vector3[] vPosIs = new Vector3[c.ar_Vertexs.Length];
            float[] rVals = new float[c.ar_Vertexs.Length];
            Component cLattice = (Component)chLattice.components[0];
            // With SlimDX's row-vector convention this maps c's local space to world and then into
            // the lattice's local space, where the lattice is centred on Y = 0 and spans
            // lattice_height.
            Matrix mLattice = c.frame.CombinedTransformationMatrix * Matrix.Invert(cLattice.frame.CombinedTransformationMatrix);
            
            //COMPUTE ORIGINAL VALUES
            for (int v = 0; v < c.ar_Vertexs.Length; v++) {
                // The vertex position is taken in c's local space and then carried into lattice
                // space.
                Vector3 vPosInLattice = c.ar_VertexGeometryInfos[v].vPos_XXX;
                vPosInLattice = Vector3.TransformCoordinate(vPosInLattice, mLattice);
                // The column keeps X and Z and runs from the lattice's bottom plane to its top
                // plane. A vertex outside that band becomes its own end point, e.g. a vertex at Y
                // = 3 in a lattice of height 2 gives a top at Y = 3 and a bottom at Y = -1.
                Vector3 vPosA = new Vector3(vPosInLattice.X, Math.Max(vPosInLattice.Y, 0.5f * cLattice.lattice_height), vPosInLattice.Z);
                Vector3 vPosI = new Vector3(vPosInLattice.X, Math.Min(vPosInLattice.Y, -0.5f * cLattice.lattice_height), vPosInLattice.Z);
                vPosAs[v] = vPosA;
                vPosIs[v] = vPosI;
                // Example with height 2 and vertex Y = 0.5: the bottom is -1, so rVal = (0.5 -
                // (-1)) / 2 = 0.75, and bottom + 0.75 × (top - bottom) = -1 + 0.75 × 2 = 0.5
                // recovers the vertex.
                float rVal = (vPosInLattice.Y - vPosI.Y) / cLattice.lattice_height;
                // A zero lattice height divides by zero, and the vertex is then pinned to its
                // bottom point rather than carrying NaN into later positions.
                if(float.IsInfinity(rVal) || float.IsNaN(rVal)) rVal = 0;
                rVals[v] = rVal;
            }

            //PERFORM INTERPOLATION OF VERTICES IN LATTICE SPACE.  COMPUTE THE NEW POSITION FOR THE BOTTOM OF THE LATTICE
            PerformLatticeTransform(cLattice, vPosAs, refProcessCount);
            // Both end-point arrays go through the lattice transform before any of them is read
            // again. Everything after this reads them as deformed lattice-space points, which the
            // next matrix converts to world.
            PerformLatticeTransform(cLattice, vPosIs, refProcessCount);

            // The projecting branch. Any non-empty surface list is ray-tested, even when it did
            // not yield a single binding component.
            if (surfaceCharacters != null && surfaceCharacters.Count > 0) {
                //BOTTOM & TOP OF LATTICE HAVE BEEN UPDATED TO WORLD SPACE  
                //PREPARE TO RECORD BARYCENTRIC BINDINGS
                ArrayList[] bindingVertexIndices = null;
                // Binding storage is sized up front: one vertex entry per vertex of c, and one
                // face entry per triangle of the surface component.
                if (recordBaryBinding) {
                    ar_VertexBaryBindingInfos = new VertexBaryBindingInfo[c.ar_Vertexs.Length];
                    vertexBaryBindingComponent = surfaceComponent;
                    int saveCnt = 0;
                    // Each polygon is counted as a fan of (corners - 2) triangles, e.g. two quads
                    // and one triangle give 2 + 2 + 1 = 5 face slots.
                    for (int p = 0; p < surfaceComponent.ar_Polys.Length; p++) saveCnt += surfaceComponent.ar_PolyVertexInfos[p].numVertexs_XXX - 2;
                    ar_FaceBaryBindingInfos = new FaceBaryBindingInfo[saveCnt];
                    bindingVertexIndices = new ArrayList[ar_FaceBaryBindingInfos.Length];
                }

                //COMPUTE THE POSITIONS OF INTERPOLATED VERTICES AND DETERMINE IF THEY INTERSECT ANY VERTICES
                Matrix mNewVertsToScrToWorld = cLattice.frame.CombinedTransformationMatrix;
                // World to c's local space, used to write the final positions back into the
                // component.
                Matrix mNewVertsToOld = Matrix.Invert(c.frame.CombinedTransformationMatrix);
                // The surface's inverse world matrix is cached across vertices. LastIntersectPoly
                // is the component it was last computed for, null meaning no cache yet.
                Matrix mInverseWorld = Matrix.Identity;
                BaseComponent LastIntersectPoly = null;
                for (int cVertexIndex = 0; cVertexIndex < c.ar_Vertexs.Length; cVertexIndex++) {
                    // On cancellation the loop stops. Vertices not yet reached keep their previous
                    // positions, and bindings already gathered are still compacted below.
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    // Lattice space to world, because the ray test and surface positions work in
                    // world coordinates.
                    Vector3 vPosA = Vector3.TransformCoordinate(vPosAs[cVertexIndex], mNewVertsToScrToWorld);
                    Vector3 vPosI = Vector3.TransformCoordinate(vPosIs[cVertexIndex], mNewVertsToScrToWorld);
                    // Three calls per vertex add up to one unit of progress.
                    if (refProcessCount != null) refProcessCount.f += 0.33333334f;
                    //DIRECTION IS ALWAYS THE SAME SINCE ON THE "ORIGINAL" LINE PRE-DEFORMATION.  THIS IS JUST A LITTLE MORE DIRECT
                    Vector3 vRayDir = My3DUtil.NormalizeVector3(vPosI - vPosA);
                    Polygon polyAIntersectingNow;
                    Vector3 vSomeIntersectPointNow;
                    // get the current line but in global world coords.  To find the intersction point and face on which it intersects
                    modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true,false,false,true, surfaceCharacters,null,null,null, vPosI, vRayDir, out polyAIntersectingNow, out vSomeIntersectPointNow, null, null);
                    // Projection happens only when the ray hit something and neither
                    // noSurfaceProject nor noDeform is set. The hit polygon is still used for
                    // binding even when projection is skipped.
                    if (polyAIntersectingNow != null && !noSurfaceProject && !noDeform) {
                        // The whole column shifts by the same vector so its bottom lands on the
                        // hit point. This keeps the column length and the vertex's fraction along
                        // it.
                        Vector3 dV = vSomeIntersectPointNow - vPosI;
                        // projectOffset then lifts the column back against the ray direction, e.g.
                        // 0.1 leaves the bottom 0.1 units above the surface along the column.
                        vPosI = vPosI + dV - projectOffset * vRayDir;
                        vPosA = vPosA + dV - projectOffset * vRayDir;
                    } else {
                        // Without a usable hit, the column still gets the projectOffset shift, so
                        // offsetting is applied consistently whether or not projection happened.
                        vPosI = vPosI + -projectOffset * vRayDir;
                        vPosA = vPosA + -projectOffset * vRayDir;
                    }
                    // The stored fraction is reapplied to the possibly moved column, giving the
                    // vertex's new world position.
                    Vector3 vTarget = vPosI + rVals[cVertexIndex] * (vPosA - vPosI);//THIS IS THE POINT ON THE NEW SURFACE
                    Vector3 vTargetLocal_Binding = Vector3.TransformCoordinate(vTarget, mNewVertsToOld);//WE NEED IT IN SPACE OF THE ORIGINAL CHARACTER
                    float weightFactor = 1;
                    // vPositions_Original is read as world coordinates and brought into c's local
                    // space. Weight 0.25 with original (0,0,0) and target (4,0,0) gives (1,0,0),
                    // and weight 0 keeps the original.
                    if (useVertexWeight) {
                        Vector3 vTargetLocal = Vector3.TransformCoordinate(vPositions_Original[cVertexIndex], mNewVertsToOld);
                        weightFactor = ((Vertex)c.ar_Vertexs[cVertexIndex]).weight;
                        if (weightFactor > 0.0f) c.ar_VertexGeometryInfos[cVertexIndex].vPos_XXX = vTargetLocal + weightFactor * (vTargetLocal_Binding - vTargetLocal);
                        else c.ar_VertexGeometryInfos[cVertexIndex].vPos_XXX = vTargetLocal;
                    } else {
                        // Without weights every reached vertex takes the full deformed position.
                        c.ar_VertexGeometryInfos[cVertexIndex].vPos_XXX = vTargetLocal_Binding;//final targeted position
                    }

                    // Bindings are recorded only for vertices that actually moved toward the
                    // target, meaning weight above zero or weighting off, and whose column hit a
                    // polygon.
                    if (recordBaryBinding && polyAIntersectingNow !=null && weightFactor > 0.0f) {
                        //DETERMINE IF THE POINT INTERSECTS ANY GIVEN LINE
                        if (surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex > -1) {
                            //FIRST FIGURE OUT INDEXING OF OUT TRIANGLES
                            int[] faceIndexForPoly = new int[polyAIntersectingNow.component.ar_Polys.Length];
                            // Running start offset of each polygon's triangles in the flat face
                            // list, e.g. polygons with 4, 3 and 5 corners start at 0, 2 and 3.
                            int faceCnt_Temp = 0;
                            for (int p = 0; p < faceIndexForPoly.Length; p++) {
                                faceIndexForPoly[p] = faceCnt_Temp;
                                faceCnt_Temp += polyAIntersectingNow.component.ar_PolyVertexInfos[p].numVertexs_XXX - 2;
                            }
                            // Index of the hit triangle within its polygon. The check above skips
                            // polygons where this is -1.
                            int faceIndex = surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex;

                            // Corner where the polygon's fan starts. It is used when the polygon
                            // carries no explicit triangle list.
                            int polyVertIndexOffset = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexOffset;
                            int vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0;
                            // With an explicit triangle list, each triangle corner is a polygon
                            // corner number: 0 to 3 map to vertex0 to vertex3, and 4 and above
                            // index vertexsExtended at corner - 4.
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt0) {
                                    case 0: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt0 - 4]; break;
                                }
                            } else {
                                // Without a triangle list the polygon is treated as a fan, and its
                                // first corner is the offset corner.
                                switch (polyVertIndexOffset) {
                                    case 0: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[polyVertIndexOffset - 4]; break;
                                }
                            }
                            int vertIndex1;
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt1) {
                                    case 0: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt1 - 4]; break;
                                }
                            } else {
                                // Fan corners wrap around the polygon, e.g. 5 corners, offset 0,
                                // triangle 1 uses corners 0, 2 and 3. Corner 2 comes from (1 + 1 +
                                // 0) % 5, and the next block gives (1 + 2 + 0) % 5 = 3.
                                switch ((faceIndex + 1 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX) {
                                    case 0: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[(faceIndex + 1 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX - 4]; break;
                                }
                            }
                            int vertIndex2;
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt2) {
                                    case 0: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt2 - 4]; break;
                                }
                            } else {
                                switch ((faceIndex + 2 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX) {
                                    case 0: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[(faceIndex + 2 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX - 4]; break;
                                }
                            }
                            // Triangle corners are in the surface component's local space, which
                            // is why the target and hit point are converted below.
                            Vector3 v0 = surfaceComponent.ar_VertexGeometryInfos[vertIndex0].vPos_XXX;
                            Vector3 v1 = surfaceComponent.ar_VertexGeometryInfos[vertIndex1].vPos_XXX;
                            Vector3 v2 = surfaceComponent.ar_VertexGeometryInfos[vertIndex2].vPos_XXX;

                            Matrix mWorldToPolyA;
                            // The inverse is recomputed only when the hit component differs from
                            // the previous hit, so runs of hits on one component reuse one matrix
                            // inversion.
                            if (polyAIntersectingNow.component == LastIntersectPoly) mWorldToPolyA = mInverseWorld;
                            else {
                                mWorldToPolyA = mInverseWorld = Matrix.Invert(surfaceComponent.frame.CombinedTransformationMatrix);
                                LastIntersectPoly = polyAIntersectingNow.component;
                            }
                            // The target and hit point are moved into the same local space as v0
                            // to v2, so distances against the triangle are consistent.
                            vTarget = Vector3.TransformCoordinate(vTarget, mWorldToPolyA);
                            vSomeIntersectPointNow = Vector3.TransformCoordinate(vSomeIntersectPointNow, mWorldToPolyA);
                            // The normal comes from the cross product of edges (v2 - v0) and (v1 -
                            // v0), so its sign depends on the triangle's corner order.
                            Vector3 faceNorm = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - v0, v1 - v0));
                            ar_VertexBaryBindingInfos[cVertexIndex].vPos = vTarget;
                            // Signed distance of the target along that normal. A positive value
                            // means the target is on the side the normal points to.
                            ar_VertexBaryBindingInfos[cVertexIndex].distToFace = Vector3.Dot(vTarget - v0, faceNorm);
                            ar_VertexBaryBindingInfos[cVertexIndex].intersectPt = vSomeIntersectPointNow;
                            // Straight-line distance from the new vertex position to the surface
                            // hit point.
                            ar_VertexBaryBindingInfos[cVertexIndex].distToIntersectPt = (vSomeIntersectPointNow - vTarget).Length();
                            if (useVertexWeight) {
                                ar_VertexBaryBindingInfos[cVertexIndex].vPosOriginal = vPositions_Original[cVertexIndex];
                                // The stored weight is the complement of the vertex weight, e.g.
                                // vertex weight 0.25 stores 0.75.
                                ar_VertexBaryBindingInfos[cVertexIndex].weight = useVertexWeight ? 1.0f - ((Vertex)c.ar_Vertexs[cVertexIndex]).weight : 0.0f; 
                            }
                            // Flat triangle slot, e.g. triangle 1 of a polygon starting at offset
                            // 3 is slot 4. It must agree with the counting used to size
                            // ar_FaceBaryBindingInfos.
                            int mappedIndex = faceIndexForPoly[polyAIntersectingNow.polyIndexInArray] + surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex;

                            // Several vertices can hit the same triangle. Each one writes the same
                            // corner data, and only the vertex list grows.
                            ar_FaceBaryBindingInfos[mappedIndex].vertA = vertIndex0;
                            ar_FaceBaryBindingInfos[mappedIndex].vertB = vertIndex1;
                            ar_FaceBaryBindingInfos[mappedIndex].vertC = vertIndex2;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosA = v0;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosB = v1;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosC = v2;
                            // Per-face vertex lists are created lazily, so triangles nobody hit
                            // keep a null entry.
                            if (bindingVertexIndices[mappedIndex] == null) bindingVertexIndices[mappedIndex] = new ArrayList();
                            bindingVertexIndices[mappedIndex].Add(cVertexIndex);
                        }
                    }
                }
                // Growable per-face lists are turned into plain int arrays. Faces with no bound
                // vertex get no verts array here.
                if (recordBaryBinding) {
                    for (int faceBind = 0; faceBind < bindingVertexIndices.Length; faceBind++) {
                        if (bindingVertexIndices[faceBind] != null && bindingVertexIndices[faceBind].Count > 0) {
                            ar_FaceBaryBindingInfos[faceBind].verts = new int[bindingVertexIndices[faceBind].Count];
                            for (int vBind = 0; vBind < bindingVertexIndices[faceBind].Count; vBind++) {
                                ar_FaceBaryBindingInfos[faceBind].verts[vBind] = (int)bindingVertexIndices[faceBind][vBind];
                            }
                            // The temporary list is emptied once copied, since only the verts
                            // array is returned.
                            bindingVertexIndices[faceBind].Clear();
                        }
                    }
                }
            } else {//######## NO SURFACE TO RECORD BINDINGS ONTO

                //COMPUTE THE POSITIONS OF INTERPOLATED VERTICES AND DETERMINE IF THEY INTERSECT ANY VERTICES

                //PREPARE TO RECORD BARYCENTRIC BINDINGS
                ArrayList[] bindingVertexIndices = null;
                if (recordBaryBinding) {
                    ar_VertexBaryBindingInfos = new VertexBaryBindingInfo[c.ar_Vertexs.Length];
                    vertexBaryBindingComponent = surfaceComponent;
                    int saveCnt = 0;
                    for (int p = 0; p < surfaceComponent.ar_Polys.Length; p++) saveCnt += surfaceComponent.ar_PolyVertexInfos[p].numVertexs_XXX - 2;
                    ar_FaceBaryBindingInfos = new FaceBaryBindingInfo[saveCnt];
                    bindingVertexIndices = new ArrayList[ar_FaceBaryBindingInfos.Length];
                }
                // Branch with no surface list: there is no projection, and each column only gets
                // the projectOffset shift in lattice space.
                Matrix mNewVertsToScrToWorld = cLattice.frame.CombinedTransformationMatrix;
                // Maps lattice-local space through world into c's local space in one step, so the
                // target never has to be computed in world.
                Matrix mNewVertsToOld = cLattice.frame.CombinedTransformationMatrix * Matrix.Invert(c.frame.CombinedTransformationMatrix);
                Matrix mInverseWorld = Matrix.Identity;
                BaseComponent LastIntersectPoly = null;
                for (int cVertexIndex = 0; cVertexIndex < c.ar_Vertexs.Length; cVertexIndex++) {
                    // Here progress is counted before the cancellation check, so a cancelled pass
                    // still advances the count for the vertex it stops on.
                    if (refProcessCount != null) refProcessCount.f += 0.33333334f;
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    // The end points are used straight from the lattice transform, still in
                    // lattice space.
                    Vector3 vPosA = vPosAs[cVertexIndex];
                    Vector3 vPosI = vPosIs[cVertexIndex];
                    //DIRECTION IS ALWAYS THE SAME SINCE ON THE "ORIGINAL" LINE PRE-DEFORMATION.  THIS IS JUST A LITTLE MORE DIRECT
                    Vector3 vRayDir = My3DUtil.NormalizeVector3(vPosI - vPosA);
                    // The offset moves both ends against the top-to-bottom direction, e.g. with
                    // projectOffset 0.1 the column shifts 0.1 units toward its top.
                    Vector3 vPosA_Child = vPosA + -projectOffset * vRayDir;
                    Vector3 vPosI_Child = vPosI + -projectOffset * vRayDir;

                    // Same reapplication of the stored fraction as in the projecting branch, on
                    // the shifted column.
                    Vector3 vTarget = vPosI_Child + rVals[cVertexIndex] * (vPosA_Child - vPosI_Child);//THIS IS THE POINT ON THE NEW SURFACE
                    // The result lands directly in c's local space through the combined matrix.
                    c.ar_VertexGeometryInfos[cVertexIndex].vPos_XXX = Vector3.TransformCoordinate(vTarget, mNewVertsToOld);//final targeted position

                    if (recordBaryBinding) {
                        Vector3 vPosA_Orig = Vector3.TransformCoordinate(vPosAs[cVertexIndex], mNewVertsToScrToWorld);
                        Vector3 vPosI_Orig = Vector3.TransformCoordinate(vPosIs[cVertexIndex], mNewVertsToScrToWorld);
                        Vector3 vRayDir_Orig = My3DUtil.NormalizeVector3(vPosI_Orig - vPosA_Orig);
                        Polygon polyAIntersectingNow;
                        Vector3 vSomeIntersectPointNow;
                        modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, surfaceCharacters, null, null, null, vPosI_Orig, vRayDir_Orig, out polyAIntersectingNow, out vSomeIntersectPointNow, null, null);
                        //DETERMINE IF THE POINT INTERSECTS ANY GIVEN LINE
                        if (polyAIntersectingNow != null && surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex > -1) {
                            //FIRST FIGURE OUT INDEXING OF OUT TRIANGLES
                            int[] faceIndexForPoly = new int[polyAIntersectingNow.component.ar_Polys.Length];
                            int faceCnt_Temp = 0;
                            for (int p = 0; p < faceIndexForPoly.Length; p++) {
                                faceIndexForPoly[p] = faceCnt_Temp;
                                faceCnt_Temp += polyAIntersectingNow.component.ar_PolyVertexInfos[p].numVertexs_XXX - 2;
                            }
                            int faceIndex = surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex;

                            int polyVertIndexOffset = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexOffset;
                            int vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0;
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt0) {
                                    case 0: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt0 - 4]; break;
                                }
                            } else {
                                switch (polyVertIndexOffset) {
                                    case 0: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex0 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[polyVertIndexOffset - 4]; break;
                                }
                            }
                            int vertIndex1;
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt1) {
                                    case 0: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt1 - 4]; break;
                                }
                            } else {
                                switch ((faceIndex + 1 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX) {
                                    case 0: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex1 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[(faceIndex + 1 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX - 4]; break;
                                }
                            }
                            int vertIndex2;
                            if (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces != null) {
                                switch (surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt2) {
                                    case 0: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].triFaces[faceIndex].pt2 - 4]; break;
                                }
                            } else {
                                switch ((faceIndex + 2 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX) {
                                    case 0: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex0; break;
                                    case 1: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex1; break;
                                    case 2: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex2; break;
                                    case 3: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertex3; break;
                                    default: vertIndex2 = surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].vertexsExtended[(faceIndex + 2 + polyVertIndexOffset) % surfaceComponent.ar_PolyVertexInfos[polyAIntersectingNow.polyIndexInArray].numVertexs_XXX - 4]; break;
                                }
                            }
                            Vector3 v0 = surfaceComponent.ar_VertexGeometryInfos[vertIndex0].vPos_XXX;
                            Vector3 v1 = surfaceComponent.ar_VertexGeometryInfos[vertIndex1].vPos_XXX;
                            Vector3 v2 = surfaceComponent.ar_VertexGeometryInfos[vertIndex2].vPos_XXX;

                            Matrix mWorldToPolyA;
                            if (polyAIntersectingNow.component == LastIntersectPoly) mWorldToPolyA = mInverseWorld;
                            else {
                                mWorldToPolyA = mInverseWorld = Matrix.Invert(surfaceComponent.frame.CombinedTransformationMatrix);
                                LastIntersectPoly = polyAIntersectingNow.component;
                            }
                            vTarget = Vector3.TransformCoordinate(vTarget, c.frame.CombinedTransformationMatrix * mWorldToPolyA);//WE NEED IT TO START IN THE SPACE OF THE ORIGINAL COMPONENT
                            Vector3 faceNorm = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - v0, v1 - v0));
                            ar_VertexBaryBindingInfos[cVertexIndex].vPos = vTarget;
                            ar_VertexBaryBindingInfos[cVertexIndex].distToFace = Vector3.Dot(vTarget - v0, faceNorm);

                            int mappedIndex = faceIndexForPoly[polyAIntersectingNow.polyIndexInArray] + surfaceComponent.ar_PolygonScrPresentInfos[polyAIntersectingNow.polyIndexInArray].rayIntersetFaceIndex;

                            ar_FaceBaryBindingInfos[mappedIndex].vertA = vertIndex0;
                            ar_FaceBaryBindingInfos[mappedIndex].vertB = vertIndex1;
                            ar_FaceBaryBindingInfos[mappedIndex].vertC = vertIndex2;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosA = v0;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosB = v1;
                            ar_FaceBaryBindingInfos[mappedIndex].vPosC = v2;
                            if (bindingVertexIndices[mappedIndex] == null) bindingVertexIndices[mappedIndex] = new ArrayList();
                            bindingVertexIndices[mappedIndex].Add(cVertexIndex);
                        }
                        
                    }
                }
                if (recordBaryBinding) {
                    for (int faceBind = 0; faceBind < bindingVertexIndices.Length; faceBind++) {
                        if (bindingVertexIndices[faceBind] != null && bindingVertexIndices[faceBind].Count > 0) {
                            ar_FaceBaryBindingInfos[faceBind].verts = new int[bindingVertexIndices[faceBind].Count];
                            for (int vBind = 0; vBind < bindingVertexIndices[faceBind].Count; vBind++) {
                                ar_FaceBaryBindingInfos[faceBind].verts[vBind] = (int)bindingVertexIndices[faceBind][vBind];
                            }
                            bindingVertexIndices[faceBind].Clear();
                        }
                    }
                }
            }
        
            // Adjusting original positions runs only after deformation finishes and only when
            // there are surface characters. Otherwise ar_VertexBaryBindingNewOriginalPosInfos
            // keeps its null default.
            if (canAdjustOriginalPos && surfaceCharacters != null && surfaceCharacters.Count > 0) {
                DeformComponentByLattice_UpdateBinding(modelDesigner, c,cOriginalMat, chLattice, surfaceCharacters, projectOffset, noSurfaceProject, noDeform, out ar_VertexBaryBindingNewOriginalPosInfos);
            }
		}


    }
}
