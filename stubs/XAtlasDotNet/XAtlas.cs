// Stand-in for XAtlasDotNet (XAtlasDotNet.Core), the .NET binding of the xatlas UV atlas
// generator. The meshes handed in are checked and kept, but the chart segmentation and packing
// of xatlas are not part of the stand-in: Generate makes no charts and reports false, and
// SaveAllMeshsObj writes nothing and reports false.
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
        private static bool created;
        private static int meshCount;
        private static bool generated;

        public static void Create()
        {
            created = true;
            meshCount = 0;
            generated = false;
        }

        /// <summary>
        /// Adds the loaded shape with the given index to the atlas.
        /// </summary>
        public static AddMeshError AddMesh(int shape)
        {
            if (!created || shape < 0 || shape >= ObjLoader.shapes.Count)
            {
                return AddMeshError.Error;
            }
            MeshDes mesh = ObjLoader.shapes[shape].Value;
            if (mesh.IndicesCount == 0 || mesh.IndicesCount % 3 != 0)
            {
                return AddMeshError.InvalidIndexCount;
            }
            foreach (uint index in mesh.Indices)
            {
                if (index >= mesh.PositionsCount)
                {
                    return AddMeshError.IndexOutOfRange;
                }
            }
            meshCount++;
            return AddMeshError.Success;
        }

        /// <summary>
        /// Adds the shape's UV layout (its texcoords and indices) to the atlas.
        /// </summary>
        public static AddMeshError AddUVMesh(int shape)
        {
            if (!created || shape < 0 || shape >= ObjLoader.shapes.Count)
            {
                return AddMeshError.Error;
            }
            MeshDes mesh = ObjLoader.shapes[shape].Value;
            if (mesh.TexcoordsCount == 0 || mesh.IndicesCount == 0 || mesh.IndicesCount % 3 != 0)
            {
                return AddMeshError.InvalidIndexCount;
            }
            meshCount++;
            return AddMeshError.Success;
        }

        /// <summary>
        /// Charting and packing are not available in the stand-in: no charts are made.
        /// </summary>
        public static bool Generate(ChartOptions chartOptions, PackOptions packOptions)
        {
            generated = false;
            return generated;
        }

        /// <summary>
        /// Writes the unwrapped meshes; without a generated atlas there is nothing to write.
        /// </summary>
        public static bool SaveAllMeshsObj(string path)
        {
            return created && generated && meshCount > 0;
        }

        public static void Destroy()
        {
            created = false;
            meshCount = 0;
            generated = false;
        }
    }
}
