/*
 * Creates and releases the Direct2D and DirectWrite drawing resources for the UV editor view, and
 * the 3D device objects when useSlimDX3D is set. It also swaps buttons and the main menu for
 * replacement controls and records when the form closes or is minimized. UpdateRenderTarget
 * rebuilds the render targets, stroke styles and brushes whenever the client size changes. If any
 * step throws, it sets renderFailed, and every later call then returns at once.
 * DisposeRenderObjects is the shared teardown: it runs before each rebuild, after a failure and on
 * FormClosed. UpdateBrushColor rewrites brush colors from the form's color fields, so the brushes
 * must already exist.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SlimDX;
using SlimDX.Direct2D;
using SlimDX.DirectWrite;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm : FrontOperationForm
    {
        /// <summary>
        /// Builds two sprite textures from GDI+ bitmaps and disposes any earlier texture in each
        /// field first. The first is a solid white 4x4 square. The second is a lockIniSize square
        /// with a one-pixel white border and a transparent interior. For example, lockIniSize 6
        /// gives 16 transparent interior pixels (k and l from 1 to 4) and a ring of 20 white
        /// pixels. A size of 2 or less has no interior, so every pixel is white.
        /// </summary>
        private void CreateVertexTexture()
        {
            if (vertexTexture != null)
            {
                vertexTexture.Dispose();
            }
            int num = 4;
            var bitmap = new System.Drawing.Bitmap(num, num);
            for (var i = 0; i < num; i++)
            {
                for (var j = 0; j < num; j++)
                {
                    bitmap.SetPixel(i, j, Color.White);
                }
            }
            vertexTexture = My3DUtil.CreateTextureFromBitmap(bitmap, device);
            // The GDI+ bitmap is released once the device texture has been made from it.
            bitmap.Dispose();
            if (vertexTextureLocked != null)
            {
                vertexTextureLocked.Dispose();
            }
            num = lockIniSize;
            bitmap = new System.Drawing.Bitmap(num, num);
            for (var k = 0; k < num; k++)
            {
                for (var l = 0; l < num; l++)
                {
                    // True only for pixels that are at least one step away from every edge, which
                    // leaves a one-pixel frame.
                    if (k > 0 && k < num - 1 && l > 0 && l < num - 1)
                    {
                        // Alpha 0 makes the interior fully transparent, so only the frame of the
                        // locked-vertex sprite draws.
                        bitmap.SetPixel(k, l, Color.FromArgb(0, Color.White));
                    }
                    else
                    {
                        bitmap.SetPixel(k, l, Color.White);
                    }
                }
            }
            vertexTextureLocked = My3DUtil.CreateTextureFromBitmap(bitmap, device);
            bitmap.Dispose();
        }

        /// <summary>
        /// Rebuilds every size-dependent drawing resource, but only when the client size differs
        /// from renderTargetSize, so calls at an unchanged size do nothing. Brushes meant for the
        /// window draw on renderTarget; brushes for the cached scene draw on the offscreen
        /// bitmapTarget.
        /// </summary>
        private void UpdateRenderTarget()
        {
            // Nothing in this method clears renderFailed, so after one failure it never tries
            // again.
            if (renderFailed)
            {
                return;
            }
            try
            {
                var size = new Size(ClientSize.Width, ClientSize.Height);
                if (size != renderTargetSize)
                {
                    // The old objects must go before new ones are made; txBitmap2D was disposed
                    // there, and both bitmaps are cleared so the drawing code cannot reuse stale
                    // references.
                    DisposeRenderObjects();
                    txBitmap2D = null;
                    srcBitmap = null;
                    // DisposeRenderObjects has just released the 3D device objects under the same
                    // flag, so they are recreated here.
                    if (useSlimDX3D)
                    {
                        Update3DDeviceObjects();
                    }
                    var factory = new SlimDX.Direct2D.Factory();
                    // Kept in a field so DisposeRenderObjects can release the factory on the next
                    // rebuild or on close.
                    this.factory = factory;
                    var properties = new WindowRenderTargetProperties
                    {
                        Handle = Handle,
                        PixelSize = size,
                        PresentOptions = PresentOptions.None
                    };
                    // Recorded before creation; if a later step throws, the catch block sets
                    // renderFailed, so this size is not retried either.
                    renderTargetSize = size;
                    renderTarget = new WindowRenderTarget(factory, properties);
                    // An offscreen target compatible with the window target, for brushes and
                    // drawing that are composed off screen.
                    bitmapTarget = renderTarget.CreateCompatibleRenderTarget();
                    strokeStyle_Solid = new StrokeStyle(renderTarget.Factory, line_Solid_properties);
                    strokeStyle_Dash = new StrokeStyle(renderTarget.Factory, line_Dash_properties);
                    strokeStyle_Dot = new StrokeStyle(renderTarget.Factory, line_Dot_properties);
                    // myBrush, the selection, link and text brushes belong to renderTarget; most
                    // others belong to bitmapTarget, and a brush is meant to be used only with the
                    // target that created it.
                    myBrush = new SolidColorBrush(renderTarget, new Color4(Color.Yellow));
                    gridBrush = new SolidColorBrush(bitmapTarget, new Color4(gridColor));
                    edgeBrush = new SolidColorBrush(bitmapTarget, new Color4(lineColor));
                    seamBrush = new SolidColorBrush(bitmapTarget, new Color4(seamColor));
                    edgeSelectedBrush = new SolidColorBrush(bitmapTarget, new Color4(lineColor_Selected));
                    vertexBrush = new SolidColorBrush(bitmapTarget, new Color4(unselectedColor));
                    vertexSelectedBrush = new SolidColorBrush(bitmapTarget, new Color4(selectionColor));
                    vertexSoftSelectedBrush = new SolidColorBrush(bitmapTarget, new Color4(softSelectionColor));
                    vertexOverlapBrush = new SolidColorBrush(bitmapTarget, new Color4(overlappingColor));
                    polyBrush = new SolidColorBrush(bitmapTarget, new Color4(Color.FromArgb(polyColorOpacity, polyColor)));
                    var brightness = bgColor.GetBrightness();
                    var linearColorByBrightness = brightness < 0.5f ?
                        My3DUtil.GetLinearColorByBrightness(bgColor, brightness + 0.2f) : My3DUtil.GetLinearColorByBrightness(bgColor, brightness - 0.2f);
                    islandBrush = new SolidColorBrush(bitmapTarget, new Color4(Color.FromArgb(polyColorOpacity, linearColorByBrightness)));
                    selectionBrush1 = new SolidColorBrush(renderTarget, new Color4(Color.White));
                    selectionBrush2 = new SolidColorBrush(renderTarget, new Color4(Color.Red));
                    linkBrush1 = new SolidColorBrush(renderTarget, new Color4(Color.White));
                    linkBrush2 = new SolidColorBrush(renderTarget, new Color4(Color.Black));
                    manipulatorBrush1 = new SolidColorBrush(bitmapTarget, new Color4(Color.Gold));
                    manipulatorBrush2 = new SolidColorBrush(bitmapTarget, new Color4(Color.Black));
                    pelt_ControlLine_Brush = new SolidColorBrush(bitmapTarget, new Color4(BaseCharacterHolder.UVWrapingPeltControlColorStatic));
                    pelt_Controlstring_Brush = new SolidColorBrush(bitmapTarget, new Color4(BaseCharacterHolder.UVWrapingPeltControlColorStatic));
                    pelt_EdgeTension_Brush = new SolidColorBrush(bitmapTarget, new Color4(Color.FromArgb(250, BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic)));
                    pelt_EdgeTensionShrunk_Brush = new SolidColorBrush(bitmapTarget, new Color4(Color.FromArgb(250, BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic)));
                    writeFactory = new SlimDX.DirectWrite.Factory();
                    // A 16-unit Arial format with an empty locale name.
                    textFormat = new TextFormat(writeFactory, "Arial", FontWeight.Regular, SlimDX.DirectWrite.FontStyle.Normal, FontStretch.Normal, 16f, string.Empty);
                    textBrush = new SolidColorBrush(renderTarget, new Color4(Color.Gold));
                    testBrush = new SolidColorBrush(bitmapTarget, new Color4(Color.Pink));
                    // Makes the colors at creation match the ones later color changes would
                    // produce.
                    UpdateBrushColor();
                    // The first successful build only marks initialization; each later rebuild,
                    // which is a resize, sets FullRenderInWait instead.
                    if (!renderTargetInitialized)
                    {
                        renderTargetInitialized = true;
                    }
                    else
                    {
                        FullRenderInWait = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Blocks any further rebuild attempt; the error is shown only when
                // AbstractGraphicWindow.DebugingStatic is set.
                renderFailed = true;
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                OnRenderFailed();
                // Releases whatever was created before the throw; DisposeRenderObjects checks each
                // field for null.
                DisposeRenderObjects();
            }
        }



        /// <summary>
        /// Reassigns every brush color from the current color settings, so a color change needs no
        /// rebuild. It dereferences every brush without a null check, so it needs a successful
        /// UpdateRenderTarget first.
        /// </summary>
        protected void UpdateBrushColor()
        {
            myBrush.Color = new Color4(Color.Yellow);
            gridBrush.Color = new Color4(gridColor);
            edgeBrush.Color = new Color4(lineColor);
            seamBrush.Color = new Color4(seamColor);
            edgeSelectedBrush.Color = new Color4(lineColor_Selected);
            vertexBrush.Color = new Color4(unselectedColor);
            vertexSelectedBrush.Color = new Color4(selectionColor);
            vertexSoftSelectedBrush.Color = new Color4(softSelectionColor);
            vertexOverlapBrush.Color = new Color4(overlappingColor);
            // polyColorOpacity replaces the alpha of polyColor; the same alpha is applied to the
            // island color below.
            polyBrush.Color = new Color4(Color.FromArgb(polyColorOpacity, polyColor));

            var brightness = bgColor.GetBrightness();
            // Moves 0.3 toward mid brightness. A background brightness of 0.1 gives 0.4, and 0.9
            // gives 0.6.
            var linearColorByBrightness = brightness < 0.5f ?
                My3DUtil.GetLinearColorByBrightness(bgColor, brightness + 0.3f) : My3DUtil.GetLinearColorByBrightness(bgColor, brightness - 0.3f);
            islandBrush.Color = new Color4(Color.FromArgb(polyColorOpacity, linearColorByBrightness));
            selectionBrush1.Color = new Color4(Color.White);
            selectionBrush2.Color = new Color4(Color.Red);
            linkBrush1.Color = new Color4(Color.White);
            linkBrush2.Color = new Color4(Color.Black);
            manipulatorBrush1.Color = new Color4(Color.Gold);
            manipulatorBrush2.Color = new Color4(Color.Black);
            pelt_ControlLine_Brush.Color = new Color4(BaseCharacterHolder.UVWrapingPeltControlColorStatic);
            pelt_Controlstring_Brush.Color = new Color4(BaseCharacterHolder.UVWrapingPeltControlColorStatic);
            // The tension brushes use a fixed alpha of 250, which is almost opaque.
            pelt_EdgeTension_Brush.Color = new Color4(Color.FromArgb(250, BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic));
            pelt_EdgeTensionShrunk_Brush.Color = new Color4(Color.FromArgb(250, BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic));
        }


        /// <summary>
        /// Runs before FormClosed and only sets frmClosed, which other code can check while closing
        /// is under way.
        /// </summary>
        private void UVUnwrapForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            frmClosed = true;
        }

        /// <summary>
        /// Releases the free-form manipulator and all drawing resources once the window has closed.
        /// </summary>
        private void UVUnwrapForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            freeFormManipulator.Dispose();
            DisposeRenderObjects();
        }


        /// <summary>
        /// Releases the device and the 3D resources made with it. Only textureUsed is cleared
        /// afterwards; the other fields still hold disposed objects until Update3DDeviceObjects
        /// replaces them.
        /// </summary>
        private void Dispose3DDeviceObjects()
        {
            if (device != null)
            {
                device.Dispose();
            }
            if (line_Grid != null)
            {
                line_Grid.Dispose();
            }
            if (sprite_Texture != null)
            {
                sprite_Texture.Dispose();
            }
            if (texture_Default != null)
            {
                texture_Default.Dispose();
            }
            if (textureUsed != null)
            {
                textureUsed.Dispose();
            }
            // Cleared so a later check treats the texture as absent rather than as a disposed
            // object.
            textureUsed = null;
            if (vb_Tri != null)
            {
                vb_Tri.Dispose();
            }
            if (sprite_Vertex != null)
            {
                sprite_Vertex.Dispose();
            }
            if (sprite_VertexLocked != null)
            {
                sprite_VertexLocked.Dispose();
            }
            if (vertexTexture != null)
            {
                vertexTexture.Dispose();
            }
            if (vertexTextureLocked != null)
            {
                vertexTextureLocked.Dispose();
            }
        }

        /// <summary>
        /// Releases everything UpdateRenderTarget created. It is also called from the failure path
        /// and on close, so every member is checked before it is disposed.
        /// </summary>
        private void DisposeRenderObjects()
        {
            // 3D objects exist only in the useSlimDX3D mode, so they are released only then.
            if (useSlimDX3D)
            {
                Dispose3DDeviceObjects();
            }
            if (renderTarget != null)
            {
                renderTarget.Dispose();
            }
            if (bitmapTarget != null)
            {
                bitmapTarget.Dispose();
            }
            if (finalD2DBitmap != null)
            {
                finalD2DBitmap.Dispose();
            }
            if (factory != null)
            {
                factory.Dispose();
            }
            // Cleared so a later null check treats it as absent; the other fields here keep
            // references until UpdateRenderTarget reassigns them.
            finalD2DBitmap = null;
            if (myBrush != null)
            {
                myBrush.Dispose();
            }
            if (gridBrush != null)
            {
                gridBrush.Dispose();
            }
            if (strokeStyle_Solid != null)
            {
                strokeStyle_Solid.Dispose();
            }
            if (strokeStyle_Dash != null)
            {
                strokeStyle_Dash.Dispose();
            }
            if (strokeStyle_Dot != null)
            {
                strokeStyle_Dot.Dispose();
            }
            // Each brush is checked on its own, because a failure partway through brush creation
            // in UpdateRenderTarget would leave some of these fields null.
            if (edgeBrush != null)
            {
                edgeBrush.Dispose();
                if (seamBrush != null) seamBrush.Dispose();
                if (edgeSelectedBrush != null) edgeSelectedBrush.Dispose();
                if (vertexBrush != null) vertexBrush.Dispose();
                if (vertexSelectedBrush != null) vertexSelectedBrush.Dispose();
                if (vertexSoftSelectedBrush != null) vertexSoftSelectedBrush.Dispose();
                if (vertexOverlapBrush != null) vertexOverlapBrush.Dispose();
                if (polyBrush != null) polyBrush.Dispose();
                if (islandBrush != null) islandBrush.Dispose();
                if (selectionBrush1 != null) selectionBrush1.Dispose();
                if (selectionBrush2 != null) selectionBrush2.Dispose();
                if (linkBrush1 != null) linkBrush1.Dispose();
                if (linkBrush2 != null) linkBrush2.Dispose();
                if (manipulatorBrush1 != null) manipulatorBrush1.Dispose();
                if (manipulatorBrush2 != null) manipulatorBrush2.Dispose();
                if (pelt_ControlLine_Brush != null) pelt_ControlLine_Brush.Dispose();
                if (pelt_Controlstring_Brush != null) pelt_Controlstring_Brush.Dispose();
                if (pelt_EdgeTension_Brush != null) pelt_EdgeTension_Brush.Dispose();
                if (pelt_EdgeTensionShrunk_Brush != null) pelt_EdgeTensionShrunk_Brush.Dispose();
                if (testBrush != null) testBrush.Dispose();
            }
            // The DirectWrite objects come from their own factory, separate from the Direct2D one.
            if (textFormat != null)
            {
                textFormat.Dispose();
            }
            if (textBrush != null)
            {
                textBrush.Dispose();
            }
            if (writeFactory != null)
            {
                writeFactory.Dispose();
            }
            // txBitmap2D is disposed but not cleared here; UpdateRenderTarget sets it to null
            // after calling this method.
            if (txBitmap2D != null)
            {
                txBitmap2D.Dispose();
            }
        }

        /// <summary>
        /// Wraps each designer control in a CheckBoxTwin, stores it in cbts, and puts the tooltip
        /// on its cbxReplace control. The text after the spaces in each tooltip is the keyboard
        /// shortcut.
        /// </summary>
        private void ReplaceButtons()
        {
            CheckBoxTwin.Create(new Control[] { btnApplyTargetTD });

            // Controls given a null handler get no click handler through the wrapper.
            var checkBoxTwin = new CheckBoxTwin(cbxBrightnessReset, cbxBrightnessReset_Click);
            cbts.Add(checkBoxTwin);

            checkBoxTwin = new CheckBoxTwin(btnPack, btnPack_Click);
            cbts.Add(checkBoxTwin);
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Pack    P");

            checkBoxTwin = new CheckBoxTwin(btnRelax, btnRelax_Click);
            cbts.Add(checkBoxTwin);

            checkBoxTwin = new CheckBoxTwin(cbxResetView, cbxResetView_Click);
            cbts.Add(checkBoxTwin);
            // Reset View is the only wrapper here that sets isInverseImageOffset to false.
            checkBoxTwin.cbxReplace.isInverseImage = true;
            checkBoxTwin.cbxReplace.isInverseImageOffset = false;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Reset View");

            checkBoxTwin = new CheckBoxTwin(cbxFindMaterial, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Select material from scene");

            checkBoxTwin = new CheckBoxTwin(cbxWeld, cbxWeld_Click);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Weld    Ctrl+W");

            checkBoxTwin = new CheckBoxTwin(cbxSplit, cbxSplit_Click);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Split");

            // Flip passes its handler as the fourth argument, a MouseUp handler, rather than as a
            // click handler.
            checkBoxTwin = new CheckBoxTwin(cbxFlip, null, null, cbxFlip_MouseUp);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Flip Vertical/Horizontal");

            checkBoxTwin = new CheckBoxTwin(cbxUnlockAll, cbxUnlockAll_Click);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Unlock selected");

            checkBoxTwin = new CheckBoxTwin(cbxLockSelected, cbxLockSelected_Click);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Lock selected--");

            checkBoxTwin = new CheckBoxTwin(cbxVertex, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Vertex    1");

            checkBoxTwin = new CheckBoxTwin(cbxEdge, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Edge    2");

            checkBoxTwin = new CheckBoxTwin(cbxPolygon, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Polygon    3");

            checkBoxTwin = new CheckBoxTwin(cbxIsland, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Island    4");

            checkBoxTwin = new CheckBoxTwin(rdbBrushSelection, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Brush selection");

            checkBoxTwin = new CheckBoxTwin(rdbFreeForm, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Free form    T");

            checkBoxTwin = new CheckBoxTwin(rdbMove, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Move    W");

            checkBoxTwin = new CheckBoxTwin(rdbRotate, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Rotate    E");

            checkBoxTwin = new CheckBoxTwin(rdbScale, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Scale    R");

            checkBoxTwin = new CheckBoxTwin(cbxULock, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "U locked");

            checkBoxTwin = new CheckBoxTwin(cbxVLock, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "V locked");

            checkBoxTwin = new CheckBoxTwin(rdbSymmetry, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Symmetry");

            checkBoxTwin = new CheckBoxTwin(rdbRelax, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Relax");

            checkBoxTwin = new CheckBoxTwin(rdbTargetMove, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
            toolTip1.SetToolTip(checkBoxTwin.cbxReplace, "Target weld/align");

            // The brush preset buttons get the inverse image but no tooltip.
            checkBoxTwin = new CheckBoxTwin(rdbBrush0, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;

            checkBoxTwin = new CheckBoxTwin(rdbBrush1, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;

            checkBoxTwin = new CheckBoxTwin(rdbBrush2, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;

            checkBoxTwin = new CheckBoxTwin(rdbBrush3, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;

            checkBoxTwin = new CheckBoxTwin(rdbBrush4, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;

            checkBoxTwin = new CheckBoxTwin(rdbBrush5, (EventHandler)null);
            cbts.Add(checkBoxTwin);
            checkBoxTwin.cbxReplace.isInverseImage = true;
        }

        private void ReplaceMenus()
        {
            try
            {
                var objs = new ArrayList
                {
                    mnuFilterSelected,
                    mnuShowPolygonColor,
                    mnuShowUVOfAllObjects,
                    mnuShowUVOfAllVisibleObjects,
                    mnuShowInactiveUVSeamEdgesOnly,
                    mnuShowGrid,
                    mnuShowIslandFlippedStates,
                    mnuUVBoundary,
                    mnuShowTexture,
                    mnuShowTileGrid,
                    mnuShowTiledTexture,
                    mnuShowPeltLines,
                    mnuShowPeltLines, mnuShowPeltLines,
                    mnuShowTensionLines,
                    mnuShowTexelDesityControl,
                    mnuUpdateOnMouseUpOnly,
                    mnuAutoSoftSelection,
                    mnuSynchronizeUVSelectionAndPolygonSelection,
                    mnuConfineSimilarToWhowIslandOnly,
                    mnuRadialMenuEnabled,
                    mnuSimulationDisplay_1,
                    mnuSimulationDisplay_10,
                    mnuSimulationDisplay_100,
                    mnuSimulationDisplay_1000,
                };
                var objs2 = new ArrayList();
                var menuStripConvertUnit = new MenuStripConvertUnit(null, mainMenu1, objs, objs2);
                // Layout, name and tab index are set by hand because this strip is created at run
                // time.
                menuStrip1 = menuStripConvertUnit.menuStrip;

                menuStrip1.Location = new Point(0, 0);
                menuStrip1.Name = "menuStrip1";
                menuStrip1.Size = new Size(1096, 24);
                menuStrip1.TabIndex = 154;
                menuStrip1.Text = "menuStrip1";
                Controls.Add(menuStrip1);

                MainMenuStrip = menuStrip1;
                menuStrip1.Leave += new EventHandler(menuStrip1_Leave);
                menuStrip1.LostFocus += new EventHandler(menuStrip1_LostFocus);
                // Each top-level item must be a ToolStripMenuItem; any other item type would make
                // the cast throw, and the catch block below would handle it.
                foreach (var obj in menuStrip1.Items)
                {
                    ((ToolStripMenuItem)obj).Click += item_Click;
                }
                // Cleared after MainMenuStrip is set so only the new strip is shown.
                Menu = null;
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// Clicking a menu item, leaving the strip or its losing focus each call
        /// ClearLocalKeyStates, so key states recorded before the menu took input are reset.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {

            ClearLocalKeyStates();
        }

        private void menuStrip1_LostFocus(object sender, EventArgs e)
        {
            ClearLocalKeyStates();
        }

        private void menuStrip1_Leave(object sender, EventArgs e)
        {
            ClearLocalKeyStates();
        }

        /// <summary>
        /// Overridden with an empty body, so this form does no scaling through ScaleUI.
        /// </summary>
        protected override void ScaleUI()
        {
        }

        /// <summary>
        /// Sets formMinized when the window is minimized; nothing in this method clears it when the
        /// window is restored.
        /// </summary>
        private void UVUnwrapForm_Resize(object sender, EventArgs e)
        {
            if (base.WindowState == FormWindowState.Minimized)
            {
                formMinized = true;
            }
        }
        /// <summary>
        /// Disposes the designer components container before the base class disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
