using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            // Backing store of ComponentCurrent.
            private Component comp;

            // Backing stores of prevSelectedPolygon, prevSelectedEdge and prevSelectedVertex, the
            // item picked before them (for double-click loops) and when each was picked.
            private UVPoly prevSelectedPolygonInternal;
            private UVPoly prevSelectedPolygon2;
            private float PrevSelectedPolygonTime;
            private float PrevSelectedPolygonTime2;
            private UVEdge prevSelectedEdgeInternal;
            private UVEdge prevSelectedEdge2;
            private float PrevSelectedEdgeTime;
            private float PrevSelectedEdgeTime2;
            private UVVertex prevSelectedVertexInternal;
            private UVVertex prevSelectedVertex2;
            private float PrevSelectedVertexTime;
            private float PrevSelectedVertexTime2;

            /// <summary>
            /// Set while a selection change is being passed from one view to the other, so that
            /// the change is not bounced back.
            /// </summary>
            public bool SynChronizingUVSelectionBy3DSelection;
            public bool SynChronizing3DSelectionByUVSelection;

            // Island copied by Copy Island and pasted onto other islands.
            private UVIsland copySourceIsland;
            // SimilarSelectSrcIsland entries recorded for Select Similar.
            private ArrayList selectSimilarSrcIslands = new ArrayList();
            // Helper spline character used by Even Space, made on first use.
            private CharacterHolder chSpline;
            // Which side of the selection centre a drag started on.
            private bool mouseDownOnMassCenterLeft;

            // The polygon edges of the layout, alongside uvPolys.
            private ArrayList uvPolyEdges = new ArrayList();

            // Items drawn in the current frame, taken by CollectRenderItems.
            private ArrayList verts_Render = new ArrayList();
            private ArrayList vertsSelected_Render = new ArrayList();
            private ArrayList edges_Render = new ArrayList();
            // The two end points of a link line, reused for every line drawn.
            private Vector2[] linkDrawPoints = new Vector2[2];

            /// <summary>
            /// Time of the last mouse event as recorded by the graphic windows, or null when none
            /// is pending. Double-click tests prefer it to the stored selection times.
            /// </summary>
            private ReferenceFloat refMouseEventTime
            {
                get { return AbstractGraphicWindow.refMouseEventTime; }
            }

            private ModelDesigner.SelectionOperator selectionOperator
            {
                get { return operation.modelDesigner.selectionOperator; }
            }

            private bool Key_Alt_Down
            {
                get { return (Control.ModifierKeys & Keys.Alt) == Keys.Alt; }
            }

            // Pan or zoom tool active.
            private bool isInViewNavigationMode
            {
                get { return cbxPan.Checked || cbxZoom.Checked; }
            }

            private bool uLocked
            {
                get { return cbxULock.Checked; }
            }

            private bool vLocked
            {
                get { return cbxVLock.Checked; }
            }

            // Selected edges are coloured while the edge or polygon checkbox is ticked.
            public bool canShowEdgeSelectionColor
            {
                get { return cbxEdge.Checked || cbxPolygon.Checked; }
            }

            // Overlapping vertices are being shown.
            private bool canShowOverlappingvertices
            {
                get { return overlappingVerts != null && overlappingVerts.Count > 0; }
            }

            public bool showSelectedPolysOnly
            {
                get { return mnuFilterSelected.Checked; }
            }

            public bool showPolygonSelectionColor
            {
                get { return mnuShowPolygonColor.Checked; }
            }

            public bool showFlippedIslands
            {
                get { return mnuShowIslandFlippedStates.Checked; }
            }

            public bool showUVOfAllObjects
            {
                get { return mnuShowUVOfAllObjects.Checked; }
            }

            public bool showUVOfAllVisibleObjects
            {
                get { return mnuShowUVOfAllVisibleObjects.Checked; }
            }

            public bool ShowInactiveUVSeamEdgesOnly
            {
                get { return mnuShowInactiveUVSeamEdgesOnly.Checked; }
            }

            public bool showPeltLines
            {
                get { return mnuShowPeltLines.Checked; }
            }

            public bool showPeltTensionLines
            {
                get { return mnuShowTensionLines.Checked; }
            }

            public bool showTexelDensityControl
            {
                get { return mnuShowTexelDesityControl.Checked; }
            }

            public bool autoSoftSelection
            {
                get { return mnuAutoSoftSelection.Checked; }
            }

            // Pack options.
            public bool RotateIslands_Pack
            {
                get { return cbxRotateIslands.Checked; }
            }

            public bool OrientIslands_Pack
            {
                get { return cbxOrientIslands.Checked; }
            }

            public bool MaintainDensity_Pack
            {
                get { return cbxMaintainTD.Checked; }
            }

            /// <summary>
            /// True when the editor works on exactly one component.
            /// </summary>
            public bool IsOnlyOneComponent
            {
                get { return components != null && components.Count == 1; }
            }

            /// <summary>
            /// The islands that have at least one selected vertex, or null when nothing is
            /// selected.
            /// </summary>
            public ArrayList GetSelectedIslands()
            {
                if (selectedUVVerticesInternal == null || selectedUVVerticesInternal.Count == 0 || uvIslands == null) return null;
                if (uvVerticesInternal != null) foreach (UVVertex v in uvVerticesInternal) v.generalFlag = false;
                foreach (UVVertex v in selectedUVVerticesInternal) v.generalFlag = true;
                ArrayList islands = new ArrayList();
                foreach (UVIsland island in uvIslands)
                {
                    foreach (UVVertex v in island.uvVertices)
                    {
                        if (v.generalFlag)
                        {
                            islands.Add(island);
                            break;
                        }
                    }
                }
                foreach (UVVertex v in selectedUVVerticesInternal) v.generalFlag = false;
                return islands;
            }

            private void UnifyEdgeUVSeamPeltFlags()
            {
                operation.UnifyEdgeUVSeamPeltFlags();
            }

            /// <summary>
            /// Whether a component is the one whose layout is being edited.
            /// </summary>
            public bool IsComponentSelectedForUV(Component component)
            {
                return component != null && component == ComponentCurrent;
            }
        }
    }
}
