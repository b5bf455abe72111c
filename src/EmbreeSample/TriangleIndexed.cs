using System.Runtime.InteropServices;

namespace EmbreeSample
{
    /// <summary>
    /// Three vertex indices of one triangle, laid out as the native index buffer expects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TriangleIndexed
    {
        public int V0;
        public int V1;
        public int V2;

        public TriangleIndexed(int v0, int v1, int v2)
        {
            V0 = v0;
            V1 = v1;
            V2 = v2;
        }
    }
}
