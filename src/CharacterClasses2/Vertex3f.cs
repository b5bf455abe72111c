using System.Runtime.InteropServices;

namespace CharacterClasses2
{
    // One vertex of an Embree vertex buffer without padding: X, Y, Z, 12 bytes.
    [StructLayout(LayoutKind.Sequential)]
    public struct Vertex3f
    {
        public float X, Y, Z;

        public Vertex3f(float X, float Y, float Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
    }
}
