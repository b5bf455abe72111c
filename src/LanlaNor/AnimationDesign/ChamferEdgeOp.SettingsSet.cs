namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp
    {
        /// <summary>
        /// Values of ChamferUnit.FlattenAxis, the axis a chamfer is flattened along (as
        /// SetFlattenAxis numbers them); -1 means none.
        /// </summary>
        private static class SettingsSet
        {
            public const int FlattenAxis_x = 0;
            public const int FlattenAxis_y = 1;
            public const int FlattenAxis_z = 2;
            public const int FlattenAxis_Camera = 3;
            public const int FlattenAxis_VertNormal = 4;
        }
    }
}
