/*
 * Builds the preferences dialog for the animation design window by reading the settings currently
 * in force into the form's own members. The values come from two kinds of source. Most are static
 * settings on many classes, such as the graphic window types, the model designer, the gizmo,
 * curve, floor, radial menu, smart tips and check button classes. The rest are instance state on
 * the passed window, its model designer and its four present targets. A few values are rounded,
 * unpacked from ARGB integers or replaced when not finite on the way. Two checkbox handlers and a
 * FormClosed handler are attached during the copying. UpdateControlValuesWithUsedData runs once
 * every value is in place, and finally the panel of the selected viewport gets a 3D border.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Customization;
using SlimDX;
using static LanlaNor.Character;
using static LanlaNor.Curve;
using static LanlaNor.My3DUtil;
using DevExpress.XtraBars.Docking2010.Explorer;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            Hashtable tb_component_evenSpacingSubdCrease = new Hashtable();

            /// <summary>
            /// The base PreferenceForm constructor runs before this body. Further down,
            /// graphicWindow is cast to AnimationDesignGraphicWindow and its presentTargets are
            /// indexed 0 to 3. So the window passed in must be of that type and have at least four
            /// present targets, or construction stops partway with an InvalidCastException or an
            /// index exception.
            /// </summary>
            public PreferenceFormDerived(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
            {
                // These *OnStart members hold the scale values as they stand when the dialog
                // opens. They are separate from the working copies (viewPortBtnScale,
                // menuItemScaleSet, OverallScale and the rest) that are filled from the same
                // sources further down, so both sets are equal when construction ends.
                overallScaleOnStart = My3DUtil.OverallScale;
                textFontScaleOnStart = My3DUtil.TextFontScale;
                viewPortBtnScaleOnStart = My3DUtil.viewPortBtnScaleSet;
                menuScaleOnStart = My3DUtil.menuItemScaleSet;
                treeViewScaleOnStart = My3DUtil.treeViewItemScaleSet;
                tooltipsScaleOnStart = My3DUtil.tooltipScaleSet;
                ToolbarScaleOnStart = My3DUtil.ToolbarScale;

                // This static flag on UserToolWindowControl is set to true merely by constructing
                // the form, before any preference has been edited.
                UserToolWindowControl.ButtonSettingChanged = true;

                // The handler is attached before UpdateControlValuesWithUsedData runs at the end
                // of the constructor. If that call changes the checkbox's Checked state, the
                // handler fires while the form is still being constructed.
                cbxUsingSavedManualTransform.CheckedChanged += cbxUsingSavedManualTransform_CheckedChanged;

                // The handler is subscribed on the form itself, so it runs for any close of the
                // dialog, whether from code or from the window frame.
                this.FormClosed += PreferenceFormDerived_FormClosed;

                // The loop bound is the integer value of SixteenSamples plus one, so every value
                // from 0 (None) through SixteenSamples is added in ascending order. With the
                // Direct3D 9 numbering that gives 17 entries, and each item's position in the list
                // equals its numeric enum value.
                for (int i = 0; i < (int)SlimDX.Direct3D9.MultisampleType.SixteenSamples + 1; i++)
                {
                    cmbxMultisampleType.Items.Add((SlimDX.Direct3D9.MultisampleType)i);
                }

                // Adding 0.5 before the int cast rounds a non-negative allowance to the nearest
                // whole number. For example, 4.6 becomes 5.1 and truncates to 5, while 4.4 becomes
                // 4.9 and truncates to 4.
                selectionRadius = (int)(My3DUtil.mouseSelectionAllowanceSet + 0.5f);
                // These two tolerances are copied unchanged, with no rounding, unlike the
                // selection radius above.
                snappingTolerance = AnimationDesignGraphicWindow.snappingToleranceSet;
                ManipulatorTolerance = BaseGismo.ManipulatorToleranceSet;

                // These viewport behaviour flags are statics on AbstractGraphicWindow, so they are
                // read from the class rather than from the window passed in.
                MultiThreadingDisabled = AbstractGraphicWindow.MultiThreadingDisabled;
                DirectionalOrthgraphicViewRotationLocked = AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked;
                IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                UseStylusPressure = AbstractGraphicWindow.UseStylusPressure;

                // The subdivision and camera flags come from statics of
                // AnimationDesignGraphicWindow, not from the graphicWindow instance.
                sudivisionSmoothingSameAsBaseMesh = AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh;
                evenEdgeSpacingOnCreaseSubdivision = AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision;
                CameraRenderingEnabled = AnimationDesignGraphicWindow.CameraRenderingEnabled;

                // This value is read from the PresentTarget type itself rather than from one of
                // the four viewports, so the form holds one value for all of them.
                IndividualViewTypeViewSettingsEnabled = AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled;

                // Each cursor transform direction has its own invert setting copied next to it, so
                // a direction and its inversion are kept as two independent members.
                IsTrackBallStyleRotation = AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation;
                cursorLeftRightTransforming = AnimationDesignGraphicWindow.cursorLeftRightTransforming;
                cursorLeftRightTransformingInvert = AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert;
                cursorUpDownTransforming = AnimationDesignGraphicWindow.cursorUpDownTransforming;
                cursorUpDownTransformingInvert = AnimationDesignGraphicWindow.cursorUpDownTransformingInvert;
                LeftZoomOut = AbstractGraphicWindow.LeftZoomOut;
                UpZoomOut = AbstractGraphicWindow.UpZoomOut;

                // This is the first of several casts of graphicWindow to reach its modelDesigner.
                // The settings read this way belong to that window's designer instance, not to
                // static state.
                IsLassoDefaultSelectionStyle = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.IsLassoDefaultSelectionStyle;

                LoadViewportLayoutFromFile = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.LoadViewportLayoutFromFile;

                LoadLightSettingsFromFile = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.LoadLightSettingsFromFile;

                UsingSavedManualTransform = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.UsingSavedManualTransform;

                ClearViewportLayoutOnNewScene = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.ClearViewportLayoutOnNewScene;

                ClearClipboardOnShutDown = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.ClearClipboardOnShutDown;

                KeepSceneHierarchyInSceneExplorer = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSceneHierarchyInSceneExplorer;

                KeepSteppingsInfoInManipulationWindwo = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo;
                KeepObjectListInSceneExplorer = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepObjectListInSceneExplorer;
                KeepRetopoInSceneExplorer = ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepRetopoInSceneExplorer;

                // This value is read through aniGraphicWindow instead of a cast of the parameter.
                // Its checkbox handler is attached only after the value is read, and like the
                // earlier handler it is in place when UpdateControlValuesWithUsedData runs.
                ProportionalSubobjectSlide = aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide;
                cbxProportionalSubobjectSlide.CheckedChanged += cbxProportionalSubobjectSlide_CheckedChanged;


                // The angle uses the same half-up rounding as the selection radius. For example, a
                // stored 29.5 becomes 30.0 and truncates to 30.
                hardEdgeThresholdAngle = (int)(AnimationDesignGraphicWindow.hardEdgeThresholdAngle + 0.5f);
                DrawMeshAutoWeldThreshold = AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold;
                // A stored threshold that is NaN or positive or negative infinity is replaced by
                // 0, so the form only ever holds a finite number. Only the form's member is
                // reassigned; the static on AnimationDesignGraphicWindow keeps whatever it held.
                if (float.IsNaN(DrawMeshAutoWeldThreshold) || float.IsInfinity(DrawMeshAutoWeldThreshold))
                {
                    DrawMeshAutoWeldThreshold = 0;
                }

                // This value is a static on the ModelDesigner type. Some neighbouring designer
                // settings instead come from the window's modelDesigner instance, so check which
                // of the two holds a setting before adding a new one.
                PolygonExtrusionAutoWeldThreshAngle = ModelDesigner.PolygonExtrusionAutoWeldThreshAngle;

                // Sizes and edge widths are copied unchanged. vertexSize is read from
                // vertexSizeSet, one of several form members whose name drops the Set suffix of
                // its source.
                vertexSize = AnimationDesignGraphicWindow.vertexSizeSet;
                edgeWidthSelectedMesh = AnimationDesignGraphicWindow.edgeWidthSelectedMesh;
                edgeWidthUnselectedMesh = AnimationDesignGraphicWindow.edgeWidthUnselectedMesh;
                edgeWidthOneMinEdgeNumber = AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber;
                highlightEdgeWidth = AnimationDesignGraphicWindow.highlightEdgeWidth;
                highlightHardOpenEdgeWidth = AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth;

                // These values are gathered from three different types
                // (AnimationDesignGraphicWindow, Character and Curve) into one group of form
                // members.
                FileSnapShotSize = AnimationDesignGraphicWindow.FileSnapShotSize;
                CubeMapResolution = LanlaNor.Character.CubeMapResolution;
                DrawMeshMaskSize = AnimationDesignGraphicWindow.DrawMeshMaskSize;
                CurveSelectionWidth = LanlaNor.Curve.CurveSelectionWidth;
                CurveUnselectionWidth = LanlaNor.Curve.CurveUnselectionWidth;

                // The spline vertex and tangent sizes also come from Set-suffixed statics on
                // Curve, while the background image transparency comes from
                // ViewPortBackgroundImage.
                BGImgTransparency = ViewPortBackgroundImage.BGImgTransparency;
                SplineVertexSize = LanlaNor.Curve.SplineVertexSizeSet;
                SplineTangentSize = LanlaNor.Curve.SplineTangentSizeSet;

                viewSpinCircleVisible = AnimationDesignGraphicWindow.viewSpinCircleVisible;

                zoomAtCursor = AbstractGraphicWindow.zoomAtCursor;

                ToolTipEnabled = AbstractGraphicWindow.ToolTipEnabled;

                MoveGizmoToScreenCenterIsOffSight = BaseGismo.MoveGizmoToScreenCenterIsOffSight;

                LoadDefaultSettingsOnStart = AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart;

                ViewportVewTypeLablesVisible = AnimationDesignGraphicWindow.ViewportVewTypeLablesVisible;

                ActiveToolNameViewportDisplayEnabled = AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayEnabled;
                ActiveToolNameViewportDisplayNearPivot = AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayNearPivot;
                DropStreamLineToolByKeyWillActivateLastStreamLineTool = AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool;

                ShowHUDInbiggestViewport = AbstractGraphicWindow.ShowHUDInbiggestViewport;
                OrthographicViewportGradientBackColorEnabled = AnimationDesignGraphicWindow.OrthographicViewportGradientBackColorEnabled;

                WindowDockingDisabled = AnimationDesignGraphicWindow.WindowDockingDisabled;

                // Unlike its neighbours, this member is not read from any live setting; it is set
                // to false each time the form is built.
                MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;

                TemporarySnappingHotKeyStickyEnabled = AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled;

                LMBRMBPanView = AbstractGraphicWindow.LMBRMBPanView;
                KeyNMBPanView = AbstractGraphicWindow.KeyNMBPanView;
                UseKeylessContextualSelectionOperator = AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator;
                ActivateViewportOnMouseEnter = AbstractGraphicWindow.ActivateViewportOnMouseEnter;

                UserToolWindowCustomizeEnabled = UserToolWindowControl.UserToolWindowCustomizeEnabled;

                // The flag and its hotkey are read together from statics of the nested
                // StreamLineBasicTool type of ModelDesigner.
                OnNoActionMouseUpReversed = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed;
                OnNoActionMouseUpReversedHotKey = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey;

                HideImagePlaneUIInPlaneTool = AnimationDesignGraphicWindow.HideImagePlaneUIInPlaneTool;

                AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;

                LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;

                ReplaceMainMenuWithMenuStrip = GraphicForm.ReplaceMainMenuWithMenuStrip;

                SaveFileSnapShotFileEnabled = AnimationDesignGraphicWindow.SaveFileSnapShotFileEnabled;

                SaveBGImageWithFile = AnimationDesignGraphicWindow.SaveBGImageWithFile;

                SnapToFrozenObjectEnabled = CharacterHolder.SnapToFrozenObjectEnabled;

                // There are three separate grid groups: the orthographic view grid from the window
                // class, and the floor and workplane grids both from Floor. The workplane source
                // is named GridIntervalWorkplane, while the form member is WorkplaneGridInterval.
                orthgraphicGridInterval = AnimationDesignGraphicWindow.orthgraphicGridInterval;
                orthgraphicGridNumIntervals = AnimationDesignGraphicWindow.orthgraphicGridNumIntervals;
                OrthgraphicGridMinScrnInterval = AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval;
                OrthgraphicGridIntervalAutoShrinkDisabled = AnimationDesignGraphicWindow.OrthgraphicGridIntervalAutoShrinkDisabled;

                FloorGridInterval = Floor.FloorGridInterval;
                NumMajorStride = Floor.NumMajorStride;
                NumIntervalsPerMajorStride = Floor.NumIntervalsPerMajorStride;

                WorkplaneGridInterval = Floor.GridIntervalWorkplane;
                NumMajorStrideWorkplane = Floor.NumMajorStrideWorkplane;
                NumIntervalsPerMajorStrideWorkplane = Floor.NumIntervalsPerMajorStrideWorkplane;

                // Both the current manipulator size and its default are copied, so the form holds
                // the default alongside the current value.
                RotationGizmoScale = BaseGismo.RotationGizmoScale;
                ManipulatorSize = BaseGismo.ManipulatorSizeSet;
                ManipulatorSizeDefault = BaseGismo.ManipulatorSizeDefaultSet;
                PivotManipulatorSize = BaseGismo.PivotManipulatorSize;

                AutoSubDCreaseWeight = BaseCharacterHolder.AutoSubDCreaseWeight;

                MouseWheelSpeed = AbstractGraphicWindow.MouseWheelSpeed;

                // extrudeThreshold is filled from MinMouseMoveExtrusionThresholdSet; the form name
                // does not match the source name.
                extrudeThreshold = ModelDesigner.MinMouseMoveExtrusionThresholdSet;

                // The subdivision limits and autosave settings are ModelDesigner statics, copied
                // as they are with no range check at this point.
                startupSubdivisionLevel = ModelDesigner.startupSubdivisionLevel;
                MaxSubdPolyNumber = ModelDesigner.MaxSubdPolyNumber;

                SubdivisionIncreaseCapLevel = ModelDesigner.SubdivisionIncreaseCapLevel;

                AutoSaveTimeInterval = ModelDesigner.AutoSaveTimeInterval;
                MaxNumAutoSaveFiles = ModelDesigner.MaxNumAutoSaveFiles;
                AutoSaveEnabled = ModelDesigner.AutoSaveEnabled;

                SelectSimilarThreshold = ModelDesigner.SelectSimilarThreshold;
                SelectSimilarThresholdNormal = ModelDesigner.SelectSimilarThresholdNormal;

                fineTransformNavigateSpeed = AbstractGraphicWindow.fineTransformNavigateSpeed;
                tweakSpeed = AbstractGraphicWindow.tweakSpeed;
                fineNavigateSpeed = AbstractGraphicWindow.fineNavigateSpeed;

                StreamLineDelayEventTiming = ModelDesigner.StreamLineDelayEventTiming;
                StreamLineClickEventTiming = ModelDesigner.StreamLineClickEventTiming;
                StreamLineMBEventTiming = ModelDesigner.StreamLineMBEventTiming;

                SwitchMarqueeSelectThroughFromMMBToLMB = ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB;

                SwitchPaintSelectFromMMBToLMB = ModelDesigner.SwitchPaintSelectFromMMBToLMB;

                SwitchSimilarFacingSelectFromMMBToLMB = ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB;

                SwitchObjectCycleSelectionFromMMBToLMB = ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB;
                MatCapAssignmentUndoRedoEnabled = ModelDesigner.MatCapAssignmentUndoRedoEnabled;
                MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;

                // The radial menu, hierarchy UI and hierarchy node synchronisation flags come from
                // the aniGraphicWindow designer instance. The hotkey, collapse, cancel and
                // snapping flags around them are statics on ModelDesigner.
                RevertToDefaultRadialMenuInEmptySpace = aniGraphicWindow.modelDesigner.RevertToDefaultRadialMenuInEmptySpace;

                MeshHierarchyModeUIHidden = aniGraphicWindow.modelDesigner.MeshHierarchyModeUIHidden;

                AllowSuobjectTypeHotkeyToggleBetweenPreviousType = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
                AllowSuobjectTypeHotkeyToggleBetweenObjectType = ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType;

                AllowEdgeLoopRingCollapseOnHighlightedEdge = ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge;

                RMBActionCancelEnabled = ModelDesigner.RMBActionCancelEnabled;

                DisableSnappingBySpace = ModelDesigner.DisableSnappingBySpace;

                SynchronizeObjectHierarchyNodeSelection = aniGraphicWindow.modelDesigner.SynchronizeObjectHierarchyNodeSelection;

                AutoSaveLoad = ModelDesigner.AutoSaveLoad; 

                LoadSceneWarningMsgDisabled = ModelDesigner.LoadSceneWarningMsgDisabled;

                OptimizePolygonsWithOverlapFacesOnExporting = ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting;

                ShowFormatOptionsOnImportExport = ModelDesigner.ShowFormatOptionsOnImportExport;

                AutoSelectUnhiddenObjects = ModelDesigner.AutoSelectUnhiddenObjects;

                OcclusionSelectionSnappingIncludeRetopoReferenceObjects = ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects;

                SurfaceAlignIsDefaultCircularize = ModelDesigner.SurfaceAlignIsDefaultCircularize;

                DoubleLMBClickEdgeForHoleSelection = ModelDesigner.DoubleLMBClickEdgeForHoleSelection;

                MultiSelectionDisabledOnModeChanged = ModelDesigner.MultiSelectionDisabledOnModeChanged;
                MultiSelectionTurnedOffOnModeChanged = ModelDesigner.MultiSelectionTurnedOffOnModeChanged;

                RetopoZOffset = Character.RetopoZOffset;

                // These pair with the combo box filled above, in which an item's index equals its
                // MultisampleType value.
                MultisampleType = AbstractGraphicWindow.MultisampleType;
                MultisampleQuality = AbstractGraphicWindow.MultisampleQuality;

                // The marquee behaviour values come from SquareVertexSelection and take a
                // SquareMarquee prefix in the form.
                SquareMarqueeDefaultBehaviour = SquareVertexSelection.DefaultBehaviour;

                SquareMarqueeLeftToRightWindow = SquareVertexSelection.LeftToRightWindow;
                SquareMarqueeRightToLeftWindow = SquareVertexSelection.RightToLeftWindow;

                // Each unit flag is copied on its own, so the form mirrors whatever combination is
                // set, and nothing here checks that only one unit is chosen. The form's CM and MM
                // names map to the Centimeter and Millimeter sources.
                useGenericUnit = AbstractGraphicWindow.useGenericUnit;
                useMeterUnit = AbstractGraphicWindow.useMeterUnit;
                useInchUnit = AbstractGraphicWindow.useInchUnit;
                useCMUnit = AbstractGraphicWindow.useCentimeterUnit;
                useMMUnit = AbstractGraphicWindow.useMillimeterUnit;

                // Each unit's scale is copied without conversion, and each pairs with the unit
                // flag of the same kind above.
                meterUnitScale = AbstractGraphicWindow.meterUnitScale;
                inchUnitScale = AbstractGraphicWindow.inchUnitScale;
                cmUnitScale = AbstractGraphicWindow.centimeterUnitScale;
                mmUnitScale = AbstractGraphicWindow.millimeterUnitScale;

                DefaultPresentDecimalPlaces = My3DUtil.DefaultPresentDecimalPlaces;


                //Color
                sceneWindowBackColor1 = graphicWindow.sceneWindowBackColor1;
                // The background colours are read from the graphicWindow instance passed in. The
                // fog colour comes from Character and the viewport border colour from mainForm.
                sceneWindowBackColor2 = graphicWindow.sceneWindowBackColor2;
                sceneWindowBackColor1Preview = graphicWindow.sceneWindowBackColor1Preview;
                sceneWindowBackColor2Preview = graphicWindow.sceneWindowBackColor2Preview;
                sceneWindowBackColor1Inactive = graphicWindow.sceneWindowBackColor1Inactive;
                sceneWindowBackColor2Inactive = graphicWindow.sceneWindowBackColor2Inactive;
                FogColor = Character.FogColor;
                ViewportBorderHighlightColor = mainForm.viewportBorderColor;

                // The form colours come from the static GraphicForm.formColorScheme, while
                // DxpScheme and dockHideSpeed are read from mainForm.
                formBackColor = GraphicForm.formColorScheme.controlBackColor;
                formForeColor = GraphicForm.formColorScheme.controlForeColor;
                DxpScheme = mainForm.DxpScheme;
                dockHideSpeed = mainForm.dockHideSpeed;

                useVisualStyle = GraphicForm.UseVisualStyle;
                useVisualStyleBackColor = GraphicForm.UseVisualStyleBackColor;
                IsDarkScheme = GraphicForm.IsDarkScheme;

                primitiveObjectColor = AnimationDesignGraphicWindow.primitiveObjectColor;
                modelVertexColor = AnimationDesignGraphicWindow.modelVertexColor;
                modelSelectionColor = AnimationDesignGraphicWindow.modelSelectionColor;
                modelSoftColor = AnimationDesignGraphicWindow.modelSoftColor;
                modelSoftColor2 = AnimationDesignGraphicWindow.modelSoftColor2;
                modelHighlightColor = AbstractGraphicWindow.modelHighlightColor;
                modelHighlightColor2 = AbstractGraphicWindow.modelHighlightColor2;
                modelBackFaceColor = AnimationDesignGraphicWindow.modelBackFaceColor;

                modelSilhouetteColor = AbstractGraphicWindow.modelSilhouetteColor;

                // The grid, floor and workplane colours are stored as packed 32-bit ARGB integers,
                // and Color.FromArgb(int) unpacks each one into alpha, red, green and blue. The
                // alpha values next to them are separate members copied as they are.
                GridColor1 = Color.FromArgb(AbstractGraphicWindow.GridColor1);
                GridColor2 = Color.FromArgb(AbstractGraphicWindow.GridColor2);
                GridColor3 = Color.FromArgb(AbstractGraphicWindow.GridColor3);
                ViewGridAlpha = AbstractGraphicWindow.ViewGridAlpha;

                FloorColor1 = Color.FromArgb(AbstractGraphicWindow.FloorColor1);
                FloorColor2 = Color.FromArgb(AbstractGraphicWindow.FloorColor2);
                FloorColor3 = Color.FromArgb(AbstractGraphicWindow.FloorColor3);
                FloorGridAlpha = Floor.FloorGridAlpha;

                WorkplaneColor1 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor1);
                WorkplaneColor2 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor2);
                WorkplaneColor3 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor3);
                WorkplaneGridAlpha = Floor.WorkplaneGridAlpha;

                // The radial menu colours come from the fixed statics of RadialMenuItem, together
                // with its item opacity.
                RadialMenuBackColor1 = RadialMenuUnit.RadialMenuItem.fixedBackColor;
                RadialMenuBackColor2 = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor;
                RadialMenuForeColor1 = RadialMenuUnit.RadialMenuItem.fixedForeColor;
                RadialMenuForeColor2 = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor;
                RadialMenuItemOpacity = RadialMenuUnit.RadialMenuItem.Opacity;

                SmartTipsBackColor1 = SmartTipsSystem.SmartTipsBackColor1;
                SmartTipsBackColor2 = SmartTipsSystem.SmartTipsBackColor2;
                SmartTipsTextColor = SmartTipsSystem.SmartTipsTextColor;
                SmartTipsBackColorHighlight = SmartTipsSystem.SmartTipsBackColorHighlight;
                SmartTipsTextColorHighlight = SmartTipsSystem.SmartTipsTextColorHighlight;

                // This colour is packed like the grid colours. The key-state and last-command
                // colours that follow are read from the aniGraphicWindow instance instead of a
                // static.
                TransformationValueDisplayColor = Color.FromArgb(AbstractGraphicWindow.clrTransformationValueDisplay);

                clrKeyStates = Color.FromArgb(aniGraphicWindow.clrKeyStates);
                clrLastExecutedCommand = Color.FromArgb(aniGraphicWindow.clrLastExecutedCommand);

                HUDColor = AbstractGraphicWindow.HUDColor;

                TreeNodeCheckColor = AnimationDesignGraphicWindow.TreeNodeCheckColor;
                MarqueeSelectionColor = AnimationDesignGraphicWindow.MarqueeSelectionColor;
                BrushCursorColor = AnimationDesignGraphicWindow.BrushCursorColor;

                // The hierarchy line colour is packed, its alpha is a separate value, and the
                // arrow size comes from HierarchArrowSizeSet.
                HierarchyLineColor = Color.FromArgb(ModelDesigner.HierarchyLineColor);
                HierarchyLineColorAlpha = ModelDesigner.HierarchyLineColorAlpha;
                HierarchArrowSize = ModelDesigner.HierarchArrowSizeSet;

                // The three axis colours are packed integers; alpha and width are separate, and
                // the width comes from GridAxisWidthSet.
                GridAxisColorX = Color.FromArgb(ModelDesigner.GridAxisColorX);
                GridAxisColorY = Color.FromArgb(ModelDesigner.GridAxisColorY);
                GridAxisColorZ = Color.FromArgb(ModelDesigner.GridAxisColorZ);
                GridAxisAlpha = ModelDesigner.GridAxisAlpha;
                GridAxisWidth = ModelDesigner.GridAxisWidthSet;

                // Edge colours mix two storage forms. Entries wrapped in Color.FromArgb are packed
                // integers, while the open, hard, creation and crease edge colours are copied in
                // their stored form.
                EdgeColorInObjectMode = Color.FromArgb(ModelDesigner.EdgeColorInObjectMode);
                EdgeColorInObjectModeInactive = Color.FromArgb(ModelDesigner.EdgeColorInObjectModeInactive);
                EdgeNormalColor1 = Color.FromArgb(ModelDesigner.EdgeNormalColor1);
                EdgeNormalColor2 = Color.FromArgb(ModelDesigner.EdgeNormalColor2);
                EdgeNormalColorInactive = Color.FromArgb(ModelDesigner.EdgeNormalColorInactive);
                EdgeNormalColor1Instance = Color.FromArgb(ModelDesigner.EdgeNormalColor1Instance);
                EdgeNormalColor2Instance = Color.FromArgb(ModelDesigner.EdgeNormalColor2Instance);
                EdgeNormalColorInactiveInstance = Color.FromArgb(ModelDesigner.EdgeNormalColorInactiveInstance);
                EdgeColorFreeze = Color.FromArgb(ModelDesigner.EdgeColorFreeze);
                OpenEdgeColor = ModelDesigner.OpenEdgeColor;
                // HardEdgeColor2 is filled from HardenSoftenFlaggedEdgeColor, not from a source
                // with a matching name.
                HardEdgeColor2 = ModelDesigner.HardenSoftenFlaggedEdgeColor;
                HardEdgeColor = ModelDesigner.HardEdgeColor;
                HardEdgeColorInactive = ModelDesigner.HardEdgeColorInactive;
                CreationEdgeColor = ModelDesigner.CreationEdgeColor;
                EdgeUVSeamColor = Color.FromArgb(ModelDesigner.EdgeUVSeamColor);
                CreaseEdgeThickColor = ModelDesigner.CreaseEdgeThickColor;
                CreaseEdgeThinColor = ModelDesigner.CreaseEdgeThinColor;

                GuidLineColor = Color.FromArgb(ModelDesigner.GuidLineColor);

                // Every curve colour here is a packed integer on Curve and goes through
                // Color.FromArgb.
                CurveLineColor = Color.FromArgb(LanlaNor.Curve.CurveLineColor);
                CurveLineColorSelected = Color.FromArgb(LanlaNor.Curve.CurveLineColorSelected);
                CurveLineColorSelected2 = Color.FromArgb(LanlaNor.Curve.CurveLineColorSelected2);
                CurveLineHighLightColor = Color.FromArgb(LanlaNor.Curve.CurveLineHighLightColor);
                CurveGuideLineColor = Color.FromArgb(LanlaNor.Curve.CurveGuideLineColor);
                CurveGuideLineHighlightColor = Color.FromArgb(LanlaNor.Curve.CurveGuideLineHighlightColor);
                CurvePointColorActive = Color.FromArgb(LanlaNor.Curve.CurvePointColorActive);
                CurvePointColorInactive = Color.FromArgb(LanlaNor.Curve.CurvePointColorInactive);
                CurvePointColorSelected = Color.FromArgb(LanlaNor.Curve.CurvePointColorSelected);
                CurveTangentColorY = Color.FromArgb(LanlaNor.Curve.CurveTangentColorY);
                CurveTangentColorXZ = Color.FromArgb(LanlaNor.Curve.CurveTangentColorXZ);

                // The check button colours are copied directly from the MyCheckButton statics,
                // with no conversion.
                MyCbx_Clr_Normal = MyCheckButton.MyCbx_Clr_Normal;
                MyCbx_Clr_Hover = MyCheckButton.MyCbx_Clr_Hover;
                MyCbx_Clr_LmbDown = MyCheckButton.MyCbx_Clr_LmbDown;
                MyCbx_Clr_Checked = MyCheckButton.MyCbx_Clr_Checked;
                MyCbx_Clr_Fore = MyCheckButton.MyCbx_Clr_Fore;

                BarBtnCheckedColor = MyCheckButton.BarBtnCheckedColor;

                // There are two parallel keystroke sets. The plain set has one button colour and
                // one key colour, the _UI set has two of each, and each set carries its own alpha
                // and icon scale.
                KeyStrokeColorCircle = ModelDesigner.KeyStrokeColorCircle;
                KeyStrokeColorBtns = ModelDesigner.KeyStrokeColorBtns;
                KeyStrokeColorKeys = ModelDesigner.KeyStrokeColorKeys;
                KeyStrokeColorAlpha = ModelDesigner.KeyStrokeColorAlpha;
                KeyStrokeIconScale = ModelDesigner.KeyStrokeIconScale;

                KeyStrokeColorCircle_UI = ModelDesigner.KeyStrokeColorCircle_UI;
                KeyStrokeColorBtns1_UI = ModelDesigner.KeyStrokeColorBtns1_UI;
                KeyStrokeColorBtns2_UI = ModelDesigner.KeyStrokeColorBtns2_UI;
                KeyStrokeColorKeys1_UI = ModelDesigner.KeyStrokeColorKeys1_UI;
                KeyStrokeColorKeys2_UI = ModelDesigner.KeyStrokeColorKeys2_UI;
                KeyStrokeColorAlpha_UI = ModelDesigner.KeyStrokeColorAlpha_UI;
                KeyStrokeIconScale_UI = ModelDesigner.KeyStrokeIconScale_UI;

                // The gizmo axis, pivot and rotation colours come first; the alphas for the
                // highlight, rotation sphere and rotation area follow as separate members.
                XColor = BaseGismo.XColor;
                YColor = BaseGismo.YColor;
                ZColor = BaseGismo.ZColor;
                PivotColor = BaseGismo.PivotColor;
                HighlightColor = BaseGismo.HighlightColor;
                RotationOuterCircleColor = BaseGismo.RotationOuterCircleColor;
                RotationSphereColor = BaseGismo.RotationSphereColor;
                RotationAreaColor = BaseGismo.RotationAreaColor;

                HighlightColorAlpha = BaseGismo.HighlightColorAlpha;
                RotationSphereColorAlpha = BaseGismo.RotationSphereColorAlpha;
                RotationAreaColorAlpha = BaseGismo.RotationAreaColorAlpha;

                // The radial menu font scale, family, style, size and item gap are copied
                // separately. The smart tips font scale is read from ScaleFontSet2.
                RadialMenuFontScale = RadialMenuUnit.RadialMenuItem.FontScaleSet;
                RadialMenuFontFamilyName = RadialMenuUnit.RadialMenuItem.FontFamilyName;
                RadialMenuFontStyle = RadialMenuUnit.RadialMenuItem.FontStyle;
                RadialMenuFontSize = RadialMenuUnit.RadialMenuItem.FontSize;
                RadialMenuItemGap = RadialMenuUnit.RadialMenuItem.ItemGap;
                SmartTipsSystemFontScale = SmartTipsSystem.ScaleFontSet2;

                ViewPortFontScale = AnimationDesignGraphicWindow.viewPortFontScaleSet;

                // These working copies are read from the same sources as the *OnStart snapshot at
                // the top, so the two agree when construction ends.
                viewPortBtnScale = My3DUtil.viewPortBtnScaleSet;
                menuItemScaleSet = My3DUtil.menuItemScaleSet;
                treeViewItemScaleSet = My3DUtil.treeViewItemScaleSet;
                tooltipScaleSet = My3DUtil.tooltipScaleSet;
                ToolbarScale = My3DUtil.ToolbarScale;

                OverallScale = My3DUtil.OverallScale;
                TextFontScale = My3DUtil.TextFontScale;
                HiddenDockPanelCaptionScale = My3DUtil.HiddenDockPanelCaptionScale;

                // The smart tips scale comes from SmartTipsScaleSet2, the second-numbered member,
                // matching the font scale above.
                RadialMenuScale = RadialMenuUnit.RadialMenuScaleSet;
                SmartTipsScale = SmartTipsSystem.SmartTipsScaleSet2;

                // AutoPopDelay is in milliseconds. Dividing by 1000 gives seconds, and adding 0.1
                // before truncation rounds up only within a tenth of a second of the next whole
                // number. For example, 4950 gives 5.05 and so 5, while 4800 gives 4.9 and so 4.
                TooltipElapseTime = (int)((AnimationDesignForm.toolTipController.AutoPopDelay / 1000f) + 0.1f);

                // Each viewport's angle is converted from radians to degrees and rounded half up.
                // For example, 0.7854 rad gives about 45.0, then 45.5, which truncates to 45.
                eyeViewAngle0 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[0].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle1 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[1].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle2 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[2].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle3 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[3].eyeViewAngleInternal) + 0.5f);

                // The near and far plane scales are statics on PresentTarget, shared by all four
                // viewports, unlike the per-viewport clipping values below.
                NearPlaneScale = AbstractGraphicWindow.PresentTarget.NearPlaneScale;
                FarPlaneScale = AbstractGraphicWindow.PresentTarget.FarPlaneScale;

                // Each usingUserClippingPlanes member holds the negation of the viewport's flag. A
                // viewport that uses user clipping planes is stored here as false, and the same
                // inversion applies to all four viewports.
                usingUserClippingPlanes0 = !graphicWindow.presentTargets[0].usingUserClippingPlanes;
                userNearViewPlanePos0 = graphicWindow.presentTargets[0].userNearViewPlanePos;
                userFarViewPlanePos0 = graphicWindow.presentTargets[0].userFarViewPlanePos;

                usingUserClippingPlanes1 = !graphicWindow.presentTargets[1].usingUserClippingPlanes;
                userNearViewPlanePos1 = graphicWindow.presentTargets[1].userNearViewPlanePos;
                userFarViewPlanePos1 = graphicWindow.presentTargets[1].userFarViewPlanePos;

                usingUserClippingPlanes2 = !graphicWindow.presentTargets[2].usingUserClippingPlanes;
                userNearViewPlanePos2 = graphicWindow.presentTargets[2].userNearViewPlanePos;
                userFarViewPlanePos2 = graphicWindow.presentTargets[2].userFarViewPlanePos;

                usingUserClippingPlanes3 = !graphicWindow.presentTargets[3].usingUserClippingPlanes;
                userNearViewPlanePos3 = graphicWindow.presentTargets[3].userNearViewPlanePos;
                userFarViewPlanePos3 = graphicWindow.presentTargets[3].userFarViewPlanePos;

                // Unlike the clipping flags above, these per-viewport flags are copied without
                // inversion.
                computeAutoFarClipPlaneBaseOnSceneObjects0 = graphicWindow.presentTargets[0].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects1 = graphicWindow.presentTargets[1].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects2 = graphicWindow.presentTargets[2].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects3 = graphicWindow.presentTargets[3].computeAutoFarClipPlaneBaseOnSceneObjects;

                // The corner gadget positions and the per-button navigation types come from the
                // window's viewCornerGadgetManager, with one member per gadget and per mouse
                // button.
                ViewCornerGadget1Position = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget1Position;
                ViewCornerGadget2Position = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget2Position;
                ViewCornerGadget3Position = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget3Position;
                ViewCornerGadget4Position = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget4Position;

                LMBViewNavigateType = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType;
                MMBViewNavigateType = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType;
                RMBViewNavigateType = ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType;

                // The user settings folder flags are statics on AnimationDesignForm.
                PortableUserSettingFolderEnabled = AnimationDesignForm.PortableUserSettingFolderEnabled;
                IsUserSettingFolderInAppStartupFolder = AnimationDesignForm.IsUserSettingFolderInAppStartupFolder;

                // CopyTo writes the elements into the form's own existing collections starting at
                // index 0, rather than sharing the designer's references. Each destination must
                // already exist and be long enough, or CopyTo throws.
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags.CopyTo(CycleManipulatorOrientationStyleFilterFlags, 0);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags.CopyTo(CycleManipulatorPositionStyleFilterFlags, 0);
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags.CopyTo(CycleObjectIndividualShadingFilterFlags, 0);
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags.CopyTo(CycleShadingFilterFlags, 0);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags.CopyTo(CycleObjectModeFilterFlags, 0);

                // This call runs only after every member above has been read, and after the
                // CheckedChanged handlers are attached.
                UpdateControlValuesWithUsedData();

                // The panel whose number matches the selected present target's index gets a
                // Fixed3D border, and the other three get FixedSingle. For example, index 2 raises
                // panelViewport2.
                switch (graphicWindow.selectedPresentTarget.index)
                {
                    case 0:
                        panelViewport0.BorderStyle = BorderStyle.Fixed3D;
                        panelViewport1.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport2.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport3.BorderStyle = BorderStyle.FixedSingle;
                        break;
                    case 1:
                        panelViewport0.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport1.BorderStyle = BorderStyle.Fixed3D;
                        panelViewport2.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport3.BorderStyle = BorderStyle.FixedSingle;
                        break;
                    case 2:
                        panelViewport0.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport1.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport2.BorderStyle = BorderStyle.Fixed3D;
                        panelViewport3.BorderStyle = BorderStyle.FixedSingle;
                        break;
                    case 3:
                        panelViewport0.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport1.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport2.BorderStyle = BorderStyle.FixedSingle;
                        panelViewport3.BorderStyle = BorderStyle.Fixed3D;
                        break;
                    // Any other index leaves all four panel borders as they were before this
                    // switch.
                    default:
                        break;
                }
            }
        }
    }
}
