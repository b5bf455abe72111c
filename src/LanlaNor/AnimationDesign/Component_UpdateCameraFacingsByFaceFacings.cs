/*
 * Turns per-triangle front-facing flags into per-polygon, per-vertex and per-edge camera-facing
 * entries for one of four render targets. The single method first lets
 * PresetElementCameraFacingStatus set the chosen target's output arrays. It then binds local
 * references to that target's flag array and its three output arrays. After that it walks ar_Polys
 * either in one loop on the calling thread or in index ranges handed to Parallel.ForEach. Both
 * paths repeat the same body: instance holders unwrap InstancePolygon and take edge numbers from
 * instanceSourceComponent, while plain holders use the polygon directly and this component's own
 * ar_PolyEdgeInfos. Each polygon is split into a fan of triangles, and every flagged triangle is
 * mapped to the vertex and edge slots it touches, while modelDesigner.updateScrDataRequired is
 * polled so the pass can end early.
 */
using SlimDX;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {
        /// <summary>
        /// For one render target, walks every polygon and, for each fan triangle whose stored
        /// front-facing flag is set, writes false into the polygon, vertex and edge entries of that
        /// target's arrays. Nothing in the method ever writes true. Work runs on the calling thread
        /// or is split across worker threads.
        /// </summary>
        private void UpdateCameraFacingsByFaceFacings_ForSideThread(int presentTargetIndex)
        {
            // A pending screen-data update returns before anything runs, including the preset
            // below, so this target's arrays keep whatever the previous pass left in them.
            if (modelDesigner.updateScrDataRequired)
            {
                //UpdateScreenData
                return;
            }

            // An instance component leaves here with nothing updated. The instance test used
            // inside the loops is a different flag, characterHolder.isInstance, read further down.
            if (IsInstance)
            {
                // This exit also comes before PresetElementCameraFacingStatus, so for an instance
                // component none of the four sets of output arrays is touched by this call, not
                // even the preset.
                return;
            }

            // The loops below can only clear entries, never set them. Whatever this call leaves in
            // place is the final value of every entry no flagged triangle touches, so it has to
            // run before the loops.
            PresetElementCameraFacingStatus(presentTargetIndex);
            // With no polygons, the preset above is the only effect of the pass.
            if (ar_Polys.Length > 0)
            {
                // Read once for the whole pass. It decides how every element of ar_Polys is cast
                // and which edge-info array is consulted.
                bool lc_isInstance = characterHolder.isInstance;

                // The target index picks one of four parallel array sets. Indices 1, 2 and 3 get
                // their own set; any other value, including 0, negatives and anything above 3,
                // falls back to set 0. The four selection chains here must stay in step, or facing
                // info and output would come from different targets.
                BasePolygonFrontFacingInfo[] lc_ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos0;
                // Set 0 is assigned first as the default, so an index outside 1 to 3 reads target
                // 0's flags rather than throwing. The chosen array is later indexed by
                // polyIndexInArray, so it needs an entry for every polygon index that ar_Polys can
                // produce, including the instance polygon's own index on the instance path.
                if (presentTargetIndex == 1)
                {
                    // Only the local reference changes here. The struct array itself is not
                    // copied, so every flag read below comes straight from target 1's field.
                    lc_ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    // Target 2's flags. The else-if chain means at most one of these three
                    // reassignments runs on any call.
                    lc_ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    // Target 3 is the highest index with its own set. An index of 4 or more falls
                    // through to the set 0 default assigned above.
                    lc_ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos3;
                }

                // Same mapping as above, for the per-vertex entries of the chosen target.
                bool[] ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos0;
                // Vertex entries are indexed by the vertex numbers stored in ar_PolyVertexInfos,
                // not by polygon index. This array therefore has to be longer than every vertex
                // number that any visible polygon references, or the writes below throw
                // IndexOutOfRangeException.
                if (presentTargetIndex == 1)
                {
                    // Arrays are reference types, so this assignment aliases the field. Every
                    // false written later through the local lands directly in
                    // ar_VertexCameraFacingInfos1, and no copy-back step is needed at the end.
                    ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    // Target 2's vertex entries, aliased in the same way as target 1 above, so
                    // writes through the local change the field's array.
                    ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    // Target 3's vertex entries. Any edit to this mapping has to be repeated in
                    // the three sibling chains so that all four locals keep pointing at one
                    // target.
                    ar_VertexCameraFacingInfos = ar_VertexCameraFacingInfos3;
                }

                // Same mapping as above, for the per-edge entries of the chosen target.
                bool[] ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos0;
                // Edge entries are indexed by edge numbers read from ar_PolyEdgeInfos, either this
                // component's or instanceSourceComponent's depending on the branch. The array must
                // cover the edge numbering of whichever source the pass uses.
                if (presentTargetIndex == 1)
                {
                    // Aliases ar_EdgeCameraFacingInfos1, so target 1's edge writes go straight
                    // into that field's array.
                    ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    // Target 2's edge entries. An edge shared by two polygons has one slot here,
                    // so a flagged triangle in either polygon clears it.
                    ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    // Target 3's edge entries. This set is chosen only when the index is exactly
                    // 3.
                    ar_EdgeCameraFacingInfos = ar_EdgeCameraFacingInfos3;
                }
                

                // Same mapping as above, for the per-polygon entries of the chosen target.
                bool[] ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos0;
                // Polygon entries are indexed by lc_polygon.polyIndexInArray. On the instance path
                // that is the wrapped polygon's index, never the instance polygon's own index.
                if (presentTargetIndex == 1)
                {
                    // Aliases ar_PolygonCameraFacingInfos1, so writes below go straight to that
                    // field's array.
                    ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    // Target 2's polygon entries, aliased like the others.
                    ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    // Target 3's polygon entries. From here to the end of the pass, the flag array
                    // and all three output arrays refer to the same target.
                    ar_PolygonCameraFacingInfos = ar_PolygonCameraFacingInfos3;
                }


                // The sequential path is taken when multithreading is switched off globally.
                // Otherwise the index range is split across workers below.
                if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                {
                    // pl_Counter walks ar_Polys from index 0 upward on the calling thread. Unlike
                    // the parallel path, an early break here leaves exactly a leading run of
                    // polygons processed and the rest untouched.
                    for (int pl_Counter = 0; pl_Counter < ar_Polys.Length; pl_Counter++)
                    {
                        // Checked before every polygon, so a screen update requested mid-pass
                        // abandons the rest. Polygons after this point keep the values they had
                        // before the loop.
                        if (modelDesigner.updateScrDataRequired)
                        {
                            //UpdateScreenData,因为界面有东西改变要处理
                            break;
                        }

                        // This always ends up as the polygon that supplies hidden, component and
                        // polyIndexInArray for the lookups and writes, whether it came straight
                        // from ar_Polys or from inside an InstancePolygon.
                        Polygon lc_polygon;
                        // Set only for instance holders. Its NumVertexs bounds the triangle loop,
                        // and its polyIndexInArray selects which facing flags are read.
                        InstancePolygon localInstancePolygon;

                        // When the holder is an instance, every element of ar_Polys must be an
                        // InstancePolygon, and a plain Polygon would throw InvalidCastException
                        // here. The wrapped polygon supplies the hidden flag and the vertex data.
                        if (lc_isInstance)
                        {
                            // The instance polygon is kept in its own local because the loop bound
                            // and the flag lookup below use its fields, not the wrapped polygon's.
                            localInstancePolygon = (InstancePolygon)ar_Polys[pl_Counter];
                            // The wrapped polygon's component supplies every vertex lookup on this
                            // path, while edge numbers come from instanceSourceComponent instead.
                            lc_polygon = localInstancePolygon.polygon;
                        }
                        else
                        {
                            // Needed for definite assignment. The later read sits under a separate
                            // if on lc_isInstance, and the compiler does not link that test to
                            // this one.
                            localInstancePolygon = null;
                            // For a plain holder the element itself is the polygon, and its
                            // polyIndexInArray indexes the flags, the vertex info and all three
                            // outputs alike.
                            lc_polygon = (Polygon)ar_Polys[pl_Counter];
                        }

                        // Hidden polygons are skipped entirely, so their polygon, vertex and edge
                        // entries keep their preset values.
                        if (lc_polygon.hidden == false)
                        {
                            // This repeats the lc_isInstance test from above. The two branches
                            // below differ in the loop bound, in whose polyIndexInArray picks the
                            // flags, and in which ar_PolyEdgeInfos array supplies the edge
                            // numbers.
                            if (lc_isInstance)
                            {
                                // Fan triangulation: a polygon of n vertices gives n-2 triangles,
                                // and triangle k uses vertex0, vertex k+1 and vertex k+2. A
                                // pentagon gives k = 0, 1, 2; fewer than three vertices gives no
                                // iterations and no writes. The bound comes from the instance's
                                // NumVertexs, while the vertex lookups below use the wrapped
                                // polygon's vertex info.
                                for (int pl_ExtrniControl = 0; pl_ExtrniControl < localInstancePolygon.NumVertexs - 2; pl_ExtrniControl++)
                                {
                                    //使用BasePolygonFrontFacingInfo结构体储存的多边形整体的FacingsMode
                                    bool lc_frontFacings;
                                    // The first two triangles keep their flag in inline fields;
                                    // triangle k from 2 up reads frontFacingsExtended[k-2], so
                                    // triangle 4 reads index 2. Flags are indexed by the instance
                                    // polygon's polyIndexInArray, while every write below uses the
                                    // wrapped polygon's polyIndexInArray.
                                    switch (pl_ExtrniControl)
                                    {
                                        // Triangle 0 reads an inline field, so a polygon of three
                                        // vertices never touches frontFacingsExtended.
                                        case 0:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacings0;
                                            break;
                                        // Triangle 1 exists only for four or more vertices. A
                                        // quad's two flags both sit in inline fields.
                                        case 1:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacings1;
                                            break;
                                        // For five or more vertices, frontFacingsExtended needs at
                                        // least NumVertexs-4 entries, because the last triangle
                                        // reads index NumVertexs-5. A pentagon's third triangle
                                        // reads index 0.
                                        default:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacingsExtended[pl_ExtrniControl - 2];
                                            break;
                                    }

                                    // Any one flagged triangle clears the whole polygon's entry.
                                    // Further flagged triangles of the same polygon write the same
                                    // false again.
                                    if (lc_frontFacings == true)
                                    {
                                        ar_PolygonCameraFacingInfos[lc_polygon.polyIndexInArray] = false;
                                        // The wrapped polygon's vertex count decides whether
                                        // triangle k is handled as the first, the last or a middle
                                        // triangle.
                                        int lc_NumVertexs = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX;


                                        //这个是绘制多边形的第一个三角形
                                        if (pl_ExtrniControl == 0)
                                        {
                                            // Triangle 0 clears vertex0 to vertex2 and edge0 and
                                            // edge1. Each later triangle k clears edge k+1, and
                                            // the last triangle also clears the final edge.
                                            int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                            // vertex1 and vertex2 are inline fields, so the first
                                            // triangle never reads vertexsExtended and works the
                                            // same for every polygon size.
                                            int lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                            int lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;

                                            // The hub vertex0 is cleared by every flagged triangle
                                            // of the fan. Its entry goes false whenever any
                                            // triangle of the polygon is flagged.
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                            // Middle triangles start at slot 2, and the last
                                            // triangle's slots are at least 2, so vertex1 is
                                            // cleared only here. Its entry follows triangle 0's
                                            // flag alone.
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                            // Slot 0 is cleared only by triangle 0. If triangle 0
                                            // is not flagged, edge0 keeps its preset value even
                                            // when later triangles are flagged.
                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                            // Slot 1 is likewise cleared only by triangle 0,
                                            // because middle triangles clear slot k+1 with k at
                                            // least 1.
                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                            // For a triangle, k = 0 is also the last triangle, but
                                            // this branch is tested first, so the last-triangle
                                            // branch never runs for it. edge2 therefore has to be
                                            // cleared here. For larger polygons edge2 is cleared
                                            // by the triangle that owns it.
                                            if (lc_NumVertexs == 3)
                                            {
                                                // For larger polygons slot 2 is cleared by triangle
                                                // 1 instead. That happens as a middle triangle for
                                                // five or more vertices, or for a quad as the last
                                                // triangle through slot numEdges-2.
                                                ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                            }
                                        }
                                        else
                                        {

                                            //这里是绘制多边形的最后一个三角形
                                            if (pl_ExtrniControl == lc_NumVertexs - 3)
                                            {
                                                // Last triangle, k = n-3. It is reached only for n
                                                // of 4 or more, since k = 0 is taken above. It
                                                // clears vertex0, vertex n-2 and vertex n-1, plus
                                                // the last two edge slots. Quad example: k = 1
                                                // clears vertex0, vertex2, vertex3, edge2 and edge3.
                                                int lc_PosVertexIndex0, lc_PosVertexIndex1, lc_PosVertexIndex2;
                                                // The hub vertex is read from the inline field here,
                                                // as it is in the first and middle triangle cases.
                                                lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // Vertex slots 0 to 3 are inline fields; slot i from
                                                // 4 up lives at vertexsExtended[i-4]. Hexagon
                                                // example: slot n-2 = 4 reads vertexsExtended[0].
                                                switch (lc_NumVertexs - 2)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    // For a quad, n-2 = 2, so vertex n-2 comes from the
                                                    // inline vertex2.
                                                    case 2:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // For a pentagon, n-2 = 3, so vertex n-2 is the
                                                    // inline vertex3.
                                                    case 3:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // From six vertices up, slot n-2 moves into
                                                    // vertexsExtended. A heptagon with n = 7 reads
                                                    // vertexsExtended[1].
                                                    default:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 2 - 4];
                                                        break;
                                                }
                                                // Slot n-1 is the polygon's last vertex: vertex3 for
                                                // a quad, vertexsExtended[0] for a pentagon,
                                                // vertexsExtended[1] for a hexagon.
                                                switch (lc_NumVertexs - 1)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    case 3:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // This read takes index n-5, the last element
                                                    // vertexsExtended needs, so a polygon of five or
                                                    // more vertices needs n-4 extended entries.
                                                    default:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 1 - 4];
                                                        break;
                                                }

                                                // Slot n-2 is also the far vertex of the triangle
                                                // just before this one, so that shared vertex goes
                                                // false if either neighbour is flagged.
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                // Edge slots here come from numEdges_XXX in the edge
                                                // info, not from lc_NumVertexs. The two counts have
                                                // to match for these to be the edges of this last
                                                // triangle. In this branch the edge info is read
                                                // from instanceSourceComponent.
                                                switch (instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // A pentagon has five edges, so slot 3 here is the
                                                    // inline edge3.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    default:
                                                        // Edge slots from 4 up live at
                                                        // edgesExtended[slot-4]. With 7 edges, slot 5 reads
                                                        // edgesExtended[1].
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                        break;
                                                }
                                                // Slot numEdges-1 is the final edge, the one the
                                                // last triangle shares with vertex0: edge3 for a
                                                // quad.
                                                switch (instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // With numEdges_XXX = 4 the closing slot is the
                                                    // inline edge3. With five or more edges it moves
                                                    // into edgesExtended.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    // A pentagon reads edgesExtended[0] here and a
                                                    // hexagon edgesExtended[1]. edgesExtended therefore
                                                    // needs numEdges_XXX-4 entries.
                                                    default:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                // Middle triangle k clears vertex0, vertex k+1 and
                                                // vertex k+2, but only one edge, slot k+1. Pentagon
                                                // example: k = 1 clears vertex0, vertex2, vertex3
                                                // and edge2. The fan's inner diagonals have no edge
                                                // entry and are never looked up.
                                                int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // Declared without an initializer. Each path of the
                                                // switch below assigns it, which the compiler checks
                                                // before the writes use it.
                                                int lc_PosVertexIndex1;
                                                // Here k is at least 1, so slot k+1 is at least 2; k
                                                // = 4 reads vertexsExtended[1].
                                                switch (pl_ExtrniControl + 1)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // k = 2 reads vertex3, as for triangle 2 of a
                                                    // hexagon.
                                                    case 3:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // The offset is k-3, so k = 3 reads
                                                    // vertexsExtended[0]. A middle triangle with k = 3
                                                    // needs at least seven vertices.
                                                    default:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 1 - 4];
                                                        break;
                                                }


                                                // Slot k+2 is the next triangle's slot k+1, so
                                                // consecutive triangles share this vertex, and it
                                                // goes false if either of them is flagged.
                                                int lc_PosVertexIndex2;
                                                // For a middle triangle k is at most n-4, so slot
                                                // k+2 never passes n-2. The last vertex is reached
                                                // only through the branch above.
                                                switch (pl_ExtrniControl + 2)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // k = 1 reads vertex3. In a pentagon this is the
                                                    // vertex where the last triangle, vertex0, vertex3,
                                                    // vertex4, begins.
                                                    case 3:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // The offset is k-2, so k = 2 reads
                                                    // vertexsExtended[0]. A hexagon's second middle
                                                    // triangle already reaches the extended slots.
                                                    default:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 2 - 4];
                                                        break;
                                                }
                                                // Nothing in the pass reads the output arrays, so
                                                // the order of these three writes and the edge write
                                                // below does not change the result.
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;


                                                //从边的信息的结构体中读取边的编号,然后将存储在ar_EdgeCameraFacingInfos[EdgeIndex]中的可见性信息设置为不可见
                                                switch (pl_ExtrniControl + 1)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // k = 2 clears edge3, the outer edge of a hexagon's
                                                    // second middle triangle.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    // Same k-3 offset as the vertex slot above. k = 3
                                                    // clears edgesExtended[0], which only happens as a
                                                    // middle triangle in polygons of seven or more
                                                    // vertices.
                                                    default:
                                                        ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[pl_ExtrniControl + 1 - 4]] = false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Non-instance branch. The loop bound, the facing flags and every
                                // write all use the polygon's own polyIndexInArray.
                                for (int pl_ExtrniControl = 0; pl_ExtrniControl < lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX - 2; pl_ExtrniControl++)
                                {
                                    //使用BasePolygonFrontFacingInfo结构体储存的多边形整体的FacingsMode
                                    bool lc_frontFacings;
                                    // Same flag layout as the instance branch: two inline fields,
                                    // then frontFacingsExtended[k-2].
                                    switch (pl_ExtrniControl)
                                    {
                                        // Indexed by the polygon's own polyIndexInArray, the same
                                        // index used for the polygon write, so the flag and the
                                        // output refer to one polygon.
                                        case 0:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacings0;
                                            break;
                                        // Quads and larger polygons read this second inline flag.
                                        case 1:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacings1;
                                            break;
                                        // k = 2 reads index 0. A polygon of n vertices needs n-4
                                        // extended flags here.
                                        default:
                                            lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacingsExtended[pl_ExtrniControl - 2];
                                            break;
                                    }

                                    // One flagged triangle is enough to clear the polygon's entry.
                                    if (lc_frontFacings == true)
                                    {
                                        ar_PolygonCameraFacingInfos[lc_polygon.polyIndexInArray] = false;
                                        // This reads the same field as the loop bound, so on the
                                        // final iteration k = n-3, and for four or more vertices
                                        // that iteration always takes the last-triangle branch.
                                        int lc_NumVertexs = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX;

                                        //这个是绘制多边形的第一个三角形
                                        if (pl_ExtrniControl == 0)
                                        {
                                            // Same first-triangle rule as the instance branch.
                                            // Edges come from this component's own
                                            // ar_PolyEdgeInfos rather than
                                            // instanceSourceComponent.
                                            int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                            // Inline reads only, so a triangle polygon with no
                                            // extended vertex storage works here.
                                            int lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                            int lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;

                                            // Together with the edge writes below, a flagged
                                            // triangle polygon has all three of its vertex entries
                                            // and all three edge slots cleared by this one branch.
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                            ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                            // Edge numbers come from this component's
                                            // ar_PolyEdgeInfos, indexed by the same
                                            // polyIndexInArray used for lc_polygon.component's
                                            // vertex info.
                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                            // A triangle never reaches the last-triangle branch,
                                            // so its closing edge2 is cleared here.
                                            if (lc_NumVertexs == 3)
                                            {
                                                // This fills in the third edge slot for a triangle
                                                // polygon whose single fan triangle is flagged.
                                                ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                            }
                                        }
                                        else
                                        {

                                            //这里是绘制多边形的最后一个三角形
                                            if (pl_ExtrniControl == lc_NumVertexs - 3)
                                            {
                                                // Last triangle: vertex0, vertex n-2, vertex n-1,
                                                // and the last two edge slots taken from
                                                // numEdges_XXX. Quad example: vertex0, vertex2,
                                                // vertex3, edge2, edge3.
                                                int lc_PosVertexIndex0, lc_PosVertexIndex1, lc_PosVertexIndex2;
                                                // The hub vertex is shared by every triangle of the
                                                // fan and read inline every time.
                                                lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // This picks vertex n-2, the second-to-last vertex
                                                // of the polygon.
                                                switch (lc_NumVertexs - 2)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    // Quad: n-2 = 2, so this reads vertex2.
                                                    case 2:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // Pentagon: n-2 = 3, so this reads vertex3.
                                                    case 3:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // Hexagon and up: n = 6 gives vertexsExtended[0].
                                                    default:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 2 - 4];
                                                        break;
                                                }
                                                // This picks vertex n-1. Middle triangles reach at
                                                // most slot n-2, so the final vertex is touched only
                                                // by the last triangle.
                                                switch (lc_NumVertexs - 1)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // Quad: the final vertex is vertex3.
                                                    case 3:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // Five or more vertices: index n-5, so
                                                    // vertexsExtended needs n-4 entries.
                                                    default:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 1 - 4];
                                                        break;
                                                }

                                                // vertex0 and vertex n-2 may already have been
                                                // cleared by earlier triangles. Storing the same
                                                // false again changes nothing.
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                // As in the instance branch, these slots depend on
                                                // numEdges_XXX agreeing with the vertex count.
                                                switch (ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    // With numEdges_XXX = 4 this slot is edge2, the edge
                                                    // the quad's last triangle shares with its outer
                                                    // boundary before the closing edge.
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // Five edges give slot 3, the inline edge3.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    // Six or more edges: slot numEdges-2 becomes
                                                    // edgesExtended[numEdges-6], which is index 0 for a
                                                    // hexagon.
                                                    default:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                        break;
                                                }
                                                // When numEdges_XXX equals the vertex count, slot
                                                // numEdges-1 is cleared only by this branch for four
                                                // or more vertices, so its entry follows the last
                                                // triangle's flag alone.
                                                switch (ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // Four edges: the closing slot is edge3.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    // Five edges read edgesExtended[0] and six read
                                                    // edgesExtended[1]. The read takes the last entry
                                                    // edgesExtended needs.
                                                    default:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                // Middle triangle k: vertex0, vertex k+1, vertex k+2
                                                // and edge slot k+1 only.
                                                int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // Assigned on every path of the switch below before
                                                // the writes use it.
                                                int lc_PosVertexIndex1;
                                                // Slot k+1 is the previous triangle's slot k+2, so
                                                // this shared vertex goes false if either of those
                                                // triangles is flagged.
                                                switch (pl_ExtrniControl + 1)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        // k = 1 gives slot 2, the inline vertex2.
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    case 3:
                                                        // k = 2 gives slot 3, the inline vertex3.
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    default:
                                                        // From k = 3 on, this reads vertexsExtended[k-3].
                                                        lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 1 - 4];
                                                        break;
                                                }


                                                // Slot k+2 is what the next triangle reads as its
                                                // slot k+1.
                                                int lc_PosVertexIndex2;
                                                switch (pl_ExtrniControl + 2)
                                                {
                                                    case 0:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                        break;
                                                    case 1:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                        break;
                                                    case 2:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                        break;
                                                    // k = 1 gives slot 3, the inline vertex3.
                                                    case 3:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                        break;
                                                    // From k = 2 on, this reads vertexsExtended[k-2].
                                                    default:
                                                        lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 2 - 4];
                                                        break;
                                                }
                                                // These writes go only to the selected target's
                                                // vertex array. The other three targets' arrays are
                                                // not touched in this pass.
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;


                                                //从边的信息的结构体中读取边的编号,然后将存储在ar_EdgeCameraFacingInfos[EdgeIndex]中的可见性信息设置为不可见
                                                switch (pl_ExtrniControl + 1)
                                                {
                                                    case 0:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                        break;
                                                    case 1:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                        break;
                                                    // k = 1 clears edge2.
                                                    case 2:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                        break;
                                                    // k = 2 clears edge3.
                                                    case 3:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                        break;
                                                    // From k = 3 on, this clears edgesExtended[k-3], so
                                                    // edgesExtended must reach every middle triangle's
                                                    // slot.
                                                    default:
                                                        ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[pl_ExtrniControl + 1 - 4]] = false;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Partitioner.Create splits [0, ar_Polys.Length) into contiguous chunks of
                    // (inclusive start, exclusive end). Each worker walks one chunk in order, so
                    // every polygon is visited once. The worker cap is ProcessorCount minus 2
                    // above four cores and minus 1 otherwise, never below 1: 8 cores give 6, 4
                    // give 3, 2 give 1, and 1 gives 1.
                    System.Collections.Concurrent.OrderablePartitioner<Tuple<int, int>> rangePartitioner = System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length);

                    // 并行管理选项
                    System.Threading.Tasks.ParallelOptions lc_parallelOptions = new System.Threading.Tasks.ParallelOptions
                    {
                        MaxDegreeOfParallelism = System.Math.Max(1, System.Environment.ProcessorCount - (System.Environment.ProcessorCount > 4 ? 2 : 1))
                    };

                    //并行操作
                    System.Threading.Tasks.Parallel.ForEach(rangePartitioner, lc_parallelOptions, (range, loopState) =>
                    {
                        // Polygons sharing a vertex or edge can clear the same entry from
                        // different workers. Every write stores false, so the final contents do
                        // not depend on which worker gets there first. A write of true, or a read
                        // before a write, would make the result depend on thread timing.
                        for (int pl_Counter = range.Item1; pl_Counter < range.Item2; pl_Counter++)
                        {
                            // break ends only this worker's chunk. Every other chunk stops at its
                            // own next check, so an interrupted pass leaves some polygons
                            // processed and others at their earlier values.
                            if (modelDesigner.updateScrDataRequired)
                            {
                                //UpdateScreenData
                                break;
                            }

                            // Declared inside the lambda, so each worker has its own copy. Only
                            // the output arrays and the inputs read here are shared between
                            // threads.
                            Polygon lc_polygon;

                            // This is also a per-worker local, and it is assigned on both paths
                            // below just as in the sequential loop.
                            InstancePolygon localInstancePolygon;

                            // Same cast rule as the sequential path: with the instance flag set,
                            // every element must be an InstancePolygon.
                            if (lc_isInstance)
                            {
                                // lc_isInstance was read once before Parallel.ForEach and is
                                // captured by the lambda, so every worker takes the same branch
                                // for the whole pass.
                                localInstancePolygon = (InstancePolygon)ar_Polys[pl_Counter];
                                // The wrapped polygon supplies vertex info through its component,
                                // exactly as on the sequential path.
                                lc_polygon = localInstancePolygon.polygon;
                            }
                            else
                            {
                                // Assigned only for definite assignment and not read on this path.
                                localInstancePolygon = null;
                                // Plain holder: the element is the polygon itself.
                                lc_polygon = (Polygon)ar_Polys[pl_Counter];
                            }


                            // Hidden polygons contribute no writes.
                            if (lc_polygon.hidden == false)
                            {
                                // Because the captured flag is fixed for the pass, all chunks run
                                // the same branch, and no chunk mixes instance and plain handling.
                                if (lc_isInstance)
                                {
                                    // n-2 fan triangles, bounded by the instance's NumVertexs;
                                    // fewer than three vertices means no iterations.
                                    for (int pl_ExtrniControl = 0; pl_ExtrniControl < localInstancePolygon.NumVertexs - 2; pl_ExtrniControl++)
                                    {
                                        //使用BasePolygonFrontFacingInfo结构体储存的多边形整体的FacingsMode
                                        bool lc_frontFacings;
                                        // Flags are read by the instance polygon's index: inline
                                        // for triangles 0 and 1, frontFacingsExtended[k-2] after
                                        // that.
                                        switch (pl_ExtrniControl)
                                        {
                                            // The lambda captures the flag array chosen before the
                                            // loop, so all workers read the same target's flags.
                                            case 0:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacings0;
                                                break;
                                            // The second inline flag is used by quads and larger
                                            // polygons.
                                            case 1:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacings1;
                                                break;
                                            // The offset is k-2, so a hexagon's triangle 3 reads
                                            // index 1.
                                            default:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[localInstancePolygon.polyIndexInArray].frontFacingsExtended[pl_ExtrniControl - 2];
                                                break;
                                        }

                                        // The polygon entry is written by the wrapped polygon's
                                        // index, which is the same index the sequential instance
                                        // branch writes.
                                        if (lc_frontFacings == true)
                                        {
                                            // Reads and writes of a bool array element are atomic
                                            // in .NET, so concurrent stores of false to one entry
                                            // cannot leave a torn value.
                                            ar_PolygonCameraFacingInfos[lc_polygon.polyIndexInArray] = false;
                                            // The vertex count from the wrapped polygon picks the
                                            // first, last or middle handling.
                                            int lc_NumVertexs = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX;


                                            //这个是绘制多边形的第一个三角形
                                            if (pl_ExtrniControl == 0)
                                            {
                                                // Triangle 0 clears vertex0 to vertex2 and edge0 and
                                                // edge1, with edge info from
                                                // instanceSourceComponent.
                                                int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // Inline vertex1 and vertex2, so triangle 0 needs no
                                                // extended read.
                                                int lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                int lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;

                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                // Edge numbers here come from
                                                // instanceSourceComponent, indexed by the wrapped
                                                // polygon's polyIndexInArray. This is the same
                                                // pairing as the sequential instance branch.
                                                ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                // Only a triangle clears edge2 here, because for n =
                                                // 3 this is also the last triangle and the
                                                // last-triangle branch is never reached.
                                                if (lc_NumVertexs == 3)
                                                {
                                                    // The closing edge slot of a triangle polygon.
                                                    ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                }
                                            }
                                            else
                                            {
                                                //这里是绘制多边形的最后一个三角形
                                                if (pl_ExtrniControl == lc_NumVertexs - 3)
                                                {
                                                    // Last triangle, n of 4 or more: vertex0, vertex
                                                    // n-2, vertex n-1 and edge slots numEdges-2 and
                                                    // numEdges-1. Pentagon example: vertex0, vertex3,
                                                    // vertex4, edge3, edge4.
                                                    int lc_PosVertexIndex0, lc_PosVertexIndex1, lc_PosVertexIndex2;
                                                    // The hub vertex is read inline, as in every
                                                    // triangle of the fan.
                                                    lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                    // Slots from 4 up read vertexsExtended[slot-4].
                                                    switch (lc_NumVertexs - 2)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        // Quad: vertex2.
                                                        case 2:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        // Pentagon: vertex3.
                                                        case 3:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        // From six vertices: vertexsExtended[n-6].
                                                        default:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 2 - 4];
                                                            break;
                                                    }
                                                    // Final vertex n-1, which only the last triangle
                                                    // reaches.
                                                    switch (lc_NumVertexs - 1)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        // Quad: vertex3.
                                                        case 3:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        // Five vertices up: vertexsExtended[n-5].
                                                        default:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 1 - 4];
                                                            break;
                                                    }

                                                    // The pass never reads the output arrays, so doing
                                                    // these vertex writes before or after the edge
                                                    // writes gives the same final arrays.
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                    // The edge slots follow numEdges_XXX of
                                                    // instanceSourceComponent's edge info, not
                                                    // lc_NumVertexs.
                                                    switch (instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        // Four edges: slot 2, edge2.
                                                        case 2:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        // Five edges: slot 3, edge3.
                                                        case 3:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        // Six or more edges: edgesExtended[numEdges-6].
                                                        default:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                            break;
                                                    }
                                                    // Closing slot numEdges-1. For four or more vertices
                                                    // it is reached only through this branch.
                                                    switch (instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        case 2:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        // Four edges: edge3.
                                                        case 3:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        // Five or more edges: edgesExtended[numEdges-5].
                                                        default:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Middle triangle k clears vertex0, vertex k+1,
                                                    // vertex k+2 and edge slot k+1, taken from
                                                    // instanceSourceComponent's edge info.
                                                    int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                    // Assigned on each path of the switch below.
                                                    int lc_PosVertexIndex1;
                                                    // Slot k+1 is vertex2 for k = 1, vertex3 for k = 2,
                                                    // and vertexsExtended[k-3] after that.
                                                    switch (pl_ExtrniControl + 1)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 1 - 4];
                                                            break;
                                                    }


                                                    // Slot k+2 is vertex3 for k = 1 and
                                                    // vertexsExtended[k-2] for k of 2 or more.
                                                    int lc_PosVertexIndex2;
                                                    switch (pl_ExtrniControl + 2)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 2 - 4];
                                                            break;
                                                    }
                                                    // A vertex shared by two consecutive triangles may
                                                    // be cleared by both of them, and the repeated false
                                                    // is harmless.
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;


                                                    //从边的信息的结构体中读取边的编号,然后将存储在ar_EdgeCameraFacingInfos[EdgeIndex]中的可见性信息设置为不可见
                                                    switch (pl_ExtrniControl + 1)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        // k = 1 clears edge2.
                                                        case 2:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        // k = 2 clears edge3.
                                                        case 3:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        // From k = 3 on, this clears edgesExtended[k-3].
                                                        default:
                                                            ar_EdgeCameraFacingInfos[instanceSourceComponent.ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[pl_ExtrniControl + 1 - 4]] = false;
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Parallel non-instance branch. All lookups use the polygon's
                                    // own index and this component's ar_PolyEdgeInfos.
                                    for (int pl_ExtrniControl = 0; pl_ExtrniControl < lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX - 2; pl_ExtrniControl++)
                                    {
                                        //使用BasePolygonFrontFacingInfo结构体储存的多边形整体的FacingsMode
                                        bool lc_frontFacings;
                                        // Triangle k reads frontFacings0 or frontFacings1, then
                                        // frontFacingsExtended[k-2]; triangle 3 reads index 1.
                                        switch (pl_ExtrniControl)
                                        {
                                            // Flags are indexed by the polygon's own index, with
                                            // no instance indirection.
                                            case 0:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacings0;
                                                break;
                                            case 1:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacings1;
                                                break;
                                            // k = 2 reads index 0. A polygon of n vertices needs
                                            // n-4 extended flags.
                                            default:
                                                lc_frontFacings = lc_ar_BasePolygonFrontFacingInfos[lc_polygon.polyIndexInArray].frontFacingsExtended[pl_ExtrniControl - 2];
                                                break;
                                        }

                                        // Several flagged triangles of one polygon all write the
                                        // same false to its entry.
                                        if (lc_frontFacings == true)
                                        {
                                            // Written only for flagged triangles. A polygon with
                                            // no flagged triangle keeps whatever
                                            // PresetElementCameraFacingStatus left in this entry.
                                            ar_PolygonCameraFacingInfos[lc_polygon.polyIndexInArray] = false;
                                            // This reads the same field as the loop bound, so the
                                            // final iteration has k = n-3 and takes the
                                            // last-triangle branch once n is 4 or more.
                                            int lc_NumVertexs = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].numVertexs_XXX;

                                            //这个是绘制多边形的第一个三角形
                                            if (pl_ExtrniControl == 0)
                                            {
                                                // First triangle: vertex0 to vertex2, edge0 and
                                                // edge1.
                                                int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                // Inline slots only, valid for every polygon size.
                                                int lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                int lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;

                                                // vertex1 belongs to triangle 0 alone, so its entry
                                                // follows that one flag.
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                // Edge numbers come from this component's
                                                // ar_PolyEdgeInfos, not instanceSourceComponent.
                                                ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                // edge2 is cleared here only for a triangle, whose
                                                // single fan triangle never reaches the
                                                // last-triangle branch.
                                                if (lc_NumVertexs == 3)
                                                {
                                                    // The third edge slot, set only when the polygon is
                                                    // a triangle.
                                                    ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                }
                                            }
                                            else
                                            {

                                                //这里是绘制多边形的最后一个三角形
                                                if (pl_ExtrniControl == lc_NumVertexs - 3)
                                                {
                                                    // Last triangle, k = n-3: vertex0, vertex n-2,
                                                    // vertex n-1 and the two final edge slots. Hexagon
                                                    // example: k = 3 clears vertex0, vertexsExtended[0],
                                                    // vertexsExtended[1], and edges 4 and 5, which are
                                                    // edgesExtended[0] and edgesExtended[1].
                                                    int lc_PosVertexIndex0, lc_PosVertexIndex1, lc_PosVertexIndex2;
                                                    lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                    // Slot n-2: vertex2 for a quad, vertex3 for a
                                                    // pentagon, vertexsExtended[n-6] from six vertices.
                                                    switch (lc_NumVertexs - 2)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 2 - 4];
                                                            break;
                                                    }
                                                    // Slot n-1: vertex3 for a quad, vertexsExtended[n-5]
                                                    // from five vertices.
                                                    switch (lc_NumVertexs - 1)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[lc_NumVertexs - 1 - 4];
                                                            break;
                                                    }

                                                    // These repeat vertex0 and possibly vertex n-2 from
                                                    // earlier triangles. Each store is false, so the
                                                    // result is the same.
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;
                                                    // The edge slots come from numEdges_XXX rather than
                                                    // the vertex count, so both counts must agree.
                                                    switch (ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        case 2:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        case 3:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        default:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                            break;
                                                    }
                                                    // Slot numEdges-1: edge3 with four edges,
                                                    // edgesExtended[numEdges-5] from five.
                                                    switch (ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        case 2:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        case 3:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        default:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Middle triangle k: vertex0, vertex k+1, vertex k+2
                                                    // and the single outer edge at slot k+1. Hexagon
                                                    // example: k = 2 clears vertex0, vertex3,
                                                    // vertexsExtended[0] and edge3.
                                                    int lc_PosVertexIndex0 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                    // Assigned on every switch path below.
                                                    int lc_PosVertexIndex1;
                                                    // Slot k+1, shared with the previous triangle's far
                                                    // vertex.
                                                    switch (pl_ExtrniControl + 1)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            // From k = 3 on, this reads vertexsExtended[k-3].
                                                            lc_PosVertexIndex1 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 1 - 4];
                                                            break;
                                                    }


                                                    // Slot k+2, shared with the next triangle's near
                                                    // vertex.
                                                    int lc_PosVertexIndex2;
                                                    switch (pl_ExtrniControl + 2)
                                                    {
                                                        case 0:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            // From k = 2 on, this reads vertexsExtended[k-2].
                                                            lc_PosVertexIndex2 = lc_polygon.component.ar_PolyVertexInfos[lc_polygon.polyIndexInArray].vertexsExtended[pl_ExtrniControl + 2 - 4];
                                                            break;
                                                    }
                                                    // Only the selected target's vertex array receives
                                                    // these writes.
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex0] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex1] = false;
                                                    ar_VertexCameraFacingInfos[lc_PosVertexIndex2] = false;


                                                    //从边的信息的结构体中读取边的编号,然后将存储在ar_EdgeCameraFacingInfos[EdgeIndex]中的可见性信息设置为不可见
                                                    switch (pl_ExtrniControl + 1)
                                                    {
                                                        case 0:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge0] = false;
                                                            break;
                                                        case 1:
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge1] = false;
                                                            break;
                                                        case 2:
                                                            // k = 1 clears edge2.
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge2] = false;
                                                            break;
                                                        case 3:
                                                            // k = 2 clears edge3.
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edge3] = false;
                                                            break;
                                                        default:
                                                            // From k = 3 on, this clears edgesExtended[k-3].
                                                            // This is the last write of the parallel
                                                            // non-instance branch, and a chunk's loop continues
                                                            // with the next polygon after it.
                                                            ar_EdgeCameraFacingInfos[ar_PolyEdgeInfos[lc_polygon.polyIndexInArray].edgesExtended[pl_ExtrniControl + 1 - 4]] = false;
                                                            break;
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
        }
    }
}
