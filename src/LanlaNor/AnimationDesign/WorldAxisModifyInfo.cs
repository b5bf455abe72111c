using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The world axes while they are being modified: their orientation matrix, and which axes are
    /// picked (drawn highlighted).
    /// </summary>
    public class WorldAxisModifyInfo
    {
        public Matrix matrix = Matrix.Identity;
        public bool xSelected;
        public bool ySelected;
        public bool zSelected;
    }
}
