// Stand-in for XAtlasDotNet (XAtlasDotNet.Core), the .NET binding of the xatlas UV atlas
// generator: its OBJ loader and shape buffers, which really read OBJ files and hold the meshes
// handed in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace XAtlasDotNet.Core
{
    /// <summary>
    /// Summary of one loaded shape.
    /// </summary>
    public struct Shape
    {
        public string Name;
        public int PositionsCount;
        public int NormalsCount;
        public int TexcoordsCount;
        public int IndicesCount;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} positions, {2} normals, {3} texcoords, {4} indices",
                this.Name, this.PositionsCount, this.NormalsCount, this.TexcoordsCount, this.IndicesCount);
        }
    }

    /// <summary>
    /// Mesh arrays of one shape: positions and normals as xyz, texcoords as uv, triangle indices.
    /// The counts are in vertices (indices for IndicesCount).
    /// </summary>
    public class MeshDes
    {
        public float[] Positions;
        public float[] Normals;
        public float[] Texcoords;
        public uint[] Indices;

        public int PositionsCount { get { return this.Positions == null ? 0 : this.Positions.Length / 3; } }
        public int NormalsCount { get { return this.Normals == null ? 0 : this.Normals.Length / 3; } }
        public int TexcoordsCount { get { return this.Texcoords == null ? 0 : this.Texcoords.Length / 2; } }
        public int IndicesCount { get { return this.Indices == null ? 0 : this.Indices.Length; } }
    }

    public static class ObjLoader
    {
        internal static readonly List<KeyValuePair<string, MeshDes>> shapes = new List<KeyValuePair<string, MeshDes>>();

        /// <summary>
        /// Reads the file into one shape per object or group; corners with the same position,
        /// texcoord and normal share a vertex, and polygons are split into fans.
        /// </summary>
        public static bool LoadObj(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            List<float[]> v = new List<float[]>(), vt = new List<float[]>(), vn = new List<float[]>();
            string name = Path.GetFileNameWithoutExtension(path);
            ShapeBuilder current = new ShapeBuilder();
            try
            {
                foreach (string line in File.ReadLines(path))
                {
                    string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length == 0)
                    {
                        continue;
                    }
                    switch (p[0])
                    {
                        case "v": v.Add(Floats(p, 3)); break;
                        case "vt": vt.Add(Floats(p, 2)); break;
                        case "vn": vn.Add(Floats(p, 3)); break;
                        case "o":
                        case "g":
                            current.Flush(name, shapes);
                            current = new ShapeBuilder();
                            name = p.Length > 1 ? p[1] : name;
                            break;
                        case "f":
                            int[] corners = new int[p.Length - 1];
                            for (int i = 1; i < p.Length; i++)
                            {
                                corners[i - 1] = current.Corner(p[i], v, vt, vn);
                            }
                            for (int i = 1; i + 1 < corners.Length; i++)
                            {
                                current.indices.Add((uint)corners[0]);
                                current.indices.Add((uint)corners[i]);
                                current.indices.Add((uint)corners[i + 1]);
                            }
                            break;
                    }
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            current.Flush(name, shapes);
            return true;
        }

        public static int GetShapeCount()
        {
            return shapes.Count;
        }

        public static void GetShape(int index, ref Shape shape)
        {
            MeshDes mesh = shapes[index].Value;
            shape.Name = shapes[index].Key;
            shape.PositionsCount = mesh.PositionsCount;
            shape.NormalsCount = mesh.NormalsCount;
            shape.TexcoordsCount = mesh.TexcoordsCount;
            shape.IndicesCount = mesh.IndicesCount;
        }

        public static void AddShape()
        {
            shapes.Add(new KeyValuePair<string, MeshDes>("shape" + shapes.Count, new MeshDes()));
        }

        public static void SetMeshPositions(int shape, float[] positions, int count, bool flipZ)
        {
            shapes[shape].Value.Positions = Copy(positions, count * 3);
        }

        public static void SetMeshNormals(int shape, float[] normals, int count, bool flipZ)
        {
            shapes[shape].Value.Normals = Copy(normals, count * 3);
        }

        public static void SetMeshTexcoords(int shape, float[] texcoords, int count, bool flipV)
        {
            shapes[shape].Value.Texcoords = Copy(texcoords, count * 2);
        }

        public static void SetMeshIndices(int shape, uint[] indices, int count, bool flipWinding)
        {
            uint[] copy = new uint[count];
            Array.Copy(indices, copy, count);
            shapes[shape].Value.Indices = copy;
        }

        public static void ClearBuffers()
        {
            shapes.Clear();
        }

        private static float[] Copy(float[] source, int length)
        {
            float[] copy = new float[length];
            Array.Copy(source, copy, length);
            return copy;
        }

        private static float[] Floats(string[] parts, int count)
        {
            float[] result = new float[count];
            for (int i = 0; i < count && i + 1 < parts.Length; i++)
            {
                result[i] = float.Parse(parts[i + 1], CultureInfo.InvariantCulture);
            }
            return result;
        }

        private class ShapeBuilder
        {
            private readonly Dictionary<string, int> corners = new Dictionary<string, int>();
            private readonly List<float> positions = new List<float>(), normals = new List<float>(), texcoords = new List<float>();
            public readonly List<uint> indices = new List<uint>();

            /// <summary>
            /// Index of the vertex for an OBJ corner such as "7/2/5" (1-based, negative counts
            /// back from the end).
            /// </summary>
            public int Corner(string token, List<float[]> v, List<float[]> vt, List<float[]> vn)
            {
                int found;
                if (this.corners.TryGetValue(token, out found))
                {
                    return found;
                }
                string[] refs = token.Split('/');
                this.positions.AddRange(v[Resolve(refs[0], v.Count)]);
                // A reference to texcoords or normals the file does not have is left out.
                if (refs.Length > 1 && refs[1].Length > 0 && vt.Count > 0)
                {
                    this.texcoords.AddRange(vt[Resolve(refs[1], vt.Count)]);
                }
                if (refs.Length > 2 && refs[2].Length > 0 && vn.Count > 0)
                {
                    this.normals.AddRange(vn[Resolve(refs[2], vn.Count)]);
                }
                int index = this.positions.Count / 3 - 1;
                this.corners[token] = index;
                return index;
            }

            public void Flush(string name, List<KeyValuePair<string, MeshDes>> target)
            {
                if (this.indices.Count == 0)
                {
                    return;
                }
                MeshDes mesh = new MeshDes();
                mesh.Positions = this.positions.ToArray();
                mesh.Normals = this.normals.Count == this.positions.Count ? this.normals.ToArray() : null;
                mesh.Texcoords = this.texcoords.Count / 2 == this.positions.Count / 3 ? this.texcoords.ToArray() : null;
                mesh.Indices = this.indices.ToArray();
                target.Add(new KeyValuePair<string, MeshDes>(name, mesh));
            }

            private static int Resolve(string text, int count)
            {
                int index = int.Parse(text, CultureInfo.InvariantCulture);
                return index < 0 ? count + index : index - 1;
            }
        }
    }
}
