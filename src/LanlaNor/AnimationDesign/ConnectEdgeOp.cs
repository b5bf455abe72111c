/*
 * Provides an interactive mesh tool that either welds a new edge between two vertices of a shared
 * polygon or inserts cut vertices along a run of edges and joins them into a new edge loop. In
 * vertex mode the first click stores a weld vertex and each later click on a valid vertex builds
 * an edge inside an undo key. In edge mode the loop comes from automatic ring growth, from the
 * selection, or from clicks that add edges to a chain. The operation's fields hold the chain and
 * cut positions between events; OnMouseMoveCore fills the hover state, OnMouseDownCore and
 * ConnectEdgeCore act on it, and ConnectEdges builds the geometry and clears the state. Render
 * draws rubber-band lines from that state, and the nested CutLineIndicator copies the cut rules to
 * build a preview made only of IndicEdge lines, with no change to the mesh.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Connect-edge operation driven by the base operation's mouse and render callbacks. Between
    /// events it holds the weld vertex, the hover state and the manual edge chain (runthroughEdges,
    /// edgeCutPositions, runthroughPolys). ConnectEdge can also be called from outside with
    /// externalCall set, which makes the mode properties answer from the passed arguments instead
    /// of the edge-modelling controls until the call returns.
    /// </summary>
    public class ConnectEdgeOp: BaseModelingOperation
    {
        //incoming data dleared here
        Vertex weldingVertex;
        /// <summary>
        /// Vertex accepted by the last hover test. It is cleared at the start of every plain mouse
        /// move and after every left or middle mouse down, so it is valid only between a move and
        /// the next click.
        /// </summary>
        Vertex vertexUnderCursor;
        /// <summary>
        /// Cut-position mode captured when the first edge of a cut is chosen: from the radio
        /// buttons for interactive use, or from the call's flags for external calls, where exactly
        /// one of the three flags ends up true.
        /// </summary>
        bool snapToEdgeMidPt;
        /// <summary>
        /// When true, later edges are cut at the same absolute distance, edgeCutDist, measured from
        /// whichever end SetEdgeCutPosition selects.
        /// </summary>
        bool fixedLength;
        /// <summary>
        /// When true, later edges reuse the first edge's parameter, or its mirror 1 -
        /// originalEdgePos when their orientation differs from the first edge.
        /// </summary>
        bool proportional;
        /// <summary>
        /// Set from ConnectEdgeCore's argument and reset to false on each of its exits. While it is
        /// true, NumConnections, AutoRingSelect and SelectionOnly answer from the stored call
        /// values, and both snapping properties return false.
        /// </summary>
        bool externalCall;
        /// <summary>
        /// Selection-only choice of the current external call; SelectionOnly returns it while
        /// externalCall is true.
        /// </summary>
        bool externalCallSelectionOnly;
        /// <summary>
        /// Cut count of the current external call; NumConnections returns it while externalCall is
        /// true.
        /// </summary>
        int externalCallNumCuts;
        // edge cutting info states here
        ArrayList edgeCutPositions = new ArrayList();
        /// <summary>
        /// Edge under the cursor after the last hover. In a manual chain it is only set for edges
        /// that pass the adjacency test, and SetEdgeCutPosition has then already recomputed edgePos
        /// for it.
        /// </summary>
        Edge edgeUnderCursor;
        /// <summary>
        /// Ordered edges of the cut being built; the last entry is edgePrev. A closed loop stores
        /// its first edge again at the end, and the code that walks it skips that duplicate.
        /// </summary>
        ArrayList runthroughEdges = new ArrayList();
        /// <summary>
        /// Polygons already crossed between consecutive chain edges. A new edge is accepted only
        /// when the polygon it shares with edgePrev is not in this list, so no polygon is crossed
        /// twice.
        /// </summary>
        ArrayList runthroughPolys = new ArrayList();
        /// <summary>
        /// Gates the weld and chain rubber-band lines in Render; OnMouseEnter sets it back to true.
        /// </summary>
        bool canRenderLine = true;
        
        // return data
        float edgeCutDist;
        /// <summary>
        /// Measuring end chosen for the first edge. In proportional mode SetEdgeCutPosition
        /// compares each later edge's end with it to decide whether to mirror originalEdgePos.
        /// </summary>
        bool edgeCutDistBaseOnAOriginal;
        /// <summary>
        /// Measuring end of the previous chain edge. Each later edge's end is derived from it, and
        /// it is advanced to edgeCutDistBaseOnA after each edge is added.
        /// </summary>
        bool edgeCutDistBaseOnAPrev;
        /// <summary>
        /// Measuring end computed by SetEdgeCutPosition for the edge being evaluated. It becomes
        /// the next edge's "Prev" once that edge is committed.
        /// </summary>
        bool edgeCutDistBaseOnA;

        /// <summary>
        /// Working cut parameter, from 0 at VertA to 1 at VertB. Hover, middle click (0.5),
        /// snapping and SetEdgeCutPosition all overwrite it.
        /// </summary>
        float edgePos;
        /// <summary>
        /// Cut parameter of the first edge after snapping. Proportional mode copies it, or its
        /// mirror, onto later edges.
        /// </summary>
        float originalEdgePos;

        /// <summary>
        /// ARGB value of the window's second highlight color, used for the preview lines drawn by
        /// RenderIndicationEdges.
        /// </summary>
        private int pathEdgeolor
        {
            get { return AbstractGraphicWindow.modelHighlightColor2.ToArgb(); }
        }

        /// <summary>
        /// True only for an interactive single cut in proportional mode with the snapping checkbox
        /// ticked. ConnectEdgeCore then replaces the clicked parameter with the snap value measured
        /// from the nearer end.
        /// </summary>
        private bool UsePositionSnapping
        {
            get 
            {
                if (externalCall)
                    return false;
                if (NumConnections == 1 && 
                    modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbProportional.Checked && 
                    modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.cbxUseSnapping.Checked)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Snap parameter held in the edge-modelling panel. The setter writes through
        /// My3DUtil.SetNudControlValue. After a free (unsnapped) first cut, ConnectEdgeCore stores
        /// the used parameter here.
        /// </summary>
        private float SnapToPosition
        {
            get { return (float)modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudSnapPos.Value; }
            set { My3DUtil.SetNudControlValue(value, modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudSnapPos); }
        }

        /// <summary>
        /// True only for an interactive single cut in fixed-length mode with the length-snapping
        /// checkbox ticked. The first edge is then cut at SnapToPositionLength units from its
        /// nearer end.
        /// </summary>
        private bool UsePositionSnappingLength
        {
            get
            {
                if (externalCall)
                    return false;
                if (NumConnections == 1 && 
                    modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbFixedLength.Checked && 
                    modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.cbxUseSnappingLength.Checked)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Snap length in mesh units, read from and written to the panel's numeric text box.
        /// ConnectEdgeCore writes the last free cut distance back into it.
        /// </summary>
        private float SnapToPositionLength
        {
            get { return (float)modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nTxtSnapPosLength.Value; }
            set { modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nTxtSnapPosLength.Value = value; }
        }

        /// <summary>
        /// Menu toggle passed to GrowEdgeRingSelection. It also lets a ring whose first and last
        /// edges share a polygon count as closed without the quad boundary test.
        /// </summary>
        private bool allowNonQuadMixing
        {
            get
            {
                return modelDesigner.mainForm.mnuAllowLoopSlideInMixedNPolygons.Checked;
            }
        }

        /// <summary>
        /// Last edge of the chain, or null when no manual chain is in progress. Hover, render and
        /// click code all branch on whether it is null.
        /// </summary>
        private Edge edgePrev
        {
            get 
            { 
                if(runthroughEdges.Count>0)
                    return (Edge)runthroughEdges[runthroughEdges.Count - 1];
                return null;           
            }
        }

        /// <summary>
        /// When false, OnMouseMoveCore forces the detection priority to edges, so hovering never
        /// picks a vertex to start a weld.
        /// </summary>
        private bool ByVertexEnabled
        {
            get
            {
                return modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.ByVertexEnabled;
            }
        }

        /// <summary>
        /// When true, a weld click also runs AutoGrow, and the undo key records every polygon of
        /// the component rather than only those touching the two vertices.
        /// </summary>
        private bool autoGrow
        {
            get
            {
                return modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.AutoGrow;
            }
        }

        /// <summary>
        /// Number of cuts per edge. For external calls it is the passed count; otherwise it comes
        /// from the panel. A value of 1 selects the single-vertex insertion path in ConnectEdges,
        /// and other values go through Util.ConnectEdges.
        /// </summary>
        public int NumConnections
        {
            get 
            {
                if(externalCall)
                    return externalCallNumCuts;
                return (modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.NumConnections); 
            }
        }

        /// <summary>
        /// External calls report automatic ring selection, so ConnectEdgeCore builds the whole ring
        /// in one call instead of starting a manual chain.
        /// </summary>
        public bool AutoRingSelect
        {
            get 
            {
                if(externalCall)
                    return true;
                return (modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbAutoSelect.Checked); 
            }
        }

        /// <summary>
        /// For external calls it returns the passed flag; otherwise the panel radio button. When
        /// true, ConnectEdges cuts only edges that are selected or otherwise qualify as support
        /// edges.
        /// </summary>
        public bool SelectionOnly
        {
            get 
            {
                if(externalCall)
                    return externalCallSelectionOnly;
                return (modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbSelectionOnly.Checked); 
            }
        }

        /// <summary>
        /// True only when neither ring mode nor selection-only mode is active. Only then does a
        /// left-button drag in OnMouseMove add edges to the chain.
        /// </summary>
        public bool ManualSelect
        {
            get { return !AutoRingSelect && !SelectionOnly; }
        }

        /// <summary>
        /// The operation counts as busy while a weld vertex is held, a vertex is hovered, or a
        /// manual chain has at least one edge.
        /// </summary>
        public override bool InAction
        {
            get
            {
                if (weldingVertex != null)
                    return true;
                if (vertexUnderCursor != null)
                    return true;
                if (runthroughEdges.Count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returning true blocks the base class's clear-items action for this operation in every
        /// state.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// When this is true, OnMouseWheel changes the number of cuts instead of letting the wheel
        /// zoom. That happens during a chain while the stream-line engine has a highlighted edge,
        /// or while a preview is shown for an edge under the cursor.
        /// </summary>
        public override bool MouseWheelZoomViewDisabled
        {
            get
            {
                if (edgePrev != null && modelDesigner.streamLineEngine.HighlightedEdge!=null)
                    return true;
                if (edgeUnderCursor != null && hasIndicationLines)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Binds the base operation to the connect checkbox and panel, and registers Apply as the
        /// panel's apply callback. It also creates the preview builder, which keeps a back
        /// reference to this instance so it can read its chain state.
        /// </summary>
        public ConnectEdgeOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxConnect, modelDesigner.mainForm.edgeModControl.connectEdgeCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Edge Section\\Loop Insert.htm";
            gbxSettings = modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.gbxMain;
            itemSelectionOpLocked = true;
            vertexShouldPresented = true;
            modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.apply = Apply;
            cutLineIndicator = new CutLineIndicator(this);
        }

        /// <summary>
        /// An interactive start always clears the external-call flag, so the properties read the
        /// panel again.
        /// </summary>
        public override void Begin()
        {
            externalCall = false;
            base.Begin();
        }

        /// <summary>
        /// Clears the chain first and then the weld vertex, so ClearHoldingData is left with only
        /// the weld vertex to drop. It also turns off the small selection allowance that a
        /// left-button drag may have switched on.
        /// </summary>
        public override void Exit()
        {
            ClearEdgeConnectionData();
            ClearHoldingData();
            ModelDesigner.useSmallMouseSelectionAllowance = false;
            base.Exit();
        }



        /// <summary>
        /// Draws the rubber-band lines only for the view that is the current present target; other
        /// views just get the base rendering. The weld line takes the precedence over the chain
        /// lines. The preview for a plain edge is drawn here, while the preview for a subdivision
        /// edge is left to RenderTwo.
        /// </summary>
        public override void Render()
        {
            // Views other than the selected present target skip all of this operation's overlays.
            if (!graphicWindow.IsCurrentPresentTargetSelected)
            {
                base.Render();
                return;
            }
            // clear indication flag
            hasIndicationLines = false;

            // get current selected target index
            int presentTargetIndex = graphicWindow.SelectedPresentTargetIndex;
            // vertex weld
            if (canRenderLine)
            {
                // Weld feedback: a line from the weld vertex to the hovered vertex, or to the raw
                // mouse position when no valid vertex is hovered.
                if (weldingVertex != null)
                {
                    // Screen positions are cached per view in four parallel array sets. Indices 1
                    // to 3 pick their set, and any other index, including 0, uses set 0.
                    Component weldingVertexComponentEx = (Component)weldingVertex.component;
                    Vector2[] weldingLine = new Vector2[2];
                    float[] scrXsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrX0;
                    if (presentTargetIndex == 1)
                        scrXsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrX1;
                    else if (presentTargetIndex == 2)
                        scrXsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrX2;
                    else if (presentTargetIndex == 3)
                        scrXsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrX3;
                    float[] scrYsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrY0;
                    if (presentTargetIndex == 1)
                        scrYsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrY1;
                    else if (presentTargetIndex == 2)
                        scrYsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrY2;
                    else if (presentTargetIndex == 3)
                        scrYsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrY3;
                    float[] scrZsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrZ0;
                    if (presentTargetIndex == 1)
                        scrZsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrZ1;
                    else if (presentTargetIndex == 2)
                        scrZsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrZ2;
                    else if (presentTargetIndex == 3)
                        scrZsEx = weldingVertexComponentEx.ar_VertexScrPresentInfosScrZ3;

                    // Start point of the weld line, read from the cached screen X and Y of the
                    // weld vertex at its array index.
                    weldingLine[0] = new Vector2(scrXsEx[weldingVertex.vertexIndexInArray], scrYsEx[weldingVertex.vertexIndexInArray]);
                    // Without a valid target vertex the line follows the last mouse coordinates
                    // stored by OnMouseMoveCore.
                    if (vertexUnderCursor == null)
                        weldingLine[1] = new Vector2(mouseX, mouseY);
                    else
                    {
                        // Same per-view lookup as above, done for the hovered vertex's own
                        // component, which may be a different subdivision level.
                        Component vertexUnderCursorComponentEx = (Component)vertexUnderCursor.component;
                        float[] scrXsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrX0;
                        if (presentTargetIndex == 1)
                            scrXsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrX1;
                        else if (presentTargetIndex == 2)
                            scrXsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrX2;
                        else if (presentTargetIndex == 3)
                            scrXsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrX3;
                        float[] scrYsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrY0;
                        if (presentTargetIndex == 1)
                            scrYsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrY1;
                        else if (presentTargetIndex == 2)
                            scrYsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrY2;
                        else if (presentTargetIndex == 3)
                            scrYsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrY3;
                        float[] scrZsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrZ0;
                        if (presentTargetIndex == 1)
                            scrZsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrZ1;
                        else if (presentTargetIndex == 2)
                            scrZsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrZ2;
                        else if (presentTargetIndex == 3)
                            scrZsExx = vertexUnderCursorComponentEx.ar_VertexScrPresentInfosScrZ3;
                        weldingLine[1] = new Vector2(scrXsExx[vertexUnderCursor.vertexIndexInArray], scrYsExx[vertexUnderCursor.vertexIndexInArray]);
                    }
                    // Draw paints each line twice, solid white and then stippled black.
                    Draw(weldingLine);
                }
                    // loop booting
                else if (runthroughEdges.Count > 0)
                {

                    // highlight connecting line(s)
                    for (int i = 0; i < runthroughEdges.Count; i++)
                    {
                        // Segment i joins the cut points of chain edges i and i+1. The last index
                        // instead joins the last chain edge to the hovered edge, or to the mouse.
                        Vector2[] lines = new Vector2[2];
                        if (i < runthroughEdges.Count - 1)
                        {
                            Edge edgeA = (Edge)runthroughEdges[i];
                            Edge edgeB = (Edge)runthroughEdges[i + 1];
                            // For a base edge that has a subdivision mesh, ComputeSubEdgePosition
                            // maps the edge and parameter onto a sub-edge, so the line is drawn on
                            // the displayed mesh rather than the hidden base cage.
                            if (edgeA.component.subdivisionComponent != null)
                            {
                                Edge edgeASuperEx;
                                float posOnEdgeASuperEx;
                                Edge.ComputeSubEdgePosition(edgeA, (float)edgeCutPositions[i], out edgeASuperEx, out posOnEdgeASuperEx);
                                Edge edgeBSuperEx;
                                float posOnEdgeBSuperEx;
                                Edge.ComputeSubEdgePosition(edgeB, (float)edgeCutPositions[i + 1], out edgeBSuperEx, out posOnEdgeBSuperEx);
                                lines[0] = GetEdgeScrPoint(edgeASuperEx, posOnEdgeASuperEx);
                                lines[1] = GetEdgeScrPoint(edgeBSuperEx, posOnEdgeBSuperEx);
                            }
                            else
                            {
                                // A mesh without subdivision is displayed as-is, so the base edge
                                // and parameter project directly.
                                lines[0] = GetEdgeScrPoint(edgeA, (float)edgeCutPositions[i]);
                                lines[1] = GetEdgeScrPoint(edgeB, (float)edgeCutPositions[i + 1]);
                            }
                            Draw(lines);
                        }
                        else
                        {
                            // highlight line to current highlight edge
                            Edge edge = (Edge)runthroughEdges[runthroughEdges.Count - 1];
                            // End point on the last chain edge, mapped through the subdivision
                            // mesh in the same way when one exists.
                            if (edge.component.subdivisionComponent != null)
                            {
                                Edge edgeSuperEx;
                                float posOnEdgeSuperEx;
                                Edge.ComputeSubEdgePosition(edge, (float)edgeCutPositions[runthroughEdges.Count - 1], out edgeSuperEx, out posOnEdgeSuperEx);
                                lines[0] = GetEdgeScrPoint(edgeSuperEx, posOnEdgeSuperEx);
                            }
                            else
                            {
                                lines[0] = GetEdgeScrPoint(edge, (float)edgeCutPositions[runthroughEdges.Count - 1]);
                            }

                            // With a hovered candidate edge, the line ends at the cut point
                            // SetEdgeCutPosition computed for it (edgePos), not at the mouse.
                            if (edgeUnderCursor != null)
                            {
                                // A hovered sub-edge is first lifted to its top base edge, and
                                // that edge is mapped back down with edgePos. This is how the line
                                // reaches the displayed position.
                                if (edgeUnderCursor.component.subdivisionParentComponent != null)
                                {
                                    Edge topParentEdge = Edge.GetTopSubParentEdge(edgeUnderCursor);
                                    Edge edgeSuperEx;
                                    float posOnEdgeSuperEx;
                                    Edge.ComputeSubEdgePosition(topParentEdge, edgePos, out edgeSuperEx, out posOnEdgeSuperEx);
                                    lines[1] = GetEdgeScrPoint(edgeSuperEx, posOnEdgeSuperEx);
                                }  
                                else
                                    lines[1] = GetEdgeScrPoint(edgeUnderCursor, edgePos);
                            }
                            else
                            {
                                // With no acceptable edge under the cursor, the segment follows
                                // the mouse.
                                lines[1] = new Vector2(mouseX, mouseY);
                            }
                            Draw(lines);
                        }
                    }
                }
            }

            //------------------------------
            // Indication lines!
            Edge edgeUnderCursorLogicalEx = edgeUnderCursor;
            // The preview is drawn here only when nothing is hovered or the hovered edge belongs
            // to a base mesh. Hovered subdivision edges are previewed in RenderTwo instead.
            if (edgeUnderCursorLogicalEx == null ||
                   edgeUnderCursorLogicalEx.component.subdivisionParentComponent == null)
            {
                // In ring or selection-only mode the hovered edge seeds a whole-ring preview. In
                // manual mode null is passed, and the indicator builds the preview from the
                // current chain plus the hovered edge.
                RenderIndicationEdges(false, false, AutoRingSelect || SelectionOnly ? edgeUnderCursorLogicalEx : null, edgePos, NumConnections, false, modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbFixedLength.Checked);
            }
            //-------------------------------

            base.Render();

        }

        /// <summary>
        /// Second render pass, used only to preview cuts for edges of a subdivision mesh.
        /// </summary>
        public override void RenderTwo()
        {
            if (!graphicWindow.IsCurrentPresentTargetSelected)
            {
                base.RenderTwo();
                return;
            }
            Edge edgeUnderCursorLogicalEx = edgeUnderCursor;
            // Subdivision edges are previewed as an outside call with a single cut and
            // proportional positioning, whatever the panel's cut count.
            if (edgeUnderCursorLogicalEx != null && edgeUnderCursorLogicalEx.component.subdivisionParentComponent != null)
            {
                RenderIndicationEdges(false, true, edgeUnderCursorLogicalEx, edgePos, 1, false, false);
            }
            base.RenderTwo();
        }

        /// <summary>
        /// Builds the cut preview through cutLineIndicator and draws each visible IndicEdge as a
        /// world-space line. For a subdivision edge in an outside call, it checks the top base
        /// edge's preview: if any polygon crossed there is not a quad, it highlights those base
        /// polygons instead of drawing lines. It sets hasIndicationLines whenever a preview exists.
        /// </summary>
        public void RenderIndicationEdges(bool isFromStreamLineTool, bool outSideCall, Edge edge, float edgePos, int numConnections, bool snapToEdgeMidPtIn, bool fixedLengthIn)
        {
            // While a selection-operator key combination is held, no preview is shown.
            if (modelDesigner.IsAnySelectionOperatorKeyExactMatched)
                return;
            int indicationLinesCount = 0;
            try
            {
                // The preview is built only for the view that is the current present target.
                if (graphicWindow.IsCurrentPresentTargetSelected)
                {
                    int presentTargetIndex = graphicWindow.SelectedPresentTargetIndex;
                    // set indication positions
                    cutLineIndicator.edgePos = edgePos;
                    // create indication data
                    ArrayList indicEdges;
                    ArrayList indicPts;
                    Edge edgeLogical = edge;
                    // The indicator receives edgePos through its field; its snapping may change
                    // that copy without affecting the operation's edgePos.
                    cutLineIndicator.CreateEdgeConnectIndication(outSideCall, edgeLogical, numConnections, snapToEdgeMidPtIn, fixedLengthIn, out indicEdges, out indicPts);
                    // Pass to relevant subdivision polygons if there are any!
                    // get top level parent polygons individually
                    bool featuredByPure4PolygonsOnly = true;
                    // For a hovered subdivision edge, the base-mesh preview decides whether the
                    // subdivided lines can be trusted.
                    if (outSideCall && edge.component.subdivisionParentComponent != null)
                    {
                        ArrayList indicEdgesOfParentEdge;
                        ArrayList indicPtsOfParentEdge;
                        cutLineIndicator.CreateEdgeConnectIndication(outSideCall, Edge.GetTopSubParentEdge(edgeLogical), numConnections, snapToEdgeMidPtIn, fixedLengthIn, out indicEdgesOfParentEdge, out indicPtsOfParentEdge);
                        // An empty preview for the base edge also suppresses the sub-edge lines,
                        // through the else branch below.
                        if (indicEdgesOfParentEdge != null && indicEdgesOfParentEdge.Count > 0)
                        {
                            hasIndicationLines = true;
                            bool hasNon4PolyItems = false;
                            foreach (IndicEdge indicEdge in indicEdgesOfParentEdge)
                            {
                                // Counts edges of the crossed base polygon from the component's
                                // polygon edge info. Any count other than 4 disables line drawing
                                // for this preview.
                                if (indicEdge.runThroughPoly != null && indicEdge.runThroughPoly.component.ar_PolyEdgeInfos[indicEdge.runThroughPoly.polyIndexInArray].numEdges_XXX != 4)
                                { 
                                    hasNon4PolyItems = true;
                                    featuredByPure4PolygonsOnly = false;
                                    break;
                                }
                            }
                            if (hasNon4PolyItems)
                            
                            {
                                // highlight parent run-through polygons
                                foreach (IndicEdge indicEdge in indicEdgesOfParentEdge)
                                {
                                    if (indicEdge.runThroughPoly != null)
                                    {
                                        // In place of lines, each crossed base polygon is rendered
                                        // through the stream-line engine's subdivision polygon
                                        // path.
                                        modelDesigner.streamLineEngine.RenderSubdivisionPolygons(indicEdge.runThroughPoly);
                                    }
                                }
                            }
                        }
                        else
                            featuredByPure4PolygonsOnly = false;
                    }
                    // Lines are drawn only if the preview is non-empty and not vetoed by the
                    // non-quad test above; for base edges that test never applies.
                    if (indicEdges != null && indicEdges.Count > 0 && featuredByPure4PolygonsOnly)
                    {
                        hasIndicationLines = true;
                        foreach (IndicEdge indicEdgeEx in indicEdges)
                        {
                            // Preview edges whose points lie on an edge or vertex culled in this
                            // view are skipped.
                            if (indicEdgeEx.Visible(presentTargetIndex))
                            {
                                Line line = modelDesigner.graphicWindow.line_WD1;
                                // Both IndicPoint positions are already in world space and are
                                // passed through the stream-line engine's per-view render-position
                                // adjustment before drawing.
                                Vector3 posA = modelDesigner.streamLineEngine.AdvanceVertexRenderPositionInView(indicEdgeEx.ptA.vPos);
                                Vector3 posB = modelDesigner.streamLineEngine.AdvanceVertexRenderPositionInView(indicEdgeEx.ptB.vPos);
                                // The identity matrix is used because the points are already
                                // transformed; the helper clips the line to the graphic window.
                                Character.DrawLineFrom2PointsCliping(line, pathEdgeolor, graphicWindow, posA, posB, Matrix.Identity);
                            }
                        }
                        indicationLinesCount = indicEdges.Count;
                    }
                }
            }
            catch (Exception exc)
            {
                // Preview failures never reach the user; the trace is shown only in debug mode.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(exc.ToString());
            }
            base.Render();
        }

        /// <summary>
        /// Draws a screen-space polyline twice, first solid white and then black with the stipple
        /// line, so the line has both colors.
        /// </summary>
        void Draw(Vector2[] pts)
        {
            graphicWindow.line_WD1.Begin();
            graphicWindow.line_WD1.Draw(pts, new Color4(System.Drawing.Color.White));
            graphicWindow.line_WD1.End();

            graphicWindow.line_Stipple_WD1.Begin();
            graphicWindow.line_Stipple_WD1.Draw(pts, new Color4(System.Drawing.Color.Black));
            graphicWindow.line_Stipple_WD1.End();
        }

        /// <summary>
        /// Converts a cut parameter on an edge to a screen point for the current view. The point is
        /// interpolated in component space, moved to world space by the component's combined frame
        /// matrix, and projected by the present target's cursor helper.
        /// </summary>
        Vector2 GetEdgeScrPoint(Edge edge, float posOnEdge)
        {
            int presentTargetIndex = graphicWindow.SelectedPresentTargetIndex;
            // get scrs
            Component componentEx = (Component)edge.component;
            float[] scrXsEx = componentEx.ar_VertexScrPresentInfosScrX0;
            if (presentTargetIndex == 1)
                scrXsEx = componentEx.ar_VertexScrPresentInfosScrX1;
            else if (presentTargetIndex == 2)
                scrXsEx = componentEx.ar_VertexScrPresentInfosScrX2;
            else if (presentTargetIndex == 3)
                scrXsEx = componentEx.ar_VertexScrPresentInfosScrX3;
            float[] scrYsEx = componentEx.ar_VertexScrPresentInfosScrY0;
            if (presentTargetIndex == 1)
                scrYsEx = componentEx.ar_VertexScrPresentInfosScrY1;
            else if (presentTargetIndex == 2)
                scrYsEx = componentEx.ar_VertexScrPresentInfosScrY2;
            else if (presentTargetIndex == 3)
                scrYsEx = componentEx.ar_VertexScrPresentInfosScrY3;
            float[] scrZsEx = componentEx.ar_VertexScrPresentInfosScrZ0;
            if (presentTargetIndex == 1)
                scrZsEx = componentEx.ar_VertexScrPresentInfosScrZ1;
            else if (presentTargetIndex == 2)
                scrZsEx = componentEx.ar_VertexScrPresentInfosScrZ2;
            else if (presentTargetIndex == 3)
                scrZsEx = componentEx.ar_VertexScrPresentInfosScrZ3;


            // get real position of edge cutting
            // get vertices
            Vertex vertA = edge.GetVertA();
            // Both ends are read from their own vertex's component geometry, which for a
            // subdivision edge is the subdivision component.
            Vertex vertB = edge.GetVertB();

            Vector3 vertARealPos = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
            Vector3 vertBRealPos = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

            // Linear interpolation from VertA: with A at (0,0,0), B at (4,0,0) and posOnEdge 0.25,
            // the point is (1,0,0) in component space.
            Vector3 cutPointRealPosParent = vertARealPos + posOnEdge * (vertBRealPos - vertARealPos);
            // TransformCoordinate applies the full frame transform, including translation, to the
            // point.
            Vector3 cutPointRealPos = Vector3.TransformCoordinate(cutPointRealPosParent, componentEx.frame.CombinedTransformationMatrix);
            return graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(cutPointRealPos);
        }

        // postion data not finished here!
        void SetEdgeCutPosition(Edge edge)
        {
            // Gives the edge under evaluation the cut parameter that matches the first edge's cut
            // and stores it in edgePos. The measuring end starts as the previous edge's end and
            // flips when Util reports that the two edges share a polygon with the same facing
            // order. Fixed-length mode converts edgeCutDist into a fraction of this edge;
            // proportional mode reuses or mirrors originalEdgePos; midpoint mode leaves edgePos
            // unchanged.
            edgeCutDistBaseOnA = edgeCutDistBaseOnAPrev;
            // edgePrev must not be null here. Every caller adds at least one edge to
            // runthroughEdges, or checks that it has one, before calling.
            if(Util.IsTwoEdgesInSameFacingOrderInCommonPolygon(edgePrev, edge))
                edgeCutDistBaseOnA = !edgeCutDistBaseOnAPrev;

            Vertex vertA = edge.GetVertA();
            Vertex vertB = edge.GetVertB();

            // Edge length in component units; it is 0 for a degenerate edge, which the final
            // finite check handles.
            float edgeLen = (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX-vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX).Length();
            float newEdgePos = edgePos;
            // Example with edgeCutDist 1 on an edge of length 4: measured from A the parameter is
            // 1/4 = 0.25; measured from B it is (4 - 1)/4 = 0.75.
            if (fixedLength)
            {
                if (edgeCutDistBaseOnA)
                {
                    newEdgePos = edgeCutDist / edgeLen;
                }
                else
                {
                    float posDistA = edgeLen - edgeCutDist;
                    newEdgePos = posDistA / edgeLen;
                }
            }
            else if (proportional)
            {
                // Example with originalEdgePos 0.3: an edge whose end matches the first edge's
                // gets 0.3, and one with the opposite end gets 0.7.
                if (edgeCutDistBaseOnA == edgeCutDistBaseOnAOriginal)
                    newEdgePos = originalEdgePos;
                else
                    newEdgePos = 1f - originalEdgePos;
            }

            // A zero-length edge turns the fixed-length division into infinity or NaN. edgePos
            // then keeps its previous value instead of becoming invalid.
            if(!float.IsInfinity(newEdgePos) && !float.IsNaN(newEdgePos))
                edgePos = newEdgePos;

        }

        /// <summary>
        /// Plain moves update the hover state. In manual mode a left-button drag acts as a move
        /// followed by a click on every event, so sweeping across edges adds them to the chain one
        /// by one.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                // Hover only; passing true marks this as a real event, so detection priority
                // follows the weld or chain state.
                case MouseButtons.None:
                    OnMouseMoveCore(sender, e, true);
                    break;
                case MouseButtons.Left:
                    // Ring and selection-only modes ignore drags because one click already cuts
                    // the whole ring.
                    if (ManualSelect)
                    {
                        // During a chain the pick tolerance is narrowed for the simulated click.
                        // It is reset right after, so it affects only this event.
                        if (edgePrev != null)
                            ModelDesigner.useSmallMouseSelectionAllowance = true;
                        // move
                        MouseEventArgs moveArgEvent = new MouseEventArgs(MouseButtons.None, e.Clicks, e.X, e.Y, e.Delta);
                        // The button is rewritten to None so OnMouseMoveCore takes its hover path.
                        // The false flag makes detection prefer edges.
                        OnMouseMoveCore(sender, moveArgEvent, false);
                        
                        // actual click
                        MouseEventArgs downArgEvent = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
                        // The simulated click passes false, so clicking empty space while dragging
                        // does not clear the chain.
                        OnMouseDownCore(sender, downArgEvent, false);                        
                        
                        ModelDesigner.useSmallMouseSelectionAllowance = false;
                    }
                    break;
            }
            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Resolves what lies under the cursor for the current state and stores it in
        /// vertexUnderCursor or edgeUnderCursor, setting the matching cursor. With no state, any
        /// detected vertex or edge counts. While welding, only a vertex that forms a new diagonal
        /// of a polygon around the weld vertex counts. During a chain, only an unused, visible edge
        /// of a polygon next to edgePrev that has not yet been crossed counts. Only events with no
        /// button pressed are handled.
        /// </summary>
        void OnMouseMoveCore(object sender, MouseEventArgs e, bool fromNonModifyEvent)
        {
            int presentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            if (e.Button == MouseButtons.None)
            {
                // The mouse position is kept for the rubber-band lines even when nothing is
                // detected.
                mouseX = e.X;
                mouseY = e.Y;
                // Hover results are rebuilt on every move, so a stale target cannot survive a move
                // onto empty space.
                vertexUnderCursor = null;
                edgeUnderCursor = null;
                // get all editable characters
                ArrayList characters = new ArrayList();
                // Detection runs only if the current character is a visible mesh. Otherwise the
                // list stays empty and the hover state and cursor stay as they were reset above.
                if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.hidden_XXX)
                {
                    foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
                    {
                        characters.Add(character);
                    }
                }

                if (characters.Count > 0)
                {
                    Vertex vert = null;
                    Edge edge = null;
                    float edgePosEx = 0f;

                    // While welding or chaining, detection is limited to the component of the weld
                    // vertex or chain. If that component has subdivision, its most subdivided mesh
                    // is tested, since that is what is displayed.
                    Component clippingComponent = null;
                    if (weldingVertex != null)
                        clippingComponent = (Component)weldingVertex.component;
                    else if (edgePrev != null)
                        clippingComponent = (Component)edgePrev.component;
                    if (clippingComponent != null && clippingComponent.subdivisionComponent != null)
                        clippingComponent = clippingComponent.mostSubDivisionMeshComponent;

                    // break outer loop when detected a vertex or edge is good enough!
                    int priorFlag = -1;
                    // Priority hint for DetectItem: 0 while a weld vertex is held during a real
                    // hover, 1 while a chain exists or the call comes from a drag, otherwise -1.
                    // When vertex selection is disabled, 1 is always used.
                    if (weldingVertex != null & fromNonModifyEvent)
                        priorFlag = 0;
                    else if (edgePrev != null || !fromNonModifyEvent)
                        priorFlag = 1;

                    if (!ByVertexEnabled)
                        priorFlag = 1;
                    object wheatherVertOrEdge;
                    Vector3 rayIntersectPosSmallestEx;
                    // Returns either a Vertex or an Edge in wheatherVertOrEdge, or null when
                    // nothing is hit.
                    modelDesigner.streamLineEngine.DetectItem(false, false, true, clippingComponent, e.X, e.Y, true, priorFlag, out wheatherVertOrEdge, out rayIntersectPosSmallestEx);
                    if (wheatherVertOrEdge != null)
                    {
                        // With no state, any detected vertex or edge is a candidate for starting a
                        // weld or a cut.
                        if (weldingVertex == null && edgePrev == null)
                        {
                            if (wheatherVertOrEdge is Vertex)
                            {
                                vert = (Vertex)wheatherVertOrEdge;
                            }
                            else if (wheatherVertOrEdge is Edge)
                            {
                                edge = (Edge)wheatherVertOrEdge;
                                // The edge's cached rayIntersectPos from the pick becomes the cut
                                // parameter, so the first cut lands where the user pointed.
                                edgePosEx = ((Component)edge.component).ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos;
                            }
                        }
                        else if (weldingVertex != null)
                        {
                            // While welding, edges are ignored and only a detected vertex is
                            // tested for validity.
                            if (wheatherVertOrEdge is Vertex)
                            {
                                // In subdivision mode, Parent vertices are detected, 
                                // disguise them as their top parents
                                Vertex weldingVertexLogicalParent = weldingVertex;
                                if (weldingVertex.component.subdivisionParentComponent != null)
                                    weldingVertexLogicalParent = Vertex.GetTopSubParentVertex(weldingVertexLogicalParent);
                                Vertex detectedVertexLogicalParent = (Vertex)wheatherVertOrEdge;
                                if (detectedVertexLogicalParent.component.subdivisionParentComponent != null)
                                    detectedVertexLogicalParent = Vertex.GetTopSubParentVertex(detectedVertexLogicalParent);

                                // Collects the weld vertex and all its direct neighbours; none of
                                // these may be chosen, because an edge to them would already exist
                                // or be degenerate.
                                ArrayList weldingVertAlikeVerts = new ArrayList();
                                weldingVertAlikeVerts.Add(weldingVertexLogicalParent);
                                // compare connections
                                foreach (Edge detEdge in Vertex.GetEdgeArray(weldingVertexLogicalParent))
                                {
                                    if (detEdge.GetVertA() != weldingVertexLogicalParent)
                                        weldingVertAlikeVerts.Add(detEdge.GetVertA());
                                    else
                                        weldingVertAlikeVerts.Add(detEdge.GetVertB());
                                }
                                // even if both edges are assoicated with a polygone, they might not share their vertices with the other polygon
                                // cross same sroup check!
                                ArrayList weldingVertPolyAlikeLoggicalParents = Vertex.GetAllPolysFromSmoothGroups(weldingVertexLogicalParent);
                                // Resets the flag on every vertex of the polygons around the weld
                                // vertex, so only the flags set in the next step are true.
                                foreach (Polygon weldPolyAlike in weldingVertPolyAlikeLoggicalParents)
                                {
                                    foreach (Vertex vertAlike in Polygon.GetVertexArray(weldPolyAlike))
                                    {
                                        vertAlike.generalFlag = false;
                                    }
                                }
                                // Setting the excluded vertices' flags makes the scan below skip
                                // them.
                                foreach (Vertex vertAlike in weldingVertAlikeVerts)
                                {
                                    vertAlike.generalFlag = true;
                                }
                                // The scan visits each remaining polygon vertex once, because its
                                // flag is set on first visit. The detected vertex is accepted only
                                // if it appears there unflagged, which means it shares a polygon
                                // with the weld vertex without being adjacent to it.
                                foreach (Polygon detPoly in weldingVertPolyAlikeLoggicalParents)
                                {
                                    foreach (Vertex vertEx in Polygon.GetVertexArray(detPoly))
                                    {
                                        if (!vertEx.generalFlag)
                                        {
                                            vertEx.generalFlag = true;
                                            if (vertEx == detectedVertexLogicalParent)
                                            {
                                                // The match is a top-level parent vertex. It is
                                                // swapped for its subdivision vertex when one
                                                // exists, so hover and render use the displayed
                                                // mesh.
                                                vert = detectedVertexLogicalParent;
                                                // always use subdivided alike vert
                                                if (vert.component.subdivisionComponent != null)
                                                    vert = Vertex.GetSubVertex(vert);
                                                // Only the inner loop stops; later polygons are
                                                // still scanned, but their vertices cannot match
                                                // again because vert is already set.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (edgePrev != null)
                        {
                            // In subdivision mode, Parent edges are detected, 
                            // disguise them as their top parents
                            Edge edgeLogicalEx = (Edge)wheatherVertOrEdge;
                            // A detected subdivision edge is compared through its top base edge,
                            // since the chain is built from base edges.
                            if (edgeLogicalEx.component.subdivisionParentComponent != null)
                                edgeLogicalEx = Edge.GetTopSubParentEdge(edgeLogicalEx);

                            // Candidates are all edges of the polygons on either side of edgePrev;
                            // an edge bordering both polygons appears twice, which is harmless.
                            ArrayList edgesAlikeEx = new ArrayList();

                            // first build alike array
                            if (edgePrev.GetPolyA() != null)
                            {
                                foreach (Edge alEdgeEx in Polygon.GetEdgeArray(edgePrev.GetPolyA()))
                                {
                                    edgesAlikeEx.Add(alEdgeEx);
                                }
                            }
                            if (edgePrev.GetPolyB() != null)
                            {
                                foreach (Edge alEdgeEx in Polygon.GetEdgeArray(edgePrev.GetPolyB()))
                                {
                                    edgesAlikeEx.Add(alEdgeEx);
                                }
                            }

                            // traverse alikes
                            foreach (Edge edgeAlike in edgesAlikeEx)
                            {
                                // Edges already in the chain are refused, except the first one
                                // once the chain holds more than two edges, which lets the user
                                // close the loop.
                                if (!runthroughEdges.Contains(edgeAlike) || runthroughEdges.Count > 2 && edgeAlike == runthroughEdges[0])
                                {
                                    // workablePoly is the polygon the candidate shares with
                                    // edgePrev, preferring its PolyA side.
                                    Polygon workablePoly = null;
                                    if (edgeAlike.GetPolyA() != null)
                                    {
                                        if (edgeAlike.GetPolyA() == edgePrev.GetPolyA() ||
                                            edgeAlike.GetPolyA() == edgePrev.GetPolyB())
                                        {
                                            workablePoly = (Polygon)edgeAlike.GetPolyA();
                                        }
                                    }
                                    if (workablePoly == null && edgeAlike.GetPolyB() != null)
                                    {
                                        if (edgeAlike.GetPolyB() == edgePrev.GetPolyA() ||
                                            edgeAlike.GetPolyB() == edgePrev.GetPolyB())
                                        {
                                            workablePoly = (Polygon)edgeAlike.GetPolyB();
                                        }
                                    }

                                    // Crossing a polygon already in runthroughPolys is refused,
                                    // which stops a chain from doubling back.
                                    if (workablePoly != null && !runthroughPolys.Contains(workablePoly))
                                    {

                                        Component edgeAlikeComponentEx = (Component)edgeAlike.component;
                                        // Per-view edge cull flags, chosen by present target index
                                        // with index 0 as the fallback.
                                        bool[] cullFlagsEx = edgeAlikeComponentEx.ar_EdgeCullInfos0;
                                        if (presentTargetIndex == 1)
                                            cullFlagsEx = edgeAlikeComponentEx.ar_EdgeCullInfos1;
                                        else if (presentTargetIndex == 2)
                                            cullFlagsEx = edgeAlikeComponentEx.ar_EdgeCullInfos2;
                                        else if (presentTargetIndex == 3)
                                            cullFlagsEx = edgeAlikeComponentEx.ar_EdgeCullInfos3;

                                        // Hidden or back-culled candidates are not offered.
                                        if (!edgeAlike.IsHidden() && !cullFlagsEx[edgeAlike.edgeIndexInArray])
                                        {
                                            // The detected edge is kept only if it matches one of
                                            // the valid candidates. The original detected edge,
                                            // possibly a sub-edge, and its pick position are
                                            // stored, so the rubber band follows the displayed
                                            // mesh.
                                            if (edgeLogicalEx == edgeAlike)
                                            {
                                                edge = (Edge)wheatherVertOrEdge;
                                                edgePosEx = ((Component)edge.component).ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Commits the candidate that fits the current state. A candidate of the wrong
                    // kind, or none at all, resets the cursor and leaves the hover fields null.
                    if (vert != null || edge != null)
                    {
                        if (weldingVertex != null)
                        {
                            if (vert != null)
                            {
                                vertexUnderCursor = vert; 
                                // The weld cursor signals that a click will create an edge to this
                                // vertex.
                                modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.vertexWeldCursor);
                            }
                            else
                            {
                                modelDesigner.graphicWindow.ResetCursor();
                            }
                        }
                        else if (edgePrev != null)
                        {
                            if (edge != null)
                            {
                                edgeUnderCursor = edge;
                                modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.hasEdgeCursor);
                                // The pick position is replaced by the parameter the chain rules
                                // give this edge. In fixed-length or proportional mode, where the
                                // mouse lies along the edge does not matter after the first edge.
                                SetEdgeCutPosition(edge);
                            }
                            else
                            {
                                modelDesigner.graphicWindow.ResetCursor();
                            }
                        }
                        else
                        {
                            // With no state a vertex takes precedence, because only one of vert
                            // and edge can be set on this path.
                            if (vert != null)
                            {
                                vertexUnderCursor = vert;
                                modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.hasVertexCursor);
                            }
                            else if (edge != null)
                            {
                                edgeUnderCursor = edge;
                                // The first edge keeps the raw pick parameter; snapping is applied
                                // later in ConnectEdgeCore when it is clicked.
                                edgePos = edgePosEx;
                                // edgeUnderCursor was just assigned a non-null edge, so the reset
                                // branch is not reached here.
                                if (edgeUnderCursor != null)
                                    modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.hasEdgeCursor);
                                else
                                    modelDesigner.graphicWindow.ResetCursor();
                            }
                        }
                    }
                    else
                    {
                        modelDesigner.graphicWindow.ResetCursor();
                    }
                }
            }
        }

        /// <summary>
        /// Real mouse down: runs the core with the flag that allows a click on empty space to clear
        /// pending state, then lets the base class process the event.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDownCore(sender, e, true);
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Acts on the hover state for left and middle clicks. A hovered vertex either becomes the
        /// weld vertex or, if one is already held, is joined to it by a new edge inside an undo
        /// key. A hovered edge is passed to ConnectEdge, which adds it to the chain or cuts a whole
        /// ring. Other buttons are ignored.
        /// </summary>
        void OnMouseDownCore(object sender, MouseEventArgs e, bool fromNonModifyEvent)
        {
            if (e.Button == MouseButtons.Left||e.Button == MouseButtons.Middle)
            {
                // Captured before anything changes: a click with nothing hovered is a request to
                // abandon the current weld or chain.
                bool needReset = vertexUnderCursor == null && edgeUnderCursor == null;
                // Deselects every component of the character before any weld work.
                if (vertexUnderCursor != null)
                {
                    // clear all component selection!
                    foreach (Component component in vertexUnderCursor.component.characterHolder.components)
                        component.selected = false;

                    // Second click of a weld pair: a new edge will join weldingVertex and
                    // vertexUnderCursor.
                    if (weldingVertex != null)
                    {
                        // get clicked vertex
                        Vertex weldingVertLogical = vertexUnderCursor;
                        // Keeps the clicked vertex's top-level parent, so the same vertex can
                        // become the next weld vertex once the mesh is rebuilt.
                        if (weldingVertLogical.component.subdivisionParentComponent != null)
                            weldingVertLogical = Vertex.GetTopSubParentVertex(weldingVertLogical);
                        // create new key
                        Cursor oldCursor = modelDesigner.mainForm.Cursor;
                        // Wait cursor on both the form and the render target while the mesh is
                        // rebuilt; both are restored at the end of this branch.
                        modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                        modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);
                        Component componentEx = (Component)weldingVertex.component;

                        // in subdivision mode, find base components
                        if (componentEx.subdivisionParentComponent != null)
                        {
                            // In subdivision mode the edit happens on the base mesh, so the
                            // component and both vertices are replaced by their top-level parents.
                            componentEx = (Component)componentEx.baseMeshComponent;
                            weldingVertex = Vertex.GetTopSubParentVertex(weldingVertex);
                            vertexUnderCursor = Vertex.GetTopSubParentVertex(vertexUnderCursor);
                        }

                        // Passed to RebuildSymmetrySide. It is false when one end lies on the
                        // negative side and the other is not on the positive side.
                        bool need2ndCreationEx = true;
                        if (modelDesigner.IsSymmetryFlagOn && componentEx.symmetryAxis > -1)
                        {                            
                            if (weldingVertex.IsSymmetricalNegative() && !vertexUnderCursor.IsSymmetricalPositive())
                                need2ndCreationEx = false;
                            else if (vertexUnderCursor.IsSymmetricalNegative() && !weldingVertex.IsSymmetricalPositive())
                                need2ndCreationEx = false;
                        }

                        ArrayList undoComponenstToApply = new ArrayList();
                        // The undo key covers the component's vertices plus a polygon list nested
                        // inside a list, which is the shape CreateTemperaryConnectEdgeKey takes.
                        undoComponenstToApply.Add(componentEx);

                        ArrayList undoPolyToApply = new ArrayList();

                        // Flags are reset on every polygon, so only the polygons marked below,
                        // those next to either vertex, are recorded.
                        foreach (Polygon poly in componentEx.ar_Polys)
                        {
                            poly.generalFlag = false;
                        }
                        for (int i = 0; i < 2; i++)
                        {
                            Vertex vertEx;
                            if (i == 0)
                                vertEx = weldingVertex;
                            else
                                vertEx = vertexUnderCursor;

                            foreach (Edge edge in Vertex.GetEdgeArray(vertEx))
                            {
                                if(edge.GetPolyA()!=null)
                                    edge.GetPolyA().generalFlag = true;
                                if(edge.GetPolyB()!=null)
                                    edge.GetPolyB().generalFlag = true;
                            }
                        }
                        ArrayList polys = new ArrayList();
                        undoPolyToApply.Add(polys);
                        foreach (Polygon poly in componentEx.ar_Polys)
                        {
                            // Auto-grow and symmetry can change polygons far from the two
                            // vertices, so in those cases every polygon of the component is saved
                            // for undo.
                            if (poly.generalFlag || autoGrow || modelDesigner.IsSymmetryFlagOn && componentEx.symmetryAxis > -1)
                            {
                                polys.Add(poly);
                            }
                        }
                        ArrayList undoCharacters = new ArrayList();
                        undoCharacters.Add(componentEx.characterHolder);
                        ArrayList undoVerteces = new ArrayList();
                        undoVerteces.Add(undoComponenstToApply);
                        ArrayList undoPolys = new ArrayList();
                        undoPolys.Add(undoPolyToApply);
                        ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                        if (modelDesigner.IsSymmetryFlagOn)
                            flags.vertexSymmetryInfoClearingSuppressed = true;
                        // A temporary key is opened before editing. It is confirmed on success and
                        // restored from inside the catch block if the edit throws.
                        modelDesigner.undoRedoManager.CreateTemperaryConnectEdgeKey(undoCharacters, undoVerteces, undoPolys, flags);
                        foreach (ArrayList undoVertecesTemp in undoVerteces)
                        {
                            // Snapshot of smooth-group data, applied again after the mesh changes.
                            BaseComponent.RecordVertexSmoothGroupInfoRecord(undoVertecesTemp);
                        }
                        // ============================================
                        try
                        {
                            // 1. polys will never be added because preresevedPolyNum = 0
                            // 2. new verteces might be added by undoVerticesToApply map
                            // 3. new edge number depends on connecting settings

                            // prepare memory space!
                            int preresevedPolyNum = 0;
                            // Pre-allocates room. Without auto-grow, 1 vertex and 2 edges are
                            // reserved; with it, 1 vertex and 2 edges per visible polygon, so 10
                            // visible polygons reserve 10 vertices and 20 edges. No polygons are
                            // reserved.
                            int preresevedVertNum = 0;
                            int preresevedEdgeNum = 0;
                            if (autoGrow)
                            {
                                foreach (Polygon poly in componentEx.ar_Polys)
                                {
                                    if (!poly.hidden)
                                    {
                                        preresevedVertNum++;
                                        preresevedEdgeNum += 2;
                                    }
                                }
                            }
                            else
                            {
                                preresevedVertNum = 1;
                                preresevedEdgeNum = 2;
                            }
                            componentEx.AllocateNewGeometryInMemory(preresevedPolyNum, preresevedVertNum, preresevedEdgeNum);

                            // create an edge
                            ArrayList newEdgesEx = new ArrayList();
                            Edge newEdge;
                            // Creates the single edge between the two base vertices.
                            Util.CreateAnEdgeBtwTwoVertices(componentEx, weldingVertex, vertexUnderCursor, out newEdge);
                            newEdgesEx.Add(newEdge);
                            if (autoGrow)
                            {
                                // Auto-grow adds more edges starting from both ends and appends
                                // them to the same list.
                                AutoGrow(weldingVertex, vertexUnderCursor, newEdgesEx);
                            }

                            // New edges are selected. If the component had custom normals before
                            // the operation and cutting changes them, the surrounding vertices are
                            // flagged.
                            foreach (Edge edgeEx in newEdgesEx)
                            {
                                edgeEx.selected = true;
                                if (Util.CutChangesCustomNormals && componentEx.normalsModifiedBeforeOperation)
                                    edgeEx.SetSurroundingVerticesNormalModifyFlags();
                            }

                            if (modelDesigner.IsSymmetryFlagOn && componentEx.symmetryAxis > -1)
                            {
                                // Rebuilds the mirrored half of the component after the edit.
                                Util.RebuildSymmetrySide(componentEx, need2ndCreationEx);
                            }
                            // The mesh must be updated before the key is confirmed and before
                            // subdivision is rebuilt from it.
                            componentEx.UpdateMesh();
                            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                                componentEx.SynclonizeSelectionByEdges();
                            componentEx.selected = false;
                            // undo API storage
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(componentEx, modelDesigner.IsSymmetryFlagOn);

                            // The key is made permanent, and redundant stored data is then
                            // removed.
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            modelDesigner.undoRedoManager.RemoveRedundantData();

                            // The subdivision mesh is rebuilt at its existing level, so the new
                            // edge appears on the displayed mesh.
                            if (componentEx.subdivisionComponent != null)
                                Component.SubDivideComponent(componentEx, componentEx.subdivisionLevel);
                            ((CharacterHolder)componentEx.characterHolder).ComputeProfileData();
                        }
                        catch (Exception ex)
                        {
                            // On failure the mesh is rolled back through the temporary key; the
                            // exception is shown only in debug mode.
                            if (AbstractGraphicWindow.DebugingStatic)
                                MessageBox.Show(ex.ToString());
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }


                        // only the clicked vertex remains 
                        weldingVertex = weldingVertLogical;
                        // It is swapped back to its subdivision vertex, because hover and render
                        // work on the displayed mesh.
                        if (weldingVertex.component.subdivisionComponent != null)
                            weldingVertex = Vertex.GetSubVertex(weldingVertex);
                        vertexUnderCursor = null;

                        // After the commit a fresh temporary key is created from the same undo
                        // lists, and the smooth-group records are then cleared for every component
                        // of the character.
                        modelDesigner.undoRedoManager.CreateTemperaryConnectEdgeKey(undoCharacters, undoVerteces, undoPolys, flags);
                        foreach (CharacterHolder character in undoCharacters)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
                        }

                        modelDesigner.mainForm.Cursor = oldCursor;
                        // Both cursors are restored, whether the edit succeeded or was rolled
                        // back.
                        modelDesigner.graphicWindow.ResetCursor();
                    }
                    else
                    {
                        // First click: the hovered vertex becomes the weld vertex and no geometry
                        // changes yet.
                        weldingVertex = vertexUnderCursor;
                    }
                    modelDesigner.graphicWindow.UpdateAllViews();
                }
                else if (edgeUnderCursor != null)
                {
                    // A middle click ignores the pick position and cuts the edge at its midpoint.
                    if (e.Button == MouseButtons.Middle)
                    {
                        edgePos = 0.5f;
                    }

                    // ConnectEdge works on base-mesh edges. A subdivision edge is replaced by its
                    // top parent, and its parameter is converted into a parameter on that parent.
                    Edge edgeLogicalParent = edgeUnderCursor;
                    float posLogicalParent = edgePos;
                    if (edgeUnderCursor.component.subdivisionParentComponent != null)
                    {
                        edgeLogicalParent = Edge.GetTopSubParentEdge(edgeLogicalParent);
                        posLogicalParent = Edge.ComputetopParentEdgePosition(edgeUnderCursor, posLogicalParent);
                    }

                    ArrayList edgeAfterConnect;
                    // Interactive call: externalCall is false, so the passed cut count of 1 is
                    // ignored in favour of the panel. The chain or ring state changes as a side
                    // effect.
                    ConnectEdge(ref edgeLogicalParent, false, posLogicalParent, false, false, 1, false, false, false, false, out edgeAfterConnect);
                }
                // Only real clicks clear state on an empty click; simulated drag clicks keep the
                // chain.
                if (fromNonModifyEvent)
                {
                    if (needReset)
                    {
                        ClearHoldingData();
                    }
                }
                // Forces a fresh hover test before the next click can act on a vertex.
                vertexUnderCursor = null;
            }
        }

        public override void OnMouseEnter(object sender, EventArgs e)
        {
            // Re-enables the rubber-band lines when the cursor returns to the window.
            canRenderLine = true;
            base.OnMouseEnter(sender, e);
        }

        public override void OnMouseLeave(object sender, EventArgs e)
        {
            base.OnMouseLeave(sender, e);
        }

        /// <summary>
        /// When a chain or preview is active, each wheel event steps the panel's cut count by one
        /// and redraws instead of zooming. The base handler still runs after that.
        /// </summary>
        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (MouseWheelZoomViewDisabled)
            {
                // The numeric value is rounded to the nearest integer: 2.4 + 0.5 truncates to 2.
                int orgNum = (int)((float)modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudNumConnection.Value + 0.5f);
                // Any positive delta adds 1 and any other delta subtracts 1, whatever the size of
                // the wheel step.
                int incEx = e.Delta > 0 ? 1 : -1;
                My3DUtil.SetNudControlValue(orgNum + incEx, modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudNumConnection);
                graphicWindow.UpdateView();
            }
            base.OnMouseWheel(sender, e);
        }

        //Add a new edge which spans between the welding vertex to vertex under cursor
        public void ConnectEdge(
            ref Edge edgeToWorkOn,
            bool maintainCurvature,
            float edgePosIn,
            bool externalCall,
            bool externalCallSelectionOnly,
            int externalCallNumCuts,
            bool snapToEdgeMidPointIn,
            bool fixedLengthIn,
            bool usePrevFixedLengthIn,
            bool keepKeyInTemporaryMode,
            out ArrayList createdLoopEdges)
        {
            // Short form for callers that do not slide vertices. It runs the full overload with
            // isDoubleLoopCut false and discards all slide and UV outputs.
            ArrayList slideVertsA, slideAOriginalPositions, slideAVertDirections;
            ArrayList slideVertsB, slideBOriginalPositions, slideBVertDirections;
            ArrayList vertexUVMoveInfosA, vertexUVMoveInfosB;

            ConnectEdge(
                ref edgeToWorkOn,
                maintainCurvature,
                edgePosIn,
                externalCall,
                externalCallSelectionOnly,
                externalCallNumCuts,
                snapToEdgeMidPointIn,
                fixedLengthIn,
                usePrevFixedLengthIn,
                false,
                keepKeyInTemporaryMode,
                out createdLoopEdges,
                out slideVertsA,
                out slideAOriginalPositions,
                out slideAVertDirections,
                out slideVertsB,
                out slideBOriginalPositions,
                out slideBVertDirections,
                out vertexUVMoveInfosA,
                out vertexUVMoveInfosB);
        }
        /// <summary>
        /// Runs ConnectEdgeCore and then, when the scene has a retopology reference object,
        /// projects the vertices of the new loop edges onto that reference along their normals.
        /// Double loop cuts skip the projection.
        /// </summary>
        public void ConnectEdge(
            ref Edge edgeToWorkOn,
            bool maintainCurvature,
            float edgePosIn,
            bool externalCall,
            bool externalCallSelectionOnly,
            int externalCallNumCuts,
            bool snapToEdgeMidPointIn,
            bool fixedLengthIn,
            bool usePrevFixedLengthIn,
            bool isDoubleLoopCut,
            bool keepKeyInTemporaryMode,
            out ArrayList createdLoopEdges,
            out ArrayList slideVertsA,
            out ArrayList slideVertOriginalPositionsA,
            out ArrayList slideVertDirectionsA,
            out ArrayList slideVertsB,
            out ArrayList slideVertOriginalPositionsB,
            out ArrayList slideVertDirectionsB,
            out ArrayList vertexUVMoveInfosA,
            out ArrayList vertexUVMoveInfosB)
        {
            ConnectEdgeCore(
                ref edgeToWorkOn,
                maintainCurvature,
                edgePosIn,
                externalCall,
                externalCallSelectionOnly,
                externalCallNumCuts,
                snapToEdgeMidPointIn,
                fixedLengthIn,
                usePrevFixedLengthIn,
                isDoubleLoopCut,
                keepKeyInTemporaryMode,
                out createdLoopEdges,
                out slideVertsA,
                out slideVertOriginalPositionsA,
                out slideVertDirectionsA,
                out slideVertsB,
                out slideVertOriginalPositionsB,
                out slideVertDirectionsB,
                out vertexUVMoveInfosA,
                out vertexUVMoveInfosB);

            // createdLoopEdges is non-null only when ConnectEdgeCore took its ring path; manual
            // chains commit without returning edges, so they are not projected here.
            if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject && createdLoopEdges != null && !isDoubleLoopCut)
            {
                // Each vertex is collected once, even when it is shared by two created edges.
                ArrayList verticesEx = new ArrayList();
                foreach (Edge edge in createdLoopEdges)
                {
                    if (!verticesEx.Contains(edge.GetVertA()))
                        verticesEx.Add(edge.GetVertA());
                    if (!verticesEx.Contains(edge.GetVertB()))
                        verticesEx.Add(edge.GetVertB());
                }
                if (verticesEx.Count > 0)
                {
                    Component vertSeedComponent = (Component)(((Vertex)verticesEx[0]).component);
                    // Normals are refreshed first so the rays use the new loop's geometry.
                    vertSeedComponent.UpdateNormals(verticesEx, false);
                    ArrayList justMovedVertices = new ArrayList();
                    foreach (Vertex vert in verticesEx)
                    {
                        // just simply projecting vertex directions!
                        if (vert.ContainedInComponent())
                        {
                            // Projection ray: the vertex position and averaged normal, moved into
                            // world space with the first vertex's component frame.
                            Vector3 vertNormal = vert.GetAverageNormal(false);
                            // transform ray to world space
                            Vector3 aRayOriginWS = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, vertSeedComponent.frame.CombinedTransformationMatrix);
                            // TransformNormal applies only the rotation and scale part of the
                            // matrix, which suits a direction vector.
                            Vector3 aRayDirectionWS = Vector3.TransformNormal(vertNormal, vertSeedComponent.frame.CombinedTransformationMatrix);

                            Polygon noScreenIntersectPolyEx;
                            Vector3 noScreenIntersectPosEx;
                            // Casts the ray against the reference object. A null polygon means no
                            // hit, and the vertex is left where it is.
                            modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(aRayOriginWS, aRayDirectionWS, out noScreenIntersectPolyEx, out noScreenIntersectPosEx);
                            if (noScreenIntersectPolyEx != null)
                            {
                                // The hit point is converted back to component space with the
                                // inverse frame matrix before it is stored.
                                justMovedVertices.Add(vert);
                                // move BACK to component local space! ( inversion is required! )
                                vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(noScreenIntersectPosEx, Matrix.Invert(vertSeedComponent.frame.CombinedTransformationMatrix));

                                // add symmetry paired vert to the list
                                if (modelDesigner.IsSymmetryFlagOn && vertSeedComponent.symmetryAxis > -1)
                                {
                                    // With symmetry on, the mirrored partner follows the moved
                                    // vertex and is added to the list of moved vertices.
                                    Vertex symVert = (Vertex)vert.GetSymmetricalVertex();
                                    if (symVert != null)
                                    {
                                        justMovedVertices.Add(symVert);
                                        Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                            }
                        }
                    }
                    // A subdivided component updates through its subdivision path using the
                    // collected vertices; otherwise only the vertices that were moved are passed
                    // to the deform update.
                    if (vertSeedComponent.subdivisionComponent != null)
                        Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(vertSeedComponent, verticesEx, modelDesigner.IsSymmetryFlagOn);
                    else
                        vertSeedComponent.UpdateAfterDeforming(justMovedVertices);
                }
            }
        }

        /// <summary>
        /// Handles one edge for the cut. The first edge fixes the cut parameter, the measuring end
        /// and the mode, then either cuts a whole ring (ring, selection-only or external use) or
        /// starts a manual chain. A later edge is added only if it shares a polygon with edgePrev
        /// that has not been crossed yet. The chain is committed when it closes or reaches an open
        /// or hidden border. edgeToWorkOn is set to null on both the ring path and the later manual
        /// path.
        /// </summary>
        void ConnectEdgeCore(
            ref Edge edgeToWorkOn,
            bool maintainCurvature,
            float edgePosIn,
            bool externalCall,
            bool externalCallSelectionOnly,
            int externalCallNumCuts,
            bool snapToEdgeMidPointIn,
            bool fixedLengthIn,
            bool usePrevFixedLengthIn,
            bool isDoubleLoopCut,
            bool keepKeyInTemporaryMode,
            out ArrayList createdLoopEdges,
            out ArrayList slideVertsA,
            out ArrayList slideVertOriginalPositionsA,
            out ArrayList slideVertDirectionsA,
            out ArrayList slideVertsB,
            out ArrayList slideVertOriginalPositionsB,
            out ArrayList slideVertDirectionsB,
            out ArrayList vertexUVMoveInfosA,
            out ArrayList vertexUVMoveInfosB)
        {
            // Outputs start as empty lists, so callers always get non-null lists even when no
            // geometry is built.
            slideVertsA = new ArrayList();
            slideVertOriginalPositionsA = new ArrayList();
            slideVertDirectionsA = new ArrayList();
            vertexUVMoveInfosA = new ArrayList();
            slideVertsB = new ArrayList();
            slideVertOriginalPositionsB = new ArrayList();
            slideVertDirectionsB = new ArrayList();
            vertexUVMoveInfosB = new ArrayList();

            Component componentEx = (Component)edgeToWorkOn.component;
            // The external flags are stored in fields so the mode properties answer from them;
            // every path out of this method resets externalCall.
            this.externalCall = externalCall;
            this.externalCallSelectionOnly = externalCallSelectionOnly;
            this.externalCallNumCuts = externalCallNumCuts;

            createdLoopEdges = null;
            edgePos = edgePosIn;
            // accumulation
            Polygon inbetweenPolyEx = null;
            // Accumulation: the new edge must share a polygon with edgePrev, found with the same
            // test as the hover filter.
            if (edgePrev != null)
            {
                Edge edgePrev_XXXLogicalParent = edgePrev;
                // The first edge may be chosen again once the chain has more than two edges; this
                // is what closes a loop.
                if (!runthroughEdges.Contains(edgeToWorkOn) || 
                    runthroughEdges.Count > 2 && edgeToWorkOn == runthroughEdges[0])
                {
                    if (edgeToWorkOn.GetPolyA() != null)
                    {
                        if (edgeToWorkOn.GetPolyA() == edgePrev_XXXLogicalParent.GetPolyA() ||
                          edgeToWorkOn.GetPolyA() == edgePrev_XXXLogicalParent.GetPolyB())
                        {
                            inbetweenPolyEx = (Polygon)edgeToWorkOn.GetPolyA();
                        }
                    }
                    if (inbetweenPolyEx == null && edgeToWorkOn.GetPolyB() != null)
                    {
                        if (edgeToWorkOn.GetPolyB() == edgePrev_XXXLogicalParent.GetPolyA() ||
                          edgeToWorkOn.GetPolyB() == edgePrev_XXXLogicalParent.GetPolyB())
                        {
                            inbetweenPolyEx = (Polygon)edgeToWorkOn.GetPolyB();
                        }
                    }
                }
            }
            // Processing continues for a first edge, or for a valid next edge across a polygon not
            // crossed yet. Otherwise the click adds nothing and only the commit check below runs.
            if (edgePrev == null || inbetweenPolyEx != null && !runthroughPolys.Contains(inbetweenPolyEx))
            {
                // determine edge cut position
                if (edgePrev == null)
                {
                    // first topology modify move
                    Vertex vertA = edgeToWorkOn.GetVertA();
                    Vertex vertB = edgeToWorkOn.GetVertB();

                    // Length in component units, used to convert between the parameter and the
                    // absolute cut distance.
                    float edgeLen = (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX).Length();
                    // Distances are measured from VertA by default; clicks past the middle switch
                    // to VertB below.
                    edgeCutDistBaseOnAPrev = true;
                    // Interactive cuts, and external calls that ask to reuse the panel's fixed
                    // length, go through the snapping rules.
                    if (!externalCall || usePrevFixedLengthIn)
                    {
                        if (UsePositionSnappingLength || usePrevFixedLengthIn)
                        {
                            // Snap length 1 on an edge of length 4 gives 0.25. A click at 0.8
                            // measures from B and gives 0.75; a click at 0.3 gives 0.25. A
                            // zero-length edge falls back to 0.5.
                            float posSnapping = SnapToPositionLength / edgeLen;
                            if (float.IsInfinity(posSnapping) || float.IsNaN(posSnapping))
                                posSnapping = 0.5f;
                            if (edgePos > 0.5f)
                            {
                                edgeCutDistBaseOnAPrev = false;
                                edgePos = 1f - posSnapping;
                            }
                            else if (edgePos < 0.5f)
                            {
                                edgePos = posSnapping;
                            }
                            else
                            {
                                edgePos = posSnapping;
                            }
                        }
                        else if (UsePositionSnapping)
                        {
                            // With snap parameter 0.2, a click past the middle becomes 0.8
                            // measured from B; a click at or before the middle becomes 0.2.
                            if (edgePos > 0.5f)
                            {
                                edgeCutDistBaseOnAPrev = false;
                                edgePos = 1f - SnapToPosition;
                            }
                            else if (edgePos < 0.5f)
                            {
                                edgePos = SnapToPosition;
                            }
                            else
                            {
                                edgePos = SnapToPosition;
                            }
                        }
                        else if (edgePos > 0.5f)
                        {
                            edgeCutDistBaseOnAPrev = false;
                        }
                    }
                    else
                    {
                        // External calls keep edgePosIn and switch to VertB only for fixed-length
                        // cuts past the middle.
                        if (fixedLengthIn && edgePos > 0.5f)
                            edgeCutDistBaseOnAPrev = false;
                    }

                    // A new cut starts a new position list, replacing any left from an earlier
                    // cut.
                    edgeCutPositions = new ArrayList();
                    if (edgeCutDistBaseOnAPrev)
                    {
                        // Example: edgePos 0.75 on length 4 gives 3 from A, or 4 - 3 = 1 from B.
                        edgeCutDist = edgePos * edgeLen;
                    }
                    else
                    {
                        edgeCutDist = edgeLen - edgePos * edgeLen;
                    }

                    // A free first cut stores its parameter and distance in the panel, so later
                    // snapping starts from the last used values; snapped and double-loop cuts
                    // leave the panel alone.
                    if (!UsePositionSnapping && 
                        !(UsePositionSnappingLength || usePrevFixedLengthIn) &&
                        !isDoubleLoopCut)
                    {
                        SnapToPosition = edgePos;
                        SnapToPositionLength = edgeCutDist;
                    }

                    // Entry 0 of the cut list belongs to the first edge; the first edge's end and
                    // parameter become the reference for every later edge.
                    edgeCutPositions.Add(edgePos);
                    edgeCutDistBaseOnAOriginal = edgeCutDistBaseOnAPrev;
                    originalEdgePos = edgePos;
                    // These wll be frequently changed by downstream SetEdgeCutPosition calling!
                    if (!externalCall)
                    {
                        // Interactive cuts read the mode from the radio buttons. External calls
                        // derive it from their flags, with the midpoint flag taking precedence
                        // over fixed length, and proportional as the default.
                        snapToEdgeMidPt = modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbSnapToEdgeMidPoint.Checked;
                        fixedLength = modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbFixedLength.Checked;
                        proportional = modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.rdbProportional.Checked;
                    }
                    else if (snapToEdgeMidPointIn)
                    {
                        snapToEdgeMidPt = true;
                        fixedLength = false;
                        proportional = false;
                    }
                    else if(fixedLengthIn)
                    {
                        snapToEdgeMidPt = false;
                        fixedLength = true;
                        proportional = false;
                    }
                    else
                    {
                        snapToEdgeMidPt = false;
                        fixedLength = false;
                        proportional = true;
                    }

                    // autoring        
                    if ((AutoRingSelect || SelectionOnly) | externalCall)
                    {
                        // Ring path: the whole ring is cut in this call and the method returns
                        // without starting a manual chain.
                        createdLoopEdges = new ArrayList();
                        ArrayList edgesEx = new ArrayList();
                        bool firstSupportingEdgeWasSelectedEx = false;
                        bool lastSupportingEdgeWasSelectedEx = false;
                        // Collects the ring of edges through edgeToWorkOn into edgesEx. The
                        // selection-only argument follows the mode, and the double-loop flag is
                        // forwarded only when selection-only is set.
                        try
                        {
                            // this will be the highlighted edge instead of clicked edge
                            // with updated info -> edgePrev, runthroughEdges, runthroughPolys
                            modelDesigner.GrowEdgeRingSelection(
                                edgeToWorkOn,
                                null,
                                ref firstSupportingEdgeWasSelectedEx,
                                ref lastSupportingEdgeWasSelectedEx,
                                edgesEx,
                                false,
                                false,
                                SelectionOnly && isDoubleLoopCut,
                                allowNonQuadMixing, SelectionOnly);
                        }
                        catch (Exception exc)
                        {
                            // A ring-growth failure returns with an empty createdLoopEdges, and
                            // the mesh is left unchanged.
                            if (AbstractGraphicWindow.DebugingStatic)
                                MessageBox.Show(exc.ToString());
                            this.externalCall = false;
                            return;
                        }
                        // An extra clicking is required after loop selecting!
                        if (edgesEx.Count > 1)
                        {
                            // Maps ring edges to a vertex. Each inserted vertex on such an edge is
                            // later joined to that vertex by an extra edge.
                            Hashtable triEdge_triVert_table = null;
                            Util.FindRingEdgeConnectTriangleInfo(edgesEx, out triEdge_triVert_table);
                            Edge edgeFirstEx = (Edge)edgesEx[0];
                            Edge edgeLastEx = (Edge)edgesEx[edgesEx.Count - 1];
                            // Decides whether the ring closes into a loop. It needs more than two
                            // edges whose first and last share a polygon, and then one of these:
                            // when the clicked edge lies between two triangles outside
                            // selection-only mode, the shared polygon must also be a triangle;
                            // when mixing is allowed or selection-only is set, nothing more is
                            // needed; otherwise the shared polygon must be a quad and some edge at
                            // the first edge's VertA must touch an end of the last edge.
                            bool haveQuadPoly = false;
                            if (edgesEx.Count > 2)
                            {
                                // check wheather first and last edge are in contact with a polygon if there are more than 3 edges in the ring!
                                Polygon polygonKeepHavingFirstLastEdgesEx = null;
                                if (edgeFirstEx.GetPolyA() != null)
                                {
                                    if (edgeFirstEx.GetPolyA() == edgeLastEx.GetPolyA() ||
                                      edgeFirstEx.GetPolyA() == edgeLastEx.GetPolyB())
                                    {
                                        polygonKeepHavingFirstLastEdgesEx = (Polygon)edgeFirstEx.GetPolyA();
                                    }
                                }
                                if (polygonKeepHavingFirstLastEdgesEx == null && edgeFirstEx.GetPolyB() != null)
                                {
                                    if (edgeFirstEx.GetPolyB() == edgeLastEx.GetPolyA() ||
                                      edgeFirstEx.GetPolyB() == edgeLastEx.GetPolyB())
                                    {
                                        polygonKeepHavingFirstLastEdgesEx = (Polygon)edgeFirstEx.GetPolyB();
                                    }
                                }
                                if (polygonKeepHavingFirstLastEdgesEx != null)
                                {
                                    if (!SelectionOnly &&
                                        edgeToWorkOn.GetPolyA() != null &&
                                        edgeToWorkOn.GetPolyA().NumPolyEdges_XXX() == 3 &&
                                        edgeToWorkOn.GetPolyB() != null &&
                                        edgeToWorkOn.GetPolyB().NumPolyEdges_XXX() == 3)
                                    {
                                        //only with triangles is there a chance that we won't need a special behaviour
                                        if (polygonKeepHavingFirstLastEdgesEx.NumPolyEdges_XXX() == 3)
                                        {
                                            haveQuadPoly = true;
                                        }
                                    }
                                    else if (allowNonQuadMixing || SelectionOnly)
                                    {
                                        haveQuadPoly = true;
                                    }
                                    else if (polygonKeepHavingFirstLastEdgesEx.NumPolyEdges_XXX() == 4)
                                    {
                                        // examine bounds
                                        foreach (Edge testEdge in Vertex.GetEdgeArray(edgeFirstEx.GetVertA()))
                                        {
                                            if (
                                                testEdge.GetVertA() == edgeLastEx.GetVertA() ||
                                                testEdge.GetVertA() == edgeLastEx.GetVertB() ||
                                                testEdge.GetVertB() == edgeLastEx.GetVertA() ||
                                                testEdge.GetVertB() == edgeLastEx.GetVertB())
                                            {
                                                haveQuadPoly = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (haveQuadPoly)
                            {
                                // Closed loop: the ring is rotated so the clicked edge comes first
                                // and keeps its parameter. For example, ring [e0,e1,e2,e3] clicked
                                // at e2 becomes e2,e3,e0,e1, followed by e2 again to close it.
                                foreach (Edge edgeEx in edgesEx)
                                {
                                    if (edgeEx == edgeToWorkOn)
                                    {
                                        runthroughEdges = new ArrayList();
                                        edgeCutPositions = new ArrayList();
                                        for (int i = 0; i < edgesEx.Count; i++)
                                        {
                                            Edge element = (Edge)edgesEx[(i + edgesEx.IndexOf(edgeEx)) % edgesEx.Count];
                                            if (i == 0)
                                            {
                                                edgeCutPositions.Add(edgePos);
                                                runthroughEdges.Add(element);
                                            }
                                            else
                                            {
                                                // Each later edge gets its parameter from the
                                                // previous one, and its measuring end is carried
                                                // forward before the next edge is handled.
                                                SetEdgeCutPosition(element);
                                                edgeCutDistBaseOnAPrev = edgeCutDistBaseOnA;
                                                edgeCutPositions.Add(edgePos);
                                                runthroughEdges.Add(element);
                                            }
                                        }
                                        // The duplicate first edge marks the loop as closed for
                                        // ConnectEdges, which joins the last cut back to the
                                        // first.
                                        runthroughEdges.Add(runthroughEdges[0]);
                                        edgeCutPositions.Add(edgeCutPositions[0]);

                                        createdLoopEdges = ConnectEdges(
                                            edgeToWorkOn,
                                            maintainCurvature,
                                            triEdge_triVert_table,
                                            isDoubleLoopCut,
                                            keepKeyInTemporaryMode,
                                            out slideVertsA,
                                            out slideVertOriginalPositionsA,
                                            out slideVertDirectionsA,
                                            out slideVertsB,
                                            out slideVertOriginalPositionsB,
                                            out slideVertDirectionsB,
                                            out vertexUVMoveInfosA,
                                            out vertexUVMoveInfosB);

                                        // edgeToWorkOn is passed back as null, and the shared
                                        // chain state is cleared for the next operation.
                                        edgeToWorkOn = null;
                                        ClearEdgeConnectionData();
                                        modelDesigner.changeFlags.selectionChanged = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Open ring: the clicked parameter must be converted to the ring's
                                // first edge. pathInDir flips once for each same-facing pair from
                                // the start up to the clicked edge; for example, flips at pairs
                                // (0,1) and (1,2) bring it back to false.
                                bool pathInDir = false;
                                if (edgesEx[0] != edgeToWorkOn)
                                {
                                    for (int i = 0; i < edgesEx.Count; i++)
                                    {
                                        if (i > 0)
                                        {
                                            Edge edgeA = (Edge)edgesEx[i - 1];
                                            Edge edgeB = (Edge)edgesEx[i];
                                            if (Util.IsTwoEdgesInSameFacingOrderInCommonPolygon(edgeA, edgeB))
                                                pathInDir = !pathInDir;
                                        }
                                        if (edgesEx[i] == edgeToWorkOn)
                                            break;
                                    }
                                }
                                Vertex vertFirstA = edgeFirstEx.GetVertA();
                                Vertex vertFirstB = edgeFirstEx.GetVertB();
                                // Length of the first ring edge, which fixed-length mode uses to
                                // turn edgeCutDist back into a parameter.
                                float len = (vertFirstA.component.ar_VertexGeometryInfos[vertFirstA.vertexIndexInArray].vPos_XXX - vertFirstB.component.ar_VertexGeometryInfos[vertFirstB.vertexIndexInArray].vPos_XXX).Length();
                                if (pathInDir)
                                {
                                    // An odd number of flips swaps the measuring end. Fixed length
                                    // recomputes the parameter from distance 1 on length 5 as 0.2
                                    // or 0.8; proportional mirrors it, so 0.3 becomes 0.7.
                                    edgeCutDistBaseOnAPrev = !edgeCutDistBaseOnAPrev;
                                    if (fixedLength)
                                    {
                                        if (edgeCutDistBaseOnAPrev)
                                            edgePos = edgeCutDist / len;
                                        else
                                            edgePos = 1f - edgeCutDist / len;
                                    }
                                    else if (proportional)
                                    {
                                        edgePos = 1f - edgePos;
                                    }
                                }
                                else if (fixedLength)
                                {
                                    // With the same end, only fixed length has to convert the
                                    // distance for the first edge's length.
                                    if (edgeCutDistBaseOnAPrev)
                                        edgePos = edgeCutDist / len;
                                    else
                                        edgePos = 1f - edgeCutDist / len;
                                }
                                // The converted first edge becomes the reference for every later
                                // ring edge.
                                edgeCutDistBaseOnAOriginal = edgeCutDistBaseOnAPrev;
                                originalEdgePos = edgePos;

                                // The open ring is cut in its own order from the first edge,
                                // without a closing duplicate.
                                runthroughEdges = new ArrayList();
                                edgeCutPositions = new ArrayList();
                                for (int i = 0; i < edgesEx.Count; i++)
                                {
                                    Edge element = (Edge)edgesEx[i % edgesEx.Count];
                                    if (i == 0)
                                    {
                                        edgeCutPositions.Add(edgePos);
                                        runthroughEdges.Add(element);
                                    }
                                    else
                                    {
                                        SetEdgeCutPosition(element);
                                        edgeCutDistBaseOnAPrev = edgeCutDistBaseOnA;
                                        edgeCutPositions.Add(edgePos);
                                        runthroughEdges.Add(element);
                                    }
                                }

                                createdLoopEdges = ConnectEdges(
                                    edgeToWorkOn,
                                    maintainCurvature,
                                    triEdge_triVert_table,
                                    isDoubleLoopCut,
                                    keepKeyInTemporaryMode,
                                    out slideVertsA,
                                    out slideVertOriginalPositionsA,
                                    out slideVertDirectionsA,
                                    out slideVertsB,
                                    out slideVertOriginalPositionsB,
                                    out slideVertDirectionsB,
                                    out vertexUVMoveInfosA,
                                    out vertexUVMoveInfosB);

                                edgeToWorkOn = null;
                                ClearEdgeConnectionData();
                                modelDesigner.changeFlags.selectionChanged = true;
                            }
                        }
                        // Ring path done: externalCall is reset before the early return, as on
                        // every exit.
                        this.externalCall = false;
                        return;
                    }
                }
                else
                {
                    // A later manual edge takes the end computed by SetEdgeCutPosition during
                    // hover, and its clicked parameter is stored.
                    edgeCutDistBaseOnAPrev = edgeCutDistBaseOnA;
                    edgeCutPositions.Add(edgePos);
                }

                // only after new inbetween Edge is found, 
                // then add new element into array list
                // bugfix for possible infinite loop run!
                runthroughEdges.Add(edgeToWorkOn);
                // Records the crossed polygon so later candidates cannot cross it again. The first
                // edge has no polygon between it and a previous edge.
                if (inbetweenPolyEx != null)
                {
                    runthroughPolys.Add(inbetweenPolyEx);

                }
            }


            // auto entering
            edgeToWorkOn = null;
            // Auto commit: a chain of two or more edges is built once it returns to its first
            // edge, or once its last edge touches a missing or hidden polygon and cannot continue.
            Edge firstEdge = (Edge)runthroughEdges[0];
            Edge lastEdge = (Edge)runthroughEdges[runthroughEdges.Count - 1];
            if (runthroughEdges.Count > 1)
            {
                
                if (firstEdge == lastEdge ||
                    lastEdge.GetPolyA() == null ||
                    ((Polygon)lastEdge.GetPolyA()).hidden ||
                    lastEdge.GetPolyB() == null ||
                    ((Polygon)lastEdge.GetPolyB()).hidden)
                {
                    if 
                    (runthroughEdges.Count > 1)
                    {
                        // Manual chains are built with no triangle table and edgeToWorkOn null, so
                        // ConnectEdges decides the symmetry side by counting vertices.
                        ConnectEdges(edgeToWorkOn, maintainCurvature, null, isDoubleLoopCut, keepKeyInTemporaryMode, out slideVertsA, out slideVertOriginalPositionsA, out slideVertDirectionsA, out slideVertsB, out slideVertOriginalPositionsB, out slideVertDirectionsB, out vertexUVMoveInfosA, out vertexUVMoveInfosB);
                        // Also drops a weld vertex if one is still held.
                        ClearHoldingData();
                    }
                    ClearEdgeConnectionData();
                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
            // Normal exit: externalCall is reset so later UI queries read the panel again.
            this.externalCall = false;
        }

        /// <summary>
        /// Builds the actual geometry for the chain in runthroughEdges and edgeCutPositions inside
        /// a temporary undo key. Single cuts insert one vertex per edge at its parameter; multi or
        /// midpoint cuts go through Util.ConnectEdges; double-loop cuts insert two vertices per
        /// edge and return slide data. It then handles retopology projection, symmetry, subdivision
        /// and selection, and clears the chain state in every case. It returns the new edges that
        /// still belong to the component, or null when the chain has fewer than two edges.
        /// </summary>
        ArrayList ConnectEdges(Edge edgeToWorkOn,
            bool maintainCurvature,
            Hashtable triEdge_triVert_table,
            bool isDoubleLoopCut,
            bool keepKeyInTemporaryMode,
            out ArrayList slideVertsA,
            out ArrayList slideVertOriginalPositionsA,
            out ArrayList slideVertDirectionsA,
            out ArrayList slideVertsB,
            out ArrayList slideVertOriginalPositionsB,
            out ArrayList slideVertDirectionsB,
            out ArrayList vertexUVMoveInfosA,
            out ArrayList vertexUVMoveInfosB)
        {
            slideVertsA = new ArrayList();
            slideVertOriginalPositionsA = new ArrayList();
            slideVertDirectionsA = new ArrayList();
            vertexUVMoveInfosA = new ArrayList();
            slideVertsB = new ArrayList();
            slideVertOriginalPositionsB = new ArrayList();
            slideVertDirectionsB = new ArrayList();
            vertexUVMoveInfosB = new ArrayList();

            ArrayList allInsertedVertces = null;
            // A chain of fewer than two edges builds nothing, but still clears state and sets the
            // selection-changed flag below.
            if (runthroughEdges.Count > 1)
            {
                // The component is taken from the last chain edge; all chain edges are assumed to
                // belong to it.
                Component component = (Component)edgePrev.component;
                // Side passed to RebuildSymmetrySide. It is false when the clicked edge is on the
                // negative side, or, for manual chains, when more chain vertices are negative than
                // positive; for example, 5 negative against 3 positive gives false.
                bool pathInDir = true;
                if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                {
                    if (edgeToWorkOn != null)
                    {
                        if (Edge.IsSymmetricalNegative(edgeToWorkOn))
                            pathInDir = false;
                    }
                    else
                    {
                        ArrayList positiveVerticesEx = new ArrayList();
                        ArrayList negativeVerticesEx = new ArrayList();
                        foreach (Edge edge in runthroughEdges)
                        {
                            if (edge.GetVertA().IsSymmetricalPositive())
                            {
                                positiveVerticesEx.Add(edge.GetVertA());
                            }
                            else if (edge.GetVertA().IsSymmetricalNegative())
                            {
                                negativeVerticesEx.Add(edge.GetVertA());
                            }
                            if (edge.GetVertB().IsSymmetricalPositive())
                            {
                                positiveVerticesEx.Add(edge.GetVertB());
                            }
                            else if (edge.GetVertB().IsSymmetricalNegative())
                            {
                                negativeVerticesEx.Add(edge.GetVertB());
                            }
                        }
                        if (negativeVerticesEx.Count > positiveVerticesEx.Count)
                            pathInDir = false;
                    }
                }

                // prepare to 2nd clicking behaviours
                Cursor oldCursor = modelDesigner.mainForm.Cursor;
                // Wait cursor for the rebuild; it is restored after the try/catch block, whether
                // or not the edit succeeded.
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);

                // create an key here
                ArrayList undoComponenstToApply = new ArrayList();
                // Undo data covers this component's vertices plus the polygons flagged next.
                undoComponenstToApply.Add(component);

                ArrayList undoPolyToApply = new ArrayList();

                // Only polygons beside a chain edge are recorded, unless symmetry is on, in which
                // case every polygon is recorded.
                foreach (Polygon poly in component.ar_Polys)
                {
                    poly.generalFlag = false;
                }
                foreach (Edge edge in runthroughEdges)
                {
                    if(edge.GetPolyA()!=null)
                        edge.GetPolyA().generalFlag = true;
                    if (edge.GetPolyB() != null)
                        edge.GetPolyB().generalFlag = true;
                }
                ArrayList polys = new ArrayList();
                undoPolyToApply.Add(polys);
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (poly.generalFlag || modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        polys.Add(poly);
                    }
                }
                ArrayList undoCharacters = new ArrayList();
                undoCharacters.Add(component.characterHolder);
                ArrayList undoVerteces = new ArrayList();
                undoVerteces.Add(undoComponenstToApply);
                ArrayList undoPolys = new ArrayList();
                undoPolys.Add(undoPolyToApply);
                ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                if (modelDesigner.IsSymmetryFlagOn)
                    flags.vertexSymmetryInfoClearingSuppressed = true;
                // Temporary key opened before editing; it is confirmed or restored later in this
                // method.
                modelDesigner.undoRedoManager.CreateTemperaryConnectEdgeKey(undoCharacters, undoVerteces, undoPolys, flags);
                foreach (ArrayList undoVertecesTemp in undoVerteces)
                {
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(undoVertecesTemp);
                }
                // ============================================
                // connect edges
                try
                {
                    // --------
                    if (component.normalsModifiedBeforeOperation && Util.CutChangesCustomNormals)
                    {
                        // Custom normals around every cut edge are flagged for recomputation.
                        foreach (Edge edge in runthroughEdges)
                            edge.SetSurroundingVerticesNormalModifyFlags();
                    }
                    // The single-vertex path is used for one cut without midpoint snapping.
                    // Everything else goes through Util.ConnectEdges or, for double loops, the
                    // two-vertex branch.
                    if (!isDoubleLoopCut)
                    {
                        if (NumConnections == 1 && !snapToEdgeMidPt)
                        {
                            // pre-allocate new geometric data for higher performance in CPU
                            int numConnectionTemp = NumConnections;
                            // edge bridging tool requirement
                            Util.AllocateNewGeometryInMemoryForEdgeBridging(component, numConnectionTemp, runthroughEdges.Count);
                            // For a one-click ring, the symmetry info computed for a vertex
                            // inserted at the first cut decides the mirror side: all three flags
                            // false gives pathInDir false.
                            if (numConnectionTemp == 1 && edgeToWorkOn != null)
                            {
                                bool symVertsInserted;
                                bool symTriForInserted;
                                bool symUVCopyEnabledInserted;
                                Util.SetInsertedVertexSymmetryInfo((Vertex)edgeToWorkOn.GetVertA(), (Vertex)edgeToWorkOn.GetVertB(), (float)edgeCutPositions[0], out symVertsInserted, out symTriForInserted, out symUVCopyEnabledInserted);
                                if (!symVertsInserted && !symTriForInserted && !symUVCopyEnabledInserted)
                                    pathInDir = false;
                                else
                                    pathInDir = true;
                            }

                            // prepare edges which supporting the generation of slide verteces
                            ArrayList supportEdgesToUseEx = new ArrayList();
                            // In selection-only mode, support edges are selected ring edges that
                            // have a triangle vertex, plus selected consecutive pairs that share a
                            // polygon; only these get cut.
                            if (SelectionOnly)
                            {
                                for (int i = 0; i < runthroughEdges.Count; i++)
                                {
                                    Edge edge = (Edge)runthroughEdges[i];
                                    if (i == 0 || i != runthroughEdges.Count - 1 || edge != runthroughEdges[0])
                                    {
                                        if (triEdge_triVert_table != null && triEdge_triVert_table[edge] != null)
                                        {
                                            if (!SelectionOnly || edge.selected)
                                            {
                                                if (!supportEdgesToUseEx.Contains(edge))
                                                    supportEdgesToUseEx.Add(edge);
                                            }
                                        }
                                    }
                                }
                                for (int i = 0; i < runthroughEdges.Count - 1; i++)
                                {
                                    Edge edgeA = (Edge)runthroughEdges[i];
                                    Edge edgeB = (Edge)runthroughEdges[i+1];
                                    if (Util.OnSamePolygon(edgeA, edgeB))
                                    {
                                        if (!SelectionOnly || edgeA.selected && edgeB.selected)
                                        {
                                            if (!supportEdgesToUseEx.Contains(edgeA))
                                                supportEdgesToUseEx.Add(edgeA);
                                            if (!supportEdgesToUseEx.Contains(edgeB))
                                                supportEdgesToUseEx.Add(edgeB);
                                        }
                                    }
                                }
                            }

                            ArrayList createdEdgesEx = new ArrayList();
                            ArrayList insertedTriVerts = new ArrayList();
                            ArrayList oneSideInsertedVerts = new ArrayList();
                            ArrayList insertedEdges2ApplyBorder = new ArrayList();
                            for (int i = 0; i < runthroughEdges.Count; i++)
                            {
                                Edge edge = (Edge)runthroughEdges[i];
                                float pos = (float)edgeCutPositions[i];
                                // the closing duplicate of the first edge is not processed again
                                if (i == 0 || i != runthroughEdges.Count - 1 || edge != runthroughEdges[0])
                                {
                                    // A null placeholder keeps oneSideInsertedVerts aligned by
                                    // index with runthroughEdges when an edge is skipped.
                                    if (SelectionOnly && !supportEdgesToUseEx.Contains(edge))
                                    {
                                        oneSideInsertedVerts.Add(null);
                                    }
                                    else
                                    {
                                        // pre-compute pseudo four points curvature for the edges if needs!
                                        ArrayList pointsInCurveSpace = null;
                                        // Curvature mode precomputes a curved position for this
                                        // cut, and the inserted vertex is moved there after the
                                        // straight insertion.
                                        if (maintainCurvature)
                                        {
                                            ArrayList cutPosEx = new ArrayList();
                                            cutPosEx.Add(pos);
                                            pointsInCurveSpace = Util.ComputeCurvature(edge, edge.GetVertA(), edge.GetVertB(), cutPosEx);
                                        }

                                        // insert things into component
                                        Vertex insertedVertEx;
                                        Edge insertedEdgeA;
                                        Edge insertedEdgeB;
                                        // Splits the edge at pos and returns the new vertex and
                                        // the two halves, which selection-only mode later selects.
                                        Util.InsertOneVertexOnAnEdge(component, edge, pos, false, out insertedVertEx, out insertedEdgeA, out insertedEdgeB);
                                        if (pointsInCurveSpace != null)
                                        {
                                            insertedVertEx.component.ar_VertexGeometryInfos[insertedVertEx.vertexIndexInArray].vPos_XXX = (Vector3)pointsInCurveSpace[0];
                                        }
                                        insertedEdges2ApplyBorder.Add(insertedEdgeA);
                                        insertedEdges2ApplyBorder.Add(insertedEdgeB);
                                        // An edge with a triangle vertex also gets an edge from
                                        // the inserted vertex to that vertex.
                                        if (triEdge_triVert_table != null && triEdge_triVert_table[edge] != null)
                                        {
                                            Edge triEdgeEx;
                                            Util.CreateAnEdgeBtwTwoVertices((Component)insertedVertEx.component, insertedVertEx, (Vertex)triEdge_triVert_table[edge], out triEdgeEx);
                                            insertedTriVerts.Add(triEdgeEx);
                                            createdEdgesEx.Add(triEdgeEx);
                                        }
                                        oneSideInsertedVerts.Add(insertedVertEx);
                                    }
                                }
                            }

                            // Consecutive inserted vertices are joined only where they lie on the
                            // same polygon, which leaves border gaps open.
                            if (oneSideInsertedVerts.Count > 1)
                            {
                                for (int i = 0; i < oneSideInsertedVerts.Count - 1; i++)
                                {
                                    Edge edgeA = (Edge)runthroughEdges[i];
                                    Edge edgeB = (Edge)runthroughEdges[i+1];
                                    if (SelectionOnly && (!supportEdgesToUseEx.Contains(edgeA) ||
                                        !supportEdgesToUseEx.Contains(edgeB)))
                                    {
                                    }
                                    else
                                    {
                                        if (Util.OnSamePolygon((Vertex)oneSideInsertedVerts[i], (Vertex)oneSideInsertedVerts[i + 1]))
                                        {
                                            Edge newEdgeEx;
                                            Util.CreateAnEdgeBtwTwoVertices(component, (Vertex)oneSideInsertedVerts[i], (Vertex)oneSideInsertedVerts[i + 1], out newEdgeEx);
                                            createdEdgesEx.Add(newEdgeEx);
                                        }
                                    }
                                }
                                // A closed chain also joins the first and last inserted vertices,
                                // provided they share a polygon.
                                if (oneSideInsertedVerts.Count > 2 && runthroughEdges[0] == runthroughEdges[runthroughEdges.Count - 1])
                                {
                                    Edge edgeA = (Edge)runthroughEdges[runthroughEdges.Count - 2];
                                    Edge edgeB = (Edge)runthroughEdges[0];
                                    if (SelectionOnly && (!supportEdgesToUseEx.Contains(edgeA) ||
                                        !supportEdgesToUseEx.Contains(edgeB)))
                                    {
                                    }
                                    else
                                    {
                                        if (Util.OnSamePolygon((Vertex)oneSideInsertedVerts[0], (Vertex)oneSideInsertedVerts[oneSideInsertedVerts.Count - 1]))
                                        {
                                            Edge newEdgeEx;
                                            Util.CreateAnEdgeBtwTwoVertices(component, (Vertex)oneSideInsertedVerts[0], (Vertex)oneSideInsertedVerts[oneSideInsertedVerts.Count - 1], out newEdgeEx);
                                            createdEdgesEx.Add(newEdgeEx);
                                        }
                                    }
                                }
                                // New loop edges are selected, unless the cut is an interactive
                                // selection-only cut.
                                if (!SelectionOnly || externalCall)
                                {
                                    if (createdEdgesEx.Count > 0)
                                    {
                                        foreach (Edge edge in createdEdgesEx)
                                            edge.selected = true;
                                        foreach (Edge edge in insertedTriVerts)
                                            edge.selected = true;
                                    }
                                }
                                // Despite the variable's name it holds the new connecting edges,
                                // which the method returns.
                                allInsertedVertces = createdEdgesEx;
                                if (SelectionOnly)
                                {
                                    foreach (Edge edge in insertedEdges2ApplyBorder)
                                        edge.selected = true;
                                }
                            }
                        }
                        else
                        {
                            // Multi-cut or midpoint path: Util.ConnectEdges inserts the evenly
                            // spaced cuts and returns the new edges in allInsertedVertces.
                            int numConnectionTemp = NumConnections;
                            // edge bridging tool requirement
                            Util.AllocateNewGeometryInMemoryForEdgeBridging(component, numConnectionTemp, runthroughEdges.Count);
                            Util.ConnectEdges(SelectionOnly, runthroughEdges, NumConnections, triEdge_triVert_table, maintainCurvature, out allInsertedVertces);
                            if ((!SelectionOnly || externalCall) && allInsertedVertces.Count > 0)
                            {
                                foreach (Edge edge in allInsertedVertces)
                                    edge.selected = true;
                            }
                        }
                    }
                    else
                    {
                        // Double loop: positions are {0, 1}. The loop adds 0 when i is 0 and 1
                        // when i is 1, which puts one vertex at each end of every edge; the
                        // vertices are later slid inward by the caller.
                        int numConnectionTemp = 2;
                        // edge bridging tool requirement
                        Util.AllocateNewGeometryInMemoryForEdgeBridging(component, numConnectionTemp, runthroughEdges.Count);
                        ArrayList newCreatedEdges = new ArrayList();
                        int numDivideLine = numConnectionTemp + 1;
                        ArrayList positions = new ArrayList();
                        float recipNumDivideLine = 1f / numDivideLine;
                        for (int i = 0; i < numDivideLine - 1; i++)
                        {
                            if (i == 0)
                                positions.Add(0f);
                            else
                                positions.Add(1f);
                        }

                        // For each consecutive pair, records whether both edges run the same way
                        // in their shared polygon; this tells whether the vertex order must be
                        // reversed when joining them.
                        bool[] supportFacingMatches = new bool[runthroughEdges.Count-1];
                        for (int i = 0; i < runthroughEdges.Count; i++)
                        {
                            Edge edge = (Edge)runthroughEdges[i];
                            Edge edge2Check = (Edge)runthroughEdges[(i + 1) % runthroughEdges.Count];
                            if (i < runthroughEdges.Count - 1)
                            {
                                Polygon commonPoly = null;
                                if (edge.GetPolyA() != null)
                                {
                                    if(edge.GetPolyA() == edge2Check.GetPolyA() || 
                                        edge.GetPolyA() == edge2Check.GetPolyB())
                                        commonPoly = (Polygon)edge.GetPolyA();
                                }
                                // If both of the edge's polygons are shared with the next edge,
                                // the PolyB match replaces the PolyA one.
                                if (edge.GetPolyB() != null)
                                {
                                    if (edge.GetPolyB() == edge2Check.GetPolyA() ||
                                        edge.GetPolyB() == edge2Check.GetPolyB())
                                        commonPoly = (Polygon)edge.GetPolyB();
                                }

                                bool a2aVertFlowA = Util.IsVertexOrderInversedInPoly(edge.GetVertA(), edge.GetVertB(), (Polygon)commonPoly);
                                bool a2aVertFlowB = Util.IsVertexOrderInversedInPoly(edge2Check.GetVertA(), edge2Check.GetVertB(), (Polygon)commonPoly);
                                supportFacingMatches[i] = a2aVertFlowA == a2aVertFlowB;
                            }
                        }

                        ArrayList[] insertedVertPerEdge = new ArrayList[runthroughEdges.Count];
                        for (int i = 0; i < runthroughEdges.Count; i++)
                        {
                            Edge edge = (Edge)runthroughEdges[i];
                            Edge edge2Check = (Edge)runthroughEdges[(i + 1) % runthroughEdges.Count];
                            // The closing duplicate reuses the first edge's inserted vertices
                            // instead of cutting it again.
                            if (i == runthroughEdges.Count - 1 && runthroughEdges[0] == runthroughEdges[runthroughEdges.Count - 1])
                            {
                                insertedVertPerEdge[runthroughEdges.Count - 1] = insertedVertPerEdge[0];
                            }
                            else
                            {
                                ArrayList insertedVerts;
                                ArrayList createdEdgesEx;
                                // Two vertices are inserted, and the new sub-edges inherit the
                                // original edge's selection.
                                Util.InsertVerticesOnAnEdge(component, edge, positions, true, out insertedVerts, out createdEdgesEx);
                                foreach (Edge createdEdgeEx in createdEdgesEx)
                                    createdEdgeEx.selected = edge.selected;

                                insertedVertPerEdge[i] = insertedVerts;

                                Vertex vertA = (Vertex)edge.GetVertA();
                                Vertex vertB = (Vertex)edge.GetVertB();

                                // Unit direction from VertA to VertB. The first inserted vertex
                                // slides along it and the second slides the opposite way.
                                Vector3 slideDirectionA = My3DUtil.NormalizeVector3(vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX - vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX);
                                Vector3 slideDirectionB = -slideDirectionA;

                                // add infos!
                                slideVertsA.Add(insertedVerts[0]);
                                // Slide data for the first vertex: the original VertA position and
                                // the slide direction. The vertex is then placed exactly on VertA,
                                // so the new loop starts collapsed on the edge's ends.
                                slideVertOriginalPositionsA.Add(vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX);
                                slideVertDirectionsA.Add(slideDirectionA);
                                
                                // UV move info pairs each slide vertex with its partner on the
                                // same edge.
                                vertexUVMoveInfosA.Add(new VertexUVMoveInfo((Vertex)insertedVerts[0], (Vertex)insertedVerts[1]));
                                ((Vertex)insertedVerts[0]).component.ar_VertexGeometryInfos[((Vertex)insertedVerts[0]).vertexIndexInArray].vPos_XXX = vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;

                                // The second vertex is mirrored: its recorded start is VertB, it
                                // slides toward VertA, and it is placed on VertB.
                                slideVertsB.Add(insertedVerts[1]);
                                slideVertOriginalPositionsB.Add(vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX);
                                slideVertDirectionsB.Add(slideDirectionB);
                                
                                vertexUVMoveInfosB.Add(new VertexUVMoveInfo((Vertex)insertedVerts[1], (Vertex)insertedVerts[0]));
                                ((Vertex)insertedVerts[1]).component.ar_VertexGeometryInfos[((Vertex)insertedVerts[1]).vertexIndexInArray].vPos_XXX = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;

                                // Both inserted vertices connect to the triangle vertex when the
                                // edge has one.
                                if (triEdge_triVert_table != null && triEdge_triVert_table[edge] != null)
                                {
                                    foreach (Vertex insertedVert in insertedVerts)
                                    {
                                        Edge newEdgeEx;
                                        Util.CreateAnEdgeBtwTwoVertices((Component)insertedVert.component, insertedVert, (Vertex)triEdge_triVert_table[edge], out newEdgeEx);
                                        newEdgeEx.selected = true;
                                        newCreatedEdges.Add(newEdgeEx);
                                    }
                                }
                            }
                        }

                        // Joins corresponding vertices of neighbouring edges. When the facing
                        // matches, the first edge's list is reversed so the j-th vertices lie on
                        // the same side.
                        for (int i = 0; i < runthroughEdges.Count - 1; i++)
                        {
                            // get facing until next edge check
                            bool facingMatch = supportFacingMatches[i];
                            ArrayList insertedVertsEdgeA = insertedVertPerEdge[i];
                            ArrayList insertedVertsEdgeB = insertedVertPerEdge[i+1];
                            // reverting twisted order!
                            if (facingMatch)
                            {
                                // Example: A's [a0,a1] becomes [a1,a0], giving edges a1-b0 and
                                // a0-b1.
                                ArrayList revertedArray = new ArrayList();
                                for (int j = insertedVertsEdgeA.Count - 1; j > -1; j--)
                                {
                                    revertedArray.Add(insertedVertsEdgeA[j]);
                                }
                                insertedVertsEdgeA = revertedArray;
                            }

                            // only edge inbetween corresponding edges!
                            for (int j = 0; j < insertedVertsEdgeA.Count; j++)
                            {
                                Vertex vertOnA = (Vertex)insertedVertsEdgeA[j];
                                Vertex vertOnB = (Vertex)insertedVertsEdgeB[j];
                                Edge newEdgeEx;
                                Util.CreateAnEdgeBtwTwoVertices(component, vertOnA, vertOnB, out newEdgeEx);
                                newEdgeEx.selected = true;
                                newCreatedEdges.Add(newEdgeEx);
                            }
                        }
                        allInsertedVertces = newCreatedEdges;
                    }
                    // Projects the new loop vertices onto the retopology reference only when the
                    // key is final and the cut is not a double loop.
                    if (!isDoubleLoopCut && !keepKeyInTemporaryMode && modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                    {
                        ArrayList verticesEx = new ArrayList();
                        foreach (Edge edge in allInsertedVertces)
                        {
                            if (edge.ContainedInComponent())
                            {
                                Vertex a = (Vertex)edge.GetVertA();
                                Vertex b = (Vertex)edge.GetVertB();
                                if (!verticesEx.Contains(a))
                                    verticesEx.Add(a);
                                if (!verticesEx.Contains(b))
                                    verticesEx.Add(b);
                            }
                        }
                        if (verticesEx.Count > 0)
                        {
                            component.UpdateNormals(verticesEx, false);
                            foreach (Vertex vert in verticesEx)
                            {
                                // just simply projecting vertex directions!
                                Vector3 vertNormal = vert.GetAverageNormal(false);
                                // transform ray to world space
                                Vector3 aRayOriginWS = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                Vector3 aRayDirectionWS = Vector3.TransformNormal(vertNormal, component.frame.CombinedTransformationMatrix);

                                Polygon noScreenIntersectPoly;
                                Vector3 noScreenIntersectPos;
                                modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(aRayOriginWS, aRayDirectionWS, out noScreenIntersectPoly, out noScreenIntersectPos);
                                if (noScreenIntersectPoly != null)
                                {
                                    // move BACK to component local space! ( inversion is required! )
                                    vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(noScreenIntersectPos, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                }
                            }
                        }
                    }
                    // Rebuilds the mirrored half of the component, then keeps only the slide
                    // entries whose vertex is still in component.ar_Vertexs, so the four lists of
                    // each side stay aligned by index.
                    if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        Util.RebuildSymmetrySide(component, pathInDir);

                        ArrayList tempA = new ArrayList();
                        ArrayList tempB = new ArrayList();
                        ArrayList tempC = new ArrayList();
                        ArrayList tempD = new ArrayList();
                        for (int i = 0; i < slideVertsA.Count; i++)
                        {
                            foreach (Vertex vert in component.ar_Vertexs)
                            {
                                if ((Vertex)vert == (Vertex)slideVertsA[i])
                                {
                                    tempA.Add(slideVertsA[i]);
                                    tempB.Add(slideVertOriginalPositionsA[i]);
                                    tempC.Add(slideVertDirectionsA[i]);
                                    tempD.Add(vertexUVMoveInfosA[i]);
                                    break;
                                }
                            }
                        }
                        slideVertsA = tempA;
                        slideVertOriginalPositionsA = tempB;
                        slideVertDirectionsA = tempC;
                        vertexUVMoveInfosA = tempD;

                        foreach (VertexUVMoveInfo softCopyUVInfo in vertexUVMoveInfosA)
                        {
                            // Every kept UV move info is given symmetry info with argument 0.
                            softCopyUVInfo.AddSymmetryInfo(0);
                        }
                        tempA = new ArrayList();
                        tempB = new ArrayList();
                        tempC = new ArrayList();
                        tempD = new ArrayList();
                        for (int i = 0; i < slideVertsB.Count; i++)
                        {
                            foreach (Vertex vert in component.ar_Vertexs)
                            {
                                if ((Vertex)vert == (Vertex)slideVertsB[i])
                                {
                                    tempA.Add(slideVertsB[i]);
                                    tempB.Add(slideVertOriginalPositionsB[i]);
                                    tempC.Add(slideVertDirectionsB[i]);
                                    tempD.Add(vertexUVMoveInfosB[i]);
                                    break;
                                }
                            }
                        }
                        slideVertsB = tempA;
                        slideVertOriginalPositionsB = tempB;
                        slideVertDirectionsB = tempC;
                        vertexUVMoveInfosB = tempD;
                        foreach (VertexUVMoveInfo softCopyUVInfo in vertexUVMoveInfosB)
                        {
                            softCopyUVInfo.AddSymmetryInfo(0);
                        }
                    }

                    // The mesh is updated after all insertions and the symmetry rebuild, and
                    // before the selection snapshot and subdivision.
                    component.UpdateMesh();

                    // save creation data for redo operation
                    ArrayList edges = new ArrayList();
                    // Snapshot of the selected edges, taken before subdivision, used to restore
                    // selection afterwards.
                    foreach (Edge edge in component.ar_Edges)
                    {
                        if (edge.selected)
                            edges.Add(edge);
                    }
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, modelDesigner.IsSymmetryFlagOn);
                    // The key stays temporary for double-loop cuts and when the caller asks for
                    // it; otherwise it is confirmed here.
                    if (!isDoubleLoopCut && !keepKeyInTemporaryMode)
                    {
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        modelDesigner.undoRedoManager.RemoveRedundantData();
                    }
                    // Subdivision is rebuilt at its current level, or at a pending level, which is
                    // then set back to 0.
                    if (component.subdivisionComponent != null || 
                        component.subDivisionLevelInWait > 0)
                    {
                        Component.SubDivideComponent(component, component.subdivisionComponent != null? component.subdivisionLevel : component.subDivisionLevelInWait);
                        component.subDivisionLevelInWait = 0;
                    }
                    ((CharacterHolder)component.characterHolder).ComputeProfileData();
                    // Edge mode replaces the selection with the snapshot. Other modes select those
                    // edges directly and give their vertices weight 1 and all other vertices
                    // weight 0.
                    if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                        component.MergeEdgeSelection(edges, ModelDesigner.SelectionOperator.replace);
                    else
                    {
                        foreach (BaseEdge edge in component.ar_Edges)
                            ((Edge)edge).selected = false;
                        foreach (BaseVertex vert in component.ar_Vertexs)
                            ((Vertex)vert).weight = 0;
                        foreach (Edge edge in edges)
                        {
                            edge.selected = true;
                            ((Vertex)edge.GetVertA()).weight = 1f;
                            ((Vertex)edge.GetVertB()).weight = 1f;
                        }
                    }
                    component.selected = false;
                }
                catch (Exception exc)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(exc.ToString());
                    // A failure rolls the mesh back through the temporary key; the exception is
                    // shown only in debug mode.
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                // clear undo context record helps
                foreach (CharacterHolder character in undoCharacters)
                {
                    // Smooth-group records are cleared on every path once the key has been
                    // handled.
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
                }

                modelDesigner.mainForm.Cursor = oldCursor;
                modelDesigner.graphicWindow.ResetCursor();
            }
            // The chain state is cleared even when no geometry was built, so each call ends with
            // no chain left.
            ClearEdgeConnectionData();
            modelDesigner.changeFlags.selectionChanged = true;

            // filter out none component valide edges
            if (allInsertedVertces != null)
            {
                // filter out none component valide edges
                ArrayList filteredEdges = new ArrayList();
                // Drops returned edges that are no longer in the component, for example after the
                // symmetry rebuild.
                foreach (Edge edge in allInsertedVertces)
                {
                    if (edge.ContainedInComponent())
                        filteredEdges.Add(edge);
                }
                allInsertedVertces = filteredEdges;
            }
            
            return allInsertedVertces;
        }

        /// <summary>
        /// Panel apply callback; it returns at once while UI processing is blocked.
        /// </summary>
        public void Apply()
        {
            if (modelDesigner.UIProcessBlocked)
                return;
            // A run of at least two edges is committed; without one the selected edges are connected.
            if (runthroughEdges.Count < 2)
            {
                // With no chain of at least two edges, the designer's ring-connect command is used
                // instead.
                modelDesigner.RingConnect();
            }
            else
            {
                ArrayList slideVertsA;
                ArrayList slideVertOriginalPositionsA;
                ArrayList slideVertDirectionsA;
                ArrayList slideVertsB;
                ArrayList slideVertOriginalPositionsB;
                ArrayList slideVertDirectionsB;
                ArrayList vertexUVMoveInfosA;
                ArrayList vertexUVMoveInfosB;


                // Commits the pending manual chain with default options; every output list is
                // discarded.
                ConnectEdges(null, false, null, false, false, out vertexUVMoveInfosA, out vertexUVMoveInfosB, out slideVertsA, out slideVertOriginalPositionsA, out slideVertDirectionsA, out slideVertsB, out slideVertOriginalPositionsB, out slideVertDirectionsB);
            }
        }

        /// <summary>
        /// Called after a weld edge is created. Starting from both ends, it joins each processed
        /// vertex to every vertex of its visible polygons that is neither itself nor one of its
        /// edge neighbours, and queues each joined vertex for the same treatment. The new edges are
        /// appended to newEdges.
        /// </summary>
        void AutoGrow(Vertex vertA, Vertex vertB, ArrayList newEdges)
        {
            // get edges first
            ArrayList edgeHoldingVerts = new ArrayList();
            edgeHoldingVerts.Add(vertA);
            edgeHoldingVerts.Add(vertB);
            // Works through a queue; each pass takes the front vertex and removes it at the end.
            while (edgeHoldingVerts.Count > 0)
            {
                Vertex vert = (Vertex)edgeHoldingVerts[0];
                // The vertex's polygons are gathered through its edges.
                ArrayList polys = Vertex.GetAllPolysFromEdges(vert);
                foreach (Polygon poly in polys)
                {
                    if (!poly.hidden)
                    {
                        foreach (Vertex vertOfPoly in Polygon.GetVertexArray(poly))
                        {
                            vertOfPoly.generalFlag = true;
                        }
                    }
                }
                // Vertices of the visible polygons were flagged above; the vertex itself and its
                // current neighbours are unflagged, so no duplicate or degenerate edge is made.
                vert.generalFlag = false;
                foreach (BaseEdge basedg in Vertex.GetEdgeArray(vert))
                {
                    Edge edge = (Edge)basedg;
                    edge.GetVertA().generalFlag = false;
                    edge.GetVertB().generalFlag = false;
                }
                // The flagged vertices left over are the diagonal candidates; a vertex shared by
                // two polygons can be listed twice.
                ArrayList possibleConnectedVertices = new ArrayList();
                foreach (Polygon poly in polys)
                {
                    if (!poly.hidden)
                    {
                        foreach (Vertex vertex in Polygon.GetVertexArray(poly))
                        {
                            if (vertex.generalFlag)
                                possibleConnectedVertices.Add(vertex);
                        }
                    }
                }
                // connect edges if permitted
                foreach (Vertex possibleConnect in possibleConnectedVertices)
                {
                    // Each joined vertex is queued, and the new edge is created in the processed
                    // vertex's component.
                    edgeHoldingVerts.Add(possibleConnect);
                    Edge newEdge;
                    Util.CreateAnEdgeBtwTwoVertices((Component)vert.component, vert, possibleConnect, out newEdge);
                    newEdges.Add(newEdge);
                }
                // Removes the processed vertex, including when it was queued more than once.
                edgeHoldingVerts.Remove(vert);
            }
        }

        //clean up
        private bool ClearEdgeConnectionData()
        {
            // Clears the chain, its cut positions, its crossed polygons and the hovered edge, and
            // returns true only if a chain existed.
            if (runthroughEdges.Count > 0)
            {
                edgeUnderCursor = null;
                runthroughEdges.Clear();
                runthroughPolys.Clear();
                edgeCutPositions.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the hover and weld vertex and edge references when the mesh changes; the chain
        /// lists are kept.
        /// </summary>
        public override void OnMeshModified()
        {
            vertexUnderCursor = null;
            weldingVertex = null;
            edgeUnderCursor = null;            
            base.OnMeshModified();
        }

        /// <summary>
        /// Clears one level per call: the weld vertex if present, otherwise the chain. It reports
        /// whether anything was cleared.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (weldingVertex != null)
            {
                weldingVertex = null;
                return true;
            }
            else if (ClearEdgeConnectionData())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Full reset of the weld, hover, chain and preview state, including the preview flag.
        /// </summary>
        public override void ClearInnerInfo()
        {
            hasIndicationLines = false;
            ClearEdgeConnectionData();
            cutLineIndicator.ClearEdgeConnectionIndicationData();
            weldingVertex = null;
            vertexUnderCursor = null;
            base.ClearInnerInfo();
        }
        
        //====================================================
        // edge connect indication logic
        bool hasIndicationLines = false;
        /// <summary>
        /// Last mouse position in client pixels, stored by OnMouseMoveCore and used when a
        /// rubber-band line has no target.
        /// </summary>
        int mouseX;
        int mouseY;
        /// <summary>
        /// Preview builder created in the constructor; it reads this operation's chain state but
        /// never changes it.
        /// </summary>
        private CutLineIndicator cutLineIndicator;

        /// <summary>
        /// Builds cut-preview lines as IndicEdges without touching the mesh. It repeats the
        /// operation's first-edge snapping, ring-closing and cut-position rules on its own copies
        /// of the state, so every preview is rebuilt from scratch and its lists are cleared after
        /// use.
        /// </summary>
        private class CutLineIndicator
        {
            /// <summary>
            /// Owning operation, used for panel values, mode flags, the model designer and a copy
            /// of the manual chain.
            /// </summary>
            private ConnectEdgeOp operation;

            /// <summary>
            /// Mode flags set for each preview; unlike the operation's flags, they come only from
            /// the passed arguments.
            /// </summary>
            private bool snapToEdgeMidPt;
            private bool fixedLength;
            private bool proportional;

            /// <summary>
            /// Working copies of the cut-distance state; manual previews seed them from the
            /// operation.
            /// </summary>
            public float edgeCutDist;
            public bool edgeCutDistBaseOnAOriginal;
            private bool edgeCutDistBaseOnAPrev;
            public bool edgeCutDistBaseOnA;
            public float edgePos;
            public float originalEdgePos;
            /// <summary>
            /// True for outside calls. AutoRingSelect then reports true and SelectionOnly reports
            /// false.
            /// </summary>
            private bool externalCall;

            /// <summary>
            /// Preview chain and its parameters. They are refilled on each call and cleared before
            /// returning.
            /// </summary>
            ArrayList edgeCutPositions = new ArrayList();
            ArrayList runthroughEdges = new ArrayList();

            /// <summary>
            /// Reads and writes the same panel value as the operation's snap parameter.
            /// </summary>
            private float SnapToPosition
            {
                get { return (float)operation.modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudSnapPos.Value; }
                set { My3DUtil.SetNudControlValue(value, operation.modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nudSnapPos); }
            }

            /// <summary>
            /// Reads and writes the same panel value as the operation's snap length.
            /// </summary>
            private float SnapToPositionLength
            {
                get { return (float)operation.modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nTxtSnapPosLength.Value; }
                set { operation.modelDesigner.mainForm.edgeModControl.connectEdgeCtrl.nTxtSnapPosLength.Value = value; }
            }

            /// <summary>
            /// Last edge of the preview chain, used by SetEdgeCutPosition to compare facing.
            /// </summary>
            private Edge edgePrev
            {
                get
                {
                    if (runthroughEdges.Count > 0)
                        return (Edge)runthroughEdges[runthroughEdges.Count - 1];
                    return null;
                }
            }

            public bool AutoRingSelect
            {
                get
                {
                    if (externalCall)
                        return true;
                    return operation.AutoRingSelect;
                }
            }

            /// <summary>
            /// Outside calls force this false; the ring preview then takes its selection-only
            /// choice from the highlighted edge instead.
            /// </summary>
            public bool SelectionOnly
            {
                get
                {
                    if (externalCall)
                        return false;
                    return operation.SelectionOnly;
                }
            }

            public CutLineIndicator(ConnectEdgeOp operation)
            {
                this.operation = operation;
            }

            /// <summary>
            /// Empties the preview chain; called before, during and after every build so no
            /// previous chain is reused.
            /// </summary>
            public void ClearEdgeConnectionIndicationData()
            {
                runthroughEdges.Clear();
                edgeCutPositions.Clear();
            }

            // all calls are originally from Operation Render
            // postion data not finished here!
            void SetEdgeCutPosition(Edge edge)
            {
                // Same rules as the operation's SetEdgeCutPosition, applied to the preview copies:
                // the end flips on same facing, fixed length converts edgeCutDist, proportional
                // reuses or mirrors originalEdgePos, and non-finite results are ignored.
                edgeCutDistBaseOnA = edgeCutDistBaseOnAPrev;
                if (Util.IsTwoEdgesInSameFacingOrderInCommonPolygon(edgePrev, edge))
                    edgeCutDistBaseOnA = !edgeCutDistBaseOnAPrev;

                Vertex vertA = edge.GetVertA();
                Vertex vertB = edge.GetVertB();

                float edgeLen = (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX).Length();
                // An unchanged edgePos is the result in midpoint mode or when the computed value
                // is not finite.
                float newEdgePos = edgePos;
                if (fixedLength)
                {
                    if (edgeCutDistBaseOnA)
                    {
                        newEdgePos = edgeCutDist / edgeLen;
                    }
                    else
                    {
                        float posDistA = edgeLen - edgeCutDist;
                        newEdgePos = posDistA / edgeLen;
                    }
                }
                else if (proportional)
                {
                    if (edgeCutDistBaseOnA == edgeCutDistBaseOnAOriginal)
                        newEdgePos = originalEdgePos;
                    else
                        newEdgePos = 1f - originalEdgePos;
                }

                // A zero-length edge would give infinity or NaN here; the previous parameter is
                // kept instead.
                if (!float.IsInfinity(newEdgePos) && !float.IsNaN(newEdgePos))
                    edgePos = newEdgePos;

            }

            // called to provide line indication
            public void CreateEdgeConnectIndication(bool externalCall, Edge edgeToWorkOn, int numConnections, bool snapToEdgeMidPointIn, bool fixedLengthIn, out ArrayList createdLoopEdges, out ArrayList indicPts)
            {
                // Public entry point. With a null edge during a manual chain, it previews the
                // chain plus the hovered edge; with an edge, it previews the ring grown from that
                // edge. The results come back through the out lists, which stay null when no
                // preview applies.
                this.externalCall = externalCall;
                createdLoopEdges = null;
                indicPts = null;
                ClearEdgeConnectionIndicationData();

                if (edgeToWorkOn != null)
                {
                    // Edges of a subdivision or subdivided mesh are previewed only on outside
                    // calls.
                    if (edgeToWorkOn.component.subdivisionParentComponent != null ||
                        edgeToWorkOn.component.subdivisionComponent != null)
                    {
                        // hands off for manual processing in subdivised component!
                        if (!externalCall)
                        {
                            ClearEdgeConnectionIndicationData();
                            return;
                        }
                    }
                }

                // Manual chain preview, used only for base meshes without subdivision.
                if (edgeToWorkOn == null &&
                    operation.edgePrev != null &&
                    !AutoRingSelect &&
                    !SelectionOnly)
                {
                    // hands off for manual processing in subdivised component!
                    if (operation.edgePrev.component.subdivisionParentComponent == null &&
                        operation.edgePrev.component.subdivisionComponent == null)
                    {
                        // prepare custom things for indication
                        edgeCutDist = operation.edgeCutDist;
                        // Copies the operation's cut state, so the parameter rules continue from
                        // the committed chain without changing it.
                        edgeCutDistBaseOnAOriginal = operation.edgeCutDistBaseOnAOriginal;
                        edgeCutDistBaseOnAPrev = operation.edgeCutDistBaseOnAPrev;
                        edgeCutDistBaseOnA = operation.edgeCutDistBaseOnA;
                        edgePos = operation.edgePos;
                        originalEdgePos = operation.originalEdgePos;

                        // The chain lists are copied element by element, so appending the hovered
                        // edge leaves the operation's lists untouched.
                        edgeCutPositions = new ArrayList();
                        foreach (object obj in operation.edgeCutPositions)
                        {
                            edgeCutPositions.Add(obj);
                        }
                        runthroughEdges = new ArrayList();
                        foreach (object obj in operation.runthroughEdges)
                        {
                            runthroughEdges.Add(obj);
                        }

                        // The hovered edge is appended with the parameter already computed for it
                        // during hover.
                        Edge testEdgeUnderCursor = operation.edgeUnderCursor;
                        if (testEdgeUnderCursor != null)
                        {
                            runthroughEdges.Add(testEdgeUnderCursor);
                            edgeCutPositions.Add(operation.edgePos);
                        }

                        // mouse is on a new edge!
                        CreateEdgeConnectIndication(numConnections, null, out createdLoopEdges, out indicPts);

                        ClearEdgeConnectionIndicationData();
                        return;
                    }
                }
                if (edgeToWorkOn != null)
                {
                    // Length used to convert the snapped parameter to an absolute cut distance.
                    float edgeLen = edgeToWorkOn.ComputeLength();
                    edgeCutDistBaseOnAPrev = true;
                    // Same first-edge snapping as ConnectEdgeCore, but without the
                    // reuse-fixed-length option: snap length 1 on length 4 gives 0.25 or, past the
                    // middle, 0.75.
                    if (operation.UsePositionSnappingLength)
                    {
                        float posSnapping = SnapToPositionLength / edgeLen;
                        if (float.IsInfinity(posSnapping) || float.IsNaN(posSnapping))
                            posSnapping = 0.5f;
                        if (edgePos > 0.5f)
                        {
                            edgeCutDistBaseOnAPrev = false;
                            edgePos = 1f - posSnapping;
                        }
                        else if (edgePos < 0.5f)
                        {
                            edgePos = posSnapping;
                        }
                        else
                        {
                            edgePos = posSnapping;
                        }
                    }
                    else if (operation.UsePositionSnapping)
                    {
                        if (edgePos > 0.5f)
                        {
                            edgeCutDistBaseOnAPrev = false;
                            edgePos = 1f - SnapToPosition;
                        }
                        else if (edgePos < 0.5f)
                        {
                            edgePos = SnapToPosition;
                        }
                        else
                        {
                            edgePos = SnapToPosition;
                        }
                    }
                    else if (edgePos > 0.5f)
                    {
                        edgeCutDistBaseOnAPrev = false;
                    }

                    // The first-edge distance is computed the same way as in a real cut: 0.75 on
                    // length 4 measured from B gives 1.
                    edgeCutPositions = new ArrayList();
                    if (edgeCutDistBaseOnAPrev)
                    {
                        edgeCutDist = edgePos * edgeLen;
                    }
                    else
                    {
                        edgeCutDist = edgeLen - edgePos * edgeLen;
                    }

                    edgeCutPositions.Add(edgePos);
                    edgeCutDistBaseOnAOriginal = edgeCutDistBaseOnAPrev;
                    originalEdgePos = edgePos;
                    // These wll be frequently changed by downstream SetEdgeCutPosition calling!

                    if (snapToEdgeMidPointIn)
                    {
                        // Mode comes only from the arguments; midpoint takes precedence over fixed
                        // length, and proportional is the default.
                        snapToEdgeMidPt = true;
                        fixedLength = false;
                        proportional = false;
                    }
                    else if (fixedLengthIn)
                    {
                        snapToEdgeMidPt = false;
                        fixedLength = true;
                        proportional = false;
                    }
                    else
                    {
                        snapToEdgeMidPt = false;
                        fixedLength = false;
                        proportional = true;
                    }

                    // autoring        

                    createdLoopEdges = new ArrayList();
                    indicPts = new ArrayList();
                    ArrayList edgesEx = new ArrayList();
                    bool firstSupportingEdgeWasSelectedEx = false;
                    bool lastSupportingEdgeWasSelectedEx = false;
                    // On outside calls the selection-only choice follows the selection state of
                    // the stream-line engine's highlighted edge, or false when none is
                    // highlighted.
                    bool selectionOnlyEx = SelectionOnly;
                    if (externalCall)
                    {
                        Edge highLightedEdgeTemp = operation.modelDesigner.streamLineEngine.HighlightedEdge;
                        selectionOnlyEx = highLightedEdgeTemp != null ? highLightedEdgeTemp.selected : false;
                    }
                    // this will be the highlighted edge instead of clicked edge
                    // with updated info -> edgePrev, runthroughEdges, runthroughPolys
                    operation.modelDesigner.GrowEdgeRingSelection(
                        edgeToWorkOn,
                        null,
                        ref firstSupportingEdgeWasSelectedEx,
                        ref lastSupportingEdgeWasSelectedEx,
                        edgesEx,
                        false,
                        false,
                        false,
                        operation.allowNonQuadMixing,
                        selectionOnlyEx);
                    // An extra clicking is required after loop selecting!
                    if (edgesEx.Count > 1)
                    {
                        // Triangle table and closing test follow the same rules as the ring path
                        // of ConnectEdgeCore, with selectionOnlyEx used in place of SelectionOnly.
                        Hashtable triEdge_triVert_table = null;
                        Util.FindRingEdgeConnectTriangleInfo(edgesEx, out triEdge_triVert_table);

                        Edge firstEdgeEx = (Edge)edgesEx[0];
                        Edge lastEdgeEx = (Edge)edgesEx[edgesEx.Count - 1];
                        bool haveQuadPoly = false;
                        if (edgesEx.Count > 2)
                        {
                            // check wheather first and last edge are in contact with a polygon if there are more than 3 edges in the ring!
                            Polygon polygonKeepHavingFirstLastEdgesEx = null;
                            if (firstEdgeEx.GetPolyA() != null)
                            {
                                if (firstEdgeEx.GetPolyA() == lastEdgeEx.GetPolyA() ||
                                  firstEdgeEx.GetPolyA() == lastEdgeEx.GetPolyB())
                                {
                                    polygonKeepHavingFirstLastEdgesEx = (Polygon)firstEdgeEx.GetPolyA();
                                }
                            }
                            if (polygonKeepHavingFirstLastEdgesEx == null && firstEdgeEx.GetPolyB() != null)
                            {
                                if (firstEdgeEx.GetPolyB() == lastEdgeEx.GetPolyA() ||
                                  firstEdgeEx.GetPolyB() == lastEdgeEx.GetPolyB())
                                {
                                    polygonKeepHavingFirstLastEdgesEx = (Polygon)firstEdgeEx.GetPolyB();
                                }
                            }
                            if (polygonKeepHavingFirstLastEdgesEx != null)
                            {
                                if (!selectionOnlyEx &&
                                    edgeToWorkOn.GetPolyA() != null &&
                                    edgeToWorkOn.GetPolyA().NumPolyEdges_XXX() == 3 &&
                                    edgeToWorkOn.GetPolyB() != null &&
                                    edgeToWorkOn.GetPolyB().NumPolyEdges_XXX() == 3)
                                {
                                    //only with triangles is there a chance that we won't need a special behaviour
                                    if (polygonKeepHavingFirstLastEdgesEx.NumPolyEdges_XXX() == 3)
                                    {
                                        haveQuadPoly = true;
                                    }
                                }
                                else if (operation.allowNonQuadMixing || selectionOnlyEx)
                                {
                                    haveQuadPoly = true;
                                }
                                else if (polygonKeepHavingFirstLastEdgesEx.NumPolyEdges_XXX() == 4)
                                {
                                    // examine bounds
                                    foreach (Edge testEdge in Vertex.GetEdgeArray(firstEdgeEx.GetVertA()))
                                    {
                                        if (
                                            testEdge.GetVertA() == lastEdgeEx.GetVertA() ||
                                            testEdge.GetVertA() == lastEdgeEx.GetVertB() ||
                                            testEdge.GetVertB() == lastEdgeEx.GetVertA() ||
                                            testEdge.GetVertB() == lastEdgeEx.GetVertB())
                                        {
                                            haveQuadPoly = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Closed preview: rotated so the edge under the cursor comes first, and
                        // closed by repeating that edge.
                        if (haveQuadPoly)
                        {
                            foreach (Edge edgeEx in edgesEx)
                            {
                                if (edgeEx == edgeToWorkOn)
                                {
                                    runthroughEdges = new ArrayList();
                                    edgeCutPositions = new ArrayList();
                                    for (int i = 0; i < edgesEx.Count; i++)
                                    {
                                        // Same rotation as a real cut: an index offset wraps with
                                        // the modulo, so e2 in [e0..e3] yields e2,e3,e0,e1.
                                        Edge element = (Edge)edgesEx[(i + edgesEx.IndexOf(edgeEx)) % edgesEx.Count];
                                        if (i == 0)
                                        {
                                            edgeCutPositions.Add(edgePos);
                                            runthroughEdges.Add(element);
                                        }
                                        else
                                        {
                                            SetEdgeCutPosition(element);
                                            edgeCutDistBaseOnAPrev = edgeCutDistBaseOnA;
                                            edgeCutPositions.Add(edgePos);
                                            runthroughEdges.Add(element);
                                        }
                                    }
                                    runthroughEdges.Add(runthroughEdges[0]);
                                    edgeCutPositions.Add(edgeCutPositions[0]);

                                    // Builds the lines for the closed preview chain, which
                                    // includes the closing duplicate.
                                    CreateEdgeConnectIndication(
                                        numConnections,
                                        triEdge_triVert_table,
                                        out createdLoopEdges,
                                        out indicPts);

                                    ClearEdgeConnectionIndicationData();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Open preview: the parameter is converted to the ring's first edge by
                            // counting facing flips, as in ConnectEdgeCore.
                            bool pathInDir = false;
                            if (edgesEx[0] != edgeToWorkOn)
                            {
                                for (int i = 0; i < edgesEx.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        Edge edgeA = (Edge)edgesEx[i - 1];
                                        Edge edgeB = (Edge)edgesEx[i];
                                        if (Util.IsTwoEdgesInSameFacingOrderInCommonPolygon(edgeA, edgeB))
                                            pathInDir = !pathInDir;
                                    }
                                    if (edgesEx[i] == edgeToWorkOn)
                                        break;
                                }
                            }
                            Edge firstEdge = (Edge)edgesEx[0];
                            // ComputeLength of the first ring edge, used for the fixed-length
                            // conversion back to a parameter.
                            float len = firstEdge.ComputeLength();
                            if (pathInDir)
                            {
                                // An odd flip count swaps the end and recomputes or mirrors the
                                // parameter; with distance 1 on length 5 this gives 0.2 from A or
                                // 0.8 from B.
                                edgeCutDistBaseOnAPrev = !edgeCutDistBaseOnAPrev;
                                if (fixedLength)
                                {
                                    if (edgeCutDistBaseOnAPrev)
                                    {
                                        edgePos = edgeCutDist / len;
                                    }
                                    else
                                    {
                                        edgePos = 1f - edgeCutDist / len;
                                    }
                                }
                                else if (proportional)
                                {
                                    edgePos = 1f - edgePos;
                                }
                            }
                            else
                            {
                                if (fixedLength)
                                {
                                    if (edgeCutDistBaseOnAPrev)
                                    {
                                        edgePos = edgeCutDist / len;
                                    }
                                    else
                                    {
                                        edgePos = 1f - edgeCutDist / len;
                                    }
                                }
                            }
                            // The converted first edge becomes the reference for the rest of the
                            // preview ring.
                            edgeCutDistBaseOnAOriginal = edgeCutDistBaseOnAPrev;
                            originalEdgePos = edgePos;

                            runthroughEdges = new ArrayList();
                            edgeCutPositions = new ArrayList();
                            for (int i = 0; i < edgesEx.Count; i++)
                            {
                                Edge element = (Edge)edgesEx[(i) % edgesEx.Count];
                                if (i == 0)
                                {
                                    edgeCutPositions.Add(edgePos);
                                    runthroughEdges.Add(element);
                                }
                                else
                                {
                                    SetEdgeCutPosition(element);
                                    edgeCutDistBaseOnAPrev = edgeCutDistBaseOnA;
                                    edgeCutPositions.Add(edgePos);
                                    runthroughEdges.Add(element);
                                }
                            }

                            // Builds lines for the open chain; the lists are then cleared.
                            CreateEdgeConnectIndication(
                                numConnections,
                                triEdge_triVert_table,
                                out createdLoopEdges,
                                out indicPts);
                            ClearEdgeConnectionIndicationData();
                        }
                    }
                }
            }

            // All calls are originally from render and called by selecting operation
            void CreateEdgeConnectIndication(
                int numConnections,
                Hashtable triEdge_triVert_table,
                out ArrayList createdEdges,
                out ArrayList indicPts)
            {
                // Turns the preview chain into IndicEdges. A single non-midpoint cut places one
                // world-space point per edge at its parameter and joins consecutive points that
                // share a polygon, plus triangle-vertex edges and the closing edge. Other cases
                // use the static ConnectEdges with evenly spaced points. Exceptions are shown only
                // in debug mode, and the chain is cleared afterwards.
                createdEdges = null;
                indicPts = null;
                // A preview needs at least two chain edges; otherwise both outputs stay null.
                if (runthroughEdges.Count > 1)
                {
                    Component componentEx = (Component)edgePrev.component;
                    try
                    {
                        // Mirrors the single-vertex branch of the operation's ConnectEdges.
                        if (numConnections == 1 && !snapToEdgeMidPt)
                        {
                            ArrayList createdEdgesEx = new ArrayList();
                            ArrayList indicEdgesEx = new ArrayList();
                            ArrayList triVertIndicPts = new ArrayList();
                            ArrayList allPos = new ArrayList();
                            for (int i = 0; i < runthroughEdges.Count; i++)
                            {
                                Edge edge = (Edge)runthroughEdges[i];
                                float pos = (float)edgeCutPositions[i];
                                // the closing duplicate of the first edge is not processed again
                                if (i == 0 || i != runthroughEdges.Count - 1 || edge != runthroughEdges[0])
                                {
                                    IndicPoint indicPt = new IndicPoint();
                                    indicPt.edge = edge;
                                    // get parent vert!
                                    Vertex vertA = edge.GetVertA();
                                    Vertex vertB = edge.GetVertB();
                                    Vector3 vertA_CompSpace = Vector3.TransformCoordinate(vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX, edge.component.frame.CombinedTransformationMatrix);
                                    Vector3 vertB_CompSpace = Vector3.TransformCoordinate(vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX, edge.component.frame.CombinedTransformationMatrix);
                                    // Point in world space: both ends are transformed first, then
                                    // interpolated; pos 0.25 between (0,0,0) and (4,0,0) gives
                                    // (1,0,0).
                                    indicPt.vPos = vertA_CompSpace + pos * (vertB_CompSpace - vertA_CompSpace);

                                    // create tri-vert indication if there are any!
                                    if (triEdge_triVert_table != null && triEdge_triVert_table[edge] != null)
                                    {
                                        // In selection-only mode, triangle-vertex lines appear
                                        // only for selected edges.
                                        if (!SelectionOnly || edge.selected)
                                        {
                                            IndicPoint indicPt2 = new IndicPoint();

                                            triVertIndicPts.Add(indicPt2);
                                            indicPt2.vertex = (Vertex)triEdge_triVert_table[edge];
                                            indicPt2.vPos = Vector3.TransformCoordinate(indicPt2.vertex.component.ar_VertexGeometryInfos[indicPt2.vertex.vertexIndexInArray].vPos_XXX, indicPt2.vertex.component.frame.CombinedTransformationMatrix);
                                            IndicEdge indicEdge = new IndicEdge();

                                            indicEdge.ptA = indicPt;
                                            indicEdge.ptB = indicPt2;

                                            indicEdgesEx.Add(indicEdge);

                                            // The line is tagged with the edge's polygon that
                                            // contains the triangle vertex; if both contain it,
                                            // PolyB wins.
                                            if (edge.GetPolyA() != null && ((Polygon)edge.GetPolyA()).ContainsVertex(indicPt2.vertex))
                                                indicEdge.runThroughPoly = (Polygon)edge.GetPolyA();
                                            if (edge.GetPolyB() != null && ((Polygon)edge.GetPolyB()).ContainsVertex(indicPt2.vertex))
                                                indicEdge.runThroughPoly = (Polygon)edge.GetPolyB();
                                        }
                                    }
                                    allPos.Add(indicPt);
                                }
                            }
                            // Consecutive points are joined only when their edges share a polygon.
                            if (allPos.Count > 1)
                            {
                                for (int i = 0; i < allPos.Count - 1; i++)
                                {
                                    IndicPoint indicPtA = (IndicPoint)allPos[i];
                                    IndicPoint indicPtB = (IndicPoint)allPos[i + 1];
                                    if (Util.OnSamePolygon(indicPtA.edge, indicPtB.edge))
                                    {
                                        // In selection-only mode both edges must be selected.
                                        if (!SelectionOnly || indicPtA.edge.selected && indicPtB.edge.selected)
                                        {
                                            IndicEdge indicEdge = new IndicEdge();

                                            indicEdgesEx.Add(indicEdge);

                                            indicEdge.ptA = indicPtA;
                                            indicEdge.ptB = indicPtB;

                                            // run-through poly for subdivision preview
                                            if (indicPtA.edge.GetPolyA() != null &&
                                                (indicPtA.edge.GetPolyA() == indicPtB.edge.GetPolyA() ||
                                                indicPtA.edge.GetPolyA() == indicPtB.edge.GetPolyB()))
                                            {
                                                indicEdge.runThroughPoly = (Polygon)indicPtA.edge.GetPolyA();
                                            }
                                            else
                                            {
                                                indicEdge.runThroughPoly = (Polygon)indicPtA.edge.GetPolyB();
                                            }
                                        }
                                    }
                                }
                                // A closed chain also joins the first and last points.
                                if (allPos.Count > 2 && runthroughEdges[0] == runthroughEdges[runthroughEdges.Count - 1])
                                {
                                    IndicPoint indicPtA = (IndicPoint)allPos[0];
                                    IndicPoint indicPtB = (IndicPoint)allPos[allPos.Count - 1];
                                    if (Util.OnSamePolygon(indicPtA.edge, indicPtB.edge))
                                    {
                                        if (!SelectionOnly || indicPtA.edge.selected && indicPtB.edge.selected)
                                        {
                                            IndicEdge indicEdge = new IndicEdge();

                                            indicEdgesEx.Add(indicEdge);
                                            indicEdge.ptA = indicPtA;
                                            indicEdge.ptB = indicPtB;

                                            // run-through poly for subdivision preview
                                            if (indicPtA.edge.GetPolyA() != null &&
                                                (indicPtA.edge.GetPolyA() == indicPtB.edge.GetPolyA() ||
                                                indicPtA.edge.GetPolyA() == indicPtB.edge.GetPolyB()))
                                            {
                                                indicEdge.runThroughPoly = (Polygon)indicPtA.edge.GetPolyA();
                                            }
                                            else
                                            {
                                                indicEdge.runThroughPoly = (Polygon)indicPtA.edge.GetPolyB();
                                            }
                                        }
                                    }
                                }
                            }
                            // The returned points list holds the edge points first, followed by
                            // the triangle-vertex points.
                            createdEdges = indicEdgesEx;
                            indicPts = allPos;
                            foreach (IndicPoint indicPt in triVertIndicPts)
                                indicPts.Add(indicPt);
                        }
                        else
                        {
                            // For multiple cuts or midpoint mode, the preview divides each edge
                            // evenly, whatever the cut parameter.
                            ConnectEdges(
                                SelectionOnly,
                                runthroughEdges,
                                numConnections,
                                triEdge_triVert_table,
                                out createdEdges);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                            MessageBox.Show(exc.ToString());
                    }
                }
                ClearEdgeConnectionIndicationData();
            }

            /// <summary>
            /// Returns true when the two edges run the same way in their shared polygon, based on
            /// Util.IsVertexOrderInversedInPoly for each. It returns false when they share no
            /// polygon, so callers then treat the pair as opposite-facing.
            /// </summary>
            private static bool IsTwoEdgesInSameFacingOrderInCommonPolygon(Edge edgeA, Edge edgeB)
            {
                Polygon commonPoly = null;
                if (edgeA.GetPolyA() != null)
                {
                    if (edgeA.GetPolyA() == edgeB.GetPolyA() ||
                      edgeA.GetPolyA() == edgeB.GetPolyB())
                    {
                        commonPoly = (Polygon)edgeA.GetPolyA();
                    }
                }
                if (commonPoly == null && edgeA.GetPolyB() != null)
                {
                    if (edgeA.GetPolyB() == edgeB.GetPolyA() ||
                    edgeA.GetPolyB() == edgeB.GetPolyB())
                    {
                        commonPoly = (Polygon)edgeA.GetPolyB();
                    }
                }
                if (commonPoly != null)
                {
                    bool a2aVertFlowA = Util.IsVertexOrderInversedInPoly(edgeA.GetVertA(), edgeA.GetVertB(), commonPoly);
                    bool a2aVertFlowB = Util.IsVertexOrderInversedInPoly(edgeB.GetVertA(), edgeB.GetVertB(), commonPoly);
                    return a2aVertFlowA == a2aVertFlowB;
                }
                return false;
            }

            /// <summary>
            /// Static preview for numConnections evenly spaced cuts per edge. It builds world-space
            /// points on each edge, joins the j-th points of neighbouring edges that share a
            /// polygon (reversing the order when the facing matches), and adds triangle-vertex
            /// lines. It returns an empty list for fewer than two edges or fewer than one cut.
            /// </summary>
            private static void ConnectEdges(
                bool selectionOnly,
                ArrayList edges,
                int numConnections,
                Hashtable triEdge_triVert_table,
                out ArrayList createdEdges)
            {
                createdEdges = new ArrayList();
                if (edges == null || edges.Count < 2)
                    return;
                if (numConnections < 1)
                    return;
                Component componentEx = (Component)((Edge)edges[0]).component;
                int numDivideLine = numConnections + 1;
                ArrayList positions = new ArrayList();
                float recipNumDivideLine = 1f / numDivideLine;
                // Even spacing: 3 cuts give 0.25, 0.5 and 0.75.
                for (int i = 0; i < numDivideLine - 1; i++)
                {
                    positions.Add((i + 1) * recipNumDivideLine);
                }

                // Facing flags for each consecutive pair; they decide below whether to reverse the
                // order.
                bool[] supportFacingMatches = new bool[edges.Count - 1];
                for (int i = 0; i < edges.Count; i++)
                {
                    Edge edge = (Edge)edges[i];
                    Edge edge2Check = (Edge)edges[(i + 1) % edges.Count];
                    if (i < edges.Count - 1)
                    {
                        supportFacingMatches[i] = IsTwoEdgesInSameFacingOrderInCommonPolygon(edge, edge2Check);
                    }
                }

                ArrayList[] insertedVertPerEdge = new ArrayList[edges.Count];
                ArrayList createdEdgesEx = new ArrayList();
                for (int i = 0; i < edges.Count; i++)
                {
                    Edge edge = (Edge)edges[i];
                    Edge edge2Check = (Edge)edges[(i + 1) % edges.Count];
                    // The closing duplicate reuses the first edge's points, so the last pair
                    // connects back to the start.
                    if (i == edges.Count - 1 && edges[0] == edges[edges.Count - 1])
                    {
                        insertedVertPerEdge[edges.Count - 1] = insertedVertPerEdge[0];
                    }
                    else
                    {
                        // One world-space point per cut position, interpolated between the
                        // transformed ends.
                        ArrayList indicPts = new ArrayList();
                        for (int j = 0; j < positions.Count; j++)
                        {
                            IndicPoint indicPt = new IndicPoint();
                            indicPt.edge = edge;
                            // get parent vert!
                            Vertex vertA = edge.GetVertA();
                            Vertex vertB = edge.GetVertB();
                            Vector3 vertA_CompSpace = Vector3.TransformCoordinate(vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX, edge.component.frame.CombinedTransformationMatrix);
                            Vector3 vertB_CompSpace = Vector3.TransformCoordinate(vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX, edge.component.frame.CombinedTransformationMatrix);
                            indicPt.vPos = vertA_CompSpace + (float)positions[j] * (vertB_CompSpace - vertA_CompSpace);
                            indicPts.Add(indicPt);
                        }

                        // Each point on an edge with a triangle vertex gets a line to that vertex;
                        // in selection-only mode the edge must be selected.
                        if (triEdge_triVert_table != null && triEdge_triVert_table[edge] != null)
                        {
                            if (!selectionOnly || edge.selected)
                            {
                                foreach (IndicPoint indicPt in indicPts)
                                {
                                    IndicPoint indicPt2 = new IndicPoint();
                                    createdEdgesEx.Add(indicPt2);
                                    indicPt2.vertex = (Vertex)triEdge_triVert_table[edge];
                                    indicPt2.vPos = Vector3.TransformCoordinate(indicPt2.vertex.component.ar_VertexGeometryInfos[indicPt2.vertex.vertexIndexInArray].vPos_XXX, indicPt2.vertex.component.frame.CombinedTransformationMatrix);
                                    IndicEdge indicEdge = new IndicEdge();

                                    indicEdge.ptA = indicPt;
                                    indicEdge.ptB = indicPt2;

                                    createdEdges.Add(indicEdge);

                                    if (edge.GetPolyA() != null && ((Polygon)edge.GetPolyA()).ContainsVertex(indicPt2.vertex))
                                        indicEdge.runThroughPoly = (Polygon)edge.GetPolyA();
                                    if (edge.GetPolyB() != null && ((Polygon)edge.GetPolyB()).ContainsVertex(indicPt2.vertex))
                                        indicEdge.runThroughPoly = (Polygon)edge.GetPolyB();
                                }
                            }
                        }
                        // Points are stored per edge so the pairing loop can index them.
                        insertedVertPerEdge[i] = indicPts;
                    }
                }

                // For each neighbouring pair, the j-th point of one edge is joined to the j-th
                // point of the next.
                for (int i = 0; i < edges.Count - 1; i++)
                {
                    // get facing until next edge check
                    bool facingMatch = supportFacingMatches[i];
                    ArrayList insertedVertsEdgeIndicPtsA = insertedVertPerEdge[i];
                    ArrayList insertedVertsEdgeIndicPtsB = insertedVertPerEdge[i + 1];
                    // reverting twisted order!
                    if (facingMatch)
                    {
                        // Matching facing reverses the first edge's list: [p0,p1,p2] becomes
                        // [p2,p1,p0], so cuts on the same side line up.
                        ArrayList revertedArray = new ArrayList();
                        for (int j = insertedVertsEdgeIndicPtsA.Count - 1; j > -1; j--)
                        {
                            revertedArray.Add(insertedVertsEdgeIndicPtsA[j]);
                        }
                        insertedVertsEdgeIndicPtsA = revertedArray;
                    }

                    // only edge inbetween corresponding edges!
                    for (int j = 0; j < insertedVertsEdgeIndicPtsA.Count; j++)
                    {
                        IndicPoint vertOnA = (IndicPoint)insertedVertsEdgeIndicPtsA[j];
                        IndicPoint vertOnB = (IndicPoint)insertedVertsEdgeIndicPtsB[j];

                        // Lines appear only between edges that share a polygon and, in
                        // selection-only mode, when both edges are selected.
                        if (Util.OnSamePolygon(vertOnA.edge, vertOnB.edge))
                        {
                            if (!selectionOnly || vertOnA.edge.selected && vertOnB.edge.selected)
                            {
                                // line indication
                                IndicEdge indicEdge = new IndicEdge();

                                createdEdges.Add(indicEdge);

                                indicEdge.ptA = vertOnA;
                                indicEdge.ptB = vertOnB;

                                // run-through poly for subdivision preview
                                if (vertOnA.edge.GetPolyA() != null &&
                                    (vertOnA.edge.GetPolyA() == vertOnB.edge.GetPolyA() ||
                                    vertOnA.edge.GetPolyA() == vertOnB.edge.GetPolyB()))
                                {
                                    indicEdge.runThroughPoly = (Polygon)vertOnA.edge.GetPolyA();
                                }
                                else
                                {
                                    indicEdge.runThroughPoly = (Polygon)vertOnA.edge.GetPolyB();
                                }
                            }
                        }
                    }
                }


            }
        
        }

        /// <summary>
        /// A preview point: world-space position plus the vertex or edge it came from, which
        /// Visible uses for culling.
        /// </summary>
        private class IndicPoint
        {
            public Vector3 vPos;
            public Vertex vertex;
            public Edge edge;
        }

        /// <summary>
        /// A preview line between two points. runThroughPoly is the polygon it crosses, used by
        /// RenderIndicationEdges for the quad test.
        /// </summary>
        private class IndicEdge
        {
            public IndicPoint ptA;
            public IndicPoint ptB;
            public Polygon runThroughPoly;

            /// <summary>
            /// A line is hidden when either end's vertex or edge is culled in the given view.
            /// Indices 1 to 3 pick their cull arrays, and any other index uses set 0.
            /// </summary>
            public bool Visible(int presentTargetIndex)
            {
                if (ptA.vertex != null)
                {
                    Component componentEx = (Component)ptA.vertex.component;
                    bool[] cullFlagsEx = componentEx.ar_VertexCullInfos0;
                    if (presentTargetIndex == 1)
                        cullFlagsEx = componentEx.ar_VertexCullInfos1;
                    else if (presentTargetIndex == 2)
                        cullFlagsEx = componentEx.ar_VertexCullInfos2;
                    else if (presentTargetIndex == 3)
                        cullFlagsEx = componentEx.ar_VertexCullInfos3;

                    if (cullFlagsEx[ptA.vertex.vertexIndexInArray])
                        return false;
                }
                if (ptA.edge != null)
                {
                    Component componentEx = (Component)ptA.edge.component;
                    bool[] cullFlagsEx = componentEx.ar_EdgeCullInfos0;
                    if (presentTargetIndex == 1)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos1;
                    else if (presentTargetIndex == 2)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos2;
                    else if (presentTargetIndex == 3)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos3;
                    if (cullFlagsEx[ptA.edge.edgeIndexInArray])
                        return false;
                }
                if (ptB.vertex != null)
                {
                    Component componentEx = (Component)ptB.vertex.component;
                    bool[] cullFlagsEx = componentEx.ar_VertexCullInfos0;
                    if (presentTargetIndex == 1)
                        cullFlagsEx = componentEx.ar_VertexCullInfos1;
                    else if (presentTargetIndex == 2)
                        cullFlagsEx = componentEx.ar_VertexCullInfos2;
                    else if (presentTargetIndex == 3)
                        cullFlagsEx = componentEx.ar_VertexCullInfos3;

                    if (cullFlagsEx[ptB.vertex.vertexIndexInArray])
                        return false;
                }
                if (ptB.edge != null)
                {
                    Component componentEx = (Component)ptB.edge.component;
                    bool[] cullFlagsEx = componentEx.ar_EdgeCullInfos0;
                    if (presentTargetIndex == 1)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos1;
                    else if (presentTargetIndex == 2)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos2;
                    else if (presentTargetIndex == 3)
                        cullFlagsEx = componentEx.ar_EdgeCullInfos3;
                    if (cullFlagsEx[ptB.edge.edgeIndexInArray])
                        return false;
                }
                return true;
            }
        }
    }
}
