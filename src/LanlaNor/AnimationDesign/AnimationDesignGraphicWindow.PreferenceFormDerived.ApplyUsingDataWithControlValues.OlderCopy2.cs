/*
 * Copies the values shown in the preference dialog's controls into the settings read by the
 * graphic window, model designer, gizmo, curve, floor, radial menu and other classes, most of them
 * as type-qualified static fields, and then notifies the model designer.
 * ApplyUsingDataWithControlValues runs as one pass from top to bottom. Plain settings are assigned
 * directly. A few settings tied to rebuilt resources are compared with their current value first
 * and only trigger a rebuild when they differ: subdivision, cube-map resolution, multisampling and
 * brush cursor color. Unit scales and grid intervals are read from their text controls only when
 * the form's change flags are set; otherwise the values the form holds are written back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SD = System.Drawing;
using SWF = System.Windows.Forms;



using Microsoft.Win32;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        /// <summary>
        /// Nested inside AnimationDesignGraphicWindow, so unqualified statics such as
        /// sudivisionSmoothingSameAsBaseMesh and the AnimationDesignGraphicWindow-qualified fields
        /// below resolve against the enclosing class. The controls, change flags and stored values
        /// it reads are members of the form.
        /// </summary>
        public class PreferenceFormDerived : PreferenceForm
        {

            /// <summary>
            /// Applies the whole dialog in a single call with no return value; errors reach the
            /// user only in the two guarded blocks at the end, and only in debug mode. Order
            /// matters in several places: some statics are assigned before the calls that consume
            /// them (tooltips, stepping controls, top menu, docking update). The preference-changed
            /// notification is raised last so the model designer sees the full new state. Every
            /// plain setting is written on every apply, even when it equals the current value.
            /// </summary>
            private void ApplyUsingDataWithControlValues()
            {

                // Toolbar icon size is applied first, before any other value is copied from the
                // controls.
                mainForm.SetTooBarIconSize();

                // The (int) cast on an up-down Value truncates toward zero, so 4.9 becomes 4. The
                // same plain cast is used for most integer settings below; it is not the +0.5
                // rounding used for the counts further down.
                My3DUtil.mouseSelectionAllowanceSet = (int)nudSelectionRadius.Value;
                AnimationDesignGraphicWindow.snappingToleranceSet = (int)nudSnappingTolerance.Value;
                BaseGismo.ManipulatorToleranceSet = (int)nudManipulatorTolerance.Value;
                AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked = cbxOrthographicRotationLocked.Checked;
                AbstractGraphicWindow.MultiThreadingDisabled = cbxMultiThreadingDisabled.Checked;
                AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Checked;
                AbstractGraphicWindow.UseStylusPressure = cbxUseStylusPressure.Checked;
                // The flag is updated and the model designer's object subdivision refreshed only
                // when the checkbox differs from the current flag, so an apply with this box
                // untouched does no subdivision work. This block passes true as the first argument
                // and the edge-spacing block below passes false. Both pass the same crease
                // argument.
                if (sudivisionSmoothingSameAsBaseMesh != cbxSubdivisionSmoothing.Checked)
                {
                    sudivisionSmoothingSameAsBaseMesh = cbxSubdivisionSmoothing.Checked;
                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.RefreshObjectSubdivision(true, tb_component_evenSpacingSubdCrease);
                }
                // Same change test as above, for even edge spacing on crease subdivision. If both
                // checkboxes changed, RefreshObjectSubdivision runs twice, first with true and
                // then with false.
                if (evenEdgeSpacingOnCreaseSubdivision != cbxEvenEdgeSpacingOnCreaseSubdivision.Checked)
                {
                    evenEdgeSpacingOnCreaseSubdivision = cbxEvenEdgeSpacingOnCreaseSubdivision.Checked;
                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.RefreshObjectSubdivision(false, tb_component_evenSpacingSubdCrease);
                }
                CameraRenderingEnabled = cbxCameraRenderingEnabled.Checked;
                PresentTarget.IndividualViewTypeViewSettingsEnabled = cbxIndividualViewTypeViewSettingsEnabled.Checked;
                AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = cbxIsTrackBallStyleRotation.Checked;
                AnimationDesignGraphicWindow.cursorLeftRightTransforming = rdbCursorLeftRightTransforming.Checked;
                AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert = rdbCursorLeftRightTransformingInvert.Checked;
                AnimationDesignGraphicWindow.cursorUpDownTransforming = rdbCursorUpDownTransforming.Checked;
                AnimationDesignGraphicWindow.cursorUpDownTransformingInvert = rdbCursorUpDownTransformingInvert.Checked;

                AbstractGraphicWindow.LeftZoomOut = rdbLeftZoomOut.Checked;
                AbstractGraphicWindow.UpZoomOut = rdbUpZoomOut.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.IsLassoDefaultSelectionStyle = cbxLassoIsDefaultSelectionStyle.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.LoadViewportLayoutFromFile = cbxLoadViewportLayoutFromFile.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.LoadLightSettingsFromFile = cbxLoadLightSettingsFromFile.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.UsingSavedManualTransform = cbxUsingSavedManualTransform.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.ClearViewportLayoutOnNewScene = cbxClearViewportLayoutOnNewScene.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.ClearClipboardOnShutDown = cbxClearClipboardOnShutDown.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSceneHierarchyInSceneExplorer = cbxKeepSceneHierarchyInSceneExplorer.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo = cbxKeepSteppingsInfoInManipulationWindwo.Checked;
                // Runs after KeepSteppingsInfoInManipulationWindwo is set just above and passes
                // its negation. A checked box passes false to TransferSteppingsControls; a cleared
                // box passes true. Moving this call above the assignment would make it act on the
                // old setting.
                mainForm.modellingControlBottomBar.TransferSteppingsControls(!((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo);
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepObjectListInSceneExplorer = cbxKeepObjectListInSceneExplorer.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepRetopoInSceneExplorer = cbxKeepRetopoInSceneExplorer.Checked;
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;
                // Truncated to int and then clamped to 0..180: 200 becomes 180, -5 becomes 0, and
                // 179.9 becomes 179 because the cast runs before the clamp.
                AnimationDesignGraphicWindow.hardEdgeThresholdAngle = Math.Max(0, Math.Min(180, (int)nudHardEdgeThresholdAngle.Value));
                // Only a lower bound is applied. A negative weld threshold such as -0.3 becomes 0;
                // any positive value passes through unchanged.
                AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold = Math.Max(0f, ntxtDrawMeshAutoWeldThreshold.Value);

                // Clamped to 0..90 after truncation, so 120 becomes 90 and -10 becomes 0.
                ModelDesigner.PolygonExtrusionAutoWeldThreshAngle = Math.Max(0, Math.Min(90, (int)nudPolygonExtrusionAutoWeldThresholdAngle.Value));

                AnimationDesignGraphicWindow.vertexSizeSet = (int)nudVertexSize.Value;
                AnimationDesignGraphicWindow.edgeWidthSelectedMesh = (int)nudEdgeWidthSelectedMesh.Value;
                AnimationDesignGraphicWindow.edgeWidthUnselectedMesh = (int)nudEdgeWidthUnselectedMesh.Value;
                AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber = (int)nudEdgeWidthOneMinEdgeNumber.Value;
                AnimationDesignGraphicWindow.highlightEdgeWidth = (int)nudHighlightEdgeWidth.Value;
                AnimationDesignGraphicWindow.FileSnapShotSize = (int)nudFileSnapShotSize.Value;
                // The cube-map size is compared with the control before it is assigned. The matcap
                // device objects are therefore rebuilt only when the resolution actually changes;
                // an apply with the same value skips the loop entirely.
                if (Character.CubeMapResolution != (int)nudCubeMapResolution.Value)
                {
                    Character.CubeMapResolution = (int)nudCubeMapResolution.Value;
                    // For each present target, the existing matcap device objects are disposed
                    // first and then built again. At that point CubeMapResolution already holds
                    // the new size.
                    foreach (PresentTarget pt in graphicWindow.presentTargets)
                    {
                        Character.DisposeMatcapDeviceObjects(pt);
                        Character.BuildMatCapDeviceObjects(pt);
                    }
                }
                AnimationDesignGraphicWindow.DrawMeshMaskSize = (int)nudDrawMeshMaskSize.Value;
                Curve.CurveSelectionWidth = (int)nudCurveSelectionWidth.Value;
                Curve.CurveUnselectionWidth = (int)nudCurveUnselectionWidth.Value;
                // The (float) cast keeps the fraction of the transparency value, unlike the int
                // casts around it.
                ViewPortBackgroundImage.BGImgTransparency = (float)nudBGImgTransparency.Value;
                Curve.SplineVertexSizeSet = (int)nudSplineVertexSize.Value;
                Curve.SplineTangentSizeSet = (int)nudSplineTangentSize.Value;
                AnimationDesignGraphicWindow.viewSpinCircleVisible = cbxViewSpinCircleVisible.Checked;
                AbstractGraphicWindow.zoomAtCursor = cbxZoomAtCursor.Checked;
                AbstractGraphicWindow.ToolTipEnabled = cbxToolTipEnabled.Checked;
                // Runs after ToolTipEnabled is assigned and reads it back. Both the graphic
                // window's tooltip control and the shortcut tool manager's tooltips for this model
                // designer are switched to match the checkbox.
                AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
                ModelDesigner.ShortCutToolManager.SetToolTipControlActive(aniGraphicWindow.modelDesigner, AbstractGraphicWindow.ToolTipEnabled);

                BaseGismo.MoveGizmoToScreenCenterIsOffSight = cbxMoveGizmoToScreenCenterIsOffSight.Checked;
                AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart = cbxLoadDefaultSettingsOnStart.Checked;
                AnimationDesignGraphicWindow.ViewportVewTypeLablesVisible = cbxViewportVewTypeLablesVisible.Checked;
                AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayEnabled = cbxActiveToolNameViewportDisplayEnabled.Checked;
                AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayNearPivot = cbxActiveToolNameViewportDisplayNearPivot.Checked;
                AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool = cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Checked;
                AbstractGraphicWindow.ShowHUDInbiggestViewport = cbxShowHUDInbiggestViewport.Checked;
                AnimationDesignGraphicWindow.OrthographicViewportGradientBackColorEnabled = cbxOrthographicViewportGradientBackColorEnabled.Checked;
                AnimationDesignGraphicWindow.WindowDockingDisabled = cbxWindowDockingDisabled.Checked;
                // Assigned false on every apply; no control is read for this setting.
                AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;
                AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled = cbxTemporarySnappingHotKeyStickyEnabled.Checked;
                AbstractGraphicWindow.LMBRMBPanView = cbxLMBRMBPanView.Checked;
                AbstractGraphicWindow.KeyNMBPanView = cbxKeyNMBPanView.Checked;
                AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator = cbxUseKeylessContextualSelectionOperator.Checked;
                AbstractGraphicWindow.ActivateViewportOnMouseEnter = cbxActivateViewportOnMouseEnter.Checked;

                UserToolWindowControl.UserToolWindowCustomizeEnabled = cbxUserToolWindowCustomizeEnabled.Checked;


                ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed = cbxOnNoActionMouseUpReversed.Checked;
                ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey = cbxOnNoActionMouseUpReversedHotKey.Checked;

                AnimationDesignGraphicWindow.HideImagePlaneUIInPlaneTool = cbxHideImagePlaneUIInPlaneTool.Checked;

                AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Checked;

                AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Checked;


                // After ReplaceMainMenuWithMenuStrip is stored, the next statement calls
                // SetTopMenuVisible with the form's own current IsTopMenuVisible. This re-applies
                // the existing top-menu visibility under the new menu setting rather than changing
                // it.
                GraphicForm.ReplaceMainMenuWithMenuStrip = cbxReplaceMainMenuWithMenuStrip.Checked;

                ((AnimationDesignForm)graphicWindow.mainForm).SetTopMenuVisible(((AnimationDesignForm)graphicWindow.mainForm).IsTopMenuVisible);

                AnimationDesignGraphicWindow.SaveFileSnapShotFileEnabled = cbxSaveFileSnapShotFileEnabled.Checked;
                AnimationDesignGraphicWindow.SaveBGImageWithFile = cbxSaveBGImageWithFile.Checked;
                CharacterHolder.SnapToFrozenObjectEnabled = cbxSnapToFrozenObjectEnabled.Checked;
                AbstractGraphicWindow.MouseWheelSpeed = (float)nudMouseWheelSpeed.Value;
                ModelDesigner.MinMouseMoveExtrusionThresholdSet = (int)nudExtrudeThreshold.Value;
                // Adding 0.5 before the int cast rounds non-negative values to nearest: 2.5 gives
                // 3.0 and is cast to 3, while 2.4 gives 2.9 and is cast to 2. The same rounding is
                // used for the subdivision cap, polygon limit and autosave counts that follow.
                ModelDesigner.startupSubdivisionLevel = (int)((float)nudStartupSubdivisionLevel.Value + 0.5f);

                ModelDesigner.MaxSubdPolyNumber = (int)((float)nudMaxSubdPolyNumber.Value + 0.5f);
                ModelDesigner.SubdivisionIncreaseCapLevel = (int)((float)nudSubdIncCapLevel.Value + 0.5f);

                ModelDesigner.AutoSaveTimeInterval = (int)((float)nudAutoSaveTimeInterval.Value + 0.5f);
                ModelDesigner.MaxNumAutoSaveFiles = (int)((float)nudMaxNumAutoSaveFiles.Value + 0.5f);

                ModelDesigner.SelectSimilarThreshold = (float)nudSelectSimilar.Value;
                ModelDesigner.SelectSimilarThresholdNormal = (float)nudSelectSimilarFacing.Value;

                // These speeds are kept as floats, so fractional multipliers from the up-down
                // controls are preserved.
                AbstractGraphicWindow.fineTransformNavigateSpeed = (float)nudFineSpeed.Value;
                AbstractGraphicWindow.tweakSpeed = (float)nudTweakSpeed.Value;
                AbstractGraphicWindow.fineNavigateSpeed = (float)nudFineNavigationSpeed.Value;

                // The stream-line event timings are stored as floats straight from their controls,
                // with no range check here.
                ModelDesigner.StreamLineDelayEventTiming = (float)nudStreamLineDelayEventTiming.Value;
                ModelDesigner.StreamLineClickEventTiming = (float)nudStreamLineClickEventTiming.Value;
                ModelDesigner.StreamLineMBEventTiming = (float)nudStreamLineMBEventTiming.Value;
                ModelDesigner.AutoSaveEnabled = cbxAutoSaveEnabled.Checked;
                ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB = cbxSwitchMarqueeSelectThroughFromMMBToLMB.Checked;
                ModelDesigner.SwitchPaintSelectFromMMBToLMB = cbxSwitchPaintSelectFromMMBToLMB.Checked;
                ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB = cbxSwitchSimilarFacingSelectFromMMBToLMB.Checked;
                ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB = cbxSwitchObjectCycleSelectionFromMMBToLMB.Checked;


                ModelDesigner.MatCapAssignmentUndoRedoEnabled = cbxMatCapAssignmentUndoRedoEnabled.Checked;
                ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Checked;

                aniGraphicWindow.modelDesigner.RevertToDefaultRadialMenuInEmptySpace = cbxRevertToDefaultRadialMenuInEmptySpace.Checked;
                aniGraphicWindow.modelDesigner.MeshHierarchyModeUIHidden = cbxMeshHierarchyModeUIHidden.Checked;

                ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType = cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Checked;

                ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge = cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Checked;
                ModelDesigner.RMBActionCancelEnabled = cbxRMBActionCancelEnabled.Checked;
                aniGraphicWindow.modelDesigner.SynchronizeObjectHierarchyNodeSelection = cbxSynchronizeObjectHierarchyNodeSelection.Checked;

                ModelDesigner.AutoSaveLoad = cbxAutoSaveLoad.Checked;

                ModelDesigner.LoadSceneWarningMsgDisabled = cbxLoadSceneWarningMsgDisabled.Checked;

                ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting = cbxOptimizePolygonsWithOverlapFacesOnExporting.Checked;
                ModelDesigner.ShowFormatOptionsOnImportExport = cbxShowFormatOptionsOnImportExport.Checked;
                ModelDesigner.AutoSelectUnhiddenObjects = cbxAutoSelectUnhiddenObjects.Checked;
                ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects = cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Checked;

                ModelDesigner.SurfaceAlignIsDefaultCircularize = cbxSurfaceAlignIsDefaultCircularize.Checked;

                ModelDesigner.DoubleLMBClickEdgeForHoleSelection = cbxDoubleLMBClickEdgeForHoleSelection.Checked;

                ModelDesigner.MultiSelectionDisabledOnModeChanged = cbxMultiSelectionDisabledOnModeChanged.Checked;
                ModelDesigner.MultiSelectionTurnedOffOnModeChanged = cbxMultiSelectionTurnedOffOnModeChanged.Checked;

                // SelectedIndex is stored directly as the multisample type number, so the order of
                // the combo items defines which type each index means.
                AbstractGraphicWindow.MultisampleType = cmbxMultisampleType.SelectedIndex;
                AbstractGraphicWindow.MultisampleQuality = (int)nudMultisampleQuality.Value;
                // The device is recreated only when anti-aliasing is on and the type or quality
                // just stored differs from the form's own MultisampleType or MultisampleQuality
                // members. With anti-aliasing off, the new values are stored but no device is
                // touched.
                if (graphicWindow.AntiAliasEnabled)
                {
                    if ((AbstractGraphicWindow.MultisampleType != this.MultisampleType) ||
                        (AbstractGraphicWindow.MultisampleQuality != this.MultisampleQuality))
                    {
                        // ChangeDevice is called on each present target in turn, so every viewport
                        // in presentTargets goes through the device change in the same apply.
                        foreach (PresentTarget pt in graphicWindow.presentTargets)
                        {
                            pt.ChangeDevice();
                        }
                    }
                }

                // The three marquee flags copy their radio buttons independently; no line here
                // forces exactly one of them to be true.
                SquareVertexSelection.DefaultBehaviour = rdbSqareMarqueeDefault.Checked;
                SquareVertexSelection.LeftToRightWindow = rdbSqareMarqueeLeftToRight.Checked;
                SquareVertexSelection.RightToLeftWindow = rdbSqareMarqueeRightToLeft.Checked;

                // The unit radio buttons are tested in the order meter, inch, centimeter,
                // millimeter. The first checked one sets its own flag true and the other four
                // false. When none is checked the generic unit is chosen, so exactly one of the
                // five unit flags ends up true.
                if (rdbUnitMeter.Checked)
                {
                    AbstractGraphicWindow.useGenericUnit = false;
                    AbstractGraphicWindow.useMeterUnit = true;
                    AbstractGraphicWindow.useInchUnit = false;
                    AbstractGraphicWindow.useCentimeterUnit = false;
                    AbstractGraphicWindow.useMillimeterUnit = false;
                }
                else if (rdbUnitInch.Checked)
                {
                    AbstractGraphicWindow.useGenericUnit = false;
                    AbstractGraphicWindow.useMeterUnit = false;
                    AbstractGraphicWindow.useInchUnit = true;
                    AbstractGraphicWindow.useCentimeterUnit = false;
                    AbstractGraphicWindow.useMillimeterUnit = false;
                }
                else if (rdbUnitCM.Checked)
                {
                    AbstractGraphicWindow.useGenericUnit = false;
                    AbstractGraphicWindow.useMeterUnit = false;
                    AbstractGraphicWindow.useInchUnit = false;
                    AbstractGraphicWindow.useCentimeterUnit = true;
                    AbstractGraphicWindow.useMillimeterUnit = false;
                }
                else if (rdbUnitMM.Checked)
                {
                    AbstractGraphicWindow.useGenericUnit = false;
                    AbstractGraphicWindow.useMeterUnit = false;
                    AbstractGraphicWindow.useInchUnit = false;
                    AbstractGraphicWindow.useCentimeterUnit = false;
                    AbstractGraphicWindow.useMillimeterUnit = true;
                }
                else
                {
                    AbstractGraphicWindow.useGenericUnit = true;
                    AbstractGraphicWindow.useMeterUnit = false;
                    AbstractGraphicWindow.useInchUnit = false;
                    AbstractGraphicWindow.useCentimeterUnit = false;
                    AbstractGraphicWindow.useMillimeterUnit = false;
                }

                // unitScaleChanged is a form member. When it is set, each of the four scale boxes
                // is parsed in its own try block, so one bad entry does not stop the others from
                // being applied.
                if (unitScaleChanged)
                {
                    try
                    {
                        // float.Parse follows the current culture's number format. Text that
                        // cannot be parsed throws, and the empty catch leaves the previous scale
                        // in place. A parsed value of zero or below is also ignored. For example,
                        // "0" and "abc" both keep the old meter scale.
                        float meterUnitScale = float.Parse(txtUnitMeter.Text);
                        if (meterUnitScale > 0)
                        {
                            AbstractGraphicWindow.meterUnitScale = meterUnitScale;
                        }
                    }
                    catch
                    { }
                    // Same parse-and-positive rule for the inch scale.
                    try
                    {
                        float inchUnitScale = float.Parse(txtUnitInch.Text);
                        if (inchUnitScale > 0)
                        {
                            AbstractGraphicWindow.inchUnitScale = inchUnitScale;
                        }
                    }
                    catch
                    { }
                    // Same parse-and-positive rule for the centimeter scale.
                    try
                    {
                        float cmUnitScale = float.Parse(txtUnitCM.Text);
                        if (cmUnitScale > 0)
                        {
                            AbstractGraphicWindow.centimeterUnitScale = cmUnitScale;
                        }
                    }
                    catch
                    { }
                    // Same parse-and-positive rule for the millimeter scale.
                    try
                    {
                        float mmUnitScale = float.Parse(txtUnitMM.Text);
                        if (mmUnitScale > 0)
                        {
                            AbstractGraphicWindow.millimeterUnitScale = mmUnitScale;
                        }
                    }
                    catch
                    { }

                    // Rounded with +0.5 like the counts above, so 2.6 becomes 3. The control is
                    // read only in this branch; otherwise the form's stored
                    // DefaultPresentDecimalPlaces is used.
                    My3DUtil.DefaultPresentDecimalPlaces = (int)(nudValueChangeEventorDefaultPresentDecimalPlaces.Value + 0.5f);

                }
                else
                {
                    // When no scale was edited, the four scales and the decimal places are
                    // restored from the form's own fields. None of the text boxes are parsed in
                    // this case.
                    AbstractGraphicWindow.meterUnitScale = meterUnitScale;
                    AbstractGraphicWindow.inchUnitScale = inchUnitScale;
                    AbstractGraphicWindow.centimeterUnitScale = cmUnitScale;
                    AbstractGraphicWindow.millimeterUnitScale = mmUnitScale;

                    My3DUtil.DefaultPresentDecimalPlaces = DefaultPresentDecimalPlaces;
                }

                // The interval comes from the text control only if OrthgraphicGridIntervalChanged
                // is set; otherwise the form's stored orthgraphicGridInterval is written back. The
                // segment count and the other view-grid settings that follow are applied either
                // way.
                if (OrthgraphicGridIntervalChanged)
                {
                    AnimationDesignGraphicWindow.orthgraphicGridInterval = ntxtIntervalViewGrid.Value;
                }
                else
                {
                    AnimationDesignGraphicWindow.orthgraphicGridInterval = orthgraphicGridInterval;
                }
                AnimationDesignGraphicWindow.orthgraphicGridNumIntervals = (int)nudViewGridSegs.Value;
                AnimationDesignGraphicWindow.OrthgraphicGridIntervalAutoShrinkDisabled = cbxOrthgraphicGridIntervalAutoShrinkDisabled.Checked;
                AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval = (int)nudOrthgraphicGridMinScrnInterval.Value;

                // An edited floor interval is divided by the window's VolumeScale before storing,
                // so an entry of 10 with VolumeScale 2 stores 5. The unedited path stores the
                // form's FloorGridInterval as it is, without that division.
                if (FloorGridIntervalChanged)
                {
                    Floor.FloorGridInterval = ntxtIntervalFloorGrid.Value / graphicWindow.VolumeScale;
                }
                else
                {
                    Floor.FloorGridInterval = FloorGridInterval;
                }
                // Major and minor stride counts are read from their up-down controls on every
                // apply, independent of the interval flag.
                Floor.NumMajorStride = (int)nudFloorGridMajorSegs.Value;
                Floor.NumIntervalsPerMajorStride = (int)nudFloorGridMinorSegs.Value;


                // Same rule as the floor grid: an edited workplane interval is divided by
                // VolumeScale, and an unedited one is restored from the form's
                // WorkplaneGridInterval.
                if (WorkplaneGridIntervalChanged)
                {
                    Floor.GridIntervalWorkplane = ntxtIntervalWorkplaneGrid.Value / graphicWindow.VolumeScale;
                }
                else
                {
                    Floor.GridIntervalWorkplane = WorkplaneGridInterval;
                }
                Floor.NumMajorStrideWorkplane = (int)nudWorkplaneGridMajorSegs.Value;
                Floor.NumIntervalsPerMajorStrideWorkplane = (int)nudWorkplaneGridMinorSegs.Value;

                // RotationGizmoScale keeps its fraction as a float, while the manipulator and
                // pivot sizes are truncated to int.
                BaseGismo.RotationGizmoScale = (float)nudRotationGizmoScale.Value;
                BaseGismo.ManipulatorSizeSet = (int)nudManipulatorSize.Value;
                BaseGismo.ManipulatorSizeDefaultSet = (int)nudManipulatorSizeDefault.Value;
                BaseGismo.PivotManipulatorSize = (int)nudPivotManipulatorSize.Value;

                // Colors are taken from the BackColor of labels that serve as swatches, so each
                // stored color is whatever its label currently shows.
                graphicWindow.sceneWindowBackColor1 = lblViewportColor1.BackColor;
                graphicWindow.sceneWindowBackColor2 = lblViewportColor2.BackColor;
                graphicWindow.sceneWindowBackColor1Preview = lblViewportColor1Preview.BackColor;
                graphicWindow.sceneWindowBackColor2Preview = lblViewportColor2Preview.BackColor;
                graphicWindow.sceneWindowBackColor1Inactive = lblViewportColor1Inactive.BackColor;
                graphicWindow.sceneWindowBackColor2Inactive = lblViewportColor2Inactive.BackColor;

                Character.FogColor = lblFogColor.BackColor;

                mainForm.ViewportBorderHighlightColor = lblViewportBorderHighlightColor.BackColor;

                // formColorScheme is reached through GraphicForm, so it is shared; only its
                // control back and fore colors are replaced here.
                GraphicForm.formColorScheme.controlBackColor = lblFormBackColor.BackColor;
                GraphicForm.formColorScheme.controlForeColor = lblFormForeColor.BackColor;

                mainForm.DxpScheme = cmbxDxpScheme.SelectedIndex;
                mainForm.dockHideSpeed = (int)nudDockHideSpeed.Value;
                GraphicForm.UseVisualStyle = cbxEnableVisualStyle.Checked;
                GraphicForm.UseVisualStyleBackColor = cbxUseVisualStyleBackColor.Checked;
                GraphicForm.IsDarkScheme = cbxIsDarkScheme.Checked;

                // Called after the color scheme, dock speed, visual style and the earlier
                // WindowDockingDisabled value are all stored, so the main form updates against the
                // new values.
                aniGraphicWindow.modelDesigner.mainForm.UpdateOnWindowDockingDisabledChanged();


                AnimationDesignGraphicWindow.primitiveObjectColor = lblPrimitiveObjectColor.BackColor;

                AnimationDesignGraphicWindow.modelVertexColor = lblModelVertexColor.BackColor;
                AnimationDesignGraphicWindow.modelSelectionColor = lblModelingSelectionColor.BackColor;
                AnimationDesignGraphicWindow.modelSoftColor = lblModelingSoftColor.BackColor;
                AnimationDesignGraphicWindow.modelSoftColor2 = lblModelingSoftColor2.BackColor;
                AbstractGraphicWindow.modelHighlightColor = lblModelHighlightColor.BackColor;
                AbstractGraphicWindow.modelHighlightColor2 = lblModelHighlightColor2.BackColor;
                AnimationDesignGraphicWindow.modelBackFaceColor = lblModelBackFaceColor.BackColor;
                AbstractGraphicWindow.modelSilhouetteColor = lblModelSilhouetteColor.BackColor;

                // ToArgb packs each swatch color into a 32-bit ARGB int, which is how these grid
                // colors are stored. Settings kept as Color skip this step.
                AbstractGraphicWindow.GridColor1 = lblGridColor1.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor2 = lblGridColor2.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor3 = lblGridColor3.BackColor.ToArgb();
                // The paired opacity control's value is cast to int and clamped to 0..255, so 300
                // becomes 255 and -4 becomes 0.
                AbstractGraphicWindow.ViewGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityViewGrid.GetValue()));
                AbstractGraphicWindow.FloorColor1 = lblFloorColor1.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor2 = lblFloorColor2.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor3 = lblFloorColor3.BackColor.ToArgb();
                // Clamped to 0..255 like the view grid alpha.
                Floor.FloorGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityFloorGrid.GetValue()));

                AbstractGraphicWindow.WorkplaneColor1 = lblWorkplaneColor1.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor2 = lblWorkplaneColor2.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor3 = lblWorkplaneColor3.BackColor.ToArgb();
                // Clamped to 0..255 like the floor grid alpha.
                Floor.WorkplaneGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityWorkplaneGrid.GetValue()));


                // The item gap is rounded with +0.5, so 3.5 becomes 4.
                RadialMenuUnit.RadialMenuItem.ItemGap = (int)(nudValueChangeEventorRadialMenuItemGap.Value + 0.5f);
                // Font family, style and size come from form members that hold the chosen radial
                // menu font, not directly from a control.
                RadialMenuUnit.RadialMenuItem.FontFamilyName = RadialMenuFontFamilyNameInCtrl;
                RadialMenuUnit.RadialMenuItem.FontStyle = RadialMenuFontStyleInCtrl;
                RadialMenuUnit.RadialMenuItem.FontSize = RadialMenuFontSizeInCtrl;
                RadialMenuUnit.RadialMenuItem.fixedBackColor = lblRadialMenuBackColor1.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor = lblRadialMenuBackColor2.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedForeColor = lblRadialMenuForeColor1.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor = lblRadialMenuForeColor2.BackColor;
                // The raw paired-control value goes to SetOpacity, without the 0..255 clamp
                // applied to the grid alphas above.
                RadialMenuUnit.RadialMenuItem.SetOpacity(nudCtrlPairOpacityRadialMenu.GetValue());

                // SmartTips colors are stored as Color values, not as packed ARGB ints.
                SmartTipsSystem.SmartTipsBackColor1 = lblSmartTipsBackColor1.BackColor;
                SmartTipsSystem.SmartTipsBackColor2 = lblSmartTipsBackColor2.BackColor;
                SmartTipsSystem.SmartTipsTextColor = lblSmartTipsTextColor.BackColor;

                SmartTipsSystem.SmartTipsBackColorHighlight = lblSmartTipsBackColorHighlight.BackColor;
                SmartTipsSystem.SmartTipsTextColorHighlight = lblSmartTipsTextColorHighlight.BackColor;

                AbstractGraphicWindow.clrTransformationValueDisplay = lblTransformationValueDisplayColor.BackColor.ToArgb();

                // Key-state and last-command colors are stored on the aniGraphicWindow instance
                // rather than as statics.
                aniGraphicWindow.clrKeyStates = lblclrKeyStates.BackColor.ToArgb();
                aniGraphicWindow.clrLastExecutedCommand = lblclrLastExecutedCommand.BackColor.ToArgb();

                AbstractGraphicWindow.HUDColor = lblHUDColor.BackColor;


                AnimationDesignGraphicWindow.TreeNodeCheckColor = lblTreeNodeCheckColor.BackColor;
                AnimationDesignGraphicWindow.MarqueeSelectionColor = lblClrMarqueeSelectionColor.BackColor;
                // The brush cursors are rebuilt only when the brush color changed. While
                // CreateBrushCursors runs, the form shows the wait cursor; the saved cursor is put
                // back afterwards.
                if (AnimationDesignGraphicWindow.BrushCursorColor != lblClrBrushCursorColor.BackColor)
                {
                    // Keeps the form's current cursor so it can be restored once the brush cursors
                    // are rebuilt.
                    Cursor temp = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    AnimationDesignGraphicWindow.BrushCursorColor = lblClrBrushCursorColor.BackColor;
                    ((AnimationDesignGraphicWindow)graphicWindow).CreateBrushCursors();
                    this.Cursor = temp;
                }


                // The hierarchy line color is packed to ARGB, while its alpha is stored separately
                // as an int from its own control.
                ModelDesigner.HierarchyLineColor = lblClrHierarchyLineColor.BackColor.ToArgb();
                ModelDesigner.HierarchArrowSizeSet = (int)nudHierarchArrowSize.Value;
                ModelDesigner.HierarchyLineColorAlpha = (int)nudHierarchyLineColorAlpha.Value;

                ModelDesigner.GridAxisColorX = lblClrGridAxisColorX.BackColor.ToArgb();
                ModelDesigner.GridAxisColorY = lblClrGridAxisColorY.BackColor.ToArgb();
                ModelDesigner.GridAxisColorZ = lblClrGridAxisColorZ.BackColor.ToArgb();
                ModelDesigner.GridAxisAlpha = (int)nudGridAxisAlpha.Value;

                ModelDesigner.GridAxisWidthSet = (int)nudGridAxisWidth.Value;

                ModelDesigner.EdgeNormalColor1 = lblClrEdgeNormalColor1.BackColor.ToArgb();

                ModelDesigner.EdgeColorInObjectMode = lblObjectModeEdgeColor.BackColor.ToArgb();

                ModelDesigner.EdgeNormalColor2 = lblClrEdgeNormalColor2.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColorInactive = lblClrEdgeNormalColorInactive.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColor1Instance = lblClrEdgeNormalColor1Instance.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColor2Instance = lblClrEdgeNormalColor2Instance.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColorInactiveInstance = lblClrEdgeNormalColorInactiveInstance.BackColor.ToArgb();
                ModelDesigner.EdgeColorFreeze = lblClrEdgeColorFreeze.BackColor.ToArgb();

                // These edge colors are stored as Color, unlike the ARGB ints used for the normal
                // and instance edge colors above.
                ModelDesigner.OpenEdgeColor = lblClrOpenEdgeColor.BackColor;
                ModelDesigner.HardenSoftenFlaggedEdgeColor = lblClrHardEdgeColor2.BackColor;
                ModelDesigner.HardEdgeColor = lblClrHardEdgeColor.BackColor;
                ModelDesigner.HardEdgeColorInactive = lblClrHardEdgeColorInactive.BackColor;
                ModelDesigner.CreationEdgeColor = lblClrCreationEdgeColor.BackColor;
                ModelDesigner.EdgeUVSeamColor = lblClrEdgeUVSeamColor.BackColor.ToArgb();

                ModelDesigner.CreaseEdgeThickColor = lblClrCreaseEdgeThickColor.BackColor;
                ModelDesigner.CreaseEdgeThinColor = lblClrCreaseEdgeThinColor.BackColor;
                ModelDesigner.GuidLineColor = lblClrGuidLine.BackColor.ToArgb();
                Curve.CurveLineColor = lblClrCurveLineColor.BackColor.ToArgb();
                Curve.CurveLineColorSelected = lblClrCurveLineColorSelected.BackColor.ToArgb();
                Curve.CurveLineColorSelected2 = lblClrCurveLineColorSelected2.BackColor.ToArgb();
                Curve.CurveLineHighLightColor = lblClrCurveLineHighLightColor.BackColor.ToArgb();
                Curve.CurveGuideLineColor = lblClrCurveGuideLine.BackColor.ToArgb();
                Curve.CurveGuideLineHighlightColor = lblClrCurveGuideLineHighlight.BackColor.ToArgb();
                Curve.CurvePointColorActive = lblClrCurvePointColorActive.BackColor.ToArgb();
                Curve.CurvePointColorInactive = lblClrCurvePointColorInactive.BackColor.ToArgb();
                Curve.CurvePointColorSelected = lblClrCurvePointColorSelected.BackColor.ToArgb();
                Curve.CurveTangentColorY = lblClrCurveTangentColorY.BackColor.ToArgb();
                Curve.CurveTangentColorXZ = lblClrCurveTangentColorXZ.BackColor.ToArgb();

                // The MyCheckButton colors are assigned through the type, so they apply to every
                // MyCheckButton.
                MyCheckButton.MyCbx_Clr_Normal = lblBtnColor_Normal.BackColor;
                MyCheckButton.MyCbx_Clr_Hover = lblBtnColor_Hover.BackColor;
                MyCheckButton.MyCbx_Clr_LmbDown = lblBtnColor_Pressed.BackColor;
                MyCheckButton.MyCbx_Clr_Checked = lblBtnColor_Checked.BackColor;
                MyCheckButton.MyCbx_Clr_Fore = lblBtnColor_Fore.BackColor;

                ModelDesigner.KeyStrokeColorCircle = lblClrKeyStrokeCircle.BackColor;
                ModelDesigner.KeyStrokeColorBtns = lblClrKeyStrokeBtns.BackColor;
                ModelDesigner.KeyStrokeColorKeys = lblClrKeyStrokeKeys.BackColor;
                // Key-stroke scale and opacity keep their fractions as floats.
                ModelDesigner.KeyStrokeIconScale = (float)nudKeyStrokeScale.Value;
                ModelDesigner.KeyStrokeColorAlpha = (float)nudKeyStrokeOpacity.Value;

                ModelDesigner.KeyStrokeColorCircle_UI = lblClrKeyStrokeCircle_UI.BackColor;
                ModelDesigner.KeyStrokeColorBtns1_UI = lblClrKeyStrokeBtns1_UI.BackColor;
                ModelDesigner.KeyStrokeColorBtns2_UI = lblClrKeyStrokeBtns2_UI.BackColor;
                ModelDesigner.KeyStrokeColorKeys1_UI = lblClrKeyStrokeKeys1_UI.BackColor;
                ModelDesigner.KeyStrokeColorKeys2_UI = lblClrKeyStrokeKeys2_UI.BackColor;
                ModelDesigner.KeyStrokeIconScale_UI = (float)nudKeyStrokeScale_UI.Value;
                // After the UI key-stroke values are stored, the window's
                // UIKeyStrokeSettingsChanged flag is set true on every apply, whether or not any
                // key-stroke value differs.
                ModelDesigner.KeyStrokeColorAlpha_UI = (float)nudKeyStrokeOpacity_UI.Value;
                ((AnimationDesignGraphicWindow)graphicWindow).UIKeyStrokeSettingsChanged = true;

                BaseGismo.XColor = lblXColor.BackColor;
                BaseGismo.YColor = lblYColor.BackColor;
                BaseGismo.ZColor = lblZColor.BackColor;
                BaseGismo.PivotColor = lblPivotColor.BackColor;
                BaseGismo.HighlightColor = lblHighlightColor.BackColor;
                BaseGismo.RotationOuterCircleColor = lblRotationOuterCircleColor.BackColor;
                BaseGismo.RotationSphereColor = lblRotationSphereColor.BackColor;
                BaseGismo.RotationAreaColor = lblRotationAreaColor.BackColor;
                // Gizmo alphas are rounded to nearest with +0.5 before the int cast, so 127.5
                // becomes 128.
                BaseGismo.HighlightColorAlpha = (int)(nudValueChangeEventorHighlightColorAlpha.Value + 0.5f);
                BaseGismo.RotationSphereColorAlpha = (int)(nudValueChangeEventorRotationSphereColorAlpha.Value + 0.5f);
                BaseGismo.RotationAreaColorAlpha = (int)(nudValueChangeEventorRotationAreaColorAlpha.Value + 0.5f);

                // These value-changed handlers are invoked directly on every apply, in this order,
                // after all the fields above are stored.
                OnRadialMenuFontScaleValueChanged();
                OnSmartTipsFontScaleValueChanged();
                OnGeneralScaleValueChanged();
                OnRadialMenuScaleValueChanged();
                OnSmartTipsScaleValueChanged();
                OnTooltipElapseTimeValueChanged();
                OnClipPlaneParamValueChanged();

                // Each filter flag is the negation of its checkbox: a checked box stores false and
                // a cleared box stores true. The enum value is cast to int to index the flag
                // array, so each array has to be long enough for the largest index used.
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.World] = !cbxManipulatorOriWorld.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.Object] = !cbxManipulatorOriObject.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.Selection] = !cbxManipulatorOriSelection.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.Parent] = !cbxManipulatorOriParent.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.Screen] = !cbxManipulatorOriScreen.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[(int)ManipulatorOrientationStyle.Manual] = !cbxManipulatorOriManual.Checked;

                // Same negated mapping for the manipulator position styles.
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.World] = !cbxManipulatorPosWorld.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.Object] = !cbxManipulatorPosObject.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.Selection] = !cbxManipulatorPosSelection.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.Parent] = !cbxManipulatorPosParent.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.Screen] = !cbxManipulatorPosScreen.Checked;
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[(int)ManipulatorPositionStyle.Manual] = !cbxManipulatorPosManual.Checked;

                // Same negated mapping for the individual object shading types.
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[(int)ShadingType.Solid] = !cbxIndividualMeshShadingSolid.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[(int)ShadingType.SolidGray] = !cbxIndividualMeshShadingSolidGray.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[(int)ShadingType.Wireframe] = !cbxIndividualMeshShadingTransparent.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[(int)ShadingType.WireMesh] = !cbxIndividualMeshShadingWireMesh.Checked;


                // Same negated mapping for the object-mode shading types.
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[(int)ObjectModeShadingType.WireShaded] = !cbxShadingWireShaded.Checked;
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[(int)ObjectModeShadingType.Shaded] = !cbxShadingShaded.Checked;
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[(int)ObjectModeShadingType.Wire] = !cbxShadingWire.Checked;

                // Same negated mapping for the object modes, from Object through BonePoly.
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.Object] = !cbxObjectMode.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.Mesh] = !cbxMeshMode.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.Polygon] = !cbxPolygonMode.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.Edge] = !cbxEdgeMode.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.Vertex] = !cbxVertexMode.Checked;
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[(int)ObjectModeType.BonePoly] = !cbxBoneMode.Checked;

                // The view-corner settings share one try block, so an exception stops the
                // remaining assignments in it, and execution continues after the catch.
                // Math.Max(0, SelectedIndex) turns -1, meaning no selection, into position 0.
                try
                {
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget1Position = Math.Max(0, cmbxViewCornerGadget1Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget2Position = Math.Max(0, cmbxViewCornerGadget2Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget3Position = Math.Max(0, cmbxViewCornerGadget3Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget4Position = Math.Max(0, cmbxViewCornerGadget4Position.SelectedIndex);

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.objectLocked;
                    // Each mouse button's navigate type starts as objectLocked and is overwritten
                    // only for index 1 (scrollToZoom) or index 2 (mousePivot). An index of 0, -1
                    // or anything above 2 leaves objectLocked.
                    if (cmbxLMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.scrollToZoom;
                    }
                    if (cmbxLMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.mousePivot;
                    }

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.objectLocked;
                    // Same index mapping for the middle mouse button.
                    if (cmbxMMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.scrollToZoom;
                    }
                    if (cmbxMMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.mousePivot;
                    }

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.objectLocked;
                    // Same index mapping for the right mouse button.
                    if (cmbxRMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.scrollToZoom;
                    }
                    if (cmbxRMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.mousePivot;
                    }

                }
                catch (Exception exp)
                {
                    // Outside debug mode the exception is swallowed without any message.
                    if (AbstractGraphicWindow.DebugingStatic)
                    { MessageBox.Show(exp.ToString()); }
                }



                #region install path and user folder setting check buoxes
                // Outer guard around the folder settings; anything escaping the inner handler is
                // shown only in debug mode.
                try
                {
                    // Nothing is written when the window has no registry path, and the two folder
                    // flags then keep their previous values.
                    if (graphicWindow.registryPath != null)
                    {
                        RegistryKey key = null;

                        try
                        {
                            // CreateSubKey under HKEY_CURRENT_USER opens the key for writing, or
                            // creates it if it does not exist yet.
                            key = Registry.CurrentUser.CreateSubKey(graphicWindow.registryPath);
                            // bool.ToString writes the text True or False as a string value. Each
                            // static flag is set only after its own value is written, so if this
                            // first SetValue throws, neither flag nor the second registry value is
                            // updated.
                            key.SetValue("PortableUserSettingFolderEnabled", mnuPortableUserSettingFolderEnabled.Checked.ToString());

                            AnimationDesignForm.PortableUserSettingFolderEnabled = mnuPortableUserSettingFolderEnabled.Checked;

                            key.SetValue("IsUserSettingFolderInAppStartupFolder", mnuIsUserSettingFolderInAppStartupFolder.Checked.ToString());

                            AnimationDesignForm.IsUserSettingFolderInAppStartupFolder = mnuIsUserSettingFolderInAppStartupFolder.Checked;
                        }
                        catch (Exception exp)
                        {
                            if (AbstractGraphicWindow.DebugingStatic)
                            { MessageBox.Show(exp.ToString()); }
                        }
                        finally
                        {
                            // Closes the key on both success and failure. If CreateSubKey threw,
                            // key is still null and no Close is attempted.
                            if (key != null)
                            { key.Close(); }
                        }

                    }
                }
                catch (Exception exp)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    { MessageBox.Show(exp.ToString()); }
                }
                #endregion

                // Raised last, after every setting above, including the folder flags, has been
                // stored, so the model designer's handler sees the complete new state.
                aniGraphicWindow.modelDesigner.OnPreferenceChanged();

            }
        }
    }
}
