using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// The snapshot form as the graphic window uses it, with the random normal map the ambient
        /// occlusion pass samples.
        /// </summary>
        public partial class SnapShotFormDerived : SnapShotForm
        {
            private static Texture randomNormalMap;
            private static Device randomNormalMapDevice;
            private const int RandomNormalMapSize = 64;

            public SnapShotFormDerived(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(graphicWindow, parentForm)
            {
            }

            /// <summary>
            /// A 64 x 64 texture of random unit vectors packed as colours (0.5 + 0.5 * n), made
            /// once per device with a fixed seed so successive shots get the same noise.
            /// </summary>
            public static Texture GetRandomNormalMap(Device device)
            {
                if (randomNormalMap != null && randomNormalMapDevice == device && !randomNormalMap.Disposed)
                {
                    return randomNormalMap;
                }
                Random rnd = new Random(1234);
                Texture texture = new Texture(device, RandomNormalMapSize, RandomNormalMapSize, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                DataRectangle data = texture.LockRectangle(0, LockFlags.None);
                for (int y = 0; y < RandomNormalMapSize; y++)
                {
                    data.Data.Seek(y * data.Pitch, System.IO.SeekOrigin.Begin);
                    for (int x = 0; x < RandomNormalMapSize; x++)
                    {
                        Vector3 n = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1);
                        if (n.X * n.X + n.Y * n.Y + n.Z * n.Z < 1e-6f)
                        {
                            n = new Vector3(0, 0, 1);
                        }
                        n.Normalize();
                        // A8R8G8B8 is stored B, G, R, A in memory.
                        data.Data.WriteByte((byte)((n.Z * 0.5f + 0.5f) * 255));
                        data.Data.WriteByte((byte)((n.Y * 0.5f + 0.5f) * 255));
                        data.Data.WriteByte((byte)((n.X * 0.5f + 0.5f) * 255));
                        data.Data.WriteByte(255);
                    }
                }
                texture.UnlockRectangle(0);
                randomNormalMap = texture;
                randomNormalMapDevice = device;
                return texture;
            }
        }
    }
}
