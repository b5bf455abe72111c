// Stand-in for the Embree .NET wrapper's mesh classes: triangle meshes and line segments that
// copy their vertices into the emulated kernel when added and on every geometry commit.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Embree
{
    /// <summary>
    /// Triangle mesh over any points; every three indices make one triangle.
    /// </summary>
    public class TriangleMesh : IMesh
    {
        public TriangleMesh(Device device, IList<int> indices, IList<IEmbreePoint> vertices)
        {
            this.Device = device;
            this.Indices = indices;
            this.Vertices = vertices;
        }

        public Device Device { get; private set; }

        public IList<int> Indices { get; private set; }

        public IList<IEmbreePoint> Vertices { get; private set; }

        /// <summary>
        /// This stub ignores the flags, in all three mesh classes. In Embree they tell the kernel
        /// whether the geometry is static, deformable or dynamic, which decides how it is updated
        /// after a commit.
        /// </summary>
        public uint Add(IntPtr scene, MeshFlags flags = MeshFlags.Deformable)
        {
            ArrayMesh mesh = new ArrayMesh();
            uint id = RTC.AddGeometry(scene, mesh);
            this.Update(id, scene);
            return id;
        }

        public void Update(uint id, IntPtr scene)
        {
            ArrayMesh mesh = RTC.GetGeometry(scene, id) as ArrayMesh;
            if (mesh != null)
            {
                mesh.positions = MeshData.Positions(this.Vertices);
                mesh.indices = MeshData.ToArray(this.Indices);
            }
        }
    }

    /// <summary>
    /// Triangle mesh over points of one value type, kept in the caller's list.
    /// </summary>
    public class TriangleMesh2<T> : IMesh where T : IEmbreePoint
    {
        public TriangleMesh2(Device device, IList<int> indices, IList<T> vertices)
        {
            this.Device = device;
            this.Indices = indices;
            this.Vertices = vertices;
        }

        public Device Device { get; private set; }

        public IList<int> Indices { get; private set; }

        public IList<T> Vertices { get; private set; }

        public uint Add(IntPtr scene, MeshFlags flags = MeshFlags.Deformable)
        {
            uint id = RTC.AddGeometry(scene, new ArrayMesh());
            this.Update(id, scene);
            return id;
        }

        public void Update(uint id, IntPtr scene)
        {
            ArrayMesh mesh = RTC.GetGeometry(scene, id) as ArrayMesh;
            if (mesh != null)
            {
                mesh.positions = MeshData.Positions(this.Vertices);
                mesh.indices = MeshData.ToArray(this.Indices);
            }
        }
    }

    /// <summary>
    /// A line vertex: position and the radius of the line there.
    /// </summary>
    public struct EmbreeLineVertex
    {
        public float X, Y, Z, Radius;

        public EmbreeLineVertex(float x, float y, float z, float radius)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.Radius = radius;
        }
    }

    /// <summary>
    /// Line segments given as index pairs into the vertex list.
    /// </summary>
    public class LineMesh : IMesh
    {
        public LineMesh(Device device, IList<int> indices, IList<EmbreeLineVertex> vertices)
        {
            this.Device = device;
            this.Indices = indices;
            this.Vertices = vertices;
        }

        public Device Device { get; private set; }

        public IList<int> Indices { get; private set; }

        public IList<EmbreeLineVertex> Vertices { get; private set; }

        /// <summary>
        /// A geometry with one zero-length segment per point, so each point is hit within
        /// radius of it; primitive k is point k. The points may be any vector type with X, Y, Z.
        /// </summary>
        public static Geometry BuildPointGeometry<TVector>(Device device, IList<TVector> points, float radius)
        {
            List<EmbreeLineVertex> vertices = new List<EmbreeLineVertex>(points.Count);
            List<int> indices = new List<int>(points.Count * 2);
            foreach (TVector p in points)
            {
                vertices.Add(new EmbreeLineVertex(MeshData.Component(p, "X"), MeshData.Component(p, "Y"), MeshData.Component(p, "Z"), radius));
                indices.Add(vertices.Count - 1);
                indices.Add(vertices.Count - 1);
            }
            Geometry geometry = new Geometry(device, SceneFlags.Static, TraversalFlags.Single);
            geometry.Add(new LineMesh(device, indices, vertices), MeshFlags.Static);
            return geometry;
        }

        public uint Add(IntPtr scene, MeshFlags flags = MeshFlags.Deformable)
        {
            uint id = RTC.AddGeometry(scene, new LineGeometry());
            this.Update(id, scene);
            return id;
        }

        public void Update(uint id, IntPtr scene)
        {
            LineGeometry lines = RTC.GetGeometry(scene, id) as LineGeometry;
            if (lines == null)
            {
                return;
            }
            float[] data = new float[this.Vertices.Count * 4];
            for (int i = 0; i < this.Vertices.Count; i++)
            {
                EmbreeLineVertex v = this.Vertices[i];
                data[i * 4] = v.X;
                data[i * 4 + 1] = v.Y;
                data[i * 4 + 2] = v.Z;
                data[i * 4 + 3] = v.Radius;
            }
            lines.vertices = data;
            lines.indices = MeshData.ToArray(this.Indices);
        }
    }

    internal static class MeshData
    {
        public static float[] Positions<T>(IList<T> vertices) where T : IEmbreePoint
        {
            float[] result = new float[vertices.Count * 3];
            for (int i = 0; i < vertices.Count; i++)
            {
                T p = vertices[i];
                result[i * 3] = p.X;
                result[i * 3 + 1] = p.Y;
                result[i * 3 + 2] = p.Z;
            }
            return result;
        }

        public static int[] ToArray(IList<int> list)
        {
            int[] result = new int[list.Count];
            list.CopyTo(result, 0);
            return result;
        }

        public static float Component(object vector, string name)
        {
            Type type = vector.GetType();
            FieldInfo field = type.GetField(name);
            if (field != null)
            {
                return Convert.ToSingle(field.GetValue(vector));
            }
            return Convert.ToSingle(type.GetProperty(name).GetValue(vector, null));
        }
    }
}
