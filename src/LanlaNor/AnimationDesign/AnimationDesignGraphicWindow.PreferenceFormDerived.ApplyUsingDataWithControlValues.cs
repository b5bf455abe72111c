/*
 * Copies the preference dialog's control values into shared static settings (graphic windows,
 * gizmo, curves, radial menu, smart tips, buttons) and into the window's model designer, then runs
 * the refreshes those values need. Most steps are plain copies of a checkbox, radio button,
 * numeric box or a colour label's BackColor. The costly steps run only when the stored value
 * differs from the control: subdivision refresh, matcap rebuild, device change and brush cursor
 * rebuild. Unit scales are parsed from text boxes one at a time, and two folder options are
 * written to the current user's registry. The model designer's OnPreferenceChanged is called last,
 * after every value in this method is in place.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using Microsoft.Win32;
using LanlaNor;
using System.Timers;
using System.Security.Policy;
using System.Security.Permissions;
using RadialMenuItem = LanlaNor.AnimationDesign.RadialMenuUnit.RadialMenuItem;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            /// <summary>
            /// Applies the dialog to live state in one pass; assignments go through type names, so
            /// most of these settings are statics shared by every window of those classes rather
            /// than per-window values.
            /// </summary>
            private void ApplyUsingDataWithControlValues()
            {
                // The toolbar icon size is reapplied first, before any other value is copied.
                mainForm.SetTooBarIconSize();
                // Numeric controls are cast to int before storing, so a fractional control value
                // never reaches these integer settings.
                LanlaNor.My3DUtil.mouseSelectionAllowanceSet = (int)nudSelectionRadius.Value;

                // Snapping, manipulator and selection tolerances are static, so the new values
                // take effect for all graphic windows at once.
                AnimationDesignGraphicWindow.snappingToleranceSet = (int)nudSnappingTolerance.Value;
                BaseGismo.ManipulatorToleranceSet = (int)nudManipulatorTolerance.Value;
                AbstractGraphicWindow.DirectionalOrthgraphicViewRotationLocked = cbxOrthographicRotationLocked.Checked;

                // The multi-threading switch is stored as a static flag, read elsewhere rather
                // than acted on here.
                AbstractGraphicWindow.MultiThreadingDisabled = cbxMultiThreadingDisabled.Checked;
                AbstractGraphicWindow.IngoreDirectionalOrthgraphicViewRotationLockedInSnapView
                    = cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Checked;


                // Stylus pressure use is a single static flag and needs no further refresh here.
                AbstractGraphicWindow.UseStylusPressure = cbxUseStylusPressure.Checked;

                // The stored flag is compared with the checkbox so the subdivision refresh, a
                // whole-object rebuild, runs only when the option actually flips; with the box
                // unchanged nothing is recomputed.
                if (sudivisionSmoothingSameAsBaseMesh != cbxSubdivisionSmoothing.Checked)
                {
                    // The flag is updated before the refresh call so that RefreshObjectSubdivision
                    // sees the new setting; the first argument is true in this branch and false in
                    // the crease-spacing branch below.
                    sudivisionSmoothingSameAsBaseMesh = cbxSubdivisionSmoothing.Checked;

                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.RefreshObjectSubdivision(true,
                        tb_component_evenSpacingSubdCrease);
                }

                // Same change-guard as above: the crease-spacing refresh runs only when the
                // checkbox differs from the stored flag, and if both options change, the refresh
                // runs twice, once per branch.
                if (evenEdgeSpacingOnCreaseSubdivision != cbxEvenEdgeSpacingOnCreaseSubdivision.Checked)
                {
                    // Assigned before RefreshObjectSubdivision(false, ...) so the rebuild reads
                    // the new value.
                    evenEdgeSpacingOnCreaseSubdivision = cbxEvenEdgeSpacingOnCreaseSubdivision.Checked;

                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.RefreshObjectSubdivision(false,
                        tb_component_evenSpacingSubdCrease);
                }

                // Camera rendering is a static toggle on this window class, applied without any
                // redraw call in this method.
                AnimationDesignGraphicWindow.CameraRenderingEnabled = cbxCameraRenderingEnabled.Checked;

                // Per-view-type view settings and trackball rotation are switched on the shared
                // PresentTarget and CursorClerk types, so every view follows the same choice.
                AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled =
                    cbxIndividualViewTypeViewSettingsEnabled.Checked;
                AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = cbxIsTrackBallStyleRotation.Checked;
                // The four cursor-direction radio buttons are copied one to one; a radio button
                // that is not checked stores false, so at most one of each pair is true when the
                // buttons share a group.
                cursorLeftRightTransforming = rdbCursorLeftRightTransforming.Checked;
                cursorLeftRightTransformingInvert = rdbCursorLeftRightTransformingInvert.Checked;
                cursorUpDownTransforming = rdbCursorUpDownTransforming.Checked;
                cursorUpDownTransformingInvert = rdbCursorUpDownTransformingInvert.Checked;
                // Zoom direction for horizontal and vertical drags is stored as two independent
                // static booleans.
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
                mainForm.modellingControlBottomBar.TransferSteppingsControls(!((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepSteppingsInfoInManipulationWindwo);

                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepObjectListInSceneExplorer = cbxKeepObjectListInSceneExplorer.Checked;
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.KeepRetopoInSceneExplorer = cbxKeepRetopoInSceneExplorer.Checked;

                // This assignment goes through aniGraphicWindow while the lines above cast
                // graphicWindow; both are used in this method to reach a model designer.
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;

                // Called after the simple flags above are stored, so the handler sees the new
                // values.
                OnSimpleValuesChanged();




                // Matcap device objects depend on the cube map resolution; they are disposed and
                // rebuilt for each present target only when the resolution really changes, so
                // reopening and applying the dialog unchanged costs nothing.
                if (Character.CubeMapResolution != (int)nudCubeMapResolution.Value)
                {
                    // The new resolution is stored before the loop so BuildMatCapDeviceObjects
                    // creates resources at the new size.
                    Character.CubeMapResolution = (int)nudCubeMapResolution.Value;

                    foreach (AbstractGraphicWindow.PresentTarget presentTarget
                        in ((AbstractGraphicWindow)graphicWindow).presentTargets)
                    {
                        // Dispose comes before build for each target, so the old objects for that
                        // target are released before their replacements are created.
                        Character.DisposeMatcapDeviceObjects(presentTarget);
                        Character.BuildMatCapDeviceObjects(presentTarget);
                    }

                }


                // The static flag is set first because the two calls that follow read
                // AbstractGraphicWindow.ToolTipEnabled rather than the checkbox.
                AbstractGraphicWindow.ToolTipEnabled = cbxToolTipEnabled.Checked;
                AbstractGraphicWindow.SetToolTipControlActive(AbstractGraphicWindow.ToolTipEnabled);
                // Shortcut tool tooltips are toggled separately for this window's model designer,
                // with the same flag as the window tooltips.
                ModelDesigner.ShortCutToolManager.SetToolTipControlActive(((AnimationDesignGraphicWindow)graphicWindow).modelDesigner, AbstractGraphicWindow.ToolTipEnabled);


                // After the menu-strip option changes, SetTopMenuVisible is called with the form's
                // current visibility, so the top menu is rebuilt in the new style without changing
                // whether it is shown.
                GraphicForm.ReplaceMainMenuWithMenuStrip = cbxReplaceMainMenuWithMenuStrip.Checked;
                ((AnimationDesignForm)graphicWindow.mainForm).SetTopMenuVisible(((AnimationDesignForm)graphicWindow.mainForm).IsTopMenuVisible);


                // Multisample changes need a device change, and this is skipped entirely when
                // anti-aliasing is off for this window.
                if (((AbstractGraphicWindow)graphicWindow).AntiAliasEnabled==true)
                {
                    // A device change is requested only when the window's multisample type or
                    // quality differs from the unqualified MultisampleType and MultisampleQuality
                    // members used here.
                    if (AbstractGraphicWindow.MultisampleType != MultisampleType
                        || AbstractGraphicWindow.MultisampleQuality != MultisampleQuality)
                    {
                        foreach (AbstractGraphicWindow.PresentTarget presentTarget
                            in ((AbstractGraphicWindow)graphicWindow).presentTargets)
                        {
                            // Each present target changes its device on its own; with no present
                            // targets, the loop does nothing.
                            presentTarget.ChangeDevice();
                        }
                    }
                }



                // The three marquee modes are copied straight from their radio buttons, so each
                // static flag is true only for the checked button.
                SquareVertexSelection.DefaultBehaviour = rdbSqareMarqueeDefault.Checked;
                SquareVertexSelection.LeftToRightWindow = rdbSqareMarqueeLeftToRight.Checked;
                SquareVertexSelection.RightToLeftWindow = rdbSqareMarqueeRightToLeft.Checked;
                // Exactly one unit flag ends up true: meter, inch, centimetre and millimetre are
                // tested in that order, and if none of those radio buttons is checked, the generic
                // unit is chosen.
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
                    // Fallback branch: with no specific unit selected, all four real units are
                    // cleared and the generic unit is used.
                    AbstractGraphicWindow.useGenericUnit = true;
                    AbstractGraphicWindow.useMeterUnit = false;
                    AbstractGraphicWindow.useInchUnit = false;
                    AbstractGraphicWindow.useCentimeterUnit = false;
                    AbstractGraphicWindow.useMillimeterUnit = false;
                }




                // When the unit scales were edited, each text box is parsed on its own; otherwise
                // the values held by the form are written back, which discards any unapplied text.
                if (unitScaleChanged == true)
                {
                    // Each scale has its own try, so a bad entry in one box leaves the others
                    // unaffected; an unparsable text (FormatException) or a value of zero or below
                    // leaves that scale as it was.
                    try
                    {
                        float floatValue;
                        // float.Parse follows the current culture; for example "2.54" sets 2.54,
                        // "0" parses but is then rejected by the positive check, and "abc" throws
                        // and is swallowed.
                        floatValue = float.Parse(txtUnitMeter.Text);
                        if (floatValue > 0f)
                        {
                            AbstractGraphicWindow.meterUnitScale = floatValue;
                        }
                    }
                    catch
                    {
                    }
                    // Inch scale, parsed and guarded the same way as the meter scale.
                    try
                    {
                        float floatValue;
                        floatValue = float.Parse(txtUnitInch.Text);
                        if (floatValue > 0f)
                        {
                            AbstractGraphicWindow.inchUnitScale = floatValue;
                        }
                    }
                    catch
                    {
                    }
                    // Centimetre scale, parsed and guarded the same way.
                    try
                    {
                        float floatValue;
                        floatValue = float.Parse(txtUnitCM.Text);
                        if (floatValue > 0f)
                        {
                            AbstractGraphicWindow.centimeterUnitScale = floatValue;
                        }
                    }
                    catch
                    {
                    }
                    // Millimetre scale, parsed and guarded the same way.
                    try
                    {
                        float floatValue;
                        floatValue = float.Parse(txtUnitMM.Text);
                        if (floatValue > 0f)
                        {
                            AbstractGraphicWindow.millimeterUnitScale = floatValue;
                        }
                    }
                    catch
                    {
                    }

                    // Adding 0.5 before the int cast rounds to the nearest whole number for
                    // non-negative values: 2.4 becomes 2 and 2.6 becomes 3.
                    LanlaNor.My3DUtil.DefaultPresentDecimalPlaces = (int)(nudValueChangeEventorDefaultPresentDecimalPlaces.Value + 0.5f);
                }
                else
                {
                    // No edits: the four scales and the decimal places are restored from the
                    // values this form holds, so the static settings match them again.
                    AbstractGraphicWindow.meterUnitScale = meterUnitScale;
                    AbstractGraphicWindow.inchUnitScale = inchUnitScale;
                    AbstractGraphicWindow.centimeterUnitScale = cmUnitScale;
                    AbstractGraphicWindow.millimeterUnitScale = mmUnitScale;
                    LanlaNor.My3DUtil.DefaultPresentDecimalPlaces = DefaultPresentDecimalPlaces;
                }


                // Grid settings are applied after the unit choice and scales are set, so that
                // handler sees the final units.
                OnGridSettingValuesChanged();

                // Gizmo sizes are copied as they stand; the rotation scale keeps its fraction,
                // while the three sizes are cast to int.
                BaseGismo.RotationGizmoScale = (float)nudRotationGizmoScale.Value;

                BaseGismo.ManipulatorSizeSet = (int)nudManipulatorSize.Value;
                BaseGismo.ManipulatorSizeDefaultSet = (int)nudManipulatorSizeDefault.Value;
                BaseGismo.PivotManipulatorSize = (int)nudPivotManipulatorSize.Value;


                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor1 = lblViewportColor1.BackColor;
                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor2 = lblViewportColor2.BackColor;

                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor1Preview = lblViewportColor1Preview.BackColor;
                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor2Preview = lblViewportColor2Preview.BackColor;

                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor1Inactive = lblViewportColor1Inactive.BackColor;
                ((AbstractGraphicWindow)graphicWindow).sceneWindowBackColor2Inactive = lblViewportColor2Inactive.BackColor;

                // Colour pickers are labels whose BackColor holds the chosen colour, so each
                // colour setting reads BackColor instead of a value property.
                Character.FogColor = lblFogColor.BackColor;

                // The viewport border highlight colour is set on the main form, not on the graphic
                // window.
                mainForm.ViewportBorderHighlightColor = lblViewportBorderHighlightColor.BackColor;


                // Form colours go into the shared colour scheme; the fore colour also comes from a
                // label's BackColor, because that is where the picked colour is kept.
                GraphicForm.formColorScheme.controlBackColor = lblFormBackColor.BackColor;
                GraphicForm.formColorScheme.controlForeColor = lblFormForeColor.BackColor;


                // The scheme index is stored exactly as selected; unlike the corner gadget
                // positions below, -1 is not clamped.
                mainForm.DxpScheme = cmbxDxpScheme.SelectedIndex;


                // The dock hide speed is cast to int and stored on the main form.
                mainForm.dockHideSpeed = (int)nudDockHideSpeed.Value;

                GraphicForm.UseVisualStyle = cbxEnableVisualStyle.Checked;
                GraphicForm.UseVisualStyleBackColor = cbxUseVisualStyleBackColor.Checked;

                GraphicForm.IsDarkScheme = cbxIsDarkScheme.Checked;

                // Called after the visual style and dark scheme flags are set so the main form
                // updates with the new values.
                aniGraphicWindow.modelDesigner.mainForm.UpdateOnWindowDockingDisabledChanged();

                // Model and selection display colours are stored as Color values, while the grid,
                // floor and workplane colours below are packed with ToArgb into ints.
                AnimationDesignGraphicWindow.primitiveObjectColor = lblPrimitiveObjectColor.BackColor;
                AnimationDesignGraphicWindow.modelVertexColor = lblModelVertexColor.BackColor;

                AnimationDesignGraphicWindow.modelSelectionColor = lblModelingSelectionColor.BackColor;
                AnimationDesignGraphicWindow.modelSoftColor = lblModelingSoftColor.BackColor;
                AnimationDesignGraphicWindow.modelSoftColor2 = lblModelingSoftColor2.BackColor;

                AbstractGraphicWindow.modelHighlightColor = lblModelHighlightColor.BackColor;
                AbstractGraphicWindow.modelHighlightColor2 = lblModelHighlightColor2.BackColor;
                AnimationDesignGraphicWindow.modelBackFaceColor = lblModelBackFaceColor.BackColor;
                AbstractGraphicWindow.modelSilhouetteColor = lblModelSilhouetteColor.BackColor;


                // ToArgb packs the colour into a 32-bit ARGB int.
                AbstractGraphicWindow.GridColor1 = lblGridColor1.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor2 = lblGridColor2.BackColor.ToArgb();
                AbstractGraphicWindow.GridColor3 = lblGridColor3.BackColor.ToArgb();
                // The opacity is clamped to 0..255: 300 becomes 255 and -5 becomes 0, so the alpha
                // always fits a colour byte.
                AbstractGraphicWindow.ViewGridAlpha
                    = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityViewGrid.GetValue()));



                // Floor colours are packed with ToArgb; the floor grid opacity is clamped to
                // 0..255 like the view grid.
                AbstractGraphicWindow.FloorColor1 = lblFloorColor1.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor2 = lblFloorColor2.BackColor.ToArgb();
                AbstractGraphicWindow.FloorColor3 = lblFloorColor3.BackColor.ToArgb();
                Floor.FloorGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityFloorGrid.GetValue()));


                // Workplane colours follow the same pattern, with their alpha also clamped to
                // 0..255.
                AbstractGraphicWindow.WorkplaneColor1 = lblWorkplaneColor1.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor2 = lblWorkplaneColor2.BackColor.ToArgb();
                AbstractGraphicWindow.WorkplaneColor3 = lblWorkplaneColor3.BackColor.ToArgb();
                Floor.WorkplaneGridAlpha = Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityWorkplaneGrid.GetValue()));



                // Rounded to the nearest integer by adding 0.5 before the cast, for example 3.5
                // becomes 4.
                RadialMenuItem.ItemGap = (int)(nudValueChangeEventorRadialMenuItemGap.Value + 0.5f);


                // Font family, style and size come from values held by the form (the ...InCtrl
                // members), not read directly from a control.
                RadialMenuItem.FontFamilyName = RadialMenuFontFamilyNameInCtrl;
                RadialMenuItem.FontStyle = RadialMenuFontStyleInCtrl;
                RadialMenuItem.FontSize = RadialMenuFontSizeInCtrl;

                RadialMenuItem.fixedBackColor = lblRadialMenuBackColor1.BackColor;

                RadialMenuItem.fixedHighlightBackColor = lblRadialMenuBackColor2.BackColor;

                RadialMenuItem.fixedForeColor = lblRadialMenuForeColor1.BackColor;

                RadialMenuItem.fixedHighlightForeColor = lblRadialMenuForeColor2.BackColor;

                // The radial menu opacity is passed to SetOpacity without the 0..255 clamp used
                // for the grid alphas.
                RadialMenuItem.SetOpacity(nudCtrlPairOpacityRadialMenu.GetValue());




                // Smart tip colours are plain static Color copies.
                SmartTipsSystem.SmartTipsBackColor1 = lblSmartTipsBackColor1.BackColor;

                SmartTipsSystem.SmartTipsBackColor2 = lblSmartTipsBackColor2.BackColor;

                SmartTipsSystem.SmartTipsTextColor = lblSmartTipsTextColor.BackColor;

                SmartTipsSystem.SmartTipsBackColorHighlight = lblSmartTipsBackColorHighlight.BackColor;

                SmartTipsSystem.SmartTipsTextColorHighlight = lblSmartTipsTextColorHighlight.BackColor;




                // Value-display, key-state and last-command colours are packed with ToArgb; the
                // HUD colour stays a Color.
                AbstractGraphicWindow.clrTransformationValueDisplay = lblTransformationValueDisplayColor.BackColor.ToArgb();
                aniGraphicWindow.clrKeyStates = lblclrKeyStates.BackColor.ToArgb();
                aniGraphicWindow.clrLastExecutedCommand = lblclrLastExecutedCommand.BackColor.ToArgb();
                AbstractGraphicWindow.HUDColor = lblHUDColor.BackColor;


                AnimationDesignGraphicWindow.TreeNodeCheckColor = lblTreeNodeCheckColor.BackColor;

                AnimationDesignGraphicWindow.MarqueeSelectionColor = lblClrMarqueeSelectionColor.BackColor;

                // Brush cursors are rebuilt only when the colour really changes, because
                // CreateBrushCursors is the expensive step here.
                if (AnimationDesignGraphicWindow.BrushCursorColor
                    != lblClrBrushCursorColor.BackColor)
                {
                    // The dialog's current cursor is saved so it can be restored after the wait
                    // cursor.
                    Cursor oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    // The colour is stored before CreateBrushCursors so the rebuilt cursors use
                    // it.
                    AnimationDesignGraphicWindow.BrushCursorColor = lblClrBrushCursorColor.BackColor;
                    ((AnimationDesignGraphicWindow)graphicWindow).CreateBrushCursors();

                    this.Cursor = oldCursor;
                }

                // Hierarchy lines and grid axes: the colours are packed ARGB ints, while the
                // alpha, arrow size and width come from the numeric boxes cast to int.
                ModelDesigner.HierarchyLineColor = lblClrHierarchyLineColor.BackColor.ToArgb();
                ModelDesigner.HierarchArrowSizeSet = (int)nudHierarchArrowSize.Value;
                ModelDesigner.HierarchyLineColorAlpha = (int)nudHierarchyLineColorAlpha.Value;
                ModelDesigner.GridAxisColorX = lblClrGridAxisColorX.BackColor.ToArgb();
                ModelDesigner.GridAxisColorY = lblClrGridAxisColorY.BackColor.ToArgb();
                ModelDesigner.GridAxisColorZ = lblClrGridAxisColorZ.BackColor.ToArgb();
                ModelDesigner.GridAxisAlpha = (int)nudGridAxisAlpha.Value;
                ModelDesigner.GridAxisWidthSet = (int)nudGridAxisWidth.Value;

                // Edge colours for normal, object-mode, inactive and instance states are stored as
                // packed ARGB ints.
                ModelDesigner.EdgeNormalColor1 = lblClrEdgeNormalColor1.BackColor.ToArgb();
                ModelDesigner.EdgeColorInObjectMode = lblObjectModeEdgeColor.BackColor.ToArgb();
                ModelDesigner.EdgeColorInObjectModeInactive = lblObjectModeEdgeColorInactive.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColor2 = lblClrEdgeNormalColor2.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColorInactive = lblClrEdgeNormalColorInactive.BackColor.ToArgb();

                ModelDesigner.EdgeNormalColor1Instance = lblClrEdgeNormalColor1Instance.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColor2Instance = lblClrEdgeNormalColor2Instance.BackColor.ToArgb();
                ModelDesigner.EdgeNormalColorInactiveInstance = lblClrEdgeNormalColorInactiveInstance.BackColor.ToArgb();

                // The freeze colour is packed, but the open, hard, creation and crease edge
                // colours are stored as Color, so each setting keeps the type its static field
                // expects.
                ModelDesigner.EdgeColorFreeze = lblClrEdgeColorFreeze.BackColor.ToArgb();
                ModelDesigner.OpenEdgeColor = lblClrOpenEdgeColor.BackColor;
                ModelDesigner.HardenSoftenFlaggedEdgeColor = lblClrHardEdgeColor2.BackColor;
                ModelDesigner.HardEdgeColor = lblClrHardEdgeColor.BackColor;
                ModelDesigner.HardEdgeColorInactive = lblClrHardEdgeColorInactive.BackColor;
                ModelDesigner.CreationEdgeColor = lblClrCreationEdgeColor.BackColor;

                ModelDesigner.EdgeUVSeamColor = lblClrEdgeUVSeamColor.BackColor.ToArgb();
                ModelDesigner.CreaseEdgeThickColor = lblClrCreaseEdgeThickColor.BackColor;
                ModelDesigner.CreaseEdgeThinColor = lblClrCreaseEdgeThinColor.BackColor;



                // Guide line and curve colours are packed ARGB ints.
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



                // Button colours for the normal, hover, pressed, checked and fore states, plus the
                // bar button checked colour, are copied from their labels.
                MyCheckButton.MyCbx_Clr_Normal = this.lblBtnColor_Normal.BackColor;
                MyCheckButton.MyCbx_Clr_Hover = this.lblBtnColor_Hover.BackColor;
                MyCheckButton.MyCbx_Clr_LmbDown = this.lblBtnColor_Pressed.BackColor;
                MyCheckButton.MyCbx_Clr_Checked = this.lblBtnColor_Checked.BackColor;
                MyCheckButton.MyCbx_Clr_Fore = this.lblBtnColor_Fore.BackColor;
                MyCheckButton.BarBtnCheckedColor = this.lblBarBtnColor.BackColor;


                // Key-stroke overlay colours, icon scale and opacity; the scale and opacity keep
                // their fractions as float.
                ModelDesigner.KeyStrokeColorCircle = this.lblClrKeyStrokeCircle.BackColor;
                ModelDesigner.KeyStrokeColorBtns = this.lblClrKeyStrokeBtns.BackColor;
                ModelDesigner.KeyStrokeColorKeys = this.lblClrKeyStrokeKeys.BackColor;
                ModelDesigner.KeyStrokeIconScale = (float)this.nudKeyStrokeScale.Value;
                ModelDesigner.KeyStrokeColorAlpha = (float)this.nudKeyStrokeOpacity.Value;


                // Runs after the key-stroke statics above are assigned, so it works with the new
                // values.
                UpdateKeyStrokeSettingsFromControlValues();




                // Gizmo axis, pivot and highlight colours; their alphas are set separately below.
                BaseGismo.XColor = lblXColor.BackColor;
                BaseGismo.YColor = lblYColor.BackColor;
                BaseGismo.ZColor = lblZColor.BackColor;
                BaseGismo.PivotColor = lblPivotColor.BackColor;
                BaseGismo.HighlightColor = lblHighlightColor.BackColor;

                BaseGismo.RotationOuterCircleColor = lblRotationOuterCircleColor.BackColor;
                BaseGismo.RotationSphereColor = lblRotationSphereColor.BackColor;
                BaseGismo.RotationAreaColor = lblRotationAreaColor.BackColor;


                // The three gizmo alphas are rounded to the nearest integer, for example 127.6
                // becomes 128; they are not clamped here.
                BaseGismo.HighlightColorAlpha
                    = (int)(nudValueChangeEventorHighlightColorAlpha.Value + 0.5f);

                BaseGismo.RotationSphereColorAlpha
                    = (int)(nudValueChangeEventorRotationSphereColorAlpha.Value + 0.5f);

                BaseGismo.RotationAreaColorAlpha
                    = (int)(nudValueChangeEventorRotationAreaColorAlpha.Value + 0.5f);


                // The scale and timing handlers run after all values above are stored; toolbar,
                // menu and tree view get false as their argument.
                OnRadialMenuFontScaleValueChanged();
                OnSmartTipsFontScaleValueChanged();
                OnGeneralScaleValueChanged();
                OnRadialMenuScaleValueChanged();
                OnSmartTipsScaleValueChanged();
                OnToolBarScaleValueChanged(false);
                OnMenuScaleValueChanged(false);
                OnTreeViewScaleValueChanged(false);
                OnToolTipsScaleValueChanged();
                OnViewportBtnScaleValueChanged();
                OnFontScaleValueChanged();
                OnViewPortFontScaleValueChanged();
                OnHiddenDockPanelTitleScaleValueChanged();
                OnTooltipElapseTimeValueChanged();
                OnClipPlaneParamValueChanged();


                // These filter flags store the inverse of the checkboxes, so a checked box writes
                // false; indices 0..5 map in order to world, object, selection, parent, screen and
                // manual.
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[0] = !(cbxManipulatorOriWorld.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[1] = !(cbxManipulatorOriObject.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[2] = !(cbxManipulatorOriSelection.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[3] = !(cbxManipulatorOriParent.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[4] = !(cbxManipulatorOriScreen.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorOrientationStyleFilterFlags[5] = !(cbxManipulatorOriManual.Checked);

                // Position filter flags use the same inverted mapping and the same index order as
                // the orientation flags.
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[0] = !(cbxManipulatorPosWorld.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[1] = !(cbxManipulatorPosObject.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[2] = !(cbxManipulatorPosSelection.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[3] = !(cbxManipulatorPosParent.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[4] = !(cbxManipulatorPosScreen.Checked);
                aniGraphicWindow.modelDesigner.CycleManipulatorPositionStyleFilterFlags[5] = !(cbxManipulatorPosManual.Checked);



                // Shading filters are also inverted: four per-object shading entries (0..3), then
                // three viewport shading entries (0..2).
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[0] = !(cbxIndividualMeshShadingSolid.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[1] = !(cbxIndividualMeshShadingSolidGray.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[2] = !(cbxIndividualMeshShadingTransparent.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectIndividualShadingFilterFlags[3] = !(cbxIndividualMeshShadingWireMesh.Checked);
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[0] = !(cbxShadingWireShaded.Checked);
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[1] = !(cbxShadingShaded.Checked);
                aniGraphicWindow.modelDesigner.CycleShadingFilterFlags[2] = !(cbxShadingWire.Checked);



                // Mode filters are inverted too: index 0 object, 1 mesh, 2 polygon, 3 edge, 4
                // vertex, 5 bone.
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[0] = !(cbxObjectMode.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[1] = !(cbxMeshMode.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[2] = !(cbxPolygonMode.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[3] = !(cbxEdgeMode.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[4] = !(cbxVertexMode.Checked);
                aniGraphicWindow.modelDesigner.CycleObjectModeFilterFlags[5] = !(cbxBoneMode.Checked);



                // Math.Max(0, SelectedIndex) turns -1, meaning no selection, into position 0; any
                // exception in this block is shown only when static debugging is on and otherwise
                // ignored.
                try
                {
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget1Position
                        = Math.Max(0, cmbxViewCornerGadget1Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget2Position
                        = Math.Max(0, cmbxViewCornerGadget2Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget3Position
                        = Math.Max(0, cmbxViewCornerGadget3Position.SelectedIndex);
                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.ViewCornerGadget4Position
                        = Math.Max(0, cmbxViewCornerGadget4Position.SelectedIndex);

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Rotate;
                    // Each button first defaults to Rotate, then index 1 picks Pan and index 2
                    // picks Zoom; any other index, including -1, leaves Rotate.
                    if (cmbxLMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Pan;
                    }
                    if (cmbxLMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.LMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Zoom;
                    }

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Rotate;
                    // The middle mouse button uses the same index mapping: 1 Pan, 2 Zoom, anything
                    // else Rotate.
                    if (cmbxMMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Pan;
                    }
                    if (cmbxMMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.MMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Zoom;
                    }

                    ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Rotate;
                    // The right mouse button uses the same mapping again.
                    if (cmbxRMBViewNavigateType.SelectedIndex == 1)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Pan;
                    }
                    if (cmbxRMBViewNavigateType.SelectedIndex == 2)
                    {
                        ((AnimationDesignGraphicWindow)graphicWindow).viewCornerGadgetManager.RMBViewNavigateType
                        = AbstractGraphicWindow.ViewNavigateType.Zoom;
                    }
                }
                catch (Exception x)
                {
                    // The error text is shown only in debug mode; otherwise the failure is ignored
                    // and the remaining steps still run.
                    if (AbstractGraphicWindow.DebugingStatic == true)
                    {
                        System.Windows.Forms.MessageBox.Show(x.ToString());
                    }
                }




                // The folder options are written to the registry only when the window has a
                // registry path; CreateSubKey opens the key under the current user, or creates it
                // if it is absent.
                try
                {
                    if (graphicWindow.registryPath != null)
                    {
                        // Declared outside the inner try so the finally block can close the key
                        // even when a step fails.
                        RegistryKey rk = null;
                        try
                        {
                            rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                                graphicWindow.registryPath);

                            // The value is written as the text of a bool ("True" or "False"); the
                            // static flag is set only after the write succeeds, so a failed write
                            // leaves that flag unchanged.
                            rk.SetValue("PortableUserSettingFolderEnabled",
                                mnuPortableUserSettingFolderEnabled.Checked.ToString());

                            AnimationDesignForm.PortableUserSettingFolderEnabled
                                = (mnuPortableUserSettingFolderEnabled.Checked == true) ? true : false;

                            // The startup-folder option is written and then mirrored into its
                            // static flag the same way.
                            rk.SetValue("IsUserSettingFolderInAppStartupFolder",
                                mnuIsUserSettingFolderInAppStartupFolder.Checked.ToString());

                            AnimationDesignForm.IsUserSettingFolderInAppStartupFolder
                                = (mnuIsUserSettingFolderInAppStartupFolder.Checked == true) ? true : false;
                        }
                        catch (Exception x)
                        {
                            // Registry errors are reported only in debug mode.
                            if (AbstractGraphicWindow.DebugingStatic == true)
                            {
                                System.Windows.Forms.MessageBox.Show(x.ToString());
                            }
                        }
                        finally
                        {
                            // rk stays null if CreateSubKey failed, so Close is called only on a
                            // key that was opened.
                            if (rk != null)
                            {
                                rk.Close();
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    // The outer catch covers failures outside the inner try; it too reports only
                    // in debug mode.
                    if (AbstractGraphicWindow.DebugingStatic == true)
                    {
                        System.Windows.Forms.MessageBox.Show(x.ToString());
                    }
                }

                // Called last so the model designer reacts only after every preference in this
                // method has been stored.
                this.aniGraphicWindow.modelDesigner.OnPreferenceChanged();
            }
        }
    }
}
