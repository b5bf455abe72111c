using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// The three other viewports (panel2 to panel4, added by the form) get their devices when
        /// the default one is made.
        /// </summary>
        protected override void CreateExtraRenderWindows(int deviceOrdinal, DeviceType deviceType, CreateFlags createFlags, PresentParameters presentParameters)
        {
            for (int i = 1; i < presentTargets.Count; i++)
            {
                presentTargets[i].CreateDevice(deviceOrdinal, deviceType, createFlags, presentParameters);
            }
        }

        /// <summary>
        /// A present target's device content includes its viewport text font (as high as a HUD row
        /// at the viewport font scale); the font lets go of the device before a reset.
        /// </summary>
        protected override void LoadDeviceContent(PresentTarget prt)
        {
            spriteFonts[prt] = new SpriteFont((int)(viewPortFontScale * 15 + 0.5f), prt.device);
        }

        protected override void UnloadDeviceContent(PresentTarget prt)
        {
            if (spriteFonts[prt] != null)
                ((SpriteFont)spriteFonts[prt]).UnloadContent();
        }

        /// <summary>
        /// One viewport's frame: the gradient background, the scene, the camera focus plane, the
        /// view spin circle, the corner gadgets, the HUD and the open radial menu on top.
        /// </summary>
        protected override void Render()
        {
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer | ClearFlags.Stencil, sceneWindowBackColor, 1, 0);
            device.BeginScene();

            RenderViewportColor();
            Character.UpdateEffectValues(this);
            RenderObjects();
            RenderViewportCameraFocusPointPlane();
            RenderViewSpinCircle();
            RenderViewCornerGadgets();
            RenderHUD(spriteFont, 0, GetViewportScaledSize(15));
            modelDesigner.radialMenuManager.Render(spriteFont);

            // As in the base window, a lost device only flags the target for later recovery.
            if (device.EndScene() == ResultCode.DeviceLost)
            {
                CurrentPresentTarget.SetDeviceLostFlag();
            }
        }
    }
}
