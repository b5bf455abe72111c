/*
 * Builds every shortcut operation of the animation design graphic window and gives each its hot
 * keys. Each operation is constructed with the window as its argument. It is then set up through
 * InitializeHotKeys, either with the plain (true, false) call or with explicit Keys.
 * viewOperations and shortCutCommonOperations are first added to generalShortcutOps, and two
 * operations are taken out of viewOperations again later. Most operations are keyed right after
 * construction. A set of operations kept in fields is built early and keyed in one block near the
 * end. IsRocket3D decides which settings and licensing operations exist.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Forms=System.Windows.Forms;
using Geometry=System.Windows.Media.Media3D;
using Media = System.Windows.Media;


using SlimDX;
using D2 = SlimDX.Direct2D;




using DX = SlimDX;



#pragma warning disable 168
#pragma warning disable 219
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        /// <summary>
        /// Calling this more than once would call Add again with the same two lists and build a
        /// second full set of operation objects, since nothing here checks whether the fields are
        /// already assigned.
        /// </summary>
        void BuildShortCutOperations()
        {
            // The two groups go into generalShortcutOps before any operation is built:
            // viewOperations first, then shortCutCommonOperations.
            generalShortcutOps.Add(viewOperations);
            generalShortcutOps.Add(shortCutCommonOperations);
            // Kept in a field and keyed at once with the plain (true, false) call, unlike the four
            // fields that follow.
            toggleLightToolOnOff = new ToggleLightToolOnOff(this);
            toggleLightToolOnOff.InitializeHotKeys(true, false);
            // These four fields are only constructed here; their hot keys are set much later:
            // Space for minimize/maximize, F5 for full screen, F6 and F7 for the two best-fit
            // operations.
            toggleFullScreenOp = new ToggleFullScreenOp(this);
            minimize_Maximize_WindowOp = new Minimize_Maximize_WindowOp(this);
            bestFitViewOp = new BestFitViewOp(this);
            bestFitAllViewOp = new BestFitAllViewOp(this);

            // From here on many operations are held only in locals that go out of scope when the
            // method returns, so this method keeps no reference to them after InitializeHotKeys.
            BestFitViewOpAllViewPorts bestFitViewOpAllViewPorts = new BestFitViewOpAllViewPorts(this);
            bestFitViewOpAllViewPorts.InitializeHotKeys(true, false);
            BestFitAllViewOpAllViewPorts bestFitAllViewOpAllViewPorts = new BestFitAllViewOpAllViewPorts(this);
            bestFitAllViewOpAllViewPorts.InitializeHotKeys(true, false);

            // Built now, keyed with the plain call in the deferred block together with the six
            // fixed view operations.
            perspectiveOrthographicViewOp = new PerspectiveOrthographicViewOp(this);



            // Viewport synchronization and zoom behaviour toggles, each built and keyed in one
            // step with the plain (true, false) call and no explicit keys.
            ToggleSychronizeViewPortsOp toggleSychronizeViewPortsOp = new ToggleSychronizeViewPortsOp(this);
            toggleSychronizeViewPortsOp.InitializeHotKeys(true, false);


            ToggleSychronizeViewZoomingOp toggleSychronizeViewZoomingOp = new ToggleSychronizeViewZoomingOp(this);
            toggleSychronizeViewZoomingOp.InitializeHotKeys(true, false);

            // Same construct-then-key pattern; none of these toggles is stored in a field.
            ToggleAdvanceFocusPointOnViewZoomingOp toggleAdvanceFocusPointOnViewZoomingOp = new ToggleAdvanceFocusPointOnViewZoomingOp(this);
            toggleAdvanceFocusPointOnViewZoomingOp.InitializeHotKeys(true, false);

            Toggle2DPanZoomOp toggle2DPanZoomOp = new Toggle2DPanZoomOp(this);
            toggle2DPanZoomOp.InitializeHotKeys(true, false);

            MaintainFocusOnOrthoViewZoomingOp maintainFocusOnOrthoViewZoomingOp = new MaintainFocusOnOrthoViewZoomingOp(this);
            maintainFocusOnOrthoViewZoomingOp.InitializeHotKeys(true, false);

            // Six display toggles for vertices, edges, polygons, bounding boxes and meshes on
            // selected or unselected items, each keyed with the plain call.
            ShowVertexOp showVertexOp = new ShowVertexOp(this);
            showVertexOp.InitializeHotKeys(true, false);

            ShowEdgeOp showEdgeOp = new ShowEdgeOp(this);
            showEdgeOp.InitializeHotKeys(true, false);

            ShowPolygonOp showPolygonOp = new ShowPolygonOp(this);
            showPolygonOp.InitializeHotKeys(true, false);

            ShowBoundingBoxOp showBoundingBoxOp = new ShowBoundingBoxOp(this);
            showBoundingBoxOp.InitializeHotKeys(true, false);

            // The selected and unselected mesh toggles are separate objects, so each can carry its
            // own hot key.
            ShowMeshOnSelectedOp showMeshOnSelectedOp = new ShowMeshOnSelectedOp(this);
            showMeshOnSelectedOp.InitializeHotKeys(true, false);

            ShowMeshOnUnselectedOp showMeshOnUnselectedOp = new ShowMeshOnUnselectedOp(this);
            showMeshOnUnselectedOp.InitializeHotKeys(true, false);

            // Layout operations for four, three (top, bottom, left, right), two (horizontal,
            // vertical) and one view, each keyed with the plain call.
            SetFourViewsOp setFourViewsOp = new SetFourViewsOp(this);
            setFourViewsOp.InitializeHotKeys(true, false);

            SetThreeViewsTopOp setThreeViewsTopOp = new SetThreeViewsTopOp(this);
            setThreeViewsTopOp.InitializeHotKeys(true, false);

            SetThreeViewsBottomOp setThreeViewsBottomOp = new SetThreeViewsBottomOp(this);
            setThreeViewsBottomOp.InitializeHotKeys(true, false);

            SetThreeViewsLeftOp setThreeViewsLeftOp = new SetThreeViewsLeftOp(this);
            setThreeViewsLeftOp.InitializeHotKeys(true, false);

            SetThreeViewsRightOp setThreeViewsRightOp = new SetThreeViewsRightOp(this);
            setThreeViewsRightOp.InitializeHotKeys(true, false);

            SetTwoViewsHorizontalOp setTwoViewsHorizontalOp = new SetTwoViewsHorizontalOp(this);
            setTwoViewsHorizontalOp.InitializeHotKeys(true, false);

            SetTwoViewsVerticalOp setTwoViewsVerticalOp = new SetTwoViewsVerticalOp(this);
            setTwoViewsVerticalOp.InitializeHotKeys(true, false);

            SetOneViewOp setOneViewOp = new SetOneViewOp(this);
            setOneViewOp.InitializeHotKeys(true, false);

            // Forward and backward stepping plus ClearLayoutHistryOp, each keyed at once.
            SetStepViewForwardOp setStepViewForwardOp = new SetStepViewForwardOp(this);
            setStepViewForwardOp.InitializeHotKeys(true, false);

            SetStepViewBackwardOp setStepViewBackwardOp = new SetStepViewBackwardOp(this);
            setStepViewBackwardOp.InitializeHotKeys(true, false);


            ClearLayoutHistryOp clearLayoutHistryOp = new ClearLayoutHistryOp(this);
            clearLayoutHistryOp.InitializeHotKeys(true, false);

            // Rotation pivot choices: six variants used while something is selected and five used
            // with no selection, each its own operation with its own key setup.
            ViewRotatePivotWithSelectionSelectionCenterOp viewRotatePivotWithSelectionSelectionCenterOp = new ViewRotatePivotWithSelectionSelectionCenterOp(this);
            viewRotatePivotWithSelectionSelectionCenterOp.InitializeHotKeys(true, false);

            ViewRotatePivotWithSelectionPointOfInterestOp viewRotatePivotWithSelectionPointOfInterestOp = new ViewRotatePivotWithSelectionPointOfInterestOp(this);
            viewRotatePivotWithSelectionPointOfInterestOp.InitializeHotKeys(true, false);

            ViewRotatePivotWithSelectionObjectPivotOp viewRotatePivotWithSelectionObjectPivotOp = new ViewRotatePivotWithSelectionObjectPivotOp(this);
            viewRotatePivotWithSelectionObjectPivotOp.InitializeHotKeys(true, false);

            ViewRotatePivotWithSelectionCameraFocusPointOp viewRotatePivotWithSelectionCameraFocusPointOp = new ViewRotatePivotWithSelectionCameraFocusPointOp(this);
            viewRotatePivotWithSelectionCameraFocusPointOp.InitializeHotKeys(true, false);

            ViewRotatePivotWithSelectionWorkplaneOriginOp viewRotatePivotWithSelectionWorkplaneOriginOp = new ViewRotatePivotWithSelectionWorkplaneOriginOp(this);
            viewRotatePivotWithSelectionWorkplaneOriginOp.InitializeHotKeys(true, false);

            ViewRotatePivotWithSelectionWorldOriginOp viewRotatePivotWithSelectionWorldOriginOp = new ViewRotatePivotWithSelectionWorldOriginOp(this);
            viewRotatePivotWithSelectionWorldOriginOp.InitializeHotKeys(true, false);

            // The no-selection set has a LastSelectionCenter variant in place of SelectionCenter
            // and PointOfInterest.
            ViewRotatePivotNoSelectionLastSelectionCenterOp viewRotatePivotNoSelectionLastSelectionCenterOp = new ViewRotatePivotNoSelectionLastSelectionCenterOp(this);
            viewRotatePivotNoSelectionLastSelectionCenterOp.InitializeHotKeys(true, false);

            ViewRotatePivotNoSelectionObjectPivotOp viewRotatePivotNoSelectionObjectPivotOp = new ViewRotatePivotNoSelectionObjectPivotOp(this);
            viewRotatePivotNoSelectionObjectPivotOp.InitializeHotKeys(true, false);

            ViewRotatePivotNoSelectionCameraFocusPointOp viewRotatePivotNoSelectionCameraFocusPointOp = new ViewRotatePivotNoSelectionCameraFocusPointOp(this);
            viewRotatePivotNoSelectionCameraFocusPointOp.InitializeHotKeys(true, false);

            ViewRotatePivotNoSelectionWorkplaneOriginOp viewRotatePivotNoSelectionWorkplaneOriginOp = new ViewRotatePivotNoSelectionWorkplaneOriginOp(this);
            viewRotatePivotNoSelectionWorkplaneOriginOp.InitializeHotKeys(true, false);


            ViewRotatePivotNoSelectionWorldOriginOp viewRotatePivotNoSelectionWorldOriginOp = new ViewRotatePivotNoSelectionWorldOriginOp(this);
            viewRotatePivotNoSelectionWorldOriginOp.InitializeHotKeys(true, false);


            // The six fixed view directions are built here but keyed later in the deferred block.
            // The custom perspective, custom orthographic and flip operations are keyed
            // immediately.
            SetFrontViewOp setFrontViewOp = new SetFrontViewOp(this);
            SetBackViewOp setBackViewOp = new SetBackViewOp(this);
            SetLeftViewOp setLeftViewOp = new SetLeftViewOp(this);
            SetRightViewOp setRightViewOp = new SetRightViewOp(this);
            SetTopViewOp setTopViewOp = new SetTopViewOp(this);
            SetBottomViewOp setBottomViewOp = new SetBottomViewOp(this);
            SetCustomPerspectiveViewOp setCustomPerspectiveViewOp = new SetCustomPerspectiveViewOp(this);
            setCustomPerspectiveViewOp.InitializeHotKeys(true, false);
            SetCustomOrthographicViewOp setCustomOrthographicViewOp = new SetCustomOrthographicViewOp(this);
            setCustomOrthographicViewOp.InitializeHotKeys(true, false);
            FlipDirectionalOrthographicViewOp flipDirectionalOrthographicViewOp = new FlipDirectionalOrthographicViewOp(this);
            flipDirectionalOrthographicViewOp.InitializeHotKeys(true, false);

            // SetClipPlanesOp is keyed at once with the plain call.
            SetClipPlanesOp setClipPlanesOp = new SetClipPlanesOp(this);
            setClipPlanesOp.InitializeHotKeys(true, false);

            // Viewport selection per layout: four operations for the one-view layout, four for
            // four-view, three for three-view and two for two-view, all keyed with the plain call.
            SelectViewportInOneViewLayout_1 selectViewportInOneViewLayout1 = new SelectViewportInOneViewLayout_1(this);
            selectViewportInOneViewLayout1.InitializeHotKeys(true, false);

            SelectViewportInOneViewLayout_2 selectViewportInOneViewLayout2 = new SelectViewportInOneViewLayout_2(this);
            selectViewportInOneViewLayout2.InitializeHotKeys(true, false);

            SelectViewportInOneViewLayout_3 selectViewportInOneViewLayout3 = new SelectViewportInOneViewLayout_3(this);
            selectViewportInOneViewLayout3.InitializeHotKeys(true, false);

            SelectViewportInOneViewLayout_4 selectViewportInOneViewLayout4 = new SelectViewportInOneViewLayout_4(this);
            selectViewportInOneViewLayout4.InitializeHotKeys(true, false);

            SelectViewportInFourViewLayout_1 selectViewportInFourViewLayout1 = new SelectViewportInFourViewLayout_1(this);
            selectViewportInFourViewLayout1.InitializeHotKeys(true, false);

            SelectViewportInFourViewLayout_2 selectViewportInFourViewLayout2 = new SelectViewportInFourViewLayout_2(this);
            selectViewportInFourViewLayout2.InitializeHotKeys(true, false);

            SelectViewportInFourViewLayout_3 selectViewportInFourViewLayout3 = new SelectViewportInFourViewLayout_3(this);
            selectViewportInFourViewLayout3.InitializeHotKeys(true, false);

            SelectViewportInFourViewLayout_4 selectViewportInFourViewLayout4 = new SelectViewportInFourViewLayout_4(this);
            selectViewportInFourViewLayout4.InitializeHotKeys(true, false);


            SelectViewportInThreeViewLayout_1 selectViewportInThreeViewLayout1 = new SelectViewportInThreeViewLayout_1(this);
            selectViewportInThreeViewLayout1.InitializeHotKeys(true, false);

            SelectViewportInThreeViewLayout_2 selectViewportInThreeViewLayout2 = new SelectViewportInThreeViewLayout_2(this);
            selectViewportInThreeViewLayout2.InitializeHotKeys(true, false);

            SelectViewportInThreeViewLayout_3 selectViewportInThreeViewLayout3 = new SelectViewportInThreeViewLayout_3(this);
            selectViewportInThreeViewLayout3.InitializeHotKeys(true, false);

            SelectViewportInTwoViewLayout_1 selectViewportInTwoViewLayout1 = new SelectViewportInTwoViewLayout_1(this);
            selectViewportInTwoViewLayout1.InitializeHotKeys(true, false);

            SelectViewportInTwoViewLayout_2 selectViewportInTwoViewLayout2 = new SelectViewportInTwoViewLayout_2(this);
            selectViewportInTwoViewLayout2.InitializeHotKeys(true, false);

            // Up and down cycling for views and for cameras, each direction a separate keyed
            // operation.
            CycleViewsUpOp cycleViewsUpOp = new CycleViewsUpOp(this);
            cycleViewsUpOp.InitializeHotKeys(true, false);

            CycleViewsDownOp cycleViewsDownOp = new CycleViewsDownOp(this);
            cycleViewsDownOp.InitializeHotKeys(true, false);

            CycleCameraOpUp cycleCameraOpUp = new CycleCameraOpUp(this);
            cycleCameraOpUp.InitializeHotKeys(true, false);

            CycleCameraOpDown cycleCameraOpDown = new CycleCameraOpDown(this);
            cycleCameraOpDown.InitializeHotKeys(true, false);


            // Sixteen navigation operations, four sets of rotate, spin, pan and zoom, are stored
            // in fields and keyed in the deferred block. In the first set, rotate, pan and zoom
            // get (true, true, Keys.Menu). Every other member of the four sets gets the plain
            // call.
            viewRotateOp = new ShortCutViewRotateOp(this);

            viewSpinOp = new ShortCutViewSpinOp(this);

            viewPanOp = new ShortCutViewPanOp(this);

            viewZoomOp = new ShortCutViewZoomOp(this);

            viewRotateOp2 = new ShortCutViewRotateOp2(this);

            viewSpinOp2 = new ShortCutViewSpinOp2(this);

            viewPanOp2 = new ShortCutViewPanOp2(this);

            viewZoomOp2 = new ShortCutViewZoomOp2(this);

            viewRotateOp3 = new ShortCutViewRotateOp3(this);

            viewSpinOp3 = new ShortCutViewSpinOp3(this);

            viewPanOp3 = new ShortCutViewPanOp3(this);

            viewZoomOp3 = new ShortCutViewZoomOp3(this);


            viewRotateOp4 = new ShortCutViewRotateOp4(this);

            viewSpinOp4 = new ShortCutViewSpinOp4(this);

            viewPanOp4 = new ShortCutViewPanOp4(this);

            viewZoomOp4 = new ShortCutViewZoomOp4(this);

            // The window zoom field is keyed immediately, not in the deferred block.
            viewWindowZoomOp = new ShortCutViewWindowZoomOp(this);
            viewWindowZoomOp.InitializeHotKeys(true, false);

            //auxiliary keys
            viewRotateAuxiliaryOp = new ShortCutAuxiliaryViewRotateOp(this);

            // The auxiliary pan and zoom fields, like the auxiliary rotate field above, are keyed
            // later with Oemcomma, OemPeriod and OemQuestion.
            viewPanAuxiliaryOp = new ShortCutAuxiliaryViewPanOp(this);

            viewZoomAuxiliaryOp = new ShortCutAuxiliaryViewZoomOp(this);

            // Both focus fields are keyed later with the same three modifiers; they differ only in
            // the extra integer argument, 2 here and 0 for selectionFocusOp.
            viewFocusOp = new ShortCutViewFocusOp(this);

            selectionFocusOp = new ShortCutSelectionFocusOp(this);

            // Four snap fields and one flip field, keyed later with Shift+Space, Ctrl+Space, Shift
            // alone, Tab and Ctrl alone respectively.
            shortCutViewSnapOp = new ShortCutViewSnapOp(this);

            shortCutViewSnapViewTypeMaintainedOp = new ShortCutViewSnapViewTypeMaintainedOp(this);


            shortCutViewSnapOnRotatingOp = new ShortCutViewSnapOnRotatingOp(this);

            shortCutViewFlipDirectionOp = new ShortCutViewFlipDirectionOp(this);

            shortCutViewSnapOnRotatingViewTypeMaintainedOp = new ShortCutViewSnapOnRotatingViewTypeMaintainedOp(this);
            // These three locals are keyed with the plain call right away.
            ShortCutViewToggleVewRotateSpinOnOff shortCutViewToggleVewRotateSpinOnOff = new ShortCutViewToggleVewRotateSpinOnOff(this);
            shortCutViewToggleVewRotateSpinOnOff.InitializeHotKeys(true, false);

            ShortCutKeylessViewNavigationEnabled shortCutKeylessViewNavigationEnabled = new ShortCutKeylessViewNavigationEnabled(this);
            shortCutKeylessViewNavigationEnabled.InitializeHotKeys(true, false);

            ShortCutViewFlipViewDirection shortCutViewFlipViewDirection = new ShortCutViewFlipViewDirection(this);
            shortCutViewFlipViewDirection.InitializeHotKeys(true, false);
            // Stored in a field and keyed at once with Menu (Alt) and ControlKey, the only
            // operation keyed with exactly that pair.
            shortCutOpIsFineNavigation = new ShortCutOpIsFineNavigation(this);
            shortCutOpIsFineNavigation.InitializeHotKeys(true, false, Keys.Menu, Keys.ControlKey);
            // The game mode toggle is a local, while the six navigation keys below are fields.
            ShortCutGameModeNavigationEnabled shortCutGameModeNavigationEnabled = new ShortCutGameModeNavigationEnabled(this);
            shortCutGameModeNavigationEnabled.InitializeHotKeys(true, false);

            // Keys.Prior and Keys.Next are the Windows Forms names for Page Up and Page Down.
            shortCutGameModeNavigationPageUp = new ShortCutGameModeNavigationPageUp(this);
            shortCutGameModeNavigationPageUp.InitializeHotKeys(true, false, Keys.Prior);
            shortCutGameModeNavigationPageDown = new ShortCutGameModeNavigationPageDown(this);
            shortCutGameModeNavigationPageDown.InitializeHotKeys(true, false, Keys.Next);


            // Arrow-key navigation fields. Keys.Up and Keys.Down are also given to the two WMB
            // simulator operations further down, which use false as the first argument.
            shortCutGameModeNavigationLeftArrow = new ShortCutGameModeNavigationLeftArrow(this);
            shortCutGameModeNavigationLeftArrow.InitializeHotKeys(true, false, Keys.Left);

            shortCutGameModeNavigationRightArrow = new ShortCutGameModeNavigationRightArrow(this);
            shortCutGameModeNavigationRightArrow.InitializeHotKeys(true, false, Keys.Right);

            shortCutGameModeNavigationUpArrow = new ShortCutGameModeNavigationUpArrow(this);
            shortCutGameModeNavigationUpArrow.InitializeHotKeys(true, false, Keys.Up);

            shortCutGameModeNavigationDownArrow = new ShortCutGameModeNavigationDownArrow(this);
            shortCutGameModeNavigationDownArrow.InitializeHotKeys(true, false, Keys.Down);

            // The window zoom toggle and the camera up vector reset, each keyed with the plain
            // call.
            ShortCutWindowZoomViewEnabled shortCutWindowZoomViewEnabled = new ShortCutWindowZoomViewEnabled(this);
            shortCutWindowZoomViewEnabled.InitializeHotKeys(true, false);

            ShortCutViewResetCameraUpVector shortCutViewResetCameraUpVector = new ShortCutViewResetCameraUpVector(this);
            shortCutViewResetCameraUpVector.InitializeHotKeys(true, false);

            // World up axis and world space navigation toggles, each keyed with the plain call.
            ShortCutUseWorldUpAxisInViewportRotation shortCutUseWorldUpAxisInViewportRotation = new ShortCutUseWorldUpAxisInViewportRotation(this);
            shortCutUseWorldUpAxisInViewportRotation.InitializeHotKeys(true, false);


            ShortCutUseWorldSpaceInViewportNavigation shortCutUseWorldSpaceInViewportNavigation = new ShortCutUseWorldSpaceInViewportNavigation(this);
            shortCutUseWorldSpaceInViewportNavigation.InitializeHotKeys(true, false);


            // Reset operations for one view, its field of view and all views at once.
            ShortCutViewResetView shortCutViewResetView = new ShortCutViewResetView(this);
            shortCutViewResetView.InitializeHotKeys(true, false);

            ShortCutViewResetFOV shortCutViewResetFOV = new ShortCutViewResetFOV(this);
            shortCutViewResetFOV.InitializeHotKeys(true, false);


            ShortCutAllViewsResetAllViews shortCutAllViewsResetAllViews = new ShortCutAllViewsResetAllViews(this);
            shortCutAllViewsResetAllViews.InitializeHotKeys(true, false);

            // Alignment operations along an edge, a guide line and the positive X, Y and Z
            // manipulator axes.
            ShortCutViewAlignAlongEdge shortCutViewAlignAlongEdge = new ShortCutViewAlignAlongEdge(this);
            shortCutViewAlignAlongEdge.InitializeHotKeys(true, false);

            ShortCutViewAlignAlongGuideLine shortCutViewAlignAlongGuideLine = new ShortCutViewAlignAlongGuideLine(this);
            shortCutViewAlignAlongGuideLine.InitializeHotKeys(true, false);

            ShortCutViewAlignAlongManipulatorX shortCutViewAlignAlongManipulatorX = new ShortCutViewAlignAlongManipulatorX(this);
            shortCutViewAlignAlongManipulatorX.InitializeHotKeys(true, false);

            ShortCutViewAlignAlongManipulatorY shortCutViewAlignAlongManipulatorY = new ShortCutViewAlignAlongManipulatorY(this);
            shortCutViewAlignAlongManipulatorY.InitializeHotKeys(true, false);

            ShortCutViewAlignAlongManipulatorZ shortCutViewAlignAlongManipulatorZ = new ShortCutViewAlignAlongManipulatorZ(this);
            shortCutViewAlignAlongManipulatorZ.InitializeHotKeys(true, false);


            // Camera and subobject normal alignment, each keyed at once.
            ShortCutViewAlignToCamera shortCutViewAlignToCamera = new ShortCutViewAlignToCamera(this);
            shortCutViewAlignToCamera.InitializeHotKeys(true, false);

            ShortCutViewAlignAlongSubobjectSelectionNormal shortCutViewAlignAlongSubobjectSelectionNormal =
                new ShortCutViewAlignAlongSubobjectSelectionNormal(this);
            shortCutViewAlignAlongSubobjectSelectionNormal.InitializeHotKeys(true, false);

            // Negative-axis counterparts of the manipulator alignments; each direction is a
            // separate operation and key setup.
            ShortCutViewAlignManipulatorX_Neg shortCutViewAlignManipulatorX_Neg = new ShortCutViewAlignManipulatorX_Neg(this);
            shortCutViewAlignManipulatorX_Neg.InitializeHotKeys(true, false);


            ShortCutViewAlignManipulatorY_Neg shortCutViewAlignManipulatorY_Neg = new ShortCutViewAlignManipulatorY_Neg(this);
            shortCutViewAlignManipulatorY_Neg.InitializeHotKeys(true, false);


            ShortCutViewAlignManipulatorZ_Neg shortCutViewAlignManipulatorZ_Neg = new ShortCutViewAlignManipulatorZ_Neg(this);
            shortCutViewAlignManipulatorZ_Neg.InitializeHotKeys(true, false);


            // Snapped surface normal alignment comes in two operations, the second named
            // RetopoReferenceOnly.
            ShortCutViewAlignAlongSnappedSurfaceNormal shortCutViewAlignAlongSnappedSurfaceNormal =
                new ShortCutViewAlignAlongSnappedSurfaceNormal(this);
            shortCutViewAlignAlongSnappedSurfaceNormal.InitializeHotKeys(true, false);


            ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly shortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly =
                new ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly(this);
            shortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly.InitializeHotKeys(true, false);

            // Workplane-perpendicular view and the two navigation space setters (workplane and
            // world).
            ShortCutViewPerpendicularWorkplane shortCutViewPerpendicularWorkplane = new ShortCutViewPerpendicularWorkplane(this);
            shortCutViewPerpendicularWorkplane.InitializeHotKeys(true, false);

            ShortCutViewSetNavigationSpaceWorkplane shortCutViewSetNavigationSpaceWorkplane = new ShortCutViewSetNavigationSpaceWorkplane(this);
            shortCutViewSetNavigationSpaceWorkplane.InitializeHotKeys(true, false);

            ShortCutViewSetNavigationSpaceWorld shortCutViewSetNavigationSpaceWorld = new ShortCutViewSetNavigationSpaceWorld(this);
            shortCutViewSetNavigationSpaceWorld.InitializeHotKeys(true, false);



            // Undo and redo are built here but keyed later: Ctrl+Z and Ctrl+Y with (true, true).
            undoOp = new ShortCutUndoOp(this);
            redoOp = new ShortCutRedoOp(this);

            // The undo and redo stack operations are locals keyed with the plain call.
            ShortCutUndoStackOp shortCutUndoStackOp = new ShortCutUndoStackOp(this);
            shortCutUndoStackOp.InitializeHotKeys(true, false);


            ShortCutRedoStackOp shortCutRedoStackOp = new ShortCutRedoStackOp(this);
            shortCutRedoStackOp.InitializeHotKeys(true, false);


            // The view undo and redo fields are keyed later with Shift+Z and Shift+Y and (true,
            // false), so they share Z and Y with undoOp and redoOp but use a different modifier.
            undoViewOp = new ShortCutUndoViewOp(this);
            redoViewOp = new ShortCutRedoViewOp(this);

            // The hide fields are keyed later with F11 and F12.
            hideSelectedCharacterOp = new HideSelectedCharacterOp(this);
            hideUnselectedCharacterOp = new HideUnselectedCharacterOp(this);

            // Grid, preferences and the two snapshot operations, each keyed with the plain call.
            ToggleGridVisibleOp toggleGridVisibleOp = new ToggleGridVisibleOp(this);
            toggleGridVisibleOp.InitializeHotKeys(true, false);

            PreferenceOp preferenceOp = new PreferenceOp(this);
            preferenceOp.InitializeHotKeys(true, false);

            ScreenSnapShotOp screenSnapShotOp = new ScreenSnapShotOp(this);
            screenSnapShotOp.InitializeHotKeys(true, false);


            ScreenSaveSnapShotOp screenSaveSnapShotOp = new ScreenSaveSnapShotOp(this);
            screenSaveSnapShotOp.InitializeHotKeys(true, false);

            // Stored in a field and keyed with End.
            toggleTopMenuVisible = new ToggleTopMenuVisible(this);
            toggleTopMenuVisible.InitializeHotKeys(true, false, Keys.End);

            ShortCutCopyViewportSettings shortCutCopyViewportSettings = new ShortCutCopyViewportSettings(this);
            shortCutCopyViewportSettings.InitializeHotKeys(true, false);

            ShortCutPasteViewportSettings shortCutPasteViewportSettings = new ShortCutPasteViewportSettings(this);
            shortCutPasteViewportSettings.InitializeHotKeys(true, false);


            // Takes toggleTopMenuVisible out of viewOperations after its key setup. The field
            // still holds the object, and the call has no effect if the object was never in that
            // collection.
            viewOperations.Remove(toggleTopMenuVisible);

            // LaunchApp, OpenUrl and ShowMessageBox are built and keyed with the plain call only.
            LaunchApp launchApp = new LaunchApp(this);
            launchApp.InitializeHotKeys(true, false);

            OpenUrl openUrl = new OpenUrl(this);
            openUrl.InitializeHotKeys(true, false);

            ShowMessageBox showMessageBox = new ShowMessageBox(this);
            showMessageBox.InitializeHotKeys(true, false);


            // Viewport color setting and four reset operations for the two viewport colors, the
            // border color and the form back color.
            SetViewportColor setViewportColor = new SetViewportColor(this);
            setViewportColor.InitializeHotKeys(true, false);


            ResetViewportColor1 resetViewportColor1 = new ResetViewportColor1(this);
            resetViewportColor1.InitializeHotKeys(true, false);

            ResetViewportColor2 resetViewportColor2 = new ResetViewportColor2(this);
            resetViewportColor2.InitializeHotKeys(true, false);

            ResetViewportBorderColor resetViewportBorderColor = new ResetViewportBorderColor(this);
            resetViewportBorderColor.InitializeHotKeys(true, false);


            ResetFormBackColor resetFormBackColor = new ResetFormBackColor(this);
            resetFormBackColor.InitializeHotKeys(true, false);

            // Saving and loading default settings, each keyed with the plain call.
            SaveDefaultSettings saveDefaultSettings = new SaveDefaultSettings(this);
            saveDefaultSettings.InitializeHotKeys(true, false);


            LoadDefaultSettings loadDefaultSettings = new LoadDefaultSettings(this);
            loadDefaultSettings.InitializeHotKeys(true, false);

            // ResetUISettings exists only when IsRocket3D is false. Together with the branch near
            // the end, each run builds either this operation or the three Rocket3F ones, never
            // both.
            if (!IsRocket3D)
            {
                ResetUISettings resetUISettings = new ResetUISettings(this);
                resetUISettings.InitializeHotKeys(true, false);
            }

            // Backing up and restoring user settings is offered in both IsRocket3D cases.
            BackupUserSettings backupUserSettings = new BackupUserSettings(this);
            backupUserSettings.InitializeHotKeys(true, false);


            RestoreUserSettings restoreUserSettings = new RestoreUserSettings(this);
            restoreUserSettings.InitializeHotKeys(true, false);


            // The cancel field is keyed later with Escape; the visual tool toggle below is keyed
            // at once.
            shortCutActionCancelOp = new ShortCutActionCancelOp(this);
            ShortCutToggleVisualToolSyspendedOp shortCutToggleVisualToolSyspendedOp = new ShortCutToggleVisualToolSyspendedOp(this);
            shortCutToggleVisualToolSyspendedOp.InitializeHotKeys(true, false);

            // These two calls are the only ones here that pass false as the first argument. They
            // reuse Keys.Up and Keys.Down, which the game mode arrow fields also take.
            shortCutWMBUpSimulatorOp = new ShortCutWMBUpSimulatorOp(this);
            shortCutWMBUpSimulatorOp.InitializeHotKeys(false, false, Keys.Up);

            shortCutWMBDownSimulatorOp = new ShortCutWMBDownSimulatorOp(this);
            shortCutWMBDownSimulatorOp.InitializeHotKeys(false, false, Keys.Down);


            // Five customization operations for tools, stream line tools, composite tools, radial
            // menus and the key chart layout.
            ShortCutCustomizeTools shortCutCustomizeTools = new ShortCutCustomizeTools(this);
            shortCutCustomizeTools.InitializeHotKeys(true, false);

            ShortCutCustomizeStreamLineTools shortCutCustomizeStreamLineTools = new ShortCutCustomizeStreamLineTools(this);
            shortCutCustomizeStreamLineTools.InitializeHotKeys(true, false);

            ShortCutCustomizeCompositeTools shortCutCustomizeCompositeTools = new ShortCutCustomizeCompositeTools(this);
            shortCutCustomizeCompositeTools.InitializeHotKeys(true, false);

            ShortCutCustomizeRadialMenus shortCutCustomizeRadialMenus = new ShortCutCustomizeRadialMenus(this);
            shortCutCustomizeRadialMenus.InitializeHotKeys(true, false);

            ShortCutCustomizeKeyChartLayout shortCutCustomizeKeyChartLayout = new ShortCutCustomizeKeyChartLayout(this);
            shortCutCustomizeKeyChartLayout.InitializeHotKeys(true, false);

            // Deferred key setup starts here. Every field keyed in this block must have been
            // assigned above. Moving any of these calls above its constructor would make it run on
            // an unassigned field.
            hideSelectedCharacterOp.InitializeHotKeys(true, false, Keys.F11);
            hideUnselectedCharacterOp.InitializeHotKeys(true, false, Keys.F12);

            // Space, F5, F6 and F7 go to the four fields built at the top of the method.
            minimize_Maximize_WindowOp.InitializeHotKeys(true, false, Keys.Space);
            toggleFullScreenOp.InitializeHotKeys(true, false, Keys.F5);
            bestFitViewOp.InitializeHotKeys(true, false, Keys.F6);
            bestFitAllViewOp.InitializeHotKeys(true, false, Keys.F7);


            // These seven calls use the plain call and could equally sit next to their
            // constructors; only the order within the method differs.
            perspectiveOrthographicViewOp.InitializeHotKeys(true, false);
            setFrontViewOp.InitializeHotKeys(true, false);
            setBackViewOp.InitializeHotKeys(true, false);
            setLeftViewOp.InitializeHotKeys(true, false);
            setRightViewOp.InitializeHotKeys(true, false);
            setTopViewOp.InitializeHotKeys(true, false);
            setBottomViewOp.InitializeHotKeys(true, false);


            // Only these three get (true, true, Keys.Menu). viewSpinOp and the other three sets
            // stay on the plain call.
            viewRotateOp.InitializeHotKeys(true, true, Keys.Menu);
            viewSpinOp.InitializeHotKeys(true, false);
            viewPanOp.InitializeHotKeys(true, true, Keys.Menu);
            viewZoomOp.InitializeHotKeys(true, true, Keys.Menu);

            viewRotateOp2.InitializeHotKeys(true, false);
            viewSpinOp2.InitializeHotKeys(true, false);
            viewPanOp2.InitializeHotKeys(true, false);
            viewZoomOp2.InitializeHotKeys(true, false);

            viewRotateOp3.InitializeHotKeys(true, false);
            viewSpinOp3.InitializeHotKeys(true, false);
            viewPanOp3.InitializeHotKeys(true, false);
            viewZoomOp3.InitializeHotKeys(true, false);

            viewRotateOp4.InitializeHotKeys(true, false);
            viewSpinOp4.InitializeHotKeys(true, false);
            viewPanOp4.InitializeHotKeys(true, false);
            viewZoomOp4.InitializeHotKeys(true, false);



            // The auxiliary rotate, pan and zoom operations each take (true, true) and one
            // punctuation key.
            viewRotateAuxiliaryOp.InitializeHotKeys(true, true, Keys.Oemcomma);
            viewPanAuxiliaryOp.InitializeHotKeys(true, true, Keys.OemPeriod);
            viewZoomAuxiliaryOp.InitializeHotKeys(true, true, Keys.OemQuestion);

            // Same modifiers as selectionFocusOp two lines down; the two calls differ only in the
            // integer 2 versus 0.
            viewFocusOp.InitializeHotKeys(true, true, 2, Keys.ControlKey, Keys.ShiftKey, Keys.Menu);

            selectionFocusOp.InitializeHotKeys(true, true, 0, Keys.ControlKey, Keys.ShiftKey, Keys.Menu);

            // Shift+Space and Ctrl+Space pick between the two snap variants.
            shortCutViewSnapOp.InitializeHotKeys(true, false, Keys.ShiftKey, Keys.Space);

            shortCutViewSnapViewTypeMaintainedOp.InitializeHotKeys(true, false, Keys.ControlKey, Keys.Space);

            // The on-rotating snap variants take a modifier alone, Shift or Ctrl, and the flip
            // takes Tab.
            shortCutViewSnapOnRotatingOp.InitializeHotKeys(true, false, Keys.ShiftKey);
            shortCutViewFlipDirectionOp.InitializeHotKeys(true, false, Keys.Tab);
            shortCutViewSnapOnRotatingViewTypeMaintainedOp.InitializeHotKeys(true, false, Keys.ControlKey);

            // Undo and redo pass true as the second argument; the view undo and redo below pass
            // false.
            undoOp.InitializeHotKeys(true, true, Keys.ControlKey, Keys.Z);
            redoOp.InitializeHotKeys(true, true, Keys.ControlKey, Keys.Y);

            undoViewOp.InitializeHotKeys(true, false, Keys.ShiftKey, Keys.Z);
            redoViewOp.InitializeHotKeys(true, false, Keys.ShiftKey, Keys.Y);


            // Escape is given to the cancel field created earlier.
            shortCutActionCancelOp.InitializeHotKeys(true, false, Keys.Escape);

            // This method never creates shortCutRedirectModifierOp. The field must already be
            // assigned when the method runs, or this call throws NullReferenceException.
            // Keys.Capital is Caps Lock.
            shortCutRedirectModifierOp.InitializeHotKeys(true, false, Keys.Capital);


            // Repeat-last-command, close and refresh operations, each keyed with the plain call.
            ShortCutRepeatLastCommand shortCutRepeatLastCommand = new ShortCutRepeatLastCommand(this);
            shortCutRepeatLastCommand.InitializeHotKeys(true, false);


            ShortCutCloseApp shortCutCloseApp = new ShortCutCloseApp(this);
            shortCutCloseApp.InitializeHotKeys(true, false);


            ShortCutRefresh shortCutRefresh = new ShortCutRefresh(this);
            shortCutRefresh.InitializeHotKeys(true, false);

            // Rocket3F licensing, login and settings-restore operations exist only when IsRocket3D
            // is true, the opposite of the ResetUISettings branch.
            if (IsRocket3D)
            {

                ShortCutUnlicenseRocket3F shortCutUnlicenseRocket3F = new ShortCutUnlicenseRocket3F(this);
                shortCutUnlicenseRocket3F.InitializeHotKeys(true, false);

                ShortCutLoginRocket3F shortCutLoginRocket3F = new ShortCutLoginRocket3F(this);
                shortCutLoginRocket3F.InitializeHotKeys(true, false);

                ShortCutRestorePreSettingsRocket3F shortCutRestorePreSettingsRocket3F = new ShortCutRestorePreSettingsRocket3F(this);
                shortCutRestorePreSettingsRocket3F.InitializeHotKeys(true, false);
            }

            // toggleFullScreenOp leaves viewOperations only after its F5 key setup, so whatever
            // that setup did stays in place. Only its membership in viewOperations changes.
            viewOperations.Remove(toggleFullScreenOp);
        }

    }
}
