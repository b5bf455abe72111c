namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The line a pick in a view looks along. An island drag keeps one, though it reads nothing
    /// from it yet.
    /// </summary>
    public class LineofSight
    {
    }
}
