/*
 * Builds the preference dialog for the animation design window by copying the current value of
 * each setting into a field of the form, before any control shows it. Most values come from static
 * members of the window, model designer, gizmo, curve, floor, radial menu and tooltip types, so
 * they are the same whichever window opened the form; the rest come from the window instance, its
 * model designer or its four viewports. The scale values are recorded twice, once as start values
 * and once as editable values. Only after every field is set does the constructor call
 * UpdateControlValuesWithUsedData. Last, it raises the border of the panel that matches the
 * selected viewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectWrite;



namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
         public partial class PreferenceFormDerived : PreferenceForm
        {
            /// <summary>
            /// Untyped Hashtable, so keys and values are object and any reader has to cast them.
            /// The constructor replaces this instance with a new empty table before anything in it
            /// runs.
            /// </summary>
            Hashtable tb_component_evenSpacingSubdCrease = new Hashtable();

            /// <summary>
            /// The steps run in a fixed order: make the tables, record the start scales, attach
            /// handlers, fill the multisample list, copy every setting into a field, push the
            /// fields to the controls, then mark the selected viewport. The window is reached as
            /// this.graphicWindow through casts, and in places through the parameter or
            /// aniGraphicWindow.
            /// </summary>
            public PreferenceFormDerived(BaseGraphicWindow graphicWindow,FrontOperationForm parentForm)
                : base(graphicWindow,parentForm)
            {
                // Each of the four crease subdivision tables gets a fresh empty Hashtable here,
                // before any later step in the constructor can read one.
                tb_component_evenSpacingSubdCrease = new Hashtable();
                tb_component_lockCreaseSubdivision = new Hashtable();
                tb_component_pinCreaseSubdivision = new Hashtable();
                tb_component_softenCreaseSubdivision = new Hashtable();

                // These seven start values come from the same My3DUtil sources as the editable
                // scale fields set further down. So right after construction each start value
                // equals its editable partner, and the form keeps the values it opened with while
                // the user edits the others.
                overallScaleOnStart = My3DUtil.OverallScale;
                textFontScaleOnStart = My3DUtil.TextFontScale;
                viewPortBtnScaleOnStart = My3DUtil.viewPortBtnScaleSet;
                menuScaleOnStart = My3DUtil.menuItemScaleSet;
                treeViewScaleOnStart = My3DUtil.treeViewItemScaleSet;
                tooltipsScaleOnStart = My3DUtil.tooltipScaleSet;
                ToolbarScaleOnStart = My3DUtil.ToolbarScale;

                // Sets the shared static flag on UserToolWindowControl as soon as the dialog is
                // built, before the user has changed anything.
                UserToolWindowControl.ButtonSettingChanged = true;

                // The handler is attached before UpdateControlValuesWithUsedData runs. Any change
                // that call makes to this checkbox's Checked state therefore raises the handler
                // during construction.
                cbxUsingSavedManualTransform.CheckedChanged += new EventHandler(cbxUsingSavedManualTransform_CheckedChanged);

                // Subscribes the form's own FormClosed handler, so that handler runs each time
                // this dialog instance closes.
                FormClosed += PreferenceFormDerived_FormClosed;

                // Adds 17 items by casting the ints 0 through 16 to the Direct3D 9 MultisampleType
                // enum. Each item's index in the list equals its numeric enum value, so index 4
                // holds (MultisampleType)4.
                for (int i = 0; i < 17; i++)
                {
                    cmbxMultisampleType.Items.Add((MultisampleType)i);
                }
                // Adding 0.5f and then casting rounds half up for values of zero or more. For
                // example, 4.5f gives 5 and 4.49f gives 4. A negative value is truncated toward
                // zero instead: -1.7f becomes -1.2f and then -1.
                selectionRadius = (int)(My3DUtil.mouseSelectionAllowanceSet + 0.5f);
                // The snapping and manipulator tolerances are copied as they are, with no
                // rounding, unlike the selection radius above.
                snappingTolerance = AnimationDesignGraphicWindow.snappingToleranceSet;
                ManipulatorTolerance = BaseGismo.ManipulatorToleranceSet;
                // These are static members of AbstractGraphicWindow, so every graphic window
                // shares them, and the form reads the same values no matter which window created
                // it.
                MultiThreadingDisabled = AbstractGraphicWindow.MultiThreadingDisabled;
                DirectionalOrthgraphicViewRotationLocked = AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked;
                IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView;
                UseStylusPressure = AbstractGraphicWindow.UseStylusPressure;
                sudivisionSmoothingSameAsBaseMesh = AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh;
         
                evenEdgeSpacingOnCreaseSubdivision = AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision;
                CameraRenderingEnabled = AnimationDesignGraphicWindow.CameraRenderingEnabled;

                // The view-type setting is read from AbstractGraphicWindow.PresentTarget and the
                // trackball flag from CursorClerk, rather than from a single viewport.
                IndividualViewTypeViewSettingsEnabled = AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled;
                IsTrackBallStyleRotation = AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation;

                // Each cursor axis has a transforming flag and a separate invert flag, and both
                // are copied.
                cursorLeftRightTransforming = AnimationDesignGraphicWindow.cursorLeftRightTransforming;
                cursorLeftRightTransformingInvert = AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert;

                cursorUpDownTransforming = AnimationDesignGraphicWindow.cursorUpDownTransforming;
                cursorUpDownTransformingInvert = AnimationDesignGraphicWindow.cursorUpDownTransformingInvert;

                LeftZoomOut = AbstractGraphicWindow.LeftZoomOut;
                UpZoomOut = AbstractGraphicWindow.UpZoomOut;

                // This cast throws InvalidCastException if the base form's window is not an
                // AnimationDesignGraphicWindow. The same cast is repeated on each of the lines
                // that read the model designer instance.
                IsLassoDefaultSelectionStyle = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.IsLassoDefaultSelectionStyle;
                LoadViewportLayoutFromFile = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.LoadViewportLayoutFromFile;
                LoadLightSettingsFromFile = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.LoadLightSettingsFromFile;
                UsingSavedManualTransform = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.UsingSavedManualTransform;
                ClearViewportLayoutOnNewScene = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.ClearViewportLayoutOnNewScene;
                ClearClipboardOnShutDown = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.ClearClipboardOnShutDown;
                KeepSceneHierarchyInSceneExplorer = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.KeepSceneHierarchyInSceneExplorer;
                KeepSteppingsInfoInManipulationWindwo = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo;
                KeepObjectListInSceneExplorer = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.KeepObjectListInSceneExplorer;
                KeepRetopoInSceneExplorer = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.KeepRetopoInSceneExplorer;

                // Read through aniGraphicWindow rather than the cast. Its CheckedChanged handler
                // is attached right after the value is copied and before the controls are filled,
                // so a change to the checkbox during filling can raise it.
                ProportionalSubobjectSlide = aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide;
                cbxProportionalSubobjectSlide.CheckedChanged += cbxProportionalSubobjectSlide_CheckedChanged;
                // The angle goes through the same half-up rounding as the selection radius, so
                // 30.6f becomes 31 and 30.4f becomes 30.
                hardEdgeThresholdAngle = (int)(AnimationDesignGraphicWindow.hardEdgeThresholdAngle + 0.5f);

                DrawMeshAutoWeldThreshold = AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold;
                // A NaN or infinite threshold is replaced by 0, so the form never holds a
                // non-finite value. For example, float.PositiveInfinity shows up as 0. Only the
                // form's copy changes here; the static on AnimationDesignGraphicWindow is left as
                // it is.
                if (float.IsNaN(DrawMeshAutoWeldThreshold) || float.IsInfinity(DrawMeshAutoWeldThreshold))
                {
                    DrawMeshAutoWeldThreshold = 0;
                }
                // Unlike the weld threshold above, this angle is copied with no finite check.
                PolygonExtrusionAutoWeldThreshAngle = ModelDesigner.PolygonExtrusionAutoWeldThreshAngle;

                // Vertex size, edge widths and highlight widths are copied as they are from
                // statics on AnimationDesignGraphicWindow, with no rounding or range check.
                vertexSize = AnimationDesignGraphicWindow.vertexSizeSet;
                edgeWidthSelectedMesh = AnimationDesignGraphicWindow.edgeWidthSelectedMesh;
                edgeWidthUnselectedMesh = AnimationDesignGraphicWindow.edgeWidthUnselectedMesh;
                edgeWidthOneMinEdgeNumber = AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber;

                highlightEdgeWidth = AnimationDesignGraphicWindow.highlightEdgeWidth;
                highlightHardOpenEdgeWidth = AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth;
                FileSnapShotSize = AnimationDesignGraphicWindow.FileSnapShotSize;

                // The cube map resolution is a static on Character, so it is shared by every
                // Character.
                CubeMapResolution = Character.CubeMapResolution;

                DrawMeshMaskSize = AnimationDesignGraphicWindow.DrawMeshMaskSize;

                // Curve width and spline size settings are statics on Curve and apply to every
                // curve.
                CurveSelectionWidth = Curve.CurveSelectionWidth;
                CurveUnselectionWidth = Curve.CurveUnselectionWidth;

                BGImgTransparency = ViewPortBackgroundImage.BGImgTransparency;

                SplineVertexSize = Curve.SplineVertexSizeSet;
                SplineTangentSize = Curve.SplineTangentSizeSet;

                viewSpinCircleVisible = AnimationDesignGraphicWindow.viewSpinCircleVisible;

                zoomAtCursor = AbstractGraphicWindow.zoomAtCursor;
                ToolTipEnabled = AbstractGraphicWindow.ToolTipEnabled;
                MoveGizmoToScreenCenterIsOffSight = BaseGismo.MoveGizmoToScreenCenterIsOffSight;

                // Most of these flags are statics, but the viewport label and active tool name
                // flags are read from the window instance through the cast.
                LoadDefaultSettingsOnStart = AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart;
                ViewportVewTypeLablesVisible = ((AnimationDesignGraphicWindow)this.graphicWindow).ViewportVewTypeLablesVisible;
                ActiveToolNameViewportDisplayEnabled = ((AnimationDesignGraphicWindow)this.graphicWindow).ActiveToolNameViewportDisplayEnabled;
                ActiveToolNameViewportDisplayNearPivot = AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayNearPivot;
                DropStreamLineToolByKeyWillActivateLastStreamLineTool = AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool;

                ShowHUDInbiggestViewport = AbstractGraphicWindow.ShowHUDInbiggestViewport;
                OrthographicViewportGradientBackColorEnabled = AnimationDesignGraphicWindow.OrthographicViewportGradientBackColorEnabled;
                
                WindowDockingDisabled = AnimationDesignGraphicWindow.WindowDockingDisabled;
                // Set to the constant false instead of being copied from a stored setting, so the
                // form opens with it off each time.
                MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;
                TemporarySnappingHotKeyStickyEnabled = AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled;
                LMBRMBPanView = AbstractGraphicWindow.LMBRMBPanView;
                KeyNMBPanView = AbstractGraphicWindow.KeyNMBPanView;
                UseKeylessContextualSelectionOperator = AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator;
                ActivateViewportOnMouseEnter = AbstractGraphicWindow.ActivateViewportOnMouseEnter;
                UserToolWindowCustomizeEnabled = UserToolWindowControl.UserToolWindowCustomizeEnabled;

                // Both values come from statics on the nested type
                // ModelDesigner.StreamLineBasicTool.
                OnNoActionMouseUpReversed = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed;
                OnNoActionMouseUpReversedHotKey = ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey;
                HideImagePlaneUIInPlaneTool = AnimationDesignGraphicWindow.HideImagePlaneUIInPlaneTool;
                AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible;

                LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled;

                ReplaceMainMenuWithMenuStrip = GraphicForm.ReplaceMainMenuWithMenuStrip;

                SaveFileSnapShotFileEnabled = AnimationDesignGraphicWindow.SaveFileSnapShotFileEnabled;
                SaveBGImageWithFile = AnimationDesignGraphicWindow.SaveBGImageWithFile;

                // The frozen-object snapping flag is a static on CharacterHolder.
                SnapToFrozenObjectEnabled = CharacterHolder.SnapToFrozenObjectEnabled;

                // The orthographic grid uses an interval, a count of intervals, a minimum screen
                // interval and a flag that turns off automatic shrinking.
                orthgraphicGridInterval = AnimationDesignGraphicWindow.orthgraphicGridInterval;
                orthgraphicGridNumIntervals = AnimationDesignGraphicWindow.orthgraphicGridNumIntervals;
                OrthgraphicGridMinScrnInterval = AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval;
                OrthgraphicGridIntervalAutoShrinkDisabled = AnimationDesignGraphicWindow.OrthgraphicGridIntervalAutoShrinkDisabled;

                // The floor grid and the workplane grid below are described by the same three
                // values: an interval, a number of major strides and a number of intervals per
                // major stride.
                FloorGridInterval = Floor.FloorGridInterval;
                NumMajorStride = Floor.NumMajorStride;
                NumIntervalsPerMajorStride = Floor.NumIntervalsPerMajorStride;

                WorkplaneGridInterval = Floor.GridIntervalWorkplane;
                NumMajorStrideWorkplane = Floor.NumMajorStrideWorkplane;
                NumIntervalsPerMajorStrideWorkplane = Floor.NumIntervalsPerMajorStrideWorkplane;

                // Rotation gizmo scale, manipulator size, its default and pivot size are all
                // statics on BaseGismo.
                RotationGizmoScale = BaseGismo.RotationGizmoScale;
                ManipulatorSize = BaseGismo.ManipulatorSizeSet;
                ManipulatorSizeDefault = BaseGismo.ManipulatorSizeDefaultSet;
                PivotManipulatorSize = BaseGismo.PivotManipulatorSize;

                AutoSubDCreaseWeight = BaseCharacterHolder.AutoSubDCreaseWeight;

                MouseWheelSpeed = AbstractGraphicWindow.MouseWheelSpeed;

                // The form field extrudeThreshold is filled from
                // MinMouseMoveExtrusionThresholdSet; the two names differ, but they hold the same
                // value.
                extrudeThreshold = ModelDesigner.MinMouseMoveExtrusionThresholdSet;

                // The startup subdivision level, polygon cap and level cap are statics on
                // ModelDesigner, so all designers share them.
                startupSubdivisionLevel = ModelDesigner.startupSubdivisionLevel;
                MaxSubdPolyNumber = ModelDesigner.MaxSubdPolyNumber;
                SubdivisionIncreaseCapLevel = ModelDesigner.SubdivisionIncreaseCapLevel;

                // The auto-save interval, file count and on/off flag are copied together.
                AutoSaveTimeInterval = ModelDesigner.AutoSaveTimeInterval;
                MaxNumAutoSaveFiles = ModelDesigner.MaxNumAutoSaveFiles;
                AutoSaveEnabled = ModelDesigner.AutoSaveEnabled;

                SelectSimilarThreshold = ModelDesigner.SelectSimilarThreshold;
                SelectSimilarThresholdNormal = ModelDesigner.SelectSimilarThresholdNormal;

                // All three speeds are statics on AbstractGraphicWindow, shared by every window.
                fineTransformNavigateSpeed = AbstractGraphicWindow.fineTransformNavigateSpeed;
                tweakSpeed = AbstractGraphicWindow.tweakSpeed;
                fineNavigateSpeed = AbstractGraphicWindow.fineNavigateSpeed;

                StreamLineDelayEventTiming = ModelDesigner.StreamLineDelayEventTiming;
                StreamLineClickEventTiming = ModelDesigner.StreamLineClickEventTiming;
                StreamLineMBEventTiming = ModelDesigner.StreamLineMBEventTiming;

                // Each of these four flags says whether its selection gesture moves from the
                // middle to the left mouse button.
                SwitchMarqueeSelectThroughFromMMBToLMB = ModelDesigner.SwitchMarqueeSelectThroughFromMMBToLMB;
                SwitchPaintSelectFromMMBToLMB = ModelDesigner.SwitchPaintSelectFromMMBToLMB;
                SwitchSimilarFacingSelectFromMMBToLMB = ModelDesigner.SwitchSimilarFacingSelectFromMMBToLMB;
                SwitchObjectCycleSelectionFromMMBToLMB = ModelDesigner.SwitchObjectCycleSelectionFromMMBToLMB;
                
                MatCapAssignmentUndoRedoEnabled = ModelDesigner.MatCapAssignmentUndoRedoEnabled;
                MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;

                // These two values and the hierarchy selection sync below are read from the model
                // designer instance, while the flags around them are ModelDesigner statics.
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

                // The retopo Z offset is a static on Character.
                RetopoZOffset = Character.RetopoZOffset;

                // The stored type is matched against the list filled with values 0 to 16 at the
                // top of the constructor.
                MultisampleType = AbstractGraphicWindow.MultisampleType;
                MultisampleQuality = AbstractGraphicWindow.MultisampleQuality;

                // The three marquee values are statics on SquareVertexSelection.
                SquareMarqueeDefaultBehaviour = SquareVertexSelection.DefaultBehaviour;
                SquareMarqueeLeftToRightWindow = SquareVertexSelection.LeftToRightWindow;
                SquareMarqueeRightToLeftWindow = SquareVertexSelection.RightToLeftWindow;



                // setting tab,   unit page,
                useGenericUnit = AbstractGraphicWindow.useGenericUnit;
                // Five unit flags but only four scales are copied: the generic unit has no scale
                // value here.
                useMeterUnit = AbstractGraphicWindow.useMeterUnit;
                useInchUnit = AbstractGraphicWindow.useInchUnit;
                useCMUnit = AbstractGraphicWindow.useCentimeterUnit;
                useMMUnit = AbstractGraphicWindow.useMillimeterUnit;

                meterUnitScale = AbstractGraphicWindow.meterUnitScale;
                inchUnitScale = AbstractGraphicWindow.inchUnitScale;
                cmUnitScale = AbstractGraphicWindow.centimeterUnitScale;
                mmUnitScale = AbstractGraphicWindow.millimeterUnitScale;

                // The default number of decimal places is a static on My3DUtil.
                DefaultPresentDecimalPlaces = My3DUtil.DefaultPresentDecimalPlaces;

                // setting tab,   screen  color page
                sceneWindowBackColor1 = graphicWindow.sceneWindowBackColor1;
                // Here graphicWindow is the constructor parameter, not this.graphicWindow, because
                // the parameter name hides the member of the same name. The three pairs hold the
                // active, preview and inactive background colors.
                sceneWindowBackColor2 = graphicWindow.sceneWindowBackColor2;

                sceneWindowBackColor1Preview = graphicWindow.sceneWindowBackColor1Preview;
                sceneWindowBackColor2Preview = graphicWindow.sceneWindowBackColor2Preview;

                sceneWindowBackColor1Inactive = graphicWindow.sceneWindowBackColor1Inactive;
                sceneWindowBackColor2Inactive = graphicWindow.sceneWindowBackColor2Inactive;

                FogColor = Character.FogColor;

                // The viewport border highlight color, the scheme and the dock hide speed are read
                // from mainForm, which is not one of the types above.
                ViewportBorderHighlightColor = mainForm.viewportBorderColor;

                // Form colors come from GraphicForm's static color scheme, not from this form's
                // own colors.
                formBackColor = GraphicForm.formColorScheme.controlBackColor;
                formForeColor = GraphicForm.formColorScheme.controlForeColor;

                DxpScheme = mainForm.DxpScheme;

                dockHideSpeed = mainForm.dockHideSpeed;

                // The visual style and dark scheme flags are statics on GraphicForm.
                useVisualStyle = GraphicForm.UseVisualStyle;
                useVisualStyleBackColor = GraphicForm.UseVisualStyleBackColor;
                IsDarkScheme = GraphicForm.IsDarkScheme;

                // setting tab,   Basic Color page
                primitiveObjectColor = AnimationDesignGraphicWindow.primitiveObjectColor;
                // These colors are assigned directly, so their sources already hold Color values.
                // Some come from AnimationDesignGraphicWindow and some from AbstractGraphicWindow.
                modelVertexColor = AnimationDesignGraphicWindow.modelVertexColor;
                modelSelectionColor = AnimationDesignGraphicWindow.modelSelectionColor;
                modelSoftColor = AnimationDesignGraphicWindow.modelSoftColor;
                modelSoftColor2 = AnimationDesignGraphicWindow.modelSoftColor2;
                modelHighlightColor = AbstractGraphicWindow.modelHighlightColor;
                modelHighlightColor2 = AbstractGraphicWindow.modelHighlightColor2;
                modelBackFaceColor = AnimationDesignGraphicWindow.modelBackFaceColor;
                modelSilhouetteColor = AbstractGraphicWindow.modelSilhouetteColor;

                // With a single argument, Color.FromArgb is the int overload, so these statics
                // store packed 32-bit ARGB values: alpha in the top 8 bits, then red, green and
                // blue. Each grid's alpha is also kept as a separate value.
                GridColor1 = Color.FromArgb(AbstractGraphicWindow.GridColor1);
                GridColor2 = Color.FromArgb(AbstractGraphicWindow.GridColor2);
                GridColor3 = Color.FromArgb(AbstractGraphicWindow.GridColor3);
                ViewGridAlpha = AbstractGraphicWindow.ViewGridAlpha;

                // The floor colors are packed ints on AbstractGraphicWindow, but the floor alpha
                // comes from Floor.
                FloorColor1 = Color.FromArgb(AbstractGraphicWindow.FloorColor1);
                FloorColor2 = Color.FromArgb(AbstractGraphicWindow.FloorColor2);
                FloorColor3 = Color.FromArgb(AbstractGraphicWindow.FloorColor3);
                FloorGridAlpha = Floor.FloorGridAlpha;

                // The workplane colors follow the same split, with packed ints on
                // AbstractGraphicWindow and the alpha on Floor.
                WorkplaneColor1 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor1);
                WorkplaneColor2 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor2);
                WorkplaneColor3 = Color.FromArgb(AbstractGraphicWindow.WorkplaneColor3);
                WorkplaneGridAlpha = Floor.WorkplaneGridAlpha;


                // The back and fore colors, each in a normal and a highlight form, plus the
                // opacity, are statics on the nested RadialMenuItem type, so every radial menu
                // item shares them.
                RadialMenuBackColor1 = RadialMenuUnit.RadialMenuItem.fixedBackColor;
                RadialMenuBackColor2 = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor;
                RadialMenuForeColor1 = RadialMenuUnit.RadialMenuItem.fixedForeColor;
                RadialMenuForeColor2 = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor;
                RadialMenuItemOpacity = RadialMenuUnit.RadialMenuItem.Opacity;

                // The smart tip colors are assigned directly, with no unpacking.
                SmartTipsBackColor1 = SmartTipsSystem.SmartTipsBackColor1;
                SmartTipsBackColor2 = SmartTipsSystem.SmartTipsBackColor2;
                SmartTipsTextColor = SmartTipsSystem.SmartTipsTextColor;
                SmartTipsBackColorHighlight = SmartTipsSystem.SmartTipsBackColorHighlight;
                SmartTipsTextColorHighlight = SmartTipsSystem.SmartTipsTextColorHighlight;

                // The source's name differs from the field name; it is unpacked from an int.
                TransformationValueDisplayColor = Color.FromArgb(AbstractGraphicWindow.clrTransformationValueDisplay);

                // These two are read from the window instance through aniGraphicWindow, not from a
                // static, and are unpacked from ints.
                clrKeyStates = Color.FromArgb(aniGraphicWindow.clrKeyStates);
                clrLastExecutedCommand = Color.FromArgb(aniGraphicWindow.clrLastExecutedCommand);
               
                HUDColor = AbstractGraphicWindow.HUDColor;

                TreeNodeCheckColor = AnimationDesignGraphicWindow.TreeNodeCheckColor;

                MarqueeSelectionColor = AnimationDesignGraphicWindow.MarqueeSelectionColor;
                BrushCursorColor = AnimationDesignGraphicWindow.BrushCursorColor;

                // The hierarchy line color is unpacked from an int, while its alpha and arrow size
                // are kept as separate values.
                HierarchyLineColor = Color.FromArgb(ModelDesigner.HierarchyLineColor);
                HierarchyLineColorAlpha = ModelDesigner.HierarchyLineColorAlpha;
                HierarchArrowSize = ModelDesigner.HierarchArrowSizeSet;

                // The axis colors are packed ints, while the axis alpha and width are separate
                // values.
                GridAxisColorX = Color.FromArgb(ModelDesigner.GridAxisColorX);
                GridAxisColorY = Color.FromArgb(ModelDesigner.GridAxisColorY);
                GridAxisColorZ = Color.FromArgb(ModelDesigner.GridAxisColorZ);
                GridAxisAlpha = ModelDesigner.GridAxisAlpha;
                GridAxisWidth = ModelDesigner.GridAxisWidthSet;

                EdgeColorInObjectMode = Color.FromArgb(ModelDesigner.EdgeColorInObjectMode);
                EdgeColorInObjectModeInactive = Color.FromArgb(ModelDesigner.EdgeColorInObjectModeInactive);

                // The normal and instance edge colors each come as two colors plus an inactive
                // color, and all are unpacked from ints.
                EdgeNormalColor1 = Color.FromArgb(ModelDesigner.EdgeNormalColor1);
                EdgeNormalColor2 = Color.FromArgb(ModelDesigner.EdgeNormalColor2);
                EdgeNormalColorInactive = Color.FromArgb(ModelDesigner.EdgeNormalColorInactive);

                EdgeNormalColor1Instance = Color.FromArgb(ModelDesigner.EdgeNormalColor1Instance);
                EdgeNormalColor2Instance = Color.FromArgb(ModelDesigner.EdgeNormalColor2Instance);
                EdgeNormalColorInactiveInstance = Color.FromArgb(ModelDesigner.EdgeNormalColorInactiveInstance);

                EdgeColorFreeze = Color.FromArgb(ModelDesigner.EdgeColorFreeze);
                // From here on the ModelDesigner edge colors are assigned directly, except the UV
                // seam and guide line colors. The field HardEdgeColor2 is filled from
                // HardenSoftenFlaggedEdgeColor.
                OpenEdgeColor = ModelDesigner.OpenEdgeColor;
                HardEdgeColor2 = ModelDesigner.HardenSoftenFlaggedEdgeColor;
                HardEdgeColor = ModelDesigner.HardEdgeColor;
                HardEdgeColorInactive = ModelDesigner.HardEdgeColorInactive;
                CreationEdgeColor = ModelDesigner.CreationEdgeColor;

                EdgeUVSeamColor = Color.FromArgb(ModelDesigner.EdgeUVSeamColor);
                CreaseEdgeThickColor = ModelDesigner.CreaseEdgeThickColor;
                CreaseEdgeThinColor = ModelDesigner.CreaseEdgeThinColor;

                GuidLineColor = Color.FromArgb(ModelDesigner.GuidLineColor);

                // Every curve color on Curve is a packed int and is unpacked with FromArgb.
                CurveLineColor = Color.FromArgb(Curve.CurveLineColor);
                CurveLineColorSelected = Color.FromArgb(Curve.CurveLineColorSelected);
                CurveLineColorSelected2 = Color.FromArgb(Curve.CurveLineColorSelected2);
                CurveLineHighLightColor = Color.FromArgb(Curve.CurveLineHighLightColor);
                CurveGuideLineColor = Color.FromArgb(Curve.CurveGuideLineColor);
                CurveGuideLineHighlightColor = Color.FromArgb(Curve.CurveGuideLineHighlightColor);
                CurvePointColorActive = Color.FromArgb(Curve.CurvePointColorActive);
                CurvePointColorInactive = Color.FromArgb(Curve.CurvePointColorInactive);
                CurvePointColorSelected = Color.FromArgb(Curve.CurvePointColorSelected);
                CurveTangentColorY = Color.FromArgb(Curve.CurveTangentColorY);
                CurveTangentColorXZ = Color.FromArgb(Curve.CurveTangentColorXZ);

                // The check button colors are statics on MyCheckButton and are assigned directly.
                MyCbx_Clr_Normal = MyCheckButton.MyCbx_Clr_Normal;
                MyCbx_Clr_Hover = MyCheckButton.MyCbx_Clr_Hover;
                MyCbx_Clr_LmbDown = MyCheckButton.MyCbx_Clr_LmbDown;
                MyCbx_Clr_Checked = MyCheckButton.MyCbx_Clr_Checked;
                MyCbx_Clr_Fore = MyCheckButton.MyCbx_Clr_Fore;
                BarBtnCheckedColor = MyCheckButton.BarBtnCheckedColor;

                // The key stroke display has two sets of values: the plain set here, and the _UI
                // set below with two colors each for buttons and keys.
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

                // The gizmo axis, pivot and rotation colors are statics on BaseGismo, with three
                // alphas kept apart from them.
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

                // Radial menu font scale, family, style, size and item gap are copied from statics
                // on RadialMenuItem.
                RadialMenuFontScale = RadialMenuUnit.RadialMenuItem.FontScaleSet;
                RadialMenuFontFamilyName = RadialMenuUnit.RadialMenuItem.FontFamilyName;
                RadialMenuFontStyle = RadialMenuUnit.RadialMenuItem.FontStyle;
                RadialMenuFontSize = RadialMenuUnit.RadialMenuItem.FontSize;
                RadialMenuItemGap = RadialMenuUnit.RadialMenuItem.ItemGap;

                // The smart tips font scale comes from ScaleFontSet2.
                SmartTipsSystemFontScale = SmartTipsSystem.ScaleFontSet2;

                ViewPortFontScale = AnimationDesignGraphicWindow.viewPortFontScaleSet;

                // setting page  Scale Page
                viewPortBtnScale = My3DUtil.viewPortBtnScaleSet;
                menuItemScaleSet = My3DUtil.menuItemScaleSet;
                treeViewItemScaleSet = My3DUtil.treeViewItemScaleSet;
                tooltipScaleSet = My3DUtil.tooltipScaleSet;
                ToolbarScale = My3DUtil.ToolbarScale;

                OverallScale = My3DUtil.OverallScale;

                TextFontScale = My3DUtil.TextFontScale;

                // The hidden dock panel caption scale comes from My3DUtil, while the radial menu
                // and smart tips scales come from their own types.
                HiddenDockPanelCaptionScale = My3DUtil.HiddenDockPanelCaptionScale;

                RadialMenuScale = RadialMenuUnit.RadialMenuScaleSet;

                SmartTipsScale = SmartTipsSystem.SmartTipsScaleSet2;

                // The delay is divided by 1000, raised by 0.1 and truncated, so it rounds up only
                // when it is within 100 of the next thousand. For example, 5000 gives 5, 4950
                // gives 5.05 and then 5, and 4899 gives 4.999 and then 4.
                TooltipElapseTime = (int)(AnimationDesignForm.toolTipController.AutoPopDelay / 1000f + 0.1f);

                // setting page, Camera page,

                eyeViewAngle0 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[0].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle1 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[1].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle2 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[2].eyeViewAngleInternal) + 0.5f);
                eyeViewAngle3 = (int)(Geometry.RadianToDegree(graphicWindow.presentTargets[3].eyeViewAngleInternal) + 0.5f);

                // The near and far plane scales are statics on PresentTarget, so all four
                // viewports share them, unlike the per-viewport values below.
                NearPlaneScale = PresentTarget.NearPlaneScale;
                FarPlaneScale = PresentTarget.FarPlaneScale;

                // Each form flag is the negation of its viewport's usingUserClippingPlanes. A
                // viewport that uses user clipping planes therefore gives false here. The near and
                // far positions are copied as they are.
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

                // The automatic far clip flag is copied as it is for each of the four viewports,
                // with no negation.
                computeAutoFarClipPlaneBaseOnSceneObjects0 = graphicWindow.presentTargets[0].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects1 = graphicWindow.presentTargets[1].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects2 = graphicWindow.presentTargets[2].computeAutoFarClipPlaneBaseOnSceneObjects;
                computeAutoFarClipPlaneBaseOnSceneObjects3 = graphicWindow.presentTargets[3].computeAutoFarClipPlaneBaseOnSceneObjects;
                
                // The four corner gadget positions and the three mouse button navigation types
                // come from the window's viewCornerGadgetManager, reached through the cast.
                ViewCornerGadget1Position = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.ViewCornerGadget1Position;
                ViewCornerGadget2Position = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.ViewCornerGadget2Position;
                ViewCornerGadget3Position = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.ViewCornerGadget3Position;
                ViewCornerGadget4Position = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.ViewCornerGadget4Position;

                LMBViewNavigateType = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.LMBViewNavigateType;
                MMBViewNavigateType = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.MMBViewNavigateType;
                RMBViewNavigateType = ((AnimationDesignGraphicWindow)this.graphicWindow).viewCornerGadgetManager.RMBViewNavigateType;

                // The two user setting folder flags are statics on AnimationDesignForm.
                PortableUserSettingFolderEnabled=AnimationDesignForm.PortableUserSettingFolderEnabled;
                IsUserSettingFolderInAppStartupFolder = AnimationDesignForm.IsUserSettingFolderInAppStartupFolder;

                // CopyTo writes the designer's elements into the form's own array, starting at
                // index 0. That array must already exist and have room for every element, or
                // CopyTo throws. Later edits to the form's elements leave the designer's array
                // unchanged.
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags.CopyTo(CycleManipulatorOrientationStyleFilterFlags, 0);

                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags.CopyTo(CycleManipulatorPositionStyleFilterFlags, 0);

                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags.CopyTo(CycleObjectIndividualShadingFilterFlags, 0);

                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags.CopyTo(CycleShadingFilterFlags, 0);

                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags.CopyTo(CycleObjectModeFilterFlags, 0);

                // Called only after every field above is set, so whatever it reads holds the
                // values from this opening.
                UpdateControlValuesWithUsedData();

                // The selected viewport's panel gets a Fixed3D border and the other three get
                // FixedSingle. For example, index 2 raises panelViewport2 only. An index outside 0
                // to 3 matches no case, and all four borders keep their earlier style.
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
                }
            }
        }


    }
}
