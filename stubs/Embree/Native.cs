// Stand-in for the Embree ray-tracing kernel (embree.dll): the managed scene store and the
// brute-force ray casting behind the RTC entry points.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Embree
{
    /// <summary>
    /// Answers Embree ray queries in managed code. A NativeScene keeps its geometries in a list
    /// whose position is the geometry ID. Its Intersect copies that list under a lock, then asks
    /// each enabled geometry in ID order to test the ray against one shared Hit record. Each
    /// successful test lowers hit.t, so later primitives can only replace a nearer hit, and an
    /// any-hit query returns on the first success. Triangle meshes from arrays or raw buffers,
    /// capsule-shaped line segments and one level of instances all take this path. Unlike Embree,
    /// which builds an acceleration structure at commit and traverses it per ray, every primitive
    /// of every geometry is tested on each ray, so a query's cost grows linearly with the number of
    /// primitives.
    /// </summary>
    internal struct Vec3
    {
        public float X, Y, Z;

        public Vec3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public static Vec3 operator +(Vec3 a, Vec3 b) { return new Vec3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vec3 operator -(Vec3 a, Vec3 b) { return new Vec3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vec3 operator *(Vec3 a, float s) { return new Vec3(a.X * s, a.Y * s, a.Z * s); }
        public static float Dot(Vec3 a, Vec3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vec3 Cross(Vec3 a, Vec3 b) { return new Vec3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
    }

    internal struct Hit
    {
        public float t, u, v;
        public Vec3 ng;
        public int geomID, primID, instID;

        public Hit(float tfar)
        {
            this.t = tfar;
            this.u = this.v = 0f;
            this.ng = new Vec3();
            this.geomID = this.primID = this.instID = RTC.InvalidGeometryID;
        }
    }

    internal class NativeScene
    {
        public readonly List<NativeGeometry> geometries = new List<NativeGeometry>();

        public bool Intersect(Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth)
        {
            NativeGeometry[] list;
            lock (this.geometries)
            {
                list = this.geometries.ToArray();
            }
            bool found = false;
            for (int id = 0; id < list.Length; id++)
            {
                if (list[id] != null && list[id].enabled && list[id].Intersect(id, org, dir, tnear, ref hit, anyHit, depth))
                {
                    found = true;
                    if (anyHit)
                    {
                        return true;
                    }
                }
            }
            return found;
        }
    }

    internal abstract class NativeGeometry
    {
        public bool enabled = true;

        public abstract bool Intersect(int geomID, Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth);

        /// <summary>
        /// Two-sided ray/triangle test; the geometric normal is (v1 - v0) x (v2 - v0).
        /// </summary>
        protected static bool IntersectTriangle(int geomID, int primID, Vec3 v0, Vec3 v1, Vec3 v2, Vec3 org, Vec3 dir, float tnear, ref Hit hit)
        {
            Vec3 e1 = v1 - v0;
            Vec3 e2 = v2 - v0;
            Vec3 p = Vec3.Cross(dir, e2);
            float det = Vec3.Dot(e1, p);
            if (det == 0f || float.IsNaN(det))
            {
                return false;
            }
            float inv = 1f / det;
            Vec3 s = org - v0;
            float u = Vec3.Dot(s, p) * inv;
            if (u < 0f || u > 1f)
            {
                return false;
            }
            Vec3 q = Vec3.Cross(s, e1);
            float v = Vec3.Dot(dir, q) * inv;
            if (v < 0f || u + v > 1f)
            {
                return false;
            }
            float t = Vec3.Dot(e2, q) * inv;
            if (t <= tnear || t >= hit.t)
            {
                return false;
            }
            hit.t = t;
            hit.u = u;
            hit.v = v;
            hit.ng = Vec3.Cross(e1, e2);
            hit.geomID = geomID;
            hit.primID = primID;
            hit.instID = RTC.InvalidGeometryID;
            return true;
        }
    }

    /// <summary>
    /// Triangle mesh whose positions and indices were copied in from a managed mesh.
    /// </summary>
    internal class ArrayMesh : NativeGeometry
    {
        public float[] positions = new float[0];
        public int[] indices = new int[0];

        public override bool Intersect(int geomID, Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth)
        {
            float[] pos = this.positions;
            int[] idx = this.indices;
            int vertexCount = pos.Length / 3;
            bool found = false;
            for (int prim = 0; prim + 2 < idx.Length; prim += 3)
            {
                int a = idx[prim], b = idx[prim + 1], c = idx[prim + 2];
                if (a < 0 || b < 0 || c < 0 || a >= vertexCount || b >= vertexCount || c >= vertexCount)
                {
                    continue;
                }
                if (IntersectTriangle(geomID, prim / 3, new Vec3(pos[a * 3], pos[a * 3 + 1], pos[a * 3 + 2]), new Vec3(pos[b * 3], pos[b * 3 + 1], pos[b * 3 + 2]), new Vec3(pos[c * 3], pos[c * 3 + 1], pos[c * 3 + 2]), org, dir, tnear, ref hit))
                {
                    found = true;
                    if (anyHit)
                    {
                        return true;
                    }
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Triangle mesh read straight from caller-owned buffers given with rtcSetBuffer.
    /// </summary>
    internal class BufferMesh : NativeGeometry
    {
        public int triangleCount, vertexCount;
        public IntPtr vertexPtr, indexPtr;
        public int vertexStride, indexStride;

        private Vec3 Vertex(int i)
        {
            IntPtr p = this.vertexPtr + i * this.vertexStride;
            float[] xyz = new float[3];
            Marshal.Copy(p, xyz, 0, 3);
            return new Vec3(xyz[0], xyz[1], xyz[2]);
        }

        public override bool Intersect(int geomID, Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth)
        {
            if (this.vertexPtr == IntPtr.Zero || this.indexPtr == IntPtr.Zero)
            {
                return false;
            }
            bool found = false;
            int[] tri = new int[3];
            for (int prim = 0; prim < this.triangleCount; prim++)
            {
                Marshal.Copy(this.indexPtr + prim * this.indexStride, tri, 0, 3);
                if (tri[0] < 0 || tri[1] < 0 || tri[2] < 0 || tri[0] >= this.vertexCount || tri[1] >= this.vertexCount || tri[2] >= this.vertexCount)
                {
                    continue;
                }
                if (IntersectTriangle(geomID, prim, this.Vertex(tri[0]), this.Vertex(tri[1]), this.Vertex(tri[2]), org, dir, tnear, ref hit))
                {
                    found = true;
                    if (anyHit)
                    {
                        return true;
                    }
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Line segments with a radius per vertex, each hit where the ray passes within the radius
    /// of the segment (a capsule). Indices come in pairs: segment k runs from indices[2k] to
    /// indices[2k+1].
    /// </summary>
    internal class LineGeometry : NativeGeometry
    {
        public float[] vertices = new float[0];
        public int[] indices = new int[0];

        public override bool Intersect(int geomID, Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth)
        {
            float[] vtx = this.vertices;
            int[] idx = this.indices;
            int vertexCount = vtx.Length / 4;
            float dirLength = (float)Math.Sqrt(Vec3.Dot(dir, dir));
            if (dirLength == 0f)
            {
                return false;
            }
            Vec3 d = dir * (1f / dirLength);
            bool found = false;
            for (int k = 0; 2 * k + 1 < idx.Length; k++)
            {
                int a = idx[2 * k], b = idx[2 * k + 1];
                if (a < 0 || b < 0 || a >= vertexCount || b >= vertexCount)
                {
                    continue;
                }
                Vec3 p0 = new Vec3(vtx[a * 4], vtx[a * 4 + 1], vtx[a * 4 + 2]);
                Vec3 p1 = new Vec3(vtx[b * 4], vtx[b * 4 + 1], vtx[b * 4 + 2]);
                Vec3 seg = p1 - p0;
                Vec3 w = org - p0;
                float segLen2 = Vec3.Dot(seg, seg);
                float bd = Vec3.Dot(d, seg);
                float dw = Vec3.Dot(d, w);
                float sw = Vec3.Dot(seg, w);
                float denom = segLen2 - bd * bd;
                // s: distance along the unit ray, q: parameter along the segment.
                float q = segLen2 == 0f ? 0f : (denom > 1e-12f ? (sw - bd * dw) / denom : 0f);
                q = Math.Max(0f, Math.Min(1f, q));
                float s = Vec3.Dot(p0 + seg * q - org, d);
                Vec3 closestOnSeg = p0 + seg * q;
                Vec3 closestOnRay = org + d * s;
                Vec3 gap = closestOnRay - closestOnSeg;
                float radius = vtx[a * 4 + 3] + (vtx[b * 4 + 3] - vtx[a * 4 + 3]) * q;
                float gap2 = Vec3.Dot(gap, gap);
                if (gap2 > radius * radius)
                {
                    continue;
                }
                // Step back from the closest approach to the capsule's surface.
                float t = (s - (float)Math.Sqrt(Math.Max(0f, radius * radius - gap2))) / dirLength;
                if (t <= tnear)
                {
                    t = s / dirLength;
                }
                if (t <= tnear || t >= hit.t)
                {
                    continue;
                }
                hit.t = t;
                hit.u = q;
                hit.v = 0f;
                hit.ng = gap2 > 0f ? gap : d * -1f;
                hit.geomID = geomID;
                hit.primID = k;
                hit.instID = RTC.InvalidGeometryID;
                found = true;
                if (anyHit)
                {
                    return true;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Instance of another scene under a 3x4 transform (columns x, y, z axis and translation).
    /// The ray is moved into the instanced scene's space; distances stay the same and the normal
    /// is reported in object space.
    /// </summary>
    internal class InstanceGeometry : NativeGeometry
    {
        public IntPtr source;
        private float[] inverse = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        private Vec3 translation;

        public void SetTransform(float[] columns)
        {
            float a = columns[0], b = columns[3], c = columns[6];
            float d = columns[1], e = columns[4], f = columns[7];
            float g = columns[2], h = columns[5], i = columns[8];
            float det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            if (det == 0f)
            {
                RTC.device.SetError("RTC_INVALID_ARGUMENT (singular transform)");
                return;
            }
            float k = 1f / det;
            this.inverse = new float[]
            {
                (e * i - f * h) * k, (c * h - b * i) * k, (b * f - c * e) * k,
                (f * g - d * i) * k, (a * i - c * g) * k, (c * d - a * f) * k,
                (d * h - e * g) * k, (b * g - a * h) * k, (a * e - b * d) * k
            };
            this.translation = new Vec3(columns[9], columns[10], columns[11]);
        }

        private Vec3 ToLocal(Vec3 v)
        {
            float[] m = this.inverse;
            return new Vec3(m[0] * v.X + m[1] * v.Y + m[2] * v.Z, m[3] * v.X + m[4] * v.Y + m[5] * v.Z, m[6] * v.X + m[7] * v.Y + m[8] * v.Z);
        }

        public override bool Intersect(int geomID, Vec3 org, Vec3 dir, float tnear, ref Hit hit, bool anyHit, int depth)
        {
            NativeScene scene = RTC.FindScene(this.source);
            if (scene == null || depth > 0)
            {
                return false;
            }
            Hit local = hit;
            if (!scene.Intersect(this.ToLocal(org - this.translation), this.ToLocal(dir), tnear, ref local, anyHit, depth + 1))
            {
                return false;
            }
            local.instID = geomID;
            hit = local;
            return true;
        }
    }
}
