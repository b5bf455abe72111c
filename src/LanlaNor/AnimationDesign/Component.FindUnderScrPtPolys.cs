/*
 * Finds which polygons of one component lie under a screen point and, on request, the topmost edge
 * there, and provides two brush helpers built on that search. The main method picks the facing and
 * cull tables of the selected present target and builds a cursor ray. It then passes each polygon
 * through visibility, facing, rectangle and ray tests, either sequentially or over parallel index
 * chunks. Hits are appended under a lock to the caller's list, and their intersection data is
 * written into ar_PolygonScrPresentInfos. Instance components test the ray in the source
 * character's space and map points back with a second matrix.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        
        /// <summary>
        /// Appends each qualifying polygon to interceptedPolys without clearing it first. It sets
        /// interceptedTopEdge only on the non-instance path with checkEdge on. A polygon qualifies
        /// when it is not hidden and passes the cull table unless ignoreCulling is set. It must
        /// also pass the facing check, and then either pass the picture-rectangle quad test, be hit
        /// by the ray test, or (with checkEdge off) have an edge under the cursor. isFineDetection
        /// only changes the snap range scale handed to the ray test.
        /// </summary>
        public void FindUnderScrPtPolys(SlimDX.Vector2 pt, bool isFineDetection, System.Collections.ArrayList interceptedPolys, bool ignoreCulling, bool checkEdge, out Edge interceptedTopEdge)
        {
            
            // init used col references
            SlimDX.Vector3 projPt = default(SlimDX.Vector3);
            // Both stay at their defaults when the component is disabled or empty, because the
            // cursor ray is only fetched inside the guarded block below.
            SlimDX.Vector3 projDir = default(SlimDX.Vector3);

            // if m_ignorCulling than we don't need to check for surrounding edges
            if (ignoreCulling)
            {
                // Forcing checkEdge off here also leaves surroundingEdges null and skips the
                // edge-selection block at the end, so a call with ignoreCulling set never produces
                // an interceptedTopEdge.
                checkEdge = false;
            }

            // create the surroundingEdges ArrayList
            System.Collections.ArrayList surroundingEdges = null;
            // surroundingEdges is only read under nearPolyRect && checkEdge and only passed on
            // inside the final checkEdge block, so leaving it null when checkEdge is false is
            // never dereferenced.
            if (checkEdge)
            {
                surroundingEdges = new System.Collections.ArrayList();
            }

            // init return value
            interceptedTopEdge = null;

            // The present target index picks one of four parallel table sets. Values 1, 2 and 3
            // pick the set with that suffix, and any other value, such as 0 or 5, falls back to
            // set 0.
            var selectedPresentTargetIndex   = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).SelectedPresentTargetIndex;

            // Per-polygon front-facing flags for the selected target, indexed by polyIndexInArray.
            // Each entry holds flags for triangles 0 and 1 in their own fields and an extended
            // array for triangles 2 and up.
            var ar_BasePolygonFrontFacingInfos =        ar_BasePolygonFrontFacingInfos0;
            if (selectedPresentTargetIndex == 1)        ar_BasePolygonFrontFacingInfos =        ar_BasePolygonFrontFacingInfos1;
            else if (selectedPresentTargetIndex == 2)   ar_BasePolygonFrontFacingInfos =        ar_BasePolygonFrontFacingInfos2;
            else if (selectedPresentTargetIndex == 3)   ar_BasePolygonFrontFacingInfos =        ar_BasePolygonFrontFacingInfos3;

            // Back-facing flags use the same slot layout as the front-facing table and are read
            // for the same triangle in the facing check below.
            var ar_BasePolygonBackFacingInfos =         ar_BasePolygonBackFacingInfos0;
            if (selectedPresentTargetIndex == 1)        ar_BasePolygonBackFacingInfos =         ar_BasePolygonBackFacingInfos1;
            else if (selectedPresentTargetIndex == 2)   ar_BasePolygonBackFacingInfos =         ar_BasePolygonBackFacingInfos2;
            else if (selectedPresentTargetIndex == 3)   ar_BasePolygonBackFacingInfos =         ar_BasePolygonBackFacingInfos3;

            // A true entry marks a polygon as culled for the selected target, and every loop below
            // skips it unless ignoreCulling is set.
            var ar_PolygonCullInfos =                   ar_PolygonCullInfos0;
            if (selectedPresentTargetIndex == 1)        ar_PolygonCullInfos =                   ar_PolygonCullInfos1;
            else if (selectedPresentTargetIndex == 2)   ar_PolygonCullInfos =                   ar_PolygonCullInfos2;
            else if (selectedPresentTargetIndex == 3)   ar_PolygonCullInfos =                   ar_PolygonCullInfos3;

            // With the component disabled or holding no polygons, nothing is touched:
            // interceptedPolys keeps whatever the caller put in it and interceptedTopEdge stays
            // null.
            if (!Disabled && ar_Polys.Length > 0)
            {
                // get projPt, projDir
                this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(pt.X, pt.Y, out projPt, out projDir);

                // get the eye vector
                SlimDX.Vector3 vEyePt = this.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                // The view direction is the look-at point minus the eye, normalized on the next
                // line so the edge depth dot products below measure distance along the view axis.
                // For example, eye (0,0,0) and look-at (0,0,10) give (0,0,1).
                SlimDX.Vector3 vEyeDir = this.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - vEyePt;
                vEyeDir.Normalize();

                // get the screen region
                var regionScr = GetSceneRegion();

                // Instances are sorted out: Here we merely provide temporary input vars
                if (this.IsInstance)
                {
                    // get projPt, projDir, vEyePt, vEyeDir in characterSpace of the instance
                    CharacterHolder sourceCharacter = ((CharacterHolder)characterHolder).instanceSourceCharacterHolder;
                    // mat undoes the instance's scale and instance transform, then applies the
                    // source character's ObjectMatrix. This carries the world-space ray into the
                    // frame in which the source character's polygons are tested. SlimDX uses row
                    // vectors, so the left factor of each product is applied first.
                    SlimDX.Matrix mat = SlimDX.Matrix.Invert(SlimDX.Matrix.Scaling(sourceCharacter.CharacterObject.vScale) * ((CharacterHolder)characterHolder).InstanceTransformMatrix) * sourceCharacter.CharacterObject.ObjectMatrix;
                    // Points go through TransformCoordinate, which includes translation.
                    // Directions go through TransformNormal, which drops it. Using
                    // TransformCoordinate for projDir would add the instance offset to the
                    // direction and bend the ray.
                    projPt = SlimDX.Vector3.TransformCoordinate(projPt, mat);
                    projDir = SlimDX.Vector3.TransformNormal(projDir, mat);
                    vEyePt = SlimDX.Vector3.TransformCoordinate(vEyePt, mat);
                    vEyeDir = SlimDX.Vector3.TransformNormal(vEyeDir, mat);

                    // get mat2 to transform rayIntersectPoint from characterSpace to worldSpace pt
                    SlimDX.Matrix mat2 = this.instanceSourceComponent.frame.CombinedTransformationMatrix * SlimDX.Matrix.Invert(sourceCharacter.CharacterObject.ObjectMatrix) * SlimDX.Matrix.Scaling(sourceCharacter.CharacterObject.vScale) * ((CharacterHolder)characterHolder).InstanceTransformMatrix;

                    // mat2, built just above, chains the source component frame's combined matrix,
                    // the inverse ObjectMatrix, the character scale and the instance transform.
                    // Every intercept point stored for an instance polygon is passed through it
                    // before being written.
                    if (ar_Polys.Length > 0)
                    {
                        // single thread
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                        {
                            // Sequential instance loop, used when
                            // AbstractGraphicWindow.MultiThreadingDisabled is set. Each polygon is
                            // tested once in array order, so hits are appended in ar_Polys order.
                            for (int i = 0; i < ar_Polys.Length; i++)
                            {
                                // get poly
                                var poly = (InstancePolygon)ar_Polys[i];
                                // Entries here are InstancePolygon wrappers. The hidden flag comes
                                // from the wrapped source polygon, while the cull table is indexed
                                // by the wrapper's own polyIndexInArray.
                                if ((!poly.polygon.hidden) && (!ar_PolygonCullInfos[poly.polyIndexInArray] || ignoreCulling))
                                {
                                    // check backfacing condition
                                    bool backFacingDetected = false;

                                    // backface culling is off: set flag to proceed to further testing
                                    if (sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.None || ignoreCulling)
                                    {
                                        // A true flag means the polygon goes on to the hit tests.
                                        // With face culling off or ignoreCulling set, no triangle
                                        // flags are read at all.
                                        backFacingDetected = true;
                                    }
                                    // backface culling is on
                                    else
                                    {
                                        // check for backfacing each tri
                                        for (int j = 0; j < poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX - 2; j++)
                                        {
                                            // get front/back facing flag
                                            bool frontFacing;
                                            // The polygon is treated as a fan of numVertexs_XXX -
                                            // 2 triangles, counted from the source component's
                                            // vertex info. A quad with 4 vertices checks j = 0 and
                                            // 1, and a pentagon adds j = 2. Fewer than 3 vertices
                                            // runs no iteration, which leaves the flag false and
                                            // the polygon skipped.
                                            switch (j)
                                            {
                                                case 0:
                                                    frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                                                    break;
                                                case 1:
                                                    frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                                                    break;
                                                default:
                                                    // Triangles beyond the second live in
                                                    // frontFacingsExtended shifted by two, so triangle j
                                                    // = 3 reads extended index 1.
                                                    frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[j - 2];
                                                    break;
                                            }

                                            // get front/back facing flag
                                            bool backFacing;
                                            switch (j)
                                            {
                                                case 0:
                                                    backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                                                    break;
                                                case 1:
                                                    backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                                                    break;
                                                default:
                                                    backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[j - 2];
                                                    break;
                                            }

                                            // A Counterclockwise cull mode accepts a triangle
                                            // flagged front-facing, and a Clockwise mode accepts
                                            // one flagged back-facing. One accepted triangle is
                                            // enough: a quad whose first triangle fails but whose
                                            // second passes still goes on to the hit tests.
                                            if ((frontFacing && sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Counterclockwise) ||
                                                 (backFacing && sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Clockwise))
                                            {
                                                backFacingDetected = true;
                                                // Stopping at the first accepted triangle leaves the
                                                // rest of the fan unread.
                                                break;
                                            }
                                        }
                                    }
                                    // test for backfacing
                                    if (backFacingDetected)
                                    {
                                        // -- Modification to support rotated 2D Alpha Images in a 3D Scene

                                        // init
                                        bool quadTestIsTrue;
                                        SlimDX.Vector3 quadIntersectPoint;

                                        // In Modeling mode, also test whether point is inside rectangle of a picture..
                                        // ..because when the picture image is transparent, we have to be able to snap
                                        // with the mouse pointer anywhere inside the picture image.
                                        // ..But also go through the standard rayIntersect test to account for snapping pen-strokes on the polys.

                                        bool insidePolyRect = IsPointInsidePolyRect(regionScr, poly.polygon, poly, pt.X, pt.Y, out quadTestIsTrue, out quadIntersectPoint);
                                        // The rect test gates everything after it: a polygon that
                                        // fails it gets no ray intersection at all. When
                                        // quadTestIsTrue comes back set, quadIntersectPoint is
                                        // used as the hit and the ray test is skipped.
                                        if (insidePolyRect == true)
                                        {
                                            // store ray intersect point
                                            if (quadTestIsTrue == true)
                                            {
                                                // The quad point is in the source character's space,
                                                // so mat2 maps it back before it is stored at this
                                                // instance polygon's index.
                                                this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = SlimDX.Vector3.TransformCoordinate(quadIntersectPoint, mat2);

                                                // note/store level as qualified for possible return
                                                lock (this)
                                                {
                                                    // The lock on this serializes appends to the
                                                    // caller's ArrayList. In the parallel branch below,
                                                    // several range workers reach the same list
                                                    // concurrently.
                                                    interceptedPolys.Add(poly);
                                                }

                                            }
                                            else
                                            {
                                                // init
                                                int indexID;
                                                // The instance branch has no edge fallback: a
                                                // polygon that passes the rect test but misses the
                                                // ray test is simply not added.
                                                int edgeIndexID;
                                                float txU, txV;
                                                SlimDX.Vector3 interceptPoint;
                                                // Reset to float.MaxValue for every polygon, so each
                                                // ray test starts fresh and no depth is compared
                                                // across polygons; nothing in this method orders the
                                                // collected hits by depth.
                                                float closestNumStepsFromEye_PolyCenter = float.MaxValue;

                                                // get intersection info
                                                bool intersectionFound = Util.GetPolygonRayIntersectInfo(this.instanceSourceComponent, poly.polygon, (isFineDetection ? My3DUtil.FineSnapRangeScale : 1f), true, false, pt.X, pt.Y, false, projPt, projDir, ref closestNumStepsFromEye_PolyCenter, out indexID, out edgeIndexID, out txU, out txV, out interceptPoint);
                                                
                                                // if intersection fully inside poly..
                                                if (intersectionFound)
                                                {
                                                    // store ray intersect info
                                                    this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = SlimDX.Vector3.TransformCoordinate(interceptPoint, mat2);

                                                    // note/store level as qualified for possible return
                                                    lock (this)
                                                    {
                                                        // A ray hit found in source space is also mapped
                                                        // through mat2. Unlike the non-instance path, only
                                                        // the point is stored, not the face index, edge
                                                        // index or txU/txV values.
                                                        interceptedPolys.Add(poly);
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // multiThreaded
                        else
                        {
                            // Parallel instance path. Partitioner.Create(0, n) splits the index
                            // range into contiguous, disjoint chunks, so each i is handled by
                            // exactly one worker; for example, 1000 polygons could run as chunks
                            // [0,250), [250,500) and so on. The body repeats the sequential loop.
                            System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length), (range, loopState) =>
                            {
                                // range.Item1 is inclusive and range.Item2 exclusive, matching the
                                // bounds of the sequential loop.
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    // get poly
                                    var poly = (InstancePolygon)ar_Polys[i];
                                    // Same visibility gate as the sequential loop, reading the
                                    // target tables chosen before the loop started.
                                    if ((!poly.polygon.hidden) && (!ar_PolygonCullInfos[poly.polyIndexInArray] || ignoreCulling))
                                    {
                                        // check backfacing condition
                                        bool backFacingDetected = false;

                                        // backface culling is off: set flag to proceed to further testing
                                        if (sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.None || ignoreCulling)
                                        {
                                            backFacingDetected = true;
                                        }
                                        // backface culling is on
                                        else
                                        {
                                            // check for backfacing each tri
                                            for (int j = 0; j < poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX - 2; j++)
                                            {
                                                // get front/back facing flag
                                                bool frontFacing;
                                                // Triangle index j picks the flag slot exactly as in
                                                // the sequential loop: 0 and 1 have their own
                                                // fields, and 2 and above index the extended array
                                                // at j - 2.
                                                switch (j)
                                                {
                                                    case 0:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                                                        break;
                                                    case 1:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                                                        break;
                                                    default:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[j - 2];
                                                        break;
                                                }

                                                // get front/back facing flag
                                                bool backFacing;
                                                switch (j)
                                                {
                                                    case 0:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                                                        break;
                                                    case 1:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                                                        break;
                                                    default:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[j - 2];
                                                        break;
                                                }

                                                // A triangle that passes for the current cull mode
                                                // ends the scan for this polygon inside this worker.
                                                if ((frontFacing && sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Counterclockwise) ||
                                                     (backFacing && sourceCharacter.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Clockwise))
                                                {
                                                    backFacingDetected = true;
                                                    break;
                                                }
                                            }
                                        }

                                        // test for backfacing
                                        if (backFacingDetected)
                                        {
                                            // -- Modification to support rotated 2D Alpha Images in a 3D Scene

                                            // init
                                            bool quadTestIsTrue;
                                            SlimDX.Vector3 quadIntersectPoint;

                                            // In Modeling mode, also test whether point is inside rectangle of a picture..
                                            // ..because when the picture image is transparent, we have to be able to snap
                                            // with the mouse pointer anywhere inside the picture image.
                                            // ..But also go through the standard rayIntersect test to account for snapping pen-strokes on the polys.

                                            bool insidePolyRect = IsPointInsidePolyRect(regionScr, poly.polygon, poly, pt.X, pt.Y, out quadTestIsTrue, out quadIntersectPoint);
                                            // Each worker writes rayIntersetPoint only at the
                                            // index of the polygon it is handling, while appends
                                            // to the shared list go through the lock.
                                            if (insidePolyRect == true)
                                            {
                                                // store ray intersect point
                                                if (quadTestIsTrue == true)
                                                {
                                                    this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = SlimDX.Vector3.TransformCoordinate(quadIntersectPoint, mat2);

                                                    // note/store level as qualified for possible return
                                                    lock (this)
                                                    {
                                                        // Appends from concurrent workers land in completion
                                                        // order, so on this path the list order can differ
                                                        // from ar_Polys order.
                                                        interceptedPolys.Add(poly);
                                                    }

                                                }
                                                else
                                                {
                                                    // init
                                                    int indexID;
                                                    int edgeIndexID;
                                                    float txU, txV;
                                                    SlimDX.Vector3 interceptPoint;
                                                    float closestNumStepsFromEye_PolyCenter = float.MaxValue;

                                                    // get intersection info
                                                    bool intersectionFound = Util.GetPolygonRayIntersectInfo(this.instanceSourceComponent, poly.polygon, (isFineDetection ? My3DUtil.FineSnapRangeScale : 1f), true, false, pt.X, pt.Y, false, projPt, projDir, ref closestNumStepsFromEye_PolyCenter, out indexID, out edgeIndexID, out txU, out txV, out interceptPoint);

                                                    // if intersection fully inside poly..
                                                    if (intersectionFound)
                                                    {
                                                        // store ray intersect info
                                                        this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = SlimDX.Vector3.TransformCoordinate(interceptPoint, mat2);

                                                        // note/store level as qualified for possible return
                                                        lock (this)
                                                        {
                                                            interceptedPolys.Add(poly);
                                                        }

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
                // non-Instance: We can do all the checks in one steps, here besides the assignment of the input vars
                else
                {
                    // If exclusion list is not empty..
                    bool hasExclusivePolys = false;
                    // Exclusion applies only when the transform manager lists at least one polygon
                    // to exclude and also lists this component among the components to exclude
                    // from. Either condition alone leaves every polygon eligible.
                    if ((ModelDesigner.TransformManager.excludeSnappingPolys.Count > 0)
                            && (ModelDesigner.TransformManager.excludeSnappingSuobjectComponents.Contains(this)))
                    {
                        hasExclusivePolys = true;
                    }

                    // First set wether poly's flag is true or false (this solves the multithreading problem)
                    if (hasExclusivePolys == true)
                    {
                        // First, completely clear the whole exclusion list..
                        foreach (Polygon poly in ar_Polys)
                        {
                            // Clearing this component's flags first drops exclusions left from an
                            // earlier call, so a polygon no longer in excludeSnappingPolys becomes
                            // eligible again.
                            ar_PolygonModelingAidInfos[poly.polyIndexInArray].snappingExcludeFlag = false;
                        }
                        // .. then set *flags* of the exclusive polys in their respective components
                        foreach (Polygon poly in ModelDesigner.TransformManager.excludeSnappingPolys)
                        {
                            // The exclusion list can hold polygons of other components. Each flag
                            // is set in the owning component's table, and only for polygons that
                            // pass ContainedInComponent. All flags are written here, before either
                            // loop starts.
                            if (BasePolygon.ContainedInComponent(poly) == true)
                                ((Component)poly.component).ar_PolygonModelingAidInfos[poly.polyIndexInArray].snappingExcludeFlag = true;
                        }
                    }

                    if (ar_Polys.Length > 0)
                    {
                        // single thread
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                        {
                            // Sequential non-instance loop. Beyond the instance checks, it honours
                            // snapping exclusion, records full ray-hit details, falls back to
                            // edges when the ray misses, and gathers surrounding edges for edge
                            // selection.
                            for (int i = 0; i < ar_Polys.Length; i++)
                            {
                                // get poly
                                var poly = (Polygon)ar_Polys[i];
                                // Here ar_Polys holds plain Polygon objects, so hidden and
                                // polyIndexInArray are read straight from the polygon.
                                if ((!poly.hidden) && (!ar_PolygonCullInfos[poly.polyIndexInArray] || ignoreCulling))
                                {
                                    // hasExclusivePolys short-circuits the flag read, so when no
                                    // exclusion applies, flags left in ar_PolygonModelingAidInfos
                                    // are never consulted.
                                    if (!hasExclusivePolys || !ar_PolygonModelingAidInfos[poly.polyIndexInArray].snappingExcludeFlag)
                                    {
                                        // check backfacing condition
                                        bool backFacingDetected = false;

                                        // backface culling is off: set flag to proceed to further testing
                                        if (this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.None || ignoreCulling)
                                        {
                                            // The cull mode comes from this component's own
                                            // character here, where the instance path used the
                                            // source character.
                                            backFacingDetected = true;
                                        }
                                        // backface culling is on
                                        else
                                        {
                                            // check for backfacing each tri
                                            for (int j = 0; j < ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; j++)
                                            {
                                                // get front/back facing flag
                                                bool frontFacing;
                                                // The vertex count comes from this component's
                                                // ar_PolyVertexInfos, and the slots follow the same
                                                // fan layout. For example, a hexagon tests j = 0 to
                                                // 3, with j = 2 and 3 read from the extended arrays.
                                                switch (j)
                                                {
                                                    case 0:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                                                        break;
                                                    case 1:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                                                        break;
                                                    default:
                                                        frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[j - 2];
                                                        break;
                                                }

                                                // get front/back facing flag
                                                bool backFacing;
                                                switch (j)
                                                {
                                                    case 0:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                                                        break;
                                                    case 1:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                                                        break;
                                                    default:
                                                        backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[j - 2];
                                                        break;
                                                }

                                                if ((frontFacing && this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Counterclockwise) ||
                                                     (backFacing && this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Clockwise))
                                                {
                                                    backFacingDetected = true;
                                                    break;
                                                }
                                            }
                                        }

                                        // test for backfacing
                                        if (backFacingDetected)
                                        {
                                            // -- Modification to support rotated 2D Alpha Images in a 3D Scene

                                            // init
                                            bool quadTestIsTrue;
                                            SlimDX.Vector3 quadIntersectPoint;
                                            // nearPolyRect comes from the same rect call as
                                            // insidePolyRect. It decides whether the polygon's
                                            // edges become edge-selection candidates, whether or
                                            // not the polygon itself counts as a hit.
                                            bool nearPolyRect;

                                            // In Modeling mode, also test whether point is inside rectangle of a picture..
                                            // ..because when the picture image is transparent, we have to be able to snap
                                            // with the mouse pointer anywhere inside the picture image.
                                            // ..But also go through the standard rayIntersect test to account for snapping pen-strokes on the polys.

                                            bool insidePolyRect = IsPointInsidePolyRect(regionScr, poly, null, pt.X, pt.Y, out quadTestIsTrue, out quadIntersectPoint, out nearPolyRect);
                                            if (insidePolyRect == true)
                                            {
                                                // store ray intersect point
                                                if (quadTestIsTrue == true)
                                                {
                                                    // On this path the quad point is stored unchanged,
                                                    // with no matrix applied.
                                                    this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = quadIntersectPoint;

                                                    // note/store level as qualified for possible return
                                                    lock (this)
                                                    {
                                                        interceptedPolys.Add(poly);
                                                    }
                                                }
                                                else
                                                {
                                                    // init
                                                    int indexID;
                                                    int edgeIndexID;
                                                    float txU, txV;
                                                    SlimDX.Vector3 interceptPoint;
                                                    // Fresh per polygon, as in the instance loop, so
                                                    // this ray test is not compared against any earlier
                                                    // polygon.
                                                    float closestNumStepsFromEye_PolyCenter = float.MaxValue;

                                                    // get intersection info
                                                    bool intersectionFound = Util.GetPolygonRayIntersectInfo(this, poly, isFineDetection ? My3DUtil.FineSnapRangeScale : 1f, true, false, pt.X, pt.Y, false, projPt, projDir, ref closestNumStepsFromEye_PolyCenter, out indexID, out edgeIndexID, out txU, out txV, out interceptPoint);

                                                    // if intersection fully inside poly..
                                                    if (intersectionFound)

                                                    {
                                                        // store ray intersect info
                                                        ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceIndex = indexID;
                                                        ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceEdgeIndex = edgeIndexID;
                                                        ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxU = txU;
                                                        ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxV = txV;
                                                        ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = interceptPoint;

                                                        // note/store level as qualified for possible return
                                                        lock (this)
                                                        {
                                                            // Besides the point, a ray hit records the face
                                                            // index, face edge index and the txU/txV pair, all
                                                            // in the owning component's table reached through
                                                            // poly.component.
                                                            interceptedPolys.Add(poly);
                                                        }

                                                    }
                                                    // else checkEdge: Here we find the edge to return..
                                                    else if (!checkEdge)
                                                    {
                                                        // init
                                                        float closestInterceptDistanceToEye = float.MaxValue;
                                                        // Edge fallback, reached only when the ray test
                                                        // misses and checkEdge is off. Among this polygon's
                                                        // edges that pass IsCursorOverEdge with tolerance 2,
                                                        // the one nearest in front of the eye makes the
                                                        // polygon count as a hit. If no edge passes,
                                                        // closestEdge stays null and nothing is added.
                                                        Edge closestEdge = null;

                                                        // test all edges
                                                        foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                                                        {
                                                            // test edge
                                                            if (IsCursorOverEdge(pt.X, pt.Y, edge, 2f))
                                                            {
                                                                // get vertA
                                                                BaseVertex vertA = BaseEdge.GetVertA(edge);
                                                                // The endpoints may belong to any component, so each
                                                                // position is read from that vertex's own component
                                                                // table.
                                                                BaseVertex vertB = BaseEdge.GetVertB(edge);

                                                                // get distance
                                                                float distance = SlimDX.Vector3.Dot(SlimDX.Vector3.TransformCoordinate((vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX) + (this.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos * (vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX - (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX))), frame.CombinedTransformationMatrix) - vEyePt, vEyeDir);

                                                                // store level as qualified for possible return (if ClosestEdge or not)
                                                                if (closestInterceptDistanceToEye > distance && distance > 0)
                                                                {
                                                                    // The candidate point is vPosA + rayIntersectPos *
                                                                    // (vPosB - vPosA), taken to world by
                                                                    // frame.CombinedTransformationMatrix. Its depth is
                                                                    // the dot of (point - eye) with the unit view
                                                                    // direction. For eye (0,0,0), direction (0,0,1) and
                                                                    // world point (1,2,5), the depth is 5. Depths of
                                                                    // zero or less are ignored, and a tie keeps the
                                                                    // earlier edge.
                                                                    closestEdge = edge;
                                                                    closestInterceptDistanceToEye = distance;
                                                                }
                                                            }
                                                        }
                                                        // store level as qualified for possible return
                                                        if (closestEdge != null)
                                                        {
                                                            // get edge
                                                            BaseVertex vertA = BaseEdge.GetVertA(closestEdge);
                                                            // The chosen edge's stored parameter is reapplied to
                                                            // its endpoints. For A (0,0,0), B (2,0,0) and
                                                            // rayIntersectPos 0.25, the point is (0.5,0,0).
                                                            BaseVertex vertB = BaseEdge.GetVertB(closestEdge);
                                                            SlimDX.Vector3 vPosA = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
                                                            SlimDX.Vector3 vPosB = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

                                                            // get intersect position
                                                            SlimDX.Vector3 interceptPos = vPosA + (ar_EdgeScrPresentInfos[closestEdge.edgeIndexInArray].rayIntersectPos * (vPosB - vPosA));

                                                            // note/store level as qualified for possible return
                                                            this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = interceptPos;

                                                            // note/store level as qualified for possible return
                                                            lock (this)
                                                            {
                                                                interceptedPolys.Add(poly);
                                                            }

                                                        }
                                                    }
                                                }
                                            }

                                            // Check for edge
                                            if (nearPolyRect && checkEdge)
                                            {
                                                // .. with all of its surrounding edges
                                                BaseEdge[] surroundingEdgeArray = BasePolygon.GetEdgeArray(poly);
                                                // Each edge of a polygon near the point is added
                                                // once, so edges shared by neighbouring polygons are
                                                // not repeated. Two quads sharing one edge
                                                // contribute 7 edges, not 8.
                                                foreach (Edge edge in surroundingEdgeArray)
                                                {
                                                    // get closest edge
                                                    if (!surroundingEdges.Contains(edge))
                                                    {
                                                        // This lock pairs with the one in the parallel loop,
                                                        // which adds to the same surroundingEdges list.
                                                        lock (this)
                                                        {
                                                            surroundingEdges.Add(edge);
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // multiThreaded
                        else
                        {
                            // Parallel non-instance path: the same per-polygon steps as the
                            // sequential loop, spread over contiguous index chunks. The exclusion
                            // flags it reads were all written before it starts.
                            System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length), (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    // get poly
                                    var poly = (Polygon)ar_Polys[i];
                                    if ((!poly.hidden) && (!ar_PolygonCullInfos[poly.polyIndexInArray] || ignoreCulling))
                                    {
                                        if (!hasExclusivePolys || !ar_PolygonModelingAidInfos[poly.polyIndexInArray].snappingExcludeFlag)
                                        {
                                            // check backfacing condition
                                            bool backFacingDetected = false;

                                            // backface culling is off: set flag to proceed to further testing
                                            if (this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.None || ignoreCulling)
                                            {
                                                backFacingDetected = true;
                                            }
                                            // backface culling is on
                                            else
                                            {
                                                // check for backfacing each tri
                                                for (int j = 0; j < ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; j++)
                                                {
                                                    // get front/back facing flag
                                                    bool frontFacing;
                                                    // Slot choice per triangle matches the sequential
                                                    // loop; each worker runs this scan only for its own
                                                    // polygons.
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                                                            break;
                                                        case 1:
                                                            frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                                                            break;
                                                        default:
                                                            frontFacing = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[j - 2];
                                                            break;
                                                    }

                                                    // get front/back facing flag
                                                    bool backFacing;
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                                                            break;
                                                        case 1:
                                                            backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                                                            break;
                                                        default:
                                                            backFacing = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[j - 2];
                                                            break;
                                                    }

                                                    if ((frontFacing && this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Counterclockwise) ||
                                                         (backFacing && this.characterHolder.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Clockwise))
                                                    {
                                                        backFacingDetected = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            // test for backfacing
                                            if (backFacingDetected)
                                            {
                                                // -- Modification to support rotated 2D Alpha Images in a 3D Scene

                                                // init
                                                bool quadTestIsTrue;
                                                SlimDX.Vector3 quadIntersectPoint;
                                                // As in the sequential loop, nearPolyRect only feeds
                                                // the edge gathering at the end of this body.
                                                bool nearPolyRect;

                                                // In Modeling mode, also test whether point is inside rectangle of a picture..
                                                // ..because when the picture image is transparent, we have to be able to snap
                                                // with the mouse pointer anywhere inside the picture image.
                                                // ..But also go through the standard rayIntersect test to account for snapping pen-strokes on the polys.

                                                bool insidePolyRect = IsPointInsidePolyRect(regionScr, poly, null, pt.X, pt.Y, out quadTestIsTrue, out quadIntersectPoint, out nearPolyRect);
                                                if (insidePolyRect == true)
                                                {
                                                    // store ray intersect point
                                                    if (quadTestIsTrue == true)
                                                    {
                                                        // Several workers can write rayIntersetPoint entries
                                                        // at once, each at its own polygon's index in this
                                                        // component's table.
                                                        this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = quadIntersectPoint;

                                                        // note/store level as qualified for possible return
                                                        lock (this)
                                                        {
                                                            interceptedPolys.Add(poly);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // init
                                                        int indexID;
                                                        int edgeIndexID;
                                                        float txU, txV;
                                                        SlimDX.Vector3 interceptPoint;
                                                        float closestNumStepsFromEye_PolyCenter = float.MaxValue;

                                                        // get intersection info
                                                        bool intersectionFound = Util.GetPolygonRayIntersectInfo(this, poly, isFineDetection ? My3DUtil.FineSnapRangeScale : 1f, true, false, pt.X, pt.Y, false, projPt, projDir, ref closestNumStepsFromEye_PolyCenter, out indexID, out edgeIndexID, out txU, out txV, out interceptPoint);

                                                        // if intersection fully inside poly..
                                                        if (intersectionFound)

                                                        {
                                                            // store ray intersect info
                                                            ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceIndex = indexID;
                                                            ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceEdgeIndex = edgeIndexID;
                                                            ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxU = txU;
                                                            ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxV = txV;
                                                            ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = interceptPoint;

                                                            // note/store level as qualified for possible return
                                                            lock (this)
                                                            {
                                                                // Full hit details go to the owning component's
                                                                // table before the polygon is appended, as in the
                                                                // sequential loop.
                                                                interceptedPolys.Add(poly);
                                                            }

                                                        }
                                                        // else checkEdge: Here we find the edge to return..
                                                        else if (!checkEdge)
                                                        {
                                                            // init
                                                            float closestInterceptDistanceToEye = float.MaxValue;
                                                            // The closest-edge search is local to this worker
                                                            // and this polygon: closestEdge and its depth are
                                                            // not shared with other polygons or threads.
                                                            Edge closestEdge = null;

                                                            // test all edges
                                                            foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                                                            {
                                                                // test edge
                                                                if (IsCursorOverEdge(pt.X, pt.Y, edge, 2f))
                                                                {
                                                                    // get vertA
                                                                    BaseVertex vertA = BaseEdge.GetVertA(edge);
                                                                    BaseVertex vertB = BaseEdge.GetVertB(edge);

                                                                    // get distance
                                                                    float distance = SlimDX.Vector3.Dot(SlimDX.Vector3.TransformCoordinate((vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX) + (this.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos * (vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX - (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX))), frame.CombinedTransformationMatrix) - vEyePt, vEyeDir);

                                                                    // store level as qualified for possible return (if ClosestEdge or not)
                                                                    if (closestInterceptDistanceToEye > distance && distance > 0)
                                                                    {
                                                                        // Only a strictly smaller positive depth replaces
                                                                        // the current best, so the first of two equally deep
                                                                        // edges is kept.
                                                                        closestEdge = edge;
                                                                        closestInterceptDistanceToEye = distance;
                                                                    }
                                                                }
                                                            }
                                                            // store level as qualified for possible return
                                                            if (closestEdge != null)
                                                            {
                                                                // get edge
                                                                BaseVertex vertA = BaseEdge.GetVertA(closestEdge);
                                                                BaseVertex vertB = BaseEdge.GetVertB(closestEdge);
                                                                SlimDX.Vector3 vPosA = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
                                                                // rayIntersectPos is read from this component's
                                                                // ar_EdgeScrPresentInfos at the edge's index, the
                                                                // same entry used for the depth test above.
                                                                SlimDX.Vector3 vPosB = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

                                                                // get intersect position
                                                                SlimDX.Vector3 interceptPos = vPosA + (ar_EdgeScrPresentInfos[closestEdge.edgeIndexInArray].rayIntersectPos * (vPosB - vPosA));

                                                                // note/store level as qualified for possible return
                                                                this.ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = interceptPos;

                                                                // note/store level as qualified for possible return
                                                                lock (this)
                                                                {
                                                                    interceptedPolys.Add(poly);
                                                                }

                                                            }
                                                        }
                                                    }
                                                }

                                                // Check for edge
                                                if (nearPolyRect && checkEdge)
                                                {
                                                    // .. with all of its surrounding edges
                                                    BaseEdge[] surroundingEdgeArray = BasePolygon.GetEdgeArray(poly);
                                                    // surroundingEdges collects edges from every worker,
                                                    // so its order depends on which worker reaches each
                                                    // edge first.
                                                    foreach (Edge edge in surroundingEdgeArray)
                                                    {
                                                        // get closest edge
                                                        if (!surroundingEdges.Contains(edge))
                                                        {
                                                            lock (this)
                                                            {
                                                                surroundingEdges.Add(edge);
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            });
                        }
                    }

                    // test for intercepted edge
                    if (checkEdge)
                    {
                        // select vertex
                        System.Collections.ArrayList interceptedEdges = new System.Collections.ArrayList();
                        // Edge selection runs once, after all polygons are tested, and receives
                        // the gathered edges. Its results go into a fresh list, so
                        // interceptedPolys is left as the loops built it.
                        SelectEdgeAtPoint(pt.X, pt.Y, interceptedEdges, ignoreCulling, surroundingEdges);

                        // if multiple items to choose from..
                        if (interceptedEdges.Count > 1)
                        {
                            // Sorting is skipped for a single candidate. With several,
                            // EdgeSortByRayIntersectClass orders them with the graphic window
                            // passed in.
                            interceptedEdges.Sort(new EdgeSortByRayIntersectClass(this.modelDesigner.graphicWindow));
                        }

                        // store item
                        if (interceptedEdges.Count > 0)
                        {
                            // The last element after sorting becomes interceptedTopEdge, and with
                            // no candidates it stays null. For example, three edges sorted to [e2,
                            // e0, e1] return e1.
                            interceptedTopEdge = (Edge)interceptedEdges[interceptedEdges.Count - 1];
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Used for Brush interface: get position to execute brush command (static version for first frame in the stroke)
        /// </summary>
        /// <param name="centerPt"></param>
        /// <param name="radius"></param>
        /// <param name="interceptPoint"></param>
        /// <param name="interceptPoly"></param>
        public void FindUnderScrPtPolysBaseOnCircleStatic(SlimDX.Vector2 centerPt, int radius, int numCirclePoints, out SlimDX.Vector3 interceptPoint, out Polygon interceptPoly)
        {
            // init out
            interceptPoint = SlimDX.Vector3.Zero;
            // Both outs start empty, so a miss returns Vector3.Zero and a null polygon.
            interceptPoly = null;

            // Temporary collection to store all intercept points & polys..
            System.Collections.ArrayList allInterceptPoints = new System.Collections.ArrayList();
            // In this method each list receives at most one entry: the blended point and its
            // polygon from the centre sample.
            System.Collections.ArrayList allInterceptPolys = new System.Collections.ArrayList();

            // Cast rays for criteria for next frame in sequence
            System.Collections.ArrayList interceptedPointSampleSlots = new System.Collections.ArrayList();
            // A single pick at the centre point collects the candidate samples, using the
            // two-argument overload.
            FindUnderScrPtPolys(centerPt, interceptedPointSampleSlots);

            //  Create blended point
            SlimDX.Vector3 blendedPoint;
            Polygon associatedPoly;
            // FindClosestPolyInterceptPoint reduces the samples to one point and its polygon. A
            // null polygon means nothing was hit, and the point is then ignored.
            this.FindClosestPolyInterceptPoint(interceptedPointSampleSlots, out blendedPoint, out associatedPoly);

            // Store intercept point if one exists
            if (associatedPoly != null)
            {
                allInterceptPoints.Add(blendedPoint);
                allInterceptPolys.Add(associatedPoly);
            }

            // find the closest interception distance
            if (allInterceptPoints.Count > 0)
            {
                // get center scrPt and dir
                SlimDX.Vector3 centerPt3 = default(SlimDX.Vector3);
                SlimDX.Vector3 centerDir = default(SlimDX.Vector3);
                // The centre ray is fetched again so the candidate's depth can be measured along
                // it.
                this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(centerPt.X, centerPt.Y, out centerPt3, out centerDir);

                // init closest
                float closestNumStepsFromEye_PolyCenter = float.MaxValue;

                // find closest interceptPoint
                for (int i = 0; i < allInterceptPoints.Count; i++)
                {
                    // Depth is the dot of (point - ray origin) with the ray direction. Only
                    // positive depths count, so a point at or behind the origin leaves
                    // interceptPoly null.
                    float thisDist = SlimDX.Vector3.Dot(((SlimDX.Vector3)allInterceptPoints[i]) - centerPt3, centerDir);
                    if (closestNumStepsFromEye_PolyCenter > thisDist && thisDist > 0)
                    {
                        interceptPoly = (Polygon)allInterceptPolys[i];
                        closestNumStepsFromEye_PolyCenter = thisDist;
                    }
                }
                // store to return value
                if (interceptPoly != null)
                {
                    // The returned point is rebuilt on the centre ray at that depth rather than
                    // copied from the blended point. Origin (0,0,0), direction (0,0,1) and blended
                    // point (0.2,0.1,4) give depth 4 and interceptPoint (0,0,4).
                    interceptPoint = centerPt3 + (closestNumStepsFromEye_PolyCenter * centerDir);
                }
            }
        }
            
        /// <summary>
        /// Used for Brush interface: find the paint point and paint direction based on input
        /// </summary>
        /// <param name="centerPt"></param>
        /// <param name="radius"></param>
        /// <param name="paintThrough"></param>
        /// <param name="paintPoint"></param>
        /// <param name="hasPaintPoint"></param>
        /// <param name="insidePaintCircleVerts"></param>
        public void FindPaintPoint(SlimDX.Vector2 centerPt, int radius, bool paintThrough, out SlimDX.Vector3 paintPoint, out bool hasPaintPoint, out System.Collections.ArrayList insidePaintCircleVerts)
        {
            // init
            Polygon polyForPaintRay;

            // find paint point
            this.FindPaintPoint(centerPt, radius, paintThrough, true, false, out paintPoint, out polyForPaintRay, out hasPaintPoint, out insidePaintCircleVerts);
        }
    }
}
