/*
 * Groups shared state into nested classes that hold only fields, so one object can be filled once
 * and read by many parallel work items. Each class mixes scalar settings, such as flags and
 * levels, with references to components and to arrays. The array fields are references, so writes
 * through them change the shared arrays and not a copy. An ee object points to an ed object
 * through ww, so several ee objects can share one ed while each keeps its own tt.
 */
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        // State captured by the parallel subdivision passes (the locals of UpdateSubdvisionControlData).

        private sealed partial class SubdivisionCreaseJob
        {
            public bool updateAll;
            public bool s2ECrease;
            public bool evenEdgeSpacingOnCreaseSubdivision;
            public int subdivisionLevel;
            public Component parentComponent;
            /// <summary>
            /// These counts are int copies taken when the field is set. They do not follow any
            /// later change to parentComponent.
            /// </summary>
            public int parentComponent_totalNumVertexs;
            public int parentComponent_totalNumEdges;
            /// <summary>
            /// This field keeps its own reference next to parentComponent. If parentComponent's
            /// array is replaced later, this field still points at the old one.
            /// </summary>
            public BasePolygon[] parentComponent_ar_Polys;
            public bool[] parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            public bool[] parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag;
            public bool[] parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices;
            public float[] parentComponent_vertexSubdivisionInfosCreaseWeight;
            public bool[] parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges;
            /// <summary>
            /// The component_ arrays here are held directly. This class has no Component field for
            /// them, unlike the parentComponent fields.
            /// </summary>
            public float[] component_vertexSubdivisionInfosEdgeDividePos;
            public bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices;
            public Vertex.SubdivisionInfo.CreaseInfo[] component_vertexSubdivisionInfosCreaseInfo;
        }

        private sealed partial class VertexSubdivisionInfoUpdate
        {
            /// <summary>
            /// Four of these classes each have their own updateAll field, so setting one leaves the
            /// others unchanged.
            /// </summary>
            public bool updateAll;
            public Component component;
            /// <summary>
            /// This array reference is separate from component, so it goes stale if the component's
            /// array is reassigned.
            /// </summary>
            public BaseVertex[] component_ar_Vertexs;
            public bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            public float[] component_vertexSubdivisionInfosCreaseWeight;
            public int[] component_vertexSubdivisionInfosNumberCreaseEdges;
            public bool[] component_vertexSubdivisionInfosHasOpenEdges;
            public bool[] component_vertexSubdivisionInfosHasAdjCreaseEdges;
            public bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices;
        }

        private sealed partial class eh
        {
            public bool updateAll;
            public bool s2ECrease;
            public int subdivisionLevel;
            public int finalSubLevel;
            public Component component;
            public bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            public float[] component_vertexSubdivisionInfosCreaseWeight;
            public int[] component_vertexSubdivisionInfosNumberCreaseEdges;
            public bool[] component_vertexSubdivisionInfosHasOpenEdges;
            public bool[] component_vertexSubdivisionInfosHasAdjCreaseEdges;
            public Component.SubdivisionInfosSmoothAdjVertexs[] component_vertexSubdivisionInfosSmoothAdjVertexs;
            public float[] component_vertexSubdivisionInfosAdjSmoothWeight;
        }

        /// <summary>
        /// Outer scope of the child edge crease pass: the levels being built and the segment
        /// count of a base edge at this level.
        /// </summary>
        private sealed partial class ed
        {
            public bool updateAll;
            public Component component;
            public Component baseComponent;
            public int numEdgeSegs;
            public bool[] parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            /// <summary>
            /// There are int arrays for both the parent and the current component, so one object
            /// reaches both levels.
            /// </summary>
            public int[] parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge;
            public int[] component_edgeSubdivisionInfosSegPosOnTopParentEdge;
        }

        private sealed partial class ee
        {
            public ed ww;
            /// <summary>Pass number; crease weights are only written on pass 0.</summary>
            public int tt;
        }
    }
}
