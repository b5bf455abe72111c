using System.IO;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Writes a height map as a DirectDraw Surface file: one 32-bit float channel per texel
    /// (D3DFMT_R32F), no mipmaps. heights[x, y] is the texel in column x and row y; rows are
    /// written top to bottom.
    /// </summary>
    public class DdsFile
    {
        private const uint DDS_MAGIC = 0x20534444; // "DDS "
        private const uint DDSD_CAPS = 0x1, DDSD_HEIGHT = 0x2, DDSD_WIDTH = 0x4, DDSD_PITCH = 0x8, DDSD_PIXELFORMAT = 0x1000;
        private const uint DDPF_FOURCC = 0x4;
        private const uint DDSCAPS_TEXTURE = 0x1000;
        private const uint D3DFMT_R32F = 114;

        public void Save(BinaryWriter writer, float[,] heights)
        {
            int width = heights.GetLength(0);
            int height = heights.GetLength(1);

            writer.Write(DDS_MAGIC);
            // DDS_HEADER, 124 bytes
            writer.Write((uint)124);
            writer.Write(DDSD_CAPS | DDSD_HEIGHT | DDSD_WIDTH | DDSD_PITCH | DDSD_PIXELFORMAT);
            writer.Write((uint)height);
            writer.Write((uint)width);
            writer.Write((uint)(width * 4)); // pitch: bytes per row
            writer.Write((uint)0); // depth
            writer.Write((uint)0); // mipmap count
            for (int i = 0; i < 11; i++)
            {
                writer.Write((uint)0); // reserved
            }
            // DDS_PIXELFORMAT, 32 bytes
            writer.Write((uint)32);
            writer.Write(DDPF_FOURCC);
            writer.Write(D3DFMT_R32F);
            for (int i = 0; i < 5; i++)
            {
                writer.Write((uint)0); // bit count and channel masks, unused with a FourCC
            }
            writer.Write(DDSCAPS_TEXTURE);
            for (int i = 0; i < 4; i++)
            {
                writer.Write((uint)0); // caps2, caps3, caps4, reserved
            }

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    writer.Write(heights[x, y]);
                }
            }
            writer.Flush();
        }
    }
}
