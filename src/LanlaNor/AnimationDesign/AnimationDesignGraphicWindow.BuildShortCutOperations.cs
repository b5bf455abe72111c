/*
 * Builds the window's keyboard shortcut operations in one pass. It first adds viewOperations and
 * the shared shortCutCommonOperations to generalShortcutOps, then constructs each operation with
 * this window as its argument and calls InitializeHotKeys on it. Some operations are stored in
 * fields of the partial class and the rest only in locals, so once the method returns the local
 * ones stay reachable only through whatever their constructors or InitializeHotKeys keep. Several
 * field-held operations are constructed early but get their key lists in a later block, and two of
 * them are removed from viewOperations afterwards. The static IsRocket3D flag chooses between two
 * mutually exclusive groups of extra operations.
 */
namespace LanlaNor.AnimationDesign {
    using System.Windows.Forms;

    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow {
        /// <summary>
        /// Nothing here checks whether the method already ran: a second call builds a fresh object
        /// for every operation and calls Add on generalShortcutOps again with the same two
        /// collections, so every registration this method makes is repeated.
        /// </summary>
        private void BuildShortCutOperations() {
            // viewOperations is handed to generalShortcutOps before any operation is constructed,
            // and the Remove calls later in the method act on this same field.
            base.generalShortcutOps.Add(this.viewOperations);
            base.generalShortcutOps.Add(base.shortCutCommonOperations);
            // Unlike most field-held operations below, this one gets its InitializeHotKeys call
            // right away rather than in the later block that assigns function keys and modifiers;
            // the empty Keys array supplies no key.
            this.toggleLightToolOnOff = new ToggleLightToolOnOff(this);
            this.toggleLightToolOnOff.InitializeHotKeys(true, false, new Keys[0]);
            // toggleFullScreenOp, minimize_Maximize_WindowOp, bestFitViewOp, bestFitAllViewOp and
            // perspectiveOrthographicViewOp are only constructed here; their InitializeHotKeys
            // calls come much later with F5, Space, F6, F7 and an empty array respectively.
            this.toggleFullScreenOp = new ToggleFullScreenOp(this);
            this.minimize_Maximize_WindowOp = new Minimize_Maximize_WindowOp(this);
            this.bestFitViewOp = new BestFitViewOp(this);
            this.bestFitAllViewOp = new BestFitAllViewOp(this);
            // ports and ports2 are not read after their InitializeHotKeys calls, and the same
            // holds for the other locals in this method apart from op34 to op39. Such an object
            // stays reachable only if its constructor or InitializeHotKeys stores a reference to
            // it.
            BestFitViewOpAllViewPorts ports = new BestFitViewOpAllViewPorts(this);
            ports.InitializeHotKeys(true, false, new Keys[0]);
            BestFitAllViewOpAllViewPorts ports2 = new BestFitAllViewOpAllViewPorts(this);
            ports2.InitializeHotKeys(true, false, new Keys[0]);
            this.perspectiveOrthographicViewOp = new PerspectiveOrthographicViewOp(this);
            // From here most operations follow one pattern: construct with this window, then call
            // InitializeHotKeys on the next line with true, false and an empty key array.
            ToggleSychronizeViewPortsOp op = new ToggleSychronizeViewPortsOp(this);
            op.InitializeHotKeys(true, false, new Keys[0]);
            ToggleSychronizeViewZoomingOp op2 = new ToggleSychronizeViewZoomingOp(this);
            op2.InitializeHotKeys(true, false, new Keys[0]);
            ToggleAdvanceFocusPointOnViewZoomingOp op3 = new ToggleAdvanceFocusPointOnViewZoomingOp(this);
            op3.InitializeHotKeys(true, false, new Keys[0]);
            Toggle2DPanZoomOp op4 = new Toggle2DPanZoomOp(this);
            op4.InitializeHotKeys(true, false, new Keys[0]);
            MaintainFocusOnOrthoViewZoomingOp op5 = new MaintainFocusOnOrthoViewZoomingOp(this);
            op5.InitializeHotKeys(true, false, new Keys[0]);
            // The six display options (vertex, edge, polygon, bounding box, mesh on selected and
            // mesh on unselected) each get an empty key list, so this method supplies no key for
            // any of them.
            ShowVertexOp op6 = new ShowVertexOp(this);
            op6.InitializeHotKeys(true, false, new Keys[0]);
            ShowEdgeOp op7 = new ShowEdgeOp(this);
            op7.InitializeHotKeys(true, false, new Keys[0]);
            ShowPolygonOp op8 = new ShowPolygonOp(this);
            op8.InitializeHotKeys(true, false, new Keys[0]);
            ShowBoundingBoxOp op9 = new ShowBoundingBoxOp(this);
            op9.InitializeHotKeys(true, false, new Keys[0]);
            ShowMeshOnSelectedOp op10 = new ShowMeshOnSelectedOp(this);
            op10.InitializeHotKeys(true, false, new Keys[0]);
            ShowMeshOnUnselectedOp op11 = new ShowMeshOnUnselectedOp(this);
            op11.InitializeHotKeys(true, false, new Keys[0]);
            // Seven layout operations are built in a row: four, three with top, bottom, left and
            // right variants, two with horizontal and vertical variants, and one view. After them
            // come the step forward, step backward and clear-history operations.
            SetFourViewsOp op12 = new SetFourViewsOp(this);
            op12.InitializeHotKeys(true, false, new Keys[0]);
            SetThreeViewsTopOp op13 = new SetThreeViewsTopOp(this);
            op13.InitializeHotKeys(true, false, new Keys[0]);
            SetThreeViewsBottomOp op14 = new SetThreeViewsBottomOp(this);
            op14.InitializeHotKeys(true, false, new Keys[0]);
            SetThreeViewsLeftOp op15 = new SetThreeViewsLeftOp(this);
            op15.InitializeHotKeys(true, false, new Keys[0]);
            SetThreeViewsRightOp op16 = new SetThreeViewsRightOp(this);
            op16.InitializeHotKeys(true, false, new Keys[0]);
            SetTwoViewsHorizontalOp op17 = new SetTwoViewsHorizontalOp(this);
            op17.InitializeHotKeys(true, false, new Keys[0]);
            SetTwoViewsVerticalOp op18 = new SetTwoViewsVerticalOp(this);
            op18.InitializeHotKeys(true, false, new Keys[0]);
            SetOneViewOp op19 = new SetOneViewOp(this);
            op19.InitializeHotKeys(true, false, new Keys[0]);
            SetStepViewForwardOp op20 = new SetStepViewForwardOp(this);
            op20.InitializeHotKeys(true, false, new Keys[0]);
            SetStepViewBackwardOp op21 = new SetStepViewBackwardOp(this);
            op21.InitializeHotKeys(true, false, new Keys[0]);
            ClearLayoutHistryOp op22 = new ClearLayoutHistryOp(this);
            op22.InitializeHotKeys(true, false, new Keys[0]);
            // Six rotate-pivot operations cover the with-selection case (op23 to op28) and five
            // cover the no-selection case (op29 to op33). Where the with-selection set has
            // SelectionCenter and PointOfInterest, the no-selection set has LastSelectionCenter;
            // the other four targets appear in both sets.
            ViewRotatePivotWithSelectionSelectionCenterOp op23 = new ViewRotatePivotWithSelectionSelectionCenterOp(this);
            op23.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotWithSelectionPointOfInterestOp op24 = new ViewRotatePivotWithSelectionPointOfInterestOp(this);
            op24.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotWithSelectionObjectPivotOp op25 = new ViewRotatePivotWithSelectionObjectPivotOp(this);
            op25.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotWithSelectionCameraFocusPointOp op26 = new ViewRotatePivotWithSelectionCameraFocusPointOp(this);
            op26.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotWithSelectionWorkplaneOriginOp op27 = new ViewRotatePivotWithSelectionWorkplaneOriginOp(this);
            op27.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotWithSelectionWorldOriginOp op28 = new ViewRotatePivotWithSelectionWorldOriginOp(this);
            op28.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotNoSelectionLastSelectionCenterOp op29 = new ViewRotatePivotNoSelectionLastSelectionCenterOp(this);
            op29.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotNoSelectionObjectPivotOp op30 = new ViewRotatePivotNoSelectionObjectPivotOp(this);
            op30.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotNoSelectionCameraFocusPointOp op31 = new ViewRotatePivotNoSelectionCameraFocusPointOp(this);
            op31.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotNoSelectionWorkplaneOriginOp op32 = new ViewRotatePivotNoSelectionWorkplaneOriginOp(this);
            op32.InitializeHotKeys(true, false, new Keys[0]);
            ViewRotatePivotNoSelectionWorldOriginOp op33 = new ViewRotatePivotNoSelectionWorldOriginOp(this);
            op33.InitializeHotKeys(true, false, new Keys[0]);
            // op34 to op39 are constructed here without InitializeHotKeys. Each of the six gets
            // its call only after the hide, window and best-fit key assignments near the end, so
            // these locals have to stay in scope until then.
            SetFrontViewOp op34 = new SetFrontViewOp(this);
            SetBackViewOp op35 = new SetBackViewOp(this);
            SetLeftViewOp op36 = new SetLeftViewOp(this);
            SetRightViewOp op37 = new SetRightViewOp(this);
            SetTopViewOp op38 = new SetTopViewOp(this);
            SetBottomViewOp op39 = new SetBottomViewOp(this);
            SetCustomPerspectiveViewOp op40 = new SetCustomPerspectiveViewOp(this);
            op40.InitializeHotKeys(true, false, new Keys[0]);
            SetCustomOrthographicViewOp op41 = new SetCustomOrthographicViewOp(this);
            op41.InitializeHotKeys(true, false, new Keys[0]);
            FlipDirectionalOrthographicViewOp op42 = new FlipDirectionalOrthographicViewOp(this);
            op42.InitializeHotKeys(true, false, new Keys[0]);
            SetClipPlanesOp op43 = new SetClipPlanesOp(this);
            op43.InitializeHotKeys(true, false, new Keys[0]);
            // Thirteen viewport-select operations follow, numbered per layout: _1 to _4 for the
            // one-view layout, _1 to _4 for four-view, _1 to _3 for three-view and _1 to _2 for
            // two-view. Each gets an empty key list.
            SelectViewportInOneViewLayout_1 op44 = new SelectViewportInOneViewLayout_1(this);
            op44.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInOneViewLayout_2 op45 = new SelectViewportInOneViewLayout_2(this);
            op45.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInOneViewLayout_3 op46 = new SelectViewportInOneViewLayout_3(this);
            op46.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInOneViewLayout_4 op47 = new SelectViewportInOneViewLayout_4(this);
            op47.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInFourViewLayout_1 op48 = new SelectViewportInFourViewLayout_1(this);
            op48.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInFourViewLayout_2 op49 = new SelectViewportInFourViewLayout_2(this);
            op49.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInFourViewLayout_3 op50 = new SelectViewportInFourViewLayout_3(this);
            op50.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInFourViewLayout_4 op51 = new SelectViewportInFourViewLayout_4(this);
            op51.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInThreeViewLayout_1 op52 = new SelectViewportInThreeViewLayout_1(this);
            op52.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInThreeViewLayout_2 op53 = new SelectViewportInThreeViewLayout_2(this);
            op53.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInThreeViewLayout_3 op54 = new SelectViewportInThreeViewLayout_3(this);
            op54.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInTwoViewLayout_1 op55 = new SelectViewportInTwoViewLayout_1(this);
            op55.InitializeHotKeys(true, false, new Keys[0]);
            SelectViewportInTwoViewLayout_2 op56 = new SelectViewportInTwoViewLayout_2(this);
            op56.InitializeHotKeys(true, false, new Keys[0]);
            // Views and camera each get an Up and a Down cycling operation, all set up with the
            // common true, false and empty-key pattern.
            CycleViewsUpOp op57 = new CycleViewsUpOp(this);
            op57.InitializeHotKeys(true, false, new Keys[0]);
            CycleViewsDownOp op58 = new CycleViewsDownOp(this);
            op58.InitializeHotKeys(true, false, new Keys[0]);
            CycleCameraOpUp op59 = new CycleCameraOpUp(this);
            op59.InitializeHotKeys(true, false, new Keys[0]);
            CycleCameraOpDown op60 = new CycleCameraOpDown(this);
            op60.InitializeHotKeys(true, false, new Keys[0]);
            // The four rotate, spin, pan and zoom sets (no suffix, then suffixes 2, 3 and 4) are
            // held in fields and get their keys later. Only the unsuffixed rotate, pan and zoom
            // pass true as the second argument together with Keys.Menu, the Alt key. The
            // unsuffixed spin and all of sets 2 to 4 pass false and an empty array.
            this.viewRotateOp = new ShortCutViewRotateOp(this);
            this.viewSpinOp = new ShortCutViewSpinOp(this);
            this.viewPanOp = new ShortCutViewPanOp(this);
            this.viewZoomOp = new ShortCutViewZoomOp(this);
            this.viewRotateOp2 = new ShortCutViewRotateOp2(this);
            this.viewSpinOp2 = new ShortCutViewSpinOp2(this);
            this.viewPanOp2 = new ShortCutViewPanOp2(this);
            this.viewZoomOp2 = new ShortCutViewZoomOp2(this);
            this.viewRotateOp3 = new ShortCutViewRotateOp3(this);
            this.viewSpinOp3 = new ShortCutViewSpinOp3(this);
            this.viewPanOp3 = new ShortCutViewPanOp3(this);
            this.viewZoomOp3 = new ShortCutViewZoomOp3(this);
            this.viewRotateOp4 = new ShortCutViewRotateOp4(this);
            this.viewSpinOp4 = new ShortCutViewSpinOp4(this);
            this.viewPanOp4 = new ShortCutViewPanOp4(this);
            this.viewZoomOp4 = new ShortCutViewZoomOp4(this);
            // Among the field-held view operations built in this stretch, viewWindowZoomOp is the
            // only one whose InitializeHotKeys call directly follows its construction.
            this.viewWindowZoomOp = new ShortCutViewWindowZoomOp(this);
            this.viewWindowZoomOp.InitializeHotKeys(true, false, new Keys[0]);
            // The three auxiliary operations are later bound, with true as the second argument, to
            // Keys.Oemcomma, Keys.OemPeriod and Keys.OemQuestion, which are the comma, period and
            // slash/question-mark keys on a US layout.
            this.viewRotateAuxiliaryOp = new ShortCutAuxiliaryViewRotateOp(this);
            this.viewPanAuxiliaryOp = new ShortCutAuxiliaryViewPanOp(this);
            this.viewZoomAuxiliaryOp = new ShortCutAuxiliaryViewZoomOp(this);
            // viewFocusOp and selectionFocusOp later use the overload that takes an extra integer,
            // passing 2 and 0 respectively, but both use the same Control, Shift and Alt key list.
            this.viewFocusOp = new ShortCutViewFocusOp(this);
            this.selectionFocusOp = new ShortCutSelectionFocusOp(this);
            // These five snap and flip fields get their keys later, in the order they are
            // constructed here: Shift with Space, Control with Space, Shift alone, Tab, and
            // Control alone.
            this.shortCutViewSnapOp = new ShortCutViewSnapOp(this);
            this.shortCutViewSnapViewTypeMaintainedOp = new ShortCutViewSnapViewTypeMaintainedOp(this);
            this.shortCutViewSnapOnRotatingOp = new ShortCutViewSnapOnRotatingOp(this);
            this.shortCutViewFlipDirectionOp = new ShortCutViewFlipDirectionOp(this);
            this.shortCutViewSnapOnRotatingViewTypeMaintainedOp = new ShortCutViewSnapOnRotatingViewTypeMaintainedOp(this);
            ShortCutViewToggleVewRotateSpinOnOff off = new ShortCutViewToggleVewRotateSpinOnOff(this);
            off.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutKeylessViewNavigationEnabled enabled = new ShortCutKeylessViewNavigationEnabled(this);
            enabled.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewFlipViewDirection direction = new ShortCutViewFlipViewDirection(this);
            direction.InitializeHotKeys(true, false, new Keys[0]);
            // Passes two keys at once, Keys.Menu (Alt) and Keys.ControlKey; no other key list in
            // the method combines Alt with Control without also including Shift.
            this.shortCutOpIsFineNavigation = new ShortCutOpIsFineNavigation(this);
            this.shortCutOpIsFineNavigation.InitializeHotKeys(true, false, new Keys[] { Keys.Menu, Keys.ControlKey });
            ShortCutGameModeNavigationEnabled enabled2 = new ShortCutGameModeNavigationEnabled(this);
            enabled2.InitializeHotKeys(true, false, new Keys[0]);
            // Game-mode navigation uses Keys.Prior and Keys.Next, which are the Page Up and Page
            // Down keys in the Keys enumeration, followed by the four arrow keys; each of the six
            // operations is stored in a field.
            this.shortCutGameModeNavigationPageUp = new ShortCutGameModeNavigationPageUp(this);
            this.shortCutGameModeNavigationPageUp.InitializeHotKeys(true, false, new Keys[] { Keys.Prior });
            this.shortCutGameModeNavigationPageDown = new ShortCutGameModeNavigationPageDown(this);
            this.shortCutGameModeNavigationPageDown.InitializeHotKeys(true, false, new Keys[] { Keys.Next });
            this.shortCutGameModeNavigationLeftArrow = new ShortCutGameModeNavigationLeftArrow(this);
            this.shortCutGameModeNavigationLeftArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Left });
            this.shortCutGameModeNavigationRightArrow = new ShortCutGameModeNavigationRightArrow(this);
            this.shortCutGameModeNavigationRightArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Right });
            // Keys.Up and Keys.Down are passed here and again to the two WMB simulator operations
            // further down, which differ by passing false as the first argument.
            this.shortCutGameModeNavigationUpArrow = new ShortCutGameModeNavigationUpArrow(this);
            this.shortCutGameModeNavigationUpArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Up });
            this.shortCutGameModeNavigationDownArrow = new ShortCutGameModeNavigationDownArrow(this);
            this.shortCutGameModeNavigationDownArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Down });
            ShortCutWindowZoomViewEnabled enabled3 = new ShortCutWindowZoomViewEnabled(this);
            enabled3.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewResetCameraUpVector vector = new ShortCutViewResetCameraUpVector(this);
            vector.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutUseWorldUpAxisInViewportRotation rotation = new ShortCutUseWorldUpAxisInViewportRotation(this);
            rotation.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutUseWorldSpaceInViewportNavigation navigation = new ShortCutUseWorldSpaceInViewportNavigation(this);
            navigation.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewResetView view = new ShortCutViewResetView(this);
            view.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewResetFOV ofov = new ShortCutViewResetFOV(this);
            ofov.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutAllViewsResetAllViews views = new ShortCutAllViewsResetAllViews(this);
            views.InitializeHotKeys(true, false, new Keys[0]);
            // The alignment operations that follow cover an edge, a guide line, manipulator X, Y
            // and Z and their negatives, the camera, the subobject selection normal and two
            // snapped-surface normals. Every one of them gets an empty key list.
            ShortCutViewAlignAlongEdge edge = new ShortCutViewAlignAlongEdge(this);
            edge.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongGuideLine line = new ShortCutViewAlignAlongGuideLine(this);
            line.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongManipulatorX gx = new ShortCutViewAlignAlongManipulatorX(this);
            gx.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongManipulatorY gy = new ShortCutViewAlignAlongManipulatorY(this);
            gy.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongManipulatorZ gz = new ShortCutViewAlignAlongManipulatorZ(this);
            gz.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignToCamera camera = new ShortCutViewAlignToCamera(this);
            camera.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongSubobjectSelectionNormal normal = new ShortCutViewAlignAlongSubobjectSelectionNormal(this);
            normal.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignManipulatorX_Neg neg = new ShortCutViewAlignManipulatorX_Neg(this);
            neg.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignManipulatorY_Neg neg2 = new ShortCutViewAlignManipulatorY_Neg(this);
            neg2.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignManipulatorZ_Neg neg3 = new ShortCutViewAlignManipulatorZ_Neg(this);
            neg3.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongSnappedSurfaceNormal normal2 = new ShortCutViewAlignAlongSnappedSurfaceNormal(this);
            normal2.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly ly = new ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly(this);
            ly.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewPerpendicularWorkplane workplane = new ShortCutViewPerpendicularWorkplane(this);
            workplane.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewSetNavigationSpaceWorkplane workplane2 = new ShortCutViewSetNavigationSpaceWorkplane(this);
            workplane2.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutViewSetNavigationSpaceWorld world = new ShortCutViewSetNavigationSpaceWorld(this);
            world.InitializeHotKeys(true, false, new Keys[0]);
            // undoOp and redoOp are built now but bound near the end to Control with Z and Control
            // with Y, passing true as the second argument. undoViewOp and redoViewOp use Shift
            // with Z and Shift with Y and pass false.
            this.undoOp = new ShortCutUndoOp(this);
            this.redoOp = new ShortCutRedoOp(this);
            ShortCutUndoStackOp op74 = new ShortCutUndoStackOp(this);
            op74.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutRedoStackOp op75 = new ShortCutRedoStackOp(this);
            op75.InitializeHotKeys(true, false, new Keys[0]);
            this.undoViewOp = new ShortCutUndoViewOp(this);
            this.redoViewOp = new ShortCutRedoViewOp(this);
            // The two hide operations are bound near the end to F11 and F12.
            this.hideSelectedCharacterOp = new HideSelectedCharacterOp(this);
            this.hideUnselectedCharacterOp = new HideUnselectedCharacterOp(this);
            ToggleGridVisibleOp op78 = new ToggleGridVisibleOp(this);
            op78.InitializeHotKeys(true, false, new Keys[0]);
            PreferenceOp op79 = new PreferenceOp(this);
            op79.InitializeHotKeys(true, false, new Keys[0]);
            ScreenSnapShotOp op80 = new ScreenSnapShotOp(this);
            op80.InitializeHotKeys(true, false, new Keys[0]);
            ScreenSaveSnapShotOp op81 = new ScreenSaveSnapShotOp(this);
            op81.InitializeHotKeys(true, false, new Keys[0]);
            // toggleTopMenuVisible gets End immediately. After the viewport-settings copy and
            // paste operations are set up, it is taken out of viewOperations, while the field
            // still references it.
            this.toggleTopMenuVisible = new ToggleTopMenuVisible(this);
            this.toggleTopMenuVisible.InitializeHotKeys(true, false, new Keys[] { Keys.End });
            ShortCutCopyViewportSettings settings = new ShortCutCopyViewportSettings(this);
            settings.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutPasteViewportSettings settings2 = new ShortCutPasteViewportSettings(this);
            settings2.InitializeHotKeys(true, false, new Keys[0]);
            // The removal runs after InitializeHotKeys, so whatever that call does with the
            // operation has already happened. The object itself stays reachable through the
            // toggleTopMenuVisible field.
            this.viewOperations.Remove(this.toggleTopMenuVisible);
            LaunchApp app = new LaunchApp(this);
            app.InitializeHotKeys(true, false, new Keys[0]);
            OpenUrl url = new OpenUrl(this);
            url.InitializeHotKeys(true, false, new Keys[0]);
            ShowMessageBox box = new ShowMessageBox(this);
            box.InitializeHotKeys(true, false, new Keys[0]);
            // The save, load, backup and restore settings operations are built whatever the value
            // of IsRocket3D; only the reset operation between them depends on the flag.
            SaveDefaultSettings settings3 = new SaveDefaultSettings(this);
            settings3.InitializeHotKeys(true, false, new Keys[0]);
            LoadDefaultSettings settings4 = new LoadDefaultSettings(this);
            settings4.InitializeHotKeys(true, false, new Keys[0]);
            // ResetUISettings is built only when IsRocket3D is false, while the three Rocket3F
            // operations near the end are built only when it is true, so for any value of the flag
            // exactly one of the two groups exists.
            if (!BaseGraphicWindow.IsRocket3D) {
                ResetUISettings settings5 = new ResetUISettings(this);
                settings5.InitializeHotKeys(true, false, new Keys[0]);
            }
            BackupUserSettings settings6 = new BackupUserSettings(this);
            settings6.InitializeHotKeys(true, false, new Keys[0]);
            RestoreUserSettings settings7 = new RestoreUserSettings(this);
            settings7.InitializeHotKeys(true, false, new Keys[0]);
            // shortCutActionCancelOp is bound to Escape later, in the block of field key
            // assignments.
            this.shortCutActionCancelOp = new ShortCutActionCancelOp(this);
            ShortCutToggleVisualToolSyspendedOp op86 = new ShortCutToggleVisualToolSyspendedOp(this);
            op86.InitializeHotKeys(true, false, new Keys[0]);
            // Passes false as the first argument, unlike every other InitializeHotKeys call here,
            // and reuses Up and Down, the keys already given to the game-mode up and down arrow
            // operations.
            this.shortCutWMBUpSimulatorOp = new ShortCutWMBUpSimulatorOp(this);
            this.shortCutWMBUpSimulatorOp.InitializeHotKeys(false, false, new Keys[] { Keys.Up });
            this.shortCutWMBDownSimulatorOp = new ShortCutWMBDownSimulatorOp(this);
            this.shortCutWMBDownSimulatorOp.InitializeHotKeys(false, false, new Keys[] { Keys.Down });
            // The five customize operations, for tools, streamline tools, composite tools, radial
            // menus and key chart layout, use the common true, false and empty-key pattern.
            ShortCutCustomizeTools ntools = new ShortCutCustomizeTools(this);
            ntools.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutCustomizeStreamLineTools tools2 = new ShortCutCustomizeStreamLineTools(this);
            tools2.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutCustomizeCompositeTools ctools = new ShortCutCustomizeCompositeTools(this);
            ctools.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutCustomizeRadialMenus menus = new ShortCutCustomizeRadialMenus(this);
            menus.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutCustomizeKeyChartLayout layout = new ShortCutCustomizeKeyChartLayout(this);
            layout.InitializeHotKeys(true, false, new Keys[0]);
            // From here on, operations constructed earlier receive their key lists. The
            // constructions above have to come first, because each call here goes through a field
            // or local assigned earlier in the method.
            this.hideSelectedCharacterOp.InitializeHotKeys(true, false, new Keys[] { Keys.F11 });
            this.hideUnselectedCharacterOp.InitializeHotKeys(true, false, new Keys[] { Keys.F12 });
            // Space alone goes to minimize_Maximize_WindowOp, while Shift with Space and Control
            // with Space further down go to the two view snap operations.
            this.minimize_Maximize_WindowOp.InitializeHotKeys(true, false, new Keys[] { Keys.Space });
            this.toggleFullScreenOp.InitializeHotKeys(true, false, new Keys[] { Keys.F5 });
            this.bestFitViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.F6 });
            this.bestFitAllViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.F7 });
            this.perspectiveOrthographicViewOp.InitializeHotKeys(true, false, new Keys[0]);
            op34.InitializeHotKeys(true, false, new Keys[0]);
            op35.InitializeHotKeys(true, false, new Keys[0]);
            op36.InitializeHotKeys(true, false, new Keys[0]);
            op37.InitializeHotKeys(true, false, new Keys[0]);
            op38.InitializeHotKeys(true, false, new Keys[0]);
            op39.InitializeHotKeys(true, false, new Keys[0]);
            // Keys.Menu is the Alt key; rotate, pan and zoom share it here, and all three pass
            // true as the second argument.
            this.viewRotateOp.InitializeHotKeys(true, true, new Keys[] { Keys.Menu });
            this.viewSpinOp.InitializeHotKeys(true, false, new Keys[0]);
            this.viewPanOp.InitializeHotKeys(true, true, new Keys[] { Keys.Menu });
            this.viewZoomOp.InitializeHotKeys(true, true, new Keys[] { Keys.Menu });
            this.viewRotateOp2.InitializeHotKeys(true, false, new Keys[0]);
            this.viewSpinOp2.InitializeHotKeys(true, false, new Keys[0]);
            this.viewPanOp2.InitializeHotKeys(true, false, new Keys[0]);
            this.viewZoomOp2.InitializeHotKeys(true, false, new Keys[0]);
            this.viewRotateOp3.InitializeHotKeys(true, false, new Keys[0]);
            this.viewSpinOp3.InitializeHotKeys(true, false, new Keys[0]);
            this.viewPanOp3.InitializeHotKeys(true, false, new Keys[0]);
            this.viewZoomOp3.InitializeHotKeys(true, false, new Keys[0]);
            this.viewRotateOp4.InitializeHotKeys(true, false, new Keys[0]);
            this.viewSpinOp4.InitializeHotKeys(true, false, new Keys[0]);
            this.viewPanOp4.InitializeHotKeys(true, false, new Keys[0]);
            this.viewZoomOp4.InitializeHotKeys(true, false, new Keys[0]);
            this.viewRotateAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.Oemcomma });
            this.viewPanAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.OemPeriod });
            this.viewZoomAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.OemQuestion });
            // Uses the overload with an extra integer argument; selectionFocusOp below passes 0
            // with an identical key list, so the integer is the only difference between the two
            // calls.
            this.viewFocusOp.InitializeHotKeys(true, true, 2, new Keys[] { Keys.ControlKey, Keys.ShiftKey, Keys.Menu });
            this.selectionFocusOp.InitializeHotKeys(true, true, 0, new Keys[] { Keys.ControlKey, Keys.ShiftKey, Keys.Menu });
            this.shortCutViewSnapOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Space });
            this.shortCutViewSnapViewTypeMaintainedOp.InitializeHotKeys(true, false, new Keys[] { Keys.ControlKey, Keys.Space });
            this.shortCutViewSnapOnRotatingOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey });
            this.shortCutViewFlipDirectionOp.InitializeHotKeys(true, false, new Keys[] { Keys.Tab });
            this.shortCutViewSnapOnRotatingViewTypeMaintainedOp.InitializeHotKeys(true, false, new Keys[] { Keys.ControlKey });
            this.undoOp.InitializeHotKeys(true, true, new Keys[] { Keys.ControlKey, Keys.Z });
            this.redoOp.InitializeHotKeys(true, true, new Keys[] { Keys.ControlKey, Keys.Y });
            this.undoViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Z });
            this.redoViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Y });
            this.shortCutActionCancelOp.InitializeHotKeys(true, false, new Keys[] { Keys.Escape });
            // shortCutRedirectModifierOp is never assigned in this method, so it has to hold an
            // object before BuildShortCutOperations runs, or this call throws
            // NullReferenceException. Keys.Capital is the Caps Lock key.
            this.shortCutRedirectModifierOp.InitializeHotKeys(true, false, new Keys[] { Keys.Capital });
            // Repeat last command, close app and refresh are the last unconditional operations;
            // only the Rocket3F group and the full-screen removal come after them.
            ShortCutRepeatLastCommand command = new ShortCutRepeatLastCommand(this);
            command.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutCloseApp app2 = new ShortCutCloseApp(this);
            app2.InitializeHotKeys(true, false, new Keys[0]);
            ShortCutRefresh refresh = new ShortCutRefresh(this);
            refresh.InitializeHotKeys(true, false, new Keys[0]);
            // Takes the opposite branch from the ResetUISettings check, so these three operations
            // exist only when that one does not.
            if (BaseGraphicWindow.IsRocket3D) {
                ShortCutUnlicenseRocket3F rocketf = new ShortCutUnlicenseRocket3F(this);
                rocketf.InitializeHotKeys(true, false, new Keys[0]);
                ShortCutLoginRocket3F ef2 = new ShortCutLoginRocket3F(this);
                ef2.InitializeHotKeys(true, false, new Keys[0]);
                ShortCutRestorePreSettingsRocket3F ef3 = new ShortCutRestorePreSettingsRocket3F(this);
                ef3.InitializeHotKeys(true, false, new Keys[0]);
            }
            // toggleFullScreenOp is removed only at the very end, after all key setup including
            // its own F5 binding; the field keeps the object alive afterwards.
            this.viewOperations.Remove(this.toggleFullScreenOp);
        }
    }
}
