using System;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// Creates and keeps the Direct3D 9 device of one present target (a viewport's render
	/// control), resizes its back buffer with the control and tracks a lost device.
	/// </summary>
	public class GraphicsDeviceManager : IDisposable
	{
		/// <summary>
		/// The settings the device was made with.
		/// </summary>
		public class DeviceSettings
		{
			public DeviceVersion DeviceVersion = DeviceVersion.Direct3D9;
			public Direct3D9Settings Direct3D9 = new Direct3D9Settings();

			public Format BackBufferFormat
			{
				get { return this.Direct3D9.PresentParameters.BackBufferFormat; }
			}

			public DeviceSettings Clone()
			{
				DeviceSettings settings = new DeviceSettings();
				settings.DeviceVersion = this.DeviceVersion;
				settings.Direct3D9 = this.Direct3D9.Clone();
				return settings;
			}
		}

		public class Direct3D9Settings
		{
			public int AdapterOrdinal;
			public DeviceType DeviceType = DeviceType.Hardware;
			public CreateFlags CreationFlags = CreateFlags.HardwareVertexProcessing;
			public PresentParameters PresentParameters = new PresentParameters();

			public Direct3D9Settings Clone()
			{
				Direct3D9Settings settings = (Direct3D9Settings)this.MemberwiseClone();
				settings.PresentParameters = this.PresentParameters.Clone();
				return settings;
			}
		}

		/// <summary>
		/// The Direct3D object and the device made from it.
		/// </summary>
		public class Direct3D9Objects
		{
			public Direct3D Direct3D;
			public Device Device;
		}

		private AbstractGraphicWindow.PresentTarget presentTarget;
		private bool deviceLost;

		public DeviceSettings CurrentSettings = new DeviceSettings();
		public Direct3D9Objects Direct3D9 = new Direct3D9Objects();

		public GraphicsDeviceManager(AbstractGraphicWindow.PresentTarget presentTarget)
		{
			this.presentTarget = presentTarget;
		}

		public bool IsDeviceLost
		{
			get { return this.deviceLost; }
		}

		/// <summary>
		/// Makes a new device for the present target's control with a back buffer of the given
		/// size, releasing the old one, and loads the device content.
		/// </summary>
		public void ChangeDevice(DeviceVersion deviceVersion, bool windowed, int desiredWidth, int desiredHeight)
		{
			if (deviceVersion != DeviceVersion.Direct3D9)
			{
				throw new NotSupportedException("Only Direct3D 9 devices are supported.");
			}

			DeviceSettings settings = this.CurrentSettings.Clone();
			settings.DeviceVersion = deviceVersion;
			PresentParameters pp = settings.Direct3D9.PresentParameters;
			pp.Windowed = windowed;
			pp.BackBufferWidth = Math.Max(1, desiredWidth);
			pp.BackBufferHeight = Math.Max(1, desiredHeight);
			pp.EnableAutoDepthStencil = true;
			pp.AutoDepthStencilFormat = Format.D24S8;
			pp.SwapEffect = SwapEffect.Discard;
			pp.PresentationInterval = PresentInterval.Immediate;
			// View > Anti-Alias Enabled: the back buffer takes the preferences' multisample type and quality
			pp.Multisample = this.presentTarget.AntiAliasEnabled ? (MultisampleType)AbstractGraphicWindow.MultisampleType : MultisampleType.None;
			pp.MultisampleQuality = this.presentTarget.AntiAliasEnabled ? AbstractGraphicWindow.MultisampleQuality : 0;
			pp.DeviceWindowHandle = this.presentTarget.renderTarget.Handle;

			this.ReleaseDevice();

			if (this.Direct3D9.Direct3D == null)
			{
				this.Direct3D9.Direct3D = new Direct3D();
			}
			this.Direct3D9.Device = new Device(this.Direct3D9.Direct3D, settings.Direct3D9.AdapterOrdinal, settings.Direct3D9.DeviceType,
				this.presentTarget.renderTarget.Handle, settings.Direct3D9.CreationFlags, pp);
			this.CurrentSettings = settings;
			this.deviceLost = false;

			this.presentTarget.LoadDeviceContent();
		}

		/// <summary>
		/// Resets the device to the control's current client size. Without unconditional, the
		/// reset only happens when the size differs from the back buffer.
		/// </summary>
		public void Window_UserResized(bool unconditional)
		{
			Device device = this.Direct3D9.Device;
			if (device == null)
			{
				return;
			}

			PresentParameters pp = this.CurrentSettings.Direct3D9.PresentParameters;
			int width = Math.Max(1, this.presentTarget.renderTarget.ClientSize.Width);
			int height = Math.Max(1, this.presentTarget.renderTarget.ClientSize.Height);
			if (!unconditional && pp.BackBufferWidth == width && pp.BackBufferHeight == height)
			{
				return;
			}

			this.presentTarget.UnloadDeviceContent();
			PresentParameters newPP = pp.Clone();
			newPP.BackBufferWidth = width;
			newPP.BackBufferHeight = height;
			if (device.Reset(newPP).IsSuccess)
			{
				this.CurrentSettings.Direct3D9.PresentParameters = newPP;
				this.deviceLost = false;
			}
			else
			{
				this.deviceLost = true;
			}
			this.presentTarget.LoadDeviceContent();
		}

		public void SetDeviceLostFlag()
		{
			this.deviceLost = true;
		}

		/// <summary>
		/// Start of a frame: a lost device is reset before anything is drawn.
		/// </summary>
		public void game_FrameStart()
		{
			if (this.deviceLost && this.Direct3D9.Device != null)
			{
				this.Window_UserResized(true);
			}
		}

		public void game_FrameEnd()
		{
		}

		private void ReleaseDevice()
		{
			if (this.Direct3D9.Device != null)
			{
				this.presentTarget.UnloadDeviceContent();
				// The device raises no disposing event, so the character classes' own per-device objects go here.
				AdvancedTweeningCharacter.device_Disposing(this.Direct3D9.Device, null);
				BillBoardCharacter.device_Disposing(this.Direct3D9.Device, null);
				CameraCharacter.device_Disposing(this.Direct3D9.Device, null);
				BladeCharacter.device_Disposing(this.Direct3D9.Device, null);
				SweepFlameEffectCharacter.device_Disposing(this.Direct3D9.Device, null);
				LightCharacter.device_Disposing(this.Direct3D9.Device, null);
				CurveCharacter.device_Disposing(this.Direct3D9.Device, null);
				SkyBoxCharacter.device_Disposing(this.Direct3D9.Device, null);
				FlagCharacter.device_Disposing(this.Direct3D9.Device, null);
				SkyDomeCharacter.device_Disposing(this.Direct3D9.Device, null);
				TweeningCharacter.device_Disposing(this.Direct3D9.Device, null);
				WaterCharacter.device_Disposing(this.Direct3D9.Device, null);
				ParticleEffectCharacter.device_Disposing(this.Direct3D9.Device, null);
				EffectCharacter.device_Disposing(this.Direct3D9.Device, null);
				this.Direct3D9.Device.Dispose();
				this.Direct3D9.Device = null;
			}
		}

		public void Dispose()
		{
			this.ReleaseDevice();
			if (this.Direct3D9.Direct3D != null)
			{
				this.Direct3D9.Direct3D.Dispose();
				this.Direct3D9.Direct3D = null;
			}
		}
	}
}
