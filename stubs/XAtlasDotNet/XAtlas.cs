// Stand-in for XAtlasDotNet (XAtlasDotNet.Core), the .NET binding of the xatlas UV atlas
// generator. It does the plainest form of xatlas' work: AddMesh meshes are cut into charts of
// triangles joined by shared edges and facing alike, each chart laid flat on its own plane;
// AddUVMesh meshes keep their UV islands (triangles joined by shared vertices) as charts. All
// charts are packed as boxes in rows into the unit square, with one scale for all of them, and
// SaveAllMeshsObj writes the result as xatlas' example does: one object per mesh, a vertex per
// chart corner with its position, normal and atlas UV, and the triangles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace XAtlasDotNet.Core
{
    public enum AddMeshError
    {
        Success,
        Error,
        IndexOutOfRange,
        InvalidFaceVertexCount,
        InvalidIndexCount
    }

    public struct ChartOptions
    {
        public bool UseInputMeshUvs;

        public static ChartOptions Default
        {
            get { return new ChartOptions(); }
        }
    }

    public struct PackOptions
    {
        public uint Padding;
        public uint Resolution;
        public float TexelsPerUnit;
        public bool BruteForce;
        public bool Bilinear;
        public bool RotateCharts;
        public bool RotateChartsToAxis;

        public static PackOptions Default
        {
            get
            {
                PackOptions options = new PackOptions();
                options.RotateCharts = true;
                options.RotateChartsToAxis = true;
                return options;
            }
        }
    }

    public static class XAtlas
    {
        /// <summary>Triangles facing within this cosine of a chart's first triangle join it.</summary>
        private const float ChartNormalCosine = 0.7f;

        /// <summary>One added mesh and, after Generate, its atlas vertices and triangles.</summary>
        private class AtlasMesh
        {
            public string Name;
            public MeshDes Mesh;
            public bool UseUVs;
            public List<int> Xref = new List<int>();
            public List<float> U = new List<float>(), V = new List<float>();
            public List<int> Indices = new List<int>();
        }

        /// <summary>A chart: its atlas vertices (indices into its mesh's lists) and their flat box.</summary>
        private class Chart
        {
            public AtlasMesh Mesh;
            public List<int> Vertices = new List<int>();
            public float MinU = float.MaxValue, MinV = float.MaxValue, MaxU = float.MinValue, MaxV = float.MinValue;
        }

        private static bool created;
        private static readonly List<AtlasMesh> meshes = new List<AtlasMesh>();
        private static bool generated;

        public static void Create()
        {
            created = true;
            meshes.Clear();
            generated = false;
        }

        /// <summary>
        /// Adds the loaded shape with the given index to the atlas.
        /// </summary>
        public static AddMeshError AddMesh(int shape)
        {
            return Add(shape, false);
        }

        /// <summary>
        /// Adds the shape's UV layout (its texcoords and indices) to the atlas.
        /// </summary>
        public static AddMeshError AddUVMesh(int shape)
        {
            return Add(shape, true);
        }

        private static AddMeshError Add(int shape, bool useUVs)
        {
            if (!created || shape < 0 || shape >= ObjLoader.shapes.Count)
            {
                return AddMeshError.Error;
            }
            MeshDes mesh = ObjLoader.shapes[shape].Value;
            if (mesh.IndicesCount == 0 || mesh.IndicesCount % 3 != 0 || (useUVs && mesh.TexcoordsCount == 0))
            {
                return AddMeshError.InvalidIndexCount;
            }
            foreach (uint index in mesh.Indices)
            {
                if (index >= mesh.PositionsCount || (useUVs && index >= mesh.TexcoordsCount))
                {
                    return AddMeshError.IndexOutOfRange;
                }
            }
            AtlasMesh added = new AtlasMesh();
            added.Name = ObjLoader.shapes[shape].Key;
            added.Mesh = mesh;
            added.UseUVs = useUVs;
            meshes.Add(added);
            return AddMeshError.Success;
        }

        /// <summary>
        /// Makes the charts of every added mesh and packs them all into the unit square.
        /// chartOptions.UseInputMeshUvs makes every mesh keep its UV islands as charts.
        /// </summary>
        public static bool Generate(ChartOptions chartOptions, PackOptions packOptions)
        {
            generated = false;
            if (!created || meshes.Count == 0)
            {
                return false;
            }
            List<Chart> charts = new List<Chart>();
            foreach (AtlasMesh mesh in meshes)
            {
                mesh.Xref.Clear();
                mesh.U.Clear();
                mesh.V.Clear();
                mesh.Indices.Clear();
                MakeCharts(mesh, mesh.UseUVs || chartOptions.UseInputMeshUvs, charts);
            }
            float padding = packOptions.Resolution > 0 ? (float)packOptions.Padding / packOptions.Resolution : 0f;
            Pack(charts, padding);
            generated = true;
            return true;
        }

        /// <summary>
        /// Groups the triangles of mesh into charts and gives each chart corner an atlas vertex
        /// with its flat position (the input UV with useUVs, else the position on the chart's plane).
        /// </summary>
        private static void MakeCharts(AtlasMesh atlasMesh, bool useUVs, List<Chart> charts)
        {
            MeshDes mesh = atlasMesh.Mesh;
            uint[] idx = mesh.Indices;
            int triangleCount = idx.Length / 3;
            Vec[] normals = new Vec[triangleCount];
            Dictionary<long, List<int>> byEdge = new Dictionary<long, List<int>>();
            Dictionary<uint, List<int>> byVertex = new Dictionary<uint, List<int>>();
            for (int t = 0; t < triangleCount; t++)
            {
                Vec a = Position(mesh, idx[3 * t]), b = Position(mesh, idx[3 * t + 1]), c = Position(mesh, idx[3 * t + 2]);
                normals[t] = Vec.Cross(b - a, c - a).Normalized();
                for (int k = 0; k < 3; k++)
                {
                    uint i0 = idx[3 * t + k], i1 = idx[3 * t + (k + 1) % 3];
                    long key = ((long)Math.Min(i0, i1) << 32) | Math.Max(i0, i1);
                    Append(byEdge, key, t);
                    Append(byVertex, i0, t);
                }
            }
            int[] chartOf = new int[triangleCount];
            for (int t = 0; t < triangleCount; t++)
            {
                chartOf[t] = -1;
            }
            for (int seed = 0; seed < triangleCount; seed++)
            {
                if (chartOf[seed] >= 0)
                {
                    continue;
                }
                // Grow the chart from seed over shared edges (shared vertices for UV islands).
                List<int> triangles = new List<int>();
                Stack<int> open = new Stack<int>();
                open.Push(seed);
                chartOf[seed] = seed;
                Vec sum = new Vec();
                while (open.Count > 0)
                {
                    int t = open.Pop();
                    triangles.Add(t);
                    sum = sum + normals[t];
                    for (int k = 0; k < 3; k++)
                    {
                        uint i0 = idx[3 * t + k], i1 = idx[3 * t + (k + 1) % 3];
                        List<int> neighbours = useUVs ? byVertex[i0] : byEdge[((long)Math.Min(i0, i1) << 32) | Math.Max(i0, i1)];
                        foreach (int n in neighbours)
                        {
                            if (chartOf[n] < 0 && (useUVs || Vec.Dot(normals[n], normals[seed]) > ChartNormalCosine))
                            {
                                chartOf[n] = seed;
                                open.Push(n);
                            }
                        }
                    }
                }
                // The chart's plane: its mean facing, with two axes across it.
                Vec axisN = sum.Length() > 1e-12f ? sum.Normalized() : normals[seed];
                Vec axisU = Vec.Cross(Math.Abs(axisN.Y) < 0.9f ? new Vec(0f, 1f, 0f) : new Vec(1f, 0f, 0f), axisN).Normalized();
                Vec axisV = Vec.Cross(axisN, axisU);
                Chart chart = new Chart();
                chart.Mesh = atlasMesh;
                Dictionary<uint, int> corner = new Dictionary<uint, int>();
                foreach (int t in triangles)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        uint i = idx[3 * t + k];
                        int v;
                        if (!corner.TryGetValue(i, out v))
                        {
                            v = atlasMesh.Xref.Count;
                            corner[i] = v;
                            atlasMesh.Xref.Add((int)i);
                            float u, w;
                            if (useUVs)
                            {
                                u = mesh.Texcoords[2 * i];
                                w = mesh.Texcoords[2 * i + 1];
                            }
                            else
                            {
                                Vec p = Position(mesh, i);
                                u = Vec.Dot(p, axisU);
                                w = Vec.Dot(p, axisV);
                            }
                            atlasMesh.U.Add(u);
                            atlasMesh.V.Add(w);
                            chart.Vertices.Add(v);
                            chart.MinU = Math.Min(chart.MinU, u);
                            chart.MaxU = Math.Max(chart.MaxU, u);
                            chart.MinV = Math.Min(chart.MinV, w);
                            chart.MaxV = Math.Max(chart.MaxV, w);
                        }
                        atlasMesh.Indices.Add(v);
                    }
                }
                charts.Add(chart);
            }
        }

        /// <summary>
        /// Places the chart boxes, tallest first, in rows from the bottom left of the unit square,
        /// padding apart, with the largest common scale (tried downwards) at which all fit.
        /// </summary>
        private static void Pack(List<Chart> charts, float padding)
        {
            charts.Sort((a, b) => (b.MaxV - b.MinV).CompareTo(a.MaxV - a.MinV));
            float area = 0f, largest = 0f;
            foreach (Chart chart in charts)
            {
                area += (chart.MaxU - chart.MinU) * (chart.MaxV - chart.MinV);
                largest = Math.Max(largest, Math.Max(chart.MaxU - chart.MinU, chart.MaxV - chart.MinV));
            }
            if (largest <= 0f)
            {
                largest = 1f;
            }
            float scale = Math.Min(area > 0f ? (float)Math.Sqrt(1.0 / area) : float.MaxValue, 1f / largest);
            float[] x = new float[charts.Count], y = new float[charts.Count];
            for (int attempt = 0; attempt < 200; attempt++)
            {
                float cursorX = padding, cursorY = padding, rowHeight = 0f;
                bool fits = true;
                for (int c = 0; c < charts.Count && fits; c++)
                {
                    float w = (charts[c].MaxU - charts[c].MinU) * scale, h = (charts[c].MaxV - charts[c].MinV) * scale;
                    if (cursorX + w + padding > 1f && cursorX > padding)
                    {
                        cursorX = padding;
                        cursorY += rowHeight + padding;
                        rowHeight = 0f;
                    }
                    x[c] = cursorX;
                    y[c] = cursorY;
                    cursorX += w + padding;
                    rowHeight = Math.Max(rowHeight, h);
                    fits = cursorX <= 1f && cursorY + rowHeight + padding <= 1f;
                }
                if (fits)
                {
                    break;
                }
                scale *= 0.95f;
                if (attempt == 198)
                {
                    padding = 0f;
                }
            }
            for (int c = 0; c < charts.Count; c++)
            {
                Chart chart = charts[c];
                foreach (int v in chart.Vertices)
                {
                    chart.Mesh.U[v] = x[c] + (chart.Mesh.U[v] - chart.MinU) * scale;
                    chart.Mesh.V[v] = y[c] + (chart.Mesh.V[v] - chart.MinV) * scale;
                }
            }
        }

        /// <summary>
        /// Writes the unwrapped meshes as an OBJ file: per mesh an object with a vertex (position,
        /// normal when the mesh has them, atlas UV) per atlas vertex and its triangles.
        /// </summary>
        public static bool SaveAllMeshsObj(string path)
        {
            if (!created || !generated || meshes.Count == 0)
            {
                return false;
            }
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                int first = 1;
                foreach (AtlasMesh mesh in meshes)
                {
                    bool hasNormals = mesh.Mesh.NormalsCount == mesh.Mesh.PositionsCount && mesh.Mesh.NormalsCount > 0;
                    writer.WriteLine("o " + mesh.Name);
                    for (int v = 0; v < mesh.Xref.Count; v++)
                    {
                        int i = mesh.Xref[v];
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", mesh.Mesh.Positions[3 * i], mesh.Mesh.Positions[3 * i + 1], mesh.Mesh.Positions[3 * i + 2]));
                        if (hasNormals)
                        {
                            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}", mesh.Mesh.Normals[3 * i], mesh.Mesh.Normals[3 * i + 1], mesh.Mesh.Normals[3 * i + 2]));
                        }
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}", mesh.U[v], mesh.V[v]));
                    }
                    writer.WriteLine("s off");
                    for (int t = 0; t + 2 < mesh.Indices.Count; t += 3)
                    {
                        string face = "f";
                        for (int k = 0; k < 3; k++)
                        {
                            int n = first + mesh.Indices[t + k];
                            face += hasNormals ? " " + n + "/" + n + "/" + n : " " + n + "/" + n;
                        }
                        writer.WriteLine(face);
                    }
                    first += mesh.Xref.Count;
                }
            }
            return true;
        }

        public static void Destroy()
        {
            created = false;
            meshes.Clear();
            generated = false;
        }

        private static Vec Position(MeshDes mesh, uint i)
        {
            return new Vec(mesh.Positions[3 * i], mesh.Positions[3 * i + 1], mesh.Positions[3 * i + 2]);
        }

        private static void Append<TKey>(Dictionary<TKey, List<int>> table, TKey key, int value)
        {
            List<int> list;
            if (!table.TryGetValue(key, out list))
            {
                list = new List<int>();
                table[key] = list;
            }
            list.Add(value);
        }

        private struct Vec
        {
            public float X, Y, Z;

            public Vec(float x, float y, float z)
            {
                this.X = x;
                this.Y = y;
                this.Z = z;
            }

            public static Vec operator +(Vec a, Vec b) { return new Vec(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
            public static Vec operator -(Vec a, Vec b) { return new Vec(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
            public static float Dot(Vec a, Vec b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
            public static Vec Cross(Vec a, Vec b) { return new Vec(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
            public float Length() { return (float)Math.Sqrt(Dot(this, this)); }

            public Vec Normalized()
            {
                float l = this.Length();
                return l > 1e-20f ? new Vec(this.X / l, this.Y / l, this.Z / l) : this;
            }
        }
    }
}
