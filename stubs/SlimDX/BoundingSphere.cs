// Stand-in for SlimDX (root namespace): BoundingSphere, a centre and a radius.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Center:{0} Radius:{1}", Center, Radius);
        }
    }
}
