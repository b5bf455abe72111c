using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Links the designer to its window and form, then creates its managers and tools. The
        /// managers come first because the tools read them while they are built; the shortcut
        /// commands come last because they refer to the tools.
        /// </summary>
        public ModelDesigner(AnimationDesignGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
            this.mainForm = (AnimationDesignForm)graphicWindow.mainForm;
            // Subdivision comes on at the Startup subdivision level until a level is picked (the
            // preferences read at start-up set both).
            PresetSubdivisionLevel = startupSubdivisionLevel;

            this.undoRedoManager = new UndoRedoManager(this);
            this.transformManager = new TransformManager(this);
            this.snappingManager = new SnappingManager(this);
            this.instanceManager = new InstanceManager(this);
            this.skinManager = new SkinManager(this);
            this.sceneMiscInfo = new SceneMiscInfo(graphicWindow);
            this.backGroundImageManager = new BackGroundImageManager(this);
            this.visualToolFloatControl = new VisualToolFloatControl();
            this.streamLineToolOptionControl = new StreamLineToolOptionControl();

            // The scene explorer fills its docking window.
            this.sceneExplorerControl = new SceneExplorerControlDerived(this.mainForm);
            if (this.mainForm.dockPanelSceneExplorer != null)
            {
                Control host = this.mainForm.dockPanelSceneExplorer.ControlContainer;
                if (host == null) host = this.mainForm.dockPanelSceneExplorer;
                this.sceneExplorerControl.Dock = DockStyle.Fill;
                host.Controls.Add(this.sceneExplorerControl);
            }

            // The material library fills its docking window from the start.
            _ = this.materialLibraryControl;

            // The transform manager reads snapping and pivot options from the form's bottom bar.
            this.transformManager.modellingControlBottomBar = this.mainForm.modellingControlBottomBar;
            this.transformManager.HookTransformList();
            this.HookMathSelection();

            // The numeric move/rotate/scale input sits in its (auto-scrolling) docking window and
            // follows that window's width.
            this.transformManager.manipulationInputControl = new ManipulationInputControl(this.mainForm);
            this.transformManager.HookManipulationInput();
            if (this.mainForm.dockPanelManipulationInput != null)
            {
                Control host = this.mainForm.dockPanelManipulationInput.ControlContainer;
                if (host == null) host = this.mainForm.dockPanelManipulationInput;
                host.Controls.Add(this.transformManager.manipulationInputControl);
                this.transformManager.manipulationInputControl.SetSizeEventControl();
            }

            // Soft selection reads its falloff from the form's soft selection panel.
            SoftSelectionControl softSelectionControl = this.mainForm.modellingSoftSelectionControl;
            this.softSelectionClerk = new VertexSoftSelectionClerk(softSelectionControl.panelCurve, softSelectionControl.cbxVertexSoftSelectionEnable,
                softSelectionControl.nudFallOut, softSelectionControl.panelWeightParent_FallOut, softSelectionControl.panelWeightChild_FallOut);

            this.streamLineEngine = new StreamLineEngine(this);
            this.radialMenuManager = new RadialMenuManager(this);

            // Tools; each registers itself in visualTools.
            this.chamferEdgeOp = new ChamferEdgeOp(this);
            this.connectEdgeOp = new ConnectEdgeOp(this);
            this.tweakOp = new TweakOp(this);
            this.sliceOperation = new SliceOperation(this);
            this.edgeSubdCreaseOp = new EdgeSubdCreaseOp(this);
            this.moveCurvePointOp = new MoveCurvePointOp(this);
            this.insertCurvePointOp = new InsertCurvePointOp(this);
            this.transformWorkplaneOp = new TransformWorkplaneOp(this);
            this.vertexPathModifyOp = new VertexPathModifyOp(this);
            this.vertexPathModifyOpSimple = new VertexPathModifyOpSimple(this);
            this.vertexPathModifyOp_Twist = new VertexPathModifyOp_Twist(this);
            this.vertexPathModifyOp_Taper = new VertexPathModifyOp_Taper(this);
            this.vertexPathRigOp = new VertexPathRigOp(this);
            this.subDivisionEdgeSelectOp = new SubDivisionEdgeSelectOp(this);
            this.characterPivotOp = new CharacterPivotOp(this);
            this.groupPivotOp = new GroupPivotOp(this);
            this.characterListOp = new CharacterListOp(this);
            this.borderCapHoleOp = new BorderCapHoleOp(this);
            this.borderBridgeOp = new BorderBridgeOp(this);
            this.uvUnwrapOp = new UVUnwrapOp(this);
            this.createTextOp = new CreateTextOp(this);
            this.createBoxOp = new CreateBoxOp(this);
            this.extrudeEdgeOp = new ExtrudeEdgeOp(this);
            this.extrudePolygonOp = new ExtrudePolygonOp(this);
            this.booleanOp = new BooleanOp(this);
            this.componentMergeOp = new ComponentMergeOp(this);
            this.componentNormalMapOp = new ComponentNormalMapOp(this);
            this.setBackgroundImageOp = new SetBackgroundImageOp(this);
            this.polygonCreateOp = new PolygonCreateOp(this);
            this.CreateCutCurveAndBooleanOperations();
            this.CreateCreationAndModelingTools();
            this.CreateComponentVertexSplineTools();
            this.CreateSceneIO();
            // The soft selection settings reach the spline rig tool, so they are hooked after the tools.
            this.HookSoftSelectionClerk();

            // The commands read the manager through this.shortCutToolManager, so it is set first.
            this.shortCutToolManager = new ShortCutToolManager(this);
            this.shortCutToolManager.BuildShortCutTools();
            this.ShowModControl(this.currentObjectMode);
            this.HandModControlCommandsOn();
            this.HandBarCommandsOn();
            this.streamLineEngine.BuildTools();
        }
    }
}
