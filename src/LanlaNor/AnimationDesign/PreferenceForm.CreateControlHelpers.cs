/*
 * Turns the designer controls into live settings: each control is handed to a helper object kept
 * in a field, and the helper calls one of the form's handlers when the control's value changes.
 * Many controls share a single handler, so a handler is reached from several spinners or boxes,
 * and one handler, OnClipPlaneParamValueChanged, is reached through two helper types. A repeating
 * timer and a FormClosed handler tie the helpers' life to the form: the timer stops and the tab
 * cyclers are removed when the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm
    {
        /// <summary>
        /// Builds the helpers that wrap the designer controls (unit text boxes, value bars, spinner
        /// eventors, tab cyclers) and hooks the unit boxes and the clip-plane display timer.
        /// Runs right after InitializeComponent, before a derived form fills the controls.
        /// </summary>
        private void CreateControlHelpers()
        {
            // The cast throws InvalidCastException if the graphic window's main form is of any
            // other type. Every wrapped text box and unit pair below receives this same main form.
            AnimationDesignForm mainForm = (AnimationDesignForm)this.graphicWindow.mainForm;

            // Grid intervals and the weld threshold are lengths shown in the current unit.
            this.ntxtIntervalFloorGrid = new NumericalTextBox(this.txtIntervalFloorGrid, mainForm);
            this.ntxtIntervalWorkplaneGrid = new NumericalTextBox(this.txtIntervalWorkplaneGrid, mainForm);
            this.ntxtIntervalViewGrid = new NumericalTextBox(this.txtIntervalViewGrid, mainForm);
            // All three grid interval boxes feed OnOrthGridIntervalChanged through the
            // OnExitWithValueChanged1 delegate type. The weld threshold box below uses the other
            // type, OnExitWithValueChanged, with its own handler.
            this.ntxtIntervalFloorGrid.onExitWithValueChanged1 = new NumericalTextBox.OnExitWithValueChanged1(this.OnOrthGridIntervalChanged);
            this.ntxtIntervalWorkplaneGrid.onExitWithValueChanged1 = new NumericalTextBox.OnExitWithValueChanged1(this.OnOrthGridIntervalChanged);
            this.ntxtIntervalViewGrid.onExitWithValueChanged1 = new NumericalTextBox.OnExitWithValueChanged1(this.OnOrthGridIntervalChanged);
            this.ntxtDrawMeshAutoWeldThreshold = new NumericalTextBox(this.txtDrawMeshAutoWeldThreshold, mainForm);
            this.ntxtDrawMeshAutoWeldThreshold.onExitWithValueChanged = new NumericalTextBox.OnExitWithValueChanged(this.OnDrawMeshAutoWeldThresholdTxtExitWithValueChanged);

            // Tab and Return step through each grid group's boxes.
            this.tabControlCyclerFloorGrid = new TabControlCycler(this, this.nudFloorGridMajorSegs, this.nudFloorGridMinorSegs, this.txtIntervalFloorGrid);
            this.tabControlCyclerWorkplaneGrid = new TabControlCycler(this, this.nudWorkplaneGridMajorSegs, this.nudWorkplaneGridMinorSegs, this.txtIntervalWorkplaneGrid);
            // The view grid group steps through a different set than the other two: its segment
            // spinner, its interval box, then the minimum screen interval spinner.
            this.tabControlCyclerViewGrid = new TabControlCycler(this, this.nudViewGridSegs, this.txtIntervalViewGrid, this.nudOrthgraphicGridMinScrnInterval);

            // Opacity bars (linear, as in UVWrapColorForm) and the retopo z offset bar (square).
            this.nudCtrlPairOpacityFloorGrid = new NudCtrlPair(this.nudOpacityFloorGrid, this.panelParentOpacityFloorGrid, this.panelChildOpacityFloorGrid, 0);
            // The value callback and the input callback point at the same handler, so a change
            // through either path reaches it. Each bar gets a handler of its own.
            this.nudCtrlPairOpacityFloorGrid.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnOpactityChangedFloorGrid);
            this.nudCtrlPairOpacityFloorGrid.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnOpactityChangedFloorGrid);
            this.nudCtrlPairOpacityWorkplaneGrid = new NudCtrlPair(this.nudOpacityWorkplaneGrid, this.panelParentOpacityWorkplaneGrid, this.panelChildOpacityWorkplaneGrid, 0);
            this.nudCtrlPairOpacityWorkplaneGrid.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnOpactityChangedWorkplaneGrid);
            this.nudCtrlPairOpacityWorkplaneGrid.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnOpactityChangedWorkplaneGrid);
            this.nudCtrlPairOpacityViewGrid = new NudCtrlPair(this.nudOpacityViewGrid, this.panelParentOpacityViewGrid, this.panelChildOpacityViewGrid, 0);
            this.nudCtrlPairOpacityViewGrid.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnOpactityChangedViewGrid);
            this.nudCtrlPairOpacityViewGrid.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnOpactityChangedViewGrid);
            this.nudCtrlPairOpacityRadialMenu = new NudCtrlPair(this.nudOpacityRadialMenu, this.panelParentOpacityRadialMenu, this.panelChildOpacityRadialMenu, 0);
            this.nudCtrlPairOpacityRadialMenu.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnOpactityChangedRadialMenu);
            this.nudCtrlPairOpacityRadialMenu.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnOpactityChangedRadialMenu);
            this.nudCtrlPairRetopoZOffset = new NudCtrlPair(this.nudRetopoZOffset, this.panelParentRetopoZOffset, this.panelChildRetopoZOffset, 1);
            this.nudCtrlPairRetopoZOffset.onValueChanged = new NudCtrlPair.OnValueChanged(this.OnRetopoZOffsetChanged);
            this.nudCtrlPairRetopoZOffset.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(this.OnRetopoZOffsetChanged);
            // Only the retopo z offset also registers the scrolling callback, so its handler runs
            // while the bar is being scrolled. The four opacity bars leave that callback unset.
            this.nudCtrlPairRetopoZOffset.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(this.OnRetopoZOffsetChanged);

            // User near/far clip planes of the four viewports, as non-negative lengths.
            NTxtUnitPair.OnValueChanged onClipPlane = new NTxtUnitPair.OnValueChanged(this.OnClipPlaneParamValueChanged);
            // Every pair is built with identical numeric and flag arguments. Only the text box and
            // its companion control differ.
            this.nTxtPairViewportNearPlane0 = new NTxtUnitPair(mainForm, this.nearPlaneTxt0, this.nearPlaneCtrl0, 8, 4, false, onClipPlane);
            this.nTxtPairViewportFarPlane0 = new NTxtUnitPair(mainForm, this.farPlaneTxt0, this.farPlaneCtrl0, 8, 4, false, onClipPlane);
            this.nTxtPairViewportNearPlane1 = new NTxtUnitPair(mainForm, this.nearPlaneTxt1, this.nearPlaneCtrl1, 8, 4, false, onClipPlane);
            this.nTxtPairViewportFarPlane1 = new NTxtUnitPair(mainForm, this.farPlaneTxt1, this.farPlaneCtrl1, 8, 4, false, onClipPlane);
            this.nTxtPairViewportNearPlane2 = new NTxtUnitPair(mainForm, this.nearPlaneTxt2, this.nearPlaneCtrl2, 8, 4, false, onClipPlane);
            this.nTxtPairViewportFarPlane2 = new NTxtUnitPair(mainForm, this.farPlaneTxt2, this.farPlaneCtrl2, 8, 4, false, onClipPlane);
            this.nTxtPairViewportNearPlane3 = new NTxtUnitPair(mainForm, this.nearPlaneTxt3, this.nearPlaneCtrl3, 8, 4, false, onClipPlane);
            this.nTxtPairViewportFarPlane3 = new NTxtUnitPair(mainForm, this.farPlaneTxt3, this.farPlaneCtrl3, 8, 4, false, onClipPlane);

            // Spinners whose designer ValueChanged handler already applies them only get the
            // reset and twin behaviour of an eventor.
            this.nudValueChangeEventor_nudSelectionRadius = new NudValueChangeEventor(this.nudSelectionRadius, null);
            this.nudValueChangeEventor_nudManipulatorTolerance = new NudValueChangeEventor(this.nudManipulatorTolerance, null);
            this.nudValueChangeEventor_nudSnappingTolerance = new NudValueChangeEventor(this.nudSnappingTolerance, null);
            this.nudValueChangeEventor_nudDockHideSpeed = new NudValueChangeEventor(this.nudDockHideSpeed, null);

            // Key stroke display.
            NudValueChangeEventor.OnValueChanged onKeyStroke = new NudValueChangeEventor.OnValueChanged(this.OnKeyStrokeSettingsChanged);
            this.nudValueChangeEventorKeyStrokeAlpha = new NudValueChangeEventor(this.nudKeyStrokeOpacity, onKeyStroke);
            this.nudValueChangeEventorKeyStrokeScale = new NudValueChangeEventor(this.nudKeyStrokeScale, onKeyStroke);
            this.nudValueChangeEventorKeyStrokeAlpha_UI = new NudValueChangeEventor(this.nudKeyStrokeOpacity_UI, onKeyStroke);
            this.nudValueChangeEventorKeyStrokeScale_UI = new NudValueChangeEventor(this.nudKeyStrokeScale_UI, onKeyStroke);

            // Manipulator colours and sizes.
            this.nudValueChangeEventorHighlightColorAlpha = new NudValueChangeEventor(this.nudHighlightColorAlpha, this.OnManipulatorColorChanged);
            this.nudValueChangeEventorRotationSphereColorAlpha = new NudValueChangeEventor(this.nudRotationSphereColorAlpha, this.OnManipulatorColorChanged);
            this.nudValueChangeEventorRotationAreaColorAlpha = new NudValueChangeEventor(this.nudRotationAreaColorAlpha, this.OnManipulatorColorChanged);
            // The size spinners use the four-argument constructor instead: no plain callback, an
            // OnValueChanged2 delegate in its place and the flag set to true. All four share
            // OnManipulatorSizeChanged.
            NudValueChangeEventor.OnValueChanged2 onManipulatorSize = new NudValueChangeEventor.OnValueChanged2(this.OnManipulatorSizeChanged);
            this.nudValueChangeEventorManipulatorRotateSize = new NudValueChangeEventor(this.nudRotationGizmoScale, null, onManipulatorSize, true);
            this.nudValueChangeEventorManipulatorSize = new NudValueChangeEventor(this.nudManipulatorSize, null, onManipulatorSize, true);
            this.nudValueChangeEventorManipulatorSizeDefault = new NudValueChangeEventor(this.nudManipulatorSizeDefault, null, onManipulatorSize, true);
            this.nudValueChangeEventorPivotManipulatorSize = new NudValueChangeEventor(this.nudPivotManipulatorSize, null, onManipulatorSize, true);
            // Decimal places follow the same four-argument form, but with a handler of its own.
            this.nudValueChangeEventorDefaultPresentDecimalPlaces = new NudValueChangeEventor(this.nudDefaultPresentDecimalPlaces, null,
                new NudValueChangeEventor.OnValueChanged2(this.OnDefaultPresentDecimalPlacesChanged), true);

            // Radial menu, smart tips and GUI scales.
            this.nudValueChangeEventorRadialMenuItemGap = new NudValueChangeEventor(this.nudRadialMenuItemGap, this.OnSettingValuesChanged);
            this.nudValueChangeEventorRadialMenuFontScale = new NudValueChangeEventor(this.nudRadialMenuFontScale, this.OnRadialMenuFontScaleValueChanged);
            this.nudValueChangeEventorSmartTipsFontScale = new NudValueChangeEventor(this.nudSmartTipsFontScale, this.OnSmartTipsFontScaleValueChanged);
            this.nudValueChangeEventorViewportFontScale = new NudValueChangeEventor(this.nudViewPortFontScale, this.OnViewPortFontScaleValueChanged);
            this.nudValueChangeEventorViewportBtnScale = new NudValueChangeEventor(this.nudViewPortBtnScale, this.OnViewportBtnScaleValueChanged);
            this.nudValueChangeEventorMenuScale = new NudValueChangeEventor(this.nudMenuScale, this.OnMenuScaleValueChanged);
            this.nudValueChangeEventorTreeViewScale = new NudValueChangeEventor(this.nudTreeViewScale, this.OnTreeViewScaleValueChanged);
            this.nudValueChangeEventorTooltipsScale = new NudValueChangeEventor(this.nudTooltipsScale, this.OnToolTipsScaleValueChanged);
            // The designer code also subscribes nudOverallScale_ValueChanged to this spinner's
            // ValueChanged event, so that handler is attached independently of this eventor.
            this.nudValueChangeEventorOverallScale = new NudValueChangeEventor(this.nudOverallScale, this.OnGeneralScaleValueChanged);
            this.nudValueChangeEventorTextFontScale = new NudValueChangeEventor(this.nudTextFontScale, this.OnFontScaleValueChanged);
            this.nudValueChangeEventorToolbarScale = new NudValueChangeEventor(this.nudToolbarScale, this.OnToolBarScaleValueChanged);
            this.nudValueChangeEventorHiddeonDockPanelCaptionScale = new NudValueChangeEventor(this.nudHiddeonDockPanelTitleScale, this.OnHiddenDockPanelTitleScaleValueChanged);
            this.nudValueChangeEventorRadialMenuScale = new NudValueChangeEventor(this.nudRadialMenuScale, this.OnRadialMenuScaleValueChanged);
            this.nudValueChangeEventorSmartTipsScale = new NudValueChangeEventor(this.nudSmartTipsScale, this.OnSmartTipsScaleValueChanged);
            this.nudValueChangeEventorTooltipElapseTime = new NudValueChangeEventor(this.nudTooltipElapseTime, this.OnTooltipElapseTimeValueChanged);

            // Camera angles and clip plane scales.
            this.nudValueChangeEventorNearPlaneScale = new NudValueChangeEventor(this.nudNearPlaneScale, this.OnClipPlaneParamValueChanged);
            this.nudValueChangeEventorFarPlaneScale = new NudValueChangeEventor(this.nudFarPlaneScale, this.OnClipPlaneParamValueChanged);
            this.nudValueChangeEventorEyeViewAngle0 = new NudValueChangeEventor(this.nudEyeViewAngle0, this.OnClipPlaneParamValueChanged);
            this.nudValueChangeEventorEyeViewAngle1 = new NudValueChangeEventor(this.nudEyeViewAngle1, this.OnClipPlaneParamValueChanged);
            this.nudValueChangeEventorEyeViewAngle2 = new NudValueChangeEventor(this.nudEyeViewAngle2, this.OnClipPlaneParamValueChanged);
            this.nudValueChangeEventorEyeViewAngle3 = new NudValueChangeEventor(this.nudEyeViewAngle3, this.OnClipPlaneParamValueChanged);

            // Modeling and display values.
            this.nudValueChangeEventorHardEdgeThreshold = new NudValueChangeEventor(this.nudHardEdgeThresholdAngle, this.OnHardEdgeThresholdValueChanged);
            this.nudValueChangeEventorAutoSubdCreaseWeight = new NudValueChangeEventor(this.nudAutoSubdCreaseWeight, this.OnAutoSubdCreaseWeightChanged);
            // Handlers are shared in groups here. Vertex and tangent size go to one method, the
            // two select-similar thresholds to another, and the three speed spinners to a third.
            this.nudValueChangeEventorSplineVertexSize = new NudValueChangeEventor(this.nudSplineVertexSize, this.OnSplineVertexSizeChanged);
            this.nudValueChangeEventorSplineTangentSize = new NudValueChangeEventor(this.nudSplineTangentSize, this.OnSplineVertexSizeChanged);
            this.nudValueChangeEventorSelectSimilar = new NudValueChangeEventor(this.nudSelectSimilar, this.OnSelectSimilarThresholdValueChanged);
            this.nudValueChangeEventorSelectSimilarFacing = new NudValueChangeEventor(this.nudSelectSimilarFacing, this.OnSelectSimilarThresholdValueChanged);
            this.nudValueChangeEventorFineSpeed = new NudValueChangeEventor(this.nudFineSpeed, this.OnFineSpeedValueChanged);
            this.nudValueChangeEventorFineNavigationSpeed = new NudValueChangeEventor(this.nudFineNavigationSpeed, this.OnFineSpeedValueChanged);
            this.nudValueChangeEventorTweakSpeed = new NudValueChangeEventor(this.nudTweakSpeed, this.OnFineSpeedValueChanged);
            this.nudValueChangeEventorHierarchArrowSize = new NudValueChangeEventor(this.nudHierarchArrowSize, this.OnSettingValuesChanged);
            this.nudValueChangeEventorHierarchyLineColorOpacity = new NudValueChangeEventor(this.nudHierarchyLineColorAlpha, this.OnSettingValuesChanged);
            this.nudValueChangeEventorGridAxisWidth = new NudValueChangeEventor(this.nudGridAxisWidth, this.OnSettingValuesChanged);
            this.nudValueChangeEventorGridAxisOpacity = new NudValueChangeEventor(this.nudGridAxisAlpha, this.OnSettingValuesChanged);

            // Values OnSimpleValuesChanged copies straight into the static settings.
            NudValueChangeEventor.OnValueChanged onSimple = new NudValueChangeEventor.OnValueChanged(this.OnSimpleValuesChanged);
            this.nudValueChangeEventorPolygonExtrusionAutoWeldThreshold = new NudValueChangeEventor(this.nudPolygonExtrusionAutoWeldThresholdAngle, onSimple);
            this.nudValueChangeEventorMouseWheelSpeed = new NudValueChangeEventor(this.nudMouseWheelSpeed, onSimple);
            this.nudValueChangeEventorExtrudeThreshold = new NudValueChangeEventor(this.nudExtrudeThreshold, onSimple);
            this.nudValueChangeEventorSubdIncCapLevel = new NudValueChangeEventor(this.nudSubdIncCapLevel, onSimple);
            this.nudValueChangeEventorStreamLineDelayEventTiming = new NudValueChangeEventor(this.nudStreamLineDelayEventTiming, onSimple);
            this.nudValueChangeEventorStreamLineClickEventTiming = new NudValueChangeEventor(this.nudStreamLineClickEventTiming, onSimple);
            this.nudValueChangeEventorStreamLineMBEventTiming = new NudValueChangeEventor(this.nudStreamLineMBEventTiming, onSimple);
            this.nudValueChangeEventorVertexSize = new NudValueChangeEventor(this.nudVertexSize, onSimple);
            this.nudValueChangeEventorEdgeWidthSelectedMesh = new NudValueChangeEventor(this.nudEdgeWidthSelectedMesh, onSimple);
            this.nudValueChangeEventorEdgeWidthUnselectedMesh = new NudValueChangeEventor(this.nudEdgeWidthUnselectedMesh, onSimple);
            this.nudValueChangeEventorEdgeWidthOneMinEdgeNumber = new NudValueChangeEventor(this.nudEdgeWidthOneMinEdgeNumber, onSimple);
            this.nudValueChangeEventorMaxSubdPolyNumber = new NudValueChangeEventor(this.nudMaxSubdPolyNumber, onSimple);
            this.nudValueChangeEventorEdgeWidth = new NudValueChangeEventor(this.nudHighlightEdgeWidth, onSimple);
            this.nudValueChangeEventorHardOpenEdgeWidth = new NudValueChangeEventor(this.nudHighlightHardOpenEdgeWidth, onSimple);
            this.nudValueChangeEventorFileSnapShotSize = new NudValueChangeEventor(this.nudFileSnapShotSize, onSimple);
            this.nudValueChangeEventorDrawMeshMaskSize = new NudValueChangeEventor(this.nudDrawMeshMaskSize, onSimple);
            this.nudValueChangeEventorSplineWidth = new NudValueChangeEventor(this.nudCurveSelectionWidth, onSimple);
            this.nudValueChangeEventorSplineWidthUnselected = new NudValueChangeEventor(this.nudCurveUnselectionWidth, onSimple);
            this.nudValueChangeEventorBGImgTransparency = new NudValueChangeEventor(this.nudBGImgTransparency, onSimple);

            // Grid segment counts.
            NudValueChangeEventor.OnValueChanged onGrid = new NudValueChangeEventor.OnValueChanged(this.OnGridSettingValuesChanged);
            this.nudValueChangeEventorOrthgraphicGridNumIntervals = new NudValueChangeEventor(this.nudViewGridSegs, onGrid);
            this.nudValueChangeEventorOrthgraphicGridMinScrnInterval = new NudValueChangeEventor(this.nudOrthgraphicGridMinScrnInterval, onGrid);
            this.nudValueChangeEventorNumMajorStride = new NudValueChangeEventor(this.nudFloorGridMajorSegs, onGrid);
            this.nudValueChangeEventorNumIntervalsPerMajorStride = new NudValueChangeEventor(this.nudFloorGridMinorSegs, onGrid);
            this.nudValueChangeEventorNumMajorStrideWorkplane = new NudValueChangeEventor(this.nudWorkplaneGridMajorSegs, onGrid);
            this.nudValueChangeEventorNumIntervalsPerMajorStrideWorkplane = new NudValueChangeEventor(this.nudWorkplaneGridMinorSegs, onGrid);

            // The four unit boxes share one pair of focus handlers.
            foreach (TextBox txtUnit in new TextBox[] { this.txtUnitInch, this.txtUnitMeter, this.txtUnitCM, this.txtUnitMM })
            {
                // The handlers carry the inch box's name but are attached to all four boxes, so
                // they also serve the meter, centimetre and millimetre boxes. Changing them
                // changes the focus behaviour of every unit box.
                txtUnit.GotFocus += new EventHandler(this.txtUnitInch_GotFocus);
                txtUnit.LostFocus += new EventHandler(this.txtUnitInch_LostFocus);
            }
            this.cbxZoomAtCursor.CheckedChanged += new EventHandler(this.cbxZoomAtCursor_CheckedChanged);
            // This is called only after every helper field above has been assigned.
            this.HandleColorLabels();

            // Keeps the current near/far plane labels up to date while the form is open.
            this.renderTimer = new System.Windows.Forms.Timer();
            this.renderTimer.Tick += new EventHandler(this.Timer_Tick);
            this.renderTimer.Start();
            // Multicast handlers run in the order they were added. The constructor subscribes its
            // own FormClosed handler only after this method returns, so this cleanup runs before
            // the constructor stops its timer and detaches the main window handlers.
            this.FormClosed += delegate
            {
                this.renderTimer.Stop();
                // The three Remove calls mirror the three cyclers built above, so a new cycler
                // needs its own Remove here.
                TabControlCycler.Remove(this.tabControlCyclerFloorGrid);
                TabControlCycler.Remove(this.tabControlCyclerWorkplaneGrid);
                TabControlCycler.Remove(this.tabControlCyclerViewGrid);
            };
        }
    }
}
