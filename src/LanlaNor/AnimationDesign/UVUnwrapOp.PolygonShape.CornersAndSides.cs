using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class PolygonShape
        {
            public Polygon poly;
            /// <summary>
            /// The polygon's corners and sides in winding order; edge i joins vertex i and i+1.
            /// </summary>
            public BaseVertex[] pvs;
            public BaseEdge[] pes;
            /// <summary>
            /// Perimeter, the length of each side and the angle at each corner, in world space.
            /// </summary>
            public float borderLength;
            public float[] borderLengths;
            public float[] cornerAngles;
            /// <summary>
            /// The same corners and sides in mirrored winding (see the constructor).
            /// </summary>
            private BaseVertex[] pvs_Semmytry;
            private BaseEdge[] pes_Semmytry;
            private float borderLength_Semmytry;
            private float[] borderLengths_Semmytry;
            private float[] cornerAngles_Semmytry;
            /// <summary>
            /// The mirrored shape, or null for a shape that is itself the mirror.
            /// </summary>
            public PolygonShape polygonShape_Symmetry;
        }
    }
}
