// Stand-in for the Embree ray-tracing kernel (embree.dll) and the wrapper's RTC entry points:
// scenes, geometries, buffers, instance transforms and ray queries are emulated in managed code.
// Rays are cast by brute force over every enabled triangle and line segment.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Embree
{
    public static class RTC
    {
        public const int InvalidGeometryID = -1;
        private const uint IndexBuffer = 0x01000000u;
        private const uint VertexBuffer = 0x02000000u;

        public static Device device = new Device();

        private static readonly Dictionary<IntPtr, NativeScene> scenes = new Dictionary<IntPtr, NativeScene>();
        private static long nextScene = 0x20000;

        public enum MatrixLayout
        {
            RowMajor = 0,
            ColumnMajor = 1,
            ColumnMajorAligned16 = 2
        }

        /// <summary>
        /// Single ray with its hit record, laid out as the native RTCRay.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RTCRay
        {
            public float org_x, org_y, org_z;
            public float align0;
            public float dir_x, dir_y, dir_z;
            public float align1;
            public float tnear, tfar;
            public float time;
            public uint mask;
            public float Ng_x, Ng_y, Ng_z;
            public float align2;
            public float u, v;
            public int geomID, primID, instID;
        }

        /// <summary>
        /// Result of a single-ray query.
        /// </summary>
        public struct RayPacket1
        {
            public RTCRay ray;

            public Intersection<T> ToIntersection<T>(Scene<T> scene) where T : class, IInstance
            {
                return Intersection<T>.FromRay(this.ray, scene);
            }
        }

        /// <summary>
        /// Result of a 4-ray packet query.
        /// </summary>
        public struct RayPacket4
        {
            public RTCRay[] rays;

            public Intersection<T>[] ToIntersection<T>(Scene<T> scene) where T : class, IInstance
            {
                return Intersection<T>.FromRays(this.rays, scene);
            }
        }

        /// <summary>
        /// Result of an 8-ray packet query.
        /// </summary>
        public struct RayPacket8
        {
            public RTCRay[] rays;

            public Intersection<T>[] ToIntersection<T>(Scene<T> scene) where T : class, IInstance
            {
                return Intersection<T>.FromRays(this.rays, scene);
            }
        }

        #region Native entry points
        public static IntPtr rtcNewScene()
        {
            lock (scenes)
            {
                IntPtr ptr = new IntPtr(Interlocked.Increment(ref nextScene));
                scenes[ptr] = new NativeScene();
                return ptr;
            }
        }

        public static void rtcDeleteScene(IntPtr scene)
        {
            lock (scenes)
            {
                if (!scenes.Remove(scene))
                {
                    device.SetError("RTC_INVALID_ARGUMENT (unknown scene)");
                }
            }
        }

        /// <summary>
        /// Creates a triangle mesh whose data the caller supplies later through rtcSetBuffer.
        /// </summary>
        public static uint rtcNewTriangleMesh(IntPtr scene, int flags, UIntPtr numTriangles, UIntPtr numVertices, UIntPtr numTimeSteps)
        {
            // In this stub, flags and numTimeSteps are ignored. Embree uses the flags for the
            // mesh's update mode and the time steps for motion blur.
            BufferMesh mesh = new BufferMesh();
            mesh.triangleCount = (int)numTriangles.ToUInt32();
            mesh.vertexCount = (int)numVertices.ToUInt32();
            return AddGeometry(scene, mesh);
        }

        public static void rtcSetBuffer(IntPtr scene, uint geomID, int type, IntPtr ptr, UIntPtr offset, UIntPtr stride)
        {
            BufferMesh mesh = GetGeometry(scene, geomID) as BufferMesh;
            if (mesh == null)
            {
                device.SetError("RTC_INVALID_OPERATION (not a buffer mesh)");
                return;
            }
            IntPtr start = ptr + (int)offset.ToUInt32();
            if ((uint)type == IndexBuffer)
            {
                mesh.indexPtr = start;
                mesh.indexStride = (int)stride.ToUInt32();
            }
            else if ((uint)type == VertexBuffer)
            {
                mesh.vertexPtr = start;
                mesh.vertexStride = (int)stride.ToUInt32();
            }
            else
            {
                device.SetError("RTC_INVALID_ARGUMENT (buffer type)");
            }
        }

        public static IntPtr rtcMapBuffer(IntPtr scene, uint geomID, uint type)
        {
            BufferMesh mesh = GetGeometry(scene, geomID) as BufferMesh;
            if (mesh == null)
            {
                return IntPtr.Zero;
            }
            return type == IndexBuffer ? mesh.indexPtr : (type == VertexBuffer ? mesh.vertexPtr : IntPtr.Zero);
        }

        /// <summary>
        /// Embree releases the mapped buffer here. This stub only looks the geometry up, which sets
        /// an error if the geometry is unknown.
        /// </summary>
        public static void rtcUnmapBuffer(IntPtr scene, uint geomID, uint type)
        {
            GetGeometry(scene, geomID);
        }
        #endregion

        #region Wrapper helpers
        /// <summary>
        /// Embree builds the scene's acceleration structure on commit. This stub builds nothing and
        /// only checks that the scene handle is known.
        /// </summary>
        public static void Commit(IntPtr scene)
        {
            if (FindScene(scene) == null)
            {
                device.SetError("RTC_INVALID_ARGUMENT (unknown scene)");
            }
        }

        /// <summary>
        /// This is only a lookup, which sets an error for an unknown geometry. Unlike Embree's
        /// update call, it marks nothing as modified for the next commit.
        /// </summary>
        public static void UpdateGeometry(IntPtr scene, uint geomID)
        {
            GetGeometry(scene, geomID);
        }

        public static void EnableGeometry(IntPtr scene, uint geomID)
        {
            NativeGeometry geometry = GetGeometry(scene, geomID);
            if (geometry != null)
            {
                geometry.enabled = true;
            }
        }

        public static void DisableGeometry(IntPtr scene, uint geomID)
        {
            NativeGeometry geometry = GetGeometry(scene, geomID);
            if (geometry != null)
            {
                geometry.enabled = false;
            }
        }

        /// <summary>
        /// Reads the 3x4 instance transform (x axis, y axis, z axis, translation) from xfm.
        /// </summary>
        public static void SetTransform(IntPtr scene, uint geomID, MatrixLayout layout, IntPtr xfm, float time)
        {
            InstanceGeometry instance = GetGeometry(scene, geomID) as InstanceGeometry;
            if (instance == null)
            {
                device.SetError("RTC_INVALID_OPERATION (not an instance)");
                return;
            }
            float[] m = new float[layout == MatrixLayout.ColumnMajorAligned16 ? 16 : 12];
            Marshal.Copy(xfm, m, 0, m.Length);
            float[] columns = new float[12];
            for (int c = 0; c < 4; c++)
            {
                for (int r = 0; r < 3; r++)
                {
                    columns[c * 3 + r] = layout == MatrixLayout.RowMajor ? m[r * 4 + c] : (layout == MatrixLayout.ColumnMajor ? m[c * 3 + r] : m[c * 4 + r]);
                }
            }
            instance.SetTransform(columns);
        }

        internal static uint NewInstance(IntPtr scene, IntPtr source)
        {
            InstanceGeometry instance = new InstanceGeometry();
            instance.source = source;
            return AddGeometry(scene, instance);
        }

        internal static void DeleteGeometry(IntPtr scene, uint geomID)
        {
            NativeScene s = FindScene(scene);
            if (s == null)
            {
                return;
            }
            lock (s.geometries)
            {
                if (geomID < s.geometries.Count)
                {
                    s.geometries[(int)geomID] = null;
                }
            }
        }

        internal static uint AddGeometry(IntPtr scene, NativeGeometry geometry)
        {
            NativeScene s = FindScene(scene);
            if (s == null)
            {
                device.SetError("RTC_INVALID_ARGUMENT (unknown scene)");
                return unchecked((uint)InvalidGeometryID);
            }
            lock (s.geometries)
            {
                s.geometries.Add(geometry);
                return (uint)(s.geometries.Count - 1);
            }
        }

        internal static NativeGeometry GetGeometry(IntPtr scene, uint geomID)
        {
            NativeScene s = FindScene(scene);
            NativeGeometry geometry = null;
            if (s != null)
            {
                lock (s.geometries)
                {
                    if (geomID < s.geometries.Count)
                    {
                        geometry = s.geometries[(int)geomID];
                    }
                }
            }
            if (geometry == null)
            {
                device.SetError("RTC_INVALID_ARGUMENT (unknown geometry)");
            }
            return geometry;
        }

        internal static NativeScene FindScene(IntPtr scene)
        {
            lock (scenes)
            {
                NativeScene s;
                scenes.TryGetValue(scene, out s);
                return s;
            }
        }
        #endregion

        #region Ray queries
        internal static RTCRay MakeRay(IEmbreeRay ray, float near, float far, float time)
        {
            RTCRay r = new RTCRay();
            r.org_x = ray.Origin.X;
            r.org_y = ray.Origin.Y;
            r.org_z = ray.Origin.Z;
            r.dir_x = ray.Direction.X;
            r.dir_y = ray.Direction.Y;
            r.dir_z = ray.Direction.Z;
            r.tnear = near;
            r.tfar = far;
            r.time = time;
            r.mask = uint.MaxValue;
            r.geomID = InvalidGeometryID;
            r.primID = InvalidGeometryID;
            r.instID = InvalidGeometryID;
            return r;
        }

        /// <summary>
        /// Finds the nearest hit in (tnear, tfar); on a hit tfar holds its distance.
        /// </summary>
        internal static void Intersect(IntPtr scene, ref RTCRay ray, bool anyHit)
        {
            NativeScene s = FindScene(scene);
            if (s == null)
            {
                device.SetError("RTC_INVALID_ARGUMENT (unknown scene)");
                return;
            }
            Vec3 org = new Vec3(ray.org_x, ray.org_y, ray.org_z);
            Vec3 dir = new Vec3(ray.dir_x, ray.dir_y, ray.dir_z);
            Hit hit = new Hit(ray.tfar);
            s.Intersect(org, dir, ray.tnear, ref hit, anyHit, 0);
            if (hit.geomID != InvalidGeometryID)
            {
                ray.tfar = hit.t;
                ray.u = hit.u;
                ray.v = hit.v;
                ray.Ng_x = hit.ng.X;
                ray.Ng_y = hit.ng.Y;
                ray.Ng_z = hit.ng.Z;
                ray.geomID = hit.geomID;
                ray.primID = hit.primID;
                ray.instID = hit.instID;
            }
        }
        #endregion
    }
}
