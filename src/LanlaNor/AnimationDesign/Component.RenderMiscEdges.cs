/*
 * Draws the line overlays of one mesh component for whichever viewport is being presented: hard,
 * open, flagged, UV-seam, subdivision and selected edges. For each kind it first picks the
 * per-present-target index buffer, taken from the component itself or, for an instance, from
 * instanceSourceComponent, and chooses short or int by whether renderEdgeIndicesShort is set. It
 * then works out a colour from holder, selection, freeze and preview state. Drawing goes through
 * the GPU buffers, which are refilled from the CPU index arrays and have their drawn count
 * recorded per target while the visibility check is on, or straight from the CPU arrays. Instances
 * draw only hard edges, and other components draw the kinds in the order hard, open, flagged,
 * UV-seam, subdivision, selected.
 */
using System;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using Color = System.Drawing.Color;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Draws a component's special edges for the current present target: hard, open, flagged,
        /// UV-seam, subdivision and selected. Each kind uses short or int indices, buffered or
        /// direct drawing, and its own colour rules. Kinds with a zero count or without
        /// vertsPositionColored are skipped.
        /// </summary>
        private void RenderMiscEdges(Device dev, VertexBuffer vb, IndexBuffer ibShort, IndexBuffer ibInt, float zOffsetScaler, bool isObjectSelected, Color colorNormalEdge)
        {
            // The visibility-check setting is read once per call, so every edge kind in one call
            // follows the same refill decision.
            var isStatusUpdateEnabled = IsItemVisibleCheckEnabled;

            // Starts false, so when the selected present target is being drawn with preview off,
            // open edges take the branch that can keep OpenEdgeColor or fall to
            // HardEdgeColorInactive.
            var isSelectedOrPreview = false;
            // isSelectedOrPreview is true when preview in the selected viewport is on, or when the
            // current present target is not the selected one. It only affects open-edge colours.
            if (modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled || (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected == false))
            {
                // Either condition alone is enough. A non-selected viewport with preview off sets
                // the flag just as preview mode does on the selected one.
                isSelectedOrPreview = true;
            }

            // Each edge kind has a short/int buffer pair, one per present target, indexed by
            // CurrentPresentTargetIndex. Only one of each pair is assigned, chosen by whether this
            // component's renderEdgeIndicesShort is non-null. The buffered branches below test
            // only the Short buffer and take the Int one otherwise, so the Int entry must be set
            // whenever the Short one is null.
            IndexBuffer indexBufferForRenderEdgeIndicesShort_Selected = null;
            // Both locals start null, so whichever one is not assigned below stays null, and that
            // null is what steers the selected-edge draw to the other buffer.
            IndexBuffer indexBufferForRenderEdgeIndicesInt_Selected = null;

            // Instances read the buffers owned by instanceSourceComponent. The short or int choice
            // still follows this component's renderEdgeIndicesShort.
            if (IsInstance)
            {
                // The short or int test reads renderEdgeIndicesShort, the general edge array,
                // rather than the selected-edge arrays themselves. All six edge kinds below repeat
                // this same test, so every kind of one component uses the same index width.
                if (renderEdgeIndicesShort != null)
                {
                    // The index must lie within the source's per-target array. A
                    // CurrentPresentTargetIndex beyond its length throws IndexOutOfRangeException
                    // before anything is drawn.
                    indexBufferForRenderEdgeIndicesShort_Selected = instanceSourceComponent.renderEdgeIndicesShortIBs_Selected[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderEdgeIndicesInt_Selected = instanceSourceComponent.renderEdgeIndicesIntIBs_Selected[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                // A non-instance component reads its own per-target arrays, with the same short or
                // int choice as the instance branch.
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderEdgeIndicesShort_Selected = renderEdgeIndicesShortIBs_Selected[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderEdgeIndicesInt_Selected = renderEdgeIndicesIntIBs_Selected[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // Hard-edge pair. The instance branch further down reads only this pair, so for an
            // instance it is the only one of the six pairs whose value affects what is drawn.
            IndexBuffer indexBufferForRenderHardEdgeIndicesShort = null;
            IndexBuffer indexBufferForRenderHardEdgeIndicesInt = null;

            if (IsInstance)
            {
                if (renderEdgeIndicesShort != null)
                {
                    // An instance's hard edges reuse the source's GPU buffer for this target, so a
                    // refill below writes this instance's indices into the buffer the source also
                    // draws from.
                    indexBufferForRenderHardEdgeIndicesShort = instanceSourceComponent.renderEdgeIndicesShortIBs_Hard[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderHardEdgeIndicesInt = instanceSourceComponent.renderEdgeIndicesIntIBs_Hard[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderHardEdgeIndicesShort = renderEdgeIndicesShortIBs_Hard[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderHardEdgeIndicesInt = renderEdgeIndicesIntIBs_Hard[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // The Hard2 buffers carry the flagged edges drawn with HardenSoftenFlaggedEdgeColor
            // further down.
            IndexBuffer indexBufferForRenderHardEdgeIndices2Short = null;
            // Both Hard2 locals start null, so exactly one of them is set by the branches below
            // and the other stays null.
            IndexBuffer indexBufferForRenderHardEdgeIndices2Int = null;
            if (IsInstance)
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderHardEdgeIndices2Short = instanceSourceComponent.renderEdgeIndicesShortIBs_Hard2[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderHardEdgeIndices2Int = instanceSourceComponent.renderEdgeIndicesIntIBs_Hard2[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderHardEdgeIndices2Short = renderEdgeIndicesShortIBs_Hard2[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderHardEdgeIndices2Int = renderEdgeIndicesIntIBs_Hard2[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // Open-edge pair, read only by the non-instance open-edge block. Unlike the flagged,
            // UV-seam, subdivision and selected kinds, that block is not wrapped in the
            // navigation-hiding test.
            IndexBuffer indexBufferForRenderOpenEdgeIndicesShort = null;
            IndexBuffer indexBufferForRenderOpenEdgeIndicesInt = null;
            if (IsInstance)
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderOpenEdgeIndicesShort = instanceSourceComponent.renderEdgeIndicesShortIBs_Open[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderOpenEdgeIndicesInt = instanceSourceComponent.renderEdgeIndicesIntIBs_Open[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderOpenEdgeIndicesShort = renderEdgeIndicesShortIBs_Open[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderOpenEdgeIndicesInt = renderEdgeIndicesIntIBs_Open[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // UV-seam pair. Its draws also pass !showUVSeam, which is the only computed value in
            // that argument anywhere in this method.
            IndexBuffer indexBufferForRenderUVSeamEdgeIndicesShort = null;
            IndexBuffer indexBufferForRenderUVSeamEdgeIndicesInt = null;
            if (IsInstance)
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderUVSeamEdgeIndicesShort = instanceSourceComponent.renderEdgeIndicesShortIBs_UVSeam[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderUVSeamEdgeIndicesInt = instanceSourceComponent.renderEdgeIndicesIntIBs_UVSeam[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderUVSeamEdgeIndicesShort = renderEdgeIndicesShortIBs_UVSeam[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderUVSeamEdgeIndicesInt = renderEdgeIndicesIntIBs_UVSeam[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // Subdivision pair, drawn with one of the two shared normal colours chosen by
            // edgeColorSwitched.
            IndexBuffer indexBufferForRenderSubdEdgeIndicesShort = null;
            IndexBuffer indexBufferForRenderSubdEdgeIndicesInt = null;
            if (IsInstance)
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderSubdEdgeIndicesShort = instanceSourceComponent.renderEdgeIndicesShortIBs_Subd[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderSubdEdgeIndicesInt = instanceSourceComponent.renderEdgeIndicesIntIBs_Subd[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }
            else
            {
                if (renderEdgeIndicesShort != null)
                {
                    indexBufferForRenderSubdEdgeIndicesShort = renderEdgeIndicesShortIBs_Subd[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
                else
                {
                    indexBufferForRenderSubdEdgeIndicesInt = renderEdgeIndicesIntIBs_Subd[modelDesigner.graphicWindow.CurrentPresentTargetIndex];
                }
            }

            // Instances draw only hard edges, using the source component's vertices. Open,
            // flagged, UV-seam, subdivision and selected edges are drawn only for non-instance
            // components.
            if (IsInstance)
            {
                // The count and the index arrays are this instance's own fields, while the vertex
                // array and its length come from the source, so the instance's indices must
                // address the source's vertices. A null source vertex array skips hard edges
                // entirely.
                if ((numRenderHardEdges > 0) && (instanceSourceComponent.vertsPositionColored != null))
                {
                    // Navigation hiding suppresses hard edges unless
                    // ExceptHardEdgesOnHideSubobjectsOnViewPortNavigation is set. The same pair of
                    // flags guards the non-instance hard edges.
                    if ((HideSubobjectsOnViewPortNavigation == false) || ExceptHardEdgesOnHideSubobjectsOnViewPortNavigation)
                    {
                        // Color.Empty never reaches a draw, because each branch of the if/else
                        // below assigns colorHardEdge.
                        var colorHardEdge = Color.Empty;
                        // Instance hard-edge colours follow this order. The holder's special edge
                        // colour wins, then the selected or inactive hard colour. That applies
                        // only while neither the holder nor this component is frozen and
                        // ShowHardEdgeColor is on.
                        if (ShowHardEdgeColor && ((characterHolder == null) || (characterHolder.freezed == false)) && (Freezed == false))
                        {
                            // The holder's special colour is checked before selection, so a
                            // selected character in special-edge mode still shows specialColor
                            // instead of HardEdgeColor.
                            if ((characterHolder != null) && characterHolder.isInSpecialEdgeColor)
                            {
                                colorHardEdge = characterHolder.specialColor;
                            }
                            else if (CharacterSelected)
                            {
                                colorHardEdge = ModelDesigner.HardEdgeColor;
                            }
                            else
                            {
                                colorHardEdge = ModelDesigner.HardEdgeColorInactive;
                            }
                        }
                        else
                        {
                            // C# binds && tighter than ||, so this reads as (holder set and
                            // frozen) or Freezed. The component's own Freezed flag picks the
                            // freeze colour even when characterHolder is null.
                            if ((characterHolder != null) && characterHolder.freezed || Freezed)
                            {
                                // EdgeColorFreeze is stored as an integer and turned into a Color
                                // with Color.FromArgb(int), so its alpha byte is taken from the
                                // stored value.
                                colorHardEdge = Color.FromArgb(ModelDesigner.EdgeColorFreeze);
                            }
                            else if (CharacterSelected && (Freezed == false))
                            {
                                // Selected, unfrozen instances use the instance's own
                                // edgeNormalColorInstance. Unselected ones use the shared inactive
                                // instance colour.
                                colorHardEdge = Color.FromArgb(edgeNormalColorInstance);
                            }
                            else
                            {
                                // Reached when the instance is neither frozen nor selected, or
                                // when only the component's Freezed flag is false and
                                // CharacterSelected is false.
                                colorHardEdge = Color.FromArgb(ModelDesigner.EdgeNormalColorInactiveInstance);
                            }
                        }

                        // The buffered path hands vb and a per-target index buffer to the draw.
                        // The direct path below passes only the CPU index and vertex arrays.
                        if (useBufferedRendering)
                        {
                            // A null short buffer here means int indices were chosen at the top of
                            // the method, so the else branch uses the int buffer, which must then
                            // be non-null.
                            if (indexBufferForRenderHardEdgeIndicesShort != null)
                            {
                                if (isStatusUpdateEnabled)
                                {
                                    // The per-target count is recorded only while the visibility
                                    // check is on, and the buffer is refilled from the CPU array
                                    // at the same time. When the check is off, the draw uses
                                    // whatever the buffer already holds for this present target.
                                    // Lock(0, 0) maps the whole buffer, and the seek makes
                                    // WriteRange overwrite from the first index. Unlock runs
                                    // before the stream is disposed.
                                    numRenderHardEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges;
                                    var stream = indexBufferForRenderHardEdgeIndicesShort.Lock(0, 0, LockFlags.None);
                                    stream.Seek(0, SeekOrigin.Begin);
                                    // WriteRange writes every element of renderHardEdgeIndices, so
                                    // the locked buffer must hold at least that many indices.
                                    stream.WriteRange(renderHardEdgeIndices);
                                    indexBufferForRenderHardEdgeIndicesShort.Unlock();
                                    stream.Dispose();
                                }

                                // Short index buffers cap the draw count at ushort.MaxValue. For
                                // example, 70000 hard edges are passed as 65535. The flag after
                                // the index array is true for short arrays and for the clamped int
                                // fallback. It is false only when int indices are drawn at their
                                // full count.
                                DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, instanceSourceComponent.vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges), renderHardEdgeIndices, true, instanceSourceComponent.vertsPositionColored, vb, indexBufferForRenderHardEdgeIndicesShort, isObjectSelected);
                            }
                            else
                            {
                                if (isStatusUpdateEnabled)
                                {
                                    // This is the same per-target slot that the short branch
                                    // writes. Only one of the two branches runs in a call, so the
                                    // slot holds the count for whichever index width was used.
                                    numRenderHardEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges;
                                    var stream = indexBufferForRenderHardEdgeIndicesInt.Lock(0, 0, LockFlags.None);
                                    stream.Seek(0, SeekOrigin.Begin);
                                    stream.WriteRange(renderHardEdgeIndicesInt);
                                    indexBufferForRenderHardEdgeIndicesInt.Unlock();
                                    stream.Dispose();
                                }

                                // No clamp on this draw: 70000 hard edges stay 70000, and the flag
                                // after the index array is false because int indices go through at
                                // their full count.
                                DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, instanceSourceComponent.vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndicesInt, false, instanceSourceComponent.vertsPositionColored, vb, indexBufferForRenderHardEdgeIndicesInt, isObjectSelected);
                            }
                        }
                        else
                        {
                            // The direct path tries the short array first and the int array
                            // second. If both are null, nothing is drawn even though
                            // numRenderHardEdges is positive.
                            if (renderHardEdgeIndices != null)
                            {
                                // Unlike the buffered short draw, this direct short draw passes
                                // numRenderHardEdges without the ushort.MaxValue clamp.
                                DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, instanceSourceComponent.vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndices, true, instanceSourceComponent.vertsPositionColored, isObjectSelected);
                            }
                            else if (renderHardEdgeIndicesInt != null)
                            {
                                // Every frame that reaches the direct int path sets
                                // numberVerticesOverMaxShort on the holder's window. It goes
                                // through characterHolder.modelDesigner, so the holder must be
                                // non-null here too.
                                var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                // Within this method the flag is only ever set to true. Each
                                // direct int draw of any edge kind sets it again on every call.
                                modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                // When the software device could not be created, int indices are
                                // drawn through the 16-bit path with the count clamped to 65535.
                                // Otherwise the full int count is drawn.
                                if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                {
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, instanceSourceComponent.vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges), renderHardEdgeIndicesInt, true, instanceSourceComponent.vertsPositionColored, isObjectSelected);
                                }
                                else
                                {
                                    var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, instanceSourceComponent.vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndicesInt, false, instanceSourceComponent.vertsPositionColored, isObjectSelected);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // characterHolder is dereferenced here without a check, so a non-instance
                // component must have one. When the holder has an instanceCharacterHolder, none of
                // the edge kinds below are drawn.
                if ((characterHolder.instanceCharacterHolder == null) && (IsInstance == false))
                {
                    // Edge count above which buffered hard and open edges drop the highlight width
                    // to 1, when EdgeWidth also returns 1.
                    var shortIndicesLimitNumEdges = 2000;

                    // Non-instance hard edges need a positive count and the component's own vertex
                    // array. A null vertsPositionColored skips the whole hard-edge block, colour
                    // choice included.
                    if ((numRenderHardEdges > 0) && (vertsPositionColored != null))
                    {
                        if ((HideSubobjectsOnViewPortNavigation == false) || ExceptHardEdgesOnHideSubobjectsOnViewPortNavigation)
                        {
                            // Declared without a value, so C#'s definite-assignment rule requires
                            // each branch of the chain below to set it before the draw uses it.
                            Color colorHardEdge;

                            // Colour precedence here is texture-mapping object, then creating,
                            // then the hard-edge colour, then freeze. Unlike the instance path,
                            // the component's own Freezed does not block the hard-edge colour.
                            // With ShowHardEdgeColor on, the holder not frozen and Freezed true,
                            // edges still get HardEdgeColor or HardEdgeColorInactive, not the
                            // freeze colour.
                            if ((characterHolder != null) && characterHolder.isTextureMappingObject)
                            {
                                // A texture-mapping holder takes this colour ahead of creating,
                                // selection and freeze state, so even a frozen texture-mapping
                                // object shows TextureObjEdgeColor.
                                colorHardEdge = ModelDesigner.TextureObjEdgeColor;
                            }
                            else if ((characterHolder != null) && characterHolder.creating)
                            {
                                // Creating is tested only after texture mapping, so a holder with
                                // both flags set still gets TextureObjEdgeColor.
                                colorHardEdge = ModelDesigner.CreationEdgeColor;
                            }
                            else if (ShowHardEdgeColor && ((characterHolder == null) || (characterHolder.freezed == false)))
                            {
                                // Reached only with ShowHardEdgeColor on and the holder unfrozen,
                                // so selection alone picks between the active and inactive
                                // hard-edge colours here.
                                if (CharacterSelected)
                                {
                                    colorHardEdge = ModelDesigner.HardEdgeColor;
                                }
                                else
                                {
                                    colorHardEdge = ModelDesigner.HardEdgeColorInactive;
                                }
                            }
                            else
                            {
                                // This fallback is entered when ShowHardEdgeColor is off or the
                                // holder is frozen. In it, a frozen holder or a Freezed component
                                // ends at the freeze colour, and only then is selection looked at.
                                if ((characterHolder != null) && characterHolder.isTextureMappingObject)
                                {
                                    colorHardEdge = ModelDesigner.TextureObjEdgeColor;
                                }
                                else if ((characterHolder != null) && characterHolder.creating)
                                {
                                    colorHardEdge = ModelDesigner.CreationEdgeColor;
                                }
                                else if (((characterHolder != null) && characterHolder.freezed) || Freezed)
                                {
                                    // For example, with ShowHardEdgeColor off and Freezed true on
                                    // a selected component, hard edges take the freeze colour
                                    // rather than edgeNormalColor.
                                    colorHardEdge = Color.FromArgb(ModelDesigner.EdgeColorFreeze);
                                }
                                else if (CharacterSelected && (Freezed == false))
                                {
                                    if (ShowHardEdgeColor)
                                    {
                                        if (CharacterSelected)
                                        {
                                            colorHardEdge = ModelDesigner.HardEdgeColor;
                                        }
                                        else
                                        {
                                            colorHardEdge = ModelDesigner.HardEdgeColorInactive;
                                        }
                                    }
                                    else
                                    {
                                        // With the hard-edge colour off and the character
                                        // selected, hard edges take the component's own
                                        // edgeNormalColor, not the shared inactive colour.
                                        colorHardEdge = Color.FromArgb(edgeNormalColor);
                                    }
                                }
                                else
                                {
                                    // Unselected, unfrozen components with the hard-edge colour
                                    // off fall to the shared EdgeNormalColorInactive.
                                    colorHardEdge = Color.FromArgb(ModelDesigner.EdgeNormalColorInactive);
                                }
                            }

                            if (useBufferedRendering)
                            {
                                // The global width is copied into a local, so lowering it below
                                // affects only this hard-edge draw and leaves
                                // AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth
                                // unchanged.
                                var highlightHardOpenEdgeWidth = AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth;
                                // Worked example: with a global width of 3 and EdgeWidth returning
                                // 1, 2500 hard edges are drawn 1 wide, while 1500 hard edges keep
                                // width 3. The 2000 cut applies per edge kind, so hard and open
                                // edges of one mesh can differ in width.
                                if (highlightHardOpenEdgeWidth > 1)
                                {
                                    // EdgeWidth is called here only when the global width is above
                                    // 1. With a global width of 1 there is nothing to reduce.
                                    var edgeWidth = EdgeWidth(isObjectSelected);
                                    // The test is a strict greater-than, so exactly 2000 hard
                                    // edges keep the wider global width and 2001 drop to 1 when
                                    // EdgeWidth also returns 1.
                                    if ((numRenderHardEdges > shortIndicesLimitNumEdges) && (edgeWidth == 1))
                                    {
                                        //ensure that for each render frame, the each edge could have the same position between
                                        //short and int index buffers, so set it 1 when they are both short or int
                                        highlightHardOpenEdgeWidth = edgeWidth;
                                    }
                                }

                                if (indexBufferForRenderHardEdgeIndicesShort != null)
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        // Records how many hard edges were uploaded for this
                                        // present target. Like the refill itself, it happens only
                                        // while the visibility check is on.
                                        numRenderHardEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges;
                                        var stream = indexBufferForRenderHardEdgeIndicesShort.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderHardEdgeIndices);
                                        indexBufferForRenderHardEdgeIndicesShort.Unlock();
                                        stream.Dispose();
                                    }

                                    // Non-instance hard and open edges, and selected edges, use
                                    // the DrawEdges overload that takes a width, the vertex buffer
                                    // and the index buffer. Flagged, UV-seam and subdivision edges
                                    // use DrawEdgesBuffered, which takes no width.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges), renderHardEdgeIndices, true, vertsPositionColored, isObjectSelected, highlightHardOpenEdgeWidth, vb, indexBufferForRenderHardEdgeIndicesShort);
                                }
                                else
                                {
                                    // Int buffered path for meshes whose indices did not fit the
                                    // short arrays. It uses the same refill, count recording and
                                    // width rule as the short branch.
                                    if (isStatusUpdateEnabled)
                                    {
                                        numRenderHardEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges;
                                        var stream = indexBufferForRenderHardEdgeIndicesInt.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderHardEdgeIndicesInt);
                                        indexBufferForRenderHardEdgeIndicesInt.Unlock();
                                        stream.Dispose();
                                    }

                                    // The int draw passes the full numRenderHardEdges, with no
                                    // ushort clamp, together with the width worked out above.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndicesInt, false, vertsPositionColored, isObjectSelected, highlightHardOpenEdgeWidth, vb, indexBufferForRenderHardEdgeIndicesInt);
                                }
                            }
                            else
                            {
                                // The direct hard-edge draws use the DrawEdges overload without a
                                // width argument, while the direct open-edge draws below pass
                                // edgeWidth explicitly.
                                if (renderHardEdgeIndices != null)
                                {
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndices, true, vertsPositionColored, isObjectSelected);
                                }
                                else if (renderHardEdgeIndicesInt != null)
                                {
                                    // Same direct int path as for instances: it flags the holder's
                                    // window and clamps only when the software device is missing.
                                    var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                    modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                    // When the software device could not be created, the int array
                                    // is drawn with the short flag set and the count clamped, for
                                    // example 80000 edges become 65535.
                                    if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                    {
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges), renderHardEdgeIndicesInt, true, vertsPositionColored, isObjectSelected);
                                    }
                                    else
                                    {
                                        var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderHardEdges, renderHardEdgeIndicesInt, false, vertsPositionColored, isObjectSelected);
                                    }
                                }
                            }
                        }
                    }

                    // Open edges need only a positive count and vertices. They do not depend on
                    // the navigation-hiding flags, on ShowHardEdgeColor or on whether any hard
                    // edges exist.
                    if ((numRenderOpenEdges > 0) && (vertsPositionColored != null))
                    {
                        // This local belongs to the open-edge block and is independent of the
                        // hard-edge colour chosen above.
                        Color colorHardEdge;

                        // Open-edge colour depends on isSelectedOrPreview and CharacterSelected.
                        // With both false the colour is HardEdgeColorInactive. With
                        // isSelectedOrPreview true it is HardEdgeColor or HardEdgeColorInactive by
                        // selection. OpenEdgeColor survives only when isSelectedOrPreview is false
                        // and the character is selected. Texture-mapping and creating states win
                        // over all of these.
                        if (isSelectedOrPreview == false && (CharacterSelected == false))
                        {
                            // This test comes first, so with preview off, the selected target
                            // being drawn and the character unselected, even a texture-mapping or
                            // creating holder gets HardEdgeColorInactive here.
                            colorHardEdge = ModelDesigner.HardEdgeColorInactive;
                        }
                        else if ((characterHolder != null) && characterHolder.isTextureMappingObject)
                        {
                            colorHardEdge = ModelDesigner.TextureObjEdgeColor;
                        }
                        else if ((characterHolder != null) && characterHolder.creating)
                        {
                            colorHardEdge = ModelDesigner.CreationEdgeColor;
                        }
                        else
                        {
                            // OpenEdgeColor is only the starting value. When isSelectedOrPreview
                            // is set it is replaced, so it stays only when the selected target is
                            // drawn without preview and the character is selected.
                            colorHardEdge = ModelDesigner.OpenEdgeColor;
                            if (isSelectedOrPreview)
                            {
                                // Example: preview on and character selected gives HardEdgeColor,
                                // while preview on and character unselected gives
                                // HardEdgeColorInactive.
                                if (CharacterSelected)
                                {
                                    colorHardEdge = ModelDesigner.HardEdgeColor;
                                }
                                else
                                {
                                    colorHardEdge = ModelDesigner.HardEdgeColorInactive;
                                }
                            }
                        }
                        // Boolean objects always show OpenEdgeColor for open edges. This runs
                        // after the chain above, so it overrides texture-mapping, creating and
                        // selection colours alike.
                        if ((characterHolder != null) && characterHolder.isBooleanObj)
                        {
                            colorHardEdge = ModelDesigner.OpenEdgeColor;
                        }

                        // This call runs for every open-edge draw, buffered or direct. The
                        // buffered branch calls EdgeWidth once more for its own width test.
                        var edgeWidth = EdgeWidth(isObjectSelected);

                        // edgeWidth, computed just above, feeds only the direct draws below. The
                        // buffered draws use highlightHardOpenEdgeWidth instead.
                        if (useBufferedRendering)
                        {
                            // Local copy of the global width, as for hard edges, so a reduction
                            // here does not carry over to other kinds or components.
                            var highlightHardOpenEdgeWidth = AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth;
                            if (highlightHardOpenEdgeWidth > 1)
                            {
                                var edgeWidthTemp = EdgeWidth(isObjectSelected);
                                // The same 2000 cut, tested against the open-edge count. With a
                                // global width of 3 and EdgeWidth returning 1, a mesh with 2500
                                // open and 1800 hard edges draws open edges 1 wide and hard edges
                                // 3 wide.
                                if ((numRenderOpenEdges > shortIndicesLimitNumEdges) && (edgeWidthTemp == 1))
                                {
                                    //ensure that for each render frame, the each edge could have the same position between
                                    //short and int index buffers, so set it 1 when they are both short or int
                                    highlightHardOpenEdgeWidth = edgeWidthTemp;
                                }
                            }

                            if (indexBufferForRenderOpenEdgeIndicesShort != null)
                            {
                                if (isStatusUpdateEnabled)
                                {
                                    // Open edges keep their own per-target count array, separate
                                    // from the hard-edge counts.
                                    numRenderOpenEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderOpenEdges;
                                    var stream = indexBufferForRenderOpenEdgeIndicesShort.Lock(0, 0, LockFlags.None);
                                    stream.Seek(0, SeekOrigin.Begin);
                                    stream.WriteRange(renderOpenEdgeIndices);
                                    indexBufferForRenderOpenEdgeIndicesShort.Unlock();
                                    stream.Dispose();
                                }

                                // The clamp caps the count at 65535 on the short buffer. For
                                // example, 65000 open edges pass unchanged.
                                DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderOpenEdges), renderOpenEdgeIndices, true, vertsPositionColored, isObjectSelected, highlightHardOpenEdgeWidth, vb, indexBufferForRenderOpenEdgeIndicesShort);
                            }
                            else
                            {
                                if (isStatusUpdateEnabled)
                                {
                                    numRenderOpenEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderOpenEdges;
                                    var stream = indexBufferForRenderOpenEdgeIndicesInt.Lock(0, 0, LockFlags.None);
                                    stream.Seek(0, SeekOrigin.Begin);
                                    stream.WriteRange(renderOpenEdgeIndicesInt);
                                    indexBufferForRenderOpenEdgeIndicesInt.Unlock();
                                    stream.Dispose();
                                }

                                // Full open-edge count on the int buffer, drawn with the possibly
                                // reduced highlight width.
                                DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderOpenEdges, renderOpenEdgeIndicesInt, false, vertsPositionColored, isObjectSelected, highlightHardOpenEdgeWidth, vb, indexBufferForRenderOpenEdgeIndicesInt);
                            }
                        }
                        else
                        {
                            // The direct open-edge draws pass edgeWidth from
                            // EdgeWidth(isObjectSelected) rather than the global highlight width.
                            if (renderOpenEdgeIndices != null)
                            {
                                // As for hard edges, the direct short draw passes the count
                                // unclamped.
                                DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderOpenEdges, renderOpenEdgeIndices, true, vertsPositionColored, isObjectSelected, edgeWidth);
                            }
                            else if (renderOpenEdgeIndicesInt != null)
                            {
                                // The same int fallback as the other kinds: it reaches the window
                                // through characterHolder.modelDesigner and sets the over-short
                                // flag before drawing.
                                var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                {
                                    // With the software device missing, the int open-edge indices
                                    // go through with the short flag and at most 65535 edges, at
                                    // the same edgeWidth.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderOpenEdges), renderOpenEdgeIndicesInt, true, vertsPositionColored, isObjectSelected, edgeWidth);
                                }
                                else
                                {
                                    var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge, false, vertsPositionColored.Length, numRenderOpenEdges, renderOpenEdgeIndicesInt, false, vertsPositionColored, isObjectSelected, edgeWidth);
                                }
                            }
                        }
                    }

                    // Flagged, UV-seam, subdivision and selected edges are all hidden during
                    // viewport navigation, with no exception flag. Open edges, drawn above, are
                    // never hidden by it.
                    if (HideSubobjectsOnViewPortNavigation == false)
                    {
                        // Flagged edges use their own count, numRenderHardEdges2, and their own
                        // index arrays. Zero flagged edges skips this block even when there are
                        // hard edges.
                        if ((numRenderHardEdges2 > 0) && (vertsPositionColored != null))
                        {
                            Color colorHardEdge2;
                            if ((characterHolder != null) && characterHolder.isTextureMappingObject)
                            {
                                colorHardEdge2 = ModelDesigner.TextureObjEdgeColor;
                            }
                            else if ((characterHolder != null) && characterHolder.creating)
                            {
                                colorHardEdge2 = ModelDesigner.CreationEdgeColor;
                            }
                            else
                            {
                                // Flagged edges ignore selection and freeze state. Only
                                // texture-mapping and creating states change their colour.
                                colorHardEdge2 = ModelDesigner.HardenSoftenFlaggedEdgeColor;
                            }

                            // Flagged edges go through DrawEdgesBuffered, so no highlight width or
                            // 2000-edge rule applies to them.
                            if (useBufferedRendering)
                            {
                                if (indexBufferForRenderHardEdgeIndices2Short != null)
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        // Records the flagged-edge count per present target, kept
                                        // apart from the plain hard-edge count.
                                        numRenderHardEdges2Rendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges2;
                                        var stream = indexBufferForRenderHardEdgeIndices2Short.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderHardEdgeIndices2);
                                        indexBufferForRenderHardEdgeIndices2Short.Unlock();
                                        stream.Dispose();
                                    }

                                    // Short buffered flagged draw, clamped at 65535 and passing
                                    // the Hard2 short buffer chosen at the top of the method.
                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge2, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges2), renderHardEdgeIndices2, true, vertsPositionColored, vb, indexBufferForRenderHardEdgeIndices2Short, isObjectSelected);
                                }
                                else
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        numRenderHardEdges2Rendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderHardEdges2;
                                        var stream = indexBufferForRenderHardEdgeIndices2Int.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        // Refills from renderHardEdgeIndicesInt2, the int
                                        // counterpart of renderHardEdgeIndices2 used in the short
                                        // branch.
                                        stream.WriteRange(renderHardEdgeIndicesInt2);
                                        indexBufferForRenderHardEdgeIndices2Int.Unlock();
                                        stream.Dispose();
                                    }

                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge2, false, vertsPositionColored.Length, numRenderHardEdges2, renderHardEdgeIndicesInt2, false, vertsPositionColored, vb, indexBufferForRenderHardEdgeIndices2Int, isObjectSelected);
                                }
                            }
                            else
                            {
                                // Direct flagged draws follow the same short-then-int order, and
                                // nothing is drawn if both arrays are null.
                                if (renderHardEdgeIndices2 != null)
                                {
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge2, false, vertsPositionColored.Length, numRenderHardEdges2, renderHardEdgeIndices2, true, vertsPositionColored, isObjectSelected);
                                }
                                else if (renderHardEdgeIndicesInt2 != null)
                                {
                                    var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                    modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                    // When the software device is missing, flagged int indices are
                                    // clamped to 65535 like every other kind.
                                    if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                    {
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge2, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderHardEdges2), renderHardEdgeIndicesInt2, true, vertsPositionColored, isObjectSelected);
                                    }
                                    else
                                    {
                                        var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorHardEdge2, false, vertsPositionColored.Length, numRenderHardEdges2, renderHardEdgeIndicesInt2, false, vertsPositionColored, isObjectSelected);
                                    }
                                }
                            }
                        }

                        // UV-seam edges share the navigation-hiding gate with flagged, subdivision
                        // and selected edges.
                        if ((numRenderUVSeamEdges > 0) && (vertsPositionColored != null))
                        {
                            // The UV-seam colour switches to the crease colour whenever this
                            // component has any crease edges. That holds even though crease edges
                            // themselves are not drawn in this method.
                            var colorUVSeamEdge = new Color();
                            // Any positive crease count switches the colour. For example, one
                            // crease edge is enough to draw every UV-seam edge in
                            // CreaseEdgeThickColor.
                            if (numRenderCreaseEdges > 0)
                            {
                                colorUVSeamEdge = ModelDesigner.CreaseEdgeThickColor;
                            }
                            else
                            {
                                // Without crease edges, the seam colour comes from the integer
                                // EdgeUVSeamColor through Color.FromArgb(int).
                                colorUVSeamEdge = Color.FromArgb(ModelDesigner.EdgeUVSeamColor);
                            }

                            if (useBufferedRendering)
                            {
                                if (indexBufferForRenderUVSeamEdgeIndicesShort != null)
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        // Per-target UV-seam count, set only together with the
                                        // buffer refill.
                                        numRenderUVSeamEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderUVSeamEdges;
                                        var stream = indexBufferForRenderUVSeamEdgeIndicesShort.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderUVSeamEdgeIndices);
                                        indexBufferForRenderUVSeamEdgeIndicesShort.Unlock();
                                        stream.Dispose();
                                    }

                                    // Only the UV-seam draws pass a computed value, !showUVSeam,
                                    // in this argument. Every other draw here passes false.
                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorUVSeamEdge, !showUVSeam, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderUVSeamEdges), renderUVSeamEdgeIndices, true, vertsPositionColored, vb, indexBufferForRenderUVSeamEdgeIndicesShort, isObjectSelected);
                                }
                                else
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        numRenderUVSeamEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderUVSeamEdges;
                                        var stream = indexBufferForRenderUVSeamEdgeIndicesInt.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderUVSeamEdgeIndicesInt);
                                        indexBufferForRenderUVSeamEdgeIndicesInt.Unlock();
                                        stream.Dispose();
                                    }

                                    // The int buffered UV-seam draw passes !showUVSeam as well,
                                    // and the full count.
                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorUVSeamEdge, !showUVSeam, vertsPositionColored.Length, numRenderUVSeamEdges, renderUVSeamEdgeIndicesInt, false, vertsPositionColored, vb, indexBufferForRenderUVSeamEdgeIndicesInt, isObjectSelected);
                                }
                            }
                            else
                            {
                                if (renderUVSeamEdgeIndices != null)
                                {
                                    // The direct UV-seam draws also pass !showUVSeam, so all
                                    // UV-seam paths use the same value in that argument.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorUVSeamEdge, !showUVSeam, vertsPositionColored.Length, numRenderUVSeamEdges, renderUVSeamEdgeIndices, true, vertsPositionColored, isObjectSelected);
                                }
                                else if (renderUVSeamEdgeIndicesInt != null)
                                {
                                    var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                    modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                    if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                    {
                                        // Int UV-seam indices with the software device missing:
                                        // short flag set, count clamped, showUVSeam still applied.
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorUVSeamEdge, !showUVSeam, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderUVSeamEdges), renderUVSeamEdgeIndicesInt, true, vertsPositionColored, isObjectSelected);
                                    }
                                    else
                                    {
                                        var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorUVSeamEdge, !showUVSeam, vertsPositionColored.Length, numRenderUVSeamEdges, renderUVSeamEdgeIndicesInt, false, vertsPositionColored, isObjectSelected);
                                    }
                                }
                            }
                        }

                        // Subdivision edges are drawn only with a positive numRenderSubdEdges and
                        // a vertex array. Their colour ignores selection, freeze and holder state.
                        if ((numRenderSubdEdges > 0) && (vertsPositionColored != null))
                        {
                            Color colorSubdEdge;

                            // Subdivision edges take one of two shared normal colours, chosen only
                            // by edgeColorSwitched.
                            if (edgeColorSwitched)
                            {
                                // edgeColorSwitched true picks EdgeNormalColor1, false picks
                                // EdgeNormalColor2. Both are integers converted through
                                // Color.FromArgb(int).
                                colorSubdEdge = Color.FromArgb(ModelDesigner.EdgeNormalColor1);
                            }
                            else
                            {
                                colorSubdEdge = Color.FromArgb(ModelDesigner.EdgeNormalColor2);
                            }

                            if (useBufferedRendering)
                            {
                                if (indexBufferForRenderSubdEdgeIndicesShort != null)
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        // Per-target subdivision count, updated only while the
                                        // visibility check is on.
                                        numRenderSubdEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderSubdEdges;
                                        var stream = indexBufferForRenderSubdEdgeIndicesShort.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderSubdEdgeIndices);
                                        indexBufferForRenderSubdEdgeIndicesShort.Unlock();
                                        stream.Dispose();
                                    }

                                    // Short buffered subdivision draw, clamped to 65535 and
                                    // without a width argument.
                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorSubdEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderSubdEdges), renderSubdEdgeIndices, true, vertsPositionColored, vb, indexBufferForRenderSubdEdgeIndicesShort, isObjectSelected);
                                }
                                else
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        numRenderSubdEdgesRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderSubdEdges;
                                        var stream = indexBufferForRenderSubdEdgeIndicesInt.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderSubdEdgeIndicesInt);
                                        indexBufferForRenderSubdEdgeIndicesInt.Unlock();
                                        stream.Dispose();
                                    }

                                    // Int buffered subdivision draw at full count.
                                    DrawEdgesBuffered(dev, PrimitiveType.LineList, zOffsetScaler, colorSubdEdge, false, vertsPositionColored.Length, numRenderSubdEdges, renderSubdEdgeIndicesInt, false, vertsPositionColored, vb, indexBufferForRenderSubdEdgeIndicesInt, isObjectSelected);
                                }
                            }
                            else
                            {
                                if (renderSubdEdgeIndices != null)
                                {
                                    // Direct subdivision draws use the short array first and the
                                    // int array only when the short one is null.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSubdEdge, false, vertsPositionColored.Length, numRenderSubdEdges, renderSubdEdgeIndices, true, vertsPositionColored, isObjectSelected);
                                }
                                else if (renderSubdEdgeIndicesInt != null)
                                {
                                    var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                    modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                    if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                    {
                                        // The clamped short-path fallback for subdivision int
                                        // indices when the software device is missing.
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSubdEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderSubdEdges), renderSubdEdgeIndicesInt, true, vertsPositionColored, isObjectSelected);
                                    }
                                    else
                                    {
                                        var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSubdEdge, false, vertsPositionColored.Length, numRenderSubdEdges, renderSubdEdgeIndicesInt, false, vertsPositionColored, isObjectSelected);
                                    }
                                }
                            }
                        }

                        // Selected edges are drawn last of all the edge kinds in this method.
                        if ((numRenderEdgesSelected > 0) && (vertsPositionColored != null))
                        {
                            // Selected edges always get alpha 255, whatever alpha
                            // polygonSelectionColor carries. For example, 0x80FF0000 becomes
                            // 0xFFFF0000.
                            var colorSelectedEdge = Color.FromArgb(255, Color.FromArgb(polygonSelectionColor));

                            // Selected edges use the _Selected buffer pair picked at the top of
                            // the method. For an instance that pair would come from the source,
                            // but instances never reach this block.
                            if (useBufferedRendering)
                            {
                                if (indexBufferForRenderEdgeIndicesShort_Selected != null)
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        // The selected-edge count is recorded per present target,
                                        // like the other kinds.
                                        numRenderEdgesSelectedRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderEdgesSelected;
                                        var stream = indexBufferForRenderEdgeIndicesShort_Selected.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderEdgeIndicesSelected);
                                        indexBufferForRenderEdgeIndicesShort_Selected.Unlock();
                                        stream.Dispose();
                                    }

                                    // Only the buffered selected-edge draws pass the trailing
                                    // false and true arguments. The direct selected-edge draws
                                    // below pass no width and fall back to the overload's default.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSelectedEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderEdgesSelected), renderEdgeIndicesSelected, true, vertsPositionColored, isObjectSelected, EdgeWidth(isObjectSelected), vb, indexBufferForRenderEdgeIndicesShort_Selected, false, true);
                                }
                                else
                                {
                                    if (isStatusUpdateEnabled)
                                    {
                                        numRenderEdgesSelectedRendereds[modelDesigner.graphicWindow.CurrentPresentTargetIndex] = numRenderEdgesSelected;
                                        var stream = indexBufferForRenderEdgeIndicesInt_Selected.Lock(0, 0, LockFlags.None);
                                        stream.Seek(0, SeekOrigin.Begin);
                                        stream.WriteRange(renderEdgeIndicesSelectedInt);
                                        indexBufferForRenderEdgeIndicesInt_Selected.Unlock();
                                        stream.Dispose();
                                    }

                                    // The int buffered selected draw passes the full count and
                                    // calls EdgeWidth again for its width, with the same trailing
                                    // false and true as the short draw.
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSelectedEdge, false, vertsPositionColored.Length, numRenderEdgesSelected, renderEdgeIndicesSelectedInt, false, vertsPositionColored, isObjectSelected, EdgeWidth(isObjectSelected), vb, indexBufferForRenderEdgeIndicesInt_Selected, false, true);
                                }
                            }
                            else
                            {
                                // Direct selected-edge draws keep the opaque selection colour but
                                // take the overload without width or trailing flags.
                                if (renderEdgeIndicesSelected != null)
                                {
                                    DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSelectedEdge, false, vertsPositionColored.Length, numRenderEdgesSelected, renderEdgeIndicesSelected, true, vertsPositionColored, isObjectSelected);
                                }
                                else if (renderEdgeIndicesSelectedInt != null)
                                {
                                    var modelDesigner_graphicWindow = characterHolder.modelDesigner.graphicWindow;
                                    modelDesigner_graphicWindow.numberVerticesOverMaxShort = true;
                                    if (modelDesigner_graphicWindow.softwareDeviceFailedToCreate)
                                    {
                                        // When the software device is missing, selected int
                                        // indices are drawn at most 65535 at a time through the
                                        // short path.
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSelectedEdge, false, vertsPositionColored.Length, Math.Min((int)ushort.MaxValue, numRenderEdgesSelected), renderEdgeIndicesSelectedInt, true, vertsPositionColored, isObjectSelected);
                                    }
                                    else
                                    {
                                        var referenceDevice = modelDesigner_graphicWindow.referenceDevice;
                                        DrawEdges(dev, PrimitiveType.LineList, zOffsetScaler, colorSelectedEdge, false, vertsPositionColored.Length, numRenderEdgesSelected, renderEdgeIndicesSelectedInt, false, vertsPositionColored, isObjectSelected);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
