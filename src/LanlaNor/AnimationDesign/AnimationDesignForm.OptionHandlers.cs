/*
 * Event handlers and accessors that keep the designer's menu items, bar items and embedded control
 * panels in step with one another and with the graphic window. Paired options are mirrored by
 * copying a checkbox or radio state from one control to its twin, and several handlers then ask
 * the graphic window to redraw all views. ShiftFocus is the common exit for many handlers: it
 * sends keyboard focus back to the selected render target or to panel1, and SetShiftFocusControl
 * wires it to mouse-down on passive controls across a control tree. Option groups such as
 * smart-tip timing, symmetry axis and streamline mode are also exposed as integer indices through
 * Get/Set pairs. Several handlers use graphicWindow without a null check, so it must exist by the
 * time they run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.Direct3D9;

using LanlaNor;
using DevExpress.XtraBars;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {
        /// <summary>
        /// Only ever checks a button and never unchecks one; a name that matches none of the four
        /// leaves every button as it is.
        /// </summary>
        public void SetRadioButton(String btnName)
        {
            if (btnName == "rdBtnPivotBind")
            {
                if (animationMainControl.rdBtnPivotBind.Checked == false)
                    animationMainControl.rdBtnPivotBind.Checked = true;
            }
            else if (btnName == "rdBtnSurfaceBind")
            {
                if (animationMainControl.rdBtnSurfaceBind.Checked == false)
                    animationMainControl.rdBtnSurfaceBind.Checked = true;
            }
            else if (btnName == "rdBtnInAir")
            {
                if (animationMainControl.rdBtnInAir.Checked == false)
                    animationMainControl.rdBtnInAir.Checked = true;
            }
            else if (btnName == "rdBtnConstraintFree")
            {
                if (animationMainControl.rdBtnConstraintFree.Checked == false)
                    animationMainControl.rdBtnConstraintFree.Checked = true;
            }
        }

        /// <summary>
        /// windowState holds the state seen at the previous resize, so docked smart tips are
        /// refreshed only on a change into Maximized or Normal, for example when restoring after a
        /// minimize, and not on an ordinary resize within the same state.
        /// </summary>
        private void AnimationDesignForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
            {
                if (windowState != this.WindowState)
                    RefreshDockedSmartTips();
            }

            // Stored on every resize, minimized included, so that the next restore is seen as a
            // change.
            windowState = this.WindowState;
        }

        /// <summary>
        /// Going free and recording sound exclude each other, so checking this box clears the
        /// sound-recording box; unchecking it touches nothing else.
        /// </summary>
        private void checkBoxGoFree_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxGoFree.Checked)
            {
                cbxRecordSound.Checked = false;
            }

            ShiftFocus(null, null);
        }

        private void checkBoxRecordSound_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbxRecordSound.Checked)
            {
                checkBoxGoFree.Checked = false;
            }
            // The recording label and both recording combo boxes are usable only while recording
            // is checked.
            lblSounRecording.Enabled = cbxRecordSound.Checked;
            cmbxSoundRecordSource.Enabled = cbxRecordSound.Checked;
            cmbxRecord.Enabled = cbxRecordSound.Checked;

            lblSounRecording.ImageIndex = 0;

            ShiftFocus(null, null);
        }
        private void cmbxTotalScaleNum_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The combo text must be an integer, because Int32.Parse throws FormatException on
            // anything else.
            int maxScaleNumber = Int32.Parse(((System.Windows.Forms.ComboBox)sender).Text);
            // When the graphic window rejects the number, the combo falls back to index 1; a
            // changed SelectedIndex raises this handler again with that item's text. With no
            // graphic window the choice is kept unchecked.
            if (graphicWindow != null && !graphicWindow.SetTimeScalerMaxNumber(maxScaleNumber))
                ((System.Windows.Forms.ComboBox)sender).SelectedIndex = 1;
        }

        private void SeceneWindowFocuse(object sender, System.EventArgs e)
        {
            ShiftFocus(null, null);
        }

        // Stop CheckBox react when Space is pressed
        public void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Recurses through the whole control tree and hooks ShiftFocus to mouse-down only on
        /// forms, group boxes, labels, picture boxes and panels, so clicking empty space returns
        /// focus to the viewport. Each call adds another subscription, so running it twice on the
        /// same tree makes ShiftFocus run twice per click.
        /// </summary>
        public void SetShiftFocusControl(System.Windows.Forms.Control control)
        {
            if (control is System.Windows.Forms.Form || control is System.Windows.Forms.GroupBox || control is System.Windows.Forms.Label || control is System.Windows.Forms.PictureBox || control is System.Windows.Forms.Panel)
                control.MouseDown += new MouseEventHandler(ShiftFocus);

            foreach (Control c in control.Controls)
                SetShiftFocusControl(c);
        }

        private void ShiftFocus(object sender, MouseEventArgs e)
        {
            ShiftFocus();
        }

        public void ShiftFocus()
        {
            ShiftFocus(false);
        }
        public void ShiftFocus(bool unconditional)
        {
            // Unless forced, focus moves only after the form has been activated and the graphic
            // window allows it; the short-circuit means graphicWindow is not touched while
            // activated is false.
            if (!unconditional && (!activated || !graphicWindow.CanShiftFocusToViewport()))
                return;

            // Without a selected present target, panel1 takes focus instead, so focus still leaves
            // whatever control was clicked.
            if (graphicWindow.SelectedPresentTarget != null)
                graphicWindow.SelectedPresentTarget.renderTarget.Focus();
            else
                panel1.Focus();
        }


        private void cbxLightSetting_CheckedChanged(object sender, System.EventArgs e)
        {
            // The checkbox state is not read here; SetLighting gets no argument.
            graphicWindow.SetLighting();
        }

        private void SoundControl_Click(object sender, System.EventArgs e)
        {
            graphicWindow.OnSoundControlClick(sender, e);
                        
            // The click is forwarded with its original sender and arguments first, then focus goes
            // back to the viewport so keys reach the scene and not the clicked control.
            ShiftFocus(null, null);
        }

        private void AnimationDesignForm_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void AnimationDesignForm_MouseDown(object sender, MouseEventArgs e)
        {
            ShiftFocus();

            if (e.Button == MouseButtons.Left)
            {
                // An HSplit cursor marks a press on the instruction box's resize edge: the start Y
                // and the box height are saved so a later drag can work out the new height from
                // the mouse offset, and the box is raised so it stays visible while resizing.
                if (this.Cursor == Cursors.HSplit)
                {
                    txtInstruction.BringToFront();

                    resizingInstructionTxtbox = true;

                    mouseYSave = e.Y;

                    instructionBoxHeightSave = txtInstruction.Size.Height;
                }
                else
                    resizingInstructionTxtbox = false;
            }
        }

        private void AnimationDesignForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the cursor is reset on release; resizingInstructionTxtbox keeps its value until
            // the next left press.
            Cursor = Cursors.Default;
        }

        private void menuItem41_Click(object sender, System.EventArgs e)
        {
            // The form closes only if the graphic window agrees; gotoAnimationPlayer is set before
            // Close so it is already true while the closing code runs.
            if (graphicWindow.CloseApplication())
            {
                gotoAnimationPlayer = true;
                Close();
            }
        }

        private void mnuSaveScene_Click(object sender, System.EventArgs e)
        {
            graphicWindow.SaveScene();
        }

        private void mnuLoadScene_Click(object sender, System.EventArgs e)
        {
            graphicWindow.LoadScene();
        }

        public void OnMenuItemsChanged()
        {
            modellingControlBottomBar.OnMenuItemsChanged();
        }

        private void viewContextMenu_Popup(object sender, System.EventArgs e)
        {
            // Key state is cleared and the viewport checkmarks refreshed before the menu is shown,
            // so the menu opens with current checks.
            ClearKeysStatus();
            ((AnimationDesignGraphicWindow)graphicWindow).viewControlManager.UpdateViewportMenuChecks();
            modellingControlBottomBar.ShowMenuStrip(viewContextMenu);
        }

        private void mnuSmartTipsHalfSecond_Click(object sender, System.EventArgs e)
        {
            // This one handler serves all seven smart-tip items and keeps exactly one of them
            // checked; a timing also sets the idle delay before the tips show (idleTimeThreshold).
            // A sender that is none of them changes no checkmark but still clears the contents.
            if (sender == mnuSmartTipsHalfSecond)
            {
                mnuSmartTipsHalfSecond.Checked = true;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = false;
                ((AnimationDesignGraphicWindow)graphicWindow).idleTimeThreshold = 0.1f;
            }
            else if (sender == mnuSmartTips1Second)
            {
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = true;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = false;
                ((AnimationDesignGraphicWindow)graphicWindow).idleTimeThreshold = 0.2f;
            }
            else if (sender == mnuSmartTips2Second)
            {
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = true;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = false;
                ((AnimationDesignGraphicWindow)graphicWindow).idleTimeThreshold = 0.5f;

            }
            else if (sender == mnuSmartTips3Second)
            {
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = true;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = false;
                ((AnimationDesignGraphicWindow)graphicWindow).idleTimeThreshold = 1f;

            }
            else if (sender == mnuSmartTips4Second)
            {
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = true;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = false;
                ((AnimationDesignGraphicWindow)graphicWindow).idleTimeThreshold = 2f;

            }
            else if (sender == mnuSmartTipsNeverShow)
            {
                // Never-show and visible-all-time set no idleTimeThreshold, so the previous delay
                // value stays in the graphic window.
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = true;
                mnuSmartTipsVisibleAllTime.Checked = false;
            }
            else if (sender == mnuSmartTipsVisibleAllTime)
            {
                mnuSmartTipsHalfSecond.Checked = false;
                mnuSmartTips1Second.Checked = false;
                mnuSmartTips2Second.Checked = false;
                mnuSmartTips3Second.Checked = false;
                mnuSmartTips4Second.Checked = false;

                mnuSmartTipsNeverShow.Checked = false;
                mnuSmartTipsVisibleAllTime.Checked = true;
            }

            // Runs for every sender, so tips already on screen are dropped and reappear under the
            // new setting.
            graphicWindow.smartTipsSystem.ClearContents();
        }

        /// <summary>
        /// Tooltip text and the tool link are set on the control and, when GetCheckBoxTwinControl
        /// returns one, on its twin too, so both halves of the pair show the same tip and map to
        /// the same tool.
        /// </summary>
        public void SetToopTip(Control control, String toolTips, ITool t)
        {
            toolTip1.SetToolTip(control, toolTips);
            AddControlToolLink(control, t);

            Control c = modelDesignMainControl.GetCheckBoxTwinControl(control);
            if (c != null)
            {
                toolTip1.SetToolTip(c, toolTips);
                AddControlToolLink(c, t);
            }
        }

        public void SetHideSelectionToolTips(String toolTips)
        {
            toolTip1.SetToolTip(cbxHideSelectedObject, toolTips);
        }

        public void SetUnhideToolTips(String toolTips)
        {
            toolTip1.SetToolTip(cbxShowObject, toolTips);
        }

        /// <summary>
        /// 0 means multi-selection is checked and 1 means it is not.
        /// </summary>
        public int GetStreamLineEngineModeIndex()
        {
            if (this.mnuStreamLineEngineMultiSelection.Checked)
                return 0;
            else
                return 1;
        }

        public void SetStreamLineEngineMode(int index)
        {
            // Any index other than 0, for example 1 or 5, unchecks multi-selection; the checkbox
            // in the main control is then copied from the menu so the two match.
            mnuStreamLineEngineMultiSelection.Checked = (index == 0);
            modelDesignMainControl.cbxMultiSelection.Checked = mnuStreamLineEngineMultiSelection.Checked;

            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();
        }

        public int GetSmartTipsOptionIndex()
        {
            // The indices are -2 for always visible, -1 for never, and 0 to 4 for the 0.1-second
            // to 2-second delays. With nothing checked the result is 0, the same as 0.1 second.
            if (mnuSmartTipsVisibleAllTime.Checked)
                return -2;
            else if (mnuSmartTipsNeverShow.Checked)
                return -1;
            else if (mnuSmartTipsHalfSecond.Checked)
                return 0;
            else if (mnuSmartTips1Second.Checked)
                return 1;
            else if (mnuSmartTips2Second.Checked)
                return 2;
            else if (mnuSmartTips3Second.Checked)
                return 3;
            else if (mnuSmartTips4Second.Checked)
                return 4;
            return 0;
        }

        /// <summary>
        /// Goes through the shared click handler so checkmarks, the idle delay and clearing of the
        /// tips all happen as with a menu click. Any index outside -1 to 4, including -2 from
        /// GetSmartTipsOptionIndex, picks visible-all-time, so Get followed by Set gives back the
        /// same choice.
        /// </summary>
        public void SetSmartTipsOptionIndex(int index)
        {
            if (index == -1)
                mnuSmartTipsHalfSecond_Click(mnuSmartTipsNeverShow, null);
            else if (index == 0)
                mnuSmartTipsHalfSecond_Click(mnuSmartTipsHalfSecond, null);
            else if (index == 1)
                mnuSmartTipsHalfSecond_Click(mnuSmartTips1Second, null);
            else if (index == 2)
                mnuSmartTipsHalfSecond_Click(mnuSmartTips2Second, null);
            else if (index == 3)
                mnuSmartTipsHalfSecond_Click(mnuSmartTips3Second, null);
            else if (index == 4)
                mnuSmartTipsHalfSecond_Click(mnuSmartTips4Second, null);
            else
                mnuSmartTipsHalfSecond_Click(mnuSmartTipsVisibleAllTime, null);

            // Never-show also hides the tips panel at once; the other choices leave its visibility
            // as it is.
            if (this.mnuSmartTipsNeverShow.Checked)
                panelSmartTips.Visible = false;
        }

        /// <summary>
        /// X, Y and Z map to 0, 1 and 2; with none checked the result is 0, the same as X.
        /// </summary>
        public int GetShortcutSymmetryAxis()
        {
            if (this.mnuSymmetryX.Checked)
                return 0;
            else if (this.mnuSymmetryY.Checked)
                return 1;
            else if (this.mnuSymmetryZ.Checked)
                return 2;

            return 0;
        }

        /// <summary>
        /// Any axis other than 0 or 1, for example 2 or -1, selects Z, so exactly one axis is
        /// checked afterwards.
        /// </summary>
        public void SetShortcutSymmetryAxis(int axis)
        {
            if (axis == 0)
            {
                this.mnuSymmetryX.Checked = true;
                this.mnuSymmetryY.Checked = false;
                this.mnuSymmetryZ.Checked = false;
            }
            else if (axis == 1)
            {
                this.mnuSymmetryX.Checked = false;
                this.mnuSymmetryY.Checked = true;
                this.mnuSymmetryZ.Checked = false;
            }
            else
            {
                this.mnuSymmetryX.Checked = false;
                this.mnuSymmetryY.Checked = false;
                this.mnuSymmetryZ.Checked = true;
            }

            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Cycles X to Y to Z and back to X; when no axis is checked the else branch selects Z.
        /// </summary>
        public void CycleShortcutSymmetryAxis()
        {
            if (this.mnuSymmetryZ.Checked == true)
            {
                this.mnuSymmetryX.Checked = true;
                this.mnuSymmetryY.Checked = false;
                this.mnuSymmetryZ.Checked = false;
            }
            else if (this.mnuSymmetryX.Checked == true)
            {
                this.mnuSymmetryX.Checked = false;
                this.mnuSymmetryY.Checked = true;
                this.mnuSymmetryZ.Checked = false;
            }
            else
            {
                this.mnuSymmetryX.Checked = false;
                this.mnuSymmetryY.Checked = false;
                this.mnuSymmetryZ.Checked = true;
            }

            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();
        }

        public void OnSnappingEnabledChanged(bool enabled)
        {
            mnuSnappingEnable.Checked = enabled;
            barCbxSnappingEnabled.Checked = enabled;
        }


        public void OnModelBackFaceColorOptionChanged()
        {
            // The menu item and the bar checkbox are both set from
            // Character.isRenderingBackFaceInBlack, not from each other.
            barCbxBackFaceInGray.Checked = mnuModelingBackFaceInGray.Checked = Character.isRenderingBackFaceInBlack;
        }

        private void OnUpdateAllViewStatusChanged()
        {
            mnuUpdateAllViews.Checked = modellingControlTopBar.cbxUpdateAll.Checked;
        }

        private void OnSelectionBoundingStyleChanged()
        {
        }

        private void mnuCrossingSelection_Click(object sender, System.EventArgs e)
        {
        }

        public void ToggleCrossWindowSelectionStyle()
        {
            // The two items stay opposite: if window was checked, it becomes unchecked and
            // crossing becomes checked, whatever crossing was before.
            this.mnuWindowSelection.Checked = !this.mnuWindowSelection.Checked;
            this.mnuCrossingSelection.Checked = !this.mnuWindowSelection.Checked;
        }

        public bool CrossStyle
        {
            get
            {
                return mnuCrossingSelection.Checked;
            }
        }

        public bool SingleSelection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The four shape properties share barBtnSelectionTool.ImageIndex (0 to 3), so exactly one
        /// of them reads true at a time. The setters ignore the value, so assigning even false
        /// selects that shape.
        /// </summary>
        public bool SquareSelection
        {
            get
            {
                return this.barBtnSelectionTool.ImageIndex == 0;
            }
            set
            {
                this.barBtnSelectionTool.ImageIndex = 0;
            }
        }

        public bool CircleSelection
        {
            get
            {
                return this.barBtnSelectionTool.ImageIndex == 1;
            }
            set
            {
                this.barBtnSelectionTool.ImageIndex = 1;
            }
        }

        public bool LassoSelection
        {
            get
            {
                return this.barBtnSelectionTool.ImageIndex == 2;
            }
            set
            {
                this.barBtnSelectionTool.ImageIndex = 2;
            }
        }

        public bool FenceSelection
        {
            get
            {
                return this.barBtnSelectionTool.ImageIndex == 3;
            }
            set
            {
                this.barBtnSelectionTool.ImageIndex = 3;
            }
        }

        private void cbxVertexSoftSelectionEnableModeling_CheckedChanged(object sender, EventArgs e)
        {
            mnuSoftSelectionEnabled.Checked = modellingSoftSelectionControl.cbxVertexSoftSelectionEnable.Checked;
            barCbxSoftSelectionEnabled.Checked = modellingSoftSelectionControl.cbxVertexSoftSelectionEnable.Checked;
        }

        private void OnSymmetryOptionChangedInButtonControl()
        {
            // The menu and bar checkboxes copy the bottom bar's symmetry box, and the model
            // designer is told only when both the graphic window and the designer exist.
            mnuSymmetryEnabled.Checked = modellingControlBottomBar.cbxSymmetry.Checked;
            barCbxSymmetryEnabled.Checked = modellingControlBottomBar.cbxSymmetry.Checked;

            if (graphicWindow != null)
            {
                if (graphicWindow.modelDesigner != null)
                    graphicWindow.modelDesigner.OnSymmetryEnabledChanged();
            }
        }

        /// <summary>
        /// The six menu checks copy the six bottom-bar radio buttons one by one, after the views
        /// are asked to redraw.
        /// </summary>
        private void OnManipulatorPivotPositionStyleChanged()
        {
            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();

            mnuManipulatroPivotPosWorld.Checked = modellingControlBottomBar.rdbWorldPos.Checked;
            mnuManipulatroPivotPosObject.Checked = modellingControlBottomBar.rdbLocalPos.Checked;
            mnuManipulatroPivotPosSelection.Checked = modellingControlBottomBar.rdbSelectionPos.Checked;
            mnuManipulatroPivotPosParent.Checked = modellingControlBottomBar.rdbParentPos.Checked;
            mnuManipulatroPivotPosScreen.Checked = modellingControlBottomBar.rdbScrPos.Checked;
            mnuManipulatroPivotPosManual.Checked = modellingControlBottomBar.rdbManualPos.Checked;
        }

        private void OnManipulatorOrientationStyleChanged()
        {
            if (graphicWindow != null)
                graphicWindow.UpdateAllViews();

            mnuManipulatroPivotOrientationWorld.Checked = modellingControlBottomBar.rdbWorldOri.Checked;
            mnuManipulatroPivotOrientationObject.Checked = modellingControlBottomBar.rdbLocalOri.Checked;
            mnuManipulatroPivotOrientationSelection.Checked = modellingControlBottomBar.rdbSelectionOri.Checked;
            mnuManipulatroPivotOrientationParent.Checked = modellingControlBottomBar.rdbParentOri.Checked;
            mnuManipulatroPivotOrientationScreen.Checked = modellingControlBottomBar.rdbScrOri.Checked;
            mnuManipulatroPivotOrientationManual.Checked = modellingControlBottomBar.rdbManualOri.Checked;

            // The menu checks are already updated when this call runs; any exception it throws is
            // caught, and is shown in a message box only when AbstractGraphicWindow.DebugingStatic
            // is set.
            if (graphicWindow != null)
            {
                try
                {
                    graphicWindow.OnManipulatorOrientationStyleChanged();
                }
                catch (Exception e)
                {
						if (AbstractGraphicWindow.DebugingStatic)
							MessageBox.Show( e.ToString());					
                }
            }
        }

        private void OnSavedTransformShowStateChanged()
        {
            mnuShowSavedTransform.Checked = modellingControlBottomBar.cbxShowSavedTransform.Checked;
        }

        private void OnUsingSavedTransformAsInputStateChanged()
        {
            mnuUsingSavedTransformAsInputSpace.Checked = modellingControlBottomBar.cbxUseSavedTransformAsInputSpace.Checked;
        }

        /// <summary>
        /// One handler serves all six pivot-position items and sets only the matching bottom-bar
        /// radio button; this handler sets no menu checkmark itself, and
        /// OnManipulatorPivotPositionStyleChanged is the method here that copies radio states onto
        /// the menu.
        /// </summary>
        private void mnuManipulatroPivotPosManual_Click(object sender, System.EventArgs e)
        {
            if (sender == mnuManipulatroPivotPosWorld)
                modellingControlBottomBar.rdbWorldPos.Checked = true;

            if (sender == mnuManipulatroPivotPosObject)
                modellingControlBottomBar.rdbLocalPos.Checked = true;

            if (sender == mnuManipulatroPivotPosSelection)
                modellingControlBottomBar.rdbSelectionPos.Checked = true;

            if (sender == mnuManipulatroPivotPosParent)
                modellingControlBottomBar.rdbParentPos.Checked = true;

            if (sender == mnuManipulatroPivotPosScreen)
                modellingControlBottomBar.rdbScrPos.Checked = true;

            if (sender == mnuManipulatroPivotPosManual)
                modellingControlBottomBar.rdbManualPos.Checked = true;
        }

        /// <summary>
        /// Orientation counterpart of the pivot handler above: each item checks its matching radio
        /// button, and a sender that matches none changes nothing.
        /// </summary>
        private void mnuManipulatroPivotOrientationManual_Click(object sender, System.EventArgs e)
        {
            if (sender == mnuManipulatroPivotOrientationWorld)
                modellingControlBottomBar.rdbWorldOri.Checked = true;

            if (sender == mnuManipulatroPivotOrientationObject)
                modellingControlBottomBar.rdbLocalOri.Checked = true;

            if (sender == mnuManipulatroPivotOrientationSelection)
                modellingControlBottomBar.rdbSelectionOri.Checked = true;

            if (sender == mnuManipulatroPivotOrientationParent)
                modellingControlBottomBar.rdbParentOri.Checked = true;

            if (sender == mnuManipulatroPivotOrientationScreen)
                modellingControlBottomBar.rdbScrOri.Checked = true;

            if (sender == mnuManipulatroPivotOrientationManual)
                modellingControlBottomBar.rdbManualOri.Checked = true;
        }

        public void OnSnappingOptionChangedInButtonControl()
        {
            this.modelingSnappingControler.OnSnappingOptionChangedInButtonControl();
        }

        public void OnSnappingOptionChangedFromMenu()
        {
            this.modelingSnappingControler.OnSnappingOptionChangedFromMenu();
        }

        private void mnuSnappingGridPoint_Click(object sender, System.EventArgs e)
        {
            // Senders other than the eleven snapping items are ignored, so the MenuItem cast below
            // only ever sees one of them.
            if (sender == mnuSnappingGridPoint
                || sender == mnuSnappingGridLine
                || sender == mnuSnappingVertex
                || sender == mnuSnappingEdge
                || sender == mnuSnappingEdgeMidPoint
                || sender == mnuSnappingFace
                || sender == mnuSnappingPolygonCenter
                || sender == mnuSnappingSpline
                || sender == mnuSnappingObject
                || sender == mnuSnappingMesh
                || sender == mnuSnappingPlane
                )
            {
                MenuItem m = (MenuItem)sender;
                // Clicking an unchecked item makes it the only checked one; clicking the checked
                // one unchecks it and leaves none. For example, with Vertex checked, clicking Edge
                // gives Edge alone, and clicking Edge again gives nothing. The snapping controller
                // is told in both cases.
                if (!m.Checked)
                {
                    mnuSnappingGridPoint.Checked = false;
                    mnuSnappingGridLine.Checked = false;
                    mnuSnappingVertex.Checked = false;
                    mnuSnappingEdge.Checked = false;
                    mnuSnappingEdgeMidPoint.Checked = false;
                    mnuSnappingFace.Checked = false;
                    mnuSnappingPolygonCenter.Checked = false;
                    mnuSnappingSpline.Checked = false;
                    mnuSnappingObject.Checked = false;
                    mnuSnappingMesh.Checked = false;
                    mnuSnappingPlane.Checked = false;

                    m.Checked = true;

                    OnSnappingOptionChangedFromMenu();
                }
                else
                {
                    m.Checked = false;
                    OnSnappingOptionChangedFromMenu();
                }
            }
        }

        private void OnHeadLightStatusChanged()
        {
            mnuHeadLightOn.Checked = graphicWindow.HeadLightOn;
        }

        private void mnuDummyRun_Click(object sender, System.EventArgs e)
        {
            mnuDummyRun.Checked = !mnuDummyRun.Checked;
        }

        private void mnuEmptyRun_Click(object sender, System.EventArgs e)
        {
            mnuEmptyRun.Checked = !mnuEmptyRun.Checked;
        }

        public void DoUserInitialSettings()
        {
            graphicWindow.DoUserInitialSettings();
            // The designer is up: the file StartForm handed over from the command line opens now.
            // The loading dialog, which stays on top, is closed first (as the first activation
            // would), so that a message about the file is not hidden under it.
            if (startupFileName != null)
            {
                if (!loadingFormClosed)
                {
                    loadingFormClosed = true;
                    CloseLoadingForm();
                }
                ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.OpenStartupFile(startupFileName);
            }
        }

        public void LaunchPreference()
        {
            graphicWindow.LaunchPreference();
        }

        private void mnuStreamLineEngineActivationCommandEnabled_Click(object sender, System.EventArgs e)
        {
            mnuStreamLineEngineActivationCommandEnabled.Checked = !mnuStreamLineEngineActivationCommandEnabled.Checked;
        }

        private void mnuStreamLineEngineNMBActionEnabled_Click(object sender, System.EventArgs e)
        {
            mnuStreamLineEngineNMBActionEnabled.Checked = !mnuStreamLineEngineNMBActionEnabled.Checked;
        }

        private string GetMajorVersionNum(string strVersion)
        {
            // The major part is everything before the first dot, e.g. " 3.14 " gives "3"; a string
            // with no dot makes Substring throw ArgumentOutOfRangeException.
            strVersion = strVersion.Trim();
            return strVersion.Substring(0, strVersion.IndexOf('.'));
        }

        private string GetMinorVersionNum(string strVersion)
        {
            strVersion = strVersion.Trim();
            // The minor part is everything after the first dot, so "2.1.5" gives "1.5"; with no
            // dot IndexOf returns -1 and the whole trimmed string comes back.
            return strVersion.Substring(strVersion.IndexOf('.') + 1, strVersion.Length - strVersion.IndexOf('.') - 1);
        }
    }
}
