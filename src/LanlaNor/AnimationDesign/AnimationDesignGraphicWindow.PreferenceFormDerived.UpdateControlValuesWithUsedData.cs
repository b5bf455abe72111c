/*
 * Copies the preference values held by the form into its editor controls so that the dialog shows
 * the stored settings. All the work is in one method, which only reads fields and properties and
 * writes control state: booleans go to Checked, numbers go either through
 * My3DUtil.SetNudControlValue or straight to a Value property, and colors become the BackColor of
 * swatch labels. Some list indices are clamped or range-checked before use, and the corner-gadget
 * and mouse-navigation combo boxes are filled inside a try block so that a failure there does not
 * stop the rest. Grid intervals are scaled by the owning window's volumeScale, and the cycle
 * filter flag arrays are shown inverted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using SlimDX;

using MathStatic = System.Math;
using FileStatic = System.IO.File;
using DirectoryStatic = System.IO.Directory;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {

        public partial class PreferenceFormDerived : PreferenceForm 
        {

            /// <summary>
            /// Runs straight through with no branches apart from the index checks, the try block
            /// and the Pan/Zoom mapping. WinForms raises CheckedChanged and ValueChanged only when
            /// a value really changes, so handlers wired to these controls can run while this
            /// method fills them in. The order of assignments therefore decides the order in which
            /// those handlers see the new values.
            /// </summary>
            private void UpdateControlValuesWithUsedData()
            {
                // The stored value is cast to float and handed to the helper together with the
                // target control, whatever numeric type the field has. A double loses digits
                // beyond float precision on the way.
                My3DUtil.SetNudControlValue((float)selectionRadius, nudSelectionRadius);
                My3DUtil.SetNudControlValue((float)snappingTolerance, nudSnappingTolerance);

                // Same float-cast path as the selection and snapping values, here for the
                // manipulator tolerance.
                My3DUtil.SetNudControlValue((float)ManipulatorTolerance, nudManipulatorTolerance);




                // Plain booleans are mirrored one-for-one into check boxes with no inversion,
                // unlike the filter flag arrays near the end of the method.
                cbxMultiThreadingDisabled.Checked = MultiThreadingDisabled;

                cbxOrthographicRotationLocked.Checked = DirectionalOrthgraphicViewRotationLocked;
                cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Checked = IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                cbxUseStylusPressure.Checked = UseStylusPressure;
                cbxSubdivisionSmoothing.Checked = sudivisionSmoothingSameAsBaseMesh;
                cbxEvenEdgeSpacingOnCreaseSubdivision.Checked = evenEdgeSpacingOnCreaseSubdivision;
                cbxCameraRenderingEnabled.Checked = CameraRenderingEnabled;
                cbxIndividualViewTypeViewSettingsEnabled.Checked = IndividualViewTypeViewSettingsEnabled;
                cbxIsTrackBallStyleRotation.Checked = IsTrackBallStyleRotation;
                // These radio buttons each take their own stored flag, and the assignments run in
                // order. Where two of them exclude each other, the later assignment decides which
                // one stays checked. The up/down invert button is set further down, so it comes
                // after these three.
                rdbCursorLeftRightTransforming.Checked = cursorLeftRightTransforming;
                rdbCursorLeftRightTransformingInvert.Checked = cursorLeftRightTransformingInvert;
                rdbCursorUpDownTransforming.Checked = cursorUpDownTransforming;

                cbxLassoIsDefaultSelectionStyle.Checked = IsLassoDefaultSelectionStyle;

                cbxLoadViewportLayoutFromFile.Checked = LoadViewportLayoutFromFile;
                cbxLoadLightSettingsFromFile.Checked = LoadLightSettingsFromFile;
                cbxUsingSavedManualTransform.Checked = UsingSavedManualTransform;
                cbxClearViewportLayoutOnNewScene.Checked = ClearViewportLayoutOnNewScene;
                cbxClearClipboardOnShutDown.Checked = ClearClipboardOnShutDown;
                cbxKeepSceneHierarchyInSceneExplorer.Checked = KeepSceneHierarchyInSceneExplorer;
                cbxKeepSteppingsInfoInManipulationWindwo.Checked = KeepSteppingsInfoInManipulationWindwo;

                cbxKeepObjectListInSceneExplorer.Checked = KeepObjectListInSceneExplorer;
                cbxKeepRetopoInSceneExplorer.Checked = KeepRetopoInSceneExplorer;
                cbxProportionalSubobjectSlide.Checked = ProportionalSubobjectSlide;
                // Set well after the other cursor radio buttons, so its stored flag is applied
                // last among them.
                rdbCursorUpDownTransformingInvert.Checked = cursorUpDownTransformingInvert;
                // The zoom direction radio buttons are driven by two independent booleans rather
                // than by one selection value.
                rdbLeftZoomOut.Checked = LeftZoomOut;
                rdbUpZoomOut.Checked = UpZoomOut;

                // This numeric text control takes the value directly through its Value property,
                // without the float cast and helper used for the angles below.
                ntxtDrawMeshAutoWeldThreshold.Value = DrawMeshAutoWeldThreshold;
                // The angle thresholds take the same float-cast helper path as the sizes and
                // widths that follow.
                My3DUtil.SetNudControlValue((float)hardEdgeThresholdAngle, nudHardEdgeThresholdAngle);
                My3DUtil.SetNudControlValue((float)PolygonExtrusionAutoWeldThreshAngle, nudPolygonExtrusionAutoWeldThresholdAngle);
                
                // Display sizes and edge widths for meshes, each cast to float before being passed
                // to the helper.
                My3DUtil.SetNudControlValue((float)vertexSize, nudVertexSize);
                My3DUtil.SetNudControlValue((float)edgeWidthSelectedMesh, nudEdgeWidthSelectedMesh);
                My3DUtil.SetNudControlValue((float)edgeWidthUnselectedMesh, nudEdgeWidthUnselectedMesh);
                My3DUtil.SetNudControlValue((float)edgeWidthOneMinEdgeNumber, nudEdgeWidthOneMinEdgeNumber);
               
                
                My3DUtil.SetNudControlValue((float)highlightEdgeWidth, nudHighlightEdgeWidth);
                My3DUtil.SetNudControlValue((float)highlightHardOpenEdgeWidth, nudHighlightHardOpenEdgeWidth);
                // Snapshot size, cube map resolution and mask size use the same helper, so any
                // whole-number fields are converted to float here.
                My3DUtil.SetNudControlValue((float)FileSnapShotSize, nudFileSnapShotSize);
                My3DUtil.SetNudControlValue((float)CubeMapResolution, nudCubeMapResolution);
                My3DUtil.SetNudControlValue((float)DrawMeshMaskSize, nudDrawMeshMaskSize);

                My3DUtil.SetNudControlValue((float)CurveSelectionWidth, nudCurveSelectionWidth);
                My3DUtil.SetNudControlValue((float)CurveUnselectionWidth, nudCurveUnselectionWidth);

                // Passed without a cast, unlike its neighbours, so BGImgTransparency already has a
                // type the helper accepts.
                My3DUtil.SetNudControlValue(BGImgTransparency, nudBGImgTransparency);

                // Spline vertex and tangent sizes follow the same cast-then-helper pattern.
                My3DUtil.SetNudControlValue((float)SplineVertexSize, nudSplineVertexSize);
                My3DUtil.SetNudControlValue((float)SplineTangentSize, nudSplineTangentSize);

                // A run of viewport and interface booleans, each copied straight into its check
                // box.
                cbxViewSpinCircleVisible.Checked = viewSpinCircleVisible;
                cbxZoomAtCursor.Checked = zoomAtCursor;
                cbxToolTipEnabled.Checked = ToolTipEnabled;
                cbxMoveGizmoToScreenCenterIsOffSight.Checked = MoveGizmoToScreenCenterIsOffSight;
                cbxLoadDefaultSettingsOnStart.Checked = LoadDefaultSettingsOnStart;
                cbxViewportVewTypeLablesVisible.Checked = ViewportVewTypeLablesVisible;
                cbxActiveToolNameViewportDisplayEnabled.Checked = ActiveToolNameViewportDisplayEnabled;
                cbxActiveToolNameViewportDisplayNearPivot.Checked = ActiveToolNameViewportDisplayNearPivot;

                cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Checked = DropStreamLineToolByKeyWillActivateLastStreamLineTool;

                cbxShowHUDInbiggestViewport.Checked = ShowHUDInbiggestViewport;
                cbxOrthographicViewportGradientBackColorEnabled.Checked = OrthographicViewportGradientBackColorEnabled;
                cbxWindowDockingDisabled.Checked = WindowDockingDisabled;

                cbxMaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.Checked = MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime;
                cbxTemporarySnappingHotKeyStickyEnabled.Checked = TemporarySnappingHotKeyStickyEnabled;

                // Mouse button pan options, copied as stored.
                cbxLMBRMBPanView.Checked = LMBRMBPanView;
                cbxKeyNMBPanView.Checked = KeyNMBPanView;

                cbxUseKeylessContextualSelectionOperator.Checked = UseKeylessContextualSelectionOperator;
                
                
                // Plain boolean copies into check boxes, as above.
                cbxActivateViewportOnMouseEnter.Checked = ActivateViewportOnMouseEnter;
                cbxUserToolWindowCustomizeEnabled.Checked = UserToolWindowCustomizeEnabled;
                // The check box keeps its stored Checked value, but whether the user can change it
                // is tied to the static AbstractGraphicWindow.IsRocket3FMinor flag. When that flag
                // is false the box shows the setting locked.
                cbxUserToolWindowCustomizeEnabled.Enabled = AbstractGraphicWindow.IsRocket3FMinor;

                // Mouse-up reversal and its hotkey variant are two separate booleans.
                cbxOnNoActionMouseUpReversed.Checked = OnNoActionMouseUpReversed;
                cbxOnNoActionMouseUpReversedHotKey.Checked = OnNoActionMouseUpReversedHotKey;

                cbxHideImagePlaneUIInPlaneTool.Checked = HideImagePlaneUIInPlaneTool;

                // Further interface booleans, copied one-for-one.
                cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Checked = AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;
                cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Checked = LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;


                cbxReplaceMainMenuWithMenuStrip.Checked = ReplaceMainMenuWithMenuStrip;

                cbxSaveFileSnapShotFileEnabled.Checked = SaveFileSnapShotFileEnabled;

                cbxSaveBGImageWithFile.Checked = SaveBGImageWithFile;
                cbxSnapToFrozenObjectEnabled.Checked = SnapToFrozenObjectEnabled;

                // The view grid interval is written unscaled, while the floor and workplane
                // intervals below are multiplied by volumeScale.
                ntxtIntervalViewGrid.Value = orthgraphicGridInterval;
                // The segment count goes through the float-cast helper, not through a Value
                // property.
                My3DUtil.SetNudControlValue((float)orthgraphicGridNumIntervals, nudViewGridSegs);
                cbxOrthgraphicGridIntervalAutoShrinkDisabled.Checked = OrthgraphicGridIntervalAutoShrinkDisabled;
                My3DUtil.SetNudControlValue((float)OrthgraphicGridMinScrnInterval, nudOrthgraphicGridMinScrnInterval);
                // Shown in scaled units. For example, FloorGridInterval 10 with volumeScale 0.5
                // displays 5. graphicWindow must be set by now, or this line throws
                // NullReferenceException.
                this.ntxtIntervalFloorGrid.Value = FloorGridInterval * this.graphicWindow.volumeScale;
                // The stride counts go directly into Value, so they are not converted by the
                // helper.
                this.nudValueChangeEventorNumMajorStride.Value = NumMajorStride;
                this.nudValueChangeEventorNumIntervalsPerMajorStride.Value = NumIntervalsPerMajorStride;
                // Scaled the same way as the floor grid. WorkplaneGridInterval 2 with volumeScale
                // 100 displays 200.
                this.ntxtIntervalWorkplaneGrid.Value = WorkplaneGridInterval * this.graphicWindow.volumeScale;
                this.nudValueChangeEventorNumMajorStrideWorkplane.Value = NumMajorStrideWorkplane;
                this.nudValueChangeEventorNumIntervalsPerMajorStrideWorkplane.Value = NumIntervalsPerMajorStrideWorkplane;



                // The gizmo scale goes through the helper without a cast, while the manipulator
                // sizes below are written straight to Value.
                My3DUtil.SetNudControlValue(RotationGizmoScale, nudRotationGizmoScale);
                nudValueChangeEventorManipulatorSize.Value = ManipulatorSize;
                nudValueChangeEventorManipulatorSizeDefault.Value = ManipulatorSizeDefault;
                nudValueChangeEventorPivotManipulatorSize.Value = PivotManipulatorSize;
                
                
                // Crease weight and wheel speed are passed uncast, so they already match the
                // helper's parameter type.
                My3DUtil.SetNudControlValue(AutoSubDCreaseWeight, nudAutoSubdCreaseWeight);
                My3DUtil.SetNudControlValue(MouseWheelSpeed, nudMouseWheelSpeed);

                
                // Subdivision, auto-save and selection-similarity values follow, mostly cast to
                // float before reaching the helper.
                My3DUtil.SetNudControlValue((float)extrudeThreshold, nudExtrudeThreshold);
                My3DUtil.SetNudControlValue((float)startupSubdivisionLevel, nudStartupSubdivisionLevel);
                
                My3DUtil.SetNudControlValue((float)MaxSubdPolyNumber, nudMaxSubdPolyNumber);
                My3DUtil.SetNudControlValue((float)SubdivisionIncreaseCapLevel, nudSubdIncCapLevel);
                
                My3DUtil.SetNudControlValue((float)AutoSaveTimeInterval, nudAutoSaveTimeInterval);
                
                My3DUtil.SetNudControlValue((float)MaxNumAutoSaveFiles, nudMaxNumAutoSaveFiles);
                // The threshold is passed uncast, unlike the float-cast counts just above it.
                My3DUtil.SetNudControlValue(SelectSimilarThreshold, nudSelectSimilar);

                My3DUtil.SetNudControlValue(SelectSimilarThresholdNormal, nudSelectSimilarFacing);
                // Speed settings for fine transform, tweak and fine navigation, passed as stored.
                My3DUtil.SetNudControlValue(fineTransformNavigateSpeed, nudFineSpeed);
                My3DUtil.SetNudControlValue(tweakSpeed, nudTweakSpeed);
                My3DUtil.SetNudControlValue(fineNavigateSpeed, nudFineNavigationSpeed);

                // Timing values for the streamline events, passed uncast.
                My3DUtil.SetNudControlValue(StreamLineDelayEventTiming, nudStreamLineDelayEventTiming);
                My3DUtil.SetNudControlValue(StreamLineClickEventTiming, nudStreamLineClickEventTiming);
                My3DUtil.SetNudControlValue(StreamLineMBEventTiming, nudStreamLineMBEventTiming);

                // Selection-button swaps and the auto-save switch, copied as plain booleans.
                cbxAutoSaveEnabled.Checked = AutoSaveEnabled;
                cbxSwitchMarqueeSelectThroughFromMMBToLMB.Checked = SwitchMarqueeSelectThroughFromMMBToLMB;
                cbxSwitchPaintSelectFromMMBToLMB.Checked = SwitchPaintSelectFromMMBToLMB;
                cbxSwitchSimilarFacingSelectFromMMBToLMB.Checked = SwitchSimilarFacingSelectFromMMBToLMB;
                cbxSwitchObjectCycleSelectionFromMMBToLMB.Checked = SwitchObjectCycleSelectionFromMMBToLMB;

                // MatCap and radial menu booleans.
                cbxMatCapAssignmentUndoRedoEnabled.Checked = MatCapAssignmentUndoRedoEnabled;
                cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Checked = MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
                cbxRevertToDefaultRadialMenuInEmptySpace.Checked = RevertToDefaultRadialMenuInEmptySpace;
                
                
                // Subobject hotkey and edge behaviour options, copied one-for-one.
                cbxMeshHierarchyModeUIHidden.Checked = MeshHierarchyModeUIHidden;
                
                cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Checked = AllowSuobjectTypeHotkeyToggleBetweenPreviousType;

                 cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Checked = AllowSuobjectTypeHotkeyToggleBetweenObjectType;

                cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Checked = AllowEdgeLoopRingCollapseOnHighlightedEdge;

                // Cancel and snapping options, copied as plain booleans.
                cbxRMBActionCancelEnabled.Checked = RMBActionCancelEnabled;
                
                
                cbxDisableSnappingBySpace.Checked = DisableSnappingBySpace;
                
                
                // Hierarchy, auto-save-load and warning options.
                cbxSynchronizeObjectHierarchyNodeSelection.Checked = SynchronizeObjectHierarchyNodeSelection;
                cbxAutoSaveLoad.Checked = AutoSaveLoad;
                cbxLoadSceneWarningMsgDisabled.Checked = LoadSceneWarningMsgDisabled;

                // Import and export options.
                cbxOptimizePolygonsWithOverlapFacesOnExporting.Checked = OptimizePolygonsWithOverlapFacesOnExporting;

                cbxShowFormatOptionsOnImportExport.Checked = ShowFormatOptionsOnImportExport;


                // Selection and snapping options for hidden and retopology objects.
                cbxAutoSelectUnhiddenObjects.Checked = AutoSelectUnhiddenObjects;

                cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Checked = OcclusionSelectionSnappingIncludeRetopoReferenceObjects;


                // Edge and hole selection behaviour.
                cbxSurfaceAlignIsDefaultCircularize.Checked = SurfaceAlignIsDefaultCircularize;
                cbxDoubleLMBClickEdgeForHoleSelection.Checked = DoubleLMBClickEdgeForHoleSelection;
                
                // Both multi-selection mode-change options are stored separately and copied
                // separately.
                cbxMultiSelectionDisabledOnModeChanged.Checked = MultiSelectionDisabledOnModeChanged;
                cbxMultiSelectionTurnedOffOnModeChanged.Checked = MultiSelectionTurnedOffOnModeChanged;


                // This paired control is filled through its own SetValue method rather than
                // through Value or the helper.
                nudCtrlPairRetopoZOffset.SetValue(RetopoZOffset);

                
                // Clamps the stored index to the list. With 5 items and MultisampleType 9, Min(4,
                // 9) gives 4 and Max(0, 4) gives 4; with -3, Min(4, -3) gives -3 and Max(0, -3)
                // gives 0. This relies on the list holding at least one item, because an empty
                // list still yields index 0.
                cmbxMultisampleType.SelectedIndex = MathStatic.Max(0, MathStatic.Min(cmbxMultisampleType.Items.Count - 1, MultisampleType));
                // Clamps into the range from 0 to the control's Maximum using decimal arithmetic.
                // With Maximum 8 and MultisampleQuality 12, the control shows 8. The lower bound
                // is 0, not the control's Minimum.
                nudMultisampleQuality.Value = (decimal)MathStatic.Max(0,MathStatic.Min(nudMultisampleQuality.Maximum, (decimal)MultisampleQuality) );
                // The marquee behaviour radio buttons each take their own flag, in the order
                // written.
                rdbSqareMarqueeDefault.Checked = SquareMarqueeDefaultBehaviour;
                rdbSqareMarqueeLeftToRight.Checked = SquareMarqueeLeftToRightWindow;
                rdbSqareMarqueeRightToLeft.Checked = SquareMarqueeRightToLeftWindow;

                // The five unit radio buttons are set one after another from separate booleans, so
                // if more than one flag is true, the assignment order matters.
                rdbUnitGeneric.Checked = useGenericUnit;
                rdbUnitMeter.Checked = useMeterUnit;
                rdbUnitInch.Checked = useInchUnit;
                rdbUnitCM.Checked = useCMUnit;
                rdbUnitMM.Checked = useMMUnit;

                // The unit scales are shown as text built by GetTrimedFloatString, not in numeric
                // controls, so these text boxes hold strings rather than numbers.
                txtUnitMeter.Text = GetTrimedFloatString(meterUnitScale, 10);
                txtUnitInch.Text = GetTrimedFloatString(inchUnitScale, 10);
                txtUnitCM.Text = GetTrimedFloatString(cmUnitScale, 10);
                txtUnitMM.Text = GetTrimedFloatString(mmUnitScale, 10);

                // The decimal-places setting goes directly into the control's Value.
                this.nudValueChangeEventorDefaultPresentDecimalPlaces.Value = DefaultPresentDecimalPlaces;

                // Each color setting is shown by painting a label's background, so the label works
                // as a swatch. The same pattern is used for all the color settings below.
                this.lblViewportColor1.BackColor = sceneWindowBackColor1;
                this.lblViewportColor2.BackColor = sceneWindowBackColor2;
                this.lblViewportColor1Preview.BackColor = sceneWindowBackColor1Preview;
                this.lblViewportColor2Preview.BackColor = sceneWindowBackColor2Preview;
                this.lblViewportColor1Inactive.BackColor = sceneWindowBackColor1Inactive;
                this.lblViewportColor2Inactive.BackColor = sceneWindowBackColor2Inactive;
                this.lblFogColor.BackColor = FogColor;
                this.lblViewportBorderHighlightColor.BackColor = ViewportBorderHighlightColor;

                this.lblFormBackColor.BackColor = formBackColor;
                this.lblFormForeColor.BackColor = formForeColor;



                // Accepts only an index inside the list. With 3 items, DxpScheme 3 or -1 falls
                // back to 0, whereas the clamping used for the multisample type would turn 3 into
                // 2.
                if (DxpScheme > -1 && DxpScheme < cmbxDxpScheme.Items.Count)
                {
                    cmbxDxpScheme.SelectedIndex = DxpScheme;
                }
                else
                {
                    cmbxDxpScheme.SelectedIndex = 0;
                }
                

                // The dock hide speed takes the float-cast helper path.
                My3DUtil.SetNudControlValue((float)(this.dockHideSpeed), this.nudDockHideSpeed);

                // Visual style switches and the dark-scheme flag, copied as booleans.
                cbxEnableVisualStyle.Checked = useVisualStyle;
                cbxUseVisualStyleBackColor.Checked = useVisualStyleBackColor;

                cbxIsDarkScheme.Checked = IsDarkScheme;

                // Modeling colors shown as label swatches.
                this.lblPrimitiveObjectColor.BackColor = primitiveObjectColor;
                this.lblModelVertexColor.BackColor = modelVertexColor;
                this.lblModelingSelectionColor.BackColor = modelSelectionColor;
                this.lblModelingSoftColor.BackColor = modelSoftColor;
                this.lblModelingSoftColor2.BackColor = modelSoftColor2;
                this.lblModelHighlightColor.BackColor = modelHighlightColor;
                this.lblModelHighlightColor2.BackColor = modelHighlightColor2;
                this.lblModelBackFaceColor.BackColor = modelBackFaceColor;
                this.lblModelSilhouetteColor.BackColor = modelSilhouetteColor;

                // Each grid has three color swatches plus an opacity written through its paired
                // control's SetValue, after a float cast.
                this.lblGridColor1.BackColor = GridColor1;
                this.lblGridColor2.BackColor = GridColor2;
                this.lblGridColor3.BackColor = GridColor3;
                this.nudCtrlPairOpacityViewGrid.SetValue((float)ViewGridAlpha);
                

                // The floor grid uses the same three-swatch-plus-opacity layout as the view grid.
                this.lblFloorColor1.BackColor = FloorColor1;
                this.lblFloorColor2.BackColor = FloorColor2;
                this.lblFloorColor3.BackColor = FloorColor3;
                this.nudCtrlPairOpacityFloorGrid.SetValue((float)FloorGridAlpha);
                
                // The workplane grid uses the same layout again.
                this.lblWorkplaneColor1.BackColor = WorkplaneColor1;
                this.lblWorkplaneColor2.BackColor = WorkplaneColor2;
                this.lblWorkplaneColor3.BackColor = WorkplaneColor3;
                this.nudCtrlPairOpacityWorkplaneGrid.SetValue((float)WorkplaneGridAlpha);
                
                // Radial menu colors; the opacity is passed to SetValue without a cast.
                this.lblRadialMenuBackColor1.BackColor = RadialMenuBackColor1;
                this.lblRadialMenuBackColor2.BackColor = RadialMenuBackColor2;
                this.lblRadialMenuForeColor1.BackColor = RadialMenuForeColor1;
                this.lblRadialMenuForeColor2.BackColor = RadialMenuForeColor2;
                this.nudCtrlPairOpacityRadialMenu.SetValue( RadialMenuItemOpacity);
                
                // Smart tips colors, normal and highlighted.
                this.lblSmartTipsBackColor1.BackColor = SmartTipsBackColor1;
                this.lblSmartTipsBackColor2.BackColor = SmartTipsBackColor2;
                this.lblSmartTipsTextColor.BackColor = SmartTipsTextColor;

                this.lblSmartTipsBackColorHighlight.BackColor = SmartTipsBackColorHighlight;
                this.lblSmartTipsTextColorHighlight.BackColor = SmartTipsTextColorHighlight;
                
                
                // Colors for transformation values, key states, the last command, the HUD and tree
                // checks.
                this.lblTransformationValueDisplayColor.BackColor = TransformationValueDisplayColor;
                this.lblclrKeyStates.BackColor = clrKeyStates;

                this.lblclrLastExecutedCommand.BackColor = clrLastExecutedCommand;

                this.lblHUDColor.BackColor = HUDColor;

                this.lblTreeNodeCheckColor.BackColor = TreeNodeCheckColor;

                // The hierarchy arrow size and alpha are cast to decimal and written straight to
                // Value without clamping, unlike the multisample quality.
                this.lblClrMarqueeSelectionColor.BackColor = MarqueeSelectionColor;
                this.lblClrBrushCursorColor.BackColor = BrushCursorColor;
                this.lblClrHierarchyLineColor.BackColor = HierarchyLineColor;
                this.nudHierarchArrowSize.Value = (decimal)HierarchArrowSize;
                this.nudHierarchyLineColorAlpha.Value = (decimal)HierarchyLineColorAlpha;

                // Grid axis colors per axis, followed by the alpha and width written directly as
                // decimals.
                this.lblClrGridAxisColorX.BackColor = GridAxisColorX;
                this.lblClrGridAxisColorY.BackColor = GridAxisColorY;
                this.lblClrGridAxisColorZ.BackColor = GridAxisColorZ;
                this.nudGridAxisAlpha.Value = (decimal)GridAxisAlpha;
                this.nudGridAxisWidth.Value = (decimal)GridAxisWidth;

                // Edge colors for object mode, normal, instance, frozen and open edges.
                this.lblObjectModeEdgeColor.BackColor = EdgeColorInObjectMode;
                this.lblObjectModeEdgeColorInactive.BackColor = EdgeColorInObjectModeInactive;

                this.lblClrEdgeNormalColor1.BackColor = EdgeNormalColor1;
                this.lblClrEdgeNormalColor2.BackColor = EdgeNormalColor2;
                this.lblClrEdgeNormalColorInactive.BackColor = EdgeNormalColorInactive;
                this.lblClrEdgeNormalColor1Instance.BackColor = EdgeNormalColor1Instance;
                this.lblClrEdgeNormalColor2Instance.BackColor = EdgeNormalColor2Instance;
                this.lblClrEdgeNormalColorInactiveInstance.BackColor = EdgeNormalColorInactiveInstance;
                this.lblClrEdgeColorFreeze.BackColor = EdgeColorFreeze;
                this.lblClrOpenEdgeColor.BackColor = OpenEdgeColor;

                // Hard, creation, UV seam and crease edge colors.
                this.lblClrHardEdgeColor2.BackColor = HardEdgeColor2;
                this.lblClrHardEdgeColor.BackColor = HardEdgeColor;
                this.lblClrHardEdgeColorInactive.BackColor = HardEdgeColorInactive;

                this.lblClrCreationEdgeColor.BackColor = CreationEdgeColor;

                this.lblClrEdgeUVSeamColor.BackColor = EdgeUVSeamColor;

                this.lblClrCreaseEdgeThickColor.BackColor = CreaseEdgeThickColor;
                this.lblClrCreaseEdgeThinColor.BackColor = CreaseEdgeThinColor;

                // Guide line and curve colors.
                this.lblClrGuidLine.BackColor = GuidLineColor;

                this.lblClrCurveLineColor.BackColor = CurveLineColor;
                this.lblClrCurveLineColorSelected.BackColor = CurveLineColorSelected;
                this.lblClrCurveLineColorSelected2.BackColor = CurveLineColorSelected2;
                this.lblClrCurveLineHighLightColor.BackColor = CurveLineHighLightColor;

                this.lblClrCurveGuideLine.BackColor = CurveGuideLineColor;
                this.lblClrCurveGuideLineHighlight.BackColor = CurveGuideLineHighlightColor;



                // Curve point and tangent colors.
                this.lblClrCurvePointColorActive.BackColor = CurvePointColorActive;
                this.lblClrCurvePointColorInactive.BackColor = CurvePointColorInactive;
                this.lblClrCurvePointColorSelected.BackColor = CurvePointColorSelected;

                this.lblClrCurveTangentColorY.BackColor = CurveTangentColorY;
                this.lblClrCurveTangentColorXZ.BackColor = CurveTangentColorXZ;

                // Button state colors shown as swatches.
                this.lblBtnColor_Normal.BackColor = MyCbx_Clr_Normal;
                this.lblBtnColor_Hover.BackColor = MyCbx_Clr_Hover;
                this.lblBtnColor_Pressed.BackColor = MyCbx_Clr_LmbDown;
                this.lblBtnColor_Checked.BackColor = MyCbx_Clr_Checked;
                this.lblBtnColor_Fore.BackColor = MyCbx_Clr_Fore;


                this.lblBarBtnColor.BackColor = BarBtnCheckedColor;

                // Key stroke colors, with scale and opacity cast to decimal for the numeric
                // controls.
                this.lblClrKeyStrokeCircle.BackColor = KeyStrokeColorCircle;
                this.lblClrKeyStrokeBtns.BackColor = KeyStrokeColorBtns;
                this.lblClrKeyStrokeKeys.BackColor = KeyStrokeColorKeys;

                this.nudKeyStrokeScale.Value =(decimal)KeyStrokeIconScale;
                this.nudKeyStrokeOpacity.Value = (decimal)KeyStrokeColorAlpha;
                
                ///////操作界面状态 KeyStroke Tool/////
                this.lblClrKeyStrokeCircle_UI.BackColor = KeyStrokeColorCircle_UI;
                // The second set of key stroke values, suffixed _UI, mirrors the first and goes
                // into its own group of swatches and numeric controls.
                this.lblClrKeyStrokeBtns1_UI.BackColor = KeyStrokeColorBtns1_UI;
                this.lblClrKeyStrokeBtns2_UI.BackColor = KeyStrokeColorBtns2_UI;
                this.lblClrKeyStrokeKeys1_UI.BackColor = KeyStrokeColorKeys1_UI;
                this.lblClrKeyStrokeKeys2_UI.BackColor = KeyStrokeColorKeys2_UI;

                this.nudKeyStrokeScale_UI.Value = (decimal)KeyStrokeIconScale_UI;
                this.nudKeyStrokeOpacity_UI.Value = (decimal)KeyStrokeColorAlpha_UI;
                

                // Axis, pivot and manipulator colors.
                this.lblXColor.BackColor = XColor;
                this.lblYColor.BackColor = YColor;
                this.lblZColor.BackColor = ZColor;

                this.lblPivotColor.BackColor = PivotColor;
                this.lblHighlightColor.BackColor = HighlightColor;
                this.lblRotationOuterCircleColor.BackColor = RotationOuterCircleColor;

                this.lblRotationSphereColor.BackColor = RotationSphereColor;
                this.lblRotationAreaColor.BackColor = RotationAreaColor;

                // The alpha values go directly into Value without a cast.
                nudValueChangeEventorHighlightColorAlpha.Value = HighlightColorAlpha;

                nudValueChangeEventorRotationSphereColorAlpha.Value = RotationSphereColorAlpha;
                nudValueChangeEventorRotationAreaColorAlpha.Value = RotationAreaColorAlpha;



                // Radial menu font scale, then the font family, style and size, which are handed
                // to the form's *InCtrl properties instead of being written to a control member
                // here.
                nudValueChangeEventorRadialMenuFontScale.Value = RadialMenuFontScale;

                this.RadialMenuFontFamilyNameInCtrl = RadialMenuFontFamilyName;

                this.RadialMenuFontStyleInCtrl = RadialMenuFontStyle;

                this.RadialMenuFontSizeInCtrl = RadialMenuFontSize;
                nudValueChangeEventorRadialMenuItemGap.Value = RadialMenuItemGap;

                // Interface scale settings, each written directly to a Value property.
                nudValueChangeEventorSmartTipsFontScale.Value = SmartTipsSystemFontScale;

                nudValueChangeEventorViewportFontScale.Value = ViewPortFontScale;
                nudValueChangeEventorViewportBtnScale.Value = viewPortBtnScale;
                nudValueChangeEventorMenuScale.Value = menuItemScaleSet;
                nudValueChangeEventorTreeViewScale.Value = treeViewItemScaleSet;
                nudValueChangeEventorTooltipsScale.Value = tooltipScaleSet;

                nudValueChangeEventorOverallScale.Value = OverallScale;
                nudValueChangeEventorTextFontScale.Value = TextFontScale;
                nudValueChangeEventorToolbarScale.Value = ToolbarScale;

                nudValueChangeEventorHiddeonDockPanelCaptionScale.Value = HiddenDockPanelCaptionScale;
                nudValueChangeEventorRadialMenuScale.Value = RadialMenuScale;
                nudValueChangeEventorSmartTipsScale.Value = SmartTipsScale;
                nudValueChangeEventorTooltipElapseTime.Value = TooltipElapseTime;

                // Eye view angles for the four viewports, indexed 0 to 3.
                nudValueChangeEventorEyeViewAngle0.Value = eyeViewAngle0;
                nudValueChangeEventorEyeViewAngle1.Value = eyeViewAngle1;
                nudValueChangeEventorEyeViewAngle2.Value = eyeViewAngle2;
                nudValueChangeEventorEyeViewAngle3.Value = eyeViewAngle3;

                // The near and far plane scales are shared settings, not per viewport.
                nudValueChangeEventorNearPlaneScale.Value = NearPlaneScale;
                nudValueChangeEventorFarPlaneScale.Value = FarPlaneScale;

                // Each of the four viewports, numbered 0 to 3, has a clipping check box and a
                // near/far pair filled from its own numbered fields. The same three lines repeat
                // for every index.
                this.cbxClipPlaneAuto0.Checked = usingUserClippingPlanes0;

                this.nTxtPairViewportNearPlane0.Value = userNearViewPlanePos0;
                this.nTxtPairViewportFarPlane0.Value = userFarViewPlanePos0;


                this.cbxClipPlaneAuto1.Checked = usingUserClippingPlanes1;

                this.nTxtPairViewportNearPlane1.Value = userNearViewPlanePos1;
                this.nTxtPairViewportFarPlane1.Value = userFarViewPlanePos1;

                this.cbxClipPlaneAuto2.Checked = usingUserClippingPlanes2;

                this.nTxtPairViewportNearPlane2.Value = userNearViewPlanePos2;
                this.nTxtPairViewportFarPlane2.Value = userFarViewPlanePos2;


                this.cbxClipPlaneAuto3.Checked = usingUserClippingPlanes3;

                this.nTxtPairViewportNearPlane3.Value = userNearViewPlanePos3;
                this.nTxtPairViewportFarPlane3.Value = userFarViewPlanePos3;


                // One auto-far-plane check box for each of the four viewports.
                this.cbxComputeAutoFarClipPlaneBaseOnSceneObjects0.Checked = computeAutoFarClipPlaneBaseOnSceneObjects0;
                this.cbxComputeAutoFarClipPlaneBaseOnSceneObjects1.Checked = computeAutoFarClipPlaneBaseOnSceneObjects1;
                this.cbxComputeAutoFarClipPlaneBaseOnSceneObjects2.Checked = computeAutoFarClipPlaneBaseOnSceneObjects2;
                this.cbxComputeAutoFarClipPlaneBaseOnSceneObjects3.Checked = computeAutoFarClipPlaneBaseOnSceneObjects3;
                // Exceptions thrown while setting these SelectedIndex values are caught below.
                // Because one failure skips the rest of the block, a bad ViewCornerGadget2Position
                // leaves gadgets 3 and 4 and all three navigation combo boxes unchanged.
                try
                {
                    // The gadget positions are used as indices without clamping, so an
                    // out-of-range value throws here.
                    this.cmbxViewCornerGadget1Position.SelectedIndex = ViewCornerGadget1Position;
                    this.cmbxViewCornerGadget2Position.SelectedIndex = ViewCornerGadget2Position;
                    this.cmbxViewCornerGadget3Position.SelectedIndex = ViewCornerGadget3Position;
                    this.cmbxViewCornerGadget4Position.SelectedIndex = ViewCornerGadget4Position;

                    // Index 0 is the default. The two checks below move it to 1 for Pan or 2 for
                    // Zoom, and any other navigation type stays at 0. Since the checks test
                    // different values, at most one of them applies.
                    this.cmbxLMBViewNavigateType.SelectedIndex = 0;

                    if (this.LMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Pan)
                    {
                        this.cmbxLMBViewNavigateType.SelectedIndex = 1;
                    }
                    if (this.LMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Zoom)
                    {
                        this.cmbxLMBViewNavigateType.SelectedIndex = 2;
                    }

                    // Same 0, Pan to 1, Zoom to 2 mapping for the middle mouse button.
                    this.cmbxMMBViewNavigateType.SelectedIndex = 0;

                    if (this.MMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Pan)
                    {
                        this.cmbxMMBViewNavigateType.SelectedIndex = 1;
                    }
                    if (this.MMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Zoom)
                    {
                        this.cmbxMMBViewNavigateType.SelectedIndex = 2;
                    }


                    // Same mapping for the right mouse button.
                    this.cmbxRMBViewNavigateType.SelectedIndex = 0;
                    if (this.RMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Pan)
                    {
                        this.cmbxRMBViewNavigateType.SelectedIndex = 1;
                    }
                    if (this.RMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Zoom)
                    {
                        this.cmbxRMBViewNavigateType.SelectedIndex = 2;
                    }
                }
                catch (System.Exception e)
                {
                    // Outside debugging the exception is dropped silently, and the method goes on
                    // to the flag arrays.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }


                // A check box is checked when its flag is false. For example, flag[0] true leaves
                // the world orientation box unchecked. These lines are outside the try block, so
                // an array shorter than the indices used here (6, 6, 4, 3 and 6 entries) throws
                // IndexOutOfRangeException to the caller.
                cbxManipulatorOriWorld.Checked = !CycleManipulatorOrientationStyleFilterFlags[0];
                cbxManipulatorOriObject.Checked = !CycleManipulatorOrientationStyleFilterFlags[1];
                cbxManipulatorOriSelection.Checked = !CycleManipulatorOrientationStyleFilterFlags[2];
                cbxManipulatorOriParent.Checked = !CycleManipulatorOrientationStyleFilterFlags[3];
                cbxManipulatorOriScreen.Checked = !CycleManipulatorOrientationStyleFilterFlags[4];
                cbxManipulatorOriManual.Checked = !CycleManipulatorOrientationStyleFilterFlags[5];
                cbxManipulatorPosWorld.Checked = !CycleManipulatorPositionStyleFilterFlags[0];
                cbxManipulatorPosObject.Checked = !CycleManipulatorPositionStyleFilterFlags[1];
                cbxManipulatorPosSelection.Checked = !CycleManipulatorPositionStyleFilterFlags[2];
                cbxManipulatorPosParent.Checked = !CycleManipulatorPositionStyleFilterFlags[3];
                cbxManipulatorPosScreen.Checked = !CycleManipulatorPositionStyleFilterFlags[4];
                cbxManipulatorPosManual.Checked = !CycleManipulatorPositionStyleFilterFlags[5];
                // The shading arrays are indexed only up to 3 and 2, so they need 4 and 3 entries.
                cbxIndividualMeshShadingSolid.Checked = !CycleObjectIndividualShadingFilterFlags[0];
                cbxIndividualMeshShadingSolidGray.Checked = !CycleObjectIndividualShadingFilterFlags[1];
                cbxIndividualMeshShadingTransparent.Checked = !CycleObjectIndividualShadingFilterFlags[2];
                cbxIndividualMeshShadingWireMesh.Checked = !CycleObjectIndividualShadingFilterFlags[3];
                cbxShadingWireShaded.Checked = !CycleShadingFilterFlags[0];
                cbxShadingShaded.Checked = !CycleShadingFilterFlags[1];
                cbxShadingWire.Checked = !CycleShadingFilterFlags[2];
                // The object mode array needs 6 entries, indices 0 to 5.
                cbxObjectMode.Checked = !CycleObjectModeFilterFlags[0];
                cbxMeshMode.Checked = !CycleObjectModeFilterFlags[1];
                cbxPolygonMode.Checked = !CycleObjectModeFilterFlags[2];
                cbxEdgeMode.Checked = !CycleObjectModeFilterFlags[3];
                cbxVertexMode.Checked = !CycleObjectModeFilterFlags[4];
                cbxBoneMode.Checked = !CycleObjectModeFilterFlags[5];

                // The settings-folder options are shown as checked menu items rather than check
                // boxes.
                mnuPortableUserSettingFolderEnabled.Checked = PortableUserSettingFolderEnabled;
                mnuIsUserSettingFolderInAppStartupFolder.Checked = IsUserSettingFolderInAppStartupFolder;

            }
        }


    }
}
