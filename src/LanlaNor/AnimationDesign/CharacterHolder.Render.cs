/*
 * Draws a character holder and its components in a SlimDX Direct3D 9 view, and keeps the
 * screen-space bounding data that goes with them. Render, RenderEdges, RenderVertices and
 * RenderTwo share the same visibility gates (hidden_XXX, skinVisible and
 * changeFlags.hiddenFlagDisabled) and then pass the work to each Component. Render also decides
 * when the holder's screen rectangle is refreshed, using the mouse state, view changes and
 * updatePolyScrRectRequired, and may end with a call to RenderBoundingBox. RenderBoundingBox
 * rebuilds the eight box corners into boundingPoints and draws the twelve edges. While the current
 * present target is selected, it also projects the corners to pixels and fills scrBoundingRect for
 * the holder and, for mesh objects, for each component. Instances read extents and centres from
 * instanceSourceCharacterHolder and are placed with InstanceTransformMatrix, while
 * GetWorldSpaceBoundingBoxPoints_View builds a separate cube turned to face the current eye point.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder:BaseCharacterHolder { 

        /// <summary>
        /// Builds the eight corners of a view-aligned cube around the object's bounding box and
        /// returns them transformed into world space. matOut gets the normalized rotation of the
        /// view frame with the translation set to the corner average. radius is the largest
        /// distance from that average to the returned points. Instances read extents and centre
        /// from their source holder.
        /// </summary>
        private Vector3[] GetWorldSpaceBoundingBoxPoints_View(out Matrix matOut, out float radius)
        {
            // scrPoints holds the cube corners around the bounding-box centre before the view
            // frame is applied. Slots 0–3 lie on the -Z face and slots 4–7 on the +Z face, and
            // each face is listed in the order (-X,-Y), (-X,+Y), (+X,+Y), (+X,-Y).
            Vector3[] scrPoints = new Vector3[8];

            float boundingBoxLengthLocal;
            float boundingBoxWidthLocal;
            float boundingBoxHeightLocal;

            // Instances take their extents from instanceSourceCharacterHolder rather than from
            // their own fields; the same source supplies the centre further down.
            if (isInstance)
            {
                boundingBoxLengthLocal = instanceSourceCharacterHolder.boundingBoxLength;
                boundingBoxWidthLocal = instanceSourceCharacterHolder.boundingBoxWidth;
                boundingBoxHeightLocal = instanceSourceCharacterHolder.boundingBoxHeight;
            }
            else
            { boundingBoxLengthLocal = this.boundingBoxLength;
                boundingBoxWidthLocal = this.boundingBoxWidth;
                boundingBoxHeightLocal = this.boundingBoxHeight; }
            #region Bounding Box
            // Each extent is raised to at least 0.1% of the largest one, so a flat box never gives
            // a zero-size side, and then the largest is taken again. Example: width 10, height 0
            // and length 4 give max 10, the height becomes 0.01, and max stays 10.
            float maxBoundingValue = Math.Max(boundingBoxWidthLocal, Math.Max(boundingBoxHeightLocal, boundingBoxLengthLocal));
            boundingBoxWidthLocal = Math.Max(0.001f* maxBoundingValue, boundingBoxWidthLocal);
            boundingBoxHeightLocal = Math.Max(0.001f * maxBoundingValue, boundingBoxHeightLocal);
            boundingBoxLengthLocal = Math.Max(0.001f * maxBoundingValue, boundingBoxLengthLocal);
            maxBoundingValue = Math.Max(boundingBoxWidthLocal, Math.Max(boundingBoxHeightLocal, boundingBoxLengthLocal));
            // All three sides become 2 × max, so the cube's half-extent equals the largest
            // original extent. With max 10 the cube is 20 on each side, and the corners sit at ±10
            // before the offset is applied.
            boundingBoxLengthLocal = boundingBoxWidthLocal = boundingBoxHeightLocal = 2.0f * maxBoundingValue;// Cube
            maxBoundingValue = 0.5f * maxBoundingValue;
            maxBoundingValue = 1.1f*(float)Math.Sqrt(3.0f * maxBoundingValue * maxBoundingValue);
            // The 1.001 factor pushes every corner 0.1% further out from the centre, so a
            // half-extent of 10 puts a corner at ±10.01.
            float OffSet = 1.001f;

            // Corners are built around the source holder's centre for instances and around this
            // holder's own centre otherwise. The centre is subtracted again in the transform loop,
            // so only the offsets reach the view frame.
            if (isInstance)
            {
                scrPoints[0] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[1] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[2] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[3] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[4] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[5] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[6] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[7] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
            }
            else
            {
                scrPoints[0] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[1] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[2] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[3] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, -OffSet * boundingBoxLengthLocal / 2);
                scrPoints[4] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[5] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[6] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
                scrPoints[7] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidthLocal / 2, -OffSet * boundingBoxHeightLocal / 2, OffSet * boundingBoxLengthLocal / 2);
            }
            #endregion

            Matrix matW;
            float fMAX;
            AbstractGraphicWindow.PresentTarget vpt;
            // matW is used here only to bring the box centre into world space; it is replaced by
            // the view frame further down.
            if (isInstance)
            {
                // For instances, the world matrix is the source character's vScale followed by
                // InstanceTransformMatrix. fMAX multiplies the largest source scale component by
                // the largest component of vInstanceScaleInternal, so a source scale of (1,2,1)
                // and an instance scale of (3,1,1) give fMAX = 2 × 3 = 6.
                matW = Matrix.Scaling(instanceSourceCharacterHolder.character.vScale) * InstanceTransformMatrix;
                Vector3 vScale = instanceSourceCharacterHolder.character.vScale;
                fMAX = Math.Max(vScale.X, Math.Max(vScale.Y, vScale.Z));
                fMAX *= Math.Max(this.vInstanceScaleInternal.X, Math.Max(this.vInstanceScaleInternal.Y, this.vInstanceScaleInternal.Z));
            }
            else
            {
                // Non-instances use the character's ObjectMatrix, and fMAX is the largest
                // component of vScale.
                matW = character.ObjectMatrix;
                Vector3 vScale = character.vScale;
                fMAX = Math.Max(vScale.X, Math.Max(vScale.Y, vScale.Z));

            }

            // The eye point and up vector of the current present target decide which way the cube
            // is turned.
            vpt = modelDesigner.graphicWindow.CurrentPresentTarget;
            Vector3 vPnt = Vector3.Zero;
            if (isInstance)
            {
                vPnt = instanceSourceCharacterHolder.boundingBoxCenterPoint;
            }
            else
            {
                vPnt = this.boundingBoxCenterPoint;
            }
            // pCenter is the bounding-box centre in world space and becomes the origin of the view
            // frame.
            Vector3 pCenter = Vector3.TransformCoordinate(vPnt, matW);
            // vZ points from the eye towards the centre. vX and vY come from cross products with
            // the eye's up vector and then with each other, which makes the three axes mutually
            // perpendicular, and each axis is scaled by fMAX after My3DUtil.NormalizeVector3.
            Vector3 vZ = fMAX* My3DUtil.NormalizeVector3((pCenter - vpt.vEyePt));
            Vector3 vX = fMAX * My3DUtil.NormalizeVector3(Vector3.Cross(vpt.vEyeUp, vZ));
            Vector3 vY = fMAX * My3DUtil.NormalizeVector3(Vector3.Cross(vZ, vX));
            // The three axes go into rows 1–3 and pCenter into row 4, the layout SlimDX uses for
            // row vectors. TransformCoordinate therefore maps an offset (a,b,c) to pCenter + a·vX
            // + b·vY + c·vZ.
            Matrix finalmat = Matrix.Identity;
            finalmat.M41 = pCenter.X;
            finalmat.M42 = pCenter.Y;
            finalmat.M43 = pCenter.Z;
            finalmat.M11 = vX.X;
            finalmat.M12 = vX.Y;
            finalmat.M13 = vX.Z;
            finalmat.M21 = vY.X;
            finalmat.M22 = vY.Y;
            finalmat.M23 = vY.Z;
            finalmat.M31 = vZ.X;
            finalmat.M32 = vZ.Y;
            finalmat.M33 = vZ.Z;
            matW = finalmat;
            Vector3[] scrPoints2 = new Vector3[8];
            Vector3 avgPnt = Vector3.Zero;
            for (int i = 0; i < scrPoints.Length; i++)
            {
                // Subtracting vPnt turns each corner into an offset from the box centre. The cube
                // is then laid out along the view axes around pCenter rather than along the
                // object's own axes.
                Vector3 pntTrans = Vector3.TransformCoordinate(scrPoints[i] - vPnt, matW);
                scrPoints2[i] = pntTrans;
                avgPnt += pntTrans;
            }
            // Because the offsets are symmetric about zero, the average of the eight transformed
            // corners comes out at pCenter, up to rounding.
            avgPnt /= scrPoints.Length;
            matOut = My3DUtil.NormalizeMatrix(matW);//For Rotation Matrix
            // Row 4 is overwritten after NormalizeMatrix, so matOut keeps the normalized rotation
            // but is positioned at avgPnt.
            matOut.M41 = avgPnt.X;
            matOut.M42 = avgPnt.Y;
            matOut.M43 = avgPnt.Z;
            float maxRadius = 0;
            // This loop runs over the transformed corners in scrPoints2, which share the world
            // space of avgPnt.
            foreach (Vector3 pnt in scrPoints2)
            {
                // With unit axes from NormalizeVector3, the farthest corner lies at the
                // half-diagonal. A half-extent of 10.01 with fMAX 1 gives a radius of about √3 ×
                // 10.01 ≈ 17.34.
                float curLen = (pnt - avgPnt).Length();
                if (curLen > maxRadius)
                {
                    maxRadius = curLen;
                }
            }
            radius = maxRadius;
            return scrPoints2;
        }

        /// <summary>
        /// The parameterless overload draws edges as well, renders as non-dummy, and allows
        /// vertices.
        /// </summary>
        public void Render() 
        {
            this.Render(true, false);
        }

        /// <summary>
        /// Forwards with canRenderVertices set to true.
        /// </summary>
        public void Render(bool renderEdgesToo, bool isDummy) 
        {
            this.Render(renderEdgesToo, isDummy, true);
        }

        /// <summary>
        /// Draws the components and, optionally, their edges, then decides whether the holder's
        /// screen rectangle needs refreshing, and finally may draw the bounding box. A dummy call
        /// skips the drawing and the screen-rect work and can only reach RenderBoundingBox, which
        /// still recomputes the corners and screen points.
        /// </summary>
        public void Render(bool renderEdgesToo, bool isDummy, bool canRenderVertices) {
            int currentPresentTargetIndex = modelDesigner.graphicWindow.CurrentPresentTargetIndex;
            // A hidden holder draws nothing. A holder whose skin is not visible is also skipped
            // unless changeFlags.hiddenFlagDisabled is set, and RenderEdges, RenderVertices and
            // RenderTwo open with the same two gates.
            if (hidden_XXX)
            {
                return;
            }
            if (!skinVisible&&!changeFlags.hiddenFlagDisabled)
            {
                return;
            }
            bool rectUpdated=false;
            if (!isDummy) {
                // Instances call UpdateInstanceContents before any of their components is drawn.
                if (isInstance) {
                    UpdateInstanceContents();
                }
                // hidden_XXX is tested again here, after UpdateInstanceContents has run.
                if (!hidden_XXX) { 
                    foreach (Component comp in components)
                    { 
                     comp.Render(canRenderVertices);
                     // The edge pass switches lighting off, sets a position-colored vertex format,
                     // clears texture stage 0 and sets the selection material. The lighting state
                     // is read first and restored afterwards, so later draws see the lighting they
                     // had before.
                     if (renderEdgesToo) {
                         //Draw Edges
                        Device dev = modelDesigner.graphicWindow.device;
                        bool lightingEnabled = dev.GetRenderState(RenderState.Lighting) != 0;
                        dev.SetRenderState(RenderState.Lighting, false);
                        dev.VertexFormat = LanlaNor.CustomVertex.PositionColored.Format;
                        dev.SetTexture(0, null);
                        dev.Material = Component.polygonSelectionMaterial;
                        // DeviceDrawEdgeNotInitilized is set to true both before and after
                        // comp.RenderEdges. It is therefore true on entry to each component's edge
                        // pass, whatever value that pass leaves behind.
                        Component.DeviceDrawEdgeNotInitilized = true;
                        comp.RenderEdges();
                        Component.DeviceDrawEdgeNotInitilized = true;
                        dev.SetRenderState(RenderState.Lighting, lightingEnabled);
                     }
                    }
                 }
            }

            if (!isDummy)
            {
                bool specialUpdate = false;
                // Lattice objects recompute their screen rectangle immediately whenever the
                // selected present target reports a view change. specialUpdate then makes them
                // skip the deferred path below.
                if (this.IsLatticeObject)
                {
                    if (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected && modelDesigner.graphicWindow.baseChangeFlags.viewChanged[modelDesigner.graphicWindow.CurrentPresentTargetIndex])
                    {
                        UpdatePolygonScrRect();
                        rectUpdated = true;
                        specialUpdate = true;
                    }
                }
                if (!specialUpdate)
                {
                    // The deferred path runs only while the current target is selected. With no
                    // mouse button down (left, middle, right, X1 or X2) and the NMB tool inactive,
                    // the pending flag is cleared. The update then happens at once, or is marked
                    // in updatePolyScrRectRequired2 when
                    // ModelDesigner.UpdateCharacterScrRectsInSeperateThread is on.
                    if (this.updatePolyScrRectRequired)
                    {
                        if (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected)
                        {
                            if (!modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseRightBtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseX1BtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseX2BtnDown && !modelDesigner.streamLineEngine.NMBToolActivated)
                            {
                                this.updatePolyScrRectRequired = false;
                                rectUpdated = true;
                                if (ModelDesigner.UpdateCharacterScrRectsInSeperateThread)
                                {
                                    updatePolyScrRectRequired2 = true;
                                }
                                else
                                {
                                    UpdatePolygonScrRect();
                                }
                            }
                            else
                            {
                                // While a button is held, the update happens only after a view
                                // snap. Otherwise updatePolyScrRectRequired stays set, and the
                                // next Render call tries again.
                                if (this.modelDesigner.graphicWindow.viewSnapPerformed)
                                {
                                    this.updatePolyScrRectRequired = false;
                                    rectUpdated = true;
                                    if (ModelDesigner.UpdateCharacterScrRectsInSeperateThread)
                                    {
                                        updatePolyScrRectRequired2 = true;
                                    }
                                    else
                                    {
                                        UpdatePolygonScrRect();
                                    }
                                }
                            }
                        }
                    }
                }
                // selectionChanged is cleared on every non-dummy render, whether or not a
                // rectangle was updated.
                selectionChanged = false;

                // With RenderPolyScrRect on, the holder's bounding points are drawn first, then
                // each component's.
                if (RenderPolyScrRect)
                {
                    this.RenderBoundingPoints();
                    foreach (Component comp in components)
                    {
                        comp.RenderBoundingPoints();
                    }
                }
            }

            // && binds before ||, so the call happens when modelDesigner is null, when a rectangle
            // was refreshed in this call while the selected target navigates by Rotate, or
            // whenever CanrenderBoundingBox is set. RenderBoundingBox also refreshes the projected
            // corners.
            if (this.modelDesigner == null || (rectUpdated && (modelDesigner.graphicWindow.selectedPresentTarget.viewNavigateType == AbstractGraphicWindow.ViewNavigateType.Rotate) || CanrenderBoundingBox))
            { 
                RenderBoundingBox(isDummy);
            }
        }
        /// <summary>
        /// Non-forced overload; colorIn 0 has no effect, because only a forced call uses the
        /// colour.
        /// </summary>
        public void RenderBoundingBox(bool isDummy)
        {
            RenderBoundingBox(isDummy, false, 0);
        }

        /// <summary>
        /// Rebuilds the eight corners into boundingPoints, draws the twelve box edges when asked,
        /// and, while the current present target is selected, projects the corners to pixel
        /// coordinates to derive scrBoundingRect and the in-view flags. This covers the holder and,
        /// for mesh objects, each component. A dummy call still refreshes the corners and screen
        /// data but draws nothing.
        /// </summary>
        public void RenderBoundingBox(bool isDummy, bool forced, int colorIn) {
            // Camera objects get a fixed 100-unit cube written into this holder's own fields
            // before the corners are built. For a camera that is an instance, the corners still
            // come from the source holder below.
            if (IsCameraObject)
            {
                boundingBoxWidth = boundingBoxLength = boundingBoxHeight = 100;
            }

            float factorXInView = boundingBoxWidth / 3.0f;
            float factorYInView = boundingBoxLength / 3.0f;
            float factorZInView = boundingBoxHeight / 3.0f;

            // Corners sit 0.1% outside the stored extents, the same offset
            // GetWorldSpaceBoundingBoxPoints_View uses. They also follow the same order: 0–3 on
            // the -Z face and 4–7 on the +Z face, each face walked around as (-X,-Y), (-X,+Y),
            // (+X,+Y), (+X,-Y).
            float OffSet = 1.001f;
            if (isInstance)
            {
                boundingPoints[0] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[1] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[2] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[3] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[4] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[5] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(-OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[6] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
                boundingPoints[7] = instanceSourceCharacterHolder.boundingBoxCenterPoint + new Vector3(OffSet * instanceSourceCharacterHolder.boundingBoxWidth / 2, -OffSet * instanceSourceCharacterHolder.boundingBoxHeight / 2, OffSet * instanceSourceCharacterHolder.boundingBoxLength / 2);
            }
            else
            {
                boundingPoints[0] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidth / 2, -OffSet * boundingBoxHeight / 2, -OffSet * boundingBoxLength / 2);
                boundingPoints[1] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidth / 2, OffSet * boundingBoxHeight / 2, -OffSet * boundingBoxLength / 2);
                boundingPoints[2] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidth / 2, OffSet * boundingBoxHeight / 2, -OffSet * boundingBoxLength / 2);
                boundingPoints[3] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidth / 2, -OffSet * boundingBoxHeight / 2, -OffSet * boundingBoxLength / 2);
                boundingPoints[4] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidth / 2, -OffSet * boundingBoxHeight / 2, OffSet * boundingBoxLength / 2);
                boundingPoints[5] = boundingBoxCenterPoint + new Vector3(-OffSet * boundingBoxWidth / 2, OffSet * boundingBoxHeight / 2, OffSet * boundingBoxLength / 2);
                boundingPoints[6] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidth / 2, OffSet * boundingBoxHeight / 2, OffSet * boundingBoxLength / 2);
                boundingPoints[7] = boundingBoxCenterPoint + new Vector3(OffSet * boundingBoxWidth / 2, -OffSet * boundingBoxHeight / 2, OffSet * boundingBoxLength / 2);
            }
            if (!isDummy) {
            // Lines are drawn only for a forced call or when CanrenderBoundingBox is set.
            if (forced||CanrenderBoundingBox) {
                Matrix wdmat;
                if (isInstance)
                {
                    // The drawing matrix adds refBaseVScale, and the projection matrix further
                    // down does the same, so the drawn box and the picking rect match.
                    if (instanceSourceCharacterHolder.character.refBaseMatrix != null && instanceSourceCharacterHolder.character.refBaseVScale != null)
                    {
                        wdmat = Matrix.Scaling(instanceSourceCharacterHolder.character.vScale)*Matrix.Scaling(instanceSourceCharacterHolder.character.refBaseVScale.v)* InstanceTransformMatrix;
                    }
                    else
                    {
                        wdmat = Matrix.Scaling(instanceSourceCharacterHolder.character.vScale) * InstanceTransformMatrix;
                    }
                }
                else
                {
                    // Non-instances draw with the character's ObjectMatrix.
                    wdmat = character.ObjectMatrix;
                }

                // Joining corner idx with corner idx+4 gives the four edges between the -Z and +Z
                // faces. The loop below adds four edges around each face, twelve in all.
                for (int idx = 0; idx < 4; idx++)
                {
                    Vector3 vLeftPnt = boundingPoints[idx];
                    Vector3 vRightPnt = boundingPoints[idx + 4];
                    Vector3 tvLeftPnt = vLeftPnt;
                    Vector3 tvRightPnt = vRightPnt;
                    Vector3 vInter1, vInter2;
                    // Each corner is taken to world space with wdmat and passed through
                    // AdvancePointInView. The adjusted point it returns is what gets drawn, which
                    // is why the line is drawn with the identity matrix.
                    AdvancePointInView(this, Vector3.TransformCoordinate(vLeftPnt, wdmat), out vInter1, out tvLeftPnt);
                    AdvancePointInView(this, Vector3.TransformCoordinate(vRightPnt, wdmat), out vInter2, out tvRightPnt);
                    // Selected holders use BoundingLineColorActive and others use
                    // BoundingLineColorInactive, both as ARGB integers; a forced call replaces
                    // either with colorIn.
                    int lineColorArgb = this.Selected ? BoundingLineColorActive.ToArgb() : BoundingLineColorInactive.ToArgb();
                    if (forced)
                    {
                        lineColorArgb = colorIn;
                    }
                    // Each segment is drawn in its own Begin/End pair on line_WD1.
                    modelDesigner.graphicWindow.line_WD1.Begin();
                    Character.DrawLineFrom2PointsCliping(modelDesigner.graphicWindow.line_WD1, lineColorArgb, modelDesigner.graphicWindow, tvLeftPnt, tvRightPnt, Matrix.Identity);
                    modelDesigner.graphicWindow.line_WD1.End();
                }
                for (int jdx = 0; jdx < 2; jdx++)//BackSide FrontSide
                {
                    Vector3[] quadPoint = new Vector3[4];
                    if (jdx == 0)
                    {
                        quadPoint[0] = boundingPoints[0];
                        quadPoint[1] = boundingPoints[1];
                        quadPoint[2] = boundingPoints[2];
                        quadPoint[3] = boundingPoints[3];
                    }
                    else
                    {
                        quadPoint[0] = boundingPoints[4];
                        quadPoint[1] = boundingPoints[5];
                        quadPoint[2] = boundingPoints[6];
                        quadPoint[3] = boundingPoints[7];
                    }
                    for (int idx = 0; idx < 4; idx++)
                    {
                        Vector3 vLeftPnt = quadPoint[idx];
                        // (idx + 1) % 4 closes each face: corner 3 joins back to corner 0 on the
                        // back face, and corner 7 to corner 4 on the front face.
                        Vector3 vRightPnt = quadPoint[(idx + 1) % 4];
                        Vector3 tvLeftPnt = vLeftPnt;
                        Vector3 tvRightPnt = vRightPnt;
                        Vector3 vInter1, vInter2;
                        AdvancePointInView(this, Vector3.TransformCoordinate(vLeftPnt, wdmat), out vInter1, out tvLeftPnt);
                        AdvancePointInView(this, Vector3.TransformCoordinate(vRightPnt, wdmat), out vInter2, out tvRightPnt);
                        int lineColorArgb = this.Selected ? BoundingLineColorActive.ToArgb() : BoundingLineColorInactive.ToArgb();
                        if (forced)
                        {
                            lineColorArgb = colorIn;
                        }
                        modelDesigner.graphicWindow.line_WD1.Begin();
                        Character.DrawLineFrom2PointsCliping(modelDesigner.graphicWindow.line_WD1, lineColorArgb, modelDesigner.graphicWindow, tvLeftPnt, tvRightPnt, Matrix.Identity);
                        modelDesigner.graphicWindow.line_WD1.End();
                    }
                }
            }}

            // Screen data is refreshed only for the selected present target; otherwise
            // boundingPointsSCR and scrBoundingRect keep their earlier values.
            if (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected) {
                Matrix matW;
                if (isInstance)
                {
                    if (instanceSourceCharacterHolder.character.refBaseMatrix != null && instanceSourceCharacterHolder.character.refBaseVScale != null)
                    {
                        matW = Matrix.Scaling(instanceSourceCharacterHolder.character.vScale)*Matrix.Scaling(instanceSourceCharacterHolder.character.refBaseVScale.v)* InstanceTransformMatrix;
                    }
                    else
                    {
                        matW = Matrix.Scaling(instanceSourceCharacterHolder.character.vScale) * InstanceTransformMatrix;
                    }
                }
                else
                {
                    matW = character.ObjectMatrix;
                }
                // matR takes a local corner straight to clip space through the world, view and
                // projection matrices.
                Matrix matR = matW * modelDesigner.graphicWindow.matView * modelDesigner.graphicWindow.matProj;
                // w and h are half the viewport size in pixels.
                float w = this.modelDesigner.graphicWindow.device.Viewport.Width / 2.0f;
                float h = this.modelDesigner.graphicWindow.device.Viewport.Height / 2.0f;
                for (int i = 0; i < boundingPoints.Length; i++)
                {
                    Vector3 uv = Vector3.TransformCoordinate(boundingPoints[i], matR);
                    uv = My3DUtil.CorrectSCRProjectionPoint(uv);
                    // Projected X in -1..1 maps to 0..2w, and Y is flipped so that +1 lands at the
                    // top. With an 800×600 viewport, (0.5, 0.5) becomes pixel (600, 150).
                    uv.X = ((uv.X + 1.0f) * w);
                    uv.Y = ((-uv.Y + 1.0f) * h);
                    // Adding half a unit in the direction of the sign and then truncating rounds
                    // half away from zero: 600.4 gives 600, 600.5 gives 601, and -3.6 gives -4.
                    uv.X = (int)(uv.X + Math.Sign(uv.X) * 0.5f);
                    uv.Y = (int)(uv.Y + Math.Sign(uv.Y) * 0.5f); 
                    boundingPointsSCR[i] = uv;
                }
                // GetScrBoundingRectInfo receives the local corners together with matW and their
                // pixel positions. It writes scrBoundingRect along with the all-in-view and
                // all-out-of-view flags.
                GetScrBoundingRectInfo(modelDesigner.graphicWindow, matW, boundingPoints, boundingPointsSCR, out scrBoundingRect, out allBoundingPointsInView, out allBoundingPointsNotInView);
                // Mesh objects also get a screen rectangle for each component, built from that
                // component's own box without the 0.1% offset.
                if (isMeshObject) {
                    foreach (Component comp in components)
                    {
                        Matrix matW2;
                        if (isInstance)
                        {
                            // For an instance, the inverse of the source character's ObjectMatrix
                            // is multiplied onto the source component's combined frame transform,
                            // and matW then places the result. The components thus follow this
                            // instance rather than the source.
                            matW2 = comp.instanceSourceComponent.frame.CombinedTransformationMatrix*Matrix.Invert(instanceSourceCharacterHolder.character.ObjectMatrix)* matW;
                        }
                        else
                        {
                            // Non-instance components use their frame's combined transform
                            // directly.
                            matW2 = comp.frame.CombinedTransformationMatrix;
                        }
                        Matrix matR2 = matW2 * modelDesigner.graphicWindow.matView * modelDesigner.graphicWindow.matProj;
                        if (isInstance)
                        {
                            comp.boundingPoints[0] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(-comp.instanceSourceComponent.boundingBoxWidth / 2, -comp.instanceSourceComponent.boundingBoxHeight / 2, -comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[1] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(-comp.instanceSourceComponent.boundingBoxWidth / 2, comp.instanceSourceComponent.boundingBoxHeight / 2, -comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[2] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(comp.instanceSourceComponent.boundingBoxWidth / 2, comp.instanceSourceComponent.boundingBoxHeight / 2, -comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[3] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(comp.instanceSourceComponent.boundingBoxWidth / 2, -comp.instanceSourceComponent.boundingBoxHeight / 2, -comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[4] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(-comp.instanceSourceComponent.boundingBoxWidth / 2, -comp.instanceSourceComponent.boundingBoxHeight / 2, comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[5] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(-comp.instanceSourceComponent.boundingBoxWidth / 2, comp.instanceSourceComponent.boundingBoxHeight / 2, comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[6] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(comp.instanceSourceComponent.boundingBoxWidth / 2, comp.instanceSourceComponent.boundingBoxHeight / 2, comp.instanceSourceComponent.boundingBoxLength / 2);
                            comp.boundingPoints[7] = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3(comp.instanceSourceComponent.boundingBoxWidth / 2, -comp.instanceSourceComponent.boundingBoxHeight / 2, comp.instanceSourceComponent.boundingBoxLength / 2);
                        }
                        else
                        {
                            comp.boundingPoints[0] = comp.boundingBoxCenterPoint + new Vector3(-comp.boundingBoxWidth / 2, -comp.boundingBoxHeight / 2, -comp.boundingBoxLength / 2);
                            comp.boundingPoints[1] = comp.boundingBoxCenterPoint + new Vector3(-comp.boundingBoxWidth / 2, comp.boundingBoxHeight / 2, -comp.boundingBoxLength / 2);
                            comp.boundingPoints[2] = comp.boundingBoxCenterPoint + new Vector3(comp.boundingBoxWidth / 2, comp.boundingBoxHeight / 2, -comp.boundingBoxLength / 2);
                            comp.boundingPoints[3] = comp.boundingBoxCenterPoint + new Vector3(comp.boundingBoxWidth / 2, -comp.boundingBoxHeight / 2, -comp.boundingBoxLength / 2);
                            comp.boundingPoints[4] = comp.boundingBoxCenterPoint + new Vector3(-comp.boundingBoxWidth / 2, -comp.boundingBoxHeight / 2, comp.boundingBoxLength / 2);
                            comp.boundingPoints[5] = comp.boundingBoxCenterPoint + new Vector3(-comp.boundingBoxWidth / 2, comp.boundingBoxHeight / 2, comp.boundingBoxLength / 2);
                            comp.boundingPoints[6] = comp.boundingBoxCenterPoint + new Vector3(comp.boundingBoxWidth / 2, comp.boundingBoxHeight / 2, comp.boundingBoxLength / 2);
                            comp.boundingPoints[7] = comp.boundingBoxCenterPoint + new Vector3(comp.boundingBoxWidth / 2, -comp.boundingBoxHeight / 2, comp.boundingBoxLength / 2);
                        }
                        // comp.boundingPointsSCR is filled in nested ix, iy, iz order, so the slot
                        // is 4·ix + 2·iy + iz. The corner at +X, -Y, +Z (ix=1, iy=0, iz=1) lands
                        // in slot 5. An index of 0 picks minus the half-extent, and an index of 1
                        // picks plus the half-extent.
                        int comp_index=0;
                        for (int ix = 0; ix < 2; ix++)
                        {
                            for (int iy = 0; iy < 2; iy++)
                            {
                                for (int iz = 0; iz < 2; iz++)
                                {
                                    Vector3 boudingPoint;
                                    if (isInstance)
                                    {
                                        boudingPoint = comp.instanceSourceComponent.boundingBoxCenterPoint + new Vector3((ix == 0 ? -1 : 1) * comp.instanceSourceComponent.boundingBoxWidth / 2.0f,
                                    (iy == 0 ? -1 : 1) * comp.instanceSourceComponent.boundingBoxHeight / 2.0f,
                                    (iz == 0 ? -1 : 1) * comp.instanceSourceComponent.boundingBoxLength / 2.0f);
                                    }
                                    else
                                    {
                                        boudingPoint = comp.boundingBoxCenterPoint + new Vector3((ix == 0 ? -1 : 1) * comp.boundingBoxWidth / 2.0f,
                                    (iy == 0 ? -1 : 1) * comp.boundingBoxHeight / 2.0f,
                                    (iz == 0 ? -1 : 1) * comp.boundingBoxLength / 2.0f);
                                    }
                                    // Uses the same projection, viewport mapping and rounding as
                                    // the holder's corners, but through matR2.
                                    boudingPoint = Vector3.TransformCoordinate(boudingPoint, matR2);
                                    boudingPoint = My3DUtil.CorrectSCRProjectionPoint(boudingPoint);
                                    boudingPoint.X = ((boudingPoint.X + 1.0f) * w);
                                    boudingPoint.Y = ((-boudingPoint.Y + 1.0f) * h);
                                    boudingPoint.X = (int)(boudingPoint.X + Math.Sign(boudingPoint.X) * 0.5f);
                                    boudingPoint.Y = (int)(boudingPoint.Y + Math.Sign(boudingPoint.Y) * 0.5f);
                                    comp.boundingPointsSCR[comp_index] = boudingPoint;
                                    comp_index++;
                                }
                            }
                        }
                        // matW2 is passed instead of matW, so the rectangle info is worked out
                        // with the component's own transform.
                        GetScrBoundingRectInfo(modelDesigner.graphicWindow, matW2, comp.boundingPoints, comp.boundingPointsSCR, out comp.scrBoundingRect, out comp.allBoundingPointsInView, out comp.allBoundingPointsNotInView);
                    }
                }
            }
        }

        /// <summary>
        /// Draws only the components' edges, behind the same visibility gates as Render, and passes
        /// isObjectSelected through to each component. Unlike Render, it does not refresh instance
        /// contents first.
        /// </summary>
        public void RenderEdges(bool isObjectSelected) 
        {
            int currentPresentTargetIndex = modelDesigner.graphicWindow.CurrentPresentTargetIndex;
            if (hidden_XXX) {
                return;
            }
            if (!skinVisible && !changeFlags.hiddenFlagDisabled)
            {
                return;
            }
            if (!hidden_XXX) {
                foreach (Component comp in components)
                { 
                    comp.RenderEdges(isObjectSelected);
                }
            }
        }

        /// <summary>
        /// Behind the same gates as Render, refreshes instance contents and then lets each
        /// component draw its vertices.
        /// </summary>
        public void RenderVertices()
        {
            if (hidden_XXX)
            {
                return;
            }
            if (!skinVisible && !changeFlags.hiddenFlagDisabled)
            {
                return;
            }
            if (isInstance)
            {
                UpdateInstanceContents();
            }
            if (!hidden_XXX)
            {
                foreach (Component comp in components)
                {
                    comp.RenderVertices();
                }
            }
        }
        /// <summary>
        /// Behind the same gates, calls each component's RenderTwo, with no instance refresh and no
        /// second hidden check.
        /// </summary>
        public void RenderTwo() {
            if (hidden_XXX) {
                return;
            }
            if (!skinVisible && !changeFlags.hiddenFlagDisabled)
            {
                return;
            }
            foreach (Component comp in components)
            { 
                comp.RenderTwo();
            }
        }
    }
}
