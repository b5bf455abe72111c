/*
 * Tests a component's polygons against screen-space picks. AnyPolygonUnderPoint reports whether a
 * cursor position hits any visible, unculled polygon. RectsContainsOrIntersectsWithAnyPoly reports
 * whether any such polygon meets a set of selection rectangles. Both pick a per-view cull array
 * from the graphic window's selected present target, reject early on the component's screen
 * bounding rect, then walk ar_Polys either in order or in index ranges with Parallel.ForEach.
 * Instance components hold InstancePolygon wrappers around polygons of a source component, so the
 * picking ray is moved into the source's frame first; for ordinary polygons a hit also fills the
 * owning component's ar_PolygonScrPresentInfos slot.
 */
using System.IO;
using SlimDX;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
	public partial class Component
	{
        /// <summary>
        /// Returns true if at least one non-hidden, unculled polygon passes both the screen rect
        /// test and the ray intersection at pixel (x, y) of the selected present target. With
        /// recordNearestPtToEye false it may stop at the first hit. With it true every polygon is
        /// visited and nearestPolygonScrZ is overwritten, with float.MaxValue when nothing is hit,
        /// including when the component is disabled or the point lies outside its bounding rect.
        /// </summary>
        public bool AnyPolygonUnderPoint(int x, int y, bool recordNearestPtToEye)
        {
            // Only ever changed from false to true, so the parallel branches may set it from
            // several threads and every writer stores the same value.
            bool hasUnderCursorPoly = false;
            // Starts at float.MaxValue so the first hit polygon's centre depth always replaces it;
            // it keeps that value when no polygon is hit.
            float minScrZ = float.MaxValue;

            // The selected present target decides both which cull flags apply and which view and
            // projection matrices project the centre points.
            int presentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            {
                // Index 0, and any index other than 1, 2 or 3, uses the first cull array. A true
                // entry at a polygon's polyIndexInArray skips that polygon in this view.
                bool[] ar_PolygonCullInfos = ar_PolygonCullInfos0;
                if (presentTargetIndex == 1)
                {
                    ar_PolygonCullInfos = ar_PolygonCullInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    ar_PolygonCullInfos = ar_PolygonCullInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    ar_PolygonCullInfos = ar_PolygonCullInfos3;
                }

                // SlimDX multiplies row vectors, so view then projection is the order;
                // TransformCoordinate with this matrix divides by w, and the resulting Z serves as
                // the depth compared below.
                var matVP = this.modelDesigner.graphicWindow.selectedPresentTarget.matView * this.modelDesigner.graphicWindow.selectedPresentTarget.matProj;

                // A disabled component, a cursor outside the component's screen bounding rect or
                // an empty polygon array skips all work, leaving the result false before any ray
                // is built.
                if (this.Disabled == false && this.BoundingRectContainsPoint(x, y) == true && this.ar_Polys.Length != 0)
                {
                    Vector3 projPt = Vector3.Zero;
                    Vector3 projDir = Vector3.Zero;
                    // Unprojects the cursor into a world-space ray origin and direction, which
                    // every ray intersection test below consumes.
                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace((float)x, (float)y, out projPt, out projDir);
                    //水平线通过直线测试，使用光线投射通过探测方式来选择多边形

                    var regionScr = this.GetSceneRegion();

                    // Instances share polygon data with instanceSourceComponent, so the ray is
                    // carried into the source's frame instead of moving each polygon.
                    if (IsInstance)
                    {
                        // mat maps source vertex positions to where this instance places them:
                        // undo the source object's matrix, then apply the instance transform. It
                        // is used only for the centre-point depth below.
                        var mat = Matrix.Invert(((CharacterHolder)this.characterHolder).instanceSourceCharacterHolder.CharacterObject.ObjectMatrix) * ((CharacterHolder)this.characterHolder).InstanceTransformMatrix;

                        var characterHolder = ((CharacterHolder)this.characterHolder).instanceSourceCharacterHolder;

                        // tryMat runs the other way for the ray: it undoes the source's scale
                        // combined with the instance transform, then applies the source object
                        // matrix.
                        var tryMat = Matrix.Invert(Matrix.Scaling(characterHolder.CharacterObject.vScale) * ((CharacterHolder)this.characterHolder).InstanceTransformMatrix) * characterHolder.CharacterObject.ObjectMatrix;

                        // The point goes through TransformCoordinate, which includes translation,
                        // while the direction goes through TransformNormal, which leaves out
                        // translation, so the direction stays a direction in the new frame.
                        projPt = Vector3.TransformCoordinate(projPt, tryMat);
                        projDir = Vector3.TransformNormal(projDir, tryMat);

                        if (this.ar_Polys.Length != 0)
                        {
                            // Runs in order when multithreading is disabled; otherwise the
                            // partitioned parallel branch below does the same work.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
                            {
                                for (int i = 0; i < this.ar_Polys.Length; i++)
                                {
                                    // Each InstancePolygon wraps a source polygon; the hidden flag
                                    // comes from the wrapped polygon while the cull flag is looked
                                    // up with the wrapper's own polyIndexInArray.
                                    var poly = (InstancePolygon)this.ar_Polys[i];
                                    if (poly.polygon.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false)
                                    {
                                        //如果当前点击点位于包围盒内
                                        bool polyFound = false;
                                        // Screen-space rectangle pre-test against regionScr; the
                                        // costlier ray test runs only for polygons whose rect
                                        // contains the cursor.
                                        if (IsPointInsidePolyRect(regionScr, poly.polygon, poly, (float)x, (float)y) == true)
                                        {
                                            int rk;
                                            int vindex;
                                            float txU__;
                                            float txV__;
                                            Vector3 worldPt;
                                            float rayDistance = float.MaxValue;

                                            // Tested against the source component with the
                                            // transformed ray. The out values are not stored for
                                            // instances, unlike the ordinary branch. rayDistance
                                            // starts at float.MaxValue for every polygon, so each
                                            // test stands alone rather than keeping a running
                                            // nearest hit.
                                            if (Util.GetPolygonRayIntersectInfo(instanceSourceComponent, poly.polygon, 1.0f, true, x, y, false, projPt, projDir, ref rayDistance, out rk, out vindex, out txU__, out txV__, out worldPt))
                                            {
                                                polyFound = true;
                                            }
                                        }

                                        // polyFound stays false when either the rect pre-test or
                                        // the ray test fails.
                                        if (polyFound == true)
                                        {
                                            hasUnderCursorPoly = true;
                                            // Without depth recording one hit settles the answer,
                                            // so the loop stops here.
                                            if (!recordNearestPtToEye)
                                            {
                                                //找到了，退出循环体
                                                break;
                                            }
                                            // Depth uses the average of the polygon's vertices,
                                            // not the ray hit point. Example: a quad with vertices
                                            // (0,0,0), (2,0,0), (2,2,0) and (0,2,0) sums to
                                            // (4,4,0), and times 1/4 gives the centre (1,1,0).
                                            if (recordNearestPtToEye)
                                            {
                                                //计算出底面多边形的中心点坐标
                                                Vector3 centerPtSum = Vector3.Zero;
                                                // Vertex slots 0 to 3 are separate fields; from the
                                                // fifth vertex on, slot j reads vertexsExtended[j -
                                                // 4], so a hexagon reads vertexsExtended[0] and [1]
                                                // for j = 4 and 5.
                                                for (int j = 0, maxj = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX; j < maxj; j++)
                                                {
                                                    int vindex;
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertexsExtended[j - 4];
                                                            break;
                                                    }

                                                    // Positions come from the source component's
                                                    // vertices and are moved by mat into this instance's
                                                    // placement before they are summed.
                                                    centerPtSum = centerPtSum + Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(poly.polygon.component.ar_Vertexs[vindex]), mat);
                                                }
                                                // If numVertexs_XXX is 0 the loop adds nothing and 0
                                                // times 1/0 gives NaN; comparing minScrZ with NaN is
                                                // false, so such a polygon leaves minScrZ unchanged.
                                                centerPtSum = centerPtSum * (1.0f / poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX);//求“平均数”

                                                // Only the projected Z of the centre is kept, and a
                                                // smaller value replaces minScrZ.
                                                var centerPtScr = Vector3.TransformCoordinate(centerPtSum, matVP);
                                                // The lock makes the compare and store of minScrZ
                                                // one step, which matters when parallel ranges share
                                                // it.
                                                lock (this)
                                                {
                                                    if (minScrZ > centerPtScr.Z)
                                                    {
                                                        minScrZ = centerPtScr.Z;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Partitioner.Create splits [0, Length) into contiguous index
                                // ranges; each range runs its own loop and only reads the shared
                                // ray, matrices and cull array.
                                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, this.ar_Polys.Length), (range, loopState) =>
                                {
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // Same visibility, cull, rect and ray tests as the
                                        // sequential instance loop, applied per range.
                                        var poly = (InstancePolygon)this.ar_Polys[i];
                                        if (poly.polygon.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false)
                                        {
                                            //如果当前点击点位于包围盒内
                                            bool polyFound = false;
                                            // Rect pre-test before the ray test, as in the
                                            // sequential branch.
                                            if (IsPointInsidePolyRect(regionScr, poly.polygon, poly, (float)x, (float)y) == true)
                                            {
                                                int rk;
                                                int vindex;
                                                float txU__;
                                                float txV__;
                                                Vector3 worldPt;
                                                float rayDistance = float.MaxValue;
                                                // Hit details are again discarded for instances;
                                                // only the boolean result is used.
                                                if (Util.GetPolygonRayIntersectInfo(instanceSourceComponent, poly.polygon, 1.0f, true, x, y, false, projPt, projDir, ref rayDistance, out rk, out vindex, out txU__, out txV__, out worldPt))
                                                {
                                                    polyFound = true;
                                                }
                                            }

                                            if (polyFound == true)
                                            {
                                                hasUnderCursorPoly = true;
                                                // break leaves only this range's loop; other ranges
                                                // keep testing until their own ranges end, and
                                                // loopState is not used to stop them. The result is
                                                // still true.
                                                if (!recordNearestPtToEye)
                                                {
                                                    //找到了，退出循环体
                                                    break;
                                                }
                                                // Centre computed exactly as in the sequential
                                                // instance loop.
                                                if (recordNearestPtToEye)
                                                {
                                                    //计算出底面多边形的中心点坐标
                                                    Vector3 centerPtSum = Vector3.Zero;
                                                    for (int j = 0, maxj = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX; j < maxj; j++)
                                                    {
                                                        int vindex;
                                                        switch (j)
                                                        {
                                                            case 0:
                                                                vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex0;
                                                                break;
                                                            case 1:
                                                                vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex1;
                                                                break;
                                                            case 2:
                                                                vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex2;
                                                                break;
                                                            case 3:
                                                                vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertex3;
                                                                break;
                                                            default:
                                                                vindex = poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].vertexsExtended[j - 4];
                                                                break;
                                                        }

                                                        // Source-space vertex moved by mat into the
                                                        // instance's placement before averaging.
                                                        centerPtSum = centerPtSum + Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(poly.polygon.component.ar_Vertexs[vindex]), mat);
                                                    }
                                                    centerPtSum = centerPtSum * (1.0f / poly.polygon.component.ar_PolyVertexInfos[poly.polygon.polyIndexInArray].numVertexs_XXX);//求“平均数”

                                                    var centerPtScr = Vector3.TransformCoordinate(centerPtSum, matVP);
                                                    // minScrZ is a captured local shared by all ranges,
                                                    // so its update is taken under the lock.
                                                    lock (this)
                                                    {
                                                        if (minScrZ > centerPtScr.Z)
                                                        {
                                                            minScrZ = centerPtScr.Z;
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
                    else
                    {
                        // Ordinary branch: the polygons belong to this component and the
                        // world-space ray is used unchanged.
                        if (this.ar_Polys.Length != 0)
                        {
                            if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
                            {
                                for (int i = 0; i < this.ar_Polys.Length; i++)
                                {
                                    var poly = (Polygon)this.ar_Polys[i];
                                    if (poly.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false)
                                    {
                                        //如果当前点击点位于包围盒内
                                        bool polyFound = false;
                                        // A null instance argument tests the polygon on its own
                                        // rather than through an instance wrapper.
                                        if (IsPointInsidePolyRect(regionScr, poly, null, (float)x, (float)y) == true)
                                        {
                                            int rk;
                                            int vindex;
                                            float txU__;
                                            float txV__;
                                            Vector3 worldPt;
                                            float rayDistance = float.MaxValue;
                                            // This component is passed as owner. On a hit, rk goes
                                            // to the face index field, vindex to the face edge
                                            // index field, and texture U, V and the world hit
                                            // point are copied too, all into the owning
                                            // component's slot at polyIndexInArray.
                                            if (Util.GetPolygonRayIntersectInfo(this, poly, 1.0f, true, x, y, false, projPt, projDir, ref rayDistance, out rk, out vindex, out txU__, out txV__, out worldPt))
                                            {
                                                ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceIndex = rk;
                                                ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceEdgeIndex = vindex;

                                                ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxU = txU__;
                                                ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxV = txV__;
                                                ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = worldPt;

                                                polyFound = true;
                                            }
                                        }

                                        // Reached as true only after both tests passed and the hit
                                        // details were stored.
                                        if (polyFound == true)
                                        {
                                            hasUnderCursorPoly = true;
                                            if (!recordNearestPtToEye)
                                            {
                                                //找到了，退出循环体
                                                break;
                                            }
                                            if (recordNearestPtToEye)
                                            {
                                                //计算出底面多边形的中心点坐标
                                                Vector3 centerPtSum = Vector3.Zero;
                                                // numVertexs_XXX sets how many slots are read: slots
                                                // 0 to 3 from named fields, higher ones from
                                                // vertexsExtended.
                                                for (int j = 0, maxj = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; j < maxj; j++)
                                                {
                                                    int vindex;
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[j - 4];
                                                            break;
                                                    }

                                                    // No extra matrix here, since the vertices already
                                                    // belong to this component and ComputeWorldPosition
                                                    // gives their world position.
                                                    centerPtSum = centerPtSum + BaseVertex.ComputeWorldPosition(poly.component.ar_Vertexs[vindex]);
                                                }
                                                centerPtSum = centerPtSum * (1.0f / poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX);//求“平均数”

                                                // Projected Z of the centre is compared against the
                                                // running minimum.
                                                var centerPtScr = Vector3.TransformCoordinate(centerPtSum, matVP);
                                                lock (this)
                                                {
                                                    if (minScrZ > centerPtScr.Z)
                                                    {
                                                        minScrZ = centerPtScr.Z;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Parallel form of the loop above; each hit writes the
                                // present-info slot at its own polygon's polyIndexInArray from a
                                // worker thread.
                                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, this.ar_Polys.Length)
                                    , (range, loopState) =>
                                {
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        var poly = (Polygon)this.ar_Polys[i];
                                        if (poly.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false)
                                        {
                                            //如果当前点击点位于包围盒内
                                            bool polyFound = false;
                                            // Screen rect pre-test before the ray test.
                                            if (IsPointInsidePolyRect(regionScr, poly, null, (float)x, (float)y) == true)
                                            {
                                                int rk;
                                                int vindex;
                                                float txU__;
                                                float txV__;
                                                Vector3 worldPt;
                                                float rayDistance = float.MaxValue;

                                                // Stores hit details as in the sequential branch,
                                                // here from worker threads.
                                                if (Util.GetPolygonRayIntersectInfo(this, poly, 1.0f, true, x, y, false, projPt, projDir, ref rayDistance, out rk, out vindex, out txU__, out txV__, out worldPt))
                                                {
                                                    ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceIndex = rk;
                                                    ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetFaceEdgeIndex = vindex;

                                                    ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxU = txU__;
                                                    ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPointTxV = txV__;
                                                    ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint = worldPt;

                                                    polyFound = true;
                                                }
                                            }

                                            if (polyFound == true)
                                            {
                                                hasUnderCursorPoly = true;
                                                // As in the instance branch, break ends only this
                                                // range's loop.
                                                if (!recordNearestPtToEye)
                                                {
                                                    //找到了，退出循环体
                                                    break;
                                                }
                                                if (recordNearestPtToEye)
                                                {
                                                    //计算出底面多边形的中心点坐标
                                                    Vector3 centerPtSum = Vector3.Zero;
                                                    // Same vertex-slot mapping and averaging as the
                                                    // sequential branch.
                                                    for (int j = 0, maxj = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; j < maxj; j++)
                                                    {
                                                        int vindex;
                                                        switch (j)
                                                        {
                                                            case 0:
                                                                vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                                                                break;
                                                            case 1:
                                                                vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                                                                break;
                                                            case 2:
                                                                vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                                                                break;
                                                            case 3:
                                                                vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                                                                break;
                                                            default:
                                                                vindex = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[j - 4];
                                                                break;
                                                        }

                                                        centerPtSum = centerPtSum + BaseVertex.ComputeWorldPosition(poly.component.ar_Vertexs[vindex]);
                                                    }
                                                    centerPtSum = centerPtSum * (1.0f / poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX);//求“平均数”

                                                    var centerPtScr = Vector3.TransformCoordinate(centerPtSum, matVP);
                                                    // Shared minScrZ updated under the lock.
                                                    lock (this)
                                                    {
                                                        if (minScrZ > centerPtScr.Z)
                                                        {
                                                            minScrZ = centerPtScr.Z;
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

            // The depth is stored only when requested, so a plain hit test leaves
            // nearestPolygonScrZ as it was.
            if (recordNearestPtToEye)
            {
                nearestPolygonScrZ = minScrZ;
            }

            return hasUnderCursorPoly;
        }

        /// <summary>
        /// Returns true if any visible, unculled polygon of this component is contained in or
        /// intersects any of the given screen rectangles. boundingRect serves for a whole-component
        /// pre-test and is passed on to the per-polygon test. Hidden components, and frozen ones
        /// when excludeFreezedComponents is true, return false at once.
        /// </summary>
        public bool RectsContainsOrIntersectsWithAnyPoly(System.Drawing.RectangleF boundingRect, System.Drawing.RectangleF[] rects, bool excludeFreezedComponents)
        {
            if (this.hidden == true)
            {
                return false;
            }
            if (this.freezed && excludeFreezedComponents)
            {
                return false;
            }

            // Same cull-array choice as the point test: 1, 2 and 3 select their own arrays,
            // anything else uses array 0.
            int presentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

            bool[] ar_PolygonCullInfos = ar_PolygonCullInfos0;
            if (presentTargetIndex == 1)
            {
                ar_PolygonCullInfos = ar_PolygonCullInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_PolygonCullInfos = ar_PolygonCullInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_PolygonCullInfos = ar_PolygonCullInfos3;
            }

            // Component-level rejection: its screen bounding rect must meet boundingRect and it
            // must own polygons.
            if (this.BoundingRectIntersectWith(boundingRect) == true && this.ar_Polys.Length != 0)
            {
                var regionScr = this.GetSceneRegion();

                //矩形定义在屏幕坐标系中
                var rectsTemp = this.GetValidScrRectangles(rects);
                if (rectsTemp.Length != 0)
                {
                    // Shared by all parallel ranges; each loop checks it before every polygon, so
                    // after it turns true the remaining iterations stop as they reach the check.
                    bool found = false;
                    if (IsInstance)
                    {
                        if (this.ar_Polys.Length != 0)
                        {
                            // Runs in order when multithreading is disabled, otherwise in
                            // partitioned ranges.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
                            {
                                for (int i = 0; i < this.ar_Polys.Length; i++)
                                {
                                    if (found == true)//only need return true once
                                    {
                                        break;
                                    }
                                    var poly = (InstancePolygon)this.ar_Polys[i];
                                    // The conditions short-circuit left to right, so the rectangle
                                    // test runs only for a visible, unculled polygon; for
                                    // instances the wrapped polygon and its wrapper are both
                                    // passed.
                                    if (poly.polygon.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false && RectsContainsOrIntersectsWithPoly(poly.polygon, poly, regionScr, boundingRect, rectsTemp, false))
                                    {
                                        found = true;
                                    }
                                }
                            }
                            else
                            {
                                // Each range stops at its next check once any range sets found;
                                // ranges already finished are unaffected, and loopState is not
                                // used.
                                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, this.ar_Polys.Length)
                                    , (range, loopState) =>
                                {
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // Reads the flag another range may have set; skipping
                                        // further polygons here cannot change the answer, which is
                                        // already true.
                                        if (found == true)//only need return true once
                                        {
                                            break;
                                        }

                                        var poly = (InstancePolygon)this.ar_Polys[i];
                                        if (poly.polygon.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false && RectsContainsOrIntersectsWithPoly(poly.polygon, poly, regionScr, boundingRect, rectsTemp, false))
                                        {
                                            // Only writes true, so concurrent writes from several
                                            // ranges agree.
                                            found = true;
                                        }
                                    }
                                });
                            }
                        }
                    }
                    else
                    {
                        if (this.ar_Polys.Length != 0)
                        {
                            if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
                            {
                                for (int i = 0; i < this.ar_Polys.Length; i++)
                                {
                                    if (found == true)//only need return true once
                                    {
                                        break;
                                    }

                                    var poly = (Polygon)this.ar_Polys[i];
                                    // Ordinary polygons pass null for the instance argument.
                                    if (poly.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false && RectsContainsOrIntersectsWithPoly(poly, null, regionScr, boundingRect, rectsTemp, false))
                                    {
                                        found = true;
                                    }
                                }
                            }
                            else
                            {
                                // Same early-stop pattern as the parallel instance branch.
                                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, this.ar_Polys.Length)
                                    , (range, loopState) =>
                                {
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // Stops this range once any range has found a match.
                                        if (found == true)//only need return true once
                                        {
                                            break;
                                        }
                                        var poly = (Polygon)this.ar_Polys[i];
                                        if (poly.hidden == false && ar_PolygonCullInfos[poly.polyIndexInArray] == false && RectsContainsOrIntersectsWithPoly(poly, null, regionScr, boundingRect, rectsTemp, false))
                                        {
                                            found = true;
                                        }
                                    }
                                });
                            }
                        }
                    }
                    // Valid even when the parallel loop stopped partway, since found only ever
                    // changes from false to true.
                    return found;
                }
            }
            // Reached when the bounding rect misses, the component has no polygons or no
            // rectangles remain after filtering.
            return false;
        }
    }
}
