// Stand-in for SlimDX.Direct3D9: Effect (parameter values are kept, techniques run one pass that draws
// nothing), Sprite, Font (text is measured with System.Drawing, nothing is drawn; the device keeps the texts) and Line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SlimDX.Direct3D9
{
    /// <summary>Names a parameter, technique or pass of an effect; a string converts to a handle.</summary>
    public class EffectHandle
    {
        public EffectHandle(string name) { this.Name = name; }

        public string Name { get; private set; }

        public static implicit operator EffectHandle(string name) { return name == null ? null : new EffectHandle(name); }
        public override string ToString() { return this.Name; }
    }

    public struct Macro
    {
        public string Name { get; set; }
        public string Definition { get; set; }
    }

    public interface Include
    {
        void Open(IncludeType type, string fileName, out Stream stream);
        void Close(Stream stream);
    }

    public enum IncludeType { Local = 0, System = 1 }

    public class EffectPool : IDisposable
    {
        public void Dispose() { }
    }

    public class Effect : Resource
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private Effect(Device device, string source)
        {
            this.Device = device;
            this.Source = source ?? string.Empty;
        }

        /// <summary>The effect's source text as given.</summary>
        public string Source { get; private set; }
        public EffectHandle Technique { get; set; }

        /// <summary>
        /// Stores the source without compiling it, so invalid source raises no error, unlike
        /// SlimDX, which throws when compilation fails; the flags, defines, includes and pool are
        /// ignored.
        /// </summary>
        public static Effect FromString(Device device, string sourceData, ShaderFlags flags)
        {
            return new Effect(device, sourceData);
        }

        public static Effect FromString(Device device, string sourceData, Macro[] preprocessorDefines, Include includeFile, string skipConstants, ShaderFlags flags, EffectPool pool)
        {
            return new Effect(device, sourceData);
        }

        public static Effect FromStream(Device device, Stream stream, Macro[] preprocessorDefines, Include includeFile, string skipConstants, ShaderFlags flags, EffectPool pool, out string compilationErrors)
        {
            compilationErrors = string.Empty;
            return new Effect(device, new StreamReader(stream).ReadToEnd());
        }

        public static Effect FromStream(Device device, Stream stream, ShaderFlags flags)
        {
            return new Effect(device, new StreamReader(stream).ReadToEnd());
        }

        public static Effect FromFile(Device device, string fileName, ShaderFlags flags)
        {
            return new Effect(device, File.ReadAllText(fileName));
        }

        public EffectHandle GetTechnique(string name) { return new EffectHandle(name); }
        /// <summary>
        /// Any index gives a handle here, whereas SlimDX gives null for an index past the last
        /// technique.
        /// </summary>
        public EffectHandle GetTechnique(int index) { return new EffectHandle("technique" + index); }
        /// <summary>
        /// Any name gives a handle and the parent handle is ignored; SlimDX gives null for a name
        /// the effect does not declare.
        /// </summary>
        public EffectHandle GetParameter(EffectHandle parameter, string name) { return new EffectHandle(name); }

        public Result SetValue<T>(EffectHandle parameter, T value) where T : struct { this.values[parameter.Name] = value; return ResultCode.Success; }
        public Result SetValue<T>(EffectHandle parameter, T[] values) where T : struct { this.values[parameter.Name] = values.Clone(); return ResultCode.Success; }
        public Result SetTexture(EffectHandle parameter, BaseTexture texture) { this.values[parameter.Name] = texture; return ResultCode.Success; }
        public Result SetString(EffectHandle parameter, string value) { this.values[parameter.Name] = value; return ResultCode.Success; }

        public T GetValue<T>(EffectHandle parameter) where T : struct
        {
            object value;
            return this.values.TryGetValue(parameter.Name, out value) && value is T ? (T)value : default(T);
        }

        public BaseTexture GetTexture(EffectHandle parameter)
        {
            object value;
            return this.values.TryGetValue(parameter.Name, out value) ? value as BaseTexture : null;
        }

        /// <summary>Starts the technique; it has one pass.</summary>
        public int Begin() { return 1; }
        public int Begin(FX flags) { return 1; }
        public Result BeginPass(int pass) { return ResultCode.Success; }
        public Result CommitChanges() { return ResultCode.Success; }
        public Result EndPass() { return ResultCode.Success; }
        public Result End() { return ResultCode.Success; }
        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }

    public class Sprite : Resource
    {
        public Sprite(Device device)
        {
            this.Device = device;
            this.Transform = Matrix.Identity;
        }

        public Matrix Transform { get; set; }

        public Result Begin(SpriteFlags flags) { return ResultCode.Success; }
        public Result End() { return ResultCode.Success; }
        public Result Flush() { return ResultCode.Success; }
        /// <summary>
        /// Each Draw overload returns success without drawing, while SlimDX queues the sprite to be
        /// drawn at End or Flush.
        /// </summary>
        public Result Draw(Texture texture, Color4 color) { return ResultCode.Success; }
        public Result Draw(Texture texture, Rectangle? sourceRectangle, Color4 color) { return ResultCode.Success; }
        public Result Draw(Texture texture, Vector3? center, Vector3? position, Color4 color) { return ResultCode.Success; }
        public Result Draw(Texture texture, Rectangle? sourceRectangle, Vector3? center, Vector3? position, Color4 color) { return ResultCode.Success; }
        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }

    /// <summary>Device text: measuring uses the matching GDI font; drawing draws nothing.</summary>
    public class Font : Resource
    {
        private readonly System.Drawing.Font gdiFont;

        public Font(Device device, int height, int width, FontWeight weight, int mipLevels, bool italic, CharacterSet characterSet, Precision precision, FontQuality quality, PitchAndFamily pitchAndFamily, string faceName)
        {
            this.Device = device;
            // Width, mip levels, character set, precision, quality and pitch are ignored, and the
            // height's sign is dropped, though Direct3D reads a negative height as character
            // height rather than cell height.
            FontStyle style = (weight >= FontWeight.SemiBold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular);
            this.gdiFont = new System.Drawing.Font(string.IsNullOrEmpty(faceName) ? SystemFonts.DefaultFont.FontFamily.Name : faceName, Math.Max(1, Math.Abs(height)), style, GraphicsUnit.Pixel);
        }

        public Font(Device device, System.Drawing.Font font)
        {
            this.Device = device;
            this.gdiFont = (System.Drawing.Font)font.Clone();
        }

        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format)
        {
            // The format is ignored, so word breaks and alignment do not change the measured size
            // as they would in SlimDX.
            Size size = TextRenderer.MeasureText(text ?? string.Empty, this.gdiFont);
            return new Rectangle(0, 0, size.Width, size.Height);
        }

        public int DrawString(Sprite sprite, string text, int x, int y, Color4 color)
        {
            this.Device?.Texts.Add(new KeyValuePair<string, Point>(text, new Point(x, y)));
            this.Device?.TextColors.Add(color);
            return this.MeasureString(sprite, text, DrawTextFormat.Left).Height;
        }

        public int DrawString(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color4 color)
        {
            this.Device?.Texts.Add(new KeyValuePair<string, Point>(text, rect.Location));
            this.Device?.TextColors.Add(color);
            return this.MeasureString(sprite, text, format).Height;
        }

        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }

        public override void Dispose()
        {
            this.gdiFont.Dispose();
            base.Dispose();
        }
    }

    public class Line : Resource
    {
        public Line(Device device)
        {
            this.Device = device;
            this.Width = 1f;
            this.PatternScale = 1f;
            this.Pattern = -1;
        }

        public float Width { get; set; }
        public int Pattern { get; set; }
        public float PatternScale { get; set; }
        public bool Antialias { get; set; }
        public bool GLLines { get; set; }

        public Result Begin() { return ResultCode.Success; }
        public Result End() { return ResultCode.Success; }
        /// <summary>
        /// Only the color is recorded; the vertices are ignored and nothing is drawn.
        /// </summary>
        public Result Draw(Vector2[] vertices, Color4 color) { this.Device?.LineColors.Add(color); return ResultCode.Success; }
        public Result DrawTransformed(Vector3[] vertices, Matrix transform, Color4 color) { this.Device?.LineColors.Add(color); return ResultCode.Success; }
        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }
}
