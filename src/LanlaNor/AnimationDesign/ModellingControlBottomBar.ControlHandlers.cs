/*
 * Handles events for the modelling bottom bar and keeps its controls consistent with each other.
 * The Move, Rotate, Scale and UM check boxes act as one mutually exclusive group that sets the
 * label texts and input field rules. The orientation and pivot radio buttons and their combo boxes
 * mirror each other through paired handlers. Snapping, symmetry, saved transform and copy/paste
 * actions are passed on through delegate fields, each checked for null first. The context menu
 * items can show the hotkeys of matching main form menu items, using two lazily built hashtables.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using System.Windows.Media.Media3D;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO.Ports;
using System.Management;

namespace LanlaNor.AnimationDesign
{    
    public partial class ModellingControlBottomBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Reads the angle snap combo text as degrees and stores it in angleSnapValue as radians.
        /// For example "45" gives 45 * π / 180 ≈ 0.7854. The inner parse only tests the text; the
        /// Math.Abs result is not kept, so "-30" gives -0.5236. Text that will not parse is reset
        /// to "0", except a lone "-" or ".", which is left alone so the user can keep typing a
        /// number.
        /// </summary>
        private void SetAngleSnapValue()
        {
            try
            {
                try
                {
                    System.Math.Abs(float.Parse(cmbxAngleSnap.Text));
                }
                catch
                {
                    if (cmbxAngleSnap.Text != "-" && cmbxAngleSnap.Text != ".")
                    {
                        cmbxAngleSnap.Text = "0";
                    }
                }

                // After a reset this parses "0" and gives 0. It throws only when the text is still
                // a lone "-" or ".".
                angleSnapValue = float.Parse(cmbxAngleSnap.Text) * (float)Math.PI / 180.0f;
            }
            catch
            {                                
                // Reached for a lone "-" or "." (the inner catch leaves that text unchanged), so
                // the snap value is 0 while the partial entry stays visible.
                angleSnapValue = 0;
                if (cmbxAngleSnap.Text != "-" && cmbxAngleSnap.Text != ".")
                {
                    cmbxAngleSnap.Text = "0";
                }
            }
        }

        /// <summary>
        /// Shared by the snapping check boxes; the sender must be a CheckBox or the cast throws. A
        /// checked box gets snappingControlOnColor. An unchecked box copies its parent's colour, so
        /// it shows no highlight of its own.
        /// </summary>
        private void SnappingCbx_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbxPosSnap = (CheckBox)sender;

            if (cbxPosSnap.Checked == true)
            {
                cbxPosSnap.BackColor = snappingControlOnColor;
            }
            else
            {
                cbxPosSnap.BackColor = cbxPosSnap.Parent.BackColor;                
            }            
        }
      
        /// <summary>
        /// Grows the control and its gbxMain group box by the same amount so they stay the same
        /// width; a negative value shrinks both.
        /// </summary>
        public void AddWidth(int widthAdded)
        {
            this.Width += widthAdded;
            this.gbxMain.Width += widthAdded;
        }

        /// <summary>
        /// Sets the control and gbxMain to the same absolute width, in step with AddWidth.
        /// </summary>
        public void SetWidth(int width)
        {
            this.Width = width;
            this.gbxMain.Width = width;
        }

        /// <summary>
        /// Shared handler for the Move, Rotate, Scale and UM check boxes. Checking one unchecks the
        /// other three, so at most one stays checked. Unchecking a box checks no other, so all four
        /// can end up unchecked. The steps after the checked branch run on both checking and
        /// unchecking.
        /// </summary>
        private void cbxRotate_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;

            if (cbx.Checked == true)
            {                
                // Default label texts are set first so the Scale branch below can override them to
                // "Size" and "Scale". Every other box gets "Absolute" and "Offset".
                this.lblAbsolute.Text = "Absolute";
                this.lblOffset.Text = "Offset";
                if (cbx == cbxMove)
                {
                    cbxRotate.Checked = false;
                    cbxScale.Checked = false;
                    cbxUM.Checked = false;
                    
                }
                else if (cbx == cbxRotate)
                {                    
                    cbxMove.Checked = false;
                    cbxScale.Checked = false;
                    cbxUM.Checked = false;
                }
                else if (cbx == cbxScale)
                {                    
                    cbxMove.Checked = false;
                    cbxRotate.Checked = false;
                    cbxUM.Checked = false;

                    this.lblAbsolute.Text = "Size";
                    this.lblOffset.Text = "Scale";

                }
                else if (cbx == cbxUM)
                {                    
                    cbxMove.Checked = false;
                    cbxRotate.Checked = false;
                    cbxScale.Checked = false;                    
                }                

                // Runs only when a box has just been checked, after the label texts above are set.
                SetLabelTextBaseOnInputSpace();
            }
            
            // Runs on both check and uncheck, so the highlight follows the group's final state.
            SetManipulatorCheckBoxBackColor();

            // The manual orientation branch does nothing here. The only effect is that leaving
            // Rotate clears cbxManualOri.
            if (cbxRotate.Checked)
            {
                if (rdbManualOri.Checked == true)
                {
                }
            }
            else
            {
                cbxManualOri.Checked = false;
            }

            // Same rule for position: leaving Move clears cbxManualPos.
            if (cbxMove.Checked)
            {
                if (rdbManualPos.Checked == true)
                {
                }
            }
            else
            {
                cbxManualPos.Checked = false;
            }

            // isBGImageOpActive is optional. When it is not set, the background image operation
            // counts as inactive.
            bool bgImageOpActive = false;

            if (isBGImageOpActive != null)
            {
                bgImageOpActive = isBGImageOpActive();
            }

            SetInputFieldDisplayStyle(bgImageOpActive);

            if (graphicWindow != null)
            {
                graphicWindow.UpdateAllViews();
            }

            // Called with null sender and args, so that handler must not use its arguments. Its
            // body below is empty.
            cbxManualOri_CheckedChanged(null, null);            
            SetCopyPasteBtnVisible();
        }

        /// <summary>
        /// Sets the input rules for the absolute and offset fields from the manipulator boxes.
        /// Example: with Scale checked and no background image operation, the absolute fields allow
        /// non-numeric input but no negatives, and the offset fields are numeric-only and keep
        /// their contents after use. With only Rotate checked, all six fields are numeric-only.
        /// </summary>
        public void SetInputFieldDisplayStyle(bool bgImageOpActive)
        {
            // The absolute fields are numeric-only unless Move, UM or Scale is active. An active
            // background image operation forces numeric-only in every case.
            ntxtXAbs.pureNumericalOnly = (!cbxMove.Checked && !cbxUM.Checked && !cbxScale.Checked) || bgImageOpActive;
            ntxtYAbs.pureNumericalOnly = (!cbxMove.Checked && !cbxUM.Checked && !cbxScale.Checked) || bgImageOpActive;
            ntxtZAbs.pureNumericalOnly = (!cbxMove.Checked && !cbxUM.Checked && !cbxScale.Checked) || bgImageOpActive;

            ntxtXAbs.allowNegative = !cbxScale.Checked;
            ntxtYAbs.allowNegative = !cbxScale.Checked;
            ntxtZAbs.allowNegative = !cbxScale.Checked;

            // The offset fields are free-form only for Move and UM; Scale does not lift the
            // numeric-only rule here.
            ntxtXOffset.pureNumericalOnly = !cbxMove.Checked && !cbxUM.Checked;            
            ntxtYOffset.pureNumericalOnly = !cbxMove.Checked && !cbxUM.Checked;            
            ntxtZOffset.pureNumericalOnly = !cbxMove.Checked && !cbxUM.Checked;            

            // Offset fields clear after use except in Scale mode, where the entered factor stays
            // in the field.
            ntxtXOffset.clearContentsAfterUsed = !cbxScale.Checked;
            ntxtYOffset.clearContentsAfterUsed = !cbxScale.Checked;
            ntxtZOffset.clearContentsAfterUsed = !cbxScale.Checked;
        }

        /// <summary>
        /// Hides both scale copy and paste buttons whatever the current mode.
        /// </summary>
        private void SetCopyPasteBtnVisible()
        {
            btnCopy_Scale.Visible = btnPaste_Scale.Visible = false;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The grid interval box uses a fixed YellowGreen highlight instead of
            // snappingControlOnColor, then the views are redrawn.
            cbxGridInterval.BackColor = (cbxGridInterval.Checked) ? System.Drawing.Color.YellowGreen : cbxGridInterval.Parent.BackColor;
            if (graphicWindow != null)
            {
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Shared handler for the six orientation radio buttons. It fires on the button losing the
        /// check and on the one gaining it, so the callback, combo sync and redraw run only for the
        /// newly checked button.
        /// </summary>
        private void rdbScrOri_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;

            // With Rotate active, picking any non-manual orientation clears manual orientation.
            // This runs on both events of the pair.
            if (cbxRotate.Checked && (rdbManualOri.Checked == false))
            {
                cbxManualOri.Checked = false;
            }

            if (rdb.Checked == true && onManipulatorOrientationStyleChanged != null)
            {
                onManipulatorOrientationStyleChanged();
            }

            if (rdb.Checked == true)
            {
                // The radio-to-index mapping must match cmbxOrientation_SelectedIndexChanged:
                // World 0, Local 1, Selection 2, Parent 3, Screen 4, Manual 5. Setting the index
                // calls back into that handler. It checks the radio that is already checked, so
                // the round trip stops there.
                if (rdbWorldOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 0;
                }
                else if (rdbLocalOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 1;
                }
                else if (rdbSelectionOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 2;
                }
                else if (rdbParentOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 3;
                }
                else if (rdbScrOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 4;
                }
                else if (rdbManualOri.Checked == true)
                {
                    cmbxOrientation.SelectedIndex = 5;
                }
                else
                {
                    // With no orientation radio checked, this falls back to Local (1), the same
                    // default the combo handler uses.
                    cmbxOrientation.SelectedIndex = 1;
                }

                if (graphicWindow != null)
                {
                    graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// Pivot position counterpart of the orientation handler, with the same 0–5 mapping and
        /// Selection (2) as fallback. Unlike the orientation handler, the combo sync below runs on
        /// both the unchecking and checking events. Only the callback and the redraw are limited to
        /// the newly checked button.
        /// </summary>
        private void rdbSelectionPos_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;

            // With Move active, picking any non-manual pivot clears manual position.
            if (cbxMove.Checked && (rdbManualPos.Checked == false))
            {
                cbxManualPos.Checked = false;
            }

            if (rdb.Checked == true && onManipulatorPivotPositionStyleChanged != null)
            {
                onManipulatorPivotPositionStyleChanged();
            }

            if (rdb.Checked == true && graphicWindow != null)
            {
                graphicWindow.UpdateAllViews();
            }

            if (rdbWorldPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 0; 
            }
            else if (rdbLocalPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 1;
            }
            else if (rdbSelectionPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 2;
            }
            else if (rdbParentPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 3;
            }
            else if (rdbScrPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 4;
            }
            else if (rdbManualPos.Checked == true)
            {
                cmbxPivotPosition.SelectedIndex = 5;
            }
            else
            {
                cmbxPivotPosition.SelectedIndex = 2;
            }
        }

        private void cbxTypIn_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the manipulator handler as if cbxMove had just changed. If cbxMove is checked, the
        /// other three are cleared and the "Absolute"/"Offset" labels applied; either way
        /// highlight, input rules and views are refreshed. Then it selects Local orientation and
        /// Selection pivot, whose combo handlers check the matching radio buttons.
        /// </summary>
        private void ModellingControlBottomBar_Load(object sender, EventArgs e)
        {            
            cbxRotate_CheckedChanged(cbxMove, null);           
            cmbxOrientation.SelectedIndex = 1;
            cmbxPivotPosition.SelectedIndex = 2;            

            // The current gap between the first two controls sets the spacing, so each row of
            // three is laid out evenly.
            GraphicForm.SpacingCtrolsHorizontally(btnPaste_Coord.Location.X - btnCopy_Coord.Location.X, new Control[] { btnCopy_Coord, btnPaste_Coord, btnZero_Coord});
            GraphicForm.SpacingCtrolsHorizontally(cbxRotate.Location.X - cbxMove.Location.X, new Control[] { cbxMove, cbxRotate, cbxScale});
        }

        private void cbxUseSavedTransformAsInputSpace_CheckedChanged(object sender, EventArgs e)
        {
            // Only notifies the listener; this handler keeps no input space state of its own.
            if (onInputSpaceChanged != null)
            {
                onInputSpaceChanged();
            }
        }

        private void cbxManualOri_CheckedChanged(object sender, EventArgs e)
        {
        }        
        
        /// <summary>
        /// ToggleSnapping runs only when the check box disagrees with the enabled state of the
        /// first control in gbxPosSnap; when they already agree nothing happens. gbxPosSnap must
        /// hold at least one control or the index throws.
        /// </summary>
        private void cbxPosSnapEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxPosSnapEnabled.Checked != this.gbxPosSnap.Controls[0].Enabled)
            {
                ToggleSnapping();
            }
        }

        private void cbxSnapToGridLine_CheckedChanged(object sender, EventArgs e)
        {           
            // Snapping options are read by the listener; this handler only signals that they
            // changed.
            if (onSnappingOptionChanged != null)
            {
                onSnappingOptionChanged();
            }
        }

        private void cbxSymmetry_CheckedChanged(object sender, EventArgs e)
        {
            // Signals the symmetry listener, if set, that the option changed; nothing is stored
            // here.
            if (onSymmetryOptionChanged != null)
            {
                onSymmetryOptionChanged();
            }
        }

        private void cbxShowSavedTransform_CheckedChanged(object sender, EventArgs e)
        {
            // Signals the listener, if set, to change whether the saved transform is shown.
            if (onSavedTransformShowStateChanged != null)
            {
                onSavedTransformShowStateChanged();
            }
        }

        private void txtMoveStep_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Passes key filtering for the step text box to My3DUtil with fixed limits, so the
            // rules live in one shared helper.
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 8, 4, false);
        }

        private void btnSaveToList_Click(object sender, EventArgs e)
        {
            // Saving and loading the transform list are done by the delegates' owners; each button
            // does nothing when its delegate is unset.
            if (saveTransformToList != null)
            {
                saveTransformToList();
            }
        }

        private void btnLoadList_Click(object sender, EventArgs e)
        {
            if (loadTransformList != null)
            {
                loadTransformList();
            }
        }
         
        /// <summary>
        /// When the combo itself has focus the change comes from the user, so
        /// transformContraintStyle is cleared. When the radio handler sets the index, the combo
        /// lacks focus and the style is kept. Each index checks its radio, whose handler sets the
        /// index back to the same value.
        /// </summary>
        private void cmbxOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus == true)
            {
                transformContraintStyle = null;
            }

            switch (cmbxOrientation.SelectedIndex)
            {
                case 0:
                    rdbWorldOri.Checked = true;
                    break;
                case 1:
                    rdbLocalOri.Checked = true;
                    break;
                case 2:
                    rdbSelectionOri.Checked = true;
                    break;
                case 3:
                    rdbParentOri.Checked = true;
                    break;
                case 4:
                    rdbScrOri.Checked = true;
                    break;
                case 5:
                    rdbManualOri.Checked = true;
                    break;
                // Indexes outside 0–5, such as -1 when nothing is selected, fall back to Local.
                default:
                    rdbLocalOri.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Pivot version of the orientation combo handler: the same focus rule for
        /// transformContraintStyle and the same 0–5 mapping.
        /// </summary>
        private void cmbxPivotPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus == true)
            {
                transformContraintStyle = null;
            }

            switch (cmbxPivotPosition.SelectedIndex)
            {
                case 0:
                    rdbWorldPos.Checked = true;
                    break;
                case 1:
                    rdbLocalPos.Checked = true;
                    break;
                case 2:
                    rdbSelectionPos.Checked = true;
                    break;
                case 3:
                    rdbParentPos.Checked = true;
                    break;
                case 4:
                    rdbScrPos.Checked = true;
                    break;
                case 5:
                    rdbManualPos.Checked = true;
                    break;
                // Out-of-range indexes fall back to Selection, matching the pivot radio handler's
                // fallback.
                default:
                    rdbSelectionPos.Checked = true;
                    break;
            }
        }

        private void lblAbs_MouseEnter(object sender, EventArgs e)
        {
        }

        private void lblAbs_MouseLeave(object sender, EventArgs e)
        {
        }

        private void nudScaleStepMaya_ValueChanged(object sender, EventArgs e)
        {
            // Converts the NumericUpDown decimal to float for the Maya-style scale step.
            scaleStepValueSetMaya = (float)nudScaleStepMaya.Value;
        }

        private void nudScaleStep_ValueChanged(object sender, EventArgs e)
        {
            // Converts the NumericUpDown decimal to float for the default scale step.
            scaleStepValueSet = (float)nudScaleStep.Value;
        }

        private void btnCopy_Coord_Click(object sender, EventArgs e)
        {
            // Coordinate and scale copy, paste and zero actions are carried out by whoever sets
            // these delegates; the buttons only forward the click.
            if (copy_Coord != null)
            {
                copy_Coord();
            }
        }

        private void btnPaste_Coord_Click(object sender, EventArgs e)
        {
            if (paste_Coord != null)
            {
                paste_Coord();
            }
        }

        private void btnCopy_Scale_Click(object sender, EventArgs e)
        {
            if (copy_Scale != null)
            {
                copy_Scale();
            }
        }

        private void btnPaste_Scale_Click(object sender, EventArgs e)
        {
            if (paste_Scale != null)
            {
                paste_Scale();
            }
        }

        private void btnZero_Coord_Click(object sender, EventArgs e)
        {
            if (zero_Coord != null)
            {
                zero_Coord();
            }
        }

        //---Beginning of Shortcut Key Manipulation---

        private void BuildMenuItemTextTable(System.Windows.Forms.MenuItem mi)
        {
            // Stores each item's text before any hotkey is added, then recurses into its submenus.
            // SetExtraMenuText always builds labels from these stored texts, so repeated calls
            // never append a hotkey twice.
            this.tb_menuItem_text[mi] = mi.Text;
            foreach(System.Windows.Forms.MenuItem submenu in mi.MenuItems)
            {
                BuildMenuItemTextTable(submenu);
            }
        }

        /// <summary>
        /// Appends hotkeys to the bottom bar context menu items. On the first call it records every
        /// item's original text and maps each item to a main form menu item. On each call, every
        /// mapped item gets its original text, four spaces and the hotkey that toolSearchControl
        /// reports for the main form item. Unmapped items, and items with a blank hotkey, keep
        /// their current text.
        /// </summary>
        private void SetExtraMenuText()
        {
            // Built only once, so items added to contextMenu1 after the first call are not
            // recorded or relabelled.
            if(this.tb_menuItem_text == null)
            {
                this.tb_menuItem_text = new System.Collections.Hashtable();
                foreach(MenuItem mi in contextMenu1.MenuItems)
                {
                    BuildMenuItemTextTable(mi);
                }
            }

            // The first call reads many mainForm menu items, so mainForm must be set by then.
            if (this.tb_miExtra_miOriginal == null)
            {
                this.tb_miExtra_miOriginal = new System.Collections.Hashtable();
                this.tb_miExtra_miOriginal[mnuSolid] = this.mainForm.mnuModelingSolid;
                this.tb_miExtra_miOriginal[mnuSolidGray] = this.mainForm.mnuModelingSolidGray;
                this.tb_miExtra_miOriginal[mnuTransparent] = this.mainForm.mnuModelingTransparent;
                this.tb_miExtra_miOriginal[mnuWireMesh] = this.mainForm.mnuModelingWireMesh;
                this.tb_miExtra_miOriginal[mnuHardEdges] = this.mainForm.mnuClearObjectOrganicFlag2;
                this.tb_miExtra_miOriginal[mnuOrganic] = this.mainForm.mnuSetObjectOrganicFlag;
                this.tb_miExtra_miOriginal[mnuEnableMatCap] = this.mainForm.mnuEnableMatCap;
                this.tb_miExtra_miOriginal[mnuTextureVisible] = this.mainForm.mnuModelingToggleTextureVisible;
                this.tb_miExtra_miOriginal[mnuVertexColorRenderEnabled] = this.mainForm.mnuEnableVertexColorRender;
                this.tb_miExtra_miOriginal[mnuNormalEdges] = this.mainForm.mnuNormalEdges;
                this.tb_miExtra_miOriginal[mnuSharpEdges] = this.mainForm.mnuSharpEdges;
                this.tb_miExtra_miOriginal[mnuSmoothEdges] = this.mainForm.mnuSmoothEdges;
                this.tb_miExtra_miOriginal[mnuAutoSubdCrease] = this.mainForm.mnuAutoSubdCrease;
                this.tb_miExtra_miOriginal[mnuHide] = this.mainForm.mnuModelingHideSelection;
                this.tb_miExtra_miOriginal[mnuFreeze] = this.mainForm.mnuFreezeMeshes;
                this.tb_miExtra_miOriginal[mnuDuplicate] = this.mainForm.mnuModelingDuplicate;
                this.tb_miExtra_miOriginal[mnuSplit] = this.mainForm.mnuModelingSplit;
                this.tb_miExtra_miOriginal[mnuCombine] = this.mainForm.mnuCombineObjects;
                this.tb_miExtra_miOriginal[mnuCombineMergeMeshes] = this.mainForm.mnuCombineFlattenObjects;
                this.tb_miExtra_miOriginal[mnuInstantInstance] = this.mainForm.mnuCreateInstantInstance;
                this.tb_miExtra_miOriginal[mnuMirrorInstanceX] = this.mainForm.mnuCreateMirrorInstance;
                this.tb_miExtra_miOriginal[mnuMirrorInstanceY] = this.mainForm.mnuCreateMirrorInstanceY;
                this.tb_miExtra_miOriginal[mnuMirrorInstanceZ] = this.mainForm.mnuCreateMirrorInstanceZ;
                this.tb_miExtra_miOriginal[mnuUpdateMirrorInstance] = this.mainForm.mnuUpdateMirrorInstance;
                this.tb_miExtra_miOriginal[mnuDeinstance] = this.mainForm.mnuDeinstance;
                this.tb_miExtra_miOriginal[mnuCalSymmX] = this.mainForm.mnuCalculateSymmetryFromTwoVertices;
                this.tb_miExtra_miOriginal[mnuCalSymmY] = this.mainForm.mnuCalSymmY;
                this.tb_miExtra_miOriginal[mnuCalSymmZ] = this.mainForm.mnuCalSymmZ;
                this.tb_miExtra_miOriginal[mnuToggleSubd] = this.mainForm.mnuToggleSubdivision;
                this.tb_miExtra_miOriginal[mnuCollapseSubd] = this.mainForm.mnuCollapseSubdivision;
                this.tb_miExtra_miOriginal[mnuIncreaseSubd] = this.mainForm.mnuIncreaseSubd;
                this.tb_miExtra_miOriginal[mnuDecreaseSubd] = this.mainForm.mnuDecreaseSubd;
                this.tb_miExtra_miOriginal[mnuSubd0] = this.mainForm.mnuSubdivision0;
                this.tb_miExtra_miOriginal[mnuSubd1] = this.mainForm.mnuSubdivision1;
                this.tb_miExtra_miOriginal[mnuSubd2] = this.mainForm.mnuSubdivision2;
                this.tb_miExtra_miOriginal[mnuSubd3] = this.mainForm.mnuSubdivision3;
                this.tb_miExtra_miOriginal[mnuSubd4] = this.mainForm.mnuSubdivision4;
                this.tb_miExtra_miOriginal[mnuSubd5] = this.mainForm.mnuSubdivision5;
                this.tb_miExtra_miOriginal[mnuSubd6] = this.mainForm.mnuSubdivision6;
                this.tb_miExtra_miOriginal[mnuSubd7] = this.mainForm.mnuSubdivision7;
                this.tb_miExtra_miOriginal[mnuSubd8] = this.mainForm.mnuSubdivision8;
                this.tb_miExtra_miOriginal[mnuSymmetryCut] = this.mainForm.mnuSymmetryCutList;
                this.tb_miExtra_miOriginal[mnuHardenEdges] = this.mainForm.mnuHardenEdge;
                this.tb_miExtra_miOriginal[mnuSoftenEdges] = this.mainForm.mnuSoftenEdges;
                this.tb_miExtra_miOriginal[mnuRetopoModeEnabled] = this.mainForm.mnuRetopoModeEnabled;
                this.tb_miExtra_miOriginal[mnuSoftSelectionEnabled] = this.mainForm.mnuSoftSelectionEnabled;
                this.tb_miExtra_miOriginal[mnuSymmetryEnabled] = this.mainForm.mnuSymmetryEnabled;
                this.tb_miExtra_miOriginal[mnuAOEnabled] = this.mainForm.mnuAOEnabled;
                this.tb_miExtra_miOriginal[mnuFogEnabled] = this.mainForm.mnuFogEnabled;
                this.tb_miExtra_miOriginal[mnuPreviewEnabled] = this.mainForm.mnuPreview;
                this.tb_miExtra_miOriginal[mnuSilhouetteEnabled] = this.mainForm.mnuSilhouette;
                this.tb_miExtra_miOriginal[mnuCullBack] = this.mainForm.mnuModelingCullBackFacing;
                this.tb_miExtra_miOriginal[mnuCullFront] = this.mainForm.mnuModelingCullFrontFacing;
                this.tb_miExtra_miOriginal[mnuCullNone] = this.mainForm.mnuModelingCullNone;
                this.tb_miExtra_miOriginal[mnuWindowList] = this.mainForm.mnuWindowList;
                this.tb_miExtra_miOriginal[mnuRectangleSelection] = this.mainForm.mnuSqareMarquee;
                this.tb_miExtra_miOriginal[mnuCircleSelection] = this.mainForm.mnuCircleMarquee;
                this.tb_miExtra_miOriginal[mnuLassoSelection] = this.mainForm.mnuLassoMarquee;
                this.tb_miExtra_miOriginal[mnuFenceSelection] = this.mainForm.mnuFenceMarquee;
                this.tb_miExtra_miOriginal[mnuCrossingSelection] = this.mainForm.mnuCrossingSelection;
                this.tb_miExtra_miOriginal[mnuWindowSelection] = this.mainForm.mnuWindowSelection;
                this.tb_miExtra_miOriginal[mnuSnappingEnabled] = this.mainForm.mnuSnappingEnable;
                this.tb_miExtra_miOriginal[mnuGridPointSnapping] = this.mainForm.mnuSnappingGridPoint;
                this.tb_miExtra_miOriginal[mnuGridLineSnapping] = this.mainForm.mnuSnappingGridLine;
                this.tb_miExtra_miOriginal[mnuVertexSnapping] = this.mainForm.mnuSnappingVertex;
                this.tb_miExtra_miOriginal[mnuEdgeSnapping] = this.mainForm.mnuSnappingEdge;
                this.tb_miExtra_miOriginal[mnuEdgeMidPointSnapping] = this.mainForm.mnuSnappingEdgeMidPoint;
                this.tb_miExtra_miOriginal[mnuFaceSnapping] = this.mainForm.mnuSnappingFace;
                this.tb_miExtra_miOriginal[mnuPolygonCenterSnapping] = this.mainForm.mnuSnappingPolygonCenter;
                this.tb_miExtra_miOriginal[mnuSplineSnapping] = this.mainForm.mnuSnappingSpline;
                this.tb_miExtra_miOriginal[mnuObjectSnapping] = this.mainForm.mnuSnappingObject;
                this.tb_miExtra_miOriginal[mnuMeshSnapping] = this.mainForm.mnuSnappingMesh;
                this.tb_miExtra_miOriginal[mnuPlaneSnapping] = this.mainForm.mnuSnappingPlane;
                this.tb_miExtra_miOriginal[mnuToggleEdgeColor] = this.mainForm.mnuModelingToggleEdgeColor;
            }

            foreach(MenuItem tb_menu_item in this.tb_menuItem_text.Keys)
            {
                // The Hashtable indexer returns null for an absent key, so items with no main form
                // counterpart, including most submenu entries, are skipped.
                MenuItem mi2 = (MenuItem)this.tb_miExtra_miOriginal[tb_menu_item];
                if(mi2 != null)
                {
                    string hotkey = this.mainForm.toolSearchControl.RetrieveToolHotkeyString(mi2 as System.Windows.Forms.MenuItem);
                    if(!string.IsNullOrWhiteSpace(hotkey))
                    {
                        // Example: an original text "Hide" with hotkey "H" becomes "Hide    H". A
                        // later call rebuilds it from "Hide", not from the already extended text.
                        tb_menu_item.Text = (string)tb_menuItem_text[tb_menu_item] + "    " + hotkey;                        
                    }
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem version of the text table builder, writing into the same
        /// tb_menuItem_text table. Entries in DropDownItems that are not ToolStripMenuItem, such as
        /// separators, are skipped and their children are not visited.
        /// </summary>
        private void BuildMenuItemTextTable9(System.Windows.Forms.ToolStripMenuItem mi)
        {
            this.tb_menuItem_text[mi] = mi.Text;
            foreach(object o in mi.DropDownItems)
            {
                if(o is System.Windows.Forms.ToolStripMenuItem)
                {
                    System.Windows.Forms.ToolStripMenuItem submenu = (System.Windows.Forms.ToolStripMenuItem)o;
                    BuildMenuItemTextTable9(submenu);
                }
            }
        }

        //---End of Shortcut Key Manipulation---
    }
}
