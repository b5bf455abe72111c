// Stand-in for SlimDX.Direct3D9: textures and surfaces with real pixel memory (per mip level, Direct3D's
// in-memory layout, A8R8G8B8 for images), loading images through System.Drawing; RenderToSurface and
// RenderToEnvironmentMap accept their scenes (nothing is rendered).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("LanlaNor")]

namespace SlimDX.Direct3D9
{
    public struct SurfaceDescription
    {
        public Format Format { get; set; }
        public ResourceType Type { get; set; }
        public Usage Usage { get; set; }
        public Pool Pool { get; set; }
        public MultisampleType MultisampleType { get; set; }
        public int MultisampleQuality { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public enum ResourceType { Surface = 1, Volume = 2, Texture = 3, VolumeTexture = 4, CubeTexture = 5, VertexBuffer = 6, IndexBuffer = 7 }

    public enum ImageFileFormat { Bmp = 0, Jpg = 1, Tga = 2, Png = 3, Dds = 4, Ppm = 5, Dib = 6, Hdr = 7, Pfm = 8 }

    /// <summary>One 2D block of pixel memory: a texture level, or a surface of its own.</summary>
    public class Surface : Resource
    {
        internal byte[] data;
        internal readonly int pitch;

        internal Surface(Device device, int width, int height, Format format, Usage usage, Pool pool)
        {
            this.Device = device;
            this.pitch = width * BytesPerPixel(format);
            this.Description = new SurfaceDescription { Width = width, Height = height, Format = format, Usage = usage, Pool = pool, Type = ResourceType.Surface };
        }

        public SurfaceDescription Description { get; private set; }

        /// <summary>Filled by the owning texture when this level is first used (mip levels are derived from the level above).</summary>
        internal Func<Surface, byte[]> source;

        internal byte[] Data
        {
            get
            {
                if (this.data == null)
                {
                    this.data = this.source != null ? this.source(this) : null;
                    if (this.data == null)
                    {
                        this.data = new byte[this.pitch * this.Description.Height];
                    }
                }
                return this.data;
            }
        }

        internal static int BytesPerPixel(Format format)
        {
            switch (format)
            {
                case Format.A8: case Format.L8: return 1;
                case Format.R5G6B5: case Format.X1R5G5B5: case Format.A1R5G5B5: case Format.A4R4G4B4: case Format.R16F:
                case Format.D16: case Format.D16Lockable: case Format.D15S1: case Format.Index16:
                    return 2;
                case Format.R8G8B8: return 3;
                case Format.G32R32F: case Format.A16B16G16R16F: return 8;
                case Format.A32B32G32R32F: return 16;
                default: return 4;
            }
        }

        public DataRectangle LockRectangle(LockFlags flags)
        {
            return new DataRectangle(this.pitch, Memory.Open(this.Data, 0));
        }

        public Result UnlockRectangle() { return ResultCode.Success; }

        /// <summary>The pixels as a 32-bit ARGB bitmap (only 32-bit formats keep colour; others come out black).</summary>
        internal Bitmap ToBitmap()
        {
            int w = this.Description.Width, h = this.Description.Height;
            Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            if (BytesPerPixel(this.Description.Format) == 4)
            {
                BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] src = this.Data;
                bool opaque = this.Description.Format == Format.X8R8G8B8;
                for (int y = 0; y < h; y++)
                {
                    if (opaque)
                    {
                        for (int x = 0; x < w; x++) src[y * this.pitch + x * 4 + 3] = 255;
                    }
                    Marshal.Copy(src, y * this.pitch, bd.Scan0 + y * bd.Stride, w * 4);
                }
                bitmap.UnlockBits(bd);
            }
            return bitmap;
        }

        public static Result ToFile(Surface surface, string fileName, ImageFileFormat format)
        {
            using (Bitmap bitmap = surface.ToBitmap())
            {
                // Only Jpg and Png keep their format; every other ImageFileFormat, Dds, Tga and
                // Hdr included, is written as a BMP. D3DX writes the chosen file format.
                bitmap.Save(fileName, BaseTexture.GdiFormat(format));
            }
            return ResultCode.Success;
        }

        public static DataStream ToStream(Surface surface, ImageFileFormat format)
        {
            MemoryStream ms = new MemoryStream();
            using (Bitmap bitmap = surface.ToBitmap())
            {
                bitmap.Save(ms, BaseTexture.GdiFormat(format));
            }
            byte[] bytes = ms.ToArray();
            return new DataStream(bytes, true, true);
        }

        public static Surface CreateRenderTarget(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool lockable)
        {
            // The multisample type, quality and lockable flag are ignored, so the description
            // shows no multisampling; D3D creates the surface with them.
            return new Surface(device, width, height, format, Usage.RenderTarget, Pool.Default);
        }

        public static Surface CreateOffscreenPlain(Device device, int width, int height, Format format, Pool pool)
        {
            return new Surface(device, width, height, format, Usage.None, pool);
        }
    }

