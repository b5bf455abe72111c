using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Interface scaling, tree-view font, screen and colour helpers.
    /// </summary>
    public static partial class My3DUtil
    {
        #region interface scaling

        /// <summary>Scales a control (form) and its children by the interface and text scales.</summary>
        public static void ScaleUI(Control ctrl)
        {
            if (ctrl == null)
                return;
            float scale = GUIScale;
            if (Math.Abs(scale - 1f) > 0.001f)
                ctrl.Scale(new SizeF(scale, scale));
            float fontScale = GUIScale * TextFontScale;
            if (Math.Abs(fontScale - 1f) > 0.001f && ctrl.Font != null)
                ctrl.Font = new Font(ctrl.Font.FontFamily, defaultFontSize * fontScale, ctrl.Font.Style);
        }

        /// <summary>Enlarges the images of a control's children to the interface scale.</summary>
        public static void HandleImage2(Control ctrl)
        {
            if (ctrl == null)
                return;
            float scale = GUIScale;
            foreach (Control child in ctrl.Controls)
            {
                ButtonBase button = child as ButtonBase;
                Label label = child as Label;
                PictureBox picture = child as PictureBox;
                Image image = button != null ? button.Image : label != null ? label.Image : picture != null ? picture.Image : null;
                if (image != null && scale > 1f)
                {
                    Image scaled = ScaleImage(image, scale);
                    if (button != null)
                        button.Image = scaled;
                    else if (label != null)
                        label.Image = scaled;
                    else
                        picture.Image = scaled;
                }
                HandleImage2(child);
            }
        }

        private static Image ScaleImage(Image image, float scale)
        {
            int w = Math.Max(1, (int)(image.Width * scale + 0.5f));
            int h = Math.Max(1, (int)(image.Height * scale + 0.5f));
            Bitmap bitmap = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(0, 0, w, h));
            }
            return bitmap;
        }

        /// <summary>Gives a tree node the interface-scaled default font.</summary>
        public static void CreateTreeViewNodeFont(TreeNode node)
        {
            if (node == null)
                return;
            float size = defaultFontSize * GUIScale * TextFontScale;
            FontStyle style = node.NodeFont != null ? node.NodeFont.Style : FontStyle.Regular;
            node.NodeFont = new Font(defaultFontFamilyName, size, style);
        }

        /// <summary>
        /// Gives a tree node the font of the tree (or the scaled default font) with the given style
        /// added (add true) or removed.
        /// </summary>
        public static void CreateTreeViewNodeFont(TreeView treeView, TreeNode node, FontStyle style, bool add)
        {
            if (node == null)
                return;
            Font baseFont = node.NodeFont;
            if (baseFont == null)
            {
                TreeView tv = treeView ?? node.TreeView;
                baseFont = tv != null ? tv.Font : new Font(defaultFontFamilyName, defaultFontSize * GUIScale * TextFontScale);
            }
            FontStyle newStyle = add ? (baseFont.Style | style) : (baseFont.Style & ~style);
            node.NodeFont = new Font(baseFont, newStyle);
        }

        /// <summary>Sets the row height of a tree view from its font and the tree-view item scale.</summary>
        public static void SetTreeViewItemHeight(TreeView treeView)
        {
            if (treeView == null)
                return;
            int height = (int)(Math.Max(treeView.Font.Height, defaultFontSize * 2f * GUIScale * TextFontScale) * treeViewItemScaleSet + 0.5f);
            treeView.ItemHeight = Math.Max(1, Math.Min(short.MaxValue, height));
        }

        /// <summary>The working area of the screen that contains the point (or the nearest screen).</summary>
        public static Rectangle GetContainingScreenRectangle(Point pt)
        {
            return Screen.FromPoint(pt).WorkingArea;
        }

        /// <summary>The working area of the screen the cursor is on.</summary>
        public static Rectangle GetCursorContainingScreenRectangle()
        {
            return GetContainingScreenRectangle(Cursor.Position);
        }

        #endregion interface scaling

        #region colours

        private static void ColorToHsl(Color c, out float h, out float s, out float l)
        {
            h = c.GetHue() / 360f;
            s = c.GetSaturation();
            l = c.GetBrightness();
        }

        private static Color HslToColor(int alpha, float h, float s, float l)
        {
            l = Math.Max(0f, Math.Min(1f, l));
            s = Math.Max(0f, Math.Min(1f, s));
            float r, g, b;
            if (s == 0)
            {
                r = g = b = l;
            }
            else
            {
                float q = l < 0.5f ? l * (1 + s) : l + s - l * s;
                float p = 2 * l - q;
                r = HueToRgb(p, q, h + 1f / 3f);
                g = HueToRgb(p, q, h);
                b = HueToRgb(p, q, h - 1f / 3f);
            }
            return Color.FromArgb(alpha, ToByte(r), ToByte(g), ToByte(b));
        }

        private static float HueToRgb(float p, float q, float t)
        {
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 0.5f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }

        private static int ToByte(float f)
        {
            return Math.Max(0, Math.Min(255, (int)(f * 255f + 0.5f)));
        }

        /// <summary>
        /// The colour of the same hue and saturation at the given brightness (HSL lightness 0..1):
        /// black at 0, the pure tone at 0.5, white at 1, linear in between. Alpha is kept.
        /// </summary>
        public static Color GetLinearColorByBrightness(Color color, float brightness)
        {
            float h, s, l;
            ColorToHsl(color, out h, out s, out l);
            return HslToColor(color.A, h, s, brightness);
        }

        /// <summary>The tone of the colour at brightness 0.5, from which brightness is varied linearly.</summary>
        public static Color GetTuningPointColor(Color color)
        {
            return GetLinearColorByBrightness(color, 0.5f);
        }

        /// <summary>Bilinear sample of a colour grid at relative position (u, v), both 0..1.</summary>
        public static Color SampleColor(float u, float v, Color[,] colors)
        {
            int w = colors.GetLength(0), h = colors.GetLength(1);
            if (w == 0 || h == 0)
                return Color.Empty;
            float x = Math.Max(0f, Math.Min(1f, u)) * (w - 1);
            float y = Math.Max(0f, Math.Min(1f, v)) * (h - 1);
            int x0 = (int)x, y0 = (int)y;
            int x1 = Math.Min(w - 1, x0 + 1), y1 = Math.Min(h - 1, y0 + 1);
            float fx = x - x0, fy = y - y0;
            Color c00 = colors[x0, y0], c10 = colors[x1, y0], c01 = colors[x0, y1], c11 = colors[x1, y1];
            Func<int, int, int, int, int> mix = (a, b, c, d) =>
                Math.Max(0, Math.Min(255, (int)((a * (1 - fx) + b * fx) * (1 - fy) + (c * (1 - fx) + d * fx) * fy + 0.5f)));
            return Color.FromArgb(mix(c00.A, c10.A, c01.A, c11.A), mix(c00.R, c10.R, c01.R, c11.R),
                mix(c00.G, c10.G, c01.G, c11.G), mix(c00.B, c10.B, c01.B, c11.B));
        }

        /// <summary>
        /// count shades of a colour, from the colour itself moving 0.3 in brightness toward the
        /// middle grey range (darker for light colours, lighter for dark ones).
        /// </summary>
        public static Color[] GetGradientColors(Color color, int count)
        {
            count = Math.Max(1, count);
            Color[] colors = new Color[count];
            float brightness = color.GetBrightness();
            float direction = brightness > 0.5f ? -1f : 1f;
            for (int i = 0; i < count; i++)
            {
                float b = brightness + direction * 0.3f * i / Math.Max(1, count - 1);
                colors[i] = GetLinearColorByBrightness(color, b);
            }
            return colors;
        }

        #endregion colours
    }
}
