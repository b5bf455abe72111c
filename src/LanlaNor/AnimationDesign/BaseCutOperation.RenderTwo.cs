/*
 * Draws the on-screen feedback for a cut operation and starts cuts on mouse-down. RenderTwo runs
 * as a per-frame overlay and draws several things: snap markers, the screen-space slice line, a
 * preview line from the starting vertex or edge to the hovered item or cursor, the routed 3D cut
 * polyline with square markers at its points, and a drag-cut line. The routed-line path shares one
 * rule across methods: DrawCutLine appends each segment's endpoints to renderingPoints, and
 * RenderTwo then turns those points into quads and empties the list. ClearInnerInfo resets hover
 * and cut state, including per-polygon and per-edge cut data on every component of the starting
 * character. OnMouseDown decides, per button, between starting a slice cut at a possibly snapped
 * point and handing the click to OnMouseDown_Core.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <summary>
        /// Builds the overlay in a fixed order: snap marker, slice line, depth clear, then
        /// insertion and snap markers, cut previews and the drag line. Any exception in these steps
        /// is caught. base.RenderTwo sits outside the try, so it runs even after a failure.
        /// </summary>
        public override void RenderTwo()
        {
            try
            {
                // The reference snap marker is drawn only while the cursor is inside the control,
                // so it does not linger after the mouse leaves.
                if (this.refSnapPt != null && !graphicWindow.selectedPresentTarget.cursorClerk.mouseOutsideControl)
                {
                    modelDesigner.RenderSnapPoint(this.refSnapPt);
                }
               
                // The slice line is drawn first. The depth buffer is cleared after it, so every
                // marker and line drawn later is not depth-tested against the model already on
                // screen.
                Render_SliceCutLine();
                graphicWindow.ClearZBuffer();
                // While a vertex is being inserted on an edge of a non-subdivided component, this
                // previews where it will land. It uses the fraction underCursorEdgePos, measured
                // from vertex A toward vertex B.
                if (InsertingVertex && underCursorEdge != null && !underCursorEdge.component.Subdivided)
                {
                    BaseVertex vertA = Edge.GetVertA(underCursorEdge);
                    BaseVertex vertB = Edge.GetVertB(underCursorEdge);
                    float t = underCursorEdgePos;
                    Vector3 vertAPos = BaseVertex.ComputeWorldPosition(vertA);
                    Vector3 vertBPos = BaseVertex.ComputeWorldPosition(vertB);
                    // Linear interpolation in world space. With A=(0,0,0), B=(4,0,0) and t=0.25
                    // the point is (1,0,0); t=0 gives A and t=1 gives B.
                    Vector3 subdividedPos = (1.0f - t) * vertAPos + t * (vertBPos);
                    this.modelDesigner.RenderSnapPoint(new LanlaNor.ReferenceVector3(subdividedPos));
                }
                // The regular snap point is shown only on the currently selected present target.
                if (graphicWindow.IsCurrentPresentTargetSelected && this.snapPt != null)
                {
                    modelDesigner.RenderSnapPoint(this.snapPt);
                }
                Invalidate();
                // The list is emptied before RenderCutLineSameComponent refills it further down,
                // so markers from an earlier frame are never redrawn.
                this.renderingPoints.Clear();
                // The previews below appear only while the left button is up. While it is held,
                // the drag-cut block near the end of the method draws instead.
                if (!graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
                {
                    // With a subdivision component, the preview is a flat screen-space line from
                    // the start item to the hovered item or cursor. Without one, the routed 3D cut
                    // line is drawn.
                    if (subdivisionComponent != null)
                    {

                        if (graphicWindow.IsCurrentPresentTargetSelected)
                        {
                            Vector2[] pts = null;
                            // i is the selected present target's index. It picks which of four
                            // cached screen-coordinate array sets (suffix 0 to 3) to read. Any
                            // index other than 1, 2 or 3 falls back to the 0 set.
                            int i = graphicWindow.SelectedPresentTargetIndex;
                            if (initialVertex != null)
                            {
                                Component comp = initialVertex.component;
                                // pts[0] holds the start of the preview line and pts[1] holds its
                                // end.
                                pts = new Vector2[2];
                                float[] xPtInfo = comp.ar_VertexScrPresentInfosScrX0;
                                if (i == 1)
                                    xPtInfo = comp.ar_VertexScrPresentInfosScrX1;
                                else if (i == 2)
                                    xPtInfo = comp.ar_VertexScrPresentInfosScrX2;
                                else if (i == 3)
                                    xPtInfo = comp.ar_VertexScrPresentInfosScrX3;
                                float[] yPtInfo = comp.ar_VertexScrPresentInfosScrY0;
                                if (i == 1)
                                    yPtInfo = comp.ar_VertexScrPresentInfosScrY1;
                                else if (i == 2)
                                    yPtInfo = comp.ar_VertexScrPresentInfosScrY2;
                                else if (i == 3)
                                    yPtInfo = comp.ar_VertexScrPresentInfosScrY3;
                                float[] zPtInfo = comp.ar_VertexScrPresentInfosScrZ0;
                                if (i == 1)
                                    zPtInfo = comp.ar_VertexScrPresentInfosScrZ1;
                                else if (i == 2)
                                    zPtInfo = comp.ar_VertexScrPresentInfosScrZ2;
                                else if (i == 3)
                                    zPtInfo = comp.ar_VertexScrPresentInfosScrZ3;
                                // A start vertex's screen position is read straight from the
                                // component's cached per-vertex arrays at vertexIndexInArray, not
                                // projected again. Only X and Y are used.
                                pts[0] = new Vector2(xPtInfo[initialVertex.vertexIndexInArray], yPtInfo[initialVertex.vertexIndexInArray]);
                                // The end point is chosen in priority order: hovered vertex first,
                                // then hovered edge, else the raw cursor position.
                                if (underCursorVertex != null)
                                {
                                    Component compSec = underCursorVertex.component;
                                    float[] xPtInfoSec = compSec.ar_VertexScrPresentInfosScrX0;
                                    if (i == 1)
                                        xPtInfoSec = compSec.ar_VertexScrPresentInfosScrX1;
                                    else if (i == 2)
                                        xPtInfoSec = compSec.ar_VertexScrPresentInfosScrX2;
                                    else if (i == 3)
                                        xPtInfoSec = compSec.ar_VertexScrPresentInfosScrX3;
                                    float[] yPtInfoSec = compSec.ar_VertexScrPresentInfosScrY0;
                                    if (i == 1)
                                        yPtInfoSec = compSec.ar_VertexScrPresentInfosScrY1;
                                    else if (i == 2)
                                        yPtInfoSec = compSec.ar_VertexScrPresentInfosScrY2;
                                    else if (i == 3)
                                        yPtInfoSec = compSec.ar_VertexScrPresentInfosScrY3;
                                    float[] zPtInfoSec = compSec.ar_VertexScrPresentInfosScrZ0;
                                    if (i == 1)
                                        zPtInfoSec = compSec.ar_VertexScrPresentInfosScrZ1;
                                    else if (i == 2)
                                        zPtInfoSec = compSec.ar_VertexScrPresentInfosScrZ2;
                                    else if (i == 3)
                                        zPtInfoSec = compSec.ar_VertexScrPresentInfosScrZ3;
                                    // A hovered vertex is looked up in the same cached arrays as
                                    // the start vertex, using its own component and index.
                                    pts[1] = new Vector2(xPtInfoSec[underCursorVertex.vertexIndexInArray], yPtInfoSec[underCursorVertex.vertexIndexInArray]);

                                }
                                else if (underCursorEdge != null)
                                {
                                    Component compSec = underCursorEdge.component;
                                    BaseVertex vertASec = Edge.GetVertA(underCursorEdge);
                                    BaseVertex vertBSec = Edge.GetVertB(underCursorEdge);
                                    // Both edge endpoints come from local geometry. They are
                                    // transformed by the edge component's combined frame matrix
                                    // into world space, interpolated at underCursorEdgePos and
                                    // projected to screen. For example, 0.5 lands on the edge's
                                    // screen-projected midpoint.
                                    Vector3 posA = SlimDX.Vector3.TransformCoordinate(vertASec.component.ar_VertexGeometryInfos[vertASec.vertexIndexInArray].vPos_XXX, underCursorEdge.component.frame.CombinedTransformationMatrix);
                                    Vector3 posB = SlimDX.Vector3.TransformCoordinate(vertBSec.component.ar_VertexGeometryInfos[vertBSec.vertexIndexInArray].vPos_XXX, underCursorEdge.component.frame.CombinedTransformationMatrix);
                                    pts[1] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(posA + this.underCursorEdgePos * (posB - posA));
                                    // When midpoint snapping is on and the hovered edge belongs to
                                    // a subdivided child component, the end moves to the middle of
                                    // the top parent edge. ComputeSubEdgePosition maps parameter
                                    // 0.5 on that parent to a sub-edge e and a fraction t along e.
                                    // If no top parent edge is found, the plain hovered point is
                                    // kept.
                                    if (this.SnapToEdgeMidPoint && underCursorEdge.component.subdivisionParentComponent != null)
                                    {
                                        Edge topEdge = Edge.GetTopSubParentEdge(underCursorEdge);
                                        if (topEdge != null)
                                        {
                                            Edge e; float t;
                                            Edge.ComputeSubEdgePosition(topEdge, 0.5f, out e, out t);
                                            topEdge = e;
                                            Component child = topEdge.component;
                                            Vector3 edgePosLocalA = BaseVertex.ComputeWorldPosition(Edge.GetVertA(topEdge));
                                            Vector3 edgePosLocalB = BaseVertex.ComputeWorldPosition(Edge.GetVertB(topEdge));
                                            // The midpoint is rebuilt from the sub-edge's
                                            // world-space endpoints at fraction t, so it lies on
                                            // the subdivided surface that is shown, not on the
                                            // coarse parent edge.
                                            pts[1] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(edgePosLocalA + t * (edgePosLocalB - edgePosLocalA));
                                            
                                        }
                                    }
                                }
                                else
                                    pts[1] = new Vector2(
                                        graphicWindow.selectedPresentTarget.cursorClerk.XCurrent,
                                        graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                            }
                            else if (initialEdge != null)
                            {
                                // An edge start is handled like a hovered edge: projected at
                                // initialEdgePos along the edge. When initialEdgeMidPt is set on a
                                // subdivided child, it is replaced by the parent edge's midpoint
                                // on the subdivided surface.
                                Component comp = initialEdge.component;
                                pts = new Vector2[2];
                                BaseVertex vertASec = Edge.GetVertA(initialEdge);
                                BaseVertex vertBSec = Edge.GetVertB(initialEdge);
                                Vector3 posA = SlimDX.Vector3.TransformCoordinate(vertASec.component.ar_VertexGeometryInfos[vertASec.vertexIndexInArray].vPos_XXX, initialEdge.component.frame.CombinedTransformationMatrix);
                                Vector3 posB = SlimDX.Vector3.TransformCoordinate(vertBSec.component.ar_VertexGeometryInfos[vertBSec.vertexIndexInArray].vPos_XXX, initialEdge.component.frame.CombinedTransformationMatrix);
                                pts[0] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(posA + this.initialEdgePos * (posB - posA));
                                // This uses initialEdgeMidPt, the flag recorded for the start
                                // edge, not the live SnapToEdgeMidPoint setting that the end point
                                // uses.
                                if (this.initialEdgeMidPt && initialEdge.component.subdivisionParentComponent != null)
                                {
                                    Edge topEdge = Edge.GetTopSubParentEdge(initialEdge);
                                    if (topEdge != null)
                                    {
                                        Edge e; float t;
                                        Edge.ComputeSubEdgePosition(topEdge, 0.5f, out e, out t);
                                        topEdge = e;
                                        Component child = topEdge.component;
                                        Vector3 edgePosLocalA = BaseVertex.ComputeWorldPosition(Edge.GetVertA(topEdge));
                                        Vector3 edgePosLocalB = BaseVertex.ComputeWorldPosition(Edge.GetVertB(topEdge));
                                        pts[0] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(edgePosLocalA + t * (edgePosLocalB - edgePosLocalA));
                                    }
                                }
                                // The end point is resolved in the same order as in the
                                // vertex-start branch: hovered vertex, hovered edge, then cursor.
                                if (underCursorVertex != null)
                                {

                                    Component compSec = underCursorVertex.component;
                                    float[] xPtInfo = compSec.ar_VertexScrPresentInfosScrX0;
                                    if (i == 1)
                                        xPtInfo = compSec.ar_VertexScrPresentInfosScrX1;
                                    else if (i == 2)
                                        xPtInfo = compSec.ar_VertexScrPresentInfosScrX2;
                                    else if (i == 3)
                                        xPtInfo = compSec.ar_VertexScrPresentInfosScrX3;
                                    float[] yPtInfo = compSec.ar_VertexScrPresentInfosScrY0;
                                    if (i == 1)
                                        yPtInfo = compSec.ar_VertexScrPresentInfosScrY1;
                                    else if (i == 2)
                                        yPtInfo = compSec.ar_VertexScrPresentInfosScrY2;
                                    else if (i == 3)
                                        yPtInfo = compSec.ar_VertexScrPresentInfosScrY3;
                                    float[] zPtInfo = compSec.ar_VertexScrPresentInfosScrZ0;
                                    if (i == 1)
                                        zPtInfo = compSec.ar_VertexScrPresentInfosScrZ1;
                                    else if (i == 2)
                                        zPtInfo = compSec.ar_VertexScrPresentInfosScrZ2;
                                    else if (i == 3)
                                        zPtInfo = compSec.ar_VertexScrPresentInfosScrZ3;
                                    pts[1] = new Vector2(xPtInfo[underCursorVertex.vertexIndexInArray], yPtInfo[underCursorVertex.vertexIndexInArray]);
                                }
                                else if (underCursorEdge != null)
                                {
                                    BaseVertex vertASec2 = Edge.GetVertA(underCursorEdge);
                                    BaseVertex vertBSec2 = Edge.GetVertB(underCursorEdge);
                                    Vector3 posA2 = SlimDX.Vector3.TransformCoordinate(vertASec2.component.ar_VertexGeometryInfos[vertASec2.vertexIndexInArray].vPos_XXX, underCursorEdge.component.frame.CombinedTransformationMatrix);
                                    Vector3 posB2 = SlimDX.Vector3.TransformCoordinate(vertBSec2.component.ar_VertexGeometryInfos[vertBSec2.vertexIndexInArray].vPos_XXX, underCursorEdge.component.frame.CombinedTransformationMatrix);
                                    Component compSec = underCursorEdge.component;
                                    // Same world-space interpolation and projection as for the
                                    // start edge, but using the hovered edge and
                                    // underCursorEdgePos.
                                    pts[1] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(posA2 + this.underCursorEdgePos * (posB2 - posA2));
                                    if (this.SnapToEdgeMidPoint && underCursorEdge.component.subdivisionParentComponent != null)
                                    {
                                        Edge topEdge = Edge.GetTopSubParentEdge(underCursorEdge);
                                        if (topEdge != null)
                                        {
                                            Edge e; float t;
                                            Edge.ComputeSubEdgePosition(topEdge, 0.5f, out e, out t);
                                            topEdge = e;
                                            Component child = topEdge.component;
                                            Vector3 edgePosLocalA = BaseVertex.ComputeWorldPosition(Edge.GetVertA(topEdge));
                                            Vector3 edgePosLocalB = BaseVertex.ComputeWorldPosition(Edge.GetVertB(topEdge));
                                            pts[1] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(edgePosLocalA + t * (edgePosLocalB - edgePosLocalA));

                                        }
                                    }
                                }
                                else
                                    pts[1] = new Vector2(
                                        graphicWindow.selectedPresentTarget.cursorClerk.XCurrent,
                                        graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                            }
                            // pts stays null when neither a start vertex nor a start edge is set,
                            // and then nothing is drawn. The line is red when it ends on a hovered
                            // vertex or edge, and black when it just follows the cursor.
                            if (pts != null)
                                Draw(pts, (underCursorVertex == null && underCursorEdge == null) ? Color.Black : Color.Red);

                        }
                    }
                    else
                    {
                        // The component whose frame places the routed cut is taken from the first
                        // start item present: vertex, then edge (through its vertex A), then
                        // polygon.
                        Component comp = null;
                        if (this.initialVertex != null)
                            comp = initialVertex.component;
                        else if (this.initialEdge != null)
                            comp = ((Vertex)Edge.GetVertA(initialEdge)).component;
                        else if (this.initialPoly != null)
                            comp = initialPoly.component;
                        if (comp != null)
                        {
                            // This call fills renderingPoints with two world-space points per
                            // drawn segment. Shared endpoints are therefore added twice and get
                            // two overlapping markers.
                            RenderCutLineSameComponent(comp);
                            if (this.renderingPoints.Count > 0)
                            {
                                // Each point becomes a screen-aligned square extending size pixels
                                // each way. For example, a vertexSize of 8 gives size 4 and a
                                // square 8 pixels across.
                                float size = .5f * AnimationDesignGraphicWindow.vertexSize;

                                // Each square is two triangles with six vertices, so the buffer
                                // needs Count * 6 entries.
                                CustomVertex.TransformedColored[] points = new CustomVertex.TransformedColored[this.renderingPoints.Count * 6];
                                // The projection is done by hand. View times projection gives
                                // normalized coordinates in [-1,1], which are then scaled to the
                                // viewport. For example, on an 800-pixel-wide viewport an X of 0
                                // maps to 400.
                                Matrix matrixAll = this.graphicWindow.matView * this.graphicWindow.matProj;
                                float screenX = this.graphicWindow.device.Viewport.Width / 2.0F;
                                float screenY = this.graphicWindow.device.Viewport.Height / 2.0F;
                                for (int i = 0; i < this.renderingPoints.Count; i++)
                                {
                                    Vector3 ptResult = (Vector3)this.renderingPoints[i];
                                    ptResult = Vector3.TransformCoordinate(ptResult, matrixAll);
                                    ptResult.X = (ptResult.X + 1.0F) * screenX;
                                    // Y is negated because normalized Y points up while screen Y
                                    // grows downward: a normalized Y of 1 maps to row 0. Z is kept
                                    // as the projected depth for the pre-transformed vertex.
                                    ptResult.Y = (-ptResult.Y + 1.0F) * screenY;
                                    Vector2 origin = new Vector2(ptResult.X, ptResult.Y);
                                    float ptZ = ptResult.Z;
                                    // In screen space a is bottom-left, b top-left, c bottom-right
                                    // and d top-right. The two triangles are (a,b,c) and (b,d,c).
                                    Vector2 a = origin + new Vector2(-size, +size);
                                    Vector2 b = origin + new Vector2(-size, -size);
                                    Vector2 c = origin + new Vector2(+size, +size);
                                    Vector2 d = origin + new Vector2(+size, -size);
                                    points[i * +6 + 0] = new CustomVertex.TransformedColored(new Vector4(a.X, a.Y, ptZ, 1.0F), this.vertexColor);
                                    points[i * +6 + 1] = new CustomVertex.TransformedColored(new Vector4(b.X, b.Y, ptZ, 1.0F), this.vertexColor);
                                    points[i * +6 + 2] = new CustomVertex.TransformedColored(new Vector4(c.X, c.Y, ptZ, 1.0F), this.vertexColor);
                                    points[i * +6 + 3] = new CustomVertex.TransformedColored(new Vector4(b.X, b.Y, ptZ, 1.0F), this.vertexColor);
                                    points[i * +6 + 4] = new CustomVertex.TransformedColored(new Vector4(d.X, d.Y, ptZ, 1.0F), this.vertexColor);
                                    points[i * +6 + 5] = new CustomVertex.TransformedColored(new Vector4(c.X, c.Y, ptZ, 1.0F), this.vertexColor);
                                }
                                // Pre-transformed coloured vertices skip the device's own
                                // transforms. Texture stage 0 is unset so the squares draw in
                                // vertexColor only. points.Length / 3 gives two triangles per
                                // point.
                                this.modelDesigner.graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
                                this.modelDesigner.graphicWindow.device.SetTexture(0, null);
                                this.modelDesigner.graphicWindow.device.DrawUserPrimitives(PrimitiveType.TriangleList, points.Length / 3, points);
                            }
                            // The list is emptied again so the points do not carry over into the
                            // next frame.
                            this.renderingPoints.Clear();
                        }
                    }
                }
                
                

                // Drag-cut preview: the left button is held, the drag has passed its threshold,
                // this target is selected and a source item exists. A line runs from that item's
                // point to the cursor.
                if (graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown && dragAmountBigEnoughForDragCut && graphicWindow.IsCurrentPresentTargetSelected && dragCutFromItem != null)
                {
                    ReferenceVector3 startPt = null;

                    // see if the item that the cut is dragged from is sub-divided
                    if (dragCutFromItem is Vertex)
                    {
                        // On a component that has a subdivision, the line starts from the matching
                        // sub-vertex so it meets the smoothed surface that is shown. If no
                        // sub-vertex is returned, no line is drawn.
                        Vertex v = (Vertex)dragCutFromItem;
                        if (v.component.subdivisionComponent != null)
                            v = Vertex.GetSubVertex(v);
                        if(v != null)
                             startPt = new ReferenceVector3(BaseVertex.ComputeWorldPosition(v));                        
                    }
                    else if (dragCutFromItem is Edge)
                    {
                        // An edge source always starts at its midpoint. On a subdivided component
                        // that is the parameter-0.5 point mapped onto the sub-edge; otherwise it
                        // is the average of the two endpoints' world positions.
                        Edge e = (Edge)dragCutFromItem;
                        if (e.component.subdivisionComponent != null)
                        {
                            Edge topEdge = e;
                            Edge sub; float t;
                            Edge.ComputeSubEdgePosition(topEdge, 0.5f, out sub, out t);
                            topEdge = sub;
                            Component child = topEdge.component;
                            Vector3 edgePosLocalA = BaseVertex.ComputeWorldPosition(Edge.GetVertA(topEdge));
                            Vector3 edgePosLocalB = BaseVertex.ComputeWorldPosition(Edge.GetVertB(topEdge));
                            startPt = new ReferenceVector3(edgePosLocalA + t * (edgePosLocalB - edgePosLocalA));
                        }
                        else
                        {
                            startPt = new ReferenceVector3(0.5f*(BaseVertex.ComputeWorldPosition(Edge.GetVertA(e)) + BaseVertex.ComputeWorldPosition(Edge.GetVertB(e))));
                        }
                    }

                    // startPt is still null for a source that is neither a Vertex nor an Edge, or
                    // when the sub-vertex lookup failed. In either case no drag line is drawn.
                    if (startPt != null)
                    {
                        Vector2[] pts = new Vector2[2];
                        pts[0] = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(startPt.v);
                        pts[1] = new Vector2(
                            graphicWindow.selectedPresentTarget.cursorClerk.XCurrent,
                            graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                        Draw(pts, Color.Black);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is shown only when the static debug flag is on. cutPoints is
                // dropped, so RenderCutLineSameComponent skips the primary route on later frames
                // until it is rebuilt.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
                cutPoints = null;
            }
            // This call is outside the try/catch, so base rendering always runs after this
            // overlay.
            base.RenderTwo();
        }
        /// <summary>
        /// Draws the slice line between slicePtA and slicePtB. It runs only when both points exist
        /// and this target is selected. Their X and Y are used directly as screen pixels, matching
        /// the way OnMouseDown stores them.
        /// </summary>
        void Render_SliceCutLine()
        {

            Device device = graphicWindow.device;
            if (slicePtA != null && slicePtB != null && graphicWindow.IsCurrentPresentTargetSelected)
            {
                line.Begin();
                // An alpha of 150 out of 255 gives a red line at about 59% opacity. SourceAlpha
                // and InverseSourceAlpha blending below mixes it with the scene.
                int color = Color.FromArgb(150, Color.Red).ToArgb();
                Vector2[] pts = new Vector2[2];
                pts[0] = new Vector2(slicePtA.v.X, slicePtA.v.Y);
                pts[1] = new Vector2(slicePtB.v.X, slicePtB.v.Y);

                device.SetRenderState(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

                line.Draw(pts, new Color4(color));
                line.End();
                // Blending is switched off once the line has ended, so it does not affect later
                // draws in this pass.
                device.SetRenderState(RenderState.AlphaBlendEnable, false);               
            }
        }
        /// <summary>
        /// Draws the routed cut as world-space segments. It walks two lists: cutPoints first, then
        /// cutPoints_Back. A list is drawn only if it holds at least two points, and consecutive
        /// points are joined. All positions are transformed by the given component's combined frame
        /// matrix.
        /// </summary>
        void RenderCutLineSameComponent(Component component)
        {

            if (component != null)
            {
                for (int i = 0; i < 2; i++)
                {
                    ArrayList cutPointsLocal = i == 0 ? this.cutPoints : cutPoints_Back;
                    if (cutPointsLocal != null && cutPointsLocal.Count > 1)
                    {
                        for (int j = 0; j < cutPointsLocal.Count - 1; j++)
                        {
                            ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)cutPointsLocal[j];
                            ModelDesigner.CutPoint cp2 = (ModelDesigner.CutPoint)cutPointsLocal[j + 1];
                            Vector3 posA = ModelDesigner.CutPoint.GetPosition(cp);
                            Vector3 posB = ModelDesigner.CutPoint.GetPosition(cp2);
                            posA = Vector3.TransformCoordinate(posA, component.frame.CombinedTransformationMatrix);
                            posB = Vector3.TransformCoordinate(posB, component.frame.CombinedTransformationMatrix);
                            // IsCutLineVisible decides, for each segment, whether the solid front
                            // style or the faded back style is used in DrawCutLine.
                            DrawCutLine(posA, posB, IsCutLineVisible(cp, cp2));
                        }
                        // ExtraCutVertexA is joined to one end of the route. When
                        // isInitialPolyPtAtCutRouteStartPt is true it joins the last point,
                        // otherwise the first. ExtraCutVertexC uses the opposite end.
                        if (ExtraCutVertexA != null)
                        {
                            ModelDesigner.CutPoint cp;
                            if (isInitialPolyPtAtCutRouteStartPt)
                                cp = (ModelDesigner.CutPoint)cutPointsLocal[cutPointsLocal.Count - 1];
                            else
                                cp = (ModelDesigner.CutPoint)cutPointsLocal[0];
                            // The connector is drawn only when that end point lies inside a
                            // polygon, meaning it has a poly but no vertex or edge.
                            if(cp.poly != null && cp.vertex == null && cp.edge == null)
                            {
                                Vector3 posA = ExtraCutVertexA.component.ar_VertexGeometryInfos[ExtraCutVertexA.vertexIndexInArray].vPos_XXX;
                                Vector3 posB = ModelDesigner.CutPoint.GetPosition(cp);
                                posA = Vector3.TransformCoordinate(posA, component.frame.CombinedTransformationMatrix);
                                posB = Vector3.TransformCoordinate(posB, component.frame.CombinedTransformationMatrix);
                                bool polyFacingFront = IsCutLineVisible(cp, ExtraCutVertexA);
                                DrawCutLine(posA, posB,polyFacingFront);
                            }
                        }
                        // Mirror of the ExtraCutVertexA case, with the end selection inverted.
                        if (ExtraCutVertexC != null)
                        {
                            ModelDesigner.CutPoint cp;
                            if (!isInitialPolyPtAtCutRouteStartPt)
                                cp = (ModelDesigner.CutPoint)cutPointsLocal[cutPointsLocal.Count - 1];
                            else
                                cp = (ModelDesigner.CutPoint)cutPointsLocal[0];
                            if (cp.poly != null && cp.vertex == null && cp.edge == null)
                            {
                                Vector3 posA = ExtraCutVertexC.component.ar_VertexGeometryInfos[ExtraCutVertexC.vertexIndexInArray].vPos_XXX;
                                Vector3 posB = ModelDesigner.CutPoint.GetPosition(cp);
                                posA = Vector3.TransformCoordinate(posA, component.frame.CombinedTransformationMatrix);
                                posB = Vector3.TransformCoordinate(posB, component.frame.CombinedTransformationMatrix);
                                bool polyFacingFront = IsCutLineVisible(cp, ExtraCutVertexC);
                                DrawCutLine(posA, posB,polyFacingFront);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records both endpoints for the marker squares, then draws the segment twice with
        /// Identity, because the points are already in world space. The first pass is a white solid
        /// line, or a faded stipple line when the polygon faces away. The second pass overlays a
        /// stipple line, or a faded dot line when the polygon faces away.
        /// </summary>
        void DrawCutLine(Vector3 ptA, Vector3 ptB, bool polyFacingFront)
        {
            // The accent colour does not depend on which list the segment came from. Whenever
            // cutPoints_Back has any points, every segment gets the red overlay instead of dark
            // green.
            bool isFrontLine = this.cutPoints_Back != null && cutPoints_Back.Count > 0;
            this.renderingPoints.Add(ptA);
            this.renderingPoints.Add(ptB);
            // The depth buffer is cleared before each segment, so cut lines are never hidden
            // behind model geometry.
            graphicWindow.ClearZBuffer();
            int color = System.Drawing.Color.White.ToArgb();
            SlimDX.Direct3D9.Line line = this.modelDesigner.graphicWindow.line_WD1;
            if (!polyFacingFront)
            {
                line = this.modelDesigner.graphicWindow.line_Stipple_WD1;
                // An alpha of 100 out of 255, about 39%, dims lines that lie on back-facing
                // polygons.
                color = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White).ToArgb();
            }
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, color, graphicWindow, ptA, ptB, Matrix.Identity);
            color = System.Drawing.Color.DarkGreen.ToArgb();
            if (isFrontLine)
                color = System.Drawing.Color.Red.ToArgb();
            line = this.modelDesigner.graphicWindow.line_Stipple_WD1;
            if (!polyFacingFront)
            {
                line = this.modelDesigner.graphicWindow.line_Dot_WD1;
                color = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White).ToArgb();
                
            }
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, color, graphicWindow, ptA, ptB, Matrix.Identity);
        }
        /// <summary>
        /// Resets the cut's hover state, route and per-element cut data. The starting character is
        /// read first, from vertex, edge or polygon in that order, before ClearInitialInfo may run,
        /// so its components can still be cleaned afterwards.
        /// </summary>
        public override void ClearInnerInfo()
        {
            CleartUnderCursorVertexPrev();
            CharacterHolder startCh = null;
            if (initialVertex != null)
                startCh = (CharacterHolder)initialVertex.component.characterHolder;
            else if (this.initialEdge != null)
                startCh = (CharacterHolder)initialEdge.component.characterHolder;
            else if (this.initialPoly != null)
                startCh = (CharacterHolder)initialPoly.component.characterHolder;
            // The start item is cleared only in channeled mode or on a right double-click.
            // Otherwise the start stays set so cutting can continue from it.
            if (isInChanneledOperationMode || graphicWindow.selectedPresentTarget.cursorClerk.mouseRightBtnDoubleClicked)
            {
                this.ClearInitialInfo();
            }
            
            this.underCursorVertex = null;
            this.underCursorVertexSecond = null;
            this.underCursorEdge = null;
            this.underCursorEdgeSecond = null;
            this.underCursorPoly = null;
            this.ExtraCutVertexA = null;
            this.ExtraCutVertexB = null;
            this.ExtraCutVertexC = null;
            this.ExtraCutVertexD = null;
            // Only the primary route is dropped here; cutPoints_Back is left as it is.
            this.cutPoints = null;
            // Every polygon's cut flag and cuts list, and every edge's cutRoute, is reset on all
            // components of the starting character. Null slots in the arrays are skipped. Each
            // entry is indexed through polyIndexInArray or edgeIndexInArray.
            if (startCh != null)
            {
                foreach (Component comp in startCh.components)
                {
                    foreach (Polygon poly in comp.ar_Polys)
                    {
                        if (poly == null)
                            continue;
                        comp.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
                        comp.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                    }
                    foreach (Edge edge in comp.ar_Edges)
                        if (edge != null)
                            comp.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].cutRoute = null;
                }
            }
            // The shared static transformation readout is cleared too.
            AbstractGraphicWindow.strTransformationValueDisplay = null;
        }
        void OnMouseMoveWithShiftDown(MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// When this is not the current operation, or a vertex is being inserted, the click goes
        /// straight to OnMouseDown_Core. Otherwise the click point is worked out first: the
        /// reference snap point projected to screen if one exists, else the raw mouse position.
        /// hasSnapPoint records which was used.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (this.modelDesigner.currentOperation != this || InsertingVertex)
            {
                this.OnMouseDown_Core(sender, e);
                CleartUnderCursorVertexPrev();
                return;
            }
            Vector2 pt = new Vector2(
               e.X, e.Y);
            bool hasSnapPoint = false;
            // This local copy shadows the field for the rest of the method.
            LanlaNor.ReferenceVector3 refSnapPt = this.refSnapPt;
            if (refSnapPt != null)
            {
                pt = this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(refSnapPt.v);
                hasSnapPoint = true;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The polygon cut operation gets a synthetic button-less move at the click
                // position, so that its OperationTargetCaptured reflects this point before it is
                // read just below.
                this.mode = Mode.lmb;
                this.modelDesigner.cutOperation_Polygon.OnMouseMove(sender, new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, 0));
                // A slice cut starts when nothing is captured or highlighted under the click.
                // Otherwise the click is treated as a regular cut click.
                bool sliceCut = !modelDesigner.cutOperation_Polygon.OperationTargetCaptured
                    &&
                    this.modelDesigner.streamLineEngine.HighlightedVertex == null
                    && this.modelDesigner.streamLineEngine.HighlightedEdge == null
                    && this.modelDesigner.streamLineEngine.HighlightedPoly == null;
                // Shift alone, with no start item, forces a slice cut even over geometry. The test
                // is exact equality, so Shift combined with another modifier does not match.
                if (Control.ModifierKeys == Keys.Shift && this.initialVertex == null && this.initialEdge == null && this.initialPoly == null)
                    sliceCut = true;
                if (sliceCut)
                {
                    // Only the first slice point is set here. A left click while already in slice
                    // mode does nothing in this method.
                    if (!inSliceCutMode)
                    {
                        this.slicePtA = new SlicePoint(new SlimDX.Vector2(pt.X, pt.Y), hasSnapPoint);
                        this.inSliceCutMode = true;
                    }
                }
                else
                {
                    this.OnMouseDown_Core(sender, e);
                }
           }
           else if (e.Button == System.Windows.Forms.MouseButtons.Right)
           {
                // Right click: if the polygon operation has captured a target, the click goes to
                // the core handler. Otherwise it starts a slice cut only when nothing is in
                // progress: no slice point, no drag source and no start item.
                if (modelDesigner.cutOperation_Polygon.OperationTargetCaptured)
                {
                    this.OnMouseDown_Core(sender, e);
                }
                else
                {
                    if (slicePtA == null && dragCutFromItem == null
                        && this.initialVertex == null
                          && this.initialEdge == null
                          && this.initialPoly == null)
                    {
                        this.mode = Mode.rmb;
                        if (this.initialVertex == null
                          && this.initialEdge == null
                          && this.initialPoly == null)
                        {
                            this.slicePtA = new SlicePoint(new SlimDX.Vector2(pt.X, pt.Y), hasSnapPoint);
                            this.inSliceCutMode = true;
                        }
                    }
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                // Middle click: the click goes to the core handler when a target is captured.
                // Otherwise only mmb mode is recorded.
                if (modelDesigner.cutOperation_Polygon.OperationTargetCaptured)
                {
                    this.OnMouseDown_Core(sender, e);
                }
                else
                {
                    this.mode = Mode.mmb;
                }
            }
            // The previous under-cursor vertex is cleared at the end of every path through this
            // method, including the early return above.
            CleartUnderCursorVertexPrev();
        }

    }
}