    public class BaseTexture : Resource
    {
        public int LevelCount { get; protected set; }

        internal static int FullChain(int width, int height)
        {
            int levels = 1;
            for (int size = Math.Max(width, height); size > 1; size >>= 1) levels++;
            return levels;
        }

        internal static ImageFormat GdiFormat(ImageFileFormat format)
        {
            switch (format)
            {
                case ImageFileFormat.Jpg: return ImageFormat.Jpeg;
                case ImageFileFormat.Png: return ImageFormat.Png;
                default: return ImageFormat.Bmp;
            }
        }
    }

    public class Texture : BaseTexture
    {
        private readonly Surface[] levels;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            this.Device = device;
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            this.LevelCount = numLevels <= 0 ? FullChain(width, height) : numLevels;
            this.levels = new Surface[this.LevelCount];
            for (int i = 0; i < this.LevelCount; i++)
            {
                this.levels[i] = new Surface(device, Math.Max(1, width >> i), Math.Max(1, height >> i), format, usage, pool);
                if (i > 0)
                {
                    Surface above = this.levels[i - 1];
                    // The lower levels are not filled when the texture is created. A level is
                    // built on its first read from the level above, and only if that level already
                    // has memory. Once built, it is not rebuilt when the level above changes.
                    this.levels[i].source = s => above.data == null ? null : HalfSize(above);
                }
            }
        }

        /// <summary>A mip level made from the level above by averaging 2x2 blocks (32-bit formats only).</summary>
        private static byte[] HalfSize(Surface above)
        {
            if (Surface.BytesPerPixel(above.Description.Format) != 4) return null;
            int w = Math.Max(1, above.Description.Width / 2), h = Math.Max(1, above.Description.Height / 2);
            int aw = above.Description.Width, ah = above.Description.Height;
            byte[] src = above.Data, dst = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            for (int c = 0; c < 4; c++)
            {
                int x0 = Math.Min(2 * x, aw - 1), x1 = Math.Min(2 * x + 1, aw - 1), y0 = Math.Min(2 * y, ah - 1), y1 = Math.Min(2 * y + 1, ah - 1);
                int sum = src[y0 * above.pitch + x0 * 4 + c] + src[y0 * above.pitch + x1 * 4 + c] + src[y1 * above.pitch + x0 * 4 + c] + src[y1 * above.pitch + x1 * 4 + c];
                dst[(y * w + x) * 4 + c] = (byte)(sum / 4);
            }
            return dst;
        }

        public Surface GetSurfaceLevel(int level) { return this.levels[level]; }
        public SurfaceDescription GetLevelDescription(int level) { return this.levels[level].Description; }
        public DataRectangle LockRectangle(int level, LockFlags flags) { return this.levels[level].LockRectangle(flags); }
        public Result UnlockRectangle(int level) { Unlocking?.Invoke(this, level); return ResultCode.Success; }

        /// <summary>Stand-in only (not public API): raised by UnlockRectangle, so a copy of locked pixels can be written back.</summary>
        internal static Action<Texture, int> Unlocking;

        public static Texture FromFile(Device device, string fileName)
        {
            return FromFile(device, fileName, -1, -1, -1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Default, Filter.Default, 0);
        }

        /// <summary>
        /// The filter and mipFilter arguments are ignored, and every loaded texture is A8R8G8B8
        /// whatever format is asked for; D3DX converts to the requested format and filters with the
        /// given filters.
        /// </summary>
        public static Texture FromFile(Device device, string fileName, int width, int height, int numLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (Image image = Image.FromFile(fileName))
            {
                return FromImage(device, image, width, height, numLevels, usage, format, pool, colorKey);
            }
        }

        public static Texture FromStream(Device device, Stream stream)
        {
            return FromStream(device, stream, -1, -1, -1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Default, Filter.Default, 0);
        }

        public static Texture FromStream(Device device, Stream stream, int width, int height, int numLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (Image image = Image.FromStream(stream))
            {
                return FromImage(device, image, width, height, numLevels, usage, format, pool, colorKey);
            }
        }

        public static Texture FromMemory(Device device, byte[] memory)
        {
            using (MemoryStream ms = new MemoryStream(memory))
            {
                return FromStream(device, ms);
            }
        }

