/*
 * Draws bold text with Direct3D9 by passing a Font through a Sprite batch, both built on one
 * device by the constructor. LoadContent and UnloadContent forward device reset and loss to both
 * objects, so they belong around a device reset. DrawText measures the string, then draws it in a
 * box placed at x, y.
 */
using SlimDX.Direct3D9;
using System.Drawing;
using SlimDX;

namespace LanlaNor {
    public class SpriteFont {
        private Sprite fontSprite;
        private SlimDX.Direct3D9.Font levelFont;
        public int size;
        public Device device;

        public SpriteFont(int size, Device device) {
            this.size = size;
            this.device = device;
            Initialize(device);
        }

        public void Initialize(Device device) {
            fontSprite = new Sprite(device);
            levelFont = new SlimDX.Direct3D9.Font(device, size, 0, SlimDX.Direct3D9.FontWeight.Bold, 0, false, CharacterSet.Default, SlimDX.Direct3D9.Precision.Default, SlimDX.Direct3D9.FontQuality.ClearTypeNatural, SlimDX.Direct3D9.PitchAndFamily.Default, "");
        }

        public void LoadContent() {
            fontSprite.OnResetDevice();
            levelFont.OnResetDevice();
        }

        public void UnloadContent() {
            fontSprite.OnLostDevice();
            levelFont.OnLostDevice();
        }

        public void DrawText(int x, int y, Color color, string scoreText) {
            DrawTextFormat drawTextFormat = new DrawTextFormat();
            DrawText(x, y, color, scoreText, drawTextFormat);
        }

        public void DrawText(int x, int y, Color color, string scoreText, DrawTextFormat drawTextFormat) {
            // Each call opens and closes its own alpha-blended batch.
            fontSprite.Begin(SpriteFlags.AlphaBlend | SpriteFlags.SortTexture);
            Rectangle rect = levelFont.MeasureString(fontSprite, scoreText, drawTextFormat);
            // Keeps only the measured width and height and moves the box so its top-left corner is
            // at x, y.
            rect = new Rectangle(x, y, rect.Width, rect.Height);
            levelFont.DrawString(fontSprite, scoreText, rect, drawTextFormat, new Color4(color));
            fontSprite.End();
        }


        public Rectangle GetDisplayRect(string str) {
            // Measures with no format flags, so the size can differ from text drawn with other
            // flags.
            return levelFont.MeasureString(fontSprite, str, 0);
        }
    }
}
