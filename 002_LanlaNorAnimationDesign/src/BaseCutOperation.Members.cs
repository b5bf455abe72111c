using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// State of the cut tool: the start item (initial*), the item under the cursor (underCursor*),
    /// each also for the back surface (*_Back) when cutting through, the drag cut and the slice line.
    /// </summary>
    public partial class BaseCutOperation
    {
        /// <summary>
        /// Which mouse button started the current slice line.
        /// </summary>
        private enum Mode { none, lmb, rmb, mmb }

        private Mode mode = Mode.none;

        // Start of the cut.
        public Component initialComponent;
        public Vertex initialVertex;
        public Edge initialEdge;
        public float initialEdgePos;
        public bool initialEdgeMidPt;
        public Polygon initialPoly;
        public int initialFaceIndex;
        public int initialFaceEdgeIndex;
        public Vector3 initialPolyPt;
        public float initialPolyPtTxU;
        public float initialPolyPtTxV;

        public Vertex initialVertex_Back;
        public Edge initialEdge_Back;
        public float initialEdgePos_Back;
        public bool initialEdgeMidPt_Back;
        public Polygon initialPoly_Back;
        public int initialFaceIndex_Back;
        public int initialFaceEdgeIndex_Back;
        public Vector3 initialPolyPt_Back;
        public float initialPolyPtTxU_Back;
        public float initialPolyPtTxV_Back;

        // Item under the cursor; *Second is the alternative pick kept beside it.
        public Component underCursorComponent;
        public Vertex underCursorVertex;
        public Vertex underCursorVertexSecond;
        public Vertex underCursorVertexPrev;
        public Edge underCursorEdge;
        public Edge underCursorEdgeSecond;
        public float underCursorEdgePos;
        public float underCursorEdgePosSecond;
        public Polygon underCursorPoly;
        public int underCursorFaceIndex;
        public int underCursorFaceEdgeIndex;
        public Vector3 underCursorPolyPt;
        public float underCursorPolyPtTxU;
        public float underCursorPolyPtTxV;

        public Vertex underCursorVertex_Back;
        public Vertex underCursorVertexSecond_Back;
        public Edge underCursorEdge_Back;
        public Edge underCursorEdgeSecond_Back;
        public float underCursorEdgePos_Back;
        public float underCursorEdgePosSecond_Back;
        public Polygon underCursorPoly_Back;
        public int underCursorFaceIndex_Back;
        public int underCursorFaceEdgeIndex_Back;
        public Vector3 underCursorPolyPt_Back;
        public float underCursorPolyPtTxU_Back;
        public float underCursorPolyPtTxV_Back;

        /// <summary>
        /// The points (ModelDesigner.CutPoint) of the current cut route, and those of the back surface.
        /// </summary>
        public ArrayList cutPoints;
        public ArrayList cutPoints_Back;
        public ModelDesigner.CutPoint initialCutPt;
        public ModelDesigner.CutPoint underCursorCutPt;
        public bool currentCutPointsOrderReversed;
        public bool currentCutPointsOrderReversed_Back;
        public bool isInitialPolyPtAtCutRouteStartPt;
        public bool isInitialPolyPtAtCutRouteStartPt_Back;

        /// <summary>
        /// Vertices made where a cut starts or ends inside a polygon (A/B at one end, C/D at the other).
        /// </summary>
        public Vertex ExtraCutVertexA;
        public Vertex ExtraCutVertexB;
        public Vertex ExtraCutVertexC;
        public Vertex ExtraCutVertexD;
        public Vertex ExtraCutVertexA_Back;
        public Vertex ExtraCutVertexB_Back;
        public Vertex ExtraCutVertexC_Back;
        public Vertex ExtraCutVertexD_Back;

        // Drag cut: a cut dragged from a vertex or edge (dragCutFromItem) or from a polygon.
        public object dragCutFromItem;
        public Polygon dragCutFromPoly;
        public bool dragCutPerformed;
        public BaseCharacterHolder dragCutPerformedCharacter;
        public bool dragAmountBigEnoughForDragCut;
        private Point lmbDownPt;

        // Slice line drawn on screen.
        public bool inSliceCutMode;
        private SlicePoint slicePtA, slicePtB;
        private System.Drawing.Point mousePtSave;

        public ReferenceVector3 snapPt;
        public ReferenceVector3 refSnapPt;
        public bool searchingCuts;

        /// <summary>
        /// Screen points of the cut line preview, filled while drawing and cleared every frame.
        /// </summary>
        public ArrayList renderingPoints = new ArrayList();
        public int vertexColor = Color.Red.ToArgb();

        /// <summary>
        /// Whether the cut also goes through the back surface; off at every Begin.
        /// </summary>
        public bool CutThrough;
        public bool InsertingVertex;
        public bool RemoveSplitedEdges;

        public bool CutThroughUsed
        {
            get { return this.CutThrough; }
        }

        /// <summary>
        /// The subdivision level the cut is made on: the component of the start item, or of the
        /// item under the cursor when nothing is started, if it is a subdivided one; otherwise null.
        /// </summary>
        public Component subdivisionComponent
        {
            get
            {
                BaseComponent c = null;
                if (initialVertex != null) c = initialVertex.component;
                else if (initialEdge != null) c = initialEdge.component;
                else if (initialPoly != null) c = initialPoly.component;
                else if (underCursorVertex != null) c = underCursorVertex.component;
                else if (underCursorEdge != null) c = underCursorEdge.component;
                else if (underCursorPoly != null) c = underCursorPoly.component;
                return c != null && c.Subdivided ? (Component)c : null;
            }
        }

        Line line
        {
            get { return graphicWindow.line_WD1; }
        }

        bool VHConstrained
        {
            get { return modelDesigner.mainForm.Key_Shift_Down; }
        }

        bool StepConstrained
        {
            get { return modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        bool StepConstrained2
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        bool VHConstrained_new
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }

        bool StepConstrained_new
        {
            get { return modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }

        bool StepConstrained2_new
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; }
        }
    }
}
