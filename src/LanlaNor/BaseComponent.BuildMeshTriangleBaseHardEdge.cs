/*
 * Builds the hard-edged vertex data for one mesh vertex within one smoothing group. The vertex is
 * emitted once for every triangle that touches it among the polygons the group lists, and each
 * copy carries that triangle's face normal, so shading breaks sharply at every face. Polygons with
 * their own triangle list are searched triangle by triangle. Polygons without one are treated as
 * fans, and the vertex's rotated corner position decides which fan triangles it belongs to. Each
 * slot is written at the shared running index count into the vertex array chosen by
 * buildMeshInVertexColor and meshTextured, plus an optional twin array that takes the group's
 * smooth normal, and is recorded in the vertex, attaching-group and UV index maps.
 */
namespace LanlaNor {
    using System;
    using SlimDX;


    public partial class BaseComponent {
        /// <summary>
        /// Writes one output slot for each (polygon, triangle) pair that contains vertex and
        /// advances count by the number written; with vsg.numPolys at zero nothing is written and
        /// count is unchanged. vag supplies the UV copied into every slot, vasg selects the
        /// smoothing group used for the twin arrays, and vertexColor, vertexAttachingGroupIndex and
        /// uvCount are copied unchanged into each slot. Of the four primary arrays only the one
        /// matching buildMeshInVertexColor and meshTextured is indexed on a call, and each *2 array
        /// is skipped when null.
        /// </summary>
        private void BuildMeshTriangleBaseHardEdgeStyle( 
             ref VertexAttachingGroup vag,
             ref VertexSmoothGroup vsg,
             ref VertexAttachingSmoothGroup vasg,
             int vertex,
             bool meshTextured,
             int vertexColor,
             int vertexAttachingGroupIndex,
             int uvCount,
             ref Int32 count,
             ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
             CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured,
             CustomVertex.PositionNormal[] vertsPositionNormal,
             CustomVertex.PositionNormalColored[] vertsPositionNormalColored,
             Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
             CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2,
             CustomVertex.PositionNormal[] vertsPositionNormal2,
             CustomVertex.PositionNormalColored[] vertsPositionNormalColored2,
             Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2
            )
        {
            // The smooth normal is fixed for the whole call: each primary slot gets its own face
            // normal, but every twin-array slot gets this same group normal.
            Vector3 smoothNormal;
            // Group 0 is stored inline; groups from 1 up live in smoothGroupsExtended at position
            // group - 1, so group 3 reads smoothGroupsExtended[2].
            if (vasg.vertexSmoothGroup == 0)
            {
                smoothNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            }
            else
            {
                smoothNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
            }

            // Visits each polygon that the smoothing group lists for this vertex; the order of
            // visits fixes the order in which slots are emitted.
            for (int i = 0; i < vsg.numPolys; i++)
            {
                int polyIndex;
                // The first eight polygon indices are held in the fields poly0 to poly7 and the
                // rest in polysExtended, so i = 8 maps to polysExtended[0] and i = 10 to
                // polysExtended[2].
                switch (i)
                {
                    case 0:
                        polyIndex = vsg.poly0;
                        break;
                    case 1:
                        polyIndex = vsg.poly1;
                        break;
                    case 2:
                        polyIndex = vsg.poly2;
                        break;
                    case 3:
                        polyIndex = vsg.poly3;
                        break;
                    case 4:
                        polyIndex = vsg.poly4;
                        break;
                    case 5:
                        polyIndex = vsg.poly5;
                        break;
                    case 6:
                        polyIndex = vsg.poly6;
                        break;
                    case 7:
                        polyIndex = vsg.poly7;
                        break;
                    default:
                        polyIndex = vsg.polysExtended[i - 8];
                        break;
                }

                // A non-null triFaces means the polygon carries its own triangulation; when it is
                // null the polygon is split as a fan in the else branch further down.
                if (ar_PolyVertexInfos[polyIndex].triFaces != null)
                {
                    // vot0, vot1 and vot2 hold the mesh vertex indices of the current triangle's
                    // corners, resolved from the triangle's polygon-local corner numbers pt0, pt1
                    // and pt2.
                    int vot0 = 0;
                    // Each triangle of the polygon is checked on its own, so a vertex shared by
                    // three triangles of one polygon yields three slots, each with a different
                    // face normal.
                    for (int j = 0; j < ar_PolyVertexInfos[polyIndex].triFaces.Length; j++)
                    {
                        // find out which poly vertex this vertex is
                        switch (ar_PolyVertexInfos[polyIndex].triFaces[j].pt0)
                        {
                            case 0:
                                vot0 = ar_PolyVertexInfos[polyIndex].vertex0;
                                break;
                            case 1:
                                vot0 = ar_PolyVertexInfos[polyIndex].vertex1;
                                break;
                            case 2:
                                vot0 = ar_PolyVertexInfos[polyIndex].vertex2;
                                break;
                            case 3:
                                vot0 = ar_PolyVertexInfos[polyIndex].vertex3;
                                break;
                            default:
                                // Corner numbers 0 to 3 map to the inline fields vertex0 to
                                // vertex3 and higher ones to vertexsExtended, so a corner number
                                // of 5 reads vertexsExtended[1]; the same mapping repeats for pt1
                                // and pt2 below.
                                vot0 = ar_PolyVertexInfos[polyIndex].vertexsExtended[ar_PolyVertexInfos[polyIndex].triFaces[j].pt0 - 4];
                                break;
                        }


                        int vot1 = 0;
                        switch (ar_PolyVertexInfos[polyIndex].triFaces[j].pt1)
                        {
                            case 0:
                                vot1 = ar_PolyVertexInfos[polyIndex].vertex0;
                                break;
                            case 1:
                                vot1 = ar_PolyVertexInfos[polyIndex].vertex1;
                                break;
                            case 2:
                                vot1 = ar_PolyVertexInfos[polyIndex].vertex2;
                                break;
                            case 3:
                                vot1 = ar_PolyVertexInfos[polyIndex].vertex3;
                                break;
                            default:
                                vot1 = ar_PolyVertexInfos[polyIndex].vertexsExtended[ar_PolyVertexInfos[polyIndex].triFaces[j].pt1 - 4];
                                break;
                        }


                        // The third corner is resolved the same way; all three are needed before
                        // the membership test, since the vertex may sit at any corner of the
                        // triangle.
                        int vot2 = 0;
                        switch (ar_PolyVertexInfos[polyIndex].triFaces[j].pt2)
                        {
                            case 0:
                                vot2 = ar_PolyVertexInfos[polyIndex].vertex0;
                                break;
                            case 1:
                                vot2 = ar_PolyVertexInfos[polyIndex].vertex1;
                                break;
                            case 2:
                                vot2 = ar_PolyVertexInfos[polyIndex].vertex2;
                                break;
                            case 3:
                                vot2 = ar_PolyVertexInfos[polyIndex].vertex3;
                                break;
                            default:
                                vot2 = ar_PolyVertexInfos[polyIndex].vertexsExtended[ar_PolyVertexInfos[polyIndex].triFaces[j].pt2 - 4];
                                break;
                        }

                        // A match on any one corner is enough, and the test emits at most one slot
                        // per triangle even if the same vertex index appears at two corners.
                        if (vot0 == vertex || vot1 == vertex || vot2 == vertex)
                        {
                            // note: 3 vertexes [the 3 corners of a polygon]
                            //       associated with an index list [the index list will have a minimum of
                            //       one entry]
                            this.SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

                            // These three maps tie the output slot back to its source: the mesh
                            // vertex, the attaching group and the UV entry, all indexed by the
                            // same count used for the vertex arrays.
                            vertexIndexMap[count] = vertex;
                            attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
                            uvVertexIndexMap[count] = uvCount;
                            // The face normal comes from triangle j of this polygon, the same j
                            // whose corners were just matched, so the slot is shaded flat with
                            // that face.
                            Vector3 faceNormal = BasePolygon.ComputeFaceNormal(this, polyIndex, j);
                            // buildMeshInVertexColor picks between the colourless and the coloured
                            // layouts, and meshTextured picks whether U and V are written;
                            // together they select one of the four primary arrays.
                            if (!buildMeshInVertexColor)
                            {
                                if (meshTextured)
                                {
                                    // The primary array receives the face normal in every layout,
                                    // which is what gives the hard edge.
                                    vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalTextured[count].Normal = faceNormal;
                                    vertsPositionNormalTextured[count].Tu = vag.u;
                                    vertsPositionNormalTextured[count].Tv = vag.v;
                                    // The twin array gets the same position and UV but the smooth
                                    // normal, so the same slot index yields a smooth-shaded
                                    // alternative of this vertex.
                                    if (vertsPositionNormalTextured2 != null)
                                    {
                                        vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalTextured2[count].Normal = smoothNormal;
                                        vertsPositionNormalTextured2[count].Tu = vag.u;
                                        vertsPositionNormalTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    // Untextured, uncoloured layout: only position and face normal
                                    // are stored, and the twin array takes only position and
                                    // smooth normal.
                                    vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormal[count].Normal = faceNormal;
                                    if (vertsPositionNormal2 != null)
                                    {
                                        vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormal2[count].Normal = smoothNormal;
                                    }
                                }

                            }
                            else
                            {
                                if (meshTextured)
                                {
                                    // This layout is written through SetPosition and SetNormal
                                    // instead of direct field assignment; the values stored match
                                    // the other layouts.
                                    vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                    vertsPositionNormalColoredTextured[count].SetNormal(faceNormal);
                                    // vertexColor is stored exactly as the int passed in, with no
                                    // conversion.
                                    vertsPositionNormalColoredTextured[count].Color = vertexColor;
                                    vertsPositionNormalColoredTextured[count].Tu = vag.u;
                                    vertsPositionNormalColoredTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalColoredTextured2 != null)
                                    {
                                        vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                        vertsPositionNormalColoredTextured2[count].SetNormal(smoothNormal);
                                        vertsPositionNormalColoredTextured2[count].Color = vertexColor;
                                        vertsPositionNormalColoredTextured2[count].Tu = vag.u;
                                        vertsPositionNormalColoredTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    // Coloured but untextured layout: position, face normal and
                                    // colour only, with no UV written.
                                    vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalColored[count].Normal = faceNormal;
                                    vertsPositionNormalColored[count].Color = vertexColor;
                                    if (vertsPositionNormalColored2 != null)
                                    {
                                        vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalColored2[count].Normal = smoothNormal;
                                        vertsPositionNormalColored2[count].Color = vertexColor;
                                    }
                                }
                            }
                            // count advances only after every array has been written for this
                            // slot, so all the writes above land in the same slot.
                            count++;
                        }
                    }
                }
                else
                {
                    // note this is a poly with n [3-10] order vertexes such as a 3D profile
                    //      so we basically do basic triangle fans to build the mesh

                    // find out which poly vertex this vertex is
                    int polyVertexOffset = -1;
                    // numVertexs is the polygon's corner count; the search below finds the first
                    // corner whose mesh vertex equals vertex, and polyVertexOffset stays -1 if
                    // none does.
                    int numVertexs = ar_PolyVertexInfos[polyIndex].numVertexs_XXX;
                    // Corners 0 to 3 come from the inline fields and corner k from 4 up comes from
                    // vertexsExtended[k - 4], the same layout used for triangle corners above.
                    for (int k = 0; k < numVertexs; k++)
                    {
                        int checkVertex;
                        switch (k)
                        {
                            case 0:
                                checkVertex = ar_PolyVertexInfos[polyIndex].vertex0;
                                break;
                            case 1:
                                checkVertex = ar_PolyVertexInfos[polyIndex].vertex1;
                                break;
                            case 2:
                                checkVertex = ar_PolyVertexInfos[polyIndex].vertex2;
                                break;
                            case 3:
                                checkVertex = ar_PolyVertexInfos[polyIndex].vertex3;
                                break;
                            default:
                                checkVertex = ar_PolyVertexInfos[polyIndex].vertexsExtended[k - 4];
                                break;
                        }

                        // Corners are matched by mesh vertex index, not by position, so a
                        // different vertex at the same location does not count as a match.
                        if (checkVertex == vertex)
                        {
                            polyVertexOffset = k;
                            // The break stops at the first match, so if the vertex appears twice
                            // in one polygon only its first corner is used.
                            break;
                        }
                    }

                    // Rotates the corner number so that the polygon's vertexOffset corner becomes
                    // 0, the fan apex. Adding numVertexs first keeps the left side non-negative
                    // when vertexOffset is below numVertexs, since C# % keeps the sign of its left
                    // operand. Example: a pentagon with vertexOffset 2 and the vertex at corner 4
                    // gives (5 + 4 - 2) % 5 = 2.
                    polyVertexOffset = (numVertexs + polyVertexOffset - ar_PolyVertexInfos[polyIndex].vertexOffset)% numVertexs;
                    // The triangle numbers used below match a fan in which triangle t joins
                    // rotated corners 0, t + 1 and t + 2, giving numVertexs - 2 triangles. The
                    // apex at rotated 0 lies in all of them; for a pentagon that is triangles 0 to
                    // 2.
                    if (polyVertexOffset == 0)
                    {
                        // triangle fan
                        for (int j = 0; j < ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2; j++)
                        {
                            // note: 3 vertexes [the 3 corners of a polygon]
                            //       associated with an index list [the index list will have a minimum of
                            //       one entry]
                            this.SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

                            // The apex gets one slot per fan triangle, numVertexs - 2 in all:
                            // three slots for a pentagon and one for a plain triangle.
                            vertexIndexMap[count] = vertex;
                            attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
                            uvVertexIndexMap[count] = uvCount;

                            // Fan triangle j supplies the face normal, so each apex slot carries
                            // the normal of a different triangle.
                            Vector3 faceNormal = BasePolygon.ComputeFaceNormal(this, polyIndex, j);
                            if (!buildMeshInVertexColor)
                            {
                                if (meshTextured)
                                {
                                    // The same four-way layout choice as in the triangle-list
                                    // branch; only the source of the face normal differs between
                                    // the branches.
                                    vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalTextured[count].Normal = faceNormal;
                                    vertsPositionNormalTextured[count].Tu = vag.u;
                                    vertsPositionNormalTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalTextured2 != null)
                                    {
                                        vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalTextured2[count].Normal = smoothNormal;
                                        vertsPositionNormalTextured2[count].Tu = vag.u;
                                        vertsPositionNormalTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormal[count].Normal = faceNormal;
                                    if (vertsPositionNormal2 != null)
                                    {
                                        vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormal2[count].Normal = smoothNormal;
                                    }
                                }

                            }
                            else
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                    vertsPositionNormalColoredTextured[count].SetNormal(faceNormal);
                                    vertsPositionNormalColoredTextured[count].Color = vertexColor;
                                    vertsPositionNormalColoredTextured[count].Tu = vag.u;
                                    vertsPositionNormalColoredTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalColoredTextured2 != null)
                                    {
                                        vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                        vertsPositionNormalColoredTextured2[count].SetNormal(smoothNormal);
                                        vertsPositionNormalColoredTextured2[count].Color = vertexColor;
                                        vertsPositionNormalColoredTextured2[count].Tu = vag.u;
                                        vertsPositionNormalColoredTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalColored[count].Normal = faceNormal;
                                    vertsPositionNormalColored[count].Color = vertexColor;
                                    if (vertsPositionNormalColored2 != null)
                                    {
                                        vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalColored2[count].Normal = smoothNormal;
                                        vertsPositionNormalColored2[count].Color = vertexColor;
                                    }
                                }
                            }
                            // count rises once per fan triangle, so the apex alone adds numVertexs
                            // - 2 slots to the running total.
                            count++;
                        }
                    }
                    else if (polyVertexOffset == 1 || polyVertexOffset == ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 1)
                    {
                        // triangle list - can only be part of one triangle if it is the "1"th vertex or the last
                        // note: 3 vertexes [the 3 corners of a polygon]
                        //       associated with an index list [the index list will have a minimum of
                        //       one entry]
                        this.SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

                        // Rotated corners 1 and numVertexs - 1 sit at the two ends of the fan, and
                        // each belongs to exactly one triangle, so a single slot is emitted here.
                        // For a triangle (numVertexs 3), both rotated corners 1 and 2 land in this
                        // branch.
                        vertexIndexMap[count] = vertex;
                        attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
                        uvVertexIndexMap[count] = uvCount;


                        // Rotated corner 1 lies only in the first fan triangle, number 0, which
                        // joins rotated corners 0, 1 and 2.
                        if (polyVertexOffset == 1)
                        {

                            Vector3 faceNormal = BasePolygon.ComputeFaceNormal(this, polyIndex, 0);

                            if (!buildMeshInVertexColor)
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalTextured[count].Normal = faceNormal;
                                    vertsPositionNormalTextured[count].Tu = vag.u;
                                    vertsPositionNormalTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalTextured2 != null)
                                    {
                                        vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalTextured2[count].Normal = smoothNormal;
                                        vertsPositionNormalTextured2[count].Tu = vag.u;
                                        vertsPositionNormalTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormal[count].Normal = faceNormal;
                                    if (vertsPositionNormal2 != null)
                                    {
                                        vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormal2[count].Normal = smoothNormal;
                                    }
                                }

                            }
                            else
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                    vertsPositionNormalColoredTextured[count].SetNormal(faceNormal);
                                    vertsPositionNormalColoredTextured[count].Color = vertexColor;
                                    vertsPositionNormalColoredTextured[count].Tu = vag.u;
                                    vertsPositionNormalColoredTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalColoredTextured2 != null)
                                    {
                                        vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                        vertsPositionNormalColoredTextured2[count].SetNormal(smoothNormal);
                                        vertsPositionNormalColoredTextured2[count].Color = vertexColor;
                                        vertsPositionNormalColoredTextured2[count].Tu = vag.u;
                                        vertsPositionNormalColoredTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalColored[count].Normal = faceNormal;
                                    vertsPositionNormalColored[count].Color = vertexColor;
                                    if (vertsPositionNormalColored2 != null)
                                    {
                                        vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalColored2[count].Normal = smoothNormal;
                                        vertsPositionNormalColored2[count].Color = vertexColor;
                                    }

                                }
                            }


                        }
                        else
                        {

                            // The last corner lies only in the final fan triangle, numbered
                            // numVertexs - 3; for a hexagon that is triangle 3, joining rotated
                            // corners 0, 4 and 5, and for a plain triangle it is triangle 0.
                            Vector3 faceNormal = BasePolygon.ComputeFaceNormal(this, polyIndex, ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3);

                            if (!buildMeshInVertexColor)
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalTextured[count].Normal = faceNormal;
                                    vertsPositionNormalTextured[count].Tu = vag.u;
                                    vertsPositionNormalTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalTextured2 != null)
                                    {
                                        vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalTextured2[count].Normal = smoothNormal;
                                        vertsPositionNormalTextured2[count].Tu = vag.u;
                                        vertsPositionNormalTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormal[count].Normal = faceNormal;
                                    if (vertsPositionNormal2 != null)
                                    {
                                        vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormal2[count].Normal = smoothNormal;
                                    }
                                }

                            }
                            else
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                    vertsPositionNormalColoredTextured[count].SetNormal(faceNormal);
                                    vertsPositionNormalColoredTextured[count].Color = vertexColor;
                                    vertsPositionNormalColoredTextured[count].Tu = vag.u;
                                    vertsPositionNormalColoredTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalColoredTextured2 != null)
                                    {
                                        vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                        vertsPositionNormalColoredTextured2[count].SetNormal(smoothNormal);
                                        vertsPositionNormalColoredTextured2[count].Color = vertexColor;
                                        vertsPositionNormalColoredTextured2[count].Tu = vag.u;
                                        vertsPositionNormalColoredTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalColored[count].Normal = faceNormal;
                                    vertsPositionNormalColored[count].Color = vertexColor;
                                    if (vertsPositionNormalColored2 != null)
                                    {
                                        vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalColored2[count].Normal = smoothNormal;
                                        vertsPositionNormalColored2[count].Color = vertexColor;
                                    }
                                }
                            }
                        }
                        // A single increment covers both the first-corner and last-corner cases,
                        // since exactly one slot was written on either path.
                        count++;
                    }
                    else
                    {
                        // a middle vertex belongs to the 2 fan triangles that share it

                        for (int j = 0; j < 2; j++)
                        {
                            // note: 3 vertexes [the 3 corners of a polygon]
                            //       associated with an index list [the index list will have a minimum of
                            //       one entry]
                            this.SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

                            // Any rotated corner from 2 to numVertexs - 2 is shared by two
                            // neighbouring fan triangles, so this loop writes exactly two slots.
                            vertexIndexMap[count] = vertex;
                            attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
                            uvVertexIndexMap[count] = uvCount;

                            // The two triangles are polyVertexOffset - 2 and polyVertexOffset - 1.
                            // In the pentagon example, rotated corner 2 uses triangle 0 (corners
                            // 0, 1, 2) and triangle 1 (corners 0, 2, 3).
                            Vector3 faceNormal = BasePolygon.ComputeFaceNormal(this, polyIndex, polyVertexOffset - 2 + j);
                            if (!buildMeshInVertexColor)
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalTextured[count].Normal = faceNormal;
                                    vertsPositionNormalTextured[count].Tu = vag.u;
                                    vertsPositionNormalTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalTextured2 != null)
                                    {
                                        vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalTextured2[count].Normal = smoothNormal;
                                        vertsPositionNormalTextured2[count].Tu = vag.u;
                                        vertsPositionNormalTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormal[count].Normal = faceNormal;
                                    if (vertsPositionNormal2 != null)
                                    {
                                        vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormal2[count].Normal = smoothNormal;
                                    }
                                }

                            }
                            else
                            {
                                if (meshTextured)
                                {
                                    vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                    vertsPositionNormalColoredTextured[count].SetNormal(faceNormal);
                                    vertsPositionNormalColoredTextured[count].Color = vertexColor;
                                    vertsPositionNormalColoredTextured[count].Tu = vag.u;
                                    vertsPositionNormalColoredTextured[count].Tv = vag.v;
                                    if (vertsPositionNormalColoredTextured2 != null)
                                    {
                                        vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                                        vertsPositionNormalColoredTextured2[count].SetNormal(smoothNormal);
                                        vertsPositionNormalColoredTextured2[count].Color = vertexColor;
                                        vertsPositionNormalColoredTextured2[count].Tu = vag.u;
                                        vertsPositionNormalColoredTextured2[count].Tv = vag.v;
                                    }
                                }
                                else
                                {
                                    vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                    vertsPositionNormalColored[count].Normal = faceNormal;
                                    vertsPositionNormalColored[count].Color = vertexColor;
                                    if (vertsPositionNormalColored2 != null)
                                    {
                                        vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                                        vertsPositionNormalColored2[count].Normal = smoothNormal;
                                        vertsPositionNormalColored2[count].Color = vertexColor;
                                    }

                                }
                            }
                            // Once this loop ends, count has grown by two for the middle corner,
                            // one slot for each triangle it borders.
                            count++;
                        }
                    }
                }
            }
        }
    }
}
