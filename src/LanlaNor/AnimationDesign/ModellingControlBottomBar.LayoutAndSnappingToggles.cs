/*
 * Lays out the bottom bar's nested panels and manages its position-snapping and angle-snap
 * controls. LayoutControls picks a horizontal or vertical arrangement. Each arrangement copies the
 * stored bounds of matching "_H" or "_V" controls onto the live panels and text boxes, then
 * SetControlGroupBoxBound shrinks gbxMain and the control to fit the visible children.
 * LayoutSubControlsThin and the two "_Obselete" methods instead compute every position from the
 * current control sizes, in up to two passes that widen input fields when the parent has spare
 * width. The snapping methods change the check and enabled state of the controls inside
 * gbxPosSnap, and tell the main form when enabling changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar: UserControl
    {
        /// <summary>
        /// Places the panels side by side in one pass with the initial widths, then measures the
        /// result against Parent.Width. If there is room, it runs a second pass with every input
        /// field widened by insertedLen. Steps run top-down because each position reads the
        /// Location and Width that earlier steps have just set, so reordering them would place
        /// controls from stale values.
        /// </summary>
        private void LayoutSubControlsThin()
        {
            // Zero on the first pass, so the first pass uses only the "Ini" widths. It is set only
            // at the end of that pass.
            int insertedLen = 0;
            for (int loopi = 0; loopi < 2; loopi++)
            {
                // All five lengths get the same extra width, so on the second pass every field
                // grows by the same number of pixels.
                int fieldInputLength = fieldInputLengthIni + insertedLen;
                int txtMoveStepLength = txtMoveStepLengthIni + insertedLen;
                int cmbxAngleSnapLength = cmbxAngleSnapLengthIni + insertedLen;
                int nudScaleStepMayaLength = nudScaleStepMayaLengthIni + insertedLen;
                int nudScaleStepLength = nudScaleStepLengthIni + insertedLen;

                // The label starts 4 pixels right of btnObjectOpt at y = 2. Its height sets the
                // row on which the checkboxes below are placed.
                lblSelectionInfo.Location = new System.Drawing.Point(btnObjectOpt.Location.X + btnObjectOpt.Width + 4, 2);

                //layout the manipulator panel
                //-----------------------------
                cbxSelectionMode.Location = new System.Drawing.Point(1, lblSelectionInfo.Location.Y + lblSelectionInfo.Height + 2);

                // The mode checkboxes form one row at cbxSelectionMode's Y. Each X is the previous
                // control's right edge plus a fixed gap (5, 0, 0, 7 and 13 pixels), so a wider
                // checkbox pushes everything after it right.
                cbxMove.Location = new System.Drawing.Point(cbxSelectionMode.Location.X + cbxSelectionMode.Width + 5, cbxSelectionMode.Location.Y);
                cbxRotate.Location = new System.Drawing.Point(cbxMove.Location.X + cbxMove.Width, cbxSelectionMode.Location.Y);
                cbxScale.Location = new System.Drawing.Point(cbxRotate.Location.X + cbxRotate.Width, cbxSelectionMode.Location.Y);

                cbxUM.Location = new System.Drawing.Point(cbxScale.Location.X + cbxScale.Width + 7, cbxSelectionMode.Location.Y);

                cbxWorkplane.Location = new System.Drawing.Point(cbxUM.Location.X + cbxUM.Width + 13, cbxSelectionMode.Location.Y);

                // Stretches the label so its right edge lines up with cbxWorkplane's right edge,
                // spanning the whole checkbox row.
                lblSelectionInfo.Width = cbxWorkplane.Location.X + cbxWorkplane.Width - lblSelectionInfo.Location.X;

                //layout the panel
                //----------------
                panelManipulator.Size = new System.Drawing.Size(cbxWorkplane.Location.X + cbxWorkplane.Width + 5, 
                    cbxSelectionMode.Location.Y + cbxSelectionMode.Height + 2);
                // The manipulator panel is sized to the checkbox row plus a 5 pixel right and 2
                // pixel bottom margin, then placed at its container's origin.
                panelManipulator.Location = new System.Drawing.Point(0, 0);


                //layout the Pivot Style panel
                //------------------------
                panelPivotStyle.Size = new System.Drawing.Size(cbxManualPos.Location.X + cbxManualPos.Width + 2, 
                    cbxManualPos.Location.Y + cbxManualPos.Height + 2);
                // The pivot style panel is sized from cbxManualPos's bottom-right corner plus 2
                // pixels. It sits 3 pixels right of the manipulator panel, 3 pixels down.
                panelPivotStyle.Location = new System.Drawing.Point(panelManipulator.Location.X + panelManipulator.Width + 3, 3);

                //layout the pivot panel
                //----------------
                panelPivot.Location = new System.Drawing.Point(0, 0);
                // The pivot panel encloses both sub-panels side by side. Its height is the taller
                // of the two plus 4 pixels.
                panelPivot.Size = new System.Drawing.Size(panelPivotStyle.Location.X + panelPivotStyle.Width + 2, 
                    System.Math.Max(panelManipulator.Height, panelPivotStyle.Height) + 4);

                //layout the AbsoluteValue panel
                //------------------------------
                lblAbsolute.Location = new System.Drawing.Point(3, 1);
                // Each axis text box is widened first, and then its panel is sized to the box's
                // right edge. The height is the larger of the label bottom + 3 and the box bottom,
                // plus 3. Setting the width first matters because the panel width reads it.
                txtXAbs.Width = fieldInputLength;
                panelAbsX.Size = new System.Drawing.Size(txtXAbs.Location.X + txtXAbs.Width, System.Math.Max(lblXAbs.Location.Y + lblXAbs.Height + 3, 
                    txtXAbs.Location.Y + txtXAbs.Height) + 3);
                // The X panel sits 6 pixels below lblAbsolute. The Y and Z panels share its top
                // and each follows 1 pixel right of the one before.
                panelAbsX.Location = new System.Drawing.Point(1, lblAbsolute.Location.Y + lblAbsolute.Height + 6);

                txtYAbs.Width = fieldInputLength;
                panelAbsY.Size = new System.Drawing.Size(txtYAbs.Location.X + txtYAbs.Width, System.Math.Max(lblYAbs.Location.Y + lblYAbs.Height + 3, 
                    txtYAbs.Location.Y + txtYAbs.Height) + 3);
                panelAbsY.Location = new System.Drawing.Point(panelAbsX.Location.X + panelAbsX.Width + 1, panelAbsX.Location.Y);

                txtZAbs.Width = fieldInputLength;
                panelAbsZ.Size = new System.Drawing.Size(txtZAbs.Location.X + txtZAbs.Width, System.Math.Max(lblZAbs.Location.Y + lblZAbs.Height + 3, 
                    txtZAbs.Location.Y + txtZAbs.Height) + 3);
                panelAbsZ.Location = new System.Drawing.Point(panelAbsY.Location.X + panelAbsY.Width + 1, panelAbsX.Location.Y);

                //layout the Offset panel
                //------------------------------
                lblOffset.Location = new System.Drawing.Point(3, 1);

                // The offset row repeats the absolute row's pattern: widen the box, size its
                // panel, chain X, Y and Z left to right under lblOffset.
                txtXOffset.Width = fieldInputLength;
                panelOffsetX.Size = new System.Drawing.Size(txtXOffset.Location.X + txtXOffset.Width, System.Math.Max(lblXOffset.Location.Y + lblXOffset.Height + 3, 
                    txtXOffset.Location.Y + txtXOffset.Height) + 3);
                panelOffsetX.Location = new System.Drawing.Point(1, lblOffset.Location.Y + lblOffset.Height + 6);

                txtYOffset.Width = fieldInputLength;
                panelOffsetY.Size = new System.Drawing.Size(txtYOffset.Location.X + txtYOffset.Width, System.Math.Max(lblYOffset.Location.Y + lblYOffset.Height + 3, 
                    txtYOffset.Location.Y + txtYOffset.Height) + 3);
                panelOffsetY.Location = new System.Drawing.Point(panelOffsetX.Location.X + panelOffsetX.Width + 1, panelOffsetX.Location.Y);

                txtZOffset.Width = fieldInputLength;
                panelOffsetZ.Size = new System.Drawing.Size(txtZOffset.Location.X + txtZOffset.Width, System.Math.Max(lblZOffset.Location.Y + lblZOffset.Height + 3, 
                    txtZOffset.Location.Y + txtZOffset.Height) + 3);
                panelOffsetZ.Location = new System.Drawing.Point(panelOffsetY.Location.X + panelOffsetY.Width + 1, panelOffsetX.Location.Y);


                //layout the Absolute Input and Offset Input panels
                //-------------------------------------------------
                panelAbs.Size = new System.Drawing.Size(panelAbsZ.Location.X + panelAbsZ.Width + 2, 
                                    panelAbsZ.Location.Y + panelAbsZ.Height + 2);
                // panelAbs was sized to panelAbsZ's bottom-right plus 2, which works because Z is
                // the rightmost and, with equal heights, the lowest child.
                panelAbs.Location = new System.Drawing.Point(0, 1);

                // panelOffset is sized the same way and placed 2 pixels right of panelAbs.
                panelOffset.Size = new System.Drawing.Size(panelOffsetZ.Location.X + panelOffsetZ.Width + 2, 
                                    panelOffsetZ.Location.Y + panelOffsetZ.Height + 2);
                panelOffset.Location = new System.Drawing.Point(panelAbs.Location.X + panelAbs.Width + 2, 1);

                // panelInput takes its height from panelOffset alone and sits right of panelPivot
                // with no gap, aligned to its top.
                panelInput.Size = new System.Drawing.Size(panelOffset.Location.X + panelOffset.Width + 2, 
                                        panelOffset.Location.Y + panelOffset.Height + 2);
                panelInput.Location = new System.Drawing.Point(panelPivot.Location.X + panelPivot.Width, panelPivot.Location.Y);


                //----------------------------
                //Steppings (Spinner controls)
                //----------------------------
                if (!SteppingControlRemoved)
                {
                    // Widths are set before any location, because cbxGridInterval's X is computed
                    // from txtMoveStep.Width.
                    txtMoveStep.Width = txtMoveStepLength;

                    cmbxAngleSnap.Width = cmbxAngleSnapLength;

                    nudScaleStepMaya.Width = nudScaleStepMayaLength;
                    nudScaleStep.Width = nudScaleStepLength;

                    // Only Y changes here. label1, cbxSteppingEnabledOnCtrlDown and label8 are
                    // stacked top to bottom, with each X kept from the designer.
                    cbxSteppingEnabledOnCtrlDown.Location = new System.Drawing.Point(cbxSteppingEnabledOnCtrlDown.Location.X, label1.Location.Y + label1.Height);

                    label8.Location = new System.Drawing.Point(label8.Location.X, cbxSteppingEnabledOnCtrlDown.Location.Y + cbxSteppingEnabledOnCtrlDown.Height);

                    txtMoveStep.Location = new System.Drawing.Point(label8.Location.X + label8.Width + 3, label8.Location.Y);
                    cbxGridInterval.Location = new System.Drawing.Point(txtMoveStep.Location.X + txtMoveStep.Width + 2, label8.Location.Y);

                    // label7 is moved directly under lblAngleSnap, keeping its X.
                    label7.Location = new System.Drawing.Point(label7.Location.X, lblAngleSnap.Location.Y + lblAngleSnap.Height);

                    // Shared input column: 4 pixels right of whichever of label7 or lblAngleSnap
                    // ends further right. The angle combo and both scale spinners line up at this
                    // X.
                    int x = 4 + System.Math.Max(label7.Location.X + label7.Width, lblAngleSnap.Location.X + lblAngleSnap.Width);
                    cmbxAngleSnap.Location = new System.Drawing.Point(x, lblAngleSnap.Location.Y);

                    nudScaleStepMaya.Location = new System.Drawing.Point(x,  label7.Location.Y);
                    // Both scale spinners take the same spot, and only the visible one counts when
                    // the panel is sized below.
                    nudScaleStep.Location = new System.Drawing.Point(x,  label7.Location.Y);


                    //layout the panels
                    //---------------------------
                    panelSteppings1.Size = new System.Drawing.Size(
                        System.Math.Max(cbxGridInterval.Location.X + cbxGridInterval.Width, 
                                        System.Math.Max(cbxSteppingEnabledOnCtrlDown.Location.X + cbxSteppingEnabledOnCtrlDown.Width,
                                                        label1.Location.X + label1.Width)) + 2,
                        System.Math.Max(cbxGridInterval.Location.Y + cbxGridInterval.Height,
                                        System.Math.Max(txtMoveStep.Location.Y + txtMoveStep.Height,
                                                        label8.Location.Y + label8.Height)) + 2);
                    // panelSteppings1 spans the rightmost and lowest of its three tracked controls
                    // plus 2 pixels, and sits at its container's origin.
                    panelSteppings1.Location = new System.Drawing.Point(0, 0);

                    // Uses whichever scale spinner is visible, so a hidden spinner does not affect
                    // the panel's size.
                    System.Windows.Forms.Control c = nudScaleStep.Visible? nudScaleStep : nudScaleStepMaya;
                    panelSteppings2.Size = new System.Drawing.Size(System.Math.Max(cmbxAngleSnap.Location.X + cmbxAngleSnap.Width,
                                                                            c.Location.X + c.Width) + 2,
                                                                        System.Math.Max(c.Location.Y + c.Height,
                                                                            label7.Location.Y + label7.Height) + 2);
                    // Bottom-aligns panelSteppings2 with panelSteppings1. For example, heights 60
                    // and 40 give Y = 20. If panelSteppings2 is taller, Y becomes negative.
                    panelSteppings2.Location = new System.Drawing.Point(panelSteppings1.Location.X + panelSteppings1.Width, 
                                                    panelSteppings1.Height - panelSteppings2.Height);

                    // Width is the sum of both sub-panels plus 2. Height follows only
                    // panelSteppings1, which the bottom alignment above assumes is the taller one.
                    panelStepping.Size = new System.Drawing.Size(panelSteppings1.Width + panelSteppings2.Width + 2, panelSteppings1.Height + 2);
                    // The stepping panel goes 2 pixels right of panelInput, aligned with
                    // panelPivot's top.
                    panelStepping.Location = new System.Drawing.Point(panelInput.Location.X + panelInput.Width + 2, panelPivot.Location.Y);
                }

                //------------
                //group Box: gbxMain
                //-----------
                int h = System.Math.Max(System.Math.Max(panelPivot.Height, panelInput.Height), SteppingControlRemoved ? panelInput.Height : panelStepping.Height);
                // h, computed above, is the tallest panel height. When stepping is removed its
                // third term repeats panelInput.Height. gbxMain's width runs to the right edge of
                // the last panel in the row, plus a 3 pixel margin.
                if (!SteppingControlRemoved)
                    gbxMain.Size = new Size(panelStepping.Location.X + panelStepping.Width + 3, 3 + h + 3);
                else
                    gbxMain.Size = new Size(panelInput.Location.X + panelInput.Width + 3, 3 + h + 3);

                // Copying the size here means the Width read in the measurement step below
                // reflects this pass's layout.
                this.Size = gbxMain.Size;

                // Only the first pass decides whether to widen. The second pass always ends the
                // loop.
                if (loopi == 0)
                {
                    if (Parent != null)
                    {
                        // Spare width is shared out by 6 or 8, depending on whether stepping is
                        // removed, and the int cast truncates. Example: Parent.Width 1000, Width
                        // 840, stepping present gives 160 / 8 = 20. A narrower parent gives a
                        // negative delta, and nothing changes.
                        int delta = (int)((Parent.Width - Width) / (SteppingControlRemoved? 6f : 8f));
                        if (delta > 0)
                        {
                            // Caps the widening at twice fieldInputLengthIni. With
                            // fieldInputLengthIni = 50, a delta of 130 is clipped to 100.
                            insertedLen = System.Math.Min(delta, (int)(2f * fieldInputLengthIni));
                        }
                    }
                    // Without a parent or spare width, insertedLen stays 0, and the first-pass
                    // layout stays final.
                    if (insertedLen == 0)
                        break; //no need to have the second chance to relayout
                }
            }
        }

        /// <summary>
        /// After the chosen layout, lblSelectionInfo moves to txtObjectName's location and the text
        /// box takes the label's size, so both occupy the same rectangle in either orientation.
        /// </summary>
        public void LayoutControls(bool horizontally)
        {
            if (horizontally)
                LayoutHorizontally();
            else
                LayoutVertically();

            lblSelectionInfo.Location = new System.Drawing.Point(txtObjectName.Location.X, txtObjectName.Location.Y);
            txtObjectName.Size = lblSelectionInfo.Size;
        }

        /// <summary>
        /// Copies the Location and Size of each "_H" control onto its live counterpart, so the
        /// horizontal arrangement comes from those stored bounds rather than from measurement.
        /// </summary>
        private void LayoutHorizontally()
        {
            // Records the current style in layoutStyle.
            layoutStyle = PositionLayoutStyle.Horizontally;

            panelPivot.Location = panelPivot_H.Location;
            panelPivot.Size = panelPivot_H.Size;

            panelManipulator.Location = panelManipulator_H.Location;
            panelManipulator.Size = panelManipulator_H.Size;

            panelPivotStyle.Location = panelPivotStyle_H.Location;
            panelPivotStyle.Size = panelPivotStyle_H.Size;

            panelInput.Location = panelInput_H.Location;
            panelInput.Size = panelInput_H.Size;

            panelAbs.Location = panelAbs_H.Location;
            panelAbs.Size = panelAbs_H.Size;
            panelAbsX.Location = panelAbsX_H.Location;
            panelAbsX.Size = panelAbsX_H.Size;
            panelAbsY.Location = panelAbsY_H.Location;
            panelAbsY.Size = panelAbsY_H.Size;
            panelAbsZ.Location = panelAbsZ_H.Location;
            panelAbsZ.Size = panelAbsZ_H.Size;

            txtXAbs.Location = txtXAbs_H.Location;
            txtXAbs.Size = txtXAbs_H.Size;
            txtYAbs.Location = txtYAbs_H.Location;
            txtYAbs.Size = txtYAbs_H.Size;
            txtZAbs.Location = txtZAbs_H.Location;
            txtZAbs.Size = txtZAbs_H.Size;

            panelOffset.Location = panelOffset_H.Location;
            panelOffset.Size = panelOffset_H.Size;
            panelOffsetX.Location = panelOffsetX_H.Location;
            panelOffsetX.Size = panelOffsetX_H.Size;
            panelOffsetY.Location = panelOffsetY_H.Location;
            panelOffsetY.Size = panelOffsetY_H.Size;
            panelOffsetZ.Location = panelOffsetZ_H.Location;
            panelOffsetZ.Size = panelOffsetZ_H.Size;

            txtXOffset.Location = txtXOffset_H.Location;
            txtXOffset.Size = txtXOffset_H.Size;
            txtYOffset.Location = txtYOffset_H.Location;
            txtYOffset.Size = txtYOffset_H.Size;
            txtZOffset.Location = txtZOffset_H.Location;
            txtZOffset.Size = txtZOffset_H.Size;


            // The stepping panels keep their current bounds when the stepping controls are
            // removed.
            if (!SteppingControlRemoved)
            {
                panelStepping.Location = panelStepping_H.Location;
                panelStepping.Size = panelStepping_H.Size;

                panelSteppings1.Location = panelSteppings1_H.Location;
                panelSteppings1.Size = panelSteppings1_H.Size;
                panelSteppings2.Location = panelSteppings2_H.Location;
                panelSteppings2.Size = panelSteppings2_H.Size;
            }

            // Runs last, so the group box is fitted to the bounds just copied.
            SetControlGroupBoxBound();
        }

        /// <summary>
        /// Uses LayoutSubControlsThin when the parent is wider than 1200 pixels, or 1000 when
        /// stepping is removed. Otherwise it uses LayoutSubControlsOriginal. It then grows the
        /// group box to at least fill the parent.
        /// </summary>
        private void LayoutHorizontally_Obselete()
        {
            layoutStyle = PositionLayoutStyle.Horizontally;

            // A null Parent always takes the LayoutSubControlsOriginal branch.
            if (Parent != null && Parent.Width > 1200 - (SteppingControlRemoved? 200 : 0))
                LayoutSubControlsThin();
            else
                LayoutSubControlsOriginal();

            if (Parent != null)
            {
                // Max means gbxMain only grows to the parent's size and never shrinks below its
                // computed size.
                gbxMain.Width = System.Math.Max(gbxMain.Width, Parent.Width);
                gbxMain.Height = System.Math.Max(gbxMain.Height, Parent.Height);
                this.Size = gbxMain.Size;
            }
        }

        /// <summary>
        /// Mirror of LayoutHorizontally, copying bounds from the "_V" controls and recording the
        /// vertical style before fitting the group box.
        /// </summary>
        private void LayoutVertically()
        {
            layoutStyle = PositionLayoutStyle.Vertically;

            panelPivot.Location = panelPivot_V.Location;
            panelPivot.Size = panelPivot_V.Size;

            panelManipulator.Location = panelManipulator_V.Location;
            panelManipulator.Size = panelManipulator_V.Size;

            panelPivotStyle.Location = panelPivotStyle_V.Location;
            panelPivotStyle.Size = panelPivotStyle_V.Size;

            panelInput.Location = panelInput_V.Location;
            panelInput.Size = panelInput_V.Size;

            panelAbs.Location = panelAbs_V.Location;
            panelAbs.Size = panelAbs_V.Size;
            panelAbsX.Location = panelAbsX_V.Location;
            panelAbsX.Size = panelAbsX_V.Size;
            panelAbsY.Location = panelAbsY_V.Location;
            panelAbsY.Size = panelAbsY_V.Size;
            panelAbsZ.Location = panelAbsZ_V.Location;
            panelAbsZ.Size = panelAbsZ_V.Size;

            txtXAbs.Location = txtXAbs_V.Location;
            txtXAbs.Size = txtXAbs_V.Size;
            txtYAbs.Location = txtYAbs_V.Location;
            txtYAbs.Size = txtYAbs_V.Size;
            txtZAbs.Location = txtZAbs_V.Location;
            txtZAbs.Size = txtZAbs_V.Size;

            panelOffset.Location = panelOffset_V.Location;
            panelOffset.Size = panelOffset_V.Size;
            panelOffsetX.Location = panelOffsetX_V.Location;
            panelOffsetX.Size = panelOffsetX_V.Size;
            panelOffsetY.Location = panelOffsetY_V.Location;
            panelOffsetY.Size = panelOffsetY_V.Size;
            panelOffsetZ.Location = panelOffsetZ_V.Location;
            panelOffsetZ.Size = panelOffsetZ_V.Size;

            txtXOffset.Location = txtXOffset_V.Location;
            txtXOffset.Size = txtXOffset_V.Size;
            txtYOffset.Location = txtYOffset_V.Location;
            txtYOffset.Size = txtYOffset_V.Size;
            txtZOffset.Location = txtZOffset_V.Location;
            txtZOffset.Size = txtZOffset_V.Size;


            // As in the horizontal case, the stepping panels are only touched when present.
            if (!SteppingControlRemoved)
            {
                panelStepping.Location = panelStepping_V.Location;
                panelStepping.Size = panelStepping_V.Size;

                panelSteppings1.Location = panelSteppings1_V.Location;
                panelSteppings1.Size = panelSteppings1_V.Size;
                panelSteppings2.Location = panelSteppings2_V.Location;
                panelSteppings2.Size = panelSteppings2_V.Size;
            }

            SetControlGroupBoxBound();
        }

        /// <summary>
        /// Stacks the pivot, input and stepping panels top to bottom, with the axis fields inside
        /// each input panel also stacked. It uses the same two-pass widening as
        /// LayoutSubControlsThin, then grows gbxMain to the parent's size.
        /// </summary>
        private void LayoutVertically_Obselete()
        {
            layoutStyle = PositionLayoutStyle.Vertically;

            int insertedLen = 0;
            for (int loopi = 0; loopi < 2; loopi++)
            {
                // Only half of insertedLen goes to the axis fields. For example, an insertedLen of
                // 30 adds 15 here but 30 to each spinner width.
                int fieldInputLength = fieldInputLengthIni + (int)(insertedLen / 2f);
                int txtMoveStepLength = txtMoveStepLengthIni + insertedLen;
                int cmbxAngleSnapLength = cmbxAngleSnapLengthIni + insertedLen;
                int nudScaleStepMayaLength = nudScaleStepMayaLengthIni + insertedLen;
                int nudScaleStepLength = nudScaleStepLengthIni + insertedLen;

                lblSelectionInfo.Location = new System.Drawing.Point(btnObjectOpt.Location.X + btnObjectOpt.Width + 4, 2);

                //layout the manipulator panel
                //-----------------------------
                cbxSelectionMode.Location = new System.Drawing.Point(1, lblSelectionInfo.Location.Y + lblSelectionInfo.Height + 2);

                // The same checkbox chain as the thin layout, but with wider gaps of 27, 11 and 29
                // pixels.
                cbxMove.Location = new System.Drawing.Point(cbxSelectionMode.Location.X + cbxSelectionMode.Width + 27, cbxSelectionMode.Location.Y);
                cbxRotate.Location = new System.Drawing.Point(cbxMove.Location.X + cbxMove.Width, cbxSelectionMode.Location.Y);
                cbxScale.Location = new System.Drawing.Point(cbxRotate.Location.X + cbxRotate.Width, cbxSelectionMode.Location.Y);
                cbxUM.Location = new System.Drawing.Point(cbxScale.Location.X + cbxScale.Width + 11, cbxSelectionMode.Location.Y);
                cbxWorkplane.Location = new System.Drawing.Point(cbxUM.Location.X + cbxUM.Width + 29, cbxSelectionMode.Location.Y);

                lblSelectionInfo.Width = cbxWorkplane.Location.X + cbxWorkplane.Width - lblSelectionInfo.Location.X;

                //layout the panel
                //----------------
                panelManipulator.Size = new System.Drawing.Size(cbxWorkplane.Location.X + cbxWorkplane.Width + 5, 
                    cbxSelectionMode.Location.Y + cbxSelectionMode.Height + 2);
                panelManipulator.Location = new System.Drawing.Point(0, 0);


                //layout the pivot style panel
                //-------------------------
                panelPivotStyle.Size = new System.Drawing.Size(cbxManualPos.Location.X + cbxManualPos.Width + 2, 
                    cbxManualPos.Location.Y + cbxManualPos.Height + 2);
                // The pivot style panel is stacked 3 pixels below the manipulator panel instead of
                // beside it.
                panelPivotStyle.Location = new System.Drawing.Point(panelManipulator.Location.X, panelManipulator.Location.Y + panelManipulator.Height + 3);

                //layout the pivot panel
                //----------------
                panelPivot.Location = new System.Drawing.Point(0, 0);
                // The pivot panel width is the wider of its two stacked children plus 2, and its
                // height reaches the bottom of the pivot style panel plus 4.
                panelPivot.Size = new System.Drawing.Size(System.Math.Max(panelManipulator.Location.X + panelManipulator.Width, panelPivotStyle.Location.X + panelPivotStyle.Width) + 2, 
                      panelPivotStyle.Location.Y + panelPivotStyle.Height + 4);

                //layout the Absolute panel --- width of these controls are adjusted to the panel.Width
                //----------------------------
                int additionalWidth = System.Math.Max(0, panelPivot.Width - 2 * (lblXAbs.Location.X + lblXAbs.Width + fieldInputLengthIni) - 20) / 2;

                // additionalWidth, computed above, is the pivot width left over after two
                // label-plus-field columns and a 20 pixel margin, halved. Example: width 300,
                // label right edge 20, field 60 gives (300 − 160 − 20) / 2 = 60. The Max keeps it
                // from going negative.
                lblAbsolute.Location = new System.Drawing.Point(3, 1);

                txtXAbs.Width = fieldInputLength + additionalWidth;
                panelAbsX.Size = new System.Drawing.Size(txtXAbs.Location.X + txtXAbs.Width, System.Math.Max(lblXAbs.Location.Y + lblXAbs.Height + 3, 
                    txtXAbs.Location.Y + txtXAbs.Height) + 3);
                // Axis panels stack vertically. X starts directly under lblAbsolute with no gap,
                // and Y and Z follow at X's left edge.
                panelAbsX.Location = new System.Drawing.Point(1, lblAbsolute.Location.Y + lblAbsolute.Height);

                txtYAbs.Width = fieldInputLength + additionalWidth;
                panelAbsY.Size = new System.Drawing.Size(txtYAbs.Location.X + txtYAbs.Width, System.Math.Max(lblYAbs.Location.Y + lblYAbs.Height + 3, 
                    txtYAbs.Location.Y + txtYAbs.Height) + 3);
                panelAbsY.Location = new System.Drawing.Point(panelAbsX.Location.X, panelAbsX.Location.Y + panelAbsX.Height);

                txtZAbs.Width = fieldInputLength + additionalWidth;
                panelAbsZ.Size = new System.Drawing.Size(txtZAbs.Location.X + txtZAbs.Width, System.Math.Max(lblZAbs.Location.Y + lblZAbs.Height + 3, 
                    txtZAbs.Location.Y + txtZAbs.Height) + 3);
                panelAbsZ.Location = new System.Drawing.Point(panelAbsX.Location.X, panelAbsY.Location.Y + panelAbsY.Height);

                //layout the Offset panel
                //---------------------------
                lblOffset.Location = new System.Drawing.Point(3, 1);

                txtXOffset.Width = fieldInputLength + additionalWidth;
                panelOffsetX.Size = new System.Drawing.Size(txtXOffset.Location.X + txtXOffset.Width, System.Math.Max(lblXOffset.Location.Y + lblXOffset.Height + 3, 
                    txtXOffset.Location.Y + txtXOffset.Height) + 3);
                // The offset axis panels stack the same way under lblOffset.
                panelOffsetX.Location = new System.Drawing.Point(1, lblOffset.Location.Y + lblOffset.Height);

                txtYOffset.Width = fieldInputLength + additionalWidth;
                panelOffsetY.Size = new System.Drawing.Size(txtYOffset.Location.X + txtYOffset.Width, System.Math.Max(lblYOffset.Location.Y + lblYOffset.Height + 3, 
                    txtYOffset.Location.Y + txtYOffset.Height) + 3);
                panelOffsetY.Location = new System.Drawing.Point(panelOffsetX.Location.X, panelOffsetX.Location.Y + panelOffsetX.Height);

                txtZOffset.Width = fieldInputLength + additionalWidth;
                panelOffsetZ.Size = new System.Drawing.Size(txtZOffset.Location.X + txtZOffset.Width, System.Math.Max(lblZOffset.Location.Y + lblZOffset.Height + 3, 
                    txtZOffset.Location.Y + txtZOffset.Height) + 3);
                panelOffsetZ.Location = new System.Drawing.Point(panelOffsetX.Location.X, panelOffsetY.Location.Y + panelOffsetY.Height);


                //layout the Absolute and Offset Input panels
                //-------------------------------------------------
                panelAbs.Size = new System.Drawing.Size(panelAbsZ.Location.X + panelAbsZ.Width + 2, 
                    panelAbsZ.Location.Y + panelAbsZ.Height + 2);
                // panelAbs now ends at panelAbsZ's bottom, the lowest of the stacked axis panels.
                panelAbs.Location = new System.Drawing.Point(0, 1);

                panelOffset.Size = new System.Drawing.Size(panelOffsetZ.Location.X + panelOffsetZ.Width + 2, panelOffsetZ.Location.Y + panelOffsetZ.Height + 2);
                // The absolute and offset panels still sit side by side, 2 pixels apart.
                panelOffset.Location = new System.Drawing.Point(panelAbs.Location.X + panelAbs.Width + 2, 1);

                // panelInput's height follows panelAbs, which has the same stacked structure as
                // panelOffset.
                panelInput.Size = new System.Drawing.Size(panelOffset.Location.X + panelOffset.Width + 2, 
                    panelAbs.Location.Y + panelAbs.Height + 2);
                // The input panel goes 4 pixels below the pivot panel.
                panelInput.Location = new System.Drawing.Point(panelPivot.Location.X, panelPivot.Location.Y + panelPivot.Height + 4);


                //----------------------------
                //Steppings (Spinner controls)
                //----------------------------
                if (!SteppingControlRemoved)
                {
                    //adjust the length of these spinner controls to make full use of the width
                    int delta = System.Math.Max(0, panelPivot.Width - System.Math.Max(label7.Width + nudScaleStepMayaLengthIni,
                                                                System.Math.Max(lblAngleSnap.Width + cmbxAngleSnapLengthIni,
                                                                label8.Width + cbxGridInterval.Width + txtMoveStepLengthIni)) - 20);
                    // delta, computed above, is the pivot width left after the widest
                    // label-plus-initial-field row and a 20 pixel margin, floored at 0. Adding it
                    // to every spinner makes them fill the panel width.
                    txtMoveStep.Width = txtMoveStepLength + delta;
                    cmbxAngleSnap.Width = cmbxAngleSnapLength + delta;
                    nudScaleStepMaya.Width = nudScaleStepMayaLength + delta;
                    nudScaleStep.Width = nudScaleStepLength + delta;

                    SetSteppingControls();

                    //layout the panels
                    //---------------------------
                    panelSteppings1.Size = new System.Drawing.Size(System.Math.Max(cbxGridInterval.Location.X + cbxGridInterval.Width,
                                                                                   System.Math.Max(cbxSteppingEnabledOnCtrlDown.Location.X + cbxSteppingEnabledOnCtrlDown.Width,
                                                                                        label1.Location.X + label1.Width)) + 2,
                                                                  System.Math.Max(cbxGridInterval.Location.Y + cbxGridInterval.Height,
                                                                                  System.Math.Max(txtMoveStep.Location.Y + txtMoveStep.Height,
                                                                                        label8.Location.Y + label8.Height)) + 2);
                    // Same sizing rule as the thin layout, reading the widths just set.
                    panelSteppings1.Location = new System.Drawing.Point(0, 0);

                    System.Windows.Forms.Control c = nudScaleStep.Visible? nudScaleStep : nudScaleStepMaya;
                    panelSteppings2.Size = new System.Drawing.Size(System.Math.Max(cmbxAngleSnap.Location.X + cmbxAngleSnap.Width,
                                                                            c.Location.X + c.Width) + 2,
                                                                   System.Math.Max(c.Location.Y + c.Height,
                                                                            label7.Location.Y + label7.Height) + 2);
                    // panelSteppings2 is stacked 2 pixels below panelSteppings1.
                    panelSteppings2.Location = new System.Drawing.Point(panelSteppings1.Location.X,
                                                                        panelSteppings1.Location.Y + panelSteppings1.Height + 2);

                    // Width is the wider sub-panel plus 2, and height reaches panelSteppings2's
                    // bottom plus 2.
                    panelStepping.Size = new System.Drawing.Size(System.Math.Max(panelSteppings1.Width, panelSteppings2.Width) + 2,
                                                                    panelSteppings2.Location.Y + panelSteppings2.Height + 2);
                    // The stepping panel goes 4 pixels below the input panel.
                    panelStepping.Location = new System.Drawing.Point(panelInput.Location.X, panelInput.Location.Y + panelInput.Height + 4);
                }
                //------------
                //group Box: gbxMain
                //-----------
                int w = System.Math.Max(System.Math.Max(panelPivot.Width, panelInput.Width), panelInput.Width);
                // w, from the maximum expression above, is the wider of panelPivot and panelInput.
                // The group box height reaches the bottom of whichever panel is stacked last, plus
                // 3.
                if (!SteppingControlRemoved)
                    gbxMain.Size = new Size(w + 3, panelStepping.Location.Y + panelStepping.Height + 3);
                else
                    gbxMain.Size = new Size(w + 3, panelInput.Location.Y + panelInput.Height + 3);

                this.Size = gbxMain.Size;

                if (loopi == 0) //Max double the original controls and spacing
                {
                    if (Parent != null)
                    {
                        // Unlike the thin layout, the whole spare width is used, before the same
                        // cap of twice fieldInputLengthIni.
                        int delta = Parent.Width - Width;
                        if (delta > 0)
                        {
                            insertedLen = System.Math.Min(delta, (int)(2f * fieldInputLengthIni));
                        }
                    }
                    if (insertedLen == 0)
                        break; //no need to have the second chance to relayout
                }
            }

            // Grows gbxMain to fill the parent after both passes, never shrinking it.
            if (Parent != null)
            {
                gbxMain.Width = System.Math.Max(gbxMain.Width, Parent.Width);
                gbxMain.Height = System.Math.Max(gbxMain.Height, Parent.Height);
                this.Size = gbxMain.Size;
            }
        }

        /// <summary>
        /// Sets gbxMain to the bottom-right corner of the furthest visible child, with no added
        /// margin, then sizes the control to match. Example: children ending at (110, 45) and (80,
        /// 60) give 110 × 60.
        /// </summary>
        void SetControlGroupBoxBound()
        {
            int bx = 0;
            int by = 0;

            int visibleControls = 0;
            foreach (System.Windows.Forms.Control c in gbxMain.Controls)
            {
                if (c.Visible)
                {
                    visibleControls++;
                    int cx = c.Location.X + c.Size.Width;
                    int cy = c.Location.Y + c.Size.Height;
                    if (bx < cx)
                        bx = cx;
                    if (by < cy)
                        by = cy;
                }
            }
            // If no child is visible, both sizes are left unchanged rather than collapsed to zero.
            if (visibleControls > 0)
            {
                gbxMain.Width = bx;
                gbxMain.Height = by;
                this.Size = gbxMain.Size;
            }
        }

        //
        //---------------------------------------
        //aPPLY snapping
        //---------------------------------------
        //
        public void ToggleGridPointSnapping()
        {
            // The Toggle methods flip a single checkbox and leave the other snap checkboxes as
            // they are. Several snap modes can therefore be on at once.
            ToggleSnapping(cbxSnapToGridPoint);
        }

        public void ToggleGridLineSnapping()
        {
            ToggleSnapping(cbxSnapToGridLine);
        }

        public void ToggleVertexSnapping()
        {
            ToggleSnapping(cbxSnapToVertex);
        }

        public void ToggleEdgeSnapping()
        {
            ToggleSnapping(cbxSnapToEdge);
        }

        public void ToggleEdgeMidPointSnapping()
        {
            ToggleSnapping(cbxSnapToEdgeMidPt);
        }

        public void ToggleFaceSnapping()
        {
            ToggleSnapping(cbxSnapToFace);
        }

        public void TogglePolyCenterSnapping()
        {
            ToggleSnapping(cbxSnapToPolyCenter);
        }

        public void ToggleSplineSnapping()
        {
            ToggleSnapping(cbxSnapToSpline);
        }

        public void ToggleObjectSnapping()
        {
            ToggleSnapping(cbxSnapToObject);
        }

        public void ToggleMeshSnapping()
        {
            ToggleSnapping(cbxSnapToMesh);
        }

        public void TogglePlaneSnapping()
        {
            ToggleSnapping(cbxSnapToPlane);
        }

        /// <summary>
        /// Setting Checked raises the checkbox's CheckedChanged event whenever the value changes,
        /// so any handlers attached to it run.
        /// </summary>
        void ToggleSnapping(System.Windows.Forms.CheckBox cbx)
        {
            cbx.Checked = !cbx.Checked;
        }

        /// <summary>
        /// The Set methods go through SetSnapping, which makes the chosen mode exclusive.
        /// </summary>
        public void SetGridPointSnapping()
        {
            SetSnapping(cbxSnapToGridPoint);
        }

        public void SetGridLineSnapping()
        {
            SetSnapping(cbxSnapToGridLine);
        }

        public void SetVertexSnapping()
        {
            SetSnapping(cbxSnapToVertex);
        }

        public void SetEdgeSnapping()
        {
            SetSnapping(cbxSnapToEdge);
        }

        public void SetEdgeMidPointSnapping()
        {
            SetSnapping(cbxSnapToEdgeMidPt);
        }

        public void SetFaceSnapping()
        {
            SetSnapping(cbxSnapToFace);
        }

        public void SetPolyCenterSnapping()
        {
            SetSnapping(cbxSnapToPolyCenter);
        }

        public void SetSplineSnapping()
        {
            SetSnapping(cbxSnapToSpline);
        }

        public void SetObjectSnapping()
        {
            SetSnapping(cbxSnapToObject);
        }

        public void SetMeshSnapping()
        {
            SetSnapping(cbxSnapToMesh);
        }

        public void SetPlaneSnapping()
        {
            SetSnapping(cbxSnapToPlane);
        }

        /// <summary>
        /// If cbx is unchecked, it becomes the only checked box in gbxPosSnap. If it is already
        /// checked, every box is cleared, so a second call turns snapping modes off. The foreach
        /// casts every child to CheckBox, and any other child type throws InvalidCastException.
        /// </summary>
        void SetSnapping(System.Windows.Forms.CheckBox cbx)
        {
            if (!cbx.Checked)
            {
                foreach (System.Windows.Forms.CheckBox _cb in gbxPosSnap.Controls)
                {
                    _cb.Checked = (_cb == cbx);
                }
            }
            else
            {
                foreach (System.Windows.Forms.CheckBox _cb in gbxPosSnap.Controls)
                {
                   _cb.Checked = false;
                }
            }
        }

        /// <summary>
        /// Unchecks the eleven named snap boxes directly, without iterating gbxPosSnap.Controls.
        /// </summary>
        public void ClearSnapping()
        {
            cbxSnapToGridPoint.Checked = false;
            cbxSnapToGridLine.Checked = false;
            cbxSnapToVertex.Checked = false;
            cbxSnapToEdge.Checked = false;
            cbxSnapToEdgeMidPt.Checked = false;
            cbxSnapToFace.Checked = false;
            cbxSnapToPolyCenter.Checked = false;
            cbxSnapToSpline.Checked = false;
            cbxSnapToObject.Checked = false;
            cbxSnapToMesh.Checked = false;
            cbxSnapToPlane.Checked = false;
            
        }

        /// <summary>
        /// Sets the Enabled state of every child of gbxPosSnap and mirrors it into
        /// cbxPosSnapEnabled. Unlike ToggleSnapping and SetSnappingEnabled, it does not notify the
        /// main form.
        /// </summary>
        public void EnableDisableSnapping(bool enabled)
        {
            foreach (System.Windows.Forms.Control c in gbxPosSnap.Controls)
            {
                c.Enabled = enabled;
            }
            cbxPosSnapEnabled.Checked = enabled;
        }

        public void ToggleSnapping()
        {
            // Whether snapping is on is read from the Enabled flag of gbxPosSnap's first child. An
            // empty Controls collection throws ArgumentOutOfRangeException.
            bool enabled = !this.gbxPosSnap.Controls[0].Enabled;
            cbxPosSnapEnabled.Checked = enabled;
            foreach (System.Windows.Forms.Control c in gbxPosSnap.Controls)
            {
                c.Enabled = enabled;
            }

            // The notification is skipped when graphicWindow is null. If mainForm is not an
            // AnimationDesignForm, the cast throws InvalidCastException.
            if (graphicWindow != null)
                ((AnimationDesignForm)graphicWindow.mainForm).OnSnappingEnabledChanged(enabled);
        }

        /// <summary>
        /// Uses the same first-child Enabled flag that ToggleSnapping and SetSnappingEnabled read
        /// and write.
        /// </summary>
        public bool IsSnappingEnabled()
        { 
            return this.gbxPosSnap.Controls[0].Enabled;
        }

        public void SetSnappingEnabled(bool enabled)
        {
            // Does nothing when the requested state already holds, so the form is notified only on
            // an actual change.
            if (enabled != this.gbxPosSnap.Controls[0].Enabled)
            {
                cbxPosSnapEnabled.Checked = enabled;
                foreach (System.Windows.Forms.Control c in gbxPosSnap.Controls)
                {
                    c.Enabled = enabled;
                }

                if (graphicWindow != null)
                    ((AnimationDesignForm)graphicWindow.mainForm).OnSnappingEnabledChanged(enabled);
            }
        }

        public void snappingControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right mouse button toggles snapping. Other buttons are ignored.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ToggleSnapping();
            }
        }

        //
        //--------------------
        //angle snapping funcitons
        //--------------------
        //


        private void cmbxAngleSnap_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // The parse only checks whether the text is a number. An exception sends control
                // to the catch block.
                float value = System.Math.Abs(float.Parse(cmbxAngleSnap.Text));
            }
            catch
            {
                // A lone "-" or "." is left alone so typing can continue, for example toward "-15"
                // or ".5". Any other text that fails to parse becomes "0".
                if (cmbxAngleSnap.Text != "-" && cmbxAngleSnap.Text != ".")
                    cmbxAngleSnap.Text = "0";
            }
            // Runs after every key release, whether or not the text was replaced.
            SetAngleSnapValue();
        }

        private void cmbxAngleSnap_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Character filtering for the combo box is delegated to
            // My3DUtil.HandleKeyInputForSingledotDigitComboBox with the arguments 3, 6 and true.
            My3DUtil.HandleKeyInputForSingledotDigitComboBox(cmbxAngleSnap, e, 3, 6, true);
        }

        private void cmbxAngleSnap_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Picking a list entry applies the angle snap value at once, just as typing and
            // leaving the box do.
            SetAngleSnapValue();
        }

        private void cmbxAngleSnap_LostFocus(object sender, System.EventArgs e)
        {
            // Leaving the box applies the value again, so text left after the last key release
            // still takes effect.
            SetAngleSnapValue();
        }
    }
}
