using System.Collections;
using System.Drawing;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        // The vertex dragged out of an extension edge, and the extension strip's state.
        private Vertex extrusionVertex;
        private Vertex extensionNonAdjVertex;
        private Edge extensionAdjEdge;
        /// <summary>Outline points of the extension polygon drawn in the last frame; null when none.</summary>
        private ArrayList extensionPolyVerts;
        private bool extensionEdgeNullOnLMBDown;

        // One entry per segment between consecutive creation points: the edge it runs through, or null.
        private ArrayList runThroughEdges = new ArrayList();
        /// <summary>Groups (ArrayList of Edge) of edges drawn in the second highlight color.</summary>
        private ArrayList arEdgesToHighlight;
        private SlicePoint slicePtA;

        private bool isInPointTweakMode;
        private bool splineApplied;
        private bool canRenderLine;
        private bool bridgingTemporaryKeyCreated;
        private bool selectedEdgeIsForBridging;
        private float bridgeCurveStrength = 1f;
        /// <summary>Segments step (+1 or -1) queued by the mouse wheel, applied on the next update.</summary>
        private int incSegInWait;
        private bool OnMeshModifiedEventBlocked;

        // Mouse tracking of a left drag.
        private Vector2 mouseLeftBtnDownPt;
        private Point mouseLeftBtnDownPosNew;
        private Point mouseLeftBtnPosPrev;
        private bool mouseLeftBtnDraged;
        private float extrudeScrStridePrev;
        private Vector3 cursorMoveDir;

        // Edge transform of an extrusion: rotation and scale applied by the drag.
        private float edgeRotationAngle;
        private float edgeScale = 1f;

        // Cues of the transform or stripping in progress; cleared by each left press.
        private object polygonTransformingCueInfo;
        private object edgeTransformingCueInfo;
        private object vertexTransformingCueInfo;
        private ReferenceFloat strippingInverval;
        private bool strippingExtrusion;
        private ReferenceBoolean refUserMultiEdges;
        private ReferenceBoolean refUserMultiEdgesLesser;
        private ReferenceBoolean refEdgeNormalExtrusion;

        public PolygonCreateOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxCreate, modelDesigner.mainForm.polygonModControl.polygonCreateCtrl)
        {
            this.splineSelectionEnabled = true;
        }

        private bool StepConstrained2
        {
            get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        /// <summary>Ctrl+X or Alt+X is held: a click hands a mesh point to the tweak tool.</summary>
        private bool IsReadyForPointTweakMode
        {
            get { return modelDesigner.mainForm.Key_X_Down && (modelDesigner.mainForm.Key_Ctrl_Down || modelDesigner.mainForm.Key_Alt_Down); }
        }

        /// <summary>The tweak tool picks with soft selection.</summary>
        private bool IsSoftSelectionTweakPointPickStyle
        {
            get { return modelDesigner.SoftSelectionEnabled; }
        }

        /// <summary>C alone is held: the click goes to the cut tool.</summary>
        private bool IsCutModeKeyDown
        {
            get { return modelDesigner.graphicWindow.Key_C_Down && modelDesigner.mainForm.keyboardControler.pressedDownKeys.Count == 1; }
        }

        /// <summary>Cut mode may start only when no creation, extension or extrusion is in progress.</summary>
        private bool CanEnterCutMode
        {
            get
            {
                return !isInChanneledOperationMode && !splineApplied && selectedVertices.Count == 0 && selectedEdge == null
                    && extensionEdge == null && edgeExtrusionUnits.Count == 0 && selectedSplineHolders.Count == 0;
            }
        }

        /// <summary>The cut tool took a start point from the press it was given.</summary>
        private bool CutActivated
        {
            get
            {
                BaseCutOperation cut = modelDesigner.cutOperation;
                return cut.initialVertex != null || cut.initialEdge != null || cut.initialPoly != null;
            }
        }

        /// <summary>A click on empty space adds a free creation point: nothing else is being built.</summary>
        private bool IsOKForPolygonCreatingFromSelectedPoints
        {
            get
            {
                if (selectedEdge != null || extensionEdge != null || selectedSplineHolders.Count > 0)
                {
                    return false;
                }
                // Free points need an object to go in, or must extend points already placed.
                return modelDesigner.characterCurrent != null || selectedVertices.Count > 0;
            }
        }

        /// <summary>
        /// A move without a button finds what the next click takes (the first creation point, which
        /// closes the polygon, or a vertex, edge or spline under the cursor); in cut mode the move
        /// goes to the cut tool.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isInCutMode)
            {
                modelDesigner.cutOperation.OnMouseMove(sender, e);
                return;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                DetectUnderCursorItems(e);
            }
            base.OnMouseMove(sender, e);
        }

        public override void OnMeshModified()
        {
            if (OnMeshModifiedEventBlocked)
            {
                return;
            }
            base.OnMeshModified();
        }

        /// <summary>Drops the creation points and the segments between them.</summary>
        private void ClearCreationPoints()
        {
            selectedVertices.Clear();
            runThroughEdges.Clear();
            firstPtIsUnderCursor = false;
            refVHConstraintPt = null;
            creationSnapPt = null;
        }

        public Polygon CreatePolygonFromSelectedVertices(Component cmp, ArrayList passThroughVertices, ArrayList passThroughEdges)
        {
            bool windingReversed;
            ArrayList newCreatedVerts;
            return CreatePolygonFromSelectedVertices(cmp, passThroughVertices, passThroughEdges, true, true, true, true, true, false, out windingReversed, out newCreatedVerts);
        }
    }
}
