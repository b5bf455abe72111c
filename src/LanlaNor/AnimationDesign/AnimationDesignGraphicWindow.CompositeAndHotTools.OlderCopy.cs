/*
 * Part of the graphic window class: composite-tool and view commands go to a model designer and a
 * view control manager, and the customize form manager hears when a tool is added, cloned or
 * deleted. A list of hot-tools units is addressed by index. One unit can be shown at a point and
 * stays remembered until a timed poll lets it close. Tools can be dropped from one unit into
 * another. Nested helpers draw with Direct3D9 through SlimDX: a gradient quad over the whole
 * viewport, a header sprite and a soft-edged disc. There are also wrappers for message boxes, a
 * font and a brush cursor.
 */
namespace LanlaNor.AnimationDesign {
	using System;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using SlimDX;
	using SlimDX.Direct3D9;

	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
	{
        /// <summary>
        /// Returns false while any key is in the keyboard controller's pressed-key list; otherwise
        /// it mirrors the menu item's check state. mainForm is cast to AnimationDesignForm, so any
        /// other form type throws InvalidCastException.
        /// </summary>
        public bool KeyLessViewNavigationEnabled
        {
            get {
                  if (((AnimationDesignForm)mainForm).keyboardControler.arPressedDownKeys.Count > 0)
                  {
                        return false;
                  }
                  return ((AnimationDesignForm) mainForm).mnuKeylessViewNavigationEnabled.Checked;
            }
        }

		/// <summary>
		/// The customize form is refreshed only when the designer returns a tool; a null result,
		/// such as a cancelled add, leaves it untouched.
		/// </summary>
		public AnimationDesign.ShortCutOperation AddNewCompositeTool()
		{
			AnimationDesign.ShortCutOperation fRetVal = modelDesigner.AddNewCompositeTool();

			if (fRetVal != null)
			{
				customizeFormManager.OnCompositeToolContentsChanged();
			}

			return fRetVal;
		}

		/// <summary>
		/// A null tool is ignored; deletion and the customize form notification both happen only
		/// for a non-null tool.
		/// </summary>
		public void DeleteCompositeTool(AnimationDesign.ITool t)
		{
			if (t != null)
			{
				modelDesigner.DeleteCompositeTool(t);
				customizeFormManager.OnCompositeToolContentsChanged();
			}
		}

		/// <summary>
		/// Passes t straight to the designer, null included.
		/// </summary>
		public string GetCompositeToolAssignmentInfo(AnimationDesign.ITool t)
		{
			return modelDesigner.GetCompositeToolAssignmentInfo(t);
		}

		/// <summary>
		/// Unlike add, clone and delete, editing sends no notification to the customize form
		/// manager.
		/// </summary>
		public void EditCompositeTool(AnimationDesign.ITool t)
		{
			if (t != null)
			{
				modelDesigner.EditCompositeTool(t);
			}
		}

		/// <summary>
		/// Follows the same rule as AddNewCompositeTool: only a non-null clone triggers the
		/// refresh.
		/// </summary>
		public AnimationDesign.ShortCutOperation CloneCompositeTool(AnimationDesign.ITool tIn)
		{
			AnimationDesign.ShortCutOperation fRetVal = modelDesigner.CloneCompositeTool(tIn);

			if (fRetVal != null)
			{
				customizeFormManager.OnCompositeToolContentsChanged();
			}

			return fRetVal;
		}

		public void ExportCompositeTool(AnimationDesign.ITool t)
		{
			modelDesigner.ExportCompositeTool(t);
		}

		public void OnNewCompositeToolFromToolSettingsAdded()
		{
			customizeFormManager.OnNewCompositeToolFromToolSettingsAdded();
		}

		public void CustomizeStreamLineTool(AnimationDesign.ITool t)
		{
			modelDesigner.CustomizeStreamLineTool(t);
		}

		public void CustomizeRadialMenu(AnimationDesign.ITool t)
		{
			 // When this flag is set, the method shows a message and returns before any form is
			 // built.
			 if (AnimationDesignForm.IsNotFullV3DF)
             {
                  System.Windows.Forms.MessageBox.Show("This feature is only available on Pro plan or above.");
                  return;

             }          
			
			// A tool that is not a RadialMenuUnit, null included, falls through and nothing
			// happens.
			if (t is AnimationDesign.RadialMenuUnit)
            {
                AnimationDesign.RadialMenuUnit radialMenuIn = (AnimationDesign.RadialMenuUnit)t;

                // The form is created once and then reused; later calls only switch its selection
                // to the new tool. The static toolSavedOnExit is assigned before the constructor
                // runs, and the constructor gets null as its third argument.
                if (customizeFormManager.radialMenuCustomizeFormDerived == null)
                {
                    RadialMenuCustomizeFormDerived.toolSavedOnExit = radialMenuIn;
                    customizeFormManager.radialMenuCustomizeFormDerived = new RadialMenuCustomizeFormDerived(modelDesigner.RadialMenuProvider, this, null);
                    customizeFormManager.radialMenuCustomizeFormDerived.saveRadialMenuSettings = new RadialMenuCustomizeFormDerived.SaveRadialMenuSettings(SaveRadialMenuSettings);
                    // The Closed handler is attached only when the form is created, so reusing the
                    // form does not stack handlers.
                    customizeFormManager.radialMenuCustomizeFormDerived.Closed += new EventHandler(this.radialMEnuCustomizeForm_Closed);
                }
                else
                {
                    customizeFormManager.radialMenuCustomizeFormDerived.SelectTool(radialMenuIn);
                }

                // If showing fails, the reference is dropped so the next call builds a new form;
                // the exception text appears only when DebugingStatic is set.
                try
                {
                    customizeFormManager.radialMenuCustomizeFormDerived.Show();
                    customizeFormManager.radialMenuCustomizeFormDerived.BringToFront();
					SetFormTopMost(customizeFormManager.radialMenuCustomizeFormDerived);
                }
                catch (Exception eX)
                {
                    customizeFormManager.radialMenuCustomizeFormDerived = null;

                    if (DebugingStatic)
                    {
                        MessageBox.Show(eX.ToString());
                    }
                }
            }
		}

		public void SwitchSingleMultyWindow()
		{
			// The streamline engine can veto the switch between single and multiple windows.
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

		public void SwitchEdgeVisibleControl()
		{
			// Edge and vertex toggles act only in model design mode; every other mode ignores
			// them.
			if (designMode == DesignMode.modelDesign) {
				viewControlManager.SwitchEdgeVisibleControl();
			}
		}

		public void SwitchVertexVisibleControl()
		{
			if (designMode == DesignMode.modelDesign) {
				viewControlManager.SwitchVertexVisibleControl();
			}
		}

		public void BringHalloToFront()
		{
			// Once _hallo exists, both it and _hallo_String are made top-most.
			if (_hallo != null) {
				_hallo.TopMost = true;
				_hallo_String.TopMost = true;
			}
		}

		/// <summary>
		/// A throttled poll that does work at most once per idleLoopCheckTimeThresholdA interval.
		/// For example, with a start of 10.0 and a threshold of 0.5, a call at 10.3 does nothing. A
		/// call at 10.6 restarts the interval and tests the shown unit. The unit is forgotten only
		/// when it has no selected menu and CloseOnCursorPt returns true; otherwise it is tested
		/// again next interval.
		/// </summary>
		private void CloseLeftOverHotToolsMenu()
		{
			if (hotToolsUnit_Shown != null) {
			double currTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

			if (currTime - idleLoopCheckStartTimeA > idleLoopCheckTimeThresholdA) {
				idleLoopCheckStartTimeA = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

				if (!hotToolsUnit_Shown.HasSelectedMenu() && hotToolsUnit_Shown.CloseOnCursorPt()) {
				hotToolsUnit_Shown = null;
				}
			}
			}
		}

		internal void AddRapidTool(Object obj,
		int index)
		{
			// An index at or past the end of the list is ignored silently.
			if (index < hotToolsListUnits.Count) {
				HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[index];
				hotToolsUnit.AddRapidTool(obj);
			}
		}

		public void SetHotToolButtonVisibles(bool visible, int index)
		{
			if (index < hotToolsListUnits.Count) {
				HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[index];
				hotToolsUnit.visible = visible;
			}
		}

		/// <summary>
		/// The loop runs over the unit count, so visibles needs at least that many entries; extra
		/// entries are ignored.
		/// </summary>
		public void SetHotToolButtonVisibles(bool[] visibles)
		{
			for (int i = 0;
				i < hotToolsListUnits.Count; i++) {
			HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[i];
			hotToolsUnit.visible = visibles[i];
			}
		}

		/// <summary>
		/// The index is not range-checked here. The unit is remembered in hotToolsUnit_Shown so
		/// that CloseLeftOverHotToolsMenu can poll it later.
		/// </summary>
		public void ShowHotToolsListMenu(Point pt,
			int index)
		{
			mainForm.Focus();
			HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[index];
			hotToolsUnit.ShowHotToolsListMenu(pt);
			hotToolsUnit_Shown =	hotToolsUnit;
		}

		private void CloseAllHotToolsListMenus()
		{
			foreach (HotToolsUnit hotToolsUnit in hotToolsListUnits) 
			{
				hotToolsUnit.Close();
			}
		}

		/// <summary>
		/// Searches every unit except the target for the first one whose GetTool finds a tool for
		/// this menu item, then adds that tool to the target unit. For example, with index 1 and
		/// three units, unit 0 is checked first and then unit 2, stopping at the first hit. If no
		/// unit finds a tool, nothing is added.
		/// </summary>
		public void DropHotTool(int index,
			ToolStripMenuItem tsi)
		{
			Object tool = null;
			for (int i = 0;
				i < hotToolsListUnits.Count; i++) {
			if (i != index) {
				HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[i];
				tool = hotToolsUnit.GetTool(tsi);

				if (tool != null) {
				break;
				}
			}
			}

			if (tool != null) {
			HotToolsUnit hotToolsUnit = (HotToolsUnit) hotToolsListUnits[index];
			hotToolsUnit.AddRapidTool(tool);
			}
		}

		public void BuildHotToolsListMenuItemDraw()
		{
			foreach (HotToolsUnit hotToolsUnit in hotToolsListUnits) 
			{
				hotToolsUnit.BuildMenuItemDraw();
			}
		}

		/// <summary>
		/// Appends to the existing list, so it grows by numHotToolUnits on each call.
		/// </summary>
		private void CreateHotToolsListUnits()
		{
			for (int i = 0;
				i < numHotToolUnits; i++) {
			HotToolsUnit hotToolsUnit = new HotToolsUnit(this);
			hotToolsListUnits.Add(hotToolsUnit);
			}
		}

		/// <summary>
		/// Reuses the opened handler with a null sender and null arguments; that handler reads
		/// neither.
		/// </summary>
		public void OnContextMenuStripMouseDown()
		{
			OnContextMenuStripOpened(null, null);
		}

		public void OnContextMenuStripOpened(Object sender,
			EventArgs e)
		{
			mainForm.Focus();
			mainForm.BringToFront();
		}

		private void OnContextMenuStripOpening(Object sender,
			EventArgs e)
		{
		}

		private void OnContextMenuStripLeave(Object sender,
			EventArgs e)
		{
			mainForm.Focus();
		}

		#region Nested

		partial class MyMessageBox
		{
			// avoid MouseDown of scenewindow if it is MessageBox.Show
			// because those MouseDown outside of AnimationDesignGraphicWindow
			// usually fire from buttons in the AnimationDesignGraphicWindow

			public MyMessageBox(BaseGraphicWindow graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}

			/// <summary>
			/// Each overload clears isUserButtonCaptured only after the modal box returns, whatever
			/// button was pressed.
			/// </summary>
			public DialogResult Show(string text,
								string caption,
								MessageBoxButtons buttonStyle,
								MessageBoxIcon icon)
			{
				DialogResult retValue = MessageBox.Show(text, caption, buttonStyle, icon);
				graphicWindow.isUserButtonCaptured = false;
				return retValue;
			}

			public DialogResult Show(string text,
							string caption,
							MessageBoxButtons buttonStyle)
			{
				DialogResult retValue = MessageBox.Show(text, caption, buttonStyle);
				graphicWindow.isUserButtonCaptured = false;
				return retValue;
			}

			public DialogResult Show(string text)
			{
				DialogResult retValue = MessageBox.Show(text);
				graphicWindow.isUserButtonCaptured = false;
				return retValue;
			}
		}


		partial class MyDrawingFont
		{
			/// <summary>
			/// The font uses the form's default family at regular style; digitOnly is passed
			/// through unchanged.
			/// </summary>
			public MyDrawingFont(int size,
						bool digitOnly)
			{
				graphicsFont =
					new GraphicsFont(AnimationDesignForm.defaultFontFamilyName,
							 FontStyle.Regular,
							 size,
							 digitOnly);
			}

			public void InitializeDeviceObjects(Device device)
			{
				graphicsFont.InitializeDeviceObjects(device);
			}

			public void Dispose()
			{
				// Null sender and null arguments satisfy the font's event-handler-style Dispose
				// signature.
				graphicsFont.Dispose(null, null);
			}

			private void device_Disposing(Object sender,
								EventArgs e)
			{
				Dispose();
			}
		}

		partial class GradientBG
		{
			public Device device
			{
				get {
					return presentTarget.device;
				}
			}

			/// <summary>
			/// The indices split the quad 0-1-2-3 into triangles 0,1,2 and 0,2,3. The texture
			/// coordinates run from the top-left corner: (0,0), (1,0), (1,1), (0,1). Each draw
			/// rewrites only the positions and colours.
			/// </summary>
			public GradientBG(PresentTarget presentTarget)
			{
				this.presentTarget = presentTarget;

				imageRenderIndices = new ushort[6];
				imageRenderIndices[0] = 0;
				imageRenderIndices[1] = 1;
				imageRenderIndices[2] = 2;
				imageRenderIndices[3] = 0;
				imageRenderIndices[4] = 2;
				imageRenderIndices[5] = 3;

				imageVerts = new CustomVertex.TransformedColoredTextured[4];
				imageVerts[0].Tu = 0.0f;
				imageVerts[0].Tv = 0.0f;
				imageVerts[1].Tu = 1.0f;
				imageVerts[1].Tv = 0.0f;
				imageVerts[2].Tu = 1.0f;
				imageVerts[2].Tv = 1.0f;
				imageVerts[3].Tu = 0.0f;
				imageVerts[3].Tv = 1.0f;
			}

			/// <summary>
			/// Passes half the back-buffer size, and Draw centres the quad on that point so it
			/// covers the whole buffer. For example, 800x600 gives w=400, h=300 and corners (0,0),
			/// (800,0), (800,600), (0,600).
			/// </summary>
			public void RenderViewportCameraFocusPointPlane()
			{
				float w = 0.5f * presentTarget.backBufferWidth;
				float h = 0.5f * presentTarget.backBufferHeight;

				Draw(w, h, true);
			}

			public void Draw()
			{
				float w = 0.5f * presentTarget.backBufferWidth;
				float h = 0.5f * presentTarget.backBufferHeight;

				Draw(w, h);
			}

			public void Draw(float w, float h)
			{
				Draw(w, h, false);
			}

			/// <summary>
			/// Colour choice: an unselected viewport uses the inactive pair. A selected one starts
			/// from the normal pair, takes any reference colours that are set, and then takes the
			/// preview pair if either preview flag is on. So preview wins over the reference
			/// colours.
			/// </summary>
			private void Draw(float w,
						float h,
						bool isForViewportCameraFocusPointPlane)
			{
				int color1 = presentTarget.graphicWindow.sceneWindowBackColor1.ToArgb();
				int color2 = presentTarget.graphicWindow.sceneWindowBackColor2.ToArgb();

				if (!presentTarget.graphicWindow.IsCurrentPresentTargetSelected) {
					color1 = presentTarget.graphicWindow.sceneWindowBackColor1Inactive.ToArgb();
					color2 = presentTarget.graphicWindow.sceneWindowBackColor2Inactive.ToArgb();
				}
				else
				{
					if (presentTarget.graphicWindow.refSceneWindowBackColor1 != null)
					{
						color1 = presentTarget.graphicWindow.refSceneWindowBackColor1.color.ToArgb();
					}

					if (presentTarget.graphicWindow.refSceneWindowBackColor2 != null)
					{
						color2 = presentTarget.graphicWindow.refSceneWindowBackColor2.color.ToArgb();
					}

					bool presentInPreview = false;
					if (presentTarget.graphicWindow.PreviewInSelectedViewportEnabled)
					{
						presentInPreview = true;
					}
					if (presentTarget.graphicWindow.PreviewEnabledInInactiveViewport)
					{
						presentInPreview = true;
					}

					if (presentInPreview) {
						color1 = presentTarget.graphicWindow.sceneWindowBackColor1Preview.ToArgb();
						color2 = presentTarget.graphicWindow.sceneWindowBackColor2Preview.ToArgb();
					}
				}

				// An orthographic view with the gradient disabled gets one flat colour halfway
				// between the two.
				if (!OrthographicViewportGradientBackColorEnabled && presentTarget.orthographicView) {
					Color c = ColorOperator.Lerp(Color.FromArgb(color1), Color.FromArgb(color2), 0.5f);
					color1 = color2 = c.ToArgb();
				}

				// Alpha is forced to 255 so the background is opaque whatever alpha the chosen
				// colours carry.
				color1 = Color.FromArgb(255, Color.FromArgb(color1)).ToArgb();
				color2 = Color.FromArgb(255, Color.FromArgb(color2)).ToArgb();

				int fullColor1 = color1;
				int fullColor2 = color2;

				Vector2 pos = new Vector2(w, h);
				Vector3 i = new Vector3(-w + pos.X, -h + pos.Y, 0.0f);
				Vector3 j = new Vector3(w + pos.X, -h + pos.Y, 0.0f);
				Vector3 k = new Vector3(w + pos.X, h + pos.Y, 0.0f);
				Vector3 l = new Vector3(-w + pos.X, h + pos.Y, 0.0f);

				// In 2D pan/zoom mode the screen corners are moved by the present target's 2D
				// transform.
				if (presentTarget.Is2DPanZoom) {
				presentTarget.Transform2D(ref i, ref j, ref k, ref l);
				}

				float renderZ = My3DUtil.ViewPortFarEndRenderPosition;

				// The focus-point plane uses four colours at alpha 120. Its depth comes from
				// projecting the look-at point through view times projection, so the quad sits at
				// the focus depth instead of the far end.
				if (isForViewportCameraFocusPointPlane) {
				color1 = Color.FromArgb(120, Color.Red).ToArgb();
				fullColor1 = Color.FromArgb(120, Color.Blue).ToArgb();

				color2 = Color.FromArgb(120, Color.Yellow).ToArgb();
				fullColor2 = Color.FromArgb(120, Color.Green).ToArgb();

				Vector3 tmp = Vector3.TransformCoordinate(presentTarget. vEyeLookAtPt,
								presentTarget.matView *
								presentTarget.matProj);

				renderZ = tmp.Z;
				}

				// Corner colours run top-left color1, top-right fullColor1, bottom-right color2,
				// bottom-left fullColor2. Outside the plane case each full colour equals its
				// partner, so the gradient runs from top to bottom.
				imageVerts[0].SetPosition(new Vector4(i.X, i.Y, renderZ, 1.0f));
				imageVerts[0].Color = color1;

				imageVerts[1].SetPosition(new Vector4(j.X, j.Y, renderZ, 1.0f));
				imageVerts[1].Color = fullColor1;

				imageVerts[2].SetPosition(new Vector4(k.X, k.Y, renderZ, 1.0f));
				imageVerts[2].Color = color2;

				imageVerts[3].SetPosition(new Vector4(l.X, l.Y, renderZ, 1.0f));
				imageVerts[3].Color = fullColor2;

				// Alpha blending is turned on only for the translucent plane, and it is switched
				// off again after that draw.
				if (isForViewportCameraFocusPointPlane) {
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
				device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
				} else {
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
				}

				// The texture is cleared so vertex colours alone shade the quad, even though the
				// vertex format carries texture coordinates.
				device.SetTexture(0, null);
				device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;

				device.DrawIndexedUserPrimitives(PrimitiveType.TriangleList,
				0,
				imageVerts.Length,
				2,
				imageRenderIndices,
				SlimDX.Direct3D9.Format.Index16,
				imageVerts,
				CustomVertex.TransformedColoredTextured.
				Size);

				if (isForViewportCameraFocusPointPlane) {
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
				}
			}

			public void Dispose()
			{
			}

			private void device_Disposing(Object sender,
								EventArgs e)
			{
				Dispose();
			}
		}

		partial class HeaderSprite
		{
			/// <summary>
			/// Builds two managed textures from bitmaps, a 128x16 solid grey strip and a 64x64
			/// disc, and disposes each bitmap once it is uploaded.
			/// </summary>
			public HeaderSprite(PresentTarget presentTarget)
			{
				this.presentTarget = presentTarget;
				sprite = new Sprite(this.presentTarget.device);

				Bitmap bitmap1 = new Bitmap(128, 16);
				Color lightColor = Color.FromArgb(255, 110, 110, 110);

				for (int iX = 0;
					iX < bitmap1.Width; iX++) {
				for (int iY = 0;
					iY < bitmap1.Height; iY++) {
					bitmap1.SetPixel(iX, iY, lightColor);
				}
				}

				texture =
				My3DUtil.CreateTextureFromBitmap(bitmap1,this. presentTarget.device,
										 0,
										 Pool.Managed);
				bitmap1.Dispose();

				Bitmap bitmap =
				new Bitmap(64,
						64);
				int alpha = 170;

				for (int iX = 0;
					iX < bitmap.Width; iX++) {
				for (int iY = 0;
					iY < bitmap.Height; iY++) {
					// d is the pixel's distance from the disc centre at (32,32).
					float d =
					(iX -
					32) *
					(iX -
					32) +
					(iY -
					32) *
					(iY -
					32);
					d = (float) Math.Sqrt(d);

					// Pixels beyond radius 32 are never written, so they keep the new bitmap's
					// transparent black.
					if (d <= 32) {
					int alpha1 = alpha;

					// A soft rim between radius 28 and 32 follows a quarter circle. At d=28 alpha
					// stays 170. At d=30 it is 170*sqrt(12)/4+0.5, giving 147. At d=32 it reaches
					// 0.
					if (d > 28) {
						alpha1 =
						(int) (alpha *
							Math.
							Sqrt(16 -
							 (d - 28) * (d - 28)) /
							4 + 0.5);
					}

					bitmap.SetPixel(iX,
							iY,
							Color.FromArgb(alpha1,
											Color.
											DimGray));
					}
				}
				}

				textureAxis =
				My3DUtil.CreateTextureFromBitmap(bitmap,
										 this.presentTarget.device,
										 0,
										 Pool.Managed);
				bitmap.Dispose();

				// The quad indices and texture coordinates are built only when not already
				// present, using the same layout as GradientBG.
				if (imageVerts == null) {
				imageRenderIndices = new ushort[6];
				imageRenderIndices[0] = 0;
				imageRenderIndices[1] = 1;
				imageRenderIndices[2] = 2;
				imageRenderIndices[3] = 0;
				imageRenderIndices[4] = 2;
				imageRenderIndices[5] = 3;

				imageVerts = new CustomVertex.TransformedColoredTextured[4];
				imageVerts[0].Tu = 0.0f;
				imageVerts[0].Tv = 0.0f;
				imageVerts[1].Tu = 1.0f;
				imageVerts[1].Tv = 0.0f;
				imageVerts[2].Tu = 1.0f;
				imageVerts[2].Tv = 1.0f;
				imageVerts[3].Tu = 0.0f;
				imageVerts[3].Tv = 1.0f;
				}
			}

			/// <summary>
			/// Copies the texture region from the origin up to size, drawn at location with a white
			/// tint so the texture's own grey shows unchanged.
			/// </summary>
			public void Draw(Point location,
					Size size)
			{
				Sprite spt = this.sprite;

				if (texture != null) {
				spt.Begin(SpriteFlags.AlphaBlend);

				spt.Draw(texture,
					new Rectangle(new Point(0, 0),
							  size),
					new Vector3(0, 0, 0),
					new Vector3(location.X,
						location.Y,
						0), Color.White);

				spt.End();
				}
			}

			/// <summary>
			/// Draws the disc texture over a pre-transformed quad spanning location to location
			/// plus size. Nothing is drawn if the disc texture is missing.
			/// </summary>
			public void DrawCircle(Point location,
				Size size)
			{
				if (textureAxis != null) {
				int color = Color.White.ToArgb();

				Point p1 = location;
				Point p2 =
					new Point(location.X + size.Width,
					  location.Y);
				Point p3 =
					new Point(location.X + size.Width,
					  location.Y + size.Height);
				Point p4 =
					new Point(location.X,
					  location.Y + size.Height);

				imageVerts[0].
					SetPosition(new Vector4(p1.X, p1.Y, 1.0f,
								1.0f));
				imageVerts[0].Color = color;

				imageVerts[1].
					SetPosition(new Vector4(p2.X, p2.Y, 1.0f,
								1.0f));
				imageVerts[1].Color = color;

				imageVerts[2].
					SetPosition(new Vector4(p3.X, p3.Y, 1.0f,
								1.0f));
				imageVerts[2].Color = color;

				imageVerts[3].
					SetPosition(new Vector4(p4.X, p4.Y, 1.0f,
								1.0f));
				imageVerts[3].Color = color;

				Device device = this.presentTarget.device;
				// Cull mode and lighting are saved so they can be restored afterwards. Alpha
				// blending is always left off afterwards and the texture slot is cleared.
				Cull cull = (Cull) device.GetRenderState(RenderState.CullMode);
				bool lighting =
					device.
					GetRenderState(RenderState.Lighting) != 0;

				device.SetRenderState(RenderState.CullMode, Cull.None);
				device.SetRenderState(RenderState.Lighting, false);
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
				device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

				device.SetTexture(0, textureAxis);
				device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;

				device.DrawIndexedUserPrimitives(PrimitiveType.TriangleList,
						0,
						imageVerts.Length,
						2,
						imageRenderIndices,
						SlimDX.Direct3D9.Format.Index16,
						imageVerts,
						CustomVertex.
						TransformedColoredTextured.Size);

				device.SetRenderState(RenderState.CullMode, cull);
				device.SetRenderState(RenderState.Lighting, lighting);
				device.SetTexture(0, null);
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
				}
			}

			public void Draw(Point location,
					Size size,
					Color clr)
			{
				Draw(location, size, clr, false);
			}

			/// <summary>
			/// solid turns off sprite alpha blending, and clr tints the grey strip.
			/// </summary>
			public void Draw(Point location,
					Size size,
					Color clr,
					bool solid)
			{
				Sprite spt = this.sprite;

				if (texture != null) {
				spt.Begin(solid ? SpriteFlags.None : SpriteFlags.AlphaBlend);

				spt.Draw(texture,
					new Rectangle(new Point(0, 0),
							  size),
					new Vector3(0, 0, 0),
					new Vector3(location.X,
						location.Y,
						0), clr);

				spt.End();
				}
			}

			/// <summary>
			/// Frees both textures and the sprite, skipping any that are null.
			/// </summary>
			public void Dispose()
			{
				if (texture != null) {
				texture.Dispose();
				}

				if (textureAxis != null) {
				textureAxis.Dispose();
				}

				if (sprite != null) {
				sprite.Dispose();
				}
			}

			private void device_Disposing(Object sender,
								EventArgs e)
			{
				Dispose();
			}
		}

		public partial class BrushCursor
		{

			/// <summary>
			/// A null cursor is replaced by the system SizeAll cursor and marked as a system
			/// cursor, so that Dispose leaves it alone.
			/// </summary>
			public BrushCursor(Cursor cursor,
					   int radius)
			{
				this.cursor = cursor;
				this.radius = radius;

				if (this.cursor == null) {
				this.cursor = Cursors.SizeAll;
				isSystemCursor = true;
				}
			}

			public void Dispose()
			{
				// Only a custom cursor is released: its handle goes to DestroyCursor and
				// DestroyIcon, and then the Cursor object is disposed.
				if ((cursor != null) && (!isSystemCursor)) {
				DestroyCursor(cursor.Handle);
				DestroyIcon(cursor.Handle);
				cursor.Dispose();
				}
			}
		}

		#endregion
	}
}
