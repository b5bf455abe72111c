using Embree;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace EmbreeSample
{
    /// <summary>
    /// Loads the positions and faces of a Wavefront OBJ file into a triangle mesh; polygons are
    /// split into fans and everything else in the file is skipped.
    /// </summary>
    public static class ObjLoader
    {
        public static IMesh LoadMesh(Device device, string path)
        {
            List<Point> vertices = new List<Point>();
            List<int> indices = new List<int>();
            Read(path, vertices, indices);
            return new TriangleMesh2<Point>(device, indices, vertices);
        }

        internal static void Read(string path, List<Point> vertices, List<int> indices)
        {
            foreach (string line in File.ReadLines(path))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 4 && parts[0] == "v")
                {
                    vertices.Add(new Point(Parse(parts[1]), Parse(parts[2]), Parse(parts[3])));
                }
                else if (parts.Length >= 4 && parts[0] == "f")
                {
                    int first = VertexIndex(parts[1], vertices.Count);
                    for (int i = 2; i + 1 < parts.Length; i++)
                    {
                        indices.Add(first);
                        indices.Add(VertexIndex(parts[i], vertices.Count));
                        indices.Add(VertexIndex(parts[i + 1], vertices.Count));
                    }
                }
            }
        }

        private static float Parse(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "7/2/5" gives vertex 6; a negative number counts back from the last vertex read.
        /// </summary>
        private static int VertexIndex(string token, int vertexCount)
        {
            int index = int.Parse(token.Split('/')[0], CultureInfo.InvariantCulture);
            return index < 0 ? vertexCount + index : index - 1;
        }
    }
}
