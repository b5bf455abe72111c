using System.Runtime.InteropServices;

namespace CharacterClasses2
{
    // One triangle of an Embree index buffer: three 32-bit vertex indices, 12 bytes.
    [StructLayout(LayoutKind.Sequential)]
    public struct TriangleIndexed
    {
        public int V0, V1, V2;

        public TriangleIndexed(int V0, int V1, int V2)
        {
            this.V0 = V0;
            this.V1 = V1;
            this.V2 = V2;
        }
    }
}
