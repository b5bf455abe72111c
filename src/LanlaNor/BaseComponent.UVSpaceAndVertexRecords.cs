/*
 * Keeps a mesh's texture coordinates and per-vertex normals consistent across edits.
 * RecordVertexPostionUVInfoRecord takes a snapshot of each polygon corner's 3D position and UV. It
 * also stores, for each vertex attaching group, which corner slot the vertex occupies in each
 * polygon of that group. After vertices move, UpdateVertexUVAfterTransformed uses that snapshot
 * and each vertex's current position to rebuild every group's u and v, averaged over the group's
 * polygons. Get3DPositionBaseOnUVSpace goes the other way, from a UV to a 3D point framed by the
 * vertex's polygon neighbours. The smooth-group methods copy current normals into a record on each
 * vertex of a component's base mesh, and the static wrappers send record, apply and clear calls to
 * each component's baseMeshComponent.
 */
using LanlaNor;
using SlimDX;
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LanlaNor
{
    public partial class BaseComponent
    {
        /// <summary>
        /// Builds a 3D position for vertex v that would carry the UV stored in attaching group vag.
        /// It does this once per polygon of the group that contains v and whose two neighbouring
        /// corners both have a UV for that same polygon, then averages the results. It returns
        /// false, with vPos left at zero, when no polygon yields a result. Nothing is written back:
        /// vsg and vag are only read.
        /// </summary>
        private static bool Get3DPositionBaseOnUVSpace(BaseComponent component, int v, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, out Vector3 vPos)
        {
            // vPos is the running sum of per-polygon results until the average at the end.
            vPos = Vector3.Zero;
            int numValidRelatedPolys = 0;

            // A group's polygon list is its own polysExtended array when that is non-null;
            // otherwise it is the vertex's smooth group 0 list, which keeps its first eight
            // polygons in fields poly0..poly7.
            int numRelevantPolys;
            if (vag.polysExtended != null)
            {
                numRelevantPolys = vag.polysExtended.Length;
            }
            else
            {
                numRelevantPolys = vsg.numPolys;
            }

            // The UV this vertex should end up at, which the helper maps back into 3D.
            Vector2 sourceUV = new Vector2(vag.u, vag.v);
            for (int ii = 0; ii < numRelevantPolys; ii++)
            {
                int j;
                if (vag.polysExtended != null)
                {
                    j = vag.polysExtended[ii];
                }
                else
                {
                    // Positions 0 to 7 read the fixed fields, and position 8 reads
                    // vsg.polysExtended[0], so that array holds only polygons past the eighth.
                    switch (ii)
                    {
                        case 0:
                            j = vsg.poly0;
                            break;

                        case 1:
                            j = vsg.poly1;
                            break;

                        case 2:
                            j = vsg.poly2;
                            break;

                        case 3:
                            j = vsg.poly3;
                            break;

                        case 4:
                            j = vsg.poly4;
                            break;

                        case 5:
                            j = vsg.poly5;
                            break;

                        case 6:
                            j = vsg.poly6;
                            break;

                        case 7:
                            j = vsg.poly7;
                            break;

                        default:
                            j = vsg.polysExtended[ii - 8];
                            break;
                    }
                }

                // Copies polygon j's corner indices in winding order: corners 0 to 3 from
                // vertex0..vertex3, corner 4 onward from vertexsExtended[iii - 4].
                int[] vi = new int[component.ar_PolyVertexInfos[j].numVertexs_XXX];
                for (int iii = 0; iii < component.ar_PolyVertexInfos[j].numVertexs_XXX; iii++)
                {
                    switch (iii)
                    {
                        case 0:
                            vi[iii] = component.ar_PolyVertexInfos[j].vertex0;
                            break;

                        case 1:
                            vi[iii] = component.ar_PolyVertexInfos[j].vertex1;
                            break;

                        case 2:
                            vi[iii] = component.ar_PolyVertexInfos[j].vertex2;
                            break;

                        case 3:
                            vi[iii] = component.ar_PolyVertexInfos[j].vertex3;
                            break;

                        default:
                            vi[iii] = component.ar_PolyVertexInfos[j].vertexsExtended[iii - 4];
                            break;
                    }
                }

                // Finds v's corner slot; a listed polygon that does not contain v is skipped.
                int index = -1;
                for (int iii = 0; iii < vi.Length; iii++)
                {
                    if (vi[iii] == v)
                    {
                        index = iii;
                        break;
                    }
                }

                if (index != -1)
                {
                    // Adding vi.Length before the modulo keeps the index non-negative, so in a
                    // quad with index 0 the previous corner is vi[3]; the next corner wraps from
                    // the last slot back to vi[0].
                    int vPrev = vi[(vi.Length + index - 1) % vi.Length];
                    int vNext = vi[(index + 1) % vi.Length];

                    // Current positions of the two neighbours and of v itself, which become A, B
                    // and C for the helper.
                    Vector3 vPosPrev = component.ar_VertexGeometryInfos[vPrev].vPos_XXX;
                    Vector3 vPosNext = component.ar_VertexGeometryInfos[vNext].vPos_XXX;
                    Vector3 vPosOrg = component.ar_VertexGeometryInfos[v].vPos_XXX;

                    // A neighbour's UV depends on the polygon, so every attaching group of vPrev
                    // is searched for one whose polygon list contains j. The group loop keeps
                    // running after a match, so if several groups list j the last one found sets
                    // prevUV.
                    bool prevUVValid = false;
                    Vector2 prevUV = Vector2.Zero;
                    // The neighbour's smooth group 0 supplies the polygon list for its groups that
                    // have no polysExtended of their own.
                    VertexSmoothGroup vsgPrev = component.ar_VertexSmoothGroupInfos[vPrev].smoothGroup0;
                    for (int iii = 0; iii < component.ar_VertexAttachingGroupInfos[vPrev].numAttachingGroups; iii++)
                    {
                        VertexAttachingGroup vag0;
                        if (iii == 0)
                        {
                            vag0 = component.ar_VertexAttachingGroupInfos[vPrev].attachingGroup0;
                        }
                        else
                        {
                            vag0 = component.ar_VertexAttachingGroupInfos[vPrev].attachingGroupsExtended[iii - 1];
                        }

                        int numRelevantPolys0;
                        if (vag0.polysExtended != null)
                        {
                            numRelevantPolys0 = vag0.polysExtended.Length;
                        }
                        else
                        {
                            numRelevantPolys0 = vsgPrev.numPolys;
                        }

                        for (int vvv = 0; vvv < numRelevantPolys0; vvv++)
                        {
                            int jj;
                            if (vag0.polysExtended != null)
                            {
                                jj = vag0.polysExtended[vvv];
                            }
                            else
                            {
                                switch (vvv)
                                {
                                    case 0:
                                        jj = vsgPrev.poly0;
                                        break;

                                    case 1:
                                        jj = vsgPrev.poly1;
                                        break;

                                    case 2:
                                        jj = vsgPrev.poly2;
                                        break;

                                    case 3:
                                        jj = vsgPrev.poly3;
                                        break;

                                    case 4:
                                        jj = vsgPrev.poly4;
                                        break;

                                    case 5:
                                        jj = vsgPrev.poly5;
                                        break;

                                    case 6:
                                        jj = vsgPrev.poly6;
                                        break;

                                    case 7:
                                        jj = vsgPrev.poly7;
                                        break;

                                    default:
                                        jj = vsgPrev.polysExtended[vvv - 8];
                                        break;
                                }
                            }

                            // Matching polygon j means this group's u, v is the neighbour's
                            // texture coordinate on the same face as v.
                            if (jj == j)
                            {
                                prevUVValid = true;
                                prevUV = new Vector2(vag0.u, vag0.v);
                                break;
                            }
                        }
                    }

                    // Same search as above, for the corner after v.
                    bool nextUVValid = false;
                    Vector2 nextUV = Vector2.Zero;
                    VertexSmoothGroup vsgNext = component.ar_VertexSmoothGroupInfos[vNext].smoothGroup0;
                    for (int iii = 0; iii < component.ar_VertexAttachingGroupInfos[vNext].numAttachingGroups; iii++)
                    {
                        VertexAttachingGroup vag0;
                        if (iii == 0)
                        {
                            vag0 = component.ar_VertexAttachingGroupInfos[vNext].attachingGroup0;
                        }
                        else
                        {
                            vag0 = component.ar_VertexAttachingGroupInfos[vNext].attachingGroupsExtended[iii - 1];
                        }

                        int numRelevantPolys0;
                        if (vag0.polysExtended != null)
                        {
                            numRelevantPolys0 = vag0.polysExtended.Length;
                        }
                        else
                        {
                            numRelevantPolys0 = vsgNext.numPolys;
                        }

                        for (int vvv = 0; vvv < numRelevantPolys0; vvv++)
                        {
                            int jj;
                            if (vag0.polysExtended != null)
                            {
                                jj = vag0.polysExtended[vvv];
                            }
                            else
                            {
                                switch (vvv)
                                {
                                    case 0:
                                        jj = vsgNext.poly0;
                                        break;

                                    case 1:
                                        jj = vsgNext.poly1;
                                        break;

                                    case 2:
                                        jj = vsgNext.poly2;
                                        break;

                                    case 3:
                                        jj = vsgNext.poly3;
                                        break;

                                    case 4:
                                        jj = vsgNext.poly4;
                                        break;

                                    case 5:
                                        jj = vsgNext.poly5;
                                        break;

                                    case 6:
                                        jj = vsgNext.poly6;
                                        break;

                                    case 7:
                                        jj = vsgNext.poly7;
                                        break;

                                    default:
                                        jj = vsgNext.polysExtended[vvv - 8];
                                        break;
                                }
                            }

                            if (jj == j)
                            {
                                nextUVValid = true;
                                nextUV = new Vector2(vag0.u, vag0.v);
                                break;
                            }
                        }
                    }

                    // The helper needs both neighbour UVs to define the edge it measures against;
                    // a polygon missing either one is left out of the average.
                    if (prevUVValid && nextUVValid)
                    {
                        Vector3 vPos1;
                        if (Get3DPositionBaseOnUVSpace(vPosPrev, vPosNext, vPosOrg, prevUV, nextUV, sourceUV, out vPos1))
                        {
                            // Only successful mappings are summed and counted, so failed polygons
                            // do not pull the average toward zero.
                            vPos += vPos1;
                            numValidRelatedPolys++;
                        }
                    }
                }
            }

            // Divides the sum by the count; for example, results (2,2,0) and (2,0,0) average to
            // (2,1,0).
            if (numValidRelatedPolys > 0)
            {
                vPos *= 1.0f / numValidRelatedPolys;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps uv into 3D using a frame built from A, B and C. It measures where uv projects onto
        /// the UV edge uvA to uvB, as a signed fraction of the edge length, and how far uv lies off
        /// that line, also as a fraction of the edge length. It then places the point at the same
        /// fraction along A to B and moves it sideways by the same fraction of |AB| within the
        /// plane of A, B and C. C sets only that plane and the side; its UV is not used.
        /// </summary>
        private static bool Get3DPositionBaseOnUVSpace(Vector3 vPosA, Vector3 vPosB, Vector3 vPosC, Vector2 uvA, Vector2 uvB, Vector2 uv, out Vector3 vPos)
        {
            vPos = Vector3.Zero;

            Vector2 vectOA = (uv - uvA);
            Vector2 vectOB = (uvB - uvA);
            // If the normalizer returns zero, for example because uvA equals uvB, there is no edge
            // direction and the method returns false.
            Vector2 vectABNormalized = My3DUtil.NormalizeVector2(vectOB);

            if (vectABNormalized != Vector2.Zero)
            {
                // Signed length of uv - uvA measured along the edge direction.
                float lengthInOA_AB_Dir = Vector2.Dot(vectOA, vectABNormalized);

                // The foot of the perpendicular from uv onto the UV edge line.
                Vector2 vectOAorProj_AB_Dir = uvA + lengthInOA_AB_Dir * vectABNormalized;
                float lengthAProj = (vectOAorProj_AB_Dir - uvA).Length();
                float lengthOprojO = (uv - vectOAorProj_AB_Dir).Length();
                // Both lengths are divided by the UV edge length below, which turns them into
                // edge-relative ratios that can be reused on the 3D edge.
                float lengthAB = vectOB.Length();

                // Length() loses the direction, so Math.Sign of the dot product restores it: a
                // foot behind uvA gives a negative ratio, and a foot exactly at uvA gives 0.
                // Example: uvA (0,0), uvB (2,0) and uv (1,1) give foot (1,0) and ratio +1/2 = 0.5.
                float ratioInlineAproj = Math.Sign(Vector2.Dot(vectOAorProj_AB_Dir - uvA, vectOB)) * (lengthAProj / lengthAB);
                // Rejects NaN, infinity and magnitudes of 10000 or more, which a very short UV
                // edge can produce.
                if (!float.IsNaN(ratioInlineAproj) && !float.IsInfinity(ratioInlineAproj) && Math.Abs(ratioInlineAproj) < 10000)
                {
                    // Unsigned off-edge distance relative to the edge; in the example, distance 1
                    // over length 2 gives 0.5.
                    float ratioInlineProj0 = lengthOprojO / lengthAB;
                    if (!float.IsNaN(ratioInlineProj0) && !float.IsInfinity(ratioInlineProj0) && ratioInlineProj0 < 10000)
                    {
                        // Distances under 1e-5 edge lengths are snapped to zero, so a UV lying on
                        // the edge maps onto the 3D edge without needing a plane direction.
                        if (ratioInlineProj0 < 1e-5f)
                        {
                            ratioInlineProj0 = 0;
                        }

                        Vector3 vectAB = (vPosB - vPosA);
                        // The point on 3D edge AB at the same signed fraction as the UV foot; the
                        // fraction may fall outside 0 to 1.
                        Vector3 vPoslined = vPosA + ratioInlineAproj * vectAB;

                        if (ratioInlineProj0 == 0)
                        {
                            vPos = vPoslined;
                            return true;
                        }
                        else//calc center of inner mesh plane
                        {
                            // (AB × AC) × AB equals AC·|AB|² − AB·(AB·AC), which is the part of AC
                            // perpendicular to AB, scaled by |AB|². Once normalized it points from
                            // line AB toward C within the plane. Example with A (0,0,0), B
                            // (4,0,0), C (0,3,0): the point on the edge is (2,0,0), the direction
                            // is (0,1,0), and the result is (2,0,0) + 0.5·4·(0,1,0) = (2,2,0).
                            Vector3 vectOCcrossAB = Vector3.Cross(vectAB, vPosC - vPosA);
                            Vector3 vectOCcrossAB_crossAB = Vector3.Cross(vectOCcrossAB, vectAB);

                            Vector3 vectOCcrossAB_crossAB_Normalized = My3DUtil.NormalizeVector3(vectOCcrossAB_crossAB);
                            // C lying on line AB makes both cross products zero; a zero normalized
                            // direction leads to the false return below.
                            if (vectOCcrossAB_crossAB_Normalized != Vector3.Zero)
                            {
                                // The UV distance is unsigned, so the offset is placed on C's side
                                // of AB whichever side of the UV edge uv lies on.
                                vPos = vPoslined + ratioInlineProj0 * vectAB.Length() * vectOCcrossAB_crossAB_Normalized;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes UVs for each BaseVertex in verts. The two arrays are indexed by vertex and
        /// polygon index and must come from RecordVertexPostionUVInfoRecord on this same component.
        /// </summary>
        public static void UpdateVertexUVAfterTransformed(BaseComponent component, ArrayList verts, VertexAttachingGroupPolyIndexInfo[] vertexVertexAttachingGroupPolyIndexInfos, PolygonVertexPostionUVInfo[] polygonVertexPostionUVInfos)
        {
            foreach (BaseVertex v in verts)
            {
                UpdateVertexUVAfterTransformed(component, v, vertexVertexAttachingGroupPolyIndexInfos, polygonVertexPostionUVInfos);
            }
        }

        public static void UpdateVertexUVAfterTransformed(BaseComponent component, BaseVertex vert, VertexAttachingGroupPolyIndexInfo[] vertexVertexAttachingGroupPolyIndexInfos, PolygonVertexPostionUVInfo[] polygonVertexPostionUVInfos)
        {
            // vertexIndexInArray links the vertex object to its entries in the component's
            // parallel arrays and in the recorded arrays.
            int v = vert.vertexIndexInArray;
            // Group ii is paired with the recorded entry at the same position in both arrays (the
            // group 0 fields, or attachingGroupsExtended[ii - 1]). Every group shares smooth group
            // 0 as its fallback polygon list. The array elements are passed by ref so that the
            // private overload writes u and v straight into the component.
            for (int ii = 0; ii < component.ar_VertexAttachingGroupInfos[v].numAttachingGroups; ii++)
            {
                if (ii == 0)
                {
                    UpdateVertexUVAfterTransformed(component, v, ref component.ar_VertexSmoothGroupInfos[v].smoothGroup0, ref component.ar_VertexAttachingGroupInfos[v].attachingGroup0, ref vertexVertexAttachingGroupPolyIndexInfos[v].attachingGroup0, vertexVertexAttachingGroupPolyIndexInfos, polygonVertexPostionUVInfos);
                }
                else
                {
                    UpdateVertexUVAfterTransformed(component, v, ref component.ar_VertexSmoothGroupInfos[v].smoothGroup0, ref component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[ii - 1], ref vertexVertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[ii - 1], vertexVertexAttachingGroupPolyIndexInfos, polygonVertexPostionUVInfos);
                }
            }
        }

        /// <summary>
        /// For each polygon of group vag, rebuilds a UV from three recorded corners of that polygon
        /// and the vertex's current position. It averages the successful results into vag.u and
        /// vag.v; if none succeed, the group's UV is left unchanged.
        /// </summary>
        private static void UpdateVertexUVAfterTransformed(BaseComponent component, int v, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, ref VertexAttachingGroupPolyIndex vertexVertexAttachingGroupPolyIndex, VertexAttachingGroupPolyIndexInfo[] vertexVertexAttachingGroupPolyIndexInfos, PolygonVertexPostionUVInfo[] polygonVertexPostionUVInfos)
        {
            Vector2 uv = Vector2.Zero;
            int numValidRelatedPolys = 0;

            int numRelevantPolys;
            if (vag.polysExtended != null)
            {
                numRelevantPolys = vag.polysExtended.Length;
            }
            else
            {
                numRelevantPolys = vsg.numPolys;
            }

            // Walks the group's polygons in the same order used when the record was taken, so
            // position ii here matches the slot entry read below.
            for (int ii = 0; ii < numRelevantPolys; ii++)
            {
                int j;
                if (vag.polysExtended != null)
                {
                    j = vag.polysExtended[ii];
                }
                else
                {
                    switch (ii)
                    {
                        case 0:
                            j = vsg.poly0;
                            break;

                        case 1:
                            j = vsg.poly1;
                            break;

                        case 2:
                            j = vsg.poly2;
                            break;

                        case 3:
                            j = vsg.poly3;
                            break;

                        case 4:
                            j = vsg.poly4;
                            break;

                        case 5:
                            j = vsg.poly5;
                            break;

                        case 6:
                            j = vsg.poly6;
                            break;

                        case 7:
                            j = vsg.poly7;
                            break;

                        default:
                            j = vsg.polysExtended[ii - 8];
                            break;
                    }
                }

                // The recorded entry gives v's corner slot within polygon j: positions 0 to 3 come
                // from poly0..poly3, later ones from polysExtended[ii - 4]. That array was
                // allocated with the group's full polygon count, so the offset stays in range.
                int index;
                switch (ii)
                {
                    case 0:
                        index = vertexVertexAttachingGroupPolyIndex.poly0;
                        break;

                    case 1:
                        index = vertexVertexAttachingGroupPolyIndex.poly1;
                        break;

                    case 2:
                        index = vertexVertexAttachingGroupPolyIndex.poly2;
                        break;

                    case 3:
                        index = vertexVertexAttachingGroupPolyIndex.poly3;
                        break;

                    default:
                        index = vertexVertexAttachingGroupPolyIndex.polysExtended[ii - 4];
                        break;
                }

                // The corner count sets the wrap-around for neighbour slots and the number of
                // candidate third corners.
                int numVertexs = component.ar_PolyVertexInfos[j].numVertexs_XXX;

                // Adding numVertexs keeps the modulo non-negative when index is 0.
                int prevIndex = (numVertexs + index - 1) % numVertexs;
                int nextIndex = (index + 1) % numVertexs;

                PolygonVertexPostionUVInfo polygonVertexPostionUVInfo = polygonVertexPostionUVInfos[j];

                PositionUVStruct prevVertex;
                PositionUVStruct nextVertex;
                // thirdVertex starts as a default struct and is overwritten only inside the
                // candidate loop.
                PositionUVStruct thirdVertex = new PositionUVStruct();
                PositionUVStruct neighborVertex2 = new PositionUVStruct();

                // Despite its name, prevVertex takes the recorded entry for v's own slot (index),
                // and nextVertex below takes the preceding slot (prevIndex). Both hold positions
                // and UVs as they were when recorded.
                switch (index)
                {
                    case 0:
                        prevVertex = polygonVertexPostionUVInfos[j].vertex0;
                        break;

                    case 1:
                        prevVertex = polygonVertexPostionUVInfos[j].vertex1;
                        break;

                    case 2:
                        prevVertex = polygonVertexPostionUVInfos[j].vertex2;
                        break;

                    case 3:
                        prevVertex = polygonVertexPostionUVInfos[j].vertex3;
                        break;

                    default:
                        prevVertex = polygonVertexPostionUVInfos[j].vertexsExtended[index - 4];
                        break;
                }

                switch (prevIndex)
                {
                    case 0:
                        nextVertex = polygonVertexPostionUVInfos[j].vertex0;
                        break;

                    case 1:
                        nextVertex = polygonVertexPostionUVInfos[j].vertex1;
                        break;

                    case 2:
                        nextVertex = polygonVertexPostionUVInfos[j].vertex2;
                        break;

                    case 3:
                        nextVertex = polygonVertexPostionUVInfos[j].vertex3;
                        break;

                    default:
                        nextVertex = polygonVertexPostionUVInfos[j].vertexsExtended[prevIndex - 4];
                        break;
                }

                // Unit direction of the recorded edge from v's corner to the preceding corner.
                Vector3 vectPrevNext = My3DUtil.NormalizeVector3(nextVertex.vPos - prevVertex.vPos);
                float maxDotValue = float.MaxValue;
                // Tests slots index+1 through index+numVertexs-2, which is every corner except v's
                // and the preceding one. It keeps as thirdVertex the corner whose direction from v
                // is least parallel to that edge (smallest |dot|), so the three corners are as far
                // from collinear as the polygon allows. A quad with index 0 tests slots 1 and 2,
                // and a triangle tests only its remaining corner. With fewer than three corners
                // the loop does not run and thirdVertex stays zero. The strict comparison keeps
                // the first corner on ties.
                for (int jj = 0; jj < numVertexs - 2; jj++)
                {
                    nextIndex = (index + 1 + jj) % numVertexs;
                    switch (nextIndex)
                    {
                        case 0:
                            neighborVertex2 = polygonVertexPostionUVInfos[j].vertex0;
                            break;

                        case 1:
                            neighborVertex2 = polygonVertexPostionUVInfos[j].vertex1;
                            break;

                        case 2:
                            neighborVertex2 = polygonVertexPostionUVInfos[j].vertex2;
                            break;

                        case 3:
                            neighborVertex2 = polygonVertexPostionUVInfos[j].vertex3;
                            break;

                        default:
                            neighborVertex2 = polygonVertexPostionUVInfos[j].vertexsExtended[nextIndex - 4];
                            break;
                    }

                    Vector3 vectPrevNext2 = My3DUtil.NormalizeVector3(neighborVertex2.vPos - prevVertex.vPos);
                    // The absolute value treats directions pointing toward and away from the edge
                    // alike.
                    float dotValue = Math.Abs(Vector3.Dot(vectPrevNext, vectPrevNext2));
                    if (maxDotValue > dotValue)
                    {
                        maxDotValue = dotValue;
                        thirdVertex = neighborVertex2;
                    }
                }

                Vector2 uvTransformed;
                // Passes the three recorded positions and UVs together with v's current position.
                // Only when GetUV returns true does its UV count toward the average; otherwise
                // this polygon is skipped.
                if (Barycentric.GetUV(prevVertex.vPos, nextVertex.vPos, thirdVertex.vPos, component.ar_VertexGeometryInfos[v].vPos_XXX, prevVertex.uv, nextVertex.uv, thirdVertex.uv, out uvTransformed))
                {
                    uv.X += uvTransformed.X;
                    uv.Y += uvTransformed.Y;
                    numValidRelatedPolys++;
                }
            }

            if (numValidRelatedPolys > 0)
            {
                // Averages, for example (0.2,0.4) and (0.4,0.6) give (0.3,0.5), and writes through
                // the ref into the component's attaching group.
                uv *= 1.0f / numValidRelatedPolys;

                vag.u = uv.X;
                vag.v = uv.Y;
            }
        }

        /// <summary>
        /// Builds two fresh arrays and does not change the component. The first holds, per vertex
        /// and per attaching group, v's corner slot in each polygon of the group. The second holds,
        /// per polygon corner, the current 3D position and the UV of the corner vertex's first
        /// attaching group that lists that polygon.
        /// </summary>
        public static void RecordVertexPostionUVInfoRecord(BaseComponent component, out VertexAttachingGroupPolyIndexInfo[] vertexAttachingGroupPolyIndexInfos, out PolygonVertexPostionUVInfo[] polygonVertexPostionUVInfos)
        {
            // Sized by ar_Vertexs so it can be indexed by vertexIndexInArray during the update.
            vertexAttachingGroupPolyIndexInfos = new VertexAttachingGroupPolyIndexInfo[component.ar_Vertexs.Length];
            for (int v = 0; v < component.ar_Vertexs.Length; v++)
            {
                // Only the extended attaching groups need an array here; group 0 is an inline
                // field.
                if (component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended != null)
                {
                    vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended = new VertexAttachingGroupPolyIndex[component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended.Length];
                }

                for (int ii = 0; ii < component.ar_VertexAttachingGroupInfos[v].numAttachingGroups; ii++)
                {
                    switch (ii)
                    {
                        case 0:
                            if (component.ar_VertexAttachingGroupInfos[v].attachingGroup0.polysExtended != null)
                            {
                                // The slot array gets the group's full polygon count, although
                                // only entries from position 4 are written, through iii - 4.
                                vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.polysExtended = new int[component.ar_VertexAttachingGroupInfos[v].attachingGroup0.polysExtended.Length];
                            }
                            else
                            {
                                vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.polysExtended = new int[component.ar_VertexSmoothGroupInfos[v].smoothGroup0.numPolys];
                            }
                            break;

                        default:
                            if (component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[ii - 1].polysExtended != null)
                            {
                                vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[ii - 1].polysExtended = new int[component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[ii - 1].polysExtended.Length];
                            }
                            else
                            {
                                vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[ii - 1].polysExtended = new int[component.ar_VertexSmoothGroupInfos[v].smoothGroup0.numPolys];
                            }
                            break;
                    }
                }
            }

            // Sized by ar_Polys so that polygon index j selects its corners' snapshot.
            polygonVertexPostionUVInfos = new PolygonVertexPostionUVInfo[component.ar_Polys.Length];
            for (int j = 0; j < component.ar_Polys.Length; j++)
            {
                // Corners 4 and beyond are stored in vertexsExtended, matching the polygon's own
                // layout.
                if (component.ar_PolyVertexInfos[j].vertexsExtended != null)
                {
                    polygonVertexPostionUVInfos[j].vertexsExtended = new PositionUVStruct[component.ar_PolyVertexInfos[j].vertexsExtended.Length];
                }

                for (int ii = 0; ii < component.ar_PolyVertexInfos[j].numVertexs_XXX; ii++)
                {
                    int v;
                    switch (ii)
                    {
                        case 0:
                            v = component.ar_PolyVertexInfos[j].vertex0;
                            break;

                        case 1:
                            v = component.ar_PolyVertexInfos[j].vertex1;
                            break;

                        case 2:
                            v = component.ar_PolyVertexInfos[j].vertex2;
                            break;

                        case 3:
                            v = component.ar_PolyVertexInfos[j].vertex3;
                            break;

                        default:
                            v = component.ar_PolyVertexInfos[j].vertexsExtended[ii - 4];
                            break;
                    }

                    // jj stays -1 until a group listing polygon j is found; it then holds the
                    // corner slot ii, not a group index.
                    int jj = -1;
                    Vector2 uv = Vector2.Zero;
                    VertexSmoothGroup vsg = component.ar_VertexSmoothGroupInfos[v].smoothGroup0;
                    // Searches v's attaching groups in order. In the first one that lists polygon
                    // j, that group's u, v becomes this corner's UV, and the polygon's position in
                    // the group's list (iii) is where corner slot ii is stored.
                    for (int kk = 0; kk < component.ar_VertexAttachingGroupInfos[v].numAttachingGroups; kk++)
                    {
                        VertexAttachingGroup vag;
                        if (kk == 0)
                        {
                            vag = component.ar_VertexAttachingGroupInfos[v].attachingGroup0;
                        }
                        else
                        {
                            vag = component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[kk - 1];
                        }

                        int numRelevantPolys;
                        if (vag.polysExtended != null)
                        {
                            numRelevantPolys = vag.polysExtended.Length;
                        }
                        else
                        {
                            numRelevantPolys = vsg.numPolys;
                        }

                        for (int iii = 0; iii < numRelevantPolys; iii++)
                        {
                            int k;
                            if (vag.polysExtended != null)
                            {
                                k = vag.polysExtended[iii];
                            }
                            else
                            {
                                switch (iii)
                                {
                                    case 0:
                                        k = vsg.poly0;
                                        break;

                                    case 1:
                                        k = vsg.poly1;
                                        break;

                                    case 2:
                                        k = vsg.poly2;
                                        break;

                                    case 3:
                                        k = vsg.poly3;
                                        break;

                                    case 4:
                                        k = vsg.poly4;
                                        break;

                                    case 5:
                                        k = vsg.poly5;
                                        break;

                                    case 6:
                                        k = vsg.poly6;
                                        break;

                                    case 7:
                                        k = vsg.poly7;
                                        break;

                                    default:
                                        k = vsg.polysExtended[iii - 8];
                                        break;
                                }
                            }

                            if (k == j)
                            {
                                // ii is v's slot in polygon j, which the update later reads back
                                // as index.
                                jj = ii;
                                uv = new Vector2(vag.u, vag.v);

                                if (kk == 0)
                                {
                                    // Position iii maps to fields poly0..poly3, then to
                                    // polysExtended[iii - 4]; this is the same layout the update
                                    // reads.
                                    switch (iii)
                                    {
                                        case 0:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.poly0 = ii;
                                            break;

                                        case 1:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.poly1 = ii;
                                            break;

                                        case 2:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.poly2 = ii;
                                            break;

                                        case 3:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.poly3 = ii;
                                            break;

                                        default:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroup0.polysExtended[iii - 4] = ii;
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (iii)
                                    {
                                        case 0:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[kk - 1].poly0 = ii;
                                            break;

                                        case 1:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[kk - 1].poly1 = ii;
                                            break;

                                        case 2:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[kk - 1].poly2 = ii;
                                            break;

                                        case 3:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[kk - 1].poly3 = ii;
                                            break;

                                        default:
                                            vertexAttachingGroupPolyIndexInfos[v].attachingGroupsExtended[kk - 1].polysExtended[iii - 4] = ii;
                                            break;
                                    }
                                }

                                break;
                            }
                        }

                        // Leaves the group loop at the first group that lists polygon j.
                        if (jj != -1)
                        {
                            break;
                        }
                    }

                    // A corner whose vertex has no group listing polygon j keeps a zero position
                    // and UV in the snapshot.
                    if (jj != -1)
                    {
                        switch (ii)
                        {
                            case 0:
                                // The position is taken now, before any transform, so the update
                                // can pair the old corner frame with the vertex's new position.
                                polygonVertexPostionUVInfos[j].vertex0.vPos = component.ar_VertexGeometryInfos[v].vPos_XXX;
                                polygonVertexPostionUVInfos[j].vertex0.uv = uv;
                                break;

                            case 1:
                                polygonVertexPostionUVInfos[j].vertex1.vPos = component.ar_VertexGeometryInfos[v].vPos_XXX;
                                polygonVertexPostionUVInfos[j].vertex1.uv = uv;
                                break;

                            case 2:
                                polygonVertexPostionUVInfos[j].vertex2.vPos = component.ar_VertexGeometryInfos[v].vPos_XXX;
                                polygonVertexPostionUVInfos[j].vertex2.uv = uv;
                                break;

                            case 3:
                                polygonVertexPostionUVInfos[j].vertex3.vPos = component.ar_VertexGeometryInfos[v].vPos_XXX;
                                polygonVertexPostionUVInfos[j].vertex3.uv = uv;
                                break;

                            default:
                                polygonVertexPostionUVInfos[j].vertexsExtended[ii - 4].vPos = component.ar_VertexGeometryInfos[v].vPos_XXX;
                                polygonVertexPostionUVInfos[j].vertexsExtended[ii - 4].uv = uv;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records normals on each component's baseMeshComponent rather than on the component
        /// itself.
        /// </summary>
        public static void RecordVertexSmoothGroupInfoRecord(ArrayList components)
        {
            foreach (BaseComponent component in components)
            {
                component.baseMeshComponent.RecordVertexSmoothGroupInfoRecord();
            }
        }

        /// <summary>
        /// Single-component form of the list overload.
        /// </summary>
        public static void RecordVertexSmoothGroupInfoRecord(BaseComponent component)
        {
            RecordVertexSmoothGroupInfoRecord(new ArrayList() { component });
        }

        /// <summary>
        /// Restores the normals recorded earlier on the base mesh component. Follow-up work runs
        /// only when the instance apply returns true.
        /// </summary>
        public static void ApplyVertexSmoothGroupInfoRecord(BaseComponent component, bool updateSymmetryNormals)
        {
            BaseComponent baseComponent = component.baseMeshComponent;

            if (baseComponent.ApplyVertexSmoothGroupInfoRecord())
            {
                if (updateSymmetryNormals)
                {
                    // Mirrors normals onto the symmetric side only when the caller asks for it.
                    baseComponent.ApplySymmetryNormal();
                }

                // Render normals and design-mode state are rebuilt only for a base mesh with no
                // subdivisionComponent and with RenderInSharpOrSoftEdges off.
                if (baseComponent.subdivisionComponent == null && !baseComponent.RenderInSharpOrSoftEdges)
                {
                    try
                    {
                        baseComponent.UpdateRenderMeshNormals();
                        baseComponent.UpdateOnDesignMode();
                    }
                    catch (Exception e)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears each base mesh's record and also resets its normalsModifiedBeforeOperation flag.
        /// </summary>
        public static void ClearVertexSmoothGroupInfoRecord(ArrayList components)
        {
            foreach (BaseComponent component in components)
            {
                component.baseMeshComponent.ClearVertexSmoothGroupInfoRecord();
                component.baseMeshComponent.normalsModifiedBeforeOperation = false;
            }
        }

        /// <summary>
        /// Single-component form of the list overload.
        /// </summary>
        public static void ClearVertexSmoothGroupInfoRecord(BaseComponent component)
        {
            ClearVertexSmoothGroupInfoRecord(new ArrayList() { component });
        }

        /// <summary>
        /// The base version does nothing; derived classes may override it.
        /// </summary>
        public virtual void RecordVertexSelectionStates(bool symmetryEnabled)
        {

        }

        /// <summary>
        /// Captures this component's current normals into a fresh vertexSmoothGroupInfoRecord on
        /// each non-null vertex, one normal per smooth group. It sets
        /// normalsModifiedBeforeOperation only when a record is made.
        /// </summary>
        public void RecordVertexSmoothGroupInfoRecord()
        {
            // Cleared first, so every early return leaves the flag false.
            normalsModifiedBeforeOperation = false;

            // With neither modified normals nor a normals list there is nothing to keep, so any
            // existing record is cleared.
            if (!normalsModified && normals == null)
            {
                ClearVertexSmoothGroupInfoRecord();
                return;
            }

            try
            {
                if (RenderInSharpOrSoftEdges)
                {
                    // Sharp/soft-edge mode reads normals from the list, so a missing list means no
                    // record.
                    if (normals == null)
                    {
                        ClearVertexSmoothGroupInfoRecord();
                        return;
                    }

                    normalsModifiedBeforeOperation = true;

                    // posInNormalsArray runs across all vertices in ar_Vertexs order, one entry
                    // per smooth group, and each record stores the position where its vertex
                    // starts. Example: vertices with 2, 1 and 3 groups start at 0, 2 and 3 and
                    // need 6 entries; if normals holds 5, the last group finds 5 > 4 and
                    // extraction fails.
                    int posInNormalsArray = 0;
                    bool extractSucceed = true;
                    foreach (BaseVertex v in ar_Vertexs)
                    {
                        if (v == null)
                        {
                            continue;
                        }

                        // A new record replaces any earlier one on the vertex.
                        v.vertexSmoothGroupInfoRecord = new VertexSmoothGroupInfoRecord();

                        v.vertexSmoothGroupInfoRecord.posInNormalsArray = posInNormalsArray;

                        // The group count is stored so that a restore knows how many normals
                        // belong to this vertex.
                        v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;

                        if (ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended != null)
                        {
                            v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended = new VertexSmoothGroup[ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended.Length];
                        }

                        for (int ii = 0; ii < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; ii++)
                        {
                            // Stops before reading past the end of the list.
                            if (posInNormalsArray > normals.Count - 1)
                            {
                                extractSucceed = false;
                                break;
                            }

                            if (ii == 0)
                            {
                                // normal is taken from the list, while normal2 is copied from the
                                // live smooth group only when AllowCustomNormalTransformOnSoftArea
                                // is set; otherwise it keeps the record's default.
                                v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal = (Vector3)normals[posInNormalsArray];
                                if (AllowCustomNormalTransformOnSoftArea)
                                {
                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal2 = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal2;
                                }
                            }
                            else
                            {
                                v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[ii - 1].normal = (Vector3)normals[posInNormalsArray];
                                if (AllowCustomNormalTransformOnSoftArea)
                                {
                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[ii - 1].normal2 = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[ii - 1].normal2;
                                }
                            }

                            posInNormalsArray++;
                        }

                        // The inner break only leaves the group loop; this one also stops the
                        // vertex walk.
                        if (!extractSucceed)
                        {
                            break;
                        }
                    }

                    // If the list runs short, the partial records already made are discarded.
                    if (!extractSucceed)
                    {
                        ClearVertexSmoothGroupInfoRecord();
                    }
                }
                else
                {
                    if (!normalsModified && normals == null)
                    {
                        ClearVertexSmoothGroupInfoRecord();
                        return;
                    }

                    normalsModifiedBeforeOperation = true;

                    // Outside sharp/soft-edge mode the normals come from each vertex's own smooth
                    // groups instead of the list, so posInNormalsArray is not set.
                    foreach (BaseVertex v in ar_Vertexs)
                    {
                        if (v == null)
                        {
                            continue;
                        }

                        v.vertexSmoothGroupInfoRecord = new VertexSmoothGroupInfoRecord();

                        v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;

                        if (ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended != null)
                        {
                            v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended = new VertexSmoothGroup[ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended.Length];
                        }

                        for (int ii = 0; ii < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; ii++)
                        {
                            if (ii == 0)
                            {
                                v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal;
                                if (AllowCustomNormalTransformOnSoftArea)
                                {
                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal2 = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal2;
                                }
                            }
                            else
                            {
                                v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[ii - 1].normal = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[ii - 1].normal;
                                if (AllowCustomNormalTransformOnSoftArea)
                                {
                                    v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[ii - 1].normal2 = ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[ii - 1].normal2;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during capture, including an InvalidCastException from unboxing a
                // list entry that is not a Vector3, discards the record. Details are shown only in
                // debug mode.
                ClearVertexSmoothGroupInfoRecord();
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }
    }
}
