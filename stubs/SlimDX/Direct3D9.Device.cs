// Stand-in for SlimDX.Direct3D9: Device, Direct3D, PresentParameters, Viewport, Material, Light, Capabilities, Direct3D9Exception,
// ResultCode, Query and the common resource base. Nothing is drawn; every state the program sets is kept and
// handed back by the matching Get call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SlimDX.Direct3D9
{
    /// <summary>Base of the Direct3D objects: remembers its device and whether it was disposed.</summary>
    public class Resource : IDisposable
    {
        public Device Device { get; protected set; }
        public bool Disposed { get; private set; }
        public object Tag { get; set; }

        /// <summary>
        /// Only sets the flag; no device memory exists to release, and the object keeps working
        /// after disposal.
        /// </summary>
        public virtual void Dispose()
        {
            this.Disposed = true;
        }
    }

    /// <summary>A failed Direct3D 9 call, such as a file the X loader cannot read.</summary>
    [Serializable]
    public class Direct3D9Exception : SlimDXException
    {
        public Direct3D9Exception(string message) : base(message) { }
    }

    public static class ResultCode
    {
        public static readonly Result Success = new Result(0);
        public static readonly Result Failure = new Result(unchecked((int)0x80004005));
        public static readonly Result DeviceLost = new Result(unchecked((int)0x88760868));
        public static readonly Result DeviceNotReset = new Result(unchecked((int)0x88760869));
        public static readonly Result DeviceRemoved = new Result(unchecked((int)0x88760870));
        public static readonly Result WasStillDrawing = new Result(unchecked((int)0x8876021C));
        public static readonly Result OutOfVideoMemory = new Result(unchecked((int)0x8876017C));
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinZ { get; set; }
        public float MaxZ { get; set; }

        public Viewport(int x, int y, int width, int height) : this(x, y, width, height, 0f, 1f) { }

        public Viewport(int x, int y, int width, int height, float minZ, float maxZ)
        {
            this.X = x; this.Y = y; this.Width = width; this.Height = height; this.MinZ = minZ; this.MaxZ = maxZ;
        }
    }

    public struct Material
    {
        public Color4 Diffuse { get; set; }
        public Color4 Ambient { get; set; }
        public Color4 Specular { get; set; }
        public Color4 Emissive { get; set; }
        public float Power { get; set; }
    }

    public struct Light
    {
        public LightType Type { get; set; }
        public Color4 Diffuse { get; set; }
        public Color4 Specular { get; set; }
        public Color4 Ambient { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
        public float Range { get; set; }
        public float Falloff { get; set; }
        public float Attenuation0 { get; set; }
        public float Attenuation1 { get; set; }
        public float Attenuation2 { get; set; }
        public float Theta { get; set; }
        public float Phi { get; set; }
    }

    public class PresentParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public Format BackBufferFormat { get; set; }
        public int BackBufferCount { get; set; }
        public MultisampleType Multisample { get; set; }
        public int MultisampleQuality { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool Windowed { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public Format AutoDepthStencilFormat { get; set; }
        public int FullScreenRefreshRateInHertz { get; set; }
        public PresentInterval PresentationInterval { get; set; }

        public PresentParameters()
        {
            this.BackBufferFormat = Format.Unknown;
            this.BackBufferCount = 1;
            this.SwapEffect = SwapEffect.Discard;
            this.Windowed = true;
            this.AutoDepthStencilFormat = Format.D16;
        }

        public PresentParameters Clone()
        {
            return (PresentParameters)this.MemberwiseClone();
        }
    }

    [Flags]
    public enum PresentInterval { Default = 0, One = 1, Two = 2, Three = 4, Four = 8, Immediate = unchecked((int)0x80000000) }

    /// <summary>Device capabilities of a plausible fixed-function Direct3D 9 card.</summary>
    public class Capabilities
    {
        public int MaxActiveLights { get; set; } = 8;
        public int MaxVertexBlendMatrixIndex { get; set; } = 255;
        public int MaxVertexBlendMatrices { get; set; } = 4;
        public int MaxTextureWidth { get; set; } = 8192;
        public int MaxTextureHeight { get; set; } = 8192;
        public int MaxSimultaneousTextures { get; set; } = 8;
        public int MaxTextureBlendStages { get; set; } = 8;
        public int MaxPrimitiveCount { get; set; } = 0xFFFFF;
        public int MaxVertexIndex { get; set; } = 0xFFFFFF;
        public int MaxStreams { get; set; } = 16;
        public float MaxPointSize { get; set; } = 256f;
        public int SimultaneousRTCount { get; set; } = 4;
        public Version VertexShaderVersion { get; set; } = new Version(3, 0);
        public Version PixelShaderVersion { get; set; } = new Version(3, 0);
    }

    /// <summary>The capabilities a device is confirmed against.</summary>
    public class Caps : Capabilities
    {
    }

    public class AdapterInformation
    {
        public int Adapter { get; internal set; }
        public DisplayMode CurrentDisplayMode
        {
            // The size comes from the primary screen, but the refresh rate and format are fixed
            // values rather than the adapter's actual mode.
            get { var b = Screen.PrimaryScreen.Bounds; return new DisplayMode { Width = b.Width, Height = b.Height, RefreshRate = 60, Format = Format.X8R8G8B8 }; }
        }
    }

    public struct DisplayMode
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int RefreshRate { get; set; }
        public Format Format { get; set; }
    }

    public class Direct3D : IDisposable
    {
        /// <summary>
        /// Always one adapter, whatever hardware is present.
        /// </summary>
        public int AdapterCount { get { return 1; } }
        public IList<AdapterInformation> Adapters { get { return new[] { new AdapterInformation() }; } }
        /// <summary>
        /// The adapter and device type are ignored; every call returns the same fixed capabilities
        /// rather than the hardware's.
        /// </summary>
        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType) { return new Capabilities(); }
        /// <summary>
        /// Every multisample type is accepted here, where a real adapter accepts only those it
        /// supports.
        /// </summary>
        public bool CheckDeviceMultisampleType(int adapter, DeviceType deviceType, Format format, bool windowed, MultisampleType type) { return true; }
        public void Dispose() { }
    }

    /// <summary>
    /// The rendering device. Draw calls do nothing; render states, transforms, texture stage and sampler states,
    /// lights, material, viewport, textures, streams, indices and vertex format are stored and read back.
    /// </summary>
    public class Device : IDisposable
    {
        private readonly Dictionary<RenderState, int> renderStates = new Dictionary<RenderState, int>();
        private readonly Dictionary<TransformState, Matrix> transforms = new Dictionary<TransformState, Matrix>();
        private readonly Dictionary<long, int> stageStates = new Dictionary<long, int>();
        private readonly Dictionary<long, int> samplerStates = new Dictionary<long, int>();
        private readonly Dictionary<int, Light> lights = new Dictionary<int, Light>();
        private readonly Dictionary<int, bool> lightEnabled = new Dictionary<int, bool>();
        private readonly Dictionary<int, BaseTexture> textures = new Dictionary<int, BaseTexture>();
        private readonly Dictionary<int, VertexBuffer> streams = new Dictionary<int, VertexBuffer>();
        private PresentParameters presentParameters;

        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
            this.Direct3D = direct3D;
            this.ControlHandle = controlHandle;
            this.CreateFlags = createFlags;
            // Fixed capabilities, the same as Direct3D.GetDeviceCaps returns, not queried from any
            // adapter.
            this.Capabilities = new Capabilities();
            this.Reset(presentParameters != null && presentParameters.Length > 0 ? presentParameters[0] : new PresentParameters());

            // Direct3D's default states (those the program reads back before setting them).
            int[] defaults =
            {
                (int)RenderState.ZEnable, 1, (int)RenderState.FillMode, (int)FillMode.Solid, (int)RenderState.ShadeMode, (int)ShadeMode.Gouraud,
                (int)RenderState.ZWriteEnable, 1, (int)RenderState.SourceBlend, (int)Blend.One, (int)RenderState.DestinationBlend, (int)Blend.Zero,
                (int)RenderState.CullMode, (int)Cull.Counterclockwise, (int)RenderState.ZFunc, (int)Compare.LessEqual, (int)RenderState.AlphaFunc, (int)Compare.Always,
                (int)RenderState.Lighting, 1, (int)RenderState.ColorVertex, 1, (int)RenderState.DiffuseMaterialSource, (int)ColorSource.Color1,
                (int)RenderState.SpecularMaterialSource, (int)ColorSource.Color2, (int)RenderState.StencilFail, (int)StencilOperation.Keep,
                (int)RenderState.StencilZFail, (int)StencilOperation.Keep, (int)RenderState.StencilPass, (int)StencilOperation.Keep,
                (int)RenderState.StencilFunc, (int)Compare.Always, (int)RenderState.StencilMask, -1, (int)RenderState.StencilWriteMask, -1,
                (int)RenderState.MultisampleAntialias, 1, (int)RenderState.BlendOperation, (int)BlendOperation.Add,
                (int)RenderState.BlendOperationAlpha, (int)BlendOperation.Add, (int)RenderState.SourceBlendAlpha, (int)Blend.One,
                (int)RenderState.DestinationBlendAlpha, (int)Blend.Zero, (int)RenderState.ColorWriteEnable, 0xF, (int)RenderState.Clipping, 1,
                (int)RenderState.TextureFactor, -1, (int)RenderState.MultisampleMask, -1, (int)RenderState.PointSize, FloatBits(1f),
                (int)RenderState.PointSizeMax, FloatBits(256f), (int)RenderState.FogEnd, FloatBits(1f), (int)RenderState.FogDensity, FloatBits(1f),
            };
            for (int i = 0; i < defaults.Length; i += 2)
            {
                // Only the states in this table are seeded; any other state reads back 0 from
                // GetRenderState until it is set, whereas a real device reports Direct3D's own
                // default.
                this.renderStates[(RenderState)defaults[i]] = defaults[i + 1];
            }
            this.SetTextureStageState(0, TextureStage.ColorOperation, TextureOperation.Modulate);
            this.SetTextureStageState(0, TextureStage.AlphaOperation, TextureOperation.SelectArg1);
            for (int stage = 0; stage < 8; stage++)
            {
                if (stage > 0)
                {
                    this.SetTextureStageState(stage, TextureStage.ColorOperation, TextureOperation.Disable);
                    this.SetTextureStageState(stage, TextureStage.AlphaOperation, TextureOperation.Disable);
                }
                this.SetTextureStageState(stage, TextureStage.ColorArg1, TextureArgument.Texture);
                this.SetTextureStageState(stage, TextureStage.ColorArg2, TextureArgument.Current);
                this.SetTextureStageState(stage, TextureStage.AlphaArg1, TextureArgument.Texture);
                this.SetTextureStageState(stage, TextureStage.AlphaArg2, TextureArgument.Current);
                this.SetTextureStageState(stage, TextureStage.TexCoordIndex, stage);
                this.SetSamplerState(stage, SamplerState.AddressU, TextureAddress.Wrap);
                this.SetSamplerState(stage, SamplerState.AddressV, TextureAddress.Wrap);
                this.SetSamplerState(stage, SamplerState.AddressW, TextureAddress.Wrap);
                this.SetSamplerState(stage, SamplerState.MagFilter, TextureFilter.Point);
                this.SetSamplerState(stage, SamplerState.MinFilter, TextureFilter.Point);
                this.SetSamplerState(stage, SamplerState.MipFilter, TextureFilter.None);
            }
        }

        public Direct3D Direct3D { get; private set; }
        public IntPtr ControlHandle { get; private set; }
        public CreateFlags CreateFlags { get; private set; }
        public Capabilities Capabilities { get; private set; }
        public bool Disposed { get; private set; }
        public Viewport Viewport { get; set; }
        public Material Material { get; set; }
        public VertexFormat VertexFormat { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public PresentParameters PresentParameters { get { return this.presentParameters; } }

        public Result Reset(params PresentParameters[] presentParameters)
        {
            PresentParameters pp = presentParameters != null && presentParameters.Length > 0 ? presentParameters[0] : new PresentParameters();
            this.presentParameters = pp;
            Control control = Control.FromHandle(pp.DeviceWindowHandle != IntPtr.Zero ? pp.DeviceWindowHandle : this.ControlHandle);
            if (pp.BackBufferWidth <= 0)
            {
                pp.BackBufferWidth = control != null ? Math.Max(1, control.ClientSize.Width) : 1;
            }
            if (pp.BackBufferHeight <= 0)
            {
                pp.BackBufferHeight = control != null ? Math.Max(1, control.ClientSize.Height) : 1;
            }
            if (pp.BackBufferFormat == Format.Unknown)
            {
                pp.BackBufferFormat = Format.X8R8G8B8;
            }
            this.Viewport = new Viewport(0, 0, pp.BackBufferWidth, pp.BackBufferHeight, 0f, 1f);
            return ResultCode.Success;
        }

        internal static int FloatBits(float f)
        {
            return BitConverter.ToInt32(BitConverter.GetBytes(f), 0);
        }

        internal static int ToState<T>(T value)
        {
            object o = value;
            if (o is bool) return (bool)o ? 1 : 0;
            if (o is float) return FloatBits((float)o);
            if (o is double) return FloatBits((float)(double)o);
            if (o is Color4) return ((Color4)o).ToArgb();
            if (o is System.Drawing.Color) return ((System.Drawing.Color)o).ToArgb();
            if (o is uint) return unchecked((int)(uint)o);
            return Convert.ToInt32(o);
        }

        internal static T FromState<T>(int value)
        {
            Type t = typeof(T);
            object o;
            if (t == typeof(bool)) o = value != 0;
            else if (t == typeof(float)) o = BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
            else if (t.IsEnum) o = Enum.ToObject(t, value);
            else if (t == typeof(uint)) o = unchecked((uint)value);
            else if (t == typeof(Color4)) o = new Color4(value);
            else if (t == typeof(System.Drawing.Color)) o = System.Drawing.Color.FromArgb(value);
            else o = Convert.ChangeType(value, t);
            return (T)o;
        }

        public Result SetRenderState(RenderState state, int value) { this.renderStates[state] = value; return ResultCode.Success; }
        public Result SetRenderState(RenderState state, bool value) { return this.SetRenderState(state, value ? 1 : 0); }
        public Result SetRenderState(RenderState state, float value) { return this.SetRenderState(state, FloatBits(value)); }
        public Result SetRenderState<T>(RenderState state, T value) where T : struct { return this.SetRenderState(state, ToState(value)); }

        public int GetRenderState(RenderState state)
        {
            int value;
            return this.renderStates.TryGetValue(state, out value) ? value : 0;
        }

        public T GetRenderState<T>(RenderState state) where T : struct { return FromState<T>(this.GetRenderState(state)); }

        public Result SetTransform(TransformState state, Matrix value) { this.transforms[state] = value; return ResultCode.Success; }
        public Result SetTransform(int worldIndex, Matrix value) { return this.SetTransform((TransformState)(256 + worldIndex), value); }

        public Matrix GetTransform(TransformState state)
        {
            Matrix value;
            return this.transforms.TryGetValue(state, out value) ? value : Matrix.Identity;
        }

        public Result SetTextureStageState(int stage, TextureStage type, int value) { this.stageStates[((long)stage << 32) | (uint)type] = value; return ResultCode.Success; }
        public Result SetTextureStageState(int stage, TextureStage type, TextureOperation value) { return this.SetTextureStageState(stage, type, (int)value); }
        public Result SetTextureStageState(int stage, TextureStage type, TextureArgument value) { return this.SetTextureStageState(stage, type, (int)value); }
        public Result SetTextureStageState(int stage, TextureStage type, float value) { return this.SetTextureStageState(stage, type, FloatBits(value)); }

        public int GetTextureStageState(int stage, TextureStage type)
        {
            int value;
            return this.stageStates.TryGetValue(((long)stage << 32) | (uint)type, out value) ? value : 0;
        }

        public T GetTextureStageState<T>(int stage, TextureStage type) where T : struct { return FromState<T>(this.GetTextureStageState(stage, type)); }

        public Result SetSamplerState(int sampler, SamplerState type, int value) { this.samplerStates[((long)sampler << 32) | (uint)type] = value; return ResultCode.Success; }
        public Result SetSamplerState(int sampler, SamplerState type, TextureFilter value) { return this.SetSamplerState(sampler, type, (int)value); }
        public Result SetSamplerState(int sampler, SamplerState type, TextureAddress value) { return this.SetSamplerState(sampler, type, (int)value); }
        public Result SetSamplerState(int sampler, SamplerState type, float value) { return this.SetSamplerState(sampler, type, FloatBits(value)); }

        public int GetSamplerState(int sampler, SamplerState type)
        {
            int value;
            return this.samplerStates.TryGetValue(((long)sampler << 32) | (uint)type, out value) ? value : 0;
        }

        public Result SetLight(int index, Light light) { this.lights[index] = light; return ResultCode.Success; }

        public Light GetLight(int index)
        {
            Light light;
            // An index that was never set gives an all-zero light here, where Direct3D reports an
            // invalid call and SlimDX throws.
            return this.lights.TryGetValue(index, out light) ? light : new Light();
        }

        public Result EnableLight(int index, bool enable) { this.lightEnabled[index] = enable; return ResultCode.Success; }

        public bool IsLightEnabled(int index)
        {
            bool enabled;
            // An index never enabled or never set reads as disabled, where Direct3D fails the
            // query for a light that was never set.
            return this.lightEnabled.TryGetValue(index, out enabled) && enabled;
        }

        public Result SetTexture(int sampler, BaseTexture texture) { this.textures[sampler] = texture; return ResultCode.Success; }

        public BaseTexture GetTexture(int sampler)
        {
            BaseTexture texture;
            return this.textures.TryGetValue(sampler, out texture) ? texture : null;
        }

        /// <summary>
        /// Only the buffer is kept; the offset and stride are dropped, and the stored buffer is
        /// never read back.
        /// </summary>
        public Result SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride) { this.streams[stream] = streamData; return ResultCode.Success; }

        public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil) { return ResultCode.Success; }
        public Result Clear(ClearFlags clearFlags, int color, float zdepth, int stencil) { return ResultCode.Success; }
        /// <summary>The colours of the lines drawn on this device since its scene began: nothing is drawn, they are kept as the states are.</summary>
        public List<Color4> LineColors { get; } = new List<Color4>();

        /// <summary>The texts drawn on this device since its scene began, each with its top-left corner.</summary>
        public List<KeyValuePair<string, System.Drawing.Point>> Texts { get; } = new List<KeyValuePair<string, System.Drawing.Point>>();

        /// <summary>The colours of those texts, in the same order.</summary>
        public List<Color4> TextColors { get; } = new List<Color4>();

        /// <summary>
        /// Clears the three recording lists, so each scene starts empty; calling it again inside a
        /// scene succeeds here, where Direct3D fails a nested BeginScene.
        /// </summary>
        public Result BeginScene() { this.LineColors.Clear(); this.Texts.Clear(); this.TextColors.Clear(); return ResultCode.Success; }
        public Result EndScene() { return ResultCode.Success; }
        public Result Present() { return ResultCode.Success; }
        /// <summary>
        /// Always success, so a lost or removed device is never reported and the reset path is
        /// never entered.
        /// </summary>
        public Result TestCooperativeLevel() { return ResultCode.Success; }
        /// <summary>
        /// The draw calls check no arguments, bound streams or scene state and always succeed; a
        /// real device rejects invalid calls.
        /// </summary>
        public Result DrawPrimitives(PrimitiveType primitiveType, int startIndex, int primitiveCount) { return ResultCode.Success; }
        public Result DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertexIndex, int minimumVertexIndex, int numberOfVertices, int startIndex, int primitiveCount) { return ResultCode.Success; }
        public Result DrawUserPrimitives<T>(PrimitiveType primitiveType, int primitiveCount, T[] data) where T : struct { return ResultCode.Success; }
        public Result DrawUserPrimitives<T>(PrimitiveType primitiveType, int startIndex, int primitiveCount, T[] data) where T : struct { return ResultCode.Success; }
        public Result DrawIndexedUserPrimitives<S, T>(PrimitiveType primitiveType, int minimumVertexIndex, int vertexCount, int primitiveCount, S[] indexData, Format indexDataFormat, T[] vertexData, int vertexStride) where S : struct where T : struct { return ResultCode.Success; }

        /// <summary>
        /// Only sets the flag; the stored states stay readable and later calls still succeed.
        /// </summary>
        public void Dispose()
        {
            this.Disposed = true;
        }
    }

    /// <summary>Occlusion/event query: no pixels are drawn, so an issued query is complete at once and counts nothing.</summary>
    public class Query : Resource
    {
        public Query(Device device, QueryType type)
        {
            this.Device = device;
            this.Type = type;
        }

        public QueryType Type { get; private set; }

        public Result Issue(Issue flags) { return ResultCode.Success; }
        public bool CheckStatus(bool flush) { return true; }
        public T GetData<T>(bool flush) where T : struct { return default(T); }
    }

    /// <summary>Captured device state; nothing is recorded beyond the device's own state tables.</summary>
    public class StateBlock : Resource
    {
        public StateBlock(Device device, StateBlockType type) { this.Device = device; }
        public Result Capture() { return ResultCode.Success; }
        /// <summary>
        /// Leaves the device as it is, whereas SlimDX's Apply restores the states that Capture
        /// recorded.
        /// </summary>
        public Result Apply() { return ResultCode.Success; }
    }

    public enum StateBlockType { All = 1, PixelState = 2, VertexState = 3 }
}
