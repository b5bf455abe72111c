/*
 * Copies the values of the preference form's controls into the settings they govern: static fields
 * of the graphic window classes, gizmos, curves, radial menu, smart tips and buttons, and instance
 * members of the model designer, view-corner gadget manager and main form. Control reads and
 * settings writes alternate in order, with refresh handlers called after the group of values they
 * depend on. Costly rebuilds (subdivision, matcap device objects, device change, brush cursors)
 * run only when the new control value differs from the stored one. Parse and other failures are
 * swallowed or, in debug mode, shown in a message box. Two folder flags are also written to the
 * current user's registry, and the model designer is told about the change last.
 */
using System;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Drawing;
using DevExpress.XtraBars.Customization;
using Microsoft.Win32;

using System.Security.AccessControl;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Only the nested PreferenceFormDerived member appears here; it writes the enclosing window's
    /// static settings by class name rather than through an instance.
    /// </summary>
    public class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Derives from PreferenceForm and relies on its fields graphicWindow, aniGraphicWindow and
        /// mainForm, along with the control fields read below.
        /// </summary>
        public class PreferenceFormDerived : PreferenceForm
        {
            /// <summary>
            /// Reads each control and writes its value to the matching setting, so after it returns
            /// the running settings match what the dialog shows. The graphicWindow field is cast to
            /// AnimationDesignGraphicWindow many times to reach modelDesigner and
            /// viewCornerGadgetManager, while aniGraphicWindow is used directly for other
            /// modelDesigner members. Where a later call reads a value set earlier (tooltip
            /// activation, steppings transfer, grid update, final OnPreferenceChanged), the
            /// assignment comes first, so steps should not be reordered without checking those
            /// readers.
            /// </summary>
            private void ApplyUsingDataWithControlValues()
            {
                // Runs before any control values are copied, so it sees the settings as they were
                // before this apply.
                mainForm.SetTooBarIconSize();

                // The cast to int truncates toward zero, so a spin value of 4.9 becomes a 4-pixel
                // selection allowance.
                My3DUtil.mouseSelectionAllowanceSet = (int)nudSelectionRadius.Value;
                AnimationDesignGraphicWindow.snappingToleranceSet = (int)nudSnappingTolerance.Value;
                BaseGismo.ManipulatorToleranceSet = (int)nudManipulatorTolerance.Value;
                // The following checkboxes map one to one onto static flags of
                // AbstractGraphicWindow, which every graphic window sharing that base class reads.
                AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked = cbxOrthographicRotationLocked.Checked;
                AbstractGraphicWindow.MultiThreadingDisabled = cbxMultiThreadingDisabled.Checked;
                AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView = cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Checked;
                AbstractGraphicWindow.UseStylusPressure = cbxUseStylusPressure.Checked;
                // The subdivision is refreshed only when the smoothing flag actually changes,
                // because RefreshObjectSubdivision rebuilds subdivided objects and is costly to
                // run on every apply.
                if (AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh != cbxSubdivisionSmoothing.Checked)
                {
                    // The static flag is stored before RefreshObjectSubdivision runs, so the
                    // refresh sees the new value; this call passes true as its first argument,
                    // while the even-spacing branch below passes false.
                    AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh = cbxSubdivisionSmoothing.Checked;
                    (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.RefreshObjectSubdivision(true, tb_component_evenSpacingSubdCrease);
                }
                // Same change test as above, for even edge spacing on crease subdivision; when
                // both flags change, RefreshObjectSubdivision runs twice, once per branch.
                if (AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision != cbxEvenEdgeSpacingOnCreaseSubdivision.Checked)
                {
                    AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision = cbxEvenEdgeSpacingOnCreaseSubdivision.Checked;
                    (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.RefreshObjectSubdivision(false, tb_component_evenSpacingSubdCrease);
                }
                // Camera rendering, per-view-type settings and trackball rotation are set with no
                // refresh call, so the code reading them picks up the new values on its next use.
                AnimationDesignGraphicWindow.CameraRenderingEnabled = cbxCameraRenderingEnabled.Checked;
                AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled = cbxIndividualViewTypeViewSettingsEnabled.Checked;
                AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = cbxIsTrackBallStyleRotation.Checked;
                // The four cursor-direction flags come from radio buttons, so at most one in each
                // group is true; each is copied as it stands rather than derived from the others.
                AnimationDesignGraphicWindow.cursorLeftRightTransforming = rdbCursorLeftRightTransforming.Checked;
                AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert = rdbCursorLeftRightTransformingInvert.Checked;
                AnimationDesignGraphicWindow.cursorUpDownTransforming = rdbCursorUpDownTransforming.Checked;
                AnimationDesignGraphicWindow.cursorUpDownTransformingInvert = rdbCursorUpDownTransformingInvert.Checked;
                // Zoom direction flags for dragging left and up, also taken straight from radio
                // buttons.
                AbstractGraphicWindow.LeftZoomOut = rdbLeftZoomOut.Checked;
                AbstractGraphicWindow.UpZoomOut = rdbUpZoomOut.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.IsLassoDefaultSelectionStyle = cbxLassoIsDefaultSelectionStyle.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.LoadViewportLayoutFromFile = cbxLoadViewportLayoutFromFile.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.LoadLightSettingsFromFile = cbxLoadLightSettingsFromFile.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.UsingSavedManualTransform = cbxUsingSavedManualTransform.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.ClearViewportLayoutOnNewScene = cbxClearViewportLayoutOnNewScene.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.ClearClipboardOnShutDown = cbxClearClipboardOnShutDown.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.KeepSceneHierarchyInSceneExplorer = cbxKeepSceneHierarchyInSceneExplorer.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo = cbxKeepSteppingsInfoInManipulationWindwo.Checked;
                // Reads KeepSteppingsInfoInManipulationWindwo just after it was assigned from its
                // checkbox, so it must stay after that assignment; the negated value goes to
                // TransferSteppingsControls, so a checked box passes false.
                mainForm.modellingControlBottomBar.TransferSteppingsControls(!(graphicWindow as AnimationDesignGraphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo);
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.KeepObjectListInSceneExplorer = cbxKeepObjectListInSceneExplorer.Checked;
                (graphicWindow as AnimationDesignGraphicWindow).modelDesigner.KeepRetopoInSceneExplorer = cbxKeepRetopoInSceneExplorer.Checked;
                // This model-designer member is reached through aniGraphicWindow rather than by
                // casting graphicWindow.
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;

                // Called once all the simple flag and tolerance values above are in place, so the
                // handler sees the complete set.
                OnSimpleValuesChanged();

                // The cube map resolution is compared before assignment, so the matcap rebuild
                // below runs only when the spin value differs, e.g. going from 256 to 512 but not
                // 512 to 512.
                if (Character.CubeMapResolution != (int)nudCubeMapResolution.Value)
                {
                    Character.CubeMapResolution = (int)nudCubeMapResolution.Value;
                    // Each present target of the window gets its matcap device objects rebuilt at
                    // the new resolution.
                    foreach (var presentTarget in graphicWindow.presentTargets)
                    {
                        // Disposing comes before building, so the old objects for this present
                        // target are released before replacements at the new size are made.
                        Character.DisposeMatcapDeviceObjects(presentTarget);
                        Character.BuildMatCapDeviceObjects(presentTarget);
                    }
                }
                // The static flag is assigned first because both following calls read
                // AbstractGraphicWindow.ToolTipEnabled as their argument.
                AbstractGraphicWindow.ToolTipEnabled = cbxToolTipEnabled.Checked;
                AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
                // The shortcut tool manager gets the same tooltip state, scoped to the model
                // designer of aniGraphicWindow.
                ModelDesigner.ShortCutToolManager.SetToolTipControlActive(aniGraphicWindow.modelDesigner, AbstractGraphicWindow.ToolTipEnabled);
                // After the menu-style flag is stored, the main form's SetTopMenuVisible is called
                // with its own current IsTopMenuVisible, so the visibility stays as it was while
                // the new menu setting is in effect.
                GraphicForm.ReplaceMainMenuWithMenuStrip = cbxReplaceMainMenuWithMenuStrip.Checked;
                (graphicWindow.mainForm as AnimationDesignForm).SetTopMenuVisible((graphicWindow.mainForm as AnimationDesignForm).IsTopMenuVisible);

                // Device changes are considered only while anti-aliasing is enabled on this
                // window; with it off, a changed multisample setting causes no device change here.
                if (graphicWindow.AntiAliasEnabled) {
                    // A difference in either the multisample type or its quality, between the
                    // static window values and this form's MultisampleType and MultisampleQuality,
                    // is enough to trigger the device change.
                    if (AbstractGraphicWindow.MultisampleType != MultisampleType || AbstractGraphicWindow.MultisampleQuality != MultisampleQuality)
                    {
                       // Every present target of the window gets ChangeDevice, not only the active
                       // one.
                       foreach (var vp in graphicWindow.presentTargets)
                        {
                            vp.ChangeDevice();
                        }
                    }
                }
                    // Square marquee behaviour is three radio buttons, so the three static flags
                    // are copied as they stand and normally only one is true.
                    SquareVertexSelection.DefaultBehaviour = rdbSqareMarqueeDefault.Checked;
                    SquareVertexSelection.LeftToRightWindow = rdbSqareMarqueeLeftToRight.Checked;
                    SquareVertexSelection.RightToLeftWindow = rdbSqareMarqueeRightToLeft.Checked;

                    // Exactly one of the five unit flags ends up true: the first checked unit
                    // radio in the order meter, inch, centimeter, millimeter wins, and the last
                    // branch handles none of them being checked.
                    if (rdbUnitMeter.Checked)
                    {
                        // Every branch writes all five flags, so the flag from an earlier unit
                        // choice is cleared, not left set alongside the new one.
                        AbstractGraphicWindow.useGenericUnit = false;
                        AbstractGraphicWindow.useMeterUnit = true;
                        AbstractGraphicWindow.useInchUnit = false;
                        AbstractGraphicWindow.useCentimeterUnit = false;
                        AbstractGraphicWindow.useMillimeterUnit = false;
                    }
                    else if (rdbUnitInch.Checked)
                    {
                        // Inch branch: only useInchUnit is true.
                        AbstractGraphicWindow.useGenericUnit = false;
                        AbstractGraphicWindow.useMeterUnit = false;
                        AbstractGraphicWindow.useInchUnit = true;
                        AbstractGraphicWindow.useCentimeterUnit = false;
                        AbstractGraphicWindow.useMillimeterUnit = false;
                    }
                    else if (rdbUnitCM.Checked)
                    {
                        // Centimeter branch: only useCentimeterUnit is true.
                        AbstractGraphicWindow.useGenericUnit = false;
                        AbstractGraphicWindow.useMeterUnit = false;
                        AbstractGraphicWindow.useInchUnit = false;
                        AbstractGraphicWindow.useCentimeterUnit = true;
                        AbstractGraphicWindow.useMillimeterUnit = false;
                    }
                    else if (rdbUnitMM.Checked)
                    {
                        // Millimeter branch: only useMillimeterUnit is true.
                        AbstractGraphicWindow.useGenericUnit = false;
                        AbstractGraphicWindow.useMeterUnit = false;
                        AbstractGraphicWindow.useInchUnit = false;
                        AbstractGraphicWindow.useCentimeterUnit = false;
                        AbstractGraphicWindow.useMillimeterUnit = true;
                    }
                    else {
                        // Fallback when no specific unit radio is checked: the generic unit is
                        // used and all four named units are off.
                        AbstractGraphicWindow.useGenericUnit = true;
                        AbstractGraphicWindow.useMeterUnit = false;
                        AbstractGraphicWindow.useInchUnit = false;
                        AbstractGraphicWindow.useCentimeterUnit = false;
                        AbstractGraphicWindow.useMillimeterUnit = false;
                    }

                    // Depends on the form's unitScaleChanged field: when set, the scales are
                    // parsed from the text boxes; otherwise the values kept in this form's own
                    // scale fields are written back.
                    if (unitScaleChanged)
                    {
                        {
                            // Each unit scale is parsed in its own try block, so malformed text in
                            // one box leaves the other scales free to update.
                            try
                            {
                                // float.Parse follows the current culture's number format and
                                // throws on empty or malformed text; the empty catch then leaves
                                // meterUnitScale at its previous value.
                                float temp = float.Parse(txtUnitMeter.Text);
                                // Only positive values are taken: "2.5" becomes the new scale,
                                // while "0" or "-1" parses but leaves the old scale in place.
                                if (temp > 0)
                                {
                                    AbstractGraphicWindow.meterUnitScale = temp;
                                }
                            }
                            catch { }
                        }
                        {
                            try
                            {
                                // Inch scale, with the same parse and positive-only rule as the
                                // meter scale.
                                float temp = float.Parse(txtUnitInch.Text);
                                if (temp > 0)
                                {
                                    AbstractGraphicWindow.inchUnitScale = temp;
                                }
                            }
                            catch { }
                        }
                        {
                            try
                            {
                                // Centimeter scale, with the same parse and positive-only rule.
                                float temp = float.Parse(txtUnitCM.Text);
                                if (temp > 0)
                                {
                                    AbstractGraphicWindow.centimeterUnitScale = temp;
                                }
                            }
                            catch { }
                        }
                        {
                            try
                            {
                                // Millimeter scale, with the same parse and positive-only rule.
                                float temp = float.Parse(txtUnitMM.Text);
                                if (temp > 0)
                                {
                                    AbstractGraphicWindow.millimeterUnitScale = temp;
                                }
                            }
                            catch { }
                        }

                        // Adding 0.5 before the int cast rounds a non-negative value to the
                        // nearest whole number: 2.6 gives 3 and 2.4 gives 2.
                        My3DUtil.DefaultPresentDecimalPlaces = (int)(nudValueChangeEventorDefaultPresentDecimalPlaces.Value + 0.5f);
                    }
                    else {
                        // Restores all four scales and the decimal places from this form's own
                        // fields, so typing in the unit text boxes has no effect in this branch.
                        AbstractGraphicWindow.meterUnitScale = meterUnitScale;
                        AbstractGraphicWindow.inchUnitScale = inchUnitScale;
                        AbstractGraphicWindow.centimeterUnitScale = cmUnitScale;
                        AbstractGraphicWindow.millimeterUnitScale = mmUnitScale;
                        My3DUtil.DefaultPresentDecimalPlaces = DefaultPresentDecimalPlaces;
                    }
                    // Called after the unit flags and scales are stored, so the grid update sees
                    // the units chosen in this apply.
                    OnGridSettingValuesChanged();

                    // The rotation gizmo scale keeps its fraction through the float cast, while
                    // the three size settings below are truncated to int.
                    BaseGismo.RotationGizmoScale = (float)nudRotationGizmoScale.Value;
                    BaseGismo.ManipulatorSizeSet = (int)nudManipulatorSize.Value;
                    BaseGismo.ManipulatorSizeDefaultSet = (int)nudManipulatorSizeDefault.Value;
                    BaseGismo.PivotManipulatorSize = (int)nudPivotManipulatorSize.Value;


                    // Viewport background colors come in pairs for the active, preview and
                    // inactive states; each is the BackColor of a swatch label the dialog uses as
                    // a color picker.
                    graphicWindow.sceneWindowBackColor1 = lblViewportColor1.BackColor;
                    graphicWindow.sceneWindowBackColor2 = lblViewportColor2.BackColor;

                    graphicWindow.sceneWindowBackColor1Preview = lblViewportColor1Preview.BackColor;
                    graphicWindow.sceneWindowBackColor2Preview = lblViewportColor2Preview.BackColor;

                    graphicWindow.sceneWindowBackColor1Inactive = lblViewportColor1Inactive.BackColor;
                    graphicWindow.sceneWindowBackColor2Inactive = lblViewportColor2Inactive.BackColor;


                    // Fog, border highlight and form colors are also read from swatch label
                    // BackColor, not from a separate color value.
                    Character.FogColor = lblFogColor.BackColor;
                    mainForm.ViewportBorderHighlightColor = lblViewportBorderHighlightColor.BackColor;
                    GraphicForm.formColorScheme.controlBackColor = lblFormBackColor.BackColor;
                    // The form's fore color is taken from the swatch label's BackColor, because
                    // the swatch shows the chosen color as its background.
                    GraphicForm.formColorScheme.controlForeColor = lblFormForeColor.BackColor;

                    // The scheme is stored as the combo box index; when nothing is selected
                    // SelectedIndex is -1 and that value is stored.
                    mainForm.DxpScheme = cmbxDxpScheme.SelectedIndex;
                    mainForm.dockHideSpeed = (int)nudDockHideSpeed.Value;
                    // Visual-style and dark-scheme flags are stored as statics on GraphicForm,
                    // with no refresh call here.
                    GraphicForm.UseVisualStyle = cbxEnableVisualStyle.Checked;
                    GraphicForm.UseVisualStyleBackColor = cbxUseVisualStyleBackColor.Checked;
                    GraphicForm.IsDarkScheme = cbxIsDarkScheme.Checked;
                // Called after the dock hide speed and scheme flags above are stored, so the main
                // form updates with them in place.
                aniGraphicWindow.modelDesigner.mainForm.UpdateOnWindowDockingDisabledChanged();

                // Modeling display colors are kept as Color values, unlike the grid colors below,
                // which are stored as packed ints.
                AnimationDesignGraphicWindow.primitiveObjectColor = lblPrimitiveObjectColor.BackColor;
                AnimationDesignGraphicWindow.modelVertexColor = lblModelVertexColor.BackColor;
                AnimationDesignGraphicWindow.modelSelectionColor = lblModelingSelectionColor.BackColor;
                AnimationDesignGraphicWindow.modelSoftColor = lblModelingSoftColor.BackColor;

                AnimationDesignGraphicWindow.modelSoftColor2 = lblModelingSoftColor2.BackColor;


                AbstractGraphicWindow.modelHighlightColor = lblModelHighlightColor.BackColor;
                AbstractGraphicWindow.modelHighlightColor2 = lblModelHighlightColor2.BackColor;
                
                AnimationDesignGraphicWindow.modelBackFaceColor = lblModelBackFaceColor.BackColor;
                AbstractGraphicWindow.modelSilhouetteColor = lblModelSilhouetteColor.BackColor;
                
                // ToArgb packs the color into a 32-bit int with alpha in the top byte, e.g. opaque
                // red becomes 0xFFFF0000.
                AbstractGraphicWindow.GridColor1 = lblGridColor1.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor2 = lblGridColor2.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor3 = lblGridColor3.BackColor.ToArgb();
                // Clamps the opacity to the byte range: 300 is stored as 255 and -5 as 0, and a
                // fractional value is truncated by the int cast first.
                AbstractGraphicWindow.ViewGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityViewGrid.GetValue()));
               
                AbstractGraphicWindow.FloorColor1 = lblFloorColor1.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor2 = lblFloorColor2.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor3 = lblFloorColor3.BackColor.ToArgb();
                // The floor grid opacity is clamped to 0..255 the same way but stored on Floor
                // rather than AbstractGraphicWindow.
                Floor.FloorGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityFloorGrid.GetValue()));

                AbstractGraphicWindow.WorkplaneColor1 = lblWorkplaneColor1.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor2 = lblWorkplaneColor2.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor3 = lblWorkplaneColor3.BackColor.ToArgb();
                // Workplane grid opacity, with the same clamp, also stored on Floor.
                Floor.WorkplaneGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityWorkplaneGrid.GetValue()));

                    // The item gap is rounded to the nearest int by adding 0.5 before truncation;
                    // the font family, style and size are taken from the form's own
                    // RadialMenu...InCtrl members rather than read from a control here.
                    RadialMenuUnit.RadialMenuItem.ItemGap = (int)(nudValueChangeEventorRadialMenuItemGap.Value + 0.5f);
                    RadialMenuUnit.RadialMenuItem.FontFamilyName = RadialMenuFontFamilyNameInCtrl;
                    RadialMenuUnit.RadialMenuItem.FontStyle = RadialMenuFontStyleInCtrl;
                    RadialMenuUnit.RadialMenuItem.FontSize = RadialMenuFontSizeInCtrl;
                

                // Radial menu colors: slot 1 is the normal color and slot 2 the highlight color,
                // for both background and foreground.
                RadialMenuUnit.RadialMenuItem.fixedBackColor = lblRadialMenuBackColor1.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor = lblRadialMenuBackColor2.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedForeColor = lblRadialMenuForeColor1.BackColor;
                RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor = lblRadialMenuForeColor2.BackColor;
                // The opacity value is passed as it stands to SetOpacity, with no clamping here,
                // unlike the grid opacities.
                RadialMenuUnit.RadialMenuItem.SetOpacity(nudCtrlPairOpacityRadialMenu.GetValue());

                // Smart-tips colors are all taken from swatch label BackColor values.
                SmartTipsSystem.SmartTipsBackColor1 = lblSmartTipsBackColor1.BackColor;
                SmartTipsSystem.SmartTipsBackColor2 = lblSmartTipsBackColor2.BackColor;
                SmartTipsSystem.SmartTipsTextColor = lblSmartTipsTextColor.BackColor;
                SmartTipsSystem.SmartTipsBackColorHighlight = lblSmartTipsBackColorHighlight.BackColor;
                SmartTipsSystem.SmartTipsTextColorHighlight = lblSmartTipsTextColorHighlight.BackColor;

                    // The transformation display color is stored statically, while the key-state
                    // and last-command colors are stored on the aniGraphicWindow instance.
                    AbstractGraphicWindow.clrTransformationValueDisplay = lblTransformationValueDisplayColor.BackColor.ToArgb();
                    aniGraphicWindow.clrKeyStates = lblclrKeyStates.BackColor.ToArgb();
                    aniGraphicWindow.clrLastExecutedCommand = lblclrLastExecutedCommand.BackColor.ToArgb();
                    AbstractGraphicWindow.HUDColor = lblHUDColor.BackColor;

                    // Tree node check and marquee selection colors, stored as Color values.
                    AnimationDesignGraphicWindow.TreeNodeCheckColor = lblTreeNodeCheckColor.BackColor;
                    AnimationDesignGraphicWindow.MarqueeSelectionColor = lblClrMarqueeSelectionColor.BackColor;


                    // Brush cursors are rebuilt only when the chosen color differs from the stored
                    // one, since CreateBrushCursors regenerates every brush cursor.
                    if (AnimationDesignGraphicWindow.BrushCursorColor != lblClrBrushCursorColor.BackColor)
                    {
                        // The form's current cursor is saved so it can be put back once the
                        // rebuild is done.
                        Cursor temp = Cursor;
                        Cursor = Cursors.WaitCursor;
                        // The color is stored before CreateBrushCursors so that the rebuilt
                        // cursors use it.
                        AnimationDesignGraphicWindow.BrushCursorColor = lblClrBrushCursorColor.BackColor;
                        (graphicWindow as AnimationDesignGraphicWindow).CreateBrushCursors();
                        // Puts back the cursor saved before the wait cursor was shown.
                        Cursor = temp;
                    }

                    // Hierarchy line color goes in as a packed ARGB int, with its alpha set
                    // separately from a spin box.
                    ModelDesigner.HierarchyLineColor = lblClrHierarchyLineColor.BackColor.ToArgb();
                    ModelDesigner.HierarchArrowSizeSet = (int)nudHierarchArrowSize.Value;
                    ModelDesigner.HierarchyLineColorAlpha = (int)nudHierarchyLineColorAlpha.Value;

                    // Grid axis colors are packed ints; their alpha and line width come from
                    // separate spin boxes and are truncated to int.
                    ModelDesigner.GridAxisColorX = lblClrGridAxisColorX.BackColor.ToArgb();
                    ModelDesigner.GridAxisColorY = lblClrGridAxisColorY.BackColor.ToArgb();
                    ModelDesigner.GridAxisColorZ = lblClrGridAxisColorZ.BackColor.ToArgb();
                    ModelDesigner.GridAxisAlpha = (int)nudGridAxisAlpha.Value;
                    ModelDesigner.GridAxisWidthSet = (int)nudGridAxisWidth.Value;

                    // Edge colors mix storage forms: most go in as packed ARGB ints, but the open,
                    // hard, hardened/softened, creation and crease colors stay as Color values.
                    ModelDesigner.EdgeNormalColor1 = lblClrEdgeNormalColor1.BackColor.ToArgb();
                    ModelDesigner.EdgeColorInObjectMode = lblObjectModeEdgeColor.BackColor.ToArgb();
                    ModelDesigner.EdgeColorInObjectModeInactive = lblObjectModeEdgeColorInactive.BackColor.ToArgb();
                    ModelDesigner.EdgeNormalColor2 = lblClrEdgeNormalColor2.BackColor.ToArgb();
                    ModelDesigner.EdgeNormalColorInactive = lblClrEdgeNormalColorInactive.BackColor.ToArgb();
                    ModelDesigner.EdgeNormalColor1Instance = lblClrEdgeNormalColor1Instance.BackColor.ToArgb();
                    ModelDesigner.EdgeNormalColor2Instance = lblClrEdgeNormalColor2Instance.BackColor.ToArgb();
                    ModelDesigner.EdgeNormalColorInactiveInstance = lblClrEdgeNormalColorInactiveInstance.BackColor.ToArgb();
                    ModelDesigner.EdgeColorFreeze = lblClrEdgeColorFreeze.BackColor.ToArgb();
                    ModelDesigner.OpenEdgeColor = lblClrOpenEdgeColor.BackColor;
                    ModelDesigner.HardenSoftenFlaggedEdgeColor = lblClrHardEdgeColor2.BackColor;
                    ModelDesigner.HardEdgeColor = lblClrHardEdgeColor.BackColor;
                    ModelDesigner.HardEdgeColorInactive = lblClrHardEdgeColorInactive.BackColor;
                    ModelDesigner.CreationEdgeColor = lblClrCreationEdgeColor.BackColor;
                    ModelDesigner.EdgeUVSeamColor = lblClrEdgeUVSeamColor.BackColor.ToArgb();
                    ModelDesigner.CreaseEdgeThickColor = lblClrCreaseEdgeThickColor.BackColor;
                    ModelDesigner.CreaseEdgeThinColor = lblClrCreaseEdgeThinColor.BackColor;
                    ModelDesigner.GuidLineColor = lblClrGuidLine.BackColor.ToArgb();

                    // Curve line, guide, point and tangent colors, each stored as a packed ARGB
                    // int on Curve.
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

                    // Check button colors for the normal, hover, pressed, checked and fore states,
                    // stored as Color values.
                    MyCheckButton.MyCbx_Clr_Normal = lblBtnColor_Normal.BackColor;
                    MyCheckButton.MyCbx_Clr_Hover = lblBtnColor_Hover.BackColor;
                    MyCheckButton.MyCbx_Clr_LmbDown = lblBtnColor_Pressed.BackColor;
                    MyCheckButton.MyCbx_Clr_Checked = lblBtnColor_Checked.BackColor;
                    MyCheckButton.MyCbx_Clr_Fore = lblBtnColor_Fore.BackColor;

                    MyCheckButton.BarBtnCheckedColor = lblBarBtnColor.BackColor;

                    // Key-stroke colors plus the icon scale and opacity, with the scale and
                    // opacity kept as floats.
                    ModelDesigner.KeyStrokeColorCircle = lblClrKeyStrokeCircle.BackColor;
                    ModelDesigner.KeyStrokeColorBtns = lblClrKeyStrokeBtns.BackColor;
                    ModelDesigner.KeyStrokeColorKeys = lblClrKeyStrokeKeys.BackColor;
                    ModelDesigner.KeyStrokeIconScale = (float)nudKeyStrokeScale.Value;
                    ModelDesigner.KeyStrokeColorAlpha = (float)nudKeyStrokeOpacity.Value;

                    // Runs after the key-stroke colors, scale and opacity above are stored, so it
                    // works with the values from this apply.
                    UpdateKeyStrokeSettingsFromControlValues();

                    // Gizmo axis, pivot, highlight and rotation colors.
                    BaseGismo.XColor = lblXColor.BackColor;
                    BaseGismo.YColor = lblYColor.BackColor;
                    BaseGismo.ZColor = lblZColor.BackColor;
                    BaseGismo.PivotColor = lblPivotColor.BackColor;
                    BaseGismo.HighlightColor = lblHighlightColor.BackColor;
                    BaseGismo.RotationOuterCircleColor = lblRotationOuterCircleColor.BackColor;
                    BaseGismo.RotationSphereColor = lblRotationSphereColor.BackColor;
                    BaseGismo.RotationAreaColor = lblRotationAreaColor.BackColor;

                    // Each gizmo alpha is rounded to the nearest int by adding 0.5 before the
                    // cast: 127.5 gives 128.
                    BaseGismo.HighlightColorAlpha = (int)(nudValueChangeEventorHighlightColorAlpha.Value + 0.5f);
                    BaseGismo.RotationSphereColorAlpha = (int)(nudValueChangeEventorRotationSphereColorAlpha.Value + 0.5f);
                    BaseGismo.RotationAreaColorAlpha = (int)(nudValueChangeEventorRotationAreaColorAlpha.Value + 0.5f);
                   
                    // These handlers run after all the direct assignments above, so each works
                    // from the values already stored in this apply.
                    OnRadialMenuFontScaleValueChanged();
                    OnSmartTipsFontScaleValueChanged();
                    OnGeneralScaleValueChanged();
                    OnRadialMenuScaleValueChanged();
                    OnSmartTipsScaleValueChanged();
                    OnTooltipElapseTimeValueChanged();
                    OnClipPlaneParamValueChanged();
                    
                    // Each cycle filter flag holds the inverse of its checkbox: a checked box
                    // stores false at that index, an unchecked one stores true.
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0] = !cbxManipulatorOriWorld.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1] = !cbxManipulatorOriObject.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2] = !cbxManipulatorOriSelection.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3] = !cbxManipulatorOriParent.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4] = !cbxManipulatorOriScreen.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5] = !cbxManipulatorOriManual.Checked;

                    // Position style flags use the same index order as the orientation flags:
                    // world, object, selection, parent, screen, manual.
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[0] = !cbxManipulatorPosWorld.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[1] = !cbxManipulatorPosObject.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[2] = !cbxManipulatorPosSelection.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[3] = !cbxManipulatorPosParent.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[4] = !cbxManipulatorPosScreen.Checked;
                    aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[5] = !cbxManipulatorPosManual.Checked;

                    // Individual shading flags, indices 0 to 3: solid, solid gray, transparent,
                    // wire mesh.
                    aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[0] = !cbxIndividualMeshShadingSolid.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[1] = !cbxIndividualMeshShadingSolidGray.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[2] = !cbxIndividualMeshShadingTransparent.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[3] = !cbxIndividualMeshShadingWireMesh.Checked;

                    // Shading cycle flags, indices 0 to 2: wire shaded, shaded, wire.
                    aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[0] = !cbxShadingWireShaded.Checked;
                    aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[1] = !cbxShadingShaded.Checked;
                    aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[2] = !cbxShadingWire.Checked;

                    // Object mode cycle flags, indices 0 to 5: object, mesh, polygon, edge,
                    // vertex, bone.
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[0] = !cbxObjectMode.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[1] = !cbxMeshMode.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[2] = !cbxPolygonMode.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[3] = !cbxEdgeMode.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[4] = !cbxVertexMode.Checked;
                    aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[5] = !cbxBoneMode.Checked;
                    // Gadget positions and navigation types are set inside one try, so an
                    // exception here skips the rest of this block but not the registry writes or
                    // OnPreferenceChanged after it.
                    try
                    {
                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.ViewCornerGadget1Position = Math.Max(0, cmbxViewCornerGadget1Position.SelectedIndex);
                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.ViewCornerGadget2Position = Math.Max(0, cmbxViewCornerGadget2Position.SelectedIndex);
                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.ViewCornerGadget3Position = Math.Max(0, cmbxViewCornerGadget3Position.SelectedIndex);
                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.ViewCornerGadget4Position = Math.Max(0, cmbxViewCornerGadget4Position.SelectedIndex);


                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Manipulation;
                        // Each mouse button's type first defaults to Manipulation; index 1 changes
                        // it to Zoom, index 2 to Pan, and any other index, including -1 for no
                        // selection, keeps Manipulation.
                        if (cmbxLMBViewNavigateType.SelectedIndex == 1)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Zoom;
                        }
                        // Index 2 selects Pan; the two checks are independent ifs, but only one
                        // can match a given index.
                        if (cmbxLMBViewNavigateType.SelectedIndex == 2)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.LMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Pan;
                        }


                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Manipulation;
                        // Middle button, with the same index mapping: 1 is Zoom, 2 is Pan,
                        // anything else stays Manipulation.
                        if (cmbxMMBViewNavigateType.SelectedIndex == 1)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Zoom;
                        }
                        // Index 2 selects Pan for the middle button.
                        if (cmbxMMBViewNavigateType.SelectedIndex == 2)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.MMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Pan;
                        }


                        (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Manipulation;
                        // Right button, with the same index mapping as the left and middle
                        // buttons.
                        if (cmbxRMBViewNavigateType.SelectedIndex == 1)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Zoom;
                        }
                        // Index 2 selects Pan for the right button.
                        if (cmbxRMBViewNavigateType.SelectedIndex == 2)
                        {
                            (graphicWindow as AnimationDesignGraphicWindow).viewCornerGadgetManager.RMBViewNavigateType = AbstractGraphicWindow.ViewNavigateType.Pan;
                        }
                    }
                    catch (Exception except)
                    {
                        // Errors here are shown only in debug mode; otherwise they pass silently
                        // and the settings already assigned in the block stay in place.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(except.ToString());
                        }
                    }
                    try
                    {
                        // Registry writes are skipped entirely when the window has no
                        // registryPath.
                        if (graphicWindow.registryPath != null)
                        {

                            // Declared outside the inner try so that the finally block can close
                            // the key.
                            RegistryKey rk = null;
                            try
                            {
                                // CreateSubKey opens the key under the current user, creating it
                                // if it does not exist, and returns it writable.
                                rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(graphicWindow.registryPath);
                                // The flag is stored as the string "True" or "False", and each
                                // static is set right after its registry write, so a failed write
                                // leaves the matching static unchanged.
                                rk.SetValue("PortableUserSettingFolderEnabled", mnuPortableUserSettingFolderEnabled.Checked.ToString());
                                AnimationDesignForm.PortableUserSettingFolderEnabled = mnuPortableUserSettingFolderEnabled.Checked;
                                rk.SetValue("IsUserSettingFolderInAppStartupFolder", mnuIsUserSettingFolderInAppStartupFolder.Checked.ToString());
                                AnimationDesignForm.IsUserSettingFolderInAppStartupFolder = mnuIsUserSettingFolderInAppStartupFolder.Checked;

                            }
                            catch (Exception ex)
                            {
                                // Inner catch: in debug mode the registry error is shown;
                                // otherwise it is ignored.
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(ex.ToString());
                                }
                            }
                            finally
                            {
                                // Closes the key whether or not a write failed; rk stays null if
                                // CreateSubKey threw.
                                if (rk != null)
                                {
                                    // Releases the registry handle opened by CreateSubKey.
                                    rk.Close();
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Outer catch: in debug mode any error from the registry section is shown;
                        // otherwise it is ignored.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }

                    // Runs last, after every setting including the registry flags has been
                    // applied, so the model designer sees the complete new state.
                    aniGraphicWindow.modelDesigner.OnPreferenceChanged();
            }
        }   // PreferenceFormDerived
    } // AnimationDesignGraphicWindow
} // LanlaNor
