using Embree;
using System.Collections.Generic;

namespace EmbreeSample
{
    /// <summary>
    /// Loads an OBJ file like ObjLoader, into a TriangleMesh whose vertices can be replaced one
    /// by one through the IEmbreePoint list.
    /// </summary>
    public static class ObjLoader2
    {
        public static IMesh LoadMesh(Device device, string path)
        {
            List<Point> points = new List<Point>();
            List<int> indices = new List<int>();
            ObjLoader.Read(path, points, indices);
            List<IEmbreePoint> vertices = new List<IEmbreePoint>(points.Count);
            foreach (Point p in points)
            {
                vertices.Add(p);
            }
            return new TriangleMesh(device, indices, vertices);
        }
    }
}
