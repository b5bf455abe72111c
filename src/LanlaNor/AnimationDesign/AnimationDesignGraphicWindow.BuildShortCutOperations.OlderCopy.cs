/*
 * Builds all keyboard shortcut operations of the animation design window in one pass. Each
 * operation is constructed with the window as its owner and then given a default key list through
 * InitializeHotKeys. Most are locals, keyed with an empty array right after construction. Those
 * kept in fields are mostly constructed first and get their default keys in a closing block, so
 * their two steps are split across the method. The shared viewOperations collection is registered
 * in generalShortcutOps before any operation exists, and two operations are taken out of it again
 * once their keys are set.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using SlimDX;


using LanlaNor;
using Vector3 = SlimDX.Vector3;
using Matrix = SlimDX.Matrix;
using Plane = SlimDX.Plane;
using Quaternion = SlimDX.Quaternion;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Preconditions: viewOperations, generalShortcutOps and shortCutCommonOperations must
        /// already exist. shortCutRedirectModifierOp must also be non-null before this runs,
        /// because the method calls InitializeHotKeys on it but never assigns it. Every other field
        /// set here is assigned inside the method. Some InitializeHotKeys calls on those fields
        /// come long after their constructor, so the order of statements matters when editing.
        /// </summary>
        private void BuildShortCutOperations()
        {
            // viewOperations goes into generalShortcutOps before any operation is built. Anything
            // the constructors below place in viewOperations, and the two Remove calls later,
            // therefore act on a collection that is already registered.
            generalShortcutOps.Add(viewOperations);

            generalShortcutOps.Add(shortCutCommonOperations);

			// toggleLightToolOnOff is stored in a field and keyed at once with an empty array. The
			// other field-held operations built just after it wait for the closing block to
			// receive their keys.
			this.toggleLightToolOnOff = new ToggleLightToolOnOff(this);
			this.toggleLightToolOnOff.InitializeHotKeys(true, false, new Keys[] { });

			// These two are only constructed here. toggleFullScreenOp gets F5 and
			// minimize_Maximize_WindowOp gets Space in the closing block. Until then, neither has
			// had InitializeHotKeys called, so code inserted in between must not rely on their
			// keys.
			this.toggleFullScreenOp = new ToggleFullScreenOp(this);
			this.minimize_Maximize_WindowOp = new Minimize_Maximize_WindowOp(this);

            // Both best-fit fields are constructed now and keyed later: bestFitViewOp with F6 and
            // bestFitAllViewOp with F7. The local variants for all viewports, built next, are
            // keyed immediately instead.
            this.bestFitViewOp = new BestFitViewOp(this);
            this.bestFitAllViewOp = new BestFitAllViewOp(this);
            
            //Best Fit Dependent on OpMode
            BestFitViewOpAllViewPorts bestFitViewOpAllViewPorts = new BestFitViewOpAllViewPorts(this);
            // This is the pattern used for every local operation in the method. It is constructed
            // with the window, then InitializeHotKeys is called with true, false and an empty key
            // array. The method keeps no reference to the local afterwards. Any later use of the
            // operation therefore depends on what its constructor or InitializeHotKeys does with
            // the window passed in.
            bestFitViewOpAllViewPorts.InitializeHotKeys(true, false, new Keys[] { });

            //Best Fit Dependent on OpMode
            BestFitAllViewOpAllViewPorts bestFitAllViewOpAllViewPorts = new BestFitAllViewOpAllViewPorts(this);
            bestFitAllViewOpAllViewPorts.InitializeHotKeys(true, false, new Keys[] { });
			
			// perspectiveOrthographicViewOp is a field constructed here. Its InitializeHotKeys
			// call, with an empty array, is in the closing block.
			this.perspectiveOrthographicViewOp = new PerspectiveOrthographicViewOp(this);
			
			//viewport syncronizeOn off
			ToggleSychronizeViewPortsOp toggleSychronizeViewPortsOp = new ToggleSychronizeViewPortsOp(this);
			toggleSychronizeViewPortsOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ToggleSychronizeViewZoomingOp toggleSychronizeViewZoomingOp = new ToggleSychronizeViewZoomingOp(this);
			toggleSychronizeViewZoomingOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ToggleAdvanceFocusPointOnViewZoomingOp toggleAdvanceFocusPointOnViewZoomingOp = new ToggleAdvanceFocusPointOnViewZoomingOp(this);
			toggleAdvanceFocusPointOnViewZoomingOp.InitializeHotKeys(true, false, new Keys[] { });

			Toggle2DPanZoomOp toggle2DPanZoomOp = new Toggle2DPanZoomOp(this);
			toggle2DPanZoomOp.InitializeHotKeys(true, false, new Keys[] { });

			MaintainFocusOnOrthoViewZoomingOp maintainFocusOnOrthoViewZoomingOp = new MaintainFocusOnOrthoViewZoomingOp(this);
			maintainFocusOnOrthoViewZoomingOp.InitializeHotKeys(true, false, new Keys[] { });

			//Panel visible
			ShowVertexOp showVertexOp = new ShowVertexOp(this);
			showVertexOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ShowEdgeOp showEdgeOp = new ShowEdgeOp(this);
			showEdgeOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ShowPolygonOp showPolygonOp = new ShowPolygonOp(this);
			showPolygonOp.InitializeHotKeys(true, false, new Keys[] { });

            ShowBoundingBoxOp showBoundingBoxOp = new ShowBoundingBoxOp(this);
            showBoundingBoxOp.InitializeHotKeys(true, false, new Keys[] { });

			ShowMeshOnSelectedOp showMeshOnSelectedOp = new ShowMeshOnSelectedOp(this);
			showMeshOnSelectedOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ShowMeshOnUnselectedOp showMeshOnUnselectedOp = new ShowMeshOnUnselectedOp(this);
			showMeshOnUnselectedOp.InitializeHotKeys(true, false, new Keys[] { });

			//Layout
			SetFourViewsOp setFourViewsOp = new SetFourViewsOp(this);
			// Every layout operation from four views down to one view, plus the two step
			// operations after them, is keyed at once with an empty array. None of them has a
			// default key combination.
			setFourViewsOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SetThreeViewsTopOp setThreeViewsTopOp = new SetThreeViewsTopOp(this);
			setThreeViewsTopOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			SetThreeViewsBottomOp setThreeViewsBottomOp = new SetThreeViewsBottomOp(this);
			setThreeViewsBottomOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			SetThreeViewsLeftOp setThreeViewsLeftOp = new SetThreeViewsLeftOp(this);
			setThreeViewsLeftOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SetThreeViewsRightOp setThreeViewsRightOp = new SetThreeViewsRightOp(this);
			setThreeViewsRightOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			SetTwoViewsHorizontalOp setTwoViewsHorizontalOp = new SetTwoViewsHorizontalOp(this);
			setTwoViewsHorizontalOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SetTwoViewsVerticalOp setTwoViewsVerticalOp = new SetTwoViewsVerticalOp(this);
			setTwoViewsVerticalOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			SetOneViewOp setOneViewOp = new SetOneViewOp(this);
			setOneViewOp.InitializeHotKeys(true, false, new Keys[] {  });

			SetStepViewForwardOp setStepViewForwardOp = new SetStepViewForwardOp(this);
			setStepViewForwardOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			SetStepViewBackwardOp setStepViewBackwardOp = new SetStepViewBackwardOp(this);
			setStepViewBackwardOp.InitializeHotKeys(true, false, new Keys[] { });

			//View
			ClearLayoutHistryOp clearLayoutHistryOp = new ClearLayoutHistryOp(this);
			// clearLayoutHistryOp and the eleven rotate-pivot operations that follow are locals
			// keyed immediately with empty arrays. Six of the pivot operations are in the
			// WithSelection group and five in the NoSelection group.
			clearLayoutHistryOp.InitializeHotKeys(true, false, new Keys[] { });

			ViewRotatePivotWithSelectionSelectionCenterOp viewRotatePivotWithSelectionSelectionCenterOp = new ViewRotatePivotWithSelectionSelectionCenterOp(this);
			viewRotatePivotWithSelectionSelectionCenterOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotWithSelectionPointOfInterestOp viewRotatePivotWithSelectionPointOfInterestOp = new ViewRotatePivotWithSelectionPointOfInterestOp(this);
			viewRotatePivotWithSelectionPointOfInterestOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotWithSelectionObjectPivotOp viewRotatePivotWithSelectionObjectPivotOp = new ViewRotatePivotWithSelectionObjectPivotOp(this);
			viewRotatePivotWithSelectionObjectPivotOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotWithSelectionCameraFocusPointOp viewRotatePivotWithSelectionCameraFocusPointOp = new ViewRotatePivotWithSelectionCameraFocusPointOp(this);
			viewRotatePivotWithSelectionCameraFocusPointOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotWithSelectionWorkplaneOriginOp viewRotatePivotWithSelectionWorkplaneOriginOp = new ViewRotatePivotWithSelectionWorkplaneOriginOp(this);
			viewRotatePivotWithSelectionWorkplaneOriginOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotWithSelectionWorldOriginOp viewRotatePivotWithSelectionWorldOriginOp = new ViewRotatePivotWithSelectionWorldOriginOp(this);
			viewRotatePivotWithSelectionWorldOriginOp.InitializeHotKeys(true, false, new Keys[] { });

			ViewRotatePivotNoSelectionLastSelectionCenterOp viewRotatePivotNoSelectionLastSelectionCenterOp = new ViewRotatePivotNoSelectionLastSelectionCenterOp(this);
			viewRotatePivotNoSelectionLastSelectionCenterOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotNoSelectionObjectPivotOp viewRotatePivotNoSelectionObjectPivotOp = new ViewRotatePivotNoSelectionObjectPivotOp(this);
			viewRotatePivotNoSelectionObjectPivotOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotNoSelectionCameraFocusPointOp viewRotatePivotNoSelectionCameraFocusPointOp = new ViewRotatePivotNoSelectionCameraFocusPointOp(this);
			viewRotatePivotNoSelectionCameraFocusPointOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotNoSelectionWorkplaneOriginOp viewRotatePivotNoSelectionWorkplaneOriginOp = new ViewRotatePivotNoSelectionWorkplaneOriginOp(this);
			viewRotatePivotNoSelectionWorkplaneOriginOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ViewRotatePivotNoSelectionWorldOriginOp viewRotatePivotNoSelectionWorldOriginOp = new ViewRotatePivotNoSelectionWorldOriginOp(this);
			viewRotatePivotNoSelectionWorldOriginOp.InitializeHotKeys(true, false, new Keys[] { });

			// The six fixed-direction view operations are constructed here without keys. Their
			// InitializeHotKeys calls, each with an empty array, come in the closing block. The
			// custom perspective and orthographic operations below are keyed at once instead.
			SetFrontViewOp setFrontViewOp = new SetFrontViewOp(this);
			SetBackViewOp setBackViewOp = new SetBackViewOp(this);
			SetLeftViewOp setLeftViewOp = new SetLeftViewOp(this);
			SetRightViewOp setRightViewOp = new SetRightViewOp(this);
			SetTopViewOp setTopViewOp = new SetTopViewOp(this);
			SetBottomViewOp setBottomViewOp = new SetBottomViewOp(this);
			SetCustomPerspectiveViewOp setCustomPerspectiveViewOp = new SetCustomPerspectiveViewOp(this);
			setCustomPerspectiveViewOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SetCustomOrthographicViewOp setCustomOrthographicViewOp = new SetCustomOrthographicViewOp(this);
			setCustomOrthographicViewOp.InitializeHotKeys(true, false, new Keys[] { });
			
			// FlipDirectionalOrthographicViewOp and SetClipPlanesOp follow the immediate pattern
			// with empty arrays.
			FlipDirectionalOrthographicViewOp flipDirectionalOrthographicViewOp = new FlipDirectionalOrthographicViewOp(this);
			flipDirectionalOrthographicViewOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SetClipPlanesOp  setClipPlanesOp= new SetClipPlanesOp(this);
			setClipPlanesOp.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInOneViewLayout_1 selectViewportInOneViewLayout_1 = new SelectViewportInOneViewLayout_1(this);
			// Viewport selectors are built per layout size: four for the one-view layout, four for
			// the four-view layout, three for the three-view layout and two for the two-view
			// layout. All are keyed with empty arrays.
			selectViewportInOneViewLayout_1.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInOneViewLayout_2 selectViewportInOneViewLayout_2 = new SelectViewportInOneViewLayout_2(this);
			selectViewportInOneViewLayout_2.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInOneViewLayout_3 selectViewportInOneViewLayout_3 = new SelectViewportInOneViewLayout_3(this);
			selectViewportInOneViewLayout_3.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInOneViewLayout_4 selectViewportInOneViewLayout_4 = new SelectViewportInOneViewLayout_4(this);
			selectViewportInOneViewLayout_4.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInFourViewLayout_1 selectViewportInFourViewLayout_1 = new SelectViewportInFourViewLayout_1(this);
			selectViewportInFourViewLayout_1.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInFourViewLayout_2 selectViewportInFourViewLayout_2 = new SelectViewportInFourViewLayout_2(this);
			selectViewportInFourViewLayout_2.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInFourViewLayout_3 selectViewportInFourViewLayout_3 = new SelectViewportInFourViewLayout_3(this);
			selectViewportInFourViewLayout_3.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInFourViewLayout_4 selectViewportInFourViewLayout_4 = new SelectViewportInFourViewLayout_4(this);
			selectViewportInFourViewLayout_4.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInThreeViewLayout_1 selectViewportInThreeViewLayout_1 = new SelectViewportInThreeViewLayout_1(this);
			selectViewportInThreeViewLayout_1.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInThreeViewLayout_2 selectViewportInThreeViewLayout_2 = new SelectViewportInThreeViewLayout_2(this);
			selectViewportInThreeViewLayout_2.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInThreeViewLayout_3 selectViewportInThreeViewLayout_3 = new SelectViewportInThreeViewLayout_3(this);
			selectViewportInThreeViewLayout_3.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInTwoViewLayout_1 selectViewportInTwoViewLayout_1 = new SelectViewportInTwoViewLayout_1(this);
			selectViewportInTwoViewLayout_1.InitializeHotKeys(true, false, new Keys[] { });
			
			SelectViewportInTwoViewLayout_2 selectViewportInTwoViewLayout_2 = new SelectViewportInTwoViewLayout_2(this);
			selectViewportInTwoViewLayout_2.InitializeHotKeys(true, false, new Keys[] { });

			CycleViewsUpOp cycleViewsUpOp = new CycleViewsUpOp(this);
			// The view-cycling and camera-cycling operations come in up/down pairs. All four are
			// keyed at once with empty arrays.
			cycleViewsUpOp.InitializeHotKeys(true, false, new Keys[] {  });
			
			CycleViewsDownOp cycleViewsDownOp = new CycleViewsDownOp(this);
			cycleViewsDownOp.InitializeHotKeys(true, false, new Keys[] { });
			
			CycleCameraOpUp cycleCameraOpUp = new CycleCameraOpUp(this);
            cycleCameraOpUp.InitializeHotKeys(true, false, new Keys[] { });

            CycleCameraOpDown cycleCameraOpDown = new CycleCameraOpDown(this);
            cycleCameraOpDown.InitializeHotKeys(true, false, new Keys[] { });

            //Shortcut View Operations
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

			// viewWindowZoomOp is the one field in this group keyed immediately.
			viewWindowZoomOp = new ShortCutViewWindowZoomOp(this);
			viewWindowZoomOp.InitializeHotKeys(true, false, new Keys[] { });

			// The three auxiliary operations are keyed later with the OEM comma, period and
			// question keys, and the second flag true.
			viewRotateAuxiliaryOp = new ShortCutAuxiliaryViewRotateOp(this);
			
			viewPanAuxiliaryOp = new ShortCutAuxiliaryViewPanOp(this);
			
			viewZoomAuxiliaryOp = new ShortCutAuxiliaryViewZoomOp(this);

            // Both focus fields are keyed later through the four-argument overload, which takes an
            // extra integer.
            viewFocusOp = new ShortCutViewFocusOp(this);
            
			selectionFocusOp = new ShortCutSelectionFocusOp(this);

			// The five snap and flip fields built here get their keys in the closing block:
			// Shift+Space, Ctrl+Space, Shift, Tab and Ctrl, in that order of construction.
			shortCutViewSnapOp = new ShortCutViewSnapOp(this);
			
			shortCutViewSnapViewTypeMaintainedOp = new ShortCutViewSnapViewTypeMaintainedOp(this);

			shortCutViewSnapOnRotatingOp = new ShortCutViewSnapOnRotatingOp(this);
			
			shortCutViewFlipDirectionOp = new ShortCutViewFlipDirectionOp(this);
						
			shortCutViewSnapOnRotatingViewTypeMaintainedOp = new ShortCutViewSnapOnRotatingViewTypeMaintainedOp(this);

			ShortCutViewToggleVewRotateSpinOnOff shortCutViewToggleVewRotateSpinOnOff = new ShortCutViewToggleVewRotateSpinOnOff(this);
			shortCutViewToggleVewRotateSpinOnOff.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutKeylessViewNavigationEnabled shortCutKeylessViewNavigationEnabled = new ShortCutKeylessViewNavigationEnabled(this);
			shortCutKeylessViewNavigationEnabled.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewFlipViewDirection shortCutViewFlipViewDirection = new ShortCutViewFlipViewDirection(this);
			shortCutViewFlipViewDirection.InitializeHotKeys(true, false, new Keys[] { });

			shortCutOpIsFineNavigation = new ShortCutOpIsFineNavigation(this);
			// Fine navigation is given Alt plus Ctrl (Keys.Menu is the Alt key) at construction
			// time. It is one of the few operations in this part of the method with a non-empty
			// default.
			shortCutOpIsFineNavigation.InitializeHotKeys(true, false, new Keys[] { Keys.Menu, Keys.ControlKey});
			
			ShortCutGameModeNavigationEnabled shortCutGameModeNavigationEnabled = new ShortCutGameModeNavigationEnabled(this);
			shortCutGameModeNavigationEnabled.InitializeHotKeys(true, false, new Keys[] { });

			shortCutGameModeNavigationPageUp = new ShortCutGameModeNavigationPageUp(this);
			// The game-mode navigation operations are fields keyed immediately. Keys.Prior and
			// Keys.Next are Page Up and Page Down, followed by the four arrow keys. Up and Down
			// are also the defaults of the two simulator operations further down, which differ
			// only in passing false as the first flag.
			shortCutGameModeNavigationPageUp.InitializeHotKeys(true, false, new Keys[] { Keys.Prior });
			
			shortCutGameModeNavigationPageDown = new ShortCutGameModeNavigationPageDown(this);
			shortCutGameModeNavigationPageDown.InitializeHotKeys(true, false, new Keys[] { Keys.Next });
			
			shortCutGameModeNavigationLeftArrow = new ShortCutGameModeNavigationLeftArrow(this);
			shortCutGameModeNavigationLeftArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Left });
			
			shortCutGameModeNavigationRightArrow = new ShortCutGameModeNavigationRightArrow(this);
			shortCutGameModeNavigationRightArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Right });
			
			shortCutGameModeNavigationUpArrow = new ShortCutGameModeNavigationUpArrow(this);
			shortCutGameModeNavigationUpArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Up });
			
			shortCutGameModeNavigationDownArrow = new ShortCutGameModeNavigationDownArrow(this);
			shortCutGameModeNavigationDownArrow.InitializeHotKeys(true, false, new Keys[] { Keys.Down });
			
			ShortCutWindowZoomViewEnabled shortCutWindowZoomViewEnabled = new ShortCutWindowZoomViewEnabled(this);
			shortCutWindowZoomViewEnabled.InitializeHotKeys(true, false, new Keys[] { });

			ShortCutViewResetCameraUpVector shortCutViewResetCameraUpVector = new ShortCutViewResetCameraUpVector(this);
			shortCutViewResetCameraUpVector.InitializeHotKeys(true, false, new Keys[] {  });

			ShortCutUseWorldUpAxisInViewportRotation shortCutUseWorldUpAxisInViewportRotation = new ShortCutUseWorldUpAxisInViewportRotation(this);
			shortCutUseWorldUpAxisInViewportRotation.InitializeHotKeys(true, false, new Keys[] {  });

			ShortCutUseWorldSpaceInViewportNavigation shortCutUseWorldSpaceInViewportNavigation = new ShortCutUseWorldSpaceInViewportNavigation(this);
			shortCutUseWorldSpaceInViewportNavigation.InitializeHotKeys(true, false, new Keys[] { });
			
			//resetViewOp
			ShortCutViewResetView shortCutViewResetView = new ShortCutViewResetView(this);
			shortCutViewResetView.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewResetFOV shortCutViewResetFOV = new ShortCutViewResetFOV(this);
			shortCutViewResetFOV.InitializeHotKeys(true, false, new Keys[] { });
			
			//resetAllViewsBothOp
			ShortCutAllViewsResetAllViews shortCutAllViewsResetAllViews = new ShortCutAllViewsResetAllViews(this);
			shortCutAllViewsResetAllViews.InitializeHotKeys(true, false, new Keys[] { });
			
			//alignAlongEdgeOp
			ShortCutViewAlignAlongEdge shortCutViewAlignAlongEdge = new ShortCutViewAlignAlongEdge(this);
			shortCutViewAlignAlongEdge.InitializeHotKeys(true, false, new Keys[] { });
			
			//alignAlongGuideLineOp
			ShortCutViewAlignAlongGuideLine shortCutViewAlignAlongGuideLine = new ShortCutViewAlignAlongGuideLine(this);
			shortCutViewAlignAlongGuideLine.InitializeHotKeys(true, false, new Keys[] { });
			
			//alignAlongObjectOp
			ShortCutViewAlignAlongManipulatorX shortCutViewAlignAlongManipulatorX = new ShortCutViewAlignAlongManipulatorX(this);
			shortCutViewAlignAlongManipulatorX.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewAlignAlongManipulatorY shortCutViewAlignAlongManipulatorY = new ShortCutViewAlignAlongManipulatorY(this);
			shortCutViewAlignAlongManipulatorY.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewAlignAlongManipulatorZ shortCutViewAlignAlongManipulatorZ = new ShortCutViewAlignAlongManipulatorZ(this);
			shortCutViewAlignAlongManipulatorZ.InitializeHotKeys(true, false, new Keys[] { });
			
			//alignToCameraOp
			ShortCutViewAlignToCamera shortCutViewAlignToCameraOp = new ShortCutViewAlignToCamera(this);
			shortCutViewAlignToCameraOp.InitializeHotKeys(true, false, new Keys[] { });

			//alignAlongSubobjectNormalOp
            ShortCutViewAlignAlongSubobjectSelectionNormal shortCutViewAlignAlongSubobjectSelectionNormal = new ShortCutViewAlignAlongSubobjectSelectionNormal(this);
			shortCutViewAlignAlongSubobjectSelectionNormal.InitializeHotKeys(true, false, new Keys[] {  });
			
			ShortCutViewAlignManipulatorX_Neg shortCutViewAlignManipulatorX_Neg = new ShortCutViewAlignManipulatorX_Neg(this);
			shortCutViewAlignManipulatorX_Neg.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewAlignManipulatorY_Neg shortCutViewAlignManipulatorY_Neg = new ShortCutViewAlignManipulatorY_Neg(this);
			shortCutViewAlignManipulatorY_Neg.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutViewAlignManipulatorZ_Neg shortCutViewAlignManipulatorZ_Neg = new ShortCutViewAlignManipulatorZ_Neg(this);
			shortCutViewAlignManipulatorZ_Neg.InitializeHotKeys(true, false, new Keys[] { });

			//alignAlongSurfaceOp
            ShortCutViewAlignAlongSnappedSurfaceNormal shortCutViewAlignAlongSnappedSurfaceNormalOp = new ShortCutViewAlignAlongSnappedSurfaceNormal(this);
			shortCutViewAlignAlongSnappedSurfaceNormalOp.InitializeHotKeys(true, false, new Keys[] { });

			//alignAlongSurfaceOp retopo reference only
            ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly shortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnlyOp = new ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly(this);
			shortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnlyOp.InitializeHotKeys(true, false, new Keys[] { });

			//align parallel to snapped plane
            ShortCutViewPerpendicularWorkplane shortCutViewPerpendicularWorkplane = new ShortCutViewPerpendicularWorkplane(this);
			shortCutViewPerpendicularWorkplane.InitializeHotKeys(true, false, new Keys[] { });
			
			//setNavSpaceWorkplaneOp
			ShortCutViewSetNavigationSpaceWorkplane shortCutViewSetNavigationSpaceWorkplane = new ShortCutViewSetNavigationSpaceWorkplane(this);
			shortCutViewSetNavigationSpaceWorkplane.InitializeHotKeys(true, false, new Keys[] { });
			
			//setNavSpaceWorldOp
			ShortCutViewSetNavigationSpaceWorld shortCutViewSetNavigationSpaceWorld = new ShortCutViewSetNavigationSpaceWorld(this);
			shortCutViewSetNavigationSpaceWorld.InitializeHotKeys(true, false, new Keys[] {  });
			
			// undoOp and redoOp are constructed here and keyed later with Ctrl+Z and Ctrl+Y. The
			// stack variants built next are keyed at once with empty arrays.
			undoOp = new ShortCutUndoOp(this);
			redoOp = new ShortCutRedoOp(this);
			
			ShortCutUndoStackOp shortCutUndoStackOp = new ShortCutUndoStackOp(this);
			shortCutUndoStackOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutRedoStackOp shortCutRedoStackOp = new ShortCutRedoStackOp(this);
			shortCutRedoStackOp.InitializeHotKeys(true, false, new Keys[] { });
			
			// The view undo/redo and hide operations are also keyed later: Shift+Z and Shift+Y for
			// view undo/redo, F11 and F12 for hiding selected and unselected characters.
			undoViewOp = new ShortCutUndoViewOp(this);
			redoViewOp = new ShortCutRedoViewOp(this);
			hideSelectedCharacterOp = new HideSelectedCharacterOp(this);
			hideUnselectedCharacterOp = new HideUnselectedCharacterOp(this);

			ToggleGridVisibleOp toggleGridVisibleOp = new ToggleGridVisibleOp(this);
			toggleGridVisibleOp.InitializeHotKeys(true, false, new Keys[] { });
			
			
			PreferenceOp preferenceOp = new PreferenceOp(this);
			preferenceOp.InitializeHotKeys(true, false, new Keys[] { });
			
			//snapshoptOp
			ScreenSnapShotOp screenSnapShotOp = new ScreenSnapShotOp(this);
			screenSnapShotOp.InitializeHotKeys(true, false, new Keys[] { });
			
			ScreenSaveSnapShotOp screenSaveSnapShotOp = new ScreenSaveSnapShotOp(this);
			screenSaveSnapShotOp.InitializeHotKeys(true, false, new Keys[] { });

			toggleTopMenuVisible = new ToggleTopMenuVisible(this);
			// toggleTopMenuVisible defaults to the End key. It stays a field even though it is
			// taken out of viewOperations below.
			toggleTopMenuVisible.InitializeHotKeys(true, false, new Keys[] { Keys.End });

			ShortCutCopyViewportSettings shortCutCopyViewportSettings = new ShortCutCopyViewportSettings(this);
			shortCutCopyViewportSettings.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutPasteViewportSettings shortCutPasteViewportSettings = new ShortCutPasteViewportSettings(this);
			shortCutPasteViewportSettings.InitializeHotKeys(true, false, new Keys[] { });

			// The removal comes after construction and InitializeHotKeys. Any entry either call
			// put into viewOperations is dropped while the field and its End key remain. Placed
			// before construction, the field would not yet refer to this operation.
			viewOperations.Remove(this.toggleTopMenuVisible);

			LaunchApp launchFossilFiles = new LaunchApp(this);
			launchFossilFiles.InitializeHotKeys(true, false, new Keys[] { });

			OpenUrl openUrl = new OpenUrl(this);
			openUrl.InitializeHotKeys(true, false, new Keys[] { });

			ShowMessageBox showMessageBox = new ShowMessageBox(this);
			showMessageBox.InitializeHotKeys(true, false, new Keys[] { });

			SaveDefaultSettings saveDefaultSettings = new SaveDefaultSettings(this);
			saveDefaultSettings.InitializeHotKeys(true, false, new Keys[] { });
			
			LoadDefaultSettings loadDefaultSettings = new LoadDefaultSettings(this);
			loadDefaultSettings.InitializeHotKeys(true, false, new Keys[] { });
			
			// ResetUISettings is built only when IsRocket3D is false. The IsRocket3D branch near
			// the end builds a separate set of three operations. Exactly one of the two groups
			// exists for a given value of the flag.
			if (!AbstractGraphicWindow.IsRocket3D)
			{
				ResetUISettings resetUISettings = new ResetUISettings(this);
				resetUISettings.InitializeHotKeys(true, false, new Keys[] { });
			}
		
			BackupUserSettings backupUserSettings = new BackupUserSettings(this);
			backupUserSettings.InitializeHotKeys(true, false, new Keys[] { });

			RestoreUserSettings restoreUserSettings = new RestoreUserSettings(this);
			restoreUserSettings.InitializeHotKeys(true, false, new Keys[] { });

			//Common operation codes
			shortCutActionCancelOp = new ShortCutActionCancelOp(this);
			
			ShortCutToggleVisualToolSyspendedOp shortCutToggleVisualToolSyspendedOp = new ShortCutToggleVisualToolSyspendedOp(this);
			shortCutToggleVisualToolSyspendedOp.InitializeHotKeys(true, false, new Keys[] { });
			
			//short cut Simulator
			shortCutWMBUpSimulatorOp = new ShortCutWMBUpSimulatorOp(this);
			// These two calls are the only ones in the method that pass false as the first
			// argument. They take Up and Down, the same keys used by the game-mode arrow
			// operations above, so the first flag is the only argument that differs between those
			// pairs.
			shortCutWMBUpSimulatorOp.InitializeHotKeys(false, false, new Keys[] { Keys.Up });
			
			shortCutWMBDownSimulatorOp = new ShortCutWMBDownSimulatorOp(this);
			shortCutWMBDownSimulatorOp.InitializeHotKeys(false, false, new Keys[] { Keys.Down });

			//Customization
			ShortCutCustomizeTools shortCutCustomizeTools  = new ShortCutCustomizeTools(this);
			// The customization operations (tools, streamline tools, composite tools, radial
			// menus, key chart layout) are locals keyed at once with empty arrays.
			shortCutCustomizeTools.InitializeHotKeys(true, false, new Keys[] { });
			
			ShortCutCustomizeStreamLineTools shortCutCustomizeStreamLineTools = new ShortCutCustomizeStreamLineTools(this);
			shortCutCustomizeStreamLineTools.InitializeHotKeys(true, false, new Keys[] {  });
			
			ShortCutCustomizeCompositeTools shortCutCustomizeCompositeTools = new ShortCutCustomizeCompositeTools(this);
			shortCutCustomizeCompositeTools.InitializeHotKeys(true, false, new Keys[] {  });
			
			ShortCutCustomizeRadialMenus shortCutCustomizeRadialMenus  = new ShortCutCustomizeRadialMenus(this);
			shortCutCustomizeRadialMenus.InitializeHotKeys(true, false, new Keys[] {  });
			
			ShortCutCustomizeKeyChartLayout shortCutCustomizeKeyChartLayout = new ShortCutCustomizeKeyChartLayout(this);
			shortCutCustomizeKeyChartLayout.InitializeHotKeys(true, false, new Keys[] { });

			// The closing block starts here. Each field-held operation constructed earlier without
			// keys gets its InitializeHotKeys call in this block. Adding a new field-held
			// operation therefore means adding both its construction above and its key call here.
			hideSelectedCharacterOp.InitializeHotKeys(true, false, new Keys[] { Keys.F11 });
			hideUnselectedCharacterOp.InitializeHotKeys(true, false, new Keys[] { Keys.F12 });

			// Space minimizes or maximizes the window and F5 toggles full screen. F5 stays
			// assigned even after the full-screen operation is removed from viewOperations at the
			// end.
			minimize_Maximize_WindowOp.InitializeHotKeys(true, false, new Keys[] { Keys.Space });
			toggleFullScreenOp.InitializeHotKeys(true, false, new Keys[] { Keys.F5 });
						
			bestFitViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.F6 });
			bestFitAllViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.F7 });
		
			perspectiveOrthographicViewOp.InitializeHotKeys(true, false, new Keys[] { });

			setFrontViewOp.InitializeHotKeys(true, false, new Keys[] { });
			setBackViewOp.InitializeHotKeys(true, false, new Keys[] { });
			setLeftViewOp.InitializeHotKeys(true, false, new Keys[] {});
			setRightViewOp.InitializeHotKeys(true, false, new Keys[] { });
			setTopViewOp.InitializeHotKeys(true, false, new Keys[] { });
			setBottomViewOp.InitializeHotKeys(true, false, new Keys[] { });

			// Rotate, pan and zoom of the first navigation set all share Alt alone with the second
			// flag true. Only the key array is passed, so this method sets nothing that tells the
			// three apart.
			viewRotateOp.InitializeHotKeys(true, true, new Keys[] {Keys.Menu});
			viewSpinOp.InitializeHotKeys(true, false, new Keys[] {});
			viewPanOp.InitializeHotKeys(true, true, new Keys[] { Keys.Menu });
			viewZoomOp.InitializeHotKeys(true, true, new Keys[] { Keys.Menu });
			
			viewRotateOp2.InitializeHotKeys(true, false, new Keys[] {});
			viewSpinOp2.InitializeHotKeys(true, false, new Keys[] {});
			viewPanOp2.InitializeHotKeys(true, false, new Keys[] { });
			viewZoomOp2.InitializeHotKeys(true, false, new Keys[] { });
			
			viewRotateOp3.InitializeHotKeys(true, false, new Keys[] { });
			viewSpinOp3.InitializeHotKeys(true, false, new Keys[] { });
			viewPanOp3.InitializeHotKeys(true, false, new Keys[] { });
			viewZoomOp3.InitializeHotKeys(true, false, new Keys[] { });
			
			viewRotateOp4.InitializeHotKeys(true, false, new Keys[] { });
			viewSpinOp4.InitializeHotKeys(true, false, new Keys[] { });
			viewPanOp4.InitializeHotKeys(true, false, new Keys[] { });
			viewZoomOp4.InitializeHotKeys(true, false, new Keys[] { });
			
			// Keys.Oemcomma, Keys.OemPeriod and Keys.OemQuestion are the comma, period and
			// slash/question keys of a standard keyboard. Each auxiliary operation gets one of
			// them, with the second flag true.
			viewRotateAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.Oemcomma });
			viewPanAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.OemPeriod });
			viewZoomAuxiliaryOp.InitializeHotKeys(true, true, new Keys[] { Keys.OemQuestion });

			// Both focus operations share Ctrl+Shift+Alt and the second flag true. They differ
			// only by the integer cast from FocusOperationEnum: FOLLOW_LAST_SELECTION_GEOMETRY for
			// view focus and TO_MESH_BBOX for selection focus.
			viewFocusOp.InitializeHotKeys(true, true, (int)(FocusOperationEnum.FOLLOW_LAST_SELECTION_GEOMETRY), new Keys[] { Keys.ControlKey, Keys.ShiftKey, Keys.Menu });
			selectionFocusOp.InitializeHotKeys(true, true, (int)(FocusOperationEnum.TO_MESH_BBOX), new Keys[] { Keys.ControlKey, Keys.ShiftKey, Keys.Menu });

			// The snap defaults overlap. Shift alone and Shift+Space, and Ctrl alone and
			// Ctrl+Space, are all assigned here. Changing one of these sets can put it into the
			// same combination as another.
			shortCutViewSnapOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Space });
			shortCutViewSnapViewTypeMaintainedOp.InitializeHotKeys(true, false, new Keys[] { Keys.ControlKey, Keys.Space });
			shortCutViewSnapOnRotatingOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey });
			shortCutViewFlipDirectionOp.InitializeHotKeys(true, false, new Keys[] { Keys.Tab });
						
			shortCutViewSnapOnRotatingViewTypeMaintainedOp.InitializeHotKeys(true, false, new Keys[] { Keys.ControlKey });

			// Model undo/redo use Ctrl with the second flag true. View undo/redo below use Shift
			// with the same letters and the second flag false.
			undoOp.InitializeHotKeys(true, true, new Keys[] { Keys.ControlKey, Keys.Z });
			redoOp.InitializeHotKeys(true, true, new Keys[] { Keys.ControlKey, Keys.Y });
			
			undoViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Z });
			redoViewOp.InitializeHotKeys(true, false, new Keys[] { Keys.ShiftKey, Keys.Y });
			
			// Escape is bound to the cancel operation constructed under the common operation
			// codes.
			shortCutActionCancelOp.InitializeHotKeys(true, false, new Keys[] { Keys.Escape });
			
			// Keys.Capital is Caps Lock. shortCutRedirectModifierOp is not created in this method,
			// so it must be assigned before this call or it throws a NullReferenceException.
			shortCutRedirectModifierOp.InitializeHotKeys(true, false, new Keys[] { Keys.Capital });


			ShortCutRepeatLastCommand shortCutRepeatLastCommand = new ShortCutRepeatLastCommand(this);
			shortCutRepeatLastCommand.InitializeHotKeys(true, false, new Keys[] { });

			ShortCutCloseApp shortCutCloseApp = new ShortCutCloseApp(this);
			shortCutCloseApp.InitializeHotKeys(true, false, new Keys[] { });

			ShortCutRefresh shortCutRefresh = new ShortCutRefresh(this);
			shortCutRefresh.InitializeHotKeys(true, false, new Keys[] { });
			
			// The three Rocket3F operations exist only when IsRocket3D is true, which is the
			// opposite case from ResetUISettings above. All three are keyed with empty arrays.
			if (AbstractGraphicWindow.IsRocket3D)
			{
				ShortCutUnlicenseRocket3F shortCutUnlicense = new ShortCutUnlicenseRocket3F(this);
				shortCutUnlicense.InitializeHotKeys(true, false, new Keys[] { });

				ShortCutLoginRocket3F shortCutLogin = new ShortCutLoginRocket3F(this);
				shortCutLogin.InitializeHotKeys(true, false, new Keys[] { });
				
				ShortCutRestorePreSettingsRocket3F ShortCutRestorePreSettings = new ShortCutRestorePreSettingsRocket3F(this);
				ShortCutRestorePreSettings.InitializeHotKeys(true, false, new Keys[] { });
			}
			
			// As with the top menu, toggleFullScreenOp leaves viewOperations only after its F5 key
			// was set in the closing block. This is the last statement, so everything earlier
			// still sees it in the collection.
			viewOperations.Remove(this.toggleFullScreenOp);
		}
    }
}
