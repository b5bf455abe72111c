/*
 * Continues the form's designer setup: it sets menu captions, positions, check marks and submenus,
 * loads toolbar image lists from resources, and configures view and playback buttons.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

using System.Windows.Forms;
using Microsoft.Win32;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
	{
        /// <summary>
        /// Index sets an item's position among its parent's MenuItems. The pan, zoom and rotate
        /// menu items and the matching view buttons all route Click to viewControlButtons_Click.
        /// </summary>
        private void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDesignForm));

            this.mnuFourViews.Text = "Four Views";

            this.mnuThreeViewsTop.Index = 1;
            this.mnuThreeViewsTop.Text = "Three Views Top";

            this.mnuThreeViewsBottom.Index = 2;
            this.mnuThreeViewsBottom.Text = "Three Views Bottom";

            this.mnuThreeViewsLeft.Index = 3;
            this.mnuThreeViewsLeft.Text = "Three Views Left";

            this.mnuThreeViewsRight.Index = 4;
            this.mnuThreeViewsRight.Text = "Three Views Right";

            this.mnuTwoViewsHorizontal.Index = 5;
            this.mnuTwoViewsHorizontal.Text = "Two Views Horizontal";

            this.mnuTwoViewsVertical.Index = 6;
            this.mnuTwoViewsVertical.Text = "Two Views Vertical";

            this.mnuOneView.Index = 7;
            this.mnuOneView.Text = "One View";

            this.menuItem172.Index = 8;
            this.menuItem172.Text = "-";

            this.mnuStepViewForward.Index = 9;
            this.mnuStepViewForward.Text = "Step Forward";

            this.mnuStepViewBackward.Index = 10;
            this.mnuStepViewBackward.Text = "Step Backward";

            this.menuItem173.Index = 11;
            this.menuItem173.Text = "-";

            this.mnuClearLayoutHistry.Index = 12;
            this.mnuClearLayoutHistry.Text = "Clear Histry";

            this.menuItem40.Index = 40;
            this.menuItem40.Text = "-";
            this.menuItem40.Visible = false;

            this.mnuAttachDetachCamera.Index = 41;
            this.mnuAttachDetachCamera.Text = "Attach/Detach Camera";
            this.mnuAttachDetachCamera.Visible = false;

            this.menuItem45.Index = 42;
            this.menuItem45.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.menuViewPan,
                        this.menuViewZoom,
                        this.menuViewRotate,
                        this.menuViewRotateSpin});

            this.menuItem45.Text = "View Navigation Method";
            this.menuItem45.Visible = false;

            this.menuViewPan.Index = 0;
            this.menuViewPan.Text = "Pan";
            this.menuViewPan.Click += new System.EventHandler(this.viewControlButtons_Click);

            this.menuViewZoom.Index = 1;
            this.menuViewZoom.Text = "Zoom";
            this.menuViewZoom.Click += new System.EventHandler(this.viewControlButtons_Click);

            this.menuViewRotate.Checked = true;
            this.menuViewRotate.Index = 2;
            this.menuViewRotate.Text = "Rotate";
            this.menuViewRotate.Click += new System.EventHandler(this.viewControlButtons_Click);

            this.menuViewRotateSpin.Index = 3;
            this.menuViewRotateSpin.Text = "Rotate/Spin";
            this.menuViewRotateSpin.Click += new System.EventHandler(this.viewControlButtons_Click);

            this.menuItem221.Index = 43;
            this.menuItem221.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuHeadLightOn,
                        this.mnuLightToolOn,
                        this.menuItem222,
                        this.mnuAttachLightsToViewportCamera,
                        this.mnuAttachLightsToViewportCameraAllViews,
                        this.mnuAttachMainLightToCamera,
                        this.menuItem223,
                        this.mnuDettachLightsOffViewportCamera,
                        this.mnuDettachLightsOffViewportCameraAllViews,
                        this.mnuDettachMainLightOffCamera});

            this.menuItem221.Text = "Light Options";

            this.mnuHeadLightOn.Index = 0;
            this.mnuHeadLightOn.Text = "Head Light On";

            this.mnuLightToolOn.Index = 1;
            this.mnuLightToolOn.Text = "Light Tool On";

            this.menuItem222.Index = 2;
            this.menuItem222.Text = "-";

            this.mnuAttachLightsToViewportCamera.Index = 3;
            this.mnuAttachLightsToViewportCamera.Text = "Attach Lights To Viewport Camera";

            this.mnuAttachLightsToViewportCameraAllViews.Index = 4;
            this.mnuAttachLightsToViewportCameraAllViews.Text = "Attach Lights To Viewport Camera (AllViews)";

            this.mnuAttachMainLightToCamera.Index = 5;
            this.mnuAttachMainLightToCamera.Text = "Attach Main Light To Camera";

            this.menuItem223.Index = 6;
            this.menuItem223.Text = "-";

            this.mnuDettachLightsOffViewportCamera.Index = 7;
            this.mnuDettachLightsOffViewportCamera.Text = "Dettach Lights Off Viewport Camera";

            this.mnuDettachLightsOffViewportCameraAllViews.Index = 8;
            this.mnuDettachLightsOffViewportCameraAllViews.Text = "Detach Lights Off Viewport Camera (AllViews)";

            this.mnuDettachMainLightOffCamera.Index = 9;
            this.mnuDettachMainLightOffCamera.Text = "Detach Main Light Off Camera";

            this.menuItem32.Index = 44;
            this.menuItem32.Text = "-";

            //
            //menuItem25
            //
            this.menuItem25.Index = 45;
            this.menuItem25.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuApplyDefaultTexture,
                        this.mnuAntiAliasEnabled,
                        this.mnuAOEnabled,
                        this.mnuFogEnabled,
                        this.menuItem233,
                        this.mnuSortObjectRenderOrderEnabled});

            this.menuItem25.Text = "Render Options";
            //
            //mnuApplyDefaultTexture
            //
            this.mnuApplyDefaultTexture.Index = 0;
            this.mnuApplyDefaultTexture.Text = "Apply Default Texture";
            //
            //mnuAntiAliasEnabled
            //
            this.mnuAntiAliasEnabled.Checked = true;
            this.mnuAntiAliasEnabled.Index = 1;
            this.mnuAntiAliasEnabled.Text = "Anti-Alias Enabled";
            //
            //mnuAOEnabled
            //
            this.mnuAOEnabled.Index = 2;
            this.mnuAOEnabled.Text = "AO Enabled";
            //
            //mnuFogEnabled
            //
            this.mnuFogEnabled.Index = 3;
            this.mnuFogEnabled.Text = "Fog Enabled";
            //
            //menuItem233
            //
            this.menuItem233.Index = 4;
            this.menuItem233.Text = "-";
            //
            //mnuSortObjectRenderOrderEnabled
            //
            this.mnuSortObjectRenderOrderEnabled.Checked = true;
            this.mnuSortObjectRenderOrderEnabled.Index = 5;
            this.mnuSortObjectRenderOrderEnabled.Text = "Sort Object Render Order Enabled";

            this.menuItem76.Index = 46;
            this.menuItem76.Text = "-";

            this.menuItem36.Index = 47;
            this.menuItem36.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuFloorSettings,
                        this.mnuAutoSetSceneScaleEnabled});

            this.menuItem36.Text = "Scene Scale";

            this.mnuFloorSettings.Index = 0;
            this.mnuFloorSettings.Text = "Scene Scale";

            this.mnuAutoSetSceneScaleEnabled.Index = 1;
            this.mnuAutoSetSceneScaleEnabled.Text = "Auto Set Scene Scale Enabled";

            this.mnuSceneBackColor.Index = 48;
            this.mnuSceneBackColor.Text = "Scene Window Back Color";
            this.mnuSceneBackColor.Visible = false;

            this.menuItem3.Index = 49;
            this.menuItem3.Text = "-";
            this.menuItem3.Visible = false;

            this.mnuHideToolBarOnFullScreen.Index = 50;
            this.mnuHideToolBarOnFullScreen.Text = "Hide Toolbars On Full Screen";
            this.mnuHideToolBarOnFullScreen.Visible = false;

            this.mnuHideTitleNMenuOnFullScreen.Index = 51;
            this.mnuHideTitleNMenuOnFullScreen.Text = "Hide Title n Menu On Full Screen";
            this.mnuHideTitleNMenuOnFullScreen.Visible = false;

            this.mnuToggleFullScreen.Index = 52;
            this.mnuToggleFullScreen.Text = "Toggle Full Screen    F5";
            this.mnuToggleFullScreen.Visible = false;

            this.menuItem46.Index = 53;
            this.menuItem46.Text = "-";

            //
            //menuItem159
            //
            this.menuItem159.Index = 54;
            this.menuItem159.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuHUD,
                        this.mnuKeyStrokeDisplay,
                        this.mnuObjectHighlightEnabled,
                        this.mnuPivotTransformVisibleInSelectionMode,
                        this.mnuPivotTransformHiddenAllTime,
                        this.mnuRenderGridBehindObjects,
                        this.mnuShow2DPanZoomFrame,
                        this.mnuShowCameraRangeLine,
                        this.mnuFPS,
                        this.menuShowGrid,
                        this.mnuShowGridAxis,
                        this.mnuShowHierarchyLine,
                        this.mnuShowLastExecutedCommand,
                        this.mnuShowSnappingTolerance,
                        this.mnuShowSplinePointsInVertexModeOnly,
                        this.mnuShowSplineTangents,
                        this.mnuShowSymmetryPlane,
                        this.mnuShowUnselectedSplinePoints,
                        this.mnuShowViewportButtons,
                        this.mnuShowViewportCameraInfo,
                        this.mnuShowViewportCameraFocusPlane,
                        this.mnuShowViewportHotToolButtons,
                        this.mnuShowViewportCornerGadgets,
                        this.mnuSubobjectHighlightEnabled,
                        this.menuItem143});

            this.menuItem159.Text = "Display";
            //
            //mnuHUD
            //
            this.mnuHUD.Index = 0;
            this.mnuHUD.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuShowHUD,
                        this.menuItem68,
                        this.mnuHUDHorizontalStyle,
                        this.mnuHUDVerticalStyle,
                        this.menuItem155,
                        this.mnuShowActivatedToolCueInfo,
                        this.mnuDisplayGridSize,
                        this.mnuShowIsolateOperationStatus,
                        this.mnuShowManipulatorState,
                        this.mnuShowManipulationData,
                        this.mnuShowObjectScale,
                        this.mnuShowSceneInfo,
                        this.mnuShowSnappingState,
                        this.mnuShowSteppingState,
                        this.mnuShowStreamLineToolHotkeyPrompt,
                        this.mnuShowSubdLevel,
                        this.mnuShowViewSize});
            this.mnuHUD.Text = "Heads Up Display";
            //
            //mnuShowHUD
            //
            this.mnuShowHUD.Checked = true;
            this.mnuShowHUD.Index = 0;
            this.mnuShowHUD.Text = "Enabled";
            //
            //menuItem68
            //
            this.menuItem68.Index = 1;
            this.menuItem68.Text = "-";
            //
            //mnuHUDHorizontalStyle
            //
            this.mnuHUDHorizontalStyle.Index = 2;
            this.mnuHUDHorizontalStyle.RadioCheck = true;
            this.mnuHUDHorizontalStyle.Text = "Horizontal Style";
            //
            //mnuHUDVerticalStyle
            //
            this.mnuHUDVerticalStyle.Checked = true;
            this.mnuHUDVerticalStyle.Index = 3;
            this.mnuHUDVerticalStyle.RadioCheck = true;
            this.mnuHUDVerticalStyle.Text = "Vertical Style";
            //
            //menuItem155
            //
            this.menuItem155.Index = 4;
            this.menuItem155.Text = "-";
            //
            //mnuShowActivatedToolCueInfo
            //
            this.mnuShowActivatedToolCueInfo.Checked = true;
            this.mnuShowActivatedToolCueInfo.Index = 5;
            this.mnuShowActivatedToolCueInfo.Text = "Show Activated Tool Cue Info";
            //
            //mnuDisplayGridSize
            //
            this.mnuDisplayGridSize.Index = 6;
            this.mnuDisplayGridSize.Text = "Show Grid Size";
            //
            //mnuShowIsolateOperationStatus
            //
            this.mnuShowIsolateOperationStatus.Index = 7;
            this.mnuShowIsolateOperationStatus.Text = "Show Isolate Operation Status";
            //
            //mnuShowManipulatorState
            //
            this.mnuShowManipulatorState.Index = 8;
            this.mnuShowManipulatorState.Text = "Show Manipulator state";
            //
            //mnuShowManipulationData
            //
            this.mnuShowManipulationData.Index = 9;
            this.mnuShowManipulationData.Text = "Show Manipulation Data";
            //
            //mnuShowObjectScale
            //
            this.mnuShowObjectScale.Index = 10;
            this.mnuShowObjectScale.Text = "Show Object Scale";
            //
            //mnuShowSceneInfo
            //
            this.mnuShowSceneInfo.Checked = true;
            this.mnuShowSceneInfo.Index = 11;
            this.mnuShowSceneInfo.Text = "Show Scene Info";
            //
            //mnuShowSnappingState
            //
            this.mnuShowSnappingState.Index = 12;
            this.mnuShowSnappingState.Text = "Show Snapping State";
            //
            //mnuShowSteppingState
            //
            this.mnuShowSteppingState.Index = 13;
            this.mnuShowSteppingState.Text = "Show Stepping State";
            //
            //mnuShowStreamLineToolHotkeyPrompt
            //
            this.mnuShowStreamLineToolHotkeyPrompt.Checked = true;
            this.mnuShowStreamLineToolHotkeyPrompt.Index = 14;
            this.mnuShowStreamLineToolHotkeyPrompt.Text = "Show StreamLine Tool Hotkey Prompt";
            //
            //mnuShowSubdLevel
            //
            this.mnuShowSubdLevel.Index = 15;
            this.mnuShowSubdLevel.Text = "Show Subd Level";
            //
            //mnuShowViewSize
            //
            this.mnuShowViewSize.Checked = true;
            this.mnuShowViewSize.Index = 16;
            this.mnuShowViewSize.Text = "Show View Size";
            //
            //mnuKeyStrokeDisplay
            //
            this.mnuKeyStrokeDisplay.Index = 1;
            this.mnuKeyStrokeDisplay.Text = "KeyStroke Display Enabled";
            //
            //mnuObjectHighlightEnabled
            //
            this.mnuObjectHighlightEnabled.Index = 2;
            this.mnuObjectHighlightEnabled.Text = "Object Highlight Enabled";
            //
            //mnuPivotTransformVisibleInSelectionMode
            //
            this.mnuPivotTransformVisibleInSelectionMode.Index = 3;
            this.mnuPivotTransformVisibleInSelectionMode.Text = "Pivot Transform Visible In Selection Mode";
            //
            //mnuPivotTransformHiddenAllTime
            //
            this.mnuPivotTransformHiddenAllTime.Index = 4;
            this.mnuPivotTransformHiddenAllTime.Text = "Pivot Transform Hidden All Time";

            //mnuRenderBGImgInFront
            this.mnuRenderBGImgInFront.Index = 0;
            this.mnuRenderBGImgInFront.Text = "Render Back Ground Image In Front";

            //mnuRenderImagePlaneInFront
            this.mnuRenderImagePlaneInFront.Index = 0;
            this.mnuRenderImagePlaneInFront.Text = "Render Image Plane In Front";
            //
            //mnuRenderGridBehindObjects
            //
            this.mnuRenderGridBehindObjects.Index = 5;
            this.mnuRenderGridBehindObjects.Text = "Render Grid Behind Objects";
            //
            //mnuShow2DPanZoomFrame
            //
            this.mnuShow2DPanZoomFrame.Checked = true;
            this.mnuShow2DPanZoomFrame.Index = 6;
            this.mnuShow2DPanZoomFrame.Text = "Show 2D Pan/Zoom Frame";
            //
            //mnuShowCameraRangeLine
            //
            this.mnuShowCameraRangeLine.Index = 7;
            this.mnuShowCameraRangeLine.Text = "Show Camera Range Line";
            //
            //mnuFPS
            //
            this.mnuFPS.Index = 8;
            this.mnuFPS.Text = "Show Frames/Second";
            //
            //menuShowGrid
            //
            this.menuShowGrid.Checked = true;
            this.menuShowGrid.Index = 9;
            this.menuShowGrid.Text = "Show Grid";
            this.menuShowGrid.Visible = false;
            //
            //mnuShowGridAxis
            //
            this.mnuShowGridAxis.Index = 10;
            this.mnuShowGridAxis.Text = "Show Grid Axis";
            //
            //mnuShowHierarchyLine
            //
            this.mnuShowHierarchyLine.Index = 11;
            this.mnuShowHierarchyLine.Text = "Show Hierarch Line";
            //
            //mnuShowLastExecutedCommand
            //
            this.mnuShowLastExecutedCommand.Checked = true;
            this.mnuShowLastExecutedCommand.Index = 12;
            this.mnuShowLastExecutedCommand.Text = "Show Last Repeatable Command";
            //
            //mnuShowSnappingTolerance
            //
            this.mnuShowSnappingTolerance.Index = 13;
            this.mnuShowSnappingTolerance.Text = "Show Snapping Tolerance";
            //
            //mnuShowSplinePointsInVertexModeOnly
            //
            this.mnuShowSplinePointsInVertexModeOnly.Checked = true;
            this.mnuShowSplinePointsInVertexModeOnly.Index = 14;
            this.mnuShowSplinePointsInVertexModeOnly.Text = "Show Spline Points In Vertex Mode Only";
            //
            //mnuShowSplineTangents
            //
            this.mnuShowSplineTangents.Index = 15;
            this.mnuShowSplineTangents.Text = "Show Spline Tangent Flow";
            //
            //mnuShowSymmetryPlane
            //
            this.mnuShowSymmetryPlane.Index = 16;
            this.mnuShowSymmetryPlane.Text = "Show Symmetry Plane";
            //
            //mnuShowUnselectedSplinePoints
            //
            this.mnuShowUnselectedSplinePoints.Checked = true;
            this.mnuShowUnselectedSplinePoints.Index = 17;
            this.mnuShowUnselectedSplinePoints.Text = "Show Unselected Spline's Points";
            //
            //mnuShowViewportButtons
            //
            this.mnuShowViewportButtons.Checked = true;
            this.mnuShowViewportButtons.Index = 18;
            this.mnuShowViewportButtons.Text = "Show Viewport Buttons";
            //
            //mnuShowViewportCameraInfo
            //
            this.mnuShowViewportCameraInfo.Index = 19;
            this.mnuShowViewportCameraInfo.Text = "Show viewport camera info";
            //
            //mnuShowViewportCameraFocusPlane
            //
            this.mnuShowViewportCameraFocusPlane.Index = 20;
            this.mnuShowViewportCameraFocusPlane.Text = "Show Viewport Camera Focus Plane";
            //
            //mnuShowViewportHotToolButtons
            //
            this.mnuShowViewportHotToolButtons.Checked = true;
            this.mnuShowViewportHotToolButtons.Index = 21;
            this.mnuShowViewportHotToolButtons.Text = "Show Viewport Hot Tool Buttons";
            //
            //mnuShowViewportCornerGadgets
            //
            this.mnuShowViewportCornerGadgets.Checked = true;
            this.mnuShowViewportCornerGadgets.Index = 22;
            this.mnuShowViewportCornerGadgets.Text = "Show Viewport Corner Gadgets";
            //
            //mnuSubobjectHighlightEnabled
            //
            this.mnuSubobjectHighlightEnabled.Checked = true;
            this.mnuSubobjectHighlightEnabled.Index = 23;
            this.mnuSubobjectHighlightEnabled.Text = "Subobject Highlight Enabled";

            //mnuToggleBGImgVisible
            this.mnuToggleBGImgVisible.Index = 1;
            this.mnuToggleBGImgVisible.Text = "Toggle Back Ground Image Visible";

            //transform value display options
            this.menuItem143.Index = 24;
            this.menuItem143.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuTransformValueDisplayEnabled,
                        this.menuItem144,
                        this.mnuTransformValueDisplayFixedPos,
                        this.mnuTransformValueDisplayFloatingPos});
            this.menuItem143.Text = "Transform Value Display Options";
            //
            //mnuTransformValueDisplayEnabled
            //
            this.mnuTransformValueDisplayEnabled.Checked = true;
            this.mnuTransformValueDisplayEnabled.Index = 0;
            this.mnuTransformValueDisplayEnabled.Text = "Enabled";
            //
            //menuItem144
            //
            this.menuItem144.Index = 1;
            this.menuItem144.Text = "-";
            //
            //mnuTransformValueDisplayFixedPos
            //
            this.mnuTransformValueDisplayFixedPos.Checked = true;
            this.mnuTransformValueDisplayFixedPos.Index = 2;
            this.mnuTransformValueDisplayFixedPos.RadioCheck = true;
            this.mnuTransformValueDisplayFixedPos.Text = "Fixed Position";
            //
            //mnuTransformValueDisplayFloatingPos
            //
            this.mnuTransformValueDisplayFloatingPos.Index = 3;
            this.mnuTransformValueDisplayFloatingPos.RadioCheck = true;
            this.mnuTransformValueDisplayFloatingPos.Text = "Floating Position";

            this.menuItem131.Index = 55;
            this.menuItem131.Text = "-";
            this.menuItem131.Visible = false;

            this.mnuToggleUnselectedObjectVisibility.Index = 56;
            this.mnuToggleUnselectedObjectVisibility.Text = "Toggle Unselected Object Visibility";
            this.mnuToggleUnselectedObjectVisibility.Visible = false;

            //
            //menuItem158
            //
            this.menuItem158.Index = 57;
            this.menuItem158.Text = "-";
            //
            //menuItem200
            //
            this.menuItem200.Index = 58;
            this.menuItem200.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuRevealSelectionInHierarchy,
                        this.mnuSetHierarchyFromSelection,
                        this.mnuUnparentSelection});

            this.menuItem200.Text = "Hierarchy";
            //
            //mnuRevealSelectionInHierarchy
            //
            this.mnuRevealSelectionInHierarchy.Index = 0;
            this.mnuRevealSelectionInHierarchy.Text = "Reveal Selection In Hierarchy";
            //
            //mnuSetHierarchyFromSelection
            //
            this.mnuSetHierarchyFromSelection.Index = 1;
            this.mnuSetHierarchyFromSelection.Text = "Parent Selection";
            //
            //mnuUnparentSelection
            //
            this.mnuUnparentSelection.Index = 2;
            this.mnuUnparentSelection.Text = "Upparent Selection";
            //
            //menuItem224
            //
            this.menuItem224.Index = 59;
            this.menuItem224.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuSaveSnapshot,
                        this.mnuTakeSnapShot,
                        this.menuItem225,
                        this.mnuClearShadowHolderFlag,
                        this.mnuSetShadowHolderFlag,
                        this.mnuToggleShadowHolderFlag});

            this.menuItem224.Text = "Snap Shot";
            //
            //mnuSaveSnapshot
            //
            this.mnuSaveSnapshot.Index = 0;
            this.mnuSaveSnapshot.Text = "Save Snapshot";
            //
            //mnuTakeSnapShot
            //
            this.mnuTakeSnapShot.Index = 1;
            this.mnuTakeSnapShot.Text = "Take Snap Shot";
            //
            //menuItem225
            //
            this.menuItem225.Index = 2;
            this.menuItem225.Text = "-";
            //
            //mnuClearShadowHolderFlag
            //
            this.mnuClearShadowHolderFlag.Index = 3;
            this.mnuClearShadowHolderFlag.Text = "Clear ShadowHolder Flag";
            //
            //mnuSetShadowHolderFlag
            //
            this.mnuSetShadowHolderFlag.Index = 4;
            this.mnuSetShadowHolderFlag.Text = "Set ShadowHolder Flag";
            //
            //mnuToggleShadowHolderFlag
            //
            this.mnuToggleShadowHolderFlag.Index = 5;
            this.mnuToggleShadowHolderFlag.Text = "Toggle ShadowHolder Flag";

            this.menuItem206.Index = 60;
            this.menuItem206.Text = "Top Menu Visible Hotkey    Ctrl+Shift+Alt+Home";

            #region "Manipulation Menu Item"
            //
            //mnuManipulation
            //
            this.mnuManipulation.Index = 9;
            this.mnuManipulation.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.menuItem78,
                        this.menuItem109,
                        this.menuItem106,
                        this.menuItem105,
                        this.mnuTurnOnManipulatorOriManualTool,
                        this.mnuPivotTool,
                        this.mnuSetManipulator,
                        this.menuItem75,
                        this.menuItem87,
                        this.menuItem110,
                        this.mnuAlignToSavedTransform,
                        this.mnuSaveTransform,
                        this.mnuShowSavedTransform,
                        this.mnuUsingSavedTransformAsInputSpace,
                        this.menuItem133,
                        this.mnuSaveTransformToList,
                        this.mnuLoadTransformList});
            this.mnuManipulation.Text = "Manipulation";
            //
            //menuItem78
            //
            this.menuItem78.Index = 0;
            this.menuItem78.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuMoveManipulator,
                        this.mnuRotateManipulator,
                        this.mnuScaleManipulator,
                        this.mnuUniversalManipulator,
                        this.mnuSelectionMode,
                        this.menuItem212,
                        this.mnuManipulatorVisibleToggleDisabled});
            this.menuItem78.Text = "Set Manipulator Type";
            //
            //mnuMoveManipulator
            //
            this.mnuMoveManipulator.Checked = true;
            this.mnuMoveManipulator.Index = 0;
            this.mnuMoveManipulator.RadioCheck = true;
            this.mnuMoveManipulator.Text = "Move Manipulator";
            //
            //mnuRotateManipulator
            //
            this.mnuRotateManipulator.Index = 1;
            this.mnuRotateManipulator.RadioCheck = true;
            this.mnuRotateManipulator.Text = "Rotate Manipulator";
            //
            //mnuScaleManipulator
            //
            this.mnuScaleManipulator.Index = 2;
            this.mnuScaleManipulator.RadioCheck = true;
            this.mnuScaleManipulator.Text = "Scale Manipulator";
            //
            //mnuUniversalManipulator
            //
            this.mnuUniversalManipulator.Index = 3;
            this.mnuUniversalManipulator.Text = "Universal Manipulator";
            //
            //mnuSelectionMode
            //
            this.mnuSelectionMode.Index = 4;
            this.mnuSelectionMode.Text = "Select Tool";
            //
            //menuItem212
            //
            this.menuItem212.Index = 5;
            this.menuItem212.Text = "-";
            //
            //mnuManipulatorVisibleToggleDisabled
            //
            this.mnuManipulatorVisibleToggleDisabled.Index = 6;
            this.mnuManipulatorVisibleToggleDisabled.Text = "Manipulator Visible Toggle Disabled";
            //
            //menuItem109
            //
            this.menuItem109.Index = 1;
            this.menuItem109.Text = "-";
            //
            //menuItem106
            //
            this.menuItem106.Index = 2;
            this.menuItem106.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuManipulatroPivotOrientationWorld,
                        this.mnuManipulatroPivotOrientationObject,
                        this.mnuManipulatroPivotOrientationSelection,
                        this.mnuManipulatroPivotOrientationParent,
                        this.mnuManipulatroPivotOrientationScreen,
                        this.mnuManipulatroPivotOrientationManual,
                        this.menuItem178,
                        this.mnuCycleManipulatorOrientationUp,
                        this.mnuCycleManipulatorOrientationDown,
                        this.menuItem107});
            this.menuItem106.Text = "Orientation";
            //
            //mnuManipulatroPivotOrientationWorld
            //
            this.mnuManipulatroPivotOrientationWorld.Index = 0;
            this.mnuManipulatroPivotOrientationWorld.RadioCheck = true;
            this.mnuManipulatroPivotOrientationWorld.Text = "World";
            //
            //mnuManipulatroPivotOrientationObject
            //
            this.mnuManipulatroPivotOrientationObject.Index = 1;
            this.mnuManipulatroPivotOrientationObject.RadioCheck = true;
            this.mnuManipulatroPivotOrientationObject.Text = "Object";
            //
            //mnuManipulatroPivotOrientationSelection
            //
            this.mnuManipulatroPivotOrientationSelection.Index = 2;
            this.mnuManipulatroPivotOrientationSelection.RadioCheck = true;
            this.mnuManipulatroPivotOrientationSelection.Text = "Selection";
            //
            //mnuManipulatroPivotOrientationParent
            //
            this.mnuManipulatroPivotOrientationParent.Index = 3;
            this.mnuManipulatroPivotOrientationParent.RadioCheck = true;
            this.mnuManipulatroPivotOrientationParent.Text = "Parent";
            //
            //mnuManipulatroPivotOrientationScreen
            //
            this.mnuManipulatroPivotOrientationScreen.Index = 4;
            this.mnuManipulatroPivotOrientationScreen.RadioCheck = true;
            this.mnuManipulatroPivotOrientationScreen.Text = "Screen";
            //
            //mnuManipulatroPivotOrientationManual
            //
            this.mnuManipulatroPivotOrientationManual.Index = 5;
            this.mnuManipulatroPivotOrientationManual.RadioCheck = true;
            this.mnuManipulatroPivotOrientationManual.Text = "Manual";
            //
            //menuItem178
            //
            this.menuItem178.Index = 6;
            this.menuItem178.Text = "-";
            //
            //mnuCycleManipulatorOrientationUp
            //
            this.mnuCycleManipulatorOrientationUp.Index = 7;
            this.mnuCycleManipulatorOrientationUp.Text = "Cycle Up";
            //
            //mnuCycleManipulatorOrientationDown
            //
            this.mnuCycleManipulatorOrientationDown.Index = 8;
            this.mnuCycleManipulatorOrientationDown.Text = "Cycle Down";
            //
            //menuItem107
            //
            this.menuItem107.Index = 9;
            this.menuItem107.Text = "-";
            this.menuItem107.Visible = false;
            //
            //menuItem105
            //
            this.menuItem105.Index = 3;
            this.menuItem105.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuManipulatroPivotPosWorld,
                        this.mnuManipulatroPivotPosObject,
                        this.mnuManipulatroPivotPosSelection,
                        this.mnuManipulatroPivotPosParent,
                        this.mnuManipulatroPivotPosScreen,
                        this.mnuManipulatroPivotPosManual,
                        this.menuItem179,
                        this.mnuCycleManipulatorPositionUp,
                        this.mnuCycleManipulatorPositionDown,
                        this.menuItem108,
                        this.mnuTurnOnManipulatorPosManualTool});
            this.menuItem105.Text = "Pivot Position";
            //
            //mnuManipulatroPivotPosWorld
            //
            this.mnuManipulatroPivotPosWorld.Index = 0;
            this.mnuManipulatroPivotPosWorld.RadioCheck = true;
            this.mnuManipulatroPivotPosWorld.Text = "World";
            //
            //mnuManipulatroPivotPosObject
            //
            this.mnuManipulatroPivotPosObject.Index = 1;
            this.mnuManipulatroPivotPosObject.RadioCheck = true;
            this.mnuManipulatroPivotPosObject.Text = "Object";
            //
            //mnuManipulatroPivotPosSelection
            //
            this.mnuManipulatroPivotPosSelection.Index = 2;
            this.mnuManipulatroPivotPosSelection.RadioCheck = true;
            this.mnuManipulatroPivotPosSelection.Text = "Selection";
            //
            //mnuManipulatroPivotPosParent
            //
            this.mnuManipulatroPivotPosParent.Index = 3;
            this.mnuManipulatroPivotPosParent.RadioCheck = true;
            this.mnuManipulatroPivotPosParent.Text = "Parent";
            //
            //mnuManipulatroPivotPosScreen
            //
            this.mnuManipulatroPivotPosScreen.Index = 4;
            this.mnuManipulatroPivotPosScreen.RadioCheck = true;
            this.mnuManipulatroPivotPosScreen.Text = "Screen";
            //
            //mnuManipulatroPivotPosManual
            //
            this.mnuManipulatroPivotPosManual.Index = 5;
            this.mnuManipulatroPivotPosManual.RadioCheck = true;
            this.mnuManipulatroPivotPosManual.Text = "Manual";
            //
            //menuItem179
            //
            this.menuItem179.Index = 6;
            this.menuItem179.Text = "-";
            //
            //mnuCycleManipulatorPositionUp
            //
            this.mnuCycleManipulatorPositionUp.Index = 7;
            this.mnuCycleManipulatorPositionUp.Text = "Cycle Up";
            //
            //mnuCycleManipulatorPositionDown
            //
            this.mnuCycleManipulatorPositionDown.Index = 8;
            this.mnuCycleManipulatorPositionDown.Text = "Cycle Down";
            //
            //menuItem108
            //
            this.menuItem108.Index = 9;
            this.menuItem108.Text = "-";
            this.menuItem108.Visible = false;
            //
            //mnuTurnOnManipulatorPosManualTool
            //
            this.mnuTurnOnManipulatorPosManualTool.Index = 10;
            this.mnuTurnOnManipulatorPosManualTool.Text = "Turn On Manual Tool";
            this.mnuTurnOnManipulatorPosManualTool.Visible = false;
            //
            //mnuTurnOnManipulatorOriManualTool
            //
            this.mnuTurnOnManipulatorOriManualTool.Index = 4;
            this.mnuTurnOnManipulatorOriManualTool.Text = "Turn On Manual Manipulator Setting Tool";
            //
            //mnuPivotTool
            //
            this.mnuPivotTool.Index = 5;
            this.mnuPivotTool.Text = "Pivot";
            //
            //mnuSetManipulator
            //
            this.mnuSetManipulator.Index = 6;
            this.mnuSetManipulator.Text = "Set Manipulator(Visual)";
            //
            //menuItem75
            //
            this.menuItem75.Index = 7;
            this.menuItem75.Text = "-";
            //
            //menuItem87
            //
            this.menuItem87.Index = 8;
            this.menuItem87.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuSnappingEnable,
                        this.menuItem140,
                        this.mnuSnappingGridPoint,
                        this.mnuSnappingGridLine,
                        this.mnuSnappingVertex,
                        this.mnuSnappingEdge,
                        this.mnuSnappingEdgeMidPoint,
                        this.mnuSnappingFace,
                        this.mnuSnappingPolygonCenter,
                        this.mnuSnappingSpline,
                        this.mnuSnappingObject,
                        this.mnuSnappingMesh,
                        this.mnuSnappingPlane,
                        this.menuItem164,
                        this.mnuSnappingToggleGridPoint,
                        this.mnuSnappingToggleGridLine,
                        this.mnuSnappingToggleVertex,
                        this.mnuSnappingToggleEdge,
                        this.mnuSnappingToggleEdgeMidPoint,
                        this.mnuSnappingToggleFace,
                        this.mnuSnappingTogglePolygonCenter,
                        this.mnuSnappingToggleSpline,
                        this.mnuSnappingToggleObject,
                        this.mnuSnappingToggleMesh,
                        this.mnuSnappingTogglePlane,
                        this.menuItem74,
                        this.mnuTurnAllSnappingsOn,
                        this.mnuTurnAllSnappingsOff,
                        this.menuItem211,
                        this.mnuUseObjectOrientationInSuobjectSnapping});
            this.menuItem87.Text = "Snapping Options";
            //
            //mnuSnappingEnable
            //
            this.mnuSnappingEnable.Checked = true;
            this.mnuSnappingEnable.Index = 0;
            this.mnuSnappingEnable.Text = "Snapping Enabled";
            //
            //menuItem140
            //
            this.menuItem140.Index = 1;
            this.menuItem140.Text = "-";
            //
            //mnuSnappingGridPoint
            //
            this.mnuSnappingGridPoint.Index = 2;
            this.mnuSnappingGridPoint.Text = "Grid Point";
            //
            //mnuSnappingGridLine
            //
            this.mnuSnappingGridLine.Index = 3;
            this.mnuSnappingGridLine.Text = "Grid Line";
            //
            //mnuSnappingVertex
            //
            this.mnuSnappingVertex.Index = 4;
            this.mnuSnappingVertex.Text = "Vertex";
            //
            //mnuSnappingEdge
            //
            this.mnuSnappingEdge.Index = 5;
            this.mnuSnappingEdge.Text = "Edge";
            //
            //mnuSnappingEdgeMidPoint
            //
            this.mnuSnappingEdgeMidPoint.Index = 6;
            this.mnuSnappingEdgeMidPoint.Text = "Edge Mid Point";
            //
            //mnuSnappingFace
            //
            this.mnuSnappingFace.Index = 7;
            this.mnuSnappingFace.Text = "Face";
            //
            //mnuSnappingPolygonCenter
            //
            this.mnuSnappingPolygonCenter.Index = 8;
            this.mnuSnappingPolygonCenter.Text = "Polygon Center";
            //
            //mnuSnappingSpline
            //
            this.mnuSnappingSpline.Index = 9;
            this.mnuSnappingSpline.Text = "Spline";
            //
            //mnuSnappingObject
            //
            this.mnuSnappingObject.Index = 10;
            this.mnuSnappingObject.Text = "Object";
            //
            //mnuSnappingMesh
            //
            this.mnuSnappingMesh.Index = 11;
            this.mnuSnappingMesh.Text = "Mesh";
            //
            //mnuSnappingPlane
            //
            this.mnuSnappingPlane.Index = 12;
            this.mnuSnappingPlane.Text = "Plane";
            //
            //menuItem164
            //
            this.menuItem164.Index = 13;
            this.menuItem164.Text = "-";
            //
            //mnuSnappingToggleGridPoint
            //
            this.mnuSnappingToggleGridPoint.Index = 14;
            this.mnuSnappingToggleGridPoint.Text = "Toggle  Grid Point";
            //
            //mnuSnappingToggleGridLine
            //
            this.mnuSnappingToggleGridLine.Index = 15;
            this.mnuSnappingToggleGridLine.Text = "Toggle Grid Line";
            //
            //mnuSnappingToggleVertex
            //
            this.mnuSnappingToggleVertex.Index = 16;
            this.mnuSnappingToggleVertex.Text = "Toggle Vertex";
            //
            //mnuSnappingToggleEdge
            //
            this.mnuSnappingToggleEdge.Index = 17;
            this.mnuSnappingToggleEdge.Text = "Toggle Edge";
            //
            //mnuSnappingToggleEdgeMidPoint
            //
            this.mnuSnappingToggleEdgeMidPoint.Index = 18;
            this.mnuSnappingToggleEdgeMidPoint.Text = "Toggle Edge Mid Point";
            //
            //mnuSnappingToggleFace
            //
            this.mnuSnappingToggleFace.Index = 19;
            this.mnuSnappingToggleFace.Text = "Toggle Face";
            //
            //mnuSnappingTogglePolygonCenter
            //
            this.mnuSnappingTogglePolygonCenter.Index = 20;
            this.mnuSnappingTogglePolygonCenter.Text = "Toggle Polygon Center";
            //
            //mnuSnappingToggleSpline
            //
            this.mnuSnappingToggleSpline.Index = 21;
            this.mnuSnappingToggleSpline.Text = "Toggle Spline";
            //
            //mnuSnappingToggleObject
            //
            this.mnuSnappingToggleObject.Index = 22;
            this.mnuSnappingToggleObject.Text = "Toggle Object";
            //
            //mnuSnappingToggleMesh
            //
            this.mnuSnappingToggleMesh.Index = 23;
            this.mnuSnappingToggleMesh.Text = "Toggle Mesh";
            //
            //mnuSnappingTogglePlane
            //
            this.mnuSnappingTogglePlane.Index = 24;
            this.mnuSnappingTogglePlane.Text = "Toggle Plane";
            //
            //menuItem74
            //
            this.menuItem74.Index = 25;
            this.menuItem74.Text = "-";
            //
            //mnuTurnAllSnappingsOn
            //
            this.mnuTurnAllSnappingsOn.Index = 26;
            this.mnuTurnAllSnappingsOn.Text = "Turn All On";
            //
            //mnuTurnAllSnappingsOff
            //
            this.mnuTurnAllSnappingsOff.Index = 27;
            this.mnuTurnAllSnappingsOff.Text = "Turn All Off";
            //
            //menuItem211
            //
            this.menuItem211.Index = 28;
            this.menuItem211.Text = "-";
            //
            //mnuUseObjectOrientationInSuobjectSnapping
            //
            this.mnuUseObjectOrientationInSuobjectSnapping.Index = 29;
            this.mnuUseObjectOrientationInSuobjectSnapping.Text = "Use Object Orientation In Suobject Snapping";
            //
            //menuItem110
            //
            this.menuItem110.Index = 9;
            this.menuItem110.Text = "-";
            this.menuItem110.Visible = false;
            //
            //mnuAlignToSavedTransform
            //
            this.mnuAlignToSavedTransform.Index = 10;
            this.mnuAlignToSavedTransform.Text = "Align To Saved Transform";
            this.mnuAlignToSavedTransform.Visible = false;
            //
            //mnuSaveTransform
            //
            this.mnuSaveTransform.Index = 11;
            this.mnuSaveTransform.Text = "Save Current Transform";
            this.mnuSaveTransform.Visible = false;
            //
            //mnuShowSavedTransform
            //
            this.mnuShowSavedTransform.Index = 12;
            this.mnuShowSavedTransform.Text = "Show Saved Transform";
            this.mnuShowSavedTransform.Visible = false;
            //
            //mnuUsingSavedTransformAsInputSpace
            //
            this.mnuUsingSavedTransformAsInputSpace.Index = 13;
            this.mnuUsingSavedTransformAsInputSpace.Text = "Using Saved Transform As Input Space";
            this.mnuUsingSavedTransformAsInputSpace.Visible = false;
            //
            //menuItem133
            //
            this.menuItem133.Index = 14;
            this.menuItem133.Text = "-";
            this.menuItem133.Visible = false;
            //
            //mnuSaveTransformToList
            //
            this.mnuSaveTransformToList.Index = 15;
            this.mnuSaveTransformToList.Text = "Save to List";
            this.mnuSaveTransformToList.Visible = false;
            //
            //mnuLoadTransformList
            //
            this.mnuLoadTransformList.Index = 16;
            this.mnuLoadTransformList.Text = "Load List";
            this.mnuLoadTransformList.Visible = false;
            #endregion

            //
            //mnuCompositeTools
            //
            this.mnuCompositeTools.Index = 10;
            this.mnuCompositeTools.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuCreateNewCompositeTool,
                        this.mnuCreateCompositeToolFromCurrentVisualToolSettings,
                        this.menuItem191,
                        this.mnuCustomizeCompositeTool2,
                        this.mnuImportCompositeTools,
                        this.menuItem190});
            this.mnuCompositeTools.Text = "Composite Tools";
            //
            //mnuCreateNewCompositeTool
            //
            this.mnuCreateNewCompositeTool.Index = 0;
            this.mnuCreateNewCompositeTool.Text = "Create New";
            //
            //mnuCreateCompositeToolFromCurrentVisualToolSettings
            //
            this.mnuCreateCompositeToolFromCurrentVisualToolSettings.Index = 1;
            this.mnuCreateCompositeToolFromCurrentVisualToolSettings.Text = "Create From Current Visual Tool Settings";
            //
            //menuItem191
            //
            this.menuItem191.Index = 2;
            this.menuItem191.Text = "-";
            //
            //mnuCustomizeCompositeTool2
            //
            this.mnuCustomizeCompositeTool2.Index = 3;
            this.mnuCustomizeCompositeTool2.Text = "Customize Composite Tools";
            //
            //mnuImportCompositeTools
            //
            this.mnuImportCompositeTools.Index = 4;
            this.mnuImportCompositeTools.Text = "Import Composite Tools";
            //
            //menuItem190
            //
            this.menuItem190.Index = 5;
            this.menuItem190.Text = "-";

            //
            //mnuHelp
            //
            this.mnuHelp.Index = 11;
            this.mnuHelp.MenuItems.AddRange(
                    new System.Windows.Forms.MenuItem[] {
                        this.mnuContentsPage,
                        this.mnuHotKeysPage,
                        this.mnuShowHelpOnCurrentOperation,
                        this.mnuStreamLineEnginePage,
                        this.mnuTutorial,
                        this.menuItem7,
                        this.mnuObjectProperties,
                        this.mnuObjAttachingDiagram,
                        this.menuItem38,
                        this.mnuItemReg,
                        this.mnuUnReg,
                        this.menuItem234,
                        this.mnuAbout});
            this.mnuHelp.Text = "Help";
            //
            //mnuContentsPage
            //
            this.mnuContentsPage.Index = 0;
            this.mnuContentsPage.Text = "Contents";
            //
            //mnuHotKeysPage
            //
            this.mnuHotKeysPage.Index = 1;
            this.mnuHotKeysPage.Text = "Hot Keys";
            //
            //mnuShowHelpOnCurrentOperation
            //
            this.mnuShowHelpOnCurrentOperation.Index = 2;
            this.mnuShowHelpOnCurrentOperation.Text = "Show Help on Current Operation";
            //
            //mnuStreamLineEnginePage
            //
            this.mnuStreamLineEnginePage.Index = 3;
            this.mnuStreamLineEnginePage.Text = "StreamLine Tools";
            //
            //mnuTutorial
            //
            this.mnuTutorial.Index = 4;
            this.mnuTutorial.Text = "Tutorials";
            //
            //menuItem7
            //
            this.menuItem7.Index = 5;
            this.menuItem7.Text = "-";
            //
            //mnuObjectProperties
            //
            this.mnuObjectProperties.Index = 6;
            this.mnuObjectProperties.Text = "Object Properties";
            //
            //mnuObjAttachingDiagram
            //
            this.mnuObjAttachingDiagram.Index = 7;
            this.mnuObjAttachingDiagram.Text = "View Object Attaching Info";
            //
            //menuItem38
            //
            this.menuItem38.Index = 8;
            this.menuItem38.Text = "-";
            //
            //mnuItemReg
            //
            this.mnuItemReg.Index = 9;
            this.mnuItemReg.Text = "Register Product";
            //
            //mnuUnReg
            //
            this.mnuUnReg.Index = 10;
            this.mnuUnReg.Text = "Deregister Product";
            //
            //menuItem234
            //
            this.menuItem234.Index = 11;
            this.menuItem234.Text = "-";
            //
            //mnuAbout
            //
            this.mnuAbout.Index = 12;
            this.mnuAbout.Text = "About";
            //
            //imageListKeyStyle
            //
            this.imageListKeyStyle.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListKeyStyle.ImageStream")));
            this.imageListKeyStyle.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListKeyStyle.Images.SetKeyName(0, "");
            this.imageListKeyStyle.Images.SetKeyName(1, "");
            this.imageListKeyStyle.Images.SetKeyName(2, "");
            this.imageListKeyStyle.Images.SetKeyName(3, "");
            this.imageListKeyStyle.Images.SetKeyName(4, "");
            this.imageListKeyStyle.Images.SetKeyName(5, "");
            this.imageListKeyStyle.Images.SetKeyName(6, "");
            this.imageListKeyStyle.Images.SetKeyName(7, "");
            //
            //imageListTwoshotsG2
            //
            this.imageListTwoshotsG2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG2.ImageStream")));
            this.imageListTwoshotsG2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG2.Images.SetKeyName(0, "");
            this.imageListTwoshotsG2.Images.SetKeyName(1, "");
            this.imageListTwoshotsG2.Images.SetKeyName(2, "");
            this.imageListTwoshotsG2.Images.SetKeyName(3, "");
            this.imageListTwoshotsG2.Images.SetKeyName(4, "");
            this.imageListTwoshotsG2.Images.SetKeyName(5, "");
            this.imageListTwoshotsG2.Images.SetKeyName(6, "");
            this.imageListTwoshotsG2.Images.SetKeyName(7, "");
            this.imageListTwoshotsG2.Images.SetKeyName(8, "");
            this.imageListTwoshotsG2.Images.SetKeyName(9, "");
            this.imageListTwoshotsG2.Images.SetKeyName(10, "");
            this.imageListTwoshotsG2.Images.SetKeyName(11, "");
            this.imageListTwoshotsG2.Images.SetKeyName(12, "");
            this.imageListTwoshotsG2.Images.SetKeyName(13, "");
            this.imageListTwoshotsG2.Images.SetKeyName(14, "");
            this.imageListTwoshotsG2.Images.SetKeyName(15, "");
            this.imageListTwoshotsG2.Images.SetKeyName(16, "");
            this.imageListTwoshotsG2.Images.SetKeyName(17, "");
            this.imageListTwoshotsG2.Images.SetKeyName(18, "");
            this.imageListTwoshotsG2.Images.SetKeyName(19, "");
            this.imageListTwoshotsG2.Images.SetKeyName(20, "");
            this.imageListTwoshotsG2.Images.SetKeyName(21, "");
            this.imageListTwoshotsG2.Images.SetKeyName(22, "");
            this.imageListTwoshotsG2.Images.SetKeyName(23, "");
            //
            //imageListTwoshotsG3
            //
            this.imageListTwoshotsG3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG3.ImageStream")));
            this.imageListTwoshotsG3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG3.Images.SetKeyName(0, "");
            this.imageListTwoshotsG3.Images.SetKeyName(1, "");
            this.imageListTwoshotsG3.Images.SetKeyName(2, "");
            this.imageListTwoshotsG3.Images.SetKeyName(3, "");
            this.imageListTwoshotsG3.Images.SetKeyName(4, "");
            this.imageListTwoshotsG3.Images.SetKeyName(5, "");
            this.imageListTwoshotsG3.Images.SetKeyName(6, "");
            this.imageListTwoshotsG3.Images.SetKeyName(7, "");
            this.imageListTwoshotsG3.Images.SetKeyName(8, "");
            this.imageListTwoshotsG3.Images.SetKeyName(9, "");
            this.imageListTwoshotsG3.Images.SetKeyName(10, "");
            this.imageListTwoshotsG3.Images.SetKeyName(11, "");
            this.imageListTwoshotsG3.Images.SetKeyName(12, "");
            this.imageListTwoshotsG3.Images.SetKeyName(13, "");
            this.imageListTwoshotsG3.Images.SetKeyName(14, "");
            this.imageListTwoshotsG3.Images.SetKeyName(15, "");
            this.imageListTwoshotsG3.Images.SetKeyName(16, "");
            this.imageListTwoshotsG3.Images.SetKeyName(17, "");
            this.imageListTwoshotsG3.Images.SetKeyName(18, "");
            //
            //imageListOneShotMis
            //
            this.imageListOneShotMis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOneShotMis.ImageStream")));
            this.imageListOneShotMis.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOneShotMis.Images.SetKeyName(0, "");
            this.imageListOneShotMis.Images.SetKeyName(1, "");
            this.imageListOneShotMis.Images.SetKeyName(2, "");
            this.imageListOneShotMis.Images.SetKeyName(3, "");
            this.imageListOneShotMis.Images.SetKeyName(4, "");
            this.imageListOneShotMis.Images.SetKeyName(5, "");
            this.imageListOneShotMis.Images.SetKeyName(6, "");
            this.imageListOneShotMis.Images.SetKeyName(7, "");
            this.imageListOneShotMis.Images.SetKeyName(8, "");
            this.imageListOneShotMis.Images.SetKeyName(9, "");
            this.imageListOneShotMis.Images.SetKeyName(10, "");
            this.imageListOneShotMis.Images.SetKeyName(11, "");
            this.imageListOneShotMis.Images.SetKeyName(12, "");
            this.imageListOneShotMis.Images.SetKeyName(13, "");
            this.imageListOneShotMis.Images.SetKeyName(14, "");
            this.imageListOneShotMis.Images.SetKeyName(15, "");
            this.imageListOneShotMis.Images.SetKeyName(16, "");
            this.imageListOneShotMis.Images.SetKeyName(17, "");
            this.imageListOneShotMis.Images.SetKeyName(18, "");
            this.imageListOneShotMis.Images.SetKeyName(19, "");
            this.imageListOneShotMis.Images.SetKeyName(20, "");
            this.imageListOneShotMis.Images.SetKeyName(21, "");
            this.imageListOneShotMis.Images.SetKeyName(22, "");
            this.imageListOneShotMis.Images.SetKeyName(23, "");
            this.imageListOneShotMis.Images.SetKeyName(24, "");
            this.imageListOneShotMis.Images.SetKeyName(25, "");
            this.imageListOneShotMis.Images.SetKeyName(26, "");
            this.imageListOneShotMis.Images.SetKeyName(27, "");
            this.imageListOneShotMis.Images.SetKeyName(28, "");
            this.imageListOneShotMis.Images.SetKeyName(29, "");
            //
            //imageListTwoshotsG1
            //
            this.imageListTwoshotsG1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG1.ImageStream")));
            this.imageListTwoshotsG1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG1.Images.SetKeyName(0, "");
            this.imageListTwoshotsG1.Images.SetKeyName(1, "");
            this.imageListTwoshotsG1.Images.SetKeyName(2, "");
            this.imageListTwoshotsG1.Images.SetKeyName(3, "");
            this.imageListTwoshotsG1.Images.SetKeyName(4, "");
            this.imageListTwoshotsG1.Images.SetKeyName(5, "");
            this.imageListTwoshotsG1.Images.SetKeyName(6, "");
            this.imageListTwoshotsG1.Images.SetKeyName(7, "");
            //
            //imageListTwoshotsG4
            //
            this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
            this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG4.Images.SetKeyName(0, "");
            this.imageListTwoshotsG4.Images.SetKeyName(1, "");
            this.imageListTwoshotsG4.Images.SetKeyName(2, "");
            this.imageListTwoshotsG4.Images.SetKeyName(3, "");
            this.imageListTwoshotsG4.Images.SetKeyName(4, "");
            this.imageListTwoshotsG4.Images.SetKeyName(5, "");
            this.imageListTwoshotsG4.Images.SetKeyName(6, "");
            this.imageListTwoshotsG4.Images.SetKeyName(7, "");
            this.imageListTwoshotsG4.Images.SetKeyName(8, "");
            this.imageListTwoshotsG4.Images.SetKeyName(9, "");
            this.imageListTwoshotsG4.Images.SetKeyName(10, "");
            this.imageListTwoshotsG4.Images.SetKeyName(11, "");
            this.imageListTwoshotsG4.Images.SetKeyName(12, "");
            this.imageListTwoshotsG4.Images.SetKeyName(13, "");
            this.imageListTwoshotsG4.Images.SetKeyName(14, "");
            this.imageListTwoshotsG4.Images.SetKeyName(15, "");
            this.imageListTwoshotsG4.Images.SetKeyName(16, "");
            this.imageListTwoshotsG4.Images.SetKeyName(17, "");
            this.imageListTwoshotsG4.Images.SetKeyName(18, "");
            this.imageListTwoshotsG4.Images.SetKeyName(19, "");
            //
            //checkBoxGoFree
            //
            this.checkBoxGoFree.Location = new System.Drawing.Point(181, 6);
            this.checkBoxGoFree.Name = "checkBoxGoFree";
            this.checkBoxGoFree.Size = new System.Drawing.Size(59, 24);
            this.checkBoxGoFree.TabIndex = 35;
            this.checkBoxGoFree.TabStop = false;
            this.checkBoxGoFree.Text = "go free";
            this.checkBoxGoFree.CheckedChanged += new System.EventHandler(this.checkBoxGoFree_CheckedChanged);
            this.checkBoxGoFree.Click += new System.EventHandler(this.SoundControl_Click);
            this.checkBoxGoFree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //cbxRecordSound
            //
            this.cbxRecordSound.Location = new System.Drawing.Point(4, 12);
            this.cbxRecordSound.Name = "cbxRecordSound";
            this.cbxRecordSound.Size = new System.Drawing.Size(16, 24);
            this.cbxRecordSound.TabIndex = 36;
            this.cbxRecordSound.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRecordSound, "Enable sound recording");
            this.cbxRecordSound.CheckedChanged += new System.EventHandler(this.checkBoxRecordSound_CheckedChanged);
            this.cbxRecordSound.Click += new System.EventHandler(this.SoundControl_Click);
            this.cbxRecordSound.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //cbxPan
            //
            this.cbxPan.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPan.AutoCheck = false;
            this.cbxPan.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPan.ImageIndex = 2;
            this.cbxPan.ImageList = this.imageListTwoshotsView;
            this.cbxPan.Location = new System.Drawing.Point(39, 253);
            this.cbxPan.Name = "cbxPan";
            this.cbxPan.Size = new System.Drawing.Size(24, 24);
            this.cbxPan.TabIndex = 51;
            this.cbxPan.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxPan, "Pan view  /Shift");
            this.cbxPan.Visible = false;
            this.cbxPan.Click += new System.EventHandler(this.viewControlButtons_Click);
            //
            //imageListTwoshotsView
            //
            this.imageListTwoshotsView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsView.ImageStream")));
            this.imageListTwoshotsView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsView.Images.SetKeyName(0, "");
            this.imageListTwoshotsView.Images.SetKeyName(1, "");
            this.imageListTwoshotsView.Images.SetKeyName(2, "");
            this.imageListTwoshotsView.Images.SetKeyName(3, "");
            this.imageListTwoshotsView.Images.SetKeyName(4, "");
            this.imageListTwoshotsView.Images.SetKeyName(5, "");
            this.imageListTwoshotsView.Images.SetKeyName(6, "");
            this.imageListTwoshotsView.Images.SetKeyName(7, "");
            this.imageListTwoshotsView.Images.SetKeyName(8, "");
            this.imageListTwoshotsView.Images.SetKeyName(9, "");
            //
            //cbxRotate
            //
            this.cbxRotate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotate.AutoCheck = false;
            this.cbxRotate.Checked = true;
            this.cbxRotate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxRotate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotate.ImageIndex = 1;
            this.cbxRotate.ImageList = this.imageListTwoshotsView;
            this.cbxRotate.Location = new System.Drawing.Point(69, 253);
            this.cbxRotate.Name = "cbxRotate";
            this.cbxRotate.Size = new System.Drawing.Size(24, 24);
            this.cbxRotate.TabIndex = 53;
            this.cbxRotate.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotate, "Rotate view  /Ctrl");
            this.cbxRotate.Visible = false;
            this.cbxRotate.Click += new System.EventHandler(this.viewControlButtons_Click);
            //cbxZoom
            //
            this.cbxZoom.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxZoom.AutoCheck = false;
            this.cbxZoom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxZoom.ImageIndex = 4;
            this.cbxZoom.ImageList = this.imageListTwoshotsView;
            this.cbxZoom.Location = new System.Drawing.Point(99, 253);
            this.cbxZoom.Name = "cbxZoom";
            this.cbxZoom.Size = new System.Drawing.Size(24, 24);
            this.cbxZoom.TabIndex = 52;
            this.cbxZoom.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxZoom, "Zoom view  /Alt");
            this.cbxZoom.Visible = false;
            this.cbxZoom.Click += new System.EventHandler(this.viewControlButtons_Click);
            //
            //cbxBestFit
            //
            this.cbxBestFit.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBestFit.AutoCheck = false;
            this.cbxBestFit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBestFit.Image = ((System.Drawing.Image)(resources.GetObject("cbxBestFit.Image")));
            this.cbxBestFit.Location = new System.Drawing.Point(4, 74);
            this.cbxBestFit.Name = "cbxBestFit";
            this.cbxBestFit.Size = new System.Drawing.Size(24, 24);
            this.cbxBestFit.TabIndex = 57;
            this.cbxBestFit.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBestFit, "Best fit to selected object  F6");
            this.cbxBestFit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //cbxBestFitAll
            //
            this.cbxBestFitAll.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBestFitAll.AutoCheck = false;
            this.cbxBestFitAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBestFitAll.Image = ((System.Drawing.Image)(resources.GetObject("cbxBestFitAll.Image")));
            this.cbxBestFitAll.Location = new System.Drawing.Point(4, 97);
            this.cbxBestFitAll.Name = "cbxBestFitAll";
            this.cbxBestFitAll.Size = new System.Drawing.Size(24, 24);
            this.cbxBestFitAll.TabIndex = 56;
            this.cbxBestFitAll.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBestFitAll, "Best fit to all objects F7");
            this.cbxBestFitAll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //cbxHView
            //
            this.cbxHView.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxHView.AutoCheck = false;
            this.cbxHView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxHView.Image = ((System.Drawing.Image)(resources.GetObject("cbxHView.Image")));
            this.cbxHView.Location = new System.Drawing.Point(4, 120);
            this.cbxHView.Name = "cbxHView";
            this.cbxHView.Size = new System.Drawing.Size(24, 24);
            this.cbxHView.TabIndex = 59;
            this.cbxHView.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxHView, "Horizontal view");
            this.cbxHView.Click += new System.EventHandler(this.viewControlButtons_Click);
            //
            //cbxSolid
            //

            this.cbxSolid.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSolid.AutoCheck = false;
            this.cbxSolid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSolid.ImageIndex = 2;
            this.cbxSolid.ImageList = this.imageListOneShotCharacterView;
            this.cbxSolid.Location = new System.Drawing.Point(4, 206);
            this.cbxSolid.Name = "cbxSolid";
            this.cbxSolid.Size = new System.Drawing.Size(24, 24);
            this.cbxSolid.TabIndex = 60;
            this.cbxSolid.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSolid, "Object normal view");
            this.cbxSolid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //imageListOneShotCharacterView
            //
            this.imageListOneShotCharacterView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOneShotCharacterView.ImageStream")));
            this.imageListOneShotCharacterView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOneShotCharacterView.Images.SetKeyName(0, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(1, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(2, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(3, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(4, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(5, "");
            this.imageListOneShotCharacterView.Images.SetKeyName(6, "");
            //
            //cbxTransParent
            //
            this.cbxTransParent.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTransParent.AutoCheck = false;
            this.cbxTransParent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTransParent.ImageIndex = 3;
            this.cbxTransParent.ImageList = this.imageListOneShotCharacterView;
            this.cbxTransParent.Location = new System.Drawing.Point(4, 229);
            this.cbxTransParent.Name = "cbxTransParent";
            this.cbxTransParent.Size = new System.Drawing.Size(24, 24);
            this.cbxTransParent.TabIndex = 59;
            this.cbxTransParent.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxTransParent, "Object (Transparent)/(Solid and Wired) view");
            this.cbxTransParent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //cbxWire
            //
            this.cbxWire.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxWire.AutoCheck = false;
            this.cbxWire.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxWire.ImageIndex = 4;
            this.cbxWire.ImageList = this.imageListOneShotCharacterView;
            this.cbxWire.Location = new System.Drawing.Point(4, 275);
            this.cbxWire.Name = "cbxWire";
            this.cbxWire.Size = new System.Drawing.Size(24, 24);
            this.cbxWire.TabIndex = 56;
            this.cbxWire.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxWire, "Object wire view");
            this.cbxWire.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //cbxShowBone
            //
            this.cbxShowBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShowBone.AutoCheck = false;
            this.cbxShowBone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShowBone.ImageIndex = 0;
            this.cbxShowBone.ImageList = this.imageListOneShotCharacterView;
            this.cbxShowBone.Location = new System.Drawing.Point(4, 310);
            this.cbxShowBone.Name = "cbxShowBone";
            this.cbxShowBone.Size = new System.Drawing.Size(24, 24);
            this.cbxShowBone.TabIndex = 57;
            this.cbxShowBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxShowBone, "Show bones");
            this.cbxShowBone.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxObjectView_MouseUp);
            //
            //cbxSelectCharacter
            //
            this.cbxSelectCharacter.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectCharacter.AutoCheck = false;
            this.cbxSelectCharacter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxSelectCharacter.ImageIndex = 2;
            this.cbxSelectCharacter.ImageList = this.imageListTwoshotsG1;
            this.cbxSelectCharacter.Location = new System.Drawing.Point(719, 5);
            this.cbxSelectCharacter.Name = "cbxSelectCharacter";
            this.cbxSelectCharacter.Size = new System.Drawing.Size(24, 24);
            this.cbxSelectCharacter.TabIndex = 50;
            this.cbxSelectCharacter.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSelectCharacter, "Select object");
            this.cbxSelectCharacter.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            //cbxDeleteKey
            //
            this.cbxDeleteKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDeleteKey.AutoCheck = false;
            this.cbxDeleteKey.ImageIndex = 1;
            this.cbxDeleteKey.ImageList = this.imageListOneShotMis;
            this.cbxDeleteKey.Location = new System.Drawing.Point(449, 69);
            this.cbxDeleteKey.Name = "cbxDeleteKey";
            this.cbxDeleteKey.Size = new System.Drawing.Size(24, 24);
            this.cbxDeleteKey.TabIndex = 53;
            this.cbxDeleteKey.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxDeleteKey, "Delete selected keys");
            this.cbxDeleteKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            this.cbxDeleteKey.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            //
            //cbxAddCharacter
            //
            this.cbxAddCharacter.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAddCharacter.AutoCheck = false;
            this.cbxAddCharacter.ImageIndex = 0;
            this.cbxAddCharacter.ImageList = this.imageListOneShotMis;
            this.cbxAddCharacter.Location = new System.Drawing.Point(479, 3);
            this.cbxAddCharacter.Name = "cbxAddCharacter";
            this.cbxAddCharacter.Size = new System.Drawing.Size(24, 24);
            this.cbxAddCharacter.TabIndex = 4;
            this.cbxAddCharacter.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxAddCharacter, "Open Object/Animation explorer");
            this.cbxAddCharacter.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            //cbxPlay
            //
            this.cbxPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPlay.AutoCheck = false;
            this.cbxPlay.ImageIndex = 0;
            this.cbxPlay.ImageList = this.imageListPlay;
            this.cbxPlay.Location = new System.Drawing.Point(54, 5);
            this.cbxPlay.Name = "cbxPlay";
            this.cbxPlay.Size = new System.Drawing.Size(24, 24);
            this.cbxPlay.TabIndex = 54;
            this.cbxPlay.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxPlay, "Play");
            this.cbxPlay.Click += new System.EventHandler(this.animationControl_Click_NotStopAnimationPlaying_NotReturn);
            this.cbxPlay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //imageListPlay
            //
            this.imageListPlay.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlay.ImageStream")));
            this.imageListPlay.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlay.Images.SetKeyName(0, "");
            this.imageListPlay.Images.SetKeyName(1, "");
            this.imageListPlay.Images.SetKeyName(2, "");
            this.imageListPlay.Images.SetKeyName(3, "");
            this.imageListPlay.Images.SetKeyName(4, "");
            this.imageListPlay.Images.SetKeyName(5, "");
            //
            //cbxSelectBone
            //
            this.cbxSelectBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectBone.AutoCheck = false;
            this.cbxSelectBone.ImageIndex = 19;
            this.cbxSelectBone.ImageList = this.imageListOneShotMis;
            this.cbxSelectBone.Location = new System.Drawing.Point(449, 3);
            this.cbxSelectBone.Name = "cbxSelectBone";
            this.cbxSelectBone.Size = new System.Drawing.Size(24, 24);
            this.cbxSelectBone.TabIndex = 61;
            this.cbxSelectBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSelectBone, "Select bone from tree view");
            this.cbxSelectBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            //
            //cmbxCharacterName
            //
            this.cmbxCharacterName.Location = new System.Drawing.Point(493, 4);
            this.cmbxCharacterName.Name = "cmbxCharacterName";
            this.cmbxCharacterName.Size = new System.Drawing.Size(223, 21);
            this.cmbxCharacterName.TabIndex = 51;
            this.cmbxCharacterName.TabStop = false;
            this.toolTip1.SetToolTip(this.cmbxCharacterName, "Object list(object name in the scene)");
            this.cmbxCharacterName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationDesignForm_KeyDown);
            //
            //txtFrameName
            //
            this.txtFrameName.BackColor = System.Drawing.Color.LightSkyBlue;
            this.txtFrameName.Location = new System.Drawing.Point(249, 7);
            this.txtFrameName.Name = "txtFrameName";
            this.txtFrameName.ReadOnly = true;
            this.txtFrameName.Size = new System.Drawing.Size(198, 20);
            this.txtFrameName.TabIndex = 99;
            //
            //cbxGotoStartPt
            //
            this.cbxGotoStartPt.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGotoStartPt.AutoCheck = false;
            this.cbxGotoStartPt.ImageIndex = 2;
            this.cbxGotoStartPt.ImageList = this.imageListPlay;
            this.cbxGotoStartPt.Location = new System.Drawing.Point(6, 5);
            this.cbxGotoStartPt.Name = "cbxGotoStartPt";
            this.cbxGotoStartPt.Size = new System.Drawing.Size(24, 24);
            this.cbxGotoStartPt.TabIndex = 57;
            this.cbxGotoStartPt.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxGotoStartPt, "Goto starting point");
            this.cbxGotoStartPt.UseVisualStyleBackColor = false;
            this.cbxGotoStartPt.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxGotoStartPt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //cbxGotoEnd
            //
            this.cbxGotoEnd.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGotoEnd.AutoCheck = false;
            this.cbxGotoEnd.ImageIndex = 3;
            this.cbxGotoEnd.ImageList = this.imageListPlay;
            this.cbxGotoEnd.Location = new System.Drawing.Point(102, 5);
            this.cbxGotoEnd.Name = "cbxGotoEnd";
            this.cbxGotoEnd.Size = new System.Drawing.Size(24, 24);
            this.cbxGotoEnd.TabIndex = 58;
            this.cbxGotoEnd.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxGotoEnd, "Goto end point of the animation");
            this.cbxGotoEnd.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxGotoEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //cbxStepForward
            //
            this.cbxStepForward.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStepForward.AutoCheck = false;
            this.cbxStepForward.ImageIndex = 4;
            this.cbxStepForward.ImageList = this.imageListPlay;
            this.cbxStepForward.Location = new System.Drawing.Point(78, 5);
            this.cbxStepForward.Name = "cbxStepForward";
            this.cbxStepForward.Size = new System.Drawing.Size(24, 24);
            this.cbxStepForward.TabIndex = 59;
            this.cbxStepForward.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxStepForward, "Step forward  (W)");
            this.cbxStepForward.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxStepForward.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //cbxStepBackward
            //
            this.cbxStepBackward.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStepBackward.AutoCheck = false;
            this.cbxStepBackward.ImageIndex = 5;
            this.cbxStepBackward.ImageList = this.imageListPlay;
            this.cbxStepBackward.Location = new System.Drawing.Point(30, 5);
            this.cbxStepBackward.Name = "cbxStepBackward";
            this.cbxStepBackward.Size = new System.Drawing.Size(24, 24);
            this.cbxStepBackward.TabIndex = 58;
            this.cbxStepBackward.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxStepBackward, "Step backward (Q)");
            this.cbxStepBackward.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxStepBackward.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            //
            //lblSounRecording
            //
            this.lblSounRecording.Enabled = false;
            this.lblSounRecording.ImageIndex = 0;
            this.lblSounRecording.ImageList = this.imageListSound;
            this.lblSounRecording.Location = new System.Drawing.Point(17, 12);
            this.lblSounRecording.Name = "lblSounRecording";
            this.lblSounRecording.Size = new System.Drawing.Size(24, 24);
            this.lblSounRecording.TabIndex = 66;
            this.toolTip1.SetToolTip(this.lblSounRecording, "Record sound on playing");
            //
            //imageListSound
            //
            this.imageListSound.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSound.ImageStream")));
            this.imageListSound.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSound.Images.SetKeyName(0, "");
            this.imageListSound.Images.SetKeyName(1, "");
            this.imageListSound.Images.SetKeyName(2, "");
            this.imageListSound.Images.SetKeyName(3, "");
            //
            //label4
            //
            this.label4.Location = new System.Drawing.Point(136, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 64;
            this.label4.Text = "speed";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label4, "Seconds per scale reading");
            //
            //cbxShowObject
            //
            this.cbxShowObject.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShowObject.AutoCheck = false;
            this.cbxShowObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShowObject.ImageIndex = 16;
            this.cbxShowObject.ImageList = this.imageListOneShotMis;
            this.cbxShowObject.Location = new System.Drawing.Point(4, 389);
            this.cbxShowObject.Name = "cbxShowObject";
            this.cbxShowObject.Size = new System.Drawing.Size(24, 24);
            this.cbxShowObject.TabIndex = 77;
            this.cbxShowObject.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxShowObject, "Unhide all hidden objects");
            this.cbxShowObject.Click += new System.EventHandler(this.animationControl_Click_NotStopAnimationPlaying_NotReturn);
            //
            //cbxHideSelectedObject
            //
            this.cbxHideSelectedObject.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxHideSelectedObject.AutoCheck = false;
            this.cbxHideSelectedObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxHideSelectedObject.ImageIndex = 17;
            this.cbxHideSelectedObject.ImageList = this.imageListOneShotMis;
            this.cbxHideSelectedObject.Location = new System.Drawing.Point(4, 412);
            this.cbxHideSelectedObject.Name = "cbxHideSelectedObject";

        }
    }
}
