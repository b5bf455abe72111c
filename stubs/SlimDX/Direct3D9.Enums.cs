// Stand-in for SlimDX.Direct3D9: the enumerations the program uses, with Direct3D 9's numeric values
// (they are combined, cast to and from int and stored in render/texture-stage state tables).
using System;

namespace SlimDX.Direct3D9
{
    /// <summary>
    /// Only part of Direct3D 9's render states are defined; others, such as the point-scale factors
    /// and the adaptive tessellation states, are absent, so code that names them will not compile
    /// against this stub.
    /// </summary>
    public enum RenderState
    {
        ZEnable = 7, FillMode = 8, ShadeMode = 9, ZWriteEnable = 14, AlphaTestEnable = 15, LastPixel = 16,
        SourceBlend = 19, DestinationBlend = 20, CullMode = 22, ZFunc = 23, AlphaRef = 24, AlphaFunc = 25,
        DitherEnable = 26, AlphaBlendEnable = 27, FogEnable = 28, SpecularEnable = 29, FogColor = 34,
        FogTableMode = 35, FogStart = 36, FogEnd = 37, FogDensity = 38, RangeFogEnable = 48, StencilEnable = 52,
        StencilFail = 53, StencilZFail = 54, StencilPass = 55, StencilFunc = 56, StencilRef = 57, StencilMask = 58,
        StencilWriteMask = 59, TextureFactor = 60, Wrap0 = 128, Clipping = 136, Lighting = 137, Ambient = 139,
        FogVertexMode = 140, ColorVertex = 141, LocalViewer = 142, NormalizeNormals = 143, DiffuseMaterialSource = 145,
        SpecularMaterialSource = 146, AmbientMaterialSource = 147, EmissiveMaterialSource = 148, VertexBlend = 151,
        ClipPlaneEnable = 152, PointSize = 154, PointSizeMin = 155, PointSpriteEnable = 156, PointScaleEnable = 157,
        MultisampleAntialias = 161, MultisampleMask = 162, PointSizeMax = 166, IndexedVertexBlendEnable = 167,
        ColorWriteEnable = 168, TweenFactor = 170, BlendOperation = 171, ScissorTestEnable = 174,
        SlopeScaleDepthBias = 175, AntialiasedLineEnable = 176, TwoSidedStencilMode = 185, BlendFactor = 193,
        DepthBias = 195, SeparateAlphaBlendEnable = 206, SourceBlendAlpha = 207, DestinationBlendAlpha = 208,
        BlendOperationAlpha = 209
    }

    /// <summary>
    /// Texture transforms 4 to 7 and world matrices past the fourth are not defined here.
    /// </summary>
    public enum TransformState
    {
        View = 2, Projection = 3, Texture0 = 16, Texture1 = 17, Texture2 = 18, Texture3 = 19,
        World = 256, World1 = 257, World2 = 258, World3 = 259
    }

    /// <summary>
    /// The bump-environment matrix and luminance stage states that SlimDX defines are absent here.
    /// </summary>
    public enum TextureStage
    {
        ColorOperation = 1, ColorArg1 = 2, ColorArg2 = 3, AlphaOperation = 4, AlphaArg1 = 5, AlphaArg2 = 6,
        ColorArgument1 = 2, ColorArgument2 = 3, AlphaArgument1 = 5, AlphaArgument2 = 6, TexCoordIndex = 11, TextureTransformFlags = 24, ColorArg0 = 26, AlphaArg0 = 27, ResultArg = 28, Constant = 32
    }

    /// <summary>
    /// Sampler states from the sRGB texture state onward are not defined here.
    /// </summary>
    public enum SamplerState
    {
        AddressU = 1, AddressV = 2, AddressW = 3, BorderColor = 4, MagFilter = 5, MinFilter = 6, MipFilter = 7,
        MipMapLodBias = 8, MaxMipLevel = 9, MaxAnisotropy = 10
    }

    public enum TextureFilter { None = 0, Point = 1, Linear = 2, Anisotropic = 3, PyramidalQuad = 6, GaussianQuad = 7 }
    public enum TextureAddress { Wrap = 1, Mirror = 2, Clamp = 3, Border = 4, MirrorOnce = 5 }

    public enum TextureArgument
    {
        Diffuse = 0, Current = 1, Texture = 2, TextureColor = 2, TFactor = 3, Specular = 4, Temp = 5, Constant = 6,
        Complement = 0x10, AlphaReplicate = 0x20
    }

    public enum TextureOperation
    {
        Disable = 1, SelectArg1 = 2, SelectArg2 = 3, Modulate = 4, Modulate2X = 5, Modulate4X = 6, Add = 7,
        AddSigned = 8, AddSigned2X = 9, Subtract = 10, AddSmooth = 11, BlendDiffuseAlpha = 12,
        BlendTextureAlpha = 13, BlendFactorAlpha = 14, BlendCurrentAlpha = 16, DotProduct3 = 24,
        MultiplyAdd = 25, Lerp = 26
    }

