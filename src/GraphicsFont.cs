using System;
using System.Drawing;
using SlimDX.Direct3D9;
using LanlaNor;

/// <summary>
/// Text drawn on a Direct3D device (the font helper of the DirectX sample framework), drawn
/// through a sprite font once the device objects are initialized.
/// </summary>
public class GraphicsFont : IDisposable
{
    private readonly string fontName;
    private readonly FontStyle fontStyle;
    private readonly int fontSize;
    private readonly bool digitOnly;
    private SpriteFont spriteFont;

    public GraphicsFont(string fontName, FontStyle style, int size) : this(fontName, style, size, false)
    {
    }

    public GraphicsFont(string fontName, FontStyle style, int size, bool digitOnly)
    {
        this.fontName = fontName;
        this.fontStyle = style;
        this.fontSize = size;
        this.digitOnly = digitOnly;
    }

    public string FontName { get { return fontName; } }
    public FontStyle Style { get { return fontStyle; } }
    public int Size { get { return fontSize; } }
    public bool DigitOnly { get { return digitOnly; } }

    public void InitializeDeviceObjects(Device device)
    {
        this.spriteFont = new SpriteFont(this.fontSize, device);
    }

    public void RestoreDeviceObjects(object sender, EventArgs e)
    {
        if (this.spriteFont != null)
            this.spriteFont.LoadContent();
    }

    public void InvalidateDeviceObjects()
    {
        if (this.spriteFont != null)
            this.spriteFont.UnloadContent();
    }

    public void DeleteDevice()
    {
        this.spriteFont = null;
    }

    /// <summary>Draws the text with its top-left corner at (x, y).</summary>
    public void DrawText(float x, float y, Color color, string text)
    {
        if (this.spriteFont == null || text == null)
            return;
        this.spriteFont.DrawText((int)x, (int)y, color, text);
    }

    public void Dispose(object sender, EventArgs e)
    {
        this.DeleteDevice();
    }

    public void Dispose()
    {
        this.DeleteDevice();
    }
}
