using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Per normal-map texel: the index of the face its ray hit, -1 when none is known yet.
    /// </summary>
    public struct RayIntersectInfo
    {
        public int faceIndex;
    }
}
