using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp
    {
        /// <summary>Points of each of the three cage circles; the last repeats the first.</summary>
        const int numBoneJointVerts = 33;

        /// <summary>Brush falloff at a distance from the centre (0) to the rim (1), shaped by the panel's brush style.</summary>
        float GetBrushWeight(float normalizedDistance)
        {
            return SoftSelectionClerk.GetBrushWeight(normalizedDistance, BrushStylePos);
        }

        void IncreaseBrushSize()
        {
            StepBrushSize(1);
        }

        void DecreaseBrushSize()
        {
            StepBrushSize(-1);
        }

        /// <summary>
        /// Moves the brush radius to the next larger (dir 1) or smaller (dir -1) brush cursor
        /// radius; without brush cursors it grows or shrinks by a quarter.
        /// </summary>
        void StepBrushSize(int dir)
        {
            float current = paintRadiusInternal;
            float next = current;
            bool found = false;
            foreach (AnimationDesignGraphicWindow.BrushCursor bc in graphicWindow.brushCursors)
            {
                if (dir > 0 ? bc.radius > current && (!found || bc.radius < next) : bc.radius < current && (!found || bc.radius > next))
                {
                    next = bc.radius;
                    found = true;
                }
            }
            if (graphicWindow.brushCursors.Count == 0)
            {
                next = Math.Max(1f, dir > 0 ? current * 1.25f : current * 0.8f);
            }
            paintRadiusInternal = next;
            SetBrushCursor();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Applies the brush at the cursor the panel's number of times, as one undo step.</summary>
        void btnApply_Click(object sender, EventArgs e)
        {
            if (modelDesigner.UIProcessBlocked)
            {
                return;
            }
            int x = graphicWindow.selectedPresentTarget.cursorClerk.xCurrent;
            int y = graphicWindow.selectedPresentTarget.cursorClerk.yCurrent;
            bool anyChange = false;
            for (int i = 0; i < Math.Max(1, ActionIteration); i++)
            {
                if (PaintVertex(x, y, 5.0f, true, Vector3.Zero))
                {
                    anyChange = true;
                }
            }
            if (anyChange)
            {
                CreatePaintKey();
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>The direction a vertex moves when inflated: its average normal in world space, reversed when flipped.</summary>
        Vector3 ComputeVertexExplodeDirection(Vertex vertex, bool flipped, out bool ignoreSnap)
        {
            ignoreSnap = false;
            Vector3 normal = BaseVertex.GetAverageNormal(vertex, false);
            Vector3 dir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, vertex.component.frame.CombinedTransformationMatrix));
            return flipped ? -dir : dir;
        }

        Vector3 ComputeVertexExplodeDirection(Vertex vertex, bool flipped)
        {
            bool ignoreSnap;
            return ComputeVertexExplodeDirection(vertex, flipped, out ignoreSnap);
        }

        /// <summary>
        /// The painted vertices (with their new world positions) plus their mirror partners at the
        /// mirrored positions, and the base mesh vertices they stand for.
        /// </summary>
        void GetEffectiveSymmetryVertexUpdateInfo(Component component, ArrayList verts, ArrayList vertPositions,
            out ArrayList vertsSymmetric, out ArrayList vertPositionsSymmetric, out ArrayList vertsBase)
        {
            vertsSymmetric = new ArrayList(verts);
            vertPositionsSymmetric = new ArrayList(vertPositions);
            vertsBase = new ArrayList();
            Matrix mat = component.frame.CombinedTransformationMatrix;
            Matrix matInv = Matrix.Invert(mat);
            for (int i = 0; i < verts.Count; i++)
            {
                Vertex v = (Vertex)verts[i];
                Vertex sym = (Vertex)BaseVertex.GetSymmetricalVertex(v);
                if (sym == null || sym == v || vertsSymmetric.Contains(sym))
                {
                    continue;
                }
                Vector3 local = Vector3.TransformCoordinate((Vector3)vertPositions[i], matInv);
                if (component.symmetryAxis == 0)
                {
                    local.X = -local.X;
                }
                else if (component.symmetryAxis == 1)
                {
                    local.Y = -local.Y;
                }
                else
                {
                    local.Z = -local.Z;
                }
                vertsSymmetric.Add(sym);
                vertPositionsSymmetric.Add(Vector3.TransformCoordinate(local, mat));
            }
            foreach (Vertex v in vertsSymmetric)
            {
                Vertex b = component.subdivisionParentComponent != null ? Vertex.GetTopSubParentVertex(v) : v;
                if (b != null && !vertsBase.Contains(b))
                {
                    vertsBase.Add(b);
                }
            }
        }

        /// <summary>World units a drag of cursorMove pixels stands for at the depth of the selection centre.</summary>
        float ComputeExtrudeAmountFromMouseMove(float cursorMove)
        {
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            Vector3 dirEye2Aim = target.vEyeLookAtPt - target.vEyePt;
            dirEye2Aim.Normalize();
            Vector3 eyeToPt = selectionCenter - target.vEyePt;
            if (!target.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter))
            {
                eyeToPt = target.vEyeLookAtPt - target.vEyePt;
            }
            float z = Math.Abs(Vector3.Dot(dirEye2Aim, eyeToPt)) * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
            if (modelDesigner.characterCurrent != null)
            {
                z = Math.Min(1000 * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, z);
            }
            float dist = 2 * z * cursorMove / target.backBufferHeight;
            if (target.orthographicView)
            {
                dist = 2.0f / target.matProjOriginal.M22 * cursorMove / target.backBufferHeight;
            }
            return dist / target.Get2DZoomScale();
        }

        /// <summary>Finds the vertex, edge or polygon under the screen point (the highlighted one first).</summary>
        void FindUnderCursorItem(int x, int y)
        {
            underCursorVertex = modelDesigner.streamLineEngine.HighlightedVertex;
            underCursorEdge = modelDesigner.streamLineEngine.HighlightedEdge;
            underCursorPoly = modelDesigner.streamLineEngine.HighlightedPoly;
            if (underCursorVertex == null && underCursorEdge == null && underCursorPoly == null)
            {
                object obj;
                modelDesigner.streamLineEngine.DetectItem(x, y, -1, out obj);
                underCursorVertex = obj as Vertex;
                underCursorEdge = obj as Edge;
                underCursorPoly = obj as Polygon;
            }
        }

        /// <summary>The button that paints the vertex selection: the middle one, the left one with Edit > Preference's switch.</summary>
        MouseButtons PaintSelectButton
        {
            get { return ModelDesigner.SwitchPaintSelectFromMMBToLMB ? MouseButtons.Left : MouseButtons.Middle; }
        }

        /// <summary>Vertices of the editable meshes whose screen points lie inside the brush circle around (x, y).</summary>
        ArrayList GetUnderBrushVertices(int x, int y)
        {
            ArrayList verts = new ArrayList();
            Vector2 center = new Vector2(x, y);
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component component in ch.components)
                {
                    if (component.Disabled)
                    {
                        continue;
                    }
                    foreach (BaseVertex v in component.ar_Vertexs)
                    {
                        if (v == null || BaseVertex.IsHidden(v))
                        {
                            continue;
                        }
                        Vector2 scr = target.cursorClerk.GetScreenPtFromWorldSpacePt(BaseVertex.ComputeWorldPosition(v));
                        if ((scr - center).Length() <= paintRadius)
                        {
                            verts.Add(v);
                        }
                    }
                }
            }
            return verts;
        }

        /// <summary>
        /// Makes the undo key of a finished paint stroke: the stroke's start positions are put back
        /// while the key takes its snapshot, then the painted positions are restored.
        /// </summary>
        void CreatePaintKey()
        {
            if (componentVertexPositionRecords == null || componentVertexPositionRecords.Count == 0)
            {
                return;
            }
            ArrayList targets = new ArrayList();
            ArrayList painted = new ArrayList();
            ArrayList components = new ArrayList();
            foreach (ComponentVertexPositionRecord r in componentVertexPositionRecords)
            {
                for (int i = 0; i < r.vertices.Count; i++)
                {
                    Vertex v = (Vertex)r.vertices[i];
                    Vertex t = ((Component)v.component).subdivisionParentComponent != null ? Vertex.GetTopSubParentVertex(v) : v;
                    if (t == null || targets.Contains(t))
                    {
                        continue;
                    }
                    targets.Add(t);
                    painted.Add(t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX);
                    t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX = (Vector3)r.vertexPositions[i];
                    if (!components.Contains(t.component))
                    {
                        components.Add(t.component);
                    }
                }
            }
            if (targets.Count == 0)
            {
                return;
            }
            modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Paint", components, null, targets, true);
            for (int i = 0; i < targets.Count; i++)
            {
                Vertex t = (Vertex)targets[i];
                t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX = (Vector3)painted[i];
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            creatingPaintKey = false;
        }

        /// <summary>
        /// Wheel while another tool waits to hand a point to this one: the wheel sizes the brush,
        /// as it will be used when the tweak starts.
        /// </summary>
        public void OnMouseWheel(object sender, MouseEventArgs e, bool beforeTweakStarted)
        {
            if (!beforeTweakStarted)
            {
                OnMouseWheel(sender, e);
                return;
            }
            if (e.Delta > 0)
            {
                IncreaseBrushSize();
            }
            else if (e.Delta < 0)
            {
                DecreaseBrushSize();
            }
        }

        /// <summary>
        /// Draws the three circles of the tweak cage with the given world radius around center (or
        /// around the centre of the tweaked selection).
        /// </summary>
        public void RenderCage(Vector3 center, float radius, bool renderInOperationCenter, bool clearZBufferFirst)
        {
            Device device = graphicWindow.device;
            if (clearZBufferFirst)
            {
                modelDesigner.graphicWindow.ClearZBuffer();
            }
            Vector3 pos = renderInOperationCenter ? selectionCenter : center;
            bool oldLighting = device.GetRenderState(RenderState.Lighting) != 0;
            device.SetRenderState(RenderState.Lighting, false);
            device.SetTexture(0, null);
            device.VertexFormat = CustomVertex.PositionColored.Format;
            device.SetTransform(TransformState.World, Matrix.Scaling(radius, radius, radius) * Matrix.Translation(pos));
            device.DrawUserPrimitives(PrimitiveType.LineStrip, numBoneJointVerts - 1, boneJointVertsX);
            device.DrawUserPrimitives(PrimitiveType.LineStrip, numBoneJointVerts - 1, boneJointVertsY);
            device.DrawUserPrimitives(PrimitiveType.LineStrip, numBoneJointVerts - 1, boneJointVertsZ);
            device.SetTransform(TransformState.World, Matrix.Identity);
            device.SetRenderState(RenderState.Lighting, oldLighting);
        }

        /// <summary>Draws the cage of the brush's reach at interceptPoint, for a tool that hands the click to this one.</summary>
        public void RenderEffectCagePublic(bool clearZBufferFirst)
        {
            float size = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, interceptPoint, new Vector2(paintRadius, paintRadius));
            RenderCage(interceptPoint, size, false, clearZBufferFirst);
        }

        /// <summary>
        /// A left drag of a brush stroke paints at each cursor position it reaches; the paint waits
        /// for Update, which a channelled brush call runs at once. A drag of a started tweak
        /// transforms the tweaked selection each step (TransformManager.TweakSelections), its
        /// positions recorded in the undo key the release confirms.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A paint select drag selects the vertices under the brush (with Shift held, deselects them).
            if (inVertexSelectionMode && e.Button == PaintSelectButton)
            {
                dragging = true;
                foreach (Vertex v in GetUnderBrushVertices(e.X, e.Y))
                {
                    if (modelDesigner.mainForm.Key_Shift_Down ? v.weight == 1f : v.weight < 1f)
                    {
                        Vertex.SetVertexWeight(v, modelDesigner.mainForm.Key_Shift_Down ? 0f : 1f);
                        vertexSelectionChanged = true;
                    }
                }
                graphicWindow.UpdateAllViews();
                return;
            }
            if (tweaking && tweakingTransformSet && e.Button == MouseButtons.Left)
            {
                if (!modelDesigner.undoRedoManager.HasTemperaryRecord)
                {
                    modelDesigner.transformManager.CreateSelectionPositionKey();
                }
                dragging = true;
                AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget.cursorClerk;
                // The cursor's step at the manipulator's depth, so that in perspective the selection stays under the cursor.
                Vector3 at = Vector3.TransformCoordinate(Vector3.Zero, modelDesigner.transformManager.MatTransform);
                Vector3 moved = clerk.GetDepthPointFromScreenPoint(e.X, e.Y, at) - clerk.GetDepthPointFromScreenPoint(LMBPrevPt.X, LMBPrevPt.Y, at);
                modelDesigner.transformManager.TweakSelections(TransformStyle, externalCallNormalMove, externalCallConstraintItemMove, moved, e.X - LMBPrevPt.X,
                    ComputeExtrudeAmountFromMouseMove(LMBPrevPt.Y - e.Y));
                LMBPrevPt = new System.Drawing.Point(e.X, e.Y);
                return;
            }
            if (!painting || e.Button != MouseButtons.Left)
            {
                return;
            }
            dragging = true;
            paintWaiting = true;
            paintPt = new System.Drawing.Point(e.X, e.Y);
            if (isInChanneledOperationMode && externalCallBrushStyle)
            {
                this.Update();
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Runs the waiting paint at paintPt. A paint at a point (a click) is a whole stroke: it
        /// gets its undo key and the stroke's start records are released.
        /// </summary>
        public override void Update()
        {
            if (!paintWaiting)
            {
                return;
            }
            paintWaiting = false;
            // The move mode sets the vertices off by the cursor's world move since the press.
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget.cursorClerk;
            Vector3 cursorMove = clerk.GetCursorPtInWorldSpace(paintPt.X, paintPt.Y) - clerk.GetCursorPtInWorldSpace(LMBDownPt.X, LMBDownPt.Y);
            if (PaintVertex(paintPt.X, paintPt.Y, 5.0f, false, cursorMove))
            {
                changed = true;
            }
            if (isPaintAtPoint)
            {
                isPaintAtPoint = false;
                if (changed)
                {
                    changed = false;
                    CreatePaintKey();
                }
                componentVertexPositionRecords = null;
                polyCapturedOnStart = null;
                polyCapturedOnStartSet = false;
            }
        }

        /// <summary>
        /// A left press: the tweak mode picks the item under the cursor and starts the tweak of
        /// the selection; the brush modes start a stroke, with one position record per enabled
        /// component of the editable meshes, in the order PaintVertex reads them.
        /// </summary>
        void OnMouseDownCore(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            mouseLeftBtnDownPos = new System.Drawing.Point(e.X, e.Y);
            LMBDownPt = mouseLeftBtnDownPos;
            LMBPrevPt = mouseLeftBtnDownPos;
            LMBIncreamentToPrev = System.Drawing.Point.Empty;
            LMBIncreamentToDown = System.Drawing.Point.Empty;
            changed = false;
            brushChangedByDragging = false;
            if (mode == Mode.tweak || (isInChanneledOperationMode && !externalCallBrushStyle))
            {
                // A tweak of the existing selection keeps it after the release.
                hasSelectionBeforeTweaking = isInChanneledOperationMode && externalCallUseExistingSelection && HasVertexSelection();
                FindUnderCursorItem(e.X, e.Y);
                InitializeTweakInfo();
                return;
            }
            painting = true;
            componentVertexPositionRecords = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c.Disabled)
                    {
                        continue;
                    }
                    componentVertexPositionRecords.Add(new ComponentVertexPositionRecord());
                    // generalFlag1 marks the vertices already recorded in this stroke.
                    foreach (BaseVertex v in c.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            v.generalFlag1 = false;
                        }
                    }
                }
            }
            polyCapturedOnStart = null;
            polyCapturedOnStartSet = false;
        }
    }
}
