using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public partial class BaseGraphicWindow : AbstractGraphicWindow
	{
		/// <summary>
		/// Signature of the listener called by OnModeChanged; a null `modeChangCallBack` means
		/// nobody is notified.
		/// </summary>
		public delegate void ModeChangCallBack();
		public ModeChangCallBack modeChangCallBack;

		#region Variables

		/// <summary>
		/// Registry subkey built from the product name and version, so each version keeps its own
		/// Design settings. The save and load methods read the instance field `registryPath`
		/// instead, and a null field disables both of them.
		/// </summary>
		public static string RegistryPath
		{
			get
			{
				return "LanlaNors\\" + AbstractGraphicWindow.ProdName + "\\v " + AbstractGraphicWindow.Version + "\\Design";
			}
		}

		public string registryPath = null;
		/// <summary>
		/// Snapshot of every light's enabled state, taken when headlight or light camera mode
		/// starts and non-other lights are switched off. Non-null means a snapshot is waiting to be
		/// restored; it is set back to null after the restore, so at most one snapshot exists at a
		/// time.
		/// </summary>
		private bool[] lightEnablesSave = null;
		/// <summary>
		/// Direction light 0 had before the headlight or a light camera took control of it. It is
		/// written back when that mode ends, and SaveCustomSettings stores it instead of the live
		/// direction while either mode is on.
		/// </summary>
		public Vector3 firstLightDirSave = new Vector3();
		/// <summary>
		/// Headlight state read from the registry; CreateGraphicsInvironment applies it through
		/// HeadLightOn only once the device is ready.
		/// </summary>
		protected bool headLightOnFromCustomSetting = false;

		/// <summary>
		/// When non-null, Render aims light 0 along this camera's local -Z axis instead of using
		/// the stored direction.
		/// </summary>
		public CameraCharacter lightcamera = null;
		protected bool isForDesigning = false;

		public AnimationDesign.Floor floor;

		public ArrayList frontOperationForms = new ArrayList();

		/// <summary>
		/// Copy of fAspect taken each time RestoreDeviceObjects runs after a device restore.
		/// </summary>
		protected float fAspectStatic = 0;

		public bool isFixedEyePoint = true;
		public bool isAbsEyeUp = true;

		public bool candRenderShadow = false;

		public GraphicForm mainForm = null;

		bool isMaximized;						// Is the window maximized?
		bool isHandlingSizeChanges = true;		// Are we in a state where size changes should be handled?
		bool isClosing = false;
		bool isChangingFormStyle = false;
		bool isWindowActive = true;
		float lastTime;							// Last time stats were calculated
		int frames;								// Number of frames since last calculation
		int appPausedCount;
		public bool windowed = true;

		#region Base Working variables
		protected bool active;
		private bool isMainWindowShowing = true;
		protected bool ready;
		protected bool hasFocus;							// Does the app have the focus
		protected bool isMultiThreaded;					// Is ConfirmDevice() called in a multithreaded environment					
		private bool onlyReferenceDeviceAvailable;		// Are we using only the Ref device
		protected bool frameMoving;						// Are we are running in real-time mode
		protected bool singleStep;						// For single-step mode
		Caps graphicsCaps;								// Caps for the device
		bool maxVertexBlendMatrixIndexTooSmall = false;
		CreateFlags behavior;						// Software vs. hardware

		#endregion

		#region Protected working variables

		// frame statistics
		protected float elapsedTime = 0.0f;					// App's time base
		protected float framePerSecond = 0.0f;			// Instanteous frame rate
		protected string deviceStats = null;			// String to hold D3D device stats
		protected string frameStats = null;			// String to hold frame stats

		// Misc stuff
		protected bool showCursorWhenFullscreen = false;	// option to show the cursor when in fullscreen
		protected bool clipCursorWhenFullscreen = true;		// Option to limit the cursor to window in fullscreen
		protected bool startFullscreen = false;				// Indicates that the app starts up in fullscreen

		System.Drawing.Size storedSize = new System.Drawing.Size();						// Form size stored for switching modes
		System.Drawing.Point storedLocation = new System.Drawing.Point();						// Form location stored for switching modes

		public bool zBufferClearDisabled = false;
		public bool errorFormSuppressed = false;

		protected bool forcedRendering = false;

		public bool canDoRendering = true;

		/// <summary>
		/// Hand-off flag between FullRender and Render_Thread when
		/// AbstractGraphicWindow.UsingRenderThread is set: FullRender raises it, and the thread
		/// clears it before calling Render_Core.
		/// </summary>
		private bool renderInWait = false;
		protected Thread thread_Render = null;
		#endregion

		/// <summary>
		/// Latched once per FullRender from canUpdateAllWindows or the allWindows argument; while
		/// true, Render_Core draws every active, unhidden target and not only those whose view
		/// changed.
		/// </summary>
		bool canRenderAllWindowsSave = false;
		bool forcedRender = false;

		/// <summary>
		/// Subtracted from appTime to give the frame time while the timer is stopped, and added
		/// back to the timer value when it runs, so appTime stays continuous.
		/// </summary>
		protected float appTimeOffSet = 0f;
		/// <summary>
		/// While true, FullRender(bool) returns immediately. The second flag is raised when Present
		/// reports a lost or removed device, or throws.
		/// </summary>
		protected bool systemWakeUpFromSleep = false;
		protected bool systemWakeUpFromSleep2 = false;

		/// <summary>
		/// One-shot request consumed by CreateSphereMapFromCurrentScene; the resulting file name is
		/// stored in sphereMapFileCreated.
		/// </summary>
		public bool createSphereMapReqired = false;
		public string sphereMapFileCreated = null;

		public ArrayList cubeMapFilesCreated = null;

		/// <summary>
		/// Near and far planes of the 90-degree projection used for each face when the sphere map
		/// is captured.
		/// </summary>
		public float createSphereMapNearPlane = 0.1f;
		public float createSphereMapFarPlane = 100;
		public string createSphereMapPath = null;

		/// <summary>
		/// Edge length in pixels of the sphere map texture and of each environment face, so 256
		/// gives 256x256 faces.
		/// </summary>
		public int CubeMapResolution = 256;

		/// <summary>
		/// Makes FullRenderBlocked return true and stops Refresh3DEvironmentCore from presenting
		/// anything.
		/// </summary>
		public bool render3DEnvironmentDisabled = false;
		public bool refresh3DEvironmentRequired = false;

		float lastPresentTime;
		private System.Windows.Forms.Timer timer;

		#endregion

		#region Properties

		/// <summary>
		/// Window title chosen by the first matching build flag. The IsRocket3D branch returns one
		/// of three fixed formats before the others are tested, and the IsDNT branch returns the
		/// version with a trial suffix and no TimeString. Otherwise an optional edition tag is
		/// appended to the name; with no flag set the result is ProdName + " " + Version + " (" +
		/// TimeString + ")".
		/// </summary>
		public string FormTiltle
		{
			get
			{
				if (IsRocket3D)
				{
					if (IsRocket3DLoad)
					{   
						if (IsRocket3DNVilTitle)
						{
							return "NVil 1.0 (" + TimeString + ")";
						}
						else
						{
							return ProdName + " (" + Rocket3FVersion + ")" ;
						}
					}
					else
					{
						return ProdName + " (" + Version + ")";
					}
				}

				string s = ProdName;

				if (IsDNT)
				{
					return s + " " + Version + "(30DayTrial)";
				}
				else if (IsDorlaTro)
				{
					s += "(DorlaTro-REG)";
				}
				else if (IsSteam)
				{
					s += "(Steam)";
				}

				return s + " " + Version + " (" + TimeString + ")";
			}
		}

		/// <summary>
		/// Switching acts only on a real change. Turning it on saves light 0's direction and
		/// snapshots the enabled states, switching off every light but light 0. Turning it off puts
		/// both back. When a light camera is active, saving and restoring are skipped here because
		/// the Lightcamera setter owns the snapshot. onLightApplied is fired after every change.
		/// </summary>
		public override bool HeadLightOn
		{
			get
			{
				return headLightOn;
			}
			set
			{
				if (value != headLightOn)
				{
					if (value)
					{
						if (lightcamera == null)
						{
							//save current light1 dir
							if (lights != null && lights.Length > 0)
							{
								firstLightDirSave = lights[0].Direction;
							}
						}
					}
					else
					{
						if (lightcamera == null)
						{
							//restore current light1 dir
							if (headLightOn)
							{
								if (lights != null && lights.Length > 0)
								{
									// headLightOn still holds the old value here, which is true
									// because `value` is false and differs from it, so the saved
									// direction is restored.
									lights[0].Direction = firstLightDirSave;
								}
							}
						}
					}

					headLightOn = value;

					// Light 0 is re-applied so the new direction takes effect; any failure is
					// ignored so the state change still completes.
					try
					{
						if (lights != null && lights.Length > 0)
						{
							lights[0].Apply(false);
						}
					}
					catch { }

					if (headLightOn)
					{
						if (lightcamera == null)
						{
							// A snapshot is taken only when none is pending, so an existing one is
							// never overwritten and the first saved states win.
							if (lightEnablesSave == null)
							{
								lightEnablesSave = new bool[lights.Length];
								for (int i = 0; i < lights.Length; i++)
								{
									lightEnablesSave[i] = lights[i].Enabledk;
									if (lights[i].Enabledk)
									{
										if (i != 0)
										{
											lights[i].Enabledk = false;
											lights[i].Apply(false);
										}
									}
								}
							}
						}
					}
					else
					{
						if (lightcamera == null)
						{
							// Only lights whose state differs from the snapshot are re-applied,
							// and the snapshot is then dropped so the next mode change takes a
							// fresh one.
							if (lightEnablesSave != null)
							{
								for (int i = 0; i < lights.Length; i++)
								{
									if (lights[i].Enabledk != lightEnablesSave[i])
									{
										lights[i].Enabledk = lightEnablesSave[i];
										lights[i].Apply(false);
									}
								}

								lightEnablesSave = null;
							}
						}
					}

					if (onLightApplied != null)
					{
						onLightApplied();
					}

				}
			}
		}

		/// <summary>
		/// Mirrors HeadLightOn for a camera that steers light 0. Saving and restoring are skipped
		/// while the headlight is on, because HeadLightOn then owns the saved direction and the
		/// snapshot. Deselecting with null restores light 0's direction and the enabled states.
		/// </summary>
		public CameraCharacter Lightcamera
		{
			get
			{
				return lightcamera;
			}
			set
			{
				if (value != lightcamera)
				{
					if (value != null) // light camera selected
					{
						if (!headLightOn)
						{
							if (lightcamera == null)
							{
								//save current light1 dir
								if (lights != null && lights.Length > 0)
								{
									firstLightDirSave = lights[0].Direction;
								}
							}
						}
					}
					else // light camera deselected
					{
						if (!headLightOn)
						{
							//restore current light1 dir
							if (lights != null && lights.Length > 0)
							{
								lights[0].Direction = firstLightDirSave;
							}
						}
					}

					// The previous camera is kept so that a snapshot is taken only when going from
					// no camera to a camera; switching directly between cameras keeps the original
					// snapshot.
					CameraCharacter lightcameraPrevious = lightcamera;
					lightcamera = value;

					try
					{
						if (lights != null && lights.Length > 0)
						{
							lights[0].Apply(false);
						}
					}
					catch { }

					if (value != null)
					{
						if (!HeadLightOn)
						{
							if (lightEnablesSave == null)
							{
								if (lightcameraPrevious == null)
								{
									// The field is read, as the Enabledk getter always gives true.
									lightEnablesSave = new bool[lights.Length];
									for (int i = 0; i < lights.Length; i++)
									{
										lightEnablesSave[i] = lights[i].enabledk;
										if (lights[i].enabledk)
										{
											if (i != 0)
											{
												lights[i].Enabledk = false;
												lights[i].Apply(false);
											}
										}
									}
								}
							}
						}
					}
					else // light camera deselected
					{
						if (!HeadLightOn)
						{
							if (lightEnablesSave != null)
							{
								for (int i = 0; i < lights.Length; i++)
								{
									if (lights[i].enabledk != lightEnablesSave[i])
									{
										lights[i].Enabledk = lightEnablesSave[i];
										lights[i].Apply(false);
									}
								}

								lightEnablesSave = null;
							}
						}
					}

					if (onLightApplied != null)
					{
						onLightApplied();
					}
				}


			}
		}

		/// <summary>
		/// Step sizes for interactive edits; overrides supply the real values, and the base returns
		/// 0 for angle and move and 1 for scale.
		/// </summary>
		public virtual float angleSnapValue
		{
			get
			{
				return 0;
			}
		}

		public virtual float moveStepValue
		{
			get
			{
				return 0;
			}
		}

		public virtual float scaleStepValue
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Reads and writes `floor` directly, so `floor` must be assigned before this property is
		/// used.
		/// </summary>
		public virtual bool ShowFloor
		{
			get
			{
				return floor.Visible;
			}
			set
			{
				floor.Visible = value;
			}
		}

		/// <summary>
		/// Follows SelectedPresentTarget, so the control returned here and by RenderTarget changes
		/// whenever the selection changes.
		/// </summary>
		protected Control ourRenderTarget
		{
			get
			{
				return selectedPresentTarget.renderTarget;
			}
		}

		public override Caps Caps
		{
			get
			{
				return graphicsCaps;
			}
		}

		public bool MaxVertexBlendMatrixIndexTooSmall
		{
			get
			{
				return maxVertexBlendMatrixIndexTooSmall;
			}
		}

		public Control RenderTarget
		{
			get
			{
				return ourRenderTarget;
			}
		}

		public float FramePerSecond
		{
			get
			{
				return framePerSecond;
			}
		}

		#endregion



		#region Methods

		/// <summary>
		/// Hooks Closing, Closed and SizeChanged on the form, then wraps the control as present
		/// target 0, which becomes the default, selected and current target. No device is created
		/// here; CreateGraphicsInvironment must run afterwards.
		/// </summary>
		public BaseGraphicWindow(GraphicForm mainForm, Control ourRenderTarget)
		{
			this.mainForm = mainForm;
			this.baseForm = mainForm;
			((Form)(this.mainForm)).Closing += new System.ComponentModel.CancelEventHandler(OnClosing);
			((Form)(this.mainForm)).Closed += new EventHandler(this.OnClosed);
			((Control)(this.mainForm)).SizeChanged += new System.EventHandler(mainForm_SizeChanged);

			PresentTarget presentTarget = new PresentTarget(this, ourRenderTarget, 0);
			this.presentTargets.Add(presentTarget);
			this.defaultPresentTarget = presentTarget;

			this.SelectedPresentTarget = presentTarget;
			CurrentPresentTarget = presentTarget;

			active = false;		// Initially not active
			ready = false;
			hasFocus = false;	// Initially not focused

			behavior = 0;

			frameMoving = true;	// Start with the app free running
			singleStep = false;
			framePerSecond = 0.0f;
			deviceStats = null;
			frameStats = null;

			showCursorWhenFullscreen = false;
			startFullscreen = false;
			clipCursorWhenFullscreen = true;

			if (startFullscreen)        // Change the window to be a fullscreen window if
				((Form)this.mainForm).WindowState = FormWindowState.Normal;     // necessary
		}

		/// <summary>
		/// TopMost is cleared first so the modal dialog can appear above a top-most tool form;
		/// GraphicWindow.SetFormTopMost puts the form back on top afterwards.
		/// </summary>
		public virtual DialogResult ShowDialog(Form form)
		{
			form.TopMost = false;
			return form.ShowDialog();
		}

		public virtual void ClearKeysStatus()
		{
		}

		/// <summary>
		/// The eye point is the look-at point plus the offset: look-at (0,0,0) with offset
		/// (0,0,-10) gives an eye at (0,0,-10) looking toward the origin.
		/// </summary>
		public void SetEyeViewByEyeVector(Vector3 vLookAtPtToEye, Vector3 vEyeLookAtPt, Vector3 vEyeUp)
		{
			OnViewParameterChanged(vEyeLookAtPt + vLookAtPtToEye, vEyeLookAtPt, vEyeUp);
		}

		public virtual void MarkTexture(float x, float z, bool isBigMark)
		{
		}

		public void ResetProjectionMatrixToStaticNearViewPlanePos()
		{
		}

		public void SetProjectionMatrixToNewNearViewPlanePos(float newNearViewPlanePos)
		{
		}
		#endregion  // Application's user methods


		#region Events
		protected virtual void OnLightManagerActivated()
		{
		}

		protected virtual void OnLightManagerDeactivated()
		{
		}
		#endregion EventCode




		#region Creation Code
		/// <summary>
		/// Returns false when one-time initialization throws or when InitializeEnvironment leaves
		/// `active` false. Only on success is `ready` set, the saved headlight state applied and
		/// each viewport's attached light directions copied.
		/// </summary>
		public bool CreateGraphicsInvironment()
		{
			if (ourRenderTarget.Cursor == null)
			{
				ourRenderTarget.Cursor = Cursors.Default;
			}

			try
			{
				OneTimeSceneInitialization();
				InitializeEnvironment();
				if (!active)
				{
					return false;
				}
			}
			catch (SampleException e)
			{
				HandleSampleException(e, ApplicationMessage.ApplicationMustExit);
				return false;
			}
			catch
			{
				HandleSampleException(new SampleException(), ApplicationMessage.ApplicationMustExit);
				return false;
			}

			ready = true;

			// The headlight setting from the registry is applied only now, because the HeadLightOn
			// setter needs the lights that device creation made.
			if (headLightOn != headLightOnFromCustomSetting)
			{
				HeadLightOn = headLightOnFromCustomSetting;
			}

			// For each of the first four present targets, a non-null LightViewportAttachDirN0
			// gives that viewport its own three reference light directions, kept in view space.
			// The N1 and N2 fields are read without a null check, so they must be set whenever N0
			// is.
			for (int pi = 0; pi < presentTargets.Count; pi++)
			{
				PresentTarget pt = (PresentTarget)presentTargets[pi];
				switch(pi)
				{
					case 0:
						if (LightViewportAttachDir00 != null)
						{
							pt.lightsViewportAttachingInfo = new PresentTarget.LightsViewportAttachingInfo();
							pt.lightsViewportAttachingInfo.refDir0 = LightViewportAttachDir00.v;
							pt.lightsViewportAttachingInfo.refDir1 = LightViewportAttachDir01.v;
							pt.lightsViewportAttachingInfo.refDir2 = LightViewportAttachDir02.v;
						}
						break;
					case 1:
						if (LightViewportAttachDir10 != null)
						{
							pt.lightsViewportAttachingInfo = new PresentTarget.LightsViewportAttachingInfo();
							pt.lightsViewportAttachingInfo.refDir0 = LightViewportAttachDir10.v;
							pt.lightsViewportAttachingInfo.refDir1 = LightViewportAttachDir11.v;
							pt.lightsViewportAttachingInfo.refDir2 = LightViewportAttachDir12.v;
						}
						break;
					case 2:
						if (LightViewportAttachDir20 != null)
						{
							pt.lightsViewportAttachingInfo = new PresentTarget.LightsViewportAttachingInfo();
							pt.lightsViewportAttachingInfo.refDir0 = LightViewportAttachDir20.v;
							pt.lightsViewportAttachingInfo.refDir1 = LightViewportAttachDir21.v;
							pt.lightsViewportAttachingInfo.refDir2 = LightViewportAttachDir22.v;
						}
						break;
					case 3:
						if (LightViewportAttachDir30 != null)
						{
							pt.lightsViewportAttachingInfo = new PresentTarget.LightsViewportAttachingInfo();
							pt.lightsViewportAttachingInfo.refDir0 = LightViewportAttachDir30.v;
							pt.lightsViewportAttachingInfo.refDir1 = LightViewportAttachDir31.v;
							pt.lightsViewportAttachingInfo.refDir2 = LightViewportAttachDir32.v;
						}
						break;
				}
			}


			return true;
		}

		private void ChangeDeviceType(bool softwareReferenceType)
		{
		}

		protected void ChangeDeviceTypeTry(bool softwareReferenceType)
		{
		}

		/// <summary>
		/// Requests 8 lights, creates the device through the default present target and then sets
		/// lighting, static character data, extra windows and device objects, in that order, before
		/// marking the window active. Any exception shows an installer dialog, plus full details in
		/// debug builds, and exits the application.
		/// </summary>
		public void InitializeEnvironment()
		{
			windowed = true;

			try
			{
				NumLights = 8;

				defaultPresentTarget.ChangeDevice();
				Device deviceIn = defaultPresentTarget.device;

				deviceStats = "Device Stats";
				// A device reporting 4 maximum active lights fails here because 8 > 4, and the
				// catch below runs.
				if (NumLights > deviceIn.Capabilities.MaxActiveLights)
					throw new Exception();

				SetEnvironmentLighting(false);

				SetStaticDeviceObjects(deviceIn);

				CreateExtraRenderWindows(0, DeviceType.Hardware, 0, null);
				InitializeDeviceObjects();

				active = true;

			}
			catch (Exception ex)
			{
				if (Debuging)
				{
					MessageBox.Show(ex.ToString() + "\r\r--------------\r\r" + Environment.StackTrace);
				}

				DownloadSlimDXInstaller f = new DownloadSlimDXInstaller(ex.ToString(), this, null);
				if (f.ShowDialog() == DialogResult.Yes)
				{
					System.Diagnostics.Process.Start("https://downloads.example/Download/SlimDXInstallers.rar");
				}

				Application.Exit();
			}
		}

		/// <summary>
		/// Cancels the resize while closing or changing the form style, and also when the form is
		/// minimized but rendering goes to a child control, or when the window is inactive. In
		/// paused mode the timer is started and stopped so that exactly one step is taken.
		/// </summary>
		protected override void EnvironmentResized(System.Object sender, CancelEventArgs e)
		{

			if (isClosing || isChangingFormStyle)
			{
				e.Cancel = true;
				return;
			}

			if (ourRenderTarget != mainForm && ((Form)mainForm).WindowState == FormWindowState.Minimized)
			{
				e.Cancel = true;
			}

			if (!isWindowActive)
			{
				e.Cancel = true;
			}

			if (!frameMoving)
			{
				singleStep = true;
				DXUtil.Timer(DirectXTimer.Start);
				DXUtil.Timer(DirectXTimer.Stop);
			}
		}

		public void HandleSampleException(SampleException e, ApplicationMessage Type)
		{
			MessageBox.Show("HandleException : " + e.Message);
		}

		#endregion Creation code


		#region Rendering code

		/// <summary>
		/// The overloads chain downward: this one requests a non-forced render, the bool overload
		/// additionally skips rendering while waking from sleep, and the two-argument one does the
		/// work.
		/// </summary>
		public void FullRender()
		{
			FullRender(false);
		}

		public void FullRender(bool forced)
		{
			if (systemWakeUpFromSleep)
			{
				return;
			}

			FullRender(forced, false);
		}

		/// <summary>
		/// Returns early while the render thread has not run its first loop, while rendering is
		/// blocked, after termination or without a device. Otherwise it advances time, applies
		/// deferred lighting, updates stats and draws, then applies any pending target selection
		/// and clears the change flags.
		/// </summary>
		public override void FullRender(bool forced, bool allWindows)
		{
			if (AbstractGraphicWindow.UsingRenderThread)
			{
				if (!AbstractGraphicWindow.graphicsInvironmentCreated)
				{
					return;
				}

				if (!AbstractGraphicWindow.FirstRenderLoopPerformed)
				{
					return;
				}
			}

			if (FullRenderBlocked)
			{
				return;
			}

			if (renderBlocked)
			{
				return;
			}

			if (terminated || device == null)
			{
				return;
			}

			forcedRendering = forced;

			// With the timer stopped, time is held at appTime minus the offset and elapsedTime
			// keeps its previous value.
			float time = appTime - appTimeOffSet;
			float elapsedTime = this.elapsedTime;

			if (!DXUtil.TimerStopped)
			{
				time = DXUtil.Timer(DirectXTimer.GetApplicationTime);
				elapsedTime = DXUtil.Timer(DirectXTimer.GetElapsedTime);

				// Zero elapsed time while free running means no time has passed since the last
				// frame, so the whole frame is skipped, including stats and the clearing of change
				// flags.
				if( (0.0f == elapsedTime) && frameMoving)
				{
					return;
				}

				appTime = time + appTimeOffSet;
				this.elapsedTime = elapsedTime;
			}

			ProcessDerferedLighting(false, -1);

			// Update the scene stats
			UpdateStats();

			// The all-windows request is consumed here and reset, so it covers exactly one frame.
			canRenderAllWindowsSave = canUpdateAllWindows || allWindows;
			canUpdateAllWindows = false;
			forcedRender = forced;

			// A non-forced call made while a render or a Present refresh is in progress does not
			// draw, but the selection update and DoPostFullRender below still run.
			if (forced || (!isRendering && !refreshing))
			{
				DoPriorFullRender();
				FrameMove();

				if (AbstractGraphicWindow.UsingRenderThread)
				{
					// In thread mode Render_Core runs on Render_Thread within about 10 ms, and
					// this call returns without waiting for it.
					renderInWait = true;
				}
				else
				{
					Render_Core();
				}
			}

			if (terminated)
			{
				return;
			}

			// Rendering moves CurrentPresentTarget from target to target, so it is set back to the
			// selection; a pending selection is applied only between frames, never in the middle
			// of one.
			CurrentPresentTarget = selectedPresentTarget;

			if (presentTargetToSelect != null)
			{
				SelectedPresentTarget = presentTargetToSelect;
				presentTargetToSelect = null;
			}

			forcedRendering = false;

			DoPostFullRender();
		}

		/// <summary>
		/// Polls every 10 ms and, when FullRender has queued a frame, renders it and invalidates
		/// the main form so that it repaints.
		/// </summary>
		private void Render_Thread()
		{
			while (true)
			{
				if (renderInWait)
				{
					renderInWait = false;
					Render_Core();
					((Control)mainForm).Invalidate();
				}

				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Starts a frame on every target, updates device sizes, chooses the biggest visible
		/// viewport, then draws the targets that need it with the selected target last.
		/// `isRendering` is true throughout, and FullRender uses it to skip overlapping non-forced
		/// renders.
		/// </summary>
		private void Render_Core()
		{
			isRendering = true;

			foreach (PresentTarget pt in presentTargets)
			{
				pt.game_FrameStart();
			}

			if (resetDeviceRequired || renderTargetSizeChanged)
			{
				// Reset changes is first fired by the selected present target if the flag resetDeviceRequired is set.
				// It's possible that render targets other the selected one may have its render target size changed and 
				// the render size changes is fired at later time after the selected present target turns back as active
				// without the fired render target size changes, the size of the other present target device is not updated.
				// When this happens, resized render target size does not regain correct render size.

				PresentTarget presentTargetSave = SelectedPresentTarget;
				// The default target is selected while every device is resized and the saved
				// selection is restored afterwards; a failure closes the application and leaves
				// the default selected.
				SelectedPresentTarget = defaultPresentTarget;

				foreach (PresentTarget pt in presentTargets)
				{
					try
					{
						pt.UpdateDeviceSize(resetDeviceRequired);
					}
					catch (Exception e)
					{
						CloseApplication(e.Message + "\r" + e.ToString(), false);
						return;
					}
				}

				SelectedPresentTarget = presentTargetSave;
			}
			else
			{
				foreach (PresentTarget pt in presentTargets)
				{
					if (pt.changeFlags.sizeChanged)
					{
						try
						{
							pt.UpdateDeviceSize(false);
						}
						catch (Exception e)
						{
							CloseApplication(e.Message, false);
							return;
						}
					}
				}
			}

			resetDeviceRequired = false;
			renderTargetSizeChanged = false;

			PresentTarget biggestPresentTarget = selectedPresentTarget;
			// Starting from int.MinValue ensures the first active, visible target always becomes
			// the first candidate.
			float biggestArea = int.MinValue;

			foreach (PresentTarget pt in presentTargets)
			{
				if (pt.active && !pt.Hidden)
				{
					float area = pt.renderTarget.Width * pt.renderTarget.Height;
					if (area > biggestArea)
					{
						biggestArea = area;
						biggestPresentTarget = pt;
					}
				}
			}

			if (biggestPresentTarget != selectedPresentTarget)
			{
				float selectedArea = selectedPresentTarget.renderTarget.Width * selectedPresentTarget.renderTarget.Height;
				// The selected target keeps the biggest role unless another is at least 1% larger:
				// with the selected target at 800x600 = 480000 and another at 482000, 482000 <
				// 484800, so the selected target stays the biggest.
				if (biggestArea < selectedArea * 1.01)
				{
					biggestPresentTarget = selectedPresentTarget;
				}
			}

			this.biggestPresentTarget = biggestPresentTarget;

			ArrayList renderTargetsToRender = new ArrayList();

			foreach (PresentTarget pt in presentTargets)
			{
				// A target other than the selected one is drawn only when all windows are
				// requested, when its view changed, or when it is the biggest and the HUD is shown
				// there; it must also be active and not hidden.
				if(canRenderAllWindowsSave || pt.changeFlags.viewChanged || (ShowHUDInbiggestViewport && (pt == biggestPresentTarget)))
				{
					if (pt != selectedPresentTarget)
					{
						if (pt.active && !pt.Hidden)
						{
							renderTargetsToRender.Add(pt);
						}
					}
				}
			}

			// The selected target is always appended, and therefore drawn last, with no check of
			// its active or hidden state.
			renderTargetsToRender.Add(selectedPresentTarget);

			for (int i = 0; i < renderTargetsToRender.Count; i++)
			{
				if (terminated)
				{
					break;
				}

				renderingFirstRenderTarget = (i == 0);
				PresentTarget pt = (PresentTarget)renderTargetsToRender[i];

				if (!pt.sceneRenderingBlocked)
				{
					Render(pt, forcedRender);
					// Render has just made pt the current target, so this clears the refresh block
					// for pt itself.
					CurrentPresentTarget.sceneRefreshingBlocked = false;
				}
			}

			isRendering = false;
		}

		/// <summary>
		/// Lighting for one target, in priority order: the headlight follows the eye, a light
		/// camera steers light 0, or the target's view-space directions are turned into world
		/// directions. Directions changed by the last mode are put back after drawing, so the other
		/// targets see the world directions.
		/// </summary>
		private void Render(PresentTarget pt, bool forced)
		{
			this.CurrentPresentTarget = pt;

			Character vCharacter = lightcamera;

			ReferenceVector3 directionalLight0Save = null;
			ReferenceVector3 directionalLight1Save = null;
			ReferenceVector3 directionalLight2Save = null;

			if (headLightOn)
			{
				Vector3 vDir;
				// The headlight points from the eye to the look-at point, and lights 1 and 2 are
				// switched off for this target.
				vDir = pt.vEyeLookAtPt - pt.vEyePt;
				vDir.Normalize();
				lights[0].Direction = vDir;
				lights[0].Enabledk = true;
				lights[0].Apply(false);

				lights[1].Enabledk = false;
				lights[1].Apply(false);
				lights[2].Enabledk = false;
				lights[2].Apply(false);
			}
			else
			{
				if (vCharacter != null)
				{
					Vector3 vCamDir;
					Matrix vCamDirM;

					// Translation is zeroed so only rotation acts; an identity camera matrix maps
					// (0,0,-1) to a light direction of (0,0,-1).
					vCamDirM = vCharacter.ObjectMatrix;
					vCamDirM.M41 = 0;
					vCamDirM.M42 = 0;
					vCamDirM.M43 = 0;
					vCamDir = Vector3.TransformNormal(new Vector3(0, 0, -1), vCamDirM);
					vCamDir.Normalize();

					lights[0].Direction = vCamDir;
				}
				else if (pt.lightsViewportAttachingInfo != null)
				{
					// The reference directions are in view space, so the inverse view matrix turns
					// them into world space and the lights turn with this viewport's camera.
					Vector3 vLightDir0 = Vector3.TransformNormal(pt.lightsViewportAttachingInfo.refDir0, Matrix.Invert(pt.matView));
					Vector3 vLightDir1 = Vector3.TransformNormal(pt.lightsViewportAttachingInfo.refDir1, Matrix.Invert(pt.matView));
					Vector3 vLightDir2 = Vector3.TransformNormal(pt.lightsViewportAttachingInfo.refDir2, Matrix.Invert(pt.matView));

					vLightDir0.Normalize();
					vLightDir1.Normalize();
					vLightDir2.Normalize();

					directionalLight0Save = new ReferenceVector3(lights[0].Direction);
					directionalLight1Save = new ReferenceVector3(lights[1].Direction);
					directionalLight2Save = new ReferenceVector3(lights[2].Direction);

					lights[0].Direction = vLightDir0;
					lights[1].Direction = vLightDir1;
					lights[2].Direction = vLightDir2;
				}

				// Outside headlight mode lights 0 to 2 are enabled for every target, whatever the
				// snapshot or the saved settings say.
				lights[0].Enabledk = true;
				lights[0].Apply(false);
				lights[1].Enabledk = true;
				lights[1].Apply(false);
				lights[2].Enabledk = true;
				lights[2].Apply(false);
			}
			FullRenderDetail(forced);

			if (directionalLight0Save != null)
			{
				lights[0].Direction = directionalLight0Save.v;
				lights[0].Enabledk = true;
				lights[0].Apply(false);
			}

			if (directionalLight1Save != null)
			{
				lights[1].Direction = directionalLight1Save.v;
				lights[1].Enabledk = true;
				lights[1].Apply(false);
			}

			if (directionalLight2Save != null)
			{
				lights[2].Direction = directionalLight2Save.v;
				lights[2].Enabledk = true;
				lights[2].Apply(false);
			}

			// Records the back buffer size this frame was drawn at.
			pt.backBufferWidthAtLastRendering = pt.backBufferWidth;
			pt.backBufferHeightAtLastRendering = pt.backBufferHeight;

		}

		/// <summary>
		/// Draws only when the current device is not resetting and the window is both active and
		/// ready. Any exception closes the application unless it has already terminated.
		/// </summary>
		protected override void FullRenderDetail(bool forced)
		{
			if (!CurrentPresentTarget.deviceResetting)
			{
				if (active)
				{
					if (ready)
					{
						try
						{
							if (Form.ActiveForm != mainForm)
							{
								if (canDoRendering) // when window is not on top but not minimized, stall rendering to let slider controls operate
								{ 
									Thread.Sleep(100);
								}
							}

							if (active)
							{
								Render3DEnvironment();
							}
						}
						catch (Exception ex)
						{
							if (!terminated)
							{
								if (Debuging)
									MessageBox.Show(ex.ToString());
								CloseApplication(ex.ToString(), errorFormSuppressed);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Optionally captures a sphere map and refreshes the environment texture, then prepares AO
		/// data and effect values, draws and presents. A lost or removed device, reported or
		/// thrown, only raises `systemWakeUpFromSleep2` and does not end the application.
		/// </summary>
		private void Render3DEnvironment()
		{
			if (Character.TestingEnvMap)
			{
				CreateSphereMapFromCurrentScene();

				Character.EnvMapUnit usedEnvMapUnit = Character.selectedEnvMapUnit;
				if (usedEnvMapUnit == null)
				{
					usedEnvMapUnit = Character.defaultEnvMapUnit;
				}

				if (usedEnvMapUnit != null)
				{
					if(Character.CanCreateMatcapObjects)
					{
						// The environment map is redrawn every frame while cube maps are allowed
						// and not frozen; when frozen, each target draws it once, and its own
						// frozen flag then blocks further redraws.
						if ((CanRenderCubeMapTextures && !EnvMapFrozen) || (EnvMapFrozen && !CurrentPresentTarget.envMapFrozen))
						{
							if (usedEnvMapUnit != null)
							{
								// Kept because RenderEnvironmentTexture overwrites matView and
								// matProj; the frozen target stores these pre-capture matrices.
								Matrix matViewBeforeEnvMap = matView;
								Matrix matProjBeforeEnvMap = matProj;

								if (!usedEnvMapUnit.isSphereMat)
								{
									Character.RenderingEnvMap = true;
									RenderEnvironmentTexture();
									Character.RenderingEnvMap = false;
								}
								
								if (EnvMapFrozen && !CurrentPresentTarget.envMapFrozen)
								{
									CurrentPresentTarget.envMapFrozen = true;
									CurrentPresentTarget.envMapFrozenMatViewProj = matViewBeforeEnvMap * matProjBeforeEnvMap;
									CurrentPresentTarget.envMapFrozenMatView = matViewBeforeEnvMap;
								}
							}
						}
					}
				}
			}


			CreateViewportAOData(CurrentPresentTarget);

			Character.UpdateEffectValues_Standard(this, false, false);
			if (CurrentPresentTarget.aoEnabledBase)
			{
				Character.UpdateEffectValues_Standard(this, true, false);
			}

			Render();

			try
			{
				Result result = device.Present();
				if(result == SlimDX.Direct3D9.ResultCode.DeviceLost || result == SlimDX.Direct3D9.ResultCode.DeviceRemoved)
				{
					systemWakeUpFromSleep2 = true;
				}
			}
			catch // when the system goes to sleep, Present raises a device removed exception
			{
				systemWakeUpFromSleep2 = true;
			}
		}

		public virtual void SetViewTransforemBeforeRender()
		{ }

		/// <summary>
		/// Uses the cube texture stored for the current device, or else its sphere texture. Each of
		/// the six faces is drawn at 90 degrees with aspect 1 from the camera's rotation alone, so
		/// the map is centred on the viewer; only the sky box is drawn into the faces. matView and
		/// matProj are left holding the last face's matrices.
		/// </summary>
		private void RenderEnvironmentTexture()
		{
			RenderToEnvironmentMap rtem = (RenderToEnvironmentMap)Character.renderToEnvironmentMapTable[CurrentPresentTarget.device];
			if (rtem != null)
			{
				SetViewTransforemBeforeRender();

				// A 90-degree field of view with aspect 1 makes the six faces cover every
				// direction exactly once.
				Matrix perspectiveM = Matrix.PerspectiveFovLH((float)Math.PI / 2, 1, 0.1f, 100);

				Matrix viewTransform = matView;
				viewTransform.M41 = 0f;
				viewTransform.M42 = 0f;
				viewTransform.M43 = 0f;                               

				CubeTexture rta = (CubeTexture)Character.cubeTextureTable[CurrentPresentTarget.device];
				Texture sta = (Texture)Character.sphereTextureTable[CurrentPresentTarget.device];

				if (rta != null)
				{
					rtem.BeginCube(rta);
				}
				else
				{
					rtem.BeginSphere(sta);
				}

				for (int face = 0; face < 6; face++)
				{
					rtem.Face((CubeMapFace)face, Filter.None);
					Matrix totalM = Matrix.Multiply(viewTransform, GraphicsUtility.GetCubeMapViewMatrix((CubeMapFace)face));

					matView = totalM;
					matProj = perspectiveM;
					device.SetTransform(TransformState.View, totalM);
					device.SetTransform(TransformState.Projection, perspectiveM);

					device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, sceneWindowBackColor, 1, 0);

					if (Character.envSkyBox != null)
					{
						Character.envSkyBox.character.Render();
					}
				}

				rtem.End(Filter.None);
			}
		}

		/// <summary>
		/// Runs only for the selected target and once per request. It first builds the cube maps,
		/// then draws the full scene into the six faces of a sphere map seen from the world origin
		/// along the world axes, and saves the result as a bitmap. Errors are shown only in debug
		/// builds; the resources are disposed and the env-map flag cleared either way.
		/// </summary>
		private void CreateSphereMapFromCurrentScene()
		{
			PresentTarget basePresentTarget = CurrentPresentTarget;
			if (basePresentTarget != selectedPresentTarget)
			{
				return;
			}

			if (createSphereMapReqired)
			{
				createSphereMapReqired = false;
				Character.RenderingEnvMap = true;

				CreateCubeMapsFromCurrentScene();

				RenderToEnvironmentMap rtem = null;
				Texture sta = null;
				Bitmap newImage = null;
				Bitmap tranposeImage = null;

				try
				{
					int cubeMapResolution = CubeMapResolution;
					rtem = new RenderToEnvironmentMap(basePresentTarget.device, cubeMapResolution, 1, basePresentTarget.BackBufferFormat, Format.D16);

					try
					{
						// When a render-target texture cannot be created, a plain texture with
						// Usage.None is tried instead.
						sta = new Texture(basePresentTarget.device, cubeMapResolution, cubeMapResolution, 1, Usage.RenderTarget, basePresentTarget.BackBufferFormat, Pool.Managed);
					}
					catch
					{
						sta = new Texture(basePresentTarget.device, cubeMapResolution, cubeMapResolution, 1, Usage.None, basePresentTarget.BackBufferFormat, Pool.Managed);
					}

					Matrix perspectiveM = Matrix.PerspectiveFovLH((float)Math.PI / 2, 1, createSphereMapNearPlane, this.createSphereMapFarPlane);

					Matrix viewTransform = Matrix.Identity;
					viewTransform.M41 = 0f;
					viewTransform.M42 = 0f;
					viewTransform.M43 = 0f;

					rtem.BeginSphere(sta);

					for (int face = 0; face < 6; face++)
					{
						rtem.Face((CubeMapFace)face, Filter.Box);
						Matrix totalM = Matrix.Multiply(viewTransform, GraphicsUtility.GetCubeMapViewMatrix((CubeMapFace)face));

						basePresentTarget.matView = totalM;
						basePresentTarget.matProj = perspectiveM;
						basePresentTarget.device.SetTransform(TransformState.View, totalM);
						basePresentTarget.device.SetTransform(TransformState.Projection, perspectiveM);

						Render();
					}

					rtem.End(Filter.Box);

					newImage = My3DUtil.GetBitmapFromTexture(sta);

					// The name is the requested path plus a suffix: "scenes/room" is saved as
					// "scenes/room_Sphere.bmp", and that name is recorded below only when the save
					// succeeds.
					newImage.Save(createSphereMapPath + "_Sphere.bmp", ImageFormat.Bmp);

					sphereMapFileCreated = createSphereMapPath + "_Sphere.bmp";
				}
				catch(Exception e)
				{
					if (AbstractGraphicWindow.DebugingStatic)
					{
						System.Windows.Forms.MessageBox.Show(e.ToString());
					}
				}

				if (rtem != null)
				{
					rtem.Dispose();
				}

				if (sta != null)
				{
					sta.Dispose();
				}

				if (newImage != null)
				{
					newImage.Dispose();
				}

				if (tranposeImage != null)
				{
					tranposeImage.Dispose();
				}

				Character.RenderingEnvMap = false;
			}
		}



		protected virtual void CreateCubeMapsFromCurrentScene_New()
		{
		}


		private void CreateCubeMapsFromCurrentScene()
		{
			CreateCubeMapsFromCurrentScene_New();
		}



		#endregion rendering code


		#region newCode
		/// <summary>
		/// Cleans up and shuts down the app
		/// </summary>
		public void CloseApplication(string message, bool suppresseErrorForm)
		{
			// Only the first call acts. Setting `terminated` stops FullRender, the Render_Core
			// loop and Refresh3DEvironmentCore; this method shows the error dialog unless it is
			// suppressed, but does not exit the process itself.
			if (!terminated)
			{
				terminated = true;

				if (Debuging)
				{
					MessageBox.Show(message);
				}

				if (!suppresseErrorForm)
				{
					ErrorShutDownForm errorForm = new ErrorShutDownForm(message, ProdName, Version, message);
					errorForm.ShowDialog();
				}
			}
		}

		protected virtual void DoPriorFullRender()
		{
		}
		#endregion newCode

		/// <summary>
		/// Runs at the end of every FullRender that passed its guards, so a view change drives
		/// rendering for a single frame only.
		/// </summary>
		protected virtual void DoPostFullRender()
		{
			foreach (PresentTarget pt in presentTargets)
			{
				pt.changeFlags.Clear();
			}

			baseChangeFlags.Clear();
		}

		/// <summary>
		/// Drops both in-progress flags so that the next non-forced FullRender is not skipped.
		/// </summary>
		protected void ClearRenderingBlocking()
		{
			isRendering = false;
			refreshing = false;
		}

		/// <summary>
		/// Presents each active, visible, unblocked target's last back buffer again without
		/// redrawing; errors are ignored, and `refreshing` keeps non-forced FullRender calls out
		/// meanwhile.
		/// </summary>
		public override void Refresh3DEvironment()
		{
			if (renderBlocked)
			{
				return;
			}

			Refresh3DEvironmentCore();
		}

		public void Refresh3DEvironmentCore()
		{
			if (terminated)
			{
				return;
			}

			if (render3DEnvironmentDisabled)
			{
				return;
			}

			if (device != null)
			{
				refreshing = true;
				try
				{
					foreach (PresentTarget pt in presentTargets)
					{
						if (pt.active && !pt.Hidden && !pt.sceneRefreshingBlocked)
						{
							pt.device.Present();
						}
					}
				}
				catch
				{
				}
				refreshing = false;
			}
		}

		public virtual void ToggleFullscreen()
		{
		}

		public virtual void OnFrontOperationClosed()
		{
		}
		public virtual void OnFrontOperationActivated()
		{
		}
		public virtual void OnFrontOperationVisibleChanged()
		{
		}


		#region Private member functions

		private void UpdateStats()
		{
			// Counts frames and recomputes the rate once more than a second has passed, e.g. 61
			// frames over 1.02 s gives about 59.80 fps. The unused timing parts are empty, so the
			// text reads like "59.80 fps (800x600), ".
			float time = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

			// Keep track of the frame count
			++frames;

			// Update the scene stats once per second
			if (time - lastTime > 1.0f)
			{
				framePerSecond = frames / (time - lastTime);
				lastTime = time;
				frames = 0;

				string durationPreproccesFormated = string.Empty;
				string durationRenderFormated = string.Empty;
				string durationEnvronmentFromated = string.Empty;

				frameStats = String.Format("{0} fps ({1}x{2}), {3}{4}{5}",
										   framePerSecond.ToString("f2"),
										   device.Viewport.Width, device.Viewport.Height,
										   durationPreproccesFormated, durationRenderFormated, durationEnvronmentFromated);

			}
		}

		/// <summary>
		/// The client size and location are stored only while the form is not maximized, for
		/// restoring after mode switches; while the main window is not showing, `active` follows
		/// whether the form is visible and not minimized.
		/// </summary>
		protected override void OnResize(object sender, EventArgs e)
		{
			Control control = (Control)sender;

			if (isHandlingSizeChanges)
			{
				isMaximized = ((Form)mainForm).WindowState == FormWindowState.Maximized;
				if (!isMaximized)
				{
					storedSize = control.ClientSize;
					storedLocation = control.Location;
				}
			}

			if (!isMainWindowShowing)
			{
				active = ((Form)mainForm).WindowState != FormWindowState.Minimized && ((Control)mainForm).Visible;
			}
		}

		/// <summary>
		/// Determines if the application can use this adapter
		/// </summary>		
		protected virtual bool ConfirmDevice(SlimDX.Direct3D9.Caps caps, global::VertexProcessingType vertexProcessingType,
											  SlimDX.Direct3D9.Format adapterFormat, SlimDX.Direct3D9.Format backBufferFormat)
		{
			// Accepts every adapter, format and vertex-processing type.
			return true;
		}

		protected virtual void OneTimeSceneInitialization()
		{
		}



		/// <summary>
		/// Initialize the app's device-dependent objects.
		/// </summary>
		/// <remarks>
		/// Initialize objects like Textures, Fonts, VertexBuffers, and so on.  These objects are
		/// bound to a particular device.
		/// </remarks>
		protected virtual void InitializeDeviceObjects()
		{
		}


		/// <summary>
		/// After Device created, This function is called to perform custom tasks.
		/// This is overridden for custom apps
		/// </summary>
		public virtual void AfterGraphicsInvironmentCreated()
		{
		}


		protected virtual void CreateExtraRenderWindows(int deviceOrdinal, DeviceType deviceType, CreateFlags createFlags,
														  PresentParameters presentParameters)
		{
		} // Create Additional windows


		/// <summary>
		/// Re-applies every light to the restored device and snapshots the current aspect ratio.
		/// </summary>
		protected override void RestoreDeviceObjects(PresentTarget presentTarget)
		{
			foreach (LightObject light in lights)
			{
				light.Apply(false);
			}

			fAspectStatic = fAspect;
		}

		/// <summary>
		/// Called when the device-dependent resources are not longer needed
		/// </summary>
		protected override void InvalidateDeviceObjects(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Overrideable funtion for deleting device-dependent objects
		/// </summary>
		protected override void DeleteDeviceObjects(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Called once per frame, the call is the entry point for animating
		///     the scene.
		/// </summary>
		protected virtual void FrameMove()
		{
		}

		public void GetEffectElements(out Vector3 vEyePt, out Vector3 mainLightDir)
		{
			// The light direction returned is the stored firstLightDir, not the live direction of
			// light 0, which the headlight or a camera may have changed.
			vEyePt = this.vEyePt;
			mainLightDir = firstLightDir;
		}

		#region Render

		/// <summary>
		/// Clears only depth, so overlays drawn next, such as the light manager's circle, appear on
		/// top of the scene.
		/// </summary>
		public override void ClearZBuffer()
		{
			if (!zBufferClearDisabled)
			{
				device.Clear(ClearFlags.ZBuffer, sceneWindowBackColor, 1, 0);
			}
		}

		/// <summary>
		/// The base version clears to a fixed colour and pushes effect values inside an empty
		/// scene; overrides draw the real content. A lost device reported by EndScene is flagged on
		/// the current target.
		/// </summary>
		protected virtual void Render()
		{
			device.Clear(ClearFlags.Target , Color.DeepSkyBlue, 1, 0);
			device.BeginScene();

			Character.UpdateEffectValues(this);

			if (device.EndScene() == SlimDX.Direct3D9.ResultCode.DeviceLost)
			{
				CurrentPresentTarget.SetDeviceLostFlag();
			}
		}

		/// <summary>
		/// The base blocks full renders only while 3D rendering is disabled.
		/// </summary>
		protected virtual bool FullRenderBlocked
		{
			get
			{
				if (render3DEnvironmentDisabled)
				{
					return true;
				}

				return false;
			}
		}
		public virtual bool unselectedObjectRenderBlocked
		{
			get
			{
				return false;
			}
		}

		public virtual bool selectedObjectRenderBlocked
		{
			get
			{
				return false;
			}
		}

		protected virtual void RenderFloorAndGrid()
		{

		}

		protected void RenderObjectsInOrder(ArrayList charactersToRender)
		{
			RenderObjectsInOrder(charactersToRender, true, true);
		}

		/// <summary>
		/// Collects only curve and camera characters and draws them in two passes, sorted relative
		/// to the eye with the last sort argument false for the solid pass and true for the
		/// transparent one. Curves are drawn only in the solid pass and count 1 each, while cameras
		/// count 0.5 per pass. When unselected rendering is blocked only the selected character is
		/// drawn; when selected rendering is blocked it is skipped.
		/// </summary>
		protected void RenderObjectsInOrder(ArrayList charactersToRender, bool solid, bool transparent)
		{
			Vector3 invE = vEyeLookAtPt - vEyePt;
			bool showHiddenPortionOfUnselectedObject = UnselectedObjectCanNotBeRenderInTransparent;

			if (solid)
			{
				ArrayList ulc = new ArrayList();
				foreach (Character c in charactersToRender)
				{
					if (c is CurveCharacter || c is CameraCharacter)
					{
						ulc.Add(c);
					}
				}

				invE.Normalize();
				if (ulc.Count > 1)
				{
					ulc.Sort(new Character.PositionSortClass(vEyePt, invE, false));
				}

				foreach (Character c in ulc)
				{ 
					if (c is CurveCharacter)
					{
						c.Render();
						NumberOfRenderedObjects_Progress++;
					}
					else if ( (!unselectedObjectRenderBlocked || c == SelectedCharacter))
					{
						if ((!selectedObjectRenderBlocked || c != SelectedCharacter))
						{
							if (c.isDesignVisible)
							{
								c.renderSolidMaterials = true;
								// The second argument is true for characters selected for
								// animation design, or for all characters when unselected objects
								// cannot be drawn transparent.
								c.Render((c.isSelectedForAnimationDesign | showHiddenPortionOfUnselectedObject));
								NumberOfRenderedObjects_Progress += 0.5f;
							}
						}
					}
				}
			}

			if (transparent)
			{
				ArrayList ulc2 = new ArrayList();
				foreach (Character c in charactersToRender)
				{
					if (c is CurveCharacter || c is CameraCharacter)
					{
						ulc2.Add(c);
					}
				}

				if (ulc2.Count > 1)
				{
					ulc2.Sort(new Character.PositionSortClass(vEyePt, invE, true));
				}

				foreach (Character c in ulc2)
				{
					if (!(c is CurveCharacter))
					{
						if ((!unselectedObjectRenderBlocked || c == SelectedCharacter))
						{
							if ((!selectedObjectRenderBlocked || c != SelectedCharacter))
							{
								if (c.isDesignVisible)
								{
									c.renderSolidMaterials = false;
									c.Render((c.isSelectedForAnimationDesign | showHiddenPortionOfUnselectedObject));
									NumberOfRenderedObjects_Progress += 0.5f;
								}
							}
						}
					}
				}
			}
		}

		protected void RenderObjectsInOrder()
		{
			RenderObjectsInOrder(true, true);
		}

		/// <summary>
		/// Returns at once when `transparent` is true, so the parameterless overload draws nothing;
		/// a solid-only call draws the visible curve characters.
		/// </summary>
		protected void RenderObjectsInOrder(bool solid, bool transparent)
		{
			if (transparent)
			{
				return;
			}

			if (containedCharacters.Count > 0)
			{
				foreach (Character c in containedCharacters)
				{
					if (c.isDesignVisible)
					{
						if (c is CurveCharacter)
						{
							c.Render();
							NumberOfRenderedObjects_Progress++;
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Failures while setting the static character data are ignored, so device creation
		/// continues.
		/// </summary>
		private void SetStaticDeviceObjects(Device deviceIn)
		{
			try
			{
				Character.SetStaticProperties(deviceIn);
			}
			catch
			{ }
		}
		#endregion // Rendering control

		/// <summary>
		/// Clears `active` and `ready` before disposing the devices, the characters, the texture
		/// containers and the sound manager.
		/// </summary>
		public virtual void Dispose()
		{
			active = false;
			ready = false;

			foreach (PresentTarget pt in presentTargets)
			{
				if (pt.device != null)
				{
					pt.device.Dispose();
				}
			}

			foreach (Character c in containedCharacters)
			{
				if (c != null)
				{
					c.Dispose(false);
				}
			}

			foreach (Character c in textureContainers)
			{
				if (c != null)
				{
					c.Dispose(false);
				}
			}

			if(soundManager != null)
			{
				soundManager.Dispose();
			}
		}

		#region Event Handlers

		private void RenderTimer_Tick( object sender, EventArgs e)
		{
			Refresh3DEvironment();
		}

		public void ActivateRenderTimer()
		{
		}

		public void StopRenderTimer()
		{
			if(timer != null)
			{
				timer.Stop();
				timer = null;
			}
		}

		/// <summary>
		/// Calls the registered mode-change listener, if any.
		/// </summary>
		protected void OnModeChanged()
		{
			if (modeChangCallBack != null)
			{
				modeChangCallBack();
			}
		}

		/// <summary>
		/// The flags are set first so that render paths return at once, and the settings are saved
		/// before Dispose because saving reads the lights and the floor.
		/// </summary>
		protected virtual void OnClosing(object sender, CancelEventArgs e)
		{
			isClosing = true;
			terminated = true;

			SaveCustomSettings();
			Dispose();
		}

		private void mainForm_SizeChanged(object sender, EventArgs e)
		{
			UpdateView();
		}
		#endregion

		#region Appearance

		/// <summary>
		/// Writes every value as a string, colours as their ARGB integer (white is "-1"). Light 0's
		/// direction comes from the saved value when the headlight or a camera controls it. Any
		/// failure abandons the remaining writes; "Initialized" is written last, so a key that
		/// never completed a full save lacks it and is ignored on load.
		/// </summary>
		protected virtual void SaveCustomSettings()
		{
			if (registryPath != null)
			{
				RegistryKey userPreferences = null;
				try
				{
					userPreferences = Registry.CurrentUser.CreateSubKey(registryPath);

					userPreferences.SetValue("VolumeScale", VolumeScale.ToString());

					userPreferences.SetValue("SceneColor", sceneWindowBackColor1.ToArgb().ToString());
					userPreferences.SetValue("SceneColor2", sceneWindowBackColor2.ToArgb().ToString());
					userPreferences.SetValue("GlobalAmbientColor", GlobalAmbientColor.ToArgb().ToString());
					userPreferences.SetValue("HeadLightOn", HeadLightOn ? "True" : "False");

					userPreferences.SetValue("FirstLightEnabled", (lights[0].Enabledk ? "True" : "False"));
					userPreferences.SetValue("FirstLightColor", lights[0].Diffuse.ToArgb().ToString());
					userPreferences.SetValue("FirstLightColorAmbient", lights[0].Ambient.ToArgb().ToString());
					userPreferences.SetValue("FirstLightColorSpecular", lights[0].Specular.ToArgb().ToString());

					userPreferences.SetValue("SecondLightEnabled", (lights[1].Enabledk ? "True" : "False"));
					userPreferences.SetValue("SecondLightColor", lights[1].Diffuse.ToArgb().ToString());
					userPreferences.SetValue("SecondLightColorAmbient", lights[1].Ambient.ToArgb().ToString());
					userPreferences.SetValue("SecondLightColorSpecular", lights[1].Specular.ToArgb().ToString());

					userPreferences.SetValue("ThirdLightEnabled", (lights[2].Enabledk ? "True" : "False"));
					userPreferences.SetValue("ThirdLightColor", lights[2].Diffuse.ToArgb().ToString());
					userPreferences.SetValue("ThirdLightColorAmbient", lights[2].Ambient.ToArgb().ToString());
					userPreferences.SetValue("ThirdLightColorSpecular", lights[2].Specular.ToArgb().ToString());

					if (headLightOn || lightcamera != null)
					{
						userPreferences.SetValue("FirstLightDirX", firstLightDirSave.X.ToString());
						userPreferences.SetValue("FirstLightDirY", firstLightDirSave.Y.ToString());
						userPreferences.SetValue("FirstLightDirZ", firstLightDirSave.Z.ToString());
					}
					else
					{
						userPreferences.SetValue("FirstLightDirX", lights[0].Direction.X.ToString());
						userPreferences.SetValue("FirstLightDirY", lights[0].Direction.Y.ToString());
						userPreferences.SetValue("FirstLightDirZ", lights[0].Direction.Z.ToString());
					}

					userPreferences.SetValue("SecondLightDirX", lights[1].Direction.X.ToString());
					userPreferences.SetValue("SecondLightDirY", lights[1].Direction.Y.ToString());
					userPreferences.SetValue("SecondLightDirZ", lights[1].Direction.Z.ToString());

					userPreferences.SetValue("ThirdLightDirX", lights[2].Direction.X.ToString());
					userPreferences.SetValue("ThirdLightDirY", lights[2].Direction.Y.ToString());
					userPreferences.SetValue("ThirdLightDirZ", lights[2].Direction.Z.ToString());

					userPreferences.SetValue("FloorVisible", floor.Visible.ToString());
					userPreferences.SetValue("FloorTxCharacterID", floor.textureCharacterID.ToString());
					userPreferences.SetValue("FloorTxMeshID", floor.textureMeshID.ToString());
					userPreferences.SetValue("FloorTxHasAlpha", floor.textureHasAlpha.ToString());
					userPreferences.SetValue("FloorAlpha", floor.alphaValue.ToString());
					userPreferences.SetValue("FloorNormallMaping", floor.isNormalMap.ToString());
					userPreferences.SetValue("FloorTile", floor.tile.ToString());

					userPreferences.SetValue("Initialized", "True");
				}
				catch { }

				if (userPreferences != null)
				{
					userPreferences.Close();
				}
			}
		}

		/// <summary>
		/// Resets the environment lighting, then loads the settings only when a path exists and the
		/// product name has not changed. A missing key, a missing value or a parse error (including
		/// a null key from OpenSubKey) resets the lighting and turns the headlight setting off;
		/// values already assigned before the failure stay.
		/// </summary>
		public virtual void RetrieveCustomSettings()
		{
			SetEnvironmentLighting(true);

			if (registryPath != null && !AbstractGraphicWindow.ProdNameChagned)
			{
				RegistryKey userPreferences = null;
				try
				{
					userPreferences = Registry.CurrentUser.OpenSubKey(registryPath);

					if (0 == String.Compare("True", (string)userPreferences.GetValue("Initialized"), true))
					{
						float f = float.Parse((string)userPreferences.GetValue("VolumeScale"));

						// Only scales strictly between 0.00099 and 1000.01 are taken: 0.5 replaces
						// the current VolumeScale, while 0 leaves it unchanged.
						if ((f > 0.00099f) && (f < 1000.01f))
						{
							VolumeScale = f;
						}

						// Colours are rebuilt from the stored integer with alpha forced to 255;
						// the second scene colour defaults to the first when its value is missing
						// or invalid.
						sceneWindowBackColor2 = sceneWindowBackColor1 = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("SceneColor"))));

						try
						{
							sceneWindowBackColor2 = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("SceneColor2"))));
						}
						catch
						{ }

						GlobalAmbientColor = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("GlobalAmbientColor"))));

						// Each light is enabled on load; the stored enabled flags are not read
						// back.
						firstLightEnabled = true;
						firstLightColor = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("FirstLightColor"))));
						firstLightColorAmbient = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("FirstLightColorAmbient"))));
						firstLightColorSpecular = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("FirstLightColorSpecular"))));

						secondLightEnabled = true;
						secondLightColor = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("SecondLightColor"))));
						secondLightColorAmbient = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("SecondLightColorAmbient"))));
						secondLightColorSpecular = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("SecondLightColorSpecular"))));

						thirdLightEnabled = true;
						thirdLightColor = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("ThirdLightColor"))));
						thirdLightColorAmbient = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("ThirdLightColorAmbient"))));
						thirdLightColorSpecular = Color.FromArgb(255, Color.FromArgb(int.Parse((string)userPreferences.GetValue("ThirdLightColorSpecular"))));

						firstLightDir = new Vector3(float.Parse((string)userPreferences.GetValue("FirstLightDirX")),
													 float.Parse((string)userPreferences.GetValue("FirstLightDirY")),
													 float.Parse((string)userPreferences.GetValue("FirstLightDirZ")));

						secondLightDir = new Vector3(float.Parse((string)userPreferences.GetValue("SecondLightDirX")),
													 float.Parse((string)userPreferences.GetValue("SecondLightDirY")),
													 float.Parse((string)userPreferences.GetValue("SecondLightDirZ")));

						thirdLightDir = new Vector3(float.Parse((string)userPreferences.GetValue("ThirdLightDirX")),
													 float.Parse((string)userPreferences.GetValue("ThirdLightDirY")),
													 float.Parse((string)userPreferences.GetValue("ThirdLightDirZ")));

						if ((string)userPreferences.GetValue("HeadLightOn") == "True")
						{
							headLightOnFromCustomSetting = true;
							// With the headlight on, the loaded direction is also the saved one,
							// so turning the headlight off later restores it.
							firstLightDirSave = firstLightDir;
						}
						else
						{
							headLightOnFromCustomSetting = false;
						}

						ShowFloor = (0 == String.Compare((string)userPreferences.GetValue("FloorVisible"), "true", true));
						floor.textureCharacterID = Int32.Parse((string)userPreferences.GetValue("FloorTxCharacterID"));
						floor.textureMeshID = Int32.Parse((string)userPreferences.GetValue("FloorTxMeshID"));
						floor.textureHasAlpha = (0 == String.Compare((string)userPreferences.GetValue("FloorTxHasAlpha"), "true", true));
						floor.alphaValue = Int32.Parse((string)userPreferences.GetValue("FloorAlpha"));
						floor.isNormalMap = (0 == String.Compare((string)userPreferences.GetValue("FloorNormallMaping"), "true", true));
						floor.tile = Int32.Parse((string)userPreferences.GetValue("FloorTile"));
					}
				}
				catch
				{
					ResetLightingData();
					headLightOnFromCustomSetting = false;
				}

				if (userPreferences != null)
				{
					userPreferences.Close();
				}
			}
		}
		#endregion

		public virtual void OnFrontOperationFormTimerClick()
		{
		}


		#region LightManagerClass
		/// <summary>
		/// Overlay that edits light directions with the mouse: a cyan circle around the look-at
		/// point with one arrow per enabled light on its edge. Hovering draws an arrow in
		/// wireframe, left-dragging moves it over the sphere, and right-clicking resets it to the
		/// stored direction.
		/// </summary>
		public class LightManager
		{
			private SlimDX.Direct3D9.Line line
			{
				get
				{
					return graphicWindow.line_WD1;
				}
			}
			private BaseGraphicWindow graphicWindow;

			protected Color lineColor_White = Color.White;
			protected Color lineColor_Black = Color.Black;

			private LightObject light_CapturedInternal;
			/// <summary>
			/// Releasing the captured light also clears its hover flag.
			/// </summary>
			private LightObject light_Captured
			{
				get
				{
					return light_CapturedInternal;
				}
				set
				{
					if (value == null && light_CapturedInternal != null)
					{
						light_CapturedInternal.underCursor = false;
					}
					light_CapturedInternal = value;
				}
			}

			ArrayList lights = new ArrayList();
			bool cleared = true;

			public LightManager(BaseGraphicWindow graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}

			/// <summary>
			/// Returns a single hint while any light is hovered, otherwise null.
			/// </summary>
			public ArrayList GetCueInfoString()
			{
				foreach (LightObject lo in lights)
				{
					if (lo.underCursor)
					{
						return new ArrayList(new string[] { "Reset<>RMB" });
					}
				}
				return null;
			}

			public bool Cleared
			{
				get
				{
					return cleared;
				}
			}

			/// <summary>
			/// Returns -1 while cleared or when no light is hovered.
			/// </summary>
			public int UnderCursorLightIndex
			{
				get
				{
					if (!cleared)
					{
						for (int i = 0; i < lights.Count; i++)
						{
							if (((LightObject)lights[i]).underCursor)
							{
								return i;
							}
						}
					}
					return -1;
				}
			}

			ConeArrow arrow = null;
			/// <summary>
			/// The arrow and one light object per NumLights are created only on the first call;
			/// later calls reuse them and only re-activate the manager.
			/// </summary>
			public void Initialize()
			{
				cleared = false;

				if (arrow == null)
				{
					this.arrow = new ConeArrow(graphicWindow);
					for (int i = 0; i < graphicWindow.NumLights; i++)
					{
						lights.Add(new LightObject(this, i));
					}
				}

				graphicWindow.OnLightManagerActivated();
			}

			public void Clear()
			{
				cleared = true;
				light_Captured = null;
				
				graphicWindow.OnLightManagerDeactivated();
			}

			float circleRadius;
			/// <summary>
			/// Draws only into the selected target and only while active. The radius is fraction *
			/// eye distance * tan 24 degrees, so a perspective view at distance 100 gives 0.75 *
			/// 100 * 0.445 ≈ 33.4; the arrows are scaled to the distance / 1000, which is 0.1
			/// there.
			/// </summary>
			public void Render()
			{
				if (!cleared)
				{
					if (graphicWindow.IsCurrentPresentTargetSelected)
					{
						if (arrow != null)
						{
							graphicWindow.ClearZBuffer();

							Vector3 dirToEye = graphicWindow.vEyePt - graphicWindow.vEyeLookAtPt;

							Matrix identityBoard = My3DUtil.CreateDirectionalMatrix(dirToEye);
							identityBoard.M41 = graphicWindow.vEyeLookAtPt.X;
							identityBoard.M42 = graphicWindow.vEyeLookAtPt.Y;
							identityBoard.M43 = graphicWindow.vEyeLookAtPt.Z;

							if (identityBoard != default(Matrix))
							{
								// Circle
								const int cutPieceHalf = 10;
								// 40 segments of pi/20 (9 degrees) each, plus one closing point,
								// make 41 points in the local plane facing the eye.
								Vector3[] points = new Vector3[cutPieceHalf * 4 + 1];
								float steppingRadius = (float)Math.PI / (2 * cutPieceHalf);
								float fraction = 0.5f;
								if (!graphicWindow.orthographicView)
								{
									fraction = 0.75f;
								}
								float radius = fraction * dirToEye.Length() * (float)Math.Tan(24.0 * Math.PI / 180.0);
								this.circleRadius = radius;
								for (int i = 0; i < 4 * cutPieceHalf; i++)
								{
									points[i] = new Vector3(0, radius * (float)Math.Cos(steppingRadius * i), radius * (float)Math.Sin(steppingRadius * i));
								}
								points[4 * cutPieceHalf] = points[0];

								line.Begin();
								line.DrawTransformed(points, identityBoard * graphicWindow.matView * graphicWindow.matProj, Color.Cyan);
								line.End();

								// Each LightArrow
								float scaleForArrow = dirToEye.Length() / 1000;

								foreach (LightObject lo in lights)
								{
									lo.Render(radius, scaleForArrow);
								}
							}

							// Line between LightArrow and cursor
							if (light_Captured != null)
							{
								// Draws a line from the captured arrow's point on the circle to
								// the cursor: solid black first, then a white stippled line over
								// it.
								Vector3 dir = graphicWindow.lights[light_Captured.index].Direction;
								if (dir != Vector3.Zero)
								{
									Vector3 edgePt = graphicWindow.vEyeLookAtPt - dir * circleRadius;
									ReferenceVector2 targetScreenPt = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPointByWorldSpacePt(edgePt);
									if (targetScreenPt != null)
									{
										Vector2[] line2DVertex = new Vector2[2];
										line2DVertex[0] = new Vector2(targetScreenPt.v.X, targetScreenPt.v.Y);
										line2DVertex[1] = new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);

										Line ln = graphicWindow.line_WD1;
										ln.Begin();
										ln.Draw(line2DVertex, lineColor_Black);
										ln.End();

										ln = graphicWindow.line_Stipple_WD1;
										ln.Begin();
										ln.Draw(line2DVertex, lineColor_White);
										ln.End();
									}
								}
							}
						}
					}
				}
			}

			public void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
			{
			}

			/// <summary>
			/// A left click on a hovered arrow records its side and direction, stops view
			/// adjustment and captures it; a left click elsewhere while a light is captured aims it
			/// at the clicked point. A right click resets hovered lights to their stored directions
			/// and releases the capture.
			/// </summary>
			public void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					bool pickedLightArrow = false;
					foreach (LightObject lo in lights)
					{
						if (lo.underCursor)
						{
							lo.SetDirectionSign();
							lo.SaveDirection();
							graphicWindow.cursorClerk.canAdjustView = false;
							light_Captured = lo;
							pickedLightArrow = true;
							break;

						}
					}

					if (!pickedLightArrow)
					{
						if (light_Captured != null)
						{
							light_CapturedInternal.SetDirection(new Vector2(e.X, e.Y), null, null);
						}
					}
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					foreach (LightObject lo in lights)
					{
						if (lo.underCursor)
						{
							lo.underCursor = false;
							lo.RestoreDirection();
						}
					}

					light_Captured = null;
				}
			}

			/// <summary>
			/// With no button pressed, hover flags are recomputed and the first light hit wins.
			/// With the left button held, the hovered light moves by the cursor's screen movement
			/// and every view is redrawn.
			/// </summary>
			public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				Vector3 projectPt, projectDir;

				if (e.Button == System.Windows.Forms.MouseButtons.None)
				{
					graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out projectPt, out projectDir);

					foreach (LightObject lo in lights)
					{
						lo.underCursor = false;
					}

					foreach (LightObject lo in lights)
					{
						if (lo.IsUnderCursor(projectPt, projectDir))
						{
							return;
						}
					}
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					LightObject lightUnderCursor = null;

					foreach (LightObject lo in lights)
					{
						if (lo.underCursor)
						{
							lightUnderCursor = lo;
							break;
						}
					}

					if (lightUnderCursor != null)
					{
						lightUnderCursor.Move(graphicWindow.cursorClerk.GetCursorMovedScreenVector());
						
						graphicWindow.UpdateAllViews();
					}
				}
			}

			public void OnMouseEnter(object sender, System.EventArgs e)
			{
			}
			public void OnMouseLeave(object sender, System.EventArgs e)
			{
			}

			/// <summary>
			/// Per-light hit testing and dragging. `matrix` is the world matrix the arrow was last
			/// drawn with, or the default matrix when the light has no direction; it drives both
			/// the hit test and the arrow's position.
			/// </summary>
			private class LightObject
			{
				LightManager lightManager;
				public int index;
				public bool underCursor;
				Matrix matrix;
				ReferenceVector3 dirSave;

				/// <summary>
				/// `isFacingCamera` picks the first sphere intersection, otherwise the second;
				/// `onEdge` is set once a ray has missed the sphere, and each miss-to-hit
				/// transition flips the side once.
				/// </summary>
				bool isFacingCamera;
				bool onEdge;

				bool Enabled
				{
					get
					{
						return lightManager.graphicWindow.lights[index].Enabledk;
					}
				}

				public LightObject(LightManager lightManager, int index)
				{
					this.lightManager = lightManager;
					this.index = index;
				}

				/// <summary>
				/// Disabled lights and lights not yet drawn are never hovered.
				/// </summary>
				public bool IsUnderCursor(Vector3 projectPt, Vector3 projectDir)
				{
					if (Enabled)
					{
						if (matrix != default(Matrix))
						{
							underCursor = lightManager.arrow.isUnderCursor(projectPt, projectDir, matrix);
						}
						else
						{
							underCursor = false;
						}
					}
					else
					{
						underCursor = false;
					}
					return underCursor;
				}

				/// <summary>
				/// A ray is cast through the arrow's own screen point; when the vector from the
				/// arrow to the look-at point points along the ray (dot &gt;= 0), the first
				/// intersection is used while dragging.
				/// </summary>
				public void SetDirectionSign()
				{
					onEdge = false;
					Vector3 pickedPtToCenter = new Vector3(matrix.M41, matrix.M42, matrix.M43);
					Vector2 cursorXY = lightManager.graphicWindow.cursorClerk.GetScreenPtFromWorldSpacePt(pickedPtToCenter);
					Vector3 projectPt, projectDir;
					lightManager.graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(cursorXY.X, cursorXY.Y, out projectPt, out projectDir);
					isFacingCamera = Vector3.Dot(lightManager.graphicWindow.vEyeLookAtPt - pickedPtToCenter, projectDir) >= 0 ? true : false;
				}

				public void SaveDirection()
				{
					dirSave = new ReferenceVector3(lightManager.graphicWindow.lights[index].Direction);
				}

				/// <summary>
				/// Resets to the direction from the stored settings (firstLightDir for index 0,
				/// secondLightDir for 1, thirdLightDir otherwise), not to the direction saved when
				/// dragging started.
				/// </summary>
				public void RestoreDirection()
				{
					Vector3 firstLightDir;
					if (index == 0)
					{
						firstLightDir = lightManager.graphicWindow.firstLightDir;
					}
					else if (index == 1)
					{
						firstLightDir = lightManager.graphicWindow.secondLightDir;
					}
					else
					{
						firstLightDir = lightManager.graphicWindow.thirdLightDir;
					}

					lightManager.graphicWindow.lights[index].Direction = firstLightDir;
					lightManager.graphicWindow.lights[index].Apply(true);
					dirSave = null;
				}

				/// <summary>
				/// The arrow's screen point moves by the cursor delta and a ray through it is
				/// intersected with the sphere around the look-at point. The new direction points
				/// from the hit back to the centre, so a hit at look-at + (0,0,-r) gives (0,0,1).
				/// After a miss, moves whose screen delta points toward the viewport centre are
				/// ignored until a hit occurs.
				/// </summary>
				public void Move(Vector2 vScreenCursorMoved)
				{
					Vector3 pickedPtToCenter = new Vector3(matrix.M41, matrix.M42, matrix.M43);
					Vector2 vScreenCursor_LightArrowOld = lightManager.graphicWindow.cursorClerk.GetScreenPtFromWorldSpacePt(pickedPtToCenter);
					Vector2 vScreenCursor_LightArrowNew = vScreenCursor_LightArrowOld + vScreenCursorMoved;
					Vector3 picked3DVector, picked3DVectorSpereInterSectionPtier;
					lightManager.graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(vScreenCursor_LightArrowNew.X, vScreenCursor_LightArrowNew.Y,
						out picked3DVector, out picked3DVectorSpereInterSectionPtier);
					Vector3 i1, i2;
					if
						(
							My3DUtil.FindSpereInterSectionPoint(
								picked3DVector,
								picked3DVectorSpereInterSectionPtier,
								lightManager.graphicWindow.vEyeLookAtPt,
								lightManager.circleRadius,
								out i1, out i2)
						)
					{
						if (onEdge)
						{
							Vector2 screenHalf = new Vector2(lightManager.graphicWindow.device.Viewport.Width / 2, lightManager.graphicWindow.device.Viewport.Height / 2);
							if (Vector2.Dot(vScreenCursor_LightArrowOld - screenHalf, vScreenCursorMoved) < 0)
							{
								return;
							}
						}

						Vector3 finalSelectedPickPtOnSphere;
						if (isFacingCamera)
						{
							finalSelectedPickPtOnSphere = i1;
						}
						else
						{
							finalSelectedPickPtOnSphere = i2;
						}

						Vector3 finalDir = lightManager.graphicWindow.vEyeLookAtPt - finalSelectedPickPtOnSphere;
						finalDir.Normalize();

						// With viewport-attached lights the direction is stored in view space,
						// which Render turns back into world space; otherwise it is written to the
						// light directly.
						if (lightManager.graphicWindow.selectedPresentTarget.lightsViewportAttachingInfo != null)
						{
							PresentTarget pt = lightManager.graphicWindow.selectedPresentTarget;

							if (index == 0)
							{
								pt.lightsViewportAttachingInfo.refDir0 = Vector3.TransformNormal(finalDir, pt.matView);
							}
							else if (index == 1)
							{
								pt.lightsViewportAttachingInfo.refDir1 = Vector3.TransformNormal(finalDir, pt.matView);
							}
							else if (index == 2)
							{
								pt.lightsViewportAttachingInfo.refDir2 = Vector3.TransformNormal(finalDir, pt.matView);
							}
						}
						else
						{
							lightManager.graphicWindow.lights[index].Direction = finalDir;
							lightManager.graphicWindow.lights[index].Apply(true);
						}
						onEdge = false;
					}
					else
					{
						if (!onEdge)
						{
							isFacingCamera = !isFacingCamera;
							onEdge = true;
						}
					}
				}

				/// <summary>
				/// Same intersection as Move, but aimed at an absolute screen point; with no
				/// current point, as from OnMouseDown, the second intersection is always taken and
				/// the edge check is skipped.
				/// </summary>
				public void SetDirection(Vector2 vNewScreenPt, ReferenceVector2 vCurrentScreenPt, ReferenceVector2 vScreenCursorMoved)
				{
					Vector3 picked3DVector, picked3DVectorSpereInterSectionPtier;
					lightManager.graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(vNewScreenPt.X, vNewScreenPt.Y, out picked3DVector, out picked3DVectorSpereInterSectionPtier);
					Vector3 i1, i2;
					if
						(
							My3DUtil.FindSpereInterSectionPoint(
								picked3DVector,
								picked3DVectorSpereInterSectionPtier,
								lightManager.graphicWindow.vEyeLookAtPt,
								lightManager.circleRadius,
								out i1, out i2)
						)
					{
						if (onEdge && vCurrentScreenPt != null)
						{
							Vector2 screenHalf = new Vector2(lightManager.graphicWindow.device.Viewport.Width / 2, lightManager.graphicWindow.device.Viewport.Height / 2);
							if (vCurrentScreenPt != null && Vector2.Dot(vCurrentScreenPt.v - screenHalf, vScreenCursorMoved.v) < 0)
							{
								return;
							}
						}

						Vector3 finalSelectedPickPtOnSphere;
						if (vCurrentScreenPt == null)
						{
							finalSelectedPickPtOnSphere = i2;
						}
						else if (isFacingCamera)
						{
							finalSelectedPickPtOnSphere = i1;
						}
						else
						{
							finalSelectedPickPtOnSphere = i2;
						}

						Vector3 finalDir = lightManager.graphicWindow.vEyeLookAtPt - finalSelectedPickPtOnSphere;
						finalDir.Normalize();

						if (lightManager.graphicWindow.selectedPresentTarget.lightsViewportAttachingInfo != null)
						{
							PresentTarget pt = lightManager.graphicWindow.selectedPresentTarget;
							if (index == 0)
							{
								pt.lightsViewportAttachingInfo.refDir0 = Vector3.TransformNormal(finalDir, pt.matView);
							}
							else if (index == 1)
							{
								pt.lightsViewportAttachingInfo.refDir1 = Vector3.TransformNormal(finalDir, pt.matView);
							}
							else if (index == 2)
							{
								pt.lightsViewportAttachingInfo.refDir2 = Vector3.TransformNormal(finalDir, pt.matView);
							}
						}
						else
						{
							lightManager.graphicWindow.lights[index].Direction = finalDir;
							lightManager.graphicWindow.lights[index].Apply(true);
						}
						onEdge = false;
					}
					else
					{
						if (!onEdge)
						{
							isFacingCamera = !isFacingCamera;
							onEdge = true;
						}
					}
				}

				/// <summary>
				/// Places the arrow on the circle at look-at - dir * radius, scales it, shades it
				/// by the light's diffuse brightness and stores the matrix for hit testing.
				/// Brightness 0.5 gives (int)(127.5 + 0.5) = 128, a mid grey. The device fill mode
				/// is saved and restored around the draw.
				/// </summary>
				public void Render(float circleRadius, float scaleForArrow)
				{
					if (!Enabled)
					{
						return;
					}

					Vector3 dir = lightManager.graphicWindow.lights[index].Direction;
					if (dir != Vector3.Zero)
					{
						Matrix directionMat = My3DUtil.CreateDirectionalMatrix(dir);
						Vector3 edgePt = lightManager.graphicWindow.vEyeLookAtPt - dir * circleRadius;
						directionMat.M41 = edgePt.X;
						directionMat.M42 = edgePt.Y;
						directionMat.M43 = edgePt.Z;

						directionMat = Matrix.Scaling(scaleForArrow, scaleForArrow, scaleForArrow) * directionMat;

						Material material;
						material = default(Material);

						int lightIntensity = (int)(255.0f * lightManager.graphicWindow.lights[index].Diffuse.GetBrightness() + 0.5f);
						if (lightIntensity > 255)
						{
							lightIntensity = 255;
						}

						material.Diffuse = Color.FromArgb( lightIntensity, lightIntensity, lightIntensity);
						material.Ambient = material.Diffuse;

						FillMode fillModeSave = (FillMode)lightManager.graphicWindow.device.GetRenderState(RenderState.FillMode);
						if (underCursor)
						{
							lightManager.graphicWindow.device.SetRenderState<SlimDX.Direct3D9.FillMode>(RenderState.FillMode, FillMode.Wireframe);
						}
						else
						{
							lightManager.graphicWindow.device.SetRenderState<SlimDX.Direct3D9.FillMode>(RenderState.FillMode, FillMode.Solid);
						} 

						lightManager.arrow.Render(directionMat, false, material, true);

						lightManager.graphicWindow.device.SetRenderState<SlimDX.Direct3D9.FillMode>(RenderState.FillMode, fillModeSave);

						matrix = directionMat;
					}
					else
					{
						matrix = default(Matrix);
					}
				}
			}
		}
		#endregion
	}
}
