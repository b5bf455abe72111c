/*
 * Stores a Width by Height image as one flat row-major array of colour vectors. Enumerating the
 * buffer yields each pixel position once, row by row, so a caller can loop over every pixel and
 * store its colour through SetColor.
 */
using System.Collections;
using System.Collections.Generic;

namespace EmbreeSample
{
    /// <summary>
    /// Image of Width x Height colours; enumerating it yields every pixel position once.
    /// </summary>
    public class PixelBuffer : IEnumerable<System.Drawing.Point>
    {
        private readonly Vector[] colors;

        public PixelBuffer(int width, int height)
        {
            Width = width;
            Height = height;
            colors = new Vector[width * height];
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public void SetColor(System.Drawing.Point pixel, Vector color)
        {
            // Row-major index, for example pixel (3, 2) in a 10-wide image goes to slot 2 * 10 + 3
            // = 23.
            colors[pixel.Y * Width + pixel.X] = color;
        }

        public IEnumerator<System.Drawing.Point> GetEnumerator()
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    yield return new System.Drawing.Point(x, y);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
