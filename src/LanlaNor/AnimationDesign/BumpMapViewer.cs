/*
 * Builds the graphic window shown by the bump map viewer: a bold font, view and light managers,
 * arrow and view cursors loaded from the application's media folder, and a floor. Device setup
 * fits the view around the origin and prepares the floor at half transparency. Lighting changes
 * and mouse activity go through the light manager and redraw the view. The nested view manager
 * moves the eye along its current direction to a distance that frames a sphere of the given
 * radius, then derives the near and far planes from that distance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using LanlaNor.FileManager;

namespace LanlaNor.AnimationDesign
{
	public partial class BumpMapViewer : FrontOperationForm
	{

		private partial class GeneralGraphicWindow : BaseGraphicWindow
		{

			/// <summary>
			/// This is a cast of mainForm, so the window must be built with a BumpMapViewer or the
			/// property throws InvalidCastException.
			/// </summary>
			private BumpMapViewer bumpMapViewer
			{
				get{ return (BumpMapViewer)this.mainForm; }
			}

            public GeneralGraphicWindow(FrontOperationForm mainForm, 
					Control ourRenderTarget) :
					base(mainForm, ourRenderTarget)
			{
				this.drawingFont = new GraphicsFont(AnimationDesignForm.defaultFontFamilyName,
						FontStyle.Bold, 8);
                this.isSimplyTypeGraphicWindow = true;
				this.viewControlManager = new ViewControlManager(this); 
				this.lightManager = new LightManager(this);
                // The normal, current and mouse-up cursors all start as the arrow. OnMouseEnter
                // reapplies myCursor to the main form.
                this.normalCursor = Cursors.Arrow;
				this.myCursor = this.normalCursor;
				this.mouseUpCursor = this.normalCursor;
				this.RenderTarget.Cursor = this.normalCursor;

				// The cursor files ship with the program, where the designer reads them too.
				this.rotateViewCursor = new Cursor(
						Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "AnimationDesign",
						"Cursors", "rotationViewCursor.cur"));
				this.panViewCursor = new Cursor(
						Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "AnimationDesign",
						"Cursors", "panViewCursor.cur"));
				this.zoomViewCursor = new Cursor(
						Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "AnimationDesign",
						"Cursors", "zoomViewCursor.cur"));
				this.floor = new Floor(this);
			}

			public void SetBestFitView(float objectRadius, 
					Vector3 objectCenter)
			{
				this.viewControlManager.SetBestFitView(objectRadius, objectCenter);
			}

			#region Events

			public void SetLighting(bool on)
			{
				if (on)
					this.lightManager.Initialize();
				else
					this.lightManager.Clear();

				this.UpdateView();
			}

			public void SetRenderState(bool solid)
			{
			}
			#endregion

			public override void UpdateView()
			{
				// Every view update also marks the owning viewer as able to render.
				this.bumpMapViewer.canRender = true;
				base.UpdateView();
			}

            // Override for options
			protected override bool ConfirmDevice(Caps caps, VertexProcessingType vertexProcessingType,
					Format adapterFormat, Format backBufferFormat)
			{
				// Accepts every device and vertex processing type without checking caps.
				return true;
			}

			protected override void OneTimeSceneInitialization()
			{
	        }

			protected override void InitializeDeviceObjects()
			{
				this.drawingFont.InitializeDeviceObjects(this.device);

				// A zero radius makes SetBestFitView use 50, so the first view frames a 50-unit
				// sphere at the origin.
				this.viewControlManager.SetBestFitView(0, Vector3.Zero);

				// Any failure preparing the floor is reported as missing media through the
				// handler, with the exit-application option. The exception is then rethrown so
				// device setup stops.
				try
				{
					this.floor.InitializeDeviceObjects(this.device);
					this.floor.SetMaterialTransparency(50);  //precent of 100
				}
				catch
				{
					SampleException se = new MediaNotFoundException();
					this.HandleSampleException(se, ApplicationMessage.DisplayMessageAndExitApplication);
					throw(se);
				}

			}

			protected override void RestoreDeviceObjects(PresentTarget presentTarget)
			{
			}

			protected override void FrameMove()
			{
			}

			public bool ChangeDevice(bool software)
			{
				return true;
			}

			protected override void Render()
			{
			}

			private void RenderObjects()
			{
				float materialTransparency = 0;
				if (materialTransparency > 0)
				{
					this.device.SetRenderState(RenderState.AlphaBlendEnable, true);
					this.device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
					this.device.SetRenderState(RenderState.DestinationBlend,
							(int)Blend.InverseSourceAlpha);
					this.floor.Render(true);
					this.device.SetRenderState(RenderState.AlphaBlendEnable, false);
				}
				else
					this.floor.Render(true);
			}

			protected override void InvalidateDeviceObjects(object sender, EventArgs e)
			{
				this.drawingFont.InvalidateDeviceObjects();
	        }

			protected override void DeleteDeviceObjects(object sender, EventArgs e)
			{
				this.drawingFont.DeleteDevice();
			}

			public override void Dispose()
			{
				if (this.floor != null)
					this.floor.Dispose();
				base.Dispose();
			}

			#region Mouse Functions
			protected override void OnClosing(object sender,
					System.ComponentModel.CancelEventArgs e)
			{
			}

			public override void OnMouseEnter(object sender, EventArgs e)
			{
				// Because there is a weird bug with the cursor not
				// changing appearance when using it in the BaseGraphicWindow.
				if (this.mainForm.Cursor != this.myCursor)
					this.mainForm.Cursor = this.myCursor;
			}

			public override void OnMouseUp(object sender, MouseEventArgs e)
			{
				// A left button release lets the cursor clerk adjust the view again. Every release
				// is then passed to the light manager.
				if (e.Button == MouseButtons.Left)
					this.cursorClerk.canAdjustView = true;
				this.lightManager.OnMouseUp(sender, e);
			}

			/// <summary>
			/// Originally this routine was developed for a perspective
			/// camera looking at object.
			/// </summary>
			public override void OnMouseDown(object sender, MouseEventArgs e)
			{
	            // Every press goes to the light manager first. The Left case adds nothing.
	            this.lightManager.OnMouseDown(sender, e);
				switch(e.Button)
				{
					case MouseButtons.Left:
		            break;
		        }
			}

			public override void OnMouseMove(object sender, MouseEventArgs e)
			{
				this.lightManager.OnMouseMove(sender, e);
				// Redraws after every move, even when no button is held.
				this.UpdateView();
			}

			#endregion

			private partial class ViewControlManager
			{
				public ViewControlManager(GeneralGraphicWindow graphicWindow)
				{
					this.graphicWindow = graphicWindow;
				}

				public void SetBestFitView(float objectRadius, Vector3 objectCenter)
				{
					// A zero radius falls back to 50 so the eye distance below is not zero.
					if (objectRadius == 0)
						objectRadius = 50;


	                // vFromPt and vLookatPt are established, just need to set the
				    // vFromPt based on the vLookatPt
					Vector3 vEyeAngle = this.graphicWindow.vEyePt -
							this.graphicWindow.vEyeLookAtPt;
					// Only the direction of the old eye offset is kept. It is measured before the
					// look-at point moves to the new center.
					vEyeAngle.Normalize();
					this.graphicWindow.vEyeLookAtPt = objectCenter;

					// Distance is 1.5 × radius / sin(half the view angle). For radius 50 and an
					// angle of π/4 radians, this gives 75 / sin(π/8) ≈ 75 / 0.383 ≈ 196 units from
					// the center.
					vEyeAngle *= (1.5f * objectRadius) /
							(float)Math.Sin(this.graphicWindow.eyeViewAngle/2);

					this.graphicWindow.SetEyeViewByEyeVector(vEyeAngle,
							this.graphicWindow.vEyeLookAtPt, new Vector3(0,1.0f,0));
					this.SetViewPlanePosition(objectRadius);

					this.graphicWindow.UpdateView();
				}

				public void SetViewPlanePosition(float objectRadius)
				{
					Vector3 vEyeAngle = this.graphicWindow.vEyeLookAtPt -
							this.graphicWindow.vEyePt;

					// The near plane is a tenth of the eye distance, for example 19.6 for a
					// 196-unit distance.
					float nearPlane = .1f * vEyeAngle.Length();
					// The radius used for the far plane is at least volumeScale × 10000, so a
					// small object still gets a deep far plane. The far plane is the eye distance
					// plus twice that radius.
					if (objectRadius < (this.graphicWindow.volumeScale*10000))
						objectRadius = this.graphicWindow.volumeScale*10000;
					float farPlane = vEyeAngle.Length() + 2 * (objectRadius);
					this.graphicWindow.SetProjectionMatrix(nearPlane, farPlane,
							this.graphicWindow.eyeViewAngle);
				}
			}
		}
	}
}
