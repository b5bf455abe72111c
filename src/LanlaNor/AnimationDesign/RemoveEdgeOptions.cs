namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// What deleting edges also removes, kept in the user preferences: vertices left without
    /// edges, and the vertices of closed and of open single lines left behind.
    /// </summary>
    public class RemoveEdgeOptions
    {
        public static bool RemoveIsolatedVerticesStatic = true;
        public static bool RemoveClosedSingleLineVerticesStatic = true;
        public static bool RemoveOpenSingleLineVerticesStatic = true;
    }
}
