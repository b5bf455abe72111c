// Stand-in for SlimDX.DirectWrite: the factory and text formats the Direct2D overlay passes around.
using System;

namespace SlimDX.DirectWrite
{
    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, Regular = 400, Normal = 400, Medium = 500, SemiBold = 600, Bold = 700, ExtraBold = 800, Black = 900 }
    public enum FontStyle { Normal = 0, Oblique = 1, Italic = 2 }
    public enum FontStretch { Undefined = 0, UltraCondensed = 1, ExtraCondensed = 2, Condensed = 3, SemiCondensed = 4, Normal = 5, Medium = 5, SemiExpanded = 6, Expanded = 7, ExtraExpanded = 8, UltraExpanded = 9 }
    public enum TextAlignment { Leading = 0, Trailing = 1, Center = 2 }
    public enum ParagraphAlignment { Near = 0, Far = 1, Center = 2 }
    public enum FactoryType { Shared = 0, Isolated = 1 }

    public class Factory : IDisposable
    {
        public Factory() { }
        /// <summary>
        /// The type is ignored and no DirectWrite factory is created; Dispose frees nothing.
        /// </summary>
        public Factory(FactoryType type) { }
        public void Dispose() { }
    }

    public class TextFormat : IDisposable
    {
        public TextFormat(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName)
        {
            this.FontFamilyName = fontFamilyName;
            this.FontWeight = fontWeight;
            this.FontStyle = fontStyle;
            this.FontStretch = fontStretch;
            this.FontSize = fontSize;
            this.LocaleName = localeName;
        }

        public string FontFamilyName { get; private set; }
        public FontWeight FontWeight { get; private set; }
        public FontStyle FontStyle { get; private set; }
        public FontStretch FontStretch { get; private set; }
        public float FontSize { get; private set; }
        public string LocaleName { get; private set; }
        public TextAlignment TextAlignment { get; set; }
        public ParagraphAlignment ParagraphAlignment { get; set; }
        public void Dispose() { }
    }
}
