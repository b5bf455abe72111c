/*
 * Implements a brush tool that paints skin blending weights onto mesh vertices for the selected
 * blending frame, with a Ctrl-held mode that selects or deselects vertices under the brush
 * instead. The four subclasses differ only in brush radius, cursor and checkbox image index. A
 * left-button press allocates the undo lists and clears each vertex's generalFlag, moves or a
 * click then paint or select, and release closes the stroke with an undo key. With
 * usingUpdatePainting set, mouse handlers only queue a screen point, and Update applies it while
 * the first render target is drawn. The undo key records each touched vertex's frame indices and
 * weights once per stroke.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{

    /// <summary>
    /// Smallest brush: radius 8 with the matching cursor, and image index 0 for both checkbox
    /// states; the other three subclasses follow the same pattern.
    /// </summary>
    public class SkinPaint1Op : SkinPaintOp
    {
        public SkinPaint1Op(ModelDesigner modelDesigner) :
            base(modelDesigner, modelDesigner.mainForm.skinModControl.cbxPaint1)
        {
            controlCbxUnCheckedImgIndex = 0;
            controlCbxCheckedImgIndex = 0;
            cursor = graphicWindow.circleCorsor_R8;
            paintRadius = 8;
        }
    }

    /// <summary>
    /// Radius 16 brush using image index 2 for both checkbox states.
    /// </summary>
    public class SkinPaint2Op : SkinPaintOp
    {
        public SkinPaint2Op(ModelDesigner modelDesigner) :
            base(modelDesigner, modelDesigner.mainForm.skinModControl.cbxPaint2)
        {
            controlCbxUnCheckedImgIndex = 2;
            controlCbxCheckedImgIndex = 2;
            cursor = graphicWindow.circleCorsor_R16;
            paintRadius = 16;
        }
    }

    /// <summary>
    /// Radius 32 brush using image index 4 for both checkbox states.
    /// </summary>
    public class SkinPaint3Op : SkinPaintOp
    {
        public SkinPaint3Op(ModelDesigner modelDesigner) :
            base(modelDesigner, modelDesigner.mainForm.skinModControl.cbxPaint3)
        {
            controlCbxUnCheckedImgIndex = 4;
            controlCbxCheckedImgIndex = 4;
            cursor = graphicWindow.circleCorsor_R32;
            paintRadius = 32;
        }
    }

    /// <summary>
    /// Largest brush: radius 48, image index 6 for both checkbox states.
    /// </summary>
    public class SkinPaint4Op : SkinPaintOp
    {
        public SkinPaint4Op(ModelDesigner modelDesigner) :
            base(modelDesigner, modelDesigner.mainForm.skinModControl.cbxPaint4)
        {
            controlCbxUnCheckedImgIndex = 6;
            controlCbxCheckedImgIndex = 6;
            cursor = graphicWindow.circleCorsor_R48;
            paintRadius = 48;
        }
    }
    //
    // OpSkinPaint
    //
    public class SkinPaintOp : BaseModelingOperation
    {
        #region Fields and Properties
        /// <summary>
        /// Set when a paint call reports that it touched vertices; cleared when the paint undo key
        /// is created, so a stroke that hit nothing records no key.
        /// </summary>
        bool changed;
        /// <summary>
        /// Set by any left-button move; OnMouseUp reads it to tell a drag from a plain click.
        /// </summary>
        bool dragging;
        int mouseXSave;
        int mouseYSave;

        /// <summary>
        /// Parallel lists filled one entry per vertex: the vertex, its blendingFrameIndices and its
        /// blendingWeights, added before PaintVertex runs on that call. They are null outside a
        /// stroke and are created in OnMouseDown.
        /// </summary>
        ArrayList vertices;
        ArrayList arFrameIndices;
        ArrayList arWeights;

        /// <summary>
        /// A queued paint request at paintPt that Update consumes; while it is set, further mouse
        /// moves do not queue a new point.
        /// </summary>
        bool paintWaiting;
        /// <summary>
        /// Marks a click rather than a drag, which makes Update use a stroke weight of 5 instead of
        /// 1.
        /// </summary>
        bool isPaintAtPoint;
        /// <summary>
        /// Set only by a click so that Update creates the undo key right after painting; a drag
        /// creates its key in OnMouseUp instead.
        /// </summary>
        bool creatingPaintKey;
        Point paintPt;
        bool forWeightAdjusting;

        bool paintThrough
        {
            get
            {
                return modelDesigner.mainForm.skinModControl.skinPaintCtrl.cbxPainthrough.Checked;
            }
        }

        float weight
        {
            get
            {
                return (float)(float)modelDesigner.mainForm.skinModControl.skinPaintCtrl.nudVertexPaintIncreament.Value;
            }
        }
        /// <summary>
        /// Brush radius passed to FindPaintPoint and PaintVertex along with the mouse position; the
        /// subclass constructors overwrite this default.
        /// </summary>
        protected int paintRadius = 24;
        bool usingUpdatePainting = true; // if false, use one time painting type
        bool vertexSelectionChanged = false;
        /// <summary>
        /// Set on a Ctrl+left press and cleared on every left release and on Exit; while set, left
        /// moves and clicks change vertex selection instead of painting.
        /// </summary>
        bool inVertexSelectionMode = false;

        #endregion

        /// <summary>
        /// Binds the tool to the skin paint settings panel and its help topic, and sets
        /// itemSelectionOpLocked.
        /// </summary>
        public SkinPaintOp(ModelDesigner modelDesigner, System.Windows.Forms.CheckBox cbxControl)
            : base(modelDesigner, cbxControl, modelDesigner.mainForm.skinModControl.skinPaintCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Skinning Section\\Paint Skin Weight.htm";
            this.gbxSettings = this.modelDesigner.mainForm.skinModControl.skinPaintCtrl.gbxMain;
            this.itemSelectionOpLocked = true;
        }
        /// <summary>
        /// Clears any queued paint or key request so that Update does not act on a request left
        /// over from an earlier use of the tool.
        /// </summary>
        public override void Begin()
        {
            paintWaiting = false;
            creatingPaintKey = false;
            isPaintAtPoint = false;
            base.Begin();
        }
        /// <summary>
        /// Drops the stroke lists, restores the cursor and leaves selection mode.
        /// </summary>
        public override void Exit()
        {
            vertices = null;
            arFrameIndices = null;
            arWeights = null;
            graphicWindow.ResetCursor();
            vertexSelectionChanged = false;
            inVertexSelectionMode = false;
            base.Exit();
        }
        /// <summary>
        /// Only runs while the first render target is being drawn, so a queued paint is not
        /// repeated for other render targets. A queued point is painted once, the weight colours
        /// are refreshed if anything changed, and then the request flags are cleared. A click
        /// request also makes the undo key here and drops the stroke lists.
        /// </summary>
        public override void Update()
        {
            if (!modelDesigner.graphicWindow.renderingFirstRenderTarget)
            {
                return;
            }
            if (paintWaiting)
            {
                if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
                {
                    // For a click, isPaintAtPoint gives a stroke weight of 5, while a drag step
                    // uses 1.
                    if (PaintAndShowContainedVertsWeight(paintPt.X, paintPt.Y, forWeightAdjusting, isPaintAtPoint ? 5f : 1f))
                    {
                        changed = true;
                        modelDesigner.skinManager.SkinningComponent.SetVertexSkinWeightColor(modelDesigner.skinManager.SkinningFrame);
                    }
                }
                // Clearing this lets the next mouse move queue a new point; moves that arrived
                // while this one was pending were not queued.
                paintWaiting = false;
                isPaintAtPoint = false;
                forWeightAdjusting = false;
            }
            if (creatingPaintKey)
            {
                if (changed)
                {
                    changed = false;
                    CreatePaintKey();
                }
                creatingPaintKey = false;
                vertices = null;
                arFrameIndices = null;
                arWeights = null;
            }
        }

        /// <summary>
        /// Marks the skin as modified and refreshes the character, then records an undo key only
        /// when the stroke gathered at least one vertex.
        /// </summary>
        private void CreatePaintKey()
        {
            modelDesigner.skinManager.SetSkinModifiedFlag();
            modelDesigner.UpdateCharacter(modelDesigner.characterCurrent);
            if (vertices != null && vertices.Count > 0)
            {
                modelDesigner.undoRedoManager.CreateSkinWeightKey("Paint skin weight", modelDesigner.skinManager.SkinningComponent,
                    vertices, arFrameIndices, arWeights);
            }
        }
        /// <summary>
        /// Returns the vertices within paintRadius of the mouse for selection mode. It always
        /// passes paint-through as true regardless of the checkbox and does not check validHit. It
        /// returns null when there is no skinning component.
        /// </summary>
        private ArrayList GetUnderBrushVertices(int mouseX, int mouseY)
        {
            if (modelDesigner.skinManager.SkinningComponent != null)
            {
                bool PaintThrough = true;


                Vector3 paintPoint;
                bool validHit;
                ArrayList vertsUnderCircle;
                modelDesigner.skinManager.SkinningComponent.FindPaintPoint(new Vector2(mouseX, mouseY), paintRadius, PaintThrough, out paintPoint, out validHit,
                    out vertsUnderCircle);


                return vertsUnderCircle;

            }
            return null;
        }
        /// <summary>
        /// Paints the selected blending frame at a screen point and returns true only when there is
        /// a skinning component and frame, a frame is selected (index above -1), the hit is valid
        /// and at least one vertex lies under the brush. It adds to the stroke lists, so it must
        /// run after OnMouseDown has created them.
        /// </summary>
        private bool PaintAndShowContainedVertsWeight(int mouseX, int mouseY, bool adjustingWeight, float strokeWeight)
        {
            if (modelDesigner.skinManager.SkinningComponent != null && modelDesigner.skinManager.SkinningFrame != null)
            {
                int selectedFrameBlendingIndex = modelDesigner.skinManager.SelectedFrameBlendingIndex;
                modelDesigner.skinManager.SkinningComponent.GetFrames();

                if (selectedFrameBlendingIndex > -1)
                {
                    bool PaintThrough = modelDesigner.mainForm.skinModControl.skinPaintCtrl.cbxPainthrough.Checked;


                    Vector3 paintPoint;
                    bool validHit;
                    ArrayList vertsUnderCircle;
                    modelDesigner.skinManager.SkinningComponent.FindPaintPoint(new Vector2(mouseX, mouseY), paintRadius, PaintThrough, out paintPoint, out validHit,
                        out vertsUnderCircle);

                    if (validHit)
                    {
                        if (vertsUnderCircle != null && vertsUnderCircle.Count > 0)
                        {
                            // generalFlag was cleared for all vertices on mouse down, so each
                            // vertex is added to the undo lists only the first time the brush
                            // reaches it in a stroke.
                            foreach (Vertex vertex in vertsUnderCircle)
                            {
                                if (!vertex.generalFlag)
                                {
                                    vertex.generalFlag = true;

                                    vertices.Add(vertex);
                                    arFrameIndices.Add(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices);
                                    arWeights.Add(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights);
                                }
                            }

                            // Squaring the increment softens small values. For example, 0.5
                            // becomes 0.25: a drag step applies 0.25, and a click (×5) gives 1.25,
                            // which is capped to 1.
                            float newWeight = (float)(float)modelDesigner.mainForm.skinModControl.skinPaintCtrl.nudVertexPaintIncreament.Value;
                            newWeight *= newWeight;

                            // Shift turns the stroke negative. Math.Min caps only the upper end,
                            // so Shift with a click and 0.5 gives -1.25 unchanged.
                            if (modelDesigner.mainForm.Key_Shift_Down)
                            {
                                newWeight = -newWeight;
                            }

                            float brushStrokeWeight = Math.Min(1f, strokeWeight * newWeight);

                            ArrayList dirtyVertexComponents;

                            modelDesigner.skinManager.SkinningComponent.PaintVertex(vertsUnderCircle, paintPoint,
                                new Point(mouseX, mouseY), paintRadius,
                                true, true, Color.Empty, brushStrokeWeight, selectedFrameBlendingIndex,
                                PaintThrough, out dirtyVertexComponents);


                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Closes a left-button gesture. A selection drag confirms or drops the temporary key. A
        /// paint drag records its undo key now. A click without a drag selects or paints once at
        /// the release point. Selection mode always ends here.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (dragging)
                {
                    if (inVertexSelectionMode)
                    {
                        // The temporary selection key was made on mouse down; it is kept only if
                        // some move actually changed a vertex weight.
                        dragging = false;
                        if (modelDesigner.skinManager.SkinningComponent != null)
                        {
                            // finish 
                            if (vertexSelectionChanged)
                            {
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                            }
                        }
                    }
                    else
                    {
                        dragging = false;
                        if (usingUpdatePainting)
                        {
                            // A point queued but not yet painted by Update is discarded, so the
                            // key below covers only what was already applied.
                            paintWaiting = false;
                            if (changed)
                            {
                                changed = false;
                                CreatePaintKey();
                            }
                            vertices = null;
                            arFrameIndices = null;
                            arWeights = null;
                            modelDesigner.graphicWindow.UpdateAllViews();
                        }
                    }
                }
                else
                {
                    if (inVertexSelectionMode)
                    {
                        if (modelDesigner.skinManager.SkinningComponent != null)
                        {
                            ArrayList vertsUnderCrossHair = GetUnderBrushVertices(e.X, e.Y);
                            // do selection of the vertices wthin the brush
                            if (vertsUnderCrossHair != null && vertsUnderCrossHair.Count > 0)
                            {
                                // A click without a drag uses the same selection rules as the
                                // drag. If no vertex lies under the brush, the temporary key is
                                // dropped.
                                vertexSelectionChanged = false;

                                if (modelDesigner.mainForm.Key_Shift_Down)
                                {
                                    // turn off selection
                                    foreach (Vertex vertex in vertsUnderCrossHair)
                                    {
                                        if (vertex.weight == 1)
                                        {
                                            Vertex.SetVertexWeight(vertex, 0);
                                            vertexSelectionChanged = true;
                                        }
                                    }

                                }
                                else
                                {
                                    // turn on selection
                                    foreach (Vertex vertex in vertsUnderCrossHair)
                                    {
                                        if (vertex.weight < 1)
                                        {
                                            Vertex.SetVertexWeight(vertex, 1);
                                            vertexSelectionChanged = true;
                                        }
                                    }

                                }
                                if (vertexSelectionChanged)
                                {
                                    modelDesigner.characterCurrent.selectionChanged = true;
                                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                }
                                else
                                {
                                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                                }
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                            }
                        }
                    }
                    else
                    {
                        // Only queues the click when nothing is pending, and asks Update to also
                        // create the key. The stroke lists are kept alive until Update uses them.
                        if (usingUpdatePainting)
                        {
                            if (!paintWaiting)
                            {
                                creatingPaintKey = true;
                                paintWaiting = true;
                                isPaintAtPoint = true;
                                paintPt = new Point(e.X, e.Y);
                                forWeightAdjusting = true;
                                modelDesigner.graphicWindow.UpdateAllViews();
                            }
                        }
                        else
                        {
                            // Immediate path: a click paints at once with stroke weight 5.
                            changed = PaintAndShowContainedVertsWeight(e.X, e.Y, true, 5);
                            if (changed)
                            {
                                modelDesigner.skinManager.SkinningComponent.SetVertexSkinWeightColor(modelDesigner.skinManager.SkinningFrame);
                            }
                        }
                    }
                }

                // Immediate path only: the key is made here, since no Update step follows.
                if (!usingUpdatePainting)
                {
                    if (changed)
                    {
                        changed = false;
                        CreatePaintKey();
                    }
                    vertices = null;
                    arFrameIndices = null;
                    arWeights = null;
                }

                vertexSelectionChanged = false;
                inVertexSelectionMode = false;
            }
            base.OnMouseUp(sender, e);
        }
        /// <summary>
        /// Ctrl+left starts selection mode and, when a skinning component exists, a temporary
        /// selection undo key that mouse up confirms or drops. Otherwise every vertex's generalFlag
        /// is cleared so the stroke records each vertex once. The undo lists are created in both
        /// cases.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (modelDesigner.mainForm.Key_Ctrl_Down)
                {
                    if (modelDesigner.skinManager.SkinningComponent != null)
                    {
                        modelDesigner.undoRedoManager.CreateTemperaryVertexSelectionKey();
                    }
                    inVertexSelectionMode = true;
                }
                else
                {
                    if (modelDesigner.skinManager.SkinningComponent != null)
                    {
                        foreach (Vertex vertex in modelDesigner.skinManager.SkinningComponent.ar_Vertexs)
                        {
                            ((Vertex)vertex).generalFlag = false;
                        }
                    }
                }
                vertices = new ArrayList();
                arFrameIndices = new ArrayList();
                arWeights = new ArrayList();

                mouseXSave = e.X;
                mouseYSave = e.Y;
            }

            base.OnMouseDown(sender, e);
        }
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // The brush cursor is set on every move except with the right button held.
            if (e.Button != MouseButtons.Right)
            {
                graphicWindow.SetRenderTargetCursor(cursor);
            }
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                // Shift deselects by setting vertices with weight exactly 1 to 0. Without Shift,
                // any weight below 1 is set to 1. For example, a vertex at 0.5 becomes 1 without
                // Shift but is left unchanged with Shift.
                if (inVertexSelectionMode)
                {
                    if (modelDesigner.skinManager.SkinningComponent != null)
                    {
                        ArrayList vertsUnderCrossHair = GetUnderBrushVertices(e.X, e.Y);
                        // do selection of the vertices wthin the brush
                        if (vertsUnderCrossHair != null && vertsUnderCrossHair.Count > 0)
                        {
                            bool somethingChanged = false;

                            if (modelDesigner.mainForm.Key_Shift_Down)
                            {
                                // turn off selection
                                foreach (Vertex vertex in vertsUnderCrossHair)
                                {
                                    if (vertex.weight == 1)
                                    {
                                        Vertex.SetVertexWeight(vertex, 0);
                                        somethingChanged = true;
                                    }
                                }

                            }
                            else
                            {
                                // turn on selection
                                foreach (Vertex vertex in vertsUnderCrossHair)
                                {
                                    if (vertex.weight < 1)
                                    {
                                        Vertex.SetVertexWeight(vertex, 1);
                                        somethingChanged = true;
                                    }
                                }

                            }
                            // vertexSelectionChanged only ever turns true during the drag, so
                            // OnMouseUp confirms the key if any move changed something.
                            if (somethingChanged)
                            {
                                vertexSelectionChanged = true;
                                modelDesigner.characterCurrent.selectionChanged = true;
                            }
                        }
                    }
                }
                else
                {
                    // Deferred path: only the latest point when nothing is pending is queued, and
                    // Update paints it once per first-target render.
                    if (usingUpdatePainting)
                    {
                        if (!paintWaiting)
                        {
                            paintWaiting = true;
                            paintPt = new Point(e.X, e.Y);
                            forWeightAdjusting = true;
                        }
                    }
                    else
                    {
                        // Immediate path: each move paints with stroke weight 1 and refreshes the
                        // colours once anything in the stroke has changed.
                        if (PaintAndShowContainedVertsWeight(e.X, e.Y, true, 1))
                        {
                            changed = true;
                        }
                        if (changed)
                        {
                            modelDesigner.skinManager.SkinningComponent.SetVertexSkinWeightColor(modelDesigner.skinManager.SkinningFrame);
                        }
                    }
                }
                mouseXSave = e.X;
                mouseYSave = e.Y;
            }
            base.OnMouseMove(sender, e);
        }
    }
}