    public enum Cull { None = 1, Clockwise = 2, Counterclockwise = 3, CounterClockwise = 3 }
    public enum FillMode { Point = 1, Wireframe = 2, Solid = 3 }
    public enum ShadeMode { Flat = 1, Gouraud = 2, Phong = 3 }
    public enum FogMode { None = 0, Exponential = 1, ExponentialSquared = 2, Linear = 3 }

    public enum Blend
    {
        Zero = 1, One = 2, SourceColor = 3, InverseSourceColor = 4, SourceAlpha = 5, InverseSourceAlpha = 6,
        InvertSourceAlpha = 6,
        DestinationAlpha = 7, InverseDestinationAlpha = 8, DestinationColor = 9, InverseDestinationColor = 10,
        SourceAlphaSaturated = 11, BothSourceAlpha = 12, BothInverseSourceAlpha = 13, BlendFactor = 14,
        InverseBlendFactor = 15
    }

    public enum BlendOperation { Add = 1, Subtract = 2, ReverseSubtract = 3, Minimum = 4, Maximum = 5 }
    public enum Compare { Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }

    public enum StencilOperation
    {
        Keep = 1, Zero = 2, Replace = 3, IncrementSaturate = 4, DecrementSaturate = 5, Invert = 6, Increment = 7, Decrement = 8
    }

    public enum ColorSource { Material = 0, Color1 = 1, Color2 = 2 }
    public enum LightType { Point = 1, Spot = 2, Directional = 3 }

    [Flags]
    public enum ClearFlags { None = 0, Target = 1, ZBuffer = 2, Stencil = 4 }

    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

    /// <summary>
    /// Compressed formats such as DXT1, along with many other Direct3D 9 formats, are not defined
    /// in this stub.
    /// </summary>
    public enum Format
    {
        Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23, X1R5G5B5 = 24, A1R5G5B5 = 25,
        A4R4G4B4 = 26, A8 = 28, L8 = 50, D16Lockable = 70, D32 = 71, D15S1 = 73, D24S8 = 75, D24X8 = 77,
        D24X4S4 = 79, D16 = 80, VertexData = 100, Index16 = 101, Index32 = 102, R16F = 111, G16R16F = 112,
        A16B16G16R16F = 113, R32F = 114, G32R32F = 115, A32B32G32R32F = 116
    }

