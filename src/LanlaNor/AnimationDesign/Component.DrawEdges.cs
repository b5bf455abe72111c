/*
 * Draws a component's edges with a colour and depth offset that depend on object state, view mode
 * and selection. DrawEdges first returns early for hidden objects, and for lattice objects that
 * are not being created. It then picks a colour through a series of overrides and builds a world
 * matrix, with special handling for instances. Finally it draws through one of three paths: a
 * thick-line drawer that shifts each edge point toward the eye, an effect whose parameters are
 * mirrored into the Device* fields, or plain indexed user primitives. The DrawEdgesBuffered
 * overloads and RenderEdges are thin forwarders into this logic.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Component:LanlaNor.BaseComponent
    {
        /// <summary>
        /// Draws one batch of edges. Later colour checks override earlier ones, so the
        /// boolean-object colour beats the under-cursor highlight, which beats the transparency
        /// alpha. Exactly one draw path runs per call: thick lines when a line drawer is available,
        /// else the effect when renderEdgePolyWithEffect is set and the effect loads, else a direct
        /// user-primitive draw.
        /// </summary>
        private void DrawEdges(Device deviceIn, PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, CustomVertex.PositionColored[] vertexStreamZeroData, bool isObjectSelected, int edgeWidth, VertexBuffer vb, IndexBuffer ib, bool isNormalEdge, bool isSelectedEdge)
        {
            // Lattice objects are drawn only while their holder is in the creating state.
            if (IsLatticeObject)
            {
                if (characterHolder == null || !((CharacterHolder)(object)characterHolder).creating)
                {
                    return;
                }
            }

            if (characterHolder != null && ((CharacterHolder)(object)characterHolder).BooleanHidden)
            {
                return;
            }

            // Instances start from the normal edge colour, though any of the checks below may
            // still replace it.
            if (characterHolder != null && ((CharacterHolder)(object)characterHolder).isInstance)
            {
                color = GetNormalEdgeColor();
            }

            // The object-mode colours apply only outside creation and only in body mode, and an
            // unselected holder gets the inactive variant.
            if (characterHolder == null || !((CharacterHolder)(object)characterHolder).creating)
            {
                if (modelDesigner.RenderEdgesWithSpecifiedColorInObjectMode && modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body)
                {
                    color = System.Drawing.Color.FromArgb(ModelDesigner.EdgeColorInObjectMode);
                    if (characterHolder != null && !((CharacterHolder)(object)characterHolder).Selected)
                    {
                        color = System.Drawing.Color.FromArgb(ModelDesigner.EdgeColorInObjectModeInactive);
                    }
                }
            }

            // FromArgb(alpha, color) keeps the RGB and replaces only alpha. A wireframe-only
            // screen snapshot keeps unselected edges opaque.
            if (((AbstractGraphicWindow)modelDesigner.graphicWindow).RenderUnselectedObjectInTransparentUsed && !isObjectSelected)
            {
                if (!((AbstractGraphicWindow)modelDesigner.graphicWindow).renderingScrSnapShot || !AbstractGraphicWindow.RenderingScrSnapShot_wireFrameOnly)
                {
                    color = System.Drawing.Color.FromArgb(ModelUtil.UnselectedObjectAlpha, color);
                }
            }

            // The highlight is forced fully opaque, which undoes any transparency alpha set above.
            if (characterHolder != null && ((CharacterHolder)(object)characterHolder).IsUnderCursor)
            {
                color = System.Drawing.Color.FromArgb(255, AbstractGraphicWindow.modelHighlightColor);
            }

            // Boolean objects take a fixed opaque colour, the UV-seam colour when selected and the
            // polygon-selection colour otherwise, and this overrides every earlier choice.
            if (characterHolder != null && characterHolder.isBooleanObj)
            {
                if (characterHolder.character.isSelectedBooleanObj)
                {
                    color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(ModelDesigner.EdgeUVSeamColor));
                }
                else
                {
                    color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(polygonSelectionColor));
                }
            }

            Matrix worldMatrix;

            // For an instance, the source component's transform is used, the source character's
            // base matrix is removed, and this instance's transform is applied (SlimDX row-vector
            // order, applied left to right).
            if (IsInstance)
            {
                Matrix thisInstanceMatrix = ((CharacterHolder)(object)characterHolder).InstanceTransformMatrix;
                CharacterHolder srcCharacterHolder = (CharacterHolder)((CharacterHolder)(object)characterHolder).instanceSourceCharacterHolder;
                ReferenceMatrix srcRefMatrix = (ReferenceMatrix)((BasicVisibleObject)srcCharacterHolder.CharacterObject).refBaseMatrix;
                ReferenceVector3 srcRefScaleMatrix= (ReferenceVector3)((BasicVisibleObject)srcCharacterHolder.CharacterObject).refBaseVScale;

                if (srcRefMatrix != null && srcRefScaleMatrix!=null)
                {

                    // Since (B*R)^-1 equals R^-1*B^-1, this prefix reduces to B*S*B^-1, the
                    // reference scale applied in the frame of baseMatrixInternal B. This assumes
                    // both matrices are invertible.
                    thisInstanceMatrix = ((BasicVisibleObject)srcCharacterHolder.character).baseMatrixInternal*Matrix.Scaling(srcRefScaleMatrix.v) * srcRefMatrix.matrix * Matrix.Invert(((BasicVisibleObject)srcCharacterHolder.character).baseMatrixInternal * srcRefMatrix.matrix) * thisInstanceMatrix;
                }

                Matrix invSrcCharacterMatrix = Matrix.Invert(((BasicVisibleObject)((CharacterHolder)(object)characterHolder).instanceSourceCharacterHolder.CharacterObject).baseMatrix);
                worldMatrix = instanceSourceComponent.frame.CombinedTransformationMatrix * invSrcCharacterMatrix * thisInstanceMatrix;
            }
            else
            {
                worldMatrix = frame.CombinedTransformationMatrix;
            }

            CharacterHolder charHolder = (CharacterHolder)characterHolder;
            // A holder with instanceCharacterHolder set overwrites whatever matrix was chosen
            // above, even for an instance. It uses that holder's instance transform, but its own
            // frame and its own character matrices.
            if (charHolder != null && charHolder.instanceCharacterHolder != null)
            {
                CharacterHolder instSrcCharacterHolder = (CharacterHolder)charHolder.instanceCharacterHolder;

                Matrix thisInstanceMatrix = instSrcCharacterHolder.InstanceTransformMatrix;
                CharacterHolder srcCharacterHolder = (CharacterHolder)(CharacterHolder)characterHolder;
                ReferenceMatrix srcRefMatrix = (ReferenceMatrix)((BasicVisibleObject)srcCharacterHolder.CharacterObject).refBaseMatrix;
                ReferenceVector3 srcRefScaleMatrix = (ReferenceVector3)((BasicVisibleObject)srcCharacterHolder.CharacterObject).refBaseVScale;

                if (srcRefMatrix != null && srcRefScaleMatrix != null)
                {

                    thisInstanceMatrix = ((BasicVisibleObject)srcCharacterHolder.character).baseMatrixInternal * Matrix.Scaling(srcRefScaleMatrix.v) * srcRefMatrix.matrix * Matrix.Invert(((BasicVisibleObject)srcCharacterHolder.character).baseMatrixInternal * srcRefMatrix.matrix) * thisInstanceMatrix;
                }

                Matrix invSrcCharacterMatrix = Matrix.Invert(((BasicVisibleObject)((CharacterHolder)(object)characterHolder).CharacterObject).baseMatrix);
                worldMatrix = frame.CombinedTransformationMatrix * invSrcCharacterMatrix * thisInstanceMatrix;
            }

            // Points are pushed toward the eye except for boolean objects in vertex, edge or
            // polygon mode. There the offset is skipped here and the effect's Amount is zeroed
            // below.
            bool usePatchOffset = (characterHolder == null || !characterHolder.isBooleanObj || (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon));

            bool renderEdgesUsingSpecifiedSpecifiedJittedLineDrawer = false;
            SlimDX.Direct3D9.Line lineDrawer = null;
            // A selected-target screen snapshot with a snapshot edge width above 1 takes
            // precedence and uses line_WDX. Otherwise only edgeWidth > 1 selects a scaled-free
            // line from GetLine_NoScale.
            if (((((AbstractGraphicWindow)modelDesigner.graphicWindow).renderingScrSnapShot && ((AbstractGraphicWindow)modelDesigner.graphicWindow).IsCurrentPresentTargetSelected && AbstractGraphicWindow.renderingScrSnapShot_edgeWidth > 1)) || edgeWidth > 1)
            {
                if (((AbstractGraphicWindow)modelDesigner.graphicWindow).renderingScrSnapShot && ((AbstractGraphicWindow)modelDesigner.graphicWindow).IsCurrentPresentTargetSelected && AbstractGraphicWindow.renderingScrSnapShot_edgeWidth > 1)
                    lineDrawer = ((AbstractGraphicWindow)modelDesigner.graphicWindow).line_WDX;
                else if (edgeWidth > 1)
                    lineDrawer = ((AbstractGraphicWindow)modelDesigner.graphicWindow).GetLine_NoScale(edgeWidth);


                // If no drawer was obtained, the flag stays false and drawing falls through to the
                // effect or plain path.
                if (lineDrawer != null)
                {
                    renderEdgesUsingSpecifiedSpecifiedJittedLineDrawer = true;

                    // create lined edges
                    if (((AbstractGraphicWindow)modelDesigner.graphicWindow).orthographicView == true)
                        zOffsetScaler = zOffsetScaler * 0.25f;
                    else
                        zOffsetScaler = zOffsetScaler * 0.25f;

                    {
                        // The eye direction and eye points are moved into object space with the
                        // inverse world matrix, so AdvanceEdgePointInView can work directly on
                        // untransformed vertex positions.
                        AbstractGraphicWindow bgw = (AbstractGraphicWindow)modelDesigner.graphicWindow;
                        Vector3 vEyeDir = bgw.vEyeLookAtPt - bgw.vEyePt;
                        vEyeDir = SlimDX.Vector3.TransformNormal(vEyeDir, Matrix.Invert(worldMatrix));
                        vEyeDir.Normalize();

                        Vector3 vEyePt = SlimDX.Vector3.TransformCoordinate(bgw.vEyePt, Matrix.Invert(worldMatrix));
                        Vector3 vEyeLookAtPt = SlimDX.Vector3.TransformCoordinate(bgw.vEyeLookAtPt, Matrix.Invert(worldMatrix));



                        {
                            // Instances get no retopology offset, matching the effect path, which
                            // enables OffsetToEye only for non-instances.
                            float retopoZOffsetUsed = Character.RetopoZOffsetUsed;
                            if (IsInstance)
                            {
                                retopoZOffsetUsed = 0.0f;
                            }

                            Vector3 singleEyeRay = (bgw.vEyeLookAtPt - bgw.vEyePt);
                            singleEyeRay.Normalize();

                            Vector3 singleObjectEyeRay = SlimDX.Vector3.TransformNormal(singleEyeRay, Matrix.Invert(worldMatrix));

                            // The world ray has length 1, so this is the world-to-object scale.
                            // Example: a world matrix scaling by 2 gives an object-space ray of
                            // length 0.5, so w = 2. A degenerate matrix gives NaN or infinity,
                            // which falls back to 1.
                            float singleEye_w = singleEyeRay.Length() / singleObjectEyeRay.Length();
                            if (float.IsNaN(singleEye_w) || float.IsInfinity(singleEye_w))
                            {
                                singleEye_w = 1.0f;
                            }
                            float inv_singleEye_w = 1.0f / singleEye_w;
                            if (float.IsNaN(inv_singleEye_w) || float.IsInfinity(inv_singleEye_w))
                            {
                                inv_singleEye_w = 1.0f;
                            }


                            float nearPlaneDistance = bgw.nearViewPlanePos;
                            float farPlaneDistance = bgw.farViewPlanePos;

                            // In perspective view the offsets are rescaled: with w = 2 the z
                            // offset doubles and the retopology offset halves. In orthographic
                            // view the near and far planes are scaled by 1/w instead, and the view
                            // positions are restored if that is not finite.
                            if (bgw.orthographicView == false)
                            {
                                zOffsetScaler = zOffsetScaler * singleEye_w;
                                retopoZOffsetUsed = retopoZOffsetUsed / singleEye_w;

                                if (float.IsNaN(zOffsetScaler) || float.IsInfinity(zOffsetScaler))
                                {
                                    zOffsetScaler = 0.0f;
                                }

                                if (float.IsNaN(retopoZOffsetUsed) || float.IsInfinity(retopoZOffsetUsed))
                                {
                                    retopoZOffsetUsed = 0.0f;
                                }
                            }
                            else
                            {
                                nearPlaneDistance = nearPlaneDistance * inv_singleEye_w;
                                farPlaneDistance = farPlaneDistance * inv_singleEye_w;

                                if (float.IsNaN(nearPlaneDistance) || float.IsInfinity(nearPlaneDistance))
                                {
                                    nearPlaneDistance = (bgw).nearViewPlanePos;
                                }

                                if (float.IsNaN(farPlaneDistance) || float.IsInfinity(farPlaneDistance))
                                {
                                    farPlaneDistance = (bgw).farViewPlanePos;
                                }
                            }


                            // Each primitive is read as two consecutive indices, 2i and 2i+1, so
                            // the index array must hold at least 2*primitiveCount entries. The
                            // array's element type must match sixteenBitIndices, or the casts
                            // below throw InvalidCastException.
                            int primitiveCountH = primitiveCount;

                            ushort[] indexDataU16 = null;
                            int[] indexDataU32 = null;

                            if (sixteenBitIndices == true)
                            {
                                indexDataU16 = (ushort[])indexData;
                            }
                            else
                            {
                                indexDataU32 = (int[])indexData;
                            }

                            SlimDX.Direct3D9.Line hLine = lineDrawer;
                            int hColor = color.ToArgb();
                            // These static matrices on Character are set for this component before
                            // drawing and are left set after the call.
                            Character.MatWorld = worldMatrix;
                            Character.MatWorldViewProj = worldMatrix * bgw.matView * bgw.matProj;
                            // Begin and End bracket every edge of this batch, so all lines are
                            // submitted within one drawer session.
                            hLine.Begin();
                            for (int i = 0; i < primitiveCountH; i++)
                            {
                                int pIndex1;
                                int pIndex2;

                                if (sixteenBitIndices == true)
                                {
                                    pIndex1 = indexDataU16[(i * 2)];
                                    pIndex2 = indexDataU16[(i * 2) + 1];
                                }
                                else
                                {
                                    pIndex1 = indexDataU32[(i * 2)];
                                    pIndex2 = indexDataU32[(i * 2) + 1];
                                }

                                SlimDX.Vector3 posPt1 = vertexStreamZeroData[pIndex1].Position;
                                SlimDX.Vector3 posPt2 = vertexStreamZeroData[pIndex2].Position;

                                if (usePatchOffset)
                                {
                                    posPt1 = AdvanceEdgePointInView(posPt1, vEyePt, vEyeLookAtPt, vEyeDir, nearPlaneDistance, farPlaneDistance, zOffsetScaler, retopoZOffsetUsed);
                                    posPt2 = AdvanceEdgePointInView(posPt2, vEyePt, vEyeLookAtPt, vEyeDir, nearPlaneDistance, farPlaneDistance, zOffsetScaler, retopoZOffsetUsed);
                                }


                                // Snapshot rendering uses the clipping variant, which also
                                // receives the world matrix. Normal rendering uses the
                                // non-clipping variant.
                                if (((AbstractGraphicWindow)modelDesigner.graphicWindow).renderingScrSnapShot)
                                {
                                    Character.DrawLineFrom2PointsCliping(hLine, hColor, ((AbstractGraphicWindow)modelDesigner.graphicWindow), posPt1, posPt2, worldMatrix);
                                }
                                else
                                {
                                    Character.DrawLineFrom2PointsNoCliping(hLine, hColor, ((AbstractGraphicWindow)modelDesigner.graphicWindow), posPt1, posPt2);
                                }
                            }
                            hLine.End();
                        }
                    }
                }
            }

            // The flag is reused as "already drawn", so the effect path and the plain fallback
            // each run only if nothing earlier drew.
            bool renderedUsingSpecifiedSpecifiedJittedLineDrawer = renderEdgesUsingSpecifiedSpecifiedJittedLineDrawer;

            if (!renderedUsingSpecifiedSpecifiedJittedLineDrawer && renderEdgePolyWithEffect)
            {
                Effect effect = null;
                EffectHandle hTechnique = null;
                // GetModelEdgeDrawEffect fills effect and technique by reference. If either stays
                // null, drawing falls through to the plain path.
                Character.GetModelEdgeDrawEffect(deviceIn, ref effect, ref hTechnique);

                if (effect != null && hTechnique != null)
                {
                    int pass = 1;

                    effect.SetValue<Matrix>("World", worldMatrix);
                    // The Device* fields mirror the values last sent to the effect. OffsetToEye is
                    // written only when enabled, so otherwise the effect keeps its previous value.
                    effect.SetValue<bool>("UseOffsetToEye", (((IsInstance) == false) && (RenderHPBelowLP == true)));
                    DeviceUseOffsetToEye = (((IsInstance) == false) && (RenderHPBelowLP == true));

                    
                    if ((IsInstance == false) && (RenderHPBelowLP == true))
                    {
                        effect.SetValue<float>("OffsetToEye", Character.RetopoZOffsetUsed);
                        DeviceOffsetToEye = Character.RetopoZOffsetUsed;
                    }


                    // Example: with zOffsetScaler 2 in perspective view, amount = 2/65535 ≈
                    // 3.05e-5. In orthographic view it is 0.05*6/65535 ≈ 4.58e-6. A poly-patch
                    // instance in perspective view gets 3/65535 ≈ 4.58e-5.
                    UInt64 depthMaxFoEyeSeam_surface = UInt16.MaxValue;
                    float inverseDepthMaxFoEyeSeam_surface = 1.0f / (float)depthMaxFoEyeSeam_surface;


                    if (((AbstractGraphicWindow)modelDesigner.graphicWindow).orthographicView)
                    {
                        inverseDepthMaxFoEyeSeam_surface = 0.05f / (float)depthMaxFoEyeSeam_surface;
                        zOffsetScaler = 3.0f * zOffsetScaler;
                    }
                    else
                        zOffsetScaler = 1.0f * zOffsetScaler;
                    
                    if (characterHolder != null && ((CharacterHolder)(object)characterHolder).isPolyPatchInstance)
                    {
                        zOffsetScaler = zOffsetScaler*1.5f;
                    }
                    float amount = inverseDepthMaxFoEyeSeam_surface * zOffsetScaler;

                     // This zeroing matches the skip of the per-point offset in the line path.
                     if(!usePatchOffset)
                     {
                        amount = 0.0f;
                     }

                    effect.SetValue<float>("Amount", amount);
                    DeviceAmount = amount;

                    // Each channel is mapped to 0..1. For example, R 255 becomes 1.0 and A 128
                    // becomes about 0.502.
                    EdgeRenderColor.X = (float)color.R / 255.0f;
                    EdgeRenderColor.Y = (float)color.G / 255.0f;
                    EdgeRenderColor.Z = (float)color.B / 255.0f;
                    EdgeRenderColor.W = (float)color.A / 255.0f;
                    effect.SetValue<Vector4>("Diffuse", EdgeRenderColor);
                    DeviceDiffuse = color;

                    // UseDefaultDiffuse is sent only on the first draw or when usingVertexColor
                    // differs from the cached value. After that the cache is marked initialised.
                    if (DeviceDrawEdgeNotInitilized || DeviceUseDefaultDiffuse != usingVertexColor)
                    {
                        effect.SetValue<bool>("UseDefaultDiffuse", usingVertexColor);
                        DeviceUseDefaultDiffuse = usingVertexColor;
                    }
                    DeviceDrawEdgeNotInitilized = false;

                    if (pass > 0)
                    {
                        effect.Technique = hTechnique;
                        // With a vertex buffer, stream 0 and the index buffer are bound and
                        // DrawIndexedPrimitives reads from them. Without one, the user arrays are
                        // drawn directly, using the index format chosen by sixteenBitIndices.
                        if (vb != null)
                        {
                            deviceIn.SetStreamSource(0, vb, 0, CustomVertex.PositionColored.Size);
                            deviceIn.Indices = ib;
                        }

                        // effect.Begin returns the technique's pass count, and the indexed draw is
                        // repeated once inside each pass.
                        int passCount = effect.Begin(FX.None);
                        for (int p = 0; p < passCount; p++)
                        {
                            effect.BeginPass(p);

                            if (vb != null)
                            {
                                deviceIn.DrawIndexedPrimitives(primitiveType, 0, 0, numVertexIndices, 0, primitiveCount);
                            }
                            else
                            {
                                if (sixteenBitIndices == true)
                                {
                                    deviceIn.DrawIndexedUserPrimitives<short, CustomVertex.PositionColored>(primitiveType, 0, numVertexIndices, primitiveCount, (short[])indexData, Format.Index16, vertexStreamZeroData, CustomVertex.PositionColored.Size);
                                }
                                else
                                {
                                    deviceIn.DrawIndexedUserPrimitives<int, CustomVertex.PositionColored>(primitiveType, 0, numVertexIndices, primitiveCount, (int[])indexData, Format.Index32, vertexStreamZeroData, CustomVertex.PositionColored.Size);
                                }
                            }

                            effect.EndPass();
                        }

                        effect.End();
                        renderedUsingSpecifiedSpecifiedJittedLineDrawer = true;
                    }
                }
            }

            // Last resort: a direct user-primitive draw. The colour computed above is not passed
            // here, so what appears comes from the vertex data and the current device state.
            if (!renderedUsingSpecifiedSpecifiedJittedLineDrawer)
            {
                if (sixteenBitIndices == true)
                {
                    deviceIn.DrawIndexedUserPrimitives<short, CustomVertex.PositionColored>(primitiveType, 0, numVertexIndices, primitiveCount, (short[])indexData, Format.Index16, vertexStreamZeroData, CustomVertex.PositionColored.Size);
                }
                else
                {
                    deviceIn.DrawIndexedUserPrimitives<int, CustomVertex.PositionColored>(primitiveType, 0, numVertexIndices, primitiveCount, (int[])indexData, Format.Index32, vertexStreamZeroData, CustomVertex.PositionColored.Size);
                }
            }
        }

        /// <summary>
        /// Forwards with no user index or vertex arrays and a 16-bit flag of false, so only the
        /// bound vertex and index buffers supply geometry.
        /// </summary>
        private void DrawEdgesBuffered(Device deviceIn, PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, VertexBuffer vb, IndexBuffer ib, bool isObjectSelected)
        {
            DrawEdgesBuffered(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, null, false, null, vb, ib, isObjectSelected);
        }

        private void DrawEdgesBuffered(Device deviceIn, PrimitiveType primitiveType, float zOffsetScaler, System.Drawing.Color color, bool usingVertexColor, int numVertexIndices, int primitiveCount, object indexData, bool sixteenBitIndices, CustomVertex.PositionColored[] vertexStreamZeroData, VertexBuffer vb, IndexBuffer ib, bool isObjectSelected)
        {
            // The line width comes from EdgeWidth for the selection state. The thick-line path
            // therefore runs only when that width exceeds 1, or during a qualifying snapshot.
            DrawEdges(deviceIn, primitiveType, zOffsetScaler, color, usingVertexColor, numVertexIndices, primitiveCount, indexData, sixteenBitIndices, vertexStreamZeroData, isObjectSelected, EdgeWidth(isObjectSelected), vb, ib);
        }

        public void RenderEdges()
        {
            // The parameterless form always forwards to RenderEdges with true.
            RenderEdges(true);
        }
    }
}
