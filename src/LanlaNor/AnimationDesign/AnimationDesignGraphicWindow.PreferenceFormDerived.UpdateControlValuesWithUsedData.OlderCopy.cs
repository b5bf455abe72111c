/*
 * Copies the form's stored preference values into its controls, so the dialog opens showing the
 * settings currently in use. Everything happens in one method that runs straight through. Most
 * steps copy one field onto one control: flags go to Checked, colors to a label's BackColor,
 * numbers to Value or through the My3DUtil.SetNudControlValue helper. Some values are changed on
 * the way: grid intervals are scaled by the graphic window's volumeScale, two indexes are clamped
 * or replaced when out of range, and stored navigation types become combo box positions. Only the
 * view-gadget and navigation block is wrapped in a try, so a failure anywhere else stops all the
 * steps after it. Apart from three members ending in InCtrl, the method writes only to controls.
 */
using System;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Allow users to adjust setup
        /// </summary>
        public partial class PreferenceFormDerived : PreferenceForm
        {
            /// <summary>
            /// update user control values here
            /// </summary>
            private void UpdateControlValuesWithUsedData()
            {
                // No step in this method reads a control back; each one takes a stored member and
                // writes it to a control. Numeric settings in this group go through
                // My3DUtil.SetNudControlValue, which always takes the stored value first and the
                // target control second. That order is kept in every call below.
                My3DUtil.SetNudControlValue(selectionRadius, nudSelectionRadius);
                My3DUtil.SetNudControlValue(snappingTolerance, this.nudSnappingTolerance);
                My3DUtil.SetNudControlValue(ManipulatorTolerance, this.nudManipulatorTolerance);

                // From here on, flags map one to one onto Checked. Field names are used exactly as
                // spelled in their declarations elsewhere in the class, so renaming a member there
                // needs the same rename here.
                cbxMultiThreadingDisabled.Checked = MultiThreadingDisabled;
                cbxOrthographicRotationLocked.Checked = DirectionalOrthgraphicViewRotationLocked;
                cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Checked = IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                cbxUseStylusPressure.Checked = UseStylusPressure;

                cbxSubdivisionSmoothing.Checked = sudivisionSmoothingSameAsBaseMesh;
                cbxEvenEdgeSpacingOnCreaseSubdivision.Checked = evenEdgeSpacingOnCreaseSubdivision;
                cbxCameraRenderingEnabled.Checked = CameraRenderingEnabled;
                cbxIndividualViewTypeViewSettingsEnabled.Checked = IndividualViewTypeViewSettingsEnabled;
                cbxIsTrackBallStyleRotation.Checked = IsTrackBallStyleRotation;

                // The cursor direction options are each set from their own field, one after
                // another. Nothing here makes them mutually exclusive, so if several stored flags
                // are true, the final state depends on how the controls react to each assignment
                // in the order written.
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

                // The up/down invert option belongs with the cursor direction options set earlier
                // but is assigned here, next to the two zoom direction options. It is still set
                // only from its own field.
                rdbCursorUpDownTransformingInvert.Checked = cursorUpDownTransformingInvert;
                rdbLeftZoomOut.Checked = LeftZoomOut;
                rdbUpZoomOut.Checked = UpZoomOut;

                // This threshold is written straight to the control's Value instead of going
                // through the helper used for the lines around it. Whatever the helper does with a
                // value therefore does not apply to this one.
                this.ntxtDrawMeshAutoWeldThreshold.Value = this.DrawMeshAutoWeldThreshold;
                My3DUtil.SetNudControlValue(hardEdgeThresholdAngle, nudHardEdgeThresholdAngle);
                My3DUtil.SetNudControlValue(PolygonExtrusionAutoWeldThreshAngle, nudPolygonExtrusionAutoWeldThresholdAngle);

                // Vertex size and the edge-width settings, including the edge-number setting, all
                // go through the same helper.
                My3DUtil.SetNudControlValue(vertexSize, nudVertexSize);
                My3DUtil.SetNudControlValue(edgeWidthSelectedMesh, nudEdgeWidthSelectedMesh);
                My3DUtil.SetNudControlValue(edgeWidthUnselectedMesh, nudEdgeWidthUnselectedMesh);
                My3DUtil.SetNudControlValue(edgeWidthOneMinEdgeNumber, nudEdgeWidthOneMinEdgeNumber);

                My3DUtil.SetNudControlValue(highlightEdgeWidth, nudHighlightEdgeWidth);
                My3DUtil.SetNudControlValue(highlightHardOpenEdgeWidth, nudHighlightHardOpenEdgeWidth);

                // The this. qualifier on these lines refers to the same members as unqualified
                // access does. It makes no difference to what is read or written.
                My3DUtil.SetNudControlValue(this.FileSnapShotSize, this.nudFileSnapShotSize);
                My3DUtil.SetNudControlValue(this.CubeMapResolution, this.nudCubeMapResolution);
                My3DUtil.SetNudControlValue(this.DrawMeshMaskSize, this.nudDrawMeshMaskSize);
                My3DUtil.SetNudControlValue(this.CurveSelectionWidth, this.nudCurveSelectionWidth);
                My3DUtil.SetNudControlValue(this.CurveUnselectionWidth, this.nudCurveUnselectionWidth);
                My3DUtil.SetNudControlValue(this.BGImgTransparency, this.nudBGImgTransparency);

                My3DUtil.SetNudControlValue(SplineVertexSize, nudSplineVertexSize);
                My3DUtil.SetNudControlValue(SplineTangentSize, nudSplineTangentSize);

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

                cbxLMBRMBPanView.Checked = LMBRMBPanView;
                cbxKeyNMBPanView.Checked = KeyNMBPanView;
                cbxUseKeylessContextualSelectionOperator.Checked = UseKeylessContextualSelectionOperator;
                cbxActivateViewportOnMouseEnter.Checked = ActivateViewportOnMouseEnter;

                cbxUserToolWindowCustomizeEnabled.Checked = UserToolWindowCustomizeEnabled;
                // Checked is set from the stored flag first, then Enabled from the static
                // AbstractGraphicWindow.IsRocket3FMinor. When that static flag is false, the box
                // still shows the stored value but the user cannot change it.
                cbxUserToolWindowCustomizeEnabled.Enabled = AbstractGraphicWindow.IsRocket3FMinor;

                cbxOnNoActionMouseUpReversed.Checked = OnNoActionMouseUpReversed;
                cbxOnNoActionMouseUpReversedHotKey.Checked = OnNoActionMouseUpReversedHotKey;

                cbxHideImagePlaneUIInPlaneTool.Checked = HideImagePlaneUIInPlaneTool;
                cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Checked = AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;

                cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Checked = LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;

                cbxReplaceMainMenuWithMenuStrip.Checked = ReplaceMainMenuWithMenuStrip;
                cbxSaveFileSnapShotFileEnabled.Checked = SaveFileSnapShotFileEnabled;

                cbxSaveBGImageWithFile.Checked = SaveBGImageWithFile;

                cbxSnapToFrozenObjectEnabled.Checked = SnapToFrozenObjectEnabled;

                // The orthographic grid interval is assigned directly to Value, while its segment
                // count and minimum screen interval go through the helper.
                ntxtIntervalViewGrid.Value = orthgraphicGridInterval;
                My3DUtil.SetNudControlValue(orthgraphicGridNumIntervals, nudViewGridSegs);

                cbxOrthgraphicGridIntervalAutoShrinkDisabled.Checked = OrthgraphicGridIntervalAutoShrinkDisabled;
                My3DUtil.SetNudControlValue(OrthgraphicGridMinScrnInterval, nudOrthgraphicGridMinScrnInterval);

                // The floor grid interval is shown multiplied by the volumeScale of graphicWindow,
                // which is cast to AbstractGraphicWindow for the lookup. For example, a stored
                // interval of 2 with a volumeScale of 0.5 shows 1. To get the stored interval back
                // from the shown value, divide by the same scale. The explicit cast throws
                // InvalidCastException if graphicWindow is another type, and a null graphicWindow
                // throws at the member access. Either exception ends the method before any later
                // control is set.
                ntxtIntervalFloorGrid.Value = FloorGridInterval * ((AbstractGraphicWindow)graphicWindow).volumeScale;
                // The stride counts for the floor grid are assigned to Value directly, without the
                // helper.
                nudValueChangeEventorNumMajorStride.Value = NumMajorStride;
                this.nudValueChangeEventorNumIntervalsPerMajorStride.Value = NumIntervalsPerMajorStride;

                // The workplane grid interval uses the same volumeScale scaling as the floor grid.
                // With a stored 4 and a scale of 2, it shows 8.
                ntxtIntervalWorkplaneGrid.Value = WorkplaneGridInterval * ((AbstractGraphicWindow)graphicWindow).volumeScale;
                nudValueChangeEventorNumMajorStrideWorkplane.Value = NumMajorStrideWorkplane;
                nudValueChangeEventorNumIntervalsPerMajorStrideWorkplane.Value = NumIntervalsPerMajorStrideWorkplane;

                My3DUtil.SetNudControlValue(RotationGizmoScale, nudRotationGizmoScale);

                // The three manipulator sizes are assigned directly to Value.
                nudValueChangeEventorManipulatorSize.Value = ManipulatorSize;
                nudValueChangeEventorManipulatorSizeDefault.Value = ManipulatorSizeDefault;
                nudValueChangeEventorPivotManipulatorSize.Value = PivotManipulatorSize;

                // The thresholds, subdivision limits, auto-save limits, select-similar thresholds,
                // speeds and stream-line timings below all go through the helper, in the same
                // value-then-control order.
                My3DUtil.SetNudControlValue(AutoSubDCreaseWeight, nudAutoSubdCreaseWeight);
                My3DUtil.SetNudControlValue(MouseWheelSpeed, nudMouseWheelSpeed);

                My3DUtil.SetNudControlValue(extrudeThreshold, nudExtrudeThreshold);
                My3DUtil.SetNudControlValue(startupSubdivisionLevel, nudStartupSubdivisionLevel);
                My3DUtil.SetNudControlValue(MaxSubdPolyNumber, this.nudMaxSubdPolyNumber);
                My3DUtil.SetNudControlValue(SubdivisionIncreaseCapLevel, this.nudSubdIncCapLevel);

                My3DUtil.SetNudControlValue(AutoSaveTimeInterval, nudAutoSaveTimeInterval);
                My3DUtil.SetNudControlValue(this.MaxNumAutoSaveFiles, this.nudMaxNumAutoSaveFiles);

                My3DUtil.SetNudControlValue(SelectSimilarThreshold, nudSelectSimilar);
                My3DUtil.SetNudControlValue(SelectSimilarThresholdNormal, nudSelectSimilarFacing);

                My3DUtil.SetNudControlValue(fineTransformNavigateSpeed, nudFineSpeed);
                My3DUtil.SetNudControlValue(tweakSpeed, nudTweakSpeed);
                My3DUtil.SetNudControlValue(fineNavigateSpeed, nudFineNavigationSpeed);

                My3DUtil.SetNudControlValue(StreamLineDelayEventTiming, nudStreamLineDelayEventTiming);
                My3DUtil.SetNudControlValue(StreamLineClickEventTiming, nudStreamLineClickEventTiming);
                My3DUtil.SetNudControlValue(this.StreamLineMBEventTiming, nudStreamLineMBEventTiming);

                // A long run of plain flag-to-Checked copies follows, with no conversion.
                cbxAutoSaveEnabled.Checked = AutoSaveEnabled;
                cbxSwitchMarqueeSelectThroughFromMMBToLMB.Checked = SwitchMarqueeSelectThroughFromMMBToLMB;
                cbxSwitchPaintSelectFromMMBToLMB.Checked = SwitchPaintSelectFromMMBToLMB;
                cbxSwitchSimilarFacingSelectFromMMBToLMB.Checked = SwitchSimilarFacingSelectFromMMBToLMB;
                cbxSwitchObjectCycleSelectionFromMMBToLMB.Checked = SwitchObjectCycleSelectionFromMMBToLMB;
                cbxMatCapAssignmentUndoRedoEnabled.Checked = MatCapAssignmentUndoRedoEnabled;
                cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Checked = MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
                cbxRevertToDefaultRadialMenuInEmptySpace.Checked = RevertToDefaultRadialMenuInEmptySpace;
                cbxMeshHierarchyModeUIHidden.Checked = MeshHierarchyModeUIHidden;
                cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Checked = AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
                cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Checked = AllowSuobjectTypeHotkeyToggleBetweenObjectType;
                cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Checked = AllowEdgeLoopRingCollapseOnHighlightedEdge;
                cbxRMBActionCancelEnabled.Checked = RMBActionCancelEnabled;
                cbxDisableSnappingBySpace.Checked = DisableSnappingBySpace;
                cbxSynchronizeObjectHierarchyNodeSelection.Checked = SynchronizeObjectHierarchyNodeSelection;
                cbxAutoSaveLoad.Checked = AutoSaveLoad;
                cbxLoadSceneWarningMsgDisabled.Checked = LoadSceneWarningMsgDisabled;
                cbxOptimizePolygonsWithOverlapFacesOnExporting.Checked = OptimizePolygonsWithOverlapFacesOnExporting;
                cbxShowFormatOptionsOnImportExport.Checked = ShowFormatOptionsOnImportExport;
                cbxAutoSelectUnhiddenObjects.Checked = AutoSelectUnhiddenObjects;

                cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Checked = OcclusionSelectionSnappingIncludeRetopoReferenceObjects;

                cbxSurfaceAlignIsDefaultCircularize.Checked = SurfaceAlignIsDefaultCircularize;
                cbxDoubleLMBClickEdgeForHoleSelection.Checked = DoubleLMBClickEdgeForHoleSelection;

                cbxMultiSelectionDisabledOnModeChanged.Checked = MultiSelectionDisabledOnModeChanged;
                cbxMultiSelectionTurnedOffOnModeChanged.Checked = MultiSelectionTurnedOffOnModeChanged;

                // The retopology Z offset is handed to SetValue on a paired control instead of
                // being assigned to a Value property.
                nudCtrlPairRetopoZOffset.SetValue(RetopoZOffset);

                // The stored index is clamped to the range from 0 to Items.Count - 1 before it is
                // selected. With 3 items, a stored 7 becomes Min(2, 7) = 2, and a stored -1
                // becomes Max(0, -1) = 0. An out-of-range value therefore lands on the nearest end
                // rather than on the first entry.
                this.cmbxMultisampleType.SelectedIndex = Math.Max(0, Math.Min(this.cmbxMultisampleType.Items.Count - 1, MultisampleType));
                // The quality is clamped between 0 and the control's Maximum. With a Maximum of 4,
                // a stored 9 shows 4 and a stored -2 shows 0. The lower bound is the literal 0,
                // not the control's Minimum.
                this.nudMultisampleQuality.Value = Math.Max(0, Math.Min(this.nudMultisampleQuality.Maximum, MultisampleQuality));

                // Each of the three marquee behaviour options takes its own stored flag. Nothing
                // here makes them exclusive, so their order decides the outcome if more than one
                // flag is true.
                rdbSqareMarqueeDefault.Checked = SquareMarqueeDefaultBehaviour;
                rdbSqareMarqueeLeftToRight.Checked = SquareMarqueeLeftToRightWindow;
                rdbSqareMarqueeRightToLeft.Checked = SquareMarqueeRightToLeftWindow;

                // Each of the five unit choices is set from its own flag, in this order.
                rdbUnitGeneric.Checked = useGenericUnit;
                rdbUnitMeter.Checked = useMeterUnit;
                rdbUnitInch.Checked = useInchUnit;
                rdbUnitCM.Checked = useCMUnit;
                rdbUnitMM.Checked = useMMUnit;

                // The meter, inch, centimetre and millimetre scale factors are turned into text by
                // GetTrimedFloatString, always with 10 as the second argument. The generic unit
                // has no scale text box here.
                txtUnitMeter.Text = this.GetTrimedFloatString(meterUnitScale, 10);
                txtUnitInch.Text = this.GetTrimedFloatString(inchUnitScale, 10);
                txtUnitCM.Text = this.GetTrimedFloatString(cmUnitScale, 10);
                txtUnitMM.Text = this.GetTrimedFloatString(mmUnitScale, 10);

                // The default number of decimal places is assigned directly to Value.
                nudValueChangeEventorDefaultPresentDecimalPlaces.Value = DefaultPresentDecimalPlaces;

                // Each color is shown by painting a label's background with it. The viewport has
                // normal, preview and inactive pairs of two colors each.
                lblViewportColor1.BackColor = sceneWindowBackColor1;
                lblViewportColor2.BackColor = sceneWindowBackColor2;

                lblViewportColor1Preview.BackColor = sceneWindowBackColor1Preview;
                lblViewportColor2Preview.BackColor = sceneWindowBackColor2Preview;

                lblViewportColor1Inactive.BackColor = sceneWindowBackColor1Inactive;
                lblViewportColor2Inactive.BackColor = sceneWindowBackColor2Inactive;

                lblFogColor.BackColor = FogColor;
                lblViewportBorderHighlightColor.BackColor = ViewportBorderHighlightColor;

                lblFormBackColor.BackColor = formBackColor;
                lblFormForeColor.BackColor = formForeColor;

                // The stored scheme is used only if it is a valid index, from 0 to Items.Count -
                // 1. Otherwise the first entry is selected. With 5 items, a stored 5 or -1 both
                // select index 0. This differs from the multisample index, which is clamped to the
                // nearest end.
                if (DxpScheme > -1 && DxpScheme < cmbxDxpScheme.Items.Count)
                {
                    cmbxDxpScheme.SelectedIndex = DxpScheme;
                }
                else
                {
                    cmbxDxpScheme.SelectedIndex = 0;
                }

                // The dock hide speed goes through the helper.
                My3DUtil.SetNudControlValue(dockHideSpeed, nudDockHideSpeed);

                // The visual style options and the dark scheme flag are copied to Checked.
                cbxEnableVisualStyle.Checked = useVisualStyle;
                cbxUseVisualStyleBackColor.Checked = useVisualStyleBackColor;
                cbxIsDarkScheme.Checked = IsDarkScheme;

                // Model colors are shown as label backgrounds in the same way as the viewport
                // colors.
                lblPrimitiveObjectColor.BackColor = primitiveObjectColor;
                lblModelVertexColor.BackColor = modelVertexColor;
                lblModelingSelectionColor.BackColor = modelSelectionColor;
                lblModelingSoftColor.BackColor = modelSoftColor;
                lblModelingSoftColor2.BackColor = modelSoftColor2;

                lblModelHighlightColor.BackColor = modelHighlightColor;
                lblModelHighlightColor2.BackColor = modelHighlightColor2;
                lblModelBackFaceColor.BackColor = modelBackFaceColor;
                lblModelSilhouetteColor.BackColor = modelSilhouetteColor;

                // Each of the three grids (view, floor and workplane) gets three colors and one
                // opacity. The opacity is cast to float before it is passed to SetValue on a
                // paired control.
                lblGridColor1.BackColor = GridColor1;
                lblGridColor2.BackColor = GridColor2;
                lblGridColor3.BackColor = GridColor3;
                nudCtrlPairOpacityViewGrid.SetValue((float)ViewGridAlpha);

                lblFloorColor1.BackColor = FloorColor1;
                lblFloorColor2.BackColor = FloorColor2;
                lblFloorColor3.BackColor = FloorColor3;
                nudCtrlPairOpacityFloorGrid.SetValue((float)FloorGridAlpha);

                lblWorkplaneColor1.BackColor = WorkplaneColor1;
                lblWorkplaneColor2.BackColor = WorkplaneColor2;
                lblWorkplaneColor3.BackColor = WorkplaneColor3;
                nudCtrlPairOpacityWorkplaneGrid.SetValue((float)WorkplaneGridAlpha);

                lblRadialMenuBackColor1.BackColor = RadialMenuBackColor1;
                lblRadialMenuBackColor2.BackColor = RadialMenuBackColor2;
                lblRadialMenuForeColor1.BackColor = RadialMenuForeColor1;
                lblRadialMenuForeColor2.BackColor = RadialMenuForeColor2;
                // The radial menu opacity is passed to SetValue without the float cast used for
                // the three grid opacities.
                nudCtrlPairOpacityRadialMenu.SetValue(RadialMenuItemOpacity);

                lblSmartTipsBackColor1.BackColor = SmartTipsBackColor1;
                lblSmartTipsBackColor2.BackColor = SmartTipsBackColor2;
                lblSmartTipsTextColor.BackColor = SmartTipsTextColor;
                lblSmartTipsBackColorHighlight.BackColor = SmartTipsBackColorHighlight;
                lblSmartTipsTextColorHighlight.BackColor = SmartTipsTextColorHighlight;

                lblTransformationValueDisplayColor.BackColor = TransformationValueDisplayColor;
                lblclrKeyStates.BackColor = clrKeyStates;
                lblclrLastExecutedCommand.BackColor = clrLastExecutedCommand;

                lblHUDColor.BackColor = HUDColor;
                lblTreeNodeCheckColor.BackColor = TreeNodeCheckColor;
                lblClrMarqueeSelectionColor.BackColor = MarqueeSelectionColor;
                lblClrBrushCursorColor.BackColor = BrushCursorColor;

                lblClrHierarchyLineColor.BackColor = HierarchyLineColor;
                // Arrow size and line alpha are converted with an explicit decimal cast before
                // being assigned to Value. The grid axis alpha and width below are handled the
                // same way.
                nudHierarchArrowSize.Value = (decimal)HierarchArrowSize;
                nudHierarchyLineColorAlpha.Value = (decimal)HierarchyLineColorAlpha;

                lblClrGridAxisColorX.BackColor = GridAxisColorX;
                lblClrGridAxisColorY.BackColor = GridAxisColorY;
                lblClrGridAxisColorZ.BackColor = GridAxisColorZ;
                nudGridAxisAlpha.Value = (decimal)GridAxisAlpha;
                nudGridAxisWidth.Value = (decimal)GridAxisWidth;

                // Edge colors come in separate sets for object mode, normal editing, instances,
                // frozen, open, hard, creation, UV seam and crease edges. Each one goes to its own
                // label.
                lblObjectModeEdgeColor.BackColor = EdgeColorInObjectMode;
                lblObjectModeEdgeColorInactive.BackColor = EdgeColorInObjectModeInactive;
                lblClrEdgeNormalColor1.BackColor = EdgeNormalColor1;
                lblClrEdgeNormalColor2.BackColor = EdgeNormalColor2;
                lblClrEdgeNormalColorInactive.BackColor = EdgeNormalColorInactive;

                lblClrEdgeNormalColor1Instance.BackColor = EdgeNormalColor1Instance;
                lblClrEdgeNormalColor2Instance.BackColor = EdgeNormalColor2Instance;
                lblClrEdgeNormalColorInactiveInstance.BackColor = EdgeNormalColorInactiveInstance;

                lblClrEdgeColorFreeze.BackColor = EdgeColorFreeze;
                lblClrOpenEdgeColor.BackColor = OpenEdgeColor;
                lblClrHardEdgeColor2.BackColor = HardEdgeColor2;
                lblClrHardEdgeColor.BackColor = HardEdgeColor;
                lblClrHardEdgeColorInactive.BackColor = HardEdgeColorInactive;
                lblClrCreationEdgeColor.BackColor = CreationEdgeColor;

                lblClrEdgeUVSeamColor.BackColor = EdgeUVSeamColor;

                lblClrCreaseEdgeThickColor.BackColor = CreaseEdgeThickColor;
                lblClrCreaseEdgeThinColor.BackColor = CreaseEdgeThinColor;

                lblClrGuidLine.BackColor = GuidLineColor;

                // The curve line, guide line, point and tangent colors are each shown on a label.
                lblClrCurveLineColor.BackColor = CurveLineColor;
                lblClrCurveLineColorSelected.BackColor = CurveLineColorSelected;
                lblClrCurveLineColorSelected2.BackColor = CurveLineColorSelected2;
                lblClrCurveLineHighLightColor.BackColor = CurveLineHighLightColor;
                lblClrCurveGuideLine.BackColor = CurveGuideLineColor;
                lblClrCurveGuideLineHighlight.BackColor = CurveGuideLineHighlightColor;
                lblClrCurvePointColorActive.BackColor = CurvePointColorActive;
                lblClrCurvePointColorInactive.BackColor = CurvePointColorInactive;
                lblClrCurvePointColorSelected.BackColor = CurvePointColorSelected;
                lblClrCurveTangentColorY.BackColor = CurveTangentColorY;
                lblClrCurveTangentColorXZ.BackColor = CurveTangentColorXZ;

                // The button state colors map by position; the pressed label receives
                // MyCbx_Clr_LmbDown.
                lblBtnColor_Normal.BackColor = MyCbx_Clr_Normal;
                lblBtnColor_Hover.BackColor = MyCbx_Clr_Hover;
                lblBtnColor_Pressed.BackColor = MyCbx_Clr_LmbDown;
                lblBtnColor_Checked.BackColor = MyCbx_Clr_Checked;
                lblBtnColor_Fore.BackColor = MyCbx_Clr_Fore;

                lblBarBtnColor.BackColor = BarBtnCheckedColor;

                // There are two key stroke color sets: the plain set and the set with the _UI
                // suffix. Each set also has its own scale and opacity, which are cast to decimal
                // for Value.
                lblClrKeyStrokeCircle.BackColor = KeyStrokeColorCircle;
                lblClrKeyStrokeBtns.BackColor = KeyStrokeColorBtns;
                lblClrKeyStrokeKeys.BackColor = KeyStrokeColorKeys;
                nudKeyStrokeScale.Value = (decimal)KeyStrokeIconScale;
                nudKeyStrokeOpacity.Value = (decimal)KeyStrokeColorAlpha;

                lblClrKeyStrokeCircle_UI.BackColor = KeyStrokeColorCircle_UI;
                lblClrKeyStrokeBtns1_UI.BackColor = KeyStrokeColorBtns1_UI;
                lblClrKeyStrokeBtns2_UI.BackColor = KeyStrokeColorBtns2_UI;
                lblClrKeyStrokeKeys1_UI.BackColor = KeyStrokeColorKeys1_UI;
                lblClrKeyStrokeKeys2_UI.BackColor = KeyStrokeColorKeys2_UI;
                nudKeyStrokeScale_UI.Value = (decimal)KeyStrokeIconScale_UI;
                nudKeyStrokeOpacity_UI.Value = (decimal)KeyStrokeColorAlpha_UI;

                // The axis, pivot, highlight and rotation colors are shown on labels.
                lblXColor.BackColor = XColor;
                lblYColor.BackColor = YColor;
                lblZColor.BackColor = ZColor;

                lblPivotColor.BackColor = PivotColor;

                lblHighlightColor.BackColor = HighlightColor;

                lblRotationOuterCircleColor.BackColor = RotationOuterCircleColor;
                lblRotationSphereColor.BackColor = RotationSphereColor;
                lblRotationAreaColor.BackColor = RotationAreaColor;
                // These alpha values are assigned to Value without a cast.
                nudValueChangeEventorHighlightColorAlpha.Value = HighlightColorAlpha;
                nudValueChangeEventorRotationSphereColorAlpha.Value = RotationSphereColorAlpha;
                nudValueChangeEventorRotationAreaColorAlpha.Value = RotationAreaColorAlpha;

                nudValueChangeEventorRadialMenuFontScale.Value = RadialMenuFontScale;
                // The radial menu font family, style and size are not written to a control. They
                // are copied into the form's members ending in InCtrl.
                RadialMenuFontFamilyNameInCtrl = RadialMenuFontFamilyName;
                RadialMenuFontStyleInCtrl = RadialMenuFontStyle;
                RadialMenuFontSizeInCtrl = RadialMenuFontSize;
                nudValueChangeEventorRadialMenuItemGap.Value = RadialMenuItemGap;

                // The scale settings are assigned directly to Value, one control each.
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

                // The eye view angles are stored per index, from 0 to 3. The same index numbering
                // is used by the clipping-plane groups below.
                nudValueChangeEventorEyeViewAngle0.Value = eyeViewAngle0;
                nudValueChangeEventorEyeViewAngle1.Value = eyeViewAngle1;
                nudValueChangeEventorEyeViewAngle2.Value = eyeViewAngle2;
                nudValueChangeEventorEyeViewAngle3.Value = eyeViewAngle3;

                // The near and far plane scales are assigned directly to Value.
                nudValueChangeEventorNearPlaneScale.Value = NearPlaneScale;
                nudValueChangeEventorFarPlaneScale.Value = FarPlaneScale;

                // Each index from 0 to 3 has one flag and a near/far pair. The flag goes to
                // Checked, and the two positions go to the Value of paired controls.
                cbxClipPlaneAuto0.Checked = usingUserClippingPlanes0;
                nTxtPairViewportNearPlane0.Value = userNearViewPlanePos0;
                nTxtPairViewportFarPlane0.Value = userFarViewPlanePos0;

                cbxClipPlaneAuto1.Checked = usingUserClippingPlanes1;
                nTxtPairViewportNearPlane1.Value = userNearViewPlanePos1;
                nTxtPairViewportFarPlane1.Value = userFarViewPlanePos1;

                cbxClipPlaneAuto2.Checked = usingUserClippingPlanes2;
                nTxtPairViewportNearPlane2.Value = userNearViewPlanePos2;
                nTxtPairViewportFarPlane2.Value = userFarViewPlanePos2;

                cbxClipPlaneAuto3.Checked = usingUserClippingPlanes3;
                nTxtPairViewportNearPlane3.Value = userNearViewPlanePos3;
                nTxtPairViewportFarPlane3.Value = userFarViewPlanePos3;

                // The setting for computing the far clip plane from scene objects is copied
                // separately for each of the four indexes.
                cbxComputeAutoFarClipPlaneBaseOnSceneObjects0.Checked = computeAutoFarClipPlaneBaseOnSceneObjects0;
                cbxComputeAutoFarClipPlaneBaseOnSceneObjects1.Checked = computeAutoFarClipPlaneBaseOnSceneObjects1;
                cbxComputeAutoFarClipPlaneBaseOnSceneObjects2.Checked = computeAutoFarClipPlaneBaseOnSceneObjects2;
                cbxComputeAutoFarClipPlaneBaseOnSceneObjects3.Checked = computeAutoFarClipPlaneBaseOnSceneObjects3;

                // Only this block is protected. If any assignment in it throws, the remaining
                // assignments in the block are skipped. The exception is shown only when
                // AbstractGraphicWindow.DebugingStatic is true; otherwise it is discarded.
                // Execution then continues with the filter checkboxes below.
                try
                {
                    // The gadget positions are used directly as SelectedIndex, without the range
                    // check applied to the scheme index. If one of them is rejected, the
                    // navigation combo boxes after it keep their previous selection.
                    cmbxViewCornerGadget1Position.SelectedIndex = ViewCornerGadget1Position;
                    cmbxViewCornerGadget2Position.SelectedIndex = ViewCornerGadget2Position;
                    cmbxViewCornerGadget3Position.SelectedIndex = ViewCornerGadget3Position;
                    cmbxViewCornerGadget4Position.SelectedIndex = ViewCornerGadget4Position;

                    // Each mouse button's combo box is first reset to 0 and then overwritten by a
                    // match: Rotating selects 1 and RotatingTracking selects 2. Any other
                    // navigation type leaves index 0. Because the RotatingTracking check runs
                    // second, index 2 would win if both checks matched.
                    cmbxLMBViewNavigateType.SelectedIndex = 0;

                    if (LMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Rotating)
                    {
                        cmbxLMBViewNavigateType.SelectedIndex = 1;
                    }

                    if (LMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.RotatingTracking)
                    {
                        cmbxLMBViewNavigateType.SelectedIndex = 2;
                    }

                    // The middle button uses the same mapping: Rotating selects 1,
                    // RotatingTracking selects 2, and anything else stays at 0.
                    cmbxMMBViewNavigateType.SelectedIndex = 0;

                    if (MMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Rotating)
                    {
                        cmbxMMBViewNavigateType.SelectedIndex = 1;
                    }

                    if (MMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.RotatingTracking)
                    {
                        cmbxMMBViewNavigateType.SelectedIndex = 2;
                    }

                    // The right button uses the same mapping as the other two buttons.
                    cmbxRMBViewNavigateType.SelectedIndex = 0;

                    if (RMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.Rotating)
                    {
                        cmbxRMBViewNavigateType.SelectedIndex = 1;
                    }

                    if (RMBViewNavigateType == AbstractGraphicWindow.ViewNavigateType.RotatingTracking)
                    {
                        cmbxRMBViewNavigateType.SelectedIndex = 2;
                    }
                }
                catch (Exception exc)
                {
                    // The exception text appears in a message box only when the static debugging
                    // flag is set. Otherwise the failure passes silently.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(exc.ToString());
                    }
                }

                // Each checkbox shows the negation of its filter flag: a true flag leaves the box
                // unticked. For example, a true flag at index 0 unticks World, and a false flag at
                // index 5 ticks Manual. Indexes 0 to 5 are read from both manipulator arrays, so
                // each array needs at least six entries or an IndexOutOfRangeException ends the
                // method here.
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

                // Individual shading reads indexes 0 to 3 with the same inversion, so its array
                // needs at least four entries.
                cbxIndividualMeshShadingSolid.Checked = !CycleObjectIndividualShadingFilterFlags[0];
                cbxIndividualMeshShadingSolidGray.Checked = !CycleObjectIndividualShadingFilterFlags[1];
                cbxIndividualMeshShadingTransparent.Checked = !CycleObjectIndividualShadingFilterFlags[2];
                cbxIndividualMeshShadingWireMesh.Checked = !CycleObjectIndividualShadingFilterFlags[3];

                // Shading reads indexes 0 to 2, inverted in the same way.
                cbxShadingWireShaded.Checked = !CycleShadingFilterFlags[0];
                cbxShadingShaded.Checked = !CycleShadingFilterFlags[1];
                cbxShadingWire.Checked = !CycleShadingFilterFlags[2];

                // Object mode reads indexes 0 to 5, inverted in the same way, so its array needs
                // at least six entries.
                cbxObjectMode.Checked = !CycleObjectModeFilterFlags[0];
                cbxMeshMode.Checked = !CycleObjectModeFilterFlags[1];
                cbxPolygonMode.Checked = !CycleObjectModeFilterFlags[2];
                cbxEdgeMode.Checked = !CycleObjectModeFilterFlags[3];
                cbxVertexMode.Checked = !CycleObjectModeFilterFlags[4];
                cbxBoneMode.Checked = !CycleObjectModeFilterFlags[5];

                // The two user-setting folder options are shown as Checked menu items rather than
                // checkboxes. These are the last values the method sets.
                mnuPortableUserSettingFolderEnabled.Checked = PortableUserSettingFolderEnabled;
                mnuIsUserSettingFolderInAppStartupFolder.Checked = IsUserSettingFolderInAppStartupFolder;
            }

        }
    }
}