    [Flags]
    public enum Usage
    {
        None = 0, RenderTarget = 1, DepthStencil = 2, WriteOnly = 8, SoftwareProcessing = 0x10, DoNotClip = 0x20,
        Points = 0x40, Dynamic = 0x200, AutoGenerateMipMap = 0x400
    }

    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2, Scratch = 3 }

    [Flags]
    public enum LockFlags
    {
        None = 0, DoNotCopyData = 0x1, ReadOnly = 0x10, NoSystemLock = 0x800, NoOverwrite = 0x1000,
        Discard = 0x2000, DoNotWait = 0x4000, NoDirtyUpdate = 0x8000
    }

    /// <summary>Flexible vertex format flags (D3DFVF).</summary>
    [Flags]
    public enum VertexFormat
    {
        None = 0, Position = 0x2, PositionNormal = 0x12, PositionRhw = 0x4, PositionBlend1 = 0x6, PositionBlend2 = 0x8, PositionBlend3 = 0xa,
        PositionBlend4 = 0xc, PositionBlend5 = 0xe, PositionW = 0x4002, PositionMask = 0x400e, Normal = 0x10,
        PointSize = 0x20, Diffuse = 0x40, Specular = 0x80, TextureCountMask = 0xf00, Texture0 = 0, Texture1 = 0x100,
        Texture2 = 0x200, Texture3 = 0x300, Texture4 = 0x400, Texture5 = 0x500, Texture6 = 0x600, Texture7 = 0x700,
        Texture8 = 0x800, LastBetaUByte4 = 0x1000, LastBetaColor = 0x8000
    }

    [Flags]
    public enum Filter
    {
        Default = -1, None = 1, Point = 2, Linear = 3, Triangle = 4, Box = 5, MirrorU = 0x10000, MirrorV = 0x20000,
        MirrorW = 0x40000, Mirror = 0x70000, Dither = 0x80000, DitherDiffusion = 0x100000, SrgbIn = 0x200000,
        SrgbOut = 0x400000, Srgb = 0x600000
    }

    [Flags]
    public enum SpriteFlags
    {
        None = 0, DoNotSaveState = 1, DoNotModifyRenderState = 2, ObjectSpace = 4, Billboard = 8, AlphaBlend = 16,
        SortTexture = 32, SortDepthFrontToBack = 64, SortDepthBackToFront = 128
    }

    [Flags]
    public enum MeshFlags
    {
        None = 0, Use32Bit = 0x1, DoNotClip = 0x2, Points = 0x4, RTPatches = 0x8, VertexBufferSystemMemory = 0x10,
        VertexBufferManaged = 0x20, VertexBufferWriteOnly = 0x40, VertexBufferDynamic = 0x80,
        IndexBufferSystemMemory = 0x100, IndexBufferManaged = 0x200, IndexBufferWriteOnly = 0x400,
        IndexBufferDynamic = 0x800, VertexBufferShare = 0x1000, UseHardwareOnly = 0x2000, NPatches = 0x4000,
        SystemMemory = 0x110, Managed = 0x220, WriteOnly = 0x440, Dynamic = 0x880
    }

    [Flags]
    public enum MeshOptimizeFlags
    {
        None = 0, DeviceIndependent = 0x00400000, Compact = 0x01000000, AttributeSort = 0x02000000,
        VertexCache = 0x04000000, StripReorder = 0x08000000, IgnoreVertices = 0x10000000, DoNotSplit = 0x20000000
    }

    [Flags]
    public enum CreateFlags
    {
        None = 0, FpuPreserve = 0x2, Multithreaded = 0x4, PureDevice = 0x10, SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40, MixedVertexProcessing = 0x80
    }

    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3, NullReference = 4 }
    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }

    public enum MultisampleType
    {
        None = 0, NonMaskable = 1, TwoSamples = 2, ThreeSamples = 3, FourSamples = 4, FiveSamples = 5, SixSamples = 6,
        SevenSamples = 7, EightSamples = 8, NineSamples = 9, TenSamples = 10, ElevenSamples = 11, TwelveSamples = 12,
        ThirteenSamples = 13, FourteenSamples = 14, FifteenSamples = 15, SixteenSamples = 16
    }

    public enum CubeMapFace { PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }

    public enum DeclarationUsage
    {
        Position = 0, BlendWeight = 1, BlendIndices = 2, Normal = 3, PointSize = 4, TextureCoordinate = 5, Tangent = 6,
        Binormal = 7, TessellateFactor = 8, PositionTransformed = 9, Color = 10, Fog = 11, Depth = 12, Sample = 13
    }

    public enum DeclarationType
    {
        Float1 = 0, Float2 = 1, Float3 = 2, Float4 = 3, Color = 4, Ubyte4 = 5, Short2 = 6, Short4 = 7, UByte4N = 8,
        Short2N = 9, Short4N = 10, UShort2N = 11, UShort4N = 12, UDec3 = 13, Dec3N = 14, HalfTwo = 15,
        HalfFour = 16, Unused = 17
    }

    public enum DeclarationMethod { Default = 0, PartialU = 1, PartialV = 2, CrossUV = 3, UV = 4, Lookup = 5, LookupPresampled = 6 }

    [Flags]
    public enum ShaderFlags { None = 0, Debug = 1, SkipValidation = 2, SkipOptimization = 4, PackMatrixRowMajor = 8, PackMatrixColumnMajor = 16 }

    [Flags]
    public enum FX { None = 0, DoNotSaveState = 1, DoNotSaveShaderState = 2, DoNotSaveSamplerState = 4 }

    public enum FontWeight
    {
        DoNotCare = 0, Thin = 100, ExtraLight = 200, Light = 300, Normal = 400, Medium = 500, SemiBold = 600,
        Bold = 700, ExtraBold = 800, Heavy = 900
    }

    public enum CharacterSet { Ansi = 0, Default = 1, Symbol = 2 }
    public enum Precision { Default = 0, String = 1, Character = 2, Stroke = 3, TrueType = 4, Device = 5, Raster = 6, TrueTypeOnly = 7, Outline = 8 }
    public enum FontQuality { Default = 0, Draft = 1, Proof = 2, NonAntialiased = 3, Antialiased = 4, ClearType = 5, ClearTypeNatural = 6 }

    [Flags]
    public enum PitchAndFamily { Default = 0, Fixed = 1, Variable = 2, Roman = 16, Swiss = 32, Modern = 48, Script = 64, Decorative = 80 }

    [Flags]
    public enum DrawTextFormat
    {
        Top = 0, Left = 0, Center = 1, Right = 2, VerticalCenter = 4, Bottom = 8, WordBreak = 16, SingleLine = 32,
        ExpandTabs = 64, NoClip = 256, CalculateRectangle = 1024
    }

    public enum XFileFormat { Binary = 0, Text = 1, Compressed = 2 }
    public enum QueryType { VCache = 4, ResourceManager = 5, VertexStats = 6, Event = 8, Occlusion = 9 }

    [Flags]
    public enum Issue { End = 1, Begin = 2 }
}
