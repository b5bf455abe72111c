using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The designer's links to its form and window, its managers, its tools, the character lists
    /// of the scene and the selection/cursor state the tools share.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Flags the designer raises for the next redraw/update pass.
        /// </summary>
        public partial class ChangeFlags
        {
            public bool selectionChanged;
            public bool actionCanceled;
            public bool transformChanged;
            public bool updateListSelectionFromPolygonSelectionDisabled;
        }

        #region Form, window and managers

        public AnimationDesignForm mainForm;
        public AnimationDesignGraphicWindow graphicWindow;
        public UndoRedoManager undoRedoManager;
        public TransformManager transformManager;
        public StreamLineEngine streamLineEngine;
        public RadialMenuManager radialMenuManager;
        public ShortCutToolManager shortCutToolManager;
        public SceneExplorerControl sceneExplorerControl;
        public ChangeFlags changeFlags = new ChangeFlags();
        public ProcessStateForm selectRetopoOffsetPolysForm;

        #endregion

        #region Tools

        public ExtrudeEdgeOp extrudeEdgeOp;
        public ExtrudePolygonOp extrudePolygonOp;
        public ChamferEdgeOp chamferEdgeOp;
        public ConnectEdgeOp connectEdgeOp;
        public TweakOp tweakOp;
        public SliceOperation sliceOperation;
        public EdgeSubdCreaseOp edgeSubdCreaseOp;
        public MoveCurvePointOp moveCurvePointOp;
        public PolygonCreateOp polygonCreateOp;
        public TransformWorkplaneOp transformWorkplaneOp;
        public VertexPathModifyOp vertexPathModifyOp;
        public VertexPathModifyOpSimple vertexPathModifyOpSimple;
        public VertexPathModifyOp_Twist vertexPathModifyOp_Twist;
        public VertexPathModifyOp_Taper vertexPathModifyOp_Taper;
        public VertexPathRigOp vertexPathRigOp;
        public SubDivisionEdgeSelectOp subDivisionEdgeSelectOp;
        public EdgePathSelectOp edgePathSelectOp;
        public CharacterPivotOp characterPivotOp;
        public GroupPivotOp groupPivotOp;
        public CharacterListOp characterListOp;
        public BorderCapHoleOp borderCapHoleOp;
        public BorderBridgeOp borderBridgeOp;
        public UVUnwrapOp uvUnwrapOp;
        public CreateTextOp createTextOp;
        /// <summary>Tools that show a visual (floating) control.</summary>
        public ArrayList visualTools = new ArrayList();

        public BaseModelingOperation currentOperation;

        /// <summary>
        /// The active tool. Setting another tool exits the old one first and then begins the new
        /// one, and the smart tips turn to it (over the viewport once the cursor rests there, unless
        /// the Smart Tips window is in view); setting the active tool again does nothing.
        /// </summary>
        public BaseModelingOperation CurrentOperation
        {
            get { return this.currentOperation; }
            set
            {
                if (this.currentOperation == value) return;
                BaseModelingOperation old = this.currentOperation;
                this.currentOperation = value;
                if (old != null) old.Exit();
                // a manipulator part picked before belongs to no tool: the new one picks its own
                this.transformManager.DeactivateGizmo();
                if (value != null) value.Begin();
                this.changeFlags.selectionChanged = true;
                if (this.mainForm.SmartTipsInView) this.graphicWindow.OnSmartTipsContentsChanged();
                else this.graphicWindow.ShowSmartTips(false, true);
            }
        }

        #endregion

        #region Characters

        // The scene's characters, by kind.
        public ArrayList meshSplineCharacters = new ArrayList();
        public ArrayList instanceCharacters = new ArrayList();
        public ArrayList latticeCharacters = new ArrayList();
        public ArrayList cameraCharacters = new ArrayList();
        public ArrayList guidlineCharacters = new ArrayList();

        public CharacterHolder characterCurrent;

        public CharacterHolder CharacterCurrent
        {
            get { return this.characterCurrent; }
            set
            {
                if (this.characterCurrent == value) return;
                this.characterCurrent = value;
                this.changeFlags.selectionChanged = true;
            }
        }

        /// <summary>The character of the current holder.</summary>
        public Character SelectedCharacter
        {
            get { return this.characterCurrent != null ? this.characterCurrent.character : null; }
        }

        public FrameDerived SelectedFrame;

        /// <summary>Every character of the scene: meshes and splines, instances, lattices, cameras and guide lines.</summary>
        public ArrayList AllCharacters
        {
            get
            {
                ArrayList all = new ArrayList();
                foreach (ArrayList list in new ArrayList[] { meshSplineCharacters, instanceCharacters, latticeCharacters, cameraCharacters, guidlineCharacters })
                {
                    foreach (object ch in list)
                    {
                        if (!all.Contains(ch)) all.Add(ch);
                    }
                }
                return all;
            }
        }

        public ArrayList AllSelectedCharacters
        {
            get { return CharactersWhere(AllCharacters, ch => ch.Selected); }
        }

        /// <summary>Mesh characters of the scene.</summary>
        public ArrayList AllModelCharacters
        {
            get { return CharactersWhere(meshSplineCharacters, ch => ch.isMeshObject); }
        }

        /// <summary>The characters of list that keep passes, in list order.</summary>
        private static ArrayList CharactersWhere(ArrayList list, Predicate<CharacterHolder> keep)
        {
            ArrayList a = new ArrayList();
            foreach (CharacterHolder ch in list)
            {
                if (keep(ch)) a.Add(ch);
            }
            return a;
        }

        private static bool IsEditable(CharacterHolder ch)
        {
            return ch.IsVisible && !ch.freezed;
        }

        /// <summary>Visible, unfrozen mesh characters.</summary>
        public ArrayList AllEditableMeshCharacters
        {
            get { return CharactersWhere(meshSplineCharacters, ch => ch.isMeshObject && IsEditable(ch)); }
        }

        public ArrayList AllSelectedEditableMeshCharacters
        {
            get { return CharactersWhere(AllEditableMeshCharacters, ch => ch.Selected); }
        }

        /// <summary>The editable mesh (the base mesh of a subdivided one) of each enabled component of the selected editable meshes.</summary>
        public ArrayList AllSelectedEditableMeshes
        {
            get
            {
                ArrayList meshes = new ArrayList();
                foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                {
                    foreach (Component c in ch.components)
                    {
                        if (!c.Disabled) meshes.Add(c.Subdivided ? c.baseMeshComponent : c);
                    }
                }
                return meshes;
            }
        }

        /// <summary>Visible, unfrozen spline characters.</summary>
        public ArrayList AllVisibleEditableSplineCharacters
        {
            get { return CharactersWhere(meshSplineCharacters, ch => !ch.isMeshObject && IsEditable(ch)); }
        }

        public ArrayList AllSelectedEditableSplineCharacters
        {
            get { return CharactersWhere(AllVisibleEditableSplineCharacters, ch => ch.Selected); }
        }

        /// <summary>Names of all characters, for making new names unique.</summary>
        public ArrayList AllExitingCharacterNames
        {
            get
            {
                ArrayList names = new ArrayList();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    names.Add(ch.name);
                }
                return names;
            }
        }

        /// <summary>The holder whose character owns frame, or null.</summary>
        public CharacterHolder FrameCharacterHolder(Frame frame)
        {
            if (frame == null) return null;
            foreach (CharacterHolder ch in AllCharacters)
            {
                if (ch.CharacterObject == null || ch.CharacterObject.allFrames == null) continue;
                foreach (FrameDerived f in ch.CharacterObject.allFrames)
                {
                    if ((Frame)f == frame) return ch;
                }
            }
            return null;
        }

        #endregion

        #region Modes and shared state

        public ObjectMode currentObjectMode = ObjectMode.body;
        /// <summary>The mode before the current one, which a subobject type hotkey may toggle back to.</summary>
        public ObjectMode previousObjectMode = ObjectMode.body;

        /// <summary>The element mode; changing it shows the mode's panel and menu sections and flags the selection as changed.</summary>
        public ObjectMode CurrentObjectMode
        {
            get { return this.currentObjectMode; }
            set
            {
                if (this.currentObjectMode == value) return;
                this.previousObjectMode = this.currentObjectMode;
                this.currentObjectMode = value;
                // Edit > Preference: Multi-Selection turned off on object mode changed.
                if (MultiSelectionTurnedOffOnModeChanged) this.mainForm.SetStreamLineEngineMode(1);
                this.ShowModControl(value);
                // The menus and the second menu row show the sections of the new mode.
                this.SetGUIBaseOnObjectMode_MenuItem(value);
                this.mainForm.modellingControlBottomBar.SetGUIBaseOnObjectMode();
                this.SetObjectModeMenuChecks();
                this.changeFlags.selectionChanged = true;
            }
        }

        /// <summary>Ticks the item of the current mode in Selection > Selection Modes (the form lists them as check items) and its mode button.</summary>
        public void SetObjectModeMenuChecks()
        {
            this.mainForm.mnuSetObjectMode.Checked = this.currentObjectMode == ObjectMode.body;
            this.mainForm.mnuSetMeshMode.Checked = this.currentObjectMode == ObjectMode.component;
            this.mainForm.mnuSetPolygonMode.Checked = this.currentObjectMode == ObjectMode.polygon;
            this.mainForm.mnuSetEdgeMode.Checked = this.currentObjectMode == ObjectMode.edge;
            this.mainForm.mnuSetVertexMode.Checked = this.currentObjectMode == ObjectMode.vertex;
            this.mainForm.mnuSetBoneMode.Checked = this.currentObjectMode == ObjectMode.bone;
            // The mode buttons of the Visual Tools window do not check themselves.
            ModelDesignMainControl mc = this.mainForm.modelDesignMainControl;
            mc.cbxModBody.Checked = this.mainForm.mnuSetObjectMode.Checked;
            mc.cbxModComponent.Checked = this.mainForm.mnuSetMeshMode.Checked;
            mc.cbxModPolygon.Checked = this.mainForm.mnuSetPolygonMode.Checked;
            mc.cbxModEdge.Checked = this.mainForm.mnuSetEdgeMode.Checked;
            mc.cbxModVertex.Checked = this.mainForm.mnuSetVertexMode.Checked;
            mc.cbxModBone.Checked = this.mainForm.mnuSetBoneMode.Checked;
        }

        /// <summary>Symmetric editing follows the symmetry box of the modeling bottom bar.</summary>
        public bool IsSymmetryFlagOn
        {
            get
            {
                return this.mainForm != null && this.mainForm.modellingControlBottomBar != null
                    && this.mainForm.modellingControlBottomBar.cbxSymmetry.Checked;
            }
        }

        public SelectionOperator selectionOperator = SelectionOperator.replace;

        /// <summary>True while a selection operator other than replace is held.</summary>
        public bool IsAnySelectionOperatorOn
        {
            get { return this.selectionOperator != SelectionOperator.replace; }
        }

        /// <summary>
        /// Sets the selection operator a click or marquee merges with from the held keys: Shift
        /// adds, the exclude key (Ctrl) removes, Shift with Ctrl toggles, none replaces.
        /// </summary>
        public void UpdateSelectionOperator(KeyboardControler keys)
        {
            bool shift = keys.IsKeyDown(Keys.ShiftKey);
            if (shift && keys.IsKeyDown(Keys.ControlKey)) this.selectionOperator = SelectionOperator.toggle;
            else if (this.shortCutToolManager.shortCutExcludeSelectionOp.Activated) this.selectionOperator = SelectionOperator.exclude;
            else if (shift) this.selectionOperator = SelectionOperator.include;
            else this.selectionOperator = SelectionOperator.replace;
        }

        /// <summary>Blocks user input handling while a process runs.</summary>
        public bool UIProcessBlocked;
        public bool ConvertSelectionOnObjectModeChangedDisabled;
        public bool cancelingActionCommandIsExecuting;
        public bool usingRealTimeSelection;
        public bool realTimeSelectionFinished = true;
        public bool symmetryShowRequired;
        public bool symmetryShowJustSet;
        public bool meshHierarchyModeUIHidden;
        public bool updatePaintPixelPositionRequired;
        public bool isolateOn_Polygon;
        public bool loopSlided;
        public bool ExcludeSelectedSplineInSnapping;
        public bool SceneModified;
        public Cull ObjectCullMode = Cull.Counterclockwise;

        // Last point-selected elements, used to extend loops and paths from them.
        public Vertex prevPointSelectedVertex;
        public Vertex prevPointSelectedVertex2;
        public Vertex prevPointSelectedVertexInternal;
        public Edge prevPointSelectedEdge;
        public Edge prevPointSelectedEdge2;
        public Edge prevPointSelectedEdgeInternal;
        public Polygon prevPointSelectedQuadPoly2;
        public Polygon prevPointSelectedQuadPolyInternal;
        /// <summary>Hash code of the polygon filled last.</summary>
        public int lastFilledPolygon;

        private LoopSlideInfo loopSlideInfoInternal;
        public EdgeCreaseInfoCopy[] edgeCreaseInfoCopys;
        /// <summary>Offset of the last measurement, used by the move-by-measurement commands.</summary>
        public ReferenceVector3 refLastMeasurement;
        public Point generalMousePtMark;

        // Cursors the tools show over elements.
        public Cursor hasVertexCursor = Cursors.Cross;
        public Cursor hasEdgeCursor = Cursors.Cross;
        public Cursor hasComponentCursor = Cursors.Hand;
        public Cursor vertexWeldCursor = Cursors.Cross;
        public Cursor cursorExtrudeCursor = Cursors.SizeAll;
        public Cursor chamferCursor = Cursors.SizeAll;
        public Cursor insetCursor = Cursors.SizeAll;

        #endregion

        #region Preferences, HUD and queries

        // Preferences set from the preference table and the options form.
        public bool ProportionalSubobjectSlide;
        public bool LoadViewportLayoutFromFile;
        public bool LoadLightSettingsFromFile;
        public bool ClearViewportLayoutOnNewScene;
        public bool ClearClipboardOnShutDown;
        public bool SoftSelectionEnabled;
        public float SoftSelectionFallout = 1f;
        /// <summary>Region selection takes elements crossing the region, not only those inside it.</summary>
        public bool crossingSelection;
        public SelectionOperator regionSelectionOperator = SelectionOperator.replace;

        /// <summary>Screen data of the scene must be rebuilt before the next hit test/draw.</summary>
        public bool updateScrDataRequired;
        public bool updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted;
        /// <summary>Symmetry axis plane shown while its shortcut is held, -1 for none.</summary>
        public int temporaryAxisPlaneToShow = -1;
        public bool symmetryAxisOptionJusetSet;

        public IRadialMenuProvider RadialMenuProvider
        {
            get { return this.radialMenuManager; }
        }

        public IUndoRedo UndoRedoer
        {
            get { return this.undoRedoManager as IUndoRedo; }
        }

        /// <summary>Marquee selection is started with the left mouse button.</summary>
        public bool IsValidMarqueeSelectionMouseButton(MouseButtons button)
        {
            return button == MouseButtons.Left;
        }

        /// <summary>True when a visible mesh character exists.</summary>
        public bool HasMeshObjectToRender()
        {
            foreach (CharacterHolder ch in AllModelCharacters)
            {
                if (ch.IsVisible) return true;
            }
            return false;
        }

        /// <summary>Selected mesh characters, which can show a MatCap material.</summary>
        public ArrayList AllSelectedMatCapCapableCharacters
        {
            get { return CharactersWhere(AllModelCharacters, ch => ch.Selected); }
        }

        /// <summary>Number of selected polygons with more than four vertices on the selected meshes.</summary>
        public int NumNgonsSelection
        {
            get
            {
                int n = 0;
                foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                {
                    foreach (BaseComponent c in ch.components)
                    {
                        BaseComponent m = c.mostSubDivisionMeshComponent;
                        for (int i = 0; i < m.ar_Polys.Length; i++)
                        {
                            if (m.ar_Polys[i] != null && m.ar_Polys[i].selected && m.ar_PolyVertexInfos[i].numVertexs_XXX > 4) n++;
                        }
                    }
                }
                return n;
            }
        }

        /// <summary>Exits the active tool, leaving none active.</summary>
        public void CloseCurrentOperation()
        {
            this.CurrentOperation = null;
        }

        #endregion

        #region Cycling filters, radial menu and selection clearing

        // Options the cycle shortcuts skip: true at index i leaves option i out of the cycle.
        public bool[] CycleObjectModeFilterFlags = new bool[6];
        public bool[] CycleManipulatorPositionStyleFilterFlags = new bool[6];
        public bool[] CycleManipulatorOrientationStyleFilterFlags = new bool[6];
        public bool[] CycleObjectIndividualShadingFilterFlags = new bool[4];
        public bool[] CycleShadingFilterFlags = new bool[3];

        /// <summary>Shows hotkeyString beside the named item of a radial menu group.</summary>
        public void SetRadialMenuHotKeyString(string groupName, string menuItemName, string hotkeyString)
        {
            if (this.radialMenuManager != null)
            {
                this.radialMenuManager.SetHotKeyString(groupName, menuItemName, hotkeyString);
            }
        }

        /// <summary>
        /// Unselects the vertices, edges and polygons of the selected meshes. Returns true when
        /// something was selected and has been cleared.
        /// </summary>
        public bool ClearSelection()
        {
            bool cleared = false;
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                foreach (object o in ch.components)
                {
                    Component c = o as Component;
                    if (c == null) continue;
                    bool any = c.hasSelectedVertices;
                    for (int i = 0; !any && i < c.ar_Edges.Length; i++) any = c.ar_Edges[i] != null && c.ar_Edges[i].selected;
                    for (int i = 0; !any && i < c.ar_Polys.Length; i++) any = c.ar_Polys[i] != null && c.ar_Polys[i].selected;
                    if (!any) continue;
                    c.ClearItemSelection();
                    cleared = true;
                }
            }
            if (cleared) this.changeFlags.selectionChanged = true;
            return cleared;
        }

        #endregion

        #region Point selection state

        public BooleanOp booleanOp;
        public ComponentMergeOp componentMergeOp;
        public ComponentNormalMapOp componentNormalMapOp;
        public SetBackgroundImageOp setBackgroundImageOp;
        public InsertCurvePointOp insertCurvePointOp;

        /// <summary>Longest gap, in seconds, between two clicks that still makes a double click.</summary>
        public static float DoubleClickSelectTime = 0.5f;
        /// <summary>Largest normal angle, in degrees, for select-similar by facing.</summary>
        public static float SelectSimilarThresholdNormal = 30f;
        public SelectionOperator pointSelectionOperator = SelectionOperator.replace;
        public SelectionOperator DoubleClickSelectionOperator = SelectionOperator.include;
        /// <summary>Edit > Preference's keyless contextual selection operator: a click removes a selected item and adds an unselected one.</summary>
        public bool UseInitialUnderCursorItemSelectStateForSelectionOperator
        {
            get { return AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator; }
        }
        public static bool SwitchObjectCycleSelectionFromMMBToLMB;
        public bool singleMouseSelectionDisabled;
        public bool singlePointSelectionDisabled;
        public bool singelePointSelectionMade;
        public bool noOtherPolySelectedOnPrevPolyClick;
        public bool selectingObjects;
        public bool selectAtPtFlag;
        public bool isInSilhouetteState;
        public bool isInPreviewState;

        // Last clicked elements with click time and button, for double clicks and loop extension.
        public Vertex lastSelectedVertex;
        public Vertex lastSelectedVertex2;
        public Polygon prevPointSelectedQuadPoly;
        public CharacterHolder prevPointSelectedObject;
        public CharacterHolder lastClickedCurveObj;
        public ReferenceInt lastPtSelectedObject;
        public int lastPointSelectObjectIndex = -1;
        public int lastPointSelectComponentIndex = -1;
        public float prevPointSelectedVertexSelectedTime, prevPointSelectedEdgeSelectedTime, prevPointSelectedQuadPolySelectedTime, prevPointSelectedObjectSelectedTime;
        public float splineVertexPrevSelectTime;
        public float lastClickedCurveObjTime;
        public MouseButtons prevPointSelectedVertexMouseBtn, prevPointSelectedVertexMouseBtn2;
        public MouseButtons prevPointSelectedEdgeMouseBtn, prevPointSelectedEdgeMouseBtn2;
        public MouseButtons prevPointSelectedQuadPolyMouseBtn, prevPointSelectedQuadPolyMouseBtn2;
        public MouseButtons prevPointSelectedObjectMouseBtn;

        /// <summary>Switches the element mode (menu and shortcut entry) and redraws.</summary>
        public void SetObjectMode(ObjectMode mode)
        {
            this.CurrentObjectMode = mode;
            if (this.graphicWindow != null) this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// A subobject type's item (and hotkey) of Selection > Selection Modes: pressed again in
        /// that type, it goes back to the type before it or to object mode when Edit > Preference
        /// allows it.
        /// </summary>
        private void SetSubobjectMode(ObjectMode mode)
        {
            if (this.currentObjectMode == mode && AllowSuobjectTypeHotkeyToggleBetweenPreviousType) mode = this.previousObjectMode;
            else if (this.currentObjectMode == mode && AllowSuobjectTypeHotkeyToggleBetweenObjectType) mode = ObjectMode.body;
            SetObjectMode(mode);
        }

        #endregion

        #region Scene and selection counts for the HUD

        /// <summary>
        /// Counts over the mesh characters: [0] objects, [1] meshes, [2] vertices, [3] edges,
        /// [4] polygons, [5] triangles. With selectedOnly, only the selected objects and their
        /// selected meshes and elements (a vertex at weight 1) are counted.
        /// </summary>
        private int[] CountMeshContents(bool selectedOnly)
        {
            int[] n = new int[6];
            foreach (CharacterHolder ch in AllModelCharacters)
            {
                if (selectedOnly && !ch.Selected) continue;
                n[0]++;
                foreach (object o in ch.components)
                {
                    BaseComponent c = o as BaseComponent;
                    if (c == null) continue;
                    if (!selectedOnly || c.selected) n[1]++;
                    foreach (BaseVertex v in c.ar_Vertexs)
                    {
                        if (v != null && (!selectedOnly || (v is Vertex && ((Vertex)v).weight == 1f))) n[2]++;
                    }
                    foreach (BaseEdge e in c.ar_Edges)
                    {
                        if (e != null && (!selectedOnly || e.selected)) n[3]++;
                    }
                    for (int i = 0; i < c.ar_Polys.Length; i++)
                    {
                        BasePolygon p = c.ar_Polys[i];
                        if (p == null || (selectedOnly && !p.selected)) continue;
                        n[4]++;
                        n[5] += Math.Max(0, c.ar_PolyVertexInfos[i].numVertexs_XXX - 2);
                    }
                }
            }
            return n;
        }

        public string strObjectsScene { get { return CountMeshContents(false)[0].ToString(); } }
        public string strMeshesScene { get { return CountMeshContents(false)[1].ToString(); } }
        public string strVerticesScene { get { return CountMeshContents(false)[2].ToString(); } }
        public string strEdgesScene { get { return CountMeshContents(false)[3].ToString(); } }
        public string strPolygonsScene { get { return CountMeshContents(false)[4].ToString(); } }
        public string strFacesScene { get { return CountMeshContents(false)[5].ToString(); } }
        public string strObjectsSelection { get { return CountMeshContents(true)[0].ToString(); } }
        public string strMeshesSelection { get { return CountMeshContents(true)[1].ToString(); } }
        public string strVerticesSelection { get { return CountMeshContents(true)[2].ToString(); } }
        public string strEdgesSelection { get { return CountMeshContents(true)[3].ToString(); } }
        public string strPolygonsSelection { get { return CountMeshContents(true)[4].ToString(); } }
        public string strFacesSelection { get { return CountMeshContents(true)[5].ToString(); } }

        #endregion

        #region Small queries

        /// <summary>True while the workplane tool is the active tool.</summary>
        public bool IsWorkplaneOpOn
        {
            get { return this.currentOperation != null && this.currentOperation == this.transformWorkplaneOp; }
        }

        /// <summary>Subdivision level of the current mesh object (levels above its base mesh), or empty.</summary>
        public string SelectedObjectSubdLevel
        {
            get
            {
                if (this.characterCurrent == null || !this.characterCurrent.isMeshObject || this.characterCurrent.components.Count == 0) return "";
                BaseComponent c = ((BaseComponent)this.characterCurrent.components[0]).baseMeshComponent;
                int level = 0;
                while (c.subdivisionComponent != null)
                {
                    c = c.subdivisionComponent;
                    level++;
                }
                return level.ToString();
            }
        }

        #endregion
    }
}
