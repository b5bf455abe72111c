namespace LanlaNor
{
    /// <summary>
    /// Per-polygon data kept beside the polygon array of a component: the average normal and
    /// the indices of the mesh faces (triangles) the polygon was split into.
    /// </summary>
    public struct BasePolygonModelingAidInfo
    {
        public SlimDX.Vector3 aveNormal;
        /// <summary>Mesh face of the polygon's first triangle.</summary>
        public int meshFaceIndices0;
        /// <summary>Mesh face of the polygon's second triangle.</summary>
        public int meshFaceIndices1;
        /// <summary>Mesh faces of the third triangle onward (entry j - 2 for triangle j), or null.</summary>
        public int[] meshFaceIndicesExtended;
    }
}
