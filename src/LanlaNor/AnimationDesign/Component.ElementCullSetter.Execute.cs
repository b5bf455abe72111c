/*
 * Updates visibility flags and mesh vertex positions for one Component, one batch at a time. A
 * single Execute call finds the first work list that is set on the ElementCullSetter and processes
 * only its slice, from startPosition up to but not including endPosition. Some lists are passed to
 * helper methods of this class. The preset, reset and mesh-position lists are handled inline.
 * Preset and reset work writes into one of four parallel sets of cull arrays on the component,
 * chosen by presentTargetIndex, while mesh-position work copies each vertex's position from the
 * component's geometry arrays into the matching vertex buffer held by mesh.
 */
using System.Windows.Forms;


using SlimDX;
using SlimDX.Direct3D9;

using WorkShop = global::LanlaNor.AnimationDesign;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {
        private partial class ElementCullSetter
        {
            /// <summary>
            /// Only the first non-null list field, in the fixed order tested below, is processed.
            /// If several lists are set on one setter, the later ones are ignored by this call.
            /// Every branch covers indices startPosition (inclusive) to endPosition (exclusive), so
            /// a slice with start equal to end writes nothing. The setter is still marked done in
            /// that case.
            /// </summary>
            public void Execute()
            {
                // done is set only as the last step, so after one completed run any further call
                // on this setter returns without touching any array. If a branch throws, done
                // stays false.
                if (this.done)
                    return;

                // Starts from Cull.None, the Direct3D 9 mode with no back-face culling, and keeps
                // it when component is null. The preset branches compute real hidden flags only
                // while the mode is still None.
                SlimDX.Direct3D9.Cull faceCullMode = SlimDX.Direct3D9.Cull.None;
                if (this.component != null)
                {
                    // An instance takes the cull mode from the character object of its
                    // instanceSourceBaseComponent, so it follows the component it was made from
                    // rather than its own characterHolder.
                    if (this.component.IsInstance)
                    {
                        faceCullMode = this.component.instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
                    }
                    else
                    {
                        // A non-instance reads the mode from its own characterHolder. Both
                        // characterHolder and CharacterObject are dereferenced here, so either
                        // being null throws.
                        faceCullMode = this.component.characterHolder.CharacterObject.FaceCullMode;
                    }
                }

                // Each list in this first group is handed entirely to a helper method of this
                // class. Because they are tested before the preset lists, any of them takes
                // priority when set.
                if (this.vertsToAdvanceInview != null)
                {
                    this.AdvanceVerticesInView();

                }
                else if (this.verticesToUpdateScreenPosition != null)
                {
                    this.UpdateVertexScreenPosition();

                }
                else if (this.verticesToUpdateSubobjectRenderData != null)
                {
                    this.UpdateSubobjectRenderData();

                }
                else if (this.polysToSetFacingStatus != null)
                {
                    this.SetPolygonFacingStatus();

                }
                else if (this.vertsToPreset != null)
                {
                    // The component keeps four parallel vertex cull arrays. presentTargetIndex 1,
                    // 2 or 3 picks the matching one, and 0 or any other value falls back to
                    // ar_VertexCullInfos0. Example: presentTargetIndex 2 makes every write below
                    // go to ar_VertexCullInfos2.
                    bool[] array_Hidden = this.component.ar_VertexCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_VertexCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_VertexCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_VertexCullInfos3;

                    bool[] array_HiddenISO = this.component.ar_ISOVertexCullInfos0;

                    if (this.presentTargetIndex == 1)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos3;

                    // The explicit casts require characterHolder to be a CharacterHolder,
                    // otherwise they throw InvalidCastException. The holder's isInstance flag, its
                    // creating flag and the cull mode together decide whether flags are computed
                    // or forced.
                    bool isVarCompBeingCreated = ((CharacterHolder)this.component.characterHolder).isInstance;
                    // Per-vertex hidden flags are computed only when all three conditions hold:
                    // the cull mode is None, the holder is not an instance, and the holder is not
                    // creating. Example: a holder with creating true, or any cull mode other than
                    // None, sends the whole slice to the branch that marks every vertex hidden.
                    if (faceCullMode == SlimDX.Direct3D9.Cull.None && !isVarCompBeingCreated && !((CharacterHolder)this.component.characterHolder).creating)
                    {
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.vertsToPreset[i].vertexIndexInArray] = IsVertexHidden(((InstanceVertex)this.vertsToPreset[i]).vertex);
                            }
                        }
                        else
                        {
                            // Each vertex in the slice gets its flag from IsVertexHidden. The flag
                            // is stored at the vertex's own vertexIndexInArray rather than at i,
                            // so the list order need not match the array order.
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.vertsToPreset[i].vertexIndexInArray] = IsVertexHidden(this.vertsToPreset[i]);
                            }
                        }
                    }
                    else
                    {
                        // Forced-hidden path: every vertex in the slice is flagged true at its
                        // vertexIndexInArray, and both loops write the same value whether or not
                        // the holder is an instance.
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.vertsToPreset[i].vertexIndexInArray] = true;
                            }
                        }
                        else
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.vertsToPreset[i].vertexIndexInArray] = true;
                            }
                        }
                    }
                }
                else if (this.edgesToPreset != null)
                {
                    // Edge cull arrays use the same four-way choice by presentTargetIndex.
                    // ar_EdgeCullInfos0 is the default for 0 or any value other than 1, 2 and 3.
                    bool[] array_Hidden = this.component.ar_EdgeCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_EdgeCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_EdgeCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_EdgeCullInfos3;

                    bool isVarCompBeingCreated = ((CharacterHolder)this.component.characterHolder).isInstance;
                    // Uses the same three-part test as for vertices. Only when there is no face
                    // culling, the holder is not an instance and no creation is in progress is
                    // each edge's flag taken from IsEdgeHidden. Otherwise every edge in the slice
                    // is marked hidden.
                    if (faceCullMode == SlimDX.Direct3D9.Cull.None && !isVarCompBeingCreated && !((CharacterHolder)this.component.characterHolder).creating)
                    {
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.edgesToPreset[i].edgeIndexInArray] = IsEdgeHidden(((InstanceEdge)this.edgesToPreset[i]).edge);
                            }
                        }
                        else
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                // Each flag lands at the edge's edgeIndexInArray, not at the loop
                                // position i.
                                array_Hidden[this.edgesToPreset[i].edgeIndexInArray] = IsEdgeHidden(this.edgesToPreset[i]);
                            }
                        }
                    }
                    else
                    {
                        // Both inner loops write true at edgeIndexInArray, so instance and
                        // non-instance holders end up with the same forced-hidden result.
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.edgesToPreset[i].edgeIndexInArray] = true;
                            }
                        }
                        else
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.edgesToPreset[i].edgeIndexInArray] = true;
                            }
                        }
                    }
                }
                else if (this.polysToPreset != null)
                {
                    // Polygon cull arrays are chosen the same way. Unlike the vertex and edge
                    // presets, this one copies each polygon's own hidden field instead of calling
                    // a helper.
                    bool[] array_Hidden = this.component.ar_PolygonCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_PolygonCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_PolygonCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_PolygonCullInfos3;

                    bool isVarCompBeingCreated = ((CharacterHolder)this.component.characterHolder).isInstance;
                    // When the three conditions hold, each stored flag mirrors the polygon's
                    // hidden field. Otherwise every polygon in the slice is flagged hidden.
                    if (faceCullMode == SlimDX.Direct3D9.Cull.None && !isVarCompBeingCreated && !((CharacterHolder)this.component.characterHolder).creating)
                    {
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[((InstancePolygon)this.polysToPreset[i]).polyIndexInArray] = ((InstancePolygon)this.polysToPreset[i]).polygon.hidden;

                            } // for( int i = startPosition; i < endPosition; i++ )
                        }
                        else
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                // The polygon's hidden value is copied into its polyIndexInArray
                                // slot of the chosen array.
                                array_Hidden[this.polysToPreset[i].polyIndexInArray] = this.polysToPreset[i].hidden;
                            }
                        }
                    }
                    else
                    {
                        // Forced-hidden path. For an instance holder the slot index is read
                        // through an InstancePolygon cast, otherwise from the polygon directly.
                        // Either way the stored value is true.
                        if (isVarCompBeingCreated)
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[((InstancePolygon)this.polysToPreset[i]).polyIndexInArray] = true;
                            }
                        }
                        else
                        {
                            for (int i = this.startPosition; i < this.endPosition; i++)
                            {
                                array_Hidden[this.polysToPreset[i].polyIndexInArray] = true;
                            }
                        }
                    }
                }
                else if (this.polysToSetFaceVisibleStatus != null)
                {
                    // This second group of lists is again handed to helpers. These lists are
                    // reached only when no list tested earlier is set.
                    this.SetFaceVisibleStatus();

                }
                else if (this.polysToSetCullStatus != null)
                {
                    this.SetCullStatusFromFaceVisiblity();

                }
                else if (this.polysToSetCameraFacingStatus != null)
                {
                    this.SetCameraFacingStatusFromFaceFacings();

                }
                else if (this.vertsToSetCullStatus != null)
                {
                    // The per-element cull-status helpers for vertices, edges and polygons come
                    // after the face-visibility and camera-facing lists in the priority order.
                    this.SetVertexCullStatus();

                }
                else if (this.edgesToSetCullStatus != null)
                {
                    this.SetEdgeCullStatus();

                }
                else if (this.polysToSetCullStatus2 != null)
                {
                    this.SetPolygonCullStatus();

                }
                else if (this.vertsToReset != null)
                {
                    // Reset clears hidden flags. The vertex cull array is chosen by
                    // presentTargetIndex exactly as in the preset branch, and then every vertex in
                    // the slice gets false.
                    bool[] array_Hidden = this.component.ar_VertexCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_VertexCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_VertexCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_VertexCullInfos3;

                    bool[] array_HiddenISO = this.component.ar_ISOVertexCullInfos0;

                    if (this.presentTargetIndex == 1)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_HiddenISO = this.component.ar_ISOVertexCullInfos3;

                    // Both IsInstance paths read vertexIndexInArray straight from the list entry
                    // and write false, so instance and plain components reset the same way.
                    if (this.component.IsInstance)
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            array_Hidden[this.vertsToReset[i].vertexIndexInArray] = false;
                        }
                    }
                    else
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            array_Hidden[this.vertsToReset[i].vertexIndexInArray] = false;
                        }
                    }
                }
                else if (this.edgesToReset != null)
                {
                    // The edge reset picks its array by the same presentTargetIndex rule and
                    // clears the flag at each edge's edgeIndexInArray.
                    bool[] array_Hidden = this.component.ar_EdgeCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_EdgeCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_EdgeCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_EdgeCullInfos3;


                    if (this.component.IsInstance)
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            array_Hidden[this.edgesToReset[i].edgeIndexInArray] = false;
                        }
                    }
                    else
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            array_Hidden[this.edgesToReset[i].edgeIndexInArray] = false;
                        }
                    }
                }
                else if (this.polysToReset != null)
                {
                    // The polygon reset writes two arrays, both chosen by presentTargetIndex: the
                    // visibility records in ar_BasePolygonVisibleInfos and the polygon cull flags.
                    // The same index rule applies to both, so they always refer to the same target
                    // set.
                    BasePolygonVisibleInfo[] arStruct_BasePolyVisInfo = this.component.ar_BasePolygonVisibleInfos0;
                    if (this.presentTargetIndex == 1)
                        arStruct_BasePolyVisInfo = this.component.ar_BasePolygonVisibleInfos1;
                    else if (this.presentTargetIndex == 2)
                        arStruct_BasePolyVisInfo = this.component.ar_BasePolygonVisibleInfos2;
                    else if (this.presentTargetIndex == 3)
                        arStruct_BasePolyVisInfo = this.component.ar_BasePolygonVisibleInfos3;


                    bool[] array_Hidden = this.component.ar_PolygonCullInfos0;
                    if (this.presentTargetIndex == 1)
                        array_Hidden = this.component.ar_PolygonCullInfos1;
                    else if (this.presentTargetIndex == 2)
                        array_Hidden = this.component.ar_PolygonCullInfos2;
                    else if (this.presentTargetIndex == 3)
                        array_Hidden = this.component.ar_PolygonCullInfos3;

                    // For an instance component each entry must be an InstancePolygon, or the cast
                    // throws. The wrapper's polyIndexInArray addresses this component's arrays,
                    // while the hidden test and the vertex count come from the wrapped source
                    // polygon.
                    if (this.component.IsInstance)
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            InstancePolygon polyInstance = (InstancePolygon)this.polysToReset[i];
                            Polygon poly = polyInstance.polygon;
                            // The cull flag is cleared for every polygon in the slice whether it
                            // is hidden or not. Only the visibility record depends on hidden.
                            array_Hidden[polyInstance.polyIndexInArray] = false;
                            // A polygon whose source is hidden keeps whatever visibility flags it
                            // already had, because none are set here.
                            if (!poly.hidden)
                            {
                                // Sets one visibility flag for each j below the vertex count minus
                                // 2, reading the count from the source component's
                                // ar_PolyVertexInfos. Example: with numVertexs_XXX 5, j runs 0, 1,
                                // 2 and sets visibles0, visibles1 and visiblesExtended[0]. A
                                // 3-vertex polygon sets only visibles0, and fewer than 3 vertices
                                // set nothing.
                                for (int j = 0; j < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; j++)
                                {
                                    // The first two flags are separate fields. From the third flag
                                    // on, j maps to visiblesExtended[j - 2].
                                    switch (j)
                                    {
                                        case 0:
                                            arStruct_BasePolyVisInfo[polyInstance.polyIndexInArray].visibles0 = true;
                                            break;
                                        case 1:
                                            arStruct_BasePolyVisInfo[polyInstance.polyIndexInArray].visibles1 = true;
                                            break;

                                        default:
                                            // Writing here requires visiblesExtended to hold at
                                            // least numVertexs_XXX - 4 entries. Example: 6
                                            // vertices reach j = 3, which writes
                                            // visiblesExtended[1] and so needs 2 entries. A
                                            // shorter array throws IndexOutOfRangeException.
                                            arStruct_BasePolyVisInfo[polyInstance.polyIndexInArray].visiblesExtended[j - 2] = true;
                                            break;
                                    } // switch( j ) 
                                }
                            }
                        } // for( int i = this.startPosition; i < this.endPosition; i++ )
                    }
                    else
                    {
                        for (int i = this.startPosition; i < this.endPosition; i++)
                        {
                            // A plain component stores Polygon objects directly. The polygon's own
                            // polyIndexInArray addresses the vertex-count lookup and both written
                            // arrays.
                            Polygon poly = (Polygon)this.polysToReset[i];
                            array_Hidden[poly.polyIndexInArray] = false;
                            if (!poly.hidden)
                            {
                                // Follows the same n - 2 rule as the instance path, but the count
                                // is read at the polygon's own index.
                                for (int j = 0; j < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            arStruct_BasePolyVisInfo[poly.polyIndexInArray].visibles0 = true;
                                            break;
                                        case 1:
                                            arStruct_BasePolyVisInfo[poly.polyIndexInArray].visibles1 = true;
                                            break;

                                        default:
                                            arStruct_BasePolyVisInfo[poly.polyIndexInArray].visiblesExtended[j - 2] = true;
                                            break;
                                    } // switch( j ) 
                                }
                            }
                        } // for( int i = this.startPosition; i < this.endPosition; i++ )
                    }
                }
                else if (this.vertsToSetRender != null)
                {
                    // Render-vertex lists are delegated to SetRenderVertices or
                    // SetRenderVerticesInt, and only one of the two runs per call.
                    this.SetRenderVertices();
                }
                else if (this.vertsToSetRenderInt != null)
                {
                    this.SetRenderVerticesInt();
                }
                else if (this.vertsPositionNormalTextured != null)
                {
                    // Copies each vertex's current position, vPos_XXX from ar_VertexGeometryInfos,
                    // into every mesh vertex it maps to in the position-normal-textured buffer of
                    // mesh. The vertex's entry in ar_VertexMeshVerticesIndexInfos lists
                    // numMeshVerts targets: the first eight in meshVerticesIndex0 to
                    // meshVerticesIndex7 and the rest in meshVerticesIndicesExtended.
                    for (int i = this.startPosition; i < this.endPosition; i++)
                    {
                        // Entries must be Vertex objects, or the cast throws InvalidCastException.
                        Vertex vertex = (Vertex)this.vertsPositionNormalTextured[i];
                        // Example: numMeshVerts 10 writes through meshVerticesIndex0 to
                        // meshVerticesIndex7 and then meshVerticesIndicesExtended[0] and [1].
                        // numMeshVerts 0 writes nothing for that vertex.
                        for (int j = 0; j < this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].numMeshVerts; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    // The continue inside the switch moves on to the next j. A
                                    // target index at or beyond the buffer's Length is skipped,
                                    // and the remaining targets of the same vertex are still
                                    // written.
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 1:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 2:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 3:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 4:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 5:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 6:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 7:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7 >= this.mesh.vertsPositionNormalTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;

                                default:
                                    // From j = 8 on, targets come from
                                    // meshVerticesIndicesExtended[j - 8]. The bounds test is
                                    // written as an if here, but it has the same effect of
                                    // skipping indices that fall outside the buffer.
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8] <
                                            this.mesh.vertsPositionNormalTextured.Length)
                                    {
                                        this.mesh.vertsPositionNormalTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8]].
                                            Position = this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    } // if
                                    break;
                            } // switch( j ) 
                        }
                    } // for( int i = this.startPosition; i < this.endPosition; i++ )
                }
                else if (this.vertsPositionNormal != null)
                {
                    // The same position copy as above, aimed at the position-normal buffer of
                    // mesh. Each bounds test is against this buffer's own Length.
                    for (int i = this.startPosition; i < this.endPosition; i++)
                    {
                        Vertex vertex = (Vertex)this.vertsPositionNormal[i];
                        // numMeshVerts again decides how many targets each vertex has, using the
                        // same field and extended-array split as the textured branch.
                        for (int j = 0; j < this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].numMeshVerts; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 1:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 2:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 3:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 4:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 5:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 6:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 7:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7 >= this.mesh.vertsPositionNormal.Length)
                                        continue;
                                    this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;

                                default:
                                    // Targets past the eighth come from the extended index array
                                    // at j - 8, and out-of-range targets are skipped.
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8] <
                                            this.mesh.vertsPositionNormal.Length)
                                    {
                                        this.mesh.vertsPositionNormal[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8]].
                                            Position = this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    } // if
                                    break;
                            } // switch( j ) 
                        }
                    } // for( int i = this.startPosition; i < this.endPosition; i++ )
                }
                else if (this.vertsPositionNormalColored != null)
                {
                    // The same position copy, aimed at the position-normal-colored buffer of mesh
                    // and bounded by that buffer's Length.
                    for (int i = this.startPosition; i < this.endPosition; i++)
                    {
                        // The cast requires every entry to be a Vertex.
                        Vertex vertex = (Vertex)this.vertsPositionNormalColored[i];
                        for (int j = 0; j < this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].numMeshVerts; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 1:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 2:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 3:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 4:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 5:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 6:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;
                                case 7:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7 >= this.mesh.vertsPositionNormalColored.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7].Position =
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    break;

                                default:
                                    // The extended targets follow the same j - 8 mapping and skip
                                    // rule as the other buffers.
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8] <
                                            this.mesh.vertsPositionNormalColored.Length)
                                    {
                                        this.mesh.vertsPositionNormalColored[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8]].
                                            Position = this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    } // if
                                    break;
                            } // switch( j ) 
                        }
                    } // for( int i = this.startPosition; i < this.endPosition; i++ )
                }
                else if (this.vertsPositionNormalColoredTextured != null)
                {
                    // The position-normal-colored-textured buffer uses the same mapping, bounds
                    // tests and skip rules as the branches above. The difference is that each
                    // element is updated by calling SetPosition instead of assigning Position.
                    for (int i = this.startPosition; i < this.endPosition; i++)
                    {
                        // The cast requires every entry to be a Vertex.
                        Vertex vertex = (Vertex)this.vertsPositionNormalColoredTextured[i];
                        for (int j = 0; j < this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].numMeshVerts; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    // The target index must be below this buffer's Length to reach
                                    // this call. Larger indices are skipped by the continue above.
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex0].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 1:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex1].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 2:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex2].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 3:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex3].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 4:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex4].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 5:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex5].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 6:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex6].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;
                                case 7:
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7 >= this.mesh.vertsPositionNormalColoredTextured.Length)
                                        continue;
                                    this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndex7].SetPosition(
                                        this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    break;

                                default:
                                    // Extended targets are written through SetPosition only when
                                    // their index is below the buffer's Length.
                                    if (this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8] <
                                            this.mesh.vertsPositionNormalColoredTextured.Length)
                                    {
                                        this.mesh.vertsPositionNormalColoredTextured[this.component.ar_VertexMeshVerticesIndexInfos[vertex.vertexIndexInArray].meshVerticesIndicesExtended[j - 8]].
                                            SetPosition(this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    } // if
                                    break;
                            }
                        }
                    } // for( int i = this.startPosition; i < this.endPosition; i++ )
                }
                // Set after whichever branch ran, including the case where no list was set at all.
                // From then on, this setter does nothing on later calls.
                this.done = true;
            }
        }
    }
}
