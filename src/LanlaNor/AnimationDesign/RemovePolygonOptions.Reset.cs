namespace LanlaNor.AnimationDesign
{
    public partial class RemovePolygonOptions
    {
        /// <summary>Puts the delete options back to their defaults after a deletion used them.</summary>
        public static void Reset()
        {
            RemoveIsolatedVerticesStatic = true;
        }
    }
}
