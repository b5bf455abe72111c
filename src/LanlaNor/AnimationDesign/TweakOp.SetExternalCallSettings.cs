/*
 * Adds tweak and brush behaviour to TweakOp. There are two ways to configure it for external
 * callers. One stores transform-style flags. The other picks a single brush mode, with the first
 * true flag in a fixed priority order winning. The file also holds the lifecycle hooks (Begin,
 * Exit, mode change and the state-clearing methods) and the keyboard handling for brush size,
 * soft-selection rebuild and cursor restore. InitializeTweakInfo starts a stroke: it records
 * vertex positions for undo, replaces the item selection with the picked vertices, builds soft
 * selection, activates the move gizmo and narrows the undo record. mouseTracer, when present,
 * caches the first pick so later calls in the same stroke reuse it.
 */
using LanlaNor;
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp : BaseModelingOperation
    {
        /// <summary>
        /// Forwards to the full overload with extercalCallStandardTweakMoveStyle set to false, so
        /// callers of this form always get that flag cleared.
        /// </summary>
        public void SetExternalCallSettings(
            bool externalCallAutoSelect,
            bool externalCallUseExistingSelection,
            int externalCallTransformStyle,
            bool externalCallFreesRotationStyle,
            bool externalCallConstraintItemMove,
            bool externalCallNormalMove,
            bool externalCallRelax,
            bool externalCallFaceConstraintItemMove,
            bool externalCallPickThrough,
            bool externalCallRayPick,
            bool externalCallPointPick,
            bool externalCallMultiSelection,
            bool externalCallScaleInViewPlane,
            bool externalCallManipulatorSpaceDefault,
            bool externalCallSingleAxisConstraint)
        {
            // Every value passes through in the same order; only the trailing false is added.
            SetExternalCallSettings(externalCallAutoSelect,
                externalCallUseExistingSelection,
                externalCallTransformStyle,
                externalCallFreesRotationStyle,
                externalCallConstraintItemMove,
                externalCallNormalMove,
                externalCallRelax,
                externalCallFaceConstraintItemMove,
                externalCallPickThrough,
                externalCallRayPick,
                externalCallPointPick,
                externalCallMultiSelection,
                externalCallScaleInViewPlane,
                externalCallManipulatorSpaceDefault,
                externalCallSingleAxisConstraint,
                false);
        }

        /// <summary>
        /// Copies each argument into the field of the same name and switches the external call out
        /// of brush style. InitializeTweakInfo reads some of these fields.
        /// externalCallUseExistingSelection selects its channeled path, and
        /// externalCallConstraintItemMove or externalCallFaceConstraintItemMove makes it skip
        /// building soft selection.
        /// </summary>
        public void SetExternalCallSettings(
            bool externalCallAutoSelect,
            bool externalCallUseExistingSelection,
            int externalCallTransformStyle,
            bool externalCallFreesRotationStyle,
            bool externalCallConstraintItemMove,
            bool externalCallNormalMove,
            bool externalCallRelax,
            bool externalCallFaceConstraintItemMove,
            bool externalCallPickThrough,
            bool externalCallRayPick,
            bool externalCallPointPick,
            bool externalCallMultiSelection,
            bool externalCallScaleInViewPlane,
            bool externalCallManipulatorSpaceDefault,
            bool externalCallSingleAxisConstraint,
            bool extercalCallStandardTweakMoveStyle)
        {
            // Brush style and these transform settings are exclusive. This overload clears the
            // flag that SetExternalCallSettings_Brush sets to true.
            externalCallBrushStyle = false;
            this.externalCallAutoSelect = externalCallAutoSelect;
            this.externalCallUseExistingSelection = externalCallUseExistingSelection;
            this.externalCallTransformStyle = externalCallTransformStyle;
            this.externalCallFreesRotationStyle = externalCallFreesRotationStyle;
            this.externalCallConstraintItemMove = externalCallConstraintItemMove;
            this.externalCallNormalMove = externalCallNormalMove;
            this.externalCallRelax = externalCallRelax;
            this.externalCallFaceConstraintItemMove = externalCallFaceConstraintItemMove;
            this.externalCallPickThrough = externalCallPickThrough;
            this.externalCallRayPick = externalCallRayPick;
            this.externalCallPointPick = externalCallPointPick;
            this.externalCallMultiSelection = externalCallMultiSelection;
            this.externalCallScaleInViewPlane = externalCallScaleInViewPlane;
            this.externalCallManipulatorSpaceDefault = externalCallManipulatorSpaceDefault;
            this.externalCallSingleAxisConstraint = externalCallSingleAxisConstraint;
            this.extercalCallStandardTweakMoveStyle = extercalCallStandardTweakMoveStyle;

            // Reset on every call, so respecting polygon normals never carries over from an
            // earlier configuration.
            externalCallNormalMoveRespectPolygonNormal = false;
        }

        /// <summary>
        /// Sets brush style and reduces the flags to one externalCallMode. The test order is not
        /// the parameter order: pull, push, explode, cave, smooth, smoothUV, flatten, pinch,
        /// extend, morph. The first true flag wins, and with none of them true the mode falls back
        /// to move. For example, push=true together with smooth=true gives Mode.push.
        /// </summary>
        public void SetExternalCallSettings_Brush(
            bool externalCallUsingInternalOptions,
            bool pull,
            bool push,
            bool explode,
            bool cave,
            bool smooth,
            bool flatten,
            bool pinch,
            bool extend,
            bool move,
            bool morph,
            bool smoothUV)
        {
            // Marks brush style so the transform flags stored by SetExternalCallSettings no longer
            // apply.
            externalCallBrushStyle = true;

            // Stored unchanged and independent of which mode is chosen below.
            this.externalCallUsingInternalOptions = externalCallUsingInternalOptions;

            if (pull)
            {
                externalCallMode = Mode.pull;   //mouse down
            }
            else if (push)
            {
                externalCallMode = Mode.push;   //mouse down
            }
            else if (explode)
            {
                // The explode flag maps to Mode.inflate.
                externalCallMode = Mode.inflate;  //mouse down
            }
            else if (cave)
            {
                externalCallMode = Mode.cave;    //mouse down
            }
            else if (smooth)
            {
                // The smooth flag maps to Mode.relax. smoothUV is tested right after it, before
                // flatten, although it is the last parameter.
                externalCallMode = Mode.relax;    //mouse down
            }
            else if (smoothUV)
            {
                externalCallMode = Mode.relaxUV;    //mouse down
            }
            else if (flatten)
            {
                externalCallMode = Mode.flatten;    //mouse down
            }
            else if (pinch)
            {
                externalCallMode = Mode.pinch;    //mouse down
            }
            else if (extend)
            {
                externalCallMode = Mode.extend;    //mouse down
            }
            else if (morph)
            {
                externalCallMode = Mode.morph;  //mouse down
            }
            else
            {
                // Reached only when none of the earlier flags is true.
                externalCallMode = Mode.move;    //mouse move, shift+mouse move
            }

            // Cleared on each call, as in the transform overload.
            externalCallNormalMoveRespectPolygonNormal = false;
        }

        /// <summary>
        /// Handles a change of mode. The brush curve is redrawn only when this operation is the
        /// designer's current one. Per-stroke state is then dropped and the selection is flagged as
        /// changed.
        /// </summary>
        public void OnModeChanged()
        {
            if (modelDesigner.currentOperation == this)
            {
                modelDesigner.mainForm.vertexModControl.tweakCtrl.DrawBrushCurve();
            }

            // ClearInnerInfo discards cached picks, position records and both mouse tracers, so a
            // stroke begun in the old mode cannot continue in the new one.
            ClearInnerInfo();

            modelDesigner.changeFlags.selectionChanged = true;

            // With no mode left, the brush cursor gives way to the window's default cursor.
            if (mode == Mode.none)
            {
                graphicWindow.ResetCursor();
            }
        }

        /// <summary>
        /// Starts the operation. It refreshes the weight control, clears the paint flags and
        /// empties the transform manager before base.Begin, then refreshes the tweak control's
        /// buttons and brush curve afterwards.
        /// </summary>
        public override void Begin()
        {
            modelDesigner.mainForm.vertexModControl.tweakCtrl.RefreshWeightControl();

            // The three paint flags are reset so no paint state from an earlier session reaches
            // this one.
            paintWaiting = false;
            creatingPaintKey = false;
            isPaintAtPoint = false;

            //these must be in this order( because RegisterItemMovementOnRedo() might overwrite the data )
            modelDesigner.transformManager.Clear();

            base.Begin();

            // These tweak-control refreshes run only after base.Begin has returned.
            modelDesigner.mainForm.vertexModControl.tweakCtrl.UpdateRadioButtonBackColor();
            modelDesigner.mainForm.vertexModControl.tweakCtrl.DrawBrushCurve();

            // Last step of Begin, after all state has been reset and the controls redrawn.
            PutActivationThreadToSleep();
        }

        /// <summary>
        /// Drops the fetched cursor items, the wheel flag and vertex-selection mode, resets the
        /// cursor and clears the transform manager before base.Exit. Unlike ClearInnerInfo, it
        /// leaves the under-cursor items, the position records and the tracers alone.
        /// </summary>
        public override void Exit()
        {
            fetchedCursorVertex = null;
            fetchedCursorEdge = null;
            fetchedCursorPoly = null;
            softSelectionWheeled = false;
            graphicWindow.ResetCursor();
            modelDesigner.transformManager.Clear();
            vertexSelectionChanged = false;
            inVertexSelectionMode = false;
            base.Exit();
        }

        /// <summary>
        /// The brush cursor is updated for the new view before the base view handling runs.
        /// </summary>
        public override void OnViewChanged()
        {
            SetBrushCursor_OnViewChanged();

            base.OnViewChanged();
        }

        /// <summary>
        /// Always returns false. Nothing is cleared here.
        /// </summary>
        public override bool ClearHoldingData()
        {
            return false;
        }

        /// <summary>
        /// Resets all per-stroke state: position records, the polygon captured at stroke start, the
        /// tweaking and painting flags, both sets of cursor items and both tracers. With
        /// mouseTracer null, InitializeTweakInfo casts fresh rays instead of reusing cached picks.
        /// </summary>
        public override void ClearInnerInfo()
        {
            componentVertexPositionRecords = null;
            polyCapturedOnStart = null;
            // The flag is cleared together with polyCapturedOnStart so the pair stays consistent.
            polyCapturedOnStartSet = false;
            tweaking = false;
            painting = false;
            underCursorVertex = null;
            underCursorEdge = null;
            underCursorPoly = null;

            // Fetched items are cleared along with the under-cursor ones; Exit clears only the
            // fetched set.
            fetchedCursorVertex = null;
            fetchedCursorEdge = null;
            fetchedCursorPoly = null;
            mouseTracer = null;
            mouseTracerBrush = null;

            // Base state is cleared last, after this class's own fields.
            base.ClearInnerInfo();
        }

        /// <summary>
        /// Mirrors Exit's resets for the end of a channeled operation and also clears the
        /// soft-selection adjusting flag. It neither resets the cursor nor calls the base class.
        /// </summary>
        public override void ClearInnerInfoOnChannelOperationExit()
        {
            fetchedCursorVertex = null;
            fetchedCursorEdge = null;
            fetchedCursorPoly = null;
            softSelectionWheeled = false;
            modelDesigner.transformManager.Clear();
            vertexSelectionChanged = false;
            inVertexSelectionMode = false;
            softSelectionAdjustingOnChannelOperation = false;
        }

        /// <summary>
        /// Minus shrinks and plus grows the brush, but only when neither wheel simulator shortcut
        /// is enabled with all its keys down. A key that belongs to a simulated wheel step
        /// therefore does not also resize the brush.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyboardControler.IsMinusKey(e.KeyCode))
            {
                // True when each simulator is either disabled or not fully pressed. For example,
                // an enabled up simulator with all keys pressed makes the condition false and
                // skips the resize.
                if (
                    (!graphicWindow.shortCutWMBUpSimulatorOp.enabled ||
                    !graphicWindow.shortCutWMBUpSimulatorOp.AllKeyPressed())
                    &&
                    (!graphicWindow.shortCutWMBDownSimulatorOp.enabled ||
                    !graphicWindow.shortCutWMBDownSimulatorOp.AllKeyPressed())
                )
                {
                    DecreaseBrushSize();
                }
            }

            else if (KeyboardControler.IsPlusKey(e.KeyCode))
            {
                // The same test as the minus case, written as two nested ifs.
                if (!graphicWindow.shortCutWMBUpSimulatorOp.enabled ||
                    !graphicWindow.shortCutWMBUpSimulatorOp.AllKeyPressed())
                {
                    if (!graphicWindow.shortCutWMBDownSimulatorOp.enabled ||
                        !graphicWindow.shortCutWMBDownSimulatorOp.AllKeyPressed())
                    {
                        IncreaseBrushSize();
                    }
                }
            }

            // While a selection operator is on, with no mouse button down and no channeled
            // operation, the default cursor replaces the brush cursor.
            if (modelDesigner.IsAnySelectionOperatorOn &&
                !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown &&
                !isInChanneledOperationMode)
            {
                modelDesigner.graphicWindow.ResetCursor();
            }

            // Base key handling runs after the brush and cursor handling, for every key.
            base.OnAppFormKeyDown(sender, e);
        }

        /// <summary>
        /// Releasing X applies any pending soft-selection rebuild, and releasing Control forgets
        /// the hovered items. After either, the brush cursor comes back when a mode is set and
        /// nothing else claims the cursor.
        /// </summary>
        public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.X)
            {
                //Get the weight values changed here
                //and then refresh the octree if necessary.
                if ((modelDesigner.characterCurrent != null && softSelectionWheeled)
                    && !modelDesigner.UIProcessBlocked)
                {
                    // Runs only when a character exists, the wheel changed the falloff while X was
                    // held, and UI processing is not blocked.
                    modelDesigner.BuildSoftSelection();
                }

                // Cleared even when the rebuild was skipped, so a blocked rebuild is not retried
                // on a later release.
                softSelectionWheeled = false;
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                // InitializeTweakInfo starts from these fields, so clearing them keeps a later
                // stroke from using items hovered while Control was down.
                underCursorVertex = null;
                underCursorEdge = null;
                underCursorPoly = null;
            }

            // Every condition must hold: a mode set, item selection locked, no cursor control, no
            // selection operator, no mouse button down and no channeled operation.
            if ((mode != Mode.none) &&
                ItemSelectionOpLocked &&
                !UseCursorControl && !modelDesigner.IsAnySelectionOperatorOn && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown &&
                !isInChanneledOperationMode)
            {
                SetBrushCursor();
            }

            base.OnAppFormKeyUp(sender, e);
        }

        public override void ClearKeysStatus()
        {
            base.ClearKeysStatus();
        }

        /// <summary>
        /// Reports whether any enabled component of the selected editable characters has a
        /// selection in the current object mode. A vertex counts when its weight is non-zero; an
        /// edge or polygon counts when its selected flag is set. It returns at the first hit, and
        /// returns false with no current character or in any other object mode.
        /// </summary>
        bool HasVertexSelection()
        {
            if (modelDesigner.characterCurrent != null)
            {
                foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    foreach (Component obj in charHolder.components)
                    {
                        if (!obj.Disabled)
                        {
                            // For a subdivided component, the check runs on its base mesh rather
                            // than on the subdivided one.
                            var objLevel = obj.Subdivided ? (Component)obj.baseMeshComponent : obj;

                            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                            {
                                foreach (Vertex vert in objLevel.ar_Vertexs)
                                {
                                    // Any non-zero weight counts, so 0.2 qualifies as well as 1.
                                    if (vert.weight != 0)
                                        return true;
                                }
                            }
                            else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                            {
                                foreach (Edge edge in objLevel.ar_Edges)
                                {
                                    if (edge.selected)
                                        return true;
                                }
                            }
                            else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                            {
                                foreach (Polygon poly in objLevel.ar_Polys)
                                {
                                    if (poly.selected)
                                        return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Prepares a stroke in one of three ways. It may return at once. In channeled mode with an
        /// existing selection, it builds the transform from that selection. Otherwise, when an item
        /// is hovered or ray pick-through is on, it records positions for undo, replaces the
        /// selection, builds soft selection when falloff is non-zero and activates the gizmo.
        /// Callers can read tweaking and tweakingTransformSet afterwards to see which happened.
        /// </summary>
        void InitializeTweakInfo()
        {
            // Without a tracer, nothing is done when the gizmo is active, no character exists or
            // the character is not a mesh. With a tracer, the call continues in those cases.
            if (mouseTracer == null && (modelDesigner.transformManager.gizmoActivated ||
                                        modelDesigner.characterCurrent == null || modelDesigner.characterCurrent.isMeshObject == false))
            {
                return;
            }

            // An initialized tracer's wheel delta becomes a falloff change. For example, Delta 120
            // at wheel speed 1 gives 0.1 × 1 × 120 × 30 / 120 = 3.
            if (mouseTracer != null && mouseTracer.initialized)
            {
                if (mouseTracer.Delta != 0)
                {
                    modelDesigner.AdjustFallOut(0.1f * AbstractGraphicWindow.MouseWheelSpeed * mouseTracer.Delta * 30.0f / 120, false);
                }
            }

            // An active draw-mesh tool turns off the existing-selection path even in channeled
            // mode.
            bool edgeDrawn = modelDesigner.streamLineEngine.IsDrawMeshToolActivated;

            if (isInChanneledOperationMode && externalCallUseExistingSelection && !edgeDrawn)
            {
                // Only a tracer that has not yet been initialized is marked here.
                if (mouseTracer != null && !mouseTracer.initialized)
                {
                    mouseTracer.externalCallUseExistingSelection = true;
                }

                // Without a selection the method ends with nothing set up, because the
                // under-cursor path is an else branch and is not tried.
                if (HasVertexSelection())
                {
                    tweaking = true;
                    // tweakingTransformSet stays false while the transform is built and becomes
                    // true only once the gizmo is active.
                    tweakingTransformSet = false;
                    modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                    modelDesigner.transformManager.ActivateMoveGizmoForTweaking(isInChanneledOperationMode);
                    tweakingTransformSet = true;
                    return;
                }
            }
            else if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null ||
                     (PickThrough && RayPick))
            {
                // The soft-selection state and falloff are read once and used for the rest of the
                // setup.
                bool SoftSelection_On = SoftSelectionEnabled;
                float sfOn = modelDesigner.softSelectionClerk.FallOut;

                tweaking = true;
                tweakingTransformSet = false;

                ArrayList selCharacters;
                ArrayList selComponents;
                ArrayList selExtras;
                ArrayList selVertices;
                Component componentUnderMouse = null;

                // The component comes from the first hovered item, checked in the order vertex,
                // edge, polygon. With ray pick-through and nothing hovered, it stays null.
                if (underCursorVertex != null)
                {
                    componentUnderMouse = (Component)underCursorVertex.component;
                }
                else if (underCursorEdge != null)
                {
                    componentUnderMouse = (Component)underCursorEdge.component;
                }
                else if (underCursorPoly != null)
                {
                    componentUnderMouse = (Component)underCursorPoly.component;
                }

                // Ray pick-through can affect any vertex of the selected characters, so every
                // vertex of every enabled component is recorded. The four lists run in parallel:
                // the character, its components, one empty extras list per component and one
                // vertex list per component, with the same index for the same component.
                if (PickThrough && RayPick)
                {
                    ArrayList characters1 = new ArrayList();
                    ArrayList arraylist0 = new ArrayList();
                    ArrayList arraylist1 = new ArrayList();
                    ArrayList arraylist2 = new ArrayList();

                    foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
                    {
                        ArrayList arraylist3 = new ArrayList();
                        ArrayList arraylist4 = new ArrayList();
                        ArrayList arraylist5 = new ArrayList();

                        foreach (Component obj in charHolder.components)
                        {
                            if (!obj.Disabled)
                            {
                                ArrayList arraylist6 = new ArrayList();
                                var objLevel = obj.Subdivided ? (Component)obj.baseMeshComponent : obj;

                                foreach (Vertex vert in objLevel.ar_Vertexs)
                                {
                                    arraylist6.Add(vert);
                                }

                                // Components without vertices, and characters left with no
                                // components, are skipped so the parallel lists stay aligned.
                                if (arraylist6.Count > 0)
                                {
                                    arraylist3.Add(objLevel);
                                    arraylist5.Add(arraylist6);
                                    arraylist4.Add(new ArrayList());
                                }
                            }
                        }

                        if (arraylist3.Count > 0)
                        {
                            characters1.Add(charHolder);
                            arraylist0.Add(arraylist3);
                            arraylist1.Add(arraylist4);
                            arraylist2.Add(arraylist5);
                        }
                    }

                    if (characters1.Count > 0)
                    {
                        // The record is temporary; the final block replaces it with the real
                        // selection once that is known.
                        modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Tweak", characters1,
                            arraylist0, arraylist1, arraylist2, true);
                        tweakKeyCreated = true;
                    }
                }
                else
                {
                    ArrayList recordCharacters = new ArrayList();
                    ArrayList componentsPerCharacter = new ArrayList();
                    ArrayList extrasPerCharacter = new ArrayList();
                    ArrayList verticesPerCharacter = new ArrayList();

                    // With soft selection off or a zero falloff, only the hovered component's
                    // vertices are recorded. Otherwise every enabled component of every selected
                    // character is recorded, the same way as the ray branch.
                    if (!SoftSelection_On || sfOn == 0)
                    {
                        recordCharacters.Add(componentUnderMouse.characterHolder);

                        var targetLevel = componentUnderMouse.Subdivided ? (Component)componentUnderMouse.baseMeshComponent : componentUnderMouse;

                        ArrayList charComponents = new ArrayList();

                        charComponents.Add(targetLevel);
                        componentsPerCharacter.Add(charComponents);

                        ArrayList charExtras = new ArrayList();

                        charExtras.Add(new ArrayList());
                        extrasPerCharacter.Add((object)charExtras);

                        ArrayList charVertexLists = new ArrayList();

                        // Here the component's own vertex array is added, while the other branch
                        // copies vertices into a new list.
                        charVertexLists.Add(targetLevel.ar_Vertexs);
                        verticesPerCharacter.Add((object)charVertexLists);
                    }
                    else
                    {
                        foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
                        {
                            ArrayList charComponents = new ArrayList();
                            ArrayList charExtras = new ArrayList();
                            ArrayList charVertexLists = new ArrayList();

                            foreach (Component component in charHolder.components)
                            {
                                if (!component.Disabled)
                                {
                                    ArrayList componentVertices = new ArrayList();
                                    var targetLevel = component.Subdivided ? (Component)component.baseMeshComponent : component;

                                    foreach (Vertex vertex in targetLevel.ar_Vertexs)
                                    {
                                        componentVertices.Add(vertex);
                                    }

                                    if (componentVertices.Count > 0)
                                    {
                                        charComponents.Add(targetLevel);
                                        charVertexLists.Add(componentVertices);
                                        charExtras.Add(new ArrayList());
                                    }
                                }
                            }

                            if (charComponents.Count > 0)
                            {
                                recordCharacters.Add(charHolder);
                                componentsPerCharacter.Add(charComponents);
                                extrasPerCharacter.Add(charExtras);
                                verticesPerCharacter.Add(charVertexLists);
                            }
                        }
                    }

                    // Both branches meet in a single temporary record with the same parallel-list
                    // layout.
                    modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Tweak", recordCharacters,
                        componentsPerCharacter, extrasPerCharacter, verticesPerCharacter, true);
                    tweakKeyCreated = true;
                }

                ArrayList pickThroughVerts = null;
                ArrayList pickThroughEdges = null;
                ArrayList pickThroughPolys = null;

                // Item selection is cleared on every enabled component before the new selection is
                // merged, so only this stroke's picks remain selected.
                foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    foreach (Component obj in charHolder.components)
                    {
                        if (!obj.Disabled)
                        {
                            obj.ClearItemSelection(false, true);
                        }
                    }
                }

                // Pick-through without ray picking gathers every vertex, edge and polygon hit
                // under the cursor. The first call casts the rays and copies the results into the
                // tracer. Later calls with an initialized tracer reuse those results, so the whole
                // stroke keeps its first pick.
                if (PickThrough && RayPick == false)
                {
                    ArrayList pickCharacters = new ArrayList();

                    foreach (CharacterHolder charHolder in modelDesigner.AllSelectedEditableMeshCharacters)
                    {
                        pickCharacters.Add(charHolder);
                    }

                    if (mouseTracer != null && mouseTracer.initialized)
                    {
                        pickThroughVerts = mouseTracer.pickThroughVerts;
                        pickThroughEdges = mouseTracer.pickThroughEdges;
                        pickThroughPolys = mouseTracer.pickThroughPolys;
                    }
                    else
                    {
                        // Screen position of the cursor in the selected view, used for all three
                        // ray casts.
                        int xCurrent = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XCurrent;
                        int yCurrent = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YCurrent;

                        pickThroughVerts = Util.GetRayInterceptVertices(xCurrent, yCurrent, graphicWindow, pickCharacters, null, null, true, true);
                        pickThroughEdges = Util.GetRayInterceptEdges(xCurrent, yCurrent, graphicWindow, pickCharacters, null, null, true, true);
                        pickThroughPolys = Util.GetRayInterceptPolys(xCurrent, yCurrent, graphicWindow, pickCharacters, null, null, true, true);

                        if (mouseTracer != null)
                        {
                            // The tracer gets new lists filled from the results, so it does not
                            // hold the lists the casts returned.
                            mouseTracer.initialized = true;

                            if (pickThroughVerts != null)
                            {
                                mouseTracer.pickThroughVerts = new ArrayList();

                                foreach (object vert in pickThroughVerts)
                                {
                                    mouseTracer.pickThroughVerts.Add(vert);
                                }
                            }

                            if (pickThroughEdges != null)
                            {
                                mouseTracer.pickThroughEdges = new ArrayList();

                                foreach (object edge in pickThroughEdges)
                                {
                                    mouseTracer.pickThroughEdges.Add(edge);
                                }
                            }

                            if (pickThroughPolys != null)
                            {
                                mouseTracer.pickThroughPolys = new ArrayList();

                                foreach (object poly in pickThroughPolys)
                                {
                                    mouseTracer.pickThroughPolys.Add(poly);
                                }
                            }
                        }
                    }
                }
                
                // Replaces the hovered component's vertex selection with the vertices of the
                // hovered item, plus those of every pick-through hit when pick-through is on.
                // Hidden vertices are left out.
                if (!PointPick && !RayPick)
                {
                    #region added
                    // On a subdivided component, an edge or polygon is widened to all sub-edges or
                    // sub-polygons of its top parent, so the vertices of the whole parent element
                    // are selected.
                    if (componentUnderMouse.Subdivided)
                    {
                        ArrayList vertices = new ArrayList();

                        if (!PointPick && !RayPick)
                        {
                            if (underCursorVertex != null)
                            {
                                if (!BaseVertex.IsHidden(underCursorVertex))
                                {
                                    vertices.Add(underCursorVertex);
                                }
                            }
                            else if (underCursorEdge != null)
                            {
                                // Both end vertices of each sub-edge are added, each only if
                                // visible.
                                foreach (Edge edgeInfo in Edge.GetSubEdges(Edge.GetTopSubParentEdge(underCursorEdge)))
                                {
                                    if (!BaseVertex.IsHidden(BaseEdge.GetVertA(edgeInfo)))
                                    {
                                        vertices.Add(BaseEdge.GetVertA(edgeInfo));
                                    }

                                    if (!BaseVertex.IsHidden(BaseEdge.GetVertB(edgeInfo)))
                                    {
                                        vertices.Add(BaseEdge.GetVertB(edgeInfo));
                                    }
                                }
                            }
                            else if (underCursorPoly != null)
                            {
                                foreach (Polygon poly in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(underCursorPoly)))
                                {
                                    foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
                                    {
                                        if (!BaseVertex.IsHidden(vert))
                                        {
                                            vertices.Add(vert);
                                        }
                                    }
                                }
                            }
                        }

                        // Pick-through hits are added to the hovered item's vertices with the same
                        // widening.
                        if (PickThrough && !RayPick)
                        {
                            foreach (Vertex vert in pickThroughVerts)
                            {
                                if (!BaseVertex.IsHidden(vert))
                                {
                                    vertices.Add(vert);
                                }
                            }

                            foreach (Edge pickEdge in pickThroughEdges)
                            {
                                foreach (Edge edgeInfo in Edge.GetSubEdges(Edge.GetTopSubParentEdge(pickEdge)))
                                {
                                    if (!BaseVertex.IsHidden(BaseEdge.GetVertA(edgeInfo)))
                                    {
                                        vertices.Add(BaseEdge.GetVertA(edgeInfo));
                                    }

                                    if (!BaseVertex.IsHidden(BaseEdge.GetVertB(edgeInfo)))
                                    {
                                        vertices.Add(BaseEdge.GetVertB(edgeInfo));
                                    }
                                }
                            }

                            foreach (object obj in pickThroughPolys)
                            {
                                foreach (Polygon poly in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly((Polygon)obj)))
                                {
                                    foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
                                    {
                                        if (!BaseVertex.IsHidden(vert))
                                        {
                                            vertices.Add(vert);
                                        }
                                    }
                                }
                            }
                        }

                        // The replace operator drops the component's earlier vertex selection
                        // instead of adding to it.
                        componentUnderMouse.MergeVertexSelection(vertices, ModelDesigner.SelectionOperator.replace);
                    }
                    else
                    {
                        // An unsubdivided component uses the hovered and pick-through items
                        // directly, without widening.
                        ArrayList vertices = new ArrayList();

                        if (!PointPick && !RayPick)
                        {
                            if (underCursorVertex != null)
                            {
                                if (!BaseVertex.IsHidden(underCursorVertex))
                                {
                                    vertices.Add(underCursorVertex);
                                }
                            }
                            else if (underCursorEdge != null)
                            {
                                // An edge contributes its two end vertices.
                                if (!BaseVertex.IsHidden(BaseEdge.GetVertA(underCursorEdge)))
                                {
                                    vertices.Add(BaseEdge.GetVertA(underCursorEdge));
                                }

                                if (!BaseVertex.IsHidden(BaseEdge.GetVertB(underCursorEdge)))
                                {
                                    vertices.Add(BaseEdge.GetVertB(underCursorEdge));
                                }
                            }
                            else if (underCursorPoly != null)
                            {
                                // A polygon contributes all its visible vertices.
                                foreach (Vertex vert in BasePolygon.GetVertexArray(underCursorPoly))
                                {
                                    if (!BaseVertex.IsHidden(vert))
                                    {
                                        vertices.Add(vert);
                                    }
                                }
                            }
                        }

                        if (PickThrough && !RayPick)
                        {
                            foreach (Vertex vert in pickThroughVerts)
                            {
                                if (!BaseVertex.IsHidden(vert))
                                {
                                    vertices.Add(vert);
                                }
                            }

                            foreach (Edge pickEdge in pickThroughEdges)
                            {
                                if (!BaseVertex.IsHidden(BaseEdge.GetVertA(pickEdge)))
                                {
                                    vertices.Add(BaseEdge.GetVertA(pickEdge));
                                }

                                if (!BaseVertex.IsHidden(BaseEdge.GetVertB(pickEdge)))
                                {
                                    vertices.Add(BaseEdge.GetVertB(pickEdge));
                                }
                            }

                            foreach (Polygon pickPoly in pickThroughPolys)
                            {

                                foreach (Vertex vert in BasePolygon.GetVertexArray(pickPoly))
                                {
                                    if (!BaseVertex.IsHidden(vert))
                                    {
                                        vertices.Add(vert);
                                    }
                                }
                            }
                        }

                        // The same replace merge as the subdivided branch, applied to the hovered
                        // component only.
                        componentUnderMouse.MergeVertexSelection(vertices, ModelDesigner.SelectionOperator.replace);
                    }
                    #endregion
                }

                // Soft selection is built only when the falloff read earlier is non-zero. Ray
                // pick-through builds it along a ray, and point pick builds it around a point. A
                // channeled constraint move skips it, and any other case uses the default build.
                if (sfOn != 0)
                {
                    // The ray runs from pos1 to pos2. In an orthographic view it starts at the
                    // cursor's world point and follows the view direction; in a perspective view
                    // it runs from the eye to the cursor's world point.
                    if (PickThrough && RayPick)
                    {
                        Vector3 pos1 = Vector3.Zero;
                        Vector3 pos2 = Vector3.Zero;
                        Component getComponent = null;
                        int shellIndex = -1;

                        if (mouseTracer != null && mouseTracer.initialized)
                        {
                            pos1 = mouseTracer.pt1;
                            pos2 = mouseTracer.pt2;
                            getComponent = mouseTracer.pickedComponent;
                            shellIndex = mouseTracer.pickedShellIndex;
                        }
                        else
                        {
                            AbstractGraphicWindow.PresentTarget presentTarget = modelDesigner.graphicWindow.selectedPresentTarget;

                            if (presentTarget.orthographicView)
                            {
                                pos1 = presentTarget.cursorClerk.GetCursorPtInWorldSpace(presentTarget.cursorClerk.XCurrent, presentTarget.cursorClerk.YCurrent);
                                // The second point is the first plus the eye-to-look-at vector.
                                // For example, an eye at (0,0,-10) looking at the origin adds
                                // (0,0,10).
                                pos2 = pos1 + (presentTarget.vEyeLookAtPt - presentTarget.vEyePt);
                            }
                            else
                            {
                                pos1 = presentTarget.vEyePt;
                                pos2 = presentTarget.cursorClerk.GetCursorPtInWorldSpace(presentTarget.cursorClerk.XCurrent, presentTarget.cursorClerk.YCurrent);
                            }

                            // The hovered item is looked up again at the current cursor so a shell
                            // can be found for it.
                            FindUnderCursorItem(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);

                            Vertex vert = null;

                            // One vertex stands for the hovered item: the vertex itself, an edge's
                            // vertex A, or a polygon's vertex0 taken through the component's
                            // polygon-vertex table.
                            if (underCursorVertex != null)
                            {
                                vert = underCursorVertex;
                            }
                            else if (underCursorEdge != null)
                            {
                                vert = (Vertex)BaseEdge.GetVertA(underCursorEdge);
                            }
                            else if (underCursorPoly != null)
                            {
                                vert = (Vertex)underCursorPoly.component.ar_Vertexs[underCursorPoly.component.ar_PolyVertexInfos[underCursorPoly.polyIndexInArray].vertex0];
                            }

                            if (vert != null)
                            {
                                getComponent = (Component)vert.component;

                                // The shell index is the first shell whose vertices contain this
                                // vertex.
                                if (!getComponent.IsShellVerticesArrayEmpty)
                                {
                                    Vertex[][] vertArrayArray = getComponent.GetShellVerticesArray();

                                    for (int i = 0; i < vertArrayArray.Length; i++)
                                    {
                                        var itemArray = vertArrayArray[i];

                                        if (BaseVertex.Contains(vert, itemArray))
                                        {
                                            shellIndex = i;
                                            break;
                                        }
                                    }
                                }

                                // When no shell contains the vertex, the component is dropped and
                                // the build receives a null component with index -1.
                                if (shellIndex == -1)
                                {
                                    getComponent = null;
                                }
                            }

                            // Ray ends, component and shell are cached so later calls in the
                            // stroke reuse them.
                            if (mouseTracer != null)
                            {
                                mouseTracer.initialized = true;
                                mouseTracer.pt1 = pos1;
                                mouseTracer.pt2 = pos2;
                                mouseTracer.pickedComponent = getComponent;
                                mouseTracer.pickedShellIndex = shellIndex;
                            }
                        }

                        modelDesigner.BuildSoftSelection(modelDesigner.SoftSelectionFallout, new LanlaNor.ReferenceVector3(pos1), new LanlaNor.ReferenceVector3(pos2), getComponent, shellIndex);
                    }
                    else if (isInChanneledOperationMode &&
                             (externalCallConstraintItemMove || externalCallFaceConstraintItemMove))
                    {
                    }
                    else if (PointPick)
                    {
                        // Point pick uses the same vertex-to-shell lookup as the ray case, but
                        // centres on a single point and passes no second point.
                        Component getComponent = null;
                        int shellIndex = -1;
                        Vector3 pos;

                        if (mouseTracer != null && mouseTracer.initialized)
                        {
                            pos = mouseTracer.pt1;
                            getComponent = mouseTracer.pickedComponent;
                            shellIndex = mouseTracer.pickedShellIndex;
                        }
                        else
                        {
                            Vertex vert = null;

                            if (underCursorVertex != null)
                            {
                                vert = underCursorVertex;
                            }
                            else if (underCursorEdge != null)
                            {
                                vert = (Vertex)BaseEdge.GetVertA(underCursorEdge);
                            }
                            else if (underCursorPoly != null)
                            {
                                vert = (Vertex)underCursorPoly.component.ar_Vertexs[underCursorPoly.component.ar_PolyVertexInfos[underCursorPoly.polyIndexInArray].vertex0];
                            }

                            if (vert != null)
                            {
                                getComponent = (Component)vert.component;

                                if (!getComponent.IsShellVerticesArrayEmpty)
                                {
                                    Vertex[][] vertArrayArray = getComponent.GetShellVerticesArray();

                                    for (int i = 0; i < vertArrayArray.Length; i++)
                                    {
                                        var itemArray = vertArrayArray[i];

                                        if (BaseVertex.Contains(vert, itemArray))
                                        {
                                            shellIndex = i;
                                            break;
                                        }
                                    }
                                }

                                if (shellIndex == -1)
                                {
                                    getComponent = null;
                                }
                            }

                            // interceptPoint is read from the field as it stands; this method does
                            // not set it.
                            pos = interceptPoint;

                            if (mouseTracer != null)
                            {
                                mouseTracer.initialized = true;
                                mouseTracer.pt1 = pos;
                                mouseTracer.pickedComponent = getComponent;
                                mouseTracer.pickedShellIndex = shellIndex;
                            }
                        }

                        // The second point is null here, unlike the ray case.
                        modelDesigner.BuildSoftSelection(modelDesigner.SoftSelectionFallout, new LanlaNor.ReferenceVector3(pos), null, getComponent, shellIndex);
                    }
                    else
                    {
                        // Every case not handled above uses the parameterless build.
                        modelDesigner.BuildSoftSelection();
                    }

                }

                {
                    // Runs in a fixed order. It builds the selections and transform, stores
                    // vertex-normal restore data and activates the gizmo. It then reads the
                    // selection back and swaps it into the temporary undo record, so the record
                    // holds the selected vertices rather than the broad first set.
                    modelDesigner.transformManager.BuildSelectionsAndTransformatrix();
                    modelDesigner.transformManager.SetVertexNormalsRestoreData();
                    modelDesigner.transformManager.ActivateMoveGizmoForTweaking(isInChanneledOperationMode);

                    modelDesigner.transformManager.RetreiveVertexSelectionInfo(out selCharacters, out selComponents, out selExtras, out selVertices);
                    modelDesigner.undoRedoManager.ReplaceTemperaryVertexPositionRecord(selCharacters, selComponents, selExtras, selVertices);

                    // Set only after the gizmo is active and the record replaced. selectionChanged
                    // is cleared because this method has already handled the change.
                    tweakingTransformSet = true;
                    modelDesigner.changeFlags.selectionChanged = false;
                }
            }
        }

        /// <summary>
        /// Mouse-up handling goes through OnMouseUpCore with true as the final argument.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            RMBDownPt = null;
            // The previous right button point is dropped before the shared mouse up handling runs.
            // A paint select ends as the left button's does.
            OnMouseUpCore(sender, inVertexSelectionMode && e.Button == PaintSelectButton ? new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta) : e, true);
        }
    }
}
