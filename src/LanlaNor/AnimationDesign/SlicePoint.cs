using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// An end of a slice line on screen, and whether it was snapped.
    /// </summary>
    public class SlicePoint
    {
        public Vector2 v;
        public bool snappingUsed;

        public SlicePoint(Vector2 v)
        {
            this.v = v;
        }

        public SlicePoint(Vector2 v, bool snappingUsed)
        {
            this.v = v;
            this.snappingUsed = snappingUsed;
        }
    }
}
