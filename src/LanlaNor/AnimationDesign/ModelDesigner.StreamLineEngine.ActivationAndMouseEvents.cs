using SlimDX;
using LanlaNor;
using System;
using System.Collections;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            /// <summary>One ray of the grid DetectEdgeByEmbree lays around the cursor.</summary>
            private struct EmbreeHit
            {
                public object hitObj;
                public int primitive;
                public Vector3 hitPt;
            }

            #region state

            public ModelDesigner modelDesigner;
            /// <summary>The option control of the draw-mesh (retopo) tool; the tool borrows it.</summary>
            public DrawMeshControl drawMeshControl;
            public Strln_DrawRetopo strln_DrawRetopo;

            /// <summary>Groups of basic tools, one ArrayList of StreamLineBasicTool per group.</summary>
            public ArrayList strlBasicTools = new ArrayList();
            /// <summary>Every StreamLine tool the engine can fire, looked up by idName.</summary>
            public ArrayList strlTools = new ArrayList();
            /// <summary>The group tree of the customize dialog, as CollectGroupSettings gives it; saved with the tools.</summary>
            public ArrayList strToolGroups = new ArrayList();

            /// <summary>The basic tool currently running, null when none is.</summary>
            public StreamLineBasicTool activatedStrlTool;
            private StreamLineTool lastFiredStreamLineTool;

            // The items under the cursor that SetContextItem found.
            public Vertex HighlightedVertex;
            public Edge HighlightedEdge;
            public Polygon HighlightedPoly;
            public LatticeVertex highlightedLatticeVertex;
            public CharacterHolder highlightedCubicPtCurveCharacter;
            public int highlightedCubicPtIndex = -1;
            public int highlightedCBCurvePtIndex = -1;

            /// <summary>With element sensitivity on, vertices, edges and polygons are detected in any sub-object mode.</summary>
            public bool isElementSensitive;
            public bool enabled = true;
            /// <summary>The push/pull/explode mode name the brush tool uses ("pull", "push", "explode", ...).</summary>
            public string strBrushMode = "pull";

            /// <summary>Where a sticky highlight was set; the highlight stays until the cursor leaves stickyThreshold.</summary>
            private ReferencePoint refContextItemStickyPoint;
            private float stickyThreshold = 3f;
            public static int hitCount;
            private EmbreeHit[,] embreeHits_Edge;
            public bool embreeUpdateBlockedByWheelZoomPrev;
            private bool embreeThreadActive;

            // Edges drawn for one frame by the operations that preview a path.
            private ArrayList temporaryEdges = new ArrayList();
            private ArrayList temporaryEdgeGroups = new ArrayList();

            #endregion

            public StreamLineEngine(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
                this.drawMeshControl = new DrawMeshControl(modelDesigner.graphicWindow);
            }

            #region tool state queries

            public bool HasToolActivated
            {
                get { return activatedStrlTool != null; }
            }

            public bool IsDrawMeshToolActivated
            {
                get { return strln_DrawRetopo != null && activatedStrlTool != null && activatedStrlTool == strln_DrawRetopo.basicTools[0]; }
            }

            public bool IsEmbreeThreadActive
            {
                get { return embreeThreadActive; }
            }

            /// <summary>The running tool works on vertices, edges and polygons whatever the object mode.</summary>
            public bool WorkOnSubobjectsInAllModes
            {
                get { return activatedStrlTool != null && isElementSensitive; }
            }

            /// <summary>A running tool other than draw mesh may leave items selected across a mode change.</summary>
            public bool ActivatedToolCanCauseUnwantedMultiSelection
            {
                get { return activatedStrlTool != null && !IsDrawMeshToolActivated; }
            }

            /// <summary>No tool is running, or the running one is the selection tool.</summary>
            public bool ActiveToolInSelectionMode
            {
                get { return activatedStrlTool == null || IsToolOf(activatedStrlTool, "SelectionTools"); }
            }

            /// <summary>The middle button selects while the element-sensitive selection tool runs.</summary>
            public bool MMBSelectionEnabled
            {
                get { return isElementSensitive && ActiveToolInSelectionMode; }
            }

            /// <summary>A tool runs on the no-mouse-button action (it acts on mere cursor moves).</summary>
            public bool NMBToolActivated
            {
                get { return activatedStrlTool != null && activatedStrlTool.canMapToNMB; }
            }

            /// <summary>Switching between single and multiple viewports is refused while a tool runs.</summary>
            public bool SwitchSingleMultyWindowDisabled
            {
                get { return activatedStrlTool != null; }
            }

            /// <summary>The operation the running tool hands its viewport strokes to (set on activation by ChannelOperationOf), else null.</summary>
            public BaseModelingOperation ChanneledOperation
            {
                get { return activatedStrlTool != null ? channeledOperation : null; }
            }

            private BaseModelingOperation channeledOperation;
            /// <summary>The tool the running basic tool opened as the current operation, closed when it ends.</summary>
            private BaseModelingOperation openedOperation;

            /// <summary>The tweak tool, which does the brush and transform functions on the strokes handed to it; none for the others.</summary>
            private BaseModelingOperation ChannelOperationOf(StreamLineBasicTool tool)
            {
                return Array.IndexOf(new string[] { "Brushes", "LocalTweak", "Move", "Rotate", "Scale", "Tweak", "NormalMove", "VertexG", "VertexH", "EdgeG" }, tool.idName) >= 0 ? modelDesigner.tweakOp : null;
            }

            /// <summary>
            /// Opens the existing tool of the basic tool's function for the object mode as the
            /// current operation: extrude (a vertex extrude is the vertex chamfer's extrude style),
            /// chamfer, cut, weld and create, the edge panel's Loop Cut (Loop Insert) and Bridge (Bridge
            /// Holes), the polygon panel's Bevel and Create (the polygon create tool); the selection
            /// tools and draw mesh close the open one.
            /// </summary>
            private void OpenOperationOf(StreamLineBasicTool tool)
            {
                ObjectMode mode = modelDesigner.currentObjectMode;
                switch (tool.idName)
                {
                    case "Extrude":
                        if (mode == ObjectMode.polygon) modelDesigner.OpenPolygonExtrudeTool();
                        else if (mode == ObjectMode.edge) modelDesigner.OpenEdgeExtrudeTool();
                        else OpenVertexChamferTool(true);
                        break;
                    case "Chamfer":
                        if (mode == ObjectMode.polygon) modelDesigner.OpenPolygonChamferTool();
                        else if (mode == ObjectMode.edge) modelDesigner.OpenEdgeChamferTool();
                        else OpenVertexChamferTool(false);
                        break;
                    case "Cut":
                        if (mode == ObjectMode.edge) modelDesigner.OpenEdgeCutTool();
                        else modelDesigner.OpenPolygonCutTool();
                        break;
                    case "VertexS": modelDesigner.OpenVertexWeldTool(); break;
                    case "VertexD": modelDesigner.OpenVertexCreateTool(); break;
                    case "EdgeS": modelDesigner.OpenEdgeConnectTool(); break;
                    case "EdgeD": modelDesigner.OpenEdgeBridgeHolesTool(); break;
                    case "PolygonS": modelDesigner.OpenPolygonBelvelTool(); break;
                    case "PolygonD": modelDesigner.OpenRetopoTool(); break;
                    default:
                        if (modelDesigner.currentOperation != null)
                            modelDesigner.CloseCurrentOperation();
                        return;
                }
                openedOperation = modelDesigner.currentOperation;
            }

            private void OpenVertexChamferTool(bool extrude)
            {
                modelDesigner.OpenVertexChamferTool();
                if (modelDesigner.currentOperation == modelDesigner.vertexChamferOp)
                {
                    modelDesigner.vertexChamferOp.SetAsChannelOperation();
                    modelDesigner.vertexChamferOp.SetExternalCallSettings(extrude, extrude);
                }
            }

            private static bool IsToolOf(StreamLineBasicTool tool, string idName)
            {
                return tool != null && string.Equals(tool.idName, idName, StringComparison.OrdinalIgnoreCase);
            }

            #endregion

            #region activation

            private StreamLineBasicTool FindBasicTool(string idName)
            {
                foreach (ArrayList toollist in strlBasicTools)
                    foreach (StreamLineBasicTool t in toollist)
                        if (IsToolOf(t, idName))
                            return t;
                return null;
            }

            private StreamLineTool FindStreamLineTool(string idName)
            {
                foreach (StreamLineTool t in strlTools)
                    if (string.Equals(t.idName, idName, StringComparison.OrdinalIgnoreCase))
                        return t;
                return null;
            }

            /// <summary>Starts the basic tool, ending the one that ran before.</summary>
            private void ActivateStrlTool(StreamLineBasicTool tool)
            {
                if (tool == null)
                    return;
                if (activatedStrlTool != null && activatedStrlTool != tool)
                    DeactivateToolCore();
                activatedStrlTool = tool;
                channeledOperation = ChannelOperationOf(tool);
                ClearHighlightedItems();
                if (channeledOperation == null)
                    OpenOperationOf(tool);
                if (ChanneledOperation != null)
                    ChanneledOperation.SetAsChannelOperation();
                // Brushes paint in the brush mode strBrushMode names; Local Tweak is the brush's move mode, the vertices under it following the cursor.
                if (IsToolOf(tool, "Brushes"))
                    modelDesigner.tweakOp.SetExternalCallSettings_Brush(false, strBrushMode == "pull", strBrushMode == "push", strBrushMode == "explode", strBrushMode == "cave",
                        strBrushMode == "smooth", strBrushMode == "flatten", strBrushMode == "pinch", strBrushMode == "extend", strBrushMode == "move", strBrushMode == "morph", strBrushMode == "smoothUV");
                else if (IsToolOf(tool, "LocalTweak"))
                    modelDesigner.tweakOp.SetExternalCallSettings_Brush(false, false, false, false, false, false, false, false, false, true, false, false);
                // Relax/NormalMove relaxes (smooths) under the brush.
                else if (IsToolOf(tool, "VertexH"))
                    modelDesigner.tweakOp.SetExternalCallSettings_Brush(false, false, false, false, false, true, false, false, false, false, false, false);
                // Move, Rotate and Scale transform the selection by a drag (transform style 0, 1, 2), Normal Move moves it along its normals and
                // Slide (and the edge panel's Loop Select/Slide) along its edges; Tweak picks the item under the cursor and moves it.
                else if (channeledOperation == modelDesigner.tweakOp)
                    modelDesigner.tweakOp.SetExternalCallSettings(true, !IsToolOf(tool, "Tweak"), IsToolOf(tool, "Rotate") ? 1 : IsToolOf(tool, "Scale") ? 2 : 0, false,
                        IsToolOf(tool, "VertexG") || IsToolOf(tool, "EdgeG"), IsToolOf(tool, "NormalMove"), false, false, false, false);
            }

            /// <summary>Fires the StreamLine tool with this id, or else starts the basic tool with it; the running one ends instead (its button again).</summary>
            private void ActivateTool(string idName)
            {
                StreamLineTool tool = FindStreamLineTool(idName);
                if (activatedStrlTool != null && (IsToolOf(activatedStrlTool, idName) || tool != null && Array.IndexOf(tool.basicTools, activatedStrlTool) >= 0))
                    DropTool();
                else if (tool != null)
                    FireStreamLineTool(tool, null);
                else
                    ActivateStrlTool(FindBasicTool(idName));
            }

            /// <summary>
            /// Push-Pull is the polygon extrude tool with auto-weld and its snapping forced on
            /// (BaseExtrudeOp.IsInPushPullMode) until the tool closes; the variant also welds
            /// side faces that fold back over their neighbours (isOverlapVariant).
            /// </summary>
            private void ActivatePushPull(bool overlapVariant)
            {
                BaseExtrudeOp.isOverlapVariant = overlapVariant;
                modelDesigner.extrudePolygonOp.AutoWeldAutoWeldSnapAlways = true;
                if (modelDesigner.currentOperation != modelDesigner.extrudePolygonOp)
                    modelDesigner.OpenPolygonExtrudeTool();
            }

            public void FireStreamLineTool(StreamLineTool tool, RadialMenuUnit rmu)
            {
                if (tool == null || !tool.enabled || tool.canOpenOnlyWhenRetopoToolOn && modelDesigner.currentOperation != modelDesigner.polygonCreateOp)
                    return;
                lastFiredStreamLineTool = tool;
                StreamLineBasicTool basicTool = null;
                for (int i = 0; i < tool.basicTools.Length && basicTool == null; i++)
                    basicTool = tool.basicTools[i] ?? FindBasicTool(tool.basicToolNames[i]);
                ActivateStrlTool(basicTool);
                IToolOptionControl optionTool = tool as IToolOptionControl;
                if (basicTool != null && optionTool != null && optionTool.AutoShowStreamLineToolOptionDialog() && optionTool.GetToolOptionControl() != null)
                    modelDesigner.streamLineToolOptionControl.PutOnShow(optionTool, modelDesigner.mainForm);
                if (activatedStrlTool == null)
                    return;
                activeStreamLineTool = tool;
                activeStreamLineToolActed = false;
                activeStreamLineToolFiredTime = DXUtil.Timer(DirectXTimer.AppAbsolute);
                FireEventAction(tool, 1);
            }

            #region event actions

            /// <summary>The StreamLine tool whose basic tool runs, its start time, and whether a mouse button acted since.</summary>
            private StreamLineTool activeStreamLineTool;
            private float activeStreamLineToolFiredTime;
            private bool activeStreamLineToolActed;
            private System.Drawing.Point strlMouseDownPoint, strlMouseMovePoint;
            private float strlMouseDownTime;
            private static readonly System.Windows.Forms.MouseButtons[] strlEventButtons = { System.Windows.Forms.MouseButtons.Left, System.Windows.Forms.MouseButtons.Middle,
                System.Windows.Forms.MouseButtons.Right, System.Windows.Forms.MouseButtons.XButton1, System.Windows.Forms.MouseButtons.XButton2 };

            /// <summary>Runs the action tool set on the event (lblEvent0..29 of the settings form) with user event actions enabled.</summary>
            private void FireEventAction(StreamLineTool tool, int eventIndex)
            {
                if (tool != null && tool.userActionEnabled && tool.userTools[eventIndex] != null)
                    modelDesigner.ExecuteTool(tool.userTools[eventIndex], false, System.Windows.Forms.MouseButtons.None);
            }

            /// <summary>On LMB..X2 Down: a viewport button pressed while the tool runs.</summary>
            public void OnViewportMouseDown(System.Windows.Forms.MouseEventArgs e)
            {
                int b = Array.IndexOf(strlEventButtons, e.Button);
                if (activeStreamLineTool == null || b < 0)
                    return;
                activeStreamLineToolActed = true;
                strlMouseDownPoint = new System.Drawing.Point(e.X, e.Y);
                strlMouseDownTime = DXUtil.Timer(DirectXTimer.AppAbsolute);
                strlMouseMovePoint = strlMouseDownPoint;
                FireEventAction(activeStreamLineTool, 2 + b);
                // On RMB+X2, LMB+MMB, RMB+MMB Down: the second button pressed while the first is held
                AbstractGraphicWindow.CursorClerk clerk = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk;
                if (e.Button == System.Windows.Forms.MouseButtons.XButton2 && clerk.mouseRightBtnDown)
                    FireEventAction(activeStreamLineTool, 12);
                if (e.Button == System.Windows.Forms.MouseButtons.Middle && clerk.mouseLeftBtnDown)
                    FireEventAction(activeStreamLineTool, 13);
                if (e.Button == System.Windows.Forms.MouseButtons.Middle && clerk.mouseRightBtnDown)
                    FireEventAction(activeStreamLineTool, 14);
            }

            /// <summary>
            /// The Mouse Function Tools: a viewport button (remapped by the tool's Mouse Remap) whose slot has a basic tool
            /// makes that one the running tool for the press; the StreamLine tool keeps running.
            /// </summary>
            public void ActivateMouseButtonTool(System.Windows.Forms.MouseEventArgs e)
            {
                int b = Array.IndexOf(strlEventButtons, e.Button);
                StreamLineTool tool = activeStreamLineTool;
                if (tool == null || b < 0)
                    return;
                int slot = 1 + tool.mouseMappings[b];
                StreamLineBasicTool basicTool = tool.basicTools[slot] ?? FindBasicTool(tool.basicToolNames[slot]);
                if (basicTool == null || basicTool == activatedStrlTool)
                    return;
                EndBasicTool();
                ActivateStrlTool(basicTool);
            }

            /// <summary>On LMB..X2 Move: once per StreamLineTool.CursorMoveResolution pixels the cursor travels with the button held.</summary>
            public void OnViewportMouseMove(System.Windows.Forms.MouseEventArgs e)
            {
                int b = Array.IndexOf(strlEventButtons, e.Button);
                if (activeStreamLineTool == null || b < 0)
                    return;
                int steps = (Math.Abs(strlMouseMovePoint.X - e.X) + Math.Abs(strlMouseMovePoint.Y - e.Y)) / StreamLineTool.CursorMoveResolution;
                if (steps > 0)
                    strlMouseMovePoint = new System.Drawing.Point(e.X, e.Y);
                for (int i = 0; i < steps; i++)
                    FireEventAction(activeStreamLineTool, 7 + b);
            }

            /// <summary>On WMB Up / On WMB Down: the viewport's wheel scrolled up or down.</summary>
            public void OnViewportMouseWheel(System.Windows.Forms.MouseEventArgs e)
            {
                if (activeStreamLineTool != null && e.Delta != 0)
                    FireEventAction(activeStreamLineTool, e.Delta > 0 ? 15 : 16);
            }

            /// <summary>
            /// Redirect: a StreamLine tool's keys pressed with the Redirect Modifier's held (Customize > Common Shortcut
            /// Tools, default Caps Lock) run its event action instead of starting the tool.
            /// </summary>
            public bool OnRedirectKeyDown()
            {
                foreach (StreamLineTool tool in strlTools)
                {
                    if (tool.Executable() && tool.RedirectKeyMatched())
                    {
                        FireEventAction(tool, 0);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// On LMB..X2 Up, and On ... Click when the cursor did not travel (a drag) and the button went up within
            /// Preference's StreamLine mouse event timing, used doubled as the click timing is (0: any time).
            /// </summary>
            public void OnViewportMouseUp(System.Windows.Forms.MouseEventArgs e)
            {
                int b = Array.IndexOf(strlEventButtons, e.Button);
                StreamLineTool tool = activeStreamLineTool;
                if (tool == null || b < 0)
                    return;
                bool click = Math.Abs(strlMouseDownPoint.X - e.X) + Math.Abs(strlMouseDownPoint.Y - e.Y) < StreamLineTool.CursorMoveResolution
                    && (StreamLineMBEventTiming <= 0 || DXUtil.Timer(DirectXTimer.AppAbsolute) - strlMouseDownTime < StreamLineMBEventTiming * 2f);
                FireEventAction(tool, 20 + b);
                if (click)
                    FireEventAction(tool, 25 + b);
            }

            /// <summary>
            /// The tool's hotkey released with no button pressed since it started: On Tapped within Preference's
            /// StreamLine delay event timing (the tool then ends unless Allow tapped to stay live), On Delayed after it.
            /// </summary>
            public void OnAppFormKeyUp(System.Windows.Forms.KeyEventArgs e)
            {
                StreamLineTool tool = activeStreamLineTool;
                if (tool == null || activeStreamLineToolActed || !tool.hotKeys.Contains(e.KeyCode))
                    return;
                bool tapped = DXUtil.Timer(DirectXTimer.AppAbsolute) - activeStreamLineToolFiredTime < StreamLineDelayEventTiming;
                FireEventAction(tool, tapped ? 17 : 18);
                if (tapped && !tool.allowTappedToStayLive && activeStreamLineTool == tool)
                    modelDesigner.DeactivateStreamLineTool();
            }

            #endregion

            /// <summary>
            /// Ends the running tool as its key or button does; with Edit > Preference's option on,
            /// the StreamLine tool fired last starts again when the tool ended was not its own.
            /// </summary>
            public bool DropTool()
            {
                StreamLineBasicTool dropped = activatedStrlTool;
                if (!modelDesigner.graphicWindow.DeactivateStreamLineTool())
                    return false;
                if (AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool && lastFiredStreamLineTool != null && Array.IndexOf(lastFiredStreamLineTool.basicTools, dropped) < 0)
                    FireStreamLineTool(lastFiredStreamLineTool, null);
                return true;
            }

            public void ActivateLastUsedStreamLineTool(RadialMenuUnit rmu)
            {
                if (lastFiredStreamLineTool != null)
                    FireStreamLineTool(lastFiredStreamLineTool, rmu);
            }

            /// <summary>Ends the running tool; with none running, fires the last one again.</summary>
            public void CancelOrRepeatLastStreamLineTool(RadialMenuUnit rmu)
            {
                if (activatedStrlTool != null)
                    ExitBasicStreamLineTool();
                else
                    ActivateLastUsedStreamLineTool(rmu);
            }

            public void DeactivateToolCore()
            {
                EndBasicTool();
                refContextItemStickyPoint = null;
                modelDesigner.streamLineToolOptionControl.ExitShow();
                StreamLineTool exited = activeStreamLineTool;
                activeStreamLineTool = null;
                if (!activeStreamLineToolActed)
                    FireEventAction(exited, 19);
            }

            /// <summary>Ends the running basic tool's operation; its StreamLine tool stays.</summary>
            private void EndBasicTool()
            {
                if (ChanneledOperation != null)
                    ChanneledOperation.ExitChannelOperation();
                if (openedOperation != null && modelDesigner.currentOperation == openedOperation)
                    modelDesigner.CloseCurrentOperation();
                openedOperation = null;
                activatedStrlTool = null;
            }

            public void ExitBasicStreamLineTool()
            {
                DeactivateToolCore();
                ClearHighlightedItems();
            }

            public void OnViewportStreamLineToolDisabled()
            {
                if (activatedStrlTool != null && activatedStrlTool == (object)StreamLineTool.ViewPortStreamLineTool)
                    ExitBasicStreamLineTool();
            }

            /// <summary>Every menu click reaches the engine first; a click on anything else ends a running tool.</summary>
            public void OnMenuItem_Click(object sender)
            {
                if (sender == modelDesigner.mainForm.mnuCancelOrRepeatLastStreamLineTool)
                    return;
                modelDesigner.graphicWindow.DeactivateStreamLineTool();
            }

            /// <summary>A hidden character can no longer hold highlighted items.</summary>
            public void OnCharacterVisibleChanged()
            {
                ClearHighlightedItems();
            }

            public void ActivateMoveStreamLineTool() { ActivateTool("Move"); }
            public void ActivateRotateStreamLineTool() { ActivateTool("Rotate"); }
            public void ActivateScaleStreamLineTool() { ActivateTool("Scale"); }
            public void ActivateTweakStreamLineTool() { ActivateTool("Tweak"); }
            public void ActivateLocalTweakStreamLineTool() { ActivateTool("LocalTweak"); }
            public void ActivateSelectionToolsStreamLineTool() { ActivateTool("SelectionTools"); }
            public void ActivateBrushesStreamLineTool() { ActivateTool("Brushes"); }
            public void ActivateExtrudeStreamLineTool() { ActivateTool("Extrude"); }
            public void ActivateChamferStreamLineTool() { ActivateTool("Chamfer"); }
            public void ActivateCutStreamLineTool() { ActivateTool("Cut"); }
            public void ActivateNormalMoveStreamLineTool() { ActivateTool("NormalMove"); }
            public void ActivatePushPullStreamLineTool() { ActivatePushPull(false); }
            public void ActivatePushPullOverlapStreamLineTool() { ActivatePushPull(true); }
            public void ActivateVertexSStreamLineTool() { ActivateTool("VertexS"); }
            public void ActivateVertexDStreamLineTool() { ActivateTool("VertexD"); }
            public void ActivateVertexGStreamLineTool() { ActivateTool("VertexG"); }
            public void ActivateVertexHStreamLineTool() { ActivateTool("VertexH"); }
            public void ActivateEdgeSStreamLineTool() { ActivateTool("EdgeS"); }
            public void ActivateEdgeDStreamLineTool() { ActivateTool("EdgeD"); }
            public void ActivateEdgeGStreamLineTool() { ActivateTool("EdgeG"); }
            public void ActivateEdgeHStreamLineTool() { modelDesigner.mainForm.mnuSelectRingEdges.PerformClick(); }
            public void ActivatePolygonSStreamLineTool() { ActivateTool("PolygonS"); }
            public void ActivatePolygonDStreamLineTool() { ActivateTool("PolygonD"); }
            public void ActivatePolygonGStreamLineTool() { ActivateTool("PolygonG"); }
            public void ActivatePolygonHStreamLineTool() { ActivateTool("PolygonH"); }
            public void ActivateCreateSplineTool() { ActivateTool("CreateSpline"); }
            public void ActivateOffsetSplineTool() { ActivateTool("OffsetSpline"); }
            public void ActivateRefineSplineTool() { modelDesigner.mainForm.mnuModelingSplineInsert.PerformClick(); }
            public void ActivateSplineChamferTool() { modelDesigner.OpenSplineVertexChamferTool(); }
            public void ActivateSplineCircleRectTool() { ActivateTool("SplineCircleRect"); }
            public void ActivateSplineExtrudeTool() { modelDesigner.OpenSplineVertexExtrudeTool(); }
            public void ActivateSplineTubeTool() { modelDesigner.mainForm.mnuModelingSplineTube.PerformClick(); }
            public void ActivateSplineMeshCutTool() { modelDesigner.mainForm.mnuEdgeCutBySpline.PerformClick(); }
            public void ActivateSplinePolygonTool() { modelDesigner.mainForm.mnuSpline2DMesh.PerformClick(); }
            public void ActivateSplineSurfaceTool() { ActivateTool("SplineSurface"); }
            public void ActivateSplinePatchTool() { ActivateTool("SplinePatch"); }

            public void ActivateDrawMeshStreamLineTool()
            {
                ActivateTool("DrawMesh");
            }

            /// <summary>
            /// Builds the StreamLine tools at start-up: the draw-mesh (retopo) tool, whose own
            /// function is the DrawMesh basic tool in its first slot (the others are named in its
            /// constructor), the brush and local tweak basic tools and the basic tools of the
            /// panels' other StreamLine buttons, each group a list of strlBasicTools.
            /// </summary>
            public void BuildTools()
            {
                ArrayList meshTools = new ArrayList();
                meshTools.Add(NewBasicTool("Mesh Tools", "Brushes", "Brushes"));
                meshTools.Add(NewBasicTool("Mesh Tools", "LocalTweak", "Local Tweak"));
                strlBasicTools.Add(meshTools);

                // Each works through the operation ChannelOperationOf or OpenOperationOf names for it.
                ArrayList subobjectTools = new ArrayList();
                subobjectTools.Add(NewBasicTool(new StrlBasicTool_GenericTool(modelDesigner), "Subobject Tools", "SelectionTools", "Selection Tools"));
                foreach (string[] t in new string[][] { new[] { "Move", "Move" }, new[] { "Rotate", "Rotate" }, new[] { "Scale", "Scale" }, new[] { "Tweak", "Tweak" },
                    new[] { "Extrude", "Extrude" }, new[] { "Chamfer", "Chamfer" }, new[] { "Cut", "Cut" }, new[] { "NormalMove", "Normal Move" } })
                    subobjectTools.Add(NewBasicTool(new StrlBasicTool_SubobjectTool(modelDesigner), "Subobject Tools", t[0], t[1]));
                foreach (string[] t in new string[][] { new[] { "VertexS", "Weld" }, new[] { "VertexD", "Create/Snap" }, new[] { "VertexG", "Slide" }, new[] { "VertexH", "Relax" } })
                    subobjectTools.Add(NewBasicTool(new StrlBasicTool_SubobjectTool(modelDesigner), "Vertex Tools", t[0], t[1]));
                foreach (string[] t in new string[][] { new[] { "EdgeS", "Loop Cut/Slide" }, new[] { "EdgeD", "Bridge/Cap" }, new[] { "EdgeG", "Loop Select/Slide" } })
                    subobjectTools.Add(NewBasicTool(new StrlBasicTool_SubobjectTool(modelDesigner), "Edge Tools", t[0], t[1]));
                foreach (string[] t in new string[][] { new[] { "PolygonS", "Bevel/Inset" }, new[] { "PolygonD", "Create" } })
                    subobjectTools.Add(NewBasicTool(new StrlBasicTool_SubobjectTool(modelDesigner), "Polygon Tools", t[0], t[1]));
                strlBasicTools.Add(subobjectTools);

                strln_DrawRetopo = new Strln_DrawRetopo(modelDesigner);
                strln_DrawRetopo.idName = "DrawMesh";
                StreamLineBasicTool drawMesh = NewBasicTool("Retopo Tools", "DrawMesh", "Draw Mesh");
                strln_DrawRetopo.basicTools[0] = drawMesh;
                strln_DrawRetopo.basicToolGroupNamesOriginal[0] = drawMesh.groupName;
                strln_DrawRetopo.basicToolNamesOriginal[0] = drawMesh.idName;
                strln_DrawRetopo.allowTappedToStayLiveOriginal = strln_DrawRetopo.allowTappedToStayLive;   // its constructor's, which Reset puts back
                strlBasicTools.Add(new ArrayList { drawMesh });
                strlTools.Add(strln_DrawRetopo);
            }

            private static StreamLineBasicTool NewBasicTool(string groupName, string idName, string optionName)
            {
                return NewBasicTool(new StreamLineBasicTool(), groupName, idName, optionName);
            }

            private static StreamLineBasicTool NewBasicTool(StreamLineBasicTool tool, string groupName, string idName, string optionName)
            {
                tool.groupName = groupName;
                tool.idName = idName;
                tool.OptionName = optionName;
                return tool;
            }

            /// <summary>Orders the tools by group, then by name.</summary>
            public void SortTools()
            {
                strlTools.Sort(new StreamLineToolOrder());
            }

            private class StreamLineToolOrder : IComparer
            {
                public int Compare(object left, object right)
                {
                    StreamLineTool a = (StreamLineTool)left, b = (StreamLineTool)right;
                    int c = string.Compare(a.groupName, b.groupName, StringComparison.OrdinalIgnoreCase);
                    return c != 0 ? c : string.Compare(a.toolName, b.toolName, StringComparison.OrdinalIgnoreCase);
                }
            }

            /// <summary>The tools the customize dialog edits: a copy of strlTools, so removing from it leaves the engine's list alone.</summary>
            public ArrayList RetrieveStreamLineToolsForCustomizing()
            {
                return new ArrayList(strlTools);
            }

            #endregion

            #region highlight

            public void ClearHighlightedItems()
            {
                HighlightedVertex = null;
                HighlightedEdge = null;
                HighlightedPoly = null;
                highlightedLatticeVertex = null;
                highlightedCubicPtCurveCharacter = null;
                highlightedCubicPtIndex = -1;
                highlightedCBCurvePtIndex = -1;
            }

            /// <summary>Clears the highlighted mesh items and drops a sticky highlight.</summary>
            public void ClearHighlightObject()
            {
                refContextItemStickyPoint = null;
                HighlightedVertex = null;
                HighlightedEdge = null;
                HighlightedPoly = null;
            }

            /// <summary>Highlights the vertex and keeps it while the cursor stays near where it is now.</summary>
            public void SetStickyVertexHighlight(Vertex vertex)
            {
                HighlightedVertex = vertex;
                HighlightedEdge = null;
                HighlightedPoly = null;
                AbstractGraphicWindow.CursorClerk clerk = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk;
                refContextItemStickyPoint = new ReferencePoint((int)clerk.xCurrent, (int)clerk.yCurrent);
            }

            public void SetRenderTemporaryEdges(ArrayList edges)
            {
                temporaryEdges = edges ?? new ArrayList();
            }

            public void SetRenderTemporaryEdges_Group(ArrayList edgeGroups)
            {
                temporaryEdgeGroups = edgeGroups ?? new ArrayList();
            }

            #endregion

            #region detection

            private void GetScreenArrays(Component c, out float[] xs, out float[] ys, out float[] zs)
            {
                switch (modelDesigner.graphicWindow.SelectedPresentTargetIndex)
                {
                    case 1: xs = c.ar_VertexScrPresentInfosScrX1; ys = c.ar_VertexScrPresentInfosScrY1; zs = c.ar_VertexScrPresentInfosScrZ1; break;
                    case 2: xs = c.ar_VertexScrPresentInfosScrX2; ys = c.ar_VertexScrPresentInfosScrY2; zs = c.ar_VertexScrPresentInfosScrZ2; break;
                    case 3: xs = c.ar_VertexScrPresentInfosScrX3; ys = c.ar_VertexScrPresentInfosScrY3; zs = c.ar_VertexScrPresentInfosScrZ3; break;
                    default: xs = c.ar_VertexScrPresentInfosScrX0; ys = c.ar_VertexScrPresentInfosScrY0; zs = c.ar_VertexScrPresentInfosScrZ0; break;
                }
            }

            private static bool ScreenPos(float[] xs, float[] ys, float[] zs, BaseVertex v, out Vector3 s)
            {
                s = Vector3.Zero;
                int i = v.vertexIndexInArray;
                if (i < 0 || i >= xs.Length || i >= ys.Length || i >= zs.Length)
                    return false;
                s = new Vector3(xs[i], ys[i], zs[i]);
                return s.Z > 0 && s.Z < 1;
            }

            private static Vector3 WorldPos(BaseVertex v)
            {
                return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }

            private ArrayList GetDetectionComponents(Component componentIn, bool detectAllVisibleObject)
            {
                ArrayList comps = new ArrayList();
                if (componentIn != null)
                {
                    comps.Add(componentIn);
                    return comps;
                }
                ArrayList chs = detectAllVisibleObject ? modelDesigner.meshSplineCharacters : modelDesigner.AllSelectedEditableMeshCharacters;
                foreach (CharacterHolder ch in chs)
                {
                    if (!ch.isMeshObject)
                        continue;
                    foreach (object o in ch.components)
                        if (o is Component)
                            comps.Add(o);
                }
                return comps;
            }

            /// <summary>
            /// Finds the vertex, edge and polygon under the screen point (x, y), each the nearest to
            /// the eye among those within the selection allowance, with their world points; an
            /// edge's point is the one nearest the pick ray (the screen fraction where there is
            /// none), also kept as its rayIntersectPos (0 at A to 1 at B).
            /// </summary>
            private void DetectCandidates(Component componentIn, float x, float y, float tolerance, bool detectAllVisibleObject, bool allowHiddenVertex,
                bool wantVertex, bool wantEdge, bool wantPoly,
                out Vertex vertex, out Edge edge, out Polygon poly, out Vector3 vertexPt, out Vector3 edgePt, out Vector3 polyPt)
            {
                vertex = null; edge = null; poly = null;
                vertexPt = edgePt = polyPt = Vector3.Zero;
                float vBest = float.MaxValue, eBest = float.MaxValue, pBest = float.MaxValue;
                Vector2 cursor = new Vector2(x, y);
                foreach (Component c in GetDetectionComponents(componentIn, detectAllVisibleObject))
                {
                    float[] xs, ys, zs;
                    GetScreenArrays(c, out xs, out ys, out zs);
                    Vector3 s, sB;
                    if (wantVertex)
                    {
                        foreach (BaseVertex bv in c.ar_Vertexs)
                        {
                            Vertex v = bv as Vertex;
                            if (v == null || (!allowHiddenVertex && BaseVertex.IsHidden(v)) || !ScreenPos(xs, ys, zs, v, out s))
                                continue;
                            float d = Dist(cursor, new Vector2(s.X, s.Y));
                            if (d < tolerance && s.Z < vBest)
                            {
                                vBest = s.Z; vertex = v; vertexPt = WorldPos(v);
                            }
                        }
                    }
                    if (wantEdge)
                    {
                        foreach (BaseEdge be in c.ar_Edges)
                        {
                            Edge e = be as Edge;
                            if (e == null || BaseEdge.IsHidden(e))
                                continue;
                            BaseVertex a = BaseEdge.GetVertA(e), b = BaseEdge.GetVertB(e);
                            if (!ScreenPos(xs, ys, zs, a, out s) || !ScreenPos(xs, ys, zs, b, out sB))
                                continue;
                            Vector2 ab = new Vector2(sB.X - s.X, sB.Y - s.Y);
                            float len2 = ab.X * ab.X + ab.Y * ab.Y;
                            float t = len2 > 0 ? Math.Max(0f, Math.Min(1f, ((x - s.X) * ab.X + (y - s.Y) * ab.Y) / len2)) : 0f;
                            Vector2 foot = new Vector2(s.X, s.Y) + ab * t;
                            float z = s.Z + (sB.Z - s.Z) * t;
                            if (Dist(cursor, foot) < tolerance && z < eBest)
                            {
                                eBest = z; edge = e; edgePt = Vector3.Lerp(WorldPos(a), WorldPos(b), t);
                                c.ar_EdgeScrPresentInfos[e.edgeIndexInArray].rayIntersectPos = t;
                            }
                        }
                    }
                    if (wantPoly)
                    {
                        foreach (BasePolygon bp in c.ar_Polys)
                        {
                            Polygon p = bp as Polygon;
                            if (p == null || p.hidden || p.isolatedHidden)
                                continue;
                            BaseVertex[] vs = BasePolygon.GetVertexArray(p);
                            if (vs == null || vs.Length < 3)
                                continue;
                            PointF[] pts = new PointF[vs.Length];
                            float zSum = 0;
                            bool ok = true;
                            for (int i = 0; i < vs.Length && ok; i++)
                            {
                                ok = ScreenPos(xs, ys, zs, vs[i], out s);
                                pts[i] = new PointF(s.X, s.Y);
                                zSum += s.Z;
                            }
                            if (!ok || !Contains(pts, x, y))
                                continue;
                            float zAvg = zSum / vs.Length;
                            if (zAvg < pBest)
                            {
                                pBest = zAvg; poly = p; polyPt = RayPolygonPlanePoint(x, y, vs);
                            }
                        }
                    }
                }
                // The edge found takes the point nearest the pick ray, held within it, where there is one.
                if (edge != null && modelDesigner.ComputeEdgeRayIntersectInfo(edge, x, y))
                {
                    Component ec = edge.component;
                    float t = ec.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos = Math.Max(0f, Math.Min(1f, ec.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos));
                    edgePt = Vector3.Lerp(WorldPos(BaseEdge.GetVertA(edge)), WorldPos(BaseEdge.GetVertB(edge)), t);
                }
            }

            private static float Dist(Vector2 a, Vector2 b)
            {
                return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            }

            private static bool Contains(PointF[] pts, float x, float y)
            {
                bool inside = false;
                for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
                {
                    if ((pts[i].Y > y) != (pts[j].Y > y) &&
                        x < (pts[j].X - pts[i].X) * (y - pts[i].Y) / (pts[j].Y - pts[i].Y) + pts[i].X)
                        inside = !inside;
                }
                return inside;
            }

            /// <summary>Where the cursor ray meets the plane of the polygon's first three vertices.</summary>
            private Vector3 RayPolygonPlanePoint(float x, float y, BaseVertex[] vs)
            {
                Vector3 a = WorldPos(vs[0]), b = WorldPos(vs[1]), c = WorldPos(vs[2]);
                Vector3 center = Vector3.Zero;
                foreach (BaseVertex v in vs)
                    center += WorldPos(v);
                center /= vs.Length;
                Vector3 org, dir;
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out org, out dir);
                Vector3 n = Vector3.Cross(b - a, c - a);
                float denom = Vector3.Dot(n, dir);
                if (Math.Abs(denom) < 1e-12f)
                    return center;
                return org + dir * (Vector3.Dot(n, a - org) / denom);
            }

            private float Tolerance(bool isFineDetection)
            {
                float t = ModelDesigner.mouseSelectionAllowance;
                return isFineDetection ? t * 0.5f : t;
            }

            /// <summary>
            /// Detects the item under (x, y): where 0 a vertex, 1 an edge, 2 a polygon, -1 the top
            /// most of all three. With componentIn set, only that component is searched.
            /// </summary>
            public void DetectItem(bool canUseEmbree, bool getNearEyeObj, bool dismissWirePolygonCondition, bool detectAllVisibleObject, bool detectAllSelectedObject,
                bool ignoreGizmoHighlightedStatus, bool allowHiddenVertex, Component componentIn, float x, float y, bool isFineDetection, int where,
                out object item, out Vector3 pt)
            {
                item = null;
                pt = Vector3.Zero;
                if (canUseEmbree && where == 2 && AbstractGraphicWindow.UseEmbree)
                {
                    item = DetectPolygonByEmbree(x, y, out pt);
                    return;
                }
                float tol = Tolerance(isFineDetection);
                DetectCandidates(componentIn, x, y, tol, detectAllVisibleObject, allowHiddenVertex, where == -1 || where == 0, where == -1 || where == 1, where == -1 || where == 2,
                    out Vertex v, out Edge e, out Polygon p, out Vector3 vPt, out Vector3 ePt, out Vector3 pPt);
                switch (where)
                {
                    case 0: item = v; pt = vPt; break;
                    case 1: item = e; pt = ePt; break;
                    case 2: item = p; pt = pPt; break;
                    default:
                        GetTopMostItem(dismissWirePolygonCondition, getNearEyeObj, x, y, tol, allowHiddenVertex, v, e, p, vPt, ePt, pPt, out item, out pt);
                        break;
                }
                if (item != null && ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects && OccludedByRetopoReference(x, y, item, pt))
                    item = null;
            }

            /// <summary>
            /// Edit > Preference's retopo reference occlusion: a retopology reference surface under
            /// (x, y) that lies nearer the eye than the item's point (pt, in its mesh's space) by
            /// more than a hundredth of its distance, since retopo items lie on that surface,
            /// hides the item from selection and snapping.
            /// </summary>
            private bool OccludedByRetopoReference(float x, float y, object item, Vector3 pt)
            {
                BaseComponent component = item is BaseVertex ? ((BaseVertex)item).component : item is BaseEdge ? ((BaseEdge)item).component : ((BasePolygon)item).component;
                pt = Vector3.TransformCoordinate(pt, ((Component)component).frame.CombinedTransformationMatrix);
                SceneExplorerControl sceneExplorer = modelDesigner.sceneExplorerControl;
                if (sceneExplorer.retopoReferenceObjects.Count == 0)
                    return false;
                Vector3 org, dir, hit;
                Polygon poly;
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out org, out dir);
                sceneExplorer.GetNonScreenIntersectPoint(sceneExplorer.retopoReferenceObjects, null, null, org, dir, out poly, out hit);
                if (poly == null)
                    return false;
                Vector3 eye = modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                float distance = (pt - eye).Length();
                return (hit - eye).Length() < distance - distance * 0.01f;
            }

            public void DetectItem(bool canUseEmbree, bool dismissWirePolygonCondition, bool getNearEyeObj, Component component, float x, float y, bool isFineDetection, int where, out object item, out Vector3 pt)
            {
                DetectItem(canUseEmbree, getNearEyeObj, dismissWirePolygonCondition, false, true, false, false, component, x, y, isFineDetection, where, out item, out pt);
            }

            public void DetectItem(bool dismissWirePolygonCondition, bool getNearEyeObj, Component component, float x, float y, int where, out object item, out Vector3 pt)
            {
                DetectItem(false, dismissWirePolygonCondition, getNearEyeObj, component, x, y, false, where, out item, out pt);
            }

            public void DetectItem(Component component, float x, float y, int where, out object item, out Vector3 pt)
            {
                DetectItem(false, true, component, x, y, where, out item, out pt);
            }

            public void DetectItem(float x, float y, int where, out object item)
            {
                DetectItem(null, x, y, where, out item, out Vector3 pt);
            }

            public void DetectPolygon(bool getNearEyeObj, bool detectAllSelectedObject, float x, float y, bool isFineDetection, out object item)
            {
                DetectItem(false, getNearEyeObj, false, !detectAllSelectedObject, detectAllSelectedObject, false, false, null, x, y, isFineDetection, 2, out item, out Vector3 pt);
            }

            public void DetectPolygon(Component component, float x, float y, out object item, out Vector3 pt)
            {
                DetectItem(component, x, y, 2, out item, out pt);
            }

            /// <summary>The world point of the item under (x, y), null when nothing is there.</summary>
            public ReferenceVector3 DetectPoint(float x, float y, out object refObject)
            {
                DetectItem(null, x, y, -1, out refObject, out Vector3 pt);
                if (refObject == null)
                    return null;
                return new ReferenceVector3(pt);
            }

            public object DetectVertexByEmbree_Scene(float x, float y, out Vector3 snapPt, bool detectAllVisibleObject)
            {
                DetectItem(false, true, false, detectAllVisibleObject, true, false, false, null, x, y, false, 0, out object item, out snapPt);
                return item;
            }

            public object DetectEdgeByEmbree_Scene(float x, float y, out Vector3 snapPt)
            {
                DetectItem(false, true, false, true, true, false, false, null, x, y, false, 1, out object item, out snapPt);
                return item;
            }

            /// <summary>Adds to points the world point under the cursor, for the camera to focus on.</summary>
            public void GetCameraFocusPoint(float x, float y, ArrayList points)
            {
                DetectItem(null, x, y, -1, out object item, out Vector3 pt);
                if (item != null)
                    points.Add(pt);
            }

            #endregion

            #region rendering

            /// <summary>
            /// Moves a point a little towards the eye so it is drawn (and sorted) in front of the
            /// retopology reference surface it lies on.
            /// </summary>
            public static Vector3 AdvanceVertexRenderPositionInView_Static(ModelDesigner modelDesigner, Vector3 pos, bool towardsEye)
            {
                Vector3 eye = modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                Vector3 toEye = eye - pos;
                float dist = toEye.Length();
                if (dist < 1e-6f)
                    return pos;
                float step = Math.Min(dist * 0.002f, dist * 0.5f);
                return pos + toEye * ((towardsEye ? step : -step) / dist);
            }

            public Vector3 AdvanceVertexRenderPositionInView(Vector3 pos)
            {
                if (!modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                    return pos;
                return AdvanceVertexRenderPositionInView_Static(modelDesigner, pos, true);
            }

            private bool ProjectToScreen(Vector3 world, Matrix viewProj, out Vector4 scr)
            {
                Vector3 ndc = Vector3.TransformCoordinate(world, viewProj);
                SlimDX.Direct3D9.Viewport vp = modelDesigner.graphicWindow.device.Viewport;
                scr = new Vector4(vp.X + (ndc.X + 1f) * 0.5f * vp.Width, vp.Y + (1f - ndc.Y) * 0.5f * vp.Height, ndc.Z, 1f);
                return ndc.Z >= 0f && ndc.Z <= 1f;
            }

            private Matrix ViewProjection
            {
                get { return modelDesigner.graphicWindow.matView * modelDesigner.graphicWindow.matProj; }
            }

            private static Vector3 WorldPosOf(BaseVertex v)
            {
                return Vector3.TransformCoordinate(WorldPos(v), ((Component)v.component).frame.CombinedTransformationMatrix);
            }

            private void DrawSquares(ArrayList scrPts, float size, int color)
            {
                if (scrPts.Count == 0)
                    return;
                float h = size * 0.5f;
                CustomVertex.TransformedColored[] tris = new CustomVertex.TransformedColored[scrPts.Count * 6];
                for (int i = 0; i < scrPts.Count; i++)
                {
                    Vector4 p = (Vector4)scrPts[i];
                    Vector4 a = new Vector4(p.X - h, p.Y - h, p.Z, 1f), b = new Vector4(p.X + h, p.Y - h, p.Z, 1f);
                    Vector4 c = new Vector4(p.X - h, p.Y + h, p.Z, 1f), d = new Vector4(p.X + h, p.Y + h, p.Z, 1f);
                    tris[i * 6 + 0] = new CustomVertex.TransformedColored(a, color);
                    tris[i * 6 + 1] = new CustomVertex.TransformedColored(b, color);
                    tris[i * 6 + 2] = new CustomVertex.TransformedColored(c, color);
                    tris[i * 6 + 3] = new CustomVertex.TransformedColored(b, color);
                    tris[i * 6 + 4] = new CustomVertex.TransformedColored(d, color);
                    tris[i * 6 + 5] = new CustomVertex.TransformedColored(c, color);
                }
                modelDesigner.graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
                modelDesigner.graphicWindow.device.SetTexture(0, null);
                modelDesigner.graphicWindow.device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList, tris.Length / 3, tris);
            }

            private void DrawLines(ArrayList scrPts, int color)
            {
                if (scrPts.Count < 2)
                    return;
                CustomVertex.TransformedColored[] lines = new CustomVertex.TransformedColored[scrPts.Count];
                for (int i = 0; i < scrPts.Count; i++)
                    lines[i] = new CustomVertex.TransformedColored((Vector4)scrPts[i], color);
                modelDesigner.graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
                modelDesigner.graphicWindow.device.SetTexture(0, null);
                modelDesigner.graphicWindow.device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList, lines.Length / 2, lines);
            }

            private void AddEdgeLine(ArrayList scrPts, Edge edge, Matrix viewProj)
            {
                Vector4 a, b;
                bool inA = ProjectToScreen(AdvanceVertexRenderPositionInView(WorldPosOf(BaseEdge.GetVertA(edge))), viewProj, out a);
                bool inB = ProjectToScreen(AdvanceVertexRenderPositionInView(WorldPosOf(BaseEdge.GetVertB(edge))), viewProj, out b);
                if (inA || inB)
                {
                    scrPts.Add(a);
                    scrPts.Add(b);
                }
            }

            /// <summary>Draws a square of size pixels at the world point, color with the given alpha.</summary>
            public void RenderPoint(Vector3 pos, Matrix viewProj, float size, int color, int alpha, bool depthTest)
            {
                Vector4 scr;
                if (!ProjectToScreen(pos, viewProj, out scr))
                    return;
                if (!depthTest)
                    scr.Z = 0f;
                DrawSquares(new ArrayList { scr }, size, Color.FromArgb(alpha, Color.FromArgb(color)).ToArgb());
            }

            public void RenderPoint(Vector3 pos, Matrix viewProj, float size, int color, int alpha)
            {
                RenderPoint(pos, viewProj, size, color, alpha, true);
            }

            /// <summary>Draws the world points (Vector3 or ReferenceVector3) in the highlight color.</summary>
            public void RenderPoints(ArrayList points)
            {
                Matrix viewProj = ViewProjection;
                ArrayList scr = new ArrayList();
                foreach (object o in points)
                {
                    Vector3 p = o is ReferenceVector3 ? ((ReferenceVector3)o).v : (Vector3)o;
                    if (ProjectToScreen(p, viewProj, out Vector4 s))
                        scr.Add(s);
                }
                DrawSquares(scr, 6f, AbstractGraphicWindow.modelHighlightColor.ToArgb());
            }

            public void RenderEdge(Edge edge, Matrix viewProj)
            {
                ArrayList scr = new ArrayList();
                AddEdgeLine(scr, edge, viewProj);
                DrawLines(scr, AbstractGraphicWindow.modelHighlightColor.ToArgb());
            }

            /// <summary>Draws edges in the second highlight color; the selected one, if given, in the first.</summary>
            public void RenderSecondHighlightEdges(ArrayList edges, Edge selectedEdge)
            {
                Matrix viewProj = ViewProjection;
                ArrayList scr = new ArrayList();
                foreach (Edge e in edges)
                    if (e != selectedEdge)
                        AddEdgeLine(scr, e, viewProj);
                DrawLines(scr, Color.Orange.ToArgb());
                if (selectedEdge != null)
                    RenderEdge(selectedEdge, viewProj);
            }

            public void RenderSecondHighlightVertices(ArrayList vertices)
            {
                Matrix viewProj = ViewProjection;
                ArrayList scr = new ArrayList();
                foreach (BaseVertex v in vertices)
                    if (ProjectToScreen(AdvanceVertexRenderPositionInView(WorldPosOf(v)), viewProj, out Vector4 s))
                        scr.Add(s);
                DrawSquares(scr, 6f, Color.Orange.ToArgb());
            }

            private void RenderPolygonOutline(Polygon poly, int color)
            {
                Matrix viewProj = ViewProjection;
                ArrayList scr = new ArrayList();
                BaseVertex[] vs = BasePolygon.GetVertexArray(poly);
                for (int i = 0; i < vs.Length; i++)
                {
                    if (ProjectToScreen(AdvanceVertexRenderPositionInView(WorldPosOf(vs[i])), viewProj, out Vector4 a) |
                        ProjectToScreen(AdvanceVertexRenderPositionInView(WorldPosOf(vs[(i + 1) % vs.Length])), viewProj, out Vector4 b))
                    {
                        scr.Add(a);
                        scr.Add(b);
                    }
                }
                DrawLines(scr, color);
            }

            /// <summary>Outlines the polygon (of a subdivision mesh) a cut runs through.</summary>
            public void RenderSubdivisionPolygons(Polygon poly)
            {
                RenderPolygonOutline(poly, Color.Orange.ToArgb());
            }

            /// <summary>Outlines the highlighted polygon, in the second highlight color when asked.</summary>
            public void RenderPolygon(Polygon poly, bool depthIgnored, bool secondHighlight)
            {
                if (poly != null)
                    RenderPolygonOutline(poly, secondHighlight ? Color.Orange.ToArgb() : AbstractGraphicWindow.modelHighlightColor.ToArgb());
            }

            #endregion
        }
    }
}
