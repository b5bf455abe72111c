/*
 * Fills hard-edge normals into the mesh vertex buffers that a MeshUpdateLoader is updating for its
 * component, and recomputes smooth-group normals for a range of vertices. For one vertex in one
 * smooth group, each UpdateNormalTriangleBaseHardEdgeStyle overload walks the group's polygons and
 * finds every triangle that touches the vertex, either from the polygon's stored triFaces or from
 * a fan around vertexOffset. It hands that triangle's face normal, together with the group's
 * normal, to UpdateNormals, which writes whichever vertex format the mesh holds. The ref count
 * argument numbers the mesh vertex copies of the vertex across calls, so the order in which
 * polygons and triangles are visited decides which copy receives which face normal.
 * ComputeVertexNormals reads startPosition, endPosition and one of two vertex lists held by the
 * loader, and runs ComputeVertexSmoothGroupNormal for each listed vertex, either serially or in
 * parallel blocks.
 */
using SlimDX.Direct3D9;
using SlimDX;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor
{
    public partial class BaseComponent
    {
        partial class MeshUpdateLoader
        {
            /// <summary>
            /// Writes hard-edge normals for one vertex within one smooth group. Each triangle of
            /// the group's polygons that touches the vertex gets its own face normal in the next
            /// mesh vertex copy of the vertex, and the group's smoothed normal goes to the
            /// secondary buffer. The polygons come from vsg; vasg only selects which smooth-group
            /// normal is used.
            /// </summary>
            private void UpdateNormalTriangleBaseHardEdgeStyle(
                ref VertexSmoothGroup vsg, ref VertexAttachingSmoothGroup vasg, int vertex,
                ref int count)
            {
                // The smoothed normal of the selected smooth group. It is written to the secondary
                // buffer next to every face normal below.
                Vector3 vertexNormal;

                // Group 0 is stored inline, and group n (n >= 1) is at smoothGroupsExtended[n -
                // 1].
                if (vasg.vertexSmoothGroup == 0)
                {
                    // Vector3 is a struct, so this takes a copy of the stored group normal, and
                    // every face written below pairs with this one value. vertex must be a valid
                    // index into ar_VertexSmoothGroupInfos.
                    vertexNormal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                }
                else
                {
                    // Example: vertexSmoothGroup = 2 reads smoothGroupsExtended[1]. Whenever the
                    // group number is above 0, the array must be non-null and long enough, or this
                    // line throws.
                    vertexNormal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[
                        vasg.vertexSmoothGroup - 1].normal;
                }

                // Polygons 0-7 of the group are inline fields and the rest are in polysExtended[p0
                // - 8]. When numPolys exceeds 8, polysExtended must hold at least numPolys - 8
                // entries.
                for (int p0 = 0; p0 < vsg.numPolys; p0++)
                {
                    // poly is an index into component.ar_PolyVertexInfos and must be within that
                    // array for every loop position below numPolys.
                    int poly;
                    // The first eight polygons of a smooth group sit in fixed fields, so small
                    // groups need no array. This switch maps the loop position to the field that
                    // holds that polygon.
                    switch (p0)
                    {
                        case 0:
                            // poly0 to poly7 are read only while p0 is below numPolys, so fields
                            // past the count are never consulted, whatever they hold.
                            poly = vsg.poly0;
                            break;
                        case 1:
                            poly = vsg.poly1;
                            break;
                        case 2:
                            poly = vsg.poly2;
                            break;
                        case 3:
                            poly = vsg.poly3;
                            break;
                        case 4:
                            poly = vsg.poly4;
                            break;
                        case 5:
                            poly = vsg.poly5;
                            break;
                        case 6:
                            poly = vsg.poly6;
                            break;
                        case 7:
                            poly = vsg.poly7;
                            break;
                        default:
                            // Example: p0 = 8 reads polysExtended[0] and p0 = 11 reads
                            // polysExtended[3]. A group of 12 polygons therefore needs four
                            // extended entries.
                            poly = vsg.polysExtended[p0 - 8];
                            break;
                    }

                    // A polygon with explicit triangles (triFaces) is handled per stored triangle.
                    // Without them it is treated as a fan around the corner at vertexOffset.
                    if (component.ar_PolyVertexInfos[poly].triFaces != null)
                    {
                        // Every stored triangle of the polygon is tested. A polygon with no
                        // triangle containing the vertex adds no normal and takes no slot, so
                        // count is left unchanged.
                        for (int tf = 0; tf < component.ar_PolyVertexInfos[poly].triFaces.Length; tf++)
                        {
                            // tv0, tv1 and tv2 become component vertex indices, the same kind of
                            // value as vertex, so the containment test below compares like with
                            // like.
                            int tv0, tv1, tv2;

                            // pt0, pt1 and pt2 are local corner numbers. 0-3 map to
                            // vertex0..vertex3, and 4 and up map to vertexsExtended[pt - 4].
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt0)
                            {
                                case 0:
                                    // Local corner 0 maps to the polygon's first stored vertex.
                                    // The fan branch's corner search further down uses the same
                                    // corner mapping.
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    // Example: pt0 = 6 reads vertexsExtended[2], the polygon's
                                    // seventh corner. pt0 must stay below the polygon's corner
                                    // count for this read to stay in range.
                                    tv0 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt0 - 4];
                                    break;
                            }

                            // Second corner of the stored triangle, decoded with the same rule as
                            // the first: 0-3 are inline and 4 and up are extended.
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt1)
                            {
                                case 0:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt1 - 4];
                                    break;
                            }

                            // Third corner, decoded with the same rule. All three corners are
                            // decoded before the test because the vertex can sit at any of the
                            // three positions.
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt2)
                            {
                                case 0:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt2 - 4];
                                    break;
                            }

                            // Only triangles that use this vertex produce a normal, and each one
                            // consumes exactly one slot.
                            if (tv0 == vertex || tv1 == vertex || tv2 == vertex)
                            {
                                // tf is passed as the face index, so for polygons with triFaces
                                // the face numbers follow triFaces order.
                                Vector3 faceNormal = BasePolygon.ComputeFaceNormal(component, poly, tf);

                                // count is the running slot number for this vertex. It is shared
                                // with the caller through ref, so later calls continue the
                                // numbering. The n-th face met here writes into the n-th mesh
                                // vertex copy of the vertex, which makes the visiting order of
                                // polygons and triangles part of the result. Slots 0-7 are inline
                                // meshVerticesIndex fields, and later slots come from
                                // meshVerticesIndicesExtended[count - 8].
                                switch (count)
                                {
                                    // Slot 0 receives the first face normal recorded for this
                                    // vertex, counted across all calls that share count, and it
                                    // goes to the mesh vertex in meshVerticesIndex0.
                                    case 0:
                                        // UpdateNormals puts faceNormal into the primary buffer
                                        // entry and vertexNormal into the matching secondary
                                        // entry. One mesh vertex therefore carries both the flat
                                        // normal and the smoothed normal.
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    // Slots 1 to 7 follow the same pattern, each reading the next
                                    // inline meshVerticesIndex field of the same vertex.
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        // A missing extended array, or a slot past its end, writes
                                        // nothing for this face. count is still advanced below, so
                                        // any later faces are skipped as well.
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            // Example: count = 10 reads
                                            // meshVerticesIndicesExtended[2]. The check above
                                            // allows this only when the array has at least three
                                            // entries.
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                // Advanced once per face, inside the containment test, so count
                                // equals the number of faces met so far for this vertex, including
                                // the value passed in.
                                count += 1;
                            }
                        }
                    }
                    else
                    {
                        // -1 is the value before the corner search. The rotation and the branch
                        // choice below assume the search replaces it, which means the vertex is
                        // expected to be a corner of this polygon.
                        int vo = -1;

                        // pvc is the polygon's corner count. Its fan has pvc - 2 triangles,
                        // numbered 0 to pvc - 3.
                        int pvc = component.ar_PolyVertexInfos[poly].numVertexs_XXX;

                        // Finds the local corner position of the vertex; corners 0-3 are inline
                        // and corners from 4 on are in vertexsExtended.
                        for (int pN0 = 0; pN0 < pvc; pN0++)
                        {
                            // v receives the component vertex index stored at local corner pN0.
                            int v;

                            // Corners are walked in stored order starting from 0, so vo ends up as
                            // the lowest corner position that holds the vertex.
                            switch (pN0)
                            {
                                case 0:
                                    v = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    v = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    v = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    v = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    // Example: pN0 = 5 reads vertexsExtended[1]. For a pentagon,
                                    // only vertexsExtended[0] is ever read.
                                    v = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        pN0 - 4];
                                    break;
                            }

                            // A match stops the search, so only the first corner equal to vertex
                            // is used for this polygon.
                            if (v == vertex)
                            {
                                vo = pN0;
                                break;
                            }
                        }

                        // Rotates the found corner so that the corner at vertexOffset becomes
                        // position 0, the corner all fan triangles share. C# % keeps the sign of
                        // the dividend, so pvc is added first to keep the result in 0..pvc-1 while
                        // vertexOffset lies in 0..pvc-1. Example: pvc = 5, vertex at corner 1 and
                        // vertexOffset = 3 give (5 + 1 - 3) % 5 = 3.
                        vo = (pvc + vo - component.ar_PolyVertexInfos[poly].vertexOffset) % pvc;

                        // The branches below treat fan triangle i as rotated corners 0, i + 1 and
                        // i + 2. Face indices passed to ComputeFaceNormal are counted in this
                        // rotated frame.
                        if (vo == 0)
                        {
                            // The shared corner lies on every fan triangle, so it writes pvc - 2
                            // normals and uses pvc - 2 slots. A quad gives 2 and a pentagon gives
                            // 3.
                            for (int p0N0 = 0; p0N0 < pvc - 2; p0N0++)
                            {
                                // Face indices run from 0 to pvc - 3 in fan order, so slot numbers
                                // rise with the triangle number. Example: for a quad with the
                                // vertex at the shared corner, triangle 0 fills one slot and
                                // triangle 1 fills the next.
                                Vector3 faceNormal = ComputeFaceNormal(component, poly, p0N0);

                                // Same slot table as in the triFaces branch. The slot is chosen by
                                // the running count, not by the triangle number.
                                switch (count)
                                {
                                    case 0:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            // Example: count = 8 is the first extended slot and
                                            // reads meshVerticesIndicesExtended[0].
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                // One slot per fan triangle, so after this loop count has grown by
                                // pvc - 2.
                                count += 1;
                            }
                        }
                        else if (vo == 1 ||
                            vo == pvc - 1)
                        {
                            // Declared without a value. Exactly one of the two branches below
                            // assigns it before the slot switch reads it.
                            Vector3 faceNormal;
                            // Corner 1 lies only on triangle 0, and the last corner lies only on
                            // the final triangle, pvc - 3. For a triangle (pvc = 3), corner 2
                            // matches pvc - 1 and maps to triangle 0. The two-triangle branch
                            // below is only reached from pvc = 4 on.
                            if (vo == 1)
                            {
                                // Fan triangle 0 spans rotated corners 0, 1 and 2, and corner 1
                                // appears on no other triangle.
                                faceNormal = ComputeFaceNormal(component, poly, 0);
                            }
                            else
                            {
                                // numVertexs_XXX is pvc here, so this is the last fan triangle.
                                // For a pentagon, corner 4 lies only on triangle 2.
                                faceNormal = ComputeFaceNormal(component, poly, component.ar_PolyVertexInfos[poly].numVertexs_XXX - 3);

                            }

                            // A corner at either end of the fan has a single normal to write, so
                            // this switch runs only once for the polygon.
                            switch (count)
                            {
                                case 0:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                        faceNormal, vertexNormal);
                                    break;
                                case 1:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                        faceNormal, vertexNormal);
                                    break;
                                case 2:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                        faceNormal, vertexNormal);
                                    break;
                                case 3:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                        faceNormal, vertexNormal);
                                    break;
                                case 4:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                        faceNormal, vertexNormal);
                                    break;
                                case 5:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                        faceNormal, vertexNormal);
                                    break;
                                case 6:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                        faceNormal, vertexNormal);
                                    break;
                                case 7:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                        faceNormal, vertexNormal);
                                    break;
                                default:
                                    if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                    {
                                        // Reaching this default for an end corner means the vertex
                                        // had already collected at least eight faces from earlier
                                        // polygons or earlier calls.
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                            faceNormal, vertexNormal);
                                    }

                                    break;
                            }

                            // An end corner uses exactly one slot. Example: a quad's rotated
                            // corner 3 takes one slot, holding triangle 1's normal.
                            count += 1;
                        }
                        else
                        {
                            // A middle corner k (2..pvc-2) lies on exactly two fan triangles, k -
                            // 2 and k - 1. Each one uses a slot, in that order.
                            for (int p0N0 = 0; p0N0 < 2; p0N0++)
                            {
                                // Example: pvc = 5 and vo = 3 give triangles 1 and 2. vo = 2 gives
                                // triangles 0 and 1.
                                Vector3 faceNormal = ComputeFaceNormal(component, poly, vo - 2 + p0N0);

                                // Each of the two triangles takes the next free slot, so a middle
                                // corner of a pentagon occupies two consecutive mesh vertex
                                // copies.
                                switch (count)
                                {
                                    case 0:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                // After both passes, count has grown by 2 for this polygon.
                                count += 1;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Same as the overload above, except that the polygons come only from
            /// vasg.polysExtended, which must be non-null. The bodies match step for step,
            /// including the slot order, so a change to one belongs in the other.
            /// </summary>
            private void UpdateNormalTriangleBaseHardEdgeStyle(
                ref VertexAttachingSmoothGroup vasg, int vertex,
                ref int count)
            {
                // Assigned in one of the two branches below, and paired with every face normal
                // this call writes.
                Vector3 vertexNormal;

                // Same smooth-group lookup as above: group 0 inline, group n at
                // smoothGroupsExtended[n - 1].
                if (vasg.vertexSmoothGroup == 0)
                {
                    // The inline group 0 normal, copied as a struct value just as in the overload
                    // above.
                    vertexNormal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                }
                else
                {
                    // When the group number is 1 or more, vasg.vertexSmoothGroup - 1 must be a
                    // valid index into smoothGroupsExtended.
                    vertexNormal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[
                        vasg.vertexSmoothGroup - 1].normal;
                }

                // Unlike the overload above, there is no numPolys bound and there are no inline
                // polygon fields. The loop covers every entry of polysExtended, and a null array
                // throws here.
                for (int p0 = 0; p0 < vasg.polysExtended.Length; p0++)
                {
                    // Each entry is an index into component.ar_PolyVertexInfos. A polygon listed
                    // twice would be visited twice and would take slots twice.
                    int poly = vasg.polysExtended[p0];

                    // Same split as above: stored triangles when triFaces is set, a fan around
                    // vertexOffset otherwise.
                    if (component.ar_PolyVertexInfos[poly].triFaces != null)
                    {
                        // Stored triangles are tested in array order, and that order fixes which
                        // slots their normals land in.
                        for (int tf = 0; tf < component.ar_PolyVertexInfos[poly].triFaces.Length; tf++)
                        {
                            int tv0, tv1, tv2;

                            // pt0 is decoded with the same split as in the other overload: corners
                            // 0-3 inline, 4 and up from vertexsExtended[pt - 4].
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt0)
                            {
                                case 0:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    tv0 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt0 - 4];
                                    break;
                            }

                            // pt1 is decoded the same way.
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt1)
                            {
                                case 0:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    tv1 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt1 - 4];
                                    break;
                            }

                            // pt2 is decoded the same way. All three corners are needed because
                            // the vertex may be any corner of the stored triangle.
                            switch (component.ar_PolyVertexInfos[poly].triFaces[tf].pt2)
                            {
                                case 0:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    tv2 = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        component.ar_PolyVertexInfos[poly].triFaces[tf].pt2 - 4];
                                    break;
                            }

                            // Only triangles that contain the vertex write a normal and use a
                            // slot.
                            if (tv0 == vertex || tv1 == vertex || tv2 == vertex)
                            {
                                // tf is the stored triangle index and is passed directly as the
                                // face index.
                                Vector3 faceNormal = BasePolygon.ComputeFaceNormal(component, poly, tf);

                                // count continues from whatever value the caller passed in, so
                                // slots follow on from any earlier call for the same vertex.
                                switch (count)
                                {
                                    case 0:
                                        // Slot 0 in this overload is reached only when the
                                        // incoming count is 0 and this is the first matching face.
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                // Same advance rule as before: one slot per face that touched the
                                // vertex, whether or not the write happened.
                                count += 1;
                            }
                        }
                    }
                    else
                    {
                        // The not-found value before the corner search, as in the overload above.
                        int vo = -1;

                        // The polygon's corner count. Its fan has pvc - 2 triangles.
                        int pvc = component.ar_PolyVertexInfos[poly].numVertexs_XXX;

                        // Walks corners 0 to pvc - 1 in stored order and stops at the first corner
                        // equal to vertex.
                        for (int pN0 = 0; pN0 < pvc; pN0++)
                        {
                            int v;

                            switch (pN0)
                            {
                                case 0:
                                    v = component.ar_PolyVertexInfos[poly].vertex0;
                                    break;
                                case 1:
                                    v = component.ar_PolyVertexInfos[poly].vertex1;
                                    break;
                                case 2:
                                    v = component.ar_PolyVertexInfos[poly].vertex2;
                                    break;
                                case 3:
                                    v = component.ar_PolyVertexInfos[poly].vertex3;
                                    break;
                                default:
                                    v = component.ar_PolyVertexInfos[poly].vertexsExtended[
                                        pN0 - 4];
                                    break;
                            }

                            // The first match wins, and any later corner with the same index is
                            // ignored.
                            if (v == vertex)
                            {
                                vo = pN0;
                                break;
                            }
                        }

                        // Same rotation as above, which puts the vertexOffset corner at position
                        // 0. Example: pvc = 4, vertex at corner 0 and vertexOffset = 1 give (4 + 0
                        // - 1) % 4 = 3, the last corner.
                        vo = (pvc + vo - component.ar_PolyVertexInfos[poly].vertexOffset) % pvc;

                        // The shared fan corner lies on every triangle, so the loop below writes
                        // pvc - 2 normals.
                        if (vo == 0)
                        {
                            // Example: a hexagon (pvc = 6) writes triangles 0 to 3 into four
                            // consecutive slots.
                            for (int p0N0 = 0; p0N0 < pvc - 2; p0N0++)
                            {
                                Vector3 faceNormal = ComputeFaceNormal(component, poly, p0N0);

                                switch (count)
                                {
                                    case 0:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            // Example: count = 12 writes into
                                            // meshVerticesIndicesExtended[4] when that entry
                                            // exists.
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                count += 1;
                            }
                        }
                        else if (vo == 1 ||
                            vo == pvc - 1)
                        {
                            // Declared here and assigned by exactly one of the two branches below
                            // before the slot switch.
                            Vector3 faceNormal;
                            // Rotated corner 1 belongs only to triangle 0.
                            if (vo == 1)
                            {
                                faceNormal = ComputeFaceNormal(component, poly, 0);
                            }
                            else
                            {
                                // Otherwise vo is pvc - 1, which lies only on the last fan
                                // triangle. Example: a hexagon's corner 5 uses triangle 3.
                                faceNormal = ComputeFaceNormal(component, poly, component.ar_PolyVertexInfos[poly].numVertexs_XXX - 3);

                            }

                            // An end corner uses a single slot, taken from the current count.
                            switch (count)
                            {
                                case 0:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                        faceNormal, vertexNormal);
                                    break;
                                case 1:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                        faceNormal, vertexNormal);
                                    break;
                                case 2:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                        faceNormal, vertexNormal);
                                    break;
                                case 3:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                        faceNormal, vertexNormal);
                                    break;
                                case 4:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                        faceNormal, vertexNormal);
                                    break;
                                case 5:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                        faceNormal, vertexNormal);
                                    break;
                                case 6:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                        faceNormal, vertexNormal);
                                    break;
                                case 7:
                                    UpdateNormals(
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                        faceNormal, vertexNormal);
                                    break;
                                default:
                                    if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                        component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                    {
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                            faceNormal, vertexNormal);
                                    }

                                    break;
                            }

                            // One slot for the end corner, so count grows by exactly 1 here.
                            count += 1;
                        }
                        else
                        {
                            // Middle corner: two fan triangles, vo - 2 and vo - 1, written in that
                            // order.
                            for (int p0N0 = 0; p0N0 < 2; p0N0++)
                            {
                                // Example: a hexagon with vo = 4 gives triangles 2 and 3, and vo =
                                // 2 gives triangles 0 and 1.
                                Vector3 faceNormal = ComputeFaceNormal(component, poly, vo - 2 + p0N0);

                                // Same slot table as in the other branches. The two triangles land
                                // in consecutive slots, lower triangle first.
                                switch (count)
                                {
                                    case 0:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 1:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 2:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 3:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 4:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 5:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 6:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6,
                                            faceNormal, vertexNormal);
                                        break;
                                    case 7:
                                        UpdateNormals(
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7,
                                            faceNormal, vertexNormal);
                                        break;
                                    default:
                                        if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null &&
                                            component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > count - 8)
                                        {
                                            UpdateNormals(
                                                component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8],
                                                faceNormal, vertexNormal);
                                        }

                                        break;
                                }

                                // A middle corner uses two slots in total.
                                count += 1;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Writes one mesh vertex. normal (the face normal) goes to the primary buffer and
            /// normal2 (the smoothed normal) to the matching "2" buffer. Only the first non-null
            /// primary format in the order below is written. A secondary buffer is only written
            /// when its primary is present, and nothing happens if no primary is set. meshVertIndex
            /// must be within the chosen buffers.
            /// </summary>
            private void UpdateNormals(int meshVertIndex, Vector3 normal, Vector3 normal2)
            {
                // The format checks run in a fixed order: textured, plain, coloured textured, then
                // coloured. If a mesh has more than one of these arrays set, only the first one
                // found is updated.
                if (mesh.vertsPositionNormalTextured != null)
                {
                    // The member is written through the array element, which changes the stored
                    // entry directly.
                    mesh.vertsPositionNormalTextured[meshVertIndex].Normal = normal;

                    // The secondary buffer is optional. When it is absent, only the face normal is
                    // kept.
                    if (mesh.vertsPositionNormalTextured2 != null)
                    {
                        // The secondary entry uses the same index as the primary, so it must be at
                        // least as long as the primary for meshVertIndex to be valid.
                        mesh.vertsPositionNormalTextured2[meshVertIndex].Normal = normal2;
                    }
                }
                else if (mesh.vertsPositionNormal != null)
                {
                    // Plain position-normal format: the face normal goes to the primary entry.
                    mesh.vertsPositionNormal[meshVertIndex].Normal = normal;

                    // The smoothed normal is written only if the matching secondary array exists.
                    if (mesh.vertsPositionNormal2 != null)
                    {
                        mesh.vertsPositionNormal2[meshVertIndex].Normal = normal2;
                    }
                }
                else if (mesh.vertsPositionNormalColoredTextured != null)
                {
                    // This vertex format takes its normal through SetNormal instead of a Normal
                    // member.
                    mesh.vertsPositionNormalColoredTextured[meshVertIndex].SetNormal(normal);

                    if (mesh.vertsPositionNormalColoredTextured2 != null)
                    {
                        // Called on the array element itself, so the new normal lands in the
                        // stored secondary vertex.
                        mesh.vertsPositionNormalColoredTextured2[meshVertIndex].SetNormal(normal2);
                    }
                }
                else if (mesh.vertsPositionNormalColored != null)
                {
                    // Coloured format, reached only when the three formats above are all null.
                    mesh.vertsPositionNormalColored[meshVertIndex].Normal = normal;

                    if (mesh.vertsPositionNormalColored2 != null)
                    {
                        // Secondary coloured entry at the same index, receiving the smoothed
                        // normal.
                        mesh.vertsPositionNormalColored2[meshVertIndex].Normal = normal2;
                    }
                }
            }

            /// <summary>
            /// Stores the polygon's border-based average normal in its modelling-aid entry.
            /// </summary>
            private void ComputeNormals(int polygon)
            {
                // The result replaces any earlier aveNormal for this polygon. polygon must be a
                // valid index into ar_BasePolygonModelingAidInfos.
                component.ar_BasePolygonModelingAidInfos[polygon].aveNormal =
                    GetAverageNormalBaseOnBorder(polygon);
            }

            /// <summary>
            /// Forwards to BasePolygon.ComputeFaceNormal. The fan branches call through here and
            /// the triFaces branches call BasePolygon directly, with the same argument order.
            /// </summary>
            public Vector3 ComputeFaceNormal(BaseComponent c, int polygon, int face)
            {
                // Callers above pass fan face indices from 0 up to pvc - 3, counted from the
                // vertexOffset corner.
                return BasePolygon.ComputeFaceNormal(c, polygon, face);
            }

            /// <summary>
            /// Recomputes the smooth-group normals of endPosition - startPosition vertices.
            /// vertsToComputNormal wins when both lists are set. With neither list set, or an empty
            /// or reversed range, nothing runs.
            /// </summary>
            private void ComputeVertexNormals()
            {
                // The vertex count is endPosition - startPosition. Example: startPosition = 40 and
                // endPosition = 100 give 60 vertices, read from list positions 0 to 59.
                if (endPosition - startPosition > 0)
                {
                    // The ArrayList is checked first, and arVertsToComputNormal is read only when
                    // this list is null.
                    if (vertsToComputNormal != null)
                    {
                        // When MultiThreadingDisabled is set, the work stays on the calling thread
                        // and runs in list order.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || (endPosition - startPosition < 1))
                        {
                            // Entries are read from index 0 rather than from startPosition, so the
                            // list must hold at least endPosition - startPosition items.
                            for (int m = 0; m < (endPosition - startPosition); m++)
                            {
                                // Each entry must be a BaseVertex, otherwise the cast throws
                                // InvalidCastException.
                                ComputeVertexSmoothGroupNormal(((BaseVertex)vertsToComputNormal[m]).vertexIndexInArray);
                            }
                        }
                        else
                        {
                            // Partitioner.Create splits 0..n into contiguous [Item1, Item2)
                            // blocks, so each worker loops over a block instead of making one
                            // delegate call per vertex. Every index is covered exactly once.
                            var rangePartitioner = Partitioner.Create(0, (endPosition - startPosition));

                            // Vertices run at the same time on several threads, so work for one
                            // vertex must not write state shared with another. Parallel.ForEach
                            // returns only after all blocks finish, and an exception from any
                            // block surfaces as an AggregateException.
                            Parallel.ForEach(rangePartitioner, (range, loopState) =>
                            {
                                // Item1 is inclusive and Item2 is exclusive. Example: a block (0,
                                // 20) handles positions 0 to 19.
                                for (int m = range.Item1; m < range.Item2; m++)
                                {
                                    // Each position resolves to a vertex index, and the overloads
                                    // called from there receive references into that vertex's own
                                    // smooth-group entry.
                                    ComputeVertexSmoothGroupNormal(((BaseVertex)vertsToComputNormal[m]).vertexIndexInArray);
                                }
                            });
                        }
                    }
                    else if (arVertsToComputNormal != null)
                    {
                        // Same choice between a serial loop and parallel blocks as for the
                        // ArrayList.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || (endPosition - startPosition < 1))
                        {
                            // Serial path over the typed array, in array order.
                            for (int m = 0; m < (endPosition - startPosition); m++)
                            {
                                // Same indexing rule as the other list: positions 0 to endPosition
                                // - startPosition - 1.
                                ComputeVertexSmoothGroupNormal(arVertsToComputNormal[m].vertexIndexInArray);
                            }
                        }
                        else
                        {
                            // Same contiguous blocks over positions 0 to n - 1 as in the ArrayList
                            // path.
                            var rangePartitioner = Partitioner.Create(0, (endPosition - startPosition));

                            Parallel.ForEach(rangePartitioner, (range, loopState) =>
                            {
                                for (int m = range.Item1; m < range.Item2; m++)
                                {
                                    // Reads vertexIndexInArray from each element; this is the
                                    // index into the component's per-vertex arrays. No cast is
                                    // needed because the array is typed.
                                    ComputeVertexSmoothGroupNormal(arVertsToComputNormal[m].vertexIndexInArray);
                                }
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Recomputes every smooth group of one vertex. A count of zero does nothing.
            /// </summary>
            private void ComputeVertexSmoothGroupNormal(int vertex)
            {
                // Groups are recomputed in order 0, 1, 2 and so on, each through its own call.
                for (int aV = 0; aV < component.ar_VertexSmoothGroupInfos[vertex].numSmoothGroups; aV++)
                {
                    // Group 0 is inline. Group aV >= 1 is smoothGroupsExtended[aV - 1], so that
                    // array must hold numSmoothGroups - 1 entries.
                    if (aV == 0)
                    {
                        // Passed by ref so the overload works directly on the element stored in
                        // the array.
                        ComputeVertexSmoothGroupNormal(
                            ref component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0,
                            vertex);
                    }
                    else
                    {
                        // Example: aV = 3 passes smoothGroupsExtended[2] by ref.
                        ComputeVertexSmoothGroupNormal(
                            ref component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[aV - 1],
                            vertex);
                    }
                }
            }
        }
    }
}
