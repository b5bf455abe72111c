/*
 * Backs the preference form's unit boxes, tolerance preview circles, color and font pickers and
 * Apply/Cancel buttons, moving values from controls into settings held across the editor. Each
 * unit text box snapshots its text on focus; on focus loss it either restores that snapshot for
 * zero or unparsable input or calls OnUnitValueChanged. That method applies settings, has the
 * numeric boxes re-read their unit-based values, flags the grid intervals as changed and applies
 * again with a scene update. Load sizes the three tolerance circles around centers captured once,
 * cycles the tabs, restores the saved geometry and fits the client area to the tab control. Apply
 * checks the meter and inch boxes before applying and closing, while Cancel restores settings
 * before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Services;
using System.Xml.Serialization;
using SlimDX;

using LanlaNor;
namespace LanlaNor.AnimationDesign
{
	public partial class PreferenceForm : FrontOperationForm
	{
        #region unit setting events
        /// <summary>
        /// One handler serves all four unit boxes and tells them apart by sender. It records the
        /// text a box holds when it gains focus, so the lost-focus handler can tell whether the
        /// user edited it and has a value to put back.
        /// </summary>
        private void txtUnitInch_GotFocus(object sender, EventArgs e)
        {
            // Each box has its own snapshot field, so switching focus between boxes never
            // overwrites another box's saved text.
            if (sender == this.txtUnitInch)
            {
                strTxtUnitInch = txtUnitInch.Text; 
            }
            else if (sender == this.txtUnitMeter)
            {
                strTxtUnitMeter = txtUnitMeter.Text;
            }
            else if (sender == this.txtUnitCM)
            {
                strTxtUnitCM = txtUnitCM.Text;
            }
            else if (sender == this.txtUnitMM)
            {
                strTxtUnitMM = txtUnitMM.Text;
            }
        }
        /// <summary>
        /// Shared lost-focus handler for the four unit boxes. An unchanged box does nothing. An
        /// edited box whose text parses to a non-zero float counts as a unit change. Text that is
        /// zero or not a number is reverted to the focus-time snapshot, for example "abc" or "0"
        /// goes back to the previous "2.54", while "2.5" is kept.
        /// </summary>
        private void txtUnitInch_LostFocus(object sender, EventArgs e)
        {
            bool scaleChanged = false;
            if (sender == this.txtUnitInch)
            {
                if (strTxtUnitInch != txtUnitInch.Text)
                {
                    // ParseUnitOrZero maps unparsable text to 0, so one comparison rejects both
                    // bad text and a literal zero. Negative numbers are not zero and are accepted
                    // as a change.
                    if (ParseUnitOrZero(txtUnitInch.Text) == 0.0f)
                    {
                        // The snapshot is null only if this box never raised GotFocus; in that
                        // case the rejected text is left in place rather than replaced with null.
                        if (strTxtUnitInch != null)
                        {
                            txtUnitInch.Text = strTxtUnitInch;
                        }
                    }
                    else
                    {
                        scaleChanged = true;
                    }
                }
            }
            else if (sender == this.txtUnitMeter)
            {
                if (strTxtUnitMeter != txtUnitMeter.Text)
                {
                    if (ParseUnitOrZero(txtUnitMeter.Text) == 0.0f)
                    {
                        if (strTxtUnitMeter != null)
                        {
                            txtUnitMeter.Text = strTxtUnitMeter;
                        }
                    }
                    else
                    {
                        scaleChanged = true;
                    }
                }
            }
            else if (sender == this.txtUnitCM)
            {
                if (strTxtUnitCM != txtUnitCM.Text)
                {
                    if (ParseUnitOrZero(txtUnitCM.Text) == 0.0f)
                    {
                        if (strTxtUnitCM != null)
                        {
                            txtUnitCM.Text = strTxtUnitCM;
                        }
                    }
                    else
                    {
                        scaleChanged = true;
                    }
                }
            }
            else if (sender == this.txtUnitMM)
            {
                if (strTxtUnitMM != txtUnitMM.Text)
                {
                    if (ParseUnitOrZero(txtUnitMM.Text) == 0.0f)
                    {
                        if (strTxtUnitMM != null)
                        {
                            txtUnitMM.Text = strTxtUnitMM;
                        }
                    }
                    else
                    {
                        scaleChanged = true;
                    }
                }
            }
            // At most one box is the sender, so a single focus loss triggers OnUnitValueChanged at
            // most once.
            if (scaleChanged)
            {
                OnUnitValueChanged();
            }
        }
        /// <summary>
        /// Uses float.TryParse with the current culture, so the decimal separator follows the
        /// user's locale. Empty, null or malformed text yields 0.0f, which callers treat the same
        /// as an entered zero.
        /// </summary>
        private static float ParseUnitOrZero(string text)
        {
            float value;
            return float.TryParse(text, out value) ? value : 0.0f;
        }
        #endregion unit setting events
        #region Timer

        /// <summary>
        /// Refreshes the clip-plane labels on each timer tick so they follow values that can change
        /// outside this form.
        /// </summary>
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            UpdateClipPlaneValuesDisplay();
        }
        #endregion Timer

        #region protected methods

        /// <summary>
        /// Reads the near and far view-plane positions of presentTargets 0 through 3 and shows each
        /// in parentheses beside its viewport's controls, formatted by
        /// My3DUtil.ConvertFloatValueToUnitString with 4 as its second argument. presentTargets
        /// must hold at least four entries or the indexing throws.
        /// </summary>
        private void UpdateClipPlaneValuesDisplay()
        {
            lblNearPlane0.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[0].nearViewPlanePos, 4) + ")";
            lblFarPlane0.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[0].farViewPlanePos, 4) + ")";

            lblNearPlane1.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[1].nearViewPlanePos, 4) + ")";
            lblFarPlane1.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[1].farViewPlanePos, 4) + ")";

            lblNearPlane2.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[2].nearViewPlanePos, 4) + ")";
            lblFarPlane2.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[2].farViewPlanePos, 4) + ")";

            lblNearPlane3.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[3].nearViewPlanePos, 4) + ")";
            lblFarPlane3.Text = "(" + LanlaNor.My3DUtil.ConvertFloatValueToUnitString(graphicWindow.presentTargets[3].farViewPlanePos, 4) + ")";
        }
        /// <summary>
        /// Reacts to a new unit scale. The first ApplySettings(false) runs before the numeric boxes
        /// re-read their text, so they convert under whatever that call has stored. The
        /// grid-interval flags are then raised so the final ApplySettings(true) treats all three
        /// grid intervals as changed and updates the scene.
        /// </summary>
        private void OnUnitValueChanged()
        {
            unitScaleChanged = true;
            ApplySettings(false);

            //update value display of numerical text box, which is used as value of unit.
            this.ntxtIntervalFloorGrid.UpdateInternalValueFromText();
            this.ntxtIntervalViewGrid.UpdateInternalValueFromText();
            this.ntxtIntervalWorkplaneGrid.UpdateInternalValueFromText();

            // Each near/far plane pair and the auto-weld threshold box are told the unit changed
            // so their displayed values are recomputed in the new unit.
            this.nTxtPairViewportNearPlane0.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportFarPlane0.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportNearPlane1.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportFarPlane1.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportNearPlane2.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportFarPlane2.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportNearPlane3.ntxt.OnUnitSettingChanged();
            this.nTxtPairViewportFarPlane3.ntxt.OnUnitSettingChanged();
            this.ntxtDrawMeshAutoWeldThreshold.OnUnitSettingChanged();

            this.OrthgraphicGridIntervalChanged = true;
            this.FloorGridIntervalChanged = true;
            this.WorkplaneGridIntervalChanged = true;
            
            ApplySettings(true);
        }
        #endregion protected methods
        private void PreferenceForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
        }
        /// <summary>
        /// Overridable entry point for pushing the form's values into the program. Callers here
        /// pass false after unit text, form colors or a font pick, and true after viewport, grid,
        /// primitive, radial-menu or model color changes and at the end of a unit change.
        /// </summary>
        virtual public void ApplySettings(bool updateSceneView)
        {
            
        }
		/// <summary>
		/// Overridable; the Cancel button and CancelClose call it just before closing the form.
		/// </summary>
		virtual public void RestoreSettings()
		{

		}

        private void SetupControlMouseDownEvent(Control control)
        {
        }
        private void OnControlMouseDown(object sender, MouseEventArgs e)
        {
            
        }
		/// <summary>
		/// Overridable; invoked only from the Import menu item below.
		/// </summary>
		virtual protected void Import()
		{

		}
		/// <summary>
		/// Overridable; invoked only from the Export menu item below.
		/// </summary>
		virtual protected void Export()
		{

		}

		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			Export();
		}

		private void mnuImport_Click(object sender, System.EventArgs e)
		{
			Import();
		}
        /// <summary>
        /// Places the tolerance preview circles, then selects the tabs, then restores the saved
        /// geometry, and finally fits the client size to the tab control.
        /// </summary>
        private void PreferenceForm_Load(object sender, System.EventArgs e)
        {
            // Captures the preview circle's design-time center before any resize, so later size
            // changes grow and shrink the circle around a fixed point. The ValueChanged handler
            // repeats this null check, so whichever runs first sets it.
            if (ptxSelectionRadiusCenter == null)
            {
                ptxSelectionRadiusCenter = new ReferencePoint(ptxSelectionRadius.Location.X + ptxSelectionRadius.Width / 2, ptxSelectionRadius.Location.Y + ptxSelectionRadius.Height / 2);
            }
            // Calls the three tolerance handlers directly with null arguments to size the preview
            // circles from their initial values and to push those values into the shared settings.
            nudSelectionRadius_ValueChanged(null, null);
            nudSnappingTolerance_ValueChanged(null, null);
            nudManipulatorTolerance_ValueChanged(null, null);

            // Selects the pages from last to first, so each page is shown once and the loop always
            // ends with index 0 selected. A recorded tab index below replaces that selection.
            for (int i = 0; i < tabControl1.TabPages.Count; i++)
            {
                tabControl1.SelectedIndex = tabControl1.TabPages.Count-1-i;
            }
            // Without a saved record, the form keeps its designer location, size and state and
            // stays on the first tab.
            if (formRecord != null)
            {
                this.Location = formRecord.location;
                this.Size = formRecord.size;
                this.WindowState = formRecord.windowState;
                // An index of -1 means no tab was recorded, so the first tab chosen by the loop
                // stays selected.
                if (formRecord.tpIndexPrev > -1)
                {
                    tabControl1.SelectedIndex = formRecord.tpIndexPrev;
                }
            }
            // The width fits the tab control too, with its left margin on the right, so a size
            // recorded before (or none) does not cut the pages off.
            int cWidth = this.tabControl1.Right + this.tabControl1.Left;
            int cHeightOffset = 10;
            // The extra bottom margin scales with OverallScale and is rounded by adding 0.5 before
            // truncation; for example, a scale of 1.5 gives 10 * 1.5 + 0.5 = 15.5, which truncates
            // to 15 pixels.
            int cHeight = this.tabControl1.Location.Y + this.tabControl1.Height + (int)((float)cHeightOffset * My3DUtil.OverallScale + 0.5f);
            this.ClientSize = new System.Drawing.Size(cWidth, cHeight);
            TidyUpSapcing();
        }

        /// <summary>
        /// Copies the values of numeric, check box and combo box controls into settings, most of
        /// them static fields on AnimationDesignGraphicWindow, ModelDesigner, Curve and other
        /// classes, and a few of them instance members of aniGraphicWindow and its modelDesigner.
        /// It then redraws all views. Because the fields are static, the new values take effect at
        /// once for every user of those classes.
        /// </summary>
        protected void OnSimpleValuesChanged()
        {
            BaseCharacterHolder.AutoSubDCreaseWeight = (float)nudAutoSubdCreaseWeight.Value;
            AnimationDesignGraphicWindow.vertexSizeSet = (int)nudVertexSize.Value;
            LanlaNor.Curve.SplineVertexSizeSet = (int)nudSplineVertexSize.Value;
            AnimationDesignGraphicWindow.DrawMeshMaskSize = (int)nudDrawMeshMaskSize.Value;

            LanlaNor.Curve.CurveSelectionWidth = (int)nudCurveSelectionWidth.Value;
            LanlaNor.Curve.CurveUnselectionWidth = (int)nudCurveUnselectionWidth.Value;
            ViewPortBackgroundImage.BGImgTransparency = (float)nudBGImgTransparency.Value;
            LanlaNor.Curve.SplineVertexSizeSet = (int)nudSplineVertexSize.Value;
            LanlaNor.Curve.SplineTangentSizeSet = (int)nudSplineTangentSize.Value;
            AnimationDesignGraphicWindow.viewSpinCircleVisible = cbxViewSpinCircleVisible.Checked;
            AnimationDesignGraphicWindow.zoomAtCursor = cbxZoomAtCursor.Checked;
            // The angle is clamped to 0 through 180 whatever range the control allows.
            AnimationDesignGraphicWindow.hardEdgeThresholdAngle = Math.Max(0,Math.Min(180,(int)nudHardEdgeThresholdAngle.Value));
            // A negative weld threshold becomes 0, so the stored value is never below zero.
            AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold = Math.Max(0f,this.ntxtDrawMeshAutoWeldThreshold.Value);
            // The extrusion weld angle is clamped to 0 through 90.
            ModelDesigner.PolygonExtrusionAutoWeldThreshAngle = Math.Max(0,Math.Min(90,(int)nudPolygonExtrusionAutoWeldThresholdAngle.Value));

            AnimationDesignGraphicWindow.vertexSizeSet = (int)nudVertexSize.Value;
            AnimationDesignGraphicWindow.edgeWidthSelectedMesh = (int)nudEdgeWidthSelectedMesh.Value;
            AnimationDesignGraphicWindow.edgeWidthUnselectedMesh = (int)nudEdgeWidthUnselectedMesh.Value;
            AnimationDesignGraphicWindow.edgeWidthOneMinEdgeNumber = (int)nudEdgeWidthOneMinEdgeNumber.Value;
            AnimationDesignGraphicWindow.highlightEdgeWidth = (int)nudHighlightEdgeWidth.Value;
            AnimationDesignGraphicWindow.highlightHardOpenEdgeWidth = (int)nudHighlightHardOpenEdgeWidth.Value;
            AnimationDesignGraphicWindow.FileSnapShotSize = (int)nudFileSnapShotSize.Value;
            BaseGismo.MoveGizmoToScreenCenterIsOffSight = cbxMoveGizmoToScreenCenterIsOffSight.Checked;
            AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart = cbxLoadDefaultSettingsOnStart.Checked;
            this.aniGraphicWindow.ViewportVewTypeLablesVisible = cbxViewportVewTypeLablesVisible.Checked;
            this.aniGraphicWindow.ActiveToolNameViewportDisplayEnabled = cbxActiveToolNameViewportDisplayEnabled.Checked;
            AnimationDesignGraphicWindow.ActiveToolNameViewportDisplayNearPivot = cbxActiveToolNameViewportDisplayNearPivot.Checked;
            AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool = cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Checked;
            AnimationDesignGraphicWindow.ShowHUDInbiggestViewport = cbxShowHUDInbiggestViewport.Checked;
            AnimationDesignGraphicWindow.OrthographicViewportGradientBackColorEnabled = cbxOrthographicViewportGradientBackColorEnabled.Checked;
            AnimationDesignGraphicWindow.WindowDockingDisabled = cbxWindowDockingDisabled.Checked;
            // Set to false on every call; it is not read from any control.
            AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime = false;
            AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled = cbxTemporarySnappingHotKeyStickyEnabled.Checked;
            AnimationDesignGraphicWindow.LMBRMBPanView = cbxLMBRMBPanView.Checked;
            AnimationDesignGraphicWindow.KeyNMBPanView = cbxKeyNMBPanView.Checked;
            AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator = cbxUseKeylessContextualSelectionOperator.Checked;
            AnimationDesignGraphicWindow.ActivateViewportOnMouseEnter = cbxActivateViewportOnMouseEnter.Checked;
            UserToolWindowControl.UserToolWindowCustomizeEnabled = cbxUserToolWindowCustomizeEnabled.Checked;
            ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversed = cbxOnNoActionMouseUpReversed.Checked;
            ModelDesigner.StreamLineBasicTool.OnNoActionMouseUpReversedHotKey=cbxOnNoActionMouseUpReversedHotKey.Checked;
            
            AnimationDesignGraphicWindow.HideImagePlaneUIInPlaneTool = cbxHideImagePlaneUIInPlaneTool.Checked;
            AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Checked;
            AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled.Checked;
            AnimationDesignGraphicWindow.SaveFileSnapShotFileEnabled = cbxSaveFileSnapShotFileEnabled.Checked;
            AnimationDesignGraphicWindow.SaveBGImageWithFile = cbxSaveBGImageWithFile.Checked;
            CharacterHolder.SnapToFrozenObjectEnabled = cbxSnapToFrozenObjectEnabled.Checked;
            AnimationDesignGraphicWindow.MouseWheelSpeed = (float)nudMouseWheelSpeed.Value;
            ModelDesigner.MinMouseMoveExtrusionThresholdSet = (int)nudExtrudeThreshold.Value;

            // Adding 0.5 before the int cast rounds non-negative values to the nearest whole
            // number; for example, 2.6 becomes 3.1 and then 3.
            ModelDesigner.startupSubdivisionLevel = (int)((float)nudStartupSubdivisionLevel.Value + 0.5f);
            ModelDesigner.MaxSubdPolyNumber = (int)((float)nudMaxSubdPolyNumber.Value + 0.5f);
            ModelDesigner.SubdivisionIncreaseCapLevel = (int)((float)nudSubdIncCapLevel.Value + 0.5f);
            ModelDesigner.AutoSaveTimeInterval = (int)((float)nudAutoSaveTimeInterval.Value + 0.5f);
            ModelDesigner.MaxNumAutoSaveFiles = (int)((float)nudMaxNumAutoSaveFiles.Value + 0.5f);
            ModelDesigner.SelectSimilarThreshold = (float)nudSelectSimilar.Value;
            ModelDesigner.SelectSimilarThresholdNormal = (float)nudSelectSimilarFacing.Value;
            AnimationDesignGraphicWindow.fineTransformNavigateSpeed = (float)nudFineSpeed.Value;
            AnimationDesignGraphicWindow.tweakSpeed = (float)nudTweakSpeed.Value;
            // Runs after tweakSpeed is assigned so the tweak-speed presentation reflects the new
            // value.
            MiscModControl.miscModControl.UpdateTweakSpeedPresentation();
            AnimationDesignGraphicWindow.fineNavigateSpeed = (float)nudFineNavigationSpeed.Value;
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
            this.aniGraphicWindow.modelDesigner.RevertToDefaultRadialMenuInEmptySpace = cbxRevertToDefaultRadialMenuInEmptySpace.Checked;
            this.aniGraphicWindow.modelDesigner.MeshHierarchyModeUIHidden = cbxMeshHierarchyModeUIHidden.Checked;
            ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType = cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType.Checked;
            ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenObjectType = cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Checked;
            ModelDesigner.AllowEdgeLoopRingCollapseOnHighlightedEdge = cbxAllowEdgeLoopRingCollapseOnHighlightedEdge.Checked;
            ModelDesigner.RMBActionCancelEnabled = cbxRMBActionCancelEnabled.Checked;
            ModelDesigner.DisableSnappingBySpace = cbxDisableSnappingBySpace.Checked;
            this.aniGraphicWindow.modelDesigner.SynchronizeObjectHierarchyNodeSelection=cbxSynchronizeObjectHierarchyNodeSelection.Checked;
            ModelDesigner.AutoSaveLoad = cbxAutoSaveLoad.Checked;
            ModelDesigner.LoadSceneWarningMsgDisabled = cbxLoadSceneWarningMsgDisabled.Checked;
            ModelDesigner.OptimizePolygonsWithOverlapFacesOnExporting = cbxOptimizePolygonsWithOverlapFacesOnExporting.Checked;
            ModelDesigner.ShowFormatOptionsOnImportExport = cbxShowFormatOptionsOnImportExport.Checked;
            ModelDesigner.AutoSelectUnhiddenObjects = cbxAutoSelectUnhiddenObjects.Checked;
            ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects=cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Checked;
            ModelDesigner.SurfaceAlignIsDefaultCircularize=cbxSurfaceAlignIsDefaultCircularize.Checked;
            ModelDesigner.DoubleLMBClickEdgeForHoleSelection = cbxDoubleLMBClickEdgeForHoleSelection.Checked;
            ModelDesigner.MultiSelectionDisabledOnModeChanged=cbxMultiSelectionDisabledOnModeChanged.Checked;
            ModelDesigner.MultiSelectionTurnedOffOnModeChanged=cbxMultiSelectionTurnedOffOnModeChanged.Checked;
            // The combo box index is stored as is, so it is -1 when no item is selected.
            AnimationDesignGraphicWindow.MultisampleType = cmbxMultisampleType.SelectedIndex;
            AnimationDesignGraphicWindow.MultisampleQuality = (int)nudMultisampleQuality.Value;

            // Redraws every view once all the fields above are set, so the redraw uses the
            // complete new state.
            this.graphicWindow.UpdateAllViews();

        }

        /// <summary>
        /// Validates the meter box first, then the inch box. float.Parse throws on text it cannot
        /// read and zero is rethrown by hand, so both cases reach the same catch, which selects the
        /// box, focuses it, shows a stop message and returns before anything is applied.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {

            try
            {
                if (float.Parse(txtUnitMeter.Text) == 0.0f)
                {
                    throw new Exception();
                }
            }
            catch
            {
                txtUnitMeter.SelectAll();
                txtUnitMeter.Focus();
                MessageBox.Show("Unit Setting is not valid.", "", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try
            {
                if (float.Parse(txtUnitInch.Text) == 0.0f)
                {
                    throw new Exception();
                }
            }
            catch
            {
                txtUnitInch.SelectAll();
                txtUnitInch.Focus();
                MessageBox.Show("Unit Setting is not valid.", "", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Only after both checks pass are settings applied without a scene update and the form
            // closed.
            ApplySettings(false);
            this.Close();
        }

        /// <summary>
        /// Discards edits by restoring the stored settings before the form closes.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.RestoreSettings();
            this.Close();
        }
		/// <summary>
		/// Public counterpart of the Cancel button, so code outside the form can close it the same
		/// way.
		/// </summary>
		public void CancelClose()
		{
			this.RestoreSettings();
			this.Close();				
		}
        /// <summary>
        /// Draws the selection-radius preview as a circle whose diameter is twice the radius scaled
        /// by GUIScale_Original, rounded. With a scale of 1 and a radius of 5, the diameter is
        /// 10.5, truncated to 10 px. The circle is then re-centered on the stored center, and the
        /// radius is stored in My3DUtil.mouseSelectionAllowanceSet.
        /// </summary>
        private void nudSelectionRadius_ValueChanged(object sender, System.EventArgs e)
        {
            if (ptxSelectionRadiusCenter == null)
            {
                ptxSelectionRadiusCenter = new ReferencePoint(ptxSelectionRadius.Location.X + ptxSelectionRadius.Width / 2, ptxSelectionRadius.Location.Y + ptxSelectionRadius.Height / 2);
            }
            // Reading NumericUpDown.Value commits any text the user has typed, so this
            // self-assignment makes the calculations below use the typed number even when called
            // from KeyUp.
            nudSelectionRadius.Value = nudSelectionRadius.Value;
            int aValue = (int) nudSelectionRadius.Value;
            this.ptxSelectionRadius.Size = new System.Drawing.Size((int)(My3DUtil.GUIScale_Original * 2f * aValue+0.5f), (int)(My3DUtil.GUIScale_Original * 2f * aValue + 0.5f));
            this.ptxSelectionRadius.Location = new System.Drawing.Point(ptxSelectionRadiusCenter.X - this.ptxSelectionRadius.Width / 2, ptxSelectionRadiusCenter.Y - this.ptxSelectionRadius.Height / 2);
            LanlaNor.My3DUtil.mouseSelectionAllowanceSet = (int)nudSelectionRadius.Value;
        }

        /// <summary>
        /// Re-runs the handler on every key release, so the preview and setting follow typing
        /// before the control commits the value.
        /// </summary>
        private void nudSelectionRadius_KeyUp(object sender, KeyEventArgs e)
        {
            nudSelectionRadius_ValueChanged(null,null);
        }

        /// <summary>
        /// Same scheme as the selection radius: a circle of twice the scaled tolerance kept on its
        /// own captured center, with the value stored in snappingToleranceSet.
        /// </summary>
        private void nudSnappingTolerance_ValueChanged(object sender, System.EventArgs e)
        {
            if (ptxSnappingToleranceCenter == null)
            {
                ptxSnappingToleranceCenter = new ReferencePoint(ptxSnappingTolerance.Location.X + ptxSnappingTolerance.Width / 2, ptxSnappingTolerance.Location.Y + ptxSnappingTolerance.Height / 2);
            }
            nudSnappingTolerance.Value = nudSnappingTolerance.Value;
            int aValue = (int)nudSnappingTolerance.Value;
            this.ptxSnappingTolerance.Size = new System.Drawing.Size((int)(My3DUtil.GUIScale_Original*2f * aValue+0.5f), (int)(My3DUtil.GUIScale_Original * 2f * aValue + 0.5f));
            this.ptxSnappingTolerance.Location = new System.Drawing.Point(ptxSnappingToleranceCenter.X - this.ptxSnappingTolerance.Width / 2, ptxSnappingToleranceCenter.Y - this.ptxSnappingTolerance.Height / 2);
            AnimationDesignGraphicWindow.snappingToleranceSet = (int)nudSnappingTolerance.Value;
        }
        private void nudSnappingTolerance_KeyUp(object sender, KeyEventArgs e)
        {
            nudSnappingTolerance_ValueChanged(null, null);
        }

        /// <summary>
        /// Same scheme for the manipulator tolerance, stored in BaseGismo.ManipulatorToleranceSet.
        /// </summary>
        private void nudManipulatorTolerance_ValueChanged(object sender, System.EventArgs e)
        {
            if (ptxManipulatorToleranceCenter == null)
            {
                ptxManipulatorToleranceCenter = new ReferencePoint(ptxManipulatorTolerance.Location.X + ptxManipulatorTolerance.Width / 2, ptxManipulatorTolerance.Location.Y + ptxManipulatorTolerance.Height / 2);
            }
            nudManipulatorTolerance.Value = nudManipulatorTolerance.Value;
            int aValue = (int)nudManipulatorTolerance.Value;
            this.ptxManipulatorTolerance.Size = new System.Drawing.Size((int)(My3DUtil.GUIScale_Original*2f * aValue+0.5f), (int)(My3DUtil.GUIScale_Original * 2f * aValue + 0.5f));
            this.ptxManipulatorTolerance.Location = new System.Drawing.Point(ptxManipulatorToleranceCenter.X - this.ptxManipulatorTolerance.Width / 2, ptxManipulatorToleranceCenter.Y - this.ptxManipulatorTolerance.Height / 2);
            BaseGismo.ManipulatorToleranceSet = (int)nudManipulatorTolerance.Value;
        }
        private void nudManipulatorTolerance_KeyUp(object sender, KeyEventArgs e)
        {
            nudManipulatorTolerance_ValueChanged(null, null);
        }
        /// <summary>
        /// Clamps the control value to 0 through 255 before storing it as the floor grid alpha,
        /// then redraws all views. The workplane and view grid handlers below follow the same
        /// pattern.
        /// </summary>
        private void OnOpactityChangedFloorGrid()
        {
            Floor.FloorGridAlpha =  Math.Min(255,Math.Max(0,(int)nudCtrlPairOpacityFloorGrid.GetValue()));
            this.graphicWindow.UpdateAllViews();
        }
        private void OnOpactityChangedWorkplaneGrid()
        {
            Floor.WorkplaneGridAlpha =  Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityWorkplaneGrid.GetValue()));
            this.graphicWindow.UpdateAllViews();
            
        }
        private void OnOpactityChangedViewGrid()
        {
            AnimationDesignGraphicWindow.ViewGridAlpha =  Math.Min(255, Math.Max(0, (int)nudCtrlPairOpacityViewGrid.GetValue()));
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Passes the opacity value straight to SetOpacity without clamping or a redraw.
        /// </summary>
        private void OnOpactityChangedRadialMenu()
        {
            RadialMenuUnit.RadialMenuItem.SetOpacity(nudCtrlPairOpacityRadialMenu.GetValue());
        }
        private void OnRetopoZOffsetChanged()
        {
        }
        /// <summary>
        /// Ignores both arguments and re-copies every simple value, which includes reading this
        /// box's value into DrawMeshAutoWeldThreshold.
        /// </summary>
        private void OnDrawMeshAutoWeldThresholdTxtExitWithValueChanged(NumericalTextBox ntxt, float val)
        {
            OnSimpleValuesChanged();
        }
        #region tabpages events
        /// <summary>
        /// May serve both form color labels; it tells them apart by sender. After a color is
        /// accepted, it applies settings without a scene update and trial-applies the form color
        /// scheme from the back and fore label colors. Only the back color label also reapplies the
        /// offset color to every tab page.
        /// </summary>
        private void lblFormBackColor_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                this.ApplySettings(false);
                LanlaNor.GraphicForm.formColorScheme.TrialApply(this, this.lblFormBackColor.BackColor, this.lblFormForeColor.BackColor);
                if (sender == this.lblFormBackColor)
                {
                    foreach (TabPage tp in this.tabControl1.TabPages)
                    {
                        LanlaNor.GraphicForm.SetOffsetColor(tp);
                    }                    
                }
            }
        }

        private void lblViewportColor_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                this.ApplySettings(true);
            }
        }
        private void lblPrimitiveObjectColor_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                this.ApplySettings(true);
            }
        }
        /// <summary>
        /// Shows the label sunken while the color dialog is open and always puts the original
        /// border back. Returns true only when the user confirms with OK; the label's BackColor
        /// changes only then, so a cancel leaves both the label and the return value untouched.
        /// </summary>
        private bool SetColorLableColorFromDialog(Label lbl)
        {
            BorderStyle currentBorderStyle = lbl.BorderStyle;
            lbl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;    
            bool changedColor = false;

            MyColorDialog myColorDialog = new MyColorDialog(this.graphicWindow);
            myColorDialog.Color = lbl.BackColor;
            myColorDialog.FullOpen = true;
                        
            // CanRenderAllTime is set to true before the dialog opens and is left set after it
            // closes.
            this.CanRenderAllTime = true;
            if (myColorDialog.ShowMyDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lbl.BackColor = myColorDialog.Color;
                changedColor = true;
            }
            lbl.BorderStyle = currentBorderStyle;
            return changedColor;
        }
        private void lblGridColor3_Click(object sender, EventArgs e)
        {
            if (this.SetColorLableColorFromDialog((Label)sender))
            {
                this.ApplySettings(true);
            }
        }
        /// <summary>
        /// Resets the three grid and three floor color labels from stored ARGB integers, then
        /// applies with a scene update.
        /// </summary>
        private void btnRestGridColor_Click(object sender, EventArgs e)
        {
            this.lblGridColor1.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.GridColor1Original);
            this.lblGridColor2.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.GridColor2Original);
            this.lblGridColor3.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.GridColor3Original);
            this.lblFloorColor1.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.FloorColor1Original);
            this.lblFloorColor2.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.FloorColor2Original);
            this.lblFloorColor3.BackColor = System.Drawing.Color.FromArgb(LanlaNor.AbstractGraphicWindow.FloorColor3Original);
            this.ApplySettings(true);
        }
        private void lblRadialMenuForeColor2_Click(object sender, EventArgs e)
        {
            if (this.SetColorLableColorFromDialog((Label)sender))
            {
                this.ApplySettings(true);
            }
        }
        /// <summary>
        /// Despite its name, this handler picks the radial-menu font. The dialog starts from the
        /// current family, size and style when a family name is set.
        /// </summary>
        private void btnResetRadialMenuColor_Click(object sender, EventArgs e)
        {            

            FontDialog myFontDialog = new FontDialog(); 
            if (RadialMenuFontFamilyNameInCtrl != null)
            {
                myFontDialog.Font = new System.Drawing.Font(RadialMenuFontFamilyNameInCtrl, RadialMenuFontSizeInCtrl, RadialMenuFontStyleInCtrl, System.Drawing.GraphicsUnit.Point, (byte)(0));
            }
            this.graphicWindow.HideOuterKeyStroke();
            if (myFontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RadialMenuFontFamilyNameInCtrl = myFontDialog.Font.Name;
                // A blank or whitespace-only family name falls back to
                // My3DUtil.defaultFontFamilyName, so a usable family name is always stored.
                if(string.IsNullOrWhiteSpace(RadialMenuFontFamilyNameInCtrl))
                {
                    RadialMenuFontFamilyNameInCtrl=My3DUtil.defaultFontFamilyName ;
                }
                RadialMenuFontStyleInCtrl = myFontDialog.Font.Style;
                RadialMenuFontSizeInCtrl = myFontDialog.Font.Size;
                ApplySettings(false);
            }
            // Runs even when the dialog is cancelled, so a scene update happens either way.
            ApplySettings(true);
        }
        #endregion tabpages events
        #region tab model
        /// <summary>
        /// Resets the model color labels to their stored defaults. The hierarchy line color is kept
        /// as an ARGB integer and converted here; the others are already colors.
        /// </summary>
        private void btnResetModelColor_Click(object sender, EventArgs e)
        {
            this.lblModelVertexColor.BackColor = AnimationDesignGraphicWindow.modelVertexColorOriginal;
            this.lblModelingSelectionColor.BackColor = AnimationDesignGraphicWindow.modelSelectionColorOriginal;
            this.lblModelingSoftColor.BackColor = AnimationDesignGraphicWindow.modelSoftColorOriginal;
            this.lblModelingSoftColor2.BackColor = AnimationDesignGraphicWindow.modelSoftColor2Original;
            this.lblModelHighlightColor.BackColor = AnimationDesignGraphicWindow.modelHighlightColorOriginal;
            this.lblModelHighlightColor2.BackColor = AnimationDesignGraphicWindow.modelHighlightColorOriginal2;
            this.lblModelBackFaceColor.BackColor = AnimationDesignGraphicWindow.modelBackFaceColorOriginal;
            this.lblModelSilhouetteColor.BackColor = AnimationDesignGraphicWindow.modelSilhouetteColorOriginal;
            this.lblClrHierarchyLineColor.BackColor = System.Drawing.Color.FromArgb(ModelDesigner.HierarchyLineColorOriginal);

            this.ApplySettings(true);
        }
        /// <summary>
        /// Applies settings without a scene update.
        /// </summary>
        private void OnHardEdgeThresholdValueChanged()
        {
            ApplySettings(false);
        }
        /// <summary>
        /// Stores only the crease weight and triggers no apply or redraw.
        /// </summary>
        private void OnAutoSubdCreaseWeightChanged()
        {
            BaseCharacterHolder.AutoSubDCreaseWeight = (float)nudAutoSubdCreaseWeight.Value;
        }
        #endregion tab model


    }
}
