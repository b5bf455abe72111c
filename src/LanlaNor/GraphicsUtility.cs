using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    /// <summary>
    /// Small Direct3D helpers shared by the graphic windows.
    /// </summary>
    public static partial class GraphicsUtility
    {
        /// <summary>
        /// The view matrix of one face of a cube map seen from the origin, with the usual
        /// Direct3D face orientation (left-handed; the Y faces look up and down with -Z and +Z as
        /// their up vectors). Callers multiply their own view transform in front of it.
        /// </summary>
        public static Matrix GetCubeMapViewMatrix(CubeMapFace face)
        {
            Vector3 look;
            Vector3 up = new Vector3(0, 1, 0);
            switch (face)
            {
                case CubeMapFace.PositiveX: look = new Vector3(1, 0, 0); break;
                case CubeMapFace.NegativeX: look = new Vector3(-1, 0, 0); break;
                case CubeMapFace.PositiveY: look = new Vector3(0, 1, 0); up = new Vector3(0, 0, -1); break;
                case CubeMapFace.NegativeY: look = new Vector3(0, -1, 0); up = new Vector3(0, 0, 1); break;
                case CubeMapFace.PositiveZ: look = new Vector3(0, 0, 1); break;
                default: look = new Vector3(0, 0, -1); break;
            }
            return Matrix.LookAtLH(Vector3.Zero, look, up);
        }
    }
}
