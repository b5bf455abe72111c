using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation
    {
        private RecordData recordData;

        /// <summary>
        /// The cut's start point kept for undo and redo: the component, the index of the start
        /// vertex, edge or polygon in its arrays (-1 when unused), and the positional values, each
        /// also for the back side when cutting through.
        /// </summary>
        private class RecordData
        {
            public Component component;

            public int initialVertexIndex = -1;
            public int initialEdgeIndex = -1;
            public int initialPolyIndex = -1;
            public float initialEdgePos;
            public int initialFaceIndex;
            public int initialFaceEdgeIndex;
            public Vector3 initialPolyPt;
            public float initialPolyPtTxU;
            public float initialPolyPtTxV;

            public int initialVertexIndex_Back = -1;
            public int initialEdgeIndex_Back = -1;
            public int initialPolyIndex_Back = -1;
            public float initialEdgePos_Back;
            public int initialFaceIndex_Back;
            public int initialFaceEdgeIndex_Back;
            public Vector3 initialPolyPt_Back;
            public float initialPolyPtTxU_Back;
            public float initialPolyPtTxV_Back;
        }
    }
}
