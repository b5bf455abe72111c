// Stand-in for SlimDX.Direct2D: factory, window/bitmap render targets, brushes, stroke styles and path
// geometries. The render targets accept every drawing call and draw nothing; geometries keep their figures.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SlimDX.Direct2D
{
    public enum PresentOptions { None = 0, RetainContents = 1, Immediately = 2 }
    public enum FigureBegin { Filled = 0, Hollow = 1 }
    public enum FigureEnd { Open = 0, Closed = 1 }
    public enum FillMode { Alternate = 0, Winding = 1 }
    public enum AntialiasMode { PerPrimitive = 0, Aliased = 1 }
    public enum DashStyle { Solid = 0, Dash = 1, Dot = 2, DashDot = 3, DashDotDot = 4, Custom = 5 }
    public enum CapStyle { Flat = 0, Square = 1, Round = 2, Triangle = 3 }
    public enum LineJoin { Miter = 0, Bevel = 1, Round = 2, MiterOrBevel = 3 }
    public enum FactoryType { SingleThreaded = 0, Multithreaded = 1 }

    public class Resource : IDisposable
    {
        public bool Disposed { get; private set; }
        /// <summary>
        /// Dispose here only sets the flag and nothing checks it, so a disposed resource stays
        /// usable; SlimDX releases the underlying COM object.
        /// </summary>
        public virtual void Dispose() { this.Disposed = true; }
    }

    public class Factory : Resource
    {
        public Factory() { }
        /// <summary>
        /// The factory type is ignored, and the factory holds no state.
        /// </summary>
        public Factory(FactoryType type) { }
    }

    public struct WindowRenderTargetProperties
    {
        public IntPtr Handle { get; set; }
        public Size PixelSize { get; set; }
        public PresentOptions PresentOptions { get; set; }
    }

    public struct StrokeStyleProperties
    {
        public CapStyle StartCap { get; set; }
        public CapStyle EndCap { get; set; }
        public CapStyle DashCap { get; set; }
        public LineJoin LineJoin { get; set; }
        public float MiterLimit { get; set; }
        public DashStyle DashStyle { get; set; }
        public float DashOffset { get; set; }
    }

    public struct RoundedRectangle
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        public float RadiusX { get; set; }
        public float RadiusY { get; set; }
    }

    public struct Ellipse
    {
        public Ellipse(PointF center, float radiusX, float radiusY) : this()
        {
            this.Center = center; this.RadiusX = radiusX; this.RadiusY = radiusY;
        }

        public PointF Center { get; set; }
        public float RadiusX { get; set; }
        public float RadiusY { get; set; }
    }

    public class StrokeStyle : Resource
    {
        public StrokeStyle(Factory factory, StrokeStyleProperties properties) : this(factory, properties, null) { }

        public StrokeStyle(Factory factory, StrokeStyleProperties properties, float[] dashes)
        {
            this.Factory = factory;
            this.Properties = properties;
            this.Dashes = dashes ?? new float[0];
        }

        public Factory Factory { get; private set; }
        public StrokeStyleProperties Properties { get; private set; }
        public float[] Dashes { get; private set; }
    }

    public class Brush : Resource
    {
        public RenderTarget RenderTarget { get; protected set; }
        public float Opacity { get; set; } = 1f;
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(RenderTarget renderTarget, Color4 color)
        {
            this.RenderTarget = renderTarget;
            this.Color = color;
        }

        public Color4 Color { get; set; }
    }

    public class Geometry : Resource
    {
        public Factory Factory { get; protected set; }
    }

    /// <summary>A path of figures; each figure is the list of its points and whether it is filled and closed.</summary>
    public class PathGeometry : Geometry
    {
        internal readonly List<List<PointF>> figures = new List<List<PointF>>();

        public PathGeometry(Factory factory) { this.Factory = factory; }

        public int FigureCount { get { return this.figures.Count; } }
        public int SegmentCount { get { int n = 0; foreach (List<PointF> f in this.figures) n += Math.Max(0, f.Count - 1); return n; } }

        /// <summary>
        /// Each call returns a new sink that adds to the same figure list, so a geometry can be
        /// opened again and again here; Direct2D lets a path geometry be opened only once.
        /// </summary>
        public GeometrySink Open() { return new GeometrySink(this); }
    }

    public class GeometrySink : Resource
    {
        private readonly PathGeometry geometry;
        private List<PointF> figure;

        internal GeometrySink(PathGeometry geometry) { this.geometry = geometry; }

        /// <summary>
        /// Ignored: no fill mode is stored.
        /// </summary>
        public void SetFillMode(FillMode mode) { }

        /// <summary>
        /// The begin style is not stored, so filled and hollow figures end up alike; a BeginFigure
        /// while a figure is open silently drops that figure, where Direct2D puts the sink into an
        /// error state.
        /// </summary>
        public void BeginFigure(PointF startPoint, FigureBegin style)
        {
            this.figure = new List<PointF> { startPoint };
        }

        /// <summary>
        /// Points added with no open figure are dropped without error; Direct2D puts the sink into
        /// an error state instead.
        /// </summary>
        public void AddLine(PointF point) { if (this.figure != null) this.figure.Add(point); }

        public void AddLines(PointF[] points) { if (this.figure != null) this.figure.AddRange(points); }

        public void EndFigure(FigureEnd style)
        {
            if (this.figure == null) return;
            if (style == FigureEnd.Closed && this.figure.Count > 1) this.figure.Add(this.figure[0]);
            this.geometry.figures.Add(this.figure);
            this.figure = null;
        }

        /// <summary>
        /// Close does nothing and reports success even after misuse; Direct2D reports the error
        /// state here.
        /// </summary>
        public Result Close() { return new Result(0); }
    }

    public class RenderTarget : Resource
    {
        public Factory Factory { get; protected set; }
        public Size PixelSize { get; protected set; }
        /// <summary>
        /// Size always equals the pixel size here, as it would at 96 DPI; Direct2D gives it in
        /// device-independent pixels scaled by the target's DPI.
        /// </summary>
        public SizeF Size { get { return this.PixelSize; } }
        public AntialiasMode AntialiasMode { get; set; }

        /// <summary>
        /// Every drawing, clearing and flushing call has an empty body, so nothing is ever
        /// rendered, and EndDraw always returns a Result of 0, unlike Direct2D, which draws to the
        /// window or bitmap and reports failures such as a lost device from EndDraw.
        /// </summary>
        public void BeginDraw() { }
        public Result EndDraw() { return new Result(0); }
        public void Flush() { }
        public void Clear() { }
        public void Clear(Color4 color) { }
        public void DrawLine(Brush brush, PointF point1, PointF point2) { }
        public void DrawLine(Brush brush, PointF point1, PointF point2, float strokeWidth) { }
        public void DrawLine(Brush brush, PointF point1, PointF point2, float strokeWidth, StrokeStyle strokeStyle) { }
        public void DrawLine(Brush brush, float x1, float y1, float x2, float y2) { }
        public void DrawLine(Brush brush, float x1, float y1, float x2, float y2, float strokeWidth) { }
        public void DrawLine(Brush brush, float x1, float y1, float x2, float y2, float strokeWidth, StrokeStyle strokeStyle) { }
        public void DrawRectangle(Brush brush, RectangleF rectangle) { }
        public void DrawRectangle(Brush brush, RectangleF rectangle, float strokeWidth) { }
        public void DrawRectangle(Brush brush, RectangleF rectangle, float strokeWidth, StrokeStyle strokeStyle) { }
        public void FillRectangle(Brush brush, RectangleF rectangle) { }
        public void DrawRoundedRectangle(Brush brush, RoundedRectangle rectangle) { }
        public void DrawRoundedRectangle(Brush brush, RoundedRectangle rectangle, float strokeWidth) { }
        public void DrawRoundedRectangle(Brush brush, RoundedRectangle rectangle, float strokeWidth, StrokeStyle strokeStyle) { }
        public void FillRoundedRectangle(Brush brush, RoundedRectangle rectangle) { }
        public void DrawEllipse(Brush brush, Ellipse ellipse) { }
        public void DrawEllipse(Brush brush, Ellipse ellipse, float strokeWidth) { }
        public void DrawEllipse(Brush brush, Ellipse ellipse, float strokeWidth, StrokeStyle strokeStyle) { }
        public void FillEllipse(Brush brush, Ellipse ellipse) { }
        public void DrawGeometry(Geometry geometry, Brush brush) { }
        public void DrawGeometry(Geometry geometry, Brush brush, float strokeWidth) { }
        public void DrawGeometry(Geometry geometry, Brush brush, float strokeWidth, StrokeStyle strokeStyle) { }
        public void FillGeometry(Geometry geometry, Brush brush) { }
        public void DrawText(string text, DirectWrite.TextFormat textFormat, RectangleF layoutRectangle, Brush defaultForegroundBrush) { }
        public void DrawBitmap(Bitmap bitmap) { }
        public void DrawBitmap(Bitmap bitmap, RectangleF destinationRectangle) { }
        public void DrawBitmap(Bitmap bitmap, RectangleF destinationRectangle, float opacity) { }

        public BitmapRenderTarget CreateCompatibleRenderTarget()
        {
            return new BitmapRenderTarget(this.Factory, this.PixelSize);
        }

        public BitmapRenderTarget CreateCompatibleRenderTarget(SizeF desiredSize)
        {
            // The desired size is rounded up and used as a pixel size; Direct2D takes it in
            // device-independent pixels.
            return new BitmapRenderTarget(this.Factory, System.Drawing.Size.Ceiling(desiredSize));
        }
    }

    public class WindowRenderTarget : RenderTarget
    {
        public WindowRenderTarget(Factory factory, WindowRenderTargetProperties properties)
        {
            this.Factory = factory;
            this.Handle = properties.Handle;
            this.PixelSize = properties.PixelSize;
        }

        public IntPtr Handle { get; private set; }
        /// <summary>
        /// Resize only records the new size and cannot fail.
        /// </summary>
        public Result Resize(Size pixelSize) { this.PixelSize = pixelSize; return new Result(0); }
    }

    public class BitmapRenderTarget : RenderTarget
    {
        internal BitmapRenderTarget(Factory factory, Size pixelSize)
        {
            this.Factory = factory;
            this.PixelSize = pixelSize;
            // The bitmap behind a compatible target stays blank, since the drawing calls do
            // nothing.
            this.Bitmap = new Bitmap(pixelSize);
        }

        public Bitmap Bitmap { get; private set; }
    }

    /// <summary>A device bitmap of a given pixel size.</summary>
    public class Bitmap : Resource
    {
        public Bitmap(Size pixelSize) { this.PixelSize = pixelSize; }
        public Size PixelSize { get; private set; }
        public SizeF Size { get { return this.PixelSize; } }
    }
}
