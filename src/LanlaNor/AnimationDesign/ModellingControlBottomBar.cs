/*
 * Lays out and drives the modelling bottom bar. The bar holds a manipulator and pivot panel, the
 * absolute and offset input fields, and a stepping panel. SetSizeEventControl hooks the parent's
 * resize so the bar is laid out again through LayoutControls. Whether panelStepping is a child of
 * gbxMain is state shared across the class: the toggle methods move it between gbxMain and a dock
 * container on the main form, and the layout code reads that placement before sizing anything.
 * Other members commit object renames, relabel the input fields for the current input space, and
 * snapshot and restore the two combo boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Needs Parent to be set already, since it dereferences it directly. Each call adds
        /// another handler, so calling it twice makes every parent resize lay out the bar twice.
        /// </summary>
        public void SetSizeEventControl()
        {
            this.Parent.SizeChanged += new System.EventHandler(Parent_SizeChanged);
        }

        /// <summary>
        /// Picks the layout direction from layoutStyle: Horizontally passes true to LayoutControls
        /// and Vertically passes false. Any other style, such as None, skips relayout, but the
        /// parent still gets PerformLayout so it can reposition the bar.
        /// </summary>
        void Parent_SizeChanged(object sender, System.EventArgs e)
        {
            if (layoutStyle == ModellingControlBottomBar.PositionLayoutStyle.Horizontally)
            {
                LayoutControls(true);
            }
            else if (layoutStyle == ModellingControlBottomBar.PositionLayoutStyle.Vertically)
            {
                LayoutControls(false);
            }

            if (this.Parent != null)
            {
                this.Parent.PerformLayout();
            }

        }

        /// <summary>
        /// Enter commits the name at once instead of waiting for the text box to lose focus.
        /// </summary>
        private void txtObjectName_KeyDown(System.Object eventSender, System.Windows.Forms.KeyEventArgs eventArgs)
        {
            if (eventArgs.KeyCode == Keys.Return || eventArgs.KeyCode == Keys.Enter)
            {
                // The handler doesn't read its sender or args, so passing nulls is enough to run
                // the same commit path as a real focus loss.
                txtObjectName_LostFocus(null, null);
                // Moves keyboard focus back to the render target of the selected present target,
                // so the next keys go to the viewport.
                graphicWindow.selectedPresentTarget.renderTarget.Focus();
            }
        }

        /// <summary>
        /// Commits the edited name of chOne, if there is a selection. The trimmed text is accepted
        /// only if it is not blank, differs from the current name, and has at most 99 characters.
        /// </summary>
        private void txtObjectName_LostFocus(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (chOne != null)
            {
                string newName = txtObjectName.Text.Trim();

                // Examples: "  Cube  " trims to "Cube" and is accepted if chOne isn't already
                // named "Cube"; "   " trims to empty and is rejected; a 100-character name is
                // rejected.
                if (!string.IsNullOrWhiteSpace(newName) && newName != chOne.name && newName.Length < 100)
                {
                    //change object name
                      graphicWindow.modelDesigner.sceneExplorerControl.ChangeObjectName(chOne, newName);
                }

                // Runs whether or not the rename happened, so rejected input is replaced by the
                // object's actual name, and the selection label is kept in step with it.
                lblSelectionInfo.Text = txtObjectName.Text = chOne.name;

            }
        }

        /// <summary>
        /// Records the trimmed text as it stood when editing began.
        /// </summary>
        private void txtObjectName_GotFocus(System.Object eventSender, System.EventArgs eventArgs)
        {
            objNameOriginal = txtObjectName.Text.Trim();
        }

        /// <summary>
        /// Refreshes the text box and label from chOne after its name changes elsewhere; with no
        /// selection both are left as they are.
        /// </summary>
        public void OnCharacterNameChanged()
        {
            if (chOne != null)
            {
                lblSelectionInfo.Text = txtObjectName.Text = chOne.name;
            }
        }

        /// <summary>
        /// Forwards the Tab key-down to every cycler in tabControlCyclers, in list order.
        /// </summary>
        public void PassTabKeyDownInfo()
        {
            foreach (TabControlCycler cycler in tabControlCyclers)
            {
                cycler.PassTabKeyDownInfo();
            }
        }

        /// <summary>
        /// Does nothing until mainForm is set, and nothing while mainForm has no
        /// transformListControl. SetCopyPasteBtnVisible is then skipped too.
        /// </summary>
        public void SetLabelTextBaseOnInputSpace()
        {
            if (mainForm == null) 
                return;

            if (mainForm.transformListControl != null)
            {
                // With Scale checked the two columns read as size and scale, otherwise as absolute
                // and offset. In both branches the workplane input space is tested first, so it
                // wins when both workplane and saved-transform flags are set. With neither flag
                // set, the plain labels are used.
                if (cbxScale.Checked)
                {
                    //absolute is really size for scale
                    if (mainForm.transformListControl.UseWorkplaneAsInputSpace)
                    {
                        lblAbsolute.Text = "Size(Workplane)";
                        lblOffset.Text = "Scale(Workplane)";
                    }
                    else if (mainForm.transformListControl.UseSavedTransformAsInputSpace)
                    {
                        lblAbsolute.Text = "Size(User)";
                        lblOffset.Text = "Scale(User)";
                    }
                    else
                    {
                        lblAbsolute.Text = "Size";
                        lblOffset.Text = "Scale";
                    }
                }
                else
                {
                    if (mainForm.transformListControl.UseWorkplaneAsInputSpace)
                    {
                        lblAbsolute.Text = "Absolute(Workplane)";
                        lblOffset.Text = "Offset(Workplane)";
                    }
                    else if (mainForm.transformListControl.UseSavedTransformAsInputSpace)
                    {
                        lblAbsolute.Text = "Absolute(User)";
                        lblOffset.Text = "Offset(User)";
                    }
                    else
                    {
                        lblAbsolute.Text = "Absolute";
                        lblOffset.Text = "Offset";
                    }

                }

                SetCopyPasteBtnVisible();
            }
        }

        /// <summary>
        /// Snapshots the selected indices of the orientation and pivot-position combo boxes so
        /// RevertTransformConstraintStyle can restore them. A fresh object is made on each call, so
        /// the previous snapshot is dropped.
        /// </summary>
        public void SaveTransformContraintStyle()
        {
            // While saving is disabled, the existing snapshot is kept and not overwritten.
            if (SaveTransformContraintStyleDisabled)
                return;

            transformContraintStyle = new TransformContraintStyle();

            transformContraintStyle.orientationIndex = cmbxOrientation.SelectedIndex;
            transformContraintStyle.positionIndex = cmbxPivotPosition.SelectedIndex;
        }

        /// <summary>
        /// Restores the combo indices from the last snapshot; with no snapshot, nothing changes.
        /// Normally the snapshot is cleared afterwards, so one save is matched by one revert. While
        /// saving is disabled the snapshot survives, and each revert restores the same state again.
        /// </summary>
        public void RevertTransformConstraintStyle()
        {
            TransformContraintStyle tStyle = transformContraintStyle;

            if (tStyle != null)
            {
                cmbxOrientation.SelectedIndex = tStyle.orientationIndex;
                cmbxPivotPosition.SelectedIndex = tStyle.positionIndex;
            }

            if (!SaveTransformContraintStyleDisabled)
                transformContraintStyle = null;
        }

        /// <summary>
        /// ContainsFocus is true when the text box or any of its children has focus, so this
        /// reports whether the user is editing any of the X, Y or Z absolute fields.
        /// </summary>
        public bool AbsoluteFieldsFocused
        {
            get
            {
                return txtXAbs.ContainsFocus || txtYAbs.ContainsFocus 
                    || txtZAbs.ContainsFocus;
            }
        }

        /// <summary>
        /// Sets the foreground of the selection-mode, manipulator and snapping check boxes from the
        /// shared form color scheme.
        /// </summary>
        public void ApplyColorScheme()
        {
            //Selection Mode
            cbxSelectionMode.ForeColor = GraphicForm.formColorScheme.controlBackColor;

            //Manipulators
            cbxMove.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxRotate.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxScale.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxUM.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxWorkplane.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            // Background colors depend on the checked state, so they are set by the shared helper
            // and not here.
            SetManipulatorCheckBoxBackColor();

            //Snapping
            cbxSnapToGridPoint.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToGridLine.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToVertex.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToEdgeMidPt.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToEdge.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToFace.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToPolyCenter.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToSpline.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToObject.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToMesh.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxSnapToPlane.ForeColor = GraphicForm.formColorScheme.controlBackColor;
        }

        /// <summary>
        /// Shows exactly one of the two scale-step inputs, chosen by
        /// graphicWindow.MayaStyleScaleStepping. Nothing happens while graphicWindow is null. Each
        /// Visible property is written only when it differs from the target value.
        /// </summary>
        public void DoLoopCheck()
        {
            if (graphicWindow != null)
            {
                // When nudScaleStep sits inside a UserControl, the hosts are shown or hidden
                // instead of the inputs. This branch also uses nudScaleStepMaya.Parent, so both
                // inputs must be hosted the same way. Later, LayoutSubControlsOriginal reads
                // nudScaleStep.Visible, which also reads false while its host is hidden, to pick
                // which input sizes panelSteppings2.
                if (nudScaleStep.Parent is UserControl)
                {
                    if(graphicWindow.MayaStyleScaleStepping)
                    {
                        if (nudScaleStep.Parent.Visible)
                        {
                            nudScaleStep.Parent.Visible = false;
                        }
                        if (!nudScaleStepMaya.Parent.Visible)
                        {
                            nudScaleStepMaya.Parent.Visible = true;
                        }
                    }
                    else
                    {
                        if (!nudScaleStep.Parent.Visible)
                        {
                            nudScaleStep.Parent.Visible = true;
                        }
                        if (nudScaleStepMaya.Parent.Visible)
                        {
                            nudScaleStepMaya.Parent.Visible = false;
                        }
                    }
                }
                else
                {
                    if (graphicWindow.MayaStyleScaleStepping)
                    {
                        if (nudScaleStep.Visible)
                        {
                            nudScaleStep.Visible = false;
                        }
                        if (!nudScaleStepMaya.Visible)
                        {
                            nudScaleStepMaya.Visible = true;
                        }
                    }
                    else
                    {
                        if (!nudScaleStep.Visible)
                        {
                            nudScaleStep.Visible = true;
                        }
                        if (nudScaleStepMaya.Visible)
                        {
                            nudScaleStepMaya.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the move-step input to redraw its value after preferences change.
        /// </summary>
        public void OnPreferenceCustomized()
        {
            ntxtMoveStep.RefreshDisplay();
        }

        /// <summary>
        /// Checked manipulator buttons get manipulatorBtnBackColor and unchecked ones get the
        /// scheme's control back color. cbxWorkplane is not included.
        /// </summary>
        private void SetManipulatorCheckBoxBackColor()
        {
            cbxMove.BackColor = cbxMove.Checked ? manipulatorBtnBackColor : GraphicForm.formColorScheme.controlBackColor;
            cbxRotate.BackColor = cbxRotate.Checked ? manipulatorBtnBackColor : GraphicForm.formColorScheme.controlBackColor;
            cbxScale.BackColor = cbxScale.Checked ? manipulatorBtnBackColor : GraphicForm.formColorScheme.controlBackColor;
            cbxUM.BackColor = cbxUM.Checked ? manipulatorBtnBackColor : GraphicForm.formColorScheme.controlBackColor;
        }

        public void SetAbsoluteFieldEnableState(bool enabled)
        {
            txtXAbs.Text = string.Empty;
            txtYAbs.Text = string.Empty;
            txtZAbs.Text = string.Empty;
        }

        public void SetOffsetFieldEnableState(bool enabled)
        {
            txtXOffset.Enabled = enabled;
            txtYOffset.Enabled = enabled;
            txtZOffset.Enabled = enabled;
        }

        /// <summary>
        /// Looks up a replacement control for ctrl in tb_cbx_cbxReplace. If the lookup returns
        /// null, nothing is done. Otherwise the replacement gets the same tooltip text and the same
        /// tool link as ctrl.
        /// </summary>
        private void SetReplaceControlToolTips(Control ctrl, string strTip, ITool t)
        {
            if (tb_cbx_cbxReplace[ctrl] == null)
                return;

            Control replaceCtrl = (Control)tb_cbx_cbxReplace[ctrl];
            toolTip1.SetToolTip(replaceCtrl, strTip);
            // Linking the replacement to the tool as well lets it act for the same tool as the
            // control it stands for.
            mainForm.AddControlToolLink(replaceCtrl, t);
        }

        public void SetWorkplaneToolTips(string strTip, ITool t)
        {
            // Workplane, selection mode and manual orientation prefix the tool name and two spaces
            // to the tip. For example, tool name "Workplane" and tip "W" give "Workplane  W". The
            // other setters use the tip as given.
            strTip = t.GetToolName() + "  " + strTip;

            // Uses the prefixed text, so the replacement control shows the same tooltip as
            // cbxWorkplane.
            SetReplaceControlToolTips (cbxWorkplane, strTip, t);

            toolTip1.SetToolTip(cbxWorkplane, strTip);
            mainForm.AddControlToolLink(cbxWorkplane, t);
        }

        public void SetSelectionModeToolTips(string strTip, ITool t)
        {
            strTip = t.GetToolName() + "  " + strTip;

            SetReplaceControlToolTips(cbxSelectionMode, strTip, t);

            toolTip1.SetToolTip(cbxSelectionMode, strTip);
            mainForm.AddControlToolLink(cbxSelectionMode, t);
        }

        /// <summary>
        /// Unlike the prefixed setters, the move, rotate, scale and UM setters pass strTip through
        /// unchanged, to the replacement control as well.
        /// </summary>
        public void SetMoveToolTips(string strTip, ITool t)
        {
            SetReplaceControlToolTips(cbxMove, strTip, t);

            toolTip1.SetToolTip(cbxMove, strTip);
            mainForm.AddControlToolLink(cbxMove, t);
        }

        public void SetRotateToolTips(string strTip, ITool t)
        {
            SetReplaceControlToolTips(cbxRotate, strTip, t);

            toolTip1.SetToolTip(cbxRotate, strTip);
            mainForm.AddControlToolLink(cbxRotate, t);
        }

        public void SetScaleToolTips(string strTip, ITool t)
        {
            SetReplaceControlToolTips(cbxScale, strTip, t);

            toolTip1.SetToolTip(cbxScale, strTip);
            mainForm.AddControlToolLink(cbxScale, t);
        }

        public void SetUMToolTips(string strTip, ITool t)
        {
            SetReplaceControlToolTips(cbxUM, strTip, t);

            toolTip1.SetToolTip(cbxUM, strTip);
            mainForm.AddControlToolLink(cbxUM, t);
        }

        /// <summary>
        /// The symmetry and snapping setters set only the tooltip and tool link on their own
        /// control; they do not look up a replacement.
        /// </summary>
        public void SetSymmetrToggleToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSymmetry, strTip);
            mainForm.AddControlToolLink(cbxSymmetry, t);
        }
        
        public void SetGridPointSnappingToolTips(string strTip, ITool t)
        {
            // Only the grid-point snapping tip gets the right-click hint appended.
            toolTip1.SetToolTip(cbxSnapToGridPoint, strTip + "  Right click to enable/disable");
            mainForm.AddControlToolLink(cbxSnapToGridPoint, t);
        }

        public void SetGridLineSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToGridLine, strTip);
            mainForm.AddControlToolLink(cbxSnapToGridLine, t);
        }

        public void SetVertexSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToVertex, strTip);
            mainForm.AddControlToolLink(cbxSnapToVertex, t);
        }

        public void SetEdgeSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToEdge, strTip);
            mainForm.AddControlToolLink(cbxSnapToEdge, t);
        }
        
        public void SetEdgeMidPointSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToEdgeMidPt, strTip);
            mainForm.AddControlToolLink(cbxSnapToEdgeMidPt, t);
        }

        public void SetFaceSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToFace, strTip);
            mainForm.AddControlToolLink(cbxSnapToFace, t);
        }

        public void SetPolyCenterSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToPolyCenter, strTip);
            mainForm.AddControlToolLink(cbxSnapToPolyCenter, t);
        }

        public void SetSplineSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToSpline, strTip);
            mainForm.AddControlToolLink(cbxSnapToSpline, t);
        }

        public void SetObjectSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToObject, strTip);
            mainForm.AddControlToolLink(cbxSnapToObject, t);
        }

        public void SetMeshSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToMesh, strTip);
            mainForm.AddControlToolLink(cbxSnapToMesh, t);
        }

        public void SetPlaneSnappingToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxSnapToPlane, strTip);
            mainForm.AddControlToolLink(cbxSnapToPlane, t);
        }

        public void SetManualManipulatorPositionToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cbxManualPos, strTip);
            mainForm.AddControlToolLink(cbxManualPos, t);
        }

        public void SetManualManipulatorRotationToolTips(string strTip, ITool t)
        {
            strTip = t.GetToolName() + "  " + strTip;

            SetReplaceControlToolTips(cbxManualOri, strTip, t);

            toolTip1.SetToolTip(cbxManualOri, strTip);
            mainForm.AddControlToolLink(cbxManualOri, t);
        }

        public void SetManipulatorPositionStyleToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cmbxPivotPosition, strTip);
            mainForm.AddControlToolLink(cmbxPivotPosition, t);
        }

        public void SetManipulatorOrientationStyleToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(cmbxOrientation, strTip);
            mainForm.AddControlToolLink(cmbxOrientation, t);
        }

        public void SetObjectOptionMenuToolTips(string strTip, ITool t)
        {
            toolTip1.SetToolTip(btnObjectOpt, strTip);
            mainForm.AddControlToolLink(btnObjectOpt, t);
        }

        #region Panels

        /// <summary>
        /// True while panelStepping is not a child of gbxMain. That happens when it has been moved
        /// into the dock container.
        /// </summary>
        bool SteppingControlRemoved
        {
            get { return !gbxMain.Controls.Contains(panelStepping); }
        }

        /// <summary>
        /// Flips panelStepping between docked-in and moved-out, based on where it currently sits.
        /// </summary>
        public void TogglePanelStepping()
        {
            if (SteppingControlRemoved)
            {
                AddPanelStepping();
            }
            else
            {
                RemovePanelStepping();
            }
        }

        /// <summary>
        /// moveOut true moves the stepping panel to the dock container; false brings it back into
        /// the bar. Both calls return early if the panel is already there.
        /// </summary>
        public void TransferSteppingsControls(bool moveOut)
        {
            if (moveOut)
            {
                RemovePanelStepping();
            }
            else
            {
                AddPanelStepping();
            }
        }

        /// <summary>
        /// Moves panelStepping into the main form's stepping dock container and restores the saved
        /// sizes for the moved-out form. The layout is then rerun so the bar shrinks to the space
        /// that is left.
        /// </summary>
        public void RemovePanelStepping()
        {
            if (SteppingControlRemoved)
                return;

            gbxMain.Controls.Remove(panelStepping);
            // Resets the location so the panel starts at the container's top-left corner and not
            // at its old offset inside gbxMain.
            panelStepping.Location = new Point(0, 0);
            this.graphicWindow.modelDesigner.mainForm.dockPanelSteppings_Container.Controls.Add(panelStepping);
            // The *_S controls hold the size and location that the stepping panels use while moved
            // out. The layout code resizes these panels only while they are docked in, so these
            // values are not overwritten.
            panelStepping.Size = panelStepping_S.Size;
            
            panelSteppings1.Location = panelSteppings1_S.Location;
            panelSteppings1.Size = panelSteppings1_S.Size;

            panelSteppings2.Location = panelSteppings2_S.Location;
            panelSteppings2.Size = panelSteppings2_S.Size;

            // With layout style None, the bar keeps its current geometry after the move.
            if (layoutStyle == PositionLayoutStyle.None)
                return;

            if (layoutStyle == PositionLayoutStyle.Horizontally)
            {
                LayoutHorizontally();
            }
            else
            {
                LayoutVertically();
            }
        }

        /// <summary>
        /// Brings panelStepping back from the dock container into gbxMain, then reruns the layout
        /// so the bar widens to include it again.
        /// </summary>
        public void AddPanelStepping()
        {
            if (!SteppingControlRemoved)
                return;

            this.graphicWindow.modelDesigner.mainForm.dockPanelSteppings_Container.Controls.Remove(panelStepping); 
            gbxMain.Controls.Add(panelStepping);
            // Borderless inside the group box; the layout code then sizes and positions the panel
            // again.
            panelStepping.BorderStyle = BorderStyle.None;

            if (layoutStyle == PositionLayoutStyle.None)
                return;

            if (layoutStyle == PositionLayoutStyle.Horizontally)
            {
                LayoutHorizontally();
            }
            else
            {
                LayoutVertically();
            }
        }

        /// <summary>
        /// Stacks the stepping controls vertically from the current label positions and sizes. It
        /// must run after the input widths are set, because later positions are built from earlier
        /// right and bottom edges.
        /// </summary>
        void SetSteppingControls()
        {
            cbxSteppingEnabledOnCtrlDown.Location = new Point(cbxSteppingEnabledOnCtrlDown.Location.X, label1.Location.Y + label1.Height);

            label8.Location = new Point(label8.Location.X, cbxSteppingEnabledOnCtrlDown.Location.Y + cbxSteppingEnabledOnCtrlDown.Height + 6);
            txtMoveStep.Location = new Point(label8.Location.X + label8.Width + 3, label8.Location.Y + 2);
            cbxGridInterval.Location = new Point(txtMoveStep.Location.X + txtMoveStep.Width + 2, label8.Location.Y + 2);


            label7.Location = new Point(label7.Location.X, lblAngleSnap.Location.Y + lblAngleSnap.Height + 6);
            // Aligns the angle-snap and scale-step inputs in one column just right of the wider of
            // the two labels. For example, label right edges of 50 and 62 give x = 68.
            int x = 6 + Math.Max(label7.Location.X + label7.Width, lblAngleSnap.Location.X + lblAngleSnap.Width);
            cmbxAngleSnap.Location = new Point(x, lblAngleSnap.Location.Y);
            // Both scale-step inputs share one position, because DoLoopCheck shows only one of
            // them at a time.
            nudScaleStepMaya.Location = new Point(x, label7.Location.Y);
            nudScaleStep.Location = new Point(x, label7.Location.Y);
        }

        /// <summary>
        /// Lays the bar out left to right: manipulator and pivot panel, then the input panel, then
        /// the stepping panel while it is docked in. It then sizes gbxMain and the control to fit.
        /// Pass 0 measures the natural width. If the parent is wider, pass 1 repeats the layout
        /// with every input widened by extraWidth.
        /// </summary>
        void LayoutSubControlsOriginal()
        {
            int extraWidth = 0;

            // At most two passes. Pass 0 always uses the initial widths, because extraWidth starts
            // at 0.
            for (int pass = 0; pass < 2; pass++)
            {
                int fieldWidth = fieldInputLengthIni + extraWidth;
                int moveStepWidth = txtMoveStepLengthIni + extraWidth;
                int angleSnapWidth = cmbxAngleSnapLengthIni + extraWidth;
                int scaleStepMayaWidth = nudScaleStepMayaLengthIni + extraWidth;
                int scaleStepWidth = nudScaleStepLengthIni + extraWidth;

                //manipulator buttons
                lblSelectionInfo.Location = new Point(btnObjectOpt.Location.X + btnObjectOpt.Width + 4, 2);
                // Manipulator buttons run in a row under the selection label. Each button's X
                // comes from the right edge of the previous one plus a fixed gap, so they must be
                // placed in this order.
                cbxSelectionMode.Location = new Point(1, lblSelectionInfo.Location.Y + lblSelectionInfo.Height + 2);
                cbxMove.Location = new Point(cbxSelectionMode.Location.X + cbxSelectionMode.Width + 27, cbxSelectionMode.Location.Y);
                cbxRotate.Location = new Point(cbxMove.Location.X + cbxMove.Width, cbxSelectionMode.Location.Y);
                cbxScale.Location = new Point(cbxRotate.Location.X + cbxRotate.Width, cbxSelectionMode.Location.Y);
                cbxUM.Location = new Point(cbxScale.Location.X + cbxScale.Width + 11, cbxSelectionMode.Location.Y);
                cbxWorkplane.Location = new Point(cbxUM.Location.X + cbxUM.Width + 29, cbxSelectionMode.Location.Y);
                // Stretches the selection label from just right of btnObjectOpt to the right edge
                // of cbxWorkplane.
                lblSelectionInfo.Width = cbxWorkplane.Location.X + cbxWorkplane.Width - lblSelectionInfo.Location.X;

                // Each panel is sized from the bottom-right of its last child plus a small margin,
                // then its parent is sized around it. This is why child panels are sized before
                // the panels that contain them.
                panelManipulator.Size = new Size(cbxWorkplane.Location.X + cbxWorkplane.Width + 5,
                    cbxSelectionMode.Location.Y + cbxSelectionMode.Height + 2);
                panelManipulator.Location = new Point(0, 0);

                panelPivotStyle.Size = new Size(cbxManualPos.Location.X + cbxManualPos.Width + 2,
                    cbxManualPos.Location.Y + cbxManualPos.Height + 2);
                panelPivotStyle.Location = new Point(panelManipulator.Location.X, panelManipulator.Location.Y + panelManipulator.Height + 3);

                panelPivot.Location = new Point(0, 0);
                // panelPivot wraps whichever is wider of the manipulator row and the pivot-style
                // panel, and stacks them vertically.
                panelPivot.Size = new Size(
                    Math.Max(panelManipulator.Location.X + panelManipulator.Width, panelPivotStyle.Location.X + panelPivotStyle.Width) + 2,
                    panelPivotStyle.Location.Y + panelPivotStyle.Height + 4);

                //absolute fields
                lblAbsolute.Location = new Point(3, 1);

                // Each axis panel is as tall as whichever ends lower, the label plus 3 or the text
                // box, plus a further 3. Y is stacked under X and Z under Y, all at X's left edge.
                // The offset column repeats this pattern.
                txtXAbs.Width = fieldWidth;
                panelAbsX.Size = new Size(txtXAbs.Location.X + txtXAbs.Width,
                    Math.Max(lblXAbs.Location.Y + lblXAbs.Height + 3, txtXAbs.Location.Y + txtXAbs.Height) + 3);
                panelAbsX.Location = new Point(1, lblAbsolute.Location.Y + lblAbsolute.Height);

                txtYAbs.Width = fieldWidth;
                panelAbsY.Size = new Size(txtYAbs.Location.X + txtYAbs.Width,
                    Math.Max(lblYAbs.Location.Y + lblYAbs.Height + 3, txtYAbs.Location.Y + txtYAbs.Height) + 3);
                panelAbsY.Location = new Point(panelAbsX.Location.X, panelAbsX.Location.Y + panelAbsX.Height);

                txtZAbs.Width = fieldWidth;
                panelAbsZ.Size = new Size(txtZAbs.Location.X + txtZAbs.Width,
                    Math.Max(lblZAbs.Location.Y + lblZAbs.Height + 3, txtZAbs.Location.Y + txtZAbs.Height) + 3);
                panelAbsZ.Location = new Point(panelAbsX.Location.X, panelAbsY.Location.Y + panelAbsY.Height);

                //offset fields
                lblOffset.Location = new Point(3, 1);

                txtXOffset.Width = fieldWidth;
                panelOffsetX.Size = new Size(txtXOffset.Location.X + txtXOffset.Width,
                    Math.Max(lblXOffset.Location.Y + lblXOffset.Height + 3, txtXOffset.Location.Y + txtXOffset.Height) + 3);
                panelOffsetX.Location = new Point(1, lblOffset.Location.Y + lblOffset.Height);

                txtYOffset.Width = fieldWidth;
                panelOffsetY.Size = new Size(txtYOffset.Location.X + txtYOffset.Width,
                    Math.Max(lblYOffset.Location.Y + lblYOffset.Height + 3, txtYOffset.Location.Y + txtYOffset.Height) + 3);
                panelOffsetY.Location = new Point(panelOffsetX.Location.X, panelOffsetX.Location.Y + panelOffsetX.Height);

                txtZOffset.Width = fieldWidth;
                panelOffsetZ.Size = new Size(txtZOffset.Location.X + txtZOffset.Width,
                    Math.Max(lblZOffset.Location.Y + lblZOffset.Height + 3, txtZOffset.Location.Y + txtZOffset.Height) + 3);
                panelOffsetZ.Location = new Point(panelOffsetX.Location.X, panelOffsetY.Location.Y + panelOffsetY.Height);

                // The absolute column sits at the left of panelInput, and the offset column sits 2
                // pixels to its right.
                panelAbs.Size = new Size(panelAbsZ.Location.X + panelAbsZ.Width + 2, panelAbsZ.Location.Y + panelAbsZ.Height + 2);
                panelAbs.Location = new Point(0, 1);

                panelOffset.Size = new Size(panelOffsetZ.Location.X + panelOffsetZ.Width + 2, panelOffsetZ.Location.Y + panelOffsetZ.Height + 2);
                panelOffset.Location = new Point(panelAbs.Location.X + panelAbs.Width + 2, 1);

                panelInput.Size = new Size(panelOffset.Location.X + panelOffset.Width + 2, panelAbs.Location.Y + panelAbs.Height + 2);
                // The input panel starts at panelPivot's right edge, top-aligned with it.
                panelInput.Location = new Point(panelPivot.Location.X + panelPivot.Width, panelPivot.Location.Y);

                //steppings
                if (!SteppingControlRemoved)
                {
                    // Stepping widths and positions are set only while the panel is inside the
                    // bar. When it is moved out, the saved _S geometry applies instead.
                    txtMoveStep.Width = moveStepWidth;
                    cmbxAngleSnap.Width = angleSnapWidth;
                    nudScaleStepMaya.Width = scaleStepMayaWidth;
                    nudScaleStep.Width = scaleStepWidth;

                    SetSteppingControls();

                    int steppings1Right = Math.Max(cbxGridInterval.Location.X + cbxGridInterval.Width,
                        Math.Max(cbxSteppingEnabledOnCtrlDown.Location.X + cbxSteppingEnabledOnCtrlDown.Width, label1.Location.X + label1.Width));
                    int steppings1Bottom = Math.Max(cbxGridInterval.Location.Y + cbxGridInterval.Height,
                        Math.Max(txtMoveStep.Location.Y + txtMoveStep.Height, label8.Location.Y + label8.Height));
                    panelSteppings1.Size = new Size(steppings1Right + 2, steppings1Bottom + 2);
                    panelSteppings1.Location = new Point(0, 0);

                    // Uses whichever scale-step input is visible, so the panel fits the control
                    // that is actually shown.
                    Control scaleStepCtrl = nudScaleStep.Visible ? nudScaleStep : nudScaleStepMaya;
                    panelSteppings2.Size = new Size(
                        Math.Max(cmbxAngleSnap.Location.X + cmbxAngleSnap.Width, scaleStepCtrl.Location.X + scaleStepCtrl.Width) + 2,
                        Math.Max(scaleStepCtrl.Location.Y + scaleStepCtrl.Height, label7.Location.Y + label7.Height) + 2);
                    panelSteppings2.Location = new Point(panelSteppings1.Location.X, panelSteppings1.Location.Y + panelSteppings1.Height + 2);

                    // panelStepping wraps whichever is wider of its two sub-panels, and sits to
                    // the right of panelInput.
                    panelStepping.Size = new Size(Math.Max(panelSteppings1.Width, panelSteppings2.Width) + 2,
                        panelSteppings2.Location.Y + panelSteppings2.Height + 2);
                    panelStepping.Location = new Point(panelInput.Location.X + panelInput.Width + 2, panelPivot.Location.Y);
                }

                // The height is the tallest of panelPivot, panelInput and, while it is docked in,
                // panelStepping.
                int maxHeight = Math.Max(Math.Max(panelPivot.Height, panelInput.Height), SteppingControlRemoved ? 0 : panelStepping.Height);

                // The group box's right edge follows the last panel actually in the bar:
                // panelStepping if it is docked in, otherwise panelInput. There are 3 pixels of
                // padding on every side.
                if (!SteppingControlRemoved)
                {
                    gbxMain.Size = new Size(panelStepping.Location.X + panelStepping.Width + 3, 3 + maxHeight + 3);
                }
                else
                {
                    gbxMain.Size = new Size(panelInput.Location.X + panelInput.Width + 3, 3 + maxHeight + 3);
                }

                // The user control takes exactly the group box's size. Pass 0 reads this natural
                // width to work out spare room.
                this.Size = gbxMain.Size;

                //on the first pass, share the spare parent width among the input fields
                if (pass == 0)
                {
                    if (this.Parent != null)
                    {
                        // The float division truncates toward zero when cast. Example: parent 900
                        // wide, bar 600, stepping docked gives 300 / 3 = 100. A parent 50 pixels
                        // narrower than the bar gives -16, which is rejected below.
                        int spare = (int)((this.Parent.Width - this.Width) / (SteppingControlRemoved ? 2f : 3f));
                        if (spare > 0)
                        {
                            // Caps the widening at twice the initial field width. For example,
                            // spare 100 with fieldInputLengthIni 40 gives extraWidth 80.
                            extraWidth = Math.Min(spare, (int)(2f * fieldInputLengthIni));
                        }
                    }

                    // When there is no spare width, or no parent, the pass-0 layout is final and
                    // pass 1 is skipped.
                    if (extraWidth == 0)
                        break;
                }
            }
        }
        #endregion
    }
}
