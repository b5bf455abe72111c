/*
 * Draws a world-space axis indicator in a viewport corner, tracks which view-control element is
 * under the mouse to choose the cursor, and fills the per-target ambient-occlusion textures. The
 * AO path renders into off-screen textures through RenderToSurface: first a depth map, then a
 * normal map, then an AO pass that samples both, so that order must be kept. The finished textures
 * and back-buffer size are then published on static Character fields for later shading. Window
 * fields renderingViewportAOData, renderingDepthMap and renderingNormalMap are raised around each
 * pass and read elsewhere. The static ViewportAODataFailed latch stops every later attempt once
 * one fails.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Management;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : global::LanlaNor.BaseGraphicWindow
    {
        /// <summary>
        /// Draws a 20-pixel tripod of coloured X, Y and Z axes, with letters on the positive ends,
        /// centred 30 pixels in from the right edge and 60 down from the top, plus a label naming
        /// the projection mode.
        /// </summary>
        private void RenderWorldSpaceAxisNew_NotUsed()
        {
            // Length of each half-axis in screen pixels; it stays this size because the view
            // matrix's scale is removed below.
            float indWid = 20.0f;
            Vector3 vInd1 = new Vector3(indWid, 0.0f, 0.0f);
            Vector3 vInd2 = new Vector3(0.0f, indWid, 0.0f);
            Vector3 vInd3 = new Vector3(0.0f, 0.0f, indWid);

            Vector3 vIndNeg1 = new Vector3(-indWid, 0.0f, 0.0f);
            Vector3 vIndNeg2 = new Vector3(0.0f, -indWid, 0.0f);
            Vector3 vIndNeg3 = new Vector3(0.0f, 0.0f, -indWid);

            // Matrix is a value type, so the scale removal below changes this local copy and not
            // matView.
            Matrix view = this.matView;

            // remove the model view matrix's scaling
            float scale = (float)Math.Pow(Math.Abs(view.Determinant()), 1.0f / 3.0f);
            // For a uniform scale s the determinant is s³, so the cube root of its magnitude
            // recovers s; e.g. a view scaled by 2 has det 8, the cube root gives 2, and
            // multiplying by the inverse (0.5) restores unit length. A uniform scale commutes with
            // the rotation, so the multiplication order does not matter.
            Matrix invScale = Matrix.Scaling(scale, scale, scale);
            invScale = Matrix.Invert(invScale);
            view = invScale * view;

            // transform the model view matrix
            vInd1 = Vector3.TransformNormal(vInd1, view);
            // TransformNormal ignores the translation row, so each axis end depends only on the
            // view's rotation and is later offset to the fixed screen anchor.
            vInd2 = Vector3.TransformNormal(vInd2, view);
            vInd3 = Vector3.TransformNormal(vInd3, view);

            vIndNeg1 = Vector3.TransformNormal(vIndNeg1, view);
            vIndNeg2 = Vector3.TransformNormal(vIndNeg2, view);
            vIndNeg3 = Vector3.TransformNormal(vIndNeg3, view);


            // sort the indicators depends on z position
            int[] indOrder = new int[3];
            // sort indicator 
            if (vInd1.Z > vInd2.Z && vInd1.Z > vInd3.Z)
            {
                indOrder[0] = 0;
                if (vInd2.Z > vInd3.Z)
                {
                    indOrder[1] = 1;
                    indOrder[2] = 2;
                }
                else
                {
                    indOrder[1] = 2;
                    indOrder[2] = 1;
                }
            }
            else if (vInd2.Z > vInd1.Z && vInd2.Z > vInd3.Z)
            {
                indOrder[0] = 1;
                if (vInd1.Z > vInd3.Z)
                {
                    indOrder[1] = 0;
                    indOrder[2] = 2;
                }
                else
                {
                    indOrder[1] = 2;
                    indOrder[2] = 0;
                }
            }
            else
            {
                indOrder[0] = 2;
                if (vInd1.Z > vInd2.Z)
                {
                    indOrder[1] = 0;
                    indOrder[2] = 1;
                }
                else
                {
                    indOrder[1] = 1;
                    indOrder[2] = 0;
                }
            }

            // world axis view port position offset 
            Vector2 vWorldSpaceAxisScreenPos = new Vector2(
                device.Viewport.Width - 30,
                60);

            // Y is negated because screen Y grows downward while view-space Y grows upward; the
            // result is offset to the anchor point.
            Vector2[] vIndView = {
                                   new Vector2(vInd1.X, -vInd1.Y) + vWorldSpaceAxisScreenPos,
                                   new Vector2(vInd2.X, -vInd2.Y) + vWorldSpaceAxisScreenPos,
                                   new Vector2(vInd3.X, -vInd3.Y) + vWorldSpaceAxisScreenPos
                               };

            Vector2[] vIndNegView = {
                                      new Vector2(vIndNeg1.X, -vIndNeg1.Y) + vWorldSpaceAxisScreenPos,
                                      new Vector2(vIndNeg2.X, -vIndNeg2.Y) + vWorldSpaceAxisScreenPos,
                                      new Vector2(vIndNeg3.X, -vIndNeg3.Y) + vWorldSpaceAxisScreenPos
                                  };

            // Get the z value of each indicator points
            float[] indZ = { vInd1.Z, vInd2.Z, vInd3.Z };

            // letter pos
            System.Drawing.Point[] letterPos = {
                                                 new System.Drawing.Point((int)(vIndView[0].X + 0.5f) - 2, (int)(vIndView[0].Y + 0.5f) - 12), 
                                                 new System.Drawing.Point((int)(vIndView[1].X + 0.5f) - 2, (int)(vIndView[1].Y + 0.5f) - 12), 
                                                 new System.Drawing.Point((int)(vIndView[2].X + 0.5f) - 2, (int)(vIndView[2].Y + 0.5f) - 12) };

            // All three arrays are indexed by axis, 0 = X, 1 = Y, 2 = Z, which is what indOrder
            // holds.
            System.Drawing.Color[] lineColor = { System.Drawing.Color.Red, System.Drawing.Color.Green, System.Drawing.Color.Blue };
            System.Drawing.Color[] letterColor = { System.Drawing.Color.DarkRed, System.Drawing.Color.DarkGreen, System.Drawing.Color.DarkBlue };
            string[] letter = { "X", "Y", "Z" };

            // Axes are drawn in descending Z order, so later ones paint over earlier ones. For an
            // axis with negative Z the line is drawn before its letter; otherwise the letter is
            // drawn first and the line goes over it.
            for (int i = 0; i < 3; i++)
            {
                if (indZ[indOrder[i]] < 0.0f)
                {
                    this.axisLine.Draw(new Vector2[] { vWorldSpaceAxisScreenPos, vIndView[indOrder[i]] }, lineColor[indOrder[i]]);
                    this.spriteFont.DrawText(letterPos[indOrder[i]].X, letterPos[indOrder[i]].Y, letterColor[indOrder[i]], letter[indOrder[i]]);
                }
                else
                {
                    this.spriteFont.DrawText(letterPos[indOrder[i]].X, letterPos[indOrder[i]].Y, letterColor[indOrder[i]], letter[indOrder[i]]);
                    this.axisLine.Draw(new Vector2[] { vWorldSpaceAxisScreenPos, vIndView[indOrder[i]] }, lineColor[indOrder[i]]);

                }
            }

            // The negative half-axes are drawn in the reverse order, from the lowest Z upward, and
            // carry no letters.
            for (int i = 2; i > -1; i--)
            {
                this.axisLine.Draw(new Vector2[] { vWorldSpaceAxisScreenPos, vIndNegView[indOrder[i]] }, lineColor[indOrder[i]]);
            }


            // draw the orthographic view string
            if (this.CurrentPresentTarget.Is2DPanZoom)
            {
                // The label sits 35 pixels left of and 50 above the anchor; pan-and-zoom targets
                // get a "2D-" prefix, and orthographicView chooses between the two words.
                this.spriteFont.DrawText(
                    (int)vWorldSpaceAxisScreenPos.X - 35,
                    (int)vWorldSpaceAxisScreenPos.Y - 50,
                    System.Drawing.Color.White,
                    this.orthographicView ? "2D-Orthographic" : "2D-Perspective");

            }
            else
            {
                this.spriteFont.DrawText(
                    (int)vWorldSpaceAxisScreenPos.X - 35,
                    (int)vWorldSpaceAxisScreenPos.Y - 50,
                    System.Drawing.Color.White,
                    this.orthographicView ? "Orthographic" : "Perspective");
            }
        }


        // ------------------------------------------------------------------------------------------
        // function        : CheckeViewControlCursorState
        // ------------------------------------------------------------------------------------------
        private void CheckeViewControlCursorState(int x, int y)
        {
            // Hover tracking runs only when the axis points exist and view navigation is on;
            // otherwise all three hover states are cleared in the else branch and the cursor is
            // left alone here.
            if (this.worldAxisPoints != null && this.UseViewNav)
            {
                // check mouse cursor is inside the viewport style or view type label
                if (this.ViewportVewTypeLablesVisible)
                {
                    // Each label is hit-tested against its stored position and size; when the
                    // labels are hidden both flags are forced false, so hidden text can never
                    // capture the cursor.
                    if (new Rectangle(viewStyleTextPos, viewStyleTextSize).Contains(x, y))
                    {
                        isViewStyleTextUnderCusor = true;
                    }
                    else
                    {
                        isViewStyleTextUnderCusor = false;
                    }
                }
                else
                {
                    isViewStyleTextUnderCusor = false;
                }

                if (this.ViewportVewTypeLablesVisible)
                {
                    if (new Rectangle(viewTypeTextPos, viewTypeTextSize).Contains(x, y))
                    {
                        isViewTypeTextUnderCusor = true;
                    }
                    else
                    {
                        isViewTypeTextUnderCusor = false;
                    }
                }
                else
                {
                    isViewTypeTextUnderCusor = false;
                }

                // check mouse cursor is inside one of he world space axis 
                if (this.isViewTypeTextUnderCusor || this.isViewStyleTextUnderCusor)
                {
                    // Labels take priority: while either is hovered, no axis point is under the
                    // cursor and every point loses its highlight.
                    this.worldAxisPointUnderCursor = null;

                    foreach (WorldAxisPoint wap in this.worldAxisPoints)
                    {
                        wap.highlighted = false;
                    }
                }
                else
                {
                    // Cleared first so that each move starts with no hit.
                    this.worldAxisPointUnderCursor = null;

                    // Walks the list from the end, so when points overlap the last one in the list
                    // wins. After the first hit, every remaining point is un-highlighted, which
                    // leaves at most one point highlighted.
                    for (int i = this.worldAxisPoints.Count - 1; i > -1; i--)
                    {
                        WorldAxisPoint wap = (WorldAxisPoint)this.worldAxisPoints[i];

                        if (this.worldAxisPointUnderCursor == null)
                        {
                            if (wap.IsUnderCursor(x, y))
                            {
                                wap.highlighted = true;

                                this.worldAxisPointUnderCursor = wap;
                            }
                            else
                            {
                                wap.highlighted = false;
                            }
                        }
                        else
                        {
                            if (wap != this.worldAxisPointUnderCursor)
                            {
                                wap.highlighted = false;
                            }
                        }
                    }
                } 


                // check
                if (this.isViewTypeTextUnderCusor || this.isViewStyleTextUnderCusor || this.worldAxisPointUnderCursor != null)
                {
                    // The view cursor is shown while any label or axis point is hovered, and
                    // disabled otherwise.
                    this.SetViewCursor();
                }
                else
                {
                    this.DisableViewCursor();
                }
            }
            else
            {
                this.isViewTypeTextUnderCusor = false;
                this.isViewStyleTextUnderCusor = false;
                this.worldAxisPointUnderCursor = null;
            }

            // In colour-finding mode, with nothing else hovered, the material-picking cursor is
            // shown inside a square centred on the selected target with half-side equal to half
            // its smaller dimension; e.g. an 800×600 control gives centre (400, 300) and dim 300,
            // so x 100–700 and y 0–600 qualify. Outside that square the cursor is Cursors.No.
            if (
                !this.isViewStyleTextUnderCusor && // not text under the cursor 
                !this.isViewTypeTextUnderCusor && // not text under the cursor 
                this.worldAxisPointUnderCursor == null && // not world space axis point under the mouse cursor 
                isFindingColor == true)
            {
                System.Windows.Forms.Control c = this.SelectedPresentTarget.renderTarget;
                System.Drawing.Point cen = new System.Drawing.Point(
                    c.Width / 2, c.Height / 2);
                int dim = Math.Min(c.Width, c.Height) / 2;

                if (Math.Abs(x - cen.X) <= dim && Math.Abs(y - cen.Y) <= dim)
                {
                    c.Cursor = this.findMaterialCursor;
                }
                else
                {
                    c.Cursor = Cursors.No;
                }
            }
        }






        // ------------------------------------------------------------------------------------------
        // create the depth and normal map used by aoMap 
        // ------------------------------------------------------------------------------------------
        protected override void CreateViewportAOData(AbstractGraphicWindow.PresentTarget prt)
        {
            // The failure latch is static, so one failure on any target stops AO creation on all
            // of them; silhouette preview rendering also skips it.
            if (
                AbstractGraphicWindow.PresentTarget.ViewportAODataFailed == true ||
                this.RenderPreviewObjectInSilhouette == true
                )
            {
                // if the ao data previously failed to create because of an error, dont attempt to 
                // recreate it
                this.renderingViewportAOData = false;
                return;
            }

            // Build runs before the feature flags are checked, so the AO object is built even on
            // the path that disposes it in the else branch below.
            prt.aoObject.Build(!renderingScrSnapShot);

            // Nothing is rendered unless retopology debug, AO or shadows are enabled for this
            // target; with none of them on, the AO object's resources are disposed.
            if (
                prt.retopoDebugEnabled ||
                prt.aoEnabled ||
                prt.shadowEnabled)
            {
                // see if no mesh objects are loaded
                if (modelDesigner.HasMeshObjectToRender() == false)
                {
                    // do nothing since nohting is loaded
                    return;
                }

                try
                {

                    bool resetDeviceRequired = false;

                    // to write to the aoDepthMap we need to set up the effect 
                    this.renderingViewportAOData = true;

                    // The effect is fetched only to prove it exists. If it is missing, the device
                    // effect is built once and fetched again; a second null sets the latch
                    // permanently.
                    Effect effect = null; 
                    EffectHandle eh = null; 
                    Character.GetViewportAOTextureEffect(device, out effect, out eh); 

                    // if the effect in pb is null for some reason then create it and replace it in this APB if 
                    // possible
                    if (effect == null)
                    {
                        Character.BuildBasicAODeviceEffect(prt.device);
                        Character.GetViewportAOTextureEffect(device, out effect, out eh);
                    }

                    // if the effect is still null then give up on create the ao ata for the viewport 
                    if (effect == null)
                    {
                        AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;
                        this.renderingViewportAOData = false;
                        return;
                    }


                    // The depth map is needed for retopology debug as well as AO, but the normal
                    // and AO passes run only for AO. Depth and normal must come first because
                    // RenderViewportAOTexture binds txDepth and txNormal as shader inputs.
                    if (prt.retopoDebugEnabled || prt.aoEnabled)
                    {
                        // render the depth map
                        this.renderingDepthMap = true; 
                        RenderViewportDepthNormalMap(
                            prt,
                            prt.aoObject.rts,
                            prt.aoObject.txDepth,
                            ref resetDeviceRequired
                            );

                        this.renderingDepthMap = false; 


                        if (prt.aoEnabled)
                        {
                            // Raised only for the normal pass and lowered right after, so it is
                            // never true at the same time as renderingDepthMap.
                            this.renderingNormalMap = true;
                            // render the normal map
                            RenderViewportDepthNormalMap(
                                prt,
                                prt.aoObject.rts,
                                prt.aoObject.txNormal,
                                ref resetDeviceRequired
                                );
                            this.renderingNormalMap = false;


                            // create the aoMap 
                            RenderViewportAOTexture(
                                prt,
                                prt.aoObject.rts,
                                prt.aoObject.txAO1,
                                ref resetDeviceRequired
                                );

                        }
                    }


                    // set the effect background paramaters 
                    Character.renderAO_backBufferWidth = prt.backBufferWidth;
                    Character.renderAO_backBufferHeight = prt.backBufferHeight;

                    if(renderingScrSnapShot)
                    {
                        Character.tx_DepthMap = prt.aoObject.txDepth;
                    }
                    Character.tx_normal = prt.aoObject.txNormal;
                    Character.tx_ao = prt.aoObject.txAO1;
                    Character.tx_shadow = prt.aoObject.txShadow;

                }
                catch (Exception ex)
                {
                    // Any exception sets the static latch, so later frames skip AO creation; the
                    // message box appears only when the static debugging flag is on.
                    AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;

                    if (AbstractGraphicWindow.DebugingStatic)
                    {

                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else
            {
                // not used so dispose 
                prt.aoObject.Dispose(); 
            }


            // Reached after a successful render, a caught exception or the dispose branch; the
            // early returns above set this flag themselves, except the no-mesh return.
            this.renderingViewportAOData = false;
        }

        // ------------------------------------------------------------------------------------------
        // create the depth and normal map used by aoMap 
        // ------------------------------------------------------------------------------------------
        protected void CreateViewportAOData_NotUsed()
        {
            if (
                AbstractGraphicWindow.PresentTarget.ViewportAODataFailed == true ||
                this.RenderPreviewObjectInSilhouette == true
                )
            {
                // if the ao data previously failed to create because of an error, dont attempt to 
                // recreate it
                this.renderingViewportAOData = false;
                return;
            }

            // Works on CurrentPresentTarget rather than taking a target parameter.
            AbstractGraphicWindow.PresentTarget prt = this.CurrentPresentTarget;

            prt.aoObject.Build(!renderingScrSnapShot);

            if (
                prt.aoEnabled ||
                prt.shadowEnabled)
            {
                // see if no mesh objects are loaded
                if (modelDesigner.HasMeshObjectToRender() == false)
                {
                    // do nothing since nohting is loaded
                    return;
                }

                try
                {

                    bool resetDeviceRequired = false;

                    // to write to the aoDepthMap we need to set up the effect 
                    this.renderingViewportAOData = true;

                    Effect effect = null;
                    EffectHandle eh = null;
                    Character.GetViewportAOTextureEffect(device, out effect, out eh);

                    // if the effect in pb is null for some reason then create it and replace it in this APB if 
                    // possible
                    if (effect == null)
                    {
                        Character.BuildBasicAODeviceEffect(prt.device);
                        Character.GetViewportAOTextureEffect(device, out effect, out eh);
                    }

                    // if the effect is still null then give up on create the ao ata for the viewport 
                    if (effect == null)
                    {
                        AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;
                        this.renderingViewportAOData = false;
                        return;
                    }

                    if (prt.aoEnabled)
                    {

                        // One BeginScene on the shared txTemp surface wraps every pass below,
                        // which ends with the single EndScene at the bottom.
                        prt.aoObject.rts.BeginScene(
                            prt.aoObject.txTemp.GetSurfaceLevel(0), prt.aoObject.viewport);

                        this.renderingDepthMap = true;

                        RenderViewportDepthNormalMap2(
                            prt,
                            prt.aoObject.rts,
                            prt.aoObject.txTemp,
                            ref resetDeviceRequired
                            );

                        this.renderingDepthMap = false;

                        // Each pass renders into txTemp and is then copied out, so txTemp is free
                        // for the next pass; depth and normal must be copied before the AO pass,
                        // which writes the same texture.
                        My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txDepth);


                        this.renderingNormalMap = true;
                        RenderViewportDepthNormalMap2(
                            prt,
                            prt.aoObject.rts,
                            prt.aoObject.txTemp,
                            ref resetDeviceRequired); 
                        this.renderingNormalMap = false;

                        My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txNormal);



                        // create the aoMap 
                        RenderViewportAOTexture2(
                            prt,
                            prt.aoObject.rts,
                            prt.aoObject.txTemp,
                            ref resetDeviceRequired
                            );

                        My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO1);





                        // blur the aoMap 
                        BlurViewportAOTexture2(
                            prt,
                            prt.aoObject.txAO1, 
                            prt.aoObject.txTemp,
                            true,
                            ref resetDeviceRequired
                            );

                        My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO2);

                        // blur the aoMap 
                        BlurViewportAOTexture2(
                            prt,
                            prt.aoObject.txAO2, 
                            prt.aoObject.txAO1, 
                            false,
                            ref resetDeviceRequired
                            );


                        // A lost device during EndScene only sets resetDeviceRequired; the
                        // textures are still published below.
                        if (prt.aoObject.rts.EndScene(SlimDX.Direct3D9.Filter.Linear) ==
                            ResultCode.DeviceLost)
                        {
                            // The rendering to surface was unable to Present() 
                            resetDeviceRequired = true;
                        }
                    }

                    Character.renderAO_backBufferWidth = prt.backBufferWidth;
                    Character.renderAO_backBufferHeight = prt.backBufferHeight;

                    // Unlike CreateViewportAOData, txDepth is published unconditionally here, and
                    // the message box below shows regardless of the debugging flag.
                    Character.tx_DepthMap = prt.aoObject.txDepth;
                    Character.tx_normal = prt.aoObject.txNormal;
                    Character.tx_ao = prt.aoObject.txAO1;
                    Character.tx_shadow = prt.aoObject.txShadow;

                }
                catch (Exception ex)
                {
                    AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;

                    MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                // not used so dispose 
                prt.aoObject.Dispose();
            }


            this.renderingViewportAOData = false;
        }


        // ------------------------------------------------------------------------------------------
        // create the depth and normal map used by aoMap 
        // ------------------------------------------------------------------------------------------
        protected void CreateViewportAOData2_NotUsed()
        {
            if (
                AbstractGraphicWindow.PresentTarget.ViewportAODataFailed == true ||
                this.RenderPreviewObjectInSilhouette == true
                )
            {
                // if the ao data previously failed to create because of an error, dont attempt to 
                // recreate it
                this.renderingViewportAOData = false;
                return;
            }

            // Like CreateViewportAOData_NotUsed, but the result of BeginScene is checked, and no
            // pass runs when the device is lost.
            AbstractGraphicWindow.PresentTarget prt = this.CurrentPresentTarget;

            prt.aoObject.Build(!renderingScrSnapShot);

            if (
                prt.aoEnabled ||
                prt.shadowEnabled)
            {
                // see if no mesh objects are loaded
                if (modelDesigner.HasMeshObjectToRender() == false)
                {
                    // do nothing since nohting is loaded
                    return;
                }

                try
                {

                    bool resetDeviceRequired = false;

                    // to write to the aoDepthMap we need to set up the effect 
                    this.renderingViewportAOData = true;

                    Effect effect = null;
                    EffectHandle eh = null;
                    Character.GetViewportAOTextureEffect(device, out effect, out eh);

                    // if the effect in pb is null for some reason then create it and replace it in this APB if 
                    // possible
                    if (effect == null)
                    {
                        Character.BuildBasicAODeviceEffect(prt.device);
                        Character.GetViewportAOTextureEffect(device, out effect, out eh);
                    }

                    // if the effect is still null then give up on create the ao ata for the viewport 
                    if (effect == null)
                    {
                        AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;
                        this.renderingViewportAOData = false;
                        return;
                    }

                    if (prt.aoEnabled)
                    {

                        SlimDX.Result res = prt.aoObject.rts.BeginScene(
                            prt.aoObject.txTemp.GetSurfaceLevel(0), prt.aoObject.viewport);

                        // Effect values are pushed before the device-lost check, so they are
                        // updated even when the passes are skipped.
                        Character.UpdateEffectValues(this);

                        if (res == ResultCode.DeviceLost)
                        {
                            // can pow and set the reset device to true so 
                            // its not used 
                            resetDeviceRequired = true;
                        }
                        else
                        {
                            this.renderingDepthMap = true;

                            RenderViewportDepthNormalMap2(
                                prt,
                                prt.aoObject.rts,
                                prt.aoObject.txTemp,
                                ref resetDeviceRequired
                                );

                            this.renderingDepthMap = false;
                            // Copied out of txTemp right after the depth pass, because the normal
                            // pass renders into the same temporary texture.
                            My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txDepth);


                            this.renderingNormalMap = true;

                            RenderViewportDepthNormalMap2(
                                prt,
                                prt.aoObject.rts,
                                prt.aoObject.txTemp,
                                ref resetDeviceRequired
                                );

                            this.renderingNormalMap = false;
                            My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txNormal);


                            // create the aoMap 
                            RenderViewportAOTexture2(
                                prt,
                                prt.aoObject.rts,
                                prt.aoObject.txTemp,
                                ref resetDeviceRequired
                                );

                            My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO1);





                            // blur the aoMap 
                            BlurViewportAOTexture2(
                                prt,
                                prt.aoObject.txAO1,
                                prt.aoObject.txTemp,
                                true,
                                ref resetDeviceRequired
                                );

                            // The first blur result is parked in txAO2 so the second blur can read
                            // it while writing back into txAO1.
                            My3DUtil.CopyTexture(prt.aoObject.txTemp, prt.aoObject.txAO2);

                            // blur the aoMap 
                            BlurViewportAOTexture2(
                                prt,
                                prt.aoObject.txAO2,
                                prt.aoObject.txAO1,
                                false,
                                ref resetDeviceRequired
                                );


                            if (prt.aoObject.rts.EndScene(SlimDX.Direct3D9.Filter.Linear) ==
                                ResultCode.DeviceLost)
                            {
                                // The rendering to surface was unable to Present() 
                                resetDeviceRequired = true;
                            }
                        }
                    }

                    // These Character assignments run even when the device was lost, so the
                    // previous texture contents are published in that case.
                    Character.renderAO_backBufferWidth = prt.backBufferWidth;
                    Character.renderAO_backBufferHeight = prt.backBufferHeight;

                    Character.tx_DepthMap = prt.aoObject.txDepth;
                    Character.tx_normal = prt.aoObject.txNormal;
                    Character.tx_ao = prt.aoObject.txAO1;
                    Character.tx_shadow = prt.aoObject.txShadow;

                }
                catch (Exception ex)
                {
                    AbstractGraphicWindow.PresentTarget.ViewportAODataFailed = true;

                    MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                // not used so dispose 
                prt.aoObject.Dispose();
            }


            this.renderingViewportAOData = false;
        }

        /// <summary>
        /// Renders the scene's meshes into level 0 of tx using the AO object's viewport. The same
        /// work yields a depth or normal map depending on the flags the caller raised. A lost
        /// device is reported through resetDeviceRequired rather than thrown.
        /// </summary>
        private void RenderViewportDepthNormalMap(
            PresentTarget prt, 
            RenderToSurface rts, 
            Texture tx,
            ref bool resetDeviceRequired)
        {
            // A missing render-to-surface helper or target texture makes this a silent no-op,
            // leaving tx as it was.
            if (rts == null || tx == null)
            {
                // no rendering to surface 
                return;
            }

            try
            {
                using Surface surface = tx.GetSurfaceLevel(0);
                System.Drawing.Size size = new System.Drawing.Size(surface.Description.Width, surface.Description.Height);

                // BeginScene's result is checked only after UpdateEffectValues has run, so effect
                // values are refreshed even when the device is lost.
                Result res = rts.BeginScene(surface, prt.aoObject.viewport);

                Character.UpdateEffectValues(this);

                if (res == ResultCode.DeviceLost)
                {
                    // can pow and set the reset device to true so 
                    // its not used 
                    resetDeviceRequired = true;
                }
                else
                {
                    System.Drawing.Color penColor = System.Drawing.Color.Transparent;

                    // Clears colour to transparent and depth to 1.0, the far plane, so pixels not
                    // covered by any mesh stay empty in the map.
                    device.Clear(global::SlimDX.Direct3D9.ClearFlags.Target | ClearFlags.ZBuffer, penColor, 1.0f, 0);

                    // Records the device's current cull mode on Character for the two mesh passes
                    // that follow; it is reset to Cull.None after the scene.
                    Character.DeviceCull = (Cull)device.GetRenderState(RenderState.CullMode);

                    // first render the front half of each object in the scene which will get the max 
                    // depth written to the z-depth buffer for the front faces 
                    modelDesigner.RenderMesh(true, false);
                    // render back half of each object in the scene which will produce a depth map 
                    // of the polygons which are visisble in the scene 
                    modelDesigner.RenderMesh(false, false);

                    // A lost device at EndScene only sets the flag; the partially rendered texture
                    // is left for the caller.
                    if (rts.EndScene(SlimDX.Direct3D9.Filter.Linear) ==
                        ResultCode.DeviceLost)
                    {
                        // The rendering to surface was unable to Present() 
                        resetDeviceRequired = true;
                    }


                }

                // Runs on the device-lost path too, but not when an exception is thrown before it.
                Character.DeviceCull = Cull.None;
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {

                    MessageBox.Show(ex.ToString());
                }
            }
        }









        /// <summary>
        /// Fills tx with the ambient-occlusion term by drawing one full-screen quad through the AO
        /// effect, which samples the depth, normal and random textures held by prt.aoObject. The
        /// depth and normal maps must therefore already be rendered.
        /// </summary>
        private void RenderViewportAOTexture(PresentTarget prt, RenderToSurface rts , Texture tx, ref bool resetDeviceRequired)
        {

            if (rts == null || tx == null)
            {
                // no rendering to surface 
                return;
            }

            try
            {
                using Surface surface = tx.GetSurfaceLevel(0);
                System.Drawing.Size size = new System.Drawing.Size(surface.Description.Width, surface.Description.Height);

                // Width and height come from the target surface, not the back buffer, so every
                // per-pixel factor below matches the AO texture's resolution.
                int width = size.Width;
                int height = size.Height;

                Result res = rts.BeginScene(surface, prt.aoObject.viewport);

                Character.UpdateEffectValues(this);

                if (res == ResultCode.DeviceLost)
                {
                    // can pow and set the reset device to true so 
                    // its not used 
                    resetDeviceRequired = true;
                }
                else
                {
                    System.Drawing.Color penColor = System.Drawing.Color.Transparent;

                    device.Clear(global::SlimDX.Direct3D9.ClearFlags.Target | ClearFlags.ZBuffer, penColor, 1.0f, 0);


                    // create the vector to calc each pixels position 
                    // get the apsect ratio 
                    float aspect = (float)width / (float)height;

                    float FarPlanePos = prt.farViewPlanePos;


                    // get the at the viewport red FarPlanePos 
                    float FarY = 0.0f;
                    float FarX = 0.0f;

                    // In perspective mode the far-plane half-height is far × tan(fov/2); e.g. far
                    // 1000 and fov π/2 give tan(π/4) = 1, so FarY = 1000 and, at aspect 1.333,
                    // FarX ≈ 1333. In orthographic mode both stay 0, so all four corners lie on
                    // the view axis.
                    if (!prt.orthographicView)
                    {
                        FarY = FarPlanePos * (float)Math.Tan(0.5f * prt.eyeViewAngle);
                        FarX = aspect * FarY;
                    }

                    // now create the vertex positions for the far corners of the camera viewing frustrum. 
                    // start at the top left, clockwise 
                    Vector4[] vViewSpaceFrustrumCorners = new Vector4[4]; 

                    // The corners take the sign pairs (−,−), (−,+), (+,−), (+,+) in X and Y at
                    // depth FarPlanePos, with w = 0.
                    vViewSpaceFrustrumCorners[0] = new Vector4( -FarX, -FarY, FarPlanePos ,0);
                    vViewSpaceFrustrumCorners[1] = new Vector4(-FarX, FarY, FarPlanePos, 0);
                    vViewSpaceFrustrumCorners[2] = new Vector4(FarX, -FarY, FarPlanePos, 0);
                    vViewSpaceFrustrumCorners[3] = new Vector4(FarX, FarY, FarPlanePos , 0);

                    Character.hMesh_ao_effect.Technique = Character.hMesh_ao_effect_technique;

                    // Begin the effect rendering 
                    device.VertexFormat = SCRVertex.Format;
                    // The quad is a four-vertex triangle strip drawn as two triangles by
                    // DrawPrimitives below.
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);
                    // Depth and normal inputs are read from prt.aoObject, so they must already
                    // hold this frame's passes.
                    Character.hMesh_ao_effect.SetTexture(Character.hMesh_depth_sampler, prt.aoObject.txDepth);
                    Character.hMesh_ao_effect.SetTexture(Character.hMesh_random_sampler, prt.aoObject.txRandom);
                    Character.hMesh_ao_effect.SetTexture(Character.hMesh_normal_sampler, prt.aoObject.txNormal);


                    // The inverse projection is built from the window's matProj, while the frustum
                    // corners above use prt's far plane and projection mode.
                    Character.hMesh_ao_effect.SetValue(
                        Character.hMesh_ao_projMatrixInvert,
                        Matrix.Invert(this.matProj));

                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gFrustumCorners0, vViewSpaceFrustrumCorners[0]);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gFrustumCorners1, vViewSpaceFrustrumCorners[1]);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gFrustumCorners2, vViewSpaceFrustrumCorners[2]);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gFrustumCorners3, vViewSpaceFrustrumCorners[3]);


                    // set the backbuffer values 
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_backBufferWidthFactor, 2.0f / width);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_backBufferHeightFactor, 2.0f / height);

                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_backBufferWidthFactorOne, 1.0f / width);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_backBufferHeightFactorOne, 1.0f / height);


                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_g_screen_sizeFactorW, width);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_g_screen_sizeFactorH, height); 


                    // set the camera values 
                    System.Drawing.SizeF viewSize = this.CurrentPresentTarget.GetViewSize(); 
                    // One scalar view size: the mean of the current target's view width and
                    // height.
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_ViewSize, 0.5f * (viewSize.Width + viewSize.Height)); 

                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_OrthoView, this.orthographicView);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_Zn, this.nearViewPlanePos);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_Zf, this.farViewPlanePos);

                    // The view-space Z of the look-at point, taken from the window's eye look-at
                    // point and view matrix.
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_Ze,
                        Vector3.TransformCoordinate(this.vEyeLookAtPt, this.matView).Z);


                    // set the ao values 
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_ShowRawAO, false);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_ShowNormalMap, false);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_ShowNormalMapWorld, true);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_xi, 0);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_yi, 1);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_zi, 2);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gSampleRad, prt.aoObject.gSampleRad);

                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gIntensity, prt.aoObject.gIntensity);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gScale, prt.aoObject.gScale);
                    Character.hMesh_ao_effect.SetValue(Character.hMesh_ao_gBias, prt.aoObject.gBias);

                    // Begin pixel shader effect 
                    int numPasses = Character.hMesh_ao_effect.Begin(FX.None);
                    for (int iPass = 0; iPass < numPasses; iPass++)
                    {
                        Character.hMesh_ao_effect.BeginPass(iPass);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        Character.hMesh_ao_effect.EndPass();
                    }
                    Character.hMesh_ao_effect.End();

                    // As in the depth helper, a lost device at EndScene is only reported through
                    // resetDeviceRequired.
                    if (rts.EndScene(SlimDX.Direct3D9.Filter.Linear) ==
                        ResultCode.DeviceLost)
                    {
                        // The rendering to surface was unable to Present() 
                        resetDeviceRequired = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed, so a failed AO pass leaves tx unchanged and does not
                // set the failure latch; the message box shows only when the static debugging flag
                // is on.
                if (AbstractGraphicWindow.DebugingStatic)
                {

                    MessageBox.Show(ex.ToString());
                }
            }
        }
    }
}
