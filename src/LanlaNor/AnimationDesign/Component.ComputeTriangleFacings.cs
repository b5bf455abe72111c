/*
 * Marks which fan triangles of each visible polygon face toward or away from the camera of one
 * present target. The results go into that target's pair of front and back flag arrays.
 * UpdateFaceFacingStatus_ForSideThread first puts the eye point and view direction into the
 * polygon's modeling space: through the source's base matrix for instances, and through the
 * inverse frame matrix in local-space mode. It then sweeps ar_Polys either serially or in parallel
 * ranges, and each sweep does the same work. In local-space mode the test uses each polygon's
 * stored average normal; otherwise it builds a cross-product normal per triangle from
 * GetWorldPosition. The shared flag modelDesigner.updateScrDataRequired is checked before starting
 * and before each polygon, so a pending screen-data update cuts the pass short.
 */
using System;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {



        /// <summary>
        /// Returns a task that has already completed with false; m is not read.
        /// </summary>
        async Task<bool> DoAsyncJob(int m)
        {
            // Task.FromResult gives a finished task, so the await resumes at once without
            // switching threads.
            return await Task<bool>.FromResult(false);
        }

        /// <summary>
        /// Writes front/back flags for the present target at presentTargetIndex. Indexes 1, 2 and 3
        /// use their own flag arrays, and any other value uses the 0 arrays. The index must be
        /// valid for graphicWindow.presentTargets or the lookup throws. When Parallel.ForEach is
        /// used, the method returns only after every range has finished.
        /// </summary>
        void UpdateFaceFacingStatus_ForSideThread(int presentTargetIndex)
        {

            AnimationDesignGraphicWindow graphicWindowUsed = modelDesigner.graphicWindow;
            // A pending screen-data update makes the whole pass a no-op, and the flags keep their
            // previous values.
            if (modelDesigner.updateScrDataRequired)
            {
                return;
            }

            AbstractGraphicWindow.PresentTarget prt = graphicWindowUsed.presentTargets[presentTargetIndex];

            Vector3 viewDirFrame = (prt.vEyeLookAtPt - prt.vEyePt);
            Vector3 vEyePtFrame = (prt.vEyePt);

            bool useLocalSpaceToCheckFaceFacing = false;

            // Local-space mode needs the holder to be neither a texture-mapping object nor still
            // being created. It also needs either no character selection or a cursor that
            // currently allows view adjustment. In every other case the cross-product path is
            // used.
            if (this.characterHolder.isTextureMappingObject == false && this.characterHolder.creating == false)
            {
                if (this.CharacterSelected == false || prt.cursorClerk.canAdjustView)
                {
                    useLocalSpaceToCheckFaceFacing = true;
                }
            }

            if (useLocalSpaceToCheckFaceFacing == true)
            {
                if (this.frame != null)
                {
                    vEyePtFrame = Vector3.TransformCoordinate(vEyePtFrame, Matrix.Invert(frame.CombinedTransformationMatrix));
                    viewDirFrame = Vector3.TransformNormal(viewDirFrame, Matrix.Invert(frame.CombinedTransformationMatrix));
                }
            }



            // With no polygons there is nothing to classify and none of the flag arrays are
            // touched.
            if (this.ar_Polys.Length > 0)
            {
                // Picks this target's front-facing array. For example, presentTargetIndex 2 picks
                // ar_BasePolygonFrontFacingInfos2, while 0, 4 or -1 all fall back to
                // ar_BasePolygonFrontFacingInfos0.
                BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos0;

                if (presentTargetIndex == 1)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos3;
                }

                // The back-facing array is chosen by the same rule, so front and back flags for a
                // target always land in matching arrays.
                BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos0;

                if (presentTargetIndex == 1)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos3;
                }


                // The view direction points from the eye toward the look-at point. It is not
                // normalized, which is fine because only the sign of the later dot products is
                // used.
                Vector3 viewDir_0 = (prt.vEyeLookAtPt - prt.vEyePt);
                Vector3 vEyePt_0 = (prt.vEyePt);


                bool isInstance = characterHolder.isInstance;

                // For an instance, the eye and direction are mapped by the inverse instance
                // transform followed by the source object's base matrix. This lets them be
                // compared against the shared source geometry. Points go through
                // TransformCoordinate (translation applied) and directions through TransformNormal
                // (translation ignored).
                if (isInstance == true)
                {
                    Matrix im = characterHolder.InstanceTransformMatrix;
                    Matrix bm = ((BasicVisibleObject)characterHolder.instanceSourceCharacterHolder.CharacterObject).baseMatrix;
                    viewDir_0 = Vector3.TransformNormal(viewDir_0, Matrix.Invert(im) * bm);
                    vEyePt_0 = Vector3.TransformCoordinate(vEyePt_0, Matrix.Invert(im) * bm);
                }

                // Instances own no geometry, so vertex, normal and frame data come from the source
                // component. The flags are still written to this component's arrays.
                Component componentUsed = (isInstance) ? this.instanceSourceComponent : this;

                // In local-space mode the eye and direction are also moved into the frame's space
                // by inverting CombinedTransformationMatrix. This matches the space of vPos_XXX
                // and aveNormal used below. Without a frame, they stay as they are.
                if (useLocalSpaceToCheckFaceFacing == true)
                {
                    if (componentUsed.frame != null)
                    {
                        viewDir_0 = Vector3.TransformNormal(viewDir_0, Matrix.Invert(componentUsed.frame.CombinedTransformationMatrix));
                        vEyePt_0 = Vector3.TransformCoordinate(vEyePt_0, Matrix.Invert(componentUsed.frame.CombinedTransformationMatrix));
                    }
                }

                // MultiThreadingDisabled forces this single-threaded sweep. The else branch does
                // the same per-polygon work split into parallel ranges.
                if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                {
                    for (int m = 0; m < ar_Polys.Length; m++)
                    {
                        // The flag is re-read on every polygon, so an update requested mid-pass
                        // stops the sweep. Polygons not yet reached keep their old flags.
                        if (modelDesigner.updateScrDataRequired)
                        {
                            break;
                        }
                        // Each polygon starts from the unmodified eye and direction, because the
                        // perspective branches below overwrite viewDir.
                        Vector3 viewDir = viewDir_0;
                        Vector3 vEyePt = vEyePt_0;
                        Vector3 nn = new Vector3(1.0f, 0, 0);
                        Polygon p;
                        InstancePolygon ip;

                        // The double cast through object skips compile-time conversion checks. An
                        // element of the wrong type therefore throws InvalidCastException at run
                        // time rather than failing to build.
                        if (isInstance == true)
                        {
                            ip = (InstancePolygon)((object)ar_Polys[m]);
                            p = ip.polygon;
                        }
                        else
                        {
                            ip = null;
                            p = (Polygon)((object)ar_Polys[m]);
                        }


                        // Hidden polygons are skipped entirely and their flags are left as they
                        // were.
                        if (p.hidden == false)
                        {
                            if (useLocalSpaceToCheckFaceFacing == true)
                            {
                                // A polygon with k vertices is split into a fan of k - 2
                                // triangles, so a triangle runs once and a quad twice. The vertex
                                // count is read from p.component, while the vertex data come from
                                // componentUsed.
                                for (int n = 0; n < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; n++)
                                {
                                    // In perspective, the view ray runs from the eye to the
                                    // polygon's first vertex, so facing depends on where the
                                    // polygon sits. In orthographic view, the single camera
                                    // direction from above is kept.
                                    if (prt.orthographicView == false)
                                    {
                                        viewDir.X = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.X - vEyePt.X;
                                        viewDir.Y = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.Y - vEyePt.Y;
                                        viewDir.Z = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.Z - vEyePt.Z;
                                    }

                                    float d;

                                    // Both branches use the polygon's average normal. Combined
                                    // with the fixed vertex0 ray, this makes d the same for every
                                    // fan triangle, so all triangles of a polygon get the same
                                    // flags in this mode.
                                    if (isInstance == true)
                                    {
                                        nn = componentUsed.ar_BasePolygonModelingAidInfos[p.polyIndexInArray].aveNormal;
                                        d = DotVector3(nn, viewDir);
                                    }
                                    else
                                    {
                                        nn = this.ar_BasePolygonModelingAidInfos[p.polyIndexInArray].aveNormal;
                                        d = DotVector3(nn, viewDir);
                                    }

                                    // Instance polygons store at their own polyIndexInArray, which
                                    // can differ from the index of the source polygon whose
                                    // geometry was used.
                                    if (ip != null)
                                    {
                                        // d < 0 means the normal points back toward the eye, so
                                        // the triangle is front-facing. d >= 0 marks it
                                        // back-facing, which makes the two flags exact
                                        // complements. An edge-on triangle with d == 0 counts as
                                        // back-facing.
                                        switch (n)
                                        {
                                            case 0:
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings0 = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings0 = d >= 0;
                                                break;
                                            case 1:
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings1 = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings1 = d >= 0;
                                                break;
                                            default:
                                                // The third and later triangles go into the extended
                                                // arrays. For example, a pentagon has three
                                                // triangles, and n = 2 writes
                                                // frontFacingsExtended[0]. Those arrays must hold at
                                                // least k - 4 entries.
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (n)
                                        {
                                            case 0:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0 = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0 = d >= 0;
                                                break;
                                            case 1:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1 = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1 = d >= 0;
                                                break;
                                            default:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                break;
                                        }
                                    }

                                }

                            }
                            else
                            {

                                // Fan triangle n uses vertex0, vertex slot n + 1 and vertex slot n
                                // + 2.
                                for (int n = 0; n < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; n++)
                                {


                                    int vx0 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                    int vx1;

                                    // Slots 0 to 3 map to the named fields, and slot 4 or above
                                    // maps to vertexsExtended[slot - 4]. For example, on a
                                    // pentagon with n = 2, vx1 is slot 3 (vertex3) and vx2 is slot
                                    // 4 (vertexsExtended[0]). Case 0 is never reached here because
                                    // n + 1 is at least 1.
                                    switch (n + 1)
                                    {
                                        case 0:
                                            vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                            break;
                                        case 1:
                                            vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                            break;
                                        case 2:
                                            vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                            break;
                                        case 3:
                                            vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                            break;
                                        default:
                                            vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[n + 1 - 4];
                                            break;
                                    }

                                    int vx2;

                                    switch (n + 2)
                                    {
                                        case 0:
                                            vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                            break;
                                        case 1:
                                            vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                            break;
                                        case 2:
                                            vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                            break;
                                        case 3:
                                            vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                            break;
                                        default:
                                            vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[n + 2 - 4];
                                            break;
                                    }


                                    // In perspective, each triangle gets its own ray from the eye
                                    // to the position that GetWorldPosition returns for its first
                                    // vertex.
                                    if (prt.orthographicView == false)
                                    {
                                        viewDir = GetWorldPosition(componentUsed, vx0) - vEyePt;

                                    }

                                    // The normal is (v1 - v0) × (v2 - v0), left unnormalized. Its
                                    // sign, and so the front/back result, depends on the winding
                                    // order of the three vertices. A degenerate triangle gives a
                                    // zero normal, so d = 0 and the triangle is flagged
                                    // back-facing.
                                    CrossVector3(GetWorldPosition(componentUsed, vx1) - GetWorldPosition(componentUsed, vx0), GetWorldPosition(componentUsed, vx2) - GetWorldPosition(componentUsed, vx0), ref nn);


                                    // This uses the same sign rule and storage as the local-space
                                    // branch, but each triangle has its own normal, so a bent
                                    // polygon can get mixed flags.
                                    float d = DotVector3(nn, viewDir);

                                    if (ip != null)
                                    {
                                        switch (n)
                                        {
                                            case 0:
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings0 = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings0 = d >= 0;
                                                break;
                                            case 1:
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings1 = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings1 = d >= 0;
                                                break;
                                            default:
                                                ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (n)
                                        {
                                            case 0:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0 = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0 = d >= 0;
                                                break;
                                            case 1:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1 = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1 = d >= 0;
                                                break;
                                            default:
                                                ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                else
                {


                    // Create a partitioner that will give us ranges of work
                    var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

                    // Leave one core free, or two on machines with more than four cores
                    var options = new ParallelOptions { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1)) };

                    // Each range is a Tuple of (start inclusive, end exclusive) indexes into
                    // ar_Polys. One worker handles a range from start to finish, and the call
                    // blocks until every range is done.
                    var loopResult = Parallel.ForEach(rangePartitioner, options, (range, loopState) =>
                    {
                        // Ranges never overlap, so each ar_Polys element is handled by exactly one
                        // worker.
                        for (int m = range.Item1; m < range.Item2; m++)
                        {
                            // The break leaves only this worker's range. Other ranges keep running
                            // until they see the flag themselves, so an abandoned pass can leave
                            // updated and stale polygons scattered across the array.
                            if (modelDesigner.updateScrDataRequired)
                            {
                                break;
                            }
                            // These locals are declared inside the lambda, so each worker has its
                            // own copies and only the captured starting vectors are shared, for
                            // reading only.
                            Vector3 viewDir = viewDir_0;
                            Vector3 vEyePt = vEyePt_0;
                            Vector3 nn = new Vector3(1.0f, 0, 0);
                            Polygon p;
                            InstancePolygon ip;

                            if (isInstance == true)
                            {
                                ip = (InstancePolygon)((object)ar_Polys[m]);
                                p = ip.polygon;
                            }
                            else
                            {
                                ip = null;
                                p = (Polygon)((object)ar_Polys[m]);
                            }

                            // The body from here on matches the serial sweep: hidden polygons are
                            // skipped, and the two face-facing modes and the flag layout are the
                            // same.
                            if (p.hidden == false)
                            {
                                if (useLocalSpaceToCheckFaceFacing == true)
                                {
                                    // This uses the average-normal test with the ray to vertex0,
                                    // so all fan triangles of the polygon get identical flags, as
                                    // in the serial local-space branch.
                                    for (int n = 0; n < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; n++)
                                    {
                                        if (prt.orthographicView == false)
                                        {
                                            viewDir.X = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.X - vEyePt.X;
                                            viewDir.Y = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.Y - vEyePt.Y;
                                            viewDir.Z = componentUsed.ar_VertexGeometryInfos[componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0].vPos_XXX.Z - vEyePt.Z;
                                        }

                                        float d;
                                        if (isInstance == true)
                                        {
                                            nn = componentUsed.ar_BasePolygonModelingAidInfos[p.polyIndexInArray].aveNormal;
                                            d = DotVector3(nn, viewDir);
                                        }
                                        else
                                        {
                                            nn = this.ar_BasePolygonModelingAidInfos[p.polyIndexInArray].aveNormal;
                                            d = DotVector3(nn, viewDir);
                                        }

                                        if (ip != null)
                                        {
                                            switch (n)
                                            {
                                                case 0:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings0 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings0 = d >= 0;
                                                    break;
                                                case 1:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings1 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings1 = d >= 0;
                                                    break;
                                                default:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            switch (n)
                                            {
                                                case 0:
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0 = d >= 0;
                                                    break;
                                                case 1:
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1 = d >= 0;
                                                    break;
                                                default:
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                    break;
                                            }
                                        }

                                    }

                                }
                                else
                                {
                                    // Fan triangle n again uses vertex0 with slots n + 1 and n +
                                    // 2, mapped by the switches below as in the serial loop.
                                    for (int n = 0; n < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; n++)
                                    {
                                        int vx0 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                        int vx1;

                                        switch (n + 1)
                                        {
                                            case 0:
                                                vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                                break;
                                            case 1:
                                                vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                                break;
                                            case 2:
                                                vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                                break;
                                            case 3:
                                                vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                                break;
                                            default:
                                                vx1 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[n + 1 - 4];
                                                break;
                                        }

                                        int vx2;

                                        switch (n + 2)
                                        {
                                            case 0:
                                                vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                                break;
                                            case 1:
                                                vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                                break;
                                            case 2:
                                                vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                                break;
                                            case 3:
                                                vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                                break;
                                            default:
                                                vx2 = componentUsed.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[n + 2 - 4];
                                                break;
                                        }

                                        if (prt.orthographicView == false)
                                        {
                                            // In orthographic view, the shared camera direction is
                                            // used unchanged; in perspective, each triangle gets
                                            // its own eye-to-vertex ray.
                                            viewDir = GetWorldPosition(componentUsed, vx0) - vEyePt;

                                        }

                                        // The unnormalized cross product's sign follows the vertex
                                        // winding; a zero-area triangle gives d = 0 and is flagged
                                        // back-facing.
                                        CrossVector3(GetWorldPosition(componentUsed, vx1) - GetWorldPosition(componentUsed, vx0), GetWorldPosition(componentUsed, vx2) - GetWorldPosition(componentUsed, vx0), ref nn);


                                        float d = DotVector3(nn, viewDir);

                                        // Workers write only to the slot of the polygon they are
                                        // handling, chosen by the instance or plain polygon index
                                        // as in the serial path.
                                        if (ip != null)
                                        {
                                            switch (n)
                                            {
                                                case 0:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings0 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings0 = d >= 0;
                                                    break;
                                                case 1:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacings1 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacings1 = d >= 0;
                                                    break;
                                                default:
                                                    ar_BasePolygonFrontFacingInfos[ip.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                    ar_BasePolygonBackFacingInfos[ip.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            switch (n)
                                            {
                                                case 0:
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0 = d >= 0;
                                                    break;
                                                case 1:
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1 = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1 = d >= 0;
                                                    break;
                                                default:
                                                    // The extended flag arrays must hold entries for
                                                    // every triangle beyond the second, or this write
                                                    // throws inside the parallel loop. Parallel.ForEach
                                                    // then rethrows it wrapped in an AggregateException.
                                                    ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[n - 2] = d < 0;
                                                    ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[n - 2] = d >= 0;
                                                    break;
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
