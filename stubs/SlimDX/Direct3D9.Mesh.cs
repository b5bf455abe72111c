// Stand-in for SlimDX.Direct3D9: Mesh with real vertex/index/attribute memory (sizes from the face count,
// vertex count, options and vertex format or declaration), cloning, attribute tables, ComputeNormals,
// OptimizeInPlace, CreateBox/CreateSphere/CreateTeapot geometry; plus the mesh data holders (MeshData, AttributeRange,
// ExtendedMaterial, EffectInstance).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SlimDX.Direct3D9
{
    public struct AttributeRange
    {
        public int AttribId { get; set; }
        public int FaceStart { get; set; }
        public int FaceCount { get; set; }
        public int VertexStart { get; set; }
        public int VertexCount { get; set; }
    }

    public struct ExtendedMaterial
    {
        public Material MaterialD3D { get; set; }
        public string TextureFileName { get; set; }
    }

    public struct EffectDefault
    {
        public string ParameterName { get; set; }
        public EffectDefaultType Type { get; set; }
        public DataStream Value { get; set; }
    }

    public enum EffectDefaultType { String = 1, Floats = 2, Dword = 3 }

    public struct EffectInstance
    {
        public string EffectFileName { get; set; }
        public EffectDefault[] Defaults { get; set; }
    }

    public enum MeshDataType { Mesh = 1, ProgressiveMesh = 2, PatchMesh = 3 }

    public class MeshData
    {
        public MeshData(Mesh mesh)
        {
            this.Mesh = mesh;
            this.Type = MeshDataType.Mesh;
        }

        public Mesh Mesh { get; set; }
        public MeshDataType Type { get; set; }
    }

    public class Mesh : Resource
    {
        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;
        private byte[] attributes;
        private VertexElement[] declaration;
        private AttributeRange[] attributeTable = new AttributeRange[0];
        private ExtendedMaterial[] materials = new ExtendedMaterial[0];
        private EffectInstance[] effects = new EffectInstance[0];

        public Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexFormat fvf)
            : this(device, faceCount, vertexCount, options, Memory.Elements(fvf), fvf) { }

        public Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexElement[] vertexDeclaration)
            : this(device, faceCount, vertexCount, options, vertexDeclaration, FormatOf(vertexDeclaration)) { }

        private Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexElement[] declaration, VertexFormat fvf)
        {
            this.Device = device;
            this.FaceCount = faceCount;
            this.VertexCount = vertexCount;
            this.CreationOptions = options;
            this.VertexFormat = fvf;
            this.declaration = (VertexElement[])declaration.Clone();
            this.BytesPerVertex = Memory.VertexSize(this.declaration);
            // The buffers are always created in the managed pool with no usage flags, whatever the
            // options say; in D3DX the MeshFlags pick the pool and usage of the vertex and index
            // buffers. The options are only stored, and only Use32Bit changes anything, through
            // the index size.
            this.vertexBuffer = new VertexBuffer(device, vertexCount * this.BytesPerVertex, Usage.None, fvf, Pool.Managed);
            this.indexBuffer = new IndexBuffer(device, faceCount * 3 * this.IndexSize, Usage.None, Pool.Managed, this.IndexSize == 2);
            this.attributes = new byte[faceCount * 4];
        }

        /// <summary>The flexible vertex format a declaration matches, or None when it matches none.</summary>
        private static VertexFormat FormatOf(VertexElement[] elements)
        {
            VertexFormat fvf = VertexFormat.None;
            int weights = 0, tex = 0;
            bool indices = false;
            foreach (VertexElement e in elements)
            {
                if (e.Stream == 255) break;
                switch (e.Usage)
                {
                    case DeclarationUsage.Position: fvf |= VertexFormat.Position; break;
                    case DeclarationUsage.PositionTransformed: fvf |= VertexFormat.PositionRhw; break;
                    case DeclarationUsage.BlendWeight: weights = (int)e.Type + 1; break;
                    case DeclarationUsage.BlendIndices: indices = true; break;
                    case DeclarationUsage.Normal: fvf |= VertexFormat.Normal; break;
                    case DeclarationUsage.PointSize: fvf |= VertexFormat.PointSize; break;
                    case DeclarationUsage.Color: fvf |= e.UsageIndex == 0 ? VertexFormat.Diffuse : VertexFormat.Specular; break;
                    case DeclarationUsage.TextureCoordinate: tex++; break;
                    default: return VertexFormat.None;
                }
            }
            int betas = weights + (indices ? 1 : 0);
            if (betas > 0 && (fvf & VertexFormat.Position) != 0)
            {
                fvf = (fvf & ~VertexFormat.Position) | (VertexFormat)(4 + 2 * betas);
                if (indices) fvf |= VertexFormat.LastBetaUByte4;
            }
            fvf |= (VertexFormat)(tex << 8);
            return Memory.VertexSize(fvf) == Memory.VertexSize(elements) ? fvf : VertexFormat.None;
        }

        public int FaceCount { get; private set; }
        public int VertexCount { get; private set; }
        public MeshFlags CreationOptions { get; private set; }
        public VertexFormat VertexFormat { get; private set; }
        public int BytesPerVertex { get; private set; }
        public VertexBuffer VertexBuffer { get { return this.vertexBuffer; } }
        public IndexBuffer IndexBuffer { get { return this.indexBuffer; } }
        private int IndexSize { get { return (this.CreationOptions & MeshFlags.Use32Bit) != 0 ? 4 : 2; } }

        public DataStream LockVertexBuffer(LockFlags flags) { return this.vertexBuffer.Lock(0, 0, flags); }
        /// <summary>
        /// Locking returns the mesh's own memory directly, so unlocking has nothing to write back
        /// and only returns success; the SlimDX call ends the lock on the device buffer.
        /// </summary>
        public Result UnlockVertexBuffer() { return ResultCode.Success; }
        public DataStream LockIndexBuffer(LockFlags flags) { return this.indexBuffer.Lock(0, 0, flags); }
        public Result UnlockIndexBuffer() { return ResultCode.Success; }
        public DataStream LockAttributeBuffer(LockFlags flags) { return Memory.Open(this.attributes, 0); }
        public Result UnlockAttributeBuffer() { return ResultCode.Success; }

        /// <summary>
        /// Draws nothing and always succeeds, whatever the subset number; in SlimDX this draws the
        /// faces of the given attribute subset on the device.
        /// </summary>
        public Result DrawSubset(int subset) { return ResultCode.Success; }

        public VertexElement[] GetDeclaration() { return (VertexElement[])this.declaration.Clone(); }

        /// <summary>Changes how the vertices are described without touching their bytes.</summary>
        public Result UpdateSemantics(VertexElement[] elements)
        {
            this.declaration = (VertexElement[])elements.Clone();
            return ResultCode.Success;
        }

        public AttributeRange[] GetAttributeTable() { return (AttributeRange[])this.attributeTable.Clone(); }

        public Result SetAttributeTable(AttributeRange[] table)
        {
            this.attributeTable = table == null ? new AttributeRange[0] : (AttributeRange[])table.Clone();
            return ResultCode.Success;
        }

        public ExtendedMaterial[] GetMaterials() { return (ExtendedMaterial[])this.materials.Clone(); }
        public void SetMaterials(ExtendedMaterial[] value) { this.materials = value == null ? new ExtendedMaterial[0] : (ExtendedMaterial[])value.Clone(); }
        public EffectInstance[] GetEffects() { return (EffectInstance[])this.effects.Clone(); }
        public void SetEffects(EffectInstance[] value) { this.effects = value == null ? new EffectInstance[0] : (EffectInstance[])value.Clone(); }

        internal int GetIndex(int i)
        {
            byte[] ib = this.indexBuffer.data;
            return this.IndexSize == 4 ? BitConverter.ToInt32(ib, i * 4) : BitConverter.ToUInt16(ib, i * 2);
        }

        internal void SetIndex(int i, int value)
        {
            byte[] ib = this.indexBuffer.data;
            if (this.IndexSize == 4) Buffer.BlockCopy(BitConverter.GetBytes(value), 0, ib, i * 4, 4);
            else Buffer.BlockCopy(BitConverter.GetBytes((ushort)value), 0, ib, i * 2, 2);
        }

        private int FindElement(DeclarationUsage usage, int usageIndex)
        {
            foreach (VertexElement e in this.declaration)
            {
                if (e.Stream == 255) break;
                if (e.Stream == 0 && e.Usage == usage && e.UsageIndex == usageIndex) return e.Offset;
            }
            return -1;
        }

        public Mesh Clone(Device device, MeshFlags options, VertexFormat fvf)
        {
            return this.CopyInto(new Mesh(device, this.FaceCount, this.VertexCount, options, fvf));
        }

        public Mesh Clone(Device device, MeshFlags options, VertexElement[] elements)
        {
            return this.CopyInto(new Mesh(device, this.FaceCount, this.VertexCount, options, elements));
        }

        /// <summary>Copies faces, attributes, materials and every vertex component both layouts share.</summary>
        private Mesh CopyInto(Mesh target)
        {
            for (int i = 0; i < this.FaceCount * 3; i++) target.SetIndex(i, this.GetIndex(i));
            Buffer.BlockCopy(this.attributes, 0, target.attributes, 0, this.attributes.Length);
            target.attributeTable = (AttributeRange[])this.attributeTable.Clone();
            target.materials = (ExtendedMaterial[])this.materials.Clone();
            target.effects = (EffectInstance[])this.effects.Clone();
            byte[] src = this.vertexBuffer.data, dst = target.vertexBuffer.data;
            foreach (VertexElement e in target.declaration)
            {
                if (e.Stream == 255) break;
                int from = this.FindElement(e.Usage, e.UsageIndex);
                if (from < 0) continue;
                VertexElement source = this.declaration.First(s => s.Stream == 0 && s.Usage == e.Usage && s.UsageIndex == e.UsageIndex);
                int size = Math.Min(Memory.ElementSize(e.Type), Memory.ElementSize(source.Type));
                for (int v = 0; v < this.VertexCount; v++)
                {
                    Buffer.BlockCopy(src, v * this.BytesPerVertex + from, dst, v * target.BytesPerVertex + e.Offset, size);
                }
            }
            return target;
        }

        private Vector3 ReadVector(int vertex, int offset)
        {
            byte[] vb = this.vertexBuffer.data;
            int at = vertex * this.BytesPerVertex + offset;
            return new Vector3(BitConverter.ToSingle(vb, at), BitConverter.ToSingle(vb, at + 4), BitConverter.ToSingle(vb, at + 8));
        }

        private void WriteVector(int vertex, int offset, float x, float y, float z)
        {
            byte[] vb = this.vertexBuffer.data;
            int at = vertex * this.BytesPerVertex + offset;
            Buffer.BlockCopy(BitConverter.GetBytes(x), 0, vb, at, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(y), 0, vb, at + 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(z), 0, vb, at + 8, 4);
        }

        /// <summary>Vertex normals as the normalized sum of the (area-weighted) normals of the faces around each vertex.</summary>
        public Result ComputeNormals()
        {
            int pos = this.FindElement(DeclarationUsage.Position, 0), nor = this.FindElement(DeclarationUsage.Normal, 0);
            if (pos < 0 || nor < 0) return ResultCode.Failure;
            float[] sum = new float[this.VertexCount * 3];
            for (int f = 0; f < this.FaceCount; f++)
            {
                int i0 = this.GetIndex(3 * f), i1 = this.GetIndex(3 * f + 1), i2 = this.GetIndex(3 * f + 2);
                Vector3 p0 = this.ReadVector(i0, pos), p1 = this.ReadVector(i1, pos), p2 = this.ReadVector(i2, pos);
                float ax = p1.X - p0.X, ay = p1.Y - p0.Y, az = p1.Z - p0.Z, bx = p2.X - p0.X, by = p2.Y - p0.Y, bz = p2.Z - p0.Z;
                float nx = ay * bz - az * by, ny = az * bx - ax * bz, nz = ax * by - ay * bx;
                foreach (int i in new[] { i0, i1, i2 })
                {
                    sum[3 * i] += nx; sum[3 * i + 1] += ny; sum[3 * i + 2] += nz;
                }
            }
            for (int v = 0; v < this.VertexCount; v++)
            {
                float x = sum[3 * v], y = sum[3 * v + 1], z = sum[3 * v + 2];
                float len = (float)Math.Sqrt(x * x + y * y + z * z);
                if (len > 0) this.WriteVector(v, nor, x / len, y / len, z / len);
            }
            return ResultCode.Success;
        }

        public Result OptimizeInPlace(MeshOptimizeFlags flags)
        {
            int[] faceRemap, vertexRemap;
            return this.OptimizeInPlace(flags, out faceRemap, out vertexRemap);
        }

        /// <summary>
        /// AttributeSort orders the faces by attribute (stable) and rebuilds the attribute table; VertexCache and
        /// Compact renumber the vertices in order of first use, Compact also drops unused ones. The remaps give,
        /// for each new face/vertex, the old one.
        /// </summary>
        public Result OptimizeInPlace(MeshOptimizeFlags flags, out int[] faceRemap, out int[] vertexRemap)
        {
            int[] attr = new int[this.FaceCount];
            for (int f = 0; f < this.FaceCount; f++) attr[f] = BitConverter.ToInt32(this.attributes, 4 * f);
            faceRemap = Enumerable.Range(0, this.FaceCount).ToArray();
            // D3DX reorders faces for vertex cache locality under VertexCache and StripReorder;
            // this stub only sorts them by attribute id. OrderBy is stable, so within one
            // attribute the faces keep their old order. Example: attributes [1, 0, 1] give
            // faceRemap [1, 0, 2].
            if ((flags & (MeshOptimizeFlags.AttributeSort | MeshOptimizeFlags.VertexCache | MeshOptimizeFlags.StripReorder)) != 0)
            {
                faceRemap = faceRemap.OrderBy(f => attr[f]).ToArray();
            }
            int[] oldIndices = new int[this.FaceCount * 3];
            for (int i = 0; i < oldIndices.Length; i++) oldIndices[i] = this.GetIndex(i);

            List<int> order = new List<int>();
            int[] newOf = Enumerable.Repeat(-1, this.VertexCount).ToArray();
            // Vertex renumbering here is only by first use in the new face order, not a cache
            // simulation as in D3DX. IgnoreVertices turns it off even when VertexCache or Compact
            // is set.
            bool renumber = (flags & (MeshOptimizeFlags.VertexCache | MeshOptimizeFlags.Compact | MeshOptimizeFlags.StripReorder)) != 0
                && (flags & MeshOptimizeFlags.IgnoreVertices) == 0;
            if (renumber)
            {
                foreach (int f in faceRemap)
                for (int k = 0; k < 3; k++)
                {
                    int v = oldIndices[3 * f + k];
                    if (v >= 0 && v < this.VertexCount && newOf[v] < 0) { newOf[v] = order.Count; order.Add(v); }
                }
                if ((flags & MeshOptimizeFlags.Compact) == 0)
                {
                    for (int v = 0; v < this.VertexCount; v++) if (newOf[v] < 0) { newOf[v] = order.Count; order.Add(v); }
                }
            }
            else
            {
                for (int v = 0; v < this.VertexCount; v++) { newOf[v] = v; order.Add(v); }
            }
            vertexRemap = order.ToArray();

            byte[] oldVertices = this.vertexBuffer.data;
            byte[] newVertices = new byte[order.Count * this.BytesPerVertex];
            for (int n = 0; n < order.Count; n++) Buffer.BlockCopy(oldVertices, order[n] * this.BytesPerVertex, newVertices, n * this.BytesPerVertex, this.BytesPerVertex);
            this.vertexBuffer.data = newVertices;
            this.VertexCount = order.Count;
            for (int n = 0; n < this.FaceCount; n++)
            {
                int f = faceRemap[n];
                for (int k = 0; k < 3; k++) this.SetIndex(3 * n + k, newOf[oldIndices[3 * f + k]]);
                Buffer.BlockCopy(BitConverter.GetBytes(attr[f]), 0, this.attributes, 4 * n, 4);
            }
            if ((flags & MeshOptimizeFlags.AttributeSort) != 0 || this.attributeTable.Length > 0)
            {
                this.BuildAttributeTable();
            }
            return ResultCode.Success;
        }

        /// <summary>One range per run of equal attribute ids, with the span of vertices its faces use.</summary>
        private void BuildAttributeTable()
        {
            List<AttributeRange> table = new List<AttributeRange>();
            for (int f = 0; f < this.FaceCount; f++)
            {
                int id = BitConverter.ToInt32(this.attributes, 4 * f);
                int lo = int.MaxValue, hi = -1;
                for (int k = 0; k < 3; k++) { int v = this.GetIndex(3 * f + k); lo = Math.Min(lo, v); hi = Math.Max(hi, v); }
                if (table.Count > 0 && table[table.Count - 1].AttribId == id && table[table.Count - 1].FaceStart + table[table.Count - 1].FaceCount == f)
                {
                    AttributeRange r = table[table.Count - 1];
                    int end = Math.Max(r.VertexStart + r.VertexCount, hi + 1);
                    r.VertexStart = Math.Min(r.VertexStart, lo);
                    r.VertexCount = end - r.VertexStart;
                    r.FaceCount++;
                    table[table.Count - 1] = r;
                }
                else
                {
                    table.Add(new AttributeRange { AttribId = id, FaceStart = f, FaceCount = 1, VertexStart = lo, VertexCount = hi - lo + 1 });
                }
            }
            this.attributeTable = table.ToArray();
        }

        /// <summary>Fills a position/normal mesh from vertex and index lists (one subset, attribute 0).</summary>
        private static Mesh Build(Device device, List<float> vertices, List<int> indices)
        {
            int vertexCount = vertices.Count / 6;
            Mesh mesh = new Mesh(device, indices.Count / 3, vertexCount, MeshFlags.Managed | (vertexCount > 65535 ? MeshFlags.Use32Bit : 0), VertexFormat.Position | VertexFormat.Normal);
            Buffer.BlockCopy(vertices.ToArray(), 0, mesh.vertexBuffer.data, 0, vertices.Count * 4);
            for (int i = 0; i < indices.Count; i++) mesh.SetIndex(i, indices[i]);
            mesh.BuildAttributeTable();
            return mesh;
        }

        /// <summary>A box centred on the origin: 24 vertices (4 per side, with the side's normal), 12 clockwise triangles.</summary>
        public static Mesh CreateBox(Device device, float width, float height, float depth)
        {
            float[][] sides = { new float[] { 1, 0, 0 }, new float[] { -1, 0, 0 }, new float[] { 0, 1, 0 }, new float[] { 0, -1, 0 }, new float[] { 0, 0, 1 }, new float[] { 0, 0, -1 } };
            float[] half = { width / 2, height / 2, depth / 2 };
            List<float> vertices = new List<float>();
            List<int> indices = new List<int>();
            foreach (float[] n in sides)
            {
                int axis = n[0] != 0 ? 0 : n[1] != 0 ? 1 : 2, u = (axis + 1) % 3, v = (axis + 2) % 3;
                int start = vertices.Count / 6;
                float[][] corners = { new float[] { -1, -1 }, new float[] { -1, 1 }, new float[] { 1, 1 }, new float[] { 1, -1 } };
                foreach (float[] c in corners)
                {
                    float[] p = new float[3];
                    p[axis] = n[axis] * half[axis];
                    p[u] = c[0] * half[u];
                    p[v] = c[1] * half[v];
                    vertices.AddRange(new[] { p[0], p[1], p[2], n[0], n[1], n[2] });
                }
                // Clockwise seen from outside (left-handed): flip the order on the negative sides.
                int[] quad = n[axis] > 0 ? new[] { 0, 2, 1, 0, 3, 2 } : new[] { 0, 1, 2, 0, 2, 3 };
                foreach (int q in quad) indices.Add(start + q);
            }
            return Build(device, vertices, indices);
        }

        /// <summary>A sphere around the origin: two poles and (stacks - 1) rings of slices vertices.</summary>
        public static Mesh CreateSphere(Device device, float radius, int slices, int stacks)
        {
            List<float> vertices = new List<float>();
            List<int> indices = new List<int>();
            vertices.AddRange(new[] { 0f, 0f, radius, 0f, 0f, 1f });
            for (int i = 1; i < stacks; i++)
            {
                double phi = Math.PI * i / stacks;
                for (int j = 0; j < slices; j++)
                {
                    double theta = 2 * Math.PI * j / slices;
                    float nx = (float)(Math.Sin(phi) * Math.Cos(theta)), ny = (float)(Math.Sin(phi) * Math.Sin(theta)), nz = (float)Math.Cos(phi);
                    vertices.AddRange(new[] { nx * radius, ny * radius, nz * radius, nx, ny, nz });
                }
            }
            vertices.AddRange(new[] { 0f, 0f, -radius, 0f, 0f, -1f });
            int bottom = vertices.Count / 6 - 1;
            for (int j = 0; j < slices; j++)
            {
                int j1 = (j + 1) % slices;
                indices.AddRange(new[] { 0, 1 + j1, 1 + j });
                for (int i = 0; i < stacks - 2; i++)
                {
                    int a = 1 + i * slices, b = 1 + (i + 1) * slices;
                    indices.AddRange(new[] { a + j, a + j1, b + j });
                    indices.AddRange(new[] { a + j1, b + j1, b + j });
                }
                int last = 1 + (stacks - 2) * slices;
                indices.AddRange(new[] { bottom, last + j, last + j1 });
            }
            return Build(device, vertices, indices);
        }

        /// <summary>
        /// A coarse teapot around the origin (Y up, spout along +X): the body and lid as a surface of
        /// revolution of their profile, the spout and the handle as tubes along bent paths; normals
        /// from the faces.
        /// </summary>
        public static Mesh CreateTeapot(Device device)
        {
            List<float> vertices = new List<float>();
            List<int> indices = new List<int>();
            // Faces between neighbouring rings of points, clockwise seen from outside; none where a
            // ring closes to a point (the body's poles).
            Action<List<Vector3[]>> join = ringList =>
            {
                int start = vertices.Count / 6, n = ringList[0].Length;
                foreach (Vector3[] ring in ringList)
                    foreach (Vector3 p in ring) vertices.AddRange(new[] { p.X, p.Y, p.Z, 0f, 0f, 0f });
                for (int k = 0; k + 1 < ringList.Count; k++)
                    for (int j = 0; j < n; j++)
                    {
                        int a = start + k * n + j, b = a + n, c = start + (k + 1) * n + (j + 1) % n, d = start + k * n + (j + 1) % n;
                        if (ringList[k][0] != ringList[k][1]) indices.AddRange(new[] { a, b, c });
                        if (ringList[k + 1][0] != ringList[k + 1][1]) indices.AddRange(new[] { a, c, d });
                    }
            };
            // Body and lid: the profile (radius, height) from the bottom's centre to the knob's top.
            float[,] profile = { { 0f, -0.75f }, { 0.8f, -0.75f }, { 1f, -0.55f }, { 1.1f, -0.2f }, { 1.05f, 0.2f }, { 0.9f, 0.5f }, { 0.75f, 0.6f },
                { 0.5f, 0.7f }, { 0.15f, 0.75f }, { 0.1f, 0.82f }, { 0.18f, 0.9f }, { 0f, 0.95f } };
            List<Vector3[]> body = new List<Vector3[]>();
            for (int k = 0; k < profile.GetLength(0); k++)
            {
                Vector3[] ring = new Vector3[16];
                for (int j = 0; j < ring.Length; j++)
                {
                    double angle = 2 * Math.PI * j / ring.Length;
                    ring[j] = new Vector3(profile[k, 0] * (float)Math.Cos(angle), profile[k, 1], profile[k, 0] * (float)Math.Sin(angle));
                }
                body.Add(ring);
            }
            join(body);
            // Spout and handle: tubes along paths in the XY plane, their rings across the path.
            Action<Vector3[], float[]> tube = (path, radii) =>
            {
                List<Vector3[]> tubeRings = new List<Vector3[]>();
                for (int k = 0; k < path.Length; k++)
                {
                    Vector3 along = Vector3.Normalize(path[Math.Min(k + 1, path.Length - 1)] - path[Math.Max(k - 1, 0)]);
                    Vector3 side = Vector3.Normalize(Vector3.Cross(new Vector3(0f, 0f, 1f), along));
                    Vector3[] ring = new Vector3[8];
                    for (int j = 0; j < ring.Length; j++)
                    {
                        double angle = 2 * Math.PI * j / ring.Length;
                        ring[j] = path[k] + radii[k] * (new Vector3(0f, 0f, (float)Math.Cos(angle)) + side * (float)Math.Sin(angle));
                    }
                    tubeRings.Add(ring);
                }
                join(tubeRings);
            };
            tube(new[] { new Vector3(0.85f, -0.25f, 0f), new Vector3(1.3f, 0f, 0f), new Vector3(1.55f, 0.35f, 0f), new Vector3(1.75f, 0.6f, 0f) }, new[] { 0.3f, 0.2f, 0.15f, 0.13f });
            Vector3[] handle = new Vector3[7];
            for (int k = 0; k < handle.Length; k++)
            {
                double angle = 0.9 * Math.PI * (k / 6.0 - 0.5);
                handle[k] = new Vector3(-0.95f - 0.5f * (float)Math.Cos(angle), 0.05f + 0.45f * (float)Math.Sin(angle), 0f);
            }
            tube(handle, Enumerable.Repeat(0.08f, handle.Length).ToArray());
            Mesh mesh = Build(device, vertices, indices);
            mesh.ComputeNormals();
            return mesh;
        }

        /// <summary>Outline text meshes are not built by this stand-in.</summary>
        public static Mesh CreateText(Device device, System.Drawing.Font font, string text, float deviation, float extrusion)
        {
            throw new NotSupportedException("Mesh.CreateText is not available in the SlimDX stand-in.");
        }

        public static Mesh FromFile(Device device, string fileName, MeshFlags options)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return FromStream(device, stream, options);
            }
        }

        public static Mesh FromStream(Device device, Stream stream, MeshFlags options)
        {
            return XFile.ReadMesh(device, stream, options);
        }
    }
}
