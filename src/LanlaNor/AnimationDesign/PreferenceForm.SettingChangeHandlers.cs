/*
 * Holds the preference form's change handlers, which copy control values into static settings on
 * the graphic window, floor, gizmo and presentation-target classes and then redraw through
 * UpdateAllViews or ApplySettings. Many handlers act only when the sending control has focus, so
 * values set from code while focus is elsewhere do not apply settings by themselves; callers that
 * set controls from code call ApplySettings themselves. Grid handlers share three interval-changed
 * flags that choose between typed and stored intervals. Activation events and a timer share
 * focus-loss flags to decide when this form stays topmost over the main form. Menu handlers toggle
 * two user-settings folder options and back up existing settings files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : FrontOperationForm
    {
        //Events;
        private void OnSettingValuesChanged()
        {
            // The flag passed to ApplySettings differs between handlers: true here and for spline
            // vertex size, false for the select-similar threshold.
            ApplySettings(true);
        }
        private void OnSplineVertexSizeChanged()
        {
            ApplySettings(true);
        }
        private void OnSelectSimilarThresholdValueChanged()
        {
            ApplySettings(false);
        }
        private void OnFineSpeedValueChanged()
        {
            // Spinner decimals become floats. The tweak speed presentation is refreshed through
            // the shared MiscModControl instance so the shown value follows the new static.
            AbstractGraphicWindow.fineTransformNavigateSpeed = (float)this.nudFineSpeed.Value; ;
            AbstractGraphicWindow.fineNavigateSpeed = (float)nudFineNavigationSpeed.Value;
			AbstractGraphicWindow.tweakSpeed = (float)nudTweakSpeed.Value;
			MiscModControl.miscModControl.UpdateTweakSpeedPresentation();
			return ;
        }
        /// <summary>
        /// Pushes all three grid families, orthographic, floor and workplane, into their statics
        /// and then redraws once. For each family an interval-changed flag picks the typed value
        /// over the stored field; nothing in this file clears those flags, so once set, every later
        /// call uses the text box.
        /// </summary>
        protected void OnGridSettingValuesChanged()
        {
            //Orthgraphic grids
            if (OrthgraphicGridIntervalChanged)
            {
                // The orthographic interval is copied as typed, with no VolumeScale division,
                // unlike the floor and workplane intervals.
                AnimationDesignGraphicWindow.orthgraphicGridInterval = this.ntxtIntervalViewGrid.Value;

            }
            else
            {
                // Until the user edits the view grid interval, the value held on this form is
                // reapplied unchanged.
                AnimationDesignGraphicWindow.orthgraphicGridInterval = this.orthgraphicGridInterval;
            }
            AnimationDesignGraphicWindow.orthgraphicGridNumIntervals = (int)nudViewGridSegs.Value;
            AnimationDesignGraphicWindow.OrthgraphicGridIntervalAutoShrinkDisabled = cbxOrthgraphicGridIntervalAutoShrinkDisabled.Checked;
            AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval = (int)nudOrthgraphicGridMinScrnInterval.Value;

            //Floor grids
            if (FloorGridIntervalChanged)
            {
                // The typed interval is divided by VolumeScale before storing; for example 10
                // typed with a VolumeScale of 2 stores 5. The stored fallback below is assigned
                // without that division.
                Floor.FloorGridInterval = ntxtIntervalFloorGrid.Value / graphicWindow.VolumeScale;
            }
            else
            {
                Floor.FloorGridInterval = this.FloorGridInterval;
            }
            // Decimal-to-int casts truncate, so a spinner value of 4.9 would store 4.
            Floor.NumMajorStride = (int)nudFloorGridMajorSegs.Value;
            Floor.NumIntervalsPerMajorStride = (int)nudFloorGridMinorSegs.Value;

            //Workplane grids
            if (WorkplaneGridIntervalChanged)
            {
                // Same conversion as the floor grid: the typed value divided by VolumeScale.
                Floor.GridIntervalWorkplane = ntxtIntervalWorkplaneGrid.Value / graphicWindow.VolumeScale;
            }
            else
            {
                Floor.GridIntervalWorkplane = WorkplaneGridInterval;
            }
            Floor.NumMajorStrideWorkplane = (int)nudWorkplaneGridMajorSegs.Value;
            Floor.NumIntervalsPerMajorStrideWorkplane = (int)nudWorkplaneGridMinorSegs.Value;

            // Redrawing after every grid static is set means views never draw a mix of old and new
            // grid values.
            graphicWindow.UpdateAllViews();
        }
        /// <summary>
        /// Serves all three interval text boxes. The sender is compared by reference to pick which
        /// flag to set; an unmatched sender sets no flag but still reapplies every grid.
        /// </summary>
        private void OnOrthGridIntervalChanged(object sender)
        {
            if (sender == ntxtIntervalViewGrid)
            {
                OrthgraphicGridIntervalChanged = true;
            }
            if (sender == ntxtIntervalFloorGrid)
            {
                FloorGridIntervalChanged = true;
            }
            if (sender == ntxtIntervalWorkplaneGrid)
            {
                WorkplaneGridIntervalChanged = true;
            }
            OnGridSettingValuesChanged();
        }
        private void OnManipulatorSizeChanged(object sender)
        {
            // The rotation gizmo scale keeps its fraction as a float, while the three sizes below
            // are truncated to int.
            BaseGismo.RotationGizmoScale = (float)nudRotationGizmoScale.Value;

            BaseGismo.ManipulatorSizeSet = (int)nudManipulatorSize.Value;
            BaseGismo.ManipulatorSizeDefaultSet = (int)nudManipulatorSizeDefault.Value;
            BaseGismo.PivotManipulatorSize = (int)nudPivotManipulatorSize.Value;

            // A single redraw after all four gizmo statics are written.
            graphicWindow.UpdateAllViews();
        }
        private void OnDefaultPresentDecimalPlacesChanged(object sender)
        {
            // Decimal-place changes reuse the unit handler, so unit-dependent displays refresh
            // along the same path.
            OnUnitValueChanged();
        }
        private void cmbxDxpScheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focus check keeps programmatic changes from applying; for example
            // btnResetScheme_Click sets SelectedIndex while the button has focus, so it calls
            // ApplySettings itself.
            if (cmbxDxpScheme.ContainsFocus)
            {
                ApplySettings(false);
            }            
        }
        private void cbxEnableVisualStyle_CheckedChanged(object sender, EventArgs e)
        {
            // The dependent checkbox is enabled only while visual styles are on; the shared
            // handler then runs the usual apply and refresh steps.
            cbxUseVisualStyleBackColor.Enabled = cbxEnableVisualStyle.Checked;
            checkControl_CheckedChanged(sender, e);
        }
       
        private void lblTransformationValueDisplayColor_Click(object sender, EventArgs e)
        {

        }

        private void txtUnitInch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keystroke filtering is left to the shared helper; the sender must be a TextBox or
            // the cast throws.
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 10, 10, false);
        }

        private void lblClrCreaseEdgeThickColor_Click(object sender, EventArgs e)
        {
            // Settings apply only when the dialog helper returns true.
            if (SetColorLableColorFromDialog((Label)sender))
            {
                ApplySettings(true);
            }
        }

        private void PreferenceForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter triggers Apply unless one of the listed grid tab cyclers or opacity spinners
            // has focus. Apply and Cancel are called with null sender and args, so those handlers
            // must not use them.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (!tabControlCyclerFloorGrid.ControlFocused && !tabControlCyclerWorkplaneGrid.ControlFocused 
                    && !tabControlCyclerViewGrid.ControlFocused 
                    //Opacity
                    && !nudOpacityFloorGrid.ContainsFocus && !nudOpacityWorkplaneGrid.ContainsFocus 
                    && !nudOpacityViewGrid.ContainsFocus)
                {
                    btnApply_Click(null, null);
                }
            }
            else if (e.KeyCode == Keys.Cancel || e.KeyCode == Keys.Escape)
            {
                // Cancel or Escape routes to the same handler as the Cancel button.
                btnCancel_Click(null, null);
            }
        }

        private void cbxComputeAutoFarClipPlaneBaseOnSceneObjects1_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling this one checkbox rebuilds clip settings for all four targets, not just
            // target 1.
            OnClipPlaneParamValueChanged();
        }
        /// <summary>
        /// Rewrites every clip parameter of the four presentation targets at indices 0 to 3, so
        /// presentTargets must hold at least four PresentTarget entries or the indexing or casts
        /// throw. Eye angles are converted from degrees, for example 45 becomes about 0.785
        /// radians. The auto checkboxes are inverted into usingUserClippingPlanes, so a checked
        /// auto box means the user near/far positions are ignored.
        /// </summary>
        protected void OnClipPlaneParamValueChanged()
        {
            //eye angles
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).eyeViewAngleInternal = Geometry.DegreeToRadian(nudValueChangeEventorEyeViewAngle0.Value);
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).eyeViewAngleInternal = Geometry.DegreeToRadian(nudValueChangeEventorEyeViewAngle1.Value);
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).eyeViewAngleInternal = Geometry.DegreeToRadian(nudValueChangeEventorEyeViewAngle2.Value);
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).eyeViewAngleInternal = Geometry.DegreeToRadian(nudValueChangeEventorEyeViewAngle3.Value);

            //main axis camera clip plane scale
            AbstractGraphicWindow.PresentTarget.NearPlaneScale = nudValueChangeEventorNearPlaneScale.Value;
            // Near and far plane scales are statics shared by all targets; they are set before the
            // per-target refresh so each projection matrix picks them up.
            AbstractGraphicWindow.PresentTarget.FarPlaneScale = nudValueChangeEventorFarPlaneScale.Value;

            //near/far plane automatically determined.
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).usingUserClippingPlanes = !cbxClipPlaneAuto0.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).usingUserClippingPlanes = !cbxClipPlaneAuto1.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).usingUserClippingPlanes = !cbxClipPlaneAuto2.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).usingUserClippingPlanes = !cbxClipPlaneAuto3.Checked;

            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).computeAutoFarClipPlaneBaseOnSceneObjects = cbxComputeAutoFarClipPlaneBaseOnSceneObjects0.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).computeAutoFarClipPlaneBaseOnSceneObjects = cbxComputeAutoFarClipPlaneBaseOnSceneObjects1.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).computeAutoFarClipPlaneBaseOnSceneObjects = cbxComputeAutoFarClipPlaneBaseOnSceneObjects2.Checked;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).computeAutoFarClipPlaneBaseOnSceneObjects = cbxComputeAutoFarClipPlaneBaseOnSceneObjects3.Checked;

            //user-specified clip planes
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).userNearViewPlanePos = nTxtPairViewportNearPlane0.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).userNearViewPlanePos = nTxtPairViewportNearPlane1.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).userNearViewPlanePos = nTxtPairViewportNearPlane2.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).userNearViewPlanePos = nTxtPairViewportNearPlane3.Value;

            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).userFarViewPlanePos = nTxtPairViewportFarPlane0.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).userFarViewPlanePos = nTxtPairViewportFarPlane1.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).userFarViewPlanePos = nTxtPairViewportFarPlane2.Value;
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).userFarViewPlanePos = nTxtPairViewportFarPlane3.Value;

            //apply new settings
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[0]).RefreshProjectionMatrix();
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[1]).RefreshProjectionMatrix();
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[2]).RefreshProjectionMatrix();
            ((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[3]).RefreshProjectionMatrix();

            // Projection matrices are refreshed only after all fields are written, then the views
            // are redrawn once.
            graphicWindow.UpdateAllViews();
        }

        private void OnManipulatorColorChanged()
        {
            ApplySettings(true);
        }
        protected virtual void OnRadialMenuFontScaleValueChanged()
        {

        }
        protected virtual void OnSmartTipsFontScaleValueChanged()
        {

        }
        protected virtual void OnTreeViewScaleValueChanged()
        {
            // Forwards with setChangeFlag true, so a subclass overriding the bool overload covers
            // both call forms.
            OnTreeViewScaleValueChanged(true);
        }
        protected virtual void OnTreeViewScaleValueChanged(bool setChangeFlag)
        {

        }
        protected virtual void OnFontScaleValueChanged()
        {

        }
        protected virtual void OnViewPortFontScaleValueChanged()
        {

        }
        protected virtual void OnHiddenDockPanelTitleScaleValueChanged()
        {

        }
        protected virtual void OnToolTipsScaleValueChanged()
        {
        }
        protected virtual void OnViewportBtnScaleValueChanged()
        {
        }
        protected virtual void OnToolBarScaleValueChanged()
        {
            // Forwards with setChangeFlag true, matching the tree view and menu scale pattern.
            OnToolBarScaleValueChanged(true);
        }
        protected virtual void OnToolBarScaleValueChanged(bool setChangeFlag)
        {

        }
        protected virtual void OnGeneralScaleValueChanged()
        {
        }
        protected virtual void OnMenuScaleValueChanged()
        {
            // Forwards with setChangeFlag true to the overridable overload.
            OnMenuScaleValueChanged(true);
        }
        protected virtual void OnMenuScaleValueChanged(bool setChangeFlag)
        {

        }
        protected virtual void OnRadialMenuScaleValueChanged()
        {

        }
        protected virtual void OnSmartTipsScaleValueChanged()
        {

        }
        protected virtual void OnTooltipElapseTimeValueChanged()
        {
            // Seconds become milliseconds; the added 0.1 keeps a float product just under a whole
            // number from truncating one short, for example 2999.9998 becomes 3000.0998 and casts
            // to 3000.
            AnimationDesignForm.toolTipController.AutoPopDelay = (int)(1000 * (float)nudValueChangeEventorTooltipElapseTime.Value + 0.1f);
        }

        /// <summary>
        /// With focus control enabled, records that the main form lost focus; the timer combines
        /// this with focusLost to decide when to drop TopMost.
        /// </summary>
        private void mainForm_Deactivate(object sender, EventArgs e)
        {
            if (!focusingControlEnabled)
            {
                return;
            }

            //Focus has lost. Please get focus again.
            mainFormFocusLost = true;
        }

        /// <summary>
        /// Reactivating the main form clears its lost flag and raises this form above it again.
        /// </summary>
        private void mainForm_Activated(object sender, EventArgs e)
        {
            if (!focusingControlEnabled)
            {
                return;
            }

            //main form activated;
            //set PreferenceForm to topmost
            mainFormFocusLost = false;
            // Checking first avoids reassigning TopMost when it is already set.
            if (!TopMost)
            {
                TopMost = true;
            }
        }
        /// <summary>
        /// On reactivation, restores the window state recorded at deactivation unless that state
        /// was Minimized; for example a form deactivated while Maximized and now Normal is set back
        /// to Maximized.
        /// </summary>
        private void Form_Activated(object sender, EventArgs e)
        {
            if (!focusingControlEnabled)
            {
                return;
            }

            //Setting form actived;
            if (focusLost)
            {
                focusLost = false;

                //Tidy Settings Form;
                if (this.WindowState != windowStateOnFocusLost  && windowStateOnFocusLost != FormWindowState.Minimized)
				{
					// Assigning the recorded state undoes a state change made while this form was
					// inactive.
					this.WindowState = windowStateOnFocusLost;
				}
            }
        }

        /// <summary>
        /// Records loss of focus and the window state at that moment for Form_Activated to restore.
        /// </summary>
        private void Form_Deactivate(object sender, EventArgs e)
        {
            if (!focusingControlEnabled)
            {
                return;
            }

            focusLost = true;
          windowStateOnFocusLost = this.WindowState;
        }

        /// <summary>
        /// Polls focus: TopMost is dropped only when both forms have lost focus, and raised again
        /// whenever the main form has or contains focus. Because the drop check runs first, a stale
        /// main-form flag while the main form is actually focused drops and restores TopMost within
        /// the same tick.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!focusingControlEnabled)
            {
                return;
            }

            if (mainFormFocusLost && focusLost && TopMost)
            {
                TopMost = false;
            }
            if (graphicWindow.mainForm.Focused || graphicWindow.mainForm.ContainsFocus)
            {
                if (!this.TopMost)
                {
                    //Set Preference form to top mosts;
                    TopMost = true;
                }
            }
        }
        private void PreferenceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A fresh record replaces any earlier one, capturing tab index, location, size and
            // window state at closing.
            formRecord = new FormRecord();
            formRecord.tpIndexPrev = this.tabControl1.SelectedIndex;
            formRecord.location = this.Location;
            formRecord.size = this.Size;
            formRecord.windowState = this.WindowState;
        }

        /// <summary>
        /// Shared checkbox handler: settings apply only when the sender has focus, but the refresh
        /// steps below always run so unit-dependent displays follow even programmatic changes. The
        /// sender must be a Control or the cast throws.
        /// </summary>
        private void checkControl_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                ApplySettings(false);
            }

            // The three grid interval boxes redraw their text under the current unit settings.
            ntxtIntervalViewGrid.RefreshDisplay();
            ntxtIntervalFloorGrid.RefreshDisplay();
            ntxtIntervalWorkplaneGrid.RefreshDisplay();

            // Each of the eight near and far clip boxes, for targets 0 to 3, reformats for the
            // current unit setting.
            nTxtPairViewportNearPlane0.ntxt.OnUnitSettingChanged();
            nTxtPairViewportFarPlane0.ntxt.OnUnitSettingChanged();
            nTxtPairViewportNearPlane1.ntxt.OnUnitSettingChanged();
            nTxtPairViewportFarPlane1.ntxt.OnUnitSettingChanged();
            nTxtPairViewportNearPlane2.ntxt.OnUnitSettingChanged();
            nTxtPairViewportFarPlane2.ntxt.OnUnitSettingChanged();
            nTxtPairViewportNearPlane3.ntxt.OnUnitSettingChanged();
            nTxtPairViewportFarPlane3.ntxt.OnUnitSettingChanged();

            // The weld threshold box shows a unit-dependent value too, so it is reformatted along
            // with the clip boxes.
            ntxtDrawMeshAutoWeldThreshold.OnUnitSettingChanged();

            // Only the back-color checkbox restyles this form's buttons.
            if (sender == cbxUseVisualStyleBackColor)
            {
                GraphicForm.SetButtonToUseVisualStyleBackColor(this);
            }
        }
        /// <summary>
        /// Same focus gate as checkControl_CheckedChanged but passes true and skips the refresh
        /// steps.
        /// </summary>
        private void checkControl2_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                ApplySettings(true);
            }
        }

        /// <summary>
        /// Applies only on user-driven changes, passing false.
        /// </summary>
        private void nudSubdIncCapLevel_ValueChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                ApplySettings(false);
            }
        }

        /// <summary>
        /// Only a focused toggle updates control states and clip settings, so setting the checkbox
        /// from code leaves the near/far controls' Enabled state as it was. Unchecking auto enables
        /// the six near/far controls for target 0.
        /// </summary>
        private void cbxClipPlaneAuto0_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                nearPlaneLbl0.Enabled = !cbxClipPlaneAuto0.Checked;
                nearPlaneTxt0.Enabled = !cbxClipPlaneAuto0.Checked;
                nearPlaneCtrl0.Enabled = !cbxClipPlaneAuto0.Checked;

                farPlaneLbl0.Enabled = !cbxClipPlaneAuto0.Checked;
                farPlaneTxt0.Enabled = !cbxClipPlaneAuto0.Checked;
                farPlaneCtrl0.Enabled = !cbxClipPlaneAuto0.Checked;

                OnClipPlaneParamValueChanged();
            }
        }

        /// <summary>
        /// Same pattern as target 0, for target 1's controls.
        /// </summary>
        private void cbxClipPlaneAuto1_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                nearPlaneLbl1.Enabled = !cbxClipPlaneAuto1.Checked;
                nearPlaneTxt1.Enabled = !cbxClipPlaneAuto1.Checked;
                nearPlaneCtrl1.Enabled = !cbxClipPlaneAuto1.Checked;

                farPlaneLbl1.Enabled = !cbxClipPlaneAuto1.Checked;
                farPlaneTxt1.Enabled = !cbxClipPlaneAuto1.Checked;
                farPlaneCtrl1.Enabled = !cbxClipPlaneAuto1.Checked;

                OnClipPlaneParamValueChanged();
            }
        }

        /// <summary>
        /// Same pattern as target 0, for target 2's controls.
        /// </summary>
        private void cbxClipPlaneAuto2_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                nearPlaneLbl2.Enabled = !cbxClipPlaneAuto2.Checked;
                nearPlaneTxt2.Enabled = !cbxClipPlaneAuto2.Checked;
                nearPlaneCtrl2.Enabled = !cbxClipPlaneAuto2.Checked;

                farPlaneLbl2.Enabled = !cbxClipPlaneAuto2.Checked;
                farPlaneTxt2.Enabled = !cbxClipPlaneAuto2.Checked;
                farPlaneCtrl2.Enabled = !cbxClipPlaneAuto2.Checked;

                OnClipPlaneParamValueChanged();
            }
        }

        /// <summary>
        /// Same pattern as target 0, for target 3's controls.
        /// </summary>
        private void cbxClipPlaneAuto3_CheckedChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus)
            {
                nearPlaneLbl3.Enabled = !cbxClipPlaneAuto3.Checked;
                nearPlaneTxt3.Enabled = !cbxClipPlaneAuto3.Checked;
                nearPlaneCtrl3.Enabled = !cbxClipPlaneAuto3.Checked;

                farPlaneLbl3.Enabled = !cbxClipPlaneAuto3.Checked;
                farPlaneTxt3.Enabled = !cbxClipPlaneAuto3.Checked;
                farPlaneCtrl3.Enabled = !cbxClipPlaneAuto3.Checked;

                OnClipPlaneParamValueChanged();
            }
        }

        private void cmbxViewCornerGadget1Position_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies with true only on user-driven selection.
            if (((Control)sender).ContainsFocus)
            {
                ApplySettings(true);
            }
        }

        private void mnuPortableUserSettingFolderEnabled_Click(object sender, EventArgs e)
        {
            // Toggles the portable option and always clears the in-app-folder option, so both can
            // end up unchecked but never both checked through this handler.
            mnuPortableUserSettingFolderEnabled.Checked = !mnuPortableUserSettingFolderEnabled.Checked;
            mnuIsUserSettingFolderInAppStartupFolder.Checked = false;
        }

        private void mnuIsUserSettingFolderInAppStartupFolder_Click(object sender, EventArgs e)
        {
            // Turning the option off needs no prompt; turning it on asks first, and answering No
            // leaves both menu items unchanged.
            if (mnuIsUserSettingFolderInAppStartupFolder.Checked 
                || System.Windows.Forms.DialogResult.Yes == MessageBox.Show("Are you sure you want to " 
                + "change the 'User settings' folder location to be inside application folder?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // A backup is made only when switching on and a "User Settings" folder already
                // exists under the startup path.
                if (!mnuIsUserSettingFolderInAppStartupFolder.Checked)
                {
                    //Backup existed files in User Settings folder;
                    string existingUserSettingsFolderName = "User Settings";
                    // The path is built by plain concatenation with a backslash separator.
                    DirectoryInfo existingUserSettingFolder = new DirectoryInfo(Application.StartupPath + "\\" + existingUserSettingsFolderName);
                    if (existingUserSettingFolder.Exists)
                    {
                        //Find a folder name that is not used in application's startup folder;
                        ArrayList siblings = new ArrayList();
                        // Parent is the startup folder, so siblings holds every folder name there
                        // and the backup name cannot collide with one.
                        foreach (DirectoryInfo directoryInfo in existingUserSettingFolder.Parent.GetDirectories())
                        {
                            siblings.Add(directoryInfo.Name);
                        }
                        // GetUniqueName returns a name absent from siblings; the backup folder is
                        // created beside the existing one.
                        DirectoryInfo backupFolder = new DirectoryInfo(Application.StartupPath + "\\" + My3DUtil.GetUniqueName(siblings, existingUserSettingsFolderName));
                        backupFolder.Create();

                        //Copy existing field to backup;
                        foreach (FileInfo updatedSettingFile in existingUserSettingFolder.GetFiles())
                        {
                            string fullName = updatedSettingFile.FullName;
                            // Only top-level files are copied, since GetFiles does not descend
                            // into subfolders; each keeps its file name inside the backup folder.
                            string backupfullName = backupFolder.FullName + "\\" + AnimationStorer.GetFileNameFromFullName(fullName);
                            FileInfo backupFile = new FileInfo(backupfullName);
                            try
                            {
                                if (File.Exists(backupfullName))
                                {
                                    backupFile.Delete();
                                }
                                updatedSettingFile.CopyTo(backupfullName, true);

                            }
                            catch (Exception ex)
                            {
                                // If any copy fails, the whole partial backup is removed, the user
                                // is told, and the folder location stays as it was.
                                backupFolder.Delete(true);
                                MessageBox.Show("The existing setting files could not be backed up: " + ex.Message);
                                // The return skips the toggle below, so a failed backup never
                                // changes the menu state.
                                return;
                            }
                        }

                        //Show a message box to notify where existed settings are backed up to;
                        MessageBox.Show("The existing setting files have been backed up to: " + backupFolder.FullName);
                    }
                }
                
                // Flips the in-app option and clears the portable one, keeping the two options
                // exclusive.
                mnuIsUserSettingFolderInAppStartupFolder.Checked = !mnuIsUserSettingFolderInAppStartupFolder.Checked;
                mnuPortableUserSettingFolderEnabled.Checked = false;
            }
        }

        private void cbxIndividualViewTypeViewSettingsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the checkbox straight into the shared static with no apply or redraw step.
            AbstractGraphicWindow.PresentTarget.IndividualViewTypeViewSettingsEnabled = cbxIndividualViewTypeViewSettingsEnabled.Checked;
        }
        protected virtual void cbxCameraRenderingEnabled_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbxIsTrackBallStyleRotation_CheckedChanged(object sender, EventArgs e)
        {
            // Rotation style takes effect through the static flag, with no redraw call here.
            AbstractGraphicWindow.CursorClerk.IsTrackBallStyleRotation = cbxIsTrackBallStyleRotation.Checked;
        }

        private void lblSmartTipsBackColor1_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                // Settings apply only when the color dialog helper returns true.
                ApplySettings(true);
            }
        }

        private void btnResetSmartTipsColors_Click(object sender, EventArgs e)
        {
            //Back color;
            lblSmartTipsBackColor1.BackColor = SmartTipsSystem.SmartTipsBackColor1Original;
            // All five smart tips swatches are reset to their original colors before a single
            // ApplySettings call.
            lblSmartTipsBackColor2.BackColor = SmartTipsSystem.SmartTipsBackColor2Original;
            //Text color;
            lblSmartTipsTextColor.BackColor = SmartTipsSystem.SmartTipsTextColorOriginal;
            //Highlighted;
            lblSmartTipsBackColorHighlight.BackColor = SmartTipsSystem.SmartTipsBackColorHighlightOriginal;
            lblSmartTipsTextColorHighlight.BackColor = SmartTipsSystem.SmartTipsTextColorHighlightOriginal;

            ApplySettings(true);
        }

        private void cbxZoomAtCursor_CheckedChanged(object sender, EventArgs e)
        {
            // The zoom mode is read from this static, with no redraw needed here.
            AbstractGraphicWindow.zoomAtCursor = cbxZoomAtCursor.Checked;
        }

        private void lblTreeNodeCheckColor_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                // This color change applies with false, unlike the other color labels here.
                ApplySettings(false);
            }
        }

        private void mnuRestorePreviousSettings_Click(object sender, EventArgs e)
        {
            // graphicWindow must be an AnimationDesignGraphicWindow or the cast throws.
            AnimationDesignGraphicWindow.RestorePreviousSettings((AnimationDesignGraphicWindow)graphicWindow);
        }

        private void cmbxMultisampleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the combo's index rather than the item; a ComboBox reports -1 when nothing is
            // selected.
            AbstractGraphicWindow.MultisampleType = cmbxMultisampleType.SelectedIndex;
        }

        private void nudMultisampleQuality_ValueChanged(object sender, EventArgs e)
        {
            // The quality spinner value is truncated to int.
            AbstractGraphicWindow.MultisampleQuality = (int)nudMultisampleQuality.Value;
        }

        //KeyStroke;
        protected void UpdateKeyStrokeSettingsFromControlValues()
        {
            ((AnimationDesignGraphicWindow)graphicWindow).UIKeyStrokeSettingsChanged = true;

            // The changed flag is raised on the window before the statics are written. Label back
            // colors act as the color swatches, and the scale and opacity decimals become floats.
            ModelDesigner.KeyStrokeColorCircle_UI = lblClrKeyStrokeCircle_UI.BackColor;
            ModelDesigner.KeyStrokeColorBtns1_UI = lblClrKeyStrokeBtns1_UI.BackColor;
            ModelDesigner.KeyStrokeColorBtns2_UI = lblClrKeyStrokeBtns2_UI.BackColor;
            ModelDesigner.KeyStrokeColorKeys1_UI = lblClrKeyStrokeKeys1_UI.BackColor;
            ModelDesigner.KeyStrokeColorKeys2_UI = lblClrKeyStrokeKeys2_UI.BackColor;
            ModelDesigner.KeyStrokeIconScale_UI = (float)nudKeyStrokeScale_UI.Value;
            ModelDesigner.KeyStrokeColorAlpha_UI = (float)nudKeyStrokeOpacity_UI.Value;
        }
        private void OnKeyStrokeSettingsChanged()
        {
            // Statics are updated before the redraw so the views draw the new keystroke colors.
            UpdateKeyStrokeSettingsFromControlValues();
            graphicWindow.UpdateAllViews();
        }

        private void lblClrKeyStrokeCircle_Click(object sender, EventArgs e)
        {
            if (SetColorLableColorFromDialog((Label)sender))
            {
                // Keystroke settings update only when the dialog helper returns true.
                OnKeyStrokeSettingsChanged();
            }
        }

        private void nudOverallScale_ValueChanged(object sender, EventArgs e)
        {
        }

        private void nVilPortableUserSettingsFolderSearchEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same toggle as mnuPortableUserSettingFolderEnabled_Click, keeping the two folder
            // options exclusive.
            mnuPortableUserSettingFolderEnabled.Checked = !mnuPortableUserSettingFolderEnabled.Checked;
            mnuIsUserSettingFolderInAppStartupFolder.Checked = false;
        }

        private void userSettingsFolderInApplicationFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Null arguments are fine because the target handler ignores sender and args.
            mnuIsUserSettingFolderInAppStartupFolder_Click(null, null);
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forwards to the export handler with null arguments.
            mnuExport_Click(null, null);
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forwards to the import handler with null arguments.
            mnuImport_Click(null, null);
        }

        private void btnResetScheme_Click(object sender, EventArgs e)
        {
        	//No dark scheme;
        	cbxIsDarkScheme.Checked = false;
			
			//Form Color Scheme;
			lblFormBackColor.BackColor = Color.FromArgb(159, 164, 170);
			// Fixed RGB values give the light scheme's form colors.
			lblFormForeColor.BackColor = Color.FromArgb(27, 27, 27);
			
			//TreeView;
			lblTreeNodeCheckColor.BackColor = Color.FromArgb(0, 100, 0);
			
			//DevExpress colors;
			nudDockHideSpeed.Value = 10;
			// This assignment does not apply settings through the combo handler, since the combo
			// lacks focus; the explicit ApplySettings call below covers it.
			cmbxDxpScheme.SelectedIndex = 7;
			
			//Buttons;
			lblBtnColor_Fore.BackColor = Color.FromArgb(27, 27, 27);
			lblBtnColor_Normal.BackColor = Color.FromArgb(245, 245, 245);
			lblBtnColor_Hover.BackColor = Color.FromArgb(176, 224, 230);
			lblBtnColor_Pressed.BackColor = Color.FromArgb(0, 191, 255);
			lblBtnColor_Checked.BackColor = Color.FromArgb(250, 207, 143);
			
			// Applying after every swatch is set keeps the light scheme from being applied
			// half-updated.
			ApplySettings(false);
			
			// Previews the chosen form colors on this form right away, and each tab page then gets
			// its offset color.
			GraphicForm.formColorScheme.TrialApply(this, 
                                                   lblFormBackColor.BackColor, 
                                                   lblFormForeColor.BackColor);
			
			//Settings tab tool strip;
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				GraphicForm.SetOffsetColor(tabPage);
			}
        }

        private void btnDarkScheme_Click(object sender, EventArgs e)
        {
        	cbxIsDarkScheme.Checked = true;
        	
        	//Form Color Scheme;
			lblFormBackColor.BackColor = GraphicForm.FormColorScheme.controlBackColor_Dark;
			// Dark values come from the shared scheme constants instead of fixed RGB values.
			lblFormForeColor.BackColor = GraphicForm.FormColorScheme.controlForeColor_Dark;
			
			//TreeView;
			lblTreeNodeCheckColor.BackColor = GraphicForm.FormColorScheme.TreeNodeCheckColor_Dark;
			
			//DevExpress colors;
			nudDockHideSpeed.Value = 10;
			// As in the reset handler, this does not apply by itself; ApplySettings below covers
			// it.
			cmbxDxpScheme.SelectedIndex = 7;
			
			//Buttons;
			lblBtnColor_Fore.BackColor = MyCheckButton.MyCbx_Clr_Fore_Dark;
			lblBtnColor_Normal.BackColor = MyCheckButton.MyCbx_Clr_Normal_Dark;
			lblBtnColor_Hover.BackColor = MyCheckButton.MyCbx_Clr_Hover_Dark;
			lblBtnColor_Pressed.BackColor = MyCheckButton.MyCbx_Clr_LmbDown_Dark;
			lblBtnColor_Checked.BackColor = MyCheckButton.MyCbx_Clr_Checked_Dark;
			// Applied once, after all dark swatches are set, before previewing on this form.
			ApplySettings(false);
			
			GraphicForm.formColorScheme.TrialApply(this, 
                                                   lblFormBackColor.BackColor, 
                                                   lblFormForeColor.BackColor);
			
			//Settings tab tool strip;
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				GraphicForm.SetOffsetColor(tabPage);
			}
        }
        /// <summary>
        /// In the dark scheme only, WM_SETREDRAW false suspends painting of this window until
        /// InvalidateControl resumes it.
        /// </summary>
        private void BlockRedraw()
        {
            if (GraphicForm.IsDarkScheme)
            {
                SendMessage(Handle, WM_SETREDRAW, false, 0);
            }
        }

        /// <summary>
        /// Resumes painting and repaints at once. Both methods test the same flag, so a block and
        /// its matching resume must run while the scheme stays unchanged.
        /// </summary>
        private void InvalidateControl()
        {
            if (GraphicForm.IsDarkScheme)
            {
                SendMessage(Handle, WM_SETREDRAW, true, 0);
                Refresh();
            }
        }
        private void TidyUpSapcing()
        {
            // Runs the five per-area spacing passes in a fixed order.
            TidyUpSapcing_General();
            TidyUpSapcing_GUIScale();
            TidyUpSapcing_Colors();
            TidyUpSapcing_KeyStroke();
            TidyUpSapcing_Grid();
        }
    }
}
