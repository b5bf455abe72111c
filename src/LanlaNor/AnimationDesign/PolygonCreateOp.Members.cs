using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        // Edge extrusion state; types from the assignments in the PolygonCreateOp pieces.
        private Edge initialExtrusionEdge;
        private Edge runThroughEdge;
        private Vertex transformingVertex;
        private Vertex extensionAdjVertex;
        private ArrayList transformingEdges;
        private ArrayList bridgeEdges;
        private Hashtable vertex_vertexExtrusionUnit_table = new Hashtable();
        private Polygon extrudedPoly;
        private ReferenceVector3 extursionPlanePt;
        private ReferenceVector3 extrusionPlaneNormal;
        private SlimDX.Vector3 selectionCenter;
        private ReferenceVector3 creationSnapPt;
        private object creationSnapObj;
        private float positionInCurve;
        private int Segment;
        private bool edgeExtrusionSubdividable;

        // Options of the last edge extrusion, kept so it can be rebuilt.
        private bool autoMultiEdgesSave;
        private bool userMultiEdgesSave;
        private bool userMultiEdgesLesserSave;
        private bool twoIndicationEdgesTheSameSave;

        // Mouse travel, in pixels, before a drag counts as an extrusion.
        private float extrudeThreshold
        {
            get { return ModelDesigner.MinMouseMoveExtrusionThreshold; }
        }

        // Spline holders placed for retopology; the picked ones are in selectedSplineHolders.
        private ArrayList splineHolders = new ArrayList();
        private bool isInCutMode;

        private bool VHConstrained { get { return modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
        private bool StepConstrained { get { return modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down; } }

        private void ClearSelectedSplineHolders()
        {
            this.selectedSplineHolders.Clear();
        }

        // Called by the cut tool when a cut ends; the next click is handled by this tool again.
        public void ExitCutMode()
        {
            this.isInCutMode = false;
        }
    }
}
