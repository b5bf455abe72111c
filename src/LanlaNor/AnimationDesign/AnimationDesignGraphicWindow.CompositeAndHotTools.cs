/*
 * Connects the graphic window to the composite-tool and radial-menu commands of modelDesigner.
 * After any step that creates, clones or deletes a tool, it tells customizeFormManager so the
 * customize forms can refresh. View-layout and visibility toggles go to viewControlManager,
 * sometimes only in certain states. It also keeps a list of hot-tools menu units addressed by
 * index and remembers the last one shown in hotToolsUnit_Shown, so an idle-time check can close it
 * later. The nested helpers draw Direct3D9 content: a full-viewport two-colour background quad,
 * header strips and a soft disc built from textures made at construction, plus a cursor wrapper
 * that owns native handles.
 */
namespace LanlaNor.AnimationDesign;

public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
{
    /// <summary>
    /// The checks run in a fixed order. An active UV-unwrap operation that allows key-less
    /// navigation wins even while keys are held. Otherwise any held key turns navigation off, and
    /// only with no keys down does the menu item's checked state decide. For example, with the
    /// UV-unwrap operation active and allowing it while Shift is held, the result is true; with
    /// another operation active and Shift held, the result is false whatever the menu says.
    /// </summary>
    public bool KeyLessViewNavigationEnabled
    {
        get
        {
            if (modelDesigner.currentOperation == modelDesigner.uvUnwrapOp && modelDesigner.uvUnwrapOp.AllowKeyLessNavigation)
            {
                return true;
            }
            if (((AnimationDesignForm)mainForm).keyboardControler.arPressedDownKeys.Count > 0)
            {
                return false;
            }
            return ((AnimationDesignForm)mainForm).mnuKeylessViewNavigationEnabled.Checked;
        }
    }

    /// <summary>
    /// A null result from the designer means no tool was created: the customize forms are not
    /// notified and the caller gets null back.
    /// </summary>
    public ShortCutOperation AddNewCompositeTool()
    {
        ShortCutOperation shortCutOperation = modelDesigner.AddNewCompositeTool();
        if (shortCutOperation != null)
        {
            customizeFormManager.OnCompositeToolContentsChanged();
        }
        return shortCutOperation;
    }

    /// <summary>
    /// A null tool is ignored. Otherwise deletion and the contents-changed notification always
    /// happen together, so the customize forms never show a tool that has just been removed.
    /// </summary>
    public void DeleteCompositeTool(ITool t)
    {
        if (t != null)
        {
            modelDesigner.DeleteCompositeTool(t);
            customizeFormManager.OnCompositeToolContentsChanged();
        }
    }

    /// <summary>
    /// Passes the tool straight through, with no null check here, unlike Edit and Delete.
    /// </summary>
    public string GetCompositeToolAssignmentInfo(ITool t)
    {
        return modelDesigner.GetCompositeToolAssignmentInfo(t);
    }

    public void EditCompositeTool(ITool t)
    {
        if (t != null)
        {
            modelDesigner.EditCompositeTool(t);
        }
    }

    /// <summary>
    /// Follows the same pattern as AddNewCompositeTool: the forms are notified only when a clone
    /// was actually returned.
    /// </summary>
    public ShortCutOperation CloneCompositeTool(ITool tIn)
    {
        ShortCutOperation shortCutOperation = modelDesigner.CloneCompositeTool(tIn);
        if (shortCutOperation != null)
        {
            customizeFormManager.OnCompositeToolContentsChanged();
        }
        return shortCutOperation;
    }

    public void ExportCompositeTool(ITool t)
    {
        modelDesigner.ExportCompositeTool(t);
    }

    public void OnNewCompositeToolFromToolSettingsAdded()
    {
        customizeFormManager.OnNewCompositeToolFromToolSettingsAdded();
    }

    public void CustomizeStreamLineTool(ITool t)
    {
        modelDesigner.CustomizeStreamLineTool(t);
    }

    /// <summary>
    /// Only one radial-menu customize form exists at a time, held by customizeFormManager. Tools
    /// that are not RadialMenuUnit are silently ignored.
    /// </summary>
    public void CustomizeRadialMenu(ITool t)
    {
        if (AnimationDesignForm.IsNotFullV3DF)
        {
            System.Windows.Forms.MessageBox.Show("This feature is only available on Pro plan or above.");
            return;
        }
        if (!(t is RadialMenuUnit t2))
        {
            return;
        }
        {
            // On first use the tool goes in through the static toolSavedOnExit before the form is
            // built, because the constructor gets null as its third argument. The save callback
            // and the Closed handler are wired only here, once per form. Later calls reuse the
            // form and just switch it to the new tool with SelectTool.
            if (customizeFormManager.radialMenuCustomizeFormDerived == null)
            {
                RadialMenuCustomizeFormDerived.toolSavedOnExit = t2;
                customizeFormManager.radialMenuCustomizeFormDerived = new RadialMenuCustomizeFormDerived(modelDesigner.RadialMenuProvider, this, null);
                customizeFormManager.radialMenuCustomizeFormDerived.saveRadialMenuSettings = SaveRadialMenuSettings;
                customizeFormManager.radialMenuCustomizeFormDerived.Closed += radialMEnuCustomizeForm_Closed;
            }
            else
            {
                customizeFormManager.radialMenuCustomizeFormDerived.SelectTool(t2);
            }
            try
            {
                customizeFormManager.radialMenuCustomizeFormDerived.Show();
                customizeFormManager.radialMenuCustomizeFormDerived.BringToFront();
                SetFormTopMost(customizeFormManager.radialMenuCustomizeFormDerived);
            }
            catch (System.Exception ex)
            {
                // If showing fails, the form reference is dropped so the next call builds a fresh
                // form. The exception text is shown only when DebugingStatic is set.
                customizeFormManager.radialMenuCustomizeFormDerived = null;
                if (DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while the streamline engine has switching disabled.
    /// </summary>
    public void SwitchSingleMultyWindow()
    {
        if (!modelDesigner.streamLineEngine.SwitchSingleMultyWindowDisabled)
        {
            viewControlManager.SwitchSingleMultyWindow();
        }
    }

    public void SetBestFitView(bool allViews)
    {
        viewControlManager.SetBestFitView(allViews);
    }

    public void SetBestFitAllView(bool allViews)
    {
        viewControlManager.SetBestFitAllView(allViews);
    }

    /// <summary>
    /// The toggle applies only in model design mode; calls in any other design mode are ignored.
    /// </summary>
    public void SwitchEdgeVisibleControl()
    {
        if (designMode == DesignMode.modelDesign)
        {
            viewControlManager.SwitchEdgeVisibleControl();
        }
    }

    /// <summary>
    /// Same mode gate as the edge toggle: vertex visibility changes only in model design mode.
    /// </summary>
    public void SwitchVertexVisibleControl()
    {
        if (designMode == DesignMode.modelDesign)
        {
            viewControlManager.SwitchVertexVisibleControl();
        }
    }

    public void BringHalloToFront()
    {
        // The null check on _hallo also gates _hallo_String, so both windows are raised together.
        if (_hallo != null)
        {
            _hallo.TopMost = true;
            _hallo_String.TopMost = true;
        }
    }

    private void CloseLeftOverHotToolsMenu()
    {
        // Throttled by the absolute DirectX timer, so the check runs at most once per
        // idleLoopCheckTimeThresholdA interval. The start time is reset whenever the interval has
        // passed, even if the menu stays open.
        if (hotToolsUnit_Shown != null && DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - idleLoopCheckStartTimeA > idleLoopCheckTimeThresholdA)
        {
            idleLoopCheckStartTimeA = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            // The tracked menu is forgotten only when no menu item is selected and CloseOnCursorPt
            // reports that it closed. Otherwise it is checked again after the next interval.
            if (!hotToolsUnit_Shown.HasSelectedMenu() && hotToolsUnit_Shown.CloseOnCursorPt())
            {
                hotToolsUnit_Shown = null;
            }
        }
    }

    /// <summary>
    /// Each Show overload calls the standard MessageBox and then clears isUserButtonCaptured on the
    /// window, so a button press that led to the modal box is not still treated as captured after
    /// it closes.
    /// </summary>
    private class MyMessageBox
    {
        private BaseGraphicWindow graphicWindow;

        public MyMessageBox(BaseGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
        }

        public System.Windows.Forms.DialogResult Show(string text, string caption, System.Windows.Forms.MessageBoxButtons buttonStyle, System.Windows.Forms.MessageBoxIcon icon)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(text, caption, buttonStyle, icon);
            graphicWindow.isUserButtonCaptured = false;
            return result;
        }

        public System.Windows.Forms.DialogResult Show(string text, string caption, System.Windows.Forms.MessageBoxButtons buttonStyle)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(text, caption, buttonStyle);
            graphicWindow.isUserButtonCaptured = false;
            return result;
        }

        public System.Windows.Forms.DialogResult Show(string text)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(text);
            graphicWindow.isUserButtonCaptured = false;
            return result;
        }
    }

    internal void AddRapidTool(object obj, int index)
    {
        // An index at or past the unit count is ignored instead of throwing.
        if (index < hotToolsListUnits.Count)
        {
            ((HotToolsUnit)hotToolsListUnits[index]).AddRapidTool(obj);
        }
    }

    /// <summary>
    /// Same upper-bound guard as AddRapidTool: an out-of-range index changes nothing.
    /// </summary>
    public void SetHotToolButtonVisibles(bool visible, int index)
    {
        if (index < hotToolsListUnits.Count)
        {
            ((HotToolsUnit)hotToolsListUnits[index]).visible = visible;
        }
    }

    public void SetHotToolButtonVisibles(bool[] visibles)
    {
        // The loop runs over the units, so visibles needs at least one entry per unit. Any extra
        // entries are ignored.
        for (int i = 0; i < hotToolsListUnits.Count; i++)
        {
            ((HotToolsUnit)hotToolsListUnits[i]).visible = visibles[i];
        }
    }

    public void ShowHotToolsListMenu(System.Drawing.Point pt, int index)
    {
        // Focus returns to the main form before the menu opens. The unit is then recorded as shown
        // so that CloseLeftOverHotToolsMenu can close it during idle checks. The index is used
        // directly and must be valid.
        mainForm.Focus();
        HotToolsUnit hotToolsUnit = (HotToolsUnit)hotToolsListUnits[index];
        hotToolsUnit.ShowHotToolsListMenu(pt);
        hotToolsUnit_Shown = hotToolsUnit;
    }

    private void CloseAllHotToolsListMenus()
    {
        foreach (HotToolsUnit hotToolsListUnit in hotToolsListUnits)
        {
            hotToolsListUnit.Close();
        }
    }

    public void DropHotTool(int index, System.Windows.Forms.ToolStripMenuItem tsi)
    {
        object tool = null;
        // Searches every unit except the target for one that can resolve tsi to a tool, and stops
        // at the first match. For example, with three units and index 1, unit 0 is checked, then
        // unit 2. If no unit resolves it, nothing is added.
        for (int i = 0; i < hotToolsListUnits.Count; i++)
        {
            if (i != index)
            {
                tool = ((HotToolsUnit)hotToolsListUnits[i]).GetTool(tsi);
                if (tool != null)
                {
                    break;
                }
            }
        }
        if (tool != null)
        {
            ((HotToolsUnit)hotToolsListUnits[index]).AddRapidTool(tool);
        }
    }

    public void BuildHotToolsListMenuItemDraw()
    {
        foreach (HotToolsUnit hotToolsListUnit in hotToolsListUnits)
        {
            hotToolsListUnit.BuildMenuItemDraw();
        }
    }

    private void CreateHotToolsListUnits()
    {
        // Appends numHotToolUnits new units to whatever hotToolsListUnits already holds. Each unit
        // gets this window as its owner.
        for (int i = 0; i < numHotToolUnits; i++)
        {
            HotToolsUnit hotToolsUnit = new HotToolsUnit(this);
            hotToolsListUnits.Add(hotToolsUnit);
        }
    }

    public void OnContextMenuStripMouseDown()
    {
        // Reuses the Opened handler with null sender and arguments, so a mouse-down in a context
        // menu also focuses the main form and brings it to the front.
        OnContextMenuStripOpened(null, null);
    }

    public void OnContextMenuStripOpened(object sender, System.EventArgs e)
    {
        mainForm.Focus();
        mainForm.BringToFront();
    }

    private void OnContextMenuStripOpening(object sender, System.EventArgs e)
    {
    }

    private void OnContextMenuStripLeave(object sender, System.EventArgs e)
    {
        // Leaving a context menu hands keyboard focus back to the main form.
        mainForm.Focus();
    }

    /// <summary>
    /// Wraps a GraphicsFont in the application's default font family. The device objects are
    /// created separately from construction, through InitializeDeviceObjects.
    /// </summary>
    private class MyDrawingFont
    {
        public GraphicsFont graphicsFont;
        public SlimDX.Direct3D9.Device device;

        public MyDrawingFont(int size, bool digitOnly)
        {
            graphicsFont = new GraphicsFont(AnimationDesignForm.defaultFontFamilyName, System.Drawing.FontStyle.Regular, size, digitOnly);
        }

        public void InitializeDeviceObjects(SlimDX.Direct3D9.Device device)
        {
            graphicsFont.InitializeDeviceObjects(device);
        }

        public void Dispose()
        {
            graphicsFont.Dispose(null, null);
        }

        private void device_Disposing(object sender, System.EventArgs e)
        {
            Dispose();
        }
    }

    /// <summary>
    /// Draws one screen-space quad that fills the present target's back buffer. It is used either
    /// as the viewport's two-colour gradient background or as a translucent plane at the camera's
    /// focus depth.
    /// </summary>
    private class GradientBG
    {
        private AbstractGraphicWindow.PresentTarget presentTarget;

        private CustomVertex.TransformedColoredTextured[] imageVerts;

        private ushort[] imageRenderIndices;

        public SlimDX.Direct3D9.Device device => presentTarget.device;

        public GradientBG(AbstractGraphicWindow.PresentTarget presentTarget)
        {
            this.presentTarget = presentTarget;
            // Two triangles, 0-1-2 and 0-2-3, cover the quad. The texture coordinates go clockwise
            // from the top-left corner of the unit square.
            imageRenderIndices = new ushort[6]
            {
                    0,
                    1,
                    2,
                    0,
                    2,
                    3
            };
            imageVerts = new CustomVertex.TransformedColoredTextured[4];
            imageVerts[0].Tu = 0f;
            imageVerts[0].Tv = 0f;
            imageVerts[1].Tu = 1f;
            imageVerts[1].Tv = 0f;
            imageVerts[2].Tu = 1f;
            imageVerts[2].Tv = 1f;
            imageVerts[3].Tu = 0f;
            imageVerts[3].Tv = 1f;
        }

        public void RenderViewportCameraFocusPointPlane()
        {
            // Half sizes are passed because Draw builds the corners as centre plus or minus half
            // size, offset by half size.
            float w = 0.5f * (float)presentTarget.backBufferWidth;
            float h = 0.5f * (float)presentTarget.backBufferHeight;
            Draw(w, h, isForViewportCameraFocusPointPlane: true);
        }

        public void Draw()
        {
            float w = 0.5f * (float)presentTarget.backBufferWidth;
            float h = 0.5f * (float)presentTarget.backBufferHeight;
            Draw(w, h);
        }

        public void Draw(float w, float h)
        {
            Draw(w, h, isForViewportCameraFocusPointPlane: false);
        }

        private void Draw(float w, float h, bool isForViewportCameraFocusPointPlane)
        {
            // Chooses the colours in order. A target that is not selected uses the inactive pair.
            // A selected one starts from the normal pair, takes any ref colour overrides that are
            // set, and is then fully replaced by the preview pair if either preview flag is on.
            int vertex0Color = presentTarget.graphicWindow.sceneWindowBackColor1.ToArgb();
            int vertex2Color = presentTarget.graphicWindow.sceneWindowBackColor2.ToArgb();
            if (!presentTarget.graphicWindow.IsCurrentPresentTargetSelected)
            {
                vertex0Color = presentTarget.graphicWindow.sceneWindowBackColor1Inactive.ToArgb();
                vertex2Color = presentTarget.graphicWindow.sceneWindowBackColor2Inactive.ToArgb();
            }
            else
            {
                if (presentTarget.graphicWindow.refSceneWindowBackColor1 != null)
                {
                    vertex0Color = presentTarget.graphicWindow.refSceneWindowBackColor1.color.ToArgb();
                }
                if (presentTarget.graphicWindow.refSceneWindowBackColor2 != null)
                {
                    vertex2Color = presentTarget.graphicWindow.refSceneWindowBackColor2.color.ToArgb();
                }
                bool previewEnabled = false;
                if (presentTarget.graphicWindow.PreviewInSelectedViewportEnabled)
                {
                    previewEnabled = true;
                }
                if (presentTarget.graphicWindow.PreviewEnabledInInactiveViewport)
                {
                    previewEnabled = true;
                }
                if (previewEnabled)
                {
                    vertex0Color = presentTarget.graphicWindow.sceneWindowBackColor1Preview.ToArgb();
                    vertex2Color = presentTarget.graphicWindow.sceneWindowBackColor2Preview.ToArgb();
                }
            }
            // Orthographic views without the gradient option get a flat colour. Both ends are set
            // to ColorOperator.Lerp of the pair at 0.5.
            if (!OrthographicViewportGradientBackColorEnabled && presentTarget.orthographicView)
            {
                vertex0Color = (vertex2Color = ColorOperator.Lerp(System.Drawing.Color.FromArgb(vertex0Color), System.Drawing.Color.FromArgb(vertex2Color), 0.5f).ToArgb());
            }
            // Alpha is forced to 255 so the background is opaque whatever alpha the configured
            // colours carry.
            vertex0Color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(vertex0Color)).ToArgb();
            vertex2Color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(vertex2Color)).ToArgb();
            // vertex1Color and vertex3Color start as copies so that vertices 1 and 3 share the colours of
            // vertices 0 and 2 in the normal case, and only the focus-plane path gives all four
            // corners their own colour.
            int vertex1Color = vertex0Color;
            int vertex3Color = vertex2Color;
            SlimDX.Vector2 halfSize = new SlimDX.Vector2(w, h);
            // Each corner is offset by halfSize, so the quad spans 0 to 2w and 0 to 2h in pixels.
            // For an 800 by 600 back buffer, w is 400 and h is 300, and the corners are (0,0),
            // (800,0), (800,600) and (0,600).
            SlimDX.Vector3 v = new SlimDX.Vector3(0f - w + halfSize.X, 0f - h + halfSize.Y, 0f);
            SlimDX.Vector3 v2 = new SlimDX.Vector3(w + halfSize.X, 0f - h + halfSize.Y, 0f);
            SlimDX.Vector3 v3 = new SlimDX.Vector3(w + halfSize.X, h + halfSize.Y, 0f);
            SlimDX.Vector3 v4 = new SlimDX.Vector3(0f - w + halfSize.X, h + halfSize.Y, 0f);
            if (presentTarget.Is2DPanZoom)
            {
                // In 2D pan-zoom mode the four corners go through the target's 2D transform before
                // use.
                presentTarget.Transform2D(ref v, ref v2, ref v3, ref v4);
            }
            // The normal background sits at the far-end depth. The focus-plane variant instead
            // uses the projected Z of the eye look-at point, and gives each corner its own colour
            // at alpha 50 so the plane shows through.
            float y = My3DUtil.ViewPortFarEndRenderPosition;
            if (isForViewportCameraFocusPointPlane)
            {
                int alpha = 50;
                vertex0Color = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Red).ToArgb();
                vertex1Color = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Blue).ToArgb();
                vertex2Color = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Yellow).ToArgb();
                vertex3Color = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Green).ToArgb();
                y = SlimDX.Vector3.TransformCoordinate(presentTarget.vEyeLookAtPt, presentTarget.matView * presentTarget.matProj).Z;
            }
            imageVerts[0].SetPosition(new SlimDX.Vector4(v.X, v.Y, y, 1f));
            imageVerts[0].Color = vertex0Color;
            imageVerts[1].SetPosition(new SlimDX.Vector4(v2.X, v2.Y, y, 1f));
            imageVerts[1].Color = vertex1Color;
            imageVerts[2].SetPosition(new SlimDX.Vector4(v3.X, v3.Y, y, 1f));
            imageVerts[2].Color = vertex2Color;
            imageVerts[3].SetPosition(new SlimDX.Vector4(v4.X, v4.Y, y, 1f));
            imageVerts[3].Color = vertex3Color;
            // Blending is turned on only for the translucent focus plane and is turned off again
            // after the draw. The plain background is drawn with blending off.
            if (isForViewportCameraFocusPointPlane)
            {
                device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, value: true);
                device.SetRenderState(SlimDX.Direct3D9.RenderState.SourceBlend, SlimDX.Direct3D9.Blend.SourceAlpha);
                device.SetRenderState(SlimDX.Direct3D9.RenderState.DestinationBlend, SlimDX.Direct3D9.Blend.InvertSourceAlpha);
            }
            else
            {
                device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, value: false);
            }
            // With no texture bound, only the vertex colours show. The Tu and Tv values set in the
            // constructor have no effect on this draw.
            device.SetTexture(0, null);
            device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;
            device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList, 0, imageVerts.Length, 2, imageRenderIndices, SlimDX.Direct3D9.Format.Index16, imageVerts, CustomVertex.TransformedColoredTextured.Size);
            if (isForViewportCameraFocusPointPlane)
            {
                device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, value: false);
            }
        }

        public void Dispose()
        {
        }

        private void device_Disposing(object sender, System.EventArgs e)
        {
            Dispose();
        }
    }

    /// <summary>
    /// Builds two textures at construction: a 128 by 16 solid grey strip for headers and a 64 by 64
    /// dim-grey disc with a soft edge. The sprite and both textures belong to this instance and are
    /// released by Dispose.
    /// </summary>
    private class HeaderSprite
    {
        private AbstractGraphicWindow.PresentTarget presentTarget;

        private SlimDX.Direct3D9.Sprite sprite;

        private static CustomVertex.TransformedColoredTextured[] imageVerts;

        private static ushort[] imageRenderIndices;

        private SlimDX.Direct3D9.Texture texture;

        private SlimDX.Direct3D9.Texture textureAxis;

        public HeaderSprite(AbstractGraphicWindow.PresentTarget presentTarget)
        {
            this.presentTarget = presentTarget;
            sprite = new SlimDX.Direct3D9.Sprite(this.presentTarget.device);
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(128, 16);
            System.Drawing.Color color = System.Drawing.Color.FromArgb(255, 110, 110, 110);
            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    bitmap.SetPixel(i, j, color);
                }
            }
            texture = My3DUtil.CreateTextureFromBitmap(bitmap, this.presentTarget.device, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Pool.Managed);
            bitmap.Dispose();
            System.Drawing.Bitmap discBitmap = new System.Drawing.Bitmap(64, 64);
            int discAlpha = 170;
            for (int k = 0; k < discBitmap.Width; k++)
            {
                for (int l = 0; l < discBitmap.Height; l++)
                {
                    // The distance is measured from the centre pixel (32,32). Pixels farther than
                    // 32 are never set.
                    float distance = (k - 32) * (k - 32) + (l - 32) * (l - 32);
                    distance = (float)System.Math.Sqrt(distance);
                    if (!(distance > 32f))
                    {
                        // Inside radius 28 the disc has the flat alpha held in discAlpha; only the outer
                        // 4-pixel ring is faded.
                        int alpha = discAlpha;
                        // The outer ring fades along a quarter circle: alpha = 170 * sqrt(16 - (d
                        // - 28)^2) / 4, rounded. At d = 28 that gives 170; at d = 30, sqrt(12) is
                        // about 3.464, giving 147; at d = 32 it gives 0.
                        if (distance > 28f)
                        {
                            alpha = (int)((double)discAlpha * System.Math.Sqrt(16f - (distance - 28f) * (distance - 28f)) / 4.0 + 0.5);
                        }
                        discBitmap.SetPixel(k, l, System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.DimGray));
                    }
                }
            }
            textureAxis = My3DUtil.CreateTextureFromBitmap(discBitmap, this.presentTarget.device, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Pool.Managed);
            discBitmap.Dispose();
            // The vertex and index arrays are static and shared by every instance. Only the first
            // constructor builds them, and later instances return here after making their own
            // textures.
            if (imageVerts != null)
            {
                return;
            }
            imageRenderIndices = new ushort[6];
            imageRenderIndices[0] = 0;
            imageRenderIndices[1] = 1;
            imageRenderIndices[2] = 2;
            imageRenderIndices[3] = 0;
            imageRenderIndices[4] = 2;
            imageRenderIndices[5] = 3;
            imageVerts = new CustomVertex.TransformedColoredTextured[4];
            imageVerts[0].Tu = 0f;
            imageVerts[0].Tv = 0f;
            imageVerts[1].Tu = 1f;
            imageVerts[1].Tv = 0f;
            imageVerts[2].Tu = 1f;
            imageVerts[2].Tv = 1f;
            imageVerts[3].Tu = 0f;
            imageVerts[3].Tv = 1f;
        }

        /// <summary>
        /// The source rectangle starts at the texture origin with the requested size. The White
        /// tint keeps the grey as it is.
        /// </summary>
        public void Draw(System.Drawing.Point location, System.Drawing.Size size)
        {
            SlimDX.Direct3D9.Sprite sprite = this.sprite;
            if (texture != null)
            {
                sprite.Begin(SlimDX.Direct3D9.SpriteFlags.AlphaBlend);
                sprite.Draw(texture, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), size), new SlimDX.Vector3(0f, 0f, 0f), new SlimDX.Vector3(location.X, location.Y, 0f), System.Drawing.Color.White);
                sprite.End();
            }
        }

        /// <summary>
        /// Draws the disc texture as a transformed quad at depth 1 with alpha blending.
        /// </summary>
        public void DrawCircle(System.Drawing.Point location, System.Drawing.Size size)
        {
            if (textureAxis == null)
            {
                return;
            }
            int vertexColor = System.Drawing.Color.White.ToArgb();
            System.Drawing.Point point = location;
            System.Drawing.Point topRight = new System.Drawing.Point(location.X + size.Width, location.Y);
            System.Drawing.Point bottomRight = new System.Drawing.Point(location.X + size.Width, location.Y + size.Height);
            System.Drawing.Point bottomLeft = new System.Drawing.Point(location.X, location.Y + size.Height);
            imageVerts[0].SetPosition(new SlimDX.Vector4(point.X, point.Y, 1f, 1f));
            imageVerts[0].Color = vertexColor;
            imageVerts[1].SetPosition(new SlimDX.Vector4(topRight.X, topRight.Y, 1f, 1f));
            imageVerts[1].Color = vertexColor;
            imageVerts[2].SetPosition(new SlimDX.Vector4(bottomRight.X, bottomRight.Y, 1f, 1f));
            imageVerts[2].Color = vertexColor;
            imageVerts[3].SetPosition(new SlimDX.Vector4(bottomLeft.X, bottomLeft.Y, 1f, 1f));
            imageVerts[3].Color = vertexColor;
            SlimDX.Direct3D9.Device device = presentTarget.device;
            // Cull mode and lighting are saved and restored around the draw. Alpha blending and
            // texture stage 0 are instead always left off and cleared afterwards.
            SlimDX.Direct3D9.Cull renderState = (SlimDX.Direct3D9.Cull)device.GetRenderState(SlimDX.Direct3D9.RenderState.CullMode);
            bool lightingEnabled = device.GetRenderState(SlimDX.Direct3D9.RenderState.Lighting) != 0;
            device.SetRenderState(SlimDX.Direct3D9.RenderState.CullMode, SlimDX.Direct3D9.Cull.None);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, value: false);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, value: true);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.SourceBlend, SlimDX.Direct3D9.Blend.SourceAlpha);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.DestinationBlend, SlimDX.Direct3D9.Blend.InvertSourceAlpha);
            device.SetTexture(0, textureAxis);
            device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;
            device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList, 0, imageVerts.Length, 2, imageRenderIndices, SlimDX.Direct3D9.Format.Index16, imageVerts, CustomVertex.TransformedColoredTextured.Size);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.CullMode, renderState);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, lightingEnabled);
            device.SetTexture(0, null);
            device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, value: false);
        }

        public void Draw(System.Drawing.Point location, System.Drawing.Size size, System.Drawing.Color clr)
        {
            Draw(location, size, clr, solid: false);
        }

        /// <summary>
        /// solid begins the sprite without alpha blending. clr tints the grey strip, so the colour
        /// shown is the grey modulated by clr.
        /// </summary>
        public void Draw(System.Drawing.Point location, System.Drawing.Size size, System.Drawing.Color clr, bool solid)
        {
            SlimDX.Direct3D9.Sprite sprite = this.sprite;
            if (texture != null)
            {
                sprite.Begin(solid ? SlimDX.Direct3D9.SpriteFlags.None : SlimDX.Direct3D9.SpriteFlags.AlphaBlend);
                sprite.Draw(texture, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), size), new SlimDX.Vector3(0f, 0f, 0f), new SlimDX.Vector3(location.X, location.Y, 0f), clr);
                sprite.End();
            }
        }

        /// <summary>
        /// Each of the three resources is released only if it exists.
        /// </summary>
        public void Dispose()
        {
            if (texture != null)
            {
                texture.Dispose();
            }
            if (textureAxis != null)
            {
                textureAxis.Dispose();
            }
            if (sprite != null)
            {
                sprite.Dispose();
            }
        }

        private void device_Disposing(object sender, System.EventArgs e)
        {
            Dispose();
        }
    }

    /// <summary>
    /// Holds the cursor used for a brush together with its radius and style. A null cursor is
    /// replaced by the shared SizeAll cursor and flagged as a system cursor.
    /// </summary>
    public class BrushCursor
    {
        public System.Windows.Forms.Cursor cursor;

        public bool isSystemCursor;

        public int radius;

        public int style;

        public BrushCursor(System.Windows.Forms.Cursor cursor, int radius)
        {
            this.cursor = cursor;
            this.radius = radius;
            if (this.cursor == null)
            {
                this.cursor = System.Windows.Forms.Cursors.SizeAll;
                isSystemCursor = true;
            }
        }

        public void Dispose()
        {
            // System cursors are skipped because Cursors.SizeAll is a shared framework instance.
            // Only a cursor this object was given has its handle destroyed and is disposed.
            if (cursor != null && !isSystemCursor)
            {
                DestroyCursor(cursor.Handle);
                DestroyIcon(cursor.Handle);
                cursor.Dispose();
            }
        }
    }

    public partial class PreferenceFormDerived : PreferenceForm
    {
        private float overallScaleOnStart;

        private float textFontScaleOnStart;

        private float viewPortBtnScaleOnStart;

        private float menuScaleOnStart;

        private float treeViewScaleOnStart;

        private float tooltipsScaleOnStart;

        private float ToolbarScaleOnStart;
    }
}
