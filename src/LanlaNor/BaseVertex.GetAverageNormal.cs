using SlimDX;

namespace LanlaNor
{
    public partial class BaseVertex
    {
        /// <summary>
        /// The vertex normal averaged over all its polygons.
        /// </summary>
        public static Vector3 GetAverageNormal(BaseVertex vertex)
        {
            return GetAverageNormal(vertex, false);
        }
    }
}