        /// <summary>Decodes the image into level 0 as A8R8G8B8; a width/height of 0 or less keeps the image's size.</summary>
        private static Texture FromImage(Device device, Image image, int width, int height, int numLevels, Usage usage, Format format, Pool pool, int colorKey)
        {
            int w = width > 0 ? width : image.Width;
            int h = height > 0 ? height : image.Height;
            // The format argument is replaced by A8R8G8B8 here, so GetLevelDescription reports
            // A8R8G8B8 even when another format was requested.
            Texture texture = new Texture(device, w, h, numLevels, usage, Format.A8R8G8B8, pool);
            Surface level0 = texture.levels[0];
            using (Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                if (w == image.Width && h == image.Height && image is Bitmap)
                {
                    // Same size: the pixels are converted, not blended, so alpha and colour stay exact.
                    using (Bitmap source = ((Bitmap)image).Clone(new Rectangle(0, 0, w, h), PixelFormat.Format32bppArgb))
                    {
                        BitmapData sd = source.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                        BitmapData dd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                        byte[] row = new byte[w * 4];
                        for (int y = 0; y < h; y++)
                        {
                            Marshal.Copy(sd.Scan0 + y * sd.Stride, row, 0, row.Length);
                            Marshal.Copy(row, 0, dd.Scan0 + y * dd.Stride, row.Length);
                        }
                        source.UnlockBits(sd);
                        bitmap.UnlockBits(dd);
                    }
                }
                else
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(image, new Rectangle(0, 0, w, h));
                    }
                }
                BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] data = level0.Data;
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(bd.Scan0 + y * bd.Stride, data, y * level0.pitch, w * 4);
                }
                bitmap.UnlockBits(bd);
                if (colorKey != 0)
                {
                    for (int i = 0; i < data.Length; i += 4)
                    {
                        if (BitConverter.ToInt32(data, i) == colorKey)
                        {
                            data[i] = data[i + 1] = data[i + 2] = data[i + 3] = 0;
                        }
                    }
                }
            }
            return texture;
        }

        public static Result ToFile(Texture texture, string fileName, ImageFileFormat format)
        {
            return Surface.ToFile(texture.levels[0], fileName, format);
        }

        public static DataStream ToStream(Texture texture, ImageFileFormat format)
        {
            return Surface.ToStream(texture.levels[0], format);
        }
    }

    public class CubeTexture : BaseTexture
    {
        private readonly Texture[] faces = new Texture[6];

        public CubeTexture(Device device, int edgeLength, int levelCount, Usage usage, Format format, Pool pool)
        {
            this.Device = device;
            for (int i = 0; i < 6; i++)
            {
                this.faces[i] = new Texture(device, edgeLength, edgeLength, levelCount, usage, format, pool);
            }
            this.LevelCount = this.faces[0].LevelCount;
        }

        public Surface GetCubeMapSurface(CubeMapFace face, int level) { return this.faces[(int)face].GetSurfaceLevel(level); }
        public SurfaceDescription GetLevelDescription(int level) { return this.faces[0].GetLevelDescription(level); }
        public DataRectangle LockRectangle(CubeMapFace face, int level, LockFlags flags) { return this.faces[(int)face].LockRectangle(level, flags); }
        public Result UnlockRectangle(CubeMapFace face, int level) { return ResultCode.Success; }
    }

    /// <summary>Renders a scene into a surface: accepted, nothing is drawn, the surface keeps its pixels.</summary>
    public class RenderToSurface : Resource
    {
        public RenderToSurface(Device device, int width, int height, Format format)
            : this(device, width, height, format, false, Format.Unknown) { }

        public RenderToSurface(Device device, int width, int height, Format format, Format depthStencilFormat)
            : this(device, width, height, format, depthStencilFormat != Format.Unknown, depthStencilFormat) { }

        public RenderToSurface(Device device, int width, int height, Format format, bool depthStencil, Format depthStencilFormat)
        {
            this.Device = device;
            this.Width = width;
            this.Height = height;
            this.Format = format;
            this.DepthStencilFormat = depthStencilFormat;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Format Format { get; private set; }
        public Format DepthStencilFormat { get; private set; }

        public Result BeginScene(Surface renderSurface, Viewport viewport) { return ResultCode.Success; }
        public Result EndScene(Filter mipFilter) { return ResultCode.Success; }
        public void OnLostDevice() { }
        public void OnResetDevice() { }
    }

    /// <summary>Renders the six faces of an environment map: accepted, nothing is drawn.</summary>
    public class RenderToEnvironmentMap : Resource
    {
        public RenderToEnvironmentMap(Device device, int size, int mipLevels, Format format, Format depthStencilFormat)
            : this(device, size, mipLevels, format, depthStencilFormat != Format.Unknown, depthStencilFormat) { }

        public RenderToEnvironmentMap(Device device, int size, int mipLevels, Format format, bool depthStencil, Format depthStencilFormat)
        {
            this.Device = device;
            // The mip level count, the format and the depth stencil arguments are not kept; only
            // the size is stored.
            this.Size = size;
        }

        public int Size { get; private set; }

        public Result BeginCube(CubeTexture texture) { return ResultCode.Success; }
        public Result BeginSphere(Texture texture) { return ResultCode.Success; }
        public Result BeginHemisphere(Texture positiveZTexture, Texture negativeZTexture) { return ResultCode.Success; }
        public Result BeginParabolic(Texture positiveZTexture, Texture negativeZTexture) { return ResultCode.Success; }
        public Result Face(CubeMapFace face, Filter mipFilter) { return ResultCode.Success; }
        public Result End(Filter mipFilter) { return ResultCode.Success; }
        public void OnLostDevice() { }
        public void OnResetDevice() { }
    }
}
