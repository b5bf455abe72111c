using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    /// <summary>
    /// Texture, bitmap and mesh helpers. Textures are read and written as 32-bit A8R8G8B8
    /// pixels, one int (ARGB) per pixel.
    /// </summary>
    public static partial class My3DUtil
    {
        #region textures

        /// <summary>
        /// The pixels of level 0, row by row (index y * width + x), as ARGB ints. Level 0 is left
        /// locked: the caller may write into the array, and unlocking level 0 writes it back.
        /// </summary>
        public static int[] GetColorIntArrayFromTexture(Texture texture)
        {
            int[] pixels = ReadPixels(texture);
            texture.LockRectangle(0, LockFlags.None);
            Texture.Unlocking = WriteBackOnUnlock;
            lock (lockedPixels) lockedPixels[texture] = pixels;
            return pixels;
        }

        /// <summary>A copy of the pixels of level 0, row by row, as ARGB ints (the level is unlocked again).</summary>
        private static int[] ReadPixels(Texture texture)
        {
            SurfaceDescription desc = texture.GetLevelDescription(0);
            int w = desc.Width, h = desc.Height;
            int[] pixels = new int[w * h];
            DataRectangle rect = texture.LockRectangle(0, LockFlags.ReadOnly);
            byte[] row = new byte[Math.Max(rect.Pitch, w * 4)];
            for (int y = 0; y < h; y++)
            {
                rect.Data.Position = (long)y * rect.Pitch;
                rect.Data.Read(row, 0, w * 4);
                Buffer.BlockCopy(row, 0, pixels, y * w * 4, w * 4);
            }
            texture.UnlockRectangle(0);
            return pixels;
        }

        /// <summary>Arrays handed out by GetColorIntArrayFromTexture whose level 0 is still locked.</summary>
        private static readonly Dictionary<Texture, int[]> lockedPixels = new Dictionary<Texture, int[]>();

        /// <summary>On unlock of level 0, writes the handed-out array back into the texture (Direct3D locks are live views).</summary>
        private static void WriteBackOnUnlock(Texture texture, int level)
        {
            int[] pixels;
            lock (lockedPixels)
            {
                if (level != 0 || !lockedPixels.TryGetValue(texture, out pixels)) return;
                lockedPixels.Remove(texture);
            }
            SurfaceDescription desc = texture.GetLevelDescription(0);
            WritePixels(texture, pixels, desc.Width, desc.Height);
        }

        /// <summary>The pixels of level 0 as ARGB ints indexed [y, x].</summary>
        public static int[,] GetColorIntArrayFromTexture2(Texture texture)
        {
            SurfaceDescription desc = texture.GetLevelDescription(0);
            int[] pixels = ReadPixels(texture);
            int[,] result = new int[desc.Height, desc.Width];
            for (int y = 0; y < desc.Height; y++)
                for (int x = 0; x < desc.Width; x++)
                    result[y, x] = pixels[y * desc.Width + x];
            return result;
        }

        private static void WritePixels(Texture texture, int[] pixels, int width, int height)
        {
            DataRectangle rect = texture.LockRectangle(0, LockFlags.None);
            byte[] row = new byte[width * 4];
            for (int y = 0; y < height; y++)
            {
                Buffer.BlockCopy(pixels, y * width * 4, row, 0, width * 4);
                rect.Data.Position = (long)y * rect.Pitch;
                rect.Data.Write(row, 0, width * 4);
            }
            texture.UnlockRectangle(0);
        }

        /// <summary>A managed A8R8G8B8 texture holding the given pixels (row by row, ARGB ints).</summary>
        public static Texture CreateTextureFromColorInt(int[] colors, Device device, int width, int height)
        {
            Texture texture = new Texture(device, width, height, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
            WritePixels(texture, colors, width, height);
            return texture;
        }

        /// <summary>Copies the pixels of level 0 of source into destination (sizes may differ: nearest sample).</summary>
        public static void CopyTexture(Texture source, Texture destination)
        {
            if (source == null || destination == null)
                return;
            SurfaceDescription s = source.GetLevelDescription(0), d = destination.GetLevelDescription(0);
            int[] pixels = ReadPixels(source);
            if (s.Width != d.Width || s.Height != d.Height)
            {
                int[] scaled = new int[d.Width * d.Height];
                for (int y = 0; y < d.Height; y++)
                    for (int x = 0; x < d.Width; x++)
                        scaled[y * d.Width + x] = pixels[Math.Min(s.Height - 1, y * s.Height / d.Height) * s.Width + Math.Min(s.Width - 1, x * s.Width / d.Width)];
                pixels = scaled;
            }
            WritePixels(destination, pixels, d.Width, d.Height);
        }

        private static int[] GetBitmapPixels(Bitmap bitmap)
        {
            int w = bitmap.Width, h = bitmap.Height;
            int[] pixels = new int[w * h];
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < h; y++)
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * w, w);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return pixels;
        }

        /// <summary>A managed A8R8G8B8 texture with the bitmap's pixels.</summary>
        public static Texture CreateTextureFromBitmap(Bitmap bitmap, Device device)
        {
            return CreateTextureFromBitmap(bitmap, device, Usage.None, Pool.Managed);
        }

        public static Texture CreateTextureFromBitmap(Bitmap bitmap, Device device, Usage usage, Pool pool)
        {
            Texture texture = new Texture(device, bitmap.Width, bitmap.Height, 1, usage, Format.A8R8G8B8, pool);
            WritePixels(texture, GetBitmapPixels(bitmap), bitmap.Width, bitmap.Height);
            return texture;
        }

        /// <summary>A bitmap with the pixels of level 0 of the texture.</summary>
        public static Bitmap GetBitmapFromTexture(Texture texture)
        {
            bool hasAlpha;
            Bitmap bitmap = null;
            GetBitmapFromTexture(texture, Color.Empty, ref bitmap, out hasAlpha);
            return bitmap;
        }

        /// <summary>
        /// When bitmap is null, a new bitmap is made from the texture (pixels with alpha laid over
        /// backColor unless it is empty); an existing bitmap is left as it is. hasAlpha tells
        /// whether any pixel of the texture is not fully opaque.
        /// </summary>
        public static void GetBitmapFromTexture(Texture texture, Color backColor, ref Bitmap bitmap, out bool hasAlpha)
        {
            SurfaceDescription desc = texture.GetLevelDescription(0);
            int[] pixels = ReadPixels(texture);
            hasAlpha = false;
            foreach (int p in pixels)
            {
                if (((uint)p >> 24) != 0xFF)
                {
                    hasAlpha = true;
                    break;
                }
            }
            if (bitmap != null)
                return;
            if (!backColor.IsEmpty)
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    Color c = Color.FromArgb(pixels[i]);
                    float a = c.A / 255f;
                    pixels[i] = Color.FromArgb(255, (int)(c.R * a + backColor.R * (1 - a) + 0.5f),
                        (int)(c.G * a + backColor.G * (1 - a) + 0.5f), (int)(c.B * a + backColor.B * (1 - a) + 0.5f)).ToArgb();
                }
            }
            bitmap = new Bitmap(desc.Width, desc.Height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, desc.Width, desc.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < desc.Height; y++)
                    System.Runtime.InteropServices.Marshal.Copy(pixels, y * desc.Width, data.Scan0 + y * data.Stride, desc.Width);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// With createNew a fresh bitmap always replaces bitmap; alphaState becomes true when the
        /// texture has transparent pixels (it is never reset to false here).
        /// </summary>
        public static void GetBitmapFromTexture(bool createNew, Texture texture, Color backColor, ref Bitmap bitmap, ref bool alphaState)
        {
            if (createNew)
                bitmap = null;
            bool hasAlpha;
            GetBitmapFromTexture(texture, backColor, ref bitmap, out hasAlpha);
            alphaState |= hasAlpha;
        }

        /// <summary>True when any pixel of the texture is not fully opaque.</summary>
        public static bool TextureContainesAlpha(Texture texture)
        {
            if (texture == null)
                return false;
            SurfaceDescription desc = texture.GetLevelDescription(0);
            if (desc.Format != Format.A8R8G8B8)
                return false;
            foreach (int p in ReadPixels(texture))
            {
                if (((uint)p >> 24) != 0xFF)
                    return true;
            }
            return false;
        }

        /// <summary>The power of two nearest to the size (at least 1).</summary>
        public static int GetBestTextureSize(int size)
        {
            int p = 1;
            while (p < size)
                p <<= 1;
            return (p > 1 && p - size > size - p / 2) ? p / 2 : p;
        }

        #endregion textures

        #region meshes

        private static Vector3[] ReadMeshPositions(Mesh mesh)
        {
            int count = mesh.VertexCount, stride = mesh.BytesPerVertex;
            Vector3[] positions = new Vector3[count];
            DataStream stream = mesh.LockVertexBuffer(LockFlags.ReadOnly);
            byte[] vertex = new byte[Math.Max(12, stride)];
            for (int i = 0; i < count; i++)
            {
                stream.Position = (long)i * stride;
                stream.Read(vertex, 0, stride);
                positions[i] = new Vector3(BitConverter.ToSingle(vertex, 0), BitConverter.ToSingle(vertex, 4), BitConverter.ToSingle(vertex, 8));
            }
            mesh.UnlockVertexBuffer();
            return positions;
        }

        private static int[] ReadMeshIndices(Mesh mesh)
        {
            int count = mesh.FaceCount * 3;
            int[] indices = new int[count];
            DataStream stream = mesh.LockIndexBuffer(LockFlags.ReadOnly);
            stream.Position = 0;
            bool use32 = (mesh.CreationOptions & MeshFlags.Use32Bit) != 0;
            byte[] buffer = new byte[use32 ? 4 : 2];
            for (int i = 0; i < count; i++)
            {
                stream.Read(buffer, 0, buffer.Length);
                indices[i] = use32 ? BitConverter.ToInt32(buffer, 0) : BitConverter.ToUInt16(buffer, 0);
            }
            mesh.UnlockIndexBuffer();
            return indices;
        }

        /// <summary>The sphere around the mesh's vertices (centre of their bounds, farthest distance).</summary>
        public static BoundingSphere ComputeBoundingSphere(Mesh mesh)
        {
            Vector3[] positions = ReadMeshPositions(mesh);
            if (positions.Length == 0)
                return new BoundingSphere(Vector3.Zero, 0f);
            Vector3 min = positions[0], max = positions[0];
            foreach (Vector3 p in positions)
            {
                min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }
            Vector3 center = 0.5f * (min + max);
            return new BoundingSphere(center, GetObjectRadius(center, positions));
        }

        /// <summary>The triangles of a mesh, in model space.</summary>
        public static SurfaceTriangle[] GetPositionNormalMeshTriangleList(Mesh mesh)
        {
            Vector3[] positions = ReadMeshPositions(mesh);
            int[] indices = ReadMeshIndices(mesh);
            SurfaceTriangle[] triangles = new SurfaceTriangle[indices.Length / 3];
            for (int i = 0; i < triangles.Length; i++)
                triangles[i] = new SurfaceTriangle(positions[indices[3 * i]], positions[indices[3 * i + 1]], positions[indices[3 * i + 2]], true);
            return triangles;
        }

        /// <summary>
        /// The triangles of a mesh, plus a position-normal copy of the mesh (which the caller
        /// disposes) and its vertices.
        /// </summary>
        public static SurfaceTriangle[] GetPositionNormalMeshTriangleList(Mesh mesh, out Mesh copyMesh, out CustomVertex.PositionNormal[] positionVertices)
        {
            copyMesh = mesh.Clone(mesh.Device, mesh.CreationOptions, CustomVertex.PositionNormal.Format);
            DataStream stream = copyMesh.LockVertexBuffer(LockFlags.ReadOnly);
            stream.Position = 0;
            positionVertices = stream.ReadRange<CustomVertex.PositionNormal>(copyMesh.VertexCount);
            copyMesh.UnlockVertexBuffer();
            return GetPositionNormalMeshTriangleList(copyMesh);
        }

        /// <summary>
        /// A geodesic sphere of unit directions: the base solid (0 tetrahedron, 1 octahedron,
        /// 2 icosahedron) with each face split into segment x segment triangles and pushed onto
        /// the sphere. triIndices lists three vertex indices per triangle, clockwise seen from
        /// outside.
        /// </summary>
        public static void BuildGeoSphereMeshData(int baseType, int segment, out Vector3[] axes, out ushort[] triIndices)
        {
            Vector3[] baseVerts;
            int[] baseFaces;
            if (baseType == 0)
            {
                baseVerts = new Vector3[] { new Vector3(1, 1, 1), new Vector3(-1, -1, 1), new Vector3(-1, 1, -1), new Vector3(1, -1, -1) };
                baseFaces = new int[] { 0, 1, 2, 0, 3, 1, 0, 2, 3, 1, 3, 2 };
            }
            else if (baseType == 1)
            {
                baseVerts = new Vector3[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
                baseFaces = new int[] { 2, 4, 0, 2, 0, 5, 2, 5, 1, 2, 1, 4, 3, 0, 4, 3, 5, 0, 3, 1, 5, 3, 4, 1 };
            }
            else
            {
                float t = (1f + (float)Math.Sqrt(5)) / 2f;
                baseVerts = new Vector3[] {
                    new Vector3(-1, t, 0), new Vector3(1, t, 0), new Vector3(-1, -t, 0), new Vector3(1, -t, 0),
                    new Vector3(0, -1, t), new Vector3(0, 1, t), new Vector3(0, -1, -t), new Vector3(0, 1, -t),
                    new Vector3(t, 0, -1), new Vector3(t, 0, 1), new Vector3(-t, 0, -1), new Vector3(-t, 0, 1) };
                baseFaces = new int[] {
                    0, 11, 5, 0, 5, 1, 0, 1, 7, 0, 7, 10, 0, 10, 11, 1, 5, 9, 5, 11, 4, 11, 10, 2, 10, 7, 6, 7, 1, 8,
                    3, 9, 4, 3, 4, 2, 3, 2, 6, 3, 6, 8, 3, 8, 9, 4, 9, 5, 2, 4, 11, 6, 2, 10, 8, 6, 7, 9, 8, 1 };
            }
            segment = Math.Max(1, segment);
            List<Vector3> verts = new List<Vector3>();
            Dictionary<string, int> lookup = new Dictionary<string, int>();
            List<ushort> indices = new List<ushort>();
            Func<Vector3, int> indexOf = p =>
            {
                Vector3 n = NormalizeVector3(p);
                string key = Math.Round(n.X, 4) + "," + Math.Round(n.Y, 4) + "," + Math.Round(n.Z, 4);
                int id;
                if (!lookup.TryGetValue(key, out id))
                {
                    id = verts.Count;
                    verts.Add(n);
                    lookup[key] = id;
                }
                return id;
            };
            for (int f = 0; f < baseFaces.Length / 3; f++)
            {
                Vector3 a = baseVerts[baseFaces[3 * f]], b = baseVerts[baseFaces[3 * f + 1]], c = baseVerts[baseFaces[3 * f + 2]];
                // Points of the face grid: P(i, j) = a + (b - a) * i / s + (c - a) * j / s, with i + j <= s.
                Func<int, int, int> grid = (i, j) => indexOf(a + (b - a) * ((float)i / segment) + (c - a) * ((float)j / segment));
                for (int i = 0; i < segment; i++)
                {
                    for (int j = 0; j < segment - i; j++)
                    {
                        AddTriangleOutward(indices, verts, grid(i, j), grid(i + 1, j), grid(i, j + 1));
                        if (i + j < segment - 1)
                            AddTriangleOutward(indices, verts, grid(i + 1, j), grid(i + 1, j + 1), grid(i, j + 1));
                    }
                }
            }
            axes = verts.ToArray();
            triIndices = indices.ToArray();
        }

        /// <summary>Adds the triangle with clockwise winding seen from outside the sphere.</summary>
        private static void AddTriangleOutward(List<ushort> indices, List<Vector3> verts, int i0, int i1, int i2)
        {
            Vector3 p0 = verts[i0], p1 = verts[i1], p2 = verts[i2];
            Vector3 n = Vector3.Cross(p1 - p0, p2 - p0);
            // Direct3D's x-right, y-up, z-into-screen axes: a triangle seen clockwise from outside
            // has (p1 - p0) x (p2 - p0) pointing outward, toward the viewer.
            if (Vector3.Dot(n, p0 + p1 + p2) < 0)
            {
                int tmp = i1;
                i1 = i2;
                i2 = tmp;
            }
            indices.Add((ushort)i0);
            indices.Add((ushort)i1);
            indices.Add((ushort)i2);
        }

        #endregion meshes

        #region ray-cast helpers

        /// <summary>A triangle prepared for ray casting.</summary>
        public class TriObj
        {
            public Vector3 v0, v1, v2;
            public Vector3 normal;
            /// <summary>Index of the face the triangle belongs to.</summary>
            public int faceIndex;

            public TriObj(Vector3 v0, Vector3 v1, Vector3 v2, int faceIndex)
            {
                this.v0 = v0;
                this.v1 = v1;
                this.v2 = v2;
                this.faceIndex = faceIndex;
                this.normal = NormalizeVector3(Vector3.Cross(v1 - v0, v2 - v0));
            }

            /// <summary>Distance along the ray to the triangle (Möller-Trumbore), or -1 for a miss.</summary>
            public float Intersect(Vector3 origin, Vector3 dir)
            {
                Vector3 e1 = v1 - v0, e2 = v2 - v0;
                Vector3 p = Vector3.Cross(dir, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                    return -1;
                float inv = 1f / det;
                Vector3 s = origin - v0;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0 || u > 1)
                    return -1;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(dir, q) * inv;
                if (v < 0 || u + v > 1)
                    return -1;
                float t = Vector3.Dot(e2, q) * inv;
                return t >= 0 ? t : -1;
            }
        }

        /// <summary>
        /// A uniform grid of cubic cells over a box; each cell lists the items (indices) whose
        /// bounds touch it, so that spatial queries only test nearby items.
        /// </summary>
        public class CubicCellContainer
        {
            public float minX, minY, minZ;
            public float widthX, widthY, widthZ;
            public float cellSize;
            public int numX, numY, numZ;
            public ArrayList[,,] cells;

            public CubicCellContainer(Vector3 min, Vector3 max, int maxCellsPerAxis)
            {
                minX = min.X; minY = min.Y; minZ = min.Z;
                widthX = Math.Max(1e-6f, max.X - min.X);
                widthY = Math.Max(1e-6f, max.Y - min.Y);
                widthZ = Math.Max(1e-6f, max.Z - min.Z);
                cellSize = Math.Max(widthX, Math.Max(widthY, widthZ)) / Math.Max(1, maxCellsPerAxis);
                numX = Math.Max(1, (int)Math.Ceiling(widthX / cellSize));
                numY = Math.Max(1, (int)Math.Ceiling(widthY / cellSize));
                numZ = Math.Max(1, (int)Math.Ceiling(widthZ / cellSize));
                cells = new ArrayList[numX, numY, numZ];
            }

            public bool isEmpty
            {
                get
                {
                    foreach (ArrayList cell in cells)
                    {
                        if (cell != null && cell.Count > 0)
                            return false;
                    }
                    return true;
                }
            }

            private int Clamp(float v, float min, int count)
            {
                return Math.Max(0, Math.Min(count - 1, (int)Math.Floor((v - min) / cellSize)));
            }

            /// <summary>Adds the item to every cell its bounding box touches.</summary>
            public void Add(object item, Vector3 boundsMin, Vector3 boundsMax)
            {
                int x0 = Clamp(boundsMin.X, minX, numX), x1 = Clamp(boundsMax.X, minX, numX);
                int y0 = Clamp(boundsMin.Y, minY, numY), y1 = Clamp(boundsMax.Y, minY, numY);
                int z0 = Clamp(boundsMin.Z, minZ, numZ), z1 = Clamp(boundsMax.Z, minZ, numZ);
                for (int i = x0; i <= x1; i++)
                    for (int j = y0; j <= y1; j++)
                        for (int k = z0; k <= z1; k++)
                        {
                            if (cells[i, j, k] == null)
                                cells[i, j, k] = new ArrayList();
                            cells[i, j, k].Add(item);
                        }
            }

            /// <summary>The items of the cells touched by the box around p of the given radius (no duplicates).</summary>
            public ArrayList GetItems(Vector3 p, float radius)
            {
                ArrayList result = new ArrayList();
                Hashtable seen = new Hashtable();
                int x0 = Clamp(p.X - radius, minX, numX), x1 = Clamp(p.X + radius, minX, numX);
                int y0 = Clamp(p.Y - radius, minY, numY), y1 = Clamp(p.Y + radius, minY, numY);
                int z0 = Clamp(p.Z - radius, minZ, numZ), z1 = Clamp(p.Z + radius, minZ, numZ);
                for (int i = x0; i <= x1; i++)
                    for (int j = y0; j <= y1; j++)
                        for (int k = z0; k <= z1; k++)
                        {
                            if (cells[i, j, k] == null)
                                continue;
                            foreach (object item in cells[i, j, k])
                            {
                                if (!seen.ContainsKey(item))
                                {
                                    seen[item] = true;
                                    result.Add(item);
                                }
                            }
                        }
                return result;
            }
        }

        #endregion ray-cast helpers
    }
}
