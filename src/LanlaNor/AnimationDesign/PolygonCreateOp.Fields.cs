/*
 * Fields of the polygon creation operation that track the elements under the cursor, the elements
 * picked for extending, extruding and bridging, and the flags steering extrusion and point
 * constraints; the lists start empty and are shared by the methods of the other parts of the
 * class.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        // Elements under the cursor and picked for extending, extruding and bridging.
        private Vertex vertexUnderCursor;
        private Vertex vertexUnderCursor2;
        private Edge edgeUnderCursor;
        private SplineHolder splineHolderUnderCursor;
        private Edge selectedEdge;
        private Edge initialSelectedEdge;
        private Edge extensionEdge;
        private ReferenceVector3 extensionPoint;
        private Edge extrusionEdge;
        /// <summary>
        /// Picked creation points; entries need not all be Vertex objects, so readers check each
        /// entry's type.
        /// </summary>
        private ArrayList selectedVertices = new ArrayList();
        private ArrayList selectedSplineHolders = new ArrayList();
        /// <summary>
        /// Both unit lists are emptied together with the vertex lookup table, and vertex units are
        /// pruned once their vertex leaves the mesh.
        /// </summary>
        private ArrayList edgeExtrusionUnits = new ArrayList();
        private ArrayList vertexExtrusionUnits = new ArrayList();
        private ArrayList edgeInsertVerts = new ArrayList();
        private SlicePoint slicePtB;

        private int extrusionEdgeStyle;
        private float totalExtrudeAmount;
        private bool editOnPositiveSide;
        private bool closedLoop;
        private bool closedLoopRetopo;
        private bool isClosedEdgeLoop;
        private bool firstPtIsUnderCursor;
        private bool subdivisionSupported;
        private bool splineSelectionEnabled;
        private ReferenceVector2 refVHConstraintPt;
        private SlimDX.Vector2 mouseLeftBtnPosOffset;

        // Set while another tool calls into this one to create polygons.
        private bool externalCallCreatePolygonFromVertices;
        private bool externalCallCreatePolygonExtrudeVertex;
        private bool externalCallCreatePolygonBySingleBridge;
        private bool externalCallCreatePolygonByMultipleBridge;
    }
}
